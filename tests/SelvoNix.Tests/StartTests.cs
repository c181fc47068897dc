using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Windows.Forms;
using Xunit;

using SelbeVex;
using ObdaTia;

namespace SelvoNix.Tests
{
    /// <summary>
    /// Model of a test plug-in. The plug-in assembly itself is emitted at run time with the
    /// version of the running executable, because DeviceManager loads only plug-ins whose
    /// major.minor equals the executable's.
    /// </summary>
    public abstract class StartTestDevice : DeviceBase
    {
        public const ushort TypeID = 0x7E57;
        private TreeNode m_TypeNode = new TreeNode("TEST-7E57");

        public override string DeviceTypeName { get { return "TEST-7E57"; } }
        public override ushort DeviceType { get { return TypeID; } }
        public override ushort DeviceGroup { get { return 0; } }
        public override ushort ComPortAmount { get { return 2; } }
        public override ushort EthPortAmount { get { return 1; } }
        public override ushort EthRealAmount { get { return 1; } }
        public override ushort ComboPortAmount { get { return 0; } }
        public override ushort SFPPortAmount { get { return 0; } }
        public override ushort FiberPortAmount { get { return 0; } }
        public override TreeNode TypeNode { get { return m_TypeNode; } }
        public override Bitmap NodeIcon { get { return new Bitmap(16, 16); } }
        public override Bitmap PinPicture { get { return new Bitmap(16, 16); } }
        // An old-protocol model: its prototype belongs in the 5048 table.
        public override int ConfigServerPort { get { return DeviceManager.OldConfigServerPort; } }
        public override DeviceBase FactoryMethod() { return (DeviceBase)Activator.CreateInstance(GetType()); }
        public override Control GetTypeForm() { return new Panel(); }
    }

    /// <summary>
    /// Reads its plug-ins from a folder of the test; the folder is given relative to
    /// Application.StartupPath, where DeviceManager resolves it.
    /// </summary>
    public class StartTestDeviceManager : DeviceManager
    {
        private string m_Folder;
        public StartTestDeviceManager(SelnoviaDataNode dataNode, string folder) : base(dataNode) { m_Folder = folder; }
        public override string ManageFolderName { get { return m_Folder; } }
    }

    public class StartTestMainForm : Form, IMainForm
    {
        private MainMenu m_MainMenu = new MainMenu();
        private ToolBar m_ToolBar = new ToolBar();
        private TreeView m_TreeView = new TreeView();
        private SelnoviaTreeViewManager m_TreeViewManager;
        private Panel m_MainPanel = new Panel();
        private RichTextBox m_HelpRichTextBox = new RichTextBox();

        public StartTestMainForm()
        {
            MenuItem file = new MenuItem("File");
            file.MenuItems.Add("Exit");
            m_MainMenu.MenuItems.Add(file);
            m_MainMenu.MenuItems.Add("Options");
            m_ToolBar.ImageList = new ImageList();
            m_TreeViewManager = new SelnoviaTreeViewManager(m_TreeView);
            Controls.Add(m_TreeView);
            Menu = m_MainMenu;
        }

        public Form Form { get { return this; } }
        public MainMenu MainMenu { get { return m_MainMenu; } }
        public ToolBar ToolBar { get { return m_ToolBar; } }
        public TreeView TreeView { get { return m_TreeView; } }
        public SelnoviaTreeViewManager SelnoviaTreeViewManager { get { return m_TreeViewManager; } }
        public Panel MainPanel { get { return m_MainPanel; } }
        public RichTextBox HelpRichTextBox { get { return m_HelpRichTextBox; } }
        public void UpdateProgressBar(object sender, UpdateProgressBarEventArgs e) { }
        public void UpdateStatusBarMessage(object sender, StringEventArgs e) { }
    }

