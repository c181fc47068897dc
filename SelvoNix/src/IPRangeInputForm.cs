using SelbeVex;
using System;
using System.Net;
using System.Windows.Forms;
namespace SelvoNix
{
    /// <summary>
    /// Asks for the first and last IPv4 address of a range; OK closes the dialog only when both are
    /// valid and the first is not above the last.
    /// </summary>
    public class IPRangeInputForm : SelnoviaFormBase
    {
        protected static SelnoviaDataNode m_LanguageDataNode = null;
        protected static SelnoviaDataNode m_LayoutDataNode = null;
        protected static SelnoviaDataNode m_ResourceDataNode = null;

        private static string m_Message1 = "Please input a valid IP address.";
        private static string m_Message2 = "The start IP address must not be greater than the end IP address.";

        #region Window Form Designer code
        private System.ComponentModel.IContainer components = null;
        private Label lbStartIP;
        private TextBox tbStartIP;
        private Label lbEndIP;
        private TextBox tbEndIP;
        private Button btOK;
        private Button btCancel;
        #endregion

        private IPAddress m_StartIP = IPAddress.None;
        private IPAddress m_EndIP = IPAddress.None;

        public IPRangeInputForm()
        {
            InitializeComponent();
            LoadDataNode("IPRangeInputForm");
            m_Message1 = m_LanguageDataNode["Message1"].GetString(m_Message1);
            m_Message2 = m_LanguageDataNode["Message2"].GetString(m_Message2);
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

        #region Property
        public IPAddress StartIP
        {
            get { return m_StartIP; }
        }

        public IPAddress EndIP
        {
            get { return m_EndIP; }
        }
        #endregion Property

        #region Event Handling
        private void btOK_Click(object sender, EventArgs e)
        {
            if (!IPInputForm.TryParseIPv4(tbStartIP.Text, out m_StartIP))
            {
                MessageBox.Show(m_Message1);
                tbStartIP.Focus();
                return;
            }
            if (!IPInputForm.TryParseIPv4(tbEndIP.Text, out m_EndIP))
            {
                MessageBox.Show(m_Message1);
                tbEndIP.Focus();
                return;
            }
            if ((uint)IPAddress.NetworkToHostOrder((int)SelnoviaNetUtil.IPAddressToAddress(m_StartIP)) >
                (uint)IPAddress.NetworkToHostOrder((int)SelnoviaNetUtil.IPAddressToAddress(m_EndIP)))
            {
                MessageBox.Show(m_Message2);
                tbEndIP.Focus();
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
            this.lbStartIP = new System.Windows.Forms.Label();
            this.tbStartIP = new System.Windows.Forms.TextBox();
            this.lbEndIP = new System.Windows.Forms.Label();
            this.tbEndIP = new System.Windows.Forms.TextBox();
            this.btOK = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbStartIP
            // 
            this.lbStartIP.AutoSize = true;
            this.lbStartIP.Location = new System.Drawing.Point(12, 15);
            this.lbStartIP.Name = "lbStartIP";
            this.lbStartIP.Text = "Start IP Address";
            // 
            // tbStartIP
            // 
            this.tbStartIP.Location = new System.Drawing.Point(110, 12);
            this.tbStartIP.MaxLength = 15;
            this.tbStartIP.Name = "tbStartIP";
            this.tbStartIP.Size = new System.Drawing.Size(170, 22);
            this.tbStartIP.TabIndex = 0;
            // 
            // lbEndIP
            // 
            this.lbEndIP.AutoSize = true;
            this.lbEndIP.Location = new System.Drawing.Point(12, 43);
            this.lbEndIP.Name = "lbEndIP";
            this.lbEndIP.Text = "End IP Address";
            // 
            // tbEndIP
            // 
            this.tbEndIP.Location = new System.Drawing.Point(110, 40);
            this.tbEndIP.MaxLength = 15;
            this.tbEndIP.Name = "tbEndIP";
            this.tbEndIP.Size = new System.Drawing.Size(170, 22);
            this.tbEndIP.TabIndex = 1;
            // 
            // btOK
            // 
            this.btOK.Location = new System.Drawing.Point(42, 75);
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
            this.btCancel.Location = new System.Drawing.Point(162, 75);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(75, 23);
            this.btCancel.TabIndex = 3;
            this.btCancel.Text = "Cancel";
            this.btCancel.UseVisualStyleBackColor = true;
            // 
            // IPRangeInputForm
            // 
            this.AcceptButton = this.btOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btCancel;
            this.ClientSize = new System.Drawing.Size(292, 109);
            this.Controls.Add(this.lbStartIP);
            this.Controls.Add(this.tbStartIP);
            this.Controls.Add(this.lbEndIP);
            this.Controls.Add(this.tbEndIP);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "IPRangeInputForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Search for a Range of IP Addresses";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion InitializeComponent
        #endregion
    }
}
