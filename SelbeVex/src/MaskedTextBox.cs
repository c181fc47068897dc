/*
 * A WinForms TextBox that restricts and checks its input according to a selectable mask: IPv4
 * address variants, subnet mask, MAC address, passwords, integer, decimal and hexadecimal. Setting
 * Masked wires three private events per mask: a per-keystroke character filter called from
 * KeyPress, a whole-text validator called from Validating and IsValid, and an after-change hook
 * called from TextChanged that inserts separators as the user types. KeyDown records whether the
 * last key was Backspace or Delete so the after-change hooks leave deletions alone. Errors are
 * shown through an ErrorProvider and the message texts are static strings that may be replaced
 * from a language data node on first construction.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing;
using System.Text.RegularExpressions;

namespace SelbeVex
{
    [ToolboxBitmap(typeof(MaskedTextBox), "images.app.bmp")]
    public class MaskedTextBox : TextBox
    {
        /// <summary>
        /// Current mask; chooses which handlers the Masked setter attaches to the three private
        /// events.
        /// </summary>
        private DataMask m_Mask;
        /// <summary>
        /// Range bounds used only by the Integer and Decimal validators and by the auto-reset logic
        /// in MaximumValue and MinimumValue; the defaults span the whole int range.
        /// </summary>
        private int m_MaxValue = int.MaxValue;
        private int m_MinValue = int.MinValue;
        /// <summary>
        /// When true, an empty Text passes Validating without running the mask validator.
        /// </summary>
        private bool m_AllowNullValue;
        /// <summary>
        /// When true, Return raises EnterKeyPressed and the key is marked handled.
        /// </summary>
        private bool m_EventOnEnter;
        /// <summary>
        /// When true, Escape empties the text and clears any error icon.
        /// </summary>
        private bool m_ClearOnEsc;
        /// <summary>
        /// Text written back by Validating and by the Maximum/MinimumValue setters, but only while
        /// AutoResetDefaultValue is true.
        /// </summary>
        private string m_DefaultValue = String.Empty;
        private bool m_AutoResetDefaultValue;
        /// <summary>
        /// Owned by the components container, so Dispose releases it along with the container.
        /// </summary>
        private ErrorProvider errorProvider1;
        private System.ComponentModel.Container components;

        /// <summary>
        /// Raised from OnKeyDown when Return is pressed and EventOnEnter is true.
        /// </summary>
        public event EventHandler EnterKeyPressed;

        /// <summary>
        /// Looks the class up by its full name string; Type.GetType returns null if that name
        /// cannot be resolved from the calling assembly or the core library.
        /// </summary>
        public static new Type GetType()
        {
            return Type.GetType("SelbeVex.MaskedTextBox");
        }

        /// <summary>
        /// The message fields and the language node are static, so the lookup below runs once per
        /// process, on the first instance created; later instances reuse the loaded texts.
        /// </summary>
        public MaskedTextBox()
        {
            InitializeComponent();
            if (m_LanguageDataNode == null)
            {
                // Each message is fetched by its key with the built-in English text passed to
                // GetString.
                m_LanguageDataNode = SelnoviaLanguage.GetDataNode("MaskedTextBox");

                m_Message1 = m_LanguageDataNode["Message1"].GetString(m_Message1);
                m_Message2 = m_LanguageDataNode["Message2"].GetString(m_Message2);
                m_Message3 = m_LanguageDataNode["Message3"].GetString(m_Message3);
                m_Message4 = m_LanguageDataNode["Message4"].GetString(m_Message4);
                m_Message5 = m_LanguageDataNode["Message5"].GetString(m_Message5);
                m_Message6 = m_LanguageDataNode["Message6"].GetString(m_Message6);
                m_Message7 = m_LanguageDataNode["Message7"].GetString(m_Message7);
                m_Message8 = m_LanguageDataNode["Message8"].GetString(m_Message8);
                m_Message9 = m_LanguageDataNode["Message9"].GetString(m_Message9);
                m_Message10 = m_LanguageDataNode["Message10"].GetString(m_Message10);
                m_Message11 = m_LanguageDataNode["Message11"].GetString(m_Message11);
                m_Message12 = m_LanguageDataNode["Message12"].GetString(m_Message12);
                m_Message13 = m_LanguageDataNode["Message13"].GetString(m_Message13);
                m_Message14 = m_LanguageDataNode["Message14"].GetString(m_Message14);
                m_Message15 = m_LanguageDataNode["Message15"].GetString(m_Message15);
                m_Message16 = m_LanguageDataNode["Message16"].GetString(m_Message16);
                m_Message17 = m_LanguageDataNode["Message17"].GetString(m_Message17);
                m_Message18 = m_LanguageDataNode["Message18"].GetString(m_Message18);
              
            }
        }


		#region Private Attribute
		/// <summary>
		/// IPv4 layout: four parts of up to three digits; with three separators the longest text is
		/// 4 * (3 + 1) - 1 = 15 characters, as in 255.255.255.255.
		/// </summary>
		private const int IPMaxPart = 4;
		private const int IPMaxPartLen = 3;
		private const char IPSeparator = '.';

		/// <summary>
		/// MAC layout: six parts of two hex digits; 6 * 2 + 5 separators gives 17 characters, as in
		/// FF:FF:FF:FF:FF:FF.
		/// </summary>
		private const int MACMaxPart = 6;
		private const int MACMaxPartLen = 2;
		private const char MACSeparator = ':';

		private const char DecimalSeparator = '.';

		private delegate bool IsCharacterValid(char c);
		private event IsCharacterValid CheckCharacterValid;
		/// <summary>
		/// With no handler attached every character is accepted; the Masked setter attaches at most
		/// one handler, so the result is that handler's.
		/// </summary>
		private bool OnCheckCharacterValid(char c)
		{
			return (CheckCharacterValid == null) ? true : CheckCharacterValid(c);
		}


		private delegate bool IsDataValid(string data);
		private event IsDataValid CheckDataValid;
		/// <summary>
		/// With no validator attached (for example the MQTT masks) any text is valid.
		/// </summary>
		private bool OnCheckDataValid(string data)
		{
			return (CheckDataValid == null) ? true : CheckDataValid(data);
		}

		private event EventHandler AfterTextChanged;
		/// <summary>
		/// Runs the mask's after-change hook, which may rewrite Text.
		/// </summary>
		private void OnAfterTextChanged()
		{
			if (AfterTextChanged != null)
				AfterTextChanged(this, EventArgs.Empty);
		}
        #endregion


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Hooks the control's own events to the private handlers below; ErrorProvider is set never
        /// to blink.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.errorProvider1.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;

            this.KeyDown += new KeyEventHandler(OnKeyDown);
            this.KeyPress += new KeyPressEventHandler(OnKeyPress);
            this.TextChanged += new EventHandler(OnTextChanged);
            this.KeyUp += new KeyEventHandler(OnKeyUp);
            this.Enter += new EventHandler(OnEnter);
            this.Leave += new EventHandler(OnLeave);
            this.Validating += new System.ComponentModel.CancelEventHandler(this.OnValidating);
            this.Validated += new System.EventHandler(this.OnValidated);
        }

        /// <summary>
        /// The setter clears Text, then drops every handler from the three private events before
        /// wiring the new mask, so handlers from a previous mask never stay attached.
        /// </summary>
        public DataMask Masked
        {
            set 
            {   
                m_Mask = value;

                this.Text = String.Empty;
            	if (DesignMode == false)
				{
					// Assigning null to the private events removes all handlers at once; this must
					// happen before the switch adds new ones.
					CheckCharacterValid = null;
					CheckDataValid = null;
					AfterTextChanged = null;

					switch (m_Mask)
					{
						case DataMask.IpAddress:
							if (DesignMode == false)
							{
								CheckCharacterValid += HandleIpAddressCharacterValid;
								CheckDataValid += HandleIpAddressDataValid;
								AfterTextChanged += HandleIpAddressAfterTextChanged;
							}
							// 4 * (3 + 1) - 1 = 15, enough for the longest dotted address.
							MaxLength = IPMaxPart * (IPMaxPartLen + 1) - 1;
							break;
						case DataMask.SubnetMaskAddress:
							if (DesignMode == false)
							{
								CheckCharacterValid += HandleIpAddressCharacterValid;
								CheckDataValid += HandleSubnetMaskAddressDataValid;
								AfterTextChanged += HandleIpAddressAfterTextChanged;
							}
							MaxLength = (IPMaxPart * (IPMaxPartLen + 1) - 1);
							break;
						case DataMask.DnsAddress: 
							if (DesignMode == false)
							{
								CheckCharacterValid += HandleIpAddressCharacterValid;
								CheckDataValid += HandleDnsAddressDataValid;
								AfterTextChanged += HandleIpAddressAfterTextChanged;
							}
							MaxLength = (IPMaxPart * (IPMaxPartLen + 1) - 1);
							break;
						case DataMask.SnmpIpAddress: 
							if (DesignMode == false)
							{
								CheckCharacterValid += HandleIpAddressCharacterValid;
								CheckDataValid += HandleSnmpIpAddressDataValid;
								AfterTextChanged += HandleIpAddressAfterTextChanged;
							}
							MaxLength = (IPMaxPart * (IPMaxPartLen + 1) - 1);
							break;
						case DataMask.PeerIpAddress:
							if (DesignMode == false)
							{
								CheckCharacterValid += HandleIpAddressCharacterValid;
								CheckDataValid += HandlePeerIpAddressDataValid;
								AfterTextChanged += HandleIpAddressAfterTextChanged;
							}
							MaxLength = (IPMaxPart * (IPMaxPartLen + 1) - 1);
							break;
						case DataMask.ReadOnlyPassword: 
							if (DesignMode == false)
								CheckDataValid += HandleReadOnlyPasswordValid;
							MaxLength = 32;
							break;
						case DataMask.ReadWritePassword: 
							if (DesignMode == false)
								CheckDataValid += HandleReadWritePasswordValid;
							MaxLength = 32;
							break;
						// The MQTT masks only limit length; no character filter or validator is
						// attached.
						case DataMask.MqttUsername: 
							MaxLength = 16;
							break;
						case DataMask.MqttPassword: 
							MaxLength = 16;
							break;

						case DataMask.MacAddress:
							if (DesignMode == false)
							{
								CheckCharacterValid += HandleMacAddressCharacterValid;
								CheckDataValid += HandleMacAddressDataValid;
								AfterTextChanged += HandleMacAddressAfterTextChanged;
							}
							// 6 * 2 + 5 = 17 characters.
							MaxLength = (MACMaxPart * MACMaxPartLen) + (MACMaxPart - 1);
							break;

						// Integer, Decimal and Hexadecimal leave MaxLength at whatever value it
						// already had.
						case DataMask.Integer:
							if (DesignMode == false)
							{
								CheckCharacterValid += HandleIntegerCharacterValid;
								CheckDataValid += HandleIntegerDataValid;
								AfterTextChanged += HandleIntegerAfterTextChanged;
							}
							break;

						case DataMask.Decimal:
							if (DesignMode == false)
							{
								CheckCharacterValid += HandleDecimalCharacterValid;
								CheckDataValid += HandleDecimalDataValid;
								AfterTextChanged += HandleDecimalAfterTextChanged;
							}
							break;

						case DataMask.Hexadecimal:
							if (DesignMode == false)
							{
								CheckCharacterValid += HandleHexadecimalCharacterValid;
								CheckDataValid += HandleHexadecimalDataValid;
								AfterTextChanged += HandleHexadecimalAfterTextChanged;
							}
							break;
					}
				}
            }
        
            get 
            {
                return m_Mask;
            }
        }

        /// <summary>
        /// Consulted by OnValidating and by the Maximum/MinimumValue setters.
        /// </summary>
        public bool AllowNullValue
        {
            set
            {
                m_AllowNullValue = value;
            }

            get
            {
                return m_AllowNullValue;
            }
        }

		public bool EventOnEnter
		{
			set
			{
				m_EventOnEnter = value;
			}

			get
			{
				return m_EventOnEnter;
			}
		}

        public bool ClearOnEsc
        {
            set
            {
                m_ClearOnEsc = value;
            }

            get
            {
                return m_ClearOnEsc;
            }
        }        

        /// <summary>
        /// Setting the bound may also rewrite the current text: only outside the designer, only for
        /// Integer or Decimal masks, and only when AutoResetDefaultValue is true.
        /// </summary>
        public int MaximumValue
        {
            set 
            {   
                m_MaxValue = value;
                
                if (this.DesignMode == true)
                    return;

                if (m_Mask != DataMask.Integer && m_Mask != DataMask.Decimal)
                    return;

                // An empty text is kept when empty is allowed; when it is not, the parse below
                // fails and the default value is written.
                if (this.Text == String.Empty && m_AllowNullValue == true)
                    return;
                
                if (m_AutoResetDefaultValue == false)
                    return;
                
                double current;
                // Example: Text "150" and a new maximum of 100 gives 150 > 100, so Text becomes
                // DefaultValue; unparsable text is replaced the same way.
                if ((double.TryParse(this.Text, out current) == false) || (current > m_MaxValue))
                    this.Text = m_DefaultValue;
            }
        
            get 
            {
                return m_MaxValue;
            }
        }

        /// <summary>
        /// Mirror of MaximumValue: with the same guards, text that does not parse or is below the
        /// new minimum is replaced by DefaultValue.
        /// </summary>
        public int MinimumValue
        {
            set 
            {
                m_MinValue = value;

                if (this.DesignMode == true)
                    return;

                if (m_Mask != DataMask.Integer && m_Mask != DataMask.Decimal)
                    return;

                if (this.Text == String.Empty && m_AllowNullValue == true)
                    return;
                
                if (m_AutoResetDefaultValue == false)
                    return;

                double current;
                if ((double.TryParse(this.Text, out current) == false) || (current < m_MinValue))
                    this.Text = m_DefaultValue;
            }
        
            get 
            {
                return m_MinValue;
            }
        }

        public bool AutoResetDefaultValue
        {
            set
            {
                m_AutoResetDefaultValue = value;
            }

            get
            {
                return m_AutoResetDefaultValue;
            }
        }

        public string DefaultValue
        {
            set
            {
                m_DefaultValue = value;
            }

            get
            {
                return m_DefaultValue;
            }
        }

        /// <summary>
        /// Runs the current mask's validator on Text, which also sets or clears the error icon;
        /// unlike OnValidating it does not apply the AllowNullValue rule, so empty text goes
        /// straight to the validator.
        /// </summary>
        public Boolean IsValid()
        {
            return OnCheckDataValid(this.Text);
        }


		private void OnEnterKeyPressed()
		{
			if (EnterKeyPressed != null)
				EnterKeyPressed(this, EventArgs.Empty);
		}

		/// <summary>
		/// Set by OnKeyDown and read by the after-change hooks, so separators are not re-inserted
		/// while the user is deleting.
		/// </summary>
		private bool m_IsBackSpace = false;
		private bool m_IsDelete = false;
		/// <summary>
		/// Runs before KeyPress and TextChanged for the same keystroke, so the flags describe the
		/// key that caused the next text change.
		/// </summary>
		private void OnKeyDown(object sender, KeyEventArgs e)
		{
			// Alt or Ctrl combinations and the bare Alt/Ctrl keys return early, leaving both flags
			// as the previous key set them.
			if (e.Modifiers == Keys.Alt || e.Modifiers == Keys.Control
				|| e.KeyCode == Keys.Menu || e.KeyCode == Keys.ControlKey)
                return;

			// Every other key clears both flags first, so only Backspace or Delete as the latest
			// key keeps one set.
			m_IsBackSpace = false;
            m_IsDelete = false;

			switch (e.KeyCode)
			{	
				case Keys.Delete:
					m_IsDelete = true;
					break;

				// Escape empties the text (which raises TextChanged) and removes any error icon.
				case Keys.Escape:
					if (m_ClearOnEsc)
					{
						Text = String.Empty;
						this.errorProvider1.SetError(this, String.Empty);
						e.Handled = true;
					}
					break;

				// Return raises EnterKeyPressed only when EventOnEnter is set.
				case Keys.Return:
					if (m_EventOnEnter)
					{
						OnEnterKeyPressed();
						e.Handled = true;
					}
					break;

				case Keys.Back:

							m_IsBackSpace = true;

					break;
			}
		}

        /// <summary>
        /// Setting Handled stops the typed character from being inserted; only typed characters
        /// reach this filter, and text assigned in code is checked only by the data validator.
        /// </summary>
        private void OnKeyPress(object sender, KeyPressEventArgs e)
        {
            if (OnCheckCharacterValid(e.KeyChar) == false)
            {
                e.Handled = true;
                return; 
            }
        }


        /// <summary>
        /// In the designer no hook runs, so design-time text is never rewritten.
        /// </summary>
        private void OnTextChanged(object sender, EventArgs e)
        {
            if (DesignMode == true)
                return;

            OnAfterTextChanged();
        }

        private void OnKeyUp(Object sender, KeyEventArgs e)
        {
        }

        private void OnEnter(Object sender, EventArgs e)
        {
        }

        private void OnLeave(Object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Cancelling keeps focus in the control until the text passes.
        /// </summary>
        private void OnValidating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (DesignMode == true)
                return;

            // Empty text is decided here without calling the mask validator: accepted when
            // AllowNullValue is true, otherwise rejected with Message1.
            if (this.Text == String.Empty)
            {
                if (m_AllowNullValue == false)
                {
                    e.Cancel = true;
                    this.errorProvider1.SetError(this, m_Message1);
                    // The default is written back but the cancel still stands, so the user must
                    // leave the control again to pass validation.
                    if (m_AutoResetDefaultValue == true)
                        this.Text = m_DefaultValue;
                }
                return;
            }

            // The validator sets its own error text; a pass leaves the clearing to OnValidated.
            e.Cancel = (OnCheckDataValid(this.Text) == false);
        }

        /// <summary>
        /// Runs only after Validating was not cancelled, so any leftover error icon is removed
        /// here.
        /// </summary>
        private void OnValidated(object sender, System.EventArgs e)
        {
            if (DesignMode == true)
                return;

            this.errorProvider1.SetError(this, String.Empty);
        }

        /// <summary>
        /// Accepts 0-9 and a-f in either case, used by the MAC and hexadecimal filters.
        /// </summary>
        private Boolean IsHexadecimal(Char c)
        {
            if (Char.IsDigit(c) == true)
                return true;

            c = Char.ToLower(c);
            if (c >= 'a' && c <= 'f')
                return true;

            return false;
        }

        #region IP Address
        /// <summary>
        /// Filters a typed character for the IPv4 masks: control characters such as Backspace pass,
        /// digits and '.' are checked against the current part's length depending on caret
        /// position, and anything else is refused with Message2.
        /// </summary>
        private Boolean HandleIpAddressCharacterValid(Char c)
        {
            // control character is valid
            if (c < 32)
                return true;

            if (Char.IsDigit(c) == true || c == IPSeparator)
            {
				// Caret at the end with nothing selected: the part being extended is the text
				// after the last separator, or the whole text when LastIndexOf finds none and
				// returns -1.
				if (SelectionStart == this.Text.Length  && SelectionLength == 0)
				{
					// Example: "192.168" with the caret at 7 finds the separator at 3, the part
					// "168" already has 3 digits, so another digit is refused while a '.' is still
					// allowed.
					int index = this.Text.LastIndexOf(IPSeparator, this.SelectionStart - 1);
					if (this.Text.Substring(index + 1, this.Text.Length - index - 1).Length == 3 && c != IPSeparator)
						return false;

					// Three separators already give four parts, so a fourth separator is refused.
					string[] s = this.Text.Split(IPSeparator);
					if (s.Length > IPMaxPart - 1 && c == IPSeparator)
						return false;
				}
				else if (SelectionStart != this.TextLength && SelectionLength == 0)
				{
					// Caret inside the text with nothing selected: the separators before and after
					// the caret bound the part being edited, and a digit is refused when that part
					// already has 3 characters.
					int index_1 = -1; 
					if (this.SelectionStart > 1)
						index_1 = this.Text.LastIndexOf(IPSeparator, this.SelectionStart - 1);

					int index_2 = this.Text.IndexOf(IPSeparator, this.SelectionStart);

					// The four branches cover no separator, one only after, one only before, and
					// separators on both sides of the caret.
					if (index_1 == -1 && index_2 == -1)
					{
						if (this.TextLength == 3 && c != IPSeparator)
							return false;
					}
					else if (index_2 != -1 && index_1 == -1)
					{
						if (this.Text.Substring(0, index_2).Length == 3 && c != IPSeparator)
							return false;
					}
					else if (index_2 == -1 && index_1 != -1)
					{
						if (this.Text.Substring(index_1 + 1, this.TextLength - index_1 - 1).Length == 3 && c != IPSeparator)
							return false;
					}
					else if (index_2 != -1 && index_1 != -1)
					{
						if (this.Text.Substring(index_1 + 1, index_2 - index_1 - 1).Length == 3 && c != IPSeparator)
							return false;
					}
				}
                // With a selection none of the length checks run; the typed character replaces the
                // selection.
                return true;
            }

            // Example: with the default text this shows "Only digit and '.' is valid characters."
            errorProvider1.SetError(this, m_Message2.Replace("%IPSeparator%", IPSeparator.ToString()));
            return false;
        }

        /// <summary>
        /// Validates a host address: exactly four parts, each an int no greater than 255, then
        /// parsed by IPAddress.TryParse and matched against the two patterns below.
        /// </summary>
        private Boolean HandleIpAddressDataValid(String data)
        {
            errorProvider1.SetError(this, String.Empty);

            // Callers pass this.Text, so indices computed on Text below line up with the parts
            // split from data; "1.2.3" splits into 3 parts and fails with Message3.
            String[] s = data.Split(IPSeparator);
            if (s.Length != IPMaxPart)
            {
                errorProvider1.SetError(this, m_Message3);
                return false;
            }

			// The first part that fails to parse or exceeds 255 is selected so the user sees which
			// one is wrong.
			for (int i = 0; i < s.Length; ++i)
			{
				int value;
				if (int.TryParse(s[i], out value) == false || value > 255)
				{
					SelectionStart = 0;
					for (int j = 0; j < i; ++j)
						SelectionStart = (this.Text.IndexOf(IPSeparator, SelectionStart) + 1);

					SelectionLength = s[i].Length;

					errorProvider1.SetError(this, m_Message4);
					return false;
				}
			}

			System.Net.IPAddress addr;
            string ipRange = @"(^0.0.0.0$)|(^127.0.0.1$)|(^(22[4-9]|2[3-9][0-9])(\.([0-9]|[1-9][0-9]|1[0-9][0-9]|2[0-4][0-9]|25[0-5])){3}$)";
            string ipReg = @"^([1-9]|[1-9][0-9]|1[0-9][0-9]|2[0-4][0-9]|25[0-5])(\.([0-9]|[1-9][0-9]|1[0-9][0-9]|2[0-4][0-9]|25[0-5])){2}(\.([1-9]|[1-9][0-9]|1[0-9][0-9]|2[0-4][0-9]|25[0-5]))$";

            Regex reg1 = new Regex(ipRange);
            Regex reg2 = new Regex(ipReg);

            if ((System.Net.IPAddress.TryParse(this.Text, out addr) == false) || (reg1.IsMatch(this.Text, 0) == true) || (reg2.IsMatch(this.Text, 0) == false))
            {
                this.errorProvider1.SetError(this, m_Message5);
                return false;
            }

            return true;
        }

		/// <summary>
		/// Same part checks as HandleIpAddressDataValid, reporting Message18, then accepts only
		/// masks whose set bits are contiguous from the top.
		/// </summary>
		private Boolean HandleSubnetMaskAddressDataValid(String data)
		{
			errorProvider1.SetError(this, String.Empty);

			String[] s = data.Split(IPSeparator);
			if (s.Length != IPMaxPart)
			{
				errorProvider1.SetError(this, m_Message18);
				return false;
			}

			for (int i = 0; i < s.Length; ++i)
			{
				int value;
				if (int.TryParse(s[i], out value) == false || value > 255)
				{
					SelectionStart = 0;
					for (int j = 0; j < i; ++j)
						SelectionStart = (this.Text.IndexOf(IPSeparator, SelectionStart) + 1);

					SelectionLength = s[i].Length;

					errorProvider1.SetError(this, m_Message18);
					return false;
				}
			}

			System.Net.IPAddress addr;
			if ((System.Net.IPAddress.TryParse(this.Text, out addr) == false))
			{
				this.errorProvider1.SetError(this, m_Message5);
				return false;
			}

			// Four dotted parts of at most 255 parse as IPv4, so GetAddressBytes yields four bytes
			// in network order.
			byte[] maskBytes = addr.GetAddressBytes();
			uint maskBits = ((uint)maskBytes[0] << 24) | ((uint)maskBytes[1] << 16) | ((uint)maskBytes[2] << 8) | (uint)maskBytes[3];
			// A valid mask has host bits of the form 2^k - 1, i.e. ones only at the low end.
			uint hostBits = ~maskBits;
			if ((hostBits & unchecked(hostBits + 1)) != 0)
			{
				this.errorProvider1.SetError(this, m_Message18);
				return false;
			}

			return true;
		}

		private Boolean HandleDnsAddressDataValid(String data)
		{
			errorProvider1.SetError(this, String.Empty);

			String[] s = data.Split(IPSeparator);
			if (s.Length != IPMaxPart)
			{
				errorProvider1.SetError(this, m_Message3);
				return false;
			}

			for (int i = 0; i < s.Length; ++i)
			{
				int value;
				if (int.TryParse(s[i], out value) == false || value > 255)
				{
					SelectionStart = 0;
					for (int j = 0; j < i; ++j)
						SelectionStart = (this.Text.IndexOf(IPSeparator, SelectionStart) + 1);

					SelectionLength = s[i].Length;

					errorProvider1.SetError(this, m_Message4);
					return false;
				}
			}

			System.Net.IPAddress addr;
			string ipRange = @"(^127.0.0.1$)|(^(22[4-9]|2[3-9][0-9])(\.([0-9]|[1-9][0-9]|1[0-9][0-9]|2[0-4][0-9]|25[0-5])){3}$)";
			string ipReg = @"^([1-9]|[1-9][0-9]|1[0-9][0-9]|2[0-4][0-9]|25[0-5])(\.([0-9]|[1-9][0-9]|1[0-9][0-9]|2[0-4][0-9]|25[0-5])){2}(\.([1-9]|[1-9][0-9]|1[0-9][0-9]|2[0-4][0-9]|25[0-5]))$";

			Regex reg1 = new Regex(ipRange);
			Regex reg2 = new Regex(ipReg);

			if ((System.Net.IPAddress.TryParse(this.Text, out addr) == false) || (reg1.IsMatch(this.Text, 0) == true) || (reg2.IsMatch(this.Text, 0) == false))
			{
				this.errorProvider1.SetError(this, m_Message5);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Same checks as HandleIpAddressDataValid, except that an empty string is accepted and
		/// returns before the error icon is cleared.
		/// </summary>
		private Boolean HandleSnmpIpAddressDataValid(String data)
		{
			if (data == "") return true;
			errorProvider1.SetError(this, String.Empty);

			String[] s = data.Split(IPSeparator);
			if (s.Length != IPMaxPart)
			{
				errorProvider1.SetError(this, m_Message3);
				return false;
			}

			for (int i = 0; i < s.Length; ++i)
			{
				int value;
				if (int.TryParse(s[i], out value) == false || value > 255)
				{
					SelectionStart = 0;
					for (int j = 0; j < i; ++j)
						SelectionStart = (this.Text.IndexOf(IPSeparator, SelectionStart) + 1);

					SelectionLength = s[i].Length;

					errorProvider1.SetError(this, m_Message4);
					return false;
				}
			}

			System.Net.IPAddress addr;
			string ipRange = @"(^0.0.0.0$)|(^127.0.0.1$)|(^(22[4-9]|2[3-9][0-9])(\.([0-9]|[1-9][0-9]|1[0-9][0-9]|2[0-4][0-9]|25[0-5])){3}$)";
			string ipReg = @"^([1-9]|[1-9][0-9]|1[0-9][0-9]|2[0-4][0-9]|25[0-5])(\.([0-9]|[1-9][0-9]|1[0-9][0-9]|2[0-4][0-9]|25[0-5])){2}(\.([1-9]|[1-9][0-9]|1[0-9][0-9]|2[0-4][0-9]|25[0-5]))$";

			Regex reg1 = new Regex(ipRange);
			Regex reg2 = new Regex(ipReg);

			if ((System.Net.IPAddress.TryParse(this.Text, out addr) == false) || (reg1.IsMatch(this.Text,0) == true) || (reg2.IsMatch(this.Text,0) == false))
			{
				this.errorProvider1.SetError(this, m_Message5);
				return false;
			}

			return true;
		}

		private Boolean HandlePeerIpAddressDataValid(String data)
		{
			if (data == "") return true;
			errorProvider1.SetError(this, String.Empty);

			String[] s = data.Split(IPSeparator);
			if (s.Length != IPMaxPart)
			{
				errorProvider1.SetError(this, m_Message3);
				return false;
			}

			for (int i = 0; i < s.Length; ++i)
			{
				int value;
				if (int.TryParse(s[i], out value) == false || value > 255)
				{
					SelectionStart = 0;
					for (int j = 0; j < i; ++j)
						SelectionStart = (this.Text.IndexOf(IPSeparator, SelectionStart) + 1);

					SelectionLength = s[i].Length;

					errorProvider1.SetError(this, m_Message4);
					return false;
				}
			}

			System.Net.IPAddress addr;
			string ipReg = @"^([1-9]|[1-9][0-9]|1[0-9][0-9]|2[0-4][0-9]|25[0-5])(\.([0-9]|[1-9][0-9]|1[0-9][0-9]|2[0-4][0-9]|25[0-5])){2}(\.([1-9]|[1-9][0-9]|1[0-9][0-9]|2[0-4][0-9]|25[0-5]))$";
            Regex reg2 = new Regex(ipReg);

			if ((System.Net.IPAddress.TryParse(this.Text, out addr) == false) || (reg2.IsMatch(this.Text, 0) == false))
			{
				this.errorProvider1.SetError(this, m_Message5);
				return false;
			}

			return true;
		}
        #endregion

        #region Password
        /// <summary>
        /// Refuses a double quote (Message16) before a backslash (Message17); on success the error
        /// icon is not cleared here but by OnValidated.
        /// </summary>
        private Boolean HandleReadOnlyPasswordValid(String data)
        {
            if(data.Contains("\""))
            {
                errorProvider1.SetError(this, m_Message16);
                return false;
            }
            else if(data.Contains(@"\"))
            {
                errorProvider1.SetError(this, m_Message17);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same rules as the read-only password check.
        /// </summary>
        private Boolean HandleReadWritePasswordValid(String data)
        {
            if (data.Contains("\""))
            {
                errorProvider1.SetError(this, m_Message16);
                return false;
            }
            else if (data.Contains(@"\"))
            {
                errorProvider1.SetError(this, m_Message17);
                return false;
            }

            return true;
        }
        #endregion

        #region IP Address AfterTextChanged
        /// <summary>
        /// Runs after every text change for the IPv4 masks; each assignment to Text below raises
        /// TextChanged again, so this handler re-runs on the rewritten text before the outer call
        /// continues.
        /// </summary>
        private void HandleIpAddressAfterTextChanged(Object sender, EventArgs e)
        {
			// Captured before the rewrite because the shorter text may leave the old caret past
			// its end, so it is clamped to the new length.
			int selectionStart = SelectionStart;
            // Replace works on non-overlapping pairs: "1..." becomes "1.." and the re-entered
            // handler reduces it to "1.".
            if (this.Text.Contains(".."))
            {
                this.Text = this.Text.Replace("..", ".");
                if (selectionStart > this.Text.Length)
                    this.SelectionStart = this.Text.Length;
                else
                    this.SelectionStart = selectionStart;
            }


            // After Backspace or Delete no separator is inserted, otherwise deleting a '.' would
            // put it straight back.
            if (m_IsBackSpace == true || m_IsDelete == true)
                return;

            // count holds characters in the current part and splitCount the separators seen so
            // far.
            int currentPosition = SelectionStart;
            int count = 0, splitCount = 0;
            // j is the loop limit and grows by one per inserted separator so the scan also covers
            // the shifted tail.
            for (int i = 0, j = TextLength; i < j; ++i)
            {
                if (this.Text[i] == IPSeparator)
                {
                    splitCount++;
                    count = 0;
                    continue;
                }
                else
                    count++;

                // A full 3-digit part that is not the last one gets a '.' after it, unless one
                // already follows.
                if (count == IPMaxPartLen && splitCount < IPMaxPart - 1)
                {
					if (i + 1 < TextLength && this.Text[i+1] == IPSeparator)
						continue;

					string orgin = this.Text;
					this.Text = orgin.Substring(0, i+1) + ".";
					if (i + 1 < orgin.Length)
						this.Text = this.Text + orgin.Substring(i + 1, orgin.Length - i - 1);

					// Example: typing "1921" reaches count 3 at i = 2, the text becomes "192.1"
					// and a caret at 4 moves to 5.
					++j;

					// Only a caret after the insertion point shifts right.
					if (currentPosition > i) 
						++currentPosition;
                }
                // When the fourth part reaches 3 digits, anything after it is cut off.
                if (count == IPMaxPartLen && splitCount == IPMaxPart - 1)
                {
                    this.Text = this.Text.Substring(0, i + 1);
                    break;
                }
            }

            // Assigning Text moves the caret, so the tracked position is written back last.
            this.SelectionStart = currentPosition ;
        }
        #endregion

        #region MAC Address
        /// <summary>
        /// Filters typed characters for the MAC mask: control characters and hex digits or ':'
        /// pass, subject to caret-position checks with the same structure as the IPv4 filter using
        /// the literal limits written here; other characters are refused with Message6.
        /// </summary>
        private Boolean HandleMacAddressCharacterValid(Char c)
        {
            // control character is valid
            if (c < 32)
                return true;

            if (IsHexadecimal(c) || c == MACSeparator)
            {
				if (SelectionStart == this.Text.Length && SelectionLength == 0)
				{
					int index = this.Text.LastIndexOf(MACSeparator, this.SelectionStart - 1);
					if (this.Text.Substring(index + 1, this.Text.Length - index - 1).Length == 3 && c != MACSeparator)
						return false;

					string[] s = this.Text.Split(MACSeparator);
					if (s.Length > 58 && c == MACSeparator)
						return false;
				}
				else if (SelectionStart != this.TextLength && SelectionLength == 0)
				{
					int index_1 = -1;
					if (this.SelectionStart > 1)
						index_1 = this.Text.LastIndexOf(MACSeparator, this.SelectionStart - 1);

					int index_2 = this.Text.IndexOf(MACSeparator, this.SelectionStart);

					if (index_1 == -1 && index_2 == -1)
					{
						if (this.TextLength == 58 && c != MACSeparator)
							return false;
					}
					else if (index_2 != -1 && index_1 == -1)
					{
						if (this.Text.Substring(0, index_2).Length == 58 && c != MACSeparator)
							return false;
					}
					else if (index_2 == -1 && index_1 != -1)
					{
						if (this.Text.Substring(index_1 + 1, this.TextLength - index_1 - 1).Length == 58 && c != MACSeparator)
							return false;
					}
					else if (index_2 != -1 && index_1 != -1)
					{
						if (this.Text.Substring(index_1 + 1, index_2 - index_1 - 1).Length == 58 && c != MACSeparator)
							return false;
					}
				}
                return true;
            }

            errorProvider1.SetError(this, m_Message6.Replace("%MACSeparator%", MACSeparator.ToString()));
            return false;
        }

        /// <summary>
        /// Requires exactly six ':'-separated parts, then defers to MACAddress.TryParse; a failure
        /// shows Message8 with the sample format FF:FF:FF:FF:FF:FF substituted.
        /// </summary>
        private Boolean HandleMacAddressDataValid(String data)
        {
            errorProvider1.SetError(this, String.Empty);

            String[] s = data.Split(MACSeparator);
			if (s.Length != MACMaxPart)
			{
				errorProvider1.SetError(this, m_Message7);
				return false;
			}

			MACAddress macAddress;
			if (MACAddress.TryParse(this.Text, out macAddress) == false)
			{
				this.errorProvider1.SetError(this, m_Message8.Replace("%MACAddressFormat%", "FF:FF:FF:FF:FF:FF"));
				return false;
			}

			return true;
        }

        /// <summary>
        /// Same rewriting as HandleIpAddressAfterTextChanged for two-character parts and ':'
        /// separators, then upper-cases the result.
        /// </summary>
        private void HandleMacAddressAfterTextChanged(Object sender, EventArgs e)
        {
			int selectionStart = SelectionStart;
			if (this.Text.Contains("::"))
			{
				this.Text = this.Text.Replace("::", ":");
				if (selectionStart > this.Text.Length)
					this.SelectionStart = this.Text.Length;
				else
					this.SelectionStart = selectionStart;
			}

			if (m_IsBackSpace == true || m_IsDelete == true)
				return;

            int currentPosition = SelectionStart;
            int count = 0, splitCount = 0;
            for (int i = 0, j = TextLength; i < j; ++i)
            {
                if (this.Text[i] == MACSeparator)
                {
                    splitCount++;
                    count = 0;
                    continue;
                }
                else
                    count++;

                if (count == MACMaxPartLen && splitCount < MACMaxPart - 1)
                {
					if (i + 1 < TextLength && this.Text[i + 1] == MACSeparator)
						continue;

					string orgin = this.Text;
					this.Text = orgin.Substring(0, i + 1) + ":";
					if (i + 1 < orgin.Length)
						this.Text = this.Text + orgin.Substring(i + 1, orgin.Length - i - 1);

					++j;

					if (currentPosition > i) ++currentPosition;
                }
                if (count == MACMaxPartLen && splitCount == MACMaxPart - 1)
                {
                    this.Text = this.Text.Substring(0, i + 1);
                    break;
                }
            }

            // Example: typing "aabb" becomes "aa:bb" in the loop and "AA:BB" here; this assignment
            // also raises TextChanged again.
            this.Text = this.Text.ToUpper();
            this.SelectionStart = currentPosition;
        }
        #endregion

        #region Integer
        /// <summary>
        /// Digits and '+' or '-' pass anywhere in the text; sign placement is left to the parse in
        /// HandleIntegerDataValid.
        /// </summary>
        private bool HandleIntegerCharacterValid(Char c)
        {
            // control character is valid
            if (c < 32)
                return true;

            if (Char.IsDigit(c) == true || c == '-' || c == '+')
                return true;

            return false;
        }

        /// <summary>
        /// Reads the control's Text rather than the argument: first a character scan (Message9),
        /// then Int32.TryParse (Message10, e.g. "1-2" or "3000000000", which exceeds Int32), then
        /// the range checks.
        /// </summary>
        private bool HandleIntegerDataValid(String data)
        {
            errorProvider1.SetError(this, String.Empty);

            for (int i = 0; i < this.TextLength; ++i)
            {
                if (Char.IsDigit(this.Text[i]) == false && this.Text[i] != '-' && this.Text[i] != '+')
                {
                    errorProvider1.SetError(this, m_Message9);
                    return false;
                }
            }

            int value = 0;
            if (Int32.TryParse(this.Text, out value) == false)
            {
                errorProvider1.SetError(this, m_Message10);
                return false;
            }

            // Bounds are inclusive: with a maximum of 100, 100 passes and 101 shows Message11 with
            // "%MaximumValue%" replaced by 100.
            if (value > this.MaximumValue)
            {
                errorProvider1.SetError(this, m_Message11.Replace("%MaximumValue%", this.MaximumValue.ToString()));
                return false;
            }

            if (value < this.MinimumValue)
            {
                errorProvider1.SetError(this, m_Message12.Replace("%MinimumValue%", this.MinimumValue.ToString()));
                return false;
            }

            return true;
        }

        private void HandleIntegerAfterTextChanged(Object sender, EventArgs e)
        {
        }
        #endregion

		#region Decimal
		/// <summary>
		/// Digits and at most one '.'; no sign character passes, so a negative value cannot be
		/// typed.
		/// </summary>
		private bool HandleDecimalCharacterValid(Char c)
		{
			// control character is valid
			if (c < 32)
				return true;

            if (Char.IsDigit(c) == true || c == '.')
            {
                // A second separator is refused once the text already contains one.
                if (this.TextLength > 0 && this.Text.IndexOf(DecimalSeparator) != -1 && c == DecimalSeparator)
                    return false;

                return true;
            }

			return false;
		}

		/// <summary>
		/// The first character that is neither a digit nor '.' is selected and reported with
		/// Message13; the text is then parsed as a double (Message14) and compared with the int
		/// bounds.
		/// </summary>
		private bool HandleDecimalDataValid(String data)
		{
			errorProvider1.SetError(this, String.Empty);

			for (int i = 0; i < this.TextLength; ++i)
			{
				if (Char.IsDigit(this.Text[i]) == false && this.Text[i] != DecimalSeparator)
				{
					errorProvider1.SetError(this, m_Message13);
					SelectionStart = i;
					SelectionLength = 1;
					return false;
				}
			}

			double value = 0.0;
			if (Double.TryParse(this.Text, out value) == false)
			{
				errorProvider1.SetError(this, m_Message14);
				return false;
			}

			// The double is compared with the int bounds, so with a maximum of 10, 10.5 is
			// refused.
			if (value > this.MaximumValue)
			{
				errorProvider1.SetError(this, m_Message11.Replace("%MaximumValue%", this.MaximumValue.ToString()));
				return false;
			}

			if (value < this.MinimumValue)
			{
				errorProvider1.SetError(this, m_Message12.Replace("%MinimumValue%", this.MinimumValue.ToString()));
				return false;
			}

			return true;
		}

		private void HandleDecimalAfterTextChanged(Object sender, EventArgs e)
		{
		}
		#endregion

		#region HexadecimalCharacterValid
		/// <summary>
		/// Only hex digits, in either case, pass; there is no length or value limit.
		/// </summary>
		private bool HandleHexadecimalCharacterValid(Char c)
		{
			// control character is valid
			if (c < 32)
				return true;

			if (IsHexadecimal(c) == true)
				return true;

			return false;
		}

		/// <summary>
		/// Selects the first non-hex character and reports Message15; any length is accepted,
		/// including empty.
		/// </summary>
		private bool HandleHexadecimalDataValid(String data)
		{
			errorProvider1.SetError(this, String.Empty);

			for (int i = 0; i < this.TextLength; ++i)
			{
				if (IsHexadecimal(this.Text[i]) == false)
				{
					errorProvider1.SetError(this, m_Message15);
					SelectionStart = i;
					SelectionLength = 1;
					return false;
				}
			}

			return true;
		}

		private void HandleHexadecimalAfterTextChanged(Object sender, EventArgs e)
		{
		}
		#endregion

        /// <summary>
        /// Set on the first construction; while it stays null, the next constructor retries the
        /// lookup.
        /// </summary>
        private static SelnoviaDataNode m_LanguageDataNode = null;
        /// <summary>
        /// Built-in texts shared by all instances; "%...%" placeholders are replaced at the call
        /// sites.
        /// </summary>
        private static string m_Message1 = "Not allow empty value";
        private static string m_Message2 = "Only digit and '%IPSeparator%' is valid characters.";
        private static string m_Message3 = "Incomplete IP address.";
        private static string m_Message4 = "Each part of IP address should not bigger than 255";
        private static string m_Message5 = "Invalid IP address";
        private static string m_Message6 = "Only digit and '%MACSeparator%' is valid characters.";
        private static string m_Message7 = "Incomplete MAC address.";
        private static string m_Message8 = "Valid MAC address format is %MACAddressFormat%";
        private static string m_Message9 = "Invalid integer character";
        private static string m_Message10 = "Invalid integer";
        private static string m_Message11 = "The value should not bigger than %MaximumValue%";
        private static string m_Message12 = "The value should not smaller than %MinimumValue%";
        private static string m_Message13 = "Invalid decimal character";
        private static string m_Message14 = "Invalid decimal value";
        private static string m_Message15 = "Invalid hexadecimal character";
        private static string m_Message16 = "String not allow \"";
        private static string m_Message17 = "String not allow \\";
        private static string m_Message18 = "Invalid subnet mask";
    }
}
