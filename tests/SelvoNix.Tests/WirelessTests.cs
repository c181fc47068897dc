using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net;
using System.Text;
using System.Windows.Forms;
using JALBEBEXConfigBase;
using JALBEBEXConfigNew;
using JALBEBEXConfigOld;
using ObdaTia;
using SelviRo;
using Xunit;

namespace SelvoNix.Tests
{
	// The WLAN pages edit the wireless block the device sends: SSID, channel and key go into the
	// block's update message, and a key that does not fit the chosen security mode is refused.
	public class WirelessTests
	{
		static readonly byte[] StationMac = { 0x02, 0x00, 0x00, 0x13, 0x51, 0x01 };

		class TestDevice : DeviceBase
		{
			public override string DeviceTypeName { get { return "EKI-1351"; } }
			public override ushort DeviceType { get { return 0x1351; } }
			public override ushort DeviceGroup { get { return 0; } }
			public override ushort ComPortAmount { get { return 1; } }
			public override ushort EthPortAmount { get { return 1; } }
			public override ushort EthRealAmount { get { return 1; } }
			public override ushort ComboPortAmount { get { return 0; } }
			public override ushort SFPPortAmount { get { return 0; } }
			public override ushort FiberPortAmount { get { return 0; } }
			public override TreeNode TypeNode { get { return null; } }
			public override Bitmap NodeIcon { get { return null; } }
			public override Bitmap PinPicture { get { return null; } }
			public override DeviceBase FactoryMethod() { return new TestDevice(); }
			public override Control GetTypeForm() { return null; }
		}

		/// <summary>An access point client with two bands (the channel and band width tables of its base).</summary>
		class TestAccessPoint : WirelessAPClientBase
		{
			public override string DeviceTypeName { get { return "EKI-6333AC-1GP"; } }
			public override ushort DeviceType { get { return 0x633A; } }
			public override ushort DeviceGroup { get { return 4; } }
			public override ushort ComPortAmount { get { return 0; } }
			public override ushort EthPortAmount { get { return 1; } }
			public override ushort EthRealAmount { get { return 1; } }
			public override ushort ComboPortAmount { get { return 0; } }
			public override ushort SFPPortAmount { get { return 0; } }
			public override ushort FiberPortAmount { get { return 0; } }
			public override ushort WirelessBandAmount { get { return 2; } }
			public override TreeNode TypeNode { get { return null; } }
			public override Bitmap NodeIcon { get { return null; } }
			public override Bitmap PinPicture { get { return null; } }
			public override DeviceBase FactoryMethod() { return new TestAccessPoint(); }
			public override Control GetTypeForm() { return null; }
		}

		static T Find<T>(Control form, string name) where T : Control
		{
			return (T)form.Controls.Find(name, true)[0];
		}

		static void Choose(ComboBox box, string text)
		{
			box.SelectedItem = text;
			Assert.Equal(text, box.SelectedItem);
		}

		/// <summary>
		/// The wireless settings as the device sends them (version 0x0102, the same layout in both
		/// protocols): regions 1, types Infrastructure/Ad-Hoc, channel 6, SSID "Home", all
		/// authentication types, WEP off.
		/// </summary>
		static byte[] WirelessReply(ushort command)
		{
			List<byte> b = new List<byte>();
			Action<int> u16 = v => { b.Add((byte)(v >> 8)); b.Add((byte)v); };
			Action<uint> u32 = v => { u16((int)(v >> 16)); u16((int)(v & 0xFFFF)); };
			Action<int> zeros = n => b.AddRange(new byte[n]);
			u32(ConfigDataBase.CFGMSG_HDRMAGIC); u32(1); u16(0x0103); u16(0x1351); u32(0x020000); u32(0x135101);
			zeros(32); u16(command | 0x8000); int lengthAt = b.Count; u16(0);
			b.AddRange(BitConverter.GetBytes(WirelessInfoV2.NETCONFEX_HEADER)); u16(0x0102); u16(0);
			zeros(8 + 12 + 64);
			u32(1); u32(1); u32(3); u32(1); u32(6); u16(500); u16(0); zeros(64);
			zeros(44);                                                   // the access point joined: none
			b.AddRange(StationMac); zeros(4); u16(4); b.AddRange(Encoding.ASCII.GetBytes("Home")); zeros(28);
			zeros(17 * 4 + 56 + 8);
			u16(0x1F); u16(1); zeros(248);
			int payload = b.Count - lengthAt - 2;
			b[lengthAt] = (byte)(payload >> 8); b[lengthAt + 1] = (byte)payload;
			return b.ToArray();
		}

