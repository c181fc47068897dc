using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

using SelbeVex;
using ObdaTia;

namespace SelvoNix.Tests
{
    /// <summary>
    /// Mapping files through DeviceManager's own export and import threads and the
    /// LocalSerialPortManager, on a fresh VCOM driver stand-in store; the dialogs those threads
    /// open are answered as a user would (Export / Import, OK).
    /// </summary>
    public class VcomTests
    {
        public class VcomTestDevice : StartTestDevice { }

        /// <summary>
        /// The test model's prototype stands in for the loaded plug-ins.
        /// </summary>
        public class VcomTestDeviceManager : DeviceManager
        {
            private DeviceBase m_Prototype = new VcomTestDevice();
            public VcomTestDeviceManager(SelnoviaDataNode dataNode) : base(dataNode) { }
            public override DeviceBase GetTypeByID(ushort typeID)
            {
                return typeID == StartTestDevice.TypeID ? m_Prototype : base.GetTypeByID(typeID);
            }
            public ProgressCountingForm ProgressForm { get { return m_ProgressForm; } set { m_ProgressForm = value; } }
        }

        private static string NewStore()
        {
            string store = Path.Combine(Path.GetTempPath(), "VcomTests-" + Guid.NewGuid().ToString("N"), "ports.xml");
            Environment.SetEnvironmentVariable("VCOMDRIVER_STORE", store);
            return store;
        }

        private static VcomTestDeviceManager NewManager(out LocalSerialPortManager lspm)
        {
            SelnoviaXmlDataNode settings = new SelnoviaXmlDataNode();
            settings.NodeName = "SelvoNix";
            SelnoviaDataNode dmNode = settings[typeof(VcomTestDeviceManager).FullName.Replace('.', '_')];
            dmNode["StartDetectorDelay"].Text = "-1";
            dmNode["DetectionAddresses"].Text = "127.0.0.1";
            VcomTestDeviceManager dm = new VcomTestDeviceManager(settings);
            lspm = LocalSerialPortManager.GetInstance();
            lspm.Initailize(dm, new StartTestMainForm());
            lspm.Reload();
            return dm;
        }

        /// <summary>
        /// Runs one of DeviceManager's private worker methods to its end; each dialog it opens
        /// gets the named handler called on the dialog's own thread, any other one (message box)
        /// is closed.
        /// </summary>
        private static void RunWorker(DeviceManager dm, string worker, string dialogType, string handler)
        {
            // A worker that throws ends here, so that the test fails on what it left undone.
            Thread thread = new Thread(() =>
            {
                try { typeof(DeviceManager).GetMethod(worker, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dm, null); }
                catch (TargetInvocationException) { }
            });
            thread.Start();
            ArrayList answered = new ArrayList();
            // The test thread stands for the program's UI thread: it carries out the tree work
            // that the worker hands to it.
            while (!thread.Join(200))
            {
                Application.DoEvents();
                Form[] forms;
                lock (Application.OpenForms)
                {
                    forms = new Form[Application.OpenForms.Count];
                    ((ICollection)Application.OpenForms).CopyTo(forms, 0);
                }
                foreach (Form form in forms)
                {
                    if (answered.Contains(form) || !form.Visible)
                        continue;
                    answered.Add(form);
                    Thread.Sleep(300);
                    Form f = form;
                    if (f.GetType().Name == dialogType)
                        f.BeginInvoke(new MethodInvoker(() => f.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(f, new object[] { f, EventArgs.Empty })));
                    else
                        f.BeginInvoke(new MethodInvoker(f.Close));
                }
            }
        }

