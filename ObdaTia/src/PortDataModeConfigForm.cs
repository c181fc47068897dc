/*
 * Edits one port's data-mode settings: a TCP/UDP protocol choice plus tabbed child forms for
 * timeouts, peers and, when the device supports them, packet handling and buffering. SetFormData
 * picks the port's entries from the shared info collections, builds the tabs and calls
 * OnResetFormData, whose setting of the combo box raises comboBox1_SelectedIndexChanged; that
 * handler lazily creates each child form and places it on its tab. Update, validation, focus and
 * dirty checks then walk the same child forms in one fixed order, skipping any not yet created.
 * Child data changes and the peers form's scan request are relayed to this form's own listeners.
 */
using JALBEBEXConfigNew;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;

using SelbeVex;

namespace ObdaTia
{
    public class PortDataModeConfigForm : ConfigDataBaseForm
    {
        /// <summary>
        /// Tab captions double as tab page keys: AddTabPage names each page from the caption
        /// through SelnoviaString.GetLegalString, and comboBox1_SelectedIndexChanged looks pages up
        /// the same way, so a caption must not change between those two steps. The fields are
        /// static, so every instance shares the values the constructor loads.
        /// </summary>
        private static string m_TabBasicCaption = @"Basic";
        private static string m_TabPeersCaption = @"Peers";
        private static string m_TabPackageCaption = @"Data Pack";
        private static string m_TabBufferingCaption = @"Buffering";

        /// <summary>
        /// Shared by every instance of this class through the LanguageDataNode, LayoutDataNode and
        /// ResourceDataNode overrides.
        /// </summary>
        protected static SelnoviaDataNode m_LanguageDataNode = null;
        protected static SelnoviaDataNode m_LayoutDataNode = null;
        protected static SelnoviaDataNode m_ResourceDataNode = null;

        /// <summary>
        /// Index into the BaseInfo and DataModeInfos arrays of the two collections below; it is
        /// also passed on to each child form's SetFormData.
        /// </summary>
        private int m_PortIndex;
        private PortBaseInfoV2 m_PortInfos;
        private PortDataModeInfoV2 m_DataModeInfos;
        /// <summary>
        /// Entries for the port at m_PortIndex; of these, only m_ActivePortInfo is read in this
        /// class, for its UsdgProto.
        /// </summary>
        private SinglePortBaseInfoV2 m_ActivePortInfo;
        private SinglePortDataModeInfoV2 m_ActiveDataModeInfo;

        /// <summary>
        /// Child forms, created on first use in comboBox1_SelectedIndexChanged and null until then;
        /// every method below checks for null before calling them.
        /// </summary>
        private PortUsdgModeTCPTimeoutConfigForm m_TCPTimeoutForm;
        private PortUsdgModeUDPTimeoutConfigForm m_UDPTimeoutForm;
        private PortUsdgModePeersConfigForm m_PeersForm;
        private PortUsdgModePackConfigForm m_PackageForm;
        private PortBufferingConfigForm m_BufferingForm;

        private IContainer components;
        protected ComboBox comboBox1;
        protected Label label1;
        private TabControl tabControl1;

        private void InitializeComponent()
        {
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.SuspendLayout();
            // 
            // comboBox1
            // 
            this.comboBox1.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox1.ItemHeight = 12;
            this.comboBox1.Items.AddRange(new object[] {
            "TCP",
            "UDP"});
            this.comboBox1.Location = new System.Drawing.Point(59, 3);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(86, 20);
            this.comboBox1.TabIndex = 0;
            this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 3);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(44, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "Protocol";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tabControl1
            // 
            this.tabControl1.Location = new System.Drawing.Point(0, 27);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(400, 280);
            this.tabControl1.TabIndex = 1;
            // 
            // PortDataModeConfigForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.comboBox1);
            this.Controls.Add(this.label1);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "PortDataModeConfigForm";
            this.Size = new System.Drawing.Size(400, 310);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// The TCP and UDP forms are disposed here because only one of them sits on the Basic tab
        /// at a time; the other was removed by Controls.Clear, which does not dispose it, so
        /// disposing the control tree would not reach it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing && (m_TCPTimeoutForm != null))
            {
                m_TCPTimeoutForm.Dispose();
            }
            if (disposing && (m_UDPTimeoutForm != null))
            {
                m_UDPTimeoutForm.Dispose();
            }
            base.Dispose(disposing);
        }

