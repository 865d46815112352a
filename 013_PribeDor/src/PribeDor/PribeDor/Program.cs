/*
 * Registers a vistasoft: URL scheme whose open command launches a bridge executable under Program
 * Files. It then searches every ready drive for the VistaSoft executable and for a
 * DBSWINLegacySupport directory. If both are found, it writes the two paths to a text file in
 * ProgramData. The registry step runs first and does not depend on the search results. Both
 * searches go through one recursive helper that stops at its first match.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace PribeDor
{
    class Program
    {
        /// <summary>
        /// These hold the first matches that Main finds and stay null when no ready drive yields a
        /// match.
        /// </summary>
        static string vistasoftExecPath;
        static string vistaSoftImportFilePath;

        static void Main(string[] args)
        {
            ModifyRegistry();

            foreach (DriveInfo drive in DriveInfo.GetDrives())
            {
                if (drive.IsReady)
                {
                    // findLocation matches by substring of the full path, so the term carries the
                    // folder chain: D:\BinariesCore\VistaSoft\VistaSoft.exe matches, while a
                    // VistaSoft.exe in another folder does not.
                    IEnumerable<string> foundPath = findLocation(drive.Name, "\\BinariesCore\\VistaSoft\\VistaSoft.exe", false);
                    if (foundPath.Count() > 0)
                    {
                        vistasoftExecPath = foundPath.First();
                        break;
                    }
                }
            }

            foreach(DriveInfo drive in DriveInfo.GetDrives())
            {
                if(drive.IsReady)
                {
                    // In directory mode, the first directory whose full path contains this term is
                    // taken.
                    IEnumerable<string> foundPath = findLocation(drive.Name, "\\Examination\\DBSWINLegacySupport", true);
                    if (foundPath.Count() > 0)
                    {
                        vistaSoftImportFilePath = foundPath.First();
                        break;
                    }
                }
            }

            // Both paths must be found; otherwise no file is written, and any file from an earlier
            // run stays as it was.
            if (!string.IsNullOrEmpty(vistasoftExecPath) && !string.IsNullOrEmpty(vistaSoftImportFilePath))
            {
                createImportFilePathProvider(vistasoftExecPath, vistaSoftImportFilePath);
            }
        }

        static void createImportFilePathProvider(string vistasoftExecPath, string vistaSoftImportFilePath)
        {
            // Append is false, so each run overwrites the file, with the import directory on the
            // first line and the executable on the second.
            StreamWriter writer = new StreamWriter(Environment.ExpandEnvironmentVariables("%ProgramData%") + "\\VistaSoftImportFilePath.txt", false, Encoding.Default); // declaring writer

            writer.WriteLine(vistaSoftImportFilePath);  // writing in file
            writer.WriteLine(vistasoftExecPath);
            writer.Flush(); // flushing writer
            writer.Close();
            writer.Dispose();
        }

        /// <summary>
        /// Depth-first search that returns at most one path: entries in the current directory are
        /// checked before descending, and the first hit ends the whole search. Only failures inside
        /// a subdirectory are swallowed; a failure while listing root itself reaches the caller.
        /// </summary>
        static IEnumerable<string> findLocation(string root, string searchTerm, bool directory = false) // searches for the target location.
        {
            var foundLocations = new List<string>();

            if (!directory)
            {
                foreach (var file in Directory.EnumerateFiles(root).Where(m => m.Contains(searchTerm)))
                {
                    foundLocations.Add(file);
                    if (foundLocations.Count > 0)
                    {
                        return foundLocations;
                    }
                }

                foreach (var subDir in Directory.EnumerateDirectories(root))
                {
                    try
                    {
                        // The recursive call uses the default file mode.
                        foundLocations.AddRange(findLocation(subDir, searchTerm));
                        if (foundLocations.Count > 0)
                        {
                            return foundLocations;
                        }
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
                foreach (var subDir in Directory.EnumerateDirectories(root).Where(m => m.Contains(searchTerm)))
                {
                    foundLocations.Add(subDir);
                    if (foundLocations.Count > 0)
                    {
                        return foundLocations;
                    }
                }

                foreach (var subDir in Directory.EnumerateDirectories(root))
                {
                    try
                    {
                        foundLocations.AddRange(findLocation(subDir, searchTerm, true));
                        if (foundLocations.Count > 0)
                        {
                            return foundLocations;
                        }
                    }
                    catch (UnauthorizedAccessException)
                    {

                    }
                    catch (IOException)
                    {

                    }
                }
            }
            
            return foundLocations;
        }

        static void ModifyRegistry()
        {
            string subKey = "VISTASOFT";
            string commandSubKey = @"VISTASOFT\shell\open\command";
            string filePath = Environment.ExpandEnvironmentVariables("%ProgramFiles%") + @"\Praktika\Torvovel VistaSoft Bridge\ZenreFen.exe";

            RegistryKey rk;

            // Choosing the view that matches the OS bitness writes to the native registry view
            // even from a 32-bit process.
            if (Environment.Is64BitOperatingSystem)
            {
                rk = RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, RegistryView.Registry64);
            }
            else
            {
                rk = RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, RegistryView.Registry32);
            }

            RegistryKey sk1 = rk.CreateSubKey(subKey, true);

            // An empty default name set to "URL:..." plus an empty "URL Protocol" value make
            // Windows treat vistasoft: as a URL scheme.
            sk1.SetValue("", "URL:vistasoft");
            sk1.SetValue("URL Protocol", "");

            sk1.Close();

            sk1 = rk.CreateSubKey(commandSubKey, true);

            // Windows replaces %1 with the invoked URL, passed as the executable's argument; the
            // quotes keep the path, which contains spaces, as one token.
            sk1.SetValue("", "\"" + filePath + "\" %1");
        }
    }
}
