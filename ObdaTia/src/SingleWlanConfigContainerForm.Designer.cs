namespace ObdaTia
{
    partial class SingleWlanConfigContainerForm
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.tpWlanBasic = new System.Windows.Forms.TabPage();
            this.tpWlanAuthentication = new System.Windows.Forms.TabPage();
            this.tpWlanAdvanced = new System.Windows.Forms.TabPage();
            this.tabControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tpWlanBasic);
            this.tabControl1.Controls.Add(this.tpWlanAuthentication);
            this.tabControl1.Controls.Add(this.tpWlanAdvanced);
            this.tabControl1.Controls.SetChildIndex(this.tpWlanAdvanced, 0);
            this.tabControl1.Controls.SetChildIndex(this.tpWlanAuthentication, 0);
            this.tabControl1.Controls.SetChildIndex(this.tpWlanBasic, 0);
            // 
            // tpWlanBasic
            // 
            this.tpWlanBasic.Location = new System.Drawing.Point(4, 21);
            this.tpWlanBasic.Name = "tpWlanBasic";
            this.tpWlanBasic.Size = new System.Drawing.Size(584, 374);
            this.tpWlanBasic.TabIndex = 1;
            this.tpWlanBasic.Text = "Wireless Basic";
            this.tpWlanBasic.UseVisualStyleBackColor = true;
            // 
            // tpWlanAuthentication
            // 
            this.tpWlanAuthentication.Location = new System.Drawing.Point(4, 21);
            this.tpWlanAuthentication.Name = "tpWlanAuthentication";
            this.tpWlanAuthentication.Size = new System.Drawing.Size(584, 374);
            this.tpWlanAuthentication.TabIndex = 2;
            this.tpWlanAuthentication.Text = "Wireless Authentication";
            this.tpWlanAuthentication.UseVisualStyleBackColor = true;
            // 
            // tpWlanAdvanced
            // 
            this.tpWlanAdvanced.Location = new System.Drawing.Point(4, 21);
            this.tpWlanAdvanced.Name = "tpWlanAdvanced";
            this.tpWlanAdvanced.Size = new System.Drawing.Size(584, 374);
            this.tpWlanAdvanced.TabIndex = 3;
            this.tpWlanAdvanced.Text = "Wireless Advanced";
            this.tpWlanAdvanced.UseVisualStyleBackColor = true;
            // 
            // SingleWlanConfigContainerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.Name = "SingleWlanConfigContainerForm";
            this.tabControl1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        protected System.Windows.Forms.TabPage tpWlanBasic;
        protected System.Windows.Forms.TabPage tpWlanAuthentication;
        protected System.Windows.Forms.TabPage tpWlanAdvanced;
    }
}
