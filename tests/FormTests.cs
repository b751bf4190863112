/*
 * Smoke tests for the add-in's screens. The first builds each screen against the active
 * configuration and checks it has a caption, a client area over 100 by 100, and a text on every
 * top-level button. The second moves the shared definitions folder aside and puts an empty one in
 * its place, checks that the single-file and main screens still open and close, then restores the
 * folder.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FENROVAN.Code;
using FENROVAN.ResourceStrings;
using FENROVAN.UI;
using Xunit;

namespace FENROVAN.Tests
{
    public class FormTests
    {
        [Fact]
        public void Every_screen_loads_its_layout_and_texts()
        {
            var definition = Host.ActiveDefinition();
            Form[] forms =
            {
                new ConfigurationView(), new JobInfoView(definition), new LevelScanView(), new MainView("KCDw", definition),
                new MastercamView(definition), new NestingOptionsView(definition), new OptionsView(definition),
                new SingleFileView(definition), new StrategyExplorerView(definition), new frmAbout()
            };
            foreach (var form in forms)
            {
                Assert.False(string.IsNullOrEmpty(form.Text), form.Name);
                Assert.True(form.ClientSize.Width > 100 && form.ClientSize.Height > 100, form.Name);
                // Form.Controls holds only direct children, so buttons inside panels or group
                // boxes are not checked here.
                Assert.All(form.Controls.OfType<Button>(), b => Assert.False(string.IsNullOrEmpty(b.Text), form.Name + "." + b.Name));
                form.Dispose();
            }
        }

        [Fact]
        public void The_main_and_single_file_screens_load_whole_when_the_shared_folder_holds_no_configuration()
        {
            var definition = Host.ActiveDefinition();
            var definitions = MastercamSettings.SharedDefinitionsFolder;
            // Moving the folder aside rather than deleting it lets the finally block put the real
            // contents back even if an assertion fails.
            Directory.Move(definitions, definitions + ".away");
            Directory.CreateDirectory(definitions);
            try
            {
                using (var view = new SingleFileView(definition))
                {
                    view.Show();
                    Assert.Equal(ApplicationStrings.ApplicationTitle, view.Text);
                }
                using (var view = new MainView("KCDw", definition))
                {
                    view.Show();
                    // Close must hide the form; a screen that failed to load whole would stay
                    // visible or throw here.
                    Host.Find<Button>(view, "cmdClose").PerformClick();
                    Assert.False(view.Visible);
                }
            }
            finally
            {
                // A non-recursive delete works only while the empty folder is still empty.
                Directory.Delete(definitions);
                Directory.Move(definitions + ".away", definitions);
            }
        }
    }
}
