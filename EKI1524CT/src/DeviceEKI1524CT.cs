/*
 * Describes one switch model by overriding the base model's type code, display name and tree node,
 * making new instances of itself, and lazily building one shared, zoomed product picture.
 */
using System.Drawing;
using System.Windows.Forms;
using ObdaTia;
using EKI1524CE;

namespace EKI1524CT
{
    public class DeviceEKI1524CT: EKI1524CE.DeviceEKI1524CE 
    {
        private static readonly ushort DEVICETYPE = 50484;
        private static readonly string DEVICETYPENAME = "EKI-1524-CT";
        private static Bitmap m_NodeIcon = null;
        private static Bitmap m_PinPicture = null;
        
        /// <summary>
        /// A single tree node, labelled with the display name, shared by every instance and always
        /// returned by TypeNode.
        /// </summary>
        private static TreeNode m_TypeNode = new TreeNode(DEVICETYPENAME);
        private static PictureBox m_TypeForm = null;
        

        public DeviceEKI1524CT()
            : base()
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
        public override TreeNode TypeNode 
            { 
            get { return m_TypeNode;}     
        }
        /// <summary>
        /// Lets code holding any DeviceBase create another device of this same model.
        /// </summary>
        public override DeviceBase FactoryMethod()
        {
            return new DeviceEKI1524CT();
        }
        public override Control GetTypeForm()//具体的设备
        {
             
             // The picture box is built on first call, then reused, so every caller receives the
             // same control.
             if (m_TypeForm == null)
            {
                m_TypeForm = new PictureBox();
                m_TypeForm.Image = new Bitmap(this.GetType(), "images.EKI-1524CT.jpg");
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                m_TypeForm.MaximumSize = new Size(440, 440);
                m_TypeForm.MinimumSize = new Size(50, 50);
            }


            return m_TypeForm;
        }
        

    }
}
