using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

using JALBEBEXConfigNew;

using SelbeVex;
using ObdaTia;

namespace SelvoNix.Tests
{
    /// <summary>
    /// Runs in a child process whose executable carries the program's version, because
    /// DeviceManager loads only plug-ins whose major.minor equals the executable's (the test host's
    /// own version differs). It loads the plug-in folder through DeviceManager.Initiate and writes
    /// one line per device class found in the folder: OK when the class is registered under its
    /// type and port and its pictures load, or what went wrong.
    /// </summary>
    public static class PluginLoadChild
    {
        public static void Run(string[] args)
        {
            string folder = args[0];
            List<string> lines = new List<string>();

            SelnoviaXmlDataNode settings = new SelnoviaXmlDataNode();
            settings.NodeName = "SelvoNix";
            SelnoviaDataNode dmNode = settings[typeof(StartTestDeviceManager).FullName.Replace('.', '_')];
            // No detection broadcast.
            dmNode["StartDetectorDelay"].Text = "-1";
            dmNode["DetectionAddresses"].Text = "127.0.0.1";

            Uri startup = new Uri(Application.StartupPath.TrimEnd('/', '\\') + "/");
            string relative = Uri.UnescapeDataString(startup.MakeRelativeUri(new Uri(folder)).ToString());

            StartTestDeviceManager dm = new StartTestDeviceManager(settings, relative);
            StartTestMainForm form = new StartTestMainForm();
            form.CreateControl();
            IntPtr handle = form.TreeView.Handle;
            System.Threading.Thread thread = new System.Threading.Thread(() => dm.Initiate(form));
            thread.Start();
            while (!thread.Join(10))
                Application.DoEvents();
            Application.DoEvents();

            foreach (string file in Directory.GetFiles(folder, "*.dll"))
            {
                Type[] types;
                try
                {
                    types = Assembly.LoadFrom(file).GetTypes();
                }
                catch (Exception e)
                {
                    lines.Add("LOADFAIL " + Path.GetFileName(file) + " " + e.Message);
                    continue;
                }

                foreach (Type type in types)
                {
                    if (type.IsAbstract || !type.IsSubclassOf(typeof(DeviceBase)))
                        continue;

                    DeviceBase device = (DeviceBase)Activator.CreateInstance(type);
                    DeviceBase prototype = dm.GetTypeByID(device.ConfigServerPort, device.DeviceType);
                    bool found = prototype != null && prototype.GetType() == type && dm.GetTypeByNode(device.TypeNode) == prototype;
                    string state = found ? "OK " : "MISSING ";
                    try
                    {
                        // The tree and the type page show these pictures, which the plug-in
                        // carries as resources.
                        if (device.NodeIcon == null || device.PinPicture == null || device.GetTypeForm() == null)
                            state = "NOPICTURE ";
                    }
                    catch (Exception e)
                    {
                        state = "NOPICTURE " + e.Message + " ";
                    }
                    lines.Add(state + type.FullName + " 0x" + device.DeviceType.ToString("X4") + " port " + device.ConfigServerPort);
                }
            }

            dm.Dispose();
            form.Dispose();
            File.WriteAllLines(args[1], lines.ToArray());
        }
    }

    public class PluginTests
    {
        /// <summary>
        /// A serial device with two ports, as the event pages of the plug-ins see it.
        /// </summary>
        class EventTestDevice : DeviceBase
        {
            public override string DeviceTypeName { get { return "EKI-1521"; } }
            public override ushort DeviceType { get { return 0x1521; } }
            public override ushort DeviceGroup { get { return 0; } }
            public override ushort ComPortAmount { get { return 2; } }
            public override ushort EthPortAmount { get { return 2; } }
            public override ushort EthRealAmount { get { return 2; } }
            public override ushort ComboPortAmount { get { return 0; } }
            public override ushort SFPPortAmount { get { return 0; } }
            public override ushort FiberPortAmount { get { return 0; } }
            public override TreeNode TypeNode { get { return null; } }
            public override Bitmap NodeIcon { get { return null; } }
            public override Bitmap PinPicture { get { return null; } }
            public override DeviceBase FactoryMethod() { return new EventTestDevice(); }
            public override Control GetTypeForm() { return null; }
        }

