/*
 * Ethernet page of the WAN port of a router device (SupportWan). SingleEthernetConfigForm hides
 * the default gateway on such devices, because their LAN ports take no gateway; the WAN port is
 * the one that has it, so this page shows it again and otherwise edits the port the same way.
 */
using System;
using SelbeVex;

namespace ObdaTia
{
    public class SingleWanConfigForm : SingleEthernetConfigForm
    {
        #region Constructor
        public SingleWanConfigForm()
            : this(null)
        {
        }

        public SingleWanConfigForm(DeviceBase device)
            : base(device)
        {
            InitializeComponent();

            this.label4.Visible = true;
            this.ipboxGateway.Visible = true;
        }
        #endregion

        #region Layout
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // SingleWanConfigForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.Name = "SingleWanConfigForm";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
