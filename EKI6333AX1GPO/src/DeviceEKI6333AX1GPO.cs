/*
 * Describes one device model by overriding the inherited model's type code, name, port counts and
 * pictures, while keeping the rest of its behaviour. Static fields hold the tree node and the
 * images, so every instance shares one copy. The icon, pin picture and product picture are loaded
 * from embedded resources on first request and reused after that.
 */
using System.Drawing;
using System.Windows.Forms;



namespace EKI6333AX1GPO
{
    public class DeviceEKI6333AX1GPO : EKI6333AC1GPO.DeviceEKI6333AC1GPO
    {
        private static readonly ushort DEVICETYPE = 0x633D;        // 25405
        private static readonly string DEVICETYPENAME = "EKI-6333AX-1GPO";
        /// <summary>
        /// Built once, when the type loads, so every instance returns the same tree node.
        /// </summary>
        private static TreeNode m_TypeNode = new TreeNode(DEVICETYPENAME);


        private static Bitmap m_NodeIcon;
        private static Bitmap m_PinPicture;
        private static PictureBox m_TypeForm;


        public DeviceEKI6333AX1GPO()
            : base()
        { }

        public override ushort DeviceType
        {
            get { return DEVICETYPE; }
        }
        public override string DeviceTypeName
        {
            get { return DEVICETYPENAME; }
        }
        /// <summary>
        /// This model has no LAN ports and one Ethernet port, which is reported both as real and as
        /// total.
        /// </summary>
        public override ushort LanPortAmount
        {
            get { return 0; }
        }
        public override ushort EthRealAmount
        {
            get { return 1; }
        }
        public override ushort EthPortAmount
        {
            get { return 1; }
        }


        /// <summary>
        /// Returns an instance of this model rather than of the inherited one.
        /// </summary>
        public override ObdaTia.DeviceBase FactoryMethod()
        {
            return new DeviceEKI6333AX1GPO();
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
                    // Resolves the resource name against this type's namespace and assembly.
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
        /// <summary>
        /// One PictureBox is shared by all instances, and Zoom keeps the image's aspect ratio
        /// within the 50 to 440 pixel bounds.
        /// </summary>
        public override Control GetTypeForm()
        {
            if (m_TypeForm == null)
            {
                m_TypeForm = new PictureBox();
                m_TypeForm.Image = new Bitmap(this.GetType(), "images.EKI-6333AX-1GPO.png");
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                m_TypeForm.MaximumSize = new Size(440, 440);
                m_TypeForm.MinimumSize = new Size(50, 50);
            }

            return m_TypeForm;
        }

    }
}
