/*
 * Modbus master mode page of a serial port: the Modbus protocol of the port (RTU or ASCII, in the
 * port's UsdgProto), the master's response timeout, the ASCII character timeout (on the hosted
 * PortMbusASCIITimeoutConfigForm) and the slaves on the network that the port's requests go to
 * (address, TCP port, slave ID and ID offset, as far as the device's block carries them), up to the
 * number the device allows (SinglePortMbusMasterInfoV2).
 */
using System;
using System.Net;
using System.Windows.Forms;
using SelbeVex;
using JALBEBEXConfigBase;
using JALBEBEXConfigNew;

namespace ObdaTia
{
    public class PortMbusMasterModeConfigForm : ConfigDataBaseForm
    {
        #region translatable string
        private static string m_ModeStr = "Modbus Mode";
        private static string m_TimeoutStr = "Response Timeout (ms)";
        private static string m_SlaveStr = "Slave";
        private static string m_Message1 = "Invalid number";
        private static string m_Message3 = "Invalid IP address";
        private static string m_Message4 = "The slave ID must be between 1 and 247";
        #endregion

        #region Private fields
        /// <summary>
        /// Modbus slave addresses are 1 to 247 (0 is broadcast, 248-255 are reserved).
        /// </summary>
        private const int MaxSlaveId = 247;
        private PortBaseInfoV2 m_PortInfos;
        private PortMbusMasterInfoV2 m_MbusMasterInfos;
        private SinglePortBaseInfoV2 m_ActivePortBaseInfo;
        private SinglePortMbusMasterInfoV2 m_ActiveMbusMasterInfo;
        private int m_PortIndex;
        private int m_PeerAmount;
        private TextBox[] m_PeerIPBoxes = new TextBox[0];
        private TextBox[] m_PeerPortBoxes = new TextBox[0];
        private TextBox[] m_PeerIDBoxes = new TextBox[0];
        private TextBox[] m_PeerOffsetBoxes = new TextBox[0];
        private PortMbusASCIITimeoutConfigForm m_ASCIITimeoutForm;
        private ErrorProvider m_ErrorProvider = new ErrorProvider();
        private Control m_InvalidControl;

        #region For Skin Support
        private static SelnoviaDataNode m_LanguageDataNode = null;
        private static SelnoviaDataNode m_LayoutDataNode = null;
        private static SelnoviaDataNode m_ResourceDataNode = null;
        #endregion
        #endregion

        #region Constructor
        public PortMbusMasterModeConfigForm()
            : this(null)
        {
        }

        public PortMbusMasterModeConfigForm(DeviceBase device)
            : base(device)
        {
            LoadDataNode("PortMbusMasterModeConfigForm");
            m_ModeStr = m_LanguageDataNode["ModeStr"].GetString(m_ModeStr);
            m_TimeoutStr = m_LanguageDataNode["TimeoutStr"].GetString(m_TimeoutStr);
            m_SlaveStr = m_LanguageDataNode["SlaveStr"].GetString(m_SlaveStr);
            m_Message1 = m_LanguageDataNode["Message1"].GetString(m_Message1);
            m_Message3 = m_LanguageDataNode["Message3"].GetString(m_Message3);
            m_Message4 = m_LanguageDataNode["Message4"].GetString(m_Message4);

            InitializeComponent();

            m_ErrorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
        }

        public override SelnoviaDataNode LanguageDataNode { get { return m_LanguageDataNode; } set { m_LanguageDataNode = value; } }

        public override SelnoviaDataNode LayoutDataNode { get { return m_LayoutDataNode; } set { m_LayoutDataNode = value; } }

        public override SelnoviaDataNode ResourceDataNode { get { return m_ResourceDataNode; } set { m_ResourceDataNode = value; } }
        #endregion

        #region Public methods
        public void SetFormData(PortBaseInfoV2 portInfos, PortMbusMasterInfoV2 mbusMasterInfos, int index)
        {
            m_PortInfos = portInfos;
            m_MbusMasterInfos = mbusMasterInfos;
            m_PortIndex = index;
            m_ActivePortBaseInfo = m_PortInfos.BaseInfo[m_PortIndex];
            m_ActiveMbusMasterInfo = m_MbusMasterInfos.MbusMasterInfos[m_PortIndex];
            m_ASCIITimeoutForm.SetFormData(m_MbusMasterInfos, m_PortIndex);

            OnResetFormData();

            SubscribeConfigDataChange(m_ActivePortBaseInfo);
            SubscribeConfigDataChange(m_MbusMasterInfos);
        }

