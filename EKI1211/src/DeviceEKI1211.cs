/*
 * Describes the EKI-1211 gateway model to the configuration utility by overriding the ADAM-4572
 * device base with fixed identity constants, one Ethernet port, one serial port and a set of
 * feature flags. The tree node, icons and product picture are static, so every instance of the
 * model shares one copy. Images are loaded from embedded resources only on first request. Modbus
 * slave mapping is the only flag that depends on device state, which comes from the firmware
 * version in the inherited system info. FactoryMethod returns fresh instances, and firmware
 * updates go through the newer update handler.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.XPath;
using ADAM4572;
using ObdaTia;
using EKI1521;
using JALBEBEXConfigNew;

namespace EKI1211
{
    public class DeviceEKI1211 : DeviceADAM4572
    {
        #region EKI1211 property


        private const ushort DEVICETYPE = 4625;
        private const string DEVICETYPENAME = "EKI-1211";

        #endregion
        public DeviceEKI1211()
        {

        }
        #region DeviceEKI1211 Data and Property

        #region EKI1211 Static Data

        /// <summary>
        /// Created once per process, so every EKI-1211 instance returns this same node object.
        /// </summary>
        private static TreeNode m_TypeNode = new TreeNode(DEVICETYPENAME);
        private static Bitmap m_NodeIcon = null;
        private static Bitmap m_PinPicture = null;
        private static PictureBox m_TypeForm = null;

        #endregion

        #region Override EKI1211 Property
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
            get { return 1; }
        }
        public override TreeNode TypeNode
        {
            get { return m_TypeNode; }
        }
        public override Bitmap NodeIcon
        {
            get
            {
                // Loaded lazily from a resource embedded in the runtime type's assembly, named
                // under that type's namespace; later calls reuse the cached bitmap.
                if (m_NodeIcon == null)
                {
                    m_NodeIcon = new Bitmap(GetType(), @"images.EKI.ico");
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
                    m_PinPicture = new Bitmap(GetType(), @"images.PIN-OLD.JPG");
                }
                return m_PinPicture;
            }
        }
        public override bool SupportRestoreDefault
        {
            get { return true; }
        }
        public override bool SupportFlowControl
        {
            get { return false; }
        }
        public override bool SupportMbusSlaveIdMapping
        {
            get { return true; }
        }
        public override bool SupportMbusSlaveIDOffset
        {
            get { return true; }
        }

        public override bool SupportWebConfig
        {
            get { return false; }
        }

        public override bool SupportMbusSlaveMapping
        {
            // While m_SysInfo is null, for example before system info has been read, the model
            // reports no mapping support. For example, firmware 1.57 gives false, while 1.58 and
            // 2.0 give true.
            get
            {
                // fw version 1.58 starting to support new mapping
                if (this.m_SysInfo != null && ((this.m_SysInfo.wFWVMajor == 1 && this.m_SysInfo.wFWVMinor >= 58) || this.m_SysInfo.wFWVMajor > 1))
                    return true;

                return false;
            }
        }

        public override bool SupportWebService
        {
            get { return false; }
        }
        public override bool SupportRS232
        {
            get { return false; }
        }
        public override bool SupportPinDefine
        {
            get { return false; }
        }
        #endregion


        #endregion

        #region Override EKI1211 Method
        /// <summary>
        /// Returns a new, empty instance so each device object keeps its own state while sharing
        /// the static resources.
        /// </summary>
        public override DeviceBase FactoryMethod()
        {
            return new DeviceEKI1211();
        }
        public override Control GetTypeForm()
        {
            // One PictureBox is built and then returned for all instances; Zoom keeps the
            // picture's aspect ratio within the 50 to 440 pixel bounds.
            if (m_TypeForm == null)
            {
                m_TypeForm = new PictureBox();
                m_TypeForm.Image = new Bitmap(GetType(), @"images.EKI-1211.jpg");
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                m_TypeForm.MaximumSize = new Size(440, 440);
                m_TypeForm.MinimumSize = new Size(50, 50);

            }
            return m_TypeForm;
        }

        protected override void HandleContextMenuUpdateFirmware(Object sender, EventArgs e)
        {

            // Always routes to the newer firmware update path rather than the inherited handler.
            HandleContextMenuUpdateFirmwareNew(sender, e);
        }

        #endregion

    }
}
