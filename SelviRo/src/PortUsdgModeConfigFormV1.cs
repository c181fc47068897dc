/*
 * Edits one port's USDG settings, which are held in a PortUsdgInfoV1: the start-up mode of the
 * port at the given index and the shared TCP base port. A combo box picks Data or Control mode,
 * and the group box beside it shows a matching child form. That child is created on first use,
 * given the same data objects and index, and kept until this form is disposed. Reset, update and
 * IsDirty act on this form's own controls and then on each child created so far, whether shown or
 * not. Child change events are passed up through HandleFormDataChanged. SetFormData must be called
 * before any of these run.
 */
using System;
using System.Windows.Forms;
using SelbeVex;
using ObdaTia;
using JALBEBEXConfigOld;
using JALBEBEXConfigBase;
namespace SelviRo
{
    public class PortUsdgModeConfigFormV1 : ConfigDataBaseForm
    {
        private PortBaseInfoV1 m_PortBaseInfoV1;
        private PortUsdgInfoV1 m_PortUsdgInfoV1;
        private SinglePortUsdgInfoV1 m_ActivePortUsdgInfoV1;
        private int m_PortIndex;
        private PortDataModeConfigFormV1 m_PortDataModeConfigFormV1;
        private PortControlModeConfigFormV1 m_PortControlModeConfigFormV1;

        /// <summary>
        /// Default display texts. Being static, they are shared by every instance and are replaced
        /// by the localized text on each construction.
        /// </summary>
        private static string m_Message1 = "Data Mode";
        private static string m_Message2 = "Control Mode";

        private static string m_Message3 = "Data Mode Configuration";
        private static string m_Message4 = "Control Mode Configuration";

        /// <summary>
        /// Static nodes shared by all instances of this form; the overridden properties below read
        /// and write these fields.
        /// </summary>
        protected static SelnoviaDataNode m_LanguageDataNode = null;
        protected static SelnoviaDataNode m_LayoutDataNode = null;
        protected static SelnoviaDataNode m_ResourceDataNode = null;

        /// <summary>
        /// Both lists map a mode value to the same display text. The first supplies the combo
        /// items. The second turns the stored InitMode into text and, through GetKeyByValue, turns
        /// the selected text back into a mode value.
        /// </summary>
        private SelnoviaUnsortedList m_InitModeFlagString = new SelnoviaUnsortedList();
        private SelnoviaUnsortedList m_InitModeString = new SelnoviaUnsortedList();
        // constructors
        public PortUsdgModeConfigFormV1()
            : this(null)
        {
        }
        public PortUsdgModeConfigFormV1(DeviceBase device)
            : base(device)
        {
            InitializeComponent();

            LoadDataNode("PortUsdgModeConfigFormV1");

            // The language node is read after LoadDataNode, and each lookup passes the current
            // text as its default.
            m_Message1 = m_LanguageDataNode["Message1"].GetString(m_Message1);
            m_Message2 = m_LanguageDataNode["Message2"].GetString(m_Message2);
            m_Message3 = m_LanguageDataNode["Message3"].GetString(m_Message3);
            m_Message4 = m_LanguageDataNode["Message4"].GetString(m_Message4);

            // The keys come from two different enums but map to the same strings, which is what
            // lets a combo item be found in m_InitModeString.
            m_InitModeFlagString.Add((ushort)UsdgPortInitModeFlag.Control, m_Message2);
            m_InitModeFlagString.Add((ushort)UsdgPortInitModeFlag.Data, m_Message1);
            m_InitModeString.Add((ushort)UsdgPortInitMode.Control, m_Message2);
            m_InitModeString.Add((ushort)UsdgPortInitMode.Data, m_Message1);
        }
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
        /// The combo is refilled before OnResetFormData, because that method selects an item by its
        /// text and would find none in an empty list.
        /// </summary>
        public void SetFormData(PortBaseInfoV1 portBaseInfoV1, PortUsdgInfoV1 portUsdgInfoV1, int index)
        {
            m_PortBaseInfoV1 = portBaseInfoV1;
            m_PortUsdgInfoV1 = portUsdgInfoV1;
            m_PortIndex = index;
            m_ActivePortUsdgInfoV1 = m_PortUsdgInfoV1.UsdgInfos[m_PortIndex];
            cbMode.Items.Clear();
            foreach (string sTmp in m_InitModeFlagString.Values)
            {
                cbMode.Items.Add(sTmp);
            }
            OnResetFormData();

            SubscribeConfigDataChange(m_PortBaseInfoV1);
            SubscribeConfigDataChange(m_PortUsdgInfoV1);
        }
        #region OnResetFormData
        public override void OnResetFormData()
        {
            // Setting SelectedItem raises SelectedIndexChanged only when the index changes, so the
            // handler is also called directly to show the child for the current mode. It may
            // therefore run twice, clearing and re-adding the same child.
            cbMode.SelectedItem = (string)m_InitModeString[m_ActivePortUsdgInfoV1.InitMode];
            tbDataListenPort.Text = m_PortUsdgInfoV1.TCPPortBase.ToString();
            cbMode_SelectedIndexChanged(this, EventArgs.Empty);

            // Children are reset only if they have been created.
            if (m_PortDataModeConfigFormV1 != null)
                m_PortDataModeConfigFormV1.OnResetFormData();

            if (m_PortControlModeConfigFormV1 != null)
                m_PortControlModeConfigFormV1.OnResetFormData();

            base.OnResetFormData();
        }
        #endregion
        public override void LockForm()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new NoArgsEventHandler(LockForm));

