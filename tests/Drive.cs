using System.Diagnostics;
using System.Xml.Linq;
using Xunit;

namespace Torvovel.Tests;

/// <summary>The only drive of a stand-in Windows PC, and the programs run on it through stubs/windows.</summary>
public sealed class Drive : IDisposable
{
    /// <summary>
    /// Four levels up from the test binaries, which is the folder holding stubs/ and the numbered
    /// projects.
    /// </summary>
    static readonly string Root = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../.."));

    /// <summary>
    /// A fresh folder for each instance keeps each test's files apart.
    /// </summary>
    public readonly string Folder = Path.Combine(AppContext.BaseDirectory, "drives", Guid.NewGuid().ToString("N"));

    public Drive() => Directory.CreateDirectory(Folder);

    public void Dispose() => Process.Start("rm", ["-rf", Folder]).WaitForExit();

    /// <summary>Puts stubs/imaging on the drive at a Windows path.</summary>
    public void Install(string windowsPath) => Windows("--install", windowsPath);

    /// <summary>Runs a program, given by its path from the root, and returns the lines that it and what it started printed.</summary>
    public string[] Run(string program, params string[] args) =>
        Windows([Path.Combine(Root, program), .. args]).Split('\n', StringSplitOptions.RemoveEmptyEntries);

    /// <summary>The command registered for a URL protocol.</summary>
    public string Command(string protocol) =>
        XDocument.Load(Path.Combine(Folder, "registry", "ClassesRoot", protocol, "shell", "open", "command", "values.xml")).Root.Element("value").Value;

    /// <summary>
    /// On a Unix host a Windows path is not rooted and is not split at backslashes, so Path.Combine
    /// keeps it whole as one name under Folder.
    /// </summary>
    public string[] Lines(string name) => File.ReadAllLines(Path.Combine(Folder, name));

    /// <summary>
    /// Runs stubs/windows under bash with the drive folder as its first argument, and any nonzero
    /// exit fails the test. Output is read to the end before waiting, so a full pipe cannot block
    /// the child. Run then drops empty lines.
    /// </summary>
    string Windows(params string[] args)
    {
        var start = new ProcessStartInfo("bash") { RedirectStandardOutput = true };
        foreach (string arg in new[] { Path.Combine(Root, "stubs", "windows"), Folder }.Concat(args))
            start.ArgumentList.Add(arg);
        using var process = Process.Start(start);
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        Assert.Equal(0, process.ExitCode);
        return output;
    }
}
