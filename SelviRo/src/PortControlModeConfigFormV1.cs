/*
 * Edits the hangup settings of one port's entry in PortUsdgInfoV1.UsdgInfos, chosen by index. The
 * settings are a data-idle timeout that a check box can switch off (stored as 0), a single hangup
 * character, and an escape guard time. SetFormData stores the data and index, loads the controls
 * through OnResetFormData, then subscribes to changes on both data objects. Every control's change
 * event funnels into OnFormDataChanged. IsDirty and UpdateConfigData apply the same comparisons
 * between controls and the active entry. The language, layout and resource nodes are static, so
 * every instance of this class shares them.
 */
using System;
using System.Windows.Forms;
using SelbeVex;
using JALBEBEXConfigOld;
using ObdaTia;
using JALBEBEXConfigBase;

namespace SelviRo
{
    public class PortControlModeConfigFormV1 : ConfigDataBaseForm
    {
        public PortControlModeConfigFormV1() : this(null)
        {

        }

        public PortControlModeConfigFormV1(DeviceBase device) : base(device)
        {
            InitializeComponent();
            // The class name is the key passed to LoadDataNode.
            LoadDataNode("PortControlModeConfigFormV1");
        }

        private PortBaseInfoV1 m_PortBaseInfoV1;
        private PortUsdgInfoV1 m_PortUsdgInfoV1;
        /// <summary>
        /// Entry of UsdgInfos selected by m_PortIndex; it is refreshed on every reset and used by
        /// IsDirty and UpdateConfigData.
        /// </summary>
        private SinglePortUsdgInfoV1 m_ActivePortUsdgInfoV1;
        private Int32 m_PortIndex;

        /// <summary>
        /// Static, so a node set through one instance's property is seen by all instances of this
        /// form.
        /// </summary>
        protected static SelnoviaDataNode m_LanguageDataNode = null;
        protected static SelnoviaDataNode m_LayoutDataNode = null;
        protected static SelnoviaDataNode m_ResourceDataNode = null;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown numDataIdle;
        private System.Windows.Forms.CheckBox cbDataIdle;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.NumericUpDown numGuardTime;
        private System.Windows.Forms.TextBox tbHangupChar;

        /// <summary>
        /// The index selects the UsdgInfos entry. Fields are stored before OnResetFormData because
        /// it dereferences them.
        /// </summary>
        public void SetFormData(PortBaseInfoV1 portBaseInfoV1, PortUsdgInfoV1 portUsdgInfoV1, Int32 index)
        {
            m_PortBaseInfoV1 = portBaseInfoV1;
            m_PortUsdgInfoV1 = portUsdgInfoV1;
            m_PortIndex = index;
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
            // The entry is fetched again on each reset, so a reset picks up whatever object the
            // list holds at that index now.
            m_ActivePortUsdgInfoV1 = m_PortUsdgInfoV1.UsdgInfos[m_PortIndex];
            // The spinner only covers 1..65535; a stored 0 is expressed by leaving cbDataIdle
            // unchecked instead.
            numDataIdle.Maximum = UInt16.MaxValue;
            numDataIdle.Minimum = 1;
            cbDataIdle.Visible = true;
            cbDataIdle.Checked = m_ActivePortUsdgInfoV1.DataIdleSecond != 0 ? (true) : (false);
            // Out-of-range values, such as 0 when disabled, are not assigned, so the spinner keeps
            // its previous value (90 from the designer on first use). Re-checking the box then
            // offers 90 rather than 0.
            if (m_ActivePortUsdgInfoV1.DataIdleSecond >= numDataIdle.Minimum && m_ActivePortUsdgInfoV1.DataIdleSecond <= numDataIdle.Maximum)
            { numDataIdle.Value = m_ActivePortUsdgInfoV1.DataIdleSecond; }
            // Called directly because setting Checked to its current value raises no
            // CheckedChanged. This call always syncs numDataIdle.Enabled and raises the change
            // notification.
            cbDataIdle_CheckedChanged(this, EventArgs.Empty);
            // The stored byte is shown as one character; tbHangupChar has MaxLength 1.
            tbHangupChar.Text = ((Char)m_ActivePortUsdgInfoV1.HangupCharacter).ToString();
            // The stored guard time is clamped into the spinner's 1..65535 range. For example, a
            // stored 0 is shown as 1, which IsDirty then reports as a change.
            numGuardTime.Value = Math.Max(numGuardTime.Minimum, Math.Min(numGuardTime.Maximum, (decimal)m_ActivePortUsdgInfoV1.EscGuardSecond));
            base.OnResetFormData();
        }

        /// <summary>
        /// 锁定窗体
        /// </summary>
        public override void LockForm()
        {
            // Off the UI thread, the call is re-posted to the UI thread and returns at once. On
            // the UI thread this override changes no control.
            if (InvokeRequired)
            {
                BeginInvoke(new NoArgsEventHandler(LockForm));
                return;
            }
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
        }

