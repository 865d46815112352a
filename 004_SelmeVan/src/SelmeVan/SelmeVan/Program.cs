/*
 * Forwards a link's first four parameter values, escaped and quoted, as arguments to the
 * executable whose path is stored in a ProgramData file.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Diagnostics;
using SelmeVan.Utils;

namespace SelmeVan
{
    class Program
    {
        static void Main(string[] args)
        {
            List<string> receivedParams = IncomeLinkHandler.parse(args);
            string pathToApp = BurningPathGetter.getExecFilePath();

            // Fewer than four parsed values makes this indexing throw.
            string arguments = $"\"{EscapeArgument(receivedParams[0], true)}\" \"{EscapeArgument(receivedParams[1], true)}\" \"{EscapeArgument(receivedParams[2], true)}\" \"{EscapeArgument(receivedParams[3], true)}\"";

            Process.Start(pathToApp, arguments);
        }

        /// <summary>
        /// Backslashes before a quote are doubled and one more escapes the quote, so a\"b becomes
        /// a\\\"b; when quoted, trailing backslashes are doubled so the caller's closing quote
        /// stays a quote.
        /// </summary>
        static string EscapeArgument(string value, bool quoted)
        {
            StringBuilder escaped = new StringBuilder();
            int backslashes = 0;
            foreach (char ch in value)
            {
                if (ch == '\\')
                {
                    backslashes++;
                    continue;
                }
                if (ch == '"')
                    escaped.Append('\\', backslashes * 2 + 1);
                else
                    escaped.Append('\\', backslashes);
                escaped.Append(ch);
                backslashes = 0;
            }
            escaped.Append('\\', quoted ? backslashes * 2 : backslashes);
            return escaped.ToString();
        }
    }
}
