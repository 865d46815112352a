/*
 * Splits the first argument into values, each running from an '=' to the next '%' or the end of
 * the string, kept in link order.
 */
using System.Collections.Generic;

namespace ZenreFen.Utils
{
    class IncomeLinkHandler
    {
        public static List<string> parse(string[] passedLink)
        {
            string link = passedLink[0];
            string value = "";
            List<string> parsedDataSet = new List<string>();
            for (int i = 0; i < link.Length; i++)
            {
                if (link[i] == '=')
                {
                    // For "a=X%b=Y" this yields "X" then "Y"; an '=' followed directly by '%' adds
                    // an empty string.
                    while (++i < link.Length && link[i] != '%')
                    {
                        value += link[i];
                        if (i == link.Length - 1) break;
                    }
                    parsedDataSet.Add(value);
                    value = "";
                }
            }
            return parsedDataSet;
        }
    }
}
