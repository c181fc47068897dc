/*
 * Detail page of a system serial port of the host (a node under "System Serial Ports"): its name
 * and COM number.
 */
using System;
using System.Windows.Forms;
using SelbeVex;

namespace ObdaTia
{
    public class HostComPortInfoForm : SelnoviaUserControlBase
    {
        #region Private fields
        private HostComPortInfo m_PortInfo;

        #region For Skin Support
        private static SelnoviaDataNode m_LanguageDataNode = null;
        private static SelnoviaDataNode m_LayoutDataNode = null;
        private static SelnoviaDataNode m_ResourceDataNode = null;
        #endregion
        #endregion

        #region Constructor
        public HostComPortInfoForm()
        {
            InitializeComponent();

            LoadDataNode("HostComPortInfoForm");
        }

        public override SelnoviaDataNode LanguageDataNode { get { return m_LanguageDataNode; } set { m_LanguageDataNode = value; } }

        public override SelnoviaDataNode LayoutDataNode { get { return m_LayoutDataNode; } set { m_LayoutDataNode = value; } }

        public override SelnoviaDataNode ResourceDataNode { get { return m_ResourceDataNode; } set { m_ResourceDataNode = value; } }
        #endregion

        #region Public methods
        public void SetFormData(HostComPortInfo portInfo)
        {
            m_PortInfo = portInfo;

            this.tbPortName.Text = m_PortInfo.PortName;
            this.tbPortIndex.Text = m_PortInfo.PortIndex.ToString();
        }
        #endregion

        #region Layout
        private System.ComponentModel.IContainer components = null;
        protected System.Windows.Forms.GroupBox groupBox1;
        protected System.Windows.Forms.Label label1;
        protected System.Windows.Forms.TextBox tbPortName;
        protected System.Windows.Forms.Label label2;
        protected System.Windows.Forms.TextBox tbPortIndex;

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
            this.tbPortName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbPortIndex = new System.Windows.Forms.TextBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.tbPortName);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.tbPortIndex);
            this.groupBox1.Location = new System.Drawing.Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(280, 82);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Serial Port";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(6, 21);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 20);
            this.label1.TabIndex = 0;
            this.label1.Text = "Port Name";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbPortName
            // 
            this.tbPortName.Location = new System.Drawing.Point(110, 21);
            this.tbPortName.Name = "tbPortName";
            this.tbPortName.ReadOnly = true;
            this.tbPortName.Size = new System.Drawing.Size(160, 22);
            this.tbPortName.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(6, 49);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 20);
            this.label2.TabIndex = 2;
            this.label2.Text = "Port Number";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbPortIndex
            // 
            this.tbPortIndex.Location = new System.Drawing.Point(110, 49);
            this.tbPortIndex.Name = "tbPortIndex";
            this.tbPortIndex.ReadOnly = true;
            this.tbPortIndex.Size = new System.Drawing.Size(160, 22);
            this.tbPortIndex.TabIndex = 3;
            // 
            // HostComPortInfoForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.Controls.Add(this.groupBox1);
            this.Name = "HostComPortInfoForm";
            this.Size = new System.Drawing.Size(290, 92);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
