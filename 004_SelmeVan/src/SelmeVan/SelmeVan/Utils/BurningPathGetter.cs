/*
 * Returns the first line of SoproExecFilePath.txt in the expanded %ProgramData% folder, which
 * Program starts as the executable.
 */
using System;
using System.IO;

namespace SelmeVan.Utils
{
    class BurningPathGetter
    {
        public static string getExecFilePath()
        {
            StreamReader reader = new StreamReader(Environment.ExpandEnvironmentVariables("%ProgramData%") + "\\SoproExecFilePath.txt");
            string execFilePath = reader.ReadLine(); reader.Close(); reader.Dispose();

            return execFilePath;
        }
    }
}
