/*
 * Abstract base of every device plug-in. A plug-in names its model (type, group, port counts,
 * icons) and adds the configuration blocks and tab pages of its features; the base keeps the
 * device's identity from the discovery reply or from a saved favourite node, talks to the device
 * through the configuration protocol (DeviceBaseComm.cs), builds the tree nodes and forms
 * (DeviceBaseForms.cs), the context menus (DeviceBaseMenu.cs) and the firmware, CA and image
 * transfers (DeviceBaseFirmware.cs).
 */
using System;
using System.Collections;
using System.Drawing;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;

using SelbeVex;
using JALBEBEXConfigBase;
using JALBEBEXConfigNew;

namespace ObdaTia
{
    public abstract partial class DeviceBase : ISocketDispatch, IDisposable
    {
        #region Delegates and operation types
        public delegate void BatchUpdateFirmwareHandler(object sender, int result);

        /// <summary>
        /// Kinds of query a model asks for with OnRequestQuery; the value is the time (ms) the
        /// device may take to answer, at least TcpRecvTimeout.
        /// </summary>
        protected enum BasicOperationType : ushort
        {
            QUERY_REQUEST = 0
        }

        protected enum WirelessOperationType : ushort
        {
            SITE_SURVEY_REQUEST = 10000
        }
        #endregion

        #region Language strings
        protected static SelnoviaDataNode m_LanguageDataNode = null;

        protected static string m_TabSummaryCaption = "Summary";
        protected static string m_TabSystemCaption = "System";
        protected static string m_TabAccessibleCaption = "Accessible IP";
        protected static string m_TabMonitorCaption = "Monitor";
        protected static string m_TabEthPortBasicCaption = "Basic";
        protected static string m_TabComPortBasicCaption = "Basic";
        protected static string m_TabComPortOperationCaption = "Operation Mode";
        protected static string m_OperationModeVComStr = "Virtual COM Mode";
        protected static string m_OperationModeUsdgStr = "USDG Mode";
        protected static string m_OperationModeRfc2217Str = "RFC2217 Mode";

        protected static string m_MenuRefreshCaption = "Refresh";
        protected static string m_MenuResetCaption = "Reset Device";
        protected static string m_MenuRestoreDefaultCaption = "Restore Default";
        protected static string m_MenuLocateCaption = "Locate";
        protected static string m_MenuStopLocateCaption = "Stop Locate";
        protected static string m_MenuLockCaption = "Lock Device";
        protected static string m_MenuUnlockCaption = "Unlock Device";
        protected static string m_MenuChangePasswordCaption = "Change Password";
        protected static string m_MenuUpdateFirmwareCaption = "Update Firmware";
        protected static string m_MenuAddFavoriteCaption = "Add to Favorite";
        protected static string m_MenuRemoveFavoriteCaption = "Remove from Favorite";
        protected static string m_MenuAutoMappingCaption = "Auto Map Virtual COM";
        protected static string m_MenuManualMappingCaption = "Manual Map Virtual COM";
        protected static string m_MenuExportDeviceCaption = "Export Device Settings";
        protected static string m_MenuImportDeviceCaption = "Import Device Settings";
        protected static string m_MenuExportSerialCaption = "Export Serial Port Settings";
        protected static string m_MenuImportSerialCaption = "Import Serial Port Settings";
        protected static string m_MenuWebConfigCaption = "Web Configuration";
        protected static string m_MenuGroupLocateCaption = "Locate All";
        protected static string m_MenuGroupStopLocateCaption = "Stop Locate All";

        protected static string m_ComPortPrefix = "Port";
        protected static string m_EthPrefix = "ETH";
        protected static string m_EthWanPrefix = "WAN";
        protected static string m_LanPrefix = "LAN";
        protected static string m_LanIPrefix = "LAN";
        protected static string m_WlanPrefix = "WLAN";

        protected static string m_Message1 = "Query device data failed.";
        protected static string m_Message2 = "Device data refreshed.";
        protected static string m_Message3 = "Device has been reset.";
        protected static string m_Message4 = "The device is locked.";
        protected static string m_Message5 = "Update device settings failed.";
        protected static string m_Message6 = "Device settings updated.";
        protected static string m_Message7 = "Restore default settings failed.";
        protected static string m_Message8 = "Are you sure to restore the default settings of %DeviceName%?";
        protected static string m_Message9 = "Restore Default";
        protected static string m_Message10 = "The file does not exist.";
        protected static string m_Message11 = "Password";
        protected static string m_Message12 = "Please input the password of %DeviceName%:";
        protected static string m_Message13 = "Wrong password, the device is still locked.";
        protected static string m_Message14 = "New password:";
        protected static string m_Message15 = "Confirm password:";
        protected static string m_Message16 = "The passwords do not match.";
        protected static string m_Message17 = "Lock device failed.";
        protected static string m_Message18 = "Change password failed.";
        protected static string m_Message19 = "Locate device failed.";
        protected static string m_Message20 = "Reset device failed.";
        protected static string m_Message21 = "Export settings failed.";
        protected static string m_Message22 = "Import settings failed.";
        protected static string m_Message23 = "Settings exported to %FileName%.";
        protected static string m_Message24 = "Settings imported from %FileName%.";
        protected static string m_Message25 = "Lost contact with the device.";
        protected static string m_Message26 = "Firmware update finished.";
        protected static string m_Message27 = "Firmware update failed.";
        protected static string m_Message28 = "The settings file is for %DeviceType%, not for this device.";
        protected static string m_Message29 = "Dump image failed.";
        protected static string m_Message30 = "Image dumped to %FileName%.";
        protected static string m_Message37 = "Can not connect to the device.";
        protected static string m_Message38 = "Select the firmware file";
        protected static string m_Message39 = "The firmware file is too small.";
        protected static string m_Message40 = "The firmware file is not for this device type.";
        protected static string m_Message41 = "The firmware file checksum is wrong.";
        protected static string m_Message51 = "The device type in the firmware file is invalid.";
        protected static string m_Message52 = "The firmware file format is invalid.";
        protected static string m_Message62 = "The firmware file is older than the firmware of the device. Continue?";
        protected static string m_Message63 = "Firmware Update";
        protected static string m_Message64 = "Can not connect to the device, the CA file can not be updated.";
        protected static string m_Message65 = "The CA file name must not be longer than 20 characters.";
        protected static string m_Message66 = "Select the CA file";
        protected static string m_Message67 = "The CA file has been uploaded to the device.";
        protected static string m_Message68 = "Upload of the CA file failed.";
        #endregion

