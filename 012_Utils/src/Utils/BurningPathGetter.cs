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
            StreamReader clientSoftPath = new StreamReader(Environment.ExpandEnvironmentVariables("%ProgramData%") + "\\VistaSoftImportFilePath.txt");
            while ((line = clientSoftPath.ReadLine()) != null)
            {
                string exec = line;
                if (exec.Contains("VistaSoft.exe"))
                {
                    continue;
                }
                else
                {
                    break;
                }
            }
            clientSoftPath.Close();
            clientSoftPath.Dispose();
            return line;

        }
        public static string getExecFilePath()
        {
            string line;
            StreamReader clientSoftPath = new StreamReader(Environment.ExpandEnvironmentVariables("%ProgramData%") + "\\VistaSoftImportFilePath.txt");
            while ((line = clientSoftPath.ReadLine()) != null)
            {
                string exec = line;
                if (exec.Contains("VistaSoft.exe"))
                {
                    break;
                }
            }
            clientSoftPath.Close();
            clientSoftPath.Dispose();
            return line;

        }
    }
}
