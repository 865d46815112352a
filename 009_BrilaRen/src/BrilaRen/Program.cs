/*
 * Sets up a link between imaging software and a bridge program on the local machine. It first
 * writes an XML configuration file next to this executable. It then registers a custom URL
 * protocol under HKEY_CLASSES_ROOT whose open command launches the bridge executable with the URL
 * as its argument. Finally it runs a configuration program from the same folder and waits for it
 * to exit.
 */
using System;
using System.Reflection;
using System.Diagnostics;
using System.IO;
using System.Text;
using Microsoft.Win32;

namespace BrilaRen
{
    class Program
    {
        static void Main(string[] args)
        {
            CreateSidexisXMLConfig();
            ModifyRegistry();
            RunSidexisSlidaConfigurator();
        }

        private static void RunSidexisSlidaConfigurator()
        {
            String filepath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\SidexisSlidaConfiguration.exe";
            // Blocks until the started process exits; Process.Start throws if the executable is
            // not found in this folder.
            Process.Start(filepath).WaitForExit();
        }

        private static void CreateSidexisXMLConfig()
        {
            // File.Create overwrites any existing file at this path.
            String filepath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\SidexisSlidaConfiguration.xml";
            FileStream fs = File.Create(filepath);

            // The mailbox drive letter is the first character of the system folder path, so
            // C:\Windows\system32 gives C:\PDATA\siomin.sdx.
            StringBuilder sb = new StringBuilder("<?xml version=\"1.0\" encoding=\"utf-8\" ?>\n" +
            "<SlidaConfiguration\n" +
            "  xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">\n" +
            "  <CommunicationPartners>\n" +
            "    <CommunicationPartner>\n" +
            "      <PartnerName>Torvovel</PartnerName>\n" +
            "      <MailboxFilename>" + Environment.GetFolderPath(Environment.SpecialFolder.System).Substring(0, 1) + ":\\PDATA\\siomin.sdx</MailboxFilename>\n" +
            "      <IsAccounting>true</IsAccounting>\n" +
            "      <IsPatientDataBase>true</IsPatientDataBase>\n" +
            "      <IsImageExchange>true</IsImageExchange>\n" +
            "      <CanBeAccessedByProgramChange>true</CanBeAccessedByProgramChange>\n" +
            "      <NameAndPathOfSoftware>" + Environment.ExpandEnvironmentVariables("%ProgramFiles%") + "\\Torvovel\\TorvovelSidexisBridge\\TorvovelSidexisBridge.exe</NameAndPathOfSoftware>\n" +
            "      <WindowClassName>TorvovelSidexisBridge</WindowClassName>\n" +
            "      <AutomaticallyReceivesCopy>true</AutomaticallyReceivesCopy>\n" +
            "      <IntegratePatientNameInImageFileName>true</IntegratePatientNameInImageFileName>\n" +
            "      <ReportInternalIdIfExternalIsMissing>true</ReportInternalIdIfExternalIsMissing>\n" +
            "    </CommunicationPartner>\n" +
            "  </CommunicationPartners>\n" +
            "</SlidaConfiguration>");

            // ASCII encoding turns any non-ASCII character, such as one inside an expanded path,
            // into '?'.
            Byte[] configTxt = Encoding.ASCII.GetBytes(sb.ToString());
            foreach(Byte b in configTxt)
            {
                fs.WriteByte(b);
            }
            fs.Flush();
            fs.Close();
        }

        private static void ModifyRegistry()
        {
            String parentSidexisKey = @"Sidexis";
            String asSidexisKey = @"Sidexis\shell\open\command";
            String pathToApp = Environment.ExpandEnvironmentVariables("%ProgramFiles%") + @"\Praktika\Torvovel Sidexis Bridge\TorvovelSidexisBridge.exe";

            RegistryKey srk, rk;
            // Picks the 64-bit registry view on 64-bit Windows so a 32-bit process does not write
            // to the redirected view.
            if (Environment.Is64BitOperatingSystem)
            {
                srk = RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, RegistryView.Registry64);
            }
            else
            {
                srk = RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, RegistryView.Registry32);
            }

            rk = srk.CreateSubKey(parentSidexisKey, true);
            // An empty default value plus the "URL Protocol" value marks this key as a URL scheme
            // handler, so links using the scheme go to the command below.
            rk.SetValue("", "URL:Sidexis");
            rk.SetValue("URL Protocol", "");
            rk.Close();

            rk = srk.CreateSubKey(asSidexisKey, true);
            // Windows replaces %1 with the full URL when the scheme is opened, and the quotes keep
            // a path with spaces as one argument.
            rk.SetValue("", $"\"{pathToApp}\" %1");
        }
    }
}
