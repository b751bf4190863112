using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FENROVAN.Code;
using FENROVAN.Code.Managers;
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
        public static Definition ActiveDefinition()
        {
            _ = SharedFolder;
            ATFService.Instance.AutomatedTestingEnabled = true;
            MasterDefinitionManager.Instance.Commit("KCDw");
            return DefinitionManager.Read(MasterDefinitionManager.Instance.FullPath);
        }

        /// <summary>The control of that name on the form.</summary>
        public static T Find<T>(Control view, string name) where T : Control => (T)view.Controls.Find(name, true)[0];

        /// <summary>
        /// Answers the dialogs shown until it is disposed, in turn; a dialog left without an answer is closed.
        /// </summary>
        public static IDisposable Answer(params Action<Form>[] answers)
        {
            var queue = new Queue<Action<Form>>(answers);
            var timer = new Timer { Interval = 50 };
            Form answered = null;
            timer.Tick += (s, e) =>
            {
                var dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                if (dialog == null || dialog == answered)
                {
                    return;
                }

                answered = dialog;
                (queue.Count > 0 ? queue.Dequeue() : f => f.Close())(dialog);
            };
            timer.Start();
            return timer;
        }

        public static Action<Form> Click(string button) => dialog => All(dialog).OfType<Button>().First(b => b.Text == button).PerformClick();

        /// <summary>The toolbar button or menu item of that name, in the drop-downs too.</summary>
        public static ToolStripItem Tool(Form view, string name) =>
            Items(All(view).OfType<ToolStrip>().SelectMany(s => s.Items.Cast<ToolStripItem>())).Single(i => i.Name == name);

        private static IEnumerable<ToolStripItem> Items(IEnumerable<ToolStripItem> items) => items.SelectMany(i =>
            new[] { i }.Concat(i is ToolStripDropDownItem menu ? Items(menu.DropDownItems.Cast<ToolStripItem>()) : new ToolStripItem[0]));

        /// <summary>The control and all the controls within it.</summary>
        public static Control[] All(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c))).ToArray();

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
                if (used && !forms.OfType<T>().Any())
                {
                    timer.Dispose();
                    return;
                }
                forms.Where(f => f.GetType().Name == "MessageBoxForm").ToList().ForEach(f => f.Close());
                var view = forms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (view != null && !used)
                {
                    used = true;
                    view.BeginInvoke(use, view);
                }
            };
            timer.Start();
        }
    }
}
