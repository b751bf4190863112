/*
 * Collects a cutlist in a two-band grid, with materials in band 0 and their part files in band 1,
 * together with strategy, machine definition and output folder paths, and then runs it through the
 * managers. The path boxes and dialogs feed the shared definition field, and Commit writes that
 * field to the master definition file. On OK, OnProcessFiles validates the form, commits, writes
 * and parses the cutlist, and passes the grid to ATPManager.Process. The c_cellBadCell field is
 * set by the cell-update check and read by the deactivate, key-up and mouse-up handlers, which
 * send the user back to the rejected cell. OnViewLoad attaches the menu and toolbar handlers, and
 * OnClose detaches the same set, so the two lists have to be kept in step.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Mastercam.IO;
using Mastercam.IO.Types;
using Mastercam.Math;
using FENROVAN.Code;
using FENROVAN.Code.Help;
using FENROVAN.Code.Managers;

namespace FENROVAN.UI
{
    public partial class MastercamView : Form
    {
        /// <summary>
        /// The settings object this form edits. It is passed to every manager call, and the job
        /// information, nesting and options dialogs replace it with the object they return.
        /// </summary>
        private Definition definition;
        /// <summary>
        /// Set true while loading, so that the SelectedIndexChanged raised when the combo is first
        /// set to "Mastercam" is swallowed instead of asking the user.
        /// </summary>
        private bool formIsLoading;
        /// <summary>
        /// Set when the user answers No, so that the SelectedIndexChanged raised by putting the
        /// previous text back is absorbed without a second prompt.
        /// </summary>
        private bool activeConfigurationChangeCancelled;
        /// <summary>
        /// Last configuration name the user accepted. It is the value written back into the combo
        /// when a change is refused.
        /// </summary>
        private string activeConfigurationSelection;
        
        /// <summary>
        /// InitializeComponent has to run before the grid event is hooked, because the grid is
        /// created there.
        /// </summary>
        public MastercamView(Definition definition)
        {
            InitializeComponent();
            this.definition = definition;
            grdFilesList.BeforeRowsDeleted += BeforeRowsDeleted;
        }

        /// <summary>
        /// Folder returned by CreateMastercamCutlist during processing. The cutlist file name is
        /// joined onto it to form the Cutlist setting.
        /// </summary>
        private string FileLocation { get; set; }

        /// <summary>
        /// Marks a cell whose edit passed validation. Every caller in this form passes red and
        /// bold.
        /// </summary>
        private void ShowUpdated(UltraGridCell cell, Color c, DefaultableBoolean b)
        {
            cell.Appearance.ForeColor = c;
            cell.Appearance.FontData.Bold = b;
        }

        /// <summary>
        /// Runs before the grid shows its delete confirmation and replaces the four built-in prompt
        /// and title strings with application strings. The Customizer is reached through a static
        /// member, so the strings apply beyond this one grid.
        /// </summary>
        private void BeforeRowsDeleted(object sender, BeforeRowsDeletedEventArgs e)
        {
            var c = Infragistics.Win.UltraWinGrid.Resources.Customizer;
            c.SetCustomizedString("DeleteSingleRowPrompt", ResourceStrings.ApplicationStrings.DeleteSingleRowPrompt);
            c.SetCustomizedString("DeleteMultipleRowsPrompt", ResourceStrings.ApplicationStrings.DeleteMultipleRowsPrompt);
            c.SetCustomizedString("DeleteRowsMessageTitle", ResourceStrings.ApplicationStrings.DeleteRowsMessageTitle);
            c.SetCustomizedString("DeleteSingleRowMessageTitle", ResourceStrings.ApplicationStrings.DeleteSingleRowMessageTitle);
        }

        /// <summary>
        /// Copies the three path boxes into the settings and saves the definition. The boxes are
        /// read rather than the settings, so a path set only in a box, as OnAddStrategy and
        /// OnEditStrategy do, is saved here.
        /// </summary>
        private void Commit()
        {
            definition.Product = Globals.CabinetProduct.Mastercam;
            definition.MySettings.StrategyPath = txtActiveStrategy.GetFilePathValueEx();
            definition.MySettings.OutputFolder = txtOutputFolder.GetFilePathValueEx();
            definition.MySettings.MachineDefinition = txtMachineDef.GetFilePathValueEx();
            // The whole definition is written to the file path held by the master definition
            // manager.
            DefinitionManager.Commit(MasterDefinitionManager.Instance.FullPath, definition);
        }

        /// <summary>
        /// Checks, in order, that the grid has rows, that the strategy and machine definition files
        /// exist, and that the output folder exists. It stops at the first failure with a warning
        /// and returns false. The output folder is purged only when every check passes, so a true
        /// result has already emptied that folder.
        /// </summary>
        private bool ValidateView()
        {
            var title = ResourceStrings.ApplicationStrings.ApplicationTitle;

            try
            {
                // Rows counts only the top band, so a grid holding materials with no files still
                // passes this check.
                if (grdFilesList.Rows.Count == 0)
                {
                    MessageBox.Show(this, ResourceStrings.ApplicationStrings.CutlistIsEmptyMessage, title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                // Under automated testing the empty-path prompt is skipped. File.Exists returns
                // false for an empty path, though, so an empty strategy still fails at the next
                // check with the "does not exist" message.
                if (!ATFService.Instance.AutomatedTestingEnabled)
                {
                    if (string.IsNullOrEmpty(txtActiveStrategy.GetFilePathValueEx()))
                    {
                        MessageBox.Show(this, ResourceStrings.ApplicationStrings.SelectStrategyFileMessage, title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    }
                }

                if (!File.Exists(txtActiveStrategy.GetFilePathValueEx()))
                {
                    MessageBox.Show(this, ResourceStrings.ApplicationStrings.StrategyDoesNotExist, title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                if (!ATFService.Instance.AutomatedTestingEnabled)
                {
                    if (string.IsNullOrEmpty(txtMachineDef.GetFilePathValueEx()))
                    {
                        MessageBox.Show(this, ResourceStrings.ApplicationStrings.SelectMachineDefinitionMessage, title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    }
                }

                // Same pattern as the strategy: an empty machine definition under automated
                // testing fails here instead of at the prompt above.
                if (!File.Exists(txtMachineDef.GetFilePathValueEx()))
                {
                    MessageBox.Show(this, ResourceStrings.ApplicationStrings.MachineDefinitionDoesNotExist, title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                // Directory.Exists also returns false for an empty path, so a blank output folder
                // always stops processing.
                if (!Directory.Exists(txtOutputFolder.GetFilePathValueEx()))
                {
                    MessageBox.Show(this, ResourceStrings.ApplicationStrings.OutputFolderDoesNotExistMessage, title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                // Reached only when every check has passed, so nothing is purged on a failed
                // validation.
                UtilityService.Instance.PurgeOutputFolder(txtOutputFolder.GetFilePathValueEx());
            }
            catch (Exception exc)
            {
                // Any exception counts as a failed validation. The dialog is suppressed only when
                // automated testing is on.
                if (!ATFService.Instance.AutomatedTestingEnabled)
                {
                    DialogManager.Exception(UtilityService.Instance.GetMastercamException(exc));
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Handles a change in the active configuration combo through three branches. The first
        /// event during load is consumed by formIsLoading. A refused change sets the cancel flag
        /// and restores the old text, and the event that restore raises skips the prompt because of
        /// the short-circuit and only clears the flag. An accepted change to any name other than
        /// "Mastercam" saves that name as the active configuration and closes this form.
        /// </summary>
        private void OnActiveConfigurationSelectionChanged(object sender, EventArgs e)
        {
            if (formIsLoading)
            {
                // Cleared on the first event, so only one load-time change is swallowed.
                formIsLoading = false;
            }
            else
            {
                if (!activeConfigurationChangeCancelled &&
                    DialogManager.YesNo(ResourceStrings.ApplicationStrings.ChangeActiveConfigurationMessage,
                        ResourceStrings.ApplicationStrings.ApplicationTitle) == DialogReturnType.No)
                {
                    activeConfigurationChangeCancelled = true;
                    // Restoring the text changes the selection again and re-enters this handler
                    // with the cancel flag set.
                    cboActiveConfig.Text = activeConfigurationSelection;
                }
                else
                {
                    if (activeConfigurationChangeCancelled)
                    {
                        activeConfigurationChangeCancelled = false;
                    }
                    else
                    {
                        // Case-sensitive comparison, whereas OnViewLoad matches "Mastercam"
                        // ignoring case. For example, picking "Other" and answering Yes shows the
                        // notice, commits "Other" and closes the form.
                        if (cboActiveConfig.Text != "Mastercam")
                        {
                            DialogManager.OK(ResourceStrings.ApplicationStrings.ATPConfigurationEnabled, ResourceStrings.ApplicationStrings.ApplicationTitle);
                            MasterDefinitionManager.Instance.Commit(cboActiveConfig.Text);
                            Close();
                        }

                        // Recorded as the new baseline for any later refusal.
                        activeConfigurationSelection = cboActiveConfig.Text;
                    }
                }
            }
        }

        /// <summary>
        /// Changes the box and the settings only when the chosen path is non-empty and the file
        /// exists. A cancelled dialog leaves both unchanged. Nothing is saved to disk until Commit
        /// runs.
        /// </summary>
        private void OnMachineDefinitionSelect(object sender, EventArgs e)
        {
            var machineDefPath = ATPManager.Instance.SelectMachineDefinition(this, definition.MySettings.MachineDefinition);
            if (!string.IsNullOrEmpty(machineDefPath) && File.Exists(machineDefPath))
            {
                txtMachineDef.SetFilePathTextEx(machineDefPath);
                definition.MySettings.MachineDefinition = machineDefPath;
            }
        }

        /// <summary>
        /// Runs the whole job in this order: validate (which purges the output folder), hide the
        /// window, commit the settings, write the cutlist from the grid, record its path, commit
        /// again, parse it, then process. The form closes afterwards on success, on a processing
        /// error, on a failed parse and on an exception. Only a failed validation keeps it open.
        /// </summary>
        private void OnProcessFiles(object sender, EventArgs e)
        {
            try
            {
                if (!ValidateView())
                    return;

                // The window is minimized and hidden before the long-running work starts.
                HideApp();
                Commit();

                FileLocation = CutlistManager.Instance.CreateMastercamCutlist(grdFilesList, definition);
                // For example, a returned folder of C:\Out gives the Cutlist setting
                // C:\Out\MastercamCutlist.txt.
                definition.MySettings.Cutlist = Path.Combine(FileLocation, "MastercamCutlist.txt");
                // The second commit saves the definition with the new cutlist path before parsing
                // reads it.
                Commit();

                // A parse that returns false skips processing and falls through to Close without
                // any message.
                if (CutlistManager.Instance.ParseCutlist(definition))
                {
                    var result = ATPManager.Instance.Process(grdFilesList, definition);

                    if (result == Mastercam.App.Types.MCamReturn.NoErrors)
                    {
                        MessageBox.Show(this, ResourceStrings.ApplicationStrings.ProcessCompleteMessage, ResourceStrings.ApplicationStrings.ApplicationTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        //Need to repaint the screen and yes we have to pass true 
                        //then Mastercam will repaint and not using DoEvents in some of 
                        //these modal loops to get the OS to repaint.
                        GraphicsManager.Repaint(true);
                    
                        // Shown for any result other than NoErrors.
                        MessageBox.Show(this, ResourceStrings.ApplicationStrings.FileDoesNotExistMessage, 
                            ResourceStrings.ApplicationStrings.ApplicationTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
            }
            catch (Exception exc)
            {
                if (!ATFService.Instance.AutomatedTestingEnabled)
                {
                    DialogManager.Exception(UtilityService.Instance.GetMastercamException(exc));
                }
            }

            // Also reached after a caught exception, so the form closes even when processing
            // failed.
            Close();
        }

        /// <summary>
        /// Application.DoEvents lets pending window messages run before the form is minimized and
        /// hidden.
        /// </summary>
        private void HideApp()
        {
            #region Hide the dialog screen
            // When only hiding is used we are left with a blank Mastercam screen 
            // sometimes if we click fast enough we end up with a light blue 
            // screen and it might not even be the same size as the Mastercam app 
            Application.DoEvents();
            // Minimizing comes before Hide.
            WindowState = FormWindowState.Minimized;
            Hide();
            #endregion
        }

        /// <summary>
        /// An empty result is treated as a cancel. The folder is not checked for existence here;
        /// ValidateView checks it with Directory.Exists before processing.
        /// </summary>
        private void OnOutputFolderSelect(object sender, EventArgs e)
        {
            var path = ATPManager.Instance.SelectOutputFolder(this, definition);
            if (!string.IsNullOrEmpty(path))
            {
                txtOutputFolder.SetFilePathTextEx(path);
                definition.MySettings.OutputFolder = path;
            }
        }

        /// <summary>
        /// Any non-empty path is taken without a file check here. ValidateView checks the file
        /// later.
        /// </summary>
        private void OnStrategySelect(object sender, EventArgs e)
        {
            var path = ATPManager.Instance.SelectStrategy(this);
            if (!string.IsNullOrEmpty(path))
            {
                txtActiveStrategy.SetFilePathTextEx(path);
                definition.MySettings.StrategyPath = path;
            }
        }

        /// <summary>
        /// Saves the current paths without running ValidateView, so missing files can be saved.
        /// </summary>
        private void OnApplyChanges(object sender, EventArgs e)
        {
            Commit();
        }

        /// <summary>
        /// Fills the path boxes from the settings, lists the XML configurations and selects
        /// "Mastercam", then sets tooltips, attaches the handlers and sets the localized texts.
        /// formIsLoading is set first so the combo change made here does not prompt.
        /// </summary>
        private void OnViewLoad(object sender, EventArgs e)
        {
            formIsLoading = true;
            
            // Need to update the path in the gui with the file path text extended which forces the text to change for
            // the path location if the file location is different then the current saved setting.  Note this should use
            // the last saved setting in ATP and not the last saved setting in the job when this was done.
            txtActiveStrategy.SetFilePathTextEx(definition.MySettings.StrategyPath);
            // Uses the same file-path helper as the strategy box. This box also has TextChanged
            // wired, so OnOutputFolderTextChanged can run during load.
            txtOutputFolder.SetFilePathTextEx(definition.MySettings.OutputFolder);
            txtMachineDef.SetFilePathTextEx(definition.MySettings.MachineDefinition);

            // Each XML file in the shared definitions folder becomes one combo item, named by its
            // file name without extension, in the order GetFiles returns them.
            var configurationFiles = Directory.GetFiles(MastercamSettings.SharedDefinitionsFolder, "*.xml");
            var mastercamDefinitionFoundInList = false;

            foreach (var config in configurationFiles.Select(Path.GetFileNameWithoutExtension))
            {
                cboActiveConfig.Items.Add(config);

                if (!mastercamDefinitionFoundInList)
                {
                    // Once a match is found the flag stays true, so later files do not reset it.
                    mastercamDefinitionFoundInList = string.Equals(config, "Mastercam", StringComparison.CurrentCultureIgnoreCase);
                }
            }

            if (mastercamDefinitionFoundInList)
            {
                // Setting Text on a DropDownList combo selects the matching item, which raises
                // SelectedIndexChanged while formIsLoading is still true.
                cboActiveConfig.Text = "Mastercam";
            }
            else
            {
                DialogManager.Error(ResourceStrings.ApplicationStrings.DefinitionFileMissing, ResourceStrings.ApplicationStrings.ApplicationTitle);
                // Returning here skips all the setup below, so no menu, toolbar or text-box
                // handlers are attached. It also leaves formIsLoading true, so the next selection
                // change is swallowed.
                return;
            }

            // Initial baseline for the configuration combo.
            activeConfigurationSelection = cboActiveConfig.Text;

            #region Set the tooltips
            // A single ToolTip instance carries the tips for all seven buttons.
            var tip = new ToolTip();
            tip.SetToolTip(cmdClose, ResourceStrings.ApplicationStrings.CloseMenuItem);
            tip.SetToolTip(cmdHelp, ResourceStrings.ApplicationStrings.HelpMenuItem);
            tip.SetToolTip(cmdOK, ResourceStrings.ApplicationStrings.OK);
            tip.SetToolTip(cmdMachineDef, ResourceStrings.ApplicationStrings.SelectMachineDefinition);
            tip.SetToolTip(cmdOutputFolder, ResourceStrings.ApplicationStrings.OutputFolder);
            tip.SetToolTip(cmdSelectStrategy, ResourceStrings.ApplicationStrings.Strategy);
            tip.SetToolTip(cmdUpdateXML, ResourceStrings.ApplicationStrings.Apply);
            #endregion
            
            #region Adding all the events on the toolstrip and menu items
            // Every handler attached from here onward is detached in OnClose. cmdClose also has
            // OnClose wired by the designer, so clicking it runs both handlers, and cmdHelp gets
            // its only Click handler here.
            mnuAboutMastercamAtp.Click += OnShowAbout;

            mnuAddMaterial.Click += OnAddMaterial;
            btnAddMaterial.Click += OnAddMaterial;

            mnuClearCutlist.Click += OnClearCutlist;
            btnClearCutlist.Click += OnClearCutlist;

            mnuExit.Click += OnCloseMe;
            cmdClose.Click += OnCloseMe;

            mnuJobInformation.Click += SetJobInformation;
            btnJobInformation.Click += SetJobInformation;

            mnuLabelsReports.Click += OnSetLabelsReports;
            btnLabelsReports.Click += OnSetLabelsReports;

            mnuMastercamAtpHelp.Click += OnShowHelp;
            cmdHelp.Click += OnShowHelp;

            mnuNesting.Click += OnSetNestingOptions;
            btnNesting.Click += OnSetNestingOptions;

            mnuNewStrategy.Click += OnAddStrategy;
            btnNewStrategy.Click += OnAddStrategy;

            mnuEditStrategy.Click += OnEditStrategy;
            btnEditStrategy.Click += OnEditStrategy;

            mnuOptions.Click += OnSetOptions;
            btnOptions.Click += OnSetOptions;

            mnuOpenCutlist.Click += OnOpenCutlist;
            btnOpenCutlist.Click += OnOpenCutlist;

            mnuSaveCutlist.Click += OnSaveCutlist;
            btnSaveCutlist.Click += OnSaveCutlist;
            #endregion

            #region Set a bunch of text boxes to read only so the user can't type something in
            // Both KeyDown and KeyPress are swallowed on the three path boxes. Their text changes
            // through the select buttons and SetFilePathTextEx, not through typing.
            txtActiveStrategy.KeyDown += OnTextBoxKeyDown;
            txtActiveStrategy.KeyPress += OnTextBoxKeyPress;
            txtMachineDef.KeyDown += OnTextBoxKeyDown;
            txtMachineDef.KeyPress += OnTextBoxKeyPress;
            txtOutputFolder.KeyDown += OnTextBoxKeyDown;
            txtOutputFolder.KeyPress += OnTextBoxKeyPress;
            #endregion

            #region Set the text of the menu items and the buttons
            // These texts from the string resources replace whatever the form resources applied to
            // the buttons.
            btnOptions.Text = ResourceStrings.ApplicationStrings.CurrentOptions;
            btnNesting.Text = ResourceStrings.ApplicationStrings.NestingMenuItem;
            btnNewStrategy.Text = ResourceStrings.ApplicationStrings.NewStrategy;
            btnEditStrategy.Text = ResourceStrings.ApplicationStrings.EditStrategy;
            btnLabelsReports.Text = ResourceStrings.ApplicationStrings.LabelsAndReportsMenuItem;
            btnClearCutlist.Text = ResourceStrings.ApplicationStrings.ClearCutlistMenuItem;
            btnAddMaterial.Text = ResourceStrings.ApplicationStrings.AddMaterial;
            btnOpenCutlist.Text = ResourceStrings.ApplicationStrings.OpenCutlist;
            btnSaveCutlist.Text = ResourceStrings.ApplicationStrings.SaveCutlistMenuItem;
            btnJobInformation.Text = ResourceStrings.ApplicationStrings.JobInformationMenuItem;

            mnuAboutMastercamAtp.Text = ResourceStrings.ApplicationStrings.AboutMastercamATPMenuItem;
            mnuClearCutlist.Text = ResourceStrings.ApplicationStrings.ClearCutlistMenuItem;
            mnuEditStrategy.Text = ResourceStrings.ApplicationStrings.EditStrategy;
            mnuExit.Text = ResourceStrings.ApplicationStrings.ExitMenuItem;
            mnuFileMain.Text = ResourceStrings.ApplicationStrings.FileMenuItem;
            mnuHelpMain.Text = ResourceStrings.ApplicationStrings.HelpMenuItem;
            mnuLabelsReports.Text = ResourceStrings.ApplicationStrings.LabelsAndReportsMenuItem;
            mnuMastercamAtpHelp.Text = ResourceStrings.ApplicationStrings.MastercamATPHelpMenuItem;
            mnuNesting.Text = ResourceStrings.ApplicationStrings.NestingMenuItem;
            mnuNewStrategy.Text = ResourceStrings.ApplicationStrings.NewStrategy;
            mnuOptions.Text = ResourceStrings.ApplicationStrings.CurrentOptions;
            mnuJobInformation.Text = ResourceStrings.ApplicationStrings.JobInformationMenuItem;
            mnuAddMaterial.Text = ResourceStrings.ApplicationStrings.AddMaterial;
            mnuOpenCutlist.Text = ResourceStrings.ApplicationStrings.OpenCutlist;
            mnuSaveCutlist.Text = ResourceStrings.ApplicationStrings.SaveCutlistMenuItem;
            mnuSetupMain.Text = ResourceStrings.ApplicationStrings.Setup;
            #endregion

            // Needed to correct the "Stippling" issue with selecting some text boxes
            ExtensionMethods.FixFlatStyleEx(this);

            // Force the mastercam report to be remade because either everything has been cleared or this was triggered at 
            // the start up of the program.  Have to remake the report because the user can select between the recutting report
            CutlistManager.Instance.Reset();

            // Cleared here even if no selection-change event fired, so the user's next change gets
            // the prompt.
            formIsLoading = false;
        }

        /// <summary>
        /// AcceptChanges makes the deletions permanent in the DataSet, so the removed rows no
        /// longer remain as Deleted rows in the set. The DataSet is then bound to the grid again.
        /// Failures are logged only.
        /// </summary>
        private void OnFilesListAfterRowsDeleted(object sender, EventArgs e)
        {
            try
            {
                var ds = grdFilesList.DataSource as DataSet;
                if (ds != null)
                {
                    ds.AcceptChanges();
                    grdFilesList.DataSource = ds;
                }
            }
            catch (Exception exc)
            {
                UtilityService.Instance.LogMessage(exc);
            }
        }

        /// <summary>
        /// A cell rejected in BeforeCellUpdate cannot be left. Leaving is cancelled, the bad cell
        /// is made active and put back into edit mode, and the field is cleared so this happens
        /// once per rejection.
        /// </summary>
        private void OnFilesListBeforeCellDeactivate(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (c_cellBadCell == null) { return; }
            e.Cancel = true;
            grdFilesList.ActiveCell = c_cellBadCell;
            grdFilesList.PerformAction(UltraGridAction.EnterEditMode, false, false);
            c_cellBadCell = null;
        }

        /// <summary>
        /// Chooses a check by column key for both bands: Material, Width and Length are keys in
        /// both bands, while Qty, Angle, Face and Priority are part-band keys. A failed check
        /// records the cell and cancels the update, so the old value stays. A passed check marks
        /// the cell red and bold.
        /// </summary>
        private void OnFilesListBeforeCellUpdate(object sender, BeforeCellUpdateEventArgs e)
        {
            switch (e.Cell.Column.Key)
            {
                case "Material":
                    if (ValidationManager.IsNullOrEmpty(e.NewValue.ToString()))
                    {
                        c_cellBadCell = e.Cell;
                        e.Cancel = true;
                    }
                    else
                    {
                        ShowUpdated(e.Cell, Color.Red, DefaultableBoolean.True);
                    }
                    break;
                // Priority is checked with the full event args, not just the new text.
                case "Priority":
                    if (!ValidationManager.IsValidPriority(e))
                    {
                        c_cellBadCell = e.Cell;
                        e.Cancel = true;
                    }
                    else
                    {
                        ShowUpdated(e.Cell, Color.Red, DefaultableBoolean.True);
                    }
                    break;
                case "Width":
                case "Length":
                    if (!ValidationManager.IsNumeric(e.NewValue.ToString()))
                    {
                        c_cellBadCell = e.Cell;
                        e.Cancel = true;
                    }
                    else
                    {
                        ShowUpdated(e.Cell, Color.Red, DefaultableBoolean.True);
                    }
                    break;
                // Speed and Feed in the material band and Qty in the part band all share the same
                // quantity-one rule.
                case "Speed":
                case "Qty":
                case "Feed":
                    if (!ValidationManager.IsValidQuantityOne(e))
                    {
                        c_cellBadCell = e.Cell;
                        e.Cancel = true;
                    }
                    else
                    {
                        ShowUpdated(e.Cell, Color.Red, DefaultableBoolean.True);
                    }
                    break;
                // Quantity uses a separate rule from the quantity-one rule above.
                case "Quantity":
                    if (!ValidationManager.IsValidQuantity(e))
                    {
                        c_cellBadCell = e.Cell;
                        e.Cancel = true;
                    }
                    else
                    {
                        ShowUpdated(e.Cell, Color.Red, DefaultableBoolean.True);
                    }
                    break;
                case "Angle":
                    if (!ValidationManager.IsAngle(e))
                    {
                        c_cellBadCell = e.Cell;
                        e.Cancel = true;
                    }
                    else
                    {
                        ShowUpdated(e.Cell, Color.Red, DefaultableBoolean.True);
                    }
                    break;
                case "Face":
                    if (!ValidationManager.IsValidFace(e))
                    {
                        c_cellBadCell = e.Cell;
                        e.Cancel = true;
                    }
                    else
                    {
                        ShowUpdated(e.Cell, Color.Red, DefaultableBoolean.True);
                    }
                    break;
                // Columns without a rule are neither cancelled nor recorded.
                default:
                    break;
            }
        }

        /// <summary>
        /// Handles the edit button in the Files column. The user's chosen files are added as parts
        /// under the material named in the active row. The dialog allows several files at once and
        /// remembers the folder they came from.
        /// </summary>
        private void OnFilesListClickCellButton(object sender, CellEventArgs e)
        {
            // The Files column exists only in band 0, so the active row is a material row and its
            // index selects it from the top-level Rows.
            var activeRow = grdFilesList.ActiveCell.Row.Index;
            var materialName = grdFilesList.Rows[activeRow].Cells["Material"].Value.ToString();

            using (var o = new OpenFileDialog())
            {
                o.Title = ResourceStrings.ApplicationStrings.ChooseFolderForFileScanPrompt;
                // An educational simulation defaults to emcam, and anything else defaults to mcam.
                o.DefaultExt = ValidationManager.IsEducationalSim() ? "emcam" : "mcam";
                // The filter has two entries: index 1 for Mastercam files and index 2 for AutoCAD
                // files. Placeholders {0} and {1} take the localized names.
                const string f = @"{0} (*.emcam;*.mcam;*.mcx-9;*.mcx-8;*.mcx-7;*.mcx-6)|*.emcam;*.mcam;*.mcx-9;*.mcx-8;*.mcx-7;*.mcx-6|{1} (*.dxf;*.dwg)|*.dxf;*.dwg";
                o.Filter = string.Format(f, ResourceStrings.ApplicationStrings.MastercamFiles, ResourceStrings.ApplicationStrings.AutoCADFiles);
                o.Multiselect = true;
                // FilterIndex is 1-based, so 2 opens the dialog on the AutoCAD filter when the
                // search mask is dxf or dwg.
                if ((definition.MySettings.SearchMask == "dxf") || (definition.MySettings.SearchMask == "dwg")) { o.FilterIndex = 2; }

                var lastActiveDirectory = definition.MySettings.LastSelectedActiveDirectory;

                // The initial directory is set only when the remembered folder still exists.
                // Otherwise the dialog uses its own default.
                if (Directory.Exists(lastActiveDirectory))
                {
                    o.InitialDirectory = lastActiveDirectory;
                }

                if (o.ShowDialog(this) != DialogResult.OK) { return; }
                if (!o.FileNames.Any()) { return; }

                // The folder is taken from the first selected file. Files chosen in one dialog
                // share a folder.
                var folder = Path.GetDirectoryName(o.FileName);
                definition.MySettings.LastSelectedActiveDirectory = folder;

                var files = o.FileNames;

                if (!files.Any())
                {
                    MessageBox.Show(this, ResourceStrings.ApplicationStrings.NoMatchingFilesFoundMessage + " " + folder);
                    return;
                }

                // The DataSet already bound to the grid is updated in place, with the rotation
                // setting passed through for the new parts.
                DataTableManager.Instance.AddPartsToPartsTables((DataSet)grdFilesList.DataSource, materialName, files, 
                    definition.MySettings.AllowRotationMastercamOnly);
            }
        }

        /// <summary>
        /// Runs when the grid binds its data. It needs the named columns in bands 0 and 1, because
        /// every column here is looked up by key. It sets the Grain drop-down, the Files button
        /// column, the localized headers and the hidden columns.
        /// </summary>
        private void OnDataGridInitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            grdFilesList.DisplayLayout.RowConnectorStyle = RowConnectorStyle.Dashed;
            e.Layout.Override.HeaderClickAction = HeaderClickAction.Select;
            // DropDownValidate limits Grain values to the drop-down list bound to cboMaterialGrain
            // just below.
            e.Layout.Bands[0].Columns["Grain"].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownValidate;
            e.Layout.Bands[0].Columns["Grain"].ValueList = cboMaterialGrain;
            e.Layout.Bands[0].Columns["Grain"].CalculateAutoResizeWidth(PerformAutoSizeType.VisibleRows, true);
            e.Layout.Bands[0].Columns["Grain"].ButtonDisplayStyle = ButtonDisplayStyle.OnCellActivate;

            // ValueMember and DisplayMember are both "Grain", so the stored value is the same text
            // the user sees.
            cboMaterialGrain.DataSource = DataTableManager.Instance.MakeMaterialGrainSelectionTable();
            cboMaterialGrain.ValueMember = "Grain";
            cboMaterialGrain.DisplayMember = "Grain";
            cboMaterialGrain.DisplayLayout.Override.CellAppearance.BackColor = Color.LightYellow;

            e.Layout.Bands[0].Columns["Files"].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.EditButton;
            e.Layout.Bands[0].Columns["Files"].ButtonDisplayStyle = ButtonDisplayStyle.OnCellActivate;
            e.Layout.Bands[0].Columns["Files"].CellButtonAppearance.Image = Properties.Resources.Open;
            e.Layout.Bands[0].Columns["Files"].CellButtonAppearance.ImageHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["Files"].CellButtonAppearance.ImageVAlign = VAlign.Middle;
            // Fixed at 40 pixels and excluded from auto-sizing, so the column holds only the
            // centred Open icon.
            e.Layout.Bands[0].Columns["Files"].Width = 40;
            e.Layout.Bands[0].Columns["Files"].LockedWidth = true;
            e.Layout.Bands[0].Columns["Files"].AutoSizeMode = ColumnAutoSizeMode.None;

            #region Setup all of the grid's headers
            e.Layout.Bands[0].Columns["Material"].Header.Caption = ResourceStrings.ApplicationStrings.Material;
            e.Layout.Bands[0].Columns["Conventional Cutting Direction"].Header.Caption = ResourceStrings.ApplicationStrings.MaterialConventionalCuttingDirectionGridHeader;
            e.Layout.Bands[0].Columns["Width"].Header.Caption = ResourceStrings.ApplicationStrings.Width;
            e.Layout.Bands[0].Columns["Length"].Header.Caption = ResourceStrings.ApplicationStrings.Length;
            e.Layout.Bands[0].Columns["Quantity"].Header.Caption = ResourceStrings.ApplicationStrings.Quantity;
            e.Layout.Bands[0].Columns["Grain"].Header.Caption = ResourceStrings.ApplicationStrings.Grain;
            e.Layout.Bands[0].Columns["Speed"].Header.Caption = ResourceStrings.ApplicationStrings.SpeedOverride;
            e.Layout.Bands[0].Columns["Feed"].Header.Caption = ResourceStrings.ApplicationStrings.FeedOverride;
            e.Layout.Bands[0].Columns["Files"].Header.Caption = ResourceStrings.ApplicationStrings.FileMenuItem;
            // Id and object columns stay in the data for the managers but are hidden from the
            // user.
            e.Layout.Bands[0].Columns["MaterialId"].Hidden = true;
            e.Layout.Bands[0].Columns["TheMaterialObject"].Hidden = true;

            // Band 1 holds the part rows listed under each material.
            e.Layout.Bands[1].Columns["FileName"].Header.Caption = ResourceStrings.ApplicationStrings.Filename;
            e.Layout.Bands[1].Columns["Qty"].Header.Caption = ResourceStrings.ApplicationStrings.PartQuantityGridHeader;
            e.Layout.Bands[1].Columns["Rotate"].Header.Caption = ResourceStrings.ApplicationStrings.PartRotateGridHeader;
            e.Layout.Bands[1].Columns["Angle"].Header.Caption = ResourceStrings.ApplicationStrings.Angle;
            e.Layout.Bands[1].Columns["Face"].Header.Caption = ResourceStrings.ApplicationStrings.PartFaceGridHeader;
            e.Layout.Bands[1].Columns["Priority"].Header.Caption = ResourceStrings.ApplicationStrings.Priority;
            e.Layout.Bands[1].Columns["Include"].Header.Caption = ResourceStrings.ApplicationStrings.PartIncludeGridHeader;
            e.Layout.Bands[1].Columns["PartId"].Hidden = true;
            e.Layout.Bands[1].Columns["MaterialId"].Hidden = true;
            e.Layout.Bands[1].Columns["PartObject"].Hidden = true;
            e.Layout.Bands[1].Columns["PathToFile"].Hidden = true;

            // Hiding certain columns
            e.Layout.Bands[1].Columns["Description"].Hidden = true;
            // These part columns are kept in the data and hidden from view.
            e.Layout.Bands[1].Columns["Unit#"].Hidden = true;
            e.Layout.Bands[1].Columns["Length"].Hidden = true;
            e.Layout.Bands[1].Columns["Width"].Hidden = true;
            e.Layout.Bands[1].Columns["Thickness"].Hidden = true;
            e.Layout.Bands[1].Columns["FaceDependent"].Hidden = true;
            e.Layout.Bands[1].Columns["Mirror"].Hidden = true;
            e.Layout.Bands[1].Columns["Face"].Hidden = true;
            e.Layout.Bands[1].Columns["Material"].Hidden = true;
            e.Layout.Bands[1].Columns["Custom1"].Hidden = true;
            e.Layout.Bands[1].Columns["Custom2"].Hidden = true;
            e.Layout.Bands[1].Columns["Custom3"].Hidden = true;
            e.Layout.Bands[1].Columns["Custom4"].Hidden = true;
            e.Layout.Bands[1].Columns["Custom5"].Hidden = true;
            e.Layout.Bands[1].Columns["Custom6"].Hidden = true;
            e.Layout.Bands[1].Columns["Custom7"].Hidden = true;
            e.Layout.Bands[1].Columns["Custom8"].Hidden = true;
            e.Layout.Bands[1].Columns["Custom9"].Hidden = true;
            e.Layout.Bands[1].Columns["Custom10"].Hidden = true;

            // Fix Autoscale bugs
            e.Layout.Bands[1].Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            #endregion
        }

        /// <summary>
        /// Every row is expanded when it is initialized, so part rows are visible as soon as they
        /// are added.
        /// </summary>
        private void OnFilesListInitializeRow(object sender, InitializeRowEventArgs e)
        {
            e.Row.ExpandAll();
        }

        /// <summary>
        /// Same recovery as BeforeCellDeactivate, triggered when a key is released after a rejected
        /// edit. The key is marked handled.
        /// </summary>
        private void OnFilesListKeyUp(object sender, KeyEventArgs e)
        {
            if (c_cellBadCell == null) { return; }
            e.Handled = true;
            grdFilesList.ActiveCell = c_cellBadCell;
            grdFilesList.PerformAction(UltraGridAction.EnterEditMode, false, false);
            c_cellBadCell = null;
        }

        /// <summary>
        /// Same recovery as BeforeCellDeactivate, triggered when the mouse is released after a
        /// rejected edit.
        /// </summary>
        private void OnFilesListMouseUp(object sender, MouseEventArgs e)
        {
            if (c_cellBadCell == null) { return; }
            grdFilesList.ActiveCell = c_cellBadCell;
            grdFilesList.PerformAction(UltraGridAction.EnterEditMode, false, false);
            c_cellBadCell = null;
        }

        /// <summary>
        /// The first call, and any call after the cutlist is cleared, builds and binds a new
        /// DataSet from the definition. Later calls add one material row to the DataSet already
        /// bound.
        /// </summary>
        private void OnAddMaterial(object sender, EventArgs e)
        {
            var ds = grdFilesList.DataSource as DataSet;

            // If grid data source is null then a new grid with a new datasource is created
            if (ds == null)
            {
                // BeginUpdate and EndUpdate suspend grid painting while the data is bound and the
                // layout is set.
                grdFilesList.BeginUpdate();
                grdFilesList.DataSource = DataTableManager.Instance.DataSource(definition);
                
                // Clear the text which will show the file path of the jobs problems file
                grdFilesList.Text = string.Empty;
                grdFilesList.SupportThemes = true;
                // The sort indicator is set by column position, so it follows whichever column is
                // third in band 1.
                grdFilesList.DisplayLayout.Bands[1].Columns[2].SortIndicator = SortIndicator.Descending;
                grdFilesList.Rows.ExpandAll(true);
                grdFilesList.EndUpdate();
            }
            else
            {
                // Otherwise we just add a new material to the datasource
                DataTableManager.Instance.AddNewMaterialToMaterialTable(ds, definition);
            }
        }

        /// <summary>
        /// Shows the dialog modally. The form keeps the dialog's definition whatever the user
        /// clicked to close it.
        /// </summary>
        private void SetJobInformation(object sender, EventArgs e)
        {
            using (var f = new JobInfoView(definition))
            {
                f.ShowDialog(this);
                definition = f.Definition;
            }
        }

        /// <summary>
        /// The form's definition is replaced by whatever the nesting options call returns.
        /// </summary>
        private void OnSetNestingOptions(object sender, EventArgs e)
        {
            definition = UtilityService.Instance.UpdateNestingOptions(this, definition);
        }

        /// <summary>
        /// Only the text box is updated. Commit saves the new strategy path later from that box.
        /// </summary>
        private void OnAddStrategy(object sender, EventArgs e)
        {
            var path = ATPManager.Instance.AddStrategy(this, definition);
            if (!string.IsNullOrEmpty(path) && File.Exists(path))
            {
                txtActiveStrategy.SetFilePathTextEx(path);
            }
        }

        /// <summary>
        /// Asks for confirmation only when data is bound. A No answer keeps everything. Otherwise
        /// the grid is unbound, so the next Add Material builds a fresh DataSet.
        /// </summary>
        private void OnClearCutlist(object sender, EventArgs e)
        {
            if (grdFilesList.DataSource != null)
            {
                var result = MessageBox.Show(this, ResourceStrings.ApplicationStrings.ClearGridPrompt, 
                    ResourceStrings.ApplicationStrings.ApplicationTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                if (result == DialogResult.No) { return; }
            }

            // Clear the datasource
            grdFilesList.DataSource = null;

            #region Force the mastercam report to be remade because either everything has been cleared or this was triggered at 
            // the start up of the program.  Have to remake the report because the user can select between the recutting report
            CutlistManager.Instance.Reset();
            #endregion
        }

        /// <summary>
        /// The current path is checked before the editor opens. When the check fails, its error
        /// string is shown and nothing else changes. An edited path is applied to the box only if
        /// that file exists.
        /// </summary>
        private void OnEditStrategy(object sender, EventArgs e)
        {
            var strategyPath = txtActiveStrategy.GetFilePathValueEx();
            string errorString;

            if (ATPManager.Instance.ValidateStrategyPaths(strategyPath, out errorString))
            {
                strategyPath = ATPManager.Instance.EditStrategy(this, strategyPath, definition);

                if (!string.IsNullOrEmpty(strategyPath) && File.Exists(strategyPath))
                {
                    txtActiveStrategy.SetFilePathTextEx(strategyPath);
                }
            }
            else
            {
                UtilityService.Instance.DisplayMessage(errorString);
            }
        }

        /// <summary>
        /// Launches the report viewer without passing the definition.
        /// </summary>
        private void OnSetLabelsReports(object sender, EventArgs e)
        {
            ReportManager.LaunchReportViewer();
        }

        /// <summary>
        /// Picks a cutlist file, resets the cutlist manager, points the in-memory Cutlist setting
        /// at the file and parses it. The grid is rebound only on a successful parse, so a failed
        /// parse keeps the old grid but leaves the new path in the settings.
        /// </summary>
        private void OnOpenCutlist(object sender, EventArgs e)
        {
            try
            {
                var path = ATPManager.Instance.SelectCutlist(this);
                // A cancelled pick or a missing file returns with nothing changed.
                if (string.IsNullOrEmpty(path) || !File.Exists(path)) { return; }

                try
                {
                    // Reset the Cutlist object with this path and parse the csv file to grab material and jobs
                    CutlistManager.Instance.Reset();
                    definition.MySettings.Cutlist = path;
                    if (!CutlistManager.Instance.ParseCutlist(definition)) { return; }

                    // Populate the datagrid with the parsed csv information
                    grdFilesList.BeginUpdate();
                    grdFilesList.DataSource = DataTableManager.Instance.CustomDataSource(definition);
                    grdFilesList.EndUpdate();
                }
                catch (Exception exc) //BUG: 1522 sometimes when loading a full puzzle cutlist the foreach loop will cause an exception but will not causes
                {                     //errors as far as the foreach loop where concerned so they are handled here.
                    // Parse or bind errors show the exception dialog unless automated testing is
                    // on. Errors from the file picker fall through to the outer catch.
                    if (!ATFService.Instance.AutomatedTestingEnabled)
                    {
                        DialogManager.Exception(UtilityService.Instance.GetMastercamException(exc));
                    }
                }
            }
            catch (Exception exc)
            {
                UtilityService.Instance.LogAndDisplayMessage(exc.Message, MessageSeverityType.Error, Mastercam.App.Types.MCamReturn.ErrorOccured);
            }
        }

        /// <summary>
        /// Writes the grid to a file the user picks, either .txt or .csv, through the file-name
        /// overload of CreateMastercamCutlist. That overload returns success as a bool, and the
        /// result decides which message is shown.
        /// </summary>
        private void OnSaveCutlist(object sender, EventArgs e)
        {
            using (var s = new SaveFileDialog())
            {
                // The dialog asks before replacing an existing file.
                s.OverwritePrompt = true;
                s.DefaultExt = "txt";
                s.Title = ResourceStrings.ApplicationStrings.ApplicationTitle;
                s.Filter = $@"{ResourceStrings.ApplicationStrings.Cutlist} (*.txt)|*.txt|{ResourceStrings.ApplicationStrings.ExcelFleFilterHeader} (*.csv)|*.csv";
                
                if (s.ShowDialog(this) != DialogResult.OK) { return; }
                if (CutlistManager.Instance.CreateMastercamCutlist(grdFilesList, s.FileName))
                {
                    // Write out the cutlist file to the file location chosen by the user
                    DialogManager.OK(ResourceStrings.ApplicationStrings.MastercamCutlistSaved, ResourceStrings.ApplicationStrings.ApplicationTitle);
                }
                else
                {
                    DialogManager.Error(ResourceStrings.ApplicationStrings.MastercamCutlistSaveFailed, ResourceStrings.ApplicationStrings.ApplicationTitle);
                }
            }
        }

        /// <summary>
        /// The form's definition is replaced by whatever the options call returns.
        /// </summary>
        private void OnSetOptions(object sender, EventArgs e)
        {
            definition = UtilityService.Instance.UpdateOptions(this, definition);
        }

        /// <summary>
        /// Opens a help topic by a relative path.
        /// </summary>
        private void OnShowHelp(object sender, EventArgs e)
        {
            HelpBrowser.Show(@"Machine\Mastercam_ATP_Mastercam_Configuration.htm");
        }

        /// <summary>
        /// Resets the cutlist manager before closing. It is attached to mnuExit and cmdClose during
        /// load.
        /// </summary>
        private void OnCloseMe(object sender, EventArgs e)
        {
            CutlistManager.Instance.Reset();
            Close();
        }

        private void OnShowAbout(object sender, EventArgs e)
        {
            using (var f = new frmAbout())
            {
                f.ShowDialog(this);
            }
        }

        /// <summary>
        /// Swallows every character typed into the path boxes.
        /// </summary>
        private void OnTextBoxKeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Marks every key-down on the path boxes as handled.
        /// </summary>
        private void OnTextBoxKeyDown(object sender, KeyEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Wired by the designer, so it runs on every text change, including changes made during
        /// load. The text read after SetFilePathTextEx becomes LastSelectedOutputDirectory, while
        /// OutputFolder itself is written by Commit.
        /// </summary>
        private void OnOutputFolderTextChanged(object sender, EventArgs e)
        {
            txtOutputFolder.SetFilePathTextEx(txtOutputFolder.Text);
            definition.MySettings.LastSelectedOutputDirectory = txtOutputFolder.Text;
        }

        /// <summary>
        /// Wired by the designer to cmdClose. cmdClose is also the form's CancelButton, so pressing
        /// Esc runs this handler too. It detaches the handlers attached in OnViewLoad and then
        /// closes the form.
        /// </summary>
        private void OnClose(object sender, EventArgs e)
        {
            #region Removing all the events on the toolstrip and menu items
            mnuAboutMastercamAtp.Click -= OnShowAbout;

            mnuAddMaterial.Click -= OnAddMaterial;
            btnAddMaterial.Click -= OnAddMaterial;

            mnuClearCutlist.Click -= OnClearCutlist;
            btnClearCutlist.Click -= OnClearCutlist;

            mnuExit.Click -= OnCloseMe;
            cmdClose.Click -= OnCloseMe;

            mnuJobInformation.Click -= SetJobInformation;
            btnJobInformation.Click -= SetJobInformation;

            mnuLabelsReports.Click -= OnSetLabelsReports;
            btnLabelsReports.Click -= OnSetLabelsReports;

            mnuMastercamAtpHelp.Click -= OnShowHelp;
            cmdHelp.Click -= OnShowHelp;

            mnuNesting.Click -= OnSetNestingOptions;
            btnNesting.Click -= OnSetNestingOptions;

            mnuNewStrategy.Click -= OnAddStrategy;
            btnNewStrategy.Click -= OnAddStrategy;

            mnuEditStrategy.Click -= OnEditStrategy;
            btnEditStrategy.Click -= OnEditStrategy;

            mnuOptions.Click -= OnSetOptions;
            btnOptions.Click -= OnSetOptions;

            mnuOpenCutlist.Click -= OnOpenCutlist;
            btnOpenCutlist.Click -= OnOpenCutlist;

            mnuSaveCutlist.Click -= OnSaveCutlist;
            btnSaveCutlist.Click -= OnSaveCutlist;
            #endregion

            // The read-only key handlers from load are removed as well.
            txtActiveStrategy.KeyDown -= OnTextBoxKeyDown;
            txtActiveStrategy.KeyPress -= OnTextBoxKeyPress;
            txtMachineDef.KeyDown -= OnTextBoxKeyDown;
            txtMachineDef.KeyPress -= OnTextBoxKeyPress;
            txtOutputFolder.KeyDown -= OnTextBoxKeyDown;
            txtOutputFolder.KeyPress -= OnTextBoxKeyPress;

            // Closes without resetting the cutlist manager. The OnCloseMe handler that is also on
            // cmdClose does the reset.
            Close();
        }
    }
}
