/*
 * Edits a set of advanced wireless settings held in a WirelessInfoV2 object through an owner-drawn
 * two-column ListView whose value cells are covered by editor controls created on demand. The
 * constructor pairs each ConfigParameter flag with a localized display name and an editor type,
 * and a row is shown for a parameter only when its flag bit is set in ParaConf. When a value cell
 * is first drawn, AddSubItem places a MaskedTextBox or ComboBox over it, named after the display
 * name with spaces turned into underscores, and every later lookup finds that editor by this name.
 * SetFormData must run before the list fills or any editor is built, since the reset, update,
 * dirty and reset-default paths all read m_WirelessInfo. UpdateConfigData writes editor values
 * back, and IsDirty compares them with the stored values.
 */
namespace ObdaTia
{
    using SelbeVex;
    using JALBEBEXConfigNew;
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using MaskedTextBox = SelbeVex.MaskedTextBox;

    /// <summary>
    /// Overrides ConfigDataBaseForm's data-node properties, lock and unlock, reset, update and
    /// dirty members for the wireless settings shown here.
    /// </summary>
    public class WirelessAdvancedConfigForm : ConfigDataBaseForm
    {
        /// <summary>
        /// Looked up by assembly-qualified name with throwOnError set, so if that assembly cannot
        /// be resolved the static initialization of this form fails instead of leaving the field
        /// null.
        /// </summary>
        private static Type comboboxType = Type.GetType("System.Windows.Forms.ComboBox, System.Windows.Forms, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089", true, true);
        /// <summary>
        /// Maps each ConfigParameter flag value to its display name; the same keys index
        /// m_ConfigParameterControl, and GetKeyByValue on this list turns a row's text back into
        /// its flag.
        /// </summary>
        private SelnoviaUnsortedList m_ConfigParameter = new SelnoviaUnsortedList();
        /// <summary>
        /// Maps each flag to the Type of editor to build for it; Hashtable.Add throws on a repeated
        /// key, so each flag can be mapped only once.
        /// </summary>
        private Hashtable m_ConfigParameterControl = new Hashtable();
        private IContainer components;
        private Button btResetDefault;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        /// <summary>
        /// Static, so the node set through LanguageDataNode is shared by every instance of this
        /// form, and the constructor reads its labels from it.
        /// </summary>
        private static SelnoviaDataNode m_LanguageDataNode = null;
        private static SelnoviaDataNode m_LayoutDataNode = null;
        /// <summary>
        /// Built-in English labels; the constructor replaces each with the localized string,
        /// passing the current value as the fallback. Being static, whatever the latest constructed
        /// instance loaded is what every instance uses.
        /// </summary>
        private static string m_Message1 = "Beacon Interval";
        private static string m_Message10 = "Passive Scan Timer";
        private static string m_Message11 = "Authentication Timeout";
        private static string m_Message12 = "Association Timeout";
        private static string m_Message13 = "Preamble Type";
        private static string m_Message14 = "Antenna Mode";
        private static string m_Message15 = "Transmission Power";
        private static string m_Message16 = "Long";
        private static string m_Message17 = "Short";
        private static string m_Message18 = "Roaming";
        private static string m_Message19 = "Roaming RSSI Threshold";
        private static string m_Message2 = "RTS Threshold";
        private static string m_Message20 = "Roaming Boundary";
        private static string m_Message21 = "Roaming Freq";
        private static string m_Message22 = "Disable";
        private static string m_Message23 = "Enable";
        private static string m_Message3 = "Fragment Threshold";
        private static string m_Message4 = "Long Retry Limit";
        private static string m_Message5 = "Short Retry Limit";
        private static string m_Message6 = "Dtim Window";
        private static string m_Message7 = "Listen Interval";
        private static string m_Message8 = "Atim Window";
        private static string m_Message9 = "Active Scan Timer";
        private static SelnoviaDataNode m_ResourceDataNode = null;
        /// <summary>
        /// Cleared at the start of every IsDirty read.
        /// </summary>
        private ErrorProvider m_ErrorProvide = new ErrorProvider();
        /// <summary>
        /// Compared by reference against the Type values stored in m_ConfigParameterControl to
        /// decide which editor AddSubItem builds.
        /// </summary>
        private static Type maskTextBoxType = typeof(MaskedTextBox);
        private ListView listView1;
        /// <summary>
        /// The object every read and write goes through; it is null until SetFormData, and each
        /// method that walks the parameters dereferences it without a check.
        /// </summary>
        private WirelessInfoV2 m_WirelessInfo;
        private static Type textboxType = Type.GetType("System.Windows.Forms.TextBox, System.Windows.Forms, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089", true, true);

        /// <summary>
        /// Chains to the device constructor with no device.
        /// </summary>
        public WirelessAdvancedConfigForm() : this(null)
        {
        }

