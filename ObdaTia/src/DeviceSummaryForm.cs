/*
 * Read-only summary page of a device: name and type, one row per Ethernet port (address mode, IP,
 * mask, gateway) and one row per serial port (operation mode, status and connected hosts from the
 * port monitor data). DeviceSummaryFormV1 (SelviRo) fills the same controls from the V1 data.
 */
using System;
using System.Net;
using System.Windows.Forms;
using SelbeVex;
using JALBEBEXConfigNew;

namespace ObdaTia
{
    public class DeviceSummaryForm : ConfigDataBaseForm
    {
        #region Private fields
        private PortMonitorInfoV2 m_MonitorInfos;

        #region For Language Support
        protected static string m_EthModeStaticString = "Static IP";
        protected static string m_EthModeDhcpString = "DHCP";
        protected static string m_EthModeBootpString = "Bootp";
        protected static string m_EthModeDhcpBootpString = "DHCP + Bootp";
        protected static string m_StatusIdleString = "Idle";
        protected static string m_StatusBusyString = "Busy";
        #endregion

        #region For Skin Support
        private static SelnoviaDataNode m_LanguageDataNode = null;
        private static SelnoviaDataNode m_LayoutDataNode = null;
        private static SelnoviaDataNode m_ResourceDataNode = null;
        #endregion
        #endregion

        #region Constructor
        public DeviceSummaryForm()
            : this(null)
        {
        }

        public DeviceSummaryForm(DeviceBase device)
            : base(device)
        {
            InitializeComponent();

            LoadDataNode("DeviceSummaryForm");

            m_EthModeStaticString = m_LanguageDataNode["m_EthModeStaticString"].GetString(m_EthModeStaticString);
            m_EthModeDhcpString = m_LanguageDataNode["m_EthModeDhcpString"].GetString(m_EthModeDhcpString);
            m_EthModeBootpString = m_LanguageDataNode["m_EthModeBootpString"].GetString(m_EthModeBootpString);
            m_EthModeDhcpBootpString = m_LanguageDataNode["m_EthModeDhcpBootpString"].GetString(m_EthModeDhcpBootpString);
            m_StatusIdleString = m_LanguageDataNode["m_StatusIdleString"].GetString(m_StatusIdleString);
            m_StatusBusyString = m_LanguageDataNode["m_StatusBusyString"].GetString(m_StatusBusyString);
        }

        public override SelnoviaDataNode LanguageDataNode { get { return m_LanguageDataNode; } set { m_LanguageDataNode = value; } }

        public override SelnoviaDataNode LayoutDataNode { get { return m_LayoutDataNode; } set { m_LayoutDataNode = value; } }

        public override SelnoviaDataNode ResourceDataNode { get { return m_ResourceDataNode; } set { m_ResourceDataNode = value; } }
        #endregion

        #region Public methods
        public void SetFormData(PortMonitorInfoV2 monitorInfos)
        {
            m_MonitorInfos = monitorInfos;

            OnResetFormData();

            SubscribeConfigDataChange(m_MonitorInfos);
        }

        public override void OnResetFormData()
        {
            ListViewItem lvItem;

            this.tbName.Text = m_Device.DeviceName;
            this.tbType.Text = m_Device.DeviceTypeName;
            this.tbVersion.Text = m_Device.FirmwareVersion;

            // Ethernet Data
            this.lvEthernet.Items.Clear();
            for (int i = 0; i < m_Device.EthPortAmount; i++)
            {
                lvItem = this.lvEthernet.Items.Add("Eth" + i.ToString());
                lvItem.SubItems.Add(GetEthernetModeString((ushort)m_Device.GetEthernetMode(i)));
                lvItem.SubItems.Add(m_Device.GetIPAddress(i));
                lvItem.SubItems.Add(AddressText(m_Device.GetSubnetMask(i)));
                lvItem.SubItems.Add(AddressText(m_Device.GetDefaultGateway(i)));
            }

            // Serial Data
            this.lvSerial.Items.Clear();
            for (int i = 0; i < m_Device.ComPortAmount; i++)
            {
                lvItem = this.lvSerial.Items.Add("Port " + (i + 1).ToString());
                lvItem.SubItems.Add(m_Device.GetComPortOperationModeString(i));

                if (m_MonitorInfos != null && i < m_MonitorInfos.MonitorInfos.Length)
                {
                    SinglePortMonitorInfoV2 portInfo = m_MonitorInfos.MonitorInfos[i];
                    lvItem.SubItems.Add(portInfo.PortStatus == (ushort)MonitorPortStatus.Busy ? m_StatusBusyString : m_StatusIdleString);

                    string hosts = string.Empty;
                    if (portInfo.Hosts != null)
                    {
                        for (int n = 0; n < portInfo.HostAmount && n < portInfo.Hosts.Length; n++)
                        {
                            if (hosts.Length > 0)
                                hosts += ", ";
                            hosts += AddressText(portInfo.Hosts[n]);
                        }
                    }
                    lvItem.SubItems.Add(hosts);
                }
            }
        }
        #endregion

