/*
 * Describes one device model by overriding the base device's members with fixed values: a type
 * code and name, two Ethernet ports, one serial port, no RVCOM support and a 3000 receive timeout.
 * Images and the picture control are created on first use and kept in static fields, so every
 * instance shares them.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace EKI1521BE
{
    public class DeviceEKI1521BE : EKI1322.DeviceEKI1322
    {
        private static readonly UInt16 DEVICETYPE = 46369;
        private static readonly String DEVICETYPENAME = "EKI-1521-BE";
        /// <summary>
        /// Built once when the class is initialised, so every instance returns this same node
        /// object.
        /// </summary>
        private static TreeNode m_TypeNode = new TreeNode(DEVICETYPENAME);
        private static Bitmap    m_NodeIcon;
        private static Bitmap    m_PinPicture;
        private static PictureBox   m_TypeForm;

        public DeviceEKI1521BE() : base()
        {
        }

        #region DeviceBase Members

        public override UInt16 DeviceType { get { return DEVICETYPE; } }
        public override String DeviceTypeName { get { return DEVICETYPENAME; } }
        public override UInt16 EthRealAmount { get { return 2; } }
        public override UInt16 EthPortAmount { get { return 2; } }  
        public override UInt16 ComPortAmount { get { return 1; } }
        public override TreeNode TypeNode { get { return m_TypeNode; } }
        public override Bitmap NodeIcon
        {
            get
            {
                if (m_NodeIcon == null)
                {
                    // The resource name is resolved against the namespace of the runtime type; for
                    // this class that gives "EKI1521BE.images.EKI.ico".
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

        public override bool SupportRVCOM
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

        /// <summary>
        /// Returns a new instance on each call; the node, bitmaps and picture control stay shared
        /// through the static fields.
        /// </summary>
        public override ObdaTia.DeviceBase FactoryMethod()
        {
            return new DeviceEKI1521BE();
        }

        /// <summary>
        /// Built on the first call and returned as the same control afterwards; Zoom keeps the
        /// picture's aspect ratio within 50x50 to 440x440 pixels.
        /// </summary>
        public override Control GetTypeForm()
        {
            if (m_TypeForm == null)
            {
                m_TypeForm = new PictureBox();
                m_TypeForm.Image = new Bitmap(this.GetType(), "images.EKI-1521BE.jpg");
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                m_TypeForm.MaximumSize = new Size(440, 440);
                m_TypeForm.MinimumSize = new Size(50, 50);
            }
            return m_TypeForm;
        }

        #endregion
    }
}
