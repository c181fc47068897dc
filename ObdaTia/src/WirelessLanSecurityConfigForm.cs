/*
 * Security page of one wireless LAN of an access point (WirelessLanInfo): the encryption mode and
 * its settings, that is the WEP key in use (index 1 to 4, ASCII or hexadecimal), the WPA pass
 * phrase, or the RADIUS server of WPA/WPA2 Enterprise. Only the group of the chosen mode shows.
 */
using System;
using System.Globalization;
using System.Net;
using System.Windows.Forms;
using SelbeVex;
using JALBEBEXConfigNew;

namespace ObdaTia
{
    public class WirelessLanSecurityConfigForm : ConfigDataBaseForm
    {
        #region Private fields
        private WirelessLanInfo m_WirelessLanInfo;
        private ErrorProvider m_ErrorProvider = new ErrorProvider();

        #region For Language Support
        private static string m_MsgModeNone = "None";
        private static string m_MsgModeWep = "WEP";
        private static string m_MsgModeWpaPersonal = "WPA Personal";
        private static string m_MsgModeWpaEnterprise = "WPA/WPA2 Enterprise";
        private static string m_MsgFormatAscii = "ASCII";
        private static string m_MsgFormatHexadecimal = "Hexadecimal";
        private static string m_MsgKey = "Key ";
        private static string m_Message1 = "A WEP key has 5 or 13 ASCII characters, or 10 hexadecimal digits.";
        private static string m_Message2 = "The pass phrase has 8 to 63 characters.";
        private static string m_Message3 = "Invalid RADIUS server IP address.";
        private static string m_Message4 = "Invalid RADIUS server port.";
        #endregion

        #region For Skin Support
        private static SelnoviaDataNode m_LanguageDataNode = null;
        private static SelnoviaDataNode m_LayoutDataNode = null;
        private static SelnoviaDataNode m_ResourceDataNode = null;
        #endregion
        #endregion

        #region Constructor
        public WirelessLanSecurityConfigForm()
            : this(null)
        {
        }

        public WirelessLanSecurityConfigForm(DeviceBase device)
            : base(device)
        {
            InitializeComponent();

            LoadDataNode("WirelessLanSecurityConfigForm");

            m_MsgModeNone = m_LanguageDataNode["m_MsgModeNone"].GetString(m_MsgModeNone);
            m_MsgModeWep = m_LanguageDataNode["m_MsgModeWep"].GetString(m_MsgModeWep);
            m_MsgModeWpaPersonal = m_LanguageDataNode["m_MsgModeWpaPersonal"].GetString(m_MsgModeWpaPersonal);
            m_MsgModeWpaEnterprise = m_LanguageDataNode["m_MsgModeWpaEnterprise"].GetString(m_MsgModeWpaEnterprise);
            m_MsgFormatAscii = m_LanguageDataNode["m_MsgFormatAscii"].GetString(m_MsgFormatAscii);
            m_MsgFormatHexadecimal = m_LanguageDataNode["m_MsgFormatHexadecimal"].GetString(m_MsgFormatHexadecimal);
            m_MsgKey = m_LanguageDataNode["m_MsgKey"].GetString(m_MsgKey);
            m_Message1 = m_LanguageDataNode["m_Message1"].GetString(m_Message1);
            m_Message2 = m_LanguageDataNode["m_Message2"].GetString(m_Message2);
            m_Message3 = m_LanguageDataNode["m_Message3"].GetString(m_Message3);
            m_Message4 = m_LanguageDataNode["m_Message4"].GetString(m_Message4);

            // Item order follows EncryptionMode.
            this.cbEncryption.Items.Add(m_MsgModeNone);
            this.cbEncryption.Items.Add(m_MsgModeWep);
            this.cbEncryption.Items.Add(m_MsgModeWpaPersonal);
            this.cbEncryption.Items.Add(m_MsgModeWpaEnterprise);

            for (int i = 1; i <= 4; i++)
                this.cbKeyIndex.Items.Add(m_MsgKey + i.ToString());

            // Index 0 is hexadecimal (wepAscii 0), index 1 ASCII (wepAscii 1).
            this.cbKeyFormat.Items.Add(m_MsgFormatHexadecimal);
            this.cbKeyFormat.Items.Add(m_MsgFormatAscii);

            m_ErrorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
        }

        public override SelnoviaDataNode LanguageDataNode { get { return m_LanguageDataNode; } set { m_LanguageDataNode = value; } }

