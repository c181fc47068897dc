/*
 * Edits the UDP timing and send-port settings of one serial port's data-mode entry: the response
 * timeout, an optional frame break, and which Ethernet ports carry server-mode UDP sends.
 * SetFormData must run first, because it stores the mode info and fills the port list that
 * OnResetFormData, UpdateConfigData and IsDirty read by fixed indices. The check list holds one
 * item per Ethernet port, followed by an auto-select item when the device supports it. Ports are
 * stored as a bitmask, bit n for item n, with the value 4 meaning auto-select. Every user edit
 * raises OnFormDataChanged.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;

using JALBEBEXConfigNew;

namespace ObdaTia
{
    public partial class PortUsdgModeUDPTimeoutConfigForm : ConfigDataBaseForm
    {
        /// <summary>
        /// Chains to the device constructor with a null device, so m_Device stays null until one is
        /// given.
        /// </summary>
        public PortUsdgModeUDPTimeoutConfigForm()
            : this(null)
        {
        }

        #region member

        /// <summary>
        /// Index into m_DataModeInfos.DataModeInfos; it picks the entry that m_ActiveDataModeInfo
        /// points at.
        /// </summary>
        private int m_PortIndex;
        private PortDataModeInfoV2 m_DataModeInfos;
        private SinglePortDataModeInfoV2 m_ActiveDataModeInfo;

        /// <summary>
        /// These nodes are static, so all instances share them through the overridden properties
        /// below.
        /// </summary>
        protected static SelbeVex.SelnoviaDataNode m_LanguageDataNode = null;
        protected static SelbeVex.SelnoviaDataNode m_LayoutDataNode = null;
        protected static SelbeVex.SelnoviaDataNode m_ResourceDataNode = null;

        /// <summary>
        /// Each constructor replaces these defaults with translated text from the language node,
        /// keeping the default when no entry exists.
        /// </summary>
        private static string m_StrAutoEth = "Auto Ethernet select";
        private static string m_StrFrameBreadError = "Frame break value should less than response timeout.";

        /// <summary>
        /// Its error is set only by FocusOnInvalidControl and cleared when the frame break text
        /// changes.
        /// </summary>
        private ErrorProvider m_ErrorProvider = new ErrorProvider();

        /// <summary>
        /// Mask value meaning auto-select; 4 is 1 &lt;&lt; 2, the same bit as check-list item 2.
        /// </summary>
        private int SetUDPAutoSelect = 4;

        #endregion

        public PortUsdgModeUDPTimeoutConfigForm(DeviceBase device)
            : base(device)
        {
            InitializeComponent();

            // Must follow InitializeComponent and come before the lookups below, which read
            // m_LanguageDataNode.
            LoadDataNode("PortUsdgModeUDPTimeoutConfigForm");

            m_StrAutoEth = m_LanguageDataNode["m_StrAutoEth"].GetString(m_StrAutoEth);
            m_StrFrameBreadError = m_LanguageDataNode["m_StrFrameBreadError"].GetString(m_StrFrameBreadError);
        }
        
        public override SelbeVex.SelnoviaDataNode LanguageDataNode
        {
            get { return m_LanguageDataNode; }
            set { m_LanguageDataNode = value; }
        }

        public override SelbeVex.SelnoviaDataNode LayoutDataNode
        {
            get { return m_LayoutDataNode; }
            set { m_LayoutDataNode = value; }
        }

        public override SelbeVex.SelnoviaDataNode ResourceDataNode
        {
            get { return m_ResourceDataNode; }
            set { m_ResourceDataNode = value; }
        }

        public override void OnResetFormData()
        {
            // Ranges come from the mode info and replace the designer's limits; zero stored values
            // leave the current text, for example the designer's "1000".
            mtbResponseTimeout.MaximumValue = m_DataModeInfos.MaxUDPResponseTimeout;
            mtbResponseTimeout.MinimumValue = m_DataModeInfos.MinUDPResponseTimeout;
            if (m_ActiveDataModeInfo.UDPResponseTimeout != 0)
            {
                mtbResponseTimeout.Text = m_ActiveDataModeInfo.UDPResponseTimeout.ToString();
            }

            // The frame break's upper limit reuses the response-timeout maximum.
            mtbFrameBreak.MaximumValue = m_DataModeInfos.MaxUDPResponseTimeout;
            mtbFrameBreak.MinimumValue = m_DataModeInfos.MinUDPFrameBreak;
            cbEnableFrameBreak.Visible = m_DataModeInfos.AllowDisableUDPFrameBreak;
            // When the checkbox is hidden, frame break is forced on; otherwise it is on only when
            // a nonzero break is stored.
            cbEnableFrameBreak.Checked = m_DataModeInfos.AllowDisableUDPFrameBreak ? (m_ActiveDataModeInfo.UDPFrameBreak != 0) : true;
            if (m_ActiveDataModeInfo.UDPFrameBreak != 0)
            {
                mtbFrameBreak.Text = m_ActiveDataModeInfo.UDPFrameBreak.ToString();
            }
            // Called directly to sync mtbFrameBreak.Enabled, because assigning an unchanged
            // Checked value raises no event.
            cbEnableFrameBreak_CheckedChanged(this,EventArgs.Empty);

            for (int nEthPort = 0; nEthPort < m_Device.EthPortAmount; nEthPort++)
            {
                // Item n is checked when bit n is set; for example, a mask of 3 checks items 0 and
                // 1.
                bool bCheck = (m_ActiveDataModeInfo.UDPServerModeSendEthPorts & (1 << nEthPort)) == (1 << nEthPort);
                clbEthPorts.SetItemChecked(nEthPort, bCheck);
            }
            // A stored mask of 4 sets no port bit in the loop when there are two ports, so the
            // auto item is checked here instead.
            if (m_ActiveDataModeInfo.UDPServerModeSendEthPorts == SetUDPAutoSelect && m_Device.EthPortAmount > 1)
            {
                clbEthPorts.SetItemChecked(2, true);
            }
            else if( clbEthPorts.CheckedItems.Count == 0)
            { 
                // An empty selection falls back to the first port, so at least one item is always
                // shown checked.
                clbEthPorts.SetItemChecked(0, true);
            }
            base.OnResetFormData();
        }

        public override void UpdateConfigData()
        {
            UInt16 timeout;
            // Text that doesn't parse as a UInt16, such as empty or over 65535, falls back to the
            // control's DefaultValue.
            if (!UInt16.TryParse(mtbResponseTimeout.Text, out timeout))
            {
                timeout = UInt16.Parse(mtbResponseTimeout.DefaultValue);
            }
            m_ActiveDataModeInfo.UDPResponseTimeout = timeout;

            UInt16 frameBreak;
            if (!UInt16.TryParse(mtbFrameBreak.Text, out frameBreak))
            {
                frameBreak = UInt16.Parse(mtbFrameBreak.DefaultValue);
            }
            // A stored frame break of 0 means disabled, matching the test in OnResetFormData.
            if (!cbEnableFrameBreak.Checked)
            {
                m_ActiveDataModeInfo.UDPFrameBreak = 0;
            }
            else
            {
                m_ActiveDataModeInfo.UDPFrameBreak = frameBreak;
            }

            UInt16 ethPort = 0;
            for (int nEthPort = 0; nEthPort < m_Device.EthPortAmount; nEthPort++)
            {
                if (clbEthPorts.GetItemChecked(nEthPort))
                {
                    ethPort |= (UInt16)(1 << nEthPort);
                }
                else if(m_Device.SupportUsdgUDPAutoSelectEth && clbEthPorts.GetItemChecked(2))
                {
                    ethPort = (UInt16)(SetUDPAutoSelect);
                }
            }
            if (m_ActiveDataModeInfo.UDPServerModeSendEthPorts != ethPort)
            {
                m_ActiveDataModeInfo.UDPServerModeSendEthPorts = ethPort;
            }
        }

        /// <summary>
        /// Passes only when the timeout parses and, with frame break on, the break parses and is
        /// not greater than the timeout; 500 and 1000 fail, 500 and 500 pass.
        /// </summary>
        public override bool CheckUserInputValidate()
        {

            UInt16 responseTimeout;
            if (!UInt16.TryParse(mtbResponseTimeout.Text, out responseTimeout))
            {
                return false;
            }

            if (cbEnableFrameBreak.Checked)
            {
                UInt16 frameBreak;
                if (!UInt16.TryParse(mtbFrameBreak.Text, out frameBreak))
                {
                    return false;
                }

                if (frameBreak > responseTimeout)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Repeats the checks of CheckUserInputValidate in the same order and focuses the first
        /// failing control; only the break-over-timeout case also shows an error icon.
        /// </summary>
        public override void FocusOnInvalidControl()
        {
            UInt16 responseTimeout;
            if (!UInt16.TryParse(mtbResponseTimeout.Text, out responseTimeout))
            {
                mtbResponseTimeout.Focus();
                return;
            }
            if (cbEnableFrameBreak.Checked)
            {
                UInt16 frameBreak;
                if (!UInt16.TryParse(mtbFrameBreak.Text, out frameBreak))
                {
                    mtbFrameBreak.Focus();
                    return;
                }
                if (frameBreak > responseTimeout)
                {
                    m_ErrorProvider.SetError(mtbFrameBreak, m_StrFrameBreadError);
                    mtbFrameBreak.Focus();
                    return;
                }
            }
        }

        public override bool IsDirty
        {
            get
            {

                UInt16 timeout;
                if (!UInt16.TryParse(mtbResponseTimeout.Text, out timeout))
                {
                    timeout = UInt16.Parse(mtbResponseTimeout.DefaultValue);
                }
                if (timeout != m_ActiveDataModeInfo.UDPResponseTimeout)
                {
                    return true;
                }

                // The checkbox state is compared only when it is visible, since a hidden checkbox
                // is always checked.
                if (cbEnableFrameBreak.Visible && (cbEnableFrameBreak.Checked != (m_ActiveDataModeInfo.UDPFrameBreak != 0)))
                {
                    return true;
                }

                UInt16 frameBreak;
                if (!UInt16.TryParse(mtbFrameBreak.Text, out frameBreak))
                {
                    frameBreak = UInt16.Parse(mtbFrameBreak.DefaultValue);
                }
                // The break value counts only while enabled; a disabled break stores 0 whatever
                // the text says.
                if (cbEnableFrameBreak.Checked && (frameBreak != m_ActiveDataModeInfo.UDPFrameBreak))
                {
                    return true;
                }

                // Only the per-port items are compared bit by bit; the loop stops before the auto
                // item.
                for (int nEthPort = 0; nEthPort < m_Device.EthPortAmount; nEthPort++)
                {
                    bool bEnable = (m_ActiveDataModeInfo.UDPServerModeSendEthPorts & (1 << nEthPort)) != 0;
                    if (bEnable != clbEthPorts.GetItemChecked(nEthPort))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public void SetFormData(PortDataModeInfoV2 DataModeInfos, int Index)
        {
            m_PortIndex = Index;
            m_DataModeInfos = DataModeInfos;
            m_ActiveDataModeInfo = m_DataModeInfos.DataModeInfos[m_PortIndex];

            // Items must exist before OnResetFormData, which checks them by index; the auto item
            // is appended after the last port.
            clbEthPorts.Items.Clear();
            for (int nEthPort = 0; nEthPort < m_Device.EthPortAmount; nEthPort++)
            {
                clbEthPorts.Items.Add(m_Device.GetNetPrefix(nEthPort) + m_Device.GetNetAliasID(nEthPort).ToString());
            }
            if (m_Device.SupportUsdgUDPAutoSelectEth)
            {
                clbEthPorts.Items.Add(m_StrAutoEth);
            }

            OnResetFormData();

            // Subscribes only after the form is filled from the data.
            SubscribeConfigDataChange(m_DataModeInfos);
        }

        private void cbEnableFrameBreak_CheckedChanged(object sender, EventArgs e)
        {
            mtbFrameBreak.Enabled = cbEnableFrameBreak.Checked;
            OnFormDataChanged();
        }

        private void mtbResponseTimeout_TextChanged(object sender, EventArgs e)
        {
            OnFormDataChanged();
        }

        private void mtbFrameBreak_TextChanged(object sender, EventArgs e)
        {
            m_ErrorProvider.SetError(mtbFrameBreak, "");
            OnFormDataChanged();
        }

        private void clbEthPorts_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // Clicking the only checked item while it is selected keeps it checked, so the list
            // cannot become empty.
            if (clbEthPorts.CheckedItems.Count == 1 && clbEthPorts.CheckedItems.Contains(clbEthPorts.SelectedItem))
            {
                e.NewValue = CheckState.Checked;
            }
            else
            {
                if(m_Device.SupportUsdgUDPAutoSelectEth)
                {
                    // Index 2 is the auto item; checking it clears items 0 and 1, so auto and
                    // explicit ports exclude each other.
                    if (e.Index == 2)
                    {
                        if (clbEthPorts.GetItemChecked(e.Index))
                        {
                            e.NewValue = CheckState.Unchecked;
                        }
                        else
                        {
                            clbEthPorts.SetItemChecked(0, false);
                            clbEthPorts.SetItemChecked(1, false);
                            e.NewValue = CheckState.Checked;
                        }
                    }
                    else
                    {
                        if (clbEthPorts.GetItemChecked(e.Index))
                        {
                            e.NewValue = CheckState.Unchecked;
                        }
                        else
                        {
                            // Checking a port clears the auto item.
                            clbEthPorts.SetItemChecked(2, false);
                            e.NewValue = CheckState.Checked;
                        }
                    }
                }
            }
            OnFormDataChanged();
        }
    }
}
