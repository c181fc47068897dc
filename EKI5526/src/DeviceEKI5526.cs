/*
 * Describes the EKI-5526 switch model by extending the EKI-5525 class and overriding its type
 * code, name, port counts, tree node and pictures. Icon, pin picture and type picture are loaded
 * lazily into static fields, so all instances share one object of each. Feature flags compare the
 * firmware major and minor numbers in m_SysInfo against per-feature thresholds and report false
 * until m_SysInfo is set. PostInitConfigData relies on those flags and adds LLDP data to
 * m_ConfigData only for firmware that supports it.
 */
using System.Drawing;
using System.Windows.Forms;
using ObdaTia;

namespace EKI5526
{
	using EKI5525;

	public class DeviceEKI5526 : DeviceEKI5525
	{
        /// <summary>
        /// Shared by every instance and created on first use by the getters below, so repeated
        /// calls return the same object.
        /// </summary>
        static Bitmap m_NodeIcon;
        static Bitmap m_PinPicture;
        static PictureBox m_TypeForm;

        private static readonly ushort DEVICETYPE = 21798;
        private static readonly string DEVICETYPENAME = "EKI-5526";
        /// <summary>
        /// One tree node is shared by all instances of this model.
        /// </summary>
        private static TreeNode m_TypeNode = new TreeNode(DEVICETYPENAME);

		public DeviceEKI5526()
		{
        }

        public override ushort DeviceType
        {
            get { return DeviceEKI5526.DEVICETYPE; }
        }

        public override string DeviceTypeName
        {
            get { return DeviceEKI5526.DEVICETYPENAME; }
        }

        public override ushort EthRealAmount
        {
            get { return 16; }
        }

        public override ushort EthPortAmount
        {
            get { return 1; }
        }

        public override ushort ComPortAmount
        {
            get { return 0; }
        }

        public override TreeNode TypeNode
        {
            get { return DeviceEKI5526.m_TypeNode; }
        }
        /// <summary>
		/// 图标.
		/// </summary>
		public override Bitmap NodeIcon
        {
            get
            {
                // Loads an embedded resource resolved against the namespace and assembly of the
                // runtime type.
                if (DeviceEKI5526.m_NodeIcon == null)
                    DeviceEKI5526.m_NodeIcon = new Bitmap(GetType(), "images.EKI.ico");
                return DeviceEKI5526.m_NodeIcon;
            }
        }

        public override Bitmap PinPicture
        {
            get
            {
                if (DeviceEKI5526.m_PinPicture == null)
                    DeviceEKI5526.m_PinPicture = new Bitmap(GetType(), "images.PIN-OLD.JPG");
                return DeviceEKI5526.m_PinPicture;
            }
        }


		public override DeviceBase FactoryMethod()
		{
			return new DeviceEKI5526();
		}

        public override Control GetTypeForm()
        {
            // The control is built once and returned to every caller; a WinForms control has only
            // one parent, so adding it to a new container takes it out of the old one.
            if (DeviceEKI5526.m_TypeForm == null)
            {
                DeviceEKI5526.m_TypeForm = new PictureBox();
                DeviceEKI5526.m_TypeForm.Image = new Bitmap(GetType(), "images.EKI-5526.jpg");
                // Zoom keeps the picture's aspect ratio while the box is held between 50 and 440
                // pixels.
                DeviceEKI5526.m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                DeviceEKI5526.m_TypeForm.MaximumSize = new System.Drawing.Size(440, 440);
                DeviceEKI5526.m_TypeForm.MinimumSize = new System.Drawing.Size(50, 50);
            }

            return DeviceEKI5526.m_TypeForm;
        }

        public override bool SupportLLDP
        {
            get
            {
                if (m_SysInfo == null)
                    return false;
                // Needs firmware 1.2 or later: 1.2 and 2.0 pass, 1.1 fails.
                if ((m_SysInfo.wFWVMajor > 1) || ((m_SysInfo.wFWVMajor == 1) && (m_SysInfo.wFWVMinor >= 2)))
                    return true;
                return false;
            }
        }

        public override bool SupportEnergyEfficientEthernet
        {
           get
            {
                if (m_SysInfo == null)
                    return false;
                if ((m_SysInfo.wFWVMajor > 1) || ((m_SysInfo.wFWVMajor == 1) && (m_SysInfo.wFWVMinor >= 2)))
                    return true;
                return false;
            }
        }

        public override bool SupportVIPPort
        {
            get
            {
                if (m_SysInfo == null)
                    return false;
                // Threshold is 1.5: 1.5 passes, 1.4 fails.
                if ((m_SysInfo.wFWVMajor > 1) || ((m_SysInfo.wFWVMajor == 1) && (m_SysInfo.wFWVMinor >= 5)))
                    return true;
                return false;
            }
        }

        public override bool SupportLoopDetect
        {
            get
            {
                if (m_SysInfo == null)
                    return false;
                // Threshold is 1.6: 1.5 fails, 1.6 and 2.0 pass.
                if ((m_SysInfo.wFWVMajor > 1) || ((m_SysInfo.wFWVMajor == 1) && (m_SysInfo.wFWVMinor >= 6)))
                    return true;
                return false;
            }
        }

        protected override void PostInitConfigData()
        {
            // Unlike the feature flags, this method does not check m_SysInfo for null, so it must
            // already be set when it runs.
            m_SysInfo.SupportDHCP = true;   //   here only decided by the device type, not sys run-status now at this  time
            m_SysInfo.SupportEthModeDhcp = true;

            // Runs after the DHCP flags are set; with firmware below 1.2, m_LLDPInfos is left
            // unchanged and no LLDP data is added.
            if (SupportLLDP)
            {
                m_LLDPInfos = new JALBEBEXConfigNew.LLDPInfoV2();
                m_ConfigData.Add(m_LLDPInfos);
            }
        }

        public override bool SupportBC   //取决于固件版本
        {
            get
            {
                if (m_SysInfo == null)
                    return false;
                // Uses the same 1.5 firmware threshold as SupportVIPPort.
                if ((m_SysInfo.wFWVMajor > 1) || ((m_SysInfo.wFWVMajor == 1) && (m_SysInfo.wFWVMinor >= 5)))
                    return true;
                return false;
            }
        }

        public override int BCRateMaximum   //取决于具体型号
        {
            get
            {
               // A fixed value that does not depend on firmware version.
               return 100;
            }
        }
    }
};