        public override SelnoviaDataNode LayoutDataNode { get { return m_LayoutDataNode; } set { m_LayoutDataNode = value; } }

        public override SelnoviaDataNode ResourceDataNode { get { return m_ResourceDataNode; } set { m_ResourceDataNode = value; } }
        #endregion

        #region Public methods
        public void SetFormData(WirelessLanInfo wirelessLanInfo)
        {
            m_WirelessLanInfo = wirelessLanInfo;

            OnResetFormData();

            SubscribeConfigDataChange(m_WirelessLanInfo);
        }

        public override void OnResetFormData()
        {
            if (m_WirelessLanInfo == null)
                return;

            if (m_WirelessLanInfo.EncryptionMode < this.cbEncryption.Items.Count)
                this.cbEncryption.SelectedIndex = m_WirelessLanInfo.EncryptionMode;

            int keyIndex = m_WirelessLanInfo.WepKeyIndex;
            this.cbKeyIndex.SelectedIndex = (keyIndex >= 1 && keyIndex <= 4) ? keyIndex - 1 : 0;
            ShowWepKey();

            this.tbPassPhrase.Text = m_WirelessLanInfo.WpaPassPhrase ?? string.Empty;

            this.mtbRadiusIP.Text = new IPAddress(m_WirelessLanInfo.Wpa2EnterpriseRadiusServerIP).ToString();
            this.tbRadiusPort.Text = m_WirelessLanInfo.Wpa2EnterprisePort.ToString();
            this.tbShareSecret.Text = m_WirelessLanInfo.Wpa2EnterpriseShareSecrets ?? string.Empty;

            ShowModeGroup();
            m_ErrorProvider.Clear();

            base.OnResetFormData();
        }

        public override void UpdateConfigData()
        {
            if (m_WirelessLanInfo == null || !IsDirty)
                return;

            int mode = this.cbEncryption.SelectedIndex;
            if (mode >= 0 && mode != m_WirelessLanInfo.EncryptionMode)
                m_WirelessLanInfo.EncryptionMode = (byte)mode;

            switch ((EncryptionMode)mode)
            {
                case EncryptionMode.WEP:
                    WepEncription wep = GetWep(this.cbKeyIndex.SelectedIndex);
                    wep.wepKey = this.tbWepKey.Text;
                    wep.wepAscii = (byte)this.cbKeyFormat.SelectedIndex;
                    // Assigning the index also marks the data changed, which the key alone does not.
                    m_WirelessLanInfo.WepKeyIndex = (byte)(this.cbKeyIndex.SelectedIndex + 1);
                    break;

                case EncryptionMode.WPA_Personal:
                    if (m_WirelessLanInfo.WpaPassPhrase != this.tbPassPhrase.Text)
                        m_WirelessLanInfo.WpaPassPhrase = this.tbPassPhrase.Text;
                    break;

                case EncryptionMode.WPAWPA2_Enterprise:
                    uint address = SelnoviaNetUtil.IPAddressToAddress(IPAddress.Parse(this.mtbRadiusIP.Text));
                    if (m_WirelessLanInfo.Wpa2EnterpriseRadiusServerIP != address)
                        m_WirelessLanInfo.Wpa2EnterpriseRadiusServerIP = address;
                    ushort port = ushort.Parse(this.tbRadiusPort.Text);
                    if (m_WirelessLanInfo.Wpa2EnterprisePort != port)
                        m_WirelessLanInfo.Wpa2EnterprisePort = port;
                    if (m_WirelessLanInfo.Wpa2EnterpriseShareSecrets != this.tbShareSecret.Text)
                        m_WirelessLanInfo.Wpa2EnterpriseShareSecrets = this.tbShareSecret.Text;
                    break;
            }
        }