        public PortDataModeConfigForm()
            :
            this(null)
        {
        }

        /// <summary>
        /// The parameterless constructor above passes a null device.
        /// </summary>
        public PortDataModeConfigForm(DeviceBase device)
            : base(device)
        {
            InitializeComponent();

            this.LoadDataNode("PortDataModeConfigForm");

            // Each caption passes its current text as the fallback to GetString; this relies on
            // LoadDataNode having filled m_LanguageDataNode just before. Because the captions are
            // static, every new instance reads them again.
            m_TabBasicCaption = m_LanguageDataNode["m_TabBasicCaption"].GetString(m_TabBasicCaption);
            m_TabPeersCaption = m_LanguageDataNode["m_TabPeersCaption"].GetString(m_TabPeersCaption);
            m_TabPackageCaption = m_LanguageDataNode["m_TabPackageCaption"].GetString(m_TabPackageCaption);
            m_TabBufferingCaption = m_LanguageDataNode["m_TabBufferingCaption"].GetString(m_TabBufferingCaption);

            // Runs after InitializeComponent and LoadDataNode so it works on the created and
            // loaded controls.
            this.AdjustLocation(this.comboBox1, this.label1, LocationOffset.Right, 6);
        }

        #region virtual member
        /// <summary>
        /// Raised when the peers form asks for a scan; the subscriber's bool result is handed back
        /// to the peers form.
        /// </summary>
        public event UsdgAutoScanEventHandler UsdgScanEvent;


        #endregion virtual member

        #region ConfigDataBaseForm member

        public override SelnoviaDataNode LanguageDataNode
        {
            get
            {
                return PortDataModeConfigForm.m_LanguageDataNode;
            }
            set
            {
                PortDataModeConfigForm.m_LanguageDataNode = value;
            }
        }
        public override SelnoviaDataNode LayoutDataNode
        {
            get
            {
                return PortDataModeConfigForm.m_LayoutDataNode;
            }
            set
            {
                PortDataModeConfigForm.m_LayoutDataNode = value;
            }
        }
        public override SelnoviaDataNode ResourceDataNode
        {
            get
            {
                return PortDataModeConfigForm.m_ResourceDataNode;
            }
            set
            {
                PortDataModeConfigForm.m_ResourceDataNode = value;
            }
        }

        /// <summary>
        /// Setting SelectedIndex raises comboBox1_SelectedIndexChanged only when the index actually
        /// changes, as it does on the first call from SetFormData where it moves from -1; that
        /// creates the child forms before the reset calls below reach them. Any protocol other than
        /// cTCP selects UDP.
        /// </summary>
        public override void OnResetFormData()
        {
            if (this.m_ActivePortInfo.UsdgProto == JalbebexProto.cTCP)
            {
                this.comboBox1.SelectedIndex = 0;
            }
            else
            {
                this.comboBox1.SelectedIndex = 1;
            }

            if (null != this.m_TCPTimeoutForm)
            {
                this.m_TCPTimeoutForm.OnResetFormData();
            }

            if (null != this.m_UDPTimeoutForm)
            {
                this.m_UDPTimeoutForm.OnResetFormData();
            }

            if (null != this.m_PeersForm)
            {
                this.m_PeersForm.OnResetFormData();
            }

            if (null != this.m_PackageForm)
            {
                this.m_PackageForm.OnResetFormData();
            }

            if (null != this.m_BufferingForm)
            {
                this.m_BufferingForm.OnResetFormData();
            }

            base.OnResetFormData();
        }

