using System;
using System.Collections;
using System.Windows.Forms;

namespace SelbeVex
{
	public class SelnoviaComparerString : System.Collections.IComparer
	{
		private SortOrder sorting = SortOrder.Ascending;

		public SelnoviaComparerString()
		{
		}
		public SortOrder Sorting
		{
			get
			{
				return sorting;
			}
			set
			{
				sorting = value;
			}
		}
		public int Compare(Object x, Object y)
		{
			string stringX = x as string;
			string stringY = y as string;

			if (SortOrder.Ascending == sorting)
			{
				return String.Compare(stringX, stringY);
			}
			else
			{
				return String.Compare(stringY, stringX);
			}
		}
	}
}