        public override bool IsDirty
        {
            get
            {
                if (m_WirelessLanInfo == null)
                    return false;

                int mode = this.cbEncryption.SelectedIndex;
                if (mode != m_WirelessLanInfo.EncryptionMode)
                    return true;

                switch ((EncryptionMode)mode)
                {
                    case EncryptionMode.WEP:
                        WepEncription wep = GetWep(this.cbKeyIndex.SelectedIndex);
                        return this.cbKeyIndex.SelectedIndex + 1 != m_WirelessLanInfo.WepKeyIndex
                            || this.tbWepKey.Text != (wep.wepKey ?? string.Empty)
                            || this.cbKeyFormat.SelectedIndex != wep.wepAscii;

                    case EncryptionMode.WPA_Personal:
                        return this.tbPassPhrase.Text != (m_WirelessLanInfo.WpaPassPhrase ?? string.Empty);

                    case EncryptionMode.WPAWPA2_Enterprise:
                        return this.mtbRadiusIP.Text != new IPAddress(m_WirelessLanInfo.Wpa2EnterpriseRadiusServerIP).ToString()
                            || this.tbRadiusPort.Text != m_WirelessLanInfo.Wpa2EnterprisePort.ToString()
                            || this.tbShareSecret.Text != (m_WirelessLanInfo.Wpa2EnterpriseShareSecrets ?? string.Empty);
                }
                return false;
            }
        }

        public override bool CheckUserInputValidate()
        {
            return GetInvalidControl() == null;
        }

        public override void FocusOnInvalidControl()
        {
            string message;
            Control control = GetInvalidControl(out message);
            if (control != null)
            {
                m_ErrorProvider.SetError(control, message);
                control.Focus();
            }
        }
        #endregion

        #region Private methods
        private Control GetInvalidControl()
        {
            string message;
            return GetInvalidControl(out message);
        }

        /// <summary>
        /// First entry of the chosen mode that the device would not take, or null.
        /// </summary>
        private Control GetInvalidControl(out string message)
        {
            message = null;
            switch ((EncryptionMode)this.cbEncryption.SelectedIndex)
            {
                case EncryptionMode.WEP:
                    string key = this.tbWepKey.Text;
                    bool valid;
                    if (this.cbKeyFormat.SelectedIndex == 1)
                    {
                        valid = (key.Length == 5 || key.Length == 13);
                    }
                    else
                    {
                        long dummy;
                        valid = key.Length == 10 && long.TryParse(key, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out dummy);
                    }
                    if (!valid)
                    {
                        message = m_Message1;
                        return this.tbWepKey;
                    }
                    break;

                case EncryptionMode.WPA_Personal:
                    if (this.tbPassPhrase.Text.Length < 8 || this.tbPassPhrase.Text.Length > 63)
                    {
                        message = m_Message2;
                        return this.tbPassPhrase;
                    }
                    break;

                case EncryptionMode.WPAWPA2_Enterprise:
                    IPAddress ip;
                    if (!IPAddress.TryParse(this.mtbRadiusIP.Text, out ip))
                    {
                        message = m_Message3;
                        return this.mtbRadiusIP;
                    }
                    ushort port;
                    if (!ushort.TryParse(this.tbRadiusPort.Text, out port) || port == 0)
                    {
                        message = m_Message4;
                        return this.tbRadiusPort;
                    }
                    break;
            }
            return null;
        }

        private WepEncription GetWep(int index)
        {
            if (index < 0 || index >= m_WirelessLanInfo.Wep.Length)
                index = 0;
            if (m_WirelessLanInfo.Wep[index] == null)
                m_WirelessLanInfo.Wep[index] = new WepEncription();
            return m_WirelessLanInfo.Wep[index];
        }

        private void ShowWepKey()
        {
            WepEncription wep = GetWep(this.cbKeyIndex.SelectedIndex);
            this.cbKeyFormat.SelectedIndex = (wep.wepAscii != 0) ? 1 : 0;
            this.tbWepKey.Text = wep.wepKey ?? string.Empty;
        }

        private void ShowModeGroup()
        {
            EncryptionMode mode = (EncryptionMode)this.cbEncryption.SelectedIndex;
            this.gbWep.Visible = (mode == EncryptionMode.WEP);
            this.gbWpa.Visible = (mode == EncryptionMode.WPA_Personal);
            this.gbEnterprise.Visible = (mode == EncryptionMode.WPAWPA2_Enterprise);
        }

        private void cbEncryption_SelectedIndexChanged(object sender, EventArgs e)
        {
            ShowModeGroup();
            OnFormDataChanged();
        }

