using System;
using System.Drawing;
using System.Windows.Forms;
using ObdaTia;
using EKI1521BE;

namespace EKI1528DR
{
    /// <summary>
    /// 設備 EKI-1528DR 類別
    /// </summary>
    /// <remarks>
    /// <para name="Log">
    /// 修改記錄： v1.0.839 2008-07-11 創建主版本。<br/>
    /// <br/>
    /// </para>
    /// </remarks>
    public class DeviceEKI1528DR : EKI1521BE.DeviceEKI1521BE
    {
        #region | static &, const, enum |
        
        private static readonly UInt16 DEVICETYPE = 0xC528;
        private static readonly String DEVICETYPENAME = "EKI-1528-DR-AE";
        private static TreeNode m_TypeNode = new TreeNode(DEVICETYPENAME);

        private static Bitmap m_NodeIcon;
        private static Bitmap m_PinPicture;
        private static PictureBox m_TypeForm;

        #endregion

        #region | #ctors |

        /// <summary>
        /// DeviceEKI1528DR 建構函式
        /// </summary>
        public DeviceEKI1528DR()
        { }

        #endregion

        #region | Abstract Properties |
        
        /// <summary>
        /// 取得設備的代碼
        /// </summary>
        /// <remarks>
        /// <para name="NC">
        /// 修改記錄： v1.0.839 2008-06-05 創建。<br/>
        /// <br/>
        /// </para>
        /// </remarks>
        public override UInt16 DeviceType
        {
            get { return DeviceEKI1528DR.DEVICETYPE; }
        }

        /// <summary>
        /// 取得設備的代碼意義
        /// </summary>
        /// <remarks>
        /// <para name="NC">
        /// 修改記錄： v1.0.839 2008-08-05 創建。<br/>
        /// <br/>
        /// </para>
        /// </remarks>
        public override String DeviceTypeName
        {
            get { return DeviceEKI1528DR.DEVICETYPENAME; }
        }

        /// <summary>
        /// (Ethernet端)模塊的物理端口數
        /// </summary>
        /// <remarks>
        /// <para name="NC">
        /// 修改記錄： v1.0.839 2008-07-11 創建。<br/>
        /// <br/>
        /// </para>
        /// </remarks>
        public override UInt16 EthRealAmount
        {
            get { return (UInt16)2; }
        }

        /// <summary>
        /// (Ethernet端)模塊的邏輯端口數(包括物理端口數)
        /// </summary>
        /// <remarks>
        /// <para name="NC">
        /// 修改記錄： v1.0.839 2008-07-11 創建。<br/>
        /// <br/>
        /// </para>
        /// </remarks>
        public override UInt16 EthPortAmount
        {
            get { return (UInt16)2; }
        }

        /// <summary>
        /// (串口端)模塊的端口數
        /// </summary>
        /// <remarks>
        /// <para name="NC">
        /// 修改記錄： v1.0.839 2008-06-09 創建。<br/>
        /// <br/>
        /// </para>
        /// </remarks>
        public override UInt16 ComPortAmount
        {
            get { return (UInt16)8; }
        }

        /// <summary>
        /// 取得設備的型號節點
        /// </summary>
        /// <remarks>
        /// <para name="NC">
        /// 修改記錄： v1.0.839 2008-07-15 創建。<br/>
        /// <br/>
        /// </para>
        /// </remarks>
        public override TreeNode TypeNode
        {
            get { return m_TypeNode; }
        }

        /// <summary>
        /// 取得模塊的節點圖標
        /// </summary>
        /// <remarks>
        /// <para name="NC">
        /// 修改記錄： v1.0.839 2008-07-15 創建。<br/>
        /// <br/>
        /// </para>
        /// </remarks>
        public override Bitmap NodeIcon
        {
            get
            {
                if (m_NodeIcon == null)
                    m_NodeIcon = new Bitmap(this.GetType(), "images.EKI.ico");

                return m_NodeIcon;
            }
        }

        /// <summary>
        /// 取得模塊的引腳示意圖
        /// </summary>
        /// <remarks>
        /// <para name="NC">
        /// 修改記錄： v1.0.839 2008-07-17 創建。<br/>
        /// <br/>
        /// </para>
        /// </remarks>
        public override Bitmap PinPicture
        {
            get
            {
                if (m_PinPicture == null)
                    m_PinPicture = new Bitmap(this.GetType(), "images.PIN-OLD.JPG");

                return m_PinPicture;
            }
        }

        #endregion

        #region | Abstract Methods |
        
        /// <summary>
        /// 廠家方法,返回一個全新的EKI-1528DR類型的設備的類對象
        /// </summary>
        /// <returns>一個全新的EKI-1528DR對象</returns>
        /// <remarks>
        /// <para name="NC">
        /// 修改記錄： v1.0.839 2008-07-15 創建。<br/>
        /// <br/>
        /// </para>
        /// </remarks>
        public override DeviceBase FactoryMethod()
        {
            return new DeviceEKI1528DR();
        }

        /// <summary>
        /// 取得模塊類型形式視圖
        /// </summary>
        /// <returns></returns>
        /// <remarks>
        /// <para name="NC">
        /// 修改記錄： v1.0.839 2008-08-11 創建。<br/>
        /// <br/>
        /// </para>
        /// </remarks>
        public override Control GetTypeForm()
        {
            if (m_TypeForm == null)
            {
                m_TypeForm = new PictureBox();
                m_TypeForm.Image = new Bitmap(this.GetType(), "images.EKI-1528DR.jpg");
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                m_TypeForm.MaximumSize = new Size(440, 440);
                m_TypeForm.MinimumSize = new Size(50, 50);
            }
            return m_TypeForm;
        }

        #endregion
    }
}