        public WirelessAdvancedConfigForm(DeviceBase device) : base(device)
        {
            this.InitializeComponent();
            // The label lookups right after this call use m_LanguageDataNode's indexer without a
            // null check, so that node must already be set by this point.
            base.LoadDataNode("WirelessAdvancedConfigForm");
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
            m_Message18 = m_LanguageDataNode["Message18"].GetString(m_Message18);
            m_Message19 = m_LanguageDataNode["Message19"].GetString(m_Message19);
            m_Message20 = m_LanguageDataNode["Message20"].GetString(m_Message20);
            m_Message21 = m_LanguageDataNode["Message21"].GetString(m_Message21);
            // Both maps must be filled before any row is drawn, since AddSubItem and the reset
            // path look up names and editor types by flag. Every parameter gets an editor type
            // here, including those that are only displayed and never written back. Labels follow
            // the parameter rather than the line order: ListenInterval takes Message7 and
            // DtimWindow takes Message6.
            this.AddParameterControlMapping((uint) ConfigParameter.BeaconInterval, m_Message1, maskTextBoxType);
            this.AddParameterControlMapping((uint) ConfigParameter.RTSThreshold, m_Message2, maskTextBoxType);
            this.AddParameterControlMapping((uint) ConfigParameter.FragThreshold, m_Message3, maskTextBoxType);
            this.AddParameterControlMapping((uint) ConfigParameter.LongRetryLimit, m_Message4, maskTextBoxType);
            this.AddParameterControlMapping((uint) ConfigParameter.ShortRetryLimit, m_Message5, maskTextBoxType);
            this.AddParameterControlMapping((uint) ConfigParameter.ListenInterval, m_Message7, maskTextBoxType);
            this.AddParameterControlMapping((uint) ConfigParameter.DtimWindow, m_Message6, maskTextBoxType);
            this.AddParameterControlMapping((uint) ConfigParameter.AtimWindow, m_Message8, maskTextBoxType);
            this.AddParameterControlMapping((uint) ConfigParameter.ActiveScanTimer, m_Message9, maskTextBoxType);
            this.AddParameterControlMapping((uint) ConfigParameter.PassiveScanTimer, m_Message10, maskTextBoxType);
            this.AddParameterControlMapping((uint) ConfigParameter.AuthenticationTimeout, m_Message11, maskTextBoxType);
            this.AddParameterControlMapping((uint) ConfigParameter.AssociationTimeout, m_Message12, maskTextBoxType);
            this.AddParameterControlMapping((uint) ConfigParameter.PreambleType, m_Message13, comboboxType);
            this.AddParameterControlMapping((uint) ConfigParameter.AntennaConf, m_Message14, maskTextBoxType);
            this.AddParameterControlMapping((uint) ConfigParameter.TxPower, m_Message15, maskTextBoxType);
            this.AddParameterControlMapping((uint) ConfigParameter.RoamingEnabled, m_Message18, comboboxType);
            this.AddParameterControlMapping((uint) ConfigParameter.RoamingRSSI, m_Message19, maskTextBoxType);
            this.AddParameterControlMapping((uint) ConfigParameter.RoamingBoundary, m_Message20, maskTextBoxType);
            this.AddParameterControlMapping((uint) ConfigParameter.RoamingFreq, m_Message21, maskTextBoxType);
        }

        /// <summary>
        /// Keeps the two maps in step by adding the name and the editor type under the same flag
        /// key.
        /// </summary>
        private void AddParameterControlMapping(uint type, string Name, Type controlType)
        {
            this.m_ConfigParameter.Add(type, Name);
            this.m_ConfigParameterControl.Add(type, controlType);
        }

        /// <summary>
        /// Builds the editor that sits over a parameter's value cell, once per parameter. Presence
        /// is tested by control name, so later draws of the same cell skip creation; a label such
        /// as "Beacon Interval" yields the name "Beacon_Interval". The editor takes the cell's
        /// bounds as its size.
        /// </summary>
        private void AddSubItem(DrawListViewSubItemEventArgs e, uint Parameter)
        {
            string Name = (string) this.m_ConfigParameter[Parameter];
            Name = Name.Replace(' ', '_');
            if (this.GetControlByName(Name) == null)
            {
                Control control = null;
                if (((Type) this.m_ConfigParameterControl[Parameter]) == maskTextBoxType)
                {
                    control = new MaskedTextBox();
                    // The change handler is attached before any value is set, so the initial value
                    // assignment further down can also signal a change.
                    control.TextChanged += new EventHandler(this.HandleFormDataChanged);
                }
                else if (((Type) this.m_ConfigParameterControl[Parameter]) == comboboxType)
                {
                    ComboBox box = new ComboBox();
                    box.SelectedIndexChanged += new EventHandler(this.HandleFormDataChanged);
                    control = box;
                }
                else
                {
                    // Nothing is created for an unknown editor type, so the cell stays blank and
                    // this check repeats on every draw.
                    return;
                }
                control.Name = Name;
                // The editor is added to the form, not to the list view, so the cell bounds, which
                // are relative to the list view, are shifted by the list view's location: a cell
                // at (180, 20) with the list at (3, 3) puts the editor at (183, 23).
                control.Location = new Point(e.Bounds.Location.X + this.listView1.Location.X, e.Bounds.Location.Y + this.listView1.Location.Y);
                control.Size = e.Bounds.Size;
                base.Controls.Add(control);
                // Raised above the list view so it covers the value cell, which the draw handler
                // leaves unpainted.
                control.BringToFront();
                // Must follow Controls.Add, because PostAddSubItem finds the editor through
                // GetControlByName, which only searches the form's Controls.
                this.PostAddSubItem(e, Parameter);
                // Text is assigned after PostAddSubItem so the box already has its mask and
                // limits; the combo boxes get their selection inside PostAddSubItem instead.
                if (((Type) this.m_ConfigParameterControl[Parameter]) == maskTextBoxType)
                {
                    control.Text = e.SubItem.Text;
                }
            }
        }

