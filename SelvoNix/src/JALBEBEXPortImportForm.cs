/*
 * Shows a caller-supplied list of port entries in a grid, lets the user pick which to keep and
 * edit each entry's system port number, and writes the result back into that same list.
 * SetFormData must run before the form loads: it stores the list, fetches the host port enumerator
 * and empties the row map. The Load handler then fills one grid row per entry and records which
 * entry each row shows. Cell validation keeps the system port in range and unique and refreshes
 * the Existed column. Import is enabled only while no row has error text and at least one row is
 * checked.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using SelbeVex;
using ObdaTia;

namespace SelvoNix
{
    public class JALBEBEXPortImportForm : SelnoviaFormBase
    {
        /// <summary>
        /// Static, so every instance of this form shares the same language, layout and resource
        /// nodes through the property overrides below.
        /// </summary>
        protected static SelnoviaDataNode m_LanguageDataNode;
        protected static SelnoviaDataNode m_LayoutDataNode;
        protected static SelnoviaDataNode m_ResourceDataNode;

        /// <summary>
        /// Default header texts; the constructor passes each one to GetString on the language node
        /// and keeps what comes back.
        /// </summary>
        private string m_ColumnHeaderSelect = "Select";
        private string m_ColumnHeaderVcom = "Virtual COM";
        private string m_ColumnHeaderExisted = "Existed in system";
        private string m_ColumnHeaderSystemPort = "Map to system port";
        private string m_ColumnHeaderAddress1 = "Address1";
        private string m_ColumnHeaderAddress2 = "Address2";
        private string m_ColumnHeaderMac1 = "MAC1";
        private string m_ColumnHeaderMac2 = "MAC2";

        private string m_ExistedYes = "Yes";
        private string m_ExistedNo = "No";
        /// <summary>
        /// Text shown on an invalid system port cell; the bound actually checked in
        /// dataGridView1_CellValidating is HostComPortEnumerator.MaxComPortIndex.
        /// </summary>
        private string m_ErrorText1 = "the port number must be a non-negative integer(1-4096)";
        private string m_ErrorText2 = "the port number is duplicate";

        /// <summary>
        /// Null until SetFormData runs. OnResetFormData and cell validation iterate it, so
        /// SetFormData has to come first whenever the port list is not empty.
        /// </summary>
        private HostComPortEnumerator m_comPortEnumerator =null;
        private LocalSerialPortManager m_LSPM = LocalSerialPortManager.GetInstance();
        /// <summary>
        /// Keys are grid rows and values are the HostComPortInfo shown in that row; import walks
        /// this table rather than the grid.
        /// </summary>
        private Hashtable m_PortItemsTable = new Hashtable();
        /// <summary>
        /// The caller's own list. Import and Close change it in place, and that is how the caller
        /// learns the outcome.
        /// </summary>
        private ArrayList m_PortMapList;

        private bool m_AutomaticAnswerInstallation = true;

        private IContainer components = null;
        private Button btClearAll;
        private Button btSelectAll;
        private Button btClose;
        private Button btImport;
        private DataGridView dataGridView1;

        public JALBEBEXPortImportForm():this(true)
        {

        }
        /// <summary>
        /// Loads the language node before any header lookup. It then adds the columns in a fixed
        /// order, because later code reaches cells by position: 0 is Select, 2 is Existed and 3 is
        /// the system port.
        /// </summary>
        public JALBEBEXPortImportForm(bool automaticanswerinstallation)
        {
            InitializeComponent();
            this.LoadDataNode("JALBEBEXPortImportForm");
            m_ColumnHeaderSelect = m_LanguageDataNode["ColumnHeaderSelect"].GetString(m_ColumnHeaderSelect);
            m_ColumnHeaderVcom = m_LanguageDataNode["ColumnHeaderVcom"].GetString(m_ColumnHeaderVcom);
            m_ColumnHeaderExisted = m_LanguageDataNode["ColumnHeaderExisted"].GetString(m_ColumnHeaderExisted);
            m_ColumnHeaderSystemPort = m_LanguageDataNode["ColumnHeaderSystemPort"].GetString(m_ColumnHeaderSystemPort);
            m_ColumnHeaderAddress1 = m_LanguageDataNode["ColumnHeaderAddress1"].GetString(m_ColumnHeaderAddress1);
            m_ColumnHeaderAddress2 = m_LanguageDataNode["ColumnHeaderAddress2"].GetString(m_ColumnHeaderAddress2);
            m_ColumnHeaderMac1 = m_LanguageDataNode["ColumnHeaderMac1"].GetString(m_ColumnHeaderMac1);
            m_ColumnHeaderMac2 = m_LanguageDataNode["ColumnHeaderMac2"].GetString(m_ColumnHeaderMac2);
            m_ExistedYes = m_LanguageDataNode["ExistedYes"].GetString(m_ExistedYes);
            m_ExistedNo = m_LanguageDataNode["ExistedNo"].GetString(m_ExistedNo);
            m_ErrorText1 = m_LanguageDataNode["ErrorText1"].GetString(m_ErrorText1);
            m_ErrorText2 = m_LanguageDataNode["ErrorText2"].GetString(m_ErrorText2);

            this.m_AutomaticAnswerInstallation = automaticanswerinstallation;

            DataGridViewCheckBoxColumn columnSelect = new DataGridViewCheckBoxColumn();
            columnSelect.Name = "colSelect";
            columnSelect.HeaderText = m_ColumnHeaderSelect;
            this.dataGridView1.Columns.Add(columnSelect);

            DataGridViewTextBoxColumn columnVcom = new DataGridViewTextBoxColumn();
            columnVcom.Name = "colVcom";
            columnVcom.HeaderText = m_ColumnHeaderVcom;
            this.dataGridView1.Columns.Add(columnVcom);

            DataGridViewTextBoxColumn columnExist = new DataGridViewTextBoxColumn();
            columnExist.Name = "colExisted";
            columnExist.HeaderText = m_ColumnHeaderExisted;
            this.dataGridView1.Columns.Add(columnExist);

            DataGridViewTextBoxColumn columnSysPort = new DataGridViewTextBoxColumn();
            columnSysPort.Name = "colSystemport";
            columnSysPort.HeaderText = m_ColumnHeaderSystemPort;
            this.dataGridView1.Columns.Add(columnSysPort);

            DataGridViewTextBoxColumn columnAddr1 = new DataGridViewTextBoxColumn();
            columnAddr1.Name = "colAddress1";
            columnAddr1.HeaderText = m_ColumnHeaderAddress1;
            this.dataGridView1.Columns.Add(columnAddr1);

            DataGridViewTextBoxColumn columnAddr2 = new DataGridViewTextBoxColumn();
            columnAddr2.Name = "colAddress2";
            columnAddr2.HeaderText = m_ColumnHeaderAddress2; ;
            this.dataGridView1.Columns.Add(columnAddr2);

            DataGridViewTextBoxColumn columnMac1 = new DataGridViewTextBoxColumn();
            columnMac1.Name = "colMac1";
            columnMac1.HeaderText = m_ColumnHeaderMac1;
            this.dataGridView1.Columns.Add(columnMac1);

            DataGridViewTextBoxColumn columnMac2 = new DataGridViewTextBoxColumn();
            columnMac2.Name = "colMac2";
            columnMac2.HeaderText = m_ColumnHeaderMac2;
            this.dataGridView1.Columns.Add(columnMac2);

            dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            dataGridView1.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
        }
        public override SelnoviaDataNode LanguageDataNode
        {
            get
            {
                return m_LanguageDataNode;
            }
            set
            {
                m_LanguageDataNode = value;
            }
        }
        public override SelnoviaDataNode LayoutDataNode
        {
            get
            {
                return m_LayoutDataNode;
            }
            set
            {
                m_LayoutDataNode = value;
            }
        }
        public override SelnoviaDataNode ResourceDataNode
        {
            get
            {
                return m_ResourceDataNode;
            }
            set
            {
                m_ResourceDataNode = value;
            }
        }
        /// <summary>
        /// Call this before showing the form. Clearing the row map drops row links left from an
        /// earlier fill.
        /// </summary>
        public void SetFormData(ArrayList portList)
        {
            if (m_LSPM != null)
            {
                m_comPortEnumerator = m_LSPM.GetComPortEnumerator();
            }
            m_PortMapList = portList;
            m_PortItemsTable.Clear();
        }
        /// <summary>
        /// Reposts itself to the UI thread when called from another thread. Each entry becomes a
        /// checked row whose only editable cell is the system port. Existing rows are not cleared
        /// first.
        /// </summary>
        public void OnResetFormData()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new NoArgsEventHandler(OnResetFormData));
                return;
            }
            if (m_PortMapList != null)
            {
                foreach (HostComPortInfo hostComPort in m_PortMapList)
                {
                    int n = dataGridView1.Rows.Add();
                    dataGridView1.Rows[n].Cells["colSelect"].Value = true;
                    dataGridView1.Rows[n].Cells["colVcom"].Value = hostComPort.PortName;
                    dataGridView1.Rows[n].Cells["colVcom"].ReadOnly = true;
                    dataGridView1.Rows[n].Cells["colExisted"].Value = m_ExistedNo;
                    dataGridView1.Rows[n].Cells["colExisted"].ReadOnly = true;
                    dataGridView1.Rows[n].Cells["colSystemport"].Value = hostComPort.PortIndex;
                    dataGridView1.Rows[n].Cells["colSystemport"].ReadOnly = false;
                    dataGridView1.Rows[n].Cells["colAddress1"].Value = hostComPort.Addr1;
                    dataGridView1.Rows[n].Cells["colAddress1"].ReadOnly = true;
                    dataGridView1.Rows[n].Cells["colAddress2"].Value = hostComPort.Addr2;
                    dataGridView1.Rows[n].Cells["colAddress2"].ReadOnly = true;
                    dataGridView1.Rows[n].Cells["colMac1"].Value = hostComPort.Mac1.ToString();
                    dataGridView1.Rows[n].Cells["colMac1"].ReadOnly = true;
                    dataGridView1.Rows[n].Cells["colMac2"].Value = hostComPort.Mac2.ToString();
                    dataGridView1.Rows[n].Cells["colMac2"].ReadOnly = true;

                    // Existed becomes Yes when any host port has the same PortIndex; otherwise the
                    // No set above stays.
                    foreach (HostComPortInfo item in m_comPortEnumerator)
                    {
                        if (item.PortIndex == hostComPort.PortIndex)
                        {
                            dataGridView1.Rows[n].Cells["colExisted"].Value = m_ExistedYes;
                            break;
                        }
                    }
                    // Each row object is new, so the Hashtable key is always distinct.
                    m_PortItemsTable.Add(dataGridView1.Rows[n], hostComPort);
                }
            }
        }
        private void JALBEBEXPortImportForm_Load(object sender, EventArgs e)
        {
            OnResetFormData();
        }

        /// <summary>
        /// Selecting every row can enable import only if no system port cell still has error text.
        /// </summary>
        private void btSelectAll_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in dataGridView1.Rows)
            {
                row.Cells["colSelect"].Value = true;
            }
            btImport.Enabled = !CheckErrorExisted();
        }

        /// <summary>
        /// With nothing selected there is nothing to import, so the button is disabled without
        /// checking errors.
        /// </summary>
        private void btClearAll_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in dataGridView1.Rows)
            {
                row.Cells["colSelect"].Value = false;
            }
            btImport.Enabled = false;
        }

        /// <summary>
        /// Emptying the list tells the caller that nothing is to be imported; without this the
        /// caller would get every entry back unchanged.
        /// </summary>
        private void btClose_Click(object sender, EventArgs e)
        {
            if (m_PortMapList != null)
            {
                m_PortMapList.Clear();
            }
            this.Close();
        }

        /// <summary>
        /// EditedFormattedValue counts a checkbox the user has toggled but not yet committed. A
        /// checked row with error text makes the method return with the form still open. Entries
        /// handled before that row, in the table's order, keep the changes already made to them.
        /// </summary>
        private void btImport_Click(object sender, EventArgs e)
        {
            DataGridViewCell cell;
            DataGridViewRow row;
            bool bChecked;
            HostComPortInfo hostport;
            foreach (DictionaryEntry item in m_PortItemsTable)
            {
                row = (DataGridViewRow)item.Key;
                bChecked = (bool)row.Cells[0].EditedFormattedValue;
                if (bChecked == true)
                {
                    cell = row.Cells[3];
                    if (!string.IsNullOrEmpty(cell.ErrorText))
                    {
                        return;
                    }
                    else
                    {
                        hostport = (HostComPortInfo)item.Value;
                        // Example: a cell holding "7" sets PortIndex to 7 and PortName to "COM7".
                        hostport.PortIndex = Convert.ToUInt32(row.Cells[3].Value.ToString(), 10);
                        hostport.PortName = "COM" + row.Cells[3].Value.ToString();
                    }
                }
                else
                {
                    // Removes an unchecked entry from the caller's list. This is a different
                    // collection from the table being iterated.
                    m_PortMapList.Remove(item.Value);
                }

            }
            this.Close();
        }

        /// <summary>
        /// e.FormattedValue is the text being committed, which may differ from the cell's stored
        /// Value.
        /// </summary>
        private void dataGridView1_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            UInt32 n = 0;
            string inValue = e.FormattedValue.ToString();
            DataGridView dgv = sender as DataGridView;

           // The Select cell of the first row is skipped outright. Checkbox cells in other rows
           // fall through to the text box column test below.
           if (e.RowIndex == 0 && e.ColumnIndex == 0)
           {
               return;
           }

            // Of the text box columns, only the system port cell is left editable by
            // OnResetFormData, so this branch validates that column alone.
            if (dgv.Columns[e.ColumnIndex] is DataGridViewTextBoxColumn 
                && e.RowIndex >= 0
                && dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].ReadOnly == false)
            {
                DataGridViewCell cell = dgv.Rows[e.RowIndex].Cells[e.ColumnIndex];
                bool ok = UInt32.TryParse(inValue, out n);
                // Examples: "abc" fails the parse, "0" fails the positive test, and a number above
                // MaxComPortIndex fails the range test. Each sets the range error and stops.
                if (!ok || n <= 0 || n > HostComPortEnumerator.MaxComPortIndex || string.IsNullOrEmpty(inValue))
                {
                    cell.ErrorText = m_ErrorText1;
                    dataGridView1.Refresh();
                    return;
                }
                // Clearing the error here lets CheckErrorExisted and the import see this cell as
                // valid from now on.
                cell.ErrorText = string.Empty;

                // Duplicates are found by comparing text with every other row's stored system port
                // value. A row whose value is null ends the check here, leaving Existed unchanged.
                foreach (DataGridViewRow row in dgv.Rows)
                {
                    if(row.Cells[3].Value == null)
                    {
                        return;
                    }

                    if (row.Index != e.RowIndex && inValue == row.Cells[3].Value.ToString())
                    {
                        cell.ErrorText = m_ErrorText2;
                        dataGridView1.Refresh();
                        return;
                    }
                }

                // Updates Existed for the new number by matching its text against each host port
                // index.
                foreach (HostComPortInfo item in m_comPortEnumerator)
                {
                    if (inValue == item.PortIndex.ToString())
                    {
                        dataGridView1.Rows[e.RowIndex].Cells[2].Value = m_ExistedYes;
                        return;
                    }
                }
                dataGridView1.Rows[e.RowIndex].Cells[2].Value = m_ExistedNo;
            }

        }

        /// <summary>
        /// Runs after every committed cell. It disables import while any system port error exists;
        /// otherwise it enables import when at least one row is checked.
        /// </summary>
        private void dataGridView1_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dgv = sender as DataGridView;
            int nCheckedCount = 0;

            if(CheckErrorExisted())
            {
                btImport.Enabled = false;
                return;
            }

            bool bChecked;
            foreach (DataGridViewRow row in dgv.Rows)
            {
                // EditedFormattedValue includes a checkbox state that is still being edited, so a
                // click counts at once.
                bChecked = (bool)row.Cells[0].EditedFormattedValue;
                if (bChecked == true)
                {
                    nCheckedCount++;
                }
            }
            btImport.Enabled = (nCheckedCount > 0);
        }

        /// <summary>
        /// A click on a checkbox does not commit a value, so the import button state is worked out
        /// again here right away.
        /// </summary>
        private void dataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            dataGridView1_CellValidated(sender, e);
        }
        /// <summary>
        /// Only column 3 can carry error text, since dataGridView1_CellValidating sets errors on
        /// editable text cells and OnResetFormData leaves only column 3 editable.
        /// </summary>
        bool CheckErrorExisted()
        {
            DataGridViewCell cell;
            foreach (DataGridViewRow row in dataGridView1.Rows)
            {
                cell = row.Cells[3];
                if (!string.IsNullOrEmpty(cell.ErrorText))
                {
                    return true;
                }
            }
            return false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// btClose is the CancelButton, so Escape runs btClose_Click and empties the list.
        /// AllowUserToAddRows is false, so every row in the grid has an entry in m_PortItemsTable.
        /// </summary>
        private void InitializeComponent()
        {
            this.btClearAll = new Button();
            this.btSelectAll = new Button();
            this.btClose = new Button();
            this.btImport = new Button();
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
            // btImport
            // 
            this.btImport.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btImport.AutoSize = true;
            this.btImport.Location = new Point(357, 172);
            this.btImport.Name = "btImport";
            this.btImport.Size = new Size(138, 23);
            this.btImport.TabIndex = 4;
            this.btImport.Text = "Import";
            this.btImport.UseVisualStyleBackColor = true;
            this.btImport.Click += new EventHandler(this.btImport_Click);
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
            this.dataGridView1.CellContentClick += new DataGridViewCellEventHandler(this.dataGridView1_CellContentClick);
            this.dataGridView1.CellValidated += new DataGridViewCellEventHandler(this.dataGridView1_CellValidated);
            this.dataGridView1.CellValidating += new DataGridViewCellValidatingEventHandler(this.dataGridView1_CellValidating);
            // 
            // JALBEBEXPortImportForm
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
            this.Controls.Add(this.btImport);
            this.DoubleBuffered = true;
            this.FormBorderStyle = FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "JALBEBEXPortImportForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Batch Importing Com Port";
            this.Load += new EventHandler(this.JALBEBEXPortImportForm_Load);
            ((ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
