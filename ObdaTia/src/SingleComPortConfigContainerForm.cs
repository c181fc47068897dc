/*
 * Shows one COM port's settings as tabs whose pages are filled only when needed. AddTabPage
 * creates empty captioned pages. SetFormData records the port index and fills the selected page,
 * and each later tab switch asks the device for the form that matches the tab caption. Changes in
 * a child form are passed on as this form's own change notice, and Apply All raises ApplyAllPort
 * once the user confirms.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using SelbeVex;
using JALBEBEXConfigBase;


namespace ObdaTia
{
    public partial class SingleComPortConfigContainerForm : ConfigDataBaseForm
    {

        public SingleComPortConfigContainerForm()
            :this(null)
        {
        }

        
        /// <summary>
        /// Default prompt text; the constructor passes it to GetString as the fallback for the
        /// language node's entry.
        /// </summary>
        protected string m_MsgApplyAll = "The setting in current port will apply to all the other ports. Are you sure?";

        
        protected string m_TitleApplyAll ="Apply all ports";

        
        public SingleComPortConfigContainerForm(DeviceBase device)
            :base(device)
        {
            this.InitializeComponent();
            // The data node has to be loaded before the two prompt strings are read from
            // m_LanguageDataNode.
            this.LoadDataNode("SingleComPortConfigContainerForm");

            m_MsgApplyAll = m_LanguageDataNode["m_MsgApplyAll"].GetString(m_MsgApplyAll);
            m_TitleApplyAll = m_LanguageDataNode["m_TitleApplyAll"].GetString(m_TitleApplyAll);
           

        }
        
        /// <summary>
        /// Set by SetFormData; it is passed to the device for each tab's form and carried in the
        /// ApplyAllPort event.
        /// </summary>
        private int m_PortIndex;

        
        /// <summary>
        /// Static, so every instance shares one language, layout and resource node through the
        /// property overrides below.
        /// </summary>
        protected static SelnoviaDataNode m_LanguageDataNode;
        
        protected static SelnoviaDataNode m_LayoutDataNode;
        
        protected static SelnoviaDataNode m_ResourceDataNode;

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
        /// Add the tab pages first, because the direct handler call reads the selected tab to build
        /// its form for portID. A device with one port has nothing to copy to, so Apply All is
        /// disabled.
        /// </summary>
        public void SetFormData(int portID)
        {
            m_PortIndex = portID;

            if (m_Device.ComPortAmount == 1)
            {
                btnApplyAll.Enabled = false;
            }
            this.tabControl1_SelectedIndexChanged(this, new EventArgs());
        }
        

        public void AddTabPage(string caption)
        {
            TabPage tabPage = new TabPage(caption);
            tabPage.AutoScroll = true;
            this.tabControl1.TabPages.Add(tabPage);
        }

        protected virtual void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A page that already holds controls was built earlier, so each tab asks the device
            // for its form only once.
            if (this.tabControl1.SelectedTab.Controls.Count > 0) return;
            ConfigDataBaseForm _configForm = m_Device.GetComPortFormTabPage(this.tabControl1.SelectedTab.Text, m_PortIndex);
            _configForm.FormDataChanged += new EventHandler(HandleFormDataChanged);
            this.tabControl1.SelectedTab.Controls.Add(_configForm);
        }

        private void HandleFormDataChanged(object sender, EventArgs e)
        {
            OnFormDataChanged();
        }


        /// <summary>
        /// Only the current port index is sent; copying the settings is left to ApplyAllPort
        /// subscribers, and nothing is raised on No.
        /// </summary>
        private void btnApplyAll_Click(object sender, EventArgs e)
        {
           if (MessageBox.Show(m_MsgApplyAll, m_TitleApplyAll, MessageBoxButtons.YesNo) == DialogResult.Yes)
           {
               if (ApplyAllPort != null)
               {
                   ApplyAllPort(this, new NumericEventArgs(m_PortIndex));
               }
           }
        }

        public event NumericEventHandler ApplyAllPort;


    }
}
