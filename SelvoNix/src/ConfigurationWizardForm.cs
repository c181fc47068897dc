/*
 * Configuration wizard: three pages in a row. The first picks a found or favorite device that
 * supports virtual COM ports, the second edits its name, serial port type and Ethernet addresses,
 * the third chooses which of its serial ports are mapped to which COM numbers. Finish writes the
 * settings into the device object and maps the chosen ports with the device's default port
 * settings.
 */
using System;
using System.Collections;
using System.Net;
using System.Windows.Forms;

using SelbeVex;
using ObdaTia;

namespace SelvoNix
{
    public class ConfigurationWizardForm : SelnoviaFormBase
    {
        #region Data
        protected static SelnoviaDataNode m_LanguageDataNode = null;
        protected static SelnoviaDataNode m_LayoutDataNode = null;
        protected static SelnoviaDataNode m_ResourceDataNode = null;

        private static string m_Message1 = "Step %Step% of 3";
        private static string m_Message2 = "Mapping COM %SystemPort% to device port %DevicePort% failed";
        private static string m_Message3 = "The system have to reboot before using the mapped COM ports";
        private static string m_Message4 = "Configuration is done.";
        private static string m_Message5 = "Updating the device failed.";

        private LocalSerialPortManager m_LSPM = LocalSerialPortManager.GetInstance();
        private DeviceManager m_DeviceManager;
        private DeviceFavoriteManager m_DeviceFavoriteManager;
        private DeviceBase m_ActiveDevice;
        private DeviceConfig m_DeviceConfig;
        private bool m_AutomaticAnswerInstallation = true;
        private int m_Step = 0;

        private WizardFormChooseDevice m_ChooseDevicePage;
        private WizardFormConfigDevice m_ConfigDevicePage;
        private WizardFormAutoMap m_AutoMapPage;
        #endregion

        #region Window Form Designer code
        private System.ComponentModel.IContainer components = null;
        private Panel plPage;
        private Label lbStep;
        private Button btBack;
        private Button btNext;
        private Button btFinish;
        private Button btCancel;
        #endregion

        #region Constructor
        public ConfigurationWizardForm(bool automaticAnswerInstallation)
        {
            InitializeComponent();
            LoadDataNode("ConfigurationWizardForm");
            m_Message1 = m_LanguageDataNode["Message1"].GetString(m_Message1);
            m_Message2 = m_LanguageDataNode["Message2"].GetString(m_Message2);
            m_Message3 = m_LanguageDataNode["Message3"].GetString(m_Message3);
            m_Message4 = m_LanguageDataNode["Message4"].GetString(m_Message4);
            m_Message5 = m_LanguageDataNode["Message5"].GetString(m_Message5);
            m_AutomaticAnswerInstallation = automaticAnswerInstallation;

            m_ChooseDevicePage = new WizardFormChooseDevice();
            m_ConfigDevicePage = new WizardFormConfigDevice();
            m_AutoMapPage = new WizardFormAutoMap();
        }
        #endregion

        #region Property
        public override SelnoviaDataNode LanguageDataNode
        {
            get { return m_LanguageDataNode; }
            set { m_LanguageDataNode = value; }
        }

        public override SelnoviaDataNode LayoutDataNode
        {
            get { return m_LayoutDataNode; }
            set { m_LayoutDataNode = value; }
        }

        public override SelnoviaDataNode ResourceDataNode
        {
            get { return m_ResourceDataNode; }
            set { m_ResourceDataNode = value; }
        }
        #endregion

        #region Methods
        public void SetFormData(DeviceManager dm, DeviceFavoriteManager dfm)
        {
            m_DeviceManager = dm;
            m_DeviceFavoriteManager = dfm;
            m_ChooseDevicePage.SetFormData(this, dm, dfm);
            ShowStep(0);
        }

        /// <summary>
        /// Called by the device page whenever the selection changes; null means no device.
        /// </summary>
        public void SetActiveDevice(DeviceBase device)
        {
            m_ActiveDevice = device;
            if (m_Step == 0)
            {
                this.btNext.Enabled = device != null;
            }
        }

        private void ShowStep(int step)
        {
            m_Step = step;
            Control page = (step == 0) ? (Control)m_ChooseDevicePage : (step == 1) ? (Control)m_ConfigDevicePage : (Control)m_AutoMapPage;
            this.plPage.Controls.Clear();
            page.Dock = DockStyle.Fill;
            this.plPage.Controls.Add(page);
            this.lbStep.Text = m_Message1.Replace("%Step%", (step + 1).ToString());
            this.btBack.Enabled = step > 0;
            this.btNext.Enabled = (step == 0) ? m_ActiveDevice != null : step < 2;
            this.btFinish.Enabled = step == 2;
        }

        /// <summary>
        /// Writes name, serial port type and Ethernet addresses into the device and sends them to
        /// it; the device's open pages are first refilled from these values, so that sending
        /// does not put the pages' older entries back.
        /// </summary>
        private bool ApplyDeviceConfig()
        {
            if (m_ActiveDevice.SupportSystemForm)
            {
                m_ActiveDevice.DeviceName = m_DeviceConfig.DeviceName;
            }
            for (int i = 0; i < m_ActiveDevice.ComPortAmount; i++)
            {
                m_ActiveDevice.SetComPortType(i, m_DeviceConfig.PortType);
            }
            for (int i = 0; i < m_DeviceConfig.EthernetConfigs.Count; i++)
            {
                EthernetConfig config = (EthernetConfig)m_DeviceConfig.EthernetConfigs[i];
                m_ActiveDevice.SetIPAddress(i, config.Addr);
                m_ActiveDevice.SetSubnetMask(i, config.SubnetMask);
                m_ActiveDevice.SetDefaultGateway(i, config.Gateway);
            }
            m_ActiveDevice.ResetForms();
            return m_ActiveDevice.ApplyFormData();
        }