        static T Find<T>(Control form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// An event value holds the mail and trap bits: the page shows the device's bits, adds the
        /// one the user ticks and keeps the other; the mail page refuses a receiver without domain.
        /// </summary>
        [Fact]
        public void EventPagesKeepTriggerBitsAndRefuseBadReceiver()
        {
            DeviceBase device = new EventTestDevice();
            SnmpInfoV2 snmp = new SnmpInfoV2();
            snmp.SetDsrChange(1, (ushort)EventTriggerType.Mail);

            DevicePortEventConfigForm portEvents = new DevicePortEventConfigForm(device);
            portEvents.SetFormData(snmp);
            Assert.True(Find<CheckBox>(portEvents, "cbDsrMail1").Checked);
            Assert.False(portEvents.IsDirty);
            Find<CheckBox>(portEvents, "cbDsrTrap1").Checked = true;
            Assert.True(portEvents.IsDirty);
            portEvents.UpdateConfigData();
            Assert.Equal((ushort)(EventTriggerType.Mail | EventTriggerType.Trap), snmp.GetDsrChange(1));
            Assert.Equal(0, snmp.GetDcdChange(1));

            DeviceEventMailAlertConfigForm mail = new DeviceEventMailAlertConfigForm(device);
            mail.SetFormData(snmp);
            Find<TextBox>(mail, "tbToAddress1").Text = "ops@";
            Assert.False(mail.CheckUserInputValidate());
            Find<TextBox>(mail, "tbToAddress1").Text = "ops@example.com";
            Assert.True(mail.CheckUserInputValidate());
            mail.UpdateConfigData();
            Assert.Equal("ops@example.com", snmp.GetToAddress(1));
        }

        /// <summary>
        /// DeviceNew beside the program's build output: /tmp/&lt;PrivateBuild&gt;/bin for a private
        /// build, else bin/ at the root of the checkout.
        /// </summary>
        private static string PluginFolder()
        {
            string privateBuild = Environment.GetEnvironmentVariable("PrivateBuild");
            if (!string.IsNullOrEmpty(privateBuild))
                return Path.Combine("/tmp", privateBuild, "bin", "DeviceNew");

            DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "Directory.Build.props")))
                dir = dir.Parent;
            Assert.NotNull(dir);
            return Path.Combine(dir.FullName, "bin", "DeviceNew");
        }

        /// <summary>
        /// Writes an executable with the program's version whose Main calls PluginLoadChild.Run.
        /// </summary>
        private static string EmitHost(string folder)
        {
            AssemblyName name = new AssemblyName("PluginTestHost" + Guid.NewGuid().ToString("N"));
            name.Version = typeof(DeviceManager).Assembly.GetName().Version;
            AssemblyBuilder ab = AppDomain.CurrentDomain.DefineDynamicAssembly(name, AssemblyBuilderAccess.Save, folder);
            ModuleBuilder mb = ab.DefineDynamicModule(name.Name, name.Name + ".exe");
            TypeBuilder tb = mb.DefineType("PluginTestHost.Program", TypeAttributes.Public | TypeAttributes.Class);
            MethodBuilder main = tb.DefineMethod("Main", MethodAttributes.Public | MethodAttributes.Static, typeof(void), new Type[] { typeof(string[]) });
            ILGenerator il = main.GetILGenerator();
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Call, typeof(PluginLoadChild).GetMethod("Run"));
            il.Emit(OpCodes.Ret);
            tb.CreateType();
            ab.SetEntryPoint(main, PEFileKinds.WindowApplication);
            ab.Save(name.Name + ".exe");
            return Path.Combine(folder, name.Name + ".exe");
        }

        [Fact]
        public void EveryBuiltPluginRegistersItsDeviceType()
        {
            string plugins = PluginFolder();
            Assert.True(Directory.Exists(plugins), "no plug-in folder " + plugins + "; build the solution first");

            // The host sits beside the test assembly, where the program and core assemblies are.
            string host = EmitHost(AppDomain.CurrentDomain.BaseDirectory);
            string output = Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(host) + ".txt");
            try
            {
                ProcessStartInfo psi = (Type.GetType("Mono.Runtime") != null)
                    ? new ProcessStartInfo("mono", "\"" + host + "\" \"" + plugins + "\" \"" + output + "\"")
                    : new ProcessStartInfo(host, "\"" + plugins + "\" \"" + output + "\"");
                psi.UseShellExecute = false;
                psi.RedirectStandardError = true;
                using (Process child = Process.Start(psi))
                {
                    string error = child.StandardError.ReadToEnd();
                    Assert.True(child.WaitForExit(300000), "plug-in host did not finish");
                    Assert.True(File.Exists(output), "plug-in host failed: " + error);
                }

                string[] lines = File.ReadAllLines(output);
                Assert.NotEmpty(lines);
                Assert.All(lines, line => Assert.StartsWith("OK ", line));
            }
            finally
            {
                File.Delete(host);
                File.Delete(output);
            }
        }
    }
}
