/*
 * Hosts per-port configuration pages in a tab control and builds each page's content only when it
 * is first needed. Callers add named tabs, then SetFormData stores the port index and loads the
 * selected tab. The first time a tab is shown, m_Device supplies a ConfigDataBaseForm for that
 * tab's caption and port index. That form's FormDataChanged is forwarded through
 * OnFormDataChanged, so edits on any page reach this container.
 */
using System;
using System.Windows.Forms;
using SelbeVex;

namespace ObdaTia
{
    public partial class SingleEthernetConfigContainerForm : ConfigDataBaseForm
    {
        private static SelnoviaDataNode m_LanguageDataNode = null;
        private static SelnoviaDataNode m_LayoutDataNode = null;
        private static SelnoviaDataNode m_ResourceDataNode = null;

        public SingleEthernetConfigContainerForm()
            : this(null)
        {
        }

        public SingleEthernetConfigContainerForm(DeviceBase device)
            : base(device)
        {
            InitializeComponent();

            LoadDataNode("SingleEthernetConfigContainerForm");
        }

        public override SelnoviaDataNode LanguageDataNode { get { return m_LanguageDataNode; } set { m_LanguageDataNode = value; } }

        public override SelnoviaDataNode LayoutDataNode { get { return m_LayoutDataNode; } set { m_LayoutDataNode = value; } }

        public override SelnoviaDataNode ResourceDataNode { get { return m_ResourceDataNode; } set { m_ResourceDataNode = value; } }

        /// <summary>
        /// Stays -1 until SetFormData runs, so any tab selected before then is built with -1.
        /// </summary>
        protected int m_PortIndex = -1;
        public void SetFormData(int index)
        {
            m_PortIndex = index;
            tabControl1_SelectedIndexChanged(this, EventArgs.Empty);
        }

        public void AddTabPage(String caption)
        {
            TabPage tp = new TabPage(caption);
            tp.AutoScroll = true;
            tabControl1.TabPages.Add(tp);
        }

        protected virtual void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Pages that already hold a control are left alone, so each page is built and
            // subscribed once. A selected tab must exist when this runs.
            if (tabControl1.SelectedTab.Controls.Count > 0) return;

            ConfigDataBaseForm cf = m_Device.GetEthPortFormTabPage(tabControl1.SelectedTab.Text, m_PortIndex);
            cf.FormDataChanged += new EventHandler(HandleFormDataChanged);
            tabControl1.SelectedTab.Controls.Add(cf);
        }

        protected void HandleFormDataChanged(object sender, EventArgs e)
        {
            OnFormDataChanged();
        }
    }
}
