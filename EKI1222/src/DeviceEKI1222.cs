/*
 * Describes a gateway model with two Ethernet ports and two serial ports by overriding the base
 * device's type code, name, port counts and images, and inherits all other behaviour. Images and
 * the picture box are loaded on first use from embedded resources and kept in static fields, so
 * all instances share them.
 */
using System.Drawing;
using System.Windows.Forms;
using ObdaTia;

namespace EKI1222
{
	public class DeviceEKI1222 : EKI1221.DeviceEKI1221
	{
		#region Properties
		private const ushort DEVICETYPE = 4642;
		private const string DEVICETYPENAME = "EKI-1222";
		#region Static

		/// <summary>
		/// Shared by every instance, and a WinForms TreeNode can sit in only one tree at a time.
		/// </summary>
		private static TreeNode m_TypeNode = new TreeNode(DEVICETYPENAME);

		private static Bitmap m_NodeIcon = null;

		private static Bitmap m_PinPicture = null;

		private static PictureBox m_TypeForm = null;
		#endregion Static

		#region Overrides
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
			get { return 2; }
		}

		public override ushort EthPortAmount
		{
			get { return 2; }
		}

		public override ushort ComPortAmount
		{
			get { return 2; }
		}

		public override TreeNode TypeNode
		{
			get { return m_TypeNode; }
		}

		public override Bitmap NodeIcon
		{
			get
			{
				if (m_NodeIcon == null)
				{
					// The resource is looked up under the namespace of the runtime type, so a
					// subclass would search its own namespace.
					m_NodeIcon = new Bitmap(this.GetType(), "images.EKI.ico");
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
					m_PinPicture = new Bitmap(this.GetType(), "images.PIN-OLD.JPG");
				}
				return m_PinPicture;
			}
		}
		#endregion Overrides
		#endregion Properties

		public DeviceEKI1222() { }

		#region Methods
		public override DeviceBase FactoryMethod()
		{
			// Each call returns a new, independent instance built from a prototype.
			return new DeviceEKI1222();
		}

		public override Control GetTypeForm()
		{
			if (m_TypeForm == null)
			{
				m_TypeForm = new PictureBox();
				m_TypeForm.Image = new Bitmap(this.GetType(), "images.EKI-1222_B.jpg");
				// Zoom keeps the aspect ratio, and the picture stays between 50 and 440 pixels on
				// each side.
				m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
				m_TypeForm.MaximumSize = new Size(440, 440);
				m_TypeForm.MinimumSize = new Size(50, 50);
			}
			return m_TypeForm;
		}
		#endregion Methods
	}
}
