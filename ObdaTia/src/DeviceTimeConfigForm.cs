/*
 * Time page of a device (TimeInfoV2): the time zone, the device's date and time, the NTP server and
 * the daylight-saving period (begin and end month/day).
 */
using System;
using System.Windows.Forms;
using SelbeVex;
using JALBEBEXConfigNew;

namespace ObdaTia
{
    public class DeviceTimeConfigForm : ConfigDataBaseForm
    {
        #region translatable string
        private static string m_TimeZoneStr = "Time Zone";
        private static string m_DateTimeStr = "Date / Time";
        private static string m_NtpServerStr = "NTP Server";
        private static string m_DayLightSavingStr = "Daylight Saving";
        private static string m_BeginStr = "Begin (Month / Day)";
        private static string m_EndStr = "End (Month / Day)";
        private static string m_Message1 = "Invalid time zone";
        private static string m_Message2 = "The server name must be ASCII without spaces";
        private static string m_Message3 = "Invalid day of month";
        #endregion

        #region Private fields
        private TimeInfoV2 m_TimeInfo;
        /// <summary>
        /// The date and time shown by OnResetFormData; UpdateConfigData writes the picker back only
        /// when the user changed it.
        /// </summary>
        private DateTime m_ShownDateTime;
        private ErrorProvider m_ErrorProvider = new ErrorProvider();
        private Control m_InvalidControl;

        #region For Skin Support
        private static SelnoviaDataNode m_LanguageDataNode = null;
        private static SelnoviaDataNode m_LayoutDataNode = null;
        private static SelnoviaDataNode m_ResourceDataNode = null;
        #endregion
        #endregion

        #region Constructor
        public DeviceTimeConfigForm()
            : this(null)
        {
        }

