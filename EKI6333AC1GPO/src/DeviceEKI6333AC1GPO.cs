/*
 * Describes one device model to the management tool by overriding base-class members with fixed
 * values: type code, name, port counts and band count. The four feature flags all go through
 * SupportCheckWithFWVer with the same version. The icon, pin image and product picture are loaded
 * from embedded resources on first use. They are then cached in static fields, so every instance
 * of this model shares one copy of each.
 */
using System;
using System.Windows.Forms;
using ObdaTia;
using System.Drawing.Design;

namespace EKI6333AC1GPO
{
    public class DeviceEKI6333AC1GPO : EKI6333AC2G.DeviceEKI6333AC2G
    {
        private static readonly UInt16 DEVICETYPE = 25403;

        private static readonly string DEVICETYPENAME = "EKI-6333AC-1GPO";
        /// <summary>
        /// Built once from the type name and shared by all instances, so a change made to this node
        /// shows for every device of this model.
        /// </summary>
        private static TreeNode m_TypeNode = new TreeNode(DEVICETYPENAME);

        private static System.Drawing.Bitmap m_NodeIcon;

        public DeviceEKI6333AC1GPO() : base() { }

        #region derived from DeviceBase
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

        public override UInt16 LanPortAmount
        {
            get { return 0; }
        }

        public override UInt16 EthRealAmount
        {
            get { return 1; }
        }

        public override UInt16 EthPortAmount
        {
            get { return 1; }
        }

        public override UInt16 WirelessBandAmount
        {
            get { return 2; }
        }

        /// <summary>
        /// The same version gate is repeated in each flag below, so a new threshold has to be
        /// changed in all four.
        /// </summary>
        public override bool SupportMultiWirelessAPAutoChannel
        {
            get
            {
                return SupportCheckWithFWVer(1, 2, 0);
            }
        }

        public override bool SupportApSignalStrengthMonitor
        {
            get { return SupportCheckWithFWVer(1, 2, 0); }
        }

        public override bool SupportAirPeek
        {
            get { return SupportCheckWithFWVer(1, 2, 0); }
        }

        public override bool SupportGroupBackupRestoreConfiguration
        {
            get { return SupportCheckWithFWVer(1, 2, 0); }
        }

        #endregion

        #region
        /// <summary>
        /// Returns a new, separate instance of this model rather than this one.
        /// </summary>
        public override DeviceBase FactoryMethod() { return new DeviceEKI6333AC1GPO(); }

        public override TreeNode TypeNode
        {
            get { return m_TypeNode; }
        }
        #endregion

        #region Overrid TreeView Function

        public override System.Drawing.Bitmap NodeIcon
        {
            get
            {
                if (m_NodeIcon == null)
                {
                    // The Bitmap(Type, string) constructor looks the resource up in the type's
                    // assembly, with the type's namespace put before the name.
                    m_NodeIcon = new System.Drawing.Bitmap(this.GetType(), "images.EKI.ico");
                }
                return m_NodeIcon;
            }
        }

        private static System.Drawing.Bitmap m_PinPicture;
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
            // One PictureBox is shared by every instance; a Control has only one parent, so adding
            // it to a second container takes it from the first.
            if (m_TypeForm == null)
            {
                m_TypeForm = new System.Windows.Forms.PictureBox();
                m_TypeForm.Image = new System.Drawing.Bitmap(this.GetType(), "images.EKI-6333AC-1GPO.png");
                // Zoom keeps the image's aspect ratio while it scales within the 50 to 440 pixel
                // bounds set below.
                m_TypeForm.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
                m_TypeForm.MaximumSize = new System.Drawing.Size(440, 440);
                m_TypeForm.MinimumSize = new System.Drawing.Size(50, 50);
            }
            return m_TypeForm;
        }

        #endregion
    }
}
