/*
 * Both methods read the same settings file under ProgramData line by line: lines containing the
 * executable's file name give the program path, and the first line without it gives the import
 * folder. Each returns null if no such line exists.
 */
using System;
using System.IO;
using System.Linq;

namespace ZenreFen.Utils
{
    class BurningPathGetter
    {
        public static string getImportFilePath()
        {
            string line;
            StreamReader reader = new StreamReader(Environment.ExpandEnvironmentVariables("%ProgramData%") + "\\VistaSoftImportFilePath.txt");
            // Lines naming the executable are skipped; the loop stops at the first other line,
            // which is returned.
            while ((line = reader.ReadLine()) != null)
            {
                if (line.Contains("VistaSoft.exe"))
                {
                    continue;
                }
                else
                {
                    break;
                }
            }
            reader.Close();
            reader.Dispose();
            return line;

        }
        public static string getExecFilePath()
        {
            string line;
            StreamReader reader = new StreamReader(Environment.ExpandEnvironmentVariables("%ProgramData%") + "\\VistaSoftImportFilePath.txt");
            // Stops at the first line containing the executable name.
            while ((line = reader.ReadLine()) != null)
            {
                if (line.Contains("VistaSoft.exe"))
                {
                    break;
                }
            }
            reader.Close();
            reader.Dispose();
            return line;

        }
    }
}
