namespace ObdaTia
{
    partial class PortBufferingConfigForm
    {
        /// <summary> 
        /// 設計工具所需的變數。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清除任何使用中的資源。
        /// </summary>
        /// <param name="disposing">如果應該處置 Managed 資源則為 true，否則為 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 元件設計工具產生的程式碼

        /// <summary> 
        /// 此為設計工具支援所必須的方法 - 請勿使用程式碼編輯器修改
        /// 這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            this.mtbSize = new SelbeVex.MaskedTextBox();
            this.labSizeTitile = new System.Windows.Forms.Label();
            this.DataFullGroupBox = new System.Windows.Forms.GroupBox();
            this.rabOverwrite = new System.Windows.Forms.RadioButton();
            this.rabStop = new System.Windows.Forms.RadioButton();
            this.mediaGroupBox = new System.Windows.Forms.GroupBox();
            this.rabSD = new System.Windows.Forms.RadioButton();
            this.rabRAM = new System.Windows.Forms.RadioButton();
            this.rabNone = new System.Windows.Forms.RadioButton();
            this.DataFullGroupBox.SuspendLayout();
            this.mediaGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // mtbSize
            // 
            this.mtbSize.AllowNullValue = false;
            this.mtbSize.AutoResetDefaultValue = false;
            this.mtbSize.ClearOnEsc = false;
            this.mtbSize.DefaultValue = "0";
            this.mtbSize.Enabled = false;
            this.mtbSize.EventOnEnter = false;
            this.mtbSize.Location = new System.Drawing.Point(3, 106);
            this.mtbSize.Masked = SelbeVex.DataMask.Integer;
            this.mtbSize.MaximumValue = ((int)(2147483647));
            this.mtbSize.MinimumValue = 0;
            this.mtbSize.Name = "mtbSize";
            this.mtbSize.Size = new System.Drawing.Size(152, 22);
            this.mtbSize.TabIndex = 3;
            this.mtbSize.Visible = false;
            this.mtbSize.TextChanged += new System.EventHandler(this.mtbSize_TextChanged);
            // 
            // labSizeTitile
            // 
            this.labSizeTitile.AutoSize = true;
            this.labSizeTitile.Enabled = false;
            this.labSizeTitile.Location = new System.Drawing.Point(3, 91);
            this.labSizeTitile.Name = "labSizeTitile";
            this.labSizeTitile.Size = new System.Drawing.Size(58, 12);
            this.labSizeTitile.TabIndex = 2;
            this.labSizeTitile.Text = "Buffer Size";
            this.labSizeTitile.Visible = false;
            // 
            // DataFullGroupBox
            // 
            this.DataFullGroupBox.Controls.Add(this.rabOverwrite);
            this.DataFullGroupBox.Controls.Add(this.rabStop);
            this.DataFullGroupBox.Location = new System.Drawing.Point(116, 3);
            this.DataFullGroupBox.Name = "DataFullGroupBox";
            this.DataFullGroupBox.Size = new System.Drawing.Size(107, 85);
            this.DataFullGroupBox.TabIndex = 1;
            this.DataFullGroupBox.TabStop = false;
            this.DataFullGroupBox.Text = "When data full";
            // 
            // rabOverwrite
            // 
            this.rabOverwrite.AutoSize = true;
            this.rabOverwrite.Location = new System.Drawing.Point(6, 43);
            this.rabOverwrite.Name = "rabOverwrite";
            this.rabOverwrite.Size = new System.Drawing.Size(69, 16);
            this.rabOverwrite.TabIndex = 1;
            this.rabOverwrite.Text = "Overwrite";
            this.rabOverwrite.UseVisualStyleBackColor = true;
            this.rabOverwrite.Click += new System.EventHandler(this.HandleRadioButtonClick);
            // 
            // rabStop
            // 
            this.rabStop.AutoSize = true;
            this.rabStop.Checked = true;
            this.rabStop.Location = new System.Drawing.Point(6, 21);
            this.rabStop.Name = "rabStop";
            this.rabStop.Size = new System.Drawing.Size(44, 16);
            this.rabStop.TabIndex = 0;
            this.rabStop.TabStop = true;
            this.rabStop.Text = "Stop";
            this.rabStop.UseVisualStyleBackColor = true;
            this.rabStop.Click += new System.EventHandler(this.HandleRadioButtonClick);
            // 
            // mediaGroupBox
            // 
            this.mediaGroupBox.Controls.Add(this.rabSD);
            this.mediaGroupBox.Controls.Add(this.rabRAM);
            this.mediaGroupBox.Controls.Add(this.rabNone);
            this.mediaGroupBox.Location = new System.Drawing.Point(3, 3);
            this.mediaGroupBox.Name = "mediaGroupBox";
            this.mediaGroupBox.Size = new System.Drawing.Size(107, 85);
            this.mediaGroupBox.TabIndex = 0;
            this.mediaGroupBox.TabStop = false;
            this.mediaGroupBox.Text = "Media";
            // 
            // rabSD
            // 
            this.rabSD.AutoSize = true;
            this.rabSD.Enabled = false;
            this.rabSD.Location = new System.Drawing.Point(6, 65);
            this.rabSD.Name = "rabSD";
            this.rabSD.Size = new System.Drawing.Size(63, 16);
            this.rabSD.TabIndex = 2;
            this.rabSD.Text = "SD Card";
            this.rabSD.UseVisualStyleBackColor = true;
            this.rabSD.Visible = false;
            this.rabSD.Click += new System.EventHandler(this.HandleRadioButtonClick);
            // 
            // rabRAM
            // 
            this.rabRAM.AutoSize = true;
            this.rabRAM.Location = new System.Drawing.Point(6, 43);
            this.rabRAM.Name = "rabRAM";
            this.rabRAM.Size = new System.Drawing.Size(49, 16);
            this.rabRAM.TabIndex = 1;
            this.rabRAM.Text = "RAM";
            this.rabRAM.UseVisualStyleBackColor = true;
            this.rabRAM.Click += new System.EventHandler(this.HandleRadioButtonClick);
            // 
            // rabNone
            // 
            this.rabNone.AutoSize = true;
            this.rabNone.Checked = true;
            this.rabNone.Location = new System.Drawing.Point(6, 21);
            this.rabNone.Name = "rabNone";
            this.rabNone.Size = new System.Drawing.Size(48, 16);
            this.rabNone.TabIndex = 0;
            this.rabNone.TabStop = true;
            this.rabNone.Text = "None";
            this.rabNone.UseVisualStyleBackColor = true;
            this.rabNone.Click += new System.EventHandler(this.HandleRadioButtonClick);
            // 
            // PortBufferingConfigForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mtbSize);
            this.Controls.Add(this.labSizeTitile);
            this.Controls.Add(this.DataFullGroupBox);
            this.Controls.Add(this.mediaGroupBox);
            this.Name = "PortBufferingConfigForm";
            this.Size = new System.Drawing.Size(229, 134);
            this.DataFullGroupBox.ResumeLayout(false);
            this.DataFullGroupBox.PerformLayout();
            this.mediaGroupBox.ResumeLayout(false);
            this.mediaGroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox mediaGroupBox;
        private System.Windows.Forms.RadioButton rabSD;
        private System.Windows.Forms.RadioButton rabRAM;
        private System.Windows.Forms.RadioButton rabNone;
        private System.Windows.Forms.GroupBox DataFullGroupBox;
        private System.Windows.Forms.RadioButton rabOverwrite;
        private System.Windows.Forms.RadioButton rabStop;
        private System.Windows.Forms.Label labSizeTitile;
        private SelbeVex.MaskedTextBox mtbSize;
    }
}
