/*
 * System page of a switch: the system page (name, description, version, services) plus the switch
 * settings of ServiceInfoV2 (management, energy-efficient Ethernet, VIP port, loop detection,
 * broadcast storm rate) and LLDPInfoV2. Changing the management setting raises BounsEvent, with
 * which the device enables or disables its SNMP and Ethernet pages.
 */
using System;
using System.Windows.Forms;
using SelbeVex;
using JALBEBEXConfigNew;

namespace ObdaTia
{
    public class DeviceSysConfigV3Form : DeviceSysConfigForm
    {
        #region translatable string
        private static string m_Message1 = "The broadcast rate must be between 1 and %MAX%";
        private static string m_Message2 = "The LLDP interval must be between 5 and 32768 seconds";
        #endregion

        #region Private fields
        /// <summary>
        /// Limits of the LLDP transmit interval (IEEE 802.1AB msgTxInterval), in seconds.
        /// </summary>
        private const int MinLLDPInterval = 5;
        private const int MaxLLDPInterval = 32768;
        private ServiceInfoV2 m_ServiceInfo;
        private LLDPInfoV2 m_LLDPInfo;
        private ErrorProvider m_ErrorProvider = new ErrorProvider();
        private Control m_InvalidControl;
        #endregion

        #region Constructor
        public DeviceSysConfigV3Form()
            : this(null)
        {
        }

        public DeviceSysConfigV3Form(DeviceBase device)
            : base(device)
        {
            InitializeComponent();

            SelnoviaDataNode languageDataNode = SelnoviaLanguage.GetDataNode("DeviceSysConfigV3Form");
            m_Message1 = languageDataNode["Message1"].GetString(m_Message1);
            m_Message2 = languageDataNode["Message2"].GetString(m_Message2);

            m_ErrorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
        }
        #endregion

        #region Events
        /// <summary>
        /// Raised with the management setting whenever the page shows or the user changes it.
        /// </summary>
        public event EventHandler<BounsEventArgs> BounsEvent;
        #endregion

        #region Public methods
        public new void SetFormData(SysInfoV2 sysInfo, ServiceInfoV2 serviceInfo)
        {
            SetFormData(sysInfo, serviceInfo, null);
        }

        public void SetFormData(SysInfoV2 sysInfo, ServiceInfoV2 serviceInfo, LLDPInfoV2 lldpInfo)
        {
            m_ServiceInfo = serviceInfo;
            m_LLDPInfo = lldpInfo;

            this.gbSwitch.Visible = (m_ServiceInfo != null || m_LLDPInfo != null);
            this.cbBouns.Visible = (m_ServiceInfo != null);
            this.cbEEE.Visible = (m_ServiceInfo != null) && m_Device.SupportEnergyEfficientEthernet;
            this.cbVIPPort.Visible = (m_ServiceInfo != null) && m_Device.SupportVIPPort;
            this.cbLoopDetect.Visible = (m_ServiceInfo != null) && m_Device.SupportLoopDetect;
            this.cbBC.Visible = this.tbBCRate.Visible = (m_ServiceInfo != null) && m_Device.SupportBC;
            this.cbLLDP.Visible = this.tbLLDPInterval.Visible = (m_LLDPInfo != null);

            base.SetFormData(sysInfo, serviceInfo);

            SubscribeConfigDataChange(m_LLDPInfo);
        }

        public override void OnResetFormData()
        {
            if (m_ServiceInfo != null)
            {
                this.cbBouns.Checked = m_ServiceInfo.EnableMbusSlaveMapping;
                this.cbEEE.Checked = m_ServiceInfo.EnableEnergyEfficientEthernet;
                this.cbVIPPort.Checked = m_ServiceInfo.EnableVIPPort;
                this.cbLoopDetect.Checked = m_ServiceInfo.EnableLoopDetect;
                this.cbBC.Checked = m_ServiceInfo.EnableBC;
                this.tbBCRate.Text = m_ServiceInfo.BCRate.ToString();
            }
            if (m_LLDPInfo != null)
            {
                this.cbLLDP.Checked = m_LLDPInfo.EnableLLDP;
                this.tbLLDPInterval.Text = m_LLDPInfo.LLDPInterval.ToString();
            }
            m_ErrorProvider.Clear();

            base.OnResetFormData();

            if (m_ServiceInfo != null)
                OnBounsEvent();
        }

