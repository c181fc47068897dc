/*
 * Gives code access to the main window's form, menu, toolbar, tree view, panel and help text box,
 * and lets it ask the window to update its progress bar or status bar message.
 */
using System.Windows.Forms;


namespace SelbeVex
{
    /// <span class="code-SummaryComment"><summary></span>
    /// Designed for notifying form implement methodes
    /// in interface such as form can request statusbar 
    /// or progressbar to do something.
    /// <span class="code-SummaryComment"></summary></span>
    public interface IMainForm
    {
        Form Form { get; }
        MainMenu MainMenu { get; }
        ToolBar ToolBar { get; }
        TreeView TreeView { get; }
        SelnoviaTreeViewManager SelnoviaTreeViewManager { get; }
        Panel MainPanel { get; }
        RichTextBox HelpRichTextBox { get; }

        /// <summary>
        /// Its signature matches UpdateProgressBarEventHandler, so this method can be subscribed
        /// directly as that delegate.
        /// </summary>
        void UpdateProgressBar( object sender, UpdateProgressBarEventArgs e );


        void UpdateStatusBarMessage( object sender, StringEventArgs e );
    } // IMainForm
}
