/*
 * Describes one five-port switch model by overriding a base device class with a fixed type code,
 * name, port counts, shared lazily loaded images and a factory for new instances. During
 * configuration setup it enables DHCP flags and, on firmware 1.2 or newer, adds a
 * power-over-Ethernet block sized to the five physical ports before the base setup runs. The
 * images, tree node and picture box are static, so all instances of this model share them.
 */
using System.Windows.Forms;
using EKI5725;
using ObdaTia;
using System.Resources;
using JALBEBEXConfigNew;
using EKI5525;

namespace EKI5725P
{
    public class DeviceEKI5725P : DeviceEKI5725
    {
        public DeviceEKI5725P()
            : base()
        {
        }

        //攜帶此裝置的概要資訊
        public override ushort DeviceType { get { return DEVICETYPE; } }
        public override string DeviceTypeName { get { return DEVICETYPENAME; } }
        /// <summary>
        /// Five physical ports, which also sizes the power-over-Ethernet block, while the Ethernet
        /// port count reports one.
        /// </summary>
        public override ushort EthRealAmount { get { return 5; } }
        public override ushort EthPortAmount { get { return 1; } }
        public override ushort ComPortAmount { get { return 0; } }

        private static readonly ushort DEVICETYPE = 0x5705;
        private static readonly string DEVICETYPENAME = "EKI-5725P";

        private static TreeNode m_TypeNode = new TreeNode(DEVICETYPENAME);
        public override TreeNode TypeNode
        {
            get { return m_TypeNode; }
        }

        private static System.Drawing.Bitmap m_NodeIcon = null;
        public override System.Drawing.Bitmap NodeIcon
        {
            get
            {
                // The embedded resource is loaded on first access and cached in the static field,
                // so later calls return the same bitmap.
                if (m_NodeIcon == null)
                    m_NodeIcon = new System.Drawing.Bitmap(GetType(), "images.EKI.ico");
                return m_NodeIcon;
            }
        }

        private static System.Drawing.Bitmap m_PinPicture = null;
        public override System.Drawing.Bitmap PinPicture
        {
            get
            {
                if (m_PinPicture == null)
                    m_PinPicture = new System.Drawing.Bitmap(GetType(), "images.PIN-OLD.JPG");
                return m_PinPicture;
            }
        }

        public override DeviceBase FactoryMethod()
        {
            return new DeviceEKI5725P();
        }

        private static PictureBox m_TypeForm = null;
        public override System.Windows.Forms.Control GetTypeForm()
        {
            //建立
            if (m_TypeForm == null)
            {
                // Built only on the first call; every later caller gets this same control.
                m_TypeForm = new PictureBox();
                m_TypeForm.Image = new System.Drawing.Bitmap(GetType(), "images.EKI-5725P.jpg");
                // Zoom keeps the picture's aspect ratio while the control stays between 50 and 440
                // pixels.
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                m_TypeForm.MaximumSize = new System.Drawing.Size(440, 440);
                m_TypeForm.MinimumSize = new System.Drawing.Size(50, 50);
            }

            return m_TypeForm;
        }

        protected override void PostInitConfigData()
        {
            m_SysInfo.SupportDHCP = true;
            m_SysInfo.SupportEthModeDhcp = true;
            // SupportPoE reads the firmware version from m_SysInfo, so that data must already be
            // filled in here.
            if (SupportPoE)
            {
                m_PoEInfos = new PortPoeInfoV2(EthRealAmount);
                m_ConfigData.Add(m_PoEInfos);
            }
            // The base setup runs only after these flags and the extra block are in place.
            base.PostInitConfigData();
        }

        public override bool SupportPoE
        {
            get
            {
                if (m_SysInfo != null)
                {
                    // Firmware 1.2 or 2.0 gives true and 1.1 gives false; a null m_SysInfo also
                    // gives false.
                    if (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 2))
                        return true;
                }
                return false;
            }
        }        

    }
}
