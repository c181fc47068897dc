/*
 * Delegate type for progress bar updates; IMainForm.UpdateProgressBar matches it.
 */
using System.Windows.Forms;

namespace SelbeVex
{
    public delegate void UpdateProgressBarEventHandler(
        object sender,
        UpdateProgressBarEventArgs e
        );
}
