/*
 * Describes the ADAM-4570L device type as a subclass of DeviceADAM4571, overriding its type code,
 * name, port counts and pictures. The type node, icon, pin picture and preview control are static,
 * so every instance shares them. The images are loaded from embedded resources the first time they
 * are requested and cached after that.
 */
using System.Windows.Forms;
using System.Drawing;
using ObdaTia;

namespace ADAM4570LOld
{
    public class DeviceADAM4570L : ADAM4571Old.DeviceADAM4571
    {
        private const ushort DEVICETYPE = (ushort)46448;
        /// <summary>
        /// This one node object is shared by every instance and is returned from TypeNode.
        /// </summary>
        private static TreeNode m_TypeNode = new TreeNode("ADAM-4570L");
        private const string DEVICETYPENAME = "ADAM-4570L";

        private static Bitmap m_NodeIcon = null;
        private static Bitmap m_PinPicture = null;
        private static PictureBox m_TypeForm = null;

        public DeviceADAM4570L()
		{
		}

        #region IProject

        public override ushort DeviceType
        {
            get
            {
                return DEVICETYPE;
            }
        } //DeviceType

        public override string DeviceTypeName
        {
            get
            {
                return DEVICETYPENAME;
            }
        } //DeviceTypeName

        public override ushort EthRealAmount
        {
            get
            {
                return 1;
            }
        } //EthRealAmount

        public override ushort EthPortAmount
        {
            get
            {
                return 1;
            }
        }

        public override ushort ComPortAmount
        {
            get
            {
                return 2;
            }
        }

        public override TreeNode TypeNode
        {
            get
            {
                return m_TypeNode;
            }
        } //TypeNode

        public override Bitmap NodeIcon
        {
            get
            {
                if (m_NodeIcon == null) 
                { 
                    // The Bitmap(Type, string) constructor finds the embedded resource by
                    // prefixing this name with the namespace of the runtime type.
                    m_NodeIcon = new Bitmap(this.GetType(), "images.ADAM-4570.ico"); 
                }
                return m_NodeIcon;
            }
        } //NodeIcon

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
        } //PinPicture

        /// <summary>
        /// This returns a new, empty device rather than this instance.
        /// </summary>
        public override DeviceBase FactoryMethod()
        {
            return new DeviceADAM4570L();
        } //FactoryMethod

        public override Control GetTypeForm()
        {
            // The PictureBox is built once, so later calls from any instance return the same
            // control.
            if (m_TypeForm == null)
            {
                m_TypeForm = new PictureBox();
                m_TypeForm.Image = new Bitmap(this.GetType(), "images.ADAM-4570.jpg");
                // Zoom keeps the image's aspect ratio while the control is resized between 50 and
                // 440 pixels on each side.
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                m_TypeForm.MaximumSize = new Size(440, 440);
                m_TypeForm.MinimumSize = new Size(50, 50);
            }
            return m_TypeForm;
        }

        #endregion
    } //DeviceADAM4570L
}
