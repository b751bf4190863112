using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using FENROVAN.Code;
using FENROVAN.Properties;
using FENROVAN.ResourceStrings;

namespace FENROVAN.UI
{
	/// <summary>
	/// Level scan view class.
	/// </summary>
	public class LevelScanView : Form
    {
		private IContainer components;

		private Label lblHeader;

		private ComboBox cboLevelList;

		private Button cmdOK;

		private Button cmdClose;

		/// <summary>
		/// Initializes a new instance of the <see cref="LevelScanView"/> class.
		/// </summary>
		public LevelScanView()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Gets the levelname.
		/// </summary>
		/// <value>The levelname.</value>
		public string Levelname { get; private set; }

		/// <summary>
		/// Called when [level list preview key down].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="PreviewKeyDownEventArgs"/> instance containing the event data.</param>
		private void OnLevelListPreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				// Return in the combo box accepts the entry, the same as the OK button.
				this.OnOk(sender, e);
			}
		}

		/// <summary>
		/// Called when [close].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void OnClose(object sender, EventArgs e)
		{
			// A null Levelname is how callers tell that the dialog was cancelled.
			this.Levelname = null;
			this.Close();
		}

		/// <summary>
		/// Called when [ok].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void OnOk(object sender, EventArgs e)
		{
			// Entries are full paths, and only the base name is kept; for example
			// "...\Levels\Base.xml" gives "Base". Typed text is trimmed first.
			this.Levelname = Path.GetFileNameWithoutExtension(this.cboLevelList.Text.Trim());
			if (this.Levelname.Length == 0)
			{
				// Empty text keeps the dialog open and leaves Levelname as an empty string, not
				// null.
				return;
			}

			this.Close();
		}

		/// <summary>
		/// Called when [view load].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void OnViewLoad(object sender, EventArgs e)
		{
			string sharedLevelsFolder = MastercamSettings.SharedLevelsFolder;
			// Only the top folder is searched, and each item is stored as a full path.
			string[] files = Directory.GetFiles(sharedLevelsFolder, "*.xml");
			foreach (var file in files)
			{
				this.cboLevelList.Items.Add(file);
			}

			// Nothing is preselected, so the user has to pick or type a level.
			this.cboLevelList.SelectedIndex = -1;
			this.FixFlatStyleEx();
		}

		/// <summary>
		/// Called when [view preview key down].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="PreviewKeyDownEventArgs"/> instance containing the event data.</param>
		private void OnViewPreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				this.OnOk(sender, e);
			}
		}

		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Control" /> and its child controls and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(LevelScanView));
			this.lblHeader = new System.Windows.Forms.Label();
			this.cboLevelList = new System.Windows.Forms.ComboBox();
			this.cmdOK = new System.Windows.Forms.Button();
			this.cmdClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblHeader
			// 
			resources.ApplyResources(this.lblHeader, "lblHeader");
			this.lblHeader.Name = "lblHeader";
			this.lblHeader.Tag = "397";
			// 
			// cboLevelList
			// 
			this.cboLevelList.FormattingEnabled = true;
			resources.ApplyResources(this.cboLevelList, "cboLevelList");
			this.cboLevelList.Name = "cboLevelList";
			this.cboLevelList.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.OnLevelListPreviewKeyDown);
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
			// LevelScanView
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.cmdOK);
			this.Controls.Add(this.cmdClose);
			this.Controls.Add(this.cboLevelList);
			this.Controls.Add(this.lblHeader);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LevelScanView";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Tag = "398";
			this.Load += new System.EventHandler(this.OnViewLoad);
			this.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.OnViewPreviewKeyDown);
			this.ResumeLayout(false);

		}
	}
}