        #region Member variables
        protected Form m_MainForm;
        protected SelnoviaTreeViewManager m_TreeViewManager;
        protected SelnoviaDataNode m_LogNode;
        protected TreeNode m_Node;

        protected ArrayList m_ConfigForms = new ArrayList();
        protected ArrayList m_ConfigData = new ArrayList();
        protected ArrayList m_SelnoviaCommandInfos = ArrayList.Synchronized(new ArrayList());

        protected ConfigDataBase m_ActiveDataBase;
        protected byte[] m_HashedPassword = new byte[ConfigDataBase.USERSESSIONLENGTH];
        protected byte[] m_SendingBuffer = new byte[(int)VComConstant.UDPMaxPacketSize + ConfigDataBase.HEADER_SIZE];

        protected bool m_Locating = false;

        protected DeviceBaseForm m_DeviceBaseForm;
        protected DeviceConfigForm m_Form;
        protected DeviceSummaryForm m_SummaryForm;
        protected DeviceSysConfigForm m_SysInfoForm;
        protected DeviceAccessibleConfigForm m_AccessibleForm;
        protected DeviceMonitorForm m_MonitorForm;
        protected SingleComPortConfigContainerForm[] m_SingleComPortForms;
        protected SingleEthernetConfigContainerForm[] m_SingleEthPortForms;
        protected SingleEthernetConfigForm[] m_EthBasicForm;
        protected PortOperationConfigForm[] m_PortOperationConfigForm;
        protected PortBasicConfigForm[] m_PortBasicForm;
        protected PortVComConfigForm[] m_PortVComForm;
        protected PortUsdgModeConfigForm[] m_PortDataModeForm;
        protected PortControlModeConfigForm[] m_PortControlModeForm;
        protected PortRfc2217ModeConfigForm[] m_PortRfc2217Form;

        protected JALBEBEXConfigNew.SysInfoV2 m_SysInfo;
        protected JALBEBEXConfigNew.EthernetBaseInfoV2 m_EthInfos;
        protected JALBEBEXConfigNew.PortBaseInfoV2 m_PortInfos;
        protected JALBEBEXConfigNew.PortDataModeInfoV2 m_DataModeInfos;
        protected JALBEBEXConfigNew.PortControlModeInfoV2 m_ControlModeInfos;
        protected JALBEBEXConfigNew.PortVComInfoV2 m_VComInfos;
        protected JALBEBEXConfigNew.PortMonitorInfoV2 m_MonitorInfos;
        protected JALBEBEXConfigNew.PortRfc2217InfoV2 m_PortRfc2217Infos;
        protected JALBEBEXConfigNew.PortNameInfoV2[] m_PortNameInfos;
        protected JALBEBEXConfigNew.PortEventInfoV2 m_EventInfos;
        protected JALBEBEXConfigNew.LLDPInfoV2 m_LLDPInfos;

        // Connection to the device
        protected Socket m_Socket;
        protected IPEndPoint m_IPEndPoint;
        protected IPAddress m_LocalInterfaceIP;
        protected object m_SocketLock = new object();
        protected byte[] m_ReceiveBuffer = new byte[(int)VComConstant.UDPMaxPacketSize + ConfigDataBase.HEADER_SIZE];

        // Firmware / CA update
        protected ManualResetEvent m_AskFileNameEvent = new ManualResetEvent(false);
        protected string m_eCosUpdateFileName;
        protected string m_eCaUpdateFileName;
        protected uint m_FirmwareChecksum;
        protected ushort m_FirmwareDeviceType;
        protected ushort m_FirmwareMajorVersion;
        protected ushort m_FirmwareMinorVersion;
        protected byte[] m_FirmwareFileContent;
        protected FirmwareUpdateMode UpdateFirmwareMode;

        private IPAddress m_BindingIP;
        private IPAddress m_LocalIP;
        private IPAddress m_WebV6IP;
        private CreationFlag m_CreatedBy;
        private bool m_IsFavorite = false;
        private bool m_FormLocked = false;
        private EnumStatus m_Status = EnumStatus.Offline;
        private bool m_Disposed = false;
        private Thread m_RefreshThread;
        private ContextMenu m_PopMenu;
        private ContextMenu m_TypePopMenu;
        #endregion

        #region Events
        public event ResultEventHandler InitialComplete;
        public event ResultEventHandler UpdateComplete;
        public event ResultEventHandler FirmwareUpdateComplete;
        public event ResultEventHandler AddToFavorite;
        public event EventHandler RemoveFromFavorite;
        public event EventHandler AutoMapping;
        public event EventHandler ManualMapping;
        public event EventHandler DeviceCommunicationError;
        public event EventHandler DeviceReseted;
        public event EventHandler LostContact;
        public event StringEventHandler NotifyMessage;
        public event StringEventHandler ToolTipsMessage;
        public event EventHandler GroupLocate;
        public event EventHandler GroupStopLocate;
        public virtual event BatchUpdateFirmwareHandler OnBatchDone;
        #endregion

        #region Constructor
        public DeviceBase()
        {
            LoadLanguage();
        }
        #endregion

