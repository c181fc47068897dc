/*
 * Edits three TCP settings of one port: the response timeout (time sharing), the frame break, and
 * the auto-connect flag. SetFormData picks the port's entries by index and then calls
 * OnResetFormData to load the controls, so it has to run before the other overrides, which all
 * read those entries. The checkbox handlers enable or disable the matching text boxes and report
 * each edit through OnFormDataChanged. CheckUserInputValidate and FocusOnInvalidControl run the
 * same checks, UpdateConfigData writes the controls back with 0 meaning disabled, and IsDirty
 * compares the controls against the stored values.
 */
using System;
using System.Windows.Forms;
using System.Text;
using JALBEBEXConfigBase;
using JALBEBEXConfigNew;
using SelbeVex;

namespace ObdaTia
{
    public partial class PortUsdgModeTCPTimeoutConfigForm : ConfigDataBaseForm
    {
        //Messages
        private static string m_Message1 = "Frame break value should less than response timeout.";
        //Private Member Data:

        //PortBaseInfos' Index
        private int m_PortIndex;
        /// <summary>
        /// The whole collections; m_ActivePortInfo and m_ActiveDataModeInfo below hold their
        /// entries at m_PortIndex.
        /// </summary>
        private PortBaseInfoV2 m_PortInfos;

        //PortDataModeInfos' Index
        private PortDataModeInfoV2 m_DataModeInfos;

        /// <summary>
        /// Assigned only in SetFormData; every method that reads them relies on that call having
        /// run first.
        /// </summary>
        private SinglePortBaseInfoV2 m_ActivePortInfo;
        private SinglePortDataModeInfoV2 m_ActiveDataModeInfo;

        //Data Nodes:
        protected static SelnoviaDataNode m_LanguageDataNode = null;
        /// <summary>
        /// Static, so every instance of this form shares one set of data nodes, and a property
        /// setter replaces them for all instances.
        /// </summary>
        protected static SelnoviaDataNode m_LayoutDataNode = null;
        protected static SelnoviaDataNode m_ResourceDataNode = null;

        //Private Form Control
        private ErrorProvider m_ErrorProvide = new ErrorProvider();

        //Construction and initialization
        public PortUsdgModeTCPTimeoutConfigForm()
        {
            // Builds only the controls; no data node is loaded and the message stays in English.
            InitializeComponent();
        }

        public PortUsdgModeTCPTimeoutConfigForm(DeviceBase device)
            : base(device)
        {
            InitializeComponent();
            m_ErrorProvide.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            LoadDataNode("PortUsdgModeTCPTimeoutConfigForm");
            // m_Message1 is static, so this text replaces the message for every instance created
            // afterwards.
            m_Message1 = m_LanguageDataNode["Message1"].GetString(m_Message1);
        }

        //Data Node Property
        public override SelnoviaDataNode LanguageDataNode
        {
            set { m_LanguageDataNode = value; }
            get { return m_LanguageDataNode; }
        }

        public override SelnoviaDataNode LayoutDataNode
        {
            set { m_LayoutDataNode = value; }
            get { return m_LayoutDataNode; }
        }

        public override SelnoviaDataNode ResourceDataNode
        {
            set { m_ResourceDataNode = value; }
            get { return m_ResourceDataNode; }
        }

        public override void OnResetFormData()
        {
            // These limits from the data-mode info replace the designer's 100..65535 range.
            mtbResponseTimeout.MaximumValue = m_DataModeInfos.MaxTCPResponseTimeout;
            mtbResponseTimeout.MinimumValue = m_DataModeInfos.MinTCPResponseTimeout;

            //Response Timeout
            cbEnableTimeSharing.Visible = m_DataModeInfos.AllowDisableTCPResponseTimeout;
            // Zero stores "disabled". When disabling is not allowed, the box is hidden and forced
            // on; otherwise it is checked only if the stored value is nonzero.
            cbEnableTimeSharing.Checked = m_DataModeInfos.AllowDisableTCPResponseTimeout ? m_ActiveDataModeInfo.TCPResponseTimeout != 0 : true;
            // A stored 0 leaves the text box unchanged, so it keeps the designer's 1000 or
            // whatever value it held before.
            if (m_ActiveDataModeInfo.TCPResponseTimeout != 0)
            {
                mtbResponseTimeout.Text = m_ActiveDataModeInfo.TCPResponseTimeout.ToString();
            }

            //Frame Break
            mtbFrameBreak.MaximumValue = m_DataModeInfos.MaxTCPResponseTimeout;
            mtbFrameBreak.MinimumValue = m_DataModeInfos.MinTCPFrameBreak;
            cbEnableFrameBreak.Visible = m_DataModeInfos.AllowDisableTCPFrameBreak;
            cbEnableFrameBreak.Checked = m_DataModeInfos.AllowDisableTCPFrameBreak ? m_ActiveDataModeInfo.TCPFrameBreak != 0 : true;
            if (m_ActiveDataModeInfo.TCPFrameBreak != 0)
            {
                mtbFrameBreak.Text = m_ActiveDataModeInfo.TCPFrameBreak.ToString();
            }

            // Called directly because assigning the value Checked already has raises no
            // CheckedChanged event. The time-sharing handler runs next and may uncheck the frame
            // break again.
            cbEnableFrameBreak_CheckedChanged(this, System.EventArgs.Empty);

            cbEnableTimeSharing_CheckedChanged(this, System.EventArgs.Empty);
            // Tests the single auto-connect bit in EnAbleStatus.
            if ((m_ActivePortInfo.EnAbleStatus & (ushort)EnumEnAbleFlag.ENABLEAutoTcpConnect) == (ushort)EnumEnAbleFlag.ENABLEAutoTcpConnect)
            {
                enableAutoPeerIP.Checked = true;
            }
            else
            {
                enableAutoPeerIP.Checked = false;
            }
            base.OnResetFormData();
        }

