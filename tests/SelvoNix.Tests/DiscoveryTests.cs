using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using JALBEBEXConfigBase;
using SelbeVex;
using Xunit;

namespace SelvoNix.Tests
{
    // Discovery through the program's own DeviceManager, DeviceDetector and DeviceSeeker against the device stand-in,
    // started as a process that plays two new devices and one old device on 127.0.0.2x. The detector's
    // query goes only to those addresses (setting DetectionAddresses), so nothing leaves the machine.
    public class StandInFixture : IDisposable
    {
        public const string Eki = "127.0.0.21", Adam = "127.0.0.22", AdamOld = "127.0.0.23";
        readonly Process m_StandIn;

        public StandInFixture()
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DeviceStandIn.exe");
            string args = Eki + ",0x1521,02-00-00-15-21-21,EKI-1521,1.20,eth=2,com=1 "
                + Adam + ",0x4571,02-00-00-45-71-22,ADAM-4571,1.20 "
                + AdamOld + ",0x4571,02-00-00-45-71-23,ADAM-4571,1.10,old";
            bool mono = Type.GetType("Mono.Runtime") != null;
            ProcessStartInfo psi = new ProcessStartInfo(mono ? "mono" : exe, mono ? "\"" + exe + "\" " + args : args);
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            m_StandIn = Process.Start(psi);
            string line;
            while ((line = m_StandIn.StandardOutput.ReadLine()) != null && !line.Contains("ready"))
            {
            }
            if (line == null)
                throw new InvalidOperationException("device stand-in did not start");
            // keep reading what it prints, so that it never blocks on a full pipe
            Thread drain = new Thread(() => { while (m_StandIn.StandardOutput.ReadLine() != null) { } });
            drain.IsBackground = true;
            drain.Start();
        }

