using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using SimpleCharting;

namespace SolutionTrackingPresent
{
	/// <summary>
	/// Edits the start and end values and the mark and label counts of the chart's axes: one row
	/// each for x, y and, where the chart has one, the secondary y axis. The rows are built in the
	/// constructor under the column headers of the designer, and their boxes are named
	/// txt{X|Y|Y2}{Start|End|Marks|Labels}.
	/// </summary>
	public class FrmChangeScale : Form
	{
		private System.Windows.Forms.Label lblStart;
		private System.Windows.Forms.Label lblEnd;
		private System.Windows.Forms.Label lblMarks;
		private System.Windows.Forms.Label lblLabels;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.ErrorProvider errorProvider;
		private System.ComponentModel.Container components = null;
		private SChart chart;
		private List<AxisRow> rows = new List<AxisRow>();

		/// <summary>
		/// The boxes of one axis, and the values read from them by OK.
		/// </summary>
		private class AxisRow
		{
			public Axis Axis;
			public TextBox Start;
			public TextBox End;
			public TextBox Marks;
			public TextBox Labels;
			public double StartValue;
			public double EndValue;
			public int MarkNumber;
			public int LabelNumber;
		}

		/// <summary>
		/// isXIndexInText is true for a quality change chart: its x axis is labelled with texts, so
		/// its scale is not offered.
		/// </summary>
		public FrmChangeScale(SChart chart, bool isXIndexInText)
		{
			InitializeComponent();
			this.chart = chart;
			if(!isXIndexInText)
			{
				this.AddAxisRow("X", "X axis", chart.GetAxis(0, false));
			}
			this.AddAxisRow("Y", "Y axis", chart.GetAxis(1, false));
			this.AddAxisRow("Y2", "Secondary Y axis", chart.GetAxis(1, true));
			this.btnOK.Top = this.RowTop(this.rows.Count) + 12;
			this.btnCancel.Top = this.btnOK.Top;
			this.ClientSize = new Size(this.ClientSize.Width, this.btnOK.Bottom + 12);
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
			this.lblStart = new System.Windows.Forms.Label();
			this.lblEnd = new System.Windows.Forms.Label();
			this.lblMarks = new System.Windows.Forms.Label();
			this.lblLabels = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.SuspendLayout();
			// 
			// lblStart
			// 
			this.lblStart.Location = new System.Drawing.Point(176, 12);
			this.lblStart.Name = "lblStart";
			this.lblStart.Size = new System.Drawing.Size(80, 16);
			this.lblStart.TabIndex = 0;
			this.lblStart.Text = "Start";
			// 
			// lblEnd
			// 
			this.lblEnd.Location = new System.Drawing.Point(276, 12);
			this.lblEnd.Name = "lblEnd";
			this.lblEnd.Size = new System.Drawing.Size(80, 16);
			this.lblEnd.TabIndex = 1;
			this.lblEnd.Text = "End";
			// 
			// lblMarks
			// 
			this.lblMarks.Location = new System.Drawing.Point(376, 12);
			this.lblMarks.Name = "lblMarks";
			this.lblMarks.Size = new System.Drawing.Size(48, 16);
			this.lblMarks.TabIndex = 2;
			this.lblMarks.Text = "Marks";
			// 
			// lblLabels
			// 
			this.lblLabels.Location = new System.Drawing.Point(444, 12);
			this.lblLabels.Name = "lblLabels";
			this.lblLabels.Size = new System.Drawing.Size(48, 16);
			this.lblLabels.TabIndex = 3;
			this.lblLabels.Text = "Labels";
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(324, 128);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(80, 24);
			this.btnOK.TabIndex = 100;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(412, 128);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 24);
			this.btnCancel.TabIndex = 101;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// errorProvider
			// 
			this.errorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
			this.errorProvider.ContainerControl = this;
			// 
			// FrmChangeScale
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(516, 164);
			this.Controls.Add(this.lblStart);
			this.Controls.Add(this.lblEnd);
			this.Controls.Add(this.lblMarks);
			this.Controls.Add(this.lblLabels);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmChangeScale";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Change Scale";
			this.ResumeLayout(false);

		}

