/*
 * Context menus of DeviceBase and their handlers: the device menu (refresh, reset, restore
 * default, locate, lock/unlock/change password, firmware update, favourites, virtual COM mapping,
 * export/import of device and serial-port settings, web page) and the type menu (locate or stop
 * locating every device of the type). Work that talks to the device runs off the UI thread.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using SelbeVex;
using JALBEBEXConfigBase;
using JALBEBEXConfigNew;

namespace ObdaTia
{
    public abstract partial class DeviceBase
    {
        #region Member variables
        private bool m_Unlocked = false;
        private MenuItem miRefresh, miReset, miRestoreDefault, miLocate, miStopLocate, miLocateLine;
        private MenuItem miLockDevice, miUnlockDevice, miChangePassword, miLockLine;
        private MenuItem miUpdateFirmware, miAddFavorite, miRemoveFavorite, miFavoriteLine;
        private MenuItem miAutoMapping, miManualMapping, miMappingLine;
        private MenuItem miExportDevice, miImportDevice, miExportSerial, miImportSerial, miExportLine;
        private MenuItem miWebConfig;
        #endregion

        #region Menus
        private static MenuItem NewMenuItem(string name, string text, EventHandler handler)
        {
            MenuItem item = new MenuItem(text, handler);
            item.Name = name;
            return item;
        }

        /// <summary>
        /// The device node's menu; items follow the model's Support* flags and the device state.
        /// </summary>
        public virtual ContextMenu PopMenu
        {
            get
            {
                if (m_PopMenu == null)
                {
                    m_PopMenu = new ContextMenu();
                    miRefresh = NewMenuItem("miRefresh", m_MenuRefreshCaption, HandleContextMenuRefreshData);
                    miReset = NewMenuItem("miReset", m_MenuResetCaption, HandleContextMenuResetDevice);
                    miRestoreDefault = NewMenuItem("miRestoreDefault", m_MenuRestoreDefaultCaption, HandleContextMenuRestoreDefault);
                    miWebConfig = NewMenuItem("miWebConfig", m_MenuWebConfigCaption, HandleContextMenuWebConfig);
                    miLocateLine = NewMenuItem("miLocateLine", "-", null);
                    miLocate = NewMenuItem("miLocate", m_MenuLocateCaption, HandleContextMenuLocate);
                    miStopLocate = NewMenuItem("miStopLocate", m_MenuStopLocateCaption, HandleContextMenuStopLocate);
                    miLockLine = NewMenuItem("miLockLine", "-", null);
                    miLockDevice = NewMenuItem("miLockDevice", m_MenuLockCaption, HandleContextMenuLockDevice);
                    miUnlockDevice = NewMenuItem("miUnlockDevice", m_MenuUnlockCaption, HandleContextMenuUnlockDevice);
                    miChangePassword = NewMenuItem("miChangePassword", m_MenuChangePasswordCaption, HandleContextMenuChangePassword);
                    miUpdateFirmware = NewMenuItem("miUpdateFirmware", m_MenuUpdateFirmwareCaption, HandleContextMenuUpdateFirmware);
                    miFavoriteLine = NewMenuItem("miFavoriteLine", "-", null);
                    miAddFavorite = NewMenuItem("miAddFavorite", m_MenuAddFavoriteCaption, HandleContextMenuAddFavorite);
                    miRemoveFavorite = NewMenuItem("miRemoveFavorite", m_MenuRemoveFavoriteCaption, HandleContextMenuRemoveFavorite);
                    miMappingLine = NewMenuItem("miMappingLine", "-", null);
                    miAutoMapping = NewMenuItem("miAutoMapping", m_MenuAutoMappingCaption, HandleContextMenuAutoMapping);
                    miManualMapping = NewMenuItem("miManualMapping", m_MenuManualMappingCaption, HandleContextMenuManualMapping);
                    miExportLine = NewMenuItem("miExportLine", "-", null);
                    miExportDevice = NewMenuItem("miExportDevice", m_MenuExportDeviceCaption, HandleContextMenuExportDeviceSetting);
                    miImportDevice = NewMenuItem("miImportDevice", m_MenuImportDeviceCaption, HandleContextMenuImportDeviceSetting);
                    miExportSerial = NewMenuItem("miExportSerial", m_MenuExportSerialCaption, HandleContextMenuExportSerialSetting);
                    miImportSerial = NewMenuItem("miImportSerial", m_MenuImportSerialCaption, HandleContextMenuImportSerialSetting);

                    m_PopMenu.MenuItems.AddRange(new MenuItem[] {
                        miRefresh, miReset, miRestoreDefault, miWebConfig,
                        miLocateLine, miLocate, miStopLocate,
                        miLockLine, miLockDevice, miUnlockDevice, miChangePassword,
                        miUpdateFirmware,
                        miFavoriteLine, miAddFavorite, miRemoveFavorite,
                        miMappingLine, miAutoMapping, miManualMapping,
                        miExportLine, miExportDevice, miImportDevice, miExportSerial, miImportSerial });
                }

                bool online = (Status != EnumStatus.Offline);
                bool locked = IsDeviceLocked();
                bool lite = SelnoviaWork.GetInstance().LiteMode;

                miRefresh.Visible = true;
                miReset.Visible = SupportReset;
                miReset.Enabled = online;
                miRestoreDefault.Visible = SupportRestoreDefault && !lite;
                miRestoreDefault.Enabled = online;
                miWebConfig.Visible = SupportWebConfig;
                miWebConfig.Enabled = online;

                miLocateLine.Visible = SupportLocate;
                miLocate.Visible = SupportLocate;
                miLocate.Enabled = online && !m_Locating;
                miStopLocate.Visible = SupportLocate;
                miStopLocate.Enabled = online && m_Locating;

                miLockLine.Visible = SupportLock && !lite;
                miLockDevice.Visible = SupportLock && !lite;
                miLockDevice.Enabled = online && !locked;
                miUnlockDevice.Visible = SupportLock && !lite;
                miUnlockDevice.Enabled = online && locked;
                miChangePassword.Visible = SupportLock && !lite;
                miChangePassword.Enabled = online;

                miUpdateFirmware.Visible = SupportFirmwareUpdate;
                miUpdateFirmware.Enabled = online;

                miFavoriteLine.Visible = SupportFavorite && !lite;
                miAddFavorite.Visible = SupportFavorite && !lite && !IsFavorite;
                miRemoveFavorite.Visible = SupportFavorite && !lite && IsFavorite;

                bool mapping = SupportVirtualCOM && ComPortAmount > 0 && !lite;
                miMappingLine.Visible = mapping;
                miAutoMapping.Visible = mapping;
                miManualMapping.Visible = mapping;

                miExportLine.Visible = (SupportExportDeviceConfig || SupportExportSerialConfig) && !lite;
                miExportDevice.Visible = SupportExportDeviceConfig && !lite;
                miImportDevice.Visible = SupportExportDeviceConfig && !lite;
                miImportDevice.Enabled = online;
                miExportSerial.Visible = SupportExportSerialConfig && !lite;
                miImportSerial.Visible = SupportExportSerialConfig && !lite;
                miImportSerial.Enabled = online;

                return m_PopMenu;
            }
        }

        /// <summary>
        /// Menu of the model's type node: locate or stop locating all its devices.
        /// </summary>
        public ContextMenu TypePopMenu
        {
            get
            {
                if (m_TypePopMenu == null)
                {
                    m_TypePopMenu = new ContextMenu();
                    m_TypePopMenu.MenuItems.Add(NewMenuItem("miGroupLocate", m_MenuGroupLocateCaption, HandleContextMenuGroupLocate));
                    m_TypePopMenu.MenuItems.Add(NewMenuItem("miGroupStopLocate", m_MenuGroupStopLocateCaption, HandleContextMenuGroupStopLocate));
                }
                foreach (MenuItem item in m_TypePopMenu.MenuItems)
                {
                    item.Visible = SupportLocate;
                }
                return m_TypePopMenu;
            }
        }

        private void HandleContextMenuGroupLocate(object sender, EventArgs e)
        {
            if (GroupLocate != null)
                GroupLocate(this, EventArgs.Empty);
        }

        private void HandleContextMenuGroupStopLocate(object sender, EventArgs e)
        {
            if (GroupStopLocate != null)
                GroupStopLocate(this, EventArgs.Empty);
        }
        #endregion

        #region Refresh
        /// <summary>
        /// Reads every block of the device again in the background; the pages then show the new
        /// data. A device that does not answer goes offline (a favourite) or is reported lost.
        /// </summary>
        public void HandleContextMenuRefreshData(object sender, EventArgs e)
        {
            if (m_RefreshThread != null && m_RefreshThread.IsAlive)
                return;
            m_RefreshThread = new Thread(new ThreadStart(RefreshDataThread));
            m_RefreshThread.Name = "DeviceRefreshThread";
            m_RefreshThread.IsBackground = true;
            m_RefreshThread.Start();
        }

        private void RefreshDataThread()
        {
            m_FormLocked = true;
            bool result = false;
            try
            {
                result = TryQueryWithBroadcast();
            }
            catch (ThreadAbortException)
            {
                m_FormLocked = false;
                return;
            }
            catch (Exception ex)
            {
                SelnoviaLog.LogException(ex, ToString());
            }
            m_FormLocked = false;

            if (result)
            {
                if (Status == EnumStatus.Offline)
                    Status = EnumStatus.Normal;
                else
                    UpdateDeviceTreeNode();
                ResetForms();
                OnNotifyMessage(m_Message2);
            }
            else
            {
                OnNotifyMessage(m_Message1);
                if (IsFavorite)
                {
                    Status = EnumStatus.Offline;
                }
                else
                {
                    OnCommunicationError();
                }
            }
        }
        #endregion

        #region Reset / restore default
        /// <summary>
        /// Reboots the device; a device that acknowledged is reported as reset (it leaves the tree
        /// until it is found again). From the menu it runs in the background.
        /// </summary>
        public void HandleContextMenuResetDevice(object sender, EventArgs e)
        {
            if (sender is MenuItem)
            {
                HandleContextMenuUnlockDevice(sender, e);
                Thread t = new Thread(new ThreadStart(ResetDeviceThread));
                t.Name = "DeviceResetThread";
                t.IsBackground = true;
                t.Start();
                return;
            }
            ResetDeviceThread();
        }

        private void ResetDeviceThread()
        {
            bool result = false;
            try
            {
                result = SetResetCommand();
            }
            catch (Exception ex)
            {
                SelnoviaLog.LogException(ex, ToString());
            }
            if (!result)
            {
                OnNotifyMessage(m_Message20);
                return;
            }
            OnNotifyMessage(m_Message3);
            CloseSocket();
            Status = EnumStatus.Offline;
            OnDeviceReseted();
        }

        protected void HandleContextMenuRestoreDefault(object sender, EventArgs e)
        {
            if (MessageBox.Show(m_Message8.Replace("%DeviceName%", DeviceName), m_Message9,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
            HandleContextMenuUnlockDevice(sender, e);

            Thread t = new Thread(new ThreadStart(RestoreDefaultThread));
            t.Name = "DeviceRestoreDefaultThread";
            t.IsBackground = true;
            t.Start();
        }

        private void RestoreDefaultThread()
        {
            RestoreConfigInfoV2 restore = new RestoreConfigInfoV2();
            restore.Mode = 0;
            if (!OnRequestUpdate(restore))
            {
                OnNotifyMessage(m_Message7);
                return;
            }
            ResetDeviceThread();
        }

        protected void HandleContextMenuWebConfig(object sender, EventArgs e)
        {
            string host = GetIPAddress(0);
            if (WebV6IP != null)
                host = "[" + WebV6IP.ToString() + "]";
            else if (m_IPEndPoint != null)
                host = m_IPEndPoint.Address.ToString();
            try
            {
                Process.Start("http://" + host);
            }
            catch (Exception ex)
            {
                SelnoviaLog.LogException(ex, ToString());
            }
        }
        #endregion

        #region Locate
        protected void HandleContextMenuLocate(object sender, EventArgs e)
        {
            LocateDevice();
        }

        protected void HandleContextMenuStopLocate(object sender, EventArgs e)
        {
            StopLocateDevice();
        }

        public virtual void LocateDevice()
        {
            Thread t = new Thread(new ThreadStart(LocateDeviceThread));
            t.Name = "DeviceLocateThread";
            t.IsBackground = true;
            t.Start();
        }

        public virtual void StopLocateDevice()
        {
            Thread t = new Thread(new ThreadStart(UnlocateDeviceThread));
            t.Name = "DeviceUnlocateThread";
            t.IsBackground = true;
            t.Start();
        }

        /// <summary>
        /// Lets the device blink its LED until told to stop.
        /// </summary>
        protected virtual void LocateDeviceThread()
        {
            if (SendCommand((ushort)COMMANDID.LOCATE))
                m_Locating = true;
            else
                OnNotifyMessage(m_Message19);
        }

        protected virtual void UnlocateDeviceThread()
        {
            if (SendCommand((ushort)COMMANDID.STOPLOCATE))
                m_Locating = false;
            else
                OnNotifyMessage(m_Message19);
        }
        #endregion

        #region Lock / unlock / password
        /// <summary>
        /// The session of the device's last SysInfo reply, from which passwords are hashed.
        /// </summary>
        protected byte[] UserSession
        {
            get
            {
                if (m_SysInfo != null)
                    return m_SysInfo.UserSession;
                return m_ActiveDataBase.UserSession;
            }
        }

        public virtual bool IsDeviceLocked()
        {
            if (m_SysInfo == null)
                return false;
            return m_SysInfo.Locked && !m_Unlocked;
        }

        /// <summary>
        /// Unlocks with the given password; from then on every set carries the password's hash.
        /// </summary>
        protected bool UnlockDevice(string password)
        {
            byte[] session = UserSession;
            DeviceUnlock unlock = new DeviceUnlock(GetActiveHeader(), password, session);
            if (!OnRequestUpdate(unlock))
                return false;
            m_HashedPassword = SelnoviaCrypto.GetHashStringFromPassword(session, password, false);
            m_Unlocked = true;
            return true;
        }

        /// <summary>
        /// Locks the device with the given password (which becomes its password).
        /// </summary>
        protected bool LockDevice(string password)
        {
            byte[] session = UserSession;
            DeviceLock lockCmd = new DeviceLock(GetActiveHeader(), password, session);
            if (!OnRequestUpdate(lockCmd))
                return false;
            m_Unlocked = false;
            m_HashedPassword = new byte[ConfigDataBase.USERSESSIONLENGTH];
            OnRequestQuery(m_SysInfo, (int)TcpRecvTimeout, -1);
            return true;
        }

        private string MacKey
        {
            get
            {
                MACAddress mac = GetMACAddress(0);
                return (mac != null) ? mac.ToString() : NodeIdHigh.ToString("X8") + NodeIdLow.ToString("X8");
            }
        }

        /// <summary>
        /// Unlocks a locked device with the password remembered for its MAC address, if any.
        /// </summary>
        public void TryToUnlockWithSavedPassword(object sender, EventArgs e)
        {
            if (!IsDeviceLocked())
                return;
            string password;
            if (!SelnoviaPasswordKeeper.Instance.GetPassword(MacKey, out password))
                return;
            if (!UnlockDevice(password))
            {
                SelnoviaPasswordKeeper.Instance.RemovePassword(MacKey);
            }
        }

        /// <summary>
        /// Unlocks a locked device: first with the remembered password, then (on the UI thread)
        /// with the password the user types in.
        /// </summary>
        protected void HandleContextMenuUnlockDevice(object sender, EventArgs e)
        {
            if (!IsDeviceLocked())
                return;

            TryToUnlockWithSavedPassword(sender, e);
            if (!IsDeviceLocked())
                return;

            if (m_MainForm != null && m_MainForm.InvokeRequired)
                return;

            string password = AskPassword(m_Message11, m_Message12.Replace("%DeviceName%", DeviceName), false);
            if (password == null)
                return;

            if (UnlockDevice(password))
            {
                SelnoviaPasswordKeeper.Instance.SavePassword(MacKey, password);
            }
            else
            {
                MessageBox.Show(m_Message13, m_Message11, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        protected void HandleContextMenuLockDevice(object sender, EventArgs e)
        {
            string password = AskPassword(m_Message11, m_Message14, true);
            if (password == null)
                return;
            if (LockDevice(password))
            {
                SelnoviaPasswordKeeper.Instance.SavePassword(MacKey, password);
                UpdateDeviceTreeNode();
            }
            else
            {
                MessageBox.Show(m_Message17, m_Message11, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Sets a new password: the device is unlocked with the old one (asked if needed), locked
        /// with the new one and unlocked again with it for this session.
        /// </summary>
        protected void HandleContextMenuChangePassword(object sender, EventArgs e)
        {
            HandleContextMenuUnlockDevice(sender, e);
            if (IsDeviceLocked())
                return;

            string password = AskPassword(m_Message11, m_Message14, true);
            if (password == null)
                return;

            if (LockDevice(password) && UnlockDevice(password))
            {
                SelnoviaPasswordKeeper.Instance.SavePassword(MacKey, password);
            }
            else
            {
                MessageBox.Show(m_Message18, m_Message11, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Asks for a password; with confirm the user types it twice. Null when cancelled.
        /// </summary>
        protected string AskPassword(string caption, string prompt, bool confirm)
        {
            using (Form dlg = new Form())
            {
                dlg.Text = caption;
                dlg.FormBorderStyle = FormBorderStyle.FixedDialog;
                dlg.StartPosition = FormStartPosition.CenterParent;
                dlg.MinimizeBox = false;
                dlg.MaximizeBox = false;
                dlg.ClientSize = new Size(300, confirm ? 150 : 100);

                Label lbl = new Label();
                lbl.Text = prompt;
                lbl.SetBounds(10, 10, 280, 20);
                TextBox tb = new TextBox();
                tb.PasswordChar = '*';
                tb.SetBounds(10, 32, 280, 20);
                dlg.Controls.Add(lbl);
                dlg.Controls.Add(tb);

                TextBox tb2 = null;
                if (confirm)
                {
                    Label lbl2 = new Label();
                    lbl2.Text = m_Message15;
                    lbl2.SetBounds(10, 60, 280, 20);
                    tb2 = new TextBox();
                    tb2.PasswordChar = '*';
                    tb2.SetBounds(10, 82, 280, 20);
                    dlg.Controls.Add(lbl2);
                    dlg.Controls.Add(tb2);
                }

                Button ok = new Button();
                ok.Text = "OK";
                ok.DialogResult = DialogResult.OK;
                ok.SetBounds(130, dlg.ClientSize.Height - 32, 75, 23);
                Button cancel = new Button();
                cancel.Text = "Cancel";
                cancel.DialogResult = DialogResult.Cancel;
                cancel.SetBounds(215, dlg.ClientSize.Height - 32, 75, 23);
                dlg.Controls.Add(ok);
                dlg.Controls.Add(cancel);
                dlg.AcceptButton = ok;
                dlg.CancelButton = cancel;

                if (dlg.ShowDialog(m_MainForm) != DialogResult.OK)
                    return null;
                if (confirm && tb.Text != tb2.Text)
                {
                    MessageBox.Show(m_Message16, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return null;
                }
                return tb.Text;
            }
        }
        #endregion

        #region Favourites / mapping
        public void HandleContextMenuAddFavorite(object sender, EventArgs e)
        {
            if (AddToFavorite != null)
                AddToFavorite(this, new ResultEventArgs(true));
        }

        protected void HandleContextMenuRemoveFavorite(object sender, EventArgs e)
        {
            if (RemoveFromFavorite != null)
                RemoveFromFavorite(this, EventArgs.Empty);
        }

        protected void HandleContextMenuAutoMapping(object sender, EventArgs e)
        {
            if (AutoMapping != null)
                AutoMapping(this, EventArgs.Empty);
        }

        protected void HandleContextMenuManualMapping(object sender, EventArgs e)
        {
            if (ManualMapping != null)
                ManualMapping(this, EventArgs.Empty);
        }
        #endregion

        #region Export / import
        private const string DeviceSettingNode = "DeviceSetting";
        private const string SerialSettingNode = "SerialPortSetting";

        protected void HandleContextMenuExportDeviceSetting(object sender, EventArgs e)
        {
            string file = AskSettingFile(true);
            if (file != null)
                ExportSetting(file, false);
        }

        protected void HandleContextMenuImportDeviceSetting(object sender, EventArgs e)
        {
            string file = AskSettingFile(false);
            if (file != null)
                ImportSetting(file, false);
        }

        protected void HandleContextMenuExportSerialSetting(object sender, EventArgs e)
        {
            string file = AskSettingFile(true);
            if (file != null)
                ExportSetting(file, true);
        }

        protected void HandleContextMenuImportSerialSetting(object sender, EventArgs e)
        {
            string file = AskSettingFile(false);
            if (file != null)
                ImportSetting(file, true);
        }

        private string AskSettingFile(bool save)
        {
            FileDialog dlg = save ? (FileDialog)new SaveFileDialog() : (FileDialog)new OpenFileDialog();
            dlg.Filter = "XML files (*.xml)|*.xml|All files (*.*)|*.*";
            dlg.FilterIndex = 1;
            dlg.RestoreDirectory = true;
            if (dlg.ShowDialog() != DialogResult.OK)
                return null;
            return dlg.FileName;
        }

        /// <summary>
        /// Writes the device-wide settings (or the serial-port settings) of every block into an
        /// XML file, marked with the model's type.
        /// </summary>
        public virtual bool ExportSetting(string fileName, bool serialPorts)
        {
            try
            {
                SelnoviaXmlDataNode root = new SelnoviaXmlDataNode();
                root.NodeName = serialPorts ? SerialSettingNode : DeviceSettingNode;
                root["DeviceType"].Text = DeviceType.ToString("X4");
                root["DeviceTypeName"].Text = DeviceTypeName;
                foreach (ConfigDataBase cfgData in m_ConfigData)
                {
                    SelnoviaDataNode node = root[GetDataNodeName(cfgData)];
                    bool ok = serialPorts ? cfgData.ExportPortSetting(node) : cfgData.ExportDeviceSetting(node);
                    if (!ok)
                        throw new Exception(m_Message21);
                }
                if (!root.SaveToXMLFile(fileName))
                    throw new Exception(m_Message21);
                OnNotifyMessage(m_Message23.Replace("%FileName%", fileName));
                return true;
            }
            catch (Exception ex)
            {
                SelnoviaLog.LogException(ex, ToString());
                OnNotifyMessage(m_Message21);
                return false;
            }
        }

        /// <summary>
        /// Reads settings written by ExportSetting for this model into the blocks and sends the
        /// changed blocks to the device.
        /// </summary>
        public virtual bool ImportSetting(string fileName, bool serialPorts)
        {
            try
            {
                SelnoviaXmlDataNode root = new SelnoviaXmlDataNode();
                if (!root.LoadFromXMLFile(fileName) || root.NodeName != (serialPorts ? SerialSettingNode : DeviceSettingNode))
                    throw new Exception(m_Message22);
                ushort type = root["DeviceType"].GetUInt16InHex(0);
                if (type != DeviceType)
                    throw new Exception(m_Message28.Replace("%DeviceType%", root["DeviceTypeName"].GetString(type.ToString("X4"))));

                foreach (ConfigDataBase cfgData in m_ConfigData)
                {
                    SelnoviaDataNode node = root[GetDataNodeName(cfgData)];
                    bool ok = serialPorts ? cfgData.ImportPortSetting(node) : cfgData.ImportDeviceSetting(node);
                    if (!ok)
                        throw new Exception(m_Message22);
                }

                HandleContextMenuUnlockDevice(null, null);
                if (IsDeviceLocked())
                    throw new Exception(m_Message4);

                foreach (ConfigDataBase cfgData in m_ConfigData)
                {
                    if (!OnRequestUpdate(cfgData))
                        throw new Exception(m_Message5);
                }
            }
            catch (Exception ex)
            {
                SelnoviaLog.LogException(ex, ToString());
                OnNotifyMessage(ex.Message);
                OnUpdateComplete(false);
                return false;
            }

            OnNotifyMessage(m_Message24.Replace("%FileName%", fileName));
            ResetForms();
            OnUpdateComplete(true);
            return true;
        }
        #endregion
    }
}
