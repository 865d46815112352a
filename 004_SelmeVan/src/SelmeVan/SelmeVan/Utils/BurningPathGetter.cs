using System;
using System.IO;

namespace SelmeVan.Utils
{
    class BurningPathGetter
    {
        public static string getExecFilePath()
        {
            StreamReader ReadFile = new StreamReader(Environment.ExpandEnvironmentVariables("%ProgramData%") + "\\SoproExecFilePath.txt");
            string execFilePath = ReadFile.ReadLine(); ReadFile.Close(); ReadFile.Dispose();

            return execFilePath;
        }
    }
}
