/*
 * Hosts the settings for one port: a mode selector, the data and command listen ports, and a
 * swappable pair of sub-forms for the chosen mode. Selecting data or control mode creates that
 * mode's detail form and a PortUsdgModeBasicConfigForm on first use, and places them in groupBox2
 * and groupBox3. The forms for the other mode stay alive, so reset, save, validation and dirty
 * checks are forwarded to every sub-form created so far. SetFormData must run first, because it
 * picks the port's entries from the four shared info lists that the rest of the code reads and
 * writes. Command-port edits go out through CommandPortChanged and can be received back through
 * SetCommandPort.
 */
using System;
using System.ComponentModel;
using System.Text;
using JALBEBEXConfigBase;
using ObdaTia;
using System.Windows.Forms;
using SelbeVex;
using JALBEBEXConfigNew;

namespace ObdaTia
{
    public class PortUsdgModeConfigForm : ConfigDataBaseForm
    {
        private IContainer components;
        protected Label label1;
        protected ComboBox comboBox1;
        protected GroupBox groupBox1;
        protected TextBox tbCommandListenPort;
        protected Label label3;
        protected TextBox tbDataListenPort;
        protected Label label2;
        protected GroupBox groupBox2;
        protected GroupBox groupBox3;
        private Panel panel1;

        /// <summary>
        /// Raised with the parsed command port whenever tbCommandListenPort's text changes, unless
        /// the change came from SetCommandPort.
        /// </summary>
        public event NumericEventHandler CommandPortChanged;
        /// <summary>
        /// Forwarded from the data-mode detail form through HandleUsdgScanEvent.
        /// </summary>
        public event UsdgAutoScanEventHandler UsdgScanEvent;

        /// <summary>
        /// These texts are static, so the translations loaded by one instance's constructor stay in
        /// place for every later instance.
        /// </summary>
        static string m_Message1 = "Data Mode";
        static string m_Message2 = "Control Mode";
        static string m_Message3 = "Data Mode Configuration";
        static string m_Message4 = "Control Mode Configuration";

        int m_PortIndex;
        PortBaseInfoV2 m_PortInfos;
        PortVComInfoV2 m_VComInfos;
        PortControlModeInfoV2 m_ControlModeInfos;
        PortDataModeInfoV2 m_DataModeInfos;

        SinglePortBaseInfoV2 m_ActivePortBaseInfo;
        SinglePortVComInfoV2 m_ActiveVComInfo;
        SinglePortDataModeInfoV2 m_ActiveDataModeInfo;
        SinglePortControlModeInfoV2 m_ActiveControlModeInfo;

        /// <summary>
        /// comboBox1_SelectedIndexChanged creates these four sub-forms lazily and keeps each once
        /// it exists. There are two separate basic forms: one bound to data-mode info and one to
        /// control-mode info.
        /// </summary>
        PortDataModeConfigForm m_PortDataModeConfigForm = null;
        PortUsdgModeBasicConfigForm m_PortDataModeBasicConfigForm = null;
        PortControlModeConfigForm m_PortControlModeConfigForm = null;
        PortUsdgModeBasicConfigForm m_PortControlModeBasicConfigForm = null;

        protected static SelnoviaDataNode m_LanguageDataNode = null;
        protected static SelnoviaDataNode m_LayoutDataNode = null;
        protected static SelnoviaDataNode m_ResourceDataNode = null;

        /// <summary>
        /// Set by SetCommandPort while it writes the text box, so the TextChanged handler does not
        /// raise CommandPortChanged again.
        /// </summary>
        bool m_StoptbCommandPortEvent;

        public PortUsdgModeConfigForm()
        {
            InitializeComponent();
        }

        public PortUsdgModeConfigForm(DeviceBase device)
            : base(device)
        {
            InitializeComponent();

            LoadDataNode("PortUsdgModeConfigForm");

            // Each message is looked up in the language node, with its current text passed along.
            // The combo items must be added in this order, because index 0 means data mode and
            // index 1 means control mode everywhere below.
            m_Message1 = m_LanguageDataNode["Message1"].GetString(m_Message1);
            m_Message2 = m_LanguageDataNode["Message2"].GetString(m_Message2);
            m_Message3 = m_LanguageDataNode["Message3"].GetString(m_Message3);
            m_Message4 = m_LanguageDataNode["Message4"].GetString(m_Message4);

            (comboBox1.Items).Clear();
            comboBox1.Items.Add(m_Message1);
            comboBox1.Items.Add(m_Message2);
        }

