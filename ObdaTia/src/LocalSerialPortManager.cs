/*
 * Builds a "Serial Ports" branch in the host's navigation tree, with one child for ordinary system
 * ports and one for virtual ports, filled from a HostComPortEnumerator. Each port node is recorded
 * against its HostComPortInfo in a hashtable. The single shared instance comes from GetInstance,
 * and Initailize must then be called with the query and main-form interfaces before any tree, form
 * or menu request, because it captures the tree manager and builds the nodes. Node clicks are
 * answered from the hashtable, and opening a port's context menu records the active node that the
 * removal path later reads. Port updates and removals go through the enumerator and then rebuild
 * the enumerator and tree via Reload, while group operations first refuse with a warning if any
 * virtual port is in use.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using SelbeVex;
using JALBEBEXConfigNew;

namespace ObdaTia
{
    /// <summary>
    /// Single shared instance only, since the constructor is private and GetInstance is the sole
    /// way to obtain it.
    /// </summary>
    public class LocalSerialPortManager : IDisposable
    {
        /// <summary>
        /// Guards the double-checked creation in GetInstance so that two threads cannot each
        /// construct an instance.
        /// </summary>
        private static readonly object m_InstanceLock = new object();
        private static LocalSerialPortManager m_Instance;
        /// <summary>
        /// Static, so together with m_OnlyOneInstanceAllowed the tree branch is built at most once
        /// per process, however many times Initailize runs.
        /// </summary>
        private static bool m_IsInitialized = false;
        /// <summary>
        /// These texts are static, but every construction replaces them with the result of the
        /// language lookup, passing the current text in.
        /// </summary>
        private static string m_SystemNodeName = "System Serial Ports";
        private static string m_JALBEBEXNodeName = "Virtual Com Ports";
        /// <summary>
        /// The %PortIndex% token is replaced in ThreadRemovePort with the active port's index, so
        /// port 5 gives "...remove local serial port 5?".
        /// </summary>
        private static string m_MsgConfirmPortRemove 
            = "Are you want to remove local serial port %PortIndex%?";
        private static string m_MsgPortRemove = "Remove Port";
        private static string m_MsgPortRemoveFailed = "Remove Port Failed!";
        private static string m_MsgServiceRestartFailed 
            = "Restart Service failed, " +
            "Please restart system before using any Virtual COM Port.";
        private static string m_MsgPortRemoved = "Specific port has been removed.";
        private static string m_MsgPortMappingUpdated = "Specific port mapping has been updated.";
        private static string m_MsgRestoreDefault = "Are you sure restore to default settings?";
        private static string m_MsgVcomWarning = "Please stop all handing to Virtual COM Port";

        private bool m_Disposed;
        private ISerialManagerQuery m_ISMQ;
        private IMainForm m_IMainForm;
        private Form m_MainForm;
        private MainMenu m_MainMenu;
        private ToolBar m_ToolBar;
        private SelnoviaTreeViewManager m_TreeViewManager;
        private Panel m_MainPanel;
        private RichTextBox m_HelpRichTextBox;
        private HostComPortEnumerator m_HostComPortEnum;
        private HostComPortInfoForm m_HostComPortForm;
        private HostJALBEBEXComPortInfoForm m_JALBEBEXComPortForm;
        private ContextMenu m_ContextMenu;
        private ContextMenu m_JALBEBEXPortContextMenu;
        private ContextMenu m_JALBEBEXGroupContextMenu;
        /// <summary>
        /// Set only by GetContextMenuByNode when a port node is hit; IsHitJalbebexPortUsed and
        /// ThreadRemovePort read it, so they act on the last port whose menu was requested.
        /// </summary>
        private TreeNode m_ActiveNode;
        private bool m_OnlyOneInstanceAllowed = true;
        /// <summary>
        /// Both flags stay false here, so RebuildNode leaves the system and virtual groups
        /// collapsed on first build.
        /// </summary>
        private bool m_ExpandLocalSerialPorts = false;
        private bool m_ExpandJALBEBEXSerialPorts = false;
        private string m_RootNodeName = "Serial Ports";
        private TreeNode m_Node;
        private TreeNode m_SystemNode;
        private TreeNode m_JALBEBEXNode;
        /// <summary>
        /// Keys are the TreeNode objects themselves, so lookups match by node reference and not by
        /// text; values are the HostComPortInfo each node shows.
        /// </summary>
        private Hashtable m_NodeToPort = new Hashtable();

        /// <summary>
        /// Raised by the group menu's restore action after the user confirms, carrying that menu
        /// item's text; a handler must be attached or the action does nothing.
        /// </summary>
        public event StringEventHandler RestoreVCOM;

        /// <summary>
        /// Loads the localized texts, creates the port enumerator, then builds the group and
        /// per-port context menus once for the lifetime of the instance.
        /// </summary>
        private LocalSerialPortManager()
        {
            SelnoviaDataNode dataNode = SelnoviaLanguage.GetDataNode(
                "LocalSerialPortManager");
            m_RootNodeName = dataNode[
                            "RootNodeName"].GetString(m_RootNodeName);
            m_SystemNodeName = dataNode[
                            "SystemNodeName"].GetString(m_SystemNodeName);
            m_JALBEBEXNodeName = dataNode[
                            "JALBEBEXNodeName"].GetString(m_JALBEBEXNodeName);
            m_MsgConfirmPortRemove = dataNode[
                            "m_MsgConfirmPortRemove"].GetString(
                            m_MsgConfirmPortRemove);
            m_MsgPortRemove = dataNode[
                            "m_MsgPortRemove"].GetString(m_MsgPortRemove);
            m_MsgPortRemoveFailed = dataNode[
                            "m_MsgPortRemoveFailed"].GetString(
                            m_MsgPortRemoveFailed);
            m_MsgServiceRestartFailed = dataNode[
                            "m_MsgServiceRestartFailed"].GetString(
                            m_MsgServiceRestartFailed);
            m_MsgPortRemoved = dataNode[
                            "m_MsgPortRemoved"].GetString(m_MsgPortRemoved);
            m_MsgPortMappingUpdated = dataNode[
                            "m_MsgPortMappingUpdated"].GetString(
                            m_MsgPortMappingUpdated);
            m_MsgRestoreDefault = dataNode[
                            "m_MsgRestoreDefault"].GetString(
                            m_MsgRestoreDefault);
            m_MsgVcomWarning = dataNode[
                            "m_MsgVcomWarning"].GetString(
                            m_MsgVcomWarning);
            m_HostComPortEnum = new HostComPortEnumerator();
            // The group menu is a disabled title item, a separator, the restore item, another
            // separator and the group-remove item; the names miRestoreDefault and
            // miGroupRemovePort are looked up later with Find, so renaming them breaks the admin
            // toggle and the dialog caption.
            if (m_JALBEBEXGroupContextMenu == null)
            {
                m_JALBEBEXGroupContextMenu = new ContextMenu();
                MenuItem menuItem = new MenuItem(
                            "Virtual COM Port Group Operation");
                menuItem.Enabled = false;
                m_JALBEBEXGroupContextMenu.MenuItems.Add(menuItem);
                m_JALBEBEXGroupContextMenu.MenuItems.Add("-");
                menuItem = new MenuItem("Restore to default settings", 
                            new EventHandler(HandleContextMenuRestoreDefault));
                menuItem.Name = "miRestoreDefault";
                m_JALBEBEXGroupContextMenu.MenuItems.Add(menuItem);
                m_JALBEBEXGroupContextMenu.MenuItems.Add("-");
                
                menuItem = new MenuItem("Group Remove Port", 
                            new EventHandler(
                                    HandleContextMenuGroupRemovePort));
                menuItem.Name = "miGroupRemovePort";
                m_JALBEBEXGroupContextMenu.MenuItems.Add(menuItem);
                
                // Runs after the items are added, so the named language menu is applied to a menu
                // that already holds them.
                SelnoviaLangMenu.LoadMenuItem(
                            "LocalSerialPortManagerGroupMenu",
                            m_JALBEBEXGroupContextMenu);
            }
            // The per-port menu holds a disabled title, a separator and a single remove action
            // wired to OnRemovePort.
            if (m_JALBEBEXPortContextMenu == null)
            {
                m_JALBEBEXPortContextMenu = new ContextMenu();
                MenuItem menuItem = new MenuItem(
                            "Virtual COM Port Operation");
                menuItem.Enabled = false;
                m_JALBEBEXPortContextMenu.MenuItems.Add(menuItem);
                m_JALBEBEXPortContextMenu.MenuItems.Add("-");
                m_JALBEBEXPortContextMenu.MenuItems.Add("Remove This Port", 
                            new EventHandler(OnRemovePort));

                SelnoviaLangMenu.LoadMenuItem(
                            "LocalSerialPortManagerPortMenu",
                            m_JALBEBEXPortContextMenu);
            }
        }
        /// <summary>
        /// Finalizer path: Dispose(false) only marks the instance disposed.
        /// </summary>
        ~LocalSerialPortManager()
        {
            Dispose(false);
        }
        // Summary:
        //     To check if any virtual com port has been used.
        public bool IsJalbebexPortUsed
        {
            get
            {
                foreach (HostComPortInfo portInfo in m_HostComPortEnum)
                {
                    if (portInfo.IsEDGVComPort)
                    {
                        bool used = m_HostComPortEnum.IsJALBEBEXComPortUsded(portInfo);
                        if (used)
                        {
                            return used;
                        }
                    }
                }
                // To make sure the local comPort Opened can be checked.
                System.Threading.Thread.Sleep(400);
                return false;
            }
            protected set {}
        }
        /// <summary>
        /// Same check for the single port behind m_ActiveNode, so GetContextMenuByNode must first
        /// have set it to a port node; a system port always yields false after the 400 ms wait.
        /// </summary>
        public bool IsHitJalbebexPortUsed
        {
            get
            {
                HostComPortInfo portInfo 
                                = m_NodeToPort[m_ActiveNode] as HostComPortInfo;
                if (portInfo.IsEDGVComPort)
                {
                    bool used = m_HostComPortEnum.IsJALBEBEXComPortUsded(portInfo);
                    if (used)
                    {
                        return used;
                    }
                }
                 // To make sure the local comPort Opened can be checked.
                System.Threading.Thread.Sleep(400);
                return false;
            }
            protected set {}
        }
        /// <summary>
        /// Double-checked locking: the outer test skips the lock once created, and the inner test
        /// stops a second construction when two callers race past the outer one.
        /// </summary>
        public static LocalSerialPortManager GetInstance()
        {
            if (m_Instance == null)
            {
                lock (m_InstanceLock)
                {
                    if (m_Instance == null)
                    {
                        m_Instance = new LocalSerialPortManager();
                    }
                }
            }
            return m_Instance;
        }
        #region IDisposable Members
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Sets the disposed flag and, when disposing, releases the port enumerator; later calls
        /// find it already set.
        /// </summary>
        public void Dispose(bool disposing)
        {
            if (!m_Disposed)
            {
                if (disposing && m_HostComPortEnum != null)
                {
                    m_HostComPortEnum.Dispose(true);
                }
            }
            // Indicate that the instance has been disposed.
            m_Disposed = true;
        }
        #endregion
        /// <summary>
        /// The form, menu, toolbar, tree and panel references are overwritten on every call, but
        /// the tree branch is added only on the first call, because m_IsInitialized is static and
        /// is set before AppendTreeView.
        /// </summary>
        public void Initailize(ISerialManagerQuery ismq, IMainForm mainForm)
        {
            m_IMainForm = mainForm;
            m_MainForm = m_IMainForm.Form;
            m_ISMQ = ismq;
            m_MainMenu = m_IMainForm.MainMenu;
            m_ToolBar = m_IMainForm.ToolBar;
            m_TreeViewManager = m_IMainForm.SelnoviaTreeViewManager;
            m_MainPanel = m_IMainForm.MainPanel;
            m_HelpRichTextBox = m_IMainForm.HelpRichTextBox;
            if (m_OnlyOneInstanceAllowed && m_IsInitialized)
            {
                return;
            }
            m_IsInitialized = true;
            AppendTreeView();
        }
        /// <summary>
        /// Drops the current enumerator and creates a new one, so the port list is read afresh; the
        /// rebuild skips the initial expansion.
        /// </summary>
        public void Reload()
        {
            m_HostComPortEnum.Dispose(false);
            m_HostComPortEnum = new HostComPortEnumerator();
            RebuildNode(false);        
        }
        /// <summary>
        /// True for the three fixed nodes and for any port node created by RebuildNode; other nodes
        /// in the shared tree belong to other managers.
        /// </summary>
        public bool ContainsNode(TreeNode hitNode)
        {
            if (hitNode == m_Node
                || hitNode == m_SystemNode
                || hitNode == m_JALBEBEXNode)
            {
                return true;
            }
            return m_NodeToPort.ContainsKey(hitNode);
        }
        /// <summary>
        /// Returns one of two detail forms that are created on first use and refilled on each call;
        /// a virtual port's Model is cast to ushort to look up its device type, and the fixed group
        /// nodes or unknown nodes yield null.
        /// </summary>
        public Control GetFormByNode(TreeNode hitNode)
        {
            if (m_NodeToPort.ContainsKey(hitNode))
            {
                HostComPortInfo portInfo 
                                = m_NodeToPort[hitNode] as HostComPortInfo;
                if (portInfo == null)
                {
                    return null;
                }
                if (portInfo.IsEDGVComPort)
                {
                    DeviceBase deviceType = null;
                    deviceType = m_ISMQ.GetTypeByID((ushort)(portInfo.Model));
                    if (m_JALBEBEXComPortForm == null)
                    {
                        m_JALBEBEXComPortForm = new HostJALBEBEXComPortInfoForm();
                    }
                    m_JALBEBEXComPortForm.SetFormData(this, portInfo, deviceType);
                    return m_JALBEBEXComPortForm;
                }
                if (m_HostComPortForm == null)
                {
                    m_HostComPortForm = new HostComPortInfoForm();
                }
                m_HostComPortForm.SetFormData(portInfo);
                return m_HostComPortForm;
            }
            return null;
        }
        /// <summary>
        /// The root gets an empty menu and the virtual group gets the group menu, with group
        /// removal enabled only when the current Windows user is an administrator. A port node
        /// becomes the active node before its type is checked, so a system port sets it but still
        /// gets no menu (null).
        /// </summary>
        public ContextMenu GetContextMenuByNode(TreeNode hitNode)
        {
            if (hitNode == m_Node)
            {
                if (m_ContextMenu == null)
                {
                    m_ContextMenu = new ContextMenu();
                }
                return m_ContextMenu;
            }
            else if (hitNode == m_JALBEBEXNode)
            {
                MenuItem[] menuItem = 
                            m_JALBEBEXGroupContextMenu.MenuItems.Find(
                            "miGroupRemovePort", true);
                if (menuItem.Length > 0 && menuItem[0] != null)
                {
                    menuItem[0].Enabled =
                            SelnoviaWindowsUser.AmIAdmin;
                }
                return m_JALBEBEXGroupContextMenu;
            }
            else if (m_NodeToPort.ContainsKey(hitNode))
            {
                HostComPortInfo portInfo
                                    = m_NodeToPort[hitNode] as HostComPortInfo;
                if (portInfo == null)
                {
                    return null;
                }
                m_ActiveNode = hitNode;
                if (portInfo.IsEDGVComPort)
                {
                    return m_JALBEBEXPortContextMenu;
                }
            }
            return null;
        }

        /// <summary>
        /// Delegates to the enumerator; the argument is the number of consecutive free indices the
        /// caller needs.
        /// </summary>
        public int GetFreeComPortIndex(int requireContinuousAmount)
        {
            return m_HostComPortEnum.GetFreeComPortIndex(
                            requireContinuousAmount);
        }

        public HostComPortEnumerator GetComPortEnumerator()
        {
            return m_HostComPortEnum;
        }

        public DeviceBase GetTypeByID(ushort deviceType)
        {
            return m_ISMQ.GetTypeByID(deviceType);
        }

        /// <summary>
        /// Collects the PortIndex of every virtual port mapped to the given pair of addresses and
        /// device port; two virtual ports mapped to the same pair and port 1 give a list of both
        /// indices. Returns null rather than an empty list when nothing matches.
        /// </summary>
        public ArrayList GetMappedIndex(string addr1, string addr2, int port)
        {
            ArrayList indexAL = new ArrayList();
            foreach (HostComPortInfo info in this.m_HostComPortEnum)
            {
                if (info != null
                    && info.IsEDGVComPort
                    && info.Addr1.CompareTo(addr1) == 0
                    && info.Addr2.CompareTo(addr2) == 0
                    && info.Port == port
                    )
                {
                    indexAL.Add(info.PortIndex);
                }
            }
            if (indexAL.Count > 0)
            {
                return indexAL;
            }
            return null;
        }
        /// <summary>
        /// MAC-based variant: a port is included when both MACAddress.CompareTo calls return true
        /// and the device port matches; it also returns null when no port matches.
        /// </summary>
        public ArrayList GetMappedIndex(MACAddress mac1, MACAddress mac2, int port)
        {
            ArrayList indexAL = new ArrayList();
            foreach (HostComPortInfo info in this.m_HostComPortEnum)
            {

                if (info != null
                    && info.IsEDGVComPort
                    && info.Mac1.CompareTo( mac1 )
                    && info.Mac2.CompareTo( mac2 )
                    && info.Port == port
                    )
                {
                    indexAL.Add(info.PortIndex);
                }
            }
            if (indexAL.Count > 0)
            {
                return indexAL;
            }
            return null;
        }

        public ArrayList GetUnusedComPortIndex()
        {
            return m_HostComPortEnum.GetUnusedComPortIndex();
        }

        /// <summary>
        /// Warns and stops if the active virtual port is in use; otherwise removal runs on a new
        /// named thread, so the confirmation and its two-second wait do not block this handler.
        /// </summary>
        public void OnRemovePort(Object sender, EventArgs e)
        {
            if (IsHitJalbebexPortUsed)
            {
                MessageBox.Show(m_MsgVcomWarning);
            }
            else
            {
                System.Threading.Thread threadRemovePort = new System.Threading.Thread(
                        new System.Threading.ThreadStart(ThreadRemovePort));
                threadRemovePort.Name = "RemoveJALBEBEXPortThread";
                threadRemovePort.Start();
            }
        }

        /// <summary>
        /// The returned value is the update's own result; the two-second pause comes before Reload,
        /// so the rebuilt tree reads the ports after that delay.
        /// </summary>
        public bool UpdatePortMap(HostComPortInfo portInfo)
        {
            bool result = m_HostComPortEnum.UpdateJALBEBEXComPort(portInfo);
            System.Threading.Thread.Sleep(2000);
            Reload();
            return result;
        }
        public bool IsComPortFree(uint index)
        {
            return m_HostComPortEnum.IsComPortFree(index);
        }
        /// <summary>
        /// rebootRequired is assigned before delegating to the enumerator, and the tree is not
        /// reloaded here.
        /// </summary>
        public bool MapComPort(HostComPortInfo portInfo, ref bool rebootRequired)
        {
            rebootRequired = false;
            return m_HostComPortEnum.AddJALBEBEXComPort(portInfo, rebootRequired);
        }
        /// <summary>
        /// Removes the mapping at the given index without reloading the tree, unlike the
        /// menu-driven removal path.
        /// </summary>
        public bool UnmapComPort(int index)
        {
            return m_HostComPortEnum.RemoveJALBEBEXComPort(index);
        }
        /// <summary>
        /// Adds the root under no parent, keyed by this object's ToString text, then the system and
        /// virtual groups beneath it. Each registers its icon and refreshes the image list before
        /// its node is added, and port nodes are filled in last.
        /// </summary>
        protected virtual void AppendTreeView()
        {
            m_Node = new TreeNode(m_RootNodeName);
            m_TreeViewManager.AddImage(SelnoviaString.GetLegalString(ToString()), SelnoviaIcons.GetHardwareIcon());
            m_TreeViewManager.UpdateImageList();
            m_TreeViewManager.AddNode(null, m_Node, SelnoviaString.GetLegalString(ToString()), false, false);
            
            m_SystemNode = new TreeNode(
                            m_SystemNodeName);
            m_TreeViewManager.AddImage(SelnoviaString.GetLegalString(m_SystemNode.Text), SelnoviaIcons.GetSerialIcon());
            m_TreeViewManager.UpdateImageList();
            m_TreeViewManager.AddNode(m_Node, m_SystemNode, SelnoviaString.GetLegalString(m_SystemNode.Text), false, false);
            
            m_JALBEBEXNode = new TreeNode(m_JALBEBEXNodeName);
            m_TreeViewManager.AddImage(SelnoviaString.GetLegalString(m_JALBEBEXNode.Text), SelnoviaIcons.GetAdamIcon());
            m_TreeViewManager.UpdateImageList();
            m_TreeViewManager.AddNode(m_Node, m_JALBEBEXNode, SelnoviaString.GetLegalString(m_JALBEBEXNode.Text), false, false);
            RebuildNode(true);
        }
        /// <summary>
        /// Empties both group nodes, then adds a node for each entry whose IsComPort is true:
        /// virtual ports go under the virtual group and the rest under the system group. Entries
        /// that are not COM ports get no node and no hashtable entry.
        /// </summary>
        private void RebuildNode(bool initializing)
        {
            m_TreeViewManager.ClearNode(m_SystemNode);
            m_TreeViewManager.ClearNode(m_JALBEBEXNode);
            m_NodeToPort.Clear();
            foreach (HostComPortInfo portInfo in m_HostComPortEnum)
            {
                TreeNode portNode = new TreeNode(portInfo.PortName);
                if (portInfo.IsComPort)
                {
                    m_NodeToPort.Add(portNode, portInfo);
                    if (portInfo.IsEDGVComPort)
                    {
                        m_TreeViewManager.AddNode(m_JALBEBEXNode, portNode, SelnoviaString.GetLegalString(m_JALBEBEXNode.Text), false, false);
                    }
                    else if (portInfo.IsComPort)
                    {
                        m_TreeViewManager.AddNode(m_SystemNode, portNode, SelnoviaString.GetLegalString(m_SystemNode.Text), false, false);
                    }
                }
            }
            // Only the first build expands the root; later reloads keep whatever expansion the
            // user left.
            if (initializing)
            {
                m_TreeViewManager.ExpandNode(m_Node);
                if (m_ExpandLocalSerialPorts)
                {
                    m_TreeViewManager.ExpandNode(m_SystemNode);
                }
                if (m_ExpandJALBEBEXSerialPorts == true)
                {
                    m_TreeViewManager.ExpandNode(m_JALBEBEXNode);
                }
            }
        }
        /// <summary>
        /// lock(this) keeps two removal threads from running at once. After confirmation the port
        /// at the active node's index is removed. A failed removal shows its own message; a
        /// successful one waits two seconds, shows the removed message and reloads.
        /// </summary>
        private void ThreadRemovePort()
        {
            lock (this)
            {
                HostComPortInfo portInfo = m_NodeToPort[
                            m_ActiveNode] as HostComPortInfo;
                if (MessageBox.Show(
                            m_MsgConfirmPortRemove.Replace(
                            "%PortIndex%", portInfo.PortIndex.ToString()),
                            m_MsgPortRemove, 
                            MessageBoxButtons.OKCancel) == DialogResult.OK)
                {
                    if (!m_HostComPortEnum.RemoveJALBEBEXComPort((int)portInfo.PortIndex))
                    {
                        MessageBox.Show(m_MsgPortRemoveFailed);
                    }
                    else
                    {
                        System.Threading.Thread.Sleep(2000);
                        MessageBox.Show(m_MsgPortRemoved);
                        Reload();
                    }
                }
            }
        }
        /// <summary>
        /// Does nothing without a RestoreVCOM subscriber. The restore menu item's text serves as
        /// both the dialog caption and the event argument, and the event is raised only on Yes.
        /// </summary>
        private void HandleContextMenuRestoreDefault(Object sender, EventArgs e)
        {
            if (RestoreVCOM == null)
            {
                return;
            }
            if (IsJalbebexPortUsed)
            {
                MessageBox.Show(m_MsgVcomWarning);
                return;
            }
            MenuItem[] menuItem =
                        m_JALBEBEXGroupContextMenu.MenuItems.Find(
                        "miRestoreDefault", true);
            if (MessageBox.Show(m_MsgRestoreDefault, menuItem[0].Text, 
                            MessageBoxButtons.YesNo)
                            == DialogResult.Yes)
            {
                RestoreVCOM(this, new StringEventArgs(menuItem[0].Text));
            }
        }
        /// <summary>
        /// Refuses while any virtual port is in use; otherwise opens the group removal dialog
        /// modally after resetting its data.
        /// </summary>
        private void HandleContextMenuGroupRemovePort(Object sender, EventArgs e)
        {
            if (IsJalbebexPortUsed)
            {
                MessageBox.Show(m_MsgVcomWarning);
                return;
            }
            JALBEBEXPortGroupRemoveForm jalbebexGroupRemoveForm = 
                        new JALBEBEXPortGroupRemoveForm();
            jalbebexGroupRemoveForm.OnResetFormData();
            jalbebexGroupRemoveForm.ShowDialog();
        }
    }
}
