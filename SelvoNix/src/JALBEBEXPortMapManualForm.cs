using System;
using System.Threading;
using System.Windows.Forms;
using System.Collections;
using SelbeVex;
using ObdaTia;

namespace SelvoNix
{
    /// <summary>
    /// Maps chosen serial ports of one device to COM numbers that the user picks one by one: each
    /// device port that is not yet mapped twice is listed, the user selects a row and picks a free
    /// COM number for it, and Map creates a virtual COM port for every checked row with the
    /// device's default port settings.
    /// </summary>
    public class JALBEBEXPortMapManualForm : SelnoviaFormBase
    {
        #region Private Static Data Fields

        private static String m_Message2 = "Mapping COM %SystemPort% to device port %DevicePort% failed";
        private static String m_Message3 = "Mapping COM %SystemPort% to device port %DevicePort% success";
        private static String m_Message4 = "The system have to reboot before using the mapped COM ports";
        private static String m_Message5 = "Please wait program complete mapping procedure.";
        private static String m_Message6 = "COM %SystemPort% is chosen for more than one port.";
        private static String m_Port = "Port ";

        #endregion

        #region Protected Data Members

        protected static SelnoviaDataNode m_LanguageDataNode;
        protected static SelnoviaDataNode m_LayoutDataNode;
        protected static SelnoviaDataNode m_ResourceDataNode;

        #endregion

        #region Private Data Fields

        private LocalSerialPortManager m_LSPM = LocalSerialPortManager.GetInstance();
        private DeviceBase m_Device;
        private ArrayList m_PortMapDatas = new ArrayList();
        private bool m_RebootRequired;
        private bool m_AutomaticAnswerInstallation = true;

        private System.ComponentModel.IContainer components = null;
        private Label label1;
        private TextBox tbType;
        private ListView listView1;
        private ColumnHeader chDeviceIP1;
        private ColumnHeader chDeviceIP2;
        private ColumnHeader chDevicePort;
        private ColumnHeader chSystemPort;
        private Label label2;
        private ComboBox cbSystemPort;
        private CheckBox chMode;
        private TextBox tbMessage;
        private Button btMap;
        private Button btClose;

        #endregion

        #region Public Constructors
        public JALBEBEXPortMapManualForm():this(true)
        {
        }

        public JALBEBEXPortMapManualForm(bool automaticanswerinstallation)
        {
            InitializeComponent();
            LoadDataNode("JALBEBEXPortMapManualForm");
            m_Message2 = m_LanguageDataNode["Message2"].GetString(m_Message2);
            m_Message3 = m_LanguageDataNode["Message3"].GetString(m_Message3);
            m_Message4 = m_LanguageDataNode["Message4"].GetString(m_Message4);
            m_Message5 = m_LanguageDataNode["Message5"].GetString(m_Message5);
            m_Message6 = m_LanguageDataNode["Message6"].GetString(m_Message6);
            m_Port = m_LanguageDataNode["m_Port"].GetString(m_Port);
            m_AutomaticAnswerInstallation = automaticanswerinstallation;
        }

        #endregion

        #region Public Properties

        public override SelnoviaDataNode LanguageDataNode
        {
            get { return m_LanguageDataNode; }
            set { JALBEBEXPortMapManualForm.m_LanguageDataNode = value; }
        }

        public override SelnoviaDataNode LayoutDataNode
        {
            get { return m_LayoutDataNode; }
            set { JALBEBEXPortMapManualForm.m_LayoutDataNode = value; }
        }

        public override SelnoviaDataNode ResourceDataNode
        {
            get { return m_ResourceDataNode; }
            set { JALBEBEXPortMapManualForm.m_ResourceDataNode = value; }
        }

        #endregion

        #region Public Methods

        public void SetFormData(DeviceBase device)
        {
            m_Device = device;
        }