        #region Private methods
        private static string AddressText(IPAddress address)
        {
            return (address != null) ? address.ToString() : string.Empty;
        }

        private string GetEthernetModeString(ushort mode)
        {
            switch ((EthernetIpRetrieveModes)mode)
            {
                case EthernetIpRetrieveModes.Dhcp:
                    return m_EthModeDhcpString;
                case EthernetIpRetrieveModes.Bootp:
                    return m_EthModeBootpString;
                case EthernetIpRetrieveModes.All:
                    return m_EthModeDhcpBootpString;
                default:
                    return m_EthModeStaticString;
            }
        }
        #endregion

        #region Layout
        private System.ComponentModel.IContainer components = null;
        protected System.Windows.Forms.GroupBox groupBox1;
        protected System.Windows.Forms.GroupBox groupBox2;
        protected System.Windows.Forms.GroupBox groupBox3;
        protected System.Windows.Forms.Label label1;
        protected System.Windows.Forms.Label label2;
        protected System.Windows.Forms.Label label3;
        protected System.Windows.Forms.TextBox tbName;
        protected System.Windows.Forms.TextBox tbType;
        protected System.Windows.Forms.TextBox tbVersion;
        protected System.Windows.Forms.ListView lvEthernet;
        protected System.Windows.Forms.ListView lvSerial;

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
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.tbName = new System.Windows.Forms.TextBox();
            this.tbType = new System.Windows.Forms.TextBox();
            this.tbVersion = new System.Windows.Forms.TextBox();
            this.lvEthernet = new System.Windows.Forms.ListView();
            this.lvSerial = new System.Windows.Forms.ListView();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.tbName);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.tbType);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.tbVersion);
            this.groupBox1.Location = new System.Drawing.Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(540, 78);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Device";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 21);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(33, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "Name";
            // 
            // tbName
            // 
            this.tbName.Location = new System.Drawing.Point(8, 40);
            this.tbName.Name = "tbName";
            this.tbName.ReadOnly = true;
            this.tbName.Size = new System.Drawing.Size(200, 22);
            this.tbName.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(218, 21);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(30, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "Type";
            // 
            // tbType
            // 
            this.tbType.Location = new System.Drawing.Point(220, 40);
            this.tbType.Name = "tbType";
            this.tbType.ReadOnly = true;
            this.tbType.Size = new System.Drawing.Size(150, 22);
            this.tbType.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(380, 21);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(92, 12);
            this.label3.TabIndex = 4;
            this.label3.Text = "Firmware Version";
            // 
            // tbVersion
            // 
            this.tbVersion.Location = new System.Drawing.Point(382, 40);
            this.tbVersion.Name = "tbVersion";
            this.tbVersion.ReadOnly = true;
            this.tbVersion.Size = new System.Drawing.Size(150, 22);
            this.tbVersion.TabIndex = 5;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.lvEthernet);
            this.groupBox2.Location = new System.Drawing.Point(3, 87);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(540, 120);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Ethernet";
            // 
            // lvEthernet
            // 
            this.lvEthernet.Columns.Add("Port", 60);
            this.lvEthernet.Columns.Add("Mode", 110);
            this.lvEthernet.Columns.Add("IP Address", 120);
            this.lvEthernet.Columns.Add("Subnet Mask", 120);
            this.lvEthernet.Columns.Add("Default Gateway", 120);
            this.lvEthernet.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvEthernet.FullRowSelect = true;
            this.lvEthernet.Name = "lvEthernet";
            this.lvEthernet.TabIndex = 0;
            this.lvEthernet.View = System.Windows.Forms.View.Details;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.lvSerial);
            this.groupBox3.Location = new System.Drawing.Point(3, 213);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(540, 150);
            this.groupBox3.TabIndex = 2;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Serial";
            // 
            // lvSerial
            // 
            this.lvSerial.Columns.Add("Port", 60);
            this.lvSerial.Columns.Add("Mode", 140);
            this.lvSerial.Columns.Add("Status", 80);
            this.lvSerial.Columns.Add("Connected Hosts", 250);
            this.lvSerial.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvSerial.FullRowSelect = true;
            this.lvSerial.Name = "lvSerial";
            this.lvSerial.TabIndex = 0;
            this.lvSerial.View = System.Windows.Forms.View.Details;
            // 
            // DeviceSummaryForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox3);
            this.Name = "DeviceSummaryForm";
            this.Size = new System.Drawing.Size(546, 372);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
