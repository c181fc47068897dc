namespace ObdaTia
{
	partial class PortVComPackConfigForm
	{
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		/// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region 组件设计器生成的代码

		/// <summary>
		/// 设计器支持所需的方法。
		/// </summary>
		private void InitializeComponent()
		{
			this.label4 = new System.Windows.Forms.Label();
			this.PackByEndCharTextBox = new SelbeVex.MaskedTextBox();
			this.PackByIntervalTextBox = new SelbeVex.MaskedTextBox();
			this.EndCharHexRadioButton = new System.Windows.Forms.RadioButton();
			this.PackBySizeTextBox = new SelbeVex.MaskedTextBox();
			this.EndCharAsciiRadioButton = new System.Windows.Forms.RadioButton();
			this.NonePackRadioButton = new System.Windows.Forms.RadioButton();
			this.EndCharGroupBox = new System.Windows.Forms.GroupBox();
			this.PackByEndCharRadioButton = new System.Windows.Forms.RadioButton();
			this.PackByIntervalRadioButton = new System.Windows.Forms.RadioButton();
			this.PackBySizeRadioButton = new System.Windows.Forms.RadioButton();
			this.EndCharGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(1, 158);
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
			this.PackByEndCharTextBox.TabIndex = 2;
			this.PackByEndCharTextBox.TextChanged += new System.EventHandler(this.HandlePackModeTextChanged);
			// 
			// PackByIntervalTextBox
			// 
			this.PackByIntervalTextBox.AllowNullValue = false;
			this.PackByIntervalTextBox.AutoResetDefaultValue = true;
			this.PackByIntervalTextBox.ClearOnEsc = true;
			this.PackByIntervalTextBox.DefaultValue = "";
			this.PackByIntervalTextBox.Enabled = false;
			this.PackByIntervalTextBox.EventOnEnter = false;
			this.PackByIntervalTextBox.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.PackByIntervalTextBox.Location = new System.Drawing.Point(212, 58);
			this.PackByIntervalTextBox.Masked = SelbeVex.DataMask.Integer;
			this.PackByIntervalTextBox.MaximumValue = 60000;
			this.PackByIntervalTextBox.MaxLength = 5;
			this.PackByIntervalTextBox.MinimumValue = 1;
			this.PackByIntervalTextBox.Name = "PackByIntervalTextBox";
			this.PackByIntervalTextBox.Size = new System.Drawing.Size(48, 22);
			this.PackByIntervalTextBox.TabIndex = 4;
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
			this.PackBySizeTextBox.DefaultValue = "";
			this.PackBySizeTextBox.Enabled = false;
			this.PackBySizeTextBox.EventOnEnter = false;
			this.PackBySizeTextBox.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.PackBySizeTextBox.Location = new System.Drawing.Point(212, 31);
			this.PackBySizeTextBox.Masked = SelbeVex.DataMask.Integer;
			this.PackBySizeTextBox.MaximumValue = 1024;
			this.PackBySizeTextBox.MaxLength = 4;
			this.PackBySizeTextBox.MinimumValue = 1;
			this.PackBySizeTextBox.Name = "PackBySizeTextBox";
			this.PackBySizeTextBox.Size = new System.Drawing.Size(48, 22);
			this.PackBySizeTextBox.TabIndex = 2;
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
			// NonePackRadioButton
			// 
			this.NonePackRadioButton.AutoSize = true;
			this.NonePackRadioButton.Location = new System.Drawing.Point(3, 3);
			this.NonePackRadioButton.Name = "NonePackRadioButton";
			this.NonePackRadioButton.Size = new System.Drawing.Size(48, 16);
			this.NonePackRadioButton.TabIndex = 0;
			this.NonePackRadioButton.Text = "None";
			this.NonePackRadioButton.UseVisualStyleBackColor = true;
			this.NonePackRadioButton.Click += new System.EventHandler(this.HandlePackModeClick);
			// 
			// EndCharGroupBox
			// 
			this.EndCharGroupBox.Controls.Add(this.PackByEndCharTextBox);
			this.EndCharGroupBox.Controls.Add(this.EndCharHexRadioButton);
			this.EndCharGroupBox.Controls.Add(this.EndCharAsciiRadioButton);
			this.EndCharGroupBox.Location = new System.Drawing.Point(22, 107);
			this.EndCharGroupBox.Name = "EndCharGroupBox";
			this.EndCharGroupBox.Size = new System.Drawing.Size(238, 46);
			this.EndCharGroupBox.TabIndex = 8;
			this.EndCharGroupBox.TabStop = false;
			this.EndCharGroupBox.Text = "End-Character";
			// 
			// PackByEndCharRadioButton
			// 
			this.PackByEndCharRadioButton.AutoSize = true;
			this.PackByEndCharRadioButton.Location = new System.Drawing.Point(3, 87);
			this.PackByEndCharRadioButton.Name = "PackByEndCharRadioButton";
			this.PackByEndCharRadioButton.Size = new System.Drawing.Size(126, 16);
			this.PackByEndCharRadioButton.TabIndex = 5;
			this.PackByEndCharRadioButton.TabStop = true;
			this.PackByEndCharRadioButton.Text = "Pack by end-character";
			this.PackByEndCharRadioButton.UseVisualStyleBackColor = true;
			this.PackByEndCharRadioButton.Click += new System.EventHandler(this.HandlePackModeClick);
			// 
			// PackByIntervalRadioButton
			// 
			this.PackByIntervalRadioButton.AutoSize = true;
			this.PackByIntervalRadioButton.Location = new System.Drawing.Point(3, 59);
			this.PackByIntervalRadioButton.Name = "PackByIntervalRadioButton";
			this.PackByIntervalRadioButton.Size = new System.Drawing.Size(122, 16);
			this.PackByIntervalRadioButton.TabIndex = 3;
			this.PackByIntervalRadioButton.TabStop = true;
			this.PackByIntervalRadioButton.Text = "Pack by interval (ms)";
			this.PackByIntervalRadioButton.UseVisualStyleBackColor = true;
			this.PackByIntervalRadioButton.Click += new System.EventHandler(this.HandlePackModeClick);
			// 
			// PackBySizeRadioButton
			// 
			this.PackBySizeRadioButton.AutoSize = true;
			this.PackBySizeRadioButton.Location = new System.Drawing.Point(3, 31);
			this.PackBySizeRadioButton.Name = "PackBySizeRadioButton";
			this.PackBySizeRadioButton.Size = new System.Drawing.Size(117, 16);
			this.PackBySizeRadioButton.TabIndex = 1;
			this.PackBySizeRadioButton.TabStop = true;
			this.PackBySizeRadioButton.Text = "Pack by size (Bytes)";
			this.PackBySizeRadioButton.UseVisualStyleBackColor = true;
			this.PackBySizeRadioButton.Click += new System.EventHandler(this.HandlePackModeClick);
			// 
			// PortVComPackConfigForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.PackByIntervalTextBox);
			this.Controls.Add(this.PackBySizeTextBox);
			this.Controls.Add(this.NonePackRadioButton);
			this.Controls.Add(this.EndCharGroupBox);
			this.Controls.Add(this.PackByEndCharRadioButton);
			this.Controls.Add(this.PackByIntervalRadioButton);
			this.Controls.Add(this.PackBySizeRadioButton);
			this.Name = "PortVComPackConfigForm";
			this.Size = new System.Drawing.Size(289, 176);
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
		protected System.Windows.Forms.RadioButton NonePackRadioButton;
		protected System.Windows.Forms.GroupBox EndCharGroupBox;
		protected System.Windows.Forms.RadioButton PackByEndCharRadioButton;
		protected System.Windows.Forms.RadioButton PackByIntervalRadioButton;
		protected System.Windows.Forms.RadioButton PackBySizeRadioButton;
	}
}
