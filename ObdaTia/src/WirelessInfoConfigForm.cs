/*
 * Basic WLAN page of a wireless device server (WirelessInfoV2): SSID, network type, region,
 * channel and transmission rate, the state of the link (own MAC, the access point it is joined to,
 * wireless firmware), and a site survey. "Site Survey" raises RefreshSiteSurvey with the page's
 * index; the device queries the access points and hands the list back to
 * OnSiteSurveyListRefreshed. Double-clicking an access point takes over its SSID, type and channel.
 * The choices offered for region and network type are the bits of the device's RegionFlag and
 * ModeFlag. WirelessInfoConfigFormV1 (SelviRo) shows the V1 data on the same controls.
 */
using System;
using System.Windows.Forms;
using SelbeVex;
using JALBEBEXConfigNew;

namespace ObdaTia
{
    public class WirelessInfoConfigForm : ConfigDataBaseForm
    {
        #region Private fields
        private WirelessInfoV2 m_WirelessInfo;
        protected int m_Index;

        protected SelnoviaUnsortedList m_RegionList = new SelnoviaUnsortedList();
        protected SelnoviaUnsortedList m_ModeList = new SelnoviaUnsortedList();
        protected SelnoviaUnsortedList m_SpeedList = new SelnoviaUnsortedList();
        protected ErrorProvider m_ErrorProvider = new ErrorProvider();

        #region For Language Support
        protected static string m_MsgInfrastructure = "Infrastructure";
        protected static string m_MsgAdHoc = "Ad-Hoc";
        protected static string m_MsgAuto = "Auto";
        protected static string m_MsgRegion = "Region %Value%";
        protected static string m_MsgMode = "Mode %Value%";
        protected static string m_MsgEncrypted = "Yes";
        protected static string m_MsgNotEncrypted = "No";
        protected static string m_Message1 = "Please input the SSID (1 to 32 characters).";
        #endregion

        #region For Skin Support
        private static SelnoviaDataNode m_LanguageDataNode = null;
        private static SelnoviaDataNode m_LayoutDataNode = null;
        private static SelnoviaDataNode m_ResourceDataNode = null;
        #endregion
        #endregion

        #region Constructor
        public WirelessInfoConfigForm()
            : this(null)
        {
        }

        public WirelessInfoConfigForm(DeviceBase device)
            : base(device)
        {
            InitializeComponent();

            LoadDataNode("WirelessInfoConfigForm");

            m_MsgInfrastructure = m_LanguageDataNode["m_MsgInfrastructure"].GetString(m_MsgInfrastructure);
            m_MsgAdHoc = m_LanguageDataNode["m_MsgAdHoc"].GetString(m_MsgAdHoc);
            m_MsgAuto = m_LanguageDataNode["m_MsgAuto"].GetString(m_MsgAuto);
            m_MsgRegion = m_LanguageDataNode["m_MsgRegion"].GetString(m_MsgRegion);
            m_MsgMode = m_LanguageDataNode["m_MsgMode"].GetString(m_MsgMode);
            m_MsgEncrypted = m_LanguageDataNode["m_MsgEncrypted"].GetString(m_MsgEncrypted);
            m_MsgNotEncrypted = m_LanguageDataNode["m_MsgNotEncrypted"].GetString(m_MsgNotEncrypted);
            m_Message1 = m_LanguageDataNode["m_Message1"].GetString(m_Message1);

            for (int channel = 1; channel <= 14; channel++)
                this.cbChannel.Items.Add(channel.ToString());

            m_ErrorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
        }

        public override SelnoviaDataNode LanguageDataNode { get { return m_LanguageDataNode; } set { m_LanguageDataNode = value; } }

        public override SelnoviaDataNode LayoutDataNode { get { return m_LayoutDataNode; } set { m_LayoutDataNode = value; } }

        public override SelnoviaDataNode ResourceDataNode { get { return m_ResourceDataNode; } set { m_ResourceDataNode = value; } }
        #endregion

        #region Events
        /// <summary>
        /// Raised by the "Site Survey" button with the index given to SetFormData.
        /// </summary>
        public event NumericEventHandler RefreshSiteSurvey;
        #endregion

        #region Public methods
        public void SetFormData(WirelessInfoV2 wirelessInfo, int index)
        {
            m_WirelessInfo = wirelessInfo;
            m_Index = index;

            OnResetFormData();

            SubscribeConfigDataChange(m_WirelessInfo);
        }

