/*
 * Accessible-IP page of a device: either every host may reach the device (radioButton1) or only
 * the hosts in the list (radioButton2, up to the device's maximum). The base page edits the list
 * of a V2 device (SysInfoV2); DeviceAccessibleConfigFormV1 (SelviRo) overrides the list handlers
 * for the V1 data.
 */
using System;
using System.Net;
using System.Windows.Forms;
using SelbeVex;
using JALBEBEXConfigNew;

namespace ObdaTia
{
    public partial class DeviceAccessibleConfigForm : ConfigDataBaseForm
    {
        #region Private fields
        private SysInfoV2 m_SysInfo;

        #region For Language Support
        protected static string m_Message1 = "The IP address of the device itself cannot be added.";
        protected static string m_Message2 = "Invalid IP address.";
        protected static string m_Message3 = "Accessible IP List (%CurrentCount%/%MaxAmount%)";
        protected static string m_Message4 = "Invalid accessible IP address in the device data.";
        protected static string m_Message5 = "The accessible IP list does not match the number of accessible IPs of the device.";
        #endregion

        #region For Skin Support
        private static SelnoviaDataNode m_LanguageDataNode = null;
        private static SelnoviaDataNode m_LayoutDataNode = null;
        private static SelnoviaDataNode m_ResourceDataNode = null;
        #endregion
        #endregion

        #region Constructor
        public DeviceAccessibleConfigForm()
            : this(null)
        {
        }

        public DeviceAccessibleConfigForm(DeviceBase device)
            : base(device)
        {
            InitializeComponent();

            LoadDataNode("DeviceAccessibleConfigForm");

            m_Message1 = m_LanguageDataNode["m_Message1"].GetString(m_Message1);
            m_Message2 = m_LanguageDataNode["m_Message2"].GetString(m_Message2);
            m_Message3 = m_LanguageDataNode["m_Message3"].GetString(m_Message3);
            m_Message4 = m_LanguageDataNode["m_Message4"].GetString(m_Message4);
            m_Message5 = m_LanguageDataNode["m_Message5"].GetString(m_Message5);
        }

        public override SelnoviaDataNode LanguageDataNode { get { return m_LanguageDataNode; } set { m_LanguageDataNode = value; } }

        public override SelnoviaDataNode LayoutDataNode { get { return m_LayoutDataNode; } set { m_LayoutDataNode = value; } }

        public override SelnoviaDataNode ResourceDataNode { get { return m_ResourceDataNode; } set { m_ResourceDataNode = value; } }
        #endregion

        #region Public methods
        public void SetFormData(SysInfoV2 sysInfo)
        {
            m_SysInfo = sysInfo;

            OnResetFormData();

            SubscribeConfigDataChange(m_SysInfo);
        }

        public override void OnResetFormData()
        {
            if (m_SysInfo == null)
                return;

            this.lbAccessibleIPs.Items.Clear();
            for (int n = 0; n < m_SysInfo.wAccessibleNum; n++)
            {
                IPAddress ip = m_SysInfo.GetAccessibleIP(n);
                if (ip == null)
                    throw new Exception(m_Message4);

                this.lbAccessibleIPs.Items.Add(ip.ToString());
            }

            if (this.lbAccessibleIPs.Items.Count != m_SysInfo.wAccessibleNum)
                SelnoviaLog.WriteLog(MsgLevel.Error, m_Message5, ToString());

            this.radioButton1.Checked = (m_SysInfo.wAccessibleNum == 0);
            this.radioButton2.Checked = !this.radioButton1.Checked;

            if (m_Device.FormLocked)
                LockForm();
            else
                UnlockForm();

            radioButton_CheckedChanged(null, null);
            UpdateGroupBoxText();

            base.OnResetFormData();
        }

        public override void UpdateConfigData()
        {
            if (m_SysInfo == null || !IsDirty)
                return;

            if (this.radioButton1.Checked)
            {
                m_SysInfo.wAccessibleNum = 0;
                return;
            }

            for (int n = 0; n < this.lbAccessibleIPs.Items.Count && n < m_SysInfo.wAccessibleMax; n++)
            {
                m_SysInfo.SetAccessibleIP(n, IPAddress.Parse((string)this.lbAccessibleIPs.Items[n]));
            }
            m_SysInfo.wAccessibleNum = (ushort)Math.Min(this.lbAccessibleIPs.Items.Count, m_SysInfo.wAccessibleMax);
        }

