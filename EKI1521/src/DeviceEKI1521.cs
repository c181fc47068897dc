/*
 * Describes one device model to the management utility: fixed port counts, icons, and feature
 * flags that are all derived from the firmware version held in m_SysInfo. PostInitConfigData uses
 * those flags to create the optional configuration data objects and add them to m_ConfigData.
 * GetDeviceForm adds one tab per supported feature, and GetForm lazily builds the matching form
 * from the same data objects and registers it in m_ConfigForms. HandleApplyAllPorts validates and
 * saves every registered form, copies one port's settings to all ports and sends every data object
 * to the device. Firmware updates pick either the base path or a redboot-based path by version.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;
using System.Net.Sockets;

using JALBEBEXConfigNew;
using JALBEBEXConfigBase;
using ObdaTia;
using SelbeVex;

namespace EKI1521
{
    /// <summary>
    /// Most flags read the firmware version as major.minor and turn on when major is above 1, or
    /// major is 1 and minor reaches a threshold. For threshold 40, version 1.39 gives false, while
    /// 1.40 and 2.0 give true. Every flag returns false while m_SysInfo is null, so before the
    /// device reports its version, everything optional is off.
    /// </summary>
    public class DeviceEKI1521 : DeviceBase
    {
        /// <summary>
        /// Language node for this class's own captions, filled by LoadLanguage; it is static, so
        /// all instances of this device class share it.
        /// </summary>
        protected static SelnoviaDataNode m_LanguageDataNode2 = null;

        /// <summary>
        /// Tab captions start as English text and are replaced by LoadLanguage. The same strings
        /// name the tabs in GetDeviceForm and are compared in GetForm, so a tab finds its form only
        /// because both read these fields. Being static, a language change affects every instance.
        /// </summary>
        protected static string m_TabTimeCaption = "Time";
        protected static string m_TabSnmpCaption = "SNMP";
        protected static string m_TabSystemEventCaption = "System Event";
        protected static string m_TabPortEventCaption = "PortEvent";
        protected static string m_TabMailAlertCaption = "Mail Alert";
        protected static string m_TabTrapCaption = "SNMP Trap";

        /// <summary>
        /// Per-feature forms; GetForm builds each one on the first request for its tab and reuses
        /// it afterwards.
        /// </summary>
        protected DeviceTimeConfigForm m_DeviceTimeConfigForm;
        protected DeviceSnmpConfigForm m_DeviceSnmpConfigForm;
        protected DeviceSystemEventConfigForm m_DeviceSystemEventConfigForm;
        protected DevicePortEventConfigForm m_DevicePortEventConfigForm;
        protected DeviceEventMailAlertConfigForm m_DeviceMailAlertConfigForm;
        protected DeviceEventTrapConfigForm m_DeviceTrapConfigForm;


        /// <summary>
        /// Data objects created by PostInitConfigData. m_DnsInfos depends only on DNS support; the
        /// others also need lite mode off, and otherwise stay null.
        /// </summary>
        protected TimeInfoV2 m_TimeInfo;
        protected DnsInfoV2 m_DnsInfos;
        protected ServiceInfoV2 m_ServiceInfo;
        protected SnmpInfoV2 m_SnmpInfo;
        protected PortSnmpMonitorInfoV2 m_PortSnmpMonitorInfos;
        
        #region Device Specifications

        private static readonly UInt16 DEVICEGROUP = 0;

        private const UInt16 DEVICETYPE = 0x1521;

        private const String DEVICETYPENAME = "EKI-1521";

        /// <summary>
        /// The tree node, bitmaps and picture box are static, so all instances share them, and each
        /// is created at most once.
        /// </summary>
        private static TreeNode m_TypeNode = new TreeNode("EKI-1521");

        private static Bitmap m_NodeIcon = null;

        private static Bitmap m_PinPicture = null;

        private static PictureBox m_TypeForm = null;

        public DeviceEKI1521() : base() { }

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

        /// <summary>
        /// There are no LAN ports. The two Ethernet ports and the one serial port below set the
        /// sizes of the per-port data objects built in PostInitConfigData.
        /// </summary>
        public override UInt16 LanPortAmount
        {
            get { return (UInt16)0; }
        }

        public override UInt16 EthRealAmount
        {
            get { return (UInt16)2; }
        }

        public override UInt16 EthPortAmount
        {
            get { return (UInt16)2; }
        }

        public override UInt16 ComPortAmount
        {
            get { return (UInt16)1; }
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

        public override Bitmap NodeIcon
        {
            get
            {
                if (m_NodeIcon == null)
                {
                    // Bitmap(Type, string) loads an embedded resource named by the runtime type's
                    // namespace plus this name, and the result is cached for later calls.
                    m_NodeIcon = new Bitmap(this.GetType(), "images.EKI.ico");
                }

                return m_NodeIcon;
            }
        }

        public override Bitmap PinPicture
        {
            get
            {
                if (m_PinPicture == null)
                {
                    m_PinPicture = new Bitmap(this.GetType(), "images.PIN-OLD.JPG");
                }

                return m_PinPicture;
            }
        }

        public override bool SupportRestoreDefault
        {
            get
            {
                if (m_SysInfo != null)
                {
                    // Restore default needs firmware 1.20 or later: 1.19 gives false and 1.20
                    // gives true.
                    if (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 20))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public override bool SupportExportDeviceConfig
        {
            get
            {
                return true;
            }
        }

        public override bool SupportWebConfig
        {
            get
            {
                if (m_SysInfo != null)
                {
                    if (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 30))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public override bool SupportDhcp
        {
            get
            {
                if (m_SysInfo != null)
                {
                    if (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 30))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

         public override bool SupportDhcpTimeout
        {
            get
            {
                // 0x2E is 46, so the DHCP timeout needs 1.46 or later. Unlike the other flags, the
                // null check sits in the same condition, with the same result.
                if ((m_SysInfo!=null) && (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 0x2E)))
                {
                        return true;
                    
                }

                return false;
            }
        }

        /// <summary>
        /// DNS, web service, Telnet, SNMP agent, NTP, SNMP, both event kinds, mail alert, trap and
        /// the new monitor all share the 1.40 threshold, so firmware 1.40 turns them on together.
        /// </summary>
        public override bool SupportDns
        {
            get
            {
                if (m_SysInfo != null)
                {
                    if (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 40))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public override bool SupportWebService
        {
            get
            {
                if (m_SysInfo != null)
                {
                    if (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 40))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public override bool SupportTelnet
        {
            get
            {
                if (m_SysInfo != null)
                {
                    if (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 40))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public override bool SupportSnmpAgent
        {
            get
            {
                if (m_SysInfo != null)
                {
                    if (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 40))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public override bool SupportNTP
        {
            get
            {
                if (m_SysInfo != null)
                {
                    if (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 40))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public override bool SupportSNMP
        {
            get
            {
                if (m_SysInfo != null)
                {
                    if (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 40))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public override bool SupportSystemEvent
        {
            get
            {
                if (m_SysInfo != null)
                {
                    if (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 40))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public override bool SupportPortEvent
        {
            get
            {
                if (m_SysInfo != null)
                {
                    if (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 40))
                    {
                        return true;
                    }
                }

                return false;
            }
        }


        public override bool SupportMailAlart
        {
            get
            {
                if (m_SysInfo != null)
                {
                    if (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 40))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public override bool SupportSNMPTrap
        {
            get
            {
                if (m_SysInfo != null)
                {
                    if (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 40))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public override bool SupportNewMonitor
        {
            get
            {
                if (m_SysInfo != null)
                {
                    if (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 40))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Data buffer size and port disable default need 1.59; the manual FIFO write size below
        /// needs 1.60.
        /// </summary>
        public override bool SupportPortDataBufferSize
        {
            get
            {
                if (m_SysInfo != null)
                {
                    if (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 59))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public override bool SupportPortDisableDefault
        {
            get
            {
                if (m_SysInfo != null)
                {
                    if (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 59))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public override bool SupportPortManualFIFOWriteSize
        {
            get
            {
                if (m_SysInfo != null)
                {
                    if (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 60))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public override bool SupportUsdgTcpAutoConnect
        {
            get
            {
                if (m_SysInfo != null)
                {
                    if (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 57))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public override bool SupportUsdgUDPAutoSelectEth
        {
            get
            {
                if (m_SysInfo != null)
                {
                    // Needs more than one Ethernet interface as reported by the device in
                    // EthernetNum, rather than the fixed EthPortAmount, and firmware 1.58 or
                    // later.
                    if (m_SysInfo.EthernetNum > 1)
                    {
                        if (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 58))
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
        }

        public override bool SupportPeerChooseSocketPort
        {
            get
            {
                if (m_SysInfo != null)
                {
                    if (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 62))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public override bool SupportPortRTSDTRStatset
        {
            get
            {
                if (m_SysInfo != null)
                {
                    // && binds tighter than ||, so the test is (major above 1 and not 255) or
                    // (major 1 and minor at least 66). Firmware 255.x gives false here, while 2.0
                    // gives true.
                    if (m_SysInfo.wFWVMajor > 1 && m_SysInfo.wFWVMajor != 255 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 66))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// This flag and the next two use the same test, with major 255 excluded, and thresholds of
        /// 67, 69 and 82.
        /// </summary>
        public override bool SupportPackageProcess
        {
            get
            {
                if (m_SysInfo != null)
                {
                    if (m_SysInfo.wFWVMajor > 1 && m_SysInfo.wFWVMajor != 255 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 67))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public override bool SupportVCOMPackageProcess
        {
            get
            {
                if (m_SysInfo != null)
                {
                    if (m_SysInfo.wFWVMajor > 1 && m_SysInfo.wFWVMajor != 255 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 69))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public override bool SupportVcomMultiPackage
        {
            get
            {
                if (m_SysInfo != null)
                {
                    if (m_SysInfo.wFWVMajor > 1 && m_SysInfo.wFWVMajor != 255 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 82))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Any baud rate needs 1.80. RFC 2217 below needs 1.68 and also controls whether
        /// m_PortRfc2217Infos is created and copied in apply-all.
        /// </summary>
        public override bool SupportAnyBaudRate
        {
            get
            {
                if (m_SysInfo != null)
                {
                    if (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 80))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public override bool SupportRfc2217
        {
            get
            {
                if (m_SysInfo != null)
                {
                    if (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 68))
                    {
                        return true;
                    }
                
                }

                return false;
            }
        }
        #endregion

        /// <summary>
        /// Returns a new instance on every call. Instance fields belong to that instance, while the
        /// static members above stay shared.
        /// </summary>
        public override DeviceBase FactoryMethod()
        {
            return new DeviceEKI1521();
        }

        public override Control GetTypeForm()
        {
            // Built once and shared, so later calls and other instances get the same PictureBox.
            if (m_TypeForm == null)
            {
                m_TypeForm = new PictureBox();
                m_TypeForm.Image = new Bitmap(this.GetType(), "images.EKI-1521_B.jpg");
                // Zoom keeps the image's aspect ratio while the control is held between 50 and 440
                // pixels on each side.
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                m_TypeForm.MaximumSize = new Size(440, 440);
                m_TypeForm.MinimumSize = new Size(50, 50);
            }

            return m_TypeForm;
        }

        public override Control GetDeviceForm()
        {
            // While the form is locked, no form is returned at all, so callers must handle null.
            if (FormLocked)
            {
                return null;
            }

            if (m_Form == null)
            {
                // Initial Form Tabs
                m_Form = new DeviceConfigForm(this);
                // The summary tab is always present; in lite mode it is the only one.
                m_Form.AddTabPage(m_TabSummaryCaption);                
                if (!SelbeVex.SelnoviaWork.GetInstance().LiteMode)
                {
                    m_Form.AddTabPage(m_TabSystemCaption);
                    m_Form.AddTabPage(m_TabAccessibleCaption);
                    
                    // Each optional tab is gated by the same flag that PostInitConfigData uses to
                    // create its data object, so older firmware shows fewer tabs.
                    if (SupportNTP)
                    {
                        m_Form.AddTabPage(m_TabTimeCaption);
                    }

                    if (SupportSNMP)
                    {
                        m_Form.AddTabPage(m_TabSnmpCaption);
                    }

                    if (SupportSystemEvent)
                    {
                        m_Form.AddTabPage(m_TabSystemEventCaption);
                    }

                    if (SupportPortEvent)
                    {
                        m_Form.AddTabPage(m_TabPortEventCaption);
                    }

                    if (SupportMailAlart)
                    {
                        m_Form.AddTabPage(m_TabMailAlertCaption);
                    }

                    if (SupportSNMPTrap)
                    {
                        m_Form.AddTabPage(m_TabTrapCaption);
                    }

                    // The monitor tab is always added outside lite mode. GetForm builds the newer
                    // monitor form only with SupportNewMonitor; otherwise the base class supplies
                    // it.
                    m_Form.AddTabPage(m_TabMonitorCaption);
                }

                // SetFormData runs once, after every tab has been added.
                m_Form.SetFormData();
            }

            return m_Form;
        }

        public override Control GetForm(String caption)
        {
            // The system tab gets the service-aware form only when one of these services is
            // supported, which is also when m_ServiceInfo was created. Otherwise the caption falls
            // through to the base class.
            if (SupportWebService || SupportTelnet || SupportSnmpAgent)
            {
                if (caption == m_TabSystemCaption)
                {
                    if (m_SysInfoForm == null)
                    {
                        m_SysInfoForm = new DeviceSysConfigForm(this);
                        m_SysInfoForm.SetFormData(m_SysInfo, m_ServiceInfo);
                        // Registering in m_ConfigForms is what makes HandleApplyAllPorts validate
                        // and save this form.
                        m_ConfigForms.Add(m_SysInfoForm);
                    }

                    return m_SysInfoForm;
                }
            }

            if (SupportNewMonitor && caption == m_TabMonitorCaption)
            {
                if (m_MonitorForm == null)
                {
                    m_MonitorForm = new DeviceMonitorForm(this);
                    // Receives m_MonitorInfos together with the per-port SNMP monitor data built
                    // in PostInitConfigData.
                    m_MonitorForm.SetFormData(m_MonitorInfos, m_PortSnmpMonitorInfos);
                    m_ConfigForms.Add(m_MonitorForm);
                }

                return m_MonitorForm;
            }
            // Captions are compared as strings, so these branches match only the current values of
            // the static caption fields.
            if(caption == m_TabTimeCaption)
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
                    // The system event, port event, mail alert and trap forms all take m_SnmpInfo.
                    // It is created when SNMP or any of these four features is supported.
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
            // Captions not handled here, such as summary and accessible, are left to the base
            // class.
            return base.GetForm(caption);
        }

        public override ConfigDataBaseForm GetEthPortFormTabPage(String caption, Int32 index)
        {
            // Only the basic Ethernet tab is handled; any other caption returns null without
            // asking the base class.
            if (caption == m_TabEthPortBasicCaption)
            {
                // index selects the Ethernet port and its cached form, so each port gets its own
                // form, built once.
                if (m_EthBasicForm[index] == null)
                {
                    m_EthBasicForm[index] = new SingleEthernetConfigForm(this);
                    if (SupportDns)
                    {
                        // With DNS support, the form also gets m_DnsInfos, which
                        // PostInitConfigData sized for the two Ethernet ports.
                        m_EthBasicForm[index].SetFormData(m_SysInfo, m_DnsInfos, index);
                    }
                    else
                    {
                        m_EthBasicForm[index].SetFormData(m_SysInfo, index);
                    }
                    m_ConfigForms.Add(m_EthBasicForm[index]);
                }

                return m_EthBasicForm[index];
            }
            return null;
        }

        protected override void LoadLanguage()
        {
            // Base captions load first. Then the DeviceBase2 node supplies this class's captions,
            // and each GetString call is given the current caption as its argument.
            base.LoadLanguage();

            m_LanguageDataNode2 = SelnoviaLanguage.GetDataNode("DeviceBase2");

            m_TabSnmpCaption = m_LanguageDataNode2["TabSnmpCaption"].GetString(m_TabSnmpCaption);
            // The Time tab caption is read from the key TabNtpCaption.
            m_TabTimeCaption = m_LanguageDataNode2["TabNtpCaption"].GetString(m_TabTimeCaption);
            m_TabSystemEventCaption = m_LanguageDataNode2["TabSystemEventCaption"].GetString(m_TabSystemEventCaption);
            m_TabPortEventCaption = m_LanguageDataNode2["TabPortEventCaption"].GetString(m_TabPortEventCaption);
            m_TabMailAlertCaption = m_LanguageDataNode2["TabMailAlertCaption"].GetString(m_TabMailAlertCaption);
            m_TabTrapCaption = m_LanguageDataNode2["TabTrapCaption"].GetString(m_TabTrapCaption);
        }                

        protected override void PostInitConfigData()
        {
            // SupportDhcp is false when m_SysInfo is null, so these writes happen only once it
            // exists. Firmware 1.30 or later enables the general DHCP flag and all three Ethernet
            // address modes.
            if (SupportDhcp)
            {
                m_SysInfo.SupportDHCP = true;
                m_SysInfo.SupportEthModeDhcp = true;
                m_SysInfo.SupportEthModeBootp = true;
                m_SysInfo.SupportEthModeDhcpBootp = true;
            }

            if (SupportDns)
            {
                // DNS data is created even in lite mode. It is sized by EthPortAmount (two
                // entries) and carries the DHCP timeout flag for the Ethernet form.
                m_DnsInfos = new DnsInfoV2((UInt32)EthPortAmount);
                m_DnsInfos.SupportDhcpTimeout = SupportDhcpTimeout;
                m_ConfigData.Add(m_DnsInfos);
            }                       

            // The remaining data objects are skipped in lite mode, matching the tabs that
            // GetDeviceForm leaves out.
            if (!SelbeVex.SelnoviaWork.GetInstance().LiteMode)
            {
                // Service data is created when any of the three services, or either Modbus option
                // from the base class, is supported; the system form reads it.
                if (SupportWebService || SupportTelnet || SupportSnmpAgent || SupportMbusHostIdleTime || SupportMbusSlaveMapping)
                {
                    m_ServiceInfo = new ServiceInfoV2();
                    m_ConfigData.Add(m_ServiceInfo);
                }

                if (SupportNTP)
                {
                    m_TimeInfo = new TimeInfoV2();
                    m_ConfigData.Add(m_TimeInfo);
                }

                // One SnmpInfoV2 serves the SNMP tab and all four event tabs, so it is created if
                // any of them is supported.
                if (SupportSNMP || SupportSystemEvent || SupportPortEvent || SupportMailAlart || SupportSNMPTrap)
                {
                    m_SnmpInfo = new SnmpInfoV2();
                    m_ConfigData.Add(m_SnmpInfo);
                }

                if (SupportNewMonitor)
                {
                    // Sized by ComPortAmount, which gives one entry for the single serial port.
                    m_PortSnmpMonitorInfos = new PortSnmpMonitorInfoV2((UInt32)ComPortAmount);
                    m_ConfigData.Add(m_PortSnmpMonitorInfos);
                }

                if (SupportRfc2217)
                {
                    m_PortRfc2217Infos = new PortRfc2217InfoV2((UInt32)ComPortAmount);
                    m_ConfigData.Add(m_PortRfc2217Infos);
                    // The multi-connection flag is set on the object that was just added to
                    // m_ConfigData.
                    if (SupportRfc2217MultiConnection)
                    {
                        m_PortRfc2217Infos.SupportMultiConnection = true;
                    }
                }

                if (SupportUSDG)
                {
                    // With peer-chosen socket ports (1.62 or later), each port's data mode entry
                    // is added to m_ConfigData separately, so each is sent as its own update.
                    // Otherwise the whole container is a single entry.
                    if (SupportPeerChooseSocketPort)
                    {
                        m_DataModeInfos = new PortDataModeInfoV2((UInt32)ComPortAmount, true);
                        foreach (SinglePortDataModeInfoV2 singlePortDataModeInfos in m_DataModeInfos.DataModeInfos)
                        {
                            m_ConfigData.Add(singlePortDataModeInfos);
                        }
                    }
                    else
                    {
                        m_DataModeInfos = new PortDataModeInfoV2((UInt32)ComPortAmount, false);
                        m_ConfigData.Add(m_DataModeInfos);
                    }
                }
            }

            // Base initialisation runs last, after this class's data objects are already in
            // m_ConfigData.
            base.PostInitConfigData();
        }
        
        /// <summary>
        /// e.NumericValue is the index of the source port whose settings are copied to every port.
        /// With one serial port, index 0 copies onto itself.
        /// </summary>
        protected override void HandleApplyAllPorts(System.Object sender, SelbeVex.NumericEventArgs e)
        {
            Int32 errCount = 0;
            try
            {
                // Tries to unlock first. If the device stays locked, the exception path logs the
                // error, reports failure and refreshes the data.
                HandleContextMenuUnlockDevice(null, null);
                if (IsDeviceLocked())
                {
                    throw new Exception(m_Message4);
                }

                // Check Formats     
                foreach (ConfigDataBaseForm dataForm in m_ConfigForms)
                {
                    // Every registered form is checked before anything is saved, so all invalid
                    // forms are counted and focused in one pass.
                    if (!dataForm.CheckUserInputValidate())
                    {
                        errCount++;
                        dataForm.FocusOnInvalidControl();
                    }
                }

                if (errCount > 0)
                {
                    // On invalid input the method returns without saving, sending or calling
                    // OnUpdateComplete.
                    return;
                }

                // Save Form Data
                foreach (Object form in m_ConfigForms)
                {
                    ((ConfigDataBaseForm)form).UpdateConfigData();
                }

                // Initial Basic Port Info
                m_PortInfos.SetAllPorts(m_PortInfos.BaseInfo[e.NumericValue]);

                // Initial Virtual COM Port Info
                m_VComInfos.SetAllPorts(m_VComInfos.VComInfos[e.NumericValue]);

                // Initial Data Buffer Port Info
                m_DataModeInfos.SetAllPorts(m_DataModeInfos.DataModeInfos[e.NumericValue]);

                // Initial Control Port Mode Info
                m_ControlModeInfos.SetAllPorts(m_ControlModeInfos.ControlModeInfos[e.NumericValue]);

                // for Rfc2217 purpose
                if (SupportRfc2217)
                {
                    // Like the copies before it, this takes the entry at the source index and
                    // applies it to every port, but only when RFC 2217 data exists.
                    m_PortRfc2217Infos.SetAllPorts(m_PortRfc2217Infos.PortInfos[e.NumericValue]);
                }
                // Each data object, including the ones just copied, is sent in list order. The
                // first refused update throws and skips the rest.
                foreach (ConfigDataBase cfgData in m_ConfigData)
                {
                    if (!OnRequestUpdate(cfgData))
                    {
                        throw new Exception(m_Message5);
                    }
                }
            }
            catch (Exception ex)
            {
                SelnoviaLog.LogException(ex, this.ToString());
                OnUpdateComplete(false);
                // Any failure, whether from the lock check or a refused update, ends with a
                // refresh of the device data.
                HandleContextMenuRefreshData(this, System.EventArgs.Empty);
                return;
            }

            // On success, the tree node is updated and completion is reported. The form is
            // refreshed only when the device has a tree node.
            UpdateDeviceTreeNode();
            OnUpdateComplete(true);

            if (m_Node != null)
            {
                // Update FORM
                HandleDeviceFormDataChanged(this, System.EventArgs.Empty);
            }           
        }

        protected override void HandleContextMenuUpdateFirmware(Object sender, System.EventArgs e)
        {
            // Uses the redboot-based path when major is above 1 or minor is at least 20, whatever
            // the major. So 1.20 and 2.0 take it, while 1.10 uses the base update.
            if (m_SysInfo.wFWVMajor > 1 || m_SysInfo.wFWVMinor >= 20)
            {
                HandleContextMenuUpdateFirmwareNew(sender, e);
            }
            else
            {
                base.HandleContextMenuUpdateFirmware(sender, e);
            }
        }

        protected virtual void HandleContextMenuUpdateFirmwareNew(Object sender, EventArgs e)
        {
            // Without a direct connection, the user is told, the status returns to free and
            // nothing else runs.
            if (!TryQueryWithDirectConnect())
            {
                MessageBox.Show(m_Message37);
                Status = EnumStatus.Normal;
                return;
            }



            FirmwareUpdateInfoV2 firmwareInfo;

            // Reset clears any earlier signal, so the WaitOne below blocks until this request is
            // answered.
            m_AskFileNameEvent.Reset();

            try
            {
                AskForRedbootUpdateFile();
            }
            catch (Exception ex)
            {
                SelnoviaLog.LogException(ex, this.ToString());
                OnNotifyMessage(ex.Message);
                return;
            }

            // Blocks the calling thread until the event is signaled. The chosen file name and its
            // version fields are read only after that.
            m_AskFileNameEvent.WaitOne();

            // Check if user wants to update                                           
            if (m_eCosUpdateFileName == null || m_eCosUpdateFileName.Length == 0)
            {
                // An empty or null file name means no file was chosen, and the update stops here.
                return;
            }

            // Warns before an older file and lets the user stop. For example, device 1.40 with
            // file 1.30 is older, so the question is shown.
            if (m_FirmwareMajorVersion < m_SysInfo.wFWVMajor || (m_FirmwareMajorVersion == m_SysInfo.wFWVMajor && m_FirmwareMinorVersion < m_SysInfo.wFWVMinor))
            {
                if (MessageBox.Show(m_Message62, m_Message63, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                {
                    return;
                }
            }

            // The request carries the device address, the file's version and the node identity and
            // message version from the active data base.
            firmwareInfo = new FirmwareUpdateInfoV2(m_IPEndPoint.Address, m_FirmwareMajorVersion, m_FirmwareMinorVersion);
            firmwareInfo.NodeIdHigh = m_ActiveDataBase.NodeIdHigh;
            firmwareInfo.NodeIdLow = m_ActiveDataBase.NodeIdLow;
            firmwareInfo.MessageVersion = m_ActiveDataBase.MessageVersion;
            firmwareInfo.DeviceType = DeviceType;

            // The mode is set to 0 before the request is sent.
            UpdateFirmwareMode = 0;

            // If the device refuses the request, only a log entry is written, and the device is
            // neither reset nor updated.
            if (!OnRequestUpdate(firmwareInfo))
            {
                SelnoviaLog.WriteLog(MsgLevel.Error, "Ask for firmware update failed!");
                return;
            }

            // Resets the device, marks it as updating and then starts the redboot transfer, in
            // that order.
            HandleContextMenuResetDevice(this, System.EventArgs.Empty);

            SelnoviaLog.WriteLog(MsgLevel.Debug, "Redboot Update Thread");
            Status = EnumStatus.Updating;
            HandleContextMenuRedbootUpdate(sender, e);
        }
    }
}