    public class StartTests
    {
        /// <summary>
        /// Writes DeviceNew/StartTestPlugin.dll holding one class derived from StartTestDevice.
        /// </summary>
        private static void EmitPlugin(string folder)
        {
            AssemblyName name = new AssemblyName("StartTestPlugin");
            name.Version = AssemblyName.GetAssemblyName(Application.ExecutablePath).Version;
            AssemblyBuilder ab = AppDomain.CurrentDomain.DefineDynamicAssembly(name, AssemblyBuilderAccess.Save, folder);
            ModuleBuilder mb = ab.DefineDynamicModule(name.Name, name.Name + ".dll");
            TypeBuilder tb = mb.DefineType("StartTestPlugin.DeviceTest7E57", TypeAttributes.Public | TypeAttributes.Class, typeof(StartTestDevice));
            tb.DefineDefaultConstructor(MethodAttributes.Public);
            tb.CreateType();
            ab.Save(name.Name + ".dll");
        }

        private static string RelativePath(string from, string to)
        {
            Uri fromUri = new Uri(from.TrimEnd('/', '\\') + "/");
            return Uri.UnescapeDataString(fromUri.MakeRelativeUri(new Uri(to)).ToString());
        }

        [Fact]
        public void InitiateRegistersPluginPrototypeByTypeAndPort()
        {
            string folder = Path.Combine(Path.GetTempPath(), "StartTests-" + Guid.NewGuid().ToString("N"), "DeviceNew");
            Directory.CreateDirectory(folder);
            EmitPlugin(folder);

            SelnoviaXmlDataNode settings = new SelnoviaXmlDataNode();
            settings.NodeName = "SelvoNix";
            SelnoviaDataNode dmNode = settings[typeof(StartTestDeviceManager).FullName.Replace('.', '_')];
            // No detection broadcast during the test.
            dmNode["StartDetectorDelay"].Text = "-1";
            dmNode["DetectionAddresses"].Text = "127.0.0.1";

            string relative = RelativePath(Application.StartupPath, folder);
            // DeviceManager joins Application.StartupPath and the folder with a backslash, which
            // Mono maps only with MONO_IOMAP=all.
            Assert.True(Directory.Exists(Application.StartupPath + "\\" + relative), "plug-in folder not reachable; run the tests with MONO_IOMAP=all");

            StartTestDeviceManager dm = new StartTestDeviceManager(settings, relative);
            StartTestMainForm form = new StartTestMainForm();
            try
            {
                // As in the program: the window exists and Initiate runs beside the window's thread,
                // which carries out the menu, toolbar and tree work handed to it.
                form.CreateControl();
                IntPtr handle = form.TreeView.Handle;
                System.Threading.Thread thread = new System.Threading.Thread(() => dm.Initiate(form));
                thread.Start();
                while (!thread.Join(10))
                    Application.DoEvents();
                Application.DoEvents();

                Assert.True(dm.IsDeviceTypeSupport(DeviceManager.OldConfigServerPort, StartTestDevice.TypeID));
                Assert.False(dm.IsDeviceTypeSupport(DeviceManager.NewConfigServerPort, StartTestDevice.TypeID));
                DeviceBase prototype = dm.GetTypeByID(DeviceManager.OldConfigServerPort, StartTestDevice.TypeID);
                Assert.Equal("StartTestPlugin.DeviceTest7E57", prototype.GetType().FullName);
                Assert.Same(prototype, dm.GetTypeByNode(prototype.TypeNode));
                // The manager's menus went in before the main form's last menu.
                string[] menus = new string[form.MainMenu.MenuItems.Count];
                for (int i = 0; i < menus.Length; i++)
                    menus[i] = form.MainMenu.MenuItems[i].Text;
                Assert.Equal(new[] { "File", "Management", "Tools", "Options" }, menus);
            }
            finally
            {
                // dm is not disposed: DeviceManager.Dispose ends the process-wide SocketDispatcher,
                // which the other tests of this process go on using.
                form.Dispose();
            }
        }
    }
}
