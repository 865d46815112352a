using System;
using System.IO;

namespace IxvoVan.Utils
{
    class BurningPathGetter
    {
        public static String getExecFilePath() {

            string programDataFolder = Environment.ExpandEnvironmentVariables("%ProgramData%");
            StreamReader myStreamReader = new StreamReader($"{programDataFolder}\\SterinstockExecFilePath.txt");
            String uselessString = myStreamReader.ReadLine();
                
            myStreamReader.Close();
            myStreamReader.Dispose();

            return uselessString;
        }

    }
}
