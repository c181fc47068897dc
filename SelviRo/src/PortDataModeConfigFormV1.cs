/*
 * Lets the user choose the transport protocol for one port's UsdgInfos entry and shows a matching
 * child form inside gbProtocol. PortDataTCPModeConfigFormV1 is shown for TCP, and
 * PortDataUDPModeConfigFormV1 for UDP, which is offered only when SupportProtocol is true.
 * Children are created on first selection, given the same data and index, and kept for reuse.
 * Their FormDataChanged events are forwarded as this form's own. OnResetFormData, UpdateConfigData
 * and IsDirty handle the protocol combo first and then pass to every child created so far, whether
 * shown or not. m_ProtocolString maps ProtocolMode byte keys to display strings and drives the
 * combo's items.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SelbeVex;
using JALBEBEXConfigOld;
using ObdaTia;
using JALBEBEXConfigBase;

namespace SelviRo
{
    public class PortDataModeConfigFormV1 : ConfigDataBaseForm
    {
        /// <summary>
        /// These strings are the combo items and the values compared in
        /// cbProtocol_SelectedIndexChanged.
        /// </summary>
        public const String ProtocolTCPString = "TCP";
        public const String ProtocolUDPString = "UDP";
        /// <summary>
        /// Key is the ProtocolMode byte, and value is its display string. GetKeyByValue performs
        /// the reverse lookup in UpdateConfigData.
        /// </summary>
        private SelnoviaUnsortedList m_ProtocolString = new SelnoviaUnsortedList();


        public PortDataModeConfigFormV1() : this(null)
        {

        }

        public PortDataModeConfigFormV1(DeviceBase device) : base(device)
        {
            InitializeComponent();
            LoadDataNode("PortDataModeConfigFormV1");
            // cbProtocol is placed beside label1 with LocationOffset.Right and an offset of 6.
            AdjustLocation(cbProtocol, label1, LocationOffset.Right, 6);
        }

        private PortBaseInfoV1 m_PortBaseInfoV1;
        private PortUsdgInfoV1 m_PortUsdgInfoV1;
        private SinglePortUsdgInfoV1 m_ActivePortUsdgInfoV1;
        private Int32 m_PortIndex;

        /// <summary>
        /// Created lazily by cbProtocol_SelectedIndexChanged and kept afterwards, so switching
        /// protocol back and forth reuses the same child and its unsaved edits.
        /// </summary>
        private PortDataTCPModeConfigFormV1 m_PortDataTCPModeConfigFormV1 = null;
        private PortDataUDPModeConfigFormV1 m_PortDataUDPModeConfigFormV1 = null;

        /// <summary>
        /// Static, so every instance of this form shares these nodes.
        /// </summary>
        protected static SelnoviaDataNode m_LanguageDataNode = null;
        protected static SelnoviaDataNode m_LayoutDataNode = null;
        protected static SelnoviaDataNode m_ResourceDataNode = null;

        private System.ComponentModel.IContainer components = null;
        protected System.Windows.Forms.ComboBox cbProtocol;
        protected System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox gbProtocol;

        public void SetFormData(PortBaseInfoV1 portBaseInfoV1, PortUsdgInfoV1 portUsdgInfoV1, Int32 index)
        {
            m_PortBaseInfoV1 = portBaseInfoV1;
            m_PortUsdgInfoV1 = portUsdgInfoV1;
            m_PortIndex = index;

            // Key 0 is TCP and key 1 is UDP, matching the ProtocolMode byte stored on the port
            // entry.
            m_ProtocolString.Add((Byte)0, ProtocolTCPString);
            if (m_PortUsdgInfoV1.SupportProtocol)
            {
                m_ProtocolString.Add((Byte)1, ProtocolUDPString);
            }
            // The designer's fixed TCP/UDP items are replaced, so UDP appears only when the port
            // supports protocol selection.
            cbProtocol.Items.Clear();
            foreach (String protocol in m_ProtocolString.Values)
            {
                cbProtocol.Items.Add(protocol);
            }
            OnResetFormData();
            SubscribeConfigDataChange(m_PortBaseInfoV1);
            SubscribeConfigDataChange(m_PortUsdgInfoV1);
        }

        #region 基类重载

        /// <summary>
        /// 语言数据节点
        /// </summary>
        public override SelnoviaDataNode LanguageDataNode
        {
            get { return m_LanguageDataNode; }
            set { m_LanguageDataNode = value; }
        }

        /// <summary>
        /// 布局数据节点
        /// </summary>
        public override SelnoviaDataNode LayoutDataNode
        {
            get { return m_LayoutDataNode; }
            set { m_LayoutDataNode = value; }
        }

        /// <summary>
        /// 资源数据节点
        /// </summary>
        public override SelnoviaDataNode ResourceDataNode
        {
            get { return m_ResourceDataNode; }
            set { m_ResourceDataNode = value; }
        }

        /// <summary>
        /// 重载基类方法
        /// </summary>
        public override void OnResetFormData()
        {
            // The active entry is re-read from UsdgInfos at m_PortIndex on each reset.
            m_ActivePortUsdgInfoV1 = m_PortUsdgInfoV1.UsdgInfos[m_PortIndex];
            if (m_PortUsdgInfoV1.SupportProtocol)
            {
                cbProtocol.SelectedItem = m_ProtocolString[m_ActivePortUsdgInfoV1.ProtocolMode];
            }
            else
            {
                // Without protocol support TCP is forced, whatever ProtocolMode holds.
                cbProtocol.SelectedItem = ProtocolTCPString;
            }
            // Called directly so the child matching the selection is created and shown even when
            // setting SelectedItem raised no SelectedIndexChanged.
            cbProtocol_SelectedIndexChanged(this, EventArgs.Empty);
            // Both existing children are reset, including the hidden one, so returning to it shows
            // the stored values rather than stale edits.
            if (m_PortDataTCPModeConfigFormV1 != null)
            {
                m_PortDataTCPModeConfigFormV1.OnResetFormData();
            }
            if (m_PortDataUDPModeConfigFormV1 != null)
            {
                m_PortDataUDPModeConfigFormV1.OnResetFormData();
            }
            base.OnResetFormData();
        }

        /// <summary>
        /// 锁定窗体
        /// </summary>
        public override void LockForm()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new NoArgsEventHandler(LockForm));
                return;
            }
            cbProtocol.Enabled = false;
            // Disabling the group box also disables whichever child form it hosts.
            gbProtocol.Enabled = false;
        }

        /// <summary>
        /// 解锁窗体
        /// </summary>
        public override void UnlockForm()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new NoArgsEventHandler(UnlockForm));
                return;
            }
            //工控机接口协议参数设置使能
            cbProtocol.Enabled = true;
            gbProtocol.Enabled = true;
        }

        /// <summary>
        /// 更新配置数据
        /// </summary>
        public override void UpdateConfigData()
        {
            if (m_PortUsdgInfoV1.SupportProtocol)
            {
                // ProtocolMode is written only when the combo's protocol differs from the stored
                // one. For example, selecting "UDP" over a stored 0 sets ProtocolMode to 1.
                if ((String)cbProtocol.SelectedItem != (String)m_ProtocolString[m_ActivePortUsdgInfoV1.ProtocolMode])
                {
                    m_ActivePortUsdgInfoV1.ProtocolMode = (Byte)m_ProtocolString.GetKeyByValue((String)cbProtocol.SelectedItem);
                }
            }
            // Every created child writes its own changes, including one not currently shown.
            if (m_PortDataTCPModeConfigFormV1 != null)
            {
                m_PortDataTCPModeConfigFormV1.UpdateConfigData();
            }
            if (m_PortDataUDPModeConfigFormV1 != null)
            {
                m_PortDataUDPModeConfigFormV1.UpdateConfigData();
            }
        }

        /// <summary>
        /// 脏标记
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                if (m_PortUsdgInfoV1.SupportProtocol)
                {
                    if ((String)cbProtocol.SelectedItem != (String)m_ProtocolString[m_ActivePortUsdgInfoV1.ProtocolMode])
                    {
                        return true;
                    }
                }
                // A hidden child with pending edits also makes this form dirty.
                if (m_PortDataTCPModeConfigFormV1 != null)
                {
                    if (m_PortDataTCPModeConfigFormV1.IsDirty)
                    {
                        return true;
                    }
                }
                if (m_PortDataUDPModeConfigFormV1 != null)
                {
                    if (m_PortDataUDPModeConfigFormV1.IsDirty)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        #endregion

        private void cbProtocol_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clear only detaches the current child. It stays alive in its field so it can be
            // shown again and is disposed in Dispose.
            gbProtocol.Controls.Clear();
            // Any selection other than UDP, including none, falls through to the TCP child.
            if ((String)cbProtocol.SelectedItem == ProtocolUDPString)
            {
                if (m_PortDataUDPModeConfigFormV1 == null)
                {
                    m_PortDataUDPModeConfigFormV1 = new PortDataUDPModeConfigFormV1(m_Device);
                    m_PortDataUDPModeConfigFormV1.Location = new System.Drawing.Point(6, 14);
                    // A new child gets the same data objects and index, once, at creation. Later
                    // resets reach it through OnResetFormData.
                    m_PortDataUDPModeConfigFormV1.SetFormData(m_PortBaseInfoV1, m_PortUsdgInfoV1, m_PortIndex);
                    // Child edits are re-raised as this form's FormDataChanged through
                    // HandleFormDataChanged.
                    m_PortDataUDPModeConfigFormV1.FormDataChanged += HandleFormDataChanged;
                }
                gbProtocol.Controls.Add(m_PortDataUDPModeConfigFormV1);
            }
            else
            {
                if (m_PortDataTCPModeConfigFormV1 == null)
                {
                    m_PortDataTCPModeConfigFormV1 = new PortDataTCPModeConfigFormV1(m_Device);
                    m_PortDataTCPModeConfigFormV1.Location = new System.Drawing.Point(6, 14);
                    m_PortDataTCPModeConfigFormV1.SetFormData(m_PortBaseInfoV1, m_PortUsdgInfoV1, m_PortIndex);
                    m_PortDataTCPModeConfigFormV1.FormDataChanged += HandleFormDataChanged;
                }
                gbProtocol.Controls.Add(m_PortDataTCPModeConfigFormV1);
            }
            // A protocol switch is itself reported as a form change.
            OnFormDataChanged();
        }

        private void HandleFormDataChanged(object sender, EventArgs e)
        {
            OnFormDataChanged();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Children are disposed here because the one not currently in gbProtocol is outside
            // the control tree that base disposal walks.
            if (disposing && (m_PortDataTCPModeConfigFormV1 != null))
            {
                m_PortDataTCPModeConfigFormV1.Dispose();
            }
            if (disposing && (m_PortDataUDPModeConfigFormV1 != null))
            {
                m_PortDataUDPModeConfigFormV1.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout; the TCP/UDP items added here are replaced at runtime by SetFormData.
        /// </summary>
        private void InitializeComponent()
        {
            this.cbProtocol = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.gbProtocol = new System.Windows.Forms.GroupBox();
            this.SuspendLayout();
            // 
            // cbProtocol
            // 
            this.cbProtocol.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.cbProtocol.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbProtocol.ItemHeight = 12;
            this.cbProtocol.Items.AddRange(new object[] {
            "TCP",
            "UDP"});
            this.cbProtocol.Location = new System.Drawing.Point(69, 3);
            this.cbProtocol.Name = "cbProtocol";
            this.cbProtocol.Size = new System.Drawing.Size(86, 20);
            this.cbProtocol.TabIndex = 14;
            this.cbProtocol.SelectedIndexChanged += new System.EventHandler(this.cbProtocol_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(44, 12);
            this.label1.TabIndex = 15;
            this.label1.Text = "Protocol";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // gbProtocol
            // 
            this.gbProtocol.Location = new System.Drawing.Point(4, 29);
            this.gbProtocol.Name = "gbProtocol";
            this.gbProtocol.Size = new System.Drawing.Size(389, 253);
            this.gbProtocol.TabIndex = 16;
            this.gbProtocol.TabStop = false;
            this.gbProtocol.Text = "Protocol Settings";
            // 
            // PortDataModeConfigFormV1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.Controls.Add(this.gbProtocol);
            this.Controls.Add(this.cbProtocol);
            this.Controls.Add(this.label1);
            this.Name = "PortDataModeConfigFormV1";
            this.Size = new System.Drawing.Size(396, 285);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
