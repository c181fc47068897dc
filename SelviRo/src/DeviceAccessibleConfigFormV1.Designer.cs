namespace SelviRo
{
    partial class DeviceAccessibleConfigFormV1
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
        /// 此為設計工具支援所需的方法 - 請勿使用程式碼編輯器   
        /// 修改這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            SelbeVex.SelnoviaDataNode selnoviaDataNode1 = new SelbeVex.SelnoviaDataNode();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeviceAccessibleConfigFormV1));
            SelbeVex.SelnoviaDataNode selnoviaDataNode2 = new SelbeVex.SelnoviaDataNode();
            SelbeVex.SelnoviaDataNode selnoviaDataNode3 = new SelbeVex.SelnoviaDataNode();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.cbIP = new System.Windows.Forms.CheckBox();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.SuspendLayout();
            // 
            // radioButton2
            // 
            this.radioButton2.Size = new System.Drawing.Size(197, 24);
            // 
            // radioButton1
            // 
            this.radioButton1.Size = new System.Drawing.Size(197, 24);
            // 
            // groupBox1
            // 
            this.groupBox1.Size = new System.Drawing.Size(197, 284);
            // 
            // groupBox2
            // 
            this.groupBox2.Size = new System.Drawing.Size(214, 362);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.groupBox4);
            this.groupBox3.Location = new System.Drawing.Point(234, 3);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(200, 78);
            this.groupBox3.TabIndex = 13;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Configuration Accessible Setting";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.cbIP);
            this.groupBox4.Location = new System.Drawing.Point(6, 21);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(188, 48);
            this.groupBox4.TabIndex = 0;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Only allow to Configurate";
            // 
            // cbIP
            // 
            this.cbIP.AutoSize = true;
            this.cbIP.Location = new System.Drawing.Point(6, 21);
            this.cbIP.Name = "cbIP";
            this.cbIP.Size = new System.Drawing.Size(77, 16);
            this.cbIP.TabIndex = 0;
            this.cbIP.Text = "checkBox1";
            this.cbIP.UseVisualStyleBackColor = true;
            this.cbIP.CheckedChanged += new System.EventHandler(this.cbIP_CheckedChanged);
            // 
            // DeviceAccessibleConfigFormV1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.Controls.Add(this.groupBox3);
            selnoviaDataNode1.ChildNodes = new System.Collections.ArrayList();
            selnoviaDataNode1.FileName = null;
            selnoviaDataNode1.NodeName = "LanguageConfig";
            selnoviaDataNode1.Text = null;
            this.LanguageDataNode = selnoviaDataNode1;
            selnoviaDataNode2.ChildNodes = new System.Collections.ArrayList();
            selnoviaDataNode2.FileName = null;
            selnoviaDataNode2.NodeName = "LayoutConfiguration";
            selnoviaDataNode2.Text = null;
            this.LayoutDataNode = selnoviaDataNode2;
            this.Name = "DeviceAccessibleConfigFormV1";
            selnoviaDataNode3.ChildNodes = new System.Collections.ArrayList();
            selnoviaDataNode3.FileName = null;
            selnoviaDataNode3.NodeName = "ResourceConfiguration";
            selnoviaDataNode3.Text = null;
            this.ResourceDataNode = selnoviaDataNode3;
            this.Size = new System.Drawing.Size(440, 369);
            this.Controls.SetChildIndex(this.groupBox3, 0);
            this.Controls.SetChildIndex(this.groupBox2, 0);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.CheckBox cbIP;
    }
}
