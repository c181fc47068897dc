/*
 * MQTT page of a switch (MQTTInfoV2): whether the device publishes, its interval and mode, the
 * group/node/device/host ids, and per broker (server) whether it is used, TLS, address, port and
 * login. The certificate button of a broker hands that broker's number (ServerNo) to the device's
 * certificate update, which asks for the file and sends it.
 */
using System;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using SelbeVex;
using JALBEBEXConfigNew;

namespace ObdaTia
{
    public class DeviceMqttForm : ConfigDataBaseForm
    {
        #region translatable string
        private static string m_EnableStr = "Enable MQTT";
        private static string m_IntervalStr = "Interval";
        private static string m_ModeStr = "Mode";
        private static string m_LocalStr = "Local";
        private static string m_CloudStr = "Cloud";
        private static string m_GroupIdStr = "Group ID";
        private static string m_NodeIdStr = "Node ID";
        private static string m_DeviceIdStr = "Device ID";
        private static string m_HostIdStr = "Host ID";
        private static string m_ServerStr = "Server";
        private static string m_TlsStr = "TLS";
        private static string m_CertificateStr = "Certificate...";
        private static string m_Message1 = "Invalid number";
        private static string m_Message2 = "Only up to %MAX% ASCII characters are allowed";
        private static string m_Message3 = "Invalid IP address";
        #endregion

        #region Private fields
        /// <summary>
        /// Sizes of the id and login fields of the block (bytes, ASCII).
        /// </summary>
        private const int IdLength = 32;
        private const int LoginLength = 16;
        private MQTTInfoV2 m_MqttInfo;
        private byte m_ServerNo;
        private int m_ServerAmount;
        private CheckBox[] m_EnableServerBoxes;
        private CheckBox[] m_EnableTlsBoxes;
        private TextBox[] m_ServerBoxes;
        private TextBox[] m_PortBoxes;
        private TextBox[] m_UsernameBoxes;
        private TextBox[] m_PasswordBoxes;
        private Button[] m_CertificateButtons;
        private ErrorProvider m_ErrorProvider = new ErrorProvider();
        private Control m_InvalidControl;

        #region For Skin Support
        private static SelnoviaDataNode m_LanguageDataNode = null;
        private static SelnoviaDataNode m_LayoutDataNode = null;
        private static SelnoviaDataNode m_ResourceDataNode = null;
        #endregion
        #endregion

        #region Constructor
        public DeviceMqttForm()
            : this(null)
        {
        }

        public DeviceMqttForm(DeviceBase device)
            : base(device)
        {
            LoadDataNode("DeviceMqttForm");
            m_EnableStr = m_LanguageDataNode["EnableStr"].GetString(m_EnableStr);
            m_IntervalStr = m_LanguageDataNode["IntervalStr"].GetString(m_IntervalStr);
            m_ModeStr = m_LanguageDataNode["ModeStr"].GetString(m_ModeStr);
            m_LocalStr = m_LanguageDataNode["LocalStr"].GetString(m_LocalStr);
            m_CloudStr = m_LanguageDataNode["CloudStr"].GetString(m_CloudStr);
            m_GroupIdStr = m_LanguageDataNode["GroupIdStr"].GetString(m_GroupIdStr);
            m_NodeIdStr = m_LanguageDataNode["NodeIdStr"].GetString(m_NodeIdStr);
            m_DeviceIdStr = m_LanguageDataNode["DeviceIdStr"].GetString(m_DeviceIdStr);
            m_HostIdStr = m_LanguageDataNode["HostIdStr"].GetString(m_HostIdStr);
            m_ServerStr = m_LanguageDataNode["ServerStr"].GetString(m_ServerStr);
            m_TlsStr = m_LanguageDataNode["TlsStr"].GetString(m_TlsStr);
            m_CertificateStr = m_LanguageDataNode["CertificateStr"].GetString(m_CertificateStr);
            m_Message1 = m_LanguageDataNode["Message1"].GetString(m_Message1);
            m_Message2 = m_LanguageDataNode["Message2"].GetString(m_Message2);
            m_Message3 = m_LanguageDataNode["Message3"].GetString(m_Message3);

            InitializeComponent();

            m_ErrorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
        }

        public override SelnoviaDataNode LanguageDataNode { get { return m_LanguageDataNode; } set { m_LanguageDataNode = value; } }

        public override SelnoviaDataNode LayoutDataNode { get { return m_LayoutDataNode; } set { m_LayoutDataNode = value; } }

        public override SelnoviaDataNode ResourceDataNode { get { return m_ResourceDataNode; } set { m_ResourceDataNode = value; } }
        #endregion

        #region Properties
        /// <summary>
        /// Number of the broker whose certificate button was pressed last.
        /// </summary>
        public byte ServerNo
        {
            get { return m_ServerNo; }
        }
        #endregion

