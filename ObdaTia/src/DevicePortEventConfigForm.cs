/*
 * Port event page of a device: for each serial port, whether a change of its DCD or DSR line makes
 * the device send a mail and/or an SNMP trap. Each value of SnmpInfoV2 (per port, DCD and DSR)
 * holds the EventTriggerType bits.
 */
using System;
using System.Windows.Forms;
using SelbeVex;
using JALBEBEXConfigNew;

namespace ObdaTia
{
    public class DevicePortEventConfigForm : ConfigDataBaseForm
    {
        #region translatable string
        private static string m_PortStr = "Port";
        private static string m_DcdMailStr = "DCD Mail";
        private static string m_DcdTrapStr = "DCD Trap";
        private static string m_DsrMailStr = "DSR Mail";
        private static string m_DsrTrapStr = "DSR Trap";
        #endregion

        #region Private fields
        /// <summary>
        /// SnmpInfoV2 holds the DCD and DSR values of at most 16 ports.
        /// </summary>
        private const int MaxPortAmount = 16;
        private SnmpInfoV2 m_SnmpInfo;
        private int m_PortAmount;
        private CheckBox[] m_DcdMailBoxes;
        private CheckBox[] m_DcdTrapBoxes;
        private CheckBox[] m_DsrMailBoxes;
        private CheckBox[] m_DsrTrapBoxes;

        #region For Skin Support
        private static SelnoviaDataNode m_LanguageDataNode = null;
        private static SelnoviaDataNode m_LayoutDataNode = null;
        private static SelnoviaDataNode m_ResourceDataNode = null;
        #endregion
        #endregion

        #region Constructor
        public DevicePortEventConfigForm()
            : this(null)
        {
        }

        public DevicePortEventConfigForm(DeviceBase device)
            : base(device)
        {
            InitializeComponent();

            LoadDataNode("DevicePortEventConfigForm");
            m_PortStr = m_LanguageDataNode["PortStr"].GetString(m_PortStr);
            m_DcdMailStr = m_LanguageDataNode["DcdMailStr"].GetString(m_DcdMailStr);
            m_DcdTrapStr = m_LanguageDataNode["DcdTrapStr"].GetString(m_DcdTrapStr);
            m_DsrMailStr = m_LanguageDataNode["DsrMailStr"].GetString(m_DsrMailStr);
            m_DsrTrapStr = m_LanguageDataNode["DsrTrapStr"].GetString(m_DsrTrapStr);
        }

        public override SelnoviaDataNode LanguageDataNode { get { return m_LanguageDataNode; } set { m_LanguageDataNode = value; } }

        public override SelnoviaDataNode LayoutDataNode { get { return m_LayoutDataNode; } set { m_LayoutDataNode = value; } }

        public override SelnoviaDataNode ResourceDataNode { get { return m_ResourceDataNode; } set { m_ResourceDataNode = value; } }
        #endregion

        #region Public methods
        public void SetFormData(SnmpInfoV2 snmpInfo)
        {
            m_SnmpInfo = snmpInfo;
            CreatePortRows(Math.Min((int)m_Device.ComPortAmount, MaxPortAmount));

            OnResetFormData();

            SubscribeConfigDataChange(m_SnmpInfo);
        }

        public override void OnResetFormData()
        {
            if (m_SnmpInfo == null)
                return;

            for (int i = 0; i < m_PortAmount; i++)
            {
                ushort dcd = m_SnmpInfo.GetDcdChange(i);
                ushort dsr = m_SnmpInfo.GetDsrChange(i);
                m_DcdMailBoxes[i].Checked = (dcd & (ushort)EventTriggerType.Mail) != 0;
                m_DcdTrapBoxes[i].Checked = (dcd & (ushort)EventTriggerType.Trap) != 0;
                m_DsrMailBoxes[i].Checked = (dsr & (ushort)EventTriggerType.Mail) != 0;
                m_DsrTrapBoxes[i].Checked = (dsr & (ushort)EventTriggerType.Trap) != 0;
            }

            base.OnResetFormData();
        }

