/*
 * Frame shown in the main panel for a device node or a port node: it holds the form that the
 * device gives for the node (the tab container of GetDeviceForm, or a port container) above the
 * Apply and Reset buttons. Edits of the held form are passed on through FormDataChanged, and the
 * device enables Apply (SetApplyEnabled) while any page holds changes. Apply asks the device to
 * check, save and send the pages (DeviceBase.ApplyFormData); Reset raises ResetFormData, on which
 * the device fills every page from its data again.
 */
using System;
using System.Windows.Forms;
using SelbeVex;

namespace ObdaTia
{
    public class DeviceBaseForm : ConfigDataBaseForm
    {
        #region Private fields
        /// <summary>
        /// Form held at the moment.
        /// </summary>
        private Control m_HeldForm;

        #region For Skin Support
        private static SelnoviaDataNode m_LanguageDataNode = null;
        private static SelnoviaDataNode m_LayoutDataNode = null;
        private static SelnoviaDataNode m_ResourceDataNode = null;
        #endregion
        #endregion

        #region Constructor
        public DeviceBaseForm()
            : this(null)
        {
        }

        public DeviceBaseForm(DeviceBase device)
            : base(device)
        {
            InitializeComponent();

            LoadDataNode("DeviceBaseForm");
        }

        public override SelnoviaDataNode LanguageDataNode { get { return m_LanguageDataNode; } set { m_LanguageDataNode = value; } }

        public override SelnoviaDataNode LayoutDataNode { get { return m_LayoutDataNode; } set { m_LayoutDataNode = value; } }

        public override SelnoviaDataNode ResourceDataNode { get { return m_ResourceDataNode; } set { m_ResourceDataNode = value; } }
        #endregion

        #region Events
        /// <summary>
        /// Raised by the Reset button.
        /// </summary>
        public event EventHandler ResetFormData;
        #endregion

        #region Public methods
        /// <summary>
        /// Shows the given form of the device in the frame.
        /// </summary>
        public void SetFormData(DeviceBase device, Control form)
        {
            m_Device = device;

            if (m_HeldForm != form)
            {
                ConfigDataBaseForm oldForm = m_HeldForm as ConfigDataBaseForm;
                if (oldForm != null)
                    oldForm.FormDataChanged -= HandleFormDataChanged;

                this.pnForm.Controls.Clear();
                m_HeldForm = form;

                if (m_HeldForm != null)
                {
                    ConfigDataBaseForm newForm = m_HeldForm as ConfigDataBaseForm;
                    if (newForm != null)
                        newForm.FormDataChanged += HandleFormDataChanged;

                    m_HeldForm.Dock = DockStyle.Fill;
                    this.pnForm.Controls.Add(m_HeldForm);
                }
            }

            bool locked = (m_Device != null && m_Device.FormLocked);
            this.btReset.Enabled = (m_HeldForm != null) && !locked;

            // The device decides whether Apply is enabled, from the state of all its pages.
            OnFormDataChanged();
        }

        /// <summary>
        /// Called by the device: Apply is enabled while any of its pages holds changes.
        /// </summary>
        public void SetApplyEnabled(bool enabled)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<bool>(SetApplyEnabled), enabled);
                return;
            }

            this.btApply.Enabled = enabled && (m_Device == null || !m_Device.FormLocked);
        }
        #endregion

        #region Private methods
        private void HandleFormDataChanged(object sender, EventArgs e)
        {
            OnFormDataChanged();
        }

        private void btApply_Click(object sender, EventArgs e)
        {
            if (m_Device == null)
                return;

            Cursor oldCursor = this.Cursor;
            this.btApply.Enabled = false;
            this.Cursor = Cursors.WaitCursor;
            try
            {
                m_Device.ApplyFormData();
            }
            catch (Exception ex)
            {
                SelnoviaLog.LogException(ex, ToString());
            }
            finally
            {
                this.Cursor = oldCursor;
                OnFormDataChanged();
            }
        }

        private void btReset_Click(object sender, EventArgs e)
        {
            if (ResetFormData != null)
            {
                ResetFormData(this, EventArgs.Empty);
            }
        }
        #endregion

        #region Layout
        private System.ComponentModel.IContainer components = null;
        protected System.Windows.Forms.Panel pnForm;
        protected System.Windows.Forms.Panel pnButtons;
        protected System.Windows.Forms.Button btApply;
        protected System.Windows.Forms.Button btReset;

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
            this.pnForm = new System.Windows.Forms.Panel();
            this.pnButtons = new System.Windows.Forms.Panel();
            this.btApply = new System.Windows.Forms.Button();
            this.btReset = new System.Windows.Forms.Button();
            this.pnButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnForm
            // 
            this.pnForm.AutoScroll = true;
            this.pnForm.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnForm.Location = new System.Drawing.Point(0, 0);
            this.pnForm.Name = "pnForm";
            this.pnForm.Size = new System.Drawing.Size(600, 410);
            this.pnForm.TabIndex = 0;
            // 
            // pnButtons
            // 
            this.pnButtons.Controls.Add(this.btApply);
            this.pnButtons.Controls.Add(this.btReset);
            this.pnButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnButtons.Location = new System.Drawing.Point(0, 410);
            this.pnButtons.Name = "pnButtons";
            this.pnButtons.Size = new System.Drawing.Size(600, 34);
            this.pnButtons.TabIndex = 1;
            // 
            // btApply
            // 
            this.btApply.Enabled = false;
            this.btApply.Location = new System.Drawing.Point(3, 5);
            this.btApply.Name = "btApply";
            this.btApply.Size = new System.Drawing.Size(90, 24);
            this.btApply.TabIndex = 0;
            this.btApply.Text = "Apply";
            this.btApply.UseVisualStyleBackColor = true;
            this.btApply.Click += new System.EventHandler(this.btApply_Click);
            // 
            // btReset
            // 
            this.btReset.Enabled = false;
            this.btReset.Location = new System.Drawing.Point(99, 5);
            this.btReset.Name = "btReset";
            this.btReset.Size = new System.Drawing.Size(90, 24);
            this.btReset.TabIndex = 1;
            this.btReset.Text = "Reset";
            this.btReset.UseVisualStyleBackColor = true;
            this.btReset.Click += new System.EventHandler(this.btReset_Click);
            // 
            // DeviceBaseForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.Controls.Add(this.pnForm);
            this.Controls.Add(this.pnButtons);
            this.Name = "DeviceBaseForm";
            this.Size = new System.Drawing.Size(600, 444);
            this.pnButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
