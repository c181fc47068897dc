/*
 * Describes one switch model by overriding the EKI5525 base device's type code, name, port counts,
 * tree node and pictures. The tree node and all pictures are held in static fields, so every
 * instance of this model shares them. The bitmaps and the type picture box are created on first
 * request and reused afterwards. FactoryMethod lets the device collection create new instances of
 * this model without naming its class.
 */
using System.Windows.Forms;
using ObdaTia;
using System.Drawing;

namespace EKI5525M {
    public class DeviceEKI5525M : EKI5525.DeviceEKI5525 {
      //////////////////////////////////////////////////////////////////////////
        // 成员变量部分
        // 设备类型ID
        static readonly ushort DEVICETYPE = 0x5505;// 21765
        // 设备类型名称
        static readonly string DEVICETYPENAME = "EKI-5525M";
        //  设备类型作为 ROOT节点的树节点, 显示在设备配置界面
        static TreeNode m_TypeNode = new TreeNode(DEVICETYPENAME);
        // 设备状态显示方框中的节点小图标
        static Bitmap m_NodeIcon = null;
        // 设备面板上图像
        static Bitmap m_PinPicture = null;
        // 类型页面上的静态LabelBitmap
        static PictureBox m_TypeForm = null;

      //////////////////////////////////////////////////////////////////////////
        // 构造函数部分
        public DeviceEKI5525M()
            : base() {
        }

      //////////////////////////////////////////////////////////////////////////
        // 规范方法部分

        //////////////////////////////////////////////////////////////////////////
        // 决定显示内容的属性。
        public override ushort DeviceType {
            // Fixed per model, so every instance reports the same type code.
            get { return DEVICETYPE; }
        }
        public override string DeviceTypeName {
            get { return DEVICETYPENAME; }
        }
        public override ushort EthRealAmount {
            // Four real Ethernet ports, while EthPortAmount reports one; the two counts are kept
            // separate.
            get { return 4; }
        }
        public override ushort EthPortAmount {
            get { return 1; }
        }
        public override ushort ComPortAmount {
            get { return 0; }
        }
        public override ushort FiberPortAmount {
            get { return 1; }
        }
        public override TreeNode TypeNode {
            // Every instance returns the same static node, so the model appears as a single root
            // entry in the tree.
            get { return m_TypeNode; }
        }

      //////////////////////////////////////////////////////////////////////////
        // 显示图片的属性
        public override Bitmap NodeIcon {
            get {
                if (m_NodeIcon == null) {
                    // Bitmap(Type, string) reads an embedded resource from the assembly of the
                    // runtime type, with that type's namespace put in front of the name. If the
                    // constructor throws, the field stays null and the next call tries again.
                    m_NodeIcon = new Bitmap(GetType(), "images.EKI.ico");
                }
                return m_NodeIcon;
            }
        }

        public override Bitmap PinPicture {
            get {
                if (m_PinPicture == null) {
                    m_PinPicture = new Bitmap(GetType(), "images.PIN-OLD.JPG");
                }
                return m_PinPicture;
            }
        }

      //////////////////////////////////////////////////////////////////////////
        // 构造新设备实例与设备实例复制

        // 是设备集合的关键方法, 用于生成配置资源信息的设备实例。
        public override DeviceBase FactoryMethod() {
            // Returns a new default-constructed instance of this model.
            return new DeviceEKI5525M();
        }

      //////////////////////////////////////////////////////////////////////////
        // 在类型窗体上显示设备具体属性值
        // 显示类形窗口
        public override Control GetTypeForm() {
            // Built only on the first call; later calls return the same control, whichever
            // instance asks.
            if (m_TypeForm == null) {
                m_TypeForm = new PictureBox();
                m_TypeForm.Image = new Bitmap(this.GetType(), "images.EKI5525M.jpg");
                // Zoom keeps the image's aspect ratio while it scales to fit the box, which the
                // next two lines keep between 50 and 440 pixels square.
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                m_TypeForm.MaximumSize = new System.Drawing.Size(440, 440);
                m_TypeForm.MinimumSize = new System.Drawing.Size(50, 50);
            }

            return m_TypeForm;
        }
    }
}