        public void OnResetFormData()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new NoArgsEventHandler(OnResetFormData));
                return;
            }
            chMode.Visible = chMode.Enabled = m_Device.SupportRVCOM;
            tbType.Text = m_Device.DeviceTypeName;
            cbSystemPort.Items.Clear();
            foreach (uint index in m_LSPM.GetUnusedComPortIndex())
            {
                cbSystemPort.Items.Add("COM " + index);
            }

            listView1.Items.Clear();
            String addr2 = (m_Device.EthPortAmount > 1) ? m_Device.GetIPAddress(1) : String.Empty;
            for (int i = 1; i <= m_Device.ComPortAmount; i++)
            {
                ArrayList mappedIndex = m_LSPM.GetMappedIndex(m_Device.GetIPAddress(0), addr2, i);
                if (mappedIndex != null && mappedIndex.Count >= 2)
                {
                    continue;
                }
                ListViewItem item = listView1.Items.Add(m_Device.GetIPAddress(0));
                item.SubItems.Add(addr2);
                item.SubItems.Add(m_Port + i);
                item.SubItems.Add(String.Empty);
                item.Tag = i;
            }
            btMap.Enabled = false;
        }

        #endregion

        #region Private Event Handler

        private void JALBEBEXPortMapManualForm_Load(object sender, EventArgs e)
        {
            OnResetFormData();
        }

        private void listView1_SelectedIndexChanged(object sender, EventArgs e)
        {
            cbSystemPort.Enabled = listView1.SelectedItems.Count > 0;
            if (listView1.SelectedItems.Count > 0)
            {
                cbSystemPort.SelectedItem = listView1.SelectedItems[0].SubItems[3].Text;
            }
        }

        private void cbSystemPort_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (listView1.SelectedItems.Count == 0 || cbSystemPort.SelectedItem == null)
            {
                return;
            }
            ListViewItem item = listView1.SelectedItems[0];
            item.SubItems[3].Text = (string)cbSystemPort.SelectedItem;
            item.Checked = true;
        }

        private void listView1_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            int count = 0;
            foreach (ListViewItem item in listView1.CheckedItems)
            {
                if (item.SubItems.Count > 3 && item.SubItems[3].Text.Length > 0)
                {
                    count++;
                }
            }
            btMap.Enabled = count > 0;
        }

        private void btMap_Click(object sender, EventArgs e)
        {
            m_PortMapDatas.Clear();
            ArrayList chosen = new ArrayList();
            foreach (ListViewItem item in listView1.CheckedItems)
            {
                string text = item.SubItems[3].Text;
                if (text.Length == 0)
                {
                    continue;
                }
                int systemPort = int.Parse(text.Substring(4));
                if (chosen.Contains(systemPort))
                {
                    MessageBox.Show(m_Message6.Replace("%SystemPort%", systemPort.ToString()));
                    return;
                }
                chosen.Add(systemPort);
                MACAddress mac2 = (m_Device.EthPortAmount > 1) ? m_Device.GetMACAddress(1) : new MACAddress();
                m_PortMapDatas.Add(new PortMapData(m_Device.GetMACAddress(0), mac2, item.SubItems[0].Text,
                    item.SubItems[1].Text, (int)item.Tag, systemPort, chMode.Checked ? 1u : 0u));
            }
            if (m_PortMapDatas.Count == 0)
            {
                return;
            }
            btMap.Enabled = btClose.Enabled = listView1.Enabled = cbSystemPort.Enabled = false;
            tbMessage.Text = m_Message5;
            Thread thread = new Thread(MapThread);
            thread.Name = "JALBEBEXPortManualMapFormThread";
            thread.Start();
        }

        private void SetMessage(object sender, StringEventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new StringEventHandler(SetMessage), sender, e);
                return;
            }
            tbMessage.Text = e.StringValue;
        }

        private void MapDone()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new NoArgsEventHandler(MapDone));
                return;
            }
            btClose.Enabled = listView1.Enabled = true;
            if (m_RebootRequired)
            {
                tbMessage.Text = m_Message4;
            }
            OnResetFormData();
        }

        /// <summary>
        /// The virtual port for one mapping: the device's model, timings and default serial
        /// settings, and the device port, addresses and mode of the mapping.
        /// </summary>
        internal static HostComPortInfo NewComPortInfo(DeviceBase device, PortMapData data)
        {
            HostComPortInfo comPort = new HostComPortInfo("COM" + data.SystemPort, (uint)data.SystemPort);
            comPort.Model = (uint)device.DeviceType;
            comPort.TcpRecvTimeout = device.TcpRecvTimeout;
            comPort.ConnDelay = device.ConnDelay;
            comPort.ConnTimeout = device.ConnTimeout;
            comPort.InitDelay = device.InitDelay;
            comPort.CloseDelay = device.CloseDelay;
            comPort.BaudRate = device.DefBaudrate;
            comPort.Parity = device.DefParity;
            comPort.DataBits = device.DefDataBits;
            comPort.StopBits = device.DefStopBits;
            comPort.FlowControl = device.DefFlowControl;
            comPort.IgnorePurge = 0;
            comPort.AutoConnect = 1;
            comPort.Port = (uint)data.DevicePort;
            comPort.Mac1 = data.Mac1;
            comPort.Mac2 = data.Mac2;
            comPort.Addr1 = data.Addr1;
            comPort.Addr2 = data.Addr2;
            comPort.Mode = data.Mode;
            return comPort;
        }

        private void MapThread()
        {
            foreach (PortMapData data in m_PortMapDatas)
            {
                SelnoviaInstallDriver installer = null;
                if (m_AutomaticAnswerInstallation)
                {
                    installer = new SelnoviaInstallDriver();
                    installer.Start();
                }

                HostComPortInfo comPort = NewComPortInfo(m_Device, data);
                bool rebootRequired = false;
                bool res = m_LSPM.MapComPort(comPort, ref rebootRequired);
                if (m_AutomaticAnswerInstallation)
                {
                    installer.Stop();
                }
                string text = (res ? m_Message3 : m_Message2).Replace("%SystemPort%", data.SystemPort.ToString());
                SetMessage(this, new StringEventArgs(text.Replace("%DevicePort%", data.DevicePort.ToString())));
                if (res)
                {
                    m_RebootRequired |= rebootRequired;
                }
            }
            m_LSPM.Reload();
            MapDone();
        }
        #endregion

        #region Windows Form Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.tbType = new System.Windows.Forms.TextBox();
            this.listView1 = new System.Windows.Forms.ListView();
            this.chDeviceIP1 = new System.Windows.Forms.ColumnHeader();
            this.chDeviceIP2 = new System.Windows.Forms.ColumnHeader();
            this.chDevicePort = new System.Windows.Forms.ColumnHeader();
            this.chSystemPort = new System.Windows.Forms.ColumnHeader();
            this.label2 = new System.Windows.Forms.Label();
            this.cbSystemPort = new System.Windows.Forms.ComboBox();
            this.chMode = new System.Windows.Forms.CheckBox();
            this.tbMessage = new System.Windows.Forms.TextBox();
            this.btMap = new System.Windows.Forms.Button();
            this.btClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Text = "Device Type";
            // 
            // tbType
            // 
            this.tbType.Location = new System.Drawing.Point(100, 12);
            this.tbType.Name = "tbType";
            this.tbType.ReadOnly = true;
            this.tbType.Size = new System.Drawing.Size(200, 22);
            this.tbType.TabIndex = 0;
            // 
            // listView1
            // 
            this.listView1.CheckBoxes = true;
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chDeviceIP1,
            this.chDeviceIP2,
            this.chDevicePort,
            this.chSystemPort});
            this.listView1.FullRowSelect = true;
            this.listView1.HideSelection = false;
            this.listView1.Location = new System.Drawing.Point(12, 40);
            this.listView1.MultiSelect = false;
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(520, 220);
            this.listView1.TabIndex = 1;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
            this.listView1.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.listView1_ItemChecked);
            // 
            // chDeviceIP1
            // 
            this.chDeviceIP1.Text = "Address 1";
            this.chDeviceIP1.Width = 145;
            // 
            // chDeviceIP2
            // 
            this.chDeviceIP2.Text = "Address 2";
            this.chDeviceIP2.Width = 145;
            // 
            // chDevicePort
            // 
            this.chDevicePort.Text = "Device Port";
            this.chDevicePort.Width = 100;
            // 
            // chSystemPort
            // 
            this.chSystemPort.Text = "System Port";
            this.chSystemPort.Width = 100;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 271);
            this.label2.Name = "label2";
            this.label2.Text = "System Port";
            // 
            // cbSystemPort
            // 
            this.cbSystemPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSystemPort.Enabled = false;
            this.cbSystemPort.Location = new System.Drawing.Point(100, 268);
            this.cbSystemPort.Name = "cbSystemPort";
            this.cbSystemPort.Size = new System.Drawing.Size(132, 20);
            this.cbSystemPort.TabIndex = 2;
            this.cbSystemPort.SelectionChangeCommitted += new System.EventHandler(this.cbSystemPort_SelectionChangeCommitted);
            // 
            // chMode
            // 
            this.chMode.AutoSize = true;
            this.chMode.Location = new System.Drawing.Point(250, 270);
            this.chMode.Name = "chMode";
            this.chMode.TabIndex = 3;
            this.chMode.Text = "RVCOM Mode";
            this.chMode.UseVisualStyleBackColor = true;
            // 
            // tbMessage
            // 
            this.tbMessage.Location = new System.Drawing.Point(12, 296);
            this.tbMessage.Name = "tbMessage";
            this.tbMessage.ReadOnly = true;
            this.tbMessage.Size = new System.Drawing.Size(520, 22);
            this.tbMessage.TabIndex = 4;
            // 
            // btMap
            // 
            this.btMap.Location = new System.Drawing.Point(376, 326);
            this.btMap.Name = "btMap";
            this.btMap.Size = new System.Drawing.Size(75, 23);
            this.btMap.TabIndex = 5;
            this.btMap.Text = "Map";
            this.btMap.UseVisualStyleBackColor = true;
            this.btMap.Click += new System.EventHandler(this.btMap_Click);
            // 
            // btClose
            // 
            this.btClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btClose.Location = new System.Drawing.Point(457, 326);
            this.btClose.Name = "btClose";
            this.btClose.Size = new System.Drawing.Size(75, 23);
            this.btClose.TabIndex = 6;
            this.btClose.Text = "Close";
            this.btClose.UseVisualStyleBackColor = true;
            // 
            // JALBEBEXPortMapManualForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btClose;
            this.ClientSize = new System.Drawing.Size(544, 361);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tbType);
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cbSystemPort);
            this.Controls.Add(this.chMode);
            this.Controls.Add(this.tbMessage);
            this.Controls.Add(this.btMap);
            this.Controls.Add(this.btClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "JALBEBEXPortMapManualForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Manual Mapping Virtual COM Port";
            this.Load += new System.EventHandler(this.JALBEBEXPortMapManualForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
