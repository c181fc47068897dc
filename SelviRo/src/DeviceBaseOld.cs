/*
 * Adapts the generic DeviceBase to devices that speak a version-one configuration protocol,
 * keeping four V1 data blocks (system, Ethernet, port base and device info) and the forms that
 * edit them. InitDevice wires up the form arrays, creates and registers the data blocks, then
 * fills them from a UDP reply or from a stored data node before registering with DeviceTracker.
 * The tree view asks GetFormByNode for a control, which creates each tab form lazily, fills it
 * from the shared data blocks and adds it once to m_ConfigForms. Address getters and setters
 * handle only Ethernet interface 0, and COM port accessors index the per-port entries of the port
 * base block.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using System.Net;
using SelbeVex;

using JALBEBEXConfigOld;
using ObdaTia;
using JALBEBEXConfigBase;

namespace SelviRo
{
    public abstract class DeviceBaseOld : DeviceBase
    {
        /// <summary>
        /// Copy of the responding device's address, set in InitDevice only when a remote endpoint
        /// is given.
        /// </summary>
        protected IPAddress m_IP;

        /// <summary>
        /// The four V1 configuration blocks are created together in InitConfigData and shared by
        /// reference with every form that edits them, so edits in one form appear in the others.
        /// </summary>
        protected SysInfoV1 m_SysInfoV1;
        protected EthInfoV1 m_EthInfoV1;
        protected PortBaseInfoV1 m_PortBaseInfoV1;
        protected DevInfoV1 m_DevInfoV1;

        /// <summary>
        /// Device-level tab forms, each created on first request in GetForm and then reused.
        /// </summary>
        protected DeviceSummaryFormV1 m_SummaryFormV1;
        protected DeviceSysConfigFormV1 m_SysInfoFormV1;
        protected DeviceAccessibleConfigFormV1 m_AccessibleFormV1;

        protected SingleComPortConfigContainerFormV1[] m_SingleComPortFormsV1;
        /// <summary>
        /// Per-port form caches sized in InitDeviceBaseForm to the Ethernet or COM port count; a
        /// slot stays null until its tab is first requested.
        /// </summary>
        protected SingleEthernetConfigFormV1[] m_EthPortConfigForms;
        protected PortBasicConfigFormV1[] m_PortBasicConfigForms;
        protected PortVComConfigFormV1[] m_PortVComConfigForms;

        /// <summary>
        /// Allocates the 32-byte hashed password buffer that SetResetCommand passes to
        /// GetUpdateDataBlob.
        /// </summary>
        public DeviceBaseOld()
        {
            m_HashedPassword = new byte[32];
        }

        #region Implementation of abstract properties in DeviceBase

        public override ContextMenu PopMenu
        {
            get
            {
                // Starts from the base class menu and hides the password and lock entries by name,
                // leaving all other items as they are.
                ContextMenu popMenu = base.PopMenu;

                foreach (MenuItem item in popMenu.MenuItems)
                {
                    if (
                        item.Name == "miChangePassword" ||
                        item.Name == "miLockDevice" || item.Name == "miUnlockDevice" ||
                        item.Name == "miLockLine"
                    )
                        item.Visible = false;
                }

                return popMenu;
            }
        }

        public override string DeviceName
        {
            get
            {
                // Returns null until InitConfigData has created the system info block.
                if (m_SysInfoV1 == null)
                    return null;

                if (m_SysInfoV1.Name == null || m_SysInfoV1.Name.Length == 0)
                {
                    // With no stored name, the name is built from the last three MAC bytes in hex;
                    // for MAC 00-D0-C9-12-34-56 this gives DeviceTypeName followed by "-123456".
                    MACAddress macAddr = GetMACAddress(0);
                    if (macAddr == null)
                        throw (new System.NullReferenceException("Get Device MAC Address returns null."));

                    return (DeviceTypeName + "-" + macAddr.Address[3].ToString("X2") +
                        macAddr.Address[4].ToString("X2") + macAddr.Address[5].ToString("X2"));
                }
                else
                {
                    return m_SysInfoV1.Name;
                }
            }

            set
            {
                // Writes straight into the system info block, so the new name is sent with that
                // block's next update.
                m_SysInfoV1.Name = value;
            }
        }

        public override uint NodeIdHigh
        {
            get { return m_SysInfoV1.NodeIdHigh; }
        }

        public override uint NodeIdLow
        {
            get { return m_SysInfoV1.NodeIdLow; }
        }

        /// <summary>
        /// The following members return fixed values for this device family and read no device
        /// state.
        /// </summary>
        public override bool IsNewConfig
        {
            get { return false; }
        }

        public override int ConfigServerPort
        {
            get { return 5048; }
        }

        public override bool CanUseTCPConfig
        {
            get { return false; }
        }

        public override bool SupportFirmwareUpdate
        {
            get { return false; }
        }

        public override uint TcpRecvTimeout
        {
            get { return 3000; }
        }

        public override uint ConnDelay
        {
            get { return 500; }
        }

        public override uint ConnTimeout
        {
            get { return 16000; }
        }

        public override uint InitDelay
        {
            get { return 150; }
        }

        public override uint CloseDelay
        {
            get { return 300; }
        }

        public override ushort ResetCommandID
        {
            get { return 0x40F0; }
        }

        /// <summary>
        /// The system info block is the data used as the alive check.
        /// </summary>
        protected override ConfigDataBase CheckAliveCommand
        {
            get { return m_SysInfoV1; }
        }
        #endregion

        #region Implementation of abstract methods in DeviceBase

        public override Control GetFormByNode(TreeNode hitNode)
        {
            // Selecting the device node shows the tabbed device form inside the shared
            // DeviceBaseForm, adding it to m_ConfigForms only on first use.
            if (hitNode == m_Node)
            {
                // Retrieve the Form instance first...
                ConfigDataBaseForm form = (ConfigDataBaseForm)GetDeviceForm();
                // ... and set form data
                if (!m_ConfigForms.Contains(form))
                    m_ConfigForms.Add(form);

                m_DeviceBaseForm.SetFormData(this, form);
                return m_DeviceBaseForm;
            }
            else if (hitNode == TypeNode)
            {
                return GetTypeForm();
            }
            else if (m_Node.Nodes.Contains(hitNode))
            {
                // Child nodes map to a port index; a node that is neither an Ethernet nor a COM
                // port leaves form null, and SetFormData then receives null.
                int index = GetIndexFromNode(hitNode);
                if (index < 0)
                    return null;

                ConfigDataBaseForm form = null;
                if (IsEthPortNode(hitNode))
                {
                    form = GetEthPortForm(index);
                }
                else if (IsComPortNode(hitNode))
                {
                    form = GetComPortForm(index);
                }

                m_DeviceBaseForm.SetFormData(this, form);
                return m_DeviceBaseForm;
            }
            else
            {
                return null;
            }
        }

        public override Control GetDeviceForm()
        {
            // While the form is locked no form is created or returned.
            if (FormLocked)
                return null;

            if (m_Form == null)
            {
                // Built once and cached; lite mode shows only the summary tab.
                m_Form = new DeviceConfigForm(this);

                m_Form.AddTabPage(m_TabSummaryCaption);

                if( !SelnoviaWork.GetInstance().LiteMode )
                {
                m_Form.AddTabPage(m_TabSystemCaption);
                m_Form.AddTabPage(m_TabAccessibleCaption);
                }

                m_Form.SetFormData();
            }

            return m_Form;
        }

        public override Control GetForm(string caption)
        {
            // Each caption maps to one form that is created, filled from the shared blocks and
            // added to m_ConfigForms only on first request; unknown captions return null.
            if (caption == m_TabSummaryCaption)
            {
                if (m_SummaryFormV1 == null)
                {
                    m_SummaryFormV1 = new DeviceSummaryFormV1(this);
                    m_SummaryFormV1.SetFormData(
                        this,
                        m_SysInfoV1,
                        m_EthInfoV1, m_PortBaseInfoV1, m_DevInfoV1
                    );

                    // Add forms to form list
                    m_ConfigForms.Add(m_SummaryFormV1);
                }
                return m_SummaryFormV1;
            }
            else if (caption == m_TabSystemCaption)
            {
                if (m_SysInfoFormV1 == null)
                {
                    m_SysInfoFormV1 = new DeviceSysConfigFormV1(this);
                    m_SysInfoFormV1.SetFormData(m_SysInfoV1);

                    // Add forms to form list
                    m_ConfigForms.Add(m_SysInfoFormV1);
                }
                return m_SysInfoFormV1;
            }
            else if (caption == m_TabAccessibleCaption)
            {
                if (m_AccessibleFormV1 == null)
                {
                    m_AccessibleFormV1 = new DeviceAccessibleConfigFormV1(this);
                    m_AccessibleFormV1.SetFormData(m_EthInfoV1, m_DevInfoV1);

                    // Add forms to form list
                    m_ConfigForms.Add(m_AccessibleFormV1);
                }
                return m_AccessibleFormV1;
            }
            else
                return null;
        }

        public override ConfigDataBaseForm GetComPortForm(int index)
        {
            // The container is cached per port index, so its two tabs are added and SetFormData is
            // called only the first time.
            if (FormLocked)
                return null;

            // Check whether the tab page is already created
            if (m_SingleComPortForms[index] != null)
                return m_SingleComPortForms[index];

            // Create one
            m_SingleComPortForms[index] = new SingleComPortConfigContainerForm(this);
            SingleComPortConfigContainerForm portForm = m_SingleComPortForms[index];

            portForm.AddTabPage(m_TabComPortBasicCaption);
            portForm.AddTabPage(m_TabComPortOperationCaption);

            // Build tab page

            portForm.SetFormData(index);

            return portForm;
        }

        public override ConfigDataBaseForm GetEthPortFormTabPage(string caption, int index)
        {
            // Only the basic Ethernet tab is handled here, from the single Ethernet block; other
            // captions go to the base class.
            if (caption == m_TabEthPortBasicCaption)
            {
                if (m_EthPortConfigForms[index] == null)
                {
                    m_EthPortConfigForms[index] = new SingleEthernetConfigFormV1(this);

                    // Fill in Eth info
                    m_EthPortConfigForms[index].SetFormData(m_EthInfoV1);

                    // Add forms to form list
                    m_ConfigForms.Add(m_EthPortConfigForms[index]);
                }
                return m_EthPortConfigForms[index];
            }
            else
                return base.GetEthPortFormTabPage(caption, index);
        }

        public override ConfigDataBaseForm GetComPortFormTabPage(string caption, int index)
        {
            if (caption == m_TabComPortBasicCaption)
            {
                if (m_PortBasicConfigForms[index] == null)
                {
                    // Each port's basic form edits the port's own entry in the port base block, so
                    // the index must be below ComPortAmount.
                    m_PortBasicConfigForms[index] = new PortBasicConfigFormV1(this);

                    // Fill in port info
                    m_PortBasicConfigForms[index].SetFormData(m_PortBaseInfoV1.BaseInfo[index]);

                    // Add forms to form list
                    m_ConfigForms.Add(m_PortBasicConfigForms[index]);
                }
                return m_PortBasicConfigForms[index];
            }
            else if (caption == m_TabComPortOperationCaption)
            {
                if (m_PortOperationConfigForm[index] == null)
                {
                    // The operation form offers only the VCom mode here.
                    m_PortOperationConfigForm[index] = new PortOperationConfigForm(this);
                    m_PortOperationConfigForm[index].AddMode(m_OperationModeVComStr);

                    // Fill in port info
                    m_PortOperationConfigForm[index].SetFormData((JALBEBEXConfigNew.PortBaseInfoV2)null, index);

                    // Add forms to form list
                    m_ConfigForms.Add(m_PortOperationConfigForm[index]);
                }
                return m_PortOperationConfigForm[index];
            }
            else
                return base.GetComPortFormTabPage(caption, index);
        }

        public override ConfigDataBaseForm GetComPortOperationForm(int index, string mode)
        {
            // Only the VCom mode has a V1 form; other modes fall back to the base class.
            if (mode == m_OperationModeVComStr)
            {
                if (m_PortVComConfigForms[index] == null)
                {
                    m_PortVComConfigForms[index] = new PortVComConfigFormV1(this);

                    // Fill in port info
                    m_PortVComConfigForms[index].SetFormData(m_PortBaseInfoV1.BaseInfo[index]);

                    // Add forms to form list
                    m_ConfigForms.Add(m_PortVComConfigForms[index]);
                }
                return m_PortVComConfigForms[index];
            }
            else
                return base.GetComPortOperationForm(index, mode);
        }

        /// <summary>
        /// Returns true on every path; when there is neither a UDP packet nor stored data, it
        /// reports a failed initial load and returns before the device is registered with
        /// DeviceTracker.
        /// </summary>
        public override bool InitDevice(Form mainForm, byte[] data, System.Net.IPEndPoint remoteIPEndPoint, IPAddress localIP, SelnoviaTreeViewManager treeViewManager, SelnoviaDataNode dataNode, SelnoviaDataNode logNode)
        {
            m_MainForm = mainForm;

            m_TreeViewManager = treeViewManager;

            m_LogNode = logNode;

            if (remoteIPEndPoint != null)
            {
                // Replies go to ConfigServerPort on the sender's address rather than the port the
                // packet came from.
                m_IP = new IPAddress(remoteIPEndPoint.Address.GetAddressBytes());
                m_IPEndPoint = new IPEndPoint(m_IP, ConfigServerPort);
            }

            LocalIP = localIP;

            // The form arrays must exist, and the data blocks must be created, before any parsing
            // fills them.
            InitDeviceBaseForm();

            InitConfigData();

            // Post init config data if required
            PostInitConfigData();

            // Create an active config base
            m_ActiveDataBase = new ConfigDataBase();

            // Init device with UDP packet
            if (data != null)
            {
                // Parse data blob to active data base
                m_ActiveDataBase.ParseDataBlob(data, 0);
                // The same packet is parsed from offset 0 twice: once into the generic active
                // block and once into the system info block.
                m_SysInfoV1.ParseDataBlob(data, 0);

                OnInitialComplete(TryQueryWithBroadcast());
            }
            else
            {
                // The device might not be online, try to load from data node
                if (dataNode == null || !LoadDataFromNode(dataNode))
                {
                    // The device is not online and we have nothing in database
                    OnInitialComplete(false);

                    return true;
                }
                // Data loaded from storage carries no device type, so the active block takes this
                // class's type.
                m_ActiveDataBase.DeviceType = DeviceType;
            }

            DeviceTracker.Instance.Add(this);

            return true;
        }

        public override bool ContainNodeId(uint nodeIdHigh, uint nodeIdLow)
        {
            // Node id matching is done by the system info block.
            return (m_SysInfoV1.CompareTo(nodeIdHigh, nodeIdLow));
        }

        public override bool IsDeviceLocked()
        {
            if (m_DevInfoV1.ConfigHostIP.ToString().Equals("0.0.0.0"))
                return false;

            return !SelnoviaNetUtil.GetLocalIPs().Contains(m_DevInfoV1.ConfigHostIP);
        }

        public override bool SetResetCommand()
        {
            // The message id mixes the constant with the active block's node ids before they are
            // overwritten below, so it uses the ids as they stood before this call.
            uint currentMsgID = (uint)0x4D414441 /* "ADAM" */ ^ m_ActiveDataBase.NodeIdHigh ^ m_ActiveDataBase.NodeIdLow;

            m_ActiveDataBase.MessageID = currentMsgID;
            m_ActiveDataBase.Command = ResetCommandID;
            m_ActiveDataBase.NodeIdHigh = m_SysInfoV1.NodeIdHigh;
            m_ActiveDataBase.NodeIdLow = m_SysInfoV1.NodeIdLow;

            int cfgLen = m_ActiveDataBase.GetUpdateDataBlob(m_SendingBuffer, m_HashedPassword);

            // The command info is added to the list before the packet is sent, and the reply data
            // is read from its RecvBuffer after WaitForReply succeeds.
            SelnoviaCommandInfo cmdInfo = new SelnoviaCommandInfo(currentMsgID, 10000);

            // Add command info to array
            m_SelnoviaCommandInfos.Add(cmdInfo);

            // Send packet
            SendPacket(cfgLen);

            // Wait for response
            if (!cmdInfo.WaitForReply())
                return false;

            // Check command code
            ConfigDataBase response = new ConfigDataBase();
            response.ParseDataBlob(cmdInfo.RecvBuffer, 0);
            // The top bit of the reply command is masked off, so a reply of 0xC0F0 still matches
            // the reset id 0x40F0.
            if ((response.Command & 0x7FFF) != ResetCommandID)
                return false;

            return true;
        }

        public override MACAddress GetMACAddress(int index)
        {
            if(index == 0)
                return m_SysInfoV1.MAC;

            return new MACAddress();
        }

        public override string GetIPAddress(int index)
        {
            if(index == 0)
                return m_EthInfoV1.IP.ToString();

            return new IPAddress(0).ToString();
        }

        public override IPAddress GetSubnetMask(int index)
        {
            if (index == 0)
                return m_EthInfoV1.SubnetMask;

            return new IPAddress(0);
        }

        public override IPAddress GetDefaultGateway(int index)
        {
            if(index == 0)
                return m_EthInfoV1.DefaultGateway;

            return new IPAddress(0);
        }

        public override void SetMACAddress(int index, MACAddress mac)
        {
            // Setters for any index other than 0 do nothing.
            if(index == 0)
                m_SysInfoV1.MAC = mac;
        }

        public override void SetIPAddress(int index, string addr)
        {
            if (index == 0)
            {
                // IPAddress.Parse throws on text that is not a valid address, leaving the stored
                // address unchanged.
                IPAddress ip = IPAddress.Parse(addr);
                m_EthInfoV1.IP = ip;
            }
        }

        public override void SetSubnetMask(int index, IPAddress netmask)
        {
            if (index == 0)
                m_EthInfoV1.SubnetMask = netmask;
        }

        public override void SetDefaultGateway(int index, IPAddress gateway)
        {
            if (index == 0)
                m_EthInfoV1.DefaultGateway = gateway;
        }

        public override ushort GetComPortTypeFlag(int index)
        {
            // Out-of-range or missing port entries return 0 here, RS232 from GetComPortType, and
            // are ignored by SetComPortType.
            if ((m_PortBaseInfoV1 != null) && (m_PortBaseInfoV1.BaseInfo != null) && (ComPortAmount > index) && (m_PortBaseInfoV1.BaseInfo[index] != null))       // To avoid NullPointerException
            {
                return m_PortBaseInfoV1.BaseInfo[index].FlagPortType;
            }
            else
            {
                return 0;
            }
        }

        public override EnumPortType GetComPortType(int index)
        {
            if ((m_PortBaseInfoV1 != null) && (m_PortBaseInfoV1.BaseInfo != null) && (ComPortAmount > index) && (m_PortBaseInfoV1.BaseInfo[index] != null))       // To avoid NullPointerException
            {
                return (EnumPortType)m_PortBaseInfoV1.BaseInfo[index].PortType;
            }
            else
            {
                        return EnumPortType.RS232;
            }
        }

        public override void SetComPortType(int index, EnumPortType type)
        {
            if ((m_PortBaseInfoV1 != null) && (m_PortBaseInfoV1.BaseInfo != null) && (ComPortAmount > index) && (m_PortBaseInfoV1.BaseInfo[index] != null))       // To avoid NullPointerException
            {
                        m_PortBaseInfoV1.BaseInfo[index].PortType = (ushort)type;
            }
        }

        public override string GetComPortName(int index)
        {
            if (m_PortBaseInfoV1.BaseInfo[index] != null)
                return m_PortBaseInfoV1.BaseInfo[index].PortName;
            else
                return null;
        }

        public override BasicPortMode GetComPortOperationMode(int index)
        {
            return (BasicPortMode)m_PortBaseInfoV1.BaseInfo[index].PortMode;
        }

        public override void SetComPortOperationMode(int index, BasicPortMode mode)
        {
            m_PortBaseInfoV1.BaseInfo[index].PortMode = (ushort)mode;
        }

        public override string GetComPortOperationModeString(int index)
        {
            ushort mode = m_PortBaseInfoV1.BaseInfo[index].PortMode;
            // Mode 0x01 is shown as the VCom mode, the only mode the operation form offers; other
            // values use the base class text.
            if (mode == 0x01)
                return m_OperationModeVComStr;
            else
                return base.GetComPortOperationModeString(index);
        }
        #endregion

        #region Implementation of virtual methods in DeviceBase
        protected override void InitDeviceBaseForm()
        {
            m_DeviceBaseForm = new DeviceBaseForm();

            m_DeviceBaseForm.ResetFormData += HandleDeviceFormResetFormData;
            m_DeviceBaseForm.FormDataChanged += HandleDeviceFormDataChanged;

            // Array lengths follow the port counts, so valid port indexes run from 0 to the count
            // minus one.
            m_SingleEthPortForms = new SingleEthernetConfigContainerForm[EthPortAmount];
            m_EthPortConfigForms = new SingleEthernetConfigFormV1[EthPortAmount];
            m_SingleComPortForms = new SingleComPortConfigContainerForm[ComPortAmount];
            m_PortBasicConfigForms = new PortBasicConfigFormV1[ComPortAmount];
            m_PortOperationConfigForm = new ObdaTia.PortOperationConfigForm[ComPortAmount];
            m_PortVComConfigForms = new PortVComConfigFormV1[ComPortAmount];
        }

        protected override void InitConfigData()
        {
            m_SysInfoV1 = new SysInfoV1(false);
            m_ConfigData.Add(m_SysInfoV1);

            m_EthInfoV1 = new EthInfoV1();
            m_ConfigData.Add(m_EthInfoV1);

            // The port base block holds one entry per COM port, matching the per-port form arrays.
            m_PortBaseInfoV1 = new PortBaseInfoV1((uint)ComPortAmount);
            m_ConfigData.Add(m_PortBaseInfoV1);

            m_DevInfoV1 = new DevInfoV1(false);
            // The blocks are added to m_ConfigData in this order: system, Ethernet, port base,
            // device info.
            m_ConfigData.Add(m_DevInfoV1);
        }

        protected override void LocateDeviceThread()
        {
            LocateInfoV1 data = new LocateInfoV1();
            // Locate and unlocate send the same request, differing only in LED mode and the
            // m_Locating flag, which is set before OnRequestUpdate is called.
            data.MessageVersion = Convert.ToUInt16(0x0100);		// V1
            data.Target = DeviceType;
            data.Mode = LEDMode.Fast_Blink;
            data.TargetNodeIdHigh = NodeIdHigh;
            data.TargetNodeIdLow = NodeIdLow;
            // The maximum mode time is sent with both requests.
            data.ModeTime = uint.MaxValue;

            m_Locating = true;

            OnRequestUpdate(data);
        }

        protected override void UnlocateDeviceThread()
        {
            LocateInfoV1 data = new LocateInfoV1();
            data.MessageVersion = Convert.ToUInt16(0x0100);		// V1
            data.Target = DeviceType;
            data.Mode = LEDMode.Normal;
            data.TargetNodeIdHigh = NodeIdHigh;
            data.TargetNodeIdLow = NodeIdLow;
            data.ModeTime = uint.MaxValue;

            m_Locating = false;

            OnRequestUpdate(data);
        }

        protected override bool LoadVersionFromDataNode(SelnoviaDataNode dataNode)
        {
            // The stored node key is the system info block's ToString text with dots replaced by
            // underscores, so a text of "A.B.SysInfoV1" looks up "A_B_SysInfoV1".
            return m_SysInfoV1.LoadDataFromNode(dataNode[m_SysInfoV1.ToString().Replace('.', '_')]);
        }
        #endregion
    }
}