        /// <summary>
        /// Returns editors of visible parameters to defaults: the six text boxes given a
        /// DefaultValue in PostAddSubItem take it back, and both combo boxes go to index 0, the
        /// first item added there. Parameters whose editor has not been built yet, and the
        /// display-only ones, are left alone. One change notification follows the loop whether or
        /// not anything was reset.
        /// </summary>
        private void btResetDefault_Click(object sender, EventArgs e)
        {
            string key = string.Empty;
            foreach (uint parameter in this.m_ConfigParameter.Keys)
            {
                // A parameter counts only when its flag bit is set in ParaConf; with ParaConf
                // 0x1003, BeaconInterval (1), RTSThreshold (2) and PreambleType (0x1000) pass
                // while FragThreshold (4) does not.
                if ((this.m_WirelessInfo.ParaConf & parameter) == parameter)
                {
                    key = (string) this.m_ConfigParameter[parameter];
                    key = key.Replace(' ', '_');
                    if (this.GetControlByName(key) != null)
                    {
                        switch (parameter)
                        {
                            // These six were mapped to maskTextBoxType in the constructor, so the
                            // control found under their name is a MaskedTextBox.
                            case (uint) ConfigParameter.BeaconInterval:
                            case (uint) ConfigParameter.RTSThreshold:
                            case (uint) ConfigParameter.FragThreshold:
                            case (uint) ConfigParameter.RoamingRSSI:
                            case (uint) ConfigParameter.RoamingBoundary:
                            case (uint) ConfigParameter.RoamingFreq:
                            {
                                MaskedTextBox controlByName = (MaskedTextBox) this.GetControlByName(key);
                                controlByName.Text = controlByName.DefaultValue;
                                break;
                            }
                            case (uint) ConfigParameter.PreambleType:
                            case (uint) ConfigParameter.RoamingEnabled:
                                ((ComboBox) this.GetControlByName(key)).SelectedIndex = 0;
                                break;
                        }
                    }
                }
            }
            this.OnFormDataChanged();
        }

        /// <summary>
        /// Releases designer components before the base class disposes the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Linear search over the form's direct child controls, returning the first whose Name
        /// compares equal; String.CompareTo uses the current culture. Returns null for a parameter
        /// whose editor AddSubItem has not created yet, which is why callers check for null before
        /// casting.
        /// </summary>
        private Control GetControlByName(string Name)
        {
            foreach (Control control in base.Controls)
            {
                if (control.Name.CompareTo(Name) == 0)
                {
                    return control;
                }
            }
            return null;
        }

        /// <summary>
        /// Shared by every editor's change event so that any edit reaches OnFormDataChanged.
        /// </summary>
        private void HandleFormDataChanged(object sender, EventArgs e)
        {
            this.OnFormDataChanged();
        }