        #region Language
        protected virtual void LoadLanguage()
        {
            m_LanguageDataNode = SelnoviaLanguage.GetDataNode("DeviceBase");

            m_TabSummaryCaption = m_LanguageDataNode["TabSummaryCaption"].GetString(m_TabSummaryCaption);
            m_TabSystemCaption = m_LanguageDataNode["TabSystemCaption"].GetString(m_TabSystemCaption);
            m_TabAccessibleCaption = m_LanguageDataNode["TabAccessibleCaption"].GetString(m_TabAccessibleCaption);
            m_TabMonitorCaption = m_LanguageDataNode["TabMonitorCaption"].GetString(m_TabMonitorCaption);
            m_TabEthPortBasicCaption = m_LanguageDataNode["TabEthPortBasicCaption"].GetString(m_TabEthPortBasicCaption);
            m_TabComPortBasicCaption = m_LanguageDataNode["TabComPortBasicCaption"].GetString(m_TabComPortBasicCaption);
            m_TabComPortOperationCaption = m_LanguageDataNode["TabComPortOperationCaption"].GetString(m_TabComPortOperationCaption);
            m_OperationModeVComStr = m_LanguageDataNode["OperationModeVComStr"].GetString(m_OperationModeVComStr);
            m_OperationModeUsdgStr = m_LanguageDataNode["OperationModeUsdgStr"].GetString(m_OperationModeUsdgStr);
            m_OperationModeRfc2217Str = m_LanguageDataNode["OperationModeRfc2217Str"].GetString(m_OperationModeRfc2217Str);

            m_MenuRefreshCaption = m_LanguageDataNode["MenuRefreshCaption"].GetString(m_MenuRefreshCaption);
            m_MenuResetCaption = m_LanguageDataNode["MenuResetCaption"].GetString(m_MenuResetCaption);
            m_MenuRestoreDefaultCaption = m_LanguageDataNode["MenuRestoreDefaultCaption"].GetString(m_MenuRestoreDefaultCaption);
            m_MenuLocateCaption = m_LanguageDataNode["MenuLocateCaption"].GetString(m_MenuLocateCaption);
            m_MenuStopLocateCaption = m_LanguageDataNode["MenuStopLocateCaption"].GetString(m_MenuStopLocateCaption);
            m_MenuLockCaption = m_LanguageDataNode["MenuLockCaption"].GetString(m_MenuLockCaption);
            m_MenuUnlockCaption = m_LanguageDataNode["MenuUnlockCaption"].GetString(m_MenuUnlockCaption);
            m_MenuChangePasswordCaption = m_LanguageDataNode["MenuChangePasswordCaption"].GetString(m_MenuChangePasswordCaption);
            m_MenuUpdateFirmwareCaption = m_LanguageDataNode["MenuUpdateFirmwareCaption"].GetString(m_MenuUpdateFirmwareCaption);
            m_MenuAddFavoriteCaption = m_LanguageDataNode["MenuAddFavoriteCaption"].GetString(m_MenuAddFavoriteCaption);
            m_MenuRemoveFavoriteCaption = m_LanguageDataNode["MenuRemoveFavoriteCaption"].GetString(m_MenuRemoveFavoriteCaption);
            m_MenuAutoMappingCaption = m_LanguageDataNode["MenuAutoMappingCaption"].GetString(m_MenuAutoMappingCaption);
            m_MenuManualMappingCaption = m_LanguageDataNode["MenuManualMappingCaption"].GetString(m_MenuManualMappingCaption);
            m_MenuExportDeviceCaption = m_LanguageDataNode["MenuExportDeviceCaption"].GetString(m_MenuExportDeviceCaption);
            m_MenuImportDeviceCaption = m_LanguageDataNode["MenuImportDeviceCaption"].GetString(m_MenuImportDeviceCaption);
            m_MenuExportSerialCaption = m_LanguageDataNode["MenuExportSerialCaption"].GetString(m_MenuExportSerialCaption);
            m_MenuImportSerialCaption = m_LanguageDataNode["MenuImportSerialCaption"].GetString(m_MenuImportSerialCaption);
            m_MenuWebConfigCaption = m_LanguageDataNode["MenuWebConfigCaption"].GetString(m_MenuWebConfigCaption);
            m_MenuGroupLocateCaption = m_LanguageDataNode["MenuGroupLocateCaption"].GetString(m_MenuGroupLocateCaption);
            m_MenuGroupStopLocateCaption = m_LanguageDataNode["MenuGroupStopLocateCaption"].GetString(m_MenuGroupStopLocateCaption);

            m_ComPortPrefix = m_LanguageDataNode["ComPortPrefix"].GetString(m_ComPortPrefix);
            m_EthPrefix = m_LanguageDataNode["EthPrefix"].GetString(m_EthPrefix);
            m_EthWanPrefix = m_LanguageDataNode["EthWanPrefix"].GetString(m_EthWanPrefix);
            m_LanPrefix = m_LanguageDataNode["LanPrefix"].GetString(m_LanPrefix);
            m_LanIPrefix = m_LanguageDataNode["LanIPrefix"].GetString(m_LanIPrefix);
            m_WlanPrefix = m_LanguageDataNode["WlanPrefix"].GetString(m_WlanPrefix);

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
            m_Message13 = m_LanguageDataNode["Message13"].GetString(m_Message13);
            m_Message14 = m_LanguageDataNode["Message14"].GetString(m_Message14);
            m_Message15 = m_LanguageDataNode["Message15"].GetString(m_Message15);
            m_Message16 = m_LanguageDataNode["Message16"].GetString(m_Message16);
            m_Message17 = m_LanguageDataNode["Message17"].GetString(m_Message17);
            m_Message18 = m_LanguageDataNode["Message18"].GetString(m_Message18);
            m_Message19 = m_LanguageDataNode["Message19"].GetString(m_Message19);
            m_Message20 = m_LanguageDataNode["Message20"].GetString(m_Message20);
            m_Message21 = m_LanguageDataNode["Message21"].GetString(m_Message21);
            m_Message22 = m_LanguageDataNode["Message22"].GetString(m_Message22);
            m_Message23 = m_LanguageDataNode["Message23"].GetString(m_Message23);
            m_Message24 = m_LanguageDataNode["Message24"].GetString(m_Message24);
            m_Message25 = m_LanguageDataNode["Message25"].GetString(m_Message25);
            m_Message26 = m_LanguageDataNode["Message26"].GetString(m_Message26);
            m_Message27 = m_LanguageDataNode["Message27"].GetString(m_Message27);
            m_Message28 = m_LanguageDataNode["Message28"].GetString(m_Message28);
            m_Message29 = m_LanguageDataNode["Message29"].GetString(m_Message29);
            m_Message30 = m_LanguageDataNode["Message30"].GetString(m_Message30);
            m_Message37 = m_LanguageDataNode["Message37"].GetString(m_Message37);
            m_Message38 = m_LanguageDataNode["Message38"].GetString(m_Message38);
            m_Message39 = m_LanguageDataNode["Message39"].GetString(m_Message39);
            m_Message40 = m_LanguageDataNode["Message40"].GetString(m_Message40);
            m_Message41 = m_LanguageDataNode["Message41"].GetString(m_Message41);
            m_Message51 = m_LanguageDataNode["Message51"].GetString(m_Message51);
            m_Message52 = m_LanguageDataNode["Message52"].GetString(m_Message52);
            m_Message62 = m_LanguageDataNode["Message62"].GetString(m_Message62);
            m_Message63 = m_LanguageDataNode["Message63"].GetString(m_Message63);
            m_Message64 = m_LanguageDataNode["Message64"].GetString(m_Message64);
            m_Message65 = m_LanguageDataNode["Message65"].GetString(m_Message65);
            m_Message66 = m_LanguageDataNode["Message66"].GetString(m_Message66);
            m_Message67 = m_LanguageDataNode["Message67"].GetString(m_Message67);
            m_Message68 = m_LanguageDataNode["Message68"].GetString(m_Message68);
        }
        #endregion

