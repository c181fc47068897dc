/*
 * Describes one device model as a subclass of DeviceEKI1221BE, overriding its type number and
 * name, port counts, artwork and factory method. The tree node, both bitmaps and the picture-box
 * form are static, so every instance shares one copy. The bitmaps and the form are built from
 * embedded resources on first access and then cached.
 */
using System;
using ObdaTia;
using System.Windows.Forms;
using System.Drawing;
using EKI1221BE;

namespace EKI1224BE
{
    public class DeviceEKI1224BE : DeviceEKI1221BE
    {
        #region  靜態欄位：定義此 Type 的辨識號碼與名稱
        static readonly ushort DEVICETYPE = 0xB224;       // 1011 0010 0010 0100
        static readonly string DEVICETYPENAME = "EKI-1224-BE";
        #endregion  靜態欄位：定義此 Type 的辨識號碼與名稱

        
        public DeviceEKI1224BE()
        {
        }

        #region "抽象屬性的實作"

        public override ushort DeviceType
        {
            get { return DEVICETYPE; }
        }

        public override string DeviceTypeName
        {
            get { return DEVICETYPENAME; }
        }

        public override ushort EthRealAmount
        {
            get { return 2; }
        }

        public override ushort EthPortAmount
        {
            get { return 2; }
        }

        public override ushort ComPortAmount
        {
            get { return 4; }
        }

        /// <summary>
        /// Created once when the type is initialised, so all instances return this same TreeNode
        /// object.
        /// </summary>
        static TreeNode m_TypeNode = new TreeNode(DEVICETYPENAME);
        public override TreeNode TypeNode
        {
            get { return m_TypeNode; }
        }

        static Bitmap m_NodeIcon;
        public override Bitmap NodeIcon
        {
            get
            {
                if (m_NodeIcon == null)
                {
                    // The resource name is resolved against the namespace of this.GetType(), so a
                    // subclass that fills the cache first would look in its own namespace.
                    m_NodeIcon = new Bitmap(this.GetType(), "images.EKI.ico");
                }
                return m_NodeIcon;
            }
        }

        static Bitmap m_PinPicture;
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

        #endregion

        #region "抽象方法的實作"

        public override DeviceBase FactoryMethod()
        {
            // Gives callers holding any instance a fresh object of this type; nothing from this
            // instance is passed in.
            return new DeviceEKI1224BE();
        }

        static PictureBox m_TypeForm;
        public override Control GetTypeForm()
        {
            // Built only on the first call; later calls return the same control, so its image and
            // size limits are set only here.
            if (m_TypeForm == null)
            {
                m_TypeForm = new PictureBox();
                m_TypeForm.Image = new Bitmap(this.GetType(), "images.EKI-1224BE.jpg");
                // Zoom keeps the picture's aspect ratio while the box stays between 50 and 440
                // pixels on each side.
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                m_TypeForm.MaximumSize = new Size(440, 440);
                m_TypeForm.MinimumSize = new Size(50, 50);
            }
            return m_TypeForm;
        }

        #endregion

    }
}
