namespace FENROVAN.UI
{
    partial class MastercamView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Infragistics.Win.UltraWinGrid.UltraGridCell c_cellBadCell;
        private Infragistics.Win.UltraWinGrid.UltraDropDown cboMaterialGrain;
        private System.Windows.Forms.Button cmdClose;
        private System.Windows.Forms.Button cmdHelp;
        private System.Windows.Forms.Button cmdMachineDef;
        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.Button cmdOutputFolder;
        private System.Windows.Forms.Button cmdSelectStrategy;
        private System.Windows.Forms.Button cmdUpdateXML;
        private System.Windows.Forms.GroupBox fraFilesList;
        private System.Windows.Forms.Panel frmMain_Fill_Panel;
        private Infragistics.Win.UltraWinGrid.UltraGrid grdFilesList;
        private System.Windows.Forms.Label lblActiveConfig;
        private System.Windows.Forms.Label lblActiveStrategy;
        private System.Windows.Forms.Label lblMachineDefinition;
        private System.Windows.Forms.Label lblOutputFolder;
        private System.Windows.Forms.GroupBox raCurrSettings;
        private System.Windows.Forms.MenuStrip menuStripMain;
        private System.Windows.Forms.ToolStripMenuItem mnuFileMain;
        private System.Windows.Forms.ToolStripMenuItem mnuJobInformation;
        private System.Windows.Forms.ToolStripMenuItem mnuClearCutlist;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem mnuExit;
        private System.Windows.Forms.ToolStripMenuItem mnuSetupMain;
        private System.Windows.Forms.ToolStripMenuItem mnuNesting;
        private System.Windows.Forms.ToolStripMenuItem mnuNewStrategy;
        private System.Windows.Forms.ToolStripMenuItem mnuLabelsReports;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem mnuOptions;
        private System.Windows.Forms.ToolStripMenuItem mnuHelpMain;
        private System.Windows.Forms.ToolStripMenuItem mnuMastercamAtpHelp;
        private System.Windows.Forms.ToolStripMenuItem mnuAboutMastercamAtp;
        private System.Windows.Forms.ToolStrip toolStripMain;
        private System.Windows.Forms.ToolStripButton btnOptions;
        private System.Windows.Forms.ToolStripButton btnNesting;
        private System.Windows.Forms.ToolStripButton btnNewStrategy;
        private System.Windows.Forms.ToolStripButton btnLabelsReports;
        private System.Windows.Forms.ToolStripButton btnJobInformation;
        private System.Windows.Forms.ToolStripButton btnAddMaterial;
        private System.Windows.Forms.ToolStripButton btnClearCutlist;
        private System.Windows.Forms.ToolStripContainer toolStripContainerMain;
        private System.Windows.Forms.ToolStripMenuItem mnuAddMaterial;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem mnuEditStrategy;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripButton btnEditStrategy;
        private System.Windows.Forms.ComboBox cboActiveConfig;
        private System.Windows.Forms.TextBox txtActiveStrategy;
        private System.Windows.Forms.TextBox txtMachineDef;
        private System.Windows.Forms.TextBox txtOutputFolder;
        private System.Windows.Forms.ToolStripButton btnOpenCutlist;
        private System.Windows.Forms.ToolStripButton btnSaveCutlist;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
        private System.Windows.Forms.ToolStripMenuItem mnuOpenCutlist;
        private System.Windows.Forms.ToolStripMenuItem mnuSaveCutlist;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MastercamView));
            this.toolStripContainerMain = new System.Windows.Forms.ToolStripContainer();
            this.frmMain_Fill_Panel = new System.Windows.Forms.Panel();
            this.cboActiveConfig = new System.Windows.Forms.ComboBox();
            this.cmdUpdateXML = new System.Windows.Forms.Button();
            this.lblActiveConfig = new System.Windows.Forms.Label();
            this.cmdOK = new System.Windows.Forms.Button();
            this.cmdClose = new System.Windows.Forms.Button();
            this.cmdHelp = new System.Windows.Forms.Button();
            this.fraFilesList = new System.Windows.Forms.GroupBox();
            this.cboMaterialGrain = new Infragistics.Win.UltraWinGrid.UltraDropDown();
            this.grdFilesList = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.raCurrSettings = new System.Windows.Forms.GroupBox();
            this.txtActiveStrategy = new System.Windows.Forms.TextBox();
            this.txtMachineDef = new System.Windows.Forms.TextBox();
            this.txtOutputFolder = new System.Windows.Forms.TextBox();
            this.cmdMachineDef = new System.Windows.Forms.Button();
            this.cmdOutputFolder = new System.Windows.Forms.Button();
            this.cmdSelectStrategy = new System.Windows.Forms.Button();
            this.lblMachineDefinition = new System.Windows.Forms.Label();
            this.lblOutputFolder = new System.Windows.Forms.Label();
            this.lblActiveStrategy = new System.Windows.Forms.Label();
            this.menuStripMain = new System.Windows.Forms.MenuStrip();
            this.mnuFileMain = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAddMaterial = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuJobInformation = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuOpenCutlist = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSaveCutlist = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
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
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.btnNesting = new System.Windows.Forms.ToolStripButton();
            this.btnNewStrategy = new System.Windows.Forms.ToolStripButton();
            this.btnEditStrategy = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.btnLabelsReports = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.btnJobInformation = new System.Windows.Forms.ToolStripButton();
            this.btnAddMaterial = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.btnOpenCutlist = new System.Windows.Forms.ToolStripButton();
            this.btnSaveCutlist = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.btnClearCutlist = new System.Windows.Forms.ToolStripButton();
            this.toolStripContainerMain.ContentPanel.SuspendLayout();
            this.toolStripContainerMain.TopToolStripPanel.SuspendLayout();
            this.toolStripContainerMain.SuspendLayout();
            this.frmMain_Fill_Panel.SuspendLayout();
            this.fraFilesList.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cboMaterialGrain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdFilesList)).BeginInit();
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
            this.frmMain_Fill_Panel.BackColor = System.Drawing.Color.Transparent;
            this.frmMain_Fill_Panel.Controls.Add(this.cboActiveConfig);
            this.frmMain_Fill_Panel.Controls.Add(this.cmdUpdateXML);
            this.frmMain_Fill_Panel.Controls.Add(this.lblActiveConfig);
            this.frmMain_Fill_Panel.Controls.Add(this.cmdOK);
            this.frmMain_Fill_Panel.Controls.Add(this.cmdClose);
            this.frmMain_Fill_Panel.Controls.Add(this.cmdHelp);
            this.frmMain_Fill_Panel.Controls.Add(this.fraFilesList);
            this.frmMain_Fill_Panel.Controls.Add(this.raCurrSettings);
            this.frmMain_Fill_Panel.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.frmMain_Fill_Panel, "frmMain_Fill_Panel");
            this.frmMain_Fill_Panel.Name = "frmMain_Fill_Panel";
            // 
            // cboActiveConfig
            // 
            resources.ApplyResources(this.cboActiveConfig, "cboActiveConfig");
            this.cboActiveConfig.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboActiveConfig.FormattingEnabled = true;
            this.cboActiveConfig.Name = "cboActiveConfig";
            this.cboActiveConfig.SelectedIndexChanged += new System.EventHandler(this.OnActiveConfigurationSelectionChanged);
            // 
            // cmdUpdateXML
            // 
            resources.ApplyResources(this.cmdUpdateXML, "cmdUpdateXML");
            this.cmdUpdateXML.Image = global::FENROVAN.Properties.Resources.Apply_24;
            this.cmdUpdateXML.Name = "cmdUpdateXML";
            this.cmdUpdateXML.Click += new System.EventHandler(this.OnApplyChanges);
            // 
            // lblActiveConfig
            // 
            resources.ApplyResources(this.lblActiveConfig, "lblActiveConfig");
            this.lblActiveConfig.Name = "lblActiveConfig";
            this.lblActiveConfig.Tag = "114";
            // 
            // cmdOK
            // 
            resources.ApplyResources(this.cmdOK, "cmdOK");
            this.cmdOK.Image = global::FENROVAN.Properties.Resources.OK_24;
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Click += new System.EventHandler(this.OnProcessFiles);
            // 
            // cmdClose
            // 
            resources.ApplyResources(this.cmdClose, "cmdClose");
            this.cmdClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdClose.Image = global::FENROVAN.Properties.Resources.Cancel_24;
            this.cmdClose.Name = "cmdClose";
            this.cmdClose.Click += new System.EventHandler(this.OnClose);
            // 
            // cmdHelp
            // 
            resources.ApplyResources(this.cmdHelp, "cmdHelp");
            this.cmdHelp.Image = global::FENROVAN.Properties.Resources.Help_24;
            this.cmdHelp.Name = "cmdHelp";
            // 
            // fraFilesList
            // 
            resources.ApplyResources(this.fraFilesList, "fraFilesList");
            this.fraFilesList.Controls.Add(this.cboMaterialGrain);
            this.fraFilesList.Controls.Add(this.grdFilesList);
            this.fraFilesList.Name = "fraFilesList";
            this.fraFilesList.TabStop = false;
            this.fraFilesList.Tag = "290";
            // 
            // cboMaterialGrain
            // 
            this.cboMaterialGrain.Cursor = System.Windows.Forms.Cursors.Default;
            this.cboMaterialGrain.DisplayMember = "";
            resources.ApplyResources(this.cboMaterialGrain, "cboMaterialGrain");
            this.cboMaterialGrain.Name = "cboMaterialGrain";
            this.cboMaterialGrain.ValueMember = "";
            // 
            // grdFilesList
            // 
            resources.ApplyResources(this.grdFilesList, "grdFilesList");
            this.grdFilesList.Cursor = System.Windows.Forms.Cursors.Default;
            this.grdFilesList.DisplayLayout.AutoFitColumns = true;
            this.grdFilesList.Name = "grdFilesList";
            this.grdFilesList.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.OnDataGridInitializeLayout);
            this.grdFilesList.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.OnFilesListInitializeRow);
            this.grdFilesList.AfterRowsDeleted += new System.EventHandler(this.OnFilesListAfterRowsDeleted);
            this.grdFilesList.ClickCellButton += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.OnFilesListClickCellButton);
            this.grdFilesList.BeforeCellDeactivate += new System.ComponentModel.CancelEventHandler(this.OnFilesListBeforeCellDeactivate);
            this.grdFilesList.BeforeCellUpdate += new Infragistics.Win.UltraWinGrid.BeforeCellUpdateEventHandler(this.OnFilesListBeforeCellUpdate);
            this.grdFilesList.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnFilesListKeyUp);
            this.grdFilesList.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnFilesListMouseUp);
            // 
            // raCurrSettings
            // 
            resources.ApplyResources(this.raCurrSettings, "raCurrSettings");
            this.raCurrSettings.Controls.Add(this.txtActiveStrategy);
            this.raCurrSettings.Controls.Add(this.txtMachineDef);
            this.raCurrSettings.Controls.Add(this.txtOutputFolder);
            this.raCurrSettings.Controls.Add(this.cmdMachineDef);
            this.raCurrSettings.Controls.Add(this.cmdOutputFolder);
            this.raCurrSettings.Controls.Add(this.cmdSelectStrategy);
            this.raCurrSettings.Controls.Add(this.lblMachineDefinition);
            this.raCurrSettings.Controls.Add(this.lblOutputFolder);
            this.raCurrSettings.Controls.Add(this.lblActiveStrategy);
            this.raCurrSettings.Name = "raCurrSettings";
            this.raCurrSettings.TabStop = false;
            this.raCurrSettings.Tag = "306";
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
            this.cmdSelectStrategy.Image = global::FENROVAN.Properties.Resources.Open;
            this.cmdSelectStrategy.Name = "cmdSelectStrategy";
            this.cmdSelectStrategy.Click += new System.EventHandler(this.OnStrategySelect);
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
            this.mnuAddMaterial,
            this.mnuJobInformation,
            this.toolStripSeparator3,
            this.mnuOpenCutlist,
            this.mnuSaveCutlist,
            this.toolStripSeparator11,
            this.mnuClearCutlist,
            this.toolStripSeparator1,
            this.mnuExit});
            this.mnuFileMain.Name = "mnuFileMain";
            resources.ApplyResources(this.mnuFileMain, "mnuFileMain");
            // 
            // mnuAddMaterial
            // 
            this.mnuAddMaterial.Image = global::FENROVAN.Properties.Resources.AddMaterial;
            this.mnuAddMaterial.Name = "mnuAddMaterial";
            resources.ApplyResources(this.mnuAddMaterial, "mnuAddMaterial");
            // 
            // mnuJobInformation
            // 
            this.mnuJobInformation.Image = global::FENROVAN.Properties.Resources.JobInformation;
            this.mnuJobInformation.Name = "mnuJobInformation";
            resources.ApplyResources(this.mnuJobInformation, "mnuJobInformation");
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // mnuOpenCutlist
            // 
            this.mnuOpenCutlist.Image = global::FENROVAN.Properties.Resources.Open;
            this.mnuOpenCutlist.Name = "mnuOpenCutlist";
            resources.ApplyResources(this.mnuOpenCutlist, "mnuOpenCutlist");
            // 
            // mnuSaveCutlist
            // 
            this.mnuSaveCutlist.Image = global::FENROVAN.Properties.Resources.Save;
            this.mnuSaveCutlist.Name = "mnuSaveCutlist";
            resources.ApplyResources(this.mnuSaveCutlist, "mnuSaveCutlist");
            // 
            // toolStripSeparator11
            // 
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            resources.ApplyResources(this.toolStripSeparator11, "toolStripSeparator11");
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
            this.toolStripSeparator7,
            this.btnNesting,
            this.btnNewStrategy,
            this.btnEditStrategy,
            this.toolStripSeparator6,
            this.btnLabelsReports,
            this.toolStripSeparator9,
            this.btnJobInformation,
            this.btnAddMaterial,
            this.toolStripSeparator8,
            this.btnOpenCutlist,
            this.btnSaveCutlist,
            this.toolStripSeparator10,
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
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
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
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
            // 
            // btnLabelsReports
            // 
            this.btnLabelsReports.Image = global::FENROVAN.Properties.Resources.Reports;
            resources.ApplyResources(this.btnLabelsReports, "btnLabelsReports");
            this.btnLabelsReports.Name = "btnLabelsReports";
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            resources.ApplyResources(this.toolStripSeparator9, "toolStripSeparator9");
            // 
            // btnJobInformation
            // 
            this.btnJobInformation.Image = global::FENROVAN.Properties.Resources.JobInformation;
            resources.ApplyResources(this.btnJobInformation, "btnJobInformation");
            this.btnJobInformation.Name = "btnJobInformation";
            // 
            // btnAddMaterial
            // 
            this.btnAddMaterial.Image = global::FENROVAN.Properties.Resources.AddMaterial;
            resources.ApplyResources(this.btnAddMaterial, "btnAddMaterial");
            this.btnAddMaterial.Name = "btnAddMaterial";
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            resources.ApplyResources(this.toolStripSeparator8, "toolStripSeparator8");
            // 
            // btnOpenCutlist
            // 
            this.btnOpenCutlist.Image = global::FENROVAN.Properties.Resources.Open;
            resources.ApplyResources(this.btnOpenCutlist, "btnOpenCutlist");
            this.btnOpenCutlist.Name = "btnOpenCutlist";
            // 
            // btnSaveCutlist
            // 
            this.btnSaveCutlist.Image = global::FENROVAN.Properties.Resources.Save;
            resources.ApplyResources(this.btnSaveCutlist, "btnSaveCutlist");
            this.btnSaveCutlist.Name = "btnSaveCutlist";
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            resources.ApplyResources(this.toolStripSeparator10, "toolStripSeparator10");
            // 
            // btnClearCutlist
            // 
            this.btnClearCutlist.Image = global::FENROVAN.Properties.Resources.ClearCutlist;
            resources.ApplyResources(this.btnClearCutlist, "btnClearCutlist");
            this.btnClearCutlist.Name = "btnClearCutlist";
            // 
            // MastercamView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cmdClose;
            this.Controls.Add(this.toolStripContainerMain);
            this.Name = "MastercamView";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Load += new System.EventHandler(this.OnViewLoad);
            this.toolStripContainerMain.ContentPanel.ResumeLayout(false);
            this.toolStripContainerMain.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainerMain.TopToolStripPanel.PerformLayout();
            this.toolStripContainerMain.ResumeLayout(false);
            this.toolStripContainerMain.PerformLayout();
            this.frmMain_Fill_Panel.ResumeLayout(false);
            this.fraFilesList.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cboMaterialGrain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdFilesList)).EndInit();
            this.raCurrSettings.ResumeLayout(false);
            this.raCurrSettings.PerformLayout();
            this.menuStripMain.ResumeLayout(false);
            this.menuStripMain.PerformLayout();
            this.toolStripMain.ResumeLayout(false);
            this.toolStripMain.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