        #region Public methods
        public void SetFormData(MQTTInfoV2 mqttInfo)
        {
            m_MqttInfo = mqttInfo;
            CreateServerRows(m_MqttInfo.ServerInfos.Length);

            OnResetFormData();

            SubscribeConfigDataChange(m_MqttInfo);
        }

        public override void OnResetFormData()
        {
            if (m_MqttInfo == null)
                return;

            this.cbEnable.Checked = m_MqttInfo.EnableMQTT;
            this.tbInterval.Text = m_MqttInfo.Interval;
            this.cbMode.SelectedIndex = (m_MqttInfo.Mode < this.cbMode.Items.Count) ? m_MqttInfo.Mode : -1;
            this.tbGroupId.Text = m_MqttInfo.GROUPID;
            this.tbNodeId.Text = m_MqttInfo.NOIDID;
            this.tbDeviceId.Text = m_MqttInfo.DEVICEID;
            this.tbHostId.Text = m_MqttInfo.HOSTID;
            for (int i = 0; i < m_ServerAmount; i++)
            {
                SinglePortMQTTInfoV2 server = m_MqttInfo.ServerInfos[i];
                m_EnableServerBoxes[i].Checked = server.EnableServer;
                m_EnableTlsBoxes[i].Checked = server.EnableTLS;
                m_ServerBoxes[i].Text = server.Server;
                m_PortBoxes[i].Text = server.Port;
                m_UsernameBoxes[i].Text = server.Username;
                m_PasswordBoxes[i].Text = server.Password;
                m_CertificateButtons[i].Text = (server.CAName.Length > 0) ? server.CAName : m_CertificateStr;
            }
            m_ErrorProvider.Clear();

            base.OnResetFormData();
        }

        public override void UpdateConfigData()
        {
            if (m_MqttInfo == null)
                return;

            if (m_MqttInfo.EnableMQTT != this.cbEnable.Checked)
                m_MqttInfo.EnableMQTT = this.cbEnable.Checked;
            if (m_MqttInfo.Interval != this.tbInterval.Text.Trim())
                m_MqttInfo.Interval = this.tbInterval.Text.Trim();
            if (this.cbMode.SelectedIndex >= 0 && m_MqttInfo.Mode != (byte)this.cbMode.SelectedIndex)
                m_MqttInfo.Mode = (byte)this.cbMode.SelectedIndex;
            if (m_MqttInfo.GROUPID != this.tbGroupId.Text)
                m_MqttInfo.GROUPID = this.tbGroupId.Text;
            if (m_MqttInfo.NOIDID != this.tbNodeId.Text)
                m_MqttInfo.NOIDID = this.tbNodeId.Text;
            if (m_MqttInfo.DEVICEID != this.tbDeviceId.Text)
                m_MqttInfo.DEVICEID = this.tbDeviceId.Text;
            if (m_MqttInfo.HOSTID != this.tbHostId.Text)
                m_MqttInfo.HOSTID = this.tbHostId.Text;

            for (int i = 0; i < m_ServerAmount; i++)
            {
                SinglePortMQTTInfoV2 server = m_MqttInfo.ServerInfos[i];
                if (server.EnableServer != m_EnableServerBoxes[i].Checked)
                    server.EnableServer = m_EnableServerBoxes[i].Checked;
                if (server.EnableTLS != m_EnableTlsBoxes[i].Checked)
                    server.EnableTLS = m_EnableTlsBoxes[i].Checked;
                if (server.Server != m_ServerBoxes[i].Text.Trim())
                    server.Server = m_ServerBoxes[i].Text.Trim();
                if (server.Port != m_PortBoxes[i].Text.Trim())
                    server.Port = m_PortBoxes[i].Text.Trim();
                if (server.Username != m_UsernameBoxes[i].Text)
                    server.Username = m_UsernameBoxes[i].Text;
                if (server.Password != m_PasswordBoxes[i].Text)
                    server.Password = m_PasswordBoxes[i].Text;
            }
        }

