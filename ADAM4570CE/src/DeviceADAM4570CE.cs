/*
 * Describes one device variant by overriding base-class members with a fixed type code, name and
 * port counts, and supplies its UI assets. Images and the preview control are loaded lazily from
 * embedded resources and cached in static fields, so every instance shares them.
 */
using ADAM4570;
using System.Windows.Forms;
using ObdaTia;

namespace ADAM4570CE
{
	public class DeviceADAM4570CE : ADAM4570.DeviceADAM4570
	{
		private const ushort DEVICETYPE = 54640;
		private const string DEVICETYPENAME = "ADAM-4570-CE";
		/// <summary>
		/// Static and built at type initialization, so all instances return this one node.
		/// </summary>
		static private System.Windows.Forms.TreeNode m_TypeNode = new System.Windows.Forms.TreeNode("ADAM-4570-CE");
		static private System.Drawing.Bitmap m_NodeIcon;
		static private System.Drawing.Bitmap m_PinPicture;
		static private System.Windows.Forms.PictureBox m_TypeForm;

		public DeviceADAM4570CE()
		{
		}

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
			get	{ return 1; }
		}
		public override ushort EthPortAmount
		{
			get { return 1; }
		}
		public override ushort ComPortAmount
		{
			get { return 2; }
		}

		public override System.Windows.Forms.TreeNode TypeNode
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
				if (m_NodeIcon == null)
				{
					// The resource name is resolved relative to the namespace of the runtime type.
					m_NodeIcon = new System.Drawing.Bitmap(this.GetType(),"images.ADAM-4570-CE.ico");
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
					m_PinPicture = new System.Drawing.Bitmap(this.GetType(),"images.PIN-OLD.JPG");
				}
				return m_PinPicture;
			}
		}
		
		/// <summary>
		/// Returns a fresh instance each call, unlike the shared static assets.
		/// </summary>
		public override ObdaTia.DeviceBase FactoryMethod()
		{
			return new DeviceADAM4570CE();
		}

		public override System.Windows.Forms.Control GetTypeForm()
		{
			if (m_TypeForm == null)
			{
				// The same PictureBox is handed back on every call, so it sits in only one parent
				// container at a time.
				m_TypeForm = new PictureBox();
				m_TypeForm.Image = new System.Drawing.Bitmap(GetType(),"images.ADAM-4570-CE.jpg");
				// Zoom keeps the image's aspect ratio while the control is resized between 50 and
				// 440 pixels per side.
				m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
				m_TypeForm.MaximumSize = new System.Drawing.Size(440,440);
				m_TypeForm.MinimumSize = new System.Drawing.Size(50,50);
			}
			return m_TypeForm;
		}
	}
}
