/*
 * Defines the EKI-1224 device type on top of the EKI1221 device, overriding its type number, name,
 * port counts and pictures. The node icon, pin picture and appearance box are built only on first
 * request, from images embedded in the assembly, and then kept in static fields. Every instance
 * therefore shares one tree node, one set of bitmaps and one picture box. FactoryMethod hands out
 * fresh instances that still share this static state.
 */
namespace EKI1224
{
    /// <summary>
    /// 為EKI1224設備類型。
    /// </summary>
    public class DeviceEKI1224 : EKI1221.DeviceEKI1221
    {
        #region 公有成員

        /// <summary>
        /// 初始化DeviceEKI1224的新執行個體。
        /// </summary>
        public DeviceEKI1224() : base() { }

        /// <summary>
        /// 設備型態編號。
        /// </summary>
        public override ushort DeviceType
        {
            // Returns the constant 4644 declared below, so every instance reports the same type
            // number.
            get { return DEVICETYPE; }
        }        

        /// <summary>
        /// 設備型態名稱。
        /// </summary>
        public override string DeviceTypeName
        {
            get { return DEVICETYPENAME; }
        }

        /// <summary>
        /// 乙太網路實體連接埠數量。
        /// </summary>
        public override ushort EthRealAmount
        {
            // Both the physical Ethernet count and the Ethernet port count are 2 here, so the two
            // values match for this model.
            get { return 2; } 
        }

        /// <summary>
        /// 乙太網路連接埠數量。
        /// </summary>
        public override ushort EthPortAmount
        {
            get { return 2; }
        }

        /// <summary>
        /// 序列埠數量。
        /// </summary>
        public override ushort ComPortAmount
        {
            // Four serial ports, a fixed value that does not depend on instance state.
            get { return 4; }
        }

        /// <summary>
        /// 設備型態的節點。
        /// </summary>
        public override System.Windows.Forms.TreeNode TypeNode
        {
            // The node is a static field created once when the type initializes, so every instance
            // returns the same TreeNode object.
            get { return m_TypeNode; }
        }

        /// <summary>
        /// 設備節點的影像。
        /// </summary>
        public override System.Drawing.Bitmap NodeIcon
        {
            // The null check makes the first caller load the icon, and later calls reuse the
            // cached bitmap.
            get
            {
                // 尚未讀取時讀取。
                if (m_NodeIcon == null)
                {
                    // Bitmap(Type, string) looks up a manifest resource named after the type's
                    // namespace plus this name. Because GetType() is the runtime type, a subclass
                    // would search its own namespace instead.
                    m_NodeIcon = new System.Drawing.Bitmap(GetType(), "images.EKI.ico");
                }
                // 傳回影像。
                return m_NodeIcon; 
            }
        }

        /// <summary>
        /// 佈署圖的內容。
        /// </summary>
        public override System.Drawing.Bitmap PinPicture 
        {
            get 
            {
                // 尚未讀取時讀取。
                if (m_PinPicture == null) 
                {
                    // Loaded only once and stored in a static field, so the same bitmap is
                    // returned to all instances.
                    m_PinPicture = new System.Drawing.Bitmap(GetType(), "images.PIN-OLD.JPG"); 
                }
                // 傳回影像。
                return m_PinPicture; 
            }
        }

        /// <summary>
        /// 工廠方法。
        /// </summary>
        /// <returns>新增設備物件。</returns>
        public override ObdaTia.DeviceBase FactoryMethod()
        {
            // Each call gives a new, independent instance, but the new instance still shares the
            // static node, images and picture box.
            return new DeviceEKI1224();
        }

        /// <summary>
        /// 設備外觀容器。
        /// </summary>
        public override System.Windows.Forms.Control GetTypeForm()
        {
            // 當尚未建立時建立。
            if (m_TypeForm == null)
            {
                // 建立處理。
                m_TypeForm = new System.Windows.Forms.PictureBox();
                // 設定影像。
                m_TypeForm.Image = new System.Drawing.Bitmap(GetType(), "images.EKI-1224_B.jpg");
                // 設定內容尺寸型態為等比例縮放式。
                m_TypeForm.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
                // 設定可顯示的最大尺度。
                m_TypeForm.MaximumSize = new System.Drawing.Size(440, 440);
                // 設定可顯示的最小尺度。
                m_TypeForm.MinimumSize = new System.Drawing.Size(50, 50);
            }
            // 傳回設備外觀。
            return m_TypeForm;
        }


        #endregion

        #region 內部成員

        /// <summary>
        /// 設備型態編號。
        /// 設為4644。
        /// </summary>
        private const ushort DEVICETYPE = 4644;
        /// <summary>
        /// 設備型態名稱。
        /// 設為"EKI-1224"。
        /// </summary>
        private const string DEVICETYPENAME = "EKI-1224";
        /// <summary>
        /// 設備型態的節點。
        /// </summary>
        private static System.Windows.Forms.TreeNode m_TypeNode = new System.Windows.Forms.TreeNode("EKI-1224");
        /// <summary>
        /// 設備節點的影像。
        /// </summary>
        private static System.Drawing.Bitmap m_NodeIcon = null;
        /// <summary>
        /// 佈署圖的內容。
        /// </summary>
        private static System.Drawing.Bitmap m_PinPicture = null;
        /// <summary>
        /// 設備外觀容器。
        /// </summary>
        private static System.Windows.Forms.PictureBox m_TypeForm = null;
        #endregion
    }
}
