/*
 * Describes the EKI-1526 device model by reusing the EKI-1528 device behaviour and overriding only
 * its type code, name, port counts and pictures. Images and controls are held in static fields,
 * loaded on first request and then shared by every instance.
 */
using System.Drawing;
using System.Windows.Forms;
using ObdaTia;

namespace EKI1526
{
	public class DeviceEKI1526 : EKI1528.DeviceEKI1528
	{
		private const ushort DEVICETYPE = 5414;
		private const string DEVICETYPENAME = "EKI-1526";

		/// <summary>
		/// One tree node shared by all instances, so each device returns the same node object.
		/// </summary>
		private static System.Windows.Forms.TreeNode m_TypeNode = new TreeNode(DEVICETYPENAME);
		private static System.Drawing.Bitmap m_NodeIcon = null;
		private static System.Drawing.Bitmap m_PinPicture = null;
		private static System.Windows.Forms.PictureBox m_TypeForm = null;

		public DeviceEKI1526()
		{
		}

		public override ushort DeviceType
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

		public override ushort EthRealAmount
		{
			get
			{
				return 2;
			}
		}

		public override ushort EthPortAmount
		{
			get
			{
				return 2;
			}
		}

		public override ushort ComPortAmount
		{
			get
			{
				return 16;
			}
		}

		public override TreeNode TypeNode
		{
			get
			{
				return m_TypeNode;
			}
		}

		public override Bitmap NodeIcon
		{
			get
			{
				if(m_NodeIcon == null)
				{
					// The resource name is resolved against the namespace of the runtime type, so
					// a further subclass in another namespace would look elsewhere.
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
					m_PinPicture = new Bitmap(this.GetType(), "images.PIN-NEW.JPG");
				}
				return m_PinPicture;
			}
		}

		/// <summary>
		/// Returns a new device rather than this one, so each caller gets its own instance.
		/// </summary>
		public override DeviceBase FactoryMethod()
		{
			return new DeviceEKI1526();
		}

		public override Control GetTypeForm()
		{
			// The same PictureBox is returned on every call, and a WinForms control has only one
			// parent at a time.
			if (m_TypeForm == null)
			{
				m_TypeForm = new PictureBox();
				m_TypeForm.Image = new Bitmap(this.GetType(), "images.EKI-1526.jpg");
				m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
				m_TypeForm.MaximumSize = new Size(440, 440);
				m_TypeForm.MinimumSize =new Size(50, 50);
			}
			return m_TypeForm;
		}
	}
}
