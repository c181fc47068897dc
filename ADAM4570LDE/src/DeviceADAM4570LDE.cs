/*
 * Overrides the ADAM-4570L base device to report this model's type code, name and port counts, and
 * supplies its tree node and images. The images and the picture box are kept in static fields and
 * built on first access, so every instance shares one copy.
 */
using System.Windows.Forms;
using System.Drawing;
using ADAM4570L;
using ObdaTia;

namespace ADAM4570LDE
{
    public class DeviceADAM4570LDE : DeviceADAM4570L
    {
        private const ushort DEVICETYPE = 0xE570;
        private const string DEVICETYPENAME = "ADAM-4570L-DE";
        private static TreeNode m_TypeNode = new TreeNode("ADAM-4570L-DE");
        private static Bitmap m_NodeIcon = null;
        private static Bitmap m_PinPicture = null;
        private static PictureBox m_TypeForm = null;

        public DeviceADAM4570LDE() { }

        public override ushort DeviceType { get { return DEVICETYPE; } }
        public override string DeviceTypeName { get { return DEVICETYPENAME; } }
        public override ushort EthRealAmount { get { return 1; } }
        public override ushort EthPortAmount { get { return 1; } }
        public override ushort ComPortAmount { get { return 2; } }
        public override TreeNode TypeNode { get { return m_TypeNode; } }
        public override Bitmap NodeIcon {
            get
            {
                if (m_NodeIcon == null)
                {
                    // Bitmap(Type, string) loads the embedded resource named by the type's
                    // namespace plus this path, here ADAM4570LDE.images.ADAM-4570L-DE.ico.
                    m_NodeIcon = new Bitmap(GetType(), "images.ADAM-4570L-DE.ico");
                }
                return m_NodeIcon;
            }
        }
        public override Bitmap PinPicture {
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
        /// Each call returns a separate instance, but the node, images and picture box stay shared.
        /// </summary>
        public override DeviceBase FactoryMethod() { return new DeviceADAM4570LDE(); }

        public override Control GetTypeForm()
        {
            if (m_TypeForm == null)
            {
                // Later calls return this same control, which keeps the picture's aspect ratio and
                // stays between 50 and 440 pixels per side.
                m_TypeForm = new PictureBox();
                m_TypeForm.Image = new Bitmap(GetType(), "images.ADAM-4570L-DE.jpg");
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                m_TypeForm.MaximumSize = new Size(440, 440);
                m_TypeForm.MinimumSize = new Size(50, 50);
            }
            return m_TypeForm;
        }
    }
}
