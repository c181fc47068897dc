namespace SelbeVex
{
    using System;

    /// <span class="code-SummaryComment"><summary></span>
    /// Represents the method that handles the parameters of any control.
    /// <span class="code-SummaryComment"></summary></span>               
    public delegate void ControlEventHandler(Object sender, ControlEventArgs e);
}
