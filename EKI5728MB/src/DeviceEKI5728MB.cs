/*
 * Describes the EKI-5728-MB device type by overriding a base device class with a fixed type code,
 * name and two port counts. Its tree node, icon, port picture and product photo live in static
 * fields, so every instance shares them. Each image is loaded from an embedded resource the first
 * time it is asked for and reused after that. FactoryMethod makes new instances, and
 * PostInitConfigData sets the DHCP flags before it hands over to the base step.
 */
using System.Drawing;
using System.Windows.Forms;

namespace EKI5728MB
{
    /// <summary>
    /// EKI -5728-MB
    /// </summary>
    public class DeviceEKI5728MB : EKI5528EI.DeviceEKI5528EI
    {
        /// <summary>
        /// 设备类型
        /// </summary>
        private static readonly ushort DEVICETYPE = 22328;
        /// <summary>
        /// 设备类型名称
        /// </summary>
        private static readonly string DEVICETYPENAME = "EKI-5728-MB";
        /// <summary>
        /// 设备类型-树节点
        /// </summary>
        private static TreeNode m_TypeNode = new TreeNode(DEVICETYPENAME);
        /// <summary>
        /// 设备类型-图标
        /// </summary>
        private static Bitmap m_NodeIcon;
        /// <summary>
        /// 设备类型-端口连接集合
        /// </summary>
        private static Bitmap m_PinPicture;
        /// <summary>
        /// 设备类型-设备外形
        /// </summary>
        private static PictureBox m_TypeForm;

        public DeviceEKI5728MB()
            : base()
        {
        }

        #region 参数

        /// <summary>
        /// 设备类型
        /// </summary>
        public override ushort DeviceType
        {
            get { return DEVICETYPE; }
        }

        /// <summary>
        /// 设备类型名称
        /// </summary>
        public override string DeviceTypeName
        {
            get { return DEVICETYPENAME; }
        }

        /// <summary>
        /// 设备-以太网数量
        /// </summary>
        public override ushort EthRealAmount
        {
            get { return 8; }
        }

        /// <summary>
        /// 设备-以太网数量
        /// </summary>
        public override ushort EthPortAmount
        {
            get { return 1; }
        }

        public override TreeNode TypeNode
        {
            get
            {
                // Every instance returns this one static node, so all devices of this type share a
                // single tree entry.
                return m_TypeNode;
            }
        }

        public override Bitmap NodeIcon
        {
            get
            {
                // The null check makes the bitmap load once; later calls get the cached object.
                if (m_NodeIcon == null)
                {
                    // Bitmap(Type, name) resolves the resource name against the namespace of the
                    // runtime type, so a subclass looks in its own namespace.
                    m_NodeIcon = new
                        Bitmap(this.GetType(), "images.EKI.ico");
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
                    m_PinPicture = new
                        Bitmap(this.GetType(), "images.PIN-OLD.JPG");
                }

                return m_PinPicture;
            }
        }

        #endregion

        #region 方法

        /// <summary>
        /// 新增节点
        /// </summary>
        public override ObdaTia.DeviceBase FactoryMethod()
        {
            // Each call gives a fresh device with its own state, while the images stay shared.
            return new DeviceEKI5728MB();
        }

        public override Control GetTypeForm()
        {
            if (m_TypeForm == null)
            {
                m_TypeForm = new PictureBox();
                m_TypeForm.Image = new
                    Bitmap(this.GetType(), "images.EKI-5728-MB.jpg");
                // Zoom keeps the photo's aspect ratio, and the box stays between 50 and 440 pixels
                // on each side.
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                m_TypeForm.MaximumSize = new System.Drawing.Size(440, 440);
                m_TypeForm.MinimumSize = new System.Drawing.Size(50, 50);
            }

            return m_TypeForm;
        }

        protected override void PostInitConfigData()
        {
            // The flags are only ever set to true here; when DHCP is unsupported they keep
            // whatever value they had, and the base step runs after them.
            if (this.SupportDhcp)
            {
                m_SysInfo.SupportDHCP = true;
                m_SysInfo.SupportEthModeDhcp = true;
            }
            base.PostInitConfigData();
        }

        #endregion
    }
}
