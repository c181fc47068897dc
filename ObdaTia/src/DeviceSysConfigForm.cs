/*
 * System page of a device: name and description (SysInfoV2), the firmware version, and the web,
 * telnet and SNMP-agent services (ServiceInfoV2) that the device supports. DeviceSysConfigFormV1
 * (SelviRo) reuses the name, description and version boxes for the V1 system data.
 */
using System;
using System.Windows.Forms;
using SelbeVex;
using JALBEBEXConfigNew;

namespace ObdaTia
{
    public class DeviceSysConfigForm : ConfigDataBaseForm
    {
        #region Private fields
        private SysInfoV2 m_SysInfo;
        private ServiceInfoV2 m_ServiceInfo;
        private bool m_WebSupported;
        private bool m_TelnetSupported;
        private bool m_SnmpSupported;

        #region For Skin Support
        private static SelnoviaDataNode m_LanguageDataNode = null;
        private static SelnoviaDataNode m_LayoutDataNode = null;
        private static SelnoviaDataNode m_ResourceDataNode = null;
        #endregion
        #endregion

        #region Constructor
        public DeviceSysConfigForm()
            : this(null)
        {
        }

        public DeviceSysConfigForm(DeviceBase device)
            : base(device)
        {
            InitializeComponent();

            LoadDataNode("DeviceSysConfigForm");
        }

        public override SelnoviaDataNode LanguageDataNode { get { return m_LanguageDataNode; } set { m_LanguageDataNode = value; } }

        public override SelnoviaDataNode LayoutDataNode { get { return m_LayoutDataNode; } set { m_LayoutDataNode = value; } }

        public override SelnoviaDataNode ResourceDataNode { get { return m_ResourceDataNode; } set { m_ResourceDataNode = value; } }
        #endregion

        #region Public methods
        public void SetFormData(SysInfoV2 sysInfo, ServiceInfoV2 serviceInfo)
        {
            m_SysInfo = sysInfo;
            m_ServiceInfo = serviceInfo;

            // Only the services the device supports are shown and stored.
            m_WebSupported = (m_ServiceInfo != null) && m_Device.SupportWebService;
            m_TelnetSupported = (m_ServiceInfo != null) && m_Device.SupportTelnet;
            m_SnmpSupported = (m_ServiceInfo != null) && m_Device.SupportSnmpAgent;
            this.cbWeb.Visible = m_WebSupported;
            this.cbTelnet.Visible = m_TelnetSupported;
            this.cbSnmp.Visible = m_SnmpSupported;
            this.gbService.Visible = m_WebSupported || m_TelnetSupported || m_SnmpSupported;

            OnResetFormData();

            SubscribeConfigDataChange(m_SysInfo);
            SubscribeConfigDataChange(m_ServiceInfo);
        }

        public override void OnResetFormData()
        {
            this.tbFWVersion.Text = m_SysInfo.wFWVMajor.ToString() + "." + m_SysInfo.wFWVMinor.ToString("d2");
            this.tbName.Text = m_SysInfo.Name;
            this.tbDesc.Text = m_SysInfo.Description;

            if (m_ServiceInfo != null)
            {
                this.cbWeb.Checked = m_ServiceInfo.EnableWeb;
                this.cbTelnet.Checked = m_ServiceInfo.EnableTelnet;
                this.cbSnmp.Checked = m_ServiceInfo.EnableSnmp;
            }

            // The form follows the lock state of the device.
            if (m_Device.FormLocked)
                LockForm();
            else
                UnlockForm();

            base.OnResetFormData();
        }

        public override void UpdateConfigData()
        {
            if (m_SysInfo.Name != this.tbName.Text)
                m_SysInfo.Name = this.tbName.Text;

            if (m_SysInfo.Description != this.tbDesc.Text)
                m_SysInfo.Description = this.tbDesc.Text;

            if (m_WebSupported && m_ServiceInfo.EnableWeb != this.cbWeb.Checked)
                m_ServiceInfo.EnableWeb = this.cbWeb.Checked;

            if (m_TelnetSupported && m_ServiceInfo.EnableTelnet != this.cbTelnet.Checked)
                m_ServiceInfo.EnableTelnet = this.cbTelnet.Checked;

            if (m_SnmpSupported && m_ServiceInfo.EnableSnmp != this.cbSnmp.Checked)
                m_ServiceInfo.EnableSnmp = this.cbSnmp.Checked;
        }

        public override bool IsDirty
        {
            get
            {
                if (this.tbName.Text != m_SysInfo.Name || this.tbDesc.Text != m_SysInfo.Description)
                    return true;

                return (m_WebSupported && this.cbWeb.Checked != m_ServiceInfo.EnableWeb)
                    || (m_TelnetSupported && this.cbTelnet.Checked != m_ServiceInfo.EnableTelnet)
                    || (m_SnmpSupported && this.cbSnmp.Checked != m_ServiceInfo.EnableSnmp);
            }
        }
        #endregion

        #region Protected methods
        protected void HandleFormDataChanged(object sender, EventArgs e)
        {
            OnFormDataChanged();
        }
        #endregion

