/*
 * Detail page of a virtual COM port (a node under "Virtual Com Ports"): the port, the device model
 * it is mapped to, the device's MAC addresses, and the mapping that can be changed here: the
 * device's addresses and serial port number and, where the driver keeps them, the connection
 * timings. "Update" stores the changed mapping through LocalSerialPortManager.UpdatePortMap.
 */
using System;
using System.Net;
using System.Windows.Forms;
using SelbeVex;

namespace ObdaTia
{
    public class HostJALBEBEXComPortInfoForm : SelnoviaUserControlBase
    {
        #region Private fields
        private LocalSerialPortManager m_Manager;
        private HostComPortInfo m_PortInfo;
        private DeviceBase m_DeviceType;
        private ErrorProvider m_ErrorProvider = new ErrorProvider();

        #region For Language Support
        private static string m_MsgUnknownModel = "Unknown (0x%Model%)";
        private static string m_Message1 = "Invalid IP address.";
        private static string m_Message2 = "Invalid serial port number.";
        private static string m_Message3 = "Invalid number.";
        private static string m_Message4 = "The port mapping has been updated.";
        private static string m_Message5 = "Updating the port mapping failed.";
        #endregion

        #region For Skin Support
        private static SelnoviaDataNode m_LanguageDataNode = null;
        private static SelnoviaDataNode m_LayoutDataNode = null;
        private static SelnoviaDataNode m_ResourceDataNode = null;
        #endregion
        #endregion

        #region Constructor
        public HostJALBEBEXComPortInfoForm()
        {
            InitializeComponent();

            LoadDataNode("HostJALBEBEXComPortInfoForm");

            m_MsgUnknownModel = m_LanguageDataNode["m_MsgUnknownModel"].GetString(m_MsgUnknownModel);
            m_Message1 = m_LanguageDataNode["m_Message1"].GetString(m_Message1);
            m_Message2 = m_LanguageDataNode["m_Message2"].GetString(m_Message2);
            m_Message3 = m_LanguageDataNode["m_Message3"].GetString(m_Message3);
            m_Message4 = m_LanguageDataNode["m_Message4"].GetString(m_Message4);
            m_Message5 = m_LanguageDataNode["m_Message5"].GetString(m_Message5);

            m_ErrorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
        }

        public override SelnoviaDataNode LanguageDataNode { get { return m_LanguageDataNode; } set { m_LanguageDataNode = value; } }

        public override SelnoviaDataNode LayoutDataNode { get { return m_LayoutDataNode; } set { m_LayoutDataNode = value; } }

        public override SelnoviaDataNode ResourceDataNode { get { return m_ResourceDataNode; } set { m_ResourceDataNode = value; } }
        #endregion

        #region Public methods
        public void SetFormData(LocalSerialPortManager manager, HostComPortInfo portInfo, DeviceBase deviceType)
        {
            m_Manager = manager;
            m_PortInfo = portInfo;
            m_DeviceType = deviceType;

            this.tbPortName.Text = m_PortInfo.PortName;
            this.tbModel.Text = (m_DeviceType != null)
                ? m_DeviceType.DeviceTypeName
                : m_MsgUnknownModel.Replace("%Model%", m_PortInfo.Model.ToString("X4"));
            this.tbMac1.Text = (m_PortInfo.Mac1 != null) ? m_PortInfo.Mac1.ToString() : string.Empty;
            this.tbMac2.Text = (m_PortInfo.Mac2 != null) ? m_PortInfo.Mac2.ToString() : string.Empty;

            this.tbAddr1.Text = m_PortInfo.Addr1;
            this.tbAddr2.Text = m_PortInfo.Addr2;
            this.tbPort.Text = m_PortInfo.Port.ToString();

            this.gbTimings.Visible = m_PortInfo.ValidExtention1;
            this.tbTcpRecvTimeout.Text = m_PortInfo.TcpRecvTimeout.ToString();
            this.tbConnDelay.Text = m_PortInfo.ConnDelay.ToString();
            this.tbConnTimeout.Text = m_PortInfo.ConnTimeout.ToString();
            this.tbInitDelay.Text = m_PortInfo.InitDelay.ToString();
            this.tbCloseDelay.Text = m_PortInfo.CloseDelay.ToString();

            m_ErrorProvider.Clear();
            this.btUpdate.Enabled = false;
        }
        #endregion

