/*
 * Describes one device model as a subclass of the EKI6333AC2G device, overriding only what
 * differs: its type code and name, one Ethernet port and no LAN ports, two wireless bands, three
 * features switched off, and its own tree node and images. The images and the picture box are
 * loaded lazily from embedded resources found through this object's runtime type. They are cached
 * in static fields, so every instance shares them.
 */
using ObdaTia;
using System.Drawing.Design;

namespace EKI6333AC1GP
{
    public class DeviceEKI6333AC1GP : EKI6333AC2G.DeviceEKI6333AC2G
    {
        private static readonly ushort DEVICETYPE = 0x633A;
        private static readonly string DEVICETYPENAME = "EKI-6333AC-1GP";

        static System.Drawing.Bitmap m_NodeIcon;

        static System.Drawing.Bitmap m_PinPicture;

        public DeviceEKI6333AC1GP()
        {
            
        }

        public override ushort DeviceType
        {
            get { return DEVICETYPE; }
        }

        public override string DeviceTypeName
        {
            get { return DEVICETYPENAME; }
        }

        public override ushort LanPortAmount
        {
            get { return 0; }
        }

        public override ushort EthRealAmount
        {
            get { return 1; }
        }

        public override ushort EthPortAmount
        {
            get { return 1; }
        }

        public override bool SupportMultiWirelessAPAutoChannel
        {
            get { return false; }
        }

        public override bool SupportApSignalStrengthMonitor
        {
            get { return false; }
        }

        public override bool SupportAirPeek
        {
            get { return false; }
        }

        /// <summary>
        /// Returns a new instance of this subclass, not the base model, so objects made through it
        /// keep this model's overrides.
        /// </summary>
        public override ObdaTia.DeviceBase FactoryMethod()
        {
            return new DeviceEKI6333AC1GP();
        }

        public override ushort WirelessBandAmount
        {
            get { return 2; }
        }

        /// <summary>
        /// Built once when the class is initialised and shared by all instances, so TypeNode always
        /// returns the same node object.
        /// </summary>
        private static System.Windows.Forms.TreeNode m_TypeNode = new System.Windows.Forms.TreeNode(DEVICETYPENAME);
        public override System.Windows.Forms.TreeNode TypeNode
        {
            get { return m_TypeNode; }
        }

        public override System.Drawing.Bitmap NodeIcon
        {
            get
            {
                // Loaded on the first read only; later reads from any instance return the same
                // cached bitmap.
                if (m_NodeIcon == null)
                {
                    m_NodeIcon = new System.Drawing.Bitmap(this.GetType(), "images.EKI.ico");
                }

                return m_NodeIcon;
            }
        }

        public override System.Drawing.Bitmap PinPicture
        {
            get
            {
                if (m_PinPicture == null)
                {
                    m_PinPicture = new System.Drawing.Bitmap(this.GetType(), "images.PIN-OLD.JPG");
                }
                return m_PinPicture;
            }
        }

        private static System.Windows.Forms.PictureBox m_TypeForm;
        public override System.Windows.Forms.Control GetTypeForm()
        {
            // Built once and then reused, so every caller gets the same control, which can have
            // only one parent at a time.
            if (m_TypeForm == null)
            {
                m_TypeForm = new System.Windows.Forms.PictureBox();
                m_TypeForm.Image = new System.Drawing.Bitmap(this.GetType(), "images.EKI-6333AC-1GP.png");
                // Zoom scales the image to fit while keeping its aspect ratio, within the 50 to
                // 440 pixel size limits set below.
                m_TypeForm.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
                m_TypeForm.MaximumSize = new System.Drawing.Size(440, 440);
                m_TypeForm.MinimumSize = new System.Drawing.Size(50, 50);
            }
            return m_TypeForm;
        }
    }
}
