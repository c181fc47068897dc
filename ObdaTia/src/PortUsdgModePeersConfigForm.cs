/*
 * Edits one port's list of peers for receiving data and writes the result back to the port's
 * data-mode entry. Each peer is a row of local port, peer IP and peer port. SetFormData picks the
 * entry from PortDataModeInfoV2 by index and fills the ListView from it. Add and Delete change
 * only the ListView; UpdateConfigData copies the rows back into the entry's parallel arrays, and
 * only when IsPeerChange finds a difference. Every change to the three input boxes re-validates
 * them to enable or disable Add, and an optional UsdgScanEvent subscriber can veto a local port
 * before it is added.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Net;
using System.Net.NetworkInformation;
using SelbeVex;
using JALBEBEXConfigNew;

namespace ObdaTia
{
   public class PortUsdgModePeersConfigForm : ConfigDataBaseForm
    {
        /// <summary>
        /// Raised by CheckLocalPort with the port index and typed local port; a handler returning
        /// true makes btAdd_Click reject the entry with m_Message3.
        /// </summary>
        public event UsdgAutoScanEventHandler UsdgScanEvent;
        /// <summary>
        /// These three nodes are static, so every instance shares them, and a value set through the
        /// property on one form is seen by all forms.
        /// </summary>
        protected static SelnoviaDataNode m_LanguageDataNode = null;
        protected static SelnoviaDataNode m_LayoutDataNode = null;
        protected static SelnoviaDataNode m_ResourceDataNode = null;
        
        /// <summary>
        /// Templates whose %PeerCount% and %MaxPeerAmount% placeholders are replaced when shown;
        /// being static, the localized text assigned in the device constructor stays in effect for
        /// later instances too.
        /// </summary>
        private static string m_Message1 = "Peers for Receiving Data (%PeerCount%/%MaxPeerAmount%)";
        private static string m_Message2 = "Support up to %MaxPeerAmount% peers";
        private static string m_Message3 = "Already exist in list";
        private static string m_Message4 = "Auto Ethernet select";

        /// <summary>
        /// Index of the edited entry within m_DataModeInfos.DataModeInfos; it is also passed to
        /// UsdgScanEvent handlers.
        /// </summary>
        private int m_PortIndex;
        private PortDataModeInfoV2 m_DataModeInfos = null;
        /// <summary>
        /// Stays null until SetFormData runs, so OnResetFormData, UpdateConfigData, IsDirty and the
        /// button handlers all depend on SetFormData having been called first.
        /// </summary>
        private SinglePortDataModeInfoV2 m_ActiveDataModeInfo = null;
       #region---------UI------------
        private System.ComponentModel.IContainer components;
        protected System.Windows.Forms.GroupBox groupBox1;
        protected System.Windows.Forms.Button btDelete;
        protected System.Windows.Forms.Button btAdd;
        protected SelbeVex.MaskedTextBox maskedTextBox1;
        protected SelbeVex.MaskedTextBox maskedTextBox2;
        protected SelbeVex.MaskedTextBox maskedTextBox3;
        protected System.Windows.Forms.Label lbLocalport;
        protected System.Windows.Forms.Label lbPeerPort;
        protected System.Windows.Forms.Label lbPeerIp;
        private System.Windows.Forms.ListView lvPeerIPPorts;
        private System.Windows.Forms.ColumnHeader chLocalPort;
        private System.Windows.Forms.ColumnHeader chPeerIP;
        private System.Windows.Forms.ColumnHeader chPeerPort;
        #endregion
        /// <summary>
        /// Unlike the device constructor, this one loads no data nodes and leaves the messages in
        /// their built-in English.
        /// </summary>
        public PortUsdgModePeersConfigForm()
        {
            InitializeComponent();
        }

        public PortUsdgModePeersConfigForm(DeviceBase device)
            : base(device)
        {
            InitializeComponent();
            // Must come before the lookups below, which all read m_LanguageDataNode.
            LoadDataNode("PortUsdgModePeersConfigForm");
            m_Message1 = m_LanguageDataNode["Message1"].GetString(m_Message1);
            m_Message2 = m_LanguageDataNode["Message2"].GetString(m_Message2);
            m_Message3 = m_LanguageDataNode["Message3"].GetString(m_Message3);
            m_Message4 = m_LanguageDataNode["Message4"].GetString(m_Message4);
        }

        #region ConfigDataBaseForm implementation
        //语言相关操作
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

        // 布局相关数据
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

        //资源相关数据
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

        // 将当前数据显示在窗口上
        public override void OnResetFormData()
        {
            // Rebuilds the rows from the first PeerAmount slots of the LocalPorts, PeerIPs and
            // PeerPorts arrays, which are read by the same index.
            lvPeerIPPorts.Items.Clear();
            for (int i = 0; i < m_ActiveDataModeInfo.PeerAmount; i++)
            {
                ListViewItem item = lvPeerIPPorts.Items.Add(m_ActiveDataModeInfo.LocalPorts[i].ToString());
                item.SubItems.Add(m_ActiveDataModeInfo.PeerIPs[i].ToString());
                item.SubItems.Add(m_ActiveDataModeInfo.PeerPorts[i].ToString());
            }
            // Delete becomes available once rows exist, but btAdd is left as it was; its state is
            // set by CheckInputIPPort and the button handlers.
            btDelete.Enabled = lvPeerIPPorts.Items.Count > 0;
            UpdateGroupBoxText();
            base.OnResetFormData();
        }

        // 更新当前数据
        public override void UpdateConfigData()
        {
            // When nothing differs the entry is left untouched. Otherwise PeerAmount becomes the
            // row count and rows fill slots 0 to count-1 in list order; slots beyond the count
            // keep their old values.
            if (IsPeerChange())
            {
                m_ActiveDataModeInfo.PeerAmount = (UInt16)lvPeerIPPorts.Items.Count;
                int index = 0;
                foreach (ListViewItem item in lvPeerIPPorts.Items)
                {
                    m_ActiveDataModeInfo.LocalPorts[index] = (UInt16)System.Int32.Parse(item.Text);
                    m_ActiveDataModeInfo.PeerIPs[index] = IPAddress.Parse(item.SubItems[1].Text);
                    m_ActiveDataModeInfo.PeerPorts[index] = (UInt16)System.Int32.Parse(item.SubItems[2].Text);
                    index++;
                }
            } 
        }
        public override bool IsDirty
        {
            get
            {
                // The form is dirty exactly when the ListView no longer matches the stored peers.
                if (IsPeerChange())
                    return true;
                return false;
            }
        }

        #endregion

        // 向窗口传递数据
        public void SetFormData(PortDataModeInfoV2 DataModeInfos, int Index)
        {
            m_PortIndex = Index;
            m_DataModeInfos = DataModeInfos;
            // The entry must be chosen before OnResetFormData, which reads it to fill the list.
            m_ActiveDataModeInfo = m_DataModeInfos.DataModeInfos[m_PortIndex];
            OnResetFormData();
            SubscribeConfigDataChange(m_DataModeInfos);
        }

        // 更新GroupBox的标题显示控件计数
        protected virtual void UpdateGroupBoxText()
        {
            // With 2 rows and MaxPeerAmount 8, the title reads "Peers for Receiving Data (2/8)".
            string text = m_Message1.Replace("%PeerCount%", lvPeerIPPorts.Items.Count.ToString());
            text = text.Replace("%MaxPeerAmount%", m_ActiveDataModeInfo.MaxPeerAmount.ToString());
            groupBox1.Text = text;
        }
        //增加监听处理
        protected virtual void btAdd_Click(object sender, EventArgs e)
        {

            // Checks run in order: capacity, then the external UsdgScanEvent veto, then duplicate
            // local ports in the list.
            if (m_ActiveDataModeInfo.MaxPeerAmount == lvPeerIPPorts.Items.Count)
            {
                MessageBox.Show(m_Message2.Replace("%MaxPeerAmount%", m_ActiveDataModeInfo.MaxPeerAmount.ToString()));
                return;
            }
            if (CheckLocalPort())
            {
                MessageBox.Show(m_Message3);
                return;
            }

            foreach (ListViewItem item in lvPeerIPPorts.Items)
            {
                // A repeated local port is rejected unless it is 0. With rows for 5000 and 0,
                // adding 0 again is accepted but adding 5000 is refused.
                if ((item.Text.CompareTo(maskedTextBox3.Text) == 0) && (Int32.Parse(maskedTextBox3.Text) != 0))
                {
                    MessageBox.Show(m_Message3);
                    return;
                }
            }
            ListViewItem ep = lvPeerIPPorts.Items.Add(maskedTextBox3.Text);
            ep.SubItems.Add(maskedTextBox1.Text);
            ep.SubItems.Add(maskedTextBox2.Text);
            // Notifies the base form after the row is added; the entry itself is only written
            // later by UpdateConfigData.
            OnFormDataChanged();
            // At capacity, Add and all three input boxes are disabled. btDelete_Click turns them
            // back on once a row is removed.
            if (m_ActiveDataModeInfo.MaxPeerAmount == lvPeerIPPorts.Items.Count)
            {
                btAdd.Enabled = false;
                maskedTextBox1.Enabled = false;
                maskedTextBox2.Enabled = false;
                maskedTextBox3.Enabled = false;
            }
            UpdateGroupBoxText();
        }

        //删除监听处理
        protected virtual void btDelete_Click(object sender, EventArgs e)
        {
            // The ListView has MultiSelect off, so at most one row is removed per click.
            if (lvPeerIPPorts.SelectedItems.Count <= 0)
                return;
            lvPeerIPPorts.Items.Remove(lvPeerIPPorts.SelectedItems[0]);
            OnFormDataChanged();
            if (m_ActiveDataModeInfo.MaxPeerAmount > lvPeerIPPorts.Items.Count)
            {
                btAdd.Enabled = true;
                maskedTextBox1.Enabled = true;
                maskedTextBox2.Enabled = true;
                maskedTextBox3.Enabled = true; 
            }

            UpdateGroupBoxText();
        }

        // 检查输入的IP地址和端口值是否合法
        protected virtual void CheckInputIPPort()
        {

            // A device that cannot choose a socket port per peer always gets local port 0, which
            // the duplicate checks exempt. Setting the text here can raise TextChanged and
            // re-enter this method once; the second pass finds "0" already set.
            if (m_Device.SupportPeerChooseSocketPort == false)
            {
                maskedTextBox3.Text = "0";
            }
            try
            {
                
                // Only a parse failure matters here; the parsed address is discarded.
                System.Net.IPAddress.Parse(maskedTextBox1.Text);
            }
            catch (System.FormatException ep)
            {
                SelnoviaLog.LogException(ep, this.ToString());
                if (btAdd.Enabled == true)
                    btAdd.Enabled = false;
                return ;
            }
            try
            {
                // Add is enabled only for a peer port from 1 to 65535 and a local port from 0 to
                // 65535. Empty or non-numeric text throws and is handled by the catch below, which
                // also disables Add.
                if ((Int32.Parse(maskedTextBox2.Text) > 0) && (Int32.Parse(maskedTextBox3.Text) >= 0) && (Int32.Parse(maskedTextBox2.Text) < 65536) && (Int32.Parse(maskedTextBox3.Text) < 65536))
                {
                    foreach (ListViewItem item in lvPeerIPPorts.Items)
                    {
                        // Same duplicate rule as btAdd_Click: a local port already in the list
                        // disables Add unless it is 0.
                        if ((item.Text.CompareTo(maskedTextBox3.Text) == 0) && (Int16.Parse(maskedTextBox3.Text) != 0))
                        {
                            btAdd.Enabled = false;
                            return;
                        }

                    }
                    btAdd.Enabled = true;
                }
                else
                {
                    btAdd.Enabled = false;
                }

            }
            catch (System.Exception ep)
            {
                SelnoviaLog.LogException(ep, this.ToString());

                if (btAdd.Enabled == true)
                    btAdd.Enabled = false;
                return;              
            }

        }

        //判断IP 地址以及IP 端口的合法性
        protected virtual void maskedTextBox1_TextChanged(object sender, EventArgs e)
        {
            // All three input boxes are wired to this handler, so editing any of them re-runs the
            // full validation.
            CheckInputIPPort();
        }

        private void lvPeerIPPorts_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Keeps Delete in step with whether a row is selected.
            if (lvPeerIPPorts.SelectedItems.Count <= 0)
            {
                if (btDelete.Enabled == true)
                    btDelete.Enabled = false;
            }
            else
                btDelete.Enabled = true;
        }

        /// <summary>
        /// 判断输入的值是否在列表中存在 
        /// </summary>
        public virtual bool IsPeerExist(string localPort)
        {
            // 添加的 LocalPort=0时，不做检查
            foreach (ListViewItem item in lvPeerIPPorts.Items)
            {
                // Compares as text, and a local port of 0 is never reported as existing.
                if ((localPort.CompareTo(item.Text) == 0) && (Int32.Parse(localPort) != 0))
                {
                    return true;
                }
            }
            return false;
        }

        //判断配置是否发生改变
        protected virtual bool IsPeerChange()
        {
            // A different row count means changed. Otherwise each row must match some stored slot
            // on the string form of all three values. Order is ignored, so the same peers in a
            // different order count as unchanged.
            if (lvPeerIPPorts.Items.Count != m_ActiveDataModeInfo.PeerAmount)
            {
                return true;
            }
            else
            {
                bool blnFind = false;
                foreach (ListViewItem item in lvPeerIPPorts.Items)
                {
                    blnFind = false;
                    for (int i = 0; i < m_ActiveDataModeInfo.PeerAmount; i++)
                    {
                        if (m_ActiveDataModeInfo.LocalPorts[i].ToString().CompareTo(item.Text) == 0
                            && m_ActiveDataModeInfo.PeerIPs[i].ToString().CompareTo(item.SubItems[1].Text) == 0
                            && m_ActiveDataModeInfo.PeerPorts[i].ToString().CompareTo(item.SubItems[2].Text) == 0)
                        {
                            blnFind = true;
                            break;
                        }
                    }
                    if (blnFind == false)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Adapts OnFormDataChanged to the EventHandler signature so it can be attached to events.
        /// </summary>
        protected virtual void HandleFormDataChanged(object sender, EventArgs e)
        {
            OnFormDataChanged();
        }
        
        protected virtual bool CheckLocalPort()
        {
            // With no subscriber the check passes and returns false. With one subscriber, the
            // handler's bool result decides.
            return UsdgScanEvent != null
                && UsdgScanEvent(this, new UsdgAutoScanEventArgs(m_PortIndex, maskedTextBox3.Text));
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
        /// 新建窗体中的控件
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lvPeerIPPorts = new System.Windows.Forms.ListView();
            this.chLocalPort = new System.Windows.Forms.ColumnHeader();
            this.chPeerIP = new System.Windows.Forms.ColumnHeader();
            this.chPeerPort = new System.Windows.Forms.ColumnHeader();
            this.lbPeerPort = new System.Windows.Forms.Label();
            this.lbPeerIp = new System.Windows.Forms.Label();
            this.lbLocalport = new System.Windows.Forms.Label();
            this.maskedTextBox2 = new SelbeVex.MaskedTextBox();
            this.maskedTextBox1 = new SelbeVex.MaskedTextBox();
            this.maskedTextBox3 = new SelbeVex.MaskedTextBox();
            this.btDelete = new System.Windows.Forms.Button();
            this.btAdd = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lvPeerIPPorts);
            this.groupBox1.Controls.Add(this.lbPeerPort);
            this.groupBox1.Controls.Add(this.lbPeerIp);
            this.groupBox1.Controls.Add(this.lbLocalport);
            this.groupBox1.Controls.Add(this.maskedTextBox2);
            this.groupBox1.Controls.Add(this.maskedTextBox1);
            this.groupBox1.Controls.Add(this.maskedTextBox3);
            this.groupBox1.Controls.Add(this.btDelete);
            this.groupBox1.Controls.Add(this.btAdd);
            this.groupBox1.Location = new System.Drawing.Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(390, 253);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Peer for Reveiving Data";
            // 
            // lvPeerIPPorts
            // 
            this.lvPeerIPPorts.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chLocalPort,
            this.chPeerIP,
            this.chPeerPort});
            this.lvPeerIPPorts.FullRowSelect = true;
            this.lvPeerIPPorts.Location = new System.Drawing.Point(8, 45);
            this.lvPeerIPPorts.MultiSelect = false;
            this.lvPeerIPPorts.Name = "lvPeerIPPorts";
            this.lvPeerIPPorts.Size = new System.Drawing.Size(277, 202);
            this.lvPeerIPPorts.TabIndex = 4;
            this.lvPeerIPPorts.UseCompatibleStateImageBehavior = false;
            this.lvPeerIPPorts.View = System.Windows.Forms.View.Details;
            this.lvPeerIPPorts.SelectedIndexChanged += new System.EventHandler(this.lvPeerIPPorts_SelectedIndexChanged);
            // 
            // chLocalPort
            // 
            this.chLocalPort.Text = "Local Port";
            this.chLocalPort.Width = 103;
            // 
            // chPeerIP
            // 
            this.chPeerIP.Text = "Peer IP";
            this.chPeerIP.Width = 95;
            // 
            // chPeerPort
            // 
            this.chPeerPort.Text = "Peer Port";
            this.chPeerPort.Width = 73;
            // 
            // lbPeerPort
            // 
            this.lbPeerPort.AutoSize = true;
            this.lbPeerPort.Location = new System.Drawing.Point(268, 20);
            this.lbPeerPort.Name = "lbPeerPort";
            this.lbPeerPort.Size = new System.Drawing.Size(47, 12);
            this.lbPeerPort.TabIndex = 8;
            this.lbPeerPort.Text = "Peer Port";
            this.lbPeerPort.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbPeerIp
            // 
            this.lbPeerIp.AutoSize = true;
            this.lbPeerIp.Location = new System.Drawing.Point(127, 20);
            this.lbPeerIp.Name = "lbPeerIp";
            this.lbPeerIp.Size = new System.Drawing.Size(38, 12);
            this.lbPeerIp.TabIndex = 7;
            this.lbPeerIp.Text = "Peer IP";
            this.lbPeerIp.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbLocalport
            // 
            this.lbLocalport.AutoSize = true;
            this.lbLocalport.Location = new System.Drawing.Point(6, 20);
            this.lbLocalport.Name = "lbLocalport";
            this.lbLocalport.Size = new System.Drawing.Size(53, 12);
            this.lbLocalport.TabIndex = 6;
            this.lbLocalport.Text = "Local Port";
            this.lbLocalport.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // maskedTextBox2
            // 
            this.maskedTextBox2.AllowNullValue = true;
            this.maskedTextBox2.AutoResetDefaultValue = false;
            this.maskedTextBox2.ClearOnEsc = false;
            this.maskedTextBox2.DefaultValue = "";
            this.maskedTextBox2.EventOnEnter = false;
            this.maskedTextBox2.Location = new System.Drawing.Point(321, 17);
            this.maskedTextBox2.Masked = SelbeVex.DataMask.Integer;
            this.maskedTextBox2.MaximumValue = 2147483647;
            this.maskedTextBox2.MaxLength = 5;
            this.maskedTextBox2.MinimumValue = -2147483648;
            this.maskedTextBox2.Name = "maskedTextBox2";
            this.maskedTextBox2.Size = new System.Drawing.Size(56, 22);
            this.maskedTextBox2.TabIndex = 2;
            this.maskedTextBox2.TextChanged += new System.EventHandler(this.maskedTextBox1_TextChanged);
            // 
            // maskedTextBox1
            // 
            this.maskedTextBox1.AllowNullValue = true;
            this.maskedTextBox1.AutoResetDefaultValue = false;
            this.maskedTextBox1.ClearOnEsc = false;
            this.maskedTextBox1.DefaultValue = "";
            this.maskedTextBox1.EventOnEnter = false;
            this.maskedTextBox1.Location = new System.Drawing.Point(171, 17);
            this.maskedTextBox1.Masked = SelbeVex.DataMask.PeerIpAddress;
            this.maskedTextBox1.MaximumValue = 2147483647;
            this.maskedTextBox1.MinimumValue = -2147483648;
            this.maskedTextBox1.Name = "maskedTextBox1";
            this.maskedTextBox1.Size = new System.Drawing.Size(91, 22);
            this.maskedTextBox1.TabIndex = 1;
            this.maskedTextBox1.TextChanged += new System.EventHandler(this.maskedTextBox1_TextChanged);
            // 
            // maskedTextBox3
            // 
            this.maskedTextBox3.AllowNullValue = true;
            this.maskedTextBox3.AutoResetDefaultValue = false;
            this.maskedTextBox3.ClearOnEsc = false;
            this.maskedTextBox3.DefaultValue = "";
            this.maskedTextBox3.EventOnEnter = false;
            this.maskedTextBox3.Location = new System.Drawing.Point(65, 17);
            this.maskedTextBox3.Masked = SelbeVex.DataMask.Integer;
            this.maskedTextBox3.MaximumValue = 2147483647;
            this.maskedTextBox3.MaxLength = 5;
            this.maskedTextBox3.MinimumValue = -2147483648;
            this.maskedTextBox3.Name = "maskedTextBox3";
            this.maskedTextBox3.Size = new System.Drawing.Size(56, 22);
            this.maskedTextBox3.TabIndex = 0;
            this.maskedTextBox3.TextChanged += new System.EventHandler(this.maskedTextBox1_TextChanged);
            // 
            // btDelete
            // 
            this.btDelete.AutoSize = true;
            this.btDelete.Enabled = false;
            this.btDelete.Location = new System.Drawing.Point(304, 73);
            this.btDelete.Name = "btDelete";
            this.btDelete.Size = new System.Drawing.Size(73, 23);
            this.btDelete.TabIndex = 5;
            this.btDelete.Text = "Delete";
            this.btDelete.Click += new System.EventHandler(this.btDelete_Click);
            // 
            // btAdd
            // 
            this.btAdd.AutoSize = true;
            this.btAdd.Enabled = false;
            this.btAdd.Location = new System.Drawing.Point(304, 45);
            this.btAdd.Name = "btAdd";
            this.btAdd.Size = new System.Drawing.Size(73, 22);
            this.btAdd.TabIndex = 3;
            this.btAdd.Text = "Add";
            this.btAdd.Click += new System.EventHandler(this.btAdd_Click);
            // 
            // PortUsdgModePeersConfigForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.Controls.Add(this.groupBox1);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "PortUsdgModePeersConfigForm";
            this.Size = new System.Drawing.Size(400, 260);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }
    }

    #region-----------Usdg-------本地端口检查事件参数
    /// <summary>
    /// Arguments for UsdgScanEvent: the index of the port being edited and the local port text
    /// exactly as typed, not parsed.
    /// </summary>
    public class UsdgAutoScanEventArgs : EventArgs
    {
        public string m_LocalPort;
        public int m_Index;

        public UsdgAutoScanEventArgs(int index, string localPort)
        {
            m_Index = index;
            m_LocalPort = localPort;
        }
    }
    #endregion
}
