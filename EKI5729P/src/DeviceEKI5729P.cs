/*
 * Describes one switch model to the configuration utility by overriding identity, port-count and
 * picture members and inheriting the rest from DeviceEKI5729F. Images and the product picture box
 * are built on first request and cached in static fields, so all instances share them.
 * PostInitConfigData reads firmware details from m_SysInfo, turns on DHCP flags, and adds a PoE
 * block when firmware allows before handing over to the base.
 */
using System;
using System.Windows.Forms;
using ObdaTia;

namespace EKI5729P
{
	public class DeviceEKI5729P : EKI5729F.DeviceEKI5729F
	{
		static   readonly   UInt16          DEVICETYPE          = 0x5719;
		static   readonly   string          DEVICETYPENAME      = "EKI-5729P";
		
		/// <summary>
		/// Static, so one tree node is shared by every instance of this model.
		/// </summary>
		static	TreeNode		m_TypeNode			= new TreeNode(DEVICETYPENAME);

		static	System.Drawing.Bitmap	m_NodeIcon			= null;
		static System.Drawing.Bitmap	m_PinPicture		= null;
		static	System.Windows.Forms.PictureBox				m_TypeForm			= null;

		public DeviceEKI5729P()
		{
		}

		// Definitions of abstract methods

		public override UInt16 DeviceType		{ get{return DEVICETYPE;}  	}
		public override string DeviceTypeName		{ get{return DEVICETYPENAME;}    }
		public override UInt16 EthRealAmount       	{ get{return(10);}        }
		public override UInt16 EthPortAmount       	{ get{return(1);}         }
		public override UInt16 ComPortAmount       	{ get{return(0);}         }
		public override DeviceBase FactoryMethod()
		{
			return(new DeviceEKI5729P());
		}
		
		
		public override TreeNode TypeNode
		{
			get {return m_TypeNode;}
		}
		
		public override System.Drawing.Bitmap NodeIcon		
		{
			get
			{
				if ( m_NodeIcon == null )
				{
					// The resource name is resolved relative to this type's namespace, and caching
					// means it is loaded once per process.
					m_NodeIcon = new System.Drawing.Bitmap(this.GetType(), "images.EKI.ico");
				}
				return m_NodeIcon;
			}
		}

		public override System.Drawing.Bitmap	PinPicture
		{
			get
			{
				if ( m_PinPicture == null )
				{
					m_PinPicture = new System.Drawing.Bitmap(this.GetType(), "images.PIN-OLD.JPG");
				}
				return m_PinPicture;
			}
		}
		
		public override Control GetTypeForm()
		{
			if (m_TypeForm == null)
			{ 
				// Built once and reused, so every caller gets the same control, which can sit in
				// only one parent at a time.
				m_TypeForm = new System.Windows.Forms.PictureBox();
				((System.Windows.Forms.PictureBox)m_TypeForm).Image = new System.Drawing.Bitmap(this.GetType(), "images.EKI-5729P.jpg");
				m_TypeForm.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
				m_TypeForm.MaximumSize = new System.Drawing.Size(440, 440);
				m_TypeForm.MinimumSize = new System.Drawing.Size(50, 50);
			}
			return m_TypeForm;

		}

		public override bool SupportPoE
		{
			get	{  
				if (m_SysInfo != null)
				{
					// Example: firmware 1.2 or 2.0 gives true, 1.1 gives false.
					if (m_SysInfo.wFWVMajor > 1 || (m_SysInfo.wFWVMajor == 1 && m_SysInfo.wFWVMinor >= 2))
					{ return true;}
				}
				return false;
			}	
		}

		protected override void PostInitConfigData()
		{
			// after GetDeviceInfo

			m_SysInfo.SupportDHCP = true;
			m_SysInfo.SupportEthModeDhcp = true;			
			
			//SDK 7_4 (C) 100-042 新增passive PoE功能

			if (m_SysInfo != null && SupportPoE) 	// add 3.1.1 SP1
			{
				// One PoE entry per real Ethernet port, ten here, registered before the base call
				// runs.
				m_PoEInfos = new JALBEBEXConfigNew.PortPoeInfoV2((UInt32)EthRealAmount);
				m_ConfigData.Add(m_PoEInfos);
			}
			base.PostInitConfigData();
		}
	}
}
