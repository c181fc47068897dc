/*
 * Monitor page of a device: per serial port the mode, status and connected hosts that the device
 * reports (PortMonitorInfoV2) and, where the device reports them, the serial settings, the line
 * states and the byte counters (PortSnmpMonitorInfoV2). The page only shows data; a refresh of the
 * device fills it again.
 */
using System;
using System.Net;
using System.Windows.Forms;
using SelbeVex;
using JALBEBEXConfigNew;

namespace ObdaTia
{
    public class DeviceMonitorForm : ConfigDataBaseForm
    {
        #region translatable string
        private static string m_PortStr = "Port";
        private static string m_StatusIdleString = "Idle";
        private static string m_StatusBusyString = "Busy";
        private static string m_OnStr = "On";
        private static string m_OffStr = "Off";
        #endregion

        #region Private fields
        private PortMonitorInfoV2 m_MonitorInfos;
        private PortSnmpMonitorInfoV2 m_SnmpMonitorInfos;

        #region For Skin Support
        private static SelnoviaDataNode m_LanguageDataNode = null;
        private static SelnoviaDataNode m_LayoutDataNode = null;
        private static SelnoviaDataNode m_ResourceDataNode = null;
        #endregion
        #endregion

        #region Constructor
        public DeviceMonitorForm()
            : this(null)
        {
        }

        public DeviceMonitorForm(DeviceBase device)
            : base(device)
        {
            InitializeComponent();

            LoadDataNode("DeviceMonitorForm");
            m_PortStr = m_LanguageDataNode["PortStr"].GetString(m_PortStr);
            m_StatusIdleString = m_LanguageDataNode["StatusIdleString"].GetString(m_StatusIdleString);
            m_StatusBusyString = m_LanguageDataNode["StatusBusyString"].GetString(m_StatusBusyString);
            m_OnStr = m_LanguageDataNode["OnStr"].GetString(m_OnStr);
            m_OffStr = m_LanguageDataNode["OffStr"].GetString(m_OffStr);
        }

        public override SelnoviaDataNode LanguageDataNode { get { return m_LanguageDataNode; } set { m_LanguageDataNode = value; } }

        public override SelnoviaDataNode LayoutDataNode { get { return m_LayoutDataNode; } set { m_LayoutDataNode = value; } }

        public override SelnoviaDataNode ResourceDataNode { get { return m_ResourceDataNode; } set { m_ResourceDataNode = value; } }
        #endregion

        #region Public methods
        public void SetFormData(PortMonitorInfoV2 monitorInfos, PortSnmpMonitorInfoV2 snmpMonitorInfos)
        {
            m_MonitorInfos = monitorInfos;
            m_SnmpMonitorInfos = snmpMonitorInfos;

            OnResetFormData();

            SubscribeConfigDataChange(m_MonitorInfos);
            SubscribeConfigDataChange(m_SnmpMonitorInfos);
        }

        public override void OnResetFormData()
        {
            if (m_Device == null)
                return;

            this.lvMonitor.BeginUpdate();
            this.lvMonitor.Items.Clear();
            for (int i = 0; i < m_Device.ComPortAmount; i++)
            {
                ListViewItem item = this.lvMonitor.Items.Add(m_PortStr + " " + (i + 1).ToString());
                item.SubItems.Add(m_Device.GetComPortOperationModeString(i));

                string status = string.Empty;
                string hosts = string.Empty;
                if (m_MonitorInfos != null && i < m_MonitorInfos.MonitorInfos.Length)
                {
                    SinglePortMonitorInfoV2 portInfo = m_MonitorInfos.MonitorInfos[i];
                    status = (portInfo.PortStatus == (ushort)MonitorPortStatus.Busy) ? m_StatusBusyString : m_StatusIdleString;
                    if (portInfo.Hosts != null)
                    {
                        for (int n = 0; n < portInfo.HostAmount && n < portInfo.Hosts.Length; n++)
                        {
                            if (hosts.Length > 0)
                                hosts += ", ";
                            hosts += (portInfo.Hosts[n] != null) ? portInfo.Hosts[n].ToString() : string.Empty;
                        }
                    }
                }
                item.SubItems.Add(status);
                item.SubItems.Add(hosts);

                if (m_SnmpMonitorInfos != null && i < m_SnmpMonitorInfos.SnmpMonitorInfos.Length)
                {
                    SinglePortSnmpMonitorInfoV2 snmpInfo = m_SnmpMonitorInfos.SnmpMonitorInfos[i];
                    item.SubItems.Add(snmpInfo.BaudRate.ToString() + "," + snmpInfo.DataBits.ToString() + ","
                        + ((JALBEBEXConfigBase.EnumParity)snmpInfo.Parity).ToString() + "," + snmpInfo.StopBits.ToString());
                    item.SubItems.Add(OnOff(snmpInfo.RtsStatus) + "/" + OnOff(snmpInfo.CtsStatus) + "/" + OnOff(snmpInfo.DtrStatus)
                        + "/" + OnOff(snmpInfo.DsrStatus) + "/" + OnOff(snmpInfo.DcdStatus));
                    item.SubItems.Add(snmpInfo.TxCount.ToString() + " / " + snmpInfo.TotalTxCount.ToString());
                    item.SubItems.Add(snmpInfo.RxCount.ToString() + " / " + snmpInfo.TotalRxCount.ToString());
                }
            }
            this.lvMonitor.EndUpdate();

            base.OnResetFormData();
        }
        #endregion

        #region Private methods
        private string OnOff(ushort state)
        {
            return (state != 0) ? m_OnStr : m_OffStr;
        }
        #endregion

        #region Layout
        private System.Windows.Forms.ListView lvMonitor;

        private void InitializeComponent()
        {
            this.lvMonitor = new System.Windows.Forms.ListView();
            this.SuspendLayout();
            // 
            // lvMonitor
            // 
            this.lvMonitor.Columns.Add("Port", 60);
            this.lvMonitor.Columns.Add("Mode", 110);
            this.lvMonitor.Columns.Add("Status", 50);
            this.lvMonitor.Columns.Add("Connected Hosts", 160);
            this.lvMonitor.Columns.Add("Baud,Data,Parity,Stop", 140);
            this.lvMonitor.Columns.Add("RTS/CTS/DTR/DSR/DCD", 140);
            this.lvMonitor.Columns.Add("Tx / Total Tx", 110);
            this.lvMonitor.Columns.Add("Rx / Total Rx", 110);
            this.lvMonitor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvMonitor.FullRowSelect = true;
            this.lvMonitor.GridLines = true;
            this.lvMonitor.Name = "lvMonitor";
            this.lvMonitor.TabIndex = 0;
            this.lvMonitor.View = System.Windows.Forms.View.Details;
            // 
            // DeviceMonitorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.Controls.Add(this.lvMonitor);
            this.Name = "DeviceMonitorForm";
            this.Size = new System.Drawing.Size(500, 200);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
