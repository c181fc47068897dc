/*
 * Describes one device model to the configuration tool by overriding the inherited model's
 * properties with fixed values. Pictures load from embedded resources on first request and stay in
 * static fields, so every instance shares one copy. FactoryMethod makes new objects of this same
 * model.
 */
using System.Windows.Forms;

using System.Drawing;


using EKI1511LA;

namespace EKI1511XB
{
    public class DeviceEKI1511XB : EKI1511LA.DeviceEKI1511LA
    {
        private static readonly ushort DEVICETYPE = 0x1551;
        private static readonly string DEVICETYPENAME = "EKI-1511X-B";
        public DeviceEKI1511XB() : base()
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
        public override ushort EthRealAmount
        {
            get { return 1; }
        }

        public override ushort EthPortAmount
        {
            get { return 1; }
        }
        /// <summary>
        /// 串口数量
        /// </summary>
        public override ushort ComPortAmount
        {
            get { return 1; }
        }
        /// <summary>
        /// Static, so every instance returns the same node object, and a WinForms TreeNode can
        /// belong to only one tree at a time.
        /// </summary>
        private static TreeNode m_TypeNode = new TreeNode(DEVICETYPENAME);
        public override TreeNode TypeNode
        {
            get { return m_TypeNode; }
        }

        private static Bitmap m_NodeIcon = null;
        public override Bitmap NodeIcon
        {
            get
            {
                if (m_NodeIcon == null)
                {

                    // This Bitmap constructor finds the manifest resource scoped to the namespace
                    // of this.GetType(), which is a subclass's namespace when called on one. A
                    // missing resource throws.
                    m_NodeIcon = new Bitmap(this.GetType(), "images.EKI.ico");

                }

                return m_NodeIcon;
            }
        }

        private static Bitmap m_PinPicture = null;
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

        public override bool SupportRVCOM
        {
            get { return false; }
        }

        public override uint TcpRecvTimeout
        {
            // Value in milliseconds, 3000 being the three seconds.
            get { return (uint)3000; }
        }


        /// <summary>
        /// Returns a new object rather than this, so each device gets its own instance while the
        /// static pictures and node stay shared.
        /// </summary>
        public override ObdaTia.DeviceBase FactoryMethod()
        {
            return new DeviceEKI1511XB();
        }


        /// <summary>
        /// Cached as one control for all instances, so it can sit in only one parent container at a
        /// time.
        /// </summary>
        private static PictureBox m_TypeForm = null;

        public override Control GetTypeForm()
        {
            if (m_TypeForm == null)
            {
                m_TypeForm = new PictureBox();
                m_TypeForm.Image = new Bitmap(this.GetType(), "images.EKI-1511X-B.jpg");
                // Zoom keeps the photo's aspect ratio while the box is held between 50 and 440
                // pixels per side.
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                m_TypeForm.MaximumSize = new Size(440, 440);
                m_TypeForm.MinimumSize = new Size(50, 50);
            }

            return m_TypeForm;
        }
    }
}
