/*
 * Delegate type for events that pass SetControlEventArgs to handlers.
 */
using System.Windows.Forms;

namespace SelbeVex
{
    public delegate void SetControlEventHandler(
        object sender,
        SetControlEventArgs e
        );

}
