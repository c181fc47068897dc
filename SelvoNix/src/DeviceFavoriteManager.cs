/*
 * Keeps favourite devices in named groups below one root node of the main tree view, tracking them
 * in step through a device list, a list of group nodes and two maps, tree node to device and
 * device to group. The constructor reads localized texts and the saved grouping option. Initiate
 * must follow, hooking into the main form, adding the root node and rebuilding groups and devices
 * from the stored FavoriteGroups data. Menu, key and drag-and-drop handlers change groups and
 * devices, then call SaveFavoriteGroups to rewrite the stored data from the tree, and the public
 * events announce each change.
 */
using System;
using System.Collections;
using System.Net;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;
using System.Diagnostics;
using SelbeVex;
using ObdaTia;

namespace SelvoNix
{
    /// <summary>
    /// Manage all the favorite devices
    /// </summary>
    public class DeviceFavoriteManager: IDisposable
    {
        #region MessageBox Message
        /// <summary>
        /// Default texts for dialogs, logs and status lines. The constructor replaces each one with
        /// the localized text from the language data and keeps the default when none is given. They
        /// are static, so every instance shares them and the latest constructor call decides the
        /// text. Placeholders in percent signs, such as %GroupName%, are filled in with
        /// String.Replace where the message is shown.
        /// </summary>
        private static String m_Message1 = "Favorites";
        private static String m_Message2 = "Save Device Data failed.";
        private static String m_Message3 = "Parsing Favorite Device Type failed. ";
        private static String m_Message4 = "Are you sure to clear all favorite devices and groups?";
        private static String m_Message5 = "Confirm";
        private static String m_Message6 = "You should not use number as first character of group name.";
        private static String m_Message7 = "A group with the same name already exists.";
        private static String m_Message8 = "%DeviceName% update success";
        private static String m_Message9 = "%DeviceName% update failed";
        private static String m_Message10 = "Device communication error, IP:%IPAddress1%, %IPAddress2%";
        private static String m_Message11 = "Please create a favorite group first.";
        private static String m_Message12 = "No favorite group exists";
        private static String m_Message13 = "Something was wrong when choosing favorite group";
        private static String m_Message15 = "Do you want to remove group '%GroupName%'?";
        private static String m_Message17 = "Confirm";
        private static String m_Message18 = "Do you want to clear the devices belong to group '%GroupName%'?";
        private static String m_Message20 = "Confirm";
        private static String m_Message21 = "Favorite Group: %GroupName%";
        private static String m_Message22 = "Do you want to remove this device from favorite?";
        private static String m_Message23 = "Confirm";
        private static String m_Message25 = "Please move device into a group.";
        private static String m_Message26 = "The device will be move from group '%FromGroupName%' to group '%ToGroupName%'";
        private static String m_Message29 = "Confirm";
        private static String m_Message30 = "Parse TreeView path failed.";
        #endregion

        #region Resource String
        /// <summary>
        /// Icon file names, looked up under SelnoviaResource.Path by AppendTreeView; the constructor may
        /// replace them from the resource data.
        /// </summary>
        private static string m_Resource1 = "edgfavorite.ico";
        private static string m_Resource2 = "group.ico";
        #endregion

        #region Private Member
        /// <summary>
        /// Every favourite device currently shown, in the order added. Methods that remove devices
        /// while walking it iterate over a clone, because changing an ArrayList inside its own
        /// foreach throws InvalidOperationException.
        /// </summary>
        private System.Collections.ArrayList m_Devices = new System.Collections.ArrayList();
        /// <summary>
        /// Maps a device's top tree node, as returned by device.GetNode(), to the device. It is
        /// used to tell device nodes apart from group nodes and to find the device behind a clicked
        /// node.
        /// </summary>
        private System.Collections.Hashtable m_NodeToDevice = new System.Collections.Hashtable();
        /// <summary>
        /// Group tree nodes in creation or load order. SaveFavoriteGroups writes groups in this
        /// order, so it is also the stored order.
        /// </summary>
        private System.Collections.ArrayList m_NodeGroups = new System.Collections.ArrayList();
        /// <summary>
        /// Maps each favourite device to the group node it sits under. Hashtable.Add throws on a
        /// key that is already present, so a device must be removed before it is mapped again.
        /// </summary>
        private System.Collections.Hashtable m_DeviceToGroup = new System.Collections.Hashtable();
        private DeviceManager m_DeviceManager = null;
        /// <summary>
        /// Configuration node owned by this manager; it holds FavoriteGrouping and the
        /// FavoriteGroups subtree.
        /// </summary>
        private SelnoviaDataNode m_DataNode = null;
        /// <summary>
        /// Root of the configuration, passed to each device's InitDevice.
        /// </summary>
        private SelnoviaDataNode m_LogNode = null;

        protected Form m_MainForm = null;
        protected MainMenu m_MainMenu = null;
        protected ToolBar m_ToolBar = null;
        private SelnoviaTreeViewManager m_TreeViewManager = null;
        protected Panel m_MainPanel = null;
        protected RichTextBox m_HelpRichTextBox = null;

        protected ContextMenu m_ContextMenu = null;
        protected ContextMenu m_GroupContextMenu = null;
        /// <summary>
        /// Group the last group context menu was opened on. It is set by GetContextMenuByNode or
        /// the F2 key and read by the rename and clear handlers.
        /// </summary>
        protected TreeNode m_ActiveGroupNode = null;
        /// <summary>
        /// Root tree node under which all groups are placed; its text is the localized favourites
        /// title from m_Message1.
        /// </summary>
        private TreeNode m_Node = null;
        private Control m_Form = null;
        private bool m_Disposed = false;

        private GroupingMethod m_FavoriteGrouping = GroupingMethod.ByType;
        /// <summary>
        /// Passed unchanged to the automatic and manual port map forms.
        /// </summary>
        private bool m_AutomaticAnswerInstallation = true;   
        #endregion

        #region Event Handler
        /// <summary>
        /// Device events pass the device as sender and group events pass the group tree node; all
        /// of them use EventArgs.Empty.
        /// </summary>
        public event EventHandler DeviceAttached;
        public event EventHandler DeviceDetached;
        public event EventHandler DeviceChanged;
        public event EventHandler GroupCreated;
        public event EventHandler GroupRemoved;
        public event EventHandler GroupCleared;

        private void OnDeviceAttached(DeviceBase device)
        {
            if (DeviceAttached != null)
                DeviceAttached(device, EventArgs.Empty);
        }

        private void OnDeviceDetached(DeviceBase device)
        {
            if (DeviceDetached != null)
                DeviceDetached(device, EventArgs.Empty);
        }

        private void OnDeviceChanged(DeviceBase device)
        {
            if (DeviceChanged != null)
                DeviceChanged(device, EventArgs.Empty);
        }

        private void OnGroupCreated(TreeNode groupNode)
        {
            if (GroupCreated != null)
                GroupCreated(groupNode, EventArgs.Empty);
        }

