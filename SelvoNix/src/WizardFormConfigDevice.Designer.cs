using System;
using System.Text;
using System.Net;
using System.Collections;
using System.Windows.Forms;

using SelbeVex;
using ObdaTia;
using JALBEBEXConfigBase;
using JALBEBEXConfigNew;
using ElteRa;
using ipxconfig;

namespace SelvoNix
{
	/// <summary>
	/// WizardFormConfigDevice 的摘要描述。
	/// </summary>
	public class WizardFormConfigDevice : SelnoviaUserControlBase
	{
		#region [D] Private
		private System.Collections.ArrayList ethernetConfigs = new System.Collections.ArrayList();

		private System.Collections.Hashtable portTypeValueToFlag	= new Hashtable();
		private SelnoviaUnsortedList portTypeString	= new SelnoviaUnsortedList();
		#endregion	

		#region [D] Protected
		protected static SelnoviaDataNode m_LanguageDataNode = null; //please call LoadDataNode function to initialize
		protected static SelnoviaDataNode m_LayoutDataNode = null; // same as above
		protected static SelnoviaDataNode m_ResourceDataNode = null; // same as above		

        private static String portTypeStringRS232 = "RS-232";
        private static String portTypeStringRS422 = "RS-422";
        private static String portTypeStringRS485 = "RS-485";
		#endregion

		#region [D] Members
		private ObdaTia.DeviceBase device;
		private System.ComponentModel.IContainer components = null;
		protected SelbeVex.MaskedTextBox tbMAC1;
		protected SelbeVex.MaskedTextBox ipboxGateway1;
		protected SelbeVex.MaskedTextBox ipboxSubnetMask1;
		protected SelbeVex.MaskedTextBox ipboxIP1;
		protected System.Windows.Forms.Label label1;
		protected System.Windows.Forms.Label label2;
		protected System.Windows.Forms.Label label3;
		protected System.Windows.Forms.Label label4;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		protected System.Windows.Forms.Label label5;
		protected SelbeVex.MaskedTextBox tbMAC2;
		protected System.Windows.Forms.Label label6;
		protected SelbeVex.MaskedTextBox ipboxGateway2;
		protected System.Windows.Forms.Label label7;
		protected SelbeVex.MaskedTextBox ipboxSubnetMask2;
		protected System.Windows.Forms.Label label8;
		protected SelbeVex.MaskedTextBox ipboxIP2;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.TextBox tbDeviceName;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.ComboBox cbType;
		private System.Windows.Forms.Label label10;
		#endregion


		#region [D] Constructor

		public WizardFormConfigDevice()
		{
			//
			// Windows Form 設計工具支援的必要項
			//
			InitializeComponent();

			#region [D]Load Language Data
			LoadDataNode("WizardFormConfigDevice");
			portTypeStringRS232 = m_LanguageDataNode["m_PortTypeStringRS232"].GetString(portTypeStringRS232);
			portTypeStringRS422 = m_LanguageDataNode["m_PortTypeStringRS422"].GetString(portTypeStringRS422);
			portTypeStringRS485 = m_LanguageDataNode["m_PortTypeStringRS485"].GetString(portTypeStringRS485);
			#endregion
			
			portTypeValueToFlag.Add((ushort)232,(ushort)EnumFlagPortType.RS232);
			portTypeValueToFlag.Add((ushort)422,(ushort)EnumFlagPortType.RS422);
			portTypeValueToFlag.Add((ushort)485,(ushort)EnumFlagPortType.RS485);

			portTypeString.Add((ushort)232,portTypeStringRS232);
			portTypeString.Add((ushort)422,portTypeStringRS422);
			portTypeString.Add((ushort)485,portTypeStringRS485);
		}
		#endregion

		#region [D]實作抽象類別(必要)--public override SelnoviaDataNode LanguageDataNode
		public override SelnoviaDataNode LanguageDataNode
		{
			get{return m_LanguageDataNode;}
			set{m_LanguageDataNode = value;}
		}
		#endregion

