/*
 * Basic page of one wireless LAN of an access point (WirelessLanInfo): on/off, operation mode,
 * SSID, country, band width and channel. The band widths and the channels a country allows come
 * from the device's tables (DeviceBase.BandWidthTableList / ChannelTableList, keyed "2.4G" and
 * "5G"); the channel is kept as its number, 0 standing for automatic selection.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using SelbeVex;
using JALBEBEXConfigNew;

namespace ObdaTia
{
    public class WirelessLanInfoConfigForm : ConfigDataBaseForm
    {
        #region Private fields
        private WirelessLanInfo m_WirelessLanInfo;
        /// <summary>
        /// Band of this LAN: 0 is 2.4 GHz, 1 is 5 GHz.
        /// </summary>
        private int m_Band;

        private ErrorProvider m_ErrorProvider = new ErrorProvider();

        private static readonly int[] s_Channels24G = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14 };
        private static readonly int[] s_Channels5G = { 36, 38, 40, 42, 44, 46, 48, 52, 56, 60, 64, 100, 104, 108, 112, 116, 120, 124, 128, 132, 136, 140, 144, 149, 153, 157, 161, 165 };

        #region For Language Support
        private static string m_MsgAccessPoint = "Access Point";
        private static string m_MsgClient = "Client";
        private static string m_MsgRepeater = "Repeater";
        private static string m_MsgAuto = "Auto";
        private static string m_Message1 = "Please input the SSID (1 to 32 characters).";
        #endregion

        #region For Skin Support
        private static SelnoviaDataNode m_LanguageDataNode = null;
        private static SelnoviaDataNode m_LayoutDataNode = null;
        private static SelnoviaDataNode m_ResourceDataNode = null;
        #endregion
        #endregion

        #region Constructor
        public WirelessLanInfoConfigForm()
            : this(null)
        {
        }

        public WirelessLanInfoConfigForm(DeviceBase device)
            : base(device)
        {
            InitializeComponent();

            LoadDataNode("WirelessLanInfoConfigForm");

            m_MsgAccessPoint = m_LanguageDataNode["m_MsgAccessPoint"].GetString(m_MsgAccessPoint);
            m_MsgClient = m_LanguageDataNode["m_MsgClient"].GetString(m_MsgClient);
            m_MsgRepeater = m_LanguageDataNode["m_MsgRepeater"].GetString(m_MsgRepeater);
            m_MsgAuto = m_LanguageDataNode["m_MsgAuto"].GetString(m_MsgAuto);
            m_Message1 = m_LanguageDataNode["m_Message1"].GetString(m_Message1);

            this.cbOPMode.Items.Add(m_MsgAccessPoint);
            this.cbOPMode.Items.Add(m_MsgClient);
            this.cbOPMode.Items.Add(m_MsgRepeater);

            foreach (string country in Enum.GetNames(typeof(CountryCode)))
            {
                this.cbCountry.Items.Add(country);
            }

            m_ErrorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
        }

        public override SelnoviaDataNode LanguageDataNode { get { return m_LanguageDataNode; } set { m_LanguageDataNode = value; } }

        public override SelnoviaDataNode LayoutDataNode { get { return m_LayoutDataNode; } set { m_LayoutDataNode = value; } }

        public override SelnoviaDataNode ResourceDataNode { get { return m_ResourceDataNode; } set { m_ResourceDataNode = value; } }
        #endregion

        #region Public methods
        public void SetFormData(WirelessLanInfo wirelessLanInfo, int index)
        {
            m_WirelessLanInfo = wirelessLanInfo;
            m_Band = index;

            OnResetFormData();

            SubscribeConfigDataChange(m_WirelessLanInfo);
        }

        public override void OnResetFormData()
        {
            if (m_WirelessLanInfo == null)
                return;

            this.cbEnable.Checked = m_WirelessLanInfo.Enable;
            if (m_WirelessLanInfo.OPMode < this.cbOPMode.Items.Count)
                this.cbOPMode.SelectedIndex = m_WirelessLanInfo.OPMode;
            this.tbSSID.Text = m_WirelessLanInfo.SSID ?? string.Empty;
            this.tbBSSID.Text = m_WirelessLanInfo.BSSID;
            if (m_WirelessLanInfo.Country < this.cbCountry.Items.Count)
                this.cbCountry.SelectedIndex = m_WirelessLanInfo.Country;

            FillBandWidths();
            SelnoviaUnsortedList bandWidths = GetBandWidthList();
            if (bandWidths != null)
            {
                foreach (string name in bandWidths.Keys)
                {
                    if (Convert.ToInt32(bandWidths[name]) == m_WirelessLanInfo.BandWidth)
                        this.cbBandWidth.SelectedItem = name;
                }
            }

            FillChannels();
            this.cbChannel.SelectedItem = ChannelToString(GetChannel());
            if (this.cbChannel.SelectedIndex < 0)
                this.cbChannel.SelectedIndex = 0;

            base.OnResetFormData();
        }

        public override void UpdateConfigData()
        {
            if (m_WirelessLanInfo == null || !IsDirty)
                return;

            if (m_WirelessLanInfo.Enable != this.cbEnable.Checked)
                m_WirelessLanInfo.Enable = this.cbEnable.Checked;
            if (this.cbOPMode.SelectedIndex >= 0 && m_WirelessLanInfo.OPMode != this.cbOPMode.SelectedIndex)
                m_WirelessLanInfo.OPMode = (byte)this.cbOPMode.SelectedIndex;
            if ((m_WirelessLanInfo.SSID ?? string.Empty) != this.tbSSID.Text)
                m_WirelessLanInfo.SSID = this.tbSSID.Text;
            if (this.cbCountry.SelectedIndex >= 0 && m_WirelessLanInfo.Country != this.cbCountry.SelectedIndex)
                m_WirelessLanInfo.Country = (byte)this.cbCountry.SelectedIndex;

            int bandWidth = GetSelectedBandWidth();
            if (bandWidth >= 0 && m_WirelessLanInfo.BandWidth != bandWidth)
                m_WirelessLanInfo.BandWidth = (byte)bandWidth;

            uint channel = GetSelectedChannel();
            if (channel != GetChannel())
            {
                if (m_Band == (int)BandSelectMode.Band24G)
                    m_WirelessLanInfo.Channel2GCapability = channel;
                else
                    m_WirelessLanInfo.Channel5GCapability = channel;
            }
        }

        public override bool IsDirty
        {
            get
            {
                if (m_WirelessLanInfo == null)
                    return false;

                int bandWidth = GetSelectedBandWidth();

                return this.cbEnable.Checked != m_WirelessLanInfo.Enable
                    || (this.cbOPMode.SelectedIndex >= 0 && this.cbOPMode.SelectedIndex != m_WirelessLanInfo.OPMode)
                    || this.tbSSID.Text != (m_WirelessLanInfo.SSID ?? string.Empty)
                    || (this.cbCountry.SelectedIndex >= 0 && this.cbCountry.SelectedIndex != m_WirelessLanInfo.Country)
                    || (bandWidth >= 0 && bandWidth != m_WirelessLanInfo.BandWidth)
                    || GetSelectedChannel() != GetChannel();
            }
        }

        public override bool CheckUserInputValidate()
        {
            return this.tbSSID.Text.Length > 0 && this.tbSSID.Text.Length <= 32;
        }

        public override void FocusOnInvalidControl()
        {
            if (!CheckUserInputValidate())
            {
                m_ErrorProvider.SetError(this.tbSSID, m_Message1);
                this.tbSSID.Focus();
            }
        }
        #endregion

        #region Private methods
        private string BandKey
        {
            get { return (m_Band == (int)BandSelectMode.Band24G) ? "2.4G" : "5G"; }
        }

        private uint GetChannel()
        {
            return (m_Band == (int)BandSelectMode.Band24G) ? m_WirelessLanInfo.Channel2GCapability : m_WirelessLanInfo.Channel5GCapability;
        }

        private string ChannelToString(uint channel)
        {
            return (channel == 0) ? m_MsgAuto : channel.ToString();
        }

        private uint GetSelectedChannel()
        {
            if (this.cbChannel.SelectedItem == null)
                return GetChannel();

            // "Auto" does not parse and stands for channel 0.
            uint channel;
            return uint.TryParse((string)this.cbChannel.SelectedItem, out channel) ? channel : 0;
        }

        private SelnoviaUnsortedList GetBandWidthList()
        {
            Hashtable table = (m_Device != null) ? m_Device.BandWidthTableList : null;
            if (table == null)
                return null;
            return table[BandKey] as SelnoviaUnsortedList;
        }

        private int GetSelectedBandWidth()
        {
            SelnoviaUnsortedList bandWidths = GetBandWidthList();
            if (bandWidths == null || this.cbBandWidth.SelectedItem == null)
                return -1;
            return Convert.ToInt32(bandWidths[this.cbBandWidth.SelectedItem]);
        }

        private void FillBandWidths()
        {
            this.cbBandWidth.Items.Clear();
            SelnoviaUnsortedList bandWidths = GetBandWidthList();
            if (bandWidths == null)
                return;
            foreach (string name in bandWidths.Keys)
            {
                this.cbBandWidth.Items.Add(name);
            }
        }

        /// <summary>
        /// Lists "Auto" and the channels that the selected country allows on this band; each
        /// allowed channel is one bit of the country's mask, the first channel in the highest bit.
        /// </summary>
        private void FillChannels()
        {
            object selected = this.cbChannel.SelectedItem;

            this.cbChannel.Items.Clear();
            this.cbChannel.Items.Add(m_MsgAuto);

            uint mask = uint.MaxValue;
            Hashtable table = (m_Device != null) ? m_Device.ChannelTableList : null;
            if (table != null && table[BandKey] is Hashtable && this.cbCountry.SelectedIndex >= 0)
            {
                object countryMask = ((Hashtable)table[BandKey])[this.cbCountry.SelectedIndex];
                if (countryMask != null)
                    mask = (uint)countryMask;
            }

            int[] channels = (m_Band == (int)BandSelectMode.Band24G) ? s_Channels24G : s_Channels5G;
            for (int i = 0; i < channels.Length; i++)
            {
                if ((mask & (1u << (31 - i))) != 0)
                    this.cbChannel.Items.Add(channels[i].ToString());
            }

            if (selected != null && this.cbChannel.Items.Contains(selected))
                this.cbChannel.SelectedItem = selected;
            else
                this.cbChannel.SelectedIndex = 0;
        }

        private void cbCountry_SelectedIndexChanged(object sender, EventArgs e)
        {
            FillChannels();
            OnFormDataChanged();
        }

        private void tbSSID_TextChanged(object sender, EventArgs e)
        {
            m_ErrorProvider.Clear();
            OnFormDataChanged();
        }

        private void HandleFormDataChanged(object sender, EventArgs e)
        {
            OnFormDataChanged();
        }
        #endregion

        #region Layout
        private System.ComponentModel.IContainer components = null;
        protected System.Windows.Forms.GroupBox groupBox1;
        protected System.Windows.Forms.CheckBox cbEnable;
        protected System.Windows.Forms.Label label1;
        protected System.Windows.Forms.ComboBox cbOPMode;
        protected System.Windows.Forms.Label label2;
        protected System.Windows.Forms.TextBox tbSSID;
        protected System.Windows.Forms.Label label3;
        protected System.Windows.Forms.TextBox tbBSSID;
        protected System.Windows.Forms.Label label4;
        protected System.Windows.Forms.ComboBox cbCountry;
        protected System.Windows.Forms.Label label5;
        protected System.Windows.Forms.ComboBox cbBandWidth;
        protected System.Windows.Forms.Label label6;
        protected System.Windows.Forms.ComboBox cbChannel;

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
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbEnable = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cbOPMode = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbSSID = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbBSSID = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.cbCountry = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.cbBandWidth = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.cbChannel = new System.Windows.Forms.ComboBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cbEnable);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.cbOPMode);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.tbSSID);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.tbBSSID);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.cbCountry);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.cbBandWidth);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.cbChannel);
            this.groupBox1.Location = new System.Drawing.Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(330, 208);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Wireless LAN";
            // 
            // cbEnable
            // 
            this.cbEnable.AutoSize = true;
            this.cbEnable.Location = new System.Drawing.Point(8, 21);
            this.cbEnable.Name = "cbEnable";
            this.cbEnable.Size = new System.Drawing.Size(60, 16);
            this.cbEnable.TabIndex = 0;
            this.cbEnable.Text = "Enable";
            this.cbEnable.UseVisualStyleBackColor = true;
            this.cbEnable.CheckedChanged += new System.EventHandler(this.HandleFormDataChanged);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(6, 46);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(120, 20);
            this.label1.TabIndex = 1;
            this.label1.Text = "Operation Mode";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbOPMode
            // 
            this.cbOPMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbOPMode.Location = new System.Drawing.Point(140, 46);
            this.cbOPMode.Name = "cbOPMode";
            this.cbOPMode.Size = new System.Drawing.Size(180, 20);
            this.cbOPMode.TabIndex = 2;
            this.cbOPMode.SelectedIndexChanged += new System.EventHandler(this.HandleFormDataChanged);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(6, 72);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(120, 20);
            this.label2.TabIndex = 3;
            this.label2.Text = "SSID";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbSSID
            // 
            this.tbSSID.Location = new System.Drawing.Point(140, 72);
            this.tbSSID.MaxLength = 32;
            this.tbSSID.Name = "tbSSID";
            this.tbSSID.Size = new System.Drawing.Size(180, 22);
            this.tbSSID.TabIndex = 4;
            this.tbSSID.TextChanged += new System.EventHandler(this.tbSSID_TextChanged);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(6, 100);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(120, 20);
            this.label3.TabIndex = 5;
            this.label3.Text = "BSSID";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbBSSID
            // 
            this.tbBSSID.Location = new System.Drawing.Point(140, 100);
            this.tbBSSID.Name = "tbBSSID";
            this.tbBSSID.ReadOnly = true;
            this.tbBSSID.Size = new System.Drawing.Size(180, 22);
            this.tbBSSID.TabIndex = 6;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(6, 128);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(120, 20);
            this.label4.TabIndex = 7;
            this.label4.Text = "Country";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbCountry
            // 
            this.cbCountry.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCountry.Location = new System.Drawing.Point(140, 128);
            this.cbCountry.Name = "cbCountry";
            this.cbCountry.Size = new System.Drawing.Size(180, 20);
            this.cbCountry.TabIndex = 8;
            this.cbCountry.SelectedIndexChanged += new System.EventHandler(this.cbCountry_SelectedIndexChanged);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(6, 154);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(120, 20);
            this.label5.TabIndex = 9;
            this.label5.Text = "Band Width";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbBandWidth
            // 
            this.cbBandWidth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbBandWidth.Location = new System.Drawing.Point(140, 154);
            this.cbBandWidth.Name = "cbBandWidth";
            this.cbBandWidth.Size = new System.Drawing.Size(180, 20);
            this.cbBandWidth.TabIndex = 10;
            this.cbBandWidth.SelectedIndexChanged += new System.EventHandler(this.HandleFormDataChanged);
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(6, 180);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(120, 20);
            this.label6.TabIndex = 11;
            this.label6.Text = "Channel";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbChannel
            // 
            this.cbChannel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbChannel.Location = new System.Drawing.Point(140, 180);
            this.cbChannel.Name = "cbChannel";
            this.cbChannel.Size = new System.Drawing.Size(180, 20);
            this.cbChannel.TabIndex = 12;
            this.cbChannel.SelectedIndexChanged += new System.EventHandler(this.HandleFormDataChanged);
            // 
            // WirelessLanInfoConfigForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.Controls.Add(this.groupBox1);
            this.Name = "WirelessLanInfoConfigForm";
            this.Size = new System.Drawing.Size(340, 218);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
