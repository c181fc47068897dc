/*
 * Builds a settings panel for one serial port: its description, port type, baud rate, parity, data
 * bits, stop bits and flow control. The constructor loads localized display texts and builds two
 * tables per setting, one from stored value to support bit and one from stored value to display
 * text. SetFormData must run first: it keeps the port info objects, fills each combo box with only
 * the choices whose bit is set in the port's support mask, then calls OnResetFormData to show the
 * stored values. Combo boxes hold display text only, so IsDirty and UpdateConfigData compare that
 * text with the text of the stored value, and UpdateConfigData maps changed text back to a value
 * by reverse lookup.
 */
using System;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using SelbeVex;
using JALBEBEXConfigNew;

namespace ObdaTia
{
	public class PortBasicConfigForm : ConfigDataBaseForm
	{
		#region translatable string
		
		
		/// <summary>
		/// These texts are static, so every instance shares them, and each constructor call
		/// overwrites them from the language node, passing the current text as the argument to
		/// GetString.
		/// </summary>
		static private string	m_Message1	= "RS-232";
		static private string m_Message2 = "RS-422";
		static private string m_Message3 = "RS-485";
		static private string m_Message4 = "None";
		static private string m_Message5 = "Odd";
		static private string m_Message6 = "Even";
		static private string m_Message7 = "Mark";
		static private string m_Message8 = "Space";
		static private string m_Message9 = "4";
		static private string m_Message10 = "5";
		static private string m_Message11 = "6";
		static private string m_Message12 = "7";
		static private string m_Message13 = "8";
		static private string m_Message14 = "1";
		static private string m_Message15 = "1.5";
		static private string m_Message16 = "2";
		static private string m_Message17 = "None";
		static private string m_Message18 = "XOn/XOff";
		static private string m_Message19 = "RTS/CTS";
		static private string m_Message20 = "DTR/DSR";
		static private string m_Message21 = "Invalid baud rate";
		#endregion

		#region file data nodes
		
		/// <summary>
		/// Static, so every instance of this form shares the same nodes; the overridden
		/// LanguageDataNode, LayoutDataNode and ResourceDataNode properties read and write these
		/// fields.
		/// </summary>
		static protected SelnoviaDataNode	m_LanguageDataNode = null;
		static protected SelnoviaDataNode	m_LayoutDataNode	= null;
		static protected SelnoviaDataNode	m_ResourceDataNode	= null;
		#endregion

		protected System.Windows.Forms.Label label1;
		protected System.Windows.Forms.TextBox tbDesc;
		protected System.Windows.Forms.Label label2;
		protected System.Windows.Forms.ComboBox cbType;
		protected System.Windows.Forms.Label label3;
		protected System.Windows.Forms.Label label4;
		protected System.Windows.Forms.Label label5;
		protected System.Windows.Forms.Label label6;
		protected System.Windows.Forms.Label label7;
		protected System.Windows.Forms.ComboBox cbBaudrate;
		protected System.Windows.Forms.ComboBox cbParity;
		protected System.Windows.Forms.ComboBox cbDatabits;
		protected System.Windows.Forms.ComboBox cbStopbits;
		protected System.Windows.Forms.ComboBox cbFlowControl;
        protected System.Windows.Forms.PictureBox PinPictureBox;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Both stay null until SetFormData assigns them; OnResetFormData, UpdateConfigData and
        /// IsDirty dereference m_PortBaseInfo and must not run before that.
        /// </summary>
        SinglePortBaseInfoV2 m_PortBaseInfo;
        SinglePortNameInfoV2 m_PortNameInfo;
        