        public override void UpdateConfigData()
        {
            base.UpdateConfigData();

            if (m_ServiceInfo != null)
            {
                if (m_ServiceInfo.EnableMbusSlaveMapping != this.cbBouns.Checked)
                    m_ServiceInfo.EnableMbusSlaveMapping = this.cbBouns.Checked;
                if (m_Device.SupportEnergyEfficientEthernet && m_ServiceInfo.EnableEnergyEfficientEthernet != this.cbEEE.Checked)
                    m_ServiceInfo.EnableEnergyEfficientEthernet = this.cbEEE.Checked;
                if (m_Device.SupportVIPPort && m_ServiceInfo.EnableVIPPort != this.cbVIPPort.Checked)
                    m_ServiceInfo.EnableVIPPort = this.cbVIPPort.Checked;
                if (m_Device.SupportLoopDetect && m_ServiceInfo.EnableLoopDetect != this.cbLoopDetect.Checked)
                    m_ServiceInfo.EnableLoopDetect = this.cbLoopDetect.Checked;
                if (m_Device.SupportBC)
                {
                    if (m_ServiceInfo.EnableBC != this.cbBC.Checked)
                        m_ServiceInfo.EnableBC = this.cbBC.Checked;
                    if (this.cbBC.Checked)
                    {
                        uint rate = uint.Parse(this.tbBCRate.Text.Trim());
                        if (m_ServiceInfo.BCRate != rate)
                            m_ServiceInfo.BCRate = rate;
                    }
                }
            }

            if (m_LLDPInfo != null)
            {
                if (m_LLDPInfo.EnableLLDP != this.cbLLDP.Checked)
                    m_LLDPInfo.EnableLLDP = this.cbLLDP.Checked;
                if (this.cbLLDP.Checked)
                {
                    ushort interval = ushort.Parse(this.tbLLDPInterval.Text.Trim());
                    if (m_LLDPInfo.LLDPInterval != interval)
                        m_LLDPInfo.LLDPInterval = interval;
                }
            }
        }

        public override bool IsDirty
        {
            get
            {
                if (base.IsDirty)
                    return true;

                if (m_ServiceInfo != null
                    && (m_ServiceInfo.EnableMbusSlaveMapping != this.cbBouns.Checked
                        || (m_Device.SupportEnergyEfficientEthernet && m_ServiceInfo.EnableEnergyEfficientEthernet != this.cbEEE.Checked)
                        || (m_Device.SupportVIPPort && m_ServiceInfo.EnableVIPPort != this.cbVIPPort.Checked)
                        || (m_Device.SupportLoopDetect && m_ServiceInfo.EnableLoopDetect != this.cbLoopDetect.Checked)
                        || (m_Device.SupportBC && (m_ServiceInfo.EnableBC != this.cbBC.Checked || (this.cbBC.Checked && this.tbBCRate.Text.Trim() != m_ServiceInfo.BCRate.ToString())))))
                    return true;

                return m_LLDPInfo != null
                    && (m_LLDPInfo.EnableLLDP != this.cbLLDP.Checked || (this.cbLLDP.Checked && this.tbLLDPInterval.Text.Trim() != m_LLDPInfo.LLDPInterval.ToString()));
            }
        }