        #region Private methods
        /// <summary>
        /// First entry that cannot be stored, or null. The second address may stay empty.
        /// </summary>
        private Control GetInvalidControl(out string message)
        {
            IPAddress ip;
            uint value;

            message = m_Message1;
            if (!IPAddress.TryParse(this.tbAddr1.Text, out ip))
                return this.tbAddr1;
            if (this.tbAddr2.Text.Length > 0 && !IPAddress.TryParse(this.tbAddr2.Text, out ip))
                return this.tbAddr2;

            message = m_Message2;
            if (!uint.TryParse(this.tbPort.Text, out value) || value == 0)
                return this.tbPort;

            if (m_PortInfo.ValidExtention1)
            {
                message = m_Message3;
                foreach (TextBox textBox in new TextBox[] { this.tbTcpRecvTimeout, this.tbConnDelay, this.tbConnTimeout, this.tbInitDelay, this.tbCloseDelay })
                {
                    if (!uint.TryParse(textBox.Text, out value))
                        return textBox;
                }
            }

            message = null;
            return null;
        }

        private void btUpdate_Click(object sender, EventArgs e)
        {
            string message;
            Control invalid = GetInvalidControl(out message);
            if (invalid != null)
            {
                m_ErrorProvider.SetError(invalid, message);
                invalid.Focus();
                return;
            }

            m_PortInfo.Addr1 = this.tbAddr1.Text;
            m_PortInfo.Addr2 = this.tbAddr2.Text;
            m_PortInfo.Port = uint.Parse(this.tbPort.Text);
            if (m_PortInfo.ValidExtention1)
            {
                m_PortInfo.TcpRecvTimeout = uint.Parse(this.tbTcpRecvTimeout.Text);
                m_PortInfo.ConnDelay = uint.Parse(this.tbConnDelay.Text);
                m_PortInfo.ConnTimeout = uint.Parse(this.tbConnTimeout.Text);
                m_PortInfo.InitDelay = uint.Parse(this.tbInitDelay.Text);
                m_PortInfo.CloseDelay = uint.Parse(this.tbCloseDelay.Text);
            }

            this.btUpdate.Enabled = false;
            bool result = m_Manager.UpdatePortMap(m_PortInfo);
            SelnoviaLog.WriteLog(result ? MsgLevel.Log : MsgLevel.Error, (result ? m_Message4 : m_Message5) + " " + m_PortInfo.PortName, ToString());
            MessageBox.Show(result ? m_Message4 : m_Message5);
        }

        private void HandleTextChanged(object sender, EventArgs e)
        {
            m_ErrorProvider.Clear();
            this.btUpdate.Enabled = (m_Manager != null);
        }
        #endregion

