/*
 * Shows and edits one serial port's basic settings, held in a SinglePortBaseInfoV1, on top of the
 * combo boxes, text box and pin picture that PortBasicConfigForm provides. SetFormData must be
 * called first. It stores the data object, fills the baud-rate list and the other combos, copies
 * the stored values into the controls through OnResetFormData, and subscribes to changes on the
 * data. Later, IsDirty compares each control with the stored value. UpdateConfigData writes back
 * only the fields whose control text differs. Both depend on SetFormData having run, because they
 * dereference the stored object and the combos' SelectedItem.
 */
using System;
using System.Windows.Forms;
using SelbeVex;
using JALBEBEXConfigOld;
using ObdaTia;
using JALBEBEXConfigBase;
using System.Drawing;

namespace SelviRo
{
    public class PortBasicConfigFormV1 : PortBasicConfigForm
    {
        /// <summary>
        /// Port data being edited; it is null until SetFormData runs, and every other member reads
        /// it.
        /// </summary>
        private SinglePortBaseInfoV1 m_SinglePortBaseInfoV1;
        private System.ComponentModel.IContainer components = null;

        public PortBasicConfigFormV1() : this(null)
        {

        }

        /// <summary>
        /// The device is passed to the base form, which exposes it as m_Device; OnResetFormData
        /// reads its PinPicture and FormLocked.
        /// </summary>
        public PortBasicConfigFormV1(DeviceBase device) : base(device)
        {
            InitializeComponent();
        }

        /// <summary>
        /// 设置工控机接口配置窗体的数据
        /// </summary>
        /// <param name="singlePortBaseInfoV1">工控机接口配置数据对象</param>
        public void SetFormData(SinglePortBaseInfoV1 singlePortBaseInfoV1)
        {
            m_SinglePortBaseInfoV1 = singlePortBaseInfoV1;

            //初始化控件
            foreach (int item in m_SupportBaudrateList)
            {
                // Only supported rates inside the port's inclusive MinBaudRate..MaxBaudRate range
                // are offered. For example, if the supported list held 9600, 19200 and 115200 and
                // the range were 9600..19200, the combo would get "9600" and "19200".
                if (item >= m_SinglePortBaseInfoV1.MinBaudRate && item <= m_SinglePortBaseInfoV1.MaxBaudRate)
                {
                    cbBaudrate.Items.Add(item.ToString());
                }
            }
            if (cbBaudrate.Items.Count > 0)
            {
                // The first rate is preselected so SelectedItem is not null when no stored rate
                // matches. OnResetFormData then tries to select the stored rate.
                cbBaudrate.SelectedIndex = 0;
            }
            // Each combo is prepared from the port's flag for that field, its value-to-flag table
            // and its value-to-string table. This must happen before OnResetFormData, which
            // selects entries by their display string.
            InitComboList(cbType, m_SinglePortBaseInfoV1.FlagPortType, m_PortTypeValueToFlag, m_PortTypeString);
            InitComboList(cbDatabits, m_SinglePortBaseInfoV1.FlagDataBits, m_DatabitValueToFlag, m_DatabitString);
            InitComboList(cbParity, m_SinglePortBaseInfoV1.FlagParity, m_ParityValueToFlag, m_ParityString);
            InitComboList(cbStopbits, m_SinglePortBaseInfoV1.FlagStopBits, m_StopbitValueToFlag, m_StopbitString);
            InitComboList(cbFlowControl, m_SinglePortBaseInfoV1.FlagFlowControl, m_FlowControlValueToFlag, m_FlowControlStirng);
            // Values are loaded into the controls before subscribing, so the change handling only
            // sees later edits to the data object.
            OnResetFormData();
            SubscribeConfigDataChange(m_SinglePortBaseInfoV1);
        }
        #region 重载基类方法

        /// <summary>
        /// 重置窗体数据
        /// </summary>
        public override void OnResetFormData()
        {
            // Each enumerated field is shown by looking up its stored value in the matching string
            // table. The baud rate is shown as its decimal text, matching how the combo items were
            // added.
            tbDesc.Text = m_SinglePortBaseInfoV1.PortName;
            cbType.SelectedItem = String.Empty;
            cbType.SelectedItem = m_PortTypeString[m_SinglePortBaseInfoV1.PortType];
            cbBaudrate.SelectedItem = m_SinglePortBaseInfoV1.BaudRate.ToString();
            cbDatabits.SelectedItem = m_DatabitString[m_SinglePortBaseInfoV1.DataBits];
            cbParity.SelectedItem = m_ParityString[m_SinglePortBaseInfoV1.Parity];
            cbStopbits.SelectedItem = m_StopbitString[m_SinglePortBaseInfoV1.StopBits];
            cbFlowControl.SelectedItem = m_FlowControlStirng[m_SinglePortBaseInfoV1.FlowControl];
            Image oldPinImage = PinPictureBox.Image;
            // A clone is shown so that the picture box owns its own image. Disposing it later
            // leaves the device's PinPicture intact.
            PinPictureBox.Image = m_Device.PinPicture != null ? (Image)m_Device.PinPicture.Clone() : null;
            // The previous image is disposed only after it has been replaced, so the box never
            // holds a disposed image.
            if (oldPinImage != null) { oldPinImage.Dispose(); }
            if (PinPictureBox.Image != null) { PinPictureBox.Visible = true; }
            else{PinPictureBox.Visible = false;}
            // Lock state follows the device's FormLocked flag on every reset.
            if (m_Device.FormLocked) { LockForm(); }
            else { UnlockForm(); }
        }

