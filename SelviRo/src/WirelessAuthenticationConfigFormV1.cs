/*
 * Edits the authentication and WEP settings of a WirelessInfoV1 object through drop-down lists and
 * a masked key box. SetFormData stores the object, fills the lists from three code-to-text tables
 * and subscribes to the object's changes. Changing the encryption mode or key format recomputes
 * the key length: bytes (5 or 13) times characters per byte (1 for ASCII, 2 for hex).
 * UpdateConfigData writes the choices back and writes a key only when its length is exact. IsDirty
 * and CheckUserInputValidate apply the same length rule.
 */
namespace SelviRo
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Text;
	using System.Globalization;
	using SelbeVex;
	using ObdaTia;
	using JALBEBEXConfigBase;
	using JALBEBEXConfigOld;
	using JALBEBEXConfigNew;

	//========================================================================
	//=OLD ======== C L A S S ===============================================
	//========================================================================
	/// <summary>
	/// Summary description for WirelessAuthenticationConfigFormV1.
	/// </summary>
	public class WirelessAuthenticationConfigFormV1 : ConfigDataBaseForm
	{
		/// <summary>
		/// Each authentication code is a single bit, so OnResetFormData can test it against
		/// AuthenticationTypeFlag with a mask; 32768 is bit 15 and still fits the ushort casts.
		/// </summary>
		public enum AuthType : int
		{
			OpenSystem	= 1,
			ShareKey	= 2,
			Automatic	= 4,
			WPA_PSK		= 32768,
		}
		/// <summary>
		/// Compared with WepModeUsed; only Enable64 and Enable128 turn on key entry.
		/// </summary>
		public enum Mode : int
		{
			Disable		= 0,
			Enable64	= 1,
			Enable128	= 2,
		}
		public enum Format : int
		{
			ASCII		= 1,
			Hexadecimal	= 2,
		}

		/// <summary>
		/// Each table maps an enum code to its display text. The combo boxes hold only the text,
		/// and GetKeyByValue maps the selected text back to its code.
		/// </summary>
		private SelnoviaUnsortedList m_Type = new SelnoviaUnsortedList();
		private SelnoviaUnsortedList m_Mode = new SelnoviaUnsortedList();
		private SelnoviaUnsortedList m_Format = new SelnoviaUnsortedList();

		private WirelessInfoV1 m_WirelessInfo;
		private System.Windows.Forms.ErrorProvider m_ErrorProvider = new ErrorProvider();

		/// <summary>
		/// Key length in bytes: 5 in 64-bit mode and 13 in 128-bit mode.
		/// </summary>
		int m_KeyLengthBase = 5;
		/// <summary>
		/// Characters per key byte: 1 for ASCII, 2 for hex. MaxLength is the product, for example
		/// 13 * 2 = 26 characters for a 128-bit hex key.
		/// </summary>
		int m_KeyLengthMutilpex = 1;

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
		/// Static texts, so every instance shares them. Each constructor passes the current text to
		/// GetString on the language node and stores the result.
		/// </summary>
		private static string m_MsgOpenSystem	= "Open System";
		private static string m_MsgShareKey		= "Share Key";
		private static string m_MsgAutomaticKey	= "Automatic";
		private static string m_MsgWpaPsk		= "WPA PSK";
		private static string m_MsgModeDisable	= "Disable";
		private static string m_MsgModeEnable64	= "Enable 64 bits";
		private static string m_MsgModeEnable128	= "Enable 128 bits";
		private static string m_MsgFormatAscii	= "ASCII";
		private static string m_MsgFormatHexadecimal	= "Hexadecimal";
		private static string m_MsgKey = "Key ";
		private static string m_Message1 = "Not enough key characters";

		/// <summary>
		/// Shared by all instances through the overridden data-node properties.
		/// </summary>
		private static SelnoviaDataNode m_LanguageDataNode = null;
		private static SelnoviaDataNode m_LayoutDataNode = null;
		private static SelnoviaDataNode m_ResourceDataNode = null;

		#region UserInterface Construction and Destruction
		//----------------------------------------------------------------------
		//- Construction Interface
		//----------------------------------------------------------------------
		public WirelessAuthenticationConfigFormV1() : this(null)
		{
		}
		public WirelessAuthenticationConfigFormV1(DeviceBase device) : base(device)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Runs before the lookups below, which index m_LanguageDataNode.
			this.LoadDataNode("WirelessAuthenticationConfigFormV1");

			m_MsgOpenSystem = m_LanguageDataNode["m_MsgOpenSystem"].GetString(m_MsgOpenSystem);
			m_MsgShareKey = m_LanguageDataNode["m_MsgShareKey"].GetString(m_MsgShareKey);
			m_MsgAutomaticKey = m_LanguageDataNode["m_MsgAutomaticKey"].GetString(m_MsgAutomaticKey);
			m_MsgWpaPsk = m_LanguageDataNode["m_MsgWpaPsk"].GetString(m_MsgWpaPsk);
			m_MsgModeDisable = m_LanguageDataNode["m_MsgModeDisable"].GetString(m_MsgModeDisable);
			m_MsgModeEnable64 = m_LanguageDataNode["m_MsgModeEnable64"].GetString(m_MsgModeEnable64);
			m_MsgModeEnable128 = m_LanguageDataNode["m_MsgModeEnable128"].GetString(m_MsgModeEnable128);
			m_MsgFormatAscii = m_LanguageDataNode["m_MsgFormatAscii"].GetString(m_MsgFormatAscii);
			m_MsgFormatHexadecimal = m_LanguageDataNode["m_MsgFormatHexadecimal"].GetString(m_MsgFormatHexadecimal);
			m_MsgKey = m_LanguageDataNode["m_MsgKey"].GetString(m_MsgKey);
			m_Message1 = m_LanguageDataNode["m_Message1"].GetString(m_Message1);


			// The tables are filled after the texts are read, so the combo boxes list the
			// localised text.
			m_Type.Add( (ushort)AuthType.OpenSystem, m_MsgOpenSystem );
			m_Type.Add( (ushort)AuthType.ShareKey, m_MsgShareKey );
			m_Type.Add( (ushort)AuthType.Automatic, m_MsgAutomaticKey );
			m_Type.Add( (ushort)AuthType.WPA_PSK, m_MsgWpaPsk );

			m_Mode.Add( (ushort)Mode.Disable, m_MsgModeDisable );
			m_Mode.Add( (ushort)Mode.Enable64, m_MsgModeEnable64 );
			m_Mode.Add( (ushort)Mode.Enable128, m_MsgModeEnable128 );

			m_Format.Add( (uint)Format.ASCII, m_MsgFormatAscii );
			m_Format.Add( (uint)Format.Hexadecimal, m_MsgFormatHexadecimal );
		}
		#endregion

		#region UserInterface Data Property
		//----------------------------------------------------------------------
		//- UserInterface Data Property
		//----------------------------------------------------------------------
		public override SelnoviaDataNode LanguageDataNode
		{
			get{ return m_LanguageDataNode; }
			set{ m_LanguageDataNode = value; }
		}
		public override SelnoviaDataNode LayoutDataNode
		{
			get{ return m_LayoutDataNode; }
			set{ m_LayoutDataNode = value; }
		}
		public override SelnoviaDataNode ResourceDataNode
		{
			get{ return m_ResourceDataNode; }
			set{ m_ResourceDataNode = value; }
		}
		#endregion

		#region UserInterface Event Handlering
		//----------------------------------------------------------------------
		//- UserInterface Event Handlering
		//----------------------------------------------------------------------
		public void SetFormData( WirelessInfoV1 wirelessInfo )
		{
			// Stored first because OnResetFormData and the mode handler it triggers both read
			// m_WirelessInfo.
			m_WirelessInfo = wirelessInfo;
			this.OnResetFormData();
			this.SubscribeConfigDataChange( m_WirelessInfo );
		}
		private void cbMode_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Setting cbMode.SelectedItem in OnResetFormData also runs this handler, so the index
			// list and key length are rebuilt whenever the form is reset.
			Mode mode = (Mode)(ushort)m_Mode.GetKeyByValue((string)cbMode.SelectedItem);
			switch(mode)
			{
				case Mode.Disable:
				{
					mtbKey.Enabled = cbIndex.Enabled = cbFormat.Enabled = false;
					break;
				}
				case Mode.Enable64:
				{
					mtbKey.Enabled = cbIndex.Enabled = cbFormat.Enabled = true;
					// Selecting the first format item may run cbFormat_SelectedIndexChanged, which
					// sets the characters-per-byte multiplier before the length is computed below.
					cbFormat.SelectedIndex = 0;

					cbIndex.Items.Clear();
					for (int i = 1; i <= 4; i++)
					{
						cbIndex.Items.Add(m_MsgKey + i.ToString());
					}
					// The value 255 means no key is selected and falls back to Key 1. Any other
					// stored value is used directly as the index, so it must be between 0 and 3.
					if (m_WirelessInfo.WepKeySelected == 255)
					{
						cbIndex.SelectedIndex = 0;
					}
					else
					{
						cbIndex.SelectedIndex = (int)m_WirelessInfo.WepKeySelected;
					}
					m_KeyLengthBase = 5;
					break;
				}
				case Mode.Enable128:
				{
					mtbKey.Enabled = cbIndex.Enabled = cbFormat.Enabled = true;
					cbFormat.SelectedIndex = 0;

					cbIndex.Items.Clear();
					// 128-bit mode offers a single key slot, index 0.
					cbIndex.Items.Add(m_MsgKey + "1");
					cbIndex.SelectedIndex = 0;
					m_KeyLengthBase = 13;
					break;
				}
			}

			// Clearing the key means a mode change never keeps a key of the old length. In Disable
			// mode m_KeyLengthBase keeps its previous value.
			mtbKey.Text = string.Empty;
			SetupKeyValueLimitation();
			this.OnFormDataChanged();
		}

		private void cbFormat_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			Format format = (Format)(uint)m_Format.GetKeyByValue((string)cbFormat.SelectedItem);
			switch(format)
			{
				case Format.ASCII:
				{
					mtbKey.Masked = DataMask.None;
					m_KeyLengthMutilpex = 1;
					break;
				}
				case Format.Hexadecimal:
				{
					mtbKey.Masked = DataMask.Hexadecimal;
					m_KeyLengthMutilpex = 2;
					break;
				}
			}
			SetupKeyValueLimitation();
			this.OnFormDataChanged();
		}

		private void SetupKeyValueLimitation()
		{
			// For example, 64-bit hex gives 5 * 2 = 10 characters, and 64-bit ASCII gives 5.
			mtbKey.MaxLength = m_KeyLengthBase * m_KeyLengthMutilpex;
		}

		private void mtbKey_TextChanged(object sender, System.EventArgs e)
		{
			m_ErrorProvider.Clear();
			// Only a partly typed key is flagged. An empty key is allowed and leaves the device
			// key as it is. For example, with MaxLength 5, typing 3 characters shows m_Message1.
			if( mtbKey.Text.Length > 0 && mtbKey.Text.Length != mtbKey.MaxLength )
			{
				m_ErrorProvider.SetError( mtbKey, m_Message1 );
			}
			this.OnFormDataChanged();
		}

		/// <summary>
		/// Shared handler for cbType, which only needs to report a change.
		/// </summary>
		private void HandleFormDataChanged(object sender, System.EventArgs e)
		{
			this.OnFormDataChanged();
		}
		#endregion

		#region UserInterface Refresh
		//----------------------------------------------------------------------
		//- UserInterface Refresh
		//----------------------------------------------------------------------
		public override void OnResetFormData()
		{
			cbType.Items.Clear();
			foreach (ushort type in m_Type.Keys)
			{
				// For example, a flag of 5 (1 | 4) lists Open System and Automatic but not Share
				// Key or WPA PSK.
				if ((m_WirelessInfo.AuthenticationTypeFlag & type) == type)
				{
					cbType.Items.Add((string)m_Type[type]);
				}
			}
			cbType.SelectedItem = (string)m_Type[m_WirelessInfo.AuthenticationType];

			cbFormat.Items.Clear();
			foreach (uint format in m_Format.Keys)
			{
				cbFormat.Items.Add((string)m_Format[format]);
			}
			// The format always starts as ASCII after a reset.
			cbFormat.SelectedItem = m_Format[(uint)Format.ASCII];

			cbMode.Items.Clear();
			foreach (ushort mode in m_Mode.Keys)
			{
				cbMode.Items.Add((string)m_Mode[mode]);
			}
			// The mode is selected last because its handler sets cbFormat.SelectedIndex, which
			// needs the format items filled above.
			cbMode.SelectedItem = (string)m_Mode[m_WirelessInfo.WepModeUsed];

			base.OnResetFormData();
		}
		#endregion

		public override void UpdateConfigData()
		{
			// Each field is written only when it differs from the stored value.
			AuthType type = (AuthType)(ushort)m_Type.GetKeyByValue((string)cbType.SelectedItem);
			if (type != (AuthType)m_WirelessInfo.AuthenticationType)
			{
				m_WirelessInfo.AuthenticationType = (ushort)type;
			}

			Mode mode = (Mode)(ushort)m_Mode.GetKeyByValue((string)cbMode.SelectedItem);
			if ((Mode)m_WirelessInfo.WepModeUsed != mode)
			{
				m_WirelessInfo.WepModeUsed = (ushort)mode;
			}

			if (cbIndex.SelectedIndex != m_WirelessInfo.WepKeySelected)
			{
				// A negative SelectedIndex means nothing is selected and is stored as 255, the
				// same marker the mode handler reads.
				m_WirelessInfo.WepKeySelected = (cbIndex.SelectedIndex < 0) ? (ushort)255 : (ushort)cbIndex.SelectedIndex;
			}

			// With an empty key, the type, mode and index are still written, but the key itself is
			// left unchanged.
			if (mtbKey.Text.Length == 0)
			{
				return;
			}

			// A partial key is skipped here; CheckUserInputValidate reports it.
			if (mtbKey.Text.Length == mtbKey.MaxLength)
			{
				byte[] value = new Byte[m_KeyLengthBase];
				Format format = (Format)(uint)m_Format.GetKeyByValue((string)cbFormat.SelectedItem);
				if (format == Format.Hexadecimal)
				{
					// Every two hex characters make one byte, so "1A2B3C4D5E" gives 0x1A, 0x2B,
					// 0x3C, 0x4D, 0x5E.
					for (int i = 0; i < m_KeyLengthBase; i++)
					{
						string sxxplus1 = mtbKey.Text.Substring(i * 2, 2);
						value[i] = Byte.Parse( sxxplus1, @NumberStyles.AllowHexSpecifier );
					}
				}
				else
				{
					// Encoding.ASCII turns non-ASCII characters into '?'. The decoded text then
					// differs from the input, and the key is not written.
					value = System.Text.Encoding.ASCII.GetBytes(mtbKey.Text);
					if (System.Text.Encoding.ASCII.GetString(value) != mtbKey.Text)
					{
						return;
					}
				}

				// A base of 5 means the 64-bit key setter; any other base uses the 128-bit setter.
				if (m_KeyLengthBase == 5)
				{
					m_WirelessInfo.SetWepKey64(cbIndex.SelectedIndex, value);
				}
				else
				{
					m_WirelessInfo.SetWepKey128(cbIndex.SelectedIndex, value);
				}
			}
		}

		#region Form Control
		//----------------------------------------------------------------------
		//- Form Control
		//----------------------------------------------------------------------
		/// <summary>
		/// A key that is entered must have the length of the chosen WEP mode and format; an empty
		/// key leaves the device's key as it is.
		/// </summary>
		public override bool CheckUserInputValidate()
		{
			// A disabled key box always passes. An enabled one passes when empty or exactly full.
			return !mtbKey.Enabled || mtbKey.Text.Length == 0 || mtbKey.Text.Length == mtbKey.MaxLength;
		}

		public override void FocusOnInvalidControl()
		{
			if (!CheckUserInputValidate())
			{
				// The error is set here as well, because it may not have been raised by typing.
				m_ErrorProvider.SetError(mtbKey, m_Message1);
				mtbKey.Focus();
			}
		}

		public override void LockForm()
		{
			// When called from another thread, the call is queued to the UI thread with
			// BeginInvoke and this method returns before the controls are locked.
			if (this.InvokeRequired == true)
			{
				BeginInvoke(new NoArgsEventHandler(this.LockForm));
				return;
			}

			cbType.Enabled =
			cbMode.Enabled =
				cbIndex.Enabled =
				cbFormat.Enabled =
				mtbKey.Enabled = false;
		}

		public override void UnlockForm()
		{
			if (this.InvokeRequired == true)
			{
				BeginInvoke(new NoArgsEventHandler(this.UnlockForm));
				return;
			}

			cbType.Enabled = cbMode.Enabled = true;
			// Rerunning the mode handler re-enables the key controls that fit the current mode. It
			// also clears the key and resets the format and index selections.
			this.cbMode_SelectedIndexChanged(this, System.EventArgs.Empty);
		}

		public override bool IsDirty
		{
			get
			{
				// The form is dirty if the type, the mode, or the index (when the mode is not
				// Disable) differs. A full-length key also counts, even if it matches the device
				// key. A partial key does not count.
				AuthType type = (AuthType)(ushort)m_Type.GetKeyByValue((string)cbType.SelectedItem);
				if (type != (AuthType)m_WirelessInfo.AuthenticationType)
				{
					return true;
				}
				Mode mode = (Mode)(ushort)m_Mode.GetKeyByValue((string)cbMode.SelectedItem);
				if ((Mode)m_WirelessInfo.WepModeUsed != mode)
				{
					return true;
				}
				if (mode != Mode.Disable && cbIndex.SelectedIndex != m_WirelessInfo.WepKeySelected)
				{
					return true;
				}
				if (mtbKey.Text.Length == mtbKey.MaxLength)
				{
					return true;
				}

				return false;
			}
		}
		#endregion

		/// <summary>
		/// Changing the index only reports a change; the index is read later by UpdateConfigData
		/// and IsDirty.
		/// </summary>
		private void cbIndex_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.OnFormDataChanged();
		}

		#region IDisposable Support
		//----------------------------------------------------------------------
		//- IDisposable Support
		//----------------------------------------------------------------------
		protected override void Dispose( bool disposing )
		{
			// The ErrorProvider is created in a field initializer, not added to components, so it
			// is disposed on its own.
			if (disposing && components != null)
				components.Dispose();
			if (disposing && m_ErrorProvider != null)
				m_ErrorProvider.Dispose();
			
			base.Dispose(disposing);
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary> 
		/// Required method for Windows Form Designer support.
		/// Do not modify the contents of this method with the code editor.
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
			this.cbType.TabIndex = 1;
			this.cbType.SelectedIndexChanged += new System.EventHandler(this.HandleFormDataChanged);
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
			this.cbFormat.TabIndex = 5;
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
			this.cbIndex.TabIndex = 7;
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
			this.mtbKey.AllowNullValue = false;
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
			this.mtbKey.TabIndex = 9;
			this.mtbKey.TextChanged += new System.EventHandler(this.mtbKey_TextChanged);
			// 
			// WirelessAuthenticationConfigFormV1
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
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
			this.Name = "WirelessAuthenticationConfigFormV1";
			this.Size = new System.Drawing.Size(277, 135);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
