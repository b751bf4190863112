/*
 * Drives the options and nesting options screens through their controls and checks what OK stores.
 * The definition field is set from Host.ActiveDefinition for each test instance, so each test
 * starts from the configuration committed and read back afresh. The first test types a sheet
 * length and ticks post-all-files on OptionsView. The second clears two nesting settings, lets
 * RunNestingOptions show NestingOptionsView, which WhenShown fills in and confirms, and checks
 * both the nesting parameters file and the configuration.
 */
using System.IO;
using System.Windows.Forms;
using FENROVAN.Code;
using FENROVAN.Code.Managers;
using FENROVAN.ResourceStrings;
using FENROVAN.UI;
using Mastercam.App.Types;
using Mastercam.IO;
using Mastercam.Nesting;
using Xunit;

namespace FENROVAN.Tests
{
    /// <summary>The options and nesting options screens: OK stores what the user set.</summary>
    public class OptionsTests
    {
        private readonly Definition definition = Host.ActiveDefinition();

        [Fact]
        public void The_options_screen_writes_the_settings_into_the_active_configuration()
        {
            using (var view = new OptionsView(definition))
            {
                view.Show();
                // txtLength is read back as SheetLength, and the ticked chkPostAllFiles as "1".
                Host.Find<TextBox>(view, "txtLength").Text = "60";
                Host.Find<CheckBox>(view, "chkPostAllFiles").Checked = true;
                Host.Find<Button>(view, "cmdOK").PerformClick();
            }

            var saved = DefinitionManager.Read(MasterDefinitionManager.Instance.FullPath);
            Assert.Equal("60", saved.MySettings.SheetLength);
            Assert.Equal("1", saved.MySettings.PostAllFiles);
        }

        [Fact]
        public void RunNestingOptions_writes_the_nesting_parameters_file_and_keeps_the_two_boxes_in_the_active_configuration()
        {
            // Both set to "0" and committed first, so the "1" values asserted later can only come
            // from the screen.
            definition.MySettings.NestParts = "0";
            definition.MySettings.SaveToFile = "0";
            DefinitionManager.Commit(MasterDefinitionManager.Instance.FullPath, definition);

            // Registered before the command runs so its timer is already ticking when the screen
            // appears; it also closes message boxes until the screen is gone.
            Host.WhenShown<NestingOptionsView>(view =>
            {
                Host.Find<TextBox>(view, "txtPartpartdistance").Text = "0.37";
                Host.Find<CheckBox>(view, "chkNestToolpaths").Checked = true;
                Host.Find<CheckBox>(view, "chkSaveToDefaults").Checked = true;
                // Choosing LongestNesting is expected to be stored as "L" in the parameters file.
                Host.Find<ComboBox>(view, "cboFilldirection").Text = ApplicationStrings.LongestNesting;
                Host.Find<Button>(view, "cmdOK").PerformClick();
            });
            Assert.Equal(MCamReturn.NoErrors, new CMainFrontEnd().RunNestingOptions(0));

            // The parameters file is read back from the shared directory at
            // Globals.PathNestingDefx.
            var file = new NestingFile(Path.Combine(SettingsManager.SharedDirectory, Globals.PathNestingDefx));
            Assert.Equal(0.37, file.Params.PartToPartDistance.Data);
            Assert.Equal("L", file.Params.SheetFillDirection.Data);
            var saved = DefinitionManager.Read(MasterDefinitionManager.Instance.FullPath);
            // Both settings cleared before the command now come back as "1" in the stored
            // configuration.
            Assert.Equal("1", saved.MySettings.NestParts);
            Assert.Equal("1", saved.MySettings.SaveToFile);
        }
    }
}
