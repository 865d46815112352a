/*
 * Sets the machine up so that an imaging program can be launched through a custom URL scheme. Main
 * first registers the scheme under HKEY_CLASSES_ROOT so that its links start a bridge executable
 * under Program Files. It then rewrites one setting in the program's INI file under local
 * application data. Next it searches each ready drive, depth-first, for the program's executable
 * and stops at the first hit. Finally it writes that path to a text file under ProgramData, and
 * the static field carries the path from the search to the writer.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace EvroZo
{
    class Program
    {
        /// <summary>
        /// Stays null when no drive holds the executable, and the written file then holds only a
        /// line break.
        /// </summary>
        static string soproExecFilePath;
        static void Main(string[] args)
        {
            ModifyRegistry();
            ModifySoproInternalConfig();
            foreach (DriveInfo drive in DriveInfo.GetDrives())
            {
                if (drive.IsReady)
                {
                    // The match is a case-sensitive substring test on the full path, so the file
                    // must sit directly in a folder with exactly that name, at any depth.
                    IEnumerable<string> soproExecPaths = findLocation(drive.Name, @"\Sopro Imaging\SOPRO Imaging.exe");
                    if (soproExecPaths.Count() > 0)
                    {
                        // The first drive in enumeration order that has a match wins, and later
                        // drives are not searched.
                        soproExecFilePath = soproExecPaths.First();
                        break;
                    }
                }
            }

            createExecFilePathProvider(soproExecFilePath);
        }

        private static void createExecFilePathProvider(string soproExecFilePath)
        {
            // The false argument overwrites any file left by an earlier run instead of appending
            // to it.
            string path = Environment.ExpandEnvironmentVariables(@"%ProgramData%") + @"\SoproExecFilePath.txt";
            StreamWriter SoproExecFilePath = new StreamWriter(path, false, Encoding.Default);
            SoproExecFilePath.WriteLine(soproExecFilePath);
            SoproExecFilePath.Flush();
            SoproExecFilePath.Close();
            SoproExecFilePath.Dispose();
        }

        /// <summary>
        /// Checks the entries of root first, either files or, with directory true, subfolder names,
        /// and only then recurses into each subfolder. It returns as soon as the list holds one
        /// entry, so the result has at most one path, or none when nothing matched.
        /// </summary>
        private static IEnumerable<string> findLocation(string root, string searchTerm, bool directory = false)
        {
            List<string> filePaths = new List<string>();
            if (!directory)
            {

                foreach (string filePath in Directory.EnumerateFiles(root).Where(m => m.Contains(searchTerm)))
                {
                    filePaths.Add(filePath);
                    if(filePaths.Count>0)
                    {
                        return filePaths;
                    }
                }

                foreach (string dir in Directory.EnumerateDirectories(root))
                {
                    try
                    {
                        // Errors are caught per subfolder, so one unreadable folder is skipped and
                        // the search goes on with its siblings.
                        filePaths.AddRange(findLocation(dir, searchTerm));
                        if (filePaths.Count > 0)
                        {
                            return filePaths;
                        }
                    }
                    catch (UnauthorizedAccessException)
                    {
                        continue;
                    }
                    catch (IOException)
                    {
                        continue;
                    }
                }
            }
            else
            {
                foreach (string filePath in Directory.EnumerateDirectories(root).Where(m => m.Contains(searchTerm)))
                {
                    filePaths.Add(filePath);
                    if (filePaths.Count > 0)
                    {
                        return filePaths;
                    }
                }

                foreach (string dir in Directory.EnumerateDirectories(root))
                {
                    try
                    {
                        filePaths.AddRange(findLocation(dir, searchTerm, true));
                        if (filePaths.Count > 0)
                        {
                            return filePaths;
                        }
                    }
                    catch (UnauthorizedAccessException)
                    {
                        continue;
                    }
                    catch (IOException)
                    {
                        continue;
                    }
                }

            }

            return filePaths;
        }

        private static void ModifySoproInternalConfig()
        {
            string soproInternalConfigPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\SOPRO-Imaging\Sopro Imaging.INI";
            if (!File.Exists(soproInternalConfigPath))
            {
                return;
            }
            string[] lines = File.ReadAllLines(soproInternalConfigPath);
            for (int i = 0; i < lines.Length; i++)
            {
                // Only the first line containing the key is changed, and the whole line is
                // replaced, so a line such as "XMethode=1" also becomes "Methode=3".
                if (lines[i].Contains("Methode="))
                {
                    lines[i] = "Methode=3";
                    break;
                }
            }

            File.WriteAllLines(soproInternalConfigPath, lines);
        }

        private static void ModifyRegistry()
        {
            string sopro = "sopro";
            string path = "sopro\\shell\\open\\command";
            RegistryKey key;
            RegistryKey baseKey;
            string soproBridgeLocation = Environment.ExpandEnvironmentVariables(@"%ProgramFiles%") + @"\Praktika\Torvovel Sopro Bridge\SelmeVan.exe";
            // Chooses the registry view that matches the OS bitness, so the keys land in the
            // native view even when this process runs as 32-bit.
            if (Environment.Is64BitOperatingSystem)
            {
                baseKey = RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, RegistryView.Registry64);
            }
            else
            {
                baseKey = RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, RegistryView.Registry32);
            }

            key = baseKey.CreateSubKey(sopro, true);
            // The "URL:" default value and the empty "URL Protocol" value mark this key as a URL
            // protocol handler for Windows.
            key.SetValue("", "URL:sopro");
            key.SetValue("URL Protocol", "");
            key.Close();

            key = baseKey.CreateSubKey(path, true);
            // The executable path is quoted so that spaces in it survive, and %1 passes the whole
            // clicked URL to the bridge as its argument.
            key.SetValue("", "\"" + soproBridgeLocation + "\" %1");
        }


    }
}
