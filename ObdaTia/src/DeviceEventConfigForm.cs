/*
 * Event page of a device (PortEventInfoV2): for each of its events the action that fires it (low
 * to high, high to low or any change), the inputs that trigger it (D0-D3) and the server (address
 * and port) that the device reports it to.
 */
using System;
using System.Net;
using System.Windows.Forms;
using SelbeVex;
using JALBEBEXConfigNew;

namespace ObdaTia
{
    public class DeviceEventConfigForm : ConfigDataBaseForm
    {
        #region translatable string
        private static string m_EventStr = "Event";
        private static string m_LtoHStr = "Low to High";
        private static string m_HtoLStr = "High to Low";
        private static string m_ChangeStr = "Change";
        private static string m_Message1 = "Invalid IP address";
        private static string m_Message2 = "Invalid port number";
        private static string m_Message3 = "This action is not supported by the device";
        #endregion

        #region Private fields
        private const int TriggerAmount = 4;
        private PortEventInfoV2 m_EventInfos;
        private ComboBox[] m_ActionBoxes = new ComboBox[PortEventInfoV2.MaxEventAmount];
        private CheckBox[,] m_TriggerBoxes = new CheckBox[PortEventInfoV2.MaxEventAmount, TriggerAmount];
        private TextBox[] m_ServerIPBoxes = new TextBox[PortEventInfoV2.MaxEventAmount];
        private TextBox[] m_ServerPortBoxes = new TextBox[PortEventInfoV2.MaxEventAmount];
        private ErrorProvider m_ErrorProvider = new ErrorProvider();
        private Control m_InvalidControl;

        #region For Skin Support
        private static SelnoviaDataNode m_LanguageDataNode = null;
        private static SelnoviaDataNode m_LayoutDataNode = null;
        private static SelnoviaDataNode m_ResourceDataNode = null;
        #endregion
        #endregion

        #region Constructor
        public DeviceEventConfigForm()
            : this(null)
        {
        }

        public DeviceEventConfigForm(DeviceBase device)
            : base(device)
        {
            LoadDataNode("DeviceEventConfigForm");
            m_EventStr = m_LanguageDataNode["EventStr"].GetString(m_EventStr);
            m_LtoHStr = m_LanguageDataNode["LtoHStr"].GetString(m_LtoHStr);
            m_HtoLStr = m_LanguageDataNode["HtoLStr"].GetString(m_HtoLStr);
            m_ChangeStr = m_LanguageDataNode["ChangeStr"].GetString(m_ChangeStr);
            m_Message1 = m_LanguageDataNode["Message1"].GetString(m_Message1);
            m_Message2 = m_LanguageDataNode["Message2"].GetString(m_Message2);
            m_Message3 = m_LanguageDataNode["Message3"].GetString(m_Message3);

            InitializeComponent();

            m_ErrorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
        }

        public override SelnoviaDataNode LanguageDataNode { get { return m_LanguageDataNode; } set { m_LanguageDataNode = value; } }

        public override SelnoviaDataNode LayoutDataNode { get { return m_LayoutDataNode; } set { m_LayoutDataNode = value; } }

        public override SelnoviaDataNode ResourceDataNode { get { return m_ResourceDataNode; } set { m_ResourceDataNode = value; } }
        #endregion

        #region Public methods
        public void SetFormData(PortEventInfoV2 eventInfos)
        {
            m_EventInfos = eventInfos;

            OnResetFormData();

            SubscribeConfigDataChange(m_EventInfos);
        }

        public override void OnResetFormData()
        {
            if (m_EventInfos == null)
                return;

            for (int i = 0; i < PortEventInfoV2.MaxEventAmount; i++)
            {
                SinglePortEventInfoV2 info = m_EventInfos.BaseInfo[i];
                m_ActionBoxes[i].SelectedIndex = (info.EventAction <= (ushort)EnumEventAction.Change) ? info.EventAction : -1;
                for (int t = 0; t < TriggerAmount; t++)
                {
                    m_TriggerBoxes[i, t].Checked = (info.EventTrigger & (1u << t)) != 0;
                }
                m_ServerIPBoxes[i].Text = (info.ServerIP != null) ? info.ServerIP.ToString() : string.Empty;
                m_ServerPortBoxes[i].Text = info.ServerPort.ToString();
            }
            m_ErrorProvider.Clear();

            base.OnResetFormData();
        }

        public override void UpdateConfigData()
        {
            if (m_EventInfos == null)
                return;

            for (int i = 0; i < PortEventInfoV2.MaxEventAmount; i++)
            {
                SinglePortEventInfoV2 info = m_EventInfos.BaseInfo[i];

                if (m_ActionBoxes[i].SelectedIndex >= 0 && info.EventAction != (ushort)m_ActionBoxes[i].SelectedIndex)
                    info.EventAction = (ushort)m_ActionBoxes[i].SelectedIndex;

                uint trigger = GetEditedTrigger(i);
                if (info.EventTrigger != trigger)
                    info.EventTrigger = trigger;

                IPAddress serverIP = IPAddress.Parse(m_ServerIPBoxes[i].Text.Trim());
                if (!serverIP.Equals(info.ServerIP))
                    info.ServerIP = serverIP;

                ushort serverPort = ushort.Parse(m_ServerPortBoxes[i].Text.Trim());
                if (info.ServerPort != serverPort)
                    info.ServerPort = serverPort;
            }
        }

