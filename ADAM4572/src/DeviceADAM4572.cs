/*
 * Defines a device model built on the EKI-1221 device class, overriding its identity, port counts,
 * feature flags and images. The tree node, icon, pin picture and type form are held in static
 * fields, so every instance shares them, and each image is loaded from an embedded resource on
 * first access. Feature support is fixed except Modbus slave mapping, which depends on the
 * firmware version held in m_SysInfo. The firmware-update menu action is passed to the inherited
 * handler.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ObdaTia;
using EKI1221;
using EKI1521;

namespace ADAM4572
{
    public class DeviceADAM4572 : DeviceEKI1221
    {
        private const ushort DEVICETYPE = 0x4572;
        private const string DEVICETYPENAME = "ADAM-4572";
        #region Initial & Override ---------------------------------------------
        public DeviceADAM4572()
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
            get { return 1; }
        }

        public override ushort EthPortAmount
        {
            get { return 1; }
        }

        public override ushort ComPortAmount
        {
            get { return 1; }
        }
        
        public override TreeNode TypeNode
        {
            get { return m_TypeNode; }
        }

        /// <summary>
        /// One static node is returned by TypeNode for every instance of this type.
        /// </summary>
        private static TreeNode m_TypeNode = new TreeNode(DEVICETYPENAME);

        public override Bitmap NodeIcon
        {
            get
            {
                if (m_NodeIcon == null)
                {
                    // The resource name is resolved against the namespace of the runtime type, so
                    // a subclass in another namespace would look for the image there.
                    m_NodeIcon = new Bitmap(this.GetType(), @"images.ADAM-4572.ico");
                }
                return m_NodeIcon;
            }
        }

        private static Bitmap m_NodeIcon = null;

        public override Bitmap PinPicture
        {
            get
            {
                if (m_PinPicture == null)
                {
                    m_PinPicture = new Bitmap(this.GetType(), @"images.PIN-ADAM4572.JPG");
                }
                return m_PinPicture;
            }
        }

        private static Bitmap m_PinPicture = null;

        public override bool SupportRestoreDefault
        {
            get 
            {
                return true; 
            }
        }

        public override bool SupportFlowControl
        {
            get 
            { 
                return false; 
            }
        }

        public override bool SupportMbusSlaveIdMapping
        {
            get { return false; }
        }

        public override bool SupportWebConfig
        {
            get { return false; }
        }

        public override bool SupportMbusSlaveMapping
        {
            get
            {
                // Until system information has been read, m_SysInfo is null and mapping is
                // reported as unsupported.
                if (m_SysInfo != null)
                {
                    // Firmware 1.58 or 2.0 passes and 1.57 fails; the minor number is only checked
                    // when the major number is exactly 1.
                    if (m_SysInfo.wFWVMajor > 1 ||
                        (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 58))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public override bool SupportWebService
        {
            get { return false; }
        }

        public override DeviceBase FactoryMethod()
        {
            // Creates a new instance through the default constructor.
            return new DeviceADAM4572();
        }

        public override Control GetTypeForm()
        {
            if (m_TypeForm == null)
            {
                // Built once and cached statically, so all callers receive the same PictureBox
                // control.
                m_TypeForm = new PictureBox();
                m_TypeForm.Image = new Bitmap(this.GetType(), @"images.ADAM-4572.jpg");
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                // Zoom mode keeps the picture's aspect ratio, and the size limits keep the box
                // between 50 and 440 pixels per side.
                m_TypeForm.MaximumSize = new Size(440, 440);
                m_TypeForm.MinimumSize = new Size(50, 50);
            }
            return m_TypeForm;
        }

        private static PictureBox m_TypeForm = null;

        protected override void HandleContextMenuUpdateFirmware(object sender, EventArgs e)
        {
            // The context-menu action uses the inherited HandleContextMenuUpdateFirmwareNew
            // method.
            HandleContextMenuUpdateFirmwareNew(sender, e);
        }
#endregion
    }
}
