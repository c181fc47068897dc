/*
 * Describes one serial-to-Ethernet gateway model to the configuration framework: one serial port,
 * one Ethernet port, and no LAN, fiber, SFP or combo ports. Pictures and the tree node live in
 * static fields, so every instance shares them. InitConfigData builds the default settings with
 * the serial port in mode 4. The serial-port pages are created on first request and cached per
 * port. The mode label is matched by its localized text, so LoadLanguage must have run before a
 * page is requested for the label to match what the pages compare against.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ObdaTia;           /* 使用 DeviceBase & ConfigDataBase */
using SelviRo;
using SelbeVex;               /* 使用 Common */
using JALBEBEXConfigNew;            /* 使用 ConfigData */
using JALBEBEXConfigOld;            /* 使用 ConfigData */

namespace ADAM4572Old {

	public class DeviceADAM4572 : DeviceBaseOld{
		/*******************************************************
		 * Setting Device Type Information                     *
		 * ---------------------------------------------------- *
		 *  DEVICETYPE				- must be UNIQUE !!    *
		 *  DEVICETYPENAME			- same as port display *
		 *  ComPortAmount			- com port amount      *
		 *******************************************************/
		private const ushort DEVICETYPE = 0x4572;   /* ADAM-4572 type */
		private const string DEVICETYPENAME = "ADAM-4572";
		private static readonly ushort DEVICEGROUP = 0x0;		/*ADAM*/
		/*******************************************************
		 * common attribute                                    *
		 *******************************************************/
		private static TreeNode m_TypeNode = new TreeNode("ADAM-4572");
		/// <summary>
		/// These static caches are filled on first use and then reused by all instances.
		/// </summary>
		private static Bitmap m_NodeIcon = null;
		private static Bitmap m_PinPicture = null;
		private static PictureBox m_TypeForm = null;

		/// <summary>
		/// Static, so LoadLanguage replaces this text for every instance at once.
		/// </summary>
		private static string m_OperationModeModbusStr = "Modbus Mode";

		/// <summary>
		/// Holds one Modbus settings form per serial port; GetComPortOperationForm fills each slot
		/// on first request.
		/// </summary>
		private PortModbusModeConfigFormV1[] m_PortModbusModeConfigFormV1;

		public DeviceADAM4572() {
			// The array is sized from ComPortAmount, which is 1, so 0 is the only valid port index
			// here; any other index throws IndexOutOfRangeException.
			m_PortModbusModeConfigFormV1 = new PortModbusModeConfigFormV1[ComPortAmount];
		} // DeviceADAM4572


		/*****************************************************************************
		 * common function (只做旧型設備需做事項)                                     *
		 *****************************************************************************/
		public override ushort DeviceGroup {
			get {
				return (DEVICEGROUP);
			} // get
		} // DeviceGroup

		public override ushort DeviceType {
			get {
				return (DEVICETYPE);
			} // get
		} // DeviceType

		public override string DeviceTypeName {
			get {
				return  (DEVICETYPENAME);
			} // get
		} // DeviceTypeName

		public override ushort LanPortAmount {
			get {
				return 0;
			} // get
		} // LanPortAmount

		public override ushort EthRealAmount {
			get {
				return 1;
			} // get
		} // EthRealAmount

		public override ushort EthPortAmount {
			get {
				return 1;
			} // get
		} // EthPortAmount

		public override ushort ComPortAmount {
			get {
				return 1;
			} // get
		} // ComPortAmount

		public override ushort FiberPortAmount {
			get {
				return 0;
			} // get
		} // FiberPortAmount

		public override ushort SFPPortAmount {
			get {
				return 0;
			} // get
		} // SFPPortAmount

		/*****************************************************************************
		 * 這份 DeviceBase 只做考量之項目                                            *
		 *****************************************************************************/
		public override ushort ComboPortAmount {
			get {
				return 0;
			} // get
		} // ComboPortAmount

		public override TreeNode TypeNode {
			get {
				return (m_TypeNode);
			} // get
		} // TypeNode

		public override Bitmap NodeIcon {
			get {
				// Bitmap(Type, string) loads an embedded resource whose name is scoped by this
				// type's namespace.
				if (m_NodeIcon == null)
					m_NodeIcon = new Bitmap(this.GetType(),"images.ADAM-4572.ico");
				return (m_NodeIcon);
			} //get
		} // NodeIcon

		public override Bitmap PinPicture {
			get {
				if (m_PinPicture == null)
					m_PinPicture = new Bitmap(this.GetType(),"images.PIN-ADAM4572.JPG");
				return (m_PinPicture);
			} // get
		} // PinPicture

		public override bool SupportVirtualCOM {
			get {
				return (false);
			} // get
		} // SupportVirtualCOM



