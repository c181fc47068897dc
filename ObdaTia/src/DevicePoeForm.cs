/*
 * PoE page of a switch (PortPoeInfoV2): per PoE port whether it supplies power, and the voltage,
 * current, power and temperature the device reports for it.
 */
using System;
using System.Windows.Forms;
using SelbeVex;
using JALBEBEXConfigNew;

namespace ObdaTia
{
    public class DevicePoeForm : ConfigDataBaseForm
    {
        #region translatable string
        private static string m_PortStr = "Port";
        private static string m_EnableStr = "PoE";
        private static string m_StatusStr = "Voltage %V%, Current %C%, Power %P%, Temperature %T%";
        #endregion

        #region Private fields
        private PortPoeInfoV2 m_PoEInfos;
        private CheckBox[] m_EnableBoxes = new CheckBox[0];
        private Label[] m_StatusLabels = new Label[0];

        #region For Skin Support
        private static SelnoviaDataNode m_LanguageDataNode = null;
        private static SelnoviaDataNode m_LayoutDataNode = null;
        private static SelnoviaDataNode m_ResourceDataNode = null;
        #endregion
        #endregion

        #region Constructor
        public DevicePoeForm()
            : this(null)
        {
        }

        public DevicePoeForm(DeviceBase device)
            : base(device)
        {
            InitializeComponent();

            LoadDataNode("DevicePoeForm");
            m_PortStr = m_LanguageDataNode["PortStr"].GetString(m_PortStr);
            m_EnableStr = m_LanguageDataNode["EnableStr"].GetString(m_EnableStr);
            m_StatusStr = m_LanguageDataNode["StatusStr"].GetString(m_StatusStr);
        }

        public override SelnoviaDataNode LanguageDataNode { get { return m_LanguageDataNode; } set { m_LanguageDataNode = value; } }

        public override SelnoviaDataNode LayoutDataNode { get { return m_LayoutDataNode; } set { m_LayoutDataNode = value; } }

        public override SelnoviaDataNode ResourceDataNode { get { return m_ResourceDataNode; } set { m_ResourceDataNode = value; } }
        #endregion

        #region Public methods
        public void SetFormData(PortPoeInfoV2 poeInfos)
        {
            m_PoEInfos = poeInfos;
            CreatePortRows(m_PoEInfos.PoEInfos.Length);

            OnResetFormData();

            SubscribeConfigDataChange(m_PoEInfos);
        }

        public override void OnResetFormData()
        {
            if (m_PoEInfos == null)
                return;

            for (int i = 0; i < m_EnableBoxes.Length; i++)
            {
                SinglePortPoeInfoV2 info = m_PoEInfos.PoEInfos[i];
                m_EnableBoxes[i].Checked = info.EnablePoE;
                m_StatusLabels[i].Text = m_StatusStr.Replace("%V%", info.PortVoltage.ToString()).Replace("%C%", info.PortCurrent.ToString())
                    .Replace("%P%", info.PortPower.ToString()).Replace("%T%", info.PortTemperature.ToString());
            }

            base.OnResetFormData();
        }

        public override void UpdateConfigData()
        {
            if (m_PoEInfos == null)
                return;

            for (int i = 0; i < m_EnableBoxes.Length; i++)
            {
                if (m_PoEInfos.PoEInfos[i].EnablePoE != m_EnableBoxes[i].Checked)
                    m_PoEInfos.PoEInfos[i].EnablePoE = m_EnableBoxes[i].Checked;
            }
        }

        public override bool IsDirty
        {
            get
            {
                if (m_PoEInfos == null)
                    return false;

                for (int i = 0; i < m_EnableBoxes.Length; i++)
                {
                    if (m_PoEInfos.PoEInfos[i].EnablePoE != m_EnableBoxes[i].Checked)
                        return true;
                }
                return false;
            }
        }
        #endregion

        #region Private methods
        private void CreatePortRows(int portAmount)
        {
            m_EnableBoxes = new CheckBox[portAmount];
            m_StatusLabels = new Label[portAmount];

            this.groupBox1.SuspendLayout();
            this.groupBox1.Controls.Clear();
            for (int i = 0; i < portAmount; i++)
            {
                m_EnableBoxes[i] = new CheckBox();
                m_EnableBoxes[i].Name = "cbPoE" + i;
                m_EnableBoxes[i].Text = m_EnableStr;
                m_EnableBoxes[i].CheckedChanged += new System.EventHandler(this.HandleFormDataChanged);
                m_StatusLabels[i] = new Label();
                m_StatusLabels[i].Name = "labStatus" + i;
                m_StatusLabels[i].Size = new System.Drawing.Size(300, 16);
                DeviceFormLayout.AddRow(this.groupBox1, i, m_PortStr + " " + (i + 1).ToString(), m_EnableBoxes[i], m_StatusLabels[i]);
            }
            this.groupBox1.Height = DeviceFormLayout.GroupHeight(portAmount);
            this.Height = this.groupBox1.Height + 10;
            this.groupBox1.ResumeLayout(false);
        }

        private void HandleFormDataChanged(object sender, EventArgs e)
        {
            OnFormDataChanged();
        }
        #endregion

        #region Layout
        private System.Windows.Forms.GroupBox groupBox1;

        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Location = new System.Drawing.Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(530, DeviceFormLayout.GroupHeight(0));
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "PoE";
            // 
            // DevicePoeForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.Controls.Add(this.groupBox1);
            this.Name = "DevicePoeForm";
            this.Size = new System.Drawing.Size(540, 40);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
