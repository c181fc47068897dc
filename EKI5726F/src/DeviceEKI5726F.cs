/*
 * Answers the base device type's queries for one switch model with fixed values, and lazily loads
 * images embedded in this type's assembly. The node, icon, pin image and picture box are static,
 * so every instance returns the same objects. FactoryMethod lets a prototype create new instances.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using ObdaTia;
using System.Resources;

using EKI5626C;

namespace EKI5726F
{
    public class DeviceEKI5726F : DeviceEKI5626C
    {
        private static readonly UInt16 DEVICETYPE = 0x5716;
        private static readonly String DEVICETYPENAME = "EKI-5726F";
        /// <summary>
        /// Every instance returns this one TreeNode, and a WinForms node can sit in only one tree
        /// at a time.
        /// </summary>
        private static TreeNode m_TypeNode = new TreeNode(DEVICETYPENAME);

        public DeviceEKI5726F()
        {
        }
        static private Bitmap m_NodeIcon = null;
        static private Bitmap m_PinPicture = null;
        static private PictureBox m_TypeForm = null;
        public override UInt16 DeviceType
        {
            get { return DEVICETYPE; }
        }
        public override String DeviceTypeName 
        {
            get { return DEVICETYPENAME; }
        }
        public override UInt16 EthRealAmount 
        { 
            get { return 16; }
        }
        public override UInt16 EthPortAmount
        {
            get { return 1; }
        }
        public override UInt16 SFPPortAmount
        {
            get { return 2; }
        }
        public override UInt16 ComPortAmount
        {
            get { return 0; }
        }

        public override TreeNode TypeNode
        {
            get { return m_TypeNode; }
        }
        public override Bitmap NodeIcon
        {
            get
            {
                if (m_NodeIcon == null)
                {
                    // Bitmap(Type, string) finds the resource by this.GetType()'s namespace, so a
                    // derived class would look under its own namespace.
                    m_NodeIcon = new Bitmap(this.GetType(), "images.EKI.ico");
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
                    m_PinPicture = new Bitmap(this.GetType(), "images.PIN-OLD.JPG");
                }
                return m_PinPicture;
            }
        }
        /// <summary>
        /// Returns a new instance rather than this one, so the caller gets an object separate from
        /// the prototype.
        /// </summary>
        public override DeviceBase FactoryMethod()
        {
            return new DeviceEKI5726F();
        }

        public override Control GetTypeForm()
        {
            // The PictureBox is built once and then shared. A control has one parent, so adding it
            // to a new container takes it out of the old one.
            if (m_TypeForm == null)
            {
                m_TypeForm = new PictureBox();
                m_TypeForm.Image = new Bitmap(this.GetType(), "images.EKI-5726F.jpg");
                // Zoom scales the image to fit while keeping its aspect ratio, within the 50 to
                // 440 pixel size limits set next.
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                m_TypeForm.MaximumSize = new System.Drawing.Size(440, 440);
                m_TypeForm.MinimumSize = new System.Drawing.Size(50, 50);
            }
            return m_TypeForm;
        }

    }
}
