using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace ValbeVex
{
    class Program
    {
        /// <summary>
        /// Stays null until the drive scan finds a match; the first match on the earliest ready
        /// drive in the enumeration wins.
        /// </summary>
        private static string sterinstockExecFilePath;

        static void Main(string[] args)
        {
            ModifyRegistry();

            foreach (var drive in DriveInfo.GetDrives())
            {
                // A drive that is not ready, such as an empty card reader, is skipped instead of
                // being enumerated.
                if (drive.IsReady)
                {
                    var path = findLocation(drive.Name, @"\SnS\usePacket.exe");
                    if (path.Count() > 0)
                    {
                        sterinstockExecFilePath = path.First();
                        break;
                    }
                }
            }

            // Runs even when nothing was found, so the file is rewritten on every run.
            createExecFilePathProvider(sterinstockExecFilePath);
        }

        private static void createExecFilePathProvider(string sterinstockExecFilePath)
        {
            string programDataPath = Environment.ExpandEnvironmentVariables(@"%ProgramData%");
            string filePath = programDataPath + @"\SterinstockExecFilePath.txt";

            // Passing false overwrites any earlier content instead of appending to it.
            StreamWriter sterinstockExecFilePathFileWriter = new StreamWriter(filePath, false, Encoding.Default);
            sterinstockExecFilePathFileWriter.WriteLine(sterinstockExecFilePath);
            sterinstockExecFilePathFileWriter.Flush();
            sterinstockExecFilePathFileWriter.Close();
            sterinstockExecFilePathFileWriter.Dispose();
        }

        private static IEnumerable<string> findLocation(string root, string searchTerm, bool directory = false)
        {
            List<string> paths = new List<string>();
            if (!directory)
            {
                // Files in the current folder are checked before any subfolder is entered.
                foreach (string file in Directory.EnumerateFiles(root).Where(m => m.Contains(searchTerm)))
                {
                    paths.Add(file);
                    if (paths.Count > 0)
                    {
                        return paths;
                    }
                }
                foreach (string directory2 in Directory.EnumerateDirectories(root))
                {
                    // A subfolder that denies access or fails with an I/O error is skipped, and
                    // the search goes on with its siblings.
                    try
                    {
                        paths.AddRange(findLocation(directory2, searchTerm));
                        if (paths.Count > 0)
                        {
                            return paths;
                        }
                    }
                    catch (UnauthorizedAccessException) { }
                    catch (IOException) { }
                }
            }
            else
            {
                foreach (string foundDirectory in Directory.EnumerateDirectories(root).Where(m => m.Contains(searchTerm)))
                {
                    paths.Add(foundDirectory);
                    if (paths.Count > 0)
                    {
                        return paths;
                    }
                }

                foreach (string directory2 in Directory.EnumerateDirectories(root))
                {
                    try
                    {
                        paths.AddRange(findLocation(directory2, searchTerm, true));
                        if (paths.Count > 0)
                        {
                            return paths;
                        }
                    }
                    catch (UnauthorizedAccessException) { }
                    catch (IOException) { }
                }
            }
            return paths;
        }

        static void ModifyRegistry()
        {
            string keyName = @"sterinstock";
            string subKeyName = @"sterinstock\shell\open\command";
            string torvovelProgramPath = Environment.ExpandEnvironmentVariables(@"%ProgramFiles%") + @"\Praktika\Torvovel SnS Bridge\IxvoVan.exe";
            RegistryKey myKey, mySubKey;

            // On 64-bit Windows this opens the 64-bit view explicitly, whatever the bitness of the
            // running process.
            if (Environment.Is64BitOperatingSystem)
            {
                myKey = RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, RegistryView.Registry64);
            }
            else
            {
                myKey = RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, RegistryView.Registry32);
            }

            mySubKey = myKey.CreateSubKey(keyName, true);

            mySubKey.SetValue(@"", @"URL:sterinstock");
            // An empty "URL Protocol" value next to the default description is what marks the key
            // as a URL protocol handler.
            mySubKey.SetValue(@"URL Protocol", @"");
            mySubKey.Close();

            mySubKey = myKey.CreateSubKey(subKeyName, true);
            // Windows replaces %1 with the full invoked URL. The quotes keep the program path,
            // which contains spaces, as a single argument.
            mySubKey.SetValue(@"", '"' + torvovelProgramPath + '"' + " %1");

        }
    }
}