        public override void UpdateConfigData()
        {
            ushort responseTimeout;
            // Text that fails to parse falls back to DefaultValue. This covers empty text, which
            // AllowNullValue permits here, and values above 65535: a response timeout becomes 100
            // and a frame break 1000.
            if (!ushort.TryParse(mtbResponseTimeout.Text, out responseTimeout)) { responseTimeout = ushort.Parse(mtbResponseTimeout.DefaultValue); }
            // An unchecked box stores 0, whatever the text holds.
            if (!cbEnableTimeSharing.Checked)
            {
                m_ActiveDataModeInfo.TCPResponseTimeout = 0;
            }
            else
            {

                m_ActiveDataModeInfo.TCPResponseTimeout = responseTimeout;
            }

            ushort frameBreak;
            if (!ushort.TryParse(mtbFrameBreak.Text, out frameBreak)) { frameBreak = ushort.Parse(mtbFrameBreak.DefaultValue); }
            if (!cbEnableFrameBreak.Checked)
            {
                m_ActiveDataModeInfo.TCPFrameBreak = 0;
            }
            else
            {
                m_ActiveDataModeInfo.TCPFrameBreak = frameBreak;
            }
            // Sets or clears only the auto-connect bit and keeps the other bits of EnAbleStatus.
            if (enableAutoPeerIP.Checked)
            {
                this.m_ActivePortInfo.EnAbleStatus |= (ushort)EnumEnAbleFlag.ENABLEAutoTcpConnect;
            }
            else
            {
                if (!enableAutoPeerIP.Checked)
                {
                    if ((this.m_ActivePortInfo.EnAbleStatus & (ushort)EnumEnAbleFlag.ENABLEAutoTcpConnect) == (ushort)EnumEnAbleFlag.ENABLEAutoTcpConnect)
                    {
                        // XOR runs only after the bit has been confirmed set, so it clears the bit
                        // and never turns it on.
                        this.m_ActivePortInfo.EnAbleStatus ^= (ushort)EnumEnAbleFlag.ENABLEAutoTcpConnect;
                    }
                }
            }

        }

