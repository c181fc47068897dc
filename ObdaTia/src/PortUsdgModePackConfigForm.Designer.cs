namespace ObdaTia
{
	partial class PortUsdgModePackConfigForm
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbEnablePackByCharTimeout = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.mtbEndChar = new SelbeVex.MaskedTextBox();
            this.rbHEX = new System.Windows.Forms.RadioButton();
            this.rbASCII = new System.Windows.Forms.RadioButton();
            this.cbEnablePackByEndChar = new System.Windows.Forms.CheckBox();
            this.mtbPackByInterval = new SelbeVex.MaskedTextBox();
            this.cbEnablePackByInterval = new System.Windows.Forms.CheckBox();
            this.mtbPackBySize = new SelbeVex.MaskedTextBox();
            this.cbEnablePackBySize = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cbEnablePackByCharTimeout);
            this.groupBox1.Controls.Add(this.groupBox2);
            this.groupBox1.Controls.Add(this.cbEnablePackByEndChar);
            this.groupBox1.Controls.Add(this.mtbPackByInterval);
            this.groupBox1.Controls.Add(this.cbEnablePackByInterval);
            this.groupBox1.Controls.Add(this.mtbPackBySize);
            this.groupBox1.Controls.Add(this.cbEnablePackBySize);
            this.groupBox1.Location = new System.Drawing.Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(299, 185);
            this.groupBox1.TabIndex = 29;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Pack conditions";
            // 
            // cbEnablePackByCharTimeout
            // 
            this.cbEnablePackByCharTimeout.AutoSize = true;
            this.cbEnablePackByCharTimeout.Location = new System.Drawing.Point(6, 77);
            this.cbEnablePackByCharTimeout.Name = "cbEnablePackByCharTimeout";
            this.cbEnablePackByCharTimeout.Size = new System.Drawing.Size(190, 16);
            this.cbEnablePackByCharTimeout.TabIndex = 4;
            this.cbEnablePackByCharTimeout.Text = "Pack by character timeout (4 Bytes)";
            this.cbEnablePackByCharTimeout.UseVisualStyleBackColor = true;
            this.cbEnablePackByCharTimeout.CheckedChanged += new System.EventHandler(this.cbEnablePackByCharTimeout_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.mtbEndChar);
            this.groupBox2.Controls.Add(this.rbHEX);
            this.groupBox2.Controls.Add(this.rbASCII);
            this.groupBox2.Location = new System.Drawing.Point(22, 127);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(247, 50);
            this.groupBox2.TabIndex = 35;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "End-Character";
            // 
            // mtbEndChar
            // 
            this.mtbEndChar.AllowNullValue = false;
            this.mtbEndChar.AutoResetDefaultValue = true;
            this.mtbEndChar.ClearOnEsc = true;
            this.mtbEndChar.DefaultValue = "";
            this.mtbEndChar.EventOnEnter = false;
            this.mtbEndChar.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.mtbEndChar.Location = new System.Drawing.Point(158, 20);
            this.mtbEndChar.Masked = SelbeVex.DataMask.None;
            this.mtbEndChar.MaximumValue = 65536;
            this.mtbEndChar.MaxLength = 2;
            this.mtbEndChar.MinimumValue = 0;
            this.mtbEndChar.Name = "mtbEndChar";
            this.mtbEndChar.Size = new System.Drawing.Size(48, 22);
            this.mtbEndChar.TabIndex = 2;
            this.mtbEndChar.TextChanged += new System.EventHandler(this.mtbEndChar_TextChanged);
            // 
            // rbHEX
            // 
            this.rbHEX.AutoSize = true;
            this.rbHEX.Location = new System.Drawing.Point(86, 21);
            this.rbHEX.Name = "rbHEX";
            this.rbHEX.Size = new System.Drawing.Size(46, 16);
            this.rbHEX.TabIndex = 1;
            this.rbHEX.Text = "HEX";
            this.rbHEX.UseVisualStyleBackColor = true;
            this.rbHEX.Click += new System.EventHandler(this.rbHEX_Click);
            // 
            // rbASCII
            // 
            this.rbASCII.AutoSize = true;
            this.rbASCII.Location = new System.Drawing.Point(16, 21);
            this.rbASCII.Name = "rbASCII";
            this.rbASCII.Size = new System.Drawing.Size(53, 16);
            this.rbASCII.TabIndex = 0;
            this.rbASCII.Text = "ASCII";
            this.rbASCII.UseVisualStyleBackColor = true;
            this.rbASCII.Click += new System.EventHandler(this.rbASCII_Click);
            // 
            // cbEnablePackByEndChar
            // 
            this.cbEnablePackByEndChar.AutoSize = true;
            this.cbEnablePackByEndChar.Location = new System.Drawing.Point(6, 105);
            this.cbEnablePackByEndChar.Name = "cbEnablePackByEndChar";
            this.cbEnablePackByEndChar.Size = new System.Drawing.Size(127, 16);
            this.cbEnablePackByEndChar.TabIndex = 5;
            this.cbEnablePackByEndChar.Text = "Pack by end-character";
            this.cbEnablePackByEndChar.UseVisualStyleBackColor = true;
            this.cbEnablePackByEndChar.CheckedChanged += new System.EventHandler(this.cbEnablePackByEndChar_CheckedChanged);
            // 
            // mtbPackByInterval
            // 
            this.mtbPackByInterval.AllowNullValue = false;
            this.mtbPackByInterval.AutoResetDefaultValue = true;
            this.mtbPackByInterval.ClearOnEsc = true;
            this.mtbPackByInterval.DefaultValue = "1000";
            this.mtbPackByInterval.EventOnEnter = false;
            this.mtbPackByInterval.Location = new System.Drawing.Point(221, 47);
            this.mtbPackByInterval.Masked = SelbeVex.DataMask.Integer;
            this.mtbPackByInterval.MaximumValue = 60000;
            this.mtbPackByInterval.MaxLength = 5;
            this.mtbPackByInterval.MinimumValue = 1;
            this.mtbPackByInterval.Name = "mtbPackByInterval";
            this.mtbPackByInterval.Size = new System.Drawing.Size(48, 22);
            this.mtbPackByInterval.TabIndex = 3;
            this.mtbPackByInterval.Text = "1000";
            this.mtbPackByInterval.TextChanged += new System.EventHandler(this.mtbPackageByInterval_TextChanged);
            // 
            // cbEnablePackByInterval
            // 
            this.cbEnablePackByInterval.AutoSize = true;
            this.cbEnablePackByInterval.Location = new System.Drawing.Point(6, 49);
            this.cbEnablePackByInterval.Name = "cbEnablePackByInterval";
            this.cbEnablePackByInterval.Size = new System.Drawing.Size(123, 16);
            this.cbEnablePackByInterval.TabIndex = 2;
            this.cbEnablePackByInterval.Text = "Pack by interval (ms)";
            this.cbEnablePackByInterval.UseVisualStyleBackColor = true;
            this.cbEnablePackByInterval.CheckedChanged += new System.EventHandler(this.cbEnablePackageByInterval_CheckedChanged);
            // 
            // mtbPackBySize
            // 
            this.mtbPackBySize.AllowNullValue = false;
            this.mtbPackBySize.AutoResetDefaultValue = true;
            this.mtbPackBySize.ClearOnEsc = true;
            this.mtbPackBySize.DefaultValue = "1024";
            this.mtbPackBySize.EventOnEnter = false;
            this.mtbPackBySize.Location = new System.Drawing.Point(221, 19);
            this.mtbPackBySize.Masked = SelbeVex.DataMask.Integer;
            this.mtbPackBySize.MaximumValue = 1024;
            this.mtbPackBySize.MaxLength = 4;
            this.mtbPackBySize.MinimumValue = 1;
            this.mtbPackBySize.Name = "mtbPackBySize";
            this.mtbPackBySize.Size = new System.Drawing.Size(48, 22);
            this.mtbPackBySize.TabIndex = 1;
            this.mtbPackBySize.Text = "1024";
            this.mtbPackBySize.TextChanged += new System.EventHandler(this.mtbPackageBySize_TextChanged);
            // 
            // cbEnablePackBySize
            // 
            this.cbEnablePackBySize.AutoSize = true;
            this.cbEnablePackBySize.Location = new System.Drawing.Point(6, 21);
            this.cbEnablePackBySize.Name = "cbEnablePackBySize";
            this.cbEnablePackBySize.Size = new System.Drawing.Size(118, 16);
            this.cbEnablePackBySize.TabIndex = 0;
            this.cbEnablePackBySize.Text = "Pack by size (Bytes)";
            this.cbEnablePackBySize.UseVisualStyleBackColor = true;
            this.cbEnablePackBySize.CheckedChanged += new System.EventHandler(this.cbEnablePackageBySize_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(7, 200);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(251, 12);
            this.label1.TabIndex = 30;
            this.label1.Text = "Note: Pack sent immediately when reach 1024 Bytes.";
            // 
            // PortUsdgModePackConfigForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.groupBox1);
            this.Name = "PortUsdgModePackConfigForm";
            this.Size = new System.Drawing.Size(313, 220);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private SelbeVex.MaskedTextBox mtbPackBySize;
        private System.Windows.Forms.CheckBox cbEnablePackBySize;
        private SelbeVex.MaskedTextBox mtbPackByInterval;
        private System.Windows.Forms.CheckBox cbEnablePackByInterval;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton rbHEX;
        private System.Windows.Forms.RadioButton rbASCII;
        private System.Windows.Forms.CheckBox cbEnablePackByEndChar;
        private System.Windows.Forms.CheckBox cbEnablePackByCharTimeout;
        private SelbeVex.MaskedTextBox mtbEndChar;
        private System.Windows.Forms.Label label1;
	}
}
