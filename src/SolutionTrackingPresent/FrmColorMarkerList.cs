/*
 * Shows a fixed dialog where the user edits six chart colours and four marker styles, for a main
 * series set and a Postmip set, working on copies of the caller's arrays. Load builds each list by
 * copying the designer's first-row controls down the group at fixed spacing, storing every row's
 * controls in parallel arrays whose index is the row. Each kind of control shares one handler,
 * which finds its row by matching the sender against those arrays, then updates the swatch or
 * preview marker and the copied array. The Paint handlers draw the preview markers, and OK closes
 * with an OK result so the caller can read the edited arrays through the properties.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SimpleCharting;

namespace SolutionTrackingPresent {
	public class FrmColorMarkerList : Form {
		private System.Windows.Forms.GroupBox grpColorList;
		private System.Windows.Forms.GroupBox grpMarkerList;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.ColorDialog colorDialog;
		private System.Windows.Forms.Label lbColor;
		/// <summary>
		/// Row arrays: slot 0 holds the designer's control and Load creates slots 1 to 5 (colours)
		/// or 1 to 3 (markers), so the handlers can find no row until Load has run.
		/// </summary>
		private System.Windows.Forms.Label[] lbColorIndexArr = new Label[6];
		private System.Windows.Forms.Button btnChangeColor;
		private System.Windows.Forms.ComboBox combMarker;
		private System.Windows.Forms.Label[] lbPostMipColorIndexArr = new Label[6]; 
		private System.Windows.Forms.Label[] lbMarkerIndexArr = new Label[4]; 
		private System.Windows.Forms.Label[] lbPostMipMarkerIndexArr = new Label[4];
		private System.Windows.Forms.Label[] lbColorArr = new Label[6];
		private System.Windows.Forms.Label[] lbPostMipColorArr = new Label[6];
		private System.Windows.Forms.Button[] btnChangeColorArr = new Button[6];
		private System.Windows.Forms.Button[] btnPostMipChangeColorArr = new Button[6];
		private System.Windows.Forms.ComboBox[] combMarkerArr = new ComboBox[4];
		private System.Windows.Forms.ComboBox[] combPostMipMarkerArr = new ComboBox[4];
		/// <summary>
		/// Preview markers, one per marker row; the Paint handlers expect every slot filled, which
		/// Load does for all four.
		/// </summary>
		private DataMarker [] dataMarkerArr = new DataMarker[4];
		private DataMarker [] dataPostMipMarkerArr = new DataMarker[4];
		/// <summary>
		/// Edited in place by the handlers; entry i is the colour of row i + 1.
		/// </summary>
		private Color [] chartColors;
		private Color [] postMipChartColors;
		private MarkerStyleType [] markerStyles;
		private MarkerStyleType [] postMipMarkerStyles;
		private System.Windows.Forms.Label lbColorIndex;
		private System.Windows.Forms.Label lbMarkerIndex;
		private System.Windows.Forms.GroupBox grpPostMipColorList;
		private System.Windows.Forms.Label lbPostMipColorIndex;
		private System.Windows.Forms.Button btnPostMipChangeColor;
		private System.Windows.Forms.Label lbPostMipColor;
		private System.Windows.Forms.GroupBox grpPostMipMarkerList;
		private System.Windows.Forms.Label lbPostMipMarkerIndex;
		private System.Windows.Forms.ComboBox combPostMipMarker;
		private System.ComponentModel.Container components = null;
		
		/// <summary>
		/// The dialog works on copies of the four arrays, so the caller's arrays change only when it
		/// takes the copies back after OK. Load indexes colours 0 to 5 and styles 0 to 3, so each
		/// array needs at least that many entries.
		/// </summary>
		public FrmColorMarkerList(Color [] chartColors,Color [] postMipChartColors,MarkerStyleType [] markerStyles,MarkerStyleType [] postMipMarkerStyles) {
			InitializeComponent();
			// Color is a struct, so the shallow copy that Clone makes shares no entries with the
			// caller's array.
			this.chartColors = (Color [])chartColors.Clone();
			this.postMipChartColors = (Color [])postMipChartColors.Clone();
			this.markerStyles = (MarkerStyleType [])markerStyles.Clone();
			this.postMipMarkerStyles = (MarkerStyleType [])postMipMarkerStyles.Clone();
		}
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		 
		/// <summary>
		/// Creates only the first row of each of the four groups; Load reads its Left, Top, Size,
		/// BorderStyle and Font to place and style the rows below.
		/// </summary>
		private void InitializeComponent() {
			this.grpColorList = new System.Windows.Forms.GroupBox();
			this.lbColorIndex = new System.Windows.Forms.Label();
			this.btnChangeColor = new System.Windows.Forms.Button();
			this.lbColor = new System.Windows.Forms.Label();
			this.grpMarkerList = new System.Windows.Forms.GroupBox();
			this.lbMarkerIndex = new System.Windows.Forms.Label();
			this.combMarker = new System.Windows.Forms.ComboBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.colorDialog = new System.Windows.Forms.ColorDialog();
			this.grpPostMipColorList = new System.Windows.Forms.GroupBox();
			this.lbPostMipColorIndex = new System.Windows.Forms.Label();
			this.btnPostMipChangeColor = new System.Windows.Forms.Button();
			this.lbPostMipColor = new System.Windows.Forms.Label();
			this.grpPostMipMarkerList = new System.Windows.Forms.GroupBox();
			this.lbPostMipMarkerIndex = new System.Windows.Forms.Label();
			this.combPostMipMarker = new System.Windows.Forms.ComboBox();
			this.grpColorList.SuspendLayout();
			this.grpMarkerList.SuspendLayout();
			this.grpPostMipColorList.SuspendLayout();
			this.grpPostMipMarkerList.SuspendLayout();
			this.SuspendLayout();
			// 
			// grpColorList
			// 
			this.grpColorList.Controls.Add(this.lbColorIndex);
			this.grpColorList.Controls.Add(this.btnChangeColor);
			this.grpColorList.Controls.Add(this.lbColor);
			this.grpColorList.Location = new System.Drawing.Point(8, 8);
			this.grpColorList.Name = "grpColorList";
			this.grpColorList.Size = new System.Drawing.Size(152, 328);
			this.grpColorList.TabIndex = 0;
			this.grpColorList.TabStop = false;
			this.grpColorList.Text = "Color List";
			// 
			// lbColorIndex
			// 
			this.lbColorIndex.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lbColorIndex.Location = new System.Drawing.Point(16, 32);
			this.lbColorIndex.Name = "lbColorIndex";
			this.lbColorIndex.Size = new System.Drawing.Size(16, 24);
			this.lbColorIndex.TabIndex = 2;
			this.lbColorIndex.Text = "1";
			// 
			// btnChangeColor
			// 
			this.btnChangeColor.Location = new System.Drawing.Point(80, 32);
			this.btnChangeColor.Name = "btnChangeColor";
			this.btnChangeColor.Size = new System.Drawing.Size(64, 24);
			this.btnChangeColor.TabIndex = 1;
			this.btnChangeColor.Text = "Change...";
			this.btnChangeColor.Click += new System.EventHandler(this.btnChangeColor_Click);
			// 
			// lbColor
			// 
			this.lbColor.BackColor = System.Drawing.Color.White;
			this.lbColor.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lbColor.Location = new System.Drawing.Point(40, 32);
			this.lbColor.Name = "lbColor";
			this.lbColor.Size = new System.Drawing.Size(24, 24);
			this.lbColor.TabIndex = 0;
			// 
			// grpMarkerList
			// 
			this.grpMarkerList.Controls.Add(this.lbMarkerIndex);
			this.grpMarkerList.Controls.Add(this.combMarker);
			this.grpMarkerList.Location = new System.Drawing.Point(328, 8);
			this.grpMarkerList.Name = "grpMarkerList";
			this.grpMarkerList.Size = new System.Drawing.Size(152, 328);
			this.grpMarkerList.TabIndex = 1;
			this.grpMarkerList.TabStop = false;
			this.grpMarkerList.Text = "Marker List";
			this.grpMarkerList.Paint += new System.Windows.Forms.PaintEventHandler(this.grpMarkerList_Paint);
			// 
			// lbMarkerIndex
			// 
			this.lbMarkerIndex.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lbMarkerIndex.Location = new System.Drawing.Point(8, 24);
			this.lbMarkerIndex.Name = "lbMarkerIndex";
			this.lbMarkerIndex.Size = new System.Drawing.Size(16, 16);
			this.lbMarkerIndex.TabIndex = 3;
			this.lbMarkerIndex.Text = "1";
			// 
			// combMarker
			// 
			this.combMarker.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.combMarker.Location = new System.Drawing.Point(32, 24);
			this.combMarker.Name = "combMarker";
			this.combMarker.Size = new System.Drawing.Size(112, 21);
			this.combMarker.TabIndex = 0;
			this.combMarker.SelectedIndexChanged += new System.EventHandler(this.combMarker_SelectedIndexChanged);
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(216, 344);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(80, 24);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(352, 344);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 24);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// grpPostMipColorList
			// 
			this.grpPostMipColorList.Controls.Add(this.lbPostMipColorIndex);
			this.grpPostMipColorList.Controls.Add(this.btnPostMipChangeColor);
			this.grpPostMipColorList.Controls.Add(this.lbPostMipColor);
			this.grpPostMipColorList.Location = new System.Drawing.Point(168, 8);
			this.grpPostMipColorList.Name = "grpPostMipColorList";
			this.grpPostMipColorList.Size = new System.Drawing.Size(152, 328);
			this.grpPostMipColorList.TabIndex = 4;
			this.grpPostMipColorList.TabStop = false;
			this.grpPostMipColorList.Text = "Postmip Color List";
			// 
			// lbPostMipColorIndex
			// 
			this.lbPostMipColorIndex.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lbPostMipColorIndex.Location = new System.Drawing.Point(16, 32);
			this.lbPostMipColorIndex.Name = "lbPostMipColorIndex";
			this.lbPostMipColorIndex.Size = new System.Drawing.Size(16, 24);
			this.lbPostMipColorIndex.TabIndex = 2;
			this.lbPostMipColorIndex.Text = "1";
			// 
			// btnPostMipChangeColor
			// 
			this.btnPostMipChangeColor.Location = new System.Drawing.Point(80, 32);
			this.btnPostMipChangeColor.Name = "btnPostMipChangeColor";
			this.btnPostMipChangeColor.Size = new System.Drawing.Size(64, 24);
			this.btnPostMipChangeColor.TabIndex = 1;
			this.btnPostMipChangeColor.Text = "Change...";
			this.btnPostMipChangeColor.Click += new System.EventHandler(this.btnPostMipChangeColor_Click);
			// 
			// lbPostMipColor
			// 
			this.lbPostMipColor.BackColor = System.Drawing.Color.White;
			this.lbPostMipColor.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lbPostMipColor.Location = new System.Drawing.Point(40, 32);
			this.lbPostMipColor.Name = "lbPostMipColor";
			this.lbPostMipColor.Size = new System.Drawing.Size(24, 24);
			this.lbPostMipColor.TabIndex = 0;
			// 
			// grpPostMipMarkerList
			// 
			this.grpPostMipMarkerList.Controls.Add(this.lbPostMipMarkerIndex);
			this.grpPostMipMarkerList.Controls.Add(this.combPostMipMarker);
			this.grpPostMipMarkerList.Location = new System.Drawing.Point(488, 8);
			this.grpPostMipMarkerList.Name = "grpPostMipMarkerList";
			this.grpPostMipMarkerList.Size = new System.Drawing.Size(152, 328);
			this.grpPostMipMarkerList.TabIndex = 5;
			this.grpPostMipMarkerList.TabStop = false;
			this.grpPostMipMarkerList.Text = "Postmip Marker List";
			this.grpPostMipMarkerList.Paint += new System.Windows.Forms.PaintEventHandler(this.grpPostMipMarkerList_Paint);
			// 
			// lbPostMipMarkerIndex
			// 
			this.lbPostMipMarkerIndex.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lbPostMipMarkerIndex.Location = new System.Drawing.Point(8, 24);
			this.lbPostMipMarkerIndex.Name = "lbPostMipMarkerIndex";
			this.lbPostMipMarkerIndex.Size = new System.Drawing.Size(16, 16);
			this.lbPostMipMarkerIndex.TabIndex = 3;
			this.lbPostMipMarkerIndex.Text = "1";
			// 
			// combPostMipMarker
			// 
			this.combPostMipMarker.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.combPostMipMarker.Location = new System.Drawing.Point(32, 24);
			this.combPostMipMarker.Name = "combPostMipMarker";
			this.combPostMipMarker.Size = new System.Drawing.Size(112, 21);
			this.combPostMipMarker.TabIndex = 0;
			this.combPostMipMarker.SelectedIndexChanged += new System.EventHandler(this.combPostMipMarker_SelectedIndexChanged);
			// 
			// FrmColorMarkerList
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(650, 376);
			this.Controls.Add(this.grpPostMipMarkerList);
			this.Controls.Add(this.grpPostMipColorList);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.grpMarkerList);
			this.Controls.Add(this.grpColorList);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "FrmColorMarkerList";
			this.Text = "Color and Marker Configulation";
			this.Load += new System.EventHandler(this.FrmColorMarkerList_Load);
			this.grpColorList.ResumeLayout(false);
			this.grpMarkerList.ResumeLayout(false);
			this.grpPostMipColorList.ResumeLayout(false);
			this.grpPostMipMarkerList.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		
		/// <summary>
		/// Colour rows sit 50 pixels apart, so row i of the first list has Top 32 + 50 * i, and the
		/// sixth row (i = 5) lands at 282, inside the 328 pixel group.
		/// </summary>
		private void FrmColorMarkerList_Load(object sender, System.EventArgs e) {
			//--------Color List--------
			lbColorIndexArr[0] = lbColorIndex;
			lbPostMipColorIndexArr[0] = this.lbPostMipColorIndex;
			lbColorArr[0] = lbColor;
			lbPostMipColorArr[0] = this.lbPostMipColor;
			lbColorArr[0].BackColor = chartColors[0];
			lbPostMipColorArr[0].BackColor = this.postMipChartColors[0];
			btnChangeColorArr[0] = btnChangeColor;
			btnPostMipChangeColorArr[0] = this.btnPostMipChangeColor;
			// Each pass adds one row to both colour lists: index label, swatch painted from the
			// copied array, and a Change button wired to the shared handler.
			for(int i = 1; i < 6; i++) {
				lbColorIndexArr[i] = new Label();
				lbColorIndexArr[i].Text = (i + 1).ToString();
				lbColorIndexArr[i].Left = lbColorIndex.Left;
				lbColorIndexArr[i].Top = lbColorIndex.Top + 50 * i;
				lbColorIndexArr[i].Size = lbColorIndex.Size;
				lbColorIndexArr[i].BorderStyle = lbColorIndex.BorderStyle;
				lbColorIndexArr[i].BackColor = lbColorIndex.BackColor;
				lbColorIndexArr[i].Font = lbColorIndex.Font;
				grpColorList.Controls.Add(lbColorIndexArr[i]);
				//--------Postmip Color index List--------
				lbPostMipColorIndexArr[i] = new Label();
				lbPostMipColorIndexArr[i].Text = (i + 1).ToString();
				lbPostMipColorIndexArr[i].Left = this.lbPostMipColorIndex.Left;
				lbPostMipColorIndexArr[i].Top = this.lbPostMipColorIndex.Top + 50 * i;
				lbPostMipColorIndexArr[i].Size = lbPostMipColorIndex.Size;
				lbPostMipColorIndexArr[i].BorderStyle = this.lbPostMipColorIndex.BorderStyle;
				lbPostMipColorIndexArr[i].BackColor = this.lbPostMipColorIndex.BackColor;
				lbPostMipColorIndexArr[i].Font = this.lbPostMipColorIndex.Font;
				grpPostMipColorList.Controls.Add(lbPostMipColorIndexArr[i]); 
				//--------Color List--------
				lbColorArr[i] = new Label();
				lbColorArr[i].BackColor = chartColors[i];
				lbColorArr[i].Left = lbColor.Left;
				lbColorArr[i].Top = lbColor.Top + 50 * i;
				lbColorArr[i].Size = lbColor.Size;
				lbColorArr[i].BorderStyle = lbColor.BorderStyle;
				grpColorList.Controls.Add(lbColorArr[i]);
				//--------Postmip Color List--------
				lbPostMipColorArr[i] = new Label();
				lbPostMipColorArr[i].BackColor = this.postMipChartColors[i];
				lbPostMipColorArr[i].Left = this.lbPostMipColor.Left;
				lbPostMipColorArr[i].Top = this.lbPostMipColor.Top + 50 * i;
				lbPostMipColorArr[i].Size = this.lbPostMipColor.Size;
				lbPostMipColorArr[i].BorderStyle = this.lbPostMipColor.BorderStyle;
				grpPostMipColorList.Controls.Add(lbPostMipColorArr[i]);
				//--------Color List--------
				btnChangeColorArr[i] = new Button();
				btnChangeColorArr[i].Left = btnChangeColor.Left;
				btnChangeColorArr[i].Top = btnChangeColor.Top + 50 * i;
				btnChangeColorArr[i].Size = btnChangeColor.Size;
				btnChangeColorArr[i].Text = btnChangeColor.Text;
				btnChangeColorArr[i].Click += new System.EventHandler(this.btnChangeColor_Click);
				grpColorList.Controls.Add(btnChangeColorArr[i]);
				//--------Postmip Color List--------
				btnPostMipChangeColorArr[i] = new Button();
				btnPostMipChangeColorArr[i].Left = this.btnPostMipChangeColor.Left;
				btnPostMipChangeColorArr[i].Top = this.btnPostMipChangeColor.Top + 50 * i;
				btnPostMipChangeColorArr[i].Size = this.btnPostMipChangeColor.Size;
				btnPostMipChangeColorArr[i].Text = this.btnPostMipChangeColor.Text;
				btnPostMipChangeColorArr[i].Click += new System.EventHandler(this.btnPostMipChangeColor_Click);
				grpPostMipColorList.Controls.Add(btnPostMipChangeColorArr[i]);
			}
			//--------Marker List--------
			lbMarkerIndexArr[0] = lbMarkerIndex;
			lbPostMipMarkerIndexArr[0] = this.lbPostMipMarkerIndex;
			combMarkerArr[0] = combMarker;
			combPostMipMarkerArr[0] = this.combPostMipMarker;
			// Adds the names in the order Square, Triangle, Diamond, Circle; the code casts
			// between item index and MarkerStyleType, so item i must match enum value i.
			for(int i = 0; i < 4; i++) {
				switch(i) {
					case 0:	//--------Square--------
						combMarkerArr[0].Items.Add("Square");
						combPostMipMarkerArr[0].Items.Add("Square");
						break;
					case 1:	//--------Triangle--------						
						combMarkerArr[0].Items.Add("Triangle");
						combPostMipMarkerArr[0].Items.Add("Triangle");		
						break;
					case 2:	//--------Diamond--------
						combMarkerArr[0].Items.Add("Diamond");											
						combPostMipMarkerArr[0].Items.Add("Diamond");
						break;
					case 3:	//--------Circle--------
						combMarkerArr[0].Items.Add("Circle");	
						combPostMipMarkerArr[0].Items.Add("Circle");	
						break;
				}
			}
			// The handler was attached in InitializeComponent, so this assignment can raise
			// combMarker_SelectedIndexChanged; it finds slot 0 only because combMarkerArr[0] was
			// set above, and writes the same style back.
			combMarkerArr[0].SelectedIndex = (int)markerStyles[0];
			combPostMipMarkerArr[0].SelectedIndex = (int)postMipMarkerStyles[0];
			// Marker rows sit 80 pixels apart, so the fourth combo (i = 3) has Top 24 + 240 = 264.
			for(int i = 1;i < 4; i++) {
				//--------Marker List--------
				lbMarkerIndexArr[i] = new Label();
				lbMarkerIndexArr[i].Text = (i + 1).ToString();
				lbMarkerIndexArr[i].Left = lbMarkerIndex.Left;
				lbMarkerIndexArr[i].Top = lbMarkerIndex.Top + 80 * i;
				lbMarkerIndexArr[i].Size = lbMarkerIndex.Size;
				lbMarkerIndexArr[i].BorderStyle = lbMarkerIndex.BorderStyle;
				lbMarkerIndexArr[i].BackColor = lbMarkerIndex.BackColor;
				lbMarkerIndexArr[i].Font = lbMarkerIndex.Font;
				grpMarkerList.Controls.Add(lbMarkerIndexArr[i]);
				//--------Postmip Marker Index List--------
				lbPostMipMarkerIndexArr[i] = new Label();
				lbPostMipMarkerIndexArr[i].Text = (i + 1).ToString();
				lbPostMipMarkerIndexArr[i].Left = this.lbPostMipMarkerIndex.Left;
				lbPostMipMarkerIndexArr[i].Top = this.lbPostMipMarkerIndex.Top + 80 * i;
				lbPostMipMarkerIndexArr[i].Size = this.lbPostMipMarkerIndex.Size;
				lbPostMipMarkerIndexArr[i].BorderStyle = this.lbPostMipMarkerIndex.BorderStyle;
				lbPostMipMarkerIndexArr[i].BackColor = this.lbPostMipMarkerIndex.BackColor;
				lbPostMipMarkerIndexArr[i].Font = this.lbPostMipMarkerIndex.Font;
				grpPostMipMarkerList.Controls.Add(lbPostMipMarkerIndexArr[i]);
				//--------Marker List--------
				combMarkerArr[i] = new ComboBox();
				// The template combo already holds the four names added above, so each new combo
				// gets the same list in the same order.
				foreach(string markerName in combMarker.Items) {
					combMarkerArr[i].Items.Add(markerName);
				}
				combMarkerArr[i].Left = combMarker.Left;
				combMarkerArr[i].Top = combMarker.Top + 80 * i;
				combMarkerArr[i].Size = combMarker.Size;
				// SelectedIndex is set before the handler is attached, so building the row raises
				// no change event.
				combMarkerArr[i].SelectedIndex = (int)markerStyles[i];
				combMarkerArr[i].SelectedIndexChanged += new System.EventHandler(this.combMarker_SelectedIndexChanged);
				grpMarkerList.Controls.Add(combMarkerArr[i]);
				//--------Postmip Marker List--------
				combPostMipMarkerArr[i] = new ComboBox();
				foreach(string markerName in this.combPostMipMarker.Items) {
					combPostMipMarkerArr[i].Items.Add(markerName);
				}
				combPostMipMarkerArr[i].Left = this.combPostMipMarker.Left;
				combPostMipMarkerArr[i].Top = this.combPostMipMarker.Top + 80 * i;
				combPostMipMarkerArr[i].Size = this.combPostMipMarker.Size;
				combPostMipMarkerArr[i].SelectedIndex = (int)postMipMarkerStyles[i];
				combPostMipMarkerArr[i].SelectedIndexChanged += new System.EventHandler(this.combPostMipMarker_SelectedIndexChanged);
				grpPostMipMarkerList.Controls.Add(combPostMipMarkerArr[i]); 
			}
			// Every preview is drawn in Magenta, 50 pixels right of the combo and 40 below it: for
			// i = 3 that is (32 + 50, 24 + 40 + 240) = (82, 304). Square (index 0) gets offset 4,
			// every other style 5.
			for(int i = 0; i < 4; i++) {
				int nOffsetX = 5;
				if(combMarkerArr[i].SelectedIndex == 0) {
					nOffsetX = 4;
				}
				dataMarkerArr[i] = new DataMarker(Color.Magenta,new Point(combMarker.Left + 50,combMarker.Top + 40 + 80 * i),(MarkerStyleType)combMarkerArr[i].SelectedIndex,nOffsetX);
			}
			// Forces a repaint so grpMarkerList_Paint draws the previews just built.
			grpMarkerList.Invalidate();
			
			for(int i = 0; i < 4; i++) {
				int nOffsetX = 5;
				if(combPostMipMarkerArr[i].SelectedIndex == 0) {
					nOffsetX = 4;
				}
				dataPostMipMarkerArr[i] = new DataMarker(Color.Magenta,new Point(this.combPostMipMarker.Left + 50,this.combPostMipMarker.Top + 40 + 80 * i),(MarkerStyleType)combPostMipMarkerArr[i].SelectedIndex,nOffsetX);
			}
			grpPostMipMarkerList.Invalidate();
		}
				
		/// <summary>
		/// Draws every preview marker; relies on Load having filled all four slots.
		/// </summary>
		private void grpMarkerList_Paint(object sender, System.Windows.Forms.PaintEventArgs e) {
			Graphics graphics = e.Graphics;
			foreach(DataMarker markerData in dataMarkerArr) {
				markerData.Paint(graphics);
			}
		}
		
		/// <summary>
		/// Shared by all four main marker combos; the loop finds the row whose combo is the sender
		/// and rebuilds that row's preview with the same position and offset rule Load uses.
		/// </summary>
		private void combMarker_SelectedIndexChanged(object sender, System.EventArgs e) {
			// SelectedIndex is -1 when the selection is cleared, which has no MarkerStyleType to
			// cast to, so nothing changes.
			if(((ComboBox)sender).SelectedIndex < 0) {
				return;
			}
			for(int i = 0; i < combMarkerArr.Length; i++) {
				if(combMarkerArr[i] != null && combMarkerArr[i].Equals(sender)) {
					int nOffsetX = 5;
					if(combMarkerArr[i].SelectedIndex == 0) {
						nOffsetX = 4;
					}
					dataMarkerArr[i] = new DataMarker(Color.Magenta,new Point(combMarker.Left + 50,combMarker.Top + 40 + 80 * i),(MarkerStyleType)combMarkerArr[i].SelectedIndex,nOffsetX);
					// Writes into the dialog's copy.
					markerStyles[i] = (MarkerStyleType)combMarkerArr[i].SelectedIndex;
				}
			}
			grpMarkerList.Invalidate();
		}
		
		/// <summary>
		/// Shared by all six main Change buttons; the loop finds the row by matching the sender,
		/// and the null checks skip slots Load has not yet filled.
		/// </summary>
		private void btnChangeColor_Click(object sender, System.EventArgs e) {
			for(int i = 0; i < btnChangeColorArr.Length; i++) {
				if(btnChangeColorArr[i] != null && lbColorArr[i] != null && btnChangeColorArr[i].Equals(sender)) {
					// The shared colour dialog opens on the row's current colour; only an OK
					// result updates both the swatch and the copied array, so cancelling leaves
					// both as they were.
					colorDialog.Color = lbColorArr[i].BackColor;
					if(colorDialog.ShowDialog(this) == DialogResult.OK) {
						lbColorArr[i].BackColor = colorDialog.Color;
						chartColors[i] = colorDialog.Color;
					}
				}
			}
		}
		private void btnOK_Click(object sender, System.EventArgs e) {
			// The caller tests for OK and then takes the edited copies of the arrays.
			DialogResult = DialogResult.OK;
			Close();
		}
		private void btnCancel_Click(object sender, System.EventArgs e) {
			// No result is set here, so the caller gets a result other than OK and keeps its own
			// arrays; the edits stay in the dialog's copies.
			Close();
		}

		/// <summary>
		/// Same steps as btnChangeColor_Click, but for the Postmip buttons, swatches and colour
		/// copy.
		/// </summary>
		private void btnPostMipChangeColor_Click(object sender, System.EventArgs e) {
			for(int i = 0; i < this.btnPostMipChangeColorArr.Length; i++) {
				if(btnPostMipChangeColorArr[i] != null && lbPostMipColorArr[i] != null && btnPostMipChangeColorArr[i].Equals(sender)) {
					colorDialog.Color = lbPostMipColorArr[i].BackColor;
					if(colorDialog.ShowDialog(this) == DialogResult.OK) {
						lbPostMipColorArr[i].BackColor = colorDialog.Color;
						postMipChartColors[i] = colorDialog.Color;
					}
				}
			}
		}

		/// <summary>
		/// Same steps as combMarker_SelectedIndexChanged, but for the Postmip combos, previews and
		/// style copy.
		/// </summary>
		private void combPostMipMarker_SelectedIndexChanged(object sender, System.EventArgs e) {
			if(((ComboBox)sender).SelectedIndex < 0) {
				return;
			}
			for(int i = 0; i < combPostMipMarkerArr.Length; i++) {
				if(combPostMipMarkerArr[i] != null && combPostMipMarkerArr[i].Equals(sender)) {
					int nOffsetX = 5;
					if(combPostMipMarkerArr[i].SelectedIndex == 0) {
						nOffsetX = 4;
					}
					// Both first combos sit at (32, 24) in their groups, so positions taken from
					// combMarker match those Load gives the Postmip previews.
					dataPostMipMarkerArr[i] = new DataMarker(Color.Magenta,new Point(combMarker.Left + 50,combMarker.Top + 40 + 80 * i),(MarkerStyleType)combPostMipMarkerArr[i].SelectedIndex,nOffsetX);
					postMipMarkerStyles[i] = (MarkerStyleType)combPostMipMarkerArr[i].SelectedIndex;
				}
			}
			grpPostMipMarkerList.Invalidate();
		}

		/// <summary>
		/// Draws the Postmip previews; every slot must be filled, which Load does.
		/// </summary>
		private void grpPostMipMarkerList_Paint(object sender, System.Windows.Forms.PaintEventArgs e) {
			Graphics graphics = e.Graphics;
			foreach(DataMarker markerData in dataPostMipMarkerArr) {
				markerData.Paint(graphics);
			}
		}
		
		/// <summary>
		/// Returns the dialog's copy of the array passed to the constructor, including any edits.
		/// </summary>
		public Color [] ChartColors {
			get {return chartColors;}
		}

		/// <summary>
		/// Returns the copied style array; entry i holds the last selection in marker row i + 1.
		/// </summary>
		public MarkerStyleType [] MarkerStyles {
			get {return markerStyles;}
		}

		/// <summary>
		/// Returns the copied Postmip colour array, with any colours picked through its Change
		/// buttons.
		/// </summary>
		public Color [] PostMipChartColors {
			get {return postMipChartColors;}
		}

		/// <summary>
		/// Returns the copied Postmip style array; entry i holds the last selection in Postmip
		/// marker row i + 1.
		/// </summary>
		public MarkerStyleType [] PostMipMarkerStyles {
			get {return postMipMarkerStyles;}
		}

	}
}
