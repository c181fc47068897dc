/*
 * Base of every configuration page of a device (the tab pages of DeviceConfigForm and of the port
 * containers). A page edits one or more ConfigDataBase objects: SetFormData in the subclass stores
 * them, OnResetFormData copies them into the controls, UpdateConfigData writes the controls back,
 * IsDirty compares the two and CheckUserInputValidate/FocusOnInvalidControl guard the entry before
 * the device sends the data. Every edit reports itself through FormDataChanged, and a page follows
 * the data it subscribed with SubscribeConfigDataChange: when the device reads new data into such
 * an object, the page shows it again.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using SelbeVex;
using JALBEBEXConfigBase;

namespace ObdaTia
{
    public class ConfigDataBaseForm : SelnoviaUserControlBase
    {
        #region Fields
        /// <summary>
        /// Device the page belongs to; null for a page built without one (the language dump builds
        /// every page with a null device), so constructors must not use it.
        /// </summary>
        protected DeviceBase m_Device;

        /// <summary>
        /// Data objects this page follows through their DataUpdated event.
        /// </summary>
        private ArrayList m_SubscribedConfigData = new ArrayList();

        /// <summary>
        /// Text of each masked entry of the page as OnResetFormData last showed it from the data.
        /// </summary>
        private Hashtable m_ShownTexts = new Hashtable();

        private System.ComponentModel.IContainer components = null;
        #endregion

        #region Constructors
        public ConfigDataBaseForm()
            : this(null)
        {
        }

        public ConfigDataBaseForm(DeviceBase device)
        {
            m_Device = device;

            InitializeComponent();
        }
        #endregion

        #region Events
        /// <summary>
        /// Raised on every edit of the page and after the page was filled again from its data.
        /// </summary>
        public event EventHandler FormDataChanged;

        protected void OnFormDataChanged()
        {
            if (FormDataChanged != null)
            {
                FormDataChanged(this, EventArgs.Empty);
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// True while the controls hold values that differ from the data.
        /// </summary>
        public virtual bool IsDirty
        {
            get { return false; }
        }
        #endregion

        #region Virtual methods
        /// <summary>
        /// Copies the data into the controls. Subclasses fill their controls and then call this,
        /// which tells the listeners that the page changed (it is clean again).
        /// </summary>
        public virtual void OnResetFormData()
        {
            RememberShownTexts();
            OnFormDataChanged();
        }

        /// <summary>
        /// Takes the text each masked entry shows now as the one shown from the data. Pages that
        /// fill their controls without the OnResetFormData of this class call it themselves.
        /// </summary>
        protected void RememberShownTexts()
        {
            m_ShownTexts.Clear();
            RememberShownTexts(this);
        }

        /// <summary>
        /// Writes the controls back into the data.
        /// </summary>
        public virtual void UpdateConfigData()
        {
        }

        /// <summary>
        /// Checks the entries before UpdateConfigData; false when one of them is not valid. The
        /// base checks every masked entry of the page that is in use (shown and enabled) and that
        /// the user changed against its mask: an empty one passes only where it allows no value.
        /// </summary>
        public virtual bool CheckUserInputValidate()
        {
            return FindInvalidEntry(this) == null;
        }

        /// <summary>
        /// Moves the focus to the entry that CheckUserInputValidate refused.
        /// </summary>
        public virtual void FocusOnInvalidControl()
        {
            SelbeVex.MaskedTextBox entry = FindInvalidEntry(this);
            if (entry != null)
            {
                BringForward(entry);
                entry.Focus();
            }
        }

        /// <summary>
        /// Selects every tab page that holds the control, so that it shows.
        /// </summary>
        public static void BringForward(Control control)
        {
            for (Control parent = control; parent != null; parent = parent.Parent)
            {
                TabPage page = parent as TabPage;
                if (page != null && page.Parent is TabControl)
                {
                    ((TabControl)page.Parent).SelectedTab = page;
                }
            }
        }

        /// <summary>
        /// Disables the page (the device is locked by another host).
        /// </summary>
        public virtual void LockForm()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new NoArgsEventHandler(this.LockForm));
                return;
            }

            foreach (Control control in this.Controls)
            {
                control.Enabled = false;
            }
        }

        public virtual void UnlockForm()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new NoArgsEventHandler(this.UnlockForm));
                return;
            }

            foreach (Control control in this.Controls)
            {
                control.Enabled = true;
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// First masked entry of this page below parent that the user changed and that does not
        /// hold a valid value. While the page itself is not shown (its tab is not selected) every
        /// entry reports itself hidden, so then only the enabled state counts; an entry hidden by
        /// the page keeps the text it was shown with.
        /// </summary>
        private SelbeVex.MaskedTextBox FindInvalidEntry(Control parent)
        {
            foreach (Control control in parent.Controls)
            {
                // A page held inside this one checks its own entries.
                if (!control.Enabled || (this.Visible && !control.Visible) || control is ConfigDataBaseForm)
                {
                    continue;
                }

                SelbeVex.MaskedTextBox entry = control as SelbeVex.MaskedTextBox;
                if (entry != null)
                {
                    bool changed = !m_ShownTexts.ContainsKey(entry) || (string)m_ShownTexts[entry] != entry.Text;
                    bool valid = (entry.Text.Length == 0) ? entry.AllowNullValue : entry.IsValid();
                    if (changed && !valid)
                    {
                        return entry;
                    }
                }
                else
                {
                    entry = FindInvalidEntry(control);
                    if (entry != null)
                    {
                        return entry;
                    }
                }
            }
            return null;
        }

        private void RememberShownTexts(Control parent)
        {
            foreach (Control control in parent.Controls)
            {
                if (control is SelbeVex.MaskedTextBox)
                {
                    m_ShownTexts[control] = control.Text;
                }
                else if (!(control is ConfigDataBaseForm))
                {
                    RememberShownTexts(control);
                }
            }
        }
        #endregion

        #region Data change subscription
        /// <summary>
        /// Shows the data again whenever the device has read new values into it.
        /// </summary>
        protected void SubscribeConfigDataChange(ConfigDataBase configData)
        {
            if (configData == null || m_SubscribedConfigData.Contains(configData))
            {
                return;
            }

            configData.DataUpdated += HandleConfigDataUpdated;
            m_SubscribedConfigData.Add(configData);
        }

        private void HandleConfigDataUpdated(object sender, EventArgs e)
        {
            if (this.IsDisposed)
            {
                return;
            }

            // The data is read on the device's thread; the controls belong to the UI thread.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new EventHandler(HandleConfigDataUpdated), sender, e);
                return;
            }

            try
            {
                OnResetFormData();
            }
            catch (Exception ex)
            {
                SelnoviaLog.LogException(ex, ToString());
            }
        }
        #endregion

        #region Layout
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (ConfigDataBase configData in m_SubscribedConfigData)
                {
                    configData.DataUpdated -= HandleConfigDataUpdated;
                }
                m_SubscribedConfigData.Clear();

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ConfigDataBaseForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.Name = "ConfigDataBaseForm";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
