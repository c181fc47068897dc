/*
 * Describes one switch model to the host program: fixed identity values, port counts and feature
 * flags, plus lazily built pictures and settings pages. InitConfigData creates the system,
 * service, SNMP and monitor data objects that GetForm and GetEthPortFormTabPage later hand to
 * their pages. Once the system page raises BounsEvent, HandleBounsEvent records the value and
 * applies it to the SNMP and Ethernet pages, both those already built and those built later. The
 * firmware update waits for a file name, may warn about the version, asks the device to update,
 * then releases the socket and continues with the redboot update.
 */
using System;
using System.Text;
using System.Drawing;
using System.Windows.Forms;

using SelbeVex;
using JALBEBEXConfigBase;
using ObdaTia;
using JALBEBEXConfigNew;

namespace EKI5528EI
{
    public class DeviceEKI5528EI : ObdaTia.DeviceBase
    {
        private static readonly ushort DEVICEGROUP = 2;
        private static readonly ushort DEVICETYPE = 21832;
        private static readonly string DEVICETYPENAME = "EKI-5528-EI";
        /// <summary>
        /// Static, so every instance of this model returns the same tree node from TypeNode.
        /// </summary>
        private static TreeNode m_TypeNode = new TreeNode(DEVICETYPENAME);
        protected static SelnoviaDataNode m_HubLanguageDataNode;
        protected ObdaTia.DeviceSysConfigV3Form m_SysInfoV3Form;
        protected ObdaTia.DeviceSnmpConfigForm m_DeviceSnmpConfigForm;
        protected static string m_TabSnmpCaption = "SNMP";
        /// <summary>
        /// Created in InitConfigData. Until a BounsEvent arrives, its EnableMbusSlaveMapping
        /// decides whether the SNMP and Ethernet pages start enabled.
        /// </summary>
        protected ServiceInfoV2 m_ServiceInfo = null;
        protected SnmpInfoV2 m_SnmpInfo = null;
        /// <summary>
        /// Value from the most recent BounsEvent. It is used only once hasBounsEvent is true.
        /// </summary>
        protected bool enableForm = false;
        /// <summary>
        /// Becomes true on the first BounsEvent and never goes back to false. From then on, new
        /// pages take enableForm instead of the service setting.
        /// </summary>
        protected bool hasBounsEvent = false;

        public DeviceEKI5528EI()
            : base()
        {
        }

        public override UInt16 DeviceGroup
        {
            get { return DEVICEGROUP; }
        }

        public override UInt16 DeviceType
        {
            get { return DEVICETYPE; }
        }

        public override String DeviceTypeName
        {
            get { return DEVICETYPENAME; }
        }

        public override UInt16 LanPortAmount
        {
            get { return (UInt16)0; }
        }

        public override UInt16 EthRealAmount
        {
            get { return (UInt16)8; }
        }

        /// <summary>
        /// Sizes SysInfoV2 in InitConfigData, and with it the Ethernet settings pages. It is
        /// separate from the 8 reported by EthRealAmount.
        /// </summary>
        public override UInt16 EthPortAmount
        {
            get { return (UInt16)1; }
        }

        public override UInt16 ComPortAmount
        {
            get { return (UInt16)0; }
        }

        public override UInt16 FiberPortAmount
        {
            get { return (UInt16)0; }
        }

        public override UInt16 SFPPortAmount
        {
            get { return (UInt16)0; }
        }

        public override UInt16 ComboPortAmount
        {
            get { return (UInt16)0; }
        }

        public override TreeNode TypeNode
        {
            get { return m_TypeNode; }
        }

        /// <summary>
        /// Static cache, so the icon is read from the assembly's embedded resources only on first
        /// use and then shared by all instances.
        /// </summary>
        private static Bitmap m_NodeIcon;
        public override System.Drawing.Bitmap NodeIcon
        {
            get
            {
                if (m_NodeIcon == null)
                {
                    m_NodeIcon = new System.Drawing.Bitmap(this.GetType(), "images.EKI.ico");
                }
                return m_NodeIcon;
            }
        }

