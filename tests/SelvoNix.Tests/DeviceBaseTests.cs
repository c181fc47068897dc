using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using JALBEBEXConfigBase;
using JALBEBEXConfigNew;
using ObdaTia;
using SelbeVex;
using Xunit;

namespace SelvoNix.Tests
{
	// DeviceBase's exchange with a device: the identity it takes from a discovery reply (from the
	// device stand-in, which then also answers the queries of InitDevice) and a set that carries
	// the hashed password and completes on the device's acknowledgement (a loopback peer in the
	// test plays the device, over TCP for new devices and UDP for old ones).
	public class DeviceBaseTests
	{
		const string StandInAddress = "127.0.0.31";

		/// <summary>
		/// A model like the EKI-1521 (two Ethernet ports, one serial port); the test reaches the
		/// protected exchange through it.
		/// </summary>
		class TestDevice : DeviceBase
		{
			readonly bool m_Tcp;
			readonly int m_Port;

			public TestDevice(bool tcp, int port) { m_Tcp = tcp; m_Port = port; }

			public override int ConfigServerPort { get { return m_Port; } }
			public override bool CanUseTCPConfig { get { return m_Tcp; } }
			public override uint TcpRecvTimeout { get { return 2000; } }
			public override string DeviceTypeName { get { return "EKI-1521"; } }
			public override ushort DeviceType { get { return 0x1521; } }
			public override ushort DeviceGroup { get { return 0; } }
			public override ushort ComPortAmount { get { return 1; } }
			public override ushort EthPortAmount { get { return 2; } }
			public override ushort EthRealAmount { get { return 2; } }
			public override ushort ComboPortAmount { get { return 0; } }
			public override ushort SFPPortAmount { get { return 0; } }
			public override ushort FiberPortAmount { get { return 0; } }
			public override TreeNode TypeNode { get { return null; } }
			public override Bitmap NodeIcon { get { return null; } }
			public override Bitmap PinPicture { get { return null; } }
			public override DeviceBase FactoryMethod() { return new TestDevice(m_Tcp, m_Port); }
			public override Control GetTypeForm() { return null; }

			public string Firmware { get { return m_SysInfo.wFWVMajor + "." + m_SysInfo.wFWVMinor; } }

			/// <summary>
			/// Addresses the device at the peer without a discovery reply.
			/// </summary>
			public void Address(IPEndPoint peer, byte[] session)
			{
				m_IPEndPoint = peer;
				m_LocalInterfaceIP = IPAddress.Loopback;
				m_ActiveDataBase = new ConfigDataBase();
				m_ActiveDataBase.DeviceType = DeviceType;
				m_ActiveDataBase.NodeIdHigh = 0x020000;
				m_ActiveDataBase.NodeIdLow = 0x152131;
				m_ActiveDataBase.UserSession = session;
			}

			public string FileVersion { get { return m_FirmwareMajorVersion + "." + m_FirmwareMinorVersion; } }

			public bool Unlock(string password) { return UnlockDevice(password); }
			public bool Update(ConfigDataBase data) { return OnRequestUpdate(data); }
		}

		static byte[] Probe()
		{
			ConfigDataBase probe = new ConfigDataBase();
			probe.MessageVersion = 0x0100;
			byte[] buffer = new byte[ConfigDataBase.HEADER_SIZE];
			probe.GetQueryDataBlob(buffer);
			return buffer;
		}

