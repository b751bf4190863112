/*
 * Shows a fixed dialog that edits the settings held in Definition.MySettings and saves them back
 * to the definition file. The constructor stores the Definition, and the Load event calls
 * GetOptions to copy each "1"/"0" string, search mask, sort choice and sheet size into the
 * controls. Apply and OK both run IsValid first, then SaveOptions, which turns the controls back
 * into strings and enum values and commits the whole Definition. Errors in loading or saving are
 * caught and shown in a dialog, except when automated testing is on.
 */
using System;
using System.Windows.Forms;
using Mastercam.Database;
using Mastercam.IO;
using FENROVAN.Code;
using FENROVAN.Code.Help;
using FENROVAN.Code.Managers;
using FENROVAN.ResourceStrings;

namespace FENROVAN.UI
{
	public class OptionsView : Form
	{
		#region Form Controls
		/// <summary>
		/// Holds the error provider and the tooltip created on load, so Dispose releases both with
		/// the form.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private Button cmdApply;
		private Button cmdClose;
		private Button cmdHelp;
		private Button cmdOK;
		private ErrorProvider errorProvider1;
		private System.Windows.Forms.GroupBox fraDefaultSheetSize;
		private System.Windows.Forms.GroupBox fraMachineDepths;
		private Label lblLength;
		private Label lblWidth;
		private TextBox txtWidth;
		private TextBox txtLength;
		private CheckBox chkZZero;
		private CheckBox chkUseGeoDepths;
		private CheckBox chkWCS;
		private CheckBox chkFilterLevel0;
		private CheckBox chkCombineViews;
		private CheckBox chkRotateFiles;
		private CheckBox chkIgnoreBlanked;
		private CheckBox chkIgnoreEmptyLevels;
		private CheckBox chkShowNestingDialog;
		private CheckBox chkPostAllFiles;
		private System.Windows.Forms.GroupBox grpFileMask;
		private RadioButton optMCX;
		private RadioButton optDWG;
		private RadioButton optDXF;
		private TextBox txtDefaultMaterialName;
		private Label lblMaterialName;
		private CheckBox chkTranslateZeroToTopOfPart;
		private System.Windows.Forms.GroupBox ChainingSortType;
		private System.Windows.Forms.RadioButton SortTypeLength;
		private System.Windows.Forms.RadioButton SortTypeDatabaseOrder;
		private System.Windows.Forms.RadioButton SortTypeArea;
		private System.Windows.Forms.GroupBox ChainingSortOrder;
		private System.Windows.Forms.RadioButton SortOrderDesecending;
		private System.Windows.Forms.RadioButton SortOrderAscending;
		private CheckBox KeepDrawingOpenAtEndOfProcess;
		private CheckBox DoNotPostNestedDrawing;
		private CheckBox GenerateLabelDataForEachPart;
		private RadioButton SortTypeNone;
		private CheckBox CreatePartStock;
		private CheckBox AllowRotationMastercamOnly;
		#endregion
		#region Dispose
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				components?.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion
		#region Designer Generated Code
		/// <summary>
		/// Designer defaults apply until GetOptions overwrites them. These are Z-zero, geometry
		/// depths and level filter checked, DXF selected, sort type None and ascending order. The
		/// form's KeyPreview lets F1 reach OnViewKeyDown from any focused control.
		/// </summary>
		private void InitializeComponent()
		{
		    this.components = new System.ComponentModel.Container();
		    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FENROVAN.UI.OptionsView));
		    this.cmdApply = new System.Windows.Forms.Button();
		    this.cmdOK = new System.Windows.Forms.Button();
		    this.cmdClose = new System.Windows.Forms.Button();
		    this.cmdHelp = new System.Windows.Forms.Button();
		    this.fraDefaultSheetSize = new System.Windows.Forms.GroupBox();
		    this.txtDefaultMaterialName = new System.Windows.Forms.TextBox();
		    this.lblMaterialName = new System.Windows.Forms.Label();
		    this.txtWidth = new System.Windows.Forms.TextBox();
		    this.txtLength = new System.Windows.Forms.TextBox();
		    this.lblWidth = new System.Windows.Forms.Label();
		    this.lblLength = new System.Windows.Forms.Label();
		    this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
		    this.fraMachineDepths = new System.Windows.Forms.GroupBox();
		    this.chkTranslateZeroToTopOfPart = new System.Windows.Forms.CheckBox();
		    this.chkZZero = new System.Windows.Forms.CheckBox();
		    this.chkUseGeoDepths = new System.Windows.Forms.CheckBox();
		    this.chkShowNestingDialog = new System.Windows.Forms.CheckBox();
		    this.chkIgnoreEmptyLevels = new System.Windows.Forms.CheckBox();
		    this.chkIgnoreBlanked = new System.Windows.Forms.CheckBox();
		    this.chkCombineViews = new System.Windows.Forms.CheckBox();
		    this.chkRotateFiles = new System.Windows.Forms.CheckBox();
		    this.chkWCS = new System.Windows.Forms.CheckBox();
		    this.chkFilterLevel0 = new System.Windows.Forms.CheckBox();
		    this.chkPostAllFiles = new System.Windows.Forms.CheckBox();
		    this.grpFileMask = new System.Windows.Forms.GroupBox();
		    this.optMCX = new System.Windows.Forms.RadioButton();
		    this.optDWG = new System.Windows.Forms.RadioButton();
		    this.optDXF = new System.Windows.Forms.RadioButton();
		    this.ChainingSortType = new System.Windows.Forms.GroupBox();
		    this.SortTypeNone = new System.Windows.Forms.RadioButton();
		    this.SortTypeLength = new System.Windows.Forms.RadioButton();
		    this.SortTypeDatabaseOrder = new System.Windows.Forms.RadioButton();
		    this.SortTypeArea = new System.Windows.Forms.RadioButton();
		    this.ChainingSortOrder = new System.Windows.Forms.GroupBox();
		    this.SortOrderDesecending = new System.Windows.Forms.RadioButton();
		    this.SortOrderAscending = new System.Windows.Forms.RadioButton();
		    this.KeepDrawingOpenAtEndOfProcess = new System.Windows.Forms.CheckBox();
		    this.DoNotPostNestedDrawing = new System.Windows.Forms.CheckBox();
		    this.GenerateLabelDataForEachPart = new System.Windows.Forms.CheckBox();
		    this.CreatePartStock = new System.Windows.Forms.CheckBox();
		    this.AllowRotationMastercamOnly = new System.Windows.Forms.CheckBox();
		    this.fraDefaultSheetSize.SuspendLayout();
		    ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
		    this.fraMachineDepths.SuspendLayout();
		    this.grpFileMask.SuspendLayout();
		    this.ChainingSortType.SuspendLayout();
		    this.ChainingSortOrder.SuspendLayout();
		    this.SuspendLayout();
		    // 
		    // cmdApply
		    // 
		    resources.ApplyResources(this.cmdApply, "cmdApply");
		    this.cmdApply.Image = global::FENROVAN.Properties.Resources.Apply_24;
		    this.cmdApply.Name = "cmdApply";
		    this.cmdApply.Click += new System.EventHandler(this.OnApply);
		    // 
		    // cmdOK
		    // 
		    resources.ApplyResources(this.cmdOK, "cmdOK");
		    this.cmdOK.Image = global::FENROVAN.Properties.Resources.OK_24;
		    this.cmdOK.Name = "cmdOK";
		    this.cmdOK.Click += new System.EventHandler(this.OnOk);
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
		    this.cmdHelp.Click += new System.EventHandler(this.OnHelp);
		    // 
		    // fraDefaultSheetSize
		    // 
		    this.fraDefaultSheetSize.Controls.Add(this.txtDefaultMaterialName);
		    this.fraDefaultSheetSize.Controls.Add(this.lblMaterialName);
		    this.fraDefaultSheetSize.Controls.Add(this.txtWidth);
		    this.fraDefaultSheetSize.Controls.Add(this.txtLength);
		    this.fraDefaultSheetSize.Controls.Add(this.lblWidth);
		    this.fraDefaultSheetSize.Controls.Add(this.lblLength);
		    resources.ApplyResources(this.fraDefaultSheetSize, "fraDefaultSheetSize");
		    this.fraDefaultSheetSize.Name = "fraDefaultSheetSize";
		    this.fraDefaultSheetSize.TabStop = false;
		    this.fraDefaultSheetSize.Tag = "161";
		    // 
		    // txtDefaultMaterialName
		    // 
		    resources.ApplyResources(this.txtDefaultMaterialName, "txtDefaultMaterialName");
		    this.txtDefaultMaterialName.Name = "txtDefaultMaterialName";
		    // 
		    // lblMaterialName
		    // 
		    resources.ApplyResources(this.lblMaterialName, "lblMaterialName");
		    this.lblMaterialName.Name = "lblMaterialName";
		    this.lblMaterialName.Tag = "220";
		    // 
		    // txtWidth
		    // 
		    resources.ApplyResources(this.txtWidth, "txtWidth");
		    this.txtWidth.Name = "txtWidth";
		    // 
		    // txtLength
		    // 
		    resources.ApplyResources(this.txtLength, "txtLength");
		    this.txtLength.Name = "txtLength";
		    // 
		    // lblWidth
		    // 
		    resources.ApplyResources(this.lblWidth, "lblWidth");
		    this.lblWidth.Name = "lblWidth";
		    this.lblWidth.Tag = "163";
		    // 
		    // lblLength
		    // 
		    resources.ApplyResources(this.lblLength, "lblLength");
		    this.lblLength.Name = "lblLength";
		    this.lblLength.Tag = "162";
		    // 
		    // errorProvider1
		    // 
		    this.errorProvider1.ContainerControl = this;
		    resources.ApplyResources(this.errorProvider1, "errorProvider1");
		    // 
		    // fraMachineDepths
		    // 
		    this.fraMachineDepths.Controls.Add(this.chkTranslateZeroToTopOfPart);
		    this.fraMachineDepths.Controls.Add(this.chkZZero);
		    this.fraMachineDepths.Controls.Add(this.chkUseGeoDepths);
		    resources.ApplyResources(this.fraMachineDepths, "fraMachineDepths");
		    this.fraMachineDepths.Name = "fraMachineDepths";
		    this.fraMachineDepths.TabStop = false;
		    this.fraMachineDepths.Tag = "164";
		    // 
		    // chkTranslateZeroToTopOfPart
		    // 
		    resources.ApplyResources(this.chkTranslateZeroToTopOfPart, "chkTranslateZeroToTopOfPart");
		    this.chkTranslateZeroToTopOfPart.Name = "chkTranslateZeroToTopOfPart";
		    this.chkTranslateZeroToTopOfPart.UseVisualStyleBackColor = true;
		    // 
		    // chkZZero
		    // 
		    this.chkZZero.Checked = true;
		    this.chkZZero.CheckState = System.Windows.Forms.CheckState.Checked;
		    resources.ApplyResources(this.chkZZero, "chkZZero");
		    this.chkZZero.Name = "chkZZero";
		    this.chkZZero.UseVisualStyleBackColor = true;
		    // 
		    // chkUseGeoDepths
		    // 
		    this.chkUseGeoDepths.Checked = true;
		    this.chkUseGeoDepths.CheckState = System.Windows.Forms.CheckState.Checked;
		    resources.ApplyResources(this.chkUseGeoDepths, "chkUseGeoDepths");
		    this.chkUseGeoDepths.Name = "chkUseGeoDepths";
		    this.chkUseGeoDepths.UseVisualStyleBackColor = true;
		    // 
		    // chkShowNestingDialog
		    // 
		    resources.ApplyResources(this.chkShowNestingDialog, "chkShowNestingDialog");
		    this.chkShowNestingDialog.Name = "chkShowNestingDialog";
		    this.chkShowNestingDialog.UseVisualStyleBackColor = true;
		    // 
		    // chkIgnoreEmptyLevels
		    // 
		    resources.ApplyResources(this.chkIgnoreEmptyLevels, "chkIgnoreEmptyLevels");
		    this.chkIgnoreEmptyLevels.Name = "chkIgnoreEmptyLevels";
		    this.chkIgnoreEmptyLevels.UseVisualStyleBackColor = true;
		    // 
		    // chkIgnoreBlanked
		    // 
		    resources.ApplyResources(this.chkIgnoreBlanked, "chkIgnoreBlanked");
		    this.chkIgnoreBlanked.Name = "chkIgnoreBlanked";
		    this.chkIgnoreBlanked.UseVisualStyleBackColor = true;
		    // 
		    // chkCombineViews
		    // 
		    resources.ApplyResources(this.chkCombineViews, "chkCombineViews");
		    this.chkCombineViews.Name = "chkCombineViews";
		    this.chkCombineViews.UseVisualStyleBackColor = true;
		    // 
		    // chkRotateFiles
		    // 
		    resources.ApplyResources(this.chkRotateFiles, "chkRotateFiles");
		    this.chkRotateFiles.Name = "chkRotateFiles";
		    this.chkRotateFiles.UseVisualStyleBackColor = true;
		    // 
		    // chkWCS
		    // 
		    resources.ApplyResources(this.chkWCS, "chkWCS");
		    this.chkWCS.Name = "chkWCS";
		    this.chkWCS.UseVisualStyleBackColor = true;
		    // 
		    // chkFilterLevel0
		    // 
		    this.chkFilterLevel0.Checked = true;
		    this.chkFilterLevel0.CheckState = System.Windows.Forms.CheckState.Checked;
		    resources.ApplyResources(this.chkFilterLevel0, "chkFilterLevel0");
		    this.chkFilterLevel0.Name = "chkFilterLevel0";
		    this.chkFilterLevel0.UseVisualStyleBackColor = true;
		    // 
		    // chkPostAllFiles
		    // 
		    resources.ApplyResources(this.chkPostAllFiles, "chkPostAllFiles");
		    this.chkPostAllFiles.Name = "chkPostAllFiles";
		    this.chkPostAllFiles.UseVisualStyleBackColor = true;
		    // 
		    // grpFileMask
		    // 
		    this.grpFileMask.Controls.Add(this.optMCX);
		    this.grpFileMask.Controls.Add(this.optDWG);
		    this.grpFileMask.Controls.Add(this.optDXF);
		    resources.ApplyResources(this.grpFileMask, "grpFileMask");
		    this.grpFileMask.Name = "grpFileMask";
		    this.grpFileMask.TabStop = false;
		    this.grpFileMask.Tag = "359";
		    // 
		    // optMCX
		    // 
		    resources.ApplyResources(this.optMCX, "optMCX");
		    this.optMCX.Name = "optMCX";
		    this.optMCX.Tag = "358";
		    this.optMCX.UseVisualStyleBackColor = true;
		    // 
		    // optDWG
		    // 
		    resources.ApplyResources(this.optDWG, "optDWG");
		    this.optDWG.Name = "optDWG";
		    this.optDWG.Tag = "357";
		    this.optDWG.UseVisualStyleBackColor = true;
		    // 
		    // optDXF
		    // 
		    this.optDXF.Checked = true;
		    resources.ApplyResources(this.optDXF, "optDXF");
		    this.optDXF.Name = "optDXF";
		    this.optDXF.TabStop = true;
		    this.optDXF.Tag = "356";
		    this.optDXF.UseVisualStyleBackColor = true;
		    // 
		    // ChainingSortType
		    // 
		    this.ChainingSortType.Controls.Add(this.SortTypeNone);
		    this.ChainingSortType.Controls.Add(this.SortTypeLength);
		    this.ChainingSortType.Controls.Add(this.SortTypeDatabaseOrder);
		    this.ChainingSortType.Controls.Add(this.SortTypeArea);
		    resources.ApplyResources(this.ChainingSortType, "ChainingSortType");
		    this.ChainingSortType.Name = "ChainingSortType";
		    this.ChainingSortType.TabStop = false;
		    // 
		    // SortTypeNone
		    // 
		    this.SortTypeNone.Checked = true;
		    resources.ApplyResources(this.SortTypeNone, "SortTypeNone");
		    this.SortTypeNone.Name = "SortTypeNone";
		    this.SortTypeNone.TabStop = true;
		    this.SortTypeNone.UseVisualStyleBackColor = true;
		    this.SortTypeNone.CheckedChanged += new System.EventHandler(this.OnSortTypeNoneCheckChangedEvent);
		    // 
		    // SortTypeLength
		    // 
		    resources.ApplyResources(this.SortTypeLength, "SortTypeLength");
		    this.SortTypeLength.Name = "SortTypeLength";
		    this.SortTypeLength.UseVisualStyleBackColor = true;
		    // 
		    // SortTypeDatabaseOrder
		    // 
		    resources.ApplyResources(this.SortTypeDatabaseOrder, "SortTypeDatabaseOrder");
		    this.SortTypeDatabaseOrder.Name = "SortTypeDatabaseOrder";
		    this.SortTypeDatabaseOrder.UseVisualStyleBackColor = true;
		    // 
		    // SortTypeArea
		    // 
		    resources.ApplyResources(this.SortTypeArea, "SortTypeArea");
		    this.SortTypeArea.Name = "SortTypeArea";
		    this.SortTypeArea.UseVisualStyleBackColor = true;
		    // 
		    // ChainingSortOrder
		    // 
		    this.ChainingSortOrder.Controls.Add(this.SortOrderDesecending);
		    this.ChainingSortOrder.Controls.Add(this.SortOrderAscending);
		    resources.ApplyResources(this.ChainingSortOrder, "ChainingSortOrder");
		    this.ChainingSortOrder.Name = "ChainingSortOrder";
		    this.ChainingSortOrder.TabStop = false;
		    // 
		    // SortOrderDesecending
		    // 
		    resources.ApplyResources(this.SortOrderDesecending, "SortOrderDesecending");
		    this.SortOrderDesecending.Name = "SortOrderDesecending";
		    this.SortOrderDesecending.UseVisualStyleBackColor = true;
		    // 
		    // SortOrderAscending
		    // 
		    this.SortOrderAscending.Checked = true;
		    resources.ApplyResources(this.SortOrderAscending, "SortOrderAscending");
		    this.SortOrderAscending.Name = "SortOrderAscending";
		    this.SortOrderAscending.TabStop = true;
		    this.SortOrderAscending.UseVisualStyleBackColor = true;
		    // 
		    // KeepDrawingOpenAtEndOfProcess
		    // 
		    resources.ApplyResources(this.KeepDrawingOpenAtEndOfProcess, "KeepDrawingOpenAtEndOfProcess");
		    this.KeepDrawingOpenAtEndOfProcess.Name = "KeepDrawingOpenAtEndOfProcess";
		    this.KeepDrawingOpenAtEndOfProcess.UseVisualStyleBackColor = true;
		    // 
		    // DoNotPostNestedDrawing
		    // 
		    resources.ApplyResources(this.DoNotPostNestedDrawing, "DoNotPostNestedDrawing");
		    this.DoNotPostNestedDrawing.Name = "DoNotPostNestedDrawing";
		    this.DoNotPostNestedDrawing.UseVisualStyleBackColor = true;
		    // 
		    // GenerateLabelDataForEachPart
		    // 
		    resources.ApplyResources(this.GenerateLabelDataForEachPart, "GenerateLabelDataForEachPart");
		    this.GenerateLabelDataForEachPart.Name = "GenerateLabelDataForEachPart";
		    this.GenerateLabelDataForEachPart.UseVisualStyleBackColor = true;
		    // 
		    // CreatePartStock
		    // 
		    resources.ApplyResources(this.CreatePartStock, "CreatePartStock");
		    this.CreatePartStock.Name = "CreatePartStock";
		    this.CreatePartStock.UseVisualStyleBackColor = true;
		    // 
		    // AllowRotationMastercamOnly
		    // 
		    resources.ApplyResources(this.AllowRotationMastercamOnly, "AllowRotationMastercamOnly");
		    this.AllowRotationMastercamOnly.Name = "AllowRotationMastercamOnly";
		    this.AllowRotationMastercamOnly.UseVisualStyleBackColor = true;
		    // 
		    // OptionsView
		    // 
		    resources.ApplyResources(this, "$this");
		    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		    this.CancelButton = this.cmdClose;
		    this.Controls.Add(this.AllowRotationMastercamOnly);
		    this.Controls.Add(this.CreatePartStock);
		    this.Controls.Add(this.GenerateLabelDataForEachPart);
		    this.Controls.Add(this.DoNotPostNestedDrawing);
		    this.Controls.Add(this.KeepDrawingOpenAtEndOfProcess);
		    this.Controls.Add(this.ChainingSortOrder);
		    this.Controls.Add(this.ChainingSortType);
		    this.Controls.Add(this.grpFileMask);
		    this.Controls.Add(this.chkPostAllFiles);
		    this.Controls.Add(this.chkWCS);
		    this.Controls.Add(this.chkFilterLevel0);
		    this.Controls.Add(this.chkCombineViews);
		    this.Controls.Add(this.chkRotateFiles);
		    this.Controls.Add(this.chkIgnoreBlanked);
		    this.Controls.Add(this.chkIgnoreEmptyLevels);
		    this.Controls.Add(this.chkShowNestingDialog);
		    this.Controls.Add(this.fraMachineDepths);
		    this.Controls.Add(this.fraDefaultSheetSize);
		    this.Controls.Add(this.cmdApply);
		    this.Controls.Add(this.cmdOK);
		    this.Controls.Add(this.cmdClose);
		    this.Controls.Add(this.cmdHelp);
		    this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		    this.MaximizeBox = false;
		    this.MinimizeBox = false;
		    this.KeyPreview = true;
		    this.Name = "OptionsView";
		    this.ShowInTaskbar = false;
		    this.Tag = "121";
		    this.Load += new System.EventHandler(this.OnViewLoad);
		    this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnViewKeyDown);
		    this.fraDefaultSheetSize.ResumeLayout(false);
		    this.fraDefaultSheetSize.PerformLayout();
		    ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
		    this.fraMachineDepths.ResumeLayout(false);
		    this.grpFileMask.ResumeLayout(false);
		    this.ChainingSortType.ResumeLayout(false);
		    this.ChainingSortOrder.ResumeLayout(false);
		    this.ResumeLayout(false);

		}
		#endregion
		/// <summary>
		/// The one settings object this form reads from and writes into; SaveOptions edits it in
		/// place before committing.
		/// </summary>
		public Definition Definition { get; private set; }
		#region Constructor
		public OptionsView(Definition definition)
		{
			InitializeComponent();
			Definition = definition;
			// Placeholder sizes; GetOptions replaces both on load unless it throws first.
			txtWidth.Text = "48";
			txtLength.Text = "96";
		}
		#endregion
		#region GetOptions
		private void GetOptions()
		{
			try
			{
				// The stored flag is inverted. Any value except "1", including null or empty,
				// leaves the box checked, and SaveOptions writes "0" when it is checked.
				chkShowNestingDialog.Checked = Definition.MySettings.HideNestingDialog != "1";
				chkUseGeoDepths.Checked = Definition.MySettings.UseGeometryDepths == "1";
				chkZZero.Checked = Definition.MySettings.SetZedTopOfPart == "1";
				chkTranslateZeroToTopOfPart.Checked = Definition.MySettings.TranslateZedToTopOfPart == "1";
				chkIgnoreEmptyLevels.Checked = Definition.MySettings.IgnoreEmptyLevels == "1";
				chkRotateFiles.Checked = Definition.MySettings.RotateDxf == "1";
				chkFilterLevel0.Checked = Definition.MySettings.FilterLevel == "1";
				chkCombineViews.Checked = Definition.MySettings.CombineViews == "1";
				chkIgnoreBlanked.Checked = Definition.MySettings.IgnoreBlanked == "1";
				chkWCS.Checked = Definition.MySettings.UseWcs == "1";
				chkPostAllFiles.Checked = Definition.MySettings.PostAllFiles == "1";
				KeepDrawingOpenAtEndOfProcess.Checked = Definition.MySettings.KeepDrawingOpenAtEndOfProcess == "1";
				DoNotPostNestedDrawing.Checked = Definition.MySettings.DoNotPostNestedDrawing == "1";
				GenerateLabelDataForEachPart.Checked = Definition.MySettings.CreateLabelDataForEachPart == "1";
				SortTypeNone.Checked = Definition.MySettings.DoNotSortChains == "1";
				CreatePartStock.Checked = Definition.MySettings.CreatePartStock == "1";
				AllowRotationMastercamOnly.Checked = Definition.MySettings.AllowRotationMastercamOnly == "1";

				// The designer checks SortTypeNone before attaching CheckedChanged, so setting it
				// true again raises no event. The handler is called directly so the sort order
				// group starts disabled.
				if(SortTypeNone.Checked)
					OnSortTypeNoneCheckChangedEvent(SortTypeNone, EventArgs.Empty);


				// Only Mastercam has default material name settings and DXF/DWG/MCX
				if (Definition.Product == Globals.CabinetProduct.Mastercam)
				{
					txtDefaultMaterialName.Text = Definition.MySettings.DefaultMaterialName;

					// A mask matching no case leaves the designer default, DXF. Both "mcam" and
					// "emcam" select MCX, since SaveOptions writes either one.
					switch(Definition.MySettings.SearchMask)
					{
						case "dxf":
							optDXF.Checked = true;
							break;

						case "dwg":
							optDWG.Checked = true;
							break;

						case "mcam":
						case "emcam":
							optMCX.Checked = true;
							break;
					}

					lblMaterialName.Visible = true;
					txtDefaultMaterialName.Visible = true;
				}
				else
				{
					// Only the file mask group is hidden here. SaveOptions still writes a
					// SearchMask, which stays "dxf" because the DXF default is never changed.
					grpFileMask.Visible = false;
				}
				// Checking another radio button here unchecks SortTypeNone. That fires
				// OnSortTypeNoneCheckChangedEvent and re-enables the sort order group. Selecting
				// None disables it again.
				switch (Definition.MySettings.ChainingSortType)
				{
					case ChainManager.SortType.Area:
						SortTypeArea.Checked = true;
						break;
					case ChainManager.SortType.DbOrder:
						SortTypeDatabaseOrder.Checked = true;
						break;
					case ChainManager.SortType.Length:
						SortTypeLength.Checked = true;
						break;
					case ChainManager.SortType.None:
						SortTypeNone.Checked = true;
						break;
				}

				switch (Definition.MySettings.ChainingSortOrder)
				{
					case ChainManager.SortOrder.Ascending:
						SortOrderAscending.Checked = true;
						break;
					case ChainManager.SortOrder.Descending:
						SortOrderDesecending.Checked = true;
						break;
				}

				// An empty stored size falls back per unit system. Metric gives length 1219 and
				// width 2438; otherwise length 48 and width 96.
				if (SettingsManager.Metric)
				{
					txtLength.Text = String.IsNullOrEmpty(Definition.MySettings.SheetLength) ? "1219" : Definition.MySettings.SheetLength;
					txtWidth.Text = String.IsNullOrEmpty(Definition.MySettings.SheetWidth) ? "2438" : Definition.MySettings.SheetWidth;
				}
				else
				{
					txtLength.Text = String.IsNullOrEmpty(Definition.MySettings.SheetLength) ? "48" : Definition.MySettings.SheetLength;
					txtWidth.Text = String.IsNullOrEmpty(Definition.MySettings.SheetWidth) ? "96" : Definition.MySettings.SheetWidth;
				}
			}
			catch(Exception exp)
			{
				// The exception is swallowed either way. Controls set before the failing line keep
				// their new values, and the rest keep designer defaults.
				if(!SingletonBehaviour<ATFService>.Instance.AutomatedTestingEnabled)
				{
					DialogManager.Exception(SingletonBehaviour<UtilityService>.Instance.GetMastercamException(exp));
				}
			}
		}
		#endregion
		#region SaveOptions
		/// <summary>
		/// Returns true only when every assignment and the commit succeed. Assignments made before
		/// a failure stay in Definition.MySettings even though false is returned.
		/// </summary>
		private bool SaveOptions()
		{
			try
			{
				Definition.MySettings.HideNestingDialog = chkShowNestingDialog.Checked ? "0" : "1";
				// Untrimmed text is stored. IsValid checks the trimmed value, so " 48 " passes and
				// is saved with its spaces.
				Definition.MySettings.SheetLength = txtLength.Text;
				Definition.MySettings.SheetWidth = txtWidth.Text;
				Definition.MySettings.UseGeometryDepths = chkUseGeoDepths.Checked ? "1" : "0";
				Definition.MySettings.SetZedTopOfPart = chkZZero.Checked ? "1" : "0";
				Definition.MySettings.TranslateZedToTopOfPart = chkTranslateZeroToTopOfPart.Checked ? "1" : "0";
				Definition.MySettings.RotateDxf = chkRotateFiles.Checked ? "1" : "0";
				Definition.MySettings.IgnoreEmptyLevels = chkIgnoreEmptyLevels.Checked ? "1" : "0";
				Definition.MySettings.FilterLevel = chkFilterLevel0.Checked ? "1" : "0";
				Definition.MySettings.CombineViews = chkCombineViews.Checked ? "1" : "0";
				Definition.MySettings.IgnoreBlanked = chkIgnoreBlanked.Checked ? "1" : "0";
				Definition.MySettings.UseWcs = chkWCS.Checked ? "1" : "0";
				Definition.MySettings.PostAllFiles = chkPostAllFiles.Checked ? "1" : "0";
				Definition.MySettings.KeepDrawingOpenAtEndOfProcess = KeepDrawingOpenAtEndOfProcess.Checked ? "1":"0";
				Definition.MySettings.DoNotPostNestedDrawing = DoNotPostNestedDrawing.Checked ? "1":"0";
				Definition.MySettings.CreateLabelDataForEachPart = GenerateLabelDataForEachPart.Checked ? "1" : "0";
				Definition.MySettings.DoNotSortChains = SortTypeNone.Checked? "1" : "0";
				Definition.MySettings.CreatePartStock = CreatePartStock.Checked ? "1" : "0";
				Definition.MySettings.AllowRotationMastercamOnly = AllowRotationMastercamOnly.Checked ? "1" : "0";

				Definition.MySettings.DefaultMaterialName = txtDefaultMaterialName.Text;

				if(optDXF.Checked)
				{
					Definition.MySettings.SearchMask = "dxf";
				}
				else if(optDWG.Checked)
				{
					Definition.MySettings.SearchMask = "dwg";
				}
				else
				{
					// The MCX choice is saved as "emcam" when ValidationManager.IsEducationalSim()
					// is true, else "mcam".
					Definition.MySettings.SearchMask = ValidationManager.IsEducationalSim()
						? "emcam"
						: "mcam";
				}
							
				// Falls through to None when no sort type button is checked.
				if (SortTypeArea.Checked)
				{
					Definition.MySettings.ChainingSortType = ChainManager.SortType.Area;
				}
				else if (SortTypeDatabaseOrder.Checked)
				{
					Definition.MySettings.ChainingSortType = ChainManager.SortType.DbOrder;
				}
				else if (SortTypeLength.Checked)
				{
					Definition.MySettings.ChainingSortType = ChainManager.SortType.Length;
				}
				else
				{
					Definition.MySettings.ChainingSortType = ChainManager.SortType.None;
				}

				// Descending is saved whenever Ascending is unchecked, even while the group is
				// disabled because None is selected.
				Definition.MySettings.ChainingSortOrder = SortOrderAscending.Checked ? 
					ChainManager.SortOrder.Ascending : ChainManager.SortOrder.Descending;

				// Writes the whole Definition to the path held by MasterDefinitionManager; a throw
				// here makes the method return false.
				DefinitionManager.Commit(SingletonBehaviour<MasterDefinitionManager>.Instance.FullPath, Definition);
			}
			catch(Exception exp)
			{
				if(!SingletonBehaviour<ATFService>.Instance.AutomatedTestingEnabled)
				{
					DialogManager.Exception(SingletonBehaviour<UtilityService>.Instance.GetMastercamException(exp));
				}

				return false;
			}

			return true;
		}
		#endregion
		#region Events
		#region OnApply
		private void OnApply(object sender,EventArgs e)
		{
			// Validation failures have already shown their own message box, so this just stops.
			if(!IsValid()) return;

			if(SaveOptions())
			{
				// Shown only on success; failures were already reported or suppressed inside
				// SaveOptions.
				MessageBox.Show(this,ApplicationStrings.OptionsHaveBeenSavedMessage,
					ApplicationStrings.ApplicationTitle,
					MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
			}
		}
		#endregion
		#region OnClose
		private void OnClose(object sender,EventArgs e)
		{
			// cmdClose is also the form's CancelButton with DialogResult Cancel, so Escape takes
			// this path too.
			Close();
		}
		#endregion
		#region OnHelp
		private void OnHelp(object sender,EventArgs e)
		{
			// The Help button and F1 open different pages.
			HelpBrowser.Show("Machine\\Options_ATP.htm");
		}
		#endregion
		#region OnOk
		private void OnOk(object sender,EventArgs e)
		{
			if(!IsValid()) return;
			// The result is ignored, so the dialog closes even if saving failed.
			SaveOptions();
			Close();
		}
		#endregion
		#region OnViewKeyDown
		private void OnViewKeyDown(object sender,KeyEventArgs e)
		{
			if(e.KeyCode != Keys.F1) return;

			HelpBrowser.Show("Machine\\Nesting_Options_ATP.htm");
		}
		#endregion
		#region OnViewLoad
		private void OnViewLoad(object sender,EventArgs e)
		{
			GetOptions();

			// Owned by components, so the form's Dispose frees it.
			ToolTip tooltip = new ToolTip(components);

			tooltip.SetToolTip(cmdClose,ApplicationStrings.CloseMenuItem);
			tooltip.SetToolTip(cmdHelp,ApplicationStrings.HelpMenuItem);
			tooltip.SetToolTip(cmdOK,ApplicationStrings.OK);
			tooltip.SetToolTip(cmdApply,ApplicationStrings.Apply);

			this.FixFlatStyleEx();
		}
		#endregion
		#endregion
		#region IsValid
		private bool IsValid()
		{
			string title = ApplicationStrings.ApplicationTitle;
			string length = txtLength.Text.Trim();
			string width = txtWidth.Text.Trim();

			// A blank material name is quietly restored from the stored setting rather than
			// rejected.
			if(string.IsNullOrEmpty(txtDefaultMaterialName.Text.Trim()))
			{
				txtDefaultMaterialName.Text = Definition.MySettings.DefaultMaterialName;
			}

			// Checks run length first, then width; the first failure shows its message and returns
			// false. Length fails on empty or non-numeric text before width is looked at.
			if(length.Length == 0)
			{
				MessageBox.Show(this,ApplicationStrings.InvalidSheetLength,title,
					MessageBoxButtons.OK,MessageBoxIcon.Exclamation);

				return false;
			}
			if(!ValidationManager.IsNumeric(length))
			{
				MessageBox.Show(this,ApplicationStrings.InvalidSheetLength,title,
					MessageBoxButtons.OK,MessageBoxIcon.Exclamation);

				return false;
			}
			if(width.Length == 0)
			{
				MessageBox.Show(this,ApplicationStrings.InvalidSheetWidth,title,
					MessageBoxButtons.OK,MessageBoxIcon.Exclamation);

				return false;
			}
			if(!ValidationManager.IsNumeric(width))
			{
				MessageBox.Show(this,ApplicationStrings.InvalidSheetWidth,title,
					MessageBoxButtons.OK,MessageBoxIcon.Exclamation);

				return false;
			}

			return true;
		}
		#endregion

		private void OnSortTypeNoneCheckChangedEvent(object sender, EventArgs e)
		{
			// Runs on both check and uncheck, so the order group is disabled while None is
			// selected and enabled when any other sort type is chosen. The cast assumes the sender
			// is a RadioButton, which GetOptions and the designer wiring both supply.
			ChainingSortOrder.Enabled = !((RadioButton)sender).Checked;
		}
	}
}
