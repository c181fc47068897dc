/*
 * Shows a fixed set of wireless tuning parameters in an owner-drawn two-column list and lets the
 * user edit some of them through controls placed over the value cells. SetFormData supplies the
 * record; OnResetFormData adds one row for each parameter whose bit is set in its ParaConf mask.
 * Drawing a value cell creates that row's editor once. The editor is found again by a name built
 * from the parameter's display text, and later passes use that name to refresh it, validate it,
 * compare it with the record and write it back. Every edit calls OnFormDataChanged. IsDirty checks
 * and compares the values, and UpdateConfigData copies them into the record.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using ObdaTia;
using JALBEBEXConfigBase;
using SelbeVex;
using MaskedTextBox = SelbeVex.MaskedTextBox;

namespace SelviRo
{
    /// <summary>
    /// A configuration page built on ConfigDataBaseForm. Every method except the constructors reads
    /// m_WirelessInfo, so SetFormData must run before the list is drawn or any override is used.
    /// </summary>
    public class WirelessAdvancedConfigFormV1 : ConfigDataBaseForm
    {
        /// <summary>
        /// The record being edited. It is supplied by SetFormData; values are read from it on reset
        /// and written back to it in UpdateConfigData.
        /// </summary>
        private JALBEBEXConfigOld.WirelessInfoV1 m_WirelessInfo;
        /// <summary>
        /// Maps each parameter bit to its display text. The same text labels the list row and, with
        /// spaces changed to underscores, names the editor control, so two parameters must never
        /// share the same text.
        /// </summary>
        private SelnoviaUnsortedList m_ConfigParameter = new SelnoviaUnsortedList();
        /// <summary>
        /// Maps each parameter bit to the Type of editor to create for it. Hashtable.Add throws on
        /// a duplicate key, so each parameter can be registered only once.
        /// </summary>
        private Hashtable m_ConfigParameterControl = new Hashtable();
        /// <summary>
        /// Shows range and format errors next to editors; IsDirty clears it before it checks again.
        /// </summary>
        private ErrorProvider m_ErrorProvide = new ErrorProvider();
        /// <summary>
        /// Comparing this with m_ConfigParameterControl entries decides that a masked integer box
        /// is created for that parameter.
        /// </summary>
        private static Type maskTextBoxType = typeof(MaskedTextBox);
        /// <summary>
        /// Resolved when the type is first used; with throwOnError set, a failed lookup throws
        /// instead of returning null.
        /// </summary>
        private static Type textboxType = System.Type.GetType(
            "System.Windows.Forms.TextBox, System.Windows.Forms, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089",
            true, true);
        /// <summary>
        /// The other editor kind. PreambleType is the only parameter mapped to it.
        /// </summary>
        private static Type comboboxType = System.Type.GetType(
            "System.Windows.Forms.ComboBox, System.Windows.Forms, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089",
            true, true);

        /// <summary>
        /// Each value is a distinct single bit, so one parameter is tested against ParaConf as
        /// (ParaConf &amp; bit) == bit. None is zero, so a key of zero means "no parameter".
        /// </summary>
        public enum ConfigParameter : int
        {
            /// <summary>
            /// Example: a ParaConf of 4101 is 4096 + 4 + 1, which shows the Preamble Type, Fragment
            /// Threshold and Beacon Interval rows.
            /// </summary>
            BeaconInterval = 1, RTSThreshold = 2, FragThreshold = 4, LongRetryLimit = 8,
            ShortRetryLimit = 16, ListenInterval = 32, DtimWindow = 64, AtimWindow = 128,
            ActiveScanTimer = 256, PassiveScanTimer = 512, AuthenticationTimeout = 1024,
            AssociationTimeout = 2048, PreambleType = 4096, AntennaConf = 8192, TxPower = 16384
        };

        /// <summary>
        /// These strings are static, so every instance shares them. Each constructor replaces them
        /// with text from the language node and passes the current value as the fallback.
        /// </summary>
        static string m_Message1 = "Beacon Interval";
        static string m_Message2 = "RTS Threshold";
        static string m_Message3 = "Fragment Threshold";
        static string m_Message4 = "Long Retry Limit";
        static string m_Message5 = "Short Retry Limit";
        static string m_Message6 = "Dtim Window";
        static string m_Message7 = "Listen Interval";
        static string m_Message8 = "Atim Window";
        static string m_Message9 = "Active Scan Timer";
        static string m_Message10 = "Passive Scan Timer";
        static string m_Message11 = "Authentication Timeout";
        static string m_Message12 = "Association Timeout";
        static string m_Message13 = "Preamble Type";
        static string m_Message14 = "Antenna Mode";
        static string m_Message15 = "Transmission Power";
        static string m_Message16 = "Long";
        static string m_Message17 = "Short";

        /// <summary>
        /// Error texts for IsTextBoxValudVaild; the range message is appended after "min~max".
        /// </summary>
        static string m_MsgInvalidNumeric = "invalid numeric format";
        static string m_MsgValidRange = " is the valid range";

        /// <summary>
        /// Static backing stores, so the three data-node properties below have one value for every
        /// instance of this form.
        /// </summary>
        static SelnoviaDataNode m_LanguageDataNode = null;
        static SelnoviaDataNode m_LayoutDataNode = null;
        static SelnoviaDataNode m_ResourceDataNode = null;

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
        /// Builds the form with a null device and runs the same setup.
        /// </summary>
        public WirelessAdvancedConfigFormV1() : this(null)
        {

        }

        /// <summary>
        /// Order matters: controls exist first, then the localized names, and only then are the
        /// names stored in the maps.
        /// </summary>
        public WirelessAdvancedConfigFormV1(DeviceBase device)
            : base(device)
        {
            InitializeComponent();
            // The lookups below dereference m_LanguageDataNode, so this call must leave it
            // non-null.
            LoadDataNode("WirelessAdvancedConfigFormV1");
            m_Message1 = m_LanguageDataNode["Message1"].GetString(m_Message1);
            m_Message2 = m_LanguageDataNode["Message2"].GetString(m_Message2);
            m_Message3 = m_LanguageDataNode["Message3"].GetString(m_Message3);
            m_Message4 = m_LanguageDataNode["Message4"].GetString(m_Message4);
            m_Message5 = m_LanguageDataNode["Message5"].GetString(m_Message5);
            m_Message6 = m_LanguageDataNode["Message6"].GetString(m_Message6);
            m_Message7 = m_LanguageDataNode["Message7"].GetString(m_Message7);
            m_Message8 = m_LanguageDataNode["Message8"].GetString(m_Message8);
            m_Message9 = m_LanguageDataNode["Message9"].GetString(m_Message9);
            m_Message10 = m_LanguageDataNode["Message10"].GetString(m_Message10);
            m_Message11 = m_LanguageDataNode["Message11"].GetString(m_Message11);
            m_Message12 = m_LanguageDataNode["Message12"].GetString(m_Message12);
            m_Message13 = m_LanguageDataNode["Message13"].GetString(m_Message13);
            m_Message14 = m_LanguageDataNode["Message14"].GetString(m_Message14);
            m_Message15 = m_LanguageDataNode["Message15"].GetString(m_Message15);
            m_Message16 = m_LanguageDataNode["Message16"].GetString(m_Message16);
            m_Message17 = m_LanguageDataNode["Message17"].GetString(m_Message17);
            // These two keys are the field names, not the MessageN pattern used above.
            m_MsgInvalidNumeric = m_LanguageDataNode["m_MsgInvalidNumeric"].GetString(m_MsgInvalidNumeric);
            m_MsgValidRange = m_LanguageDataNode["m_MsgValidRange"].GetString(m_MsgValidRange);

            // Registers every parameter in the same order as the enum, except that ListenInterval
            // comes before DtimWindow. A row is shown only when ParaConf also has its bit set.
            AddParameterControlMapping((uint)ConfigParameter.BeaconInterval, m_Message1, maskTextBoxType);
            AddParameterControlMapping((uint)ConfigParameter.RTSThreshold, m_Message2, maskTextBoxType);
            AddParameterControlMapping((uint)ConfigParameter.FragThreshold, m_Message3, maskTextBoxType);
            AddParameterControlMapping((uint)ConfigParameter.LongRetryLimit, m_Message4, maskTextBoxType);
            AddParameterControlMapping((uint)ConfigParameter.ShortRetryLimit, m_Message5, maskTextBoxType);
            AddParameterControlMapping((uint)ConfigParameter.ListenInterval, m_Message7, maskTextBoxType);
            AddParameterControlMapping((uint)ConfigParameter.DtimWindow, m_Message6, maskTextBoxType);
            AddParameterControlMapping((uint)ConfigParameter.AtimWindow, m_Message8, maskTextBoxType);
            AddParameterControlMapping((uint)ConfigParameter.ActiveScanTimer, m_Message9, maskTextBoxType);
            AddParameterControlMapping((uint)ConfigParameter.PassiveScanTimer, m_Message10, maskTextBoxType);
            AddParameterControlMapping((uint)ConfigParameter.AuthenticationTimeout, m_Message11, maskTextBoxType);
            AddParameterControlMapping((uint)ConfigParameter.AssociationTimeout, m_Message12, maskTextBoxType);
            // The only entry that gets a combo box; every other one gets a masked integer box.
            AddParameterControlMapping((uint)ConfigParameter.PreambleType, m_Message13, comboboxType);
            AddParameterControlMapping((uint)ConfigParameter.AntennaConf, m_Message14, maskTextBoxType);
            AddParameterControlMapping((uint)ConfigParameter.TxPower, m_Message15, maskTextBoxType);
        }
        /// <summary>
        /// Adds the same key to both maps, so the name lookup and the editor-type lookup stay in
        /// step.
        /// </summary>
        private void AddParameterControlMapping(uint type, string Name, Type controlType)
        {
            m_ConfigParameter.Add(type, Name);
            m_ConfigParameterControl.Add(type, controlType);
        }

        //This function must be used, otherwise, the internal data structrure will be wrong
        public void SetFormData(JALBEBEXConfigOld.WirelessInfoV1 wirelessInfo)
        {
            // Stores the record, builds the rows from it, and only then subscribes to its changes,
            // so the rebuild itself does not go through the subscription.
            m_WirelessInfo = wirelessInfo;
            OnResetFormData();
            SubscribeConfigDataChange(m_WirelessInfo);
        }

        /// <summary>
        /// Called while a value cell is drawn. It creates the cell's editor only the first time;
        /// later draws find it by name and return, so the editor keeps its current text.
        /// </summary>
        private void AddSubItem(DrawListViewSubItemEventArgs e, uint Parameter)
        {
            string itemName = (string)m_ConfigParameter[Parameter];
            // Example: "Beacon Interval" becomes the control name "Beacon_Interval".
            itemName = itemName.Replace(' ', '_');

            if (GetControlByName(itemName) != null)//it already exists
                return;

            Control textbox = null;
            // The edit handler is attached before PostAddSubItem and before the text is set below.
            if ((Type)m_ConfigParameterControl[Parameter] == maskTextBoxType)
            {
                textbox = new MaskedTextBox();
                textbox.TextChanged += new EventHandler(HandleFormDataChanged);
            }
            else if ((Type)m_ConfigParameterControl[Parameter] == comboboxType)
            {
                textbox = new ComboBox();
                ((ComboBox)textbox).SelectedIndexChanged += new EventHandler(HandleFormDataChanged);
            }
            else
                return;

            // Name, position and size are set before the control is added to Controls, because
            // PostAddSubItem finds it by this name.
            textbox.Name = itemName;
            // e.Bounds is relative to the list view, but the editor is a child of the form, so the
            // list view's location is added. Example: a cell at (180, 40) with the list at (3, 3)
            // puts the editor at (183, 43).
            textbox.Location = new Point(e.Bounds.Location.X + listView1.Location.X,
                e.Bounds.Location.Y + listView1.Location.Y);
            textbox.Size = e.Bounds.Size;
            Controls.Add(textbox);
            // Keeps the editor above the list view so it covers the drawn cell.
            textbox.BringToFront();

            // Applies the per-parameter limits or the combo items now that the control can be
            // found by name.
            PostAddSubItem(e, Parameter);

            // Only masked boxes take the cell text; the combo box gets its selection in
            // PostAddSubItem.
            if ((Type)m_ConfigParameterControl[Parameter] == maskTextBoxType)
            {
                textbox.Text = e.SubItem.Text;
            }
        }

        /// <summary>
        /// Shared by every editor, so any text or selection change tells the base form that the
        /// data changed.
        /// </summary>
        private void HandleFormDataChanged(object sender, EventArgs e)
        {
            OnFormDataChanged();
        }

        /// <summary>
        /// Restricts the box to integers and caps the number of characters at the digit count of
        /// the maximum. Example: 3000 gives a MaxLength of 4, so 9999 can still be typed and is
        /// rejected later by IsTextBoxValudVaild.
        /// </summary>
        private void SetTextBoxLimit(MaskedTextBox textBox, int MaxValue)
        {
            if (textBox == null)
                return;
            textBox.Masked = DataMask.Integer;
            textBox.MaxLength = MaxValue.ToString().Length;
        }

        /// <summary>
        /// Returns true only if the text parses as an int within MinValue..MaxValue inclusive. On
        /// failure it sets an error on the box and returns false.
        /// </summary>
        private bool IsTextBoxValudVaild(MaskedTextBox textBox, int MinValue, int MaxValue)
        {
            if (textBox == null)
                return false;

            int value = 0;
            // Empty text fails here and gets the numeric-format message.
            if (!int.TryParse(textBox.Text, out value))
            {
                m_ErrorProvide.SetError(textBox, m_MsgInvalidNumeric);
                return false;
            }

            if (value < MinValue || value > MaxValue)
            {
                // Example: for 256 and 2346 the error reads "256~2346" followed by
                // m_MsgValidRange.
                m_ErrorProvide.SetError(textBox, MinValue.ToString() + "~" + MaxValue.ToString() + m_MsgValidRange);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sets up a newly created editor. Only Beacon Interval, RTS Threshold and Fragment
        /// Threshold get limits here, and only the preamble combo box gets items; other editors
        /// keep their defaults.
        /// </summary>
        private void PostAddSubItem(DrawListViewSubItemEventArgs e, uint Parameter)
        {
            string itemName = (string)m_ConfigParameter[Parameter];
            itemName = itemName.Replace(' ', '_');
            switch (Parameter)
            {
                case (uint)ConfigParameter.BeaconInterval:
                    SetTextBoxLimit((MaskedTextBox)GetControlByName(itemName), 65535);
                    break;
                case (uint)ConfigParameter.RTSThreshold:
                    SetTextBoxLimit((MaskedTextBox)GetControlByName(itemName), 3000);
                    break;
                case (uint)ConfigParameter.FragThreshold:
                    SetTextBoxLimit((MaskedTextBox)GetControlByName(itemName), 2346);
                    break;

                // The item order is the meaning: index 0 is m_Message16 and index 1 is
                // m_Message17. The selected index is taken directly from the record's
                // PreambleType.
                case (uint)ConfigParameter.PreambleType:
                    ComboBox combobox = (ComboBox)GetControlByName(itemName);
                    combobox.Items.Add(m_Message16);
                    combobox.Items.Add(m_Message17);
                    // The record's PreambleType must be 0 or 1 to match the two items just added.
                    combobox.SelectedIndex = (int)m_WirelessInfo.PreambleType;
                    break;
            }
        }

        /// <summary>
        /// Runs because the list view is owner-drawn. Value cells of known rows get an editor, name
        /// cells are drawn by hand, and all other cells use default drawing.
        /// </summary>
        private void listView1_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
            // Maps the row's text back to its parameter bit, which works only while every display
            // text is unique.
            uint parameter = (uint)m_ConfigParameter.GetKeyByValue(e.Item.Text);
            // Each row has a value cell in column 1, which is where its editor is placed.
            if ((parameter != 0) && (e.ColumnIndex == 1))
            {
                AddSubItem(e, parameter);
            }
            else if (e.ColumnIndex == 0)
            {
                e.DrawBackground();
                e.DrawFocusRectangle(e.Bounds);
                SizeF size = e.Graphics.MeasureString(e.Item.Text, this.Font);
                // Centers the text vertically in the row. Example: a row 30 high with text 20 high
                // gives a yPos of 5.
                float yPos = (e.Bounds.Size.Height - size.Height) / 2.0f;
                e.Graphics.DrawString(e.Item.Text, this.Font, 
                    System.Drawing.Brushes.Black,
                    new System.Drawing.RectangleF(new PointF(e.Bounds.Location.X, e.Bounds.Location.Y + yPos),
                    new SizeF(e.Bounds.Size.Width, e.Bounds.Size.Height)));
            }
            else
                e.DrawDefault = true;
        }

        /// <summary>
        /// Draws each header with its text centered both across and down the header cell.
        /// </summary>
        private void listView1_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
        {
            e.DrawBackground();
            SizeF size = e.Graphics.MeasureString(e.Header.Text, this.Font);
            float yPos = (e.Bounds.Size.Height - size.Height) / 2.0f;
            float xPos = (e.Bounds.Size.Width - size.Width) / 2.0f;
            e.Graphics.DrawString(e.Header.Text, this.Font,
                System.Drawing.Brushes.Black,
                new System.Drawing.RectangleF(new PointF(e.Bounds.Location.X + xPos, e.Bounds.Location.Y + yPos),
                new SizeF(e.Bounds.Size.Width, e.Bounds.Size.Height)));
        }

        /// <summary>
        /// Looks only at the form's direct children, which is where AddSubItem places the editors.
        /// It returns the first control whose name matches exactly, or null.
        /// </summary>
        private Control GetControlByName(string Name)
        {
            foreach (Control ctrl in Controls)
            {
                if (ctrl.Name.CompareTo(Name) == 0)
                    return ctrl;
            }
            return null;
        }

        /// <summary>
        /// Puts factory values into the editors of shown parameters that already have an editor.
        /// The values are handled only for Beacon Interval, RTS Threshold, Fragment Threshold and
        /// Preamble Type, and the record is not changed until UpdateConfigData runs.
        /// </summary>
        private void btResetDefault_Click(object sender, EventArgs e)
        {
            string itemName = string.Empty;
            foreach (uint parameter in m_ConfigParameter.Keys)
            {
                // Skips parameters this record does not show, so there is no editor for them.
                if ((m_WirelessInfo.ParaConf & parameter) == parameter)
                {
                    itemName = (string)m_ConfigParameter[parameter];
                    itemName = itemName.Replace(' ', '_');
                    if (GetControlByName(itemName) != null)
                    {
                        switch (parameter)
                        {
                            // Each value lies inside the range that IsDirty later checks for that
                            // field: 100 in 0..65535, 2432 in 0..3000, and 2346 in 256..2346.
                            case (uint)ConfigParameter.BeaconInterval:
                                ((MaskedTextBox)GetControlByName(itemName)).Text = "100";
                                break;
                            case (uint)ConfigParameter.RTSThreshold:
                                ((MaskedTextBox)GetControlByName(itemName)).Text = "2432";
                                break;

                            case (uint)ConfigParameter.FragThreshold:
                                ((MaskedTextBox)GetControlByName(itemName)).Text = "2346";
                                break;

                            case (uint)ConfigParameter.PreambleType:
                                ((ComboBox)GetControlByName(itemName)).SelectedIndex = 0;
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the rows from the record and refreshes any editors that already exist. Editors
        /// are not removed with the rows; later draws reuse them by name.
        /// </summary>
        public override void OnResetFormData()
        {
            // The items are cleared but the editors stay, so rows and editors are matched again by
            // name.
            listView1.Items.Clear();
            ListViewItem item = null;
            ComboBox combobox = null;
            MaskedTextBox textbox = null;
            string itemName = string.Empty;

            foreach (uint parameter in m_ConfigParameter.Keys)
            {
                // Only parameters whose bit is set in ParaConf become rows.
                if ((m_WirelessInfo.ParaConf & parameter) == parameter)
                {
                    // Adds the name cell first; each case then adds the value cell that
                    // DrawSubItem covers with an editor.
                    item = listView1.Items.Add((string)m_ConfigParameter[parameter]);
                    itemName = (string)m_ConfigParameter[parameter];
                    itemName = itemName.Replace(' ', '_');
     
                    switch (parameter)
                    {
                        case (uint)ConfigParameter.BeaconInterval:
                            item.SubItems.Add(m_WirelessInfo.BeaconInterval.ToString());
                            // On the first reset no editor exists yet; the continue goes on to the
                            // next parameter after the value cell was already added, and
                            // AddSubItem later copies that cell text into the new editor.
                            textbox = (MaskedTextBox)GetControlByName(itemName);
                            if (textbox == null)
                                continue;
                            textbox.Text = m_WirelessInfo.BeaconInterval.ToString();
                            break;
                        case (uint)ConfigParameter.RTSThreshold:
                            item.SubItems.Add(m_WirelessInfo.RTSThreshold.ToString());
                            textbox = (MaskedTextBox)GetControlByName(itemName);
                            if (textbox == null)
                                continue;
                            textbox.Text = m_WirelessInfo.RTSThreshold.ToString();
                            break;
                        case (uint)ConfigParameter.FragThreshold:
                            item.SubItems.Add(m_WirelessInfo.FragThreshold.ToString());
                            textbox = (MaskedTextBox)GetControlByName(itemName);
                            if (textbox == null)
                                continue;
                            textbox.Text = m_WirelessInfo.FragThreshold.ToString();
                            break;
                        // These parameters are shown in the list only; this method writes their
                        // value cell but no editor text.
                        case (uint)ConfigParameter.LongRetryLimit:
                            item.SubItems.Add(m_WirelessInfo.LongRetryLimit.ToString());
                            break;
                        case (uint)ConfigParameter.ShortRetryLimit:
                            item.SubItems.Add(m_WirelessInfo.ShortRetryLimit.ToString());
                            break;
                        case (uint)ConfigParameter.ListenInterval:
                            item.SubItems.Add(m_WirelessInfo.ListenInterval.ToString());
                            break;
                        case (uint)ConfigParameter.DtimWindow:
                            item.SubItems.Add(m_WirelessInfo.DtimWindow.ToString());
                            break;
                        case (uint)ConfigParameter.AtimWindow:
                            item.SubItems.Add(m_WirelessInfo.AtimWindow.ToString());
                            break;
                        case (uint)ConfigParameter.ActiveScanTimer:
                            item.SubItems.Add(m_WirelessInfo.ActiveScanTimer.ToString());
                            break;
                        case (uint)ConfigParameter.PassiveScanTimer:
                            item.SubItems.Add(m_WirelessInfo.PassiveScanTimer.ToString());
                            break;
                        case (uint)ConfigParameter.AuthenticationTimeout:
                            item.SubItems.Add(m_WirelessInfo.AuthenticationTimeout.ToString());
                            break;
                        case (uint)ConfigParameter.AssociationTimeout:
                            item.SubItems.Add(m_WirelessInfo.AssociationTimeout.ToString());
                            break;
                        // The value cell shows the raw number, while the combo box shows the
                        // matching text item.
                        case (uint)ConfigParameter.PreambleType:
                            item.SubItems.Add(m_WirelessInfo.PreambleType.ToString());
                            combobox = (ComboBox)GetControlByName(itemName);
                            if (combobox == null)
                                continue;
                            combobox.SelectedIndex = (int)m_WirelessInfo.PreambleType;
                            break;
                        case (uint)ConfigParameter.AntennaConf:
                            item.SubItems.Add(m_WirelessInfo.AntennaConfig.ToString());
                            break;
                        case (uint)ConfigParameter.TxPower:
                            item.SubItems.Add(m_WirelessInfo.TxPower.ToString());
                            break;
                        // Reached only for a key that has no case of its own; it moves on to the
                        // next parameter.
                        default:
                            continue;
                    }
                }
            }
            // Runs only after every row and editor reflects the record.
            base.OnResetFormData();
        }

        /// <summary>
        /// Copies editor values back into m_WirelessInfo for the shown parameters whose editors
        /// exist. Only Beacon Interval, RTS Threshold, Fragment Threshold and Preamble Type are
        /// written back.
        /// </summary>
        public override void UpdateConfigData()
        {
            ComboBox combobox = null;
            MaskedTextBox textbox = null;
            string itemName = string.Empty;

            foreach (uint parameter in m_ConfigParameter.Keys)
            {
                if ((m_WirelessInfo.ParaConf & parameter) == parameter)
                {
                    itemName = (string)m_ConfigParameter[parameter];
                    itemName = itemName.Replace(' ', '_');
                    // A parameter that was never drawn has no editor, and its record value is left
                    // unchanged.
                    if (GetControlByName(itemName) != null)
                    {
                        switch (parameter)
                        {
                            case (uint)ConfigParameter.BeaconInterval:
                                textbox = (MaskedTextBox)GetControlByName(itemName);   
                                // uint.Parse needs text that parses as an unsigned number; IsDirty
                                // is where the text is checked.
                                m_WirelessInfo.BeaconInterval = uint.Parse(textbox.Text);
                                break;
                            case (uint)ConfigParameter.RTSThreshold:
                                textbox = (MaskedTextBox)GetControlByName(itemName);   
                                m_WirelessInfo.RTSThreshold = uint.Parse(textbox.Text);
                                break;

                            case (uint)ConfigParameter.FragThreshold:
                                textbox = (MaskedTextBox)GetControlByName(itemName);   
                                m_WirelessInfo.FragThreshold = uint.Parse(textbox.Text);
                                break;

                            case (uint)ConfigParameter.PreambleType:
                                combobox = (ComboBox)GetControlByName(itemName);
                                // An index of -1 means nothing is selected, and then the stored
                                // preamble is kept.
                                if (combobox.SelectedIndex != -1)
                                    m_WirelessInfo.PreambleType = (uint)combobox.SelectedIndex;
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// May be called from any thread. Off the UI thread it queues itself with BeginInvoke and
        /// returns at once, so the controls are disabled later.
        /// </summary>
        public override void LockForm()
        {
            if (InvokeRequired)
            {
                this.BeginInvoke(new NoArgsEventHandler(this.LockForm));
                return;
            }

            // This covers the list view, the reset button and every editor, since the editors are
            // direct children of the form.
            foreach (Control ctrl in Controls)
                ctrl.Enabled = false;
        }
        /// <summary>
        /// Same threading pattern as LockForm, but it enables every control again.
        /// </summary>
        public override void UnlockForm()
        {
            if (InvokeRequired)
            {
                this.BeginInvoke(new NoArgsEventHandler(this.UnlockForm));
                return;
            }

            foreach (Control ctrl in Controls)
                ctrl.Enabled = true;
        }

        /// <summary>
        /// Checks the four write-back fields in order and returns true at the first valid editor
        /// whose value differs from the record. It returns false if an editor fails validation,
        /// after marking that editor with an error.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                // Clears errors from the last check, so only the current problem is marked.
                m_ErrorProvide.Clear();
                MaskedTextBox textbox = null;
                string itemName = string.Empty;

                foreach (uint parameter in m_ConfigParameter.Keys)
                {
                    if ((m_WirelessInfo.ParaConf & parameter) == parameter)
                    {
                        itemName = (string)m_ConfigParameter[parameter];
                        itemName = itemName.Replace(' ', '_');
                        if (GetControlByName(itemName) != null)
                        {
                            switch (parameter)
                            {
                                case (uint)ConfigParameter.BeaconInterval:
                                    textbox = (MaskedTextBox)GetControlByName(itemName);
                                    // Validation comes before the parse, so uint.Parse sees only
                                    // an in-range, non-negative number.
                                    if (!IsTextBoxValudVaild(textbox, 0, 65535))
                                        return false;

                                    if (uint.Parse(textbox.Text) != m_WirelessInfo.BeaconInterval)
                                        return true;
                                    break;

                                case (uint)ConfigParameter.RTSThreshold:
                                    textbox = (MaskedTextBox)GetControlByName(itemName);
                                    if (!IsTextBoxValudVaild(textbox, 0, 3000))
                                        return false;

                                    if (uint.Parse(textbox.Text) != m_WirelessInfo.RTSThreshold)
                                        return true;
                                    break;

                                case (uint)ConfigParameter.FragThreshold:
                                    textbox = (MaskedTextBox)GetControlByName(itemName);
                                    // Fragment Threshold is the only checked field whose minimum
                                    // is not zero.
                                    if (!IsTextBoxValudVaild(textbox, 256, 2346))
                                        return false;

                                    if (uint.Parse(textbox.Text) != m_WirelessInfo.FragThreshold)
                                        return true;
                                    break;

                                // These parameters have no comparison, so edits to their editors
                                // never make the form dirty.
                                case (uint)ConfigParameter.LongRetryLimit:
                                    break;
                                case (uint)ConfigParameter.ShortRetryLimit:
                                    break;
                                case (uint)ConfigParameter.ListenInterval:
                                    break;
                                case (uint)ConfigParameter.DtimWindow:
                                    break;
                                case (uint)ConfigParameter.AtimWindow:
                                    break;
                                case (uint)ConfigParameter.ActiveScanTimer:
                                    break;
                                case (uint)ConfigParameter.PassiveScanTimer:
                                    break;
                                case (uint)ConfigParameter.AuthenticationTimeout:
                                    break;
                                case (uint)ConfigParameter.AssociationTimeout:
                                    break;

                                // The selected index is compared directly with the stored value,
                                // matching how the combo box was filled.
                                case (uint)ConfigParameter.PreambleType:
                                    if (((ComboBox)GetControlByName(itemName)).SelectedIndex != (int)m_WirelessInfo.PreambleType)
                                        return true;
                                    break;

                                case (uint)ConfigParameter.AntennaConf:
                                    break;
                                case (uint)ConfigParameter.TxPower:
                                    break;
                            }
                        }
                    }
                }
                // Reached when every checked editor is valid and equal to the record, or when no
                // checked editor exists yet.
                return false;
            }
        }

        private System.ComponentModel.IContainer components = null;
        private ListView listView1;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private Button btResetDefault;

        /// <summary>
        /// Disposes the designer container when it is set. The editors made at run time are in
        /// Controls and are not handled here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets up the list with OwnerDraw so that the two draw handlers run. The column widths
        /// decide the cell bounds and so each editor's size.
        /// </summary>
        private void InitializeComponent()
        {
            this.listView1 = new ListView();
            this.columnHeader1 = new ColumnHeader();
            this.columnHeader2 = new ColumnHeader();
            this.btResetDefault = new Button();
            this.SuspendLayout();
            // 
            // listView1
            // 
            this.listView1.Columns.AddRange(new ColumnHeader[] {
                this.columnHeader1,
                this.columnHeader2});
            this.listView1.Font = new Font("PMingLiU", 15.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(136)));
            this.listView1.GridLines = true;
            this.listView1.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.listView1.Location = new Point(3, 3);
            this.listView1.MultiSelect = false;
            this.listView1.Name = "listView1";
            this.listView1.OwnerDraw = true;
            this.listView1.Size = new Size(304, 306);
            this.listView1.TabIndex = 0;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = View.Details;
            this.listView1.DrawColumnHeader += new DrawListViewColumnHeaderEventHandler(this.listView1_DrawColumnHeader);
            this.listView1.DrawSubItem += new DrawListViewSubItemEventHandler(this.listView1_DrawSubItem);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Parameter Name";
            this.columnHeader1.Width = 180;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Value";
            this.columnHeader2.Width = 120;
            // 
            // btResetDefault
            // 
            this.btResetDefault.AutoSize = true;
            this.btResetDefault.Location = new Point(3, 315);
            this.btResetDefault.Name = "btResetDefault";
            this.btResetDefault.Size = new Size(185, 23);
            this.btResetDefault.TabIndex = 1;
            this.btResetDefault.Text = "Reset to factory default value";
            this.btResetDefault.UseVisualStyleBackColor = true;
            this.btResetDefault.Click += new EventHandler(this.btResetDefault_Click);
            // 
            // WirelessAdvancedConfigFormV1
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.Controls.Add(this.btResetDefault);
            this.Controls.Add(this.listView1);
            this.Name = "WirelessAdvancedConfigFormV1";
            this.Size = new Size(347, 342);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