        public override void UpdateConfigData()
        {
            if (m_SnmpInfo == null)
                return;

            for (int i = 0; i < m_PortAmount; i++)
            {
                ushort dcd = GetEditedValue(m_SnmpInfo.GetDcdChange(i), m_DcdMailBoxes[i], m_DcdTrapBoxes[i]);
                if (dcd != m_SnmpInfo.GetDcdChange(i))
                    m_SnmpInfo.SetDcdChange(i, dcd);

                ushort dsr = GetEditedValue(m_SnmpInfo.GetDsrChange(i), m_DsrMailBoxes[i], m_DsrTrapBoxes[i]);
                if (dsr != m_SnmpInfo.GetDsrChange(i))
                    m_SnmpInfo.SetDsrChange(i, dsr);
            }
        }

        public override bool IsDirty
        {
            get
            {
                if (m_SnmpInfo == null)
                    return false;

                for (int i = 0; i < m_PortAmount; i++)
                {
                    if (GetEditedValue(m_SnmpInfo.GetDcdChange(i), m_DcdMailBoxes[i], m_DcdTrapBoxes[i]) != m_SnmpInfo.GetDcdChange(i)
                        || GetEditedValue(m_SnmpInfo.GetDsrChange(i), m_DsrMailBoxes[i], m_DsrTrapBoxes[i]) != m_SnmpInfo.GetDsrChange(i))
                        return true;
                }
                return false;
            }
        }
        #endregion

        #region Private methods
        private static ushort GetEditedValue(ushort value, CheckBox mailBox, CheckBox trapBox)
        {
            value = (ushort)(value & ~(ushort)(EventTriggerType.Mail | EventTriggerType.Trap));
            if (mailBox.Checked)
                value |= (ushort)EventTriggerType.Mail;
            if (trapBox.Checked)
                value |= (ushort)EventTriggerType.Trap;
            return value;
        }

        private void CreatePortRows(int portAmount)
        {
            m_PortAmount = portAmount;
            m_DcdMailBoxes = new CheckBox[portAmount];
            m_DcdTrapBoxes = new CheckBox[portAmount];
            m_DsrMailBoxes = new CheckBox[portAmount];
            m_DsrTrapBoxes = new CheckBox[portAmount];

            this.groupBox1.SuspendLayout();
            this.groupBox1.Controls.Clear();
            for (int i = 0; i < portAmount; i++)
            {
                m_DcdMailBoxes[i] = NewCheckBox("cbDcdMail" + i, m_DcdMailStr);
                m_DcdTrapBoxes[i] = NewCheckBox("cbDcdTrap" + i, m_DcdTrapStr);
                m_DsrMailBoxes[i] = NewCheckBox("cbDsrMail" + i, m_DsrMailStr);
                m_DsrTrapBoxes[i] = NewCheckBox("cbDsrTrap" + i, m_DsrTrapStr);
                DeviceFormLayout.AddRow(this.groupBox1, i, m_PortStr + " " + (i + 1).ToString(),
                    m_DcdMailBoxes[i], m_DcdTrapBoxes[i], m_DsrMailBoxes[i], m_DsrTrapBoxes[i]);
            }
            this.groupBox1.Height = DeviceFormLayout.GroupHeight(portAmount);
            this.Height = this.groupBox1.Height + 10;
            this.Width = Math.Max(this.Width, this.groupBox1.Right + 10);
            this.groupBox1.ResumeLayout(false);
        }

        private CheckBox NewCheckBox(string name, string text)
        {
            CheckBox checkBox = new CheckBox();
            checkBox.Name = name;
            checkBox.Text = text;
            checkBox.CheckedChanged += new System.EventHandler(this.HandleFormDataChanged);
            return checkBox;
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
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Location = new System.Drawing.Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(400, DeviceFormLayout.GroupHeight(0));
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Port Event";
            // 
            // DevicePortEventConfigForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.Controls.Add(this.groupBox1);
            this.Name = "DevicePortEventConfigForm";
            this.Size = new System.Drawing.Size(410, 40);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
