/*
 * Describes the EKI-1226 device by overriding the inherited device's fixed values: type code,
 * display name, port counts, tree node and pictures. Pictures are held in static fields, built on
 * first access and then shared by every instance. FactoryMethod lets any existing instance create
 * new devices of this model.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using ObdaTia;
using EKI1224BE;

namespace EKI1226
{
    public class DeviceEKI1226 : DeviceEKI1224BE
    {
        private static readonly UInt16 DEVICETYPE = 0x1226;
        private static readonly string DEVICETYPENAME = "EKI-1226";
        /// <summary>
        /// One node is shared by all instances, and a WinForms TreeNode can sit in only one tree at
        /// a time.
        /// </summary>
        private static TreeNode m_TypeNode = new TreeNode(DEVICETYPENAME);
        private static Bitmap m_NodeIcon;
        private static Bitmap m_PinPicture;
        private static PictureBox m_TypeForm;


        public DeviceEKI1226()
        {

        }

        #region RO Properties

        public override UInt16 DeviceType
        {
            get
            {
                return DEVICETYPE;
            }
        }
        public override string DeviceTypeName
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
                return (UInt16)2;
            }
        }

        public override UInt16 EthPortAmount
        {
            get
            {
                return (UInt16)2;
            }
        }

        public override UInt16 ComPortAmount
        {
            get
            {
                return (UInt16)16;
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
                    // Bitmap(Type, string) loads an embedded resource named by the type's
                    // namespace plus this name, so GetType() ties the lookup to the runtime
                    // class's namespace.
                    m_NodeIcon = new Bitmap(GetType(), "images.EKI.ico");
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
                    m_PinPicture = new Bitmap(GetType(), "images.PIN-OLD.JPG");
                }
                return m_PinPicture;
            }

        }

        #endregion


        #region Methods
        public override DeviceBase FactoryMethod()
        {
            return new DeviceEKI1226();
        }


        /// <summary>
        /// Returns the same PictureBox on every call; a control has one parent, so adding it to a
        /// new container removes it from the old one.
        /// </summary>
        public override Control GetTypeForm()
        {

            if (m_TypeForm == null)
            {
                m_TypeForm = new PictureBox();
                m_TypeForm.Image = new Bitmap(GetType(), "images.EKI-1226.jpg");
                // Zoom keeps the image's aspect ratio while the box stays between 50 and 440
                // pixels each way.
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                m_TypeForm.MaximumSize = new Size(440, 440);
                m_TypeForm.MinimumSize = new Size(50, 50);
            }
            return m_TypeForm;


        }


        #endregion
    }
}
