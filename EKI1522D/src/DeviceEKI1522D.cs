/*
 * Describes the EKI-1522D device type on top of the EKI-1521 base: fixed type code and name, one
 * Ethernet port and two serial ports, plus UI resources for showing it. Images and the picture-box
 * control are built on first request and cached in static fields, so every instance of the type
 * shares them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using EKI1521;
using ObdaTia;

namespace EKI1522D
{
    public class DeviceEKI1522D : DeviceEKI1521
    {
        /// <summary>
        /// One static node serves all instances, so TypeNode hands out the same TreeNode object
        /// from every device of this type.
        /// </summary>
        [NonSerialized]
        private static TreeNode m_TypeNode = new TreeNode("EKI-1522D");
        private const ushort DEVICETYPE = 0xD522;
        private const string DEVICETYPENAME = "EKI-1522D";

        /// <summary>
        /// Cached images start null and are loaded on first property access, then reused.
        /// </summary>
        [NonSerialized]
        private static Bitmap m_NodeIcon = null;
        [NonSerialized]
        private static Bitmap m_PinPicture = null;
        [NonSerialized]
        private static PictureBox m_TypeForm = null;

        public DeviceEKI1522D()
        {
        }

        public override ushort DeviceType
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

        public override ushort EthRealAmount
        {
            get
            {
                return 1;
            }
        }

        public override ushort EthPortAmount
        {
            get
            {
                return 1;
            }
        }

        public override ushort ComPortAmount
        {
            get
            {
                return 2;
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
                    // Bitmap(Type, string) reads an embedded manifest resource from the type's
                    // assembly, named relative to the type's namespace.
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

        /// <summary>
        /// Returns a fresh default instance instead of a copy, so no configuration carries over
        /// from this object.
        /// </summary>
        public override DeviceBase FactoryMethod()
        {
            return new DeviceEKI1522D();            
        }

        public override Control GetTypeForm()
        {
            // Built once; later calls return the same PictureBox, and a WinForms control can have
            // only one parent at a time.
            if (m_TypeForm == null)
            {
                m_TypeForm = new PictureBox();
                m_TypeForm.Image = new Bitmap(this.GetType(), "images.EKI-1522S_B.jpg");
                // Zoom keeps the aspect ratio while the control is sized between 50x50 and 440x440
                // pixels.
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                m_TypeForm.MaximumSize = new System.Drawing.Size(440, 440);
                m_TypeForm.MinimumSize = new System.Drawing.Size(50, 50);
            }
            return m_TypeForm;
        }
    }
}
