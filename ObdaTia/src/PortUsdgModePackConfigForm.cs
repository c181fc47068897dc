/*
 * Edits the packing conditions (size, interval, character timeout, end character) of one port
 * entry inside a shared PortDataModeInfoV2. SetFormData must run first: it stores the collection
 * and port index, then OnResetFormData copies the active entry into the controls. Each control
 * handler calls OnFormDataChanged. IsDirty compares the controls against the entry, and
 * UpdateConfigData writes them back into it. The end-character box switches between one ASCII
 * character and two hex digits, and m_PrvrbASCIIChecked records which mode its text is currently
 * in.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;

using SelbeVex;
using JALBEBEXConfigBase;
using JALBEBEXConfigNew;

namespace ObdaTia
{
	public partial class PortUsdgModePackConfigForm : ConfigDataBaseForm
	{
        /// <summary>
        /// These nodes are static, so the overriding properties below read and write one value
        /// shared by every instance of this form.
        /// </summary>
        protected static SelnoviaDataNode m_LanguageDataNode;
        protected static SelnoviaDataNode m_LayoutDataNode;
        protected static SelnoviaDataNode m_ResourceDataNode;

        /// <summary>
        /// Builds the controls only; no data nodes are loaded and no device is passed to the base.
        /// </summary>
        public PortUsdgModePackConfigForm()
		{
			InitializeComponent();
		}

        public PortUsdgModePackConfigForm(DeviceBase device)
            : base(device)
		{
			InitializeComponent();

            LoadDataNode("PortUsdgModePackConfigForm");
		}


        #region Properties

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
        /// Set by SetFormData; OnResetFormData re-reads m_ActiveDataModeInfo from m_DataModeInfos
        /// at this index, so the collection must be assigned before any reset.
        /// </summary>
        int m_PortIndex;
        PortDataModeInfoV2 m_DataModeInfos;
        SinglePortDataModeInfoV2 m_ActiveDataModeInfo;

        /// <summary>
        /// The end-character mode the text box was last converted to; the radio Click handlers
        /// compare against it so a click on the already selected mode does nothing.
        /// </summary>
        bool m_PrvrbASCIIChecked;

        #endregion

        #region val

        /// <summary>
        /// Throws if called before SetFormData, because m_DataModeInfos is still null. Each input
        /// box takes its limits from the collection, not only from the designer values.
        /// </summary>
        public override void OnResetFormData()
        {
            m_ActiveDataModeInfo = m_DataModeInfos.DataModeInfos[m_PortIndex];

            cbEnablePackBySize.Checked = m_ActiveDataModeInfo.CanPackBySize;
            mtbPackBySize.Enabled = cbEnablePackBySize.Checked;
            mtbPackBySize.MaximumValue = (int)m_DataModeInfos.MaxPackSize;
            mtbPackBySize.MinimumValue = (int)m_DataModeInfos.MinPackSize;
            mtbPackBySize.Text = m_ActiveDataModeInfo.PackSize.ToString();
            
            cbEnablePackByInterval.Checked = m_ActiveDataModeInfo.CanPackByInterval;
            mtbPackByInterval.Enabled = cbEnablePackByInterval.Checked;
            mtbPackByInterval.MaximumValue = (int)m_DataModeInfos.MaxPackInterval;
            mtbPackByInterval.MinimumValue = (int)m_DataModeInfos.MinPackInterval;
            mtbPackByInterval.Text = m_ActiveDataModeInfo.PackInterval.ToString();

            cbEnablePackByCharTimeout.Checked = m_ActiveDataModeInfo.CanPackByCharTimeout;

            cbEnablePackByEndChar.Checked = m_ActiveDataModeInfo.CanPackByEndChar;
            groupBox2.Enabled = cbEnablePackByEndChar.Checked;

            // Shows PackChars[0] in the stored display mode; for example, byte 13 appears as "0D"
            // in hex mode.
            if (m_ActiveDataModeInfo.IsPackDisplayASC)
            {
                rbASCII.Checked = true;

                mtbEndChar.MaxLength = 1;
                mtbEndChar.Masked = SelbeVex.DataMask.None;
                mtbEndChar.Text = Convert.ToChar(m_ActiveDataModeInfo.PackChars[0]).ToString();
            }
            else
            {
                rbHEX.Checked = true;

                mtbEndChar.MaxLength = 2;
                mtbEndChar.Masked = SelbeVex.DataMask.Hexadecimal;
                mtbEndChar.Text = m_ActiveDataModeInfo.PackChars[0].ToString("X2");
            }

            // Syncs the tracked mode with the radio just set, so the next radio click converts
            // from the correct format.
            m_PrvrbASCIIChecked = rbASCII.Checked;

            base.OnResetFormData();
        }

        /// <summary>
        /// Writes only into the active entry. Unchecking a condition clears its flag but keeps its
        /// stored value. Text that does not parse as ushort falls back to the box's DefaultValue;
        /// for example, an empty size box saves 1024.
        /// </summary>
        public override void UpdateConfigData()
        {
            if (cbEnablePackBySize.Checked)
            {
                ushort packSize;
                if (!ushort.TryParse(mtbPackBySize.Text, out packSize))
                    packSize = ushort.Parse(mtbPackBySize.DefaultValue);

                m_ActiveDataModeInfo.PackSize = packSize;
                m_ActiveDataModeInfo.CanPackBySize = true;
            }
            else
            {
                m_ActiveDataModeInfo.CanPackBySize = false;
            }

            if (cbEnablePackByInterval.Checked)
            {
                ushort packInterval;
                if (!ushort.TryParse(mtbPackByInterval.Text, out packInterval))
                    packInterval = ushort.Parse(mtbPackByInterval.DefaultValue);

                m_ActiveDataModeInfo.PackInterval = packInterval;
                m_ActiveDataModeInfo.CanPackByInterval = true;
            }
            else
            {
                m_ActiveDataModeInfo.CanPackByInterval = false;
            }

            m_ActiveDataModeInfo.CanPackByCharTimeout = cbEnablePackByCharTimeout.Checked;

            if (cbEnablePackByEndChar.Checked)
            {
                // Parsed in the currently selected mode; an empty box yields 0.
                byte packByEndChar = EndCharAscToByte(rbASCII.Checked);

                m_ActiveDataModeInfo.CanPackByEndChar = true;
                m_ActiveDataModeInfo.IsPackDisplayASC = rbASCII.Checked;

                m_ActiveDataModeInfo.PackChars[0] = packByEndChar;
            }
            else
            {
                m_ActiveDataModeInfo.CanPackByEndChar = false;
            }
        }

        /// <summary>
        /// Only checks that both numeric boxes parse as ushort, even when their conditions are
        /// unchecked; range limits and the end character are not checked here.
        /// </summary>
        public override Boolean CheckUserInputValidate()
        {
            ushort packSize;
            if (!ushort.TryParse(mtbPackBySize.Text, out packSize))
                return false;

            ushort packInterval;
            if (!ushort.TryParse(mtbPackByInterval.Text, out packInterval))
                return false;

            return true;
        }

        /// <summary>
        /// Tests the boxes in the same order as CheckUserInputValidate, so focus lands on the first
        /// box that fails.
        /// </summary>
        public override void FocusOnInvalidControl()
        {
            ushort packSize;
            if (!ushort.TryParse(mtbPackBySize.Text, out packSize))
            {
                mtbPackBySize.Focus();
                return;
            }

            ushort packInterval;
            if (!ushort.TryParse(mtbPackByInterval.Text, out packInterval))
            {
                mtbPackByInterval.Focus();
                return;
            }
        }

        /// <summary>
        /// Returns true at the first difference found. The numeric fallbacks match
        /// UpdateConfigData, so an empty size box counts as 1024 and is clean when 1024 is stored.
        /// For an unchecked condition, only its flag is compared.
        /// </summary>
        public override Boolean IsDirty
        {
            get
            {
                if (cbEnablePackBySize.Checked)
                {
                    if(!m_ActiveDataModeInfo.CanPackBySize)
                        return true;

                    ushort packSize;
                    if (!ushort.TryParse(mtbPackBySize.Text, out packSize))
                        packSize = ushort.Parse(mtbPackBySize.DefaultValue);

                    if (packSize != m_ActiveDataModeInfo.PackSize)
                        return true;
                }
                else
                {
                    if (m_ActiveDataModeInfo.CanPackBySize)
                        return true;
                }

                if (cbEnablePackByInterval.Checked)
                {
                    if (!m_ActiveDataModeInfo.CanPackByInterval)
                        return true;

                    ushort packInterval;
                    if (!ushort.TryParse(mtbPackByInterval.Text, out packInterval))
                        packInterval = ushort.Parse(mtbPackByInterval.DefaultValue);

                    if (packInterval != m_ActiveDataModeInfo.PackInterval)
                        return true;
                }
                else
                {
                    if (m_ActiveDataModeInfo.CanPackByInterval)
                        return true;
                }

                if (cbEnablePackByCharTimeout.Checked)
                {
                    if (!m_ActiveDataModeInfo.CanPackByCharTimeout)
                        return true;
                }
                else
                {
                    if (m_ActiveDataModeInfo.CanPackByCharTimeout)
                        return true;
                }

                if (cbEnablePackByEndChar.Checked)
                {
                    if (!m_ActiveDataModeInfo.CanPackByEndChar)
                        return true;

                    // Switching display mode alone counts as a change, even when the byte is the
                    // same.
                    if (rbASCII.Checked && !m_ActiveDataModeInfo.IsPackDisplayASC)
                        return true;

                    if (rbHEX.Checked && m_ActiveDataModeInfo.IsPackDisplayASC)
                        return true;

                    // For example, "A" in ASCII mode gives 65, and "41" in hex mode also gives 65.
                    if(EndCharAscToByte(rbASCII.Checked) != m_ActiveDataModeInfo.PackChars[0])
                        return true;
                }
                else
                {
                    if (m_ActiveDataModeInfo.CanPackByEndChar)
                        return true;
                } 
                
                return false;
            }
        }

        /// <summary>
        /// Call this before showing the form. It picks the port entry, fills the controls, then
        /// subscribes to change notifications on the shared collection.
        /// </summary>
        public void SetFormData(PortDataModeInfoV2 DataModeInfos, int Index)
        {
            m_PortIndex = Index;
            m_DataModeInfos = DataModeInfos;
            m_ActiveDataModeInfo = m_DataModeInfos.DataModeInfos[m_PortIndex];

            OnResetFormData();

            //设置Config数据变动时消息
            SubscribeConfigDataChange(m_DataModeInfos);      //订阅数据类                
        }

        #endregion

        #region Event

        /// <summary>
        /// Enabling a condition also enables its input and focuses it; either way the base is told
        /// the data changed.
        /// </summary>
        private void cbEnablePackageBySize_CheckedChanged(object sender, EventArgs e)
        {
            mtbPackBySize.Enabled = cbEnablePackBySize.Checked;

            if (cbEnablePackBySize.Checked) mtbPackBySize.Focus();

            OnFormDataChanged();
        }

        private void cbEnablePackageByInterval_CheckedChanged(object sender, EventArgs e)
        {
            mtbPackByInterval.Enabled = cbEnablePackByInterval.Checked;

            if (cbEnablePackByInterval.Checked) mtbPackByInterval.Focus();

            OnFormDataChanged();
        }

        private void cbEnablePackByCharTimeout_CheckedChanged(object sender, EventArgs e)
        {
            OnFormDataChanged();
        }

        /// <summary>
        /// The whole end-character group, including the mode radios, is enabled only while this
        /// condition is checked.
        /// </summary>
        private void cbEnablePackByEndChar_CheckedChanged(object sender, EventArgs e)
        {
            groupBox2.Enabled = cbEnablePackByEndChar.Checked;

            if (cbEnablePackByEndChar.Checked) mtbEndChar.Focus();

            OnFormDataChanged();
        }

        private void mtbPackageBySize_TextChanged(object sender, EventArgs e)
        {
            OnFormDataChanged();
        }

        private void mtbPackageByInterval_TextChanged(object sender, EventArgs e)
        {
            OnFormDataChanged();
        }

        private void mtbEndChar_TextChanged(object sender, EventArgs e)
        {
            OnFormDataChanged();
        }

        /// <summary>
        /// Click also fires when the button is already selected, hence the early return. The text
        /// is still in hex, so it is read as hex before the mask is switched.
        /// </summary>
        private void rbASCII_Click(object sender, EventArgs e)
        {
            if (rbASCII.Checked == m_PrvrbASCIIChecked)
                return;

            m_PrvrbASCIIChecked = rbASCII.Checked;

            byte curEndChar = EndCharAscToByte(false);

            mtbEndChar.MaxLength = 1;
            mtbEndChar.Masked = SelbeVex.DataMask.None;

            //如果原来是HEX不可见字符, 之后选择ASCII, 则该字符会被清除
            if (curEndChar < 32 || curEndChar > 126)
            {
                mtbEndChar.Text = string.Empty;
            }
            else
            {
                mtbEndChar.Text = Convert.ToChar(curEndChar).ToString();
            }

            mtbEndChar.Focus();
        }

        /// <summary>
        /// The text is still in ASCII at this point, so it is read as ASCII and rewritten as two
        /// hex digits. For example, "A" becomes "41", and an empty box becomes "00".
        /// </summary>
        private void rbHEX_Click(object sender, EventArgs e)
        {
            if (rbHEX.Checked == !m_PrvrbASCIIChecked)
                return;

            m_PrvrbASCIIChecked = !rbHEX.Checked;

            byte curEndChar = EndCharAscToByte(true);

            mtbEndChar.MaxLength = 2;
            mtbEndChar.Masked = SelbeVex.DataMask.Hexadecimal;
            mtbEndChar.Text = curEndChar.ToString("X2");

            mtbEndChar.Focus();
        }

        /// <summary>
        /// Converts the box text to the end-character byte, reading it as ASCII or as hex depending
        /// on the flag. An empty box returns 0 in both modes.
        /// </summary>
        private byte EndCharAscToByte(bool formASCII)
        {
            if (mtbEndChar.Text.Length == 0)
                return 0;

            if (formASCII)
            {
                // Only the first character is used. Encoding.ASCII replaces characters outside
                // ASCII with '?' (63).
                return Encoding.ASCII.GetBytes(mtbEndChar.Text)[0];
            }
            else
            {
                String updateEndChar = mtbEndChar.Text.ToString();
                // A single hex digit is zero-padded, so "D" becomes "0D" and parses to 13.
                if (updateEndChar.Length == 1)
                    updateEndChar = "0" + mtbEndChar.Text.ToString();

                return byte.Parse(updateEndChar, System.Globalization.NumberStyles.HexNumber);                       
            }
        }
        #endregion
	}
}
