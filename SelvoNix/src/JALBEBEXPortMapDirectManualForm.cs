/*
 * A dialog that maps one serial port on a networked device to a free host COM port, addressed
 * either by one or two IP addresses or, for device types with RVCOM support, by one or two MAC
 * addresses. SetFormData must run before anything else: it stores the device manager and the port
 * manager singleton, then OnResetFormData fills the device-type list with types that support
 * virtual COM and the list of unused host COM ports. Choosing a device type rebuilds the device
 * port list and shows or hides the second address row, and the mode checkbox switches input
 * between the IP and MAC boxes. btMap_Click validates and parses the inputs into fields, rejects
 * address/port pairs that already have two mappings, disables the controls and starts
 * MapComPortThread. That worker builds a HostComPortInfo from the device type's defaults, asks the
 * port manager to map it, then re-enables the controls, refreshes the lists and reports the result
 * through the thread-marshalling SetControl path.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data;

using SelbeVex;
using ObdaTia;

namespace SelvoNix
{
    public class JALBEBEXPortMapDirectManualForm : SelnoviaFormBase
    {
        /// <summary>
        /// Used by SetbtMapEnable to re-post itself onto the UI thread with its bool argument.
        /// </summary>
        public delegate void SetbtMapEnableEventHandler(bool enable);

        /// <summary>
        /// Static, and reached through the overridden properties below, so every instance of this
        /// form shares the same three nodes.
        /// </summary>
        protected static SelnoviaDataNode m_LanguageDataNode;
        protected static SelnoviaDataNode m_LayoutDataNode;
        protected static SelnoviaDataNode m_ResourceDataNode;

        private DeviceManager m_DeviceManager;
        private LocalSerialPortManager m_LSPM;
        /// <summary>
        /// Once any mapping made through this form reports that a reboot is needed, this stays
        /// true; MapComPortThread only ORs into it.
        /// </summary>
        private bool m_RebootRequired;
        private ushort m_DeviceType = 0;
        /// <summary>
        /// One-based device port number, parsed from the cbDevicePort item text in btMap_Click.
        /// </summary>
        private int m_DevicePort = 0;
        /// <summary>
        /// Host COM number, parsed from the cbSystemPort item text in btMap_Click.
        /// </summary>
        private int m_SystemPort = 0;

        /// <summary>
        /// The default English texts. They are static, so the localized text that the constructor
        /// assigns stays in place for later instances. Tokens such as %SystemPort% are filled in
        /// with string.Replace when a message is built.
        /// </summary>
        private static string m_Message1 = "No available system com port left";
        private static string m_Message2 = "Mapping is failed";
        private static string m_Message3 = "Service is unable to restart. Mapping is failed";
        private static string m_Message4 = "System COM%SystemPort% has been mapped to \n%DeviceName% Address %IPAddress1%";
        private static string m_Message5 = " and Address %IPAddress2%";
        private static string m_Message6 = " port %DevicePort%";
        private static string m_Message7 = "\nYou have to restart the system before using the mapped COM port.";
        private static string m_Message8 = "Internal Program Error! Please report this problem.";
        private static string m_Message9 = "Please wait system to finish mapping COM port";
        private static string m_Message10 = "The device Address %IPAddress% serial port %DevicePort% has been mapped to ";
        private static string m_Message11 = "Can't map more";
        private static string m_Message12 = "System reboot is required before using new mapped ports";
        private static string m_Message13 = "Not allow empty value";
        private static string m_MsgVcomWarning = "Please stop all handing to Virtual COM Port";

        /// <summary>
        /// Prefix of every cbDevicePort item. btMap_Click strips m_Port.Length characters to read
        /// the number, so the item text and the parse must use the same value.
        /// </summary>
        private static string m_Port = "Port ";

        /// <summary>
        /// When true, MapComPortThread runs a SelnoviaInstallDriver for the whole duration of the
        /// mapping call.
        /// </summary>
        private bool m_AutomaticAnswerInstallation = true;
		/// <summary>
		/// btMap_Click refreshes only the pair that matches the current mode. The other pair keeps
		/// its earlier value and is still copied into the mapping item.
		/// </summary>
		private string m_Addr1 = string.Empty;
		private string m_Addr2 = string.Empty;
        private MACAddress m_Mac1 = new MACAddress();
        private MACAddress m_Mac2 = new MACAddress();
		private ErrorProvider errorProvider = new ErrorProvider();

		#region Windows Form Designer generated code
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ComboBox cbDevicePort;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label labIP1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.ComboBox cbSystemPort;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button btMap;
        private System.Windows.Forms.Button btClose;
        private System.Windows.Forms.CheckBox cbAutoReconnect;
        private System.Windows.Forms.TextBox tbMessage;
        private System.Windows.Forms.Label labIP2;
        private SelbeVex.MaskedTextBox mtbIP2;
        private SelbeVex.MaskedTextBox mtbIP1;
        private ComboBox cbDeviceType;
        private SelbeVex.MaskedTextBox mtbMac1;
        private Label labMac1;
        private CheckBox cbMode;
        private SelbeVex.MaskedTextBox mtbMac2;
        private Label labMac2;

#endregion


        /// <summary>
        /// Forwards to the main constructor with automatic install answering turned on.
        /// </summary>
        public JALBEBEXPortMapDirectManualForm() : this(true)
        {
            
        }

        public JALBEBEXPortMapDirectManualForm(bool automaticanswerinstallation)
		{
            InitializeComponent();

            // Runs before the lookups below, which read m_LanguageDataNode.
            base.LoadDataNode("JALBEBEXPortMapDirectManualForm");

            // Each lookup is passed the current text, which on first construction is the English
            // default above.
            m_Message1 = m_LanguageDataNode["Message1"].GetString(m_Message1);
            m_Message2 = m_LanguageDataNode["Message2"].GetString(m_Message2);
            m_Message3 = m_LanguageDataNode["Message3"].GetString(m_Message3);
            m_Message4 = m_LanguageDataNode["Message4"].GetString(m_Message4);
            m_Message5 = m_LanguageDataNode["Message5"].GetString(m_Message5);
            m_Message6 = m_LanguageDataNode["Message6"].GetString(m_Message6);
            m_Message7 = m_LanguageDataNode["Message7"].GetString(m_Message7);
            m_Message8 = m_LanguageDataNode["Message8"].GetString(m_Message8);
            m_Message9 = m_LanguageDataNode["Message9"].GetString(m_Message9);
            m_Message10 = m_LanguageDataNode["Message10"].GetString(m_Message10);
            m_Message11 = m_LanguageDataNode["Message11"].GetString(m_Message11);
            m_Message12 = m_LanguageDataNode["Message12"].GetString(m_Message12);
            m_Message13 = m_LanguageDataNode["Message13"].GetString(m_Message13);
            m_Port = m_LanguageDataNode["m_Port"].GetString(m_Port);
            m_MsgVcomWarning = m_LanguageDataNode["m_MsgVcomWarning"].GetString(m_MsgVcomWarning);
	
            m_AutomaticAnswerInstallation = automaticanswerinstallation;

            // Error icons from the empty-field check stay steady instead of blinking.
            errorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            this.AdjustLocation(this.cbMode, this.cbAutoReconnect, LocationOffset.Right, 10);
        }

        public override SelnoviaDataNode LanguageDataNode
        {
            get { return m_LanguageDataNode; }
            set { m_LanguageDataNode = value; }
        }

        public override SelnoviaDataNode LayoutDataNode
        {
            get { return m_LayoutDataNode; }
            set { m_LayoutDataNode = value; }
        }

        public override SelnoviaDataNode ResourceDataNode
        {
            get { return m_ResourceDataNode; }
            set { m_ResourceDataNode = value; }
        }

        /// <summary>
        /// Must be called before the form is shown, because every handler below dereferences
        /// m_DeviceManager or m_LSPM.
        /// </summary>
        public void SetFormData(DeviceManager deviceManager)
        {
            m_DeviceManager = deviceManager;
            m_LSPM = LocalSerialPortManager.GetInstance();

            OnResetFormData();
        }

        public void OnResetFormData()
        {
            // MapComPortThread calls this from a worker thread, so the call is re-posted to the UI
            // thread and this invocation returns at once.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new NoArgsEventHandler(OnResetFormData));
                return;
            }

            // Remembers the current type so that a refresh after a mapping keeps the user's
            // choice. If that name is no longer listed, the check below falls back to the first
            // item.
            string selectedItem = null;
            if (this.cbDeviceType.SelectedItem != null)
            {
                selectedItem = (string)this.cbDeviceType.SelectedItem;
            }

            this.cbDeviceType.Items.Clear();

            foreach (ushort deviceType in m_DeviceManager.GetSupportDeviceType)
            {
                DeviceBase deviceItem = m_DeviceManager.GetTypeByID(deviceType);

                if ((deviceItem != null) && (deviceItem.SupportVirtualCOM))
                {
                    // Only the display name is stored. cbDeviceType is sorted, so order follows
                    // the name, and later code maps the name back to a type with GetTypeByName.
                    this.cbDeviceType.Items.Add((deviceItem.DeviceTypeName));
                }
            }

            if (selectedItem != null)
            {
                this.cbDeviceType.SelectedItem = selectedItem;
            }
            if ((this.cbDeviceType.Items.Count > 0) && (this.cbDeviceType.SelectedIndex == -1))
            {
                this.cbDeviceType.SelectedIndex = 0;
            }

            // Free host COM numbers. Each item is written as "COM " plus the number, and
            // btMap_Click strips those four characters to parse it: "COM 7" gives 7.
            ArrayList com_list = m_LSPM.GetUnusedComPortIndex();

            this.cbSystemPort.Items.Clear();

            foreach (uint i in com_list)
            {
                this.cbSystemPort.Items.Add("COM " + i);
            }
            // With no free port the dialog closes. This also happens when the refresh after a
            // mapping finds that the last free port has just been used.
            if (com_list.Count == 0)
            {
                MessageBox.Show(m_Message1);
                this.Close();
            }
            else
                this.cbSystemPort.SelectedIndex = 0;
        }

        /// <summary>
        /// Marshals onto the target control's own thread before changing it. Only the Text and
        /// Enabled attributes are acted on, and any other attribute is ignored.
        /// </summary>
        protected virtual void SetControl(object sender, SetControlEventArgs e)
        {
            if (e.Control.InvokeRequired)
            {
                e.Control.BeginInvoke(new SetControlEventHandler(SetControl), new object[] { sender, e });
                return;
            }
            switch (e.Attribute)
            {
                case ControlAttributes.Text:
                    e.Control.Text = e.StringValue;
                    break;
                case ControlAttributes.Enabled:
                    e.Control.Enabled = e.BooleanValue;
                    break;
            }
        }

        private void btMap_Click(object sender, EventArgs e)
        {
            // Only the first address of the active mode is required. The second box may stay
            // empty, and the error mark on the first box is cleared once it has text.
            if (this.cbMode.Checked)
            {
                if (this.mtbMac1.Text.Length == 0)
                {
                    this.errorProvider.SetError(this.mtbMac1, m_Message13);
                    mtbMac1.Focus();
                    return;
                }
                else
                {
                    this.errorProvider.SetError(this.mtbMac1, string.Empty);
                }
            }
            else
            {
                if (this.mtbIP1.Text.Length == 0)
                {
                    this.errorProvider.SetError(this.mtbIP1, m_Message13);
                    this.mtbIP1.Focus();
                    return;
                }
                else
                {
                    this.errorProvider.SetError(this.mtbIP1, string.Empty);
                }
            }

            // Any parse or lookup failure in this block is logged and shown, and the method
            // returns before any control is disabled or the thread is started.
            try
            {
                if (this.cbMode.Checked)
                {
                    // An unparsable MAC text throws here and ends up in the catch below.
                    m_Mac1 = MACAddress.Parse(this.mtbMac1.Text);
                    if (this.mtbMac2.Text.Length != 0)
                    {
                        m_Mac2 = MACAddress.Parse(this.mtbMac2.Text);
                    }
                    else
                    {
                        // An empty second MAC box stores a default MACAddress rather than keeping
                        // the previous value.
                        m_Mac2 = new MACAddress();
                    }
                }
                else
                {
                    m_Addr1 = this.mtbIP1.Text.ToString();
                    if (this.mtbIP2.Text.Length != 0)
                    {
                        m_Addr2 = this.mtbIP2.Text.ToString();
                    }
                    else
                    {
                        m_Addr2 = string.Empty;
                    }
                }

				// Removes the localized prefix: with m_Port "Port " the item "Port 2" gives
				// Substring(5) = "2", which parses to 2.
				m_DevicePort = int.Parse(((string)this.cbDevicePort.SelectedItem).Substring(m_Port.Length));
				// The four characters skipped are "COM ", matching the item format written in
				// OnResetFormData.
				m_SystemPort = int.Parse(((string)this.cbSystemPort.SelectedItem).Substring(4));
                DeviceBase d = m_DeviceManager.GetTypeByName((string)this.cbDeviceType.SelectedItem);

                // The name came from the same device manager, so a failed lookup is reported as an
                // internal program error.
                if (d == null)
                {
                    MessageBox.Show(m_Message8);
                    return;
                }

                m_DeviceType = d.DeviceType;

                // Refuses the mapping before any work starts if the address and port already have
                // two host ports.
                if (this.cbMode.Checked)
                {
                    if (!CheckCanMap(m_Mac1, m_Mac2, m_DevicePort))
                        return;
                }
                else
                {
                    if (!CheckCanMap(m_Addr1, m_Addr2, m_DevicePort))
                        return;
                }
				string msg = "Mapping Address " + m_Addr1 + " and Address " + m_Addr2 + " Port " + m_DevicePort.ToString() 
		                    + " to system serial COM" + m_SystemPort.ToString();
                SelnoviaLog.WriteLog(MsgLevel.Log, msg, this.ToString());
            }

			catch (Exception ex)
			{
                SelnoviaLog.WriteLog(MsgLevel.Error, ex.Message, this.ToString());
                MessageBox.Show(ex.Message);
                return;
			}

            // Controls are disabled before the worker starts, so the fields it reads cannot be
            // changed and a second mapping cannot be started. Close is disabled too.
            SetbtMapEnable(false);

            SetMessage(m_Message9);

            // The worker reads the fields set above; it is not marked as a background thread.
            Thread thread = new Thread(new ThreadStart(this.MapComPortThread));
            thread.Name = "ManualDirectMappingFormThread";
            thread.Start();
        }

        private void btClose_Click(object sender, EventArgs e)
        {
            // Warns only if some mapping made in this dialog's lifetime asked for a reboot.
            if (m_RebootRequired)
            {
                MessageBox.Show(m_Message12);
            }
            this.Close();
        }

        private void cbDeviceType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The port list is cleared first, so a null or unknown type leaves it empty.
            this.cbDevicePort.Items.Clear();

            string s = (string)this.cbDeviceType.SelectedItem;
            if (s == null)
                return;
            DeviceBase d = m_DeviceManager.GetTypeByName(s);
            if (d == null)
                return;

            // MAC boxes appear only for RVCOM-capable types. They start disabled because the mode
            // checkbox is reset to unchecked at the end of this method.
            this.labMac1.Visible = this.mtbMac1.Visible = d.SupportRVCOM;
            this.labMac1.Enabled = this.mtbMac1.Enabled = false;
            this.labIP1.Visible = this.mtbIP1.Visible = true;
            this.labIP1.Enabled = this.mtbIP1.Enabled = true;
            // The second address row is shown only for device types with more than one Ethernet
            // port.
            if (d.EthPortAmount > 1)
            {
                this.labMac2.Visible = this.mtbMac2.Visible = d.SupportRVCOM;
                this.labMac2.Enabled = this.mtbMac2.Enabled = false;
                this.labIP2.Visible = this.mtbIP2.Visible = true;
                this.labIP2.Enabled = this.mtbIP2.Enabled = true;
            }
            else
            {
                this.labMac2.Visible = this.mtbMac2.Visible = false;
                this.labMac2.Enabled = this.mtbMac2.Enabled = false;
                this.labIP2.Visible = this.mtbIP2.Visible = false;
                this.labIP2.Enabled = this.mtbIP2.Enabled = false;
            }

            // Builds one-based items; for example, a ComPortAmount of 4 gives "Port 1" to "Port
            // 4".
            for (int i = 0; i < ((int)d.ComPortAmount); i++)
            {
                this.cbDevicePort.Items.Add(m_Port + (i + 1));
            }

            if (this.cbDevicePort.Items.Count > 0)
                this.cbDevicePort.SelectedIndex = 0;

            // The mode option exists only for RVCOM-capable types and always returns to IP mode
            // when the type changes.
            this.cbMode.Visible = this.cbMode.Enabled = d.SupportRVCOM;
            this.cbMode.Checked = false;
        }

        /// <summary>
        /// Moves input between the MAC and IP boxes. The second row is touched only when mtbMac2 is
        /// visible, that is, for an RVCOM-capable type with more than one Ethernet port.
        /// </summary>
        private void cbMode_CheckedChanged(object sender, EventArgs e)
        {
            if (this.cbMode.Checked)
            {
                this.labMac1.Enabled = this.mtbMac1.Enabled = true;
                this.labIP1.Enabled = this.mtbIP1.Enabled = false;
                if (this.mtbMac2.Visible)
                {
                    this.labMac2.Enabled = this.mtbMac2.Enabled = true;
                    this.labIP2.Enabled = this.mtbIP2.Enabled = false;
                }
            }
            else
            {
                this.labMac1.Enabled = this.mtbMac1.Enabled = false;
                this.labIP1.Enabled = this.mtbIP1.Enabled = true;
                if (this.mtbMac2.Visible)
                {
                    this.labMac2.Enabled = this.mtbMac2.Enabled = false;
                    this.labIP2.Enabled = this.mtbIP2.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Goes through SetControl so the worker thread can call it safely.
        /// </summary>
        private void SetMessage(string msg)
        {
            this.SetControl(this, new SetControlEventArgs(this.tbMessage, ControlAttributes.Text, msg));
        }

        /// <summary>
        /// Marshals itself onto cbDeviceType's thread. It then looks up the selected type to decide
        /// whether the second address boxes exist for this device.
        /// </summary>
        private void SetbtMapEnable(bool enable)
        {
            if (this.cbDeviceType.InvokeRequired)
            {
                this.cbDeviceType.BeginInvoke(new SetbtMapEnableEventHandler(this.SetbtMapEnable), enable);
                return;
            }

			string s = (string)this.cbDeviceType.SelectedItem;
			DeviceBase d = m_DeviceManager.GetTypeByName(s);

            this.SetControl(this, new SetControlEventArgs(this.btMap, ControlAttributes.Enabled, enable));
            this.SetControl(this, new SetControlEventArgs(this.cbDeviceType, ControlAttributes.Enabled, enable));
            // When re-enabling, only the boxes of the active mode come back. For example, with
            // cbMode checked, mtbIP1 gets enable && false, so it stays disabled.
            this.SetControl(this, new SetControlEventArgs(this.mtbIP1, ControlAttributes.Enabled, enable && !this.cbMode.Checked));
            this.SetControl(this, new SetControlEventArgs(this.mtbMac1, ControlAttributes.Enabled, enable && this.cbMode.Checked));
            if (d.EthPortAmount > 1)
            {
                this.SetControl(this, new SetControlEventArgs(this.mtbIP2, ControlAttributes.Enabled, enable && !this.cbMode.Checked));
                this.SetControl(this, new SetControlEventArgs(this.mtbMac2, ControlAttributes.Enabled, enable && this.cbMode.Checked));
            }
            this.SetControl(this, new SetControlEventArgs(this.cbDevicePort, ControlAttributes.Enabled, enable));
            this.SetControl(this, new SetControlEventArgs(this.cbSystemPort, ControlAttributes.Enabled, enable));
            this.SetControl(this, new SetControlEventArgs(this.cbAutoReconnect, ControlAttributes.Enabled, enable));
            this.SetControl(this, new SetControlEventArgs(this.cbMode, ControlAttributes.Enabled, enable));
            // Close is locked together with Map, so the dialog cannot be closed while a mapping
            // runs.
            this.SetControl(this, new SetControlEventArgs(this.btClose, ControlAttributes.Enabled, enable));
        }

		/// <summary>
		/// Asks the port manager which host COM numbers already map this address pair and device
		/// port. Two or more means the limit is reached: for the list 3, 5 the message ends "COM3,
		/// COM5", because Substring removes the final ", ". A null list or one with fewer than two
		/// entries allows the mapping.
		/// </summary>
		private bool CheckCanMap(string addr1, string addr2, int port)
		{
			LocalSerialPortManager localSerialPortManager = LocalSerialPortManager.GetInstance();
			ArrayList mappedIndex = localSerialPortManager.GetMappedIndex(addr1, addr2, port);

			if ((mappedIndex != null) && (mappedIndex.Count >= 2))
			{
				string errMsg = m_Message10.Replace("%IPAddress%", addr1.ToString());
				errMsg = errMsg.Replace("%DevicePort%", port.ToString());
				foreach (uint n in mappedIndex)
				{
					errMsg += "COM" + n + ", ";
				}
				errMsg = errMsg.Substring(0, errMsg.Length - 2);
				MessageBox.Show(errMsg,
					m_Message11,
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);
				return false;
			}
			
			return true;
		}

        /// <summary>
        /// Same check for MAC mode. The first MAC is placed into the %IPAddress% token of the same
        /// message.
        /// </summary>
        private bool CheckCanMap(MACAddress mac1, MACAddress mac2, int port)
        {
            LocalSerialPortManager localSerialPortManager = LocalSerialPortManager.GetInstance();
            ArrayList mappedIndex = localSerialPortManager.GetMappedIndex(mac1, mac2, port);

            if ((mappedIndex != null) && (mappedIndex.Count >= 2))
            {
                string errMsg = m_Message10.Replace("%IPAddress%", mac1.ToString());
                errMsg = errMsg.Replace("%DevicePort%", port.ToString());
                foreach (uint n in mappedIndex)
                {
                    errMsg += "COM" + n + ", ";
                }
                errMsg = errMsg.Substring(0, errMsg.Length - 2);
                MessageBox.Show(errMsg,
                    m_Message11,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return false;
            }

            return true;
        }

		private void MapComPortThread()
		{
            Thread.Sleep(100);

            SelnoviaInstallDriver selnoviaInstallDriver = null;
            // The installer helper is started only when automatic answering was requested, and is
            // stopped right after MapComPort returns.
            if (m_AutomaticAnswerInstallation)
            {
                selnoviaInstallDriver = new SelnoviaInstallDriver();
                selnoviaInstallDriver.Start();
            }

            string portName = "COM" + m_SystemPort.ToString();

            // Timeouts, delays and the default serial settings are copied from the selected device
            // type, so the new port starts with that type's defaults.
            DeviceBase d = m_DeviceManager.GetTypeByID(m_DeviceType);
            HostComPortInfo item = new HostComPortInfo(portName, (uint)m_SystemPort);
            item.Model = m_DeviceType;
            item.TcpRecvTimeout = d.TcpRecvTimeout;
            item.ConnDelay = d.ConnDelay;
            item.ConnTimeout = d.ConnTimeout;
            item.InitDelay = d.InitDelay;
            item.CloseDelay = d.CloseDelay;
            item.BaudRate = d.DefBaudrate;
            item.Parity = d.DefParity;
            item.DataBits = d.DefDataBits;
            item.StopBits = d.DefStopBits;
            item.FlowControl = d.DefFlowControl;
            item.IgnorePurge = 0;
            item.Port = (uint)m_DevicePort;
            item.Mac1 = m_Mac1;
            item.Mac2 = m_Mac2;
            item.Addr1 = m_Addr1;
            item.Addr2 = m_Addr2;
            // Both checkbox states are stored as 1 or 0.
            item.AutoConnect = (uint)(this.cbAutoReconnect.Checked ? 1 : 0);
            item.Mode = (uint)(this.cbMode.Checked ? 1 : 0);

            bool rebootRequired = false;
            // MapComPort reports through the ref argument whether this mapping needs a reboot.
            bool success = m_LSPM.MapComPort(item, ref rebootRequired);

            if (m_AutomaticAnswerInstallation)
            {
                selnoviaInstallDriver.Stop();
            }

            if (!success)
            {
                SetMessage(m_Message2);
            }
            // ORed in, so a reboot requirement from an earlier mapping is not lost.
            m_RebootRequired = m_RebootRequired || rebootRequired;

            Thread.Sleep(2000);
            // The port manager is reloaded before OnResetFormData, so the refreshed list of unused
            // COM ports reflects the new mapping.
            m_LSPM.Reload();
            // Controls are re-enabled before the refresh, and the refresh itself may close the
            // form when no free port is left.
            SetbtMapEnable(true);

            OnResetFormData();

            // On success the text is built from Message4, then the optional Message5, then
            // Message6. For system port 7 and device port 2 it reads "System COM7 has been mapped
            // to", a line break, the type name, the first address, and then " port 2".
            string tempMsg = success ? string.Empty : m_Message2;
            if (success)
            {
                tempMsg = m_Message4.Replace("%SystemPort%", m_SystemPort.ToString());
                tempMsg = tempMsg.Replace("%DeviceName%", m_DeviceManager.GetTypeNameByID(m_DeviceType));
                // The first-address token shows the MAC in RVCOM mode and the IP address
                // otherwise.
                tempMsg = tempMsg.Replace("%IPAddress1%", item.Mode == 1 ? m_Mac1.ToString() : m_Addr1.ToString());
                if (m_Addr2.Length != 0)
                {
                    tempMsg = tempMsg + m_Message5.Replace("%IPAddress2%", m_Addr2);
                }
                tempMsg = tempMsg + m_Message6.Replace("%DevicePort%", m_DevicePort.ToString());
            }
            // The reboot note is appended whenever any mapping so far needed a reboot, even if
            // this one failed.
            if (m_RebootRequired)
                tempMsg += m_Message7;
            SetMessage(tempMsg);		
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The designer container is disposed only on an explicit Dispose call, not during
			// finalization.
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.mtbMac2 = new SelbeVex.MaskedTextBox();
            this.labMac2 = new System.Windows.Forms.Label();
            this.mtbMac1 = new SelbeVex.MaskedTextBox();
            this.labMac1 = new System.Windows.Forms.Label();
            this.mtbIP2 = new SelbeVex.MaskedTextBox();
            this.mtbIP1 = new SelbeVex.MaskedTextBox();
            this.labIP2 = new System.Windows.Forms.Label();
            this.cbDevicePort = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.labIP1 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cbMode = new System.Windows.Forms.CheckBox();
            this.cbAutoReconnect = new System.Windows.Forms.CheckBox();
            this.cbSystemPort = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.btMap = new System.Windows.Forms.Button();
            this.btClose = new System.Windows.Forms.Button();
            this.tbMessage = new System.Windows.Forms.TextBox();
            this.cbDeviceType = new System.Windows.Forms.ComboBox();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(20, 14);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(64, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "Device Type";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.mtbMac2);
            this.groupBox1.Controls.Add(this.labMac2);
            this.groupBox1.Controls.Add(this.mtbMac1);
            this.groupBox1.Controls.Add(this.labMac1);
            this.groupBox1.Controls.Add(this.mtbIP2);
            this.groupBox1.Controls.Add(this.mtbIP1);
            this.groupBox1.Controls.Add(this.labIP2);
            this.groupBox1.Controls.Add(this.cbDevicePort);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.labIP1);
            this.groupBox1.Location = new System.Drawing.Point(14, 38);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(300, 164);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Device";
            // 
            // mtbMac2
            // 
            this.mtbMac2.AllowNullValue = true;
            this.mtbMac2.AutoResetDefaultValue = false;
            this.mtbMac2.ClearOnEsc = true;
            this.mtbMac2.DefaultValue = "";
            this.mtbMac2.Enabled = false;
            this.mtbMac2.EventOnEnter = false;
            this.mtbMac2.Location = new System.Drawing.Point(76, 49);
            this.mtbMac2.Masked = SelbeVex.DataMask.MacAddress;
            this.mtbMac2.MaximumValue = 2147483647;
            this.mtbMac2.MinimumValue = -2147483648;
            this.mtbMac2.Name = "mtbMac2";
            this.mtbMac2.Size = new System.Drawing.Size(200, 22);
            this.mtbMac2.TabIndex = 8;
            // 
            // labMac2
            // 
            this.labMac2.AutoSize = true;
            this.labMac2.Location = new System.Drawing.Point(6, 52);
            this.labMac2.Name = "labMac2";
            this.labMac2.Size = new System.Drawing.Size(40, 12);
            this.labMac2.TabIndex = 7;
            this.labMac2.Text = "MAC 2";
            // 
            // mtbMac1
            // 
            this.mtbMac1.AllowNullValue = true;
            this.mtbMac1.AutoResetDefaultValue = false;
            this.mtbMac1.ClearOnEsc = true;
            this.mtbMac1.DefaultValue = "";
            this.mtbMac1.Enabled = false;
            this.mtbMac1.EventOnEnter = false;
            this.mtbMac1.Location = new System.Drawing.Point(76, 21);
            this.mtbMac1.Masked = SelbeVex.DataMask.MacAddress;
            this.mtbMac1.MaximumValue = 2147483647;
            this.mtbMac1.MinimumValue = -2147483648;
            this.mtbMac1.Name = "mtbMac1";
            this.mtbMac1.Size = new System.Drawing.Size(200, 22);
            this.mtbMac1.TabIndex = 6;
            // 
            // labMac1
            // 
            this.labMac1.AutoSize = true;
            this.labMac1.Location = new System.Drawing.Point(6, 24);
            this.labMac1.Name = "labMac1";
            this.labMac1.Size = new System.Drawing.Size(40, 12);
            this.labMac1.TabIndex = 5;
            this.labMac1.Text = "MAC 1";
            // 
            // mtbIP2
            // 
            this.mtbIP2.AllowNullValue = true;
            this.mtbIP2.AutoResetDefaultValue = false;
            this.mtbIP2.ClearOnEsc = true;
            this.mtbIP2.DefaultValue = "";
            this.mtbIP2.EventOnEnter = false;
            this.mtbIP2.Location = new System.Drawing.Point(76, 105);
            this.mtbIP2.Masked = SelbeVex.DataMask.IpAddress;
            this.mtbIP2.MaximumValue = 2147483647;
            this.mtbIP2.MinimumValue = -2147483648;
            this.mtbIP2.Name = "mtbIP2";
            this.mtbIP2.Size = new System.Drawing.Size(200, 22);
            this.mtbIP2.TabIndex = 1;
            // 
            // mtbIP1
            // 
            this.mtbIP1.AllowNullValue = true;
            this.mtbIP1.AutoResetDefaultValue = false;
            this.mtbIP1.ClearOnEsc = true;
            this.mtbIP1.DefaultValue = "";
            this.mtbIP1.EventOnEnter = false;
            this.mtbIP1.Location = new System.Drawing.Point(76, 77);
            this.mtbIP1.Masked = SelbeVex.DataMask.IpAddress;
            this.mtbIP1.MaximumValue = 2147483647;
            this.mtbIP1.MinimumValue = -2147483648;
            this.mtbIP1.Name = "mtbIP1";
            this.mtbIP1.Size = new System.Drawing.Size(200, 22);
            this.mtbIP1.TabIndex = 0;
            // 
            // labIP2
            // 
            this.labIP2.AutoSize = true;
            this.labIP2.Location = new System.Drawing.Point(6, 108);
            this.labIP2.Name = "labIP2";
            this.labIP2.Size = new System.Drawing.Size(51, 12);
            this.labIP2.TabIndex = 4;
            this.labIP2.Text = "Address 2";
            // 
            // cbDevicePort
            // 
            this.cbDevicePort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDevicePort.FormattingEnabled = true;
            this.cbDevicePort.Location = new System.Drawing.Point(76, 135);
            this.cbDevicePort.Name = "cbDevicePort";
            this.cbDevicePort.Size = new System.Drawing.Size(200, 20);
            this.cbDevicePort.TabIndex = 2;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 138);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(53, 12);
            this.label3.TabIndex = 2;
            this.label3.Text = "Serial Port";
            // 
            // labIP1
            // 
            this.labIP1.AutoSize = true;
            this.labIP1.Location = new System.Drawing.Point(6, 80);
            this.labIP1.Name = "labIP1";
            this.labIP1.Size = new System.Drawing.Size(51, 12);
            this.labIP1.TabIndex = 0;
            this.labIP1.Text = "Address 1";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.cbMode);
            this.groupBox2.Controls.Add(this.cbAutoReconnect);
            this.groupBox2.Controls.Add(this.cbSystemPort);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Location = new System.Drawing.Point(14, 208);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(300, 66);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Host";
            // 
            // cbMode
            // 
            this.cbMode.AutoSize = true;
            this.cbMode.Location = new System.Drawing.Point(124, 41);
            this.cbMode.Name = "cbMode";
            this.cbMode.Size = new System.Drawing.Size(96, 16);
            this.cbMode.TabIndex = 3;
            this.cbMode.Text = "RVCOM Mode";
            this.cbMode.UseVisualStyleBackColor = true;
            this.cbMode.CheckedChanged += new System.EventHandler(this.cbMode_CheckedChanged);
            // 
            // cbAutoReconnect
            // 
            this.cbAutoReconnect.AutoSize = true;
            this.cbAutoReconnect.Checked = true;
            this.cbAutoReconnect.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbAutoReconnect.Location = new System.Drawing.Point(9, 41);
            this.cbAutoReconnect.Name = "cbAutoReconnect";
            this.cbAutoReconnect.Size = new System.Drawing.Size(99, 16);
            this.cbAutoReconnect.TabIndex = 1;
            this.cbAutoReconnect.Text = "Auto Reconnect";
            this.cbAutoReconnect.UseVisualStyleBackColor = true;
            // 
            // cbSystemPort
            // 
            this.cbSystemPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSystemPort.FormattingEnabled = true;
            this.cbSystemPort.Location = new System.Drawing.Point(76, 15);
            this.cbSystemPort.Name = "cbSystemPort";
            this.cbSystemPort.Size = new System.Drawing.Size(205, 20);
            this.cbSystemPort.TabIndex = 0;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 18);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(53, 12);
            this.label4.TabIndex = 2;
            this.label4.Text = "COM Port";
            // 
            // btMap
            // 
            this.btMap.AutoSize = true;
            this.btMap.Location = new System.Drawing.Point(38, 281);
            this.btMap.Name = "btMap";
            this.btMap.Size = new System.Drawing.Size(104, 23);
            this.btMap.TabIndex = 3;
            this.btMap.Text = "Map";
            this.btMap.UseVisualStyleBackColor = true;
            this.btMap.Click += new System.EventHandler(this.btMap_Click);
            // 
            // btClose
            // 
            this.btClose.AutoSize = true;
            this.btClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btClose.Location = new System.Drawing.Point(174, 281);
            this.btClose.Name = "btClose";
            this.btClose.Size = new System.Drawing.Size(104, 23);
            this.btClose.TabIndex = 4;
            this.btClose.Text = "Close";
            this.btClose.UseVisualStyleBackColor = true;
            this.btClose.Click += new System.EventHandler(this.btClose_Click);
            // 
            // tbMessage
            // 
            this.tbMessage.Location = new System.Drawing.Point(12, 310);
            this.tbMessage.Multiline = true;
            this.tbMessage.Name = "tbMessage";
            this.tbMessage.ReadOnly = true;
            this.tbMessage.Size = new System.Drawing.Size(300, 79);
            this.tbMessage.TabIndex = 6;
            this.tbMessage.TabStop = false;
            // 
            // cbDeviceType
            // 
            this.cbDeviceType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDeviceType.FormattingEnabled = true;
            this.cbDeviceType.Location = new System.Drawing.Point(90, 11);
            this.cbDeviceType.Name = "cbDeviceType";
            this.cbDeviceType.Size = new System.Drawing.Size(224, 20);
            this.cbDeviceType.Sorted = true;
            this.cbDeviceType.TabIndex = 0;
            this.cbDeviceType.SelectedIndexChanged += new System.EventHandler(this.cbDeviceType_SelectedIndexChanged);
            // 
            // JALBEBEXPortMapDirectManualForm
            // 
            this.AcceptButton = this.btMap;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btClose;
            this.ClientSize = new System.Drawing.Size(327, 398);
            this.ControlBox = false;
            this.Controls.Add(this.cbDeviceType);
            this.Controls.Add(this.tbMessage);
            this.Controls.Add(this.btClose);
            this.Controls.Add(this.btMap);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "JALBEBEXPortMapDirectManualForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Direct Manual Mapping Virtual Com Port";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