		#region [D]實作抽象類別(必要)--public override SelnoviaDataNode LayoutDataNode
		public override SelnoviaDataNode LayoutDataNode
		{
			get{return m_LayoutDataNode;}
			set{m_LayoutDataNode = value;}
		}
		#endregion

		#region [D]實作抽象類別(必要)--public override SelnoviaDataNode ResourceDataNode
		public override SelnoviaDataNode ResourceDataNode
		{
			get{return m_ResourceDataNode;}
			set{m_ResourceDataNode = value;}
		}
		#endregion				

		#region [D]public void SetFormData(DeviceBase device)
		/// <summary>
		/// 設定面板的資料內容
		/// 此為裝置相關的設定值
		/// 控制介面裡的所有元件來顯示裝置資訊
		/// </summary>
		/// <param name="device"></param>
		public void SetFormData(DeviceBase device)
		{
			if (device == null)
				return;

			this.device = device;
			groupBox2.Visible = this.device.EthPortAmount > 1;
			// device name
			this.tbDeviceName.Text = this.device.DeviceName;
			if (!this.device.SupportSystemForm)
			{
				this.tbDeviceName.Enabled = false;
			}
			else
			{
				this.tbDeviceName.Enabled = true;
			}

			// port type
			this.cbType.Items.Clear();
			InitComboList(this.cbType,this.device.GetComPortTypeFlag(0),portTypeValueToFlag,portTypeString);
			this.cbType.SelectedItem = (string)portTypeString[(ushort)this.device.GetComPortType(0)];

			// ethernet config
			// ethernet 1
			if (this.device.SupportIPv6)
			{
				this.ipboxIP1.Masked = DataMask.None;
				this.ipboxIP1.MaxLength = Int16.MaxValue;

				this.ipboxIP2.Masked = DataMask.None;
				this.ipboxIP2.MaxLength = Int16.MaxValue;
			}
			else
			{
				this.ipboxIP1.Masked = DataMask.IpAddress;
				this.ipboxIP1.MaxLength = 15;

				this.ipboxIP2.Masked = DataMask.IpAddress;
				this.ipboxIP2.MaxLength = 15;
			}
			this.tbMAC1.Text = this.device.GetMACAddress(0).ToString();
			this.ipboxIP1.Text = this.device.GetIPAddress(0);
			this.ipboxSubnetMask1.Text = this.device.GetSubnetMask(0).ToString();
			this.ipboxGateway1.Text = this.device.GetDefaultGateway(0).ToString();
			if (this.ipboxGateway1.Text == "0.0.0.0")
			{
				this.ipboxGateway1.Text = String.Empty;
			}
			if (this.device.SupportDhcp && this.device.GetEthernetMode(0) != EthernetIpRetrieveModes.StaticIp)
			{
				this.ipboxIP1.ReadOnly = this.ipboxSubnetMask1.ReadOnly = this.ipboxGateway1.ReadOnly = true;
				this.ipboxIP1.Enabled = this.ipboxSubnetMask1.Enabled = this.ipboxGateway1.Enabled = false;
			}
			else
			{
				this.ipboxIP1.ReadOnly = this.ipboxSubnetMask1.ReadOnly = this.ipboxGateway1.ReadOnly = false;
				this.ipboxIP1.Enabled = this.ipboxSubnetMask1.Enabled = this.ipboxGateway1.Enabled = true;
			}
			
			// ethernet 2
			if(device.EthPortAmount > 1)
			{
				this.tbMAC2.Text = device.GetMACAddress(1).ToString();
				this.ipboxIP2.Text = device.GetIPAddress(1);
				this.ipboxSubnetMask2.Text = device.GetSubnetMask(1).ToString();
				this.ipboxGateway2.Text = device.GetDefaultGateway(1).ToString();
				if (this.ipboxGateway2.Text == "0.0.0.0")
				{
					this.ipboxGateway2.Text = String.Empty;
				}
				if (this.device.SupportDhcp && this.device.GetEthernetMode(1) != EthernetIpRetrieveModes.StaticIp)
				{
					this.ipboxIP2.ReadOnly = this.ipboxSubnetMask2.ReadOnly = this.ipboxGateway2.ReadOnly = true;
					this.ipboxIP2.Enabled = this.ipboxSubnetMask2.Enabled = this.ipboxGateway2.Enabled = false;
				}
				else
				{
					this.ipboxIP2.ReadOnly = this.ipboxSubnetMask2.ReadOnly = this.ipboxGateway2.ReadOnly = false;
					this.ipboxIP2.Enabled = this.ipboxSubnetMask2.Enabled = this.ipboxGateway2.Enabled = true;
				}
			}
		}
		#endregion

