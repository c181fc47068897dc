/*
 * System event page of a device: for each system event of SnmpInfoV2 (cold start, warm start,
 * authentication failure, IP address change, password change, Ethernet link down) whether the
 * device sends a mail and/or an SNMP trap. Each value holds the EventTriggerType bits.
 */
using System;
using System.Windows.Forms;
using SelbeVex;
using JALBEBEXConfigNew;

namespace ObdaTia
{
    public class DeviceSystemEventConfigForm : ConfigDataBaseForm
    {
        #region translatable string
        private static string m_ColdStartStr = "Cold Start";
        private static string m_WarmStartStr = "Warm Start";
        private static string m_AuthFailStr = "Authentication Failure";
        private static string m_IpChangeStr = "IP Address Changed";
        private static string m_PasswordChangeStr = "Password Changed";
        private static string m_Ethernet1DownStr = "Ethernet 1 Link Down";
        private static string m_Ethernet2DownStr = "Ethernet 2 Link Down";
        private static string m_MailStr = "Mail";
        private static string m_TrapStr = "Trap";
        #endregion

        #region Private fields
        private const int EventAmount = 7;
        private SnmpInfoV2 m_SnmpInfo;
        private CheckBox[] m_MailBoxes = new CheckBox[EventAmount];
        private CheckBox[] m_TrapBoxes = new CheckBox[EventAmount];

        #region For Skin Support
        private static SelnoviaDataNode m_LanguageDataNode = null;
        private static SelnoviaDataNode m_LayoutDataNode = null;
        private static SelnoviaDataNode m_ResourceDataNode = null;
        #endregion
        #endregion

        #region Constructor
        public DeviceSystemEventConfigForm()
            : this(null)
        {
        }

        public DeviceSystemEventConfigForm(DeviceBase device)
            : base(device)
        {
            LoadDataNode("DeviceSystemEventConfigForm");
            m_ColdStartStr = m_LanguageDataNode["ColdStartStr"].GetString(m_ColdStartStr);
            m_WarmStartStr = m_LanguageDataNode["WarmStartStr"].GetString(m_WarmStartStr);
            m_AuthFailStr = m_LanguageDataNode["AuthFailStr"].GetString(m_AuthFailStr);
            m_IpChangeStr = m_LanguageDataNode["IpChangeStr"].GetString(m_IpChangeStr);
            m_PasswordChangeStr = m_LanguageDataNode["PasswordChangeStr"].GetString(m_PasswordChangeStr);
            m_Ethernet1DownStr = m_LanguageDataNode["Ethernet1DownStr"].GetString(m_Ethernet1DownStr);
            m_Ethernet2DownStr = m_LanguageDataNode["Ethernet2DownStr"].GetString(m_Ethernet2DownStr);
            m_MailStr = m_LanguageDataNode["MailStr"].GetString(m_MailStr);
            m_TrapStr = m_LanguageDataNode["TrapStr"].GetString(m_TrapStr);

            InitializeComponent();
        }

        public override SelnoviaDataNode LanguageDataNode { get { return m_LanguageDataNode; } set { m_LanguageDataNode = value; } }

        public override SelnoviaDataNode LayoutDataNode { get { return m_LayoutDataNode; } set { m_LayoutDataNode = value; } }

        public override SelnoviaDataNode ResourceDataNode { get { return m_ResourceDataNode; } set { m_ResourceDataNode = value; } }
        #endregion

        #region Public methods
        public void SetFormData(SnmpInfoV2 snmpInfo)
        {
            m_SnmpInfo = snmpInfo;

            // The link-down rows follow the Ethernet ports the device reports on.
            SetRowVisible(5, m_Device.SupportEth1Down);
            SetRowVisible(6, m_Device.SupportEth2Down && m_Device.EthPortAmount > 1);

            OnResetFormData();

            SubscribeConfigDataChange(m_SnmpInfo);
        }

        public override void OnResetFormData()
        {
            if (m_SnmpInfo == null)
                return;

            ushort[] values = GetValues();
            for (int i = 0; i < EventAmount; i++)
            {
                m_MailBoxes[i].Checked = (values[i] & (ushort)EventTriggerType.Mail) != 0;
                m_TrapBoxes[i].Checked = (values[i] & (ushort)EventTriggerType.Trap) != 0;
            }

            base.OnResetFormData();
        }