        /// <summary>
        /// Candidate rates in ascending order; SetFormData adds only those inside the port's
        /// MinBaudrate..MaxBaudrate range, in this order.
        /// </summary>
        protected ArrayList m_SupportBaudrateList = new ArrayList();
        /// <summary>
        /// Keys are the stored values and entries are display texts, e.g. key 232 maps to the
        /// RS-232 text; each combo's items come from one of these lists.
        /// </summary>
        protected SelnoviaUnsortedList m_PortTypeString = new SelnoviaUnsortedList();
        protected SelnoviaUnsortedList m_ParityString = new SelnoviaUnsortedList();
        protected SelnoviaUnsortedList m_DatabitString = new SelnoviaUnsortedList();
        protected SelnoviaUnsortedList m_StopbitString = new SelnoviaUnsortedList();
        protected SelnoviaUnsortedList m_FlowControlStirng = new SelnoviaUnsortedList();
        /// <summary>
        /// Maps a stored value to the bit that must be set in the port's support mask for that
        /// choice to be offered; e.g. port type 485 needs bit 0x0002 and 422 needs 0x0004.
        /// </summary>
        protected Hashtable m_PortTypeValueToFlag = new Hashtable();
        protected Hashtable m_ParityValueToFlag = new Hashtable();
        protected Hashtable m_DatabitValueToFlag = new Hashtable();
        protected Hashtable m_StopbitValueToFlag = new Hashtable();
        protected Hashtable m_FlowControlValueToFlag = new Hashtable();

        protected ErrorProvider errorProvider = new ErrorProvider();

