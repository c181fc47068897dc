/*
 * Describes one switch model by overriding the inherited device class with a fixed type code and
 * name, port counts and images. Static fields hold the tree node, icon, pin picture and photo
 * control, so every instance returns the same objects. The images load from embedded resources on
 * first use.
 */
using System;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using System.Drawing;
using System.Security.Cryptography;
using EKI5528EI;

namespace EKI5626CEI
{
    public class DeviceEKI5626CEI : EKI5528EI.DeviceEKI5528EI
    {
        private static readonly UInt16 DEVICETYPE = 22086;
        private static readonly string DEVICETYPENAME = "EKI-5626C-EI";
        static System.Drawing.Bitmap m_NodeIcon = null;
        static System.Drawing.Bitmap m_PinPicture = null;
        /// <summary>
        /// Built once when the type initializes and returned by TypeNode to every instance.
        /// </summary>
        private  static TreeNode m_TypeNode = new TreeNode(DEVICETYPENAME);
        private static PictureBox m_TypeForm = null;
        public DeviceEKI5626CEI()
        {
        }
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
        public override UInt16 EthRealAmount
        {
            get
            {
                return 16;
            }
        }
        public override UInt16 EthPortAmount
        {
            get
            {
                return 1;
            }
        }
        public override UInt16 ComboPortAmount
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
        public override System.Drawing.Bitmap NodeIcon
        {
            get
            {
                // Loaded on first read and then kept, so later reads return the same bitmap.
                if (m_NodeIcon == null)
                {
                    // The resource is found through the runtime type's assembly and namespace.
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
        /// <summary>
        /// Returns a new instance rather than this, so only the static caches are shared.
        /// </summary>
        public override ObdaTia.DeviceBase FactoryMethod()
        {
            return new DeviceEKI5626CEI();
        }
        public override Control GetTypeForm()
        {
            // One PictureBox serves every caller, and a control has one parent, so adding it to
            // another container moves it there.
            if (m_TypeForm == null)
            {
                m_TypeForm = new PictureBox();
                m_TypeForm.Image = new Bitmap(this.GetType(), "images.EKI-5626C-EI.jpg");
                // Zoom keeps the photo's aspect ratio while the control stays between 50 and 440
                // pixels.
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                m_TypeForm.MaximumSize = new Size(440, 440);
                m_TypeForm.MinimumSize = new Size(50, 50);
            }
            return m_TypeForm;
        }

        protected override void PostInitConfigData()
        {
            // The flags are only ever set to true here, and this happens before the base step
            // runs.
            if (this.SupportDhcp)
            {
                m_SysInfo.SupportDHCP = true;
                m_SysInfo.SupportEthModeDhcp = true;
            }
            base.PostInitConfigData();
        }
    }
}
