/*
 * Describes one unmanaged switch model to the device framework and builds its configuration UI.
 * Fixed properties report identity, port counts and feature flags, and several of those flags
 * depend on the firmware version held in the system info object. InitConfigData and then
 * PostInitConfigData create the data objects that the tab forms later display. GetDeviceForm adds
 * tab captions, and GetForm builds each tab lazily from those captions. A bonus event from the
 * system tab then enables or disables the SNMP and Ethernet forms. The firmware and certificate
 * handlers connect first, wait for a file choice, send an update request and only then start the
 * transfer.
 */
using System;
using System.Text;

using System.Windows.Forms;
using System.Drawing;

using SelbeVex;
using JALBEBEXConfigNew;
using ObdaTia;
using JALBEBEXConfigBase;

namespace EKI5525
{
    /// <summary>
    /// One instance per discovered device of this model. The icons, type node and picture form are
    /// static, so every instance shares them.
    /// </summary>
    public class DeviceEKI5525 : DeviceBase
    {
        /// <summary>
        /// Returned by DeviceGroup. Changing it changes how the framework groups this model.
        /// </summary>
        private static readonly ushort DEVICEGROUP = 0x1;
        /// <summary>
        /// Returned by DeviceType and also copied into every firmware and certificate update
        /// request.
        /// </summary>
        private static readonly ushort DEVICETYPE = 0x5525;
        private static readonly string DEVICETYPENAME = "EKI-5525";

        /// <summary>
        /// Static tab captions. LoadLanguage may replace them, and GetForm matches incoming
        /// captions against the same fields, so both always see the same text.
        /// </summary>
        protected static string m_TabSnmpCaption = "SNMP";
        protected static string m_TabPoECaption = "PoE";
        protected static string m_TabMqttCaption = "MQTT";

        protected static SelnoviaDataNode m_HubLanguageDataNode = null;

        protected ObdaTia.DeviceSysConfigV3Form m_SysInfoV3Form;
        protected ObdaTia.DeviceSnmpConfigForm m_DeviceSnmpConfigForm;
        protected ObdaTia.DevicePoeForm m_DevicePoeForm;
        protected ObdaTia.DeviceMqttForm m_DeviceMqttForm;

        protected JALBEBEXConfigNew.PortPoeInfoV2 m_PoEInfos;
        protected JALBEBEXConfigNew.ServiceInfoV2 m_ServiceInfo;
        protected JALBEBEXConfigNew.SnmpInfoV2 m_SnmpInfo;
        protected JALBEBEXConfigNew.MQTTInfoV2 m_MqttInfo;

        /// <summary>
        /// The two fields work together. Once hasBounsEvent is set, enableForm decides the enabled
        /// state of SNMP and Ethernet forms instead of the service info.
        /// </summary>
        protected bool enableForm = false;
        protected bool hasBounsEvent = false;

        /// <summary>
        /// One static node shared by all instances of this model, created with the model name as
        /// its text.
        /// </summary>
        private static TreeNode m_TypeNode = new TreeNode(DEVICETYPENAME);
        private static Bitmap m_NodeIcon;
        private static Bitmap m_PinPicture;
        private static PictureBox m_TypeForm;

        public DeviceEKI5525()
        {
        }

        #region Override Variables

        public override ushort DeviceGroup
        {
            get { return DEVICEGROUP; }
        }
        public override ushort DeviceType
        {
            get { return DEVICETYPE; }
        }
        public override string DeviceTypeName
        {
            get { return DEVICETYPENAME; }
        }
        public override ushort LanPortAmount
        {
            get { return 0; }
        }
        /// <summary>
        /// This reports 5 physical Ethernet ports while EthPortAmount reports 1, and the system
        /// info and Ethernet forms are sized by EthPortAmount.
        /// </summary>
        public override ushort EthRealAmount
        {
            get { return 5; }
        }
        public override ushort EthPortAmount
        {
            get { return 1; }
        }
        public override ushort ComPortAmount
        {
            get { return 0; }
        }
        public override ushort FiberPortAmount
        {
            get { return 0; }
        }
        public override ushort SFPPortAmount
        {
            get { return 0; }
        }
        public override ushort ComboPortAmount
        {
            get { return 0; }
        }
        public override TreeNode TypeNode
        {
            get { return m_TypeNode; }
        }
        public override Bitmap NodeIcon
        {
            // The bitmap is loaded from an embedded resource on first use and then cached in a
            // static field for all instances.
            get 
            {
                if(m_NodeIcon == null)
                    m_NodeIcon = new Bitmap(this.GetType(), "images.EKI.ico");
                return m_NodeIcon; 
            }
        }
        public override Bitmap PinPicture
        {
            get
            {
                if (m_PinPicture == null)
                    m_PinPicture = new Bitmap(this.GetType(), "images.PIN-OLD.JPG");
                return m_PinPicture;
            }
        }
        