        #region Abstract properties (every model names them)
        public abstract string DeviceTypeName { get; }
        public abstract ushort DeviceType { get; }
        public abstract ushort DeviceGroup { get; }
        public abstract ushort ComPortAmount { get; }
        public abstract ushort EthPortAmount { get; }
        public abstract ushort EthRealAmount { get; }
        public abstract ushort ComboPortAmount { get; }
        public abstract ushort SFPPortAmount { get; }
        public abstract ushort FiberPortAmount { get; }
        public abstract TreeNode TypeNode { get; }
        public abstract Bitmap NodeIcon { get; }
        public abstract Bitmap PinPicture { get; }
        public abstract DeviceBase FactoryMethod();
        public abstract Control GetTypeForm();
        #endregion

        #region Identity
        public virtual string DeviceName
        {
            get
            {
                if (m_SysInfo == null)
                    return DeviceTypeName;

                if (m_SysInfo.Name == null || m_SysInfo.Name.Length == 0)
                {
                    MACAddress macAddr = GetMACAddress(0);
                    if (macAddr == null || macAddr.Address == null)
                        return DeviceTypeName;

                    return (DeviceTypeName + "-" + macAddr.Address[3].ToString("X2") +
                        macAddr.Address[4].ToString("X2") + macAddr.Address[5].ToString("X2"));
                }
                return m_SysInfo.Name;
            }
            set
            {
                if (m_SysInfo != null)
                    m_SysInfo.Name = value;
            }
        }

        public virtual ushort LanPortAmount { get { return 0; } }
        public virtual ushort WirelessBandAmount { get { return 0; } }
        public virtual int BCRateMaximum { get { return 0; } }

        /// <summary>
        /// UDP/TCP port of the device's configuration server; old (V1) devices answer on 5048.
        /// </summary>
        public virtual int ConfigServerPort { get { return 5058; } }

        public virtual uint NodeIdHigh
        {
            get
            {
                if (m_ActiveDataBase != null && m_ActiveDataBase.NodeIdHigh != ConfigDataBase.ALLNODEID_HIGH)
                    return m_ActiveDataBase.NodeIdHigh;
                MACAddress mac = GetMACAddress(0);
                return (mac != null) ? mac.NodeIdHigh : ConfigDataBase.ALLNODEID_HIGH;
            }
        }

        public virtual uint NodeIdLow
        {
            get
            {
                if (m_ActiveDataBase != null && m_ActiveDataBase.NodeIdLow != ConfigDataBase.ALLNODEID_LOW)
                    return m_ActiveDataBase.NodeIdLow;
                MACAddress mac = GetMACAddress(0);
                return (mac != null) ? mac.NodeIdLow : ConfigDataBase.ALLNODEID_LOW;
            }
        }

        public ushort MessageVersion
        {
            get
            {
                if (m_ActiveDataBase != null)
                    return m_ActiveDataBase.MessageVersion;
                return ConfigDataBase.CFGMSG_VERSION;
            }
        }

        /// <summary>Firmware version as major.minor (e.g. 1.82); empty before the system information is read.</summary>
        public string FirmwareVersion { get { return (m_SysInfo != null) ? m_SysInfo.wFWVMajor + "." + m_SysInfo.wFWVMinor.ToString("D2") : string.Empty; } }

        // Time-outs in milliseconds for the connection to the device
        public virtual uint TcpRecvTimeout { get { return 5000; } }
        public virtual uint ConnDelay { get { return 0; } }
        public virtual uint ConnTimeout { get { return 5000; } }
        public virtual uint InitDelay { get { return 0; } }
        public virtual uint CloseDelay { get { return 0; } }

        // Default serial settings of a virtual COM port mapped to this model
        public virtual uint DefBaudrate { get { return 9600; } }
        public virtual uint DefParity { get { return 0; } }
        public virtual uint DefDataBits { get { return 8; } }
        public virtual uint DefStopBits { get { return 0; } }
        public virtual uint DefFlowControl { get { return 0; } }

        public virtual ushort ResetCommandID { get { return (ushort)COMMANDID.RESET; } }

        /// <summary>
        /// Block queried by the device tracker to see whether the device still answers.
        /// </summary>
        protected internal virtual ConfigDataBase CheckAliveCommand { get { return m_SysInfo; } }

        public virtual bool IsNewConfig { get { return true; } }
        public virtual bool CanUseTCPConfig { get { return true; } }
        public virtual Hashtable ChannelTableList { get { return null; } }
        public virtual Hashtable BandWidthTableList { get { return null; } }
        public virtual bool IsUnmanagedSwitch { get { return false; } }
        public virtual bool ImageFileNeedByteSwap { get { return false; } }
        protected virtual bool AppendInformationAfterImageFile { get { return false; } }

        public IPAddress BindingIP
        {
            get { return m_BindingIP; }
            set { m_BindingIP = value; }
        }

        public IPAddress LocalIP
        {
            get { return m_LocalIP; }
            set { m_LocalIP = value; }
        }

        public IPAddress WebV6IP
        {
            get { return m_WebV6IP; }
            set { m_WebV6IP = value; }
        }

        public CreationFlag CreatedBy
        {
            get { return m_CreatedBy; }
            set { m_CreatedBy = value; }
        }

