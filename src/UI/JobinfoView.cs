using System;
using System.ComponentModel;
using System.Windows.Forms;
using FENROVAN.Code;
using FENROVAN.Code.Help;
using FENROVAN.Properties;
using FENROVAN.ResourceStrings;

namespace FENROVAN.UI
{
	/// <summary>
	/// Definition View class.
	/// </summary>
	public class JobInfoView : Form
    {
		private IContainer components;

		private GroupBox fraCustomerInfo;

		private GroupBox fraOrderInfo;

		private Button cmdOK;

		private Button cmdClose;

		private Button cmdHelp;

		private Label lblHeading5;

		private Label lblHeading4;

		private Label lblHeading3;

		private Label lblHeading2;

		private Label lblHeading1;

		private Label lblDueDate;

		private Label lblOrderDate;

		private Label lblInvoiceNumber;

		private TextBox txtHeading5;

		private TextBox txtHeading4;

		private TextBox txtHeading3;

		private TextBox txtHeading2;

		private TextBox txtHeading1;

		private TextBox txtDueDate;

		private TextBox txtOrderDate;

		private TextBox txtInvoice;
		/// <summary>
		/// Initializes a new instance of the <see cref="JobInfoView"/> class.
		/// </summary>
		/// <param name="definition">The definition.</param>
		public JobInfoView(Definition definition)
		{
			InitializeComponent();
			// Nothing is copied from the definition here. The fields are loaded in the Load
			// handler, so the settings are read as they are at the moment the dialog is shown.
			this.Definition = definition;
		}


		/// <summary>
		/// Gets or sets the definition.
		/// </summary>
		/// <value>The definition.</value>
		public Definition Definition { get; private set; }

		/// <summary>
		/// Gets the job information mastercam.
		/// </summary>
		private void GetJobInfoMastercam()
		{
			// Show the header/description.  This can be anything, but usually contains
			// the job number, order number or workpiece description.
			this.txtHeading1.Text = this.Definition.MySettings.ReportHeading1;
			// Each text box mirrors one setting, and SaveJobInfoMastercam writes them back in the
			// same pairs. Adding a field means changing both methods.
			this.txtHeading2.Text = this.Definition.MySettings.ReportHeading2;
			this.txtHeading3.Text = this.Definition.MySettings.ReportHeading3;
			this.txtHeading4.Text = this.Definition.MySettings.ReportHeading4;
			this.txtHeading5.Text = this.Definition.MySettings.ReportHeading5;

			// Show database information about the job being created.
			this.txtInvoice.Text = this.Definition.MySettings.Invoice;
			// The dates are plain strings from the settings and are shown as they are, with no
			// date parsing or formatting.
			this.txtOrderDate.Text = this.Definition.MySettings.OrderDate;
			this.txtDueDate.Text = this.Definition.MySettings.DueDate;
		}

		/// <summary>
		/// Saves the job information mastercam.
		/// </summary>
		private void SaveJobInfoMastercam()
		{
			// All eight fields are written back unconditionally, so blank boxes clear the stored
			// values. Nothing is checked, including the date texts.
			this.Definition.MySettings.ReportHeading1 = this.txtHeading1.Text;
			this.Definition.MySettings.ReportHeading2 = this.txtHeading2.Text;
			this.Definition.MySettings.ReportHeading3 = this.txtHeading3.Text;
			this.Definition.MySettings.ReportHeading4 = this.txtHeading4.Text;
			this.Definition.MySettings.ReportHeading5 = this.txtHeading5.Text;

			// Store database information about the job being created.
			this.Definition.MySettings.Invoice = this.txtInvoice.Text;
			this.Definition.MySettings.OrderDate = this.txtOrderDate.Text;
			this.Definition.MySettings.DueDate = this.txtDueDate.Text;
		}

		/// <summary>
		/// Called when [close].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void OnClose(object sender, EventArgs e)
		{
			// Closing here discards any edits. This button is also the CancelButton, so Escape
			// takes the same path.
			this.Close();
		}

		/// <summary>
		/// Called when [help].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void OnHelp(object sender, EventArgs e)
		{
			// The help topic is given as a path relative to the help root.
			HelpBrowser.Show(@"Machine\ATP_Job_Information.htm");
		}


