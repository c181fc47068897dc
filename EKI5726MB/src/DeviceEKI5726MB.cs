/*
 * Describes one device model by deriving from DeviceEKI5528EI and overriding only its identity,
 * port counts, images and DHCP setup. FactoryMethod returns a new instance on every call. The tree
 * node, icon, pin picture and product picture are static fields, so one copy is shared by every
 * instance, and the images are loaded from embedded resources the first time they are needed.
 */
#region Using Directives
using System.Drawing;
using System.Net.Sockets;
using System.Windows.Forms;
using ObdaTia;
using JALBEBEXConfigNew;
using EKI5528EI;
#endregion

namespace EKI5726MB
{
    public class DeviceEKI5726MB : DeviceEKI5528EI
    {
        /// <summary>
        /// Type code that DeviceType reports for this model.
        /// </summary>
        private static readonly ushort DEVICETYPE      = 0x5736;
        private static readonly string DEVICETYPENAME  = "EKI-5726-MB";
        #region Property Accessors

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
            get { return 16; }
        }

        public override ushort EthPortAmount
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
                // Loaded on first access and then reused from the static field.
                if (m_NodeIcon == null)
                {
                    m_NodeIcon = new Bitmap(GetType(), "images.EKI.ico");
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
                    m_PinPicture = new Bitmap(GetType(), "images.PIN-OLD.JPG");
                }
                return m_PinPicture;
            }
        }
        #endregion

        #region Functional Private Members 4 CONSTRUCTORs

        /// <summary>
        /// Built once when the type is initialised, so every instance returns this same TreeNode.
        /// </summary>
        private static TreeNode m_TypeNode = new TreeNode(DEVICETYPENAME);

        #endregion

        #region Functional Public Members 4 CONSTRUCTORs

        public override DeviceBase FactoryMethod()
        {
            return new DeviceEKI5726MB();
        }

        public override Control GetTypeForm()
        {
            // Built on the first call and then shared. Zoom scales the picture to fit within 50 to
            // 440 pixels on each side.
            if (m_TypeForm == null)
            {
                m_TypeForm = new PictureBox();
                m_TypeForm.Image = new Bitmap(GetType(), "images.EKI-5726-MB.jpg");
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                m_TypeForm.MaximumSize = new Size(440, 440);
                m_TypeForm.MinimumSize = new Size(50, 50);
            }
            return m_TypeForm;
        }
        #endregion

        #region Members Overriden

        protected override void PostInitConfigData()
        {
            // The flags are only set when SupportDhcp is true, and otherwise stay as they were.
            // They are set before the base call so they are already in place when the base method
            // runs.
            if (SupportDhcp)
            {
                m_SysInfo.SupportDHCP = true;
                m_SysInfo.SupportEthModeDhcp = true;
            }

            base.PostInitConfigData();
        }
        #endregion

        #region Static Fields
        private static Bitmap m_NodeIcon;
        private static Bitmap m_PinPicture;
        private static PictureBox m_TypeForm;
        #endregion
    }
}