        /// <summary>
        /// Shared, lazily loaded picture, cached the same way as m_NodeIcon.
        /// </summary>
        private static Bitmap m_PinPicture;
        public override Bitmap PinPicture
        {
            get
            {
                if (m_PinPicture == null)
                {
                    m_PinPicture = new System.Drawing.Bitmap(this.GetType(), "images.PIN-OLD.JPG");
                }
                return m_PinPicture;
            }
        }

        public override bool IsUnmanagedSwitch
        {
            get { return false; }
        }

        public override bool SupportLock
        {
            get { return false; }
        }

        public override bool SupportExportSerialConfig
        {
            get { return false; }
        }

        public override bool SupportVirtualCOM
        {
            get { return false; }
        }

        public override bool SupportUSDG
        {
            get { return false; }
        }

        public override bool SupportDhcp
        {
            get { return true; }
        }

        public override bool SupportSNMP
        {
            get { return true; }
        }

        public override bool SupportSNMPTrap
        {
            get { return true; }
        }

        public override bool SupportMbusHostIdleTime
        {
            get { return false; }
        }

        public override bool SupportWebConfig
        {
            get { return true; }
        }

        public override bool SupportVersion
        {
            get { return false; }
        }

        public override bool SupportLocate
        {
            get { return false; }
        }

        public override bool SupportReset
        {
            get { return false; }
        }

        public override bool SupportFirmwareUpdate
        {
            get { return false; }
        }

        /// <summary>
        /// One PictureBox shared by every instance of this class, created on the first GetTypeForm
        /// call.
        /// </summary>
        static private PictureBox m_TypeForm = null;

        #region Overrided Method
        /// <summary>
        /// Returns a new, separate instance, so each device found gets its own config data and
        /// pages.
        /// </summary>
        public override DeviceBase FactoryMethod()
        {
            return new DeviceEKI5528EI();
        }

        /// <summary>
        /// The node is built once with the current DeviceName, and the Ethernet port children are
        /// appended at that time only.
        /// </summary>
        public override TreeNode GetNode()
        {
            if (m_Node == null)
            {
                m_Node = new TreeNode(DeviceName);
                AppendEthPortNode();
            }
            return m_Node;
        }

        /// <summary>
        /// Zoom keeps the picture's aspect ratio while the control is held between 50×50 and
        /// 440×440 pixels.
        /// </summary>
        public override Control GetTypeForm()
        {
            if (m_TypeForm == null)
            {
                m_TypeForm = new PictureBox();
                m_TypeForm.Image = new Bitmap(this.GetType(), "images.EKI-5528-EI.jpg");
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                m_TypeForm.MaximumSize = new System.Drawing.Size(440, 440);
                m_TypeForm.MinimumSize = new System.Drawing.Size(50, 50);

            }
            return m_TypeForm;
        }

        /// <summary>
        /// Returns null while the device is locked. Otherwise it builds the container once,
        /// starting with only the summary tab.
        /// </summary>
        public override Control GetDeviceForm()
        {
            if (FormLocked)
                return null;

            if (null == m_Form)
            {
                m_Form = new DeviceConfigForm(this);
                m_Form.AddTabPage(m_TabSummaryCaption);
                m_Form.SetFormData();
            }
            return m_Form;
        }

