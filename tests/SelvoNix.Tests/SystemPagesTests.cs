using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net;
using System.Text;
using System.Windows.Forms;
using JALBEBEXConfigBase;
using JALBEBEXConfigNew;
using ObdaTia;
using Xunit;

namespace SelvoNix.Tests
{
	// The device pages edit the configuration blocks that the device sends: an edit goes into the
	// block's update message, and an entry the device could not take is refused before that.
	public class SystemPagesTests
	{
		/// <summary>
		/// A model with two Ethernet ports, one serial port and the web service.
		/// </summary>
		class TestDevice : DeviceBase
		{
			public override string DeviceTypeName { get { return "EKI-1521"; } }
			public override ushort DeviceType { get { return 0x1521; } }
			public override ushort DeviceGroup { get { return 0; } }
			public override ushort ComPortAmount { get { return 1; } }
			public override ushort EthPortAmount { get { return 2; } }
			public override ushort EthRealAmount { get { return 2; } }
			public override ushort ComboPortAmount { get { return 0; } }
			public override ushort SFPPortAmount { get { return 0; } }
			public override ushort FiberPortAmount { get { return 0; } }
			public override bool SupportWebService { get { return true; } }
			public override bool SupportIPv6 { get { return true; } }
			public override TreeNode TypeNode { get { return null; } }
			public override Bitmap NodeIcon { get { return null; } }
			public override Bitmap PinPicture { get { return null; } }
			public override DeviceBase FactoryMethod() { return new TestDevice(); }
			public override Control GetTypeForm() { return null; }
		}

		/// <summary>
		/// The same model with its serial port data; the mode pages themselves are left out.
		/// </summary>
		class ModeDevice : TestDevice
		{
			public ModeDevice(PortBaseInfoV2 ports) { m_PortInfos = ports; }
			public static string VCom { get { return m_OperationModeVComStr; } }
			public static string Usdg { get { return m_OperationModeUsdgStr; } }
			public override ConfigDataBaseForm GetComPortOperationForm(int index, string mode) { return null; }
		}

		/// <summary>
		/// The same model with the pages the test gives it, as the device's forms hold them.
		/// </summary>
		class PagesDevice : TestDevice
		{
			public void AddPage(ConfigDataBaseForm page) { m_ConfigForms.Add(page); }
		}

		static T Find<T>(Control form, string name) where T : Control
		{
			return (T)form.Controls.Find(name, true)[0];
		}

		static string Blob(ConfigDataBase data)
		{
			byte[] buffer = new byte[1500];
			int length = data.GetUpdateDataBlob(buffer, new byte[32]);
			Assert.True(length > 0);
			return Encoding.ASCII.GetString(buffer, 0, length);
		}

		/// <summary>
		/// A system reply (version 265) as the device sends it: two NICs, up to 4 accessible IPs of
		/// which 192.168.1.100 is set, name "EKI-01".
		/// </summary>
		static SysInfoV2 SysInfo()
		{
			List<byte> b = new List<byte>();
			Action<int> u16 = v => { b.Add((byte)(v >> 8)); b.Add((byte)v); };
			Action<uint> u32 = v => { u16((int)(v >> 16)); u16((int)(v & 0xFFFF)); };
			Action<string> ip = s => b.AddRange(IPAddress.Parse(s).GetAddressBytes());
			u32(ConfigDataBase.CFGMSG_HDRMAGIC); u32(1); u16(265); u16(0x1521); u32(0x20000); u32(0x123456);
			b.AddRange(new byte[32]); u16(0x8000); int lengthAt = b.Count; u16(0);
			u16(1); u16(40); u16(2); u16(0);
			for (int nic = 0; nic < 2; nic++)
			{
				b.AddRange(new byte[] { 0, 0xD0, 0xC9, 0x12, 0x34, (byte)(0x56 + nic) }); u16(nic);
				ip("192.168.1." + (10 + nic)); ip("255.255.255.0"); ip("0.0.0.0");
			}
			b.AddRange(new byte[32]); b.Add(0); b.Add(0); u16(4); u16(1); b.Add(1); b.Add(0);
			u32(0); u32(6); u32(4); u32(0); u32(10); u16(30); u16(30);
			ip("192.168.1.100"); b.AddRange(Encoding.ASCII.GetBytes("EKI-01"));
			int payload = b.Count - lengthAt - 2;
			b[lengthAt] = (byte)(payload >> 8); b[lengthAt + 1] = (byte)payload;

			SysInfoV2 sys = new SysInfoV2(2);
			Assert.NotEqual(-1, sys.ParseDataBlob(b.ToArray(), 0));
			return sys;
		}

		[Fact]
		public void SystemPage_NameAndWebServiceGoIntoTheBlocksSent()
		{
			SysInfoV2 sys = SysInfo();
			ServiceInfoV2 service = new ServiceInfoV2();
			DeviceSysConfigForm form = new DeviceSysConfigForm(new TestDevice());
			form.SetFormData(sys, service);
			Assert.Equal("EKI-01", Find<TextBox>(form, "tbName").Text);
			Assert.False(form.IsDirty);

			Find<TextBox>(form, "tbName").Text = "Line-7";
			Find<CheckBox>(form, "cbWeb").Checked = true;
			Assert.True(form.IsDirty);
			form.UpdateConfigData();

			Assert.Contains("Line-7", Blob(sys));
			Assert.True(service.EnableWeb);
			Assert.False(form.IsDirty);
		}

