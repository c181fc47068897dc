/*
 * SNMP trap page of a device: the trap server to which the device sends the events chosen on the
 * system and port event pages, the trap community and the trap version (SnmpInfoV2).
 */
using System;
using System.Windows.Forms;
using SelbeVex;
using JALBEBEXConfigNew;

namespace ObdaTia
{
    public class DeviceEventTrapConfigForm : ConfigDataBaseForm
    {
        #region translatable string
        private static string m_TrapServerStr = "Trap Server";
        private static string m_TrapNameStr = "Trap Community";
        private static string m_TrapVersionStr = "Trap Version";
        private static string m_Message1 = "Only ASCII characters are allowed";
        private static string m_Message2 = "The server name must not contain spaces";
        #endregion

        #region Private fields
        /// <summary>
        /// TrapVersion is the index of these versions.
        /// </summary>
        private static readonly string[] TrapVersions = { "v1", "v2c" };
        private SnmpInfoV2 m_SnmpInfo;
        private ErrorProvider m_ErrorProvider = new ErrorProvider();
        private Control m_InvalidControl;

        #region For Skin Support
        private static SelnoviaDataNode m_LanguageDataNode = null;
        private static SelnoviaDataNode m_LayoutDataNode = null;
        private static SelnoviaDataNode m_ResourceDataNode = null;
        #endregion
        #endregion

        #region Constructor
        public DeviceEventTrapConfigForm()
            : this(null)
        {
        }

        public DeviceEventTrapConfigForm(DeviceBase device)
            : base(device)
        {
            LoadDataNode("DeviceEventTrapConfigForm");
            m_TrapServerStr = m_LanguageDataNode["TrapServerStr"].GetString(m_TrapServerStr);
            m_TrapNameStr = m_LanguageDataNode["TrapNameStr"].GetString(m_TrapNameStr);
            m_TrapVersionStr = m_LanguageDataNode["TrapVersionStr"].GetString(m_TrapVersionStr);
            m_Message1 = m_LanguageDataNode["Message1"].GetString(m_Message1);
            m_Message2 = m_LanguageDataNode["Message2"].GetString(m_Message2);

            InitializeComponent();

            m_ErrorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
        }

        public override SelnoviaDataNode LanguageDataNode { get { return m_LanguageDataNode; } set { m_LanguageDataNode = value; } }

        public override SelnoviaDataNode LayoutDataNode { get { return m_LayoutDataNode; } set { m_LayoutDataNode = value; } }

        public override SelnoviaDataNode ResourceDataNode { get { return m_ResourceDataNode; } set { m_ResourceDataNode = value; } }
        #endregion

        #region Public methods
        public void SetFormData(SnmpInfoV2 snmpInfo)
        {
            m_SnmpInfo = snmpInfo;

            OnResetFormData();

            SubscribeConfigDataChange(m_SnmpInfo);
        }

        public override void OnResetFormData()
        {
            if (m_SnmpInfo == null)
                return;

            this.tbTrapServer.Text = m_SnmpInfo.TrapServer;
            this.tbTrapName.Text = m_SnmpInfo.TrapName;
            this.cbTrapVersion.SelectedIndex = (m_SnmpInfo.TrapVersion < TrapVersions.Length) ? m_SnmpInfo.TrapVersion : -1;
            m_ErrorProvider.Clear();

            base.OnResetFormData();
        }

        public override void UpdateConfigData()
        {
            if (m_SnmpInfo == null)
                return;

            if (m_SnmpInfo.TrapServer != this.tbTrapServer.Text)
                m_SnmpInfo.TrapServer = this.tbTrapServer.Text;

            if (m_SnmpInfo.TrapName != this.tbTrapName.Text)
                m_SnmpInfo.TrapName = this.tbTrapName.Text;

            if (this.cbTrapVersion.SelectedIndex >= 0 && m_SnmpInfo.TrapVersion != (ushort)this.cbTrapVersion.SelectedIndex)
                m_SnmpInfo.TrapVersion = (ushort)this.cbTrapVersion.SelectedIndex;
        }