        /// <summary>
        /// Builds each page on first request and registers it once in m_ConfigForms, so later calls
        /// return the same control. A caption that matches none of the three tabs gives null.
        /// </summary>
        public override Control GetForm(String caption)
        {
            if (m_TabSummaryCaption.Equals(caption))
            {
                if (null == m_SummaryForm)
                {
                    m_SummaryForm = new DeviceSummaryForm(this);
                    m_SummaryForm.SetFormData(m_MonitorInfos);
                    m_ConfigForms.Add(m_SummaryForm);
                }
                return m_SummaryForm;
            }
            else if (m_TabSystemCaption.Equals(caption))
            {
                if (null == m_SysInfoV3Form)
                {
                    m_SysInfoV3Form = new DeviceSysConfigV3Form(this);
                    this.m_SysInfoV3Form.SetFormData(this.m_SysInfo, this.m_ServiceInfo);
                    // The handler is attached only when the system page is created, so it is
                    // subscribed exactly once.
                    this.m_SysInfoV3Form.BounsEvent += new EventHandler<ObdaTia.BounsEventArgs>(HandleBounsEvent);
                    m_ConfigForms.Add(m_SysInfoV3Form);
                }
                return m_SysInfoV3Form;
            }
            else if (m_TabSnmpCaption.Equals(caption))
            {
                if (null == m_DeviceSnmpConfigForm)
                {
                    m_DeviceSnmpConfigForm = new DeviceSnmpConfigForm(this);
                    // Once a BounsEvent has been seen, its value overrides the stored service
                    // setting for this new page.
                    if (hasBounsEvent)
                    {
                        m_DeviceSnmpConfigForm.Enabled = enableForm;
                    }
                    else
                    {
                        m_DeviceSnmpConfigForm.Enabled = m_ServiceInfo.EnableMbusSlaveMapping;
                    }
                    m_DeviceSnmpConfigForm.SetFormData(m_SnmpInfo);
                    m_ConfigForms.Add(m_DeviceSnmpConfigForm);
                }
                return m_DeviceSnmpConfigForm;
            }
            return null;
        }

        public override ConfigDataBaseForm GetComPortForm(int index)
        {
            return null;
        }

        /// <summary>
        /// Only the basic Ethernet tab is supported. index selects both the cached page slot and
        /// the Ethernet entry passed to SetFormData.
        /// </summary>
        public override ConfigDataBaseForm GetEthPortFormTabPage(String caption, int index)
        {
            if (m_TabEthPortBasicCaption.Equals(caption))
            {
                if (null == m_EthBasicForm[index])
                {
                    m_EthBasicForm[index] = new ObdaTia.SingleEthernetConfigForm(this);

                    // Same enable rule as the SNMP page, so all these pages stay in step.
                    if (hasBounsEvent)
                    {
                        m_EthBasicForm[index].Enabled = enableForm;
                    }
                    else
                    {
                        m_EthBasicForm[index].Enabled = m_ServiceInfo.EnableMbusSlaveMapping;
                    }

                    /* Get Eth Index*/
                    m_EthBasicForm[index].SetFormData(this.m_SysInfo, index);
                    m_ConfigForms.Add(m_EthBasicForm[index]);
                }
                return m_EthBasicForm[index];
            }
            return null;
        }

        #endregion

        protected override void LoadLanguage()
        {
            base.LoadLanguage();
            m_HubLanguageDataNode = SelbeVex.SelnoviaLanguage.GetDataNode("DeviceBaseHUB");
            // The caption is static, so the localized text applies to all instances. The current
            // caption is passed to GetString along with the key.
            m_TabSnmpCaption = m_HubLanguageDataNode["TabSnmpCaption"].GetString(m_TabSnmpCaption);
        }

        /// <summary>
        /// The SysInfoV2 size follows EthPortAmount (1), and the monitor info size follows
        /// ComPortAmount (0). GetForm reads these objects, so they must exist before any page is
        /// requested.
        /// </summary>
        protected override void InitConfigData()
        {
            m_SysInfo = new SysInfoV2((uint)EthPortAmount);
            m_ConfigData.Add(m_SysInfo);

            m_ServiceInfo = new ServiceInfoV2();
            m_ConfigData.Add(m_ServiceInfo);

            m_SnmpInfo = new SnmpInfoV2();
            m_ConfigData.Add(m_SnmpInfo);

            m_MonitorInfos = new PortMonitorInfoV2((uint)ComPortAmount);
            m_ConfigData.Add(m_MonitorInfos);
        }