        public override bool IsDirty
        {
            get
            {
                if (m_MqttInfo == null)
                    return false;

                if (m_MqttInfo.EnableMQTT != this.cbEnable.Checked
                    || m_MqttInfo.Interval != this.tbInterval.Text.Trim()
                    || (this.cbMode.SelectedIndex >= 0 && m_MqttInfo.Mode != (byte)this.cbMode.SelectedIndex)
                    || m_MqttInfo.GROUPID != this.tbGroupId.Text || m_MqttInfo.NOIDID != this.tbNodeId.Text
                    || m_MqttInfo.DEVICEID != this.tbDeviceId.Text || m_MqttInfo.HOSTID != this.tbHostId.Text)
                    return true;

                for (int i = 0; i < m_ServerAmount; i++)
                {
                    SinglePortMQTTInfoV2 server = m_MqttInfo.ServerInfos[i];
                    if (server.EnableServer != m_EnableServerBoxes[i].Checked || server.EnableTLS != m_EnableTlsBoxes[i].Checked
                        || server.Server != m_ServerBoxes[i].Text.Trim() || server.Port != m_PortBoxes[i].Text.Trim()
                        || server.Username != m_UsernameBoxes[i].Text || server.Password != m_PasswordBoxes[i].Text)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Interval and ports are 16-bit numbers, the ids (32) and logins (16) fit their ASCII
        /// fields, and each broker address is an IPv4 address.
        /// </summary>
        public override bool CheckUserInputValidate()
        {
            if (m_MqttInfo == null)
                return true;

            m_ErrorProvider.Clear();
            m_InvalidControl = null;

            CheckNumber(this.tbInterval);
            CheckText(this.tbGroupId, IdLength);
            CheckText(this.tbNodeId, IdLength);
            CheckText(this.tbDeviceId, IdLength);
            CheckText(this.tbHostId, IdLength);
            for (int i = 0; i < m_ServerAmount; i++)
            {
                IPAddress address;
                if (!IPAddress.TryParse(m_ServerBoxes[i].Text.Trim(), out address)
                    || address.AddressFamily != System.Net.Sockets.AddressFamily.InterNetwork)
                    SetInvalid(m_ServerBoxes[i], m_Message3);
                CheckNumber(m_PortBoxes[i]);
                CheckText(m_UsernameBoxes[i], LoginLength);
                CheckText(m_PasswordBoxes[i], LoginLength);
            }

            return m_InvalidControl == null;
        }

        public override void FocusOnInvalidControl()
        {
            if (m_InvalidControl != null)
                m_InvalidControl.Focus();
        }
        #endregion

        #region Private methods
        private void CheckNumber(TextBox textBox)
        {
            ushort value;
            if (!ushort.TryParse(textBox.Text.Trim(), out value))
                SetInvalid(textBox, m_Message1);
        }

        private void CheckText(TextBox textBox, int maxLength)
        {
            if (textBox.Text.Length > maxLength || !DeviceSnmpConfigForm.IsAscii(textBox.Text))
                SetInvalid(textBox, m_Message2.Replace("%MAX%", maxLength.ToString()));
        }

        private void SetInvalid(Control control, string message)
        {
            m_ErrorProvider.SetError(control, message);
            if (m_InvalidControl == null)
                m_InvalidControl = control;
        }

        /// <summary>
        /// Starts the certificate update of the pressed broker. The update waits for the file
        /// dialog, so it runs on its own thread, as the firmware update does.
        /// </summary>
        private void HandleCertificateClick(object sender, EventArgs e)
        {
            m_ServerNo = (byte)Array.IndexOf(m_CertificateButtons, sender);
            Thread t = new Thread(delegate() { m_Device.HandleContextMenuCaUpdate(this, EventArgs.Empty); });
            t.Name = "DeviceCaUpdateThread";
            t.IsBackground = true;
            t.Start();
        }

        private void CreateServerRows(int serverAmount)
        {
            m_ServerAmount = serverAmount;
            m_EnableServerBoxes = new CheckBox[serverAmount];
            m_EnableTlsBoxes = new CheckBox[serverAmount];
            m_ServerBoxes = new TextBox[serverAmount];
            m_PortBoxes = new TextBox[serverAmount];
            m_UsernameBoxes = new TextBox[serverAmount];
            m_PasswordBoxes = new TextBox[serverAmount];
            m_CertificateButtons = new Button[serverAmount];

            this.gbServer.SuspendLayout();
            this.gbServer.Controls.Clear();
            for (int i = 0; i < serverAmount; i++)
            {
                m_EnableServerBoxes[i] = NewCheckBox("cbServer" + i, m_ServerStr);
                m_EnableTlsBoxes[i] = NewCheckBox("cbTls" + i, m_TlsStr);
                m_ServerBoxes[i] = NewTextBox("tbServer" + i, 100);
                m_PortBoxes[i] = NewTextBox("tbPort" + i, 50);
                m_UsernameBoxes[i] = NewTextBox("tbUsername" + i, 90);
                m_PasswordBoxes[i] = NewTextBox("tbPassword" + i, 90);
                m_PasswordBoxes[i].UseSystemPasswordChar = true;
                m_CertificateButtons[i] = new Button();
                m_CertificateButtons[i].Name = "btnCertificate" + i;
                m_CertificateButtons[i].Size = new System.Drawing.Size(110, 22);
                m_CertificateButtons[i].Click += new System.EventHandler(this.HandleCertificateClick);
                DeviceFormLayout.AddRow(this.gbServer, i, m_ServerStr + " " + (i + 1).ToString(),
                    m_EnableServerBoxes[i], m_EnableTlsBoxes[i], m_ServerBoxes[i], m_PortBoxes[i],
                    m_UsernameBoxes[i], m_PasswordBoxes[i], m_CertificateButtons[i]);
            }
            this.gbServer.Height = DeviceFormLayout.GroupHeight(serverAmount);
            this.Height = this.gbServer.Bottom + 10;
            this.gbServer.ResumeLayout(false);
        }

        private CheckBox NewCheckBox(string name, string text)
        {
            CheckBox checkBox = new CheckBox();
            checkBox.Name = name;
            checkBox.Text = text;
            checkBox.CheckedChanged += new System.EventHandler(this.HandleFormDataChanged);
            return checkBox;
        }

        private TextBox NewTextBox(string name, int width)
        {
            TextBox textBox = new TextBox();
            textBox.Name = name;
            textBox.Size = new System.Drawing.Size(width, 22);
            textBox.TextChanged += new System.EventHandler(this.HandleFormDataChanged);
            return textBox;
        }

        private void HandleFormDataChanged(object sender, EventArgs e)
        {
            OnFormDataChanged();
        }
        #endregion

        #region Layout
        private System.Windows.Forms.GroupBox gbMqtt;
        private System.Windows.Forms.CheckBox cbEnable;
        private System.Windows.Forms.TextBox tbInterval;
        private System.Windows.Forms.ComboBox cbMode;
        private System.Windows.Forms.TextBox tbGroupId;
        private System.Windows.Forms.TextBox tbNodeId;
        private System.Windows.Forms.TextBox tbDeviceId;
        private System.Windows.Forms.TextBox tbHostId;
        private System.Windows.Forms.GroupBox gbServer;

        private void InitializeComponent()
        {
            this.gbMqtt = new System.Windows.Forms.GroupBox();
            this.gbServer = new System.Windows.Forms.GroupBox();
            this.cbEnable = NewCheckBox("cbEnable", string.Empty);
            this.tbInterval = NewTextBox("tbInterval", 60);
            this.cbMode = new System.Windows.Forms.ComboBox();
            this.tbGroupId = NewTextBox("tbGroupId", 200);
            this.tbNodeId = NewTextBox("tbNodeId", 200);
            this.tbDeviceId = NewTextBox("tbDeviceId", 200);
            this.tbHostId = NewTextBox("tbHostId", 200);
            this.gbMqtt.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbMode
            // 
            this.cbMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMode.Items.AddRange(new object[] { m_LocalStr, m_CloudStr });
            this.cbMode.Name = "cbMode";
            this.cbMode.Size = new System.Drawing.Size(100, 20);
            this.cbMode.SelectedIndexChanged += new System.EventHandler(this.HandleFormDataChanged);
            // 
            // gbMqtt
            // 
            this.gbMqtt.Location = new System.Drawing.Point(3, 3);
            this.gbMqtt.Name = "gbMqtt";
            this.gbMqtt.Size = new System.Drawing.Size(400, DeviceFormLayout.GroupHeight(7));
            this.gbMqtt.TabIndex = 0;
            this.gbMqtt.TabStop = false;
            this.gbMqtt.Text = "MQTT";
            DeviceFormLayout.AddRow(this.gbMqtt, 0, m_EnableStr, this.cbEnable);
            DeviceFormLayout.AddRow(this.gbMqtt, 1, m_IntervalStr, this.tbInterval);
            DeviceFormLayout.AddRow(this.gbMqtt, 2, m_ModeStr, this.cbMode);
            DeviceFormLayout.AddRow(this.gbMqtt, 3, m_GroupIdStr, this.tbGroupId);
            DeviceFormLayout.AddRow(this.gbMqtt, 4, m_NodeIdStr, this.tbNodeId);
            DeviceFormLayout.AddRow(this.gbMqtt, 5, m_DeviceIdStr, this.tbDeviceId);
            DeviceFormLayout.AddRow(this.gbMqtt, 6, m_HostIdStr, this.tbHostId);
            // 
            // gbServer
            // 
            this.gbServer.Location = new System.Drawing.Point(3, this.gbMqtt.Bottom + 6);
            this.gbServer.Name = "gbServer";
            this.gbServer.Size = new System.Drawing.Size(870, DeviceFormLayout.GroupHeight(0));
            this.gbServer.TabIndex = 1;
            this.gbServer.TabStop = false;
            this.gbServer.Text = "Brokers";
            // 
            // DeviceMqttForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.Controls.Add(this.gbMqtt);
            this.Controls.Add(this.gbServer);
            this.Name = "DeviceMqttForm";
            this.Size = new System.Drawing.Size(880, this.gbServer.Bottom + 10);
            this.gbMqtt.ResumeLayout(false);
            this.gbMqtt.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
