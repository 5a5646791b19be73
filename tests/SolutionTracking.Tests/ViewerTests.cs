using System;
using System.Collections;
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
		private readonly Form viewer;

		public ViewerTests()
		{
			ISolutionTracking tracking = new SolutionTracking();
			tracking.DatabasePath = TestDatabase.Create(TestDatabase.Sample);
			tracking.Show();
			this.viewer = Application.OpenForms[Application.OpenForms.Count - 1];
		}

		public void Dispose()
		{
			this.viewer.Close();
			this.viewer.Dispose();
		}

		private TreeView Tree
		{
			get { return (TreeView)this.viewer.Controls.Find("treeViewChartSelect", true)[0]; }
		}

		private SChart Chart
		{
			get { return (SChart)this.viewer.Controls.Find("sChartDisplay", true)[0]; }
		}

		private TreeNode Node(params string[] texts)
		{
			TreeNode node = this.Tree.Nodes[0];
			foreach (string text in texts)
			{
				TreeNode child = null;
				foreach (TreeNode candidate in node.Nodes)
					if (candidate.Text == text)
						child = candidate;
				Assert.True(child != null, "no node " + text + " under " + node.Text);
				node = child;
			}
			return node;
		}

		private void Click(params string[] menuTexts)
		{
			Menu menu = this.viewer.Menu;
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
			this.Tree.SelectedNode = node;
			this.Click("&Chart", "&New Chart");
		}

		private ArrayList Legends()
		{
			ArrayList legends = new ArrayList();
			foreach (object chart in this.Chart.GetCharts())
				legends.Add(chart is LineChart ? ((LineChart)chart).LegendText : ((BlockChart)chart).LegendText);
			return legends;
		}

		[Fact]
		public void ShowOpensTheViewerWithTheDatabaseCasesInItsTree()
		{
			Assert.True(this.viewer.Visible);
			Assert.Equal("Solution Tracking", this.Tree.Nodes[0].Text);
			Assert.Equal(new[] { "Case 1", "Case 2" }, Texts(this.Tree.Nodes[0].Nodes));
			Assert.Equal(new[] { "Run Data", "Quality Data", "Distribution Data" }, Texts(Node("Case 1").Nodes));
			Assert.Equal(new[] { "POOL1", "POOL2" }, Texts(Node("Case 1", "Quality Data", "Quality Values", "By Pools").Nodes));
		}

		[Fact]
		public void ShowInFrameOpensTheViewerInsideTheHostWindow()
		{
			using (Form host = new Form())
			{
				host.Show();
				ISolutionTracking tracking = new SolutionTracking();
				tracking.DatabasePath = TestDatabase.Create(TestDatabase.Sample);
				Form embedded = (Form)Control.FromHandle(tracking.ShowInFrame(host.Handle));
				Assert.Same(host, embedded.Parent);
				Assert.False(embedded.TopLevel);
				Assert.Equal(DockStyle.Fill, embedded.Dock);
				Assert.Equal(2, ((TreeView)embedded.Controls.Find("treeViewChartSelect", true)[0]).Nodes[0].Nodes.Count);
			}
		}

		[Fact]
		public void RunDataChartPlotsAMeasureWithPostMipPassesApart()
		{
			Draw(Node("Case 2", "Run Data", "LP Iterations"));
			Assert.Equal(new[] { "Case 2 LP Iterations(PreMip)", "Case 2 LP Iterations(PostMip)" }, Legends().ToArray());
			Axis values = this.Chart.GetAxis(1, false);
			Assert.Equal("LP Iterations", values.Title);
			Assert.Equal(11, values.StartValue);
			Assert.Equal(15, values.EndValue);
		}

		[Fact]
		public void QualityValueChartFillsThePassesTheQualityWasNotStoredAt()
		{
			Node("Case 1", "Quality Data", "Quality Values").Expand();
			Draw(Node("Case 1", "Quality Data", "Quality Values", "By Pools", "POOL1", "SUL"));
			Assert.Equal(new[] { "SULPOOL1" }, Legends().ToArray());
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
			Assert.Equal(-0.075, change.StartValue, 9);
			Assert.Equal(0.825, change.EndValue, 9);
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
			Assert.Equal(0.8, this.Chart.GetAxis(1, false).EndValue, 9);
		}

		[Fact]
		public void OutOfToleranceTablesListTheLastPass()
		{
			Draw(Node("Case 1", "Quality Data", "Out of Tolerance Property Values"));
			ListView table = Table();
			Assert.False(this.Chart.Visible);
			Assert.Equal(new[] { "POOL1 API 30.000", "POOL2 SUL 8.000" }, Rows(table));

			Draw(Node("Case 1", "Distribution Data", "Out of Tolerance Distribution Values"));
			Assert.Equal(new[] { "POOL1 DEST1 0.400", "POOL1 DEST2 0.250" }, Rows(table));
		}

		[Fact]
		public void ZoomMenuScalesTheChart()
		{
			Click("&View", "Zoom &In", "200%");
			Assert.Equal(2, this.Chart.ZoomRate);
			Click("&View", "Zoom &Out", "100%");
			Assert.Equal(1, this.Chart.ZoomRate);
		}

		private ListView Table()
		{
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

		private static string[] Texts(TreeNodeCollection nodes)
		{
			ArrayList texts = new ArrayList();
			foreach (TreeNode node in nodes)
				texts.Add(node.Text);
			return (string[])texts.ToArray(typeof(string));
		}
	}
}
