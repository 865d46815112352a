/*
 * Reads paths from %ProgramData%\scanoraImportFilePath.txt. The line containing "Scanora.exe" is
 * the program to launch, and the first other line is the import file.
 */
using System;
using System.IO;

namespace TorvovelScanoraBridge.Utils
{
    class BurningPathGetter
    {
        public static string getImportFilePath()
        {
            string importFilePath;
            StreamReader reader = new StreamReader( Environment.ExpandEnvironmentVariables("%ProgramData%") + "\\scanoraImportFilePath.txt" );
            // Stops at the first line without "Scanora.exe". If the file is empty or every line
            // has that name, the loop ends on null and null is returned.
            while ( (importFilePath = reader.ReadLine()) != null )
            {
                if ( importFilePath.Contains("Scanora.exe")) continue;
                break;
            }

            reader.Close();
            reader.Dispose();
            return importFilePath;
        }

        public static string getExecFilePath()
        {
            string filePath;
            StreamReader reader = new StreamReader(Environment.ExpandEnvironmentVariables("%ProgramData%") + "\\scanoraImportFilePath.txt");
            // If no line contains the name, null is returned.
            while ((filePath = reader.ReadLine()) != null)
            {
                if (filePath.Contains("Scanora.exe")) break;
            }

            reader.Close();
            reader.Dispose();
            return filePath;
        }
    }
}
