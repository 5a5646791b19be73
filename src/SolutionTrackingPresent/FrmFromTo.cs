/*
 * A dialog that takes the first and last rank to draw out of a count of entries fixed at
 * construction. Both boxes start at the full range, 1 to count, and FromValue and ToValue change
 * only when OK finds two valid ranks; on Cancel they keep the full range.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

namespace SolutionTrackingPresent
{
	/// <summary>
	/// Asks for the first and last rank drawn by the From...To... entry of a quality change chart.
	/// Rank 1 is the largest entry; the last rank is the number of entries.
	/// </summary>
	public class FrmFromTo : Form
	{
		private System.Windows.Forms.Label lblRange;
		private System.Windows.Forms.Label lblFrom;
		private System.Windows.Forms.TextBox txtFrom;
		private System.Windows.Forms.Label lblTo;
		private System.Windows.Forms.TextBox txtTo;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.ErrorProvider errorProvider;
		private System.ComponentModel.Container components = null;
		private int count;
		private int fromValue;
		private int toValue;

		public FrmFromTo(int count)
		{
			InitializeComponent();
			this.count = count;
			this.fromValue = 1;
			// With a count below 1 no rank can be valid, so only Cancel closes the dialog.
			this.toValue = count;
			this.lblRange.Text = "Ranks to draw, from 1 to " + count.ToString(CultureInfo.CurrentCulture) + ":";
			this.txtFrom.Text = this.fromValue.ToString(CultureInfo.CurrentCulture);
			this.txtTo.Text = this.toValue.ToString(CultureInfo.CurrentCulture);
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
			this.lblRange = new System.Windows.Forms.Label();
			this.lblFrom = new System.Windows.Forms.Label();
			this.txtFrom = new System.Windows.Forms.TextBox();
			this.lblTo = new System.Windows.Forms.Label();
			this.txtTo = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.SuspendLayout();
			// 
			// lblRange
			// 
			this.lblRange.Location = new System.Drawing.Point(12, 12);
			this.lblRange.Name = "lblRange";
			this.lblRange.Size = new System.Drawing.Size(236, 16);
			this.lblRange.TabIndex = 0;
			// 
			// lblFrom
			// 
			this.lblFrom.Location = new System.Drawing.Point(12, 39);
			this.lblFrom.Name = "lblFrom";
			this.lblFrom.Size = new System.Drawing.Size(40, 16);
			this.lblFrom.TabIndex = 1;
			this.lblFrom.Text = "&From:";
			// 
			// txtFrom
			// 
			this.txtFrom.Location = new System.Drawing.Point(56, 36);
			this.txtFrom.Name = "txtFrom";
			this.txtFrom.Size = new System.Drawing.Size(64, 20);
			this.txtFrom.TabIndex = 2;
			// 
			// lblTo
			// 
			this.lblTo.Location = new System.Drawing.Point(140, 39);
			this.lblTo.Name = "lblTo";
			this.lblTo.Size = new System.Drawing.Size(28, 16);
			this.lblTo.TabIndex = 3;
			this.lblTo.Text = "&To:";
			// 
			// txtTo
			// 
			this.txtTo.Location = new System.Drawing.Point(172, 36);
			this.txtTo.Name = "txtTo";
			this.txtTo.Size = new System.Drawing.Size(64, 20);
			this.txtTo.TabIndex = 4;
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(56, 72);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(80, 24);
			this.btnOK.TabIndex = 5;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(144, 72);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 24);
			this.btnCancel.TabIndex = 6;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// errorProvider
			// 
			this.errorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
			this.errorProvider.ContainerControl = this;
			// 
			// FrmFromTo
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(264, 108);
			this.Controls.Add(this.lblRange);
			this.Controls.Add(this.lblFrom);
			this.Controls.Add(this.txtFrom);
			this.Controls.Add(this.lblTo);
			this.Controls.Add(this.txtTo);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmFromTo";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "From...To...";
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		/// <summary>
		/// The first rank drawn, set when OK is accepted.
		/// </summary>
		public int FromValue
		{
			get { return this.fromValue; }
		}

		/// <summary>
		/// The last rank drawn, set when OK is accepted.
		/// </summary>
		public int ToValue
		{
			get { return this.toValue; }
		}

		/// <summary>
		/// Reads a whole number from minimum to count, marking the box when it is not one.
		/// </summary>
		private bool ReadRank(TextBox box, int minimum, out int rank)
		{
			bool valid = int.TryParse(box.Text, NumberStyles.Integer, CultureInfo.CurrentCulture, out rank)
				&& rank >= minimum && rank <= this.count;
			// An empty message clears a mark left by an earlier OK.
			this.errorProvider.SetError(box, valid ? "" : "Enter a whole number from "
				+ minimum.ToString(CultureInfo.CurrentCulture) + " to " + this.count.ToString(CultureInfo.CurrentCulture) + ".");
			return valid;
		}

		/// <summary>
		/// Wrong values are marked and the dialog stays open; the last rank is checked against the
		/// first only when the first is valid.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			int from;
			int to;
			bool fromValid = this.ReadRank(this.txtFrom, 1, out from);
			// The last rank's minimum is the first rank, so with count 10 and From 4, a To of 3 is
			// marked "Enter a whole number from 4 to 10."; when From is invalid, To is checked
			// from 1 so each box gets its own mark.
			bool toValid = this.ReadRank(this.txtTo, fromValid ? from : 1, out to);
			if(!fromValid || !toValid)
			{
				return;
			}
			// Stored only here, after both checks, so a rejected attempt leaves the previous
			// values.
			this.fromValue = from;
			this.toValue = to;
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