        public override bool IsDirty
        {
            get
            {
                if (m_SysInfo == null)
                    return false;

                int count = this.radioButton1.Checked ? 0 : this.lbAccessibleIPs.Items.Count;
                if (count != m_SysInfo.wAccessibleNum)
                    return true;

                for (int n = 0; n < count; n++)
                {
                    if (!IPAddress.Parse((string)this.lbAccessibleIPs.Items[n]).Equals(m_SysInfo.GetAccessibleIP(n)))
                        return true;
                }

                return false;
            }
        }
        #endregion

        #region Protected methods
        protected virtual void btAdd_Click(object sender, EventArgs e)
        {
            IPAddress ip;
            if (!IPAddress.TryParse(this.maskedTextBox1.Text, out ip))
            {
                MessageBox.Show(m_Message2);
                return;
            }

            for (int i = 0; i < m_Device.EthPortAmount; i++)
            {
                if (ip.ToString() == m_Device.GetIPAddress(i))
                {
                    MessageBox.Show(m_Message1);
                    return;
                }
            }

            // The same address is listed only once.
            if (this.lbAccessibleIPs.Items.Contains(ip.ToString()))
                return;

            this.lbAccessibleIPs.Items.Add(ip.ToString());
            this.lbAccessibleIPs.SelectedItem = ip.ToString();

            if (this.lbAccessibleIPs.Items.Count >= GetMaxNumber())
                this.maskedTextBox1.Enabled = this.btAdd.Enabled = false;
            this.btDelete.Enabled = true;

            UpdateGroupBoxText();
            OnFormDataChanged();
            this.maskedTextBox1.Focus();
        }

        protected virtual void btDelete_Click(object sender, EventArgs e)
        {
            if (this.lbAccessibleIPs.SelectedItem == null)
                return;

            int index = this.lbAccessibleIPs.SelectedIndex;
            this.lbAccessibleIPs.Items.RemoveAt(index);

            if (this.lbAccessibleIPs.Items.Count > 0)
                this.lbAccessibleIPs.SelectedIndex = Math.Min(index, this.lbAccessibleIPs.Items.Count - 1);
            else
                this.btDelete.Enabled = false;

            this.maskedTextBox1.Enabled = true;
            maskedTextBox1_TextChanged(this, EventArgs.Empty);

            UpdateGroupBoxText();
            OnFormDataChanged();
        }

        protected virtual void maskedTextBox1_TextChanged(object sender, EventArgs e)
        {
            IPAddress ip;
            this.btAdd.Enabled = IPAddress.TryParse(this.maskedTextBox1.Text, out ip)
                && this.lbAccessibleIPs.Items.Count < GetMaxNumber();
        }

        /// <summary>
        /// The list can be edited only while "only listed hosts" is chosen.
        /// </summary>
        protected void radioButton_CheckedChanged(object sender, EventArgs e)
        {
            this.groupBox1.Enabled = this.radioButton2.Checked;
            this.btDelete.Enabled = this.radioButton2.Checked && this.lbAccessibleIPs.Items.Count > 0;

            if (sender != null)
                OnFormDataChanged();
        }
        #endregion

        #region Private methods
        private int GetMaxNumber()
        {
            return (m_SysInfo != null) ? m_SysInfo.wAccessibleMax : 0;
        }

        private void UpdateGroupBoxText()
        {
            this.groupBox1.Text = m_Message3.Replace("%CurrentCount%", this.lbAccessibleIPs.Items.Count.ToString())
                .Replace("%MaxAmount%", GetMaxNumber().ToString());
        }

        // Bound in the designer; the handlers are virtual so that the V1 page can replace them.
        private void HandleAddClick(object sender, EventArgs e)
        {
            btAdd_Click(sender, e);
        }

        private void HandleDeleteClick(object sender, EventArgs e)
        {
            btDelete_Click(sender, e);
        }

        private void HandleMaskedTextChanged(object sender, EventArgs e)
        {
            maskedTextBox1_TextChanged(sender, e);
        }
        #endregion

