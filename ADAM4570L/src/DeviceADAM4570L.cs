/*
 * Describes one device model to the tool by overriding members of DeviceADAM4571L with a fixed
 * type code, name and port counts. Its icon, pin picture and photo panel live in static fields,
 * are built on first access from resources embedded in the assembly, and are shared by every
 * instance. FactoryMethod produces further instances.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace ADAM4570L
{
	/// <summary>
	/// Device Type: ADAM-4570L
	/// </summary>
	public class DeviceADAM4570L : ADAM4571L.DeviceADAM4571L
	{
		#region Device Type Parameters

		private const ushort DEVICETYPE = 46448;

		private const string DEVICETYPENAME = "ADAM-4570L";

		// Device Type Node
		private static TreeNode m_TypeNode = new TreeNode("ADAM-4570L");
		
		// Node Icon
		private static Bitmap m_NodeIcon = null;

		// PIN Pic
		// The PIN-OLD pic is a JPEG
		private static Bitmap m_PinPicture = null;

		// Device Form
		private static PictureBox m_TypeForm = null;

		#endregion

		#region Constructor

		public DeviceADAM4570L() : base()
		{

		}

		#endregion

		#region Virtual Methods Implementation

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
				return 1;
			}
		}

		public override ushort EthPortAmount
		{
			get
			{
				return 1;
			}
		}

		public override ushort ComPortAmount
		{
			get
			{
				return 2;
			}
		}

		/// <summary>
		/// Overrides the base node method to return a static value.
		/// </summary>
		public override TreeNode TypeNode
		{
			get
			{
				return m_TypeNode;
			}
		}

		/// <summary>
		/// Overrides the base node method to return a static value.
		/// </summary>
		public override Bitmap NodeIcon
		{
			get
			{
				if (m_NodeIcon == null){
					// The resource is looked up in the namespace of this.GetType(), so a subclass
					// would search its own namespace.
					m_NodeIcon = new Bitmap(this.GetType(), "images.ADAM-4570.ico");
				}
				return m_NodeIcon;
			}
		}
		
		/// <summary>
		/// Returns a image type object for PIN Diagram display.
		/// </summary>
		public override Bitmap PinPicture
		{
			get
			{
				if (m_PinPicture == null){
					m_PinPicture = new Bitmap(this.GetType(), "images.PIN-OLD.JPG");
				}
				return m_PinPicture;
			}
		} 

		/// <summary>
		/// Overrides the base factory method for a new objects of the local class type.
		/// </summary>
		public override ObdaTia.DeviceBase FactoryMethod()
		{
			// This returns a fresh object rather than this, so each new instance gets its own base
			// state while the static images stay shared.
			return new DeviceADAM4570L();
		}

		/// <summary>
		/// Overrides the form creation method.
		/// </summary>
		public override Control GetTypeForm()
		{
			// All instances share this one PictureBox, and a Control has only one parent, so
			// adding it to a new container removes it from the old one.
			if (m_TypeForm == null){
				m_TypeForm = new PictureBox();
				m_TypeForm.Image = new Bitmap(this.GetType(), "images.ADAM-4570L.jpg");
				// Zoom keeps the photo's aspect ratio within the 50 to 440 pixel bounds set below.
				m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
				m_TypeForm.MaximumSize = new Size(440, 440);
				m_TypeForm.MinimumSize = new Size(50, 50);
			}
			return m_TypeForm;
		}
		#endregion
	}
}
