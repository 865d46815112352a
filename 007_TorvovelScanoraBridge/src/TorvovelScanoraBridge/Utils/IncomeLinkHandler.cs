/*
 * Pulls the values out of a query-style link in args[0]. Every '=' starts a value that runs to the
 * next '%' or the end of the string.
 */
using System;
using System.Collections.Generic;

namespace TorvovelScanoraBridge.Utils
{
    public class IncomeLinkHandler
    {
        public static List<String> parse(String[] passedLink)
        {
            String            link  = passedLink[0];
            String            toAdd = "";
            List<String> properties = new List<string>();
            for ( int i = 0; i < link.Length; i++ )
            {
                if ( link[i] != '=' ) continue;
                // For "?id=12%26ln=Doe" this yields "12" and then "Doe". An '=' followed directly
                // by '%', or at the very end, adds an empty string.
                while ( ++i < link.Length && link[i] != '%' )
                {
                    toAdd += link[i];
                    if ( i == link.Length - 1 ) break;
                }
                properties.Add(toAdd);
                toAdd = "";
            }
            return properties;
        }
    }
}
