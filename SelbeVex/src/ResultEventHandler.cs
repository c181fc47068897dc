/*
 * Delegate type for events that pass ResultEventArgs to handlers.
 */
using System.Windows.Forms;

namespace SelbeVex
{
    public delegate void ResultEventHandler(object sender, ResultEventArgs e);
}
