/*
 * Runs the console program end to end and checks its exit code, console output and the lines in
 * the stub's inclusion-list file. That file persists between tests, so tests look for their own
 * folder's entry or compare line counts.
 */
using System;
using System.IO;
using InclusionListTool;
using Xunit;

public class ProgramTests
{
    const string Key = "<RSAKeyValue><Modulus>q1w2e3</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
    static readonly string List = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "VSTO", "Inclusion.txt");
    readonly StringWriter output = new StringWriter();

    static string[] Entries() => File.Exists(List) ? File.ReadAllLines(List) : new string[0];

    int Run(params string[] args)
    {
        Console.SetOut(output);
        // Calls the program's entry point by reflection with the arguments as one string array and
        // casts its result to the exit code.
        return (int)typeof(Program).Assembly.EntryPoint.Invoke(null, new object[] { args });
    }

    static string Deployment(string key)
    {
        string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        string manifest = Path.Combine(folder, "Application Files", "Dalsario Outlook Tool_1_1_0_2");
        Directory.CreateDirectory(manifest);
        // The key goes inside a KeyInfo element, so passing an empty string gives a manifest with
        // no key.
        File.WriteAllText(Path.Combine(manifest, "Dalsario Outlook Tool.dll.manifest"), "<assembly><KeyInfo>" + key + "</KeyInfo></assembly>");
        return folder;
    }

    [Fact]
    public void AddsTheSolutionWithTheManifestKey()
    {
        string folder = Deployment(Key);
        Assert.Equal(0, Run(folder));
        // Each entry is URL, tab, public key, and the URL ends with this deployment folder's name
        // plus the .vsto file name.
        Assert.Contains(Entries(), e => e.EndsWith(Path.GetFileName(folder) + "/Dalsario Outlook Tool.vsto\t" + Key));
    }

    [Fact]
    public void NoFolderExitsOneAndAddsNothing()
    {
        int before = Entries().Length;
        Assert.Equal(1, Run());
        Assert.Equal(before, Entries().Length);
    }

    [Fact]
    public void ManifestWithoutKeyReportsTheExceptionAndAddsNothing()
    {
        string folder = Deployment("");
        Assert.Equal(2, Run(folder));
        Assert.Contains("Exception:", output.ToString());
        Assert.DoesNotContain(Entries(), e => e.Contains(Path.GetFileName(folder)));
    }
}