        private void OnGroupRemoved(TreeNode groupNode)
        {
            if (GroupRemoved != null)
                GroupRemoved(groupNode, EventArgs.Empty);
        }

        private void OnGroupCleared(TreeNode groupNode)
        {
            if (GroupCleared != null)
                GroupCleared(groupNode, EventArgs.Empty);
        }

        /// <summary>
        /// The three collection properties return shallow clones. Callers may change the returned
        /// collection without touching the manager's own, but the devices and tree nodes in it are
        /// shared.
        /// </summary>
        public ArrayList DeviceList
        {
            get { return (ArrayList)m_Devices.Clone(); }
        }

        public ArrayList GroupList
        {
            get { return (ArrayList)m_NodeGroups.Clone(); }
        }

        public Hashtable DeviceToGroupTable
        {
            get { return (Hashtable)m_DeviceToGroup.Clone(); }
        }
        #endregion
    
        #region ResetEvent
        public event StringEventHandler ToolTipsMessage;
        public event StringEventHandler StatusMessage;
        #endregion

        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="dataNode">XML Configuration Data Node</param>
        public DeviceFavoriteManager(DeviceManager dm,SelnoviaDataNode dataNode, bool automaticanswerinstallation)
        {
            // Localized texts come from the DeviceFavoriteManager language node. Each GetString
            // call is given the current default, which stays when no text is found.
            SelnoviaDataNode subNode = SelnoviaLanguage.GetDataNode("DeviceFavoriteManager");
            m_Message1 = subNode["Message1"].GetString(m_Message1);
            m_Message2 = subNode["Message2"].GetString(m_Message2);
            m_Message3 = subNode["Message3"].GetString(m_Message3);
            m_Message4 = subNode["Message4"].GetString(m_Message4);
            m_Message5 = subNode["Message5"].GetString(m_Message5);
            m_Message6 = subNode["Message6"].GetString(m_Message6);
            m_Message7 = subNode["Message7"].GetString(m_Message7);
            m_Message8 = subNode["Message8"].GetString(m_Message8);
            m_Message9 = subNode["Message9"].GetString(m_Message9);
            m_Message10 = subNode["Message10"].GetString(m_Message10);
            m_Message11 = subNode["Message11"].GetString(m_Message11);
            m_Message12 = subNode["Message12"].GetString(m_Message12);
            m_Message13 = subNode["Message13"].GetString(m_Message13);
            m_Message15 = subNode["Message15"].GetString(m_Message15);
            m_Message17 = subNode["Message17"].GetString(m_Message17);
            m_Message18 = subNode["Message18"].GetString(m_Message18);
            m_Message20 = subNode["Message20"].GetString(m_Message20);
            m_Message21 = subNode["Message21"].GetString(m_Message21);
            m_Message22 = subNode["Message22"].GetString(m_Message22);
            m_Message23 = subNode["Message23"].GetString(m_Message23);
            m_Message25 = subNode["Message25"].GetString(m_Message25);
            m_Message26 = subNode["Message26"].GetString(m_Message26);
            m_Message29 = subNode["Message29"].GetString(m_Message29);
            m_Message30 = subNode["Message30"].GetString(m_Message30);

            SelnoviaDataNode selnoviaNodeResource = SelnoviaResource.GetDataNode("DeviceFavoriteManager");
            m_Resource1 = selnoviaNodeResource["Resource1"].GetString(m_Resource1);
            m_Resource2 = selnoviaNodeResource["Resource2"].GetString(m_Resource2);

            m_DeviceManager = dm;
            m_AutomaticAnswerInstallation = automaticanswerinstallation;

            // The section name comes from the runtime type name, so a subclass reads its own
            // section. For this class, ToString returns SelvoNix.DeviceFavoriteManager,
            // which becomes SelvoNix_DeviceFavoriteManager.
            m_LogNode = dataNode.Root;
            m_DataNode = dataNode[this.ToString().Replace('.', '_')];
        

            // The stored grouping is read as text with the current value as default, then parsed
            // back with the same value given again as the fallback.
            string favoriteGrouping = m_DataNode["FavoriteGrouping"].GetString(m_FavoriteGrouping.ToString());
            m_FavoriteGrouping = DeviceManager.GetGroupingFromString(favoriteGrouping, m_FavoriteGrouping);
            
            // The root node is only created here; it enters the tree view in AppendTreeView.
            m_Node = new TreeNode(m_Message1);


            // Root context menu: a disabled title item and a separator, then the create and clear
            // commands. SelnoviaLangMenu.LoadMenuItem is then given the menu under the
            // DeviceFavoriteMenu key.
            if (m_ContextMenu == null)
            {
                m_ContextMenu = new ContextMenu();

                MenuItem menuFavorite = new MenuItem("Favorite Operation");
                menuFavorite.Enabled = false;
                m_ContextMenu.MenuItems.Add(menuFavorite);
                m_ContextMenu.MenuItems.Add("-");

                m_ContextMenu.MenuItems.Add("Create Group", new EventHandler(HandleContextMenuCreateGroup));

                MenuItem menuFavoriteClear = new MenuItem("Clear Favorites", new EventHandler(HandleContextMenuFavoriteClear));
                m_ContextMenu.MenuItems.Add(menuFavoriteClear);
                m_ContextMenu.MenuItems.Add("Favorite Group Manager", new EventHandler(HandleContextMenuFavoriteGroupManager));

                SelnoviaLangMenu.LoadMenuItem("DeviceFavoriteMenu", m_ContextMenu);
            }


            // Group context menu. Its handlers act on m_ActiveGroupNode, which
            // GetContextMenuByNode sets before returning this menu.
            if (m_GroupContextMenu == null)
            {
                m_GroupContextMenu = new ContextMenu();

                MenuItem menuGroup = new MenuItem("Favorite Group Operation");
                menuGroup.Enabled = false;
                m_GroupContextMenu.MenuItems.Add(menuGroup);
                m_GroupContextMenu.MenuItems.Add("-");
                m_GroupContextMenu.MenuItems.Add("Rename group", new EventHandler(HandleGroupContextMenuRenameGroup));
                m_GroupContextMenu.MenuItems.Add("Remove group", new EventHandler(HandleGroupContextMenuRemoveGroup));
                m_GroupContextMenu.MenuItems.Add("Clear group", new EventHandler(HandleGroupContextMenuClearGroup));
                SelnoviaLangMenu.LoadMenuItem("DeviceFavoriteGroupMenu", m_GroupContextMenu);

            }

        }

        #region IDisposable Members
        /// <summary>
        /// Dispose pattern: the explicit call does the full cleanup and then suppresses the
        /// finalizer, which is not needed afterwards.
        /// </summary>
        public virtual void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only an explicit Dispose saves the groups and disposes the favourite devices; the
        /// finalizer path only marks the object disposed. Repeated calls do nothing because of
        /// m_Disposed.
        /// </summary>
        public virtual void Dispose(bool disposing)
        {
            if (m_Disposed == false)
            {
                if (disposing)
                {
                    // Saving comes first, so the stored data is written from the devices before
                    // any of them is disposed.
                    SaveFavoriteGroups();

                    foreach (DeviceBase device in m_Devices)
                    {
                        device.Dispose();    
                        device.AbortRefreshThread(this,EventArgs.Empty);
                    }
                }

            }

            m_Disposed = true;

        }

