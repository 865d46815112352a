using System.Collections.Generic;

namespace SelmeVan.Utils
{
    class IncomeLinkHandler
    {
        public static List<string> parse(string[] passedLink)
        {
            string sopro = passedLink[0];

            string ParameterString = "";
            List <string> parametersCollection = new List<string>();

            for (int i = 0; i < sopro.Length; i++)
            {
                if (sopro[i] == '=')
                {
                    while (++i < sopro.Length && sopro[i] != '%')
                    {
                        ParameterString = ParameterString + sopro[i];
                        if (i == sopro.Length-1)
                        {
                            break;
                        }
                    }
                    parametersCollection.Add (ParameterString);
                    ParameterString = "";
                }
            }
            return parametersCollection;
        }
    }
}
