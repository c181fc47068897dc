/*
 * Describes one device model as a subclass of the ADAM-4571 device class, overriding its type
 * code, display name, port counts (one Ethernet, four serial) and UI assets. Each image is loaded
 * from a resource on first request and kept in a static field, so all instances of this model
 * share one node icon, pin picture and picture box. FactoryMethod hands out new instances of this
 * same model.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using ObdaTia;

namespace JALBEBEX4504Old
{
    public class DeviceJALBEBEX4504 : ADAM4571Old.DeviceADAM4571
    {
        #region Common device information
        private const ushort DEVICETYPE = 0x4504; // 17668
        private const string DEVICETYPENAME = "JALBEBEX-4504";
        #endregion

        public DeviceJALBEBEX4504()
            : base()
        { }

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
            get { return 1; }
        }
        public override UInt16 EthPortAmount
        {
            get { return 1; }
        }
        public override UInt16 ComPortAmount
        {
            get { return 4; }
        }
        #region UI related
        /// <summary>
        /// Built once for the class, so every instance returns this same node object.
        /// </summary>
        private static TreeNode m_TypeNode = new TreeNode(DEVICETYPENAME);
        public override TreeNode TypeNode
        {
            get { return m_TypeNode; }
        }

        private static Bitmap m_NodeIcon = null;
        public override Bitmap NodeIcon
        {
            get
            {
                // Loaded on the first call only; later calls from any instance reuse the cached
                // bitmap.
                if (null == m_NodeIcon)
                {
                    m_NodeIcon = new Bitmap(this.GetType(), "images.JALBEBEX-4504-1.jpg");
                }
                return m_NodeIcon;
            }
        }

        private static Bitmap m_PinPicture = null;
        public override Bitmap PinPicture
        {
            get
            {
                if (null == m_PinPicture)
                {
                    m_PinPicture = new Bitmap(this.GetType(), "images.PIN-OLD.JPG");
                }
                return m_PinPicture;
            }
        }
        #endregion

        /// <summary>
        /// Returns a new instance of this concrete model rather than this object.
        /// </summary>
        public override ObdaTia.DeviceBase FactoryMethod()
        {
            return new DeviceJALBEBEX4504();
        }

        private static PictureBox m_TypeForm = null;
        public override Control GetTypeForm()
        {
            // Created on the first call only; later calls return this same control. Zoom scales
            // the image to the box while keeping its aspect ratio, and the box stays between 50
            // and 440 pixels per side.
            if (null == m_TypeForm)
            {
                m_TypeForm = new PictureBox();
                m_TypeForm.Image = new Bitmap(this.GetType(), "images.JALBEBEX-4504.jpg");
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                m_TypeForm.MaximumSize = new Size(440, 440);
                m_TypeForm.MinimumSize = new Size(50, 50);
            }
            return m_TypeForm;
        }
    }
}
