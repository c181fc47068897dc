/*
 * Lets the user pick which serial ports of one device are mapped to local COM ports and which
 * local numbers they get. SetFormData must run first. It fills the start-port list with unused
 * local COM ports, adds one row per device port not already mapped, and preselects a start port.
 * Any check change or start-port change reassigns consecutive free COM numbers to all checked rows
 * in list order. GetPortMapDatas then turns the checked rows back into PortMapData objects by
 * parsing the row text.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using SelbeVex;
using ObdaTia;

namespace SelvoNix
{
    public class WizardFormAutoMap : SelnoviaUserControlBase
    {
        private DeviceBase device;
        /// <summary>
        /// Shared port manager, used both to list unused COM ports and to test each candidate
        /// number during assignment.
        /// </summary>
        private LocalSerialPortManager lspm = LocalSerialPortManager.GetInstance();
        /// <summary>
        /// Set by SetFormData. Entry 0 is the first Ethernet config, and entry 1 is read only when
        /// the device has more than one Ethernet port.
        /// </summary>
        private ArrayList ethernetConfigs;
        private ArrayList portMapDatas = new ArrayList();


        protected static SelnoviaDataNode m_LanguageDataNode = null;
        protected static SelnoviaDataNode m_LayoutDataNode = null;
        protected static SelnoviaDataNode m_ResourceDataNode = null;

        /// <summary>
        /// Prefix of the Device Port cell. GetPortMapDatas strips exactly its length back off, so
        /// writing and parsing must use the same value. Being static, the localized text replaces
        /// it for every instance.
        /// </summary>
        private static string m_Port = "Port ";

        #region Window Form Designer code
        private System.ComponentModel.IContainer components;
        private Label label1;
        private Button btClearAll;
        private Button btSelectAll;
        private ListView listView1;
        private ColumnHeader chDeviceIP1;
        private ColumnHeader chDeviceIP2;
        private ColumnHeader chDevicePort;
        private ColumnHeader chSystemPort;
        private ComboBox cbStartPort;
        private CheckBox cbMode;
        #endregion
        #region Property
        public override SelnoviaDataNode LanguageDataNode
        {
            get { return m_LanguageDataNode; }
            set { m_LanguageDataNode = value; }
        }
        public override SelnoviaDataNode LayoutDataNode
        {
            get { return m_LayoutDataNode; }
            set { m_LayoutDataNode = value; }
        }
        public override SelnoviaDataNode ResourceDataNode
        {
            get { return m_ResourceDataNode; }
            set { m_ResourceDataNode = value; }
        }
        #endregion Property

        #region Constructor
        public WizardFormAutoMap()
        {
            InitializeComponent();
            this.LoadDataNode("WizardFormAutoMap");

            // Indexes m_LanguageDataNode directly, so LoadDataNode must have set it by this point.
            m_Port = m_LanguageDataNode["m_Port"].GetString(m_Port);
        }
        #endregion Constructor

        #region Methods
        public void SetFormData(DeviceBase device,ArrayList ethConfing)
        {
            this.device = device;
            this.ethernetConfigs = ethConfing;

            // With a null device, the combo box and list keep their previous contents.
            if (this.device == null)
            {
                return;
            }

            cbMode.Visible = cbMode.Enabled = this.device.SupportRVCOM;

            ArrayList comIndex = lspm.GetUnusedComPortIndex();
            this.cbStartPort.Items.Clear();
            foreach (uint index in comIndex)
            {
                this.cbStartPort.Items.Add("COM " + index.ToString());
            }


            // Unhooked while rows are rebuilt so the assignment handler does not run against a
            // half-built list.
            this.listView1.ItemChecked -= new ItemCheckedEventHandler(listView1_ItemChecked);
            this.listView1.Items.Clear();
            // Device ports are numbered from 1. Ports that CheckCanMap rejects get no row, so
            // there can be fewer rows than ComPortAmount.
            for (int i = 1; i <= this.device.ComPortAmount; i++)
            {
                EthernetConfig ethCfg1 = (EthernetConfig)ethernetConfigs[0];

                EthernetConfig ethCfg2;
                string str2;
                if (this.device.EthPortAmount > 1)
                {
                    ethCfg2 = (EthernetConfig)ethernetConfigs[1];
                    str2 = ethCfg2.Addr;
                }
                else
                {
                    ethCfg2 = null;
                    str2 = String.Empty;
                }
                if (CheckCanMap(ethCfg1.Addr, str2, i))
                {
                    ListViewItem lvi = this.listView1.Items.Add(ethCfg1.Addr);
                    lvi.SubItems.Add(str2);
                    lvi.SubItems.Add(m_Port + i.ToString());
                    lvi.SubItems.Add(String.Empty);
                }
            }
            this.listView1.ItemChecked += new ItemCheckedEventHandler(listView1_ItemChecked);

            // Requests a free run covering every port on every Ethernet interface, e.g. 2 × 4 = 8.
            // When that string is in the list, the selection change runs the assignment through
            // cbStartPort_SelectedIndexChanged.
            this.cbStartPort.SelectedItem = "COM " + lspm.GetFreeComPortIndex(this.device.EthPortAmount * this.device.ComPortAmount).ToString();

        }

        public ArrayList GetPortMapDatas()
        {
            // The same ArrayList is cleared and returned on every call, so an earlier result is
            // overwritten.
            this.portMapDatas.Clear();
            foreach (ListViewItem item in this.listView1.CheckedItems)
            {
                EthernetConfig config = (EthernetConfig)this.ethernetConfigs[0];
                MACAddress address = config.MAC;
                MACAddress address2 = new MACAddress();
                string str = item.SubItems[0].Text;
                string str2 = string.Empty;
                // Strips the prefix: "Port 3" gives 3, and "COM 12".Substring(4) gives 12. Every
                // checked row must already hold a COM text, or int.Parse throws.
                int num = int.Parse(item.SubItems[2].Text.Substring(m_Port.Length));
                int num2 = int.Parse(item.SubItems[3].Text.Substring(4));
                uint rvcomMode = (uint)(this.cbMode.Checked ? 1 : 0);
                if (this.device.EthPortAmount > 1)
                {
                    config = (EthernetConfig)this.ethernetConfigs[1];
                    address2 = config.MAC;
                    str2 = item.SubItems[1].Text;
                }
                PortMapData data = new PortMapData(address, address2, str, str2, num, num2, rvcomMode);
                this.portMapDatas.Add(data);
            }
            return this.portMapDatas;
        }

        private void cbStartPort_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The handler never reads its arguments, so null is passed.
            this.listView1_ItemChecked(this, null);
        }

        /// <summary>
        /// Recomputes the System Port cell of every row, not just the one that changed, starting
        /// from the selected start port.
        /// </summary>
        private void listView1_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            string str = this.cbStartPort.SelectedItem as string;
            if (str == null)
            {
                foreach (ListViewItem li in this.listView1.Items)
                {
                    li.Checked = false;
                    li.SubItems[3].Text = string.Empty;
                }
                return;
            }
            // "COM 7".Substring(3) is " 7"; uint.Parse accepts the leading space.
            uint num = uint.Parse(str.Substring(3, str.Length - 3));
            foreach (ListViewItem item in this.listView1.Items)
            {
                // Skips numbers in use. Example: start at COM 5 with COM 6 busy, and three checked
                // rows get COM 5, COM 7 and COM 8. Past HostComPortEnumerator.MaxComPortIndex the
                // row is unchecked, which raises ItemChecked again.
                while (!lspm.IsComPortFree(num))
                {
                    num += 1;
                    if (num > HostComPortEnumerator.MaxComPortIndex)
                    {
                        item.Checked = false;
                        break;
                    }
                }
                if (item.Checked)
                {
                    // Post-increment, so only checked rows use up a number.
                    item.SubItems[3].Text = "COM " + num++.ToString();
                }
                else
                {
                    item.SubItems[3].Text = string.Empty;
                }
            }
        }

        private void btSelectAll_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem item in this.listView1.Items)
            {
                // Each change raises ItemChecked, so the whole assignment reruns once per row.
                item.Checked = true;
            }
        }

        private void btClearAll_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem item in this.listView1.Items)
            {
                item.Checked = false;
            }
        }

        private bool CheckCanMap(string addr1, string addr2, int port)
        {
            LocalSerialPortManager lspm = LocalSerialPortManager.GetInstance();
            ArrayList list1 = lspm.GetMappedIndex(addr1, addr2, port);
            // A port is excluded only when GetMappedIndex returns two or more entries; null or
            // fewer leaves it listable.
            bool retVal = (list1 != null) && (list1.Count >= 2);

            return !retVal;
        }
        #endregion Methods


        #region Component Designer generated code


        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region InitializeComponent
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.btClearAll = new System.Windows.Forms.Button();
            this.btSelectAll = new System.Windows.Forms.Button();
            this.listView1 = new System.Windows.Forms.ListView();
            this.chDeviceIP1 = new System.Windows.Forms.ColumnHeader();
            this.chDeviceIP2 = new System.Windows.Forms.ColumnHeader();
            this.chDevicePort = new System.Windows.Forms.ColumnHeader();
            this.chSystemPort = new System.Windows.Forms.ColumnHeader();
            this.cbStartPort = new System.Windows.Forms.ComboBox();
            this.cbMode = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(88, 12);
            this.label1.TabIndex = 17;
            this.label1.Text = "From System Port";
            // 
            // btClearAll
            // 
            this.btClearAll.AutoSize = true;
            this.btClearAll.Location = new System.Drawing.Point(428, 1);
            this.btClearAll.Name = "btClearAll";
            this.btClearAll.Size = new System.Drawing.Size(79, 23);
            this.btClearAll.TabIndex = 2;
            this.btClearAll.Text = "Clear All";
            this.btClearAll.UseVisualStyleBackColor = true;
            this.btClearAll.Click += new System.EventHandler(this.btClearAll_Click);
            // 
            // btSelectAll
            // 
            this.btSelectAll.AutoSize = true;
            this.btSelectAll.Location = new System.Drawing.Point(343, 1);
            this.btSelectAll.Name = "btSelectAll";
            this.btSelectAll.Size = new System.Drawing.Size(79, 23);
            this.btSelectAll.TabIndex = 1;
            this.btSelectAll.Text = "Select All";
            this.btSelectAll.UseVisualStyleBackColor = true;
            this.btSelectAll.Click += new System.EventHandler(this.btSelectAll_Click);
            // 
            // listView1
            // 
            this.listView1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.listView1.CheckBoxes = true;
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chDeviceIP1,
            this.chDeviceIP2,
            this.chDevicePort,
            this.chSystemPort});
            this.listView1.FullRowSelect = true;
            this.listView1.Location = new System.Drawing.Point(3, 31);
            this.listView1.MultiSelect = false;
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(514, 333);
            this.listView1.TabIndex = 3;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            this.listView1.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.listView1_ItemChecked);
            // 
            // chDeviceIP1
            // 
            this.chDeviceIP1.Text = "Address 1";
            this.chDeviceIP1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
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
            this.chDevicePort.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.chDevicePort.Width = 100;
            // 
            // chSystemPort
            // 
            this.chSystemPort.Text = "System Port";
            this.chSystemPort.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.chSystemPort.Width = 100;
            // 
            // cbStartPort
            // 
            this.cbStartPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbStartPort.FormattingEnabled = true;
            this.cbStartPort.Location = new System.Drawing.Point(97, 3);
            this.cbStartPort.Name = "cbStartPort";
            this.cbStartPort.Size = new System.Drawing.Size(132, 20);
            this.cbStartPort.TabIndex = 0;
            this.cbStartPort.SelectedIndexChanged += new System.EventHandler(this.cbStartPort_SelectedIndexChanged);
            // 
            // cbMode
            // 
            this.cbMode.AutoSize = true;
            this.cbMode.Location = new System.Drawing.Point(235, 5);
            this.cbMode.Name = "cbMode";
            this.cbMode.Size = new System.Drawing.Size(96, 16);
            this.cbMode.TabIndex = 18;
            this.cbMode.Text = "RVCOM Mode";
            this.cbMode.UseVisualStyleBackColor = true;
            // 
            // WizardFormAutoMap
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.Controls.Add(this.cbMode);
            this.Controls.Add(this.cbStartPort);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btClearAll);
            this.Controls.Add(this.btSelectAll);
            this.Controls.Add(this.listView1);
            this.Name = "WizardFormAutoMap";
            this.Size = new System.Drawing.Size(520, 367);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion InitializeComponent
        #endregion
    }
}