        ~DeviceFavoriteManager()
        {
            Dispose(false);
        }
        #endregion

        /// <summary>
        /// fire the ToolTipsMessage event
        /// </summary>
        protected virtual void OnToolTipsMessage(object sender, StringEventArgs e)
        {
            if (ToolTipsMessage != null)
                ToolTipsMessage(sender, e);
        }

        /// <summary>
        /// fire the ToolTipsMessage event
        /// </summary>
        protected virtual void OnToolTipsMessage(String msg)
        {
            // Unlike the overload above, this raises the event with the manager itself as sender.
            if (ToolTipsMessage != null)
                ToolTipsMessage(this, new StringEventArgs(msg));
        }

        /// <summary>
        /// fire the StatusMessage event
        /// </summary>
        protected virtual void OnStatusMessage(String msg)
        {
            if (StatusMessage != null)
                StatusMessage(this, new StringEventArgs(msg));
        }
    


        /// <summary>
        /// Initialize the Plugin
        /// </summary>
        /// <param name="m_IMainForm">Instance of the main form</param>
        public void Initiate(IMainForm m_IMainForm)
        {
            // The main form parts are captured first because AppendTreeView and FavoriteGroupInit
            // both use m_TreeViewManager and m_MainForm.
            m_MainForm = m_IMainForm.Form;
            m_MainMenu = m_IMainForm.MainMenu;
            m_ToolBar = m_IMainForm.ToolBar;
            m_TreeViewManager = m_IMainForm.SelnoviaTreeViewManager;
            m_MainPanel = m_IMainForm.MainPanel;
            m_HelpRichTextBox = m_IMainForm.HelpRichTextBox;

            AppendMainMenu();
            AppendToolbar();
            // The root node must be in the tree before FavoriteGroupInit adds group nodes under
            // it.
            AppendTreeView();

            FavoriteGroupInit();
        }

        /// <summary>
        /// Update status of current form
        /// </summary>
        public virtual void Refresh()
        {
            // Rebuilds the favourites from the stored configuration. All groups are removed first,
            // which also removes and disposes their devices. Every stored group and supported
            // device is then created again, exactly as FavoriteGroupInit does. Nothing is saved
            // before the removal, so the tree ends up matching the stored state.
            ArrayList groups = (ArrayList)m_NodeGroups.Clone();
            foreach (TreeNode group in groups)
            {
                RemoveGroup(group);
            }

            m_TreeViewManager.ClearNode(m_Node);


            // ChildNodes is cloned so the loop walks a fixed snapshot of the stored groups.
            ArrayList groups1 = (ArrayList)m_DataNode["FavoriteGroups"].ChildNodes.Clone();
            foreach (SelnoviaDataNode node in groups1)
            {
                TreeNode newNode = new TreeNode(node.NodeName);

                m_TreeViewManager.AddNode(m_Node, newNode, "group", true, true);
                m_NodeGroups.Add(newNode);

                foreach (SelnoviaDataNode deviceNode in node.ChildNodes)
                {
                    // Only children whose names contain Device are device entries, matching the
                    // Device0, Device1 names written by SaveFavoriteGroups.
                    if (!deviceNode.NodeName.Contains("Device")) continue;

                    ushort typeID = 0;
                    int cfgPort = 0;
                    try
                    {
                        // The fields are parsed inside the try, so one malformed entry is logged
                        // and skipped instead of stopping the load. MsgVersion is read only to
                        // check that it parses; its value is not kept.
                        typeID = deviceNode["TypeID"].GetUInt16InHex(0);
                        cfgPort = deviceNode["ConfigServerPort"].GetInt32(0);
                        deviceNode["MsgVersion"].GetUInt16InHex(0);
                    }
                    catch (Exception ex)
                    {
                        SelnoviaLog.WriteLog(MsgLevel.Error, m_Message3 + ex.Message, this.ToString());
                        continue;
                    }

                    // Entries whose port and type pair the device manager does not support are
                    // skipped without a message.
                    if (m_DeviceManager.IsDeviceTypeSupport(cfgPort, typeID))
                    {
                        DeviceBase childDevice = m_DeviceManager.CreateDeviceInstanceByType(cfgPort, typeID, null);
                        childDevice.CreatedBy = CreationFlag.Favorite;
                        childDevice.IsFavorite = true;
                        childDevice.InitDevice(m_MainForm, null, null, null, m_TreeViewManager, deviceNode, m_LogNode);
                        // save is false because the data is being read from the store, not
                        // changed. The device is registered before its data refresh is started.
                        AddExistDeviceToFavorite(childDevice, newNode, false);
                        
                        childDevice.HandleContextMenuRefreshData(this, EventArgs.Empty);
                    }

                }
            }
        }

        /// <summary>
        /// Append in the main menu item
        /// </summary>
        protected virtual void AppendMainMenu()
        {
            // Sub class should override it.
        }

        /// <summary>
        /// Append in the tool bar button
        /// </summary>
        protected virtual void AppendToolbar()
        {
            // Sub class should override it.
        }

        /// <summary>
        /// Append in the tree view item
        /// </summary>
        protected virtual void AppendTreeView()
        {
            // Icons are loaded from files under the resource path. If either load throws, both
            // icons are taken instead from resources embedded with this type's assembly.
            Bitmap favoriteIcon = null;
            Bitmap groupIcon = null;
            try
            {
                favoriteIcon = new Bitmap(SelnoviaResource.Path + m_Resource1);
                groupIcon = new Bitmap(SelnoviaResource.Path + m_Resource2);
            }
            catch (Exception ex)
            {
                SelnoviaLog.WriteLog(MsgLevel.Debug, ex.Message);
                favoriteIcon = new Bitmap(this.GetType(), "images.edgfavorite.ico");
                groupIcon = new Bitmap(this.GetType(), "images.group.ico");
            }


            // The favorite image is registered before the root node that uses it is added. The
            // group image is added afterwards, before any group node is created.
            m_TreeViewManager.AddImage("favorite", favoriteIcon);
            m_TreeViewManager.UpdateImageList();

            // Thread.Sleep(0) gives up the rest of the current time slice to other ready threads
            // before the root node is added.
            Thread.Sleep(0);

            m_TreeViewManager.AddNode(null, m_Node, "favorite", false, true);

            m_TreeViewManager.AddImage("group", groupIcon);
            m_TreeViewManager.UpdateImageList();

        }

        /// <summary>
        /// Handle tool bar button click event
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">event arguments</param>
        public virtual void OnToolBarButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            // Sub class should override it.
        }

