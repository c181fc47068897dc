/*
 * Describes one fixed gateway model by overriding the properties of DeviceADAM4572: a constant
 * type code and name, one Ethernet port and one serial port, and both Modbus slave ID features
 * switched on. The images are loaded from resources embedded in the assembly the first time they
 * are asked for. They are kept in static fields, so every instance shares one icon, one pin
 * picture, one picture box and one tree node. FactoryMethod lets a caller that holds any instance
 * create a new one of this model.
 */
#region Using directives

using System;
using System.Drawing;
using System.Windows.Forms;
using ADAM4572;




#endregion

namespace ADAM4572CE
{
	/// <summary>
	/// The ADAM4572CE is a kind of Advantech ADAM product.
	/// </summary>
	public class DeviceADAM4572CE : DeviceADAM4572
	{
		#region Methods

		/// <summary>
		/// Initialize a new instance of the DeviceADAM4572CE class.
		/// </summary>
		public DeviceADAM4572CE()
		{
		}

		
		#endregion
		#region Properties
		
		/// <summary>
		/// Gets or sets the device type.
		/// </summary>
		public override UInt16 DeviceType
		{
			get
			{
				return DEVICETYPE;

			}
		}
		/// <summary>
		/// Gets or sets the device type name.
		/// </summary>
		public override string DeviceTypeName
		{
			get
			{
				return DEVICETYPENAME;
			}
		}
		/// <summary>
		/// Gets or sets the device Ethernet real port number.
		/// </summary>
		public override UInt16 EthRealAmount
		{
			get
			{
				// EthRealAmount and EthPortAmount both report one, so this model has a single
				// Ethernet port.
				return 1;
			}
		}
		/// <summary>
		/// Gets or sets the device Ethernet port number.
		/// </summary>
		public override UInt16 EthPortAmount
		{
			get
			{
				return 1;
			}
		}
		/// <summary>
		/// Gets or sets the device com port number.
		/// </summary>
		public override UInt16 ComPortAmount
		{
			get
			{
				return 1;
			}
		}
		/// <summary>
		/// Gets or sets the device type tree node.
		/// </summary>
		public override TreeNode TypeNode
		{
			get
			{
				// The node is static and is made once with the model name as its text, so every
				// instance returns the same TreeNode object.
				return m_TypeNode;
			}
		}
		
 

		/// <summary>
		/// Gets or sets the device node icon.
		/// </summary>
		public override Bitmap NodeIcon
		{
			get
			{
				// Loaded on the first request only, and later calls reuse the cached bitmap. The
				// resource name is resolved against the namespace and assembly of GetType(), which
				// is the runtime type.
				if( m_NodeIcon == null )
				{
					m_NodeIcon = new Bitmap( GetType(), "images.ADAM-4572-CE.ico" );
				}
				return m_NodeIcon;
			}
		}
		

		/// <summary>
		/// Gets or sets the device pin picture.
		/// </summary>
		public override Bitmap PinPicture
		{
			get
			{
				if( m_PinPicture == null )
				{
					// Loaded lazily like the icon and shared by all instances.
					m_PinPicture = new Bitmap( GetType(), "images.PIN-ADAM4572-CE.JPG" );
				}
				return m_PinPicture;
			}
		}
		/// <summary>
		/// Gets or sets whether the device supports Mbus slave ID mapping.
		/// </summary>
		public override bool SupportMbusSlaveIdMapping
		{
			get
			{
				// Fixed to true, and no instance state can turn it off.
				return true;
			}
		}

		/// <summary>
		/// Gets or sets whether the device supports MbusSlaveIDOffset
		/// </summary>
		public override bool SupportMbusSlaveIDOffset
		{
			get
			{
				return true;
			}
		}
		
		#endregion
		
		#region Private data

		/// <summary>
		/// Device type.
		/// </summary>
		private const UInt16 DEVICETYPE = 46450 ;
		/// <summary>
		/// Device type name.
		/// </summary>
		private const string DEVICETYPENAME = "ADAM-4572-CE";
		/// <summary>
		/// Device tree node.
		/// </summary>
		private static TreeNode m_TypeNode = new TreeNode("ADAM-4572-CE");
		
		/// <summary>
		/// Device node icon.
		/// </summary>
		private static Bitmap m_NodeIcon;
		/// <summary>
		/// Device pin picture.
		/// </summary>
		private static Bitmap m_PinPicture;
		/// <summary>
		/// Device form.
		/// </summary>
		private static PictureBox m_TypeForm;

		#endregion

		#region Overides

		/// <summary>
		/// Call device factory method.
		/// </summary>
		public override ObdaTia.DeviceBase FactoryMethod()
		{
			// Returns a fresh instance, which shares the static images, node and picture box with
			// this one.
			return new DeviceADAM4572CE();
		}

		
		/// <summary>
		/// Gets the picture box that shows the device.
		/// </summary>
		public override Control GetTypeForm()
		{
			// Built only once, so every caller gets the same PictureBox. A WinForms control has
			// only one parent at a time, so adding it to a second container moves it there.
			if( m_TypeForm == null )
			{
				m_TypeForm = new PictureBox();
				m_TypeForm.Image = new Bitmap( GetType(), "images.ADAM-4572-CE.jpg" );
				// Zoom keeps the picture's aspect ratio while fitting it into the box, which may
				// grow to 440 by 440 pixels or shrink to 50 by 50.
				m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
				m_TypeForm.MaximumSize = new Size( 440, 440 );
				m_TypeForm.MinimumSize = new Size( 50, 50 );
			}

			return m_TypeForm;
		}
	
		#endregion
	}
}
