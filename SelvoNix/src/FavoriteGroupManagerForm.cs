using SelbeVex;
using System;
using System.Collections;
using System.Windows.Forms;
namespace SelvoNix
{
    /// <summary>
    /// Edits the stored favorite groups (the FavoriteGroups settings node): lists the groups and
    /// the devices stored in each, and creates, renames and removes groups. Group names follow the
    /// favorite manager's rules: no spaces, not starting with a number, unique ignoring case. The
    /// settings are saved when the dialog closes after a change; the favorites tree takes the
    /// stored groups on its next refresh.
    /// </summary>
    public class FavoriteGroupManagerForm : SelnoviaFormBase
    {
        protected static SelnoviaDataNode m_LanguageDataNode = null;
        protected static SelnoviaDataNode m_LayoutDataNode = null;
        protected static SelnoviaDataNode m_ResourceDataNode = null;

        private static string m_Message1 = "Group name can't start with a number.";
        private static string m_Message2 = "The group already exists.";
        private static string m_Message3 = "Remove group %GroupName% and its devices?";
        private static string m_Message4 = "Type 0x%TypeID%, port %ConfigServerPort%";

        private SelnoviaDataNode m_DataNode;
        private bool m_Changed = false;

        #region Window Form Designer code
        private System.ComponentModel.IContainer components = null;
        private ListBox lbGroups;
        private ListBox lbDevices;
        private Button btCreate;
        private Button btRename;
        private Button btRemove;
        private Button btClose;
        #endregion

