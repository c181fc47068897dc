/*
 * Edits one port's data idle timeout, for either its data-mode or its control-mode settings,
 * depending on which SetFormData overload was called. SetFormData picks the port's entry from the
 * shared info lists, loads the controls through OnResetFormData, and then subscribes to changes in
 * those lists. The checkbox and the text box together encode the timeout: an unchecked box stands
 * for a stored value of 0, and a checked box for the number typed. UpdateConfigData writes the
 * controls back into the selected entry, and IsDirty compares them with it. Both try the data-mode
 * entry first.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using SelbeVex;
using JALBEBEXConfigNew;

namespace ObdaTia
{
    public class PortUsdgModeBasicConfigForm : ConfigDataBaseForm
    {
        private IContainer components;
        private CheckBox cbDataIdle;
        private Label label4;
        private SelbeVex.MaskedTextBox mtbDataIdle;

        /// <summary>
        /// Position of the edited port in the per-port arrays; both SetFormData overloads use it to
        /// pick the active entries.
        /// </summary>
        int m_PortIndex;
        PortBaseInfoV2 m_PortInfos;
        PortControlModeInfoV2 m_ControlModeInfos;
        /// <summary>
        /// Only one of this and m_ControlModeInfos is assigned, by whichever SetFormData overload
        /// runs; the methods below check the data-mode side first.
        /// </summary>
        PortDataModeInfoV2 m_DataModeInfos;

        SinglePortBaseInfoV2 m_ActivePortInfo;
        SinglePortControlModeInfoV2 m_ActiveControlModeInfo;
        SinglePortDataModeInfoV2 m_ActiveDataModeInfo;


        /// <summary>
        /// These fields are static, so every instance of this form shares the same nodes through
        /// the overridden properties below.
        /// </summary>
        protected static SelnoviaDataNode m_LanguageDataNode = null;
        protected static SelnoviaDataNode m_LayoutDataNode = null;
        protected static SelnoviaDataNode m_ResourceDataNode = null;

        public PortUsdgModeBasicConfigForm()
        {
            InitializeComponent();
        }

        public PortUsdgModeBasicConfigForm(DeviceBase device)
            : base(device)
        {
            InitializeComponent();

            LoadDataNode("PortUsdgModeBasicConfigForm");
        }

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


        /// <summary>
        /// The limits come from the mode info. When disabling is allowed, the box is checked only
        /// for a nonzero timeout, so a stored 0 shows unchecked with a greyed "0". Otherwise the
        /// box is hidden and forced checked, so the value is always edited and saved.
        /// </summary>
        public override void OnResetFormData()
        {
            if (m_DataModeInfos != null)
            {
                mtbDataIdle.MaximumValue = (int)m_DataModeInfos.MaxDataIdleTimeout;
                mtbDataIdle.MinimumValue = (int)m_DataModeInfos.MinDataIdleTimeout;

                if (m_DataModeInfos.AllowDisableDataIdleTimeout == true)
                {
                    cbDataIdle.Visible = true;
                    cbDataIdle.Checked = m_ActiveDataModeInfo.DataIdleTimeout != 0;
                }
                else
                {
                    cbDataIdle.Visible = false;
                    cbDataIdle.Checked = true;
                }

                mtbDataIdle.Text = m_ActiveDataModeInfo.DataIdleTimeout.ToString();
                // Setting Checked to its current value raises no CheckedChanged event, so the
                // handler is called directly to sync the text box's Enabled state and raise
                // FormDataChanged.
                cbDataIdle_CheckedChanged(this, System.EventArgs.Empty);
            }
            else if (m_ControlModeInfos != null)
            {
                mtbDataIdle.MaximumValue = (int)m_ControlModeInfos.MaxDataIdleTimeout;
                mtbDataIdle.MinimumValue = (int)m_ControlModeInfos.MinDataIdleTimeout;

                if (m_ControlModeInfos.AllowDisableDataIdleTimeout == true)
                {
                    cbDataIdle.Visible = true;
                    cbDataIdle.Checked = m_ActiveControlModeInfo.DataIdleTimeout != 0;
                }
                else
                {
                    cbDataIdle.Visible = false;
                    cbDataIdle.Checked = true;
                }

                mtbDataIdle.Text = m_ActiveControlModeInfo.DataIdleTimeout.ToString();
                cbDataIdle_CheckedChanged(this, System.EventArgs.Empty);
            }

            base.OnResetFormData();
        }

        /// <summary>
        /// Unparsable text, such as an empty box or "70000" (which exceeds ushort), falls back to
        /// DefaultValue, which InitializeComponent sets to "90".
        /// </summary>
        public override void UpdateConfigData()
        {
            ushort UI;

            if (ushort.TryParse(mtbDataIdle.Text, out UI) == false)
            {
                UI = ushort.Parse(mtbDataIdle.DefaultValue);
            }

            // An unchecked box stores 0, which OnResetFormData reads back as disabled.
            if (m_ActiveDataModeInfo != null)
            {
                if (cbDataIdle.Checked == false)
                {
                    m_ActiveDataModeInfo.DataIdleTimeout = 0;
                }
                else
                {
                    m_ActiveDataModeInfo.DataIdleTimeout = UI;
                }
            }
            else if(m_ActiveControlModeInfo != null)
            {
                if (cbDataIdle.Checked == false)
                {
                    m_ActiveControlModeInfo.DataIdleTimeout = 0;
                }
                else
                {
                    m_ActiveControlModeInfo.DataIdleTimeout= UI;
                }
            }
        }

        /// <summary>
        /// Compares the controls with the active entry without writing anything. The checkbox state
        /// counts only while the box is visible, and the number only while it is checked. For
        /// example, a stored 30 with the box checked and text "45" is dirty, while a stored 0 with
        /// the box unchecked is not, whatever the text.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                ushort UI;

                if (ushort.TryParse(mtbDataIdle.Text, out UI) == false)
                {
                    UI = ushort.Parse(mtbDataIdle.DefaultValue);;
                }

                if (m_ActiveDataModeInfo != null)
                {
                    if (cbDataIdle.Visible == true && cbDataIdle.Checked != (m_ActiveDataModeInfo.DataIdleTimeout != 0))
                    {
                        return true;
                    }

                    if (cbDataIdle.Checked == true && UI != m_ActiveDataModeInfo.DataIdleTimeout)
                    {
                        return true;
                    }
                }
                else if (m_ActiveControlModeInfo != null)
                {

                    if (cbDataIdle.Visible == true && cbDataIdle.Checked != (m_ActiveControlModeInfo.DataIdleTimeout != 0))
                    {
                        return true;
                    }

                    if (cbDataIdle.Checked == true && UI != m_ActiveControlModeInfo.DataIdleTimeout)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// The index must be valid for both arrays. The controls are loaded before the form
        /// subscribes to changes in the lists.
        /// </summary>
        public void SetFormData(PortBaseInfoV2 portInfos, PortDataModeInfoV2 dataModeInfos, int index)
        {
            m_PortInfos = portInfos;
            m_DataModeInfos = dataModeInfos;
            m_PortIndex = index;

            m_ActivePortInfo = m_PortInfos.BaseInfo[m_PortIndex];
            m_ActiveDataModeInfo = m_DataModeInfos.DataModeInfos[m_PortIndex];

            OnResetFormData();

            SubscribeConfigDataChange(m_PortInfos);
            SubscribeConfigDataChange(m_DataModeInfos);
        }

        public void SetFormData(PortBaseInfoV2 portInfos, PortControlModeInfoV2 controlModeInfos, int index)
        {
            m_PortInfos = portInfos;
            m_ControlModeInfos = controlModeInfos;
            m_PortIndex = index;

            m_ActivePortInfo = m_PortInfos.BaseInfo[m_PortIndex];
            m_ActiveControlModeInfo = m_ControlModeInfos.ControlModeInfos[m_PortIndex];

            OnResetFormData();

            SubscribeConfigDataChange(m_PortInfos);
            SubscribeConfigDataChange(m_ControlModeInfos);
        }

        /// <summary>
        /// The timeout field can be edited only while the box is checked.
        /// </summary>
        private void cbDataIdle_CheckedChanged(object sender, EventArgs e)
        {
            mtbDataIdle.Enabled = cbDataIdle.Checked;
            OnFormDataChanged();
        }

        private void mtbDataIdle_TextChanged(object sender, EventArgs e)
        {
            OnFormDataChanged();
        }

		protected override void Dispose(bool disposing)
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
        /// The 1 to 65535 range set here is replaced by the mode's limits in OnResetFormData.
        /// </summary>
        private void InitializeComponent()
        {
            cbDataIdle = new CheckBox();
            label4 = new Label();
            mtbDataIdle = new SelbeVex.MaskedTextBox();
            SuspendLayout();
            cbDataIdle.AutoSize = true;
            cbDataIdle.Location = new System.Drawing.Point(2, 3);
            cbDataIdle.Name = "cbDataIdle";
            cbDataIdle.Size = new System.Drawing.Size(56, 16);
            cbDataIdle.TabIndex = 16;
            cbDataIdle.Text = "Enable";
            cbDataIdle.UseVisualStyleBackColor = true;
            cbDataIdle.CheckedChanged += new EventHandler(cbDataIdle_CheckedChanged);
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(3, 31);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(104, 12);
            label4.TabIndex = 18;
            label4.Text = "Data Idle Timeout (s)";
            label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            mtbDataIdle.AllowNullValue = false;
            mtbDataIdle.AutoResetDefaultValue = true;
            mtbDataIdle.ClearOnEsc = true;
            mtbDataIdle.DefaultValue = "90";
            mtbDataIdle.EventOnEnter = false;
            mtbDataIdle.Location = new System.Drawing.Point(3, 46);
            mtbDataIdle.Masked = DataMask.Integer;
            mtbDataIdle.MaximumValue = 65535;
            mtbDataIdle.MaxLength = 5;
            mtbDataIdle.MinimumValue = 1;
            mtbDataIdle.Name = "mtbDataIdle";
            mtbDataIdle.Size = new System.Drawing.Size(108, 22);
            mtbDataIdle.TabIndex = 19;
            mtbDataIdle.Text = "90";
            mtbDataIdle.TextChanged += new EventHandler(mtbDataIdle_TextChanged);
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            Controls.Add(mtbDataIdle);
            Controls.Add(cbDataIdle);
            Controls.Add(label4);
            Name = "PortUsdgModeBasicConfigForm";
            Size = new System.Drawing.Size(114, 76);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
