/*
 * SNMP page of a device: the agent's contact, location and the read-only / read-write community
 * names of SnmpInfoV2. The same block also holds the event, mail and trap settings, which have
 * their own pages.
 */
using System;
using System.Windows.Forms;
using SelbeVex;
using JALBEBEXConfigNew;

namespace ObdaTia
{
    public class DeviceSnmpConfigForm : ConfigDataBaseForm
    {
        #region translatable string
        private static string m_Message1 = "Only ASCII characters are allowed";
        #endregion

        #region Private fields
        private SnmpInfoV2 m_SnmpInfo;
        private ErrorProvider m_ErrorProvider = new ErrorProvider();
        private Control m_InvalidControl;

        #region For Skin Support
        private static SelnoviaDataNode m_LanguageDataNode = null;
        private static SelnoviaDataNode m_LayoutDataNode = null;
        private static SelnoviaDataNode m_ResourceDataNode = null;
        #endregion
        #endregion

        #region Constructor
        public DeviceSnmpConfigForm()
            : this(null)
        {
        }

        public DeviceSnmpConfigForm(DeviceBase device)
            : base(device)
        {
            InitializeComponent();

            LoadDataNode("DeviceSnmpConfigForm");
            m_Message1 = m_LanguageDataNode["Message1"].GetString(m_Message1);

            m_ErrorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
        }

        public override SelnoviaDataNode LanguageDataNode { get { return m_LanguageDataNode; } set { m_LanguageDataNode = value; } }

        public override SelnoviaDataNode LayoutDataNode { get { return m_LayoutDataNode; } set { m_LayoutDataNode = value; } }

        public override SelnoviaDataNode ResourceDataNode { get { return m_ResourceDataNode; } set { m_ResourceDataNode = value; } }
        #endregion

        #region Public methods
        public void SetFormData(SnmpInfoV2 snmpInfo)
        {
            m_SnmpInfo = snmpInfo;

            OnResetFormData();

            SubscribeConfigDataChange(m_SnmpInfo);
        }

        public override void OnResetFormData()
        {
            if (m_SnmpInfo == null)
                return;

            this.tbContact.Text = m_SnmpInfo.Contact;
            this.tbLocation.Text = m_SnmpInfo.Location;
            this.tbRoCommunity.Text = m_SnmpInfo.RoCommunityName;
            this.tbRwCommunity.Text = m_SnmpInfo.RwCommunityName;
            m_ErrorProvider.Clear();

            base.OnResetFormData();
        }

        public override void UpdateConfigData()
        {
            if (m_SnmpInfo == null)
                return;

            if (m_SnmpInfo.Contact != this.tbContact.Text)
                m_SnmpInfo.Contact = this.tbContact.Text;

            if (m_SnmpInfo.Location != this.tbLocation.Text)
                m_SnmpInfo.Location = this.tbLocation.Text;

            if (m_SnmpInfo.RoCommunityName != this.tbRoCommunity.Text)
                m_SnmpInfo.RoCommunityName = this.tbRoCommunity.Text;

            if (m_SnmpInfo.RwCommunityName != this.tbRwCommunity.Text)
                m_SnmpInfo.RwCommunityName = this.tbRwCommunity.Text;
        }

        public override bool IsDirty
        {
            get
            {
                if (m_SnmpInfo == null)
                    return false;

                return this.tbContact.Text != (m_SnmpInfo.Contact ?? string.Empty)
                    || this.tbLocation.Text != (m_SnmpInfo.Location ?? string.Empty)
                    || this.tbRoCommunity.Text != (m_SnmpInfo.RoCommunityName ?? string.Empty)
                    || this.tbRwCommunity.Text != (m_SnmpInfo.RwCommunityName ?? string.Empty);
            }
        }

