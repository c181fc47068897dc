using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using SelbeVex;
using ObdaTia;

namespace SelvoNix
{
    /// <summary>
    /// Lists the virtual COM ports of the host, all selected; Export puts the selected ones into
    /// the list given to SetFormData, Close leaves that list empty.
    /// </summary>
    public class JALBEBEXPortExportForm : SelnoviaFormBase
    {
        protected static SelnoviaDataNode m_LanguageDataNode;
        protected static SelnoviaDataNode m_LayoutDataNode;
        protected static SelnoviaDataNode m_ResourceDataNode;

        private string m_ColumnHeaderSelect = "Select";
        private string m_ColumnHeaderVcom = "Virtual COM";
        private string m_ColumnHeaderDevicePort = "Device port";
        private string m_ColumnHeaderAddress1 = "Address1";
        private string m_ColumnHeaderAddress2 = "Address2";
        private string m_ColumnHeaderMac1 = "MAC1";
        private string m_ColumnHeaderMac2 = "MAC2";

        private LocalSerialPortManager m_LSPM = LocalSerialPortManager.GetInstance();
        private Hashtable m_PortItemsTable = new Hashtable();
        private ArrayList m_PortMapList;

        private bool m_AutomaticAnswerInstallation = true;

        private IContainer components = null;
        private Button btClearAll;
        private Button btSelectAll;
        private Button btClose;
        private Button btExport;
        private DataGridView dataGridView1;

        public JALBEBEXPortExportForm():this(true)
        {
        }

        public JALBEBEXPortExportForm(bool automaticanswerinstallation)
        {
            InitializeComponent();
            this.LoadDataNode("JALBEBEXPortExportForm");
            m_ColumnHeaderSelect = m_LanguageDataNode["ColumnHeaderSelect"].GetString(m_ColumnHeaderSelect);
            m_ColumnHeaderVcom = m_LanguageDataNode["ColumnHeaderVcom"].GetString(m_ColumnHeaderVcom);
            m_ColumnHeaderDevicePort = m_LanguageDataNode["ColumnHeaderDevicePort"].GetString(m_ColumnHeaderDevicePort);
            m_ColumnHeaderAddress1 = m_LanguageDataNode["ColumnHeaderAddress1"].GetString(m_ColumnHeaderAddress1);
            m_ColumnHeaderAddress2 = m_LanguageDataNode["ColumnHeaderAddress2"].GetString(m_ColumnHeaderAddress2);
            m_ColumnHeaderMac1 = m_LanguageDataNode["ColumnHeaderMac1"].GetString(m_ColumnHeaderMac1);
            m_ColumnHeaderMac2 = m_LanguageDataNode["ColumnHeaderMac2"].GetString(m_ColumnHeaderMac2);

            this.m_AutomaticAnswerInstallation = automaticanswerinstallation;

            DataGridViewCheckBoxColumn columnSelect = new DataGridViewCheckBoxColumn();
            columnSelect.Name = "colSelect";
            columnSelect.HeaderText = m_ColumnHeaderSelect;
            this.dataGridView1.Columns.Add(columnSelect);
            AddTextColumn("colVcom", m_ColumnHeaderVcom);
            AddTextColumn("colDevicePort", m_ColumnHeaderDevicePort);
            AddTextColumn("colAddress1", m_ColumnHeaderAddress1);
            AddTextColumn("colAddress2", m_ColumnHeaderAddress2);
            AddTextColumn("colMac1", m_ColumnHeaderMac1);
            AddTextColumn("colMac2", m_ColumnHeaderMac2);

            dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            dataGridView1.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
        }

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

        private void AddTextColumn(string name, string header)
        {
            DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
            column.Name = name;
            column.HeaderText = header;
            column.ReadOnly = true;
            this.dataGridView1.Columns.Add(column);
        }

        public void SetFormData(ArrayList portList)
        {
            m_PortMapList = portList;
            m_PortItemsTable.Clear();
        }