        public bool IsFavorite
        {
            get { return m_IsFavorite; }
            set { m_IsFavorite = value; }
        }

        /// <summary>
        /// True while the device's data is being refreshed or updated, so no form is handed out.
        /// </summary>
        public bool FormLocked
        {
            get { return m_FormLocked; }
        }

        public virtual EnumStatus Status
        {
            get { return m_Status; }
            set
            {
                m_Status = value;
                UpdateDeviceTreeNode();
            }
        }

        protected string EthPrefix { get { return m_EthPrefix; } }
        protected string EthWanPrefix { get { return m_EthWanPrefix; } }
        protected string LanPrefix { get { return m_LanPrefix; } }
        protected string LanIPrefix { get { return m_LanIPrefix; } }
        protected string WlanPrefix { get { return m_WlanPrefix; } }
        #endregion

        #region Support flags
        /// <summary>
        /// True when the device's firmware is at least major.minor; when the versions are equal,
        /// a beta firmware must be at least the given beta number (a release counts as newer).
        /// </summary>
        protected bool SupportCheckWithFWVer(int major, int minor, int beta)
        {
            if (m_SysInfo == null)
                return false;
            if (m_SysInfo.wFWVMajor != major)
                return m_SysInfo.wFWVMajor > major;
            if (m_SysInfo.wFWVMinor != minor)
                return m_SysInfo.wFWVMinor > minor;
            return (m_SysInfo.wBetaVersion == 0 || m_SysInfo.wBetaVersion >= beta);
        }

        public virtual bool SupportDhcp { get { return false; } }
        public virtual bool SupportDhcpTimeout { get { return false; } }
        public virtual bool SupportDns { get { return false; } }
        public virtual bool SupportIPv6 { get { return false; } }
        public virtual bool SupportRVCOM { get { return false; } }
        public virtual bool SupportSystemForm { get { return true; } }
        public virtual bool SupportVirtualCOM { get { return true; } }
        public virtual bool SupportUSDG { get { return true; } }
        public virtual bool SupportWan { get { return false; } }
        public virtual bool SupportConfigSync { get { return false; } }
        public virtual bool SupportComPortTypeSetting { get { return true; } }
        public virtual bool SupportRestoreDefault { get { return false; } }
        public virtual bool SupportExportSerialConfig { get { return ComPortAmount > 0; } }
        public virtual bool SupportExportDeviceConfig { get { return false; } }
        public virtual bool SupportWebConfig { get { return false; } }
        public virtual bool SupportWanWebConfig { get { return false; } }
        public virtual bool SupportFirmwareUpdate { get { return true; } }
        public virtual bool SupportLock { get { return true; } }
        public virtual bool SupportFavorite { get { return true; } }
        public virtual bool SupportLocate { get { return true; } }
        public virtual bool SupportReset { get { return true; } }
        public virtual bool SupportVersion { get { return true; } }
        public virtual bool SupportMultiWirelessAPAutoChannel { get { return false; } }
        public virtual bool SupportApSignalStrengthMonitor { get { return false; } }
        public virtual bool SupportAirPeek { get { return false; } }
        public virtual bool SupportGroupBackupRestoreConfiguration { get { return false; } }
        public virtual bool SupportAnyBaudRate { get { return false; } }
        public virtual bool SupportFlowControl { get { return true; } }
        public virtual bool SupportPinDefine { get { return false; } }
        public virtual bool SupportRS232 { get { return false; } }
        public virtual bool SupportBuffering { get { return false; } }
        public virtual bool SupportPackageProcess { get { return false; } }
        public virtual bool SupportVCOMPackageProcess { get { return false; } }
        public virtual bool SupportVcomMultiPackage { get { return false; } }
        public virtual bool SupportUsdgUDPAutoSelectEth { get { return false; } }
        public virtual bool SupportUsdgTcpAutoConnect { get { return false; } }
        public virtual bool SupportMbusSlaveIdMapping { get { return false; } }
        public virtual bool SupportMbusSlaveDelay { get { return false; } }
        public virtual bool SupportMbusSlaveIDOffset { get { return false; } }
        public virtual bool SupportMbusSlaveMapping { get { return false; } }
        public virtual bool SupportMbusHostIdleTime { get { return false; } }
        public virtual bool SupportMbusMasterSetPort { get { return false; } }
        public virtual bool SupportPortRTSDTRStatset { get { return false; } }
        public virtual bool SupportPortDataBufferSize { get { return false; } }
        public virtual bool SupportPortDisableDefault { get { return false; } }
        public virtual bool SupportPortManualFIFOWriteSize { get { return false; } }
        public virtual bool SupportPeerChooseSocketPort { get { return false; } }
        public virtual bool SupportRfc2217 { get { return false; } }
        public virtual bool SupportRfc2217MultiConnection { get { return false; } }
        public virtual bool SupportSSLVCOM { get { return false; } }
        public virtual bool SupportSNMP { get { return false; } }
        public virtual bool SupportSnmpAgent { get { return false; } }
        public virtual bool SupportSNMPTrap { get { return false; } }
        public virtual bool SupportNTP { get { return false; } }
        public virtual bool SupportWebService { get { return false; } }
        public virtual bool SupportTelnet { get { return false; } }
        public virtual bool SupportSystemEvent { get { return false; } }
        public virtual bool SupportPortEvent { get { return false; } }
        public virtual bool SupportMailAlart { get { return false; } }
        public virtual bool SupportNewMonitor { get { return false; } }
        public virtual bool SupportEth1Down { get { return true; } }
        public virtual bool SupportEth2Down { get { return true; } }
        public virtual bool SupportLLDP { get { return false; } }
        public virtual bool SupportLoopDetect { get { return false; } }
        public virtual bool SupportBC { get { return false; } }
        public virtual bool SupportEnergyEfficientEthernet { get { return false; } }
        public virtual bool SupportVIPPort { get { return false; } }
        public virtual bool SupportPoE { get { return false; } }
        public virtual bool SupportMqtt { get { return false; } }
        #endregion

