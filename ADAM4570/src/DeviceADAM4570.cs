/*
 * Describes the ADAM-4570 device variant by overriding the inherited ADAM-4571 device with its own
 * type code, name and port counts (one Ethernet, two serial). Its images and preview control are
 * static, so every instance shares them. Each is created on first use.
 */
using System.Windows.Forms;
using System.Drawing;

namespace ADAM4570
{
    public class DeviceADAM4570 : ADAM4571.DeviceADAM4571
    {
        #region Members
        private const ushort DEVICETYPE = 17776;
        private const string DEVICETYPENAME = "ADAM-4570";
        /// <summary>
        /// Static, so the TypeNode of every instance returns this same node object.
        /// </summary>
        private static TreeNode m_TypeNode = new TreeNode("ADAM-4570");
        private static Bitmap m_NodeIcon = null;
        private static Bitmap m_PinPicture = null;
        private static PictureBox m_TypeForm = null;
        #endregion

        #region Constructors
        public DeviceADAM4570()
            : base()
        {

        }
        #endregion

        #region Overrides
        public override ushort DeviceType
        {
            get { return DEVICETYPE; }
        }

        public override string DeviceTypeName
        {
            get { return DEVICETYPENAME; }
        }

        public override ushort EthPortAmount
        {
            get { return 1; }
        }

        public override ushort ComPortAmount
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
                // The icon is loaded once from an embedded resource in this type's assembly. The
                // resource name is resolved against this type's namespace, and the bitmap is
                // cached for all instances.
                if (m_NodeIcon == null)
                {
                    m_NodeIcon = new Bitmap(this.GetType(), "images.ADAM-4570.ico");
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

        public override ObdaTia.DeviceBase FactoryMethod()
        {
            // Unlike the shared images, each call returns a new device.
            return new DeviceADAM4570();
        }

        public override Control GetTypeForm()
        {
            // The one picture box is reused on every call. A WinForms control has one parent, so
            // adding it to another container moves it.
            if (m_TypeForm == null)
            {
                m_TypeForm = new PictureBox();
                m_TypeForm.Image = new Bitmap(this.GetType(), "images.ADAM-4570.jpg");
                // Zoom keeps the image's aspect ratio while it is scaled within the size limits
                // below.
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                m_TypeForm.MaximumSize = new Size(440, 440);
                m_TypeForm.MinimumSize = new Size(50, 50);
            }
            return m_TypeForm;
        }
        #endregion
    }

}
