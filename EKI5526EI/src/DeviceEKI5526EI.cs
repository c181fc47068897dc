/*
 * Defines one switch model as a subclass of the EKI5528EI device class, overriding its type code,
 * name, port counts, tree node, images and factory so the tool handles it as its own model. The
 * tree node, icon, pin picture and product picture sit in static fields, so every instance of this
 * model shares them. The images load lazily from embedded resources on first access and are reused
 * after that. After the device parameters are read, PostInitConfigData sets the DHCP flags before
 * the base setup runs.
 */
using System;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Drawing;
using ObdaTia;  // 必需添加引用

namespace EKI5526EI
{
    public class DeviceEKI5526EI : EKI5528EI.DeviceEKI5528EI
    {

        private static readonly UInt16 DEVICETYPE = 21830;
        private static readonly string DEVICETYPENAME = "EKI-5526-EI";
        /// <summary>
        /// The node is built once, when the class loads, so every instance returns this same
        /// TreeNode.
        /// </summary>
        private static TreeNode m_TypeNode = new TreeNode(DEVICETYPENAME);

        private static Bitmap m_NodeIcon;
        private static Bitmap m_PinPicture;
        private static PictureBox m_TypeForm = null;
        /// <summary>
        /// 构造函数
        /// </summary>
        public DeviceEKI5526EI()
        {

        }

        /// <summary>
        /// 设备的型号 16位UInt型,由PC.SDK生成统一分配管理
        /// </summary>
        public override UInt16 DeviceType
        {
            get { return DEVICETYPE; }
        }

        /// <summary>
        /// 设备类型的名称.如:EKI5526EI
        /// </summary>
        public override string DeviceTypeName
        {
            get { return DEVICETYPENAME; }
        }


        /// <summary>
        /// 设备ETH口的数量.
        /// 对于支持一种ETH桥接模式的硬件，此属性值为EthRealAmount+1.
        /// 对于支持两种ETH桥接模式的硬件，此属性值为EthRealAmount+2.
        /// </summary>
        public override UInt16 EthRealAmount
        {
            get { return 16; }
        }


        /// <summary>
        /// 获取ETH物理口的数量.
        /// </summary>
        public override UInt16 EthPortAmount
        {
            get
            {
                return 1;
            }
        }

        public override TreeNode TypeNode
        {
            get { return m_TypeNode; }
        }

        /// <summary>
        /// 当前设备的图标
        /// </summary>
        public override Bitmap NodeIcon
        {
            get
            {
                if (m_NodeIcon == null)
                {
                    // The resource name is resolved against the namespace of this.GetType(), so
                    // the image must be embedded under that namespace.
                    m_NodeIcon = new Bitmap(this.GetType(), "images.EKI.ico");
                }
                return m_NodeIcon;
            }
        }

        public override System.Drawing.Bitmap PinPicture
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
        /// 设备对象工厂方法
        /// </summary>
        /// <returns>此设备对象工厂返回的设备对象实例</returns>
        public override DeviceBase FactoryMethod()
        {
            return new DeviceEKI5526EI();
        }


        /// <summary>
        /// 获取设备的外观图片
        /// </summary>
        public override Control GetTypeForm()
        {
            // One cached PictureBox serves every instance, and a WinForms control can have only
            // one parent at a time.
            if (m_TypeForm == null)
            {
                m_TypeForm = new PictureBox();
                m_TypeForm.Image = new Bitmap(this.GetType(), "images.EKI-5526-EI.jpg");
                // Zoom keeps the picture's aspect ratio while the size limits keep the box between
                // 50 and 440 pixels per side.
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                m_TypeForm.MaximumSize = new Size(440, 440);
                m_TypeForm.MinimumSize = new Size(50, 50);
            }
            return m_TypeForm;
        }

        /// <summary>
        /// 读取设备参数之后的处理
        /// </summary>
        protected override void PostInitConfigData()
        {
            // 设备是否支持DHCP Client,依据是否已配置DHCP Server来判断
            if (SupportDhcp)
            {
                // 在本对象中设置支持DHCP功能和ETH端口的"dhcp地址"工作模式
                m_SysInfo.SupportDHCP = true;
                m_SysInfo.SupportEthModeDhcp = true;
            }
            // The base setup runs after the flags are set, so it already sees the DHCP support.
            base.PostInitConfigData();
        }


    }
}