        /// <summary>
        /// The protocol is written straight into the shared port entry, with any index other than 0
        /// stored as cUDP; each existing child then writes its own fields.
        /// </summary>
        public override void UpdateConfigData()
        {
            if (this.comboBox1.SelectedIndex == 0)
            {
                this.m_ActivePortInfo.UsdgProto = JalbebexProto.cTCP;
            }
            else
            {
                this.m_ActivePortInfo.UsdgProto = JalbebexProto.cUDP;
            }

            if (null != this.m_TCPTimeoutForm)
            {
                this.m_TCPTimeoutForm.UpdateConfigData();
            }

            if (null != this.m_UDPTimeoutForm)
            {
                this.m_UDPTimeoutForm.UpdateConfigData();
            }

            if (null != this.m_PeersForm)
            {
                this.m_PeersForm.UpdateConfigData();
            }

            if (null != this.m_PackageForm)
            {
                this.m_PackageForm.UpdateConfigData();
            }

            if (null != this.m_BufferingForm)
            {
                this.m_BufferingForm.UpdateConfigData();
            }
        }

        /// <summary>
        /// Stops at the first child that fails, in the order TCP, UDP, peers, package, buffering;
        /// FocusOnInvalidControl uses the same order, so focus lands on the form that made this
        /// return false.
        /// </summary>
        public override bool CheckUserInputValidate()
        {
            if (null != this.m_TCPTimeoutForm && !this.m_TCPTimeoutForm.CheckUserInputValidate())
            {
                return false;
            }
            if (null != this.m_UDPTimeoutForm && !this.m_UDPTimeoutForm.CheckUserInputValidate())
            {
                return false;
            }

            if (null != this.m_PeersForm && !this.m_PeersForm.CheckUserInputValidate())
            {
                return false;
            }

            if (null != this.m_PackageForm && !this.m_PackageForm.CheckUserInputValidate())
            {
                return false;
            }

            if (null != this.m_BufferingForm && !this.m_BufferingForm.CheckUserInputValidate())
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Re-runs each child's check instead of keeping a stored result, so it gives the same
        /// answer whenever it is called after CheckUserInputValidate.
        /// </summary>
        public override void FocusOnInvalidControl()
        {
            if (null != this.m_TCPTimeoutForm && !this.m_TCPTimeoutForm.CheckUserInputValidate())
            {
                this.m_TCPTimeoutForm.FocusOnInvalidControl();
                return;
            }

            if (null != this.m_UDPTimeoutForm && !this.m_UDPTimeoutForm.CheckUserInputValidate())
            {
                this.m_UDPTimeoutForm.FocusOnInvalidControl();
                return;
            }

            if (null != this.m_PeersForm && !this.m_PeersForm.CheckUserInputValidate())
            {
                this.m_PeersForm.FocusOnInvalidControl();
                return;
            }

            if (null != this.m_PackageForm && !this.m_PackageForm.CheckUserInputValidate())
            {
                this.m_PackageForm.FocusOnInvalidControl();
                return;
            }

            if (null != this.m_BufferingForm && !this.m_BufferingForm.CheckUserInputValidate())
            {
                this.m_BufferingForm.FocusOnInvalidControl();
                return;
            }
        }

        /// <summary>
        /// Reports a change when the combo box disagrees with the stored protocol or any created
        /// child is dirty. Example: stored cTCP with UDP selected (index 1) returns true from the
        /// second test alone.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                // With SelectedIndex at -1 neither protocol test matches, so only the children
                // decide.
                if (0 == this.comboBox1.SelectedIndex && JalbebexProto.cTCP != this.m_ActivePortInfo.UsdgProto)
                {
                    return true;
                }
                if (1 == this.comboBox1.SelectedIndex && JalbebexProto.cTCP == this.m_ActivePortInfo.UsdgProto)
                {
                    return true;
                }
                if (null != this.m_TCPTimeoutForm && this.m_TCPTimeoutForm.IsDirty)
                {
                    return true;
                }
                if (null != this.m_UDPTimeoutForm && this.m_UDPTimeoutForm.IsDirty)
                {
                    return true;
                }
                if (null != this.m_PeersForm && this.m_PeersForm.IsDirty)
                {
                    return true;
                }
                if (null != this.m_PackageForm && this.m_PackageForm.IsDirty)
                {
                    return true;
                }
                if (null != this.m_BufferingForm && this.m_BufferingForm.IsDirty)
                {
                    return true;
                }
                return false;
            }
        }
        #endregion