        public override bool IsUnmanagedSwitch
        {
            get { return true; }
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
            get { return true; }
        }

        /// <summary>
        /// Requires firmware 1.3 or later. For example, 1.2 gives false and 1.3 or 2.0 gives true.
        /// If no system info exists yet, the result is false.
        /// </summary>
        public override bool SupportLLDP
        {
            get
            {
                if (m_SysInfo != null)
                {
                    if ((m_SysInfo.wFWVMajor > 1) ||
                       ((m_SysInfo.wFWVMajor == 1) && (m_SysInfo.wFWVMinor >= 3)))
                        return true;
                }
                return false;
            }
        }
        public override bool SupportEnergyEfficientEthernet
        {
            get 
            {
                if (m_SysInfo != null)
                {
                    if ((m_SysInfo.wFWVMajor > 1) ||
                       ((m_SysInfo.wFWVMajor == 1) && (m_SysInfo.wFWVMinor >= 3)))
                        return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Same pattern with a 1.7 threshold. Version 1.6 gives false and 1.7 gives true.
        /// </summary>
        public override bool SupportVIPPort
        {
            get
            {
                if (m_SysInfo != null)
                {
                    if ((m_SysInfo.wFWVMajor > 1) ||
                       ((m_SysInfo.wFWVMajor == 1) && (m_SysInfo.wFWVMinor >= 7)))
                        return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Loop detection needs firmware 1.8 or later, so it is later than VIP port or BC, which
        /// need 1.7.
        /// </summary>
        public override bool SupportLoopDetect
        {
            get
            {
                if (m_SysInfo != null)
                {
                    if ((m_SysInfo.wFWVMajor > 1) ||
                       ((m_SysInfo.wFWVMajor == 1) && (m_SysInfo.wFWVMinor >= 8)))
                        return true;
                }
                return false;
            }
        }

        public override bool SupportBC
        {
            get
            {
                if (m_SysInfo != null)
                {
                    if ((m_SysInfo.wFWVMajor > 1) ||
                       ((m_SysInfo.wFWVMajor == 1) && (m_SysInfo.wFWVMinor >= 7)))
                        return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Fixed upper bound that this model reports for the BC rate.
        /// </summary>
        public override int BCRateMaximum
        {
            get
            {
                return 1000;
            }
        }


        public override bool SupportPoE
        {
            get { return false; }
        }
        public override bool SupportMqtt
        {
            get { return false; }
        }

        #endregion

        /// <summary>
        /// Returns a fresh instance each call, so per-device state such as forms and config data is
        /// never shared through this method.
        /// </summary>
        public override DeviceBase FactoryMethod()
        {
            return new DeviceEKI5525();
        }

        /// <summary>
        /// Create node for treeview via template
        /// </summary>
        /// <returns></returns>
        public override TreeNode GetNode()
        {
            // The node is built once per instance. Later calls return the same node without
            // appending the Ethernet port nodes again.
            if(m_Node == null)
            {
                m_Node = new TreeNode(DeviceName);
                AppendEthPortNode();
            }
            return m_Node;
        }

        public override Control GetTypeForm()
        {
            // The picture box is static, so one control is created on first call and handed to
            // every instance afterwards.
            if (m_TypeForm == null)
            {
                m_TypeForm = new PictureBox();
                m_TypeForm.Image = new Bitmap(this.GetType(), "images.EKI-5525I-AE.jpg");
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                m_TypeForm.MaximumSize = new Size(440, 440);
                m_TypeForm.MinimumSize = new Size(50, 50);
            }
            return m_TypeForm;
        }

        /// <summary>
        /// Create main form
        /// </summary>
        /// <returns></returns>
        public override Control GetDeviceForm()
        {
            // While the form is locked, callers get null and must handle it.
            if (FormLocked)
                return null;

            if (m_Form == null)
            {
                // Tabs are added in this order, and the captions passed here are the ones GetForm
                // later receives. For this model SupportPoE and SupportMqtt are false, so only the
                // summary, system and SNMP tabs are added.
                m_Form = new DeviceConfigForm(this);
                m_Form.AddTabPage(m_TabSummaryCaption);
                m_Form.AddTabPage(m_TabSystemCaption);
                m_Form.AddTabPage(m_TabSnmpCaption);

                if (SupportPoE)
                    m_Form.AddTabPage(m_TabPoECaption);

                if (SupportMqtt)
                    m_Form.AddTabPage(m_TabMqttCaption);

                m_Form.SetFormData();
            }
            return m_Form;
        }

        /// <summary>
        /// Create tab form
        /// </summary>
        /// <param name="caption"></param>
        /// <returns></returns>
        public override Control GetForm(string caption)
        {
            // Each branch creates its form only once. It fills the form from the matching data
            // object and registers it in m_ConfigForms, then returns the cached form on later
            // calls. A caption that matches none of the branches gives null.
            if (m_TabSummaryCaption.Equals(caption))
            {
                if (m_SummaryForm == null)
                {
                    m_SummaryForm = new DeviceSummaryForm(this);
                    m_SummaryForm.SetFormData(m_MonitorInfos);
                    m_ConfigForms.Add(m_SummaryForm);
                }
                return m_SummaryForm;
            }
            else if (m_TabSystemCaption.Equals(caption))
            {
                if (m_SysInfoV3Form == null)
                {
                    m_SysInfoV3Form = new ObdaTia.DeviceSysConfigV3Form(this);
                    m_SysInfoV3Form.SetFormData(m_SysInfo, m_ServiceInfo, m_LLDPInfos);
                    // Subscribing here is what lets a bonus change on the system tab reach the
                    // SNMP and Ethernet forms through HandleBounsEvent.
                    m_SysInfoV3Form.BounsEvent += new EventHandler<BounsEventArgs>(HandleBounsEvent);
                    m_ConfigForms.Add(m_SysInfoV3Form);
                }
                return m_SysInfoV3Form;
            }
            else if (m_TabSnmpCaption.Equals(caption))
            {
                if (m_DeviceSnmpConfigForm == null)
                {
                    m_DeviceSnmpConfigForm = new ObdaTia.DeviceSnmpConfigForm(this);
                    // If the system tab has already raised its event, that state wins. Otherwise
                    // the enabled state comes from EnableMbusSlaveMapping in the service info,
                    // which InitConfigData must have created first.
                    if (hasBounsEvent)
                        m_DeviceSnmpConfigForm.Enabled = enableForm;
                    else
                        m_DeviceSnmpConfigForm.Enabled = m_ServiceInfo.EnableMbusSlaveMapping;
                    m_DeviceSnmpConfigForm.SetFormData(m_SnmpInfo);
                    
                    m_ConfigForms.Add(m_DeviceSnmpConfigForm);
                }
                return m_DeviceSnmpConfigForm;
            }
            else if (m_TabPoECaption.Equals(caption))
            {
                if (m_DevicePoeForm == null)
                {
                    m_DevicePoeForm = new ObdaTia.DevicePoeForm(this);
                    // The form is returned even when no PoE data exists. In that case it is
                    // neither filled nor registered in m_ConfigForms.
                    if (m_PoEInfos != null)
                    {
                        m_DevicePoeForm.SetFormData(m_PoEInfos);
                        m_ConfigForms.Add(m_DevicePoeForm);
                    }
                }
                return m_DevicePoeForm;
            }
            else if (m_TabMqttCaption.Equals(caption))
            {
                if (m_DeviceMqttForm == null)
                {
                    m_DeviceMqttForm = new ObdaTia.DeviceMqttForm(this);
                    if (m_MqttInfo != null)
                    {
                        m_DeviceMqttForm.SetFormData(m_MqttInfo);
                        m_ConfigForms.Add(m_DeviceMqttForm);
                    }
                }
                return m_DeviceMqttForm;
            }
            return null;
        }

        /// <summary>
        /// Create serial port form
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public override ConfigDataBaseForm GetComPortForm(int index)
        {
            return null;
        }

        /// <summary>
        /// Create Ethernet port form
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public override ConfigDataBaseForm GetEthPortFormTabPage(string caption, int index)
        {
            // Only the basic Ethernet tab is handled. The index must be a valid position in
            // m_EthBasicForm, and each slot is created once.
            if (m_TabEthPortBasicCaption.Equals(caption))
            {
                if (m_EthBasicForm[index] == null)
                {
                    m_EthBasicForm[index] = new SingleEthernetConfigForm(this);
                  
                    // Uses the same enable rule as the SNMP tab, so all these forms agree on their
                    // state whichever one is built first.
                    if(hasBounsEvent)
                        m_EthBasicForm[index].Enabled = enableForm;
                    else
                        m_EthBasicForm[index].Enabled = m_ServiceInfo.EnableMbusSlaveMapping;
                    
                    m_EthBasicForm[index].SetFormData(m_SysInfo, index);
                    m_ConfigForms.Add(m_EthBasicForm[index]);
                }
                return m_EthBasicForm[index];
            }
            return null;
        }

        /// <summary>
        /// Load language string
        /// </summary>
        protected override void LoadLanguage()
        {
            // The base captions load first. The SNMP and PoE captions then come from the
            // DeviceBaseHUB language node, with the current text passed to GetString.
            base.LoadLanguage();
            m_HubLanguageDataNode = SelnoviaLanguage.GetDataNode("DeviceBaseHUB");
            m_TabSnmpCaption = m_HubLanguageDataNode["TabSnmpCaption"].GetString(m_TabSnmpCaption);
            m_TabPoECaption = m_HubLanguageDataNode["TabPoECaption"].GetString(m_TabPoECaption);
        }

        /// <summary>
        /// Initial related data respectively for different requirement.
        /// </summary>
        protected override void InitConfigData()
        {
            // The system info is sized by EthPortAmount (1), not by EthRealAmount (5).
            m_SysInfo = new SysInfoV2((UInt32)EthPortAmount);
            m_ConfigData.Add(m_SysInfo);

            m_ServiceInfo = new ServiceInfoV2();
            m_ConfigData.Add(m_ServiceInfo);

            m_SnmpInfo = new SnmpInfoV2();
            m_ConfigData.Add(m_SnmpInfo);
            // The monitor info is sized by ComPortAmount, which is 0 for this model. The summary
            // tab is filled from this object.
            m_MonitorInfos = new PortMonitorInfoV2((UInt32)ComPortAmount);
            m_ConfigData.Add(m_MonitorInfos);
        }

        protected override void PostInitConfigData()
        {
            // This runs after InitConfigData, so m_SysInfo already exists here.
            m_SysInfo.SupportDHCP = true;
            m_SysInfo.SupportEthModeDhcp = true;

            // SupportLLDP reads the firmware version in m_SysInfo at this moment. The LLDP data
            // object is created and registered only if that version is 1.3 or later; otherwise
            // m_LLDPInfos is not set here.
            if (SupportLLDP)
            {
                m_LLDPInfos = new LLDPInfoV2();
                m_ConfigData.Add(m_LLDPInfos);
            }
            // The MQTT page (models whose firmware supports it) reads and sends this block.
            if (SupportMqtt)
            {
                m_MqttInfo = new MQTTInfoV2();
                m_ConfigData.Add(m_MqttInfo);
            }

            // The base step runs last, after this model's data objects and flags are in place.
            base.PostInitConfigData();
        }

        /// <summary>
        /// Handle contextmenu "Update Firmware"
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void HandleContextMenuUpdateFirmware(object sender, EventArgs e)
        {
            //Must be query for active database
            if (!TryQueryWithDirectConnect())
            {
                // If the direct query fails, the device is marked offline and no file is asked
                // for.
                MessageBox.Show(m_Message37);
                Status = EnumStatus.Offline;
                return;
            }

            // The event is reset before asking, so WaitOne blocks until it is signalled for this
            // request rather than on an earlier signal. If the ask throws, the method returns
            // before waiting.
            m_AskFileNameEvent.Reset();
            try { AskForRedbootUpdateFile(); }
            catch (Exception ex)
            {
                SelnoviaLog.LogException(ex, this.ToString());
                OnNotifyMessage(ex.Message);
                return;
            }
            m_AskFileNameEvent.WaitOne();

            // A null or empty file name means no file was chosen, so nothing is sent.
            if (m_eCosUpdateFileName == null || m_eCosUpdateFileName.Length == 0)
                return;

            // A warning is shown for an older file. For example, with device firmware 1.8 and a 1.7
            // file, the user must confirm with Yes or nothing is sent.
            if ((m_FirmwareMajorVersion < m_SysInfo.wFWVMajor) ||
                (m_FirmwareMajorVersion == m_SysInfo.wFWVMajor && m_FirmwareMinorVersion < m_SysInfo.wFWVMinor))
            {
                if (MessageBox.Show(m_Message62, m_Message63,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                    return;
            }

            // The request carries the device address, the file's version and the node id and
            // message version of the active database.
            FirmwareUpdateInfoV2 tFirmwareUpdate = new FirmwareUpdateInfoV2(m_IPEndPoint.Address, m_FirmwareMajorVersion, m_FirmwareMinorVersion);
            tFirmwareUpdate.NodeIdHigh = m_ActiveDataBase.NodeIdHigh;
            tFirmwareUpdate.NodeIdLow = m_ActiveDataBase.NodeIdLow;
            tFirmwareUpdate.MessageVersion = m_ActiveDataBase.MessageVersion;
            tFirmwareUpdate.DeviceType = DeviceType;
            // UpdateFirmwareMode is set to 0 before the request is sent.
            UpdateFirmwareMode = 0;
            if (!OnRequestUpdate(tFirmwareUpdate))
            {
                SelnoviaLog.WriteLog(MsgLevel.Error, "Ask for firmware update failed!");
                return;
            }
            // The socket is removed from the dispatcher before it is closed and cleared. Only
            // after that does the update continue in HandleContextMenuRedbootUpdate.
            SocketDispatcher.Instance.DelSocket(m_Socket);
            m_Socket.Close();
            m_Socket = null;
            HandleContextMenuRedbootUpdate(sender, e);
        }

        public override void HandleContextMenuCaUpdate(object sender, EventArgs e)
        {
            // The sender is expected to be the MQTT form, whose ServerNo picks the certificate
            // slot in the request.
            DeviceMqttForm tSender = sender as DeviceMqttForm;

            if (!TryQueryWithDirectConnect())
            {
                MessageBox.Show(ObdaTia.DeviceBase.m_Message64);
                return;
            }

            // Uses the same reset, ask and wait handshake as the firmware update, but here an
            // exception from the ask is not caught.
            m_AskFileNameEvent.Reset();
            AskForCaUpdateFile();
            m_AskFileNameEvent.WaitOne();

            if (m_eCaUpdateFileName == null || m_eCaUpdateFileName.Length == 0)
                return;

            // Only the file name part, without its folder, is sent and checked.
            string tCaUpdateFileName = System.IO.Path.GetFileName(m_eCaUpdateFileName);

            // Names longer than 20 characters are rejected. For example, "my_long_certificate.pem"
            // has 23 characters and is refused with a message.
            if (tCaUpdateFileName.Length > 20)
            {
                MessageBox.Show(ObdaTia.DeviceBase.m_Message65);
                return;
            }
            CaUpdateInfoV2 tCaUpdateInfo = new CaUpdateInfoV2((byte)(tSender.ServerNo + 1), 0, System.IO.Path.GetFileName(tCaUpdateFileName));
            tCaUpdateInfo.NodeIdHigh = m_ActiveDataBase.NodeIdHigh;
            tCaUpdateInfo.NodeIdLow = m_ActiveDataBase.NodeIdLow;
            tCaUpdateInfo.MessageVersion = m_ActiveDataBase.MessageVersion;
            tCaUpdateInfo.DeviceType = DeviceType;
            if (!OnRequestUpdate(tCaUpdateInfo))
            {
                SelnoviaLog.WriteLog(SelbeVex.MsgLevel.Error, "Ask for CA update failed!");
                return;
            }
            // The file transfer starts only after the device accepts the request.
            HandleContextCaUpdate(sender, e);
        }

        /// <summary>
        /// Records the bonus state so forms created later follow it. It also applies the state to
        /// forms that already exist and reloads their data.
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
            // Slots for forms not yet created are null and are skipped. Those forms take the
            // stored state when GetEthPortFormTabPage builds them.
            foreach (ObdaTia.SingleEthernetConfigForm item in m_EthBasicForm)
            {
                if (item != null)
                {
                    item.Enabled = enableForm;
                    item.OnResetFormData();
                }
            }
        }
    }
}