        #region Layout
        private System.ComponentModel.IContainer components = null;
        protected System.Windows.Forms.GroupBox groupBox1;
        protected System.Windows.Forms.Label label1;
        protected System.Windows.Forms.TextBox tbPortName;
        protected System.Windows.Forms.Label label2;
        protected System.Windows.Forms.TextBox tbModel;
        protected System.Windows.Forms.Label label3;
        protected System.Windows.Forms.TextBox tbMac1;
        protected System.Windows.Forms.Label label4;
        protected System.Windows.Forms.TextBox tbMac2;
        protected System.Windows.Forms.GroupBox groupBox2;
        protected System.Windows.Forms.Label label5;
        protected System.Windows.Forms.TextBox tbAddr1;
        protected System.Windows.Forms.Label label6;
        protected System.Windows.Forms.TextBox tbAddr2;
        protected System.Windows.Forms.Label label7;
        protected System.Windows.Forms.TextBox tbPort;
        protected System.Windows.Forms.GroupBox gbTimings;
        protected System.Windows.Forms.Label label8;
        protected System.Windows.Forms.TextBox tbTcpRecvTimeout;
        protected System.Windows.Forms.Label label9;
        protected System.Windows.Forms.TextBox tbConnDelay;
        protected System.Windows.Forms.Label label10;
        protected System.Windows.Forms.TextBox tbConnTimeout;
        protected System.Windows.Forms.Label label11;
        protected System.Windows.Forms.TextBox tbInitDelay;
        protected System.Windows.Forms.Label label12;
        protected System.Windows.Forms.TextBox tbCloseDelay;
        protected System.Windows.Forms.Button btUpdate;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Adds one caption and one text box as a row of a group box.
        /// </summary>
        private void AddRow(GroupBox group, Label label, TextBox textBox, string name, string text, int row, bool readOnly)
        {
            label.Location = new System.Drawing.Point(6, 21 + row * 28);
            label.Name = "label" + name;
            label.Size = new System.Drawing.Size(130, 20);
            label.Text = text;
            label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            textBox.Location = new System.Drawing.Point(140, 21 + row * 28);
            textBox.Name = "tb" + name;
            textBox.ReadOnly = readOnly;
            textBox.Size = new System.Drawing.Size(150, 22);
            textBox.TabIndex = row;
            if (!readOnly)
                textBox.TextChanged += new System.EventHandler(this.HandleTextChanged);
            group.Controls.Add(label);
            group.Controls.Add(textBox);
        }

        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tbPortName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbModel = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbMac1 = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.tbMac2 = new System.Windows.Forms.TextBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tbAddr1 = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.tbAddr2 = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.tbPort = new System.Windows.Forms.TextBox();
            this.gbTimings = new System.Windows.Forms.GroupBox();
            this.label8 = new System.Windows.Forms.Label();
            this.tbTcpRecvTimeout = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.tbConnDelay = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.tbConnTimeout = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.tbInitDelay = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.tbCloseDelay = new System.Windows.Forms.TextBox();
            this.btUpdate = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.gbTimings.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.AddRow(this.groupBox1, this.label1, this.tbPortName, "PortName", "Port Name", 0, true);
            this.AddRow(this.groupBox1, this.label2, this.tbModel, "Model", "Device Model", 1, true);
            this.AddRow(this.groupBox1, this.label3, this.tbMac1, "Mac1", "MAC Address 1", 2, true);
            this.AddRow(this.groupBox1, this.label4, this.tbMac2, "Mac2", "MAC Address 2", 3, true);
            this.groupBox1.Location = new System.Drawing.Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(300, 136);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Virtual COM Port";
            // 
            // groupBox2
            // 
            this.AddRow(this.groupBox2, this.label5, this.tbAddr1, "Addr1", "IP Address 1", 0, false);
            this.AddRow(this.groupBox2, this.label6, this.tbAddr2, "Addr2", "IP Address 2", 1, false);
            this.AddRow(this.groupBox2, this.label7, this.tbPort, "Port", "Device Serial Port", 2, false);
            this.groupBox2.Location = new System.Drawing.Point(3, 145);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(300, 108);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Mapping";
            // 
            // gbTimings
            // 
            this.AddRow(this.gbTimings, this.label8, this.tbTcpRecvTimeout, "TcpRecvTimeout", "Receive Timeout (ms)", 0, false);
            this.AddRow(this.gbTimings, this.label9, this.tbConnDelay, "ConnDelay", "Connect Delay (ms)", 1, false);
            this.AddRow(this.gbTimings, this.label10, this.tbConnTimeout, "ConnTimeout", "Connect Timeout (ms)", 2, false);
            this.AddRow(this.gbTimings, this.label11, this.tbInitDelay, "InitDelay", "Init Delay (ms)", 3, false);
            this.AddRow(this.gbTimings, this.label12, this.tbCloseDelay, "CloseDelay", "Close Delay (ms)", 4, false);
            this.gbTimings.Location = new System.Drawing.Point(309, 3);
            this.gbTimings.Name = "gbTimings";
            this.gbTimings.Size = new System.Drawing.Size(300, 164);
            this.gbTimings.TabIndex = 2;
            this.gbTimings.TabStop = false;
            this.gbTimings.Text = "Connection";
            // 
            // btUpdate
            // 
            this.btUpdate.Enabled = false;
            this.btUpdate.Location = new System.Drawing.Point(3, 259);
            this.btUpdate.Name = "btUpdate";
            this.btUpdate.Size = new System.Drawing.Size(90, 24);
            this.btUpdate.TabIndex = 3;
            this.btUpdate.Text = "Update";
            this.btUpdate.UseVisualStyleBackColor = true;
            this.btUpdate.Click += new System.EventHandler(this.btUpdate_Click);
            // 
            // HostJALBEBEXComPortInfoForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.gbTimings);
            this.Controls.Add(this.btUpdate);
            this.Name = "HostJALBEBEXComPortInfoForm";
            this.Size = new System.Drawing.Size(612, 290);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.gbTimings.ResumeLayout(false);
            this.gbTimings.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
