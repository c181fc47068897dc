/*
 * Overrides the inherited device's identity, port counts, feature flags and images to describe one
 * model with two serial ports and one Ethernet port. The icon, pin picture and preview picture box
 * are static and loaded only on first use from embedded resources, so every instance shares them.
 * The settings form is built once per instance on first request: tabs are added in a fixed order,
 * and data is filled in only after all tabs exist.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace EKI1512
{
    public class DeviceEKI1512 : ADAM4570.DeviceADAM4570
    {
        public DeviceEKI1512() : base()
        {
        }

        private const UInt16 DEVICETYPE = 0x1512;
        /// <summary>
        /// Static, so every instance returns the same tree node.
        /// </summary>
        private static TreeNode m_TypeNode = new TreeNode("EKI-1512X-AE");
        private static System.Drawing.Bitmap m_NodeIcon = null;
        private static System.Drawing.Bitmap m_PinPicture = null;
        private const string DEVICETYPENAME = "EKI-1512X-AE";
        private static PictureBox m_TypeForm = null;

        #region property
        public override UInt16 DeviceType { get { return DEVICETYPE; } }
        public override string DeviceTypeName { get { return DEVICETYPENAME; } }
        public override UInt16 EthPortAmount { get { return 1; } }
        public override UInt16 ComPortAmount { get { return 2; } }
        public override TreeNode TypeNode { get { return m_TypeNode; } }

        public override Bitmap NodeIcon
        {
            get
            {
                if (m_NodeIcon == null)
                {
                    // Bitmap(Type, string) looks up the resource relative to the namespace of the
                    // runtime type, so a derived class in another namespace would need its own
                    // image resource.
                    m_NodeIcon = new Bitmap(this.GetType(), "images.EKI-1512.ico");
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
        #endregion

        #region Methods

        #region virmethod
        /// <summary>
        /// 生成新的设备对象
        /// </summary>
        public override ObdaTia.DeviceBase FactoryMethod()
        {
            // Returns a fresh object rather than this one, so each created device gets its own
            // settings form.
            return new DeviceEKI1512();
        }

        public override Control GetTypeForm()
        {
            // There is one static PictureBox shared by all instances, so it can sit in only one
            // parent control at a time.
            if (m_TypeForm == null)
            {
                m_TypeForm = new PictureBox();
                m_TypeForm.Image = new Bitmap(this.GetType(), "images.EKI-1512.jpg");
                // Zoom keeps the picture's aspect ratio while the box is limited to between 50 and
                // 440 pixels per side.
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                m_TypeForm.MaximumSize = new Size(440, 440);
                m_TypeForm.MinimumSize = new Size(50, 50);
            }
            return m_TypeForm;
        }


        /// <summary>
        /// These flags turn off the matching features that the inherited device offers.
        /// </summary>
        public override bool SupportSnmpAgent { get { return false; } }
        public override bool SupportEth1Down { get { return false; } }
        public override bool SupportEth2Down { get { return false; } }
        public override bool SupportRS232 { get { return false; } }
        public override bool SupportFlowControl { get { return false; } }
        public override bool SupportLocate { get { return false; } }
        public override bool SupportPinDefine { get { return false; } }
        public override bool SupportPortRTSDTRStatset { get { return false; } }
        public override bool SupportPortDisableDefault { get { return false; } }

        public override Control GetDeviceForm()
        {
            if (this.FormLocked)
            {
                // Callers must handle a null result while the form is locked.
                return null;
            }

            // LiteMode is read only when the form is first built, so changing it later does not
            // change the tabs of an existing form.
            if (m_Form == null)
            {
                m_Form = new ObdaTia.DeviceConfigForm(this);
                m_Form.AddTabPage(ObdaTia.DeviceBase.m_TabSummaryCaption);
                if (!SelbeVex.SelnoviaWork.GetInstance().LiteMode)
                {
                    m_Form.AddTabPage(ObdaTia.DeviceBase.m_TabSystemCaption);
                    m_Form.AddTabPage(ObdaTia.DeviceBase.m_TabAccessibleCaption);

                    // Whether these optional tabs appear depends on flags this class does not
                    // override.
                    if (this.SupportSystemEvent) m_Form.AddTabPage(ADAM4571.DeviceADAM4571.m_TabSystemEventCaption);
                    if (this.SupportMailAlart) m_Form.AddTabPage(ADAM4571.DeviceADAM4571.m_TabMailAlertCaption);
                    if (this.SupportSNMPTrap) m_Form.AddTabPage(ADAM4571.DeviceADAM4571.m_TabTrapCaption);

                    m_Form.AddTabPage(ObdaTia.DeviceBase.m_TabMonitorCaption);
                }

                // This runs after every tab is added, so each tab page exists before data is
                // filled in.
                m_Form.SetFormData();
            }

            return m_Form;
        }

        #endregion

        #endregion
    }
}
