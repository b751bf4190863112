using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FENROVAN.Tests
{
    /// <summary>
    /// Does the host's part once for the test run, as the stand-in's start does: registry keys and a fresh shared folder
    /// seeded with the add-in's shipped data.
    /// </summary>
    public static class Host
    {
        public static readonly string SharedFolder = Prepare();

        private static string Prepare()
        {
            var folder = Path.Combine(Path.GetTempPath(), "fenrovan-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("MASTERCAM_SHARED", folder);
            return Mastercam.Program.Install();
        }

        /// <summary>A new empty folder under the temp folder.</summary>
        public static string NewFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "fenrovan-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Makes KCDw the active configuration, with automated testing on (no error dialogs), and returns it as the
        /// screens get it.
        /// </summary>
        public static FENROVAN.Code.Definition ActiveDefinition()
        {
            _ = SharedFolder;
            FENROVAN.Code.Managers.ATFService.Instance.AutomatedTestingEnabled = true;
            FENROVAN.Code.Managers.MasterDefinitionManager.Instance.Commit("KCDw");
            return FENROVAN.Code.Managers.DefinitionManager.Read(FENROVAN.Code.Managers.MasterDefinitionManager.Instance.FullPath);
        }

        /// <summary>The control of that name on the form.</summary>
        public static T Find<T>(Control view, string name) where T : Control => (T)view.Controls.Find(name, true)[0];

        /// <summary>
        /// Once a command shows its T, does there what a user does; closes the message boxes shown until T is gone.
        /// </summary>
        public static void WhenShown<T>(Action<T> use) where T : Form
        {
            var used = false;
            var timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                var forms = Application.OpenForms.Cast<Form>().ToList();
                forms.Where(f => f.GetType().Name == "MessageBoxForm").ToList().ForEach(f => f.Close());
                var view = forms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (view != null && !used)
                {
                    used = true;
                    view.BeginInvoke(use, view);
                }
                else if (used && !forms.OfType<T>().Any())
                {
                    timer.Dispose();
                }
            };
            timer.Start();
        }
    }
}
