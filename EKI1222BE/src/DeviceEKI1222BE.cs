/*
 * Defines the EKI-1222-BE device as a subclass of the EKI-1221-BE device, overriding its type
 * code, name, port counts, images and dialog control. The tree node, icon, pin picture and dialog
 * picture box are static fields, so all instances of this class share them. The images are loaded
 * from embedded resources on first access and then reused.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using ObdaTia;
using System.Timers;
using System.Drawing.Design;
using System.Net.Sockets;
using EKI1221BE;

namespace EKI1222BE
{
    /// <summary>
    /// Device class for the device EKI 1222 BE.
    /// </summary>
    public class DeviceEKI1222BE : DeviceEKI1221BE
    {
        private static readonly UInt16 DEVICETYPE = 0xB222;
        private static readonly string DEVICETYPENAME = "EKI-1222-BE";

        /// <summary>
        /// Created once for the class, so every instance returns the same node object.
        /// </summary>
        private static TreeNode m_TypeNode = new TreeNode(DEVICETYPENAME);
        private static Bitmap m_NodeIcon;
        private static Bitmap m_PinPicture;
        private static PictureBox m_TypeForm;


        public DeviceEKI1222BE()
            : base()
        {
        }

        #region Device properties

        public override UInt16 DeviceType
        {
            get { return DEVICETYPE; }
        }
        public override string DeviceTypeName
        {
            get { return DEVICETYPENAME; }
        }
        public override UInt16 EthRealAmount
        {
            get { return 2; }
        }
        public override UInt16 EthPortAmount
        {
            get { return 2; }
        }
        public override UInt16 ComPortAmount
        {
            get { return 2; }
        }


        #endregion


        #region Device virtual properties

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
                    // The resource name is resolved against the namespace and assembly of the
                    // runtime type of this instance.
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

        #endregion

        #region Device virtual methods

        /// <summary>
        /// Returns a new device of this type rather than this instance.
        /// </summary>
        public override DeviceBase FactoryMethod()
        {
            return new DeviceEKI1222BE();
        }

        /// <summary>
        /// Get the control for the dialog.
        /// </summary>
        /// <returns>Control.</returns>
        public override Control GetTypeForm()
        {
            // Built on the first call and then returned to every instance of this class.
            if (m_TypeForm == null)
            {
                m_TypeForm = new PictureBox();
                m_TypeForm.Image = new Bitmap(this.GetType(), "images.EKI-1222BE.jpg");
                // Zoom scales the image without changing its aspect ratio, and the size limits
                // below keep each side between 50 and 440 pixels.
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                m_TypeForm.MaximumSize = new Size(440 , 440);
                m_TypeForm.MinimumSize = new Size(50, 50);
            }

            return m_TypeForm;
        }
        #endregion


    }
}