		private int RowTop(int index)
		{
			return this.lblStart.Bottom + 8 + 28 * index;
		}

		/// <summary>
		/// Adds a row for axis, unless it is null (a secondary axis the chart has not created). The
		/// label shows the axis title after the name.
		/// </summary>
		private void AddAxisRow(string name, string text, Axis axis)
		{
			if(axis == null)
			{
				return;
			}
			int top = this.RowTop(this.rows.Count);
			Label label = new Label();
			label.Name = "lbl" + name + "Axis";
			label.Text = String.IsNullOrEmpty(axis.Title) ? text : text + ": " + axis.Title;
			label.AutoEllipsis = true;
			label.Location = new Point(12, top + 3);
			label.Size = new Size(this.lblStart.Left - 20, 16);
			this.Controls.Add(label);

			AxisRow row = new AxisRow();
			row.Axis = axis;
			row.Start = this.AddBox("txt" + name + "Start", this.lblStart, top, axis.StartValue.ToString(CultureInfo.CurrentCulture));
			row.End = this.AddBox("txt" + name + "End", this.lblEnd, top, axis.EndValue.ToString(CultureInfo.CurrentCulture));
			row.Marks = this.AddBox("txt" + name + "Marks", this.lblMarks, top, axis.MarkNumber.ToString(CultureInfo.CurrentCulture));
			row.Labels = this.AddBox("txt" + name + "Labels", this.lblLabels, top, axis.LabelNumber.ToString(CultureInfo.CurrentCulture));
			this.rows.Add(row);
		}

		/// <summary>
		/// Adds a box under the column header. The buttons' tab indexes (100, 101) keep them after
		/// the boxes.
		/// </summary>
		private TextBox AddBox(string name, Label header, int top, string text)
		{
			TextBox box = new TextBox();
			box.Name = name;
			box.Location = new Point(header.Left, top);
			box.Size = new Size(header.Width, 20);
			box.TabIndex = this.Controls.Count;
			box.Text = text;
			this.Controls.Add(box);
			return box;
		}

		private bool ReadNumber(TextBox box, out double value)
		{
			bool valid = double.TryParse(box.Text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out value)
				&& !double.IsNaN(value) && !double.IsInfinity(value);
			this.errorProvider.SetError(box, valid ? "" : "Enter a number.");
			return valid;
		}

		private bool ReadCount(TextBox box, out int value)
		{
			bool valid = int.TryParse(box.Text, NumberStyles.Integer, CultureInfo.CurrentCulture, out value) && value >= 1;
			this.errorProvider.SetError(box, valid ? "" : "Enter a whole number of at least 1.");
			return valid;
		}

		/// <summary>
		/// Reads the row's boxes into its values and marks the wrong ones.
		/// </summary>
		private bool ReadRow(AxisRow row)
		{
			bool startValid = this.ReadNumber(row.Start, out row.StartValue);
			bool endValid = this.ReadNumber(row.End, out row.EndValue);
			if(startValid && endValid && row.EndValue <= row.StartValue)
			{
				this.errorProvider.SetError(row.End, "The end must be above the start.");
				endValid = false;
			}
			bool marksValid = this.ReadCount(row.Marks, out row.MarkNumber);
			bool labelsValid = this.ReadCount(row.Labels, out row.LabelNumber);
			return startValid && endValid && marksValid && labelsValid;
		}

		/// <summary>
		/// Nothing is written to the axes unless every row is valid; otherwise the wrong boxes are
		/// marked and the dialog stays open.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			bool valid = true;
			foreach(AxisRow row in this.rows)
			{
				valid = this.ReadRow(row) && valid;
			}
			if(!valid)
			{
				return;
			}
			foreach(AxisRow row in this.rows)
			{
				row.Axis.StartValue = row.StartValue;
				row.Axis.EndValue = row.EndValue;
				row.Axis.MarkNumber = row.MarkNumber;
				row.Axis.LabelNumber = row.LabelNumber;
			}
			this.chart.Repaint();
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