        public void Dispose()
        {
            if (!m_StandIn.HasExited)
                m_StandIn.Kill();
        }
    }

    public class DiscoveryTests : IClassFixture<StandInFixture>
    {
        const string Eki = StandInFixture.Eki, Adam = StandInFixture.Adam, AdamOld = StandInFixture.AdamOld;

        // Every reply that reaches the handler, as (device type, node id low, source port).
        class Found
        {
            public readonly List<string> Replies = new List<string>();

            public void Handle(ref byte[] reply, IPEndPoint remote, IPAddress bindingIP)
            {
                ConfigDataBase header = new ConfigDataBase();
                header.ParseDataBlob(reply, 0);
                string entry = header.DeviceType.ToString("X4") + " " + header.NodeIdLow.ToString("X6") + " " + remote.Port;
                lock (Replies)
                {
                    if (!Replies.Contains(entry))
                        Replies.Add(entry);
                }
            }

            public bool WaitFor(int count, int seconds)
            {
                for (int i = 0; i < seconds * 10; i++)
                {
                    lock (Replies)
                    {
                        if (Replies.Count >= count)
                            return true;
                    }
                    Thread.Sleep(100);
                }
                return false;
            }
        }

        // The manager as the program builds it, with the one handler that every reply enters replaced by a recorder.
        class RecordingManager : DeviceManager
        {
            public readonly Found Found = new Found();

            public RecordingManager(SelnoviaDataNode settings) : base(settings) { }

            protected override void HandleDeviceFound(ref byte[] reply, IPEndPoint remote, IPAddress bindingIP)
            {
                Found.Handle(ref reply, remote, bindingIP);
            }

            public void StopDetector() { m_DeviceDetector.Stop(); }
        }

        static SelnoviaDataNode Settings(string addresses)
        {
            SelnoviaDataNode root = new SelnoviaDataNode();
            SelnoviaDataNode node = root["SelvoNix_Tests_DiscoveryTests+RecordingManager"];
            node["DetectionAddresses"].Text = addresses;
            node["StartDetectorDelay"].Text = "1";
            return root;
        }

        [Fact]
        public void Detection_FindsTheDevicesAtTheSetAddresses_NewOnes5058_OldOne5048()
        {
            RecordingManager manager = new RecordingManager(Settings(Eki + " " + Adam + " " + AdamOld));
            manager.ExtraInit();
            try
            {
                manager.Found.WaitFor(3, 15);
            }
            finally
            {
                manager.StopDetector();
            }

            Assert.Contains("1521 152121 5058", manager.Found.Replies);
            Assert.Contains("4571 457122 5058", manager.Found.Replies);
            Assert.Contains("4571 457123 5048", manager.Found.Replies);
            Assert.Equal(3, manager.Found.Replies.Count);
        }

        [Fact]
        public void AddSpecificIP_SeeksTheOneDeviceAtTheAddress_AndRefusesLoopback()
        {
            RecordingManager manager = new RecordingManager(Settings(""));

            Assert.False(manager.AddSpecificIP(IPAddress.Loopback));
            Assert.True(manager.AddSpecificIP(IPAddress.Parse(Adam)));

            Assert.True(manager.Found.WaitFor(1, 15));
            Thread.Sleep(500);
            Assert.Equal(new[] { "4571 457122 5058" }, manager.Found.Replies.ToArray());
        }

        // A device whose first answer cannot be read (here, extra data longer than a message may carry) is
        // still found through its answer to the next message version.
        [Fact]
        public void AddSpecificIP_AnUnreadableFirstAnswerDoesNotHideTheNextOne()
        {
            System.Net.Sockets.TcpListener device = new System.Net.Sockets.TcpListener(IPAddress.Parse("127.0.0.24"), DeviceManager.NewConfigServerPort);
            device.Start();
            Thread answers = new Thread(() =>
            {
                for (int n = 0; n < 2; n++)
                {
                    using (System.Net.Sockets.Socket s = device.AcceptSocket())
                    {
                        byte[] query = new byte[ConfigDataBase.HEADER_SIZE];
                        s.Receive(query);
                        ConfigDataBase header = new ConfigDataBase();
                        header.ParseDataBlob(query, 0);
                        header.DeviceType = 0x4571;
                        header.NodeIdLow = 0x457124;
                        header.ExtraDataLength = 0;
                        byte[] reply = new byte[ConfigDataBase.HEADER_SIZE];
                        header.GetQueryDataBlob(reply);
                        if (n == 0)
                            reply[54] = reply[55] = 0xFF;
                        s.Send(reply);
                        Thread.Sleep(500);
                    }
                }
            });
            answers.IsBackground = true;
            answers.Start();
            try
            {
                RecordingManager manager = new RecordingManager(Settings(""));
                Assert.True(manager.AddSpecificIP(IPAddress.Parse("127.0.0.24")));
                Assert.True(manager.Found.WaitFor(1, 20));
                Assert.Equal(new[] { "4571 457124 5058" }, manager.Found.Replies.ToArray());
            }
            finally
            {
                device.Stop();
            }
        }

        // Clear Device List and Search Again closes the detector's sockets (ReInitDeviceDetector) while receives wait on them;
        // each such receive must end quietly, not log "Cannot access a disposed object" (thousands of them filled the thread pool).
        [Fact]
        public void ReInit_EndsTheWaitingReceiveQuietly()
        {
            string log = Path.GetTempFileName();
            SelnoviaLog.GetInstance().LogToFile(log);
            SelnoviaDataNode node = new SelnoviaDataNode();
            node["DetectionAddresses"].Text = "127.0.0.1";
            node["StartDetectorDelay"].Text = "-1";
            DeviceDetector detector = new DeviceDetector(node);
            foreach (System.Collections.DictionaryEntry de in SocketDispatcher.Instance.SocketToDeviceHashtable)
                if (de.Value == detector)
                    Assert.True(detector.OnDataArrive((System.Net.Sockets.Socket)de.Key));
            detector.ReInitDeviceDetector();
            detector.Stop();
            Thread.Sleep(1500);
            SelnoviaLog.GetInstance().CloseLogFile();
            string text = File.ReadAllText(log);
            Assert.DoesNotContain("DeviceDetector: Cannot access a disposed object", text);
        }

        // Search Again re-creates the detector's sockets only; the sockets of found devices (here another owner's) stay open.
        [Fact]
        public void ReInit_LeavesOtherOwnersSocketsOpen()
        {
            SelnoviaDataNode node = new SelnoviaDataNode();
            node["StartDetectorDelay"].Text = "-1";
            DeviceDetector other = new DeviceDetector(node);
            DeviceDetector detector = new DeviceDetector(node);
            System.Collections.ArrayList others = new System.Collections.ArrayList();
            foreach (System.Collections.DictionaryEntry de in SocketDispatcher.Instance.SocketToDeviceHashtable)
                if (de.Value == other)
                    others.Add(de.Key);

            detector.ReInitDeviceDetector();

            Assert.NotEmpty(others);
            foreach (System.Net.Sockets.Socket s in others)
            {
                Assert.True(SocketDispatcher.Instance.SocketList.Contains(s));
                Assert.NotNull(s.LocalEndPoint);
            }
        }
    }
}
