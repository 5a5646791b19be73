/*
 * Lets the user pick one LegendOptionType for the screen and one for printing in a modal dialog.
 * The constructor fills both drop-down lists with every value of the enum and preselects the two
 * values passed in. OK copies the two selections into fields and closes with DialogResult.OK,
 * while Cancel closes without touching them. The LegendOption and PrinterLegendOption properties
 * therefore return the constructor's values unless OK was pressed.
 */
using System;
using System.Windows.Forms;
using SimpleCharting;

namespace SolutionTrackingPresent
{
	/// <summary>
	/// Chooses where the chart legend goes on screen and on paper.
	/// </summary>
	public class FrmLegendOption : Form
	{
		private System.Windows.Forms.Label lblLegendOption;
		private System.Windows.Forms.ComboBox cmbLegendOption;
		private System.Windows.Forms.Label lblPrinterLegendOption;
		private System.Windows.Forms.ComboBox cmbPrinterLegendOption;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;
		private LegendOptionType legendOption;
		private LegendOptionType printerLegendOption;

		public FrmLegendOption(LegendOptionType legendOption, LegendOptionType printerLegendOption)
		{
			InitializeComponent();
			this.legendOption = legendOption;
			this.printerLegendOption = printerLegendOption;
			// Items are added as boxed enum values, so the selection below matches by value and
			// the casts in btnOK_Click unbox them directly.
			foreach(LegendOptionType option in Enum.GetValues(typeof(LegendOptionType)))
			{
				this.cmbLegendOption.Items.Add(option);
				this.cmbPrinterLegendOption.Items.Add(option);
			}
			// Must follow the filling loop, because SelectedItem only selects an item already in
			// the list.
			this.cmbLegendOption.SelectedItem = legendOption;
			this.cmbPrinterLegendOption.SelectedItem = printerLegendOption;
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
			this.lblLegendOption = new System.Windows.Forms.Label();
			this.cmbLegendOption = new System.Windows.Forms.ComboBox();
			this.lblPrinterLegendOption = new System.Windows.Forms.Label();
			this.cmbPrinterLegendOption = new System.Windows.Forms.ComboBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblLegendOption
			// 
			this.lblLegendOption.Location = new System.Drawing.Point(12, 15);
			this.lblLegendOption.Name = "lblLegendOption";
			this.lblLegendOption.Size = new System.Drawing.Size(72, 16);
			this.lblLegendOption.TabIndex = 0;
			this.lblLegendOption.Text = "On &screen:";
			// 
			// cmbLegendOption
			// 
			this.cmbLegendOption.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbLegendOption.Location = new System.Drawing.Point(88, 12);
			this.cmbLegendOption.Name = "cmbLegendOption";
			this.cmbLegendOption.Size = new System.Drawing.Size(176, 21);
			this.cmbLegendOption.TabIndex = 1;
			// 
			// lblPrinterLegendOption
			// 
			this.lblPrinterLegendOption.Location = new System.Drawing.Point(12, 45);
			this.lblPrinterLegendOption.Name = "lblPrinterLegendOption";
			this.lblPrinterLegendOption.Size = new System.Drawing.Size(72, 16);
			this.lblPrinterLegendOption.TabIndex = 2;
			this.lblPrinterLegendOption.Text = "On &paper:";
			// 
			// cmbPrinterLegendOption
			// 
			this.cmbPrinterLegendOption.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbPrinterLegendOption.Location = new System.Drawing.Point(88, 42);
			this.cmbPrinterLegendOption.Name = "cmbPrinterLegendOption";
			this.cmbPrinterLegendOption.Size = new System.Drawing.Size(176, 21);
			this.cmbPrinterLegendOption.TabIndex = 3;
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(96, 80);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(80, 24);
			this.btnOK.TabIndex = 4;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(184, 80);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 24);
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// FrmLegendOption
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(276, 116);
			this.Controls.Add(this.lblLegendOption);
			this.Controls.Add(this.cmbLegendOption);
			this.Controls.Add(this.lblPrinterLegendOption);
			this.Controls.Add(this.cmbPrinterLegendOption);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmLegendOption";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Legend Option";
			this.ResumeLayout(false);

		}

		/// <summary>
		/// The legend place on screen: the one given to the constructor until OK is pressed.
		/// </summary>
		public LegendOptionType LegendOption
		{
			get { return this.legendOption; }
		}

		/// <summary>
		/// The legend place on paper: the one given to the constructor until OK is pressed.
		/// </summary>
		public LegendOptionType PrinterLegendOption
		{
			get { return this.printerLegendOption; }
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			this.legendOption = (LegendOptionType)this.cmbLegendOption.SelectedItem;
			this.printerLegendOption = (LegendOptionType)this.cmbPrinterLegendOption.SelectedItem;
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
