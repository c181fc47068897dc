/*
 * Describes one switch model by overriding the properties of its DeviceEKI5528EI base with fixed
 * values: type code, name, eight real Ethernet ports and no DHCP. Icons, the pin picture and the
 * product picture are loaded from embedded resources on first use and cached in static fields, so
 * all instances share them. FactoryMethod gives the caller a blank instance of this model, and
 * PostInitConfigData adjusts the system info before the base setup runs.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Schema;
using ObdaTia;
using JALBEBEXConfigNew;
using EKI5528EI;

namespace EKI5528PN
{
    public class DeviceEKI5528PN : DeviceEKI5528EI 
    {
        //////////////////////////////////////////////////////////////////////////////////////
        // Constructor
        //
        //////////////////////////////////////////////////////////////////////////////////////
        public DeviceEKI5528PN()
            : base()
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

        public override ushort EthRealAmount
        {
            get { return 8; }
        }
        public override ushort EthPortAmount
        {
            get { return 1; }
        }
        public override bool SupportDhcp
        {
            get { return false; }
        }
        public override TreeNode TypeNode
        {
            get
            {
                return m_TypeNode;
            }
        }

        private static Bitmap m_NodeIcon;
        public override Bitmap NodeIcon
        {
            get
            {
                if (m_NodeIcon == null)
                {
                    // The resource is looked up in the assembly of GetType(), with the type's
                    // namespace put before the given name.
                    m_NodeIcon = new Bitmap(GetType(), "images.EKI.ico");
                }
                return m_NodeIcon;
            }
        }
        private static Bitmap m_PinPicture;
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
        ////////////////////////////////////////////////////////////////////////////
        // Factory Empty Instance Creation Method
        //
        ////////////////////////////////////////////////////////////////////////////

        public override DeviceBase FactoryMethod()
        {
            // Returns a new unconfigured instance. The static images, form and tree node are not
            // created again.
            return new DeviceEKI5528PN();
        }

        /// <summary>
        /// One PictureBox serves every instance. A WinForms control has only one parent, so placing
        /// it in a second container moves it out of the first.
        /// </summary>
        private static PictureBox m_TypeForm;
        public override System.Windows.Forms.Control GetTypeForm()
        {
            if (m_TypeForm == null)
            {
                m_TypeForm = new PictureBox();
                m_TypeForm.Image = new System.Drawing.Bitmap(GetType(), "images.EKI-5528-PN.jpg");
                // Zoom scales the picture to fit while keeping its aspect ratio, within the 50 to
                // 440 pixel bounds below.
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                m_TypeForm.MaximumSize = new System.Drawing.Size(440, 440);
                m_TypeForm.MinimumSize = new System.Drawing.Size(50, 50);
            }
            return m_TypeForm;
        }

        //================= Device type static members ===============
        private static readonly ushort DEVICETYPE = 0x5558;            // 0x5558=21848(10)
        private static readonly string DEVICETYPENAME = "EKI-5528-PN";
        /// <summary>
        /// Static initializers run in textual order, so DEVICETYPENAME must stay above this line or
        /// the node text would be null.
        /// </summary>
        private static TreeNode m_TypeNode = new TreeNode(DEVICETYPENAME);

        protected override void PostInitConfigData()
        {
            // SupportDhcp is false for this model, so these flags keep whatever value the base
            // sets.
            if (this.SupportDhcp)
            {
                m_SysInfo.SupportDHCP = true;
                m_SysInfo.SupportEthModeDhcp = true;
            }
            base.PostInitConfigData();
        }
    }
}
