using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net;
using System.Windows.Forms;
using JALBEBEXConfigBase;
using JALBEBEXConfigNew;
using ObdaTia;
using Xunit;

namespace SelvoNix.Tests
{
	// The serial port pages show the blocks the device sent and put the user's choices into the
	// blocks sent back; an entry out of the device's range is refused by the page.
	public class SerialPagesTests
	{
		class TestDevice : DeviceBase
		{
			public override string DeviceTypeName { get { return "EKI-1528"; } }
			public override ushort DeviceType { get { return 0x1528; } }
			public override ushort DeviceGroup { get { return 0; } }
			public override ushort ComPortAmount { get { return 2; } }
			public override ushort EthPortAmount { get { return 1; } }
			public override ushort EthRealAmount { get { return 1; } }
			public override ushort ComboPortAmount { get { return 0; } }
			public override ushort SFPPortAmount { get { return 0; } }
			public override ushort FiberPortAmount { get { return 0; } }
			public override bool SupportAnyBaudRate { get { return true; } }
			public override bool SupportPeerChooseSocketPort { get { return true; } }
			public override TreeNode TypeNode { get { return null; } }
			public override Bitmap NodeIcon { get { return null; } }
			public override Bitmap PinPicture { get { return null; } }
			public override DeviceBase FactoryMethod() { return new TestDevice(); }
			public override Control GetTypeForm() { return null; }
		}

		#region Replies as the device sends them (message version 0x0103, two ports)
		static void U16(List<byte> b, int v) { b.Add((byte)(v >> 8)); b.Add((byte)v); }
		static void U32(List<byte> b, uint v) { U16(b, (int)(v >> 16)); U16(b, (int)(v & 0xFFFF)); }

		/// <summary>Header, then per port: offset of the next record, port id, the fields.</summary>
		static byte[] Reply(ushort cmd, Action<List<byte>, int> fields)
		{
			List<byte> b = new List<byte>();
			U32(b, ConfigDataBase.CFGMSG_HDRMAGIC); U32(b, 1); U16(b, 0x0103); U16(b, 0x1528); U32(b, 2); U32(b, 0x152801);
			b.AddRange(new byte[32]); U16(b, cmd | 0x8000); U16(b, 0);
			for (int i = 0; i < 2; i++)
			{
				int start = b.Count;
				U16(b, 0); U16(b, i);
				fields(b, i);
				b[start] = (byte)((b.Count - 56) >> 8); b[start + 1] = (byte)(b.Count - 56);
			}
			b[54] = (byte)((b.Count - 56) >> 8); b[55] = (byte)(b.Count - 56);
			return b.ToArray();
		}

		static T Parsed<T>(T block, byte[] reply) where T : ConfigDataBase
		{
			Assert.NotEqual(-1, block.ParseDataBlob(reply, 0));
			return block;
		}

		/// <summary>RS-232 9600 8-N-1 in the given mode, baud rates 50 to 921600.</summary>
		static PortBaseInfoV2 Ports(BasicPortMode mode)
		{
			return Parsed(new PortBaseInfoV2(2), Reply(0x4002, (b, i) =>
			{
				foreach (int mask in new[] { 0x1F, 7, 0x1E, 0x1F, 7, 0xF, 3, 3 }) U16(b, mask);
				U32(b, 921600); U32(b, 50);
				foreach (int v in new[] { 1, (int)mode, 232, 8, 0, 0, 0, 1, 1, 0 }) U16(b, v);
				U32(b, 9600); U32(b, 0);
			}));
		}

		/// <summary>Data mode, listen ports 4001/5001 and up, no peers.</summary>
		static PortDataModeInfoV2 DataModes()
		{
			return Parsed(new PortDataModeInfoV2(2, false), Reply(0x4200, (b, i) =>
			{
				foreach (int v in new[] { 0, 4001 + i, 5001 + i, 0, 8, 0, 0, 0, 0, 0 }) U16(b, v);
				U32(b, 0); U32(b, 0);
			}));
		}

		static byte[] Sent(ConfigDataBase block)
		{
			byte[] buffer = new byte[4096];
			int length = block.GetUpdateDataBlob(buffer, new byte[32]);
			byte[] sent = new byte[length - 56];
			Array.Copy(buffer, 56, sent, 0, sent.Length);
			return sent;
		}

		static int At(byte[] b, int pos) { return b[pos] << 8 | b[pos + 1]; }

		static T Find<T>(Control form, string name) where T : Control
		{
			return (T)form.Controls.Find(name, true)[0];
		}
		#endregion

