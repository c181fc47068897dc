namespace ObdaTia
{
    partial class PortUsdgModeUDPTimeoutConfigForm
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.clbEthPorts = new System.Windows.Forms.CheckedListBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.mtbFrameBreak = new SelbeVex.MaskedTextBox();
            this.cbEnableFrameBreak = new System.Windows.Forms.CheckBox();
            this.mtbResponseTimeout = new SelbeVex.MaskedTextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.clbEthPorts);
            this.groupBox1.Location = new System.Drawing.Point(3, 86);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(247, 84);
            this.groupBox1.TabIndex = 28;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Send via Port";
            // 
            // clbEthPorts
            // 
            this.clbEthPorts.CheckOnClick = true;
            this.clbEthPorts.FormattingEnabled = true;
            this.clbEthPorts.Location = new System.Drawing.Point(6, 21);
            this.clbEthPorts.Name = "clbEthPorts";
            this.clbEthPorts.Size = new System.Drawing.Size(218, 55);
            this.clbEthPorts.TabIndex = 0;
            this.clbEthPorts.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.clbEthPorts_ItemCheck);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.mtbFrameBreak);
            this.groupBox2.Controls.Add(this.cbEnableFrameBreak);
            this.groupBox2.Controls.Add(this.mtbResponseTimeout);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Location = new System.Drawing.Point(3, 3);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(247, 77);
            this.groupBox2.TabIndex = 29;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Timeout settings";
            // 
            // mtbFrameBreak
            // 
            this.mtbFrameBreak.AllowNullValue = false;
            this.mtbFrameBreak.AutoResetDefaultValue = true;
            this.mtbFrameBreak.ClearOnEsc = true;
            this.mtbFrameBreak.DefaultValue = "1000";
            this.mtbFrameBreak.EventOnEnter = false;
            this.mtbFrameBreak.Location = new System.Drawing.Point(176, 47);
            this.mtbFrameBreak.Masked = SelbeVex.DataMask.Integer;
            this.mtbFrameBreak.MaximumValue = 65535;
            this.mtbFrameBreak.MaxLength = 5;
            this.mtbFrameBreak.MinimumValue = 10;
            this.mtbFrameBreak.Name = "mtbFrameBreak";
            this.mtbFrameBreak.Size = new System.Drawing.Size(48, 22);
            this.mtbFrameBreak.TabIndex = 1;
            this.mtbFrameBreak.Text = "1000";
            this.mtbFrameBreak.TextChanged += new System.EventHandler(this.mtbFrameBreak_TextChanged);
            // 
            // cbEnableFrameBreak
            // 
            this.cbEnableFrameBreak.AutoSize = true;
            this.cbEnableFrameBreak.Location = new System.Drawing.Point(8, 47);
            this.cbEnableFrameBreak.Name = "cbEnableFrameBreak";
            this.cbEnableFrameBreak.Size = new System.Drawing.Size(143, 16);
            this.cbEnableFrameBreak.TabIndex = 29;
            this.cbEnableFrameBreak.Text = "Enable Frame Break (ms)";
            this.cbEnableFrameBreak.UseVisualStyleBackColor = true;
            this.cbEnableFrameBreak.CheckedChanged += new System.EventHandler(this.cbEnableFrameBreak_CheckedChanged);
            // 
            // mtbResponseTimeout
            // 
            this.mtbResponseTimeout.AllowNullValue = false;
            this.mtbResponseTimeout.AutoResetDefaultValue = true;
            this.mtbResponseTimeout.ClearOnEsc = true;
            this.mtbResponseTimeout.DefaultValue = "1000";
            this.mtbResponseTimeout.EventOnEnter = false;
            this.mtbResponseTimeout.Location = new System.Drawing.Point(176, 15);
            this.mtbResponseTimeout.Masked = SelbeVex.DataMask.Integer;
            this.mtbResponseTimeout.MaximumValue = 65535;
            this.mtbResponseTimeout.MaxLength = 5;
            this.mtbResponseTimeout.MinimumValue = 100;
            this.mtbResponseTimeout.Name = "mtbResponseTimeout";
            this.mtbResponseTimeout.Size = new System.Drawing.Size(48, 22);
            this.mtbResponseTimeout.TabIndex = 0;
            this.mtbResponseTimeout.Text = "1000";
            this.mtbResponseTimeout.TextChanged += new System.EventHandler(this.mtbResponseTimeout_TextChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(6, 18);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(115, 12);
            this.label6.TabIndex = 27;
            this.label6.Text = "Response Timeout (ms)";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PortUsdgModeUDPTimeoutConfigForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Name = "PortUsdgModeUDPTimeoutConfigForm";
            this.Size = new System.Drawing.Size(259, 176);
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private SelbeVex.MaskedTextBox mtbResponseTimeout;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckedListBox clbEthPorts;
        private System.Windows.Forms.GroupBox groupBox2;
        private SelbeVex.MaskedTextBox mtbFrameBreak;
        private System.Windows.Forms.CheckBox cbEnableFrameBreak;
    }
}
