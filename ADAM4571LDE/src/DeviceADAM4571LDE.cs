/*
 * Presents one device model to the base device class through fixed identity values and port
 * counts, plus images and a picture control that are built on first request and then shared by
 * every instance.
 */
using System;







using System.Windows.Forms;
using System.Drawing;











namespace ADAM4571LDE
{
	public class DeviceADAM4571LDE : ADAM4571L.DeviceADAM4571L
	{
		#region 資料成員
		private const ushort DEVICETYPE = 0xE571;
		private const string DEVICETYPENAME = "ADAM-4571L-DE";

		/// <summary>
		/// Static, so all instances share one bitmap; it stays null until NodeIcon is first read.
		/// </summary>
		private static System.Drawing.Bitmap m_NodeIcon = null;
		private static System.Drawing.Bitmap m_PinPicture = null;
		private static System.Windows.Forms.PictureBox m_TypeForm = null;
		/// <summary>
		/// One node shared by every instance; TypeNode hands out this same object.
		/// </summary>
		private static System.Windows.Forms.TreeNode m_TypeNode = new TreeNode("ADAM-4571L-DE");
		#endregion

		#region 建構和解構物件
		public DeviceADAM4571LDE()
		{

		}
		#endregion

		#region 屬性
		public override UInt16 DeviceType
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

		public override UInt16 EthRealAmount
		{
			get
			{
				return 0x01;
			}
		}

		public override UInt16 EthPortAmount
		{
			get
			{
				return 0x01;
			}
		}


		public override UInt16 ComPortAmount
		{
			get
			{
				return 0x01;
			}
		}

		
		
		public override System.Windows.Forms.TreeNode TypeNode
		{
			get
			{
				return DeviceADAM4571LDE.m_TypeNode;
			}
		}

		public override Bitmap NodeIcon
		{
			get
			{
				if (m_NodeIcon == null)
					m_NodeIcon = new Bitmap(this.GetType(), @"images.ADAM-4571L-DE.ico");
				return m_NodeIcon;
			}
		}

		public override Bitmap PinPicture
		{
			get
			{
				if (m_PinPicture == null)
					m_PinPicture = new Bitmap(this.GetType(), "images.PIN-OLD.JPG");
				return m_PinPicture;
			}
		}

		public override bool SupportMbusSlaveIdMapping
		{
			get
			{
				return true;
			}
		}

		public override bool SupportMbusSlaveIDOffset
		{
			get
			{
				return true;
			}
		}
		#endregion

		#region 方法
		public override ObdaTia.DeviceBase FactoryMethod()
		{
			// Each call makes a new instance, while the images stay shared.
			return (new DeviceADAM4571LDE());
		}

		public override Control GetTypeForm()
		{
			// Built once, so every caller gets the same PictureBox, and a control has only one
			// parent at a time.
			if (m_TypeForm == null)
			{
				m_TypeForm = new PictureBox();
				m_TypeForm.Image = new Bitmap(this.GetType(), "images.ADAM-4571L-DE.jpg");
				// Zoom keeps the image's aspect ratio within the 50x50 to 440x440 size limits.
				m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
				m_TypeForm.MaximumSize = new Size(440,440);
				m_TypeForm.MinimumSize = new Size(50,50);
			}
			return m_TypeForm;
		}

		#endregion

	}
}