        /// <summary>
        /// 更新配置数据
        /// </summary>
        public override void UpdateConfigData()
        {
            // Unchecked means the timeout is stored as 0. Checked stores the spinner value, which
            // its 1..65535 range keeps within UInt16.
            if (cbDataIdle.Checked == false)
            {
                if (m_ActivePortUsdgInfoV1.DataIdleSecond != 0)
                {
                    m_ActivePortUsdgInfoV1.DataIdleSecond = 0;
                }
            }
            else
            {
                if (m_ActivePortUsdgInfoV1.DataIdleSecond != numDataIdle.Value)
                {
                    m_ActivePortUsdgInfoV1.DataIdleSecond = (UInt16)numDataIdle.Value;
                }
            }
            // Empty text leaves the stored character as it is. Otherwise the first character is
            // cast to a byte.
            if (tbHangupChar.Text.Length > 0 && tbHangupChar.Text[0] != m_ActivePortUsdgInfoV1.HangupCharacter)
            {
                m_ActivePortUsdgInfoV1.HangupCharacter = (Byte)tbHangupChar.Text[0];
            }
            if ((UInt16)numGuardTime.Value != m_ActivePortUsdgInfoV1.EscGuardSecond)
            {
                m_ActivePortUsdgInfoV1.EscGuardSecond = (UInt16)numGuardTime.Value;
            }
        }

        /// <summary>
        /// 脏标记
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                // The same rules as UpdateConfigData, in the same order, returning true at the
                // first field that would be written.
                if (cbDataIdle.Checked == false)
                {
                    if (m_ActivePortUsdgInfoV1.DataIdleSecond != 0)
                    {
                        return true;
                    }
                }
                else
                {
                    if (m_ActivePortUsdgInfoV1.DataIdleSecond != numDataIdle.Value)
                    {
                        return true;
                    }
                }
                if (tbHangupChar.Text.Length > 0 && tbHangupChar.Text[0] != m_ActivePortUsdgInfoV1.HangupCharacter)
                {
                    return true;
                }
                if ((UInt16)numGuardTime.Value != m_ActivePortUsdgInfoV1.EscGuardSecond)
                {
                    return true;
                }
                return false;
            }
        }

        #endregion

        private void cbDataIdle_CheckedChanged(object sender, EventArgs e)
        {
            // The spinner is editable only while the timeout is enabled.
            numDataIdle.Enabled = cbDataIdle.Checked;
            OnFormDataChanged();
        }

        private void numDataIdle_ValueChanged(object sender, EventArgs e)
        {
            OnFormDataChanged();
        }

        private void numGuardTime_ValueChanged(object sender, EventArgs e)
        {
            OnFormDataChanged();
        }

        private void tbHangupChar_TextChanged(object sender, EventArgs e)
        {
            OnFormDataChanged();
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
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.numDataIdle = new System.Windows.Forms.NumericUpDown();
            this.cbDataIdle = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.tbHangupChar = new System.Windows.Forms.TextBox();
            this.numGuardTime = new System.Windows.Forms.NumericUpDown();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.numDataIdle)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numGuardTime)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 50);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(85, 12);
            this.label2.TabIndex = 1;
            this.label2.Text = "Guard Time (ms)";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(7, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(90, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "Hangup Character";
            // 
            // numDataIdle
            // 
            this.numDataIdle.Location = new System.Drawing.Point(6, 43);
            this.numDataIdle.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.numDataIdle.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numDataIdle.Name = "numDataIdle";
            this.numDataIdle.Size = new System.Drawing.Size(108, 22);
            this.numDataIdle.TabIndex = 20;
            this.numDataIdle.Value = new decimal(new int[] { 90, 0, 0, 0 });
            this.numDataIdle.ValueChanged += new System.EventHandler(this.numDataIdle_ValueChanged);
            // 
            // cbDataIdle
            // 
            this.cbDataIdle.AutoSize = true;
            this.cbDataIdle.Location = new System.Drawing.Point(6, 21);
            this.cbDataIdle.Name = "cbDataIdle";
            this.cbDataIdle.Size = new System.Drawing.Size(158, 16);
            this.cbDataIdle.TabIndex = 19;
            this.cbDataIdle.Text = "Enable Data Idle Timeout (s)";
            this.cbDataIdle.UseVisualStyleBackColor = true;
            this.cbDataIdle.CheckedChanged += new System.EventHandler(this.cbDataIdle_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.tbHangupChar);
            this.groupBox2.Controls.Add(this.numGuardTime);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Location = new System.Drawing.Point(3, 86);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(182, 78);
            this.groupBox2.TabIndex = 24;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Hangup Sequence Setting";
            // 
            // tbHangupChar
            // 
            this.tbHangupChar.Location = new System.Drawing.Point(126, 19);
            this.tbHangupChar.MaxLength = 1;
            this.tbHangupChar.Name = "tbHangupChar";
            this.tbHangupChar.Size = new System.Drawing.Size(50, 22);
            this.tbHangupChar.TabIndex = 22;
            this.tbHangupChar.TextChanged += new System.EventHandler(this.tbHangupChar_TextChanged);
            // 
            // numGuardTime
            // 
            this.numGuardTime.Location = new System.Drawing.Point(126, 47);
            this.numGuardTime.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.numGuardTime.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numGuardTime.Name = "numGuardTime";
            this.numGuardTime.Size = new System.Drawing.Size(50, 22);
            this.numGuardTime.TabIndex = 21;
            this.numGuardTime.Value = new decimal(new int[] { 90, 0, 0, 0 });
            this.numGuardTime.ValueChanged += new System.EventHandler(this.numGuardTime_ValueChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.numDataIdle);
            this.groupBox1.Controls.Add(this.cbDataIdle);
            this.groupBox1.Location = new System.Drawing.Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(182, 77);
            this.groupBox1.TabIndex = 23;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Timeout Setting";
            // 
            // PortControlModeConfigFormV1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Name = "PortControlModeConfigFormV1";
            this.Size = new System.Drawing.Size(191, 170);
            ((System.ComponentModel.ISupportInitialize)(this.numDataIdle)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numGuardTime)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
