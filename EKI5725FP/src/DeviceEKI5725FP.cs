/*
 * Defines the EKI-5725FP model as a subclass of the EKI-5725 device, replacing its type code, name
 * and port counts with fixed values. The tree node, icon, pin picture and type picture box are
 * static, so every instance shares them; the images load from embedded resources on first use.
 * FactoryMethod returns a fresh instance of this model. During configuration setup, DHCP is
 * switched on, and a PoE settings block is added to the configuration data only when the firmware
 * is 1.2 or later.
 */
using System;
using System.Windows.Forms;
using ObdaTia;
using JALBEBEXConfigNew;

namespace EKI5725FP
{
    public class DeviceEKI5725FP : EKI5725.DeviceEKI5725
    {
        static readonly UInt16 DEVICETYPE = 0x5715;
        static readonly String DEVICETYPENAME = "EKI-5725FP";

        public DeviceEKI5725FP() : base()
        {
        }

        public override UInt16 DeviceType
        {
            get { return DEVICETYPE; }
        }

        public override String DeviceTypeName
        {
            get { return DEVICETYPENAME; }
        }

        public override UInt16 EthRealAmount
        {
            get { return 4; }
        }

        public override ushort EthPortAmount
        {
            get { return 1; }
        }

        public override ushort SFPPortAmount
        {
            get { return 1; }
        }

        public override ushort ComPortAmount
        {
            get { return 0; }
        }

        /// <summary>
        /// One static node serves all instances, so every device of this model returns the same
        /// TreeNode object.
        /// </summary>
        static readonly TreeNode m_TypeNode = new TreeNode(DEVICETYPENAME);
        public override TreeNode TypeNode
        {
            get { return m_TypeNode; }
        }

        static System.Drawing.Bitmap m_NodeIcon = null;
        public override System.Drawing.Bitmap NodeIcon
        {
            get
            {
                // The first call reads the embedded resource and later calls reuse the cached
                // bitmap.
                if (m_NodeIcon == null)
                    m_NodeIcon = new System.Drawing.Bitmap(this.GetType(), "images.EKI.ico");
                return m_NodeIcon;
            }
        }

        static System.Drawing.Bitmap m_PinPicture = null;
        public override System.Drawing.Bitmap PinPicture
        {
            get
            {
                if (m_PinPicture == null)
                    m_PinPicture = new System.Drawing.Bitmap(this.GetType(), "images.PIN-OLD.JPG");
                return m_PinPicture;
            }
        }

        public override DeviceBase FactoryMethod()
        {
            return new DeviceEKI5725FP();
        }

        static PictureBox m_TypeForm = null;
        public override Control GetTypeForm()
        {
            // A single PictureBox is built once and handed to every caller, and a Windows Forms
            // control can have only one parent at a time.
            if (m_TypeForm == null)
            {
                m_TypeForm = new PictureBox();
                m_TypeForm.Image = new System.Drawing.Bitmap(this.GetType(), "images.EKI-5725FP.jpg");
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                m_TypeForm.MaximumSize = new System.Drawing.Size(440, 440);
                m_TypeForm.MinimumSize = new System.Drawing.Size(50, 50);
            }
            return m_TypeForm;
        }

        protected override void PostInitConfigData()
        {
            // EKI-5725FP allow DHCP
            m_SysInfo.SupportDHCP = true;
            m_SysInfo.SupportEthModeDhcp = true;
            // SupportPoE reads the firmware version from m_SysInfo, so that version must be filled
            // in before this method runs.
            if (this.SupportPoE)
            {
                // The PoE block is sized by EthRealAmount, which is 4, not by EthPortAmount, which
                // is 1.
                m_PoEInfos = new PortPoeInfoV2((uint)this.EthRealAmount);
                m_ConfigData.Add(m_PoEInfos);
            }
            // The PoE block is already in m_ConfigData when the base setup runs.
            base.PostInitConfigData();
        }


        public override bool SupportPoE
        {
            get
            {
                // A null m_SysInfo gives false. Firmware 1.1 gives false, while 1.2 and 2.0 give
                // true.
                if (m_SysInfo != null)
                    if ((m_SysInfo.wFWVMajor > 1)
                        || ((m_SysInfo.wFWVMajor == 1) && (m_SysInfo.wFWVMinor >= 2)))
                {
                    return true;
                }
                return false;
            }
        }


    }
}
