/*
 * Describes an EKI-1526-BE device that inherits all behaviour from the EKI-1528-BE class and
 * overrides only its type code, name, port counts, tree node and images. Images and the picture
 * box are loaded on first use from embedded resources and kept in static fields, so all instances
 * share them.
 */
using System.Drawing;
using System.Windows.Forms;

using ObdaTia;

namespace EKI1526BE{
	public class DeviceEKI1526BE:EKI1528BE.DeviceEKI1528BE{
		#region "Initializing ..."
		public DeviceEKI1526BE():base(){
		}
		private const ushort DEVICETYPE=46374; /*0XB526*/
		public override ushort DeviceType{
			get{
				return DEVICETYPE;
			}
		}
		private const string DEVICETYPENAME="EKI-1526-BE";
		public override string DeviceTypeName{
			get{
				return DEVICETYPENAME;
			}
		}
		public override ushort EthRealAmount{
			get{return 2;}
		}
		public override ushort EthPortAmount{
			get{ return 2;}
		}
		public override ushort ComPortAmount{
			get{ return 16;}
		}
		private static TreeNode m_TypeNode=new TreeNode("EKI-1526-BE");
		public override TreeNode TypeNode{get {return m_TypeNode;} }
		
		private static Bitmap m_NodeIcon=null;
		public override Bitmap NodeIcon{
			get{
				if(m_NodeIcon==null){
					m_NodeIcon=new Bitmap(this.GetType(),"images.EKI.ico");
				}
				return m_NodeIcon;
			}
		}
		private static Bitmap m_PinPicture=null;
		public override System.Drawing.Bitmap PinPicture {
			get {
				if(m_PinPicture==null){
					m_PinPicture=new Bitmap(this.GetType(),"images.PIN-NEW.JPG");
				}
				return m_PinPicture;
			}
		}
		#endregion
		#region "Factory Method"
		/// <summary>
		/// Each call builds a new, separate device object of this type rather than returning this
		/// instance.
		/// </summary>
		public override DeviceBase FactoryMethod(){
			return new DeviceEKI1526BE();
		}
		#endregion
		#region "GetTypeForm"
		private static PictureBox m_TypeForm=null;
		/// <summary>
		/// Every call and instance gets the same static PictureBox, so adding it to another
		/// container moves it there.
		/// </summary>
		public override Control GetTypeForm (){
			if(m_TypeForm==null){
				m_TypeForm=new PictureBox();
				m_TypeForm.Image=new Bitmap(this.GetType(),"images.EKI-1526-BE.jpg");
				// Zoom keeps the image's aspect ratio while the control's size is bounded to
				// between 50 and 440 pixels per side.
				m_TypeForm.SizeMode=PictureBoxSizeMode.Zoom;
				m_TypeForm.MaximumSize=new Size(440,440);

				m_TypeForm.MinimumSize=new Size(50,50);
			}
			return m_TypeForm;
		}
		#endregion

	}
}
