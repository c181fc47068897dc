using System;
using System.Windows.Forms;
using System.Collections;

namespace SelbeVex
{
	/// <summary>
	/// Creates sorting class for ListView
	/// Usage: ListView listView1 = new ListView();
	/// SelnoviaComparerListViewItem lv1ItemComparer = new  SelnoviaComparerListViewItem(0); //0 is the sorting column
	/// listView1.ListViewItemSorter = lv1ItemComparer;
	/// </summary>
	public class SelnoviaComparerListViewItem  : IComparer 
	{
		private int column = 0;
		private SortOrder sorting = SortOrder.Ascending;

		public SelnoviaComparerListViewItem() {
			this.column = 0;
		}

		public SelnoviaComparerListViewItem(int column) {
			this.column = column;
		}

		public int Column { 
			get {return this.column;}
			set {this.column = value;}}

		public SortOrder Sorting { 
			get {return this.sorting;}
			set {this.sorting = value;}
		}

		#region IComparer 成員

		public int Compare(object x, object y)
		{
			String xstr;
			if (((ListViewItem)x).SubItems.Count - 1 < column || ((ListViewItem)x).SubItems[column] == null)
				xstr = String.Empty;
			else
				xstr = ((ListViewItem)x).SubItems[column].Text;

			String ystr; 
			if (((ListViewItem)y).SubItems.Count - 1 < column || ((ListViewItem)y).SubItems[column] == null)
				ystr = String.Empty;
			else
				ystr = ((ListViewItem)y).SubItems[column].Text;

			if (sorting == SortOrder.Ascending){
				return String.Compare(xstr,ystr);
			}else {
				return String.Compare(ystr,xstr);
			}
		}
		#endregion
	}
}
