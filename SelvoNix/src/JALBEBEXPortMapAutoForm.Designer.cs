namespace SelvoNix
{
    partial class JALBEBEXPortMapAutoForm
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btClearAll = new System.Windows.Forms.Button();
            this.btSelectAll = new System.Windows.Forms.Button();
            this.tbMessage = new System.Windows.Forms.TextBox();
            this.btClose = new System.Windows.Forms.Button();
            this.btMap = new System.Windows.Forms.Button();
            this.listView1 = new System.Windows.Forms.ListView();
            this.chSelect = new System.Windows.Forms.ColumnHeader();
            this.chDeviceIP1 = new System.Windows.Forms.ColumnHeader();
            this.chDeviceIP2 = new System.Windows.Forms.ColumnHeader();
            this.chDevicePort = new System.Windows.Forms.ColumnHeader();
            this.chSystemPort = new System.Windows.Forms.ColumnHeader();
            this.label1 = new System.Windows.Forms.Label();
            this.tbType = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cbStartPortIndex = new System.Windows.Forms.ComboBox();
            this.chMode = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // btClearAll
            // 
            this.btClearAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btClearAll.AutoSize = true;
            this.btClearAll.Location = new System.Drawing.Point(97, 209);
            this.btClearAll.Name = "btClearAll";
            this.btClearAll.Size = new System.Drawing.Size(79, 23);
            this.btClearAll.TabIndex = 3;
            this.btClearAll.Text = "Clear All";
            this.btClearAll.UseVisualStyleBackColor = true;
            this.btClearAll.Click += new System.EventHandler(this.btClearAll_Click);
            // 
            // btSelectAll
            // 
            this.btSelectAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btSelectAll.AutoSize = true;
            this.btSelectAll.Location = new System.Drawing.Point(12, 209);
            this.btSelectAll.Name = "btSelectAll";
            this.btSelectAll.Size = new System.Drawing.Size(79, 23);
            this.btSelectAll.TabIndex = 2;
            this.btSelectAll.Text = "Select All";
            this.btSelectAll.UseVisualStyleBackColor = true;
            this.btSelectAll.Click += new System.EventHandler(this.btSelectAll_Click);
            // 
            // tbMessage
            // 
            this.tbMessage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tbMessage.Location = new System.Drawing.Point(12, 238);
            this.tbMessage.Multiline = true;
            this.tbMessage.Name = "tbMessage";
            this.tbMessage.ReadOnly = true;
            this.tbMessage.Size = new System.Drawing.Size(568, 88);
            this.tbMessage.TabIndex = 9;
            this.tbMessage.TabStop = false;
            // 
            // btClose
            // 
            this.btClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btClose.AutoSize = true;
            this.btClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btClose.Location = new System.Drawing.Point(501, 209);
            this.btClose.Name = "btClose";
            this.btClose.Size = new System.Drawing.Size(79, 23);
            this.btClose.TabIndex = 5;
            this.btClose.Text = "Close";
            this.btClose.UseVisualStyleBackColor = true;
            this.btClose.Click += new System.EventHandler(this.btClose_Click);
            // 
            // btMap
            // 
            this.btMap.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btMap.AutoSize = true;
            this.btMap.Location = new System.Drawing.Point(357, 209);
            this.btMap.Name = "btMap";
            this.btMap.Size = new System.Drawing.Size(138, 23);
            this.btMap.TabIndex = 4;
            this.btMap.Text = "Map Selected Ports";
            this.btMap.UseVisualStyleBackColor = true;
            this.btMap.Click += new System.EventHandler(this.btMap_Click);
            // 
            // listView1
            // 
            this.listView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.listView1.CheckBoxes = true;
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chSelect,
            this.chDeviceIP1,
            this.chDeviceIP2,
            this.chDevicePort,
            this.chSystemPort});
            this.listView1.FullRowSelect = true;
            this.listView1.Location = new System.Drawing.Point(12, 52);
            this.listView1.MultiSelect = false;
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(568, 151);
            this.listView1.TabIndex = 1;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            this.listView1.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.listView1_ItemChecked);
            // 
            // chSelect
            // 
            this.chSelect.Text = "Select";
            this.chSelect.Width = 45;
            // 
            // chDeviceIP1
            // 
            this.chDeviceIP1.Text = "Address 1";
            this.chDeviceIP1.Width = 140;
            // 
            // chDeviceIP2
            // 
            this.chDeviceIP2.Text = "Address 2";
            this.chDeviceIP2.Width = 140;
            // 
            // chDevicePort
            // 
            this.chDevicePort.Text = "Device Port";
            this.chDevicePort.Width = 83;
            // 
            // chSystemPort
            // 
            this.chSystemPort.Text = "System Port";
            this.chSystemPort.Width = 93;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(88, 12);
            this.label1.TabIndex = 12;
            this.label1.Text = "From System Port";
            // 
            // tbType
            // 
            this.tbType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tbType.Location = new System.Drawing.Point(448, 12);
            this.tbType.Name = "tbType";
            this.tbType.ReadOnly = true;
            this.tbType.Size = new System.Drawing.Size(132, 22);
            this.tbType.TabIndex = 15;
            this.tbType.TabStop = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(378, 15);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(64, 12);
            this.label2.TabIndex = 14;
            this.label2.Text = "Device Type";
            // 
            // cbStartPortIndex
            // 
            this.cbStartPortIndex.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.cbStartPortIndex.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbStartPortIndex.FormattingEnabled = true;
            this.cbStartPortIndex.Location = new System.Drawing.Point(106, 12);
            this.cbStartPortIndex.MaxDropDownItems = 16;
            this.cbStartPortIndex.Name = "cbStartPortIndex";
            this.cbStartPortIndex.Size = new System.Drawing.Size(121, 20);
            this.cbStartPortIndex.TabIndex = 0;
            this.cbStartPortIndex.SelectedIndexChanged += new System.EventHandler(this.cbStartPortIndex_SelectedIndexChanged);
            // 
            // chMode
            // 
            this.chMode.AutoSize = true;
            this.chMode.Location = new System.Drawing.Point(244, 14);
            this.chMode.Name = "chMode";
            this.chMode.Size = new System.Drawing.Size(96, 16);
            this.chMode.TabIndex = 16;
            this.chMode.Text = "RVCOM Mode";
            this.chMode.UseVisualStyleBackColor = true;
            // 
            // JALBEBEXPortMapAutoForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btClose;
            this.ClientSize = new System.Drawing.Size(592, 338);
            this.ControlBox = false;
            this.Controls.Add(this.chMode);
            this.Controls.Add(this.cbStartPortIndex);
            this.Controls.Add(this.tbType);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btClearAll);
            this.Controls.Add(this.btSelectAll);
            this.Controls.Add(this.tbMessage);
            this.Controls.Add(this.btClose);
            this.Controls.Add(this.btMap);
            this.Controls.Add(this.listView1);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "JALBEBEXPortMapAutoForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Batch Automatic Mapping Virtual Com Port";
            this.Load += new System.EventHandler(this.JALBEBEXPortMapAutoForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Button btClearAll;
        private System.Windows.Forms.Button btSelectAll;
        private System.Windows.Forms.TextBox tbMessage;
        private System.Windows.Forms.Button btClose;
        private System.Windows.Forms.Button btMap;
        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbType;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cbStartPortIndex;
        private System.Windows.Forms.ColumnHeader chSelect;
        private System.Windows.Forms.ColumnHeader chDeviceIP1;
        private System.Windows.Forms.ColumnHeader chDeviceIP2;
        private System.Windows.Forms.ColumnHeader chDevicePort;
        private System.Windows.Forms.ColumnHeader chSystemPort;
        private System.Windows.Forms.CheckBox chMode;
    }
}