        /// <summary>
        /// Lays out the owner-drawn details list, with columns 180 and 120 pixels wide inside a
        /// 304-pixel list, and the reset button beneath it: the list spans y 3 to 309 and the
        /// button starts at 315. OwnerDraw makes the DrawColumnHeader and DrawSubItem handlers
        /// responsible for painting, and the second of these is what creates the editors.
        /// </summary>
        private void InitializeComponent()
        {
            this.listView1 = new ListView();
            this.columnHeader1 = new ColumnHeader();
            this.columnHeader2 = new ColumnHeader();
            this.btResetDefault = new Button();
            base.SuspendLayout();
            this.listView1.Columns.AddRange(new ColumnHeader[] { this.columnHeader1, this.columnHeader2 });
            this.listView1.Font = new Font("PMingLiU", 15.75f, FontStyle.Regular, GraphicsUnit.Point, 0x88);
            this.listView1.GridLines = true;
            this.listView1.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.listView1.Location = new Point(3, 3);
            this.listView1.MultiSelect = false;
            this.listView1.Name = "listView1";
            this.listView1.OwnerDraw = true;
            this.listView1.Size = new Size(0x130, 0x132);
            this.listView1.TabIndex = 0;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = View.Details;
            this.listView1.DrawColumnHeader += new DrawListViewColumnHeaderEventHandler(this.listView1_DrawColumnHeader);
            this.listView1.DrawSubItem += new DrawListViewSubItemEventHandler(this.listView1_DrawSubItem);
            this.columnHeader1.Text = "Parameter Name";
            this.columnHeader1.Width = 180;
            this.columnHeader2.Text = "Value";
            this.columnHeader2.Width = 120;
            this.btResetDefault.AutoSize = true;
            this.btResetDefault.Location = new Point(3, 0x13b);
            this.btResetDefault.Name = "btResetDefault";
            this.btResetDefault.Size = new Size(0xb9, 0x17);
            this.btResetDefault.TabIndex = 1;
            this.btResetDefault.Text = "Reset to factory default value";
            this.btResetDefault.UseVisualStyleBackColor = true;
            this.btResetDefault.Click += new EventHandler(this.btResetDefault_Click);
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.Controls.Add(this.btResetDefault);
            base.Controls.Add(this.listView1);
            base.Name = "WirelessAdvancedConfigForm";
            base.Size = new Size(0x15f, 0x157);
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// Centers each header caption in its bounds using the form's Font rather than the list
        /// view's: a header 180 wide with text 100 wide gets a 40-pixel left offset. The text is
        /// drawn into a rectangle the full size of the bounds, starting at those offsets.
        /// </summary>
        private void listView1_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
        {
            e.DrawBackground();
            SizeF ef = e.Graphics.MeasureString(e.Header.Text, this.Font);
            float num = (e.Bounds.Size.Height - ef.Height) / 2f;
            float num2 = (e.Bounds.Size.Width - ef.Width) / 2f;
            e.Graphics.DrawString(e.Header.Text, this.Font, Brushes.Black, new RectangleF(e.Bounds.Location.X + num2, e.Bounds.Location.Y + num, (float) e.Bounds.Size.Width, (float) e.Bounds.Size.Height));
        }

        /// <summary>
        /// Routes each cell: the value column of a row whose text maps back to a parameter gets an
        /// editor and no painting, the name column is painted by hand with a 3-pixel downward
        /// offset, and any other cell falls back to default drawing.
        /// </summary>
        private void listView1_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
            // Row text is the display name, so this reverse lookup recovers the flag; every
            // defined flag is nonzero, so a key of zero cannot name a parameter.
            uint keyByValue = (uint) this.m_ConfigParameter.GetKeyByValue(e.Item.Text);
            if ((keyByValue != 0) && (e.ColumnIndex == 1))
            {
                this.AddSubItem(e, keyByValue);
            }
            else if (e.ColumnIndex == 0)
            {
                e.DrawBackground();
                e.DrawFocusRectangle(e.Bounds);
                e.Graphics.DrawString(e.Item.Text, this.Font, Brushes.Black, new RectangleF((float) e.Bounds.Location.X, (float) (e.Bounds.Location.Y + 3), (float) e.Bounds.Size.Width, (float) e.Bounds.Size.Height));
            }
            else
            {
                e.DrawDefault = true;
            }
        }

