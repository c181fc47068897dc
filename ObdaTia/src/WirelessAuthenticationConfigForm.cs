/*
 * Edits a device's wireless authentication settings held in a WirelessInfoV2: the authentication
 * type, WEP mode, key index, key format and key value. SetFormData stores the info object and
 * calls OnResetFormData, which fills the combo boxes from four key-to-text lists and selects the
 * stored values. The selection-changed handlers then enable controls and set the key box's maximum
 * length to m_KeyLengthBase times m_KeyLengthMutilpex. Types at combo index 0 to 2 are handled as
 * WEP, and index 3 and above as WPA. UpdateConfigData writes the selections and a correctly sized
 * key back to the info object, while IsDirty, CheckUserInputValidate and the error provider report
 * pending or malformed input.
 */
#region Using directives

using System;
using System.Data;
using System.Reflection;
using System.Text;
using System.Drawing;
using System.Windows.Forms;

using SelbeVex;
using JALBEBEXConfigNew;

#endregion

namespace ObdaTia
{
    public class WirelessAuthenticationConfigForm : ConfigDataBaseForm
    {
        #region Private fields

        #region For Language Support

        /// <summary>
        /// Display texts for the combo boxes. They are static, so each new form passes the current
        /// text as the default, and a replacement from the language node applies to all instances.
        /// </summary>
        private static string m_MsgOpenSystem = "Open System";
        private static string m_MsgShareKey = "Share Key";
        private static string m_MsgAutomaticKey = "Automatic";
        private static string m_MsgWpaPsk = "WPA PSK";
        private static string m_MsgWpa2Psk = "WPA2 PSK";
        private static string m_MsgModeDisable = "Disable";
        private static string m_MsgModeTKIP = "TKIP";
        private static string m_MsgModeAES = "AES-CCMP";
        private static string m_MsgModeEnable64 = "Enable 64 bits";
        private static string m_MsgModeEnable128 = "Enable 128 bits";
        private static string m_MsgFormatAscii = "ASCII";
        private static string m_MsgFormatHexadecimal = "Hexadecimal";

        /// <summary>
        /// m_Message10 is the prefix of each key index entry, giving "Key 1" to "Key 4"; the other
        /// two are the error texts for an empty key and a key of the wrong length.
        /// </summary>
        private static string m_Message10 = "Key ";
        private static string m_Message11 = "Please input the key";
        private static string m_Message12 = "Not enough key characters";

        #endregion
 
        #region For Skin Support

        /// <summary>
        /// Backing stores for the overridden node properties below. Being static, one node of each
        /// kind is shared by every instance of this form.
        /// </summary>
        private static SelnoviaDataNode m_LanguageDataNode = null;
        private static SelnoviaDataNode m_LayoutDataNode = null;
        private static SelnoviaDataNode m_ResourceDataNode = null;
        
        #endregion

        #endregion

        #region Constructor

        /// <summary>
        /// Builds the form with no device, passing null to the main constructor.
        /// </summary>
        public WirelessAuthenticationConfigForm()
            : this(null)
        {
        }

