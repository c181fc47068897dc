/*
 * Describes the EKI-5525M-SC switch model by overriding the type code, name and port counts of
 * EKI5525M.DeviceEKI5525M, and supplies its tree node, icon, pin picture and photo view. The
 * images and the photo control are created on first access and kept in static fields, so every
 * instance of this class shares the same objects. FactoryMethod hands out fresh instances that
 * still share them.
 */
using System.Windows.Forms;
using System.Drawing;
using ObdaTia;

namespace EKI5525M_SC
{
    public class DeviceEKI5525M_SC : EKI5525M.DeviceEKI5525M
    {
        #region Overrides

        public override ushort DeviceType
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

        /// <summary>
        /// Liefert die Anzahl der ethernet Ports
        /// </summary>
        public override ushort EthRealAmount
        {
            get
            {
                // Counted separately from EthPortAmount, which returns 1 for the same model.
                return 4;   // PORTS hier 0, 1, 2, 3
            }
        }

        /// <summary>
        /// Liefert die Anzahl der ethernet Ports
        /// </summary>
        public override ushort EthPortAmount
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// Liefert die Anzahl der COM Ports
        /// </summary>
        public override ushort ComPortAmount
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Liefert die Anzahl der Lichtwellenleiter Ports
        /// </summary>
        public override ushort FiberPortAmount
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// Interface Eigenschaft: Liefert den Knoten. Muss in jeder abgeleiteten Klasse individuell sein!
        /// </summary>
        public override TreeNode TypeNode
        {
            get
            {
                // The node is static, so every instance of this model returns the same TreeNode
                // object.
                return m_TypeNode;
            }
        }

        public override Bitmap NodeIcon
        {
            get
            {
                // Loaded only on the first call and cached afterwards. GetType() gives the runtime
                // type, and the Bitmap(Type, string) constructor looks the resource name up in
                // that type's assembly and namespace, so a missing embedded image throws here.
                if (m_NodeIcon == null)
                {
                    m_NodeIcon = new Bitmap(GetType(), "images.EKI.ico");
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
                    m_PinPicture = new Bitmap(GetType(), "images.PIN-OLD.JPG");
                }
                return m_PinPicture;
            }
        }

        public override DeviceBase FactoryMethod()
        {
            // The new instance has its own fields but shares the static node, images and photo
            // control above.
            return new DeviceEKI5525M_SC();
        }

        /// <summary>
        /// Liefert die typ-spezifische Eigenschaftsansicht
        /// </summary>
        /// <returns>Control</returns>
        public override Control GetTypeForm()
        {
            // Only one PictureBox is ever built, and a WinForms control has a single parent, so
            // adding it to a second container moves it there.
            if (m_TypeForm == null)
            {
                m_TypeForm = new PictureBox();
                m_TypeForm.Image = new Bitmap(GetType(), "images.EKI5525M-SC.jpg");
                // Zoom scales the photo to fit while keeping its aspect ratio, within the 50 to
                // 440 pixel size limits set below.
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                m_TypeForm.MaximumSize = new System.Drawing.Size(440, 440);
                m_TypeForm.MinimumSize = new System.Drawing.Size(50, 50);
            }

            return m_TypeForm;
        }

        #endregion

        #region private Fields

        private static readonly ushort DEVICETYPE = 0x5512;   // entspricht der decimalen Zahl 21778
        private static readonly string DEVICETYPENAME = "EKI-5525M-SC";
        private static TreeNode m_TypeNode = new TreeNode(DEVICETYPENAME);
        private static Bitmap m_NodeIcon;
        private static Bitmap m_PinPicture;
        private static PictureBox m_TypeForm;

        #endregion
    }
}
