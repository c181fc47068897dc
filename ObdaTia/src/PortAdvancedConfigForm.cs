/*
 * Shows and edits the advanced settings of one serial port taken from a PortVComInfoV2 record, and
 * hides the controls for features the device does not support. SetFormData must be called first:
 * it picks the port's SinglePortVComInfoV2 by index, fills the RTS/DTR combo boxes, copies the
 * stored values into the controls through OnResetFormData and subscribes to config changes. Every
 * control event reports a change through OnFormDataChanged. IsDirty compares the controls with the
 * stored record, and UpdateConfigData writes them back. Fields are gated by MessageVersion: 258
 * adds delay time and disable flags, and 259 adds buffer size, timeout, RTL/TTL/FCL/FCH and FIFO
 * size.
 */
namespace ObdaTia
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using SelbeVex;
    using JALBEBEXConfigBase;
    using JALBEBEXConfigNew;

    /// <summary>
    /// A dialog window for the advanced settings on port level.
    /// </summary>
    ///
    public class PortAdvancedConfigForm : ConfigDataBaseForm
    {
        /// <summary>
        /// Whole per-device record set by SetFormData; its MessageVersion gates UpdateConfigData
        /// and IsDirty, and it is the object passed to SubscribeConfigDataChange.
        /// </summary>
        private PortVComInfoV2 m_VComInfos;
        /// <summary>
        /// Entry of m_VComInfos for the edited port; OnResetFormData reads and may normalize it,
        /// and UpdateConfigData writes the control values into it.
        /// </summary>
        private SinglePortVComInfoV2 m_VComInfo;
        /// <summary>
        /// Index into m_VComInfos.VComInfos, stored by SetFormData and used only there to pick
        /// m_VComInfo.
        /// </summary>
        private int m_PortIndex;
        private IContainer components;

        /// <summary>
        /// Holds every setting control and is the form's only direct child, so hiding it or
        /// disabling it acts on all settings at once.
        /// </summary>
        protected GroupBox gbAdvanced;

        protected CheckBox cbDelayTime;
        protected CheckBox ckbDisableCharTimeout;
        protected CheckBox ckbDisableMulti;
        protected CheckBox ckbDisablePurge;
        protected Label label4;
        protected Label labRTSStat;
        protected Label labDTRStat;
        protected CheckBox ckbRTL;
        protected CheckBox ckbTTL;
        protected CheckBox ckbFCL;
        protected CheckBox ckbFCH;
        protected CheckBox ckbBufferDataSize;
        protected CheckBox ckbPortTimeout;
        protected ComboBox comboBox1;
        protected ComboBox comboBox2;
        /// <summary>
        /// Each box's MinimumValue, MaximumValue and DefaultValue, set in InitializeComponent, give
        /// the ranges and the fallback text that the parsing code in this class relies on.
        /// </summary>
        private SelbeVex.MaskedTextBox mtbDelayTime;
        private SelbeVex.MaskedTextBox mtbBufferDataSize;
        private SelbeVex.MaskedTextBox mtbPortTimeout;
        private SelbeVex.MaskedTextBox mtbRTL;
        private SelbeVex.MaskedTextBox mtbTTL;
        private SelbeVex.MaskedTextBox mtbFCL;
        private SelbeVex.MaskedTextBox mtbFCH;
        private SelbeVex.MaskedTextBox mtbFIFOWriteSize;
        protected CheckBox ckbFIFOWriteSize;
        /// <summary>
        /// Texts for the four RTS/DTR states. They are static, so each constructor run overwrites
        /// them for all instances, passing the current text to GetString as its fallback.
        /// </summary>
        private static string m_Message1 = "ON";
        private static string m_Message2 = "OFF";
        private static string m_Message3 = "Toggle by connect";
        private static string m_Message4 = "Toggle by data";

        /// <summary>
        /// Ordered key-to-text lists keyed by EnumRTSDTR cast to ushort. They fill the combo boxes,
        /// give the text for a stored state, and map a chosen text back to its key.
        /// </summary>
        protected SelnoviaUnsortedList m_DTRStatStirng = new SelnoviaUnsortedList();
        protected SelnoviaUnsortedList m_RTSStatStirng = new SelnoviaUnsortedList();
        /// <summary>
        /// Filled by the constructor with the pairs 0→0, 1→1, 2→2 and 4→4, and handed to
        /// InitComboList together with the matching text list.
        /// </summary>
        protected Hashtable m_DTRStatValueToFlag = new Hashtable();
        protected Hashtable m_RTSStatValueToFlag = new Hashtable();

        /// <summary>
        /// Static nodes shared by every instance and reached through the overridden properties
        /// below. The constructor indexes m_LanguageDataNode right after LoadDataNode, so that node
        /// must not be null by then.
        /// </summary>
        protected static SelnoviaDataNode m_LanguageDataNode = null;
        protected static SelnoviaDataNode m_LayoutDataNode = null;
        protected static SelnoviaDataNode m_ResourceDataNode = null;

        public PortAdvancedConfigForm()
            : this(null)
        {
        }

        /// <summary>
        /// Builds the controls, loads the localized texts, fills the state tables, then hides the
        /// controls for missing device features. Visibility is decided only here; values arrive
        /// later through SetFormData.
        /// </summary>
        public PortAdvancedConfigForm(DeviceBase device)
            : base(device)
        {
            this.InitializeComponent();
            // Must run before the message texts are read below, because those reads go through
            // m_LanguageDataNode.
            this.LoadDataNode("PortAdvancedConfigForm");

            m_Message1 = m_LanguageDataNode["Message1"].GetString(m_Message1);
            m_Message2 = m_LanguageDataNode["Message2"].GetString(m_Message2);
            m_Message3 = m_LanguageDataNode["Message3"].GetString(m_Message3);
            m_Message4 = m_LanguageDataNode["Message4"].GetString(m_Message4);

            // Duplicate keys would make Hashtable.Add throw, so each value is added once per
            // table.
            m_RTSStatValueToFlag.Add(((ushort)0), ((ushort)0));
            m_RTSStatValueToFlag.Add(((ushort)1), ((ushort)1));
            m_RTSStatValueToFlag.Add(((ushort)2), ((ushort)2));
            m_RTSStatValueToFlag.Add(((ushort)4), ((ushort)4));

            m_DTRStatValueToFlag.Add(((ushort)0), ((ushort)0));
            m_DTRStatValueToFlag.Add(((ushort)1), ((ushort)1));
            m_DTRStatValueToFlag.Add(((ushort)2), ((ushort)2));
            m_DTRStatValueToFlag.Add(((ushort)4), ((ushort)4));

            // RTS and DTR get the same four entries in the same order; this order becomes the
            // order of the combo items that InitComboList adds.
            m_RTSStatStirng.Add(((ushort)EnumRTSDTR.ON), m_Message1);
            m_RTSStatStirng.Add(((ushort)EnumRTSDTR.OFF), m_Message2);
            m_RTSStatStirng.Add(((ushort)EnumRTSDTR.TOGGLE_BY_CONNECT), m_Message3);
            m_RTSStatStirng.Add(((ushort)EnumRTSDTR.TOGGLE_BY_DATA), m_Message4);
            m_DTRStatStirng.Add(((ushort)EnumRTSDTR.ON), m_Message1);
            m_DTRStatStirng.Add(((ushort)EnumRTSDTR.OFF), m_Message2);
            m_DTRStatStirng.Add(((ushort)EnumRTSDTR.TOGGLE_BY_CONNECT), m_Message3);
            m_DTRStatStirng.Add(((ushort)EnumRTSDTR.TOGGLE_BY_DATA), m_Message4);

            // Without data buffer size support, the buffer size box and its check box stay hidden.
            // Their values are still read and written by the other methods.
            if (!m_Device.SupportPortDataBufferSize)
            {
                this.mtbBufferDataSize.Visible = false;
                this.ckbBufferDataSize.Visible = false;
            }

            // Without port-disable-default support, RTL, TTL, FCL and FCH are always hidden. The
            // port timeout controls stay visible only for the two device type names tested here,
            // compared with exact, case-sensitive Equals.
            if (!m_Device.SupportPortDisableDefault)
            {
                if (m_Device.DeviceTypeName.Equals("EKI-1511X-AE") ||
                    m_Device.DeviceTypeName.Equals("EKI-1512X-AE"))
                {
                    this.mtbPortTimeout.Visible = true;
                    this.ckbPortTimeout.Visible = true;
                }
                else
                {
                    this.mtbPortTimeout.Visible = false;
                    this.ckbPortTimeout.Visible = false;
                }

                this.mtbRTL.Visible = false;
                this.mtbTTL.Visible = false;
                this.mtbFCL.Visible = false;
                this.mtbFCH.Visible = false;
                this.ckbRTL.Visible = false;
                this.ckbTTL.Visible = false;
                this.ckbFCL.Visible = false;
                this.ckbFCH.Visible = false;
            }

            // The FIFO write size pair is hidden when the device lacks manual FIFO write size
            // support.
            if (!m_Device.SupportPortManualFIFOWriteSize)
            {
                this.mtbFIFOWriteSize.Visible = false;
                this.ckbFIFOWriteSize.Visible = false;
            }

            // Without RTS/DTR state support, both labels and combos are hidden. SetFormData,
            // OnResetFormData, UpdateConfigData and IsDirty also skip every combo access in that
            // case.
            if (!m_Device.SupportPortRTSDTRStatset)
            {
                this.labRTSStat.Visible = false;
                this.labDTRStat.Visible = false;
                this.comboBox1.Visible = false;
                this.comboBox2.Visible = false;
            }
        }

        /// <summary>
        /// Get/Set the language data node.
        /// </summary>
        ///
        public override SelnoviaDataNode LanguageDataNode
        {
            // Backed by a static field, so setting this on one instance changes the node for every
            // PortAdvancedConfigForm.
            get
            {
                return m_LanguageDataNode;
            }

            set
            {
                m_LanguageDataNode = value;
            }
        }

        /// <summary>
        /// Get/Set the layout data node.
        /// </summary>
        ///
        public override SelnoviaDataNode LayoutDataNode
        {
            // Static as well; shared by all instances of the form.
            get
            {
                return m_LayoutDataNode;
            }

            set
            {
                m_LayoutDataNode = value;
            }
        }

        /// <summary>
        /// Get/Set the resource data node.
        /// </summary>
        ///
        public override SelnoviaDataNode ResourceDataNode
        {
            // Static as well; shared by all instances of the form.
            get
            {
                return m_ResourceDataNode;
            }

            set
            {
                m_ResourceDataNode = value;
            }
        }

        /// <summary>
        /// Reset GUI component's value
        /// </summary>
        ///
        public override void OnResetFormData()
        {
            // Delay time and the disable flags exist only from message version 258. Below that,
            // SetFormData hides the whole group box and these controls are not loaded.
            if (this.m_VComInfo.MessageVersion >= 258)
            {
                // A delay time of 0 means off. The handler is called directly because setting
                // Checked to its current value raises no CheckedChanged, yet the enabled state of
                // the text box must still follow it.
                this.cbDelayTime.Checked = this.m_VComInfo.DelayTime != 0;
                this.cbDelayTime_CheckedChanged(this, EventArgs.Empty);
                this.mtbDelayTime.Text = this.m_VComInfo.DelayTime.ToString();

                // Disable Flags
                if ((m_VComInfo.DisableFlag & (int)DisableFlags.Purge_All) > 0)
                    ckbDisablePurge.Checked = true;
                if ((m_VComInfo.DisableFlag & (int)DisableFlags.Multi_Connection) > 0)
                    ckbDisableMulti.Checked = true;
                if ((m_VComInfo.DisableFlag & (int)DisableFlags.Character_Timeout) > 0)
                    ckbDisableCharTimeout.Checked = true;
            }

            // RTL counts as set from 2 up, matching its text box minimum of 2. TTL, FCL and FCH
            // below count as set from 0 up, and UpdateConfigData stores -1 for off.
            if (this.m_VComInfo.RTL < 2)
            {
                this.ckbRTL.Checked = false;
                this.mtbRTL.Enabled = false;
            }
            else
            {
                this.ckbRTL.Checked = true;
                this.mtbRTL.Enabled = true;
            }

            if (this.m_VComInfo.TTL < 0)
            {
                this.ckbTTL.Checked = false;
                this.mtbTTL.Enabled = false;
            }
            else
            {
                this.ckbTTL.Checked = true;
                this.mtbTTL.Enabled = true;
            }

            if (this.m_VComInfo.FCL < 0)
            {
                this.ckbFCL.Checked = false;
                this.mtbFCL.Enabled = false;
            }
            else
            {
                this.ckbFCL.Checked = true;
                this.mtbFCL.Enabled = true;
            }

            if (this.m_VComInfo.FCH < 0)
            {
                this.ckbFCH.Checked = false;
                this.mtbFCH.Enabled = false;
            }
            else
            {
                this.ckbFCH.Checked = true;
                this.mtbFCH.Enabled = true;
            }

            // A threshold outside 1..1024 (the text box range) counts as off and is normalized to
            // 0 in the record itself, so a later IsDirty compares against 0. Example: a stored
            // 2000 unchecks the box and becomes 0.
            if (this.m_VComInfo.DataBufferThresholde <= 0 || this.m_VComInfo.DataBufferThresholde > 1024)
            {
                this.ckbBufferDataSize.Checked = false;
                this.m_VComInfo.DataBufferThresholde = 0;
                this.mtbBufferDataSize.Enabled = false;
            }
            else
            {
                this.ckbBufferDataSize.Checked = true;
                this.mtbBufferDataSize.Enabled = true;
            }

            // Same rule for the buffer time with range 1..65000. Example: a stored 0 or 65500
            // leaves the box unchecked and stores 0.
            if (this.m_VComInfo.DataBufferTime <= 0 || this.m_VComInfo.DataBufferTime > 65000)
            {
                this.ckbPortTimeout.Checked = false;
                this.mtbPortTimeout.Enabled = false;
                this.m_VComInfo.DataBufferTime = 0;
            }
            else
            {
                this.ckbPortTimeout.Checked = true;
                this.mtbPortTimeout.Enabled = true;
            }

            // FIFO write size is valid in 1..128, and off is stored as -1 rather than 0. Example:
            // a stored 200 unchecks the box and becomes -1.
            if (this.m_VComInfo.FIFOWriteSize <= 0 || this.m_VComInfo.FIFOWriteSize > 128)
            {
                this.ckbFIFOWriteSize.Checked = false;
                this.mtbFIFOWriteSize.Enabled = false;
                this.m_VComInfo.FIFOWriteSize = -1;
            }
            else
            {
                this.ckbFIFOWriteSize.Checked = true;
                this.mtbFIFOWriteSize.Enabled = true;
            }

            // A stored state that is negative, above 5, or equal to 3 has no usable entry, so the
            // checked combo falls back to its first item.
            if (this.m_Device.SupportPortRTSDTRStatset)
            {
                if (this.m_VComInfo.DTRStat < 0 || this.m_VComInfo.DTRStat > 5 ||
                    this.m_VComInfo.DTRStat == 3)
                {
                    this.comboBox1.SelectedIndex = 0;
                }

                if (this.m_VComInfo.RTSStat < 0 || this.m_VComInfo.RTSStat > 5 ||
                    this.m_VComInfo.RTSStat == 3)
                {
                    this.comboBox2.SelectedIndex = 0;
                }
            }

            // Texts are only filled from version 259. Each unchecked signed field shows its text
            // box DefaultValue instead of the stored -1, so checking it later starts from that
            // default.
            if (this.m_VComInfo.MessageVersion >= 259)
            {
                // After the normalization above these are 0 when off, which is the same text "0"
                // the check box handlers write when unchecking.
                this.mtbPortTimeout.Text = this.m_VComInfo.DataBufferTime.ToString();
                this.mtbBufferDataSize.Text = this.m_VComInfo.DataBufferThresholde.ToString();

                if (this.ckbRTL.Checked)
                {
                    this.mtbRTL.Text = this.m_VComInfo.RTL.ToString();
                }
                else
                {
                    this.mtbRTL.Text = this.mtbRTL.DefaultValue;
                }

                if (this.ckbTTL.Checked)
                {
                    this.mtbTTL.Text = this.m_VComInfo.TTL.ToString();
                }
                else
                {
                    this.mtbTTL.Text = mtbTTL.DefaultValue;
                }

                if (this.ckbFCL.Checked)
                {
                    this.mtbFCL.Text = this.m_VComInfo.FCL.ToString();
                }
                else
                {
                    this.mtbFCL.Text = this.mtbFCL.DefaultValue;
                }

                if (this.ckbFCH.Checked)
                {
                    this.mtbFCH.Text = this.m_VComInfo.FCH.ToString();
                }
                else
                {
                    this.mtbFCH.Text = this.mtbFCH.DefaultValue;
                }

                if (this.ckbFIFOWriteSize.Checked)
                {
                    this.mtbFIFOWriteSize.Text = this.m_VComInfo.FIFOWriteSize.ToString();
                }
                else
                {
                    this.mtbFIFOWriteSize.Text = this.mtbFIFOWriteSize.DefaultValue;
                }

                // Selects the text stored under the record's RTS and DTR keys; a valid stored
                // state overrides any fallback selection made above.
                if (this.m_Device.SupportPortRTSDTRStatset)
                {
                    this.comboBox1.SelectedItem = m_RTSStatStirng[this.m_VComInfo.RTSStat];
                    this.comboBox2.SelectedItem = m_DTRStatStirng[this.m_VComInfo.DTRStat];
                }
            }

            // Runs only after every control holds the record's values.
            base.OnResetFormData();
        }

        /// <summary>
        /// Update form data to config.
        /// </summary>
        ///
        public override void UpdateConfigData()
        {
            // Reverse of OnResetFormData: writes the control values into m_VComInfo. The version
            // checks use the record set's MessageVersion.
            if (this.m_VComInfos.MessageVersion >= 258)
            {
                ushort newTimerMs;
                // Text that is not a valid ushort falls back to the box's DefaultValue, "200". The
                // parse runs even when the box is unchecked, but then the value is discarded and 0
                // is stored.
                if (!ushort.TryParse(this.mtbDelayTime.Text, out newTimerMs))
                {
                    newTimerMs = ushort.Parse(this.mtbDelayTime.DefaultValue);
                }

                if (!this.cbDelayTime.Checked)
                {
                    this.m_VComInfo.DelayTime = 0;
                }
                else
                {
                    this.m_VComInfo.DelayTime = newTimerMs;
                }

                // Disable Flags
                this.m_VComInfo.DisableFlag = 0;
                // DisableFlag was reset to 0 just above, so an unchecked box clears its bit, and
                // any other bit that was set is dropped.
                if (ckbDisablePurge.Checked)
                    m_VComInfo.DisableFlag |= (ushort)DisableFlags.Purge_All;
                if (ckbDisableMulti.Checked)
                    m_VComInfo.DisableFlag |= (ushort)DisableFlags.Multi_Connection;
                if (ckbDisableCharTimeout.Checked)
                    m_VComInfo.DisableFlag |= (ushort)DisableFlags.Character_Timeout;
            }

            // From version 259, unchecked unsigned fields are stored as 0 and unchecked signed
            // fields as -1, the values OnResetFormData reads back as off.
            if (this.m_VComInfos.MessageVersion >= 259)
            {
                ushort textValue;
                short textValue1;

                // Buffer Data Size
                if (this.ckbBufferDataSize.Checked)
                {
                    // Example: text "abc" fails to parse and is replaced by the DefaultValue
                    // "1024". The mask and range checks of the text box are not repeated here.
                    if (!ushort.TryParse(this.mtbBufferDataSize.Text, out textValue))
                    {
                        textValue = ushort.Parse(this.mtbBufferDataSize.DefaultValue);
                    }
                }
                else
                {
                    textValue = 0;
                }

                this.m_VComInfo.DataBufferThresholde = textValue;

                if (this.ckbPortTimeout.Checked)
                {
                    // Fallback is the port timeout DefaultValue, "1".
                    if (!ushort.TryParse(this.mtbPortTimeout.Text, out textValue))
                    {
                        textValue = ushort.Parse(this.mtbPortTimeout.DefaultValue);
                    }
                }
                else
                {
                    textValue = 0;
                }

                this.m_VComInfo.DataBufferTime = textValue;

                if (this.ckbRTL.Checked)
                {
                    // Fallbacks are each box's DefaultValue: RTL 5, TTL 0, FCL 4, FCH 128 and FIFO
                    // 127.
                    if (!short.TryParse(this.mtbRTL.Text, out textValue1))
                    {
                        textValue1 = short.Parse(this.mtbRTL.DefaultValue);
                    }
                }
                else
                {
                    textValue1 = -1;
                }

                this.m_VComInfo.RTL = textValue1;

                if (this.ckbTTL.Checked)
                {
                    if (!short.TryParse(this.mtbTTL.Text, out textValue1))
                    {
                        textValue1 = short.Parse(this.mtbTTL.DefaultValue);
                    }
                }
                else
                {
                    textValue1 = -1;
                }

                this.m_VComInfo.TTL = textValue1;

                if (this.ckbFCL.Checked)
                {
                    if (!short.TryParse(this.mtbFCL.Text, out textValue1))
                    {
                        textValue1 = short.Parse(this.mtbFCL.DefaultValue);
                    }
                }
                else
                {
                    textValue1 = -1;
                }

                this.m_VComInfo.FCL = textValue1;

                if (this.ckbFCH.Checked)
                {
                    if (!short.TryParse(this.mtbFCH.Text, out textValue1))
                    {
                        textValue1 = short.Parse(this.mtbFCH.DefaultValue);
                    }
                }
                else
                {
                    textValue1 = -1;
                }

                this.m_VComInfo.FCH = textValue1;

                if (this.ckbFIFOWriteSize.Checked)
                {
                    if (!short.TryParse(this.mtbFIFOWriteSize.Text, out textValue1))
                    {
                        textValue1 = short.Parse(this.mtbFIFOWriteSize.DefaultValue);
                    }
                }
                else
                {
                    textValue1 = -1;
                }

                this.m_VComInfo.FIFOWriteSize = textValue1;
            }

            // The record is written only when the selected text differs from the text of the
            // stored state. GetValueFromHashtable maps the selected text back to its key.
            if (this.m_Device.SupportPortRTSDTRStatset)
            {
                if (this.comboBox1.SelectedItem.ToString().CompareTo(this.m_RTSStatStirng[this.m_VComInfo.RTSStat]) != 0)
                {
                    this.m_VComInfo.RTSStat = GetValueFromHashtable(this.m_RTSStatStirng, this.comboBox1.SelectedItem.ToString());
                }

                if (this.comboBox2.SelectedItem.ToString().CompareTo(this.m_DTRStatStirng[this.m_VComInfo.DTRStat]) != 0)
                {
                    this.m_VComInfo.DTRStat = GetValueFromHashtable(this.m_DTRStatStirng, this.comboBox2.SelectedItem.ToString());
                }
            }
        }

        /// <summary>
        /// Lock Form
        /// </summary>
        ///
        public override void LockForm()
        {
            // Off the UI thread, the call is queued with BeginInvoke and this call returns at
            // once, so the form may not be locked yet when the caller continues.
            if (InvokeRequired)
            {
                BeginInvoke(new NoArgsEventHandler(LockForm));
                return;
            }

            // Only direct children are disabled, which is the group box. Its child controls keep
            // their own Enabled values and become usable again when UnlockForm enables the box.
            foreach (System.Windows.Forms.Control control in this.Controls)
            {
                control.Enabled = false;
            }
        }

        /// <summary>
        /// Unlock Form
        /// </summary>
        ///
        public override void UnlockForm()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new NoArgsEventHandler(UnlockForm));
                return;
            }

            // Same thread marshalling and same direct-children rule as LockForm.
            foreach (System.Windows.Forms.Control control in this.Controls)
            {
                control.Enabled = true;
            }

            // Re-applies the delay time rule after unlocking, which also raises OnFormDataChanged.
            this.cbDelayTime_CheckedChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Is form data changed.
        /// </summary>
        ///
        public override bool IsDirty
        {
            get
            {
                // Returns true at the first difference between the controls and the record. Below
                // version 258 it always returns false.
                if (this.m_VComInfos.MessageVersion >= 258)
                {
                    // Disable Flags
                    if ((((m_VComInfo.DisableFlag & (int)DisableFlags.Purge_All) > 0) != ckbDisablePurge.Checked))
                        return true;
                    if ((((m_VComInfo.DisableFlag & (int)DisableFlags.Multi_Connection) > 0) != ckbDisableMulti.Checked))
                        return true;
                    if ((((m_VComInfo.DisableFlag & (int)DisableFlags.Character_Timeout) > 0) != ckbDisableCharTimeout.Checked))
                        return true;

                    // A checked box with a stored delay of 0, or an unchecked box with a nonzero
                    // delay, counts as a change before any text is parsed.
                    if ((this.cbDelayTime.Checked != (this.m_VComInfo.DelayTime != 0)))
                    {
                        return true;
                    }

                    // Declared here but assigned only after the version 259 block; it is used for
                    // the final delay time text check.
                    ushort timerMs;
                    if (this.m_VComInfos.MessageVersion >= 259)
                    {
                        // Buffer Data Size
                        Int16 newRTLdValue;
                        Int16 newTTLValue;
                        Int16 newFCLValue;
                        Int16 newFCHValue;
                        UInt16 newDataBufferThresholde;
                        UInt16 newDataBufferTimer;
                        Int16 newFIFOWriteSize;
                        // Buffer size and port timeout texts are compared whatever their check
                        // boxes say. This relies on the text being "0" when unchecked, as set by
                        // OnResetFormData and the check box handlers, because the record holds 0
                        // for off.
                        if (!ushort.TryParse(this.mtbBufferDataSize.Text, out newDataBufferThresholde))
                        {
                            newDataBufferThresholde = ushort.Parse(this.mtbBufferDataSize.DefaultValue);
                        }

                        if (!ushort.TryParse(this.mtbPortTimeout.Text, out newDataBufferTimer))
                        {
                            newDataBufferTimer = ushort.Parse(this.mtbPortTimeout.DefaultValue);
                        }

                        // Signed values are computed exactly as in UpdateConfigData, so a value
                        // that method would write differently marks the form dirty.
                        if (this.ckbRTL.Checked)
                        {
                            if (!short.TryParse(this.mtbRTL.Text, out newRTLdValue))
                            {
                                newRTLdValue = short.Parse(this.mtbRTL.DefaultValue);
                            }
                        }
                        else
                        {
                            newRTLdValue = -1;
                        }

                        if (this.ckbTTL.Checked)
                        {
                            if (!short.TryParse(this.mtbTTL.Text, out newTTLValue))
                            {
                                newTTLValue = short.Parse(this.mtbTTL.DefaultValue);
                            }
                        }
                        else
                        {
                            newTTLValue = -1;
                        }

                        if (this.ckbFCL.Checked)
                        {
                            if (!short.TryParse(this.mtbFCL.Text, out newFCLValue))
                            {
                                newFCLValue = short.Parse(this.mtbFCL.DefaultValue);
                            }
                        }
                        else
                        {
                            newFCLValue = -1;
                        }

                        if (this.ckbFCH.Checked)
                        {
                            if (!short.TryParse(this.mtbFCH.Text, out newFCHValue))
                            {
                                newFCHValue = short.Parse(this.mtbFCH.DefaultValue);
                            }
                        }
                        else
                        {
                            newFCHValue = -1;
                        }

                        if (this.ckbFIFOWriteSize.Checked)
                        {
                            if (!short.TryParse(this.mtbFIFOWriteSize.Text, out newFIFOWriteSize))
                            {
                                newFIFOWriteSize = short.Parse(this.mtbFIFOWriteSize.DefaultValue);
                            }
                        }
                        else
                        {
                            newFIFOWriteSize = -1;
                        }

                        if (newRTLdValue != this.m_VComInfo.RTL ||
                            newTTLValue != this.m_VComInfo.TTL ||
                            newFCLValue != this.m_VComInfo.FCL ||
                            newFCHValue != this.m_VComInfo.FCH ||
                            newDataBufferThresholde != this.m_VComInfo.DataBufferThresholde ||
                            newDataBufferTimer != this.m_VComInfo.DataBufferTime ||
                            newFIFOWriteSize != this.m_VComInfo.FIFOWriteSize
                            )
                        {
                            return true;
                        }

                        // Same text comparison that UpdateConfigData uses to decide whether to
                        // write RTSStat and DTRStat.
                        if (this.m_Device.SupportPortRTSDTRStatset)
                        {
                            if (this.comboBox1.SelectedItem.ToString().CompareTo(this.m_RTSStatStirng[this.m_VComInfo.RTSStat]) != 0)
                            {
                                return true;
                            }

                            if (this.comboBox2.SelectedItem.ToString().CompareTo(this.m_DTRStatStirng[this.m_VComInfo.DTRStat]) != 0)
                            {
                                return true;
                            }
                        }
                    }

                    // The delay text matters only when its box is checked; the opposite case was
                    // handled by the check box comparison above. Example: box checked, text "150",
                    // stored 200 gives true.
                    if (!ushort.TryParse(this.mtbDelayTime.Text, out timerMs))
                    {
                        timerMs = ushort.Parse(this.mtbDelayTime.DefaultValue);
                    }

                    if (this.cbDelayTime.Checked && timerMs != this.m_VComInfo.DelayTime)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Must run before the form is used, since it sets the record every other method reads. The
        /// order matters: the combos get their items before OnResetFormData selects one.
        /// </summary>
        public void SetFormData(PortVComInfoV2 VComInfos, int Index)
        {
            this.m_VComInfos = VComInfos;
            this.m_PortIndex = Index;
            // Keeps a reference to one entry of the passed record set; all edits go into that
            // entry.
            this.m_VComInfo = this.m_VComInfos.VComInfos[this.m_PortIndex];

            // Below version 258 the form has nothing to edit, so the whole group box is hidden.
            if (this.m_VComInfos.MessageVersion < 258)
            {
                this.gbAdvanced.Visible = false;
            }

            // InitComboList only appends items, so calling SetFormData again on the same form adds
            // the state texts a second time.
            if (this.m_Device.SupportPortRTSDTRStatset)
            {
                InitComboList(this.comboBox1, this.m_VComInfo.RTSStat, this.m_RTSStatValueToFlag, this.m_RTSStatStirng);
                InitComboList(this.comboBox2, this.m_VComInfo.DTRStat, this.m_DTRStatValueToFlag, this.m_DTRStatStirng);
            }

            this.OnResetFormData();
            this.SubscribeConfigDataChange(this.m_VComInfos);
        }

        /// <summary>
        /// Also called directly by OnResetFormData and UnlockForm to sync the delay text box with
        /// its check box.
        /// </summary>
        private void cbDelayTime_CheckedChanged(object sender, EventArgs e)
        {
            this.mtbDelayTime.Enabled = this.cbDelayTime.Checked;
            OnFormDataChanged();
        }

        /// <summary>
        /// This and the other text and flag handlers below only report a change. Nothing is cached
        /// here, because IsDirty re-reads the controls each time.
        /// </summary>
        private void mtbBufferDataSize_TextChanged(object sender, EventArgs e)
        {
            OnFormDataChanged();
        }

        private void mtbPortTimeout_TextChanged(object sender, EventArgs e)
        {
            OnFormDataChanged();
        }

        private void mtbRTL_TextChanged(object sender, EventArgs e)
        {
            OnFormDataChanged();
        }

        private void mtbTTL_TextChanged(object sender, EventArgs e)
        {
            OnFormDataChanged();
        }

        private void mtbFCL_TextChanged(object sender, EventArgs e)
        {
            OnFormDataChanged();
        }

        private void mtbFCH_TextChanged(object sender, EventArgs e)
        {
            OnFormDataChanged();
        }

        private void ckbDisablePurge_CheckedChanged(object sender, EventArgs e)
        {
            OnFormDataChanged();
        }

        private void ckbDisableCharTimeout_CheckedChanged(object sender, EventArgs e)
        {
            OnFormDataChanged();
        }

        private void ckbDisableMulti_CheckedChanged(object sender, EventArgs e)
        {
            OnFormDataChanged();
        }

        private void mtbDelayTime_TextChanged(object sender, EventArgs e)
        {
            OnFormDataChanged();
        }

        /// <summary>
        /// The RTL, TTL, FCL and FCH check box handlers only toggle their text box; the stored text
        /// stays, and UpdateConfigData ignores it while the box is unchecked.
        /// </summary>
        private void ckbRTL_CheckedChanged(object sender, EventArgs e)
        {
            this.mtbRTL.Enabled = this.ckbRTL.Checked;
            OnFormDataChanged();
        }

        private void ckbTTL_CheckedChanged(object sender, EventArgs e)
        {
            this.mtbTTL.Enabled = this.ckbTTL.Checked;
            OnFormDataChanged();
        }

        private void ckbFCL_CheckedChanged(object sender, EventArgs e)
        {
            this.mtbFCL.Enabled = this.ckbFCL.Checked;
            OnFormDataChanged();
        }

        private void ckbFCH_CheckedChanged(object sender, EventArgs e)
        {
            this.mtbFCH.Enabled = this.ckbFCH.Checked;
            OnFormDataChanged();
        }

        /// <summary>
        /// Unchecking writes "0" so IsDirty, which reads this text regardless of the box, matches
        /// the 0 stored for off. Checking replaces unparsable or zero text with the default.
        /// Example: "0" becomes "1", while "300" is kept.
        /// </summary>
        private void ckbPortTimeout_CheckedChanged(object sender, EventArgs e)
        {
            this.mtbPortTimeout.Enabled = this.ckbPortTimeout.Checked;
            ushort portTimeout = 0;

            if (!this.mtbPortTimeout.Enabled)
            {
                this.mtbPortTimeout.Text = "0";
            }
            else
            {
                // A failed parse leaves portTimeout at 0, so it takes the same default path as a
                // literal 0.
                ushort.TryParse(this.mtbPortTimeout.Text, out portTimeout);
                if (portTimeout <= 0)
                {
                    this.mtbPortTimeout.Text = this.mtbPortTimeout.DefaultValue;
                }
            }

            OnFormDataChanged();
        }

        /// <summary>
        /// Same rule as the port timeout with default "1024". Example: unchecking writes "0", then
        /// checking again restores "1024".
        /// </summary>
        private void ckbBufferDataSize_CheckedChanged(object sender, EventArgs e)
        {
            this.mtbBufferDataSize.Enabled = this.ckbBufferDataSize.Checked;
            ushort dataSize = 0;

            if (!this.mtbBufferDataSize.Enabled)
            {
                this.mtbBufferDataSize.Text = "0";
            }
            else
            {
                ushort.TryParse(this.mtbBufferDataSize.Text, out dataSize);
                if (dataSize <= 0)
                {
                    this.mtbBufferDataSize.Text = this.mtbBufferDataSize.DefaultValue;
                }
            }

            OnFormDataChanged();
        }

        /// <summary>
        /// Unlike the two handlers above, the text is left untouched, because off is expressed by
        /// the -1 written on save and not by the text.
        /// </summary>
        private void ckbFIFOWriteSize_CheckedChanged(object sender, EventArgs e)
        {
            this.mtbFIFOWriteSize.Enabled = this.ckbFIFOWriteSize.Checked;

            OnFormDataChanged();
        }

        private void mtbFIFOWriteSize_TextChanged(object sender, EventArgs e)
        {
            OnFormDataChanged();
        }

        /// <summary>
        /// True only when every bit of flag is set in value. Example: value 6 with flag 2 gives
        /// true; with flag 5 it gives false, since 6 &amp; 5 = 4.
        /// </summary>
        protected bool ContainFlag(ushort value, ushort flag)
        {
            return ((value & flag) == flag);
        }

        /// <summary>
        /// Reset port options
        /// </summary>
        ///
        protected void InitComboList(ComboBox comboBox, ushort SupportFlag, Hashtable ValueToFlag, SelnoviaUnsortedList ValueString)
        {
            // Add options
            //
            foreach (ushort key in ValueString.Keys)
            {
                // Adds the state texts in the list's key order, so the item order follows the
                // order in which the constructor added them.
                comboBox.Items.Add(ValueString[key]);
            }
        }

        /// <summary>
        /// Linear search from a display text back to its key using string CompareTo. A text with no
        /// match returns 0, the same result as a match on key 0.
        /// </summary>
        protected ushort GetValueFromHashtable(SelnoviaUnsortedList ValueString, string str)
        {
            foreach (ushort key in ValueString.Keys)
            {
                if (((string)ValueString[key]).CompareTo(str) == 0)
                {
                    return key;
                }
            }

            return 0;
        }

        /// <summary>
        /// Shared SelectedIndexChanged handler for both RTS and DTR combos.
        /// </summary>
        protected void HandleFormDataChanged(object sender, EventArgs e)
        {
            OnFormDataChanged();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        ///
        /// <param name="disposing"> true if resources should be disposed, false if not. </param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only on an explicit dispose, then lets the base
            // class release its own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.gbAdvanced = new System.Windows.Forms.GroupBox();
            this.comboBox2 = new System.Windows.Forms.ComboBox();
            this.labDTRStat = new System.Windows.Forms.Label();
            this.labRTSStat = new System.Windows.Forms.Label();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.mtbDelayTime = new SelbeVex.MaskedTextBox();
            this.mtbBufferDataSize = new SelbeVex.MaskedTextBox();
            this.mtbPortTimeout = new SelbeVex.MaskedTextBox();
            this.mtbRTL = new SelbeVex.MaskedTextBox();
            this.mtbTTL = new SelbeVex.MaskedTextBox();
            this.mtbFCL = new SelbeVex.MaskedTextBox();
            this.mtbFCH = new SelbeVex.MaskedTextBox();
            this.mtbFIFOWriteSize = new SelbeVex.MaskedTextBox();
            this.cbDelayTime = new System.Windows.Forms.CheckBox();
            this.ckbDisableCharTimeout = new System.Windows.Forms.CheckBox();
            this.ckbDisableMulti = new System.Windows.Forms.CheckBox();
            this.ckbDisablePurge = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.ckbPortTimeout = new System.Windows.Forms.CheckBox();
            this.ckbFCH = new System.Windows.Forms.CheckBox();
            this.ckbFCL = new System.Windows.Forms.CheckBox();
            this.ckbTTL = new System.Windows.Forms.CheckBox();
            this.ckbRTL = new System.Windows.Forms.CheckBox();
            this.ckbBufferDataSize = new System.Windows.Forms.CheckBox();
            this.ckbFIFOWriteSize = new System.Windows.Forms.CheckBox();
            this.gbAdvanced.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbAdvanced
            // 
            this.gbAdvanced.Controls.Add(this.comboBox2);
            this.gbAdvanced.Controls.Add(this.labDTRStat);
            this.gbAdvanced.Controls.Add(this.labRTSStat);
            this.gbAdvanced.Controls.Add(this.comboBox1);
            this.gbAdvanced.Controls.Add(this.mtbDelayTime);
            this.gbAdvanced.Controls.Add(this.mtbBufferDataSize);
            this.gbAdvanced.Controls.Add(this.mtbPortTimeout);
            this.gbAdvanced.Controls.Add(this.mtbRTL);
            this.gbAdvanced.Controls.Add(this.mtbTTL);
            this.gbAdvanced.Controls.Add(this.mtbFCL);
            this.gbAdvanced.Controls.Add(this.mtbFCH);
            this.gbAdvanced.Controls.Add(this.mtbFIFOWriteSize);
            this.gbAdvanced.Controls.Add(this.cbDelayTime);
            this.gbAdvanced.Controls.Add(this.ckbDisableCharTimeout);
            this.gbAdvanced.Controls.Add(this.ckbDisableMulti);
            this.gbAdvanced.Controls.Add(this.ckbDisablePurge);
            this.gbAdvanced.Controls.Add(this.label4);
            this.gbAdvanced.Controls.Add(this.ckbPortTimeout);
            this.gbAdvanced.Controls.Add(this.ckbFCH);
            this.gbAdvanced.Controls.Add(this.ckbFCL);
            this.gbAdvanced.Controls.Add(this.ckbTTL);
            this.gbAdvanced.Controls.Add(this.ckbRTL);
            this.gbAdvanced.Controls.Add(this.ckbBufferDataSize);
            this.gbAdvanced.Controls.Add(this.ckbFIFOWriteSize);
            this.gbAdvanced.Location = new System.Drawing.Point(3, 3);
            this.gbAdvanced.Name = "gbAdvanced";
            this.gbAdvanced.Size = new System.Drawing.Size(231, 325);
            this.gbAdvanced.TabIndex = 0;
            this.gbAdvanced.TabStop = false;
            this.gbAdvanced.Text = "Advanced Settings";
            // 
            // comboBox2
            // 
            this.comboBox2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox2.Location = new System.Drawing.Point(89, 299);
            this.comboBox2.Margin = new System.Windows.Forms.Padding(2);
            this.comboBox2.Name = "comboBox2";
            this.comboBox2.Size = new System.Drawing.Size(114, 20);
            this.comboBox2.TabIndex = 21;
            this.comboBox2.SelectedIndexChanged += new System.EventHandler(this.HandleFormDataChanged);
            // 
            // labDTRStat
            // 
            this.labDTRStat.AutoSize = true;
            this.labDTRStat.Location = new System.Drawing.Point(6, 302);
            this.labDTRStat.Name = "labDTRStat";
            this.labDTRStat.Size = new System.Drawing.Size(58, 12);
            this.labDTRStat.TabIndex = 14;
            this.labDTRStat.Text = "DTR Status";
            this.labDTRStat.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labRTSStat
            // 
            this.labRTSStat.AutoSize = true;
            this.labRTSStat.Location = new System.Drawing.Point(6, 275);
            this.labRTSStat.Name = "labRTSStat";
            this.labRTSStat.Size = new System.Drawing.Size(56, 12);
            this.labRTSStat.TabIndex = 14;
            this.labRTSStat.Text = "RTS Status";
            this.labRTSStat.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // comboBox1
            // 
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox1.Location = new System.Drawing.Point(89, 272);
            this.comboBox1.Margin = new System.Windows.Forms.Padding(2);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(114, 20);
            this.comboBox1.TabIndex = 20;
            this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.HandleFormDataChanged);
            // 
            // mtbDelayTime
            // 
            this.mtbDelayTime.AllowNullValue = false;
            this.mtbDelayTime.AutoResetDefaultValue = true;
            this.mtbDelayTime.ClearOnEsc = false;
            this.mtbDelayTime.DefaultValue = "200";
            this.mtbDelayTime.EventOnEnter = false;
            this.mtbDelayTime.Location = new System.Drawing.Point(102, 40);
            this.mtbDelayTime.Masked = SelbeVex.DataMask.Decimal;
            this.mtbDelayTime.MaximumValue = 65535;
            this.mtbDelayTime.MaxLength = 5;
            this.mtbDelayTime.MinimumValue = 1;
            this.mtbDelayTime.Name = "mtbDelayTime";
            this.mtbDelayTime.Size = new System.Drawing.Size(101, 22);
            this.mtbDelayTime.TabIndex = 2;
            this.mtbDelayTime.Text = "200";
            this.mtbDelayTime.TextChanged += new System.EventHandler(this.mtbDelayTime_TextChanged);
            // 
            // mtbBufferDataSize
            // 
            this.mtbBufferDataSize.AllowNullValue = false;
            this.mtbBufferDataSize.AutoResetDefaultValue = true;
            this.mtbBufferDataSize.ClearOnEsc = false;
            this.mtbBufferDataSize.DefaultValue = "1024";
            this.mtbBufferDataSize.EventOnEnter = false;
            this.mtbBufferDataSize.Location = new System.Drawing.Point(112, 130);
            this.mtbBufferDataSize.Masked = SelbeVex.DataMask.Decimal;
            this.mtbBufferDataSize.MaximumValue = 1024;
            this.mtbBufferDataSize.MaxLength = 5;
            this.mtbBufferDataSize.MinimumValue = 1;
            this.mtbBufferDataSize.Name = "mtbBufferDataSize";
            this.mtbBufferDataSize.Size = new System.Drawing.Size(91, 22);
            this.mtbBufferDataSize.TabIndex = 7;
            this.mtbBufferDataSize.TextChanged += new System.EventHandler(this.mtbBufferDataSize_TextChanged);
            // 
            // mtbPortTimeout
            // 
            this.mtbPortTimeout.AllowNullValue = false;
            this.mtbPortTimeout.AutoResetDefaultValue = false;
            this.mtbPortTimeout.ClearOnEsc = false;
            this.mtbPortTimeout.DefaultValue = "1";
            this.mtbPortTimeout.EventOnEnter = false;
            this.mtbPortTimeout.Location = new System.Drawing.Point(112, 183);
            this.mtbPortTimeout.Masked = SelbeVex.DataMask.Decimal;
            this.mtbPortTimeout.MaximumValue = 65000;
            this.mtbPortTimeout.MinimumValue = 1;
            this.mtbPortTimeout.Name = "mtbPortTimeout";
            this.mtbPortTimeout.Size = new System.Drawing.Size(92, 22);
            this.mtbPortTimeout.TabIndex = 9;
            this.mtbPortTimeout.TextChanged += new System.EventHandler(this.mtbPortTimeout_TextChanged);
            // 
            // mtbRTL
            // 
            this.mtbRTL.AllowNullValue = false;
            this.mtbRTL.AutoResetDefaultValue = true;
            this.mtbRTL.ClearOnEsc = false;
            this.mtbRTL.DefaultValue = "5";
            this.mtbRTL.EventOnEnter = false;
            this.mtbRTL.Location = new System.Drawing.Point(52, 211);
            this.mtbRTL.Masked = SelbeVex.DataMask.Decimal;
            this.mtbRTL.MaximumValue = 127;
            this.mtbRTL.MinimumValue = 2;
            this.mtbRTL.Name = "mtbRTL";
            this.mtbRTL.Size = new System.Drawing.Size(41, 22);
            this.mtbRTL.TabIndex = 11;
            this.mtbRTL.TextChanged += new System.EventHandler(this.mtbRTL_TextChanged);
            // 
            // mtbTTL
            // 
            this.mtbTTL.AllowNullValue = false;
            this.mtbTTL.AutoResetDefaultValue = false;
            this.mtbTTL.ClearOnEsc = false;
            this.mtbTTL.DefaultValue = "0";
            this.mtbTTL.EventOnEnter = false;
            this.mtbTTL.Location = new System.Drawing.Point(163, 211);
            this.mtbTTL.Masked = SelbeVex.DataMask.Decimal;
            this.mtbTTL.MaximumValue = 127;
            this.mtbTTL.MinimumValue = 0;
            this.mtbTTL.Name = "mtbTTL";
            this.mtbTTL.Size = new System.Drawing.Size(40, 22);
            this.mtbTTL.TabIndex = 13;
            this.mtbTTL.TextChanged += new System.EventHandler(this.mtbTTL_TextChanged);
            // 
            // mtbFCL
            // 
            this.mtbFCL.AllowNullValue = false;
            this.mtbFCL.AutoResetDefaultValue = false;
            this.mtbFCL.ClearOnEsc = false;
            this.mtbFCL.DefaultValue = "4";
            this.mtbFCL.EventOnEnter = false;
            this.mtbFCL.Location = new System.Drawing.Point(52, 239);
            this.mtbFCL.Masked = SelbeVex.DataMask.Decimal;
            this.mtbFCL.MaximumValue = 128;
            this.mtbFCL.MinimumValue = 0;
            this.mtbFCL.Name = "mtbFCL";
            this.mtbFCL.Size = new System.Drawing.Size(41, 22);
            this.mtbFCL.TabIndex = 15;
            this.mtbFCL.TextChanged += new System.EventHandler(this.mtbFCL_TextChanged);
            // 
            // mtbFCH
            // 
            this.mtbFCH.AllowNullValue = false;
            this.mtbFCH.AutoResetDefaultValue = false;
            this.mtbFCH.ClearOnEsc = false;
            this.mtbFCH.DefaultValue = "128";
            this.mtbFCH.EventOnEnter = false;
            this.mtbFCH.Location = new System.Drawing.Point(163, 239);
            this.mtbFCH.Masked = SelbeVex.DataMask.Decimal;
            this.mtbFCH.MaximumValue = 128;
            this.mtbFCH.MinimumValue = 1;
            this.mtbFCH.Name = "mtbFCH";
            this.mtbFCH.Size = new System.Drawing.Size(40, 22);
            this.mtbFCH.TabIndex = 17;
            this.mtbFCH.TextChanged += new System.EventHandler(this.mtbFIFOWriteSize_TextChanged);
            // 
            // mtbFIFOWriteSize
            // 
            this.mtbFIFOWriteSize.AllowNullValue = false;
            this.mtbFIFOWriteSize.AutoResetDefaultValue = false;
            this.mtbFIFOWriteSize.ClearOnEsc = false;
            this.mtbFIFOWriteSize.DefaultValue = "127";
            this.mtbFIFOWriteSize.EventOnEnter = false;
            this.mtbFIFOWriteSize.Location = new System.Drawing.Point(163, 155);
            this.mtbFIFOWriteSize.Masked = SelbeVex.DataMask.Decimal;
            this.mtbFIFOWriteSize.MaximumValue = 128;
            this.mtbFIFOWriteSize.MinimumValue = 1;
            this.mtbFIFOWriteSize.Name = "mtbFIFOWriteSize";
            this.mtbFIFOWriteSize.Size = new System.Drawing.Size(40, 22);
            this.mtbFIFOWriteSize.TabIndex = 19;
            this.mtbFIFOWriteSize.TextChanged += new System.EventHandler(this.mtbFIFOWriteSize_TextChanged);
            // 
            // cbDelayTime
            // 
            this.cbDelayTime.AutoSize = true;
            this.cbDelayTime.Location = new System.Drawing.Point(8, 21);
            this.cbDelayTime.Name = "cbDelayTime";
            this.cbDelayTime.Size = new System.Drawing.Size(113, 16);
            this.cbDelayTime.TabIndex = 0;
            this.cbDelayTime.Text = "Enable Delay Time";
            this.cbDelayTime.UseVisualStyleBackColor = true;
            this.cbDelayTime.CheckedChanged += new System.EventHandler(this.cbDelayTime_CheckedChanged);
            // 
            // ckbDisableCharTimeout
            // 
            this.ckbDisableCharTimeout.AutoSize = true;
            this.ckbDisableCharTimeout.Location = new System.Drawing.Point(8, 86);
            this.ckbDisableCharTimeout.Name = "ckbDisableCharTimeout";
            this.ckbDisableCharTimeout.Size = new System.Drawing.Size(195, 16);
            this.ckbDisableCharTimeout.TabIndex = 4;
            this.ckbDisableCharTimeout.Text = "Disable Character Timeout Detection";
            this.ckbDisableCharTimeout.UseVisualStyleBackColor = true;
            this.ckbDisableCharTimeout.CheckedChanged += new System.EventHandler(this.ckbDisableCharTimeout_CheckedChanged);
            // 
            // ckbDisableMulti
            // 
            this.ckbDisableMulti.AutoSize = true;
            this.ckbDisableMulti.Location = new System.Drawing.Point(8, 108);
            this.ckbDisableMulti.Name = "ckbDisableMulti";
            this.ckbDisableMulti.Size = new System.Drawing.Size(157, 16);
            this.ckbDisableMulti.TabIndex = 5;
            this.ckbDisableMulti.Text = "Disable Multiple Connection";
            this.ckbDisableMulti.UseVisualStyleBackColor = true;
            this.ckbDisableMulti.CheckedChanged += new System.EventHandler(this.ckbDisableMulti_CheckedChanged);
            // 
            // ckbDisablePurge
            // 
            this.ckbDisablePurge.AutoSize = true;
            this.ckbDisablePurge.Location = new System.Drawing.Point(8, 64);
            this.ckbDisablePurge.Name = "ckbDisablePurge";
            this.ckbDisablePurge.Size = new System.Drawing.Size(85, 16);
            this.ckbDisablePurge.TabIndex = 3;
            this.ckbDisablePurge.Text = "Ignore Purge";
            this.ckbDisablePurge.UseVisualStyleBackColor = true;
            this.ckbDisablePurge.CheckedChanged += new System.EventHandler(this.ckbDisablePurge_CheckedChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 43);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(83, 12);
            this.label4.TabIndex = 1;
            this.label4.Text = "Delay Time (ms)";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ckbPortTimeout
            // 
            this.ckbPortTimeout.AutoSize = true;
            this.ckbPortTimeout.Location = new System.Drawing.Point(6, 185);
            this.ckbPortTimeout.Name = "ckbPortTimeout";
            this.ckbPortTimeout.Size = new System.Drawing.Size(85, 16);
            this.ckbPortTimeout.TabIndex = 8;
            this.ckbPortTimeout.Text = "Port Timeout";
            this.ckbPortTimeout.CheckedChanged += new System.EventHandler(this.ckbPortTimeout_CheckedChanged);
            // 
            // ckbFCH
            // 
            this.ckbFCH.AutoSize = true;
            this.ckbFCH.Location = new System.Drawing.Point(111, 245);
            this.ckbFCH.Name = "ckbFCH";
            this.ckbFCH.Size = new System.Drawing.Size(46, 16);
            this.ckbFCH.TabIndex = 16;
            this.ckbFCH.Text = "FCH";
            this.ckbFCH.CheckedChanged += new System.EventHandler(this.ckbFCH_CheckedChanged);
            // 
            // ckbFCL
            // 
            this.ckbFCL.AutoSize = true;
            this.ckbFCL.Location = new System.Drawing.Point(8, 245);
            this.ckbFCL.Name = "ckbFCL";
            this.ckbFCL.Size = new System.Drawing.Size(45, 16);
            this.ckbFCL.TabIndex = 14;
            this.ckbFCL.Text = "FCL";
            this.ckbFCL.CheckedChanged += new System.EventHandler(this.ckbFCL_CheckedChanged);
            // 
            // ckbTTL
            // 
            this.ckbTTL.AutoSize = true;
            this.ckbTTL.Location = new System.Drawing.Point(112, 217);
            this.ckbTTL.Name = "ckbTTL";
            this.ckbTTL.Size = new System.Drawing.Size(45, 16);
            this.ckbTTL.TabIndex = 12;
            this.ckbTTL.Text = "TTL";
            this.ckbTTL.CheckedChanged += new System.EventHandler(this.ckbTTL_CheckedChanged);
            // 
            // ckbRTL
            // 
            this.ckbRTL.AutoSize = true;
            this.ckbRTL.Location = new System.Drawing.Point(8, 217);
            this.ckbRTL.Name = "ckbRTL";
            this.ckbRTL.Size = new System.Drawing.Size(46, 16);
            this.ckbRTL.TabIndex = 10;
            this.ckbRTL.Text = "RTL";
            this.ckbRTL.CheckedChanged += new System.EventHandler(this.ckbRTL_CheckedChanged);
            // 
            // ckbBufferDataSize
            // 
            this.ckbBufferDataSize.AutoSize = true;
            this.ckbBufferDataSize.Location = new System.Drawing.Point(8, 132);
            this.ckbBufferDataSize.Name = "ckbBufferDataSize";
            this.ckbBufferDataSize.Size = new System.Drawing.Size(101, 16);
            this.ckbBufferDataSize.TabIndex = 6;
            this.ckbBufferDataSize.Text = "Buffer Data Size";
            this.ckbBufferDataSize.CheckedChanged += new System.EventHandler(this.ckbBufferDataSize_CheckedChanged);
            // 
            // ckbFIFOWriteSize
            // 
            this.ckbFIFOWriteSize.AutoSize = true;
            this.ckbFIFOWriteSize.Location = new System.Drawing.Point(6, 158);
            this.ckbFIFOWriteSize.Name = "ckbFIFOWriteSize";
            this.ckbFIFOWriteSize.Size = new System.Drawing.Size(111, 16);
            this.ckbFIFOWriteSize.TabIndex = 18;
            this.ckbFIFOWriteSize.Text = "Write to FIFO Size";
            this.ckbFIFOWriteSize.CheckedChanged += new System.EventHandler(this.ckbFIFOWriteSize_CheckedChanged);
            // 
            // PortAdvancedConfigForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.Controls.Add(this.gbAdvanced);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "PortAdvancedConfigForm";
            this.Size = new System.Drawing.Size(243, 334);
            this.gbAdvanced.ResumeLayout(false);
            this.gbAdvanced.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