		/// <summary>
		/// Each call returns a new instance, but the static pictures, tree node and mode text stay
		/// shared.
		/// </summary>
		public override DeviceBase FactoryMethod() {
			return (new DeviceADAM4572());
		} // FactoryMethod

		// 顯示語系設定
		protected override void LoadLanguage() {
			base.LoadLanguage();
			// Runs after the base class has loaded its strings and passes the current text as the
			// argument to GetString.
			m_OperationModeModbusStr   = DeviceBase.m_LanguageDataNode["m_OperationModeModbusStr"].GetString(m_OperationModeModbusStr);
		} // LoadLanguage


		/*****************************************************************************
		 * 初始化每個 Port 的設定資料                                                     *
		 *****************************************************************************/
		protected override void InitConfigData() {
			m_SysInfoV1 = new SysInfoV1(false);
			m_ConfigData.Add(m_SysInfoV1);

			m_EthInfoV1 = new EthInfoV1();
			m_ConfigData.Add(m_EthInfoV1);


			// PortInfo part
			m_PortBaseInfoV1 = new PortBaseInfoV1((uint)ComPortAmount);
			// Every serial port starts in mode 4. The same value also goes into FlagPortMode.
			foreach (SinglePortBaseInfoV1 TempPort in m_PortBaseInfoV1.BaseInfo) {
				TempPort.FlagPortMode = 4;
				TempPort.PortMode = 4;  // DRIVER_ADAM_PORT_MODE_MODBUS
			} // foreach
			m_ConfigData.Add(m_PortBaseInfoV1);


			// DevInfo part
			m_DevInfoV1 = new DevInfoV1(false);
			// Cleared here, before the object is added to the shared configuration list.
			m_DevInfoV1.HasAccessibleList = false;
			m_ConfigData.Add(m_DevInfoV1);
		} // InitConfigData


		/*******************************************************
		 * Get device type form                                *
		 *******************************************************/
		public override Control GetTypeForm() {
			// Only one PictureBox is built and every caller gets the same control. Zoom scaling
			// keeps it between 50x50 and 440x440 pixels.
			if (m_TypeForm == null) {
				m_TypeForm = new PictureBox();
				m_TypeForm.Image = new Bitmap(this.GetType(),"images.ADAM-4572.jpg");
				m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
				m_TypeForm.MaximumSize = new Size(440,440);
				m_TypeForm.MinimumSize = new Size( 50, 50);
			} // if
			return (m_TypeForm);
		} // GetTypeForm

		/*******************************************************
		 * Get the Serial Port TabPage                         *
		 *******************************************************/
		public override ConfigDataBaseForm GetComPortFormTabPage(String caption,int index) {
			// Compares against the base class's shared caption. Other captions fall through to the
			// base implementation.
			if (caption == DeviceBase.m_TabComPortOperationCaption) {
				if (m_PortOperationConfigForm[index] == null) {
					m_PortOperationConfigForm[index] = new PortOperationConfigForm(this);
					// This label must be the same string that GetComPortOperationForm compares
					// against.
					m_PortOperationConfigForm[index].AddMode(m_OperationModeModbusStr);
					// The null is cast to PortBaseInfoV2 so the right SetFormData overload is
					// chosen.
					m_PortOperationConfigForm[index].SetFormData((PortBaseInfoV2)null,index);
					// The null check above ensures each form is added to m_ConfigForms only once.
					m_ConfigForms.Add(m_PortOperationConfigForm[index]);
				}// if
				return m_PortOperationConfigForm[index];
			} // if
			return (base.GetComPortFormTabPage(caption,index));
		} // GetComPortFormTabPage

		public override string GetComPortOperationModeString(int index) {
			// Reads m_PortBaseInfoV1, which InitConfigData fills. For example, PortMode 4 gives
			// the localized Modbus text; any other value is left to the base class.
			if (m_PortBaseInfoV1.BaseInfo[index].PortMode == 4)
				return m_OperationModeModbusStr;
			else
				return (base.GetComPortOperationModeString(index));
		} // GetComPortOperationModeString

		public override ConfigDataBaseForm GetComPortOperationForm(int index,string mode) {
			// Matches only when the mode is exactly the current localized label.
			if (mode == m_OperationModeModbusStr) {
				if (m_PortModbusModeConfigFormV1[index] == null) {
					m_PortModbusModeConfigFormV1[index] = new PortModbusModeConfigFormV1(this);
					// The form is bound to the same m_PortBaseInfoV1 and m_DevInfoV1 objects that
					// are stored in m_ConfigData.
					m_PortModbusModeConfigFormV1[index].SetFormData(m_PortBaseInfoV1,m_DevInfoV1,index);
					m_ConfigForms.Add(m_PortModbusModeConfigFormV1[index]);
				}// if
				return m_PortModbusModeConfigFormV1[index];
			}
			else
				return (base.GetComPortOperationForm(index, mode));
		} // GetComPortOperationForm
	} // DeviceADAM4572
} // Namespace