        /// <summary>
        /// Save Favorite Group infomation into XmlNode
        /// </summary>
        protected virtual void SaveFavoriteGroups()
        {
            // Rewrites the FavoriteGroups section from the current tree. The section is cleared,
            // each group becomes a child named by its text, and each device under it becomes
            // Device0, Device1 and so on. The whole configuration is then saved.
            SelnoviaDataNode favorites = m_DataNode["FavoriteGroups"];
            favorites.Clear();
            foreach (TreeNode node in m_NodeGroups)
            {
                // Group names are used as data node names here, and on load the node name becomes
                // the group text again.
                SelnoviaDataNode group = favorites[node.Text];
                int i = 0;
                // Only child nodes mapped to a device are written, and i counts only those, so the
                // numbering has no gaps even if other nodes sit under a group.
                foreach (TreeNode childNode in node.Nodes)
                {
                    DeviceBase device = (DeviceBase)m_NodeToDevice[childNode];
                    if (device != null)
                    {
                        SelnoviaDataNode deviceNode = group["Device" + i.ToString()];
                        deviceNode["ConfigServerPort"].Text = device.ConfigServerPort.ToString();

                        // Type and message version are written as four hex digits, which Refresh
                        // and FavoriteGroupInit read back with GetUInt16InHex; a type of 418 is
                        // stored as 01A2.
                        deviceNode["TypeID"].Text = device.DeviceType.ToString("X4");

                        deviceNode["MsgVersion"].Text = device.MessageVersion.ToString("X4");

                        // A failed device save is logged and the loop continues, so the other
                        // devices are still written.
                        if (device.SaveDataToNode(deviceNode) == false)
                        {
                            SelnoviaLog.WriteLog(MsgLevel.Error, m_Message2, this.ToString());
                        }
                        i++;
                    }
                }
            }
            m_DataNode.Root.Save();
        }

        /// <summary>
        /// Initialize the Favorite Group Data by Load from XmlNode
        /// </summary>
        protected void FavoriteGroupInit()
        {
            // Called by Initiate once the root node is in the tree. It creates each stored group
            // node under the root and each supported stored device inside its group, with the same
            // parsing and skipping rules as Refresh.
            ArrayList groups1 = (ArrayList)m_DataNode["FavoriteGroups"].ChildNodes.Clone();
            foreach (SelnoviaDataNode node in groups1)
            {
                TreeNode newNode = new TreeNode(node.NodeName);

                m_TreeViewManager.AddNode(m_Node, newNode, "group", true,true);
                m_NodeGroups.Add(newNode);


                foreach (SelnoviaDataNode deviceNode in node.ChildNodes)
                {
                    if (!deviceNode.NodeName.Contains("Device")) continue;

                    ushort typeID = 0;
                    int cfgPort = 0;
                    try
                    {
                        typeID = deviceNode["TypeID"].GetUInt16InHex(0);
                        cfgPort = deviceNode["ConfigServerPort"].GetInt32(0);
                        deviceNode["MsgVersion"].GetUInt16InHex(0);
                    }
                    catch (Exception ex)
                    {
                        SelnoviaLog.WriteLog(MsgLevel.Error, m_Message3 + ex.Message, this.ToString());
                        continue;
                    }

                    if (m_DeviceManager.IsDeviceTypeSupport(cfgPort, typeID))
                    {
                        DeviceBase childDevice = m_DeviceManager.CreateDeviceInstanceByType(cfgPort, typeID, null);
                        childDevice.CreatedBy = CreationFlag.Favorite;
                        childDevice.IsFavorite = true;
                        childDevice.InitDevice(m_MainForm, null, null, null, m_TreeViewManager, deviceNode, m_LogNode);
                        AddExistDeviceToFavorite(childDevice, newNode, false);
                        childDevice.HandleContextMenuRefreshData(this, EventArgs.Empty);
                    }
                }

            }
        }