        public override bool IsDirty
        {
            get
            {
                if (m_EventInfos == null)
                    return false;

                for (int i = 0; i < PortEventInfoV2.MaxEventAmount; i++)
                {
                    SinglePortEventInfoV2 info = m_EventInfos.BaseInfo[i];
                    if ((m_ActionBoxes[i].SelectedIndex >= 0 && info.EventAction != (ushort)m_ActionBoxes[i].SelectedIndex)
                        || info.EventTrigger != GetEditedTrigger(i)
                        || m_ServerIPBoxes[i].Text.Trim() != ((info.ServerIP != null) ? info.ServerIP.ToString() : string.Empty)
                        || m_ServerPortBoxes[i].Text.Trim() != info.ServerPort.ToString())
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Each server needs an IPv4 address and a port (0-65535), and the chosen action must be
        /// one the device lists in the event's action flags (when it lists any).
        /// </summary>
        public override bool CheckUserInputValidate()
        {
            if (m_EventInfos == null)
                return true;

            m_ErrorProvider.Clear();
            m_InvalidControl = null;

            for (int i = 0; i < PortEventInfoV2.MaxEventAmount; i++)
            {
                IPAddress address;
                if (!IPAddress.TryParse(m_ServerIPBoxes[i].Text.Trim(), out address)
                    || address.AddressFamily != System.Net.Sockets.AddressFamily.InterNetwork)
                    SetInvalid(m_ServerIPBoxes[i], m_Message1);

                ushort port;
                if (!ushort.TryParse(m_ServerPortBoxes[i].Text.Trim(), out port))
                    SetInvalid(m_ServerPortBoxes[i], m_Message2);

                ushort flags = m_EventInfos.BaseInfo[i].EventActionFlag;
                int action = m_ActionBoxes[i].SelectedIndex;
                if (flags != 0 && action >= 0 && (flags & (1 << action)) == 0)
                    SetInvalid(m_ActionBoxes[i], m_Message3);
            }

            return m_InvalidControl == null;
        }

        public override void FocusOnInvalidControl()
        {
            if (m_InvalidControl != null)
                m_InvalidControl.Focus();
        }
        #endregion

        #region Private methods
        /// <summary>
        /// The trigger bits as the check boxes set them (EnumEventTrigger D0-D3); other bits stay as
        /// the device reported them.
        /// </summary>
        private uint GetEditedTrigger(int index)
        {
            uint trigger = m_EventInfos.BaseInfo[index].EventTrigger;
            for (int t = 0; t < TriggerAmount; t++)
            {
                if (m_TriggerBoxes[index, t].Checked)
                    trigger |= (1u << t);
                else
                    trigger &= ~(1u << t);
            }
            return trigger;
        }

        private void SetInvalid(Control control, string message)
        {
            m_ErrorProvider.SetError(control, message);
            if (m_InvalidControl == null)
                m_InvalidControl = control;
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
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Location = new System.Drawing.Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(700, DeviceFormLayout.GroupHeight(PortEventInfoV2.MaxEventAmount));
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Event";
            for (int i = 0; i < PortEventInfoV2.MaxEventAmount; i++)
            {
                Control[] cells = new Control[3 + TriggerAmount];
                m_ActionBoxes[i] = new ComboBox();
                m_ActionBoxes[i].DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
                m_ActionBoxes[i].Items.AddRange(new object[] { m_LtoHStr, m_HtoLStr, m_ChangeStr });
                m_ActionBoxes[i].Name = "cbAction" + i;
                m_ActionBoxes[i].Size = new System.Drawing.Size(100, 20);
                m_ActionBoxes[i].SelectedIndexChanged += new System.EventHandler(this.HandleFormDataChanged);
                cells[0] = m_ActionBoxes[i];
                for (int t = 0; t < TriggerAmount; t++)
                {
                    m_TriggerBoxes[i, t] = new CheckBox();
                    m_TriggerBoxes[i, t].Name = "cbTrigger" + i + "_" + t;
                    m_TriggerBoxes[i, t].Text = ((EnumEventTrigger)(1 << t)).ToString();
                    m_TriggerBoxes[i, t].CheckedChanged += new System.EventHandler(this.HandleFormDataChanged);
                    cells[1 + t] = m_TriggerBoxes[i, t];
                }
                m_ServerIPBoxes[i] = new TextBox();
                m_ServerIPBoxes[i].Name = "tbServerIP" + i;
                m_ServerIPBoxes[i].Size = new System.Drawing.Size(110, 22);
                m_ServerIPBoxes[i].TextChanged += new System.EventHandler(this.HandleFormDataChanged);
                cells[1 + TriggerAmount] = m_ServerIPBoxes[i];
                m_ServerPortBoxes[i] = new TextBox();
                m_ServerPortBoxes[i].Name = "tbServerPort" + i;
                m_ServerPortBoxes[i].Size = new System.Drawing.Size(50, 22);
                m_ServerPortBoxes[i].TextChanged += new System.EventHandler(this.HandleFormDataChanged);
                cells[2 + TriggerAmount] = m_ServerPortBoxes[i];
                DeviceFormLayout.AddRow(this.groupBox1, i, m_EventStr + " " + (i + 1).ToString(), cells);
            }
            // 
            // DeviceEventConfigForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.Controls.Add(this.groupBox1);
            this.Name = "DeviceEventConfigForm";
            this.Size = new System.Drawing.Size(710, this.groupBox1.Height + 10);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
