/*
 * Describes one device model to the configuration tool by overriding the base device class. It
 * reports fixed identifiers and port counts, and it turns features on or off from the firmware
 * version held in m_SysInfo. PostInitConfigData creates a config-data object for each supported
 * feature and adds it to m_ConfigData. GetDeviceForm and GetForm build tab forms lazily, bind each
 * form to one of those objects and register it in m_ConfigForms. HandleApplyAllPorts writes every
 * form back into its data, copies one port's settings to all ports and sends each object to the
 * device. Every version-gated flag is false until m_SysInfo has been filled by a device query.
 */
using System;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;
using SelbeVex;
using JALBEBEXConfigNew;
using JALBEBEXConfigBase;
using ObdaTia;
using ADAM4571;

namespace EKI1511
{
	public class DeviceEKI1511 : ADAM4571.DeviceADAM4571
	{
		#region field

		private static readonly ushort DEVICEGROUP = 0;
		/// <summary>
		/// DeviceType returns this value, and HandleContextMenuUpdateFirmware copies it into the
		/// firmware update request.
		/// </summary>
		private const ushort DEVICETYPE = 5393;
		private const string DEVICETYPENAME = "EKI-1511X-AE";
				
		/// <summary>
		/// Static, so every instance returns this same tree node from TypeNode.
		/// </summary>
		private static TreeNode m_TypeNode = new TreeNode("EKI-1511X-AE");
		/// <summary>
		/// Static caches that the NodeIcon and PinPicture getters fill on first use, so each image
		/// is loaded once for all instances.
		/// </summary>
		private static Bitmap m_NodeIcon = null;
		private static Bitmap m_PinPicture =  null;
		/// <summary>
		/// One PictureBox shared by all instances, built on the first GetTypeForm call.
		/// </summary>
		private static PictureBox m_TypeForm = null;

		/// <summary>
		/// Defaults that LoadLanguage may replace with localized text. GetForm matches its caption
		/// argument against these same fields, so tabs added under these captions resolve to the
		/// forms below.
		/// </summary>
		protected static string m_TabTimeCaption = "Time";
		protected static string m_TabSnmpCaption = "SNMP";
		protected static string m_TabSystemEventCaption = "System Event";
        protected static string m_TabPortEventCaption = "PortEvent";
        protected static string m_TabMailAlertCaption = "Mail Alert";
		protected static string m_TabTrapCaption = "SNMP Trap";
        	

		//language
		protected static SelnoviaDataNode m_LanguageDataNode2 = null;

		/// <summary>
		/// PostInitConfigData creates these objects only when the matching feature is supported
		/// and, except for m_DnsInfos, only outside lite mode; otherwise they stay null. The forms
		/// edit them in place.
		/// </summary>
		protected DnsInfoV2 m_DnsInfos;
		protected TimeInfoV2 m_TimeInfo;
		protected ServiceInfoV2 m_ServiceInfo;
		protected SnmpInfoV2 m_SnmpInfo;
        protected PortSnmpMonitorInfoV2 m_PortSnmpMonitorInfos;

        /// <summary>
        /// Each form is created at most once per instance by GetForm and then also kept in
        /// m_ConfigForms for validation and apply.
        /// </summary>
        protected DeviceTimeConfigForm m_DeviceTimeConfigForm = null;
		protected DeviceSnmpConfigForm m_DeviceSnmpConfigForm = null;
		protected DeviceSystemEventConfigForm m_DeviceSystemEventConfigForm = null;
        protected DevicePortEventConfigForm m_DevicePortEventConfigForm = null;
        protected DeviceEventMailAlertConfigForm m_DeviceMailAlertConfigForm = null;
		protected DeviceEventTrapConfigForm m_DeviceTrapConfigForm = null;

		#endregion
		#region property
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

