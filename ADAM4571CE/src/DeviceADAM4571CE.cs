/*
 * Describes the ADAM-4571-CE device type: it returns fixed identity values and port counts,
 * supports Modbus slave ID mapping and offset, creates fresh instances through its factory method,
 * and loads its images on first use into static fields that every instance shares.
 */
using ADAM4571;
using System.Drawing;
using System.Windows.Forms;

namespace ADAM4571CE
{
	public class DeviceADAM4571CE : DeviceADAM4571
    {
        private const ushort DEVICETYPE = 54641;
        private const string DEVICETYPENAME = "ADAM-4571-CE";
        /// <summary>
        /// Static so the images load at most once per process, on first access, and then stay in
        /// memory.
        /// </summary>
        private static Bitmap m_NodeIcon;
        private static System.Drawing.Bitmap m_PinPicture;
        private static PictureBox m_TypeForm;
        /// <summary>
        /// Built when the class loads, so every instance hands back this same TreeNode object.
        /// </summary>
        private static TreeNode m_TypeNode
            = new TreeNode(DEVICETYPENAME);

        
        public DeviceADAM4571CE()
        {
        }

       #region DEVICE PROPERTIES AND METHODS (OVERRIDEN)
		public override ushort DeviceType
        {
            get { return DEVICETYPE; }
        }

        public override string DeviceTypeName
        {
            get { return DEVICETYPENAME; }
        }

        public override ushort EthRealAmount
        {
            get { return 1; }
        }
        //设备的网口数量
        public override ushort EthPortAmount
        {
            get { return 1; }
        }
        //支持的串行口数量
        public override ushort ComPortAmount
        {
            get { return 1; }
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
                    // This Bitmap constructor reads an embedded resource found by the type's
                    // namespace plus this name, and throws if no such resource exists.
                    m_NodeIcon = new Bitmap(GetType(),
                        "images.ADAM-4571-CE.ico");
                }
                return m_NodeIcon;
            }
        }

        public override System.Drawing.Bitmap PinPicture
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

        public override bool SupportMbusSlaveIdMapping
        {
            get { return true; }
        }

        public override bool SupportMbusSlaveIDOffset
        {
            get { return true; }
        }

        /// <summary>
        /// Returns a new object rather than this, so devices stay separate while still sharing the
        /// static images.
        /// </summary>
        public override ObdaTia.DeviceBase FactoryMethod()
        {
            return new DeviceADAM4571CE();
        }

        public override Control GetTypeForm()
        {
            // Every call returns the same PictureBox, and a WinForms control has only one parent,
            // so adding it to a second container removes it from the first.
            if (m_TypeForm == null)
            {
                m_TypeForm = new PictureBox();
                m_TypeForm.Image = new Bitmap(this.GetType(),
                    "images.ADAM-4571-CE.jpg");
                // Zoom keeps the image's aspect ratio while it scales between 50 and 440 pixels
                // per side.
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                m_TypeForm.MaximumSize = new Size(440, 440);
                m_TypeForm.MinimumSize = new Size(50, 50);
            }
            return m_TypeForm;
        }
        #endregion
    }
}
