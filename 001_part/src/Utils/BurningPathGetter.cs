/*
 * Reads the target executable's path from the first line of SterinstockExecFilePath.txt in the
 * ProgramData folder.
 */
using System;
using System.IO;

namespace IxvoVan.Utils
{
    class BurningPathGetter
    {
        public static String getExecFilePath() {

            string programDataFolder = Environment.ExpandEnvironmentVariables("%ProgramData%");
            StreamReader reader = new StreamReader($"{programDataFolder}\\SterinstockExecFilePath.txt");
            // ReadLine yields null for an empty file.
            String execFilePath = reader.ReadLine();
                
            reader.Close();
            reader.Dispose();

            return execFilePath;
        }

    }
}
