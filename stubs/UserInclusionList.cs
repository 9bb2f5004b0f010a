// Stand-in for the Office runtime's security classes: keeps the user's inclusion list in a text file.
using System;
using System.IO;

namespace Microsoft.VisualStudio.Tools.Office.Runtime.Security
{
    public class AddInSecurityEntry
    {
        public AddInSecurityEntry(Uri url, string publicKey)
        {
            Url = url ?? throw new ArgumentNullException(nameof(url));
            PublicKey = publicKey ?? throw new ArgumentNullException(nameof(publicKey));
        }

        public Uri Url { get; }
        public string PublicKey { get; }
    }

    public static class UserInclusionList
    {
        public static void Add(AddInSecurityEntry entry)
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "VSTO");
            Directory.CreateDirectory(folder);
            // Appends a text-file line per call; the Office runtime stores entries in the registry
            // instead.
            File.AppendAllText(Path.Combine(folder, "Inclusion.txt"), entry.Url + "\t" + entry.PublicKey + Environment.NewLine);
        }
    }
}
