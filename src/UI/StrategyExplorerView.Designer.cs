namespace FENROVAN.UI
{
    partial class StrategyExplorerView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StrategyExplorerView));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.toolStripContainerMain = new System.Windows.Forms.ToolStripContainer();
            this.fraCurrentSettings = new System.Windows.Forms.GroupBox();
            this.txtOperationsFile = new System.Windows.Forms.TextBox();
            this.txtLevelScan = new System.Windows.Forms.TextBox();
            this.txtActiveStrategy = new System.Windows.Forms.TextBox();
            this.cmdOpenOperationsFile = new System.Windows.Forms.Button();
            this.lblOperationsFile = new System.Windows.Forms.Label();
            this.cmdOpenLevelScan = new System.Windows.Forms.Button();
            this.lblLevelScan = new System.Windows.Forms.Label();
            this.cmdOpenStrategy = new System.Windows.Forms.Button();
            this.lblActiveStrategy = new System.Windows.Forms.Label();
            this.cmdApply = new System.Windows.Forms.Button();
            this.fraFilesList = new System.Windows.Forms.GroupBox();
            this.cboOperationsList = new Infragistics.Win.UltraWinGrid.UltraDropDown();
            this.grdStrategy = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.cmdOK = new System.Windows.Forms.Button();
            this.cmdHelp = new System.Windows.Forms.Button();
            this.cmdClose = new System.Windows.Forms.Button();
            this.menuStripMain = new System.Windows.Forms.MenuStrip();
            this.mnuFileMain = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuNewStrategy = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuSave = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSaveAs = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuExit = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuStrategyMain = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuNewOperation = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuNewContourOperation = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuNewPocketOperation = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuNewEngraveOperation = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuNewCircleMillOperation = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuNewHelixBoreOperation = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuNewDrillOperation = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuNewBlockDrillOperation = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuLevelsMain = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuNewLevelScan = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAddNewLevel = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMain = new System.Windows.Forms.ToolStrip();
            this.btnNewStrategy = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.btnSave = new System.Windows.Forms.ToolStripButton();
            this.btnSaveAs = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.btnNewOperation = new System.Windows.Forms.ToolStripSplitButton();
            this.btnNewContourOperation = new System.Windows.Forms.ToolStripMenuItem();
            this.btnNewPocketOperation = new System.Windows.Forms.ToolStripMenuItem();
            this.btnNewEngraveOperation = new System.Windows.Forms.ToolStripMenuItem();
            this.btnNewCircleMillOperation = new System.Windows.Forms.ToolStripMenuItem();
            this.btnNewHelixDrillOperation = new System.Windows.Forms.ToolStripMenuItem();
            this.btnNewDrillOperation = new System.Windows.Forms.ToolStripMenuItem();
            this.btnNewBlockDrillOperation = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.btnNewLevelScan = new System.Windows.Forms.ToolStripButton();
            this.btnAddNewLevel = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.contextMenuGrid = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuMoveOperationFirst = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuMoveOperationLast = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuMoveOperationUp = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuMoveOperationDown = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuRemoveLevel = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuRemoveAllLevels = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripContainerMain.ContentPanel.SuspendLayout();
            this.toolStripContainerMain.TopToolStripPanel.SuspendLayout();
            this.toolStripContainerMain.SuspendLayout();
            this.fraCurrentSettings.SuspendLayout();
            this.fraFilesList.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cboOperationsList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdStrategy)).BeginInit();
            this.menuStripMain.SuspendLayout();
            this.toolStripMain.SuspendLayout();
            this.contextMenuGrid.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripContainerMain
            // 
            this.toolStripContainerMain.BottomToolStripPanelVisible = false;
            // 
            // toolStripContainerMain.ContentPanel
            // 
            this.toolStripContainerMain.ContentPanel.Controls.Add(this.fraCurrentSettings);
            this.toolStripContainerMain.ContentPanel.Controls.Add(this.cmdApply);
            this.toolStripContainerMain.ContentPanel.Controls.Add(this.fraFilesList);
            this.toolStripContainerMain.ContentPanel.Controls.Add(this.cmdOK);
            this.toolStripContainerMain.ContentPanel.Controls.Add(this.cmdHelp);
            this.toolStripContainerMain.ContentPanel.Controls.Add(this.cmdClose);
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
            // fraCurrentSettings
            // 
            this.fraCurrentSettings.Controls.Add(this.txtOperationsFile);
            this.fraCurrentSettings.Controls.Add(this.txtLevelScan);
            this.fraCurrentSettings.Controls.Add(this.txtActiveStrategy);
            this.fraCurrentSettings.Controls.Add(this.cmdOpenOperationsFile);
            this.fraCurrentSettings.Controls.Add(this.lblOperationsFile);
            this.fraCurrentSettings.Controls.Add(this.cmdOpenLevelScan);
            this.fraCurrentSettings.Controls.Add(this.lblLevelScan);
            this.fraCurrentSettings.Controls.Add(this.cmdOpenStrategy);
            this.fraCurrentSettings.Controls.Add(this.lblActiveStrategy);
            resources.ApplyResources(this.fraCurrentSettings, "fraCurrentSettings");
            this.fraCurrentSettings.Name = "fraCurrentSettings";
            this.fraCurrentSettings.TabStop = false;
            this.fraCurrentSettings.Tag = "113";
            // 
            // txtOperationsFile
            // 
            resources.ApplyResources(this.txtOperationsFile, "txtOperationsFile");
            this.txtOperationsFile.Name = "txtOperationsFile";
            // 
            // txtLevelScan
            // 
            resources.ApplyResources(this.txtLevelScan, "txtLevelScan");
            this.txtLevelScan.Name = "txtLevelScan";
            // 
            // txtActiveStrategy
            // 
            resources.ApplyResources(this.txtActiveStrategy, "txtActiveStrategy");
            this.txtActiveStrategy.Name = "txtActiveStrategy";
            // 
            // cmdOpenOperationsFile
            // 
            resources.ApplyResources(this.cmdOpenOperationsFile, "cmdOpenOperationsFile");
            this.cmdOpenOperationsFile.Image = global::FENROVAN.Properties.Resources.Open;
            this.cmdOpenOperationsFile.Name = "cmdOpenOperationsFile";
            this.cmdOpenOperationsFile.Click += new System.EventHandler(this.OnOpenOperationsFile);
            // 
            // lblOperationsFile
            // 
            resources.ApplyResources(this.lblOperationsFile, "lblOperationsFile");
            this.lblOperationsFile.Name = "lblOperationsFile";
            this.lblOperationsFile.Tag = "157";
            // 
            // cmdOpenLevelScan
            // 
            resources.ApplyResources(this.cmdOpenLevelScan, "cmdOpenLevelScan");
            this.cmdOpenLevelScan.Image = global::FENROVAN.Properties.Resources.Open;
            this.cmdOpenLevelScan.Name = "cmdOpenLevelScan";
            this.cmdOpenLevelScan.Click += new System.EventHandler(this.OnOpenLevelScan);
            // 
            // lblLevelScan
            // 
            resources.ApplyResources(this.lblLevelScan, "lblLevelScan");
            this.lblLevelScan.Name = "lblLevelScan";
            this.lblLevelScan.Tag = "156";
            // 
            // cmdOpenStrategy
            // 
            resources.ApplyResources(this.cmdOpenStrategy, "cmdOpenStrategy");
            this.cmdOpenStrategy.Image = global::FENROVAN.Properties.Resources.Open;
            this.cmdOpenStrategy.Name = "cmdOpenStrategy";
            this.cmdOpenStrategy.Click += new System.EventHandler(this.OnOpenStrategy);
            // 
            // lblActiveStrategy
            // 
            resources.ApplyResources(this.lblActiveStrategy, "lblActiveStrategy");
            this.lblActiveStrategy.Name = "lblActiveStrategy";
            this.lblActiveStrategy.Tag = "109";
            // 
            // cmdApply
            // 
            this.cmdApply.Image = global::FENROVAN.Properties.Resources.Apply_24;
            resources.ApplyResources(this.cmdApply, "cmdApply");
            this.cmdApply.Name = "cmdApply";
            // 
            // fraFilesList
            // 
            this.fraFilesList.Controls.Add(this.cboOperationsList);
            this.fraFilesList.Controls.Add(this.grdStrategy);
            resources.ApplyResources(this.fraFilesList, "fraFilesList");
            this.fraFilesList.Name = "fraFilesList";
            this.fraFilesList.TabStop = false;
            this.fraFilesList.Tag = "107";
            // 
            // cboOperationsList
            // 
            this.cboOperationsList.Cursor = System.Windows.Forms.Cursors.Default;
            this.cboOperationsList.DisplayMember = "";
            resources.ApplyResources(this.cboOperationsList, "cboOperationsList");
            this.cboOperationsList.Name = "cboOperationsList";
            this.cboOperationsList.ValueMember = "";
            this.cboOperationsList.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.OnOperationsListInitializeLayout);
            this.cboOperationsList.AfterCloseUp += new Infragistics.Win.UltraWinGrid.DropDownEventHandler(this.OnOperationsListAfterCloseUp);
            this.cboOperationsList.Leave += new System.EventHandler(this.OnOperationsListLeave);
            // 
            // grdStrategy
            // 
            resources.ApplyResources(this.grdStrategy, "grdStrategy");
            this.grdStrategy.Cursor = System.Windows.Forms.Cursors.Default;
            this.grdStrategy.DisplayLayout.AutoFitColumns = true;
            appearance1.BackColor = System.Drawing.Color.Red;
            appearance1.ForeColor = System.Drawing.Color.White;
            this.grdStrategy.DisplayLayout.Override.EditCellAppearance = appearance1;
            this.grdStrategy.Name = "grdStrategy";
            this.grdStrategy.AfterCellUpdate += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.OnGridAfterCellUpdate);
            this.grdStrategy.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.OnGridInitializeLayout);
            this.grdStrategy.AfterRowsDeleted += new System.EventHandler(this.OnGridAfterRowsDeleted);
            this.grdStrategy.AfterRowInsert += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.OnGridAfterRowInsert);
            this.grdStrategy.CellChange += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.OnGridCellChange);
            this.grdStrategy.ClickCellButton += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.OnGridClickCellButton);
            this.grdStrategy.AfterCellListCloseUp += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.OnGridAfterCellListCloseUp);
            this.grdStrategy.BeforeRowsDeleted += new Infragistics.Win.UltraWinGrid.BeforeRowsDeletedEventHandler(this.OnGridBeforeRowsDeleted);
            this.grdStrategy.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnGridMouseDown);
            // 
            // cmdOK
            // 
            this.cmdOK.Image = global::FENROVAN.Properties.Resources.OK_24;
            resources.ApplyResources(this.cmdOK, "cmdOK");
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Click += new System.EventHandler(this.OnOk);
            // 
            // cmdHelp
            // 
            this.cmdHelp.Image = global::FENROVAN.Properties.Resources.Help_24;
            resources.ApplyResources(this.cmdHelp, "cmdHelp");
            this.cmdHelp.Name = "cmdHelp";
            this.cmdHelp.Click += new System.EventHandler(this.OnHelp);
            // 
            // cmdClose
            // 
            this.cmdClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdClose.Image = global::FENROVAN.Properties.Resources.Cancel_24;
            resources.ApplyResources(this.cmdClose, "cmdClose");
            this.cmdClose.Name = "cmdClose";
            this.cmdClose.Click += new System.EventHandler(this.OnCloseClick);
            // 
            // menuStripMain
            // 
            resources.ApplyResources(this.menuStripMain, "menuStripMain");
            this.menuStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFileMain,
            this.mnuStrategyMain,
            this.mnuLevelsMain});
            this.menuStripMain.Name = "menuStripMain";
            // 
            // mnuFileMain
            // 
            this.mnuFileMain.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuNewStrategy,
            this.toolStripSeparator5,
            this.mnuSave,
            this.mnuSaveAs,
            this.toolStripSeparator1,
            this.mnuExit});
            this.mnuFileMain.Name = "mnuFileMain";
            resources.ApplyResources(this.mnuFileMain, "mnuFileMain");
            // 
            // mnuNewStrategy
            // 
            this.mnuNewStrategy.Image = global::FENROVAN.Properties.Resources.NewStrategy;
            this.mnuNewStrategy.Name = "mnuNewStrategy";
            resources.ApplyResources(this.mnuNewStrategy, "mnuNewStrategy");
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // mnuSave
            // 
            this.mnuSave.Image = global::FENROVAN.Properties.Resources.Save;
            this.mnuSave.Name = "mnuSave";
            resources.ApplyResources(this.mnuSave, "mnuSave");
            // 
            // mnuSaveAs
            // 
            this.mnuSaveAs.Image = global::FENROVAN.Properties.Resources.SaveAs;
            this.mnuSaveAs.Name = "mnuSaveAs";
            resources.ApplyResources(this.mnuSaveAs, "mnuSaveAs");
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
            // mnuStrategyMain
            // 
            this.mnuStrategyMain.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuNewOperation});
            this.mnuStrategyMain.Name = "mnuStrategyMain";
            resources.ApplyResources(this.mnuStrategyMain, "mnuStrategyMain");
            // 
            // mnuNewOperation
            // 
            this.mnuNewOperation.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuNewContourOperation,
            this.mnuNewPocketOperation,
            this.mnuNewEngraveOperation,
            this.mnuNewCircleMillOperation,
            this.mnuNewHelixBoreOperation,
            this.mnuNewDrillOperation,
            this.mnuNewBlockDrillOperation});
            this.mnuNewOperation.Image = global::FENROVAN.Properties.Resources.Operations;
            this.mnuNewOperation.Name = "mnuNewOperation";
            resources.ApplyResources(this.mnuNewOperation, "mnuNewOperation");
            // 
            // mnuNewContourOperation
            // 
            this.mnuNewContourOperation.Image = global::FENROVAN.Properties.Resources.Contour;
            this.mnuNewContourOperation.Name = "mnuNewContourOperation";
            resources.ApplyResources(this.mnuNewContourOperation, "mnuNewContourOperation");
            // 
            // mnuNewPocketOperation
            // 
            this.mnuNewPocketOperation.Image = global::FENROVAN.Properties.Resources.Pocket;
            this.mnuNewPocketOperation.Name = "mnuNewPocketOperation";
            resources.ApplyResources(this.mnuNewPocketOperation, "mnuNewPocketOperation");
            // 
            // mnuNewEngraveOperation
            // 
            this.mnuNewEngraveOperation.Image = global::FENROVAN.Properties.Resources.Engrave;
            this.mnuNewEngraveOperation.Name = "mnuNewEngraveOperation";
            resources.ApplyResources(this.mnuNewEngraveOperation, "mnuNewEngraveOperation");
            // 
            // mnuNewCircleMillOperation
            // 
            this.mnuNewCircleMillOperation.Image = global::FENROVAN.Properties.Resources.CircleMill;
            this.mnuNewCircleMillOperation.Name = "mnuNewCircleMillOperation";
            resources.ApplyResources(this.mnuNewCircleMillOperation, "mnuNewCircleMillOperation");
            // 
            // mnuNewHelixBoreOperation
            // 
            this.mnuNewHelixBoreOperation.Image = global::FENROVAN.Properties.Resources.HelixBore;
            this.mnuNewHelixBoreOperation.Name = "mnuNewHelixBoreOperation";
            resources.ApplyResources(this.mnuNewHelixBoreOperation, "mnuNewHelixBoreOperation");
            // 
            // mnuNewDrillOperation
            // 
            this.mnuNewDrillOperation.Image = global::FENROVAN.Properties.Resources.Drill;
            this.mnuNewDrillOperation.Name = "mnuNewDrillOperation";
            resources.ApplyResources(this.mnuNewDrillOperation, "mnuNewDrillOperation");
            // 
            // mnuNewBlockDrillOperation
            // 
            this.mnuNewBlockDrillOperation.Image = global::FENROVAN.Properties.Resources.BlockDrill;
            this.mnuNewBlockDrillOperation.Name = "mnuNewBlockDrillOperation";
            resources.ApplyResources(this.mnuNewBlockDrillOperation, "mnuNewBlockDrillOperation");
            // 
            // mnuLevelsMain
            // 
            this.mnuLevelsMain.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuNewLevelScan,
            this.mnuAddNewLevel});
            this.mnuLevelsMain.Name = "mnuLevelsMain";
            resources.ApplyResources(this.mnuLevelsMain, "mnuLevelsMain");
            // 
            // mnuNewLevelScan
            // 
            this.mnuNewLevelScan.Image = global::FENROVAN.Properties.Resources.NewLevelScan;
            this.mnuNewLevelScan.Name = "mnuNewLevelScan";
            resources.ApplyResources(this.mnuNewLevelScan, "mnuNewLevelScan");
            // 
            // mnuAddNewLevel
            // 
            this.mnuAddNewLevel.Image = global::FENROVAN.Properties.Resources.AddNewLevel;
            this.mnuAddNewLevel.Name = "mnuAddNewLevel";
            resources.ApplyResources(this.mnuAddNewLevel, "mnuAddNewLevel");
            // 
            // toolStripMain
            // 
            resources.ApplyResources(this.toolStripMain, "toolStripMain");
            this.toolStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnNewStrategy,
            this.toolStripSeparator4,
            this.btnSave,
            this.btnSaveAs,
            this.toolStripSeparator2,
            this.btnNewOperation,
            this.toolStripSeparator9,
            this.btnNewLevelScan,
            this.btnAddNewLevel});
            this.toolStripMain.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.toolStripMain.Name = "toolStripMain";
            this.toolStripMain.Stretch = true;
            // 
            // btnNewStrategy
            // 
            this.btnNewStrategy.Image = global::FENROVAN.Properties.Resources.NewStrategy;
            resources.ApplyResources(this.btnNewStrategy, "btnNewStrategy");
            this.btnNewStrategy.Name = "btnNewStrategy";
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // btnSave
            // 
            this.btnSave.Image = global::FENROVAN.Properties.Resources.Save;
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.Name = "btnSave";
            // 
            // btnSaveAs
            // 
            this.btnSaveAs.Image = global::FENROVAN.Properties.Resources.SaveAs;
            resources.ApplyResources(this.btnSaveAs, "btnSaveAs");
            this.btnSaveAs.Name = "btnSaveAs";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // btnNewOperation
            // 
            this.btnNewOperation.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnNewContourOperation,
            this.btnNewPocketOperation,
            this.btnNewEngraveOperation,
            this.btnNewCircleMillOperation,
            this.btnNewHelixDrillOperation,
            this.btnNewDrillOperation,
            this.btnNewBlockDrillOperation});
            this.btnNewOperation.Image = global::FENROVAN.Properties.Resources.Operations;
            resources.ApplyResources(this.btnNewOperation, "btnNewOperation");
            this.btnNewOperation.Name = "btnNewOperation";
            // 
            // btnNewContourOperation
            // 
            this.btnNewContourOperation.Image = global::FENROVAN.Properties.Resources.Contour;
            this.btnNewContourOperation.Name = "btnNewContourOperation";
            resources.ApplyResources(this.btnNewContourOperation, "btnNewContourOperation");
            // 
            // btnNewPocketOperation
            // 
            this.btnNewPocketOperation.Image = global::FENROVAN.Properties.Resources.Pocket;
            this.btnNewPocketOperation.Name = "btnNewPocketOperation";
            resources.ApplyResources(this.btnNewPocketOperation, "btnNewPocketOperation");
            // 
            // btnNewEngraveOperation
            // 
            this.btnNewEngraveOperation.Image = global::FENROVAN.Properties.Resources.Engrave;
            this.btnNewEngraveOperation.Name = "btnNewEngraveOperation";
            resources.ApplyResources(this.btnNewEngraveOperation, "btnNewEngraveOperation");
            // 
            // btnNewCircleMillOperation
            // 
            this.btnNewCircleMillOperation.Image = global::FENROVAN.Properties.Resources.CircleMill;
            this.btnNewCircleMillOperation.Name = "btnNewCircleMillOperation";
            resources.ApplyResources(this.btnNewCircleMillOperation, "btnNewCircleMillOperation");
            // 
            // btnNewHelixDrillOperation
            // 
            this.btnNewHelixDrillOperation.Image = global::FENROVAN.Properties.Resources.HelixBore;
            this.btnNewHelixDrillOperation.Name = "btnNewHelixDrillOperation";
            resources.ApplyResources(this.btnNewHelixDrillOperation, "btnNewHelixDrillOperation");
            // 
            // btnNewDrillOperation
            // 
            this.btnNewDrillOperation.Image = global::FENROVAN.Properties.Resources.Drill;
            this.btnNewDrillOperation.Name = "btnNewDrillOperation";
            resources.ApplyResources(this.btnNewDrillOperation, "btnNewDrillOperation");
            // 
            // btnNewBlockDrillOperation
            // 
            this.btnNewBlockDrillOperation.Image = global::FENROVAN.Properties.Resources.BlockDrill;
            this.btnNewBlockDrillOperation.Name = "btnNewBlockDrillOperation";
            resources.ApplyResources(this.btnNewBlockDrillOperation, "btnNewBlockDrillOperation");
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            resources.ApplyResources(this.toolStripSeparator9, "toolStripSeparator9");
            // 
            // btnNewLevelScan
            // 
            this.btnNewLevelScan.Image = global::FENROVAN.Properties.Resources.NewLevelScan;
            resources.ApplyResources(this.btnNewLevelScan, "btnNewLevelScan");
            this.btnNewLevelScan.Name = "btnNewLevelScan";
            // 
            // btnAddNewLevel
            // 
            this.btnAddNewLevel.Image = global::FENROVAN.Properties.Resources.AddNewLevel;
            resources.ApplyResources(this.btnAddNewLevel, "btnAddNewLevel");
            this.btnAddNewLevel.Name = "btnAddNewLevel";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // contextMenuGrid
            // 
            this.contextMenuGrid.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuMoveOperationFirst,
            this.mnuMoveOperationLast,
            this.toolStripSeparator6,
            this.mnuMoveOperationUp,
            this.mnuMoveOperationDown,
            this.toolStripSeparator7,
            this.mnuRemoveLevel,
            this.mnuRemoveAllLevels});
            this.contextMenuGrid.Name = "contextMenuGrid";
            resources.ApplyResources(this.contextMenuGrid, "contextMenuGrid");
            // 
            // mnuMoveOperationFirst
            // 
            this.mnuMoveOperationFirst.Name = "mnuMoveOperationFirst";
            resources.ApplyResources(this.mnuMoveOperationFirst, "mnuMoveOperationFirst");
            // 
            // mnuMoveOperationLast
            // 
            this.mnuMoveOperationLast.Name = "mnuMoveOperationLast";
            resources.ApplyResources(this.mnuMoveOperationLast, "mnuMoveOperationLast");
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
            // 
            // mnuMoveOperationUp
            // 
            this.mnuMoveOperationUp.Name = "mnuMoveOperationUp";
            resources.ApplyResources(this.mnuMoveOperationUp, "mnuMoveOperationUp");
            // 
            // mnuMoveOperationDown
            // 
            this.mnuMoveOperationDown.Name = "mnuMoveOperationDown";
            resources.ApplyResources(this.mnuMoveOperationDown, "mnuMoveOperationDown");
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
            // 
            // mnuRemoveLevel
            // 
            this.mnuRemoveLevel.Name = "mnuRemoveLevel";
            resources.ApplyResources(this.mnuRemoveLevel, "mnuRemoveLevel");
            // 
            // mnuRemoveAllLevels
            // 
            this.mnuRemoveAllLevels.Name = "mnuRemoveAllLevels";
            resources.ApplyResources(this.mnuRemoveAllLevels, "mnuRemoveAllLevels");
            // 
            // StrategyExplorerView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cmdClose;
            this.Controls.Add(this.toolStripContainerMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.KeyPreview = true;
            this.Name = "StrategyExplorerView";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Tag = "158";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.OnViewClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnViewClosed);
            this.Load += new System.EventHandler(this.OnViewLoad);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnViewKeyDown);
            this.toolStripContainerMain.ContentPanel.ResumeLayout(false);
            this.toolStripContainerMain.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainerMain.TopToolStripPanel.PerformLayout();
            this.toolStripContainerMain.ResumeLayout(false);
            this.toolStripContainerMain.PerformLayout();
            this.fraCurrentSettings.ResumeLayout(false);
            this.fraCurrentSettings.PerformLayout();
            this.fraFilesList.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cboOperationsList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdStrategy)).EndInit();
            this.menuStripMain.ResumeLayout(false);
            this.menuStripMain.PerformLayout();
            this.toolStripMain.ResumeLayout(false);
            this.toolStripMain.PerformLayout();
            this.contextMenuGrid.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private Infragistics.Win.UltraWinGrid.UltraDropDown cboOperationsList;
        private System.Windows.Forms.Button cmdApply;
        private System.Windows.Forms.Button cmdClose;
        private System.Windows.Forms.Button cmdHelp;
        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.Button cmdOpenLevelScan;
        private System.Windows.Forms.Button cmdOpenOperationsFile;
        private System.Windows.Forms.Button cmdOpenStrategy;
        private System.Windows.Forms.GroupBox fraCurrentSettings;
        private System.Windows.Forms.GroupBox fraFilesList;
        private Infragistics.Win.UltraWinGrid.UltraGrid grdStrategy;
        private System.Windows.Forms.ToolStripContainer toolStripContainerMain;
        private System.Windows.Forms.MenuStrip menuStripMain;
        private System.Windows.Forms.ToolStripMenuItem mnuFileMain;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem mnuExit;
        private System.Windows.Forms.ToolStripMenuItem mnuStrategyMain;
        private System.Windows.Forms.ToolStripMenuItem mnuLevelsMain;
        private System.Windows.Forms.ToolStripMenuItem mnuNewLevelScan;
        private System.Windows.Forms.ToolStripMenuItem mnuAddNewLevel;
        private System.Windows.Forms.ToolStrip toolStripMain;
        private System.Windows.Forms.ToolStripButton btnNewStrategy;
        private System.Windows.Forms.ToolStripButton btnNewLevelScan;
        private System.Windows.Forms.ToolStripMenuItem mnuNewOperation;
        private System.Windows.Forms.ToolStripMenuItem mnuNewContourOperation;
        private System.Windows.Forms.ToolStripMenuItem mnuNewPocketOperation;
        private System.Windows.Forms.ToolStripMenuItem mnuNewEngraveOperation;
        private System.Windows.Forms.ToolStripMenuItem mnuNewCircleMillOperation;
        private System.Windows.Forms.ToolStripMenuItem mnuNewHelixBoreOperation;
        private System.Windows.Forms.ToolStripMenuItem mnuNewDrillOperation;
        private System.Windows.Forms.ToolStripMenuItem mnuNewBlockDrillOperation;
        private System.Windows.Forms.ToolStripMenuItem mnuSave;
        private System.Windows.Forms.ToolStripMenuItem mnuSaveAs;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton btnSave;
        private System.Windows.Forms.ToolStripButton btnSaveAs;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ContextMenuStrip contextMenuGrid;
        private System.Windows.Forms.ToolStripMenuItem mnuMoveOperationFirst;
        private System.Windows.Forms.ToolStripMenuItem mnuMoveOperationLast;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripMenuItem mnuMoveOperationUp;
        private System.Windows.Forms.ToolStripMenuItem mnuMoveOperationDown;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripMenuItem mnuRemoveLevel;
        private System.Windows.Forms.ToolStripMenuItem mnuRemoveAllLevels;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        private System.Windows.Forms.ToolStripButton btnAddNewLevel;
        private System.Windows.Forms.ToolStripSplitButton btnNewOperation;
        private System.Windows.Forms.ToolStripMenuItem btnNewContourOperation;
        private System.Windows.Forms.ToolStripMenuItem btnNewPocketOperation;
        private System.Windows.Forms.ToolStripMenuItem btnNewEngraveOperation;
        private System.Windows.Forms.ToolStripMenuItem btnNewCircleMillOperation;
        private System.Windows.Forms.ToolStripMenuItem btnNewHelixDrillOperation;
        private System.Windows.Forms.ToolStripMenuItem btnNewDrillOperation;
        private System.Windows.Forms.ToolStripMenuItem btnNewBlockDrillOperation;
        private System.Windows.Forms.TextBox txtActiveStrategy;
        private System.Windows.Forms.TextBox txtOperationsFile;
        private System.Windows.Forms.TextBox txtLevelScan;
        private System.Windows.Forms.ToolStripMenuItem mnuNewStrategy;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.Label lblActiveStrategy;
        private System.Windows.Forms.Label lblLevelScan;
        private System.Windows.Forms.Label lblOperationsFile;
    }
}
