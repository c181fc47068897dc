/*
 * Describes one device model by overriding members of DeviceEKI1526CE with a fixed type code, name
 * and port counts. Its tree node, icon, pin picture and photo control are held in static fields,
 * so all instances share one copy of each, built on first request. FactoryMethod hands out new
 * instances of the same model.
 */
using System.Drawing;
using System.Windows.Forms;
using ObdaTia;

namespace EKI1526NLCE
{
    public class DeviceEKI1526NLCE : EKI1526CE.DeviceEKI1526CE
    {
        #region Variable declare
        private static Bitmap m_NodeIcon = null;
        private static Bitmap m_PinPicture = null;
        private static PictureBox m_TypeForm = null;
        private static readonly ushort DEVICETYPE = 0xC526;
        private static readonly string DEVICETYPENAME = "EKI-1526NL-CE";
        /// <summary>
        /// Created once when the type loads, so every instance returns the very same node object.
        /// </summary>
        private static System.Windows.Forms.TreeNode m_TypeNode = new System.Windows.Forms.TreeNode(DEVICETYPENAME);
        #endregion

        #region Contructor
        public DeviceEKI1526NLCE()
        {
        }
        #endregion
        #region Property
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
        public override ushort EthRealAmount
        {
            get
            {
                return 2;
            }
        }
        public override ushort EthPortAmount
        {
            get
            {
                return 2;
            }
        }
        public override ushort ComPortAmount
        {
            get
            {
                return 16;
            }
        }
        public override TreeNode TypeNode
        {
            get
            {
                return m_TypeNode;
            }
        }
        public override Bitmap NodeIcon
        {
            get
            {
                if (m_NodeIcon == null)
                {
                    // Bitmap(Type, string) looks up the embedded resource in the assembly and
                    // namespace of the runtime type, so a subclass instance would search its own
                    // namespace.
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
        public override DeviceBase FactoryMethod()
        {
            // Unlike the shared images and controls, each call yields a separate instance.
            return new EKI1526NLCE.DeviceEKI1526NLCE();
        }
        public override System.Windows.Forms.Control GetTypeForm()
        {
            // Built only on the first call; every later caller gets this same PictureBox with its
            // image.
            if (m_TypeForm == null)
            {
                m_TypeForm = new PictureBox();
                m_TypeForm.Image = new Bitmap(this.GetType(), "images.EKI-1526NLCE.jpg");
                // Zoom scales the photo keeping its aspect ratio, within a box between 50 and 440
                // pixels square.
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                m_TypeForm.MaximumSize = new Size(440, 440);
                m_TypeForm.MinimumSize = new Size(50, 50);
            }
            return m_TypeForm;
        }
        #endregion
    }
}
