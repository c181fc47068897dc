/*
 * Describes one device model to the configuration utility. It inherits from another model and
 * overrides the capability properties with fixed port counts and feature flags. It also supplies
 * embedded images that load on first use. Settings pages are built the first time each Ethernet
 * port asks for one: port 0 gets a WAN page and every other port gets an Ethernet page. Each page
 * is filled from the shared system and Ethernet info and added to m_ConfigForms. InitConfigData
 * creates the configuration records, and PostInitConfigData then changes m_SysInfo, so it depends
 * on that record already existing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using ObdaTia;
using JALBEBEXConfigNew;
using EKI1221BE;

namespace EKI1222RCE
{
	public class DeviceEKI1222RCE : DeviceEKI1221BE
	{
		private static readonly UInt16 DEVICETYPE = 0x1A22;
		private static readonly string DEVICETYPENAME = "EKI-1222R-CE";

		/// <summary>
		/// These images are static, so every instance shares one icon and one pin picture, each
		/// loaded once.
		/// </summary>
		private static Bitmap m_NodeIcon = null;
        private static Bitmap m_PinPicture = null;

		/// <summary>
		/// A single static tree node is shared by every instance of this model.
		/// </summary>
		private static TreeNode m_TypeNode = new TreeNode(DEVICETYPENAME);

        /// <summary>
        /// The product picture box is static as well, so every instance returns the same control.
        /// </summary>
        private static PictureBox m_TypeForm = null;

        /// <summary>
        /// Each instance has its own WAN page for port 0, created once by GetEthPortFormTabPage.
        /// </summary>
        protected SingleWanConfigForm m_WanBasicForm = null;

		public DeviceEKI1222RCE()
		{
		}

		#region "Properties"
		public override UInt16 DeviceType { get { return DEVICETYPE;  } }
		public override string DeviceTypeName { get { return DEVICETYPENAME; } }
		public override UInt16 EthRealAmount { get { return 2; } }
		public override UInt16 EthPortAmount { get { return 2; } }
        public override UInt16 ComPortAmount { get { return 2; } }
        public override bool SupportLock { get { return false; } }
        public override bool SupportDhcpTimeout { get { return false; } }
        public override bool SupportDns { get { return false; } }
        public override bool SupportWan { get { return true; } }
        public override bool SupportFavorite { get { return false; } }
        public override bool SupportFirmwareUpdate { get { return false; } }
        public override bool SupportWebConfig { get { return true; } }
        
        public override bool SupportVirtualCOM { get { return true; } }
        public override bool SupportSSLVCOM { get { return true; } }
        public override bool SupportRVCOM { get { return false; } }

        public override bool SupportComPortTypeSetting { get { return false; } }

        public override TreeNode TypeNode { get { return m_TypeNode; } }
        public override Bitmap NodeIcon
        {
            get
            {
                if (m_NodeIcon == null)
                {
                    // Loads a manifest resource found through the namespace of the runtime type.
                    m_NodeIcon = new Bitmap(this.GetType(), @"images.EKI.ico");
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
                    m_PinPicture = new Bitmap(this.GetType(), @"images.PIN-OLD.JPG");
                }
                return m_PinPicture;
            }
        }
		#endregion

		#region "Methods"
		/// <summary>
		/// Creates a new instance of the same model from an existing one.
		/// </summary>
		public override DeviceBase FactoryMethod()
		{
			return new DeviceEKI1222RCE();
        }

        public override Control GetTypeForm()
        {
            if (m_TypeForm == null)
            {
                m_TypeForm = new PictureBox();
                // The picture zooms to fit and stays between 50 and 440 pixels on each side.
                m_TypeForm.Image = new Bitmap(this.GetType(), @"images.EKI-1222RCE.jpg");
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                m_TypeForm.MaximumSize = new Size(440, 440);
                m_TypeForm.MinimumSize = new Size(50, 50);
            }

            return m_TypeForm;
        }
        /// <summary>
        /// Port 0 uses the WAN prefix and any other index uses the Ethernet prefix; for example,
        /// index 1 returns EthPrefix.
        /// </summary>
        public override string GetNetPrefix(int index)
        {
            if (index == 0)
            {
                return base.EthWanPrefix;
            }
            else
            {
                return base.EthPrefix;
            }
        }
		/// <summary>
		/// Only the basic Ethernet-port caption produces a page, and any other caption returns
		/// null. Later calls return the cached page, so SetFormData and the add to m_ConfigForms
		/// happen only once per port.
		/// </summary>
		public override ConfigDataBaseForm GetEthPortFormTabPage(string caption, int index)
		{
            if (caption == DeviceBase.m_TabEthPortBasicCaption)
            {
                if (index == 0)
                {
                    if (m_WanBasicForm == null)
                    {
                        m_WanBasicForm = new SingleWanConfigForm(this);
                        m_WanBasicForm.SetFormData(m_SysInfo, m_EthInfos, null, index);
                        m_ConfigForms.Add(m_WanBasicForm);
                    }

                    return m_WanBasicForm;
                }
                else
                {
                    // Every index except 0 takes this path; for example, index 1 gets an Ethernet
                    // page cached in slot 1.
                    if (m_EthBasicForm[index] == null)
                    {
                        m_EthBasicForm[index] = new SingleEthernetConfigForm(this);
                        m_EthBasicForm[index].SetFormData(m_SysInfo, m_EthInfos, null, index);
                        m_ConfigForms.Add(m_EthBasicForm[index]);
                    }

                    return m_EthBasicForm[index];
                }
            }

            return null;
		}
		protected override void InitConfigData()
		{
            // Each record is sized from the port counts, which gives two Ethernet entries and two
            // monitor entries for this model.
            m_SysInfo = new SysInfoV2((UInt32)EthPortAmount);
            m_ConfigData.Add(m_SysInfo);

            m_EthInfos = new EthernetBaseInfoV2((UInt32)EthPortAmount);
            m_ConfigData.Add(m_EthInfos);

            m_MonitorInfos = new PortMonitorInfoV2((UInt32)ComPortAmount);
            m_ConfigData.Add(m_MonitorInfos);
		}
        protected override void PostInitConfigData()
        {
            // DHCP stays supported, while the DHCP, BOOTP and combined Ethernet modes are all
            // switched off.
            m_SysInfo.SupportDHCP = true;
            m_SysInfo.SupportEthModeDhcp = false;
            m_SysInfo.SupportEthModeBootp = false;
            m_SysInfo.SupportEthModeDhcpBootp = false;
        }
		#endregion
	}
}