        /// <summary>
        /// An enabled broadcast limit has a rate between 1 and the device's maximum (BCRateMaximum),
        /// an enabled LLDP an interval between 5 and 32768 seconds.
        /// </summary>
        public override bool CheckUserInputValidate()
        {
            m_ErrorProvider.Clear();
            m_InvalidControl = null;

            if (m_ServiceInfo != null && m_Device.SupportBC && this.cbBC.Checked)
            {
                uint rate;
                if (!uint.TryParse(this.tbBCRate.Text.Trim(), out rate) || rate < 1 || rate > m_Device.BCRateMaximum)
                    SetInvalid(this.tbBCRate, m_Message1.Replace("%MAX%", m_Device.BCRateMaximum.ToString()));
            }

            if (m_LLDPInfo != null && this.cbLLDP.Checked)
            {
                int interval;
                if (!int.TryParse(this.tbLLDPInterval.Text.Trim(), out interval) || interval < MinLLDPInterval || interval > MaxLLDPInterval)
                    SetInvalid(this.tbLLDPInterval, m_Message2);
            }

            return m_InvalidControl == null && base.CheckUserInputValidate();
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

        private void OnBounsEvent()
        {
            if (BounsEvent != null)
            {
                BounsEvent(this, new BounsEventArgs(this.cbBouns.Checked));
            }
        }

        private void HandleBounsChanged(object sender, EventArgs e)
        {
            OnBounsEvent();
            OnFormDataChanged();
        }

        private void HandleSwitchDataChanged(object sender, EventArgs e)
        {
            this.tbBCRate.Enabled = this.cbBC.Checked;
            this.tbLLDPInterval.Enabled = this.cbLLDP.Checked;
            OnFormDataChanged();
        }
        #endregion

        #region Layout
        private System.Windows.Forms.GroupBox gbSwitch;
        private System.Windows.Forms.CheckBox cbBouns;
        private System.Windows.Forms.CheckBox cbEEE;
        private System.Windows.Forms.CheckBox cbVIPPort;
        private System.Windows.Forms.CheckBox cbLoopDetect;
        private System.Windows.Forms.CheckBox cbBC;
        private System.Windows.Forms.TextBox tbBCRate;
        private System.Windows.Forms.CheckBox cbLLDP;
        private System.Windows.Forms.TextBox tbLLDPInterval;

        private CheckBox NewCheckBox(string name, string text, int top)
        {
            CheckBox checkBox = new CheckBox();
            checkBox.AutoSize = true;
            checkBox.Location = new System.Drawing.Point(8, top);
            checkBox.Name = name;
            checkBox.Text = text;
            checkBox.UseVisualStyleBackColor = true;
            checkBox.CheckedChanged += new System.EventHandler(this.HandleSwitchDataChanged);
            this.gbSwitch.Controls.Add(checkBox);
            return checkBox;
        }

        private TextBox NewTextBox(string name, int top)
        {
            TextBox textBox = new TextBox();
            textBox.Location = new System.Drawing.Point(150, top - 2);
            textBox.Name = name;
            textBox.Size = new System.Drawing.Size(80, 22);
            textBox.TextChanged += new System.EventHandler(this.HandleSwitchDataChanged);
            this.gbSwitch.Controls.Add(textBox);
            return textBox;
        }

        private void InitializeComponent()
        {
            this.gbSwitch = new System.Windows.Forms.GroupBox();
            this.gbSwitch.SuspendLayout();
            this.SuspendLayout();
            this.cbBouns = NewCheckBox("cbBouns", "IP Management", 21);
            this.cbBouns.CheckedChanged -= new System.EventHandler(this.HandleSwitchDataChanged);
            this.cbBouns.CheckedChanged += new System.EventHandler(this.HandleBounsChanged);
            this.cbEEE = NewCheckBox("cbEEE", "Energy Efficient Ethernet", 43);
            this.cbVIPPort = NewCheckBox("cbVIPPort", "VIP Port", 65);
            this.cbLoopDetect = NewCheckBox("cbLoopDetect", "Loop Detection", 87);
            this.cbBC = NewCheckBox("cbBC", "Broadcast Storm Rate", 109);
            this.tbBCRate = NewTextBox("tbBCRate", 109);
            this.cbLLDP = NewCheckBox("cbLLDP", "LLDP Interval (sec.)", 131);
            this.tbLLDPInterval = NewTextBox("tbLLDPInterval", 131);
            // 
            // gbSwitch
            // 
            this.gbSwitch.Location = new System.Drawing.Point(3, 265);
            this.gbSwitch.Name = "gbSwitch";
            this.gbSwitch.Size = new System.Drawing.Size(239, 160);
            this.gbSwitch.TabIndex = 2;
            this.gbSwitch.TabStop = false;
            this.gbSwitch.Text = "Switch";
            this.gbSwitch.Visible = false;
            // 
            // DeviceSysConfigV3Form
            // 
            this.Controls.Add(this.gbSwitch);
            this.Name = "DeviceSysConfigV3Form";
            this.Size = new System.Drawing.Size(245, 430);
            this.gbSwitch.ResumeLayout(false);
            this.gbSwitch.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