		#region [D] public DeviceConfig GetDeviceConfig()
		/// <summary>
		/// 取得表單的相關資料
		/// </summary>
		/// <returns></returns>
		public DeviceConfig GetDeviceConfig()
		{
			ushort portType = GetValueFromHashtable(portTypeString,this.cbType.SelectedItem.ToString());
			
			return new DeviceConfig(this.tbDeviceName.Text,(EnumPortType)portType,GetEthernetConfig());
		}
		#endregion

		#region [D] private ushort GetValueFromHashtable(SelnoviaUnsortedList valueString,string str)
		private ushort GetValueFromHashtable(SelnoviaUnsortedList valueString,string str)
		{
			foreach (ushort value in valueString.Keys)
			{
				if (((string)valueString[value]).CompareTo(str) == 0)
				{
					return value;
				}
			}

			return 0;
		}
		#endregion
		
		#region [D] private ArrayList GetEthernetConfig()
		private ArrayList GetEthernetConfig()
		{
			this.ethernetConfigs.Clear();
            
			MACAddress mAC = device.GetMACAddress(0);
			string     ip  = this.ipboxIP1.Text;
			IPAddress  subnetMask = IPAddress.Parse(this.ipboxSubnetMask1.Text);
			IPAddress  gateWay;
			
			if (this.ipboxGateway1.Text == String.Empty)
			{
				gateWay = IPAddress.Parse("0.0.0.0");
			}
			else
			{
				gateWay = IPAddress.Parse(this.ipboxGateway1.Text);
			}

			this.ethernetConfigs.Add(new EthernetConfig(mAC,ip,subnetMask,gateWay));
			if (device.EthPortAmount > 1)
			{
				mAC = device.GetMACAddress(1);
				ip = this.ipboxIP2.Text;
				subnetMask = IPAddress.Parse(this.ipboxSubnetMask2.Text);
				
				if (this.ipboxGateway2.Text == String.Empty)
				{
					gateWay = IPAddress.Parse("0.0.0.0");
				}
				else
				{
					gateWay = IPAddress.Parse(this.ipboxGateway2.Text);
				}

				this.ethernetConfigs.Add(new EthernetConfig(mAC,ip,subnetMask,gateWay));
			}
			return this.ethernetConfigs;
		}
		#endregion

		#region [D][2004/09/20] private void InitComboList(ComboBox comboBox,ushort supportFlag,Hashtable valueToFlag,SelnoviaUnsortedList valueString)
		private void InitComboList(ComboBox comboBox,ushort supportFlag,Hashtable valueToFlag,SelnoviaUnsortedList valueString)
		{
			foreach (ushort value in valueString.Keys)
			{
				if(!ContainFlag(supportFlag,(ushort)valueToFlag[value]))continue;
				comboBox.Items.Add(valueString[value]);
			}
			if(comboBox.Items.Count > 0)comboBox.SelectedIndex = 0;
		}
		#endregion

		#region [D][2004/09/20] private bool ContainFlag(ushort value,ushort flag)
		private bool ContainFlag(ushort value,ushort flag)
		{	
			return ((value & flag) == flag);
		}
		#endregion

