/*
 * Describes the EKI-1528-BE device model on top of the shared EKI1528 base: fixed type code, name
 * and port counts, plus embedded images for tree display, pin layout and a type picture. Images
 * and the picture box are created lazily on first access and kept in static fields, so all
 * instances share them.
 */
using System.Windows.Forms;

namespace EKI1528BE
{
    public class DeviceEKI1528BE : EKI1528.DeviceEKI1528
    {
        #region Device information
        private const ushort DEVICETYPE = 46376;
        private const string DEVICETYPENAME = "EKI-1528-BE";
        #endregion

        public DeviceEKI1528BE()
        {
        }

        #region IDeviceInfo 成员

        public override ushort DeviceType
        {
            get
            {
                return DEVICETYPE;
            }
        }

        public override string DeviceTypeName
        {
            get
            {
                return DEVICETYPENAME;
            }
        }

        public override ushort EthRealAmount
        {
            get
            {
                return 2;
            }
        }
        public override ushort EthPortAmount
        {
            get
            {
                return 2;
            }
        }
        public override ushort ComPortAmount
        {
            get
            {
                return 8;
            }
        }
        /// <summary>
        /// Static, so every instance returns this same node, created once with the type name as its
        /// text.
        /// </summary>
        static TreeNode m_TypeNode = new TreeNode(DEVICETYPENAME);
        public override System.Windows.Forms.TreeNode TypeNode
        {
            get {
                return m_TypeNode;
            }
        }

        static System.Drawing.Bitmap m_NodeIcon = null;
        public override System.Drawing.Bitmap NodeIcon
        {
            get
            {
                // 自定义图片
                if (m_NodeIcon == null)
                {
                    // The resource name is resolved against the namespace of the runtime type, so
                    // a subclass in another namespace would look up a different resource.
                    m_NodeIcon = new System.Drawing.Bitmap(this.GetType(), "images.EKI.ico");
                }
                return m_NodeIcon;
            }
        }
        static System.Drawing.Bitmap m_PinPicture = null;
        public override System.Drawing.Bitmap PinPicture
        {
            get
            {
                // 自定义图片
                if (m_PinPicture == null)
                {
                    m_PinPicture = new System.Drawing.Bitmap(this.GetType(), "images.PIN-NEW.JPG");
                }
                return m_PinPicture;
            }
        }
        #endregion

        #region IDeviceFunciton 成员

        // 具有缓存功能
        public override bool SupportBuffering
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// Gives code holding any instance a way to create a new, separate device of this model.
        /// </summary>
        public override ObdaTia.DeviceBase FactoryMethod()
        {
            return new DeviceEKI1528BE();
        }

        /// <summary>
        /// Built once and then reused; because a WinForms control can have only one parent, adding
        /// it to a new container removes it from the old one.
        /// </summary>
        public override Control GetTypeForm()
        {
            if (m_TypeForm == null)
            {
                m_TypeForm = new PictureBox();
                m_TypeForm.Image = new System.Drawing.Bitmap(this.GetType(), "images.EKI-1528-BE.jpg");
                // Zoom keeps the image's aspect ratio while it scales within the 50 to 440 pixel
                // bounds below.
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                m_TypeForm.MaximumSize = new System.Drawing.Size(440, 440);
                m_TypeForm.MinimumSize = new System.Drawing.Size(50, 50);
            }
            return m_TypeForm;
        }
        static PictureBox m_TypeForm = null;
        #endregion
    }
}
