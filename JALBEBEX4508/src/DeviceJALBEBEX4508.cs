/*
 * Describes one device model to a configuration framework built on DeviceBase, giving it a fixed
 * identity, fixed port counts and its own set of configuration forms. The tree node, images, type
 * picture, event language node and event caption are static, so every instance shares them.
 * InitConfigData creates the data-mode, port-name and event data objects, but only outside lite
 * mode. GetDeviceForm builds the tabbed device form, and GetForm maps the event tab caption to an
 * event form that is filled from m_EventInfos. The port and Ethernet form getters each build their
 * form on first request and keep it for later calls.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using SelbeVex;
using JALBEBEXConfigBase;
using JALBEBEXConfigNew;
using ObdaTia;

namespace JALBEBEX4508
{
    public class DeviceJALBEBEX4508 : DeviceBase
    {
        /// <summary>
        /// Built by GetForm the first time the event caption is requested, then reused for this
        /// instance.
        /// </summary>
        protected DeviceEventConfigForm m_EventForm;
        /// <summary>
        /// Static, so the node that LoadLanguage fetched last is the one every instance sees.
        /// </summary>
        protected static SelnoviaDataNode m_EvtLanguageDataNode = null;

        /// <summary>
        /// Also serves as the key that GetForm matches tab captions against. Because it is static,
        /// a LoadLanguage call on any instance changes it for all of them.
        /// </summary>
        protected static string m_TabEventCaption = "Event";
        #region Device ID
        private const UInt16 DEVICETYPE = 0x4508;
        private static readonly UInt16 DEVICEGROUP = 0;
        #endregion

        private const string DEVICETYPENAME = "JALBEBEX-4508(R)+";

        #region Device Type Node
        /// <summary>
        /// Created once, when the type is initialised, and returned by TypeNode for every instance.
        /// </summary>
        private static System.Windows.Forms.TreeNode m_TypeNode = new System.Windows.Forms.TreeNode(DEVICETYPENAME);
        private static Bitmap m_NodeIcon = null;
        private static Bitmap m_PinPicture = null;
        private static PictureBox m_TypeForm = null;
        #endregion

        //====================================
        #region Constructor
        public DeviceJALBEBEX4508() : base() {
        }
        #endregion

        #region override interface
        #region DeviceGroup
        public override UInt16 DeviceGroup
        {
            get
            {
                return DEVICEGROUP;
            }
        }
        #endregion //DeviceGroup

        #region DeviceType
        public override UInt16 DeviceType
        {
            get
            {
                return DEVICETYPE;
            }
        }
        #endregion //DeviceType

        #region DeviceTypeName
        public override string DeviceTypeName
        {
            get
            {
                return DEVICETYPENAME;
            }
        }
        #endregion //DeviceTypeName

        #region LanPortAmount
        public override UInt16 LanPortAmount
        {
            get { return 0; }
        }
        #endregion //LanPortAmount

        #region EthRealAmount
        public override UInt16 EthRealAmount
        {
            get { return 1; }
        }
        #endregion //EthernetAmount

        #region EthPortAmount
        public override UInt16 EthPortAmount
        {
            get { return 1; }
        }
        #endregion //EthPortAmount

        #region ComPortAmount
        public override UInt16 ComPortAmount
        {
            get { return 8; }
        }
        #endregion //ComPortAmount

        #region FiberPortAmount
        public override UInt16 FiberPortAmount
        {
            get { return 0; }
        }
        #endregion //FiberPortAmount

        #region SFPPortAmount
        public override UInt16 SFPPortAmount
        {
            get { return 0; }
        }
        #endregion //SFPPort

        #region ComboPortAmount
        public override UInt16 ComboPortAmount
        {
            get { return 0; }
        }
        #endregion //ComboPortAmount

        #region TypeNode
        /// <summary>
        /// Only one TypeNode for a specified DeviceType
        /// </summary>
        public override System.Windows.Forms.TreeNode TypeNode
        {
            get { return m_TypeNode; }
        }
        #endregion TypeNode

        #region NodeIcon
        public override Bitmap NodeIcon
        {
            get
            {
                // Loaded on first access from a resource embedded in this type's assembly and
                // namespace, then shared by all instances.
                if(m_NodeIcon==null)
                    m_NodeIcon = new Bitmap(this.GetType(), "images.JALBEBEX-4508-R.jpg");
                return m_NodeIcon;
            }
        }
        #endregion NodeIcon


        #region PinPicture
        public override Bitmap PinPicture
        {
            get
            {
                if (m_PinPicture == null)
                    m_PinPicture = new Bitmap(this.GetType(), "images.PIN-OLD.JPG");
                return m_PinPicture;
            }
        }
        #endregion PinPicture

        #region CanUsedTCPConfig
        public override bool CanUseTCPConfig
        {
            get { return false; }
        }
        #endregion //CanUseTCPConfig

        #region SupportFirmwareUpdate
        public override bool SupportFirmwareUpdate
        {
            get { return false; }
        }
        #endregion //SupportFirmwareUpdate

        #region FactoryMethod()
        public override DeviceBase FactoryMethod()
        {
            return new DeviceJALBEBEX4508();
        }
        #endregion //FactoryMethod()

        #region LoadLanguage
        protected override void LoadLanguage()
        {
            base.LoadLanguage();
            // Runs after the base language load and replaces the shared node on every call.
            m_EvtLanguageDataNode = SelnoviaLanguage.GetDataNode("DeviceBaseEvent");

            // The current caption is passed in as the fallback value, so the default "Event" seeds
            // the first lookup.
            m_TabEventCaption = m_EvtLanguageDataNode["TabEventCaption"].GetString(m_TabEventCaption);
        }
        #endregion // LoadLanguage

        #region GetTypeForm
        public override Control GetTypeForm()
        {
            if (m_TypeForm == null)
            {
                m_TypeForm = new PictureBox();
                // Uses a different embedded image from NodeIcon, and the picture box is built only
                // once for all instances.
                m_TypeForm.Image = new Bitmap(this.GetType(), "images.JALBEBEX-4508.jpg");
                // Zoom keeps the image's aspect ratio while the box is resized anywhere between
                // the 50×50 minimum and the 440×440 maximum set below.
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                m_TypeForm.MaximumSize = new Size(440, 440);
                m_TypeForm.MinimumSize = new Size(50, 50);
            }
            return m_TypeForm;
        }
        #endregion //GetTypeForm()

        #region GetDeviceForm()
        public override Control GetDeviceForm()
        {
            // While locked, returns null before the cached form is created or handed out.
            if (FormLocked)
            {
                return null;
            }
            if (m_Form == null)
            {
                m_Form = new DeviceConfigForm(this);
                m_Form.AddTabPage(DeviceBase.m_TabSummaryCaption);
                // In lite mode only the summary tab is added. This matches InitConfigData, which
                // creates no data-mode, port-name or event data in lite mode.
                if (!SelnoviaWork.GetInstance().LiteMode)
                {
                    m_Form.AddTabPage(DeviceBase.m_TabSystemCaption);
                    m_Form.AddTabPage(DeviceBase.m_TabAccessibleCaption);
                    m_Form.AddTabPage(m_TabEventCaption);
                    m_Form.AddTabPage(DeviceBase.m_TabMonitorCaption);
                }

                // Called only after every tab page has been added, and only when the form is first
                // built.
                m_Form.SetFormData();
            }
            return m_Form;
        }
        #endregion //GetDeviceForm()

        #region GetForm
        public override Control GetForm(string caption)
        {
            // A plain string comparison with the static caption, so the match depends on the
            // caption that language loading produced.
            if (caption == m_TabEventCaption)
            {
                if (m_EventForm == null)
                {
                    m_EventForm = new DeviceEventConfigForm(this);
                    // m_EventInfos is assigned in InitConfigData, and only when lite mode is off.
                    m_EventForm.SetFormData(m_EventInfos);
                    // The form is registered only on the path that creates it, so it appears once
                    // in m_ConfigForms.
                    m_ConfigForms.Add(m_EventForm);
                }
                return m_EventForm;
            }
            else
                return base.GetForm(caption);
        }
        #endregion//GetForm

        #region GetComPortForm
        public override ConfigDataBaseForm GetComPortForm(int index)
        {
            if (FormLocked)
            {
                return null;
            }
            // One container form is kept per port index and reused on later calls.
            if (m_SingleComPortForms[index] == null)
            {
                m_SingleComPortForms[index] = new SingleComPortConfigContainerForm(this);
                SingleComPortConfigContainerForm form = (SingleComPortConfigContainerForm)m_SingleComPortForms[index];
                form.AddTabPage(DeviceBase.m_TabComPortBasicCaption);
                form.AddTabPage(DeviceBase.m_TabComPortOperationCaption);
                form.SetFormData(index);

                // The handler is attached only when the form is created, so repeated calls do not
                // subscribe it twice.
                form.ApplyAllPort += HandleApplyAllPorts;
            }
            return m_SingleComPortForms[index];
        }//GetComPortForm
        #endregion

        #region GetEthPortFormTabPage
        public override ConfigDataBaseForm GetEthPortFormTabPage(string caption, int index)
        {
            // Only the basic Ethernet caption is handled here; any other caption returns null.
            if (caption == DeviceBase.m_TabEthPortBasicCaption)
            {
                if (m_EthBasicForm[index] == null)
                {
                    m_EthBasicForm[index] = new SingleEthernetConfigForm(this);
                    // The form is filled from the shared system info, together with the port
                    // index.
                    m_EthBasicForm[index].SetFormData(m_SysInfo, index);
                    m_ConfigForms.Add(m_EthBasicForm[index]);
                }
                return m_EthBasicForm[index];
            }
            return null;
        }
        #endregion

        #region Config Data
        protected override void InitConfigData()
        {
            base.InitConfigData();
            if (!SelnoviaWork.GetInstance().LiteMode)
            {
                // One data-mode object covers all eight serial ports. The cast below sets
                // MessageVersion through the ConfigDataBase view of it.
                m_DataModeInfos = new PortDataModeInfoV2(ComPortAmount, false);
                m_ConfigData.Add(m_DataModeInfos);
                ((ConfigDataBase)m_DataModeInfos).MessageVersion = 256;
                // Port names are grouped in blocks of eight, and integer division gives the number
                // of blocks. With 8 ports, 8/8 = 1, so the loop runs once with i = 0 and creates
                // PortNameInfoV2(0, 8), covering ports 0 to 7.
                for (int i = 0; i < (ComPortAmount /8); i++)
				{
                    m_PortNameInfos[i] = new PortNameInfoV2(i*8, ComPortAmount);
                    m_ConfigData.Add(m_PortNameInfos[i]);
                }
				
                // This is the object that GetForm later passes to the event form.
                m_EventInfos = new PortEventInfoV2(ComPortAmount);
                m_ConfigData.Add(m_EventInfos);
            }
        } //InitConfigData()
        #endregion //Config Data
        #endregion //override
    }
}
