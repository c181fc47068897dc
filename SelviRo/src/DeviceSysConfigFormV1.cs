/*
 * Edits a device's system name and description and shows its firmware version. SetFormData stores
 * the SysInfoV1 block and fills the controls. UpdateConfigData copies edited text back into the
 * block and refreshes the controls. IsDirty compares the text boxes with the block. Each reset
 * also locks or unlocks the form from the device's FormLocked flag.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ObdaTia;
using JALBEBEXConfigOld;
using JALBEBEXConfigBase;

namespace SelviRo
{
    public class DeviceSysConfigFormV1 : DeviceSysConfigForm
    {
        private SysInfoV1 m_SysInfo;

        private System.ComponentModel.IContainer components = null;

        public DeviceSysConfigFormV1()
            : this(null)
        {

        }

        public DeviceSysConfigFormV1(DeviceBase device)
            : base(device)
        {
            InitializeComponent();
        }

        /// <summary>
        /// This must be called before OnResetFormData, UpdateConfigData or IsDirty, because each of
        /// them reads m_SysInfo.
        /// </summary>
        public void SetFormData(SysInfoV1 sysInfo)
        {
            m_SysInfo = sysInfo;

            OnResetFormData();
        }

        #region Implementation of abstract methods in ObdaTia.ConfigDataBaseForm
        public override void OnResetFormData()
        {
            // The version is formatted as major.minor with a two-digit minor, so 2 and 7 give
            // "2.07".
            tbFWVersion.Text = m_SysInfo.wFWVMajor.ToString() + "." + m_SysInfo.wFWVMinor.ToString("d2");

            tbName.Text = m_SysInfo.Name;
            // Removing the handler before adding it keeps exactly one subscription however many
            // times the reset runs.
            tbName.TextChanged -= HandleFormDataChanged;
            tbName.TextChanged += HandleFormDataChanged;

            tbDesc.Text = m_SysInfo.Description;
            tbDesc.TextChanged -= HandleFormDataChanged;
            tbDesc.TextChanged += HandleFormDataChanged;
 
            // We will lock form automatically if the device is locked.
            if (m_Device.FormLocked)
                LockForm();
            else
                UnlockForm();
        }

        public override void UpdateConfigData()
        {
            // Only fields whose text actually differs are written back.
            if (m_SysInfo.Name != tbName.Text)
                m_SysInfo.Name = tbName.Text;

            if (m_SysInfo.Description != tbDesc.Text)
                m_SysInfo.Description = tbDesc.Text;

            // Refreshing after the write-back shows the stored values again and reapplies the lock
            // state.
            OnResetFormData();
        }

        public override bool IsDirty
        {
            get
            {
                // Any case-sensitive difference in either box counts as an unsaved edit.
                if (tbName.Text != m_SysInfo.Name
                    || tbDesc.Text != m_SysInfo.Description
                )
                    return true;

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

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // DeviceSysConfigFormV1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.Name = "DeviceSysConfigFormV1";
            this.Size = new System.Drawing.Size(245, 269);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
