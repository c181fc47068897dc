/*
 * Edits the packing settings of one virtual port entry. SetFormData picks the entry at the given
 * index from the shared PortVComInfoV2 and displays it through OnResetFormData, so it must run
 * before any override that reads vcomInfo or vcomInfos. UpdateConfigData writes the checked mode
 * and its value back into that entry, and IsDirty compares the controls against it. The click
 * handlers enable only the input of the checked mode, and they convert the end character between
 * ASCII and hex display, using preEndCharMode to remember the last display.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using SelbeVex;
using JALBEBEXConfigNew;

namespace ObdaTia
{
	/// <summary>
	/// 虚拟串口Packing配置界面。
	/// </summary>
	public partial class PortVComPackConfigForm : ConfigDataBaseForm
	{
		#region 成员变量

		/// <summary>
		/// 当前端口的索引。
		/// </summary>
		int portIndex;

		/// <summary>
		/// Packing信息。
		/// </summary>
		PortVComInfoV2 vcomInfos;

		/// <summary>
		/// 单个Packing信息。
		/// </summary>
		SinglePortVComInfoV2 vcomInfo;

		/// <summary>
		///  前个状态值。
		/// </summary>
		bool preEndCharMode;

		#endregion

		#region 配置文件属性.

		/// <summary>
		/// 语言资源结点
		/// </summary>
		protected static SelnoviaDataNode m_LanguageDataNode = null;

		/// <summary>
		/// 布局资源结点
		/// </summary>
		protected static SelnoviaDataNode m_LayoutDataNode = null;

		/// <summary>
		/// 数据资源结点
		/// </summary>
		protected static SelnoviaDataNode m_ResourceDataNode = null;

		#endregion

		#region 继承虚方法

		/// <summary>
		/// 语言资源。
		/// </summary>
		public override SelnoviaDataNode LanguageDataNode
		{
			// The backing fields are static, so setting a node through one instance changes it for
			// every instance of this form.
			get { return m_LanguageDataNode; }
			set { m_LanguageDataNode = value; }
		}

		/// <summary>
		/// 布局资源。
		/// </summary>
		public override SelnoviaDataNode LayoutDataNode
		{
			get { return m_LayoutDataNode; }
			set { m_LayoutDataNode = value; }
		}

		/// <summary>
		/// 数据资源。
		/// </summary>
		public override SelnoviaDataNode ResourceDataNode
		{
			get { return m_ResourceDataNode; }
			set { m_ResourceDataNode = value; }
		}

		/// <summary>
		/// 载入Packing信息，刷新界面显示。
		/// </summary>
		public override void OnResetFormData()
		{
			// Limits come from the collection, replacing the designer's ranges of 1..1024 and
			// 1..60000, and are assigned before the stored value is written into the box.
			PackBySizeTextBox.MaximumValue = vcomInfos.MaxPackSize;
			PackBySizeTextBox.MinimumValue = vcomInfos.MinPackSize;
			PackBySizeTextBox.Text = vcomInfo.PackSize.ToString();

			PackByIntervalTextBox.MaximumValue = vcomInfos.MaxPackInterval;
			PackByIntervalTextBox.MinimumValue = vcomInfos.MinPackInterval;
			PackByIntervalTextBox.Text = vcomInfo.PackInterval.ToString();

			// Only the first byte of PackChars is shown: as a character in ASCII mode, or as two
			// uppercase hex digits otherwise (0x0D shows as "0D").
			if (vcomInfo.IsPackDisplayASC)
			{
				EndCharAsciiRadioButton.Checked = true;
				PackByEndCharTextBox.MaxLength = 1;
				PackByEndCharTextBox.Masked = DataMask.None;
				PackByEndCharTextBox.Text = Convert.ToChar(vcomInfo.PackChars[0]).ToString();
			}
			else
			{
				EndCharHexRadioButton.Checked = true;
				PackByEndCharTextBox.MaxLength = 2;
				PackByEndCharTextBox.Masked = DataMask.Hexadecimal;
				PackByEndCharTextBox.Text = vcomInfo.PackChars[0].ToString("X2");
			}

			// true means ASCII; the display click handlers compare against it to skip a click on
			// the already checked button.
			preEndCharMode = EndCharAsciiRadioButton.Checked;

			// An unrecognised PackMode leaves all radio buttons as they were.
			switch (vcomInfo.PackMode)
			{
				case PackStyles.None:
					NonePackRadioButton.Checked = true;
					break;

				case PackStyles.Size:
					PackBySizeRadioButton.Checked = true;
					break;

				case PackStyles.Interval:
					PackByIntervalRadioButton.Checked = true;
					break;

				case PackStyles.EndChar:
					PackByEndCharRadioButton.Checked = true;
					break;

				default:
					break;
			}

			// Called directly so that enabling, focus and the change notification follow the radio
			// state just set in code.
			HandlePackModeClick(this, EventArgs.Empty);

			base.OnResetFormData();
		}

		/// <summary>
		/// 用界面当前值更新Packing配置结构；
		/// 注意：界面输入的数据格式为文本形式，要对界面输入进行有效性验证。
		/// </summary>
		public override void UpdateConfigData()
		{
			// Only the checked mode's field is written; other fields keep their old values, so
			// choosing None leaves PackSize and PackInterval unchanged.
			if (NonePackRadioButton.Checked)
			{
				vcomInfo.PackMode = PackStyles.None;
			}
			else if (PackBySizeRadioButton.Checked)
			{
				// 容错处理。
				ushort value;
				// Text that isn't a ushort (empty, or above 65535) falls back to the box's
				// DefaultValue; the Minimum/Maximum range is not checked here.
				if (!ushort.TryParse(PackBySizeTextBox.Text, out value))
				{
					value = ushort.Parse(PackBySizeTextBox.DefaultValue);
				}

				vcomInfo.PackSize = value;
				vcomInfo.PackMode = PackStyles.Size;
			}
			else if (PackByIntervalRadioButton.Checked)
			{
				// 容错处理。
				ushort value;
				if (!ushort.TryParse(PackByIntervalTextBox.Text, out value))
				{
					value = ushort.Parse(PackByIntervalTextBox.DefaultValue);
				}

				vcomInfo.PackInterval = value;
				vcomInfo.PackMode = PackStyles.Interval;
			}
			else if (PackByEndCharRadioButton.Checked)
			{
				// 返回ASCII码或Hex码。
				byte tChar = EndCharAscToByte( EndCharAsciiRadioButton.Checked );

				vcomInfo.PackChars[0] = tChar;
				vcomInfo.IsPackDisplayASC = EndCharAsciiRadioButton.Checked;
				vcomInfo.PackMode = PackStyles.EndChar;
			}
		}

		/// <summary>
		/// 锁定界面。
		/// </summary>
		public override void LockForm()
		{
			// From another thread the call is posted to the UI thread and returns at once, so the
			// lock may not yet be applied when it returns.
			if (InvokeRequired)
			{
				BeginInvoke( new NoArgsEventHandler( LockForm ) );
			}
			else
			{
				// Only direct children are disabled; the end-character controls follow their group
				// box.
				foreach (Control control in Controls)
				{
					control.Enabled = false;
				}
			}
		}

		/// <summary>
		/// 解锁界面。
		/// </summary>
		public override void UnlockForm()
		{
			if (InvokeRequired)
			{
				BeginInvoke( new NoArgsEventHandler( UnlockForm ) );
			}
			else
			{
				foreach (Control control in Controls)
				{
					control.Enabled = true;
				}

				// Enabling every control also enables the inputs of unchecked modes; this call
				// disables those again and raises a change notification.
				HandlePackModeClick( this, EventArgs.Empty );
			}
		}

		/// <summary>
		/// 检验用户输入是否合法。
		/// </summary>
		/// <returns></returns>
		public override bool CheckUserInputValidate()
		{
			// None and end-character modes always pass. Only parsing is tested, so "0" is accepted
			// for size and interval.
			if (PackBySizeRadioButton.Checked)
			{
				ushort value;
				if (!ushort.TryParse( PackBySizeTextBox.Text, out value ))
				{
					return false;
				}
			}
			else if (PackByIntervalRadioButton.Checked)
			{
				ushort value;
				if (!ushort.TryParse(PackByIntervalTextBox.Text, out value))
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// 输入焦点到非法的控件上。
		/// </summary>
		public override void FocusOnInvalidControl()
		{
			// Repeats the tests of CheckUserInputValidate so that focus lands on the box it
			// rejected.
			if (PackBySizeRadioButton.Checked)
			{
				ushort value;
				if (!ushort.TryParse(PackBySizeTextBox.Text, out value))
				{
					PackBySizeTextBox.Focus();
				}
			}
			else if (PackByIntervalRadioButton.Checked)
			{
				ushort value;
				if (!ushort.TryParse(PackByIntervalTextBox.Text, out value))
				{
					PackByIntervalTextBox.Focus();
				}
			}
		}

		/// <summary>
		/// 界面内容是否发生了变化。
		/// </summary>
		public override bool IsDirty
		{
			// Dirty when the checked mode differs from the stored mode, or when the mode's value
			// differs. Unparseable text is compared using DefaultValue, and if that also fails to
			// parse, the form counts as dirty.
			get
			{
				if (NonePackRadioButton.Checked)
				{
					if ( vcomInfo.PackMode != PackStyles.None)
					{
						return true;
					}
				}
				else if (PackBySizeRadioButton.Checked)
				{
					if ( vcomInfo.PackMode != PackStyles.Size )
					{
						return true;
					}

					ushort value;
					if (!ushort.TryParse(PackBySizeTextBox.Text, out value))
					{
						if (!ushort.TryParse(PackBySizeTextBox.DefaultValue, out value))
						{
							return true;
						}
					}

					if (value != vcomInfo.PackSize)
					{
						return true;
					}
				}
				else if (PackByIntervalRadioButton.Checked)
				{
					if ( vcomInfo.PackMode != PackStyles.Interval )
					{
						return true;
					}

					ushort value;
					if (!ushort.TryParse(PackByIntervalTextBox.Text, out value))
					{
						if (!ushort.TryParse(PackByIntervalTextBox.DefaultValue, out value))
						{
							return true;
						}
					}

					if (value != vcomInfo.PackInterval)
					{
						return true;
					}
				}
				else if (PackByEndCharRadioButton.Checked)
				{
					if ( vcomInfo.PackMode != PackStyles.EndChar )
					{
						return true;
					}

				     // A change of display mode alone counts as dirty, even for the same byte:
				     // ASCII "A" and hex "41" are both 65.
				     if (vcomInfo.IsPackDisplayASC)
					{
					    if (EndCharHexRadioButton.Checked) 
                                                { 
                                                    return true;
                                                }
                                          }
			        else if (EndCharAsciiRadioButton.Checked)
                                {
                                    return true;
                                }

					// Example: hex text "D" is padded to "0D", giving 13, which is compared with
					// PackChars[0].
					if (EndCharAscToByte( EndCharAsciiRadioButton.Checked ) != vcomInfo.PackChars[0])
					{
						return true;
					}
				}

				return false;
			}
		}

		#endregion

		#region 自定义公共函数.

		/// <summary>
		/// 构造函数。
		/// </summary>
		public PortVComPackConfigForm()
			: this(null) { }

		/// <summary>
		/// 构造函数。
		/// </summary>
		public PortVComPackConfigForm(DeviceBase device)
			: base(device)
		{
			// Resource nodes are loaded by form name after the controls are created.
			InitializeComponent();

			LoadDataNode( "PortVComPackConfigForm" );
		}

		/// <summary>
		/// 设置 Packing 信息。
		/// </summary>
		/// <param name="index"></param>
		/// <param name="vcomInfos"></param>
		public void SetFormData( int index, PortVComInfoV2 vcomInfos )
		{
			// The display is reset before subscribing to changes of the collection.
			portIndex = index;
			this.vcomInfos = vcomInfos;
			this.vcomInfo = this.vcomInfos.VComInfos[portIndex];

			OnResetFormData();

			SubscribeConfigDataChange( this.vcomInfos );
		}

		#endregion

		#region 事件处理.

		/// <summary>
		/// 设置参数文本框内容变化事件。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void HandlePackModeTextChanged( object sender, EventArgs e )
		{
			// Every keystroke in any of the three boxes raises a change notification.
			OnFormDataChanged();
		}

		/// <summary>
		/// 设置Packing模式事件。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void HandlePackModeClick( object sender, EventArgs e )
		{
			// Each input is enabled only with its own mode; None disables all three.
			PackBySizeTextBox.Enabled = PackBySizeRadioButton.Checked;
			PackByIntervalTextBox.Enabled = PackByIntervalRadioButton.Checked;
			EndCharGroupBox.Enabled = PackByEndCharRadioButton.Checked;

			OnFormDataChanged();

			// Focus moves to the input of the checked mode, if any.
			if (PackBySizeRadioButton.Checked)
			{
				PackBySizeTextBox.Focus();
			}
			else if (PackByIntervalRadioButton.Checked)
			{
				PackByIntervalTextBox.Focus();
			}
			else if (PackByEndCharRadioButton.Checked)
			{
				PackByEndCharTextBox.Focus();
			}
		}

	    /// <summary>
	    /// 选择Ascii显示模式。
	    /// </summary>
	    /// <param name="sender"></param>
	    /// <param name="e"></param>
		private void EndCharAsciiRadioButton_Click(object sender, EventArgs e)
		{
			// Click also fires on the already checked button; the check against preEndCharMode
			// makes the conversion run only on a switch from hex. The hex text is parsed ("41"
			// gives 65, shown as "A"). Bytes outside printable 32..126 clear the box, so "0D"
			// becomes empty, which later reads back as 0x00.
			if ( EndCharAsciiRadioButton.Checked != preEndCharMode ) 
			{
				byte tChar = EndCharAscToByte( false );

				PackByEndCharTextBox.MaxLength = 1;
				PackByEndCharTextBox.Masked = DataMask.None;
				if (tChar < 32 || tChar > 126)
				{
					PackByEndCharTextBox.Text = string.Empty;
				}
				else
				{
					PackByEndCharTextBox.Text = Convert.ToChar(tChar).ToString();
				}
				
				preEndCharMode = EndCharAsciiRadioButton.Checked;
				
				PackByEndCharTextBox.Focus();
	        }
		}

		/// <summary>
		/// 选择Hex显示模式。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void EndCharHexRadioButton_Click(object sender, EventArgs e)
		{
		    // True only when the previous display was ASCII. The character is read as its ASCII
		    // byte, so "A" becomes "41" and an empty box becomes "00".
		    if ( EndCharHexRadioButton.Checked != !preEndCharMode ) 
		    {
		        byte tChar = EndCharAscToByte( true );

				PackByEndCharTextBox.MaxLength = 2;
				PackByEndCharTextBox.Masked = DataMask.Hexadecimal;
				PackByEndCharTextBox.Text = tChar.ToString("X2");
				
				preEndCharMode = ! EndCharHexRadioButton.Checked;
				
				PackByEndCharTextBox.Focus();
		    }
		}

		/// <summary>
		/// Packging字符串转Byte
		/// </summary>
		/// <param name="formASCII">是否为ASCII码显示</param>
		/// <returns></returns>
		private byte EndCharAscToByte(bool formASCII)
		{
			// Empty text gives 0x00 in both modes. In ASCII mode the first encoded byte is used,
			// and Encoding.ASCII turns non-ASCII characters into '?' (63). In hex mode a single
			// digit is zero-padded: "D" becomes "0D", which parses to 13.
			byte tChar = 0x00;
			if (PackByEndCharTextBox.Text.Length != 0)
			{
				if (formASCII)
				{
					tChar = Encoding.ASCII.GetBytes( PackByEndCharTextBox.Text )[0];
				}
				else
				{
					string strValue = PackByEndCharTextBox.Text.ToString();
					if (strValue.Length == 1)
					{
						strValue = "0" + PackByEndCharTextBox.Text.ToString();
					}
					tChar = Byte.Parse( strValue, System.Globalization.NumberStyles.HexNumber );
				}
			}

			return tChar;
		}
		#endregion
	}
}
