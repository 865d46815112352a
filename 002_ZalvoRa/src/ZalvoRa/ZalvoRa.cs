/*
 * Registers a "dbswin" URL protocol in HKEY_CLASSES_ROOT, then scans every ready drive for
 * DBSWIN.exe and for a Duerr\temp folder. If both are found, it writes their paths to a text file
 * under ProgramData. The registry step runs first, so the protocol is registered even when neither
 * search finds anything.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.Win32;

namespace ZalvoRa
{
    class Program
    {
        /// <summary>
        /// Set by the first drive scan in Main and left null if no drive contains a match.
        /// </summary>
        static string dbswinExecPath;
        /// <summary>
        /// Set by the second drive scan; it holds a folder path, not a file path.
        /// </summary>
        static string dbswinImportFilePath;

        static void Main(string[] args)
        {
            // This runs before the scans, so a failure here stops the searches from running.
            ModifyRegistry();
            var allDrives = DriveInfo.GetDrives();
            foreach (var drive in allDrives)
            {
                // Drives that are not ready are skipped because enumerating them would throw.
                if (!drive.IsReady)
                {
                    continue;
                }
                var dbswinLocation = findLocation(drive.Name, "\\DBSWIN\\bin\\DBSWIN.exe");
                // The search returns at most one path, so the first drive in DriveInfo order that
                // has a match wins.
                if (dbswinLocation.Count() > 0)
                {
                    dbswinExecPath = dbswinLocation.First();
                    break;
                }
            }
            foreach (var drive in allDrives)
            {
                if (!drive.IsReady)
                {
                    continue;
                }
                var importFolderLocation = findLocation(drive.Name, "\\Duerr\\temp", true);
                if (importFolderLocation.Count() > 0)
                {
                    dbswinImportFilePath = importFolderLocation.First();
                    break;
                }
            }
            if (!string.IsNullOrEmpty(dbswinExecPath) && !string.IsNullOrEmpty(dbswinImportFilePath))
            {
                // The file is written only when both paths were found; otherwise any file from an
                // earlier run is left as it is.
                createImportFilePathProvider(dbswinExecPath, dbswinImportFilePath);
            }
        }
        static void createImportFilePathProvider(string dbswinExecPath, string dbswinImportFilePath)
        {
            var programDataDir = Environment.ExpandEnvironmentVariables("%ProgramData%");
            // The file is overwritten, not appended to; other code reads line one as the import
            // folder and line two as DBSWIN.exe.
            StreamWriter sw = new StreamWriter(programDataDir + @"\DBSWINImportFilePath.txt", false, Encoding.Default);
            sw.WriteLine(dbswinImportFilePath);
            sw.WriteLine(dbswinExecPath);

            sw.Flush();
            sw.Close();
            sw.Dispose();
        }
        /// <summary>
        /// Does a depth-first search below root and returns at the first match, so the list holds
        /// zero or one entry. Matching is a substring test on the full path: "\\Duerr\\temp"
        /// matches C:\Duerr\temp but also C:\x\Duerr\temp2. Entries directly in a folder are
        /// checked before its subfolders.
        /// </summary>
        static IEnumerable<string> findLocation(string root, string searchTerm, bool directory = false)
        {
            List<string> results = new List<string>();
            if (!directory)
            {
                foreach (string file in Directory.EnumerateFiles(root).Where(m => m.Contains(searchTerm)))
                {
                    results.Add(file);
                    if (results.Count > 0)
                    {
                        return results;
                    }
                }
                foreach (string directories in Directory.EnumerateDirectories(root))
                {
                    // Only recursive calls are guarded, so an unreadable subfolder is skipped, but
                    // an error on the starting folder itself reaches the caller.
                    try
                    {
                        results.AddRange(findLocation(directories, searchTerm));
                        if (results.Count > 0)
                        {
                            return results;
                        }
                    }
                    catch (UnauthorizedAccessException) { }
                    catch (IOException) { }
                }
            }
            else
            {
                foreach (string dir in Directory.EnumerateDirectories(root).Where(m => m.Contains(searchTerm)))
                {
                    results.Add(dir);
                    if (results.Count > 0)
                    {
                        return results;
                    }
                }
                foreach (string directories in Directory.EnumerateDirectories(root))
                {
                    try
                    {
                        results.AddRange(findLocation(directories, searchTerm, directory));
                        if (results.Count > 0)
                        {
                            return results;
                        }
                    }
                    catch (UnauthorizedAccessException) { }
                    catch (IOException) { }
                }
            }
            return results;
        }

        static void ModifyRegistry()
        {
            string keyName = "DBSWIN";
            string keyNameShellOpen = "DBSWIN\\shell\\open\\command";
            // The path is built from %ProgramFiles% and is never checked to exist.
            string executablePath = Environment.ExpandEnvironmentVariables("%ProgramFiles%") + @"\Praktika\Torvovel DBSWIN Bridge\ObdeVio.exe";
            RegistryKey key;
            RegistryKey baseKey;
            // The registry view follows the OS bitness, so a 32-bit process on 64-bit Windows
            // still writes the 64-bit view.
            if (Environment.Is64BitOperatingSystem)
                baseKey = RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, RegistryView.Registry64);
            else
                baseKey = RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, RegistryView.Registry32);

            key = baseKey.CreateSubKey(keyName, true);
            // An empty-named default value of the form "URL:..." plus an empty "URL Protocol"
            // value mark the key as a URL scheme handler.
            key.SetValue("", "URL:dbswin");
            key.SetValue("URL Protocol", "");
            key.Close();
            key = baseKey.CreateSubKey(keyNameShellOpen, true);
            // The quotes keep the spaced path in one piece, and %1 receives the whole dbswin: URL
            // that was opened.
            key.SetValue("", "\"" + executablePath + "\" %1");


        }
    }
}
