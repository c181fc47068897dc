/*
 * Shows a wireless interface's settings on three tabs, Basic, Authentication and Advanced. Each
 * tab is backed by a child form that is created the first time the tab is selected, using the
 * wireless info stored by SetFormData. Reset, update and dirty checks go to whichever child forms
 * exist and then to the base container, which also handles every other tab. Site-survey requests
 * from the Basic form are passed upward through RequestSiteSurvey, and the refreshed access point
 * list comes back down through OnSiteSurveyListRefreshed.
 */
using System;
using System.Windows.Forms;
using SelbeVex;
using JALBEBEXConfigBase;
using JALBEBEXConfigNew;

namespace ObdaTia
{
    public partial class SingleWlanConfigContainerForm : SingleEthernetConfigContainerForm
    {
        /// <summary>
        /// The three child forms receive this reference when they are created, so replacing it
        /// later through SetFormData does not reach forms already built.
        /// </summary>
        protected WirelessInfoV2 m_WirelessInfo;

        /// <summary>
        /// Each form stays null until its tab is first shown; the forwarding members below skip the
        /// null ones.
        /// </summary>
        protected WirelessInfoConfigForm m_WlanBasicForm;
        protected WirelessAuthenticationConfigForm m_WlanAuthenticationForm;
        protected WirelessAdvancedConfigForm m_WlanAdvancedForm;

        public SingleWlanConfigContainerForm()
            : this(null)
        {

        }
        public SingleWlanConfigContainerForm(DeviceBase device)
            : base(device)
        {
            this.InitializeComponent();

            this.LoadDataNode("SingleWlanConfigContainerForm");
        }
        /// <summary>
        /// These private statics belong to this class alone, so all wireless containers share one
        /// set of nodes, and the overrides below return them instead of any inherited ones.
        /// </summary>
        private static SelnoviaDataNode m_LanguageDataNode;
        private static SelnoviaDataNode m_LayoutDataNode;
        private static SelnoviaDataNode m_ResourceDataNode;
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

        /// <summary>
        /// Only forms that have been created are reset, since a tab never opened holds no edits;
        /// the base reset then covers the inherited tabs.
        /// </summary>
        public override void OnResetFormData()
        {
            if (m_WlanBasicForm != null)
            {
                m_WlanBasicForm.OnResetFormData();
            }
            if (m_WlanAuthenticationForm != null)
            {
                m_WlanAuthenticationForm.OnResetFormData();
            }
            if (m_WlanAdvancedForm != null)
            {
                m_WlanAdvancedForm.OnResetFormData();
            }
            base.OnResetFormData();
        }

        /// <summary>
        /// Unopened tabs have no form, so they add nothing to the update.
        /// </summary>
        public override void UpdateConfigData()
        {
            if (m_WlanBasicForm != null)
            {
                m_WlanBasicForm.UpdateConfigData();
            }
            if (m_WlanAuthenticationForm != null)
            {
                m_WlanAuthenticationForm.UpdateConfigData();
            }
            if (m_WlanAdvancedForm != null)
            {
                m_WlanAdvancedForm.UpdateConfigData();
            }
            base.UpdateConfigData();
        }

        /// <summary>
        /// Returns true at the first dirty child and skips the rest; the base decides only when no
        /// created child is dirty. Example: Basic clean and Authentication dirty gives true without
        /// checking Advanced.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                if (m_WlanBasicForm != null)
                {
                    if (m_WlanBasicForm.IsDirty)
                    {
                        return true;
                    }
                }
                if (m_WlanAuthenticationForm != null)
                {
                    if (m_WlanAuthenticationForm.IsDirty)
                    {
                        return true;
                    }
                }
                if (m_WlanAdvancedForm != null)
                {
                    if (m_WlanAdvancedForm.IsDirty)
                    {
                        return true;
                    }
                }
                return base.IsDirty;
            }
        }

        /// <summary>
        /// Only the wireless info is kept. Call this before a wireless tab is first shown, because
        /// each child form takes the reference when it is created.
        /// </summary>
        public void SetFormData(SysInfoV2 sysInfo, WirelessInfoV2 wirelessInfo, int index)
        {
            m_WirelessInfo = wirelessInfo;
        }

        public event NumericEventHandler RequestSiteSurvey;

        /// <summary>
        /// Raises the Basic form's request again with this container as sender and the same
        /// argument.
        /// </summary>
        protected void HandleRequestSiteSurvey(object sender, NumericEventArgs e)
        {
            if (RequestSiteSurvey != null)
            {
                RequestSiteSurvey(this, e);
            }
        }

        /// <summary>
        /// Expects the Basic form to exist; this holds after a site-survey request, since only that
        /// form raises one.
        /// </summary>
        public void OnSiteSurveyListRefreshed(AccessPointListInfoV2 ApListInfo)
        {
            m_WlanBasicForm.OnSiteSurveyListRefreshed(ApListInfo);
        }

        /// <summary>
        /// A wireless tab builds its form on its first selection and is left as it is on later
        /// ones, and the early returns just end the handler. Any other tab goes to the base
        /// handler.
        /// </summary>
        protected override void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.tabControl1.SelectedTab == this.tpWlanBasic)
            {
                if (m_WlanBasicForm == null)
                {
                    m_WlanBasicForm = new WirelessInfoConfigForm(m_Device);
                    // The form is filled before it is added and before its events are hooked, so
                    // its setup runs before the container listens.
                    m_WlanBasicForm.SetFormData(m_WirelessInfo, 0);
                    tpWlanBasic.Controls.Add(m_WlanBasicForm);
                    m_WlanBasicForm.FormDataChanged += new EventHandler(HandleFormDataChanged);
                    m_WlanBasicForm.RefreshSiteSurvey += new NumericEventHandler(HandleRequestSiteSurvey);
                    return;
                }
            }
            else if (this.tabControl1.SelectedTab == this.tpWlanAuthentication)
            {
                if (m_WlanAuthenticationForm == null)
                {
                    m_WlanAuthenticationForm = new WirelessAuthenticationConfigForm(m_Device);
                    m_WlanAuthenticationForm.SetFormData(m_WirelessInfo);
                    tpWlanAuthentication.Controls.Add(m_WlanAuthenticationForm);
                    m_WlanAuthenticationForm.FormDataChanged += new EventHandler(HandleFormDataChanged);
                    return;
                }
            }
            else if (this.tabControl1.SelectedTab == this.tpWlanAdvanced)
            {
                if (m_WlanAdvancedForm == null)
                {
                    m_WlanAdvancedForm = new WirelessAdvancedConfigForm(m_Device);
                    m_WlanAdvancedForm.SetFormData(m_WirelessInfo);
                    tpWlanAdvanced.Controls.Add(m_WlanAdvancedForm);
                    m_WlanAdvancedForm.FormDataChanged += new EventHandler(HandleFormDataChanged);
                    return;
                }
            }
            else
            {
                base.tabControl1_SelectedIndexChanged(sender, e);
            }
        }
    }
}
