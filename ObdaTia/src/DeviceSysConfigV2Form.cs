/*
 * System page of a Modbus gateway: the system page (name, description, version, services) plus the
 * Modbus settings of ServiceInfoV2: slave ID mapping and the host idle time, which must lie within
 * the limits the device reports in its Modbus slave data.
 */
using System;
using System.Windows.Forms;
using SelbeVex;
using JALBEBEXConfigNew;

namespace ObdaTia
{
    public class DeviceSysConfigV2Form : DeviceSysConfigForm
    {
        #region translatable string
        private static string m_Message1 = "The host idle time must be between %MIN% and %MAX%";
        #endregion

        #region Private fields
        private ServiceInfoV2 m_ServiceInfo;
        private ushort m_MinHostIdleTime = ushort.MinValue;
        private ushort m_MaxHostIdleTime = ushort.MaxValue;
        private ErrorProvider m_ErrorProvider = new ErrorProvider();
        #endregion

        #region Constructor
        public DeviceSysConfigV2Form()
            : this(null)
        {
        }

        public DeviceSysConfigV2Form(DeviceBase device)
            : base(device)
        {
            InitializeComponent();

            SelnoviaDataNode languageDataNode = SelnoviaLanguage.GetDataNode("DeviceSysConfigV2Form");
            m_Message1 = languageDataNode["Message1"].GetString(m_Message1);

            m_ErrorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
        }
        #endregion

        #region Public methods
        public void SetFormData(SysInfoV2 sysInfo, ServiceInfoV2 serviceInfo, ref SinglePortMbusSlaveInfoV3[] mbusSlaveInfos)
        {
            // Every port reports the same limits; the first port that has its data gives them.
            foreach (SinglePortMbusSlaveInfoV3 slaveInfo in mbusSlaveInfos)
            {
                if (slaveInfo != null)
                {
                    SetIdleTimeLimits(slaveInfo.MinHostIdleTimeout, slaveInfo.MaxHostIdleTimeout);
                    break;
                }
            }
            SetFormData(sysInfo, serviceInfo);
        }

        public void SetFormData(SysInfoV2 sysInfo, ServiceInfoV2 serviceInfo, ref PortMbusSlaveInfoV2 mbusSlaveInfos)
        {
            if (mbusSlaveInfos != null)
                SetIdleTimeLimits(mbusSlaveInfos.MinHostIdleTimeout, mbusSlaveInfos.MaxHostIdleTimeout);
            SetFormData(sysInfo, serviceInfo);
        }

        public new void SetFormData(SysInfoV2 sysInfo, ServiceInfoV2 serviceInfo)
        {
            m_ServiceInfo = serviceInfo;

            this.gbModbus.Visible = (m_ServiceInfo != null);
            if (m_ServiceInfo != null)
            {
                this.cbSlaveMapping.Visible = m_Device.SupportMbusSlaveMapping;
                this.labIdleTime.Visible = this.tbIdleTime.Visible = m_Device.SupportMbusHostIdleTime;
            }

            base.SetFormData(sysInfo, serviceInfo);
        }

        public override void OnResetFormData()
        {
            if (m_ServiceInfo != null)
            {
                this.cbSlaveMapping.Checked = m_ServiceInfo.EnableMbusSlaveMapping;
                this.tbIdleTime.Text = m_ServiceInfo.MbusIdleTime.ToString();
            }
            m_ErrorProvider.Clear();

            base.OnResetFormData();
        }

        public override void UpdateConfigData()
        {
            base.UpdateConfigData();

            if (m_ServiceInfo == null)
                return;

            if (m_Device.SupportMbusSlaveMapping && m_ServiceInfo.EnableMbusSlaveMapping != this.cbSlaveMapping.Checked)
                m_ServiceInfo.EnableMbusSlaveMapping = this.cbSlaveMapping.Checked;

            if (m_Device.SupportMbusHostIdleTime)
            {
                uint idleTime = uint.Parse(this.tbIdleTime.Text.Trim());
                if (m_ServiceInfo.MbusIdleTime != idleTime)
                    m_ServiceInfo.MbusIdleTime = idleTime;
            }
        }