        public override void OnResetFormData()
        {
            if (m_WirelessInfo != null)
            {
                FillChoices(m_WirelessInfo.RegionFlag, m_WirelessInfo.ModeFlag, m_WirelessInfo.SpeedSupport, m_WirelessInfo.SpeedUnitKbps);
                SelectValues(m_WirelessInfo.Region, m_WirelessInfo.Mode, m_WirelessInfo.Channel, m_WirelessInfo.SpeedCurrent, m_WirelessInfo.StationSSID);
                ShowStatus(m_WirelessInfo.StationMacAddress, m_WirelessInfo.APMacAddress, m_WirelessInfo.APSSID, m_WirelessInfo.WirelessFwVersion);
            }

            base.OnResetFormData();
        }

        public override void UpdateConfigData()
        {
            if (m_WirelessInfo == null)
                return;

            if (this.tbSSID.Text != (m_WirelessInfo.StationSSID ?? string.Empty))
                m_WirelessInfo.StationSSID = this.tbSSID.Text;
            if (this.cbRegion.SelectedItem != null && SelectedRegion != m_WirelessInfo.Region)
                m_WirelessInfo.Region = SelectedRegion;
            if (this.cbMode.SelectedItem != null && SelectedMode != m_WirelessInfo.Mode)
                m_WirelessInfo.Mode = SelectedMode;
            if (this.cbChannel.SelectedItem != null && SelectedChannel != m_WirelessInfo.Channel)
                m_WirelessInfo.Channel = SelectedChannel;
            if (this.cbSpeed.SelectedItem != null && SelectedSpeed != m_WirelessInfo.SpeedCurrent)
                m_WirelessInfo.SpeedCurrent = SelectedSpeed;
        }

        public override bool IsDirty
        {
            get
            {
                if (m_WirelessInfo == null)
                    return false;

                return this.tbSSID.Text != (m_WirelessInfo.StationSSID ?? string.Empty)
                    || (this.cbRegion.SelectedItem != null && SelectedRegion != m_WirelessInfo.Region)
                    || (this.cbMode.SelectedItem != null && SelectedMode != m_WirelessInfo.Mode)
                    || (this.cbChannel.SelectedItem != null && SelectedChannel != m_WirelessInfo.Channel)
                    || (this.cbSpeed.SelectedItem != null && SelectedSpeed != m_WirelessInfo.SpeedCurrent);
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

        public void OnSiteSurveyListRefreshed(AccessPointListInfoV2 apListInfo)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<AccessPointListInfoV2>(OnSiteSurveyListRefreshed), apListInfo);
                return;
            }

            this.lvSiteSurvey.Items.Clear();
            if (apListInfo == null || apListInfo.ApLists == null)
                return;

            for (int i = 0; i < apListInfo.ApListCount && i < apListInfo.ApLists.Length; i++)
            {
                AccessPointInfoV2 ap = apListInfo.ApLists[i];
                if (ap != null)
                    AddSiteSurveyEntry(ap.SSID, ap.MAC, ap.Channel, ap.NetType, ap.WepStatus, ap.SignalStrength);
            }
        }
        #endregion

        #region Protected methods
        protected uint SelectedRegion
        {
            get { return Convert.ToUInt32(m_RegionList.GetKeyByValue(this.cbRegion.SelectedItem)); }
        }

        protected uint SelectedMode
        {
            get { return Convert.ToUInt32(m_ModeList.GetKeyByValue(this.cbMode.SelectedItem)); }
        }

        protected uint SelectedChannel
        {
            get { return uint.Parse((string)this.cbChannel.SelectedItem); }
        }

        protected ushort SelectedSpeed
        {
            get { return Convert.ToUInt16(m_SpeedList.GetKeyByValue(this.cbSpeed.SelectedItem)); }
        }

