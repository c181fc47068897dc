/*
 * Describes one device model by overriding a base device class with a fixed type code and name,
 * two Ethernet ports, one serial port, and no support for the three extra COM modes. Images are
 * loaded from embedded resources on first request and kept in static fields. Every instance
 * therefore shares one icon, one pin bitmap and one picture box.
 */
using System.Drawing;
using System.Windows.Forms;
using ObdaTia;

namespace EKI1361MB
{
    public class DeviceEKI1361MB:EKI1362.DeviceEKI1362
    {
        private static readonly ushort DEVICETYPE = 0x1261;
        private static readonly string DEVICETYPENAME = "EKI-1361-MB-AE";
        /// <summary>
        /// Static, so every instance returns this same node object.
        /// </summary>
        private static TreeNode m_TypeNode = new TreeNode(DEVICETYPENAME);
        private static Bitmap m_NodeIcon = null;
        private static Bitmap m_PinPicture = null;
        private static PictureBox m_TypeForm = null;

        public DeviceEKI1361MB()
            : base()
        {
        }

        public override ushort DeviceType
        {
            get { return DEVICETYPE; }
        }

        public override string DeviceTypeName
        {
            get { return DEVICETYPENAME; }
        }

        public override ushort EthRealAmount
        {
            get { return 2; }
        }

        public override ushort EthPortAmount
        {
            get { return 2; }
        }

        public override ushort ComPortAmount
        {
            get { return 1; }
        }

        public override TreeNode TypeNode
        {
            get { return DeviceEKI1361MB.m_TypeNode; }
        }

        public override Bitmap NodeIcon
        {
            get
            {
                if (m_NodeIcon == null)
                {
                    // Bitmap(Type, string) looks up a manifest resource under the type's
                    // namespace, for example "EKI1361MB.images.EKI.ico". Using this.GetType()
                    // makes a subclass search its own namespace instead.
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
                    m_PinPicture = new Bitmap(this.GetType(), "images.PIN-NEW.JPG");
                }
                return m_PinPicture;
            }
        }

        public override bool SupportVirtualCOM
        {
            get { return false; }
        }

        public override bool SupportUSDG
        {
            get { return false; }
        }

        public override bool SupportRVCOM
        {
            get { return false; }
        }

        /// <summary>
        /// Returns a new object rather than this, so each caller gets a separate instance of the
        /// same model.
        /// </summary>
        public override DeviceBase FactoryMethod()
        {
            return new DeviceEKI1361MB();
        }

        public override System.Windows.Forms.Control GetTypeForm()
        {
            // Built once and then reused; later calls get the same control.
            if (m_TypeForm == null)
            {
                m_TypeForm = new PictureBox();
                m_TypeForm.Image = new Bitmap(this.GetType(), "images.EKI-1361MB.jpg");
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                // Zoom keeps the aspect ratio while the size limits hold each side between 50 and
                // 440 pixels.
                m_TypeForm.MaximumSize = new System.Drawing.Size(440, 440);
                m_TypeForm.MinimumSize = new System.Drawing.Size(50, 50);
            }
            return m_TypeForm;
        }
    }
}
