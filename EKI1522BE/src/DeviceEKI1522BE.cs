/*
 * Describes one device model by overriding the inherited device members with a fixed type code and
 * name, port counts, and images read from embedded resources. The node, icons and picture box are
 * static, so all instances share them, and each image is loaded on first use.
 */
using System.Windows.Forms;
using System.Drawing;
using ObdaTia;

namespace EKI1522BE
{
    public class DeviceEKI1522BE : EKI1521BE.DeviceEKI1521BE
    {
        #region Class Members

        static readonly ushort DEVICETYPE = 46370;
        static readonly string DEVICETYPENAME = "EKI-1522-BE";

        /// <summary>
        /// Created once with the class, so TypeNode hands every instance the same node.
        /// </summary>
        static TreeNode m_TypeNode = new TreeNode(DEVICETYPENAME);

        static Bitmap m_NodeIcon = null;
        static Bitmap m_PinPicture = null;
        static PictureBox m_TypeForm = null;
        #endregion // Class Members

        // Constructors
        public DeviceEKI1522BE()
        {
        }

        #region DeviceBase Overidden Members

        public override ushort DeviceType      { get { return DEVICETYPE; } }
        public override string DeviceTypeName  { get { return DEVICETYPENAME; } }

        public override ushort   EthRealAmount { get { return 2; } } // number of real ethernet ports for this device
        public override ushort   EthPortAmount { get { return 2; } } // number of VIRTUAL ethernet ports for this device
        public override ushort   ComPortAmount { get { return 2; } } // number of com ports for this device

        // Node stuff
        public override TreeNode TypeNode { get { return m_TypeNode; } }

        public override Bitmap NodeIcon
        {
            get
            {
                // Bitmap(Type, string) reads the manifest resource named by the runtime type's
                // namespace plus this name, so a subclass in another namespace would look
                // elsewhere.
                if (m_NodeIcon == null)
                     m_NodeIcon = new Bitmap(GetType(), "images.EKI.ico");
                return m_NodeIcon;
            }
        }

        public override Bitmap PinPicture
        {
            get
            {
                if (m_PinPicture == null)
                    m_PinPicture = new Bitmap(GetType(), "images.PIN-OLD.JPG");
                return m_PinPicture;
            }
        }

        /// <summary>
        /// Returns a new instance on each call, so code holding one device can create more of the
        /// same model.
        /// </summary>
        public override DeviceBase FactoryMethod() { return new DeviceEKI1522BE(); }

        public override Control GetTypeForm()
        {
            // Only the first call builds the picture box, and every later caller gets that same
            // control.
            if (m_TypeForm == null)
            {
                m_TypeForm = new PictureBox();
                m_TypeForm.Image = new Bitmap(GetType(), "images.EKI-1522BE.jpg");
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                m_TypeForm.MaximumSize = new Size(440, 440);
                m_TypeForm.MinimumSize = new Size(50, 50);
            }
            return m_TypeForm;
        }

        #endregion
    }
}
