/*
 * Reports this model's fixed identity values by overriding the inherited device properties with
 * constants. The icon, pin picture and type form are built on first use from resources embedded in
 * the assembly, then cached in static fields that every instance shares. During configuration
 * setup, per-port PoE data is created and added to the configuration list before the base setup
 * runs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ObdaTia;
using JALBEBEXConfigNew;
using EKI5528EI;

namespace EKI5729PMB
{
    public class DeviceEKI5729PMB : DeviceEKI5528EI
    {
        public DeviceEKI5729PMB() : base() { }
        private static readonly ushort DEVICETYPE = 0x5730;
        private static readonly String DEVICETYPENAME = "EKI-5729P-MB";
        /// <summary>
        /// One static node, so every instance of this model hands back the same tree node.
        /// </summary>
        private static TreeNode m_TypeNode = new TreeNode(DEVICETYPENAME);

        public override ushort DeviceType
        {
            get { return DEVICETYPE; }
        }

        public override string DeviceTypeName
        {
            get { return DEVICETYPENAME; }
        }

        /// <summary>
        /// This count of 10 also sizes the PoE settings in PostInitConfigData.
        /// </summary>
        public override ushort EthRealAmount
        {
            get { return 10; }
        }

        public override ushort EthPortAmount
        {
            get { return 1; }
        }

        public override TreeNode TypeNode
        {
            get { return m_TypeNode; }
        }

        public override bool SupportDhcp
        {
            get { return false; }
        }

        #region cp

        static Bitmap m_NodeIcon = null;
        public override Bitmap NodeIcon
        {
            get
            {
                // Loaded once. Later calls from any instance return this same Bitmap.
                if (m_NodeIcon == null)
                {
                    m_NodeIcon = new Bitmap(GetType(), "images.EKI.ico");
                }

                return m_NodeIcon;
            }
        }

        static Bitmap m_PinPicture = null;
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

        public override DeviceBase FactoryMethod()
        {
            // Each call gives a new instance, unlike the shared static images and form.
            return new DeviceEKI5729PMB();
        }
        #endregion

        #region cp

        static PictureBox m_TypeForm = null;
        /// <summary>
        /// The same PictureBox is returned every call, so adding it to a new container removes it
        /// from the old one.
        /// </summary>
        public override Control GetTypeForm()
        {
            if (m_TypeForm == null)
            {
                m_TypeForm = new PictureBox();
                m_TypeForm.Image = new Bitmap(GetType(), "images.EKI-5729P-MB.jpg");
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                m_TypeForm.MaximumSize = new Size(440, 440);
                m_TypeForm.MinimumSize = new Size(50, 50);
            }

            return m_TypeForm;
        }

        #endregion
        //POE
        protected PortPoeInfoV2 m_PoEInfos;
        protected override void PostInitConfigData()
        {
            // SupportDhcp returns false in this class, so this branch is skipped.
            if (this.SupportDhcp == true)
            {
                m_SysInfo.SupportDHCP = true;
                m_SysInfo.SupportEthModeDhcp = true;
            }
            if(this.SupportPoE==true)
            {
                // Holds one entry per real port: 10 ports here.
                m_PoEInfos = new PortPoeInfoV2((uint)EthRealAmount);
                m_ConfigData.Add(m_PoEInfos);
            }
            // Runs last, so the PoE data is already in m_ConfigData when the base setup runs.
            base.PostInitConfigData();

        }
        public override bool SupportPoE
        {
            get { return true; }
        }
    }
}
