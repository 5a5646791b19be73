/*
 * Drives the Solution Tracking viewer through its public entry points on throwaway databases and
 * checks what its tree, chart, listing table, dialogs and print document show. xUnit builds a new
 * instance for each test, so each test gets a fresh viewer; Open makes it by showing a
 * SolutionTracking on a database built from SQL rows and taking the newest open form, and Dispose
 * closes every form Open recorded. Helpers find controls by name, walk tree nodes and menu items
 * by text, and reach protected event methods and private fields through reflection. Modal dialogs
 * are answered by Answer, whose timer presses their buttons while the dialog's own message loop
 * runs.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Printing;
using System.Reflection;
using System.Windows.Forms;
using SimpleCharting;
using SolutionTrackingPresent;
using Xunit;

namespace SolutionTrackingTests
{
	/// <summary>
	/// The viewer as the host opens it, on the sample database, driven through its tree and menus.
	/// </summary>
	public class ViewerTests : IDisposable
	{
		/// <summary>
		/// The viewer opened on the plain sample rows; the Tree, Chart, Node, Click and Field
		/// helpers all act on it, while tests that need other rows call Open themselves.
		/// </summary>
		private readonly Form viewer;
		/// <summary>
		/// Every form Open returned, so Dispose can close the extra viewers some tests open as well
		/// as the main one.
		/// </summary>
		private readonly ArrayList opened = new ArrayList();

		public ViewerTests()
		{
			this.viewer = Open(TestDatabase.Sample);
		}

		/// <summary>
		/// Relies on Show leaving the new viewer as the last entry of Application.OpenForms; if it
		/// opened any other form after it, that form would be taken instead. The rows are SQL
		/// statements that TestDatabase.Create turns into a database file whose path the viewer is
		/// given.
		/// </summary>
		private Form Open(string rows)
		{
			ISolutionTracking tracking = new SolutionTracking();
			tracking.DatabasePath = TestDatabase.Create(rows);
			tracking.Show();
			Form form = Application.OpenForms[Application.OpenForms.Count - 1];
			this.opened.Add(form);
			return form;
		}

		/// <summary>
		/// Only forms recorded by Open are closed here, so a test that opens a form another way, as
		/// File &gt; New does, closes that form itself.
		/// </summary>
		public void Dispose()
		{
			foreach (Form form in this.opened)
			{
				form.Close();
				form.Dispose();
			}
		}

		private TreeView Tree
		{
			get { return TreeOf(this.viewer); }
		}

		private static TreeView TreeOf(Form form)
		{
			// Find searches all nested controls, and the first control with the name is taken;
			// none found makes the indexing throw.
			return (TreeView)form.Controls.Find("treeViewChartSelect", true)[0];
		}

		private SChart Chart
		{
			get { return (SChart)this.viewer.Controls.Find("sChartDisplay", true)[0]; }
		}

		private TreeNode Node(params string[] texts)
		{
			// The path starts under the root node, so Node("Case 1") is a case node and later
			// texts go one level deeper each.
			return Descend(this.Tree.Nodes[0], texts);
		}

		private static TreeNode Descend(TreeNode node, string[] texts)
		{
			foreach (string text in texts)
			{
				TreeNode child = null;
				// Matching is on exact text; when two children share a text, the last one wins.
				foreach (TreeNode candidate in node.Nodes)
					if (candidate.Text == text)
						child = candidate;
				// Failing here names the missing text and its parent, which is clearer than a null
				// reference on the next step.
				Assert.True(child != null, "no node " + text + " under " + node.Text);
				node = child;
			}
			return node;
		}

		private void Click(params string[] menuTexts)
		{
			Click(this.viewer.Menu, menuTexts);
		}

		/// <summary>
		/// Each text is looked up among the items of the menu reached so far; a text that matches
		/// nothing leaves the search at the previous level, and the final cast needs at least one
		/// match, since a MainMenu is not a MenuItem. The inner loop keeps going over the
		/// collection it started with after menu is reassigned.
		/// </summary>
		private static void Click(Menu menu, params string[] menuTexts)
		{
			foreach (string text in menuTexts)
				foreach (MenuItem item in menu.MenuItems)
					if (item.Text == text)
						menu = item;
			((MenuItem)menu).PerformClick();
		}

		/// <summary>
		/// Chart > New Chart on the node, as a double click does.
		/// </summary>
		private void Draw(TreeNode node)
		{
			// The viewer's New Chart command works on the selected node, so selection must be set
			// before the click.
			this.Tree.SelectedNode = node;
			this.Click("&Chart", "&New Chart");
		}

		private ArrayList Legends()
		{
			ArrayList legends = new ArrayList();
			// Any chart that is not a LineChart is taken to be a BlockChart; the legend order is
			// the order GetCharts returns.
			foreach (object chart in this.Chart.GetCharts())
				legends.Add(chart is LineChart ? ((LineChart)chart).LegendText : ((BlockChart)chart).LegendText);
			return legends;
		}

		/// <summary>
		/// Does the action while a timer answers each modal window it opens, as the user would,
		/// and tells how many it answered.
		/// </summary>
		private static int Answer(Action action, Action<Form> answer)
		{
			int answered = 0;
			Form last = null;
			// This Windows Forms timer ticks on the UI thread, so it only gets a turn while the
			// action is in a message loop, such as the one ShowDialog runs; a dialog that never
			// opens leaves the count at 0.
			using (Timer timer = new Timer())
			{
				timer.Interval = 50;
				timer.Tick += delegate
				{
					foreach (Form form in Application.OpenForms)
						if (form.Modal && form != last)
						{
							last = form;
							answered++;
							answer(form);
							// One window at most is answered per tick; a second dialog is picked
							// up on the next 50 ms tick.
							return;
						}
				};
				timer.Start();
				action();
			}
			return answered;
		}

		/// <summary>
		/// Clicks the button with this text, in a question box or in one of the viewer's dialogs.
		/// </summary>
		private static void Press(Form form, string text)
		{
			// Only the form's direct children are searched, so a button nested inside a panel
			// would not be found; every matching button is clicked.
			foreach (Control control in form.Controls)
				if (control is Button && control.Text == text)
					((Button)control).PerformClick();
		}

		private static Action<Form> Press(string text)
		{
			// Lets tests pass a plain button press straight to Answer, as in Answer(action,
			// Press("Yes")).
			return delegate(Form form) { Press(form, text); };
		}

		/// <summary>
		/// Calls a control's protected On... method, as Windows does for the event.
		/// </summary>
		private static void Raise(object target, string method, EventArgs args)
		{
			// Looks up the method on the target's runtime type; the one EventArgs argument goes in
			// a single-element array because Invoke takes the parameter list.
			target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, new object[] { args });
		}

		/// <summary>
		/// A press on the node, which the tree has not selected yet, prepares the payload that
		/// DoDragDrop carries; the chart then gets it.
		/// </summary>
		private void Drop(TreeNode node)
		{
			// Bounds only hold the node's place once it is laid out in view, so the node is
			// scrolled into view before its corner is pressed.
			node.EnsureVisible();
			Raise(this.Tree, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, node.Bounds.X, node.Bounds.Y, 0));
			// The payload is read from the viewer's private dragData field that the mouse down
			// just filled, so the two Raise calls must run in this order.
			Raise(this.Chart, "OnDragDrop", new DragEventArgs(new DataObject(Field("dragData")), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
		}

		private object Field(string name)
		{
			// Reads a private instance field of the viewer by reflection; a wrong name gives a
			// null FieldInfo and the call throws.
			return this.viewer.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(this.viewer);
		}

		[Fact]
		public void ShowOpensTheViewerWithTheDatabaseCasesInItsTree()
		{
			Assert.True(this.viewer.Visible);
			Assert.Equal("Solution Tracking", this.Tree.Nodes[0].Text);
			Assert.Equal(new[] { "Case 1", "Case 2" }, Texts(this.Tree.Nodes[0].Nodes));
			// Sample rows give two cases, each with the three data groups, and pools POOL1 and
			// POOL2 under the quality values.
			Assert.Equal(new[] { "Run Data", "Quality Data", "Distribution Data" }, Texts(Node("Case 1").Nodes));
			Assert.Equal(new[] { "POOL1", "POOL2" }, Texts(Node("Case 1", "Quality Data", "Quality Values", "By Pools").Nodes));
		}

		[Fact]
		public void ModelsAndPeriodsAddTreeLevelsAboveTheChartNodes()
		{
			string[] qualityLeaves = { "Quality Change By Occurance", "Quality Change By Relative Change", "Quality Values", "Out of Tolerance Property Values" };
			const string oneModel = "INSERT INTO Descriptions VALUES ('Model', 'M1', 'Model one');";
			// The appended SQL inserts rows into Descriptions; each Open below makes its own
			// database and viewer, all closed by Dispose.
			const string periods = "INSERT INTO Descriptions VALUES ('Period', 'P1', 'Period one'), ('Period', 'P2', 'Period two');";
			// A single model adds no level.
			Assert.Equal(qualityLeaves, Children(Open(TestDatabase.Sample + oneModel), "Case 1", "Quality Data"));
			// With periods present, the period names form the level under each data group, even
			// with one model.
			Assert.Equal(new[] { "Period one", "Period two" }, Children(Open(TestDatabase.Sample + oneModel + periods), "Case 1", "Distribution Data"));
			Assert.Equal(qualityLeaves, Children(Open(TestDatabase.Sample + periods), "Case 1", "Quality Data", "Period two"));

			// Two models add a model level above the period level, so chart nodes sit four levels
			// under the case.
			Form models = Open(TestDatabase.Sample + oneModel + periods + "INSERT INTO Descriptions VALUES ('Model', 'M2', 'Model two');");
			Assert.Equal(new[] { "Model one", "Model two" }, Children(models, "Case 2", "Quality Data"));
			Assert.Equal(new[] { "Coefficient From Pool", "Coefficient To Pool", "Out of Tolerance Distribution Values" },
				Children(models, "Case 2", "Distribution Data", "Model two", "Period one"));
		}

		private static string[] Children(Form form, params string[] path)
		{
			return Texts(Descend(TreeOf(form).Nodes[0], path).Nodes);
		}

		[Fact]
		public void ShowInFrameOpensTheViewerInsideTheHostWindow()
		{
			using (Form host = new Form())
			{
				host.Show();
				ISolutionTracking tracking = new SolutionTracking();
				tracking.DatabasePath = TestDatabase.Create(TestDatabase.Sample);
				// ShowInFrame returns a window handle; Control.FromHandle maps it back to the
				// managed form so its parent, docking and tree can be checked.
				Form embedded = (Form)Control.FromHandle(tracking.ShowInFrame(host.Handle));
				Assert.Same(host, embedded.Parent);
				Assert.False(embedded.TopLevel);
				Assert.Equal(DockStyle.Fill, embedded.Dock);
				Assert.Equal(2, ((TreeView)embedded.Controls.Find("treeViewChartSelect", true)[0]).Nodes[0].Nodes.Count);

				// The host window shows the viewer's menu, and its items reach the viewer.
				Assert.Equal("&File", host.Menu.MenuItems[0].Text);
				// Exit chosen from the host's menu disposes the embedded viewer, which shows the
				// menu items still call into the viewer.
				Click(host.Menu, "&File", "&Exit");
				Assert.True(embedded.IsDisposed);
			}
		}

		[Fact]
		public void RunDataChartPlotsAMeasureWithPostMipPassesApart()
		{
			Draw(Node("Case 2", "Run Data", "LP Iterations"));
			// Case 2 has passes both before and after MIP, so the one measure is split into two
			// series named with each suffix.
			Assert.Equal(new[] { "Case 2 LP Iterations(PreMip)", "Case 2 LP Iterations(PostMip)" }, Legends().ToArray());
			Axis values = this.Chart.GetAxis(1, false);
			Assert.Equal("LP Iterations", values.Title);
			// The value axis spans 11 to 15 for the sample's LP iteration counts.
			Assert.Equal(11, values.StartValue);
			Assert.Equal(15, values.EndValue);
		}

		[Fact]
		public void QualityValueChartFillsThePassesTheQualityWasNotStoredAt()
		{
			Node("Case 1", "Quality Data", "Quality Values").Expand();
			Draw(Node("Case 1", "Quality Data", "Quality Values", "By Pools", "POOL1", "SUL"));
			Assert.Equal(new[] { "SULPOOL1" }, Legends().ToArray());
			// Axis 0 runs to pass 4 although the quality was stored at fewer passes, which the
			// test name says are filled in.
			Assert.Equal(4, this.Chart.GetAxis(0, false).EndValue);
			Assert.Equal(2, this.Chart.GetAxis(1, false).EndValue);

			// The pool node plots one series for each of its qualities on the shared tag.
			Draw(Node("Case 1", "Quality Data", "Quality Values", "By Pools", "POOL1"));
			Assert.Equal(new[] { "APIPOOL1", "SULPOOL1" }, Legends().ToArray());
		}

		[Fact]
		public void QualityChangeChartRanksByOccurrenceAndPadsItsChangeAxisEvenly()
		{
			Draw(Node("Case 1", "Quality Data", "Quality Change By Occurance", "Top 15"));
			Assert.Equal("Top 15 Sorted By Occur", this.Chart.Title);
			Assert.Equal(new[] { "Total Relative Change", "Occurrence" }, Legends().ToArray());
			// Changes run from 0 (SULPOOL2) to 0.75 (SULPOOL1: 0.5 before pass 1, 2 after pass 3).
			Axis change = this.Chart.GetAxis(1, false);
			// The worked range 0 to 0.75 padded by a tenth of its span, 0.075, on each side gives
			// -0.075 to 0.825; the last argument compares to nine decimal places.
			Assert.Equal(-0.075, change.StartValue, 9);
			Assert.Equal(0.825, change.EndValue, 9);
			// The secondary axis counts occurrences and ends at 3.
			Assert.Equal(3, this.Chart.GetAxis(1, true).EndValue);
		}

		[Fact]
		public void DistributionChartWidensTheAxisOfAFlatCoefficient()
		{
			Node("Case 1", "Distribution Data", "Coefficient From Pool").Expand();
			Draw(Node("Case 1", "Distribution Data", "Coefficient From Pool", "POOL1", "DEST1"));
			Assert.Equal("Distr Coeff From Pool POOL1", this.Chart.Title);
			Assert.Equal(new[] { "DEST1" }, Legends().ToArray());
			Assert.Equal(0, this.Chart.GetAxis(1, false).StartValue);
			// The asserted span is what the viewer widens a series that does not vary to.
			Assert.Equal(0.8, this.Chart.GetAxis(1, false).EndValue, 9);
		}

		[Fact]
		public void OutOfToleranceTablesListTheLastPass()
		{
			Draw(Node("Case 1", "Quality Data", "Out of Tolerance Property Values"));
			ListView table = Table();
			// A listing table replaces the chart, which is hidden while the table shows.
			Assert.False(this.Chart.Visible);
			// Rows sorts its strings, so these checks do not depend on the table's order.
			Assert.Equal(new[] { "POOL1 API 30.000", "POOL2 SUL 8.000" }, Rows(table));

			Draw(Node("Case 1", "Distribution Data", "Out of Tolerance Distribution Values"));
			Assert.Equal(new[] { "POOL1 DEST1 0.400", "POOL1 DEST2 0.250" }, Rows(table));
		}

		[Fact]
		public void ZoomMenuScalesTheChart()
		{
			Click("&View", "Zoom &In", "200%");
			// ZoomRate 2 stands for 200 percent and 1 for 100 percent.
			Assert.Equal(2, this.Chart.ZoomRate);
			Click("&View", "Zoom &Out", "100%");
			Assert.Equal(1, this.Chart.ZoomRate);
		}

		[Fact]
		public void QualityChangeChartRanksByRelativeChangeOverTheChosenRange()
		{
			Answer(() => Draw(Node("Case 1", "Quality Data", "Quality Change By Relative Change", "From...To...")), delegate(Form form)
			{
				// SetText fills the named text box of the range dialog before OK confirms it.
				DialogTests.SetText(form, "txtFrom", "2");
				DialogTests.SetText(form, "txtTo", "3");
				Press(form, "OK");
			});
			// Ranks 2 and 3 by change are APIPOOL1 (|30 - 20| / 30) and SULPOOL2 (0), seen once each.
			Assert.Equal("From 2 To 3 Sorted By Change", this.Chart.Title);
			// The largest change in ranks 2 and 3 is 10 / 30 = 1/3; padding by a tenth of the span
			// from 0 ends the axis at 1.1 / 3.
			Assert.Equal(1.1 / 3, this.Chart.GetAxis(1, false).EndValue, 9);
			Assert.Equal(2, this.Chart.GetAxis(1, true).EndValue);

			// Rank 1 alone, SULPOOL1's 0.75, is drawn on an axis from 0, padded.
			Answer(() => Draw(Node("Case 1", "Quality Data", "Quality Change By Relative Change", "From...To...")), delegate(Form form)
			{
				// Only the upper field is set, so the lower bound shown in the dialog is kept.
				DialogTests.SetText(form, "txtTo", "1");
				Press(form, "OK");
			});
			Assert.Equal(-0.075, this.Chart.GetAxis(1, false).StartValue, 9);

			Answer(() => Click("&Chart", "&Maximum Quality Entries"), delegate(Form form)
			{
				DialogTests.SetText(form, "txtMaxEntries", "2");
				Press(form, "OK");
			});
			// With at most two entries per chart, the occurrence node offers Top, 2nd and 3rd
			// groups of two plus the custom range, for each case.
			Assert.Equal(new[] { "Top 2", "2nd 2", "3rd 2", "From...To..." }, Texts(Node("Case 2", "Quality Data", "Quality Change By Occurance").Nodes));
			Draw(Node("Case 1", "Quality Data", "Quality Change By Occurance", "2nd 2"));
			Assert.Equal("2nd 2 Sorted By Occur", this.Chart.Title);
		}

		[Fact]
		public void DoubleClickOnFromToShowsTheDialogOnce()
		{
			TreeNode node = Node("Case 1", "Quality Data", "Quality Change By Relative Change", "From...To...");
			this.Tree.SelectedNode = node;
			// The platform raises MouseDown with two clicks, then DoubleClick, for one double click.
			int shown = Answer(delegate
			{
				// A click count of 2 is how the platform reports the second press of a double
				// click; the viewer must not also open the dialog for it.
				Raise(this.Tree, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 2, node.Bounds.X, node.Bounds.Y, 0));
				Raise(this.Tree, "OnDoubleClick", EventArgs.Empty);
			}, Press("OK"));
			Assert.Equal(1, shown);
			// OK on the unchanged dialog gives the range 1 to 3.
			Assert.Equal("From 1 To 3 Sorted By Change", this.Chart.Title);
		}

		[Fact]
		public void DistributionPoolChartsPlotEachCoefficientOfThePool()
		{
			Node("Case 1", "Distribution Data", "Coefficient From Pool").Expand();
			Draw(Node("Case 1", "Distribution Data", "Coefficient From Pool", "POOL1"));
			Assert.Equal(new[] { "DEST1", "DEST2" }, Legends().ToArray());

			Node("Case 1", "Distribution Data", "Coefficient To Pool").Expand();
			Draw(Node("Case 1", "Distribution Data", "Coefficient To Pool", "DEST2"));
			// Coefficient To Pool nodes are named by destination and plot the source pools that
			// feed it.
			Assert.Equal("Distr Coeff To Pool DEST2", this.Chart.Title);
			Assert.Equal(new[] { "POOL1" }, Legends().ToArray());
		}

		[Fact]
		public void ListingTableColumnClickSortsOneWayThenTheOther()
		{
			Draw(Node("Case 1", "Distribution Data", "Out of Tolerance Distribution Values"));
			ListView table = Table();
			// Clicking column 2, the value column, sorts rows by value; the first click puts 0.250
			// (DEST2) before 0.400 (DEST1), the second reverses it.
			Raise(table, "OnColumnClick", new ColumnClickEventArgs(2));
			// Column keeps the table's order, unlike Rows, which is why sort order is read through
			// it.
			Assert.Equal(new[] { "DEST2", "DEST1" }, Column(table, 1));
			Raise(table, "OnColumnClick", new ColumnClickEventArgs(2));
			Assert.Equal(new[] { "DEST1", "DEST2" }, Column(table, 1));

			// A table opened after a sort lists every row; an error box would be answered and fail.
			Answer(() => Draw(Node("Case 1", "Distribution Data", "Out of Tolerance Distribution Values")), Press("OK"));
			Assert.Equal(new[] { "POOL1 DEST1 0.400", "POOL1 DEST2 0.250" }, Rows(table));
		}

		[Fact]
		public void AddChartAndDropAddSeriesNewChartReplacesAndClearEmpties()
		{
			Draw(Node("Case 1", "Run Data", "LP Iterations"));
			this.Tree.SelectedNode = Node("Case 1", "Run Data", "Objective Function");
			// Add Chart asks for confirmation, and Yes adds the second measure beside the first on
			// its own secondary axis.
			Answer(() => Click("&Chart", "&Add Chart"), Press("Yes"));
			Assert.Equal(new[] { "Case 1 LP Iterations", "Case 1 Objective Function" }, Legends().ToArray());
			Assert.Equal("Objective Function", this.Chart.GetAxis(1, true).Title);

			// A quality dropped on run data asks before it replaces them; another quality is added.
			Node("Case 1", "Quality Data", "Quality Values").Expand();
			// Drop reads the payload the mouse down prepares, so it runs inside Answer to press
			// Yes on the replace question.
			Answer(() => Drop(Node("Case 1", "Quality Data", "Quality Values", "By Pools", "POOL1", "SUL")), Press("Yes"));
			Assert.Equal(new[] { "SULPOOL1" }, Legends().ToArray());
			Drop(Node("Case 1", "Quality Data", "Quality Values", "By Qualities", "API", "POOL1"));
			Assert.Equal(new[] { "SULPOOL1", "APIPOOL1" }, Legends().ToArray());

			// New Chart replaces whatever the chart holds instead of adding to it.
			Draw(Node("Case 2", "Run Data", "Objective Function"));
			Assert.Equal(new[] { "Case 2 Objective Function(PreMip)", "Case 2 Objective Function(PostMip)" }, Legends().ToArray());
			Answer(() => Click("&Chart", "&Clear Chart"), Press("Yes"));
			Assert.Empty(this.Chart.GetCharts());
		}

		[Fact]
		public void ChartOptionsReachTheChart()
		{
			Draw(Node("Case 1", "Run Data", "LP Iterations"));
			Answer(() => Click("&Chart", "Change Scale..."), delegate(Form form)
			{
				DialogTests.SetText(form, "txtYStart", "0");
				DialogTests.SetText(form, "txtYEnd", "100");
				Press(form, "OK");
			});
			Assert.Equal(100, this.Chart.GetAxis(1, false).EndValue);

			Answer(() => Click("&Chart", "&Legend Option..."), delegate(Form form)
			{
				((ComboBox)form.Controls.Find("cmbLegendOption", true)[0]).SelectedItem = LegendOptionType.BottomInLastSubPlot;
				Press(form, "OK");
			});
			Assert.Equal(LegendOptionType.BottomInLastSubPlot, this.Chart.LegendOption);

			Answer(() => Click("&Chart", "Color And Marker &List..."), delegate(Form form)
			{
				((ComboBox)form.Controls.Find("combMarker", true)[0]).SelectedIndex = (int)MarkerStyleType.TriangleMarker;
				Press(form, "OK");
			});
			Draw(Node("Case 1", "Run Data", "Objective Function"));
			Assert.Equal(MarkerStyleType.TriangleMarker, ((LineChart)new ArrayList(this.Chart.GetCharts())[0]).DataMarkerStyle);
		}

		[Fact]
		public void PrintLaysTheListingTableOutOverPages()
		{
			Draw(Node("Case 1", "Quality Data", "Out of Tolerance Property Values"));
			// The viewer's private print document is driven directly, so no printer is needed.
			object document = Field("printDocument");
			using (Bitmap page = new Bitmap(400, 400))
			using (Graphics graphics = Graphics.FromImage(page))
			{
				// A page with room for the header and half a row takes one row; the other goes on the next.
				int height = (int)((new Font(FontFamily.GenericSansSerif, 8).GetHeight(graphics) + 1) * 1.5);
				foreach (bool morePages in new[] { true, false })
				{
					// The same document is raised twice; it keeps its place between calls, so the
					// first page prints one of the two rows and reports more pages, and the second
					// prints the other and reports none.
					PrintPageEventArgs shortPage = new PrintPageEventArgs(graphics, new Rectangle(10, 10, 300, height), new Rectangle(0, 0, 400, 400), null);
					Raise(document, "OnPrintPage", shortPage);
					Assert.Equal(morePages, shortPage.HasMorePages);
				}
			}
		}

		[Fact]
		public void FileNewOpensASecondViewerOnTheSameDatabase()
		{
			int open = Application.OpenForms.Count;
			Click("&File", "New");
			Form second = Application.OpenForms[Application.OpenForms.Count - 1];
			Assert.Equal(open + 1, Application.OpenForms.Count);
			// The second viewer has the same caption and the same cases as the first, so it reads
			// the same database.
			Assert.Equal(this.viewer.Text, second.Text);
			Assert.Equal(new[] { "Case 1", "Case 2" }, Texts(TreeOf(second).Nodes[0].Nodes));
			second.Close();
		}

		private ListView Table()
		{
			// The listing table is looked for among the chart's siblings; none there throws so the
			// test fails with a clear message.
			foreach (Control control in this.Chart.Parent.Controls)
				if (control is ListView)
					return (ListView)control;
			throw new InvalidOperationException("no listing table");
		}

		private static string[] Rows(ListView table)
		{
			ArrayList rows = new ArrayList();
			foreach (ListViewItem item in table.Items)
				rows.Add(item.Text + " " + item.SubItems[1].Text + " " + item.SubItems[2].Text);
			rows.Sort();
			return (string[])rows.ToArray(typeof(string));
		}

		private static string[] Column(ListView table, int column)
		{
			ArrayList texts = new ArrayList();
			foreach (ListViewItem item in table.Items)
				texts.Add(item.SubItems[column].Text);
			return (string[])texts.ToArray(typeof(string));
		}

		private static string[] Texts(TreeNodeCollection nodes)
		{
			ArrayList texts = new ArrayList();
			foreach (TreeNode node in nodes)
				texts.Add(node.Text);
			return (string[])texts.ToArray(typeof(string));
		}
	}
}
