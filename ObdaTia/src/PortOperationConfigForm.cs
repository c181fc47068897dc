/*
 * Operation-mode page of one serial port. The device adds the modes the port supports (AddMode),
 * the page selects the port's current mode (DeviceBase.GetComPortOperationModeString) and shows
 * the device's page for the selected mode (GetComPortOperationForm) below the chooser. Applying
 * stores the chosen mode through DeviceBase.SetComPortOperationModeByString; the mode pages are
 * registered with the device themselves and apply their own data.
 */
using System;
using System.Windows.Forms;
using SelbeVex;
using JALBEBEXConfigNew;

namespace ObdaTia
{
    public class PortOperationConfigForm : ConfigDataBaseForm
    {
        #region Private fields
        /// <summary>
        /// Port data of a V2 device; null for V1 devices, whose port data is kept by the device.
        /// </summary>
        private PortBaseInfoV2 m_PortInfos;
        private int m_PortIndex;

        /// <summary>
        /// Mode page shown at the moment.
        /// </summary>
        private ConfigDataBaseForm m_ModeForm;
        private System.Collections.ArrayList m_ConnectedForms = new System.Collections.ArrayList();

        #region For Skin Support
        private static SelnoviaDataNode m_LanguageDataNode = null;
        private static SelnoviaDataNode m_LayoutDataNode = null;
        private static SelnoviaDataNode m_ResourceDataNode = null;
        #endregion
        #endregion

        #region Constructor
        public PortOperationConfigForm()
            : this(null)
        {
        }

        public PortOperationConfigForm(DeviceBase device)
            : base(device)
        {
            InitializeComponent();

            LoadDataNode("PortOperationConfigForm");
        }

        public override SelnoviaDataNode LanguageDataNode { get { return m_LanguageDataNode; } set { m_LanguageDataNode = value; } }

        public override SelnoviaDataNode LayoutDataNode { get { return m_LayoutDataNode; } set { m_LayoutDataNode = value; } }

        public override SelnoviaDataNode ResourceDataNode { get { return m_ResourceDataNode; } set { m_ResourceDataNode = value; } }
        #endregion

        #region Public methods
        public void AddMode(string modeName)
        {
            if (!this.cbMode.Items.Contains(modeName))
            {
                this.cbMode.Items.Add(modeName);
            }
        }

        public void SetFormData(PortBaseInfoV2 portInfos, int index)
        {
            m_PortInfos = portInfos;
            m_PortIndex = index;

            OnResetFormData();

            SubscribeConfigDataChange(m_PortInfos);
        }

        public override void OnResetFormData()
        {
            string mode = m_Device.GetComPortOperationModeString(m_PortIndex);

            if (mode != null && this.cbMode.Items.Contains(mode))
            {
                this.cbMode.SelectedItem = mode;
            }
            else if (this.cbMode.SelectedIndex < 0 && this.cbMode.Items.Count > 0)
            {
                this.cbMode.SelectedIndex = 0;
            }

            // SelectedIndexChanged does not fire when the selection stays; the page must show anyway.
            ShowModeForm();

            if (m_Device.FormLocked)
                LockForm();
            else
                UnlockForm();

            base.OnResetFormData();
        }

        public override void UpdateConfigData()
        {
            if (IsDirty)
            {
                m_Device.SetComPortOperationModeByString(m_PortIndex, (string)this.cbMode.SelectedItem);
            }
        }

        public override bool IsDirty
        {
            get
            {
                if (this.cbMode.SelectedItem == null)
                    return false;

                return (string)this.cbMode.SelectedItem != m_Device.GetComPortOperationModeString(m_PortIndex);
            }
        }

        public override bool CheckUserInputValidate()
        {
            return this.cbMode.SelectedItem != null;
        }

        public override void FocusOnInvalidControl()
        {
            this.cbMode.Focus();
        }
        #endregion

        #region Private methods
        private void ShowModeForm()
        {
            if (m_Device == null || this.cbMode.SelectedItem == null)
                return;

            ConfigDataBaseForm form = m_Device.GetComPortOperationForm(m_PortIndex, (string)this.cbMode.SelectedItem);
            if (form == m_ModeForm)
                return;

            this.pnMode.Controls.Clear();
            m_ModeForm = form;
            if (m_ModeForm == null)
                return;

            if (!m_ConnectedForms.Contains(m_ModeForm))
            {
                // Every mode page is connected once, however often it is shown again.
                m_ConnectedForms.Add(m_ModeForm);
                m_ModeForm.FormDataChanged += new EventHandler(HandleFormDataChanged);
            }
            this.pnMode.Controls.Add(m_ModeForm);
        }

        private void cbMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            ShowModeForm();
            OnFormDataChanged();
        }

        private void HandleFormDataChanged(object sender, EventArgs e)
        {
            OnFormDataChanged();
        }
        #endregion

        #region Layout
        private System.ComponentModel.IContainer components = null;
        protected System.Windows.Forms.Label label1;
        protected System.Windows.Forms.ComboBox cbMode;
        protected System.Windows.Forms.Panel pnMode;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.cbMode = new System.Windows.Forms.ComboBox();
            this.pnMode = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(83, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "Operation Mode";
            // 
            // cbMode
            // 
            this.cbMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMode.Location = new System.Drawing.Point(110, 6);
            this.cbMode.Name = "cbMode";
            this.cbMode.Size = new System.Drawing.Size(180, 20);
            this.cbMode.TabIndex = 1;
            this.cbMode.SelectedIndexChanged += new System.EventHandler(this.cbMode_SelectedIndexChanged);
            // 
            // pnMode
            // 
            this.pnMode.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pnMode.AutoScroll = true;
            this.pnMode.Location = new System.Drawing.Point(0, 32);
            this.pnMode.Name = "pnMode";
            this.pnMode.Size = new System.Drawing.Size(580, 330);
            this.pnMode.TabIndex = 2;
            // 
            // PortOperationConfigForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cbMode);
            this.Controls.Add(this.pnMode);
            this.Name = "PortOperationConfigForm";
            this.Size = new System.Drawing.Size(580, 362);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
