using System.IO;
using System.Windows.Forms;
using FENROVAN.Code;
using FENROVAN.Code.Managers;
using FENROVAN.UI;
using Mastercam.IO;
using Mastercam.Nesting;
using Xunit;

namespace FENROVAN.Tests
{
    /// <summary>The options and nesting options screens: OK stores what the user set.</summary>
    public class OptionsTests
    {
        private readonly Definition definition;

        public OptionsTests()
        {
            _ = Host.SharedFolder;
            ATFService.Instance.AutomatedTestingEnabled = true;
            MasterDefinitionManager.Instance.Commit("KCDw");
            definition = DefinitionManager.Read(MasterDefinitionManager.Instance.FullPath);
        }

        [Fact]
        public void The_options_screen_writes_the_settings_into_the_active_configuration()
        {
            using (var view = new OptionsView(definition))
            {
                view.Show();
                Find<TextBox>(view, "txtLength").Text = "60";
                Find<CheckBox>(view, "chkPostAllFiles").Checked = true;
                Find<Button>(view, "cmdOK").PerformClick();
            }

            var saved = DefinitionManager.Read(MasterDefinitionManager.Instance.FullPath);
            Assert.Equal("60", saved.MySettings.SheetLength);
            Assert.Equal("1", saved.MySettings.PostAllFiles);
        }

        [Fact]
        public void The_nesting_options_screen_writes_the_nesting_parameters_file()
        {
            using (var view = new NestingOptionsView(definition))
            {
                view.Show();
                Find<TextBox>(view, "txtPartpartdistance").Text = "0.37";
                Find<Button>(view, "cmdOK").PerformClick();
            }

            var file = new NestingFile(Path.Combine(SettingsManager.SharedDirectory, Globals.PathNestingDefx));
            Assert.Equal(0.37, file.Params.PartToPartDistance.Data);
        }

        private static T Find<T>(Control view, string name) where T : Control => (T)view.Controls.Find(name, true)[0];
    }
}
