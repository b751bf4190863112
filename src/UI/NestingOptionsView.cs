/*
 * Lets the user view and edit the nesting parameters held in a DEFX file in the shared directory,
 * choosing the metric or inch file from SettingsManager.Metric. On load the combo boxes are filled
 * first, and then LoadNestingDefaults maps the file's numeric and letter codes onto combo text,
 * radio buttons and check boxes. OK runs SaveToNestingDefaults, which maps the controls back to
 * those codes, commits the file, records two flags as "1"/"0" strings on Definition.MySettings,
 * and then closes. Close and Escape leave the file untouched, and F1 or the Help button open the
 * same help page.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Globalization;
using FENROVAN.Properties;
using FENROVAN.Code.Managers;
using Mastercam.IO;
using Mastercam.Nesting;
using FENROVAN.ResourceStrings;
using FENROVAN.Code.Help;
using FENROVAN.Code;

namespace FENROVAN.UI
{
  /// <summary>
  /// A fixed dialog with no taskbar entry. KeyPreview is set so the form's KeyDown handler sees F1
  /// even when a child control has focus, and cmdClose is the CancelButton so Escape closes the
  /// form.
  /// </summary>
  public class NestingOptionsView : Form
  {
    #region fields
    private IContainer components;
    private RadioButton optDbOrder;
    private RadioButton optMaxVacuum;
    private RadioButton optRectangle;
    private RadioButton optStopOff;
    private RadioButton optStopOptional;
    private RadioButton optStopStop;
    private RadioButton optToolNumberAscending;
    private RadioButton optToolNumberDescending;
    private TextBox txtSheetmargin;
    private TextBox txtPartpartdistance;
    private RadioButton optTrueShape;
    private Button cmdClose;
    private Button cmdHelp;
    private Button cmdOK; 
    private GroupBox fraGeneralParameters;
    private GroupBox fraNestingMode;
    private GroupBox fraSorting;
    private GroupBox fraStop;
    private Label lblAccuracy;
    private Label lblFillDirection;
    private Label lblNestingCorner;
    private Label lblPartPartDistance;
    private Label lblSheetMargin;
    private CheckBox chkNestToolpaths ;
    private CheckBox chkSaveToDefaults;
    private CheckBox chkMinimizeToolChanges;
    private CheckBox chkCreateBlocksOps;
    private CheckBox chkCommonEdge;
    private CheckBox chkOnionSkin;
    /// <summary>
    /// The three combos are DropDownList, so their Text can only take one of the items added in
    /// FillCombos. LoadNestingDefaults relies on that order of calls.
    /// </summary>
    private ComboBox cboAccuracy;
    private ComboBox cboFilldirection;
    private ComboBox cboNestingcorner;
    #endregion
    
    #region overrides
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // Child components are released only on the explicit Dispose path, not from the finalizer.
      if (disposing && (components != null)) 
        components.Dispose();
      
      base.Dispose(disposing);
    }
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NestingOptionsView));
        this.fraGeneralParameters = new System.Windows.Forms.GroupBox();
        this.chkCreateBlocksOps = new System.Windows.Forms.CheckBox();
        this.chkCommonEdge = new System.Windows.Forms.CheckBox();
        this.chkOnionSkin = new System.Windows.Forms.CheckBox();
        this.cboAccuracy = new System.Windows.Forms.ComboBox();
        this.cboFilldirection = new System.Windows.Forms.ComboBox();
        this.cboNestingcorner = new System.Windows.Forms.ComboBox();
        this.txtSheetmargin = new System.Windows.Forms.TextBox();
        this.txtPartpartdistance = new System.Windows.Forms.TextBox();
        this.fraNestingMode = new System.Windows.Forms.GroupBox();
        this.optTrueShape = new System.Windows.Forms.RadioButton();
        this.optRectangle = new System.Windows.Forms.RadioButton();
        this.lblFillDirection = new System.Windows.Forms.Label();
        this.lblNestingCorner = new System.Windows.Forms.Label();
        this.lblAccuracy = new System.Windows.Forms.Label();
        this.lblSheetMargin = new System.Windows.Forms.Label();
        this.lblPartPartDistance = new System.Windows.Forms.Label();
        this.cmdOK = new System.Windows.Forms.Button();
        this.cmdClose = new System.Windows.Forms.Button();
        this.cmdHelp = new System.Windows.Forms.Button();
        this.fraSorting = new System.Windows.Forms.GroupBox();
        this.chkMinimizeToolChanges = new System.Windows.Forms.CheckBox();
        this.optToolNumberDescending = new System.Windows.Forms.RadioButton();
        this.optToolNumberAscending = new System.Windows.Forms.RadioButton();
        this.optMaxVacuum = new System.Windows.Forms.RadioButton();
        this.optDbOrder = new System.Windows.Forms.RadioButton();
        this.fraStop = new System.Windows.Forms.GroupBox();
        this.optStopOptional = new System.Windows.Forms.RadioButton();
        this.optStopStop = new System.Windows.Forms.RadioButton();
        this.optStopOff = new System.Windows.Forms.RadioButton();
        this.chkNestToolpaths = new System.Windows.Forms.CheckBox();
        this.chkSaveToDefaults = new System.Windows.Forms.CheckBox();
        this.fraGeneralParameters.SuspendLayout();
        this.fraNestingMode.SuspendLayout();
        this.fraSorting.SuspendLayout();
        this.fraStop.SuspendLayout();
        this.SuspendLayout();
        // 
        // fraGeneralParameters
        // 
        this.fraGeneralParameters.Controls.Add(this.chkCreateBlocksOps);
        this.fraGeneralParameters.Controls.Add(this.chkCommonEdge);
        this.fraGeneralParameters.Controls.Add(this.chkOnionSkin);
        this.fraGeneralParameters.Controls.Add(this.cboAccuracy);
        this.fraGeneralParameters.Controls.Add(this.cboFilldirection);
        this.fraGeneralParameters.Controls.Add(this.cboNestingcorner);
        this.fraGeneralParameters.Controls.Add(this.txtSheetmargin);
        this.fraGeneralParameters.Controls.Add(this.txtPartpartdistance);
        this.fraGeneralParameters.Controls.Add(this.fraNestingMode);
        this.fraGeneralParameters.Controls.Add(this.lblFillDirection);
        this.fraGeneralParameters.Controls.Add(this.lblNestingCorner);
        this.fraGeneralParameters.Controls.Add(this.lblAccuracy);
        this.fraGeneralParameters.Controls.Add(this.lblSheetMargin);
        this.fraGeneralParameters.Controls.Add(this.lblPartPartDistance);
        resources.ApplyResources(this.fraGeneralParameters, "fraGeneralParameters");
        this.fraGeneralParameters.Name = "fraGeneralParameters";
        this.fraGeneralParameters.TabStop = false;
        this.fraGeneralParameters.Tag = "129";
        // 
        // chkCreateBlocksOps
        // 
        this.chkCreateBlocksOps.Checked = true;
        this.chkCreateBlocksOps.CheckState = System.Windows.Forms.CheckState.Checked;
        resources.ApplyResources(this.chkCreateBlocksOps, "chkCreateBlocksOps");
        this.chkCreateBlocksOps.Name = "chkCreateBlocksOps";
        this.chkCreateBlocksOps.UseVisualStyleBackColor = true;
        // 
        // chkCommonEdge
        // 
        this.chkCommonEdge.Checked = true;
        this.chkCommonEdge.CheckState = System.Windows.Forms.CheckState.Checked;
        resources.ApplyResources(this.chkCommonEdge, "chkCommonEdge");
        this.chkCommonEdge.Name = "chkCommonEdge";
        this.chkCommonEdge.UseVisualStyleBackColor = true;
        // 
        // chkOnionSkin
        // 
        this.chkOnionSkin.Checked = true;
        this.chkOnionSkin.CheckState = System.Windows.Forms.CheckState.Checked;
        resources.ApplyResources(this.chkOnionSkin, "chkOnionSkin");
        this.chkOnionSkin.Name = "chkOnionSkin";
        this.chkOnionSkin.UseVisualStyleBackColor = true;
        // 
        // cboAccuracy
        // 
        this.cboAccuracy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.cboAccuracy.FormattingEnabled = true;
        resources.ApplyResources(this.cboAccuracy, "cboAccuracy");
        this.cboAccuracy.Name = "cboAccuracy";
        // 
        // cboFilldirection
        // 
        this.cboFilldirection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.cboFilldirection.FormattingEnabled = true;
        resources.ApplyResources(this.cboFilldirection, "cboFilldirection");
        this.cboFilldirection.Name = "cboFilldirection";
        // 
        // cboNestingcorner
        // 
        this.cboNestingcorner.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.cboNestingcorner.FormattingEnabled = true;
        resources.ApplyResources(this.cboNestingcorner, "cboNestingcorner");
        this.cboNestingcorner.Name = "cboNestingcorner";
        // 
        // txtSheetmargin
        // 
        resources.ApplyResources(this.txtSheetmargin, "txtSheetmargin");
        this.txtSheetmargin.Name = "txtSheetmargin";
        // 
        // txtPartpartdistance
        // 
        resources.ApplyResources(this.txtPartpartdistance, "txtPartpartdistance");
        this.txtPartpartdistance.Name = "txtPartpartdistance";
        // 
        // fraNestingMode
        // 
        this.fraNestingMode.Controls.Add(this.optTrueShape);
        this.fraNestingMode.Controls.Add(this.optRectangle);
        resources.ApplyResources(this.fraNestingMode, "fraNestingMode");
        this.fraNestingMode.Name = "fraNestingMode";
        this.fraNestingMode.TabStop = false;
        this.fraNestingMode.Tag = "135";
        // 
        // optTrueShape
        // 
        this.optTrueShape.Checked = true;
        resources.ApplyResources(this.optTrueShape, "optTrueShape");
        this.optTrueShape.Name = "optTrueShape";
        this.optTrueShape.TabStop = true;
        this.optTrueShape.Tag = "137";
        // 
        // optRectangle
        // 
        resources.ApplyResources(this.optRectangle, "optRectangle");
        this.optRectangle.Name = "optRectangle";
        this.optRectangle.Tag = "136";
        // 
        // lblFillDirection
        // 
        resources.ApplyResources(this.lblFillDirection, "lblFillDirection");
        this.lblFillDirection.Name = "lblFillDirection";
        this.lblFillDirection.Tag = "134";
        // 
        // lblNestingCorner
        // 
        resources.ApplyResources(this.lblNestingCorner, "lblNestingCorner");
        this.lblNestingCorner.Name = "lblNestingCorner";
        this.lblNestingCorner.Tag = "133";
        // 
        // lblAccuracy
        // 
        resources.ApplyResources(this.lblAccuracy, "lblAccuracy");
        this.lblAccuracy.Name = "lblAccuracy";
        this.lblAccuracy.Tag = "132";
        // 
        // lblSheetMargin
        // 
        resources.ApplyResources(this.lblSheetMargin, "lblSheetMargin");
        this.lblSheetMargin.Name = "lblSheetMargin";
        this.lblSheetMargin.Tag = "131";
        // 
        // lblPartPartDistance
        // 
        resources.ApplyResources(this.lblPartPartDistance, "lblPartPartDistance");
        this.lblPartPartDistance.Name = "lblPartPartDistance";
        this.lblPartPartDistance.Tag = "130";
        // 
        // cmdOK
        // 
        this.cmdOK.Image = global::FENROVAN.Properties.Resources.OK_24;
        resources.ApplyResources(this.cmdOK, "cmdOK");
        this.cmdOK.Name = "cmdOK";
        this.cmdOK.Click += new System.EventHandler(this.OnOk);
        // 
        // cmdClose
        // 
        this.cmdClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.cmdClose.Image = global::FENROVAN.Properties.Resources.Cancel_24;
        resources.ApplyResources(this.cmdClose, "cmdClose");
        this.cmdClose.Name = "cmdClose";
        this.cmdClose.Click += new System.EventHandler(this.OnClose);
        // 
        // cmdHelp
        // 
        this.cmdHelp.Image = global::FENROVAN.Properties.Resources.Help_24;
        resources.ApplyResources(this.cmdHelp, "cmdHelp");
        this.cmdHelp.Name = "cmdHelp";
        this.cmdHelp.Click += new System.EventHandler(this.OnHelp);
        // 
        // fraSorting
        // 
        this.fraSorting.Controls.Add(this.chkMinimizeToolChanges);
        this.fraSorting.Controls.Add(this.optToolNumberDescending);
        this.fraSorting.Controls.Add(this.optToolNumberAscending);
        this.fraSorting.Controls.Add(this.optMaxVacuum);
        this.fraSorting.Controls.Add(this.optDbOrder);
        resources.ApplyResources(this.fraSorting, "fraSorting");
        this.fraSorting.Name = "fraSorting";
        this.fraSorting.TabStop = false;
        this.fraSorting.Tag = "138";
        // 
        // chkMinimizeToolChanges
        // 
        this.chkMinimizeToolChanges.Checked = true;
        this.chkMinimizeToolChanges.CheckState = System.Windows.Forms.CheckState.Checked;
        resources.ApplyResources(this.chkMinimizeToolChanges, "chkMinimizeToolChanges");
        this.chkMinimizeToolChanges.Name = "chkMinimizeToolChanges";
        this.chkMinimizeToolChanges.UseVisualStyleBackColor = true;
        // 
        // optToolNumberDescending
        // 
        resources.ApplyResources(this.optToolNumberDescending, "optToolNumberDescending");
        this.optToolNumberDescending.Name = "optToolNumberDescending";
        this.optToolNumberDescending.Tag = "142";
        // 
        // optToolNumberAscending
        // 
        resources.ApplyResources(this.optToolNumberAscending, "optToolNumberAscending");
        this.optToolNumberAscending.Name = "optToolNumberAscending";
        this.optToolNumberAscending.Tag = "141";
        // 
        // optMaxVacuum
        // 
        this.optMaxVacuum.Checked = true;
        resources.ApplyResources(this.optMaxVacuum, "optMaxVacuum");
        this.optMaxVacuum.Name = "optMaxVacuum";
        this.optMaxVacuum.TabStop = true;
        this.optMaxVacuum.Tag = "140";
        // 
        // optDbOrder
        // 
        resources.ApplyResources(this.optDbOrder, "optDbOrder");
        this.optDbOrder.Name = "optDbOrder";
        this.optDbOrder.Tag = "139";
        // 
        // fraStop
        // 
        this.fraStop.Controls.Add(this.optStopOptional);
        this.fraStop.Controls.Add(this.optStopStop);
        this.fraStop.Controls.Add(this.optStopOff);
        resources.ApplyResources(this.fraStop, "fraStop");
        this.fraStop.Name = "fraStop";
        this.fraStop.TabStop = false;
        this.fraStop.Tag = "144";
        // 
        // optStopOptional
        // 
        resources.ApplyResources(this.optStopOptional, "optStopOptional");
        this.optStopOptional.Name = "optStopOptional";
        this.optStopOptional.Tag = "147";
        // 
        // optStopStop
        // 
        this.optStopStop.Checked = true;
        resources.ApplyResources(this.optStopStop, "optStopStop");
        this.optStopStop.Name = "optStopStop";
        this.optStopStop.TabStop = true;
        this.optStopStop.Tag = "146";
        // 
        // optStopOff
        // 
        resources.ApplyResources(this.optStopOff, "optStopOff");
        this.optStopOff.Name = "optStopOff";
        this.optStopOff.Tag = "145";
        // 
        // chkNestToolpaths
        // 
        this.chkNestToolpaths.Checked = true;
        this.chkNestToolpaths.CheckState = System.Windows.Forms.CheckState.Checked;
        resources.ApplyResources(this.chkNestToolpaths, "chkNestToolpaths");
        this.chkNestToolpaths.Name = "chkNestToolpaths";
        this.chkNestToolpaths.UseVisualStyleBackColor = true;
        // 
        // chkSaveToDefaults
        // 
        this.chkSaveToDefaults.Checked = true;
        this.chkSaveToDefaults.CheckState = System.Windows.Forms.CheckState.Checked;
        resources.ApplyResources(this.chkSaveToDefaults, "chkSaveToDefaults");
        this.chkSaveToDefaults.Name = "chkSaveToDefaults";
        this.chkSaveToDefaults.UseVisualStyleBackColor = true;
        // 
        // NestingOptionsView
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.CancelButton = this.cmdClose;
        this.Controls.Add(this.chkSaveToDefaults);
        this.Controls.Add(this.chkNestToolpaths);
        this.Controls.Add(this.fraStop);
        this.Controls.Add(this.fraSorting);
        this.Controls.Add(this.cmdOK);
        this.Controls.Add(this.cmdClose);
        this.Controls.Add(this.cmdHelp);
        this.Controls.Add(this.fraGeneralParameters);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.KeyPreview = true;
        this.Name = "NestingOptionsView";
        this.ShowInTaskbar = false;
        this.Tag = "150";
        this.Load += new System.EventHandler(this.OnViewLoad);
        this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnViewKeyDown);
        this.fraGeneralParameters.ResumeLayout(false);
        this.fraGeneralParameters.PerformLayout();
        this.fraNestingMode.ResumeLayout(false);
        this.fraSorting.ResumeLayout(false);
        this.fraStop.ResumeLayout(false);
        this.ResumeLayout(false);

    }
    #endregion
    #region properties
    /// <summary>
    /// Supplies MySettings, whose NestParts and SaveToFile strings are read on load and written on
    /// OK.
    /// </summary>
    public Definition  Definition { get; set; }
    #endregion
    #region constructor
    public NestingOptionsView(Definition definition)
    {
      InitializeComponent();
      Definition = definition;
      // These values are shown when the DEFX file is missing. Otherwise LoadNestingDefaults
      // overwrites them with the file's distances.
      txtSheetmargin.Text = "5";
      txtPartpartdistance.Text = "0.0625";
    }
    #endregion
    #region helpers
    /// <summary>
    /// Populate the ComboBoxes
    /// </summary>
    void FillCombos()
    {
      // Item text must match the strings compared in LoadNestingDefaults and
      // SaveToNestingDefaults, because both map by text rather than by index.
      cboAccuracy.Items.Add(ApplicationStrings.FineNesting);
      cboAccuracy.Items.Add(ApplicationStrings.MediumNesting);
      cboAccuracy.Items.Add(ApplicationStrings.CoarseNesting);

      cboNestingcorner.Items.Add(ApplicationStrings.LowerLeftNesting);
      cboNestingcorner.Items.Add(ApplicationStrings.LowerRightNesting);
      cboNestingcorner.Items.Add(ApplicationStrings.UpperRightNesting);
      cboNestingcorner.Items.Add(ApplicationStrings.UpperLeftNesting);

      cboFilldirection.Items.Add(ApplicationStrings.HorizontalNesting);
      cboFilldirection.Items.Add(ApplicationStrings.VerticalNesting);
      cboFilldirection.Items.Add(ApplicationStrings.CalculateNesting);
      cboFilldirection.Items.Add(ApplicationStrings.LongestNesting);      
    }
    #endregion
    #region load
    /// <summary>
    /// Reads the DEFX file chosen by unit system into the controls. A missing file shows a warning
    /// with its path and returns early, leaving the constructor and designer defaults, including
    /// both MySettings check boxes, as they were. Any exception while reading goes to
    /// DialogManager.Exception, and controls set before the failure keep their new values.
    /// </summary>
    void LoadNestingDefaults()
    {
      try
      {
        bool metric = SettingsManager.Metric;
        string filePath = Path.Combine(SettingsManager.SharedDirectory, (metric ? "Nesting\\NESTING_MM.DEFX" : "Nesting\\NESTING.DEFX"));
        if (!(File.Exists(filePath)))
        {
          MessageBox.Show(this, filePath + " " + ApplicationStrings.MissingMessage,
           ApplicationStrings.ApplicationTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
          return;
        }

        NestingFile nestingFile = new NestingFile(filePath);
        // Formatted with the current culture, so the same culture parses it back in
        // SaveToNestingDefaults.
        txtPartpartdistance.Text  = nestingFile.Params.PartToPartDistance.Data.ToString(CultureInfo.CurrentCulture);
        txtSheetmargin.Text = nestingFile.Params.SheetToPartDistance.Data.ToString(CultureInfo.CurrentCulture);
        // A code outside 0 to 2 matches no case and leaves the accuracy combo with no selection.
        // Saving then writes 2.
        switch (nestingFile.Params.Accuracy.Data)
        {
          case 0: cboAccuracy.Text = ApplicationStrings.FineNesting; break;
          case 1: cboAccuracy.Text = ApplicationStrings.MediumNesting; break;
          case 2: cboAccuracy.Text = ApplicationStrings.CoarseNesting; break;
        }

        // Any code other than X, Y or C, including L, shows the longest option. Save writes L for
        // that option.
        switch (nestingFile.Params.SheetFillDirection.Data)
        {
          case "X" : cboFilldirection.Text = ApplicationStrings.HorizontalNesting; break;
          case "Y" : cboFilldirection.Text = ApplicationStrings.VerticalNesting; break;
          case "C" : cboFilldirection.Text = ApplicationStrings.CalculateNesting; break;
          default: cboFilldirection.Text = ApplicationStrings.LongestNesting; break;
        }

        // Corners are numbered 1 to 4. Other codes leave the combo blank, which save turns into 4.
        switch (nestingFile.Params.StartingCorner.Data)
        {
          case 1: cboNestingcorner.Text = ApplicationStrings.LowerLeftNesting; break;
          case 2: cboNestingcorner.Text = ApplicationStrings.LowerRightNesting; break;
          case 3: cboNestingcorner.Text = ApplicationStrings.UpperRightNesting; break;
          case 4: cboNestingcorner.Text = ApplicationStrings.UpperLeftNesting; break;
        }

        // Each case sets all three buttons explicitly. A code outside 0 to 2 keeps the designer
        // default, with optStopStop checked.
        switch (nestingFile.Params.StopBetweenSheets.Data)
        {
          case 0:
            {
              optStopOff.Checked = true;
              optStopStop.Checked  = false;
              optStopOptional.Checked = false;
              break;
            }
          case 1:
            {
              optStopOff.Checked = false;
              optStopStop.Checked  = true;
              optStopOptional.Checked = false;
              break;
            }
          case 2:
            {
              optStopOff.Checked = false;
              optStopStop.Checked  = false;
              optStopOptional.Checked = true;
              break;
            }
        }

        // ExactMode sets the shape buttons here, but the Trueshape flag below sets them again, so
        // Trueshape decides what is shown. Only Trueshape is written back on save.
        switch (nestingFile.Params.ExactMode.Data)
        {
          case 0:
            {
              optRectangle .Checked = true;
              optTrueShape.Checked = false;
              break;
            }
          case 1:
            {
              optRectangle.Checked = false;
              optTrueShape.Checked = true;
              break;
            }
        }

        // SortMode holds the integer value of Globals.NestingSortingMethod. A value not listed
        // here keeps optMaxVacuum checked, as the designer set it.
        switch ((Globals.NestingSortingMethod)nestingFile.Params.SortMode.Data)
        {
          case Globals.NestingSortingMethod.DatabaseOrder:
            {
              optDbOrder.Checked = true;
              optMaxVacuum.Checked  = false;
              optToolNumberAscending.Checked  = false;
              optToolNumberDescending.Checked  = false;
              break;
            }
          case Globals.NestingSortingMethod.MaxVac:
            {
              optDbOrder.Checked = false;
              optMaxVacuum.Checked  = true;
              optToolNumberAscending.Checked  = false;
              optToolNumberDescending.Checked  = false;
              break;
            }
          case Globals.NestingSortingMethod.ToolNumberAsc:
            {
              optDbOrder.Checked = false;
              optMaxVacuum.Checked  = false;
              optToolNumberAscending.Checked  = true;
              optToolNumberDescending.Checked  = false;
              break;
            }
          case Globals.NestingSortingMethod.ToolNumberDsc:
            {
              optDbOrder.Checked = false;
              optMaxVacuum.Checked  = false;
              optToolNumberAscending.Checked  = false;
              optToolNumberDescending.Checked = true;
              break;
            }
        }

        chkMinimizeToolChanges.Checked = nestingFile.Params.SortMinToolChange.Data;
        chkOnionSkin.Checked = nestingFile.Params.OnionSkinActive.Data;
        chkCommonEdge.Checked = nestingFile.Params.CommonEdge.Data;
        chkCreateBlocksOps.Checked = nestingFile.Params.CreateBlockOps.Data;

        if (nestingFile.Params.Trueshape.Data)
        {
          optRectangle.Checked = false;
          optTrueShape.Checked = true;
        }
        else
        {
          optRectangle.Checked = true;
          optTrueShape.Checked = false;
        }

        // These two flags come from the Definition settings, not the DEFX file. They are checked
        // only when the string is exactly "1".
        chkNestToolpaths.Checked = (Definition.MySettings.NestParts == "1");
        chkSaveToDefaults.Checked = (Definition.MySettings.SaveToFile  == "1");
      }
      catch (Exception ex)
      {
        DialogManager.Exception(SingletonBehaviour<UtilityService>.Instance.GetMastercamException(ex));
      }
    }
    
    /// <summary>
    /// Writes the dialog state back to the same DEFX file, with no exception handling. A missing
    /// file shows a message without the path and returns before Commit or any MySettings change,
    /// and OnOk still closes the dialog afterwards. The file is committed whether or not
    /// chkSaveToDefaults is checked.
    /// </summary>
    void SaveToNestingDefaults()
    {
      bool metric = SettingsManager.Metric;
      string nestDefxPath = Path.Combine(SettingsManager.SharedDirectory, (metric ? "Nesting\\NESTING_MM.DEFX" : "Nesting\\NESTING.DEFX"));
      if (!(File.Exists(nestDefxPath)))
      {
        MessageBox.Show(this, ApplicationStrings.NotFoundMessage,
          ApplicationStrings.ApplicationTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        return;
      }

      NestingFile nestingFile = new NestingFile(nestDefxPath);
      nestingFile.FilePath = nestDefxPath;
      nestingFile.Params.Trueshape.Data = optTrueShape.Checked;
      nestingFile.Params.OnionSkinActive.Data = chkOnionSkin.Checked;
      nestingFile.Params.CommonEdge.Data = chkCommonEdge.Checked;
      nestingFile.Params.CreateBlockOps.Data =  chkCreateBlocksOps.Checked;

      // Controls are filtered by runtime type name and matched by control Name, so a renamed
      // button drops out of this mapping. If no button matches as checked, the value read from the
      // file is kept.
      foreach (RadioButton rdo in fraStop.Controls.Cast<Control>().Where(ctrl => ctrl.GetType().Name == "RadioButton").Cast<RadioButton>())
      {
        switch (rdo.Name)
        {
          case "optStopOff":
            if (!rdo.Checked)
              break;

            nestingFile.Params.StopBetweenSheets.Data = 0;            
            break;

          case "optStopStop":
            if (!rdo.Checked)
              break;

            nestingFile.Params.StopBetweenSheets.Data = 1;
            break;

          case "optStopOptional":
            if (rdo.Checked)
              nestingFile.Params.StopBetweenSheets.Data = 2;
            break;
        }
      }

      // Same pattern as the stop group, writing the integer value of the chosen
      // Globals.NestingSortingMethod.
      foreach (RadioButton rdo in fraSorting.Controls.Cast<Control>().Where(ctrl => ctrl.GetType().Name == "RadioButton").Cast<RadioButton>())
      {
        switch (rdo.Name)
        {
          case "optDbOrder":
            if (!rdo.Checked)
              break;

            nestingFile.Params.SortMode.Data = (int)Globals.NestingSortingMethod.DatabaseOrder;
            break;

          case "optMaxVacuum":
            if (!rdo.Checked)
              break;

            nestingFile.Params.SortMode.Data = (int)Globals.NestingSortingMethod.MaxVac;
            break;

          case "optToolNumberAscending":
            if (!rdo.Checked)
              break;

            nestingFile.Params.SortMode.Data = (int)Globals.NestingSortingMethod.ToolNumberAsc;
            break;

          case "optToolNumberDescending":
            if (rdo.Checked)
              nestingFile.Params.SortMode.Data = (int)Globals.NestingSortingMethod.ToolNumberDsc;
            break;
        }
      }

      // Text is trimmed and compared against the strings used in FillCombos. Anything unmatched,
      // such as an empty combo, falls to the last branch and is saved as 2.
      string accuracy = cboAccuracy.Text.Trim();
      if (accuracy == ApplicationStrings.FineNesting)
      {
        nestingFile.Params.Accuracy.Data = 0;
      }
      else if (accuracy == ApplicationStrings.MediumNesting)
      {
        nestingFile.Params.Accuracy.Data = 1;
      }
      else
      {
        nestingFile.Params.Accuracy.Data = 2;
      }

      // Unmatched corner text is saved as 4, the upper left code.
      string corner = cboNestingcorner.Text.Trim();
      if (corner == ApplicationStrings.LowerLeftNesting)
      {
        nestingFile.Params.StartingCorner.Data = 1;
      }
      else if (corner == ApplicationStrings.LowerRightNesting)
      {
        nestingFile.Params.StartingCorner.Data = 2;
      }
      else if (corner == ApplicationStrings.UpperRightNesting)
      {
        nestingFile.Params.StartingCorner.Data = 3;
      }
      else
      {
        nestingFile.Params.StartingCorner.Data = 4;
      }

      // Unmatched fill text is saved as L, the same code that load shows as the longest option.
      string fillDirection = cboFilldirection.Text.Trim();
      if (fillDirection == ApplicationStrings.HorizontalNesting)
      {
        nestingFile.Params.SheetFillDirection.Data = "X";
      }
      else if (fillDirection == ApplicationStrings.VerticalNesting)
      {
        nestingFile.Params.SheetFillDirection.Data = "Y";
      }
      else if (fillDirection == ApplicationStrings.CalculateNesting)
      {
        nestingFile.Params.SheetFillDirection.Data = "C";
      }
      else
      {
        nestingFile.Params.SheetFillDirection.Data = "L";
      }

      nestingFile.Params.SortMinToolChange.Data = chkMinimizeToolChanges.Checked;

      // An empty or unparseable entry leaves the distance loaded from the file. double.TryParse
      // uses the current culture here, matching the formatting on load; for example, "0.0625" is
      // stored as 0.0625 where the decimal separator is a period.
      string partDistanceText = txtPartpartdistance.Text;
      if ((partDistanceText != "") && (double.TryParse(partDistanceText, out double partDistance)))
      {
        nestingFile.Params.PartToPartDistance.Data = partDistance;
      }

      string sheetMarginText = txtSheetmargin.Text;
      if ((sheetMarginText != "") && (double.TryParse(sheetMarginText, out double sheetMargin)))
      {
        nestingFile.Params.SheetToPartDistance.Data = sheetMargin;
      }

      // Writes the changed parameters. The MySettings strings are updated only after this call
      // returns.
      nestingFile.Commit();
      Definition.MySettings.SaveToFile = (chkSaveToDefaults.Checked ? "1" : "0");
      Definition.MySettings.NestParts = (chkNestToolpaths.Checked ? "1" : "0");
    }

    #endregion
    #region eventhandlers

    void OnClose(object sender, EventArgs e)
    {
      Close();
    }

    void OnHelp(object sender, EventArgs e)
    {
      // Relative path of the help page, shared with the F1 handler below.
      HelpBrowser.Show("Machine\\Nesting_Options_ATP.htm");
    }

    void OnOk(object sender, EventArgs e)
    {
      // Save runs before Close, so an exception thrown by it skips Close.
      SaveToNestingDefaults();
      Close();
    }

    void OnViewLoad(object sender, EventArgs e)
    {
      // FillCombos must run first, because LoadNestingDefaults selects combo items by Text, which
      // a DropDownList combo accepts only for existing items.
      FillCombos();
      LoadNestingDefaults();
      // A new ToolTip is created on each load to attach captions to the three buttons.
      ToolTip tip = new ToolTip();
      tip.SetToolTip(cmdClose, ApplicationStrings.CloseMenuItem);
      tip.SetToolTip(cmdHelp, ApplicationStrings.HelpMenuItem);
      tip.SetToolTip(cmdOK, ApplicationStrings.OK);  
      this.FixFlatStyleEx();
    }

    void OnViewKeyDown(object sender, KeyEventArgs e)
    {
      // Any key other than F1 is ignored. KeyPreview routes keys here before the focused control
      // sees them.
      if (e.KeyCode != Keys.F1)
        return;

      HelpBrowser.Show("Machine\\Nesting_Options_ATP.htm");
    }

    #endregion
  }
}
