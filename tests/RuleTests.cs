/*
 * Checks rules the bridges and configurators share: how the reception date is filled, registering
 * without writing a path file when only the program exists, finishing a search through a very deep
 * folder tree, and EvroZo running before any Sopro ini exists. The constants and configure helpers
 * come from JobTests through using static.
 */
using System.Diagnostics;
using Xunit;
using static Torvovel.Tests.JobTests;

namespace Torvovel.Tests;

/// <summary>The rules that the jobs rest on.</summary>
public class RuleTests
{
    [Theory]
    [InlineData(ObdeVio, "nil")]
    [InlineData(ZenreFen, "2026-03-04")]
    public void DateOfReceptionIsTodayForNilElseTheGivenDate(string bridge, string date)
    {
        using var drive = new Drive();
        if (bridge == ObdeVio) ConfigureDbswin(drive); else ConfigureVistaSoft(drive);
        drive.Run(bridge, $"x:?id=12%&ln=Ivanov%&fn=Ivan%&date={date}");
        // The third field, at index 2, is the reception date.
        string written = drive.Lines(bridge == ObdeVio ? DbswinImport : VistaSoftImport)[0].Split(';')[2];
        // For example, "nil" yields today's date, while 2026-03-04 yields 04.03.2026.
        Assert.Equal(date == "nil" ? DateTime.Now.ToString("dd.MM.yyyy") : "04.03.2026", written);
    }

    [Theory]
    [InlineData(ZalvoRa, DbswinExe, "dbswin", "DBSWINImportFilePath.txt")]
    [InlineData(ZalneLia, ScanoraExe, "scanora", "scanoraImportFilePath.txt")]
    [InlineData(PribeDor, VistaSoftExe, "vistasoft", "VistaSoftImportFilePath.txt")]
    public void ConfiguratorFindingOnlyTheProgramRegistersButWritesNoPathFile(string configurator, string exe, string protocol, string pathFile)
    {
        using var drive = new Drive();
        // Only the executable is installed, with no import folder.
        drive.Install(exe);
        drive.Run(configurator);
        Assert.NotEmpty(drive.Command(protocol));
        Assert.False(File.Exists(Path.Combine(drive.Folder, @"C:\ProgramData\" + pathFile)));
    }

    /// <summary>The search on a drive with no imaging program ends, and the configurator with it, without an exception.</summary>
    [Theory]
    [InlineData(ZalvoRa)]
    [InlineData(EvroZo)]
    [InlineData(ValbeVex)]
    [InlineData(ZalneLia)]
    [InlineData(PribeDor)]
    public void ConfiguratorSearchGoesOnPastAFolderWithAnOverLongPath(string configurator)
    {
        using var drive = new Drive();
        // Creates 22 nested folders of 200 letters each under drive.Folder, giving a path of 4422
        // characters. Run asserts exit code 0, so a configurator that throws fails the test.
        var mkdir = new ProcessStartInfo("mkdir", ["-p", string.Concat(Enumerable.Repeat(new string('a', 200) + "/", 22))]) { WorkingDirectory = drive.Folder };
        Process.Start(mkdir).WaitForExit();
        drive.Run(configurator);
    }

    [Fact]
    public void EvroZoBeforeSoproMadeItsIniStillWritesThePathFile()
    {
        using var drive = new Drive();
        // Unlike the Sopro job test, no Sopro Imaging.INI exists when EvroZo runs.
        drive.Install(SoproExe);
        drive.Run(EvroZo);
        Assert.Equal([@"/C/C:\Program Files\Sopro Imaging\SOPRO Imaging.exe"], drive.Lines(@"C:\ProgramData\SoproExecFilePath.txt"));
    }
}
