/*
 * Describes one switch model to the configuration tool by overriding the base device class with a
 * fixed type code and name, port counts, and images loaded from embedded resources. The images and
 * the tree node are static, so every instance shares them. Each image is built on first request
 * and then reused. Before the inherited post-initialization runs, the automatic address flags are
 * switched on for units that report support.
 */
namespace EKI5729FPN
{
    using EKI5528EI;
    using JALBEBEXConfigNew;
    using ObdaTia;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    public class DeviceEKI5729FPN : DeviceEKI5528EI
    {
        private static readonly ushort DEVICETYPE = 22361;
        private static readonly string DEVICETYPENAME = "EKI-5729F-PN";
        private static Bitmap m_NodeIcon;
        private static Bitmap m_PinPicture;
        private static System.Windows.Forms.TreeNode m_TypeNode = new System.Windows.Forms.TreeNode(DEVICETYPENAME);
        private static PictureBox m_TypeForm;

        public DeviceEKI5729FPN()
        {
        }

        /// <summary>
        /// Each call gives a fresh instance, which still shares the static images and tree node
        /// with all others.
        /// </summary>
        public override DeviceBase FactoryMethod()
        {
            return new DeviceEKI5729FPN();
        }

        public override Control GetTypeForm()
        {
            // Built once on the first call; later calls from any instance return the same control.
            if (m_TypeForm == null)
            {
                m_TypeForm = new PictureBox();
                // The bitmap comes from a resource embedded in the assembly, named relative to the
                // namespace of the runtime type.
                m_TypeForm.Image = new Bitmap(base.GetType(), "images.EKI-5729F-PN.jpg");
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                // Zoom scales the image to fit while keeping its aspect ratio, within 50 to 440
                // pixels each way.
                m_TypeForm.MaximumSize = new Size(440, 440);
                m_TypeForm.MinimumSize = new Size(50, 50);
            }
            return m_TypeForm;
        }

        protected override void PostInitConfigData()
        {
            // The flags are set before the base post-initialization runs, so they are already in
            // place for it; without support they keep their existing values.
            if (base.SupportDhcp)
            {
                base.m_SysInfo.SupportDHCP = true;
                base.m_SysInfo.SupportEthModeDhcp = true;
            }
            base.PostInitConfigData();
        }

        public override ushort DeviceType
        {
            get
            {
                return DEVICETYPE;
            }
        }

        public override string DeviceTypeName
        {
            get
            {
                return DEVICETYPENAME;
            }
        }

        public override ushort EthPortAmount
        {
            get
            {
                return 1;
            }
        }

        public override ushort EthRealAmount
        {
            get
            {
                return 8;
            }
        }

        public override Bitmap NodeIcon
        {
            get
            {
                if (m_NodeIcon == null)
                {
                    m_NodeIcon = new Bitmap(base.GetType(), "images.EKI.ico");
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
                    m_PinPicture = new Bitmap(base.GetType(), "images.PIN-OLD.JPG");
                }
                return m_PinPicture;
            }
        }

        public override ushort SFPPortAmount
        {
            get
            {
                return 2;
            }
        }

        public override System.Windows.Forms.TreeNode TypeNode
        {
            get
            {
                return m_TypeNode;
            }
        }
    }
}
