/*
 * Describes one switch model to the host tool by overriding members of DeviceEKI5528EI with this
 * model's fixed values and resources. The type number, name and tree node are fixed at load. The
 * icon, pin diagram and picture control are built on first request and then shared by every
 * instance. PostInitConfigData adds DHCP flags before the base initialisation runs.
 */
using System.Drawing;
using System.Windows.Forms;
using ObdaTia;
using EKI5528EI;

namespace EKI5626CMB
{
    /// <summary>
    /// 定义DeviceEKI5626CMB类，继承自EKI5528EI类
    /// </summary>
    public class DeviceEKI5626CMB : DeviceEKI5528EI
    {
        #region 成员变量

        ///<value>
        ///设备类型编号，这里定义一个静态成员变量而不是常量，是为了防止不同类库之间的加载冲突造成的问题
        ///</value>
        private static readonly ushort DEVICETYPE = 22070;

        ///<value>
        ///设备类型名称
        ///</value>
        private static readonly string DEVICETYPENAME = "EKI-5626C-MB";

        /// <summary>
        /// 设备类型节点
        /// </summary>
        private static TreeNode m_TypeNode = new TreeNode(DEVICETYPENAME);

        /// <summary>
        /// 设备类型图标
        /// </summary>
        private static Bitmap m_NodeIcon;

        /// <summary>
        /// 设备的引脚图
        /// </summary>
        private static Bitmap m_PinPicture;

        /// <summary>
        /// 设备类型图形控件
        /// </summary>
        private static PictureBox m_TypeForm;

        #endregion

        #region 成员属性

        /// <summary>
        /// 设备类型编号
        /// </summary>
        public override ushort DeviceType { get { return DEVICETYPE; } }

        /// <summary>
        /// 设备类型名称
        /// </summary>
        public override string DeviceTypeName { get { return DEVICETYPENAME; } }

        /// <summary>
        /// 设备物理以太网口数。
        /// </summary>
        public override ushort EthRealAmount
        {
            get
            {
                // A fixed count, returned unchanged on every call.
                return 16;
            }
        }

        /// <summary>
        /// 设备虚拟以太网口数。
        /// </summary>
        public override ushort EthPortAmount
        {
            get
            {
                // Only one virtual port is reported, against 16 physical ones.
                return 1;
            }
        }

        /// <summary>
        /// 设备Combo口数。
        /// </summary>
        public override ushort ComboPortAmount
        {
            get { return 2; }
        }

        /// <summary>
        /// 设备类型节点
        /// </summary>
        public override TreeNode TypeNode { get { return m_TypeNode; } }

        /// <summary>
        /// 设备类型图标
        /// </summary>
        public override Bitmap NodeIcon
        {
            get
            {
                // Loaded only on first access; later calls from any instance get the same cached
                // Bitmap.
                if (m_NodeIcon == null)
                {
                    // The Bitmap(Type, string) constructor builds the resource name from the
                    // runtime type's namespace plus this string, so a subclass in another
                    // namespace must embed the same resource.
                    m_NodeIcon = new Bitmap(this.GetType(), "images.EKI.ico");
                }
                return m_NodeIcon;
            }
        }

        /// <summary>
        /// 设备引脚图
        /// </summary>
        public override Bitmap PinPicture
        {
            get
            {
                if (m_PinPicture == null)
                {
                    // Loaded lazily and shared in the same way as the icon.
                    m_PinPicture = new Bitmap(this.GetType(), "images.PIN-OLD.JPG");
                }
                return m_PinPicture;
            }
        }

        #endregion

        #region 成员方法

        /// <summary>
        /// 设备类构造方法
        /// </summary>
        public DeviceEKI5626CMB()
        {
        }

        /// <summary>
        /// 设备类构造方法
        /// </summary>
        ///<returns>对象本实例</returns>
        public override DeviceBase FactoryMethod()
        {
            // Each call makes a new instance, but it still shares the static images and node.
            return new DeviceEKI5626CMB();
        }

        /// <summary>
        /// 设备类型图形控件
        /// </summary>
        public override Control GetTypeForm()
        {
            // The control is built once, and all instances return that same control.
            if (m_TypeForm == null)
            {
                m_TypeForm = new PictureBox();
                m_TypeForm.Image = new Bitmap(this.GetType(), "images.EKI-5626C-MB.jpg");
                // Zoom keeps the image's aspect ratio while it scales within the limits set below.
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                m_TypeForm.MaximumSize = new Size(440, 440);
                m_TypeForm.MinimumSize = new Size(50, 50);
            }
            return m_TypeForm;
        }

        /// <summary>
        /// 虚方法，子类可对此方法进行重载。本方法完成后续的配置数据初始化工作，
        /// 主要用于初始化一些依赖于上述代码的相关数据。其中，UserConfig为用户
        /// 自定义配置变量，用户可对其进行初始化，如需少部分地方与不支持DHCP
        /// 设备不同。
        /// </summary>
        ///<remarks>此方法如果重载必须在其中调用父类对应方法，即DeviceBase.PostInitConfigData()</remarks>
        protected override void PostInitConfigData()
        {
            // These flags are only ever turned on here; without DHCP support they keep their
            // earlier values.
            if (SupportDhcp)
            {
                m_SysInfo.SupportDHCP = true;
                m_SysInfo.SupportEthModeDhcp = true;
            }
            // This call comes after the flags are set, so the base initialisation runs with them
            // in place.
            base.PostInitConfigData();
        }

        #endregion
    }
}
