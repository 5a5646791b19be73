/*
 * Shows solution-tracking data for stored cases: a tree on the left picks a series, and the right
 * pane shows it as a chart or as a listing table. Load reads the cases and the model and period
 * descriptions. It builds one branch per case, and the branch nodes carry ChartNodeData tag
 * objects that hold the case, model, period and PIMSType. BeforeExpand then queries the database
 * to fill in lower levels. Selecting, double clicking, the Chart menu and drag and drop all write
 * pool, quality, stream or title names into the shared tag object. That object is then passed to
 * one of the Add... methods, which build a filter string, read rows, split them into pre-MIP and
 * post-MIP series and draw them. chartNodeList and the CleanChart property track what the chart
 * holds. The listing tables swap the chart for a ListView, which OnPrint prints page by page
 * through printDocument.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using SimpleCharting;
using MFCViewEmbedShare;

namespace SolutionTrackingPresent
{
	/// <summary>
	/// The constructor hands the parent window handle to the MFCCViewEmbed base. Every other member
	/// works on the controls that InitializeComponent creates.
	/// </summary>
	public class FrmSolutionMain : MFCCViewEmbed
	{

		/// <summary>
		/// Docked on the left, this tree is the only place a chart request starts. Its node
		/// captions and tag objects are read back by BeforeExpand, AfterSelect, MouseDown and
		/// AddChart to decide what to draw.
		/// </summary>
		private System.Windows.Forms.TreeView treeViewChartSelect;
		private System.Windows.Forms.Splitter splSolutionMain;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem mnuFile;
		private System.Windows.Forms.MenuItem mnuFilePrint;
		private System.Windows.Forms.MenuItem mnuFilePageSetup;
		private System.Windows.Forms.MenuItem mnuFilePrintPreview;
		private System.Windows.Forms.MenuItem mnuFileSep1;
		private System.Windows.Forms.MenuItem mnuFileExit;
		private System.Windows.Forms.MenuItem mnuView;
		private System.Windows.Forms.MenuItem mnuViewZoomIn;
		private System.Windows.Forms.MenuItem mnuViewZoomOut;
		private System.Windows.Forms.MenuItem mnuHelp;
		private System.Windows.Forms.MenuItem mnuHelpContents;
		private System.Windows.Forms.MenuItem mnuHelpIndex;
		private System.Windows.Forms.MenuItem mnuHelpSearch;
		/// <summary>
		/// Supplies the database connection used by every data source created in this form,
		/// together with the model, period, pool, quality and stream description tables read in
		/// Load and the clone helpers used before plotting.
		/// </summary>
		private PimsSolutionTracking.GeneralInfoDataSrc generalInfoDataSrc;
		/// <summary>
		/// Created in Load with the connection of generalInfoDataSrc. Load reads all cases with it,
		/// and AddRunDataChart later reuses it with a per-case filter string.
		/// </summary>
		private PimsSolutionTracking.CaseInfoDataSrc caseInfoDataSrc;
		/// <summary>
		/// The node that AddChart acts on. AfterSelect sets it on selection, MouseDown sets it to
		/// the node under the pointer, and DoubleClick sets it to the selected node.
		/// </summary>
		private System.Windows.Forms.TreeNode focusNode;
		/// <summary>
		/// Backing field of CleanChart. It is true while the chart holds nothing that a new series
		/// should be added to.
		/// </summary>
		bool cleanChart = true;
		/// <summary>
		/// Holds the tag object of each series on display, stored as both key and value.
		/// TestAddable compares the key types, mnuChartChangeScale_Click looks for bar-chart keys,
		/// and the non-replace add paths use ContainsKey to skip a series already shown.
		/// </summary>
		Hashtable chartNodeList = new Hashtable(100);
		/// <summary>
		/// Next palette slots for quality-value and distribution lines. Each added series advances
		/// both, colorIndex wraps at 6 and markerIndex at 4, and setting CleanChart to true resets
		/// both to 0.
		/// </summary>
		int colorIndex;
		int markerIndex;

		/// <summary>
		/// Node captions double as identifiers. BeforeExpand, AfterSelect, MouseDown, AddChart and
		/// AddRunDataChart compare node text with these constants, so changing one changes which
		/// branch a node is treated as.
		/// </summary>
		const string strQTValue = "Quality Values";
		const string strCoeffFromPool = "Coefficient From Pool";
		const string strCoeffToPool = "Coefficient To Pool";
		private MenuItem mnuZoomIn150;
		private MenuItem mnuZoomIn200;
		private MenuItem mnuZoomIn300;
		private MenuItem mnuZoomIn400;
		private MenuItem mnuZoomOut80;
		private MenuItem mnuZoomOut75;
		private MenuItem mnuZoomOut50;
		private MenuItem mnuZoomOut30;
		private MenuItem mnuZoomOut25;
		private MenuItem mnuZoomOut10;

		private MenuItem mnuChart;
		private MenuItem mnuChartColorList;
		/// <summary>
		/// Six line colors for pre-MIP series, with a parallel six for post-MIP series. Load fills
		/// them, and the color list dialog may replace the arrays.
		/// </summary>
		Color[] chartColors = new Color[6];
		Color[] postMipChartColors = new Color[6];
		/// <summary>
		/// Four marker shapes, pre-MIP and post-MIP, in parallel. Index i of one array and index i
		/// of the other are used together for one pair of series.
		/// </summary>
		MarkerStyleType[] markerStyles = new MarkerStyleType[4];
		MarkerStyleType[] postMipMarkerStyles = new MarkerStyleType[4];
		private MenuItem mnuChartMaxQTEntries;
		/// <summary>
		/// The caption of the by-occurrence bar node. AddChart and MouseDown compare the parent's
		/// text with it to set SortedByOccurance to true, and every other bar node sorts by
		/// relative change.
		/// </summary>
		const string strQTbyOcc = "Quality Change By Occurance";
		const string strQTbyRel = "Quality Change By Relative Change";
		const string strOOTPropList = "Out of Tolerance Property Values";
		const string strOOTDistrList = "Out of Tolerance Distribution Values";
		/// <summary>
		/// Captions of the four Run Data children. AddChart copies the clicked child's caption into
		/// ChartTitle, and AddRunDataChart compares ChartTitle with these to choose the plotted
		/// field, falling back to the objective function.
		/// </summary>
		const string strLPIters = "LP Iterations";
		const string strOOTProp = "Out of Tolerance Properties";
		const string strOOTDistr = "Out of Tolerance Distributions";
		const string strOBJFN = "Objective Function";
		const string strDistrData = "Distribution Data";
		/// <summary>
		/// The number of bars in each group ("Top", "2nd" and "3rd") of a quality bar chart, with a
		/// default of 15. mnuChartMaxQTEntries_Click changes it and renames the group nodes.
		/// </summary>
		int numberOfScroll = 15;
		/// <summary>
		/// Three lists holding every "Top", "2nd" and "3rd" node created by AddBarChartNodes. Their
		/// captions can then be rewritten when numberOfScroll changes. Load must create the lists
		/// before any node is added.
		/// </summary>
		ArrayList[] barChartNodes = new ArrayList[3];
		private MenuItem mnuFileNew;
		private MenuItem mnuFileSep2;
		private MenuItem mnuChartClearChart;
		private MenuItem mnuChartSep1;
		private MenuItem mnuChartSep2;
		private MenuItem mnuChartAddChart;
		private MenuItem mnuChartNewChart;
		/// <summary>
		/// The drag threshold box around the last left press on a draggable node. Rectangle.Empty
		/// means no drag is armed, and MouseMove starts a drag only when the pointer leaves a
		/// non-empty box.
		/// </summary>
		System.Drawing.Rectangle dragBoxFromMouseDown;
		Point screenOffset;
		/// <summary>
		/// The tag object that MouseDown prepared for dragging. It is the same instance the tree
		/// holds, so the names written into it stay there after the drop.
		/// </summary>
		ChartNodeData dragData;
		private MenuItem mnuChartLegendOption;
		private MenuItem mnuChartChangeScale;
		private MenuItem mnuChartSep3;
		private MenuItem mnuZoomIn100;
		private MenuItem mnuZoomInSep1;
		private MenuItem mnuZoomOut100;
		private MenuItem mnuZoomOutSep1;
		private Panel panlRight;
		/// <summary>
		/// The on-screen legend placement applied after each chart is built. printerLegendOption is
		/// the placement used when printing, and both can be changed through FrmLegendOption.
		/// </summary>
		LegendOptionType legendOption = LegendOptionType.VerticalRightTop;
		LegendOptionType printerLegendOption = LegendOptionType.EmbedBottomRightCorner;
		/// <summary>
		/// The chart control that fills panlRight. Its Visible flag also tells the File menu
		/// handlers whether to print the chart or the listing table.
		/// </summary>
		private SChart sChartDisplay;
		/// <summary>
		/// Created on the first listing table and reused afterwards. It sits in panlRight next to
		/// the chart, and the two are shown alternately.
		/// </summary>
		private ListView listView;

		/// <summary>
		/// The compiled help file and topic used by F1 and the Help menu. Both are relative names
		/// passed directly to Help.ShowHelp.
		/// </summary>
		private string helpFile = "PIMSWIN.chm";
		private string helpTopic = "html/Solution_Tracking_Data_Assistant.htm";

		/// <summary>
		/// Per-column sort direction flags for the listing table. Load sizes the array to 10
		/// entries, all false, and each click on a column header flips that column's flag.
		/// </summary>
		bool[] sortDescendingArr;
		/// <summary>
		/// The value type of each listing column, handed to ListViewItemComparer. Both listing
		/// methods fill only the first three slots: string, string and double.
		/// </summary>
		Type[] columnTypeArr;

		/// <summary>
		/// The index of the first ListView item that the next OnPrint call draws. It is reset to 0
		/// when a print job ends, so the next job starts at the top.
		/// </summary>
		int lastPrintLine = 0;
		/// <summary>
		/// Prints the listing table through OnPrint. The Print, Preview and Page Setup menu items
		/// use it only while the chart is hidden.
		/// </summary>
		System.Drawing.Printing.PrintDocument printDocument;

		/// <summary>
		/// The data source is stored after InitializeComponent. It is first read in the Load
		/// handler, not in the constructor.
		/// </summary>
		public FrmSolutionMain(PimsSolutionTracking.GeneralInfoDataSrc generalInfoDataSrc, IntPtr parent)
			: base(parent)
		{
			InitializeComponent();
			this.generalInfoDataSrc = generalInfoDataSrc;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.sChartDisplay = new SimpleCharting.SChart();
			this.treeViewChartSelect = new System.Windows.Forms.TreeView();
			this.splSolutionMain = new System.Windows.Forms.Splitter();
			this.mainMenu = new System.Windows.Forms.MainMenu(this.components);
			this.mnuFile = new System.Windows.Forms.MenuItem();
			this.mnuFileNew = new System.Windows.Forms.MenuItem();
			this.mnuFileSep2 = new System.Windows.Forms.MenuItem();
			this.mnuFilePageSetup = new System.Windows.Forms.MenuItem();
			this.mnuFilePrintPreview = new System.Windows.Forms.MenuItem();
			this.mnuFilePrint = new System.Windows.Forms.MenuItem();
			this.mnuFileSep1 = new System.Windows.Forms.MenuItem();
			this.mnuFileExit = new System.Windows.Forms.MenuItem();
			this.mnuChart = new System.Windows.Forms.MenuItem();
			this.mnuChartAddChart = new System.Windows.Forms.MenuItem();
			this.mnuChartNewChart = new System.Windows.Forms.MenuItem();
			this.mnuChartSep3 = new System.Windows.Forms.MenuItem();
			this.mnuChartChangeScale = new System.Windows.Forms.MenuItem();
			this.mnuChartSep2 = new System.Windows.Forms.MenuItem();
			this.mnuChartLegendOption = new System.Windows.Forms.MenuItem();
			this.mnuChartColorList = new System.Windows.Forms.MenuItem();
			this.mnuChartMaxQTEntries = new System.Windows.Forms.MenuItem();
			this.mnuChartSep1 = new System.Windows.Forms.MenuItem();
			this.mnuChartClearChart = new System.Windows.Forms.MenuItem();
			this.mnuView = new System.Windows.Forms.MenuItem();
			this.mnuViewZoomIn = new System.Windows.Forms.MenuItem();
			this.mnuZoomIn100 = new System.Windows.Forms.MenuItem();
			this.mnuZoomInSep1 = new System.Windows.Forms.MenuItem();
			this.mnuZoomIn150 = new System.Windows.Forms.MenuItem();
			this.mnuZoomIn200 = new System.Windows.Forms.MenuItem();
			this.mnuZoomIn300 = new System.Windows.Forms.MenuItem();
			this.mnuZoomIn400 = new System.Windows.Forms.MenuItem();
			this.mnuViewZoomOut = new System.Windows.Forms.MenuItem();
			this.mnuZoomOut100 = new System.Windows.Forms.MenuItem();
			this.mnuZoomOutSep1 = new System.Windows.Forms.MenuItem();
			this.mnuZoomOut80 = new System.Windows.Forms.MenuItem();
			this.mnuZoomOut75 = new System.Windows.Forms.MenuItem();
			this.mnuZoomOut50 = new System.Windows.Forms.MenuItem();
			this.mnuZoomOut30 = new System.Windows.Forms.MenuItem();
			this.mnuZoomOut25 = new System.Windows.Forms.MenuItem();
			this.mnuZoomOut10 = new System.Windows.Forms.MenuItem();
			this.mnuHelp = new System.Windows.Forms.MenuItem();
			this.mnuHelpContents = new System.Windows.Forms.MenuItem();
			this.mnuHelpIndex = new System.Windows.Forms.MenuItem();
			this.mnuHelpSearch = new System.Windows.Forms.MenuItem();
			this.panlRight = new System.Windows.Forms.Panel();
			this.panlRight.SuspendLayout();
			this.SuspendLayout();
			// 
			// sChartDisplay
			// 
			this.sChartDisplay.AllowDrop = true;
			this.sChartDisplay.AutoScroll = true;
			this.sChartDisplay.AutoScrollMinSize = new System.Drawing.Size(600, 500);
			this.sChartDisplay.BackColor = System.Drawing.Color.White;
			this.sChartDisplay.BorderStyle = SimpleCharting.BorderStyleType.BorderNone;
			this.sChartDisplay.DisplayLegendsPerRow = 2;
			this.sChartDisplay.Dock = System.Windows.Forms.DockStyle.Fill;
			this.sChartDisplay.EnableContextMenu = true;
			this.sChartDisplay.LegendOption = SimpleCharting.LegendOptionType.BottomInLastSubPlot;
			this.sChartDisplay.LegendTextFont = new System.Drawing.Font("Tahoma", 8.25F);
			this.sChartDisplay.Location = new System.Drawing.Point(0, 0);
			this.sChartDisplay.MinPlotValue = 0;
			this.sChartDisplay.Name = "sChartDisplay";
			this.sChartDisplay.PrinterLegendOption = SimpleCharting.LegendOptionType.EmbedBottomRightCorner;
			this.sChartDisplay.ShowDataLabel = false;
			this.sChartDisplay.Size = new System.Drawing.Size(616, 529);
			this.sChartDisplay.SubTitle = "";
			this.sChartDisplay.TabIndex = 3;
			this.sChartDisplay.Title = "";
			this.sChartDisplay.TitleColor = System.Drawing.Color.Empty;
			this.sChartDisplay.YAxisMinFixed = false;
			this.sChartDisplay.YAxisMinValue = 0D;
			this.sChartDisplay.ZoomRate = 1;
			this.sChartDisplay.ZoomRateMultiplier = 1;
			this.sChartDisplay.DragOver += new System.Windows.Forms.DragEventHandler(this.sChartDisplay_DragOver);
			this.sChartDisplay.DragDrop += new System.Windows.Forms.DragEventHandler(this.sChartDisplay_DragDrop);
			this.sChartDisplay.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.sChartDisplay_KeyPress);
			this.sChartDisplay.KeyDown += new System.Windows.Forms.KeyEventHandler(this.sChartDisplay_KeyDown);
			// 
			// treeViewChartSelect
			// 
			this.treeViewChartSelect.Dock = System.Windows.Forms.DockStyle.Left;
			this.treeViewChartSelect.HideSelection = false;
			this.treeViewChartSelect.Location = new System.Drawing.Point(0, 0);
			this.treeViewChartSelect.Name = "treeViewChartSelect";
			this.treeViewChartSelect.Size = new System.Drawing.Size(248, 529);
			this.treeViewChartSelect.TabIndex = 1;
			this.treeViewChartSelect.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeViewChartSelect_BeforeExpand);
			this.treeViewChartSelect.DoubleClick += new System.EventHandler(this.treeViewChartSelect_DoubleClick);
			this.treeViewChartSelect.MouseUp += new System.Windows.Forms.MouseEventHandler(this.treeViewChartSelect_MouseUp);
			this.treeViewChartSelect.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewChartSelect_AfterSelect);
			this.treeViewChartSelect.MouseMove += new System.Windows.Forms.MouseEventHandler(this.treeViewChartSelect_MouseMove);
			this.treeViewChartSelect.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeViewChartSelect_MouseDown);
			this.treeViewChartSelect.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.treeViewChartSelect_KeyPress);
			this.treeViewChartSelect.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeViewChartSelect_KeyDown);
			// 
			// splSolutionMain
			// 
			this.splSolutionMain.Location = new System.Drawing.Point(248, 0);
			this.splSolutionMain.Name = "splSolutionMain";
			this.splSolutionMain.Size = new System.Drawing.Size(8, 529);
			this.splSolutionMain.TabIndex = 2;
			this.splSolutionMain.TabStop = false;
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuFile,
            this.mnuChart,
            this.mnuView,
            this.mnuHelp});
			// 
			// mnuFile
			// 
			this.mnuFile.Index = 0;
			this.mnuFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuFileNew,
            this.mnuFileSep2,
            this.mnuFilePageSetup,
            this.mnuFilePrintPreview,
            this.mnuFilePrint,
            this.mnuFileSep1,
            this.mnuFileExit});
			this.mnuFile.Text = "&File";
			// 
			// mnuFileNew
			// 
			this.mnuFileNew.Index = 0;
			this.mnuFileNew.Text = "New";
			this.mnuFileNew.Click += new System.EventHandler(this.mnuFileNew_Click);
			// 
			// mnuFileSep2
			// 
			this.mnuFileSep2.Index = 1;
			this.mnuFileSep2.Text = "-";
			// 
			// mnuFilePageSetup
			// 
			this.mnuFilePageSetup.Index = 2;
			this.mnuFilePageSetup.Text = "Page Set&up...";
			this.mnuFilePageSetup.Click += new System.EventHandler(this.mnuFilePageSetup_Click);
			// 
			// mnuFilePrintPreview
			// 
			this.mnuFilePrintPreview.Index = 3;
			this.mnuFilePrintPreview.Text = "Print Pre&view";
			this.mnuFilePrintPreview.Click += new System.EventHandler(this.mnuFilePrintPreview_Click);
			// 
			// mnuFilePrint
			// 
			this.mnuFilePrint.Index = 4;
			this.mnuFilePrint.Text = "&Print...";
			this.mnuFilePrint.Click += new System.EventHandler(this.mnuFilePrint_Click);
			// 
			// mnuFileSep1
			// 
			this.mnuFileSep1.Index = 5;
			this.mnuFileSep1.Text = "-";
			// 
			// mnuFileExit
			// 
			this.mnuFileExit.Index = 6;
			this.mnuFileExit.Text = "&Exit";
			this.mnuFileExit.Click += new System.EventHandler(this.mnuFileExit_Click);
			// 
			// mnuChart
			// 
			this.mnuChart.Index = 1;
			this.mnuChart.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuChartAddChart,
            this.mnuChartNewChart,
            this.mnuChartSep3,
            this.mnuChartChangeScale,
            this.mnuChartSep2,
            this.mnuChartLegendOption,
            this.mnuChartColorList,
            this.mnuChartMaxQTEntries,
            this.mnuChartSep1,
            this.mnuChartClearChart});
			this.mnuChart.Text = "&Chart";
			// 
			// mnuChartAddChart
			// 
			this.mnuChartAddChart.Enabled = false;
			this.mnuChartAddChart.Index = 0;
			this.mnuChartAddChart.Text = "&Add Chart";
			this.mnuChartAddChart.Click += new System.EventHandler(this.mnuChartAddChart_Click);
			// 
			// mnuChartNewChart
			// 
			this.mnuChartNewChart.Enabled = false;
			this.mnuChartNewChart.Index = 1;
			this.mnuChartNewChart.Text = "&New Chart";
			this.mnuChartNewChart.Click += new System.EventHandler(this.mnuChartNewChart_Click);
			// 
			// mnuChartSep3
			// 
			this.mnuChartSep3.Index = 2;
			this.mnuChartSep3.Text = "-";
			// 
			// mnuChartChangeScale
			// 
			this.mnuChartChangeScale.Index = 3;
			this.mnuChartChangeScale.Text = "Change Scale...";
			this.mnuChartChangeScale.Click += new System.EventHandler(this.mnuChartChangeScale_Click);
			// 
			// mnuChartSep2
			// 
			this.mnuChartSep2.Index = 4;
			this.mnuChartSep2.Text = "-";
			// 
			// mnuChartLegendOption
			// 
			this.mnuChartLegendOption.Index = 5;
			this.mnuChartLegendOption.Text = "&Legend Option...";
			this.mnuChartLegendOption.Click += new System.EventHandler(this.mnuChartLegendOption_Click);
			// 
			// mnuChartColorList
			// 
			this.mnuChartColorList.Index = 6;
			this.mnuChartColorList.Text = "Color And Marker &List...";
			this.mnuChartColorList.Click += new System.EventHandler(this.mnuChartColorList_Click);
			// 
			// mnuChartMaxQTEntries
			// 
			this.mnuChartMaxQTEntries.Index = 7;
			this.mnuChartMaxQTEntries.Text = "&Maximum Quality Entries";
			this.mnuChartMaxQTEntries.Click += new System.EventHandler(this.mnuChartMaxQTEntries_Click);
			// 
			// mnuChartSep1
			// 
			this.mnuChartSep1.Index = 8;
			this.mnuChartSep1.Text = "-";
			// 
			// mnuChartClearChart
			// 
			this.mnuChartClearChart.Index = 9;
			this.mnuChartClearChart.Text = "&Clear Chart";
			this.mnuChartClearChart.Click += new System.EventHandler(this.mnuChartClearChart_Click);
			// 
			// mnuView
			// 
			this.mnuView.Index = 2;
			this.mnuView.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuViewZoomIn,
            this.mnuViewZoomOut});
			this.mnuView.Text = "&View";
			// 
			// mnuViewZoomIn
			// 
			this.mnuViewZoomIn.Index = 0;
			this.mnuViewZoomIn.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuZoomIn100,
            this.mnuZoomInSep1,
            this.mnuZoomIn150,
            this.mnuZoomIn200,
            this.mnuZoomIn300,
            this.mnuZoomIn400});
			this.mnuViewZoomIn.Text = "Zoom &In";
			// 
			// mnuZoomIn100
			// 
			this.mnuZoomIn100.Index = 0;
			this.mnuZoomIn100.Text = "100%";
			this.mnuZoomIn100.Click += new System.EventHandler(this.mnuZoomIn100_Click);
			// 
			// mnuZoomInSep1
			// 
			this.mnuZoomInSep1.Index = 1;
			this.mnuZoomInSep1.Text = "-";
			// 
			// mnuZoomIn150
			// 
			this.mnuZoomIn150.Index = 2;
			this.mnuZoomIn150.Text = "150%";
			this.mnuZoomIn150.Click += new System.EventHandler(this.mnuZoomIn150_Click);
			// 
			// mnuZoomIn200
			// 
			this.mnuZoomIn200.Index = 3;
			this.mnuZoomIn200.Text = "200%";
			this.mnuZoomIn200.Click += new System.EventHandler(this.mnuZoomIn200_Click);
			// 
			// mnuZoomIn300
			// 
			this.mnuZoomIn300.Index = 4;
			this.mnuZoomIn300.Text = "300%";
			this.mnuZoomIn300.Click += new System.EventHandler(this.mnuZoomIn300_Click);
			// 
			// mnuZoomIn400
			// 
			this.mnuZoomIn400.Index = 5;
			this.mnuZoomIn400.Text = "400%";
			this.mnuZoomIn400.Click += new System.EventHandler(this.mnuZoomIn400_Click);
			// 
			// mnuViewZoomOut
			// 
			this.mnuViewZoomOut.Index = 1;
			this.mnuViewZoomOut.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuZoomOut100,
            this.mnuZoomOutSep1,
            this.mnuZoomOut80,
            this.mnuZoomOut75,
            this.mnuZoomOut50,
            this.mnuZoomOut30,
            this.mnuZoomOut25,
            this.mnuZoomOut10});
			this.mnuViewZoomOut.Text = "Zoom &Out";
			// 
			// mnuZoomOut100
			// 
			this.mnuZoomOut100.Index = 0;
			this.mnuZoomOut100.Text = "100%";
			this.mnuZoomOut100.Click += new System.EventHandler(this.mnuZoomOut100_Click);
			// 
			// mnuZoomOutSep1
			// 
			this.mnuZoomOutSep1.Index = 1;
			this.mnuZoomOutSep1.Text = "-";
			// 
			// mnuZoomOut80
			// 
			this.mnuZoomOut80.Index = 2;
			this.mnuZoomOut80.Text = "80%";
			this.mnuZoomOut80.Click += new System.EventHandler(this.mnuZoomOut80_Click);
			// 
			// mnuZoomOut75
			// 
			this.mnuZoomOut75.Index = 3;
			this.mnuZoomOut75.Text = "75%";
			this.mnuZoomOut75.Click += new System.EventHandler(this.mnuZoomOut75_Click);
			// 
			// mnuZoomOut50
			// 
			this.mnuZoomOut50.Index = 4;
			this.mnuZoomOut50.Text = "50%";
			this.mnuZoomOut50.Click += new System.EventHandler(this.mnuZoomOut50_Click);
			// 
			// mnuZoomOut30
			// 
			this.mnuZoomOut30.Index = 5;
			this.mnuZoomOut30.Text = "30%";
			this.mnuZoomOut30.Click += new System.EventHandler(this.mnuZoomOut30_Click);
			// 
			// mnuZoomOut25
			// 
			this.mnuZoomOut25.Index = 6;
			this.mnuZoomOut25.Text = "25%";
			this.mnuZoomOut25.Click += new System.EventHandler(this.mnuZoomOut25_Click);
			// 
			// mnuZoomOut10
			// 
			this.mnuZoomOut10.Index = 7;
			this.mnuZoomOut10.Text = "10%";
			this.mnuZoomOut10.Click += new System.EventHandler(this.mnuZoomOut10_Click);
			// 
			// mnuHelp
			// 
			this.mnuHelp.Index = 3;
			this.mnuHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuHelpContents,
            this.mnuHelpIndex,
            this.mnuHelpSearch});
			this.mnuHelp.Text = "&Help";
			// 
			// mnuHelpContents
			// 
			this.mnuHelpContents.Index = 0;
			this.mnuHelpContents.Text = "&Contents...";
			this.mnuHelpContents.Click += new System.EventHandler(this.mnuHelpContents_Click);
			// 
			// mnuHelpIndex
			// 
			this.mnuHelpIndex.Index = 1;
			this.mnuHelpIndex.Text = "&Index...";
			this.mnuHelpIndex.Click += new System.EventHandler(this.mnuHelpIndex_Click);
			// 
			// mnuHelpSearch
			// 
			this.mnuHelpSearch.Index = 2;
			this.mnuHelpSearch.Text = "&Search...";
			this.mnuHelpSearch.Click += new System.EventHandler(this.mnuHelpSearch_Click);
			// 
			// panlRight
			// 
			this.panlRight.Controls.Add(this.sChartDisplay);
			this.panlRight.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panlRight.Location = new System.Drawing.Point(256, 0);
			this.panlRight.Name = "panlRight";
			this.panlRight.Size = new System.Drawing.Size(616, 529);
			this.panlRight.TabIndex = 3;
			// 
			// FrmSolutionMain
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(872, 529);
			this.Controls.Add(this.panlRight);
			this.Controls.Add(this.splSolutionMain);
			this.Controls.Add(this.treeViewChartSelect);
			this.KeyPreview = true;
			this.Menu = this.mainMenu;
			this.Name = "FrmSolutionMain";
			this.Text = "FrmSolutionMain";
			this.Load += new System.EventHandler(this.FrmSolutionMain_Load);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FrmSolutionMain_KeyPress);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FrmSolutionMain_KeyDown);
			this.panlRight.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		/// <summary>
		/// Doubles each single quote so that a value placed between quotes in a filter string stays
		/// one literal; for example a'b becomes a''b. A null value is returned unchanged.
		/// </summary>
		private static string EscapeFilterValue(string value)
		{
			if(value == null)
			{
				return value;
			}
			return value.Replace("'", "''");
		}

		/// <summary>
		/// Adds the four children of a bar-chart leaf. These children have no tag of their own, so
		/// AddChart and MouseDown use the parent's QTBarChartNodeData and take the child's Index as
		/// the group number.
		/// </summary>
		private void AddBarChartNodes(TreeNode barNode)
		{
			// Index 0, 1 and 2 become GroupFlag 0, 1 and 2. Each caption is registered in
			// barChartNodes so it can later follow numberOfScroll.
			TreeNode aTopNNode = barNode.Nodes.Add("Top "+numberOfScroll);
			barChartNodes[0].Add(aTopNNode);

			aTopNNode = barNode.Nodes.Add("2nd "+numberOfScroll);
			barChartNodes[1].Add(aTopNNode);

			aTopNNode = barNode.Nodes.Add("3rd "+numberOfScroll);
			barChartNodes[2].Add(aTopNNode);

			// The fourth child at Index 3 is the one that maps to GroupFlag -1, which opens the
			// From/To dialog.
			barNode.Nodes.Add("From...To...");
		}

		/// <summary>
		/// Setting the property to true clears the chart control, resets both palette indices and
		/// empties chartNodeList. Setting it to false only records that the display now holds
		/// content.
		/// </summary>
		private bool CleanChart
		{
			get{return cleanChart;}
			set
				{
					if(value == true)
					{
						sChartDisplay.Clear();
						colorIndex = 0;
						markerIndex = 0;
						chartNodeList.Clear();
					}
					cleanChart = value;
				}
		}

		/// <summary>
		/// Builds the whole selection tree once. Each case gets one node with Run Data, Quality
		/// Data and Distribution Data branches, and their layout depends on how many models and
		/// periods the descriptions list. The method then fills the palettes, the sort arrays and
		/// the print document.
		/// </summary>
		private void FrmSolutionMain_Load(object sender, System.EventArgs e)
		{
			// The case data source shares the general source's connection. AddRunDataChart later
			// reuses this same object.
			caseInfoDataSrc = new PimsSolutionTracking.CaseInfoDataSrc();
			caseInfoDataSrc.DatabaseConnection = generalInfoDataSrc.DatabaseConnection;
			Hashtable existingSolutions = null;

			// Holds the case IDs already placed in the tree. A case ID met again is skipped, so
			// each case gets one node even when several keys carry the same ID.
			Hashtable visitedSolutions = new Hashtable(50);

			Hashtable modelDescriptions = generalInfoDataSrc.ModelDescriptions;
			Hashtable periodDescriptions = generalInfoDataSrc.PeriodDescriptions;

			// Codes and display names are copied side by side and sorted together by code, so
			// index i of models and modelNames always describes the same model. The same holds for
			// periods.
			string[] models = new string[modelDescriptions.Count];
			string[] modelNames = new string[modelDescriptions.Count];
			modelDescriptions.Keys.CopyTo(models, 0);
			modelDescriptions.Values.CopyTo(modelNames, 0);
			System.Array.Sort(models, modelNames);

			string[] periods = new string[periodDescriptions.Count];
			string[] periodNames = new string[periodDescriptions.Count];
			periodDescriptions.Keys.CopyTo(periods, 0);
			periodDescriptions.Values.CopyTo(periodNames, 0);
			System.Array.Sort(periods, periodNames);

			// These lists must exist before AddBarChartNodes is first called below.
			barChartNodes[0] = new System.Collections.ArrayList();
			barChartNodes[1] = new System.Collections.ArrayList();
			barChartNodes[2] = new System.Collections.ArrayList();

			// The root node is added even when reading cases fails. In that case the tree shows
			// only this node.
			TreeNode rootNode = treeViewChartSelect.Nodes.Add("Solution Tracking");
			if(caseInfoDataSrc.Read(ref existingSolutions))
			{
				// Both arrays are filled from the same key collection in the same order, so
				// position i in each refers to one key. Sorting keys by csIds then lists cases by
				// ascending ID; for example, IDs 7, 2 and 5 become 2, 5 and 7.
				int[] csIds = new int[existingSolutions.Count];
				PimsSolutionTracking.CaseInfoKey[] keys =
					new PimsSolutionTracking.CaseInfoKey[existingSolutions.Count];

				existingSolutions.Keys.CopyTo(keys, 0);
			
				int ii = 0;
				foreach(PimsSolutionTracking.CaseInfoKey key in existingSolutions.Keys)
				{
					csIds[ii] = key.CaseID;
					ii++;
				}
				System.Array.Sort(csIds, keys);

				foreach(PimsSolutionTracking.CaseInfoKey key in keys)
				{
					if(!visitedSolutions.Contains(key.CaseID))
					{
						string aCaseId = "Case " + key.CaseID;
						visitedSolutions.Add(key.CaseID, aCaseId);

						TreeNode caseIdNode = rootNode.Nodes.Add(aCaseId);

						TreeNode runDataNode = caseIdNode.Nodes.Add("Run Data");
						// The Run Data node itself carries the tag, with empty model and period,
						// and its four children have none. Choosing a child makes AddChart write
						// the child's caption into ChartTitle and plot that field.
						runDataNode.Tag = new RunChartNodeData(key.CaseID, "", "", PIMSType.PIMS);
						runDataNode.Nodes.Add(strLPIters);
						runDataNode.Nodes.Add(strOOTProp);
						runDataNode.Nodes.Add(strOOTDistr);
						runDataNode.Nodes.Add(strOBJFN);

						TreeNode qtDataNode = caseIdNode.Nodes.Add("Quality Data");

						// Four layouts are chosen here. With more than one model, each model gets
						// a node, and with periods each model also gets a node per period, tagged
						// XPIMS, or else tagged MPIMS. With at most one model, periods alone give
						// PPIMS nodes, and with no periods the branch is tagged PIMS with empty
						// model and period. For example, 2 models and 3 periods give 6 period
						// nodes under Quality Data.
						if(models.Length >1)
						{
							for(int imodel = 0; imodel < models.Length; imodel++)
							{
								string model = models[imodel];
								string strModel = modelNames[imodel];

								TreeNode aModelNode = qtDataNode.Nodes.Add(strModel);
								// A model with no periods gets its quality leaves directly, tagged
								// MPIMS, with an empty period string.
								if(periods.Length != 0)
								{
									for(int iperiod = 0; iperiod < periods.Length; iperiod++)
									{
										string period = periods[iperiod];
										string strPeriod = periodNames[iperiod];
										TreeNode aPeriodNode = aModelNode.Nodes.Add(strPeriod);

										// AddChart and MouseDown choose the sort order by
										// comparing the parent text with strQTbyOcc.
										TreeNode leafNode = aPeriodNode.Nodes.Add(strQTbyOcc);
										leafNode.Tag = new QTBarChartNodeData(key.CaseID, model, period, PIMSType.XPIMS);
										AddBarChartNodes(leafNode);

										leafNode = aPeriodNode.Nodes.Add(strQTbyRel);
										leafNode.Tag = new QTBarChartNodeData(key.CaseID, model, period, PIMSType.XPIMS);
										AddBarChartNodes(leafNode);

										TreeNode valueNode = aPeriodNode.Nodes.Add(strQTValue);

										leafNode = valueNode.Nodes.Add("By Pools");
										leafNode.Tag = new QTValueChartNodeData(key.CaseID, model, period, PIMSType.XPIMS);
										// The pool children are added in sorted order.
										// BeforeExpand relies on this, because it runs
										// Array.BinarySearch over these captions. If no
										// descriptions can be read, By Pools stays empty.
										if(generalInfoDataSrc.ReadDescriptions(PimsSolutionTracking.DescriptionOptionType.QualityStream))
										{
											Hashtable pools = generalInfoDataSrc.QualityStreamDescriptions;
											System.Array poolList= new string[pools.Count];
											pools.Keys.CopyTo(poolList, 0);
											// The same default string comparison is used here and
											// in BeforeExpand's binary search, so the search finds
											// exactly the captions added here.
											System.Array.Sort(poolList);
											foreach(string pool in poolList)
											{
												leafNode.Nodes.Add(pool);
											}
										}
										leafNode = valueNode.Nodes.Add("By Qualities");
										leafNode.Tag = new QTValueChartNodeData(key.CaseID, model, period, PIMSType.XPIMS);

										if(generalInfoDataSrc.ReadDescriptions(PimsSolutionTracking.DescriptionOptionType.Quality))
										{
											Hashtable qualities = generalInfoDataSrc.QualityDescriptions;
											System.Array qualityList= new string[qualities.Count];
											qualities.Keys.CopyTo(qualityList, 0);
											System.Array.Sort(qualityList);

											foreach(string quality in qualityList)
											{
												leafNode.Nodes.Add(quality);
											}
										}

										// The out-of-tolerance leaf gets a quality-value tag but
										// no children. AddChart sends any such tagged node that is
										// not below By Pools or By Qualities to the listing table.
										leafNode = aPeriodNode.Nodes.Add(strOOTPropList);
										leafNode.Tag = new QTValueChartNodeData(key.CaseID, model, period, PIMSType.XPIMS);
									}
								}
								else
								{
									// This is the single-period model layout. It is the same set
									// of leaves as above, hung directly under the model node.
									TreeNode leafNode = aModelNode.Nodes.Add(strQTbyOcc);
									leafNode.Tag = new QTBarChartNodeData(key.CaseID, model, "", PIMSType.MPIMS);
									AddBarChartNodes(leafNode);

									leafNode = aModelNode.Nodes.Add(strQTbyRel);
									leafNode.Tag = new QTBarChartNodeData(key.CaseID, model, "", PIMSType.MPIMS);
									AddBarChartNodes(leafNode);
								
									TreeNode valueNode = aModelNode.Nodes.Add(strQTValue);

									leafNode = valueNode.Nodes.Add("By Pools");
									leafNode.Tag = new QTValueChartNodeData(key.CaseID, model, "", PIMSType.MPIMS);

									if(generalInfoDataSrc.ReadDescriptions(PimsSolutionTracking.DescriptionOptionType.QualityStream))
									{
										Hashtable pools = generalInfoDataSrc.QualityStreamDescriptions;
										System.Array poolNodes = new string[pools.Count];
										pools.Keys.CopyTo(poolNodes, 0);
										System.Array.Sort(poolNodes);
										foreach(string pool in poolNodes)
										{
											leafNode.Nodes.Add(pool);
										}
									}

									leafNode = valueNode.Nodes.Add("By Qualities");
									leafNode.Tag = new QTValueChartNodeData(key.CaseID, model, "", PIMSType.MPIMS);

									if(generalInfoDataSrc.ReadDescriptions(PimsSolutionTracking.DescriptionOptionType.Quality))
									{
										Hashtable qualities = generalInfoDataSrc.QualityDescriptions;
										System.Array qualityList= new string[qualities.Count];
										qualities.Keys.CopyTo(qualityList, 0);
										System.Array.Sort(qualityList);

										foreach(string quality in qualityList)
										{
											leafNode.Nodes.Add(quality);
										}
									}

									leafNode = aModelNode.Nodes.Add(strOOTPropList);
									leafNode.Tag = new QTValueChartNodeData(key.CaseID, model, "", PIMSType.MPIMS);
								}
							}
						}
						else if(periods.Length != 0)
						{
							// Has periods but at most one model. The leaves sit under each period
							// node with an empty model, tagged PPIMS.
							for(int iperiod = 0; iperiod < periods.Length; iperiod++)
							{
								string period = periods[iperiod];
								string strPeriod = periodNames[iperiod];
								TreeNode aPeriodNode = qtDataNode.Nodes.Add(strPeriod);

								TreeNode leafNode = aPeriodNode.Nodes.Add(strQTbyOcc);
								leafNode.Tag = new QTBarChartNodeData(key.CaseID, "", period, PIMSType.PPIMS);
								AddBarChartNodes(leafNode);

								leafNode = aPeriodNode.Nodes.Add(strQTbyRel);
								leafNode.Tag = new QTBarChartNodeData(key.CaseID, "", period, PIMSType.PPIMS);
								AddBarChartNodes(leafNode);

								TreeNode valueNode = aPeriodNode.Nodes.Add(strQTValue);

								leafNode = valueNode.Nodes.Add("By Pools");
								leafNode.Tag = new QTValueChartNodeData(key.CaseID, "", period, PIMSType.PPIMS);
								if(generalInfoDataSrc.ReadDescriptions(PimsSolutionTracking.DescriptionOptionType.QualityStream))
								{
									Hashtable pools = generalInfoDataSrc.QualityStreamDescriptions;
									System.Array poolList= new string[pools.Count];
									pools.Keys.CopyTo(poolList, 0);
									System.Array.Sort(poolList);
									foreach(string pool in poolList)
									{
										leafNode.Nodes.Add(pool);
									}
								}
								leafNode = valueNode.Nodes.Add("By Qualities");
								leafNode.Tag = new QTValueChartNodeData(key.CaseID, "", period, PIMSType.PPIMS);

								if(generalInfoDataSrc.ReadDescriptions(PimsSolutionTracking.DescriptionOptionType.Quality))
								{
									Hashtable qualities = generalInfoDataSrc.QualityDescriptions;
									System.Array qualityList= new string[qualities.Count];
									qualities.Keys.CopyTo(qualityList, 0);
									System.Array.Sort(qualityList);

									foreach(string quality in qualityList)
									{
										leafNode.Nodes.Add(quality);
									}
								}

								leafNode = aPeriodNode.Nodes.Add(strOOTPropList);
								leafNode.Tag = new QTValueChartNodeData(key.CaseID, "", period, PIMSType.PPIMS);
							}

						}
						else
						{
							// Has neither several models nor periods. The leaves sit directly
							// under Quality Data, tagged PIMS, so filters use only the case ID.
							TreeNode leafNode = qtDataNode.Nodes.Add(strQTbyOcc);
							leafNode.Tag = new QTBarChartNodeData(key.CaseID, "", "", PIMSType.PIMS);
							AddBarChartNodes(leafNode);

							leafNode = qtDataNode.Nodes.Add(strQTbyRel);
							leafNode.Tag = new QTBarChartNodeData(key.CaseID, "", "", PIMSType.PIMS);
							AddBarChartNodes(leafNode);
						
							TreeNode valueNode = qtDataNode.Nodes.Add(strQTValue);

							leafNode = valueNode.Nodes.Add("By Pools");
							leafNode.Tag = new QTValueChartNodeData(key.CaseID, "", "", PIMSType.PIMS);
							if(generalInfoDataSrc.ReadDescriptions(PimsSolutionTracking.DescriptionOptionType.QualityStream))
							{
								Hashtable pools = generalInfoDataSrc.QualityStreamDescriptions;
								System.Array poolList= new string[pools.Count];
								pools.Keys.CopyTo(poolList, 0);
								System.Array.Sort(poolList);
								foreach(string pool in poolList)
								{
									leafNode.Nodes.Add(pool);
								}
							}

							leafNode = valueNode.Nodes.Add("By Qualities");
							leafNode.Tag = new QTValueChartNodeData(key.CaseID, "", "", PIMSType.PIMS);

							if(generalInfoDataSrc.ReadDescriptions(PimsSolutionTracking.DescriptionOptionType.Quality))
							{
								Hashtable qualities = generalInfoDataSrc.QualityDescriptions;
								System.Array qualityList= new string[qualities.Count];
								qualities.Keys.CopyTo(qualityList, 0);
								System.Array.Sort(qualityList);

								foreach(string quality in qualityList)
								{
									leafNode.Nodes.Add(quality);
								}
							}

							leafNode = qtDataNode.Nodes.Add(strOOTPropList);
							leafNode.Tag = new QTValueChartNodeData(key.CaseID, "", "", PIMSType.PIMS);
						}

						// The distribution branch mirrors the quality layout model by model and
						// period by period. Each From, To and listing leaf gets its own
						// DistributionChartNodeData.
						TreeNode coefDataNode = caseIdNode.Nodes.Add(strDistrData);
						if(models.Length >1)
						{
							for(int imodel = 0; imodel < models.Length; imodel++)
							{
								string model = models[imodel];
								string strModel = modelNames[imodel];

								TreeNode aModelNode = coefDataNode.Nodes.Add(strModel);
								if(periods.Length != 0)
								{
									for(int iperiod = 0; iperiod < periods.Length; iperiod++)
									{
										string period = periods[iperiod];
										string strPeriod = periodNames[iperiod];
										TreeNode aPeriodNode = aModelNode.Nodes.Add(strPeriod);

										// Children of this leaf are source pools in sorted order.
										// BeforeExpand later gives each one sorted destination
										// children, and it also relies on the sort for its binary
										// search.
										TreeNode leafNode = aPeriodNode.Nodes.Add(strCoeffFromPool);
										leafNode.Tag = new DistributionChartNodeData(key.CaseID, model, period, PIMSType.XPIMS);

										if(generalInfoDataSrc.ReadDescriptions(PimsSolutionTracking.DescriptionOptionType.DistributionStream))
										{
											Hashtable pools = generalInfoDataSrc.DistributionFromStreamDescriptions;
											System.Array poolList= new string[pools.Count];
											pools.Keys.CopyTo(poolList, 0);
											System.Array.Sort(poolList);
											foreach(string pool in poolList)
											{
												leafNode.Nodes.Add(pool);
											}
										}

										// The To Pool leaf lists destinations. Expanding it fills
										// each destination with the sorted source pools that feed
										// it.
										leafNode = aPeriodNode.Nodes.Add(strCoeffToPool);
										leafNode.Tag = new DistributionChartNodeData(key.CaseID, model, period, PIMSType.XPIMS);

										if(generalInfoDataSrc.ReadDescriptions(PimsSolutionTracking.DescriptionOptionType.DistributionDest))
										{
											Hashtable destinations = generalInfoDataSrc.DistributionToStreamDescriptions;
											System.Array destinationList= new string[destinations.Count];
											destinations.Keys.CopyTo(destinationList, 0);
											System.Array.Sort(destinationList);

											foreach(string destination in destinationList)
											{
												leafNode.Nodes.Add(destination);
											}
										}

										// The out-of-tolerance distribution leaf has a tag but no
										// children, so AddChart sends it to the distribution
										// listing table.
										leafNode = aPeriodNode.Nodes.Add(strOOTDistrList);
										leafNode.Tag = new DistributionChartNodeData(key.CaseID, model, period, PIMSType.XPIMS);
									}
								}
								else
								{
									TreeNode leafNode = aModelNode.Nodes.Add(strCoeffFromPool);
									leafNode.Tag = new DistributionChartNodeData(key.CaseID, model, "", PIMSType.MPIMS);

									if(generalInfoDataSrc.ReadDescriptions(PimsSolutionTracking.DescriptionOptionType.DistributionStream))
									{
										Hashtable pools = generalInfoDataSrc.DistributionFromStreamDescriptions;
										System.Array poolNodes = new string[pools.Count];
										pools.Keys.CopyTo(poolNodes, 0);
										System.Array.Sort(poolNodes);
										foreach(string pool in poolNodes)
										{
											leafNode.Nodes.Add(pool);
										}
									}

									leafNode = aModelNode.Nodes.Add(strCoeffToPool);
									leafNode.Tag = new DistributionChartNodeData(key.CaseID, model, "", PIMSType.MPIMS);

									if(generalInfoDataSrc.ReadDescriptions(PimsSolutionTracking.DescriptionOptionType.DistributionDest))
									{
										Hashtable destinations = generalInfoDataSrc.DistributionToStreamDescriptions;
										System.Array destinationList= new string[destinations.Count];
										destinations.Keys.CopyTo(destinationList, 0);
										System.Array.Sort(destinationList);

										foreach(string destination in destinationList)
										{
											leafNode.Nodes.Add(destination);
										}
									}

									leafNode = aModelNode.Nodes.Add(strOOTDistrList);
									leafNode.Tag = new DistributionChartNodeData(key.CaseID, model, "", PIMSType.MPIMS);
								}
							}
						}
						else if(periods.Length != 0)
						{
							for(int iperiod = 0; iperiod < periods.Length; iperiod++)
							{
								string period = periods[iperiod];
								string strPeriod = periodNames[iperiod];
								TreeNode aPeriodNode = coefDataNode.Nodes.Add(strPeriod);

								TreeNode leafNode = aPeriodNode.Nodes.Add(strCoeffFromPool);
								leafNode.Tag = new DistributionChartNodeData(key.CaseID, "", period, PIMSType.PPIMS);

								if(generalInfoDataSrc.ReadDescriptions(PimsSolutionTracking.DescriptionOptionType.DistributionStream))
								{
									Hashtable pools = generalInfoDataSrc.DistributionFromStreamDescriptions;
									System.Array poolList= new string[pools.Count];
									pools.Keys.CopyTo(poolList, 0);
									System.Array.Sort(poolList);
									foreach(string pool in poolList)
									{
										leafNode.Nodes.Add(pool);
									}
								}

								leafNode = aPeriodNode.Nodes.Add(strCoeffToPool);
								leafNode.Tag = new DistributionChartNodeData(key.CaseID, "", period, PIMSType.PPIMS);

								if(generalInfoDataSrc.ReadDescriptions(PimsSolutionTracking.DescriptionOptionType.DistributionDest))
								{
									Hashtable destinations = generalInfoDataSrc.DistributionToStreamDescriptions;
									System.Array destinationList= new string[destinations.Count];
									destinations.Keys.CopyTo(destinationList, 0);
									System.Array.Sort(destinationList);

									foreach(string destination in destinationList)
									{
										leafNode.Nodes.Add(destination);
									}
								}

								leafNode = aPeriodNode.Nodes.Add(strOOTDistrList);
								leafNode.Tag = new DistributionChartNodeData(key.CaseID, "", period, PIMSType.PPIMS);
							}

						}
						else
						{
							TreeNode leafNode = coefDataNode.Nodes.Add(strCoeffFromPool);
							leafNode.Tag = new DistributionChartNodeData(key.CaseID, "", "", PIMSType.PIMS);

							if(generalInfoDataSrc.ReadDescriptions(PimsSolutionTracking.DescriptionOptionType.DistributionStream))
							{
								Hashtable pools = generalInfoDataSrc.DistributionFromStreamDescriptions;
								System.Array poolList= new string[pools.Count];
								pools.Keys.CopyTo(poolList, 0);
								System.Array.Sort(poolList);
								foreach(string pool in poolList)
								{
									leafNode.Nodes.Add(pool);
								}
							}

							leafNode = coefDataNode.Nodes.Add(strCoeffToPool);
							leafNode.Tag = new DistributionChartNodeData(key.CaseID, "", "", PIMSType.PIMS);

							if(generalInfoDataSrc.ReadDescriptions(PimsSolutionTracking.DescriptionOptionType.DistributionDest))
							{
								Hashtable destinations = generalInfoDataSrc.DistributionToStreamDescriptions;
								System.Array destinationList= new string[destinations.Count];
								destinations.Keys.CopyTo(destinationList, 0);
								System.Array.Sort(destinationList);

								foreach(string destination in destinationList)
								{
									leafNode.Nodes.Add(destination);
								}
							}

							leafNode = coefDataNode.Nodes.Add(strOOTDistrList);
							leafNode.Tag = new DistributionChartNodeData(key.CaseID, "", "", PIMSType.PIMS);
						}
					}
				}
			}

			// Six colors and four markers for each palette. AddRunDataChart indexes them modulo 6
			// and 4, and the quality and distribution charts wrap colorIndex and markerIndex at
			// the same sizes.
			chartColors[0] = Color.Magenta;
			chartColors[1] = Color.Blue;
			chartColors[2] = Color.Red;
			chartColors[3] = Color.Green;
			chartColors[4] = Color.Aqua;
			chartColors[5] = Color.Gray;

			// The post-MIP colors are the partners of chartColors by index. A pre-MIP line in slot
			// 2 has its post-MIP line drawn in postMipChartColors[2].
			postMipChartColors[0] = Color.DarkTurquoise;
			postMipChartColors[1] = Color.DarkGoldenrod;
			postMipChartColors[2] = Color.Cyan;
			postMipChartColors[3] = Color.CornflowerBlue;
			postMipChartColors[4] = Color.LightPink;
			postMipChartColors[5] = Color.Yellow;

			// The post-MIP markers are the pre-MIP set rotated by two places, so a pair drawn from
			// the same slot never shares a shape.
			markerStyles[0] = MarkerStyleType.CircleMarker;
			markerStyles[1] = MarkerStyleType.RightTriangleMarker;
			markerStyles[2] = MarkerStyleType.RectangleMarker;
			markerStyles[3] = MarkerStyleType.TriangleMarker;

			postMipMarkerStyles[0] = MarkerStyleType.RectangleMarker;
			postMipMarkerStyles[1] = MarkerStyleType.TriangleMarker;
			postMipMarkerStyles[2] = MarkerStyleType.CircleMarker;
			postMipMarkerStyles[3] = MarkerStyleType.RightTriangleMarker;

			// Ten columns start with their flag false. The listing methods use only the first
			// three.
			sortDescendingArr = new bool[10];

			for(int i = 0; i < 10; i ++)
			{
				sortDescendingArr[i] = false;
			}
			
			// Both listing methods write the column types here before any header can be clicked.
			columnTypeArr = new Type[10];

			// Wires OnPrint once. Later print calls reuse this document and its page settings.
			printDocument = new System.Drawing.Printing.PrintDocument();
			printDocument.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.OnPrint);
		}

		/// <summary>
		/// Fills lower levels from the database just before a branch opens. Expanding From Pool
		/// fills each pool with its destinations, To Pool fills each destination with its sources,
		/// and Quality Values fills pools with qualities and qualities with pools. The work is
		/// redone on every expansion, and the new grandchildren receive the branch's tag object.
		/// </summary>
		private void treeViewChartSelect_BeforeExpand(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
		{
			TreeNode node = e.Node;

			// Returns early when the branch has no pools, no tag or a tag of another type. In
			// those cases nothing is queried.
			if(node.Text == strCoeffFromPool)
			{
				if(node.Nodes.Count == 0)
				{
					return;
				}
				if(node.Tag == null)
				{
					return;
				}
				DistributionChartNodeData nodeData = null;
				try
				{
					nodeData = (DistributionChartNodeData)node.Tag;
				}
				catch
				{
					return;
				}

				// The wait cursor is set before the query, and the cursor is restored after the
				// block below.
				Cursor = Cursors.WaitCursor;

				PimsSolutionTracking.DistributionInfoDataSrc aRecursiveCoef = new
					PimsSolutionTracking.DistributionInfoDataSrc();
				aRecursiveCoef.DatabaseConnection = generalInfoDataSrc.DatabaseConnection;
				
				// The filter is built up in steps. For an XPIMS tag with case 7, period P1 and
				// model M1, it becomes CaseID=7 And Period='P1' And SourceModel='M1'.
				if(nodeData.CaseID >= 0)
				{
					aRecursiveCoef.FilterString = "CaseID=" + nodeData.CaseID;
				}
				else
				{
					return;
				}
				// Only the PPIMS and XPIMS tags add a period condition. Only MPIMS and XPIMS add
				// the model condition, which matches the tags Load puts on each layout.
				if(nodeData.PIMSType == PIMSType.PPIMS || nodeData.PIMSType == PIMSType.XPIMS)
				{
					aRecursiveCoef.FilterString += " And Period='" + EscapeFilterValue(nodeData.Period) + "'";
				}
				if(nodeData.PIMSType == PIMSType.MPIMS || nodeData.PIMSType == PIMSType.XPIMS)
				{
					aRecursiveCoef.FilterString += " And SourceModel='" + EscapeFilterValue(nodeData.Model) + "'";
				}
				// The captions come out in the sorted order Load used, which Array.BinarySearch
				// below needs.
				string[] childTexts = new string[node.Nodes.Count];
				for(int ii = 0; ii < node.Nodes.Count; ii ++)
				{
					childTexts[ii] = node.Nodes[ii].Text;
				}
				// One set per pool, created only when a row for that pool appears. Pools without
				// rows keep a null entry.
				Hashtable[] grandchildTexts = new Hashtable[childTexts.Length];
				Hashtable coefList = null;
				if(aRecursiveCoef.Read(ref coefList))
				{
					foreach(PimsSolutionTracking.DistributionInfo aCoefInfo in coefList.Values)
					{
						// A negative result means the row's pool has no node in this branch, so
						// the row is ignored.
						int ii = System.Array.BinarySearch(childTexts, aCoefInfo.RecursedPool);

						if(ii >= 0)
						{
							if(grandchildTexts[ii] == null)
							{
								grandchildTexts[ii] = new Hashtable(200);
							}
							
							// A destination in another model is shown as model:stream, for example
							// M2:STRM. AddDistributionDataChart later splits this form on the
							// colon.
							string key = "";

							if(aCoefInfo.DestModel != "")
							{
								key = aCoefInfo.DestModel + ":";
							}
                            key += aCoefInfo.DistDest;
							// A hashtable is used as a set, so several recursion rows for one
							// destination give one child.
							if(!grandchildTexts[ii].ContainsKey(key))
							{
								grandchildTexts[ii].Add(key, key);
							}
						}
					}

					for(int ii = 0; ii < childTexts.Length; ii ++)
					{
						// Only pools that matched at least one row have their children replaced.
						// Other pools keep whatever children they had.
						if(grandchildTexts[ii] != null)
						{
							string[] streamList = new string[grandchildTexts[ii].Count];
							grandchildTexts[ii].Keys.CopyTo(streamList, 0);
							System.Array.Sort(streamList);
							node.Nodes[ii].Nodes.Clear();

							for(int jj = 0; jj < streamList.Length; jj ++)
							{
								// Every new grandchild shares the branch's tag object. AddChart
								// and MouseDown then overwrite its Pool and DestinationStream from
								// the clicked node's position.
								node.Nodes[ii].Nodes.Add(streamList[jj]).Tag = nodeData;
							}
						}
					}
				}
				Cursor = Cursors.Default;
			}

			// This is the reverse of the block above. It matches rows on DistDest among the
			// destination captions and names their sources as model:pool when SourceModel is set.
			if(node.Text == strCoeffToPool)
			{
				if(node.Nodes.Count == 0)
				{
					return;
				}
				if(node.Tag == null)
				{
					return;
				}
				DistributionChartNodeData nodeData = null;
				try
				{
					nodeData = (DistributionChartNodeData)node.Tag;
				}
				catch
				{
					return;
				}

				Cursor = Cursors.WaitCursor;

				PimsSolutionTracking.DistributionInfoDataSrc aRecursiveCoef = new
					PimsSolutionTracking.DistributionInfoDataSrc();
				aRecursiveCoef.DatabaseConnection = generalInfoDataSrc.DatabaseConnection;
				
				if(nodeData.CaseID >= 0)
				{
					aRecursiveCoef.FilterString = "CaseID=" + nodeData.CaseID;
				}
				else
				{
					return;
				}
				if(nodeData.PIMSType == PIMSType.PPIMS || nodeData.PIMSType == PIMSType.XPIMS)
				{
					aRecursiveCoef.FilterString += " And Period='" + EscapeFilterValue(nodeData.Period) + "'";
				}
				if(nodeData.PIMSType == PIMSType.MPIMS || nodeData.PIMSType == PIMSType.XPIMS)
				{
					// In the To direction, a model tag filters on DestModel, which is also how
					// AddDistributionDataChart filters when ToGroup is true.
					aRecursiveCoef.FilterString += " And DestModel='" + EscapeFilterValue(nodeData.Model) + "'";
				}
				string[] childTexts = new string[node.Nodes.Count];
				for(int ii = 0; ii < node.Nodes.Count; ii ++)
				{
					childTexts[ii] = node.Nodes[ii].Text;
				}
				Hashtable[] grandchildTexts = new Hashtable[childTexts.Length];
				Hashtable coefList = null;
				if(aRecursiveCoef.Read(ref coefList))
				{
					foreach(PimsSolutionTracking.DistributionInfo aCoefInfo in coefList.Values)
					{
						int ii = System.Array.BinarySearch(childTexts, aCoefInfo.DistDest);

						if(ii >= 0)
						{
							if(grandchildTexts[ii] == null)
							{
								grandchildTexts[ii] = new Hashtable(200);
							}
							
							string key = "";

							if(aCoefInfo.SourceModel != "")
							{
								key = aCoefInfo.SourceModel + ":";
							}
							key += aCoefInfo.RecursedPool;
							if(!grandchildTexts[ii].ContainsKey(key))
							{
								grandchildTexts[ii].Add(key, key);
							}
						}
					}

					for(int ii = 0; ii < childTexts.Length; ii ++)
					{
						if(grandchildTexts[ii] != null)
						{
							string[] streamList = new string[grandchildTexts[ii].Count];
							grandchildTexts[ii].Keys.CopyTo(streamList, 0);
							System.Array.Sort(streamList);
							node.Nodes[ii].Nodes.Clear();

							for(int jj = 0; jj < streamList.Length; jj ++)
							{
								node.Nodes[ii].Nodes.Add(streamList[jj]).Tag = nodeData;
							}
						}
					}
				}
				Cursor = Cursors.Default;
			}

			// Expects the two children built in Load, By Pools and By Qualities, in either order.
			// It takes the shared tag from the pool node.
			if(node.Text == strQTValue)
			{
				TreeNode poolNode = null;
				TreeNode qualityNode = null;
				if(node.Nodes[0].Text == "By Pools")
				{
					poolNode = node.Nodes[0];
					qualityNode = node.Nodes[1];
				}
				else
				{
					poolNode = node.Nodes[1];
					qualityNode = node.Nodes[0];
				}
				ChartNodeData nodeData = (ChartNodeData)poolNode.Tag;

				Cursor = Cursors.WaitCursor;

				string[] pools = new string[poolNode.Nodes.Count];
				for(int ii = 0; ii < poolNode.Nodes.Count; ii ++)
				{
					pools[ii] = poolNode.Nodes[ii].Text;
				}
				string[] qualities = new string[qualityNode.Nodes.Count];
				for(int ii = 0; ii < qualityNode.Nodes.Count; ii ++)
				{
					qualities[ii] = qualityNode.Nodes[ii].Text;
				}
				PimsSolutionTracking.QualityInfoDataSrc aQualityInfo = new
					PimsSolutionTracking.QualityInfoDataSrc();
				aQualityInfo.DatabaseConnection = generalInfoDataSrc.DatabaseConnection;
				
				if(nodeData.CaseID >= 0)
				{
					aQualityInfo.FilterString = "CaseID=" + nodeData.CaseID;
				}
				else
				{
					return;
				}

				// The empty strings that Load stores for a missing model or period leave those
				// conditions out. This gives the same result as testing PIMSType.
				if(nodeData.Period != "")
				{
					aQualityInfo.FilterString += " And Period='" + EscapeFilterValue(nodeData.Period) + "'";
				}
				if(nodeData.Model != "")
				{
					aQualityInfo.FilterString += " And Model='" + EscapeFilterValue(nodeData.Model) + "'";
				}
				// One query feeds both views. Each row adds its quality under its pool and its
				// pool under its quality, with duplicates merged per node.
				Hashtable[] poolHash = new Hashtable[pools.Length];
				Hashtable[] qualityHash = new Hashtable[qualities.Length];
				Hashtable qualityList = null;

				if(aQualityInfo.Read(ref qualityList))
				{
					foreach(PimsSolutionTracking.QualityInfo aQuality in qualityList.Values)
					{
						int ii = System.Array.BinarySearch(pools, aQuality.RecursedPool);

						if(ii >= 0)
						{
							if(poolHash[ii] == null)
							{
								poolHash[ii] = new Hashtable(200);
							}
							if(!poolHash[ii].ContainsKey(aQuality.RecursedQuality))
							{
								poolHash[ii].Add(aQuality.RecursedQuality, aQuality.RecursedQuality);
							}
						}
						ii = System.Array.BinarySearch(qualities, aQuality.RecursedQuality);

						if(ii >= 0)
						{
							if(qualityHash[ii] == null)
							{
								qualityHash[ii] = new Hashtable(200);
							}
							if(!qualityHash[ii].ContainsKey(aQuality.RecursedPool))
							{
								qualityHash[ii].Add(aQuality.RecursedPool, aQuality.RecursedPool);
							}
						}
					}

					// As with distributions, only pools and qualities that matched rows have their
					// children rebuilt, and the new children share nodeData.
					for(int ii = 0; ii < pools.Length; ii ++)
					{
						if(poolHash[ii] != null)
						{
							string[] qualityNames = new string[poolHash[ii].Count];
							poolHash[ii].Keys.CopyTo(qualityNames, 0);
							System.Array.Sort(qualityNames);
							poolNode.Nodes[ii].Nodes.Clear();

							for(int jj = 0; jj < qualityNames.Length; jj ++)
							{
								poolNode.Nodes[ii].Nodes.Add(qualityNames[jj]).Tag = nodeData;
							}
						}
					}

					for(int ii = 0; ii < qualities.Length; ii ++)
					{
						if(qualityHash[ii] != null)
						{
							string[] poolNames = new string[qualityHash[ii].Count];
							qualityHash[ii].Keys.CopyTo(poolNames, 0);
							System.Array.Sort(poolNames);
							qualityNode.Nodes[ii].Nodes.Clear();

							for(int jj = 0; jj < poolNames.Length; jj ++)
							{
								qualityNode.Nodes[ii].Nodes.Add(poolNames[jj]).Tag = nodeData;
							}
						}
					}
				}
				Cursor = Cursors.Default;
			}

		}

		/// <summary>
		/// Enables Add Chart and New Chart when the selected node can be charted. Tagged
		/// quality-value nodes and tagged distribution nodes that have a parent qualify, and so do
		/// untagged nodes whose parent carries a bar-chart or run-data tag. Anything else disables
		/// both.
		/// </summary>
		private void treeViewChartSelect_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			focusNode = e.Node;

			bool beDraggable = false;
			// A cast failure is caught and leaves beDraggable false, so an unexpected tag type
			// only disables the menu items.
			if(focusNode.Tag != null)
			{
				try
				{
					ChartNodeData aNodeData = (ChartNodeData)focusNode.Tag;
					if(aNodeData.GetType() == typeof(QTValueChartNodeData))
					{
						beDraggable = true;
					}
					else if(aNodeData.GetType() == typeof(DistributionChartNodeData))
					{
						if(focusNode.Parent != null)
						{
							beDraggable = true;
						}
					}
				}
				catch
				{
				}
			}
			else
			{
				// An untagged node counts only through its parent's tag. That covers the bar-chart
				// group nodes and the four Run Data children.
				if(focusNode.Parent != null)
				{
					TreeNode parentNode = focusNode.Parent;
					if(parentNode.Tag != null)
					{
						try
						{
							ChartNodeData aNodeData = (ChartNodeData)parentNode.Tag;
							if(aNodeData.GetType() == typeof(QTBarChartNodeData))
							{
								beDraggable = true;
							}
							else if(aNodeData.GetType() == typeof(RunChartNodeData))
							{
								beDraggable = true;
							}
						}
						catch
						{
						}
					}
				}

			}

			if(beDraggable)
			{
				mnuChartAddChart.Enabled = true;
				mnuChartNewChart.Enabled = true;
			}
			else
			{
				mnuChartAddChart.Enabled = false;
				mnuChartNewChart.Enabled = false;
			}

		}

		/// <summary>
		/// Plots one run-data field for a case against recursion pass. Rows with MipState up to 1
		/// form the pre-MIP line and the rest form the post-MIP line. When the chart already holds
		/// series, the user chooses the primary or the secondary y axis.
		/// </summary>
		private void AddRunDataChart(RunChartNodeData nodeData, bool replace)
		{
			sChartDisplay.Visible = true;
			if(listView != null)
			{
				listView.Visible = false;
			}

			// When not replacing, a series already listed is ignored. A series of a different tag
			// type can only be shown after the user agrees to clear the chart.
			if(!replace)
			{
				if(chartNodeList.ContainsKey(nodeData))
				{
					return;
				}
				else
				{
					if(!TestAddable(nodeData))
					{
						if(MessageBox.Show("It will replace the current chart", "Sure!",
							MessageBoxButtons.YesNo) == DialogResult.No)
						{
							return;
						}
						CleanChart = true;
					}
				}
			}
			else
			{
				// Replacing always starts from an empty chart, palette and chartNodeList.
				CleanChart = true;
			}
			System.Array caseInfoList = null;
			int caseId = nodeData.CaseID;
			// This reuses the shared case data source, so its filter string stays set to this case
			// after the call.
			caseInfoDataSrc.FilterString = "CaseID = " + caseId;
			if(caseInfoDataSrc.Read(ref caseInfoList, true))
			{
				SimpleCharting.Axis axis;
				int lineSize = 4;
				// More than 50 rows halve the marker size from 4 to 2. Non-circle markers are
				// always drawn one unit larger.
				if(caseInfoList.Length > 50)
				{
					lineSize = 2;
				}

				// On an empty chart a two-axis coordinate system is created and the x axis is set
				// up as recursion number. CleanChart is then set to false, so later additions go
				// onto this system.
				if(CleanChart)
				{
					CleanChart = true;
					sChartDisplay.CreateCoordinateSystem(CoordinateSystemType.Cartesian, 2);

					sChartDisplay.Title = "Run Data Charts";
					axis = sChartDisplay.GetAxis(0, false);
					axis.Title = "Recursion Number";
					axis.LabelTextFormat = "0";
					CleanChart = false;
				}

				LineChart premipLineChart = null;
				LineChart postmipLineChart = null;
				int postMipCount = 0;

				// Counts the post-MIP rows so that each line chart is created with exactly the
				// number of points it receives below.
				foreach(PimsSolutionTracking.CaseInfo aCaseInfo in caseInfoList)
				{
					if(aCaseInfo.MipState == 2)
					{
						postMipCount ++;
					}
				}

				// The palette slot comes from how many charts the display holds, not from
				// colorIndex. For example, with 7 charts the color is slot 7 % 6 = 1 and the
				// marker is slot 7 % 4 = 3.
				int chartCount = sChartDisplay.GetCharts().Count;
				int chartColorIndex = chartCount % 6;
				int chartMarkerIndex = chartCount % 4;

				// Only a chart that already has series asks about the y axis. Yes puts the new
				// lines on secondary axis 1, No puts them on the primary axis, and Cancel adds
				// nothing.
				if(chartCount > 0)
				{
					DialogResult axisResult = MessageBox.Show("Use Seconday Y Axis?", "Select Y Axis",
						MessageBoxButtons.YesNoCancel);
					if(axisResult == DialogResult.Yes)
					{
						// The secondary axis is created on first use and titled after this field.
						// Later fields are appended as "A or B" unless the title already contains
						// them.
						axis = sChartDisplay.GetAxis(1, true);
						if(axis == null)
						{
							axis = sChartDisplay.CreateSecondaryAxis(1);
							axis.Title = nodeData.ChartTitle;
						}
						else if(axis.Title.IndexOf(nodeData.ChartTitle) < 0)
						{
							axis.Title = axis.Title + " or " + nodeData.ChartTitle;
						}
						axis.LabelNumber = 4;
						premipLineChart = (LineChart)sChartDisplay.CreateChart(ChartType.LineChart,
							caseInfoList.Length - postMipCount);
						premipLineChart.SetUseSecondaryAxis(1);
						if(postMipCount > 0)
						{
							postmipLineChart = (LineChart)sChartDisplay.CreateChart(ChartType.LineChart, postMipCount);
							postmipLineChart.SetUseSecondaryAxis(1);
						}
					}
					else if(axisResult == DialogResult.No)
					{
						axis = sChartDisplay.GetAxis(1, false);
						axis.LabelNumber = 4;
						if(axis.Title == null)
						{
							axis.Title = nodeData.ChartTitle;
						}
						else if(axis.Title.IndexOf(nodeData.ChartTitle) < 0)
						{
							axis.Title = axis.Title + " or " + nodeData.ChartTitle;
						}
						premipLineChart = (LineChart)sChartDisplay.CreateChart(ChartType.LineChart,
							caseInfoList.Length - postMipCount);
						if(postMipCount > 0)
						{
							postmipLineChart = (LineChart)sChartDisplay.CreateChart(ChartType.LineChart, postMipCount);
						}
					}
					else
					{
						// Cancel returns before any series is created or recorded.
						return;
					}

					premipLineChart.DataMarkerStyle = markerStyles[chartMarkerIndex];
					premipLineChart.LinePen = new Pen(chartColors[chartColorIndex], 1);
					if(premipLineChart.DataMarkerStyle == MarkerStyleType.CircleMarker)
					{
						premipLineChart.DataMarkerSize = lineSize;
					}
					else
					{
						premipLineChart.DataMarkerSize = lineSize+1;
					}
					if(postMipCount > 0)
					{
						postmipLineChart.DataMarkerStyle = postMipMarkerStyles[chartMarkerIndex];
						if(postmipLineChart.DataMarkerStyle == MarkerStyleType.CircleMarker)
						{
							postmipLineChart.DataMarkerSize = lineSize;
						}
						else
						{
							postmipLineChart.DataMarkerSize = lineSize+1;
						}
						postmipLineChart.LinePen = new Pen(postMipChartColors[chartColorIndex]);
					}
				}
				else
				{
					// The first series on a chart always uses the primary y axis, and that axis is
					// titled with the field name.
					premipLineChart = (LineChart)sChartDisplay.CreateChart(ChartType.LineChart,
						caseInfoList.Length - postMipCount);
					premipLineChart.DataMarkerStyle = markerStyles[chartMarkerIndex];
					premipLineChart.LinePen = new Pen(chartColors[chartColorIndex], 1);
					if(premipLineChart.DataMarkerStyle == MarkerStyleType.CircleMarker)
					{
						premipLineChart.DataMarkerSize = lineSize;
					}
					else
					{
						premipLineChart.DataMarkerSize = lineSize+1;
					}
					if(postMipCount > 0)
					{
						postmipLineChart = (LineChart)sChartDisplay.CreateChart(ChartType.LineChart, postMipCount);
						postmipLineChart.DataMarkerStyle = postMipMarkerStyles[chartMarkerIndex];
						if(postmipLineChart.DataMarkerStyle == MarkerStyleType.CircleMarker)
						{
							postmipLineChart.DataMarkerSize = lineSize;
						}
						else
						{
							postmipLineChart.DataMarkerSize = lineSize+1;
						}
						postmipLineChart.LinePen = new Pen(postMipChartColors[chartColorIndex]);
					}
					axis = sChartDisplay.GetAxis(1, false);
					axis.Title = nodeData.ChartTitle;
					axis.LabelNumber = 4;
				}

				// The legend is "Case N" plus the field; for example, Case 3 LP Iterations. When
				// post-MIP rows exist, (PreMip) and (PostMip) are appended.
				if(postMipCount == 0)
				{
					premipLineChart.LegendText = "Case " + caseId + " " + nodeData.ChartTitle;
				}
				else
				{
					premipLineChart.LegendText = "Case " + caseId + " " + nodeData.ChartTitle + "(PreMip)";
					postmipLineChart.LegendText = "Case " + caseId + " " + nodeData.ChartTitle + "(PostMip)";
				}

				int premipIndex = 0;
				int postmipIndex = 0;
				// lastLineNum starts one above the x axis's current label count. Any recursion
				// pass beyond that raises it, and it decides the axis range below.
				axis = sChartDisplay.GetAxis(0, false);
				int lastLineNum = axis.LabelNumber + 1;

				foreach(PimsSolutionTracking.CaseInfo aCaseInfo in caseInfoList)
				{
					if(aCaseInfo.RecursionPass > lastLineNum)
					{
						lastLineNum = aCaseInfo.RecursionPass;
					}
					// Each row becomes one point. Series 0 holds the x value, the recursion pass,
					// and series 1 holds the y value chosen by ChartTitle.
					if(aCaseInfo.MipState <= 1)
					{
						premipLineChart.SetData(0, premipIndex, aCaseInfo.RecursionPass);
						if(nodeData.ChartTitle == strLPIters)
						{
							premipLineChart.SetData(1, premipIndex, aCaseInfo.LPIterations);
						}
						else if(nodeData.ChartTitle == strOOTProp)
						{
							premipLineChart.SetData(1, premipIndex, aCaseInfo.PropOutofTolerance);
						}
						else if(nodeData.ChartTitle == strOOTDistr)
						{
							premipLineChart.SetData(1, premipIndex, aCaseInfo.DistrOutofTolerance);
						}
						else
						{
							premipLineChart.SetData(1, premipIndex, aCaseInfo.ObjectiveFunction);
						}
						premipIndex ++;
					}
					else
					{
						postmipLineChart.SetData(0, postmipIndex, aCaseInfo.RecursionPass);
						if(nodeData.ChartTitle == strLPIters)
						{
							postmipLineChart.SetData(1, postmipIndex, aCaseInfo.LPIterations);
						}
						else if(nodeData.ChartTitle == strOOTProp)
						{
							postmipLineChart.SetData(1, postmipIndex, aCaseInfo.PropOutofTolerance);
						}
						else if(nodeData.ChartTitle == strOOTDistr)
						{
							postmipLineChart.SetData(1, postmipIndex, aCaseInfo.DistrOutofTolerance);
						}
						else
						{
							postmipLineChart.SetData(1, postmipIndex, aCaseInfo.ObjectiveFunction);
						}
						postmipIndex ++;
					}
				}

				// A range of at least 2 keeps the axis from starting and ending at 1.
				if(lastLineNum <= 1)
				{
					lastLineNum = 2;
				}

				// The x axis is rescaled only when replacing or when the data runs past its end,
				// so adding a shorter series never shrinks it.
				if(replace || axis.EndValue < lastLineNum)
				{
					// Under 21 passes the axis runs from 1 to N with N-1 marks and labels; for
					// example, 12 passes give 11 intervals.
					if(lastLineNum < 21)
					{
						axis.StartValue = 1;
						axis.EndValue = lastLineNum;
						axis.MarkNumber = lastLineNum-1;
						axis.LabelNumber = lastLineNum-1;
					}
					else if(lastLineNum >= 21 && lastLineNum < 51)
					{
						// From 21 to 50 passes the axis ends at (N/5+1)*5; for example, 37 gives
						// factor 7, an end of 40, 40 marks and 8 labels.
						axis.StartValue = 0;
						int axisFactor = lastLineNum/5;
						axis.EndValue = (axisFactor+1)*5;
						axis.MarkNumber = (axisFactor+1)*5;
						axis.LabelNumber = axisFactor+1;
					}
					else if(lastLineNum >= 51)
					{
						// From 51 passes up the axis ends at (N/10+1)*10; for example, 83 gives
						// factor 8, an end of 90, 18 marks and 9 labels.
						axis.StartValue = 0;
						int axisFactor = lastLineNum/10;
						axis.EndValue = (axisFactor+1)*10;
						axis.MarkNumber = (axisFactor+1)*2;
						axis.LabelNumber = axisFactor+1;
					}
				}
				// The legend option is set before and after AutoSetup. The lines are marked ready
				// to paint only once AutoSetup has laid out the chart.
				sChartDisplay.LegendOption = legendOption;
				sChartDisplay.AutoSetup();
				premipLineChart.ReadyToPaint = true;
				if(postMipCount > 0)
				{
					postmipLineChart.ReadyToPaint = true;
				}
				sChartDisplay.LegendOption = legendOption;
				// This is reached only when the series was not already listed or the list was just
				// cleared, so Hashtable.Add does not meet a duplicate key here.
				chartNodeList.Add(nodeData, nodeData);
			}
		}

		/// <summary>
		/// Plots one quality of one pool against recursion pass. The pool and quality come from the
		/// tag object, and the method adds one line, or a pre-MIP and post-MIP pair, in the next
		/// palette slot.
		/// </summary>
		private void AddQualityValueChart(QTValueChartNodeData nodeData, bool replace)
		{
			sChartDisplay.Visible = true;
			if(listView != null)
			{
				listView.Visible = false;
			}

			// This guard is the same as in AddRunDataChart: a repeat is ignored, and a different
			// chart kind asks before clearing.
			if(!replace)
			{
				if(chartNodeList.ContainsKey(nodeData))
				{
					return;
				}
				else
				{
					if(!TestAddable(nodeData))
					{
						if(MessageBox.Show("It will replace the current chart", "Sure!",
							MessageBoxButtons.YesNo) == DialogResult.No)
						{
							return;
						}
						CleanChart = true;
					}
				}
			}
			else
			{
				CleanChart = true;
			}
			PimsSolutionTracking.QualityInfoDataSrc aQualityInfo = new
				PimsSolutionTracking.QualityInfoDataSrc();
			aQualityInfo.DatabaseConnection = generalInfoDataSrc.DatabaseConnection;
			// The tag type decides which of model and period narrow the case. For XPIMS with case
			// 4, model M1 and period P2, the filter is CaseID=4 And Model='M1' And Period='P2'.
			if(nodeData.PIMSType == PIMSType.PIMS)
			{
				aQualityInfo.FilterString = "CaseID = " + nodeData.CaseID;
			}
			else if(nodeData.PIMSType == PIMSType.PPIMS)
			{
				aQualityInfo.FilterString = "CaseID = " + nodeData.CaseID + " And Period = '"
					+EscapeFilterValue(nodeData.Period)+"'";
			}
			else if(nodeData.PIMSType == PIMSType.MPIMS)
			{
				aQualityInfo.FilterString = "CaseID = " + nodeData.CaseID + " And Model = '"
					+EscapeFilterValue(nodeData.Model)+"'";
			}
			else if(nodeData.PIMSType == PIMSType.XPIMS)
			{
				aQualityInfo.FilterString = "CaseID=" + nodeData.CaseID + " And Model='"
					+EscapeFilterValue(nodeData.Model)+"' And Period='"+EscapeFilterValue(nodeData.Period)+"'";
			}
			System.Array qualityList = null;
			System.Array premipQualityList = null;
			System.Array postmipQualityList = null;
			ArrayList preMipList = null;
			ArrayList postMipList = null;
			SimpleCharting.Axis axis = null;

			// The axes are set up only on an empty or replaced chart. Otherwise the new line joins
			// the existing quality-value axes.
			if(replace || CleanChart)
			{
				CleanChart = true;
				sChartDisplay.CreateCoordinateSystem(CoordinateSystemType.Cartesian, 2);

				sChartDisplay.Title = "Qualities History";

				axis = sChartDisplay.GetAxis(1, false);
				axis.Title = "Quality Value";
				axis.LabelNumber = 4;
				axis = sChartDisplay.GetAxis(0, false);
				axis.Title = "Recursion Number";
				axis.LabelTextFormat = "0";

				CleanChart = false;

			}

			// The highest recursion pass plotted. It stays 0 if nothing is read, and it is raised
			// to 1 below so the axis keeps a nonzero range.
			int lastLineNum = 0;
			string origFilter = aQualityInfo.FilterString;
			int preMipState = 0;

			string streamName = nodeData.PoolName;
			string qtName = nodeData.QualityName;
			// Narrows the query to the chosen pool and quality. The two single quotes are doubled
			// by EscapeFilterValue.
			aQualityInfo.FilterString = origFilter + " And RecursedPool='"+EscapeFilterValue(streamName)+
				"' And RecursedQuality='"+EscapeFilterValue(qtName)+"'";
			if(aQualityInfo.Read(ref qualityList, true))
			{
				if(qualityList.Length > 0)
				{
					// Keeps only rows whose names equal the requested quality and pool exactly,
					// which is a second check after the database filter.
					qualityList = Util.FindAll(qualityList, delegate(PimsSolutionTracking.QualityInfo d)
						{
							return d.RecursedQuality == qtName && d.RecursedPool == streamName;
						});

					// The first row's MipState decides the split. At 0, all rows form one series.
					// Otherwise rows with state 1 become pre-MIP and every other row becomes
					// post-MIP.
					if(((PimsSolutionTracking.QualityInfo)qualityList.GetValue(0)).MipState != 0)
					{
						preMipState = 1;
					}
					else
					{
						preMipState = 0;
					}

					if(preMipState == 1)
					{
						preMipList = new ArrayList(200);
						postMipList = new ArrayList(200);
						foreach(PimsSolutionTracking.QualityInfo qInfo in qualityList)
						{
							if(qInfo.MipState == 1)
							{
								preMipList.Add(qInfo);
							}
							else
							{
								postMipList.Add(qInfo);
							}
						}
						premipQualityList = new PimsSolutionTracking.QualityInfo[preMipList.Count];
						preMipList.CopyTo(premipQualityList);
						postmipQualityList = new PimsSolutionTracking.QualityInfo[postMipList.Count];
						postMipList.CopyTo(postmipQualityList);
					}

					// The list that gets plotted is whatever
					// generalInfoDataSrc.CloneCaseQualityData returns for this case and state. It
					// is not the raw rows.
					if(preMipState == 0)
					{
						premipQualityList = generalInfoDataSrc.CloneCaseQualityData(nodeData.CaseID,
							preMipState, qualityList);
					}
					else
					{
						premipQualityList = generalInfoDataSrc.CloneCaseQualityData(nodeData.CaseID,
							preMipState, premipQualityList);
					}
					int postMipListLen = 0;
					if(preMipState > 0)
					{
						postmipQualityList = generalInfoDataSrc.CloneCaseQualityData(nodeData.CaseID,
							2, postmipQualityList);
						// A null post-MIP result drops back to a single series, because
						// postMipListLen stays 0.
						if(postmipQualityList == null)
						{
							preMipState = 0;
						}
						else
						{
							postMipListLen = postmipQualityList.Length;
						}
					}
					
					// More than 50 points in total give the smaller marker size.
					int lineSize = 4;
					if(premipQualityList.Length + postMipListLen > 50)
					{
						lineSize = 2;
					}

					LineChart premipLineChart = (LineChart)sChartDisplay.CreateChart(ChartType.LineChart,
						premipQualityList.Length);
					// The quality and pool names are joined without a separator; for example,
					// quality Q and pool P give the legend QP.
					premipLineChart.LegendText = nodeData.QualityName + nodeData.PoolName;
					premipLineChart.DataMarkerSize = lineSize+1;
					premipLineChart.DataMarkerStyle = markerStyles[markerIndex];
					if(premipLineChart.DataMarkerStyle == MarkerStyleType.CircleMarker)
					{
						premipLineChart.DataMarkerSize = lineSize;
					}
					premipLineChart.LinePen = new Pen(chartColors[colorIndex], 1);

					LineChart postmipLineChart = null;
					// A post-MIP line uses the same slot's post-MIP color and marker. The slot
					// therefore pairs the two lines visually.
					if(postMipListLen > 0)
					{
						postmipLineChart = (LineChart)sChartDisplay.CreateChart(ChartType.LineChart, postMipListLen);
						postmipLineChart.LegendText = "Postmip " + nodeData.QualityName + nodeData.PoolName;
						postmipLineChart.DataMarkerSize = lineSize+1;
						postmipLineChart.DataMarkerStyle = postMipMarkerStyles[markerIndex];
						if(postmipLineChart.DataMarkerStyle == MarkerStyleType.CircleMarker)
						{
							postmipLineChart.DataMarkerSize = lineSize;
						}
						postmipLineChart.LinePen = new Pen(postMipChartColors[colorIndex]);
					}


					// Advances the palette once per call. The seventh quality or distribution
					// series reuses the first color, and the fifth reuses the first marker.
					colorIndex ++;
					markerIndex ++;
					if(colorIndex == 6)
					{
						colorIndex = 0;
					}
					if(markerIndex == 4)
					{
						markerIndex = 0;
					}

						// Points are stored in list order, with x taken from RecursionPass.
						// lastLineNum tracks the largest pass in either list.
						for(int ii = 0; ii < premipQualityList.Length; ii ++)
						{
							int pass = ((PimsSolutionTracking.QualityInfo)premipQualityList.GetValue(ii)).RecursionPass;
							premipLineChart.SetData(0, ii, pass);
							premipLineChart.SetData(1, ii, ((PimsSolutionTracking.QualityInfo)premipQualityList.GetValue(ii)).RecursedValue);
							if(lastLineNum < pass)
							{
								lastLineNum = pass;
							}
						}
						if(postMipListLen > 0)
						{
							for(int ii = 0; ii < postmipQualityList.Length; ii ++)
							{
								int pass = ((PimsSolutionTracking.QualityInfo)postmipQualityList.GetValue(ii)).RecursionPass;
								postmipLineChart.SetData(0, ii, pass);
								postmipLineChart.SetData(1, ii, ((PimsSolutionTracking.QualityInfo)postmipQualityList.GetValue(ii)).RecursedValue);
								if(lastLineNum < pass)
								{
									lastLineNum = pass;
								}
							}
						}
				}
			}

            // The x axis is reached even when nothing was read. In that case lastLineNum is 1 and
            // a replace still rescales the axis.
            axis = sChartDisplay.GetAxis(0, false);
            if(lastLineNum == 0)
			{
				lastLineNum = 1;
			}
			// Unlike run data, this axis starts at 0.
			if(replace || axis.EndValue < lastLineNum)
			{
				axis.StartValue = 0;
				// Under 21 the range is 0 to N with N marks and N labels; for example, 9 passes
				// show 0 to 9. Larger counts round up to steps of 5 or 10, as in AddRunDataChart.
				if(lastLineNum < 21)
				{
					axis.EndValue = lastLineNum;
					axis.MarkNumber = lastLineNum;
					axis.LabelNumber = lastLineNum;
				}
				else if(lastLineNum >= 21 && lastLineNum < 51)
				{
					int axisFactor = lastLineNum/5;
					axis.EndValue = (axisFactor+1)*5;
					axis.MarkNumber = (axisFactor+1)*5;
					axis.LabelNumber = axisFactor+1;
				}
				else if(lastLineNum >= 51)
				{
					int axisFactor = lastLineNum/10;
					axis.EndValue = (axisFactor+1)*10;
					axis.MarkNumber = (axisFactor+1)*2;
					axis.LabelNumber = axisFactor+1;
				}
			}
			sChartDisplay.LegendOption = legendOption;
			sChartDisplay.AutoSetup();

			// Every line on the display is marked ready again, including those added earlier.
			foreach(LineChart lineChart in sChartDisplay.GetCharts())
			{
				lineChart.ReadyToPaint = true;
			}
			// The same tag instance is recorded. It is the instance whose names AddChart or
			// MouseDown just wrote.
			chartNodeList.Add(nodeData, nodeData);
		}

		/// <summary>
		/// Ranks the quality-and-pool pairs of one case by how often they were recursed or by their
		/// total relative change. It then draws one group of them as bars, the relative change,
		/// plus a line, the occurrence count on the secondary axis. The chart is always cleared
		/// first, so bar charts never combine with other series.
		/// </summary>
		private void AddQualityBarChart(QTBarChartNodeData nodeData)
		{
			sChartDisplay.Visible = true;
			if(listView != null)
			{
				listView.Visible = false;
			}

			PimsSolutionTracking.QualityInfoDataSrc aQualityInfo = new
				PimsSolutionTracking.QualityInfoDataSrc();
			aQualityInfo.DatabaseConnection = generalInfoDataSrc.DatabaseConnection;
			string theModel = nodeData.Model;
			string thePeriod = nodeData.Period;
			int theCaseId = nodeData.CaseID;
			// The filter follows the tag's PIMSType just as in AddQualityValueChart. Here it reads
			// every pool and quality instead of one pair.
			if(nodeData.PIMSType == PIMSType.PIMS)
			{
				aQualityInfo.FilterString = "CaseID = " + theCaseId;
			}
			else if(nodeData.PIMSType == PIMSType.PPIMS)
			{
				aQualityInfo.FilterString = "CaseID = " + theCaseId + " And Period = '"
					+EscapeFilterValue(thePeriod)+"'";
			}
			else if(nodeData.PIMSType == PIMSType.MPIMS)
			{
				aQualityInfo.FilterString = "CaseID = " + theCaseId + " And Model = '"
					+EscapeFilterValue(theModel)+"'";
			}
			else if(nodeData.PIMSType == PIMSType.XPIMS)
			{
				aQualityInfo.FilterString = "CaseID=" + theCaseId + " And Model='"
					+EscapeFilterValue(theModel)+"' And Period='"+EscapeFilterValue(thePeriod)+"'";
			}

			System.Array qualityList = null;
			
			// A failed read returns before anything is cleared, so the current chart stays.
			if(!aQualityInfo.Read(ref qualityList, true))
			{
				return;

			}

			String key = null;
			// All four tables are keyed by quality name plus pool name, with no separator. Every
			// key is added to all four together, so their counts are always equal.
			System.Collections.Hashtable occuranceTable = new Hashtable(1000);
			System.Collections.Hashtable changeTable = new Hashtable(1000);
			System.Collections.Hashtable premipValueTable = new Hashtable(1000);
			System.Collections.Hashtable postmipValueTable = new Hashtable(1000);
			
			// The first pass takes pre-MIP rows, with MipState up to 1, and the second takes
			// post-MIP rows, with state 2. A key's last value is therefore taken from post-MIP
			// rows whenever any exist.
			for(int mipPass = 1; mipPass <= 2; mipPass ++)
			{
				foreach(PimsSolutionTracking.QualityInfo aQualityData in qualityList)
				{
					if(aQualityData.MipState <= 1 
						&& mipPass == 1 )
					{
							key = aQualityData.RecursedQuality + aQualityData.RecursedPool;

						if(!occuranceTable.Contains(key))
						{
							occuranceTable.Add(key, 1);
						}
						else
						{
							occuranceTable[key] = 1 + (int)occuranceTable[key];
						}

						if(!changeTable.Contains(key))
						{
							changeTable.Add(key, (double)0);
							// The first row of a key stores its PreRecursedValue as the starting
							// point, along with its RecursedValue.
							premipValueTable.Add(key, aQualityData.PreRecursedValue);
							postmipValueTable.Add(key, aQualityData.RecursedValue);
						}
						else
						{
							// Later rows of the key only overwrite the latest RecursedValue. The
							// starting value stays.
							postmipValueTable[key] = aQualityData.RecursedValue;
						}
					}
					else if(aQualityData.MipState == 2 
						&& mipPass == 2 )
					{
						key = aQualityData.RecursedQuality + aQualityData.RecursedPool;
						if(!occuranceTable.Contains(key))
						{
							occuranceTable.Add(key, 1);
						}
						else
						{
							occuranceTable[key] = 1 + (int)occuranceTable[key];
						}

						if(!changeTable.Contains(key))
						{
							changeTable.Add(key, (double)0);
							premipValueTable.Add(key, aQualityData.PreRecursedValue);
							postmipValueTable.Add(key, aQualityData.RecursedValue);
						}
						else
						{
							postmipValueTable[key] = aQualityData.RecursedValue;
						}
					}
				}
			}

			// The change is |last - start| / last, and it is 0 when the last value is 0. For
			// example, a start of 2.0 and a last value of 2.5 give 0.2.
			foreach(string qKey in postmipValueTable.Keys)
			{
				if((double)postmipValueTable[qKey]!=0)
				{
					changeTable[qKey] = Math.Abs(((double)postmipValueTable[qKey]
						-(double)premipValueTable[qKey])/(double)postmipValueTable[qKey]);
				}
				else
				{
					changeTable[qKey] = (double)0;
				}
			}

			// The arrays are sized from the table counts, which are equal, so the key and value
			// arrays line up after the parallel sort.
			string[] keys= new string[occuranceTable.Count];
			int[] numbers = new int[occuranceTable.Count];
			double[] doubleNumbers = new double[changeTable.Count];

			// Sorts ascending by the chosen measure and reorders the keys to match, so the largest
			// entries sit at the end of keys.
			if(nodeData.SortedByOccurance)
			{
				occuranceTable.Values.CopyTo(numbers, 0);
				occuranceTable.Keys.CopyTo(keys, 0);
				System.Array.Sort(numbers, keys);
			}
			else
			{
				changeTable.Values.CopyTo(doubleNumbers, 0);
				changeTable.Keys.CopyTo(keys, 0);
				System.Array.Sort(doubleNumbers, keys);
			}

			// By default a group shows numberOfScroll entries. The From/To dialog or a short key
			// list can change that.
			int scrollNum = numberOfScroll;
			int fromValue = 0;
			int toValue = 0;
			// GroupFlag -1 asks for a range counted from the largest entry. For example, From 5 To
			// 12 shows 8 entries.
			if(nodeData.GroupFlag < 0)
			{
				FrmFromTo fromToForm = new FrmFromTo(keys.Length);

				fromToForm.ShowDialog(this);
				
				if(fromToForm.DialogResult == DialogResult.Cancel)
				{
					return;
				}
				fromValue = fromToForm.FromValue;
				toValue = fromToForm.ToValue;

				scrollNum = toValue-fromValue+1;
			}
			else
			{
				// Groups 0, 1 and 2 start numberOfScroll*GroupFlag entries below the top and are
				// cut at the end of the list. For example, 40 keys with 15 per group give group 2
				// only 40-30 = 10 entries.
				if(scrollNum+numberOfScroll*nodeData.GroupFlag > keys.Length)
				{
					scrollNum = keys.Length-numberOfScroll*nodeData.GroupFlag;
				}
			}
			// The title names the group, such as "2nd 15" or "From 5 To 12", followed by the sort
			// key.
			string descStr = "Top " +numberOfScroll;
			if(nodeData.GroupFlag == 1)
			{
				descStr = "2nd "+ numberOfScroll;
			}
			else if(nodeData.GroupFlag == 2)
			{
				descStr = "3rd "+ numberOfScroll;
			}
			else if(nodeData.GroupFlag < 0)
			{
				descStr = "From " + fromValue + " To " + toValue;
			}

			// The chart is cleared on every path from here, including the empty case below.
			CleanChart = true;

			// A group that starts past the end of the list, such as group 2 with only 25 keys,
			// leaves a cleared chart.
			if(scrollNum <= 0)
			{
				sChartDisplay.Repaint();
				return;
			}
			// The primary y axis holds the relative change bars. Secondary axis 1 is created for
			// the occurrence line.
			sChartDisplay.CreateCoordinateSystem(CoordinateSystemType.Cartesian, 2);

			if(nodeData.SortedByOccurance)
			{
				sChartDisplay.Title = descStr+" Sorted By Occur";
			}
			else
			{
				sChartDisplay.Title = descStr+" Sorted By Change";
			}

			SimpleCharting.Axis axis1 = sChartDisplay.GetAxis(1,false);
			axis1.Title = "Total Relative Change";
			axis1.LabelNumber = 4;
			axis1.MarkNumber = 8;

            axis1 = sChartDisplay.CreateSecondaryAxis(1);
            axis1.LabelTextFormat = "0";
            axis1.Title = "Occurence";
			CleanChart = false;

			// Both charts get one point per entry, and the entries share their x positions.
			BlockChart barChart = (BlockChart)sChartDisplay.CreateChart(ChartType.BarChart, scrollNum);
			LineChart lineChart = (LineChart)sChartDisplay.CreateChart(ChartType.LineChart, scrollNum);
			lineChart.SetUseSecondaryAxis(1);
			lineChart.LegendText = "Occurrence";
			barChart.LegendText = "Total Relative Change";
			lineChart.DataMarkerSize = 5;
			lineChart.DataMarkerStyle = MarkerStyleType.RightTriangleMarker;
			barChart.BlockBrush = new System.Drawing.SolidBrush(chartColors[0]);
			lineChart.LinePen = new Pen(chartColors[1], 1);

			int ii = 0;

			if(nodeData.GroupFlag >= 0)
			{
				for(ii = 0; ii < scrollNum; ii ++)
				{
					// Counts down from the largest entry of the group. With 40 keys, 15 per group
					// and group 1, ii = 0 reads keys[24] and ii = 14 reads keys[10].
					string key1 = keys[keys.Length-ii-1-numberOfScroll*nodeData.GroupFlag];
					// An x of ii + 0.5 centers each entry in its unit slot on an axis that runs
					// from 0 to scrollNum.
					lineChart.SetData(0, ii, ii+0.5);
					barChart.SetData(0, ii, ii+0.5);
					if(nodeData.SortedByOccurance)
					{
						// The sorted measure is read from its sorted array by position, and the
						// other measure is looked up by key. Occurrence is stored as a boxed int,
						// hence the cast through int.
						lineChart.SetData(1, ii, numbers[keys.Length-ii-1-numberOfScroll*nodeData.GroupFlag]);
						barChart.SetData(1, ii, (double)changeTable[key1]);
					}
					else
					{
						lineChart.SetData(1, ii, (double)(int)occuranceTable[key1]);
						barChart.SetData(1, ii, doubleNumbers[keys.Length-ii-1-numberOfScroll*nodeData.GroupFlag]);
					}
				}
			}
			else
			{
				for(int jj = fromValue; jj <= toValue; jj ++)
				{
					// Position jj counts from 1 at the largest entry, so jj = 1 reads
					// keys[keys.Length - 1]. The point index is shifted to start at 0.
					string key1 = keys[keys.Length-jj];
					lineChart.SetData(0, jj-fromValue, jj+0.5-fromValue);
					barChart.SetData(0, jj-fromValue, jj+0.5-fromValue);
					if(nodeData.SortedByOccurance)
					{
						lineChart.SetData(1, jj-fromValue, numbers[keys.Length-jj]);
						barChart.SetData(1, jj-fromValue, (double)changeTable[key1]);
					}
					else
					{
						lineChart.SetData(1, jj-fromValue, (double)(int)occuranceTable[key1]);
						barChart.SetData(1, jj-fromValue, doubleNumbers[keys.Length-jj]);
					}
				}

			}
			sChartDisplay.LegendOption = legendOption;
			sChartDisplay.AutoSetup();
			// The x axis is labeled with the key text, one label per slot at offset 0.5 so it sits
			// under its bar. The label after the last slot is set empty.
			axis1 = sChartDisplay.GetAxis(0, false);
			axis1.Title = "Qual|Strm";
			axis1.MarkNumber = scrollNum;
			axis1.LabelNumber = scrollNum;
			axis1.StartValue = 0;
			axis1.EndValue = scrollNum;
			axis1.HasGrid = false;

			((LineAxis)axis1).LabelTextOrientation = LabelTextOrientationType.VerticalAtTop;
			((LineAxis)axis1).LabelOffset = 0.5F;
			((LineAxis)axis1).LabelFont = new Font(System.Drawing.FontFamily.GenericSansSerif, 8);


			// The labels are written in the same order as the data above, so label ii names bar
			// ii.
			if(nodeData.GroupFlag >= 0)
			{
				for(ii = 0; ii < scrollNum; ii ++)
				{
					string key1 = keys[keys.Length-ii-1-numberOfScroll*nodeData.GroupFlag];
					axis1.SetLabelText(ii, key1);
				}
			}
			else
			{
				for(int jj = fromValue; jj <= toValue; jj ++)
				{
					string key1 = keys[keys.Length-jj];
					axis1.SetLabelText(jj-fromValue, key1);
				}

			}
			axis1.SetLabelText(scrollNum, "");

			axis1 = sChartDisplay.GetAxis(1, false);
			// A single bar, or bars all of one height, give a zero-height range; it then starts
			// at 0, since changes are never negative, so the bars show.
			if(axis1.StartValue == axis1.EndValue)
			{
				axis1.StartValue = 0;
			}
			// Pads the primary range by a tenth of it at each end, so 0..10 becomes -1..11.
			double padding = (axis1.EndValue-axis1.StartValue)/10;
			axis1.StartValue = axis1.StartValue - padding;
			axis1.EndValue = axis1.EndValue + padding;

            // The secondary axis holds the occurrence counts. It always starts at 0 and is rounded
            // up from AutoSetup's end.
            axis1 = sChartDisplay.GetAxis(1, true);

			int endValue = (int)axis1.EndValue;

			axis1.StartValue = 0;

			// Under 20 the axis ends one above the count with a label for every unit; for example,
			// 7 gives 0 to 8, 8 labels and 16 marks. 33 gives factor 6 and an end of 35, and 72
			// gives an end of 80.
			if(endValue< 20)
			{
				axis1.LabelNumber = endValue+1;
				axis1.MarkNumber = (endValue+1)*2;
				axis1.EndValue = endValue + 1;
			}
			else if(endValue >= 20 && endValue < 50)
			{
				int axisFactor = endValue/5;
				axis1.EndValue = (axisFactor+1)*5;
				axis1.MarkNumber = (axisFactor+1)*5;
				axis1.LabelNumber = axisFactor+1;
			}
			else if(endValue >= 50)
			{
				int axisFactor = endValue/10;
				axis1.EndValue = (axisFactor+1)*10;
				axis1.MarkNumber = (axisFactor+1)*2;
				axis1.LabelNumber = axisFactor+1;
			}

			axis1.HasGrid = false;

			lineChart.ReadyToPaint = true;
			barChart.ReadyToPaint = true;
			chartNodeList.Add(nodeData, nodeData);
		}

		/// <summary>
		/// Plots one distribution coefficient between a source pool and a destination against
		/// recursion pass. ToGroup tells whether the chart is grouped by source (From Pool) or by
		/// destination (To Pool). It decides the filter direction, the title and which name may
		/// carry a model:stream prefix.
		/// </summary>
		private void AddDistributionDataChart(DistributionChartNodeData nodeData, bool replace)
		{
			sChartDisplay.Visible = true;
			if(listView != null)
			{
				listView.Visible = false;
			}

			if(!replace)
			{
				if(chartNodeList.ContainsKey(nodeData))
				{
					return;
				}
				else
				{
					if(!TestAddable(nodeData))
					{
						if(MessageBox.Show("It will replace the current chart", "Sure!",
							MessageBoxButtons.YesNo) == DialogResult.No)
						{
							return;
						}
						CleanChart = true;
					}
				}
			}
			else
			{
				CleanChart = true;
			}

			PimsSolutionTracking.DistributionInfoDataSrc aRecursiveCoef = new
				PimsSolutionTracking.DistributionInfoDataSrc();
			aRecursiveCoef.DatabaseConnection = generalInfoDataSrc.DatabaseConnection;

			string model = nodeData.Model;
			string period = nodeData.Period;
			int caseId = nodeData.CaseID;
		
			// For a model layout, a From chart filters on SourceModel and a To chart on DestModel.
			// This is the same split BeforeExpand used to list the names.
			if(nodeData.PIMSType == PIMSType.PIMS)
			{
				aRecursiveCoef.FilterString = "CaseID = " + caseId;
			}
			else if(nodeData.PIMSType == PIMSType.PPIMS)
			{
				aRecursiveCoef.FilterString = "CaseID = " + caseId+ " And Period = '"
					+EscapeFilterValue(period)+"'";
			}
			else if(nodeData.PIMSType == PIMSType.MPIMS)
			{
				if(!nodeData.ToGroup)
				{
					aRecursiveCoef.FilterString = "CaseID = " + caseId + " And SourceModel = '"
						+EscapeFilterValue(model)+"'";
				}
				else
				{
					aRecursiveCoef.FilterString = "CaseID = " + caseId + " And DestModel = '"
						+EscapeFilterValue(model)+"'";
				}
			}
			else if(nodeData.PIMSType == PIMSType.XPIMS)
			{
				if(!nodeData.ToGroup)
				{
					aRecursiveCoef.FilterString = "CaseID=" + caseId + " And SourceModel='"
						+EscapeFilterValue(model)+"' And Period='"+EscapeFilterValue(period)+"'";
				}
				else
				{
					aRecursiveCoef.FilterString = "CaseID=" + caseId + " And DestModel='"
						+EscapeFilterValue(model)+"' And Period='"+EscapeFilterValue(period)+"'";
				}
			}

			System.Array recursiveCoefList = null;
			System.Array premipRecursiveCoefList = null;
			System.Array postmipRecursiveCoefList = null;
			ArrayList preMipList = null;
			ArrayList postMipList = null;
			SimpleCharting.Axis axis = null;

			// Both names must be set for anything to be drawn or recorded. An empty name skips the
			// whole block, though a clear requested above has already happened.
			if(nodeData.Pool != "" && nodeData.DestinationStream != "")
			{
				// A fresh chart is titled after the fixed side, the source pool for From or the
				// destination for To, with "Distr Coeff" on the y axis.
				if(replace || CleanChart)
				{
					CleanChart = true;
					sChartDisplay.CreateCoordinateSystem(CoordinateSystemType.Cartesian, 2);

					if(!nodeData.ToGroup)
					{
						sChartDisplay.Title = "Distr Coeff From Pool "+nodeData.Pool;
					}
					else
					{
						sChartDisplay.Title = "Distr Coeff To Pool "+nodeData.DestinationStream;
					}

					axis = sChartDisplay.GetAxis(1, false);
					axis.Title = "Distr Coeff";
					axis.LabelNumber = 4;
					axis.MarkNumber = 8;
                    axis = sChartDisplay.GetAxis(0, false);
					axis.Title = "Recursion Number";
					axis.LabelTextFormat = "0";

				}

				CleanChart = false;

				int lastLineNum = 0;
				string origFilter = aRecursiveCoef.FilterString;

				string destModelName = "";
				string destStreamName = "";
				string sourceModelName = "";
				string sourcePoolName = "";
				// A name that BeforeExpand built as model:stream is split on the colon; for
				// example, M2:STRM filters on DestModel='M2' and DistDest='STRM'. A name without a
				// colon is used whole.
				char [] separators = ":".ToCharArray();
				string [] tokens;
				if(!nodeData.ToGroup)
				{
					tokens = nodeData.DestinationStream.Split(separators);
					if(tokens == null)
					{
						destStreamName = nodeData.DestinationStream;
					}
					if(tokens.Length < 2)
					{
						destStreamName = nodeData.DestinationStream;
					}
					else
					{
						destStreamName = tokens[1];
						destModelName = tokens[0];
					}

					if(destModelName != "")
					{
						aRecursiveCoef.FilterString = origFilter + " And RecursedPool='"+EscapeFilterValue(nodeData.Pool)+
							"' And DestModel='"+EscapeFilterValue(destModelName)+"' And DistDest='"+EscapeFilterValue(destStreamName)+"'";
					}
					else
					{
						aRecursiveCoef.FilterString = origFilter + " And RecursedPool='"+EscapeFilterValue(nodeData.Pool)+
							"' And DistDest='"+EscapeFilterValue(destStreamName)+"'";
					}
				}
				else
				{
					// For a To chart the source pool is the name that may carry a model prefix.
					// The destination is used as it stands.
					tokens = nodeData.Pool.Split(separators);
					if(tokens == null)
					{
						sourcePoolName = nodeData.Pool;
					}
					if(tokens.Length < 2)
					{
						sourcePoolName = nodeData.Pool;
					}
					else
					{
						sourcePoolName = tokens[1];
						sourceModelName = tokens[0];
					}

					if(sourceModelName != "")
					{
						aRecursiveCoef.FilterString = origFilter + " And RecursedPool='"+EscapeFilterValue(sourcePoolName)+
							"' And SourceModel='"+EscapeFilterValue(sourceModelName)+"' And DistDest='"+EscapeFilterValue(nodeData.DestinationStream)+"'";
					}
					else
					{
						aRecursiveCoef.FilterString = origFilter + " And RecursedPool='"+EscapeFilterValue(sourcePoolName)+
							"' And DistDest='"+EscapeFilterValue(nodeData.DestinationStream)+"'";
					}
				}

				int preMipState = 0;

				if(aRecursiveCoef.Read(ref recursiveCoefList, true))
				{
					if(recursiveCoefList.Length > 0)
					{
						// The split works as in AddQualityValueChart: the first row's MipState
						// decides whether rows divide into state 1 and the rest.
						if(((PimsSolutionTracking.DistributionInfo)recursiveCoefList.GetValue(0)).MipState != 0)
						{
							preMipState = 1;
						}
						else
						{
							preMipState = 0;
						}

						if(preMipState == 1)
						{
							preMipList = new ArrayList(200);
							postMipList = new ArrayList(200);
							foreach(PimsSolutionTracking.DistributionInfo recurCoef in recursiveCoefList)
							{
								if(recurCoef.MipState == 1)
								{
									preMipList.Add(recurCoef);
								}
								else
								{
									postMipList.Add(recurCoef);
								}
							}
							premipRecursiveCoefList = new PimsSolutionTracking.DistributionInfo[preMipList.Count];
							preMipList.CopyTo(premipRecursiveCoefList);
							postmipRecursiveCoefList = new PimsSolutionTracking.DistributionInfo[postMipList.Count];
							postMipList.CopyTo(postmipRecursiveCoefList);
						}

						// The plotted lists come from generalInfoDataSrc.CloneCaseDistributionData
						// for the case and state.
						if(preMipState == 0)
						{
							premipRecursiveCoefList = generalInfoDataSrc.CloneCaseDistributionData(nodeData.CaseID,
								preMipState, recursiveCoefList);
						}
						else
						{
							premipRecursiveCoefList = generalInfoDataSrc.CloneCaseDistributionData(nodeData.CaseID,
								preMipState, premipRecursiveCoefList);
						}
						int postMipListLen = 0;
						if(preMipState > 0)
						{
							postmipRecursiveCoefList = generalInfoDataSrc.CloneCaseDistributionData(nodeData.CaseID,
								2, postmipRecursiveCoefList);
							postMipListLen = postmipRecursiveCoefList.Length;
						}

						int lineSize = 4;
						if(premipRecursiveCoefList.Length + postMipListLen > 50)
						{
							lineSize = 2;
						}

						LineChart premipLineChart = (LineChart)sChartDisplay.CreateChart(ChartType.LineChart,
							premipRecursiveCoefList.Length);
						// The legend names the side that varies: the destination in a From chart,
						// the pool in a To chart.
						if(!nodeData.ToGroup)
						{
							premipLineChart.LegendText = nodeData.DestinationStream;
						}
						else
						{
							premipLineChart.LegendText = nodeData.Pool;
						}
						premipLineChart.DataMarkerSize = lineSize+1;
						premipLineChart.DataMarkerStyle = markerStyles[markerIndex];
						if(premipLineChart.DataMarkerStyle == MarkerStyleType.CircleMarker)
						{
							premipLineChart.DataMarkerSize = lineSize;
						}
						premipLineChart.LinePen = new Pen(chartColors[colorIndex], 1);

						LineChart postmipLineChart = null;
						if(postMipListLen > 0)
						{
							postmipLineChart = (LineChart)sChartDisplay.CreateChart(ChartType.LineChart, postMipListLen);
							if(!nodeData.ToGroup)
							{
								postmipLineChart.LegendText = "Postmip " + nodeData.DestinationStream;
							}
							else
							{
								postmipLineChart.LegendText = "Postmip " + nodeData.Pool;
							}
							postmipLineChart.DataMarkerSize = lineSize+1;
							postmipLineChart.DataMarkerStyle = postMipMarkerStyles[markerIndex];
							if(postmipLineChart.DataMarkerStyle == MarkerStyleType.CircleMarker)
							{
								postmipLineChart.DataMarkerSize = lineSize;
							}
							postmipLineChart.LinePen = new Pen(postMipChartColors[colorIndex]);
						}

						// The palette wraps at 6 colors and 4 markers, so every call takes the
						// next slot.
						colorIndex ++;
						markerIndex ++;
						if(colorIndex == 6)
						{
							colorIndex = 0;
						}
						if(markerIndex == 4)
						{
							markerIndex = 0;
						}

							// x is the recursion pass and y is DistValue. lastLineNum keeps the
							// largest pass for the axis range.
							for(int ii = 0; ii < premipRecursiveCoefList.Length; ii ++)
							{
								int pass = ((PimsSolutionTracking.DistributionInfo)premipRecursiveCoefList.GetValue(ii)).RecursionPass;
								premipLineChart.SetData(0, ii, pass);
								premipLineChart.SetData(1, ii, ((PimsSolutionTracking.DistributionInfo)premipRecursiveCoefList.GetValue(ii)).DistValue);
								if(lastLineNum < pass)
								{
									lastLineNum = pass;
								}
							}
							if(postMipListLen > 0)
							{

								for(int ii = 0; ii < postmipRecursiveCoefList.Length; ii ++)
								{
									int pass = ((PimsSolutionTracking.DistributionInfo)postmipRecursiveCoefList.GetValue(ii)).RecursionPass;
									postmipLineChart.SetData(0, ii, pass);
									postmipLineChart.SetData(1, ii, ((PimsSolutionTracking.DistributionInfo)postmipRecursiveCoefList.GetValue(ii)).DistValue);
									if(lastLineNum < pass)
									{
										lastLineNum = pass;
									}
								}
							}
					}
				}

				// The x axis scaling matches AddQualityValueChart: 0 to N under 21 passes, then
				// rounded up to steps of 5 or 10.
				if(lastLineNum == 0)
				{
					lastLineNum = 1;
				}

				axis = sChartDisplay.GetAxis(0, false);

				if(replace || axis.EndValue < lastLineNum)
				{
					axis.StartValue = 0;
					if(lastLineNum < 21)
					{
						axis.EndValue = lastLineNum;
						axis.MarkNumber = lastLineNum;
						axis.LabelNumber = lastLineNum;
					}
					else if(lastLineNum >= 21 && lastLineNum < 51)
					{
						int axisFactor = lastLineNum/5;
						axis.EndValue = (axisFactor+1)*5;
						axis.MarkNumber = (axisFactor+1)*5;
						axis.LabelNumber = axisFactor+1;
					}
					else if(lastLineNum >= 51)
					{
						int axisFactor = lastLineNum/10;
						axis.EndValue = (axisFactor+1)*10;
						axis.MarkNumber = (axisFactor+1)*2;
						axis.LabelNumber = axisFactor+1;
					}
				}
				sChartDisplay.LegendOption = legendOption;
				sChartDisplay.AutoSetup();
				axis = sChartDisplay.GetAxis(1, false);
				// A flat value range is widened so the line does not sit on a zero-height axis.
				// For example, 0.4 gives 0 to 0.8, and -0.4 gives -0.8 to 0.
				if(axis.StartValue == axis.EndValue)
				{
					if(axis.StartValue >= 0)
					{
						axis.StartValue = 0;
						axis.EndValue = axis.EndValue*2;
					}
					else
					{
						axis.StartValue = axis.StartValue*2;
						axis.EndValue = 0;
					}
				}

				// All lines on the display are marked ready to paint, old and new.
				foreach(LineChart aChart in sChartDisplay.GetCharts())
				{
					aChart.ReadyToPaint = true;
				}
				chartNodeList.Add(nodeData, nodeData);
			}
		}

        /// <summary>
        /// Each zoom item sets ZoomRate directly, and 1 is 100%. The value replaces any earlier
        /// zoom and does not multiply it.
        /// </summary>
        private void mnuZoomIn150_Click(object sender, System.EventArgs e)
        {
            sChartDisplay.ZoomRate = 1.5;
        }

        private void mnuZoomIn200_Click(object sender, System.EventArgs e)
        {
            sChartDisplay.ZoomRate = 2;
        }

        private void mnuZoomIn300_Click(object sender, System.EventArgs e)
        {
            sChartDisplay.ZoomRate = 3;
        }

        private void mnuZoomIn400_Click(object sender, System.EventArgs e)
        {
            sChartDisplay.ZoomRate = 4;
        }

        private void mnuZoomOut80_Click(object sender, System.EventArgs e)
        {
            sChartDisplay.ZoomRate = 0.8;
        }

        private void mnuZoomOut75_Click(object sender, System.EventArgs e)
        {
            sChartDisplay.ZoomRate = 0.75;
        }

        private void mnuZoomOut50_Click(object sender, System.EventArgs e)
        {
            sChartDisplay.ZoomRate = 0.5;
        }

        private void mnuZoomOut30_Click(object sender, System.EventArgs e)
        {
            sChartDisplay.ZoomRate = 0.3;
        }

        private void mnuZoomOut25_Click(object sender, System.EventArgs e)
        {
            sChartDisplay.ZoomRate = 0.25;
        }

        private void mnuZoomOut10_Click(object sender, System.EventArgs e)
        {
            sChartDisplay.ZoomRate = 0.1;
        }

		/// <summary>
		/// Arms a drag for the node under the press, which the tree selects only when the button
		/// is released. It fills the shared tag from the tree position the same way
		/// AddChart does, keeps it in dragData and records a DragSize box around the press point.
		/// </summary>
		private void treeViewChartSelect_MouseDown(object sender, MouseEventArgs e)
		{
			// A double click arms no drag; the DoubleClick event that follows it charts.
			if(e.Clicks >= 2)
			{
				return;
			}

			if(e.Button == MouseButtons.Left)
			{
				// The node under the pointer is used rather than SelectedNode, because the
				// selection has not moved yet at this point.
				focusNode = ((TreeView)sender).GetNodeAt(e.X, e.Y);

				if(focusNode == null)
				{
					return;
				}
				bool beDraggable = false;
				if(focusNode.Tag != null)
				{
					try
					{
						ChartNodeData aNodeData = (ChartNodeData)focusNode.Tag;
						if(aNodeData.GetType() == typeof(QTValueChartNodeData))
						{
							if(focusNode.Parent == null)
							{
								return;
							}
							if(focusNode.Parent.Parent == null)
							{
								return;
							}
							if(focusNode.Parent.Parent.Text == "By Pools")
							{
								((QTValueChartNodeData)aNodeData).PoolName = focusNode.Parent.Text;
								((QTValueChartNodeData)aNodeData).QualityName = focusNode.Text;
							}
							else if(focusNode.Parent.Parent.Text == "By Qualities")
							{
								((QTValueChartNodeData)aNodeData).PoolName = focusNode.Text;
								((QTValueChartNodeData)aNodeData).QualityName = focusNode.Parent.Text;
							}
							else
							{
								// Other tagged quality nodes open the listing table, which a drop
								// cannot add to a chart.
								return;
							}
							// The tag prepared here is the one the drop hands to
							// AddQualityValueChart. Later clicks in the same branch overwrite its
							// names.
							dragData = aNodeData;
							beDraggable = true;
						}
						else if(aNodeData.GetType() == typeof(DistributionChartNodeData))
						{
							if(focusNode.Parent != null)
							{
								if(focusNode.Parent.Parent != null && 
									focusNode.Parent.Parent.Text == strCoeffFromPool)
								{
									((DistributionChartNodeData)aNodeData).Pool = focusNode.Parent.Text;
									((DistributionChartNodeData)aNodeData).DestinationStream = focusNode.Text;
									((DistributionChartNodeData)aNodeData).ToGroup = false;
								}
								else if(focusNode.Parent.Parent != null && 
									focusNode.Parent.Parent.Text == strCoeffToPool)
								{
									((DistributionChartNodeData)aNodeData).Pool = focusNode.Text;
									((DistributionChartNodeData)aNodeData).DestinationStream = focusNode.Parent.Text;
									((DistributionChartNodeData)aNodeData).ToGroup = true;
								}
								else
								{
									// Likewise the From/To nodes and the listing leaf.
									return;
								}
								dragData = aNodeData;
								beDraggable = true;
							}
						}
					}
					catch
					{
					}
				}
				else
				{
					if(focusNode.Parent != null)
					{
						TreeNode parentNode = focusNode.Parent;
						if(parentNode.Tag != null)
						{
							try
							{
								ChartNodeData aNodeData = (ChartNodeData)parentNode.Tag;
								if(aNodeData.GetType() == typeof(QTBarChartNodeData))
								{
									if(parentNode.Text == strQTbyOcc)
									{
										// Index 0 to 2 are the "Top", "2nd" and "3rd" groups. The
										// From...To child at Index 3 gives GroupFlag -1, which
										// asks for a range on drop.
										if(focusNode.Index < 3)
										{
											((QTBarChartNodeData)aNodeData).SortedByOccurance = true;
											((QTBarChartNodeData)aNodeData).GroupFlag = focusNode.Index;
											dragData = aNodeData;
											beDraggable = true;
										}
										else
										{
											((QTBarChartNodeData)aNodeData).SortedByOccurance = true;
											((QTBarChartNodeData)aNodeData).GroupFlag = -1;
											dragData = aNodeData;
											beDraggable = true;
										}
									}
									else
									{
										if(focusNode.Index < 3)
										{
											((QTBarChartNodeData)aNodeData).SortedByOccurance = false;
											((QTBarChartNodeData)aNodeData).GroupFlag = focusNode.Index;
											dragData = aNodeData;
											beDraggable = true;
										}
										else
										{
											((QTBarChartNodeData)aNodeData).SortedByOccurance = false;
											((QTBarChartNodeData)aNodeData).GroupFlag = -1;
											dragData = aNodeData;
											beDraggable = true;
										}
									}
								}
								else if(aNodeData.GetType() == typeof(RunChartNodeData))
								{
									((RunChartNodeData)aNodeData).ChartTitle = focusNode.Text;
									// The Run Data child's caption is written into ChartTitle
									// before dragging, so the drop plots that field.
									dragData = aNodeData;
									beDraggable = true;
								}
							}
							catch
							{
							}
						}
					
					}
				}

				if(beDraggable)
				{
					// Remember the point where the mouse down occurred. 
					// The DragSize indicates the size that the mouse can move 
					// before a drag event should be started.                
            
					Size dragSize = SystemInformation.DragSize;

					// Create a rectangle using the DragSize, with the mouse position being
					// at the center of the rectangle.
					dragBoxFromMouseDown = new System.Drawing.Rectangle(
						new Point(e.X - (dragSize.Width / 2),e.Y - (dragSize.Height / 2)), dragSize);
				}
				else
					dragBoxFromMouseDown = System.Drawing.Rectangle.Empty;
			}
		}

		/// <summary>
		/// Adds to the current chart when the kinds match. A different kind asks before clearing,
		/// and a bar chart always replaces.
		/// </summary>
		private void mnuChartAddChart_Click(object sender, System.EventArgs e)
		{
			AddChart(false);
		}

		/// <summary>
		/// The chart prints itself. The listing table goes through printDocument and OnPrint, and
		/// only after the print dialog returns OK.
		/// </summary>
		private void mnuFilePrint_Click(object sender, System.EventArgs e)
		{
			if(sChartDisplay.Visible)
			{
				sChartDisplay.Print();
			}
			else
			{
				// The dialog shares printDocument, so the printer chosen here is the one OnPrint
				// draws to.
				PrintDialog prtdlg = new PrintDialog();
                prtdlg.Document = printDocument;
				if(prtdlg.ShowDialog() == DialogResult.OK)
				{

                    printDocument.Print();
				}
			}
		}

		/// <summary>
		/// Preview also renders the listing through printDocument, which starts OnPrint from
		/// lastPrintLine.
		/// </summary>
		private void mnuFilePrintPreview_Click(object sender, System.EventArgs e)
		{
			if(sChartDisplay.Visible)
			{
				sChartDisplay.PrintPreview();
			}
			else
			{
				PrintPreviewDialog pdialog = new PrintPreviewDialog();

                pdialog.Document = printDocument;
				pdialog.ShowDialog();
			}
		}

		/// <summary>
		/// Page setup for the listing copies the chosen printer settings into printDocument for
		/// later print and preview calls.
		/// </summary>
		private void mnuFilePageSetup_Click(object sender, System.EventArgs e)
		{
			if(sChartDisplay.Visible)
			{

				sChartDisplay.PrintPageSetup();
			}
			else
			{
				PageSetupDialog dlg = new PageSetupDialog();

                dlg.Document = printDocument;

				if(dlg.ShowDialog() == DialogResult.OK)
				{
                    printDocument.PrinterSettings = dlg.PrinterSettings;
				}
			}
		}

		private void mnuFileExit_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void mnuFileNew_Click(object sender, System.EventArgs e)
		{
			// The new window shares generalInfoDataSrc, builds its own tree in its Load handler
			// and takes this form's caption.
			FrmSolutionMain aForm = new FrmSolutionMain(generalInfoDataSrc, IntPtr.Zero);
			aForm.FormTitle = this.Text;

			aForm.Show();
		}

		/// <summary>
		/// The dialog starts from the four current arrays. On OK all four are replaced, and the new
		/// colors and markers apply only to series added afterwards.
		/// </summary>
		private void mnuChartColorList_Click(object sender, System.EventArgs e)
		{
			FrmColorMarkerList colorMarkerForm = new FrmColorMarkerList(this.chartColors,
				postMipChartColors,  markerStyles, postMipMarkerStyles);

			if(colorMarkerForm.ShowDialog(this) == DialogResult.OK)
			{
				chartColors = colorMarkerForm.ChartColors;
				markerStyles = colorMarkerForm.MarkerStyles;
				postMipChartColors = colorMarkerForm.PostMipChartColors;
				postMipMarkerStyles = colorMarkerForm.PostMipMarkerStyles;
			}
		}

		/// <summary>
		/// Does nothing when the chart is already clean. Otherwise it asks, then clears the chart,
		/// the palette indices and chartNodeList.
		/// </summary>
		private void mnuChartClearChart_Click(object sender, System.EventArgs e)
		{
			if(CleanChart)
			{
				return;
			}

			if(MessageBox.Show("It will clear the current chart", "Sure!",
				MessageBoxButtons.YesNo) == DialogResult.No)
			{
				return;
			}

			CleanChart = true;

			sChartDisplay.Repaint();
		}

		/// <summary>
		/// On OK the group size changes and every registered group node is renamed; for example,
		/// "Top 15" becomes "Top 20". Charts already drawn keep their bars.
		/// </summary>
		private void mnuChartMaxQTEntries_Click(object sender, System.EventArgs e)
		{
			FrmMaxQTEntries qtEntriesForm = new FrmMaxQTEntries(numberOfScroll);

			if(qtEntriesForm.ShowDialog(this) == DialogResult.OK)
			{
				numberOfScroll = qtEntriesForm.MaximumQTEntries;
				
				foreach(TreeNode aTreeNode in barChartNodes[0])
				{
					aTreeNode.Text = "Top "+numberOfScroll;
				}

				foreach(TreeNode aTreeNode in barChartNodes[1])
				{
					aTreeNode.Text = "2nd "+numberOfScroll;
				}

				foreach(TreeNode aTreeNode in barChartNodes[2])
				{
					aTreeNode.Text = "3rd "+numberOfScroll;
				}
			}
		}

		/// <summary>
		/// A double click charts the selected node with replace set to true, so it starts a new
		/// chart.
		/// </summary>
		private void treeViewChartSelect_DoubleClick(object sender, System.EventArgs e)
		{
			Cursor = Cursors.WaitCursor;
			this.focusNode = ((TreeView)sender).SelectedNode;
			AddChart(true);
			Cursor = Cursors.Default;

		}

		/// <summary>
		/// Turns focusNode into a chart or a table. A tagged node is charted from its own tag, with
		/// names taken from its parent and grandparent. An untagged node uses its parent's tag, or
		/// the node charts all of its children at once. Any exception from the Add methods is shown
		/// in a message box.
		/// </summary>
		private void AddChart(bool replace)
		{
			if(focusNode != null)
			{
				if(focusNode.Tag != null)
				{
					try
					{
						ChartNodeData aNodeData = (ChartNodeData)focusNode.Tag;
						// A tagged quality node below By Pools or By Qualities charts one pool and
						// quality pair. Every other tagged quality node, including By Pools itself
						// and the listing leaf, opens the quality listing table.
						if(aNodeData.GetType() == typeof(QTValueChartNodeData))
						{
							if(focusNode.Parent == null)
							{
								return;
							}
							if(focusNode.Parent.Parent == null)
							{
								return;
							}
							if(focusNode.Parent.Parent.Text == "By Pools")
							{
								((QTValueChartNodeData)aNodeData).PoolName = focusNode.Parent.Text;
								((QTValueChartNodeData)aNodeData).QualityName = focusNode.Text;
								AddQualityValueChart((QTValueChartNodeData)aNodeData, replace);
							}
							else if(focusNode.Parent.Parent.Text == "By Qualities")
							{
								((QTValueChartNodeData)aNodeData).PoolName = focusNode.Text;
								((QTValueChartNodeData)aNodeData).QualityName = focusNode.Parent.Text;
								AddQualityValueChart((QTValueChartNodeData)aNodeData, replace);
							}
							else
							{
								// The listing table uses only the case, model and period in the
								// tag. The pool and quality names play no part.
								AddNonConvergQTListingTable((QTValueChartNodeData)aNodeData);
							}

						}
						else if(aNodeData.GetType() == typeof(DistributionChartNodeData))
						{
							// A tagged distribution grandchild charts one source and destination
							// pair. The From and To branch nodes and the listing leaf fall through
							// to the distribution listing table.
							if(focusNode.Parent != null)
							{
								if(focusNode.Parent.Parent != null && 
									focusNode.Parent.Parent.Text == strCoeffFromPool)
								{
									((DistributionChartNodeData)aNodeData).Pool = focusNode.Parent.Text;
									((DistributionChartNodeData)aNodeData).DestinationStream = focusNode.Text;
									((DistributionChartNodeData)aNodeData).ToGroup = false;
									AddDistributionDataChart((DistributionChartNodeData)aNodeData, replace);
								}
								else if(focusNode.Parent.Parent != null && 
									focusNode.Parent.Parent.Text == strCoeffToPool)
								{
									((DistributionChartNodeData)aNodeData).Pool = focusNode.Text;
									((DistributionChartNodeData)aNodeData).DestinationStream = focusNode.Parent.Text;
									((DistributionChartNodeData)aNodeData).ToGroup = true;
									AddDistributionDataChart((DistributionChartNodeData)aNodeData, replace);
								}
								else
								{
									AddNonConvergDistrListingTable((DistributionChartNodeData)aNodeData);
								}
							}
						}
					}
					catch(Exception ex)
					{
						MessageBox.Show(ex.Message, this.Text);
					}
				}
				else
				{
					// An untagged node is handled only through its parent's tag. A node whose
					// parent is also untagged does nothing.
					if(focusNode.Parent != null)
					{
						TreeNode parentNode = focusNode.Parent;
						if(parentNode.Tag != null)
						{
							try
							{
								ChartNodeData aNodeData = (ChartNodeData)parentNode.Tag;
								// The bar node's caption picks the sort, and the child's Index
								// picks the group. Both are written into the shared tag before the
								// chart is drawn.
								if(aNodeData.GetType() == typeof(QTBarChartNodeData))
								{
									if(parentNode.Text == strQTbyOcc)
									{
										if(focusNode.Index < 3)
										{
											((QTBarChartNodeData)aNodeData).SortedByOccurance = true;
											((QTBarChartNodeData)aNodeData).GroupFlag = focusNode.Index;
											AddQualityBarChart((QTBarChartNodeData)aNodeData);
										}
										else
										{
											((QTBarChartNodeData)aNodeData).SortedByOccurance = true;
											((QTBarChartNodeData)aNodeData).GroupFlag = -1;
											AddQualityBarChart((QTBarChartNodeData)aNodeData);
										}
									}
									else
									{
										if(focusNode.Index < 3)
										{
											((QTBarChartNodeData)aNodeData).SortedByOccurance = false;
											((QTBarChartNodeData)aNodeData).GroupFlag = focusNode.Index;
											AddQualityBarChart((QTBarChartNodeData)aNodeData);
										}
										else
										{
											((QTBarChartNodeData)aNodeData).SortedByOccurance = false;
											((QTBarChartNodeData)aNodeData).GroupFlag = -1;
											AddQualityBarChart((QTBarChartNodeData)aNodeData);
										}
									}
								}
								else if(aNodeData.GetType() == typeof(RunChartNodeData))
								{
									((RunChartNodeData)aNodeData).ChartTitle = focusNode.Text;
									// The child's caption becomes ChartTitle, which
									// AddRunDataChart uses to pick the plotted field.
									AddRunDataChart((RunChartNodeData)aNodeData, replace);
								}
								else if(aNodeData.GetType() == typeof(DistributionChartNodeData))
								{
									// An untagged pool under From Pool, or destination under To
									// Pool, charts every child in turn. The chart is cleared
									// first, and each call uses replace set to false so the lines
									// share one chart.
									CleanChart = true;
									foreach (TreeNode node in focusNode.Nodes)
									{
										if(focusNode.Parent != null && 
											focusNode.Parent.Text == strCoeffFromPool)
										{
											((DistributionChartNodeData)aNodeData).DestinationStream = node.Text;
											((DistributionChartNodeData)aNodeData).Pool = focusNode.Text;
											((DistributionChartNodeData)aNodeData).ToGroup = false;
											AddDistributionDataChart((DistributionChartNodeData)aNodeData, false);
										}
										else if(focusNode.Parent != null && 
											focusNode.Parent.Text == strCoeffToPool)
										{
											((DistributionChartNodeData)aNodeData).DestinationStream = focusNode.Text;
											((DistributionChartNodeData)aNodeData).Pool = node.Text;
											((DistributionChartNodeData)aNodeData).ToGroup = true;
											AddDistributionDataChart((DistributionChartNodeData)aNodeData, false);

										}
										else
										{
											// The else branch sits inside the loop, so each child
											// reaches AddNonConvergDistrListingTable when the
											// parent is neither From nor To.
											AddNonConvergDistrListingTable((DistributionChartNodeData)aNodeData);
										}
									}
								}
								else if(aNodeData.GetType() == typeof(QTValueChartNodeData))
								{
									// An untagged pool under By Pools, or quality under By
									// Qualities, charts every child pair on one cleared chart.
									CleanChart = true;
									if(focusNode.Parent == null)
									{
										return;
									}
									if(focusNode.Parent.Parent == null)
									{
										return;
									}
									// Each iteration rewrites the same tag object before the call,
									// so only the names set for the current child are read.
									foreach (TreeNode node in focusNode.Nodes)
									{
										if(focusNode.Parent.Text == "By Pools")
										{
											((QTValueChartNodeData)aNodeData).PoolName = focusNode.Text;
											((QTValueChartNodeData)aNodeData).QualityName = node.Text;
										}
										else
										{
											((QTValueChartNodeData)aNodeData).PoolName = node.Text;
											((QTValueChartNodeData)aNodeData).QualityName = focusNode.Text;
										}
										AddQualityValueChart((QTValueChartNodeData)aNodeData, false);
									}

								}
							}
							catch(Exception ex)
							{
								MessageBox.Show(ex.Message, this.Text);
							}
						}
					
					}
				
				}
			}
		}

		/// <summary>
		/// Lists each pool's quality values at the last recursion pass of the case. The values come
		/// from the final MIP state for a MIP model and from state 0 otherwise. The chart is hidden
		/// and the shared ListView shown in its place.
		/// </summary>
		private void AddNonConvergQTListingTable(QTValueChartNodeData nodeData)
		{
			// A copy of the current culture's number format with three decimals, so "F" prints
			// 1.23456 as 1.235.
			System.Globalization.NumberFormatInfo numInfo = (System.Globalization.NumberFormatInfo)
				System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.Clone();
			numInfo.NumberDecimalDigits = 3;
	
			sChartDisplay.Visible = false;
			// The ListView is created once and docked into panlRight. Later tables clear and reuse
			// it, along with its column-click handler.
			if(listView == null)
			{
				listView = new ListView();
				listView.View = View.Details;
				listView.Location = new Point(256, 0);
				listView.Dock = DockStyle.Fill;
				panlRight.Controls.Add(listView);
				listView.ColumnClick += new ColumnClickEventHandler(this.listView_ColumnClick);
			}
		
			listView.Columns.Clear();
			// Column types are stored in the order the columns are added, so a header click can
			// compare strings as text and values as numbers.
			int columnCounter = 0;
			listView.Columns.Add("Pool", 100, HorizontalAlignment.Center);
			columnTypeArr[columnCounter++] = typeof(string);
			listView.Columns.Add("Quality", 120, HorizontalAlignment.Center);
			columnTypeArr[columnCounter++] = typeof(string);
			listView.Columns.Add("Value", 100, HorizontalAlignment.Center);
			columnTypeArr[columnCounter++] = typeof(double);
			listView.Visible = true;

			PimsSolutionTracking.QualityInfoDataSrc aQualityInfo = new
				PimsSolutionTracking.QualityInfoDataSrc();
			aQualityInfo.DatabaseConnection = generalInfoDataSrc.DatabaseConnection;
			// IsMIPModel and ReadMaxRecursionPass pick the single pass and state to list. Only
			// rows at that pass appear.
			bool isMip = generalInfoDataSrc.IsMIPModel(nodeData.CaseID);
			int mipState = 0;
			if(isMip)
			{
				mipState = 2;
			}
			int pass = generalInfoDataSrc.ReadMaxRecursionPass(nodeData.CaseID,
				mipState);
			if(nodeData.PIMSType == PIMSType.PIMS)
			{
					aQualityInfo.FilterString = "CaseID = " 
						+ nodeData.CaseID+" AND RecursionPass = "+pass+" AND MipSTate = "+mipState;
			}
			else if(nodeData.PIMSType == PIMSType.PPIMS)
			{
					aQualityInfo.FilterString = "CaseID = " + nodeData.CaseID 
						+" AND Period = '" +EscapeFilterValue(nodeData.Period)+"' AND RecursionPass = "+pass+
					" AND MipSTate = "+mipState;
			}
			else if(nodeData.PIMSType == PIMSType.MPIMS)
			{
					aQualityInfo.FilterString = "CaseID = " + nodeData.CaseID + " And Model = '"
						+EscapeFilterValue(nodeData.Model)+"' AND RecursionPass = "+pass+
						" AND MipSTate = "+mipState;
			}
			else if(nodeData.PIMSType == PIMSType.XPIMS)
			{
					aQualityInfo.FilterString = "CaseID=" + nodeData.CaseID + " And Model='"
						+EscapeFilterValue(nodeData.Model)+"' And Period='"+EscapeFilterValue(nodeData.Period)+
						"' AND RecursionPass = "+pass+
						" AND MipSTate = "+mipState;
			}
			// Dropping the sorter first keeps the new rows in read order until a header is
			// clicked.
			listView.ListViewItemSorter = null;
			listView.Items.Clear();

			Hashtable qualityList = null;
			if(aQualityInfo.Read(ref qualityList))
			{
				foreach(PimsSolutionTracking.QualityInfo aQualityInfo1
					in qualityList.Values)
				{
					ListViewItem newNode = 
						listView.Items.Add(aQualityInfo1.RecursedPool);
					newNode.SubItems.Add(aQualityInfo1.RecursedQuality);
					newNode.SubItems.Add(aQualityInfo1.RecursedValue.ToString("F", numInfo));
				}
			}
		}

		/// <summary>
		/// The distribution counterpart of the quality listing lists source pool, destination and
		/// coefficient at the final pass and state.
		/// </summary>
		private void AddNonConvergDistrListingTable(DistributionChartNodeData nodeData)
		{
			System.Globalization.NumberFormatInfo numInfo = (System.Globalization.NumberFormatInfo)
				System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.Clone();
			numInfo.NumberDecimalDigits = 3;
	
			sChartDisplay.Visible = false;
			if(listView == null)
			{
				listView = new ListView();
				listView.View = View.Details;
				listView.Location = new Point(256, 0);
				listView.Dock = DockStyle.Fill;
				panlRight.Controls.Add(listView);
				listView.ColumnClick += new ColumnClickEventHandler(this.listView_ColumnClick);
			}
			listView.Columns.Clear();
			int columnCounter = 0;
			listView.Columns.Add("From", 100, HorizontalAlignment.Center);
			columnTypeArr[columnCounter++] = typeof(string);
			listView.Columns.Add("To", 120, HorizontalAlignment.Center);
			columnTypeArr[columnCounter++] = typeof(string);
			listView.Columns.Add("Distr Coeff", 120, HorizontalAlignment.Center);
			columnTypeArr[columnCounter++] = typeof(double);

			
			listView.Visible = true;

			PimsSolutionTracking.DistributionInfoDataSrc aRecursiveCoef = new
				PimsSolutionTracking.DistributionInfoDataSrc();
			aRecursiveCoef.DatabaseConnection = generalInfoDataSrc.DatabaseConnection;

			// Pass and state are picked as in the quality listing. For a model layout the filter
			// is on SourceModel only.
			bool isMip = generalInfoDataSrc.IsMIPModel(nodeData.CaseID);
			int mipState = 0;
			if(isMip)
			{
				mipState = 2;
			}
			int pass = generalInfoDataSrc.ReadMaxRecursionPass(nodeData.CaseID,
				mipState);
			if(nodeData.PIMSType == PIMSType.PIMS)
			{
					aRecursiveCoef.FilterString = "CaseID = " + nodeData.CaseID
						+" AND RecursionPass = "+pass+
						" AND MipSTate = "+mipState;
			}
			else if(nodeData.PIMSType == PIMSType.PPIMS)
			{
					aRecursiveCoef.FilterString = "CaseID = " + nodeData.CaseID + " AND Period = '"
						+EscapeFilterValue(nodeData.Period)+"' AND RecursionPass = "+pass+
						" AND MipSTate = "+mipState;
			}
			else if(nodeData.PIMSType == PIMSType.MPIMS)
			{
					aRecursiveCoef.FilterString = "CaseID = " + nodeData.CaseID + " And SourceModel = '"
						+EscapeFilterValue(nodeData.Model)+"' AND RecursionPass = "+pass+
						" AND MipSTate = "+mipState;
			}
			else if(nodeData.PIMSType == PIMSType.XPIMS)
			{
					aRecursiveCoef.FilterString = "CaseID=" + nodeData.CaseID + " And SourceModel='"
						+EscapeFilterValue(nodeData.Model) + "' And Period='"+EscapeFilterValue(nodeData.Period)+"' AND RecursionPass = "+pass+
						" AND MipSTate = "+mipState;
			}
			listView.ListViewItemSorter = null;
			listView.Items.Clear();

			Hashtable distrCoefList = null;
			if(aRecursiveCoef.Read(ref distrCoefList))
			{
				foreach(PimsSolutionTracking.DistributionInfo aDistrCoefInfo
					in distrCoefList.Values)
				{
					ListViewItem newNode = 
						listView.Items.Add(aDistrCoefInfo.RecursedPool);
					// A destination in another model is shown as "stream in model", not the
					// model:stream form used in the tree.
					if(aDistrCoefInfo.DestModel != "")
					{
						newNode.SubItems.Add(aDistrCoefInfo.DistDest + " in "+
							aDistrCoefInfo.DestModel);
					}
					else
					{
						newNode.SubItems.Add(aDistrCoefInfo.DistDest);
					}
					newNode.SubItems.Add(aDistrCoefInfo.DistValue.ToString
						("F", numInfo));
				}
			}


		}

		/// <summary>
		/// Accepts any payload as a copy. DragDrop decides by payload type whether anything is
		/// added.
		/// </summary>
		private void sChartDisplay_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
            e.Effect = System.Windows.Forms.DragDropEffects.Copy;
		}

		private void treeViewChartSelect_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Reset the drag rectangle when the mouse button is raised.
			dragBoxFromMouseDown = System.Drawing.Rectangle.Empty;
		}

		/// <summary>
		/// A drag starts only once the pointer leaves the threshold box while the left button is
		/// held. DoDragDrop returns when the drag ends.
		/// </summary>
		private void treeViewChartSelect_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// If the left mouse button is pressed
			if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
			{
				// If the mouse moves outside the rectangle, start the drag.
				if (!(dragBoxFromMouseDown == Rectangle.Empty) && !dragBoxFromMouseDown.Contains(e.X, e.Y))
				{
					screenOffset = SystemInformation.WorkingArea.Location;
					// The payload is the prepared tag object itself. DragDrop finds its concrete
					// type with GetDataPresent.
					treeViewChartSelect.DoDragDrop(dragData, DragDropEffects.Copy);
				}
			}
		}

		/// <summary>
		/// Adds a dropped series without replacing. Each payload type goes to its own Add method,
		/// and an unknown payload sets the effect to None.
		/// </summary>
		private void sChartDisplay_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if (e.Data.GetDataPresent(typeof(RunChartNodeData))) 
			{
				RunChartNodeData nodeData = (RunChartNodeData)e.Data.GetData(typeof(RunChartNodeData));

				// Run data is added only for a Copy or Move effect. The other payload types do not
				// check the effect.
				if (e.Effect == DragDropEffects.Copy || e.Effect == DragDropEffects.Move) 
				{
					AddRunDataChart(nodeData, false);
				}
			}
			else if (e.Data.GetDataPresent(typeof(QTBarChartNodeData))) 
			{
				QTBarChartNodeData nodeData = (QTBarChartNodeData)e.Data.GetData(typeof(QTBarChartNodeData));

				// Dropping a bar-chart node always clears the chart, because AddQualityBarChart
				// clears it.
				AddQualityBarChart(nodeData);
			}
			else if (e.Data.GetDataPresent(typeof(QTValueChartNodeData))) 
			{
				QTValueChartNodeData nodeData = (QTValueChartNodeData)
					e.Data.GetData(typeof(QTValueChartNodeData));

				AddQualityValueChart(nodeData, false);
			}
			else if (e.Data.GetDataPresent(typeof(DistributionChartNodeData))) 
			{
				DistributionChartNodeData nodeData = (DistributionChartNodeData)
					e.Data.GetData(typeof(DistributionChartNodeData));

				AddDistributionDataChart(nodeData, false);
			}
			else
			{
				e.Effect = DragDropEffects.None;
			}

		}

		/// <summary>
		/// Gets or sets the window caption. mnuFileNew_Click uses it to copy the title to a new
		/// window.
		/// </summary>
		public string FormTitle
		{
			set{this.Text = value;}
			get{return this.Text;}
		}

		/// <summary>
		/// Compares the new tag's type with the type of the first key only. An empty chartNodeList
		/// allows any kind.
		/// </summary>
		protected bool TestAddable(ChartNodeData nodeData)
		{
			foreach(object aKey in chartNodeList.Keys)
			{
				if(aKey.GetType() != nodeData.GetType())
				{
					return false;
				}
				// Checking one key is enough, because a series of another type is only ever added
				// after the list has been cleared.
				break;
			}
			return true;
		}

		/// <summary>
		/// Charts the chosen node onto a cleared chart. For bar charts this acts the same as Add
		/// Chart.
		/// </summary>
		private void mnuChartNewChart_Click(object sender, System.EventArgs e)
		{
			AddChart(true);
		}

		/// <summary>
		/// On OK both placements are stored and applied to the chart control at once. The add
		/// methods also reapply legendOption after each build.
		/// </summary>
		private void mnuChartLegendOption_Click(object sender, System.EventArgs e)
		{
			FrmLegendOption aForm = new FrmLegendOption(legendOption, printerLegendOption);

			if(aForm.ShowDialog(this) == DialogResult.OK)
			{
				legendOption = aForm.LegendOption;
				printerLegendOption = aForm.PrinterLegendOption;
				sChartDisplay.LegendOption = legendOption;
				sChartDisplay.PrinterLegendOption = printerLegendOption;
			}
		}

		/// <summary>
		/// Opens the fixed topic of the help file. F1 and Help &gt; Contents both call this method.
		/// </summary>
		private void showHelpTopic()
		{
			System.Windows.Forms.Help.ShowHelp(this, helpFile, HelpNavigator.Topic, helpTopic);
		}


		/// <summary>
		/// Adds no shortcuts of its own. All command keys pass on to the base class.
		/// </summary>
		protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg,
			System.Windows.Forms.Keys keyData)
		{
			return base.ProcessCmdKey(ref msg, keyData);
		}

		private void FrmSolutionMain_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
		
		}

		private void treeViewChartSelect_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
		
		}

		private void sChartDisplay_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
		
		}

		private void treeViewChartSelect_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
		
		}

		private void sChartDisplay_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
		
		}

		/// <summary>
		/// F1 reaches this handler whatever control has focus, because KeyPreview is set in
		/// InitializeComponent.
		/// </summary>
		private void FrmSolutionMain_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode == Keys.F1)
			{
				this.showHelpTopic();
			}
		}

		private void mnuHelpContents_Click(object sender, System.EventArgs e)
		{
			this.showHelpTopic();		
		}

		private void mnuHelpIndex_Click(object sender, System.EventArgs e)
		{
			// The index and search pages open the same help file at its index and search views.
			System.Windows.Forms.Help.ShowHelp(this, helpFile, HelpNavigator.Index);
		}

		private void mnuHelpSearch_Click(object sender, System.EventArgs e)
		{	
			System.Windows.Forms.Help.ShowHelp(this, helpFile, HelpNavigator.Find, "");
		}

		/// <summary>
		/// Opens the scale dialog only while the chart holds series. It passes true when any series
		/// is a bar chart, whose x axis shows text labels rather than numbers.
		/// </summary>
		private void mnuChartChangeScale_Click(object sender, System.EventArgs e)
		{
			bool isXIndexInText = false;
			if(!cleanChart)
			{
				foreach(object anObj in chartNodeList.Keys)
				{
					if(anObj.GetType() == typeof(QTBarChartNodeData))
					{
						isXIndexInText = true;
						break;
					}
				}
				FrmChangeScale formScale = new FrmChangeScale(sChartDisplay, isXIndexInText);
				formScale.ShowDialog();
			}
		}

        private void mnuZoomIn100_Click(object sender, System.EventArgs e)
        {
            sChartDisplay.ZoomRate = 1;
        }

        private void mnuZoomOut100_Click(object sender, System.EventArgs e)
        {
            sChartDisplay.ZoomRate = 1;
        }

		/// <summary>
		/// A new comparer gets the column types, the flag array and the clicked column. The clicked
		/// column's flag is then flipped, so the next click on it uses the other direction.
		/// </summary>
		private void listView_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
		{
			int colNum = e.Column;

			listView.ListViewItemSorter = new ListViewItemComparer(columnTypeArr, 
				sortDescendingArr, e.Column);
			// A column beyond the flag array is still sorted, but its flag is not toggled.
			if(sortDescendingArr != null)
			{
				if(sortDescendingArr.Length > colNum)
				{
					if(sortDescendingArr[colNum])
					{
						sortDescendingArr[colNum] = false;
					}
					else
					{
						sortDescendingArr[colNum] = true;
					}
				}
			}
		}

        /// <summary>
        /// Prints one page of the listing table. Each column's width is scaled to the page, the
        /// header and the rows are drawn inside a grid, and any cell too wide for its column is
        /// wrapped onto extra lines. The method sets HasMorePages and keeps lastPrintLine so the
        /// next page continues with the right item.
        /// </summary>
        private void OnPrint(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {

            Graphics g = e.Graphics;
            Size pageSize = e.MarginBounds.Size;

            Rectangle printingRect = new Rectangle(e.MarginBounds.Location, pageSize);
            string[] columnText = new string[listView.Columns.Count];
            float[] columnWidth = new float[listView.Columns.Count];
            float totalWidth = 0;
            for (int ii = 0; ii < listView.Columns.Count; ii++)
            {
                ColumnHeader aHeader = listView.Columns[ii];
                columnText[ii] = aHeader.Text;
                columnWidth[ii] = aHeader.Width;
                totalWidth += columnWidth[ii];
            }

            // Widths scale in proportion to the page. Columns of 100, 120 and 100 on a page 640
            // wide become 200, 240 and 200.
            for (int ii = 0; ii < columnWidth.Length; ii++)
            {
                columnWidth[ii] = columnWidth[ii] / totalWidth * pageSize.Width;
            }
            Font headFont = new Font(System.Drawing.FontFamily.GenericSansSerif, 8, FontStyle.Bold);
            float headHeight = headFont.GetHeight(g) + 1;
            float currXPos = printingRect.Left;
            float currYPos = printingRect.Top;
            g.DrawLine(Pens.Black, currXPos, currYPos, currXPos + pageSize.Width, currYPos);
            bool needSecRow = true;
            // The header is drawn line by line. Each pass prints what fits in each column and
            // keeps the rest for another pass, which runs while any column still has text left.
            while (needSecRow)
            {
                needSecRow = false;
                for (int ii = 0; ii < listView.Columns.Count; ii++)
                {
                    ColumnHeader aHeader = listView.Columns[ii];
                    g.DrawLine(Pens.Black, currXPos, currYPos, currXPos, currYPos + headHeight);
                    if (ii == listView.Columns.Count - 1)
                    {
                        g.DrawLine(Pens.Black, currXPos + columnWidth[ii], currYPos, currXPos + columnWidth[ii], currYPos + headHeight);
                    }
                    string toDraw = columnText[ii];
                    columnText[ii] = "";
                    SizeF sizef = g.MeasureString(toDraw, headFont);
                    string temp = toDraw;
                    // Text that is too wide is cut at the last space where the first part fits.
                    // For example, "Distr Coeff" in a narrow column prints "Distr" and carries
                    // "Coeff" to the next line. Text with no space is drawn whole, and the loop
                    // still runs one more, empty, line.
                    if (sizef.Width > columnWidth[ii])
                    {
                        needSecRow = true;

                        int index = toDraw.LastIndexOf(" ");
                        while (index > 0)
                        {
                            temp = temp.Substring(0, index);
                            sizef = g.MeasureString(temp, headFont);
                            columnText[ii] = toDraw.Substring(index + 1);
                            if (sizef.Width <= columnWidth[ii])
                            {
                                break;
                            }
                            index = temp.LastIndexOf(" ");
                        }
                    }

                    StringFormat alignmentForm = new StringFormat();
                    if (aHeader.TextAlign == HorizontalAlignment.Left)
                    {
                        alignmentForm.Alignment = StringAlignment.Near;
                    }
                    else if (aHeader.TextAlign == HorizontalAlignment.Right)
                    {
                        alignmentForm.Alignment = StringAlignment.Far;
                    }
                    else
                    {
                        alignmentForm.Alignment = StringAlignment.Center;
                    }
                    RectangleF toDrawRect = new RectangleF(currXPos, currYPos, columnWidth[ii], headHeight);
                    g.DrawString(temp, headFont, Brushes.Black, toDrawRect, alignmentForm);
                    alignmentForm.Dispose();
                    currXPos += columnWidth[ii];
                }
                currXPos = printingRect.Left;
                currYPos += headHeight;
                if (currYPos >= printingRect.Bottom)
                {
                    lastPrintLine = 0;
                    e.HasMorePages = false;
                }
            }
            g.DrawLine(Pens.Black, currXPos, currYPos, currXPos + pageSize.Width, currYPos);
            headFont.Dispose();

            Font itemFont = new Font(System.Drawing.FontFamily.GenericSansSerif, 8);
            float strHeight = itemFont.GetHeight(g) + 1;
            string[] columnItemTexts = new string[listView.Columns.Count];
            // Each page redraws the header, then resumes at lastPrintLine. Each item is framed by
            // lines above and below.
            for (int ii = lastPrintLine; ii < listView.Items.Count; ii++)
            {
                ListViewItem aItem = listView.Items[ii];
                for (int colInd = 0; colInd < listView.Columns.Count; colInd++)
                {
                    columnItemTexts[colInd] = aItem.SubItems[colInd].Text;
                }
                needSecRow = true;
                g.DrawLine(Pens.Black, currXPos, currYPos, currXPos + pageSize.Width, currYPos);
                while (needSecRow)
                {
                    needSecRow = false;
                    for (int colInd = 0; colInd < listView.Columns.Count; colInd++)
                    {
                        ColumnHeader aHeader = listView.Columns[colInd];
                        g.DrawLine(Pens.Black, currXPos, currYPos, currXPos, currYPos + strHeight);
                        if (colInd == listView.Columns.Count - 1)
                        {
                            g.DrawLine(Pens.Black, currXPos + columnWidth[colInd], currYPos, currXPos + columnWidth[colInd], currYPos + strHeight);
                        }
                        string toDraw = columnItemTexts[colInd];
                        columnItemTexts[colInd] = "";
                        SizeF sizef = g.MeasureString(toDraw, itemFont);
                        string temp = toDraw;
                        if (sizef.Width > columnWidth[colInd])
                        {
                            needSecRow = true;

                            int index = toDraw.LastIndexOf(" ");
                            while (index > 0)
                            {
                                temp = temp.Substring(0, index);
                                sizef = g.MeasureString(temp, itemFont);
                                columnItemTexts[colInd] = toDraw.Substring(index + 1);
                                if (sizef.Width <= columnWidth[colInd])
                                {
                                    break;
                                }
                                index = temp.LastIndexOf(" ");
                            }
                        }
                        StringFormat alignmentForm = new StringFormat();
                        if (aHeader.TextAlign == HorizontalAlignment.Left)
                        {
                            alignmentForm.Alignment = StringAlignment.Near;
                        }
                        else if (aHeader.TextAlign == HorizontalAlignment.Right)
                        {
                            alignmentForm.Alignment = StringAlignment.Far;
                        }
                        else
                        {
                            alignmentForm.Alignment = StringAlignment.Center;
                        }
                        RectangleF toDrawRect = new RectangleF(currXPos, currYPos, columnWidth[colInd], strHeight);
                        g.DrawString(temp, itemFont, Brushes.Black, toDrawRect, alignmentForm);
                        alignmentForm.Dispose();

                        currXPos += columnWidth[colInd];
                    }
                    currXPos = printingRect.Left;
                    currYPos += strHeight;

                    if (currYPos >= printingRect.Bottom)
                    {
                        // When the page fills during an item, the next page starts with the next
                        // item, or with the same item when it still had wrapped text left. For
                        // example, overflowing inside item 30 with text pending restarts at item
                        // 30.
                        lastPrintLine = ii + 1;
                        if (lastPrintLine == listView.Items.Count)
                        {
                            lastPrintLine = 0;
                            e.HasMorePages = false;
                        }
                        else
                        {
                            if (needSecRow)
                            {
                                lastPrintLine = ii;
                            }
                            g.DrawLine(Pens.Black, currXPos, currYPos, currXPos + pageSize.Width, currYPos);
                            e.HasMorePages = true;
                            itemFont.Dispose();
                            return;
                        }
                    }
                }
                g.DrawLine(Pens.Black, currXPos, currYPos, currXPos + pageSize.Width, currYPos);
            }
            // Reaching the last item ends the job and resets lastPrintLine, so the next print or
            // preview starts from the first item.
            lastPrintLine = 0;
            e.HasMorePages = false;
            itemFont.Dispose();
        }

    }
}
