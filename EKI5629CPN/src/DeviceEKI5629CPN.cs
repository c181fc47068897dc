/*
 * Describes one switch model by reusing the EKI5528EI device class and overriding only its type
 * code, name, port counts, DHCP flag and pictures. The tree node, icon, pin picture and type-view
 * control are static, so all instances share one copy of each. The pictures are loaded from
 * embedded resources the first time they are asked for. FactoryMethod hands the tool a fresh
 * instance of this model.
 */
using System;
using System.Drawing;

using EKI5528EI;



namespace EKI5629CPN
{
    public class DeviceEKI5629CPN : DeviceEKI5528EI
    {

        static readonly private UInt16 DEVICETYPE = 22105;
        static readonly private string DEVICETYPENAME = "EKI-5629C-PN";

        static private System.Drawing.Bitmap m_NodeIcon;

        static private System.Drawing.Bitmap m_PinPicture;
        static private System.Windows.Forms.PictureBox m_TypeForm;

        /// <summary>
        /// Built once when the class initializes, so every instance returns this same TreeNode
        /// object, labelled with the type name.
        /// </summary>
        static private System.Windows.Forms.TreeNode m_TypeNode = new System.Windows.Forms.TreeNode(DEVICETYPENAME);



        public DeviceEKI5629CPN()
			: base()
        {
        }

        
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


        public override System.UInt16 EthRealAmount
        {
            get
            {
                return 8;
            }
        }


        public override System.UInt16 EthPortAmount
        {
            get
            {
                return 1;
            }
        }





        public override System.UInt16 ComboPortAmount
        {
            get
            {
                return 2;
            }
        }





        public override bool SupportDhcp
        {
            get
            {
                return false;
            }
        }

        public override System.Windows.Forms.TreeNode TypeNode
        {
            get
            {
                return m_TypeNode;
            }
        }

        public override Bitmap NodeIcon
        {
            get
            {
                if (m_NodeIcon == null)
                {
                    // Loads an embedded resource whose name is resolved relative to this type's
                    // namespace; the null check means later calls reuse the cached bitmap.
                    m_NodeIcon = new System.Drawing.Bitmap(this.GetType(), "images.EKI.ico");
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
                    m_PinPicture = new System.Drawing.Bitmap(this.GetType(), "images.PIN-OLD.JPG");
                }
                return m_PinPicture;
            }
        }




        /// <summary>
        /// Returns a new default-constructed device of this model, not a copy of the current one's
        /// settings.
        /// </summary>
        public override ObdaTia.DeviceBase FactoryMethod()
        {
            return new DeviceEKI5629CPN();
        }





        /// <summary>
        /// Builds the PictureBox on the first call only, so every later call gets back the same
        /// control.
        /// </summary>
        public override System.Windows.Forms.Control GetTypeForm()
        {
            if (m_TypeForm == null)
            {
                m_TypeForm = new System.Windows.Forms.PictureBox();
                m_TypeForm.Image = new System.Drawing.Bitmap(this.GetType(), "images.EKI-5629C-PN.jpg");
                // Zoom scales the photo to fit inside the 50 to 440 pixel size bounds while
                // keeping its aspect ratio.
                m_TypeForm.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
                m_TypeForm.MaximumSize = new System.Drawing.Size(440, 440);
                m_TypeForm.MinimumSize = new System.Drawing.Size(50, 50);
            }


            return m_TypeForm;

        }






        /// <summary>
        /// The DHCP flags are set before calling the base method so that it already sees them; with
        /// SupportDhcp returning false here, they keep whatever values they had before.
        /// </summary>
        protected override void PostInitConfigData()
        {
            if (SupportDhcp)
            {
                m_SysInfo.SupportDHCP = true;
                m_SysInfo.SupportEthModeDhcp = true;
            }
            base.PostInitConfigData();
        }


    }
}