        public override void OnResetFormData()
        {
            if (m_ActiveMbusMasterInfo == null)
                return;

            this.cbMode.SelectedIndex = (m_ActivePortBaseInfo.UsdgProto == (ushort)EnumModbusProtocol.ASCII) ? 1 : 0;
            this.tbTimeout.Text = m_ActiveMbusMasterInfo.MasterTimeout.ToString();
            m_ASCIITimeoutForm.OnResetFormData();

            // The slave rows follow the number the device allows, which it reports with the data.
            // The block carries the slaves' TCP ports from message version 264 and their ID offsets
            // from 260; a column it lacks is not shown and keeps the 0 of the data.
            bool withPorts = m_ActiveMbusMasterInfo.MessageVersion >= 264;
            bool withOffsets = m_ActiveMbusMasterInfo.MessageVersion >= 260;
            if (m_PeerIPBoxes.Length != m_ActiveMbusMasterInfo.MaxPeerSlaveAmount)
                CreatePeerRows(m_ActiveMbusMasterInfo.MaxPeerSlaveAmount, withPorts, withOffsets);

            for (int i = 0; i < m_PeerIPBoxes.Length; i++)
            {
                bool used = i < m_ActiveMbusMasterInfo.PeerSlaveAmount;
                IPAddress address = used ? m_ActiveMbusMasterInfo.PeerSalveIPs[i] : null;
                m_PeerIPBoxes[i].Text = (address != null) ? address.ToString() : string.Empty;
                m_PeerPortBoxes[i].Text = (used || !withPorts) ? m_ActiveMbusMasterInfo.PeerSalvePorts[i].ToString() : string.Empty;
                m_PeerIDBoxes[i].Text = used ? m_ActiveMbusMasterInfo.PeerSalveIDs[i].ToString() : string.Empty;
                m_PeerOffsetBoxes[i].Text = (used || !withOffsets) ? m_ActiveMbusMasterInfo.PeerIDOffset[i].ToString() : string.Empty;
            }
            HandleModeChanged(this, EventArgs.Empty);
            m_ErrorProvider.Clear();

            base.OnResetFormData();
        }

        public override void UpdateConfigData()
        {
            if (m_ActiveMbusMasterInfo == null)
                return;

            ushort proto = (ushort)((this.cbMode.SelectedIndex == 1) ? EnumModbusProtocol.ASCII : EnumModbusProtocol.RTU);
            if (m_ActivePortBaseInfo.UsdgProto != proto)
                m_ActivePortBaseInfo.UsdgProto = proto;

            ushort timeout = ushort.Parse(this.tbTimeout.Text.Trim());
            if (m_ActiveMbusMasterInfo.MasterTimeout != timeout)
                m_ActiveMbusMasterInfo.MasterTimeout = timeout;

            if (this.cbMode.SelectedIndex == 1 && m_ASCIITimeoutForm.IsDirty)
                m_ASCIITimeoutForm.UpdateConfigData();

            if (!IsPeerListDirty())
                return;

            // The filled rows, in their order, become the slave list; empty rows are dropped.
            int max = m_PeerIPBoxes.Length;
            IPAddress[] addresses = new IPAddress[max];
            ushort[] ports = new ushort[max];
            ushort[] ids = new ushort[max];
            short[] offsets = new short[max];
            int amount = 0;
            for (int i = 0; i < max; i++)
            {
                if (m_PeerIPBoxes[i].Text.Trim().Length == 0)
                    continue;
                addresses[amount] = IPAddress.Parse(m_PeerIPBoxes[i].Text.Trim());
                ports[amount] = ushort.Parse(m_PeerPortBoxes[i].Text.Trim());
                ids[amount] = ushort.Parse(m_PeerIDBoxes[i].Text.Trim());
                offsets[amount] = ParseOffset(m_PeerOffsetBoxes[i].Text);
                amount++;
            }
            m_ActiveMbusMasterInfo.PeerSalveIPs = addresses;
            m_ActiveMbusMasterInfo.PeerSalvePorts = ports;
            m_ActiveMbusMasterInfo.PeerSalveIDs = ids;
            m_ActiveMbusMasterInfo.PeerIDOffset = offsets;
            m_ActiveMbusMasterInfo.PeerSlaveAmount = (ushort)amount;
        }

        public override bool IsDirty
        {
            get
            {
                if (m_ActiveMbusMasterInfo == null)
                    return false;

                ushort proto = (ushort)((this.cbMode.SelectedIndex == 1) ? EnumModbusProtocol.ASCII : EnumModbusProtocol.RTU);
                return m_ActivePortBaseInfo.UsdgProto != proto
                    || this.tbTimeout.Text.Trim() != m_ActiveMbusMasterInfo.MasterTimeout.ToString()
                    || (this.cbMode.SelectedIndex == 1 && m_ASCIITimeoutForm.IsDirty)
                    || IsPeerListDirty();
            }
        }

