/*
 * Main window for loading a cutlist into a two-band grid (materials over parts), choosing the
 * settings needed to process it, and running the processing. The constructor stores the
 * Definition. OnViewLoad copies its MySettings paths into the text boxes, lists the XML
 * definitions for the configuration combo, and attaches the menu and toolbar handlers, which
 * OnCloseMe later removes. OnCutlistSelect parses a file through CutlistManager and binds the
 * DataTableManager data set, which fires OnDataGridInitializeLayout. OnProcessCutlist runs
 * ValidateView, hides the form, saves the settings through Commit and hands the grid to
 * ATPManager.Process. The definition and c_cellBadCell fields are shared state: c_cellBadCell
 * passes a rejected edit from BeforeCellUpdate to the deactivate, key-up and mouse-up handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FENROVAN.Code;
using static FENROVAN.Code.Globals;
using Infragistics.Win;
using FENROVAN.Code.Managers;
using FENROVAN.Code.Help;
using System.Diagnostics;
using Mastercam.IO;
using Mastercam.IO.Types;
using Mastercam.App.Types;

namespace FENROVAN.UI
{
    /// <summary>
    /// Holds the cutlist grid and the current-settings panel. The form keeps its own Definition
    /// reference and replaces it whenever the options dialogs or a configuration change return
    /// another one, so later reads always use the latest object.
    /// </summary>
    public class MainView : Form
    {
        #region Data Members
        /// <summary>
        /// Configuration name given to the constructor. It is replaced by the combo text when the
        /// user switches configurations, and that name is then committed to
        /// MasterDefinitionManager.
        /// </summary>
        string cutlistType;
        /// <summary>
        /// True while OnViewLoad fills the form. It lets OnActiveConfigurationSelectionChanged
        /// absorb the selection change that loading raises without prompting the user. It is
        /// cleared by that handler or by the finally block in OnViewLoad, whichever runs first.
        /// </summary>
        bool formIsLoading;
        /// <summary>
        /// Settings object whose MySettings paths feed the text boxes. Commit writes the text-box
        /// values back into it and saves it to the master definition's FullPath.
        /// </summary>
        Definition definition;
        /// <summary>
        /// Last configuration name the user accepted. It is written back into the combo when the
        /// user declines a change, so the previous selection reappears.
        /// </summary>
        string activeConfigurationSelection;
        /// <summary>
        /// Set when the user answers No to a configuration change. Restoring the old text raises
        /// SelectedIndexChanged once more, and this flag makes that second event pass silently and
        /// then resets itself.
        /// </summary>
        bool activeConfigurationChangeCancelled;
        /// <summary>
        /// Cell whose edit BeforeCellUpdate rejected. The next cell deactivation, key-up or
        /// mouse-up in the grid makes it the active cell again in edit mode and clears this field,
        /// so the user cannot move on without correcting it.
        /// </summary>
        Infragistics.Win.UltraWinGrid.UltraGridCell c_cellBadCell;
        #endregion Data Members

        #region Designer
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Drop-down bound in OnDataGridInitializeLayout to the grain selection table. It serves as
        /// the value list of the material band's Grain column.
        /// </summary>
        private Infragistics.Win.UltraWinGrid.UltraDropDown cboMaterialGrain;
        /// <summary>
        /// Bound to a DataSet with a material band (index 0) and a part band (index 1); the layout
        /// handler refers to both bands by index and to columns by key.
        /// </summary>
        private Infragistics.Win.UltraWinGrid.UltraGrid grdCutlist;
        private System.Windows.Forms.Button cmdClose;
        private System.Windows.Forms.Button cmdHelp;
        private System.Windows.Forms.Button cmdMachineDef;
        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.Button cmdOpenCutlist;
        private System.Windows.Forms.Button cmdOutputFolder;
        private System.Windows.Forms.Button cmdSelectStrategy;
        private System.Windows.Forms.Button cmdUpdateXML;
        private System.Windows.Forms.GroupBox fraCutlist;
        private System.Windows.Forms.Panel frmMain_Fill_Panel;
        private System.Windows.Forms.Label lblActiveConfig;
        private System.Windows.Forms.Label lblActiveStrategy;
        private System.Windows.Forms.Label lblCutlist;
        private System.Windows.Forms.Label lblMachineDefinition;
        private System.Windows.Forms.Label lblOutputFolder;
        private System.Windows.Forms.GroupBox raCurrSettings;
        private System.Windows.Forms.MenuStrip menuStripMain;
        private System.Windows.Forms.ToolStripMenuItem mnuFileMain;
        private System.Windows.Forms.ToolStripMenuItem mnuClearCutlist;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem mnuExit;
        private System.Windows.Forms.ToolStripMenuItem mnuSetupMain;
        private System.Windows.Forms.ToolStripMenuItem mnuNesting;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem mnuNewStrategy;
        private System.Windows.Forms.ToolStripMenuItem mnuEditStrategy;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem mnuLabelsReports;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem mnuOptions;
        private System.Windows.Forms.ToolStripMenuItem mnuHelpMain;
        private System.Windows.Forms.ToolStripMenuItem mnuMastercamAtpHelp;
        private System.Windows.Forms.ToolStripMenuItem mnuAboutMastercamAtp;
        private System.Windows.Forms.ToolStrip toolStripMain;
        private System.Windows.Forms.ToolStripButton btnOptions;
        private System.Windows.Forms.ToolStripButton btnNesting;
        private System.Windows.Forms.ToolStripButton btnNewStrategy;
        private System.Windows.Forms.ToolStripButton btnLabelsReports;
        private System.Windows.Forms.ToolStripButton btnClearCutlist;
        private System.Windows.Forms.ToolStripContainer toolStripContainerMain;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton btnEditStrategy;
        private System.Windows.Forms.ComboBox cboActiveConfig;
        private System.Windows.Forms.TextBox txtActiveStrategy;
        private System.Windows.Forms.TextBox txtMachineDef;
        private System.Windows.Forms.TextBox txtOutputFolder;
        private System.Windows.Forms.TextBox txtCutlist;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed.</param>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit Dispose(true), not on the
            // finalizer path, where other managed objects may already be gone.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base Form releases its child controls and window handle after the container is
            // handled.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainView));
            this.toolStripContainerMain = new System.Windows.Forms.ToolStripContainer();
            this.frmMain_Fill_Panel = new System.Windows.Forms.Panel();
            this.cmdUpdateXML = new System.Windows.Forms.Button();
            this.cmdOK = new System.Windows.Forms.Button();
            this.cmdClose = new System.Windows.Forms.Button();
            this.cmdHelp = new System.Windows.Forms.Button();
            this.lblActiveConfig = new System.Windows.Forms.Label();
            this.fraCutlist = new System.Windows.Forms.GroupBox();
            this.cboMaterialGrain = new Infragistics.Win.UltraWinGrid.UltraDropDown();
            this.grdCutlist = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.raCurrSettings = new System.Windows.Forms.GroupBox();
            this.txtActiveStrategy = new System.Windows.Forms.TextBox();
            this.txtMachineDef = new System.Windows.Forms.TextBox();
            this.txtOutputFolder = new System.Windows.Forms.TextBox();
            this.txtCutlist = new System.Windows.Forms.TextBox();
            this.lblCutlist = new System.Windows.Forms.Label();
            this.cmdOpenCutlist = new System.Windows.Forms.Button();
            this.cmdMachineDef = new System.Windows.Forms.Button();
            this.cmdOutputFolder = new System.Windows.Forms.Button();
            this.cmdSelectStrategy = new System.Windows.Forms.Button();
            this.lblMachineDefinition = new System.Windows.Forms.Label();
            this.lblOutputFolder = new System.Windows.Forms.Label();
            this.lblActiveStrategy = new System.Windows.Forms.Label();
            this.cboActiveConfig = new System.Windows.Forms.ComboBox();
            this.menuStripMain = new System.Windows.Forms.MenuStrip();
            this.mnuFileMain = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuClearCutlist = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuExit = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSetupMain = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuNesting = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuNewStrategy = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEditStrategy = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuLabelsReports = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuOptions = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuHelpMain = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuMastercamAtpHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAboutMastercamAtp = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMain = new System.Windows.Forms.ToolStrip();
            this.btnOptions = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.btnNesting = new System.Windows.Forms.ToolStripButton();
            this.btnNewStrategy = new System.Windows.Forms.ToolStripButton();
            this.btnEditStrategy = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.btnLabelsReports = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.btnClearCutlist = new System.Windows.Forms.ToolStripButton();
            this.toolStripContainerMain.ContentPanel.SuspendLayout();
            this.toolStripContainerMain.TopToolStripPanel.SuspendLayout();
            this.toolStripContainerMain.SuspendLayout();
            this.frmMain_Fill_Panel.SuspendLayout();
            this.fraCutlist.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cboMaterialGrain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdCutlist)).BeginInit();
            this.raCurrSettings.SuspendLayout();
            this.menuStripMain.SuspendLayout();
            this.toolStripMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripContainerMain
            // 
            this.toolStripContainerMain.BottomToolStripPanelVisible = false;
            // 
            // toolStripContainerMain.ContentPanel
            // 
            this.toolStripContainerMain.ContentPanel.BackColor = System.Drawing.Color.Transparent;
            this.toolStripContainerMain.ContentPanel.Controls.Add(this.frmMain_Fill_Panel);
            resources.ApplyResources(this.toolStripContainerMain.ContentPanel, "toolStripContainerMain.ContentPanel");
            resources.ApplyResources(this.toolStripContainerMain, "toolStripContainerMain");
            this.toolStripContainerMain.LeftToolStripPanelVisible = false;
            this.toolStripContainerMain.Name = "toolStripContainerMain";
            this.toolStripContainerMain.RightToolStripPanelVisible = false;
            // 
            // toolStripContainerMain.TopToolStripPanel
            // 
            this.toolStripContainerMain.TopToolStripPanel.Controls.Add(this.menuStripMain);
            this.toolStripContainerMain.TopToolStripPanel.Controls.Add(this.toolStripMain);
            // 
            // frmMain_Fill_Panel
            // 
            this.frmMain_Fill_Panel.Controls.Add(this.cmdUpdateXML);
            this.frmMain_Fill_Panel.Controls.Add(this.cmdOK);
            this.frmMain_Fill_Panel.Controls.Add(this.cmdClose);
            this.frmMain_Fill_Panel.Controls.Add(this.cmdHelp);
            this.frmMain_Fill_Panel.Controls.Add(this.lblActiveConfig);
            this.frmMain_Fill_Panel.Controls.Add(this.fraCutlist);
            this.frmMain_Fill_Panel.Controls.Add(this.raCurrSettings);
            this.frmMain_Fill_Panel.Controls.Add(this.cboActiveConfig);
            this.frmMain_Fill_Panel.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.frmMain_Fill_Panel, "frmMain_Fill_Panel");
            this.frmMain_Fill_Panel.Name = "frmMain_Fill_Panel";
            // 
            // cmdUpdateXML
            // 
            resources.ApplyResources(this.cmdUpdateXML, "cmdUpdateXML");
            this.cmdUpdateXML.Image = global::FENROVAN.Properties.Resources.Apply_24;
            this.cmdUpdateXML.Name = "cmdUpdateXML";
            this.cmdUpdateXML.Click += new System.EventHandler(this.OnApplyChanges);
            // 
            // cmdOK
            // 
            resources.ApplyResources(this.cmdOK, "cmdOK");
            this.cmdOK.Image = global::FENROVAN.Properties.Resources.OK_24;
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Click += new System.EventHandler(this.OnProcessCutlist);
            // 
            // cmdClose
            // 
            resources.ApplyResources(this.cmdClose, "cmdClose");
            this.cmdClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdClose.Image = global::FENROVAN.Properties.Resources.Cancel_24;
            this.cmdClose.Name = "cmdClose";
            // 
            // cmdHelp
            // 
            resources.ApplyResources(this.cmdHelp, "cmdHelp");
            this.cmdHelp.Image = global::FENROVAN.Properties.Resources.Help_24;
            this.cmdHelp.Name = "cmdHelp";
            // 
            // lblActiveConfig
            // 
            resources.ApplyResources(this.lblActiveConfig, "lblActiveConfig");
            this.lblActiveConfig.Name = "lblActiveConfig";
            this.lblActiveConfig.Tag = "114";
            // 
            // fraCutlist
            // 
            resources.ApplyResources(this.fraCutlist, "fraCutlist");
            this.fraCutlist.Controls.Add(this.cboMaterialGrain);
            this.fraCutlist.Controls.Add(this.grdCutlist);
            this.fraCutlist.Name = "fraCutlist";
            this.fraCutlist.TabStop = false;
            this.fraCutlist.Tag = "102";
            // 
            // cboMaterialGrain
            // 
            this.cboMaterialGrain.Cursor = System.Windows.Forms.Cursors.Default;
            this.cboMaterialGrain.DisplayMember = "";
            resources.ApplyResources(this.cboMaterialGrain, "cboMaterialGrain");
            this.cboMaterialGrain.Name = "cboMaterialGrain";
            this.cboMaterialGrain.ValueMember = "";
            // 
            // grdCutlist
            // 
            resources.ApplyResources(this.grdCutlist, "grdCutlist");
            this.grdCutlist.Cursor = System.Windows.Forms.Cursors.Default;
            this.grdCutlist.Name = "grdCutlist";
            this.grdCutlist.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.OnDataGridInitializeLayout);
            this.grdCutlist.AfterRowsDeleted += new System.EventHandler(this.OnCutlistAfterRowsDeleted);
            this.grdCutlist.BeforeCellDeactivate += new System.ComponentModel.CancelEventHandler(this.OnCutlistBeforeCellDeactivate);
            this.grdCutlist.BeforeCellUpdate += new Infragistics.Win.UltraWinGrid.BeforeCellUpdateEventHandler(this.OnCutlistBeforeCellUpdate);
            this.grdCutlist.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnCutlistKeyUp);
            this.grdCutlist.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnCutlistMouseUp);
            // 
            // raCurrSettings
            // 
            resources.ApplyResources(this.raCurrSettings, "raCurrSettings");
            this.raCurrSettings.Controls.Add(this.txtActiveStrategy);
            this.raCurrSettings.Controls.Add(this.txtMachineDef);
            this.raCurrSettings.Controls.Add(this.txtOutputFolder);
            this.raCurrSettings.Controls.Add(this.txtCutlist);
            this.raCurrSettings.Controls.Add(this.lblCutlist);
            this.raCurrSettings.Controls.Add(this.cmdOpenCutlist);
            this.raCurrSettings.Controls.Add(this.cmdMachineDef);
            this.raCurrSettings.Controls.Add(this.cmdOutputFolder);
            this.raCurrSettings.Controls.Add(this.cmdSelectStrategy);
            this.raCurrSettings.Controls.Add(this.lblMachineDefinition);
            this.raCurrSettings.Controls.Add(this.lblOutputFolder);
            this.raCurrSettings.Controls.Add(this.lblActiveStrategy);
            this.raCurrSettings.Name = "raCurrSettings";
            this.raCurrSettings.TabStop = false;
            this.raCurrSettings.Tag = "113";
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
            // txtOutputFolder
            // 
            resources.ApplyResources(this.txtOutputFolder, "txtOutputFolder");
            this.txtOutputFolder.Name = "txtOutputFolder";
            this.txtOutputFolder.TextChanged += new System.EventHandler(this.OnOutputFolderTextChanged);
            // 
            // txtCutlist
            // 
            resources.ApplyResources(this.txtCutlist, "txtCutlist");
            this.txtCutlist.Name = "txtCutlist";
            // 
            // lblCutlist
            // 
            resources.ApplyResources(this.lblCutlist, "lblCutlist");
            this.lblCutlist.Name = "lblCutlist";
            this.lblCutlist.Tag = "112";
            // 
            // cmdOpenCutlist
            // 
            resources.ApplyResources(this.cmdOpenCutlist, "cmdOpenCutlist");
            this.cmdOpenCutlist.Name = "cmdOpenCutlist";
            this.cmdOpenCutlist.Click += new System.EventHandler(this.OnCutlistSelect);
            // 
            // cmdMachineDef
            // 
            resources.ApplyResources(this.cmdMachineDef, "cmdMachineDef");
            this.cmdMachineDef.Name = "cmdMachineDef";
            this.cmdMachineDef.Click += new System.EventHandler(this.OnMachineDefinitionSelect);
            // 
            // cmdOutputFolder
            // 
            resources.ApplyResources(this.cmdOutputFolder, "cmdOutputFolder");
            this.cmdOutputFolder.Name = "cmdOutputFolder";
            this.cmdOutputFolder.Click += new System.EventHandler(this.OnOutputFolderSelect);
            // 
            // cmdSelectStrategy
            // 
            resources.ApplyResources(this.cmdSelectStrategy, "cmdSelectStrategy");
            this.cmdSelectStrategy.Name = "cmdSelectStrategy";
            this.cmdSelectStrategy.Click += new System.EventHandler(this.OnSelectStrategy);
            // 
            // lblMachineDefinition
            // 
            resources.ApplyResources(this.lblMachineDefinition, "lblMachineDefinition");
            this.lblMachineDefinition.Name = "lblMachineDefinition";
            this.lblMachineDefinition.Tag = "111";
            // 
            // lblOutputFolder
            // 
            resources.ApplyResources(this.lblOutputFolder, "lblOutputFolder");
            this.lblOutputFolder.Name = "lblOutputFolder";
            this.lblOutputFolder.Tag = "110";
            // 
            // lblActiveStrategy
            // 
            resources.ApplyResources(this.lblActiveStrategy, "lblActiveStrategy");
            this.lblActiveStrategy.Name = "lblActiveStrategy";
            this.lblActiveStrategy.Tag = "109";
            // 
            // cboActiveConfig
            // 
            resources.ApplyResources(this.cboActiveConfig, "cboActiveConfig");
            this.cboActiveConfig.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboActiveConfig.FormattingEnabled = true;
            this.cboActiveConfig.Name = "cboActiveConfig";
            this.cboActiveConfig.SelectedIndexChanged += new System.EventHandler(this.OnActiveConfigurationSelectionChanged);
            // 
            // menuStripMain
            // 
            resources.ApplyResources(this.menuStripMain, "menuStripMain");
            this.menuStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFileMain,
            this.mnuSetupMain,
            this.mnuHelpMain});
            this.menuStripMain.Name = "menuStripMain";
            // 
            // mnuFileMain
            // 
            this.mnuFileMain.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuClearCutlist,
            this.toolStripSeparator1,
            this.mnuExit});
            this.mnuFileMain.Name = "mnuFileMain";
            resources.ApplyResources(this.mnuFileMain, "mnuFileMain");
            // 
            // mnuClearCutlist
            // 
            this.mnuClearCutlist.Image = global::FENROVAN.Properties.Resources.ClearCutlist;
            this.mnuClearCutlist.Name = "mnuClearCutlist";
            resources.ApplyResources(this.mnuClearCutlist, "mnuClearCutlist");
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // mnuExit
            // 
            this.mnuExit.Image = global::FENROVAN.Properties.Resources.Exit;
            this.mnuExit.Name = "mnuExit";
            resources.ApplyResources(this.mnuExit, "mnuExit");
            // 
            // mnuSetupMain
            // 
            this.mnuSetupMain.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuNesting,
            this.toolStripSeparator2,
            this.mnuNewStrategy,
            this.mnuEditStrategy,
            this.toolStripSeparator5,
            this.mnuLabelsReports,
            this.toolStripSeparator4,
            this.mnuOptions});
            this.mnuSetupMain.Name = "mnuSetupMain";
            resources.ApplyResources(this.mnuSetupMain, "mnuSetupMain");
            // 
            // mnuNesting
            // 
            this.mnuNesting.Image = global::FENROVAN.Properties.Resources.Nesting;
            this.mnuNesting.Name = "mnuNesting";
            resources.ApplyResources(this.mnuNesting, "mnuNesting");
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // mnuNewStrategy
            // 
            this.mnuNewStrategy.Image = global::FENROVAN.Properties.Resources.NewStrategy;
            this.mnuNewStrategy.Name = "mnuNewStrategy";
            resources.ApplyResources(this.mnuNewStrategy, "mnuNewStrategy");
            // 
            // mnuEditStrategy
            // 
            this.mnuEditStrategy.Image = global::FENROVAN.Properties.Resources.EditStrategy;
            this.mnuEditStrategy.Name = "mnuEditStrategy";
            resources.ApplyResources(this.mnuEditStrategy, "mnuEditStrategy");
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // mnuLabelsReports
            // 
            this.mnuLabelsReports.Image = global::FENROVAN.Properties.Resources.Reports;
            this.mnuLabelsReports.Name = "mnuLabelsReports";
            resources.ApplyResources(this.mnuLabelsReports, "mnuLabelsReports");
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // mnuOptions
            // 
            this.mnuOptions.Image = global::FENROVAN.Properties.Resources.Options;
            this.mnuOptions.Name = "mnuOptions";
            resources.ApplyResources(this.mnuOptions, "mnuOptions");
            // 
            // mnuHelpMain
            // 
            this.mnuHelpMain.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuMastercamAtpHelp,
            this.mnuAboutMastercamAtp});
            this.mnuHelpMain.Name = "mnuHelpMain";
            resources.ApplyResources(this.mnuHelpMain, "mnuHelpMain");
            // 
            // mnuMastercamAtpHelp
            // 
            this.mnuMastercamAtpHelp.Name = "mnuMastercamAtpHelp";
            resources.ApplyResources(this.mnuMastercamAtpHelp, "mnuMastercamAtpHelp");
            // 
            // mnuAboutMastercamAtp
            // 
            this.mnuAboutMastercamAtp.Image = global::FENROVAN.Properties.Resources.About;
            this.mnuAboutMastercamAtp.Name = "mnuAboutMastercamAtp";
            resources.ApplyResources(this.mnuAboutMastercamAtp, "mnuAboutMastercamAtp");
            // 
            // toolStripMain
            // 
            resources.ApplyResources(this.toolStripMain, "toolStripMain");
            this.toolStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnOptions,
            this.toolStripSeparator6,
            this.btnNesting,
            this.btnNewStrategy,
            this.btnEditStrategy,
            this.toolStripSeparator7,
            this.btnLabelsReports,
            this.toolStripSeparator3,
            this.btnClearCutlist});
            this.toolStripMain.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.toolStripMain.Name = "toolStripMain";
            this.toolStripMain.Stretch = true;
            // 
            // btnOptions
            // 
            this.btnOptions.Image = global::FENROVAN.Properties.Resources.Options;
            resources.ApplyResources(this.btnOptions, "btnOptions");
            this.btnOptions.Name = "btnOptions";
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
            // 
            // btnNesting
            // 
            this.btnNesting.Image = global::FENROVAN.Properties.Resources.Nesting;
            resources.ApplyResources(this.btnNesting, "btnNesting");
            this.btnNesting.Name = "btnNesting";
            // 
            // btnNewStrategy
            // 
            this.btnNewStrategy.Image = global::FENROVAN.Properties.Resources.NewStrategy;
            resources.ApplyResources(this.btnNewStrategy, "btnNewStrategy");
            this.btnNewStrategy.Name = "btnNewStrategy";
            // 
            // btnEditStrategy
            // 
            this.btnEditStrategy.Image = global::FENROVAN.Properties.Resources.EditStrategy;
            resources.ApplyResources(this.btnEditStrategy, "btnEditStrategy");
            this.btnEditStrategy.Name = "btnEditStrategy";
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
            // 
            // btnLabelsReports
            // 
            this.btnLabelsReports.Image = global::FENROVAN.Properties.Resources.Reports;
            resources.ApplyResources(this.btnLabelsReports, "btnLabelsReports");
            this.btnLabelsReports.Name = "btnLabelsReports";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // btnClearCutlist
            // 
            this.btnClearCutlist.Image = global::FENROVAN.Properties.Resources.ClearCutlist;
            resources.ApplyResources(this.btnClearCutlist, "btnClearCutlist");
            this.btnClearCutlist.Name = "btnClearCutlist";
            // 
            // MainView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cmdClose;
            this.Controls.Add(this.toolStripContainerMain);
            this.KeyPreview = true;
            this.Name = "MainView";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Load += new System.EventHandler(this.OnViewLoad);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnViewKeyDown);
            this.toolStripContainerMain.ContentPanel.ResumeLayout(false);
            this.toolStripContainerMain.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainerMain.TopToolStripPanel.PerformLayout();
            this.toolStripContainerMain.ResumeLayout(false);
            this.toolStripContainerMain.PerformLayout();
            this.frmMain_Fill_Panel.ResumeLayout(false);
            this.fraCutlist.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cboMaterialGrain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdCutlist)).EndInit();
            this.raCurrSettings.ResumeLayout(false);
            this.raCurrSettings.PerformLayout();
            this.menuStripMain.ResumeLayout(false);
            this.menuStripMain.PerformLayout();
            this.toolStripMain.ResumeLayout(false);
            this.toolStripMain.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion Designer

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the MainView class.
        /// </summary>
        /// <param name="cutlist">The cutlist product type.</param>
        /// <param name="definition">A Definition object.</param>
        public MainView(string cutlist, Definition definition)
        {
            // Must run before anything else here, because it creates grdCutlist, which the
            // subscription below needs.
            InitializeComponent();

            
            // Only stored here. The text boxes are filled from it later, in OnViewLoad, once the
            // controls are ready.
            this.definition = definition;
            this.cutlistType = cutlist;

            // Attached in code rather than in InitializeComponent. It fires before the grid shows
            // its own delete confirmation, so the customised prompt strings are already in place
            // when that dialog appears.
            this.grdCutlist.BeforeRowsDeleted +=
                new Infragistics.Win.UltraWinGrid.BeforeRowsDeletedEventHandler(BeforeRowsDeleted);
        }
        #endregion Constructors

        #region Events
        /// <summary>
        /// Displayed updated grid cell with different color and bolded font.
        /// </summary>
        /// <param name="cell">The cell object of the grid being displayed.</param>
        /// <param name="c">The color.</param>
        /// <param name="b">True or false - to bold the font.</param>
        private static void ShowUpdated(Infragistics.Win.UltraWinGrid.UltraGridCell cell, 
            Color c, DefaultableBoolean b)
        {
            // Changes only this cell's own appearance, so neighbouring cells keep their look.
            // Every caller in this form passes red and bold, which marks cells the user has edited
            // successfully.
            cell.Appearance.ForeColor = c;
            cell.Appearance.FontData.Bold = b;
        }

        /// <summary>
        /// Event raised before rows are deleted; customizes the delete confirmation strings.
        /// </summary>
        /// <param name="sender">The Infragistics.Win.UltraWinGrid.UltraGrid control whose rows are deleted.</param>
        /// <param name="e">An Infragistics.Win.UltraWinGrid.BeforeRowsDeletedEventArgs containing data
        /// related to this event.</param>
        private void BeforeRowsDeleted(object sender, 
            Infragistics.Win.UltraWinGrid.BeforeRowsDeletedEventArgs e)
        {
            // Resources.Customizer is static on UltraWinGrid. The strings set here therefore
            // replace the delete prompts for every UltraGrid in the process, and they are set
            // again before each delete.
            Infragistics.Shared.ResourceCustomizer res = Infragistics.Win.UltraWinGrid.Resources.Customizer;
            res.SetCustomizedString("DeleteSingleRowPrompt", ResourceStrings.ApplicationStrings.DeleteSingleRowPrompt);
            res.SetCustomizedString("DeleteMultipleRowsPrompt", ResourceStrings.ApplicationStrings.DeleteMultipleRowsPrompt);
            res.SetCustomizedString("DeleteRowsMessageTitle", ResourceStrings.ApplicationStrings.DeleteRowsMessageTitle);
            res.SetCustomizedString("DeleteSingleRowMessageTitle", ResourceStrings.ApplicationStrings.DeleteSingleRowMessageTitle);
        }
        #endregion Events
        #region Methods

        /// <summary>
        /// Method to validate the cutlist form.
        /// </summary>
        /// <returns>True if the Cutlist is valid.</returns>
        private bool ValidateView()
        {
            // Runs the checks in a fixed order and stops at the first failure with a warning box,
            // returning false. When automated testing is enabled every check is skipped and the
            // method returns true.
            string title = ResourceStrings.ApplicationStrings.ApplicationTitle;

            if (SingletonBehaviour<ATFService>.Instance.AutomatedTestingEnabled == false)
            {
                // A missing strategy path is reported separately from a path that points to no
                // file, so the user gets the more specific message.
                if (ValidationManager.IsNullOrEmpty(txtActiveStrategy.GetFilePathValueEx()))
                {
                    MessageBox.Show(this, ResourceStrings.ApplicationStrings.SelectStrategyFileMessage, title,
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                if (File.Exists(txtActiveStrategy.GetFilePathValueEx()) == false)
                {
                    MessageBox.Show(this, ResourceStrings.ApplicationStrings.StrategyDoesNotExist, title,
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                // The machine definition gets the same two-step check as the strategy: empty
                // first, then existence on disk.
                if (ValidationManager.IsNullOrEmpty(txtMachineDef.GetFilePathValueEx()))
                {
                    MessageBox.Show(this, ResourceStrings.ApplicationStrings.SelectMachineDefinitionMessage, title,
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                if (File.Exists(txtMachineDef.GetFilePathValueEx()) == false)
                {
                    MessageBox.Show(this, ResourceStrings.ApplicationStrings.MachineDefinitionDoesNotExist, title,
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                // Rows counts only the top-level material rows. After OnClearCutlist sets the data
                // source to null, the count is zero and this check stops processing.
                if (grdCutlist.Rows.Count == 0)
                {
                    MessageBox.Show(this, ResourceStrings.ApplicationStrings.SelectCutlistPrompt, title,
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                // An empty output path also fails here, because Directory.Exists returns false for
                // an empty string.
                if (Directory.Exists(txtOutputFolder.GetFilePathValueEx()) == false)
                {
                    MessageBox.Show(this, ResourceStrings.ApplicationStrings.OutputFolderDoesNotExistMessage, title,
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                // Warn when subfolders of the output folder still hold files from a previous run.
                string outputPath = txtOutputFolder.GetFilePathValueEx();
                // Only the immediate subfolders are examined. Files lying directly in the output
                // folder, or only in deeper nested folders, do not raise the warning below.
                string[] dirs = Directory.GetDirectories(outputPath);
                bool isFolderNotEmpty = false;

                if (dirs.Length > 0)
                {
                    // For example, if subfolder A holds two files and subfolder B is empty, A
                    // makes Any return true and the warning is shown. With no subfolders at all,
                    // this check is skipped.
                    if (dirs.Select(d => Directory.GetFiles(d)).Any(files => files.Length != 0))
                        isFolderNotEmpty = true;
                }

                if (isFolderNotEmpty)
                {
                    // Yes purges the subfolders and lets processing go on. No cancels processing;
                    // the output folder itself is kept either way.
                    DialogResult result = MessageBox.Show
                        (ResourceStrings.ApplicationStrings.OutputFolderHasFilesWarningMessage, title,
                        MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    switch (result)
                    {
                        case DialogResult.Yes:
                            // Builds one flat sequence of file paths from every non-empty
                            // subfolder. The SelectMany result selector yields each file path
                            // itself rather than its array.
                            var filesToDelete = dirs.Select(d => Directory.GetFiles(d))
                                .Where(files => files.Length != 0)
                                .SelectMany(files => files, (files, f) => f);
                            foreach (var file in filesToDelete)
                            {
                                // An exception from File.Delete is not caught in this method. In
                                // OnProcessCutlist it reaches the outer catch, which shows the
                                // exception dialog and skips processing.
                                File.Delete(file);
                            }

                            // Each subfolder is removed with whatever it still holds. The first
                            // failure ends the loop and leaves the later subfolders in place.
                            try
                            {
                                foreach (var dir in dirs)
                                {
                                    // The recursive delete also removes any nested folders and
                                    // files that the per-file loop above did not reach.
                                    Directory.Delete(dir, true);
                                }
                            }
                            catch (Exception)
                            {
                                MessageBox.Show(ResourceStrings.ApplicationStrings.UnableToPurgeAllFiles,
                                    ResourceStrings.ApplicationStrings.ApplicationTitle,
                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }

                            // Returns true even when the purge stopped part-way; the user has
                            // already been warned, and processing continues.
                            return true;
                        case DialogResult.No:
                            // Declining the purge cancels the whole run.
                            return false;
                    }
                }
            }

            // Reached when automated testing is on, or when no subfolder holds any files.
            return true;
        }

        /// <summary>
        /// Method to refresh the view when the active configuration changes.
        /// This is executed when the ComboBox selection changes.
        /// </summary>
        /// <param name="sender">The control raising the event.</param>
        /// <param name="e">The event arguments.</param>
        private void OnActiveConfigurationSelectionChanged(object sender, EventArgs e)
        {
            // Absorbs the single SelectedIndexChanged that OnViewLoad raises by setting the combo
            // text. The flag is cleared here so the next, user-made change is handled normally.
            if (this.formIsLoading == true)
            {
                this.formIsLoading = false;
                return;
            }

            // Ask the user if they are certain they want to change the active config.
            if (this.activeConfigurationChangeCancelled == false)
            {
                // On No the old name is written back into the combo. That raises this event again,
                // and the else branch below consumes it and clears the flag.
                if (DialogManager.YesNo(ResourceStrings.ApplicationStrings.ChangeActiveConfigurationMessage,
                    ResourceStrings.ApplicationStrings.ApplicationTitle) == DialogReturnType.No)
                {
                    this.activeConfigurationChangeCancelled = true;
                    this.cboActiveConfig.Text = this.activeConfigurationSelection;
                    return;
                }
            }
            else
            {
                this.activeConfigurationChangeCancelled = false;
                return;
            }

            // The "Mastercam" configuration is committed as the master definition, the user is
            // told it is enabled, and the form closes. The grid and text boxes are left as they
            // were.
            if (this.cboActiveConfig.Text == "Mastercam")
            {
                SingletonBehaviour<MasterDefinitionManager>.Instance.Commit(this.cboActiveConfig.Text);
                DialogManager.OK(ResourceStrings.ApplicationStrings.ATPMastercamConfigurationEnabled,
                    ResourceStrings.ApplicationStrings.ApplicationTitle);
                this.Close();
            }
            else
            {
                // Any other configuration resets the cutlist side of the form: grid, cutlist path
                // and strategy path are cleared before the new definition is loaded.
                this.grdCutlist.DataSource = null;
                this.grdCutlist.Text = null;
                this.txtActiveStrategy.SetFilePathTextEx(string.Empty);
                this.txtCutlist.SetFilePathTextEx(string.Empty);
                this.cutlistType = this.cboActiveConfig.Text;
                // Commit runs before the Read, so FullPath is read only after the manager has been
                // given the new name.
                SingletonBehaviour<MasterDefinitionManager>.Instance.Commit(this.cutlistType);
                this.definition = DefinitionManager.Read(SingletonBehaviour<MasterDefinitionManager>.Instance.FullPath);
                // Strategy, output folder and machine definition are refilled from the newly read
                // definition. The cutlist box stays empty until a new file is opened.
                this.txtActiveStrategy.SetFilePathTextEx(this.definition.MySettings.StrategyPath);
                this.txtOutputFolder.SetFilePathTextEx(this.definition.MySettings.OutputFolder);
                this.txtMachineDef.SetFilePathTextEx(this.definition.MySettings.MachineDefinition);
            }

            // Reached only for a confirmed change; this becomes the value restored if the user
            // declines the next one.
            this.activeConfigurationSelection = this.cboActiveConfig.Text;
        }

        /// <summary>
        /// Method to select a new machine definition to view.
        /// </summary>
        /// <param name="sender">The control raising the event.</param>
        /// <param name="e">The event arguments.</param>
        private void OnMachineDefinitionSelect(object sender, System.EventArgs e)
        {
            // The picker opens at the current machine definition. A cancelled dialog or a path
            // that no longer exists leaves both the text box and the definition unchanged.
            string file = SingletonBehaviour<ATPManager>.Instance.SelectMachineDefinition(this, this.definition.MySettings.MachineDefinition);
            if (!string.IsNullOrEmpty(file) && File.Exists(file))
            {
                this.txtMachineDef.SetFilePathTextEx(file);
                // Updated in memory only; it reaches disk when Commit runs from Apply or before
                // processing.
                this.definition.MySettings.MachineDefinition = file;
            }
        }

        /// <summary>
        /// Method to process the current cutlist.
        /// </summary>
        /// <param name="sender">The control raising the event.</param>
        /// <param name="e">The event arguments.</param>
        private void OnProcessCutlist(object sender, EventArgs e)
        {
            // One try block covers validation, hiding, saving and processing. Any exception,
            // including one from the output-folder purge, ends in the catch below.
            try
            {
                if (this.ValidateView() == false)
                    return;

                // The form is minimised and hidden before work starts; nothing in this method
                // shows it again.
                this.HideApp();
                // The settings are saved before processing, so the definition file on disk matches
                // the values Process is given.
                this.Commit();

                // Under automated testing the settings are still committed, but processing and its
                // result messages are skipped.
                if (SingletonBehaviour<ATFService>.Instance.AutomatedTestingEnabled == false)
                {
                    // Process receives the grid itself, so edited cell values such as priorities
                    // or quantities are used even though they are not part of the definition.
                    if (SingletonBehaviour<ATPManager>.Instance.Process(this.grdCutlist, this.definition) ==
                        MCamReturn.NoErrors)
                    {
                        MessageBox.Show(this, ResourceStrings.ApplicationStrings.ProcessCompleteMessage,
                            ResourceStrings.ApplicationStrings.ApplicationTitle,
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        // The graphics view is repainted before the failure message, so whatever
                        // the partial run changed is visible while the message box is open.
                        GraphicsManager.Repaint(true);
                        MessageBox.Show(this, ResourceStrings.ApplicationStrings.ProcessFailedMessage,
                            ResourceStrings.ApplicationStrings.ApplicationTitle,
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            catch (Exception mex)
            {
                // Under automated testing the exception is swallowed without any dialog.
                if (SingletonBehaviour<ATFService>.Instance.AutomatedTestingEnabled == false)
                {
                    DialogManager.Exception(SingletonBehaviour<UtilityService>.Instance.GetMastercamException(mex));
                }
            }
        }

        /// <summary>
        /// Method to minimize this instance of the application.
        /// </summary>
        private void HideApp()
        {
            // Lets pending window messages be handled first, so the form is not minimised and
            // hidden with unfinished painting or input still queued.
            Application.DoEvents();
            this.WindowState = FormWindowState.Minimized;
            this.Hide();
        }

        /// <summary>
        /// Method to open a cutlist file.
        /// </summary>
        /// <param name="sender">The control raising the event.</param>
        /// <param name="e">The event arguments.</param>
        private void OnCutlistSelect(object sender, EventArgs e)
        {
            // A cancelled dialog or a missing file returns at once, leaving the grid, the manager
            // and the saved path untouched.
            string file = SingletonBehaviour<ATPManager>.Instance.SelectCutlist(this, this.definition);
            if (string.IsNullOrEmpty(file) || !File.Exists(file))
                return;

            try
            {
                // The manager is reset before the new path is recorded and parsed, so data from
                // the previous cutlist is not mixed in.
                SingletonBehaviour<CutlistManager>.Instance.Reset();

                this.definition.MySettings.Cutlist = file;
                this.txtCutlist.SetFilePathTextEx(file);

                // A false result leaves the method before rebinding. The new path is already
                // stored in the text box and in the definition, while the grid still shows what it
                // showed before.
                if (SingletonBehaviour<CutlistManager>.Instance.ParseCutlist(this.definition) == false)
                {
                    return;
                }

                // Painting is suspended while the new data set is bound. Binding raises
                // InitializeLayout, which sets captions, hidden columns and the grain list.
                this.grdCutlist.BeginUpdate();

                // The source is a DataSet; OnCutlistAfterRowsDeleted casts it back to that type.
                this.grdCutlist.DataSource = SingletonBehaviour<DataTableManager>.Instance.DataSource(this.definition);

                this.grdCutlist.EndUpdate();
            }
            catch (Exception mex)
            {
                if (SingletonBehaviour<ATFService>.Instance.AutomatedTestingEnabled == false)
                {
                    DialogManager.Exception(SingletonBehaviour<UtilityService>.Instance.GetMastercamException(mex));
                }
            }
        }

        /// <summary>
        /// Method to select the output folder.
        /// </summary>
        /// <param name="sender">The control raising the event.</param>
        /// <param name="e">The event arguments.</param>
        private void OnOutputFolderSelect(object sender, EventArgs e)
        {
            // Same pattern as the machine definition: the folder is taken only if the dialog
            // returns one that exists, and the change is saved by the next Commit.
            string folder = SingletonBehaviour<ATPManager>.Instance.SelectOutputFolder(this, this.definition);
            if (!string.IsNullOrEmpty(folder) && Directory.Exists(folder))
            {
                this.txtOutputFolder.SetFilePathTextEx(folder);
                this.definition.MySettings.OutputFolder =  folder;
            }
        }

        /// <summary>
        /// Method to select a strategy file.
        /// </summary>
        /// <param name="sender">The control raising the event.</param>
        /// <param name="e">The event arguments.</param>
        private void OnSelectStrategy(object sender, EventArgs e)
        {
            // The strategy picker gets no starting path. The result is accepted only if the file
            // exists.
            string file = SingletonBehaviour<ATPManager>.Instance.SelectStrategy(this);
            if (!string.IsNullOrEmpty(file) && File.Exists(file))
            {
                this.txtActiveStrategy.SetFilePathTextEx(file);
                this.definition.MySettings.StrategyPath = file;
            }
        }

        /// <summary>
        /// Method to commit the userinterface settings.
        /// </summary>
        /// <param name="sender">The control raising the event.</param>
        /// <param name="e">The event arguments.</param>
        private void OnApplyChanges(object sender, EventArgs e)
        {
            // Saves the current settings without running ValidateView, so empty or missing paths
            // are stored as they are.
            this.Commit();
        }

        /// <summary>
        /// Method to commit the userinterface settings.
        /// </summary>
        private void Commit()
        {
            // The product type is derived from the combo text. The four paths are then read back
            // from the text boxes, so the boxes, not earlier assignments, decide what is saved.
            this.definition.Product = SingletonBehaviour<UtilityService>.Instance.GetCabinetProductType(this.cboActiveConfig.Text);
            this.definition.MySettings.Cutlist = this.txtCutlist.GetFilePathValueEx();
            this.definition.MySettings.StrategyPath = this.txtActiveStrategy.GetFilePathValueEx();
            this.definition.MySettings.OutputFolder = this.txtOutputFolder.GetFilePathValueEx();
            this.definition.MySettings.MachineDefinition = this.txtMachineDef.GetFilePathValueEx();

            // The whole definition is written to the master definition's current FullPath.
            DefinitionManager.Commit(SingletonBehaviour<MasterDefinitionManager>.Instance.FullPath, this.definition);
        }

        /// <summary>
        /// Method to show help when pressing the F1 key.
        /// </summary>
        /// <param name="sender">The control raising the event.</param>
        /// <param name="e">The event arguments.</param>
        private void OnViewKeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is on, so the form sees F1 whichever control has focus.
            if (e.KeyCode == Keys.F1)
            {
                HelpBrowser.Show("Machine\\ATP_Overview.htm");
            }
        }

        /// <summary>
        /// Method to initialize the form.
        /// </summary>
        /// <param name="sender">The control raising the event.</param>
        /// <param name="e">Event arguments.</param>
        private void OnViewLoad(object sender, EventArgs e)
        {
            try
            {
                // Set first, so the combo change raised further down is absorbed by
                // OnActiveConfigurationSelectionChanged.
                this.formIsLoading = true;

                // Filled before the combo is touched; the cutlist box is left empty until a file
                // is opened.
                this.txtActiveStrategy.SetFilePathTextEx(this.definition.MySettings.StrategyPath);
                this.txtOutputFolder.SetFilePathTextEx(this.definition.MySettings.OutputFolder);
                this.txtMachineDef.SetFilePathTextEx(this.definition.MySettings.MachineDefinition);

                // Get saved definitions and add them to the combobox.
                string[] definitions = Directory.GetFiles(MastercamSettings.SharedDefinitionsFolder, "*.xml");
                // Records whether at least one XML definition was found in the shared definitions
                // folder.
                bool added = false;
                // Each file name is listed without its folder and extension; for example, a shared
                // definition file named shop.xml appears as "shop".
                foreach (string filename in from d in definitions
                                            select Path.GetFileNameWithoutExtension(d))
                {
                    this.cboActiveConfig.Items.Add(filename);
                    added = true;
                }

                // With no entries nothing is selected. Otherwise, setting Text on a DropDownList
                // combo selects the item with the master definition's name when one matches, and
                // that selection raises the change event that the loading flag absorbs.
                if (added == false)
                    this.cboActiveConfig.SelectedIndex = -1;
                else
                    this.cboActiveConfig.Text = SingletonBehaviour<MasterDefinitionManager>.Instance.Name;

                // Baseline value that a declined first configuration change falls back to.
                this.activeConfigurationSelection = this.cboActiveConfig.Text;

                this.Text = ResourceStrings.ApplicationStrings.ApplicationTitle;

                // Tooltip texts come from the application resource strings, like the captions
                // further down.
                ToolTip tips = new ToolTip();
                tips.SetToolTip(this.cmdClose, ResourceStrings.ApplicationStrings.CloseMenuItem);
                tips.SetToolTip(this.cmdHelp, ResourceStrings.ApplicationStrings.HelpMenuItem);
                tips.SetToolTip(this.cmdOK, ResourceStrings.ApplicationStrings.OK);
                tips.SetToolTip(this.cmdMachineDef, ResourceStrings.ApplicationStrings.SelectMachineDefinition);
                tips.SetToolTip(this.cmdOpenCutlist, ResourceStrings.ApplicationStrings.OpenCutlist);
                tips.SetToolTip(this.cmdOutputFolder, ResourceStrings.ApplicationStrings.OutputFolder);
                tips.SetToolTip(this.cmdSelectStrategy, ResourceStrings.ApplicationStrings.SelectStrategyMenuItem);
                tips.SetToolTip(this.cmdUpdateXML, ResourceStrings.ApplicationStrings.Apply);

                // Menu items and toolbar buttons are attached here, each pair sharing one handler.
                // OnCloseMe removes exactly this list, so any handler added here also needs
                // removing there.
                this.mnuAboutMastercamAtp.Click += new EventHandler(this.OnShowAbout);
                this.mnuClearCutlist.Click += new EventHandler(this.OnClearCutlist);
                this.btnClearCutlist.Click += new EventHandler(this.OnClearCutlist);
                this.mnuExit.Click += new EventHandler(this.OnCloseMe);
                this.cmdClose.Click += new EventHandler(this.OnCloseMe);
                this.mnuLabelsReports.Click += new EventHandler(this.OnSetLabelsReports);
                this.btnLabelsReports.Click += new EventHandler(this.OnSetLabelsReports);
                this.mnuMastercamAtpHelp.Click += new EventHandler(this.OnShowHelp);
                this.cmdHelp.Click += new EventHandler(this.OnShowHelp);
                this.mnuNesting.Click += new EventHandler(this.OnSetNestingOptions);
                this.btnNesting.Click += new EventHandler(this.OnSetNestingOptions);
                this.mnuNewStrategy.Click += new EventHandler(this.OnAddStrategy);
                this.btnNewStrategy.Click += new EventHandler(this.OnAddStrategy);
                this.mnuEditStrategy.Click += new EventHandler(this.OnEditStrategy);
                this.btnEditStrategy.Click += new EventHandler(this.OnEditStrategy);
                this.mnuOptions.Click += new EventHandler(this.OnSetOptions);
                this.btnOptions.Click += new EventHandler(this.OnSetOptions);

                // All four path boxes get both key handlers, so typing cannot change a path. Paths
                // change through the browse buttons or the configuration switch.
                this.txtCutlist.KeyDown += new KeyEventHandler(OnTextBoxKeyDown);
                this.txtCutlist.KeyPress += new KeyPressEventHandler(OnTextBoxKeyPress);
                this.txtActiveStrategy.KeyDown += new KeyEventHandler(OnTextBoxKeyDown);
                this.txtActiveStrategy.KeyPress += new KeyPressEventHandler(OnTextBoxKeyPress);
                this.txtMachineDef.KeyDown += new KeyEventHandler(OnTextBoxKeyDown);
                this.txtMachineDef.KeyPress += new KeyPressEventHandler(OnTextBoxKeyPress);
                this.txtOutputFolder.KeyDown += new KeyEventHandler(OnTextBoxKeyDown);
                this.txtOutputFolder.KeyPress += new KeyPressEventHandler(OnTextBoxKeyPress);

                // Captions from the resource strings replace whatever text the designer resources
                // gave these items.
                this.btnOptions.Text = ResourceStrings.ApplicationStrings.CurrentOptions;
                this.btnNesting.Text = ResourceStrings.ApplicationStrings.NestingMenuItem;
                this.btnNewStrategy.Text = ResourceStrings.ApplicationStrings.NewStrategy;
                this.btnEditStrategy.Text = ResourceStrings.ApplicationStrings.EditStrategy;
                this.btnLabelsReports.Text = ResourceStrings.ApplicationStrings.LabelsAndReportsMenuItem;
                this.btnClearCutlist.Text = ResourceStrings.ApplicationStrings.ClearCutlistMenuItem;
                this.mnuAboutMastercamAtp.Text = ResourceStrings.ApplicationStrings.AboutMastercamATPMenuItem;
                this.mnuClearCutlist.Text = ResourceStrings.ApplicationStrings.ClearCutlistMenuItem;
                this.mnuEditStrategy.Text = ResourceStrings.ApplicationStrings.EditStrategy;
                this.mnuExit.Text = ResourceStrings.ApplicationStrings.ExitMenuItem;
                this.mnuFileMain.Text = ResourceStrings.ApplicationStrings.FileMenuItem;
                this.mnuHelpMain.Text = ResourceStrings.ApplicationStrings.HelpMenuItem;
                this.mnuLabelsReports.Text = ResourceStrings.ApplicationStrings.LabelsAndReportsMenuItem;
                this.mnuMastercamAtpHelp.Text = ResourceStrings.ApplicationStrings.MastercamATPHelpMenuItem;
                this.mnuNesting.Text = ResourceStrings.ApplicationStrings.NestingMenuItem;
                this.mnuNewStrategy.Text = ResourceStrings.ApplicationStrings.NewStrategy;
                this.mnuOptions.Text = ResourceStrings.ApplicationStrings.CurrentOptions;

                // Clears any cutlist data the manager still holds from earlier use, so the empty
                // grid matches the manager's state.
                SingletonBehaviour<CutlistManager>.Instance.Reset();

                this.FixFlatStyleEx();
            }
            catch (Exception mex)
            {
                // Load errors are shown only outside automated testing; the form still opens with
                // whatever was set before the failure.
                if (SingletonBehaviour<ATFService>.Instance.AutomatedTestingEnabled == false)
                {
                    DialogManager.Exception(SingletonBehaviour<UtilityService>.Instance.GetMastercamException(mex));
                }
            }
            finally
            {
                // Cleared here even if loading threw or no change event was raised, so a later
                // user change is never taken for the loading one.
                formIsLoading = false;
            }
        }

        /// <summary>
        /// Method to react to the AfterRowsDeleted event.
        /// </summary>
        /// <param name="sender">The control raising the event.</param>
        /// <param name="e">The event arguments.</param>
        private void OnCutlistAfterRowsDeleted(object sender, EventArgs e)
        {
            // AcceptChanges makes the deletions final in the DataSet, removing rows in the Deleted
            // state. Rebinding the same set then refreshes the grid from it.
            DataSet originalDS = (DataSet)this.grdCutlist.DataSource;
            originalDS.AcceptChanges();

            this.grdCutlist.DataSource = originalDS;
        }

        /// <summary>
        /// Method to react to the BeforeCellDeactivate event.
        /// </summary>
        /// <param name="sender">The control raising the event.</param>
        /// <param name="e">The event arguments.</param>
        private void OnCutlistBeforeCellDeactivate(object sender, CancelEventArgs e)
        {
            // Nothing to do unless the last edit was rejected.
            if (this.c_cellBadCell == null)
                return;

            // Cancelling the deactivation keeps focus on the grid. The rejected cell is
            // reactivated in edit mode, and the field is cleared so the next attempt to leave is
            // allowed.
            e.Cancel = true;
            this.grdCutlist.ActiveCell = this.c_cellBadCell;
            this.grdCutlist.PerformAction(Infragistics.Win.UltraWinGrid.UltraGridAction.EnterEditMode, false, false);
            this.c_cellBadCell = null;
        }

        /// <summary>
        /// Method to react to the BeforeCellUpdate event.
        /// </summary>
        /// <param name="sender">The control raising the event.</param>
        /// <param name="e">The event arguments.</param>
        private void OnCutlistBeforeCellUpdate(object sender, Infragistics.Win.UltraWinGrid.BeforeCellUpdateEventArgs e)
        {
            // Create a case for each column.
            switch (e.Cell.Column.Key)
            {
                // Priority is checked with the full event data, and a failure stores the cell for
                // the focus handlers and cancels, keeping the old value. Every case in this switch
                // follows the same pattern, and only accepted edits are painted red and bold.
                case "Priority":
                    if (!ValidationManager.IsValidPriority(e))
                    {
                        this.c_cellBadCell = e.Cell;
                        e.Cancel = true;
                        return;
                    }

                    ShowUpdated(e.Cell, Color.Red, DefaultableBoolean.True);
                    break;
                // Width and Length exist in both bands, so edits in either band only need the new
                // value's text to be numeric.
                case "Width":
                case "Length":
                    if (!ValidationManager.IsNumeric(e.NewValue.ToString()))
                    {
                        this.c_cellBadCell = e.Cell;
                        e.Cancel = true;
                        return;
                    }

                    ShowUpdated(e.Cell, Color.Red, DefaultableBoolean.True);
                    break;
                // Speed and Feed (material band) share the quantity check with the part band's Qty
                // column.
                case "Speed":
                case "Qty":
                case "Feed":
                    if (!ValidationManager.IsValidQuantityOne(e))
                    {
                        this.c_cellBadCell = e.Cell;
                        e.Cancel = true;
                        return;
                    }

                    ShowUpdated(e.Cell, Color.Red, DefaultableBoolean.True);
                    break;
                // The material band's Quantity uses a different check from the part band's Qty.
                case "Quantity":
                    if (!ValidationManager.IsValidQuantity(e))
                    {
                        this.c_cellBadCell = e.Cell;
                        e.Cancel = true;
                        return;
                    }

                    ShowUpdated(e.Cell, Color.Red, DefaultableBoolean.True);
                    break;
                case "Angle":
                    if (!ValidationManager.IsAngle(e))
                    {
                        this.c_cellBadCell = e.Cell;
                        e.Cancel = true;
                        return;
                    }

                    ShowUpdated(e.Cell, Color.Red, DefaultableBoolean.True);
                    break;
                // Columns not named above are accepted without any check and without the red, bold
                // mark.
                default:
                    break;
            }
        }

        /// <summary>
        /// Method to react to the InitializeLayout event of the UltraGrid.
        /// </summary>
        /// <param name="sender">The control raising the event.</param>
        /// <param name="e">The event arguments.</param>
        private void OnDataGridInitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            // Runs each time a data source is bound. Clicking a header selects the column instead
            // of sorting by it.
            e.Layout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.Select;
            this.grdCutlist.DisplayLayout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.Solid;
            this.grdCutlist.Text = string.Empty;
            this.grdCutlist.SupportThemes = true;
            // Expands every row in all bands, so the parts are shown under each material straight
            // away.
            this.grdCutlist.Rows.ExpandAll(true);

            //Sort the parts by their third column in ascending order.
            this.grdCutlist.DisplayLayout.Bands[1].Columns[2].SortIndicator = Infragistics.Win.UltraWinGrid.SortIndicator.Ascending;

            // Material head band customizations.
            e.Layout.Bands[0].Columns["Grain"].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownValidate;
            // With DropDownValidate, a Grain entry must match a value in the drop-down list. Its
            // data source and members are set just after the list is attached.
            e.Layout.Bands[0].Columns["Grain"].ValueList = this.cboMaterialGrain;
            e.Layout.Bands[0].Columns["Grain"].CalculateAutoResizeWidth(Infragistics.Win.UltraWinGrid.PerformAutoSizeType.VisibleRows, true);
            e.Layout.Bands[0].Columns["Grain"].ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle.Always;
            // Value and display both use the table's "Grain" column, so the value stored in the
            // cell is the same as the text shown.
            this.cboMaterialGrain.DataSource = SingletonBehaviour<DataTableManager>.Instance.MakeMaterialGrainSelectionTable();
            this.cboMaterialGrain.ValueMember = "Grain";
            this.cboMaterialGrain.DisplayMember = "Grain";

            // Columns are looked up by key, so these lines depend on the column names in the
            // DataTableManager data set.
            e.Layout.Bands[0].Columns["Material"].Header.Caption = ResourceStrings.ApplicationStrings.Material;
            e.Layout.Bands[0].Columns["Conventional Cutting Direction"].Header.Caption = ResourceStrings.ApplicationStrings.MaterialConventionalCuttingDirectionGridHeader;
            e.Layout.Bands[0].Columns["Width"].Header.Caption = ResourceStrings.ApplicationStrings.Width;
            e.Layout.Bands[0].Columns["Length"].Header.Caption = ResourceStrings.ApplicationStrings.Length;
            e.Layout.Bands[0].Columns["Quantity"].Header.Caption =  ResourceStrings.ApplicationStrings.Quantity;
            e.Layout.Bands[0].Columns["Grain"].Header.Caption = ResourceStrings.ApplicationStrings.Grain;
            e.Layout.Bands[0].Columns["Speed"].Header.Caption = ResourceStrings.ApplicationStrings.SpeedOverride;
            e.Layout.Bands[0].Columns["Feed"].Header.Caption = ResourceStrings.ApplicationStrings.FeedOverride;
            // Id and object columns stay in the data for processing but are hidden from the user.
            e.Layout.Bands[0].Columns["MaterialId"].Hidden = true;
            e.Layout.Bands[0].Columns["TheMaterialObject"].Hidden = true;

            // Part head band customizations.
            e.Layout.Bands[1].Override.ColumnAutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.AllRowsInBand;

            // The part band's columns are captioned from the resource strings, one line per column
            // key in the data set.
            e.Layout.Bands[1].Columns["Material"].Header.Caption = ResourceStrings.ApplicationStrings.Material;
            e.Layout.Bands[1].Columns["FileName"].Header.Caption = ResourceStrings.ApplicationStrings.Filename;
            e.Layout.Bands[1].Columns["Description"].Header.Caption = ResourceStrings.ApplicationStrings.Description;
            e.Layout.Bands[1].Columns["Width"].Header.Caption = ResourceStrings.ApplicationStrings.Width;
            e.Layout.Bands[1].Columns["Length"].Header.Caption = ResourceStrings.ApplicationStrings.Length;
            e.Layout.Bands[1].Columns["Thickness"].Header.Caption = ResourceStrings.ApplicationStrings.Thickness;
            e.Layout.Bands[1].Columns["Unit#"].Header.Caption =  ResourceStrings.ApplicationStrings.PartUnitNumberGridHeader;
            e.Layout.Bands[1].Columns["Qty"].Header.Caption = ResourceStrings.ApplicationStrings.PartQuantityGridHeader;
            e.Layout.Bands[1].Columns["Rotate"].Header.Caption = ResourceStrings.ApplicationStrings.PartRotateGridHeader;
            e.Layout.Bands[1].Columns["Angle"].Header.Caption = ResourceStrings.ApplicationStrings.Angle;
            e.Layout.Bands[1].Columns["Mirror"].Header.Caption = ResourceStrings.ApplicationStrings.Mirror;
            e.Layout.Bands[1].Columns["Face"].Header.Caption = ResourceStrings.ApplicationStrings.PartFaceGridHeader;
            e.Layout.Bands[1].Columns["FaceDependent"].Header.Caption = ResourceStrings.ApplicationStrings.PartFaceDependencyHeader;
            e.Layout.Bands[1].Columns["PathToFile"].Header.Caption = ResourceStrings.ApplicationStrings.PartPathToFileGridHeader;
            e.Layout.Bands[1].Columns["Priority"].Header.Caption = ResourceStrings.ApplicationStrings.Priority;
            e.Layout.Bands[1].Columns["Include"].Header.Caption = ResourceStrings.ApplicationStrings.PartIncludeGridHeader;
            e.Layout.Bands[1].Columns["Custom1"].Header.Caption = ResourceStrings.ApplicationStrings.Custom1;
            e.Layout.Bands[1].Columns["Custom2"].Header.Caption = ResourceStrings.ApplicationStrings.Custom2;
            e.Layout.Bands[1].Columns["Custom3"].Header.Caption = ResourceStrings.ApplicationStrings.Custom3;
            e.Layout.Bands[1].Columns["Custom4"].Header.Caption = ResourceStrings.ApplicationStrings.Custom4;
            e.Layout.Bands[1].Columns["Custom5"].Header.Caption = ResourceStrings.ApplicationStrings.Custom5;
            e.Layout.Bands[1].Columns["Custom6"].Header.Caption = ResourceStrings.ApplicationStrings.Custom6;
            e.Layout.Bands[1].Columns["Custom7"].Header.Caption = ResourceStrings.ApplicationStrings.Custom7;
            e.Layout.Bands[1].Columns["Custom8"].Header.Caption = ResourceStrings.ApplicationStrings.Custom8;
            e.Layout.Bands[1].Columns["Custom9"].Header.Caption = ResourceStrings.ApplicationStrings.Custom9;
            e.Layout.Bands[1].Columns["Custom10"].Header.Caption = ResourceStrings.ApplicationStrings.Custom10;

            // Material is captioned above but hidden here, along with the ids, the file path and
            // the part object.
            e.Layout.Bands[1].Columns["PartId"].Hidden = true;
            e.Layout.Bands[1].Columns["MaterialId"].Hidden = true;
            e.Layout.Bands[1].Columns["Material"].Hidden = true;
            e.Layout.Bands[1].Columns["PathToFile"].Hidden = true;
            e.Layout.Bands[1].Columns["PartObject"].Hidden = true;

            // Hide the custom columns if not selected.
            if (this.definition.CustomColumns.ToUpper() == "FALSE")
            {
                // The ten custom columns are hidden only when CustomColumns reads "false" in any
                // letter case. Any other value, including an empty string, leaves them visible.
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
            }

            // FaceDependent is only shown for the solid ultimate product type.
            bool showFaceDependent = this.definition.Product == CabinetProduct.CabinetVisionSolidUltimate;
            // FaceDependent is visible only when the definition's product is the solid ultimate
            // type, and hidden for every other product.
            e.Layout.Bands[1].Columns["FaceDependent"].Hidden = !showFaceDependent;
        }

        /// <summary>
        /// Method to react to the KeyUp event when data grid is in edit mode.
        /// </summary>
        /// <param name="sender">The control raising the event.</param>
        /// <param name="e">The event arguments.</param>
        private void OnCutlistKeyUp(object sender, KeyEventArgs e)
        {
            // Same recovery as OnCutlistBeforeCellDeactivate, for keyboard navigation. The key is
            // also marked handled so it has no further effect.
            if (this.c_cellBadCell == null)
                return;

            e.Handled = true;
            this.grdCutlist.ActiveCell = this.c_cellBadCell;
            this.grdCutlist.PerformAction(Infragistics.Win.UltraWinGrid.UltraGridAction.EnterEditMode, false, false);
            this.c_cellBadCell = null;
        }

        /// <summary>
        /// Method to react to the MouseUp event when in data grid edit mode.
        /// </summary>
        /// <param name="sender">The control raising the event.</param>
        /// <param name="e">The event arguments.</param>
        private void OnCutlistMouseUp(object sender, MouseEventArgs e)
        {
            // Same recovery for mouse clicks, without any event to cancel.
            if (this.c_cellBadCell == null)
                return;

            this.grdCutlist.ActiveCell = this.c_cellBadCell;
            this.grdCutlist.PerformAction(Infragistics.Win.UltraWinGrid.UltraGridAction.EnterEditMode, false, false);
            this.c_cellBadCell = null;
        }

        /// <summary>
        /// Method to clear the <see cref="UltraGrid" /> Cutlist data grid.
        /// </summary>
        /// <param name="sender">The control raising the event.</param>
        /// <param name="e">The event arguments.</param>
        private void OnClearCutlist(object sender, System.EventArgs e)
        {
            // The confirmation is asked only when material rows exist. An empty grid is cleared
            // without a prompt.
            if (this.grdCutlist.Rows.Count > 0)
            {
                DialogResult result = MessageBox.Show(this, ResourceStrings.ApplicationStrings.ClearGridPrompt,
                    ResourceStrings.ApplicationStrings.ApplicationTitle,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result == DialogResult.No)
                    return;
            }

            // The grid, the cutlist path and the manager are cleared together. The definition's
            // Cutlist value changes only when Commit next reads the now empty text box.
            this.grdCutlist.DataSource = null;
            this.grdCutlist.Text = null;
            this.txtCutlist.SetFilePathTextEx(string.Empty);
            SingletonBehaviour<CutlistManager>.Instance.Reset();
        }

        /// <summary>
        /// Method to set the nesting options manually.
        /// </summary>
        /// <param name="sender">The control raising the event.</param>
        /// <param name="e">The event arguments.</param>
        private void OnSetNestingOptions(object sender, System.EventArgs e)
        {
            // Whatever Definition the options dialog returns becomes the form's definition from
            // now on.
            this.definition = SingletonBehaviour<UtilityService>.Instance.UpdateNestingOptions(this, this.definition);
        }

        /// <summary>
        /// Method to add a new parsing strategy.
        /// </summary>
        /// <param name="sender">The control raising the event.</param>
        /// <param name="e">The event arguments.</param>
        private void OnAddStrategy(object sender, System.EventArgs e)
        {
            // Only the text box is updated. The definition picks up the new strategy path at the
            // next Commit.
            string file = SingletonBehaviour<ATPManager>.Instance.AddStrategy(this, this.definition);
            if (!string.IsNullOrEmpty(file) && System.IO.File.Exists(file))
            {
                this.txtActiveStrategy.SetFilePathTextEx(file);
            }
        }

        /// <summary>
        /// Method to edit an existing strategy file.
        /// </summary>
        /// <param name="sender">The control raising the event.</param>
        /// <param name="e">The event arguments.</param>
        private void OnEditStrategy(object sender, System.EventArgs e)
        {
            // The current path is validated first. When validation fails the editor is not opened
            // and the error text is shown instead.
            string strat = this.txtActiveStrategy.GetFilePathValueEx();

            string error;
            if (SingletonBehaviour<ATPManager>.Instance.ValidateStrategyPaths(strat, out error))
            {
                // The editor may return another file; it replaces the box text only if it exists.
                strat = SingletonBehaviour<ATPManager>.Instance.EditStrategy(this, strat, this.definition);
            
                if (!string.IsNullOrEmpty(strat) && File.Exists(strat))
                {
                    this.txtActiveStrategy.SetFilePathTextEx(strat);
                }
            }
            else
            {
                SingletonBehaviour<UtilityService>.Instance.DisplayMessage(error);
            }
        }

        /// <summary>
        /// Method to set labels and reports.
        /// </summary>
        /// <param name="sender">The control raising the event.</param>
        /// <param name="e">The event arguments.</param>
        private void OnSetLabelsReports(object sender, System.EventArgs e)
        {
            // Opens the report viewer without passing the definition or the grid.
            ReportManager.LaunchReportViewer();
        }

        /// <summary>
        /// Method to set the post, nesting, misc options form.
        /// </summary>
        /// <param name="sender">The control raising the event.</param>
        /// <param name="e">The event arguments.</param>
        private void OnSetOptions(object sender, System.EventArgs e)
        {
            // As with nesting, the returned Definition replaces the form's own.
            this.definition = SingletonBehaviour<UtilityService>.Instance.UpdateOptions(this, this.definition);
        }

        /// <summary>
        /// Method to close this <see cref="MainView" />.
        /// </summary>
        /// <param name="sender">The control raising the event.</param>
        /// <param name="e">The event arguments.</param>
        private void OnCloseMe(object sender, System.EventArgs e)
        {
            // Removing with a new delegate works, because delegates compare equal when they have
            // the same target and method. The list mirrors the one attached in OnViewLoad.
            this.mnuAboutMastercamAtp.Click -= new EventHandler(this.OnShowAbout);
            this.mnuClearCutlist.Click -= new EventHandler(this.OnClearCutlist);
            this.btnClearCutlist.Click -= new EventHandler(this.OnClearCutlist);
            this.mnuExit.Click -= new EventHandler(this.OnCloseMe);
            this.cmdClose.Click -= new EventHandler(this.OnCloseMe);
            this.mnuLabelsReports.Click -= new EventHandler(this.OnSetLabelsReports);
            this.btnLabelsReports.Click -= new EventHandler(this.OnSetLabelsReports);
            this.mnuMastercamAtpHelp.Click -= new EventHandler(this.OnShowHelp);
            this.cmdHelp.Click -= new EventHandler(this.OnShowHelp);
            this.mnuNesting.Click -= new EventHandler(this.OnSetNestingOptions);
            this.btnNesting.Click -= new EventHandler(this.OnSetNestingOptions);
            this.mnuNewStrategy.Click -= new EventHandler(this.OnAddStrategy);
            this.btnNewStrategy.Click -= new EventHandler(this.OnAddStrategy);
            this.mnuEditStrategy.Click -= new EventHandler(this.OnEditStrategy);
            this.btnEditStrategy.Click -= new EventHandler(this.OnEditStrategy);
            this.mnuOptions.Click -= new EventHandler(this.OnSetOptions);
            this.btnOptions.Click -= new EventHandler(this.OnSetOptions);

            this.txtCutlist.KeyDown -= new KeyEventHandler(this.OnTextBoxKeyDown);
            this.txtCutlist.KeyPress -= new KeyPressEventHandler(this.OnTextBoxKeyPress);
            this.txtActiveStrategy.KeyDown -= new KeyEventHandler(this.OnTextBoxKeyDown);
            this.txtActiveStrategy.KeyPress -= new KeyPressEventHandler(this.OnTextBoxKeyPress);
            this.txtMachineDef.KeyDown -= new KeyEventHandler(this.OnTextBoxKeyDown);
            this.txtMachineDef.KeyPress -= new KeyPressEventHandler(this.OnTextBoxKeyPress);
            this.txtOutputFolder.KeyDown -= new KeyEventHandler(this.OnTextBoxKeyDown);
            this.txtOutputFolder.KeyPress -= new KeyPressEventHandler(this.OnTextBoxKeyPress);

            // Closes the form after every handler attached in OnViewLoad has been removed.
            Close();
        }

        /// <summary>
        /// Method to show help.
        /// </summary>
        /// <param name="sender">The control raising the event.</param>
        /// <param name="e">The event arguments.</param>
        private void OnShowHelp(object sender, System.EventArgs e)
        {
            // Menu and button help open a different page from the F1 key in OnViewKeyDown.
            HelpBrowser.Show("Machine\\Mastercam_ATP_Cutlist_Configurations.htm");
        }

        /// <summary>
        /// Method to show the about information.
        /// </summary>
        /// <param name="sender">The control raising the event.</param>
        /// <param name="e">The event arguments.</param>
        private void OnShowAbout(object sender, System.EventArgs e)
        {
            // The about dialog is shown modally over this form and disposed when it closes.
            using (frmAbout about = new frmAbout())
                about.ShowDialog(this);
        }

        /// <summary>
        /// Method to suppress and handle the key press event.
        /// </summary>
        /// <param name="sender">The control raising the event.</param>
        /// <param name="e">The event arguments.</param>
        private void OnTextBoxKeyPress(object sender, KeyPressEventArgs e)
        {
            // Marks each typed character as handled, so it is not inserted into the path box.
            e.Handled = true;
        }

        /// <summary>
        /// Method to suppress and handle the key down event.
        /// </summary>
        /// <param name="sender">The control raising the event.</param>
        /// <param name="e">The event arguments.</param>
        private void OnTextBoxKeyDown(object sender, KeyEventArgs e)
        {
            // Attached to the same four path boxes as the key-press handler, and removed with it
            // in OnCloseMe.
            e.Handled = true;
        }

        /// <summary>
        /// Method to handle the TextChanged event.
        /// </summary>
        /// <param name="sender">The control raising the event.</param>
        /// <param name="e">The event parameters.</param>
        private void OnOutputFolderTextChanged(object sender, System.EventArgs e)
        {
            // The current text is passed back through SetFilePathTextEx, and the same text is
            // stored as the last selected output directory in the definition.
            this.txtOutputFolder.SetFilePathTextEx(this.txtOutputFolder.Text);
            this.definition.MySettings.LastSelectedOutputDirectory = this.txtOutputFolder.Text;
        }
        #endregion Methods
    }
}
