/*
 * Registers a "cliniview" URL protocol under HKEY_CLASSES_ROOT, so that opening a cliniview: link
 * starts the bridge executable with that link as its argument.
 */
using Microsoft.Win32;
using System;

namespace BraneTix
{
    class Program
    {
        static void Main(string[] args)
        {
            ModifyRegistry();
        }

        static void ModifyRegistry()
        {
            string protocol = "cliniview";
            string protocolCommandKey = protocol + "\\shell\\open\\command";
            string cliniviewBridgePath = Environment.ExpandEnvironmentVariables("%ProgramFiles%") + "\\Torvovel\\Torvovel Cliniview Bridge\\TorvovelCliniviewBridge.exe";

            RegistryKey key, baseKey;
            // Picks the 64-bit registry view on a 64-bit OS, so the keys are not redirected into
            // the 32-bit view.
            if (Environment.Is64BitOperatingSystem)
                baseKey = RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, RegistryView.Registry64);
            else
                baseKey = RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, RegistryView.Registry32);

            key = baseKey.CreateSubKey(protocol, true);
            key.SetValue("", "URL:" + protocol);
            // Windows treats a class key as a URL protocol when it has this value, even if the
            // value is empty.
            key.SetValue("URL Protocol", "");
            key.Close();

            key = baseKey.CreateSubKey(protocolCommandKey, true);
            // The path is quoted because Program Files contains spaces, and %1 receives the full
            // URL.
            key.SetValue("", "\"" + cliniviewBridgePath + "\" %1");
        }
    }
}
