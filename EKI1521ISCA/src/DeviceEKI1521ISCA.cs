/*
 * Defines one device model by subclassing DeviceEKI1521CE and overriding its type code, name, port
 * counts, timeout and a feature flag. Images and the type node live in static fields, so all
 * instances share them. Each picture is loaded from an embedded resource on first access and then
 * reused. FactoryMethod returns a new instance of this same type.
 */
using System.Windows.Forms;
using System.Drawing;

using EKI1521CE;

namespace EKI1521ISCA
{
    public class DeviceEKI1521ISCA : DeviceEKI1521CE
    {
        private static readonly ushort DEVICETYPE = 5441;
        private static readonly string DEVICETYPENAME = "EKI-1521I-Fiber-A";
        /// <summary>
        /// Static, so every instance hands out the same TreeNode; a WinForms node can belong to
        /// only one tree at a time.
        /// </summary>
        private static TreeNode m_TypeNode = new TreeNode(DEVICETYPENAME);

        private static Bitmap m_NodeIcon = null;
        private static Bitmap m_PinPicture = null;
        private static PictureBox m_TypeForm = null;

        public DeviceEKI1521ISCA() { }
        public override ushort DeviceType { get { return DEVICETYPE; } }
        public override string DeviceTypeName { get { return DEVICETYPENAME; } }
        public override ushort EthRealAmount { get { return 0; } }
        public override ushort EthPortAmount { get { return 2; } }
        public override ushort LanPortAmount { get { return 2; } }
        public override ushort ComPortAmount { get { return 1; } }
        public override TreeNode TypeNode { get { return m_TypeNode; } }
        public override Bitmap NodeIcon
        {
            get
            {
                // The resource name is resolved against the namespace of GetType(), the runtime
                // type.
                if (m_NodeIcon == null) { m_NodeIcon = new Bitmap(GetType(), "images.EKI.ico"); }
                return m_NodeIcon;
            }
        }
        public override Bitmap PinPicture
        {
            get
            {
                if (m_PinPicture == null) { m_PinPicture = new Bitmap(GetType(), "images.PIN-OLD.JPG"); }
                return m_PinPicture;
            }
        }

        public override bool SupportRVCOM { get { return false; } }
        public override uint TcpRecvTimeout { get { return 3000; } }
        public override ObdaTia.DeviceBase FactoryMethod() { return new DeviceEKI1521ISCA(); }
        public override Control GetTypeForm()
        {
            // Built once and then reused, so every caller gets the same PictureBox, and adding it
            // to a new parent removes it from the old one.
            if (m_TypeForm == null)
            {
                m_TypeForm = new PictureBox();
                m_TypeForm.Image = new Bitmap(GetType(), "images.EKI-1521I-SC-A.jpg");
                // Zoom keeps the photo's aspect ratio within the 50 to 440 pixel bounds set below.
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                m_TypeForm.MaximumSize = new Size(440, 440);
                m_TypeForm.MinimumSize = new Size(50, 50);
            }
            return m_TypeForm;
        }
        /// <summary>
        /// Returns LanPrefix whatever the index is.
        /// </summary>
        public override string GetNetPrefix(int index) { return LanPrefix; }
    }
}
