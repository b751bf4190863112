/*
 * Mastercam add-in entry points, each of which first sets the automated-testing flag and then
 * hands off to a manager. The interactive entries turn testing off and the four test entries turn
 * it on. Most entries call Initialize, which loads or creates the Definition held in the
 * definition field, and they return Cancel when it fails. Run also forces '.' as the thread's
 * decimal separator. When the open file has geometry, Run asks whether to save it and starts a new
 * file before nesting.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using FENROVAN.Annotations;
using FENROVAN.Code.Managers;
using FENROVAN.Properties;
using FENROVAN.ResourceStrings;
using FENROVAN.UI;
using Mastercam.App.Types;
using Mastercam.Database;
using Mastercam.IO;
using Mastercam.IO.Types;
using Mastercam.Support;

namespace FENROVAN.Code
{
    public sealed class CMainFrontEnd : Mastercam.App.NetHook3App
    {
        /// <summary>
        /// Reset to null at the start of every Initialize and non-null only when Initialize returns
        /// true.
        /// </summary>
        private Definition definition;

        /// <summary>
        /// Run automated nesting process.
        /// </summary>
        /// <param name="param">Nothing really passed from Mastercam.</param>
        /// <returns>The Mastercam success code.</returns>
        public override MCamReturn Run(int param)
        {
            SingletonBehaviour<ATFService>.Instance.AutomatedTestingEnabled = false;

            // Builds copies of the current cultures with user overrides off and the decimal
            // separator set to '.', so number text is written and read with a dot whatever the
            // regional settings.
            var myInfo = new CultureInfo(Thread.CurrentThread.CurrentCulture.LCID, false)
            {
                NumberFormat = { NumberDecimalSeparator = "." }
            };

            var myUiInfo = new CultureInfo(Thread.CurrentThread.CurrentUICulture.LCID, false)
            {
                NumberFormat = { NumberDecimalSeparator = "." }
            };
            Thread.CurrentThread.CurrentCulture = myInfo;
            Thread.CurrentThread.CurrentUICulture = myUiInfo;
            // Geometry in the open file would be lost when a new file is started, so the user
            // chooses to save, discard or stop.
            var geometry = SearchManager.GetGeometry();

            if (geometry.Any())
            {
                var savedFile = FileManager.CurrentFileName;
                var someSaveMessage = ApplicationStrings.SaveDontSaveCancel;
                // The resource text carries a {0} placeholder that is replaced by the current file
                // name.
                someSaveMessage = someSaveMessage.Replace("{0}", savedFile);
                var result = DialogManager.YesNoCancel(someSaveMessage, ApplicationStrings.ApplicationTitle);

                switch (result)
                {
                    case DialogReturnType.Cancel:
                        return MCamReturn.Cancel;
                    case DialogReturnType.Yes:
                        var saveAsFile = FileManager.SaveAs();
                        // After Yes, an empty path or a file that was not written cancels the run,
                        // so the drawing is not cleared unsaved.
                        if (string.IsNullOrEmpty(saveAsFile) || !System.IO.File.Exists(saveAsFile))
                        {
                            return MCamReturn.Cancel;
                        }
                        // New(false) clears the drawing so nesting starts from an empty file; any
                        // other dialog result leaves the file as it is.
                        FileManager.New(false);
                        break;
                    case DialogReturnType.No:
                        FileManager.New(false);
                        break;
                }
            }

            if (!Initialize())
            {
                return MCamReturn.Cancel;
            }

            // Only on the first run, points the machine definition at the shared router default,
            // using the MM file when metric is on. It then clears the flag and saves, so this
            // happens once.
            if (Properties.Settings.Default.FirstRun)
            {
                definition.MySettings.MachineDefinition = System.IO.Path.Combine(MastercamSettings.SharedRouterPostsFolder, SettingsManager.Metric ? "ROUTER DEFAULT MM.mcam-rmd" : "ROUTER DEFAULT.mcam-rmd");
                Properties.Settings.Default.FirstRun = false;
                Properties.Settings.Default.Save();
            }

            // The manager's return code goes straight back to Mastercam.
            return SingletonBehaviour<ATPManager>.Instance.Run(definition);
        }

        [UsedImplicitly]
        public MCamReturn RunReport(int param)
        {
            SingletonBehaviour<ATFService>.Instance.AutomatedTestingEnabled = false;
            return ReportManager.LaunchReportViewer();
        }

        [UsedImplicitly]
        public MCamReturn RunSingleFile(int param)
        {
            SingletonBehaviour<ATFService>.Instance.AutomatedTestingEnabled = false;

            // Same initialization as Run, but with no save prompt and no first-run defaults.
            return Initialize() ? SingletonBehaviour<ATPManager>.Instance.RunSingleFile(definition) : MCamReturn.Cancel;
        }

        [UsedImplicitly]
        public MCamReturn RunOptions(int param)
        {
            SingletonBehaviour<ATFService>.Instance.AutomatedTestingEnabled = false;
            if (!Initialize())
            {
                EventManager.LogEvent(MessageSeverityType.Debug, "Options Dialog", "User cancelled out of the dialog");
                return MCamReturn.Cancel;
            }

            // The dialog is owned by the Mastercam main window and receives the loaded definition.
            SingletonBehaviour<UtilityService>.Instance.SaveOptions(WindowService.Instance.MastercamHandle, definition);
            return MCamReturn.NoErrors;
        }

        [UsedImplicitly]
        public MCamReturn RunNestingOptions(int param)
        {
            SingletonBehaviour<ATFService>.Instance.AutomatedTestingEnabled = false;
            if (!Initialize())
            {
                EventManager.LogEvent(MessageSeverityType.Debug, "Nesting Options Dialog", "User cancelled out of the dialog");
                return MCamReturn.Cancel;
            }

            SingletonBehaviour<UtilityService>.Instance.SaveNestingOptions(WindowService.Instance.MastercamHandle, definition);
            return MCamReturn.NoErrors;
        }

        public override int Version(int mcversion)
        {
            return 2700;
        }

        [UsedImplicitly]
        public MCamReturn RunAutomatedTestPlayBack(int param)
        {
            SingletonBehaviour<ATFService>.Instance.AutomatedTestingEnabled = true;
            // Playback always runs with Metric off. The old value is remembered, and Metric is set
            // back to true afterwards only if it was on, since otherwise it is already false.
            var metric = SettingsManager.Metric;
            SettingsManager.Metric = false;
            var result = TestManager.PlayBack();
            if (metric)
            {
                SettingsManager.Metric = true;
            }

            return result;
        }

        [UsedImplicitly]
        public MCamReturn RunAutomatedTestRecord(int param)
        {
            SingletonBehaviour<ATFService>.Instance.AutomatedTestingEnabled = true;
            if (!Initialize())
            {
                return MCamReturn.Cancel;
            }

            // Uses the definition from Initialize, unlike the Mastercam record entry, which reads
            // its own definition file.
            return TestManager.Record(definition);
        }

        [UsedImplicitly]
        public MCamReturn RunMastercamAutomatedTestRecord(int param)
        {
            SingletonBehaviour<ATFService>.Instance.AutomatedTestingEnabled = true;

            return TestManager.MastercamRecord(InitializeMastercamDefinition());
        }

        [UsedImplicitly]
        public MCamReturn RunMastercamAutomatedTestPlayBack(int param)
        {
            SingletonBehaviour<ATFService>.Instance.AutomatedTestingEnabled = true;

            return SingletonBehaviour<TestManager>.Instance.MastercamPlayBack();
        }

        private static Definition InitializeMastercamDefinition()
        {
            // don't use the MasterDefinition manger since we want to hard code the path for Mastercam.xml,
            // it is not necessarily the same xml as the rest of them and the manager assumes that
            var definitionFullPath = System.IO.Path.Combine(MastercamSettings.SharedAtpFolder, @"Definitions\Mastercam.xml");
            return DefinitionManager.Read(definitionFullPath);
        }

        private bool Initialize()
        {
            // Cleared first so a definition left from an earlier call cannot make this call report
            // success.
            definition = null;

            // look for master in the shared folder
            SingletonBehaviour<MasterDefinitionManager>.Instance.FindMasterDefinition();
            // With no master definition found, the configuration dialog lets the user create one.
            // Its Definition is then used directly and the master is not read.
            if (!SingletonBehaviour<MasterDefinitionManager>.Instance.MasterExists())
            {
                // show the configuration view in the dialog to create a new xml file
                using (var view = new ConfigurationView())
                {
                    view.ShowDialog(WindowService.Instance.MastercamHandle);
                    if (view.Cancelled)
                    {
                        EventManager.LogEvent(MessageSeverityType.Debug, "Configuration Dialog", "User cancelled out of the dialog");
                        return false;
                    }

                    definition = view.Definition;
                }
            }

            // Reached when the master existed, or when the dialog closed without cancelling but
            // gave no Definition. The master is read, and only if that succeeds is the definition
            // loaded from its full path.
            if (definition == null)
            {
                var success = SingletonBehaviour<MasterDefinitionManager>.Instance.Read();
                if (success)
                {
                    definition = DefinitionManager.Read(SingletonBehaviour<MasterDefinitionManager>.Instance.FullPath);
                }
            }
            // True only when a definition was obtained; every caller returns Cancel on false.
            return definition != null;
        }
    }
}
