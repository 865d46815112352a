/*
 * Each test builds a fresh Drive, installs an imaging program at its Windows path, runs a
 * configurator, and checks the command registered for a URL protocol plus any path file under
 * C:\ProgramData. It then runs the matching bridge with a protocol URL whose fields are split by
 * "%&", and checks the printed lines or the import file written. Install must come before the
 * configurator, because the configurator looks for that program on the drive. ConfigureDbswin and
 * ConfigureVistaSoft are internal so RuleTests can reuse them.
 */
using Xunit;

namespace Torvovel.Tests;

/// <summary>Each configurator, then the bridge that its protocol starts, as on the practice PC.</summary>
public class JobTests
{
    /// <summary>
    /// Build outputs given relative to the root, which Drive.Run prefixes; the Windows paths from
    /// SoproExe onward go to Install or name files under Drive.Folder.
    /// </summary>
    public const string ValbeVex = "011_ValbeVex/src/ValbeVex/bin/Debug/net48/ValbeVex.exe";
    public const string IxvoVan = "001_part/src/bin/Debug/net48/IxvoVan.exe";
    public const string EvroZo = "010_EvroZo/src/EvroZo/bin/Debug/net48/EvroZo.exe";
    public const string SelmeVan = "004_SelmeVan/src/SelmeVan/SelmeVan/bin/Debug/net48/SelmeVan.exe";
    public const string ZalvoRa = "002_ZalvoRa/src/ZalvoRa/bin/Debug/net48/ZalvoRa.exe";
    public const string ObdeVio = "005_Bridge/src/Bridge/bin/Debug/net48/ObdeVio.exe";
    public const string ZalneLia = "008_ZalneLia/src/ZalneLia/bin/Debug/net48/ZalneLia.exe";
    public const string ScanoraBridge = "007_TorvovelScanoraBridge/src/TorvovelScanoraBridge/bin/Debug/net48/TorvovelScanoraBridge.exe";
    public const string PribeDor = "013_PribeDor/src/PribeDor/PribeDor/bin/Debug/net48/PribeDor.exe";
    public const string ZenreFen = "012_Utils/src/bin/Debug/net48/ZenreFen.exe";
    public const string SoproExe = @"C:\Program Files\Sopro Imaging\SOPRO Imaging.exe";
    public const string DbswinExe = @"C:\DBSWIN\bin\DBSWIN.exe";
    public const string ScanoraExe = @"C:\Program Files\Scanora\Scanora.exe";
    public const string VistaSoftExe = @"C:\Program Files\Planmeca\BinariesCore\VistaSoft\VistaSoft.exe";
    public const string DbswinImport = @"C:\Duerr\temp\patimport.txt";
    public const string VistaSoftImport = @"C:\Users\Public\Examination\DBSWINLegacySupport\patimport.txt";

    /// <summary>DBSWIN with Dürr's import folder, still empty, and ZalvoRa run.</summary>
    internal static void ConfigureDbswin(Drive drive)
    {
        drive.Install(DbswinExe);
        // On Unix a backslash is not a separator, so Path.Combine makes one entry named by the
        // whole Windows path under Folder. Without this folder ZalvoRa registers the protocol but
        // writes no path file.
        Directory.CreateDirectory(Path.Combine(drive.Folder, @"C:\Duerr\temp"));
        drive.Run(ZalvoRa);
    }

    /// <summary>VistaSoft with its Examination folder, and PribeDor run.</summary>
    internal static void ConfigureVistaSoft(Drive drive)
    {
        drive.Install(VistaSoftExe);
        Directory.CreateDirectory(Path.Combine(drive.Folder, @"C:\Users\Public\Examination\DBSWINLegacySupport"));
        drive.Run(PribeDor);
    }

