using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SelbeVex;
using ObdaTia;
using JALBEBEXConfigBase;
using System.Net;

namespace SelviRo
{
	public class PortDataTCPModeConfigFormV1 : ConfigDataBaseForm
	{
		private System.Windows.Forms.NumericUpDown numDataIdle;
		private System.Windows.Forms.CheckBox cbDataIdle;
		private System.Windows.Forms.GroupBox groupBox1;
        private GroupBox groupBox2;
        private SelbeVex.MaskedTextBox mtbPeerPort;
        private SelbeVex.MaskedTextBox mtbPeerIP;
        private Label label2;
        private Label label1;

		/// <summary>
		/// Index into UsdgInfos that selects the entry this form edits.
		/// </summary>
		private int m_PortIndex;
        private JALBEBEXConfigOld.PortBaseInfoV1 m_PortBaseInfoV1;
        private JALBEBEXConfigOld.PortUsdgInfoV1 m_PortUsdgInfoV1;
        /// <summary>
        /// The list entry all loads, comparisons and writes use; SetFormData assigns it.
        /// </summary>
        private JALBEBEXConfigOld.SinglePortUsdgInfoV1 m_ActivePortUsdgInfoV1;
        private System.ComponentModel.IContainer components;

        public PortDataTCPModeConfigFormV1()
            : this(null)
        {
        }

        public PortDataTCPModeConfigFormV1(DeviceBase device)
            : base(device)
        {
            InitializeComponent();

            this.LoadDataNode("PortDataTCPModeConfigFormV1");
        }

        public override bool IsDirty
        {
            get
            {
                if (!this.cbDataIdle.Checked)
                {
                    // An unchecked box stands for a stored value of 0, so any nonzero stored value
                    // counts as a change.
                    if (this.m_ActivePortUsdgInfoV1.DataIdleSecond != 0)
                        return true;
                }
                else if (this.m_ActivePortUsdgInfoV1.DataIdleSecond != (ushort)numDataIdle.Value)
                {
                    return true;
                }

                string peerIP = (mtbPeerIP.Text == String.Empty) ? "0.0.0.0" : mtbPeerIP.Text;
                if (!peerIP.Equals(this.m_ActivePortUsdgInfoV1.MasterTxDestination.ToString()))
                    return true;

                // The comparison is textual. OnResetFormData shows a stored port of 0 as 5100, so
                // that entry reads as changed right after loading.
                if (!mtbPeerPort.Text.Equals(this.m_ActivePortUsdgInfoV1.MasterTxDestinationTCPPort.ToString()))
                    return true;

                return false;
            }
        }

        public override void LockForm()
        {
            if (this.InvokeRequired)
            {
                // Re-posts the call onto the control's UI thread when the caller is on another
                // thread.
                this.BeginInvoke(new NoArgsEventHandler(this.LockForm));
                return;
            }
        }

