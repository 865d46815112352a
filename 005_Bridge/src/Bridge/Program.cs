/*
 * Turns one link argument into a semicolon-separated import line, writes it to a file, then starts
 * the target program or brings its running window to the front.
 */
using ObdeVio.Utils;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace ObdeVio
{
    class Program
    {
        [DllImport("user32.dll")]
        public static extern void SwitchToThisWindow(IntPtr hWnd, bool turnon);

        static void Main(string[] args)
        {
            // The values come in the order number, name, birthday, reception date; fewer than four
            // values throws at the indexing below.
            List<string> resultExpression = IncomeLinkHandler.parse(args);
            string inputNumber = resultExpression[0];
            string fioFromPHP = resultExpression[1];
            string bdayFromPHP = resultExpression[2];
            string datereceptionFromPHP = resultExpression[3];

            // A value containing "nil" means today; any other text is parsed and reformatted as
            // dd.MM.yyyy, and text that cannot be parsed throws.
            string datereception = datereceptionFromPHP.Contains("nil") ? DateTime.Now.ToString("dd.MM.yyyy") : DateTime.Parse(datereceptionFromPHP).ToString("dd.MM.yyyy");
            string fullTemplateForFile = ImportField(fioFromPHP) + ";" + ImportField(bdayFromPHP) + ";" + datereception + ";" + ImportField(inputNumber) + ";;;;;;;";

            // Overwrites any earlier import file in the directory read from the config file.
            File.WriteAllText(BurningPathGetter.getImportFilePath() + "\\patimport.txt", fullTemplateForFile);

            Process[] DBSWINCheckingProcess = Process.GetProcessesByName("Dbswin");

            if (DBSWINCheckingProcess.Length == 0)
            {
                // No matching process is running, so the executable path from the config file is
                // launched.
                Process.Start(BurningPathGetter.getExecFilePath());
            }
            else
            {
                foreach (Process process in DBSWINCheckingProcess)
                {
                    if (process.ProcessName.Equals("Dbswin", StringComparison.OrdinalIgnoreCase))
                    {
                        SwitchToThisWindow(process.MainWindowHandle, true);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Removes semicolons and line breaks so a value cannot add fields or lines, e.g. "A;B"
        /// becomes "AB".
        /// </summary>
        private static string ImportField(string value)
        {
            return value.Replace(";", "").Replace("\r", "").Replace("\n", "");
        }
    }
}
