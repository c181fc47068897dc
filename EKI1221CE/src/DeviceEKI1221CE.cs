/*
 * Describes one gateway model by overriding the EKI1322 device class with this model's fixed type
 * code, name, port counts and unsupported modes. The tree node, the bitmaps and the picture
 * control sit in static fields, so all instances share one copy. Each bitmap and the picture
 * control are built on first request and reused after that.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace EKI1221CE
{
    public class DeviceEKI1221CE : EKI1322.DeviceEKI1322
    {
        /// <summary>
        /// These are static and read-only, so every instance reports the same code and name.
        /// </summary>
        private static readonly UInt16 DEVICETYPE = 0xC221;
        private static readonly string DEVICETYPENAME = "EKI-1221-CE";
        /// <summary>
        /// TypeNode returns this same node for every instance, and a TreeNode can belong to only
        /// one tree at a time.
        /// </summary>
        private static TreeNode m_TypeNode = new TreeNode(DEVICETYPENAME);
        private static Bitmap m_NodeIcon;
        private static Bitmap m_PinPicture;

        public DeviceEKI1221CE()
        {
        }

        //模块类型
        public override UInt16 DeviceType
        {
            get
            {
                return DEVICETYPE;
            }
        }

        //模块类型名称
        public override string DeviceTypeName
        {
            get
            {
                return DEVICETYPENAME;
            }
        }

        //以太网真实网口数量
        public override ushort EthRealAmount
        {
            get
            {
                return 2;
            }
        }

        //以太网端口号数量
        public override ushort EthPortAmount
        {
            get
            {
                return 2;
            }
        }

        //串口数量
        public override ushort ComPortAmount
        {
            get
            {
                return 1;
            }
        }

        //模块节点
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
                    // Bitmap(Type, string) loads an embedded resource whose name is resolved
                    // against this type's namespace, so the image must be embedded under that
                    // namespace.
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

        //是否支持虚拟COM
        public override bool SupportVirtualCOM
        {
            get
            {
                return false;
            }
        }

        //是否支持USDG
        public override bool SupportUSDG
        {
            get
            {
                return false;
            }
        }

        //是否支持RVCOM
        public override bool SupportRVCOM
        {
            get
            {
                return false;
            }
        }

        public override ObdaTia.DeviceBase FactoryMethod()
        {
            // Returns this concrete model, so an object made through an existing instance keeps
            // this type code and these port counts.
            return new DeviceEKI1221CE();
        }

        static PictureBox m_TypeForm;
        public override Control GetTypeForm()
        {
            // Every call returns the same control, and WinForms takes a control away from its old
            // parent when it is added to a new one.
            if (m_TypeForm == null)
            {
                m_TypeForm = new PictureBox();
                m_TypeForm.Image = new System.Drawing.Bitmap(this.GetType(), "images.EKI-1221CE.jpg");
                // Zoom fits the image inside the control and keeps its aspect ratio, and the
                // control stays between 50 and 440 pixels.
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                m_TypeForm.MaximumSize = new System.Drawing.Size(440, 440);
                m_TypeForm.MinimumSize = new System.Drawing.Size(50, 50);

            }
            return m_TypeForm;
        }
    }
}
