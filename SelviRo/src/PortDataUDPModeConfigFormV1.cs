/*
 * A WinForms configuration panel for one port's UDP settings: a response timeout and an optional
 * frame break, both in milliseconds. SetFormData binds it to a port list and an index, and
 * OnResetFormData reselects that entry and loads the controls. The frame break spinner's maximum
 * follows the response timeout, so a frame break can never exceed the timeout. A stored frame
 * break of 0 means disabled. IsDirty and UpdateConfigData compare the controls with the entry and
 * write them back.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SelbeVex;
using ObdaTia;
using JALBEBEXConfigBase;

namespace SelviRo
{
	public class PortDataUDPModeConfigFormV1 : ConfigDataBaseForm
	{
		private System.Windows.Forms.NumericUpDown numFrameBreak;
		private System.Windows.Forms.NumericUpDown numResponseTimeout;
		private System.Windows.Forms.CheckBox cbEnableFrameBreak;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label5;

        private JALBEBEXConfigOld.PortBaseInfoV1 m_PortBaseInfoV1;
        private JALBEBEXConfigOld.PortUsdgInfoV1 m_PortUsdgInfoV1;
        private JALBEBEXConfigOld.SinglePortUsdgInfoV1 m_ActivePortUsdgInfoV1;
		/// <summary>
		/// Index into UsdgInfos; OnResetFormData reads the entry at this index on every reset.
		/// </summary>
		private int m_PortIndex;
        private System.ComponentModel.IContainer components;

        public PortDataUDPModeConfigFormV1()
            : this(null)
        {
        }

        public PortDataUDPModeConfigFormV1(DeviceBase device)
			: base(device)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

            this.LoadDataNode("PortDataUDPModeConfigFormV1");
		}

        public void SetFormData(JALBEBEXConfigOld.PortBaseInfoV1 portBaseInfoV1, JALBEBEXConfigOld.PortUsdgInfoV1 portUsdgInfoV1, int index)
        {
            this.m_PortBaseInfoV1 = portBaseInfoV1;
            this.m_PortUsdgInfoV1 = portUsdgInfoV1;
            this.m_PortIndex = index;

            this.OnResetFormData();

            this.SubscribeConfigDataChange(this.m_PortBaseInfoV1);
            this.SubscribeConfigDataChange(this.m_PortUsdgInfoV1);
        }

        public override void OnResetFormData()
        {
            // The entry is looked up again on each reset rather than cached by SetFormData.
            this.m_ActivePortUsdgInfoV1 = this.m_PortUsdgInfoV1.UsdgInfos[this.m_PortIndex];

            numResponseTimeout.Maximum = 65535;
            numResponseTimeout.Minimum = 10;
            // Out-of-range stored values, such as 0 or 5, leave the spinner on its previous value,
            // 1000 on first load.
            if (this.m_ActivePortUsdgInfoV1.UDPResponseTimeout >= numResponseTimeout.Minimum &&
                this.m_ActivePortUsdgInfoV1.UDPResponseTimeout <= numResponseTimeout.Maximum)
            {
                numResponseTimeout.Value = this.m_ActivePortUsdgInfoV1.UDPResponseTimeout;
            }

            // Widens the frame break range before loading it, because an earlier reset may have
            // narrowed the maximum to a lower timeout. Without this, a stored 800 would fail the
            // check after a maximum of 200.
            numFrameBreak.Maximum = numResponseTimeout.Maximum;
            numFrameBreak.Minimum = 1;
            cbEnableFrameBreak.Visible = true;
            cbEnableFrameBreak.Checked = (this.m_ActivePortUsdgInfoV1.UDPFrameBreak != 0);
            if (this.m_ActivePortUsdgInfoV1.UDPFrameBreak >= numFrameBreak.Minimum &&
                this.m_ActivePortUsdgInfoV1.UDPFrameBreak <= numFrameBreak.Maximum)
            {
                numFrameBreak.Value = this.m_ActivePortUsdgInfoV1.UDPFrameBreak;
            }

            // Called directly so that Enabled and the frame break maximum are synchronised even if
            // neither control changed value. Lowering Maximum clamps Value in NumericUpDown, so a
            // timeout of 500 with a stored frame break of 800 shows 500.
            this.cbEnableFrameBreak_CheckedChanged(this, EventArgs.Empty);
            this.numResponseTimeout_ValueChanged(this, EventArgs.Empty);

            base.OnResetFormData();
        }

        public override void LockForm()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new NoArgsEventHandler(this.LockForm));
                return;
            }
        }

        public override void UnlockForm()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new NoArgsEventHandler(this.UnlockForm));
                return;
            }
        }

        public override void UpdateConfigData()
        {
            if (numResponseTimeout.Value != this.m_ActivePortUsdgInfoV1.UDPResponseTimeout)
            {
                this.m_ActivePortUsdgInfoV1.UDPResponseTimeout = (ushort)numResponseTimeout.Value;
            }

            if (!cbEnableFrameBreak.Checked)
            {
                // The frame break is always written: 0 when unchecked, otherwise the spinner
                // value.
                this.m_ActivePortUsdgInfoV1.UDPFrameBreak = 0;
            }
            else
            {
                this.m_ActivePortUsdgInfoV1.UDPFrameBreak = (ushort)numFrameBreak.Value;
            }
        }

        public override bool IsDirty
        {
            get
            {
                if (this.numResponseTimeout.Value != (decimal)this.m_ActivePortUsdgInfoV1.UDPResponseTimeout)
                {
                    return true;
                }

                // An unchecked box stands for a stored 0.
                if (!cbEnableFrameBreak.Checked)
                {
                    if (this.m_ActivePortUsdgInfoV1.UDPFrameBreak != 0)
                        return true;
                }
                else
                {
                    if (this.numFrameBreak.Value != (decimal)this.m_ActivePortUsdgInfoV1.UDPFrameBreak)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        private void numResponseTimeout_ValueChanged(object sender, System.EventArgs e)
        {
            // Keeps the frame break at or below the response timeout. NumericUpDown pulls a larger
            // current Value down to the new maximum.
            this.numFrameBreak.Maximum = this.numResponseTimeout.Value;

            this.OnFormDataChanged();
        }

        private void cbEnableFrameBreak_CheckedChanged(object sender, System.EventArgs e)
        {
            this.numFrameBreak.Enabled = this.cbEnableFrameBreak.Checked;
            this.OnFormDataChanged();
        }

        private void numFrameBreak_ValueChanged(object sender, System.EventArgs e)
        {
            this.OnFormDataChanged();
        }

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.numFrameBreak = new System.Windows.Forms.NumericUpDown();
            this.numResponseTimeout = new System.Windows.Forms.NumericUpDown();
            this.cbEnableFrameBreak = new System.Windows.Forms.CheckBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.numFrameBreak)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numResponseTimeout)).BeginInit();
            this.SuspendLayout();
            // 
            // numFrameBreak
            // 
            this.numFrameBreak.Location = new System.Drawing.Point(3, 90);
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
            this.numFrameBreak.TabIndex = 28;
            this.numFrameBreak.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.numFrameBreak.ValueChanged += new System.EventHandler(this.numFrameBreak_ValueChanged);
            // 
            // numResponseTimeout
            // 
            this.numResponseTimeout.Location = new System.Drawing.Point(3, 20);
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
            this.numResponseTimeout.TabIndex = 26;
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
            this.cbEnableFrameBreak.Location = new System.Drawing.Point(3, 48);
            this.cbEnableFrameBreak.Name = "cbEnableFrameBreak";
            this.cbEnableFrameBreak.Size = new System.Drawing.Size(119, 16);
            this.cbEnableFrameBreak.TabIndex = 27;
            this.cbEnableFrameBreak.Text = "Enable Frame Break";
            this.cbEnableFrameBreak.UseVisualStyleBackColor = true;
            this.cbEnableFrameBreak.CheckedChanged += new System.EventHandler(this.cbEnableFrameBreak_CheckedChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(3, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(115, 12);
            this.label6.TabIndex = 30;
            this.label6.Text = "Response Timeout (ms)";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(3, 67);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(125, 20);
            this.label5.TabIndex = 29;
            this.label5.Text = "Frame Break (ms)";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PortDataUDPModeConfigFormV1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.numFrameBreak);
            this.Controls.Add(this.numResponseTimeout);
            this.Controls.Add(this.cbEnableFrameBreak);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Name = "PortDataUDPModeConfigFormV1";
            this.Size = new System.Drawing.Size(128, 117);
            ((System.ComponentModel.ISupportInitialize)(this.numFrameBreak)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numResponseTimeout)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
