/*
 * Defines the EKI-1362-C1 model on top of the EKI1362CE device class, overriding its type code,
 * name, port counts (one Ethernet, two COM) and images. The tree node, icon, pin diagram and photo
 * control sit in static fields, so all instances of the model share one copy, each loaded from
 * embedded resources on first request. FactoryMethod gives callers a new default instance of the
 * same model.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ObdaTia;

namespace EKI1362C1
{
    public class DeviceEKI1362C1 : EKI1362CE.DeviceEKI1362CE
    {
        //新-設備型號編號
        private static readonly UInt16 DEVICETYPE = 0xC364;
        //新-設備型號名稱
        private static readonly string DEVICETYPENAME = "EKI-1362-C1";
        /// <summary>
        /// Built once from the model name and returned by TypeNode for every instance, so all
        /// devices of this model share one tree node.
        /// </summary>
        private static TreeNode m_TypeNode = new TreeNode(DEVICETYPENAME);
        //新-設備型號圖示
        private static Bitmap m_NodeIcon = null;
        //Pin腳腳位圖
        private static Bitmap m_PinPicture = null;
        //設備型號照片
        private static PictureBox m_TypeForm = null;

        //開始位置
        private int m_KernalStartAddr;
        //開始位置
        private int m_RomfsStartAddr;
        //長度
        private int m_KernalLength;
        //長度
        private int m_RomfsLength;

        private FirmwareUpdateHandlerV2 m_FirmwareUpdateHandlerV2 = null;

        //初始化
        public DeviceEKI1362C1()
            : base()
        {
        }

        //取得一般情況下所定義出來的設備型號編號
        public override UInt16 DeviceType
        {
            get { return DEVICETYPE; }
        }
        //取得一般情況下所定義出來的設備型號名稱
        public override string DeviceTypeName
        {
            get { return DEVICETYPENAME; }
        }
        //區域網路埠數量
        public override UInt16 EthRealAmount { get { return 1; } }
        //網路連線埠數量
        public override UInt16 EthPortAmount { get { return 1; } }
        //COM 埠數量
        public override UInt16 ComPortAmount { get { return 2; } }
        //取得與此裝置類型有關的Tree節點資訊
        public override TreeNode TypeNode
        {
            get { return m_TypeNode; }
        }
        //取得與此裝置類型有關的icon圖示資訊
        public override System.Drawing.Bitmap NodeIcon
        {
            get
            {
                // Loaded on first access from an embedded resource named relative to the runtime
                // type's namespace, then reused by every instance.
                if (m_NodeIcon == null)
                    m_NodeIcon = new Bitmap(GetType(), "images.EKI.ico");
                return m_NodeIcon;
            }
        }
        //取得與此裝置類型有關的pin腳位資訊
        public override System.Drawing.Bitmap PinPicture
        {
            get
            {
                if (m_PinPicture == null)
                    m_PinPicture = new Bitmap(GetType(), "images.PIN-NEW.JPG");
                return m_PinPicture;
            }
        }
        //複製一個此類別的最原始裝置
        public override DeviceBase FactoryMethod()
        {
            // Returns a new default object, not a copy, so no settings of the current device carry
            // over.
            return new DeviceEKI1362C1();
        }
        //取得與此裝置類型有關的Control
        public override Control GetTypeForm()
        {
            // Built once, then the same PictureBox is returned on every call; Zoom fits the photo
            // within 50 to 440 pixels per side while keeping its aspect ratio.
            if (m_TypeForm == null)
            {
                m_TypeForm = new PictureBox();
                m_TypeForm.Image = new Bitmap(GetType(), "images.EKI-1362C1.png");
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                m_TypeForm.MaximumSize = new Size(440, 440);
                m_TypeForm.MinimumSize = new Size(50, 50);
            }
            return m_TypeForm;
        }
    }
}