        #region Layout
        private System.ComponentModel.IContainer components = null;
        protected System.Windows.Forms.GroupBox groupBox1;
        protected System.Windows.Forms.GroupBox groupBox2;
        protected System.Windows.Forms.RadioButton radioButton1;
        protected System.Windows.Forms.RadioButton radioButton2;
        protected System.Windows.Forms.ListBox lbAccessibleIPs;
        protected SelbeVex.MaskedTextBox maskedTextBox1;
        protected System.Windows.Forms.Button btAdd;
        protected System.Windows.Forms.Button btDelete;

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
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.radioButton2 = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.maskedTextBox1 = new SelbeVex.MaskedTextBox();
            this.btAdd = new System.Windows.Forms.Button();
            this.lbAccessibleIPs = new System.Windows.Forms.ListBox();
            this.btDelete = new System.Windows.Forms.Button();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.radioButton1);
            this.groupBox2.Controls.Add(this.radioButton2);
            this.groupBox2.Controls.Add(this.groupBox1);
            this.groupBox2.Location = new System.Drawing.Point(3, 3);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(214, 362);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Accessible IP Setting";
            // 
            // radioButton1
            // 
            this.radioButton1.Location = new System.Drawing.Point(8, 18);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new System.Drawing.Size(197, 24);
            this.radioButton1.TabIndex = 0;
            this.radioButton1.Text = "Allow all hosts";
            this.radioButton1.UseVisualStyleBackColor = true;
            this.radioButton1.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // radioButton2
            // 
            this.radioButton2.Location = new System.Drawing.Point(8, 44);
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.Size = new System.Drawing.Size(197, 24);
            this.radioButton2.TabIndex = 1;
            this.radioButton2.Text = "Allow only the listed hosts";
            this.radioButton2.UseVisualStyleBackColor = true;
            this.radioButton2.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.maskedTextBox1);
            this.groupBox1.Controls.Add(this.btAdd);
            this.groupBox1.Controls.Add(this.lbAccessibleIPs);
            this.groupBox1.Controls.Add(this.btDelete);
            this.groupBox1.Location = new System.Drawing.Point(8, 72);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(197, 284);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Accessible IP List";
            // 
            // maskedTextBox1
            // 
            this.maskedTextBox1.Location = new System.Drawing.Point(6, 20);
            this.maskedTextBox1.Masked = SelbeVex.DataMask.IpAddress;
            this.maskedTextBox1.MaxLength = 15;
            this.maskedTextBox1.Name = "maskedTextBox1";
            this.maskedTextBox1.Size = new System.Drawing.Size(120, 22);
            this.maskedTextBox1.TabIndex = 0;
            this.maskedTextBox1.TextChanged += new System.EventHandler(this.HandleMaskedTextChanged);
            // 
            // btAdd
            // 
            this.btAdd.Enabled = false;
            this.btAdd.Location = new System.Drawing.Point(132, 19);
            this.btAdd.Name = "btAdd";
            this.btAdd.Size = new System.Drawing.Size(58, 23);
            this.btAdd.TabIndex = 1;
            this.btAdd.Text = "Add";
            this.btAdd.UseVisualStyleBackColor = true;
            this.btAdd.Click += new System.EventHandler(this.HandleAddClick);
            // 
            // lbAccessibleIPs
            // 
            this.lbAccessibleIPs.ItemHeight = 12;
            this.lbAccessibleIPs.Location = new System.Drawing.Point(6, 48);
            this.lbAccessibleIPs.Name = "lbAccessibleIPs";
            this.lbAccessibleIPs.Size = new System.Drawing.Size(184, 196);
            this.lbAccessibleIPs.TabIndex = 2;
            // 
            // btDelete
            // 
            this.btDelete.Enabled = false;
            this.btDelete.Location = new System.Drawing.Point(132, 252);
            this.btDelete.Name = "btDelete";
            this.btDelete.Size = new System.Drawing.Size(58, 23);
            this.btDelete.TabIndex = 3;
            this.btDelete.Text = "Delete";
            this.btDelete.UseVisualStyleBackColor = true;
            this.btDelete.Click += new System.EventHandler(this.HandleDeleteClick);
            // 
            // DeviceAccessibleConfigForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.Controls.Add(this.groupBox2);
            this.Name = "DeviceAccessibleConfigForm";
            this.Size = new System.Drawing.Size(440, 369);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