        /// <summary>
        /// The block carries each text with its length in characters, so only one-byte (ASCII)
        /// characters can be sent.
        /// </summary>
        public override bool CheckUserInputValidate()
        {
            if (m_SnmpInfo == null)
                return true;

            m_ErrorProvider.Clear();
            m_InvalidControl = null;

            foreach (TextBox textBox in new TextBox[] { this.tbContact, this.tbLocation, this.tbRoCommunity, this.tbRwCommunity })
            {
                if (!IsAscii(textBox.Text))
                {
                    m_ErrorProvider.SetError(textBox, m_Message1);
                    if (m_InvalidControl == null)
                        m_InvalidControl = textBox;
                }
            }

            return m_InvalidControl == null;
        }

        public override void FocusOnInvalidControl()
        {
            if (m_InvalidControl != null)
                m_InvalidControl.Focus();
        }
        #endregion

        #region Protected methods
        internal static bool IsAscii(string text)
        {
            foreach (char c in text)
            {
                if (c > 0x7F)
                    return false;
            }
            return true;
        }

        protected void HandleFormDataChanged(object sender, EventArgs e)
        {
            OnFormDataChanged();
        }
        #endregion

        #region Layout
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tbContact;
        private System.Windows.Forms.TextBox tbLocation;
        private System.Windows.Forms.TextBox tbRoCommunity;
        private System.Windows.Forms.TextBox tbRwCommunity;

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
            this.label4 = new System.Windows.Forms.Label();
            this.tbContact = new System.Windows.Forms.TextBox();
            this.tbLocation = new System.Windows.Forms.TextBox();
            this.tbRoCommunity = new System.Windows.Forms.TextBox();
            this.tbRwCommunity = new System.Windows.Forms.TextBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.tbContact);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.tbLocation);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.tbRoCommunity);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.tbRwCommunity);
            this.groupBox1.Location = new System.Drawing.Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(239, 200);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "SNMP Agent";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 21);
            this.label1.Name = "label1";
            this.label1.TabIndex = 0;
            this.label1.Text = "Contact";
            // 
            // tbContact
            // 
            this.tbContact.Location = new System.Drawing.Point(8, 36);
            this.tbContact.Name = "tbContact";
            this.tbContact.Size = new System.Drawing.Size(210, 22);
            this.tbContact.TabIndex = 1;
            this.tbContact.TextChanged += new System.EventHandler(this.HandleFormDataChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 63);
            this.label2.Name = "label2";
            this.label2.TabIndex = 2;
            this.label2.Text = "Location";
            // 
            // tbLocation
            // 
            this.tbLocation.Location = new System.Drawing.Point(8, 78);
            this.tbLocation.Name = "tbLocation";
            this.tbLocation.Size = new System.Drawing.Size(210, 22);
            this.tbLocation.TabIndex = 3;
            this.tbLocation.TextChanged += new System.EventHandler(this.HandleFormDataChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 105);
            this.label3.Name = "label3";
            this.label3.TabIndex = 4;
            this.label3.Text = "Read Community";
            // 
            // tbRoCommunity
            // 
            this.tbRoCommunity.Location = new System.Drawing.Point(8, 120);
            this.tbRoCommunity.Name = "tbRoCommunity";
            this.tbRoCommunity.Size = new System.Drawing.Size(210, 22);
            this.tbRoCommunity.TabIndex = 5;
            this.tbRoCommunity.TextChanged += new System.EventHandler(this.HandleFormDataChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 147);
            this.label4.Name = "label4";
            this.label4.TabIndex = 6;
            this.label4.Text = "Write Community";
            // 
            // tbRwCommunity
            // 
            this.tbRwCommunity.Location = new System.Drawing.Point(8, 162);
            this.tbRwCommunity.Name = "tbRwCommunity";
            this.tbRwCommunity.Size = new System.Drawing.Size(210, 22);
            this.tbRwCommunity.TabIndex = 7;
            this.tbRwCommunity.TextChanged += new System.EventHandler(this.HandleFormDataChanged);
            // 
            // DeviceSnmpConfigForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.Controls.Add(this.groupBox1);
            this.Name = "DeviceSnmpConfigForm";
            this.Size = new System.Drawing.Size(245, 210);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