		[Fact]
		public void DeviceMadeFromDiscoveryReplyCarriesTheReplysIdentity()
		{
			string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DeviceStandIn.exe");
			string args = StandInAddress + ",0x1521,02-00-00-15-21-31,EKI-1521-Test,1.40,eth=2,com=1";
			bool mono = Type.GetType("Mono.Runtime") != null;
			ProcessStartInfo psi = new ProcessStartInfo(mono ? "mono" : exe, mono ? "\"" + exe + "\" " + args : args);
			psi.UseShellExecute = false;
			psi.RedirectStandardOutput = true;
			using (Process standIn = Process.Start(psi))
			{
				try
				{
					string line;
					while ((line = standIn.StandardOutput.ReadLine()) != null && !line.Contains("ready"))
					{
					}
					Assert.NotNull(line);
					Thread drain = new Thread(delegate() { while (standIn.StandardOutput.ReadLine() != null) { } });
					drain.IsBackground = true;
					drain.Start();

					byte[] reply;
					IPEndPoint remote = new IPEndPoint(IPAddress.Any, 0);
					using (UdpClient udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
					{
						udp.Client.ReceiveTimeout = 3000;
						byte[] probe = Probe();
						udp.Send(probe, probe.Length, new IPEndPoint(IPAddress.Parse(StandInAddress), 5058));
						reply = udp.Receive(ref remote);
					}

					DeviceBase prototype = new TestDevice(true, 5058);
					TestDevice device = (TestDevice)prototype.FactoryMethod();
					bool? initialized = null;
					device.InitialComplete += delegate(object sender, ResultEventArgs e) { initialized = e.Result; };
					try
					{
						device.InitDevice(null, reply, remote, IPAddress.Loopback, null, null, null);

						Assert.Equal(true, initialized);
						Assert.Equal(StandInAddress, device.GetIPAddress(0));
						Assert.Equal("02-00-00-15-21-31", device.GetMACAddress(0).ToString().Replace(':', '-').ToUpper());
						Assert.Equal("EKI-1521-Test", device.DeviceName);
						Assert.Equal("1.40", device.Firmware);
						ConfigDataBase header = new ConfigDataBase();
						header.ParseDataBlob(reply, 0);
						Assert.True(device.ContainNodeId(header.NodeIdHigh, header.NodeIdLow));
					}
					finally
					{
						device.Dispose();
					}
				}
				finally
				{
					if (!standIn.HasExited)
						standIn.Kill();
				}
			}
		}

		/// <summary>
		/// Plays the device for one request: takes it and answers with the 60-byte acknowledgement
		/// (header echoed, command | 0x8000, result).
		/// </summary>
		static byte[] Acknowledge(byte[] request, uint result)
		{
			byte[] ack = new byte[ConfigDataBase.HEADER_SIZE + 4];
			Array.Copy(request, ack, ConfigDataBase.HEADER_SIZE);
			ack[52] |= 0x80;
			ack[54] = 0;
			ack[55] = 4;
			ack[56] = (byte)(result >> 24);
			ack[57] = (byte)(result >> 16);
			ack[58] = (byte)(result >> 8);
			ack[59] = (byte)result;
			return ack;
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void SetCarriesHashedPasswordAndCompletesOnAcknowledgement(bool tcp)
		{
			byte[] session = new byte[ConfigDataBase.USERSESSIONLENGTH];
			for (int i = 0; i < session.Length; i++)
				session[i] = (byte)(i * 7 + 3);

			Socket listener = new Socket(AddressFamily.InterNetwork, tcp ? SocketType.Stream : SocketType.Dgram, tcp ? ProtocolType.Tcp : ProtocolType.Udp);
			listener.Bind(new IPEndPoint(IPAddress.Loopback, 0));
			IPEndPoint peer = (IPEndPoint)listener.LocalEndPoint;
			if (tcp)
				listener.Listen(1);

			// Results the peer gives: unlock OK, first set refused, second set OK.
			uint[] results = { 0, 1, 0 };
			byte[][] requests = new byte[results.Length][];
			Thread device = new Thread(delegate()
			{
				Socket s = tcp ? listener.Accept() : listener;
				s.ReceiveTimeout = 5000;
				for (int n = 0; n < results.Length; n++)
				{
					byte[] buffer = new byte[1500];
					EndPoint from = new IPEndPoint(IPAddress.Any, 0);
					int len = tcp ? s.Receive(buffer) : s.ReceiveFrom(buffer, ref from);
					requests[n] = new byte[len];
					Array.Copy(buffer, requests[n], len);
					byte[] ack = Acknowledge(requests[n], results[n]);
					if (tcp)
						s.Send(ack);
					else
						s.SendTo(ack, from);
				}
				if (tcp)
					s.Close();
			});
			device.IsBackground = true;
			device.Start();

			TestDevice dev = new TestDevice(tcp, peer.Port);
			RestoreConfigInfoV2 restore = new RestoreConfigInfoV2();
			try
			{
				dev.Address(peer, session);
				Assert.True(dev.Unlock("secret"));

				Assert.False(dev.Update(restore));
				Assert.True(dev.Update(restore));
				Assert.True(device.Join(5000));
			}
			finally
			{
				dev.Dispose();
				listener.Close();
			}

			byte[] hash = SelnoviaCrypto.GetHashStringFromPassword(session, "secret", false);
			byte[] sentHash = new byte[ConfigDataBase.USERSESSIONLENGTH];
			Array.Copy(requests[2], 20, sentHash, 0, sentHash.Length);
			Assert.Equal(hash, sentHash);
			Assert.Equal((ushort)restore.UpdateCommandID, (ushort)((requests[2][52] << 8) | requests[2][53]));
			Assert.Equal(0x020000u, (uint)((requests[2][12] << 24) | (requests[2][13] << 16) | (requests[2][14] << 8) | requests[2][15]));
		}

		static void PutWord(MemoryStream file, uint value)
		{
			file.WriteByte((byte)(value >> 24));
			file.WriteByte((byte)(value >> 16));
			file.WriteByte((byte)(value >> 8));
			file.WriteByte((byte)value);
		}

		[Fact]
		public void BatchFirmwareFileIsTakenOnlyWithMatchingTypeAndChecksum()
		{
			byte[] payload = new byte[100];
			uint sum = 0;
			for (int i = 0; i < payload.Length; i++)
			{
				payload[i] = (byte)(i * 13 + 5);
				sum += payload[i];
			}
			// Payload, then the 48-byte trailer: Magic-tagged kernel start, romfs start, kernel
			// length and romfs length, Magic, version 2.05, the type as hex text, checksum.
			MemoryStream file = new MemoryStream();
			file.Write(payload, 0, payload.Length);
			foreach (uint value in new uint[] { 0x1000, 0x8000, 60, 40 })
			{
				PutWord(file, ImageDumpHandler.Magic);
				PutWord(file, value);
			}
			PutWord(file, ImageDumpHandler.Magic);
			PutWord(file, 0x00020005);
			file.Write(System.Text.Encoding.ASCII.GetBytes("1521"), 0, 4);
			PutWord(file, sum);

			string path = Path.GetTempFileName();
			TestDevice device = new TestDevice(true, 5058);
			try
			{
				byte[] image = file.ToArray();
				File.WriteAllBytes(path, image);
				Assert.True(device.BatchUpdateFirmwareFile(path));
				Assert.Equal("2.5", device.FileVersion);

				image[10] ^= 0xFF;
				File.WriteAllBytes(path, image);
				Assert.False(device.BatchUpdateFirmwareFile(path));
			}
			finally
			{
				File.Delete(path);
				device.Dispose();
			}
		}
	}
}
