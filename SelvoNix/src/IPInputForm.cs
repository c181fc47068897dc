using SelbeVex;
using System;
using System.Net;
using System.Windows.Forms;
namespace SelvoNix
{
    /// <summary>
    /// Asks for one IPv4 address; OK closes the dialog only when the text is a valid address.
    /// </summary>
    public class IPInputForm : SelnoviaFormBase
    {
        protected static SelnoviaDataNode m_LanguageDataNode = null;
        protected static SelnoviaDataNode m_LayoutDataNode = null;
        protected static SelnoviaDataNode m_ResourceDataNode = null;

        private static string m_Message1 = "Please input a valid IP address.";

        #region Window Form Designer code
        private System.ComponentModel.IContainer components = null;
        private Label lbIP;
        private TextBox tbIP;
        private Button btOK;
        private Button btCancel;
        #endregion

        private IPAddress m_IP = IPAddress.None;

        public IPInputForm()
        {
            InitializeComponent();
            LoadDataNode("IPInputForm");
            m_Message1 = m_LanguageDataNode["Message1"].GetString(m_Message1);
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
        public IPAddress IP
        {
            get { return m_IP; }
        }
        #endregion Property

        /// <summary>
        /// Accepts only a dotted IPv4 address of four numbers, such as 192.168.1.10.
        /// </summary>
        public static bool TryParseIPv4(string text, out IPAddress address)
        {
            address = IPAddress.None;
            string[] parts = text.Trim().Split('.');
            if (parts.Length != 4)
            {
                return false;
            }
            foreach (string part in parts)
            {
                byte b;
                if (!byte.TryParse(part, out b))
                {
                    return false;
                }
            }
            return IPAddress.TryParse(text.Trim(), out address);
        }

        #region Event Handling
        private void btOK_Click(object sender, EventArgs e)
        {
            if (!TryParseIPv4(tbIP.Text, out m_IP))
            {
                MessageBox.Show(m_Message1);
                tbIP.Focus();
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
            this.lbIP = new System.Windows.Forms.Label();
            this.tbIP = new System.Windows.Forms.TextBox();
            this.btOK = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbIP
            // 
            this.lbIP.AutoSize = true;
            this.lbIP.Location = new System.Drawing.Point(12, 15);
            this.lbIP.Name = "lbIP";
            this.lbIP.Text = "IP Address";
            // 
            // tbIP
            // 
            this.tbIP.Location = new System.Drawing.Point(100, 12);
            this.tbIP.MaxLength = 15;
            this.tbIP.Name = "tbIP";
            this.tbIP.Size = new System.Drawing.Size(180, 22);
            this.tbIP.TabIndex = 0;
            // 
            // btOK
            // 
            this.btOK.Location = new System.Drawing.Point(42, 47);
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
            this.btCancel.Location = new System.Drawing.Point(162, 47);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(75, 23);
            this.btCancel.TabIndex = 2;
            this.btCancel.Text = "Cancel";
            this.btCancel.UseVisualStyleBackColor = true;
            // 
            // IPInputForm
            // 
            this.AcceptButton = this.btOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btCancel;
            this.ClientSize = new System.Drawing.Size(292, 81);
            this.Controls.Add(this.lbIP);
            this.Controls.Add(this.tbIP);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "IPInputForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Add IP Address to Favorite";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion InitializeComponent
        #endregion
    }
}