        /// <summary>
        /// 更新配置数据
        /// </summary>
        public override void UpdateConfigData()
        {
            // Each field is written only when its control text differs from the stored value's
            // text, so unchanged fields never hit their setters.
            if (tbDesc.Text.CompareTo(m_SinglePortBaseInfoV1.PortName) != 0)
            {
                m_SinglePortBaseInfoV1.PortName = tbDesc.Text;
            }
            if (cbBaudrate.SelectedItem.ToString().CompareTo(m_SinglePortBaseInfoV1.BaudRate.ToString()) != 0)
            {
                // Parsing cannot meet foreign text because every item in cbBaudrate was produced
                // by int.ToString.
                m_SinglePortBaseInfoV1.BaudRate = int.Parse(cbBaudrate.SelectedItem.ToString());
            }
            if (cbType.SelectedItem.ToString().CompareTo(m_PortTypeString[m_SinglePortBaseInfoV1.PortType]) != 0)
            {
                // The selected display string is mapped back to its stored value through the same
                // string table used to show it.
                m_SinglePortBaseInfoV1.PortType = GetValueFromHashtable(m_PortTypeString, cbType.SelectedItem.ToString());
            }
            if (cbDatabits.SelectedItem.ToString().CompareTo(m_DatabitString[m_SinglePortBaseInfoV1.DataBits]) != 0)
            {
                m_SinglePortBaseInfoV1.DataBits = GetValueFromHashtable(m_DatabitString, cbDatabits.SelectedItem.ToString());
            }
            if (cbParity.SelectedItem.ToString().CompareTo(m_ParityString[m_SinglePortBaseInfoV1.Parity]) != 0)
            {
                m_SinglePortBaseInfoV1.Parity = GetValueFromHashtable(m_ParityString, cbParity.SelectedItem.ToString());
            }
            if (cbStopbits.SelectedItem.ToString().CompareTo(m_StopbitString[m_SinglePortBaseInfoV1.StopBits]) != 0)
            {
                m_SinglePortBaseInfoV1.StopBits = GetValueFromHashtable(m_StopbitString, cbStopbits.SelectedItem.ToString());
            }
            if (cbFlowControl.SelectedItem.ToString().CompareTo(m_FlowControlStirng[m_SinglePortBaseInfoV1.FlowControl]) != 0)
            {
                m_SinglePortBaseInfoV1.FlowControl = GetValueFromHashtable(m_FlowControlStirng, cbFlowControl.SelectedItem.ToString());
            }
        }

        /// <summary>
        /// 是否已经改变了配置数据的标志
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                // The same comparisons as UpdateConfigData, in the same order, returning at the
                // first difference. Keep the two in step when adding a field.
                if (tbDesc.Text.CompareTo(m_SinglePortBaseInfoV1.PortName) != 0)
                {
                    return true;
                }
                if (cbBaudrate.SelectedItem.ToString().CompareTo(m_SinglePortBaseInfoV1.BaudRate.ToString()) != 0)
                {
                    return true;
                }
                if (cbType.SelectedItem.ToString().CompareTo(m_PortTypeString[m_SinglePortBaseInfoV1.PortType]) != 0)
                {
                    return true;
                }
                if (cbDatabits.SelectedItem.ToString().CompareTo(m_DatabitString[m_SinglePortBaseInfoV1.DataBits]) != 0)
                {
                    return true;
                }
                if (cbParity.SelectedItem.ToString().CompareTo(m_ParityString[m_SinglePortBaseInfoV1.Parity]) != 0)
                {
                    return true;
                }
                if (cbStopbits.SelectedItem.ToString().CompareTo(m_StopbitString[m_SinglePortBaseInfoV1.StopBits]) != 0)
                {
                    return true;
                }
                if (cbFlowControl.SelectedItem.ToString().CompareTo(m_FlowControlStirng[m_SinglePortBaseInfoV1.FlowControl]) != 0)
                {
                    return true;
                }
                return false;
            }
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
        /// Designer layout; errorProvider and PinPictureBox are not created here, only wrapped in
        /// BeginInit/EndInit.
        /// </summary>
        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PinPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // PortBasicConfigFormV1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.Name = "PortBasicConfigFormV1";
            this.Size = new System.Drawing.Size(525, 400);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PinPictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
