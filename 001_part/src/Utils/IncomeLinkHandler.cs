/*
 * Splits the first argument into values, each one the text after an equals sign up to the next
 * percent sign or the end.
 */
using System;
using System.Collections.Generic;

namespace IxvoVan.Utils
{
    public class IncomeLinkHandler
    {
        public static List<String> parse(String[] passedLink) {


            String link = passedLink[0];

            String value = "";

            List<String> values = new List<String>();

            for (int i = 0; i < link.Length; i++)
            {

                if (link[i] == '=')
                {
                    // The outer loop resumes after the stopping percent sign, so a=1%b=2 gives 1
                    // and 2. An equals sign with nothing after it adds an empty string.
                    while (++i < link.Length && link[i] != '%')
                    {
                        value += link[i];
                        if(i == link.Length-1)
                        {
                            break;
                        }
                    }
                    values.Add(value);
                    value = "";
                }

            }
            return values;
        }
    }
}
