using System;
using System.Windows.Forms;
using System.Collections;

namespace SelbeVex
{
	/// <summary>
	/// Summary description for SelnoviaComparerListViewItem.
	/// </summary>
	public class SelnoviaComparerListViewItem : IComparer  
	{
		private int column;
		private System.Windows.Forms.SortOrder sorting = SortOrder.Ascending;

		public SelnoviaComparerListViewItem()
		{
			this.column = 0;
		}

		public SelnoviaComparerListViewItem(int column)
		{
			this.column = column;
		}

		public int Column
		{
			get
			{
				return(this.column);
			}
			set
			{
				this.column = value;
			}
		}

		public System.Windows.Forms.SortOrder Sorting
		{
			get
			{
				return(this.sorting);
			}
			set
			{
				this.sorting = value;
			}
		}

		public int Compare(Object x, Object y) 
		{
			string xs, ys;
			if ((((ListViewItem)x).SubItems.Count - 1 < this.column) || (((ListViewItem)x).SubItems[this.column]== null))
				xs = string.Empty;
			else
				xs = ((ListViewItem)x).SubItems[this.column].Text;

			if ((((ListViewItem)y).SubItems.Count - 1 < this.column) || (((ListViewItem)y).SubItems[this.column]== null))
				ys = string.Empty;
			else
				ys = ((ListViewItem)y).SubItems[this.column].Text;

			// Descending or Ascending
			if (this.sorting == SortOrder.Ascending)
				return string.Compare(xs, ys);
			else
				return string.Compare(ys, xs);
		}

	}
}
