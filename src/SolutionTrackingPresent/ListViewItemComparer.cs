using System;
using System.Collections;
using System.Windows.Forms;

namespace SolutionTrackingPresent
{
	/// <summary>
	/// Sorts the listing table on one column: as numbers where the column's type is double (the
	/// tables write values in the current culture), as text otherwise, and in descending order
	/// where that column's flag is set.
	/// </summary>
	public class ListViewItemComparer : IComparer
	{
		private Type[] columnTypeArr;
		private bool[] sortDescendingArr;
		private int column;

		public ListViewItemComparer(Type[] columnTypeArr, bool[] sortDescendingArr, int column)
		{
			this.columnTypeArr = columnTypeArr;
			this.sortDescendingArr = sortDescendingArr;
			this.column = column;
		}

		public int Compare(object x, object y)
		{
			string xText = ((ListViewItem)x).SubItems[this.column].Text;
			string yText = ((ListViewItem)y).SubItems[this.column].Text;
			int result;
			if(this.columnTypeArr[this.column] == typeof(double))
			{
				result = double.Parse(xText).CompareTo(double.Parse(yText));
			}
			else
			{
				result = string.Compare(xText, yText);
			}
			return this.sortDescendingArr[this.column] ? -result : result;
		}
	}
}
