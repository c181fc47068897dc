/*
 * Reports this model's fixed type code, name and port counts by overriding the base device's
 * properties, and lazily loads its images from embedded resources. The images, the tree node and
 * the photo control are held in static fields, so every instance shares them.
 */
using System.Drawing;
using System.Windows.Forms;
using ObdaTia;
using EKI1521BE;

namespace EKI1528CE 
{
	public class DeviceEKI1528CE : DeviceEKI1521BE
	{
		#region common

		private static readonly ushort DEVICETYPE = 0xD528;    // The unique id of the product.
		private static readonly string DEVICETYPENAME = "EKI-1528-CE";
		/// <summary>
		/// Static, so every instance returns this same node object.
		/// </summary>
		private static TreeNode  m_TypeNode = new TreeNode(DEVICETYPENAME);
		#endregion common

		#region variablen
		private static Bitmap m_NodeIcon;
		private static Bitmap m_PinPicture;
		private static PictureBox m_TypeForm;
		#endregion variablen

		#region eigenschaften
		public override ushort DeviceType
		{
			get {return DEVICETYPE;}
		}

		public override string DeviceTypeName
		{
			get {return DEVICETYPENAME;}
		}

		public override ushort EthRealAmount
		{
			get {return 2;}
		}
		public override ushort EthPortAmount
		{
			get 
			{ 	// EKI-1528CE 
				return 2;
			}
		}
		public override ushort ComPortAmount
		{
			get { return 8; }	// EKI-1528CE has 8 com ports.
		}

		public override TreeNode TypeNode
		{
			get {return m_TypeNode;}
		}

		public override Bitmap NodeIcon
		{
			get 
			{
				// Loaded on first access only. The resource name is resolved in the runtime type's
				// namespace and assembly.
				if(m_NodeIcon==null)
				{
					m_NodeIcon = new Bitmap(this.GetType(), "images.EKI.ico");
				}
				return m_NodeIcon;
			}
		}

		public override Bitmap PinPicture
		{
			get 
			{
				if(m_PinPicture==null)
				{
					m_PinPicture = new Bitmap(this.GetType(), "images.PIN-OLD.JPG");
				}
				return m_PinPicture;
			}
		}
		#endregion eigenschaften
		public DeviceEKI1528CE()
		{
		}

		#region methods
		/// <summary>
		/// Yields a fresh instance, while the static images and node stay shared.
		/// </summary>
		public override DeviceBase FactoryMethod()
		{
			return new DeviceEKI1528CE();
		}
		public override System.Windows.Forms.Control GetTypeForm()
		{
			// Created once, and the same control goes to every caller. A Windows Forms control has
			// only one parent at a time.
			if (m_TypeForm == null)
			{
				m_TypeForm = new PictureBox();
				m_TypeForm.Image = new Bitmap(this.GetType(), "images.EKI-1528CE.jpg");
				// Zoom scales the photo while keeping its aspect ratio, within 50 to 440 pixels
				// each way.
				m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
				m_TypeForm.MaximumSize = new Size(440,440);
				m_TypeForm.MinimumSize = new Size(50,50);
			}
			return m_TypeForm;	
		}
		#endregion methods
	}
}
