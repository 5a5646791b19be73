/*
 * Asks for a positive whole number in a modal dialog. The text box starts with the constructor's
 * value written in the current culture. OK parses it back with that culture and either stores it
 * and closes with DialogResult.OK, or shows an error icon beside the box and leaves the dialog
 * open. Cancel closes without storing, so MaximumQTEntries keeps the constructor's value.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

namespace SolutionTrackingPresent
{
	/// <summary>
	/// Asks for the number of entries in each group (Top, 2nd, 3rd) of the quality change charts.
	/// </summary>
	public class FrmMaxQTEntries : Form
	{
		private System.Windows.Forms.Label lblMaxEntries;
		private System.Windows.Forms.TextBox txtMaxEntries;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.ErrorProvider errorProvider;
		private System.ComponentModel.Container components = null;
		private int maximumQTEntries;

		public FrmMaxQTEntries(int current)
		{
			InitializeComponent();
			this.maximumQTEntries = current;
			this.txtMaxEntries.Text = current.ToString(CultureInfo.CurrentCulture);
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.lblMaxEntries = new System.Windows.Forms.Label();
			this.txtMaxEntries = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.SuspendLayout();
			// 
			// lblMaxEntries
			// 
			this.lblMaxEntries.Location = new System.Drawing.Point(12, 15);
			this.lblMaxEntries.Name = "lblMaxEntries";
			this.lblMaxEntries.Size = new System.Drawing.Size(108, 16);
			this.lblMaxEntries.TabIndex = 0;
			this.lblMaxEntries.Text = "&Entries per group:";
			// 
			// txtMaxEntries
			// 
			this.txtMaxEntries.Location = new System.Drawing.Point(124, 12);
			this.txtMaxEntries.Name = "txtMaxEntries";
			this.txtMaxEntries.Size = new System.Drawing.Size(64, 20);
			this.txtMaxEntries.TabIndex = 1;
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(24, 48);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(80, 24);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(112, 48);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 24);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// errorProvider
			// 
			this.errorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
			this.errorProvider.ContainerControl = this;
			// 
			// FrmMaxQTEntries
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(216, 84);
			this.Controls.Add(this.lblMaxEntries);
			this.Controls.Add(this.txtMaxEntries);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmMaxQTEntries";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Maximum Quality Entries";
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		/// <summary>
		/// The number given to the constructor until OK accepts a new one.
		/// </summary>
		public int MaximumQTEntries
		{
			get { return this.maximumQTEntries; }
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			int entries;
			// For example "12" is stored as 12, while "0", "-3", "2.5" or an empty box all end in
			// the error branch.
			if(!int.TryParse(this.txtMaxEntries.Text, NumberStyles.Integer, CultureInfo.CurrentCulture, out entries)
				|| entries < 1)
			{
				this.errorProvider.SetError(this.txtMaxEntries, "Enter a whole number of at least 1.");
				return;
			}
			// An empty message removes the icon left by an earlier failed attempt.
			this.errorProvider.SetError(this.txtMaxEntries, "");
			this.maximumQTEntries = entries;
			this.DialogResult = DialogResult.OK;
			Close();
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			Close();
		}
	}
}
