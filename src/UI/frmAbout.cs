using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FENROVAN.Code;
using FENROVAN.Code.Managers;
using FENROVAN.ResourceStrings;

namespace FENROVAN.UI
{
	/// <summary>
	/// Class about.
	/// </summary>
	public class frmAbout : Form
	{
		/// <summary>
		/// The components
		/// </summary>
		private IContainer components;

		/// <summary>
		/// The cmd copy information
		/// </summary>
		private Button cmdCopyInfo;

		/// <summary>
		/// The LBL warning
		/// </summary>
		private Label lblWarning;

		/// <summary>
		/// The LBL installed products
		/// </summary>
		private Label lblInstalledProducts;

		/// <summary>
		/// The LBL version information
		/// </summary>
		private Label lblVersionInfo;

		/// <summary>
		/// The LBL information header
		/// </summary>
		private Label lblInfoHeader;

		/// <summary>
		/// The LST files
		/// </summary>
		private ListBox lstFiles;

		/// <summary>
		/// The cmd ok
		/// </summary>
		private Button cmdOK;

		/// <summary>
		/// The LBL version
		/// </summary>
		private Label lblVersion;

		/// <summary>
		/// The LBL header
		/// </summary>
		private Label lblHeader;

		/// <summary>
		/// The LBL footer
		/// </summary>
		private Label lblFooter;