        public FavoriteGroupManagerForm(SelnoviaDataNode favoriteGroupsNode)
        {
            InitializeComponent();
            LoadDataNode("FavoriteGroupManagerForm");
            m_Message1 = m_LanguageDataNode["Message1"].GetString(m_Message1);
            m_Message2 = m_LanguageDataNode["Message2"].GetString(m_Message2);
            m_Message3 = m_LanguageDataNode["Message3"].GetString(m_Message3);
            m_Message4 = m_LanguageDataNode["Message4"].GetString(m_Message4);

            m_DataNode = favoriteGroupsNode;
            FillGroups(null);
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
        private void FillGroups(string selectName)
        {
            this.lbGroups.Items.Clear();
            foreach (SelnoviaDataNode group in m_DataNode.ChildNodes)
            {
                this.lbGroups.Items.Add(group.NodeName);
            }
            if (selectName != null)
            {
                this.lbGroups.SelectedItem = selectName;
            }
            else if (this.lbGroups.Items.Count > 0)
            {
                this.lbGroups.SelectedIndex = 0;
            }
            lbGroups_SelectedIndexChanged(this, EventArgs.Empty);
        }

        private SelnoviaDataNode SelectedGroup()
        {
            string name = (string)this.lbGroups.SelectedItem;
            if (name == null)
            {
                return null;
            }
            foreach (SelnoviaDataNode group in m_DataNode.ChildNodes)
            {
                if (group.NodeName == name)
                {
                    return group;
                }
            }
            return null;
        }

        private bool IsGroupExist(string groupName)
        {
            foreach (SelnoviaDataNode group in m_DataNode.ChildNodes)
            {
                if (String.Compare(group.NodeName, groupName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Asks for a group name; returns null when cancelled, empty or refused.
        /// </summary>
        private string AskGroupName(string current)
        {
            StringInputForm dlg = new StringInputForm();
            dlg.AllowSpace = false;
            if (current != null)
            {
                dlg.InputString = current;
            }
            string name = null;
            if (dlg.ShowDialog(this) == DialogResult.OK && !string.IsNullOrEmpty(dlg.InputString))
            {
                name = dlg.InputString;
                if (char.IsNumber(name, 0))
                {
                    MessageBox.Show(m_Message1);
                    name = null;
                }
                else if (String.Compare(name, current, StringComparison.OrdinalIgnoreCase) != 0 && IsGroupExist(name))
                {
                    MessageBox.Show(m_Message2);
                    name = null;
                }
            }
            dlg.Dispose();
            return name;
        }
        #endregion Methods

        #region Event Handling
        private void lbGroups_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.lbDevices.Items.Clear();
            SelnoviaDataNode group = SelectedGroup();
            this.btRename.Enabled = this.btRemove.Enabled = group != null;
            if (group == null)
            {
                return;
            }
            foreach (SelnoviaDataNode device in group.ChildNodes)
            {
                if (!device.NodeName.Contains("Device")) continue;
                this.lbDevices.Items.Add(m_Message4.Replace("%TypeID%", device["TypeID"].GetString(string.Empty))
                    .Replace("%ConfigServerPort%", device["ConfigServerPort"].GetString(string.Empty)));
            }
        }

        private void btCreate_Click(object sender, EventArgs e)
        {
            string name = AskGroupName(null);
            if (name == null)
            {
                return;
            }
            // The indexer creates the missing child.
            SelnoviaDataNode group = m_DataNode[name];
            m_Changed = true;
            FillGroups(group.NodeName);
        }

        private void btRename_Click(object sender, EventArgs e)
        {
            SelnoviaDataNode group = SelectedGroup();
            if (group == null)
            {
                return;
            }
            string name = AskGroupName(group.NodeName);
            if (name == null || name == group.NodeName)
            {
                return;
            }
            group.NodeName = name;
            m_Changed = true;
            FillGroups(name);
        }

        private void btRemove_Click(object sender, EventArgs e)
        {
            SelnoviaDataNode group = SelectedGroup();
            if (group == null)
            {
                return;
            }
            if (MessageBox.Show(m_Message3.Replace("%GroupName%", group.NodeName), this.Text, MessageBoxButtons.YesNo) != DialogResult.Yes)
            {
                return;
            }
            m_DataNode.ChildNodes.Remove(group);
            m_Changed = true;
            FillGroups(null);
        }

        private void FavoriteGroupManagerForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (m_Changed)
            {
                m_DataNode.Root.Save();
            }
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
            this.lbGroups = new System.Windows.Forms.ListBox();
            this.lbDevices = new System.Windows.Forms.ListBox();
            this.btCreate = new System.Windows.Forms.Button();
            this.btRename = new System.Windows.Forms.Button();
            this.btRemove = new System.Windows.Forms.Button();
            this.btClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbGroups
            // 
            this.lbGroups.Location = new System.Drawing.Point(12, 12);
            this.lbGroups.Name = "lbGroups";
            this.lbGroups.Size = new System.Drawing.Size(160, 196);
            this.lbGroups.TabIndex = 0;
            this.lbGroups.SelectedIndexChanged += new System.EventHandler(this.lbGroups_SelectedIndexChanged);
            // 
            // lbDevices
            // 
            this.lbDevices.Location = new System.Drawing.Point(180, 12);
            this.lbDevices.Name = "lbDevices";
            this.lbDevices.Size = new System.Drawing.Size(220, 196);
            this.lbDevices.TabIndex = 1;
            // 
            // btCreate
            // 
            this.btCreate.Location = new System.Drawing.Point(12, 218);
            this.btCreate.Name = "btCreate";
            this.btCreate.Size = new System.Drawing.Size(75, 23);
            this.btCreate.TabIndex = 2;
            this.btCreate.Text = "Create";
            this.btCreate.UseVisualStyleBackColor = true;
            this.btCreate.Click += new System.EventHandler(this.btCreate_Click);
            // 
            // btRename
            // 
            this.btRename.Location = new System.Drawing.Point(93, 218);
            this.btRename.Name = "btRename";
            this.btRename.Size = new System.Drawing.Size(75, 23);
            this.btRename.TabIndex = 3;
            this.btRename.Text = "Rename";
            this.btRename.UseVisualStyleBackColor = true;
            this.btRename.Click += new System.EventHandler(this.btRename_Click);
            // 
            // btRemove
            // 
            this.btRemove.Location = new System.Drawing.Point(174, 218);
            this.btRemove.Name = "btRemove";
            this.btRemove.Size = new System.Drawing.Size(75, 23);
            this.btRemove.TabIndex = 4;
            this.btRemove.Text = "Remove";
            this.btRemove.UseVisualStyleBackColor = true;
            this.btRemove.Click += new System.EventHandler(this.btRemove_Click);
            // 
            // btClose
            // 
            this.btClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btClose.Location = new System.Drawing.Point(325, 218);
            this.btClose.Name = "btClose";
            this.btClose.Size = new System.Drawing.Size(75, 23);
            this.btClose.TabIndex = 5;
            this.btClose.Text = "Close";
            this.btClose.UseVisualStyleBackColor = true;
            // 
            // FavoriteGroupManagerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btClose;
            this.ClientSize = new System.Drawing.Size(412, 253);
            this.Controls.Add(this.lbGroups);
            this.Controls.Add(this.lbDevices);
            this.Controls.Add(this.btCreate);
            this.Controls.Add(this.btRename);
            this.Controls.Add(this.btRemove);
            this.Controls.Add(this.btClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FavoriteGroupManagerForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Favorite Group Manager";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FavoriteGroupManagerForm_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion InitializeComponent
        #endregion
    }
}