        /// <summary>
        /// Disables every direct child of the form, editors included. When called off the UI thread
        /// it re-posts itself through BeginInvoke and returns at once, so the controls are disabled
        /// later on the UI thread.
        /// </summary>
        public override void LockForm()
        {
            if (base.InvokeRequired)
            {
                base.BeginInvoke(new NoArgsEventHandler(this.LockForm));
            }
            else
            {
                foreach (Control control in base.Controls)
                {
                    control.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Applies per-parameter settings to an editor that was just created. Six text-box
        /// parameters get an integer mask, a range and a default; the two combo boxes get two items
        /// each and start at the stored index. Every other parameter falls through, so its text box
        /// has no limits.
        /// </summary>
        private void PostAddSubItem(DrawListViewSubItemEventArgs e, uint Parameter)
        {
            string Name = (string) this.m_ConfigParameter[Parameter];
            Name = Name.Replace(' ', '_');
            switch (Parameter)
            {
                case (uint) ConfigParameter.BeaconInterval:
                    // Beacon interval accepts 0 to 65535 (0xffff) with default 100; MaxLength
                    // becomes 5, the digit count of 65535.
                    this.SetTextBoxLimit((MaskedTextBox) this.GetControlByName(Name), 0, 0xffff, "100");
                    break;

                case (uint) ConfigParameter.RTSThreshold:
                    // RTS threshold accepts 0 to 3000 (0xbb8) with default 2432; MaxLength becomes
                    // 4.
                    this.SetTextBoxLimit((MaskedTextBox) this.GetControlByName(Name), 0, 0xbb8, "2432");
                    break;

                case (uint) ConfigParameter.FragThreshold:
                    // Fragment threshold accepts 256 to 2346 with default 2346, the upper bound
                    // itself.
                    this.SetTextBoxLimit((MaskedTextBox) this.GetControlByName(Name), 0x100, 0x92A, "2346");
                    break;

                case (uint) ConfigParameter.PreambleType:
                {
                    ComboBox controlByName = (ComboBox) this.GetControlByName(Name);
                    controlByName.Items.Add(m_Message16);
                    controlByName.Items.Add(m_Message17);
                    // Items are added first so the stored value can index them: 0 selects
                    // Message16 and 1 selects Message17. Any stored value other than 0 or 1 makes
                    // the SelectedIndex setter throw ArgumentOutOfRangeException.
                    controlByName.SelectedIndex = (int) this.m_WirelessInfo.PreambleType;
                    break;
                }
                case (uint) ConfigParameter.RoamingEnabled:
                {
                    ComboBox box2 = (ComboBox) this.GetControlByName(Name);
                    box2.Items.Add(m_Message22);
                    box2.Items.Add(m_Message23);
                    // Index 0 is Message22 and 1 is Message23; as with PreambleType, the stored
                    // byte must be 0 or 1.
                    box2.SelectedIndex = this.m_WirelessInfo.RoamingEnabled;
                    break;
                }
                case (uint) ConfigParameter.RoamingRSSI:
                    // Roaming RSSI accepts 40 to 110 with default 70; this range and the next two
                    // all fit in a byte, matching the byte casts in UpdateConfigData and IsDirty.
                    this.SetTextBoxLimit((MaskedTextBox) this.GetControlByName(Name), 40, 110, "70");
                    break;

                case (uint) ConfigParameter.RoamingBoundary:
                    this.SetTextBoxLimit((MaskedTextBox) this.GetControlByName(Name), 5, 20, "15");
                    break;

                case (uint) ConfigParameter.RoamingFreq:
                    this.SetTextBoxLimit((MaskedTextBox) this.GetControlByName(Name), 50, 0xff, "100");
                    break;
            }
        }

        /// <summary>
        /// Rebuilds the list from m_WirelessInfo: one row per parameter enabled in ParaConf, in the
        /// enumeration order of m_ConfigParameter.Keys, with the value as the second column and any
        /// existing editor refreshed to match. Display-only parameters set only the cell text, so
        /// an editor already built for them keeps its old text. Ends with the base reset.
        /// </summary>
        public override void OnResetFormData()
        {
            // Clearing first keeps a repeated reset from duplicating rows; the editors stay on the
            // form and are found again by name.
            this.listView1.Items.Clear();
            ListViewItem item = null;
            ComboBox combobox = null;
            MaskedTextBox textbox = null;
            string itemName = string.Empty;
            foreach (uint parameter in this.m_ConfigParameter.Keys)
            {
                if ((this.m_WirelessInfo.ParaConf & parameter) == parameter)
                {
                    item = this.listView1.Items.Add((string) this.m_ConfigParameter[parameter]);
                    itemName = (string) this.m_ConfigParameter[parameter];
                    itemName = itemName.Replace(' ', '_');
                    switch (parameter)
                    {
                        case (uint) ConfigParameter.BeaconInterval:
                            // The cell text matters even when an editor exists, since AddSubItem
                            // copies it into a text box it creates later.
                            item.SubItems.Add(this.m_WirelessInfo.BeaconInterval.ToString());
                            textbox = (MaskedTextBox) this.GetControlByName(itemName);
                            // Null when the row's value cell has not been drawn yet; the editor
                            // then takes the cell text when it is created.
                            if (textbox != null)
                            {
                                textbox.Text = this.m_WirelessInfo.BeaconInterval.ToString();
                            }
                            break;

                        case (uint) ConfigParameter.RTSThreshold:
                            item.SubItems.Add(this.m_WirelessInfo.RTSThreshold.ToString());
                            textbox = (MaskedTextBox) this.GetControlByName(itemName);
                            if (textbox != null)
                            {
                                textbox.Text = this.m_WirelessInfo.RTSThreshold.ToString();
                            }
                            break;

                        case (uint) ConfigParameter.FragThreshold:
                            item.SubItems.Add(this.m_WirelessInfo.FragThreshold.ToString());
                            textbox = (MaskedTextBox) this.GetControlByName(itemName);
                            if (textbox != null)
                            {
                                textbox.Text = this.m_WirelessInfo.FragThreshold.ToString();
                            }
                            break;

                        case (uint) ConfigParameter.LongRetryLimit:
                            item.SubItems.Add(this.m_WirelessInfo.LongRetryLimit.ToString());
                            break;

                        case (uint) ConfigParameter.ShortRetryLimit:
                            item.SubItems.Add(this.m_WirelessInfo.ShortRetryLimit.ToString());
                            break;

                        case (uint) ConfigParameter.ListenInterval:
                            item.SubItems.Add(this.m_WirelessInfo.ListenInterval.ToString());
                            break;

                        case (uint) ConfigParameter.DtimWindow:
                            item.SubItems.Add(this.m_WirelessInfo.DtimWindow.ToString());
                            break;

                        case (uint) ConfigParameter.AtimWindow:
                            item.SubItems.Add(this.m_WirelessInfo.AtimWindow.ToString());
                            break;

                        case (uint) ConfigParameter.ActiveScanTimer:
                            item.SubItems.Add(this.m_WirelessInfo.ActiveScanTimer.ToString());
                            break;

                        case (uint) ConfigParameter.PassiveScanTimer:
                            item.SubItems.Add(this.m_WirelessInfo.PassiveScanTimer.ToString());
                            break;

                        case (uint) ConfigParameter.AuthenticationTimeout:
                            item.SubItems.Add(this.m_WirelessInfo.AuthenticationTimeout.ToString());
                            break;

                        case (uint) ConfigParameter.AssociationTimeout:
                            item.SubItems.Add(this.m_WirelessInfo.AssociationTimeout.ToString());
                            break;

                        case (uint) ConfigParameter.PreambleType:
                            // The cell holds the raw number, while the editor shows the item at
                            // that index.
                            item.SubItems.Add(this.m_WirelessInfo.PreambleType.ToString());
                            combobox = (ComboBox) this.GetControlByName(itemName);
                            if (combobox != null)
                            {
                                combobox.SelectedIndex = (int) this.m_WirelessInfo.PreambleType;
                            }
                            break;

                        case (uint) ConfigParameter.AntennaConf:
                            item.SubItems.Add(this.m_WirelessInfo.AntennaConfig.ToString());
                            break;

                        case (uint) ConfigParameter.TxPower:
                            item.SubItems.Add(this.m_WirelessInfo.TxPower.ToString());
                            break;

                        case (uint) ConfigParameter.RoamingEnabled:
                            item.SubItems.Add(this.m_WirelessInfo.RoamingEnabled.ToString());
                            combobox = (ComboBox) this.GetControlByName(itemName);
                            if (combobox != null)
                            {
                                combobox.SelectedIndex = this.m_WirelessInfo.RoamingEnabled;
                            }
                            break;

                        case (uint) ConfigParameter.RoamingRSSI:
                            item.SubItems.Add(this.m_WirelessInfo.RoamingRSSI.ToString());
                            textbox = (MaskedTextBox) this.GetControlByName(itemName);
                            if (textbox != null)
                            {
                                textbox.Text = this.m_WirelessInfo.RoamingRSSI.ToString();
                            }
                            break;

                        case (uint) ConfigParameter.RoamingBoundary:
                            item.SubItems.Add(this.m_WirelessInfo.RoamingBoundary.ToString());
                            textbox = (MaskedTextBox) this.GetControlByName(itemName);
                            if (textbox != null)
                            {
                                textbox.Text = this.m_WirelessInfo.RoamingBoundary.ToString();
                            }
                            break;

                        case (uint) ConfigParameter.RoamingFreq:
                            item.SubItems.Add(this.m_WirelessInfo.RoamingFreq.ToString());
                            textbox = (MaskedTextBox) this.GetControlByName(itemName);
                            if (textbox != null)
                            {
                                textbox.Text = this.m_WirelessInfo.RoamingFreq.ToString();
                            }
                            break;
                    }
                }
            }
            base.OnResetFormData();
        }

        /// <summary>
        /// Loads data into the form: stores the info, rebuilds the rows from it, then passes it to
        /// the base class's change subscription. Must run before any reset or drawing, since those
        /// dereference m_WirelessInfo.
        /// </summary>
        public void SetFormData(WirelessInfoV2 wirelessInfo)
        {
            this.m_WirelessInfo = wirelessInfo;
            this.OnResetFormData();
            base.SubscribeConfigDataChange(this.m_WirelessInfo);
        }

        /// <summary>
        /// Turns a text box into an integer field bounded by MinValue and MaxValue, with MaxLength
        /// set to the digit count of MaxValue, so 255 gives 3. A null box, as when the named editor
        /// is not found, is ignored.
        /// </summary>
        private void SetTextBoxLimit(MaskedTextBox textBox, int MinValue, int MaxValue, string defaultValue)
        {
            if (textBox != null)
            {
                textBox.Masked = DataMask.Integer;
                textBox.MaxLength = MaxValue.ToString().Length;
                textBox.MaximumValue = MaxValue;
                textBox.MinimumValue = MinValue;
                textBox.AllowNullValue = false;
                textBox.ClearOnEsc = true;
                textBox.AutoResetDefaultValue = true;
                textBox.DefaultValue = defaultValue;
            }
        }

        /// <summary>
        /// Mirror of LockForm: enables every direct child, marshalling to the UI thread in the same
        /// way.
        /// </summary>
        public override void UnlockForm()
        {
            if (base.InvokeRequired)
            {
                base.BeginInvoke(new NoArgsEventHandler(this.UnlockForm));
            }
            else
            {
                foreach (Control control in base.Controls)
                {
                    control.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Copies editor values into m_WirelessInfo for visible parameters that already have an
        /// editor. Only the three thresholds, the two combo boxes and the three roaming values are
        /// written; the display-only parameters break out with no change. Text is parsed without
        /// validation here, so empty or non-numeric text makes Parse throw FormatException.
        /// </summary>
        public override void UpdateConfigData()
        {
            ComboBox combobox = null;
            MaskedTextBox textbox = null;
            string itemName = string.Empty;
            foreach (uint parameter in this.m_ConfigParameter.Keys)
            {
                if ((this.m_WirelessInfo.ParaConf & parameter) == parameter)
                {
                    itemName = (string) this.m_ConfigParameter[parameter];
                    itemName = itemName.Replace(' ', '_');
                    if (this.GetControlByName(itemName) != null)
                    {
                        switch (parameter)
                        {
                            case (uint) ConfigParameter.LongRetryLimit:
                            case (uint) ConfigParameter.ShortRetryLimit:
                            case (uint) ConfigParameter.ListenInterval:
                            case (uint) ConfigParameter.DtimWindow:
                            case (uint) ConfigParameter.AtimWindow:
                            case (uint) ConfigParameter.ActiveScanTimer:
                            case (uint) ConfigParameter.PassiveScanTimer:
                            case (uint) ConfigParameter.AuthenticationTimeout:
                            case (uint) ConfigParameter.AssociationTimeout:
                            case (uint) ConfigParameter.AntennaConf:
                            case (uint) ConfigParameter.TxPower:
                                break;

                            case (uint) ConfigParameter.BeaconInterval:
                                textbox = (MaskedTextBox) this.GetControlByName(itemName);
                                // A negative number or one above uint.MaxValue makes uint.Parse
                                // throw OverflowException.
                                this.m_WirelessInfo.BeaconInterval = uint.Parse(textbox.Text);
                                break;

                            case (uint) ConfigParameter.RTSThreshold:
                                textbox = (MaskedTextBox) this.GetControlByName(itemName);
                                this.m_WirelessInfo.RTSThreshold = uint.Parse(textbox.Text);
                                break;

                            case (uint) ConfigParameter.FragThreshold:
                                textbox = (MaskedTextBox) this.GetControlByName(itemName);
                                this.m_WirelessInfo.FragThreshold = uint.Parse(textbox.Text);
                                break;

                            case (uint) ConfigParameter.PreambleType:
                                combobox = (ComboBox) this.GetControlByName(itemName);
                                // -1 means nothing is selected, and the stored value is then kept.
                                if (combobox.SelectedIndex != -1)
                                {
                                    this.m_WirelessInfo.PreambleType = (uint) combobox.SelectedIndex;
                                }
                                break;

                            case (uint) ConfigParameter.RoamingEnabled:
                                combobox = (ComboBox) this.GetControlByName(itemName);
                                if (combobox.SelectedIndex != -1)
                                {
                                    this.m_WirelessInfo.RoamingEnabled = (byte) combobox.SelectedIndex;
                                }
                                break;

                            case (uint) ConfigParameter.RoamingRSSI:
                                textbox = (MaskedTextBox) this.GetControlByName(itemName);
                                // The cast keeps only the low 8 bits, so text of 300 would store
                                // 44; the configured range of 40 to 110 keeps valid entries within
                                // a byte.
                                this.m_WirelessInfo.RoamingRSSI = (byte) int.Parse(textbox.Text);
                                break;

                            case (uint) ConfigParameter.RoamingBoundary:
                                textbox = (MaskedTextBox) this.GetControlByName(itemName);
                                this.m_WirelessInfo.RoamingBoundary = (byte) int.Parse(textbox.Text);
                                break;

                            case (uint) ConfigParameter.RoamingFreq:
                                textbox = (MaskedTextBox) this.GetControlByName(itemName);
                                this.m_WirelessInfo.RoamingFreq = (byte) int.Parse(textbox.Text);
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reports unsaved edits by walking the parameters in key order and stopping at the first
        /// decision. An invalid text box returns false at once, even if a later field differs,
        /// while the first value that differs from m_WirelessInfo returns true. Fields whose editor
        /// has not been built, and the display-only fields, are never compared.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                this.m_ErrorProvide.Clear();
                MaskedTextBox controlByName = null;
                string key = string.Empty;
                foreach (uint parameter in this.m_ConfigParameter.Keys)
                {
                    if ((this.m_WirelessInfo.ParaConf & parameter) == parameter)
                    {
                        key = (string) this.m_ConfigParameter[parameter];
                        key = key.Replace(' ', '_');
                        if (this.GetControlByName(key) != null)
                        {
                            switch (parameter)
                            {
                                case (uint) ConfigParameter.BeaconInterval:
                                    controlByName = (MaskedTextBox) this.GetControlByName(key);
                                    if (!controlByName.IsValid())
                                    {
                                        return false;
                                    }
                                    // Parse runs only once IsValid has passed for the same box.
                                    if (uint.Parse(controlByName.Text) != this.m_WirelessInfo.BeaconInterval)
                                    {
                                        return true;
                                    }
                                    break;

                                case (uint) ConfigParameter.RTSThreshold:
                                    controlByName = (MaskedTextBox) this.GetControlByName(key);
                                    if (!controlByName.IsValid())
                                    {
                                        return false;
                                    }
                                    if (uint.Parse(controlByName.Text) != this.m_WirelessInfo.RTSThreshold)
                                    {
                                        return true;
                                    }
                                    break;

                                case (uint) ConfigParameter.FragThreshold:
                                    controlByName = (MaskedTextBox) this.GetControlByName(key);
                                    if (!controlByName.IsValid())
                                    {
                                        return false;
                                    }
                                    if (uint.Parse(controlByName.Text) != this.m_WirelessInfo.FragThreshold)
                                    {
                                        return true;
                                    }
                                    break;

                                case (uint) ConfigParameter.PreambleType:
                                    // The int SelectedIndex and the uint field are compared as
                                    // long values, so an unselected box (-1) always counts as
                                    // changed.
                                    if (((ComboBox) this.GetControlByName(key)).SelectedIndex != this.m_WirelessInfo.PreambleType)
                                    {
                                        return true;
                                    }
                                    break;

                                case (uint) ConfigParameter.RoamingEnabled:
                                    // With nothing selected, -1 casts to 255, which counts as
                                    // changed unless the stored byte is also 255.
                                    if (((byte) ((ComboBox) this.GetControlByName(key)).SelectedIndex) != this.m_WirelessInfo.RoamingEnabled)
                                    {
                                        return true;
                                    }
                                    break;

                                case (uint) ConfigParameter.RoamingRSSI:
                                    controlByName = (MaskedTextBox) this.GetControlByName(key);
                                    if (!controlByName.IsValid())
                                    {
                                        return false;
                                    }
                                    if (((byte) int.Parse(controlByName.Text)) != this.m_WirelessInfo.RoamingRSSI)
                                    {
                                        return true;
                                    }
                                    break;

                                case (uint) ConfigParameter.RoamingBoundary:
                                    controlByName = (MaskedTextBox) this.GetControlByName(key);
                                    if (!controlByName.IsValid())
                                    {
                                        return false;
                                    }
                                    if (((byte) int.Parse(controlByName.Text)) != this.m_WirelessInfo.RoamingBoundary)
                                    {
                                        return true;
                                    }
                                    break;

                                case (uint) ConfigParameter.RoamingFreq:
                                    controlByName = (MaskedTextBox) this.GetControlByName(key);
                                    if (!controlByName.IsValid())
                                    {
                                        return false;
                                    }
                                    if (((byte) int.Parse(controlByName.Text)) != this.m_WirelessInfo.RoamingFreq)
                                    {
                                        return true;
                                    }
                                    break;
                            }
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Static backing field: setting this on one instance changes it for all of them, and the
        /// constructor reads labels from it.
        /// </summary>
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

        /// <summary>
        /// Static backing field, shared by all instances in the same way as LanguageDataNode.
        /// </summary>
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

        /// <summary>
        /// Static backing field, shared by all instances in the same way as LanguageDataNode.
        /// </summary>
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
        /// Flags, one per parameter, used as map keys and tested against ParaConf with a bitwise
        /// AND. Each value is a distinct single bit, and together they cover bits 0 through 18,
        /// from BeaconInterval (1) to RoamingFreq (0x40000), although they are not declared in bit
        /// order.
        /// </summary>
        public enum ConfigParameter
        {
            ActiveScanTimer = 0x100,
            AssociationTimeout = 0x800,
            AtimWindow = 0x80,
            AuthenticationTimeout = 0x400,
            BeaconInterval = 1,
            DtimWindow = 0x40,
            FragThreshold = 4,
            ListenInterval = 0x20,
            LongRetryLimit = 8,
            PassiveScanTimer = 0x200,
            PreambleType = 0x1000,
            RoamingBoundary = 0x20000,
            RoamingEnabled = 0x8000,
            RoamingFreq = 0x40000,
            RoamingRSSI = 0x10000,
            RTSThreshold = 2,
            ShortRetryLimit = 0x10,
            TxPower = 0x4000,
            AntennaConf = 0x2000
        }
    }
}
