/*
 * Checks small viewer helpers: equality of chart node tags used as Hashtable keys, the ListView
 * column comparer, Util.FindAll over a SolutionInfo array, and whether the colour and marker
 * dialog hands back edits. Tags compare by kind and by values, so a tag changed after insertion no
 * longer matches its stored entry. The comparer's order depends on the column types and the
 * per-column descending flags passed in, which the test changes between sorts.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using PimsSolutionTracking;
using SimpleCharting;
using SolutionTrackingPresent;
using Xunit;

namespace SolutionTrackingTests
{
	public class ViewerClassTests
	{
		[Fact]
		public void NodeDataIsEqualByKindAndValues()
		{
			QTValueChartNodeData tag = new QTValueChartNodeData(1, "M", "P", PIMSType.XPIMS);
			tag.PoolName = "POOL1";
			tag.QualityName = "SUL";
			QTValueChartNodeData same = new QTValueChartNodeData(1, "M", "P", PIMSType.XPIMS);
			same.PoolName = "POOL1";
			same.QualityName = "SUL";
			Hashtable drawn = new Hashtable();
			drawn.Add(tag, tag);
			// A separate tag with the same values finds the entry, so lookup goes by value
			// equality, not by reference.
			Assert.True(drawn.ContainsKey(same));

			// The shared tag rewritten for the next quality is not found under its old values.
			tag.QualityName = "API";
			// The stored key was changed after insertion, so a lookup under its new values misses.
			Assert.False(drawn.ContainsKey(tag));
			Assert.False(tag.Equals(same));

			// Equal values are not enough, because tags of different kinds do not match.
			Assert.False(new RunChartNodeData(1, "", "", PIMSType.PIMS).Equals(new QTBarChartNodeData(1, "", "", PIMSType.PIMS)));
			DistributionChartNodeData from = new DistributionChartNodeData(1, "", "", PIMSType.PIMS);
			DistributionChartNodeData to = new DistributionChartNodeData(1, "", "", PIMSType.PIMS);
			to.ToGroup = true;
			// ToGroup alone is enough to tell two distribution tags apart.
			Assert.False(from.Equals(to));
			// Pool starts as the empty string, not null.
			Assert.Equal("", from.Pool);
		}

		[Fact]
		public void ListViewItemComparerSortsNumbersTextAndDescending()
		{
			ListViewItem[] items = { Item("b", "10.5"), Item("a", "9"), Item("c", "100") };
			// One entry per column: text, then number, and no type for a third column that the
			// items have no sub-item for.
			Type[] types = { typeof(string), typeof(double), null };
			// Every flag starts false, so each column sorts ascending until a flag is changed.
			bool[] descending = new bool[3];

			Array.Sort(items, new ListViewItemComparer(types, descending, 1));
			// As numbers, 9 < 10.5 < 100, which gives a, b, c.
			Assert.Equal("a b c", Join(items));

			Array.Sort(items, new ListViewItemComparer(types, descending, 0));
			Assert.Equal("a b c", Join(items));

			// Numbers as text would put "100" before "9".
			types[1] = null;
			Array.Sort(items, new ListViewItemComparer(types, descending, 1));
			// Compared character by character, "10.5" comes before "100", which comes before "9",
			// giving b, c, a.
			Assert.Equal("b c a", Join(items));

			descending[0] = true;
			Array.Sort(items, new ListViewItemComparer(types, descending, 0));
			// descending[0] reverses column 0 only.
			Assert.Equal("c b a", Join(items));
		}

		[Fact]
		public void FindAllCastsEachElementOfASolutionInfoArray()
		{
			Array rows = new SolutionInfo[]
			{
				new QualityInfo(1, 1, 1, "", "", "POOL1", "SUL", 0),
				new QualityInfo(1, 1, 2, "", "", "POOL2", "SUL", 0),
				new QualityInfo(1, 1, 3, "", "", "POOL1", "SUL", 0)
			};
			// The predicate is typed on QualityInfo, so each element of the untyped array is cast
			// first. Matches keep their order, which makes the second match the pass-3 row.
			QualityInfo[] found = Util.FindAll(rows, delegate(QualityInfo d) { return d.RecursedPool == "POOL1"; });
			Assert.Equal(2, found.Length);
			Assert.Equal(3, found[1].RecursionPass);
		}

		[Fact]
		public void ColorAndMarkerListHandsBackEditsOnlyAfterOk()
		{
			Color[] colors = { Color.Magenta, Color.Blue, Color.Red, Color.Green, Color.Aqua, Color.Gray };
			MarkerStyleType[] markers = { MarkerStyleType.CircleMarker, MarkerStyleType.RectangleMarker,
				MarkerStyleType.RectangleMarker, MarkerStyleType.RectangleMarker };

			FrmColorMarkerList cancelled = Pick(colors, markers, MarkerStyleType.TriangleMarker, "btnCancel");
			Assert.NotEqual(DialogResult.OK, cancelled.DialogResult);
			// Cancel leaves the caller's array as it was.
			Assert.Equal(MarkerStyleType.CircleMarker, markers[0]);

			FrmColorMarkerList accepted = Pick(colors, markers, MarkerStyleType.TriangleMarker, "btnOK");
			Assert.Equal(DialogResult.OK, accepted.DialogResult);
			Assert.Equal(MarkerStyleType.TriangleMarker, accepted.MarkerStyles[0]);
			// Even after OK the caller's array is unchanged, and the new marker appears only in
			// MarkerStyles.
			Assert.Equal(MarkerStyleType.CircleMarker, markers[0]);
		}

		private static FrmColorMarkerList Pick(Color[] colors, MarkerStyleType[] markers, MarkerStyleType marker, string button)
		{
			FrmColorMarkerList form = new FrmColorMarkerList(colors, colors, markers, markers);
			form.Show();
			((ComboBox)form.Controls.Find("combMarker", true)[0]).SelectedIndex = (int)marker;
			((Button)form.Controls.Find(button, true)[0]).PerformClick();
			// The form is disposed before returning, yet the tests still read DialogResult and
			// MarkerStyles from it afterwards.
			form.Dispose();
			return form;
		}

		private static ListViewItem Item(string text, string value)
		{
			ListViewItem item = new ListViewItem(text);
			item.SubItems.Add(value);
			return item;
		}

		private static string Join(ListViewItem[] items)
		{
			// Reads exactly the first three items.
			return items[0].Text + " " + items[1].Text + " " + items[2].Text;
		}
	}
}