        public override SelnoviaDataNode LanguageDataNode
        { 
            get { return m_LanguageDataNode; }
            set { m_LanguageDataNode = value; }
        }

        public override SelnoviaDataNode LayoutDataNode 
        {
            get { return m_LayoutDataNode; }
            set { m_LayoutDataNode = value; }
        }

        public override SelnoviaDataNode ResourceDataNode 
        {
            get { return m_ResourceDataNode; }
            set { m_ResourceDataNode = value; }
        }

        virtual protected void OnCommandPortChanged(ushort port)
        {
            if (CommandPortChanged != null)
            {
                CommandPortChanged(this, new NumericEventArgs(port));
            }
        }

        /// <summary>
        /// Needs SetFormData to have set the active entries. Both listen ports come from the
        /// data-mode entry, whatever the mode. Any UsdgMode other than DATA selects control mode,
        /// index 1.
        /// </summary>
        public override void OnResetFormData()
        {
            tbDataListenPort.Text = m_ActiveDataModeInfo.DataPort.ToString();
            tbCommandListenPort.Text = m_ActiveDataModeInfo.ATPort.ToString();

            if (m_ActivePortBaseInfo.UsdgMode == (ushort)EnumUsdgMode.DATA)
            {
                comboBox1.SelectedIndex = 0;
            }
            else
            {
                comboBox1.SelectedIndex = 1;
            }

            // Assigning the same SelectedIndex raises no event, so the handler is called directly
            // to make sure the matching sub-forms exist and are shown. A new sub-form loads itself
            // in its own SetFormData. The calls below then reset every sub-form created so far,
            // including those of the mode not on display.
            comboBox1_SelectedIndexChanged(this, System.EventArgs.Empty);

            if (m_PortDataModeBasicConfigForm != null)
            {
                m_PortDataModeBasicConfigForm.OnResetFormData();
            }
            if (m_PortDataModeConfigForm != null)
            {
                m_PortDataModeConfigForm.OnResetFormData();
            }
            if (m_PortControlModeBasicConfigForm != null)
            {
                m_PortControlModeBasicConfigForm.OnResetFormData();
            }
            if (m_PortControlModeConfigForm != null)
            {
                m_PortControlModeConfigForm.OnResetFormData();
            }
            base.OnResetFormData();
        }

        /// <summary>
        /// Index 0 saves DATA and index 1 saves IPMDM; the mode is written only when it differs.
        /// </summary>
        public override void UpdateConfigData()
        {
            switch (comboBox1.SelectedIndex)
            {
                case 0:
                    if (m_ActivePortBaseInfo.UsdgMode != (ushort)EnumUsdgMode.DATA)
                    {
                        m_ActivePortBaseInfo.UsdgMode = (ushort)EnumUsdgMode.DATA;
                    }
                    break;
                case 1:
                    if (m_ActivePortBaseInfo.UsdgMode != (ushort)EnumUsdgMode.IPMDM)
                    {
                        m_ActivePortBaseInfo.UsdgMode = (ushort)EnumUsdgMode.IPMDM;
                    }
                    break;
                default:
                    break;
            }

            // Text is compared with the stored number as strings, so "080" against a stored 80
            // counts as a change and is saved as 80. ushort.Parse throws on text such as "" or
            // "70000"; CheckUserInputValidate rejects such text.
            if (tbDataListenPort.Text.CompareTo(m_ActiveDataModeInfo.DataPort.ToString()) != 0)
            {
                m_ActiveDataModeInfo.DataPort = ushort.Parse(tbDataListenPort.Text);
            }
            if (tbCommandListenPort.Text.CompareTo(m_ActiveDataModeInfo.ATPort.ToString()) != 0)
            {
                m_ActiveDataModeInfo.ATPort = ushort.Parse(tbCommandListenPort.Text);
            }

            // The sub-forms of both modes are saved if they exist, not only the one on display.
            if (m_PortDataModeBasicConfigForm != null)
            {
                m_PortDataModeBasicConfigForm.UpdateConfigData();
            }
            if (m_PortDataModeConfigForm != null)
            {
                m_PortDataModeConfigForm.UpdateConfigData();
            }
            if (m_PortControlModeBasicConfigForm != null)
            {
                m_PortControlModeBasicConfigForm.UpdateConfigData();
            }
            if (m_PortControlModeConfigForm != null)
            {
                m_PortControlModeConfigForm.UpdateConfigData();
            }
        }