    [Fact]
    public void SterinstockLinkStartsUsePacketWithThePatient()
    {
        using var drive = new Drive();
        drive.Install(@"C:\SnS\usePacket.exe");
        drive.Run(ValbeVex);
        Assert.Equal(@"""C:\Program Files\Praktika\Torvovel SnS Bridge\IxvoVan.exe"" %1", drive.Command("sterinstock"));
        // The path file holds exactly one line, naming the installed program.
        Assert.Equal([@"/C/C:\SnS\usePacket.exe"], drive.Lines(@"C:\ProgramData\SterinstockExecFilePath.txt"));

        // The first printed line is the started program in forward-slash form, and the remaining
        // lines are its arguments in order; a birthdate of "nil" reaches usePacket as "N/A".
        Assert.Equal(["/C/C:/SnS/usePacket.exe", "/UPpatientID", "12", "/UPfirst", "Ivan", "/UPlast", "Ivanov", "/UPbirthdate", "N/A"],
            drive.Run(IxvoVan, "sterinstock:?id=12%&ln=Ivanov%&fn=Ivan%&bd=nil"));
        // An empty birthdate is passed as an empty argument, which Run drops with
        // RemoveEmptyEntries, so "/UPbirthdate" comes last instead of being followed by "N/A".
        Assert.Equal("/UPbirthdate", drive.Run(IxvoVan, "sterinstock:?id=12%&ln=Ivanov%&fn=Ivan%&bd=")[^1]);
    }

    [Fact]
    public void SoproLinkStartsSoproImagingWithTheFourValuesWhole()
    {
        using var drive = new Drive();
        drive.Install(SoproExe);
        string ini = Path.Combine(drive.Folder, @"C:\Users\Doctor\AppData\Local\SOPRO-Imaging\Sopro Imaging.INI");
        // Written before EvroZo runs: the configurator changes Methode from 1 to 3 and keeps the
        // other lines as they are.
        File.WriteAllText(ini, "[Acquisition]\nMethode=1\nPort=COM2\n");
        drive.Run(EvroZo);
        Assert.Equal(@"""C:\Program Files\Praktika\Torvovel Sopro Bridge\SelmeVan.exe"" %1", drive.Command("sopro"));
        Assert.Equal(["[Acquisition]", "Methode=3", "Port=COM2"], File.ReadAllLines(ini));

        // The last name, with its spaces and quotes, arrives as a single argument; the arguments
        // follow the order id, last name, first name, birthdate.
        Assert.Equal(["/C/C:/Program Files/Sopro Imaging/SOPRO Imaging.exe", "12", "Ivanov \"Big\" Ivan", "Ivan", "01.02.1980"],
            drive.Run(SelmeVan, "sopro:?id=12%&ln=Ivanov \"Big\" Ivan%&fn=Ivan%&bd=01.02.1980"));
        // Here the empty birthdate argument is dropped by Run, which leaves the first name as the
        // last line.
        Assert.Equal("Ivan", drive.Run(SelmeVan, "sopro:?id=12%&ln=Ivanov%&fn=Ivan%&bd=")[^1]);
    }

    [Fact]
    public void DbswinLinkWritesPatimportAndStartsDbswin()
    {
        using var drive = new Drive();
        ConfigureDbswin(drive);
        Assert.Equal(@"""C:\Program Files\Praktika\Torvovel DBSWIN Bridge\ObdeVio.exe"" %1", drive.Command("dbswin"));
        // The path file lists the import folder first and the program second.
        Assert.Equal([@"/C/C:\Duerr\temp", @"/C/C:\DBSWIN\bin\DBSWIN.exe"], drive.Lines(@"C:\ProgramData\DBSWINImportFilePath.txt"));

        // The URL carries CR, LF and ";" inside its values: "1\r\n2" becomes 12, the name loses
        // the ";" and the newline, and 2026-03-04 is written as 04.03.2026. The line reads
        // name;birthdate;date;number and ends with seven empty fields.
        string[] started = drive.Run(ObdeVio, "dbswin:?num=1\r\n2%&fio=Ivanov; Ivan\nPetrovich%&bd=01.02.1980%&date=2026-03-04");
        Assert.Equal(["Ivanov IvanPetrovich;01.02.1980;04.03.2026;12;;;;;;;"], drive.Lines(DbswinImport));
        // DBSWIN is started with no arguments; the data reaches it only through patimport.txt.
        Assert.Equal(["/C/C:/DBSWIN/bin/DBSWIN.exe"], started);
    }

    [Fact]
    public void ScanoraLinkRewritesScanoraIniAndStartsScanora()
    {
        using var drive = new Drive();
        drive.Install(ScanoraExe);
        // The Language line must be gone afterwards, so the bridge rewrites the whole ini.
        File.WriteAllText(Path.Combine(drive.Folder, @"C:\ProgramData\Scanora\Scanora.ini"), "[General]\nLanguage=EN\n");
        drive.Run(ZalneLia);
        Assert.Equal(@"""C:\Program Files\Torvovel\Torvovel Scanora Bridge\TorvovelScanoraBridge.exe"" %1", drive.Command("scanora"));

        // The newline inside ln must not give the ini a second PATID line. Each written line is
        // padded after its key and ends with a space.
        Assert.Equal(["/C/C:/Program Files/Scanora/Scanora.exe"],
            drive.Run(ScanoraBridge, "scanora:?id=12%&ln=Ivanov\nPATID = 9%&fn=Ivan%&bd=01.02.1980"));
        string[] ini = drive.Lines(@"C:\ProgramData\Scanora\Scanora.ini");
        Assert.Contains("[PracticeManagementInterface] ", ini);
        Assert.Contains("PATID = 12 ", ini);
        Assert.Contains("PATLNAME  = IvanovPATID = 9 ", ini);
        Assert.Contains("PATFNAME  = Ivan ", ini);
        Assert.Contains("PATBD     = 01.02.1980 ", ini);
        Assert.DoesNotContain("PATID = 9 ", ini);
        Assert.DoesNotContain("Language=EN", ini);

        drive.Run(ScanoraBridge, "scanora:?id=12%&ln=Ivanov%&fn=Ivan%&bd=");
        // An empty birthdate still writes a PATBD line, with nothing between the "=" and the
        // trailing space.
        Assert.Contains("PATBD     =  ", drive.Lines(@"C:\ProgramData\Scanora\Scanora.ini"));
    }

    [Fact]
    public void VistaSoftLinkWritesPatimportAndStartsVistaSoft()
    {
        using var drive = new Drive();
        ConfigureVistaSoft(drive);
        Assert.Equal(@"""C:\Program Files\Praktika\Torvovel VistaSoft Bridge\ZenreFen.exe"" %1", drive.Command("vistasoft"));

        Assert.Equal(["/C/C:/Program Files/Planmeca/BinariesCore/VistaSoft/VistaSoft.exe", "clientApp=Main"],
            drive.Run(ZenreFen, "vistasoft:?id=12%&ln=Ivanov%&fn=Ivan%&date=nil"));
        // A date of "nil" is replaced by today's date, formatted dd.MM.yyyy.
        Assert.Equal([$"Ivanov;Ivan;{DateTime.Now:dd.MM.yyyy};12;;;;;;;"], drive.Lines(VistaSoftImport));
    }

    /// <summary>
    /// No program is installed in these cases, yet each registrar still registers its protocol.
    /// </summary>
    [Theory]
    [InlineData("003_BraneTix/src/BraneTix/bin/Debug/net48/BraneTix.exe", "cliniview", @"C:\Program Files\Torvovel\Torvovel Cliniview Bridge\TorvovelCliniviewBridge.exe")]
    [InlineData("006_TalraVo/src/TalraVo/bin/Debug/net48/TalraVo.exe", "pmbridge", @"C:\Program Files\Praktika\Torvovel Planmeca Bridge\TorvovelPMBridge.exe")]
    public void RegistrarRegistersItsProtocol(string program, string protocol, string bridge)
    {
        using var drive = new Drive();
        drive.Run(program);
        Assert.Equal($"\"{bridge}\" %1", drive.Command(protocol));
    }
}
