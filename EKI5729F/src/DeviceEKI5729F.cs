/*
 * Presents one switch model by overriding the model-specific members of the DeviceEKI5626C base: a
 * fixed identity, port counts, images and a tree node. The images and the picture control are
 * loaded on first use into static fields, so every instance, including those made by
 * FactoryMethod, shares one copy of each.
 */
using System.Windows.Forms;
using System.Drawing;
using EKI5626C;
using ObdaTia;

namespace EKI5729F
{
    public class DeviceEKI5729F : EKI5626C.DeviceEKI5626C
    {
        #region ====Public Method====
        public DeviceEKI5729F()
        {
            
        }

        public override ushort DeviceType
        {
            get { return DEVICETYPE; }
        }

        public override string DeviceTypeName
        {
            get { return DEVICETYPENAME;}
        }
                      

        public override ushort EthRealAmount
        {
            get { return 8; }
        }

        public override ushort EthPortAmount
        {
            get { return 1; }
        }

        public override ushort ComPortAmount
        {
            get { return 0;}
        }

        public override ushort SFPPortAmount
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
                // The icon is loaded once per process, on first read, from a manifest resource
                // looked up in this type's assembly under its namespace.
                if (m_NodeIcon == null)
                {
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
            return new DeviceEKI5729F();
        }

        public override Control GetTypeForm()
        {
            // Only the first call builds the PictureBox, and later calls return that same control,
            // so it can sit in only one parent at a time.
            if (m_TypeForm == null)
            {
                m_TypeForm = new PictureBox();
                m_TypeForm.Image = new Bitmap(this.GetType(), "images.EKI-5729F.jpg");
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                // Zoom keeps the picture's aspect ratio, while these bounds keep the control
                // between 50x50 and 440x440 pixels.
                m_TypeForm.MaximumSize = new Size(440, 440);
                m_TypeForm.MinimumSize = new Size(50, 50);
            }

            return m_TypeForm;
        }
        #endregion
        #region ====Private Definations====
        private static readonly ushort DEVICETYPE = 0x5729;
        private static readonly string DEVICETYPENAME = "EKI-5729F";

        private static Bitmap m_NodeIcon = null;
        private static Bitmap m_PinPicture = null;

        /// <summary>
        /// Static initializers run in textual order, so this must stay below DEVICETYPENAME or the
        /// node text would be null.
        /// </summary>
        private static TreeNode m_TypeNode = new TreeNode(DEVICETYPENAME);
        private static PictureBox m_TypeForm = null;
        #endregion

    }
}
