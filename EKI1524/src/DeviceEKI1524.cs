/*
 * Describes one device model to the configuration utility by overriding the base device class's
 * type code, name, port counts, tree node and images. The icon, pin picture and picture box are
 * built on first request and kept in static fields, so every instance shares one copy. When device
 * info is queried, the base query runs first, and then Ethernet extra flags are cleared on
 * firmware older than 1.4.
 */
namespace EKI1524
{
	public class DeviceEKI1524 : EKI1521.DeviceEKI1521
	{
		private const ushort DEVICETYPE = 5412; //EKI-1524
		private const string DEVICETYPENAME = "EKI-1524";

		//- private static  
		private static System.Windows.Forms.TreeNode m_TypeNode = new System.Windows.Forms.TreeNode("EKI-1524");
		private static System.Drawing.Bitmap m_NodeIcon = null;
		private static System.Drawing.Bitmap m_PinPicture = null;
		private static System.Windows.Forms.PictureBox m_TypeForm = null;
		//- public 
		public DeviceEKI1524()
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
			get { return 2; }
		}

		public override ushort EthPortAmount
		{
			get { return 2; }
		}

		public override ushort ComPortAmount
		{
			get { return 4; }
		}

		public override System.Windows.Forms.TreeNode TypeNode
		{
			get { return m_TypeNode; }
		}

		public override System.Drawing.Bitmap NodeIcon
		{
			get
			{
				if (DeviceEKI1524.m_NodeIcon == null)
				{
					// The bitmap is read from an embedded resource whose name is resolved relative
					// to the runtime type's namespace.
					DeviceEKI1524.m_NodeIcon = new System.Drawing.Bitmap(this.GetType(), "images.EKI.ico");
				}
				return DeviceEKI1524.m_NodeIcon;
			}
		}

		public override System.Drawing.Bitmap PinPicture
		{
			get
			{
				if (DeviceEKI1524.m_PinPicture == null)
				{
					DeviceEKI1524.m_PinPicture = new System.Drawing.Bitmap(this.GetType(), "images.PIN-OLD.JPG");
				}
				return DeviceEKI1524.m_PinPicture;
			}
		}

		public  override ObdaTia.DeviceBase FactoryMethod()
		{
			return new DeviceEKI1524();
		}

		/// <summary>
		/// Every caller gets the same PictureBox, so size settings made here apply wherever it is
		/// shown.
		/// </summary>
		public override System.Windows.Forms.Control GetTypeForm()
		{
			if (DeviceEKI1524.m_TypeForm == null)
			{
				DeviceEKI1524.m_TypeForm = new System.Windows.Forms.PictureBox();

				DeviceEKI1524.m_TypeForm.Image = new System.Drawing.Bitmap(this.GetType(), "images.EKI-1524.jpg");
				DeviceEKI1524.m_TypeForm.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
				DeviceEKI1524.m_TypeForm.MaximumSize = new System.Drawing.Size(440, 440);
				DeviceEKI1524.m_TypeForm.MinimumSize = new System.Drawing.Size(50, 50);
			}
			return DeviceEKI1524.m_TypeForm;
		}

		public override bool QueryDeviceInfo()
		{
			// The base query must run first so that m_SysInfo holds the firmware version checked
			// next. Its result is returned unchanged on both paths.
			bool rtnBool = base.QueryDeviceInfo();

			//fw 1.4以後支援EthExtra
			if (this.m_SysInfo.wFWVMajor > 1 || (this.m_SysInfo.wFWVMajor == 1 && this.m_SysInfo.wFWVMinor > 3))
				return rtnBool;

			// For firmware 1.3, major is 1 and minor 3 is not above 3, so the flags of ports 0 and
			// 1 are set to 0. Version 1.4 returns before reaching this loop.
			for (int i = 0; i < EthPortAmount; i++)
				this.m_SysInfo.SetEthExtraFlag(i, 0);
			return rtnBool;
		}
	}
} //end of namespace
