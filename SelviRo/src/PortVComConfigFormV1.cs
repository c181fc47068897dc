/*
 * A settings panel for one virtual COM port that exposes only the host idle timeout, hiding the
 * response, frame break and packing controls it inherits. SetFormData stores the port info object,
 * fills the controls through OnResetFormData and subscribes to its changes, so it must run before
 * the other overrides, which all read that stored object. UpdateConfigData writes the controls
 * back into it, and IsDirty compares the controls with it.
 */
using System;
using System.Windows.Forms;

using SelbeVex;
using JALBEBEXConfigBase;
using JALBEBEXConfigNew;
using JALBEBEXConfigOld;
using ObdaTia;

namespace SelviRo
{
    public class PortVComConfigFormV1 : PortVComConfigForm
    {
        #region 成员变量

        private SinglePortBaseInfoV1 m_SinglePortBaseInfoV1;

        private System.ComponentModel.IContainer components = null;

        #endregion

        #region 构造方法

        public PortVComConfigFormV1()
            : this(null)
        {
        }

        public PortVComConfigFormV1(DeviceBase device)
            : base(device)
        {
            InitializeComponent();

            this.mtbResponseTimeout.Visible = false;
            this.cbResponse.Visible = false;
            this.mtbFrameBreak.Visible = false;
            this.cbFrameBreak.Visible = false;
            this.label2.Visible = false;
            this.label3.Visible = false;
            // The group box is shrunk to end 10 pixels below the host idle box, closing the gap
            // left by the hidden controls.
            this.gbBasic.Size = new System.Drawing.Size(this.gbBasic.Size.Width, this.mtbHostIdle.Bottom + 10);
            this.PackGroupBox.Visible = false;
        }

        #endregion

        #region 重写方法

        public override void OnResetFormData()
        {
            this.mtbHostIdle.MaximumValue = m_SinglePortBaseInfoV1.MaxHostIdleTimeout;
            this.mtbHostIdle.MinimumValue = m_SinglePortBaseInfoV1.MinHostIdleTimeout;
            this.cbHostIdle.Visible = m_SinglePortBaseInfoV1.AllowDisableHostIdleTimeout;
            // When disabling is not allowed, the checkbox is hidden but forced checked, so
            // UpdateConfigData then always stores an enabled timeout.
            this.cbHostIdle.Checked = m_SinglePortBaseInfoV1.AllowDisableHostIdleTimeout ? (m_SinglePortBaseInfoV1.FlagHostIdleTimeoutEnable ? true : false) : true;
            if (m_SinglePortBaseInfoV1.FlagHostIdleTimeoutEnable)
            {
                // With the timeout disabled, the text box keeps whatever it already showed.
                this.mtbHostIdle.Text = m_SinglePortBaseInfoV1.HostIdleTimeout.ToString();
            }
            // The handler is called directly so its effects apply even when setting Checked raised
            // no change event.
            this.cbHostIdle_CheckedChanged(this, EventArgs.Empty);
            if (this.m_Device.FormLocked)
            {
                LockForm();
            }
            else
            {
                UnlockForm();
            }
            RememberShownTexts();
        }

        public override void UpdateConfigData()
        {
            if (!this.cbHostIdle.Checked)
            {
                this.m_SinglePortBaseInfoV1.HostIdleTimeout = 0;
                this.m_SinglePortBaseInfoV1.FlagHostIdleTimeoutEnable = false;
            }
            else
            {
                byte hostIdleTimeout;
                // Text that is not a number from 0 to 255, such as "" or "300", falls back to the
                // box's default value.
                if (!byte.TryParse(this.mtbHostIdle.Text, out hostIdleTimeout))
                {
                    hostIdleTimeout = byte.Parse(mtbHostIdle.DefaultValue);
                }
                this.m_SinglePortBaseInfoV1.HostIdleTimeout = hostIdleTimeout;
                this.m_SinglePortBaseInfoV1.FlagHostIdleTimeoutEnable = true;
            }
        }

        public override bool IsDirty
        {
            get
            {
                // The low byte of PortState is taken as the stored timeout: PortState 0x0132 gives
                // 0x32, which is 50.
                int portSet = this.m_SinglePortBaseInfoV1.PortState;
                // A hidden checkbox cannot be changed by the user, so a flag mismatch is only
                // counted while it is visible.
                if (this.cbHostIdle.Visible && this.cbHostIdle.Checked != this.m_SinglePortBaseInfoV1.FlagHostIdleTimeoutEnable)
                {
                    return true;
                }
                else
                {
                    byte hostIdleTimeout;
                    if (!byte.TryParse(this.mtbHostIdle.Text, out hostIdleTimeout))
                    {
                        hostIdleTimeout = byte.Parse(mtbHostIdle.DefaultValue);
                    }
                    if (this.cbHostIdle.Checked && hostIdleTimeout != (portSet & 0xff))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region 公共方法

        public void SetFormData(SinglePortBaseInfoV1 singlePortBaseInfoV1)
        {
            // The object must be stored first, because OnResetFormData reads it.
            this.m_SinglePortBaseInfoV1 = singlePortBaseInfoV1;

            this.OnResetFormData();

            this.SubscribeConfigDataChange(this.m_SinglePortBaseInfoV1);
        }

        #endregion

        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            this.gbBasic.SuspendLayout();
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.Name = "PortVComConfigFormV1";
            this.Size = new System.Drawing.Size(506, 210);
            this.gbBasic.ResumeLayout(false);
            this.gbBasic.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
