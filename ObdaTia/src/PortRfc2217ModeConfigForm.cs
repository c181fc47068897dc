/*
 * Edits one serial port's remote serial settings inside a shared collection object. SetFormData
 * picks the port's entry by index. OnResetFormData copies that entry and the collection's limits
 * into the controls, and UpdateConfigData writes the controls back into the entry. Each checkbox
 * decides whether its timeout is stored as the typed value or as 0, and the checkbox handlers
 * enable the matching text box and report a change through OnFormDataChanged. IsDirty uses the
 * same parse fallbacks as UpdateConfigData, so the two must stay in step, and the multi-connection
 * fields are skipped everywhere when the collection does not support them.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using SelbeVex;
using JALBEBEXConfigNew;

namespace ObdaTia
{
    public class PortRfc2217ModeConfigForm : ConfigDataBaseForm
    {
        /// <summary>
        /// Set only by SetFormData and null until then, so the reset, update, validation and
        /// IsDirty members must not run before SetFormData. Its limits and Allow/Support flags
        /// decide which controls show and what ranges they accept.
        /// </summary>
        PortRfc2217InfoV2 m_PortRfc2217Infos = null;
        /// <summary>
        /// Entry for this port, taken from PortInfos at m_PortIndex. UpdateConfigData assigns to it
        /// and IsDirty compares the controls against it.
        /// </summary>
        SinglePortRfc2217InfoV2 m_PortRfc2217Info = null;
        /// <summary>
        /// Besides selecting the entry, the index sets the fallback listen port, 5500 + index.
        /// </summary>
        int m_PortIndex;

        /// <summary>
        /// Only ever marks the frame break box, and each read of IsDirty clears that mark.
        /// </summary>
        ErrorProvider m_ErrorProvider = new ErrorProvider();

        public PortRfc2217ModeConfigForm()
            : base()
        {
            InitializeComponent();
        }

        public PortRfc2217ModeConfigForm(DeviceBase device)
            : base(device)
        {
            InitializeComponent();
            LoadDataNode("PortRfc2217ModeConfigForm");
            // The language node's text replaces the message, with the current text as fallback.
            // Because m_Message1 is static, every instance of this form shows the same message.
            m_Message1 = m_LanguageDataNode["Message1"].GetString(m_Message1);
        }

        /// <summary>
        /// Shown by FocusOnInvalidControl when the frame break is larger than the response timeout.
        /// </summary>
        private static string m_Message1 = "Frame break should less than response timeout.";
        /// <summary>
        /// These nodes are static, so every instance of this form shares them through the property
        /// overrides below.
        /// </summary>
        protected static SelnoviaDataNode m_LanguageDataNode = null;
        protected static SelnoviaDataNode m_LayoutDataNode = null;
        protected static SelnoviaDataNode m_ResourceDataNode = null;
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
        /// The order matters: store the collection and entry, show or hide the multi-connection
        /// group, fill the controls, then subscribe to changes on the collection.
        /// </summary>
        public void SetFormData(PortRfc2217InfoV2 rfc2217Infos, int index)
        {
            m_PortRfc2217Infos = rfc2217Infos;
            m_PortIndex = index;
            m_PortRfc2217Info = m_PortRfc2217Infos.PortInfos[m_PortIndex];

            this.gbBasic.Visible = m_PortRfc2217Infos.SupportMultiConnection;

            OnResetFormData();

            SubscribeConfigDataChange(m_PortRfc2217Infos);
        }

        public override void OnResetFormData()
        {
            this.tbListenPort.Text = this.m_PortRfc2217Info.ListenPort.ToString();

            // The collection's limits override the designer ranges and are cast from their stored
            // type to int.
            this.mtbHostIdle.MaximumValue = (int)this.m_PortRfc2217Infos.MaxIdleTimeout;
            this.mtbHostIdle.MinimumValue = (int)this.m_PortRfc2217Infos.MinIdleTimeout;

            this.cbHostIdle.Visible = this.m_PortRfc2217Infos.AllowDisableIdleTimeout;
            // When disabling is not allowed, the box is hidden and forced checked, so the value is
            // always used. When disabling is allowed, the box is checked only for a nonzero stored
            // timeout. Example: a stored 0 with disabling allowed leaves it unchecked.
            this.cbHostIdle.Checked = this.m_PortRfc2217Infos.AllowDisableIdleTimeout ? this.m_PortRfc2217Info.IdleTimeout != 0 : true;
            // A stored 0 means the timeout is off, so the text box keeps its current text instead
            // of showing 0; on first load that text is the designer's 100.
            if (this.m_PortRfc2217Info.IdleTimeout != 0)
            {
                this.mtbHostIdle.Text = this.m_PortRfc2217Info.IdleTimeout.ToString();
            }

            // The handler is called directly because CheckedChanged does not fire when Checked
            // keeps its value, and the text box's enabled state must still be applied.
            this.cbHostIdle_CheckedChanged(this, EventArgs.Empty);

            // Returns here, so the multi-connection controls are left at their earlier values.
            if (!this.m_PortRfc2217Infos.SupportMultiConnection)
            {
                return;
            }

            this.mtbResponseTimeout.MaximumValue = (int)this.m_PortRfc2217Infos.MaxResponseTimeout;
            this.mtbResponseTimeout.MinimumValue = (int)this.m_PortRfc2217Infos.MinResponseTimeout;

            this.cbResponse.Visible = this.m_PortRfc2217Infos.AllowDisableResponseTimeout;
            this.cbResponse.Checked = this.m_PortRfc2217Infos.AllowDisableResponseTimeout ? this.m_PortRfc2217Info.ResponseTimeout != 0 : true;
            if (this.m_PortRfc2217Info.ResponseTimeout != 0)
            {
                this.mtbResponseTimeout.Text = this.m_PortRfc2217Info.ResponseTimeout.ToString();
            }

            // Frame break shares the maximum response timeout as its upper bound, which fits the
            // rule that frame break must not exceed response timeout.
            this.mtbFrameBreak.MaximumValue = (int)this.m_PortRfc2217Infos.MaxResponseTimeout;
            this.mtbFrameBreak.MinimumValue = (int)this.m_PortRfc2217Infos.MinFrameBreak;

            this.cbFrameBreak.Visible = this.m_PortRfc2217Infos.AllowDisableFrameBreak;
            this.cbFrameBreak.Checked = this.m_PortRfc2217Infos.AllowDisableFrameBreak ? this.m_PortRfc2217Info.FrameBreak != 0 : true;
            if (this.m_PortRfc2217Info.FrameBreak != 0)
            {
                this.mtbFrameBreak.Text = this.m_PortRfc2217Info.FrameBreak.ToString();
            }

            // The response handler runs first because it may uncheck and disable the frame break
            // box. The frame break handler then sets the frame break text box.
            this.cbResponse_CheckedChanged(this, EventArgs.Empty);
            this.cbFrameBreak_CheckedChanged(this, EventArgs.Empty);

            base.OnResetFormData();
        }

        /// <summary>
        /// Unparsable text falls back to a default rather than failing, because callers are
        /// expected to run CheckUserInputValidate first.
        /// </summary>
        public override void UpdateConfigData()
        {
            ushort val;
            if (!ushort.TryParse(this.tbListenPort.Text, out val))
            {
                // ushort.TryParse fails on empty text or text above 65535. Example: port index 2
                // with text "70000" stores 5502.
                val = (ushort)(5500 + this.m_PortIndex);
            }
            this.m_PortRfc2217Info.ListenPort = val;

            ushort idleTimeout;
            if (!ushort.TryParse(this.mtbHostIdle.Text, out idleTimeout))
            {
                // DefaultValue is "100" in the designer. ushort.Parse throws if DefaultValue is
                // changed to non-numeric text.
                idleTimeout = ushort.Parse(this.mtbHostIdle.DefaultValue);
            }
            // The text is parsed even when the box is unchecked, but an unchecked box always
            // stores 0.
            if (!this.cbHostIdle.Checked)
            {
                this.m_PortRfc2217Info.IdleTimeout = 0;
            }
            else
            {
                this.m_PortRfc2217Info.IdleTimeout = idleTimeout;
            }

            if (!this.m_PortRfc2217Infos.SupportMultiConnection)
            {
                return;
            }

            ushort responseTimeout;
            if (!ushort.TryParse(this.mtbResponseTimeout.Text, out responseTimeout))
            {
                responseTimeout = ushort.Parse(this.mtbResponseTimeout.DefaultValue);
            }
            if (!this.cbResponse.Checked)
            {
                this.m_PortRfc2217Info.ResponseTimeout = 0;
            }
            else
            {
                this.m_PortRfc2217Info.ResponseTimeout = responseTimeout;
            }

            ushort frameBreak;
            if (!ushort.TryParse(this.mtbFrameBreak.Text, out frameBreak))
            {
                frameBreak = ushort.Parse(this.mtbFrameBreak.DefaultValue);
            }
            if (!this.cbFrameBreak.Checked)
            {
                this.m_PortRfc2217Info.FrameBreak = 0;
            }
            else
            {
                this.m_PortRfc2217Info.FrameBreak = frameBreak;
            }
        }

        /// <summary>
        /// Calls from other threads are posted to the UI thread with BeginInvoke and return at
        /// once, so the lock is applied later. Only the top-level group boxes are disabled; their
        /// children follow them.
        /// </summary>
        public override void LockForm()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new NoArgsEventHandler(this.LockForm));
                return;
            }

            foreach (Control control in this.Controls)
            {
                control.Enabled = false;
            }
        }

        public override void UnlockForm()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new NoArgsEventHandler(this.UnlockForm));
                return;
            }

            foreach (Control control in this.Controls)
            {
                control.Enabled = true;
            }

            // Reapplies the enabled state that each checkbox gives its text box. Each handler also
            // raises OnFormDataChanged.
            this.cbFrameBreak_CheckedChanged(this, EventArgs.Empty);
            this.cbHostIdle_CheckedChanged(this, EventArgs.Empty);
            this.cbResponse_CheckedChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Returns false at the first bad field; the listen port is not checked. The frame break is
        /// compared only when both the response box and the frame break box are checked, and equal
        /// values pass. Example: response 100 with frame break 150 fails, while 100 with 100
        /// passes.
        /// </summary>
        public override bool CheckUserInputValidate()
        {
            ushort val;
            if (this.cbHostIdle.Checked && !ushort.TryParse(this.mtbHostIdle.Text, out val))
            {
                return false;
            }

            if (!this.m_PortRfc2217Infos.SupportMultiConnection)
            {
                return true;
            }

            if (this.cbResponse.Checked)
            {
                ushort responseTimeout;
                if (!ushort.TryParse(this.mtbResponseTimeout.Text, out responseTimeout))
                {
                    return false;
                }
                if (this.cbFrameBreak.Checked)
                {
                    ushort frameBreak;
                    if (!ushort.TryParse(this.mtbFrameBreak.Text, out frameBreak))
                    {
                        return false;
                    }
                    if (frameBreak > responseTimeout)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Walks the same checks in the same order as CheckUserInputValidate and must be kept in
        /// step with it, so focus lands on the field that failed.
        /// </summary>
        public override void FocusOnInvalidControl()
        {
            ushort val;
            if (this.cbHostIdle.Checked && !ushort.TryParse(this.mtbHostIdle.Text, out val))
            {
                this.mtbHostIdle.Focus();
                return;
            }

            if (!this.m_PortRfc2217Infos.SupportMultiConnection)
            {
                return;
            }

            if (this.cbResponse.Checked)
            {
                ushort responseTimeout;
                if (!ushort.TryParse(this.mtbResponseTimeout.Text, out responseTimeout))
                {
                    this.mtbResponseTimeout.Focus();
                    return;
                }
                if (this.cbFrameBreak.Checked)
                {
                    ushort frameBreak;
                    if (!ushort.TryParse(this.mtbFrameBreak.Text, out frameBreak))
                    {
                        this.mtbFrameBreak.Focus();
                        return;
                    }
                    if (frameBreak > responseTimeout)
                    {
                        // The error mark stays until IsDirty is next read, since that read clears
                        // it.
                        this.m_ErrorProvider.SetError(this.mtbFrameBreak, m_Message1);
                        this.mtbFrameBreak.Focus();
                        return;
                    }
                }
            }
        }

        #region Data process
        /// <summary>
        /// Reading this clears the frame break error mark. Text that would save to the stored value
        /// counts as clean. Example: port index 0, empty listen port text and a stored 5500 give
        /// not dirty.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                m_ErrorProvider.SetError(mtbFrameBreak, "");

                ushort val;
                if(!ushort.TryParse(this.tbListenPort.Text,out val))
                {
                    val = (ushort)(5500 + this.m_PortIndex);
                }
                if (val != this.m_PortRfc2217Info.ListenPort)
                {
                    return true;
                }

                // A hidden box is forced checked, so its state says nothing about the stored value
                // and is compared only when visible.
                if (this.cbHostIdle.Visible && this.cbHostIdle.Checked != (this.m_PortRfc2217Info.IdleTimeout != 0))
                {
                    return true;
                }

                ushort idleTimeout;
                if (!ushort.TryParse(this.mtbHostIdle.Text, out idleTimeout))
                {
                    idleTimeout = ushort.Parse(this.mtbHostIdle.DefaultValue);
                }
                // An unchecked box would save 0, which the visibility test above already covers,
                // so the value is compared only when checked.
                if (this.cbHostIdle.Checked && idleTimeout != this.m_PortRfc2217Info.IdleTimeout)
                {
                    return true;
                }

                if (!this.m_PortRfc2217Infos.SupportMultiConnection)
                {
                    return false;
                }

                if (this.cbResponse.Visible && this.cbResponse.Checked != (this.m_PortRfc2217Info.ResponseTimeout != 0))
                {
                    return true;
                }

                ushort responseTimeout;
                if (!ushort.TryParse(this.mtbResponseTimeout.Text, out responseTimeout))
                {
                    responseTimeout = ushort.Parse(this.mtbResponseTimeout.DefaultValue);
                }
                if (this.cbResponse.Checked && responseTimeout != this.m_PortRfc2217Info.ResponseTimeout)
                {
                    return true;
                }

                if (this.cbFrameBreak.Visible && this.cbFrameBreak.Checked != (this.m_PortRfc2217Info.FrameBreak != 0))
                {
                    return true;
                }

                ushort frameBreak;
                if (!ushort.TryParse(this.mtbFrameBreak.Text, out frameBreak))
                {
                    frameBreak = ushort.Parse(this.mtbFrameBreak.DefaultValue);
                }
                if (this.cbFrameBreak.Checked && frameBreak != this.m_PortRfc2217Info.FrameBreak)
                {
                    return true;
                }

                return false;
            }
        }
        #endregion

        private void cbHostIdle_CheckedChanged(object sender, EventArgs e)
        {
            this.mtbHostIdle.Enabled = this.cbHostIdle.Checked;

            OnFormDataChanged();
        }

        private void mtbHostIdle_TextChanged(object sender, EventArgs e)
        {
            OnFormDataChanged();
        }

        /// <summary>
        /// Frame break is validated only against the response timeout, so turning off the response
        /// timeout also unchecks and disables frame break. The explicit frame break call covers the
        /// case where its Checked value did not change and no event fired.
        /// </summary>
        private void cbResponse_CheckedChanged(object sender, EventArgs e)
        {
            this.mtbResponseTimeout.Enabled = this.cbResponse.Checked;
            if (!this.cbResponse.Checked)
            {
                // The chained assignment sets Enabled to false first, then Checked to false.
                this.cbFrameBreak.Checked = this.cbFrameBreak.Enabled = false;
            }
            else
            {
                this.cbFrameBreak.Enabled = true;
            }
            this.cbFrameBreak_CheckedChanged(sender, e);

            OnFormDataChanged();
        }

        private void mtbResponseTimeout_TextChanged(object sender, EventArgs e)
        {
            OnFormDataChanged();
        }

        private void cbFrameBreak_CheckedChanged(object sender, EventArgs e)
        {
            this.mtbFrameBreak.Enabled = this.cbFrameBreak.Checked;

            OnFormDataChanged();
        }

        private void mtbFrameBreak_TextChanged(object sender, EventArgs e)
        {
            OnFormDataChanged();
        }

        private void tbListenPort_TextChanged(object sender, EventArgs e)
        {
            OnFormDataChanged();
        }

        #region Layout
        /// <summary>
        /// Releases designer components, if any, before the base control's disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout sets the text boxes to 100 and sets fixed ranges, and OnResetFormData
        /// later replaces those ranges with the collection's limits.
        /// </summary>
        private void InitializeComponent()
        {
            this.gbBasic = new System.Windows.Forms.GroupBox();
            this.mtbFrameBreak = new SelbeVex.MaskedTextBox();
            this.cbFrameBreak = new System.Windows.Forms.CheckBox();
            this.mtbResponseTimeout = new SelbeVex.MaskedTextBox();
            this.cbResponse = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.mtbHostIdle = new SelbeVex.MaskedTextBox();
            this.cbHostIdle = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tbListenPort = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.gbBasic.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbBasic
            // 
            this.gbBasic.Controls.Add(this.mtbFrameBreak);
            this.gbBasic.Controls.Add(this.cbFrameBreak);
            this.gbBasic.Controls.Add(this.mtbResponseTimeout);
            this.gbBasic.Controls.Add(this.cbResponse);
            this.gbBasic.Controls.Add(this.label3);
            this.gbBasic.Controls.Add(this.label2);
            this.gbBasic.Location = new System.Drawing.Point(3, 106);
            this.gbBasic.Name = "gbBasic";
            this.gbBasic.Size = new System.Drawing.Size(239, 118);
            this.gbBasic.TabIndex = 7;
            this.gbBasic.TabStop = false;
            this.gbBasic.Text = "Multi-Connection Settings";
            // 
            // mtbFrameBreak
            // 
            this.mtbFrameBreak.AllowNullValue = false;
            this.mtbFrameBreak.AutoResetDefaultValue = true;
            this.mtbFrameBreak.ClearOnEsc = true;
            this.mtbFrameBreak.DefaultValue = "100";
            this.mtbFrameBreak.EventOnEnter = false;
            this.mtbFrameBreak.Location = new System.Drawing.Point(155, 89);
            this.mtbFrameBreak.Masked = SelbeVex.DataMask.Integer;
            this.mtbFrameBreak.MaximumValue = 65535;
            this.mtbFrameBreak.MaxLength = 5;
            this.mtbFrameBreak.MinimumValue = 10;
            this.mtbFrameBreak.Name = "mtbFrameBreak";
            this.mtbFrameBreak.Size = new System.Drawing.Size(54, 22);
            this.mtbFrameBreak.TabIndex = 2;
            this.mtbFrameBreak.Text = "100";
            this.mtbFrameBreak.TextChanged += new System.EventHandler(this.mtbFrameBreak_TextChanged);
            // 
            // cbFrameBreak
            // 
            this.cbFrameBreak.AutoSize = true;
            this.cbFrameBreak.Location = new System.Drawing.Point(6, 68);
            this.cbFrameBreak.Name = "cbFrameBreak";
            this.cbFrameBreak.Size = new System.Drawing.Size(119, 16);
            this.cbFrameBreak.TabIndex = 2;
            this.cbFrameBreak.Text = "Enable Frame Break";
            this.cbFrameBreak.UseVisualStyleBackColor = true;
            this.cbFrameBreak.CheckedChanged += new System.EventHandler(this.cbFrameBreak_CheckedChanged);
            // 
            // mtbResponseTimeout
            // 
            this.mtbResponseTimeout.AllowNullValue = false;
            this.mtbResponseTimeout.AutoResetDefaultValue = true;
            this.mtbResponseTimeout.ClearOnEsc = true;
            this.mtbResponseTimeout.DefaultValue = "100";
            this.mtbResponseTimeout.EventOnEnter = false;
            this.mtbResponseTimeout.Location = new System.Drawing.Point(155, 42);
            this.mtbResponseTimeout.Masked = SelbeVex.DataMask.Integer;
            this.mtbResponseTimeout.MaximumValue = 65535;
            this.mtbResponseTimeout.MaxLength = 5;
            this.mtbResponseTimeout.MinimumValue = 100;
            this.mtbResponseTimeout.Name = "mtbResponseTimeout";
            this.mtbResponseTimeout.Size = new System.Drawing.Size(54, 22);
            this.mtbResponseTimeout.TabIndex = 1;
            this.mtbResponseTimeout.Text = "100";
            this.mtbResponseTimeout.TextChanged += new System.EventHandler(this.mtbResponseTimeout_TextChanged);
            // 
            // cbResponse
            // 
            this.cbResponse.AutoSize = true;
            this.cbResponse.Location = new System.Drawing.Point(6, 21);
            this.cbResponse.Name = "cbResponse";
            this.cbResponse.Size = new System.Drawing.Size(145, 16);
            this.cbResponse.TabIndex = 1;
            this.cbResponse.Text = "Enable Response Timeout";
            this.cbResponse.UseVisualStyleBackColor = true;
            this.cbResponse.CheckedChanged += new System.EventHandler(this.cbResponse_CheckedChanged);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(4, 87);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(120, 23);
            this.label3.TabIndex = 4;
            this.label3.Text = "Frame Break (ms)";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(4, 40);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(120, 23);
            this.label2.TabIndex = 2;
            this.label2.Text = "Response Timeout (ms)";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mtbHostIdle
            // 
            this.mtbHostIdle.AllowNullValue = false;
            this.mtbHostIdle.AutoResetDefaultValue = true;
            this.mtbHostIdle.ClearOnEsc = true;
            this.mtbHostIdle.DefaultValue = "100";
            this.mtbHostIdle.EventOnEnter = false;
            this.mtbHostIdle.Location = new System.Drawing.Point(155, 67);
            this.mtbHostIdle.Masked = SelbeVex.DataMask.Integer;
            this.mtbHostIdle.MaximumValue = 65535;
            this.mtbHostIdle.MaxLength = 5;
            this.mtbHostIdle.MinimumValue = 1;
            this.mtbHostIdle.Name = "mtbHostIdle";
            this.mtbHostIdle.Size = new System.Drawing.Size(54, 22);
            this.mtbHostIdle.TabIndex = 0;
            this.mtbHostIdle.Text = "100";
            this.mtbHostIdle.TextChanged += new System.EventHandler(this.mtbHostIdle_TextChanged);
            // 
            // cbHostIdle
            // 
            this.cbHostIdle.AutoSize = true;
            this.cbHostIdle.Location = new System.Drawing.Point(8, 46);
            this.cbHostIdle.Name = "cbHostIdle";
            this.cbHostIdle.Size = new System.Drawing.Size(143, 16);
            this.cbHostIdle.TabIndex = 0;
            this.cbHostIdle.Text = "Enable Host Idle Timeout";
            this.cbHostIdle.UseVisualStyleBackColor = true;
            this.cbHostIdle.CheckedChanged += new System.EventHandler(this.cbHostIdle_CheckedChanged);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(6, 65);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(120, 23);
            this.label1.TabIndex = 0;
            this.label1.Text = "Host Idle Timeout (s)";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.tbListenPort);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.cbHostIdle);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.mtbHostIdle);
            this.groupBox1.Location = new System.Drawing.Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(239, 97);
            this.groupBox1.TabIndex = 8;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Basic Settings";
            // 
            // tbListenPort
            // 
            this.tbListenPort.Location = new System.Drawing.Point(155, 18);
            this.tbListenPort.MaxLength = 5;
            this.tbListenPort.Name = "tbListenPort";
            this.tbListenPort.Size = new System.Drawing.Size(54, 22);
            this.tbListenPort.TabIndex = 0;
            this.tbListenPort.TextChanged += new System.EventHandler(this.tbListenPort_TextChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 21);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(55, 12);
            this.label5.TabIndex = 8;
            this.label5.Text = "Listen Port";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PortRfc2217ModeConfigForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.gbBasic);
            this.Name = "PortRfc2217ModeConfigForm";
            this.Size = new System.Drawing.Size(248, 232);
            this.gbBasic.ResumeLayout(false);
            this.gbBasic.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components;
        protected System.Windows.Forms.GroupBox gbBasic;
        protected SelbeVex.MaskedTextBox mtbFrameBreak;
        protected System.Windows.Forms.CheckBox cbFrameBreak;
        protected SelbeVex.MaskedTextBox mtbResponseTimeout;
        protected System.Windows.Forms.CheckBox cbResponse;
        protected SelbeVex.MaskedTextBox mtbHostIdle;
        protected System.Windows.Forms.CheckBox cbHostIdle;
        protected System.Windows.Forms.Label label1;
        protected System.Windows.Forms.Label label3;
        protected System.Windows.Forms.Label label2;
        protected System.Windows.Forms.GroupBox groupBox1;
        protected System.Windows.Forms.TextBox tbListenPort;
        protected System.Windows.Forms.Label label5;
        #endregion
    }
}
