using SelbeVex;
using System;
using System.Collections;
using System.Windows.Forms;
namespace SelvoNix
{
    /// <summary>
    /// Lets the user pick the favorite group that a device (shown by its IP address) goes into.
    /// </summary>
    public class FavoriteGroupSelectForm : SelnoviaFormBase
    {
        protected static SelnoviaDataNode m_LanguageDataNode = null;
        protected static SelnoviaDataNode m_LayoutDataNode = null;
        protected static SelnoviaDataNode m_ResourceDataNode = null;

        private static string m_Message1 = "Favorite group for the device found on %IPAddress%:";

        #region Window Form Designer code
        private System.ComponentModel.IContainer components = null;
        private Label lbDevice;
        private ListBox lbGroups;
        private Button btOK;
        private Button btCancel;
        #endregion

        public FavoriteGroupSelectForm()
        {
            InitializeComponent();
            LoadDataNode("FavoriteGroupSelectForm");
            m_Message1 = m_LanguageDataNode["Message1"].GetString(m_Message1);
            this.btOK.Enabled = false;
        }

        #region Abstract Property.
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
        #endregion Abstract Property.

        #region Methods
        public void SetGroupIP(string ip)
        {
            this.lbDevice.Text = m_Message1.Replace("%IPAddress%", ip);
        }

        public void SetGroupList(ArrayList groupNames)
        {
            this.lbGroups.Items.Clear();
            foreach (string name in groupNames)
            {
                this.lbGroups.Items.Add(name);
            }
            if (this.lbGroups.Items.Count > 0)
            {
                this.lbGroups.SelectedIndex = 0;
            }
        }

        public string SelectedGroupName()
        {
            return (string)this.lbGroups.SelectedItem;
        }
        #endregion Methods

        #region Event Handling
        private void lbGroups_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.btOK.Enabled = this.lbGroups.SelectedItem != null;
        }

        private void btOK_Click(object sender, EventArgs e)
        {
            if (this.lbGroups.SelectedItem == null)
            {
                return;
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
        #endregion Event Handling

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
            this.lbDevice = new System.Windows.Forms.Label();
            this.lbGroups = new System.Windows.Forms.ListBox();
            this.btOK = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbDevice
            // 
            this.lbDevice.AutoSize = true;
            this.lbDevice.Location = new System.Drawing.Point(12, 9);
            this.lbDevice.Name = "lbDevice";
            // 
            // lbGroups
            // 
            this.lbGroups.Location = new System.Drawing.Point(12, 30);
            this.lbGroups.Name = "lbGroups";
            this.lbGroups.Size = new System.Drawing.Size(268, 124);
            this.lbGroups.TabIndex = 0;
            this.lbGroups.SelectedIndexChanged += new System.EventHandler(this.lbGroups_SelectedIndexChanged);
            this.lbGroups.DoubleClick += new System.EventHandler(this.btOK_Click);
            // 
            // btOK
            // 
            this.btOK.Location = new System.Drawing.Point(42, 162);
            this.btOK.Name = "btOK";
            this.btOK.Size = new System.Drawing.Size(75, 23);
            this.btOK.TabIndex = 1;
            this.btOK.Text = "OK";
            this.btOK.UseVisualStyleBackColor = true;
            this.btOK.Click += new System.EventHandler(this.btOK_Click);
            // 
            // btCancel
            // 
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Location = new System.Drawing.Point(162, 162);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(75, 23);
            this.btCancel.TabIndex = 2;
            this.btCancel.Text = "Cancel";
            this.btCancel.UseVisualStyleBackColor = true;
            // 
            // FavoriteGroupSelectForm
            // 
            this.AcceptButton = this.btOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btCancel;
            this.ClientSize = new System.Drawing.Size(292, 197);
            this.Controls.Add(this.lbDevice);
            this.Controls.Add(this.lbGroups);
            this.Controls.Add(this.btOK);
            this.Controls.Add(this.btCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FavoriteGroupSelectForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select Favorite Group";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion InitializeComponent
        #endregion
    }
}
