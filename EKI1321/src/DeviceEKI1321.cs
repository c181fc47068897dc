/*
 * Describes the EKI-1321 device model by overriding members of DeviceEKI1322. It reports a fixed
 * type code and name, and one Ethernet port and one serial port. Its tree node, icon, pin image
 * and picture control are static, so every instance shares them; the images load from embedded
 * resources on first use.
 */
namespace EKI1321
{
    using System.Net.Sockets;
    using System;
    using System.Windows.Forms;
    using System.Drawing;
    using ObdaTia;
    using EKI1322;

    public class DeviceEKI1321 : DeviceEKI1322
    {
        private static readonly ushort DEVICETYPE = 0x1321;
        private static readonly string DEVICETYPENAME = "EKI-1321";

        /// <summary>
        /// Shared by all instances, so every device of this type returns the same TreeNode object.
        /// </summary>
        private static TreeNode m_TypeNode = new TreeNode(DEVICETYPENAME);

        private static Bitmap m_NodeIcon = null;
        private static Bitmap m_PinPicture = null;
        private static PictureBox m_TypeForm = null;

        public override UInt16 DeviceType
        {
            get { return DEVICETYPE; }
        }
        public override String DeviceTypeName
        {
            get { return DEVICETYPENAME; }
        }
        public override UInt16 EthRealAmount { get { return 1; } }
        public override UInt16 EthPortAmount { get { return 1; } }
        public override UInt16 ComPortAmount { get { return 1; } }

        public override TreeNode TypeNode { get { return m_TypeNode; } }

        public override Bitmap NodeIcon
        {
            get
            {
                // The resource name is resolved against the namespace of the runtime type, so the
                // image must be embedded under that namespace.
                if (m_NodeIcon == null) { m_NodeIcon = new Bitmap(this.GetType(), "images.EKI.ico"); }
                return m_NodeIcon;
            }
        }

        public override Bitmap PinPicture
        {
            get
            {
                if (m_PinPicture == null)
                {
                    m_PinPicture = new Bitmap(this.GetType(), "images.PIN-NEW.JPG");
                }
                return m_PinPicture;
            }
        }

        public override DeviceBase FactoryMethod()
        {
            // Each call returns a new, separate instance of this model.
            return new DeviceEKI1321();
        }

        public override Control GetTypeForm()
        {
            // One PictureBox is built once and then reused for every caller.
            if (m_TypeForm == null)
            {
                m_TypeForm = new PictureBox();
                m_TypeForm.Image = new Bitmap(this.GetType(), "images.EKI-1321.jpg");
                // Zoom scales the picture to fit the control while keeping its aspect ratio,
                // within the 50 to 440 pixel size limits set below.
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                m_TypeForm.MaximumSize = new Size(440, 440);
                m_TypeForm.MinimumSize = new System.Drawing.Size(50, 50);
            }

            return (Control)m_TypeForm;
        }
    }
}
