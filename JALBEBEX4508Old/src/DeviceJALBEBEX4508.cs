/*
 * Describes an eight-serial-port, single-Ethernet device model by overriding the identity and
 * port-count properties of its ADAM-4571 base class, then adding its own images and picture panel.
 * Images and the panel are created on first request from resources embedded next to this type.
 * They are cached in static fields, so every instance shares one copy. InitConfigData builds the
 * four configuration blocks and sizes the port block from ComPortAmount. FactoryMethod lets a
 * caller holding any instance create a fresh one of this model.
 */
using System;

using System.Drawing;
using System.Windows.Forms;
using System.Reflection.Emit;

using JALBEBEXConfigOld;
using ObdaTia;
using SelviRo;
using ADAM4571Old;

namespace JALBEBEX4508Old
{
    //********************************************************
    public class DeviceJALBEBEX4508 : DeviceADAM4571
    {
        private const UInt16 DEVICETYPE = 0x4508;            //  Device Type
        private const String DEVICETYPENAME = "JALBEBEX-4508(R)+";
        /// <summary>
        /// Static, so every instance returns the same node; a WinForms TreeNode can belong to only
        /// one tree at a time.
        /// </summary>
        private static TreeNode m_TypeNode = new TreeNode(DEVICETYPENAME);
        private static Bitmap m_NodeIcon = null;
        private static Bitmap m_PinPicture = null;
        private static PictureBox m_TypeForm = null;
        //******************************************************************************
        public DeviceJALBEBEX4508() : base()
        {
        }
        //******************************************************************************
        #region ConfigInfo get propeties override to DeviceADAM4571
        public override UInt16 DeviceType
        {
            get { return DEVICETYPE; }
        } //  DeviceType

        //******************************************************************************
        public override String DeviceTypeName
        {
            get { return DEVICETYPENAME; }
        }
        //******************************************************************************
        public override UInt16 EthRealAmount
        {
            get { return 1; }
        }
        //******************************************************************************
        public override UInt16 EthPortAmount
        {
            get { return 1; }
        }
        //******************************************************************************
        public override UInt16 ComPortAmount
        {
            get { return 8; }
        }
        #endregion -- ConfigInfo get propeties
        #region ConfigInfo get propeties override to DeviceBase
        //******************************************************************************
        public override TreeNode TypeNode
        {
            get { return m_TypeNode; }
        }
        //******************************************************************************
        public override Bitmap NodeIcon
        {
            get
            {
                if (m_NodeIcon == null)
                {
                    // Bitmap(Type, string) looks up the embedded resource by this type's namespace
                    // plus this name, and throws if it is absent; after the first call the cached
                    // bitmap is returned.
                    m_NodeIcon = new Bitmap(this.GetType(), @"images.JALBEBEX-4508-R.jpg");
                }

                return m_NodeIcon;
            }
        }
        //******************************************************************************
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
        //******************************************************************************
        public override DeviceBase FactoryMethod()
        {
            return new DeviceJALBEBEX4508();
        }   //  FactoryMethod
        //******************************************************************************
        //  Inicialize all the inform classes
        protected override void InitConfigData()
        {
            // m_ConfigData ends up holding the blocks in the order system, Ethernet, port, device.
            m_SysInfoV1 = new SysInfoV1(true);
            m_ConfigData.Add(m_SysInfoV1);
            m_EthInfoV1 = new EthInfoV1();
            m_ConfigData.Add(m_EthInfoV1);
            // Reads the virtual ComPortAmount, so this block covers 8 ports here, and a subclass
            // that overrides the count gets a matching size.
            m_PortBaseInfoV1 = new PortBaseInfoV1((UInt32)(this.ComPortAmount));
            m_ConfigData.Add(m_PortBaseInfoV1);
            m_DevInfoV1 = new DevInfoV1(true);
            m_ConfigData.Add(m_DevInfoV1);
        }   //  InitConfigData
        //******************************************************************************
        public override Control GetTypeForm()
        {
            if (m_TypeForm == null)
            {
                // One PictureBox serves all instances; a Control has a single parent, so adding it
                // to a new container removes it from the previous one.
                m_TypeForm = new PictureBox();
                m_TypeForm.Image = new Bitmap(this.GetType(), @"images.JALBEBEX-4508.jpg");
                // Zoom scales the image to fit while keeping its aspect ratio, and the box stays
                // between 50 and 440 pixels on each side.
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                m_TypeForm.MaximumSize = new Size(440, 440);
                m_TypeForm.MinimumSize = new Size(50, 50);
            }
            return m_TypeForm;
        }   //  GetTypeForm
        #endregion -- override to DeviceBase

    }
}
