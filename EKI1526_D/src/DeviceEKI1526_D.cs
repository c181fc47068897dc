/*
 * Describes one device model on top of DeviceEKI1521BE by overriding its type code, name, port
 * counts and feature flags with fixed values. Images are read from embedded resources on first use
 * and cached in static fields, so every instance shares the same bitmaps, tree node and picture
 * control. FactoryMethod gives callers separate device objects that still share those cached
 * visuals.
 */
using System.Drawing;
using System.Windows.Forms;
using ObdaTia;
using EKI1521BE;

namespace EKI1526_D
{
    public class DeviceEKI1526_D : DeviceEKI1521BE
    {
        /// <summary>
        /// Static, so every instance returns this same node; a TreeNode can sit in only one tree at
        /// a time.
        /// </summary>
        static private TreeNode m_TypeNode = new TreeNode("EKI-1526-D");
        /// <summary>
        /// These stay null until first requested, then hold the loaded image for the rest of the
        /// process.
        /// </summary>
        static private Bitmap m_NodeIcon = null;
        static private Bitmap m_PinPicture = null;
        static private PictureBox m_TypeForm = null;
        private const ushort DEVICETYPE = 50471;
        private const string DEVICETYPENAME = "EKI-1526-D";
        public DeviceEKI1526_D()
            : base()
        {
        }
        public override ushort DeviceType
        {
            get { return DEVICETYPE; }
        } //DeviceType
        public override string DeviceTypeName
        {
            get { return DEVICETYPENAME; }
        } //DeviceTypeName
        public override ushort EthRealAmount
        {
            get { return 2; }
        }//EthRealAmount
        public override ushort EthPortAmount
        {
            get { return 2 ; }
        }//EthPortAmount
        public override ushort ComPortAmount
        {
            get { return 16; }
        }//ComPortAmount
        public override bool SupportSSLVCOM
        {
            get { return true; }
        } //Support SSLVCOM
        public override bool SupportFirmwareUpdate
        {
            get { return false; }
        } //NO FirmwareUpdate

        public override TreeNode TypeNode
        {
            get { return m_TypeNode; }
        } //TypeNode
        public override Bitmap NodeIcon
        {
            get
            {
                if (m_NodeIcon == null)
                {
                    // The resource name is resolved against the namespace of this.GetType(), so a
                    // subclass in another namespace would look for the image under its own
                    // namespace.
                    m_NodeIcon = new Bitmap(this.GetType(), "images.EKI.ico");
                }
                return m_NodeIcon;
            }
        } //NodeIcon
        /// <summary>
        /// Returns a fresh object rather than this, so each created device keeps its own base-class
        /// state.
        /// </summary>
        public override DeviceBase FactoryMethod()
        {
            return new DeviceEKI1526_D();
        } //FactoryMethod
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
        public override Control GetTypeForm()
        {
            // Every call returns the same PictureBox, and adding it to a new parent control
            // removes it from the previous one.
            if (m_TypeForm == null)
            {
                m_TypeForm = new PictureBox();
                m_TypeForm.Image = (Image)new Bitmap(this.GetType(), "images.EKI-1526-D.jpg");
                // Zoom keeps the picture's aspect ratio while the control is held between 50 and
                // 440 pixels per side.
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                m_TypeForm.MaximumSize = new Size(440, 440);
                m_TypeForm.MinimumSize = new Size(50, 50);
            }
            return m_TypeForm;
        }
    }
}
