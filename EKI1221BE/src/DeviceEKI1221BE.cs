using System;
using System.Drawing;
using System.Windows.Forms;

using ObdaTia;

namespace EKI1221BE
{
	/// <summary>
	/// Device EKI1221BE.
	/// </summary>
	public class DeviceEKI1221BE: EKI1322.DeviceEKI1322
	{			 
		private static readonly System.UInt16 DEVICETYPE = 0xB221;		
		private static readonly System.String DEVICETYPENAME = "EKI-1221-BE";				
		private static System.Windows.Forms.TreeNode m_TypeNode = new System.Windows.Forms.TreeNode(DEVICETYPENAME);
		private static System.Drawing.Bitmap m_NodeIcon=null;
		private static System.Drawing.Bitmap m_PinPicture=null;
		private static System.Windows.Forms.PictureBox m_TypeForm = null;



		/// <summary>
		/// Constructor.
		/// </summary>
		public DeviceEKI1221BE()
		{	
		}

		/// <summary>
		/// Device type.
		/// </summary>
		public override System.UInt16 DeviceType
		{
			get { return DEVICETYPE; }
		}

		/// <summary>
		/// Device type name.
		/// </summary>
		public override System.String DeviceTypeName
		{
			get { return DEVICETYPENAME; }														 
		}

		/// <summary>
		/// Ethernet interface amount.
		/// </summary>
		public override System.UInt16 EthRealAmount
		{
			get { return (2); }
		}

		/// <summary>
		/// Ethernet (real+virtual) interface amount.
		/// </summary>
		public override System.UInt16 EthPortAmount
		{
			get { return (2); }
		}

		/// <summary>
		/// Com port amount.
		/// </summary>
		public override System.UInt16 ComPortAmount
		{
			get { return (1); }
		}	

		/// <summary>
		/// TypeNode.
		/// </summary>
		public override System.Windows.Forms.TreeNode TypeNode
		{
			get { return (m_TypeNode); }
		}

		/// <summary>
		/// Device type icon.
		/// </summary>		
		public override Bitmap NodeIcon
		{
			get 
			{
				if(m_NodeIcon == null)
				{	
					m_NodeIcon = new Bitmap(GetType(),"images.EKI.ico");																									                                               
				}
				return (m_NodeIcon);
			}
		}

		/// <summary>
		/// Pin picture.
		/// </summary>		
		public override Bitmap PinPicture
		{
			get 
			{
				if(m_PinPicture == null)
				{	
					m_PinPicture = new Bitmap(GetType(),"images.PIN-OLD.JPG");
				}
				return (m_PinPicture);
			}
		}

		/// <summary>
		/// Support Virtual COM mode.
		/// </summary>
		public override bool SupportVirtualCOM
		{
			get { return(false); }
		}
		
		/// <summary>
		/// Support USDG.
		/// </summary>
		public override bool SupportUSDG
		{
			get { return(false); }
		}

		/// <summary>
		/// Support RVCOM.
		/// </summary>
		public override bool SupportRVCOM
		{
			get { return(false); }
		}

		/// <summary>
		/// FactoryMethod.
		/// </summary>
		public override DeviceBase FactoryMethod()
		{
			return (new DeviceEKI1221BE());
		}

		/// <summary>
		/// GetTypeForm.
		/// </summary>
		public override Control GetTypeForm()
		{
			if (m_TypeForm == null)
			{
				m_TypeForm = new PictureBox();
				m_TypeForm.Image = new Bitmap(GetType(),"images.EKI-1221BE.jpg");
				m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
				m_TypeForm.MaximumSize = new Size(440,440);
				m_TypeForm.MinimumSize = new Size(50,50);
				
			}
			return (m_TypeForm);
		}
	}
}
