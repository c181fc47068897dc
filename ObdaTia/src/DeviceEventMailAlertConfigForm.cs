/*
 * Mail alert page of a device: the mail server (with its login where the block carries one), the
 * sender and up to four receivers to which the device mails the events chosen on the system and
 * port event pages (SnmpInfoV2).
 */
using System;
using System.Windows.Forms;
using SelbeVex;
using JALBEBEXConfigNew;

namespace ObdaTia
{
    public class DeviceEventMailAlertConfigForm : ConfigDataBaseForm
    {
        #region translatable string
        private static string m_MailServerStr = "Mail Server";
        private static string m_LoginNameStr = "User Name";
        private static string m_LoginPasswordStr = "Password";
        private static string m_FromAddressStr = "From";
        private static string m_ToAddressStr = "To";
        private static string m_Message1 = "Only ASCII characters are allowed";
        private static string m_Message2 = "Invalid mail address";
        #endregion

        #region Private fields
        private SnmpInfoV2 m_SnmpInfo;
        private TextBox[] m_ToAddressBoxes = new TextBox[SnmpInfoV2.MAX_TO_ADDRESS];
        private ErrorProvider m_ErrorProvider = new ErrorProvider();
        private Control m_InvalidControl;

        #region For Skin Support
        private static SelnoviaDataNode m_LanguageDataNode = null;
        private static SelnoviaDataNode m_LayoutDataNode = null;
        private static SelnoviaDataNode m_ResourceDataNode = null;
        #endregion
        #endregion

        #region Constructor
        public DeviceEventMailAlertConfigForm()
            : this(null)
        {
        }

        public DeviceEventMailAlertConfigForm(DeviceBase device)
            : base(device)
        {
            LoadDataNode("DeviceEventMailAlertConfigForm");
            m_MailServerStr = m_LanguageDataNode["MailServerStr"].GetString(m_MailServerStr);
            m_LoginNameStr = m_LanguageDataNode["LoginNameStr"].GetString(m_LoginNameStr);
            m_LoginPasswordStr = m_LanguageDataNode["LoginPasswordStr"].GetString(m_LoginPasswordStr);
            m_FromAddressStr = m_LanguageDataNode["FromAddressStr"].GetString(m_FromAddressStr);
            m_ToAddressStr = m_LanguageDataNode["ToAddressStr"].GetString(m_ToAddressStr);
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

            // The login is part of the block only on devices whose mail server needs one.
            this.tbLoginName.Enabled = this.tbLoginPassword.Enabled = (m_SnmpInfo != null) && m_SnmpInfo.SupportMailServerLogin;

            OnResetFormData();

            SubscribeConfigDataChange(m_SnmpInfo);
        }

        public override void OnResetFormData()
        {
            if (m_SnmpInfo == null)
                return;

            this.tbMailServer.Text = m_SnmpInfo.MailServer;
            this.tbLoginName.Text = m_SnmpInfo.MailLoginName;
            this.tbLoginPassword.Text = m_SnmpInfo.MailLoginPassword;
            this.tbFromAddress.Text = m_SnmpInfo.FromAddress;
            for (int i = 0; i < SnmpInfoV2.MAX_TO_ADDRESS; i++)
            {
                m_ToAddressBoxes[i].Text = m_SnmpInfo.GetToAddress(i);
            }
            m_ErrorProvider.Clear();

            base.OnResetFormData();
        }

        public override void UpdateConfigData()
        {
            if (m_SnmpInfo == null)
                return;

            if (m_SnmpInfo.MailServer != this.tbMailServer.Text)
                m_SnmpInfo.MailServer = this.tbMailServer.Text;

            if (this.tbLoginName.Enabled && m_SnmpInfo.MailLoginName != this.tbLoginName.Text)
                m_SnmpInfo.MailLoginName = this.tbLoginName.Text;

            if (this.tbLoginPassword.Enabled && m_SnmpInfo.MailLoginPassword != this.tbLoginPassword.Text)
                m_SnmpInfo.MailLoginPassword = this.tbLoginPassword.Text;

            if (m_SnmpInfo.FromAddress != this.tbFromAddress.Text)
                m_SnmpInfo.FromAddress = this.tbFromAddress.Text;

            for (int i = 0; i < SnmpInfoV2.MAX_TO_ADDRESS; i++)
            {
                if (m_SnmpInfo.GetToAddress(i) != m_ToAddressBoxes[i].Text)
                    m_SnmpInfo.SetToAddress(i, m_ToAddressBoxes[i].Text);
            }
        }

