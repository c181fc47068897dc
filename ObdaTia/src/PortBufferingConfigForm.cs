/*
 * Edits the buffering settings of one port: the storage medium (none, RAM or SD card), what
 * happens when the buffer is full (stop or overwrite), and a buffer size used only for the SD
 * card. SetFormData picks the port entry and loads it into the controls through OnResetFormData.
 * Radio clicks pass through HandleRadioButtonClick, which re-derives which dependent controls are
 * enabled and signals a change. IsDirty compares the controls against the entry, and
 * CheckUserInputValidate guards UpdateConfigData, which writes the controls back into that same
 * entry. Most members read m_ActivePortInfo, so SetFormData must run before them.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using SelbeVex;
using JALBEBEXConfigBase;
using JALBEBEXConfigNew;

namespace ObdaTia
{
    public partial class PortBufferingConfigForm : ConfigDataBaseForm
    {
        #region Protected Field

        /// <summary>
        /// These nodes are static, so the property setters below change them for every instance of
        /// this form, not just one.
        /// </summary>
        protected static SelnoviaDataNode m_LanguageDataNode = null;
        protected static SelnoviaDataNode m_LayoutDataNode = null;
        protected static SelnoviaDataNode m_ResourceDataNode = null;
        /// <summary>
        /// Shared title template whose %BUFSIZE% token OnResetFormData replaces with the port's
        /// maximum buffer size.
        /// </summary>
        private static string m_TitleSize = "Buffer Size (Max. %BUFSIZE% ; Unit: MiB)";
        #endregion

        #region Private Field

        private int m_PortIndex;
        /// <summary>
        /// m_ActivePortInfo is element m_PortIndex of m_PortInfos.BaseInfo, and UpdateConfigData
        /// writes into that element directly.
        /// </summary>
        private PortBaseInfoV2 m_PortInfos;
        private SinglePortBaseInfoV2 m_ActivePortInfo;

        /// <summary>
        /// Last flag given to SetAllStatus; UnlockForm and OnResetFormData use it so they do not
        /// re-enable controls the owner turned off.
        /// </summary>
        private bool controlStatus = true;

        /// <summary>
        /// IsDirty clears this error marker and CheckUserInputValidate sets it on the size box.
        /// </summary>
        private ErrorProvider errorProvider = new ErrorProvider();

        #endregion

        #region Public Method

        public PortBufferingConfigForm()
            : this(null)
        {
        }

        public PortBufferingConfigForm(DeviceBase device)
            : base(device)
        {
            InitializeComponent();
            LoadDataNode("PortBufferingConfigForm");

            // The language entry replaces the template; it must keep %BUFSIZE% for the maximum to
            // appear in the label.
            m_TitleSize = m_LanguageDataNode["m_TitleSize"].GetString(m_TitleSize);

            errorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
        }

        #endregion

        #region Properties

        public override SelnoviaDataNode LanguageDataNode
        {
            get
            {
                return m_LanguageDataNode;
            }
            set
            {
                m_LanguageDataNode = value;
            }
        }

        public override SelnoviaDataNode LayoutDataNode
        {
            get
            {
                return m_LayoutDataNode;
            }
            set
            {
                m_LayoutDataNode = value;
            }
        }

        public override SelnoviaDataNode ResourceDataNode
        {
            get
            {
                return m_ResourceDataNode;
            }
            set
            {
                m_ResourceDataNode = value;
            }
        }

        public override bool IsDirty
        {
            get
            {
                // A disabled media group means SetAllStatus(false) was called, and
                // UpdateConfigData then writes fixed defaults, so nothing counts as a user edit.
                if (!mediaGroupBox.Enabled)
                {
                    return false;
                }

                // Clears any leftover range error each time the form is checked for changes.
                errorProvider.SetError(mtbSize, string.Empty);

                BufferingModeType configType = (BufferingModeType)m_ActivePortInfo.BufferingMode;

                if (rabNone.Checked)
                {
                    if (configType != BufferingModeType.NONE)
                    {
                        return true;
                    }
                }
                else if (rabRAM.Checked)
                {
                    if (configType != BufferingModeType.RAM)
                    {
                        return true;
                    }
                }
                else if (rabSD.Checked)
                {
                    if (configType != BufferingModeType.FLASH)
                    {
                        return true;
                    }

                    uint bufferSize;

                    if (!uint.TryParse(mtbSize.Text, out bufferSize))
                    {
                        // An unparsable size counts as the default "0": with empty text and a
                        // stored size of 0 nothing is dirty, but with a stored size of 16 it is.
                        bufferSize = uint.Parse(mtbSize.DefaultValue);
                    }

                    if (bufferSize != m_ActivePortInfo.BufferingSize)
                    {
                        return true;
                    }
                }


                // This check is reached only when the medium matches, so a changed medium returns
                // before the full behaviour is compared.
                BufferingFullType coverMethod = (BufferingFullType)m_ActivePortInfo.BufferingFull;
                if (rabStop.Checked)
                {
                    if (coverMethod != BufferingFullType.Stop)
                    {
                        return true;
                    }
                }
                else if (rabOverwrite.Checked)
                {
                    if (coverMethod != BufferingFullType.OverWrite)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public override void LockForm()
        {
            // BeginInvoke is asynchronous, so a call from another thread returns before the
            // controls are actually disabled.
            if (InvokeRequired)
            {
                BeginInvoke(new NoArgsEventHandler(LockForm));
                return;
            }

            // Only top-level controls are switched; the radio buttons follow their group boxes.
            foreach (Control ctrl in Controls)
            {
                ctrl.Enabled = false;
            }
        }

        public override void UnlockForm()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new NoArgsEventHandler(UnlockForm));
                return;
            }

            foreach (Control ctrl in Controls)
            {
                ctrl.Enabled = controlStatus;
            }

            // Re-applies the enable rules that depend on the selected medium; this also raises
            // OnFormDataChanged.
            HandleRadioButtonClick(this, EventArgs.Empty);
        }

        public override bool CheckUserInputValidate()
        {
            // The size is checked only when the SD option is both offered and selected; valid
            // sizes run from 1 to MaxBufferingSize, so with a maximum of 64, "0" and "65" fail and
            // "64" passes.
            if (rabSD.Enabled && rabSD.Checked)
            {
                uint bufferSize;

                if (mtbSize.Text.Length == 0)
                {
                    errorProvider.SetError(mtbSize, "Over Range");
                    return false;

                }

                // TryParse also rejects negative or non-numeric text.
                if (!uint.TryParse(mtbSize.Text, out bufferSize))
                {
                    errorProvider.SetError(mtbSize, "Over Range");
                    return false;
                }

                if (bufferSize < 1 || bufferSize > m_ActivePortInfo.MaxBufferingSize)
                {
                    errorProvider.SetError(mtbSize, "Over Range");
                    return false;
                }
            }

            return true;
        }


        public override void FocusOnInvalidControl()
        {
            // Repeats the checks in CheckUserInputValidate to pick the control to focus, so the
            // two methods must stay in step.
            if (rabSD.Enabled && rabSD.Checked)
            {
                uint bufferSize;

                if (mtbSize.Text.Length == 0)
                {
                    mtbSize.Focus();
                    return;

                }

                if (!uint.TryParse(mtbSize.Text, out bufferSize))
                {
                    mtbSize.Focus();
                    return;
                }

                if (bufferSize < 1 || bufferSize > m_ActivePortInfo.MaxBufferingSize)
                {
                    mtbSize.Focus();
                    return;
                }
            }
        }

        public override void OnResetFormData()
        {

            // SD support is the FLASH bit of the port's BufferingModeFlag.
            bool sdCardSupport = ((m_ActivePortInfo.BufferingModeFlag & (uint)BufferingModeType.FLASH) != 0) ? true : false;


            labSizeTitile.Enabled = mtbSize.Enabled = rabSD.Enabled = sdCardSupport && controlStatus;

            labSizeTitile.Visible = mtbSize.Visible = rabSD.Visible = sdCardSupport;

            labSizeTitile.Text = m_TitleSize.Replace("%BUFSIZE%", m_ActivePortInfo.MaxBufferingSize.ToString());

            // Setting Checked from code does not raise Click, so the enable rules in
            // HandleRadioButtonClick are not re-applied here; values outside these cases leave the
            // current selection unchanged.
            switch ((BufferingModeType)m_ActivePortInfo.BufferingMode)
            {
                case BufferingModeType.NONE:
                    rabNone.Checked = true;
                    break;
                case BufferingModeType.RAM:
                    rabRAM.Checked = true;
                    break;
                case BufferingModeType.FLASH:
                    // The size text is loaded only for FLASH; other modes keep whatever text the
                    // box had.
                    mtbSize.Text = m_ActivePortInfo.BufferingSize.ToString();
                    rabSD.Checked = true;
                    break;
                default:
                    break;
            }

            switch ((BufferingFullType)m_ActivePortInfo.BufferingFull)
            {
                case BufferingFullType.Stop:
                    rabStop.Checked = true;
                    break;
                case BufferingFullType.OverWrite:
                    rabOverwrite.Checked = true;
                    break;
                default:
                    break;
            }

            base.OnResetFormData();
        }

        public override void UpdateConfigData()
        {
            // With the media group disabled the entry is reset to NONE, Stop and size 0, whatever
            // the controls show.
            if (!mediaGroupBox.Enabled)
            {
                m_ActivePortInfo.BufferingMode = (byte)BufferingModeType.NONE;
                m_ActivePortInfo.BufferingFull = (byte)BufferingFullType.Stop;
                m_ActivePortInfo.BufferingSize = 0;
                return;
            }

            if (rabRAM.Checked)
            {
                m_ActivePortInfo.BufferingMode = (byte)BufferingModeType.RAM;
            }
            else if (rabSD.Checked)
            {
                m_ActivePortInfo.BufferingMode = (byte)BufferingModeType.FLASH;
            }
            else
            {
                m_ActivePortInfo.BufferingMode = (byte)BufferingModeType.NONE;
            }

            if (rabOverwrite.Checked)
            {
                m_ActivePortInfo.BufferingFull = (byte)BufferingFullType.OverWrite;
            }
            else
            {
                m_ActivePortInfo.BufferingFull = (byte)BufferingFullType.Stop;
            }


            // Reads the mode just written above, so it must follow that step; uint.Parse throws on
            // invalid text, so CheckUserInputValidate must have passed first.
            if (m_ActivePortInfo.BufferingMode == (byte)BufferingModeType.FLASH)
            {
                m_ActivePortInfo.BufferingSize = uint.Parse(mtbSize.Text);
            }
            else
            {
                m_ActivePortInfo.BufferingSize = 0;
            }
        }

        public void SetFormData(PortBaseInfoV2 portInfos, int index)
        {
            m_PortIndex = index;
            m_PortInfos = portInfos;
            // Entry is chosen before OnResetFormData, which reads it, and change tracking is
            // subscribed only after the controls are loaded.
            m_ActivePortInfo = m_PortInfos.BaseInfo[m_PortIndex];
            OnResetFormData();
            SubscribeConfigDataChange(m_PortInfos);
        }

        public void SetAllStatus(bool flag)
        {
            bool sdCardSupport = ((m_ActivePortInfo.BufferingModeFlag & (uint)BufferingModeType.FLASH) != 0) ? true : false;

            controlStatus = flag;
            mediaGroupBox.Enabled = flag;
            DataFullGroupBox.Enabled = flag;
            // Size controls and the SD option stay disabled when the port lacks the FLASH bit,
            // even if flag is true.
            labSizeTitile.Enabled = mtbSize.Enabled = rabSD.Enabled = flag & sdCardSupport;
        }

        private void HandleRadioButtonClick(object sender, EventArgs e)
        {
            // The size box and its label are usable only while SD is selected.
            labSizeTitile.Enabled = mtbSize.Enabled = rabSD.Checked;

            if (rabNone.Checked)
            {
                rabStop.Enabled = false;
                rabOverwrite.Enabled = false;
            }
            else if (rabRAM.Checked)
            {
                // RAM forces Stop and disables Overwrite, so the RAM and Overwrite pair can never
                // be saved.
                rabStop.Checked = true;
                rabStop.Enabled = true;
                rabOverwrite.Enabled = false;
            }
            else
            {
                rabStop.Enabled = true;
                rabOverwrite.Enabled = true;
            }

            OnFormDataChanged();
        }

        private void mtbSize_TextChanged(object sender, EventArgs e)
        {
            // Text changes made while the box is disabled do not count as user edits.
            if (mtbSize.Enabled)
            {
                OnFormDataChanged();
            }
        }
        #endregion
    }
}
