/*
 * Dialog of the "Group Remove Port" menu of the virtual COM port group: lists every virtual COM
 * port of the host with its mapping, and removes the checked ones through
 * LocalSerialPortManager.UnmapComPort, after which the port tree is read again.
 */
using System;
using System.Windows.Forms;
using SelbeVex;

namespace ObdaTia
{
    public class JALBEBEXPortGroupRemoveForm : SelnoviaFormBase
    {
        #region Private fields
        #region For Language Support
        private static string m_Message1 = "Remove the %Count% checked ports?";
        private static string m_Message2 = "Removing %PortName% failed.";
        #endregion

        #region For Skin Support
        private static SelnoviaDataNode m_LanguageDataNode = null;
        private static SelnoviaDataNode m_LayoutDataNode = null;
        private static SelnoviaDataNode m_ResourceDataNode = null;
        #endregion
        #endregion

        #region Constructor
        public JALBEBEXPortGroupRemoveForm()
        {
            InitializeComponent();

            LoadDataNode("JALBEBEXPortGroupRemoveForm");

            m_Message1 = m_LanguageDataNode["m_Message1"].GetString(m_Message1);
            m_Message2 = m_LanguageDataNode["m_Message2"].GetString(m_Message2);
        }

        public override SelnoviaDataNode LanguageDataNode { get { return m_LanguageDataNode; } set { m_LanguageDataNode = value; } }

        public override SelnoviaDataNode LayoutDataNode { get { return m_LayoutDataNode; } set { m_LayoutDataNode = value; } }

        public override SelnoviaDataNode ResourceDataNode { get { return m_ResourceDataNode; } set { m_ResourceDataNode = value; } }
        #endregion

        #region Public methods
        /// <summary>
        /// Lists the virtual COM ports of the host, none checked.
        /// </summary>
        public void OnResetFormData()
        {
            this.lvPorts.Items.Clear();
            foreach (HostComPortInfo portInfo in LocalSerialPortManager.GetInstance().GetComPortEnumerator())
            {
                if (portInfo == null || !portInfo.IsEDGVComPort)
                    continue;

                ListViewItem item = this.lvPorts.Items.Add(portInfo.PortName);
                item.SubItems.Add(portInfo.Addr1);
                item.SubItems.Add(portInfo.Port.ToString());
                item.Tag = portInfo;
            }
            lvPorts_ItemChecked(this, null);
        }
        #endregion

        #region Private methods
        private void lvPorts_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            this.btRemove.Enabled = this.lvPorts.CheckedItems.Count > 0;
        }

        private void btRemove_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(m_Message1.Replace("%Count%", this.lvPorts.CheckedItems.Count.ToString()), this.Text,
                    MessageBoxButtons.OKCancel) != DialogResult.OK)
                return;

            LocalSerialPortManager manager = LocalSerialPortManager.GetInstance();
            Cursor.Current = Cursors.WaitCursor;
            foreach (ListViewItem item in this.lvPorts.CheckedItems)
            {
                HostComPortInfo portInfo = (HostComPortInfo)item.Tag;
                if (!manager.UnmapComPort((int)portInfo.PortIndex))
                {
                    string message = m_Message2.Replace("%PortName%", portInfo.PortName);
                    SelnoviaLog.WriteLog(MsgLevel.Error, message, ToString());
                    MessageBox.Show(message);
                }
            }
            manager.Reload();
            Cursor.Current = Cursors.Default;

            this.DialogResult = DialogResult.OK;
            this.Close();
        }
        #endregion

        #region Layout
        private System.ComponentModel.IContainer components = null;
        protected System.Windows.Forms.ListView lvPorts;
        protected System.Windows.Forms.Button btRemove;
        protected System.Windows.Forms.Button btCancel;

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
            this.lvPorts = new System.Windows.Forms.ListView();
            this.btRemove = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lvPorts
            // 
            this.lvPorts.CheckBoxes = true;
            this.lvPorts.Columns.Add("Port", 90);
            this.lvPorts.Columns.Add("Device IP", 120);
            this.lvPorts.Columns.Add("Device Port", 80);
            this.lvPorts.FullRowSelect = true;
            this.lvPorts.Location = new System.Drawing.Point(12, 12);
            this.lvPorts.Name = "lvPorts";
            this.lvPorts.Size = new System.Drawing.Size(320, 240);
            this.lvPorts.TabIndex = 0;
            this.lvPorts.View = System.Windows.Forms.View.Details;
            this.lvPorts.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lvPorts_ItemChecked);
            // 
            // btRemove
            // 
            this.btRemove.Enabled = false;
            this.btRemove.Location = new System.Drawing.Point(146, 260);
            this.btRemove.Name = "btRemove";
            this.btRemove.Size = new System.Drawing.Size(90, 24);
            this.btRemove.TabIndex = 2;
            this.btRemove.Text = "Remove";
            this.btRemove.UseVisualStyleBackColor = true;
            this.btRemove.Click += new System.EventHandler(this.btRemove_Click);
            // 
            // btCancel
            // 
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Location = new System.Drawing.Point(242, 260);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(90, 24);
            this.btCancel.TabIndex = 3;
            this.btCancel.Text = "Cancel";
            this.btCancel.UseVisualStyleBackColor = true;
            // 
            // JALBEBEXPortGroupRemoveForm
            // 
            this.AcceptButton = this.btRemove;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.CancelButton = this.btCancel;
            this.ClientSize = new System.Drawing.Size(344, 296);
            this.Controls.Add(this.lvPorts);
            this.Controls.Add(this.btRemove);
            this.Controls.Add(this.btCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "JALBEBEXPortGroupRemoveForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Group Remove Port";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
