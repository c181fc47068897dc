/*
 * Describes one device model that keeps the behavior of DeviceEKI5528EI and overrides only its
 * type code, name, port counts and images. The icon, pin picture and picture control are built on
 * first use from embedded resources and kept in static fields, so all instances of this model
 * share them. After the configuration data is set up, DHCP support is copied into the system info
 * before the base step runs.
 */
using System.Windows.Forms;
using JALBEBEXConfigNew;
using ObdaTia;
using System.Drawing;
using EKI5528EI;

namespace EKI5629CMB
{
	public class DeviceEKI5629CMB : DeviceEKI5528EI
	{
		private static readonly ushort DEVICETYPE = 0x5639;
        private static readonly string DEVICETYPENAME = "EKI-5629C-MB";
        /// <summary>
        /// Static, so every instance of this model returns the same tree node.
        /// </summary>
        private static TreeNode m_TypeNode = new TreeNode(DEVICETYPENAME);
        private static Bitmap m_NodeIcon = null;
        private static Bitmap m_PinPicture = null;
        private static PictureBox m_TypeForm = null;

        public DeviceEKI5629CMB() : base()
        {
        }

        public override ushort DeviceType { get { return DEVICETYPE; } }
        public override string DeviceTypeName { get { return DEVICETYPENAME; } }

        public override ushort EthRealAmount { get { return 8; } }
        public override ushort EthPortAmount { get { return 1; } }
        public override ushort ComboPortAmount { get { return 2; } }
        public override TreeNode TypeNode { get { return m_TypeNode; } }

        public override Bitmap NodeIcon
        {
            get
            {
                if (m_NodeIcon == null)
                {
                    // The resource is read only on the first access, and later calls return the
                    // cached bitmap.
                    m_NodeIcon = new Bitmap(GetType(), "images.EKI.ico");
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
                    m_PinPicture = new Bitmap(GetType(), "images.PIN-OLD.JPG");
                }
                return m_PinPicture;
            }
        }

        /// <summary>
        /// Each call gives a new instance, but the static images and node stay shared.
        /// </summary>
        public override DeviceBase FactoryMethod()
        {
            return new DeviceEKI5629CMB();
        }

        public override Control GetTypeForm()
        {
            if (m_TypeForm == null)
            {
                // The control is built once, so callers get the same PictureBox each time, and
                // adding it to a new parent takes it out of the old one.
                m_TypeForm = new PictureBox();
                m_TypeForm.Image = new Bitmap(GetType(), "images.EKI-5629C-MB.jpg");
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                m_TypeForm.MaximumSize = new System.Drawing.Size(440, 440);
                m_TypeForm.MinimumSize = new System.Drawing.Size(50, 50);
            }
            return m_TypeForm;
        }

        protected override void PostInitConfigData()
        {
            // These flags are only ever set to true here, never cleared, and the base step runs
            // afterwards with them in place.
            if (SupportDhcp == true)
            {
                m_SysInfo.SupportDHCP = true;
                m_SysInfo.SupportEthModeDhcp = true;
            }
            base.PostInitConfigData();
        }
    }
}
