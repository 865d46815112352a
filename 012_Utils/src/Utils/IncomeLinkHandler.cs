using System.Collections.Generic;

namespace ZenreFen.Utils
{
    class IncomeLinkHandler
    {
        public static List<string> parse(string[] passedLink)
        {
            string link = passedLink[0];
            string log = "";
            List<string> parsedDataSet = new List<string>();
            for (int i = 0; i < link.Length; i++)
            {
                if (link[i] == '=')
                {
                    while (++i < link.Length && link[i] != '%')
                    {
                        log += link[i].ToString();
                        if (i == link.Length - 1) break;
                    }
                    parsedDataSet.Add(log);
                    log = "";
                }
            }
            return parsedDataSet;
        }
    }
}
