/*
 * Describes the ADAM-4571 device type for a device tree and panel: fixed port counts of one
 * Ethernet and one serial port, its type identifiers, and images loaded from embedded resources.
 * The images and the tree node are held in static fields, so every instance shares them. Each
 * image is loaded on first access and reused after that.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using SelviRo;
using ObdaTia;
namespace ADAM4571Old
{
	public class DeviceADAM4571 : DeviceBaseOld
	{
		#region 설비타입관련 변수/속성
		private static readonly UInt16	DEVICEGROUP	= 0; 
		private const UInt16			DEVICETYPE = 17777;
		private const string			DEVICETYPENAME = "ADAM-4571";
		#endregion 설비타입관련 변수/속성

		#region 로고/ Pin그림/ 설비타입 컨트롤 변수 
		/// <summary>
		/// Created once for the class, so every instance's TypeNode returns this same node.
		/// </summary>
		private static TreeNode			m_TypeNode		= new TreeNode(DEVICETYPENAME);
		private static Bitmap			m_NodeIcon		= null;
		private static Bitmap			m_PinPicture	= null;
		private static PictureBox		m_TypeForm		= null;
		#endregion 로고/ Pin그림/ 설비타입 컨트롤 변수 
		
	    #region 설비 포트 수
		public override UInt16 EthRealAmount
		{
			get
			{
				return 1;
			}
		}
		
		public override UInt16 EthPortAmount
		{
			get
			{
				return 1;
			}
		}
		
		public override UInt16 ComPortAmount
		{
			get
			{
				return 1;
			}
		}
		
		public override UInt16 FiberPortAmount
		{
			get
			{
				return 0;
			}
		}
		
		public override UInt16 SFPPortAmount
		{
			get
			{
				return 0;
			}
		}
		
		public override UInt16 ComboPortAmount
		{
			get
			{
				return 0;
			}
		}
		#endregion 설비 포트 수
		
		public DeviceADAM4571()
		{
		}
		
		#region tree view관련 이미지
		//////////////////////////////////////////////////////////////////
		// tree view화면 전개
		/////////////////////////////////////////////////////////////////
		// 설비 타입용 트리 노드
		public override UInt16 DeviceGroup
		{
			get{return DEVICEGROUP;}
		}
		
		public override UInt16 DeviceType
		{
			get{return DEVICETYPE;}	
		}

		public override string DeviceTypeName
		{
			get{return DEVICETYPENAME;}
		}
		
		//////////////////////////
		/// 각 설비별 로고(표지)
		//////////////////////////
		public override TreeNode TypeNode
		{
			get
			{
				return m_TypeNode;
			}
		}
		
		// 설비 Icon
		public override Bitmap NodeIcon
		{
			get
			{
				if (m_NodeIcon == null)
				{
					// Bitmap(Type, string) looks up an embedded resource named with this type's
					// namespace as a prefix, giving "ADAM4571Old.images.ADAM-4571.ico".
					m_NodeIcon = new Bitmap(this.GetType(),
											"images."+DEVICETYPENAME+".ico");
				}
				return m_NodeIcon;
			}
		}

		// 설비 PIN 그림
		public override Bitmap PinPicture
		{
			get
			{
				if (m_PinPicture == null)
				{
					// Uses a shared "PIN-OLD" image rather than one named after the device type.
					m_PinPicture = new Bitmap(this.GetType(),
											"images."+"PIN-OLD"+".JPG");
				}
				return m_PinPicture;
			}
		}
		
		///////////////////////////////////////////////////////
		/// 설비를 카피했을때 새로 설비객체를 만들기위한 메소드
		///////////////////////////////////////////////////////
		public override DeviceBase FactoryMethod()
		{
			// Returns a new, blank instance; no state from the current object carries over.
			return new DeviceADAM4571();
		}
		
		///////////////////////
		/// Panel에 Device현황
		///////////////////////
		// 설비 로고
		public override Control GetTypeForm()
		{
			// One PictureBox is built on the first call, and every later call from any instance
			// returns that same control.
			if (m_TypeForm == null)
			{
				m_TypeForm 		= new PictureBox();
				
				m_TypeForm.Image		= new Bitmap(this.GetType(), 
									 				"images."+DEVICETYPENAME+".jpg");
				// Zoom keeps the image's aspect ratio as the control is sized between 50 and 440
				// pixels.
				m_TypeForm.SizeMode		= PictureBoxSizeMode.Zoom;
				m_TypeForm.MaximumSize	= new Size(440, 440);
				m_TypeForm.MinimumSize	= new Size(50, 50);
			}
			
			return m_TypeForm;
		}
		#endregion tree view관련 이미지
	}
}