        public override bool IsDirty
        {
            get
            {
                if (m_SnmpInfo == null)
                    return false;

                if (this.tbMailServer.Text != (m_SnmpInfo.MailServer ?? string.Empty)
                    || this.tbFromAddress.Text != (m_SnmpInfo.FromAddress ?? string.Empty))
                    return true;

                if (this.tbLoginName.Enabled && (this.tbLoginName.Text != (m_SnmpInfo.MailLoginName ?? string.Empty)
                    || this.tbLoginPassword.Text != (m_SnmpInfo.MailLoginPassword ?? string.Empty)))
                    return true;

                for (int i = 0; i < SnmpInfoV2.MAX_TO_ADDRESS; i++)
                {
                    if (m_ToAddressBoxes[i].Text != (m_SnmpInfo.GetToAddress(i) ?? string.Empty))
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Every text goes to the device with its length in characters (ASCII only); a sender or
        /// receiver that is given must be a mail address (name@domain).
        /// </summary>
        public override bool CheckUserInputValidate()
        {
            if (m_SnmpInfo == null)
                return true;

            m_ErrorProvider.Clear();
            m_InvalidControl = null;

            foreach (TextBox textBox in new TextBox[] { this.tbMailServer, this.tbLoginName, this.tbLoginPassword })
            {
                if (!DeviceSnmpConfigForm.IsAscii(textBox.Text))
                    SetInvalid(textBox, m_Message1);
            }

            CheckAddress(this.tbFromAddress);
            foreach (TextBox textBox in m_ToAddressBoxes)
            {
                CheckAddress(textBox);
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
        private void CheckAddress(TextBox textBox)
        {
            string address = textBox.Text;
            if (address.Length == 0)
                return;

            if (!DeviceSnmpConfigForm.IsAscii(address))
            {
                SetInvalid(textBox, m_Message1);
                return;
            }

            int at = address.IndexOf('@');
            if (at <= 0 || at != address.LastIndexOf('@') || at == address.Length - 1 || address.IndexOf(' ') >= 0)
                SetInvalid(textBox, m_Message2);
        }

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
        private System.Windows.Forms.TextBox tbMailServer;
        private System.Windows.Forms.TextBox tbLoginName;
        private System.Windows.Forms.TextBox tbLoginPassword;
        private System.Windows.Forms.TextBox tbFromAddress;

        private TextBox NewTextBox(string name)
        {
            TextBox textBox = new TextBox();
            textBox.Name = name;
            textBox.Size = new System.Drawing.Size(200, 22);
            textBox.TextChanged += new System.EventHandler(this.HandleFormDataChanged);
            return textBox;
        }

        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tbMailServer = NewTextBox("tbMailServer");
            this.tbLoginName = NewTextBox("tbLoginName");
            this.tbLoginPassword = NewTextBox("tbLoginPassword");
            this.tbLoginPassword.UseSystemPasswordChar = true;
            this.tbFromAddress = NewTextBox("tbFromAddress");
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Location = new System.Drawing.Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(370, DeviceFormLayout.GroupHeight(4 + SnmpInfoV2.MAX_TO_ADDRESS));
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Mail Alert";
            DeviceFormLayout.AddRow(this.groupBox1, 0, m_MailServerStr, this.tbMailServer);
            DeviceFormLayout.AddRow(this.groupBox1, 1, m_LoginNameStr, this.tbLoginName);
            DeviceFormLayout.AddRow(this.groupBox1, 2, m_LoginPasswordStr, this.tbLoginPassword);
            DeviceFormLayout.AddRow(this.groupBox1, 3, m_FromAddressStr, this.tbFromAddress);
            for (int i = 0; i < SnmpInfoV2.MAX_TO_ADDRESS; i++)
            {
                m_ToAddressBoxes[i] = NewTextBox("tbToAddress" + i);
                DeviceFormLayout.AddRow(this.groupBox1, 4 + i, m_ToAddressStr + " " + (i + 1).ToString(), m_ToAddressBoxes[i]);
            }
            // 
            // DeviceEventMailAlertConfigForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.Controls.Add(this.groupBox1);
            this.Name = "DeviceEventMailAlertConfigForm";
            this.Size = new System.Drawing.Size(380, this.groupBox1.Height + 10);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