		[Fact]
		public void BasicPage_BaudRateAndNameGoIntoThePortBlock_AndApplyAllCopiesThem()
		{
			PortBaseInfoV2 ports = Ports(BasicPortMode.VCOM);
			PortBasicConfigForm form = new PortBasicConfigForm(new TestDevice());
			form.SetFormData(ports.BaseInfo[0], null);
			ComboBox baud = Find<ComboBox>(form, "cbBaudrate");
			Assert.Equal("9600", baud.Text);

			baud.Text = "10";   // below the device's minimum of 50
			Assert.False(form.IsBaudRateValid(baud.Text));
			Assert.False(form.IsDirty);

			baud.Text = "19200";
			Find<TextBox>(form, "tbDesc").Text = "Line-A";
			Assert.True(form.IsDirty);
			form.UpdateConfigData();
			ports.SetAllPorts(ports.BaseInfo[0]);

			byte[] sent = Sent(ports);
			int second = At(sent, 0);
			// next, id, type, state, data bits, parity, stop bits, flow, then the baud rate
			Assert.Equal(19200, At(sent, 16) << 16 | At(sent, 18));
			Assert.Equal(19200, At(sent, second + 16) << 16 | At(sent, second + 18));
			Assert.Equal("Line-A", ports.BaseInfo[0].Name);

			// Reset shows the data again while the device asks the page IsDirty on every change.
			bool dirty = true;
			form.FormDataChanged += delegate { dirty = form.IsDirty; };
			Find<TextBox>(form, "tbDesc").Text = "Line-B";
			form.OnResetFormData();
			Assert.Equal("Line-A", Find<TextBox>(form, "tbDesc").Text);
			Assert.False(dirty);
		}

		[Fact]
		public void VComPage_HostIdleTimeoutGoesIntoTheVComBlock()
		{
			PortBaseInfoV2 ports = Ports(BasicPortMode.VCOM);
			PortVComInfoV2 vcom = Parsed(new PortVComInfoV2(2), Reply(0x4012, (b, i) => { for (int k = 0; k < 12; k++) U16(b, 0); }));
			PortVComConfigForm form = new PortVComConfigForm(new TestDevice());
			form.SetFormData(ports, vcom, 1);

			Find<CheckBox>(form, "cbHostIdle").Checked = true;
			Find<SelbeVex.MaskedTextBox>(form, "mtbHostIdle").Text = "250";
			Assert.True(form.CheckUserInputValidate());
			form.UpdateConfigData();

			byte[] sent = Sent(vcom);
			Assert.Equal(0, At(sent, 4));
			Assert.Equal(250, At(sent, At(sent, 0) + 4));
		}

		[Fact]
		public void DataModePeers_MalformedAddressIsRefused_AndAddedPeerGoesIntoTheDataModeBlock()
		{
			PortDataModeInfoV2 data = DataModes();
			PortUsdgModePeersConfigForm form = new PortUsdgModePeersConfigForm(new TestDevice());
			form.SetFormData(data, 0);
			Button add = Find<Button>(form, "btAdd");
			Find<SelbeVex.MaskedTextBox>(form, "maskedTextBox2").Text = "4001";
			Find<SelbeVex.MaskedTextBox>(form, "maskedTextBox3").Text = "0";

			Find<SelbeVex.MaskedTextBox>(form, "maskedTextBox1").Text = "300.1.1.1";
			Assert.False(add.Enabled);
			Find<SelbeVex.MaskedTextBox>(form, "maskedTextBox1").Text = "127.0.0.9";
			Assert.True(add.Enabled);
			add.PerformClick();
			form.UpdateConfigData();

			// next, id, idle, data port, AT port, peer count, 5 timeouts, reserved, 2 offsets, IPs, ports
			byte[] sent = Sent(data);
			Assert.Equal(1, At(sent, 10));
			Assert.Equal("7F-00-00-09", BitConverter.ToString(sent, 32, 4));
			Assert.Equal(4001, At(sent, 36));
		}

		[Fact]
		public void DataModePage_ShowsTheStoredProtocol_AndSendsItBack()
		{
			PortBaseInfoV2 ports = Ports(BasicPortMode.USDG);                // data-mode protocol 1: TCP
			PortDataModeConfigForm form = new PortDataModeConfigForm(new TestDevice());
			form.SetFormData(ports, DataModes(), 0);
			ComboBox protocol = Find<ComboBox>(form, "comboBox1");
			Assert.Equal("TCP", protocol.SelectedItem);
			Assert.False(form.IsDirty);

			protocol.SelectedItem = "UDP";
			Assert.True(form.IsDirty);
			form.UpdateConfigData();
			Assert.Equal(JalbebexProto.cUDP, ports.BaseInfo[0].UsdgProto);
		}