        public override void UnlockForm()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new NoArgsEventHandler(this.UnlockForm));
                return;
            }
        }

        public override void OnResetFormData()
        {
            numDataIdle.Maximum = 65535;
            // The minimum of 1 keeps 0 out of the spinner; the checkbox alone expresses 0.
            numDataIdle.Minimum = 1;
            cbDataIdle.Visible = true;
            cbDataIdle.Checked = (this.m_ActivePortUsdgInfoV1.DataIdleSecond != 0);
            // A stored 0 fails this check, so the spinner keeps its previous value, 90 on first
            // load, ready for when the box is checked.
            if (this.m_ActivePortUsdgInfoV1.DataIdleSecond >= numDataIdle.Minimum &&
                this.m_ActivePortUsdgInfoV1.DataIdleSecond <= numDataIdle.Maximum)
            {
                numDataIdle.Value = this.m_ActivePortUsdgInfoV1.DataIdleSecond;
            }

            // WinForms raises CheckedChanged only when Checked actually changes, so this call
            // keeps the spinner's Enabled state in step even when the value did not change.
            this.cbDataIdle_CheckedChanged(this, EventArgs.Empty);

            mtbPeerIP.Text = m_ActivePortUsdgInfoV1.MasterTxDestination.ToString();
            if (mtbPeerIP.Text.Equals("0.0.0.0"))
                mtbPeerIP.Text = "";

            mtbPeerPort.Text = m_ActivePortUsdgInfoV1.MasterTxDestinationTCPPort.ToString();
            if (mtbPeerPort.Text.Equals("0"))
                mtbPeerPort.Text = "5100"; 

            base.OnResetFormData();
        }
        
        public override void UpdateConfigData()
        {
            if (!this.cbDataIdle.Checked)
            {
                if (this.m_ActivePortUsdgInfoV1.DataIdleSecond != 0)
                {
                    // Unchecking disables the idle timeout by storing 0.
                    this.m_ActivePortUsdgInfoV1.DataIdleSecond = 0;
                }
            }
            else if (this.m_ActivePortUsdgInfoV1.DataIdleSecond != (ushort)numDataIdle.Value)
            {
                this.m_ActivePortUsdgInfoV1.DataIdleSecond = (ushort)numDataIdle.Value;
            }

            string peerIP = (mtbPeerIP.Text == String.Empty) ? "0.0.0.0" : mtbPeerIP.Text;
            if (!peerIP.Equals(m_ActivePortUsdgInfoV1.MasterTxDestination.ToString()))
            {
                if (mtbPeerIP.Text == String.Empty)
                    mtbPeerIP.Text = "0.0.0.0";

                m_ActivePortUsdgInfoV1.MasterTxDestination = IPAddress.Parse(mtbPeerIP.Text);
            }

            if (!mtbPeerPort.Text.Equals(m_ActivePortUsdgInfoV1.MasterTxDestinationTCPPort.ToString()))
                m_ActivePortUsdgInfoV1.MasterTxDestinationTCPPort = UInt16.Parse(mtbPeerPort.Text); 
        }

        public void SetFormData(JALBEBEXConfigOld.PortBaseInfoV1 portBaseInfoV1, JALBEBEXConfigOld.PortUsdgInfoV1 portUsdgInfoV1, int index)
        {
            this.m_PortBaseInfoV1 = portBaseInfoV1;
            this.m_PortUsdgInfoV1 = portUsdgInfoV1;
            this.m_PortIndex = index;
            // The active entry must be chosen before OnResetFormData runs, because that method
            // reads it.
            this.m_ActivePortUsdgInfoV1 = this.m_PortUsdgInfoV1.UsdgInfos[this.m_PortIndex];

            this.OnResetFormData();

            this.SubscribeConfigDataChange(this.m_PortBaseInfoV1);
            this.SubscribeConfigDataChange(this.m_PortUsdgInfoV1);
        }

        private void cbDataIdle_CheckedChanged(object sender, System.EventArgs e)
        {
            numDataIdle.Enabled = this.cbDataIdle.Checked;
            OnFormDataChanged();
        }

        private void numDataIdle_ValueChanged(object sender, System.EventArgs e)
        {
            OnFormDataChanged();            
        }

        private void mtbPeerIP_TextChanged(object sender, EventArgs e)
        {
            this.OnFormDataChanged();
        }

        private void mtbPeerPort_TextChanged(object sender, EventArgs e)
        {
            int port;

            // Text that is not an integer, including empty text, returns early without raising a
            // data change.
            if (!Int32.TryParse(mtbPeerPort.Text, out port))
                return;

            // With MaxLength 5, text such as 99999 is capped, for example 70000 becomes 65535.
            if (port > 65535)
                mtbPeerPort.Text = "65535";

            this.OnFormDataChanged();
        }

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.numDataIdle = new System.Windows.Forms.NumericUpDown();
            this.cbDataIdle = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.mtbPeerPort = new SelbeVex.MaskedTextBox();
            this.mtbPeerIP = new SelbeVex.MaskedTextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.numDataIdle)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // numDataIdle
            // 
            this.numDataIdle.Location = new System.Drawing.Point(6, 43);
            this.numDataIdle.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.numDataIdle.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numDataIdle.Name = "numDataIdle";
            this.numDataIdle.Size = new System.Drawing.Size(108, 22);
            this.numDataIdle.TabIndex = 20;
            this.numDataIdle.Value = new decimal(new int[] {
            90,
            0,
            0,
            0});
            this.numDataIdle.ValueChanged += new System.EventHandler(this.numDataIdle_ValueChanged);
            // 
            // cbDataIdle
            // 
            this.cbDataIdle.AutoSize = true;
            this.cbDataIdle.Location = new System.Drawing.Point(6, 21);
            this.cbDataIdle.Name = "cbDataIdle";
            this.cbDataIdle.Size = new System.Drawing.Size(158, 16);
            this.cbDataIdle.TabIndex = 19;
            this.cbDataIdle.Text = "Enable Data Idle Timeout (s)";
            this.cbDataIdle.UseVisualStyleBackColor = true;
            this.cbDataIdle.CheckedChanged += new System.EventHandler(this.cbDataIdle_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.numDataIdle);
            this.groupBox1.Controls.Add(this.cbDataIdle);
            this.groupBox1.Location = new System.Drawing.Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(182, 77);
            this.groupBox1.TabIndex = 21;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Timeout Setting";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.mtbPeerPort);
            this.groupBox2.Controls.Add(this.mtbPeerIP);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Location = new System.Drawing.Point(3, 86);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(182, 78);
            this.groupBox2.TabIndex = 22;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Peer for Receiving Data";
            // 
            // mtbPeerPort
            // 
            this.mtbPeerPort.AllowNullValue = false;
            this.mtbPeerPort.AutoResetDefaultValue = false;
            this.mtbPeerPort.ClearOnEsc = false;
            this.mtbPeerPort.DefaultValue = "";
            this.mtbPeerPort.EventOnEnter = false;
            this.mtbPeerPort.Location = new System.Drawing.Point(68, 47);
            this.mtbPeerPort.Masked = SelbeVex.DataMask.Integer;
            this.mtbPeerPort.MaximumValue = 2147483647;
            this.mtbPeerPort.MaxLength = 5;
            this.mtbPeerPort.MinimumValue = -2147483648;
            this.mtbPeerPort.Name = "mtbPeerPort";
            this.mtbPeerPort.Size = new System.Drawing.Size(87, 22);
            this.mtbPeerPort.TabIndex = 3;
            this.mtbPeerPort.TextChanged += new System.EventHandler(this.mtbPeerPort_TextChanged);
            // 
            // mtbPeerIP
            // 
            this.mtbPeerIP.AllowNullValue = true;
            this.mtbPeerIP.AutoResetDefaultValue = false;
            this.mtbPeerIP.ClearOnEsc = false;
            this.mtbPeerIP.DefaultValue = "";
            this.mtbPeerIP.EventOnEnter = false;
            this.mtbPeerIP.Location = new System.Drawing.Point(68, 19);
            this.mtbPeerIP.Masked = SelbeVex.DataMask.PeerIpAddress;
            this.mtbPeerIP.MaximumValue = 2147483647;
            this.mtbPeerIP.MinimumValue = -2147483648;
            this.mtbPeerIP.Name = "mtbPeerIP";
            this.mtbPeerIP.Size = new System.Drawing.Size(87, 22);
            this.mtbPeerIP.TabIndex = 2;
            this.mtbPeerIP.TextChanged += new System.EventHandler(this.mtbPeerIP_TextChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(7, 50);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(24, 12);
            this.label2.TabIndex = 1;
            this.label2.Text = "Port";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(7, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(55, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "IP Address";
            // 
            // PortDataTCPModeConfigFormV1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Name = "PortDataTCPModeConfigFormV1";
            this.Size = new System.Drawing.Size(191, 169);
            ((System.ComponentModel.ISupportInitialize)(this.numDataIdle)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion
	}
}
