/*
 * Settings dialog opened from the main form's menu. The tree holds the device manager's settings
 * node; selecting it shows the page that the manager returns for it. OK writes every page that was
 * shown into its settings node and lets the manager apply the settings.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using SelbeVex;

namespace SelvoNix
{
    public class SettingsForm : SelnoviaFormBase
    {
        #region Data
        protected static SelnoviaDataNode m_LanguageDataNode = null;
        protected static SelnoviaDataNode m_LayoutDataNode = null;
        protected static SelnoviaDataNode m_ResourceDataNode = null;

        private DeviceManager m_DeviceManager;
        private ArrayList m_ShownPages = new ArrayList();
        #endregion

        #region Window Form Designer code
        private System.ComponentModel.IContainer components = null;
        private TreeView tvSettings;
        private Panel plPage;
        private Button btOK;
        private Button btCancel;
        #endregion

        #region Constructor
        public SettingsForm(DeviceManager deviceManager)
        {
            InitializeComponent();
            LoadDataNode("SettingsForm");

            m_DeviceManager = deviceManager;
            TreeNode node = m_DeviceManager.SettingsNode;
            this.tvSettings.Nodes.Add(node);
            this.tvSettings.SelectedNode = node;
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

        #region Event Handling
        private void tvSettings_AfterSelect(object sender, TreeViewEventArgs e)
        {
            this.plPage.Controls.Clear();
            if (!m_DeviceManager.ContainsSettinsNode(e.Node))
            {
                return;
            }
            SettingFormBase page = m_DeviceManager.GetSettingsFormByNode(e.Node);
            if (!m_ShownPages.Contains(page))
            {
                page.LoadSettings();
                m_ShownPages.Add(page);
            }
            page.Dock = DockStyle.Fill;
            this.plPage.Controls.Add(page);
        }

        private void btOK_Click(object sender, EventArgs e)
        {
            foreach (SettingFormBase page in m_ShownPages)
            {
                page.SaveSettings();
            }
            m_DeviceManager.ApplySettings();
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void SettingsForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The manager keeps its node and page for the next opening, so they leave this
            // dialog before it is disposed.
            this.plPage.Controls.Clear();
            this.tvSettings.Nodes.Clear();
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
            this.tvSettings = new System.Windows.Forms.TreeView();
            this.plPage = new System.Windows.Forms.Panel();
            this.btOK = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // tvSettings
            // 
            this.tvSettings.HideSelection = false;
            this.tvSettings.Location = new System.Drawing.Point(12, 12);
            this.tvSettings.Name = "tvSettings";
            this.tvSettings.Size = new System.Drawing.Size(160, 260);
            this.tvSettings.TabIndex = 0;
            this.tvSettings.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvSettings_AfterSelect);
            // 
            // plPage
            // 
            this.plPage.Location = new System.Drawing.Point(180, 12);
            this.plPage.Name = "plPage";
            this.plPage.Size = new System.Drawing.Size(390, 260);
            this.plPage.TabIndex = 1;
            // 
            // btOK
            // 
            this.btOK.Location = new System.Drawing.Point(414, 282);
            this.btOK.Name = "btOK";
            this.btOK.Size = new System.Drawing.Size(75, 23);
            this.btOK.TabIndex = 2;
            this.btOK.Text = "OK";
            this.btOK.UseVisualStyleBackColor = true;
            this.btOK.Click += new System.EventHandler(this.btOK_Click);
            // 
            // btCancel
            // 
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Location = new System.Drawing.Point(495, 282);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(75, 23);
            this.btCancel.TabIndex = 3;
            this.btCancel.Text = "Cancel";
            this.btCancel.UseVisualStyleBackColor = true;
            // 
            // SettingsForm
            // 
            this.AcceptButton = this.btOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btCancel;
            this.ClientSize = new System.Drawing.Size(582, 317);
            this.Controls.Add(this.tvSettings);
            this.Controls.Add(this.plPage);
            this.Controls.Add(this.btOK);
            this.Controls.Add(this.btCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Settings";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.SettingsForm_FormClosed);
            this.ResumeLayout(false);
        }
        #endregion InitializeComponent
        #endregion
    }
}