		/// <summary>The device's cipher of a WEP key: nibbles swapped, inverted, XORed with the station MAC.</summary>
		static byte[] WepCipher(string key)
		{
			byte[] cipher = new byte[key.Length];
			for (int i = 0; i < key.Length; i++)
			{
				byte v = (byte)key[i];
				cipher[i] = (byte)(~((v << 4) | (v >> 4)) ^ StationMac[i % 6]);
			}
			return cipher;
		}

		static byte[] Sent(ConfigDataBase data)
		{
			byte[] buffer = new byte[1500];
			int length = data.GetUpdateDataBlob(buffer, new byte[32]);
			Assert.True(length > 56);
			byte[] payload = new byte[length - 56];
			Array.Copy(buffer, 56, payload, 0, payload.Length);
			return payload;
		}

		static void AssertSent(byte[] sent, string ssid, int channel, int wepMode, string key)
		{
			Assert.Equal(channel, (sent[96] << 24) | (sent[97] << 16) | (sent[98] << 8) | sent[99]);
			Assert.Equal(ssid.Length, (sent[114] << 8) | sent[115]);
			Assert.Equal(ssid, Encoding.ASCII.GetString(sent, 116, 32).TrimEnd('\0'));
			Assert.Equal(wepMode, sent[286]);                            // WEP mode after the authentication type
			byte[] stored = new byte[key.Length];
			Array.Copy(sent, wepMode == 2 ? 324 : 292, stored, 0, key.Length);    // 128-bit key after the four 64-bit ones
			Assert.Equal(WepCipher(key), stored);
		}

		[Fact]
		public void WirelessPages_SsidChannelAndWepKeyGoIntoTheBlockSent()
		{
			WirelessInfoV2 info = new WirelessInfoV2();
			Assert.NotEqual(-1, info.ParseDataBlob(WirelessReply(0x4400), 0));
			TestDevice device = new TestDevice();
			WirelessInfoConfigForm basic = new WirelessInfoConfigForm(device);
			basic.SetFormData(info, 0);
			WirelessAuthenticationConfigForm auth = new WirelessAuthenticationConfigForm(device);
			auth.SetFormData(info);
			Assert.Equal("Home", Find<TextBox>(basic, "tbSSID").Text);

			Find<TextBox>(basic, "tbSSID").Text = "Plant-7";
			Choose(Find<ComboBox>(basic, "cbChannel"), "11");
			Choose(Find<ComboBox>(auth, "cbMode"), "Enable 64 bits");
			Find<SelbeVex.MaskedTextBox>(auth, "mtbKey").Text = "abcde";
			Assert.True(basic.CheckUserInputValidate() && auth.CheckUserInputValidate());
			basic.UpdateConfigData();
			auth.UpdateConfigData();

			AssertSent(Sent(info), "Plant-7", 11, 1, "abcde");
		}

		[Fact]
		public void OldWirelessPages_SsidAndWepKeyGoIntoTheBlockSent()
		{
			WirelessInfoV1 info = new WirelessInfoV1();
			Assert.NotEqual(-1, info.ParseDataBlob(WirelessReply(0x0060), 0));
			TestDevice device = new TestDevice();
			WirelessInfoConfigFormV1 basic = new WirelessInfoConfigFormV1(device);
			basic.SetFormData(info, 0);
			WirelessAuthenticationConfigFormV1 auth = new WirelessAuthenticationConfigFormV1(device);
			auth.SetFormData(info);

			Find<TextBox>(basic, "tbSSID").Text = "Dock";
			Choose(Find<ComboBox>(auth, "cbMode"), "Enable 128 bits");
			Find<SelbeVex.MaskedTextBox>(auth, "mtbKey").Text = "secret-key-13";
			Assert.True(auth.CheckUserInputValidate());
			basic.UpdateConfigData();
			auth.UpdateConfigData();

			AssertSent(Sent(info), "Dock", 6, 2, "secret-key-13");
		}

