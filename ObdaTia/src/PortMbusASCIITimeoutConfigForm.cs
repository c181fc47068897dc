/*
 * Edits the ASCII character timeout, in milliseconds, for one port's master settings through a
 * single masked text box. SetFormData picks the port's entry from the shared collection and calls
 * OnResetFormData, which loads the allowed range and the current value. UpdateConfigData writes
 * the parsed text back, and IsDirty compares by the same parsing rule. Edits in the box are
 * reported through OnFormDataChanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using SelbeVex;
using JALBEBEXConfigNew;

namespace ObdaTia
{
    public class PortMbusASCIITimeoutConfigForm : ConfigDataBaseForm
    {
        private int m_PortIndex;
        private PortMbusMasterInfoV2 m_MbusMasterInfos;
        private SinglePortMbusMasterInfoV2 m_ActiveMbusMasterInfo;

        /// <summary>
        /// Static, so shared by all instances of this class through the data-node overrides.
        /// </summary>
        protected static SelnoviaDataNode m_LanguageDataNode;
        protected static SelnoviaDataNode m_LayoutDataNode;
        protected static SelnoviaDataNode m_ResourceDataNode;

        private IContainer components;
        private System.Windows.Forms.Label label1;
        private SelbeVex.MaskedTextBox mtbASCIICharTO;

        public PortMbusASCIITimeoutConfigForm()
            :
            this(null)
        {
        }

        public PortMbusASCIITimeoutConfigForm(DeviceBase device)
            : base(device)
        {
            this.InitializeComponent();

            this.LoadDataNode("PortMbusASCIITimeoutConfigForm");
        }

        #region ConfigDataBaseForm member

        public override SelnoviaDataNode LanguageDataNode
        {
            get
            {
                return PortMbusASCIITimeoutConfigForm.m_LanguageDataNode;
            }
            set
            {
                PortMbusASCIITimeoutConfigForm.m_LanguageDataNode = value;
            }
        }
        public override SelnoviaDataNode LayoutDataNode
        {
            get
            {
                return PortMbusASCIITimeoutConfigForm.m_LayoutDataNode;
            }
            set
            {
                PortMbusASCIITimeoutConfigForm.m_LayoutDataNode = value;
            }
        }
        public override SelnoviaDataNode ResourceDataNode
        {
            get
            {
                return PortMbusASCIITimeoutConfigForm.m_ResourceDataNode;
            }
            set
            {
                PortMbusASCIITimeoutConfigForm.m_ResourceDataNode = value;
            }
        }
        public override void OnResetFormData()
        {
            // The range from the collection replaces the designer's 10 to 65535; SetFormData must
            // have run first, since m_MbusMasterInfos and m_ActiveMbusMasterInfo are read here.
            this.mtbASCIICharTO.MaximumValue = this.m_MbusMasterInfos.MaxASCIICharTimeout;
            this.mtbASCIICharTO.MinimumValue = this.m_MbusMasterInfos.MinASCIICharTimeout;
            this.mtbASCIICharTO.Text = this.m_ActiveMbusMasterInfo.ASCIICharTimeout.ToString();

            base.OnResetFormData();
        }

        public override void UpdateConfigData()
        {
            ushort value;
            // Text that does not parse as a ushort, such as an empty box or "70000" (MaxLength 5
            // allows it, but ushort ends at 65535), is stored as DefaultValue, set to "1000" in
            // InitializeComponent.
            if (!ushort.TryParse(this.mtbASCIICharTO.Text, out value))
            {
                value = ushort.Parse(this.mtbASCIICharTO.DefaultValue);
            }

            this.m_ActiveMbusMasterInfo.ASCIICharTimeout = value;
        }

        public override bool IsDirty
        {
            get
            {
                ushort value;
                // Uses the same fallback as UpdateConfigData, so the form is dirty exactly when
                // saving would change the stored value; an empty box over a stored 1000, for
                // example, is not dirty.
                if (!ushort.TryParse(this.mtbASCIICharTO.Text, out value))
                {
                    value = ushort.Parse(this.mtbASCIICharTO.DefaultValue);
                }
                if (value != this.m_ActiveMbusMasterInfo.ASCIICharTimeout)
                {
                    return true;
                }
                return false;
            }
        }
        #endregion ConfigDataBaseForm member

        /// <summary>
        /// The entry is picked before OnResetFormData, which reads it; Index must be within
        /// MbusMasterInfos.
        /// </summary>
        public void SetFormData(PortMbusMasterInfoV2 mbusMasterInfos, int Index)
        {
            this.m_PortIndex = Index;
            this.m_MbusMasterInfos = mbusMasterInfos;

            this.m_ActiveMbusMasterInfo = this.m_MbusMasterInfos.MbusMasterInfos[this.m_PortIndex];

            this.OnResetFormData();

            this.SubscribeConfigDataChange(this.m_MbusMasterInfos);
        }

        /// <summary>
        /// Fires on every text change, including the one OnResetFormData makes when it loads a
        /// different value.
        /// </summary>
        private void mtbASCIICharTO_TextChanged(object sender, EventArgs e)
        {
            this.OnFormDataChanged();
        }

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
            this.label1 = new System.Windows.Forms.Label();
            this.mtbASCIICharTO = new SelbeVex.MaskedTextBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 14);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(149, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "ASCII Character Timeout (ms)";
            // 
            // mtbASCIICharTO
            // 
            this.mtbASCIICharTO.AllowNullValue = false;
            this.mtbASCIICharTO.AutoResetDefaultValue = true;
            this.mtbASCIICharTO.ClearOnEsc = true;
            this.mtbASCIICharTO.DefaultValue = "1000";
            this.mtbASCIICharTO.EventOnEnter = false;
            this.mtbASCIICharTO.Location = new System.Drawing.Point(169, 11);
            this.mtbASCIICharTO.Masked = SelbeVex.DataMask.Integer;
            this.mtbASCIICharTO.MaximumValue = 65535;
            this.mtbASCIICharTO.MaxLength = 5;
            this.mtbASCIICharTO.MinimumValue = 10;
            this.mtbASCIICharTO.Name = "mtbASCIICharTO";
            this.mtbASCIICharTO.Size = new System.Drawing.Size(60, 22);
            this.mtbASCIICharTO.TabIndex = 3;
            this.mtbASCIICharTO.TextChanged += new System.EventHandler(this.mtbASCIICharTO_TextChanged);
            // 
            // PortMbusASCIITimeoutConfigForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mtbASCIICharTO);
            this.Controls.Add(this.label1);
            this.Name = "PortMbusASCIITimeoutConfigForm";
            this.Size = new System.Drawing.Size(233, 39);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