        public WirelessAuthenticationConfigForm(DeviceBase device)
            : base(device)
        {
            InitializeComponent();
            // The lookups below dereference m_LanguageDataNode, so it must be set by the time
            // LoadDataNode returns; each lookup passes the current text as its default.
            base.LoadDataNode(MethodInfo.GetCurrentMethod().DeclaringType.Name);

            m_MsgOpenSystem = m_LanguageDataNode["m_MsgOpenSystem"].GetString(m_MsgOpenSystem);
            m_MsgShareKey = m_LanguageDataNode["m_MsgShareKey"].GetString(m_MsgShareKey);
            m_MsgAutomaticKey = m_LanguageDataNode["m_MsgAutomaticKey"].GetString(m_MsgAutomaticKey);
            m_MsgWpaPsk = m_LanguageDataNode["m_MsgWpaPsk"].GetString(m_MsgWpaPsk);
            m_MsgWpa2Psk = m_LanguageDataNode["m_MsgWpa2Psk"].GetString(m_MsgWpa2Psk);
            m_MsgModeTKIP = m_LanguageDataNode["m_MsgModeTKIP"].GetString(m_MsgModeTKIP);
            m_MsgModeAES = m_LanguageDataNode["m_MsgModeAES"].GetString(m_MsgModeAES);
            m_MsgModeDisable = m_LanguageDataNode["m_MsgModeDisable"].GetString(m_MsgModeDisable);
            m_MsgModeEnable64 = m_LanguageDataNode["m_MsgModeEnable64"].GetString(m_MsgModeEnable64);
            m_MsgModeEnable128 = m_LanguageDataNode["m_MsgModeEnable128"].GetString(m_MsgModeEnable128);
            m_MsgFormatAscii = m_LanguageDataNode["m_MsgFormatAscii"].GetString(m_MsgFormatAscii);
            m_MsgFormatHexadecimal = m_LanguageDataNode["m_MsgFormatHexadecimal"].GetString(m_MsgFormatHexadecimal);

            m_Message10 = m_LanguageDataNode["m_Message10"].GetString(m_Message10);
            m_Message11 = m_LanguageDataNode["m_Message11"].GetString(m_Message11);
            m_Message12 = m_LanguageDataNode["m_Message12"].GetString(m_Message12);

            // These lists map device codes to display texts. The combo boxes hold only the texts,
            // so GetKeyByValue turns a selection back into its code, and texts within one list
            // must differ for that lookup to be unambiguous.
            m_Type.Add((ushort)AuthType.OpenSystem, m_MsgOpenSystem);
            m_Type.Add((ushort)AuthType.ShareKey, m_MsgShareKey);
            m_Type.Add((ushort)AuthType.Automatic, m_MsgAutomaticKey);
            m_Type.Add((ushort)AuthType.WPA_PSK, m_MsgWpaPsk);
            m_Type.Add((ushort)AuthType.WPA2_PSK, m_MsgWpa2Psk);

            m_Mode.Add((ushort)Mode.Disable, m_MsgModeDisable);
            m_Mode.Add((ushort)Mode.Enable64, m_MsgModeEnable64);
            m_Mode.Add((ushort)Mode.Enable128, m_MsgModeEnable128);

            m_ModeWPA.Add((byte)ModeWPA.TKIP, m_MsgModeTKIP);
            m_ModeWPA.Add((byte)ModeWPA.AES, m_MsgModeAES);

            m_Format.Add((uint)Format.ASCII, m_MsgFormatAscii);
            m_Format.Add((uint)Format.Hexadecimal, m_MsgFormatHexadecimal);

            m_ErrorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            // cbModeWPA gets no handler from the designer, so its changes are routed to
            // cbIndex_SelectedIndexChanged, which only signals a data change.
            cbModeWPA.SelectedIndexChanged += new System.EventHandler(this.cbIndex_SelectedIndexChanged);
        }

        /// <summary>
        /// The three node properties read and write the static fields, so setting one on any
        /// instance changes it for every instance.
        /// </summary>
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
        #endregion

        #region Public methods

        /// <summary>
        /// The info object must be stored before OnResetFormData, since the selection handlers that
        /// call triggers read m_WirelessInfo. Subscribing comes last, after the controls show the
        /// stored values.
        /// </summary>
        public void SetFormData(WirelessInfoV2 wirelessInfo)
        {
            m_WirelessInfo = wirelessInfo;
            OnResetFormData();
            SubscribeConfigDataChange(m_WirelessInfo);
        }

        #region Enumeration

        /// <summary>
        /// Values are the codes held in WepModeUsed and used as the keys of m_Mode.
        /// </summary>
        public enum Mode
        {
            Disable = 0,
            Enable64 = 1,
            Enable128 = 2,
        };

        /// <summary>
        /// Codes held in WpaTypeUsed, stored as byte keys in m_ModeWPA.
        /// </summary>
        public enum ModeWPA
        {
            TKIP = 0,
            AES = 1,
        };

        /// <summary>
        /// Keys of m_Format only. UpdateConfigData never writes a format back, and OnResetFormData
        /// always selects ASCII.
        /// </summary>
        public enum Format
        {
            ASCII = 1,
            Hexadecimal = 2
        }