		#region [D] protected override void Dispose( bool disposing )
		/// <summary>
		/// 清除任何使用中的資源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region [D] private void InitializeComponent()
		/// <summary>
		/// 設計工具支援所需的方法。
		/// </summary>
		private void InitializeComponent()
		{
			this.tbMAC1 = new SelbeVex.MaskedTextBox();
			this.ipboxGateway1 = new SelbeVex.MaskedTextBox();
			this.ipboxSubnetMask1 = new SelbeVex.MaskedTextBox();
			this.ipboxIP1 = new SelbeVex.MaskedTextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.label5 = new System.Windows.Forms.Label();
			this.tbMAC2 = new SelbeVex.MaskedTextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.ipboxGateway2 = new SelbeVex.MaskedTextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.ipboxSubnetMask2 = new SelbeVex.MaskedTextBox();
			this.label8 = new System.Windows.Forms.Label();
			this.ipboxIP2 = new SelbeVex.MaskedTextBox();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.tbDeviceName = new System.Windows.Forms.TextBox();
			this.label9 = new System.Windows.Forms.Label();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.cbType = new System.Windows.Forms.ComboBox();
			this.label10 = new System.Windows.Forms.Label();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.SuspendLayout();
			// 
			// tbMAC1
			// 
			this.tbMAC1.AllowNullValue = false;
			this.tbMAC1.AutoResetDefaultValue = false;
			this.tbMAC1.ClearOnEsc = false;
			this.tbMAC1.DefaultValue = "";
			this.tbMAC1.EventOnEnter = false;
			this.tbMAC1.Font = new System.Drawing.Font("PMingLiU", 9F);
			this.tbMAC1.Location = new System.Drawing.Point(93, 18);
			this.tbMAC1.Masked = DataMask.MacAddress;
			this.tbMAC1.MaximumValue = int.MaxValue;
			this.tbMAC1.MaxLength = 17;
			this.tbMAC1.MinimumValue = int.MinValue;
			this.tbMAC1.Name = "tbMAC1";
			this.tbMAC1.ReadOnly = true;
			this.tbMAC1.Size = new System.Drawing.Size(149, 22);
			this.tbMAC1.TabIndex = 7;
			// 
			// ipboxGateway1
			// 
			this.ipboxGateway1.AllowNullValue = true;
			this.ipboxGateway1.AutoResetDefaultValue = false;
			this.ipboxGateway1.ClearOnEsc = false;
			this.ipboxGateway1.DefaultValue = "";
			this.ipboxGateway1.EventOnEnter = false;
			this.ipboxGateway1.Font = new System.Drawing.Font("PMingLiU", 9F);
			this.ipboxGateway1.Location = new System.Drawing.Point(93, 102);
			this.ipboxGateway1.Masked = DataMask.IpAddress;
			this.ipboxGateway1.MaximumValue = int.MaxValue;
			this.ipboxGateway1.MaxLength = 15;
			this.ipboxGateway1.MinimumValue = int.MinValue;
			this.ipboxGateway1.Name = "ipboxGateway1";
			this.ipboxGateway1.Size = new System.Drawing.Size(149, 22);
			this.ipboxGateway1.TabIndex = 11;
			// 
			// ipboxSubnetMask1
			// 
			this.ipboxSubnetMask1.AllowNullValue = false;
			this.ipboxSubnetMask1.AutoResetDefaultValue = false;
			this.ipboxSubnetMask1.ClearOnEsc = false;
			this.ipboxSubnetMask1.DefaultValue = "";
			this.ipboxSubnetMask1.EventOnEnter = false;
			this.ipboxSubnetMask1.Font = new System.Drawing.Font("PMingLiU", 9F);
			this.ipboxSubnetMask1.Location = new System.Drawing.Point(93, 74);
			this.ipboxSubnetMask1.Masked = DataMask.SubnetMaskAddress;
			this.ipboxSubnetMask1.MaximumValue = int.MaxValue;
			this.ipboxSubnetMask1.MaxLength = 15;
			this.ipboxSubnetMask1.MinimumValue = int.MinValue;
			this.ipboxSubnetMask1.Name = "ipboxSubnetMask1";
			this.ipboxSubnetMask1.Size = new System.Drawing.Size(149, 22);
			this.ipboxSubnetMask1.TabIndex = 10;
			// 
			// ipboxIP1
			// 
			this.ipboxIP1.AllowNullValue = false;
			this.ipboxIP1.AutoResetDefaultValue = false;
			this.ipboxIP1.ClearOnEsc = false;
			this.ipboxIP1.DefaultValue = "";
			this.ipboxIP1.EventOnEnter = false;
			this.ipboxIP1.Font = new System.Drawing.Font("PMingLiU", 9F);
			this.ipboxIP1.Location = new System.Drawing.Point(93, 46);
			this.ipboxIP1.Masked = DataMask.IpAddress;
			this.ipboxIP1.MaximumValue = int.MaxValue;
			this.ipboxIP1.MaxLength = 15;
			this.ipboxIP1.MinimumValue = int.MinValue;
			this.ipboxIP1.Name = "ipboxIP1";
			this.ipboxIP1.Size = new System.Drawing.Size(149, 22);
			this.ipboxIP1.TabIndex = 8;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(6, 21);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(71, 12);
			this.label1.TabIndex = 9;
			this.label1.Text = "MAC Address";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(6, 49);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(42, 12);
			this.label2.TabIndex = 12;
			this.label2.Text = "Address";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(6, 77);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(65, 12);
			this.label3.TabIndex = 13;
			this.label3.Text = "Subnet Mask";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(6, 105);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(45, 12);
			this.label4.TabIndex = 14;
			this.label4.Text = "Gateway";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.tbMAC1);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.ipboxGateway1);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.ipboxSubnetMask1);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.ipboxIP1);
			this.groupBox1.Location = new System.Drawing.Point(299, 3);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(269, 137);
			this.groupBox1.TabIndex = 15;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Ethernet 1";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.label5);
			this.groupBox2.Controls.Add(this.tbMAC2);
			this.groupBox2.Controls.Add(this.label6);
			this.groupBox2.Controls.Add(this.ipboxGateway2);
			this.groupBox2.Controls.Add(this.label7);
			this.groupBox2.Controls.Add(this.ipboxSubnetMask2);
			this.groupBox2.Controls.Add(this.label8);
			this.groupBox2.Controls.Add(this.ipboxIP2);
			this.groupBox2.Location = new System.Drawing.Point(299, 146);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(269, 137);
			this.groupBox2.TabIndex = 16;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Ethernet 2";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(6, 21);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(71, 12);
			this.label5.TabIndex = 9;
			this.label5.Text = "MAC Address";
			// 
			// tbMAC2
			// 
			this.tbMAC2.AllowNullValue = false;
			this.tbMAC2.AutoResetDefaultValue = false;
			this.tbMAC2.ClearOnEsc = false;
			this.tbMAC2.DefaultValue = "";
			this.tbMAC2.EventOnEnter = false;
			this.tbMAC2.Font = new System.Drawing.Font("PMingLiU", 9F);
			this.tbMAC2.Location = new System.Drawing.Point(93, 18);
			this.tbMAC2.Masked = DataMask.MacAddress;
			this.tbMAC2.MaximumValue = int.MaxValue;
			this.tbMAC2.MaxLength = 17;
			this.tbMAC2.MinimumValue = int.MinValue;
			this.tbMAC2.Name = "tbMAC2";
			this.tbMAC2.ReadOnly = true;
			this.tbMAC2.Size = new System.Drawing.Size(149, 22);
			this.tbMAC2.TabIndex = 7;
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(6, 105);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(45, 12);
			this.label6.TabIndex = 14;
			this.label6.Text = "Gateway";
			// 
			// ipboxGateway2
			// 
			this.ipboxGateway2.AllowNullValue = true;
			this.ipboxGateway2.AutoResetDefaultValue = false;
			this.ipboxGateway2.ClearOnEsc = false;
			this.ipboxGateway2.DefaultValue = "";
			this.ipboxGateway2.EventOnEnter = false;
			this.ipboxGateway2.Font = new System.Drawing.Font("PMingLiU", 9F);
			this.ipboxGateway2.Location = new System.Drawing.Point(93, 102);
			this.ipboxGateway2.Masked = DataMask.IpAddress;
			this.ipboxGateway2.MaximumValue = int.MaxValue;
			this.ipboxGateway2.MaxLength = 15;
			this.ipboxGateway2.MinimumValue = int.MinValue;
			this.ipboxGateway2.Name = "ipboxGateway2";
			this.ipboxGateway2.Size = new System.Drawing.Size(149, 22);
			this.ipboxGateway2.TabIndex = 11;
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(6, 77);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(65, 12);
			this.label7.TabIndex = 13;
			this.label7.Text = "Subnet Mask";
			// 
			// ipboxSubnetMask2
			// 
			this.ipboxSubnetMask2.AllowNullValue = false;
			this.ipboxSubnetMask2.AutoResetDefaultValue = false;
			this.ipboxSubnetMask2.ClearOnEsc = false;
			this.ipboxSubnetMask2.DefaultValue = "";
			this.ipboxSubnetMask2.EventOnEnter = false;
			this.ipboxSubnetMask2.Font = new System.Drawing.Font("PMingLiU", 9F);
			this.ipboxSubnetMask2.Location = new System.Drawing.Point(93, 74);
			this.ipboxSubnetMask2.Masked = DataMask.SubnetMaskAddress;
			this.ipboxSubnetMask2.MaximumValue = int.MaxValue;
			this.ipboxSubnetMask2.MaxLength = 15;
			this.ipboxSubnetMask2.MinimumValue = int.MinValue;
			this.ipboxSubnetMask2.Name = "ipboxSubnetMask2";
			this.ipboxSubnetMask2.Size = new System.Drawing.Size(149, 22);
			this.ipboxSubnetMask2.TabIndex = 10;
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(6, 49);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(42, 12);
			this.label8.TabIndex = 12;
			this.label8.Text = "Address";
			// 
			// ipboxIP2
			// 
			this.ipboxIP2.AllowNullValue = false;
			this.ipboxIP2.AutoResetDefaultValue = false;
			this.ipboxIP2.ClearOnEsc = false;
			this.ipboxIP2.DefaultValue = "";
			this.ipboxIP2.EventOnEnter = false;
			this.ipboxIP2.Font = new System.Drawing.Font("PMingLiU", 9F);
			this.ipboxIP2.Location = new System.Drawing.Point(93, 46);
			this.ipboxIP2.Masked = DataMask.IpAddress;
			this.ipboxIP2.MaximumValue = int.MaxValue;
			this.ipboxIP2.MaxLength = 15;
			this.ipboxIP2.MinimumValue = int.MinValue;
			this.ipboxIP2.Name = "ipboxIP2";
			this.ipboxIP2.Size = new System.Drawing.Size(149, 22);
			this.ipboxIP2.TabIndex = 8;
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.tbDeviceName);
			this.groupBox3.Controls.Add(this.label9);
			this.groupBox3.Location = new System.Drawing.Point(3, 3);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(290, 47);
			this.groupBox3.TabIndex = 17;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Device Setting";
			// 
			// tbDeviceName
			// 
			this.tbDeviceName.Location = new System.Drawing.Point(62, 18);
			this.tbDeviceName.MaxLength = 128;
			this.tbDeviceName.Name = "tbDeviceName";
			this.tbDeviceName.Size = new System.Drawing.Size(222, 22);
			this.tbDeviceName.TabIndex = 1;
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(6, 18);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(32, 12);
			this.label9.TabIndex = 0;
			this.label9.Text = "Name";
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add(this.cbType);
			this.groupBox4.Controls.Add(this.label10);
			this.groupBox4.Location = new System.Drawing.Point(3, 56);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(290, 47);
			this.groupBox4.TabIndex = 18;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "Serial Port Setting";
			// 
			// cbType
			// 
			this.cbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbType.FormattingEnabled = true;
			this.cbType.Location = new System.Drawing.Point(62, 18);
			this.cbType.Name = "cbType";
			this.cbType.Size = new System.Drawing.Size(222, 20);
			this.cbType.TabIndex = 1;
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(6, 22);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(29, 12);
			this.label10.TabIndex = 0;
			this.label10.Text = "Type";
			// 
			// WizardFormConfigDevice
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.Controls.Add(this.groupBox4);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Name = "WizardFormConfigDevice";
			this.Size = new System.Drawing.Size(578, 296);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.groupBox4.ResumeLayout(false);
			this.groupBox4.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