        #region Initialisation
        /// <summary>
        /// Called once on the prototype of each model when its plug-in is loaded: registers the
        /// model's icon with the tree view.
        /// </summary>
        public void InitDeviceType(SelnoviaTreeViewManager tvm)
        {
            m_TreeViewManager = tvm;
            try
            {
                Bitmap icon = NodeIcon;
                if (icon != null && tvm != null)
                {
                    // The type node shows the icon under the model's name, a device node under
                    // the name and its status (offline devices greyed).
                    tvm.AddImage(DeviceTypeName, icon);
                    foreach (EnumStatus status in Enum.GetValues(typeof(EnumStatus)))
                    {
                        Bitmap statusIcon = icon;
                        if (status == EnumStatus.Offline)
                        {
                            statusIcon = new Bitmap(icon);
                            for (int x = 0; x < statusIcon.Width; x++)
                            {
                                for (int y = 0; y < statusIcon.Height; y++)
                                {
                                    Color c = statusIcon.GetPixel(x, y);
                                    int grey = (c.R + c.G + c.B) / 3;
                                    statusIcon.SetPixel(x, y, Color.FromArgb(c.A, grey, grey, grey));
                                }
                            }
                        }
                        tvm.AddImage(DeviceTypeName + status.ToString(), statusIcon);
                    }
                }
            }
            catch (Exception ex)
            {
                SelnoviaLog.WriteLog(MsgLevel.Warning, ex.Message, ToString());
            }
        }

        /// <summary>
        /// Sets a new instance up either from a discovery reply (data, remoteIPEndPoint) or, for a
        /// favourite that may be offline, from its saved node (dataNode).
        /// </summary>
        public virtual bool InitDevice(Form mainForm, byte[] data, IPEndPoint remoteIPEndPoint, IPAddress localIP, SelnoviaTreeViewManager treeViewManager, SelnoviaDataNode dataNode, SelnoviaDataNode logNode)
        {
            m_MainForm = mainForm;
            m_TreeViewManager = treeViewManager;
            m_LogNode = logNode;

            if (localIP != null)
            {
                LocalIP = localIP;
                m_LocalInterfaceIP = localIP;
            }
            else if (BindingIP != null)
            {
                m_LocalInterfaceIP = BindingIP;
            }

            if (remoteIPEndPoint != null)
            {
                m_IPEndPoint = new IPEndPoint(remoteIPEndPoint.Address, ConfigServerPort);
            }

            InitDeviceBaseForm();

            InitConfigData();

            m_ActiveDataBase = new ConfigDataBase();

            if (data != null)
            {
                // The discovery reply: its header addresses this device from now on, its payload
                // is the SysInfo block (firmware version, MAC, addresses, name, session).
                if (m_ActiveDataBase.ParseDataBlob(data, 0) == -1)
                {
                    OnInitialComplete(false);
                    return false;
                }
                if (m_SysInfo != null)
                {
                    m_SysInfo.ParseDataBlob(data, 0);
                }

                PostInitConfigData();

                OnInitialComplete(TryQueryWithBroadcast());
            }
            else
            {
                m_ActiveDataBase.DeviceType = DeviceType;
                if (dataNode == null || !LoadDataFromNode(dataNode))
                {
                    PostInitConfigData();
                    OnInitialComplete(false);
                    return true;
                }
                PostInitConfigData();
            }

            DeviceTracker.Instance.Add(this);

            return true;
        }

        /// <summary>
        /// Creates the device-wide and per-port blocks that every model has; the model adds its
        /// own in its override (calling base first) and in PostInitConfigData.
        /// </summary>
        protected virtual void InitConfigData()
        {
            m_SysInfo = new SysInfoV2((uint)EthPortAmount);
            m_ConfigData.Add(m_SysInfo);

            if (ComPortAmount > 0)
            {
                m_PortInfos = new PortBaseInfoV2((uint)ComPortAmount);
                m_ConfigData.Add(m_PortInfos);

                m_VComInfos = new PortVComInfoV2((uint)ComPortAmount);
                m_ConfigData.Add(m_VComInfos);

                m_ControlModeInfos = new PortControlModeInfoV2((uint)ComPortAmount);
                m_ConfigData.Add(m_ControlModeInfos);

                m_MonitorInfos = new PortMonitorInfoV2((uint)ComPortAmount);
                m_ConfigData.Add(m_MonitorInfos);
            }
        }

        /// <summary>
        /// Runs after the SysInfo block is known (firmware version decides the features): every
        /// block gets the device's header and the base subscribes to the blocks' query requests.
        /// </summary>
        protected virtual void PostInitConfigData()
        {
            foreach (ConfigDataBase cfgData in m_ConfigData)
            {
                cfgData.RequestQuery -= HandleConfigDataRequestQuery;
                cfgData.RequestQuery += HandleConfigDataRequestQuery;
            }
        }

        protected virtual void InitDeviceBaseForm()
        {
            m_DeviceBaseForm = new DeviceBaseForm();

            m_DeviceBaseForm.ResetFormData += HandleDeviceFormResetFormData;
            m_DeviceBaseForm.FormDataChanged += HandleDeviceFormDataChanged;

            m_SingleEthPortForms = new SingleEthernetConfigContainerForm[EthPortAmount];
            m_EthBasicForm = new SingleEthernetConfigForm[EthPortAmount];
            m_SingleComPortForms = new SingleComPortConfigContainerForm[ComPortAmount];
            m_PortOperationConfigForm = new PortOperationConfigForm[ComPortAmount];
            m_PortBasicForm = new PortBasicConfigForm[ComPortAmount];
            m_PortVComForm = new PortVComConfigForm[ComPortAmount];
            m_PortDataModeForm = new PortUsdgModeConfigForm[ComPortAmount];
            m_PortControlModeForm = new PortControlModeConfigForm[ComPortAmount];
            m_PortRfc2217Form = new PortRfc2217ModeConfigForm[ComPortAmount];

            // Models fill these in InitConfigData or PostInitConfigData, one block per 8 ports.
            m_PortNameInfos = new PortNameInfoV2[(ComPortAmount + 7) / 8];
        }
        #endregion

