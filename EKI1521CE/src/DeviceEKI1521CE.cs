/*
 * Describes one device model to the management tool by overriding base-class properties with fixed
 * values. Images are loaded from embedded resources on first use and cached in static fields, so
 * every instance shares one icon, one pin picture, one tree node and one picture control. Only
 * FactoryMethod creates new objects on each call.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace EKI1521CE
{
    public class DeviceEKI1521CE : EKI1322.DeviceEKI1322
    {
        private static readonly ushort DEVICETYPE = 0xC521;
        private static readonly string DEVICETYPENAME = "EKI-1521-CE";
        /// <summary>
        /// One node per process, shared by every instance; TypeNode always returns this same object
        /// rather than a copy.
        /// </summary>
        private static TreeNode m_TypeNode = new TreeNode(DEVICETYPENAME);
        private static Bitmap m_NodeIcon;
        private static Bitmap m_PinPicture;

        private static PictureBox m_TypeForm = null;

        public override UInt16 DeviceType
        {
            get { return DEVICETYPE; }
        }

        public override string DeviceTypeName
        {
            get { return DEVICETYPENAME; }
        }

        public override UInt16 EthRealAmount
        {
            get
            {
                return 2;
            }
        }
        public override UInt16 EthPortAmount
        {
            get
            {
                return 2;
            }
        }
        public override UInt16 ComPortAmount
        {
            get
            {
                return 1;
            }
        }
        public override bool SupportSSLVCOM
        {
            get
            {
                return true;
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
                // Loaded once, then cached for all instances. Bitmap(Type, string) finds the
                // embedded resource under the type's namespace; because this.GetType() is used, a
                // subclass would look in its own namespace.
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
                    m_PinPicture = new Bitmap(this.GetType(),"images.PIN-OLD.JPG");
                }
                return m_PinPicture;
            }
        }
        public override bool SupportRVCOM
        {
            get { return false; }
        }

        public override UInt32 TcpRecvTimeout
        {
            get { return 3000; }
        }

        /// <summary>
        /// Unlike the static caches, each call returns a new, separate device object.
        /// </summary>
        public override ObdaTia.DeviceBase FactoryMethod()
        {
            return new DeviceEKI1521CE();
        }

        public override System.Windows.Forms.Control GetTypeForm()
        {
            // Built on the first call only; later calls return the same PictureBox, so adding it
            // to a new parent removes it from the old one.
            if (m_TypeForm == null)
            {
                m_TypeForm = new System.Windows.Forms.PictureBox();
                m_TypeForm.Image = new Bitmap(this.GetType(), "images.EKI-1521CE.jpg");
                // Zoom keeps the picture's aspect ratio while the control is held between 50 and
                // 440 pixels on each side.
                m_TypeForm.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
                m_TypeForm.MaximumSize = new System.Drawing.Size(440, 440);
                m_TypeForm.MinimumSize = new System.Drawing.Size(50, 50);
            }

            return m_TypeForm;
        }
    }
}