        /// <summary>
        /// Nothing is checked unless time sharing is both visible and checked. Example: a response
        /// timeout of 500 with a frame break of 1000 fails, while equal values pass.
        /// </summary>
        public override bool CheckUserInputValidate()
        {
            if (cbEnableTimeSharing.Visible && cbEnableTimeSharing.Checked)
            {
                ushort responseTimeout;
                if (!ushort.TryParse(mtbResponseTimeout.Text, out responseTimeout))
                {
                    return false;
                }

                if (cbEnableFrameBreak.Visible && cbEnableFrameBreak.Checked)
                {
                    ushort frameBreak;
                    if (!ushort.TryParse(mtbFrameBreak.Text, out frameBreak))
                    {
                        return false;
                    }
                    else
                    {
                        if (frameBreak > responseTimeout)
                        {
                            // The error icon stays until the frame-break text next changes.
                            m_ErrorProvide.SetError(mtbFrameBreak, m_Message1);
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Uses the same order of checks as CheckUserInputValidate, so focus goes to the first
        /// control that failed there.
        /// </summary>
        public override void FocusOnInvalidControl()
        {
            if (cbEnableTimeSharing.Visible && cbEnableTimeSharing.Checked)
            {
                ushort responseTimeout;
                if (!ushort.TryParse(mtbResponseTimeout.Text, out responseTimeout))
                {
                    mtbResponseTimeout.Focus();
                    return;
                }

                if (cbEnableFrameBreak.Visible && cbEnableFrameBreak.Checked)
                {
                    ushort frameBreak;
                    if (!ushort.TryParse(mtbFrameBreak.Text, out frameBreak) || (frameBreak > responseTimeout))
                    {
                        mtbFrameBreak.Focus();
                        return;
                    }
                }
            }
        }

        public override bool IsDirty
        {
            // Text is parsed with the same fallback as UpdateConfigData, so the result matches
            // what saving would store. Example: stored timeout 0, box checked, text 1000 gives
            // dirty.
            get
            {
                ushort responseTimeout;
                if (!ushort.TryParse(mtbResponseTimeout.Text, out responseTimeout)) { responseTimeout = ushort.Parse(mtbResponseTimeout.DefaultValue); }
                ushort frameBreak;
                if (!ushort.TryParse(mtbFrameBreak.Text, out frameBreak)) { frameBreak = ushort.Parse(mtbFrameBreak.DefaultValue); }

                // The on/off state is compared only while the box is visible; a hidden box is
                // forced on by OnResetFormData.
                if (cbEnableTimeSharing.Visible && (cbEnableTimeSharing.Checked != (m_ActiveDataModeInfo.TCPResponseTimeout != 0)))
                {
                    return true;
                }
                // The value is compared only while its box is checked, so text edits behind an
                // unchecked box do not make the form dirty.
                if (cbEnableTimeSharing.Checked && (responseTimeout != m_ActiveDataModeInfo.TCPResponseTimeout))
                {
                    return true;
                }
                if (cbEnableFrameBreak.Visible && (cbEnableFrameBreak.Checked != (m_ActiveDataModeInfo.TCPFrameBreak != 0)))
                {
                    return true;
                }
                if (cbEnableFrameBreak.Checked && (frameBreak != m_ActiveDataModeInfo.TCPFrameBreak))
                {
                    return true;
                }

                // Compares the checkbox with the auto-connect bit in both directions.
                if (enableAutoPeerIP.Checked && ((m_ActivePortInfo.EnAbleStatus & (ushort)EnumEnAbleFlag.ENABLEAutoTcpConnect) != (ushort)EnumEnAbleFlag.ENABLEAutoTcpConnect))
                {
                    return true;
                }
                if (!enableAutoPeerIP.Checked && ((m_ActivePortInfo.EnAbleStatus & (ushort)EnumEnAbleFlag.ENABLEAutoTcpConnect) == (ushort)EnumEnAbleFlag.ENABLEAutoTcpConnect))
                {
                    return true;
                }
                return false;
            }
        }

        //SetFormData
        public void SetFormData(PortBaseInfoV2 PortInfos, PortDataModeInfoV2 DataModeInfos, int Index)
        {
            m_PortIndex = Index;
            m_PortInfos = PortInfos;
            m_DataModeInfos = DataModeInfos;
            m_ActivePortInfo = m_PortInfos.BaseInfo[m_PortIndex];
            m_ActiveDataModeInfo = m_DataModeInfos.DataModeInfos[m_PortIndex];

            // Loads the controls before the change subscriptions below are made.
            OnResetFormData();

            SubscribeConfigDataChange(m_PortInfos);
            SubscribeConfigDataChange(m_DataModeInfos);

        }

        //Event Handler
        private void cbEnableTimeSharing_CheckedChanged(object sender, System.EventArgs e)
        {
            // The timeout text box is editable only while its checkbox is on.
            mtbResponseTimeout.Enabled = cbEnableTimeSharing.Checked;

            // if the TCP response timeout is disabled, not allow to enable Frame Break
            if (!cbEnableTimeSharing.Checked)
            {
                // Turning time sharing off turns the frame break off and locks it, because a frame
                // break is only checked against an active response timeout.
                cbEnableFrameBreak.Checked = cbEnableFrameBreak.Enabled = false;
            }
            else
            {
                cbEnableFrameBreak.Enabled = true;
            }

            // Updates the frame-break text box to match the checkbox state that may just have
            // changed.
            cbEnableFrameBreak_CheckedChanged(sender, e);
            OnFormDataChanged();
        }

        private void cbEnableFrameBreak_CheckedChanged(object sender, System.EventArgs e)
        {
            mtbFrameBreak.Enabled = cbEnableFrameBreak.Checked;
            OnFormDataChanged();
        }

        private void mtbResponseTimeout_TextChanged(object sender, System.EventArgs e)
        {
            OnFormDataChanged();
        }

        private void mtbFrameBreak_TextChanged(object sender, System.EventArgs e)
        {
            // Clears the error set by CheckUserInputValidate as soon as the user edits the value.
            m_ErrorProvide.SetError(mtbFrameBreak, "");
            OnFormDataChanged();
        }

        private void enableAutoPeerIP_CheckedChanged(object sender, EventArgs e)
        {

            // Only reports the change; the flag itself is written in UpdateConfigData.
            OnFormDataChanged();
        }

    }
}