        /// <summary>
        /// Off the UI thread, the call is queued with BeginInvoke and returns at once, so the
        /// controls are disabled later on the UI thread.
        /// </summary>
        public override void LockForm()
        {
            if (InvokeRequired)
            {
                this.BeginInvoke(new NoArgsEventHandler(LockForm));
                return;
            }

            comboBox1.Enabled = false;
            groupBox1.Enabled = false;
            groupBox2.Enabled = false;
            groupBox3.Enabled = false;
        }

        public override void UnlockForm()
        {
            if (InvokeRequired)
            {
                this.BeginInvoke(new NoArgsEventHandler(UnlockForm));
                return;
            }

            comboBox1.Enabled = true;
            groupBox1.Enabled = true;
            groupBox2.Enabled = true;
            groupBox3.Enabled = true;
        }

        /// <summary>
        /// The same port variable is reused; only whether each text parses as a ushort matters, so
        /// 0 passes and 65536 fails.
        /// </summary>
        public override bool CheckUserInputValidate()
        {
            ushort port;
            if (!ushort.TryParse(tbDataListenPort.Text, out port) || !ushort.TryParse(tbCommandListenPort.Text, out port))
            {
                return false;
            }

            if (m_PortDataModeBasicConfigForm != null && m_PortDataModeBasicConfigForm.CheckUserInputValidate() == false)
            {
                return false;
            }

            if (m_PortDataModeConfigForm != null && m_PortDataModeConfigForm.CheckUserInputValidate() == false)
            {
                return false;
            }

            if (m_PortControlModeConfigForm != null && m_PortControlModeBasicConfigForm.CheckUserInputValidate() == false)
            {
                return false;
            }

            if (m_PortControlModeConfigForm != null && m_PortControlModeConfigForm.CheckUserInputValidate() == false)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The checks run in the same order as in CheckUserInputValidate, and the first failure
        /// gets focus; nothing happens if all of them pass.
        /// </summary>
        public override void FocusOnInvalidControl()
        {
            ushort port;
            if (!ushort.TryParse(tbDataListenPort.Text, out port))
            {
                tbDataListenPort.Focus();
                return;
            }
            if (!ushort.TryParse(tbCommandListenPort.Text, out port))
            {
                tbCommandListenPort.Focus();
                return;
            }

            if (m_PortDataModeBasicConfigForm != null && m_PortDataModeBasicConfigForm.CheckUserInputValidate() == false)
            {
                m_PortDataModeBasicConfigForm.FocusOnInvalidControl();
                return;
            }

            if (m_PortDataModeConfigForm != null && m_PortDataModeConfigForm.CheckUserInputValidate() == false)
            {
                m_PortDataModeConfigForm.FocusOnInvalidControl();
                return;
            }

            if (m_PortControlModeConfigForm != null && m_PortControlModeBasicConfigForm.CheckUserInputValidate() == false)
            {
                m_PortControlModeBasicConfigForm.FocusOnInvalidControl();
                return;
            }

            if (m_PortControlModeConfigForm != null && m_PortControlModeConfigForm.CheckUserInputValidate() == false)
            {
                m_PortControlModeConfigForm.FocusOnInvalidControl();
                return;
            }
        }

        /// <summary>
        /// As in UpdateConfigData, the ports are compared as text, and the sub-forms of both modes
        /// are asked, so an edit in a hidden mode's form still counts.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                if ((comboBox1.SelectedIndex == 0) && (m_ActivePortBaseInfo.UsdgMode != (ushort)EnumUsdgMode.DATA))
                {
                    return true;
                }
                if ((comboBox1.SelectedIndex == 1) && (m_ActivePortBaseInfo.UsdgMode != (ushort)EnumUsdgMode.IPMDM))
                {
                    return true;
                }
                if (tbDataListenPort.Text.CompareTo(m_ActiveDataModeInfo.DataPort.ToString()) != 0)
                {
                    return true;
                }
                if (tbCommandListenPort.Text.CompareTo(m_ActiveDataModeInfo.ATPort.ToString()) != 0)
                {
                    return true;
                }
                if (m_PortDataModeBasicConfigForm != null && m_PortDataModeBasicConfigForm.IsDirty == true)
                {
                    return true;
                }
                if (m_PortDataModeConfigForm != null && m_PortDataModeConfigForm.IsDirty == true)
                {
                    return true;
                }
                if (m_PortControlModeBasicConfigForm != null && m_PortControlModeBasicConfigForm.IsDirty == true)
                {
                    return true;
                }
                if (m_PortControlModeConfigForm != null && m_PortControlModeConfigForm.IsDirty == true)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// The index must be valid in all four lists. The active entries are set before
        /// OnResetFormData, which reads them, and the form subscribes to the lists only after
        /// loading.
        /// </summary>
        public void SetFormData(PortBaseInfoV2 PortInfos, PortVComInfoV2 VComInfos, PortDataModeInfoV2 DataModeInfos, PortControlModeInfoV2 ControlModeInfos, int Index)
        {
            m_PortInfos = PortInfos;
            m_VComInfos = VComInfos;
            m_DataModeInfos = DataModeInfos;
            m_ControlModeInfos = ControlModeInfos;
            m_PortIndex = Index;

            m_ActivePortBaseInfo = m_PortInfos.BaseInfo[m_PortIndex];
            m_ActiveVComInfo = m_VComInfos.VComInfos[m_PortIndex];
            m_ActiveDataModeInfo = m_DataModeInfos.DataModeInfos[m_PortIndex];
            m_ActiveControlModeInfo = m_ControlModeInfos.ControlModeInfos[m_PortIndex];

            OnResetFormData();

            SubscribeConfigDataChange(m_PortInfos);
            SubscribeConfigDataChange(m_VComInfos);
            SubscribeConfigDataChange(m_DataModeInfos);
            SubscribeConfigDataChange(m_ControlModeInfos);
        }

        /// <summary>
        /// Ignores calls this form raised itself. Otherwise it writes the port while the flag
        /// suppresses the text box handler, so the value is not broadcast back.
        /// </summary>
        public virtual void SetCommandPort(object sender, int port)
        {
            if (sender != this)
            {
                m_StoptbCommandPortEvent = true;
                tbCommandListenPort.Text = port.ToString();
                m_StoptbCommandPortEvent = false;
            }
        }

        /// <summary>
        /// Returns false until the data-mode detail form has been created.
        /// </summary>
        public virtual bool IsPeerExist(string IPAddress)
        {
            return m_PortDataModeConfigForm != null && m_PortDataModeConfigForm.IsPeerExist(IPAddress);
        }

        /// <summary>
        /// Re-raises the detail form's scan request with this form as sender and the local port as
        /// text; returns false when nothing is subscribed.
        /// </summary>
        private bool HandleUsdgScanEvent(object sender, UsdgAutoScanEventArgs e)
        {

            if (UsdgScanEvent != null)
            {
                return UsdgScanEvent( this, new UsdgAutoScanEventArgs( e.m_Index, e.m_LocalPort.ToString() ) );

            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Creates each sub-form once, binds it to this port's lists and forwards its
        /// FormDataChanged. Later switches only swap which forms the group boxes hold.
        /// Controls.Clear removes controls without disposing them, which is why Dispose releases
        /// the four sub-forms itself.
        /// </summary>
        virtual protected void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (comboBox1.SelectedIndex)
            {
                case 0:
                    if (m_PortDataModeConfigForm == null)
                    {
                        m_PortDataModeConfigForm = new PortDataModeConfigForm(m_Device);
                        m_PortDataModeConfigForm.Location = new System.Drawing.Point(8, 16);
                        m_PortDataModeConfigForm.SetFormData(m_PortInfos, m_DataModeInfos, m_PortIndex);
                        m_PortDataModeConfigForm.FormDataChanged += new EventHandler(HandleFormDataChanged);
                        m_PortDataModeConfigForm.UsdgScanEvent += new UsdgAutoScanEventHandler(HandleUsdgScanEvent);
                    }

                    groupBox2.Controls.Clear();
                    groupBox2.Controls.Add(m_PortDataModeConfigForm);
                    groupBox2.Text = m_Message3;

                    if (m_PortDataModeBasicConfigForm == null)
                    {
                        m_PortDataModeBasicConfigForm = new PortUsdgModeBasicConfigForm(m_Device);
                        m_PortDataModeBasicConfigForm.Location = new System.Drawing.Point(8, 16);
                        m_PortDataModeBasicConfigForm.SetFormData(m_PortInfos, m_DataModeInfos, m_PortIndex);
                        m_PortDataModeBasicConfigForm.FormDataChanged += new EventHandler(HandleFormDataChanged);
                    }

                    groupBox3.Controls.Clear();
                    groupBox3.Controls.Add(m_PortDataModeBasicConfigForm);
                    break;
                case 1:
                    if (m_PortControlModeConfigForm == null)
                    {
                        m_PortControlModeConfigForm = new PortControlModeConfigForm(m_Device);
                        m_PortControlModeConfigForm.Location = new System.Drawing.Point(8, 16);
                        m_PortControlModeConfigForm.SetFormData(m_PortInfos, m_ControlModeInfos, m_PortIndex);
                        m_PortControlModeConfigForm.FormDataChanged += new EventHandler(HandleFormDataChanged);
                    }

                    groupBox2.Controls.Clear();
                    groupBox2.Controls.Add(m_PortControlModeConfigForm);
                    groupBox2.Text = m_Message4;

                    if (m_PortControlModeBasicConfigForm == null)
                    {
                        m_PortControlModeBasicConfigForm = new PortUsdgModeBasicConfigForm(m_Device);
                        m_PortControlModeBasicConfigForm.Location = new System.Drawing.Point(8, 16);
                        m_PortControlModeBasicConfigForm.SetFormData(m_PortInfos, m_ControlModeInfos, m_PortIndex);
                        m_PortControlModeBasicConfigForm.FormDataChanged += new EventHandler(HandleFormDataChanged);
                    }

                    groupBox3.Controls.Clear();
                    groupBox3.Controls.Add(m_PortControlModeBasicConfigForm);
                    break;
            }

            // Raised even when the handler runs only to reload, as it does from OnResetFormData.
            OnFormDataChanged();
        }

        virtual protected void HandleFormDataChanged(object sender, EventArgs e)
        {
            OnFormDataChanged();
        }

        /// <summary>
        /// For unparsable text, for example "65536" (which fits MaxLength 5 but exceeds ushort),
        /// focus stays on the box and no change is raised.
        /// </summary>
        virtual protected void tbDataListenPort_TextChanged(object sender, EventArgs e)
        {
            ushort UI = 0;

            if (ushort.TryParse(tbDataListenPort.Text, out UI) == false)
            {
                this.tbDataListenPort.Focus();
                return;
            }

            OnFormDataChanged();
        }

        virtual protected void tbCommandListenPort_TextChanged(object sender, EventArgs e)
        {
            // Returns early while SetCommandPort writes the box.
            if (m_StoptbCommandPortEvent == true)
            {
                return;
            }

            ushort UI = 0;

            if (ushort.TryParse(tbCommandListenPort.Text, out UI) == false)
            {
                this.tbCommandListenPort.Focus();
            }

            OnCommandPortChanged(UI);
            OnFormDataChanged();
        }

        /// <summary>
        /// Running the check again on leave pulls focus back when the text still does not parse.
        /// </summary>
        virtual protected void tbDataListenPort_Leave(object sender, EventArgs e)
        {
            tbDataListenPort_TextChanged(sender, e);
        }

        virtual protected void tbCommandListenPort_Leave(object sender, EventArgs e)
        {
            tbCommandListenPort_TextChanged(sender, e);
        }

		/// <summary>
		/// The sub-forms are disposed here because they may have been detached from the group
		/// boxes, and then they would not be disposed along with this form's controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
				if (m_PortDataModeConfigForm != null)
					m_PortDataModeConfigForm.Dispose();
				if (m_PortDataModeBasicConfigForm != null)
					m_PortDataModeBasicConfigForm.Dispose();
				if (m_PortControlModeConfigForm != null)
					m_PortControlModeConfigForm.Dispose();
				if (m_PortControlModeBasicConfigForm != null)
					m_PortControlModeBasicConfigForm.Dispose();
			}
			base.Dispose( disposing );
		}

