/*
 * Finds Mastercam's installation folder, help folder and locale by reading the registry under the
 * version-specific key, with defaults used when a value is absent.
 */
using Microsoft.Win32;
using System;
using System.IO;

namespace FENROVAN.Code
{
    public static class MastercamFolders
    {
        public static string HelpFolder
        {
            get
            {
                var folder = Path.Combine(Path.Combine(MastercamInstallationFolder, @"help"), ApplicationLocaleName);
                // Falls back to the English help folder when no folder exists for the configured
                // locale.
                if (!Directory.Exists(folder))
                {
                    folder = Path.Combine(MastercamInstallationFolder, @"help\en");
                }
                return folder;
            }
        }

        public static string ApplicationLocaleName => GetRegistryValue(RegistryHive.LocalMachine, MastercamRegistryKey, "ApplicationLocaleName", "en");

        public static string MastercamInstallationFolder
        {
            get
            {
                var programFilesFolder = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                var folder = Path.Combine(programFilesFolder, Globals.MastercamVersionString + @"\Mastercam");
                // The Directory value under the current user's key wins; the Program Files path is
                // used only when that value is missing.
                return GetRegistryValue(RegistryHive.CurrentUser, MastercamRegistryKey, "Directory", folder);
            }
        }

        public static string MastercamRegistryKey => @"Software\CNC Software\" + Globals.MastercamVersionString;

        private static T GetRegistryValue<T>(RegistryHive hive, string subKey, string valueName, T defaultValue)
        {
            using var registryKey = RegistryKey.OpenBaseKey(hive, RegistryView.Default);
            var mastercamKey = registryKey.OpenSubKey(subKey, RegistryKeyPermissionCheck.ReadSubTree);
            if (mastercamKey == null)
            {
                // When the plain key is absent, tries the same key with " for SolidWorks"
                // appended. The default only covers a missing value, so a key missing in both
                // places throws.
                subKey = MastercamRegistryKey + " for SolidWorks";
                mastercamKey = registryKey.OpenSubKey(subKey, RegistryKeyPermissionCheck.ReadSubTree);
            }
            if (mastercamKey == null)
            {
                throw new InvalidOperationException(subKey + " is missing.");
            }
            using (mastercamKey)
                return (T)mastercamKey.GetValue(valueName, defaultValue);
        }
    }
}