        /// <summary>
        /// Offers the regions and network types whose bits are set in the flags, and the rates the
        /// device supports (0 = automatic).
        /// </summary>
        protected void FillChoices(uint regionFlag, uint modeFlag, ushort[] speeds, ushort speedUnitKbps)
        {
            m_RegionList.Clear();
            m_ModeList.Clear();
            m_SpeedList.Clear();
            for (int bit = 0; bit < 32; bit++)
            {
                uint value = 1u << bit;
                if ((regionFlag & value) == value)
                    m_RegionList.Add(value, m_MsgRegion.Replace("%Value%", value.ToString()));
                if ((modeFlag & value) == value)
                    m_ModeList.Add(value, ModeToString(value));
            }

            m_SpeedList.Add((ushort)0, m_MsgAuto);
            if (speeds != null)
            {
                foreach (ushort speed in speeds)
                {
                    if (speed != 0 && m_SpeedList[speed] == null)
                        m_SpeedList.Add(speed, SpeedToString(speed, speedUnitKbps));
                }
            }

            FillComboBox(this.cbRegion, m_RegionList);
            FillComboBox(this.cbMode, m_ModeList);
            FillComboBox(this.cbSpeed, m_SpeedList);
        }

        protected void SelectValues(uint region, uint mode, uint channel, ushort speed, string ssid)
        {
            this.cbRegion.SelectedItem = m_RegionList[region];
            this.cbMode.SelectedItem = m_ModeList[mode];
            this.cbChannel.SelectedItem = channel.ToString();
            this.cbSpeed.SelectedItem = m_SpeedList[speed];
            this.tbSSID.Text = ssid ?? string.Empty;
            m_ErrorProvider.Clear();
        }

        protected void ShowStatus(MACAddress stationMac, MACAddress apMac, string apSsid, string fwVersion)
        {
            this.tbMAC.Text = (stationMac != null) ? stationMac.ToString() : string.Empty;
            this.tbAPMAC.Text = (apMac != null) ? apMac.ToString() : string.Empty;
            this.tbAPSSID.Text = apSsid ?? string.Empty;
            this.tbFWVersion.Text = fwVersion ?? string.Empty;
        }

        protected void AddSiteSurveyEntry(string ssid, MACAddress mac, byte channel, byte netType, byte wepStatus, byte signal)
        {
            ListViewItem item = this.lvSiteSurvey.Items.Add(ssid ?? string.Empty);
            item.SubItems.Add((mac != null) ? mac.ToString() : string.Empty);
            item.SubItems.Add(channel.ToString());
            item.SubItems.Add(ModeToString(netType));
            item.SubItems.Add((wepStatus != 0) ? m_MsgEncrypted : m_MsgNotEncrypted);
            item.SubItems.Add(signal.ToString());
            item.Tag = new uint[] { channel, netType };
        }

        protected void HandleFormDataChanged(object sender, EventArgs e)
        {
            m_ErrorProvider.Clear();
            OnFormDataChanged();
        }
        #endregion

        #region Private methods
        private string ModeToString(uint mode)
        {
            if (mode == (uint)APInfo_NetType.Infrastructure)
                return m_MsgInfrastructure;
            if (mode == (uint)APInfo_NetType.AdHoc)
                return m_MsgAdHoc;
            return m_MsgMode.Replace("%Value%", mode.ToString());
        }

        private static string SpeedToString(ushort speed, ushort unitKbps)
        {
            double mbps = speed * (double)(unitKbps == 0 ? 1 : unitKbps) / 1000.0;
            return mbps.ToString("0.#") + " Mbps";
        }

        private static void FillComboBox(ComboBox comboBox, SelnoviaUnsortedList list)
        {
            comboBox.Items.Clear();
            foreach (string text in list.Values)
                comboBox.Items.Add(text);
        }

        private void btSiteSurvey_Click(object sender, EventArgs e)
        {
            if (RefreshSiteSurvey != null)
            {
                RefreshSiteSurvey(this, new NumericEventArgs(m_Index));
            }
        }

        private void lvSiteSurvey_DoubleClick(object sender, EventArgs e)
        {
            if (this.lvSiteSurvey.SelectedItems.Count == 0)
                return;

            ListViewItem item = this.lvSiteSurvey.SelectedItems[0];
            uint[] values = (uint[])item.Tag;
            this.tbSSID.Text = item.Text;
            if (m_ModeList[values[1]] != null)
                this.cbMode.SelectedItem = m_ModeList[values[1]];
            if (this.cbChannel.Items.Contains(values[0].ToString()))
                this.cbChannel.SelectedItem = values[0].ToString();
        }
        #endregion