        public override bool IsDirty
        {
            get
            {
                if (base.IsDirty)
                    return true;

                if (m_ServiceInfo == null)
                    return false;

                return (m_Device.SupportMbusSlaveMapping && m_ServiceInfo.EnableMbusSlaveMapping != this.cbSlaveMapping.Checked)
                    || (m_Device.SupportMbusHostIdleTime && this.tbIdleTime.Text.Trim() != m_ServiceInfo.MbusIdleTime.ToString());
            }
        }

        public override bool CheckUserInputValidate()
        {
            m_ErrorProvider.Clear();

            if (m_ServiceInfo != null && m_Device.SupportMbusHostIdleTime)
            {
                uint idleTime;
                if (!uint.TryParse(this.tbIdleTime.Text.Trim(), out idleTime)
                    || idleTime < m_MinHostIdleTime || idleTime > m_MaxHostIdleTime)
                {
                    m_ErrorProvider.SetError(this.tbIdleTime, m_Message1.Replace("%MIN%", m_MinHostIdleTime.ToString()).Replace("%MAX%", m_MaxHostIdleTime.ToString()));
                    return false;
                }
            }

            return base.CheckUserInputValidate();
        }

        public override void FocusOnInvalidControl()
        {
            if (m_ErrorProvider.GetError(this.tbIdleTime).Length > 0)
                this.tbIdleTime.Focus();
        }
        #endregion

        #region Private methods
        private void SetIdleTimeLimits(ushort minimum, ushort maximum)
        {
            if (minimum <= maximum)
            {
                m_MinHostIdleTime = minimum;
                m_MaxHostIdleTime = maximum;
            }
        }
        #endregion

        #region Layout
        private System.Windows.Forms.GroupBox gbModbus;
        private System.Windows.Forms.CheckBox cbSlaveMapping;
        private System.Windows.Forms.Label labIdleTime;
        private System.Windows.Forms.TextBox tbIdleTime;

        private void InitializeComponent()
        {
            this.gbModbus = new System.Windows.Forms.GroupBox();
            this.cbSlaveMapping = new System.Windows.Forms.CheckBox();
            this.labIdleTime = new System.Windows.Forms.Label();
            this.tbIdleTime = new System.Windows.Forms.TextBox();
            this.gbModbus.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbModbus
            // 
            this.gbModbus.Controls.Add(this.cbSlaveMapping);
            this.gbModbus.Controls.Add(this.labIdleTime);
            this.gbModbus.Controls.Add(this.tbIdleTime);
            this.gbModbus.Location = new System.Drawing.Point(3, 265);
            this.gbModbus.Name = "gbModbus";
            this.gbModbus.Size = new System.Drawing.Size(239, 92);
            this.gbModbus.TabIndex = 2;
            this.gbModbus.TabStop = false;
            this.gbModbus.Text = "Modbus";
            this.gbModbus.Visible = false;
            // 
            // cbSlaveMapping
            // 
            this.cbSlaveMapping.AutoSize = true;
            this.cbSlaveMapping.Location = new System.Drawing.Point(8, 21);
            this.cbSlaveMapping.Name = "cbSlaveMapping";
            this.cbSlaveMapping.TabIndex = 0;
            this.cbSlaveMapping.Text = "Slave ID Mapping";
            this.cbSlaveMapping.UseVisualStyleBackColor = true;
            this.cbSlaveMapping.CheckedChanged += new System.EventHandler(this.HandleFormDataChanged);
            // 
            // labIdleTime
            // 
            this.labIdleTime.AutoSize = true;
            this.labIdleTime.Location = new System.Drawing.Point(6, 45);
            this.labIdleTime.Name = "labIdleTime";
            this.labIdleTime.TabIndex = 1;
            this.labIdleTime.Text = "Host Idle Time";
            // 
            // tbIdleTime
            // 
            this.tbIdleTime.Location = new System.Drawing.Point(8, 60);
            this.tbIdleTime.Name = "tbIdleTime";
            this.tbIdleTime.Size = new System.Drawing.Size(100, 22);
            this.tbIdleTime.TabIndex = 2;
            this.tbIdleTime.TextChanged += new System.EventHandler(this.HandleFormDataChanged);
            // 
            // DeviceSysConfigV2Form
            // 
            this.Controls.Add(this.gbModbus);
            this.Name = "DeviceSysConfigV2Form";
            this.Size = new System.Drawing.Size(245, 362);
            this.gbModbus.ResumeLayout(false);
            this.gbModbus.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
