/*
 * Edits the packing options of one virtual COM port: pack by size, pack by interval and pack by
 * end character. SetFormData picks the port's entry from the shared info object, and
 * OnResetFormData copies its values and range limits into the controls. UpdateConfigData writes
 * the checked options back, and IsDirty compares the controls with the stored entry using the same
 * parse-or-default rule. The end-character box holds either one ASCII character or two hex digits,
 * and preEndCharMode records which, so that the radio buttons can convert the current text when
 * the user switches mode.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Timers;

using JALBEBEXConfigNew;
using SelbeVex;
using ObdaTia;

namespace ObdaTia
{
    public partial class PortVComPackConfigFormV2 : ConfigDataBaseForm
    {
        /// <summary>
        /// Index into vcomInfos.VComInfos of the port this form edits.
        /// </summary>
        private int portIndex;
        /// <summary>
        /// Holds the range limits for size and interval as well as the per-port entries; it must be
        /// set through SetFormData before any method that reads it runs.
        /// </summary>
        private PortVComInfoV2 vcomInfos;
        /// <summary>
        /// The single port entry that the controls load from and save to.
        /// </summary>
        private SinglePortVComInfoV2 vcomInfo;
        /// <summary>
        /// True while the end-character box holds an ASCII character, false while it holds hex
        /// digits; the radio click handlers compare against it to decide whether to convert the
        /// text.
        /// </summary>
        private bool preEndCharMode;

        /// <summary>
        /// Static, so every instance of this form shares the same language, layout and resource
        /// nodes through the overriding properties below.
        /// </summary>
        protected static SelbeVex.SelnoviaDataNode m_LanguageDataNode = null;
        protected static SelbeVex.SelnoviaDataNode m_LayoutDataNode = null;
        protected static SelbeVex.SelnoviaDataNode m_ResourceDataNode = null;

        public PortVComPackConfigFormV2() : this(null)
        {
        }

        public PortVComPackConfigFormV2(DeviceBase device) : base(device)
        {
            InitializeComponent();

            LoadDataNode("PortVComPackConfigFormV2");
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

        /// <summary>
        /// The port's limits are assigned to each box before its stored value is written into it,
        /// so the range matches the port.
        /// </summary>
        public override void OnResetFormData()
        {
            // Pack by size settings.
            this.PackBySizeTextBox.MaximumValue = (int)this.vcomInfos.MaxPackSize;
            this.PackBySizeTextBox.MinimumValue = (int)this.vcomInfos.MinPackSize;
            this.PackBySizeTextBox.Text = this.vcomInfo.PackSize.ToString();
            this.PackBySizeCheckBox.Checked = this.vcomInfo.CanPackBySize;

            // Pack by interval settings.
            this.PackByIntervalTextBox.MaximumValue = (int)this.vcomInfos.MaxPackInterval;
            this.PackByIntervalTextBox.MinimumValue = (int)this.vcomInfos.MinPackInterval;
            this.PackByIntervalTextBox.Text = this.vcomInfo.PackInterval.ToString();
            this.PackByIntervalCheckBox.Checked = this.vcomInfo.CanPackByInterval;

            // Pack by EndChar settings.
            this.PackByEndCharCheckBox.Checked = this.vcomInfo.CanPackByEndChar;
            if (this.vcomInfo.IsPackDisplayASC)
            {
                this.EndCharAsciiRadioButton.Checked = true;
                this.PackByEndCharTextBox.MaxLength = 1;
                this.PackByEndCharTextBox.Masked = DataMask.None;
                // Only the first byte of PackChars is shown; it becomes the character with that
                // code, e.g. 0x41 becomes "A".
                this.PackByEndCharTextBox.Text = Convert.ToChar(this.vcomInfo.PackChars[0]).ToString();
            }
            else
            {
                this.EndCharHexRadioButton.Checked = true;
                this.PackByEndCharTextBox.MaxLength = 2;
                this.PackByEndCharTextBox.Masked = DataMask.Hexadecimal;
                // X2 gives two uppercase hex digits, e.g. 13 becomes "0D".
                this.PackByEndCharTextBox.Text = this.vcomInfo.PackChars[0].ToString("X2");
            }
            // Recorded after the radio button is set so that the first mode switch converts from
            // the loaded format.
            this.preEndCharMode = this.EndCharAsciiRadioButton.Checked;

            base.OnResetFormData();

            // Update the controls status.
            this.PackBySizeCheckBox_CheckedChanged(this, EventArgs.Empty);
            this.PackByIntervalCheckBox_CheckedChanged(this, EventArgs.Empty);
            this.PackByEndCharCheckBox_CheckedChanged(this, EventArgs.Empty);
        }

        public override void UpdateConfigData()
        {
            // Pack by size settings.
            if (this.PackBySizeCheckBox.Checked)
            {
                UInt16 value;
                // Empty or out-of-range text, such as "" or "70000", fails TryParse, and the box's
                // default is stored instead, e.g. "1024" for size.
                if (!UInt16.TryParse(this.PackBySizeTextBox.Text, out value))
                {
                    value = UInt16.Parse(this.PackBySizeTextBox.DefaultValue);
                }
                this.vcomInfo.PackSize = value;
                this.vcomInfo.CanPackBySize = true;
            }
            else
            {
                // Only the flag is cleared; the stored PackSize stays as it was.
                this.vcomInfo.CanPackBySize = false;
            }

            // Pack by interval settings.
            if (this.PackByIntervalCheckBox.Checked)
            {
                UInt16 value;
                if (!UInt16.TryParse(this.PackByIntervalTextBox.Text, out value))
                {
                    value = UInt16.Parse(this.PackByIntervalTextBox.DefaultValue);
                }
                this.vcomInfo.PackInterval = value;
                this.vcomInfo.CanPackByInterval = true;
            }
            else
            {
                this.vcomInfo.CanPackByInterval = false;
            }

            // Pack by EndChar settings.
            if (this.PackByEndCharCheckBox.Checked)
            {
                // Reads the text in the current mode; empty text yields 0.
                byte endChar = this.EndCharAscToByte(this.EndCharAsciiRadioButton.Checked);

                this.vcomInfo.PackChars[0] = endChar;
                this.vcomInfo.IsPackDisplayASC = this.EndCharAsciiRadioButton.Checked;
                this.vcomInfo.CanPackByEndChar = true;
            }
            else
            {
                this.vcomInfo.CanPackByEndChar = false;
            }
        }

        public override void LockForm()
        {
            // Called off the UI thread, it queues itself on the UI thread and returns before the
            // controls change.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new NoArgsEventHandler(LockForm));
                return;
            }

            // Only top-level controls are touched; the end-character box and radio buttons follow
            // their group box's Enabled state.
            foreach (Control control in this.Controls)
            {
                control.Enabled = false;
            }
        }

        public override void UnlockForm()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new NoArgsEventHandler(UnlockForm));
                return;
            }

            foreach (Control control in this.Controls)
            {
                control.Enabled = true;
            }

            // Restore the pack option inputs to match their check boxes.
            this.PackBySizeTextBox.Enabled = this.PackBySizeCheckBox.Checked;
            this.PackByIntervalTextBox.Enabled = this.PackByIntervalCheckBox.Checked;
            this.EndCharGroupBox.Enabled = this.PackByEndCharCheckBox.Checked;
        }

        /// <summary>
        /// Only checked options are checked, and only for parsing as UInt16; the end-character text
        /// is not validated here.
        /// </summary>
        public override bool CheckUserInputValidate()
        {
            UInt16 value;

            // Pack by size settings.
            if (this.PackBySizeCheckBox.Checked)
            {
                if (!UInt16.TryParse(this.PackBySizeTextBox.Text, out value))
                {
                    return false;
                }
            }

            // Pack by interval settings.
            if (this.PackByIntervalCheckBox.Checked)
            {
                if (!UInt16.TryParse(this.PackByIntervalTextBox.Text, out value))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Checks the options in the same order as CheckUserInputValidate and focuses the first box
        /// that fails to parse.
        /// </summary>
        public override void FocusOnInvalidControl()
        {
            UInt16 value;

            // Pack by size settings.
            if (this.PackBySizeCheckBox.Checked)
            {
                if (!UInt16.TryParse(this.PackBySizeTextBox.Text, out value))
                {
                    this.PackBySizeTextBox.Focus();
                    return;
                }
            }

            // Pack by interval settings.
            if (this.PackByIntervalCheckBox.Checked)
            {
                if (!UInt16.TryParse(this.PackByIntervalTextBox.Text, out value))
                {
                    this.PackByIntervalTextBox.Focus();
                    return;
                }
            }
        }

        /// <summary>
        /// Uses the same default fallback as UpdateConfigData, so it compares what a save would
        /// store; e.g. an empty size box compares 1024 with PackSize. Values of unchecked options
        /// are ignored, and only their flags are compared.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                // Pack by size settings.
                if (this.PackBySizeCheckBox.Checked)
                {
                    if (!this.vcomInfo.CanPackBySize) return true;

                    UInt16 value;
                    if (!UInt16.TryParse(this.PackBySizeTextBox.Text, out value))
                    {
                        value = UInt16.Parse(this.PackBySizeTextBox.DefaultValue);
                    }
                    if (value != this.vcomInfo.PackSize) return true;
                }
                else
                {
                    if (this.vcomInfo.CanPackBySize) return true;
                }

                // Pack by interval settings.
                if (this.PackByIntervalCheckBox.Checked)
                {
                    if (!this.vcomInfo.CanPackByInterval) return true;

                    UInt16 value;
                    if (!UInt16.TryParse(this.PackByIntervalTextBox.Text, out value))
                    {
                        value = UInt16.Parse(this.PackByIntervalTextBox.DefaultValue);
                    }
                    if (value != this.vcomInfo.PackInterval) return true;
                }
                else
                {
                    if (this.vcomInfo.CanPackByInterval) return true;
                }

                // Pack by EndChar settings.
                if (this.PackByEndCharCheckBox.Checked)
                {
                    if (!this.vcomInfo.CanPackByEndChar) return true;

                    // A change of display mode counts as dirty even if the byte is the same.
                    if (this.vcomInfo.IsPackDisplayASC)
                    {
                        if (this.EndCharHexRadioButton.Checked) return true;
                    }
                    else
                    {
                        if (this.EndCharAsciiRadioButton.Checked) return true;
                    }

                    byte endChar = this.EndCharAscToByte(this.EndCharAsciiRadioButton.Checked);
                    if (endChar != this.vcomInfo.PackChars[0]) return true;
                }
                else
                {
                    if (this.vcomInfo.CanPackByEndChar) return true;
                }

                return false;
            }
        }

        /// <summary>
        /// vcomInfo must be assigned before OnResetFormData reads it, and the subscription is made
        /// only after the controls are loaded.
        /// </summary>
        public void SetFormData(int index, PortVComInfoV2 vcomInfos)
        {
            this.portIndex = index;
            this.vcomInfos = vcomInfos;
            this.vcomInfo = this.vcomInfos.VComInfos[this.portIndex];

            this.OnResetFormData();

            this.SubscribeConfigDataChange(this.vcomInfos);
        }

        /// <summary>
        /// Shared by all three text boxes, so any edit signals a data change.
        /// </summary>
        private void HandlePackModeTextChanged(object sender, EventArgs e)
        {
            this.OnFormDataChanged();
        }

        /// <summary>
        /// Enabling the box also moves focus to it so the user can type the value.
        /// </summary>
        private void PackBySizeCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            this.PackBySizeTextBox.Enabled = this.PackBySizeCheckBox.Checked;
            if (this.PackBySizeTextBox.Enabled)
            {
                this.PackBySizeTextBox.Focus();
            }

            this.OnFormDataChanged();
        }

        private void PackByIntervalCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            this.PackByIntervalTextBox.Enabled = this.PackByIntervalCheckBox.Checked;
            if (this.PackByIntervalTextBox.Enabled)
            {
                this.PackByIntervalTextBox.Focus();
            }

            this.OnFormDataChanged();
        }

        private void PackByEndCharCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            this.EndCharGroupBox.Enabled = this.PackByEndCharCheckBox.Checked;
            if (this.EndCharGroupBox.Enabled)
            {
                this.PackByEndCharTextBox.Focus();
            }

            this.OnFormDataChanged();
        }

        /// <summary>
        /// Clicking the already selected button leaves preEndCharMode unchanged and does nothing.
        /// Otherwise the text is read as hex, the previous mode, and shown as a character only if
        /// it is printable (0x20 to 0x7E): "41" becomes "A", while "0D" clears the box.
        /// </summary>
        private void EndCharAsciiRadioButton_Click(object sender, EventArgs e)
        {
            if (this.EndCharAsciiRadioButton.Checked != this.preEndCharMode)
            {
                byte value = this.EndCharAscToByte(false);

                this.PackByEndCharTextBox.MaxLength = 1;
                this.PackByEndCharTextBox.Masked = DataMask.None;
                if ((value < 0x20) || (value > 0x7E))
                {
                    this.PackByEndCharTextBox.Text = String.Empty;
                }
                else
                {
                    this.PackByEndCharTextBox.Text = Convert.ToChar(value).ToString();
                }
                this.preEndCharMode = this.EndCharAsciiRadioButton.Checked;
                this.PackByEndCharTextBox.Focus();
            }
        }

        /// <summary>
        /// The reverse of the ASCII handler: the text is read as ASCII and shown as two hex digits,
        /// e.g. "A" becomes "41", and empty text becomes "00".
        /// </summary>
        private void EndCharHexRadioButton_Click(object sender, EventArgs e)
        {
            if (this.EndCharHexRadioButton.Checked != !this.preEndCharMode)
            {
                byte value = this.EndCharAscToByte(true);

                this.PackByEndCharTextBox.MaxLength = 2;
                this.PackByEndCharTextBox.Masked = DataMask.Hexadecimal;
                this.PackByEndCharTextBox.Text = value.ToString("X2");
                this.preEndCharMode = !this.EndCharHexRadioButton.Checked;
                this.PackByEndCharTextBox.Focus();
            }
        }

        /// <summary>
        /// Converts the end-character text to a byte; formASCII tells which format the text is in
        /// now, not the target format.
        /// </summary>
        private byte EndCharAscToByte(bool formASCII)
        {
            byte endChar = 0;

            if (this.PackByEndCharTextBox.Text.Length != 0)
            {
                if (formASCII)
                {
                    // Takes the first character's ASCII byte; a non-ASCII character is encoded by
                    // ASCIIEncoding as '?' (0x3F).
                    endChar = ASCIIEncoding.ASCII.GetBytes(this.PackByEndCharTextBox.Text)[0];
                }
                else
                {
                    string hexChar = this.PackByEndCharTextBox.Text.ToString();
                    // A single hex digit is padded, so "D" becomes "0D" and parses to 13.
                    if (hexChar.Length == 1)
                    {
                        hexChar = "0" + this.PackByEndCharTextBox.Text.ToString();
                    }
                    endChar = Byte.Parse(hexChar, System.Globalization.NumberStyles.HexNumber);
                }
            }

            return (endChar);
        }
    }
}