        public PortBasicConfigForm()
			: this(null)
		{
        
		}
		public PortBasicConfigForm(DeviceBase device)
			:base(device)
		{
			
			InitializeComponent();
			
			// The lines below index m_LanguageDataNode directly, so it must be non-null once this
			// call returns.
			LoadDataNode("PortBasicConfigForm");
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


            m_SupportBaudrateList.Add(50);
            m_SupportBaudrateList.Add(75);
            m_SupportBaudrateList.Add(110);
            m_SupportBaudrateList.Add(150);
            m_SupportBaudrateList.Add(300);
            m_SupportBaudrateList.Add(600);
            m_SupportBaudrateList.Add(1200);
            m_SupportBaudrateList.Add(1800);
            m_SupportBaudrateList.Add(2400);
            m_SupportBaudrateList.Add(4800);
            m_SupportBaudrateList.Add(7200);
            m_SupportBaudrateList.Add(9600);
            m_SupportBaudrateList.Add(14400);
            m_SupportBaudrateList.Add(19200);
            m_SupportBaudrateList.Add(38400);
            m_SupportBaudrateList.Add(57600);
            m_SupportBaudrateList.Add(115200);
            m_SupportBaudrateList.Add(230400);
            m_SupportBaudrateList.Add(460800);
            m_SupportBaudrateList.Add(921600);



            // Every key added to a display-text list below also gets an entry here, so the flag
            // lookup in InitComboList always finds a value to cast.
            m_PortTypeValueToFlag.Add((UInt16)232, (UInt16)0x0001);
            m_PortTypeValueToFlag.Add((UInt16)422, (UInt16)0x0004);
            m_PortTypeValueToFlag.Add((UInt16)485, (UInt16)0x0002);


            m_DatabitValueToFlag.Add((UInt16)4, (UInt16)0x0001);
            m_DatabitValueToFlag.Add((UInt16)5, (UInt16)0x0002);
            m_DatabitValueToFlag.Add((UInt16)6, (UInt16)0x0004);
            m_DatabitValueToFlag.Add((UInt16)7, (UInt16)0x0008);
            m_DatabitValueToFlag.Add((UInt16)8, (UInt16)0x0010);

            m_ParityValueToFlag.Add((UInt16)0, (UInt16)0x0001);
            m_ParityValueToFlag.Add((UInt16)1, (UInt16)0x0002);
            m_ParityValueToFlag.Add((UInt16)2, (UInt16)0x0004);
            m_ParityValueToFlag.Add((UInt16)3, (UInt16)0x0008);
            m_ParityValueToFlag.Add((UInt16)4, (UInt16)0x0010);

            m_StopbitValueToFlag.Add((UInt16)0, (UInt16)0x0001);
            m_StopbitValueToFlag.Add((UInt16)1, (UInt16)0x0002);
            m_StopbitValueToFlag.Add((UInt16)2, (UInt16)0x0004);

            m_FlowControlValueToFlag.Add((UInt16)0, (UInt16)0x0001);
            m_FlowControlValueToFlag.Add((UInt16)1, (UInt16)0x0002);
            m_FlowControlValueToFlag.Add((UInt16)2, (UInt16)0x0004);
            m_FlowControlValueToFlag.Add((UInt16)3, (UInt16)0x0008);

           
            // Built after the localized lookups above, so the lists hold the translated texts;
            // each list keeps the string it was given here.
            m_PortTypeString.Add((UInt16)232, m_Message1);
            m_PortTypeString.Add((UInt16)422, m_Message2);
            m_PortTypeString.Add((UInt16)485, m_Message3);

            m_ParityString.Add((UInt16)0, m_Message4);
            m_ParityString.Add((UInt16)1, m_Message5);
            m_ParityString.Add((UInt16)2, m_Message6);
            m_ParityString.Add((UInt16)3, m_Message7);
            m_ParityString.Add((UInt16)4, m_Message8);

            m_DatabitString.Add((UInt16)4, m_Message9);
            m_DatabitString.Add((UInt16)5, m_Message10);
            m_DatabitString.Add((UInt16)6, m_Message11);
            m_DatabitString.Add((UInt16)7, m_Message12);
            m_DatabitString.Add((UInt16)8, m_Message13);

            m_StopbitString.Add((UInt16)0, m_Message14);
            m_StopbitString.Add((UInt16)1, m_Message15);
            m_StopbitString.Add((UInt16)2, m_Message16);

            m_FlowControlStirng.Add((UInt16)0, m_Message17);
            m_FlowControlStirng.Add((UInt16)1, m_Message18);
            m_FlowControlStirng.Add((UInt16)2, m_Message19);
            m_FlowControlStirng.Add((UInt16)3, m_Message20);

            // The error icon beside the baud rate box stays steady instead of flashing.
            errorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only on an explicit dispose are designer components released; the base class always
            // runs.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.tbDesc = new System.Windows.Forms.TextBox();
            this.cbType = new System.Windows.Forms.ComboBox();
            this.cbBaudrate = new System.Windows.Forms.ComboBox();
            this.cbParity = new System.Windows.Forms.ComboBox();
            this.cbDatabits = new System.Windows.Forms.ComboBox();
            this.cbStopbits = new System.Windows.Forms.ComboBox();
            this.cbFlowControl = new System.Windows.Forms.ComboBox();
            this.PinPictureBox = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.PinPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 23);
            this.label1.TabIndex = 0;
            this.label1.Text = "Description";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 40);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 23);
            this.label2.TabIndex = 2;
            this.label2.Text = "Type";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(8, 72);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(100, 23);
            this.label3.TabIndex = 4;
            this.label3.Text = "Baud Rate";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(8, 104);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(100, 23);
            this.label4.TabIndex = 6;
            this.label4.Text = "Parity";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(8, 136);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(100, 23);
            this.label5.TabIndex = 8;
            this.label5.Text = "Data Bits";
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(8, 168);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(100, 23);
            this.label6.TabIndex = 10;
            this.label6.Text = "Stop Bits";
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(8, 200);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(100, 23);
            this.label7.TabIndex = 12;
            this.label7.Text = "Flow Control";
            // 
            // tbDesc
            // 
            this.tbDesc.Location = new System.Drawing.Point(112, 8);
            this.tbDesc.MaxLength = 128;
            this.tbDesc.Name = "tbDesc";
            this.tbDesc.Size = new System.Drawing.Size(408, 22);
            this.tbDesc.TabIndex = 1;
            this.tbDesc.TextChanged += new System.EventHandler(this.HandleFormDataChanged);
            // 
            // cbType
            // 
            this.cbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbType.Location = new System.Drawing.Point(112, 40);
            this.cbType.Name = "cbType";
            this.cbType.Size = new System.Drawing.Size(184, 20);
            this.cbType.TabIndex = 3;
            this.cbType.SelectedIndexChanged += new System.EventHandler(this.HandleFormDataChanged);
            // 
            // cbBaudrate
            // 
            this.cbBaudrate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbBaudrate.Location = new System.Drawing.Point(112, 72);
            this.cbBaudrate.Name = "cbBaudrate";
            this.cbBaudrate.Size = new System.Drawing.Size(184, 20);
            this.cbBaudrate.TabIndex = 5;
            this.cbBaudrate.Validating += new System.ComponentModel.CancelEventHandler(this.cbBaudrate_Validating);
            this.cbBaudrate.SelectedIndexChanged += new System.EventHandler(this.HandleFormDataChanged);
            this.cbBaudrate.Validated += new System.EventHandler(this.cbBaudrate_Validated);
            this.cbBaudrate.TextChanged += new System.EventHandler(this.HandleFormDataChanged);
            // 
            // cbParity
            // 
            this.cbParity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbParity.Location = new System.Drawing.Point(112, 104);
            this.cbParity.Name = "cbParity";
            this.cbParity.Size = new System.Drawing.Size(184, 20);
            this.cbParity.TabIndex = 7;
            this.cbParity.SelectedIndexChanged += new System.EventHandler(this.HandleFormDataChanged);
            // 
            // cbDatabits
            // 
            this.cbDatabits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDatabits.Location = new System.Drawing.Point(112, 136);
            this.cbDatabits.Name = "cbDatabits";
            this.cbDatabits.Size = new System.Drawing.Size(184, 20);
            this.cbDatabits.TabIndex = 9;
            this.cbDatabits.SelectedIndexChanged += new System.EventHandler(this.HandleFormDataChanged);
            // 
            // cbStopbits
            // 
            this.cbStopbits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbStopbits.Location = new System.Drawing.Point(112, 168);
            this.cbStopbits.Name = "cbStopbits";
            this.cbStopbits.Size = new System.Drawing.Size(184, 20);
            this.cbStopbits.TabIndex = 11;
            this.cbStopbits.SelectedIndexChanged += new System.EventHandler(this.HandleFormDataChanged);
            // 
            // cbFlowControl
            // 
            this.cbFlowControl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFlowControl.Location = new System.Drawing.Point(112, 200);
            this.cbFlowControl.Name = "cbFlowControl";
            this.cbFlowControl.Size = new System.Drawing.Size(184, 20);
            this.cbFlowControl.TabIndex = 13;
            this.cbFlowControl.SelectedIndexChanged += new System.EventHandler(this.HandleFormDataChanged);
            // 
            // PinPictureBox
            // 
            this.PinPictureBox.Location = new System.Drawing.Point(45, 226);
            this.PinPictureBox.Name = "PinPictureBox";
            this.PinPictureBox.Size = new System.Drawing.Size(400, 166);
            this.PinPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.PinPictureBox.TabIndex = 14;
            this.PinPictureBox.TabStop = false;
            // 
            // PortBasicConfigForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.Controls.Add(this.PinPictureBox);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.tbDesc);
            this.Controls.Add(this.cbType);
            this.Controls.Add(this.cbBaudrate);
            this.Controls.Add(this.cbParity);
            this.Controls.Add(this.cbDatabits);
            this.Controls.Add(this.cbStopbits);
            this.Controls.Add(this.cbFlowControl);
            this.Name = "PortBasicConfigForm";
            this.Size = new System.Drawing.Size(524, 399);
            ((System.ComponentModel.ISupportInitialize)(this.PinPictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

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
        /// Device capabilities decide which controls show and whether the baud rate can be typed;
        /// all items are added here, so the combos are filled from this call.
        /// </summary>
        public void SetFormData(SinglePortBaseInfoV2 portBaseInfo, SinglePortNameInfoV2 portNameInfo)
        {
            label7.Visible = m_Device.SupportFlowControl;
            cbFlowControl.Visible = m_Device.SupportFlowControl;
            PinPictureBox.Visible = m_Device.SupportPinDefine;
            // DropDown lets the user type any rate, which IsBaudRateValid and
            // cbBaudrate_Validating then check against the port's range; DropDownList limits the
            // choice to the filtered list.
            if (m_Device.SupportAnyBaudRate)
            {
                cbBaudrate.DropDownStyle = ComboBoxStyle.DropDown;
            }
            else
            {
                cbBaudrate.DropDownStyle = ComboBoxStyle.DropDownList;
            }



            // E.g. MinBaudrate 300 and MaxBaudrate 115200 keep thirteen entries, 300 through
            // 115200, and drop 50, 75, 110, 150 and the three rates above 115200.
            foreach (int baudrate in m_SupportBaudrateList)
            {
                if(baudrate >= portBaseInfo.MinBaudrate && baudrate <= portBaseInfo.MaxBaudrate)
                {
                    this.cbBaudrate.Items.Add(baudrate.ToString());
                }
                
            }

            // A default selection is made only in list mode; in free-text mode OnResetFormData
            // writes the stored rate into Text instead.
            if (m_Device.SupportAnyBaudRate == false && cbBaudrate.Items.Count > 0)
            {
                cbBaudrate.SelectedIndex = 0;
            }
            
            // Assigned before InitComboList and OnResetFormData, which both read m_PortBaseInfo.
            m_PortBaseInfo = portBaseInfo;
            m_PortNameInfo = portNameInfo;
            

            InitComboList(cbType, m_PortBaseInfo.FlagPortType, m_PortTypeValueToFlag, m_PortTypeString);
            InitComboList(cbDatabits, m_PortBaseInfo.FlagDatabits, m_DatabitValueToFlag, m_DatabitString);
            InitComboList(cbParity, m_PortBaseInfo.FlagParity, m_ParityValueToFlag, m_ParityString);
            InitComboList(cbStopbits, m_PortBaseInfo.FlagStopbits, m_StopbitValueToFlag, m_StopbitString);
            InitComboList(cbFlowControl, m_PortBaseInfo.FlagFlowControl, m_FlowControlValueToFlag, m_FlowControlStirng);

            // Replaces the index-0 defaults set by InitComboList with the stored values.
            OnResetFormData();

            

            // Both info objects are subscribed only after the form holds them and shows their
            // values.
            SubscribeConfigDataChange(m_PortBaseInfo);
            SubscribeConfigDataChange(m_PortNameInfo);
        }

        /// <summary>
        /// True only when every bit of flag is set in value; e.g. value 0x0006 with flag 0x0004
        /// gives true, with flag 0x0001 false.
        /// </summary>
        protected bool ContainFlag(UInt16 value, UInt16 flag)
        {
            return ((value & flag) == flag);
        }

        /// <summary>
        /// Adds the display text of each value whose support bit is present, in the key order of
        /// ValueString; e.g. a parity mask of 0x0007 offers None, Odd and Even but not Mark
        /// (0x0008) or Space (0x0010). If nothing is offered, the combo is left with no selection.
        /// </summary>
        protected void InitComboList(ComboBox comboBox, UInt16 SupportFlag, Hashtable ValueToFlag, SelnoviaUnsortedList ValueString)
        {
            foreach (UInt16 value in ValueString.Keys)
            {
                if (ContainFlag(SupportFlag, (UInt16)ValueToFlag[value]))
                {
                    comboBox.Items.Add(ValueString[value]);
                }
            }
            if (comboBox.Items.Count > 0)
            {
                comboBox.SelectedIndex = 0;
            }
        }
        /// <summary>
        /// Reverse lookup from display text to stored value, taking the first key whose text
        /// matches; 0 is returned when nothing matches, which looks the same as the real value 0
        /// (e.g. parity None or flow control None).
        /// </summary>
        protected UInt16 GetValueFromHashtable(SelnoviaUnsortedList ValueString, string str)
        {
            foreach (UInt16 value in ValueString.Keys)
            {
                if (((string)ValueString[value]).CompareTo(str) == 0)
                {
                    return value;
                }
            }
            return 0;
        }

        /// <summary>
        /// Wired to text and selection events of every editable control, so any edit is reported
        /// through OnFormDataChanged.
        /// </summary>
        protected void HandleFormDataChanged(Object sender, EventArgs e)
        {
            OnFormDataChanged();
        }

        public override void OnResetFormData()
        {
            
            
            // When name info exists, the description comes from its PortName; otherwise the base
            // info's Name is used. UpdateConfigData and IsDirty follow the same choice.
            if (m_PortNameInfo != null)
            {
                tbDesc.Text = m_PortNameInfo.PortName;
            }
            else
            {
                tbDesc.Text = m_PortBaseInfo.Name;
            }
            
            // The empty string is not an item, so this first clears the selection; if the stored
            // type's text is not among the filtered items, the combo stays unselected.
            cbType.SelectedItem = string.Empty;
            cbType.SelectedItem = m_PortTypeString[m_PortBaseInfo.PortType];

            // In free-text mode the stored rate is shown even when it is not a list entry; in list
            // mode it is selected only if it survived the range filter.
            if (m_Device.SupportAnyBaudRate)
            {
                cbBaudrate.Text = m_PortBaseInfo.Baudrate.ToString();
            }
            else
            {
                cbBaudrate.SelectedItem = m_PortBaseInfo.Baudrate.ToString();
            }
            
            cbDatabits.SelectedItem = m_DatabitString[m_PortBaseInfo.Databits];
            cbParity.SelectedItem = m_ParityString[m_PortBaseInfo.Parity];
            cbStopbits.SelectedItem = m_StopbitString[m_PortBaseInfo.Stopbits];
            cbFlowControl.SelectedItem = m_FlowControlStirng[m_PortBaseInfo.FlowControl];
            if (m_Device.SupportPinDefine)
            {
                
                // The device picture is cloned so the box owns its own copy; the previous copy is
                // disposed only after it has been replaced, so the box never holds a disposed
                // image.
                Image oldPinImage = PinPictureBox.Image;
                PinPictureBox.Image = m_Device.PinPicture != null ? (Image)m_Device.PinPicture.Clone() : null;
                if (oldPinImage != null)
                {
                    oldPinImage.Dispose();
                }

                // Even when the device supports pin pictures, the box is hidden when there is no
                // picture to show.
                if (PinPictureBox.Image != null)
                {
                    
                    PinPictureBox.Visible = true;
                }
                else
                {
                    
                    PinPictureBox.Visible = false  ;
                }
            }
            

            base.OnResetFormData();
        }

        /// <summary>
        /// Writes back only settings whose shown text differs from the text of the stored value, so
        /// unchanged fields are never reassigned.
        /// </summary>
        public override void UpdateConfigData()
        {
            if (m_PortNameInfo != null)
            {
                if (tbDesc.Text.CompareTo(m_PortNameInfo.PortName) != 0)
                {
                    
                    m_PortNameInfo.PortName = tbDesc.Text;
                }
            }
            else
            {
                if (tbDesc.Text.CompareTo(m_PortBaseInfo.Name) != 0)
                {
                    m_PortBaseInfo.Name = tbDesc.Text;
                }
            }
            

            // UInt32.Parse throws on non-numeric text; in free-text mode, cbBaudrate_Validating
            // and IsDirty reject such text before it reaches here.
            if (cbBaudrate.Text.CompareTo(m_PortBaseInfo.Baudrate.ToString()) != 0)
            {
                m_PortBaseInfo.Baudrate = UInt32.Parse(cbBaudrate.Text);
            }
            
            // E.g. stored Parity 0 shows "None"; if the user picks "Even", the texts differ and
            // GetValueFromHashtable returns 2.
            if (cbType.SelectedItem.ToString().CompareTo(m_PortTypeString[m_PortBaseInfo.PortType]) != 0)
            {
                m_PortBaseInfo.PortType = GetValueFromHashtable(m_PortTypeString, cbType.SelectedItem.ToString());
            }
            
            if (cbDatabits.SelectedItem.ToString().CompareTo(m_DatabitString[m_PortBaseInfo.Databits]) != 0)
            {
                m_PortBaseInfo.Databits = GetValueFromHashtable(m_DatabitString, cbDatabits.SelectedItem.ToString());
            }
            
            if (cbParity.SelectedItem.ToString().CompareTo(m_ParityString[m_PortBaseInfo.Parity]) != 0)
            {
                m_PortBaseInfo.Parity = GetValueFromHashtable(m_ParityString, cbParity.SelectedItem.ToString());
            }
            
            if (cbStopbits.SelectedItem.ToString().CompareTo(m_StopbitString[m_PortBaseInfo.Stopbits]) != 0)
            {
                m_PortBaseInfo.Stopbits = GetValueFromHashtable(m_StopbitString, cbStopbits.SelectedItem.ToString());
            }
            
            if (cbFlowControl.SelectedItem.ToString().CompareTo(m_FlowControlStirng[m_PortBaseInfo.FlowControl]) != 0)
            {
                m_PortBaseInfo.FlowControl = GetValueFromHashtable(m_FlowControlStirng, cbFlowControl.SelectedItem.ToString());
            }
        }

        /// <summary>
        /// Called from another thread, the call is queued to the UI thread with BeginInvoke and
        /// returns before the controls are disabled.
        /// </summary>
        public override void LockForm()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new NoArgsEventHandler(LockForm));
                return;
            }

            foreach (Control control in this.Controls)
            {
                control.Enabled = false;
            }
        }

        /// <summary>
        /// Same thread marshalling as LockForm, enabling every direct child control again.
        /// </summary>
        public override void UnlockForm()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new NoArgsEventHandler(UnlockForm));
                return;
            }

            foreach (Control control in this.Controls)
            {
                control.Enabled = true;
            }
        }

        /// <summary>
        /// Besides answering, this getter sets or clears the baud rate error icon. An invalid typed
        /// rate makes it return false, so invalid text is never reported as a pending change;
        /// otherwise the first field whose text differs from the stored value's text returns true.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                if (m_Device.SupportAnyBaudRate)
                {
                    if (!IsBaudRateValid(cbBaudrate.Text))
                    {
                        errorProvider.SetError(cbBaudrate, m_Message21);
                        return false;
                    }
                    errorProvider.SetError(cbBaudrate, string.Empty);
                }
                if (m_PortNameInfo != null)
                {
                    if (tbDesc.Text.CompareTo(m_PortNameInfo.PortName) != 0)
                    {

                        return true;
                    }
                }
                else
                {
                    if (tbDesc.Text.CompareTo(m_PortBaseInfo.Name) != 0)
                    {
                        return true;
                    }
                }


                if (cbBaudrate.Text.CompareTo(m_PortBaseInfo.Baudrate.ToString()) != 0)
                {
                    return true;
                }

                // Convert.ToString turns a missing selection into an empty string, which differs
                // from the stored type's text and so counts as a change.
                if (Convert.ToString(cbType.SelectedItem).CompareTo(m_PortTypeString[m_PortBaseInfo.PortType]) != 0)
                {
                    return true;
                }

                if (cbDatabits.SelectedItem.ToString().CompareTo(m_DatabitString[m_PortBaseInfo.Databits]) != 0)
                {
                    return true;
                }

                if (cbParity.SelectedItem.ToString().CompareTo(m_ParityString[m_PortBaseInfo.Parity]) != 0)
                {
                    return true;
                }

                if (cbStopbits.SelectedItem.ToString().CompareTo(m_StopbitString[m_PortBaseInfo.Stopbits]) != 0)
                {
                    return true;
                }

                if (cbFlowControl.SelectedItem.ToString().CompareTo(m_FlowControlStirng[m_PortBaseInfo.FlowControl]) != 0)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Accepts text only when it parses as an int within the port's inclusive range; e.g. with
        /// limits 50..921600, "1000" passes though it is not a list entry, while "abc" or "" fail.
        /// </summary>
        public bool IsBaudRateValid(string text)
        {
            int value = 0;
            if(int.TryParse(text, out value))
            {
                if (value >= m_PortBaseInfo.MinBaudrate && value <= m_PortBaseInfo.MaxBaudrate)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// In free-text mode an empty or out-of-range rate cancels validation, which keeps focus in
        /// the box and shows the error text.
        /// </summary>
        protected void cbBaudrate_Validating(object sender, CancelEventArgs e)
        {
            if (m_Device.SupportAnyBaudRate)
            {
                if (cbBaudrate.Text == string.Empty || !IsBaudRateValid(cbBaudrate.Text))
                {
                    e.Cancel = true;
                    errorProvider.SetError(cbBaudrate, m_Message21);
                }
            }
        }

        /// <summary>
        /// Runs only after validation succeeds, so the error icon set by cbBaudrate_Validating or
        /// IsDirty is cleared here.
        /// </summary>
        protected void cbBaudrate_Validated(object sender, EventArgs e)
        {
            if (m_Device.SupportAnyBaudRate)
            {
                errorProvider.SetError(cbBaudrate, string.Empty);
            }
        }
    }
}
