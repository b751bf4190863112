namespace FENROVAN.UI
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using Code;
    using Code.Help;
    using Code.Managers;
    using Mastercam.App.Types;
    using Mastercam.Database;
    using Mastercam.IO;
    using Mastercam.Operations;
    using Mastercam.Support;
    using ResourceStrings;

    /// <summary>
    /// Class defines single file view
    /// </summary>
    public class SingleFileView : System.Windows.Forms.Form
    {
        /// <summary>
        /// The drawing name
        /// </summary>
        private string drawingName;

        /// <summary>
        /// The form is loading
        /// </summary>
        private bool formIsLoading;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        /// <value>The components.</value>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// <summary>
        /// The cmd ok
        /// </summary>
        /// </summary>
        private System.Windows.Forms.Button cmdOK;

        /// <summary>
        /// <summary>
        /// The cmd close
        /// </summary>
        /// </summary>
        private System.Windows.Forms.Button cmdClose;

        /// <summary>
        /// <summary>
        /// The cmd help
        /// </summary>
        /// </summary>
        private System.Windows.Forms.Button cmdHelp;

        /// <summary>
        /// <summary>
        /// The fra current settings
        /// </summary>
        /// </summary>
        private System.Windows.Forms.GroupBox fraCurrentSettings;

        /// <summary>
        /// <summary>
        /// The cmd machine definition
        /// </summary>
        /// </summary>
        private System.Windows.Forms.Button cmdMachineDef;

        /// <summary>
        /// <summary>
        /// The cmd select strategy
        /// </summary>
        /// </summary>
        private System.Windows.Forms.Button cmdSelectStrategy;

        /// <summary>
        /// <summary>
        /// The lbl machine definition
        /// </summary>
        /// </summary>
        private System.Windows.Forms.Label lblMachineDefinition;

        /// <summary>
        /// <summary>
        /// The lbl active strategy
        /// </summary>
        /// </summary>
        private System.Windows.Forms.Label lblActiveStrategy;

        /// <summary>
        /// <summary>
        /// The lbl active configuration
        /// </summary>
        /// </summary>
        private System.Windows.Forms.Label lblActiveConfig;

        /// <summary>
        /// <summary>
        /// The TXT machine definition
        /// </summary>
        /// </summary>
        private System.Windows.Forms.TextBox txtMachineDef;

        /// <summary>
        /// <summary>
        /// The TXT active strategy
        /// </summary>
        /// </summary>
        private System.Windows.Forms.TextBox txtActiveStrategy;

        /// <summary>
        /// <summary>
        /// The cbo active configuration
        /// </summary>
        /// </summary>
        private System.Windows.Forms.ComboBox cboActiveConfig;

        /// <summary>
        /// <summary>
        /// The toolstrip main
        /// </summary>
        /// </summary>
        private System.Windows.Forms.ToolStrip toolStripMain;

        /// <summary>
        /// <summary>
        /// The BTN new strategy
        /// </summary>
        /// </summary>
        private System.Windows.Forms.ToolStripButton btnNewStrategy;

        /// <summary>
        /// <summary>
        /// The BTN edit strategy
        /// </summary>
        /// </summary>
        private System.Windows.Forms.ToolStripButton btnEditStrategy;

        /// <summary>
        /// <summary>
        /// The toolstrip separator7
        /// </summary>
        /// </summary>
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;

        /// <summary>
        /// <summary>
        /// The fra machine depths
        /// </summary>
        /// </summary>
        private System.Windows.Forms.GroupBox fraMachineDepths;

        /// <summary>
        /// <summary>
        /// The CHK translate zero to top of part
        /// </summary>
        /// </summary>
        private System.Windows.Forms.CheckBox chkTranslateZeroToTopOfPart;

        /// <summary>
        /// <summary>
        /// The CHK Z zero
        /// </summary>
        /// </summary>
        private System.Windows.Forms.CheckBox chkZZero;

        /// <summary>
        /// <summary>
        /// The CHK use geo depths
        /// </summary>
        /// </summary>
        private System.Windows.Forms.CheckBox chkUseGeoDepths;

        /// <summary>
        /// <summary>
        /// The TXT depth
        /// </summary>
        /// </summary>
        private System.Windows.Forms.TextBox txtDepth;

        /// <summary>
        /// <summary>
        /// The lbl part thickness
        /// </summary>
        /// </summary>
        private System.Windows.Forms.Label lblPartThickness;

        /// <summary>
        /// <summary>
        /// The cmd depth
        /// </summary>
        /// </summary>
        private System.Windows.Forms.Button cmdDepth;

        /// <summary>
        /// <summary>
        /// The fra single file options
        /// </summary>
        /// </summary>
        private System.Windows.Forms.GroupBox fraSingleFileOptions;

        /// <summary>
        /// <summary>
        /// The CHK ignore blanked
        /// </summary>
        /// </summary>
        private System.Windows.Forms.CheckBox chkIgnoreBlanked;

        /// <summary>
        /// <summary>
        /// The CHK WCS
        /// </summary>
        /// </summary>
        private System.Windows.Forms.CheckBox chkWCS;

        /// <summary>
        /// <summary>
        /// The CHK edit
        /// </summary>
        /// </summary>
        private System.Windows.Forms.CheckBox chkEdit;

        /// <summary>
        /// <summary>
        /// The CHK outputNC
        /// </summary>
        /// </summary>
        private System.Windows.Forms.CheckBox chkoutputNC;

        /// <summary>
        /// <summary>
        /// The CHK ignore empty levels
        /// </summary>
        /// </summary>
        private System.Windows.Forms.CheckBox chkIgnoreEmptyLevels;

        /// <summary>
        /// <summary>
        /// The CHK save
        /// </summary>
        /// </summary>
        private System.Windows.Forms.CheckBox chkSave;

        /// <summary>
        /// <summary>
        /// The CHK conventional
        /// </summary>
        /// </summary>
        private System.Windows.Forms.CheckBox chkConventional;

        /// <summary>
        /// <summary>
        /// The CHK nest
        /// </summary>
        /// </summary>
        private System.Windows.Forms.CheckBox chkNest;

        /// <summary>
        /// <summary>
        /// The CHK create stock
        /// </summary>
        /// </summary>
        private System.Windows.Forms.CheckBox chkCreateStock;

        /// <summary>
        /// Initializes a new instance of the <see cref="SingleFileView"/> class.
        /// </summary>
        /// <param name="definition">The definition.</param>
        public SingleFileView(Code.Definition definition)
        {
            this.InitializeComponent();
            this.Definition = definition;
            // The form's Load handler calls GetOptions, which replaces this text with the stored
            // SingleFileDepth, so this geometry thickness is only seen if the form is never
            // loaded.
            this.txtDepth.Text = SingletonBehaviour<UtilityService>.Instance.GetPanelThicknessFromGeometry(this.Definition).ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Gets the definition.
        /// </summary>
        /// <value>The definition.</value>
        public Code.Definition Definition { get; private set; }

        /// <summary>
        /// Validates the view.
        /// </summary>
        /// <returns><c>true</c> if validate view is successfull, <c>false</c> otherwise.</returns>
        private bool ValidateView()
        {
            var title = ApplicationStrings.ApplicationTitle;

            // Under automated testing the empty-path prompt is skipped, but File.Exists below
            // still fails for an empty path, so the "does not exist" message is shown instead.
            if (!SingletonBehaviour<ATFService>.Instance.AutomatedTestingEnabled && ValidationManager.IsNullOrEmpty(this.txtActiveStrategy.GetFilePathValueEx()))
            {
                System.Windows.Forms.MessageBox.Show(this, ApplicationStrings.SelectStrategyFileMessage, title, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return false;
            }

            // This runs even when automated testing is enabled, so a strategy file must exist on
            // disk in every mode.
            if (!File.Exists(this.txtActiveStrategy.GetFilePathValueEx()))
            {
                System.Windows.Forms.MessageBox.Show(this, ApplicationStrings.StrategyDoesNotExist, title, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return false;
            }

            if (!SingletonBehaviour<ATFService>.Instance.AutomatedTestingEnabled && ValidationManager.IsNullOrEmpty(this.txtMachineDef.GetFilePathValueEx()))
            {
                System.Windows.Forms.MessageBox.Show(this, ApplicationStrings.SelectMachineDefinitionMessage, title, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return false;
            }

            // As with the strategy, a missing machine definition file blocks processing in every
            // mode.
            if (!File.Exists(this.txtMachineDef.GetFilePathValueEx()))
            {
                System.Windows.Forms.MessageBox.Show(this, ApplicationStrings.MachineDefinitionDoesNotExist, title, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return false;
            }

            // A blank depth is written back as "0" so it passes the numeric check and SaveOptions
            // stores "0" rather than an empty string.
            if (this.txtDepth.Text.Trim().Length == 0)
            {
                this.txtDepth.Text = "0";
            }

            // The check uses the trimmed text, but SaveOptions stores txtDepth.Text as typed,
            // surrounding spaces included.
            if (!ValidationManager.IsNumeric(this.txtDepth.Text.Trim()))
            {
                System.Windows.Forms.MessageBox.Show(this, ApplicationStrings.InvalidSheetLength, title, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets the options.
        /// </summary>
        private void GetOptions()
        {
            // Settings are stored as strings; only an exact "1" checks a box, and any other value
            // (null, "0", "true") reads as unchecked.
            this.chkoutputNC.Checked = this.Definition.MySettings.OutputNc == "1";
            // The edit option only applies when NC output is on, so its enabled state follows the
            // stored NC output flag.
            this.chkEdit.Enabled = this.chkoutputNC.Checked;
            this.chkSave.Checked = this.Definition.MySettings.SaveFile == "1";
            this.chkNest.Checked = this.Definition.MySettings.Nest == "1";
            this.chkConventional.Checked = this.Definition.MySettings.SingleFileConventional == "1";
            this.chkIgnoreEmptyLevels.Checked = this.Definition.MySettings.IgnoreEmptyLevels == "1";
            this.chkUseGeoDepths.Checked = this.Definition.MySettings.UseGeometryDepths == "1";
            this.chkZZero.Checked = this.Definition.MySettings.SetZedTopOfPart == "1";
            this.chkTranslateZeroToTopOfPart.Checked = this.Definition.MySettings.TranslateZedToTopOfPart == "1";
            this.chkWCS.Checked = this.Definition.MySettings.UseWcs == "1";
            this.chkIgnoreBlanked.Checked = this.Definition.MySettings.IgnoreBlanked == "1";
            this.chkCreateStock.Checked = this.Definition.MySettings.CreatePartStock == "1";
            this.txtActiveStrategy.SetFilePathTextEx(this.Definition.MySettings.StrategyPath);
            this.txtDepth.Text = this.Definition.MySettings.SingleFileDepth;
            this.txtMachineDef.SetFilePathTextEx(this.Definition.MySettings.MachineDefinition);
        }

        /// <summary>
        /// Saves the options.
        /// </summary>
        private void SaveOptions()
        {
            // Each check box is written back as "1" or "0", the only values GetOptions treats as
            // on and off.
            this.Definition.MySettings.OutputNc = this.chkoutputNC.Checked ? "1" : "0";
            this.Definition.MySettings.SaveFile = this.chkSave.Checked ? "1" : "0";
            this.Definition.MySettings.Nest = this.chkNest.Checked ? "1" : "0";
            this.Definition.MySettings.SingleFileConventional = this.chkConventional.Checked ? "1" : "0";
            this.Definition.MySettings.IgnoreEmptyLevels = this.chkIgnoreEmptyLevels.Checked ? "1" : "0";
            this.Definition.MySettings.UseGeometryDepths = this.chkUseGeoDepths.Checked ? "1" : "0";
            this.Definition.MySettings.SetZedTopOfPart = this.chkZZero.Checked ? "1" : "0";
            this.Definition.MySettings.TranslateZedToTopOfPart = this.chkTranslateZeroToTopOfPart.Checked ? "1" : "0";
            this.Definition.MySettings.UseWcs = this.chkWCS.Checked ? "1" : "0";
            this.Definition.MySettings.IgnoreBlanked = this.chkIgnoreBlanked.Checked ? "1" : "0";
            this.Definition.MySettings.CreatePartStock = this.chkCreateStock.Checked ? "1" : "0";
            this.Definition.MySettings.StrategyPath = this.txtActiveStrategy.GetFilePathValueEx();
            this.Definition.MySettings.SingleFileDepth = this.txtDepth.Text;
            this.Definition.MySettings.MachineDefinition = this.txtMachineDef.GetFilePathValueEx();
            // Commit writes the strategy and machine paths again, sets Product from the
            // configuration box and persists the definition, so every save reaches disk.
            this.Commit();
        }

        /// <summary>
        /// Called when [active configuration selection changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        private void OnActiveConfigurationSelectionChanged(object sender, EventArgs e)
        {
            // Setting the configuration text in OnViewLoad raises this event once; the flag
            // swallows that first call so loading does not commit and reload settings.
            if (this.formIsLoading)
            {
                this.formIsLoading = false;
                return;
            }

            // A user's configuration change is committed first, then the controls are reloaded
            // from Definition.MySettings.
            SingletonBehaviour<MasterDefinitionManager>.Instance.Commit(this.cboActiveConfig.Text);
            this.GetOptions();
        }

        /// <summary>
        /// Called when [close].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing data from event.</param>
        private void OnClose(object sender, EventArgs e)
        {
            // Close raises FormClosed, and OnViewClosed calls SaveOptions again, so settings are
            // saved twice on this path.
            this.SaveOptions();
            this.Close();
        }

        /// <summary>
        /// Called when [help].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing data from event.</param>
        private void OnHelp(object sender, EventArgs e)
        {
            HelpBrowser.Show(@"Machine\Mastercam_ ATP_Current_File.htm");
        }

        /// <summary>
        /// Called when [select machine definition].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing data from event.</param>
        private void OnSelectMachineDefinition(object sender, EventArgs e)
        {
            // The displayed text is passed as the starting path; a cancelled or non-existent
            // selection leaves both the box and the settings unchanged.
            var newDefinition = SingletonBehaviour<ATPManager>.Instance.SelectMachineDefinition(this, this.txtMachineDef.Text);
            if (!string.IsNullOrEmpty(newDefinition) && File.Exists(newDefinition))
            {
                this.txtMachineDef.SetFilePathTextEx(newDefinition);
                this.Definition.MySettings.MachineDefinition = newDefinition;
            }
        }

        /// <summary>
        /// Hides the application.
        /// </summary>
        private void HideApp()
        {
            // Queued window messages are processed before the form is minimized and hidden; the
            // form is TopMost, so it is taken off screen before the long processing starts.
            System.Windows.Forms.Application.DoEvents();
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.Hide();
        }

        /// <summary>
        /// Called when [process single file].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing data from event.</param>
        private void OnProcessSingleFile(object sender, EventArgs e)
        {
            try
            {
                if (!this.ValidateView())
                {
                    // Returning here skips the Close at the end, so the form stays open for the
                    // user to correct the input.
                    return;
                }

                this.HideApp();
                // Options are saved after validation and before processing because
                // ProcessSingleFile reads them from Definition.
                this.SaveOptions();
                var returnCode = SingletonBehaviour<ATPManager>.Instance.ProcessSingleFile(this.Definition);
                if (returnCode == MCamReturn.NoErrors)
                {
                    // Processing can succeed without creating any operation; the user is warned
                    // and nothing is saved or posted.
                    if (!ValidationManager.DrawingHasOperation())
                    {
                        System.Windows.Forms.MessageBox.Show(this, ApplicationStrings.NoMatchMessage, ApplicationStrings.ApplicationTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                        return;
                    }

                    // The drawing is saved before posting so the NC output matches the file on
                    // disk.
                    if (!FileManager.Save(true))
                    {
                        return;
                    }

                    if (this.chkoutputNC.Checked)
                    {
                        OperationsManager.SelectAllOperations();
                        // An unsaved drawing has no file, so posting is skipped and only the
                        // completion message is shown.
                        if (File.Exists(this.drawingName))
                        {
                            var directory = Path.GetDirectoryName(this.drawingName);
                            var operations = SearchManager.GetOperations(true);
                            if (operations != null && operations.Any())
                            {
                                // The expected NCI name is the lowercased drawing path with the
                                // extension swapped, e.g. "C:\Parts\Door.mcam" gives
                                // "c:\parts\door.nci" and "Door.emcam" gives "door.nci" on the
                                // educational build.
                                var nciName = ValidationManager.IsEducationalSim() ? this.drawingName.ToLower().Replace(".emcam", ".nci") : this.drawingName.ToLower().Replace(".mcam", ".nci");
                                foreach (var operation in operations)
                                {
                                    // Both sides are lowercased, so the match ignores case; only
                                    // operations writing to this drawing's NCI file are committed
                                    // and regenerated before posting.
                                    if (string.CompareOrdinal(operation.NCIName.ToLower(), nciName) == 0)
                                    {
                                        operation.Commit();
                                        operation.Regenerate();
                                    }
                                }

                                var editNc = this.chkEdit.Checked;
                                // Every selected operation is posted to the drawing's folder, not
                                // only the matching ones, and the NC editor opens only when the
                                // edit option is checked.
                                OperationsManager.PostOperations(operations, directory, editNc, true, false);
                                foreach (var operation in operations)
                                {
                                    // All operations are regenerated again after posting.
                                    operation.Regenerate();
                                }
                            }
                        }
                    }

                    System.Windows.Forms.MessageBox.Show(this, ApplicationStrings.ProcessCompleteMessage, ApplicationStrings.ApplicationTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                }
            }
            catch (Exception exception)
            {
                // Exceptions are reported and the form is still closed below.
                DialogManager.Exception(SingletonBehaviour<UtilityService>.Instance.GetMastercamException(exception));
            }

            this.Close();
        }

        /// <summary>
        /// Commits this instance.
        /// </summary>
        private void Commit()
        {
            // The product type is derived from the selected configuration name, so the combo text
            // must be set before committing.
            this.Definition.Product = SingletonBehaviour<UtilityService>.Instance.GetCabinetProductType(this.cboActiveConfig.Text);
            this.Definition.MySettings.StrategyPath = this.txtActiveStrategy.GetFilePathValueEx();
            this.Definition.MySettings.MachineDefinition = this.txtMachineDef.GetFilePathValueEx();
            // The definition is written to the master definition's path, whichever configuration
            // is shown.
            DefinitionManager.Commit(SingletonBehaviour<MasterDefinitionManager>.Instance.FullPath, this.Definition);
        }

        /// <summary>
        /// Called when [strategy select].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing data from event.</param>
        private void OnStrategySelect(object sender, EventArgs e)
        {
            var newStrategy = SingletonBehaviour<ATPManager>.Instance.SelectStrategy(this);
            // Unlike the machine definition, the path is not checked for existence here;
            // ValidateView rejects a missing file at processing time.
            if (!string.IsNullOrEmpty(newStrategy))
            {
                this.txtActiveStrategy.SetFilePathTextEx(newStrategy);
                this.Definition.MySettings.StrategyPath = newStrategy;
            }
        }

        /// <summary>
        /// Called when [view closed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.FormClosedEventArgs"/> instance containing the event data.</param>
        private void OnViewClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            // These handlers are attached in OnViewLoad and detached here, before the final save.
            this.txtMachineDef.KeyDown -= this.TextBox_KeyDown;
            this.txtMachineDef.KeyPress -= this.TextBox_KeyPress;
            this.txtActiveStrategy.KeyDown -= this.TextBox_KeyDown;
            this.txtActiveStrategy.KeyPress -= this.TextBox_KeyPress;
            // Saving here persists the settings however the form is closed, including the title
            // bar and Escape.
            this.SaveOptions();
        }

        /// <summary>
        /// Called when [view load].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing data from event.</param>
        private void OnViewLoad(object sender, EventArgs e)
        {
            // Set before the combo text is assigned so the resulting selection event is ignored.
            this.formIsLoading = true;
            // Directory.GetFiles throws if the shared definitions folder is missing, so it must
            // exist before the form loads.
            var files = Directory.GetFiles(MastercamSettings.SharedDefinitionsFolder, "*.xml");
            var hasConfigs = false;
            // Each XML file becomes one configuration entry named without its extension, e.g.
            // "Shop.xml" gives "Shop".
            foreach (var working in from file in files select Path.GetFileNameWithoutExtension(file) into working where working != null select working)
            {
                this.cboActiveConfig.Items.Add(working);
                hasConfigs = true;
            }

            if (!hasConfigs)
            {
                this.cboActiveConfig.SelectedIndex = -1;
            }
            else
            {
                // The combo is a drop-down list, so this text only takes effect when it matches an
                // entry loaded above.
                this.cboActiveConfig.Text = SingletonBehaviour<MasterDefinitionManager>.Instance.Name;
            }

            this.GetOptions();

            // Tool Tips
            var tips = new System.Windows.Forms.ToolTip();
            tips.SetToolTip(this.cmdClose, ApplicationStrings.CloseMenuItem);
            tips.SetToolTip(this.cmdHelp, ApplicationStrings.HelpMenuItem);
            tips.SetToolTip(this.cmdOK, ApplicationStrings.OK);
            this.btnNewStrategy.Click += this.OnAddStrategy;
            this.btnEditStrategy.Click += this.OnEditStrategy;
            // The drawing name is captured once at load; processing later posts from this path
            // even if another file becomes current.
            this.drawingName = FileManager.CurrentFileName;
            this.Text = ApplicationStrings.ApplicationTitle;
            if (File.Exists(this.drawingName))
            {
                // The open drawing is saved to its own path on load, so the file on disk starts in
                // step with the open drawing.
                FileManager.SaveAs(this.drawingName);
            }

            // Both path boxes discard key input, so paths only arrive through the selection and
            // strategy dialogs.
            this.txtMachineDef.KeyDown += this.TextBox_KeyDown;
            this.txtMachineDef.KeyPress += this.TextBox_KeyPress;
            this.txtActiveStrategy.KeyDown += this.TextBox_KeyDown;
            this.txtActiveStrategy.KeyPress += this.TextBox_KeyPress;
            this.btnNewStrategy.Text = ApplicationStrings.NewStrategy;
            this.btnEditStrategy.Text = ApplicationStrings.EditStrategy;
            this.FixFlatStyleEx();
        }

        /// <summary>
        /// Called when [edit strategy].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing data from event.</param>
        private void OnEditStrategy(object sender, EventArgs e)
        {
            // The current file is remembered because editing a strategy may open another drawing;
            // the original is reopened and refitted afterwards.
            var file = FileManager.CurrentFileName;
            var strategyPath = this.txtActiveStrategy.GetFilePathValueEx();
            // Strategy paths are validated before the editor opens; on failure only the message is
            // shown and nothing changes.
            if (SingletonBehaviour<ATPManager>.Instance.ValidateStrategyPaths(strategyPath, out var message))
            {
                strategyPath = SingletonBehaviour<ATPManager>.Instance.EditStrategy(this, strategyPath, this.Definition);
                if (!string.IsNullOrEmpty(strategyPath) && File.Exists(strategyPath))
                {
                    this.txtActiveStrategy.SetFilePathTextEx(strategyPath);
                }

                if (file != FileManager.CurrentFileName)
                {
                    FileManager.Open(file);
                    GraphicsManager.FitScreen();
                }
            }
            else
            {
                SingletonBehaviour<UtilityService>.Instance.DisplayMessage(message);
            }
        }

        /// <summary>
        /// Called when [add strategy].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing data from event.</param>
        private void OnAddStrategy(object sender, EventArgs e)
        {
            // Adding a strategy may open another drawing, so the current file is remembered and
            // reopened if it changed.
            var file = FileManager.CurrentFileName;
            var newStrategy = SingletonBehaviour<ATPManager>.Instance.AddStrategy(this, this.Definition);
            // A cancelled or non-existent new strategy leaves the active strategy box unchanged.
            if (!string.IsNullOrEmpty(newStrategy) && File.Exists(newStrategy))
            {
                this.txtActiveStrategy.SetFilePathTextEx(newStrategy);
            }

            if (file != FileManager.CurrentFileName)
            {
                FileManager.Open(file);
                GraphicsManager.FitScreen();
            }
        }

        /// <summary>
        /// Called when [text box key press].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.KeyPressEventArgs"/> instance containing the event data.</param>
        private void TextBox_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Marking every key press handled stops typed characters from reaching the path boxes.
            e.Handled = true;
        }

        /// <summary>
        /// Called when [text box key down].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.KeyEventArgs"/> instance containing the event data.</param>
        private void TextBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(SingleFileView));
            this.cmdOK = new System.Windows.Forms.Button();
            this.cmdClose = new System.Windows.Forms.Button();
            this.cmdHelp = new System.Windows.Forms.Button();
            this.fraCurrentSettings = new System.Windows.Forms.GroupBox();
            this.txtActiveStrategy = new System.Windows.Forms.TextBox();
            this.txtMachineDef = new System.Windows.Forms.TextBox();
            this.cmdMachineDef = new System.Windows.Forms.Button();
            this.cmdSelectStrategy = new System.Windows.Forms.Button();
            this.lblMachineDefinition = new System.Windows.Forms.Label();
            this.lblActiveStrategy = new System.Windows.Forms.Label();
            this.lblActiveConfig = new System.Windows.Forms.Label();
            this.cboActiveConfig = new System.Windows.Forms.ComboBox();
            this.toolStripMain = new System.Windows.Forms.ToolStrip();
            this.btnNewStrategy = new System.Windows.Forms.ToolStripButton();
            this.btnEditStrategy = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.fraMachineDepths = new System.Windows.Forms.GroupBox();
            this.chkCreateStock = new System.Windows.Forms.CheckBox();
            this.chkTranslateZeroToTopOfPart = new System.Windows.Forms.CheckBox();
            this.chkZZero = new System.Windows.Forms.CheckBox();
            this.chkUseGeoDepths = new System.Windows.Forms.CheckBox();
            this.txtDepth = new System.Windows.Forms.TextBox();
            this.lblPartThickness = new System.Windows.Forms.Label();
            this.cmdDepth = new System.Windows.Forms.Button();
            this.fraSingleFileOptions = new System.Windows.Forms.GroupBox();
            this.chkIgnoreBlanked = new System.Windows.Forms.CheckBox();
            this.chkWCS = new System.Windows.Forms.CheckBox();
            this.chkEdit = new System.Windows.Forms.CheckBox();
            this.chkoutputNC = new System.Windows.Forms.CheckBox();
            this.chkIgnoreEmptyLevels = new System.Windows.Forms.CheckBox();
            this.chkSave = new System.Windows.Forms.CheckBox();
            this.chkConventional = new System.Windows.Forms.CheckBox();
            this.chkNest = new System.Windows.Forms.CheckBox();
            this.fraCurrentSettings.SuspendLayout();
            this.toolStripMain.SuspendLayout();
            this.fraMachineDepths.SuspendLayout();
            this.fraSingleFileOptions.SuspendLayout();
            this.SuspendLayout();

            resources.ApplyResources(this.cmdOK, "cmdOK");
            this.cmdOK.Image = Properties.Resources.OK_24;
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Click += this.OnProcessSingleFile;

            // 
            // cmdClose
            // 
            resources.ApplyResources(this.cmdClose, "cmdClose");
            this.cmdClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdClose.Image = Properties.Resources.Cancel_24;
            this.cmdClose.Name = "cmdClose";
            this.cmdClose.Click += this.OnClose;

            // 
            // cmdHelp
            // 
            resources.ApplyResources(this.cmdHelp, "cmdHelp");
            this.cmdHelp.Image = Properties.Resources.Help_24;
            this.cmdHelp.Name = "cmdHelp";
            this.cmdHelp.Click += this.OnHelp;

            // 
            // fraCurrentSettings
            // 
            this.fraCurrentSettings.Controls.Add(this.txtActiveStrategy);
            this.fraCurrentSettings.Controls.Add(this.txtMachineDef);
            this.fraCurrentSettings.Controls.Add(this.cmdMachineDef);
            this.fraCurrentSettings.Controls.Add(this.cmdSelectStrategy);
            this.fraCurrentSettings.Controls.Add(this.lblMachineDefinition);
            this.fraCurrentSettings.Controls.Add(this.lblActiveStrategy);
            resources.ApplyResources(this.fraCurrentSettings, "fraCurrentSettings");
            this.fraCurrentSettings.Name = "fraCurrentSettings";
            this.fraCurrentSettings.TabStop = false;
            this.fraCurrentSettings.Tag = "306";

            // 
            // txtActiveStrategy
            // 
            resources.ApplyResources(this.txtActiveStrategy, "txtActiveStrategy");
            this.txtActiveStrategy.Name = "txtActiveStrategy";

            // 
            // txtMachineDef
            // 
            resources.ApplyResources(this.txtMachineDef, "txtMachineDef");
            this.txtMachineDef.Name = "txtMachineDef";

            // 
            // cmdMachineDef
            // 
            resources.ApplyResources(this.cmdMachineDef, "cmdMachineDef");
            this.cmdMachineDef.Name = "cmdMachineDef";
            this.cmdMachineDef.Click += this.OnSelectMachineDefinition;

            // 
            // cmdSelectStrategy
            // 
            resources.ApplyResources(this.cmdSelectStrategy, "cmdSelectStrategy");
            this.cmdSelectStrategy.Name = "cmdSelectStrategy";
            this.cmdSelectStrategy.Click += this.OnStrategySelect;

            // 
            // lblMachineDefinition
            // 
            resources.ApplyResources(this.lblMachineDefinition, "lblMachineDefinition");
            this.lblMachineDefinition.Name = "lblMachineDefinition";
            this.lblMachineDefinition.Tag = "111";

            // 
            // lblActiveStrategy
            // 
            resources.ApplyResources(this.lblActiveStrategy, "lblActiveStrategy");
            this.lblActiveStrategy.Name = "lblActiveStrategy";
            this.lblActiveStrategy.Tag = "109";

            // 
            // lblActiveConfig
            // 
            resources.ApplyResources(this.lblActiveConfig, "lblActiveConfig");
            this.lblActiveConfig.Name = "lblActiveConfig";
            this.lblActiveConfig.Tag = "114";

            // 
            // cboActiveConfig
            // 
            resources.ApplyResources(this.cboActiveConfig, "cboActiveConfig");
            this.cboActiveConfig.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboActiveConfig.FormattingEnabled = true;
            this.cboActiveConfig.Name = "cboActiveConfig";
            this.cboActiveConfig.SelectedIndexChanged += this.OnActiveConfigurationSelectionChanged;

            // 
            // toolStripMain
            // 
            this.toolStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnNewStrategy,
            this.btnEditStrategy,
            this.toolStripSeparator7});
            this.toolStripMain.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            resources.ApplyResources(this.toolStripMain, "toolStripMain");
            this.toolStripMain.Name = "toolStripMain";
            this.toolStripMain.Stretch = true;

            // 
            // btnNewStrategy
            // 
            this.btnNewStrategy.Image = Properties.Resources.NewStrategy;
            resources.ApplyResources(this.btnNewStrategy, "btnNewStrategy");
            this.btnNewStrategy.Name = "btnNewStrategy";

            // 
            // btnEditStrategy
            // 
            this.btnEditStrategy.Image = Properties.Resources.EditStrategy;
            resources.ApplyResources(this.btnEditStrategy, "btnEditStrategy");
            this.btnEditStrategy.Name = "btnEditStrategy";

            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");

            // 
            // fraMachineDepths
            // 
            resources.ApplyResources(this.fraMachineDepths, "fraMachineDepths");
            this.fraMachineDepths.Controls.Add(this.chkCreateStock);
            this.fraMachineDepths.Controls.Add(this.chkTranslateZeroToTopOfPart);
            this.fraMachineDepths.Controls.Add(this.chkZZero);
            this.fraMachineDepths.Controls.Add(this.chkUseGeoDepths);
            this.fraMachineDepths.Controls.Add(this.txtDepth);
            this.fraMachineDepths.Controls.Add(this.lblPartThickness);
            this.fraMachineDepths.Controls.Add(this.cmdDepth);
            this.fraMachineDepths.Name = "fraMachineDepths";
            this.fraMachineDepths.TabStop = false;
            this.fraMachineDepths.Tag = "164";

            // 
            // chkCreateStock
            // 
            resources.ApplyResources(this.chkCreateStock, "chkCreateStock");
            this.chkCreateStock.Name = "chkCreateStock";
            this.chkCreateStock.UseVisualStyleBackColor = true;

            // 
            // chkTranslateZeroToTopOfPart
            // 
            resources.ApplyResources(this.chkTranslateZeroToTopOfPart, "chkTranslateZeroToTopOfPart");
            this.chkTranslateZeroToTopOfPart.Name = "chkTranslateZeroToTopOfPart";
            this.chkTranslateZeroToTopOfPart.UseVisualStyleBackColor = true;

            // 
            // chkZZero
            // 
            resources.ApplyResources(this.chkZZero, "chkZZero");
            this.chkZZero.Name = "chkZZero";
            this.chkZZero.UseVisualStyleBackColor = true;

            // 
            // chkUseGeoDepths
            // 
            resources.ApplyResources(this.chkUseGeoDepths, "chkUseGeoDepths");
            this.chkUseGeoDepths.Name = "chkUseGeoDepths";
            this.chkUseGeoDepths.UseVisualStyleBackColor = true;

            // 
            // txtDepth
            // 
            resources.ApplyResources(this.txtDepth, "txtDepth");
            this.txtDepth.Name = "txtDepth";

            // 
            // lblPartThickness
            // 
            resources.ApplyResources(this.lblPartThickness, "lblPartThickness");
            this.lblPartThickness.Name = "lblPartThickness";
            this.lblPartThickness.Tag = "363";

            // 
            // cmdDepth
            // 
            this.cmdDepth.Image = Properties.Resources.Cursor;
            resources.ApplyResources(this.cmdDepth, "cmdDepth");
            this.cmdDepth.Name = "cmdDepth";
            this.cmdDepth.Tag = string.Empty;
            this.cmdDepth.UseVisualStyleBackColor = true;

            // 
            // fraSingleFileOptions
            // 
            this.fraSingleFileOptions.Controls.Add(this.chkIgnoreBlanked);
            this.fraSingleFileOptions.Controls.Add(this.chkWCS);
            this.fraSingleFileOptions.Controls.Add(this.chkEdit);
            this.fraSingleFileOptions.Controls.Add(this.chkoutputNC);
            this.fraSingleFileOptions.Controls.Add(this.chkIgnoreEmptyLevels);
            this.fraSingleFileOptions.Controls.Add(this.chkSave);
            this.fraSingleFileOptions.Controls.Add(this.chkConventional);
            this.fraSingleFileOptions.Controls.Add(this.chkNest);
            resources.ApplyResources(this.fraSingleFileOptions, "fraSingleFileOptions");
            this.fraSingleFileOptions.Name = "fraSingleFileOptions";
            this.fraSingleFileOptions.TabStop = false;
            this.fraSingleFileOptions.Tag = "362";

            // 
            // chkIgnoreBlanked
            // 
            resources.ApplyResources(this.chkIgnoreBlanked, "chkIgnoreBlanked");
            this.chkIgnoreBlanked.Name = "chkIgnoreBlanked";
            this.chkIgnoreBlanked.UseVisualStyleBackColor = true;

            // 
            // chkWCS
            // 
            resources.ApplyResources(this.chkWCS, "chkWCS");
            this.chkWCS.Name = "chkWCS";
            this.chkWCS.UseVisualStyleBackColor = true;

            // 
            // chkEdit
            // 
            resources.ApplyResources(this.chkEdit, "chkEdit");
            this.chkEdit.Name = "chkEdit";
            this.chkEdit.Tag = "258";
            this.chkEdit.UseVisualStyleBackColor = true;

            // 
            // chkoutputNC
            // 
            resources.ApplyResources(this.chkoutputNC, "chkoutputNC");
            this.chkoutputNC.Name = "chkoutputNC";
            this.chkoutputNC.Tag = "352";
            this.chkoutputNC.UseVisualStyleBackColor = true;

            // 
            // chkIgnoreEmptyLevels
            // 
            resources.ApplyResources(this.chkIgnoreEmptyLevels, "chkIgnoreEmptyLevels");
            this.chkIgnoreEmptyLevels.Name = "chkIgnoreEmptyLevels";
            this.chkIgnoreEmptyLevels.UseVisualStyleBackColor = true;

            // 
            // chkSave
            // 
            resources.ApplyResources(this.chkSave, "chkSave");
            this.chkSave.Name = "chkSave";
            this.chkSave.Tag = "153";
            this.chkSave.UseVisualStyleBackColor = true;

            // 
            // chkConventional
            // 
            this.chkConventional.Checked = true;
            this.chkConventional.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.chkConventional, "chkConventional");
            this.chkConventional.Name = "chkConventional";
            this.chkConventional.Tag = "226";
            this.chkConventional.UseVisualStyleBackColor = true;

            // 
            // chkNest
            // 
            resources.ApplyResources(this.chkNest, "chkNest");
            this.chkNest.Name = "chkNest";
            this.chkNest.Tag = "353";
            this.chkNest.UseVisualStyleBackColor = true;

            // 
            // SingleFileView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cmdClose;
            this.Controls.Add(this.fraMachineDepths);
            this.Controls.Add(this.fraSingleFileOptions);
            this.Controls.Add(this.toolStripMain);
            this.Controls.Add(this.lblActiveConfig);
            this.Controls.Add(this.fraCurrentSettings);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.cmdClose);
            this.Controls.Add(this.cmdHelp);
            this.Controls.Add(this.cboActiveConfig);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SingleFileView";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Tag = "101";
            this.TopMost = true;
            this.FormClosed += this.OnViewClosed;
            this.Load += this.OnViewLoad;
            this.fraCurrentSettings.ResumeLayout(false);
            this.fraCurrentSettings.PerformLayout();
            this.toolStripMain.ResumeLayout(false);
            this.toolStripMain.PerformLayout();
            this.fraMachineDepths.ResumeLayout(false);
            this.fraMachineDepths.PerformLayout();
            this.fraSingleFileOptions.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
