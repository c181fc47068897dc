using System;
using System.Windows.Forms;
using System.Collections;

namespace SelbeVex
{

	/// <summary>
	/// Creates sorting class for ListView
	/// Usage: ListView listView1 = new ListView();
    /// SelnoviaComPortNameListViewItemComparer lv1ItemComparer = new  SelnoviaComPortNameListViewItemComparer(0,"Port"); //0 is the sorting column
	/// listView1.ListViewItemSorter = lv1ItemComparer;
    /// 
	/// </summary>
	public class SelnoviaComPortNameListViewItemComparer : IComparer 
	{
        private int column = 0;
        private string comPortNamePerfix = "Port";
        private SortOrder sorting = SortOrder.Ascending;

        /// <summary>
        /// constructor
        /// </summary>
        public SelnoviaComPortNameListViewItemComparer() {
            this.column = 0;
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="column">sorting column</param>
        public SelnoviaComPortNameListViewItemComparer(int column) {
            this.column = column;
        }

        /// <summary>
        /// get or set column number
        /// </summary>
        public int Column
        {
            get { return this.column; }
            set { this.column = value; }
        }

        /// <summary>
        /// get or set sorting SortOrder
        /// </summary>
        public SortOrder Sorting 
        {
            get { return this.sorting; }
            set { this.sorting = value; }
        }

        /// <summary>
        /// get or set ComPortNamePrefix, "Port" is default value, this value only usage with Column property
        /// </summary>
        public String ComPortNamePrefix 
        {
            get { return this.comPortNamePerfix; }
            set { this.comPortNamePerfix = value; }
        }

        #region IComparer 成員

        /// <summary>
        /// compare method
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public int Compare(object x, object y)
        {
            if (column < 0)
                return 0;

            if (((ListViewItem)x).SubItems.Count - 1 < column || ((ListViewItem)x).SubItems[column] == null)
                return 0;

            String xStr = ((ListViewItem)x).SubItems[column].Text;
            
            if (((ListViewItem)y).SubItems.Count - 1 < column || ((ListViewItem)y).SubItems[column] == null)
                return 0;

            String yStr = ((ListViewItem)y).SubItems[column].Text;

            int xInt = 0;
            int yInt = 0;

            if (xStr.Length < comPortNamePerfix.Length || yStr.Length < comPortNamePerfix.Length)
                return 0;

            if( ! Int32.TryParse(xStr.Substring(comPortNamePerfix.Length, xStr.Length - comPortNamePerfix.Length), out xInt))
                return 0;

            if( ! Int32.TryParse(yStr.Substring(comPortNamePerfix.Length, yStr.Length - comPortNamePerfix.Length), out yInt))
                return 0;

            if (sorting == System.Windows.Forms.SortOrder.Ascending)
                return xInt - yInt;
            else
                return yInt - xInt;
        }

		#endregion
	}
}