        /// <summary>
        /// Maps every port chosen on the last page; returns the failure texts, one per line.
        /// </summary>
        private string MapPorts(ref bool rebootRequired)
        {
            string errors = string.Empty;
            foreach (PortMapData data in m_AutoMapPage.GetPortMapDatas())
            {
                SelnoviaInstallDriver installer = null;
                if (m_AutomaticAnswerInstallation)
                {
                    installer = new SelnoviaInstallDriver();
                    installer.Start();
                }
                HostComPortInfo comPort = JALBEBEXPortMapManualForm.NewComPortInfo(m_ActiveDevice, data);
                bool reboot = false;
                bool res = m_LSPM.MapComPort(comPort, ref reboot);
                if (m_AutomaticAnswerInstallation)
                {
                    installer.Stop();
                }
                if (res)
                {
                    rebootRequired |= reboot;
                }
                else
                {
                    errors += m_Message2.Replace("%SystemPort%", data.SystemPort.ToString()).Replace("%DevicePort%", data.DevicePort.ToString()) + "\n";
                }
            }
            m_LSPM.Reload();
            return errors;
        }
        #endregion

        #region Event Handling
        private void btBack_Click(object sender, EventArgs e)
        {
            if (m_Step > 0)
            {
                ShowStep(m_Step - 1);
            }
        }

        private void btNext_Click(object sender, EventArgs e)
        {
            if (m_Step == 0)
            {
                if (m_ActiveDevice == null)
                {
                    return;
                }
                m_ConfigDevicePage.SetFormData(m_ActiveDevice);
                ShowStep(1);
            }
            else if (m_Step == 1)
            {
                try
                {
                    m_DeviceConfig = m_ConfigDevicePage.GetDeviceConfig();
                }
                catch (FormatException ex)
                {
                    // An address box holds no valid address.
                    MessageBox.Show(ex.Message);
                    return;
                }
                m_AutoMapPage.SetFormData(m_ActiveDevice, m_DeviceConfig.EthernetConfigs);
                ShowStep(2);
            }
        }

        private void btFinish_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            string errors = ApplyDeviceConfig() ? string.Empty : m_Message5 + "\n";
            bool rebootRequired = false;
            errors += MapPorts(ref rebootRequired);
            this.Cursor = Cursors.Default;
            string msg = (errors.Length > 0) ? errors : m_Message4;
            if (rebootRequired)
            {
                msg += "\n" + m_Message3;
            }
            MessageBox.Show(msg, this.Text);
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void ConfigurationWizardForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The device page listens to the device manager; it is disposed with this dialog.
            this.plPage.Controls.Clear();
            m_ChooseDevicePage.Dispose();
            m_ConfigDevicePage.Dispose();
            m_AutoMapPage.Dispose();
        }
        #endregion

        #region Windows Form Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region InitializeComponent
        private void InitializeComponent()
        {
            this.plPage = new System.Windows.Forms.Panel();
            this.lbStep = new System.Windows.Forms.Label();
            this.btBack = new System.Windows.Forms.Button();
            this.btNext = new System.Windows.Forms.Button();
            this.btFinish = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // plPage
            // 
            this.plPage.Location = new System.Drawing.Point(12, 12);
            this.plPage.Name = "plPage";
            this.plPage.Size = new System.Drawing.Size(600, 400);
            this.plPage.TabIndex = 0;
            // 
            // lbStep
            // 
            this.lbStep.AutoSize = true;
            this.lbStep.Location = new System.Drawing.Point(12, 427);
            this.lbStep.Name = "lbStep";
            // 
            // btBack
            // 
            this.btBack.Location = new System.Drawing.Point(294, 422);
            this.btBack.Name = "btBack";
            this.btBack.Size = new System.Drawing.Size(75, 23);
            this.btBack.TabIndex = 1;
            this.btBack.Text = "< Back";
            this.btBack.UseVisualStyleBackColor = true;
            this.btBack.Click += new System.EventHandler(this.btBack_Click);
            // 
            // btNext
            // 
            this.btNext.Location = new System.Drawing.Point(375, 422);
            this.btNext.Name = "btNext";
            this.btNext.Size = new System.Drawing.Size(75, 23);
            this.btNext.TabIndex = 2;
            this.btNext.Text = "Next >";
            this.btNext.UseVisualStyleBackColor = true;
            this.btNext.Click += new System.EventHandler(this.btNext_Click);
            // 
            // btFinish
            // 
            this.btFinish.Location = new System.Drawing.Point(456, 422);
            this.btFinish.Name = "btFinish";
            this.btFinish.Size = new System.Drawing.Size(75, 23);
            this.btFinish.TabIndex = 3;
            this.btFinish.Text = "Finish";
            this.btFinish.UseVisualStyleBackColor = true;
            this.btFinish.Click += new System.EventHandler(this.btFinish_Click);
            // 
            // btCancel
            // 
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Location = new System.Drawing.Point(537, 422);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(75, 23);
            this.btCancel.TabIndex = 4;
            this.btCancel.Text = "Cancel";
            this.btCancel.UseVisualStyleBackColor = true;
            // 
            // ConfigurationWizardForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btCancel;
            this.ClientSize = new System.Drawing.Size(624, 457);
            this.Controls.Add(this.plPage);
            this.Controls.Add(this.lbStep);
            this.Controls.Add(this.btBack);
            this.Controls.Add(this.btNext);
            this.Controls.Add(this.btFinish);
            this.Controls.Add(this.btCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfigurationWizardForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Configuration Wizard";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ConfigurationWizardForm_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion InitializeComponent
        #endregion
    }
}