        #region Save / load (favourites)
        public virtual bool SaveDataToNode(SelnoviaDataNode node)
        {
            try
            {
                if (m_IPEndPoint != null)
                {
                    node["IPAddress"].Text = m_IPEndPoint.Address.ToString();
                }
                if (BindingIP != null)
                {
                    node["BindingIP"].Text = BindingIP.ToString();
                }
                node["NodeIdHigh"].Text = NodeIdHigh.ToString("X8");
                node["NodeIdLow"].Text = NodeIdLow.ToString("X8");

                bool result = true;
                foreach (ConfigDataBase cfgData in m_ConfigData)
                {
                    if (!cfgData.SaveDataToNode(node[GetDataNodeName(cfgData)]))
                        result = false;
                }
                return result;
            }
            catch (Exception ex)
            {
                SelnoviaLog.LogException(ex, ToString());
                return false;
            }
        }

        public virtual bool LoadDataFromNode(SelnoviaDataNode node)
        {
            try
            {
                IPAddress ip = node["IPAddress"].GetIPAddress(null);
                if (ip != null)
                {
                    m_IPEndPoint = new IPEndPoint(ip, ConfigServerPort);
                }
                IPAddress bindIP = node["BindingIP"].GetIPAddress(null);
                if (bindIP != null && BindingIP == null)
                {
                    BindingIP = bindIP;
                    m_LocalInterfaceIP = bindIP;
                }

                m_ActiveDataBase.MessageVersion = node["MsgVersion"].GetUInt16InHex(ConfigDataBase.CFGMSG_VERSION);
                m_ActiveDataBase.NodeIdHigh = node["NodeIdHigh"].GetUInt32InHex(ConfigDataBase.ALLNODEID_HIGH);
                m_ActiveDataBase.NodeIdLow = node["NodeIdLow"].GetUInt32InHex(ConfigDataBase.ALLNODEID_LOW);

                if (!LoadVersionFromDataNode(node))
                    return false;

                foreach (ConfigDataBase cfgData in m_ConfigData)
                {
                    if (cfgData == m_SysInfo)
                        continue;
                    cfgData.MessageVersion = m_ActiveDataBase.MessageVersion;
                    cfgData.LoadDataFromNode(node[GetDataNodeName(cfgData)]);
                }
                return (m_IPEndPoint != null);
            }
            catch (Exception ex)
            {
                SelnoviaLog.LogException(ex, ToString());
                return false;
            }
        }

        /// <summary>
        /// Name of a block's node in a saved or exported device: its type name with '_' for '.',
        /// numbered from the second block of the same type on.
        /// </summary>
        protected string GetDataNodeName(ConfigDataBase cfgData)
        {
            string name = cfgData.ToString().Replace('.', '_');
            int n = 0;
            foreach (ConfigDataBase other in m_ConfigData)
            {
                if (other == cfgData)
                    break;
                if (other.GetType() == cfgData.GetType())
                    n++;
            }
            return (n == 0) ? name : name + n.ToString();
        }

        protected virtual bool LoadVersionFromDataNode(SelnoviaDataNode dataNode)
        {
            if (m_SysInfo == null)
                return false;
            m_SysInfo.MessageVersion = m_ActiveDataBase.MessageVersion;
            return m_SysInfo.LoadDataFromNode(dataNode[m_SysInfo.ToString().Replace('.', '_')]);
        }
        #endregion

        #region Address accessors
        /// <summary>
        /// From message version 0x0120 on, the SysInfo block carries no interface data; the
        /// EthernetBaseInfoV2 block has it.
        /// </summary>
        private bool UseEthInfos(int index)
        {
            return m_EthInfos != null && m_ActiveDataBase != null && m_ActiveDataBase.MessageVersion >= 0x0120
                && index < m_EthInfos.EthInfo.Length && m_EthInfos.EthInfo[index] != null;
        }

        public virtual MACAddress GetMACAddress(int index)
        {
            if (UseEthInfos(index))
                return m_EthInfos.EthInfo[index].MAC;
            if (m_SysInfo != null && index < EthPortAmount)
                return m_SysInfo.GetMACAddress(index);
            return new MACAddress();
        }

        public virtual void SetMACAddress(int index, MACAddress mac)
        {
            if (m_SysInfo != null && index < EthPortAmount)
                m_SysInfo.SetMACAddress(index, mac);
        }

        public virtual string GetIPAddress(int index)
        {
            if (UseEthInfos(index))
                return m_EthInfos.EthInfo[index].RemoteAddr;
            if (m_SysInfo != null && index < EthPortAmount)
            {
                IPAddress ip = m_SysInfo.GetIPAddress(index);
                if (ip != null)
                    return ip.ToString();
            }
            return new IPAddress(0).ToString();
        }

        public virtual void SetIPAddress(int index, string addr)
        {
            if (m_SysInfo != null && index < EthPortAmount)
                m_SysInfo.SetIPAddress(index, IPAddress.Parse(addr));
        }

        public virtual IPAddress GetSubnetMask(int index)
        {
            if (UseEthInfos(index))
                return m_EthInfos.EthInfo[index].SubnetMask;
            if (m_SysInfo != null && index < EthPortAmount)
                return m_SysInfo.GetSubnetMask(index);
            return new IPAddress(0);
        }

        public virtual void SetSubnetMask(int index, IPAddress mask)
        {
            if (m_SysInfo != null && index < EthPortAmount)
                m_SysInfo.SetSubnetMask(index, mask);
        }

        public virtual IPAddress GetDefaultGateway(int index)
        {
            if (UseEthInfos(index))
                return m_EthInfos.EthInfo[index].Gateway;
            if (m_SysInfo != null && index < EthPortAmount)
                return m_SysInfo.GetDefaultGateway(index);
            return new IPAddress(0);
        }

        public virtual void SetDefaultGateway(int index, IPAddress gw)
        {
            if (m_SysInfo != null && index < EthPortAmount)
                m_SysInfo.SetDefaultGateway(index, gw);
        }

        public virtual EthernetIpRetrieveModes GetEthernetMode(int index)
        {
            if (UseEthInfos(index))
                return m_EthInfos.EthInfo[index].Mode;
            if (m_SysInfo != null && index < EthPortAmount)
                return m_SysInfo.GetEthernetMode(index);
            return EthernetIpRetrieveModes.StaticIp;
        }

        public virtual string GetNetPrefix(int index)
        {
            return EthPrefix;
        }

        public virtual int GetNetAliasID(int index)
        {
            return index + 1;
        }

