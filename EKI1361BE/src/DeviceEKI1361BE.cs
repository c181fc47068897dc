/*
 * Describes the EKI-1361-BE model on top of the EKI-1361 device class, changing only its identity,
 * port counts, lock support, images and LAN prefix. Images and the picture control load lazily
 * into static fields on first request, so every instance shares one copy. FactoryMethod yields
 * fresh instances of this same model.
 */
using EKI1361;
using System.Drawing;
using System.Windows.Forms;
using ObdaTia;

namespace EKI1361BE
{
    public class DeviceEKI1361BE : DeviceEKI1361
    {
        static readonly ushort DEVICETYPE = 0xB361;
        static readonly string DEVICETYPENAME = "EKI-1361-BE";
        /// <summary>
        /// One node is shared by all instances, so every device of this model returns the same
        /// TreeNode.
        /// </summary>
        static TreeNode m_TypeNode = new TreeNode(DEVICETYPENAME);
        static Bitmap m_NodeIcon = null;
        static Bitmap m_PinPicture = null;
        static PictureBox m_TypeForm = null;

        public DeviceEKI1361BE() : base()
        {
        }


        public override ushort DeviceType
        {
            get { return DEVICETYPE; }
        }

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
            get { return 1; }
        }
        public override TreeNode TypeNode
        {
            get
            {
                return m_TypeNode;
            }

        }

        public override bool SupportLock
        {
            get { return false; }
        }
        public override Bitmap NodeIcon
        {
            get
            {
                if (m_NodeIcon == null)
                {
                    // GetType returns the runtime type even when called through base, so the
                    // resource name is resolved against this class's assembly and namespace.
                    m_NodeIcon = new Bitmap(base.GetType(), @"images.EKI.ico");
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
                    m_PinPicture = new Bitmap(base.GetType(), @"images.PIN-NEW.JPG");
                }
                return m_PinPicture;
            }
        }
        public override DeviceBase FactoryMethod()
        {
            return new DeviceEKI1361BE();
        }

        public override Control GetTypeForm()
        {
            if (m_TypeForm == null)
            {

                // Built once and reused. Zoom scales the product picture, keeping its aspect
                // ratio, within 50 to 440 pixels square.
                m_TypeForm = new PictureBox();
                m_TypeForm.Image = new Bitmap(base.GetType(), @"images.EKI-1361BE.jpg");
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                m_TypeForm.MaximumSize = new System.Drawing.Size(440, 440);
                m_TypeForm.MinimumSize = new System.Drawing.Size(50, 50);

            }
            return m_TypeForm;
        }

        /// <summary>
        /// The index is ignored: with one Ethernet port, every index yields the LAN prefix.
        /// </summary>
        public override string GetNetPrefix(int index)
        {
            return this.LanIPrefix;
        }
    }
}