        #region Layout
        private System.ComponentModel.IContainer components = null;
        protected System.Windows.Forms.GroupBox groupBox1;
        protected System.Windows.Forms.Label label1;
        protected System.Windows.Forms.TextBox tbSSID;
        protected System.Windows.Forms.Label label2;
        protected System.Windows.Forms.ComboBox cbMode;
        protected System.Windows.Forms.Label label3;
        protected System.Windows.Forms.ComboBox cbRegion;
        protected System.Windows.Forms.Label label4;
        protected System.Windows.Forms.ComboBox cbChannel;
        protected System.Windows.Forms.Label label5;
        protected System.Windows.Forms.ComboBox cbSpeed;
        protected System.Windows.Forms.GroupBox groupBox2;
        protected System.Windows.Forms.Label label6;
        protected System.Windows.Forms.TextBox tbMAC;
        protected System.Windows.Forms.Label label7;
        protected System.Windows.Forms.TextBox tbAPMAC;
        protected System.Windows.Forms.Label label8;
        protected System.Windows.Forms.TextBox tbAPSSID;
        protected System.Windows.Forms.Label label9;
        protected System.Windows.Forms.TextBox tbFWVersion;
        protected System.Windows.Forms.GroupBox groupBox3;
        protected System.Windows.Forms.ListView lvSiteSurvey;
        protected System.Windows.Forms.Button btSiteSurvey;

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
            this.label1 = new System.Windows.Forms.Label();
            this.tbSSID = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cbMode = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cbRegion = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.cbChannel = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.cbSpeed = new System.Windows.Forms.ComboBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label6 = new System.Windows.Forms.Label();
            this.tbMAC = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.tbAPMAC = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.tbAPSSID = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.tbFWVersion = new System.Windows.Forms.TextBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.lvSiteSurvey = new System.Windows.Forms.ListView();
            this.btSiteSurvey = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.tbSSID);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.cbMode);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.cbRegion);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.cbChannel);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.cbSpeed);
            this.groupBox1.Location = new System.Drawing.Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(300, 160);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Wireless Settings";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(6, 21);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(110, 20);
            this.label1.TabIndex = 0;
            this.label1.Text = "SSID";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbSSID
            // 
            this.tbSSID.Location = new System.Drawing.Point(120, 21);
            this.tbSSID.MaxLength = 32;
            this.tbSSID.Name = "tbSSID";
            this.tbSSID.Size = new System.Drawing.Size(170, 22);
            this.tbSSID.TabIndex = 1;
            this.tbSSID.TextChanged += new System.EventHandler(this.HandleFormDataChanged);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(6, 49);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(110, 20);
            this.label2.TabIndex = 2;
            this.label2.Text = "Network Type";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbMode
            // 
            this.cbMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMode.Location = new System.Drawing.Point(120, 49);
            this.cbMode.Name = "cbMode";
            this.cbMode.Size = new System.Drawing.Size(170, 20);
            this.cbMode.TabIndex = 3;
            this.cbMode.SelectedIndexChanged += new System.EventHandler(this.HandleFormDataChanged);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(6, 76);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(110, 20);
            this.label3.TabIndex = 4;
            this.label3.Text = "Region";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbRegion
            // 
            this.cbRegion.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbRegion.Location = new System.Drawing.Point(120, 76);
            this.cbRegion.Name = "cbRegion";
            this.cbRegion.Size = new System.Drawing.Size(170, 20);
            this.cbRegion.TabIndex = 5;
            this.cbRegion.SelectedIndexChanged += new System.EventHandler(this.HandleFormDataChanged);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(6, 103);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(110, 20);
            this.label4.TabIndex = 6;
            this.label4.Text = "Channel";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbChannel
            // 
            this.cbChannel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbChannel.Location = new System.Drawing.Point(120, 103);
            this.cbChannel.Name = "cbChannel";
            this.cbChannel.Size = new System.Drawing.Size(170, 20);
            this.cbChannel.TabIndex = 7;
            this.cbChannel.SelectedIndexChanged += new System.EventHandler(this.HandleFormDataChanged);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(6, 130);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(110, 20);
            this.label5.TabIndex = 8;
            this.label5.Text = "Transmission Rate";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbSpeed
            // 
            this.cbSpeed.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSpeed.Location = new System.Drawing.Point(120, 130);
            this.cbSpeed.Name = "cbSpeed";
            this.cbSpeed.Size = new System.Drawing.Size(170, 20);
            this.cbSpeed.TabIndex = 9;
            this.cbSpeed.SelectedIndexChanged += new System.EventHandler(this.HandleFormDataChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.tbMAC);
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this.tbAPMAC);
            this.groupBox2.Controls.Add(this.label8);
            this.groupBox2.Controls.Add(this.tbAPSSID);
            this.groupBox2.Controls.Add(this.label9);
            this.groupBox2.Controls.Add(this.tbFWVersion);
            this.groupBox2.Location = new System.Drawing.Point(309, 3);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(300, 160);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Status";
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(6, 21);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(110, 20);
            this.label6.TabIndex = 0;
            this.label6.Text = "MAC Address";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbMAC
            // 
            this.tbMAC.Location = new System.Drawing.Point(120, 21);
            this.tbMAC.Name = "tbMAC";
            this.tbMAC.ReadOnly = true;
            this.tbMAC.Size = new System.Drawing.Size(170, 22);
            this.tbMAC.TabIndex = 1;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(6, 49);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(110, 20);
            this.label7.TabIndex = 2;
            this.label7.Text = "AP MAC Address";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbAPMAC
            // 
            this.tbAPMAC.Location = new System.Drawing.Point(120, 49);
            this.tbAPMAC.Name = "tbAPMAC";
            this.tbAPMAC.ReadOnly = true;
            this.tbAPMAC.Size = new System.Drawing.Size(170, 22);
            this.tbAPMAC.TabIndex = 3;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(6, 76);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(110, 20);
            this.label8.TabIndex = 4;
            this.label8.Text = "AP SSID";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbAPSSID
            // 
            this.tbAPSSID.Location = new System.Drawing.Point(120, 76);
            this.tbAPSSID.Name = "tbAPSSID";
            this.tbAPSSID.ReadOnly = true;
            this.tbAPSSID.Size = new System.Drawing.Size(170, 22);
            this.tbAPSSID.TabIndex = 5;
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(6, 103);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(110, 20);
            this.label9.TabIndex = 6;
            this.label9.Text = "Firmware Version";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbFWVersion
            // 
            this.tbFWVersion.Location = new System.Drawing.Point(120, 103);
            this.tbFWVersion.Name = "tbFWVersion";
            this.tbFWVersion.ReadOnly = true;
            this.tbFWVersion.Size = new System.Drawing.Size(170, 22);
            this.tbFWVersion.TabIndex = 7;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.lvSiteSurvey);
            this.groupBox3.Controls.Add(this.btSiteSurvey);
            this.groupBox3.Location = new System.Drawing.Point(3, 169);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(606, 220);
            this.groupBox3.TabIndex = 2;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Site Survey";
            // 
            // lvSiteSurvey
            // 
            this.lvSiteSurvey.Columns.Add("SSID", 150);
            this.lvSiteSurvey.Columns.Add("MAC Address", 130);
            this.lvSiteSurvey.Columns.Add("Channel", 60);
            this.lvSiteSurvey.Columns.Add("Network Type", 100);
            this.lvSiteSurvey.Columns.Add("Encryption", 70);
            this.lvSiteSurvey.Columns.Add("Signal", 60);
            this.lvSiteSurvey.FullRowSelect = true;
            this.lvSiteSurvey.Location = new System.Drawing.Point(6, 21);
            this.lvSiteSurvey.MultiSelect = false;
            this.lvSiteSurvey.Name = "lvSiteSurvey";
            this.lvSiteSurvey.Size = new System.Drawing.Size(594, 162);
            this.lvSiteSurvey.TabIndex = 0;
            this.lvSiteSurvey.View = System.Windows.Forms.View.Details;
            this.lvSiteSurvey.DoubleClick += new System.EventHandler(this.lvSiteSurvey_DoubleClick);
            // 
            // btSiteSurvey
            // 
            this.btSiteSurvey.Location = new System.Drawing.Point(6, 189);
            this.btSiteSurvey.Name = "btSiteSurvey";
            this.btSiteSurvey.Size = new System.Drawing.Size(100, 24);
            this.btSiteSurvey.TabIndex = 1;
            this.btSiteSurvey.Text = "Site Survey";
            this.btSiteSurvey.UseVisualStyleBackColor = true;
            this.btSiteSurvey.Click += new System.EventHandler(this.btSiteSurvey_Click);
            // 
            // WirelessInfoConfigForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox3);
            this.Name = "WirelessInfoConfigForm";
            this.Size = new System.Drawing.Size(612, 392);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
