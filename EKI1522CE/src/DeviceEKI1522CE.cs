/*
 * Describes one device model by overriding the inherited device class with fixed port counts, a
 * type code and name, and support for secure virtual COM ports. Each image is loaded from a
 * resource embedded in this assembly on first request, then kept in a static field, so all
 * instances share it. FactoryMethod lets the base code create new devices of this model.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.CodeDom;
using ObdaTia;
using EKI1521BE;

namespace EKI1522CE
{
	public class DeviceEKI1522CE: DeviceEKI1521BE
	{
		static readonly UInt16 DEVICETYPE = 50466;
		static readonly String DEVICETYPENAME = "EKI-1522-CE";
		/// <summary>
		/// TypeNode hands this single static node to every instance.
		/// </summary>
		private static TreeNode m_TypeNode = new TreeNode(DEVICETYPENAME);

		private static Bitmap m_NodeIcon = null;
		private static Bitmap m_PinPicture = null;
		private static PictureBox m_TypeForm = null;

		public DeviceEKI1522CE(): base()
		{
		}

		public override bool SupportSSLVCOM	{get {return true;}}
		public override UInt16 DeviceType	{get {return DEVICETYPE;}}
		public override String DeviceTypeName	{get {return DEVICETYPENAME;}}
		public override UInt16	EthRealAmount 
		{
			get {return 2;}
		}
		public override UInt16	EthPortAmount 
		{
			get {return 2;}
		}
		public override UInt16	ComPortAmount 
		{
			get {return 2;}
		}
		public override TreeNode TypeNode {get {return m_TypeNode;}}
		public override Bitmap NodeIcon	
		{
			get
			{
				if (m_NodeIcon == null)
				{
					m_NodeIcon = new Bitmap(GetType(),"images.EKI.ico");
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
					m_PinPicture = new Bitmap(GetType(),"images.PIN-OLD.JPG");
				}
				return m_PinPicture;
			}
		}
		/// <summary>
		/// Returns a fresh instance rather than this one.
		/// </summary>
		public override DeviceBase FactoryMethod()
		{
			 return new DeviceEKI1522CE();
		}

		public override System.Windows.Forms.Control GetTypeForm()
		{
			if (m_TypeForm == null)
			{
				m_TypeForm = new PictureBox();
				m_TypeForm.Image = new Bitmap(GetType(),"images.EKI-1522CE.jpg");
				m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
				// Zoom keeps the aspect ratio while the control stays between 50 by 50 and 440 by
				// 440 pixels.
				m_TypeForm.MaximumSize = new Size(400+40, 400+40);
				m_TypeForm.MinimumSize = new Size(50, 50);
			}				
			return m_TypeForm;
		}
	}
}