		/// <summary>
		/// One Ethernet and one serial port. EthPortAmount bounds the flag loop in QueryDeviceInfo
		/// and sizes DnsInfoV2; ComPortAmount sizes the per-port info objects.
		/// </summary>
		public override ushort EthRealAmount
		{
			get{ return 1; }
		}
		public override ushort EthPortAmount
		{
			get{ return 1; }
		}
		public override ushort ComPortAmount
		{
			get{ return 1; }
		}
		public override ushort FiberPortAmount
		{
			get{ return 0; }
		}
		public override ushort SFPPortAmount
		{
			get{ return 0; }
		}
		public override ushort ComboPortAmount
		{
			get{ return 0; }
		}
		public override TreeNode TypeNode
		{
			get{ return m_TypeNode; }
		}
		public override Bitmap NodeIcon
		{
			get
			{
				if(m_NodeIcon == null)
				{
					// Bitmap(Type, string) loads an embedded resource scoped to this type's
					// namespace, so the image must be embedded under that name.
					m_NodeIcon = new Bitmap(this.GetType(), "images." + "EKI-1511" + ".ico");
				}
				return m_NodeIcon;
			}
		}
		public override Bitmap PinPicture
		{
			get
			{
				if(m_PinPicture == null)
				{
					m_PinPicture = new Bitmap(this.GetType(), "images." + "PIN-OLD" + ".JPG");
				}
				return m_PinPicture;
			}
		}
		public override bool SupportRestoreDefault
		{
			get {return true;}
		}
		public override bool SupportWebConfig
		{
			get
			{
				// True only when system info has been read and the firmware is at least 1.65. The
				// minor number counts only when the major is 1: 1.64 gives false, 1.65 gives true
				// and 2.0 gives true.
				return ((m_SysInfo != null) && (m_SysInfo.wFWVMajor > 1 ||(m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 65)));
			}
		}
		public override bool SupportDhcp
		{
			get
			{
				return ((m_SysInfo != null) && (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 65)));
			}
		}
		public override bool SupportDhcpTimeout
		{
			get
			{
				return ((m_SysInfo != null) && (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 65)));
			}
		}
		public override bool SupportDns
		{
			get
			{
				return ((m_SysInfo != null) && (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 65)));
			}
		}
		public override bool SupportWebService
		{
			get
			{
				return ((m_SysInfo != null) && (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 65)));
			}
		}
		public override bool SupportTelnet
		{
			get
			{
				return ((m_SysInfo != null) && (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 65)));
			}
		}
		public override bool SupportSystemEvent
		{
			get
			{
				return ((m_SysInfo != null) && (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 65)));
			}
		}
		/// <summary>
		/// Reported as off, so GetDeviceForm never adds the port event tab.
		/// </summary>
		public override bool SupportPortEvent
		{
			get { return false; }
		}
		public override bool SupportMailAlart
		{
			get
			{
				return ((m_SysInfo != null) && (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 65)));
			}
		}
		public override bool SupportSNMPTrap
		{
			get
			{
				return ((m_SysInfo != null) && (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 65)));
			}
		}
		public override bool SupportSnmpAgent
		{
			get {return false;}
		}
		public override bool SupportEth1Down
		{
			get { return false; }
		}
		public override bool SupportEth2Down
		{
			get { return false; }
		}
		public override bool SupportRS232
		{
			get { return false; }
		}
		public override bool SupportFlowControl
		{
			get { return false; }
		}
		public override bool SupportLocate
		{
			get { return false; }
		}
		public override bool SupportPinDefine
		{
			get { return false; }
		}
		public override bool SupportNewMonitor
		{
			get
			{
				return ((m_SysInfo != null) && (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 65)));
			}
		}
		public override bool SupportPortDataBufferSize
		{
			get
			{
				// Same gate as above, but the threshold is 1.59.
				return ((m_SysInfo != null) && (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 59)));
			}
		}
		public override bool SupportPortDisableDefault
		{
			get { return false; }
		}
		public override bool SupportExportDeviceConfig
		{
			get { return true; }
		}
		public override bool SupportUsdgTcpAutoConnect
		{
			get
			{
				// Same gate, with a threshold of 1.57.
				return ((m_SysInfo != null) && (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 57)));
			}
		}
		public override bool SupportUsdgUDPAutoSelectEth
		{
			get { return false; }
		}
		public override bool SupportPeerChooseSocketPort
		{
			get
			{
				// Unlike the plain gates, a major version of 0xFF fails here whatever the minor:
				// 2.0 gives true, 1.62 gives true and 255.x gives false.
				return ((m_SysInfo != null) && ((m_SysInfo.wFWVMajor > 1 && m_SysInfo.wFWVMajor != 0xFF) || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 62)));
			}
		}
		public override bool SupportPortManualFIFOWriteSize
		{
			get
			{
				return ((m_SysInfo != null) && (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 60)));
			}
		}
		public override bool SupportPortRTSDTRStatset
		{
			get { return false; }
		}
		public override bool SupportPackageProcess
		{
			get
			{
				// Same 0xFF exclusion, with a threshold of 1.67.
				return (m_SysInfo != null) && ((m_SysInfo.wFWVMajor > 1 && m_SysInfo.wFWVMajor != 0xFF) || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 67));
			}
		}
		public override bool SupportVCOMPackageProcess
		{
			get
			{
				return (m_SysInfo != null) && ((m_SysInfo.wFWVMajor > 1 && m_SysInfo.wFWVMajor != 0xFF) || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 69));
			}
		}
		public override bool SupportVcomMultiPackage
		{
			get
			{
				// Same 0xFF exclusion, with a threshold of 1.82.
				return (m_SysInfo != null) && ((m_SysInfo.wFWVMajor > 1 && m_SysInfo.wFWVMajor != 0xFF) || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 82));
			}
		}
		public override bool SupportAnyBaudRate
		{
			get
			{
				// Plain gate without the 0xFF exclusion, with a threshold of 1.80.
				return ((m_SysInfo != null) && (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 80)));
			}
		}

		#endregion

		#region method

		public DeviceEKI1511():base()
		{
		}

		#region functions
		/// <summary>
		/// Lets callers make a new object of this device type from an existing instance.
		/// </summary>
		public override DeviceBase FactoryMethod()
		{
			return new DeviceEKI1511();
		}

		/// <summary>
		/// Builds the shared picture once, scaled to fit and kept between 50 and 440 pixels on each
		/// side.
		/// </summary>
		public override Control GetTypeForm()
		{
            if(m_TypeForm == null)
			{
				m_TypeForm = new PictureBox();
				m_TypeForm.Image = new Bitmap(this.GetType(), "images." + "EKI-1511" + ".jpg");
				m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
				m_TypeForm.MaximumSize = new Size(440, 440);
				m_TypeForm.MinimumSize = new Size(50, 50);
			}
			return m_TypeForm;
		}

		#region form functions
		/// <summary>
		/// Returns null while the form is locked. On first build the summary tab is always added,
		/// but in lite mode it is the only tab. Otherwise the system, accessible, supported event
		/// and monitor tabs follow in that order, and SetFormData runs after all tabs exist.
		/// </summary>
		public override Control GetDeviceForm()
		{
			if(FormLocked)
				return null;
			if(m_Form == null)
			{
				m_Form = new DeviceConfigForm(this);
				m_Form.AddTabPage(DeviceBase.m_TabSummaryCaption);
				if(!SelnoviaWork.GetInstance().LiteMode)
				{
					m_Form.AddTabPage(DeviceBase.m_TabSystemCaption);
					m_Form.AddTabPage(DeviceBase.m_TabAccessibleCaption);	
					if(SupportSystemEvent)
						m_Form.AddTabPage(m_TabSystemEventCaption);
					if(SupportPortEvent)
						m_Form.AddTabPage(m_TabPortEventCaption);
					if(SupportMailAlart)
						m_Form.AddTabPage(m_TabMailAlertCaption);
					if(SupportSNMPTrap)
						m_Form.AddTabPage(m_TabTrapCaption);                
					m_Form.AddTabPage(DeviceBase.m_TabMonitorCaption);	
				}
				m_Form.SetFormData();
			}
			return m_Form;
		}
		/// <summary>
		/// Resolves a tab caption to its form. The system and monitor captions are handled here
		/// only when their features are supported; otherwise they fall through to the base. The
		/// time, SNMP and event captions are matched next, and anything unmatched goes to
		/// base.GetForm.
		/// </summary>
		public override Control GetForm(string caption)
		{
			if(SupportWebService || SupportTelnet || SupportSnmpAgent)
			{
				if(caption == DeviceBase.m_TabSystemCaption)
				{
					if(m_SysInfoForm == null)
					{
                        m_SysInfoForm = new DeviceSysConfigForm(this);
						// m_ServiceInfo is created in PostInitConfigData under this same feature
						// test, unless lite mode is on.
						m_SysInfoForm.SetFormData(m_SysInfo, m_ServiceInfo);	
						m_ConfigForms.Add(m_SysInfoForm);		
					}
					return m_SysInfoForm;
				}
			}
			if(SupportNewMonitor && caption == DeviceBase.m_TabMonitorCaption)
			{
				if(m_MonitorForm == null)
				{
					m_MonitorForm = new DeviceMonitorForm(this);
					// Binds the general monitor data together with the per-port SNMP monitor data
					// created when SupportNewMonitor is true.
					m_MonitorForm.SetFormData(m_MonitorInfos, m_PortSnmpMonitorInfos);	
					m_ConfigForms.Add(m_MonitorForm);		
				}
				return m_MonitorForm;                
			}
            if (caption == m_TabTimeCaption)
            {
                if (m_DeviceTimeConfigForm == null)
                {
                    m_DeviceTimeConfigForm = new DeviceTimeConfigForm(this);
                    m_DeviceTimeConfigForm.SetForm(m_TimeInfo);
                    m_ConfigForms.Add(m_DeviceTimeConfigForm);
                }
                return m_DeviceTimeConfigForm;
            }
            if (caption == m_TabSnmpCaption)
            {
                if (m_DeviceSnmpConfigForm == null)
                {
                    m_DeviceSnmpConfigForm = new DeviceSnmpConfigForm(this);
                    m_DeviceSnmpConfigForm.SetFormData(m_SnmpInfo);
                    m_ConfigForms.Add(m_DeviceSnmpConfigForm);
                }
                return m_DeviceSnmpConfigForm;
            }
            if (caption == m_TabSystemEventCaption)
            {
                if (m_DeviceSystemEventConfigForm == null)
                {
                    m_DeviceSystemEventConfigForm = new DeviceSystemEventConfigForm(this);
                    // The system event, port event, mail alert and trap forms are all bound to the
                    // same m_SnmpInfo object.
                    m_DeviceSystemEventConfigForm.SetFormData(m_SnmpInfo);
                    m_ConfigForms.Add(m_DeviceSystemEventConfigForm);
                }
                return m_DeviceSystemEventConfigForm;
            }
            if (caption == m_TabPortEventCaption)
            {
                if (m_DevicePortEventConfigForm == null)
                {
                    m_DevicePortEventConfigForm = new DevicePortEventConfigForm(this);
                    m_DevicePortEventConfigForm.SetFormData(m_SnmpInfo);
                    m_ConfigForms.Add(m_DevicePortEventConfigForm);
                }
                return m_DevicePortEventConfigForm;
            }
            if (caption == m_TabMailAlertCaption)
            {
                if (m_DeviceMailAlertConfigForm == null)
                {
                    m_DeviceMailAlertConfigForm = new DeviceEventMailAlertConfigForm(this);
                    m_DeviceMailAlertConfigForm.SetFormData(m_SnmpInfo);
                    m_ConfigForms.Add(m_DeviceMailAlertConfigForm);
                }
                return m_DeviceMailAlertConfigForm;
            }
            if (caption == m_TabTrapCaption)
            {
                if (m_DeviceTrapConfigForm == null)
                {
                    m_DeviceTrapConfigForm = new DeviceEventTrapConfigForm(this);
                    m_DeviceTrapConfigForm.SetFormData(m_SnmpInfo);
                    m_ConfigForms.Add(m_DeviceTrapConfigForm);
                }
                return m_DeviceTrapConfigForm;
            }
            return base.GetForm(caption);
		}
		/// <summary>
		/// Handles only the basic Ethernet caption, where index selects the port's slot in
		/// m_EthBasicForm. Any other caption returns null.
		/// </summary>
		public override ConfigDataBaseForm GetEthPortFormTabPage(string caption, int index)
		{
			if(caption == DeviceBase.m_TabEthPortBasicCaption)
			{
				if(m_EthBasicForm[index] == null)
				{
					m_EthBasicForm[index] = new SingleEthernetConfigForm(this);
					// m_DnsInfos exists here because PostInitConfigData creates it under the same
					// SupportDns check.
					if(SupportDns)
						m_EthBasicForm[index].SetFormData(m_SysInfo, m_DnsInfos, index);
					else
						m_EthBasicForm[index].SetFormData(m_SysInfo, index);
					m_ConfigForms.Add(m_EthBasicForm[index]);
				}
				return m_EthBasicForm[index];
			}
			return null;
		}
		#endregion

		#region pack

		/// <summary>
		/// Always returns the base query's result. When the firmware is below 1.65 it first zeroes
		/// the extra flag on each Ethernet port; for example, on 1.64 port 0's flag becomes 0. A
		/// null m_SysInfo skips that step.
		/// </summary>
		public override bool QueryDeviceInfo()
		{
			bool ret = base.QueryDeviceInfo();
			if(m_SysInfo == null)
				return ret;
			if(m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 65))
				return ret;
			else
			{
				for(int i = 0; i < EthPortAmount; i++)
				{
					m_SysInfo.SetEthExtraFlag(i, 0);
				}
				return ret;
			}
		}

		#endregion

		#endregion

		#region internal
		/// <summary>
		/// Calls the base first, then replaces each caption with localized text, passing the
		/// current caption as the default. The time caption is read from the "TabNtpCaption" key.
		/// </summary>
		protected override void LoadLanguage()
		{
			base.LoadLanguage();

			m_LanguageDataNode2 = SelnoviaLanguage.GetDataNode("DeviceBase2");
			m_TabSnmpCaption = m_LanguageDataNode2["TabSnmpCaption"].GetString(m_TabSnmpCaption);
			m_TabTimeCaption = m_LanguageDataNode2["TabNtpCaption"].GetString(m_TabTimeCaption);
			m_TabSystemEventCaption = m_LanguageDataNode2["TabSystemEventCaption"].GetString(m_TabSystemEventCaption);
			m_TabPortEventCaption = m_LanguageDataNode2["TabPortEventCaption"].GetString(m_TabPortEventCaption);
			m_TabMailAlertCaption = m_LanguageDataNode2["TabMailAlertCaption"].GetString(m_TabMailAlertCaption);
			m_TabTrapCaption = m_LanguageDataNode2["TabTrapCaption"].GetString(m_TabTrapCaption);
		}

		/// <summary>
		/// Decides which config-data objects exist before the base finishes initialization. The
		/// order of adds is the order in which HandleApplyAllPorts sends them.
		/// </summary>
		protected override void PostInitConfigData()
		{
			if(SupportDhcp)
			{
				// m_SysInfo is non-null here because SupportDhcp returns true only when it is set.
				m_SysInfo.SupportDHCP = true;
				m_SysInfo.SupportEthModeDhcp = true;
				m_SysInfo.SupportEthModeBootp = true;
				m_SysInfo.SupportEthModeDhcpBootp = true;
			}

			if(SupportDns)
			{
				// Sized by the Ethernet port count and created even in lite mode, so the Ethernet
				// form can always bind it.
				m_DnsInfos = new DnsInfoV2((uint)EthPortAmount);
				m_DnsInfos.SupportDhcpTimeout = SupportDhcpTimeout;
				m_ConfigData.Add(m_DnsInfos);
			}

			if(!SelnoviaWork.GetInstance().LiteMode)
			{
				if(SupportWebService || SupportTelnet || SupportSnmpAgent)
				{
					m_ServiceInfo = new ServiceInfoV2();
					m_ConfigData.Add(m_ServiceInfo);
				}
                if (SupportNTP)
                {
                    m_TimeInfo = new TimeInfoV2();
                    m_ConfigData.Add(m_TimeInfo);
                }
                // One SnmpInfoV2 object serves SNMP and all four event kinds.
                if (SupportSNMP || SupportSystemEvent || SupportPortEvent || SupportMailAlart || SupportSNMPTrap)
                {
                    m_SnmpInfo = new SnmpInfoV2();
                    m_ConfigData.Add(m_SnmpInfo);
                }
				if(SupportNewMonitor)
				{
					m_PortSnmpMonitorInfos = new PortSnmpMonitorInfoV2((uint)ComPortAmount);
					m_ConfigData.Add(m_PortSnmpMonitorInfos);
				}

				if(SupportRfc2217)
				{
					m_PortRfc2217Infos = new PortRfc2217InfoV2((uint)ComPortAmount);
					m_ConfigData.Add(m_PortRfc2217Infos);
					if(SupportRfc2217MultiConnection)
					{
						m_PortRfc2217Infos.SupportMultiConnection = true;
					}
				}
                if (SupportUSDG)
                {
                    if (SupportPeerChooseSocketPort)
                    {
                        // Adds each single-port data mode object to m_ConfigData on its own, so
                        // each is sent as its own update.
                        m_DataModeInfos = new PortDataModeInfoV2((uint)ComPortAmount, true);
                        foreach (SinglePortDataModeInfoV2 sdm in m_DataModeInfos.DataModeInfos)
                        {
                            m_ConfigData.Add(sdm);
                        }
                    }
                    else
                    {
                        // this fw don't use the peer info...
                        m_DataModeInfos = new PortDataModeInfoV2((uint)ComPortAmount, false);
                        // Adds the whole collection as one config-data object.
                        m_ConfigData.Add(m_DataModeInfos);
                    }
                }
			}
			base.PostInitConfigData();
		}

		/// <summary>
		/// Requires a direct TCP connection, then asks for an update file and waits for the choice.
		/// It stops on an empty name, warns on a downgrade and sends the update request. Only after
		/// a successful request does it reset the device, set the Updating status and start the
		/// boot-loader update.
		/// </summary>
		protected override void HandleContextMenuUpdateFirmware(object sender, EventArgs e)
		{
			if(!TryQueryWithDirectConnect())
			{
				// Returns the status to Normal so the device is not left in a busy state.
				MessageBox.Show("Unable connect with TCP connection, can't process firmware update");
                Status = EnumStatus.Normal;
                return;
			}

            // Clears any earlier signal so that WaitOne below blocks until this request's file
            // choice is made.
            m_AskFileNameEvent.Reset();
            try
            {
                AskForRedbootUpdateFile();
            }
            catch (Exception ex)
            {
                SelnoviaLog.LogException(ex, ToString());
                OnNotifyMessage(ex.Message); 
                return;
            }
            m_AskFileNameEvent.WaitOne();
            // A null or empty file name is treated as a cancel.
            if (m_eCosUpdateFileName == null || m_eCosUpdateFileName.Length == 0)
            {
                return;
            }
            // Prompts only when the file's version is older than the device's. For example, a 1.60
            // file on a 1.65 device prompts; an equal version does not. Answering No aborts.
            if (m_FirmwareMajorVersion < m_SysInfo.wFWVMajor || (m_FirmwareMajorVersion == m_SysInfo.wFWVMajor && m_FirmwareMinorVersion < m_SysInfo.wFWVMinor))
            {
                if (MessageBox.Show(m_Message62, m_Message63, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
                    return;
            }

            FirmwareUpdateInfoV2 fw = new FirmwareUpdateInfoV2(m_IPEndPoint.Address, m_FirmwareMajorVersion, m_FirmwareMinorVersion);
            fw.NodeIdHigh = m_ActiveDataBase.NodeIdHigh;
            fw.NodeIdLow = m_ActiveDataBase.NodeIdLow;
            fw.MessageVersion = m_ActiveDataBase.MessageVersion;
            fw.DeviceType = DeviceType;
            // On failure only a log entry is written; the device is not reset.
            if (!OnRequestUpdate(fw))
            {
                SelnoviaLog.WriteLog(MsgLevel.Error, "Ask for firmware update failed!");
                return;
            }
            HandleContextMenuResetDevice(this, EventArgs.Empty);
			SelnoviaLog.WriteLog(MsgLevel.Debug, "Redboot Update Thread");
			Status = EnumStatus.Updating;
            HandleContextMenuRedbootUpdate(sender, e);
        }

		/// <summary>
		/// Unlocks the device and throws if it is still locked. Each invalid form is counted and
		/// focused; if any are invalid, it returns without sending and without calling
		/// OnUpdateComplete. Otherwise forms write into their data, port e.NumericValue's settings
		/// are copied to every port and each config-data object is sent. Any exception logs,
		/// reports failure and reloads data from the device.
		/// </summary>
		protected override void HandleApplyAllPorts(object sender, NumericEventArgs e)
		{
			try
			{
				int nInvalidNum = 0;
				HandleContextMenuUnlockDevice(null, null);
				if(IsDeviceLocked())
				{
					throw new Exception(m_Message4);
				}
				foreach(ConfigDataBaseForm form in m_ConfigForms)
				{
					if(!form.CheckUserInputValidate())
					{
						nInvalidNum++;
						form.FocusOnInvalidControl();
					}
				}
				if(nInvalidNum > 0)
				{
					return;
				}
				foreach(ConfigDataBaseForm form in m_ConfigForms)
				{
					form.UpdateConfigData();
				}
				// e.NumericValue is the index of the source port whose settings are copied to all
				// ports.
				m_PortInfos.SetAllPorts(m_PortInfos.BaseInfo[e.NumericValue]);
				m_VComInfos.SetAllPorts(m_VComInfos.VComInfos[e.NumericValue]);
				m_DataModeInfos.SetAllPorts(m_DataModeInfos.DataModeInfos[e.NumericValue]);
				m_ControlModeInfos.SetAllPorts(m_ControlModeInfos.ControlModeInfos[e.NumericValue]);
				if(SupportRfc2217)
				{
					m_PortRfc2217Infos.SetAllPorts(m_PortRfc2217Infos.PortInfos[e.NumericValue]);
				}
				// The first object the device rejects throws, and the objects after it are not
				// sent.
				foreach(JALBEBEXConfigBase.ConfigDataBase db in m_ConfigData)
				{
					if(!OnRequestUpdate(db))
					{
						throw new Exception(m_Message5);
					}
				}
			}
			catch(Exception ex)
			{
				SelnoviaLog.LogException(ex, ToString());
				OnUpdateComplete(false);
				HandleContextMenuRefreshData(this, EventArgs.Empty);
				return;
			}
			// Success path: refresh the tree node and report success, then raise a data change
			// only when a tree node is attached.
			UpdateDeviceTreeNode();
			OnUpdateComplete(true);
			if(m_Node != null)
			{
				HandleDeviceFormDataChanged(this, EventArgs.Empty);
			}
		}

		#endregion

		#endregion
	}
}