        /// <summary>
        /// The response timeout and TCP ports are 16-bit numbers, the ASCII character timeout page
        /// checks its own entry, and every filled slave row has an IPv4 address, a port, a slave ID of 1
        /// to 247 and a numeric ID offset (empty means 0).
        /// </summary>
        public override bool CheckUserInputValidate()
        {
            if (m_ActiveMbusMasterInfo == null)
                return true;

            m_ErrorProvider.Clear();
            m_InvalidControl = null;

            ushort value;
            if (!ushort.TryParse(this.tbTimeout.Text.Trim(), out value))
                SetInvalid(this.tbTimeout, m_Message1);

            for (int i = 0; i < m_PeerIPBoxes.Length; i++)
            {
                if (m_PeerIPBoxes[i].Text.Trim().Length == 0)
                    continue;

                IPAddress address;
                if (!IPAddress.TryParse(m_PeerIPBoxes[i].Text.Trim(), out address)
                    || address.AddressFamily != System.Net.Sockets.AddressFamily.InterNetwork)
                    SetInvalid(m_PeerIPBoxes[i], m_Message3);
                if (!ushort.TryParse(m_PeerPortBoxes[i].Text.Trim(), out value))
                    SetInvalid(m_PeerPortBoxes[i], m_Message1);
                if (!ushort.TryParse(m_PeerIDBoxes[i].Text.Trim(), out value) || value < 1 || value > MaxSlaveId)
                    SetInvalid(m_PeerIDBoxes[i], m_Message4);
                short offset;
                if (m_PeerOffsetBoxes[i].Text.Trim().Length > 0 && !short.TryParse(m_PeerOffsetBoxes[i].Text.Trim(), out offset))
                    SetInvalid(m_PeerOffsetBoxes[i], m_Message1);
            }

            return m_InvalidControl == null && (this.cbMode.SelectedIndex != 1 || m_ASCIITimeoutForm.CheckUserInputValidate());
        }

        public override void FocusOnInvalidControl()
        {
            if (m_InvalidControl != null)
                m_InvalidControl.Focus();
            else
                m_ASCIITimeoutForm.FocusOnInvalidControl();
        }
        #endregion

        #region Private methods
        private static short? ParseOffsetOrNull(string text)
        {
            short offset;
            text = text.Trim();
            if (text.Length == 0)
                return 0;
            return short.TryParse(text, out offset) ? offset : (short?)null;
        }

        private static short ParseOffset(string text)
        {
            text = text.Trim();
            return (text.Length == 0) ? (short)0 : short.Parse(text);
        }

        /// <summary>
        /// True when the filled rows differ from the device's slave list.
        /// </summary>
        private bool IsPeerListDirty()
        {
            int row = 0;
            for (int i = 0; i < m_PeerIPBoxes.Length; i++)
            {
                if (m_PeerIPBoxes[i].Text.Trim().Length == 0)
                    continue;
                if (row >= m_ActiveMbusMasterInfo.PeerSlaveAmount)
                    return true;

                IPAddress address = m_ActiveMbusMasterInfo.PeerSalveIPs[row];
                if (m_PeerIPBoxes[i].Text.Trim() != ((address != null) ? address.ToString() : string.Empty)
                    || m_PeerPortBoxes[i].Text.Trim() != m_ActiveMbusMasterInfo.PeerSalvePorts[row].ToString()
                    || m_PeerIDBoxes[i].Text.Trim() != m_ActiveMbusMasterInfo.PeerSalveIDs[row].ToString()
                    || m_PeerOffsetBoxes[i].Text.Trim() != m_ActiveMbusMasterInfo.PeerIDOffset[row].ToString() && ParseOffsetOrNull(m_PeerOffsetBoxes[i].Text) != m_ActiveMbusMasterInfo.PeerIDOffset[row])
                    return true;
                row++;
            }
            return row != m_ActiveMbusMasterInfo.PeerSlaveAmount;
        }