        public DeviceTimeConfigForm(DeviceBase device)
            : base(device)
        {
            LoadDataNode("DeviceTimeConfigForm");
            m_TimeZoneStr = m_LanguageDataNode["TimeZoneStr"].GetString(m_TimeZoneStr);
            m_DateTimeStr = m_LanguageDataNode["DateTimeStr"].GetString(m_DateTimeStr);
            m_NtpServerStr = m_LanguageDataNode["NtpServerStr"].GetString(m_NtpServerStr);
            m_DayLightSavingStr = m_LanguageDataNode["DayLightSavingStr"].GetString(m_DayLightSavingStr);
            m_BeginStr = m_LanguageDataNode["BeginStr"].GetString(m_BeginStr);
            m_EndStr = m_LanguageDataNode["EndStr"].GetString(m_EndStr);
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

        #region Public methods
        public void SetForm(TimeInfoV2 timeInfo)
        {
            m_TimeInfo = timeInfo;

            OnResetFormData();

            SubscribeConfigDataChange(m_TimeInfo);
        }

        public override void OnResetFormData()
        {
            if (m_TimeInfo == null)
                return;

            this.tbTimeZone.Text = m_TimeInfo.TimeZone.ToString();
            m_ShownDateTime = GetDeviceDateTime();
            this.dtpDateTime.Value = m_ShownDateTime;
            this.tbNtpServer.Text = m_TimeInfo.NtpServer;
            this.cbDayLightSaving.Checked = m_TimeInfo.EnableDayLightSaving;
            this.nudBeginMonth.Value = Clamp(m_TimeInfo.BeginDayLightSavingMonth, this.nudBeginMonth);
            this.nudBeginDay.Value = Clamp(m_TimeInfo.BeginDayLightSavingDay, this.nudBeginDay);
            this.nudEndMonth.Value = Clamp(m_TimeInfo.EndDayLightSavingMonth, this.nudEndMonth);
            this.nudEndDay.Value = Clamp(m_TimeInfo.EndDayLightSavingDay, this.nudEndDay);
            HandleDayLightSavingChanged(this, EventArgs.Empty);
            m_ErrorProvider.Clear();

            base.OnResetFormData();
        }

        public override void UpdateConfigData()
        {
            if (m_TimeInfo == null)
                return;

            short timeZone = short.Parse(this.tbTimeZone.Text.Trim());
            if (m_TimeInfo.TimeZone != timeZone)
                m_TimeInfo.TimeZone = timeZone;

            if (this.dtpDateTime.Value != m_ShownDateTime)
            {
                DateTime value = this.dtpDateTime.Value;
                m_TimeInfo.Year = (ushort)value.Year;
                m_TimeInfo.Month = (ushort)value.Month;
                m_TimeInfo.Day = (ushort)value.Day;
                m_TimeInfo.Hour = (ushort)value.Hour;
                m_TimeInfo.Minute = (ushort)value.Minute;
                m_TimeInfo.Second = (ushort)value.Second;
                m_ShownDateTime = value;
            }

            if (m_TimeInfo.NtpServer != this.tbNtpServer.Text)
                m_TimeInfo.NtpServer = this.tbNtpServer.Text;

            if (m_TimeInfo.EnableDayLightSaving != this.cbDayLightSaving.Checked)
                m_TimeInfo.EnableDayLightSaving = this.cbDayLightSaving.Checked;

            if (this.cbDayLightSaving.Checked)
            {
                if (m_TimeInfo.BeginDayLightSavingMonth != (ushort)this.nudBeginMonth.Value)
                    m_TimeInfo.BeginDayLightSavingMonth = (ushort)this.nudBeginMonth.Value;
                if (m_TimeInfo.BeginDayLightSavingDay != (ushort)this.nudBeginDay.Value)
                    m_TimeInfo.BeginDayLightSavingDay = (ushort)this.nudBeginDay.Value;
                if (m_TimeInfo.EndDayLightSavingMonth != (ushort)this.nudEndMonth.Value)
                    m_TimeInfo.EndDayLightSavingMonth = (ushort)this.nudEndMonth.Value;
                if (m_TimeInfo.EndDayLightSavingDay != (ushort)this.nudEndDay.Value)
                    m_TimeInfo.EndDayLightSavingDay = (ushort)this.nudEndDay.Value;
            }
        }

        public override bool IsDirty
        {
            get
            {
                if (m_TimeInfo == null)
                    return false;

                if (this.tbTimeZone.Text.Trim() != m_TimeInfo.TimeZone.ToString()
                    || this.dtpDateTime.Value != m_ShownDateTime
                    || this.tbNtpServer.Text != (m_TimeInfo.NtpServer ?? string.Empty)
                    || this.cbDayLightSaving.Checked != m_TimeInfo.EnableDayLightSaving)
                    return true;

                return this.cbDayLightSaving.Checked
                    && ((ushort)this.nudBeginMonth.Value != m_TimeInfo.BeginDayLightSavingMonth
                        || (ushort)this.nudBeginDay.Value != m_TimeInfo.BeginDayLightSavingDay
                        || (ushort)this.nudEndMonth.Value != m_TimeInfo.EndDayLightSavingMonth
                        || (ushort)this.nudEndDay.Value != m_TimeInfo.EndDayLightSavingDay);
            }
        }

        /// <summary>
        /// The time zone is a whole number (a 16-bit value in the block), the NTP server a host name
        /// or address, and each daylight-saving day must exist in its month (29 February allowed).
        /// </summary>
        public override bool CheckUserInputValidate()
        {
            if (m_TimeInfo == null)
                return true;

            m_ErrorProvider.Clear();
            m_InvalidControl = null;

            short timeZone;
            if (!short.TryParse(this.tbTimeZone.Text.Trim(), out timeZone))
                SetInvalid(this.tbTimeZone, m_Message1);

            string server = this.tbNtpServer.Text;
            if (!DeviceSnmpConfigForm.IsAscii(server) || server.Trim().IndexOf(' ') >= 0)
                SetInvalid(this.tbNtpServer, m_Message2);

            if (this.cbDayLightSaving.Checked)
            {
                if (this.nudBeginDay.Value > DateTime.DaysInMonth(2000, (int)this.nudBeginMonth.Value))
                    SetInvalid(this.nudBeginDay, m_Message3);
                if (this.nudEndDay.Value > DateTime.DaysInMonth(2000, (int)this.nudEndMonth.Value))
                    SetInvalid(this.nudEndDay, m_Message3);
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
        /// <summary>
        /// The device's date and time; a device that has not reported a valid date shows the
        /// host's current time.
        /// </summary>
        private DateTime GetDeviceDateTime()
        {
            try
            {
                DateTime value = new DateTime(m_TimeInfo.Year, m_TimeInfo.Month, m_TimeInfo.Day,
                    m_TimeInfo.Hour, m_TimeInfo.Minute, m_TimeInfo.Second);
                if (value >= this.dtpDateTime.MinDate && value <= this.dtpDateTime.MaxDate)
                    return value;
            }
            catch (ArgumentOutOfRangeException)
            {
            }
            DateTime now = DateTime.Now;
            return new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second);
        }

        private static decimal Clamp(ushort value, NumericUpDown box)
        {
            return Math.Max(box.Minimum, Math.Min(box.Maximum, value));
        }

        private void SetInvalid(Control control, string message)
        {
            m_ErrorProvider.SetError(control, message);
            if (m_InvalidControl == null)
                m_InvalidControl = control;
        }

        private void HandleDayLightSavingChanged(object sender, EventArgs e)
        {
            this.nudBeginMonth.Enabled = this.nudBeginDay.Enabled = this.cbDayLightSaving.Checked;
            this.nudEndMonth.Enabled = this.nudEndDay.Enabled = this.cbDayLightSaving.Checked;
            OnFormDataChanged();
        }

        private void HandleFormDataChanged(object sender, EventArgs e)
        {
            OnFormDataChanged();
        }
        #endregion

        #region Layout
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox tbTimeZone;
        private System.Windows.Forms.DateTimePicker dtpDateTime;
        private System.Windows.Forms.TextBox tbNtpServer;
        private System.Windows.Forms.CheckBox cbDayLightSaving;
        private System.Windows.Forms.NumericUpDown nudBeginMonth;
        private System.Windows.Forms.NumericUpDown nudBeginDay;
        private System.Windows.Forms.NumericUpDown nudEndMonth;
        private System.Windows.Forms.NumericUpDown nudEndDay;

        private NumericUpDown NewNumericUpDown(string name, int maximum)
        {
            NumericUpDown box = new NumericUpDown();
            box.Name = name;
            box.Minimum = 1;
            box.Maximum = maximum;
            box.Size = new System.Drawing.Size(50, 22);
            box.ValueChanged += new System.EventHandler(this.HandleFormDataChanged);
            return box;
        }

        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tbTimeZone = new System.Windows.Forms.TextBox();
            this.dtpDateTime = new System.Windows.Forms.DateTimePicker();
            this.tbNtpServer = new System.Windows.Forms.TextBox();
            this.cbDayLightSaving = new System.Windows.Forms.CheckBox();
            this.nudBeginMonth = NewNumericUpDown("nudBeginMonth", 12);
            this.nudBeginDay = NewNumericUpDown("nudBeginDay", 31);
            this.nudEndMonth = NewNumericUpDown("nudEndMonth", 12);
            this.nudEndDay = NewNumericUpDown("nudEndDay", 31);
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tbTimeZone
            // 
            this.tbTimeZone.Name = "tbTimeZone";
            this.tbTimeZone.Size = new System.Drawing.Size(60, 22);
            this.tbTimeZone.TextChanged += new System.EventHandler(this.HandleFormDataChanged);
            // 
            // dtpDateTime
            // 
            this.dtpDateTime.CustomFormat = "yyyy/MM/dd HH:mm:ss";
            this.dtpDateTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpDateTime.Name = "dtpDateTime";
            this.dtpDateTime.Size = new System.Drawing.Size(160, 22);
            this.dtpDateTime.ValueChanged += new System.EventHandler(this.HandleFormDataChanged);
            // 
            // tbNtpServer
            // 
            this.tbNtpServer.Name = "tbNtpServer";
            this.tbNtpServer.Size = new System.Drawing.Size(200, 22);
            this.tbNtpServer.TextChanged += new System.EventHandler(this.HandleFormDataChanged);
            // 
            // cbDayLightSaving
            // 
            this.cbDayLightSaving.Name = "cbDayLightSaving";
            this.cbDayLightSaving.Text = "";
            this.cbDayLightSaving.CheckedChanged += new System.EventHandler(this.HandleDayLightSavingChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Location = new System.Drawing.Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(370, DeviceFormLayout.GroupHeight(6));
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Time";
            DeviceFormLayout.AddRow(this.groupBox1, 0, m_TimeZoneStr, this.tbTimeZone);
            DeviceFormLayout.AddRow(this.groupBox1, 1, m_DateTimeStr, this.dtpDateTime);
            DeviceFormLayout.AddRow(this.groupBox1, 2, m_NtpServerStr, this.tbNtpServer);
            DeviceFormLayout.AddRow(this.groupBox1, 3, m_DayLightSavingStr, this.cbDayLightSaving);
            DeviceFormLayout.AddRow(this.groupBox1, 4, m_BeginStr, this.nudBeginMonth, this.nudBeginDay);
            DeviceFormLayout.AddRow(this.groupBox1, 5, m_EndStr, this.nudEndMonth, this.nudEndDay);
            // 
            // DeviceTimeConfigForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.Controls.Add(this.groupBox1);
            this.Name = "DeviceTimeConfigForm";
            this.Size = new System.Drawing.Size(380, this.groupBox1.Height + 10);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
