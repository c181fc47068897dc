/*
 * Describes one device model to the configuration tool: its fixed identity and port counts,
 * feature flags that depend on the firmware version held in m_SysInfo, and the tabs and
 * configuration data built from those flags. PostInitConfigData creates the configuration data
 * objects and registers them in m_ConfigData. GetDeviceForm, GetForm and GetEthPortFormTabPage
 * each build a form once, give it those same objects and register it in m_ConfigForms.
 * HandleApplyAllPorts validates and commits every registered form, copies one port's settings to
 * all ports and sends every m_ConfigData item to the device. Most Support flags return false while
 * m_SysInfo is null, so the objects and tabs that get created depend on m_SysInfo having been
 * filled first.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using ObdaTia;
using SelbeVex;
using JALBEBEXConfigNew;
using JALBEBEXConfigBase;

namespace ADAM4571
{
    /// <summary>
    /// Instances come from FactoryMethod; the static fields below (captions, tree node, images) are
    /// shared by all instances of this model, while data objects and forms belong to each instance.
    /// </summary>
    public class DeviceADAM4571 : DeviceBase// DEVICE_NAME
    {
        /// <summary>
        /// Returned unchanged by DeviceType, which also fills the DeviceType field of
        /// FirmwareUpdateInfoV2 during a firmware update.
        /// </summary>
        private const ushort DEVICETYPE = 0x4571;// DEVICE_TYPE
        /// <summary>
        /// These tab captions start with these defaults and are replaced in LoadLanguage.
        /// GetDeviceForm adds tabs by these fields and GetForm compares against the same fields, so
        /// a tab added by caption is found again by caption.
        /// </summary>
        protected static string m_TabTimeCaption = "Time";
        protected static string m_TabSnmpCaption = "SNMP";
        protected static string m_TabSystemEventCaption = "System Event";
        protected static string m_TabPortEventCaption = "PortEvent";
        protected static string m_TabMailAlertCaption = "Mail Alert";
        protected static string m_TabTrapCaption = "SNMP Trap";
        private const string DEVICETYPENAME = "ADAM-4571";	// DEVICE_NAME
        /// <summary>
        /// Returned by DeviceGroup; readonly and never changed.
        /// </summary>
        private static readonly ushort DEVICEGROUP = 0;		// 产品系列 叠式(非通用型，通用不用改) 1级	// PRODUCT_GROUP

        /// <summary>
        /// One tree node shared by every instance of this model, returned by TypeNode.
        /// </summary>
        private static TreeNode m_TypeNode = new TreeNode(DEVICETYPENAME);	// DEVICE_NAME
        /// <summary>
        /// These image caches stay null until NodeIcon, PinPicture or GetTypeForm first loads them
        /// from embedded resources. After that they are reused by every instance.
        /// </summary>
        private static Bitmap m_NodeIcon = null;		// 节点图标
        private static Bitmap m_PinPicture = null;		// 配置图
        private static Control m_TypeForm = null;			// 类型图片

        /// <summary>
        /// Holds the DeviceBase2 language section that LoadLanguage reads the extra captions from.
        /// </summary>
        protected static SelnoviaDataNode m_LanguageDataNode2 = null;

        #region 基础数据配置
        // 基础数据配置
        protected DnsInfoV2 m_DnsInfos;
        /// <summary>
        /// PostInitConfigData creates each data object here only when its Support flag holds, and
        /// all but DNS only outside LiteMode; otherwise the field stays null. The forms below
        /// receive these same instances.
        /// </summary>
        protected TimeInfoV2 m_TimeInfo;
        protected ServiceInfoV2 m_ServiceInfo;

        /// <summary>
        /// One object handed to the SNMP form and to all four event, mail and trap forms in
        /// GetForm.
        /// </summary>
        protected SnmpInfoV2 m_SnmpInfo;
        protected PortSnmpMonitorInfoV2 m_PortSnmpMonitorInfos;

        #endregion 基础数据配置

        #region 表单 （LiteMode为true则不需要各表单）
        /// <summary>
        /// These per-instance form caches are created on first request in GetForm. They are also
        /// added to m_ConfigForms, which is what lets HandleApplyAllPorts validate and commit them.
        /// </summary>
        protected DeviceTimeConfigForm m_DeviceTimeConfigForm;
        protected DeviceSnmpConfigForm m_DeviceSnmpConfigForm;
        protected DeviceSystemEventConfigForm m_DeviceSystemEventConfigForm;
        protected DevicePortEventConfigForm m_DevicePortEventConfigForm;
        protected DeviceEventMailAlertConfigForm m_DeviceMailAlertConfigForm;
        protected DeviceEventTrapConfigForm m_DeviceTrapConfigForm;
        #endregion 表单

        /// <summary>
        /// Only base initialization runs here; configuration data is built later in
        /// PostInitConfigData.
        /// </summary>
        public DeviceADAM4571()
            : base()
        {
        }

        #region 属性
        /********************************************************
         *   只读属性
         *   3 INT16    DeviceGroup						// 设备组代码  ==> Device_Class_Code
         *   4 INT16    DeviceType						// 设备型号代码 ==> Device_Type
         *   5 STRING   DeviceTypeName					// 设备名称 ==> Device_Name
         *   6 INT16	EthPortAmount					// 包含埠数
         *   7 INT16	ComPortAmount					// 包含串口数
         *   8 INT16	FiberPortAmount					// 包含光纤数(专用接口)
         *   9 BitMap	NodeIcon						// 节点图标
         *   10 BitMap  PinPicture						// Pin 配置图片
         *********************************************************/

        public override ushort DeviceGroup// DEVICE_GROUP
        {
            get
            {
                return DEVICEGROUP;
            }
        }

        public override ushort DeviceType// DEVICE_TYPE
        {
            get
            {
                return DEVICETYPE;
            }
        }

        //设备名称
        public override string DeviceTypeName
        {
            get
            {
                return DEVICETYPENAME;
            }
        }

        //真实网口数量
        public override ushort EthRealAmount
        {
            get
            {
                return 1;
            }
        }

        //网口数量
        public override ushort EthPortAmount
        {
            // This is the loop bound in QueryDeviceInfo and the size passed to DnsInfoV2; with 1,
            // the loop there runs only for index 0.
            get
            {
                return 1;
            }
        }

        //串口数量
        public override ushort ComPortAmount
        {
            // Sizes the monitor, RFC2217 and data-mode objects created in PostInitConfigData.
            get
            {
                return 1;
            }
        }

        //光纤口数量
        public override ushort FiberPortAmount
        {
            get
            {
                return 0;
            }
        }

        public override ushort SFPPortAmount
        {
            get
            {
                return 0;
            }
        }

        public override ushort ComboPortAmount
        {
            get
            {
                return 0;
            }
        }

        //类型节点
        public override TreeNode TypeNode
        {
            get
            {
                return m_TypeNode;
            }
        }

        //节点图标
        public override Bitmap NodeIcon
        {
            get
            {
                if (m_NodeIcon == null)
                {
                    // The resource name is resolved relative to the namespace of this type. It is
                    // loaded on the first call; later calls return the cached bitmap.
                    m_NodeIcon = new Bitmap(this.GetType(), "images.ADAM-4571.ico");// DEVICE_NAME
                }
                return m_NodeIcon;
            }
        }

        //Pin 图片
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

        // 是否支持还原出厂设定
        public override bool SupportRestoreDefault
        {
            get
            {
                return true;
            }
        }

        // 是否支持图形化配置(Web配置)
        public override bool SupportWebConfig
        {
            get
            {
                // True only for firmware 1.65 or later. Major 2 with any minor passes the first
                // test, and major 1 minor 65 passes the second; major 1 minor 64, or a null
                // m_SysInfo, gives false. The same shape repeats in the flags below with other
                // minimum minor numbers.
                if (m_SysInfo != null)
                {
                    if (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 65))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        // 是否支持DHCP
        public override bool SupportDhcp
        {
            get
            {
                if (m_SysInfo != null)
                {
                    if (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 65))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        // 是否支持DHCP超时设定
        public override bool SupportDhcpTimeout
        {
            get
            {
                if (m_SysInfo != null)
                {
                    if (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 65))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        // 是否支持DNS服务
        public override bool SupportDns
        {
            get
            {
                if (m_SysInfo != null)
                {
                    if (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 65))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        // 是否支持WEB开放
        public override bool SupportWebService
        {
            get
            {
                if (m_SysInfo != null)
                {
                    if (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 65))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        // 是否支持Telnet开放
        public override bool SupportTelnet
        {
            get
            {
                if (m_SysInfo != null)
                {
                    if (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 65))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        // 是否支持SNMP agent开放
        public override bool SupportSnmpAgent
        {
            get
            {
                if (m_SysInfo != null)
                {
                    if (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 65))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        // 是否支持双网卡自动切换
        public override bool SupportEth2Down
        {
            get
            {
                return false;
            }
        }

        // 是否支持系统事件管理
        public override bool SupportSystemEvent
        {
            get
            {
                if (m_SysInfo != null)
                {
                    if (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 65))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        // 是否支持端口事件管理
        public override bool SupportPortEvent
        {
            get
            {
                if (m_SysInfo != null)
                {
                    if (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 65))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        // 是否支持Mail Alart
        public override bool SupportMailAlart
        {
            get
            {
                if (m_SysInfo != null)
                {
                    if (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 65))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        // 是否支持SNMP Trap
        public override bool SupportSNMPTrap
        {
            get
            {
                if (m_SysInfo != null)
                {
                    if (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 65))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        //是否支持串口状态监控
        public override bool SupportNewMonitor
        {
            get
            {
                if (m_SysInfo != null)
                {
                    if (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 65))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        // 是否支持端口缓存设置
        public override bool SupportPortDataBufferSize
        {
            get
            {
                if (m_SysInfo != null)
                {
                    // The threshold here is 1.59, so firmware 1.60 enables this flag but not the
                    // flags gated at 1.65.
                    if (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 59))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        // 是否支持端口初始化禁止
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

        // 是否支持导出设备配置                 
        public override bool SupportExportDeviceConfig
        {
            get
            {
                return true;
            }
        }


        // 是否支持linux下USDG自动连接
        public override bool SupportUsdgTcpAutoConnect
        {
            get
            {
                if (m_SysInfo != null)
                {
                    // The threshold here is 1.57, so firmware 1.57 or 1.58 enables this flag but
                    // none of the 1.59 or 1.65 gated ones.
                    if (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 57))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        // 是否支持linux下USDG自动选网卡
        public override bool SupportUsdgUDPAutoSelectEth
        {
            get
            {
                return false;
            }
        }

        // 是否支持RFC2217设定TCP/UDP端口
        public override bool SupportPeerChooseSocketPort
        {
            get
            {
                if (m_SysInfo != null)
                {
                    // Unlike the 1.65 checks, a major value of 0xFF is excluded from the above-1
                    // branch. Major 0xFF with any minor fails both tests and returns false, while
                    // 1.62 or 2.x returns true.
                    if ((m_SysInfo.wFWVMajor > 1 && m_SysInfo.wFWVMajor != 0xFF) || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 62))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        // 是否Socket 手动选项端口
        public override bool SupportPortManualFIFOWriteSize
        {
            get
            {
                if (m_SysInfo != null)
                {
                    // The threshold here is 1.60, with no exclusion of major 0xFF.
                    if (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 60))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        // 是否支持TCP/RTS/DTR顺序
        public override bool SupportPortRTSDTRStatset
        {
            get
            {
                if (m_SysInfo != null)
                {
                    // Same form as SupportPeerChooseSocketPort with threshold 1.66; major 0xFF
                    // gives false.
                    if ((m_SysInfo.wFWVMajor > 1 && m_SysInfo.wFWVMajor != 0xFF) || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 66))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        // 是否支持打包方式，DataMode
        public override bool SupportPackageProcess
        {
            get
            {
                if (m_SysInfo != null)
                {
                    // Threshold 1.67, major 0xFF excluded; firmware 1.66 enables the RTS/DTR flag
                    // above but not this one.
                    if ((m_SysInfo.wFWVMajor > 1 && m_SysInfo.wFWVMajor != 0xFF) || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 67))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        // 是否支持虚拟串口打包参数配置
        public override bool SupportVCOMPackageProcess
        {
            get
            {
                if (m_SysInfo != null)
                {
                    // Threshold 1.69, major 0xFF excluded.
                    if ((m_SysInfo.wFWVMajor > 1 && m_SysInfo.wFWVMajor != 0xFF) || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 69))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        // 是否支持虚拟串口数据口与数据口双向传输
        public override bool SupportVcomMultiPackage // 是否支持虚拟串口数据口与数据口双向传输
        {
            get
            {
                if (m_SysInfo != null)
                {
                    // Threshold 1.82, major 0xFF excluded; this is the highest minor gate in this
                    // class.
                    if ((m_SysInfo.wFWVMajor > 1 && m_SysInfo.wFWVMajor != 0xFF) || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 82))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public override bool SupportAnyBaudRate                        // 是否支持波特率任意设置
        {
            get
            {
                if (m_SysInfo != null)
                {
                    // Threshold 1.80 without the 0xFF exclusion, so major 0xFF with any minor
                    // returns true here.
                    if (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 80))
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        #endregion 属性

        public override DeviceBase FactoryMethod()
        {
            // Returns a fresh instance, so per-instance forms and data objects start empty, while
            // the static captions, node and images stay shared.
            return new DeviceADAM4571();
        }

        public override Control GetTypeForm()
        {
            // The PictureBox is static, so every instance returns the same control. Zoom mode
            // scales the image inside a control kept between 50x50 and 440x440.
            if (m_TypeForm == null)
            {
                m_TypeForm = new PictureBox();
                (m_TypeForm as PictureBox).Image = new Bitmap(this.GetType(), "images.ADAM-4571.jpg");// DEVICE_NAME
                (m_TypeForm as PictureBox).SizeMode = PictureBoxSizeMode.Zoom;
                (m_TypeForm as PictureBox).MaximumSize = new System.Drawing.Size(440, 440);
                (m_TypeForm as PictureBox).MinimumSize = new System.Drawing.Size(50, 50);
            }
            return m_TypeForm;
        }

        /// <summary>
        /// 构造一种产品的配置界面
        /// </summary>
        /// <returns></returns>
        public override Control GetDeviceForm()
        {
            // Returns null while FormLocked is set, so callers must handle a missing form.
            if (FormLocked)
            {
                return null;
            }
            // The form and its tab list are built once. Later calls return the cached form even if
            // the flags read differently after a new query.
            if (m_Form == null)
            {
                m_Form = new DeviceConfigForm(this);

                m_Form.AddTabPage(m_TabSummaryCaption);
                // In LiteMode only the summary tab is added. Otherwise tabs are added in this
                // order: system and accessible tabs, then up to four event, mail and trap tabs
                // depending on their firmware gates, and the monitor tab last.
                if (!SelnoviaWork.GetInstance().LiteMode)
                {
                    m_Form.AddTabPage(m_TabSystemCaption);
                    m_Form.AddTabPage(m_TabAccessibleCaption);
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
                    m_Form.AddTabPage(m_TabMonitorCaption);
                }
                // Runs once, after all tabs are added to the newly created form.
                m_Form.SetFormData();
            }
            return m_Form;
        }

        public override Control GetForm(string caption)
        {
            // This is the same condition under which PostInitConfigData creates m_ServiceInfo,
            // which the system form receives. When the condition fails, this caption falls through
            // to base.GetForm.
            if (SupportWebService || SupportTelnet || SupportSnmpAgent)
            {
                if (caption == m_TabSystemCaption)
                {
                    if (m_SysInfoForm == null)
                    {
                        m_SysInfoForm = new DeviceSysConfigForm(this);
                        m_SysInfoForm.SetFormData(m_SysInfo, m_ServiceInfo);  // SNMP/NTP/Service
                        m_ConfigForms.Add(m_SysInfoForm);
                    }
                    return m_SysInfoForm;
                }
            }

            // Matches the condition under which PostInitConfigData creates m_PortSnmpMonitorInfos,
            // which this form receives together with m_MonitorInfos.
            if (SupportNewMonitor)
            {
                if (caption == m_TabMonitorCaption)
                {
                    if (m_MonitorForm == null)
                    {
                        m_MonitorForm = new DeviceMonitorForm(this);
                        m_MonitorForm.SetFormData(m_MonitorInfos, m_PortSnmpMonitorInfos);
                        m_ConfigForms.Add(m_MonitorForm);
                    }
                    return m_MonitorForm;
                }
            }
            // Each remaining caption builds its form on first request, fills it from the matching
            // data object and adds it to m_ConfigForms before returning it.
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
            // The system event, port event, mail alert and trap forms all receive the same
            // m_SnmpInfo instance as the SNMP form.
            if (caption == m_TabSystemEventCaption)
            {
                if (m_DeviceSystemEventConfigForm == null)
                {
                    m_DeviceSystemEventConfigForm = new DeviceSystemEventConfigForm(this);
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
            // Captions not handled above go to the base implementation; this includes the system
            // and monitor captions when their gates fail.
            return base.GetForm(caption);
        }

        // 创建网口表单页
        public override ConfigDataBaseForm GetEthPortFormTabPage(string caption, int index)
        {
            // Only the basic Ethernet tab is handled here; any other caption returns null. index
            // selects the cached form slot for that port.
            if (caption == m_TabEthPortBasicCaption)
            {
                if (m_EthBasicForm[index] == null)
                {
                    m_EthBasicForm[index] = new SingleEthernetConfigForm(this);
                    // DNS data is passed only when SupportDns holds, the same test under which
                    // PostInitConfigData creates m_DnsInfos.
                    if (SupportDns)
                    {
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

        #region 本类新增私有或保护类型方法

        public override bool QueryDeviceInfo()
        {
            // The base query result is returned unchanged on every path; this override only
            // adjusts m_SysInfo afterwards.
            bool bResult = base.QueryDeviceInfo();
            if (m_SysInfo == null)
            {
                return bResult;
            }

            // On firmware 1.65 or later, the Ethernet extra flags read from the device are kept.
            if (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 65))
            {
                return bResult;
            }

            // Below 1.65, the extra flag of each Ethernet port is set to 0; with EthPortAmount 1,
            // only port 0 is changed.
            for (int i = 0; i < EthPortAmount; i++)
            {
                m_SysInfo.SetEthExtraFlag(i, 0x0);
            }

            return bResult;
        }

        protected override void LoadLanguage()
        {
            // Base captions load first. Each extra caption is then read from the DeviceBase2
            // section, with its current value passed as the default argument.
            base.LoadLanguage();
            m_LanguageDataNode2 = SelnoviaLanguage.GetDataNode("DeviceBase2");
            m_TabSnmpCaption = m_LanguageDataNode2["TabSnmpCaption"].GetString(m_TabSnmpCaption);
            // The time tab text comes from the key TabNtpCaption.
            m_TabTimeCaption = m_LanguageDataNode2["TabNtpCaption"].GetString(m_TabTimeCaption);
            m_TabSystemEventCaption = m_LanguageDataNode2["TabSystemEventCaption"].GetString(m_TabSystemEventCaption);
            m_TabPortEventCaption = m_LanguageDataNode2["TabPortEventCaption"].GetString(m_TabPortEventCaption);
            m_TabMailAlertCaption = m_LanguageDataNode2["TabMailAlertCaption"].GetString(m_TabMailAlertCaption);
            m_TabTrapCaption = m_LanguageDataNode2["TabTrapCaption"].GetString(m_TabTrapCaption);
        }

        // 初始化网络配置数据
        protected override void PostInitConfigData()
        {
            // m_SysInfo cannot be null inside this block, because SupportDhcp returns false for a
            // null m_SysInfo.
            if (SupportDhcp)
            {
                m_SysInfo.SupportDHCP = true;
                m_SysInfo.SupportEthModeDhcp = true;
                m_SysInfo.SupportEthModeBootp = true;
                m_SysInfo.SupportEthModeDhcpBootp = true;
            }

            if (SupportDns)
            {
                m_DnsInfos = new DnsInfoV2((uint)this.EthPortAmount);
                // SupportDhcpTimeout is copied in before the object is registered, so the DNS data
                // carries the same firmware gate as the other flags.
                m_DnsInfos.SupportDhcpTimeout = SupportDhcpTimeout;		// 这里一定要加，否则对s8pi 等单网卡会出错
                m_ConfigData.Add(m_DnsInfos);
            }
            // Everything below is skipped in LiteMode, so this method then registers only the DNS
            // data before the base step.
            if (!SelnoviaWork.GetInstance().LiteMode)
            {
                if (SupportWebService || SupportTelnet || SupportSnmpAgent)
                {
                    m_ServiceInfo = new ServiceInfoV2();
                    m_ConfigData.Add(m_ServiceInfo);
                }
                if (SupportNTP)
                {
                    m_TimeInfo = new TimeInfoV2();
                    m_ConfigData.Add(m_TimeInfo);
                }
                // A single SnmpInfoV2 is created if any of the SNMP, event, mail or trap flags
                // holds; this is the instance GetForm shares among those forms.
                if (SupportSNMP || SupportSystemEvent || SupportPortEvent || SupportMailAlart || SupportSNMPTrap)
                {
                    m_SnmpInfo = new SnmpInfoV2();
                    m_ConfigData.Add(m_SnmpInfo);
                }
                if (SupportNewMonitor)
                {
                    m_PortSnmpMonitorInfos = new PortSnmpMonitorInfoV2((uint)this.ComPortAmount);
                    m_ConfigData.Add(m_PortSnmpMonitorInfos);
                }

                // Multi-connection is only ever switched on here, never off.
                if (SupportRfc2217)
                {
                    m_PortRfc2217Infos = new PortRfc2217InfoV2((uint)this.ComPortAmount);
                    this.m_ConfigData.Add(m_PortRfc2217Infos);
                    if (SupportRfc2217MultiConnection)
                    {
                        m_PortRfc2217Infos.SupportMultiConnection = true;
                    }
                }
                if (SupportUSDG)
                {
                    // With peer-selected socket ports, each per-port data-mode entry is registered
                    // separately, so each is sent as its own update. Otherwise the whole container
                    // is registered as one item.
                    if (SupportPeerChooseSocketPort)
                    {
                        this.m_DataModeInfos = new PortDataModeInfoV2((uint)ComPortAmount, true);
                        foreach (SinglePortDataModeInfoV2 i in m_DataModeInfos.DataModeInfos)
                        {
                            m_ConfigData.Add(i);
                        }
                    }
                    else
                    {
                        m_DataModeInfos = new PortDataModeInfoV2((uint)ComPortAmount, false);
                        this.m_ConfigData.Add(m_DataModeInfos);
                    }
                }

            }
            // The base step runs last, after this model's objects are already in m_ConfigData.
            base.PostInitConfigData();
        }

        #region 公共按钮事件 重载
        // 更新固件
        protected override void HandleContextMenuUpdateFirmware(object sender, System.EventArgs e)
        {
            // A direct-connect query must succeed before anything else. On failure, the user is
            // shown a message and the device is marked Offline.
            if (!TryQueryWithDirectConnect())
            {
                MessageBox.Show(m_Message37);
                Status = EnumStatus.Offline;
                return;
            }
            // The event is reset before asking for a file, so WaitOne below blocks until a file
            // name is supplied. A null or empty name then ends the update quietly.
            m_AskFileNameEvent.Reset();
            try
            {
                AskForRedbootUpdateFile();
            }
            catch (Exception exp)
            {
                SelnoviaLog.LogException(exp, this.ToString());
                OnNotifyMessage(exp.Message);
                return;
            }
            m_AskFileNameEvent.WaitOne();
            if (m_eCosUpdateFileName == null || m_eCosUpdateFileName.Length == 0)
                return;

            // 加入固件主副版本号比较
            if (m_FirmwareMajorVersion < m_SysInfo.wFWVMajor || (m_FirmwareMajorVersion == m_SysInfo.wFWVMajor && m_FirmwareMinorVersion < m_SysInfo.wFWVMinor))
            {
                // Downgrade check: with the device at 1.70 and a file at 1.65, the majors are
                // equal and 65 is less than 70, so the user must confirm; answering No stops here.
                if (MessageBox.Show(m_Message62, m_Message63, MessageBoxButtons.YesNo,
                    MessageBoxIcon.Warning) == DialogResult.No)
                {
                    return;
                }
            }

            // The request carries the device address, the chosen file version, the node id and
            // message version of the active database, and this model's DeviceType.
            FirmwareUpdateInfoV2 fwui = new FirmwareUpdateInfoV2(m_IPEndPoint.Address, m_FirmwareMajorVersion, m_FirmwareMinorVersion);

            fwui.NodeIdHigh = m_ActiveDataBase.NodeIdHigh;
            fwui.NodeIdLow = m_ActiveDataBase.NodeIdLow;
            fwui.MessageVersion = m_ActiveDataBase.MessageVersion;
            fwui.DeviceType = DeviceType;

            // If the request is refused, the failure is logged and the device is neither reset nor
            // switched to Updating.
            if (!OnRequestUpdate(fwui))
            {
                SelnoviaLog.WriteLog(MsgLevel.Error, "Ask for firmware update failed!");
                return;
            }

            // 重起设备
            HandleContextMenuResetDevice(this, EventArgs.Empty);			// 接口改为事件处理形式

            // 使设备重启后马上进入REDBOOT模式
            SelnoviaLog.WriteLog(MsgLevel.Debug, "Redboot Update Thread");
            // After the reset, status is set to Updating before the redboot update handler runs
            // with the original sender and arguments.
            Status = EnumStatus.Updating;
            // Update
            HandleContextMenuRedbootUpdate(sender, e);			// 接口改为事件处理形式
        }

        // 统一应用波特率等参数
        protected override void HandleApplyAllPorts(object sender, NumericEventArgs e)
        {
            try
            {
                int nInvalid = 0;
                // Unlocking is attempted first. If the device is still locked, the thrown message
                // takes the catch path, which logs, reports failure and reloads data from the
                // device.
                HandleContextMenuUnlockDevice(null, null);
                if (IsDeviceLocked())
                {
                    throw new Exception(m_Message4);
                }
                // Check UserInput
                foreach (ConfigDataBaseForm cf in m_ConfigForms)
                {
                    // Every form is checked, not only the first failing one, and each invalid form
                    // focuses its invalid control. Any failure returns before anything is
                    // committed or sent, and no result is reported.
                    if (!cf.CheckUserInputValidate())
                    {
                        nInvalid++;
                        cf.FocusOnInvalidControl();
                    }
                }
                if (nInvalid > 0)
                {
                    return;
                }

                foreach (ConfigDataBaseForm cf in m_ConfigForms)
                {
                    // Form values are committed into their data objects only after every form has
                    // passed validation.
                    cf.UpdateConfigData();
                }

                // The settings of port e.NumericValue are copied to every port in each per-port
                // collection. For example, a value of 0 spreads the first port's settings to all
                // ports.
                m_PortInfos.SetAllPorts(m_PortInfos.BaseInfo[e.NumericValue]);
                m_VComInfos.SetAllPorts(m_VComInfos.VComInfos[e.NumericValue]);
                m_DataModeInfos.SetAllPorts(m_DataModeInfos.DataModeInfos[e.NumericValue]);
                m_ControlModeInfos.SetAllPorts(m_ControlModeInfos.ControlModeInfos[e.NumericValue]);
                if (SupportRfc2217)
                {
                    m_PortRfc2217Infos.SetAllPorts(m_PortRfc2217Infos.PortInfos[e.NumericValue]);
                }

                // Every registered configuration item is sent in order. The first refused update
                // throws, so later items are not sent, and the catch block refreshes the data from
                // the device.
                foreach (ConfigDataBase info in m_ConfigData)
                {
                    if (!OnRequestUpdate(info))
                    {
                        throw new Exception(m_Message5);
                    }
                }
            }
            catch (Exception exp)
            {
                SelnoviaLog.LogException(exp, this.ToString());
                OnUpdateComplete(false);
                HandleContextMenuRefreshData(this, EventArgs.Empty);		// 恢复原始设置
                return;
            }

            // Reached only when every update succeeded.
            UpdateDeviceTreeNode();

            OnUpdateComplete(true);		// 更新结果提示

            // 如果控制面板在显示则更新控制面板
            if (m_Node != null)
            {
                // The device panel is refreshed only when m_Node is set.
                HandleDeviceFormDataChanged(this, EventArgs.Empty);		//  == dev form change ==
            }
        }

        #endregion 公共按钮事件 重载
        #endregion 本类新增私有或保护类型方法
    }
}