        private void CreatePeerRows(int amount, bool withPorts, bool withOffsets)
        {
            m_PeerIPBoxes = new TextBox[amount];
            m_PeerPortBoxes = new TextBox[amount];
            m_PeerIDBoxes = new TextBox[amount];
            m_PeerOffsetBoxes = new TextBox[amount];

            this.gbSlave.SuspendLayout();
            this.gbSlave.Controls.Clear();
            for (int i = 0; i < amount; i++)
            {
                m_PeerIPBoxes[i] = NewTextBox("tbPeerIP" + i, 110);
                m_PeerPortBoxes[i] = NewTextBox("tbPeerPort" + i, 50);
                m_PeerIDBoxes[i] = NewTextBox("tbPeerID" + i, 40);
                m_PeerOffsetBoxes[i] = NewTextBox("tbPeerOffset" + i, 40);
                DeviceFormLayout.AddRow(this.gbSlave, i, m_SlaveStr + " " + (i + 1).ToString(), Array.FindAll(
                    new Control[] { m_PeerIPBoxes[i], withPorts ? m_PeerPortBoxes[i] : null, m_PeerIDBoxes[i], withOffsets ? m_PeerOffsetBoxes[i] : null }, c => c != null));
            }
            this.gbSlave.Text = "Slaves (IP" + (withPorts ? ", TCP Port" : "") + ", ID" + (withOffsets ? ", ID Offset" : "") + ")";
            this.gbSlave.Height = DeviceFormLayout.GroupHeight(amount);
            this.Height = this.gbSlave.Bottom + 10;
            this.gbSlave.ResumeLayout(false);
        }

        private TextBox NewTextBox(string name, int width)
        {
            TextBox textBox = new TextBox();
            textBox.Name = name;
            textBox.Size = new System.Drawing.Size(width, 22);
            textBox.TextChanged += new System.EventHandler(this.HandleFormDataChanged);
            return textBox;
        }

        private void SetInvalid(Control control, string message)
        {
            m_ErrorProvider.SetError(control, message);
            if (m_InvalidControl == null)
                m_InvalidControl = control;
        }

        private void HandleModeChanged(object sender, EventArgs e)
        {
            this.m_ASCIITimeoutForm.Enabled = (this.cbMode.SelectedIndex == 1);
            OnFormDataChanged();
        }

        private void HandleFormDataChanged(object sender, EventArgs e)
        {
            OnFormDataChanged();
        }
        #endregion

        #region Layout
        private System.Windows.Forms.GroupBox gbMaster;
        private System.Windows.Forms.ComboBox cbMode;
        private System.Windows.Forms.TextBox tbTimeout;
        private System.Windows.Forms.GroupBox gbSlave;

        private void InitializeComponent()
        {
            this.gbMaster = new System.Windows.Forms.GroupBox();
            this.cbMode = new System.Windows.Forms.ComboBox();
            this.tbTimeout = NewTextBox("tbTimeout", 60);
            this.m_ASCIITimeoutForm = new PortMbusASCIITimeoutConfigForm(m_Device);
            this.gbSlave = new System.Windows.Forms.GroupBox();
            this.gbMaster.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbMode
            // 
            this.cbMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMode.Items.AddRange(new object[] { "RTU", "ASCII" });
            this.cbMode.Name = "cbMode";
            this.cbMode.Size = new System.Drawing.Size(80, 20);
            this.cbMode.SelectedIndexChanged += new System.EventHandler(this.HandleModeChanged);
            // 
            // gbMaster
            // 
            this.gbMaster.Location = new System.Drawing.Point(3, 3);
            this.gbMaster.Name = "gbMaster";
            this.gbMaster.Size = new System.Drawing.Size(400, DeviceFormLayout.GroupHeight(3));
            this.gbMaster.TabIndex = 0;
            this.gbMaster.TabStop = false;
            this.gbMaster.Text = "Modbus Master";
            DeviceFormLayout.AddRow(this.gbMaster, 0, m_ModeStr, this.cbMode);
            DeviceFormLayout.AddRow(this.gbMaster, 1, m_TimeoutStr, this.tbTimeout);
            // 
            // m_ASCIITimeoutForm
            // 
            this.m_ASCIITimeoutForm.Location = new System.Drawing.Point(5, 57);
            this.m_ASCIITimeoutForm.FormDataChanged += new EventHandler(this.HandleFormDataChanged);
            this.gbMaster.Controls.Add(this.m_ASCIITimeoutForm);
            // 
            // gbSlave
            // 
            this.gbSlave.Location = new System.Drawing.Point(3, this.gbMaster.Bottom + 6);
            this.gbSlave.Name = "gbSlave";
            this.gbSlave.Size = new System.Drawing.Size(430, DeviceFormLayout.GroupHeight(0));
            this.gbSlave.TabIndex = 1;
            this.gbSlave.TabStop = false;
            this.gbSlave.Text = "Slaves (IP, TCP Port, ID, ID Offset)";
            // 
            // PortMbusMasterModeConfigForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScroll = true;
            this.Controls.Add(this.gbMaster);
            this.Controls.Add(this.gbSlave);
            this.Name = "PortMbusMasterModeConfigForm";
            this.Size = new System.Drawing.Size(440, this.gbSlave.Bottom + 10);
            this.gbMaster.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