        /// <summary>
        /// Must be called before the other overrides, which read m_ActivePortInfo. Order matters:
        /// the active entries are picked first, and the tabs are added before OnResetFormData
        /// triggers the handler that looks them up by name.
        /// </summary>
        public void SetFormData(PortBaseInfoV2 portInfos, PortDataModeInfoV2 dataModeInfos, int index)
        {
            this.m_PortInfos = portInfos;
            this.m_DataModeInfos = dataModeInfos;
            this.m_PortIndex = index;

            // The index must be within both arrays; an out-of-range index throws here, before any
            // tab is added.
            this.m_ActivePortInfo = this.m_PortInfos.BaseInfo[this.m_PortIndex];
            this.m_ActiveDataModeInfo = this.m_DataModeInfos.DataModeInfos[this.m_PortIndex];

            this.AddTabPage(PortDataModeConfigForm.m_TabBasicCaption);
            this.AddTabPage(PortDataModeConfigForm.m_TabPeersCaption);
            // The Package and Buffering tabs exist only when the device reports support, and the
            // handler checks the same flags before looking those pages up.
            if (this.m_Device.SupportPackageProcess)
            {
                this.AddTabPage(PortDataModeConfigForm.m_TabPackageCaption);
            }
            if (this.m_Device.SupportBuffering)
            {
                this.AddTabPage(PortDataModeConfigForm.m_TabBufferingCaption);
            }

            this.comboBox1.SelectedIndexChanged+=new EventHandler(comboBox1_SelectedIndexChanged);

            this.OnResetFormData();

            this.SubscribeConfigDataChange(this.m_PortInfos);
            this.SubscribeConfigDataChange(this.m_DataModeInfos);
        }

        /// <summary>
        /// The page name is the legal-string form of the caption, which
        /// comboBox1_SelectedIndexChanged uses as the key into TabPages.
        /// </summary>
        public void AddTabPage(string caption)
        {
            TabPage TabPage = new TabPage(caption);
            TabPage.Name = SelnoviaString.GetLegalString(caption);
            this.tabControl1.TabPages.Add(TabPage);
        }
        #region virtual
        /// <summary>
        /// Index 0 puts the TCP timeout form on the Basic tab, and any other index puts the UDP one
        /// there; the peers, package and buffering forms are created once and re-added on every
        /// switch. Each new child's FormDataChanged is routed to HandleFormDataChanged.
        /// </summary>
        protected virtual void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            ConfigDataBaseForm TargetForm = null;
            if (this.comboBox1.SelectedIndex == 0)
            {
                if (null == this.m_TCPTimeoutForm)
                {
                    this.m_TCPTimeoutForm = new PortUsdgModeTCPTimeoutConfigForm(this.m_Device);
                    // register related event handler
                    this.m_TCPTimeoutForm.FormDataChanged += new EventHandler(this.HandleFormDataChanged);
                    // The TCP form receives both collections, while the UDP, peers and package
                    // forms receive only the data-mode collection.
                    this.m_TCPTimeoutForm.SetFormData(this.m_PortInfos, this.m_DataModeInfos, this.m_PortIndex);
                }
                TargetForm = this.m_TCPTimeoutForm;
            }
            else
            {
                if (null == this.m_UDPTimeoutForm)
                {
                    this.m_UDPTimeoutForm = new PortUsdgModeUDPTimeoutConfigForm(this.m_Device);
                    // register related event handler
                    this.m_UDPTimeoutForm.FormDataChanged += new EventHandler(this.HandleFormDataChanged);
                    this.m_UDPTimeoutForm.SetFormData(this.m_DataModeInfos, this.m_PortIndex);
                }
                TargetForm = this.m_UDPTimeoutForm;
            }
            // Clear removes whichever timeout form was shown before without disposing it, so
            // switching back reuses the same instance along with its edits.
            this.tabControl1.TabPages[SelnoviaString.GetLegalString(m_TabBasicCaption)].Controls.Clear();
            this.tabControl1.TabPages[SelnoviaString.GetLegalString(m_TabBasicCaption)].Controls.Add(TargetForm);

