/*
 * Layout steps shared by the device pages that list one row per event, port or server: a caption
 * column followed by check boxes or boxes in fixed columns, placed one row below the other.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ObdaTia
{
    internal static class DeviceFormLayout
    {
        internal const int RowHeight = 24;
        internal const int CaptionWidth = 150;
        internal const int ColumnWidth = 60;

        /// <summary>
        /// Places a caption in the first column of the given row and the controls in the columns
        /// after it; returns the controls' parent so that calls can be chained.
        /// </summary>
        internal static Control AddRow(Control parent, int row, string caption, params Control[] cells)
        {
            int top = 20 + row * RowHeight;

            Label label = new Label();
            label.AutoSize = false;
            label.Text = caption;
            label.Location = new Point(8, top + 3);
            label.Size = new Size(CaptionWidth - 8, 16);
            parent.Controls.Add(label);

            int left = CaptionWidth;
            foreach (Control cell in cells)
            {
                cell.Location = new Point(left, top);
                if (cell is CheckBox)
                {
                    // a column wide enough for the box's text
                    cell.Size = new Size(System.Math.Max(ColumnWidth - 4, TextRenderer.MeasureText(cell.Text, cell.Font).Width + 24), 20);
                    left += cell.Width + 4;
                }
                else
                {
                    left += cell.Width + 6;
                }
                parent.Controls.Add(cell);
            }
            if (parent.Width < left + 4)
                parent.Width = left + 4;

            return parent;
        }

        /// <summary>
        /// Height a group box needs for the given number of rows.
        /// </summary>
        internal static int GroupHeight(int rows)
        {
            return 28 + rows * RowHeight;
        }
    }
}
