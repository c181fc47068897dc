using System;
using System.Net;
using System.Collections;
using System.Windows.Forms;

namespace SelbeVex
{
	/// <summary>
	/// Create sorting class for listview with system.netIPAddress
	/// Usage: 
	/// ------ 
	/// SelnoviaComparerIPAddress selnoviaLv1ItemComparer = new SelnoviaComparerIPAddress();
	/// 
	/// ListView listview1 = new ListView();
	/// listView1.ListViewItemSorter = selnoviaLv1ItemComparer;
	/// </summary>
	public class SelnoviaComparerIPAddress  : IComparer 
	{
		private SortOrder _sorting  = SortOrder.Ascending;

		/// <summary>
		/// constructor
		/// </summary>
		public SelnoviaComparerIPAddress() {
            
		}

		/// <summary>
		/// property: ascending or descending
		/// </summary>
		public SortOrder Sorting{
			get { return this._sorting;}
			set { this._sorting = value ;}
		}

        /// <summary>
        /// compare method
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public int Compare(Object x, Object y) {

			IPAddress xIPAddress= x as IPAddress; 
			IPAddress yIPAddress = y as IPAddress; 
			if( xIPAddress == null ){
				if ( _sorting == System.Windows.Forms.SortOrder.Ascending )
					return -1;
				else
					return 1;
			}

			if( yIPAddress == null ){
				if ( _sorting == System.Windows.Forms.SortOrder.Ascending )
					return 1;
				else
					return -1;
			}

			byte[] xByte    = xIPAddress.GetAddressBytes();
			byte[] yByte    = yIPAddress.GetAddressBytes();

			if ( xByte.Length != yByte.Length ){
				int lengthOrder = xByte.Length > yByte.Length ? 1 : -1;
				return _sorting == System.Windows.Forms.SortOrder.Ascending ? lengthOrder : -lengthOrder;
			}

			for ( int index = 0 ; index < xByte.Length ; index ++ ){
				if( xByte[index] != yByte[index]){
					if ( _sorting == System.Windows.Forms.SortOrder.Ascending ){
                        if( xByte[index] > yByte[index]){
							return 1;
                        }else{
							return -1;
                        }
					}else{
						if ( xByte[index] > yByte[index]){
							return -1;
						}else{
							return 1;
						}
					}
				}
			}
			return 0;
		}
	}
}
