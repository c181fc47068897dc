/*
 * Edits a device's Modbus-mode settings, which are held in a DevInfoV1: the TCP port, the response
 * timeout, the frame break and the force-ASCII bit of its flag word. SetFormData stores the data
 * objects, copies their values into the controls through OnResetFormData, and then subscribes to
 * changes on both objects. Control events report edits through OnFormDataChanged. IsDirty compares
 * the control text against the stored values, and UpdateConfigData writes back only the fields
 * that differ. SetFormData has to run before reset, update or IsDirty, because all three read
 * m_DevInfoV1.
 */
using System;
using System.Windows.Forms;
using SelbeVex;
using ObdaTia;
using JALBEBEXConfigOld;
using JALBEBEXConfigBase;
namespace SelviRo
{
    public class PortModbusModeConfigFormV1 : ConfigDataBaseForm
    {
        private PortBaseInfoV1 m_PortBaseInfoV1;
        /// <summary>
        /// Entry of BaseInfo at m_PortIndex, fetched in SetFormData.
        /// </summary>
        private SinglePortBaseInfoV1 m_ActivePortBaseInfoV1;
        private DevInfoV1 m_DevInfoV1;
        private int m_PortIndex;
        // constructors
        public PortModbusModeConfigFormV1()
            : this(null)
        {
        }
        public PortModbusModeConfigFormV1(DeviceBase device)
            : base(device)
        {
            InitializeComponent();

            LoadDataNode("PortModbusModeConfigFormV1");
        }
        /// <summary>
        /// The index selects the port entry in BaseInfo. The controls are filled from the data
        /// before the two subscriptions are made.
        /// </summary>
        public void SetFormData(PortBaseInfoV1 portBaseInfoV1, DevInfoV1 devInfoV1, int index)
        {
            m_PortBaseInfoV1 = portBaseInfoV1;
            m_DevInfoV1 = devInfoV1;
            m_PortIndex = index;
            m_ActivePortBaseInfoV1 = m_PortBaseInfoV1.BaseInfo[m_PortIndex];

            OnResetFormData();

            SubscribeConfigDataChange(m_PortBaseInfoV1);
            SubscribeConfigDataChange(m_DevInfoV1);
        }
        // new tcp port
        #region new tcp port
        private void mtbTCPPort_TextChanged(object sender, EventArgs e)
        {
            // Text that does not parse as an int, such as an empty box, returns without reporting
            // a change.
            int port = 0;
            if (!Int32.TryParse(mtbTCPPort.Text, out port))
                return;

            // Writing Text raises TextChanged again, so the handler re-enters with the new value.
            // For example, 0 becomes 1000, and 70000 (MaxLength allows five digits) becomes 65535.
            // The nested call then passes the checks and raises OnFormDataChanged as well as this
            // one.
            if (port == 0)
                mtbTCPPort.Text = "1000";

            if (port > 65535)
                mtbTCPPort.Text = "65535";

            OnFormDataChanged();
        }
        #endregion
        private void cbRetain_CheckedChanged(object sender, EventArgs e)
        {
            OnFormDataChanged();
        }
        /// <summary>
        /// Wired only to rbAscii. It fires both when rbAscii becomes checked and when it becomes
        /// unchecked, so choosing either radio button reports a change.
        /// </summary>
        private void cbAscii_CheckedChanged(object sender, EventArgs e)
        {
            OnFormDataChanged();
        }
        private void cbEnableTimeSharing_CheckedChanged(object sender, EventArgs e)
        {
            OnFormDataChanged();
        }
        private void numResponseTimeout_ValueChanged(object sender, EventArgs e)
        {
            OnFormDataChanged();
        }
        private void cbEnableFrameBreak_CheckedChanged(object sender, EventArgs e)
        {
            OnFormDataChanged();
        }
        private void numFrameBreak_ValueChanged(object sender, EventArgs e)
        {
            OnFormDataChanged();
        }
        #region OnResetFormData
        public override void OnResetFormData()
        {
            mtbTCPPort.Text = m_DevInfoV1.TCPPort.ToString();

            // NumericUpDown values are set through Text, so the control applies its own Minimum
            // and Maximum: 100..65535 for the timeout and 10..65535 for the frame break.
            numResponseTimeout.Text = m_DevInfoV1.FrameTimeout.ToString();
            numFrameBreak.Text = m_DevInfoV1.InterCharTimeout.ToString();

            // Any set force-ASCII bit selects rbAscii; otherwise rbRetail is checked.
            if ((m_DevInfoV1.FlagConf & (uint)FlagConfig.ForceAscii) > 0)
                rbAscii.Checked = true;
            else
                rbRetail.Checked = true;

            base.OnResetFormData();
        }
        #endregion
        #region UpdateConfigData
        /// <summary>
        /// Each field is written only when its control text differs from the stored value's text.
        /// The uint and UInt16 parses rely on the NumericUpDown limits to keep the timeout values
        /// within range.
        /// </summary>
        public override void UpdateConfigData()
        {
            if (mtbTCPPort.Text != m_DevInfoV1.TCPPort.ToString())
            {
                m_DevInfoV1.TCPPort = UInt16.Parse(mtbTCPPort.Text);
            }
            if (numResponseTimeout.Text != m_DevInfoV1.FrameTimeout.ToString())
            {
                m_DevInfoV1.FrameTimeout = uint.Parse(numResponseTimeout.Text);
            }
            if (numFrameBreak.Text != m_DevInfoV1.InterCharTimeout.ToString())
            {
                m_DevInfoV1.InterCharTimeout = UInt16.Parse(numFrameBreak.Text);
            }
            // Only the force-ASCII bit is set or cleared; every other bit of FlagConf is kept as
            // it was.
            if (rbAscii.Checked != ((m_DevInfoV1.FlagConf & (uint)FlagConfig.ForceAscii) != 0))
            {
                m_DevInfoV1.FlagConf = rbAscii.Checked ? (m_DevInfoV1.FlagConf | (uint)FlagConfig.ForceAscii) : (m_DevInfoV1.FlagConf & ~(uint)FlagConfig.ForceAscii);
            }
        }
        #endregion
        /// <summary>
        /// When called off the UI thread, it queues itself with BeginInvoke and returns before the
        /// group boxes are disabled, so the lock takes effect later.
        /// </summary>
        public override void LockForm()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new NoArgsEventHandler(LockForm));