            if (null == this.m_PeersForm)
            {
                this.m_PeersForm = new PortUsdgModePeersConfigForm(this.m_Device);
                // register related event handler
                this.m_PeersForm.FormDataChanged += new EventHandler(this.HandleFormDataChanged);
                //peer form related event handling
                this.m_PeersForm.UsdgScanEvent += new UsdgAutoScanEventHandler(this.HandleUsdgScanEvent);
                this.m_PeersForm.SetFormData(this.m_DataModeInfos, this.m_PortIndex);
            }
            this.tabControl1.TabPages[SelnoviaString.GetLegalString(m_TabPeersCaption)].Controls.Clear();
            this.tabControl1.TabPages[SelnoviaString.GetLegalString(m_TabPeersCaption)].Controls.Add(this.m_PeersForm);

            if (this.m_Device.SupportPackageProcess)
            {
                if (null == this.m_PackageForm)
                {
                    this.m_PackageForm = new PortUsdgModePackConfigForm(this.m_Device);
                    // register related event handler
                    this.m_PackageForm.FormDataChanged += new EventHandler(this.HandleFormDataChanged);
                    this.m_PackageForm.SetFormData(this.m_DataModeInfos, this.m_PortIndex);
                }
                this.tabControl1.TabPages[SelnoviaString.GetLegalString(m_TabPackageCaption)].Controls.Clear();
                this.tabControl1.TabPages[SelnoviaString.GetLegalString(m_TabPackageCaption)].Controls.Add(this.m_PackageForm);
            }


            if (this.m_Device.SupportBuffering)
            {
                // Buffering settings are editable only while TCP is selected; SetAllStatus runs on
                // every switch, not just when the form is created.
                bool enable = false;
                if (0 == this.comboBox1.SelectedIndex)
                {
                    enable = true;
                }

                if (null == this.m_BufferingForm)
                {
                    this.m_BufferingForm = new PortBufferingConfigForm(m_Device);
                    this.m_BufferingForm.SetFormData(m_PortInfos, this.m_PortIndex);
                    // register related event handler
                    this.m_BufferingForm.FormDataChanged += new EventHandler(this.HandleFormDataChanged);
                }
                this.tabControl1.TabPages[SelnoviaString.GetLegalString(m_TabBufferingCaption)].Controls.Clear();
                this.tabControl1.TabPages[SelnoviaString.GetLegalString(m_TabBufferingCaption)].Controls.Add(this.m_BufferingForm);
                this.m_BufferingForm.SetAllStatus(enable);
            }

            // Raises this form's data-change notification after every protocol switch, including
            // the first one made during SetFormData.
            this.OnFormDataChanged();
        }

        /// <summary>
        /// Forwards a change in any child form to this form's listeners through OnFormDataChanged.
        /// </summary>
        protected virtual void HandleFormDataChanged(object sender, EventArgs e)
        {
            this.OnFormDataChanged();
        }

        /// <summary>
        /// Returns false until the peers form exists, which happens on the first protocol
        /// selection.
        /// </summary>
        public virtual bool IsPeerExist(string ip)
        {
            return this.m_PeersForm != null && this.m_PeersForm.IsPeerExist(ip);
        }
        #endregion

        #region handle peer scan event with private method
        /// <summary>
        /// Re-raises the peers form's scan request with this form as sender and e.m_LocalPort
        /// converted to text; with no subscribers it answers false.
        /// </summary>
        private bool HandleUsdgScanEvent(object sender, UsdgAutoScanEventArgs e)
        {
            if (this.UsdgScanEvent != null)
            {
                return this.UsdgScanEvent(this, new UsdgAutoScanEventArgs(e.m_Index, e.m_LocalPort.ToString()));
            }
            return false;
        }
        #endregion handle peer scan event with private method

    }
}