                return;
            }

            cbMode.Enabled = false;
            gbCommon.Enabled = false;
            gbMode.Enabled = false;
        }
        public override void UnlockForm()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new NoArgsEventHandler(UnlockForm));

                return;
            }

            cbMode.Enabled = true;
            gbCommon.Enabled = true;
            gbMode.Enabled = true;
        }
        #region UpdateConfigData
        public override void UpdateConfigData()
        {
            // The selected text is compared with the text for the stored InitMode. On a
            // difference, the selected text is mapped back to its key.
            if ((string)cbMode.SelectedItem != (string)m_InitModeString[m_ActivePortUsdgInfoV1.InitMode])
            {
                m_ActivePortUsdgInfoV1.InitMode = 
                    (ushort)m_InitModeString.GetKeyByValue((string)cbMode.SelectedItem);
            }

            if (tbDataListenPort.Text != m_PortUsdgInfoV1.TCPPortBase.ToString())
            {
                // UInt16.Parse throws on empty text or on a value above 65535. The box limits
                // length to five characters, not the value.
                m_PortUsdgInfoV1.TCPPortBase = UInt16.Parse(tbDataListenPort.Text);
            }
            // Each child that has been created is written, including the one not currently shown.
            if (m_PortDataModeConfigFormV1 != null)
                m_PortDataModeConfigFormV1.UpdateConfigData();

            if (m_PortControlModeConfigFormV1 != null)
                m_PortControlModeConfigFormV1.UpdateConfigData();
        }
        #endregion
        #region IsDirty Property
        /// <summary>
        /// Mirrors the checks in UpdateConfigData, including both children, so edits in a hidden
        /// child still count.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                if ((string)cbMode.SelectedItem != (string)m_InitModeString[m_ActivePortUsdgInfoV1.InitMode])
                {
                    return true;
                }
                if (tbDataListenPort.Text != m_PortUsdgInfoV1.TCPPortBase.ToString())
                {
                    return true;
                }
                if (m_PortDataModeConfigFormV1 != null && m_PortDataModeConfigFormV1.IsDirty)
                    return true;

                if (m_PortControlModeConfigFormV1 != null && m_PortControlModeConfigFormV1.IsDirty)
                    return true;

                return false;
            }
        }
        #endregion
        /// <summary>
        /// Forwards a child's FormDataChanged as this form's own change notification.
        /// </summary>
        protected virtual void HandleFormDataChanged(Object sender, EventArgs e)
        {
            OnFormDataChanged();
        }
        private void cbMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clear detaches the shown child without disposing it; the fields keep it for reuse
            // and for Dispose.
            gbMode.Controls.Clear();
            // The mode is chosen by matching the selected text against the display strings, which
            // are the same objects used for the combo items and the lookup lists.
            if ((string)cbMode.SelectedItem == m_Message2)
            {
                // Each child is created and subscribed only once, so switching modes back and
                // forth does not stack handlers.
                if (m_PortControlModeConfigFormV1 == null)
                {
                    m_PortControlModeConfigFormV1 = new PortControlModeConfigFormV1(m_Device);
                    m_PortControlModeConfigFormV1.Location = new System.Drawing.Point(4, 12);
                    m_PortControlModeConfigFormV1.SetFormData(
                            m_PortBaseInfoV1, m_PortUsdgInfoV1, m_PortIndex);
                    m_PortControlModeConfigFormV1.FormDataChanged += new EventHandler(HandleFormDataChanged);
                }
                gbMode.Text = m_Message4;
                gbMode.Controls.Add(m_PortControlModeConfigFormV1);
            }
            else if ((string)cbMode.SelectedItem == m_Message1)
            {
                if (m_PortDataModeConfigFormV1 == null)
                {
                    m_PortDataModeConfigFormV1 = new PortDataModeConfigFormV1(m_Device);
                    m_PortDataModeConfigFormV1.Location = new System.Drawing.Point(4, 12);
                    m_PortDataModeConfigFormV1.SetFormData(
                            m_PortBaseInfoV1, m_PortUsdgInfoV1, m_PortIndex);
                    m_PortDataModeConfigFormV1.FormDataChanged += new EventHandler(HandleFormDataChanged);
                }

                gbMode.Text = m_Message3;
                gbMode.Controls.Add(m_PortDataModeConfigFormV1);
            }
            // Raised on every call, including the ones made from OnResetFormData.
            OnFormDataChanged();
        }
        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Children are disposed explicitly here, because the one not shown is not in
            // gbMode.Controls and would not be reached through the control tree.
            if (disposing)
            {
                if (m_PortDataModeConfigFormV1 != null)
                    m_PortDataModeConfigFormV1.Dispose();
                if (m_PortControlModeConfigFormV1 != null)
                    m_PortControlModeConfigFormV1.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #region Windows Form Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.gbMode = new System.Windows.Forms.GroupBox();
            this.gbCommon = new System.Windows.Forms.GroupBox();
            this.tbDataListenPort = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cbMode = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.gbCommon.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbMode
            // 
            this.gbMode.Location = new System.Drawing.Point(134, 0);
            this.gbMode.Name = "gbMode";
            this.gbMode.Size = new System.Drawing.Size(410, 304);
            this.gbMode.TabIndex = 7;
            this.gbMode.TabStop = false;
            this.gbMode.Text = "Mode Settings";
            // 
            // gbCommon
            // 
            this.gbCommon.Controls.Add(this.tbDataListenPort);
            this.gbCommon.Controls.Add(this.label2);
            this.gbCommon.Location = new System.Drawing.Point(3, 29);
            this.gbCommon.Name = "gbCommon";
            this.gbCommon.Size = new System.Drawing.Size(128, 71);
            this.gbCommon.TabIndex = 8;
            this.gbCommon.TabStop = false;
            this.gbCommon.Text = "Common Settings";
            // 
            // tbDataListenPort
            // 
            this.tbDataListenPort.Location = new System.Drawing.Point(10, 39);
            this.tbDataListenPort.MaxLength = 5;
            this.tbDataListenPort.Name = "tbDataListenPort";
            this.tbDataListenPort.Size = new System.Drawing.Size(110, 22);
            this.tbDataListenPort.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 16);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(79, 12);
            this.label2.TabIndex = 8;
            this.label2.Text = "Data Listen Port";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbMode
            // 
            this.cbMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMode.Location = new System.Drawing.Point(43, 3);
            this.cbMode.Name = "cbMode";
            this.cbMode.Size = new System.Drawing.Size(85, 20);
            this.cbMode.TabIndex = 5;
            this.cbMode.SelectedIndexChanged += new System.EventHandler(this.cbMode_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(32, 12);
            this.label1.TabIndex = 6;
            this.label1.Text = "Mode";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PortUsdgModeConfigFormV1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.Controls.Add(this.gbMode);
            this.Controls.Add(this.gbCommon);
            this.Controls.Add(this.cbMode);
            this.Controls.Add(this.label1);
            this.Name = "PortUsdgModeConfigFormV1";
            this.Size = new System.Drawing.Size(550, 314);
            this.gbCommon.ResumeLayout(false);
            this.gbCommon.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        protected GroupBox gbMode;
        protected GroupBox gbCommon;
        protected TextBox tbDataListenPort;
        protected Label label2;
        protected ComboBox cbMode;
        protected Label label1;
        private System.ComponentModel.IContainer components;
        
    }
}
