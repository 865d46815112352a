using System;
using System.Collections.Generic;

namespace IxvoVan.Utils
{
    public class IncomeLinkHandler
    {
        public static List<String> parse(String[] passedLink) {


            String mainString = passedLink[0];

            String someString = "";

            List<String> someList = new List<String>();

            for (int i = 0; i < mainString.Length; i++)
            {

                if (mainString[i] == '=')
                {
                    while (++i < mainString.Length && mainString[i] != '%')
                    {
                        someString += mainString[i];
                        if(i == mainString.Length-1)
                        {
                            break;
                        }
                    }
                    someList.Add(someString);
                    someString = "";
                }

            }
            return someList;
        }
    }
}