        private void cbKeyIndex_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_WirelessLanInfo != null)
                ShowWepKey();
            OnFormDataChanged();
        }

        private void HandleFormDataChanged(object sender, EventArgs e)
        {
            m_ErrorProvider.Clear();
            OnFormDataChanged();
        }
        #endregion

        #region Layout
        private System.ComponentModel.IContainer components = null;
        protected System.Windows.Forms.Label label1;
        protected System.Windows.Forms.ComboBox cbEncryption;
        protected System.Windows.Forms.GroupBox gbWep;
        protected System.Windows.Forms.ComboBox cbKeyIndex;
        protected System.Windows.Forms.ComboBox cbKeyFormat;
        protected System.Windows.Forms.TextBox tbWepKey;
        protected System.Windows.Forms.GroupBox gbWpa;
        protected System.Windows.Forms.Label label2;
        protected System.Windows.Forms.TextBox tbPassPhrase;
        protected System.Windows.Forms.GroupBox gbEnterprise;
        protected System.Windows.Forms.Label label3;
        protected SelbeVex.MaskedTextBox mtbRadiusIP;
        protected System.Windows.Forms.Label label4;
        protected System.Windows.Forms.TextBox tbRadiusPort;
        protected System.Windows.Forms.Label label5;
        protected System.Windows.Forms.TextBox tbShareSecret;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.cbEncryption = new System.Windows.Forms.ComboBox();
            this.gbWep = new System.Windows.Forms.GroupBox();
            this.cbKeyIndex = new System.Windows.Forms.ComboBox();
            this.cbKeyFormat = new System.Windows.Forms.ComboBox();
            this.tbWepKey = new System.Windows.Forms.TextBox();
            this.gbWpa = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbPassPhrase = new System.Windows.Forms.TextBox();
            this.gbEnterprise = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.mtbRadiusIP = new SelbeVex.MaskedTextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.tbRadiusPort = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tbShareSecret = new System.Windows.Forms.TextBox();
            this.gbWep.SuspendLayout();
            this.gbWpa.SuspendLayout();
            this.gbEnterprise.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(6, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(120, 20);
            this.label1.TabIndex = 0;
            this.label1.Text = "Encryption";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbEncryption
            // 
            this.cbEncryption.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbEncryption.Location = new System.Drawing.Point(140, 9);
            this.cbEncryption.Name = "cbEncryption";
            this.cbEncryption.Size = new System.Drawing.Size(180, 20);
            this.cbEncryption.TabIndex = 1;
            this.cbEncryption.SelectedIndexChanged += new System.EventHandler(this.cbEncryption_SelectedIndexChanged);
            // 
            // gbWep
            // 
            this.gbWep.Controls.Add(this.cbKeyIndex);
            this.gbWep.Controls.Add(this.cbKeyFormat);
            this.gbWep.Controls.Add(this.tbWepKey);
            this.gbWep.Location = new System.Drawing.Point(3, 38);
            this.gbWep.Name = "gbWep";
            this.gbWep.Size = new System.Drawing.Size(330, 80);
            this.gbWep.TabIndex = 2;
            this.gbWep.TabStop = false;
            this.gbWep.Text = "WEP";
            // 
            // cbKeyIndex
            // 
            this.cbKeyIndex.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbKeyIndex.Location = new System.Drawing.Point(8, 21);
            this.cbKeyIndex.Name = "cbKeyIndex";
            this.cbKeyIndex.Size = new System.Drawing.Size(120, 20);
            this.cbKeyIndex.TabIndex = 0;
            this.cbKeyIndex.SelectedIndexChanged += new System.EventHandler(this.cbKeyIndex_SelectedIndexChanged);
            // 
            // cbKeyFormat
            // 
            this.cbKeyFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbKeyFormat.Location = new System.Drawing.Point(140, 21);
            this.cbKeyFormat.Name = "cbKeyFormat";
            this.cbKeyFormat.Size = new System.Drawing.Size(180, 20);
            this.cbKeyFormat.TabIndex = 1;
            this.cbKeyFormat.SelectedIndexChanged += new System.EventHandler(this.HandleFormDataChanged);
            // 
            // tbWepKey
            // 
            this.tbWepKey.Location = new System.Drawing.Point(8, 49);
            this.tbWepKey.MaxLength = 13;
            this.tbWepKey.Name = "tbWepKey";
            this.tbWepKey.Size = new System.Drawing.Size(312, 22);
            this.tbWepKey.TabIndex = 2;
            this.tbWepKey.TextChanged += new System.EventHandler(this.HandleFormDataChanged);
            // 
            // gbWpa
            // 
            this.gbWpa.Controls.Add(this.label2);
            this.gbWpa.Controls.Add(this.tbPassPhrase);
            this.gbWpa.Location = new System.Drawing.Point(3, 38);
            this.gbWpa.Name = "gbWpa";
            this.gbWpa.Size = new System.Drawing.Size(330, 56);
            this.gbWpa.TabIndex = 3;
            this.gbWpa.TabStop = false;
            this.gbWpa.Text = "WPA Personal";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(6, 21);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(120, 20);
            this.label2.TabIndex = 0;
            this.label2.Text = "Pass Phrase";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbPassPhrase
            // 
            this.tbPassPhrase.Location = new System.Drawing.Point(140, 21);
            this.tbPassPhrase.MaxLength = 63;
            this.tbPassPhrase.Name = "tbPassPhrase";
            this.tbPassPhrase.Size = new System.Drawing.Size(180, 22);
            this.tbPassPhrase.TabIndex = 1;
            this.tbPassPhrase.UseSystemPasswordChar = true;
            this.tbPassPhrase.TextChanged += new System.EventHandler(this.HandleFormDataChanged);
            // 
            // gbEnterprise
            // 
            this.gbEnterprise.Controls.Add(this.label3);
            this.gbEnterprise.Controls.Add(this.mtbRadiusIP);
            this.gbEnterprise.Controls.Add(this.label4);
            this.gbEnterprise.Controls.Add(this.tbRadiusPort);
            this.gbEnterprise.Controls.Add(this.label5);
            this.gbEnterprise.Controls.Add(this.tbShareSecret);
            this.gbEnterprise.Location = new System.Drawing.Point(3, 38);
            this.gbEnterprise.Name = "gbEnterprise";
            this.gbEnterprise.Size = new System.Drawing.Size(330, 110);
            this.gbEnterprise.TabIndex = 4;
            this.gbEnterprise.TabStop = false;
            this.gbEnterprise.Text = "RADIUS Server";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(6, 21);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(120, 20);
            this.label3.TabIndex = 0;
            this.label3.Text = "IP Address";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mtbRadiusIP
            // 
            this.mtbRadiusIP.Location = new System.Drawing.Point(140, 21);
            this.mtbRadiusIP.Masked = SelbeVex.DataMask.IpAddress;
            this.mtbRadiusIP.MaxLength = 15;
            this.mtbRadiusIP.Name = "mtbRadiusIP";
            this.mtbRadiusIP.Size = new System.Drawing.Size(180, 22);
            this.mtbRadiusIP.TabIndex = 1;
            this.mtbRadiusIP.TextChanged += new System.EventHandler(this.HandleFormDataChanged);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(6, 49);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(120, 20);
            this.label4.TabIndex = 2;
            this.label4.Text = "Port";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbRadiusPort
            // 
            this.tbRadiusPort.Location = new System.Drawing.Point(140, 49);
            this.tbRadiusPort.MaxLength = 5;
            this.tbRadiusPort.Name = "tbRadiusPort";
            this.tbRadiusPort.Size = new System.Drawing.Size(60, 22);
            this.tbRadiusPort.TabIndex = 3;
            this.tbRadiusPort.TextChanged += new System.EventHandler(this.HandleFormDataChanged);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(6, 77);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(120, 20);
            this.label5.TabIndex = 4;
            this.label5.Text = "Shared Secret";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbShareSecret
            // 
            this.tbShareSecret.Location = new System.Drawing.Point(140, 77);
            this.tbShareSecret.MaxLength = 63;
            this.tbShareSecret.Name = "tbShareSecret";
            this.tbShareSecret.Size = new System.Drawing.Size(180, 22);
            this.tbShareSecret.TabIndex = 5;
            this.tbShareSecret.UseSystemPasswordChar = true;
            this.tbShareSecret.TextChanged += new System.EventHandler(this.HandleFormDataChanged);
            // 
            // WirelessLanSecurityConfigForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cbEncryption);
            this.Controls.Add(this.gbWep);
            this.Controls.Add(this.gbWpa);
            this.Controls.Add(this.gbEnterprise);
            this.Name = "WirelessLanSecurityConfigForm";
            this.Size = new System.Drawing.Size(340, 160);
            this.gbWep.ResumeLayout(false);
            this.gbWep.PerformLayout();
            this.gbWpa.ResumeLayout(false);
            this.gbWpa.PerformLayout();
            this.gbEnterprise.ResumeLayout(false);
            this.gbEnterprise.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
