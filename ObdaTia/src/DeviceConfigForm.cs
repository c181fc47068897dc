/*
 * Tab container of a device node. The plug-in's GetDeviceForm adds one tab per page caption and
 * then calls SetFormData; the page of a tab is asked from the device (GetForm(caption)) the first
 * time the tab is shown, and its changes are passed on through FormDataChanged.
 */
using System;
using System.Windows.Forms;
using SelbeVex;

namespace ObdaTia
{
    public class DeviceConfigForm : ConfigDataBaseForm
    {
        #region For Skin Support
        private static SelnoviaDataNode m_LanguageDataNode = null;
        private static SelnoviaDataNode m_LayoutDataNode = null;
        private static SelnoviaDataNode m_ResourceDataNode = null;
        #endregion

        #region Constructor
        public DeviceConfigForm()
            : this(null)
        {
        }

        public DeviceConfigForm(DeviceBase device)
            : base(device)
        {
            InitializeComponent();

            LoadDataNode("DeviceConfigForm");
        }
        #endregion

        public override SelnoviaDataNode LanguageDataNode { get { return m_LanguageDataNode; } set { m_LanguageDataNode = value; } }

        public override SelnoviaDataNode LayoutDataNode { get { return m_LayoutDataNode; } set { m_LayoutDataNode = value; } }

        public override SelnoviaDataNode ResourceDataNode { get { return m_ResourceDataNode; } set { m_ResourceDataNode = value; } }

        #region Public methods
        public void AddTabPage(string caption)
        {
            TabPage tabPage = new TabPage(caption);
            tabPage.AutoScroll = true;
            this.tabControl1.TabPages.Add(tabPage);
        }

        /// <summary>
        /// Called once after every tab was added: shows the page of the selected tab.
        /// </summary>
        public void SetFormData()
        {
            tabControl1_SelectedIndexChanged(this, EventArgs.Empty);
        }
        #endregion

        #region Private methods
        protected virtual void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_Device == null || this.tabControl1.SelectedTab == null)
            {
                return;
            }
            if (this.tabControl1.SelectedTab.Controls.Count > 0)
            {
                return;
            }

            Control form = m_Device.GetForm(this.tabControl1.SelectedTab.Text);
            if (form == null)
            {
                return;
            }

            ConfigDataBaseForm configForm = form as ConfigDataBaseForm;
            if (configForm != null)
            {
                configForm.FormDataChanged += new EventHandler(HandleFormDataChanged);
            }
            this.tabControl1.SelectedTab.Controls.Add(form);
        }

        private void HandleFormDataChanged(object sender, EventArgs e)
        {
            OnFormDataChanged();
        }
        #endregion

        #region Layout
        private System.ComponentModel.IContainer components = null;
        protected System.Windows.Forms.TabControl tabControl1;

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
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(592, 400);
            this.tabControl1.TabIndex = 0;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // DeviceConfigForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.Controls.Add(this.tabControl1);
            this.Name = "DeviceConfigForm";
            this.Size = new System.Drawing.Size(592, 400);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