                return;
            }

            groupBox1.Enabled = false;
            groupBox2.Enabled = false;
            groupBox3.Enabled = false;
        }
        public override void UnlockForm()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new NoArgsEventHandler(UnlockForm));

                return;
            }

            groupBox1.Enabled = true;
            groupBox2.Enabled = true;
            groupBox3.Enabled = true;
        }
        #region IsDirty Property
        /// <summary>
        /// Uses the same four comparisons as UpdateConfigData, so it is true exactly when an update
        /// would write something. Keep the two in step when adding a field.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                if (mtbTCPPort.Text != m_DevInfoV1.TCPPort.ToString())
                {
                    return true;
                }
                if (numResponseTimeout.Text != m_DevInfoV1.FrameTimeout.ToString())
                {
                    return true;
                }
                if (numFrameBreak.Text != m_DevInfoV1.InterCharTimeout.ToString())
                {
                    return true;
                }
                if (rbAscii.Checked != ((m_DevInfoV1.FlagConf & (uint)FlagConfig.ForceAscii) != 0))
                {
                    return true;
                }

                return false;
            }
        }
        #endregion
        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #region Windows Form Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.mtbTCPPort = new SelbeVex.MaskedTextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.numFrameBreak = new System.Windows.Forms.NumericUpDown();
            this.numResponseTimeout = new System.Windows.Forms.NumericUpDown();
            this.cbEnableFrameBreak = new System.Windows.Forms.CheckBox();
            this.cbEnableTimeSharing = new System.Windows.Forms.CheckBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.rbAscii = new System.Windows.Forms.RadioButton();
            this.rbRetail = new System.Windows.Forms.RadioButton();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numFrameBreak)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numResponseTimeout)).BeginInit();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.mtbTCPPort);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(236, 47);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Basic Settings";
            // 
            // mtbTCPPort
            // 
            this.mtbTCPPort.AllowNullValue = false;
            this.mtbTCPPort.AutoResetDefaultValue = false;
            this.mtbTCPPort.ClearOnEsc = false;
            this.mtbTCPPort.DefaultValue = "";
            this.mtbTCPPort.EventOnEnter = false;
            this.mtbTCPPort.Location = new System.Drawing.Point(60, 15);
            this.mtbTCPPort.Masked = SelbeVex.DataMask.Integer;
            this.mtbTCPPort.MaximumValue = 2147483647;
            this.mtbTCPPort.MaxLength = 5;
            this.mtbTCPPort.MinimumValue = -2147483648;
            this.mtbTCPPort.Name = "mtbTCPPort";
            this.mtbTCPPort.Size = new System.Drawing.Size(170, 22);
            this.mtbTCPPort.TabIndex = 1;
            this.mtbTCPPort.TextChanged += new System.EventHandler(this.mtbTCPPort_TextChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 18);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(48, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "TCP Port";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.numFrameBreak);
            this.groupBox2.Controls.Add(this.numResponseTimeout);
            this.groupBox2.Controls.Add(this.cbEnableFrameBreak);
            this.groupBox2.Controls.Add(this.cbEnableTimeSharing);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Location = new System.Drawing.Point(245, 3);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(169, 182);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Data Frame Settings";
            // 
            // numFrameBreak
            // 
            this.numFrameBreak.Location = new System.Drawing.Point(6, 130);
            this.numFrameBreak.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.numFrameBreak.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numFrameBreak.Name = "numFrameBreak";
            this.numFrameBreak.Size = new System.Drawing.Size(120, 22);
            this.numFrameBreak.TabIndex = 23;
            this.numFrameBreak.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.numFrameBreak.ValueChanged += new System.EventHandler(this.numFrameBreak_ValueChanged);
            // 
            // numResponseTimeout
            // 
            this.numResponseTimeout.Location = new System.Drawing.Point(6, 60);
            this.numResponseTimeout.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.numResponseTimeout.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.numResponseTimeout.Name = "numResponseTimeout";
            this.numResponseTimeout.Size = new System.Drawing.Size(120, 22);
            this.numResponseTimeout.TabIndex = 21;
            this.numResponseTimeout.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.numResponseTimeout.ValueChanged += new System.EventHandler(this.numResponseTimeout_ValueChanged);
            // 
            // cbEnableFrameBreak
            // 
            this.cbEnableFrameBreak.AutoSize = true;
            this.cbEnableFrameBreak.Location = new System.Drawing.Point(6, 88);
            this.cbEnableFrameBreak.Name = "cbEnableFrameBreak";
            this.cbEnableFrameBreak.Size = new System.Drawing.Size(119, 16);
            this.cbEnableFrameBreak.TabIndex = 22;
            this.cbEnableFrameBreak.Text = "Enable Frame Break";
            this.cbEnableFrameBreak.UseVisualStyleBackColor = true;
            this.cbEnableFrameBreak.Visible = false;
            this.cbEnableFrameBreak.CheckedChanged += new System.EventHandler(this.cbEnableFrameBreak_CheckedChanged);
            // 
            // cbEnableTimeSharing
            // 
            this.cbEnableTimeSharing.AutoSize = true;
            this.cbEnableTimeSharing.Location = new System.Drawing.Point(6, 21);
            this.cbEnableTimeSharing.Name = "cbEnableTimeSharing";
            this.cbEnableTimeSharing.Size = new System.Drawing.Size(122, 16);
            this.cbEnableTimeSharing.TabIndex = 20;
            this.cbEnableTimeSharing.Text = "Enable Time Sharing";
            this.cbEnableTimeSharing.UseVisualStyleBackColor = true;
            this.cbEnableTimeSharing.Visible = false;
            this.cbEnableTimeSharing.CheckedChanged += new System.EventHandler(this.cbEnableTimeSharing_CheckedChanged);
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(6, 40);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(125, 20);
            this.label6.TabIndex = 25;
            this.label6.Text = "Response Timeout (ms)";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(6, 107);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(125, 20);
            this.label5.TabIndex = 24;
            this.label5.Text = "Frame Break (ms)";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.rbAscii);
            this.groupBox3.Controls.Add(this.rbRetail);
            this.groupBox3.Location = new System.Drawing.Point(3, 56);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(236, 66);
            this.groupBox3.TabIndex = 2;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Data Frame Type";
            // 
            // rbAscii
            // 
            this.rbAscii.AutoSize = true;
            this.rbAscii.Location = new System.Drawing.Point(6, 44);
            this.rbAscii.Name = "rbAscii";
            this.rbAscii.Size = new System.Drawing.Size(216, 16);
            this.rbAscii.TabIndex = 4;
            this.rbAscii.Text = "Convert to Modbus/ASCII frame anyway";
            this.rbAscii.UseVisualStyleBackColor = true;
            this.rbAscii.CheckedChanged += new System.EventHandler(this.cbAscii_CheckedChanged);
            // 
            // rbRetail
            // 
            this.rbRetail.AutoSize = true;
            this.rbRetail.Checked = true;
            this.rbRetail.Location = new System.Drawing.Point(6, 21);
            this.rbRetail.Name = "rbRetail";
            this.rbRetail.Size = new System.Drawing.Size(224, 16);
            this.rbRetail.TabIndex = 3;
            this.rbRetail.TabStop = true;
            this.rbRetail.Text = "Retain the original encapsulated frame type";
            this.rbRetail.UseVisualStyleBackColor = true;
            // 
            // PortModbusModeConfigFormV1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Name = "PortModbusModeConfigFormV1";
            this.Size = new System.Drawing.Size(419, 192);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numFrameBreak)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numResponseTimeout)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox groupBox1;
        private SelbeVex.MaskedTextBox mtbTCPPort;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.NumericUpDown numFrameBreak;
        private System.Windows.Forms.NumericUpDown numResponseTimeout;
        private System.Windows.Forms.CheckBox cbEnableFrameBreak;
        private System.Windows.Forms.CheckBox cbEnableTimeSharing;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.RadioButton rbRetail;
        private System.Windows.Forms.RadioButton rbAscii;
    }
}
