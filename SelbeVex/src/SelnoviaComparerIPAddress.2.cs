using System;
using System.Collections;
using System.Net;
using System.Windows.Forms;

namespace SelbeVex
{
	/// <summary>
	/// Summary description for SelnoviaComparerIPAddress.
	/// </summary>
	public class SelnoviaComparerIPAddress : IComparer 
	{
		private SortOrder sorting = SortOrder.Ascending;

		public SelnoviaComparerIPAddress()
		{
		}

		public SortOrder Sorting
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
			IPAddress xip = x as IPAddress;
			IPAddress yip = y as IPAddress;

			if (xip == null)
			{
				if (this.sorting == SortOrder.Ascending)
					return -1;
				else
					return 1;
			}
			if (yip == null)
			{
				if (this.sorting == SortOrder.Ascending)
					return 1;
				else
					return -1;
			}

			byte[] xbyte = xip.GetAddressBytes ();
			byte[] ybyte = yip.GetAddressBytes ();
			for (int i = 0; i < Math.Min (xbyte.Length, ybyte.Length); i++)
			{
				if (xbyte [i] != ybyte [i])
				{
					if (this.sorting == SortOrder.Ascending)
					{
						if (xbyte [i] < ybyte [i])
							return -1;
						else
							return 1;
					}
					else
					{
						if (xbyte [i] < ybyte [i])
							return 1;
						else
							return -1;
					}
				}
			}
			if (xbyte.Length != ybyte.Length)
			{
				if ((xbyte.Length < ybyte.Length) == (this.sorting == SortOrder.Ascending))
					return -1;
				else
					return 1;
			}
			return 0;
		}

	}
}
