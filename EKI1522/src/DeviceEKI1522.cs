using System;
using System.Windows.Forms;
using System.Drawing;

namespace EKI1522
{
    public class DeviceEKI1522 : EKI1521.DeviceEKI1521
    {
        private const UInt16 DEVICETYPE = 5410;
        private const string DEVICETYPENAME = "EKI-1522";

        /// <summary>
        /// Static members are shared by every instance, so this tree node and the cached images
        /// below are created once and then handed to every caller.
        /// </summary>
        static TreeNode m_TypeNode = new TreeNode("EKI-1522");
        static Bitmap m_NodeIcon = null;
        static Bitmap m_PinPicture = null;
        static PictureBox m_TypeForm = null;

        public override UInt16 DeviceType
        {
            get { return DEVICETYPE; }
        }
        public override string DeviceTypeName
        {
            get { return DEVICETYPENAME; }
        }
        /// <summary>
        /// Both the real and the listed Ethernet counts are two here, matching the two serial ports
        /// reported below.
        /// </summary>
        public override UInt16 EthRealAmount
        {
            get { return 2; }
        }
        public override UInt16 EthPortAmount
        {
            get { return 2; }
        }
        public override UInt16 ComPortAmount
        {
            get { return 2; }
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
                    // The resource name is resolved against the namespace of the runtime type, and
                    // the bitmap is loaded only on first access.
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

        /// <summary>
        /// Returns a new instance rather than this one, so each call yields a separate device
        /// object.
        /// </summary>
        public override ObdaTia.DeviceBase FactoryMethod()
        {
            return new DeviceEKI1522();
        }

        public override Control GetTypeForm()
        {
            // One PictureBox is built on the first call and reused afterwards; a WinForms control
            // has one parent, so adding it elsewhere moves it.
            if (m_TypeForm == null)
            {
                m_TypeForm = new PictureBox();
                m_TypeForm.Image = new Bitmap(this.GetType(), "images.EKI-1522_B.jpg");
                // Zoom keeps the picture's aspect ratio while the control is sized between 50 and
                // 440 pixels per side.
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                m_TypeForm.MaximumSize = new Size(440, 440);
                m_TypeForm.MinimumSize = new Size(50, 50);
            }
            return m_TypeForm;
        }

    }
}
