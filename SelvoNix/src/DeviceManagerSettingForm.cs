/*
 * Settings page of the device manager. It edits the keys that DeviceManager.ApplySettings,
 * DeviceManager.Initiate and DeviceDetector read from the SelvoNix_DeviceManager node, with the
 * same defaults those readers use.
 */
using System;
using System.Windows.Forms;

using SelbeVex;

namespace SelvoNix
{
    public class DeviceManagerSettingForm : SettingFormBase
    {
        #region Data
        protected static SelnoviaDataNode m_LanguageDataNode = null;
        protected static SelnoviaDataNode m_LayoutDataNode = null;
        protected static SelnoviaDataNode m_ResourceDataNode = null;
        #endregion

        #region Window Form Designer code
        private System.ComponentModel.IContainer components = null;
        private Label lbGroupingMethod;
        private ComboBox cbGroupingMethod;
        private CheckBox chShowEmptyTypeNode;
        private CheckBox chExpandFoundDevice;
        private CheckBox chAutomaticAnswerInstallation;
        private Label lbDeviceTrackerPeriod;
        private NumericUpDown nudDeviceTrackerPeriod;
        private Label lbDeviceTrackerMaxFailCount;
        private NumericUpDown nudDeviceTrackerMaxFailCount;
        private Label lbStartDetectorDelay;
        private NumericUpDown nudStartDetectorDelay;
        private Label lbDetectionPeriod;
        private NumericUpDown nudDetectionPeriod;
        #endregion

        #region Constructor
        public DeviceManagerSettingForm(SelnoviaDataNode dataNode) : base(dataNode)
        {
            InitializeComponent();
            LoadDataNode("DeviceManagerSettingForm");
            // Only the methods that DeviceManager.AddDeviceNode places devices for.
            this.cbGroupingMethod.Items.Add(GroupingMethod.None.ToString());
            this.cbGroupingMethod.Items.Add(GroupingMethod.ByType.ToString());
            LoadSettings();
        }
        #endregion

        #region Property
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
        #endregion

        #region Methods
        private static decimal Clamp(NumericUpDown nud, int value)
        {
            return Math.Max(nud.Minimum, Math.Min(nud.Maximum, value));
        }

        public override void LoadSettings()
        {
            GroupingMethod gm = DeviceManager.GetGroupingFromString(m_DataNode["GroupingMethod"].GetString(GroupingMethod.ByType.ToString()), GroupingMethod.ByType);
            this.cbGroupingMethod.SelectedItem = gm.ToString();
            this.chShowEmptyTypeNode.Checked = m_DataNode["ShowEmptyTypeNode"].GetBoolean(false);
            this.chExpandFoundDevice.Checked = m_DataNode["ExpandFoundDevice"].GetBoolean(true);
            this.chAutomaticAnswerInstallation.Checked = m_DataNode["AutomaticAnswerInstallation"].GetBoolean(true);
            this.nudDeviceTrackerPeriod.Value = Clamp(this.nudDeviceTrackerPeriod, m_DataNode["DeviceTrackerPeriod"].GetInt32(10));
            this.nudDeviceTrackerMaxFailCount.Value = Clamp(this.nudDeviceTrackerMaxFailCount, m_DataNode["DeviceTrackerMaxFailCount"].GetInt32(3));
            this.nudStartDetectorDelay.Value = Clamp(this.nudStartDetectorDelay, m_DataNode["StartDetectorDelay"].GetInt32(0));
            this.nudDetectionPeriod.Value = Clamp(this.nudDetectionPeriod, m_DataNode["DetectionPeriod"].GetInt32(30));
        }

        public override void SaveSettings()
        {
            m_DataNode["GroupingMethod"].Text = (string)this.cbGroupingMethod.SelectedItem;
            m_DataNode["ShowEmptyTypeNode"].Text = this.chShowEmptyTypeNode.Checked.ToString();
            m_DataNode["ExpandFoundDevice"].Text = this.chExpandFoundDevice.Checked.ToString();
            m_DataNode["AutomaticAnswerInstallation"].Text = this.chAutomaticAnswerInstallation.Checked.ToString();
            m_DataNode["DeviceTrackerPeriod"].Text = ((int)this.nudDeviceTrackerPeriod.Value).ToString();
            m_DataNode["DeviceTrackerMaxFailCount"].Text = ((int)this.nudDeviceTrackerMaxFailCount.Value).ToString();
            m_DataNode["StartDetectorDelay"].Text = ((int)this.nudStartDetectorDelay.Value).ToString();
            m_DataNode["DetectionPeriod"].Text = ((int)this.nudDetectionPeriod.Value).ToString();
            m_DataNode.Root.Save();
        }
        #endregion