        #endregion
        #endregion
        #region Private data fields
        private WirelessInfoV2 m_WirelessInfo;
        private SelnoviaUnsortedList m_Type = new SelnoviaUnsortedList();
        private SelnoviaUnsortedList m_Mode = new SelnoviaUnsortedList();
        private SelnoviaUnsortedList m_ModeWPA = new SelnoviaUnsortedList();
        private SelnoviaUnsortedList m_Format = new SelnoviaUnsortedList();
        private ErrorProvider m_ErrorProvider = new ErrorProvider();
        /// <summary>
        /// Key length in bytes: 5 for 64-bit WEP, 13 for 128-bit WEP and 64 for WPA.
        /// HandleFormDataChanged also treats 64 as the sign that the WPA layout was last active.
        /// </summary>
        private int m_KeyLengthBase = 5;
        /// <summary>
        /// Characters per byte: 1 for ASCII and 2 for hexadecimal. MaxLength is the product, e.g.
        /// 13 * 2 = 26 digits for a 128-bit hex key.
        /// </summary>
        private int m_KeyLengthMutilpex = 1;
        #endregion
        #region Private methods

        /// <summary>
        /// Acts only for WEP types. It rebuilds the key index list for the chosen mode, clears the
        /// key and recomputes MaxLength. Resetting cbFormat to index 0, the ASCII entry added
        /// first, may fire cbFormat_SelectedIndexChanged; SetupKeyValueLimitation runs again
        /// afterwards either way.
        /// </summary>
        private void cbMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbType.SelectedIndex < 3)
            {
                ushort mode = (ushort)m_Mode.GetKeyByValue((string)cbMode.SelectedItem);

                switch (mode)
                {
                    case (ushort)Mode.Disable:
                        cbFormat.Enabled = cbIndex.Enabled = mtbKey.Enabled = false;
                        break;

                    case (ushort)Mode.Enable64:
                        cbFormat.Enabled = cbIndex.Enabled = mtbKey.Enabled = true;
                        cbFormat.SelectedIndex = 0;
                        cbIndex.Items.Clear();
                        for (int i = 1; i <= 4; i++) cbIndex.Items.Add(m_Message10 + i.ToString());

                        // A WepKeySelected of 255 is shown as Key 1. Any other value is used
                        // directly as the combo index, so it must lie between 0 and 3.
                        if (m_WirelessInfo.WepKeySelected == 255) cbIndex.SelectedIndex = 0;
                        else cbIndex.SelectedIndex = m_WirelessInfo.WepKeySelected;

                        m_KeyLengthBase = 5;
                        break;

                    // 128-bit mode offers a single key slot, so cbIndex always ends at index 0.
                    case (ushort)Mode.Enable128:
                        cbFormat.Enabled = cbIndex.Enabled = mtbKey.Enabled = true;
                        cbFormat.SelectedIndex = 0;
                        cbIndex.Items.Clear();
                        cbIndex.Items.Add(m_Message10 + "1");
                        cbIndex.SelectedIndex = 0;
                        m_KeyLengthBase = 13;
                        break;

                    default:
                        break;
                }

                // If the box held text, clearing it fires mtbKey_TextChanged, which then shows the
                // empty-key error.
                mtbKey.Text = string.Empty;
                
                SetupKeyValueLimitation();
                OnFormDataChanged();
            }
        }

        /// <summary>
        /// ASCII accepts any character at one per byte. Hexadecimal masks input to hex digits at
        /// two per byte, so a 5-byte key becomes 10 digits.
        /// </summary>
        private void cbFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch ((uint)m_Format.GetKeyByValue((string)cbFormat.SelectedItem))
            
            {
                case (uint)Format.ASCII: 
                    mtbKey.Masked = DataMask.None;
                    m_KeyLengthMutilpex = 1;
                    break;

                case (uint)Format.Hexadecimal: 
                    mtbKey.Masked = DataMask.Hexadecimal;
                    m_KeyLengthMutilpex = 2;
                    break;

                default:
                    break;
            }
            
            SetupKeyValueLimitation();
            OnFormDataChanged();
        }

        /// <summary>
        /// Must run after either factor changes, e.g. 64-bit ASCII gives 5 * 1 = 5 characters and
        /// WPA hexadecimal gives 64 * 2 = 128.
        /// </summary>
        private void SetupKeyValueLimitation()
        {
            mtbKey.MaxLength = m_KeyLengthBase * m_KeyLengthMutilpex;
        }

        /// <summary>
        /// Shows at most one error: an empty key, a WEP key not exactly MaxLength long, or a WPA
        /// key shorter than 8 characters or 16 hex digits. The length checks apply only while the
        /// box is enabled, but the empty check always applies.
        /// </summary>
        private void mtbKey_TextChanged(object sender, EventArgs e)
        {
            m_ErrorProvider.Clear();

            if (this.mtbKey.Text.Length == 0)
            {
                m_ErrorProvider.SetError(this.mtbKey, m_Message11);
            }
            else if (this.mtbKey.Text.Length != this.mtbKey.MaxLength && cbType.SelectedIndex < 3 && mtbKey.Enabled == true)
            {   
                m_ErrorProvider.SetError(this.mtbKey, m_Message12);
            }
            else if (this.mtbKey.Text.Length < 8 * m_KeyLengthMutilpex && cbType.SelectedIndex >= 3 && mtbKey.Enabled == true)
            {
                m_ErrorProvider.SetError(this.mtbKey, m_Message12);
            }
            
            OnFormDataChanged();
        }

        /// <summary>
        /// Wired to cbType. WPA hides cbMode behind cbModeWPA at the same spot, disables the key
        /// index, allows up to 64 bytes and clears the key. Back on a WEP type, a base of 64 shows
        /// the WPA layout was active, so cbMode_SelectedIndexChanged is rerun to restore the WEP
        /// length and index list.
        /// </summary>
        private void HandleFormDataChanged(object sender, EventArgs e)
        {
            if (cbType.SelectedIndex >= 3)
            {
                cbMode.Visible = false;
                cbModeWPA.Visible = true;
                mtbKey.Enabled = true;
                cbIndex.Enabled = false;
                cbFormat.Enabled = true;
                m_KeyLengthBase = 64;
                this.mtbKey.Text = string.Empty;
                SetupKeyValueLimitation();
            }
            else
            {
                cbMode.Visible = true;
                cbModeWPA.Visible = false;
                if (cbMode.SelectedItem != null && m_KeyLengthBase == 64) cbMode_SelectedIndexChanged(this, EventArgs.Empty);
            }
            OnFormDataChanged();
        }

        /// <summary>
        /// cbType receives only the types whose bits are all set in AuthenticationTypeFlag, so its
        /// list can be shorter than m_Type. Each SelectedItem assignment may fire that combo's
        /// handler while later combos are still being refilled.
        /// </summary>
        public override void OnResetFormData()
        {
            cbType.Items.Clear();
            foreach (ushort k in m_Type.Keys)
            {
                if ((m_WirelessInfo.AuthenticationTypeFlag & k) == k)
                    cbType.Items.Add((string)m_Type[k]);
            }

            cbType.SelectedItem = (string)m_Type[m_WirelessInfo.AuthenticationType];

            cbFormat.Items.Clear();
            foreach (uint k in m_Format.Keys)
                cbFormat.Items.Add((string)m_Format[k]);

            cbFormat.SelectedItem = (string)m_Format[(uint)Format.ASCII];

            cbMode.Items.Clear();
            foreach (ushort k in m_Mode.Keys) 
                cbMode.Items.Add((string)m_Mode[k]);

            cbMode.SelectedItem = (string)m_Mode[m_WirelessInfo.WepModeUsed];

            cbModeWPA.Items.Clear();
            foreach (byte k in m_ModeWPA.Keys)
                cbModeWPA.Items.Add((string)m_ModeWPA[k]);

            cbModeWPA.SelectedItem = (string)m_ModeWPA[m_WirelessInfo.WpaTypeUsed];
            base.OnResetFormData();
        }

        /// <summary>
        /// Writes the type, WEP mode and key index, then the key for the current group. An empty
        /// WEP key, a WEP key shorter than MaxLength, or ASCII text that fails the round trip
        /// leaves the stored key unchanged.
        /// </summary>
        public override void UpdateConfigData()
        {
            if ((ushort)m_Type.GetKeyByValue((string)cbType.SelectedItem) != m_WirelessInfo.AuthenticationType)
            {
                m_WirelessInfo.AuthenticationType =
                    (ushort)m_Type.GetKeyByValue((string)cbType.SelectedItem);
            }

            if ((ushort)m_Mode.GetKeyByValue((string)cbMode.SelectedItem) != m_WirelessInfo.WepModeUsed)
            {
                m_WirelessInfo.WepModeUsed = 
                    (ushort)m_Mode.GetKeyByValue((string)cbMode.SelectedItem);
            }

            if (cbIndex.SelectedIndex != m_WirelessInfo.WepKeySelected)
            {
                m_WirelessInfo.WepKeySelected = (ushort)cbIndex.SelectedIndex;
            }

            if (cbType.SelectedIndex < 3)
            {
                if ((ushort)m_Mode.GetKeyByValue((string)cbMode.SelectedItem) != m_WirelessInfo.WepModeUsed)
                {
                    m_WirelessInfo.WepModeUsed =
                        (ushort)m_Mode.GetKeyByValue((string)cbMode.SelectedItem);
                }
                
                if (this.mtbKey.Text.Length == 0) return;
                if (this.mtbKey.Text.Length == this.mtbKey.MaxLength)
                {
                    // Hex input is read two digits per byte, e.g. 26 digits give 13 bytes. A base
                    // of 5 goes to SetWepKey64 and any other base to SetWepKey128.
                    byte[] buf = new byte[m_KeyLengthBase];

                    if ((uint)m_Format.GetKeyByValue((string)cbFormat.SelectedItem) == (uint)Format.Hexadecimal)
                    {
                        for (int i = 0; i < m_KeyLengthBase; i++)
                        {
                            string temp = this.mtbKey.Text.Substring(i * 2, 2);
                            buf[i] = byte.Parse(temp, System.Globalization.NumberStyles.AllowHexSpecifier);
                        }
                    }
                    else
                    {
                        buf = Encoding.ASCII.GetBytes(this.mtbKey.Text);
                        // Encoding.ASCII replaces characters above 127 with '?', so a mismatch on
                        // the way back means the text was not pure ASCII, and nothing is written.
                        if (Encoding.ASCII.GetString(buf) != this.mtbKey.Text) return;
                    }

                    if (m_KeyLengthBase == 5) m_WirelessInfo.SetWepKey64(
                        cbIndex.SelectedIndex, buf);
                    else m_WirelessInfo.SetWepKey128(
                        cbIndex.SelectedIndex, buf);
                }
            }
            else
            {
                if ((byte)m_ModeWPA.GetKeyByValue((string)cbModeWPA.SelectedItem) != m_WirelessInfo.WpaTypeUsed)
                {
                    m_WirelessInfo.WpaTypeUsed =
                        (byte)m_ModeWPA.GetKeyByValue((string)cbModeWPA.SelectedItem);
                }
 
                // The buffer is always 64 bytes, and SetWAPKey receives the used length
                // separately, e.g. 20 hex digits fill 10 bytes and pass a length of 10.
                byte[] buf = new byte[m_KeyLengthBase];

                if ((uint)m_Format.GetKeyByValue((string)cbFormat.SelectedItem) == (uint)Format.Hexadecimal)
                {
                    // Out-of-range lengths, an empty key included, are flagged and nothing is
                    // written. Hex allows 16 to 128 digits, which is 8 to 64 bytes.
                    if (this.mtbKey.Text.Length < 16 || this.mtbKey.Text.Length > 128)
                    {
                        m_ErrorProvider.SetError(this.mtbKey, m_Message12);
                        OnFormDataChanged();
                        return;
                    }

                    for (int i = 0; i < this.mtbKey.Text.Length / 2; i++)
                    {
                        string temp = this.mtbKey.Text.Substring(i * 2, 2);
                        buf[i] = byte.Parse(temp, System.Globalization.NumberStyles.AllowHexSpecifier);
                    }
                    m_WirelessInfo.SetWAPKey(this.mtbKey.Text.Length / 2, buf);
                }
                else
                {
                    if (this.mtbKey.Text.Length < 8 || this.mtbKey.Text.Length > 64)
                    {
                        m_ErrorProvider.SetError(this.mtbKey, m_Message12);
                        OnFormDataChanged();
                        return;
                    }

                    buf = Encoding.ASCII.GetBytes(this.mtbKey.Text);
                    if (Encoding.ASCII.GetString(buf) != this.mtbKey.Text) return;
                    m_WirelessInfo.SetWAPKey(this.mtbKey.Text.Length, buf);
                }
            }
        }

        /// <summary>
        /// A key that is entered must fit the chosen security mode: the exact length of the WEP
        /// mode and format, or at least 8 characters (16 hexadecimal digits) of a WPA key; an
        /// empty key leaves the device's key as it is.
        /// </summary>
        public override bool CheckUserInputValidate()
        {
            // A disabled key box, as under WEP Disable or after LockForm, always passes.
            if (!mtbKey.Enabled || mtbKey.Text.Length == 0)
                return true;
            if (cbType.SelectedIndex < 3)
                return mtbKey.Text.Length == mtbKey.MaxLength;
            return mtbKey.Text.Length >= 8 * m_KeyLengthMutilpex;
        }

        /// <summary>
        /// Runs the same check as CheckUserInputValidate and, on failure, puts the length error on
        /// the key box and moves focus there.
        /// </summary>
        public override void FocusOnInvalidControl()
        {
            if (!CheckUserInputValidate())
            {
                m_ErrorProvider.SetError(this.mtbKey, m_Message12);
                this.mtbKey.Focus();
            }
        }

        /// <summary>
        /// Called from another thread, it queues itself on the UI thread with BeginInvoke and
        /// returns before the controls are locked.
        /// </summary>
        public override void LockForm()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new NoArgsEventHandler(LockForm));
                return;
            }

            //
            //NOTE: avoid using this.Enabled = false; for keep the scroll bar position.
            //

            cbType.Enabled      = false;
            cbMode.Enabled      = false;
            cbModeWPA.Enabled   = false;
            cbIndex.Enabled     = false;
            cbFormat.Enabled    = false;
            mtbKey.Enabled      = false;
        }

        /// <summary>
        /// Rather than enabling every box, it lets cbMode_SelectedIndexChanged restore format,
        /// index and key state for WEP, which also clears any typed WEP key. For WPA it enables
        /// format and key and leaves the index disabled.
        /// </summary>
        public override void UnlockForm()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new NoArgsEventHandler(UnlockForm));
                return;
            }

            //
            //NOTE: avoid using this.Enabled = false; for keep the scroll bar position.
            //

            cbType.Enabled      = true;
            cbMode.Enabled      = true;
            cbModeWPA.Enabled   = true;
            cbMode_SelectedIndexChanged(this, EventArgs.Empty);
            if (cbType.SelectedIndex >= 3) cbFormat.Enabled = mtbKey.Enabled = true;
        }
        /// <summary>
        /// Compares the selections with the info object. The stored key is never read, so any key
        /// of full length, or of a valid WPA length, counts as a change.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                if ((ushort)m_Type.GetKeyByValue((string)cbType.SelectedItem) != m_WirelessInfo.AuthenticationType)
                {
                    return true;
                }
                if ((ushort)m_Mode.GetKeyByValue((string)cbMode.SelectedItem) != m_WirelessInfo.WepModeUsed)
                {
                    return true;
                }
                if ((ushort)m_Mode.GetKeyByValue((string)cbMode.SelectedItem) != (ushort)Mode.Disable)
                {
                    if (cbIndex.SelectedIndex != m_WirelessInfo.WepKeySelected)
                    {
                        return true;
                    }
                }

                if (this.mtbKey.Text.Length == this.mtbKey.MaxLength) return true;
                if (cbType.SelectedIndex >= 3)
                {
                    if ((byte)m_ModeWPA.GetKeyByValue((string)cbModeWPA.SelectedItem) != m_WirelessInfo.WpaTypeUsed) return true;
                    // Index 0 and 1 are taken as ASCII and hexadecimal, the order in which
                    // m_Format is filled.
                    if (cbFormat.SelectedIndex == 0 && (this.mtbKey.Text.Length >= 8 && this.mtbKey.Text.Length <= 64)) return true;
                    if (cbFormat.SelectedIndex == 1 && (this.mtbKey.Text.Length >= 16 && this.mtbKey.Text.Length <= 128)) return true;
                }

                return false;
            }
        }

        private void cbIndex_SelectedIndexChanged(object sender, EventArgs e)
        {
            OnFormDataChanged();
        }

        /// <summary>
        /// Repeats the key check when focus leaves, so the error shows even if the text was never
        /// edited.
        /// </summary>
        private void mtbKey_Leave(object sender, EventArgs e)
        {
            mtbKey_TextChanged(sender, e);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbType;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cbMode;
        private System.Windows.Forms.ComboBox cbFormat;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cbIndex;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private SelbeVex.MaskedTextBox mtbKey;
        /// <summary>
        /// cbModeWPA sits at the same location as cbMode, and HandleFormDataChanged shows only one
        /// of them at a time.
        /// </summary>
        private System.Windows.Forms.ComboBox cbModeWPA;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                // The error provider is created by a field initializer and not added to
                // components, so it is disposed here.
                m_ErrorProvider.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
		    this.label1 = new System.Windows.Forms.Label();
		    this.cbType = new System.Windows.Forms.ComboBox();
		    this.label2 = new System.Windows.Forms.Label();
		    this.cbMode = new System.Windows.Forms.ComboBox();
		    this.cbFormat = new System.Windows.Forms.ComboBox();
		    this.label3 = new System.Windows.Forms.Label();
		    this.cbIndex = new System.Windows.Forms.ComboBox();
		    this.label4 = new System.Windows.Forms.Label();
		    this.label5 = new System.Windows.Forms.Label();
		    this.mtbKey = new SelbeVex.MaskedTextBox();
		    this.cbModeWPA = new System.Windows.Forms.ComboBox();
		    this.SuspendLayout();
		    // 
		    // label1
		    // 
		    this.label1.AutoSize = true;
		    this.label1.Location = new System.Drawing.Point(3, 6);
		    this.label1.Name = "label1";
		    this.label1.Size = new System.Drawing.Size(100, 12);
		    this.label1.TabIndex = 0;
		    this.label1.Text = "Authentication Type";
		    // 
		    // cbType
		    // 
		    this.cbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		    this.cbType.FormattingEnabled = true;
		    this.cbType.Location = new System.Drawing.Point(109, 3);
		    this.cbType.Name = "cbType";
		    this.cbType.Size = new System.Drawing.Size(162, 20);
		    this.cbType.TabIndex = 0;
		    this.cbType.SelectedIndexChanged += HandleFormDataChanged;
		    // 
		    // label2
		    // 
		    this.label2.AutoSize = true;
		    this.label2.Location = new System.Drawing.Point(3, 32);
		    this.label2.Name = "label2";
		    this.label2.Size = new System.Drawing.Size(57, 12);
		    this.label2.TabIndex = 2;
		    this.label2.Text = "Encryption";
		    // 
		    // cbMode
		    // 
		    this.cbMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		    this.cbMode.FormattingEnabled = true;
		    this.cbMode.Location = new System.Drawing.Point(109, 29);
		    this.cbMode.Name = "cbMode";
		    this.cbMode.Size = new System.Drawing.Size(162, 20);
		    this.cbMode.TabIndex = 3;
		    this.cbMode.SelectedIndexChanged += new System.EventHandler(this.cbMode_SelectedIndexChanged);
		    // 
		    // cbFormat
		    // 
		    this.cbFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		    this.cbFormat.FormattingEnabled = true;
		    this.cbFormat.Location = new System.Drawing.Point(109, 55);
		    this.cbFormat.Name = "cbFormat";
		    this.cbFormat.Size = new System.Drawing.Size(162, 20);
		    this.cbFormat.TabIndex = 2;
		    this.cbFormat.SelectedIndexChanged += new System.EventHandler(this.cbFormat_SelectedIndexChanged);
		    // 
		    // label3
		    // 
		    this.label3.AutoSize = true;
		    this.label3.Location = new System.Drawing.Point(3, 58);
		    this.label3.Name = "label3";
		    this.label3.Size = new System.Drawing.Size(60, 12);
		    this.label3.TabIndex = 4;
		    this.label3.Text = "Key Format";
		    // 
		    // cbIndex
		    // 
		    this.cbIndex.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		    this.cbIndex.FormattingEnabled = true;
		    this.cbIndex.Location = new System.Drawing.Point(109, 81);
		    this.cbIndex.Name = "cbIndex";
		    this.cbIndex.Size = new System.Drawing.Size(162, 20);
		    this.cbIndex.TabIndex = 3;
		    this.cbIndex.SelectedIndexChanged += new System.EventHandler(this.cbIndex_SelectedIndexChanged);
		    // 
		    // label4
		    // 
		    this.label4.AutoSize = true;
		    this.label4.Location = new System.Drawing.Point(3, 84);
		    this.label4.Name = "label4";
		    this.label4.Size = new System.Drawing.Size(54, 12);
		    this.label4.TabIndex = 6;
		    this.label4.Text = "Key Index";
		    // 
		    // label5
		    // 
		    this.label5.AutoSize = true;
		    this.label5.Location = new System.Drawing.Point(3, 110);
		    this.label5.Name = "label5";
		    this.label5.Size = new System.Drawing.Size(54, 12);
		    this.label5.TabIndex = 8;
		    this.label5.Text = "Key Value";
		    // 
		    // mtbKey
		    // 
		    this.mtbKey.AllowNullValue = true;
		    this.mtbKey.AutoResetDefaultValue = false;
		    this.mtbKey.ClearOnEsc = false;
		    this.mtbKey.DefaultValue = "";
		    this.mtbKey.EventOnEnter = false;
		    this.mtbKey.Location = new System.Drawing.Point(109, 107);
		    this.mtbKey.Masked = SelbeVex.DataMask.None;
		    this.mtbKey.MaximumValue = 2147483647;
		    this.mtbKey.MaxLength = 5;
		    this.mtbKey.MinimumValue = -2147483648;
		    this.mtbKey.Name = "mtbKey";
		    this.mtbKey.Size = new System.Drawing.Size(162, 22);
		    this.mtbKey.TabIndex = 4;
		    this.mtbKey.TextChanged += new System.EventHandler(this.mtbKey_TextChanged);
		    this.mtbKey.Leave += new System.EventHandler(this.mtbKey_Leave);
		    // 
		    // cbModeWPA
		    // 
		    this.cbModeWPA.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		    this.cbModeWPA.FormattingEnabled = true;
		    this.cbModeWPA.Location = new System.Drawing.Point(109, 29);
		    this.cbModeWPA.Name = "cbModeWPA";
		    this.cbModeWPA.Size = new System.Drawing.Size(162, 20);
		    this.cbModeWPA.TabIndex = 1;
		    // 
		    // WirelessAuthenticationConfigForm
		    // 
		    this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
		    this.Controls.Add(this.cbModeWPA);
		    this.Controls.Add(this.mtbKey);
		    this.Controls.Add(this.label5);
		    this.Controls.Add(this.cbIndex);
		    this.Controls.Add(this.label4);
		    this.Controls.Add(this.cbFormat);
		    this.Controls.Add(this.label3);
		    this.Controls.Add(this.cbMode);
		    this.Controls.Add(this.label2);
		    this.Controls.Add(this.cbType);
		    this.Controls.Add(this.label1);
		    this.Name = "WirelessAuthenticationConfigForm";
		    this.Size = new System.Drawing.Size(310, 136);
		    this.ResumeLayout(false);
		    this.PerformLayout();
		}
        #endregion

        #endregion

    }
}
