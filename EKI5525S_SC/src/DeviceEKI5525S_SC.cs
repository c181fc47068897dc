/*
 * Describes the EKI-5525S-SC model by overriding its base device's type code, name and port counts
 * with fixed values, and serves its tree node, icon, pin picture and photo from static fields, so
 * all instances share one copy.
 */
using System.Windows.Forms;
using System.Drawing;
using EKI5525S;

namespace  EKI5525S_SC
{

	public class DeviceEKI5525S_SC : DeviceEKI5525S
	{
		//建構元
		public DeviceEKI5525S_SC()
		{
		}

		static private readonly ushort DEVICETYPE = 21780;		//5514H
		static private readonly string DEVICETYPENAME = "EKI-5525S-SC";
		

		//取得設備類型(由各產品自行定義)
		public override ushort DeviceType
		{ 
			get{return DEVICETYPE;}
		}

		//取得設備名稱(由各產品自行定義)
		public override string DeviceTypeName
		{ 
			get{return DEVICETYPENAME;}	
		}
		
		public override ushort EthRealAmount
		{
			get{return 4;}
		}


		public override ushort EthPortAmount
		{
			get{return 1;}
		}


		public override ushort ComPortAmount
		{
			get{return 0;}
		}

		public override ushort FiberPortAmount
		{
			get{return 1;}
		}
		


		//取得設備類型於DeviceTree上的Node
		static private TreeNode m_TypeNode = new TreeNode(DEVICETYPENAME);
		/// <summary>
		/// The node is built once when the type loads, so every instance returns the same TreeNode.
		/// </summary>
		public override TreeNode TypeNode
		{
			get{return m_TypeNode;}
		}


		//取得Device在DeviceTree上的Icon
		static private Bitmap m_NodeIcon;		
		public override Bitmap NodeIcon
		{
			get
			{
				// Loaded on first access only, from an embedded resource named under the runtime
				// type's namespace; later calls reuse the cached bitmap.
				if (m_NodeIcon == null)
				{
					m_NodeIcon = new Bitmap(this.GetType(), "images.EKI.ico");
				}
				return m_NodeIcon;
			}
		}
  
		//取得Device的PIN所顯示的長相圖示 
		static private Bitmap m_PinPicture;
		public override Bitmap PinPicture
		{
			get
			{
				if (m_PinPicture == null)
				{
					m_PinPicture = new Bitmap(this.GetType(), "images.PIN-OLD.JPG");
				}
				return m_PinPicture;
			}
		}

		//覆載父類別的FactoryMethod(),為了做純虛擬化
		public override ObdaTia.DeviceBase FactoryMethod()
		{
			// Each new instance still shares the static node, images and photo box.
			return new DeviceEKI5525S_SC();
		}


		//取得DeviceForm底下的類型説明,此為每個Device相異之處
		static private PictureBox m_TypeForm;
		public override Control GetTypeForm()
		{
			if (m_TypeForm == null)
			{
				// Built once and reused; Zoom keeps the photo's aspect ratio while the box stays
				// between 50 and 440 pixels per side.
				m_TypeForm = new System.Windows.Forms.PictureBox();
				m_TypeForm.Image = new Bitmap(this.GetType(), "images.EKI5525S-SC.jpg");
				m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
				m_TypeForm.MaximumSize = new System.Drawing.Size(440, 440);
				m_TypeForm.MinimumSize = new System.Drawing.Size(50, 50);
			}
			return m_TypeForm;
		}


	} //class
}//NameSpace
