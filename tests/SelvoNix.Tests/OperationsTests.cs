using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using JALBEBEXConfigBase;
using ObdaTia;
using SelbeVex;
using Xunit;

namespace SelvoNix.Tests
{
	// Device operations through DeviceBase and a real plug-in class (loaded from DeviceNew as the
	// program loads it): lock and unlock and the settings import against the device stand-in, and
	// the firmware file checks.
	public class OperationsTests
	{
		static DeviceBase Plugin(string dll, string type)
		{
			string privateBuild = Environment.GetEnvironmentVariable("PrivateBuild");
			DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
			while (string.IsNullOrEmpty(privateBuild) && !File.Exists(Path.Combine(dir.FullName, "Directory.Build.props")))
				dir = dir.Parent;
			string folder = string.IsNullOrEmpty(privateBuild) ? Path.Combine(dir.FullName, "bin", "DeviceNew") : Path.Combine("/tmp", privateBuild, "bin", "DeviceNew");
			return (DeviceBase)Activator.CreateInstance(Assembly.LoadFrom(Path.Combine(folder, dll)).GetType(type));
		}

		/// <summary>
		/// Starts the device stand-in with one EKI-1521 at the address and attaches the plug-in's
		/// device to it, as discovery does; the stand-in's printout lines go into requests.
		/// </summary>
		static Process AttachEki1521(string address, string args, List<string> requests, out DeviceBase device)
		{
			device = null;
			string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DeviceStandIn.exe");
			args = address + ",0x1521," + args + ",eth=2,com=1";
			bool mono = Type.GetType("Mono.Runtime") != null;
			ProcessStartInfo psi = new ProcessStartInfo(mono ? "mono" : exe, mono ? "\"" + exe + "\" " + args : args);
			psi.UseShellExecute = false;
			psi.RedirectStandardOutput = true;
			Process standIn = Process.Start(psi);
			string line;
			while ((line = standIn.StandardOutput.ReadLine()) != null && !line.Contains("ready"))
			{
			}
			Assert.NotNull(line);
			Thread drain = new Thread(delegate() { string l; while ((l = standIn.StandardOutput.ReadLine()) != null) lock (requests) requests.Add(l); });
			drain.IsBackground = true;
			drain.Start();

			ConfigDataBase probe = new ConfigDataBase();
			probe.MessageVersion = 0x0100;
			byte[] query = new byte[ConfigDataBase.HEADER_SIZE];
			probe.GetQueryDataBlob(query);
			byte[] reply;
			IPEndPoint remote = new IPEndPoint(IPAddress.Any, 0);
			using (UdpClient udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
			{
				udp.Client.ReceiveTimeout = 3000;
				udp.Send(query, query.Length, new IPEndPoint(IPAddress.Parse(address), 5058));
				reply = udp.Receive(ref remote);
			}
			device = Plugin("EKI1521.dll", "EKI1521.DeviceEKI1521").FactoryMethod();
			Assert.True(device.InitDevice(null, reply, remote, IPAddress.Loopback, null, null, null));
			return standIn;
		}

		[Fact]
		public void LockedDeviceIsUnlockedOnlyWithItsPassword()
		{
			DeviceBase device = null;
			using (Process standIn = AttachEki1521("127.0.0.41", "02-00-00-15-21-41,EKI-1521-Lock,1.40", new List<string>(), out device))
			{
				try
				{
					Assert.False(device.IsDeviceLocked());

					MethodInfo lockDevice = typeof(DeviceBase).GetMethod("LockDevice", BindingFlags.Instance | BindingFlags.NonPublic);
					Assert.True((bool)lockDevice.Invoke(device, new object[] { "right" }));
					Assert.True(device.IsDeviceLocked());

					// The remembered password is tried on attach; a wrong one is refused and forgotten.
					string mac = device.GetMACAddress(0).ToString();
					string kept;
					SelnoviaPasswordKeeper.Instance.SavePassword(mac, "wrong");
					device.TryToUnlockWithSavedPassword(null, EventArgs.Empty);
					Assert.True(device.IsDeviceLocked());
					Assert.False(SelnoviaPasswordKeeper.Instance.GetPassword(mac, out kept));

					SelnoviaPasswordKeeper.Instance.SavePassword(mac, "right");
					device.TryToUnlockWithSavedPassword(null, EventArgs.Empty);
					Assert.False(device.IsDeviceLocked());
					SelnoviaPasswordKeeper.Instance.RemovePassword(mac);
				}
				finally
				{
					device.Dispose();
					if (!standIn.HasExited)
						standIn.Kill();
				}
			}
		}

		[Fact]
		public void ImportRefusesSettingsFileOfTheOtherKindAndSendsNothing()
		{
			string dir = Path.Combine(Path.GetTempPath(), "OperationsTests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			List<string> requests = new List<string>();
			DeviceBase device = null;
			using (Process standIn = AttachEki1521("127.0.0.51", "02-00-00-15-21-51,EKI-1521-Import,1.40", requests, out device))
			{
				try
				{
					string deviceFile = Path.Combine(dir, "device.xml"), serialFile = Path.Combine(dir, "serial.xml");
					Assert.True(device.ExportSetting(deviceFile, false));
					Assert.True(device.ExportSetting(serialFile, true));
					Settle(requests);
					lock (requests) requests.Clear();

					Assert.False(device.ImportSetting(deviceFile, true));
					Assert.False(device.ImportSetting(serialFile, false));
					Thread.Sleep(300);
					lock (requests) Assert.Empty(requests);

					// The file of the right kind goes through and is sent.
					Assert.True(device.ImportSetting(serialFile, true));
					Thread.Sleep(300);
					lock (requests) Assert.Contains(requests, r => r.Contains("command 0x0002"));
				}
				finally
				{
					device.Dispose();
					if (!standIn.HasExited)
						standIn.Kill();
					Directory.Delete(dir, true);
				}
			}
		}

		/// <summary>Waits until the stand-in has printed nothing new for 300 ms.</summary>
		static void Settle(List<string> requests)
		{
			for (int seen = -1; ; )
			{
				Thread.Sleep(300);
				lock (requests)
				{
					if (requests.Count == seen)
						return;
					seen = requests.Count;
				}
			}
		}

		static void PutWord(MemoryStream file, uint value)
		{
			file.WriteByte((byte)(value >> 24));
			file.WriteByte((byte)(value >> 16));
			file.WriteByte((byte)(value >> 8));
			file.WriteByte((byte)value);
		}

		/// <summary>Payload and the 48-byte trailer for the model given as hex text.</summary>
		static byte[] FirmwareFile(string model, int checksumError)
		{
			MemoryStream file = new MemoryStream();
			uint sum = 0;
			for (int i = 0; i < 200; i++)
			{
				file.WriteByte((byte)(i * 7 + 1));
				sum += (byte)(i * 7 + 1);
			}
			foreach (uint value in new uint[] { 0, 0x100000, 100, 100 })
			{
				PutWord(file, ImageDumpHandler.Magic);
				PutWord(file, value);
			}
			PutWord(file, ImageDumpHandler.Magic);
			PutWord(file, 0x00010050);
			file.Write(System.Text.Encoding.ASCII.GetBytes(model), 0, 4);
			PutWord(file, sum + (uint)checksumError);
			return file.ToArray();
		}

		[Fact]
		public void PluginFirmwareCheckLetsGoOfTheFile()
		{
			DeviceBase device = Plugin("EKI1322.dll", "EKI1322.DeviceEKI1322");
			string path = Path.GetTempFileName();
			try
			{
				File.WriteAllBytes(path, FirmwareFile("1322", 1));
				Assert.False(device.BatchUpdateFirmwareFile(path));
				File.WriteAllBytes(path, FirmwareFile("1322", 0));
				Assert.True(device.BatchUpdateFirmwareFile(path));
			}
			finally
			{
				File.Delete(path);
				device.Dispose();
			}
		}

		[Fact]
		public void PluginFirmwareCheckRefusesOtherTypeAndWrongChecksum()
		{
			DeviceBase device = Plugin("EKI1322.dll", "EKI1322.DeviceEKI1322");
			string dir = Path.Combine(Path.GetTempPath(), "OperationsTests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			try
			{
				File.WriteAllBytes(Path.Combine(dir, "ok.bin"), FirmwareFile("1322", 0));
				File.WriteAllBytes(Path.Combine(dir, "type.bin"), FirmwareFile("1521", 0));
				File.WriteAllBytes(Path.Combine(dir, "sum.bin"), FirmwareFile("1322", 1));
				Assert.True(device.BatchUpdateFirmwareFile(Path.Combine(dir, "ok.bin")));
				Assert.False(device.BatchUpdateFirmwareFile(Path.Combine(dir, "type.bin")));
				Assert.False(device.BatchUpdateFirmwareFile(Path.Combine(dir, "sum.bin")));
			}
			finally
			{
				Directory.Delete(dir, true);
				device.Dispose();
			}
		}
	}
}