		/// <summary>
		/// Called when [ok].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void OnOk(object sender, EventArgs e)
		{
			// Saving must come before Close. cmdOK sets no DialogResult, so the only sign of
			// acceptance is the settings having been written.
			this.SaveJobInfoMastercam();
			this.Close();
		}

		/// <summary>
		/// Called when [view load].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void OnViewLoad(object sender, EventArgs e)
		{
			// The boxes are filled before the labels and tooltips are set.
			this.GetJobInfoMastercam();
			this.components = new Container();
			var toolTip = new ToolTip(this.components);
			toolTip.SetToolTip(this.cmdClose, ApplicationStrings.CloseMenuItem);
			toolTip.SetToolTip(this.cmdHelp, ApplicationStrings.HelpMenuItem);
			toolTip.SetToolTip(this.cmdOK, ApplicationStrings.OK);
			this.lblHeading1.Text = ApplicationStrings.Heading1;
			this.lblHeading2.Text = ApplicationStrings.Heading2;
			this.lblHeading3.Text = ApplicationStrings.Heading3;
			this.lblHeading4.Text = ApplicationStrings.Heading4;
			this.lblHeading5.Text = ApplicationStrings.Heading5;
			this.lblInvoiceNumber.Text = ApplicationStrings.InvoiceNumber;
			this.lblOrderDate.Text = ApplicationStrings.OrderDate;
			this.lblDueDate.Text = ApplicationStrings.DueDate;
			this.FixFlatStyleEx();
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
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(JobInfoView));
			this.fraCustomerInfo = new System.Windows.Forms.GroupBox();
			this.txtHeading5 = new System.Windows.Forms.TextBox();
			this.txtHeading4 = new System.Windows.Forms.TextBox();
			this.txtHeading3 = new System.Windows.Forms.TextBox();
			this.txtHeading2 = new System.Windows.Forms.TextBox();
			this.txtHeading1 = new System.Windows.Forms.TextBox();
			this.lblHeading5 = new System.Windows.Forms.Label();
			this.lblHeading4 = new System.Windows.Forms.Label();
			this.lblHeading3 = new System.Windows.Forms.Label();
			this.lblHeading2 = new System.Windows.Forms.Label();
			this.lblHeading1 = new System.Windows.Forms.Label();
			this.fraOrderInfo = new System.Windows.Forms.GroupBox();
			this.txtDueDate = new System.Windows.Forms.TextBox();
			this.txtOrderDate = new System.Windows.Forms.TextBox();
			this.txtInvoice = new System.Windows.Forms.TextBox();
			this.lblDueDate = new System.Windows.Forms.Label();
			this.lblOrderDate = new System.Windows.Forms.Label();
			this.lblInvoiceNumber = new System.Windows.Forms.Label();
			this.cmdOK = new System.Windows.Forms.Button();
			this.cmdClose = new System.Windows.Forms.Button();
			this.cmdHelp = new System.Windows.Forms.Button();
			this.fraCustomerInfo.SuspendLayout();
			this.fraOrderInfo.SuspendLayout();
			this.SuspendLayout();
			// 
			// fraCustomerInfo
			// 
			this.fraCustomerInfo.Controls.Add(this.txtHeading5);
			this.fraCustomerInfo.Controls.Add(this.txtHeading4);
			this.fraCustomerInfo.Controls.Add(this.txtHeading3);
			this.fraCustomerInfo.Controls.Add(this.txtHeading2);
			this.fraCustomerInfo.Controls.Add(this.txtHeading1);
			this.fraCustomerInfo.Controls.Add(this.lblHeading5);
			this.fraCustomerInfo.Controls.Add(this.lblHeading4);
			this.fraCustomerInfo.Controls.Add(this.lblHeading3);
			this.fraCustomerInfo.Controls.Add(this.lblHeading2);
			this.fraCustomerInfo.Controls.Add(this.lblHeading1);
			resources.ApplyResources(this.fraCustomerInfo, "fraCustomerInfo");
			this.fraCustomerInfo.Name = "fraCustomerInfo";
			this.fraCustomerInfo.TabStop = false;
			this.fraCustomerInfo.Tag = "317";
			// 
			// txtHeading5
			// 
			resources.ApplyResources(this.txtHeading5, "txtHeading5");
			this.txtHeading5.Name = "txtHeading5";
			// 
			// txtHeading4
			// 
			resources.ApplyResources(this.txtHeading4, "txtHeading4");
			this.txtHeading4.Name = "txtHeading4";
			// 
			// txtHeading3
			// 
			resources.ApplyResources(this.txtHeading3, "txtHeading3");
			this.txtHeading3.Name = "txtHeading3";
			// 
			// txtHeading2
			// 
			resources.ApplyResources(this.txtHeading2, "txtHeading2");
			this.txtHeading2.Name = "txtHeading2";
			// 
			// txtHeading1
			// 
			resources.ApplyResources(this.txtHeading1, "txtHeading1");
			this.txtHeading1.Name = "txtHeading1";
			// 
			// lblHeading5
			// 
			resources.ApplyResources(this.lblHeading5, "lblHeading5");
			this.lblHeading5.Name = "lblHeading5";
			// 
			// lblHeading4
			// 
			resources.ApplyResources(this.lblHeading4, "lblHeading4");
			this.lblHeading4.Name = "lblHeading4";
			// 
			// lblHeading3
			// 
			resources.ApplyResources(this.lblHeading3, "lblHeading3");
			this.lblHeading3.Name = "lblHeading3";
			// 
			// lblHeading2
			// 
			resources.ApplyResources(this.lblHeading2, "lblHeading2");
			this.lblHeading2.Name = "lblHeading2";
			// 
			// lblHeading1
			// 
			resources.ApplyResources(this.lblHeading1, "lblHeading1");
			this.lblHeading1.Name = "lblHeading1";
			// 
			// fraOrderInfo
			// 
			this.fraOrderInfo.Controls.Add(this.txtDueDate);
			this.fraOrderInfo.Controls.Add(this.txtOrderDate);
			this.fraOrderInfo.Controls.Add(this.txtInvoice);
			this.fraOrderInfo.Controls.Add(this.lblDueDate);
			this.fraOrderInfo.Controls.Add(this.lblOrderDate);
			this.fraOrderInfo.Controls.Add(this.lblInvoiceNumber);
			resources.ApplyResources(this.fraOrderInfo, "fraOrderInfo");
			this.fraOrderInfo.Name = "fraOrderInfo";
			this.fraOrderInfo.TabStop = false;
			this.fraOrderInfo.Tag = "318";
			// 
			// txtDueDate
			// 
			resources.ApplyResources(this.txtDueDate, "txtDueDate");
			this.txtDueDate.Name = "txtDueDate";
			// 
			// txtOrderDate
			// 
			resources.ApplyResources(this.txtOrderDate, "txtOrderDate");
			this.txtOrderDate.Name = "txtOrderDate";
			// 
			// txtInvoice
			// 
			resources.ApplyResources(this.txtInvoice, "txtInvoice");
			this.txtInvoice.Name = "txtInvoice";
			// 
			// lblDueDate
			// 
			resources.ApplyResources(this.lblDueDate, "lblDueDate");
			this.lblDueDate.Name = "lblDueDate";
			// 
			// lblOrderDate
			// 
			resources.ApplyResources(this.lblOrderDate, "lblOrderDate");
			this.lblOrderDate.Name = "lblOrderDate";
			// 
			// lblInvoiceNumber
			// 
			resources.ApplyResources(this.lblInvoiceNumber, "lblInvoiceNumber");
			this.lblInvoiceNumber.Name = "lblInvoiceNumber";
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
			// JobInfoView
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cmdClose;
			this.Controls.Add(this.cmdOK);
			this.Controls.Add(this.cmdClose);
			this.Controls.Add(this.cmdHelp);
			this.Controls.Add(this.fraOrderInfo);
			this.Controls.Add(this.fraCustomerInfo);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "JobInfoView";
			this.ShowInTaskbar = false;
			this.Tag = "316";
			this.Load += new System.EventHandler(this.OnViewLoad);
			this.fraCustomerInfo.ResumeLayout(false);
			this.fraCustomerInfo.PerformLayout();
			this.fraOrderInfo.ResumeLayout(false);
			this.fraOrderInfo.PerformLayout();
			this.ResumeLayout(false);

		}
	}
}
