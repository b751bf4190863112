/*
 * A fixed dialog that lets the user pick a machine definition from the XML files in the shared
 * definitions folder. The files are listed by name without extension, sorted, when the form loads.
 * OK or a double-click commits the chosen name to the MasterDefinitionManager singleton and reads
 * the resulting Definition. Close or Escape sets Cancelled instead. Callers should check Cancelled
 * and Definition after the dialog closes.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using FENROVAN.Code;
using FENROVAN.Code.Help;

using FENROVAN.Code.Managers;

using FENROVAN.ResourceStrings;

namespace FENROVAN.UI
{
	public class ConfigurationView : Form
	{
        #region Fields

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button cmdClose;
        private System.Windows.Forms.Button cmdHelp;
        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.GroupBox fraCutlistSpec;
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.ListBox lstConfigs;

        #endregion
        #region Overrides

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
        #region Implementation

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationView));
            this.fraCutlistSpec = new System.Windows.Forms.GroupBox();
            this.lblInfo = new System.Windows.Forms.Label();
            this.lstConfigs = new System.Windows.Forms.ListBox();
            this.cmdOK = new System.Windows.Forms.Button();
            this.cmdClose = new System.Windows.Forms.Button();
            this.cmdHelp = new System.Windows.Forms.Button();
            this.fraCutlistSpec.SuspendLayout();
            this.SuspendLayout();
            // 
            // fraCutlistSpec
            // 
            this.fraCutlistSpec.Controls.Add(this.lblInfo);
            this.fraCutlistSpec.Controls.Add(this.lstConfigs);
            resources.ApplyResources(this.fraCutlistSpec, "fraCutlistSpec");
            this.fraCutlistSpec.Name = "fraCutlistSpec";
            this.fraCutlistSpec.TabStop = false;
            this.fraCutlistSpec.Tag = "126";
            // 
            // lblInfo
            // 
            resources.ApplyResources(this.lblInfo, "lblInfo");
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Tag = "127";
            // 
            // lstConfigs
            // 
            resources.ApplyResources(this.lstConfigs, "lstConfigs");
            this.lstConfigs.Name = "lstConfigs";
            this.lstConfigs.DoubleClick += new System.EventHandler(this.OnListDoubleClick);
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
            // ConfigurationView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cmdClose;
            this.ControlBox = false;
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.cmdClose);
            this.Controls.Add(this.cmdHelp);
            this.Controls.Add(this.fraCutlistSpec);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.KeyPreview = true;
            this.Name = "ConfigurationView";
            this.ShowInTaskbar = false;
            this.Tag = "128";
            this.Load += new System.EventHandler(this.OnConfigurationViewLoad);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnConfigurationKeyDown);
            this.fraCutlistSpec.ResumeLayout(false);
            this.ResumeLayout(false);

        }

		#endregion
		#region Construction

		public ConfigurationView()
		{
			InitializeComponent();
		}

		#endregion
		#region Methods

		/// <summary>
		/// Escape reaches this handler too, because cmdClose is the form's CancelButton.
		/// </summary>
		private void OnClose(Object sender, EventArgs e)
		{
			Cancelled = true;
			Close();
		}

        private void OnHelp(Object sender, EventArgs e)
        {
            HelpBrowser.Show(@"Machine\Configuration_ATP.htm");
        }

		/// <summary>
		/// With nothing selected, SelectedItem is null and ToString throws. The catch then shows
		/// the select-from-list prompt instead of the exception text.
		/// </summary>
		private void OnOk(Object sender, EventArgs e)
		{
			try
			{
				string filename = lstConfigs.SelectedItem.ToString();
				if (!string.IsNullOrEmpty(filename))
				{
					// The commit runs before FullPath is read, so Read uses the manager's state
					// after the selection is committed.
					SingletonBehaviour<MasterDefinitionManager>.Instance.Commit(filename);
					this.Definition = DefinitionManager.Read(SingletonBehaviour<MasterDefinitionManager>.Instance.FullPath);
					this.Close();
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, lstConfigs.SelectedItem == null ? ApplicationStrings.SelectFromList : ex.Message, ApplicationStrings.ApplicationTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}

        private void OnConfigurationKeyDown(Object sender, KeyEventArgs e)
        {
            // KeyPreview lets the form see F1 first. Note that it opens a different help page from
            // the one cmdHelp opens.
            if (e.KeyCode != Keys.F1)
            {
                return;
            }

            HelpBrowser.Show(@"Machine\Configuration.htm");
        }

		private void OnConfigurationViewLoad(Object sender, EventArgs e)
		{
			string[] filenames = Directory.GetFiles(MastercamSettings.SharedDefinitionsFolder, "*.xml");
			foreach (string filename in filenames.Select(Path.GetFileNameWithoutExtension))
			{
				lstConfigs.Items.Add(filename);
			}
			lstConfigs.Sorted = true;				
				
			//Set tooltips
			components = new System.ComponentModel.Container();
			ToolTip toolTip = new ToolTip(components);
			toolTip.SetToolTip(cmdClose, ApplicationStrings.CloseMenuItem);
            toolTip.SetToolTip(cmdHelp, ApplicationStrings.HelpMenuItem);
			toolTip.SetToolTip(cmdOK, ApplicationStrings.OK);
			this.FixFlatStyleEx();

			Cancelled = false;
		}

		private void OnListDoubleClick(Object sender, EventArgs e)
		{
			OnOk(sender, e);
		}

        #endregion
        #region Properties

        /// <summary>
        /// This is false after load and set to true only by OnClose. A successful OK leaves it
        /// false and sets Definition.
        /// </summary>
        public Boolean Cancelled { get; private set; }
        public Definition Definition { get; private set; }

		#endregion
	}
}