		[Fact]
		public void UsdgPage_RefusesAListenPortThatIsNoNumber()
		{
			PortVComInfoV2 vcom = Parsed(new PortVComInfoV2(2), Reply(0x4012, (b, i) => { for (int k = 0; k < 12; k++) U16(b, 0); }));
			PortControlModeInfoV2 control = Parsed(new PortControlModeInfoV2(2), Reply(0x4022, (b, i) => { U16(b, 60); U16(b, 1000); b.AddRange(new byte[] { (byte)'+', 0, 0, 0 }); }));
			PortUsdgModeConfigForm form = new PortUsdgModeConfigForm(new TestDevice());
			form.SetFormData(Ports(BasicPortMode.USDG), vcom, DataModes(), control, 0);
			Assert.True(form.CheckUserInputValidate());

			Find<TextBox>(form, "tbDataListenPort").Text = "4x01";
			Assert.False(form.CheckUserInputValidate());
		}

		[Fact]
		public void DataModeApplyAll_CopiesThePeers_AndEachPortKeepsItsOwn()
		{
			PortDataModeInfoV2 data = Parsed(new PortDataModeInfoV2(2, false), Reply(0x4200, (b, i) =>
			{
				foreach (int v in new[] { 0, 4001 + i, 5001 + i, 1 - i, 8, 0, 0, 0, 0, 0 }) U16(b, v);
				U32(b, 0); U32(b, (uint)(4 - 4 * i));
				if (i == 0) { b.AddRange(new byte[] { 127, 0, 0, 9 }); U16(b, 4001); U16(b, 0); }
			}));
			data.SetAllPorts(data.DataModeInfos[0]);
			data.DataModeInfos[0].PeerIPs[0] = IPAddress.Parse("127.0.0.8");

			byte[] sent = Sent(data);
			int second = At(sent, 0);
			Assert.Equal(1, At(sent, second + 10));
			Assert.Equal("7F-00-00-09", BitConverter.ToString(sent, second + 32, 4));
		}

		[Fact]
		public void ControlModePage_GuardTimeGoesIntoTheControlBlock()
		{
			PortBaseInfoV2 ports = Ports(BasicPortMode.USDG);
			PortControlModeInfoV2 control = Parsed(new PortControlModeInfoV2(2), Reply(0x4022, (b, i) => { U16(b, 60); U16(b, 1000); b.AddRange(new byte[] { (byte)'+', 0, 0, 0 }); }));
			PortControlModeConfigForm form = new PortControlModeConfigForm(new TestDevice());
			form.SetFormData(ports, control, 0);
			SelbeVex.MaskedTextBox guard = Find<SelbeVex.MaskedTextBox>(form, "mtbGuardTime");
			Assert.Equal("1000", guard.Text);

			guard.Text = "1500";
			Assert.True(form.CheckUserInputValidate());
			form.UpdateConfigData();
			Assert.Equal(1500, At(Sent(control), 6));
			Find<TextBox>(form, "tbHangupCharacter").Text = "";           // an emptied box keeps the stored character
			form.UpdateConfigData();
			Assert.Equal((byte)'+', Sent(control)[8]);
		}

		[Fact]
		public void Rfc2217Page_ListenPortGoesIntoTheRfc2217Block()
		{
			PortRfc2217InfoV2 rfc = Parsed(new PortRfc2217InfoV2(2), Reply(0x4106, (b, i) => { U16(b, 4001 + i); U16(b, 0); U16(b, 0); U16(b, 0); }));
			PortRfc2217ModeConfigForm form = new PortRfc2217ModeConfigForm(new TestDevice());
			form.SetFormData(rfc, 1);
			TextBox listen = Find<TextBox>(form, "tbListenPort");
			Assert.Equal("4002", listen.Text);

			listen.Text = "4102";
			Assert.True(form.CheckUserInputValidate());
			form.UpdateConfigData();
			byte[] sent = Sent(rfc);
			Assert.Equal(4001, At(sent, 4));
			Assert.Equal(4102, At(sent, At(sent, 0) + 4));
		}

