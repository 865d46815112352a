/*
 * Registers the pmbridge URL scheme under HKEY_CLASSES_ROOT so that Windows runs the bridge
 * executable with the opened link as its argument; Main makes this single call.
 */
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
            string protocol = @"pmbridge";
            string protocolCommandKey = @"pmbridge\shell\open\command";
            string bridgePath = Environment.ExpandEnvironmentVariables(@"%ProgramFiles%\Praktika\Torvovel Planmeca Bridge\TorvovelPMBridge.exe");
            RegistryKey rk;

            // Choosing the view by OS bitness writes to the 64-bit registry on 64-bit Windows,
            // even when this process runs as 32-bit.
            if (Environment.Is64BitOperatingSystem)
            {
                rk = RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, RegistryView.Registry64);
            }
            else
            {
                rk = RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, RegistryView.Registry32);
            }

            RegistryKey protocolKey = rk.CreateSubKey(protocol, true);
            protocolKey.SetValue("", @"URL:pmbridge");
            // An empty "URL Protocol" value marks the key as a URL scheme.
            protocolKey.SetValue("URL Protocol", @"");
            protocolKey.Close();

            protocolKey = rk.CreateSubKey(protocolCommandKey, true);
            // The path is quoted because it contains spaces, and %1 receives the full URL.
            protocolKey.SetValue("", "\"" + bridgePath + "\" %1");
        }
    }
}