        private static void SetFileName(DeviceManager dm, string fileName)
        {
            typeof(DeviceManager).GetField("m_MappingFileName", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(dm, fileName);
        }

        private static string Describe(LocalSerialPortManager lspm)
        {
            string text = string.Empty;
            foreach (HostComPortInfo p in lspm.GetComPortEnumerator())
            {
                if (!p.IsEDGVComPort)
                    continue;
                text += string.Join(",", new object[] { p.PortName, p.PortIndex, p.Model, p.Mac1, p.Mac2, p.Addr1, p.Addr2, p.Port,
                    p.Mode, p.AutoConnect, p.TcpRecvTimeout, p.ConnDelay, p.ConnTimeout, p.InitDelay, p.CloseDelay, p.BaudRate,
                    p.Parity, p.DataBits, p.StopBits, p.FlowControl, p.IgnorePurge }) + "\n";
            }
            return text;
        }

        private static HostComPortInfo Port(uint index, string addr1, string addr2, uint devicePort, uint baud)
        {
            HostComPortInfo p = new HostComPortInfo("COM" + index, index);
            p.Model = StartTestDevice.TypeID;
            p.Mac1 = MACAddress.Parse("02:00:00:12:34:" + index.ToString("X2"));
            p.Addr1 = addr1;
            p.Addr2 = addr2;
            p.Port = devicePort;
            p.Mode = 1;
            p.AutoConnect = 1;
            p.TcpRecvTimeout = 4100;
            p.ConnDelay = 7;
            p.ConnTimeout = 8100;
            p.InitDelay = 3;
            p.CloseDelay = 5;
            p.BaudRate = baud;
            p.Parity = 2;
            p.DataBits = 7;
            p.StopBits = 1;
            p.FlowControl = 1;
            p.IgnorePurge = 1;
            return p;
        }

        [Fact]
        public void ExportedMappingImportsIntoFreshDriverAsTheSameMappings()
        {
            NewStore();
            LocalSerialPortManager lspm;
            VcomTestDeviceManager dm = NewManager(out lspm);
            bool reboot = false;
            Assert.True(lspm.MapComPort(Port(7, "127.0.0.2", "127.0.0.5", 1, 115200), ref reboot));
            Assert.True(lspm.MapComPort(Port(12, "127.0.0.3", "", 2, 19200), ref reboot));
            lspm.Reload();
            string before = Describe(lspm);
            Assert.Contains("COM12,12,", before);

            string file = Path.Combine(Path.GetTempPath(), "VcomTests-" + Guid.NewGuid().ToString("N") + ".cpm");
            SetFileName(dm, file);
            RunWorker(dm, "ThreadExportMapping", "JALBEBEXPortExportForm", "btExport_Click");
            Assert.True(File.Exists(file));

            NewStore();
            lspm.Reload();
            Assert.Equal(string.Empty, Describe(lspm));
            dm.ProgressForm = new ProgressCountingForm();
            SetFileName(dm, file);
            RunWorker(dm, "ThreadImportMapping", "JALBEBEXPortImportForm", "btImport_Click");
            Assert.Equal(before, Describe(lspm));
        }

        [Fact]
        public void MappingImport_SkipsAPortItCannotRead_AndAPortWithoutSecondAddressGetsNone()
        {
            NewStore();
            LocalSerialPortManager lspm;
            VcomTestDeviceManager dm = NewManager(out lspm);
            string file = Path.Combine(Path.GetTempPath(), "VcomTests-" + Guid.NewGuid().ToString("N") + ".cpm");
            File.WriteAllText(file, "[Virtual Com Port Mapping]\nVersion=1.02\n"
                + "[COM9]\nModel=7E57\nAddr1=127.0.0.2\nAddr2=127.0.0.5\nPort=1\nAutoReconn=1\n"
                + "[COM10]\nModel=7E57\nAddr1=127.0.0.4\nAutoReconn=1\n"
                + "[COM11]\nModel=7E57\nAddr1=127.0.0.3\nPort=2\nAutoReconn=1\n");
            dm.ProgressForm = new ProgressCountingForm();
            SetFileName(dm, file);
            RunWorker(dm, "ThreadImportMapping", "JALBEBEXPortImportForm", "btImport_Click");
            Assert.True(dm.ProgressForm.CanClose);

            string[] ports = Describe(lspm).TrimEnd('\n').Split('\n');
            Assert.Equal(2, ports.Length);
            Assert.StartsWith("COM9,9,", ports[0]);
            Assert.Equal("127.0.0.5", ports[0].Split(',')[6]);
            Assert.StartsWith("COM11,11,", ports[1]);
            Assert.Equal(string.Empty, ports[1].Split(',')[6]);
        }

        [Fact]
        public void RestoreDefaults_ResetsThePortsOfLoadedModels_AndLeavesTheOthers()
        {
            NewStore();
            LocalSerialPortManager lspm;
            VcomTestDeviceManager dm = NewManager(out lspm);
            bool reboot = false;
            HostComPortInfo unloaded = Port(8, "127.0.0.3", "", 2, 19200);
            unloaded.Model = 0x1234;
            Assert.True(lspm.MapComPort(Port(7, "127.0.0.2", "", 1, 115200), ref reboot));
            Assert.True(lspm.MapComPort(unloaded, ref reboot));
            lspm.Reload();

            dm.ProgressForm = new ProgressCountingForm();
            dm.ProgressForm.CanClose = false;                // as HandleRestoreVCOM opens it
            RunWorker(dm, "ThreadRestoreDefault", string.Empty, string.Empty);
            Assert.True(dm.ProgressForm.CanClose);
            string ports = Describe(lspm);
            Assert.Contains(",127.0.0.2,,1,1,1,5000,", ports);
            Assert.Contains(",9600,", ports);
            Assert.Contains(",127.0.0.3,,2,1,1,4100,", ports);
            Assert.Contains(",19200,", ports);
        }

        [Fact]
        public void MappingFileOfUnknownVersionIsRefused()
        {
            NewStore();
            LocalSerialPortManager lspm;
            VcomTestDeviceManager dm = NewManager(out lspm);
            string file = Path.Combine(Path.GetTempPath(), "VcomTests-" + Guid.NewGuid().ToString("N") + ".cpm");
            File.WriteAllText(file, "[Virtual Com Port Mapping]\nVersion=1.01\n[COM9]\nModel=7E57\nAddr1=127.0.0.2\nAddr2=\nPort=1\nAutoReconn=1\n");
            dm.ProgressForm = new ProgressCountingForm();
            SetFileName(dm, file);
            RunWorker(dm, "ThreadImportMapping", "JALBEBEXPortImportForm", "btImport_Click");
            string refused = (string)typeof(DeviceManager).GetField("m_Message9", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            Assert.Equal(refused, dm.ProgressForm.Message);
            Assert.True(dm.ProgressForm.CanClose);
            lspm.Reload();
            Assert.Equal(string.Empty, Describe(lspm));
        }
    }
}
