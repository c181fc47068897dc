namespace SelvoNix
{
	partial class DebugRuntimeStatisticsForm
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

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tpDeviceManager = new System.Windows.Forms.TabPage();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.lvFoundDevices = new System.Windows.Forms.ListView();
			this.typeName = new System.Windows.Forms.ColumnHeader();
			this.deviceName = new System.Windows.Forms.ColumnHeader();
			this.ip1 = new System.Windows.Forms.ColumnHeader();
			this.ip2 = new System.Windows.Forms.ColumnHeader();
			this.tpFavoriteManager = new System.Windows.Forms.TabPage();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.lvFavoriteDevices = new System.Windows.Forms.ListView();
			this.fmDeviceType = new System.Windows.Forms.ColumnHeader();
			this.fmDeviceName = new System.Windows.Forms.ColumnHeader();
			this.fmGroup = new System.Windows.Forms.ColumnHeader();
			this.fmIP1 = new System.Windows.Forms.ColumnHeader();
			this.fmIP2 = new System.Windows.Forms.ColumnHeader();
			this.tpDeviceTracker = new System.Windows.Forms.TabPage();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.lvTrackingDevices = new System.Windows.Forms.ListView();
			this.dtTypeName = new System.Windows.Forms.ColumnHeader();
			this.dtDeviceName = new System.Windows.Forms.ColumnHeader();
			this.dtStatus = new System.Windows.Forms.ColumnHeader();
			this.dtIP1 = new System.Windows.Forms.ColumnHeader();
			this.dtIP2 = new System.Windows.Forms.ColumnHeader();
			this.tpSocketDispatcher = new System.Windows.Forms.TabPage();
			this.btSDPageRefresh = new System.Windows.Forms.Button();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.lvSelectedSockets = new System.Windows.Forms.ListView();
			this.sdSocket = new System.Windows.Forms.ColumnHeader();
			this.sdProtocol = new System.Windows.Forms.ColumnHeader();
			this.sdLocalPort = new System.Windows.Forms.ColumnHeader();
			this.sdTypeName = new System.Windows.Forms.ColumnHeader();
			this.sdDeviceName = new System.Windows.Forms.ColumnHeader();
			this.sdIP1 = new System.Windows.Forms.ColumnHeader();
			this.sdIP2 = new System.Windows.Forms.ColumnHeader();
			this.tpTreeView = new System.Windows.Forms.TabPage();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.button1 = new System.Windows.Forms.Button();
			this.groupBox5 = new System.Windows.Forms.GroupBox();
			this.lvTreeViewImages = new System.Windows.Forms.ListView();
			this.tvImageName = new System.Windows.Forms.ColumnHeader();
			this.tvImageIndex = new System.Windows.Forms.ColumnHeader();
			this.tabControl1.SuspendLayout();
			this.tpDeviceManager.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.tpFavoriteManager.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.tpDeviceTracker.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.tpSocketDispatcher.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.tpTreeView.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.groupBox5.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tpDeviceManager);
			this.tabControl1.Controls.Add(this.tpFavoriteManager);
			this.tabControl1.Controls.Add(this.tpDeviceTracker);
			this.tabControl1.Controls.Add(this.tpSocketDispatcher);
			this.tabControl1.Controls.Add(this.tpTreeView);
			this.tabControl1.Location = new System.Drawing.Point(12, 12);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(768, 542);
			this.tabControl1.TabIndex = 0;
			// 
			// tpDeviceManager
			// 
			this.tpDeviceManager.Controls.Add(this.groupBox1);
			this.tpDeviceManager.Location = new System.Drawing.Point(4, 21);
			this.tpDeviceManager.Name = "tpDeviceManager";
			this.tpDeviceManager.Padding = new System.Windows.Forms.Padding(3);
			this.tpDeviceManager.Size = new System.Drawing.Size(760, 517);
			this.tpDeviceManager.TabIndex = 0;
			this.tpDeviceManager.Text = "Device Manager";
			this.tpDeviceManager.UseVisualStyleBackColor = true;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.lvFoundDevices);
			this.groupBox1.Location = new System.Drawing.Point(6, 6);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(748, 297);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Found Devices";
			// 
			// lvFoundDevices
			// 
			this.lvFoundDevices.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.typeName,
				this.deviceName,
				this.ip1,
				this.ip2});
			this.lvFoundDevices.FullRowSelect = true;
			this.lvFoundDevices.Location = new System.Drawing.Point(6, 21);
			this.lvFoundDevices.MultiSelect = false;
			this.lvFoundDevices.Name = "lvFoundDevices";
			this.lvFoundDevices.Size = new System.Drawing.Size(736, 270);
			this.lvFoundDevices.TabIndex = 0;
			this.lvFoundDevices.UseCompatibleStateImageBehavior = false;
			this.lvFoundDevices.View = System.Windows.Forms.View.Details;
			// 
			// typeName
			// 
			this.typeName.Text = "Type Name";
			this.typeName.Width = 134;
			// 
			// deviceName
			// 
			this.deviceName.Text = "Device Name";
			this.deviceName.Width = 161;
			// 
			// ip1
			// 
			this.ip1.Text = "IP 1";
			this.ip1.Width = 114;
			// 
			// ip2
			// 
			this.ip2.Text = "IP 2";
			this.ip2.Width = 110;
			// 
			// tpFavoriteManager
			// 
			this.tpFavoriteManager.Controls.Add(this.groupBox4);
			this.tpFavoriteManager.Location = new System.Drawing.Point(4, 21);
			this.tpFavoriteManager.Name = "tpFavoriteManager";
			this.tpFavoriteManager.Padding = new System.Windows.Forms.Padding(3);
			this.tpFavoriteManager.Size = new System.Drawing.Size(760, 517);
			this.tpFavoriteManager.TabIndex = 1;
			this.tpFavoriteManager.Text = "Favorite Manager";
			this.tpFavoriteManager.UseVisualStyleBackColor = true;
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add(this.lvFavoriteDevices);
			this.groupBox4.Location = new System.Drawing.Point(6, 6);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(748, 298);
			this.groupBox4.TabIndex = 0;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "Favorite Devices";
			// 
			// lvFavoriteDevices
			// 
			this.lvFavoriteDevices.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.fmDeviceType,
				this.fmDeviceName,
				this.fmGroup,
				this.fmIP1,
				this.fmIP2});
			this.lvFavoriteDevices.FullRowSelect = true;
			this.lvFavoriteDevices.Location = new System.Drawing.Point(6, 21);
			this.lvFavoriteDevices.MultiSelect = false;
			this.lvFavoriteDevices.Name = "lvFavoriteDevices";
			this.lvFavoriteDevices.Size = new System.Drawing.Size(736, 271);
			this.lvFavoriteDevices.TabIndex = 0;
			this.lvFavoriteDevices.UseCompatibleStateImageBehavior = false;
			this.lvFavoriteDevices.View = System.Windows.Forms.View.Details;
			// 
			// fmDeviceType
			// 
			this.fmDeviceType.Text = "Device Type";
			this.fmDeviceType.Width = 100;
			// 
			// fmDeviceName
			// 
			this.fmDeviceName.Text = "Device Name";
			this.fmDeviceName.Width = 121;
			// 
			// fmGroup
			// 
			this.fmGroup.Text = "Group Name";
			this.fmGroup.Width = 86;
			// 
			// fmIP1
			// 
			this.fmIP1.Text = "IP 1";
			this.fmIP1.Width = 83;
			// 
			// fmIP2
			// 
			this.fmIP2.Text = "IP 2";
			this.fmIP2.Width = 81;
			// 
			// tpDeviceTracker
			// 
			this.tpDeviceTracker.Controls.Add(this.groupBox2);
			this.tpDeviceTracker.Location = new System.Drawing.Point(4, 21);
			this.tpDeviceTracker.Name = "tpDeviceTracker";
			this.tpDeviceTracker.Size = new System.Drawing.Size(760, 517);
			this.tpDeviceTracker.TabIndex = 2;
			this.tpDeviceTracker.Text = "Device Tracker";
			this.tpDeviceTracker.UseVisualStyleBackColor = true;
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.lvTrackingDevices);
			this.groupBox2.Location = new System.Drawing.Point(3, 3);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(754, 371);
			this.groupBox2.TabIndex = 0;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Tracking Devices";
			// 
			// lvTrackingDevices
			// 
			this.lvTrackingDevices.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.dtTypeName,
				this.dtDeviceName,
				this.dtStatus,
				this.dtIP1,
				this.dtIP2});
			this.lvTrackingDevices.FullRowSelect = true;
			this.lvTrackingDevices.Location = new System.Drawing.Point(6, 21);
			this.lvTrackingDevices.MultiSelect = false;
			this.lvTrackingDevices.Name = "lvTrackingDevices";
			this.lvTrackingDevices.Size = new System.Drawing.Size(742, 344);
			this.lvTrackingDevices.TabIndex = 0;
			this.lvTrackingDevices.UseCompatibleStateImageBehavior = false;
			this.lvTrackingDevices.View = System.Windows.Forms.View.Details;
			// 
			// dtTypeName
			// 
			this.dtTypeName.Text = "Type Name";
			this.dtTypeName.Width = 106;
			// 
			// dtDeviceName
			// 
			this.dtDeviceName.Text = "Device Name";
			this.dtDeviceName.Width = 151;
			// 
			// dtStatus
			// 
			this.dtStatus.Text = "Status";
			this.dtStatus.Width = 159;
			// 
			// dtIP1
			// 
			this.dtIP1.Text = "IP 1";
			this.dtIP1.Width = 89;
			// 
			// dtIP2
			// 
			this.dtIP2.Text = "IP 2";
			this.dtIP2.Width = 87;
			// 
			// tpSocketDispatcher
			// 
			this.tpSocketDispatcher.Controls.Add(this.btSDPageRefresh);
			this.tpSocketDispatcher.Controls.Add(this.groupBox3);
			this.tpSocketDispatcher.Location = new System.Drawing.Point(4, 21);
			this.tpSocketDispatcher.Name = "tpSocketDispatcher";
			this.tpSocketDispatcher.Size = new System.Drawing.Size(760, 517);
			this.tpSocketDispatcher.TabIndex = 3;
			this.tpSocketDispatcher.Text = "Socket Dispatcher";
			this.tpSocketDispatcher.UseVisualStyleBackColor = true;
			// 
			// btSDPageRefresh
			// 
			this.btSDPageRefresh.Location = new System.Drawing.Point(682, 380);
			this.btSDPageRefresh.Name = "btSDPageRefresh";
			this.btSDPageRefresh.Size = new System.Drawing.Size(75, 23);
			this.btSDPageRefresh.TabIndex = 2;
			this.btSDPageRefresh.Text = "Refresh";
			this.btSDPageRefresh.UseVisualStyleBackColor = true;
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.lvSelectedSockets);
			this.groupBox3.Location = new System.Drawing.Point(6, 3);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(754, 371);
			this.groupBox3.TabIndex = 1;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Selected Sockets";
			// 
			// lvSelectedSockets
			// 
			this.lvSelectedSockets.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.sdSocket,
				this.sdProtocol,
				this.sdLocalPort,
				this.sdTypeName,
				this.sdDeviceName,
				this.sdIP1,
				this.sdIP2});
			this.lvSelectedSockets.FullRowSelect = true;
			this.lvSelectedSockets.Location = new System.Drawing.Point(9, 12);
			this.lvSelectedSockets.MultiSelect = false;
			this.lvSelectedSockets.Name = "lvSelectedSockets";
			this.lvSelectedSockets.Size = new System.Drawing.Size(742, 344);
			this.lvSelectedSockets.TabIndex = 0;
			this.lvSelectedSockets.UseCompatibleStateImageBehavior = false;
			this.lvSelectedSockets.View = System.Windows.Forms.View.Details;
			// 
			// sdSocket
			// 
			this.sdSocket.Text = "Socket";
			this.sdSocket.Width = 78;
			// 
			// sdProtocol
			// 
			this.sdProtocol.Text = "Protocol";
			this.sdProtocol.Width = 61;
			// 
			// sdLocalPort
			// 
			this.sdLocalPort.Text = "Local Port";
			this.sdLocalPort.Width = 105;
			// 
			// sdTypeName
			// 
			this.sdTypeName.Text = "Type Name";
			this.sdTypeName.Width = 109;
			// 
			// sdDeviceName
			// 
			this.sdDeviceName.Text = "Device Name";
			this.sdDeviceName.Width = 151;
			// 
			// sdIP1
			// 
			this.sdIP1.Text = "IP 1";
			this.sdIP1.Width = 89;
			// 
			// sdIP2
			// 
			this.sdIP2.Text = "IP 2";
			this.sdIP2.Width = 87;
			// 
			// tpTreeView
			// 
			this.tpTreeView.Controls.Add(this.pictureBox1);
			this.tpTreeView.Controls.Add(this.button1);
			this.tpTreeView.Controls.Add(this.groupBox5);
			this.tpTreeView.Location = new System.Drawing.Point(4, 21);
			this.tpTreeView.Name = "tpTreeView";
			this.tpTreeView.Size = new System.Drawing.Size(760, 517);
			this.tpTreeView.TabIndex = 4;
			this.tpTreeView.Text = "Selnovia TreeView";
			this.tpTreeView.UseVisualStyleBackColor = true;
			// 
			// pictureBox1
			// 
			this.pictureBox1.Location = new System.Drawing.Point(3, 364);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(121, 108);
			this.pictureBox1.TabIndex = 2;
			this.pictureBox1.TabStop = false;
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(676, 364);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(75, 23);
			this.button1.TabIndex = 1;
			this.button1.Text = "Refresh";
			this.button1.UseVisualStyleBackColor = true;
			// 
			// groupBox5
			// 
			this.groupBox5.Controls.Add(this.lvTreeViewImages);
			this.groupBox5.Location = new System.Drawing.Point(3, 3);
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.Size = new System.Drawing.Size(754, 355);
			this.groupBox5.TabIndex = 0;
			this.groupBox5.TabStop = false;
			this.groupBox5.Text = "TreeView Images";
			// 
			// lvTreeViewImages
			// 
			this.lvTreeViewImages.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.tvImageName,
				this.tvImageIndex});
			this.lvTreeViewImages.FullRowSelect = true;
			this.lvTreeViewImages.Location = new System.Drawing.Point(6, 21);
			this.lvTreeViewImages.MultiSelect = false;
			this.lvTreeViewImages.Name = "lvTreeViewImages";
			this.lvTreeViewImages.Size = new System.Drawing.Size(742, 328);
			this.lvTreeViewImages.TabIndex = 0;
			this.lvTreeViewImages.UseCompatibleStateImageBehavior = false;
			this.lvTreeViewImages.View = System.Windows.Forms.View.Details;
			// 
			// tvImageName
			// 
			this.tvImageName.Text = "Name";
			this.tvImageName.Width = 442;
			// 
			// tvImageIndex
			// 
			this.tvImageIndex.Text = "Index";
			// 
			// DebugRuntimeStatisticsForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(792, 566);
			this.Controls.Add(this.tabControl1);
			this.Name = "DebugRuntimeStatisticsForm";
			this.Text = "DebugRuntimeStatisticsForm";
			this.tabControl1.ResumeLayout(false);
			this.tpDeviceManager.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.tpFavoriteManager.ResumeLayout(false);
			this.groupBox4.ResumeLayout(false);
			this.tpDeviceTracker.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.tpSocketDispatcher.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.tpTreeView.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.groupBox5.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tpDeviceManager;
		private System.Windows.Forms.TabPage tpFavoriteManager;
		private System.Windows.Forms.TabPage tpDeviceTracker;
		private System.Windows.Forms.TabPage tpSocketDispatcher;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.ListView lvFoundDevices;
		private System.Windows.Forms.ColumnHeader typeName;
		private System.Windows.Forms.ColumnHeader deviceName;
		private System.Windows.Forms.ColumnHeader ip1;
		private System.Windows.Forms.ColumnHeader ip2;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.ListView lvTrackingDevices;
		private System.Windows.Forms.ColumnHeader dtTypeName;
		private System.Windows.Forms.ColumnHeader dtDeviceName;
		private System.Windows.Forms.ColumnHeader dtIP1;
		private System.Windows.Forms.ColumnHeader dtIP2;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.ListView lvSelectedSockets;
		private System.Windows.Forms.ColumnHeader sdTypeName;
		private System.Windows.Forms.ColumnHeader sdDeviceName;
		private System.Windows.Forms.ColumnHeader sdIP1;
		private System.Windows.Forms.ColumnHeader sdIP2;
		private System.Windows.Forms.ColumnHeader sdSocket;
		private System.Windows.Forms.ColumnHeader sdProtocol;
		private System.Windows.Forms.ColumnHeader sdLocalPort;
		private System.Windows.Forms.Button btSDPageRefresh;
		private System.Windows.Forms.TabPage tpTreeView;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.ListView lvFavoriteDevices;
		private System.Windows.Forms.ColumnHeader fmDeviceType;
		private System.Windows.Forms.ColumnHeader fmDeviceName;
		private System.Windows.Forms.ColumnHeader fmGroup;
		private System.Windows.Forms.ColumnHeader fmIP1;
		private System.Windows.Forms.ColumnHeader fmIP2;
		private System.Windows.Forms.GroupBox groupBox5;
		private System.Windows.Forms.ListView lvTreeViewImages;
		private System.Windows.Forms.ColumnHeader tvImageName;
		private System.Windows.Forms.ColumnHeader tvImageIndex;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.ColumnHeader dtStatus;
	}
}
