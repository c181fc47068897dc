namespace ObdaTia
{
    partial class PortUsdgModeTCPTimeoutConfigForm
    {
        private System.ComponentModel.IContainer components = null;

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
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.enableAutoPeerIP = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.mtbFrameBreak = new SelbeVex.MaskedTextBox();
            this.cbEnableFrameBreak = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.mtbResponseTimeout = new SelbeVex.MaskedTextBox();
            this.cbEnableTimeSharing = new System.Windows.Forms.CheckBox();
            this.groupBox4.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.groupBox3);
            this.groupBox4.Controls.Add(this.groupBox2);
            this.groupBox4.Controls.Add(this.groupBox1);
            this.groupBox4.Location = new System.Drawing.Point(3, 3);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(280, 184);
            this.groupBox4.TabIndex = 25;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Timeout Settings";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.enableAutoPeerIP);
            this.groupBox3.Location = new System.Drawing.Point(6, 128);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(268, 49);
            this.groupBox3.TabIndex = 27;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Auto Connect Peer IP";
            // 
            // enableAutoPeerIP
            // 
            this.enableAutoPeerIP.AutoSize = true;
            this.enableAutoPeerIP.Location = new System.Drawing.Point(6, 21);
            this.enableAutoPeerIP.Name = "enableAutoPeerIP";
            this.enableAutoPeerIP.Size = new System.Drawing.Size(160, 16);
            this.enableAutoPeerIP.TabIndex = 0;
            this.enableAutoPeerIP.Text = "Enable Auto Connect Peer IP";
            this.enableAutoPeerIP.UseVisualStyleBackColor = true;
            this.enableAutoPeerIP.CheckedChanged += new System.EventHandler(this.enableAutoPeerIP_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.mtbFrameBreak);
            this.groupBox2.Controls.Add(this.cbEnableFrameBreak);
            this.groupBox2.Location = new System.Drawing.Point(6, 74);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(268, 48);
            this.groupBox2.TabIndex = 26;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Frame Break";
            // 
            // mtbFrameBreak
            // 
            this.mtbFrameBreak.AllowNullValue = false;
            this.mtbFrameBreak.AutoResetDefaultValue = true;
            this.mtbFrameBreak.ClearOnEsc = true;
            this.mtbFrameBreak.DefaultValue = "1000";
            this.mtbFrameBreak.EventOnEnter = false;
            this.mtbFrameBreak.Location = new System.Drawing.Point(201, 19);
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
            this.cbEnableFrameBreak.Location = new System.Drawing.Point(6, 21);
            this.cbEnableFrameBreak.Name = "cbEnableFrameBreak";
            this.cbEnableFrameBreak.Size = new System.Drawing.Size(143, 16);
            this.cbEnableFrameBreak.TabIndex = 0;
            this.cbEnableFrameBreak.Text = "Enable Frame Break (ms)";
            this.cbEnableFrameBreak.UseVisualStyleBackColor = true;
            this.cbEnableFrameBreak.CheckedChanged += new System.EventHandler(this.cbEnableFrameBreak_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.mtbResponseTimeout);
            this.groupBox1.Controls.Add(this.cbEnableTimeSharing);
            this.groupBox1.Location = new System.Drawing.Point(6, 21);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(268, 47);
            this.groupBox1.TabIndex = 25;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Time Sharing";
            // 
            // mtbResponseTimeout
            // 
            this.mtbResponseTimeout.AllowNullValue = true;
            this.mtbResponseTimeout.AutoResetDefaultValue = true;
            this.mtbResponseTimeout.ClearOnEsc = true;
            this.mtbResponseTimeout.DefaultValue = "100";
            this.mtbResponseTimeout.EventOnEnter = false;
            this.mtbResponseTimeout.Location = new System.Drawing.Point(201, 18);
            this.mtbResponseTimeout.Masked = SelbeVex.DataMask.Integer;
            this.mtbResponseTimeout.MaximumValue = 65535;
            this.mtbResponseTimeout.MaxLength = 5;
            this.mtbResponseTimeout.MinimumValue = 100;
            this.mtbResponseTimeout.Name = "mtbResponseTimeout";
            this.mtbResponseTimeout.Size = new System.Drawing.Size(48, 22);
            this.mtbResponseTimeout.TabIndex = 1;
            this.mtbResponseTimeout.Text = "1000";
            this.mtbResponseTimeout.TextChanged += new System.EventHandler(this.mtbResponseTimeout_TextChanged);
            // 
            // cbEnableTimeSharing
            // 
            this.cbEnableTimeSharing.AutoSize = true;
            this.cbEnableTimeSharing.Location = new System.Drawing.Point(6, 20);
            this.cbEnableTimeSharing.Name = "cbEnableTimeSharing";
            this.cbEnableTimeSharing.Size = new System.Drawing.Size(146, 16);
            this.cbEnableTimeSharing.TabIndex = 0;
            this.cbEnableTimeSharing.Text = "Enable Time Sharing (ms)";
            this.cbEnableTimeSharing.UseVisualStyleBackColor = true;
            this.cbEnableTimeSharing.CheckedChanged += new System.EventHandler(this.cbEnableTimeSharing_CheckedChanged);
            // 
            // PortUsdgModeTCPTimeoutConfigForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.Controls.Add(this.groupBox4);
            this.Name = "PortUsdgModeTCPTimeoutConfigForm";
            this.Size = new System.Drawing.Size(292, 195);
            this.groupBox4.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.CheckBox enableAutoPeerIP;
        private System.Windows.Forms.GroupBox groupBox2;
        private SelbeVex.MaskedTextBox mtbFrameBreak;
        private System.Windows.Forms.CheckBox cbEnableFrameBreak;
        private System.Windows.Forms.GroupBox groupBox1;
        private SelbeVex.MaskedTextBox mtbResponseTimeout;
        private System.Windows.Forms.CheckBox cbEnableTimeSharing;
    }
}
