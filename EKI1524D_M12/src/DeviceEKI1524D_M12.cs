/*
 * Describes one serial device server model to the configuration tool by inheriting all behaviour
 * from the EKI1524CE device class and overriding only its type code, name, port counts, tree node,
 * images and product picture. Images load on first use from resources in this type's assembly and
 * are cached in static fields, so all instances share one copy.
 */
using System;
using ObdaTia;
using System.Windows.Forms;
using System.Drawing;

namespace EKI1524D_M12
{
    public class DeviceEKI1524D_M12 : EKI1524CE.DeviceEKI1524CE
    {
        #region CTORs

        public DeviceEKI1524D_M12()
            : base()
        {

        }

        #endregion CTORs

        #region Overridden Attributes
        public override ushort DeviceType { get { return DEVICETYPE; } }
        public override string DeviceTypeName { get { return DEVICETYPENAME; } }

        #region Interface Amounts
        public override ushort EthRealAmount { get { return 1; } }
        public override ushort EthPortAmount { get { return 1; } }
        public override ushort ComPortAmount { get { return 4; } }
        #endregion Interface Amounts

        #region Treeview Attributes
        /// <summary>
        /// The node is static, so every instance of this model hands the tree the same single
        /// entry.
        /// </summary>
        public override TreeNode TypeNode { get { return m_TypeNode; } }
        public override Bitmap NodeIcon
        {
            get
            {
                if (m_NodeIcon == null)
                {
                    // The resource name is resolved against the namespace of the runtime type that
                    // GetType returns.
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
        #endregion Treeview Attributes

        #endregion Overridden Attributes

        #region Overriden Functions
        /// <summary>
        /// Returns a new object rather than this, so callers get a separate instance while the
        /// static images and node stay shared.
        /// </summary>
        public override DeviceBase FactoryMethod()
        {
            return new DeviceEKI1524D_M12();
        }

        public override Control GetTypeForm()
        {
            if (m_TypeForm == null)
            {
                // Built only on the first call, after which every caller receives this same
                // PictureBox. Zoom keeps the picture's aspect ratio while the control is sized
                // between 50 and 440 pixels square.
                m_TypeForm = new PictureBox();
                m_TypeForm.Image = new Bitmap(this.GetType(), "images.EKI-1524-M12.JPG");
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                m_TypeForm.MaximumSize = new Size(440, 440);
                m_TypeForm.MinimumSize = new Size(50, 50);
            }
            return m_TypeForm;
        }
        #endregion Overriden Functions

        private static readonly UInt16 DEVICETYPE = 58660;
        private static readonly String DEVICETYPENAME = "EKI-1524-M12";
        private static TreeNode m_TypeNode = new TreeNode(DEVICETYPENAME);
        private static Bitmap m_NodeIcon;
        private static Bitmap m_PinPicture;
        private static PictureBox m_TypeForm;
    }
}