		[Fact]
		public void AccessPointBandPage_ShowsItsBand_AndSsidAndPassPhraseGoIntoTheBlockSent()
		{
			List<byte> b = new List<byte>();
			b.AddRange(new byte[] { 0x4D, 0x41, 0x44, 0x41, 0, 0, 0, 1, 1, 3, 0x63, 0x3A, 0, 2, 0, 0, 0, 0x63, 0x3A, 1 });
			b.AddRange(new byte[32]); b.AddRange(new byte[] { 0xC2, 0x04, 0, 0 });
			int start = b.Count;
			b.AddRange(new byte[] { 1, 1, 0, 1 }); b.AddRange(Encoding.ASCII.GetBytes("AP-5G")); b.AddRange(new byte[33 + 6]);
			b.AddRange(new byte[] { 0, 1, 5, 1 });                       // visible, 5 GHz, VHT80, country 1
			b.AddRange(BitConverter.GetBytes(0u)); b.AddRange(BitConverter.GetBytes(36u));
			b.AddRange(new byte[2 + 60 + 2 + 68 + 1 + 68 + 68 + 1 + 2 + 4 + 2 + 68 + 68 + 2]);
			b[start - 2] = (byte)((b.Count - start) >> 8); b[start - 1] = (byte)(b.Count - start);
			WirelessLanInfo info = new WirelessLanInfo(1);
			Assert.NotEqual(-1, info.ParseDataBlob(b.ToArray(), 0));

			WirelessLanConfigContainerForm band = new WirelessLanConfigContainerForm(new TestAccessPoint());
			band.SetFormData(info, 1);
			Assert.Equal("11ac - VHT80", Find<ComboBox>(band, "cbBandWidth").SelectedItem);
			Assert.Equal("36", Find<ComboBox>(band, "cbChannel").SelectedItem);
			Find<TextBox>(band, "tbSSID").Text = "Dock-5G";
			TabControl tabs = Find<TabControl>(band, "tabControl1");
			Assert.NotEqual(IntPtr.Zero, tabs.Handle);                   // the tab control tells of a change once it exists
			tabs.SelectedTab = Find<TabPage>(band, "tpWlanSecurity");
			Find<ComboBox>(band, "cbEncryption").SelectedIndex = (int)EncryptionMode.WPA_Personal;
			Find<TextBox>(band, "tbPassPhrase").Text = "long-enough-1";
			Assert.True(band.CheckUserInputValidate());
			band.UpdateConfigData();

			byte[] sent = Sent(info);
			Assert.Equal("Dock-5G", Encoding.ASCII.GetString(sent, 4, 38).TrimEnd('\0'));
			Assert.Equal((int)EncryptionMode.WPA_Personal, sent[60]);
			Assert.Equal("long-enough-1", Encoding.ASCII.GetString(sent, 124, 68).TrimEnd('\0'));

			Find<TextBox>(band, "tbPassPhrase").Text = "short";
			Assert.False(band.CheckUserInputValidate());
		}

		[Fact]
		public void KeyOfTheWrongLengthForTheModeIsRefused()
		{
			WirelessInfoV2 info = new WirelessInfoV2();
			info.ParseDataBlob(WirelessReply(0x4400), 0);
			WirelessAuthenticationConfigForm auth = new WirelessAuthenticationConfigForm(new TestDevice());
			auth.SetFormData(info);
			SelbeVex.MaskedTextBox key = Find<SelbeVex.MaskedTextBox>(auth, "mtbKey");
			Choose(Find<ComboBox>(auth, "cbMode"), "Enable 64 bits");
			key.Text = "abcdef";                                          // 64-bit WEP takes 5 characters
			Assert.False(auth.CheckUserInputValidate());
			Choose(Find<ComboBox>(auth, "cbType"), "WPA2 PSK");
			key.Text = "seven77";                                         // a WPA key has 8 at least
			Assert.False(auth.CheckUserInputValidate());
			key.Text = "eight888";
			Assert.True(auth.CheckUserInputValidate());

			WirelessInfoV1 old = new WirelessInfoV1();
			old.ParseDataBlob(WirelessReply(0x0060), 0);
			WirelessAuthenticationConfigFormV1 oldAuth = new WirelessAuthenticationConfigFormV1(new TestDevice());
			oldAuth.SetFormData(old);
			Choose(Find<ComboBox>(oldAuth, "cbMode"), "Enable 128 bits");
			Find<SelbeVex.MaskedTextBox>(oldAuth, "mtbKey").Text = "abcde";
			Assert.False(oldAuth.CheckUserInputValidate());
		}
	}
}
