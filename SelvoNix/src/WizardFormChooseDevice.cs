/*
 * Lists devices that support virtual COM and passes the one the user selects to
 * ConfigurationWizardForm.SetActiveDevice. SetFormData must be called before use. It subscribes to
 * the device manager's attach and detach events, loads rows for found devices and then favorites,
 * and clears the active device. Attach events may come from another thread, so rows are added
 * through the UI thread. A selected row is matched back to a device by its first MAC address, and
 * Dispose drops the event subscriptions.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using SelbeVex;
using ObdaTia;

namespace SelvoNix
{
    public class WizardFormChooseDevice : SelnoviaUserControlBase
    {
        private ConfigurationWizardForm configWizardForm;
        private DeviceManager deviceManager;
        private DeviceFavoriteManager deviceFavoriteManager;

        protected static SelnoviaDataNode m_LanguageDataNode = null;
        protected static SelnoviaDataNode m_LayoutDataNode = null;
        protected static SelnoviaDataNode m_ResourceDataNode = null;

        /// <summary>
        /// Default captions, overwritten in the constructor by localized text; being static, the
        /// replacement applies to every instance.
        /// </summary>
        private static string coltextModel = "Model Name";
        private static string coltextName = "Device Name";
        private static string coltextMac1 = "MAC Address 1";
        private static string coltextMac2 = "MAC Address 2";
        private static string coltextAddr1 = "Address 1";
        private static string coltextAddr2 = "Address 2";

        #region Window Form Designer code
        private IContainer components = null;
        private ListView ListView1;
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
        #endregion Property
        #region Constructor
        public WizardFormChooseDevice()
        {
            InitializeComponent();
            this.LoadDataNode("WizardFormChooseDevice");

            // Indexes m_LanguageDataNode directly, so LoadDataNode must have set it by this point.
            coltextModel = m_LanguageDataNode["m_ColTextModel"].GetString(coltextModel);
            coltextName = m_LanguageDataNode["m_ColTextName"].GetString(coltextName);
            coltextMac1 = m_LanguageDataNode["m_ColTextMac1"].GetString(coltextMac1);
            coltextMac2 = m_LanguageDataNode["m_ColTextMac2"].GetString(coltextMac2);
            coltextAddr1 = m_LanguageDataNode["m_ColTextIp1"].GetString(coltextAddr1);
            coltextAddr2 = m_LanguageDataNode["m_ColTextIp2"].GetString(coltextAddr2);

            // Initial width is point size × caption length + 10, e.g. 9 pt and "Model Name" (10
            // chars) gives 100; AutoResizeColumns then sizes each column to its header. Column
            // order must match the sub-item order in AddDeviceToListView, and column 2 is read
            // back as the MAC.
            this.ListView1.Columns.Add("colModel", coltextModel, (int)(this.Font.SizeInPoints * coltextModel.Length + 10));
            this.ListView1.Columns.Add("colName", coltextName, (int)(this.Font.SizeInPoints * coltextName.Length + 10));
            this.ListView1.Columns.Add("colMac1", coltextMac1, (int)(this.Font.SizeInPoints * coltextMac1.Length + 10));
            this.ListView1.Columns.Add("colIp1", coltextAddr1, (int)(this.Font.SizeInPoints * coltextAddr1.Length + 10));
            this.ListView1.Columns.Add("colMac2", coltextMac2, (int)(this.Font.SizeInPoints * coltextMac2.Length + 10));
            this.ListView1.Columns.Add("colIp2", coltextAddr2, (int)(this.Font.SizeInPoints * coltextAddr2.Length + 10));
            this.ListView1.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);
        }
        #endregion Constructor
        #region Methods
        public void SetFormData(ConfigurationWizardForm cwf, DeviceManager dm, DeviceFavoriteManager dfm)
        {
            this.configWizardForm = cwf;
            this.deviceManager = dm;
            this.deviceFavoriteManager = dfm;

            // Removing before adding keeps one subscription per handler when SetFormData runs
            // again. Removing a handler that was never added does nothing.
            this.deviceManager.DeviceAttached -= new EventHandler(HandleDeviceManagerDeviceAttached);
            this.deviceManager.DeviceDetached -= new EventHandler(HandleDeviceManagerDeviceDetached);

            this.deviceManager.DeviceAttached += new EventHandler(HandleDeviceManagerDeviceAttached);
            this.deviceManager.DeviceDetached += new EventHandler(HandleDeviceManagerDeviceDetached);

            this.ListView1.Items.Clear();
            foreach (DeviceBase d in this.deviceManager.FoundDevices)
            {
                AddDeviceToListView(d, EventArgs.Empty);
            }
            foreach (DeviceBase d in this.deviceFavoriteManager.DeviceList)
            {
                AddDeviceToListView(d, EventArgs.Empty);
            }

            // The list was just rebuilt with nothing selected, so no device is active.
            this.configWizardForm.SetActiveDevice(null);
        }

        private void HandleDeviceManagerDeviceAttached(object sender, EventArgs e)
        {            
            // May run off the UI thread; AddDeviceToListView marshals the call.
            DeviceBase device = sender as DeviceBase;
            AddDeviceToListView(device, EventArgs.Empty);
        }

        private void HandleDeviceManagerDeviceDetached(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Has the EventHandler signature so it can post itself through BeginInvoke. The sender is
        /// expected to be a DeviceBase, since a null device would throw at the SupportVirtualCOM
        /// check.
        /// </summary>
        private void AddDeviceToListView(object sender, EventArgs e)
        {
            if (this.ListView1.InvokeRequired)
            {
                this.ListView1.BeginInvoke(new EventHandler(this.AddDeviceToListView), sender, e);
                return;
            }

            DeviceBase device = sender as DeviceBase;

            if (!device.SupportVirtualCOM)
            {
                return;
            }

            ListViewItem newItem = this.ListView1.Items.Add(device.DeviceTypeName);
            newItem.SubItems.Add(device.DeviceName);
            newItem.SubItems.Add(device.GetMACAddress(0).ToString());
            newItem.SubItems.Add(device.GetIPAddress(0));
            // Single-Ethernet devices get only four cells, leaving MAC Address 2 and Address 2
            // blank.
            if (device.EthPortAmount > 1)
            {
                newItem.SubItems.Add(device.GetMACAddress(1).ToString());
                newItem.SubItems.Add(device.GetIPAddress(1));
            }
        }

        private void ListView1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Moving the selection to another row also raises this event with nothing selected, so
            // the active device is briefly null.
            if (this.ListView1.SelectedItems.Count <= 0)
            {
                this.configWizardForm.SetActiveDevice(null);
                return;
            }

            // Cell 2 holds the first MAC. The lookup tries found devices, then favorites, and
            // passes null on when neither matches.
            MACAddress m = MACAddress.Parse(this.ListView1.SelectedItems[0].SubItems[2].Text);
            DeviceBase d = this.deviceManager.GetDeviceByMac(m);
            if (d == null)
            {
                foreach (DeviceBase device in this.deviceFavoriteManager.DeviceList)
                {
                    if (device.ContainMac(m))
                    {
                        d = device;
                        break;
                    }
                }
            }
            this.configWizardForm.SetActiveDevice(d);
        }
        #endregion Methods

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // Unsubscribing stops the device manager from calling into this disposed control and
            // from holding a reference to it.
            if (disposing && this.deviceManager != null)
            {
                this.deviceManager.DeviceAttached -= new EventHandler(HandleDeviceManagerDeviceAttached);
                this.deviceManager.DeviceDetached -= new EventHandler(HandleDeviceManagerDeviceDetached);
            }
            base.Dispose(disposing);
        }

        #region InitializeComponent
        private void InitializeComponent()
        {
            this.ListView1 = new ListView();
            this.SuspendLayout();
            // 
            // ListView1
            // 
            this.ListView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ListView1.FullRowSelect = true;
            this.ListView1.Location = new System.Drawing.Point(0, 0);
            this.ListView1.Name = "ListView1";
            this.ListView1.Size = new System.Drawing.Size(600, 400);
            this.ListView1.TabIndex = 0;
            this.ListView1.UseCompatibleStateImageBehavior = false;
            this.ListView1.View = System.Windows.Forms.View.Details;
            this.ListView1.SelectedIndexChanged += new System.EventHandler(this.ListView1_SelectedIndexChanged);
            // 
            // WizardFormChooseDevice
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.Controls.Add(this.ListView1);
            this.Name = "WizardFormChooseDevice";
            this.Size = new System.Drawing.Size(600, 400);
            this.ResumeLayout(false);
        }
        #endregion InitializeComponent
        #endregion
    }
}