        public void OnResetFormData()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new NoArgsEventHandler(OnResetFormData));
                return;
            }
            dataGridView1.Rows.Clear();
            m_PortItemsTable.Clear();
            foreach (HostComPortInfo hostComPort in m_LSPM.GetComPortEnumerator())
            {
                if (!hostComPort.IsEDGVComPort)
                {
                    continue;
                }
                int n = dataGridView1.Rows.Add();
                dataGridView1.Rows[n].Cells["colSelect"].Value = true;
                dataGridView1.Rows[n].Cells["colVcom"].Value = hostComPort.PortName;
                dataGridView1.Rows[n].Cells["colDevicePort"].Value = hostComPort.Port;
                dataGridView1.Rows[n].Cells["colAddress1"].Value = hostComPort.Addr1;
                dataGridView1.Rows[n].Cells["colAddress2"].Value = hostComPort.Addr2;
                dataGridView1.Rows[n].Cells["colMac1"].Value = hostComPort.Mac1.ToString();
                dataGridView1.Rows[n].Cells["colMac2"].Value = hostComPort.Mac2.ToString();
                m_PortItemsTable.Add(dataGridView1.Rows[n], hostComPort);
            }
            btExport.Enabled = m_PortItemsTable.Count > 0;
        }

        private void JALBEBEXPortExportForm_Load(object sender, EventArgs e)
        {
            OnResetFormData();
        }

        private void btSelectAll_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in dataGridView1.Rows)
            {
                row.Cells["colSelect"].Value = true;
            }
        }

        private void btClearAll_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in dataGridView1.Rows)
            {
                row.Cells["colSelect"].Value = false;
            }
        }

        private void btClose_Click(object sender, EventArgs e)
        {
            if (m_PortMapList != null)
            {
                m_PortMapList.Clear();
            }
            this.Close();
        }

        private void btExport_Click(object sender, EventArgs e)
        {
            if (m_PortMapList != null)
            {
                m_PortMapList.Clear();
                foreach (DataGridViewRow row in dataGridView1.Rows)
                {
                    if ((bool)row.Cells["colSelect"].EditedFormattedValue)
                    {
                        m_PortMapList.Add(m_PortItemsTable[row]);
                    }
                }
            }
            this.Close();
        }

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
            this.btClearAll = new Button();
            this.btSelectAll = new Button();
            this.btClose = new Button();
            this.btExport = new Button();
            this.dataGridView1 = new DataGridView();
            ((ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // btClearAll
            // 
            this.btClearAll.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btClearAll.AutoSize = true;
            this.btClearAll.Location = new Point(97, 172);
            this.btClearAll.Name = "btClearAll";
            this.btClearAll.Size = new Size(79, 23);
            this.btClearAll.TabIndex = 3;
            this.btClearAll.Text = "Clear All";
            this.btClearAll.UseVisualStyleBackColor = true;
            this.btClearAll.Click += new EventHandler(this.btClearAll_Click);
            // 
            // btSelectAll
            // 
            this.btSelectAll.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btSelectAll.AutoSize = true;
            this.btSelectAll.Location = new Point(12, 172);
            this.btSelectAll.Name = "btSelectAll";
            this.btSelectAll.Size = new Size(79, 23);
            this.btSelectAll.TabIndex = 2;
            this.btSelectAll.Text = "Select All";
            this.btSelectAll.UseVisualStyleBackColor = true;
            this.btSelectAll.Click += new EventHandler(this.btSelectAll_Click);
            // 
            // btClose
            // 
            this.btClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btClose.AutoSize = true;
            this.btClose.DialogResult = DialogResult.Cancel;
            this.btClose.Location = new Point(501, 172);
            this.btClose.Name = "btClose";
            this.btClose.Size = new Size(79, 23);
            this.btClose.TabIndex = 5;
            this.btClose.Text = "Close";
            this.btClose.UseVisualStyleBackColor = true;
            this.btClose.Click += new EventHandler(this.btClose_Click);
            // 
            // btExport
            // 
            this.btExport.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btExport.AutoSize = true;
            this.btExport.Location = new Point(357, 172);
            this.btExport.Name = "btExport";
            this.btExport.Size = new Size(138, 23);
            this.btExport.TabIndex = 4;
            this.btExport.Text = "Export";
            this.btExport.UseVisualStyleBackColor = true;
            this.btExport.Click += new EventHandler(this.btExport_Click);
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Location = new Point(12, 12);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.RowTemplate.Height = 24;
            this.dataGridView1.ShowEditingIcon = false;
            this.dataGridView1.Size = new Size(567, 154);
            this.dataGridView1.TabIndex = 6;
            // 
            // JALBEBEXPortExportForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btClose;
            this.ClientSize = new Size(592, 222);
            this.ControlBox = false;
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.btClearAll);
            this.Controls.Add(this.btSelectAll);
            this.Controls.Add(this.btClose);
            this.Controls.Add(this.btExport);
            this.DoubleBuffered = true;
            this.FormBorderStyle = FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "JALBEBEXPortExportForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Batch Exporting Com Port";
            this.Load += new EventHandler(this.JALBEBEXPortExportForm_Load);
            ((ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