        /// <summary>
        /// Whether a group with same name already exists
        /// </summary>
        /// <param name="groupName">group name</param>
        /// <returns>New group is ok to create?</returns>
        public virtual bool IsGroupExist(string groupName)
        {
            // Compares with ordinal rules ignoring case, so Office and OFFICE count as the same
            // group.
            foreach (TreeNode node in m_NodeGroups)
            {
                if (String.Compare(node.Text, groupName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Get the context menu by the node
        /// </summary>
        /// <param name="hitNode">the hit node</param>
        /// <returns>ContextMenu</returns>
        public virtual ContextMenu GetContextMenuByNode(TreeNode hitNode)
        {
            // Chooses the menu by the kind of node: root, group or device top node. Any other node
            // gives null. For a group it also records the node in m_ActiveGroupNode, so the group
            // menu handlers know which group to act on.
            if (hitNode == m_Node)
            {
                return m_ContextMenu;
            }
            else if (m_NodeGroups.Contains(hitNode))
            {
                m_ActiveGroupNode = hitNode;
                return m_GroupContextMenu;
            }
            else if (m_NodeToDevice.ContainsKey(hitNode))
            {
                DeviceBase device = (DeviceBase)m_NodeToDevice[hitNode];
                if (device == null)
                    return null;

                // A device node shows the device's own menu.
                return device.PopMenu;
            }
            else
                return null;            
        }

        /// <summary>
        /// Handle context menu group manager event
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event arguments</param>
        protected virtual void HandleContextMenuFavoriteGroupManager(object sender, EventArgs e)
        {
            // Opens the group manager dialog on the stored FavoriteGroups data, then rebuilds the
            // tree from it, so that the next save does not write the old groups back.
            FavoriteGroupManagerForm advfgm = new FavoriteGroupManagerForm(m_DataNode["FavoriteGroups"]);
            advfgm.ShowDialog();
            Refresh();
        }

        /// <summary>
        /// Handle context menu favorite clear event
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event arguments</param>
        protected virtual void HandleContextMenuFavoriteClear(object sender, EventArgs e)
        {
            // Asks for confirmation, then removes every group, which disposes all favourite
            // devices. It then clears the root, stores the empty state and asks the device manager
            // for a broadcast.
            if (MessageBox.Show(m_Message4, m_Message5, MessageBoxButtons.YesNo) ==
                    DialogResult.No)
                return;

            // Groups are removed from a clone because RemoveGroup removes each one from
            // m_NodeGroups.
            ArrayList groups = (ArrayList)m_NodeGroups.Clone();
            foreach (TreeNode group in groups)
            {
                RemoveGroup(group);
            }

            m_TreeViewManager.ClearNode(m_Node);
            Thread.Sleep(100);
            SaveFavoriteGroups();
            m_DeviceManager.RequestBraodcast();
        }

        /// <summary>
        /// Handle context menu create group event
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event arguments</param>
        protected virtual void HandleContextMenuCreateGroup(object sender, EventArgs e)
        {
            // Creates a group from a name typed without spaces. Empty input is ignored. A name
            // starting with a numeric character is rejected with a message; char.IsNumber accepts
            // digits from any script. So is a name matching an existing group ignoring case. A new
            // group node is added under the root, stored at once and announced through
            // GroupCreated.
            StringInputForm dlg = new StringInputForm();

            dlg.AllowSpace = false;

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                if (dlg.InputString == null || dlg.InputString.Length == 0)
                {
                    dlg.Dispose();
                    return;
                }

                if (char.IsNumber(dlg.InputString, 0))
                {
                    MessageBox.Show(m_Message6);
                    dlg.Dispose();
                    return;
                }

                if (IsGroupExist(dlg.InputString))
                {
                    MessageBox.Show(m_Message7);
                    dlg.Dispose();
                    return;
                }


                TreeNode newNode = new TreeNode(dlg.InputString);

                m_TreeViewManager.AddNode(m_Node, newNode, "group",true,true);
                m_NodeGroups.Add(newNode);

                SaveFavoriteGroups();

                OnGroupCreated(newNode);
            }


            dlg.Dispose();
        }



        #region Handle Favorite Device Events
        /// <summary>
        /// Handle Update Completed event
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event arguments</param>
        protected virtual void HandleDeviceUpdate(object sender, ResultEventArgs e)
        {
            
            // Reports the update result on the status line with the device name filled in. It then
            // calls the device's reset handler and saves, so the stored device data follows the
            // update whether it succeeded or not.
            DeviceBase device = sender as DeviceBase;

            if (e.Result)
            {
                OnStatusMessage(m_Message8.Replace("%DeviceName%", device.DeviceName));

            }
            else
            {
                OnStatusMessage(m_Message9.Replace("%DeviceName%", device.DeviceName));
            }
            
            device.HandleContextMenuResetDevice(this, EventArgs.Empty);

            SaveFavoriteGroups();

        }

       /// <summary>
       /// Handle Device Reseted
       /// </summary>
       /// <param name="sender">Event source</param>
       /// <param name="e">Event arguments</param>
        protected virtual void HandleDeviceReseted(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Handle device Firmware Update Completed event
        /// </summary>
        /// <param name="sender">Device</param>
        /// <param name="e">Event args</param>
        protected virtual void HandleDeviceFirmwareUpdateComplete(object sender, ResultEventArgs e)
        {
        }

        /// <summary>
        /// Handle notify message from device
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event arguments</param>
        protected virtual void HandleDeviceNotifyMessage(object sender, StringEventArgs e)
        {
            DeviceBase device = sender as DeviceBase;

            // The device name is put in front of the text: a device named Unit1 sending Ready
            // shows Unit1: Ready.
            OnStatusMessage(device.DeviceName + ": " + e.StringValue);
        }


        /// <summary>
        /// Handle ToolTipsMessege event from device
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event arguments</param>
        protected virtual void HandleToolTipsMessage(object sender, StringEventArgs e)
        {
            // Device tooltip messages are passed on with the device's own sender and arguments.
            OnToolTipsMessage(sender, e);
        }

        protected virtual void HandleDeviceCommunicationError(object sender, EventArgs e)
        {
            // Builds the warning from the device's first address and fills in the second address
            // only for a device with more than one Ethernet port. The text is logged as a warning
            // and then handed to HandleDeviceLostContact.
            DeviceBase device = sender as DeviceBase;
            string msg = m_Message10.Replace("%IPAddress1%", device.GetIPAddress(0));
            if (device.EthPortAmount > 1)
            {
                msg = msg.Replace("%IPAddress2%", device.GetIPAddress(1));

            }

            SelnoviaLog.WriteLog(MsgLevel.Warning, msg, this.ToString());

            // HandleDeviceLostContact is empty in this class, so subclasses decide what a lost
            // device leads to.
            HandleDeviceLostContact(device, System.EventArgs.Empty);
        }

        #endregion

        #region Handle Favorite Group Events
        /// <summary>
        /// Add an exist device reside in the m_Devices to favorite list
        /// </summary>
        /// <param name="device">Instance of the device</param>
        /// <param name="groupNode">Group of the favorite device</param>
        private void AddExistDeviceToFavorite(DeviceBase device, TreeNode groupNode, bool save)
        {
            // Adds a device to a group and wires its events. With no groups at all the device is
            // not added: a broadcast is requested, the user is told to create a group and the
            // create dialog is opened.
            if (m_NodeGroups.Count == 0)
            {
                m_DeviceManager.RequestBraodcast();

                MessageBox.Show(m_Message11, m_Message12, MessageBoxButtons.OK);
                HandleContextMenuCreateGroup(this, EventArgs.Empty);
                return;
            }

            // A pending drop target left by DragNDropNode is used, and consumed, when the caller
            // gives no group.
            if (m_TargetNode != null && groupNode == null)
            {
                groupNode = m_TargetNode;
                m_TargetNode = null;
            }

            // A missing or unknown group is resolved. With exactly one group that group is used;
            // otherwise the user picks one by name in a dialog owned by the main form. Cancelling
            // requests a broadcast and adds nothing.
            if (groupNode == null || !m_NodeGroups.Contains(groupNode))
            {
                if(1 == m_NodeGroups.Count)
                {
                    groupNode = (TreeNode)m_NodeGroups[0];
                }
                else
                {
                    ArrayList list = new ArrayList();
                    foreach (TreeNode tnode in m_NodeGroups)
                    {
                        list.Add(tnode.Text);
                    }

                    FavoriteGroupSelectForm fgsf = new FavoriteGroupSelectForm();
                    {
                        fgsf.SetGroupIP(device.BindingIP.ToString());
                        fgsf.SetGroupList(list);

                        //must add parent, or else the form can jump on the jalbebex2000
                        if (fgsf.ShowDialog(m_MainForm) == DialogResult.Cancel)
                        {
                            m_DeviceManager.RequestBraodcast();
                            return;
                        }

                        // The chosen name is looked up with GetGroupNodeByName, and a name that
                        // matches no group throws.
                        groupNode = GetGroupNodeByName(fgsf.SelectedGroupName());
                        if (groupNode == null)
                        {
                            throw new Exception(m_Message13);
                        }
                    }
                }
            }

            // The tree node, both maps and the list are updated together. Adding a device that is
            // already mapped makes Hashtable.Add throw, which is why HandleDeviceAddToFavorite
            // checks ContainsDevice first.
            TreeNode deviceNode = device.GetNode();
            device.IsFavorite = true;
            // The image key is the device type name joined with its status text, so the node's
            // image depends on both.
            m_TreeViewManager.AddNode(groupNode, deviceNode, device.DeviceTypeName + device.Status,true,true);
            m_NodeToDevice.Add(deviceNode, device);
            m_DeviceToGroup.Add(device, groupNode);
            m_Devices.Add(device);

            // The manager subscribes to the device's events here; each handler finds the device
            // through the event's sender.
            device.DeviceReseted += new EventHandler(HandleDeviceReseted);
            device.UpdateComplete += new ResultEventHandler(HandleDeviceUpdate);
            device.FirmwareUpdateComplete += new ResultEventHandler(HandleDeviceFirmwareUpdateComplete);
            device.NotifyMessage += new StringEventHandler(HandleDeviceNotifyMessage);
            device.ToolTipsMessage += new StringEventHandler(HandleToolTipsMessage);
            device.AddToFavorite += new ResultEventHandler(HandleDeviceAddToFavorite);
            device.RemoveFromFavorite += new EventHandler(HandleDeviceRemoveFromFavorite);
            device.DeviceCommunicationError += new EventHandler(HandleDeviceCommunicationError);

            device.AutoMapping += new EventHandler(HandleAutoMapDevice);
            device.ManualMapping += new EventHandler(HandleManualMapDevice);
            
            // When the add comes from a user action, the data is stored after a 500 ms pause;
            // loading from the store passes false and skips this.
            if (save)
            {
                Thread.Sleep(500);
                SaveFavoriteGroups();
            }

            // DeviceAttached is raised only after the device is fully registered.
            OnDeviceAttached(device);
        }

        /// <summary>
        /// Remove the Device instance from favorite
        /// </summary>
        /// <param name="device">Instance of the device</param>
        protected virtual void RemoveDeviceFromFavorite(DeviceBase device)
        {
            // Undoes AddExistDeviceToFavorite for one device. The tree node and all three
            // registrations are removed, DeviceDetached is raised while the device is not yet
            // disposed, and the device is disposed last. Nothing is saved here; callers save.
            TreeNode node = device.GetNode();
            m_TreeViewManager.RemoveNodeSelf(node);
            m_NodeToDevice.Remove(node);
            m_DeviceToGroup.Remove(device);
            m_Devices.Remove(device);

            OnDeviceDetached(device);

            device.Dispose();
        }

        /// <summary>
        /// Handle event while device adding to favorite
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event arguments</param>
        public virtual void HandleDeviceAddToFavorite(object sender, ResultEventArgs e)
        {
            // A positive result adds the device once, choosing its group through
            // AddExistDeviceToFavorite with the pending drop target if any, and stores it at once.
            // A negative result disposes the device and requests a broadcast. The pending drop
            // target is cleared in both cases, so a later add does not reuse it.
            DeviceBase device = sender as DeviceBase;
            if (e.Result)
            {
                if (!ContainsDevice(device))
                {
                    AddExistDeviceToFavorite(device, null, true);
                    m_DeviceManager.RefreshAfterAddToFavorite(device);
                    // do not request braodcast anymore, refreshAfter... will do  
                }
            }
            else
            {
                device.Dispose();
                m_DeviceManager.RequestBraodcast();
            }
            m_TargetNode = null;
        }

        /// <summary>
        /// Hanle event of device removing from favorite
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event arguments</param>
        protected virtual void HandleDeviceRemoveFromFavorite(object sender, EventArgs e)
        {
            DeviceBase device = sender as DeviceBase;
            // Only devices in the favourites are removed. A broadcast is then requested and the
            // new state stored.
            if (ContainsDevice(device))
            {
                RemoveDeviceFromFavorite(device);
                m_DeviceManager.RequestBraodcast();
                SaveFavoriteGroups();
            }
        }

        /// <summary>
        /// Hanle event of device lost contact
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event arguments</param>
        protected virtual void HandleDeviceLostContact(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Handle auto map device
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event arguments</param>
        protected virtual void HandleAutoMapDevice(object sender, EventArgs e)
        {
            DeviceBase device = sender as DeviceBase;

            // Shows the automatic port map dialog modally for the device that raised the event.
            JALBEBEXPortMapAutoForm pmf = new JALBEBEXPortMapAutoForm(m_AutomaticAnswerInstallation);
            pmf.SetFormData(device);
            pmf.ShowDialog();
            pmf.Dispose();
        }

        /// <summary>
        /// Handle manual map device
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event arguments</param>
        protected virtual void HandleManualMapDevice(object sender, EventArgs e)
        {
            DeviceBase device = sender as DeviceBase;

            // Shows the manual port map dialog modally for the device that raised the event.
            JALBEBEXPortMapManualForm pmf = new JALBEBEXPortMapManualForm(m_AutomaticAnswerInstallation);
            pmf.SetFormData(device);
            pmf.ShowDialog();
            pmf.Dispose();
        }
        #endregion

        #region Handle Favorite Group ContextMenu Event
        /// <summary>
        /// Handle rename group event
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event arguments</param>
        protected virtual void HandleGroupContextMenuRenameGroup(object sender, EventArgs e)
        {
            // Renames m_ActiveGroupNode through a text dialog filled with the current name. A
            // cancelled dialog leaves the group unchanged, and so does a name IsGroupExist
            // reports, which includes the group's own current name. m_ActiveGroupNode is reset on
            // every path. After the change the root is passed to SortTreeNode, and the save writes
            // the group under its new name.
            StringInputForm dlg = new StringInputForm();
            dlg.InputString = m_ActiveGroupNode.Text;
            dlg.AllowSpace = false;
            if (dlg.ShowDialog(m_MainForm) == DialogResult.Cancel)
            {
                m_ActiveGroupNode = null;
                dlg.Dispose();
                return;
            }

            if (dlg.InputString == null || dlg.InputString.Length == 0)
            {
                m_ActiveGroupNode = null;
                dlg.Dispose();
                return;
            }

            if (char.IsNumber(dlg.InputString, 0))
            {
                MessageBox.Show(m_Message6);
                m_ActiveGroupNode = null;
                dlg.Dispose();
                return;
            }

            if (IsGroupExist(dlg.InputString))
            {
                MessageBox.Show(m_Message7);
                m_ActiveGroupNode = null;
                dlg.Dispose();
                return;
            }

            m_ActiveGroupNode.Text = dlg.InputString;
            m_ActiveGroupNode = null;
            dlg.Dispose();

            SelnoviaTreeViewManager.SortTreeNode(m_Node);

            SaveFavoriteGroups();
        }

        /// <summary>
        /// Clear the group
        /// </summary>
        /// <param name="node">group node</param>
        protected virtual void ClearGroup(TreeNode node)
        {
            // Null is ignored. Every device mapped to this group is removed and disposed, walking
            // a clone of m_Devices since removal changes it. Any child nodes still left under the
            // group are then cleared and GroupCleared is raised. Nothing is saved here.
            if (node == null)
                return;

            ArrayList devices = (ArrayList)m_Devices.Clone();
            foreach (DeviceBase device in devices)
            {
                if (node == (TreeNode)(m_DeviceToGroup[device]))
                    RemoveDeviceFromFavorite(device);
            }

            node.Nodes.Clear();

            OnGroupCleared(node);
        }

        protected virtual void RemoveGroup( TreeNode node)
        {
            // Clears the group's devices first, so no device stays mapped to a node that leaves
            // the tree. It then drops the group from the list and the tree and raises
            // GroupRemoved. Nothing is saved here.
            ClearGroup(node);
            m_NodeGroups.Remove(node);
            m_TreeViewManager.RemoveNodeSelf(node);

            OnGroupRemoved( node);
        }

        /// <summary>
        /// Handle remove group event
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event arguments</param>
        protected virtual void HandleGroupContextMenuRemoveGroup(object sender, EventArgs e)
        {
            TreeNode groupNode;

            // The Delete key passes the group node as sender. The context menu passes a MenuItem,
            // so the group then comes from m_ActiveGroupNode.
            TreeNode hitNode = sender as TreeNode;
            if ( hitNode == null)
            {
                groupNode = m_ActiveGroupNode;
                m_ActiveGroupNode = null;
            }
            else
            {
                groupNode = hitNode;
            }

            if (MessageBox.Show(m_Message15.Replace("%GroupName%", groupNode.Text), m_Message17, MessageBoxButtons.YesNo) ==
                    DialogResult.No)
                return;

            // After confirmation the group and its devices are removed, a broadcast is requested
            // and the result stored.
            RemoveGroup(groupNode);
            m_DeviceManager.RequestBraodcast();
            SaveFavoriteGroups();
        }

        /// <summary>
        /// Handle clear group event
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event arguments</param>
        protected virtual void HandleGroupContextMenuClearGroup(object sender, EventArgs e)
        {


            // Acts on the group recorded by GetContextMenuByNode. After a confirmed clear the
            // group itself stays, now empty, and a broadcast request and a save follow.
            if (MessageBox.Show(m_Message18.Replace("%GroupName%", m_ActiveGroupNode.Text), m_Message20, MessageBoxButtons.YesNo) ==
                    DialogResult.No)
                return;

            ClearGroup(m_ActiveGroupNode);
            m_ActiveGroupNode = null;
            m_DeviceManager.RequestBraodcast();
            SaveFavoriteGroups();
        }
        #endregion

        #region Utility Functions
        /// <summary>
        /// Handle event of mouse move on tree view 
        /// </summary>
        /// <param name="node">active node</param>
        public void TreeViewMouseMove(TreeNode node)
        {
            // Over a group the tooltip shows its name. Over any other node each favourite device
            // is given the node, so the device that owns it can respond.
            if (m_NodeGroups.Contains(node))
            {
                string msg;
                msg = m_Message21.Replace("%GroupName%", node.Text);

                OnToolTipsMessage(msg);
                return;
            }
            else
            {
                foreach (DeviceBase device in m_Devices)
                {

                    device.TreeViewMouseMove(node);


                }
            }
        }

        /// <summary>
        /// Handle event of key up on tree view 
        /// </summary>
        /// <param name="sender">event source</param>
        /// <param name="e">KeyEvent arguments</param>
        /// <param name="hitNode">active node</param>
        public void TreeViewKeyUp(Object sender, KeyEventArgs e, TreeNode hitNode)
        {
            // Delete does nothing on the root, removes a group after the group confirmation and
            // removes a device after its own confirmation. F2 renames a group by setting
            // m_ActiveGroupNode first, as the context menu would. Other keys and nodes are
            // ignored.
            switch (e.KeyCode)
            {
                case Keys.Delete:
                    if (hitNode == m_Node) return;
                    else if (m_NodeGroups.Contains(hitNode))
                    {
                        HandleGroupContextMenuRemoveGroup(hitNode, EventArgs.Empty);
                        return;
                    }
                    else if (m_NodeToDevice.ContainsKey(hitNode))
                    {
                        if (MessageBox.Show(m_Message22, m_Message23, MessageBoxButtons.YesNo) == DialogResult.No)
                            return;

                        // The device is passed as sender, as if it had raised RemoveFromFavorite
                        // itself.
                        HandleDeviceRemoveFromFavorite((DeviceBase)m_NodeToDevice[hitNode], EventArgs.Empty);
                        return;
                    }
                    break;
                case Keys.F2:
                    if (!m_NodeGroups.Contains(hitNode)) return;
                    {
                        m_ActiveGroupNode = hitNode;
                        HandleGroupContextMenuRenameGroup(this, EventArgs.Empty);
                        return;
                    }
            }

            return;
        }

        private TreeNode GetGroupNodeByName(string name)
        {
            // Returns the first group whose text equals the name under String.CompareTo, which is
            // culture-aware and case-sensitive, unlike IsGroupExist; returns null when none
            // matches.
            foreach (TreeNode node in m_NodeGroups)
            {
               if (node.Text.CompareTo(name)==0)
                {
                   return node;
               }
            }
            return null;
        }

        public virtual Control GetFormByNode(TreeNode hitNode)
        {

            // The root returns m_Form. Any other node is handed to the first device that contains
            // it, and null comes back when no device does.
            if (hitNode == m_Node)
            {
                return m_Form;
            }

            foreach (DeviceBase device in m_Devices)
            {
                if (device.ContainsNode(hitNode))
                {
                    return device.GetFormByNode(hitNode);
                }
            }
            return null;
        }

        /// <summary>
        /// Found whether the node resides in the node tree
        /// </summary>
        /// <param name="hitNode">node address</param>
        /// <returns>Contained ?</returns>
        public virtual bool ContainsNode(TreeNode hitNode)
        {
            // True for the root, any group, any device top node, or any node that a favourite
            // device reports through its own ContainsNode.
            if (hitNode == m_Node)
            {
                return true;
            }
            else if (m_NodeGroups.Contains(hitNode))
            {
                return true;
            }
            else if (m_NodeToDevice.ContainsKey(hitNode))
            {
                return true;
            }
            else
            {
                foreach (DeviceBase device in m_Devices)
                {
                    if (device.ContainsNode(hitNode))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Whether the device already in favorite
        /// </summary>
        /// <param name="ip">IP string of the device</param>
        /// <returns>At favorite?</returns>
        public virtual bool ContainsDevice(IPAddress ip)
        {
            // Matches the address's text form against each device's first address and, for devices
            // with more than one Ethernet port, its second. The comparison is exact string
            // equality.
            foreach (DeviceBase device in m_Devices)
            {
                if (device.GetIPAddress(0).Equals (ip.ToString ()))
                {
                    return true;
                }
                if (device.EthPortAmount > 1 )
                {
                    if (device.GetIPAddress(1).Equals(ip.ToString()))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Whether the device already in favorite
        /// </summary>
        /// <param name="device">Instance of the device</param>
        /// <returns>At favorite?</returns>
        public virtual bool ContainsDevice(DeviceBase device)
        {
            // Reference test: true only for the very instance held in m_Devices, not for a
            // different instance with equal data.
            return m_Devices.Contains(device);
        }


        public virtual bool ContainsDevice(UInt32 NodeIdHigh, UInt32 NodeIdLow)
        {
            // True when any favourite device reports a match for the node ID given as NodeIdHigh
            // and NodeIdLow.
            foreach (DeviceBase device in m_Devices)
            {
                if (device.ContainNodeId(NodeIdHigh, NodeIdLow))
                {
                    return true;
                }
            }
            return false;
        }

        public virtual DeviceBase GetDeviceByNodeId(UInt32 NodeIdHigh, UInt32 NodeIdLow)
        {
            // Returns the first device that matches the node ID, or null.
            foreach (DeviceBase device in m_Devices)
            {
                if (device.ContainNodeId(NodeIdHigh, NodeIdLow))
                {
                    return device;
                }
            }
            return null;
        }

        /// <summary>
        /// Whether the node can be dragged
        /// </summary>
        /// <param name="dragNode">dragged node</param>
        /// <returns>can be dragged ?</returns>
        public virtual bool CanDragNode(TreeNode dragNode)
        {
            // While a drop is still pending in m_TargetNode no new drag starts. Otherwise only
            // device top nodes can be dragged, never the root or a group.
            if (m_TargetNode != null)
            {
                return false;
            }

            if (m_NodeToDevice.ContainsKey(dragNode))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Whether the target node can be dropped
        /// </summary>
        /// <param name="sourceNode">the node will be dragged</param>
        /// <param name="targetNode">targeted node</param>
        /// <returns>drop ?</returns>
        public virtual bool IsDropAccept(TreeNode sourceNode, TreeNode targetNode)
        {
            // Accepts any node inside this manager's part of the tree while no drop is pending;
            // the exact group is resolved later by the drop methods.
            if (m_TargetNode != null)
            {
                return false;
            }

            if (!ContainsNode(targetNode))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Implement the drag n drop node functionality
        /// </summary>
        /// <param name="device">the device will be dragged</param>
        /// <param name="targetNode">targeted node</param>
        public virtual void DragNDropNode(DeviceBase device, TreeNode targetNode)
        {
            // Handles a device dropped from outside the favourites. Null arguments are ignored.
            // Without any group the user is prompted to create one, and a drop on the root is
            // refused with a message.
            if (device == null || targetNode == null)
                return;

            if (m_NodeGroups.Count == 0)
            {
                MessageBox.Show(m_Message11);
                HandleContextMenuCreateGroup(this, EventArgs.Empty);
                return;
            }

            if (targetNode == m_Node)
            {
                MessageBox.Show(m_Message25);
                return;
            }

            // For a drop on a node below a group, the full path is split on the tree's separator
            // and its second part names the group. With a backslash separator,
            // Favorites\Office\Unit1 gives Office. A path with fewer than two parts, or a name not
            // found in the tree, ends the drop.
            if(targetNode != m_Node && !m_NodeGroups.Contains(targetNode))
            {
                string[] paths = targetNode.FullPath.Split(m_TreeViewManager.treeView.PathSeparator.ToCharArray ());
                if (paths.Length < 2) return;
                if(null == m_TreeViewManager.FindNodeByText(null, paths[1]))
                    return;
            }

            // Target and device are kept in fields for ThreadMovingDevice, which runs on a new
            // thread, so this handler returns without waiting for the add. While m_TargetNode is
            // set, further drags and drops are refused.
            m_TargetNode = targetNode;
            m_MovingDevice = device;
            Thread thrdMoving = new Thread(new ThreadStart(ThreadMovingDevice));
            thrdMoving.Name = "ThreadMovingDevice";
            thrdMoving.Start();
        }

        public virtual void DragNDropNode(TreeNode sourceNode, TreeNode targetNode)
        {
            // Moves a device that is already a favourite from one group to another. Only nodes
            // mapped in m_NodeToDevice move. A target below a group is resolved to that group
            // through the second part of its path, and a target that is not a known group ends the
            // move.
            DeviceBase device = m_NodeToDevice[sourceNode] as DeviceBase;
            if (device == null)
                return;

            TreeNode groupNode = targetNode;
            if (!m_NodeGroups.Contains(groupNode))
            {
                string[] paths = groupNode.FullPath.Split(m_TreeViewManager.treeView.PathSeparator.ToCharArray ());
                if (paths.Length < 2)
                {
                    SelnoviaLog.WriteLog(MsgLevel.Debug, m_Message30, this.ToString());
                    return;
                }

                groupNode = m_TreeViewManager.FindNodeByText(null, paths[1]);
                if (groupNode == null || !m_NodeGroups.Contains(groupNode))
                    return;
            }

            // The source group is the dragged node's parent, since device top nodes sit directly
            // under their group.
            string str = m_Message26.Replace("%FromGroupName%", sourceNode.Parent.Text);

            str = str.Replace("%ToGroupName%", groupNode.Text);
            if (MessageBox.Show(str, m_Message29,
                MessageBoxButtons.YesNo) == DialogResult.No)
                return;


            // After confirmation the node is taken out and the group mapping replaced. Remove
            // comes before Add because Hashtable.Add throws for a key already present. The device
            // stays in m_Devices and m_NodeToDevice.
            TreeNode deviceNode = device.GetNode();
            m_TreeViewManager.RemoveNodeSelf(deviceNode);
            m_DeviceToGroup.Remove(device);
            m_DeviceToGroup.Add(device, groupNode);

            // The node is added again under the new group, which is then expanded; the move is
            // stored and announced through DeviceChanged.
            m_TreeViewManager.AddNode(groupNode, deviceNode, device.DeviceTypeName + device.Status, true, false);

            m_TreeViewManager.ExpandNode(groupNode);

            SaveFavoriteGroups();

            OnDeviceChanged(device);
        }
        #endregion

        #region Private Member
        /// <summary>
        /// Device and target of a pending drop from outside the favourites. m_TargetNode is cleared
        /// when AddExistDeviceToFavorite uses it and by HandleDeviceAddToFavorite.
        /// </summary>
        private DeviceBase m_MovingDevice = null;
        private TreeNode m_TargetNode = null;
        private void ThreadMovingDevice()
        {
            // Runs on its own thread. A target that is not a group is resolved to the group named
            // by the second part of its path: fewer than two parts throws, and an unknown name
            // returns without moving. The device's add-to-favourite handler is then called, with
            // the target left in m_TargetNode for AddExistDeviceToFavorite. That method still
            // falls back to the single group or a choice dialog if the node is not a known group.
            if (!m_NodeGroups.Contains(m_TargetNode))
            {
                string[] paths = m_TargetNode.FullPath.Split(m_TreeViewManager.treeView.PathSeparator.ToCharArray ());
                if (paths.Length < 2)
                {
                    throw new Exception(m_Message30);
                }

                TreeNode groupNode = m_TreeViewManager.FindNodeByText(null, paths[1]);
                if (groupNode == null) return;
                m_TargetNode = groupNode;
            }

            m_MovingDevice.HandleContextMenuAddFavorite(this, EventArgs.Empty);
        }
        #endregion

        /// <summary>
        /// Get the datagrid Grouping Method
        /// </summary>
        public GroupingMethod FavoriteGrouping
        {
            // Read from the configuration in the constructor and not changed afterwards, since the
            // field is private and only assigned there.
            get { return m_FavoriteGrouping; }
        }
    }  
}
