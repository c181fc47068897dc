namespace ObdaTia
{
    partial class PortMbusSlaveModeConfigForm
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


        #region Windows Form Designer generated code

        /// <summary> 
        /// 此為設計工具支援所需的方法 - 請勿使用程式碼編輯器修改
        /// 這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.cbMode = new System.Windows.Forms.ComboBox();
            this.gbxSerial = new System.Windows.Forms.GroupBox();
            this.mtbDelayTime = new SelbeVex.MaskedTextBox();
            this.lbDelayTime = new System.Windows.Forms.Label();
            this.mtbFrameBreak = new SelbeVex.MaskedTextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.mtbResponseTimeout = new SelbeVex.MaskedTextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.btScanSlaveID = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lvSlaveID = new System.Windows.Forms.ListView();
            this.chSalveID = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.chSalveDescription = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.chSalveMapID = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.mtbScanTimeout = new SelbeVex.MaskedTextBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label8 = new System.Windows.Forms.Label();
            this.mtbIdMap = new SelbeVex.MaskedTextBox();
            this.mtbSalveId = new SelbeVex.MaskedTextBox();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.gbxSerial.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 25);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(32, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "Mode";
            // 
            // cbMode
            // 
            this.cbMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMode.FormattingEnabled = true;
            this.cbMode.Items.AddRange(new object[] {
            "RTU",
            "ASCII"});
            this.cbMode.Location = new System.Drawing.Point(130, 22);
            this.cbMode.Name = "cbMode";
            this.cbMode.Size = new System.Drawing.Size(107, 20);
            this.cbMode.TabIndex = 0;
            this.cbMode.SelectedIndexChanged += new System.EventHandler(this.cbMode_SelectedIndexChanged);
            // 
            // gbxSerial
            // 
            this.gbxSerial.Controls.Add(this.mtbDelayTime);
            this.gbxSerial.Controls.Add(this.lbDelayTime);
            this.gbxSerial.Controls.Add(this.mtbFrameBreak);
            this.gbxSerial.Controls.Add(this.label6);
            this.gbxSerial.Controls.Add(this.mtbResponseTimeout);
            this.gbxSerial.Controls.Add(this.cbMode);
            this.gbxSerial.Controls.Add(this.label1);
            this.gbxSerial.Controls.Add(this.label2);
            this.gbxSerial.Location = new System.Drawing.Point(5, 4);
            this.gbxSerial.Name = "gbxSerial";
            this.gbxSerial.Size = new System.Drawing.Size(259, 140);
            this.gbxSerial.TabIndex = 0;
            this.gbxSerial.TabStop = false;
            this.gbxSerial.Text = "Serial Setting";
            // 
            // mtbDelayTime
            // 
            this.mtbDelayTime.AllowNullValue = false;
            this.mtbDelayTime.AutoResetDefaultValue = true;
            this.mtbDelayTime.ClearOnEsc = true;
            this.mtbDelayTime.DefaultValue = "0";
            this.mtbDelayTime.EventOnEnter = false;
            this.mtbDelayTime.Location = new System.Drawing.Point(130, 105);
            this.mtbDelayTime.Masked = SelbeVex.DataMask.Integer;
            this.mtbDelayTime.MaximumValue = 60000;
            this.mtbDelayTime.MaxLength = 5;
            this.mtbDelayTime.MinimumValue = 0;
            this.mtbDelayTime.Name = "mtbDelayTime";
            this.mtbDelayTime.Size = new System.Drawing.Size(107, 22);
            this.mtbDelayTime.TabIndex = 3;
            this.mtbDelayTime.TextChanged += new System.EventHandler(this.HandleFormDataChanged);
            // 
            // lbDelayTime
            // 
            this.lbDelayTime.AutoSize = true;
            this.lbDelayTime.Location = new System.Drawing.Point(8, 108);
            this.lbDelayTime.Name = "lbDelayTime";
            this.lbDelayTime.Size = new System.Drawing.Size(80, 12);
            this.lbDelayTime.TabIndex = 9;
            this.lbDelayTime.Text = "Delay Time(ms)";
            // 
            // mtbFrameBreak
            // 
            this.mtbFrameBreak.AllowNullValue = false;
            this.mtbFrameBreak.AutoResetDefaultValue = true;
            this.mtbFrameBreak.ClearOnEsc = true;
            this.mtbFrameBreak.DefaultValue = "1000";
            this.mtbFrameBreak.EventOnEnter = false;
            this.mtbFrameBreak.Location = new System.Drawing.Point(130, 78);
            this.mtbFrameBreak.Masked = SelbeVex.DataMask.Integer;
            this.mtbFrameBreak.MaximumValue = 65535;
            this.mtbFrameBreak.MaxLength = 5;
            this.mtbFrameBreak.MinimumValue = 10;
            this.mtbFrameBreak.Name = "mtbFrameBreak";
            this.mtbFrameBreak.Size = new System.Drawing.Size(107, 22);
            this.mtbFrameBreak.TabIndex = 2;
            this.mtbFrameBreak.TextChanged += new System.EventHandler(this.mtbFrameBreak_TextChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(8, 81);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(86, 12);
            this.label6.TabIndex = 8;
            this.label6.Text = "Frame Break(ms)";
            // 
            // mtbResponseTimeout
            // 
            this.mtbResponseTimeout.AllowNullValue = false;
            this.mtbResponseTimeout.AutoResetDefaultValue = true;
            this.mtbResponseTimeout.ClearOnEsc = false;
            this.mtbResponseTimeout.DefaultValue = "1000";
            this.mtbResponseTimeout.EventOnEnter = false;
            this.mtbResponseTimeout.Location = new System.Drawing.Point(130, 50);
            this.mtbResponseTimeout.Masked = SelbeVex.DataMask.Integer;
            this.mtbResponseTimeout.MaximumValue = 65535;
            this.mtbResponseTimeout.MaxLength = 5;
            this.mtbResponseTimeout.MinimumValue = 10;
            this.mtbResponseTimeout.Name = "mtbResponseTimeout";
            this.mtbResponseTimeout.Size = new System.Drawing.Size(107, 22);
            this.mtbResponseTimeout.TabIndex = 1;
            this.mtbResponseTimeout.TextChanged += new System.EventHandler(this.mtbResponseTimeout_TextChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 53);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(119, 12);
            this.label2.TabIndex = 7;
            this.label2.Text = "Response Timeouts (ms)";
            // 
            // btScanSlaveID
            // 
            this.btScanSlaveID.AutoSize = true;
            this.btScanSlaveID.Location = new System.Drawing.Point(6, 19);
            this.btScanSlaveID.Name = "btScanSlaveID";
            this.btScanSlaveID.Size = new System.Drawing.Size(88, 23);
            this.btScanSlaveID.TabIndex = 0;
            this.btScanSlaveID.Text = "Scan Slave ID";
            this.btScanSlaveID.UseVisualStyleBackColor = true;
            this.btScanSlaveID.Click += new System.EventHandler(this.btScanSlaveID_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lvSlaveID);
            this.groupBox1.Controls.Add(this.mtbScanTimeout);
            this.groupBox1.Controls.Add(this.groupBox3);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.btScanSlaveID);
            this.groupBox1.Location = new System.Drawing.Point(270, 5);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(280, 304);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Slave ID Information";
            // 
            // lvSlaveID
            // 
            this.lvSlaveID.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chSalveID,
            this.chSalveDescription,
            this.chSalveMapID});
            this.lvSlaveID.FullRowSelect = true;
            this.lvSlaveID.Location = new System.Drawing.Point(6, 145);
            this.lvSlaveID.MultiSelect = false;
            this.lvSlaveID.Name = "lvSlaveID";
            this.lvSlaveID.Size = new System.Drawing.Size(269, 153);
            this.lvSlaveID.TabIndex = 2;
            this.lvSlaveID.UseCompatibleStateImageBehavior = false;
            this.lvSlaveID.View = System.Windows.Forms.View.Details;
            this.lvSlaveID.SelectedIndexChanged += new System.EventHandler(this.lvSlaveID_SelectedIndexChanged);
            // 
            // chSalveID
            // 
            this.chSalveID.Text = "ID";
            this.chSalveID.Width = 40;
            // 
            // chSalveDescription
            // 
            this.chSalveDescription.Text = "Description";
            this.chSalveDescription.Width = 150;
            // 
            // chSalveMapID
            // 
            this.chSalveMapID.Text = "Map ID";
            // 
            // mtbScanTimeout
            // 
            this.mtbScanTimeout.AllowNullValue = false;
            this.mtbScanTimeout.AutoResetDefaultValue = true;
            this.mtbScanTimeout.ClearOnEsc = false;
            this.mtbScanTimeout.DefaultValue = "60";
            this.mtbScanTimeout.EventOnEnter = false;
            this.mtbScanTimeout.Location = new System.Drawing.Point(213, 21);
            this.mtbScanTimeout.Masked = SelbeVex.DataMask.Integer;
            this.mtbScanTimeout.MaximumValue = 65535;
            this.mtbScanTimeout.MaxLength = 5;
            this.mtbScanTimeout.MinimumValue = 10;
            this.mtbScanTimeout.Name = "mtbScanTimeout";
            this.mtbScanTimeout.Size = new System.Drawing.Size(43, 22);
            this.mtbScanTimeout.TabIndex = 1;
            this.mtbScanTimeout.TextChanged += new System.EventHandler(this.mtbScanTimeout_TextChanged);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label8);
            this.groupBox3.Controls.Add(this.mtbIdMap);
            this.groupBox3.Controls.Add(this.mtbSalveId);
            this.groupBox3.Controls.Add(this.btnDelete);
            this.groupBox3.Controls.Add(this.btnAdd);
            this.groupBox3.Controls.Add(this.textBox1);
            this.groupBox3.Controls.Add(this.label5);
            this.groupBox3.Controls.Add(this.label4);
            this.groupBox3.Location = new System.Drawing.Point(6, 49);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(269, 90);
            this.groupBox3.TabIndex = 8;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Manual Slave ID Control";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(196, 15);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(41, 12);
            this.label8.TabIndex = 6;
            this.label8.Text = "Map ID";
            // 
            // mtbIdMap
            // 
            this.mtbIdMap.AllowNullValue = true;
            this.mtbIdMap.AutoResetDefaultValue = false;
            this.mtbIdMap.ClearOnEsc = false;
            this.mtbIdMap.DefaultValue = "";
            this.mtbIdMap.EventOnEnter = false;
            this.mtbIdMap.Location = new System.Drawing.Point(198, 34);
            this.mtbIdMap.Masked = SelbeVex.DataMask.Integer;
            this.mtbIdMap.MaximumValue = 255;
            this.mtbIdMap.MaxLength = 3;
            this.mtbIdMap.MinimumValue = 1;
            this.mtbIdMap.Name = "mtbIdMap";
            this.mtbIdMap.Size = new System.Drawing.Size(48, 22);
            this.mtbIdMap.TabIndex = 2;
            this.mtbIdMap.TextChanged += new System.EventHandler(this.mtbSalveId_TextChanged);
            // 
            // mtbSalveId
            // 
            this.mtbSalveId.AllowNullValue = true;
            this.mtbSalveId.AutoResetDefaultValue = false;
            this.mtbSalveId.ClearOnEsc = false;
            this.mtbSalveId.DefaultValue = "";
            this.mtbSalveId.EventOnEnter = false;
            this.mtbSalveId.Location = new System.Drawing.Point(6, 34);
            this.mtbSalveId.Masked = SelbeVex.DataMask.Integer;
            this.mtbSalveId.MaximumValue = 255;
            this.mtbSalveId.MaxLength = 3;
            this.mtbSalveId.MinimumValue = 1;
            this.mtbSalveId.Name = "mtbSalveId";
            this.mtbSalveId.Size = new System.Drawing.Size(38, 22);
            this.mtbSalveId.TabIndex = 0;
            this.mtbSalveId.TextChanged += new System.EventHandler(this.mtbSalveId_TextChanged);
            // 
            // btnDelete
            // 
            this.btnDelete.AutoSize = true;
            this.btnDelete.Enabled = false;
            this.btnDelete.Location = new System.Drawing.Point(77, 61);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(65, 23);
            this.btnDelete.TabIndex = 4;
            this.btnDelete.Text = "Delete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.AutoSize = true;
            this.btnAdd.Enabled = false;
            this.btnAdd.Location = new System.Drawing.Point(6, 61);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(65, 23);
            this.btnAdd.TabIndex = 3;
            this.btnAdd.Text = "Add";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(64, 34);
            this.textBox1.MaxLength = 31;
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(118, 22);
            this.textBox1.TabIndex = 1;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(62, 15);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(58, 12);
            this.label5.TabIndex = 2;
            this.label5.Text = "Description";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 15);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(17, 12);
            this.label4.TabIndex = 0;
            this.label4.Text = "ID";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(109, 24);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(98, 12);
            this.label3.TabIndex = 5;
            this.label3.Text = "Scan Timeouts (sec)";
            // 
            // PortMbusSlaveModeConfigForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.gbxSerial);
            this.Name = "PortMbusSlaveModeConfigForm";
            this.Size = new System.Drawing.Size(555, 312);
            this.gbxSerial.ResumeLayout(false);
            this.gbxSerial.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbMode;
        private System.Windows.Forms.GroupBox gbxSerial;
        private System.Windows.Forms.Button btScanSlaveID;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button btnDelete;
        private SelbeVex.MaskedTextBox mtbResponseTimeout;
        private SelbeVex.MaskedTextBox mtbScanTimeout;
        private SelbeVex.MaskedTextBox mtbSalveId;
        private SelbeVex.MaskedTextBox mtbFrameBreak;
        private System.Windows.Forms.Label label6;
        private SelbeVex.MaskedTextBox mtbIdMap;
        private System.Windows.Forms.Label label8;
        private SelbeVex.MaskedTextBox mtbDelayTime;
        private System.Windows.Forms.Label lbDelayTime;
        private System.Windows.Forms.ListView lvSlaveID;
        private System.Windows.Forms.ColumnHeader chSalveID;
        private System.Windows.Forms.ColumnHeader chSalveDescription;
        private System.Windows.Forms.ColumnHeader chSalveMapID;


    }
}
