/*
 * Defines a gateway model by subclassing DeviceEKI5528EI and overriding its type code, name, port
 * counts, pictures and DHCP setup. The tree node and the images live in static fields, so every
 * instance shares one copy. The images are loaded from embedded resources the first time they are
 * read.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using ObdaTia;
using EKI5528EI;

namespace EKI5528MB
{
    public class DeviceEKI5528MB : DeviceEKI5528EI
    {
        private static readonly UInt16 DEVICETYPE = 0x5538;
        private static readonly string DEVICETYPENAME = "EKI-5528-MB";

        /// <summary>
        /// Built once when the class initializes, so every instance returns this same TreeNode from
        /// TypeNode.
        /// </summary>
        private static TreeNode m_TypeNode = new TreeNode(DEVICETYPENAME);
        private static Bitmap m_NodeIcon;
        private static Bitmap m_PinPicture;
        private static PictureBox m_TypeForm;

        public DeviceEKI5528MB()
            : base()
        {

        }

        #region Members Implement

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
            get { return 8; }
        }

        public override ushort EthPortAmount
        {
            get
            {
                return 1;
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
                    // The resource name is resolved against the namespace of the runtime type, so
                    // a subclass in another namespace would look up a different resource.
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
        #endregion Members Implement

        #region Method Implement
        /// <summary>
        /// Hands out a fresh instance, while that instance still shares the static node and images.
        /// </summary>
        public override DeviceBase FactoryMethod()
        {
            return new DeviceEKI5528MB();
        }

        public override Control GetTypeForm()
        {
            // A Control has at most one parent, so adding this shared PictureBox to a second
            // container moves it out of the first.
            if (m_TypeForm == null)
            {
                m_TypeForm = new PictureBox();

                m_TypeForm.Image = new Bitmap(this.GetType(), "images.EKI-5528-MB.jpg");
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                m_TypeForm.MaximumSize = new Size(440, 440);
                m_TypeForm.MinimumSize = new Size(50, 50);
            }
            return m_TypeForm;
        }

        protected override void PostInitConfigData()
        {
            // The flags are only ever set, never cleared. They are set before the base call so the
            // base initialization sees them.
            if (this.SupportDhcp)
            {
                m_SysInfo.SupportDHCP = true;
                m_SysInfo.SupportEthModeDhcp = true;
            }
            base.PostInitConfigData();
        }

        #endregion Method Implement
    }
}
