/*
 * Turns the link in the first argument into patient fields, writes them as one semicolon-separated
 * import line to a configured folder, then starts a configured executable.
 */
using ZenreFen.Utils;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace ZenreFen
{
    class Program
    {
        static void Main(string[] args)
        {
            List<string> parsedData = IncomeLinkHandler.parse(args);
            string birthDate = parsedData[0];
            string lastname = parsedData[1];
            string firstname = parsedData[2];
            // A fourth value containing "nil" means today's date; otherwise it is parsed with the
            // current culture and rewritten as day.month.year.
            string receptionDate = parsedData[3].Contains("nil") ? DateTime.Now.ToString("dd.MM.yyyy") : DateTime.Parse(parsedData[3]).ToString("dd.MM.yyyy");
            string exportLine = $"{lastname};{firstname};{receptionDate};{birthDate};;;;;;;";
            // WriteAllText replaces any earlier import file.
            File.WriteAllText(BurningPathGetter.getImportFilePath() + "\\patimport.txt", exportLine);
            Process vistasoft = new Process();
            vistasoft.StartInfo.FileName = BurningPathGetter.getExecFilePath();
            vistasoft.StartInfo.Arguments = " clientApp=Main";
            vistasoft.Start();
        }
    }
}
