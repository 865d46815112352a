using System;
using Microsoft.Win32;

namespace TalraVo
{
    class Program
    {
        static void Main(string[] args)
        {
            ModifyRegistry();
        }

        private static void ModifyRegistry()
        {
            string Namespace = @"pmbridge";
            string NamespaceCommand = @"pmbridge\shell\open\command";
            string Command = @Environment.ExpandEnvironmentVariables(@"%ProgramFiles%\Praktika\Torvovel Planmeca Bridge\TorvovelPMBridge.exe");
            RegistryKey rk;

            if (Environment.Is64BitOperatingSystem)
            {
                rk = RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, RegistryView.Registry64);
            }
            else
            {
                rk = RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, RegistryView.Registry32);
            }

            RegistryKey nsRk = rk.CreateSubKey(Namespace, true);
            nsRk.SetValue("", @"URL:pmbridge");
            nsRk.SetValue("URL Protocol", @"");
            nsRk.Close();

            nsRk = rk.CreateSubKey(NamespaceCommand, true);
            nsRk.SetValue("", "\"" + Command + "\" %1");
        }
    }
}
