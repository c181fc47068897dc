/*
 * Describes the EKI-5528-PNMA by overriding the identity, port-count and picture members of
 * DeviceEKI5528EI. Pictures and the tree node are created once and kept in static fields, so every
 * instance shares them. FactoryMethod makes fresh instances. PostInitConfigData adjusts m_SysInfo
 * before handing off to the base setup.
 */
using System.Drawing;
using System.Windows.Forms;
using EKI5528EI;
using ObdaTia;
using JALBEBEXConfigNew;

namespace EKI5528PNMA
{
    /// <summary>
    /// EKI-5528-PNMA 创建设备类
    /// </summary>
    public class DeviceEKI5528PNMA : DeviceEKI5528EI
    {
        private readonly static ushort DEVICETYPE = 0x5568;
        private readonly static string DEVICETYPENAME = "EKI-5528-PNMA";
        /// <summary>
        /// One static node is shared, so every instance returns the same TreeNode object.
        /// </summary>
        private readonly static TreeNode m_TypeNode = new System.Windows.Forms.TreeNode(DEVICETYPENAME);
        private static Bitmap m_NodeIcon;
        private static Bitmap m_PinPicture;

        /// <summary>
        /// 构造函数
        /// </summary>
        public DeviceEKI5528PNMA()
        {
        }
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
        /// 实际以太网接口数量
        /// </summary>
        public override ushort EthRealAmount
        {
            // The device has 8 physical Ethernet ports, but EthPortAmount reports only 1 for
            // display.
            get { return 8; }
        }
        /// <summary>
        /// 显示以太网接口数量
        /// </summary>
        public override ushort EthPortAmount
        {
            get { return 1; }
        }
        /// <summary>
        /// 设备类型树型结构节点
        /// </summary>
        public override TreeNode TypeNode
        {
            get { return m_TypeNode; }
        }
        /// <summary>
        /// 是否支持DHCP/BOOTP
        /// </summary>
        public override bool SupportDhcp
        {
            get { return false; }
        }
        /// <summary>
        /// 设备图标
        /// </summary>
        public override Bitmap NodeIcon
        {
            get
            {
                if (m_NodeIcon == null)
                {
                    // This loads on first access only and then reuses the cached bitmap. Because
                    // GetType() gives the runtime type, a subclass would look the resource up in
                    // its own namespace.
                    m_NodeIcon = new Bitmap(GetType(), "images.EKI.ico");
                }
                return m_NodeIcon;
            }
        }
        /// <summary>
        /// 引脚图片
        /// </summary>
        public override Bitmap PinPicture
        {
            get
            {
                if (m_PinPicture == null)
                {
                  m_PinPicture = new Bitmap(GetType(), "images.PIN-OLD.JPG");

                }
                return m_PinPicture;
            }
        }
        /// <summary>
        /// 创建方法
        /// </summary>
        /// <returns></returns>
        public override DeviceBase FactoryMethod()
        {
            // Each call returns a new instance, but it shares the static images and TypeNode.
            return new DeviceEKI5528PNMA();
        }
        /// <summary>
        /// 设备类型图片
        /// </summary>
        private static PictureBox m_TypeForm;
        /// <summary>
        /// The PictureBox is static, so one control object is reused by all instances.
        /// </summary>
        public override Control GetTypeForm()
        {
            if (m_TypeForm == null)
            {
                m_TypeForm = new PictureBox();

                m_TypeForm.Image = new Bitmap(GetType(), "images.EKI-5528-PNMA.jpg");

                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                // With Zoom, the picture scales to fit while keeping its aspect ratio, between 50
                // and 440 pixels per side.
                m_TypeForm.MaximumSize = new Size(440, 440);
                m_TypeForm.MinimumSize = new Size(50, 50);
            }
            return m_TypeForm;
        }

        /// <summary>
        /// 基类调用虚函数，用于修改SysInfo信息
        /// </summary>
        protected override void PostInitConfigData()
        {
            // SupportDhcp returns false here, so both flags stay unset unless a subclass overrides
            // SupportDhcp.
            if (this.SupportDhcp)
            {
                m_SysInfo.SupportDHCP = true;
                m_SysInfo.SupportEthModeDhcp = true;
            }
            // The base setup runs last so that it sees the adjusted m_SysInfo.
            base.PostInitConfigData();
        }
    }
}
