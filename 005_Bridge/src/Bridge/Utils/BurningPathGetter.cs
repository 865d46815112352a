/*
 * Both methods read the same config file under ProgramData line by line: a line containing the
 * executable name is the executable path, and the first other line is the import directory. If no
 * such line exists the result is null, and a missing file throws.
 */
using System;
using System.IO;
using System.Linq;

namespace ObdeVio.Utils
{
    class BurningPathGetter
    {
        public static string getImportFilePath()
        {
            string resultPath;

            using (StreamReader sr = new StreamReader(Environment.ExpandEnvironmentVariables("%ProgramData%") + "\\DBSWINImportFilePath.txt"))
            {
                while ((resultPath = sr.ReadLine()) != null)
                {
                    // Skips executable lines and stops at the first line that is not one.
                    if (resultPath.Contains("DBSWIN.exe"))
                        continue;
                    else
                        break;
                }
            }

            return resultPath;
        }

        public static string getExecFilePath()
        {
            string resultPath;

            using (StreamReader sr = new StreamReader(Environment.ExpandEnvironmentVariables("%ProgramData%") + "\\DBSWINImportFilePath.txt"))
            {
                while ((resultPath = sr.ReadLine()) != null)
                {
                    if (resultPath.Contains("DBSWIN.exe"))
                    {
                        break;
                    }
                }
            }

            return resultPath;
        }
    }
}
