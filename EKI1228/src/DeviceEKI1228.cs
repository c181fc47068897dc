/*
 * Describes one gateway model by overriding the base device's fixed values: a type code and name,
 * two Ethernet ports and eight serial ports. The designer pieces (tree node, icon, pin drawing and
 * picture box) sit in static fields, so every instance shares one copy. The bitmaps and the
 * picture box are built from embedded resources on first request and then cached. FactoryMethod
 * hands out fresh instances that reuse these shared caches.
 */
namespace EKI1228 {
	using System;
	using System.Windows.Forms;
	using System.Drawing;

	using ObdaTia;
	using EKI1224BE;

	/// <summary>
	/// EKI DEVICE 1228.<br></br>
	/// 
	/// 8 RS232/485 ports<br></br> 
	/// 

	/// </summary>
	public class DeviceEKI1228 : EKI1224BE.DeviceEKI1224BE {

		#region CONSTANTS


		///<summary>Device type code</summary>
		private static readonly ushort DEVICETYPE = 0x1228;

		///<summary>Device type name</summary>
		private static readonly string DEVICETYPENAME = "EKI-1228-DR-AE";

        /// <summary>
        /// Built once when the type loads, so every instance returns this same node and a change to
        /// it shows everywhere.
        /// </summary>
        private static TreeNode m_TypeNode = new TreeNode(DEVICETYPENAME);

		#endregion


		#region DEVICE TYPE PROPERTIES

		/// <summary>
		/// Device Type Code
		/// </summary>
		public override ushort DeviceType {
			get { return DEVICETYPE; }
		}


		/// <summary>
		/// Device Type Name
		/// </summary>
		public override string DeviceTypeName {
			get { return DEVICETYPENAME; }
		}


		#endregion


		#region DEVICE SPECIFIC CONFIGURATION PROPERTIES


		/// <summary>
		/// Number of Ethernet Real Ports
		/// </summary>
		public override ushort EthRealAmount {
			get { return (ushort)2; }
		}


		/// <summary>
		/// Number of Ethernet Ports (Number of Ethernet Real Ports + number of Ehernet Redundant Ports)
		/// </summary>
		public override ushort EthPortAmount {
			// Equals EthRealAmount, so by the summary's sum (2 real + 0 redundant) this model
			// counts no redundant ports.
			get { return (ushort)2; }
		}


		/// <summary>
		/// Number of RS232-485 Ports
		/// </summary>
		public override ushort ComPortAmount {
			get { return (ushort)8; } 
		}


		#endregion


        #region DESIGNER SUPPRORT PROPERTIES AND METHODS

        /// <summary>
        /// Static TreeNode representing device
        /// </summary>
        public override TreeNode TypeNode {
            get { return m_TypeNode; }
        }


        private static Bitmap m_NodeIcon;


        /// <summary>
        /// Bitmap representing DeviceType icon
        /// </summary>
        public override Bitmap NodeIcon {
            get {
                // Bitmap(Type, string) looks up the resource relative to the runtime type's
                // namespace, so a subclass would search its own namespace.
                if (m_NodeIcon == null)
                    m_NodeIcon = new Bitmap(this.GetType(), "images.EKI.ico");
                return m_NodeIcon;
            }
        }


        private static Bitmap m_PinPicture;


		/// <summary>
		/// Pin Drawing for Profinet Form
		/// </summary>
		public override Bitmap PinPicture {
			get {
                if (null == m_PinPicture)
                    m_PinPicture = new Bitmap(this.GetType(), "images.PIN-OLD.JPG");
                return m_PinPicture;			
			}
		}


		/// <summary>
		/// Factory method for creating instance of DeviceEKI1228
		/// </summary>
		public override DeviceBase FactoryMethod() {
            // Each call gives a new object, but the static icon, pin picture and picture box stay
            // shared.
            return new DeviceEKI1228();
		}


        private static PictureBox m_TypeForm;


        /// <summary>
        /// Overridden method for returning a form representing device, used in Curl Utilities
        /// </summary>
        /// <returns>Control</returns>
        public override Control GetTypeForm() {
            // One shared PictureBox; a Control has only one parent, so adding it to a second
            // container moves it there.
            if (null == m_TypeForm) {
                m_TypeForm = new PictureBox();

                m_TypeForm.Image = new Bitmap(this.GetType(), "images.EKI-1228.jpg");

                // Zoom scales the image inside the control's size while keeping its aspect ratio,
                // and that size is held between 50 and 440 pixels.
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                m_TypeForm.MaximumSize = new Size(440, 440);
                m_TypeForm.MinimumSize = new Size(50, 50);
            }
            return m_TypeForm;
        }

        #endregion // DESIGNER SUPPRORT PROPERTIES AND METHODS


    }

}