		[Fact]
		public void Apply_IsNotBlockedByAnUnchangedEntryOfAPageNotShowing_ButByAChangedOne()
		{
			SysInfoV2 sys = SysInfo();
			PagesDevice device = new PagesDevice();
			DeviceSysConfigForm system = new DeviceSysConfigForm(device);
			system.SetFormData(sys, new ServiceInfoV2());
			// Only the listed hosts may connect: the page's add box is in use and empty.
			DeviceAccessibleConfigForm accessible = new DeviceAccessibleConfigForm(device);
			accessible.SetFormData(sys);
			device.AddPage(system);
			device.AddPage(accessible);

			Find<TextBox>(system, "tbName").Text = "Line-7";
			Assert.True(device.ApplyFormData());
			Assert.Contains("Line-7", Blob(sys));

			Find<SelbeVex.MaskedTextBox>(accessible, "maskedTextBox1").Text = "10.0";
			Assert.False(device.ApplyFormData());
		}

		[Fact]
		public void Apply_OnOldDevicePages_IsNotBlockedByAnUntouchedEntry_ButByAChangedOne()
		{
			PagesDevice device = new PagesDevice();
			JALBEBEXConfigOld.SysInfoV1 sys = new JALBEBEXConfigOld.SysInfoV1(true);
			SelviRo.DeviceSysConfigFormV1 system = new SelviRo.DeviceSysConfigFormV1(device);
			system.SetFormData(sys);
			// Shows the address 0.0.0.0, which its mask refuses, and an empty DHCP timeout box.
			SelviRo.SingleEthernetConfigFormV1 eth = new SelviRo.SingleEthernetConfigFormV1(device);
			eth.SetFormData(new JALBEBEXConfigOld.EthInfoV1());
			device.AddPage(system);
			device.AddPage(eth);

			Find<TextBox>(system, "tbDesc").Text = "Line-7";
			Assert.True(device.ApplyFormData());
			Assert.Contains("Line-7", Blob(sys));

			Find<SelbeVex.MaskedTextBox>(eth, "ipboxIP").Text = "300.1.1.1";
			Assert.False(device.ApplyFormData());
		}

		[Fact]
		public void AccessiblePage_AddedAddressGoesIntoTheSystemBlock()
		{
			SysInfoV2 sys = SysInfo();
			DeviceAccessibleConfigForm form = new DeviceAccessibleConfigForm(new TestDevice());
			form.SetFormData(sys);
			Assert.True(Find<RadioButton>(form, "radioButton2").Checked);

			Find<SelbeVex.MaskedTextBox>(form, "maskedTextBox1").Text = "10.0.0.5";
			Find<Button>(form, "btAdd").PerformClick();
			Assert.True(form.IsDirty);
			form.UpdateConfigData();

			Assert.Equal(2, sys.wAccessibleNum);
			Assert.Equal("10.0.0.5", sys.GetAccessibleIP(1).ToString());
			byte[] buffer = new byte[1500];
			int length = sys.GetUpdateDataBlob(buffer, new byte[32]);
			byte[] sent = new byte[4];
			Array.Copy(buffer, length - 6 - 4, sent, 0, 4);                 // last list entry, before the name
			Assert.Equal("10.0.0.5", new IPAddress(sent).ToString());
		}

		[Fact]
		public void EthernetPage_RefusesMalformedAddress_AndSendsAValidOne()
		{
			SysInfoV2 sys = SysInfo();
			EthernetBaseInfoV2 eth = new EthernetBaseInfoV2(2);
			SingleEthernetConfigForm form = new SingleEthernetConfigForm(new TestDevice());
			form.SetFormData(sys, eth, null, 0);
			SelbeVex.MaskedTextBox ip = Find<SelbeVex.MaskedTextBox>(form, "ipboxIP");

			ip.Text = "192.168.1";
			Assert.False(form.CheckUserInputValidate());

			ip.Text = "192.168.1.20";
			Find<SelbeVex.MaskedTextBox>(form, "ipboxGateway").Text = "192.168.1.254";
			Assert.True(form.CheckUserInputValidate());
			form.UpdateConfigData();
			Assert.Contains("192.168.1.20", Blob(eth));
			Assert.False(form.IsDirty);      // the page compares with the Ethernet block it wrote
		}

