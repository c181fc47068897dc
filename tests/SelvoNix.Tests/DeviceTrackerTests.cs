using System;
using System.Drawing;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using JALBEBEXConfigBase;
using ObdaTia;
using Xunit;

// The program's SocketDispatcher and DeviceTracker are process-wide: tests that use them run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SelvoNix.Tests
{
	public class DeviceTrackerTests
	{
		/// <summary>
		/// The smallest device: reached by UDP at the given end point, its alive block a bare
		/// header, so that the responder below can answer it by echoing the header.
		/// </summary>
		private class TrackedDevice : DeviceBase
		{
			private ConfigDataBase m_Alive = new ConfigDataBase();

			public TrackedDevice(IPEndPoint device)
			{
				m_IPEndPoint = device;
				m_Alive.Command = (ushort)COMMANDID.DEVICEQUERY;
			}

			protected override ConfigDataBase CheckAliveCommand { get { return m_Alive; } }
			public override bool CanUseTCPConfig { get { return false; } }
			public override uint TcpRecvTimeout { get { return 300; } }
			public override string DeviceTypeName { get { return "Tracked"; } }
			public override ushort DeviceType { get { return 0x1521; } }
			public override ushort DeviceGroup { get { return 0; } }
			public override ushort ComPortAmount { get { return 0; } }
			public override ushort EthPortAmount { get { return 1; } }
			public override ushort EthRealAmount { get { return 1; } }
			public override ushort ComboPortAmount { get { return 0; } }
			public override ushort SFPPortAmount { get { return 0; } }
			public override ushort FiberPortAmount { get { return 0; } }
			public override TreeNode TypeNode { get { return null; } }
			public override Bitmap NodeIcon { get { return null; } }
			public override Bitmap PinPicture { get { return null; } }
			public override DeviceBase FactoryMethod() { return null; }
			public override Control GetTypeForm() { return null; }
		}

		[Fact]
		public void LostContactComesAtMaxFailCountUnansweredChecks()
		{
			using (UdpClient responder = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
			{
				int answered = 0;
				int unanswered = 0;
				int unansweredAtLost = -1;
				int lostCount = 0;
				bool silent = false;
				responder.Client.ReceiveTimeout = 200;
				Thread responderThread = new Thread(delegate()
				{
					while (true)
					{
						IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
						byte[] query;
						try
						{
							query = responder.Receive(ref from);
						}
						catch (SocketException)
						{
							continue;
						}
						catch (ObjectDisposedException)
						{
							return;
						}
						if (Volatile.Read(ref silent))
						{
							Interlocked.Increment(ref unanswered);
							continue;
						}
						// The reply echoes the header with the reply bit set in the command.
						query[52] |= 0x80;
						responder.Send(query, ConfigDataBase.HEADER_SIZE, from);
						Interlocked.Increment(ref answered);
					}
				});
				responderThread.IsBackground = true;
				responderThread.Start();

				TrackedDevice device = new TrackedDevice((IPEndPoint)responder.Client.LocalEndPoint);
				device.LostContact += delegate(object sender, EventArgs e)
				{
					unansweredAtLost = Volatile.Read(ref unanswered);
					Interlocked.Increment(ref lostCount);
				};
				DeviceTracker tracker = DeviceTracker.Instance;
				// Earlier tests may have left the shared tracker waiting out a longer period.
				tracker.Dispose();
				tracker.TrackPeriod = 1;
				tracker.MaxFailCount = 3;
				try
				{
					tracker.Add(device);
					Assert.True(SpinWait.SpinUntil(() => Volatile.Read(ref answered) >= 2, 10000));
					Assert.Equal(0, Volatile.Read(ref lostCount));

					Volatile.Write(ref silent, true);
					Assert.True(SpinWait.SpinUntil(() => Volatile.Read(ref lostCount) > 0, 15000));
					Assert.Equal(3, unansweredAtLost);
					Assert.DoesNotContain(device, tracker.TrackingDevices.ToArray());
					Assert.Equal(EnumStatus.Offline, device.Status);

					// An untracked device is asked no more.
					Thread.Sleep(2500);
					Assert.Equal(3, Volatile.Read(ref unanswered));
					Assert.Equal(1, Volatile.Read(ref lostCount));
				}
				finally
				{
					tracker.Dispose();
					device.Dispose();
				}
			}
		}
	}
}