        /// <summary>
        /// panel1 fills the form and is added last, so it sits behind the group boxes and the combo
        /// box in z-order.
        /// </summary>
        private void InitializeComponent()
        {
            label1 = new Label();
            comboBox1 = new ComboBox();
            groupBox1 = new GroupBox();
            tbCommandListenPort = new TextBox();
            label3 = new Label();
            tbDataListenPort = new TextBox();
            label2 = new Label();
            groupBox2 = new GroupBox();
            groupBox3 = new GroupBox();
            panel1 = new Panel();
            groupBox1.SuspendLayout();
            panel1.SuspendLayout();
            SuspendLayout();
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(3, 6);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(32, 12);
            label1.TabIndex = 1;
            label1.Text = "Mode";
            label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBox1.Location = new System.Drawing.Point(43, 3);
            comboBox1.Name = "comboBox1";
            comboBox1.Size = new System.Drawing.Size(85, 20);
            comboBox1.TabIndex = 0;
            comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
            groupBox1.Controls.Add(tbCommandListenPort);
            groupBox1.Controls.Add(label3);
            groupBox1.Controls.Add(tbDataListenPort);
            groupBox1.Controls.Add(label2);
            groupBox1.Location = new System.Drawing.Point(3, 29);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(128, 115);
            groupBox1.TabIndex = 1;
            groupBox1.TabStop = false;
            groupBox1.Text = "Common Settings";
            tbCommandListenPort.Location = new System.Drawing.Point(10, 79);
            tbCommandListenPort.MaxLength = 5;
            tbCommandListenPort.Name = "tbCommandListenPort";
            tbCommandListenPort.Size = new System.Drawing.Size(110, 22);
            tbCommandListenPort.TabIndex = 1;
            tbCommandListenPort.TextChanged += new System.EventHandler(tbCommandListenPort_TextChanged);
            tbCommandListenPort.Leave += new System.EventHandler(tbCommandListenPort_Leave);
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(8, 64);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(107, 12);
            label3.TabIndex = 10;
            label3.Text = "Command Listen Port";
            label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            tbDataListenPort.Location = new System.Drawing.Point(10, 31);
            tbDataListenPort.MaxLength = 5;
            tbDataListenPort.Name = "tbDataListenPort";
            tbDataListenPort.Size = new System.Drawing.Size(110, 22);
            tbDataListenPort.TabIndex = 0;
            tbDataListenPort.TextChanged += new System.EventHandler(tbDataListenPort_TextChanged);
            tbDataListenPort.Leave += new System.EventHandler(tbDataListenPort_Leave);
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(8, 16);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(79, 12);
            label2.TabIndex = 8;
            label2.Text = "Data Listen Port";
            label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            groupBox2.Location = new System.Drawing.Point(134, 0);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new System.Drawing.Size(410, 333);
            groupBox2.TabIndex = 3;
            groupBox2.TabStop = false;
            groupBox2.Text = "Mode Settings";
            groupBox3.Location = new System.Drawing.Point(5, 150);
            groupBox3.Name = "groupBox3";
            groupBox3.Size = new System.Drawing.Size(126, 183);
            groupBox3.TabIndex = 2;
            groupBox3.TabStop = false;
            groupBox3.Text = "Basic Settings";
            panel1.AutoScroll = true;
            panel1.Controls.Add(label1);
            panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            panel1.Location = new System.Drawing.Point(0, 0);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(548, 340);
            panel1.TabIndex = 0;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            Controls.Add(groupBox3);
            Controls.Add(groupBox2);
            Controls.Add(groupBox1);
            Controls.Add(comboBox1);
            Controls.Add(panel1);
            Name = "PortUsdgModeConfigForm";
            Size = new System.Drawing.Size(548, 340);
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ResumeLayout(false);
        }
    }
}
