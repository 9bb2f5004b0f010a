using System;
using System.Xml;
using Microsoft.VisualStudio.Tools.Office.Runtime.Security;

namespace InclusionListTool
{
    public class Program
    {
        // Takes in the deployment path as an argument and adds the solution to the user inclusion list.
        static int Main(string[] args)
        {
            string publicKey = "<RSAKeyValue><Modulus></Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
            string deploymentPath = "http://DeploymentServer/MySolution/MySolution.vsto";

            if (args.Length > 0)
            {
                Console.WriteLine(args[0]);
                publicKey = GetPublicKey(args[0]);
                deploymentPath = "file:///" + args[0].Replace("\\", "/") + "/Dalsario Outlook Tool.vsto";
                Console.WriteLine(deploymentPath);
            }
            else
            {
                // Exit code 1 means no deployment folder was given; nothing is added.
                return 1;
            }

            Uri deployment = new Uri(deploymentPath);

            try
            {
                AddInSecurityEntry entry = new AddInSecurityEntry(deployment, publicKey);
                UserInclusionList.Add(entry);
            }
            catch (ArgumentNullException e)
            {
                Console.WriteLine("Exception: " + e.Message);
                return 2;
            }
            
            return 0;
        }

        // Gets the public key from the deployment manifest.   
        static private string GetPublicKey(string location)        
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, DTDs and external entities in the manifest are not fetched while
            // loading.
            doc.XmlResolver = null;
            doc.Load(location + "\\Application Files\\Dalsario Outlook Tool_1_1_0_2\\Dalsario Outlook Tool.dll.manifest");
            
            XmlNodeList nodeList = doc.GetElementsByTagName("RSAKeyValue");
            
            if (nodeList.Count == 0)
            {
                // A null key reaches the AddInSecurityEntry constructor below, where an
                // ArgumentNullException is caught and reported, and Main returns 2.
                return null;
            }

            return nodeList[0].OuterXml;
        }
    }
}