        #region Component Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region InitializeComponent
        private void InitializeComponent()
        {
            this.lbGroupingMethod = new System.Windows.Forms.Label();
            this.cbGroupingMethod = new System.Windows.Forms.ComboBox();
            this.chShowEmptyTypeNode = new System.Windows.Forms.CheckBox();
            this.chExpandFoundDevice = new System.Windows.Forms.CheckBox();
            this.chAutomaticAnswerInstallation = new System.Windows.Forms.CheckBox();
            this.lbDeviceTrackerPeriod = new System.Windows.Forms.Label();
            this.nudDeviceTrackerPeriod = new System.Windows.Forms.NumericUpDown();
            this.lbDeviceTrackerMaxFailCount = new System.Windows.Forms.Label();
            this.nudDeviceTrackerMaxFailCount = new System.Windows.Forms.NumericUpDown();
            this.lbStartDetectorDelay = new System.Windows.Forms.Label();
            this.nudStartDetectorDelay = new System.Windows.Forms.NumericUpDown();
            this.lbDetectionPeriod = new System.Windows.Forms.Label();
            this.nudDetectionPeriod = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.nudDeviceTrackerPeriod)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDeviceTrackerMaxFailCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudStartDetectorDelay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDetectionPeriod)).BeginInit();
            this.SuspendLayout();
            // 
            // lbGroupingMethod
            // 
            this.lbGroupingMethod.AutoSize = true;
            this.lbGroupingMethod.Location = new System.Drawing.Point(12, 15);
            this.lbGroupingMethod.Name = "lbGroupingMethod";
            this.lbGroupingMethod.Text = "Grouping method";
            // 
            // cbGroupingMethod
            // 
            this.cbGroupingMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbGroupingMethod.Location = new System.Drawing.Point(230, 12);
            this.cbGroupingMethod.Name = "cbGroupingMethod";
            this.cbGroupingMethod.Size = new System.Drawing.Size(150, 20);
            this.cbGroupingMethod.TabIndex = 0;
            // 
            // chShowEmptyTypeNode
            // 
            this.chShowEmptyTypeNode.AutoSize = true;
            this.chShowEmptyTypeNode.Location = new System.Drawing.Point(12, 42);
            this.chShowEmptyTypeNode.Name = "chShowEmptyTypeNode";
            this.chShowEmptyTypeNode.TabIndex = 1;
            this.chShowEmptyTypeNode.Text = "Show device types without devices";
            // 
            // chExpandFoundDevice
            // 
            this.chExpandFoundDevice.AutoSize = true;
            this.chExpandFoundDevice.Location = new System.Drawing.Point(12, 66);
            this.chExpandFoundDevice.Name = "chExpandFoundDevice";
            this.chExpandFoundDevice.TabIndex = 2;
            this.chExpandFoundDevice.Text = "Expand found devices";
            // 
            // chAutomaticAnswerInstallation
            // 
            this.chAutomaticAnswerInstallation.AutoSize = true;
            this.chAutomaticAnswerInstallation.Location = new System.Drawing.Point(12, 90);
            this.chAutomaticAnswerInstallation.Name = "chAutomaticAnswerInstallation";
            this.chAutomaticAnswerInstallation.TabIndex = 3;
            this.chAutomaticAnswerInstallation.Text = "Answer driver installation automatically";
            // 
            // lbDeviceTrackerPeriod
            // 
            this.lbDeviceTrackerPeriod.AutoSize = true;
            this.lbDeviceTrackerPeriod.Location = new System.Drawing.Point(12, 121);
            this.lbDeviceTrackerPeriod.Name = "lbDeviceTrackerPeriod";
            this.lbDeviceTrackerPeriod.Text = "Device tracking period (s)";
            // 
            // nudDeviceTrackerPeriod
            // 
            this.nudDeviceTrackerPeriod.Location = new System.Drawing.Point(230, 118);
            this.nudDeviceTrackerPeriod.Maximum = new decimal(new int[] { 3600, 0, 0, 0 });
            this.nudDeviceTrackerPeriod.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudDeviceTrackerPeriod.Name = "nudDeviceTrackerPeriod";
            this.nudDeviceTrackerPeriod.Size = new System.Drawing.Size(80, 22);
            this.nudDeviceTrackerPeriod.TabIndex = 4;
            this.nudDeviceTrackerPeriod.Value = new decimal(new int[] { 10, 0, 0, 0 });
            // 
            // lbDeviceTrackerMaxFailCount
            // 
            this.lbDeviceTrackerMaxFailCount.AutoSize = true;
            this.lbDeviceTrackerMaxFailCount.Location = new System.Drawing.Point(12, 149);
            this.lbDeviceTrackerMaxFailCount.Name = "lbDeviceTrackerMaxFailCount";
            this.lbDeviceTrackerMaxFailCount.Text = "Device tracking failures allowed";
            // 
            // nudDeviceTrackerMaxFailCount
            // 
            this.nudDeviceTrackerMaxFailCount.Location = new System.Drawing.Point(230, 146);
            this.nudDeviceTrackerMaxFailCount.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            this.nudDeviceTrackerMaxFailCount.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudDeviceTrackerMaxFailCount.Name = "nudDeviceTrackerMaxFailCount";
            this.nudDeviceTrackerMaxFailCount.Size = new System.Drawing.Size(80, 22);
            this.nudDeviceTrackerMaxFailCount.TabIndex = 5;
            this.nudDeviceTrackerMaxFailCount.Value = new decimal(new int[] { 3, 0, 0, 0 });
            // 
            // lbStartDetectorDelay
            // 
            this.lbStartDetectorDelay.AutoSize = true;
            this.lbStartDetectorDelay.Location = new System.Drawing.Point(12, 177);
            this.lbStartDetectorDelay.Name = "lbStartDetectorDelay";
            this.lbStartDetectorDelay.Text = "Start detection after (s, -1 = never)";
            // 
            // nudStartDetectorDelay
            // 
            this.nudStartDetectorDelay.Location = new System.Drawing.Point(230, 174);
            this.nudStartDetectorDelay.Maximum = new decimal(new int[] { 3600, 0, 0, 0 });
            this.nudStartDetectorDelay.Minimum = new decimal(new int[] { 1, 0, 0, -2147483648 });
            this.nudStartDetectorDelay.Name = "nudStartDetectorDelay";
            this.nudStartDetectorDelay.Size = new System.Drawing.Size(80, 22);
            this.nudStartDetectorDelay.TabIndex = 6;
            // 
            // lbDetectionPeriod
            // 
            this.lbDetectionPeriod.AutoSize = true;
            this.lbDetectionPeriod.Location = new System.Drawing.Point(12, 205);
            this.lbDetectionPeriod.Name = "lbDetectionPeriod";
            this.lbDetectionPeriod.Text = "Detection period (s)";
            // 
            // nudDetectionPeriod
            // 
            this.nudDetectionPeriod.Location = new System.Drawing.Point(230, 202);
            this.nudDetectionPeriod.Maximum = new decimal(new int[] { 3600, 0, 0, 0 });
            this.nudDetectionPeriod.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudDetectionPeriod.Name = "nudDetectionPeriod";
            this.nudDetectionPeriod.Size = new System.Drawing.Size(80, 22);
            this.nudDetectionPeriod.TabIndex = 7;
            this.nudDetectionPeriod.Value = new decimal(new int[] { 30, 0, 0, 0 });
            // 
            // DeviceManagerSettingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.Controls.Add(this.lbGroupingMethod);
            this.Controls.Add(this.cbGroupingMethod);
            this.Controls.Add(this.chShowEmptyTypeNode);
            this.Controls.Add(this.chExpandFoundDevice);
            this.Controls.Add(this.chAutomaticAnswerInstallation);
            this.Controls.Add(this.lbDeviceTrackerPeriod);
            this.Controls.Add(this.nudDeviceTrackerPeriod);
            this.Controls.Add(this.lbDeviceTrackerMaxFailCount);
            this.Controls.Add(this.nudDeviceTrackerMaxFailCount);
            this.Controls.Add(this.lbStartDetectorDelay);
            this.Controls.Add(this.nudStartDetectorDelay);
            this.Controls.Add(this.lbDetectionPeriod);
            this.Controls.Add(this.nudDetectionPeriod);
            this.Name = "DeviceManagerSettingForm";
            this.Size = new System.Drawing.Size(380, 240);
            ((System.ComponentModel.ISupportInitialize)(this.nudDeviceTrackerPeriod)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDeviceTrackerMaxFailCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudStartDetectorDelay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDetectionPeriod)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion InitializeComponent
        #endregion
    }
}
