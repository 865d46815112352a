/*
 * Collects each run of text after an '=' up to the next '%' or the end, so "a=12%b=XY" gives "12"
 * and "XY".
 */
using System.Collections.Generic;

namespace ObdeVio.Utils
{
    public class IncomeLinkHandler
    {
        public static List<string> parse(string[] passedLink)
        {
            // Only the first argument is read; an empty array throws.
            string link = passedLink[0];
            
            string preparedString = "";
            List<string> resultingArguments = new List<string>();

            for (int i = 0; i < link.Length; i++)
            {
                if (link[i] == '=')
                {
                    // Escapes are not decoded: a '%' always ends the value, and an '=' directly
                    // followed by '%' adds an empty string.
                    while (++i < link.Length && link[i] != '%')
                    {
                        preparedString += link[i];
                        if (i == link.Length - 1)
                            break;
                    }
                    resultingArguments.Add(preparedString);
                    preparedString = "";
                }
            }
            return resultingArguments;
        }
    }

}
