/*
 * Describes one serial device model by overriding the inherited device properties with fixed
 * values, and supplies its pictures from resources embedded in the assembly. The images and the
 * preview control are created on first request and kept in static fields, so every instance of the
 * model shares one copy.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Stream = System.IO.Stream;
using ObdaTia;

namespace EKI1524CE
{
    /// <summary>
    /// EKI-1524-CE Device module.
    /// </summary>
    // -------------------------------------------------------------------------
    public class DeviceEKI1524CE : EKI1521BE.DeviceEKI1521BE
    {
        //---------------------------------------------------------------------
        /// <summary>
        /// Реализация интерфейса IDevice
        /// </summary>
        public override bool SupportSSLVCOM { get { return true; } }
        public override ushort DeviceType { get { return DEVICETYPE; } }
        public override string DeviceTypeName { get { return DEVICETYPENAME; } }
        public override ushort EthRealAmount { get { return 2; } }
        public override ushort EthPortAmount { get { return 2; } }
        public override ushort ComPortAmount { get { return 4; } }
        public override TreeNode TypeNode { get { return m_TypeNode; } }
        /// <summary>
        /// The resource name is resolved against the namespace of the runtime type, so here it
        /// reads EKI1524CE.images.EKI.ico; the bitmap is loaded on the first call and cached in the
        /// static field after that.
        /// </summary>
        public override Bitmap NodeIcon { get { return m_NodeIcon == null ? m_NodeIcon = new Bitmap(GetType(), "images.EKI.ico") : m_NodeIcon; } }
        public override Bitmap PinPicture { get { return m_PinPicture == null ? m_PinPicture = new Bitmap(GetType(), "images.PIN-OLD.JPG") : m_PinPicture; } }

        /// <summary>
        /// Реализация интерфейса IDevice
        /// </summary>
        // =====================================================================
        public override DeviceBase FactoryMethod() { return new DeviceEKI1524CE(); } // Фабрика объектов
        // ---------------------------------------------------------------------
        public override Control GetTypeForm()
        {
            // The control is built once and then returned to every instance, and a WinForms
            // control has only one parent at a time, so placing it in a second container takes it
            // out of the first.
            if (m_TypeForm == null)
            {
                m_TypeForm = new PictureBox();
                m_TypeForm.Image = new Bitmap(GetType(), "images.EKI-1524CE.jpg");
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                // Zoom scales the picture to fit while keeping its aspect ratio, and these limits
                // keep the box between 50 and 440 pixels on each side.
                m_TypeForm.MaximumSize = new Size(440, 440);
                m_TypeForm.MinimumSize = new Size(50, 50);
            }
            return m_TypeForm;
        }
        //---------------------------------------------------------------------
        private static readonly ushort DEVICETYPE = 0xC524;
        /// <summary>
        /// This name also labels the shared tree node that the next field creates.
        /// </summary>
        private static readonly string DEVICETYPENAME = "EKI-1524-CE";
        // =====================================================================
        private static TreeNode m_TypeNode = new TreeNode(DEVICETYPENAME);
        private static Bitmap m_NodeIcon = null;
        private static Bitmap m_PinPicture = null;
        private static PictureBox m_TypeForm = null;
        //---------------------------------------------------------------------
    }
}
