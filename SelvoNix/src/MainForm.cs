/*
 * Main window of the utility. It offers the parts that the managers ask for through IMainForm
 * (menu, toolbar, tree view with its manager, main panel, help box, status and progress bar),
 * creates the DeviceManager on the settings node and passes the user's actions on to it: tree
 * selection, context menus, tooltips, keys, drag and drop, toolbar clicks, the hardware-change
 * message and the settings dialog.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using SelbeVex;
using ObdaTia;

namespace SelvoNix
{
    public class MainForm : SelnoviaFormBase, IMainForm
    {
        #region Data
        protected static SelnoviaDataNode m_LanguageDataNode = null;
        protected static SelnoviaDataNode m_LayoutDataNode = null;
        protected static SelnoviaDataNode m_ResourceDataNode = null;

        private static string m_Caption = "SelvoNix";
        private static string m_MsgReady = "Ready";

        /// <summary>
        /// Windows sends this message when a device (e.g. a serial port) is added or removed.
        /// </summary>
        private const int WM_DEVICECHANGE = 0x0219;

        private SelnoviaDataNode m_SettingsNode;
        private DeviceManager m_DeviceManager;
        private SelnoviaTreeViewManager m_TreeViewManager;
        private TreeNode m_MouseOverNode;
        #endregion

        #region Window Form Designer code
        private System.ComponentModel.IContainer components = null;
        private MainMenu mainMenu;
        private MenuItem miFile;
        private MenuItem miExit;
        private MenuItem miOptions;
        private MenuItem miSettings;
        private ToolBar toolBar;
        private ImageList imageListToolBar;
        private Panel leftPanel;
        private TreeView treeView;
        private RichTextBox helpRichTextBox;
        private Splitter splitter;
        private Panel mainPanel;
        private StatusStrip statusStrip;
        private ToolStripStatusLabel statusLabel;
        private ToolStripProgressBar progressBar;
        #endregion

        #region Constructor
        public MainForm(SelnoviaDataNode settingsNode)
        {
            InitializeComponent();
            LoadDataNode("MainForm");
            m_Caption = m_LanguageDataNode["m_Caption"].GetString(m_Caption);
            m_MsgReady = m_LanguageDataNode["m_MsgReady"].GetString(m_MsgReady);
            this.Text = m_Caption;

            m_SettingsNode = settingsNode;
            m_TreeViewManager = new SelnoviaTreeViewManager(this.treeView);

            m_DeviceManager = new DeviceManager(m_SettingsNode);
            m_DeviceManager.StatusMessage += new StringEventHandler(this.UpdateStatusBarMessage);
            m_DeviceManager.SplashMessage += new StringEventHandler(this.UpdateStatusBarMessage);
            m_DeviceManager.ToolTipsMessage += new StringEventHandler(this.HandleToolTipsMessage);
            m_DeviceManager.SystemHardwareChanged += new NoArgsEventHandler(LocalSerialPortManager.GetInstance().Reload);
        }
        #endregion

        #region IMainForm
        public Form Form
        {
            get { return this; }
        }

        public MainMenu MainMenu
        {
            get { return this.mainMenu; }
        }

        public ToolBar ToolBar
        {
            get { return this.toolBar; }
        }

        public TreeView TreeView
        {
            get { return this.treeView; }
        }

        public SelnoviaTreeViewManager SelnoviaTreeViewManager
        {
            get { return m_TreeViewManager; }
        }

        public Panel MainPanel
        {
            get { return this.mainPanel; }
        }

        public RichTextBox HelpRichTextBox
        {
            get { return this.helpRichTextBox; }
        }

        public void UpdateProgressBar(object sender, UpdateProgressBarEventArgs e)
        {
            if (this.InvokeRequired && this.IsHandleCreated)
            {
                this.BeginInvoke(new UpdateProgressBarEventHandler(this.UpdateProgressBar), sender, e);
                return;
            }
            this.progressBar.Minimum = e.Minimum;
            this.progressBar.Maximum = e.Maximum;
            this.progressBar.Step = e.Step;
            this.progressBar.Value = Math.Max(e.Minimum, Math.Min(e.Maximum, e.Value));
        }

        public void UpdateStatusBarMessage(object sender, StringEventArgs e)
        {
            if (this.InvokeRequired && this.IsHandleCreated)
            {
                this.BeginInvoke(new StringEventHandler(this.UpdateStatusBarMessage), sender, e);
                return;
            }
            this.statusLabel.Text = e.StringValue;
        }
        #endregion

        #region Property
        public override SelnoviaDataNode LanguageDataNode
        {
            get { return m_LanguageDataNode; }
            set { m_LanguageDataNode = value; }
        }

        public override SelnoviaDataNode LayoutDataNode
        {
            get { return m_LayoutDataNode; }
            set { m_LayoutDataNode = value; }
        }

        public override SelnoviaDataNode ResourceDataNode
        {
            get { return m_ResourceDataNode; }
            set { m_ResourceDataNode = value; }
        }
        #endregion

        #region Event Handling
        private void HandleToolTipsMessage(object sender, StringEventArgs e)
        {
            if (this.InvokeRequired && this.IsHandleCreated)
            {
                this.BeginInvoke(new StringEventHandler(this.HandleToolTipsMessage), sender, e);
                return;
            }
            this.helpRichTextBox.Text = e.StringValue;
            this.statusLabel.Text = string.Join(" ", e.StringValue.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries));
        }

        private void ShowControl(Control control)
        {
            this.mainPanel.Controls.Clear();
            if (control == null)
            {
                return;
            }
            control.Dock = DockStyle.Fill;
            this.mainPanel.Controls.Add(control);
        }

        private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            ShowControl(m_DeviceManager.GetFormByNode(e.Node));
        }

        private void treeView_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
            {
                return;
            }
            TreeNode node = this.treeView.GetNodeAt(e.X, e.Y);
            if (node == null)
            {
                return;
            }
            this.treeView.SelectedNode = node;
            ContextMenu menu = m_DeviceManager.GetContextMenuByNode(node);
            if (menu != null)
            {
                menu.Show(this.treeView, new Point(e.X, e.Y));
            }
        }

        private void treeView_MouseMove(object sender, MouseEventArgs e)
        {
            TreeNode node = this.treeView.GetNodeAt(e.X, e.Y);
            if (node == null || node == m_MouseOverNode)
            {
                return;
            }
            m_MouseOverNode = node;
            m_DeviceManager.TreeViewMouseMove(node);
        }

        private void treeView_KeyUp(object sender, KeyEventArgs e)
        {
            if (this.treeView.SelectedNode == null)
            {
                return;
            }
            m_DeviceManager.TreeViewKeyUp(sender, e, this.treeView.SelectedNode);
        }

        private void treeView_ItemDrag(object sender, ItemDragEventArgs e)
        {
            TreeNode node = e.Item as TreeNode;
            if (node != null && m_DeviceManager.CanDragNode(node))
            {
                this.treeView.DoDragDrop(node, DragDropEffects.Move);
            }
        }

        private TreeNode GetDropTarget(DragEventArgs e)
        {
            Point p = this.treeView.PointToClient(new Point(e.X, e.Y));
            return this.treeView.GetNodeAt(p);
        }

        private void treeView_DragOver(object sender, DragEventArgs e)
        {
            TreeNode source = (TreeNode)e.Data.GetData(typeof(TreeNode));
            TreeNode target = GetDropTarget(e);
            if (source != null && target != null && source != target && m_DeviceManager.IsDropAccept(source, target))
            {
                e.Effect = DragDropEffects.Move;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        private void treeView_DragDrop(object sender, DragEventArgs e)
        {
            TreeNode source = (TreeNode)e.Data.GetData(typeof(TreeNode));
            TreeNode target = GetDropTarget(e);
            if (source != null && target != null && source != target)
            {
                m_DeviceManager.DragNDropNode(source, target);
            }
        }

        private void toolBar_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            m_DeviceManager.OnToolBarButtonClick(sender, e);
        }

        private void miSettings_Click(object sender, EventArgs e)
        {
            SettingsForm form = new SettingsForm(m_DeviceManager);
            form.ShowDialog(this);
            form.Dispose();
        }

        private void MainForm_Shown(object sender, EventArgs e)
        {
            // Initiate waits until every plug-in is loaded, and meanwhile the manager hands its
            // menus, buttons and nodes to the window's thread, so it runs beside that thread
            // while the status bar shows its progress.
            Thread thread = new Thread(new ThreadStart(InitiateDeviceManager));
            thread.Name = "MainFormInitiateThread";
            thread.IsBackground = true;
            thread.Start();
        }

        private void InitiateDeviceManager()
        {
            m_DeviceManager.Initiate(this);
            UpdateStatusBarMessage(this, new StringEventArgs(m_MsgReady));
        }

        private void miExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            m_DeviceManager.Dispose();
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_DEVICECHANGE && m_DeviceManager != null)
            {
                m_DeviceManager.OnSystemHardwareChanged(ref m);
            }
            base.WndProc(ref m);
        }
        #endregion

        #region Windows Form Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region InitializeComponent
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.mainMenu = new System.Windows.Forms.MainMenu(this.components);
            this.miFile = new System.Windows.Forms.MenuItem();
            this.miExit = new System.Windows.Forms.MenuItem();
            this.miOptions = new System.Windows.Forms.MenuItem();
            this.miSettings = new System.Windows.Forms.MenuItem();
            this.toolBar = new System.Windows.Forms.ToolBar();
            this.imageListToolBar = new System.Windows.Forms.ImageList(this.components);
            this.leftPanel = new System.Windows.Forms.Panel();
            this.treeView = new System.Windows.Forms.TreeView();
            this.helpRichTextBox = new System.Windows.Forms.RichTextBox();
            this.splitter = new System.Windows.Forms.Splitter();
            this.mainPanel = new System.Windows.Forms.Panel();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.progressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.leftPanel.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainMenu
            // 
            this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.miFile,
            this.miOptions});
            // 
            // miFile
            // 
            this.miFile.Index = 0;
            this.miFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.miExit});
            this.miFile.Text = "&File";
            // 
            // miExit
            // 
            this.miExit.Index = 0;
            this.miExit.Text = "E&xit";
            this.miExit.Click += new System.EventHandler(this.miExit_Click);
            // 
            // miOptions
            // 
            this.miOptions.Index = 1;
            this.miOptions.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.miSettings});
            this.miOptions.Text = "&Options";
            // 
            // miSettings
            // 
            this.miSettings.Index = 0;
            this.miSettings.Text = "&Settings...";
            this.miSettings.Click += new System.EventHandler(this.miSettings_Click);
            // 
            // toolBar
            // 
            this.toolBar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
            this.toolBar.DropDownArrows = true;
            this.toolBar.ImageList = this.imageListToolBar;
            this.toolBar.Name = "toolBar";
            this.toolBar.ShowToolTips = true;
            this.toolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar_ButtonClick);
            // 
            // imageListToolBar
            // 
            this.imageListToolBar.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageListToolBar.ImageSize = new System.Drawing.Size(16, 16);
            this.imageListToolBar.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // leftPanel
            // 
            this.leftPanel.Controls.Add(this.treeView);
            this.leftPanel.Controls.Add(this.helpRichTextBox);
            this.leftPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.leftPanel.Name = "leftPanel";
            this.leftPanel.Size = new System.Drawing.Size(280, 500);
            // 
            // treeView
            // 
            this.treeView.AllowDrop = true;
            this.treeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView.HideSelection = false;
            this.treeView.Name = "treeView";
            this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
            this.treeView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.treeView_MouseUp);
            this.treeView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.treeView_MouseMove);
            this.treeView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.treeView_KeyUp);
            this.treeView.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.treeView_ItemDrag);
            this.treeView.DragEnter += new System.Windows.Forms.DragEventHandler(this.treeView_DragOver);
            this.treeView.DragOver += new System.Windows.Forms.DragEventHandler(this.treeView_DragOver);
            this.treeView.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeView_DragDrop);
            // 
            // helpRichTextBox
            // 
            this.helpRichTextBox.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.helpRichTextBox.Name = "helpRichTextBox";
            this.helpRichTextBox.ReadOnly = true;
            this.helpRichTextBox.Size = new System.Drawing.Size(280, 90);
            // 
            // splitter
            // 
            this.splitter.Name = "splitter";
            this.splitter.Size = new System.Drawing.Size(4, 500);
            // 
            // mainPanel
            // 
            this.mainPanel.AutoScroll = true;
            this.mainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainPanel.Name = "mainPanel";
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusLabel,
            this.progressBar});
            this.statusStrip.Name = "statusStrip";
            // 
            // statusLabel
            // 
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Spring = true;
            this.statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // progressBar
            // 
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(150, 16);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(780, 540);
            this.Controls.Add(this.mainPanel);
            this.Controls.Add(this.splitter);
            this.Controls.Add(this.leftPanel);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.statusStrip);
            this.Menu = this.mainMenu;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SelvoNix";
            this.Shown += new System.EventHandler(this.MainForm_Shown);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
            this.leftPanel.ResumeLayout(false);
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion InitializeComponent
        #endregion
    }
}
