/*
 * Describes one device model to the base class: fixed identity and port counts, embedded pictures
 * loaded once and shared by all instances, and configuration pages built on first request.
 * InitConfigData creates the settings objects and adds them to m_ConfigData in a set order:
 * system, Ethernet, port base, then USDG. The pages and the lock check later read those same
 * objects, so they must exist first. Each page is created once, kept in a field or array slot, and
 * added to m_ConfigForms.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using SelbeVex;
using JALBEBEXConfigNew;
using ObdaTia;
using SelviRo;
using JALBEBEXConfigOld;

namespace ADAM4577Old
{
    public class DeviceADAM4577 : DeviceBaseOld
    {
        /// <summary>
        /// One USDG mode page per COM port, indexed by port number. GetComPortOperationForm fills
        /// each slot the first time it is asked for.
        /// </summary>
        protected PortUsdgModeConfigFormV1[] m_PortUsdgConfigForms;
        /// <summary>
        /// Holds the USDG settings set up in InitConfigData. The accessible page, every USDG page
        /// and IsDeviceLocked all read this same object.
        /// </summary>
        protected PortUsdgInfoV1 m_PortUsdgInfoV1;
        private static readonly ushort DEVICEGROUP = 0;
        private static readonly ushort DEVICETYPE = 0x4577;
        private static readonly string DEVICETYPENAME = "ADAM-4577";

        /// <summary>
        /// Static, so every instance of this class returns this one tree node, built when the class
        /// loads and labelled with the type name.
        /// </summary>
        private static TreeNode m_TypeNode = new TreeNode(DEVICETYPENAME);
        /// <summary>
        /// Static caches that start as null and are filled on first use, so each picture is loaded
        /// at most once per process.
        /// </summary>
        private static Bitmap m_NodeIcon;
        private static Bitmap m_PinPicture;
        private static PictureBox m_TypeForm;

        public DeviceADAM4577()
        {
            m_PortUsdgConfigForms = new PortUsdgModeConfigFormV1[ComPortAmount];
        }

        public override UInt16 DeviceGroup
        {
            get { return DEVICEGROUP; }
        }
        public override UInt16 DeviceType
        {
            get { return DEVICETYPE; }
        }
        public override string DeviceTypeName
        {
            get { return DEVICETYPENAME; }
        }

        public override UInt16 LanPortAmount
        {
            get { return (UInt16)(0); }
        }
        public override UInt16 EthRealAmount
        {
            get { return (UInt16)(1); }
        }
        public override UInt16 EthPortAmount
        {
            get { return (UInt16)(1); }
        }
        public override UInt16 ComPortAmount
        {
            get { return (UInt16)(1); }
        }

        public override UInt16 FiberPortAmount
        {
            get { return (UInt16)(0); }
        }
        public override UInt16 SFPPortAmount
        {
            get { return (UInt16)(0); }
        }
        public override UInt16 ComboPortAmount
        {
            get { return (UInt16)(0); }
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
                    // The resource name is resolved against the assembly and namespace of the
                    // runtime type of this instance.
                    m_NodeIcon = new Bitmap(this.GetType(), "images.ADAM-4577.ico");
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

        public override bool SupportVirtualCOM
        {
            get { return false; }
        }

        /// <summary>
        /// Returns a new instance so each device gets its own settings objects and page caches,
        /// since those are instance fields.
        /// </summary>
        public override DeviceBase FactoryMethod()
        {
            return new DeviceADAM4577();
        }

        public override Control GetTypeForm()
        {
            // The PictureBox is static, so every instance hands back the same control. Zoom keeps
            // the image's aspect ratio within 50 to 440 pixels.
            if (m_TypeForm == null)
            {
                m_TypeForm = new PictureBox();
                m_TypeForm.Image = new Bitmap(this.GetType(), "images.ADAM-4577.jpg");
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                m_TypeForm.MaximumSize = new System.Drawing.Size(440, 440);
                m_TypeForm.MinimumSize = new System.Drawing.Size(50, 50);
            }
            return m_TypeForm;
        }

        public override Control GetForm(string caption)
        {
            // Only the accessible-host caption is handled here; any other caption goes to the base
            // class.
            if (caption == DeviceBase.m_TabAccessibleCaption)
            {
                if (m_AccessibleFormV1 == null)
                {
                    SelnoviaLog.WriteLog(MsgLevel.Debug, "m_PortUsdgInfoV1.MBHostNum:" + m_PortUsdgInfoV1.HostNum.ToString());

                    m_AccessibleFormV1 = new DeviceAccessibleConfigFormV1(this);
                    // Needs m_EthInfoV1 and m_PortUsdgInfoV1 to be set already, which
                    // InitConfigData does.
                    m_AccessibleFormV1.SetFormData(m_EthInfoV1, m_PortUsdgInfoV1);
                    // add form to config manager to search comflict with same DeviceID
                    m_ConfigForms.Add(m_AccessibleFormV1);
                }
                return m_AccessibleFormV1;
            }
            else
            {
                return base.GetForm(caption);
            }
        }

        public override ConfigDataBaseForm GetComPortFormTabPage(string caption, int index)
        {
            if (caption == DeviceBase.m_TabComPortOperationCaption)
            {
                // Built once per port index, so index must be inside the array's bounds.
                if (m_PortOperationConfigForm[index] == null)
                {
                    m_PortOperationConfigForm[index] = new PortOperationConfigForm(this);
                    // USDG is the only mode added, which matches the mode string
                    // GetComPortOperationModeString reports for every port.
                    m_PortOperationConfigForm[index].AddMode(DeviceBase.m_OperationModeUsdgStr);
                    m_PortOperationConfigForm[index].SetFormData(null, index);
                    // add form to config manager to search comflict with same DeviceID
                    m_ConfigForms.Add(m_PortOperationConfigForm[index]);
                }
                return m_PortOperationConfigForm[index];
            }
            else
            {
                return base.GetComPortFormTabPage(caption, index);
            }
        }

        public override string GetComPortOperationModeString(int index)
        {
            // Every port reports the same mode, whatever the index.
            return DeviceBase.m_OperationModeUsdgStr;
        }

        public override ConfigDataBaseForm GetComPortOperationForm(int index, string mode)
        {
            if (mode == DeviceBase.m_OperationModeUsdgStr)
            {
                if (m_PortUsdgConfigForms[index] == null)
                {
                    m_PortUsdgConfigForms[index] = new PortUsdgModeConfigFormV1(this);
                    // The page gets the shared port base and USDG settings along with its port
                    // index.
                    m_PortUsdgConfigForms[index].SetFormData(m_PortBaseInfoV1, m_PortUsdgInfoV1, index);
                    // add form to config manager to search comflict with same DeviceID
                    m_ConfigForms.Add(m_PortUsdgConfigForms[index]);
                }
                return m_PortUsdgConfigForms[index];
            }
            else
            {
                return base.GetComPortOperationForm(index, mode);
            }
        }

        public override bool IsDeviceLocked()
        {
            if (m_PortUsdgInfoV1.ConfigHostIP.ToString().Equals("0.0.0.0"))
                return false;
            else
                return !(SelnoviaNetUtil.GetLocalIPs().Contains(m_PortUsdgInfoV1.ConfigHostIP));
        }

        protected override void InitConfigData()
        {

            // add system information
            m_SysInfoV1 = new SysInfoV1(false);
            // Order matters here: each settings object is added to m_ConfigData right after it is
            // created.
            m_ConfigData.Add(m_SysInfoV1);
            // add ethernet setting information
            m_EthInfoV1 = new EthInfoV1();
            m_ConfigData.Add(m_EthInfoV1);

            // add serverl port basic setting
            m_PortBaseInfoV1 = new PortBaseInfoV1(ComPortAmount);
            // ComPortAmount is 1, so this loop sets a single port entry. It gives both
            // FlagPortMode and PortMode the same value, 2.
            foreach (SinglePortBaseInfoV1 port in m_PortBaseInfoV1.BaseInfo)
            {
                port.FlagPortMode = (ushort)(2);
                port.PortMode = (ushort)(2);
            }
            m_ConfigData.Add(m_PortBaseInfoV1);


            // The USDG settings are added last, after the port base settings.
            m_PortUsdgInfoV1 = new PortUsdgInfoV1(false);
            m_ConfigData.Add(m_PortUsdgInfoV1);
        }
    }
}
