using System;
using System.Windows.Forms;
using System.Collections;

namespace SelbeVex
{
	/// <summary>
	/// Summary description for SelnoviaComPortNameListViewItemComparer.
	/// </summary>
	public class SelnoviaComPortNameListViewItemComparer : IComparer  
	{
		private int column;
		private System.Windows.Forms.SortOrder sorting = SortOrder.Ascending;
		private string comPortNamePerfix = "Port";

		public SelnoviaComPortNameListViewItemComparer()
		{
			this.column = 0;
		}

		public SelnoviaComPortNameListViewItemComparer(int column)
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

		public string ComPortNamePrefix
		{
			get
			{
				return(this.comPortNamePerfix);
			}
			set
			{
				this.comPortNamePerfix = value;
			}
		}

		public int Compare(Object x, Object y) 
		{
			if (this.column < 0)
				return 0;

			if ((((ListViewItem)x).SubItems.Count - 1 < this.column) || (((ListViewItem)x).SubItems[this.column]== null))
				return 0;

			string xt = ((ListViewItem)x).SubItems[this.column].Text;
			if ((((ListViewItem)y).SubItems.Count - 1 < this.column) || (((ListViewItem)y).SubItems[this.column]== null))
				return 0;
			string yt = ((ListViewItem)y).SubItems[this.column].Text;

			int xv = 0;
			int yv = 0;
			if ((xt.Length < this.comPortNamePerfix.Length) || (yt.Length < this.comPortNamePerfix.Length))
				return 0;
			if (false == int.TryParse(xt.Substring(this.comPortNamePerfix.Length, xt.Length - this.comPortNamePerfix.Length), out xv))
				return 0;
			if (false == int.TryParse(yt.Substring(this.comPortNamePerfix.Length, yt.Length - this.comPortNamePerfix.Length), out yv))
				return 0;			
			
			// Descending or Ascending
			if (this.sorting == SortOrder.Ascending)
				return (xv - yv);
			else
				return (yv - xv);
		}
	}
}
