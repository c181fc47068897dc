/*
 * Describes one switch model by extending DeviceEKI5528EI and overriding its type ID, name, port
 * counts and pictures. The ID, name and tree node are static, so every instance of this model
 * shares them. The icon, pinout image and picture control are loaded from embedded resources on
 * first access and then cached in static fields for all later instances. FactoryMethod lets a
 * caller holding any instance create a fresh one of this type. PostInitConfigData sets DHCP flags
 * before handing over to the base post-initialisation.
 */
using System.Windows.Forms;
using System.Drawing;
using ObdaTia;
using JALBEBEXConfigNew;
using EKI5528EI;

namespace EKI5729FMB
{
    //***********************************************************************************
    //  Class:              DeviceEKI5729FMB
    //  Description: The derived class implements the 'DeviceBase' functionality 
    //                      including methods for device detection, configuration.
    // Created      03.11.2013
    //***********************************************************************************
    public class DeviceEKI5729FMB : EKI5528EI.DeviceEKI5528EI
    {
        #region constants

        static readonly ushort DEVICETYPE = 0x5739;
        static readonly string DEVICETYPENAME = "EKI-5729F-MB";
	
	#endregion
	#region variables
	
        /// <summary>
        /// Created once, when the type is initialised, and labelled with DEVICETYPENAME; TypeNode
        /// returns this same node from every instance.
        /// </summary>
        private static TreeNode m_TypeNode = new TreeNode(DEVICETYPENAME);   //tree nodes, to be available as static members in a DERIVED class.
        /// <summary>
        /// These three stay null until the matching property or GetTypeForm first runs, and
        /// afterwards hold one object shared by all instances.
        /// </summary>
        static Bitmap m_NodeIcon;
        static Bitmap m_PinPicture;
        static PictureBox m_TypeForm;

        #endregion
	#region constructor
	public DeviceEKI5729FMB() { }

        #endregion
	#region Public Functions
	
	//==================================== RO properties =========================================
	
	/// <summary>
        /// Device type ID
        /// </summary>
        public override ushort DeviceType
        {
            get { return DEVICETYPE; }
        }
	
	/// <summary>
        /// Device name
        /// </summary>
        public override string DeviceTypeName
        {
            get { return DEVICETYPENAME; }
        }
	
	/// <summary>
        /// Detects the amount of real Ethernet ports, which is 8
        /// </summary>
        public override ushort EthRealAmount
        {
            get { return 8; }
        }

        //================================ Ethernet ===========================================
        public override ushort EthPortAmount
        {
            get
            {
                return 1;
            }
        }
        
        //******************** SFP  ***********************
        public override ushort SFPPortAmount
        {
            get
            {
                return 2;//SFP modules
            }
        }
	
	/// <summary>
        /// Tree node, a device type representative,
        /// should be static in derived class, to access 
        /// via DeviceDetectCollectionBase class child
        /// </summary>
        public override TreeNode TypeNode
        {
            get { return m_TypeNode; }
        }
	
        /// <summary>
        /// Device icon
        /// </summary>
        public override Bitmap NodeIcon
        {
            get
            {
                if (m_NodeIcon == null)
                {
                    // Bitmap(Type, string) reads a resource embedded in this type's assembly,
                    // named relative to the type's namespace. A missing resource throws instead of
                    // returning null, so the field stays null and the next access tries again.
                    m_NodeIcon = new Bitmap(this.GetType(), "images.EKI.ico");
                }
                return m_NodeIcon;
            }
        }

        /// <summary>
        /// Picture representation of physical pinout
        /// </summary>
        public override Bitmap PinPicture
        {
            get
            {
                if (m_PinPicture == null)
                {
                    m_PinPicture = new Bitmap(this.GetType(), "images.PIN-OLD.JPG");
                }
                return m_PinPicture;
            }
        }

        /// <summary>
        /// Return a new instance of the derived device object. Serves as a 'Factory' to produce a device (derived)
        /// object according to its type.
        /// </summary>
        /// <returns></returns>
        public override DeviceBase FactoryMethod()
        {
            // The new object shares the static members above but no per-instance state with this
            // one.
            return new DeviceEKI5729FMB();
        }

        /// <summary>
        /// GetTypeForm
        /// Takes care of the device GUI form
        /// Loads the device image 
        /// </summary>
        /// <returns></returns>
        public override Control GetTypeForm()
        {
            // Built once and reused, so every caller receives the same PictureBox. A Control has
            // only one parent, so adding it to a new container takes it out of the previous one.
            if (m_TypeForm == null)
            {
                m_TypeForm = new PictureBox();
                m_TypeForm.Image = new Bitmap(this.GetType(), "images.EKI-5729F-MB.jpg");
                // Zoom scales the image to fit while keeping its aspect ratio, and the size limits
                // keep each side between 50 and 440 pixels.
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                m_TypeForm.MaximumSize = new Size(440, 440);
                m_TypeForm.MinimumSize = new Size(50, 50);
            }
            return m_TypeForm;
        }

        #endregion
	#region overriding inherited methods

        protected override void PostInitConfigData()
        {
            // Only turns support on. When SupportDhcp is false, whatever values the flags already
            // hold are left unchanged.
            if (SupportDhcp)
            {
                m_SysInfo.SupportDHCP = true;
                m_SysInfo.SupportEthModeDhcp = true;
            }

            // Called after the flags are set, so the base post-initialisation already sees them.
            base.PostInitConfigData();
        }

        #endregion
	
    }
}
