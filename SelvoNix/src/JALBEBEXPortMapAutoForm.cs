/*
 * Batch-maps a device's serial ports to free local COM port numbers through a dialog.
 * OnResetFormData fills the start-port list and lists each device port that CheckCanMap accepts,
 * and listView1_ItemChecked gives checked rows consecutive free COM indexes from the chosen start.
 * btMap_Click turns the checked rows into PortMapData entries in m_PortMapDatas, locks the
 * controls and starts MapThread. MapThread maps each entry through the shared
 * LocalSerialPortManager, reports progress through SetControl, which marshals onto the UI thread,
 * then unlocks the controls and rebuilds the list. Cancelling is cooperative: a flag that
 * MapThread checks between entries.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.Collections;
using SelbeVex;
using ObdaTia;
using ipxconfig;

namespace SelvoNix
{
    public partial class JALBEBEXPortMapAutoForm : SelnoviaFormBase
    {
        #region Private Static Data Fields

        /// <summary>
        /// These texts are static, so every instance shares whatever the last constructor loaded.
        /// The literals are passed to GetString as its argument.
        /// </summary>
        private static String m_Message1 = "Close";
        private static String m_Message2 = "Cancel";
        private static String m_Message3 = "Mapping COM ";
        private static String m_Message4 = " to Address ";
        private static String m_Message5 = " and Address ";
        private static String m_Message6 = " Port ";
        private static String m_Message7 = " failed";
        private static String m_Message8 = " success";
        private static String m_Message9 = "The system have to reboot before using the mapped COM ports";
        private static String m_Message10 = "Please wait program complete mapping procedure.";
        private static String m_Message11 = "User Canceled";
        private static String m_Message12 = "Service is unable to restart. Mapping is failed";
        private static String m_MsgVcomWarning = "Please stop all handing to Virtual COM Port";
        private static String m_Port = "Port ";

        #endregion

        #region Protected Data Members

        /// <summary>
        /// Static, so every instance of this form shares them; the overriding properties below read
        /// and write these fields.
        /// </summary>
        protected static SelnoviaDataNode m_LanguageDataNode;
        protected static SelnoviaDataNode m_LayoutDataNode;
        protected static SelnoviaDataNode m_ResourceDataNode;

        #endregion

        #region Private Data Fields

        /// <summary>
        /// One manager object serves both the UI thread (list building, index checks) and MapThread
        /// (mapping, Reload).
        /// </summary>
        private LocalSerialPortManager m_LSPM = LocalSerialPortManager.GetInstance();
        private DeviceBase m_Device;
        /// <summary>
        /// Filled on the UI thread by btMap_Click before the worker starts; MapThread only reads
        /// it.
        /// </summary>
        private ArrayList m_PortMapDatas = new ArrayList();
        /// <summary>
        /// m_RebootRequired is OR-ed with each successful mapping's flag in MapThread.
        /// m_UserCanceled is set by the Cancel button on the UI thread and polled by MapThread
        /// before each entry.
        /// </summary>
        private bool m_RebootRequired, m_UserCanceled;
        /// <summary>
        /// When true, MapThread starts a SelnoviaInstallDriver before each MapComPort call and
        /// stops it afterwards.
        /// </summary>
        private bool m_AutomaticAnswerInstallation = true;


        #endregion


        #region Public Constructors
        public JALBEBEXPortMapAutoForm():this(true)
        {
        }

        /// <summary>
        /// InitializeComponent must run first so the controls exist before AdjustLocation moves
        /// them. The message keys are read from m_LanguageDataNode only after LoadDataNode.
        /// </summary>
        public JALBEBEXPortMapAutoForm(bool automaticanswerinstallation)
        {
            InitializeComponent();
            LoadDataNode("JALBEBEXPortMapAutoForm");
            m_Message1 = m_LanguageDataNode["Message1"].GetString(m_Message1);
            m_Message2 = m_LanguageDataNode["Message2"].GetString(m_Message2);
            m_Message3 = m_LanguageDataNode["Message3"].GetString(m_Message3);
            m_Message4 = m_LanguageDataNode["Message4"].GetString(m_Message4);
            m_Message5 = m_LanguageDataNode["Message5"].GetString(m_Message5);
            m_Message6 = m_LanguageDataNode["Message6"].GetString(m_Message6);
            m_Message7 = m_LanguageDataNode["Message7"].GetString(m_Message7);
            m_Message8 = m_LanguageDataNode["Message8"].GetString(m_Message8);
            m_Message9 = m_LanguageDataNode["Message9"].GetString(m_Message9);
            m_Message10 = m_LanguageDataNode["Message10"].GetString(m_Message10);
            m_Message11 = m_LanguageDataNode["Message11"].GetString(m_Message11);
            m_Message12 = m_LanguageDataNode["Message12"].GetString(m_Message12);
            m_Port = m_LanguageDataNode["m_Port"].GetString(m_Port);
            m_MsgVcomWarning = m_LanguageDataNode["m_MsgVcomWarning"].GetString(m_MsgVcomWarning);
            m_AutomaticAnswerInstallation = automaticanswerinstallation;

            AdjustLocation(cbStartPortIndex, label1, LocationOffset.Right, 8);
            AdjustLocation(chMode, cbStartPortIndex, LocationOffset.Right, 10);
            AdjustLocation(label2, tbType, LocationOffset.Left, 8);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// These overrides point the base class's data-node accessors at this class's static
        /// fields.
        /// </summary>
        public override SelnoviaDataNode LanguageDataNode
        {
            get { return m_LanguageDataNode; }
            set { JALBEBEXPortMapAutoForm.m_LanguageDataNode = value; }
        }

        public override SelnoviaDataNode LayoutDataNode
        {
            get { return m_LayoutDataNode; }
            set { JALBEBEXPortMapAutoForm.m_LayoutDataNode = value; }
        }

        public override SelnoviaDataNode ResourceDataNode
        {
            get { return m_ResourceDataNode; }
            set { JALBEBEXPortMapAutoForm.m_ResourceDataNode = value; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Must be called before the form loads, because OnResetFormData dereferences m_Device with
        /// no null check.
        /// </summary>
        public void SetFormData(DeviceBase device)
        {
            m_Device = device;
        }

        /// <summary>
        /// Rebuilds the whole form from m_Device and the port manager. MapThread also calls it, so
        /// when called off the UI thread it re-posts itself with BeginInvoke and returns at once.
        /// </summary>
        public void OnResetFormData()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new NoArgsEventHandler(OnResetFormData));
                return;
            }
            chMode.Visible = chMode.Enabled = m_Device.SupportRVCOM;
            tbType.Text = m_Device.DeviceTypeName;
            // Despite its name, usedIndexes holds the unused indexes. Each becomes an item such as
            // "COM 5"; listView1_ItemChecked parses that format back by dropping the first three
            // characters.
            ArrayList usedIndexes = m_LSPM.GetUnusedComPortIndex();
            cbStartPortIndex.Items.Clear();
            foreach (uint index in usedIndexes)
            {
                cbStartPortIndex.Items.Add("COM " + index);
            }

            // The handler is unhooked while rows are rebuilt so that adding items does not rerun
            // the COM assignment. It is hooked again once the rows are built.
            listView1.ItemChecked -= this.listView1_ItemChecked;
            listView1.Items.Clear();
            // Device ports are numbered from 1 to ComPortAmount. A second address is used only
            // when the device has more than one Ethernet port; otherwise it is empty.
            for (int i = 1; i <= m_Device.ComPortAmount; i++)
            {
                String addr2;
                if (m_Device.EthPortAmount > 1)
                {
                    addr2 = m_Device.GetIPAddress(1);
                }
                else
                {
                    addr2 = String.Empty;
                }
                // Only ports that CheckCanMap accepts get a row. The five cells are Select
                // (empty), address 1, address 2, "Port n" and the system port, which
                // listView1_ItemChecked fills in.
                if (CheckCanMap(m_Device.GetIPAddress(0), addr2, i))
                {
                    ListViewItem item = listView1.Items.Add(String.Empty);
                    item.SubItems.Add(m_Device.GetIPAddress(0));
                    item.SubItems.Add(addr2);
                    item.SubItems.Add(m_Port + i);
                    item.SubItems.Add(String.Empty);
                }
            }
            listView1.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.listView1_ItemChecked);
            // The start is preselected from GetFreeComPortIndex, asked for room for EthPortAmount
            // times ComPortAmount ports.
            cbStartPortIndex.SelectedItem = "COM " + m_LSPM.GetFreeComPortIndex(m_Device.EthPortAmount * m_Device.ComPortAmount);
            // An explicit call, so the system-port column and btMap are refreshed even if the
            // selection above did not change; the null args are never read.
            listView1_ItemChecked(this, null);
        }

        #endregion

        #region Private Event Handler

        private void JALBEBEXPortMapAutoForm_Load(object sender, EventArgs e)
        {
            OnResetFormData();
        }

        /// <summary>
        /// Runs on every check change and is also called directly with null args. It recomputes
        /// every row's system port from the selected start. Example: start COM 5, COM 6 in use,
        /// rows A, B, C with B unchecked. A gets COM 5. For B the search skips 6 and stops on 7,
        /// but B is unchecked, so it stays blank and uses nothing. C gets COM 7.
        /// </summary>
        private void listView1_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            // Set before the no-selection check, which overrides it to false.
            btMap.Enabled = listView1.CheckedItems.Count > 0;
            string text = (string)cbStartPortIndex.SelectedItem;
            // With no start selected, every row is unchecked. Each uncheck raises ItemChecked,
            // which re-enters this handler and takes this same branch.
            if (text == null)
            {
                foreach (ListViewItem li in listView1.Items)
                {
                    li.Checked = false;
                    li.SubItems[4].Text = String.Empty;
                }
                btMap.Enabled = false;
                return;
            }
            // For "COM 12", Substring(3) gives " 12", and uint.Parse accepts the leading space by
            // default.
            uint startIndex = uint.Parse(text.Substring(3, text.Length - 3));
            foreach (ListViewItem item in listView1.Items)
            {
                // Unchecked rows also move past busy indexes, but only checked rows take an index.
                // Once the search passes MaxComPortIndex, that row is unchecked and so falls to
                // the blank branch below.
                while (!m_LSPM.IsComPortFree(startIndex))
                {
                    startIndex++;
                    if (startIndex > HostComPortEnumerator.MaxComPortIndex)
                    {
                        item.Checked = false;
                        break;
                    }
                }
                if (item.Checked)
                {
                    item.SubItems[4].Text = "COM " + startIndex;
                    startIndex++;
                }
                else
                {
                    item.SubItems[4].Text = String.Empty;
                }
            }
        }

        /// <summary>
        /// Changing the start port reruns the assignment for every row.
        /// </summary>
        private void cbStartPortIndex_SelectedIndexChanged(object sender, EventArgs e)
        {
            listView1_ItemChecked(this, null);
        }

        /// <summary>
        /// Each Checked change raises ItemChecked, so the system-port column is recomputed once per
        /// row.
        /// </summary>
        private void btSelectAll_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem item in listView1.Items)
            {
                item.Checked = true;
            }
        }

        private void btClearAll_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem item in listView1.Items)
            {
                item.Checked = false;
            }
        }

        /// <summary>
        /// The same button is Close and Cancel. While mapping runs its text equals m_Message2, and
        /// a click only raises m_UserCanceled; MapThread stops before its next entry, not in the
        /// middle of one.
        /// </summary>
        private void btClose_Click(object sender, EventArgs e)
        {
            if (btClose.Text.CompareTo(m_Message2) == 0)
            {
                m_UserCanceled = true;
                return;
            }
            Close();
        }

        /// <summary>
        /// Takes a snapshot of the checked rows, locks the UI and hands the work to MapThread. It
        /// returns at once when nothing is checked.
        /// </summary>
        private void btMap_Click(object sender, EventArgs e)
        {
            if (listView1.CheckedItems.Count == 0)
            {
                return;
            }
            m_UserCanceled = false;
            // SetControl is used even on the UI thread; there it sets the property directly.
            SetControl(this, new SetControlEventArgs(btMap, ControlAttributes.Enabled, false));
            SetControl(this, new SetControlEventArgs(listView1, ControlAttributes.Enabled, false));
            SetControl(this, new SetControlEventArgs(btClose, ControlAttributes.Text, m_Message2));
            SetControl(this, new SetControlEventArgs(btSelectAll, ControlAttributes.Enabled, false));
            SetControl(this, new SetControlEventArgs(btClearAll, ControlAttributes.Enabled, false));
            SetControl(this, new SetControlEventArgs(cbStartPortIndex, ControlAttributes.Enabled, false));
            SetControl(this, new SetControlEventArgs(chMode, ControlAttributes.Enabled, false));
            SetControl(this, new SetControlEventArgs(tbMessage, ControlAttributes.Text, m_Message10));
            m_PortMapDatas.Clear();
            MACAddress mac1, mac2;
            string addr1, addr2;
            int devicePort, systemPort;
            uint mode;
            PortMapData data;
            foreach (ListViewItem item in listView1.CheckedItems)
            {
                mac1 = m_Device.GetMACAddress(0);
                mac2 = new MACAddress();
                addr1 = m_Device.GetIPAddress(0);
                addr2 = string.Empty;
                // Values are parsed back from the row text. With m_Port "Port ", "Port 3" gives 3,
                // and "COM 7".Substring(4) gives 7. Both depend on the formats used when the rows
                // were built.
                devicePort = int.Parse(item.SubItems[3].Text.Substring(m_Port.Length));
                systemPort = int.Parse(item.SubItems[4].Text.Substring(4));
                mode = chMode.Checked ? 1u : 0u;
                // The second MAC and address are filled only for devices with several Ethernet
                // ports. Otherwise they stay a new MACAddress and an empty string.
                if (m_Device.EthPortAmount > 1)
                {
                    mac2 = m_Device.GetMACAddress(1);
                    addr2 = m_Device.GetIPAddress(1);
                }
                data = new PortMapData(mac1, mac2, addr1, addr2, devicePort, systemPort, mode);
                m_PortMapDatas.Add(data);
            }
            // Mapping runs off the UI thread so the Cancel button stays clickable. All control
            // updates from there go through SetControl.
            Thread thread = new Thread(MapThread);
            thread.Name = "JALBEBEXPortAutoMapFormThread";
            thread.Start();
        }

        /// <summary>
        /// If called off the control's thread, it re-posts itself with BeginInvoke, so worker calls
        /// do not wait for the UI. Only Text and Enabled are applied; any other attribute is
        /// ignored.
        /// </summary>
        private void SetControl(object sender, SetControlEventArgs e)
        {
            if (e.Control.InvokeRequired)
            {
                e.Control.BeginInvoke(new SetControlEventHandler(this.SetControl), sender, e);
                return;
            }
            switch (e.Attribute)
            {
                case ControlAttributes.Text:
                    e.Control.Text = e.StringValue;
                    break;
                case ControlAttributes.Enabled:
                    e.Control.Enabled = e.BooleanValue;
                    break;
            }
        }
        #endregion

        /// <summary>
        /// A port is refused only when GetMappedIndex returns two or more indexes for that address
        /// pair and port; null or fewer means it can be mapped. The local m_LSPM hides the field of
        /// the same name.
        /// </summary>
        private bool CheckCanMap(string addr1, string addr2, int port)
        {
            LocalSerialPortManager m_LSPM = LocalSerialPortManager.GetInstance();
            ArrayList mappedIndex = m_LSPM.GetMappedIndex(addr1, addr2, port);
            if (mappedIndex != null && mappedIndex.Count >= 2)
            {
                return false;
            }
            return true;
        }

        private void MapThread()
        {
            string text;
            bool res, rebootRequired;
            // The entries are handled in the order the checked rows were listed.
            Thread.Sleep(100);
            rebootRequired = false;
            foreach (PortMapData data in m_PortMapDatas)
            {
                if (m_UserCanceled)
                {
                    SetControl(this, new SetControlEventArgs(tbMessage, ControlAttributes.Text, m_Message11));
                    break;
                }
                // The status text is cut at the first NUL in an address, but comPort.Addr1 and
                // Addr2 below still get the untrimmed strings.
                if (data.Addr1.Contains("\0"))
                {
                    text = m_Message3 + data.SystemPort + m_Message4 + data.Addr1.Substring(0, data.Addr1.IndexOf("\0"));
                }
                else
                {
                    text = m_Message3 + data.SystemPort + m_Message4 + data.Addr1;
                }
                if (data.Addr2.Length != 0)
                {
                    if (data.Addr2.Contains("\0"))
                    {
                        text += m_Message5 + data.Addr2.Substring(0, data.Addr2.IndexOf("\0"));
                    }
                    else
                    {
                        text += m_Message5 + data.Addr2;
                    }
                }
                text += m_Message6 + data.DevicePort;
                SelnoviaInstallDriver installer = null;
                // The installer wraps only the MapComPort call and is stopped whether the mapping
                // succeeds or fails.
                if (m_AutomaticAnswerInstallation)
                {
                    installer = new SelnoviaInstallDriver();
                    installer.Start();
                }

                // The registry-style name has no space ("COM7"), unlike the display text "COM 7".
                String portName = "COM" + data.SystemPort;
                // Timing and line settings are copied from the device defaults. IgnorePurge is set
                // to 0 and AutoConnect to 1 for every port.
                HostComPortInfo comPort = new HostComPortInfo(portName, (uint)data.SystemPort);
                comPort.Model = (uint)m_Device.DeviceType;
                comPort.TcpRecvTimeout = m_Device.TcpRecvTimeout;
                comPort.ConnDelay = m_Device.ConnDelay;
                comPort.ConnTimeout = m_Device.ConnTimeout;
                comPort.InitDelay = m_Device.InitDelay;
                comPort.CloseDelay = m_Device.CloseDelay;
                comPort.BaudRate = m_Device.DefBaudrate;
                comPort.Parity = m_Device.DefParity;
                comPort.DataBits = m_Device.DefDataBits;
                comPort.StopBits = m_Device.DefStopBits;
                comPort.FlowControl = m_Device.DefFlowControl;
                comPort.IgnorePurge = 0;
                comPort.AutoConnect = 1;
                comPort.Port = (uint)data.DevicePort;
                comPort.Mac1 = data.Mac1;
                comPort.Mac2 = data.Mac2;
                comPort.Addr1 = data.Addr1;
                comPort.Addr2 = data.Addr2;
                comPort.Mode = data.Mode;
                res = m_LSPM.MapComPort(comPort, ref rebootRequired);
                if (m_AutomaticAnswerInstallation)
                {
                    installer.Stop();
                }
                // A failure does not stop the loop. Each entry overwrites tbMessage, so only the
                // latest status stays visible.
                if (!res)
                {
                    SetControl(this, new SetControlEventArgs(tbMessage, ControlAttributes.Text, text + m_Message7));
                }
                else
                {
                    SetControl(this, new SetControlEventArgs(tbMessage, ControlAttributes.Text, text + m_Message8));
                    m_RebootRequired |= rebootRequired;
                    Thread.Sleep(100);
                }
            }
            // Reached after the last entry or a cancel. After the pause and Reload, the controls
            // come back and the list is rebuilt from fresh manager queries.
            Thread.Sleep(2000); 
            m_LSPM.Reload();
            SetControl(this, new SetControlEventArgs(btMap, ControlAttributes.Enabled, true));
            SetControl(this, new SetControlEventArgs(listView1, ControlAttributes.Enabled, true));
            SetControl(this, new SetControlEventArgs(btClose, ControlAttributes.Text, m_Message1));
            SetControl(this, new SetControlEventArgs(btSelectAll, ControlAttributes.Enabled, true));
            SetControl(this, new SetControlEventArgs(btClearAll, ControlAttributes.Enabled, true));
            SetControl(this, new SetControlEventArgs(cbStartPortIndex, ControlAttributes.Enabled, true));
            SetControl(this, new SetControlEventArgs(chMode, ControlAttributes.Enabled, true));
            // The reboot notice replaces the last per-port status.
            if (m_RebootRequired)
            {
                SetControl(this, new SetControlEventArgs(tbMessage, ControlAttributes.Text, m_Message9));
            }
            // This runs on the worker thread, so OnResetFormData re-posts itself to the UI thread.
            OnResetFormData();
        }
    }

    /// <summary>
    /// Holds one mapping request taken from a checked row. The constructor overwrites every field
    /// default.
    /// </summary>
    public class PortMapData
    {
        private MACAddress mac1 = new MACAddress();
        private MACAddress mac2 = new MACAddress();
        private string addr1 = String.Empty;
        private string addr2 = String.Empty;
        private int devicePort;
        private int systemPort;
        private uint mode;
        public PortMapData(MACAddress mac1, MACAddress mac2, string addr1, 
            string addr2, int devicePort, int systemPort, uint mode)
        {
            Mac1 = mac1;
            Mac2 = mac2;
            Addr1 = addr1;
            Addr2 = addr2;
            DevicePort = devicePort;
            SystemPort = systemPort;
            Mode = mode;
        }
        public MACAddress Mac1
        {
            get { return mac1; }
            set { mac1 = value; }
        }
        public MACAddress Mac2
        {
            get { return mac2; }
            set { mac2 = value; }
        }
        public string Addr1
        {
            get { return addr1; }
            set { addr1 = value; }
        }
        public string Addr2
        {
            get { return addr2; }
            set { addr2 = value; }
        }
        public int DevicePort
        {
            get { return devicePort; }
            set { devicePort = value; }
        }
        public int SystemPort
        {
            get { return systemPort; }
            set { systemPort = value; }
        }
        public uint Mode
        {
            get { return mode; }
            set { mode = value; }
        }
    }
}