        protected override void PostInitConfigData()
        {
            // SupportDhcp always returns true, so the three DHCP/BOOTP flags are always set. This
            // happens before the base post-initialisation runs.
            if (SupportDhcp)
            {
                m_SysInfo.SupportDHCP = true;
                m_SysInfo.SupportEthModeDhcp = true;
                m_SysInfo.SupportEthModeBootp = true;
            }
            base.PostInitConfigData();
        }

        #region Connection Method

        protected override void HandleContextMenuUpdateFirmware(object sender, EventArgs e)
        {
            // The update goes ahead only when a direct query succeeds. On failure the user is told
            // and Status is set to FAILURE.
            if (!this.TryQueryWithDirectConnect())
            {
                MessageBox.Show(DeviceBase.m_Message37);
                this.Status = EnumStatus.Offline;
                return;
            }

            // The event is cleared before asking for the file. Without this, a signal left over
            // from an earlier run would let WaitOne return before a new file name is chosen.
            m_AskFileNameEvent.Reset();

            try
            {
                this.AskForRedbootUpdateFile();
            }
            catch (Exception ex)
            {
                SelnoviaLog.LogException(ex, this.ToString());
                this.OnNotifyMessage(ex.Message);
                return;
            }

            // Blocks this thread until m_AskFileNameEvent is signalled.
            m_AskFileNameEvent.WaitOne();

            // A null or empty file name ends the update without contacting the device.
            if (m_eCosUpdateFileName == null || m_eCosUpdateFileName.Length == 0)
            {
                return;
            }

            // An older file (lower major, or same major and lower minor) is warned about. For example,
            // firmware 1.5 against device 2.7 asks the user, and answering No stops the update.
            if (m_FirmwareMajorVersion < m_SysInfo.wFWVMajor || (m_FirmwareMajorVersion == m_SysInfo.wFWVMajor && m_FirmwareMinorVersion < m_SysInfo.wFWVMinor))
            {
                if (System.Windows.Forms.MessageBox.Show(DeviceBase.m_Message62, DeviceBase.m_Message63, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.No)
                {
                    return;
                }
            }

            // The request carries the device address, the chosen firmware version, and the node
            // ids and message version of the active data, so the request is tied to this specific
            // unit.
            FirmwareUpdateInfoV2 data = new FirmwareUpdateInfoV2(this.m_IPEndPoint.Address, m_FirmwareMajorVersion, m_FirmwareMinorVersion);
            data.NodeIdHigh = m_ActiveDataBase.NodeIdHigh;
            data.NodeIdLow = m_ActiveDataBase.NodeIdLow;
            data.MessageVersion = m_ActiveDataBase.MessageVersion;
            data.DeviceType = DeviceType;

            UpdateFirmwareMode = 0;
            if (!this.OnRequestUpdate(data))
            {
                SelnoviaLog.WriteLog(MsgLevel.Error, "Ask for firmware update failed!");
                return;
            }

            // The socket is removed from SocketDispatcher before it is closed and set to null.
            // After that, the redboot update handler continues with the same sender and arguments.
            SocketDispatcher.Instance.DelSocket(this.m_Socket);

            this.m_Socket.Close();
            this.m_Socket = null;

            this.HandleContextMenuRedbootUpdate(sender, e);
        }

        #endregion

        /// <summary>
        /// Stores the flag for pages created later, then enables or disables the pages already
        /// built. OnResetFormData is called on each existing page, and unbuilt (null) Ethernet
        /// slots are skipped.
        /// </summary>
        protected void HandleBounsEvent(object sender, ObdaTia.BounsEventArgs e)
        {
            enableForm = e.Bouns;
            hasBounsEvent = true;

            if (m_DeviceSnmpConfigForm != null)
            {
                m_DeviceSnmpConfigForm.Enabled = enableForm;
                m_DeviceSnmpConfigForm.OnResetFormData();
            }

            foreach (SingleEthernetConfigForm form in m_EthBasicForm)
            {
                if (form != null)
                {
                    form.Enabled = enableForm;
                    form.OnResetFormData();
                }
            }

       }

    }
}
