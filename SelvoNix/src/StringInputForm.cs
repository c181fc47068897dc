/*
 * Shows a fixed-size modal prompt that collects one line of text. The caller can preset the text
 * and its length limit through properties that marshal onto the UI thread. OK or Enter closes the
 * dialog with DialogResult.OK, and Cancel or Escape closes it with DialogResult.Cancel. Typed
 * spaces can be blocked.
 */
using SelbeVex;
using System;
using System.ComponentModel;
using System.Windows.Forms;
namespace SelvoNix
{
    public class StringInputForm : SelnoviaFormBase
    {
        /// <summary>
        /// Static backing for the overridden node properties, so a node set through any instance is
        /// seen by every instance of this form.
        /// </summary>
        protected static SelnoviaDataNode m_LanguageDataNode = null;
        protected static SelnoviaDataNode m_LayoutDataNode = null;
        protected static SelnoviaDataNode m_ResourceDataNode = null;

        #region Window Form Designer code
        private System.ComponentModel.IContainer components = null;
        private TextBox tbText;
        private Button btOK;
        private Button btCancel;
        #endregion

        /// <summary>
        /// When false, tbText_KeyPress discards typed spaces; text set through InputString is not
        /// filtered.
        /// </summary>
        public bool AllowSpace = true;

        public StringInputForm()
        {
            InitializeComponent();
            LoadDataNode("StringInputForm");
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
        public string InputString
        {
            get { return tbText.Text; }
            // Goes through SetControlText, so from a worker thread the text is applied later, and
            // a read right after such a set may still return the old text.
            set { this.SetControlText(tbText, new StringEventArgs(value)); }
        }

	    public int MaxLength
        {
            get { return tbText.MaxLength; }
            set { this.SetTextMaxLength(tbText, new NumericEventArgs(value)); }
        }
        #endregion Property

        #region SetPropertyMethod
        /// <summary>
        /// Ignores a sender that is not a Control. Off the UI thread it posts itself back with the
        /// same arguments through BeginInvoke and returns without waiting.
        /// </summary>
        private void SetControlText(object sender, StringEventArgs e)
        {
            Control control = sender as Control;
            if (control == null)
            {
                return;
            }

            if (control.InvokeRequired)
            {
                control.BeginInvoke(new StringEventHandler(this.SetControlText), sender, e);
                return;
            }

            control.Text = e.StringValue;

            TextBox tb = control as TextBox;
            if (tb == null)
            {
                return;
            }

            // Selecting the preset text lets the first keystroke replace it.
            tb.SelectAll();
        }

        /// <summary>
        /// Marshals the same way as SetControlText, but the limit is always written to tbText,
        /// whichever control was passed.
        /// </summary>
        private void SetTextMaxLength(object sender, NumericEventArgs e)
        {
            Control control = sender as Control;
            if (control == null)
            {
                return;
            }

            if (control.InvokeRequired)
            {
                control.BeginInvoke(new NumericEventHandler(this.SetTextMaxLength), sender, e);
                return;
            }

            this.tbText.MaxLength = e.NumericValue;
        }
        #endregion SetPropertyMethod

        #region Event Handling
        private void btOK_Click(object sender, EventArgs e)
        {
            // Setting DialogResult ends ShowDialog with OK. Cancel needs no handler because
            // btCancel carries DialogResult.Cancel.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
        #endregion Event Handling

        private void tbText_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Setting Handled keeps the space out of the text box.
            if (!AllowSpace && e.KeyChar == ' ')
            {
                e.Handled = true;
            }
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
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
            this.tbText = new System.Windows.Forms.TextBox();
            this.btOK = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // tbText
            // 
            this.tbText.Location = new System.Drawing.Point(12, 12);
            this.tbText.Name = "tbText";
            this.tbText.Size = new System.Drawing.Size(268, 22);
            this.tbText.TabIndex = 0;
            this.tbText.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbText_KeyPress);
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
            // StringInputForm
            // 
            this.AcceptButton = this.btOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.CancelButton = this.btCancel;
            this.ClientSize = new System.Drawing.Size(292, 101);
            this.ControlBox = false;
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btOK);
            this.Controls.Add(this.tbText);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "StringInputForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Please input";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion InitializeComponent
        #endregion
    }
}
