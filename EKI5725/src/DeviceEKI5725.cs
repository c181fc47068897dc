/*
 * Describes one switch model by overriding the parent's identity, port counts and artwork, and
 * inherits all other behaviour. Images and the picture box are created on first request and cached
 * in static fields, so every instance shares one copy. FactoryMethod returns a fresh instance of
 * this model.
 */
using System.Drawing;
using System.Windows.Forms;

namespace EKI5725
{
    public class DeviceEKI5725 : EKI5525.DeviceEKI5525
    {
        private static readonly ushort DEVICETYPE = 22309;
        private static readonly string DEVICETYPENAME = "EKI-5725";

        /// <summary>
        /// Static, so every instance returns this same tree node, labelled with the type name.
        /// </summary>
        private static System.Windows.Forms.TreeNode m_TypeNode = new System.Windows.Forms.TreeNode(DEVICETYPENAME);
        /// <summary>
        /// Filled on first use by the getters below; null means not yet loaded.
        /// </summary>
        private static Bitmap m_NodeIcon = null;
        private static Bitmap m_PinPicture = null;
        private static PictureBox m_TypeForm = null;

        public DeviceEKI5725() : base()
        {
        }

        public override ushort DeviceType
        {
            get { return DeviceEKI5725.DEVICETYPE; }
        }

        public override string DeviceTypeName
        {
            get { return DeviceEKI5725.DEVICETYPENAME; }
        }

        public override ushort EthRealAmount
        {
            get { return 5; }
        }

        public override ushort EthPortAmount
        {
            get { return 1; }
        }

        public override ushort ComPortAmount
        {
            get { return 0; }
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
                    // The resource name is prefixed with the runtime type's namespace, so here it
                    // resolves to "EKI5725.images.EKI.ico" in that type's assembly.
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

        public override ObdaTia.DeviceBase FactoryMethod()
        {
            return new DeviceEKI5725();
        }

        public override Control GetTypeForm()
        {
            // Built once and then reused; a Windows Forms control can sit in only one parent at a
            // time.
            if (DeviceEKI5725.m_TypeForm == null)
            {
                DeviceEKI5725.m_TypeForm = new PictureBox();
                DeviceEKI5725.m_TypeForm.Image = new Bitmap(this.GetType(), "images.EKI-5725I-AE.jpg");
                // Zoom fits the image while keeping its aspect ratio, and the box stays between 50
                // and 440 pixels on each side.
                DeviceEKI5725.m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                DeviceEKI5725.m_TypeForm.MaximumSize = new System.Drawing.Size(440, 440);
                DeviceEKI5725.m_TypeForm.MinimumSize = new System.Drawing.Size(50, 50);
            }
            return DeviceEKI5725.m_TypeForm;
        }
    }
}
