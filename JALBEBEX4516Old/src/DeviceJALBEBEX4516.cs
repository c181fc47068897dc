/*
 * Describes a device model with 16 serial ports and one Ethernet port by specializing the
 * JALBEBEX4508 device class. It overrides its identity, port counts and pictures. Its images and
 * tree node are static, so every instance shares them. The bitmaps and the picture box are built
 * on first request.
 */
using System.Windows.Forms;
using System.Drawing;

using ObdaTia;

namespace JALBEBEX4516Old
{
    public class DeviceJALBEBEX4516 : JALBEBEX4508Old.DeviceJALBEBEX4508
    {
        // static members
        static TreeNode m_TypeNode = new TreeNode("JALBEBEX-4516(R)+");

        static Bitmap m_NodeIcon = null;
        static Bitmap m_PinPicture = null;
        static PictureBox m_TypeForm = null;

        public DeviceJALBEBEX4516()
            : base()
        {

        }

        /// <summary>
        /// DeviceType returns this value in place of the base class's.
        /// </summary>
        private const ushort DEVICETYPE = 17686;
        public override ushort DeviceType
        {
            get { return DEVICETYPE; }
        }

        private const string DEVICETYPENAME = "JALBEBEX-4516(R)+";        
        public override string DeviceTypeName 
        {
            get { return DEVICETYPENAME; }
        }

        public override ushort EthRealAmount
        {
            get { return 1; }
        }

        public override ushort EthPortAmount
        {
            get { return 1; }
        }

        public override ushort ComPortAmount
        {
            get { return 16; }
        }

        public override System.Windows.Forms.TreeNode TypeNode
        {
            get { return m_TypeNode; }
        }

        public override Bitmap NodeIcon
        {
            get
            {
                if (m_NodeIcon == null)
                {
                    // This Bitmap constructor reads a resource embedded under this type's
                    // namespace, and it throws if no resource has this name.
                    m_NodeIcon = new Bitmap(this.GetType(), "images.JALBEBEX-4516-R.jpg");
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
        /// Returns a fresh instance, so a caller holding any instance can create another device of
        /// this model.
        /// </summary>
        public override DeviceBase FactoryMethod()
        {
            return new DeviceJALBEBEX4516();
        }

        public override Control GetTypeForm()
        {
            // Every call returns the same PictureBox, so adding it to a second container takes it
            // out of the first.
            if (m_TypeForm == null)
            {
                m_TypeForm = new PictureBox();
                m_TypeForm.Image = new Bitmap(this.GetType(), "images.JALBEBEX-4516.jpg");
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;

                // With Zoom the image keeps its aspect ratio while the control stays between 50
                // and 440 pixels on each side.
                m_TypeForm.MaximumSize = new Size(440, 440);
                m_TypeForm.MinimumSize = new Size(50, 50);
            }
            return m_TypeForm;
        }
    }
}