        public virtual bool ContainMac(MACAddress mac)
        {
            if (mac == null)
                return false;
            for (int i = 0; i < EthPortAmount; i++)
            {
                MACAddress own = GetMACAddress(i);
                if (own != null && own.ToString() == mac.ToString())
                    return true;
            }
            return false;
        }

        public virtual bool ContainNodeId(uint nodeIdHigh, uint nodeIdLow)
        {
            if (m_SysInfo != null && m_SysInfo.CompareTo(nodeIdHigh, nodeIdLow))
                return true;
            if (m_EthInfos != null && m_EthInfos.CompareTo(nodeIdHigh, nodeIdLow))
                return true;
            return (NodeIdHigh == nodeIdHigh && NodeIdLow == nodeIdLow);
        }

        public virtual bool ContainsIP(IPAddress ip)
        {
            if (ip == null)
                return false;
            if (m_IPEndPoint != null && m_IPEndPoint.Address.Equals(ip))
                return true;
            for (int i = 0; i < EthPortAmount; i++)
            {
                if (GetIPAddress(i).Equals(ip.ToString()))
                    return true;
            }
            return false;
        }
        #endregion

        #region Port accessors
        public virtual string GetComPortName(int index)
        {
            if (m_PortInfos != null && index < ComPortAmount && m_PortInfos.BaseInfo[index] != null)
                return m_PortInfos.BaseInfo[index].Name;
            return null;
        }

        public virtual BasicPortMode GetComPortOperationMode(int index)
        {
            if (m_PortInfos != null && index < ComPortAmount && m_PortInfos.BaseInfo[index] != null)
                return (BasicPortMode)m_PortInfos.BaseInfo[index].PortMode;
            return BasicPortMode.VCOM;
        }

        public virtual void SetComPortOperationMode(int index, BasicPortMode mode)
        {
            if (m_PortInfos != null && index < ComPortAmount && m_PortInfos.BaseInfo[index] != null)
                m_PortInfos.BaseInfo[index].PortMode = (ushort)mode;
        }

        public virtual string GetComPortOperationModeString(int index)
        {
            if (GetComPortOperationMode(index) == BasicPortMode.VCOM)
                return m_OperationModeVComStr;
            if (GetComPortOperationMode(index) == BasicPortMode.RFC2217)
                return m_OperationModeRfc2217Str;
            return m_OperationModeUsdgStr;
        }

        public virtual void SetComPortOperationModeByString(int index, string mode)
        {
            if (mode == m_OperationModeVComStr)
                SetComPortOperationMode(index, BasicPortMode.VCOM);
            else if (mode == m_OperationModeUsdgStr)
                SetComPortOperationMode(index, BasicPortMode.USDG);
            else if (mode == m_OperationModeRfc2217Str)
                SetComPortOperationMode(index, BasicPortMode.RFC2217);
        }

        public virtual EnumPortType GetComPortType(int index)
        {
            if (m_PortInfos != null && index < ComPortAmount && m_PortInfos.BaseInfo[index] != null)
                return (EnumPortType)m_PortInfos.BaseInfo[index].PortType;
            return EnumPortType.RS232;
        }

        public virtual void SetComPortType(int index, EnumPortType type)
        {
            if (m_PortInfos != null && index < ComPortAmount && m_PortInfos.BaseInfo[index] != null)
                m_PortInfos.BaseInfo[index].PortType = (ushort)type;
        }

        public virtual ushort GetComPortTypeFlag(int index)
        {
            if (m_PortInfos != null && index < ComPortAmount && m_PortInfos.BaseInfo[index] != null)
                return m_PortInfos.BaseInfo[index].FlagPortType;
            return 0;
        }
        #endregion

        #region Event raisers
        protected void OnInitialComplete(bool result)
        {
            Status = result ? EnumStatus.Normal : EnumStatus.Offline;
            if (InitialComplete != null)
                InitialComplete(this, new ResultEventArgs(result));
        }

        protected void OnUpdateComplete(bool result)
        {
            if (UpdateComplete != null)
                UpdateComplete(this, new ResultEventArgs(result));
        }

        protected void OnFirmwareUpdateComplete(bool result)
        {
            OnNotifyMessage(result ? m_Message26 : m_Message27);
            if (FirmwareUpdateComplete != null)
                FirmwareUpdateComplete(this, new ResultEventArgs(result));
        }

        protected internal virtual void OnLostContact()
        {
            Status = EnumStatus.Offline;
            if (LostContact != null)
                LostContact(this, EventArgs.Empty);
        }

        protected void OnDeviceReseted()
        {
            if (DeviceReseted != null)
                DeviceReseted(this, EventArgs.Empty);
        }

        protected void OnCommunicationError()
        {
            if (DeviceCommunicationError != null)
                DeviceCommunicationError(this, EventArgs.Empty);
        }

        protected void OnNotifyMessage(string msg)
        {
            SelnoviaLog.WriteLog(MsgLevel.Log, msg, ToString());
            if (NotifyMessage != null)
                NotifyMessage(this, new StringEventArgs(msg));
        }

        protected void OnToolTipsMessage(string msg)
        {
            if (ToolTipsMessage != null)
                ToolTipsMessage(this, new StringEventArgs(msg));
        }
        #endregion

        #region ISocketDispatch owner / Dispose
        public object Owner
        {
            get { return this; }
        }

        public virtual void Dispose()
        {
            if (m_Disposed)
                return;
            m_Disposed = true;

            AbortRefreshThread(this, EventArgs.Empty);
            DeviceTracker.Instance.Remove(this);
            CloseSocket();

            foreach (ConfigDataBase cfgData in m_ConfigData)
            {
                cfgData.RequestQuery -= HandleConfigDataRequestQuery;
            }
            GC.SuppressFinalize(this);
        }

        public void AbortRefreshThread(object sender, EventArgs e)
        {
            Thread t = m_RefreshThread;
            m_RefreshThread = null;
            if (t != null && t.IsAlive && t != Thread.CurrentThread)
            {
                try
                {
                    t.Abort();
                }
                catch (Exception ex)
                {
                    SelnoviaLog.WriteLog(MsgLevel.Warning, ex.Message, ToString());
                }
            }
            m_FormLocked = false;
        }

        public override string ToString()
        {
            return GetType().FullName;
        }
        #endregion
    }
}
