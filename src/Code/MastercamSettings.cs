/*
 * Resolves folder locations on demand. Three roots, the user, shared and installation folders,
 * come from the registry with document-folder or program-folder defaults, and fixed subfolders are
 * built from them with Path.Combine. Every property is recomputed on each access, so each call
 * reads the registry afresh and nothing is cached. The product name read from this assembly's
 * attributes feeds Globals.MastercamVersionString, which forms both the registry key and the
 * default folder names.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace FENROVAN.Code {
    public static class MastercamSettings {
        /// <summary>
        /// Each shared subfolder reads SharedFolder again. With SharedFolder at C:\S,
        /// SharedRouterPostsFolder becomes C:\S\Router\POSTS.
        /// </summary>
        public static string SharedCncMachinesFolder => Path.Combine(SharedFolder, @"CNC_MACHINES");
        public static string SharedMillFolder => Path.Combine(SharedFolder, @"Mill");
        public static string SharedRouterFolder => Path.Combine(SharedFolder, @"Router");
        public static string SharedLatheFolder => Path.Combine(SharedFolder, @"Lathe");
        public static string SharedWireFolder => Path.Combine(SharedFolder, @"Wire");
        public static string SharedAtpFolder => Path.Combine(SharedFolder, @"ATP");
        public static string AtpMasterFile => Path.Combine(SharedAtpFolder, @"Master.xml");
        public static string SharedStrategiesFolder => Path.Combine(SharedAtpFolder, @"Strategies");
        public static string SharedLevelsFolder => Path.Combine(SharedAtpFolder, @"Levels");
        public static string SharedDefinitionsFolder => Path.Combine(SharedAtpFolder, @"Definitions");
        public static string SharedNestingFolder => Path.Combine(SharedFolder, @"nesting");
        public static string SharedRouterPostsFolder => Path.Combine(SharedRouterFolder, @"POSTS");
        /// <summary>
        /// GetExecutingAssembly returns the assembly containing this class, not the host program.
        /// The result is null when that assembly has no AssemblyProductAttribute.
        /// </summary>
        public static string MastercamVersion =>
            Assembly.GetExecutingAssembly()?.GetCustomAttributes<AssemblyProductAttribute>()
                .FirstOrDefault()?.Product;

        public static string MastercamCopyright =>
            Assembly.GetExecutingAssembly()?.GetCustomAttributes<AssemblyCopyrightAttribute>()
                .FirstOrDefault()?.Copyright;

        public static string UserFolder {
            get {
                var mydocuments = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                // The default, Documents\My followed by the version, is used only when the
                // registry key exists but lacks UserDir. If the key itself is missing,
                // GetRegistryValue throws instead of falling back.
                var defaultpath = Path.Combine(mydocuments, $@"My {Globals.MastercamVersionString}");
                return GetRegistryValue(Microsoft.Win32.RegistryHive.CurrentUser,
                    Globals.RegistryKeyMastercam, "UserDir", defaultpath);
            }
        }

        public static string SharedFolder {
            get {
                var mydocuments = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments);
                var defaultpath = Path.Combine(mydocuments, $@"Shared {Globals.MastercamVersionString}");
                return GetRegistryValue(Microsoft.Win32.RegistryHive.CurrentUser,
                    Globals.RegistryKeyMastercam, "SharedDir", defaultpath);
            }
        }

        public static string MastercamInstallationFolder {
            get {
                // In a 32-bit process, SpecialFolder.ProgramFiles resolves to the x86 Program
                // Files folder, and RegistryView.Default reads the 32-bit registry view. Both the
                // default path and the registry value therefore depend on the process bitness.
                var programfilesx64 = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                var defaultpath = Path.Combine(programfilesx64, $@"{Globals.MastercamVersionString}\Mastercam");
                return GetRegistryValue(Microsoft.Win32.RegistryHive.LocalMachine,
                    Globals.RegistryKeyMastercam, "Directory", defaultpath);
            }
        }

        public static string CommonFolder => Path.Combine(MastercamInstallationFolder, @"common");
        public static string ReportsFolder => Path.Combine(CommonFolder, @"reports");
        public static string ReportsDatFolder => Path.Combine(ReportsFolder, @"DAT");

        public static string HelpFolder {
            get {
                var helpFolder = Path.Combine(MastercamInstallationFolder, @"help");
                // For example, a locale of de yields help\de if that folder exists and help\en
                // otherwise; the en folder itself is never checked.
                var localeName = GetRegistryValue(Microsoft.Win32.RegistryHive.LocalMachine,
                    Globals.RegistryKeyMastercam, "ApplicationLocaleName", "en");
                var localeHelpFolder = Path.Combine(helpFolder, localeName);

                return Directory.Exists(localeHelpFolder) ? localeHelpFolder : Path.Combine(helpFolder, @"en");
            }
        }

        public static string ChooksFolder => Path.Combine(MastercamInstallationFolder, @"chooks");
        public static string AtpFolder => Path.Combine(ChooksFolder, @"atp");

        /// <summary>
        /// Opens the subkey read-only in the process's default registry view. RegistryKey.GetValue
        /// returns defaultValue only when the named value is absent; when the whole subkey is
        /// absent, this method throws InvalidOperationException, so no default is returned in that
        /// case. The result is cast to T, so a value stored with a non-string registry type throws
        /// InvalidCastException for the string callers here.
        /// </summary>
        private static T GetRegistryValue<T>(Microsoft.Win32.RegistryHive hive, string subKey, string valueName,
            T defaultValue) {
            using var parent = Microsoft.Win32.RegistryKey.OpenBaseKey(hive, Microsoft.Win32.RegistryView.Default);
            using var registryKey = parent.OpenSubKey(subKey, Microsoft.Win32.RegistryKeyPermissionCheck.ReadSubTree);
            if (registryKey == null) {
                throw new InvalidOperationException($@"{subKey} is missing.");
            }

            return (T)registryKey.GetValue(valueName, defaultValue);
        }
    }
}