		[Fact]
		public void ModbusMasterPage_MalformedSlaveAddressIsRefused_AndSlaveGoesIntoTheMasterBlock()
		{
			PortBaseInfoV2 ports = Ports(BasicPortMode.MODBUSMASTER);
			PortMbusMasterInfoV2 master = Parsed(new PortMbusMasterInfoV2(2), Reply(0x4028, (b, i) => { U16(b, 1000); U16(b, 0); U16(b, 32); U16(b, 100); U32(b, 0); U32(b, 0); }));
			PortMbusMasterModeConfigForm form = new PortMbusMasterModeConfigForm(new TestDevice());
			form.SetFormData(ports, master, 0);
			TextBox timeout = Find<TextBox>(form, "tbTimeout");
			Assert.Equal("1000", timeout.Text);

			timeout.Text = "1500";
			TextBox[] row = SlaveRow(form);
			Assert.Equal(2, row.Length); // version 0x0103 carries neither TCP ports nor ID offsets
			row[0].Text = "300.1.1.1"; row[1].Text = "3";
			Assert.False(form.CheckUserInputValidate());
			row[0].Text = "127.0.0.9";
			Assert.True(form.CheckUserInputValidate());
			form.UpdateConfigData();

			byte[] sent = Sent(master);
			Assert.Equal(1500, At(sent, 4));
			Assert.Equal(1, At(sent, 6));
			Assert.Equal("7F-00-00-09-00-03", BitConverter.ToString(sent, 20, 6));
		}

		/// <summary>The first slave row of the master page: IP, [TCP port,] ID[, ID offset].</summary>
		static TextBox[] SlaveRow(Control form)
		{
			List<TextBox> row = new List<TextBox>();
			Collect(form, row);
			row.Sort((a, b) => a.Top != b.Top ? a.Top.CompareTo(b.Top) : a.Left.CompareTo(b.Left));
			return row.FindAll(t => t.Top == row[0].Top).ToArray();
		}

		static void Collect(Control parent, List<TextBox> boxes)
		{
			foreach (Control c in parent.Controls)
			{
				if (c is TextBox && c.Name != "tbTimeout" && c.Name != "mtbASCIICharTO")
					boxes.Add((TextBox)c);
				Collect(c, boxes);
			}
		}

		[Fact]
		public void ModbusSlavePage_ScanListsTheIdsTheDeviceReports_AndTheyGoIntoTheSlaveBlock()
		{
			PortBaseInfoV2 ports = Ports(BasicPortMode.MODBUSSLAVE);
			PortMbusMasterInfoV2 master = Parsed(new PortMbusMasterInfoV2(2), Reply(0x4028, (b, i) => { U16(b, 1000); U16(b, 0); U16(b, 32); U16(b, 100); U32(b, 0); U32(b, 0); }));
			PortMbusSlaveInfoV2 slave = Parsed(new PortMbusSlaveInfoV2(2), Reply(0x4018, (b, i) => { U16(b, 1000); U16(b, 502); U16(b, 0); U16(b, 32); U32(b, 3000); U32(b, 0); }));
			List<byte> list = new List<byte>(Reply(0x4880, (b, i) => { }));
			list.RemoveRange(56, list.Count - 56);
			foreach (int v in new[] { 0, 32, 3, 0 }) U16(list, v);
			foreach (uint id in new uint[] { 1, 5, 17 }) U32(list, id);
			list[55] = (byte)(list.Count - 56);
			SlaveIDListInfoV2 scanned = Parsed(new SlaveIDListInfoV2(), list.ToArray());

			PortMbusSlaveModeConfigForm form = new PortMbusSlaveModeConfigForm(new TestDevice());
			form.SetFormData(ports, slave, master, 0);
			form.OnScanSlaveIDListRefreshed(scanned, true);
			ListView ids = Find<ListView>(form, "lvSlaveID");
			string[] shown = new string[ids.Items.Count];
			for (int i = 0; i < shown.Length; i++)
				shown[i] = ids.Items[i].Text;
			Assert.Equal(new[] { "1", "5", "17" }, shown);

			form.UpdateConfigData();
			byte[] sent = Sent(slave);
			Assert.Equal(3, At(sent, 8));
			Assert.Equal(17, At(sent, 20 + 2 * 36 + 2));
		}

		[Fact]
		public void ModbusSlaveV3_PortQueryAndAutoScanCarryTheirCommandAndPayload()
		{
			byte[] buffer = new byte[1500];
			Assert.Equal(60, new SinglePortMbusSlaveInfoV3(1).GetQueryDataBlob(buffer));
			Assert.Equal(0x4038, At(buffer, 52));
			Assert.Equal(1, At(buffer, 58));

			PortMbusAutoScanCmdV3 scan = new PortMbusAutoScanCmdV3();
			scan.ScanCommand = MbusAutoScanCommand.Scan;
			int length = scan.GetQueryDataBlob(buffer, new byte[32]);
			Assert.Equal(0x4881, At(buffer, 52));
			Assert.Equal(length - 56, At(buffer, 54));
			Assert.Equal(1, At(buffer, 58));
		}
	}
}
