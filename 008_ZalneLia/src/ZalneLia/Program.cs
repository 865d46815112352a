/*
 * Registers a "scanora" URL protocol in the Classes Root hive that launches a bridge executable
 * under Program Files, then searches every ready drive for Scanora.exe and then for
 * Scanora\Scanora.ini. Each search stops at the first match it finds. Only when both paths are
 * found are they written to a text file under ProgramData, with the ini path first and the exe
 * path second. The registry step runs first and does not depend on the search results.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.Win32;

namespace ZalneLia
{
    class Program
    {
        /// <summary>
        /// Set by the drive scans in Main; if nothing matches it stays null, and no output file is
        /// written.
        /// </summary>
        static string scanoraExecPath;
        static string scanoraImportFilePath;
        static void Main(string[] args)
        {
            ModifyRegistry();

            foreach (var drive in DriveInfo.GetDrives())
            {
                if (drive.IsReady)
                {
                    // The leading backslash ties the term to a whole file name: for example,
                    // C:\Apps\Scanora.exe contains \Scanora.exe.
                    var scanoraExec = findLocation(drive.Name, @"\Scanora.exe");
                    if (scanoraExec.Count() > 0)
                    {
                        scanoraExecPath = scanoraExec.First();
                        Console.WriteLine(scanoraExecPath);
                        break;
                    }
                }
            }

            // The second scan starts again at the first drive, so the ini file may be found on a
            // different drive than the exe.
            foreach (var drive in DriveInfo.GetDrives())
            {
                if (drive.IsReady)
                {
                    var scanoraImportFile = findLocation(drive.Name, @"\Scanora\Scanora.ini");
                    if (scanoraImportFile.Count() > 0)
                    {
                        scanoraImportFilePath = scanoraImportFile.First();
                        Console.WriteLine(scanoraImportFilePath);
                        break;
                    }
                }
            }

            if (!string.IsNullOrEmpty(scanoraExecPath) && !string.IsNullOrEmpty(scanoraImportFilePath))
            {
                createImportFilePathProvider(scanoraExecPath, scanoraImportFilePath);
            }
        }

        static void createImportFilePathProvider(string scanoraExecPath, string scanoraImportFilePath)
        {
            // With append set to false, any earlier file is overwritten, so the file holds just
            // these two lines.
            StreamWriter sw = new StreamWriter(Environment.ExpandEnvironmentVariables("%ProgramData%")+@"\scanoraImportFilePath.txt", false, Encoding.Default);
            sw.WriteLine(scanoraImportFilePath);
            sw.WriteLine(scanoraExecPath);
            sw.Flush();
            sw.Close();
            sw.Dispose();
        }
        /// <summary>
        /// Depth-first search that stops at the first hit. Files directly in root are tested before
        /// any subdirectory is entered, and subdirectories are walked in enumeration order. The
        /// term is matched against the full path with Contains. When directory is true, directory
        /// paths are matched instead of file paths. An empty list means nothing matched.
        /// Subdirectories that throw access or IO errors are skipped, but errors while listing root
        /// itself reach the caller.
        /// </summary>
        static IEnumerable<string> findLocation(string root, string searchTerm, bool directory = false)
        {
            List<String> result = new List<String>();
            if (!directory)
            {
                foreach (string file in Directory.EnumerateFiles(root).Where(m => m.Contains(searchTerm)))
                {
                    result.Add(file);

                    // Count is at least one after Add, so the first match ends the search.
                    if (result.Count > 0)
                        return result;
                }

                foreach (string dir in Directory.EnumerateDirectories(root))
                {
                    try
                    {
                        result.AddRange(findLocation(dir, searchTerm));
                        if (result.Count > 0)
                            return result;
                    }
                    catch (UnauthorizedAccessException)
                    {
                    }
                    catch (IOException)
                    {
                    }
                }
            }
            else
            {
                foreach (string dir in Directory.EnumerateDirectories(root).Where(m => m.Contains(searchTerm)))
                {
                    result.Add(dir);

                    if (result.Count > 0)
                        return result;
                }

                foreach (string dir in Directory.EnumerateDirectories(root))
                {
                    try
                    {
                        result.AddRange(findLocation(dir, searchTerm, true));
                        if (result.Count > 0)
                            return result;
                    }
                    catch (UnauthorizedAccessException)
                    {

                    }
                    catch (IOException)
                    {

                    }
                }
            }
            return result;

        }
        static void ModifyRegistry()
        {
            string regUriKeyPath = "scanora";
            string regUriOpenKeyPath = "scanora\\shell\\open\\command";
            string exePath = Environment.ExpandEnvironmentVariables("%ProgramFiles%") + "\\Torvovel\\Torvovel Scanora Bridge\\TorvovelScanoraBridge.exe";

            RegistryKey rk,rka;
            // The registry view is chosen to match the bitness of the operating system.
            if (Environment.Is64BitOperatingSystem)
            {
                rka = RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, RegistryView.Registry64);
            }
            else
            {
                rka = RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, RegistryView.Registry32);
            }
            // CreateSubKey opens the key if it already exists, so a rerun overwrites the same
            // values. A default value plus an empty "URL Protocol" value is the Windows convention
            // for marking a URL scheme handler.
            rk = rka.CreateSubKey(regUriKeyPath, true);
            rk.SetValue("", "URL:scanora");
            rk.SetValue("URL Protocol", "");
            rk.Close();

            // This also creates the intermediate shell and open keys. Its default value is the
            // command line that Windows runs for scanora: links.
            rk = rka.CreateSubKey(regUriOpenKeyPath, true);
            rk.SetValue("", "\"" + exePath + "\" %1"); // %1 is the command line argument so the app can deal with it
        }
    }
}