        public override void UpdateConfigData()
        {
            if (m_SnmpInfo == null)
                return;

            ushort[] values = GetValues();
            ushort[] edited = GetEditedValues();

            if (values[0] != edited[0]) m_SnmpInfo.ColdStart = edited[0];
            if (values[1] != edited[1]) m_SnmpInfo.WarmStart = edited[1];
            if (values[2] != edited[2]) m_SnmpInfo.AuthFail = edited[2];
            if (values[3] != edited[3]) m_SnmpInfo.IpChange = edited[3];
            if (values[4] != edited[4]) m_SnmpInfo.PasswordChange = edited[4];
            if (values[5] != edited[5]) m_SnmpInfo.Ethernet1Down = edited[5];
            if (values[6] != edited[6]) m_SnmpInfo.Ethernet2Down = edited[6];
        }

        public override bool IsDirty
        {
            get
            {
                if (m_SnmpInfo == null)
                    return false;

                ushort[] values = GetValues();
                ushort[] edited = GetEditedValues();
                for (int i = 0; i < EventAmount; i++)
                {
                    if (values[i] != edited[i])
                        return true;
                }
                return false;
            }
        }
        #endregion

        #region Private methods
        private ushort[] GetValues()
        {
            return new ushort[] { m_SnmpInfo.ColdStart, m_SnmpInfo.WarmStart, m_SnmpInfo.AuthFail, m_SnmpInfo.IpChange,
                m_SnmpInfo.PasswordChange, m_SnmpInfo.Ethernet1Down, m_SnmpInfo.Ethernet2Down };
        }

        /// <summary>
        /// The values as the check boxes set them; the trigger bits of a hidden row stay as the
        /// device reported them.
        /// </summary>
        private ushort[] GetEditedValues()
        {
            ushort[] values = GetValues();
            ushort mask = (ushort)(EventTriggerType.Mail | EventTriggerType.Trap);
            for (int i = 0; i < EventAmount; i++)
            {
                if (!m_MailBoxes[i].Enabled)
                    continue;

                ushort value = (ushort)(values[i] & ~mask);
                if (m_MailBoxes[i].Checked)
                    value |= (ushort)EventTriggerType.Mail;
                if (m_TrapBoxes[i].Checked)
                    value |= (ushort)EventTriggerType.Trap;
                values[i] = value;
            }
            return values;
        }

        private void SetRowVisible(int row, bool visible)
        {
            m_MailBoxes[row].Enabled = m_MailBoxes[row].Visible = visible;
            m_TrapBoxes[row].Enabled = m_TrapBoxes[row].Visible = visible;
        }

        private void HandleFormDataChanged(object sender, EventArgs e)
        {
            OnFormDataChanged();
        }
        #endregion

        #region Layout
        private System.Windows.Forms.GroupBox groupBox1;

        private void InitializeComponent()
        {
            string[] captions = { m_ColdStartStr, m_WarmStartStr, m_AuthFailStr, m_IpChangeStr, m_PasswordChangeStr, m_Ethernet1DownStr, m_Ethernet2DownStr };

            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Location = new System.Drawing.Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(290, DeviceFormLayout.GroupHeight(EventAmount));
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "System Event";
            for (int i = 0; i < EventAmount; i++)
            {
                m_MailBoxes[i] = new CheckBox();
                m_MailBoxes[i].Name = "cbMail" + i;
                m_MailBoxes[i].Text = m_MailStr;
                m_MailBoxes[i].CheckedChanged += new System.EventHandler(this.HandleFormDataChanged);
                m_TrapBoxes[i] = new CheckBox();
                m_TrapBoxes[i].Name = "cbTrap" + i;
                m_TrapBoxes[i].Text = m_TrapStr;
                m_TrapBoxes[i].CheckedChanged += new System.EventHandler(this.HandleFormDataChanged);
                DeviceFormLayout.AddRow(this.groupBox1, i, captions[i], m_MailBoxes[i], m_TrapBoxes[i]);
            }
            // 
            // DeviceSystemEventConfigForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.Controls.Add(this.groupBox1);
            this.Name = "DeviceSystemEventConfigForm";
            this.Size = new System.Drawing.Size(300, this.groupBox1.Height + 10);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