		[Fact]
		public void OperationModePage_ChosenModeGoesIntoThePortBlock()
		{
			PortBaseInfoV2 ports = new PortBaseInfoV2(1);
			ports.BaseInfo[0].PortMode = (ushort)BasicPortMode.VCOM;
			PortOperationConfigForm form = new PortOperationConfigForm(new ModeDevice(ports));
			form.AddMode(ModeDevice.VCom);
			form.AddMode(ModeDevice.Usdg);
			form.SetFormData(ports, 0);
			ComboBox mode = Find<ComboBox>(form, "cbMode");
			Assert.Equal(ModeDevice.VCom, mode.SelectedItem);
			Assert.False(form.IsDirty);

			mode.SelectedItem = ModeDevice.Usdg;
			Assert.True(form.IsDirty);
			form.UpdateConfigData();

			Assert.Equal((ushort)BasicPortMode.USDG, ports.BaseInfo[0].PortMode);
			Assert.True(ports.IsDirty);
			Assert.False(form.IsDirty);
		}
			[Fact]
		public void TimePage_RefusesNonNumericZone_AndSendsZoneAndNtpServer()
		{
			TimeInfoV2 time = new TimeInfoV2();
			DeviceTimeConfigForm form = new DeviceTimeConfigForm(new TestDevice());
			form.SetForm(time);
			Find<TextBox>(form, "tbNtpServer").Text = "ntp.lan";

			Find<TextBox>(form, "tbTimeZone").Text = "+8h";
			Assert.False(form.CheckUserInputValidate());

			Find<TextBox>(form, "tbTimeZone").Text = "8";
			Assert.True(form.CheckUserInputValidate());
			form.UpdateConfigData();
			Assert.Equal(8, time.TimeZone);
			Assert.Contains("ntp.lan", Blob(time));
		}

		[Fact]
		public void SnmpPage_RefusesNonAsciiText_AndSendsTheContact()
		{
			SnmpInfoV2 snmp = new SnmpInfoV2 { MailServer = "", MailLoginName = "", MailLoginPassword = "", FromAddress = "",
				TrapServer = "", TrapName = "public", Contact = "", Location = "", RoCommunityName = "public", RwCommunityName = "private" };
			DeviceSnmpConfigForm form = new DeviceSnmpConfigForm(new TestDevice());
			form.SetFormData(snmp);

			Find<TextBox>(form, "tbContact").Text = "Müller";
			Assert.False(form.CheckUserInputValidate());

			Find<TextBox>(form, "tbContact").Text = "Rack 7";
			Assert.True(form.CheckUserInputValidate());
			form.UpdateConfigData();
			Assert.Contains("Rack 7", Blob(snmp));
		}

		[Fact]
		public void PoePage_UncheckedPortGoesIntoThePoeBlock()
		{
			PortPoeInfoV2 poe = new PortPoeInfoV2(5);
			DevicePoeForm form = new DevicePoeForm(new TestDevice());
			form.SetFormData(poe);
			Find<CheckBox>(form, "cbPoE2").Checked = !poe.PoEInfos[2].EnablePoE;
			Assert.True(form.IsDirty);
			form.UpdateConfigData();

			byte[] buffer = new byte[1500];
			Assert.True(poe.GetUpdateDataBlob(buffer, new byte[32]) > 0);
			int enable = 56 + 16 + 2 * 22 + 4;                                  // third port: next, id, then the switch
			Assert.Equal(poe.PoEInfos[2].EnablePoE ? 1 : 0, buffer[enable] << 8 | buffer[enable + 1]);
			Assert.False(form.IsDirty);
		}

		[Fact]
		public void MqttPage_RefusesMalformedBroker_AndSendsAValidOne()
		{
			MQTTInfoV2 mqtt = new MQTTInfoV2();
			DeviceMqttForm form = new DeviceMqttForm(new TestDevice());
			form.SetFormData(mqtt);
			foreach (string name in new string[] { "tbServer0", "tbServer1", "tbServer2" })
				Find<TextBox>(form, name).Text = "10.0.0.1";

			Find<TextBox>(form, "tbServer1").Text = "10.0.0.300";
			Assert.False(form.CheckUserInputValidate());

			Find<TextBox>(form, "tbServer1").Text = "10.0.0.3";
			Assert.True(form.CheckUserInputValidate());
			form.UpdateConfigData();
			Assert.Equal("10.0.0.3", mqtt.ServerInfos[1].Server);
			Assert.Contains(Encoding.ASCII.GetString(new byte[] { 10, 0, 0, 3 }), Blob(mqtt));
		}

		[Fact]
		public void OldDevicePages_EthernetOpens_AndEmptyDescriptionIsNotDirtyAfterSending()
		{
			SelviRo.SingleEthernetConfigFormV1 eth = new SelviRo.SingleEthernetConfigFormV1(new TestDevice());
			eth.SetFormData(new JALBEBEXConfigOld.EthInfoV1());
			Assert.False(eth.IsDirty);

			JALBEBEXConfigOld.SysInfoV1 sys = new JALBEBEXConfigOld.SysInfoV1(true);
			SelviRo.DeviceSysConfigFormV1 form = new SelviRo.DeviceSysConfigFormV1(new TestDevice());
			form.SetFormData(sys);
			Assert.Contains(" \0\0\0", Blob(sys));                              // a blank goes out for no description
			Assert.False(form.IsDirty);
		}
	}
}
