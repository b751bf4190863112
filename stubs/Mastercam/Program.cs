// Stand-in for the CAD host's start (not the real product): does what an installed host gives the add-in (registry
// keys, a seeded shared folder), loads FENROVAN.dll, opens an optional drawing and runs one add-in command.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Mastercam.App;
using Mastercam.App.Types;
using Mastercam.IO;
using Mastercam.Nesting;
using Microsoft.Win32;

namespace Mastercam
{
    public static class Program
    {
        private static readonly string[] Commands =
        {
            "Run", "RunReport", "RunSingleFile", "RunOptions", "RunNestingOptions", "RunAutomatedTestRecord",
            "RunAutomatedTestPlayBack", "RunMastercamAutomatedTestRecord", "RunMastercamAutomatedTestPlayBack"
        };

        private static string product;

        /// <summary>
        /// Key of the host's settings: Software\CNC Software\ plus the add-in's AssemblyProduct.
        /// </summary>
        internal static string RegistryKey => @"Software\CNC Software\" + Product;

        private static string Folder => Path.GetDirectoryName(typeof(Program).Assembly.Location);

        private static string Product => product ?? (product = AddIn()?.GetCustomAttribute<AssemblyProductAttribute>()?.Product ?? "Mastercam 2025");

        /// <summary>
        /// Usage: Mastercam.exe [command [drawing]]; prints the command's MCamReturn.
        /// </summary>
        [STAThread]
        public static int Main(string[] args)
        {
            var command = args.Length > 0 ? args[0] : "Run";
            if (!Commands.Contains(command))
            {
                Console.Error.WriteLine("Commands: " + string.Join(", ", Commands));
                return 2;
            }
            Install();
            var addIn = (NetHook3App)AddIn().CreateInstance("FENROVAN.Code.CMainFrontEnd");
            addIn.Version(0);
            if (args.Length > 1 && !FileManager.Open(Path.GetFullPath(args[1])))
            {
                Console.Error.WriteLine("Cannot open " + args[1]);
            }
            else if (args.Length > 1 && args[1].EndsWith(".dxf", StringComparison.OrdinalIgnoreCase))
            {
                // An imported DXF is saved as a drawing beside it first, as a user does before machining it.
                FileManager.Save();
            }
            var result = (MCamReturn)addIn.GetType().GetMethod(command, new[] { typeof(int) }).Invoke(addIn, new object[] { 0 });
            Console.WriteLine(result);
            return result == MCamReturn.NoErrors ? 0 : 1;
        }

        /// <summary>
        /// Writes the host's registry keys (HKCU SharedDir, UserDir and Directory; HKLM Directory) for the shared folder
        /// named by MASTERCAM_SHARED, else ~/MastercamShared, with user and install folders beside it; seeds the shared
        /// folder with the Shared folder beside this program (files not there yet: the add-in's shipped data and the
        /// host's own, its default machine definitions and an operations library), creates the folders the add-in
        /// expects and the nesting defaults. Returns the shared folder.
        /// </summary>
        public static string Install()
        {
            var shared = Environment.GetEnvironmentVariable("MASTERCAM_SHARED");
            if (string.IsNullOrEmpty(shared))
            {
                shared = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "MastercamShared");
            }
            shared = Path.GetFullPath(shared);
            var user = shared + "-User";
            var install = shared + "-Install";

            var seed = Path.Combine(Folder, "Shared");
            if (Directory.Exists(seed))
            {
                foreach (var file in Directory.GetFiles(seed, "*", SearchOption.AllDirectories))
                {
                    var target = Path.Combine(shared, file.Substring(seed.Length + 1));
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    if (!File.Exists(target))
                    {
                        File.Copy(file, target);
                    }
                }
            }
            foreach (var folder in new[] { "ATP/Strategies", "ATP/Levels", "ATP/Definitions", "Router/Ops", "Router/POSTS", "CNC_MACHINES", "nesting", "Common/Reports/xml" })
            {
                Directory.CreateDirectory(Path.Combine(shared, folder));
            }
            // The host's folders are case-insensitive: the add-in also names some of them in another case.
            foreach (var alias in new[] { new[] { "Nesting", "nesting" }, new[] { "router", "Router" }, new[] { "Router/ops", "Ops" } })
            {
                symlink(alias[1], Path.Combine(shared, alias[0]));
            }
            Directory.CreateDirectory(user);
            // The installed add-ins live in the install folder's chooks\atp, where the add-in's About box lists them.
            var addIns = Path.Combine(install, "chooks", "atp");
            Directory.CreateDirectory(addIns);
            if (AddIn() != null)
            {
                File.Copy(AddIn().Location, Path.Combine(addIns, "FENROVAN.dll"), true);
            }
            foreach (var defaults in new[] { "NESTING.DEFX", "NESTING_MM.DEFX" }.Select(f => Path.Combine(shared, "nesting", f)).Where(f => !File.Exists(f)))
            {
                new NestingFile(defaults).Commit();
            }

            using (var key = Registry.CurrentUser.CreateSubKey(RegistryKey))
            {
                key.SetValue("SharedDir", shared);
                key.SetValue("UserDir", user);
                key.SetValue("Directory", install);
            }
            using (var key = Registry.LocalMachine.CreateSubKey(RegistryKey))
            {
                key.SetValue("Directory", install);
            }
            return shared;
        }

        [System.Runtime.InteropServices.DllImport("libc")]
        private static extern int symlink(string target, string link);

        /// <summary>
        /// The add-in: already loaded (as in the tests) or FENROVAN.dll beside this program; null when neither.
        /// </summary>
        private static Assembly AddIn()
        {
            var path = Path.Combine(Folder, "FENROVAN.dll");
            return AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == "FENROVAN")
                ?? (File.Exists(path) ? Assembly.LoadFrom(path) : null);
        }
    }
}
