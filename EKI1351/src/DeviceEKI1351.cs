/*
 * Defines one device model for the configuration tool by overriding DeviceBase. It supplies fixed
 * port counts, feature flags gated on the firmware version in m_SysInfo, statically cached
 * pictures, and three extra wireless tab pages on the network port form. InitConfigData creates
 * one WirelessInfoV2 that all three wireless pages share, plus an access point list kept outside
 * m_ConfigData. GetEthPortForm adds the tabs by caption, and GetEthPortFormTabPage builds each
 * wireless page lazily by matching that same caption, so the captions from LoadLanguage must be
 * settled before the first form is built. A site survey request from the basic page runs through
 * HandleRequestSiteSurvey, which queries the device and hands the result back to that page.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SelbeVex;
using JALBEBEXConfigNew;
using JALBEBEXConfigBase;
using ObdaTia;
using System.Net.NetworkInformation;

namespace EKI1351
{
    public class DeviceEKI1351 : DeviceBase
    {
        /// <summary>
        /// Language section for the wireless captions. It is static, so loading it on one instance
        /// updates the captions for every instance.
        /// </summary>
        protected static SelnoviaDataNode m_WlanLanguageDataNode = null;
        /// <summary>
        /// Default English tab captions. LoadLanguage replaces them, and the same strings serve as
        /// tab keys in both GetEthPortForm and GetEthPortFormTabPage.
        /// </summary>
        protected static string m_TabWlanBasicCaption = "WLAN Basic";
        protected static string m_TabWlanAuthenticationCaption = "WLAN Authentication";
        protected static string m_TabWlanAdvancedCaption = "WLAN Advanced";

        private const UInt16 DEVICETYPE = 0x1351;
        private static readonly UInt16 DEVICEGROUP = 0x0000;
        private const string DEVICETYPENAME = "EKI-1351";

        /// <summary>
        /// One tree node shared by all instances of this model and returned from TypeNode.
        /// </summary>
        private static TreeNode m_TypeNode = new TreeNode (DEVICETYPENAME);
        /// <summary>
        /// Pictures are loaded from embedded resources on first use and cached statically, so every
        /// instance of this model reuses the same Bitmap and PictureBox objects.
        /// </summary>
        private static System.Drawing.Bitmap m_NodeIcon = null;
        private static System.Drawing.Bitmap m_PinPicture = null;
        private static PictureBox m_TypeForm = null;

        /// <summary>
        /// One slot per Ethernet port, filled lazily by GetEthPortFormTabPage. With EthPortAmount
        /// at 1, only index 0 is valid.
        /// </summary>
        protected WirelessInfoConfigForm[] m_WlanBasicForm;
        protected WirelessAuthenticationConfigForm[] m_WlanAuthenticationForm;
        protected WirelessAdvancedConfigForm[] m_WlanAdvancedForm;
        /// <summary>
        /// A single wireless settings object shared by the basic, authentication and advanced
        /// pages.
        /// </summary>
        protected WirelessInfoV2 m_WirelessInfo;
        /// <summary>
        /// Access point list filled by a site survey query. It is not added to m_ConfigData.
        /// </summary>
        protected AccessPointListInfoV2 m_WirelessAPListInfo;

        public DeviceEKI1351() :      
            base()   
        {
            // EthPortAmount is a constant override, so calling it from the constructor gives 1
            // even before any fields are set.
            m_WlanBasicForm = new WirelessInfoConfigForm[EthPortAmount];
            m_WlanAuthenticationForm = new WirelessAuthenticationConfigForm[EthPortAmount];
            m_WlanAdvancedForm = new WirelessAdvancedConfigForm[EthPortAmount];
        }

        //----- Override DeviceInfo Property -----
        public override UInt16 DeviceGroup
        {
            get { return DEVICEGROUP; }
        }

        public override UInt16 DeviceType
        {
            get { return DEVICETYPE; }
        }

        public override string DeviceTypeName
        {
            get { return DEVICETYPENAME; }
        }
        public override UInt16 LanPortAmount
        {
            get { return 0; }
        }
        public override UInt16 EthRealAmount
        {
            get { return 1; }
        }
        public override UInt16 EthPortAmount
        {
            get { return 1; }
        }
        public override UInt16 ComPortAmount
        {
            get { return 1; }
        }
        public override UInt16 FiberPortAmount
        {
            get { return 0; }
        }
        public override UInt16 SFPPortAmount
        {
            get { return 0; }
        }
        public override UInt16 ComboPortAmount
        {
            get { return 0; }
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
                    // Bitmap(Type, string) resolves the resource name relative to the namespace of
                    // the runtime type, so a subclass in another namespace would look for the
                    // image there.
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

        protected override Boolean AppendInformationAfterImageFile
        {
            get { return false; }
        }

        public override Boolean SupportRestoreDefault
        {
            get
            {
                return true;
            }
        }

        public override Boolean SupportWebConfig
        {
            get
            {
                // Without system info, every feature flag in this class reports false.
                if (m_SysInfo != null)
                {
                    // The minor version is compared in hex: 0x0014 is 20. So major 1 with minor 20
                    // or more, or any major above 1, enables web config, while major 1 with minor
                    // 19 does not.
                    if (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 0x0014))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public override Boolean SupportPortDataBufferSize
        {
            get
            {
                if (m_SysInfo != null)
                {
                    // 0x0017 is 23. The later checks use 0x0018 (24) and 0x001B (27), so these
                    // features turn on progressively later within major version 1.
                    if (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 0x0017))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public override Boolean SupportPortDisableDefault
        {
            get
            {
                if (m_SysInfo != null)
                {
                    if (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 0x0017))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public override Boolean SupportPortManualFIFOWriteSize
        {
            get
            {
                if (m_SysInfo != null)
                {
                    if (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 0x0018))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public override Boolean SupportDhcp
        {
            get
            {
                if (m_SysInfo != null)
                {
                    if (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 0x0014))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public override Boolean SupportUsdgTcpAutoConnect
        {
            get
            {
                if (m_SysInfo != null)
                {
                    if (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 0x001B))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public override Boolean SupportPeerChooseSocketPort
        {
            get
            {
                if (m_SysInfo != null)
                {
                    // Unlike the checks above, a major of 0xFF is excluded here, and with major 1
                    // the minor must reach 0x001D (29). For example, major 2 passes, while major
                    // 0xFF fails whatever the minor.
                    if (m_SysInfo.wFWVMajor > 1 && m_SysInfo.wFWVMajor != 0xFF 
                        || m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 0x001D)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public override Boolean SupportPortRTSDTRStatset
        {
            get
            {
                if (m_SysInfo != null)
                {
                    if (m_SysInfo.wFWVMajor > 1 && m_SysInfo.wFWVMajor != 0xFF 
                        || m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 0x001D)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public override Boolean SupportPackageProcess
        {
            get
            {
                if (m_SysInfo != null)
                {
                    if (m_SysInfo.wFWVMajor > 1 && m_SysInfo.wFWVMajor != 0xFF 
                        || m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 0x001D)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public override Boolean SupportVCOMPackageProcess
        {
            get
            {
                if (m_SysInfo != null)
                {
                    if (m_SysInfo.wFWVMajor > 1 && m_SysInfo.wFWVMajor != 0xFF 
                        || m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 0x001D)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public override Boolean SupportVcomMultiPackage
        {
            get
            {
                if (m_SysInfo != null)
                {
                    // The threshold here is decimal 32, above the 0x001D (29) used by the
                    // neighbouring flags.
                    if (m_SysInfo.wFWVMajor > 1 && m_SysInfo.wFWVMajor != 0xFF 
                        || m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 32)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public override Boolean SupportAnyBaudRate
        {
            get
            {
                if (m_SysInfo != null)
                {
                    // Decimal 30, one minor version after 0x001D.
                    if (m_SysInfo.wFWVMajor > 1 && m_SysInfo.wFWVMajor != 0xFF 
                        || m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 30)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public override DeviceBase FactoryMethod()
        {
            return new DeviceEKI1351();
        }

        public override Control GetTypeForm()
        {
            // The picture control is built once and shared. The size limits keep the zoomed image
            // between 50 and 440 pixels on each side.
            if (m_TypeForm == null)
            {
                m_TypeForm = new PictureBox();
                m_TypeForm.Image = new Bitmap(this.GetType(), "images.EKI-1351_B.jpg");
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                m_TypeForm.MaximumSize = new Size(440, 440);
                m_TypeForm.MinimumSize = new Size(50, 50);
            }
            return m_TypeForm;
        }

        public override ConfigDataBaseForm GetEthPortForm(Int32 index)
        {
            // Returns null while forms are locked, so callers must handle a missing form.
            if (FormLocked) return null;

            // The container and its four tabs are created once per port index and reused
            // afterwards.
            if (m_SingleEthPortForms[index] == null)
            {
                m_SingleEthPortForms[index] = new SingleEthernetConfigContainerForm(this);
                SingleEthernetConfigContainerForm eth = m_SingleEthPortForms[index];
                // The captions added here are the keys GetEthPortFormTabPage matches with ==, so
                // both methods must see the same caption strings.
                eth.AddTabPage(m_TabEthPortBasicCaption);
                eth.AddTabPage(m_TabWlanBasicCaption);
                eth.AddTabPage(m_TabWlanAuthenticationCaption);
                eth.AddTabPage(m_TabWlanAdvancedCaption);
                eth.SetFormData(index);

            }

            return m_SingleEthPortForms[index];
        }

        public override ConfigDataBaseForm GetEthPortFormTabPage(string caption, Int32 index)
        {
            // Captions are compared by value. Any caption that does not match a wireless tab falls
            // through to the base class.
            if (caption == m_TabWlanBasicCaption)
            {
                if (m_WlanBasicForm[index] == null)
                {
                    m_WlanBasicForm[index] = new WirelessInfoConfigForm(this);
                    // Only the basic page receives the port index, and only it subscribes to site
                    // survey requests.
                    m_WlanBasicForm[index].SetFormData(m_WirelessInfo, index);
                    m_WlanBasicForm[index].RefreshSiteSurvey += new NumericEventHandler(HandleRequestSiteSurvey);
                    // The null guard means each page is added to m_ConfigForms once, so repeated
                    // calls do not register duplicates.
                    m_ConfigForms.Add(m_WlanBasicForm[index]);
                }
                
                return m_WlanBasicForm[index];
            }
            else if (caption == m_TabWlanAuthenticationCaption)
            {
                if(m_WlanAuthenticationForm[index] == null)
                {
                    m_WlanAuthenticationForm[index] = new WirelessAuthenticationConfigForm(this);
                    // The authentication and advanced pages bind to the same m_WirelessInfo object
                    // as the basic page.
                    m_WlanAuthenticationForm[index].SetFormData(m_WirelessInfo);
                    m_ConfigForms.Add(m_WlanAuthenticationForm[index]);
                }
                
                return m_WlanAuthenticationForm[index];
            }
            else if (caption == m_TabWlanAdvancedCaption)
            {
                if (m_WlanAdvancedForm[index] == null)
                {
                    m_WlanAdvancedForm[index] = new WirelessAdvancedConfigForm(this);
                    m_WlanAdvancedForm[index].SetFormData(m_WirelessInfo);
                    m_ConfigForms.Add(m_WlanAdvancedForm[index]);
                }
                return m_WlanAdvancedForm[index];
            }
            else
                return base.GetEthPortFormTabPage(caption, index);
        }

        public override string GetNetPrefix(int index)
        {
            // Returns the wireless prefix whatever the index.
            return WlanPrefix;
        }

        protected override void LoadLanguage()
        {
            base.LoadLanguage();
            // Each caption lookup passes the current caption to GetString as its default value.
            m_WlanLanguageDataNode = SelnoviaLanguage.GetDataNode("DeviceBaseWLAN");
            m_TabWlanBasicCaption = m_WlanLanguageDataNode["TabWlanBasicCaption"].GetString(m_TabWlanBasicCaption);
            m_TabWlanAuthenticationCaption = m_WlanLanguageDataNode["TabWlanAuthenticationCaption"].GetString(m_TabWlanAuthenticationCaption);
            m_TabWlanAdvancedCaption = m_WlanLanguageDataNode["TabWlanAdvancedCaption"].GetString(m_TabWlanAdvancedCaption);
        }

        protected override void InitConfigData()
        {
            base.InitConfigData();

            // In lite mode the data mode settings and the timeout and frame break limits below are
            // skipped. Wireless settings are created in both modes.
            if (!SelnoviaWork.GetInstance().LiteMode)
            {
                m_DataModeInfos = new PortDataModeInfoV2((uint)ComPortAmount, false);
                m_ConfigData.Add(m_DataModeInfos);

                // Idle timeouts cannot be disabled and are bounded to 10..255. Frame breaks have a
                // floor of 50.
                m_VComInfos.AllowDisableHostIdleTimeout = false;
                m_VComInfos.MaxHostIdleTimeout = 255;
                m_VComInfos.MinHostIdleTimeout = 10;
                m_VComInfos.MinFrameBreak = 50;
                
                
                m_DataModeInfos.AllowDisableDataIdleTimeout   = false;
                m_DataModeInfos.MaxDataIdleTimeout   = 255;
                m_DataModeInfos.MinDataIdleTimeout   = 10;
                // The TCP response timeout range is 100..65535, so the upper bound is the largest
                // 16-bit unsigned value.
                m_DataModeInfos.MaxTCPResponseTimeout   = 65535;
                m_DataModeInfos.MinTCPResponseTimeout   = 100;
                m_DataModeInfos.MinTCPFrameBreak   = 50;
                m_DataModeInfos.MinUDPFrameBreak   = 50;
                

                m_ControlModeInfos.AllowDisableDataIdleTimeout = false;
                m_ControlModeInfos.MaxDataIdleTimeout = 255;
                m_ControlModeInfos.MinDataIdleTimeout = 10;
            }

            // The wireless settings are listed in m_ConfigData with the other config data, whereas
            // the access point list below is only filled on demand by HandleRequestSiteSurvey.
            m_WirelessInfo = new WirelessInfoV2();
            m_ConfigData.Add(m_WirelessInfo);

            m_WirelessAPListInfo = new AccessPointListInfoV2();
        }

        protected override void PostInitConfigData()
        {
            // SupportDhcp is false when m_SysInfo is null, so m_SysInfo is only dereferenced when
            // it exists. The flags are set before the base post-initialisation runs.
            if (SupportDhcp)
            {
                m_SysInfo.SupportDHCP = true;
                m_SysInfo.SupportEthModeDhcp = true;
            }
            base.PostInitConfigData();
        }

        protected override void HandleConfigDataRequestQuery(object sender, EventArgs e)
        {

            ConfigDataBase cfgData = sender as ConfigDataBase;
            // Forwards any config data object's query as a generic QUERY_REQUEST. The sender
            // becomes null if it is not a ConfigDataBase.
            OnRequestQuery(cfgData, (UInt16)BasicOperationType.QUERY_REQUEST, -1);
                

         }

        private void HandleRequestSiteSurvey(object sender, NumericEventArgs e)
        {
            // The event value is used as the port index into m_WlanBasicForm.
            Int32 index = e.NumericValue;
            // The list is pushed to the page only when the query returns true. On failure the page
            // is left unchanged.
            if (OnRequestQuery(m_WirelessAPListInfo, (UInt16)WirelessOperationType.SITE_SURVEY_REQUEST, -1))
            {
                WirelessInfoConfigForm form = m_WlanBasicForm[index];
                // Guards against there being no basic page for that index.
                if (form != null)
                {
                    form.OnSiteSurveyListRefreshed(m_WirelessAPListInfo);
                }
            }
        }


    }
}
