/*
 * Shows a progress dialog that worker code can drive from any thread. The caption, info and
 * message texts, the bar's range and value, and the single button's state are set through methods
 * that re-post themselves with BeginInvoke when called off the UI thread, so those updates are
 * queued rather than applied at once. The button acts as Cancel or OK depending on which localized
 * text it shows. A click or CloseForm raises OnUserCanceled or OnUserConfirmed to match, then
 * closes the form only if the button is enabled.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using SelbeVex;

namespace ObdaTia
{
    public partial class ProgressCountingForm : SelnoviaFormBase
    {
        /// <summary>
        /// Button texts are static, so all instances share them and every constructor overwrites
        /// them from the language data. CanCancel compares the button text with the first one to
        /// tell Cancel mode from OK mode.
        /// </summary>
        private static String m_btCancelText1 = "Cancel";
        private static String m_btCancelText2 = "OK";

        protected static SelnoviaDataNode m_LanguageDataNode = null;
        protected static SelnoviaDataNode m_LayoutDataNode = null;
        protected static SelnoviaDataNode m_ResourceDataNode = null;

        public ProgressCountingForm()
        {
            InitializeComponent();

            // Must run before the lookups below, because they read m_LanguageDataNode.
            LoadDataNode("ProgressCountingForm");
            
            m_btCancelText1 = m_LanguageDataNode["btCancelText1"].GetString(m_btCancelText1);
            m_btCancelText2 = m_LanguageDataNode["btCancelText2"].GetString(m_btCancelText2);
        }

        public override SelnoviaDataNode LanguageDataNode { get { return m_LanguageDataNode; } set { m_LanguageDataNode = value; } }

        public override SelnoviaDataNode LayoutDataNode { get { return m_LayoutDataNode; } set { m_LayoutDataNode = value; } }

        public override SelnoviaDataNode ResourceDataNode { get { return m_ResourceDataNode; } set { m_ResourceDataNode = value; } }

        public String Caption
        {
            get
            {
                return Text;
            }
            set
            {
                SetControl(this, new SetControlEventArgs(this, ControlAttributes.Text, value));
            }
        }

        /// <summary>
        /// Text and enabled changes all pass through here. Off the UI thread it re-posts itself via
        /// BeginInvoke and returns, so the caller carries on before the change lands, and a getter
        /// read right after may still see the old value.
        /// </summary>
        private void SetControl(object sender, SetControlEventArgs e)
        {
            if (e.Control.InvokeRequired)
            {
                e.Control.BeginInvoke(new SetControlEventHandler(SetControl), sender, e);
                return;
            }

            if (e.Attribute == ControlAttributes.Text)
                e.Control.Text = e.StringValue;

            if (e.Attribute == ControlAttributes.Enabled)
                e.Control.Enabled = e.BooleanValue;
        }

        public void SetCaption(String value)
        {
            SetControl(this, new SetControlEventArgs(this, ControlAttributes.Text, value));
        }

        public String Info
        {
            get
            {
                return lbInfo.Text;
            }
            set
            {
                SetInfo(value);
            }
        }

        public void SetInfo(String value)
        {
            SetControl(this, new SetControlEventArgs(lbInfo, ControlAttributes.Text, value));
        }

        public String Message
        {
            get
            {
                return lbMessage.Text;
            }
            set
            {
                SetMessage(value);
            }
        }

        public void SetMessage(String msg)
        {
            SetControl(this, new SetControlEventArgs(lbMessage, ControlAttributes.Text, msg));
        }

        delegate void ConfigProgressBarEventHandler(int max, int min, int step, ProgressBarStyle style);
        public void ConfigProgressBar(int max, int min, int step, ProgressBarStyle style)
        {
            if (progressBar1.InvokeRequired)
            {
                progressBar1.BeginInvoke(new ConfigProgressBarEventHandler(ConfigProgressBar), max, min, step, style);
                return;
            }

            progressBar1.Maximum = max;
            progressBar1.Minimum = min;
            progressBar1.Step = step;
            progressBar1.Style = style;
        }

        delegate void UpdateProgressBarEventHandler(int value);
        public void UpdateProgressBar(int value)
        {
            if (progressBar1.InvokeRequired)
            {
                progressBar1.BeginInvoke(new UpdateProgressBarEventHandler(UpdateProgressBar), value);
                return;
            }

            // Clamps into the configured range, because ProgressBar.Value throws outside
            // Minimum..Maximum. With a range of 0 to 100, 150 becomes 100 and -5 becomes 0.
            if (value > progressBar1.Maximum)
            {
                progressBar1.Value = progressBar1.Maximum;
            }
            else if (value < progressBar1.Minimum)
            {
                progressBar1.Value = progressBar1.Minimum;
            }
            else
            {
                progressBar1.Value = value;
            }
        }

        /// <summary>
        /// Mirrors the button's Enabled state, and the setter is asynchronous off the UI thread. A
        /// false value also keeps the form open after a click or CloseForm.
        /// </summary>
        public Boolean CanClose
        {
            get
            {
                return btCancel.Enabled;
            }
            set
            {
                SetControl(btCancel, new SetControlEventArgs(btCancel, ControlAttributes.Enabled, value));
            }
        }

        public Boolean CanCancel
        {
            get
            {
                // True while the button shows the first text (Cancel mode), false while it shows
                // anything else, such as the OK text.
                return btCancel.Text.CompareTo(m_btCancelText1) == 0;
            }
            set
            {
                SetCanCancel(value);
            }
        }

        public void SetCanCancel(Boolean value)
        {
            OnSetCanCancel(this, new ResultEventArgs(value));
        }

        protected virtual void OnSetCanCancel(object sender, ResultEventArgs e)
        {
            if (btCancel.InvokeRequired)
            {
                btCancel.BeginInvoke(new ResultEventHandler(OnSetCanCancel), sender, e);
                return;
            }

            // True puts the button in Cancel mode and false in OK mode, which decides which event
            // a click raises.
            btCancel.Text = (e.Result ? m_btCancelText1 : m_btCancelText2);
        }

        public event EventHandler OnUserCanceled;
        public event EventHandler OnUserConfirmed;
        /// <summary>
        /// The event is chosen from the button's mode at click time, and handlers run before the
        /// enabled check. A handler that sets CanClose to false therefore keeps the dialog open.
        /// </summary>
        private void btCancel_Click(object sender, EventArgs e)
        {
            if (CanCancel)
            {
                if (OnUserCanceled != null)
                    OnUserCanceled(this, e);
            }
            else
            {
                if (OnUserConfirmed != null)
                    OnUserConfirmed(this, e);
            }

            if (CanClose)
            {
                Close();
            }
        }

        /// <summary>
        /// Does what a click does, but can be called from any thread. Off the UI thread it only
        /// queues itself, and handlers receive null EventArgs rather than EventArgs.Empty.
        /// </summary>
        public void CloseForm()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new NoArgsEventHandler(CloseForm));
                return;
            }

            if (CanCancel)
            {
                if (OnUserCanceled != null)
                    OnUserCanceled(this, null);
            }
            else
            {
                if (OnUserConfirmed != null)
                    OnUserConfirmed(this, null);
            }

            if (CanClose)
            {
                Close();
            }
        }
    }
}