		/// <summary>
		/// Initializes a new instance of the <see cref="frmAbout"/> class.
		/// </summary>
		public frmAbout()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Called when [copy info].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void OnCopyInfo(object sender, EventArgs e)
		{
			try
			{
				this.Cursor = Cursors.WaitCursor;
				string folder = MastercamSettings.AtpFolder;
				string info = null;
				string displayString = lblVersion.Text + Environment.NewLine + Environment.NewLine;
				// The clipboard is cleared first, so if reading a file fails partway, the
				// clipboard holds an empty string rather than earlier contents.
				Clipboard.SetDataObject(string.Empty);
				// The list holds bare file names, so each one is joined back onto the folder
				// before its version data is read.
				foreach (string file in this.lstFiles.Items)
				{
					var f = Path.Combine(folder, file);
					FileVersionInfo fileInfoVersion = FileVersionInfo.GetVersionInfo(f);
					// Appending to null in C# gives an empty start, and null version fields come
					// out as blank lines, so every block keeps the same number of lines.
					info += file + "\n===================\nVersion " + fileInfoVersion.ProductVersion + Environment.NewLine + "Build " + fileInfoVersion.FileBuildPart.ToString() + Environment.NewLine + fileInfoVersion.FileDescription + Environment.NewLine + fileInfoVersion.CompanyName + Environment.NewLine + fileInfoVersion.LegalCopyright + Environment.NewLine + fileInfoVersion.Comments + Environment.NewLine + fileInfoVersion.SpecialBuild + Environment.NewLine + "===================" + Environment.NewLine + Environment.NewLine;
				}

				// The timestamp line for the host executable goes after all the library blocks.
				info += displayString;
				// Passing true keeps the text on the clipboard after the application exits.
				Clipboard.SetDataObject(info, true);
				MessageBox.Show(this, ApplicationStrings.DetailsToClipboard, ApplicationStrings.CopyInformation, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			catch(Exception exception)
			{
				// Failures are only logged and no message is shown, so a failed copy looks to the
				// user like nothing happened.
				SingletonBehaviour<UtilityService>.Instance.LogMessage(exception);
			}
			finally
			{
				// The cursor is put back only if it is still the wait cursor.
				if (this.Cursor.Equals(Cursors.WaitCursor))
				{
					this.Cursor = Cursors.Default;
				}
			}
		}

		/// <summary>
		/// Called when [view load].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void OnViewLoad(object sender, EventArgs e)
		{
			try
			{
				string mastercamExe = Path.Combine(MastercamSettings.MastercamInstallationFolder, "mastercam.exe");
				// If the executable is missing, the label keeps its designer text. The value shown
				// is the file's creation time, not a version number.
				if(File.Exists(mastercamExe))
				{
					FileInfo fi = new FileInfo(mastercamExe);
					string displayString = ApplicationStrings.MastercamExe + " " + fi.CreationTime.ToLongDateString();
					displayString += " " + fi.CreationTime.ToLongTimeString();
					lblVersion.Text = displayString;
				}
				string folder = MastercamSettings.AtpFolder;

				this.lstFiles.BeginUpdate();
				this.lstFiles.Items.Clear();
				// GetFiles returns full paths, and only FileInfo.Name goes into the list. The
				// handlers rebuild the path from the same folder.
				IEnumerable<string> systemFiles = Directory.GetFiles(folder, "*.dll");

				// List all DLL files in directory, fix for TT 68389
				IEnumerable<FileInfo> fileNames = from f in systemFiles select new FileInfo(f);
				foreach (FileInfo fname in fileNames)
				{
					this.lstFiles.Items.Add(fname.Name);
				}

				// Sorting is turned on after the fill, so the whole list is sorted once by name.
				this.lstFiles.Sorted = true;
				this.lstFiles.EndUpdate();
				// This comes after EndUpdate. Setting the index raises SelectedIndexChanged, which
				// fills the details label for the first file.
				this.lstFiles.SelectedIndex = 0;
				lblFooter.Text = MastercamSettings.MastercamCopyright;
				lblInstalledProducts.Text = ApplicationStrings.InstalledProducts;
				lblInfoHeader.Text = ApplicationStrings.ProductDetails;
				lblWarning.Text = ApplicationStrings.CopyrightHeader;
				this.FixFlatStyleEx();
			}
			catch(Exception exception)
			{
				SingletonBehaviour<UtilityService>.Instance.LogMessage(exception);
			}
		}

		/// <summary>
		/// Called when [list selected index changed].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void OnListSelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				string folder = MastercamSettings.AtpFolder;
				string file = Path.Combine(folder, (string)this.lstFiles.Items[this.lstFiles.SelectedIndex]);
				FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(file);
				if (versionInfo != null)
				{
					string info = versionInfo.FileDescription;
					// The match ignores case under the invariant culture. For that one library,
					// the host version string is shown in place of its file description.
					if (string.Compare(versionInfo.InternalName, "FENROVAN.DLL", true, CultureInfo.InvariantCulture) == 0)
					{
						info = MastercamSettings.MastercamVersion;
					}

					lblVersionInfo.Text = versionInfo.ProductVersion + " " + versionInfo.FileBuildPart.ToString() + Environment.NewLine + info + Environment.NewLine + versionInfo.CompanyName + Environment.NewLine + versionInfo.LegalCopyright;
				}
			}
			catch(Exception exception)
			{
				SingletonBehaviour<UtilityService>.Instance.LogMessage(exception);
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
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAbout));
			this.cmdCopyInfo = new System.Windows.Forms.Button();
			this.lblWarning = new System.Windows.Forms.Label();
			this.lblInstalledProducts = new System.Windows.Forms.Label();
			this.lblVersionInfo = new System.Windows.Forms.Label();
			this.lblInfoHeader = new System.Windows.Forms.Label();
			this.lstFiles = new System.Windows.Forms.ListBox();
			this.cmdOK = new System.Windows.Forms.Button();
			this.lblVersion = new System.Windows.Forms.Label();
			this.lblHeader = new System.Windows.Forms.Label();
			this.lblFooter = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// cmdCopyInfo
			// 
			resources.ApplyResources(this.cmdCopyInfo, "cmdCopyInfo");
			this.cmdCopyInfo.Name = "cmdCopyInfo";
			this.cmdCopyInfo.Tag = "336";
			this.cmdCopyInfo.Click += new EventHandler(this.OnCopyInfo);
			// 
			// lblWarning
			// 
			resources.ApplyResources(this.lblWarning, "lblWarning");
			this.lblWarning.Name = "lblWarning";
			this.lblWarning.Tag = "329";
			// 
			// lblInstalledProducts
			// 
			resources.ApplyResources(this.lblInstalledProducts, "lblInstalledProducts");
			this.lblInstalledProducts.Name = "lblInstalledProducts";
			this.lblInstalledProducts.Tag = "333";
			// 
			// lblVersionInfo
			// 
			this.lblVersionInfo.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			resources.ApplyResources(this.lblVersionInfo, "lblVersionInfo");
			this.lblVersionInfo.Name = "lblVersionInfo";
			// 
			// lblInfoHeader
			// 
			resources.ApplyResources(this.lblInfoHeader, "lblInfoHeader");
			this.lblInfoHeader.Name = "lblInfoHeader";
			this.lblInfoHeader.Tag = "334";
			// 
			// lstFiles
			// 
			this.lstFiles.BackColor = System.Drawing.SystemColors.Window;
			resources.ApplyResources(this.lstFiles, "lstFiles");
			this.lstFiles.Name = "lstFiles";
			this.lstFiles.SelectedIndexChanged += new EventHandler(this.OnListSelectedIndexChanged);
			// 
			// cmdOK
			// 
			this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.cmdOK, "cmdOK");
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Tag = "335";
			// 
			// lblVersion
			// 
			resources.ApplyResources(this.lblVersion, "lblVersion");
			this.lblVersion.Name = "lblVersion";
			// 
			// lblHeader
			// 
			resources.ApplyResources(this.lblHeader, "lblHeader");
			this.lblHeader.Name = "lblHeader";
			// 
			// lblFooter
			// 
			resources.ApplyResources(this.lblFooter, "lblFooter");
			this.lblFooter.Name = "lblFooter";
			// 
			// frmAbout
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cmdOK;
			this.Controls.Add(this.cmdCopyInfo);
			this.Controls.Add(this.lblWarning);
			this.Controls.Add(this.lblInstalledProducts);
			this.Controls.Add(this.lblVersionInfo);
			this.Controls.Add(this.lblInfoHeader);
			this.Controls.Add(this.lstFiles);
			this.Controls.Add(this.cmdOK);
			this.Controls.Add(this.lblFooter);
			this.Controls.Add(this.lblVersion);
			this.Controls.Add(this.lblHeader);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmAbout";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Tag = "124";
			this.Load += new EventHandler(this.OnViewLoad);
			this.ResumeLayout(false);
		}
	}
}