        #region Layout
        private System.ComponentModel.IContainer components = null;
        protected System.Windows.Forms.GroupBox groupBox1;
        protected System.Windows.Forms.Label label1;
        protected System.Windows.Forms.Label label2;
        protected System.Windows.Forms.Label label3;
        protected System.Windows.Forms.TextBox tbName;
        protected System.Windows.Forms.TextBox tbDesc;
        protected System.Windows.Forms.TextBox tbFWVersion;
        protected System.Windows.Forms.GroupBox gbService;
        protected System.Windows.Forms.CheckBox cbWeb;
        protected System.Windows.Forms.CheckBox cbTelnet;
        protected System.Windows.Forms.CheckBox cbSnmp;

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
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.tbName = new System.Windows.Forms.TextBox();
            this.tbDesc = new System.Windows.Forms.TextBox();
            this.tbFWVersion = new System.Windows.Forms.TextBox();
            this.gbService = new System.Windows.Forms.GroupBox();
            this.cbWeb = new System.Windows.Forms.CheckBox();
            this.cbTelnet = new System.Windows.Forms.CheckBox();
            this.cbSnmp = new System.Windows.Forms.CheckBox();
            this.groupBox1.SuspendLayout();
            this.gbService.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.tbName);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.tbDesc);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.tbFWVersion);
            this.groupBox1.Location = new System.Drawing.Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(239, 160);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "System";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 21);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(72, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "Device Name";
            // 
            // tbName
            // 
            this.tbName.Location = new System.Drawing.Point(8, 36);
            this.tbName.Name = "tbName";
            this.tbName.Size = new System.Drawing.Size(222, 22);
            this.tbName.TabIndex = 1;
            this.tbName.TextChanged += new System.EventHandler(this.HandleFormDataChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 63);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "Device Description";
            // 
            // tbDesc
            // 
            this.tbDesc.Location = new System.Drawing.Point(8, 78);
            this.tbDesc.Name = "tbDesc";
            this.tbDesc.Size = new System.Drawing.Size(222, 22);
            this.tbDesc.TabIndex = 3;
            this.tbDesc.TextChanged += new System.EventHandler(this.HandleFormDataChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 105);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(92, 12);
            this.label3.TabIndex = 4;
            this.label3.Text = "Firmware Version";
            // 
            // tbFWVersion
            // 
            this.tbFWVersion.Location = new System.Drawing.Point(8, 120);
            this.tbFWVersion.Name = "tbFWVersion";
            this.tbFWVersion.ReadOnly = true;
            this.tbFWVersion.Size = new System.Drawing.Size(222, 22);
            this.tbFWVersion.TabIndex = 5;
            // 
            // gbService
            // 
            this.gbService.Controls.Add(this.cbWeb);
            this.gbService.Controls.Add(this.cbTelnet);
            this.gbService.Controls.Add(this.cbSnmp);
            this.gbService.Location = new System.Drawing.Point(3, 169);
            this.gbService.Name = "gbService";
            this.gbService.Size = new System.Drawing.Size(239, 90);
            this.gbService.TabIndex = 1;
            this.gbService.TabStop = false;
            this.gbService.Text = "Services";
            this.gbService.Visible = false;
            // 
            // cbWeb
            // 
            this.cbWeb.AutoSize = true;
            this.cbWeb.Location = new System.Drawing.Point(8, 21);
            this.cbWeb.Name = "cbWeb";
            this.cbWeb.Size = new System.Drawing.Size(120, 16);
            this.cbWeb.TabIndex = 0;
            this.cbWeb.Text = "Web Configuration";
            this.cbWeb.UseVisualStyleBackColor = true;
            this.cbWeb.CheckedChanged += new System.EventHandler(this.HandleFormDataChanged);
            // 
            // cbTelnet
            // 
            this.cbTelnet.AutoSize = true;
            this.cbTelnet.Location = new System.Drawing.Point(8, 43);
            this.cbTelnet.Name = "cbTelnet";
            this.cbTelnet.Size = new System.Drawing.Size(130, 16);
            this.cbTelnet.TabIndex = 1;
            this.cbTelnet.Text = "Telnet Configuration";
            this.cbTelnet.UseVisualStyleBackColor = true;
            this.cbTelnet.CheckedChanged += new System.EventHandler(this.HandleFormDataChanged);
            // 
            // cbSnmp
            // 
            this.cbSnmp.AutoSize = true;
            this.cbSnmp.Location = new System.Drawing.Point(8, 65);
            this.cbSnmp.Name = "cbSnmp";
            this.cbSnmp.Size = new System.Drawing.Size(86, 16);
            this.cbSnmp.TabIndex = 2;
            this.cbSnmp.Text = "SNMP Agent";
            this.cbSnmp.UseVisualStyleBackColor = true;
            this.cbSnmp.CheckedChanged += new System.EventHandler(this.HandleFormDataChanged);
            // 
            // DeviceSysConfigForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.gbService);
            this.Name = "DeviceSysConfigForm";
            this.Size = new System.Drawing.Size(245, 269);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.gbService.ResumeLayout(false);
            this.gbService.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
