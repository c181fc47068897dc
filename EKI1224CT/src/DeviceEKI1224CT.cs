/*
 * Describes one gateway model by overriding the base device's type code, name and port counts. Its
 * tree node, icon, pin picture and photo control are held in static fields, so every instance
 * shares the same objects, and all but the node are loaded on first access from resources embedded
 * in the assembly. FactoryMethod returns a fresh instance for callers that hold only a base
 * reference.
 */
namespace EKI1224CT
{
	public class DeviceEKI1224CT : EKI1224CE.DeviceEKI1224CE
	{
		#region Private Static Fields
		private static readonly ushort DEVICETYPE = 0xc234;
		private static readonly string DEVICETYPENAME = "EKI-1224-CT";

		/// <summary>
		/// Built once per process, so every instance returns this same node object.
		/// </summary>
		private static System.Windows.Forms.TreeNode m_TypeNode = new System.Windows.Forms.TreeNode(DEVICETYPENAME);
		private static System.Drawing.Bitmap m_NodeIcon = null;
		private static System.Drawing.Bitmap m_PinPicture = null;
		private static System.Windows.Forms.PictureBox m_TypeForm = null;
		#endregion
		#region Public Constructors
		public DeviceEKI1224CT() { }
		#endregion
		#region Public Properties
		public override ushort DeviceType { get { return DEVICETYPE; } }
		public override string DeviceTypeName { get { return DEVICETYPENAME; } }
		public override ushort EthRealAmount { get { return 2; } }
		public override ushort EthPortAmount { get { return 2; } }
		public override ushort ComPortAmount { get { return 4; } }
		public override System.Windows.Forms.TreeNode TypeNode { get { return m_TypeNode; } }
		public override System.Drawing.Bitmap NodeIcon
		{
			get
			{
				if (m_NodeIcon == null)
				{
					// The resource name is resolved against the namespace of the runtime type, and
					// whichever instance asks first fills the shared field.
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
		#endregion
		#region Public Methods
		public override ObdaTia.DeviceBase FactoryMethod()
		{
			// The new object still shares the static pictures and node with this one.
			return new DeviceEKI1224CT();
		}
		/// <summary>
		/// Returns the same PictureBox on every call; Zoom scales the photo to fit while keeping
		/// its aspect ratio, between 50 and 440 pixels per side.
		/// </summary>
		public override System.Windows.Forms.Control GetTypeForm()
		{
			if (m_TypeForm == null)
			{
				m_TypeForm = new System.Windows.Forms.PictureBox();
				m_TypeForm.Image = new System.Drawing.Bitmap(this.GetType(), "images.EKI-1224CT.jpg");
				m_TypeForm.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;

				m_TypeForm.MaximumSize = new System.Drawing.Size(440, 440);
				m_TypeForm.MinimumSize = new System.Drawing.Size(50, 50);
			}
			return m_TypeForm;
		}
		#endregion
	}
}
