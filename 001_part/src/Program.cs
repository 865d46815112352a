/*
 * Turns a link passed as the first command-line argument into patient fields. It then starts the
 * executable whose path is stored on disk, passing those fields as /UP switches. Each value goes
 * through QuoteArgument so it survives Windows command-line splitting.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;

namespace IxvoVan
{
    class Program
    {
        static void Main(string[] args)
        {
            // At least four values are needed, or indexing them throws while the argument string
            // is built.
            List<string> linkParams = Utils.IncomeLinkHandler.parse(args);
            string execFilePath = Utils.BurningPathGetter.getExecFilePath();

            //0 - номер на пациента
            //1 - фамилия
            //2 - първо име
            //3 - дата на раждане

            string processStringArgs = "/UPpatientID " + QuoteArgument(linkParams[0]) + " /UPfirst " + QuoteArgument(linkParams[2]) + " /UPlast " + QuoteArgument(linkParams[1]) + " /UPbirthdate " + QuoteArgument(linkParams[3].Contains("nil") ? "N/A" : linkParams[3]);
            Process.Start(execFilePath,processStringArgs);
        }

        private static string QuoteArgument(string value)
        {
            StringBuilder sb = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char c in value)
            {
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }
                if (c == '"')
                {
                    sb.Append('\\', backslashes * 2 + 1);
                }
                else
                {
                    sb.Append('\\', backslashes);
                }
                sb.Append(c);
                backslashes = 0;
            }
            // Doubling trailing backslashes keeps the closing quote from being escaped, so C:\dir\
            // becomes "C:\dir\\".
            sb.Append('\\', backslashes * 2);
            sb.Append('"');
            return sb.ToString();
        }

    }
}
