/*
 * Describes one switch model by overriding the base device's type code, name and port counts with
 * fixed values, and supplies its tree node, icon, pin picture and product photo. The images and
 * controls are held in static fields, so every instance of the model shares them. Bitmaps and the
 * photo control are built lazily on first request and then reused.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using ObdaTia;
using EKI5524SS;

namespace EKI5524SS_ST
{
    public class DeviceEKI5524SS_ST : DeviceEKI5524SS
    {
        private static readonly ushort DEVICETYPE = 0x5523;
        private static readonly string DEVICETYPENAME = "EKI-5524SS-ST";

        /// <summary>
        /// Created once when the class loads, so every instance hands out the same TreeNode object.
        /// </summary>
        private static TreeNode m_TypeNode = new TreeNode(DEVICETYPENAME);
        private static Bitmap m_NodeIcon = null;
        private static Bitmap m_PinPicture = null;
        private static PictureBox m_TypeForm = null;

        public DeviceEKI5524SS_ST() : base() { }
        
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
            get { return 4; }
        }
        public override UInt16 EthPortAmount
        {
            get { return 1; }
        }
        public override UInt16 ComPortAmount
        {
            get { return 0; }
        }
        public override UInt16 FiberPortAmount
        {
            get { return 2; }
        }
        public override TreeNode TypeNode
        {
            get { return m_TypeNode; }
        }
        public override Bitmap NodeIcon
        {
            get
            {
                if (m_NodeIcon == null)
                {
                    // base.GetType() still returns the runtime type, so the embedded resource is
                    // looked up in that type's assembly, prefixed by its namespace.
                    m_NodeIcon = new Bitmap(base.GetType(), "images.EKI.ico");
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
                    m_PinPicture = new Bitmap(base.GetType(), "images.PIN-OLD.JPG");
                }
                return m_PinPicture;
            }
        }

        /// <summary>
        /// Each call returns a fresh instance, but the new instance shares this class's static
        /// node, bitmaps and photo control.
        /// </summary>
        public override DeviceBase FactoryMethod()
        {
            return new DeviceEKI5524SS_ST();
        }

        public override Control GetTypeForm()
        {
            if (m_TypeForm == null)
            {
                // One PictureBox serves all callers, and a control has only one parent, so adding
                // it to a new container removes it from the old one.
                m_TypeForm = new PictureBox();
                m_TypeForm.Image = new Bitmap(base.GetType(), "images.EKI-5524SS-ST.jpg");
                // Zoom scales the photo to fit while keeping its aspect ratio, and the control's
                // size stays between 50 and 440 pixels per side.
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                m_TypeForm.MaximumSize = new Size(440, 440);
                m_TypeForm.MinimumSize = new Size(50, 50);
            }
            return m_TypeForm;
        }
    }
}
