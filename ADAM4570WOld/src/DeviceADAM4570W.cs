/*
 * Describes the ADAM-4570W gateway by overriding its parent class's type code, name, port counts
 * and user-interface pieces, and inherits all other behaviour from that parent. The tree node,
 * icon, pin picture and picture control are held in static fields, and the images and control are
 * built on first use. Every instance, including each clone made by FactoryMethod, therefore shares
 * the same objects.
 */
using ObdaTia;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ADAM4570WOld
{
    /// <summary>
    /// modbus设备-ADAM4570W
    /// </summary>
    public class DeviceADAM4570W :
        ADAM4571WOld.DeviceADAM4571W
    {
        /// <summary>
        /// 控制设备的类型
        /// </summary>
        /// <remarks>
        /// 12345老号段TCP/UDP服务器规定设备类型标识从0xC554开始, 即50500.
        /// </remarks>
        private const ushort DEVICETYPE = 50544;

        /// <summary>
        /// 控制设备的类型名称
        /// </summary>
        private const string DEVICETYPENAME = "ADAM-4570W";

        /// <summary>
        /// 物体类型树图节点
        /// </summary>
        private static System.Windows.Forms.TreeNode m_TypeNode =
            new System.Windows.Forms.TreeNode(DEVICETYPENAME);

        /// <summary>
        /// 物体类型图标
        /// </summary>
        private static Bitmap m_NodeIcon = null;

        /// <summary>
        /// PIN图片
        /// </summary>
        private static Bitmap m_PinPicture = null;

        /// <summary>
        /// 图片类型外观表单
        /// </summary>
        private static PictureBox m_TypeForm = null;

        #region 方法

        /// <summary>
        /// 构造函数
        /// </summary>
        public DeviceADAM4570W()
            : base() { }

        #endregion

        #region 只读属性

        /// <summary>
        /// 获取物体类型
        /// </summary>
        public override ushort DeviceType
        {
            // 50544 is 44 above 50500, the start of the device type range.
            get { return DEVICETYPE; }
        }

        /// <summary>
        /// 获取物体类型名称
        /// </summary>
        public override string DeviceTypeName
        {
            get { return DEVICETYPENAME; }
        }

        /// <summary>
        /// 设备上物理通信端口的数量
        /// </summary>
        public override ushort EthRealAmount
        {
            // Both the physical and the configured Ethernet counts are 1, matching the single
            // network port.
            get { return 1; }
        }

        /// <summary>
        /// 获取Ethernet通信端口的数量
        /// </summary>
        public override ushort EthPortAmount
        {
            get { return 1; }
        }

        /// <summary>
        /// 获取Com通信端口的数量
        /// </summary>
        public override ushort ComPortAmount
        {
            // The gateway has two serial ports.
            get { return 2; }
        }

        /// <summary>
        /// 物体类型树图节点
        /// </summary>
        public override TreeNode TypeNode
        {
            // Every instance returns this same TreeNode object, and a TreeNode can belong to only
            // one tree at a time.
            get { return m_TypeNode; }
        }

        /// <summary>
        /// 物体类型图标
        /// </summary>
        public override Bitmap NodeIcon
        {
            get
            {
                if (m_NodeIcon == null)
                {
                    // Bitmap(Type, string) looks up the resource relative to the runtime type's
                    // namespace, so a subclass in another namespace would look for a different
                    // resource name.
                    m_NodeIcon = new Bitmap(this.GetType(), "images.ADAM-457xW.ico"); //该型号ADAM-457XW.ico不存在, 使用相近型号的图片
                }
                return m_NodeIcon;
            }


        }

        /// <summary>
        /// 设备的物理图片
        /// </summary>
        public override Bitmap PinPicture
        {
            get
            {
                //
                // 性能需要
                //
                if (m_PinPicture == null)
                {
                    // The picture is loaded on the first read and then reused by every instance.
                    m_PinPicture = new Bitmap(this.GetType(), "images.PIN-OLD.JPG");
                }

                return m_PinPicture;
            }
        }

        #endregion

        #region 方法

        /// <summary>
        /// 工厂方法: 设备静态实例克隆
        /// </summary>
        /// <returns>克隆得到的设备实例</returns>
        public override DeviceBase FactoryMethod()
        {
            // Returns a new instance, but the static node and pictures are shared with it rather
            // than rebuilt.
            return new DeviceADAM4570W();
        }

        /// <summary>
        /// 获取控件外观样式窗口
        /// </summary>
        /// <returns>控件外观样式窗口</returns>
        public override System.Windows.Forms.Control GetTypeForm()
        {
            //
            // 性能需要
            //
            if (m_TypeForm == null)
            {
                // The control is built only on the first call, and later calls return this same
                // control. A WinForms control has a single parent, so adding it to another
                // container moves it there.
                m_TypeForm = new PictureBox();
                m_TypeForm.Image = new Bitmap(this.GetType(), "images.ADAM-4570W-B.jpg");
                // Zoom scales the picture to fit while keeping its aspect ratio, within the 50 to
                // 440 pixel bounds set below.
                m_TypeForm.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
                m_TypeForm.MaximumSize = new Size(440, 440);
                m_TypeForm.MinimumSize = new Size(50, 50);
            }
            return m_TypeForm;
        }

        #endregion
    }
}
