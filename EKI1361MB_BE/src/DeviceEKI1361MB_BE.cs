/*
 * Identifies one gateway model to the base device framework by overriding type data, port counts,
 * images and feature flags of the EKI1361MB base class. The images and the tree node are held in
 * static fields, so all instances share them. Each image is read from an embedded resource on its
 * first request and the same object is returned after that.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using ObdaTia;
using EKI1361MB;

namespace EKI1361MB_BE
{
    public class DeviceEKI1361MB_BE : DeviceEKI1361MB
    {
        static readonly private ushort DEVICETYPE = 0xB261;
        static readonly private String DEVICETYPENAME = "EKI-1361-MB-BE";
        /// <summary>
        /// Created once when the class is loaded, so every instance returns this same node.
        /// </summary>
        static private TreeNode m_TypeNode = new TreeNode(DEVICETYPENAME);

        #region -------- public methods --------
        public DeviceEKI1361MB_BE()
        {
        }

        //*******device type*******
        public override ushort DeviceType
        {
            get { return DEVICETYPE; }
        }

        public override string DeviceTypeName
        {
            get { return DEVICETYPENAME; }
        }

        //*******port number***********
        public override ushort EthRealAmount
        {
            // The real and the reported Ethernet port counts are both 1 for this model.
            get { return 1; }
        }

        public override ushort EthPortAmount
        {
            get { return 1; }
        }
        public override ushort ComPortAmount
        {
            get { return 1; } 
        }

        //****override treeNode****
        public override TreeNode TypeNode
        {
            get { return m_TypeNode; }
        }

        //****override nodeIcon****
        static private Bitmap m_NodeIcon = null;
        public override Bitmap NodeIcon
        {
            get
            {
                // The resource name is looked up relative to the namespace of the runtime type, so
                // a subclass would search its own namespace.
                if ( m_NodeIcon == null )
                    m_NodeIcon = new Bitmap(this.GetType(), "images.EKI.ico");
                return m_NodeIcon;
            }
        }

        //***override pinpicutre***
        static private Bitmap m_PinPicture = null;
        public override Bitmap PinPicture
        {
            get 
            {
                if( m_PinPicture == null )
                    m_PinPicture = new Bitmap(this.GetType(), "images.PIN-NEW.JPG");
                return m_PinPicture; 
            }
	    }

        //********check RangeSupport***********
        public override bool SupportVirtualCOM
        {
            // All four feature checks report false, so none of these features is offered for this
            // model.
            get { return false; }
        }

        public override bool SupportUSDG
        {
            get { return false; }
        }

        public override bool SupportRVCOM
        {
            get { return false; }
        }

        public override bool SupportLock
        {
            get { return false; }
        }

        //****factory method****
        public override DeviceBase FactoryMethod()
        {
            // Returns a new instance, but the static images, node and picture box stay shared with
            // it.
            return new DeviceEKI1361MB_BE();
        }

        static private PictureBox m_TypeForm = null;
        public override Control GetTypeForm()
        {
           // One PictureBox serves every instance, and a control can have only one parent, so
           // adding it to a second container takes it out of the first.
           if (m_TypeForm == null)
            {
                m_TypeForm = new PictureBox();
                m_TypeForm.Image = new Bitmap(this.GetType(), "images.EKI-1361MB-BE.jpg");
                // Zoom keeps the picture's aspect ratio while the box is kept between 50 and 440
                // pixels.
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                m_TypeForm.MaximumSize = new Size(440, 440);
                m_TypeForm.MinimumSize = new Size(50, 50);
            }
            return m_TypeForm;
        }

        /// <summary>
        /// The index is ignored, so every port gets the same prefix.
        /// </summary>
        public override string GetNetPrefix(int index)
        {
            //put the prefix as the same begin of its ip address.
            return LanIPrefix;
        }
        #endregion
    }
}
