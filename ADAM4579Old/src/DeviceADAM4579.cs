/*
 * Describes one converter model to the utility by overriding its base device's identity, port
 * counts and images, and by filling the inherited configuration list. The images and the type
 * picture box are static fields, created lazily on first read and then shared by every instance.
 * FactoryMethod produces fresh instances, and InitConfigData builds the default configuration
 * blocks.
 */
using System;


using System.Windows.Forms;
using System.Drawing;

namespace ADAM4579Old
{
    public class DeviceADAM4579 : ADAM4577Old.DeviceADAM4577
    {
        private const UInt16 DEVICETYPE = 0x4579;
        private const String DEVICETYPENAME = "ADAM-4579";

        /// <summary>
        /// Created once for the type, so every instance returns this same tree node.
        /// </summary>
        private static TreeNode m_TypeNode = new TreeNode(DEVICETYPENAME);
        /// <summary>
        /// Stays null until NodeIcon is first read.
        /// </summary>
        private static Bitmap m_NodeIcon = null;

        private static Bitmap m_PinPicture = null;

        private static System.Windows.Forms.PictureBox m_TypeForm = null;

        public DeviceADAM4579()
        {

        }

        #region Overrides the virtual variables

        public override UInt16 DeviceType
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

        /// <summary>
        /// Both Ethernet counts report one port, while the serial count of 2 also sizes the port
        /// tables in InitConfigData.
        /// </summary>
        public override UInt16 EthRealAmount
        {
            get
            {
                return 1;
            }
        }

        public override UInt16 EthPortAmount
        {
            get
            {
                return 1;
            }
        }

        public override UInt16 ComPortAmount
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
                    // Loads an embedded resource whose name is resolved against the namespace of
                    // the runtime type.
                    m_NodeIcon = new Bitmap(this.GetType(), @"images.ADAM-4579.ico");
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
                    m_PinPicture = new Bitmap(this.GetType(), @"images.PIN-OLD.JPG");
                }

                return m_PinPicture;
            }
        }

        #endregion

        #region Overrides the virtual methods

        /// <summary>
        /// Returns a new, separate instance on each call, though the static images and tree node
        /// stay shared.
        /// </summary>
        public override ObdaTia.DeviceBase FactoryMethod()
        {
            return new DeviceADAM4579();
        }

        /// <summary>
        /// Each block is stored in its inherited field and also appended to m_ConfigData, so both
        /// refer to the same object.
        /// </summary>
        protected override void InitConfigData()
        {
            // Load the basic configuration data
            m_SysInfoV1 = new JALBEBEXConfigOld.SysInfoV1(false);
            m_ConfigData.Add(m_SysInfoV1);

            // Load the Ethernet information
            m_EthInfoV1 = new JALBEBEXConfigOld.EthInfoV1();
            m_ConfigData.Add(m_EthInfoV1);

            // Load the baud rate information of each COM port
            m_PortBaseInfoV1 = new JALBEBEXConfigOld.PortBaseInfoV1((uint)ComPortAmount);
            // The table holds one entry per serial port, taken from ComPortAmount, so this loop
            // sets two entries.
            foreach (JALBEBEXConfigOld.SinglePortBaseInfoV1 baseinfo in m_PortBaseInfoV1.BaseInfo)
            {
                // Both the flag and the mode are set to 2 on each port.
                baseinfo.FlagPortMode = 2;
                baseinfo.PortMode = 2;
            }
            m_ConfigData.Add(m_PortBaseInfoV1);

            // Load the USDG (Ethernet <-> COM) information
            m_PortUsdgInfoV1 = new JALBEBEXConfigOld.PortUsdgInfoV1(false);
            // Protocol support is switched off for this model.
            m_PortUsdgInfoV1.SupportProtocol = false;

            m_ConfigData.Add(m_PortUsdgInfoV1);
        }

        #region The management of local Form member

        public override Control GetTypeForm()
        {
            // The picture box is built only once, and later calls return the same control.
            if (m_TypeForm == null)
            {
                m_TypeForm = new PictureBox();
                m_TypeForm.Image = new Bitmap(this.GetType(), @"images.ADAM-4579.jpg");
                // Zoom keeps the picture's aspect ratio while the box stays between 50 and 440
                // pixels on each side.
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                m_TypeForm.MaximumSize = new Size(440, 440);
                m_TypeForm.MinimumSize = new Size(50, 50);
            }

            return m_TypeForm;
        }

        #endregion

        #endregion
    }
}
