/*
 * Describes one gateway model by overriding the base device's properties with fixed values for its
 * type code, name, port counts, receive timeout and reverse-COM support. Its images and picture
 * control live in static fields, so all instances share them. The node icon, pin picture and
 * picture control are built on first access and reused after that. FactoryMethod is the only
 * member that creates anything per call.
 */
using System;
using System.Windows.Forms;
using System.Drawing;


namespace EKI1521DE
{
    /// <summary>
    /// EKI-1521-DE 型号设备类
    /// </summary>
    public class DeviceEKI1521DE : EKI1521CE.DeviceEKI1521CE
    {
        #region 私有变量
        /// <summary>
        /// 设备类型
        /// </summary>
        static readonly private UInt16 DEVICETYPE = 0x1531;
        /// <summary>
        /// 设备类型名称
        /// </summary>
        static readonly private String DEVICETYPENAME = "EKI-1521-DE";
        /// <summary>
        /// Built once when the type initializes, so every instance returns this same tree node
        /// object.
        /// </summary>
        static private TreeNode m_TypeNode = new TreeNode(DEVICETYPENAME);        
        /// <summary>
        /// This field and the next two start null and are filled on first access, then shared by
        /// every instance.
        /// </summary>
        static private Bitmap m_NodeIcon;       
        static private Bitmap m_PinPicture;
        static private PictureBox m_TypeForm;

        #endregion

        #region 构造方法
        /// <summary>
        /// 构造方法
        /// </summary>
        public DeviceEKI1521DE()
            : base()
        {

        }
        #endregion

        #region 属性定义
        public override UInt16 DeviceType
        {
            get
            {
                return DEVICETYPE;
            }
        }

        public override String DeviceTypeName
        {
            get
            {
                return DEVICETYPENAME;
            }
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
                    // Bitmap(Type, string) loads an embedded resource scoped to the given type's
                    // namespace, so the runtime type decides where the image is looked up.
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

        public override Boolean SupportRVCOM
        {
            get
            {
                return false;
            }
        }

        public override UInt32 TcpRecvTimeout
        {
            get
            {
                return 3000;
            }
        }


        #endregion

        #region 方法定义
        /// <summary>
        /// Unlike the shared static images, this gives a fresh device object on every call.
        /// </summary>
        public override ObdaTia.DeviceBase FactoryMethod()
        {
            return new DeviceEKI1521DE();
        }


        /// <summary>
        /// Every call returns the same PictureBox; a Windows Forms control has one parent, so
        /// adding it to a second container moves it out of the first.
        /// </summary>
        public override Control GetTypeForm()
        {
            if (m_TypeForm == null)
            {
                m_TypeForm = new PictureBox();
                m_TypeForm.Image = new Bitmap(this.GetType(), "images.EKI-1521DE.jpg");
                // Zoom keeps the picture's aspect ratio while the control's size stays between 50
                // and 440 pixels on each side.
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                m_TypeForm.MaximumSize = new Size(440, 440);
                m_TypeForm.MinimumSize = new Size(50, 50);
            }
            return m_TypeForm;
        }

        #endregion
    }
}
