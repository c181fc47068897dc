namespace ObdaTia
{
    partial class PortVComPackConfigFormV2
    {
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label4 = new System.Windows.Forms.Label();
            this.PackByEndCharTextBox = new SelbeVex.MaskedTextBox();
            this.PackByIntervalTextBox = new SelbeVex.MaskedTextBox();
            this.EndCharHexRadioButton = new System.Windows.Forms.RadioButton();
            this.PackBySizeTextBox = new SelbeVex.MaskedTextBox();
            this.EndCharAsciiRadioButton = new System.Windows.Forms.RadioButton();
            this.EndCharGroupBox = new System.Windows.Forms.GroupBox();
            this.PackBySizeCheckBox = new System.Windows.Forms.CheckBox();
            this.PackByIntervalCheckBox = new System.Windows.Forms.CheckBox();
            this.PackByEndCharCheckBox = new System.Windows.Forms.CheckBox();
            this.EndCharGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(1, 141);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(251, 12);
            this.label4.TabIndex = 15;
            this.label4.Text = "Note: Pack sent immediately when reach 1024 Bytes.";
            // 
            // PackByEndCharTextBox
            // 
            this.PackByEndCharTextBox.AllowNullValue = false;
            this.PackByEndCharTextBox.AutoResetDefaultValue = true;
            this.PackByEndCharTextBox.ClearOnEsc = true;
            this.PackByEndCharTextBox.DefaultValue = "";
            this.PackByEndCharTextBox.EventOnEnter = false;
            this.PackByEndCharTextBox.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.PackByEndCharTextBox.Location = new System.Drawing.Point(164, 18);
            this.PackByEndCharTextBox.Masked = SelbeVex.DataMask.None;
            this.PackByEndCharTextBox.MaximumValue = 65536;
            this.PackByEndCharTextBox.MaxLength = 2;
            this.PackByEndCharTextBox.MinimumValue = 0;
            this.PackByEndCharTextBox.Name = "PackByEndCharTextBox";
            this.PackByEndCharTextBox.Size = new System.Drawing.Size(48, 22);
            this.PackByEndCharTextBox.TabIndex = 1;
            this.PackByEndCharTextBox.TextChanged += new System.EventHandler(this.HandlePackModeTextChanged);
            // 
            // PackByIntervalTextBox
            // 
            this.PackByIntervalTextBox.AllowNullValue = false;
            this.PackByIntervalTextBox.AutoResetDefaultValue = true;
            this.PackByIntervalTextBox.ClearOnEsc = true;
            this.PackByIntervalTextBox.DefaultValue = "1000";
            this.PackByIntervalTextBox.Enabled = false;
            this.PackByIntervalTextBox.EventOnEnter = false;
            this.PackByIntervalTextBox.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.PackByIntervalTextBox.Location = new System.Drawing.Point(212, 31);
            this.PackByIntervalTextBox.Masked = SelbeVex.DataMask.Integer;
            this.PackByIntervalTextBox.MaximumValue = 60000;
            this.PackByIntervalTextBox.MaxLength = 5;
            this.PackByIntervalTextBox.MinimumValue = 1;
            this.PackByIntervalTextBox.Name = "PackByIntervalTextBox";
            this.PackByIntervalTextBox.Size = new System.Drawing.Size(48, 22);
            this.PackByIntervalTextBox.TabIndex = 3;
            this.PackByIntervalTextBox.Text = "1000";
            this.PackByIntervalTextBox.TextChanged += new System.EventHandler(this.HandlePackModeTextChanged);
            // 
            // EndCharHexRadioButton
            // 
            this.EndCharHexRadioButton.AutoSize = true;
            this.EndCharHexRadioButton.Location = new System.Drawing.Point(88, 19);
            this.EndCharHexRadioButton.Name = "EndCharHexRadioButton";
            this.EndCharHexRadioButton.Size = new System.Drawing.Size(46, 16);
            this.EndCharHexRadioButton.TabIndex = 1;
            this.EndCharHexRadioButton.TabStop = true;
            this.EndCharHexRadioButton.Text = "HEX";
            this.EndCharHexRadioButton.UseVisualStyleBackColor = true;
            this.EndCharHexRadioButton.Click += new System.EventHandler(this.EndCharHexRadioButton_Click);
            // 
            // PackBySizeTextBox
            // 
            this.PackBySizeTextBox.AllowNullValue = false;
            this.PackBySizeTextBox.AutoResetDefaultValue = true;
            this.PackBySizeTextBox.ClearOnEsc = true;
            this.PackBySizeTextBox.DefaultValue = "1024";
            this.PackBySizeTextBox.Enabled = false;
            this.PackBySizeTextBox.EventOnEnter = false;
            this.PackBySizeTextBox.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.PackBySizeTextBox.Location = new System.Drawing.Point(212, 3);
            this.PackBySizeTextBox.Masked = SelbeVex.DataMask.Integer;
            this.PackBySizeTextBox.MaximumValue = 1024;
            this.PackBySizeTextBox.MaxLength = 4;
            this.PackBySizeTextBox.MinimumValue = 1;
            this.PackBySizeTextBox.Name = "PackBySizeTextBox";
            this.PackBySizeTextBox.Size = new System.Drawing.Size(48, 22);
            this.PackBySizeTextBox.TabIndex = 1;
            this.PackBySizeTextBox.Text = "1024";
            this.PackBySizeTextBox.TextChanged += new System.EventHandler(this.HandlePackModeTextChanged);
            // 
            // EndCharAsciiRadioButton
            // 
            this.EndCharAsciiRadioButton.AutoSize = true;
            this.EndCharAsciiRadioButton.Location = new System.Drawing.Point(15, 19);
            this.EndCharAsciiRadioButton.Name = "EndCharAsciiRadioButton";
            this.EndCharAsciiRadioButton.Size = new System.Drawing.Size(53, 16);
            this.EndCharAsciiRadioButton.TabIndex = 0;
            this.EndCharAsciiRadioButton.TabStop = true;
            this.EndCharAsciiRadioButton.Text = "ASCII";
            this.EndCharAsciiRadioButton.UseVisualStyleBackColor = true;
            this.EndCharAsciiRadioButton.Click += new System.EventHandler(this.EndCharAsciiRadioButton_Click);
            // 
            // EndCharGroupBox
            // 
            this.EndCharGroupBox.Controls.Add(this.PackByEndCharTextBox);
            this.EndCharGroupBox.Controls.Add(this.EndCharHexRadioButton);
            this.EndCharGroupBox.Controls.Add(this.EndCharAsciiRadioButton);
            this.EndCharGroupBox.Enabled = false;
            this.EndCharGroupBox.Location = new System.Drawing.Point(22, 83);
            this.EndCharGroupBox.Name = "EndCharGroupBox";
            this.EndCharGroupBox.Size = new System.Drawing.Size(238, 46);
            this.EndCharGroupBox.TabIndex = 5;
            this.EndCharGroupBox.TabStop = false;
            this.EndCharGroupBox.Text = "End-Character";
            // 
            // PackBySizeCheckBox
            // 
            this.PackBySizeCheckBox.AutoSize = true;
            this.PackBySizeCheckBox.Location = new System.Drawing.Point(3, 5);
            this.PackBySizeCheckBox.Name = "PackBySizeCheckBox";
            this.PackBySizeCheckBox.Size = new System.Drawing.Size(118, 16);
            this.PackBySizeCheckBox.TabIndex = 0;
            this.PackBySizeCheckBox.Text = "Pack by size (Bytes)";
            this.PackBySizeCheckBox.UseVisualStyleBackColor = true;
            this.PackBySizeCheckBox.CheckedChanged += new System.EventHandler(this.PackBySizeCheckBox_CheckedChanged);
            // 
            // PackByIntervalCheckBox
            // 
            this.PackByIntervalCheckBox.AutoSize = true;
            this.PackByIntervalCheckBox.Location = new System.Drawing.Point(3, 33);
            this.PackByIntervalCheckBox.Name = "PackByIntervalCheckBox";
            this.PackByIntervalCheckBox.Size = new System.Drawing.Size(123, 16);
            this.PackByIntervalCheckBox.TabIndex = 2;
            this.PackByIntervalCheckBox.Text = "Pack by interval (ms)";
            this.PackByIntervalCheckBox.UseVisualStyleBackColor = true;
            this.PackByIntervalCheckBox.CheckedChanged += new System.EventHandler(this.PackByIntervalCheckBox_CheckedChanged);
            // 
            // PackByEndCharCheckBox
            // 
            this.PackByEndCharCheckBox.AutoSize = true;
            this.PackByEndCharCheckBox.Location = new System.Drawing.Point(3, 61);
            this.PackByEndCharCheckBox.Name = "PackByEndCharCheckBox";
            this.PackByEndCharCheckBox.Size = new System.Drawing.Size(127, 16);
            this.PackByEndCharCheckBox.TabIndex = 4;
            this.PackByEndCharCheckBox.Text = "Pack by end-character";
            this.PackByEndCharCheckBox.UseVisualStyleBackColor = true;
            this.PackByEndCharCheckBox.CheckedChanged += new System.EventHandler(this.PackByEndCharCheckBox_CheckedChanged);
            // 
            // PortVComPackConfigFormV2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.Controls.Add(this.PackByEndCharCheckBox);
            this.Controls.Add(this.PackByIntervalCheckBox);
            this.Controls.Add(this.PackBySizeCheckBox);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.PackByIntervalTextBox);
            this.Controls.Add(this.PackBySizeTextBox);
            this.Controls.Add(this.EndCharGroupBox);
            this.Name = "PortVComPackConfigFormV2";
            this.Size = new System.Drawing.Size(289, 161);
            this.EndCharGroupBox.ResumeLayout(false);
            this.EndCharGroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        protected System.Windows.Forms.Label label4;
        protected SelbeVex.MaskedTextBox PackByEndCharTextBox;
        protected SelbeVex.MaskedTextBox PackByIntervalTextBox;
        protected System.Windows.Forms.RadioButton EndCharHexRadioButton;
        protected SelbeVex.MaskedTextBox PackBySizeTextBox;
        protected System.Windows.Forms.RadioButton EndCharAsciiRadioButton;
        protected System.Windows.Forms.GroupBox EndCharGroupBox;
        private System.Windows.Forms.CheckBox PackBySizeCheckBox;
        private System.Windows.Forms.CheckBox PackByIntervalCheckBox;
        private System.Windows.Forms.CheckBox PackByEndCharCheckBox;
        private System.ComponentModel.IContainer components = null;
    }
}
