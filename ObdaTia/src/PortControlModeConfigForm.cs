/*
 * Edits one port's control-mode settings, a hangup character and a guard time in milliseconds,
 * inside a configuration panel built on ConfigDataBaseForm. SetFormData picks the port's entries
 * out of the info collections by index and fills the controls through OnResetFormData. Edits raise
 * OnFormDataChanged, IsDirty compares the controls with the active entry, and UpdateConfigData
 * writes changed values back into it. The language, layout and resource data nodes are static, so
 * every instance of this form shares them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SelbeVex;
using JALBEBEXConfigNew;

namespace ObdaTia
{
    public class PortControlModeConfigForm : ConfigDataBaseForm
    {
        #region Private Field

        /// <summary>
        /// Static, so assigning a node through any instance's property changes it for all instances
        /// of this form.
        /// </summary>
        protected static SelnoviaDataNode m_LanguageDataNode = null;
        protected static SelnoviaDataNode m_LayoutDataNode = null;
        protected static SelnoviaDataNode m_ResourceDataNode = null;

        private int m_PortIndex;
        private PortBaseInfoV2 m_PortInfos;
        private PortControlModeInfoV2 m_ControlModeInfos;
        /// <summary>
        /// Set only by SetFormData and null until it runs; OnResetFormData, UpdateConfigData and
        /// IsDirty all read m_ActiveControlModeInfo, so SetFormData must be called before any of
        /// them.
        /// </summary>
        private SinglePortBaseInfoV2 m_ActivePortInfo;
        private SinglePortControlModeInfoV2 m_ActiveControlModeInfo;

        #endregion

        #region Private Method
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
            this.tbHangupCharacter = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.mtbGuardTime = new SelbeVex.MaskedTextBox();
            this.SuspendLayout();
            // 
            // tbHangupCharacter
            // 
            this.tbHangupCharacter.Location = new System.Drawing.Point(6, 53);
            this.tbHangupCharacter.MaxLength = 1;
            this.tbHangupCharacter.Name = "tbHangupCharacter";
            this.tbHangupCharacter.Size = new System.Drawing.Size(138, 22);
            this.tbHangupCharacter.TabIndex = 1;
            this.tbHangupCharacter.TextChanged += new System.EventHandler(this.OnDataChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(4, 38);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(90, 12);
            this.label6.TabIndex = 23;
            this.label6.Text = "Hangup Character";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(4, 88);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(85, 12);
            this.label5.TabIndex = 21;
            this.label5.Text = "Guard Time (ms)";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // comboBox1
            // 
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox1.Enabled = false;
            this.comboBox1.Items.AddRange(new object[] {
            "TCP"});
            this.comboBox1.Location = new System.Drawing.Point(69, 3);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(75, 20);
            this.comboBox1.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(4, 3);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(44, 12);
            this.label1.TabIndex = 13;
            this.label1.Text = "Protocol";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mtbGuardTime
            // 
            this.mtbGuardTime.AllowNullValue = false;
            this.mtbGuardTime.AutoResetDefaultValue = false;
            this.mtbGuardTime.ClearOnEsc = false;
            this.mtbGuardTime.DefaultValue = "1000";
            this.mtbGuardTime.EventOnEnter = false;
            this.mtbGuardTime.Location = new System.Drawing.Point(6, 103);
            this.mtbGuardTime.Masked = SelbeVex.DataMask.Integer;
            this.mtbGuardTime.MaximumValue = ((int)(65535));
            this.mtbGuardTime.MaxLength = 5;
            this.mtbGuardTime.MinimumValue = ((int)(100));
            this.mtbGuardTime.Name = "mtbGuardTime";
            this.mtbGuardTime.Size = new System.Drawing.Size(138, 22);
            this.mtbGuardTime.TabIndex = 2;
            this.mtbGuardTime.TextChanged += new System.EventHandler(this.mtbGuardTime_TextChanged);
            // 
            // PortControlModeConfigForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.Controls.Add(this.mtbGuardTime);
            this.Controls.Add(this.tbHangupCharacter);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.comboBox1);
            this.Controls.Add(this.label1);
            this.Name = "PortControlModeConfigForm";
            this.Size = new System.Drawing.Size(149, 130);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        private IContainer components = null;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox comboBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbHangupCharacter;
        protected SelbeVex.MaskedTextBox mtbGuardTime;

        #endregion

        #region Public Method
        public PortControlModeConfigForm()
            : this(null)
        {
        }

        public PortControlModeConfigForm(DeviceBase device)
            : base(device)
        {
            InitializeComponent();
            // Passes Name, which InitializeComponent has just set to "PortControlModeConfigForm",
            // so this call must come after it.
            LoadDataNode(Name);
        }

        #endregion

        #region Properties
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
        #endregion

        #region Public Method
        public override void OnResetFormData()
        {
            // Index 0 is the only item the designer adds, "TCP".
            comboBox1.SelectedIndex = 0;
            tbHangupCharacter.Text = m_ActiveControlModeInfo.HangupChar.ToString();
            mtbGuardTime.Text = m_ActiveControlModeInfo.GuardTime.ToString();
            base.OnResetFormData();
        }
        /// <summary>
        /// Guard text that does not parse as a ushort falls back to DefaultValue. For example,
        /// "70000" is above 65535, so TryParse fails and 1000 is stored. An empty hangup box leaves
        /// the stored character unchanged.
        /// </summary>
        public override void UpdateConfigData()
        {
            ushort value;

            if (!ushort.TryParse(mtbGuardTime.Text, out value))
            {
                value = ushort.Parse(mtbGuardTime.DefaultValue);
            }

            if (value != m_ActiveControlModeInfo.GuardTime)
            {
                m_ActiveControlModeInfo.GuardTime = value;
            }

            if (tbHangupCharacter.Text.Length > 0 && m_ActiveControlModeInfo.HangupChar != tbHangupCharacter.Text[0])
            {
                m_ActiveControlModeInfo.HangupChar = tbHangupCharacter.Text[0];
            }
        }

        /// <summary>
        /// Off the UI thread the call is re-posted with BeginInvoke and returns at once, so the
        /// controls are disabled later, on the UI thread. Only the form's direct child controls are
        /// toggled.
        /// </summary>
        public override void LockForm()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new NoArgsEventHandler(LockForm));
                return;
            }

            foreach (Control ctrl in Controls)
            {
                ctrl.Enabled = false;
            }
        }

        public override void UnlockForm()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new NoArgsEventHandler(UnlockForm));
                return;
            }

            foreach (Control ctrl in Controls)
            {
                ctrl.Enabled = true;
            }
        }


        /// <summary>
        /// Uses the same parse-and-fallback as UpdateConfigData, so an unparsable guard entry is
        /// compared as 1000. An empty hangup box counts as dirty, while UpdateConfigData leaves the
        /// character unchanged in that case.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                ushort value;

                if (!ushort.TryParse(mtbGuardTime.Text, out value))
                {
                    value = ushort.Parse(mtbGuardTime.DefaultValue);
                }

                if (value != m_ActiveControlModeInfo.GuardTime)
                {
                    return true;
                }

                if (tbHangupCharacter.Text == "")
                {
                    return true;
                }

                // Reached only with non-empty text, so indexing [0] is in range.
                if (m_ActiveControlModeInfo.HangupChar != tbHangupCharacter.Text[0])
                {
                    return true;
                }



                return false;
            }
        }

        /// <summary>
        /// Index must be valid in both BaseInfo and ControlModeInfos. The active entries are picked
        /// before OnResetFormData, which reads them, and the change subscriptions follow the reset.
        /// </summary>
        public void SetFormData(PortBaseInfoV2 PortInfos, PortControlModeInfoV2 ControlModeInfos, int Index)
        {
            m_PortInfos = PortInfos;
            m_ControlModeInfos = ControlModeInfos;
            m_PortIndex = Index;

            m_ActivePortInfo = m_PortInfos.BaseInfo[m_PortIndex];
            m_ActiveControlModeInfo = m_ControlModeInfos.ControlModeInfos[m_PortIndex];
            OnResetFormData();

            SubscribeConfigDataChange(m_PortInfos);
            SubscribeConfigDataChange(m_ControlModeInfos);
        }
        #endregion

        #region Private Method
        private void OnDataChanged(object sender, EventArgs e)
        {
            if (sender == tbHangupCharacter)
            {
                // Selecting the single allowed character lets the next keystroke replace it
                // instead of being refused by MaxLength 1.
                tbHangupCharacter.SelectAll();
            }

            OnFormDataChanged();
        }

        private void mtbGuardTime_TextChanged(object sender, EventArgs e)
        {
            OnFormDataChanged();
        }

        #endregion
    }
}