        public override bool IsDirty
        {
            get
            {
                if (m_SnmpInfo == null)
                    return false;

                return this.tbTrapServer.Text != (m_SnmpInfo.TrapServer ?? string.Empty)
                    || this.tbTrapName.Text != (m_SnmpInfo.TrapName ?? string.Empty)
                    || (this.cbTrapVersion.SelectedIndex >= 0 && m_SnmpInfo.TrapVersion != (ushort)this.cbTrapVersion.SelectedIndex);
            }
        }

        /// <summary>
        /// Both texts go to the device with their length in characters (ASCII only); the server
        /// is an address or host name, which has no spaces.
        /// </summary>
        public override bool CheckUserInputValidate()
        {
            if (m_SnmpInfo == null)
                return true;

            m_ErrorProvider.Clear();
            m_InvalidControl = null;

            if (!DeviceSnmpConfigForm.IsAscii(this.tbTrapServer.Text))
                SetInvalid(this.tbTrapServer, m_Message1);
            else if (this.tbTrapServer.Text.Trim().IndexOf(' ') >= 0)
                SetInvalid(this.tbTrapServer, m_Message2);

            if (!DeviceSnmpConfigForm.IsAscii(this.tbTrapName.Text))
                SetInvalid(this.tbTrapName, m_Message1);

            return m_InvalidControl == null;
        }

        public override void FocusOnInvalidControl()
        {
            if (m_InvalidControl != null)
                m_InvalidControl.Focus();
        }
        #endregion

        #region Private methods
        private void SetInvalid(Control control, string message)
        {
            m_ErrorProvider.SetError(control, message);
            if (m_InvalidControl == null)
                m_InvalidControl = control;
        }

        private void HandleFormDataChanged(object sender, EventArgs e)
        {
            OnFormDataChanged();
        }
        #endregion

        #region Layout
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox tbTrapServer;
        private System.Windows.Forms.TextBox tbTrapName;
        private System.Windows.Forms.ComboBox cbTrapVersion;

        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tbTrapServer = new System.Windows.Forms.TextBox();
            this.tbTrapName = new System.Windows.Forms.TextBox();
            this.cbTrapVersion = new System.Windows.Forms.ComboBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tbTrapServer
            // 
            this.tbTrapServer.Name = "tbTrapServer";
            this.tbTrapServer.Size = new System.Drawing.Size(200, 22);
            this.tbTrapServer.TextChanged += new System.EventHandler(this.HandleFormDataChanged);
            // 
            // tbTrapName
            // 
            this.tbTrapName.Name = "tbTrapName";
            this.tbTrapName.Size = new System.Drawing.Size(200, 22);
            this.tbTrapName.TextChanged += new System.EventHandler(this.HandleFormDataChanged);
            // 
            // cbTrapVersion
            // 
            this.cbTrapVersion.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTrapVersion.Items.AddRange(TrapVersions);
            this.cbTrapVersion.Name = "cbTrapVersion";
            this.cbTrapVersion.Size = new System.Drawing.Size(80, 20);
            this.cbTrapVersion.SelectedIndexChanged += new System.EventHandler(this.HandleFormDataChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Location = new System.Drawing.Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(370, DeviceFormLayout.GroupHeight(3));
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "SNMP Trap";
            DeviceFormLayout.AddRow(this.groupBox1, 0, m_TrapServerStr, this.tbTrapServer);
            DeviceFormLayout.AddRow(this.groupBox1, 1, m_TrapNameStr, this.tbTrapName);
            DeviceFormLayout.AddRow(this.groupBox1, 2, m_TrapVersionStr, this.cbTrapVersion);
            // 
            // DeviceEventTrapConfigForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.Controls.Add(this.groupBox1);
            this.Name = "DeviceEventTrapConfigForm";
            this.Size = new System.Drawing.Size(380, this.groupBox1.Height + 10);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
