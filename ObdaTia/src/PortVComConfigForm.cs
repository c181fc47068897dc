/*
 * Edits the per-port virtual COM settings: the host idle timeout, the response timeout and the
 * frame break, each with a checkbox that turns it off by storing 0. SetFormData must run first. It
 * picks one port's entries out of the shared info objects, fills the controls through
 * OnResetFormData, and creates or reuses the pack-condition and buffering sub-forms that fit the
 * device. IsDirty, CheckUserInputValidate, FocusOnInvalidControl and UpdateConfigData check or
 * write the three values first, then pass the same call to whichever sub-forms exist. Checkbox and
 * text changes, and changes raised by the sub-forms, all end in OnFormDataChanged.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Resources;
using System.Runtime;

using SelbeVex;
using JALBEBEXConfigNew;
using JALBEBEXConfigBase;

namespace ObdaTia
{
    public class PortVComConfigForm : ConfigDataBaseForm
    {  
        /// <summary>
        /// The three data nodes are static, so every instance of this form shares them through the
        /// overridden properties below.
        /// </summary>
        protected static SelnoviaDataNode m_LanguageDataNode = null;
        protected static SelnoviaDataNode m_LayoutDataNode = null;
        protected static SelnoviaDataNode m_ResourceDataNode = null;
        /// <summary>
        /// English fallback for the frame-break error. It is static, so each constructor run
        /// replaces it for all instances with the localized text, and keeps the current text when
        /// the language node has none.
        /// </summary>
        private static string m_Message1 = "Frame break should less than response timeout.";

        #region Private Fields
        /// <summary>
        /// Index into the BaseInfo and VComInfos collections, set by SetFormData.
        /// </summary>
        private int portIndex;
        private PortBaseInfoV2 portInfos;
        private PortVComInfoV2 vcomInfos;

        /// <summary>
        /// The single-port entries picked from the collections above. The form reads and writes
        /// these entries directly.
        /// </summary>
        private SinglePortBaseInfoV2 portInfo;
        private SinglePortVComInfoV2 vcomInfo;

        /// <summary>
        /// The two pack-condition sub-forms and the buffering sub-form are created lazily by
        /// SetFormData and then reused. Each is null until the device supports that feature.
        /// </summary>
        private PortVComPackConfigForm m_PortVComPackConfigForm;
        private PortVComPackConfigFormV2 m_PortVComPackConfigFormV2;
        private PortBufferingConfigForm m_PortBufferingForm;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Shows the frame-break ordering error. FocusOnInvalidControl sets it and IsDirty clears
        /// it.
        /// </summary>
        private ErrorProvider errorProvider = new ErrorProvider();
        #endregion

        #region Construct and Destruct
        public PortVComConfigForm() : this(null)
        {
        }
        public PortVComConfigForm(DeviceBase device) : base(device)
        {
            this.InitializeComponent();
            // Runs after InitializeComponent so that this.Name already holds the designer name
            // used to look up the data nodes.
            LoadDataNode(this.Name);
            // The "Message1" entry supplies the localized text for the frame-break error shown by
            // FocusOnInvalidControl.
            m_Message1 = m_LanguageDataNode["Message1"].GetString(m_Message1);
            errorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
        }
        #endregion

        #region Public Properties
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
        public override bool IsDirty
        {
            get
            {
                // Reading IsDirty also clears any frame-break error left by FocusOnInvalidControl.
                errorProvider.SetError(mtbFrameBreak, string.Empty);
                // The on/off state counts only when the checkbox is shown. Config 0 means off, so
                // a stored 5 with the box unchecked is dirty.
                if (cbHostIdle.Visible && (cbHostIdle.Checked != (vcomInfo.HostIdleTimeout != 0)))
                {
                    return true;
                }
                ushort tmpHostIdle;
                if (!ushort.TryParse(mtbHostIdle.Text, out tmpHostIdle))
                {
                    // Text that does not parse counts as the box's DefaultValue. With DefaultValue
                    // "100", empty text compared against a stored 100 is not dirty.
                    tmpHostIdle = ushort.Parse(mtbHostIdle.DefaultValue);
                }
                // The value is compared only while the box is checked. An unchecked box with any
                // text equals a stored 0.
                if (cbHostIdle.Checked && (tmpHostIdle != vcomInfo.HostIdleTimeout))
                {
                    return true;
                }

                if (cbResponse.Visible && (cbResponse.Checked != (vcomInfo.ResponseTimeout != 0)))
                {
                    return true;
                }
                ushort tmpResponse;
                if (!ushort.TryParse(mtbResponseTimeout.Text, out tmpResponse))
                {
                    tmpResponse = ushort.Parse(mtbResponseTimeout.DefaultValue);
                }
                if (cbResponse.Checked && (tmpResponse != vcomInfo.ResponseTimeout))
                {
                    return true;
                }

                if (cbFrameBreak.Visible && (cbFrameBreak.Checked != (vcomInfo.FrameBreak != 0)))
                {
                    return true;
                }
                ushort tmpFrameBreak;
                if (!ushort.TryParse(mtbFrameBreak.Text, out tmpFrameBreak))
                {
                    tmpFrameBreak = ushort.Parse(mtbFrameBreak.DefaultValue);
                }
                if (cbFrameBreak.Checked && (tmpFrameBreak != vcomInfo.FrameBreak))
                {
                    return true;
                }

                // The sub-forms are checked only after the three basic values match.
                if ((null != m_PortVComPackConfigForm) && m_PortVComPackConfigForm.IsDirty)
                {
                    return true;
                }
                if ((null != m_PortVComPackConfigFormV2) && m_PortVComPackConfigFormV2.IsDirty)
                {
                    return true;
                }
                if ((null != m_PortBufferingForm) && m_PortBufferingForm.IsDirty)
                {
                    return true;
                }

                return false;
            }
        }
        #endregion

        #region Public Methods
        #region Interface DeviceConfigFormBase
        public override void LockForm()
        {
            if (InvokeRequired)
            {
                // Re-posts the call to the UI thread and returns, so the controls are only touched
                // on the thread that owns them.
                BeginInvoke(new NoArgsEventHandler(LockForm));
                return;
            }
            foreach (Control item in Controls)
            {
                item.Enabled = false;
            }
        }
        public override void UnlockForm()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new NoArgsEventHandler(UnlockForm));
                return;
            }
            foreach (Control item in Controls)
            {
                item.Enabled = true;
            }
            // The blanket enable above ignores the checkboxes. Re-running the handlers disables
            // each text box whose box is unchecked, and cbResponse's handler disables cbFrameBreak
            // again when responses are off.
            cbFrameBreak_CheckedChanged(this, EventArgs.Empty);
            cbHostIdle_CheckedChanged(this, EventArgs.Empty);
            cbResponse_CheckedChanged(this, EventArgs.Empty);
        }
        public override bool CheckUserInputValidate()
        {
            ushort tmpHostIdle;
            if (cbHostIdle.Checked && !ushort.TryParse(mtbHostIdle.Text, out tmpHostIdle))
            {
                return false;
            }
            // Frame break is only checked while response timeout is on, because
            // cbResponse_CheckedChanged forces frame break off otherwise.
            if (cbResponse.Checked)
            {
                ushort tmpResponse;
                if (!ushort.TryParse(mtbResponseTimeout.Text, out tmpResponse))
                {
                    return false;
                }
                if (cbFrameBreak.Checked)
                {
                    ushort tmpFrameBreak;
                    if (!ushort.TryParse(mtbFrameBreak.Text, out tmpFrameBreak))
                    {
                        return false;
                    }
                    //缓存时间必须小于等于回应超时时间
                    if (tmpFrameBreak > tmpResponse)
                    {
                        // For example, response 100 with frame break 150 fails, while 100 with 100
                        // passes.
                        return false;
                    }
                }
            }
            // Sub-forms are validated only after the basic fields pass, in the same order
            // FocusOnInvalidControl uses.
            if ((null != m_PortVComPackConfigForm) && !m_PortVComPackConfigForm.CheckUserInputValidate())
            {
                return false;
            }
            if ((null != m_PortVComPackConfigFormV2) && !m_PortVComPackConfigFormV2.CheckUserInputValidate())
            {
                return false;
            }
            if ((null != m_PortBufferingForm) && !m_PortBufferingForm.CheckUserInputValidate())
            {
                return false;
            }
            return true;
        }
        public override void FocusOnInvalidControl()
        {
            // Repeats the checks of CheckUserInputValidate in the same order, so focus goes to the
            // first control that made that method return false.
            ushort tmpHostIdle;
            if (cbHostIdle.Checked && !ushort.TryParse(mtbHostIdle.Text, out tmpHostIdle))
            {
                mtbHostIdle.Focus();
                return;
            }
            if (cbResponse.Checked)
            {
                ushort tmpResponse;
                if (!ushort.TryParse(mtbResponseTimeout.Text, out tmpResponse))
                {
                    mtbResponseTimeout.Focus();
                    return;
                }
                if (cbFrameBreak.Checked)
                {
                    ushort tmpFrameBreak;
                    if (!ushort.TryParse(mtbFrameBreak.Text, out tmpFrameBreak))
                    {
                        mtbFrameBreak.Focus();
                        return;
                    }
                    //缓存时间必须小于等于回应超时时间
                    if (tmpFrameBreak > tmpResponse)
                    {
                        // Only this case sets an error message; parse failures just move the
                        // focus.
                        errorProvider.SetError(mtbFrameBreak, m_Message1);
                        mtbFrameBreak.Focus();
                        return;
                    }
                }
            }
            if ((null != m_PortVComPackConfigForm) && !m_PortVComPackConfigForm.CheckUserInputValidate())
            {
                m_PortVComPackConfigForm.FocusOnInvalidControl();
                return;
            }
            if ((null != m_PortVComPackConfigFormV2) && !m_PortVComPackConfigFormV2.CheckUserInputValidate())
            {
                m_PortVComPackConfigFormV2.FocusOnInvalidControl();
                return;
            }
            if ((null != m_PortBufferingForm) && !m_PortBufferingForm.CheckUserInputValidate())
            {
                m_PortBufferingForm.FocusOnInvalidControl();
                return;
            }
        }
        //更新式样
        public override void OnResetFormData()
        {
            //初始化基本配置
            mtbHostIdle.MaximumValue = vcomInfos.MaxHostIdleTimeout;
            // The device's limits replace the designer ranges for each box. SetFormData must have
            // set vcomInfos and vcomInfo first.
            mtbHostIdle.MinimumValue = vcomInfos.MinHostIdleTimeout;
            cbHostIdle.Visible = vcomInfos.AllowDisableHostIdleTimeout;
            // When the device does not allow turning the feature off, the checkbox is hidden and
            // forced on, whatever the stored value.
            cbHostIdle.Checked = vcomInfos.AllowDisableHostIdleTimeout ? vcomInfo.HostIdleTimeout != 0 : true;
            // A stored 0 leaves the previous text in place, so the box keeps its last or designer
            // value while unchecked.
            if (vcomInfo.HostIdleTimeout != 0)
            {
                mtbHostIdle.Text = vcomInfo.HostIdleTimeout.ToString();
            }
            cbHostIdle_CheckedChanged(this, EventArgs.Empty);

            mtbResponseTimeout.MaximumValue = vcomInfos.MaxResponseTimeout;
            mtbResponseTimeout.MinimumValue = vcomInfos.MinResponseTimeout;
            cbResponse.Visible = vcomInfos.AllowDisableResponseTimeout;
            cbResponse.Checked = vcomInfos.AllowDisableResponseTimeout ? vcomInfo.ResponseTimeout != 0 : true;
            if (vcomInfo.ResponseTimeout != 0)
            {
                mtbResponseTimeout.Text = vcomInfo.ResponseTimeout.ToString();
            }

            // The frame-break upper limit is the device's maximum response timeout.
            mtbFrameBreak.MaximumValue = vcomInfos.MaxResponseTimeout;
            mtbFrameBreak.MinimumValue = vcomInfos.MinFrameBreak;
            cbFrameBreak.Visible = vcomInfos.AllowDisableFrameBreak;
            cbFrameBreak.Checked = vcomInfos.AllowDisableFrameBreak ? vcomInfo.FrameBreak != 0 : true;
            if (vcomInfo.FrameBreak != 0)
            {
                mtbFrameBreak.Text = vcomInfo.FrameBreak.ToString();
            }
            // Runs after frame break is set up, because the response handler may uncheck and
            // disable frame break when responses are off.
            cbResponse_CheckedChanged(this, EventArgs.Empty);
            cbFrameBreak_CheckedChanged(this, EventArgs.Empty);

            // On the first SetFormData call the sub-forms are still null here. They receive their
            // data from SetFormData itself.
            if (m_Device.SupportVCOMPackageProcess)
            {
                if (m_Device.SupportVcomMultiPackage)
                {
                    if (null != m_PortVComPackConfigFormV2)
                    {
                        m_PortVComPackConfigFormV2.OnResetFormData();
                    }
                }
                else
                {
                    if (null != m_PortVComPackConfigForm)
                    {
                        m_PortVComPackConfigForm.OnResetFormData();
                    }
                }                
            }

            if (m_Device.SupportBuffering)
            {
                if (null != m_PortBufferingForm)
                {
                    m_PortBufferingForm.OnResetFormData();
                }
            }            

            //创建包条件式样
            PackGroupBox.Visible = m_Device.SupportVCOMPackageProcess;

            //创建缓存式样
            BufferingGroupBox.Visible = m_Device.SupportBuffering;

            // Calls the base reset after all of this form's controls are filled.
            base.OnResetFormData();
        }
        //更新配置数据
        //1.无输入错误 2.输入 = 配置数据 3.有待配置的值
        public override void UpdateConfigData()
        {
            // Text that does not parse falls back to DefaultValue. An unchecked box always stores
            // 0, whatever its text.
            ushort tmpHostIdle;
            if (!ushort.TryParse(mtbHostIdle.Text, out tmpHostIdle))
            {
                tmpHostIdle = ushort.Parse(mtbHostIdle.DefaultValue);
            }
            if (!cbHostIdle.Checked)
            {
                vcomInfo.HostIdleTimeout = 0;
            }
            else
            {
                vcomInfo.HostIdleTimeout = tmpHostIdle;
            }

            ushort tmpResponse;
            if (!ushort.TryParse(mtbResponseTimeout.Text, out tmpResponse))
            {
                tmpResponse = ushort.Parse(mtbResponseTimeout.DefaultValue);
            }
            if (!cbResponse.Checked)
            {
                vcomInfo.ResponseTimeout = 0;
            }
            else
            {
                vcomInfo.ResponseTimeout = tmpResponse;
            }

            ushort tmpFrameBreak;
            if (!ushort.TryParse(mtbFrameBreak.Text, out tmpFrameBreak))
            {
                tmpFrameBreak = ushort.Parse(mtbFrameBreak.DefaultValue);
            }
            if (!cbFrameBreak.Checked)
            {
                vcomInfo.FrameBreak = 0;
            }
            else
            {
                vcomInfo.FrameBreak = tmpFrameBreak;
            }
            // Any sub-form that has been created writes its data, even if the device's current
            // mode does not show it.
            if (null != m_PortVComPackConfigForm)
            {
                m_PortVComPackConfigForm.UpdateConfigData();
            }
            if (null != m_PortVComPackConfigFormV2)
            {
                m_PortVComPackConfigFormV2.UpdateConfigData();
            }
            if (null != m_PortBufferingForm)
            {
                m_PortBufferingForm.UpdateConfigData();
            }
        }
        #endregion
        /// <summary>
        /// 用新的端口信息和VCOM信息设置界面数据，并重置界面为初始状态
        /// </summary>
        /// <param name="portInfos"></param>
        /// <param name="vcomInfos"></param>
        /// <param name="index">Port Index</param>
        public void SetFormData(PortBaseInfoV2 portInfos, PortVComInfoV2 vcomInfos, int index)
        {
            // index must be valid for both BaseInfo and VComInfos, because both are indexed with
            // it.
            this.portIndex = index;
            this.portInfos = portInfos;
            this.vcomInfos = vcomInfos;
            this.portInfo = this.portInfos.BaseInfo[portIndex];
            this.vcomInfo = this.vcomInfos.VComInfos[portIndex];

            //更新基本界面
            OnResetFormData();

            //订阅数据变更通知
            SubscribeConfigDataChange(this.portInfos);
            // Subscribes to change notices from both info objects.
            SubscribeConfigDataChange(this.vcomInfos);

            if (m_Device.SupportVCOMPackageProcess)
            {
                // The group is cleared before the fitting sub-form is added, so switching between
                // the multi-package and single-package forms leaves only one of them in the group.
                PackGroupBox.Controls.Clear();
                if (m_Device.SupportVcomMultiPackage)
                {
                    if (null == m_PortVComPackConfigFormV2)
                    {
                        m_PortVComPackConfigFormV2 = new PortVComPackConfigFormV2(m_Device);
                        m_PortVComPackConfigFormV2.Location = new System.Drawing.Point(8, 16);
                        // Sub-form changes are passed on through HandleFormDataChanged, so this
                        // form's change notice also covers them.
                        m_PortVComPackConfigFormV2.FormDataChanged += new EventHandler(HandleFormDataChanged);
                    }
                    // The sub-form takes the whole VCOM info object plus the index, not just this
                    // port's entry.
                    m_PortVComPackConfigFormV2.SetFormData(portIndex, this.vcomInfos);
                    PackGroupBox.Controls.Add(m_PortVComPackConfigFormV2);
                }
                else
                {
                    if (null == m_PortVComPackConfigForm)
                    {
                        m_PortVComPackConfigForm = new PortVComPackConfigForm(m_Device);
                        m_PortVComPackConfigForm.Location = new System.Drawing.Point(8, 16);
                        m_PortVComPackConfigForm.FormDataChanged += new EventHandler(HandleFormDataChanged);
                    }
                    m_PortVComPackConfigForm.SetFormData(portIndex, this.vcomInfos);
                    PackGroupBox.Controls.Add(m_PortVComPackConfigForm);
                }
                
            }
            if (m_Device.SupportBuffering)
            {
                BufferingGroupBox.Controls.Clear();
                if (null == m_PortBufferingForm)
                {
                    m_PortBufferingForm = new PortBufferingConfigForm(m_Device);
                    m_PortBufferingForm.Location = new System.Drawing.Point(8, 12);
                    m_PortBufferingForm.FormDataChanged += new EventHandler(HandleFormDataChanged);
                }
                // The buffering sub-form takes the port base info, not the VCOM info.
                m_PortBufferingForm.SetFormData(this.portInfos, portIndex);
                BufferingGroupBox.Controls.Add(m_PortBufferingForm);
            }
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// 响应"综合"复选框事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void cbHostIdle_CheckedChanged(object sender, EventArgs e)
        {
            // The label is enabled and disabled together with its box.
            mtbHostIdle.Enabled = cbHostIdle.Checked;
            label1.Enabled = cbHostIdle.Checked;
            OnFormDataChanged();
        }
        /// <summary>
        /// 响应"回应"复选框事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void cbResponse_CheckedChanged(object sender, EventArgs e)
        {
            mtbResponseTimeout.Enabled = cbResponse.Checked;
            label2.Enabled = cbResponse.Checked;
            if (!cbResponse.Checked)
            {
                // Turning response timeout off also turns frame break off and locks its checkbox.
                // Setting Checked can raise cbFrameBreak's own CheckedChanged event.
                cbFrameBreak.Checked = cbFrameBreak.Enabled = false;
            }
            else
            {
                cbFrameBreak.Enabled = true;
            }
            // Called directly so the frame-break box and label are updated even when its Checked
            // value did not change. OnFormDataChanged may therefore fire several times for one
            // click.
            cbFrameBreak_CheckedChanged(sender, e);
            OnFormDataChanged();
        }
        /// <summary>
        /// 响应"缓存"复选框事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void cbFrameBreak_CheckedChanged(object sender, EventArgs e)
        {
            mtbFrameBreak.Enabled = cbFrameBreak.Checked;
            label3.Enabled = cbFrameBreak.Checked;
            OnFormDataChanged();
        }
        /// <summary>
        /// 响应三个编辑引起的联动反应.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void HandleTextChanged(object sender, EventArgs e)
        {
            //刷新数据改变状态
            OnFormDataChanged();
        }
        /// <summary>
        /// 处理包条件修改的联动效果.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HandleFormDataChanged(object sender, EventArgs e)
        {
            //刷新数据改变状态
            OnFormDataChanged();
        }
        #endregion

        /// <summary>
        /// Disposes the designer container and then the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.gbBasic = new System.Windows.Forms.GroupBox();
            this.mtbFrameBreak = new SelbeVex.MaskedTextBox();
            this.cbFrameBreak = new System.Windows.Forms.CheckBox();
            this.mtbResponseTimeout = new SelbeVex.MaskedTextBox();
            this.cbResponse = new System.Windows.Forms.CheckBox();
            this.mtbHostIdle = new SelbeVex.MaskedTextBox();
            this.cbHostIdle = new System.Windows.Forms.CheckBox();
            this.PackGroupBox = new System.Windows.Forms.GroupBox();
            this.BufferingGroupBox = new System.Windows.Forms.GroupBox();
            this.gbBasic.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(7, 45);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(104, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "Host Idle Timeout (s)";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(7, 95);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(115, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "Response Timeout (ms)";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(7, 146);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(89, 12);
            this.label3.TabIndex = 4;
            this.label3.Text = "Frame Break (ms)";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // gbBasic
            // 
            this.gbBasic.Controls.Add(this.mtbFrameBreak);
            this.gbBasic.Controls.Add(this.cbFrameBreak);
            this.gbBasic.Controls.Add(this.mtbResponseTimeout);
            this.gbBasic.Controls.Add(this.cbResponse);
            this.gbBasic.Controls.Add(this.mtbHostIdle);
            this.gbBasic.Controls.Add(this.cbHostIdle);
            this.gbBasic.Controls.Add(this.label1);
            this.gbBasic.Controls.Add(this.label3);
            this.gbBasic.Controls.Add(this.label2);
            this.gbBasic.Location = new System.Drawing.Point(3, 3);
            this.gbBasic.Name = "gbBasic";
            this.gbBasic.Size = new System.Drawing.Size(240, 179);
            this.gbBasic.TabIndex = 0;
            this.gbBasic.TabStop = false;
            this.gbBasic.Text = "Basic Settings";
            // 
            // mtbFrameBreak
            // 
            this.mtbFrameBreak.AllowNullValue = false;
            this.mtbFrameBreak.AutoResetDefaultValue = true;
            this.mtbFrameBreak.ClearOnEsc = true;
            this.mtbFrameBreak.DefaultValue = "100";
            this.mtbFrameBreak.EventOnEnter = false;
            this.mtbFrameBreak.Location = new System.Drawing.Point(132, 143);
            this.mtbFrameBreak.Masked = SelbeVex.DataMask.Decimal;
            this.mtbFrameBreak.MaximumValue = 65535;
            this.mtbFrameBreak.MaxLength = 5;
            this.mtbFrameBreak.MinimumValue = 10;
            this.mtbFrameBreak.Name = "mtbFrameBreak";
            this.mtbFrameBreak.Size = new System.Drawing.Size(64, 22);
            this.mtbFrameBreak.TabIndex = 5;
            this.mtbFrameBreak.Text = "100";
            this.mtbFrameBreak.TextChanged += new System.EventHandler(this.HandleTextChanged);
            // 
            // cbFrameBreak
            // 
            this.cbFrameBreak.AutoSize = true;
            this.cbFrameBreak.Location = new System.Drawing.Point(9, 122);
            this.cbFrameBreak.Name = "cbFrameBreak";
            this.cbFrameBreak.Size = new System.Drawing.Size(119, 16);
            this.cbFrameBreak.TabIndex = 4;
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
            this.mtbResponseTimeout.Location = new System.Drawing.Point(132, 92);
            this.mtbResponseTimeout.Masked = SelbeVex.DataMask.Decimal;
            this.mtbResponseTimeout.MaximumValue = 65535;
            this.mtbResponseTimeout.MaxLength = 5;
            this.mtbResponseTimeout.MinimumValue = 100;
            this.mtbResponseTimeout.Name = "mtbResponseTimeout";
            this.mtbResponseTimeout.Size = new System.Drawing.Size(64, 22);
            this.mtbResponseTimeout.TabIndex = 3;
            this.mtbResponseTimeout.Text = "100";
            this.mtbResponseTimeout.TextChanged += new System.EventHandler(this.HandleTextChanged);
            // 
            // cbResponse
            // 
            this.cbResponse.AutoSize = true;
            this.cbResponse.Location = new System.Drawing.Point(9, 71);
            this.cbResponse.Name = "cbResponse";
            this.cbResponse.Size = new System.Drawing.Size(145, 16);
            this.cbResponse.TabIndex = 2;
            this.cbResponse.Text = "Enable Response Timeout";
            this.cbResponse.UseVisualStyleBackColor = true;
            this.cbResponse.CheckedChanged += new System.EventHandler(this.cbResponse_CheckedChanged);
            // 
            // mtbHostIdle
            // 
            this.mtbHostIdle.AllowNullValue = false;
            this.mtbHostIdle.AutoResetDefaultValue = true;
            this.mtbHostIdle.ClearOnEsc = true;
            this.mtbHostIdle.DefaultValue = "100";
            this.mtbHostIdle.EventOnEnter = false;
            this.mtbHostIdle.Location = new System.Drawing.Point(132, 42);
            this.mtbHostIdle.Masked = SelbeVex.DataMask.Decimal;
            this.mtbHostIdle.MaximumValue = 65535;
            this.mtbHostIdle.MaxLength = 5;
            this.mtbHostIdle.MinimumValue = 1;
            this.mtbHostIdle.Name = "mtbHostIdle";
            this.mtbHostIdle.Size = new System.Drawing.Size(64, 22);
            this.mtbHostIdle.TabIndex = 1;
            this.mtbHostIdle.Text = "100";
            this.mtbHostIdle.TextChanged += new System.EventHandler(this.HandleTextChanged);
            // 
            // cbHostIdle
            // 
            this.cbHostIdle.AutoSize = true;
            this.cbHostIdle.Location = new System.Drawing.Point(8, 20);
            this.cbHostIdle.Name = "cbHostIdle";
            this.cbHostIdle.Size = new System.Drawing.Size(143, 16);
            this.cbHostIdle.TabIndex = 0;
            this.cbHostIdle.Text = "Enable Host Idle Timeout";
            this.cbHostIdle.UseVisualStyleBackColor = true;
            this.cbHostIdle.CheckedChanged += new System.EventHandler(this.cbHostIdle_CheckedChanged);
            // 
            // PackGroupBox
            // 
            this.PackGroupBox.Location = new System.Drawing.Point(249, 3);
            this.PackGroupBox.Name = "PackGroupBox";
            this.PackGroupBox.Size = new System.Drawing.Size(312, 188);
            this.PackGroupBox.TabIndex = 1;
            this.PackGroupBox.TabStop = false;
            this.PackGroupBox.Text = "Pack conditions";
            this.PackGroupBox.Visible = false;
            // 
            // BufferingGroupBox
            // 
            this.BufferingGroupBox.Location = new System.Drawing.Point(3, 188);
            this.BufferingGroupBox.Name = "BufferingGroupBox";
            this.BufferingGroupBox.Size = new System.Drawing.Size(240, 150);
            this.BufferingGroupBox.TabIndex = 2;
            this.BufferingGroupBox.TabStop = false;
            this.BufferingGroupBox.Text = "Buffering";
            this.BufferingGroupBox.Visible = false;
            // 
            // PortVComConfigForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.Controls.Add(this.BufferingGroupBox);
            this.Controls.Add(this.PackGroupBox);
            this.Controls.Add(this.gbBasic);
            this.Name = "PortVComConfigForm";
            this.Size = new System.Drawing.Size(572, 347);
            this.gbBasic.ResumeLayout(false);
            this.gbBasic.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// The designer creates these controls in InitializeComponent. They are protected, so
        /// derived forms can reach them.
        /// </summary>
        protected System.Windows.Forms.Label label1;
        protected System.Windows.Forms.Label label2;
        protected System.Windows.Forms.Label label3;
        protected System.Windows.Forms.GroupBox gbBasic;
        protected System.Windows.Forms.CheckBox cbHostIdle;
        protected System.Windows.Forms.CheckBox cbResponse;
        protected System.Windows.Forms.CheckBox cbFrameBreak;
        /// <summary>
        /// In the designer all three boxes have DefaultValue "100", a maximum of 65535 and at most
        /// 5 digits. Their minimums are 1, 100 and 10 for host idle, response and frame break.
        /// OnResetFormData replaces the ranges with the device's limits.
        /// </summary>
        protected SelbeVex.MaskedTextBox mtbHostIdle;
        protected SelbeVex.MaskedTextBox mtbResponseTimeout;
        protected SelbeVex.MaskedTextBox mtbFrameBreak;
        /// <summary>
        /// Holds whichever pack-condition sub-form SetFormData adds. It is hidden until
        /// OnResetFormData sees device support.
        /// </summary>
        protected System.Windows.Forms.GroupBox PackGroupBox;
        private System.Windows.Forms.GroupBox BufferingGroupBox;
    }
}
