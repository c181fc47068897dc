/*
 * Discovers network devices and keeps a tree view in step with what is found, lost or moved to
 * favorites. At start-up, Initiate adds menus, toolbar buttons and the root and group nodes. A
 * worker thread then loads DeviceBase subclasses from plugin assemblies as one prototype per
 * device type, kept in two tables split by configuration port. Replies from the broadcast detector
 * and from per-address seekers all enter HandleDeviceFound, which picks a prototype and creates an
 * instance. When that instance reports initial completion, it is filed into m_FoundDevices,
 * m_NodeToDevice and the tree under the grouping chosen by ApplySettings. Menu handlers run range
 * searches and virtual serial port mapping import, export and restore on background threads that
 * report through a shared progress form.
 */
using System;
using System.Collections;
using System.Threading;
using System.Net;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Reflection;
using System.Drawing;
using System.Security.Policy;

using SelbeVex;
using JALBEBEXConfigBase;
using ObdaTia;

namespace SelvoNix
{
    /// <summary>
    /// Owns every found device it has accepted: Dispose disposes them together with the favorite
    /// manager and the tracker and socket singletons. Almost every member is virtual, so a subclass
    /// can change the plugin folder, the images or any handler without touching the detection flow.
    /// </summary>
    public class DeviceManager : IDisposable, ISerialManagerQuery
    {
        /// <summary>
        /// Replies whose source port equals OldConfigServerPort are looked up in
        /// m_SupportDeviceTypeOld, and replies from any other port in m_SupportDeviceTypeNew. A
        /// plugin prototype goes into the old table only when its ConfigServerPort is exactly 5048;
        /// every other value, not just 5058, lands in the new table.
        /// </summary>
        public const int NewConfigServerPort = 5058;
        public const int OldConfigServerPort = 5048;

        /// <summary>
        /// Defaults for user-facing text. The constructor replaces each one with the entry of the
        /// same key from the DeviceManager language node when such an entry exists. Placeholders
        /// such as %FileName%, %DeviceType% or %Count% are filled later with string.Replace, so a
        /// translation must keep the placeholder spelling exactly or the raw token is shown to the
        /// user.
        /// </summary>
        private static string m_Message1 = "Loading plugins in folder %SearchPath%";
        private static string m_Message2 = "%FileName% version doesn't match. This file not load.";
        private static string m_Message3 = "Loading %DeviceTypeName% support in %FileName% ...";
        private static string m_Message4 = "Duplicate device type was found. type:0x%DeviceType%, port:%ConfigServerPort%";
        private static string m_Message5 = "Please do not refresh so frequently.";
        private static string m_Message6 = "Checking IP %IPAddress%";
        private static string m_Message7 = "Search complete";
        private static string m_Message8 = "Load mapping file failed!";
        private static string m_Message9 = "Mapping file version is not acceptable.";
        private static string m_Message10 = "Mapping file has been loaded and parsed.\nPlease wait while program mapping Virtual Com Ports.\nProgram may not response while mapping.";
        private static string m_Message11 = "Parsing %NodeName% parameters failed!";
        private static string m_Message12 = "Mapping failed";
        private static string m_Message13 = "Update mapping failed";
        private static string m_Message14 = "Please reboot before using any COM port just mapped.";
        private static string m_Message15 = "Import mapping file is done.";
        private static string m_Message16 = "Export mapping file is done.";
        private static string m_Message17 = "Export mapping file failed.";
        private static string m_Message18 = "Device type 0x%DeviceType% is not support.";
        private static string m_Message19 = "Create Device Instance By Type Failed, type:0x%DeviceType%";
        private static string m_Message20 = "%DeviceName% update success";
        private static string m_Message21 = "%DeviceName% update failed";
        private static string m_Message22 = "Device communication error, IP:%IPAddress1%, %IPAddress2%";
        private static string m_Message23 = "EKI Device";
        private static string m_Message24 = "Device Manager";
        private static string m_Message25 = "Unknow Device";
        private static string m_Message26 = "Device 0x%DeviceType% version is not supported.";
        /// <summary>
        /// Group node labels. Every place that changes the device count rebuilds the label from
        /// these templates: three devices under m_SDNode turn the %Count% of the second template
        /// into 3.
        /// </summary>
        private static string m_Message27 = "ProView Switch (%Count%)";
        private static string m_Message28 = "Serial Device Server (%Count%)";
        private static string m_Message29 = "Protocol Switch (%Count%)";
		private static string m_Message31 = "Please restart the Utility to make effect.";
        private static string m_Message32 = "Import mapping file is cancel.";
        private static string m_Message33 = "Export mapping file is cancel.";
        /// <summary>
        /// Switches read from the language node. Only the exact string "1" creates or updates the
        /// matching group node, the unknown-device node or the architecture image. Any other value,
        /// such as "0", leaves the group node null, and each later use is wrapped in the same test.
        /// </summary>
        private static string m_MsgShowDevNode = "1";
        private static string m_MsgShowSWNode = "1";
        private static string m_MsgShowPSWNode = "1";
        private static string m_MsgShowUnknowNode = "1";
        private static string m_MsgShowIcomArchitecture = "1";

        /// <summary>
        /// %Current% and %Total% are replaced per port while an import or a restore runs, for
        /// example "(2 / 5)".
        /// </summary>
        private static string m_MsgRestoreInfo = "Vitrual COM Port restore to default settings";
        private static string m_MsgRestoreMessage = "Wait a minute. (%Current% / %Total%)";
        private static string m_MsgServiceRestartFailed = "Restart Service failed, Please restart system before using any Virtual COM Port.";
        /// <summary>
        /// Image file names resolved under SelnoviaResource.Path. When reading from disk fails, the
        /// loaders fall back to a resource embedded in the assembly under "images." followed by the
        /// same name.
        /// </summary>
        private static string m_IconPathClear = "clear.ico";
        private static string m_IconPathRefresh = "refresh.ico";
        private static string m_IconPathSearchNear = "search_near.ico";
        private static string m_IconPathSearchFar = "search_far.ico";
        private static string m_IconPathEki = "EKI.ico";
        private static string m_IconPathIcomArchitecture = "diagram_1_out-1216.jpg";
        private static string m_IconPathRoot = "edgroot.ico";
        private static string m_IconPathWizard = "wizard.ico";
        private static string m_MsgVcomWarning = "Please stop all handing to Virtual COM Port";
        private static string m_MsgEvaluationTip = "This is evaluation version";
        private static string m_MsgEvaluationTitle = "Be careful";

        /// <summary>
        /// Tooltip suffixes appended right after a number in TreeViewMouseMove, which is why each
        /// begins with a space: four serial ports show as "4 Serial Port".
        /// </summary>
        private static string m_HpEthPort = " Ethernet Port";
        private static string m_HpSerialPort = " Serial Port";
        private static string m_HpSFPPort = " SFP Port";
        private static string m_HpComboPort = " Combo Port";
        private static string m_HpFiberPort = " Fiber Port";

        public event EventHandler AfterInit;

        public event StringEventHandler SplashMessage;

        public event StringEventHandler StatusMessage;

        public event StringEventHandler ToolTipsMessage;

        public event NoArgsEventHandler SystemHardwareChanged;

        public event EventHandler DeviceFound;

        /// <summary>
        /// Raised with the device itself as sender rather than the manager, and only after the
        /// device has run its saved-password unlock attempt.
        /// </summary>
        public event EventHandler DeviceAttached;

        public event EventHandler DeviceDetached;

        private void OnDeviceFound()
        {
            if (this.DeviceFound != null)
            {
                this.DeviceFound(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The unlock attempt runs before any subscriber is told, so DeviceAttached handlers always
        /// see the device after that attempt.
        /// </summary>
        private void OnDeviceAttached(DeviceBase device)
        {
            device.TryToUnlockWithSavedPassword(this, EventArgs.Empty);
            if (this.DeviceAttached != null)
            {
                this.DeviceAttached(device, EventArgs.Empty);
            }
        }

        private void OnDeviceDetached(DeviceBase device)
        {
            if (this.DeviceDetached != null)
            {
                this.DeviceDetached(device, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Returns a shallow copy, so callers can loop over it while handlers add or remove devices
        /// on other threads. The DeviceBase objects inside are the live instances, not copies.
        /// </summary>
        public ArrayList FoundDevices
        {
            get
            {
                return (ArrayList)m_FoundDevices.Clone();
            }
        }

        /// <summary>
        /// Union of the type IDs of both plugin tables, new table first, without repeats: new {1,
        /// 2} and old {2, 3} give [1, 2, 3].
        /// </summary>
        public ArrayList GetSupportDeviceType
        {
            get
            {
                ArrayList deviceTypeList = new ArrayList();
                foreach (ushort key in m_SupportDeviceTypeNew.Keys)
                    if (!deviceTypeList.Contains(key))
                        deviceTypeList.Add(key);
                foreach (ushort key in m_SupportDeviceTypeOld.Keys)
                    if (!deviceTypeList.Contains(key))
                        deviceTypeList.Add(key);
                return deviceTypeList;
            }
        }

        /// <summary>
        /// Current tree layout, set from the settings node by ApplySettings. Only None and ByType
        /// change where device nodes are placed.
        /// </summary>
        private GroupingMethod m_FoundGrouping = GroupingMethod.ByType;
        protected LocalSerialPortManager m_LSPM = LocalSerialPortManager.GetInstance();
        /// <summary>
        /// One prototype DeviceBase per 16-bit device type ID, loaded from plugins and split by
        /// configuration port. New instances are made through a prototype's FactoryMethod. The same
        /// type ID may appear once in each table.
        /// </summary>
        protected Hashtable m_SupportDeviceTypeNew = new Hashtable();
        protected Hashtable m_SupportDeviceTypeOld = new Hashtable();
        /// <summary>
        /// Guards the check-then-add on m_FoundDevices in HandleDeviceInitialComplete, so two
        /// instances of one device cannot both pass the duplicate test.
        /// </summary>
        protected object m_FoundDevicesListLock = new object();
        /// <summary>
        /// ConfigDataBase of devices that have been created but have not yet reported
        /// InitialComplete. A second reply with the same node ID that arrives meanwhile is dropped
        /// instead of creating a twin instance.
        /// </summary>
        protected ArrayList m_FindingDevices = new ArrayList();
        protected ArrayList m_FoundDevices = new ArrayList();
        /// <summary>
        /// Maps each found device's tree node to its device, while m_NodeToType maps each
        /// prototype's type node to its prototype. Both are keyed by the TreeNode object itself,
        /// not by its text.
        /// </summary>
        protected Hashtable m_NodeToDevice = new Hashtable();
        protected Hashtable m_NodeToType = new Hashtable();
        /// <summary>
        /// Maps each toolbar button added by this class to its click handler; OnToolBarButtonClick
        /// looks only here.
        /// </summary>
        protected Hashtable m_ToolBarButtonEvents = new Hashtable();
        /// <summary>
        /// Starts at construction time, so a clear-and-search within the first
        /// m_ManualDetectionMinimumPeriod seconds of start-up is refused as well. That period is
        /// counted in seconds.
        /// </summary>
        protected DateTime m_LatestManualDetection = DateTime.Now;
        protected bool m_ExpandFoundDevice = true;
        protected int m_ManualDetectionMinimumPeriod = 3;
        /// <summary>
        /// Passed to every mapping form. During import it decides whether an SelnoviaInstallDriver runs
        /// around each MapComPort call. ApplySettings reloads it from the settings node.
        /// </summary>
        protected bool m_AutomaticAnswerInstallation = true;

        protected DeviceDetector m_DeviceDetector;
        protected DeviceFavoriteManager m_DeviceFavoriteManager;

        protected TreeNode m_Node;
        protected TreeNode m_SDNode;
        protected TreeNode m_SWNode;
        protected TreeNode m_PSWNode;
        protected PictureBox m_Form;

        protected Thread m_InitThread;
        protected DeviceBase m_ActiveDevice;

        /// <summary>
        /// Set to true only when ApplySettings switches grouping to None. InitThread checks it
        /// before showing empty type nodes.
        /// </summary>
        protected bool m_NonGroupNode;
        protected bool m_ShowEmptyTypeNode;

        protected SelnoviaDataNode m_DataNode;
        /// <summary>
        /// IP addresses the user entered, or a range search probed, that were not favorites at the
        /// time. A reply, or a finished device initialization, from such an address moves the
        /// device into the favorites and removes the address from this list.
        /// </summary>
        private ArrayList m_AddToFavoriteAfterSearch = new ArrayList();
        private string m_MappingFileName = string.Empty;

        /// <summary>
        /// The range bounds are kept in host byte order so that ThreadRangeSearch can step through
        /// addresses by adding one. StopRangeSearch sets the flag, and the loop checks it once per
        /// address.
        /// </summary>
        private bool m_StopRangeSearch;
        private uint m_StartAddress;
        private uint m_EndAddress;

        protected IMainForm m_IMainForm;
        protected Form m_MainForm;
        protected MainMenu m_MainMenu;
        protected ToolBar m_ToolBar;
        protected SelnoviaTreeViewManager m_TreeViewManager;
        protected Panel m_MainPanel;
        protected RichTextBox m_HelpRichTextBox;

        /// <summary>
        /// Static, so it is shared by every DeviceManager instance; InitThread sets it once plugin
        /// loading and detector start-up are done.
        /// </summary>
        protected static bool m_Initiated = false;
        protected ProgressCountingForm m_ProgressForm;
        /// <summary>
        /// Holds only the most recently started seeker, so a stopped range search disposes that one
        /// alone.
        /// </summary>
        private DeviceSeeker m_AvtiveSeeker;

        /// <summary>
        /// Fills the text and image defaults from the language and resource nodes, picks this
        /// class's settings node, applies the settings, and then builds the root node and the group
        /// nodes with a count of 0.
        /// </summary>
        public DeviceManager(SelnoviaDataNode dataNode)
        {
            SelnoviaDataNode languageNode = SelnoviaLanguage.GetDataNode("DeviceManager");
            m_Message1 = languageNode["Message1"].GetString(m_Message1);
            m_Message2 = languageNode["Message2"].GetString(m_Message2);
            m_Message3 = languageNode["Message3"].GetString(m_Message3);
            m_Message4 = languageNode["Message4"].GetString(m_Message4);
            m_Message5 = languageNode["Message5"].GetString(m_Message5);
            m_Message6 = languageNode["Message6"].GetString(m_Message6);
            m_Message7 = languageNode["Message7"].GetString(m_Message7);
            m_Message8 = languageNode["Message8"].GetString(m_Message8);
            m_Message9 = languageNode["Message9"].GetString(m_Message9);
            m_Message10 = languageNode["Message10"].GetString(m_Message10);
            m_Message11 = languageNode["Message11"].GetString(m_Message11);
            m_Message12 = languageNode["Message12"].GetString(m_Message12);
            m_Message13 = languageNode["Message13"].GetString(m_Message13);
            m_Message14 = languageNode["Message14"].GetString(m_Message14);
            m_Message15 = languageNode["Message15"].GetString(m_Message15);
            m_Message16 = languageNode["Message16"].GetString(m_Message16);
            m_Message17 = languageNode["Message17"].GetString(m_Message17);
            m_Message18 = languageNode["Message18"].GetString(m_Message18);
            m_Message19 = languageNode["Message19"].GetString(m_Message19);
            m_Message20 = languageNode["Message20"].GetString(m_Message20);
            m_Message21 = languageNode["Message21"].GetString(m_Message21);
            m_Message22 = languageNode["Message22"].GetString(m_Message22);
            m_Message23 = languageNode["Message23"].GetString(m_Message23);
            m_Message24 = languageNode["Message24"].GetString(m_Message24);
            m_Message25 = languageNode["Message25"].GetString(m_Message25);
            m_Message26 = languageNode["Message26"].GetString(m_Message26);
            m_Message27 = languageNode["Message27"].GetString(m_Message27);
            m_Message28 = languageNode["Message28"].GetString(m_Message28);
            m_Message29 = languageNode["Message29"].GetString(m_Message29);
            m_Message31 = languageNode["Message31"].GetString(m_Message31);
            m_Message32 = languageNode["Message32"].GetString(m_Message32);
            m_Message33 = languageNode["Message33"].GetString(m_Message33);
            m_MsgShowDevNode = languageNode["m_MsgShowDevNode"].GetString(m_MsgShowDevNode);
            m_MsgShowSWNode = languageNode["m_MsgShowSWNode"].GetString(m_MsgShowSWNode);
            m_MsgShowPSWNode = languageNode["m_MsgShowPSWNode"].GetString(m_MsgShowPSWNode);
            m_MsgShowUnknowNode = languageNode["m_MsgShowUnknowNode"].GetString(m_MsgShowUnknowNode);
            m_MsgShowIcomArchitecture = languageNode["m_MsgShowIcomArchitecture"].GetString(m_MsgShowIcomArchitecture);
            m_MsgRestoreInfo = languageNode["m_MsgRestoreInfo"].GetString(m_MsgRestoreInfo);
            m_MsgRestoreMessage = languageNode["m_MsgRestoreMessage"].GetString(m_MsgRestoreMessage);
            m_MsgServiceRestartFailed = languageNode["m_MsgServiceRestartFailed"].GetString(m_MsgServiceRestartFailed);
            m_MsgVcomWarning = languageNode["m_MsgVcomWarning"].GetString(m_MsgVcomWarning);
            m_MsgEvaluationTip = languageNode["m_MsgEvaluationTip"].GetString(m_MsgEvaluationTip);
            m_MsgEvaluationTitle = languageNode["m_MsgEvaluationTitle"].GetString(m_MsgEvaluationTitle);
            m_HpEthPort = languageNode["m_HpEthPort"].GetString(m_HpEthPort);
            m_HpSerialPort = languageNode["m_HpSerialPort"].GetString(m_HpSerialPort);
            m_HpSFPPort = languageNode["m_HpSFPPort"].GetString(m_HpSFPPort);
            m_HpComboPort = languageNode["m_HpComboPort"].GetString(m_HpComboPort);
            m_HpFiberPort = languageNode["m_HpFiberPort"].GetString(m_HpFiberPort);

            SelnoviaDataNode resourceNode = SelbeVex.SelnoviaResource.GetDataNode("DeviceManager");
            m_IconPathClear = resourceNode["m_IconPathClear"].GetString(m_IconPathClear);
            m_IconPathRefresh = resourceNode["m_IconPathRefresh"].GetString(m_IconPathRefresh);
            m_IconPathSearchNear = resourceNode["m_IconPathSearchNear"].GetString(m_IconPathSearchNear);
            m_IconPathSearchFar = resourceNode["m_IconPathSearchFar"].GetString(m_IconPathSearchFar);
            m_IconPathEki = resourceNode["m_IconPathEki"].GetString(m_IconPathEki);
            m_IconPathIcomArchitecture = resourceNode["m_IconPathIcomArchitecture"].GetString(m_IconPathIcomArchitecture);
            m_IconPathRoot = resourceNode["m_IconPathRoot"].GetString(m_IconPathRoot);
            m_IconPathWizard = resourceNode["m_IconPathWizard"].GetString(m_IconPathWizard);

            // ToString is the full type name here, so the settings live under
            // SelvoNix_DeviceManager, and a subclass reads under its own name. ApplySettings
            // runs before the group nodes and the tree manager exist, and its null checks on
            // m_SDNode, m_SWNode and m_PSWNode keep it away from the tree at this stage.
            m_DataNode = dataNode[ToString().Replace('.', '_')];
            ApplySettings();

            m_Node = new TreeNode(m_Message23);
            int count = 0;
            if (m_MsgShowSWNode.Equals("1")) {
                m_SWNode = new TreeNode(m_Message27.Replace("%Count%", count.ToString()));
            }
            if (m_MsgShowDevNode.Equals("1")) {
                m_SDNode = new TreeNode(m_Message28.Replace("%Count%", count.ToString()));
            }
            if (m_MsgShowPSWNode.Equals("1")) {
                m_PSWNode = new TreeNode(m_Message29.Replace("%Count%", count.ToString()));
            }
        }

        /// <summary>
        /// the directory we should look for plugin
        /// </summary>
        public virtual string ManageFolderName
        {
            get
            {
                // InitThread and HandleMenuImportDevice resolve this folder under
                // Application.StartupPath.
                return "DeviceNew";
            }
        }

        public virtual bool Initiated
        {
            get
            {
                return m_Initiated;
            }
        }

        protected virtual Control Form
        {
            get
            {
                // Built once and then reused for the root and every group node. With the
                // architecture switch off, the picture box stays empty. If reading the file fails,
                // the copy embedded under the runtime type's assembly and namespace is used, so a
                // subclass in another assembly needs that resource too.
                if (m_Form == null)
                {
                    m_Form = new PictureBox();
                    try
                    {
                        if (m_MsgShowIcomArchitecture.Equals("1")) {
                            m_Form.Image = new Bitmap(SelbeVex.SelnoviaResource.Path + m_IconPathIcomArchitecture);
                        } else {
                            m_Form.Image = null;
                        }
                    }
                    catch (System.Exception ex)
                    {
                        SelnoviaLog.WriteLog(MsgLevel.Notify, ex.Message + ", filename:" + SelbeVex.SelnoviaResource.Path + m_IconPathIcomArchitecture);
                        m_Form.Image = new Bitmap(GetType(), "images.diagram_1_out-1216.jpg");
                    }
                    m_Form.SizeMode = PictureBoxSizeMode.Zoom;
                    m_Form.MinimumSize = new Size(50, 50);
                }
                return m_Form;
            }
        }

        /// <summary>
        /// Creates a new Bitmap on each read, with the same disk-then-embedded fallback as Form.
        /// </summary>
        protected virtual Bitmap NodeIcon
        {
            get
            {
                try
                {
                    return new Bitmap(SelbeVex.SelnoviaResource.Path + m_IconPathRoot);
                }
                catch (System.Exception ex)
                {
                    SelnoviaLog.WriteLog(MsgLevel.Notify, ex.Message + ", filename:" + SelbeVex.SelnoviaResource.Path + m_IconPathRoot);
                    return new Bitmap(GetType(), "images.edgroot.ico");
                }
            }
        }

        public virtual void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);  
        }

        private bool m_Disposed = false;
        /// <summary>
        /// Only the disposing path releases anything; the finalizer path just marks the object
        /// disposed. FoundDevices is a copy, so disposing devices cannot disturb the loop. The flag
        /// is set on both paths, so a second call does nothing.
        /// </summary>
        public virtual void Dispose( bool disposing )
        {
            if ( !m_Disposed )
            {        
                if ( disposing )
                {
                    foreach (DeviceBase device in FoundDevices)
                    {                     
                        device.Dispose();                        
                    }
                    m_DeviceFavoriteManager.Dispose();
                    DeviceTracker.Instance.Dispose();
                    SocketDispatcher.Instance.EndOfService();
                }                
            }

            m_Disposed = true;         
        }
        
        ~DeviceManager()
        {
            Dispose( false );
        }

		protected virtual void OnAfterInit()
		{
			if (AfterInit != null)
			{
				AfterInit(this, EventArgs.Empty);
			}
		}

        protected virtual void OnSplashMessage(string msg)
        {
            if (SplashMessage != null)
            {
                SplashMessage(this, new StringEventArgs(msg));
            }
        }

        protected virtual void OnStatusMessage(string msg)
        {
            if (StatusMessage != null)
            {
                StatusMessage(this, new StringEventArgs(msg));
            }
        }

        /// <summary>
        /// Wraps the text with this manager as sender. The two-argument overload lets
        /// HandleToolTipsMessage pass a device's own sender through unchanged.
        /// </summary>
        protected virtual void OnToolTipsMessage(string msg)
        {
            OnToolTipsMessage(this, new StringEventArgs(msg));
        }

        protected virtual void OnToolTipsMessage(object sender, StringEventArgs e)
        {
            if (ToolTipsMessage != null)
            {
                ToolTipsMessage(sender, e);
            }
        }

        /// <summary>
        /// Ignores the message contents, raises SystemHardwareChanged and always reports the
        /// message as handled.
        /// </summary>
        public virtual bool OnSystemHardwareChanged(ref Message msg)
        {
            if (SystemHardwareChanged != null)
            {
                SystemHardwareChanged();
            }
            return true;
        }

        /// <summary>
        /// Captures the main form's controls, creates the favorite manager, sets the tracker
        /// limits, hooks the virtual COM restore request, and then builds the UI. The favorite
        /// manager must exist before Initiate() runs, because InitThread subscribes to its events
        /// and the duplicate checks in HandleDeviceFound consult it.
        /// </summary>
        public void Initiate(IMainForm iMainForm)
        {
            m_IMainForm = iMainForm;
            m_MainForm = m_IMainForm.Form;
            m_MainMenu = m_IMainForm.MainMenu;
            m_ToolBar = m_IMainForm.ToolBar;
            m_TreeViewManager = m_IMainForm.SelnoviaTreeViewManager;
            m_MainPanel = m_IMainForm.MainPanel;
            m_HelpRichTextBox = m_IMainForm.HelpRichTextBox;

            m_DeviceFavoriteManager = new DeviceFavoriteManager(this, m_DataNode, m_AutomaticAnswerInstallation);
            // With no stored values, the tracker uses a period of 10 and a limit of 3 failures.
            // ApplySettings later reads the same keys with the same defaults.
            DeviceTracker.Instance.TrackPeriod = m_DataNode["DeviceTrackerPeriod"].GetInt32(10);
            DeviceTracker.Instance.MaxFailCount = m_DataNode["DeviceTrackerMaxFailCount"].GetInt32(3);

            m_LSPM.RestoreVCOM += this.HandleRestoreVCOM;

            Initiate();
        }

        /// <summary>
        /// ps: do some initial actions
        /// </summary>
        protected virtual void Initiate() {
            // Each Append method re-posts itself with BeginInvoke when called off the UI thread
            // and returns at once, so its work can land after the next step has started.
            AppendMainMenu();
            Thread.Sleep(200);

            AppendToolbar();
            Thread.Sleep(200);

            AppendTreeView();
            Thread.Sleep(200);

            m_InitThread = new Thread(new ThreadStart(InitThread));
            m_InitThread.Name = "DeviceManagerInitThread";

            // Join blocks the caller until every plugin is loaded, detection has started and
            // AfterInit has been raised on the init thread.
            m_InitThread.Start();
            m_InitThread.Join();
        }

        /// <summary>
        /// Must run after the plugin tables are filled, because the detector's replies go straight
        /// to HandleDeviceFound, which looks device types up in those tables.
        /// </summary>
        public void ExtraInit() 
        {
            m_DeviceDetector = new DeviceDetector(m_DataNode);
            m_DeviceDetector.DeviceFound += this.HandleDeviceFound;      
        }

        /// <summary>
        /// Walks the chain of base types. A class whose base is DeviceBase returns true, so class A
        /// : DeviceBase gives true, and class B : A recurses to A and gives true. DeviceBase
        /// itself, object, null and any class deriving directly from object return false.
        /// </summary>
        protected virtual bool IsInheriteFromDeviceBase(System.Type type) 
        {
            if (type == null || type == typeof(object) || type.BaseType == typeof(object) || type == typeof(DeviceBase))
            {
                return false;
            }
            if (type.BaseType == typeof(DeviceBase))
            {
                return true;
            }
            return IsInheriteFromDeviceBase(type.BaseType);
        }

        protected virtual void InitThread() 
        {
            // preload all assembly in ManageFolderName
            AppDomainSetup setting = new AppDomainSetup();
            setting.ApplicationBase = Application.StartupPath;
            setting.PrivateBinPath = Application.StartupPath + "//" + ManageFolderName;

            Evidence ev = AppDomain.CurrentDomain.Evidence;
            AppDomain.CreateDomain("MyDomain", ev, setting);

            // A plugin must match the executable's major and minor version numbers. A plugin that
            // differs only in build or revision still loads; one with a different minor number is
            // logged and skipped.
            Version mainVersion = AssemblyName.GetAssemblyName(Application.ExecutablePath).Version;

            String DevicPath = Application.StartupPath + "\\" + ManageFolderName;
            SelnoviaLog.WriteLog(MsgLevel.Notify, m_Message1.Replace("%SearchPath%", DevicPath), ToString());

            DirectoryInfo directory = new DirectoryInfo(DevicPath);

            foreach (FileInfo file in directory.GetFiles("*.dll"))
            {
                Assembly ass = null;
                Type[] types = null;

                try
                {
                    ass = Assembly.LoadFrom(file.FullName );
                    
                    // GetTypes runs before the version test, so an assembly whose types cannot all
                    // be loaded is logged and skipped whatever its version.
                    types = ass.GetTypes();

                    Version ver = ass.GetName().Version;

                    if (ver.Minor != mainVersion.Minor || ver.Major != mainVersion.Major)
                    {
                        SelnoviaLog.WriteLog(MsgLevel.Warning, m_Message2.Replace("%FileName%", file.FullName), ToString());
                        continue;
                    }                    
                }
                catch (ReflectionTypeLoadException e)
                {
                    SelnoviaLog.LogException(e, ToString());
                    continue;
                }
                catch (System.Exception e)
                {
                    SelnoviaLog.WriteLog(MsgLevel.Error, e.Message, ToString());
                    continue;
                }
                foreach (Type type in types) 
                {
                    // Each DeviceBase subclass is instantiated once through its parameterless
                    // constructor. The result serves as factory, owner of the type node and source
                    // of default port settings. A class that cannot be created or registered is
                    // logged, and loading goes on with the next type.
                    if (IsInheriteFromDeviceBase(type))
                    {
                        try 
                        {
                            DeviceBase instance = (DeviceBase)ass.CreateInstance(type.ToString());

                            string msg = m_Message3.Replace("%DeviceTypeName%", instance.DeviceTypeName);
                            msg = msg.Replace("%FileName%", file.Name);
                            SelnoviaLog.WriteLog(MsgLevel.Notify, msg, ToString());
                            OnSplashMessage(msg);

                            // Avoid duplicate device type.
                            if (IsDeviceTypeSupport(instance.ConfigServerPort, instance.DeviceType))
                            {
                                // The first prototype registered for a given port table and type
                                // ID wins, and later ones are only logged. The order of files
                                // comes from GetFiles.
                                string msg2 = m_Message4.Replace("%DeviceType%", instance.DeviceType.ToString("X4"));
                                msg2 = msg2.Replace("%ConfigServerPort%", instance.ConfigServerPort.ToString());
                                SelnoviaLog.WriteLog(MsgLevel.Error, msg2, ToString());
                                continue;
                            }

                            // A prototype raises GroupLocate and GroupStopLocate for its whole
                            // type node; the handlers pass the request on to every device node
                            // below it.
                            instance.GroupLocate +=new System.EventHandler(HandleGroupLocate);
                            instance.GroupStopLocate +=new System.EventHandler(HandleGroupStopLocate);

                            // The port decides the table, which is the same split that
                            // IsDeviceTypeSupport and the GetTypeBy methods use at lookup time.
                            if (instance.ConfigServerPort == OldConfigServerPort)
                            {
                                m_SupportDeviceTypeOld.Add(instance.DeviceType, instance);
                            }
                            else
                            {
                                m_SupportDeviceTypeNew.Add(instance.DeviceType, instance);
                            }                           
                            // Registering the type node here is what lets GetTypeByNode, the
                            // context menu, the form lookup and the tooltip recognise it. Adding a
                            // second prototype with the same TypeNode object would throw and be
                            // logged.
                            m_NodeToType.Add(instance.TypeNode, instance);

                            instance.InitDeviceType(this.m_TreeViewManager);
                        }
                        catch (System.Exception e)
                        {
                            SelnoviaLog.LogException(e, ToString());
                        }
                    }
                }
            }

            // Detection starts only after all prototypes are registered and the favorite manager's
            // messages are wired. In lite mode, favorites and the local serial port manager are
            // never initialised.
            ExtraInit();
            
            m_DeviceFavoriteManager.ToolTipsMessage += new StringEventHandler(HandleToolTipsMessage);
            m_DeviceFavoriteManager.StatusMessage += new StringEventHandler(HandleStatusMessage);

            if (!SelnoviaWork.GetInstance().LiteMode)
            {
                m_DeviceFavoriteManager.Initiate(m_IMainForm);
                m_LSPM.Initailize(this, m_IMainForm);
            }
            m_DeviceDetector.Start();

            m_TreeViewManager.UpdateImageList();
            m_Initiated = true;

            // With grouping by type and empty type nodes enabled, every prototype's type node is
            // shown at once. Group 1 goes under m_SWNode, group 2 under m_PSWNode and any other
            // value under m_SDNode, each only if its switch is "1".
            if (!m_NonGroupNode && m_ShowEmptyTypeNode)
            {
                foreach (DeviceBase d in m_NodeToType.Values)
                {
                    if (d.DeviceGroup == 1)
                    {
                        if (m_MsgShowSWNode.Equals("1")) {
                            m_TreeViewManager.AddNode(this.m_SWNode, d.TypeNode, d.DeviceTypeName, true, true);
                        }
                    }
                    else if (d.DeviceGroup == 2)
                    {
                        if (m_MsgShowPSWNode.Equals("1")) {
                            m_TreeViewManager.AddNode(this.m_PSWNode, d.TypeNode, d.DeviceTypeName, true, true);
                        }
                    }
                    else
                    {
                        if (m_MsgShowDevNode.Equals("1")) {
                            m_TreeViewManager.AddNode(this.m_SDNode, d.TypeNode, d.DeviceTypeName, true, true);
                        }
                    }
                }
            }
            OnAfterInit();
        }

        protected virtual void AppendMainMenu()
        {
            // Lite mode gets only the two search commands. Otherwise, items go into the first
            // top-level menu and into two new top-level menus. Every insertion uses Count - 1, so
            // each entry goes before the item that is last at that moment. The four File entries
            // therefore end up in order just ahead of that menu's previous last item.
            if (m_MainForm.InvokeRequired)
            {
                m_MainForm.BeginInvoke(new NoArgsEventHandler(AppendMainMenu));
                return;
            }

            if (SelnoviaWork.GetInstance().LiteMode)
            {
                MenuItem miManagement = new MenuItem("Management");
                miManagement.MenuItems.Add("Clear Device List and Search Again", new EventHandler(HandleClearAndSearch));
                miManagement.MenuItems.Add("Search Again", new EventHandler(HandleSearchAgain));

                m_MainMenu.MenuItems.Add(m_MainMenu.MenuItems.Count - 1, miManagement);
            }
            else
            {
                MenuItem miFile = m_MainMenu.MenuItems[0];
                MenuItem mi;
                mi = new MenuItem("Import Virtual COM Port Mapping", new EventHandler(HandleMenuImportMapping));
                // HandleMenuImportMapping finds this item by its name to reuse its text as the
                // progress caption.
                mi.Name = "miImportVCOM";
                miFile.MenuItems.Add(miFile.MenuItems.Count - 1, mi);
                mi = new MenuItem("Export Virtual COM Port Mapping", new EventHandler(HandleMenuExportMapping));
                miFile.MenuItems.Add(miFile.MenuItems.Count - 1, mi);
                mi = new MenuItem("Import Device", new EventHandler(HandleMenuImportDevice));
                miFile.MenuItems.Add(miFile.MenuItems.Count - 1, mi);
                mi = new MenuItem("-");
                miFile.MenuItems.Add(miFile.MenuItems.Count - 1, mi);
                MenuItem miManagement = new MenuItem("Management");
                miManagement.MenuItems.Add("Configuration Wizard", new EventHandler(HandleConfigurationWizard));
                miManagement.MenuItems.Add("Clear Device List and Search Again", new EventHandler(HandleClearAndSearch));
                miManagement.MenuItems.Add("Search Again", new EventHandler(HandleSearchAgain));
                miManagement.MenuItems.Add("Add IP Address to Favorite", new EventHandler(HandleSearchIP));
                miManagement.MenuItems.Add("Search for a Range of IP Addresses", new EventHandler(HandleSearchRange));
                miManagement.MenuItems.Add("Manual Direct Mapping Virtual COM Port", new EventHandler(HandleManuaDirectMapping));
                m_MainMenu.MenuItems.Add(m_MainMenu.MenuItems.Count - 1, miManagement);

                MenuItem miTools = new MenuItem("Tools");
                miTools.MenuItems.Add("Simple Serial Test", new EventHandler(HandleMenuSimpleSerialTest));
                m_MainMenu.MenuItems.Add(m_MainMenu.MenuItems.Count - 1, miTools);
            }
        }

        /// <summary>
        /// Unlike Form and NodeIcon, the fallback resource is resolved against DeviceManager by
        /// name, so it is found in this assembly even when a subclass calls it.
        /// </summary>
        protected virtual System.Drawing.Bitmap LoadResourceBitmap(string filename)
        {
            try
            {
                return new Bitmap(SelbeVex.SelnoviaResource.Path + filename);
            }
            catch (System.Exception ex)
            {
                SelbeVex.SelnoviaLog.WriteLog(SelbeVex.MsgLevel.Notify, ex.Message + ", filename:" + filename);
                return new Bitmap(Type.GetType("SelvoNix.DeviceManager"), "images." + filename);
            }
        }

        protected virtual ToolBarButton AddToolBarButton(string buttonName, string imageFileName, string toolTipText)
        {
            ToolBarButton tbb = new ToolBarButton();
            // The image is appended first, so Count - 1 is its index, and the button then points
            // at it.
            m_ToolBar.ImageList.Images.Add(LoadResourceBitmap(imageFileName));
            tbb.ImageIndex = m_ToolBar.ImageList.Images.Count-1;
            tbb.ToolTipText = toolTipText;
            tbb.Name = buttonName;
            m_ToolBar.Buttons.Add(tbb);
            return tbb;
        }

        protected virtual void AppendToolbar()
        {
            if (m_ToolBar.InvokeRequired)
            {
                m_ToolBar.BeginInvoke(new NoArgsEventHandler(AppendToolbar));
                return;
            }

            // Every button is recorded in m_ToolBarButtonEvents together with its handler. Lite
            // mode gets only the clear and refresh buttons.
            if (SelnoviaWork.GetInstance().LiteMode)
            {
                ToolBarButton tbbClear1 = AddToolBarButton("tbbClearButton", m_IconPathClear, "Clear Device List and Search Again");
                m_ToolBarButtonEvents.Add(tbbClear1, new ToolBarButtonClickEventHandler(HandleClearAndSearch));

                ToolBarButton tbb1 = AddToolBarButton("tbbRefreshButton", m_IconPathRefresh, "Search Again");
                m_ToolBarButtonEvents.Add(tbb1, new ToolBarButtonClickEventHandler(HandleSearchAgain));
                return;
            }
            ToolBarButton tbbWizard = AddToolBarButton("tbbWizardButton", m_IconPathWizard, "Configuration Wizard");
            m_ToolBarButtonEvents.Add(tbbWizard, new ToolBarButtonClickEventHandler(HandleConfigurationWizard));

            ToolBarButton tbbClear = AddToolBarButton("tbbClearButton", m_IconPathClear, "Clear Device List and Search Again");
            m_ToolBarButtonEvents.Add(tbbClear, new ToolBarButtonClickEventHandler(HandleClearAndSearch));

            ToolBarButton tbb = AddToolBarButton("tbbRefreshButton", m_IconPathRefresh, "Search Again");
            m_ToolBarButtonEvents.Add(tbb, new ToolBarButtonClickEventHandler(HandleSearchAgain));

            tbb = AddToolBarButton("tbbAddButton", m_IconPathSearchNear, "Add IP Address to Favorite");
            m_ToolBarButtonEvents.Add(tbb, new ToolBarButtonClickEventHandler(HandleSearchIP));

            tbb = AddToolBarButton("tbbRangeButton", m_IconPathSearchFar, "Search for a Range of IP Addresses");
            m_ToolBarButtonEvents.Add(tbb, new ToolBarButtonClickEventHandler(HandleSearchRange));

            tbb = AddToolBarButton("tbbManualMappingButton", m_IconPathEki, "Manual Direct Mapping Virtual COM Port");
            // The manual mapping button is enabled only when SelnoviaWindowsUser reports the current
            // user as an administrator. The matching menu item has no such check.
            tbb.Enabled = SelbeVex.SelnoviaWindowsUser.AmIAdmin;
            m_ToolBarButtonEvents.Add(tbb, new ToolBarButtonClickEventHandler(HandleManuaDirectMapping));

        }

        protected virtual void AppendTreeView()
        {
            // The root goes in at top level, with a null parent, and the enabled group nodes go
            // under it. Every call passes the same key that was registered with AddImage just
            // above.
            m_TreeViewManager.AddImage(SelbeVex.SelnoviaString.GetLegalString(m_Node.Text), NodeIcon);
            m_TreeViewManager.UpdateImageList();
            m_TreeViewManager.AddNode(null, m_Node, SelbeVex.SelnoviaString.GetLegalString(m_Node.Text), false, false);
            if (m_MsgShowDevNode.Equals("1")) {
                m_TreeViewManager.AddNode(m_Node, m_SDNode, SelbeVex.SelnoviaString.GetLegalString(m_Node.Text), false, false);
            }
            if (m_MsgShowSWNode.Equals("1")) {
                m_TreeViewManager.AddNode(m_Node, m_SWNode, SelbeVex.SelnoviaString.GetLegalString(m_Node.Text), false, false);
            }
            if (m_MsgShowPSWNode.Equals("1")) {
                m_TreeViewManager.AddNode(m_Node, m_PSWNode, SelbeVex.SelnoviaString.GetLegalString(m_Node.Text), false, false);
            }
        }

        public virtual void OnToolBarButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            // Compares each recorded button by reference with the clicked one and calls every
            // match. A click on a button not added by this class has no effect here.
            IDictionaryEnumerator it = m_ToolBarButtonEvents.GetEnumerator();
            while (it.MoveNext())
            {
                if (e.Button == (ToolBarButton)it.Key)
                {
                    ToolBarButtonClickEventHandler handler = (ToolBarButtonClickEventHandler)it.Value;
                    handler(sender, e);
                }
            }
        }

        #region Event handlers

        protected virtual void HandleConfigurationWizard(object sender, System.EventArgs e)
        {
            // Modal, so the handler returns only after the wizard is closed.
            ConfigurationWizardForm frm = new ConfigurationWizardForm(m_AutomaticAnswerInstallation);
            frm.SetFormData(this, m_DeviceFavoriteManager);
            frm.ShowDialog();
        }

        private void ThreadClearAndSearch()
        {
            // Loops over a copy of the found list, so the list can be cleared afterwards without
            // disturbing the loop. Each device's type node and device node leave the tree before
            // the device is disposed.
            foreach (DeviceBase device in FoundDevices)
            {
                m_TreeViewManager.RemoveNodeSelf(device.TypeNode);
                m_TreeViewManager.RemoveNodeSelf(device.GetNode());
                
                device.Dispose();
            }
            m_FoundDevices.Clear();
            m_NodeToDevice.Clear();
            // When empty type nodes are shown, the group nodes keep their type children, and only
            // the device nodes removed above disappear.
            if (!m_ShowEmptyTypeNode)
            {
                if (m_MsgShowDevNode.Equals("1")) {
                    m_TreeViewManager.ClearNode(m_SDNode);
                }
                if (m_MsgShowSWNode.Equals("1")) {
                    m_TreeViewManager.ClearNode(m_SWNode);
                }
                if (m_MsgShowPSWNode.Equals("1")) {
                    m_TreeViewManager.ClearNode(m_PSWNode);
                }
            }

            // Removes the single top-level unknown-device node, found by its text.
            // HandleDeviceFound adds it back if an unsupported reply arrives again.
            TreeNode node = m_TreeViewManager.FindNodeByText(null, m_Message25);
            if (node != null)
            {
                m_TreeViewManager.RemoveNodeSelf(node);
            }

            Thread.Sleep(100);
            // After a 100 ms pause, the counts are refreshed and a new broadcast is sent.
            ManualDetect();
        }

        protected virtual void HandleClearAndSearch(object sender, System.EventArgs e)
		{
			// Refuses a repeat within m_ManualDetectionMinimumPeriod seconds and tells the user:
			// with a last search at 0 s and a click at 2 s, the box is shown and nothing runs. The
			// main panel is cleared on the UI thread, and the slow part runs on a new thread.
			TimeSpan ts = DateTime.Now.Subtract(m_LatestManualDetection);
			if (ts.TotalSeconds < m_ManualDetectionMinimumPeriod)
			{
                System.Windows.Forms.MessageBox.Show(m_Message5);
				return;
			}
			m_LatestManualDetection = DateTime.Now;

            m_MainPanel.Controls.Clear();
            Thread t = new Thread(new ThreadStart(ThreadClearAndSearch));
            t.Name = "ThreadClearAndSearch";
            t.Start();
        }

        protected virtual void HandleSearchAgain(object sender, System.EventArgs e)
		{
		    // Same throttle as HandleClearAndSearch but silent. The found list is kept, and only
		    // the unknown-device node is removed before detecting again.
		    TimeSpan ts = DateTime.Now.Subtract(m_LatestManualDetection);
            if (ts.TotalSeconds < m_ManualDetectionMinimumPeriod)
			{
				return;
			}

            TreeNode node = m_TreeViewManager.FindNodeByText(null, m_Message25);
			if (node != null)
			{
				m_TreeViewManager.RemoveNodeSelf(node);
			}

            m_LatestManualDetection = DateTime.Now;
			ManualDetect();
        }

		protected virtual void ShowAddSpecificIPForm() 
		{
			// Re-posts itself to the UI thread when needed, because the address dialog must be
			// shown there.
			if (m_MainForm.InvokeRequired)
			{
				m_MainForm.BeginInvoke(new NoArgsEventHandler(ShowAddSpecificIPForm));
				return;
            }

		    IPInputForm form = new IPInputForm();
			if (form.ShowDialog() == DialogResult.OK)
			{
				AddSpecificIP(form.IP);
                // The seeker starts at once. The address is queued only when it is not already a
                // favorite, and the device is moved into the favorites once it answers.
                if (m_DeviceFavoriteManager.ContainsDevice(form.IP))
                {
                    return;
                }
                m_AddToFavoriteAfterSearch.Add(form.IP);
			}
		}

		protected virtual void HandleSearchIP(object sender, System.EventArgs e)
		{
			ShowAddSpecificIPForm();
		}

		protected virtual void ThreadRangeSearch()
		{
			uint startAddress = m_StartAddress;
			uint endAddress = m_EndAddress;
			// diff is unsigned. If the end address is below the start, the subtraction wraps above
			// int.MaxValue and the first branch is taken. Its loop then ends at once because i
			// starts above endAddress, so only the closing wait and status update happen.
			uint diff = endAddress - startAddress;
			
			// This branch handles spans too large for an int progress maximum. It passes
			// int.MaxValue together with the one-based position, capped at int.MaxValue.
			if(diff > int.MaxValue)
			{
				for (uint i=startAddress; i<=endAddress; i++)
				{
					// The stop flag is read once per address, so a stop takes effect within one
					// 4-second wait. Only the latest seeker is disposed.
					if(m_StopRangeSearch)
					{
						if (m_AvtiveSeeker !=null)
						{
							m_AvtiveSeeker.Dispose();
						}
						return;
					}
			
					try
					{
                        uint networkOrderAddress = (uint)IPAddress.HostToNetworkOrder((int)i); // !! host to network conversion !!
                        // IPAddress(long) takes a network-order value, so host value 0xC0A8010A is
                        // turned back into 192.168.1.10.
                        IPAddress address = new IPAddress(networkOrderAddress);
                        int progressbarMaximum = (i-startAddress>int.MaxValue)?int.MaxValue:(int)(i-startAddress+1);
						m_IMainForm.UpdateProgressBar(this, new UpdateProgressBarEventArgs(int.MaxValue, 0, 1, progressbarMaximum));
						m_IMainForm.UpdateStatusBarMessage(this, new StringEventArgs(m_Message6.Replace("%IPAddress%", address.ToString())));
						// Each address gets its own seeker, whose replies go to HandleDeviceFound.
						// Addresses that are not yet favorites are queued, so a device that
						// answers is added to the favorites.
						AddSpecificIP(address);
                        if (m_DeviceFavoriteManager.ContainsDevice(address))
                        {
                            continue;
                        }
                        m_AddToFavoriteAfterSearch.Add(address);
					}
					catch(System.Exception e)
					{
						// A failure on one address is only logged, and the loop moves on after the
						// usual wait.
						SelnoviaLog.WriteLog(MsgLevel.Notify, e.Message);
					}
					// Four seconds per address, so a span of 254 addresses takes about 17 minutes
					// before the final wait.
					Thread.Sleep(4000);
				}
			}
			else
			{
				for (uint i=startAddress; i<=endAddress; i++)
				{
					if(m_StopRangeSearch)
					{
						if (m_AvtiveSeeker !=null)
						{
							m_AvtiveSeeker.Dispose();
						}
						return;
					}
			
					try
					{
                        uint networkOrderAddress = (uint)IPAddress.HostToNetworkOrder((int)i); // !! host to network conversion !!
						IPAddress address = new IPAddress(networkOrderAddress);
						m_IMainForm.UpdateProgressBar(this, new UpdateProgressBarEventArgs((int)(endAddress-startAddress)+1, 0, 1, (int)(i-startAddress)+1));
						m_IMainForm.UpdateStatusBarMessage(this, new StringEventArgs(m_Message6.Replace("%IPAddress%", address.ToString())));
						AddSpecificIP(address);
                        if (m_DeviceFavoriteManager.ContainsDevice(address))
                        {
                            continue;
                        }
                        m_AddToFavoriteAfterSearch.Add(address);
					}
					catch(System.Exception e)
					{
						SelnoviaLog.WriteLog(MsgLevel.Notify, e.Message);
					}
					Thread.Sleep(4000);
				}
			}
			
			// Replies that arrive during the 20-second wait are handled as usual. Afterwards the
			// bar is reset to 0 of 100 and the completion text is shown.
			Thread.Sleep(20000);
			m_IMainForm.UpdateProgressBar(this,new UpdateProgressBarEventArgs(100, 0, 1, 0));
			m_IMainForm.UpdateStatusBarMessage(this, new StringEventArgs(m_Message7));
		}

		protected virtual void HandleSearchRange(object sender, System.EventArgs e)
		{
            IPRangeInputForm form = new IPRangeInputForm();
			if (form.ShowDialog() == DialogResult.OK)
			{
                m_StartAddress = (uint)IPAddress.NetworkToHostOrder((int)SelnoviaNetUtil.IPAddressToAddress(form.StartIP));
				m_EndAddress = (uint)IPAddress.NetworkToHostOrder((int)SelnoviaNetUtil.IPAddressToAddress(form.EndIP));
				m_StopRangeSearch = false;
				Thread t = new Thread(new ThreadStart(ThreadRangeSearch));
                t.Name="RangeSearchThread";
				t.Start();
			}
		}

        protected virtual void ShowDirectManualMapForm()
        {
            // Re-posts itself to the UI thread when needed, then shows the direct mapping form
            // modally, owned by the main form.
            if (m_MainForm.InvokeRequired)
            {
                m_MainForm.BeginInvoke(new NoArgsEventHandler(ShowDirectManualMapForm));
                return;
            }

            JALBEBEXPortMapDirectManualForm frm = new JALBEBEXPortMapDirectManualForm(m_AutomaticAnswerInstallation);
            frm.SetFormData(this);
            frm.ShowDialog(m_MainForm);
        }

        protected virtual void HandleManuaDirectMapping(object sender, System.EventArgs e)
        {
            ShowDirectManualMapForm();
        }
        
		protected virtual void ShowStatisticsForm()
		{
			// Same UI-thread hop, but the statistics form is shown without blocking, so several
			// can be open at once.
			if (m_MainForm.InvokeRequired)
			{
				m_MainForm.BeginInvoke(new NoArgsEventHandler(ShowStatisticsForm));
				return;
            }

			DebugRuntimeStatisticsForm frm = new DebugRuntimeStatisticsForm();
			frm.SetFormData(this, m_DeviceFavoriteManager, m_TreeViewManager);
			frm.Show(m_MainForm);
		}

		protected virtual void OnToolBarButtonStatisticsClick(object sender, ToolBarButtonClickEventArgs e)
		{
			ShowStatisticsForm();
		}

        /// <summary>
        /// Same walk as IsInheriteFromDeviceBase: true for any class whose chain of bases reaches
        /// SelnoviaUserControlBase, false for that class itself, for object and for classes deriving
        /// directly from object.
        /// </summary>
        protected virtual bool IsInheriteFromSelnoviaUserControl(Type type)
        {
            if (type == null || type == typeof(object) || type.BaseType == typeof(object) || type == typeof(SelnoviaUserControlBase))
            {
                return false;
            }
            if (type.BaseType == typeof(SelnoviaUserControlBase))
            {
                return true;
            }
            return IsInheriteFromSelnoviaUserControl(type.BaseType);
        }

        /// <summary>
        /// Same walk with SelnoviaFormBase as the base being looked for.
        /// </summary>
        protected virtual bool IsInheriteFromSelnoviaForm(Type type)
        {
            if (type == null || type == typeof(object) || type.BaseType == typeof(object) || type == typeof(SelnoviaFormBase))
            {
                return false;
            }
            if (type.BaseType == typeof(SelnoviaFormBase))
            {
                return true;
            }
            return IsInheriteFromSelnoviaForm(type.BaseType);
        }

        /// <summary>
        /// Same walk with ConfigDataBaseForm. The dump handler uses it to pick the constructor that
        /// takes one argument.
        /// </summary>
        protected virtual bool IsInheriteFromConfigDataBaseForm(Type type)
        {
            if (type == null || type == typeof(object) || type.BaseType == typeof(object) || type == typeof(ObdaTia.ConfigDataBaseForm))
            {
                return false;
            }
            if (type.BaseType == typeof(ObdaTia.ConfigDataBaseForm))
            {
                return true;
            }
            return IsInheriteFromConfigDataBaseForm(type.BaseType);
        }

		/// <summary>
		/// Instantiates every form and user-control class found in the start-up folder's DLLs and
		/// EXEs, then the two firmware update handlers, so that each constructor runs. The objects
		/// are dropped right away. Assemblies with a different major or minor version are skipped
		/// as in InitThread.
		/// </summary>
		protected virtual void OnToolBarButtonDumpLanguageClick(object sender, System.EventArgs e)
		{
            // preload all assembly for plugin
            AppDomainSetup setting = new AppDomainSetup();
            setting.ApplicationBase = Application.StartupPath;
            setting.PrivateBinPath = Application.StartupPath;
            Evidence ev = AppDomain.CurrentDomain.Evidence;
            AppDomain.CreateDomain("MyDomain", ev, setting);
			
            Version mainVersion = AssemblyName.GetAssemblyName(Application.ExecutablePath).Version;

            String DevicPath = Application.StartupPath;
            SelnoviaLog.WriteLog(MsgLevel.Notify, m_Message1.Replace("%SearchPath%", DevicPath), ToString());

            DirectoryInfo directory = new DirectoryInfo(DevicPath);

            foreach (FileInfo file in directory.GetFiles("*.dll"))
            {
                Assembly ass = null;
                Type[] types = null;

                try
                {
                    ass = Assembly.LoadFrom(file.FullName );
                    
                    types = ass.GetTypes();

                    Version ver = ass.GetName().Version;

                    if (ver.Minor != mainVersion.Minor || ver.Major != mainVersion.Major)
                    {
                        SelnoviaLog.WriteLog(MsgLevel.Warning, m_Message2.Replace("%FileName%", file.FullName), ToString());
                        continue;
                    }                    
                }
                catch (ReflectionTypeLoadException ex)
                {
                    SelnoviaLog.LogException(ex, ToString());
                    continue;
                }
                catch (System.Exception ex)
                {
                    SelnoviaLog.WriteLog(MsgLevel.Error, ex.Message, ToString());
                    continue;
                }
                foreach (Type type in types) 
                {
                    if (IsInheriteFromSelnoviaUserControl(type) || IsInheriteFromSelnoviaForm(type))
                    {
                        try 
                        {
                            if (IsInheriteFromConfigDataBaseForm(type))
                            {
                                // ConfigDataBaseForm subclasses are built through a one-argument
                                // constructor. new object[1] holds a single null, so that argument
                                // is null.
                                ass.CreateInstance(type.ToString(), false, System.Reflection.BindingFlags.CreateInstance, null, new object[1], null, null);
                            }
                            else
                            {
                                // Other forms and controls use their parameterless constructor. A
                                // class that cannot be built is logged, and the loop goes on.
                                ass.CreateInstance(type.ToString());
                            }
                        }
                        catch (System.Exception ex)
                        {
                            SelnoviaLog.LogException(ex, ToString());
                        }
                    }
                }
            }


            // The same pass is repeated over executables, using the same version rule and the same
            // constructor choice.
            foreach (FileInfo file in directory.GetFiles("*.exe"))
            {
                Assembly ass = null;
                Type[] types = null;

                try
                {
                    ass = Assembly.LoadFrom(file.FullName );
                    types = ass.GetTypes();
                    Version ver = ass.GetName().Version;
                    if (ver.Minor != mainVersion.Minor || ver.Major != mainVersion.Major)
                    {
                        SelnoviaLog.WriteLog(MsgLevel.Warning, m_Message2.Replace("%FileName%", file.FullName), ToString());
                        continue;
                    }
                }
                catch (ReflectionTypeLoadException ex)
                {
                    SelnoviaLog.LogException(ex, ToString());
                    continue;
                }
                catch (System.Exception ex)
                {
                    SelnoviaLog.WriteLog(MsgLevel.Error, ex.Message, ToString());
                    continue;
                }
                foreach (Type type in types) 
                {
                    if (IsInheriteFromSelnoviaUserControl(type) || IsInheriteFromSelnoviaForm(type))
                    {
                        try 
                        {
                            if (IsInheriteFromConfigDataBaseForm(type))
                            {
                                ass.CreateInstance(type.ToString(), false, System.Reflection.BindingFlags.CreateInstance, null, new object[1], null, null);
                            }
                            else
                            {
                                ass.CreateInstance(type.ToString());
                            }
                        }
                        catch (System.Exception ex)
                        {
                            SelnoviaLog.LogException(ex, ToString());
                        }
                    }
                }
            }

            new FirmwareUpdateHandler();
            new FirmwareUpdateHandlerV2();
		}

		protected virtual void OnToolBarButtonDumpImageClick(object sender, System.EventArgs e)
		{
            // Acts only when the selected node maps to a found device. Type nodes, group nodes and
            // favorites are ignored.
            TreeNode hitNode = m_TreeViewManager.treeView.SelectedNode;
            if (hitNode == null)
                return;

			DeviceBase m_DeviceInstance = GetDeviceByNode(hitNode);
            if (m_DeviceInstance == null)
                return;

            m_DeviceInstance.DumpImage();
		}

        private void HandleMenuImportMapping(object sender, EventArgs e)
        {
            // Import is refused while the port manager reports a virtual port in use.
            if (m_LSPM.IsJalbebexPortUsed)
            {
                MessageBox.Show(m_MsgVcomWarning);
                return;               
            }

            OpenFileDialog dialog = new OpenFileDialog ();
			dialog.Filter = "All files (*.*)|*.*";
			dialog.Filter = dialog.Filter + "|Virtual COM Port Mapping File (*.cpm)|*.cpm";
			// FilterIndex is one-based, so 2 preselects the .cpm filter after "All files".
			dialog.FilterIndex = 2;

			if (dialog.ShowDialog() == DialogResult.Cancel) 
				return;
            m_MappingFileName = dialog.FileName;

            // Finds the item named miImportVCOM, which is only added outside lite mode; the first
            // match supplies the caption.
            MenuItem[] mis = m_MainMenu.MenuItems.Find("miImportVCOM", true);

            m_ProgressForm = new ProgressCountingForm();
            m_ProgressForm.Caption = mis[0].Text;
            m_ProgressForm.Info = m_Message10;
            // The form cannot be closed until the worker sets CanClose, which it does on each of
            // its return paths.
            m_ProgressForm.CanCancel = false;
            m_ProgressForm.CanClose = false;

            Thread importThread = new Thread(new ThreadStart(ThreadImportMapping));
            importThread.Name = "ThreadImportMapping";
            importThread.Start();

            // ShowDialog blocks this handler until the form is closed. Meanwhile the worker thread
            // reads m_MappingFileName and writes to m_ProgressForm.
            m_ProgressForm.ShowDialog(m_MainForm);

        }

        private void HandleMenuImportDevice(object sender, EventArgs e)
        {
            // The plug-in goes into the folder that InitThread loads from.
            string ManageFolder = Application.StartupPath + "\\" + ManageFolderName;
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "All files (*.*)|*.*";
            dialog.Filter = dialog.Filter + "|Device File (*.dll)|*.dll";
            dialog.FilterIndex = 2;

            if (dialog.ShowDialog() == DialogResult.Cancel)
                return;

            FileInfo fi = new FileInfo(dialog.FileName);
            try {
                // CopyTo does not overwrite. If a file with that name is already in the folder, it
                // throws, the SystemException catch absorbs it and no message appears. The copied
                // plugin is loaded only by the next InitThread, hence the restart prompt.
                fi.CopyTo(ManageFolder + "\\" + fi.Name);
                MessageBox.Show(m_Message31);
            } catch (System.SystemException) { }
        }

        void ThreadImportMapping()
        {
            // Waits five seconds before touching m_ProgressForm, which the UI thread opens modally
            // right after starting this thread.
            Thread.Sleep(5000);

            SelnoviaXmlDataNode data = new SelnoviaXmlDataNode();
            data.NodeName = "JALBEBEXUtility";				
            // XML is tried first and INI second, so either file style is accepted. Only when both
            // fail does the worker report the load error.
            if(!data.LoadFromXMLFile(m_MappingFileName))
            {
                if(!data.LoadFromINIFile(m_MappingFileName))
                {
                    m_ProgressForm.SetMessage(m_Message8);
                    m_ProgressForm.CanClose = true;
                    return;
                }
            }
			// Two section names are recognised, each with exactly one accepted version text. A
			// file with neither section skips the version test and goes straight to parsing.
			if(data.IsNodeExists(SelbeVex.SelnoviaString.GetLegalString("JALBEBEX COMPORT MAPPING")))
            {
                if (data[SelbeVex.SelnoviaString.GetLegalString("JALBEBEX COMPORT MAPPING")]["Version"].Text != "1.00")
                {
                    m_ProgressForm.SetMessage(m_Message9);
                    m_ProgressForm.CanClose = true;
                    return;
                }
            }
            else if (data.IsNodeExists(SelbeVex.SelnoviaString.GetLegalString("Virtual Com Port Mapping")))
            {
                if (data[SelbeVex.SelnoviaString.GetLegalString("Virtual Com Port Mapping")]["Version"].Text != "1.02")
                {
                    m_ProgressForm.SetMessage(m_Message9);
                    m_ProgressForm.CanClose = true;
                    return;
                }
            }

            bool bit = false;
            bool needReboot = false;
            int current = 0;
            StringBuilder sb = new StringBuilder();

            ArrayList portList = new ArrayList();
            portList.Clear();
            // Turns every child node whose name starts with COM into a HostComPortInfo, filling
            // missing settings from the device type's defaults.
            ParseNodesList(portList, data.ChildNodes);

            JALBEBEXPortImportForm frm = new JALBEBEXPortImportForm(m_AutomaticAnswerInstallation);
            frm.SetFormData(portList);
            // The import form receives the parsed list and is shown modally from this worker
            // thread. If the list is empty after the form closes, the import is reported as
            // cancelled.
            frm.ShowDialog();

            m_ProgressForm.UpdateProgressBar(0);
            // The bar spans the port count plus 2. With three ports, it runs from 0 to 5, shows 1
            // before the loop, 2 to 4 as each port starts, and 5 at the end.
            m_ProgressForm.ConfigProgressBar(portList.Count + 2, 0, 1, ProgressBarStyle.Continuous);
            m_ProgressForm.UpdateProgressBar(1);
            if (portList.Count > 0) {
                foreach (HostComPortInfo port in portList)
                {
                    current++;
                    sb.Remove(0, sb.Length);
                    sb.Append(m_MsgRestoreMessage);
                    sb.Replace("%Current%", current.ToString());
                    sb.Replace("%Total%", portList.Count.ToString());
                    m_ProgressForm.SetMessage(sb.ToString());
                    m_ProgressForm.UpdateProgressBar(1 + current);

                    // A free COM number gets a new mapping. An index that is already taken has its
                    // existing mapping overwritten through the port enumerator.
                    if (m_LSPM.IsComPortFree(port.PortIndex))
                    {
                        SelnoviaInstallDriver idr = null;
                        // With automatic answering on, an SelnoviaInstallDriver runs for the duration
                        // of MapComPort and is stopped right after.
                        if (m_AutomaticAnswerInstallation)
                        {
                            idr = new SelnoviaInstallDriver();
                            idr.Start();
                        }
                        // bit is passed by reference, and MapComPort can set it to ask for a
                        // reboot. Its value is folded into needReboot after each port that
                        // succeeds.
                        bool result = m_LSPM.MapComPort(port, ref bit);
                        if (m_AutomaticAnswerInstallation)
                        {
                            idr.Stop();
                        }
                        // A failed port shows the failure text and the loop moves on. The
                        // remaining ports are still processed, and later messages overwrite the
                        // failure text.
                        if (!result)
                        {
                            m_ProgressForm.SetMessage(m_Message12);
                            continue;
                        }
                    }
                    else
                    {
                        HostComPortEnumerator portEnumerator = m_LSPM.GetComPortEnumerator();
                        foreach (HostComPortInfo p in portEnumerator)
                        {
                            if (p.PortIndex == port.PortIndex)
                            {
                                break;
                            }
                        }
                        if (!portEnumerator.UpdateJALBEBEXComPort(port))
                        {
                            m_ProgressForm.SetMessage(m_Message13);
                            continue;
                        }
                    }
                    needReboot |= bit;
                    Thread.Sleep(100);
                }
			
                // The reboot hint appears when any successful port asked for one. After a
                // two-second pause, the port manager reloads its state and the completion text
                // replaces the hint.
                if(needReboot)
                {
                    m_ProgressForm.SetMessage(m_Message14);
                }
                Thread.Sleep(2000);
                m_LSPM.Reload();
                m_ProgressForm.SetMessage(m_Message15);
            } else {
                m_ProgressForm.SetMessage(m_Message32);
            }
            m_ProgressForm.UpdateProgressBar(portList.Count + 2);
            m_ProgressForm.CanClose = true;
        }

		private void HandleMenuExportMapping(object sender, EventArgs e)
		{
            // Same filter layout as import, so index 2 preselects .cpm. Export runs on its own
            // thread with no progress form.
            SaveFileDialog dialog = new SaveFileDialog();
			dialog.Filter = "All files (*.*)|*.*";
			dialog.Filter = dialog.Filter + "|Virtual COM Port Mapping File (*.cpm)|*.cpm";
			dialog.FilterIndex = 2;

			if (dialog.ShowDialog() == DialogResult.Cancel) 
				return;
            m_MappingFileName = dialog.FileName;

			Thread exportThread = new Thread(new ThreadStart (ThreadExportMapping));
			exportThread.Name = "ThreadExportMapping";
			exportThread.Start();
		}

        private void ParseNodesList(ArrayList portList, ArrayList xmlNodeList)
        {
            // The values below are the starting point for the first port. For a model that matches
            // a loaded type, each timing and serial setting is taken from the node when present,
            // using that type's default as the GetUInt32 fallback, and from the type's default
            // when absent.
            DeviceBase deviceType = null;
            int comIndex = 0;
            int port = 0;
            ushort model = 0;
            string addr1 = string.Empty;
            string addr2 = string.Empty;
            uint autoConnect = 1;
            uint vcomType = 0;
            MACAddress mac1 = new MACAddress();
            MACAddress mac2 = new MACAddress();
            uint tcpDatagramRecvTimeout = 3000;
            uint connDelay = 0;
            uint connTimeout = 6000;
            uint initDelay = 2;
            uint closeDelay = 0;
            uint baudrate = 9600;
            uint parity = 0;
            uint databits = 8;
            uint stopbit = 0;
            uint flowctrl = 0;
            uint ignorePurge = 0;

            foreach (SelbeVex.SelnoviaDataNode node in xmlNodeList)
            {
                // Only child nodes whose name starts with COM describe a port. Anything else, such
                // as the version section, is skipped.
                if (node.NodeName.StartsWith("COM"))
                {
                    try
                    {
                        string comName = node.NodeName;
                        // A node named COM12 gives comIndex = 12. A name like COMX makes int.Parse throw
                        // FormatException, which shows the parse error for that node and skips it.
                        comIndex = int.Parse(comName.Remove(comName.IndexOf("COM"), 3));
                        port = int.Parse(node["Port"].Text);
                        // A missing Addr1 means the older layout, where the address is stored
                        // under "IP Address" and run through IPAddress.Parse. A malformed address
                        // also ends in the FormatException path.
                        if (node["Addr1"].Text == null)
                        {
                            IPAddress dstIP1 = IPAddress.Parse(node[SelbeVex.SelnoviaString.GetLegalString("IP Address")].Text);
                            addr1 = dstIP1.ToString();
                        }
                        else
                        {
                            addr1 = node["Addr1"].Text.ToString();
                        }
                        if (node["Addr2"].Text == null)
                        {
                            if (node[SelbeVex.SelnoviaString.GetLegalString("IP2 Address")].Text != null)
                            {
                                IPAddress dstIP2 = IPAddress.Parse(node[SelbeVex.SelnoviaString.GetLegalString("IP2 Address")].Text);
                                addr2 = dstIP2.ToString();
                            }
                            else
                            {
                                addr2 = string.Empty;
                            }
                        }
                        else
                        {
                            addr2 = node["Addr2"].Text.ToString();
                        }
                        // MAC addresses are optional. A missing node gives an empty MACAddress,
                        // and a failed TryParse is not reported.
                        if (node.IsNodeExists("Mac1"))
                            MACAddress.TryParse(node["Mac1"].Text, out mac1);
                        else
                            mac1 = new MACAddress();
                        if (node.IsNodeExists("Mac2"))
                            MACAddress.TryParse(node["Mac2"].Text, out mac2);
                        else
                            mac2 = new MACAddress();
                        // Model is stored as hexadecimal: "1234" parses to 0x1234, which export
                        // writes back with the X4 format.
                        model = ushort.Parse(node["Model"].Text, System.Globalization.NumberStyles.AllowHexSpecifier);
                        // Any nonzero AutoReconn value is normalised to 1, and 0 stays 0.
                        if (uint.Parse(node["AutoReconn"].Text) == 0)
                            autoConnect = 0;
                        else
                            autoConnect = 1;
                        if (node.IsNodeExists("VComType"))
                            vcomType = node["VComType"].GetUInt32(0);
                        else
                            vcomType = 0;
                        if (node.IsNodeExists("IgnorePurge"))
                            ignorePurge = node["IgnorePurge"].GetUInt32(0);
                        else
                            ignorePurge = 0;
                    }
                    catch (SystemException e) when (e is FormatException || e is ArgumentException || e is OverflowException)
                    {
                        System.Windows.Forms.MessageBox.Show(m_Message11.Replace("%NodeName%", node.NodeName));
                        SelnoviaLog.LogException(e, ToString());
                        continue;
                    }
                    // Looks the model up in the old table first and then the new one, ignoring the
                    // configuration port.
                    deviceType = GetTypeByID(model);

                    if (deviceType != null)
                    {
                        if (node.IsNodeExists("TcpRecvTimeout"))
                            tcpDatagramRecvTimeout = node["TcpRecvTimeout"].GetUInt32(deviceType.TcpRecvTimeout);
                        else
                            tcpDatagramRecvTimeout = deviceType.TcpRecvTimeout;
                        if (node.IsNodeExists("ConnDelay"))
                            connDelay = node["ConnDelay"].GetUInt32(deviceType.ConnDelay);
                        else
                            connDelay = deviceType.ConnDelay;
                        if (node.IsNodeExists("ConnTimeout"))
                            connTimeout = node["ConnTimeout"].GetUInt32(deviceType.ConnTimeout);
                        else
                            connTimeout = deviceType.ConnTimeout;
                        if (node.IsNodeExists("InitDelay"))
                            initDelay = node["InitDelay"].GetUInt32(deviceType.InitDelay);
                        else
                            initDelay = deviceType.InitDelay;
                        if (node.IsNodeExists("CloseDelay"))
                            closeDelay = node["CloseDelay"].GetUInt32(deviceType.CloseDelay);
                        else
                            closeDelay = deviceType.CloseDelay;
                        if (node.IsNodeExists("BaudRate"))
                            baudrate = node["BaudRate"].GetUInt32(deviceType.DefBaudrate);
                        else
                            baudrate = deviceType.DefBaudrate;
                        if (node.IsNodeExists("Parity"))
                            parity = node["Parity"].GetUInt32(deviceType.DefParity);
                        else
                            parity = deviceType.DefParity;
                        if (node.IsNodeExists("DataBits"))
                            databits = node["DataBits"].GetUInt32(deviceType.DefDataBits);
                        else
                            databits = deviceType.DefDataBits;
                        if (node.IsNodeExists("StopBits"))
                            stopbit = node["StopBits"].GetUInt32(deviceType.DefStopBits);
                        else
                            stopbit = deviceType.DefStopBits;
                        if (node.IsNodeExists("FlowControl"))
                            flowctrl = node["FlowControl"].GetUInt32(deviceType.DefFlowControl);
                        else
                            flowctrl = deviceType.DefFlowControl;
                    }

                    string portName = "COM" + comIndex.ToString();
                    // The port index is the number from the node name, so COM12 maps to index 12
                    // whatever order the entries have in the file.
                    SelbeVex.HostComPortInfo comportinfo = new SelbeVex.HostComPortInfo(portName, (uint)comIndex);
                    comportinfo.Port=(uint)port;
                    comportinfo.Addr1=addr1;
                    comportinfo.Addr2=addr2;
                    comportinfo.Mac1=mac1;
                    comportinfo.Mac2=mac2;
                    comportinfo.Model= (uint)model;
                    comportinfo.AutoConnect = autoConnect;
                    comportinfo.Mode=vcomType;
                    comportinfo.TcpRecvTimeout=tcpDatagramRecvTimeout;
                    comportinfo.ConnDelay=connDelay;
                    comportinfo.ConnTimeout=connTimeout;
                    comportinfo.InitDelay=initDelay;
                    comportinfo.CloseDelay=closeDelay;
                    comportinfo.BaudRate=baudrate;
                    comportinfo.Parity=parity;
                    comportinfo.DataBits=databits;
                    comportinfo.StopBits=stopbit;
                    comportinfo.FlowControl=flowctrl;
                    comportinfo.IgnorePurge = ignorePurge;
                    portList.Add(comportinfo);
                }
            }
         }

		private void ThreadExportMapping()
		{
            SelnoviaXmlDataNode data = new SelnoviaXmlDataNode();
            data.NodeName = "JALBEBEXUtiltiy";
            // The section name and version written here are the ones ThreadImportMapping accepts,
            // so an exported file can be imported again.
            data[SelbeVex.SelnoviaString.GetLegalString("Virtual Com Port Mapping")]["Version"].Text = "1.02";
            ArrayList portList = new ArrayList();
            portList.Clear();
            JALBEBEXPortExportForm portFrm = new JALBEBEXPortExportForm(m_AutomaticAnswerInstallation);
            portFrm.SetFormData(portList);
            // The export form fills portList with the ports to save. An empty list after the form
            // closes counts as a cancel, and no file is written.
            portFrm.ShowDialog();

            if (portList.Count <= 0)
            {
                MessageBox.Show(m_Message33);
                return;
            }

			foreach(HostComPortInfo hostPort in portList)
			{
				// Only the virtual ports this utility manages are exported, each as a child node
				// named after its port, such as COM12.
				if(hostPort.IsEDGVComPort)
				{
					SelbeVex.SelnoviaDataNode node = data[hostPort.PortName];
					node["Model"].Text = hostPort.Model.ToString("X4");
					node["Mac1"].Text = hostPort.Mac1.ToString();
					node["Mac2"].Text = hostPort.Mac2.ToString();
					node["Addr1"].Text = hostPort.Addr1;
					node["Addr2"].Text = hostPort.Addr2;
					node["Port"].Text = hostPort.Port.ToString();
					node["AutoReconn"].Text = hostPort.AutoConnect.ToString();
                    // Extension settings are written only when ValidExtention1 holds. On import,
                    // every missing setting falls back to the device type's defaults.
                    if (hostPort.ValidExtention1)
                    {
                        node["VComType"].Text = hostPort.Mode.ToString();
                        node["TcpRecvTimeout"].Text = hostPort.TcpRecvTimeout.ToString();
                        node["ConnDelay"].Text = hostPort.ConnDelay.ToString();
                        node["ConnTimeout"].Text = hostPort.ConnTimeout.ToString();
                        node["InitDelay"].Text = hostPort.InitDelay.ToString();
                        node["CloseDelay"].Text = hostPort.CloseDelay.ToString();
                        node["BaudRate"].Text = hostPort.BaudRate.ToString();
                        node["Parity"].Text = hostPort.Parity.ToString();
                        node["DataBits"].Text = hostPort.DataBits.ToString();
                        node["StopBits"].Text = hostPort.StopBits.ToString();
                        node["FlowControl"].Text = hostPort.FlowControl.ToString();
                        node["IgnorePurge"].Text = hostPort.IgnorePurge.ToString();
                    }
                }
			}
			
			// The success or failure box is shown from this worker thread once the save returns.
			if(data.SaveToXMLFile(m_MappingFileName))
			{
				MessageBox.Show(m_Message16);
			}
			else
			{
				MessageBox.Show(m_Message17);
			}
		}

        private void HandleMenuSimpleSerialTest(object sender, System.EventArgs e)
        {
            ElteRa.SimpleSerialTestForm SimpleSerialTestForm = new ElteRa.SimpleSerialTestForm();
            SimpleSerialTestForm.ShowDialog();
        }
		#endregion

		private static bool IsGroupingMethodString(string str, GroupingMethod gm)
		{
            // Exact, case-sensitive comparison with the enum name: "ByType" matches, but "bytype"
            // or null does not.
            if (str != null && str.CompareTo(gm.ToString()) == 0)
            {
				return true;
            }
			return false;
		}

		public static GroupingMethod GetGroupingFromString(string str, GroupingMethod defaultMethod)
		{
			// Returns the first enum value whose name equals the string, or defaultMethod for
			// anything else, including null.
			if (IsGroupingMethodString(str, GroupingMethod.None))
            {
				return GroupingMethod.None;
            }
            if (IsGroupingMethodString(str, GroupingMethod.ByType))
            {
                return GroupingMethod.ByType;
            }
            if (IsGroupingMethodString(str, GroupingMethod.ByIPAddress))
            {
                return GroupingMethod.ByIPAddress;
            }
            if (IsGroupingMethodString(str, GroupingMethod.BySubDomain))
            {
                return GroupingMethod.BySubDomain;
            }
            if (IsGroupingMethodString(str, GroupingMethod.ByCustomized))
            {
                return GroupingMethod.ByCustomized;
            }
			return defaultMethod;
		}

        public virtual DeviceBase GetDeviceByNodeId(uint NodeIdHigh, uint NodeIdLow)
        {
            // Searches a snapshot of the found list and returns the first device that claims the
            // node ID, or null. Favorites are not searched.
            foreach (DeviceBase device in FoundDevices)
            {
                if (device.ContainNodeId(NodeIdHigh, NodeIdLow))
                {
                    return device;
                }
            }
            return null;
        }

        public virtual DeviceBase GetDeviceByMac(MACAddress mac)
        {
            // Same search keyed by MAC address; favorites are not included.
            foreach (DeviceBase device in FoundDevices)
            {
                if (device.ContainMac(mac))
                {
                    return device;
                }
            }
            return null;
        }

        public virtual bool ContainsDevice(UInt32 NodeIdHigh, UInt32 NodeIdLow)
        {
            // Unlike GetDeviceByNodeId, this also counts favorites, so a device known only as a
            // favorite returns true.
            foreach (DeviceBase device in FoundDevices)
            {
                if (device.ContainNodeId(NodeIdHigh, NodeIdLow))
                {
                    return true;
                }
            }
            return m_DeviceFavoriteManager.ContainsDevice(NodeIdHigh, NodeIdLow);
        }

        public virtual DeviceBase CreateDeviceInstanceByConfigData(int configServerPort, ConfigDataBase configData, System.Net.IPAddress bindingIP)
        {        
            // Chooses the prototype from the reply's type and port, then lets it build a fresh
            // instance that remembers the local address the reply came in on. It returns null when
            // no prototype fits.
            DeviceBase foundType = GetTypeByConfigData(configServerPort, configData);

            if (foundType != null)
            {
                DeviceBase d = foundType.FactoryMethod();
                d.BindingIP = bindingIP;

                return d;
            }
            return null;
        }

        public virtual DeviceBase CreateDeviceInstanceByType(int configServerPort, System.UInt16 deviceTypeID, System.Net.IPAddress bindingIP)
        {
            // Same as above, but the prototype is chosen by type ID and port through GetTypeByID.
            DeviceBase foundType = GetTypeByID(configServerPort, deviceTypeID);

            if (foundType != null)
            {
                DeviceBase d = foundType.FactoryMethod();
                d.BindingIP = bindingIP;

                return d;
            }
            return null;
        }

        public virtual ContextMenu GetContextMenuByNode(TreeNode hitNode)
        {
            // Checks run from most to least specific. The root node gets no menu; a found device's
            // node makes it the active device and returns its own menu. Type nodes, favorites and
            // port-manager nodes follow, and any other node gets null.
            if (hitNode == m_Node)
            {
                return null;
            }
            if (m_NodeToDevice.ContainsKey((hitNode)))
            {
                
                m_ActiveDevice = GetDeviceByNode(hitNode);
                                
                return m_ActiveDevice.PopMenu;
            }

            if (m_NodeToType.ContainsKey(hitNode))
            {
                if (!SelnoviaWork.GetInstance().LiteMode)
                {
                    DeviceBase dev = GetTypeByNode(hitNode);
                    m_ActiveDevice = dev;
                    // In lite mode, type nodes get no menu. Outside lite mode, the prototype still
                    // becomes the active device, but unmanaged switches and group 2 types get no
                    // menu.
                    if (!dev.IsUnmanagedSwitch && dev.DeviceGroup != 2) {
                        return dev.TypePopMenu;
                    }
                }
                return null;
            }

            if (m_DeviceFavoriteManager.ContainsNode(hitNode))
            {
                return m_DeviceFavoriteManager.GetContextMenuByNode(hitNode);
            }
            if (m_LSPM.ContainsNode(hitNode))
            {
                return m_LSPM.GetContextMenuByNode(hitNode);
            }
            return null;
        }

        public virtual Control GetFormByNode(TreeNode hitNode)
        {
            // The root and the group nodes all show the shared architecture picture. A type node
            // defers to its prototype, a device node to its device, and then favorites and the
            // port manager are asked.
            if (hitNode == m_Node || hitNode == m_SWNode || hitNode == m_SDNode || hitNode == m_PSWNode)
            {
                return Form;
            }
            DeviceBase typeDevice = GetTypeByNode(hitNode);
            if (typeDevice != null)
            {
                return typeDevice.GetFormByNode(hitNode);
            }
            foreach(DeviceBase device in FoundDevices)
            {
                if (device.ContainsNode(hitNode))
                {
                    return device.GetFormByNode(hitNode);
                }
            }
            if (m_DeviceFavoriteManager.ContainsNode(hitNode))
            {
                return m_DeviceFavoriteManager.GetFormByNode(hitNode);
            }
            if (m_LSPM.ContainsNode(hitNode))
            {
                return m_LSPM.GetFormByNode(hitNode);
            }
            return null;
        }

        public virtual DeviceBase GetDeviceByNode(TreeNode node)
        {
            // The Hashtable indexer returns null for an unknown key, so any node that is not a
            // found device's node yields null.
            DeviceBase device = (DeviceBase)m_NodeToDevice[node];
            return device;
        }

        public virtual bool IsDeviceTypeSupport(int configServerPort, ushort deviceType)
        {
            // Only port 5048 selects the old table; any other port is checked against the new
            // table.
            if (configServerPort == OldConfigServerPort)
            {
                return m_SupportDeviceTypeOld.ContainsKey(deviceType);
            }
            else
            {
                return m_SupportDeviceTypeNew.ContainsKey(deviceType);
            }
        }

        public virtual DeviceBase GetTypeByNode(TreeNode node)
        {
            DeviceBase typeDevice = (DeviceBase)m_NodeToType[node];
            return typeDevice;
        }

        public virtual string GetTypeNameByID(ushort TypeID)
        {
            // The new table is searched first. Missing keys come back as null, so the method
            // returns the name from whichever table has the ID, or null.
            DeviceBase deviceType = m_SupportDeviceTypeNew[TypeID] as DeviceBase;
            if (deviceType != null)
                return deviceType.DeviceTypeName;
            deviceType = m_SupportDeviceTypeOld[TypeID] as DeviceBase;
            if (deviceType != null)
                return deviceType.DeviceTypeName;
            else
                return null;
        }

        public virtual DeviceBase GetTypeByName(string deviceName)
        {
            // Exact name match, new table first, returning the first prototype whose name is
            // equal.
            foreach (DeviceBase deviceType in m_SupportDeviceTypeNew.Values)
            {
                if (deviceType.DeviceTypeName == deviceName)
                {
                    return deviceType;
                }
            }
            foreach (DeviceBase deviceType in m_SupportDeviceTypeOld.Values)
            {
                if (deviceType.DeviceTypeName == deviceName)
                {
                    return deviceType;
                }
            }
            return null;
        }

        public virtual DeviceBase GetTypeByConfigData(int configServerPort, ConfigDataBase configData)
        {
            // The first two checks need both the table entry and its port to match. If neither
            // does, the message version picks a table: a reply from port 5058 whose type is only
            // in the old table returns that old prototype with MessageVersion 0x0100, but with
            // 0x0110 the new table is tried and null comes back.
            DeviceBase deviceType = (DeviceBase)m_SupportDeviceTypeOld[configData.DeviceType];
            if (deviceType != null && deviceType.ConfigServerPort == configServerPort)
            {
                return deviceType;
            }
            deviceType = (DeviceBase)m_SupportDeviceTypeNew[configData.DeviceType];
            if (deviceType != null && deviceType.ConfigServerPort == configServerPort)
            {
                return deviceType;
            }
            if (configData.MessageVersion > 0x0100)
            {
                deviceType = (DeviceBase)m_SupportDeviceTypeNew[configData.DeviceType];
                if (deviceType != null)
                {
                    return deviceType;
                }

            }
            else
            {
                deviceType = (DeviceBase)m_SupportDeviceTypeOld[configData.DeviceType];
                if (deviceType != null)
                {
                    return deviceType;
                }
            }
            return null;
        }

        public virtual DeviceBase GetTypeByID(int configServerPort, UInt16 typeID)
        {
            // A type found in the old table is returned only if its port matches. Otherwise, the
            // new-table entry is returned whether or not its port matches, or null when the ID is
            // in neither table.
            DeviceBase deviceType = (DeviceBase)m_SupportDeviceTypeOld[typeID];
            if (deviceType != null && deviceType.ConfigServerPort == configServerPort)
            {
                return deviceType;
            }

            deviceType = (DeviceBase)m_SupportDeviceTypeNew[typeID];
            if (deviceType != null && deviceType.ConfigServerPort == configServerPort)
            {
                return deviceType;
            }
            return deviceType;
        }

        public virtual DeviceBase GetTypeByID(UInt16 typeID)
        {
            // Ignores ports entirely and prefers the old table when an ID is in both.
            DeviceBase deviceType = null;
            deviceType = (DeviceBase)m_SupportDeviceTypeOld[typeID];
            if(deviceType != null)
            {
                return deviceType;
            }
            deviceType = (DeviceBase)m_SupportDeviceTypeNew[typeID];
            if(deviceType != null)
            {
                return deviceType;
            }
            return null;
        }

        protected virtual void HandleDeviceFound(ref byte[] replyData, IPEndPoint remoteIPEP, IPAddress bindIP)
        {
            DeviceBase device = null;
            // lock(this) serialises replies from the detector and from every seeker, so the
            // duplicate checks and the insertion into m_FindingDevices happen as one step. The
            // slower InitDevice call runs only after the lock is released.
            lock (this)
            {
                ConfigDataBase d = new ConfigDataBase();
                // A reply that ParseDataBlob rejects with -1 is ignored without a log entry.
                if (d.ParseDataBlob(replyData, 0) == -1)
                {
                    return;
                }

                if (!IsDeviceTypeSupport(remoteIPEP.Port, d.DeviceType))
                {
                    SelnoviaLog.WriteLog(MsgLevel.Error, m_Message18.Replace("%DeviceType%", d.DeviceType.ToString("X")), ToString());
                    // Unsupported types from the old port are only logged. From any other port,
                    // they also add one top-level unknown-device node when that node is enabled
                    // and not already present.
                    if (remoteIPEP.Port != OldConfigServerPort)
                    {
                        if (m_TreeViewManager.FindNodeByText(null, m_Message25) == null)
                        {
                            if (m_MsgShowUnknowNode.Equals("1")) {
                                TreeNode newNode = new TreeNode(m_Message25);
                                m_TreeViewManager.AddNode(null, newNode, null, false, false);
                            }
                        }
                    }
                    return;
                }

                // Message versions above 0x0120 are refused: 0x0121 is logged and adds the
                // unknown-device node, while 0x0120 goes on.
                if (d.MessageVersion > 0x0120)
                {
                    SelnoviaLog.WriteLog(MsgLevel.Error, m_Message26.Replace("%DeviceType%", d.DeviceType.ToString("X")), ToString());
                    if (m_TreeViewManager.FindNodeByText(null, m_Message25) == null)
                    {
                        TreeNode newNode = new TreeNode(m_Message25);
                        m_TreeViewManager.AddNode(null, newNode, null, false, false);
                    }
                    return;
                }

                // A reply from a favorite creates nothing new. An offline favorite is asked to
                // refresh its data, and the group counts are rebuilt.
                if (m_DeviceFavoriteManager.ContainsDevice(d.NodeIdHigh, d.NodeIdLow))
                {
                    device = m_DeviceFavoriteManager.GetDeviceByNodeId(d.NodeIdHigh, d.NodeIdLow);                    
                    
                    if (device.Status == EnumStatus.Offline)
                    {
                        device.HandleContextMenuRefreshData(this, EventArgs.Empty);
                    }
                    // With no grouping, devices sit directly under a group node, so its direct
                    // child count is used. Otherwise the tree manager's total count is used,
                    // because devices sit one level lower, under type nodes.
                    if (m_FoundGrouping == GroupingMethod.None)
                    {
                        if (m_MsgShowSWNode.Equals("1")) {
                            m_TreeViewManager.SetNodeText(m_SWNode, m_Message27.Replace("%Count%", m_SWNode.GetNodeCount(false).ToString()));
                        }
                        if (m_MsgShowDevNode.Equals("1")) {
                            m_TreeViewManager.SetNodeText(m_SDNode, m_Message28.Replace("%Count%", this.m_SDNode.GetNodeCount(false).ToString()));
                        }
                        if (m_MsgShowPSWNode.Equals("1")) {
                            m_TreeViewManager.SetNodeText(m_PSWNode, m_Message29.Replace("%Count%", m_PSWNode.GetNodeCount(false).ToString()));
                        }
                    }
                    else
                    {
                        if (m_MsgShowSWNode.Equals("1")) {
                            m_TreeViewManager.SetNodeText(m_SWNode, m_Message27.Replace("%Count%", m_TreeViewManager.GetChildTotalCount(m_SWNode).ToString()));
                        }
                        if (m_MsgShowDevNode.Equals("1")) {
                            m_TreeViewManager.SetNodeText(m_SDNode, m_Message28.Replace("%Count%", m_TreeViewManager.GetChildTotalCount(this.m_SDNode).ToString()));
                        }
                        if (m_MsgShowPSWNode.Equals("1")) {
                            m_TreeViewManager.SetNodeText(m_PSWNode, m_Message29.Replace("%Count%", m_TreeViewManager.GetChildTotalCount(m_PSWNode).ToString()));
                        }
                    }
                    return;
                }

                // A queued address whose device is already in the found list, but not yet a
                // favorite, is moved to the favorites now through the device's own add-to-favorite
                // handler.
                if (m_AddToFavoriteAfterSearch.Contains(remoteIPEP.Address) && !m_DeviceFavoriteManager.ContainsDevice(d.NodeIdHigh, d.NodeIdLow) && this.ContainsDevice(d.NodeIdHigh, d.NodeIdLow))
                {
                    m_AddToFavoriteAfterSearch.Remove(remoteIPEP.Address);
                    device = GetDeviceByNodeId(d.NodeIdHigh, d.NodeIdLow);
                    device.HandleContextMenuAddFavorite(device, EventArgs.Empty);
                    return;
                }
                if (m_AddToFavoriteAfterSearch.Contains(remoteIPEP.Address) && m_DeviceFavoriteManager.ContainsDevice(d.NodeIdHigh, d.NodeIdLow))
                {
                    m_AddToFavoriteAfterSearch.Remove(remoteIPEP.Address);
                }

                // For a device that is already known, the only update is recording the first IPv6
                // source address seen for it.
                if (m_DeviceFavoriteManager.ContainsDevice(d.NodeIdHigh, d.NodeIdLow) || this.ContainsDevice(d.NodeIdHigh, d.NodeIdLow))
                {
                    if (remoteIPEP.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6)
                    {
                        foreach (DeviceBase Device in this.FoundDevices)
                        {
                            if (Device.ContainNodeId(d.NodeIdHigh, d.NodeIdLow)==true)
                            {
                                if (Device.WebV6IP == null)
                                {
                                    Device.WebV6IP = remoteIPEP.Address;
                                }
                            }
                        }
                    }                    
                    return;
                }

                // The loop runs over a copy because HandleDeviceInitialComplete removes entries
                // from the list on other threads.
                foreach (ConfigDataBase devConfigData in (ArrayList)this.m_FindingDevices.Clone())
                {
                    if (devConfigData.NodeIdHigh == d.NodeIdHigh && devConfigData.NodeIdLow == d.NodeIdLow)
                    {
                        // The device is in initial process. 
                        return;
                    }
                }
                // Recorded before the instance is created, so a second reply in the meantime is
                // dropped by the check above.
                m_FindingDevices.Add(d);

                device = CreateDeviceInstanceByConfigData(remoteIPEP.Port, d, bindIP);
                
                // No prototype fits the type and port, so the pending entry is withdrawn and a
                // later reply may try again.
                if (device == null)
                {
                    SelnoviaLog.WriteLog(MsgLevel.Error, m_Message19.Replace("%DeviceType%", d.DeviceType.ToString("X4")), ToString());
                    m_FindingDevices.Remove(d);                    
                    return;
                }

                // Completion arrives through HandleDeviceInitialComplete, which moves the device
                // into the found list or disposes it.
                device.InitialComplete += this.HandleDeviceInitialComplete;

                // Marks whether the device was reached through a user-given address or through
                // detection.
                if (m_AddToFavoriteAfterSearch.Contains(remoteIPEP.Address))
                {
                    device.CreatedBy = CreationFlag.ByUserSpecifyIP;
                }
                else
                {
                    device.CreatedBy = CreationFlag.ByManualDetection;
                }
            }

            if (device != null)
            {
                // Runs outside the lock, so a slow initialization does not hold up other replies.
                device.InitDevice(m_MainForm, replyData, remoteIPEP, bindIP, m_TreeViewManager, null, m_DataNode.Root);
            }

            // Raised only for a newly created instance, because every other path has already
            // returned inside the lock.
            OnDeviceFound();
        }

        protected virtual void HandleDeviceInitialComplete(object sender, ResultEventArgs e) 
        {
            DeviceBase newDevice = sender as DeviceBase;

            // The pending entry is removed whatever the result, so a later reply from the same
            // device can create a new instance.
            lock(this)
            {
                foreach(ConfigDataBase devConfigData in (ArrayList)this.m_FindingDevices.Clone())
                {
                    if (devConfigData.NodeIdHigh == newDevice.NodeIdHigh && devConfigData.NodeIdLow == newDevice.NodeIdLow)
                    {
                        m_FindingDevices.Remove(devConfigData);
                    }
                }
            }

            // A failed initialization disposes the instance. The device can reappear with its next
            // reply.
            if (!e.Result)
            {
                newDevice.Dispose();
				return;
            }

            lock(m_FoundDevicesListLock)
            {
                // A second instance of the same device can exist if a reply arrived between its
                // removal from m_FindingDevices above and its addition below; whichever instance
                // finishes later is disposed here, as is one that became a favorite in the
                // meantime.
                if(m_DeviceFavoriteManager.ContainsDevice(newDevice.NodeIdHigh, newDevice.NodeIdLow) || this.ContainsDevice(newDevice.NodeIdHigh, newDevice.NodeIdLow))
                {
                    newDevice.Dispose();
                    return;
                }

                try
                {
                    // Loops over a copy of the queued addresses. A device that owns one of them
                    // goes straight to the favorites and is never added to the found list.
                    ArrayList foundIPBackup = (ArrayList)m_AddToFavoriteAfterSearch.Clone();

                    foreach ( IPAddress adr in  foundIPBackup )
                    {
                        if ( newDevice.ContainsIP( adr ) )
                        {
                            m_AddToFavoriteAfterSearch.Remove( adr );
                            this.HandleDeviceAddToFavorite( newDevice, new ResultEventArgs(true) );

                            OnDeviceAttached( newDevice );
                            return;
                        }
                    }

                    // These subscriptions must stay in step with the unsubscriptions in
                    // HandleDeviceAddToFavorite.
                    newDevice.DeviceReseted += this.HandleDeviceReseted;
                    newDevice.UpdateComplete += this.HandleDeviceUpdate;
                    newDevice.FirmwareUpdateComplete += this.HandleDeviceFirmwareUpdateComplete;
                    newDevice.NotifyMessage += new SelbeVex.StringEventHandler(HandleStatusMessage);
					newDevice.ToolTipsMessage += new SelbeVex.StringEventHandler(HandleToolTipsMessage);
                    newDevice.AddToFavorite += this.HandleDeviceAddToFavorite;
                    newDevice.RemoveFromFavorite += this.HandleDeviceRemoveFromFavorite;
                    newDevice.DeviceCommunicationError += this.HandleDeviceCommunicationError;
                    newDevice.AutoMapping += this.HandleAutoMapDevice;
                    newDevice.ManualMapping += this.HandleManualMapDevice;
                    newDevice.LostContact += this.HandleDeviceLostContact;

                    m_FoundDevices.Add(newDevice);

                    // Keyed by the same node object that AddDeviceNode puts into the tree, so
                    // later clicks on that node find the device.
                    m_NodeToDevice.Add(newDevice.GetNode(), newDevice);

                    AddDeviceNode(newDevice);

                    // Counts are rebuilt after the node has been added, so the new device is
                    // included.
                    if (m_FoundGrouping == GroupingMethod.None)
                    {
                        if (m_MsgShowSWNode.Equals("1")) {
                            m_TreeViewManager.SetNodeText(m_SWNode, m_Message27.Replace("%Count%", m_SWNode.GetNodeCount(false).ToString()));
                        }
                        if (m_MsgShowDevNode.Equals("1")) {
                            m_TreeViewManager.SetNodeText(m_SDNode, m_Message28.Replace("%Count%", m_SDNode.GetNodeCount(false).ToString()));
                        }
                        if (m_MsgShowPSWNode.Equals("1")) {
                            m_TreeViewManager.SetNodeText(m_PSWNode, m_Message29.Replace("%Count%", m_PSWNode.GetNodeCount(false).ToString()));
                        }
                    }
                    else
                    {
                        if (m_MsgShowSWNode.Equals("1")) {
                            m_TreeViewManager.SetNodeText(m_SWNode, m_Message27.Replace("%Count%", m_TreeViewManager.GetChildTotalCount(m_SWNode).ToString()));
                        }
                        if (m_MsgShowDevNode.Equals("1")) {
                            m_TreeViewManager.SetNodeText(m_SDNode, m_Message28.Replace("%Count%", m_TreeViewManager.GetChildTotalCount(m_SDNode).ToString()));
                        }
                        if (m_MsgShowPSWNode.Equals("1")) {
                            m_TreeViewManager.SetNodeText(m_PSWNode, m_Message29.Replace("%Count%", m_TreeViewManager.GetChildTotalCount(m_PSWNode).ToString()));
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    SelnoviaLog.LogException(ex, ToString());
                }
            }
            OnDeviceAttached(newDevice);
        }

        protected virtual void AddDeviceNode(DeviceBase Device)
        {
            // By type, the device's type node goes under its group node and the device node under
            // the type node. With no grouping, the device node goes straight under its group node.
            TreeNode deviceNode = Device.GetNode();
            switch (m_FoundGrouping)
            {
                case GroupingMethod.ByType:
                    if (!m_ShowEmptyTypeNode)
                    {
                        if (Device.DeviceGroup == 1)
                        {
                            if (m_MsgShowSWNode.Equals("1")) {
                                m_TreeViewManager.AddNode(this.m_SWNode, Device.TypeNode, Device.DeviceTypeName, true, true);
                            }
                        }
                        else if (Device.DeviceGroup == 2)
                        {
                            if (m_MsgShowPSWNode.Equals("1")) {
                                m_TreeViewManager.AddNode(this.m_PSWNode, Device.TypeNode, Device.DeviceTypeName, true, true);
                            }
                        }
                        else
                        {
                            if (m_MsgShowDevNode.Equals("1")) {
                                m_TreeViewManager.AddNode(this.m_SDNode, Device.TypeNode, Device.DeviceTypeName, true, true);
                            }
                        }
                    } 
                    else 
                    {
                        if (Device.DeviceGroup == 1)
                        {
                            if (m_MsgShowSWNode.Equals("1")) {
                                m_TreeViewManager.AddNode(this.m_SWNode, Device.TypeNode, Device.DeviceTypeName, true, true);
                            }
                        }
                        else if (Device.DeviceGroup == 2)
                        {
                            if (m_MsgShowPSWNode.Equals("1")) {
                                m_TreeViewManager.AddNode(this.m_PSWNode, Device.TypeNode, Device.DeviceTypeName, true, true);
                            }
                        }
                        else
                        {
                            if (m_MsgShowDevNode.Equals("1")) {
                                m_TreeViewManager.AddNode(this.m_SDNode, Device.TypeNode, Device.DeviceTypeName, true, true);
                            }
                        }
                    }
                    // The label key is the type name followed by the status, and expansion follows
                    // the ExpandFoundDevice setting.
                    m_TreeViewManager.AddNode(Device.TypeNode, deviceNode, Device.DeviceTypeName+Device.Status, true, m_ExpandFoundDevice);
                    break;
                case GroupingMethod.None:
                    if (Device.DeviceGroup == 1)
                    {
                        if (m_MsgShowSWNode.Equals("1")) {
                            m_TreeViewManager.AddNode(this.m_SWNode, deviceNode, Device.DeviceTypeName+Device.Status, true, m_ExpandFoundDevice);
                        }
                    }
                    else if (Device.DeviceGroup == 2)
                    {
                        if (m_MsgShowPSWNode.Equals("1")) {
                            m_TreeViewManager.AddNode(this.m_PSWNode, deviceNode, Device.DeviceTypeName + Device.Status, true, m_ExpandFoundDevice);
                        }
                    }
                    else
                    {
                        if (m_MsgShowDevNode.Equals("1")) {
                            m_TreeViewManager.AddNode(this.m_SDNode, deviceNode, Device.DeviceTypeName + Device.Status, true, m_ExpandFoundDevice);
                        }
                    }
                    break;
            }
        }

		#region device event handlers
        protected virtual void HandleDeviceUpdate(object sender, ResultEventArgs e) 
        {
            DeviceBase device = sender as DeviceBase;
            // After a successful update the device is reset, and the reset event then removes it
            // from the tree until it is found again.
            if (e.Result)
            {
                OnStatusMessage(m_Message20.Replace("%DeviceName%", device.DeviceName));
                device.HandleContextMenuResetDevice(this, EventArgs.Empty);
            }
            else
            {
                OnStatusMessage(m_Message21.Replace("%DeviceName%", device.DeviceName));
            }
        }

        protected virtual void HandleDeviceReseted(object sender, EventArgs e) 
        {
			// A reset device is treated as lost, so it leaves the found list and is disposed.
			DeviceBase device = sender as DeviceBase;
			HandleDeviceLostContact(device, EventArgs.Empty);
        }

        protected virtual void HandleDeviceFirmwareUpdateComplete(object sender, ResultEventArgs e) 
        {

            // After a successful firmware update the device is dropped and a full search is
            // started. If a manual search ran less than m_ManualDetectionMinimumPeriod seconds
            // earlier, the throttle shows its message instead.
            if (e.Result)
            {
                HandleDeviceLostContact((DeviceBase)sender, EventArgs.Empty);
                this.HandleClearAndSearch(sender, e);
            }
        }

        protected virtual void HandleStatusMessage(object sender, StringEventArgs e)
        {
            // Messages from a device get its name as prefix; any other sender's text passes
            // through unchanged.
            DeviceBase device = sender as DeviceBase;
            if (device != null)
            {
                OnStatusMessage(device.DeviceName + ": " + e.StringValue);
            }
            else
            {
                OnStatusMessage(e.StringValue);
            }
        }

        protected virtual void HandleToolTipsMessage(object sender, StringEventArgs e)
        {
            OnToolTipsMessage(sender, e);
        }


        /// <summary>
        /// handle device communication error, remove device from foundlist
        /// </summary>
        protected virtual void HandleDeviceCommunicationError(object sender, EventArgs e) 
        {
			// Logged at debug level only, after which the device is handled as lost contact.
			DeviceBase device = sender as DeviceBase;
			if (device == null)
			{
				return;
			}
			// The second address is filled in only for devices with more than one Ethernet port.
			string msg = m_Message22.Replace("%IPAddress1%", device.GetIPAddress(0));
			if (device.EthPortAmount > 1)
			{
				msg = msg.Replace("%IPAddress2%", device.GetIPAddress(1));
			}
			SelnoviaLog.WriteLog(MsgLevel.Debug, msg, ToString());
            HandleDeviceLostContact(device, EventArgs.Empty);
        }

        protected virtual void HandleDeviceAddToFavorite(object sender, ResultEventArgs e)
        {
            // Re-posts itself to the UI thread with the same arguments, because the tree is
            // changed below.
            if (m_MainForm.InvokeRequired)
            {
                m_MainForm.BeginInvoke(new ResultEventHandler(HandleDeviceAddToFavorite), new object[] { sender, e });
                return;
            }
            
            DeviceBase device = sender as DeviceBase;
            TreeNode hitNode = device.GetNode();
            // The device node goes first (a device sent here from HandleDeviceInitialComplete was
            // never in the tree), then the type node when it is left empty.
            m_TreeViewManager.RemoveNodeSelf(hitNode);
            if (device.TypeNode.Nodes.Count == 0)
            {
                m_TreeViewManager.RemoveNodeSelf(device.TypeNode);
            }

            // Detaching every handler subscribed in HandleDeviceInitialComplete stops this manager
            // from reacting to a device the favorite manager now owns. Removing a newly built
            // delegate works because delegates compare by target and method.
            device.DeviceReseted -= this.HandleDeviceReseted;
            device.UpdateComplete -= this.HandleDeviceUpdate;
            device.FirmwareUpdateComplete -= this.HandleDeviceFirmwareUpdateComplete;
            device.NotifyMessage -= new SelbeVex.StringEventHandler(HandleStatusMessage);
			device.ToolTipsMessage -= new SelbeVex.StringEventHandler(HandleToolTipsMessage);
            device.AddToFavorite -= this.HandleDeviceAddToFavorite;
            device.RemoveFromFavorite -= this.HandleDeviceRemoveFromFavorite;
            device.DeviceCommunicationError -= this.HandleDeviceCommunicationError;
            device.AutoMapping -= this.HandleAutoMapDevice;
            device.ManualMapping -= this.HandleManualMapDevice;
            device.LostContact -= this.HandleDeviceLostContact;

            m_FoundDevices.Remove(device);
            m_NodeToDevice.Remove(hitNode);

            // The same device object is handed over, not a copy, and it is not disposed here.
            m_DeviceFavoriteManager.HandleDeviceAddToFavorite(device, e);

            if (m_FoundGrouping == GroupingMethod.None)
            {
                if (m_MsgShowSWNode.Equals("1")) {
                    m_TreeViewManager.SetNodeText(m_SWNode, m_Message27.Replace("%Count%", m_SWNode.GetNodeCount(false).ToString()));
                }
                if (m_MsgShowDevNode.Equals("1")) {
                    m_TreeViewManager.SetNodeText(m_SDNode, m_Message28.Replace("%Count%", m_SDNode.GetNodeCount(false).ToString()));
                }
                if (m_MsgShowPSWNode.Equals("1")) {
                    m_TreeViewManager.SetNodeText(m_PSWNode, m_Message29.Replace("%Count%", m_PSWNode.GetNodeCount(false).ToString()));
                }
            }
            else
            {
                if (m_MsgShowSWNode.Equals("1")) {
                    m_TreeViewManager.SetNodeText(m_SWNode, m_Message27.Replace("%Count%", m_TreeViewManager.GetChildTotalCount(m_SWNode).ToString()));
                }
                if (m_MsgShowDevNode.Equals("1")) {
                    m_TreeViewManager.SetNodeText(m_SDNode, m_Message28.Replace("%Count%", m_TreeViewManager.GetChildTotalCount(m_SDNode).ToString()));
                }
                if (m_MsgShowPSWNode.Equals("1")) {
                    m_TreeViewManager.SetNodeText(m_PSWNode, m_Message29.Replace("%Count%", m_TreeViewManager.GetChildTotalCount(m_PSWNode).ToString()));
                }
            }
        }

        protected virtual void HandleDeviceRemoveFromFavorite(object sender, EventArgs e)
        {
        }

        protected virtual void HandleDeviceLostContact(object sender, EventArgs e) 
        {
			DeviceBase device = sender as DeviceBase;
			if (device == null)
			{
				return;
			}
			// Devices that are not in the found list, such as favorites or devices already
			// removed, are ignored, so repeated lost-contact events have no further effect.
			if (!m_FoundDevices.Contains(device))
            {
                return;
            }
			m_TreeViewManager.RemoveNode(m_Node, device.GetNode());
			// With empty type nodes hidden, the type node goes together with its last device.
			if (!m_ShowEmptyTypeNode)
			{
				if (device.TypeNode.Nodes.Count == 0)
				{
					m_TreeViewManager.RemoveNode(m_Node, device.TypeNode);
				}
			}
            m_FoundDevices.Remove(device);
            m_NodeToDevice.Remove(device.GetNode());

            // Subscribers hear of the detach before Dispose runs, so they still see a live device.
            OnDeviceDetached(device);
            device.Dispose();
            if (m_FoundGrouping == GroupingMethod.None)
            {
                if (m_MsgShowSWNode.Equals("1")) {
                    m_TreeViewManager.SetNodeText(m_SWNode, m_Message27.Replace("%Count%", m_SWNode.GetNodeCount(false).ToString()));
                }
                if (m_MsgShowDevNode.Equals("1")) {
                    m_TreeViewManager.SetNodeText(m_SDNode, m_Message28.Replace("%Count%", m_SDNode.GetNodeCount(false).ToString()));
                }
                if (m_MsgShowPSWNode.Equals("1")) {
                    m_TreeViewManager.SetNodeText(m_PSWNode, m_Message29.Replace("%Count%", m_PSWNode.GetNodeCount(false).ToString()));
                }
            }
            else
            {
                if (m_MsgShowSWNode.Equals("1")) {
                    m_TreeViewManager.SetNodeText(m_SWNode, m_Message27.Replace("%Count%", m_TreeViewManager.GetChildTotalCount(m_SWNode).ToString()));
                }
                if (m_MsgShowDevNode.Equals("1")) {
                    m_TreeViewManager.SetNodeText(m_SDNode, m_Message28.Replace("%Count%", m_TreeViewManager.GetChildTotalCount(m_SDNode).ToString()));
                }
                if (m_MsgShowPSWNode.Equals("1")) {
                    m_TreeViewManager.SetNodeText(m_PSWNode, m_Message29.Replace("%Count%", m_TreeViewManager.GetChildTotalCount(m_PSWNode).ToString()));
                }
            }
        }

        protected virtual void HandleAutoMapDevice(object sender, EventArgs e)
        {
            // Shows the automatic mapping form modally for the device that raised the request.
            DeviceBase device = sender as DeviceBase;
            JALBEBEXPortMapAutoForm frm = new JALBEBEXPortMapAutoForm (m_AutomaticAnswerInstallation);
            frm.SetFormData(device);
            frm.ShowDialog();
            frm.Dispose();
        }
        
        protected virtual void HandleManualMapDevice(object sender, System.EventArgs e)
		{
			// Same pattern with the manual mapping form.
			DeviceBase device = sender as DeviceBase;
            JALBEBEXPortMapManualForm frm = new JALBEBEXPortMapManualForm(m_AutomaticAnswerInstallation);
            frm.SetFormData(device);
            frm.ShowDialog();
            frm.Dispose();
		}

        protected virtual void HandleRestoreVCOM(object sender, StringEventArgs e)
        {
            // Same progress-form pattern as import. The form stays open until ThreadRestoreDefault
            // sets CanClose.
            m_ProgressForm = new ProgressCountingForm();
            m_ProgressForm.Caption = e.StringValue;
            m_ProgressForm.Info = m_MsgRestoreInfo;
            m_ProgressForm.CanCancel = false;
            m_ProgressForm.CanClose = false;

            Thread restoreThread = new Thread(new ThreadStart(ThreadRestoreDefault));
            restoreThread.Name = "ThreadRestoreDefault";
            restoreThread.Start();

            m_ProgressForm.ShowDialog(m_MainForm);
        }

        private void ThreadRestoreDefault()
        {
            int count = 0;
            int current = 0;
            string msg;
            HostComPortEnumerator portEnumerator = m_LSPM.GetComPortEnumerator();
            DeviceBase deviceType = null;

            // A first pass counts the managed virtual ports to size the bar. The second pass
            // resets them, so with four ports the message runs from 1 / 4 to 4 / 4.
            foreach (HostComPortInfo portInfo in portEnumerator)
            {
                if (portInfo.IsEDGVComPort)
                {
                    count++;
                }
            }
            this.m_ProgressForm.ConfigProgressBar(count, 0, 10, ProgressBarStyle.Continuous);
            this.m_ProgressForm.UpdateProgressBar(current);
            foreach (HostComPortInfo portInfo in portEnumerator)
            {
                if (portInfo.IsEDGVComPort)
                {
                    // Each port's settings are replaced with the defaults of the prototype for its
                    // model, searched in the old table first, and IgnorePurge goes back to 0.
                    // A port whose model has no loaded plug-in has no defaults and is left as it is.
                    deviceType = GetTypeByID((ushort)portInfo.Model);
                    if (deviceType != null)
                    {
                        portInfo.TcpRecvTimeout = deviceType.TcpRecvTimeout;
                        portInfo.ConnDelay = deviceType.ConnDelay;
                        portInfo.ConnTimeout = deviceType.ConnTimeout;
                        portInfo.InitDelay = deviceType.InitDelay;
                        portInfo.CloseDelay = deviceType.CloseDelay;
                        portInfo.BaudRate = deviceType.DefBaudrate;
                        portInfo.Parity = deviceType.DefParity;
                        portInfo.DataBits = deviceType.DefDataBits;
                        portInfo.StopBits = deviceType.DefStopBits;
                        portInfo.FlowControl = deviceType.DefFlowControl;
                        portInfo.IgnorePurge = 0;
                        portEnumerator.UpdateJALBEBEXComPort(portInfo);
                    }

                    this.m_ProgressForm.UpdateProgressBar(++current);
                    msg = m_MsgRestoreMessage.Replace("%Current%", current.ToString());
                    msg = msg.Replace("%Total%", count.ToString());
                    this.m_ProgressForm.SetMessage(msg);
                }
            }
            // After all ports are written, the port manager reloads and the form may be closed.
            this.m_LSPM.Reload();
            this.m_ProgressForm.CanClose = true;
        }
		#endregion


        public virtual void StopRangeSearch()
        {
            // The range loop reads this flag once per address.
            m_StopRangeSearch= true;
        }

        public virtual bool StopAutoDetect()
        {
            // Stops only the broadcast detector; seekers started for single addresses are not
            // touched. Always returns true.
            if (m_DeviceDetector != null)
            {
                m_DeviceDetector.Stop();
            }

            return true;
        }


        public virtual void RequestBraodcast()
        {
            // Uses the detector created in ExtraInit, so this can be called only after
            // initialization.
            m_DeviceDetector.RequestBroadcast();
        }
        
        public virtual void RefreshAfterAddToFavorite(DeviceBase device)
        {
            // The device argument is not used. This starts a full clear and search, which the
            // throttle can refuse with a message box.
            this.HandleClearAndSearch(null, null);
        }

        public virtual void ManualDetect()
		{
            // Counts are refreshed before the broadcast, so a clear-and-search shows zeros until
            // devices answer again.
            if (m_FoundGrouping == GroupingMethod.None)
            {
                if (m_MsgShowSWNode.Equals("1")) {
                    m_TreeViewManager.SetNodeText(m_SWNode, m_Message27.Replace("%Count%", m_SWNode.GetNodeCount(false).ToString()));
                }
                if (m_MsgShowDevNode.Equals("1")) {
                    m_TreeViewManager.SetNodeText(m_SDNode, m_Message28.Replace("%Count%", m_SDNode.GetNodeCount(false).ToString()));
                }
                if (m_MsgShowPSWNode.Equals("1")) {
                    m_TreeViewManager.SetNodeText(m_PSWNode, m_Message29.Replace("%Count%", m_PSWNode.GetNodeCount(false).ToString()));
                }
            }
            else
            {
                if (m_MsgShowSWNode.Equals("1")) {
                    m_TreeViewManager.SetNodeText(m_SWNode, m_Message27.Replace("%Count%", m_TreeViewManager.GetChildTotalCount(m_SWNode).ToString()));
                }
                if (m_MsgShowDevNode.Equals("1")) {
                    m_TreeViewManager.SetNodeText(m_SDNode, m_Message28.Replace("%Count%", m_TreeViewManager.GetChildTotalCount(m_SDNode).ToString()));
                }
                if (m_MsgShowPSWNode.Equals("1")) {
                    m_TreeViewManager.SetNodeText(m_PSWNode, m_Message29.Replace("%Count%", m_TreeViewManager.GetChildTotalCount(m_PSWNode).ToString()));
                }
            }

            // The detector is reinitialised before broadcasting. Outside lite mode, the favorites
            // are refreshed half a second later.
            m_DeviceDetector.ReInitDeviceDetector();
            m_DeviceDetector.BroadcastQueryCommand(null);

            if (!SelnoviaWork.GetInstance().LiteMode)
            {
                Thread.Sleep(500);
                m_DeviceFavoriteManager.Refresh();
            }
		}

        public virtual bool AddSpecificIP(IPAddress IP)
        {
            // The any, broadcast, loopback and none addresses are rejected by comparing their
            // text, and the method returns false without starting a seeker.
            if (IPAddress.Any.ToString().CompareTo(IP.ToString()) == 0 || 
                IPAddress.Broadcast.ToString().CompareTo(IP.ToString()) == 0 ||
                IPAddress.Loopback.ToString().CompareTo(IP.ToString()) == 0 || 
                IPAddress.None.ToString().CompareTo(IP.ToString()) == 0)
            {
                return false;
            }
            // Replies from this seeker go to the same HandleDeviceFound as broadcast replies. Only
            // the newest seeker is kept in m_AvtiveSeeker.
            DeviceSeeker ds = new DeviceSeeker(IP);
            ds.DeviceFound += this.HandleDeviceFound;
            m_AvtiveSeeker = ds;
            ds.Start();
            return true;
        }

        protected virtual void HandleGroupLocate(object sender, EventArgs e)
        {
            // The sender is a prototype, and every child of its type node is looked up as a found
            // device and told to locate.
            DeviceBase typeDevice = sender as ObdaTia.DeviceBase;
            TreeNode n = typeDevice.TypeNode;
            foreach (TreeNode node in n.Nodes)
            {
                GetDeviceByNode(node).LocateDevice();
            }
        }

        protected virtual void HandleGroupStopLocate(object sender, EventArgs e)
        {
            // Mirror of HandleGroupLocate, telling each device under the type node to stop
            // locating.
            DeviceBase typeDevice = sender as ObdaTia.DeviceBase;
            TreeNode n = typeDevice.TypeNode;
            foreach (TreeNode node in n.Nodes)
            {
                GetDeviceByNode(node).StopLocateDevice();
            }
        }

        public virtual bool ContainsNode(TreeNode hitNode)
        {
            // Claims the group and root nodes, nodes owned by the port manager or the favorites,
            // type nodes and any found device's nodes. The unknown-device node is matched by text,
            // because it is not stored in a field.
            if (hitNode == m_SWNode || hitNode == m_SDNode || hitNode == m_PSWNode)
            {
                return true;
            }
            if (hitNode == m_Node || m_LSPM.ContainsNode(hitNode) || m_DeviceFavoriteManager.ContainsNode(hitNode))
            {
                return true;
            }
            if (GetTypeByNode(hitNode) != null)
            {
                return true;
            }
            foreach (DeviceBase device in this.FoundDevices)
            {
                if (device.ContainsNode(hitNode))
                {
                    return true;
                }
            }
            TreeNode n = m_TreeViewManager.FindNodeByText(null, m_Message25);
            if (n != null && hitNode.Text.Equals(n.Text))
            {
                return true;
            }
            return false;
        }

        public void TreeViewMouseMove(TreeNode node)
        {
            // Type nodes get a tooltip built here. Ethernet 2 and serial 4 with no SFP, combo or
            // fiber ports gives the type name, then "2 Ethernet Port", then "4 Serial Port". A
            // type with no real Ethernet ports shows only its name.
            DeviceBase type = GetTypeByNode(node);
            
            if (type != null)
            {
                string str1, str2, str3, str4, str5;
                str1 = type.DeviceTypeName;
                str2 = "\n";
                if (type.EthRealAmount != 0)
                {
                    str3 = type.EthRealAmount.ToString() + m_HpEthPort + "\n";
                    str4 = str3 + ((type.ComPortAmount == 0) ? "" : type.ComPortAmount.ToString() + m_HpSerialPort + "\n");
                    str5 = (type.SFPPortAmount == 0) ? "" : type.SFPPortAmount.ToString() + m_HpSFPPort + "\n";
                    str4 += str5;
                    str5 = (type.ComboPortAmount == 0) ? "" : type.ComboPortAmount.ToString() + m_HpComboPort + "\n";
                    str4 += str5;
                    str5 = (type.FiberPortAmount == 0) ? "" : type.FiberPortAmount.ToString() + m_HpFiberPort;
                    str4 += str5;
                }
                else
                {
                    str4 = "";
                }
                str5 = str1 + str2 + str4;
               
                OnToolTipsMessage(str5);
                
                return;
            }            

            // Any other node is passed to every found device and then to the favorites, each of
            // which decides whether the node is theirs.
            foreach (DeviceBase device in FoundDevices)
            {
                device.TreeViewMouseMove(node);                  
            }

            m_DeviceFavoriteManager.TreeViewMouseMove(node);
        }

        /// <summary>
        /// Key-sequence state. m_SecretIndex counts how many characters of m_Secret have been
        /// matched so far, and m_EnableSecretMode stays true once the whole sequence has been
        /// entered.
        /// </summary>
        private bool m_EnableSecretMode = false;
        private uint m_SecretIndex = 0;
        private string m_Secret = "QWERT";
        public void TreeViewKeyUp(object sender, System.Windows.Forms.KeyEventArgs e, TreeNode hitNode)
        {
            // Each key release made while exactly Ctrl and Alt are held is compared with the next
            // character of m_Secret. KeyCode is the upper-case code for letter keys (Mono's KeyValue
            // also carries the modifier bits). A wrong key
            // with Ctrl and Alt held restarts the count; keys without them neither advance nor
            // reset it.
            if (!m_EnableSecretMode && e.Modifiers == (Keys.Control|Keys.Alt) )
            {
                if ((int)e.KeyCode == m_Secret.ToCharArray()[m_SecretIndex])
                {
                    m_SecretIndex++;
                    if (m_SecretIndex == m_Secret.Length)
                    {
                        m_SecretIndex = 0;
                        m_EnableSecretMode = true;

                        // Completing the sequence adds a separator and two debug buttons once,
                        // warns the user, and returns without passing the key on.
                        ToolBarButton b = new ToolBarButton();
                        b.Style = ToolBarButtonStyle.Separator;
                        m_ToolBar.Buttons.Add(b);

                        m_ToolBarButtonEvents.Add( AddToolBarButton("tbbStatisticsButton", "statistics.ico", "Debug Runtime Program Statistics"),
                            new ToolBarButtonClickEventHandler(this.OnToolBarButtonStatisticsClick));

                        m_ToolBarButtonEvents.Add( AddToolBarButton("tbbDumpImageButton", "dumpimage.ico", "Dump device image file"),
                            new ToolBarButtonClickEventHandler(this.OnToolBarButtonDumpImageClick));

                        MessageBox.Show("Please close utility if you are not the man who know how to operate in the mode.", 
                            "Be careful", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
                else
                {
                    m_SecretIndex = 0;
                }
            }

            // Key releases on favorite nodes are passed to the favorite manager.
            if (m_DeviceFavoriteManager.ContainsNode(hitNode))
            {
                m_DeviceFavoriteManager.TreeViewKeyUp(sender, e, hitNode);
            }
        }

        public bool ContainsSettinsNode(TreeNode node)
        {
            // Matches only the node returned by SettingsNode, compared by reference.
            if (node == m_SettingsNode)
            {
                return true;
            }
            return false;
        }

        public SettingFormBase GetSettingsFormByNode(TreeNode node)
        {
            // Created on first use and then reused; the node argument is not consulted.
            if (m_SettingForm == null)
            {
                m_SettingForm = new DeviceManagerSettingForm(m_DataNode);
            }
            return m_SettingForm;
        }

		private TreeNode m_SettingsNode=null;
		private DeviceManagerSettingForm m_SettingForm=null;
		public virtual TreeNode SettingsNode
		{
			get
			{
				// Created on first read and reused, so ContainsSettinsNode can match it by
				// reference.
				if(m_SettingsNode == null)
				{
                    m_SettingsNode = new System.Windows.Forms.TreeNode(m_Message24);
				}
				return m_SettingsNode;
			}
		}

        public virtual void ApplySettings()
        {
            // The stored name is read with the current method as fallback, so a missing or unknown
            // value leaves the grouping unchanged.
            string gm = m_DataNode["GroupingMethod"].GetString(m_FoundGrouping.ToString());
            GroupingMethod oldFoundGrouping = m_FoundGrouping;
            m_FoundGrouping = DeviceManager.GetGroupingFromString(gm, m_FoundGrouping);
            m_NonGroupNode = false;
            // Nodes are rearranged only when the grouping actually changes. Switching to
            // ByIPAddress, BySubDomain or ByCustomized moves nothing here.
            if (oldFoundGrouping != m_FoundGrouping)
            {
                switch (m_FoundGrouping)
                {
                    // For no grouping, the group nodes are emptied and each found device's node is
                    // detached from its type node and hung directly under its group node,
                    // expanded.
                    case GroupingMethod.None:
                        {
                            m_NonGroupNode = true;
                            if (m_MsgShowDevNode.Equals("1") && m_SDNode != null) {
                                m_TreeViewManager.ClearNode(m_SDNode);
                            }
                            if (m_MsgShowSWNode.Equals("1") && m_SWNode != null) {
                                m_TreeViewManager.ClearNode(m_SWNode);
                            }
                            if (m_MsgShowPSWNode.Equals("1") && m_PSWNode != null) {
                                m_TreeViewManager.ClearNode(m_PSWNode);
                            }
                            foreach (DeviceBase dev in FoundDevices)
                            {
                                m_TreeViewManager.RemoveNodeSelf(dev.GetNode());
                                m_TreeViewManager.RemoveNodeSelf(dev.TypeNode);
                                if (dev.DeviceGroup == 1)
                                {
                                    if (m_MsgShowSWNode.Equals("1")) {
                                        m_TreeViewManager.AddNode(this.m_SWNode, dev.GetNode(), dev.DeviceTypeName+dev.Status, true, true);
                                    }
                                }
                                else if (dev.DeviceGroup == 2)
                                {
                                    if (m_MsgShowPSWNode.Equals("1")) {
                                        m_TreeViewManager.AddNode(this.m_PSWNode, dev.GetNode(), dev.DeviceTypeName + dev.Status, true, true);
                                    }
                                }
                                else
                                {
                                    if (m_MsgShowDevNode.Equals("1")) {
                                        m_TreeViewManager.AddNode(this.m_SDNode, dev.GetNode(), dev.DeviceTypeName + dev.Status, true, true);
                                    }
                                }
                            }
                            break;
                        }
                    case GroupingMethod.ByType:
                        {
                            // For grouping by type, each device node goes back under its own type
                            // node, collapsed. Only type nodes that now have children are then
                            // hung under their group node; empty ones are handled by the pass
                            // below.
                            foreach (DeviceBase dev in FoundDevices)
                            {
                                m_TreeViewManager.RemoveNodeSelf(dev.GetNode());
                                m_TreeViewManager.AddNode(dev.TypeNode, dev.GetNode(), dev.DeviceTypeName + dev.Status, true, false);
                            }
                            foreach (DeviceBase dev in m_SupportDeviceTypeNew.Values)
                            {
                                if (dev.TypeNode.Nodes.Count > 0)
                                {
                                    if (dev.DeviceGroup == 1)
                                    {
                                        if (m_MsgShowSWNode.Equals("1")) {
                                            m_TreeViewManager.AddNode(m_SWNode, dev.TypeNode, dev.DeviceTypeName, true, false);
                                        }
                                    }
                                    else if (dev.DeviceGroup == 2)
                                    {
                                        if (m_MsgShowPSWNode.Equals("1")) {
                                            m_TreeViewManager.AddNode(m_PSWNode, dev.TypeNode, dev.DeviceTypeName, true, false);
                                        }
                                    }
                                    else
                                    {
                                        if (m_MsgShowDevNode.Equals("1")) {
                                            m_TreeViewManager.AddNode(m_SDNode, dev.TypeNode, dev.DeviceTypeName, true, false);
                                        }
                                    }
                                }
                            }
                            foreach (DeviceBase dev in m_SupportDeviceTypeOld.Values)
                            {
                                if (dev.TypeNode.Nodes.Count > 0)
                                {
                                    if (dev.DeviceGroup == 1)
                                    {
                                        if (m_MsgShowSWNode.Equals("1")) {
                                            m_TreeViewManager.AddNode(m_SWNode, dev.TypeNode, dev.DeviceTypeName, true, false);
                                        }
                                    }
                                    else if (dev.DeviceGroup == 2)
                                    {
                                        if(m_MsgShowPSWNode.Equals("1")) {
                                            m_TreeViewManager.AddNode(m_PSWNode, dev.TypeNode, dev.DeviceTypeName, true, false);
                                        }
                                    }
                                    else
                                    {
                                        if (m_MsgShowDevNode.Equals("1")) {
                                            m_TreeViewManager.AddNode(m_SDNode, dev.TypeNode, dev.DeviceTypeName, true, false);
                                        }
                                    }
                                }
                            }
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
            }
            // TreeView == null means a type node is in no tree. It is attached when empty type
            // nodes are shown, and an attached type node with no children is removed when they are
            // not.
            m_ShowEmptyTypeNode = m_DataNode["ShowEmptyTypeNode"].GetBoolean(m_ShowEmptyTypeNode);
            if (m_FoundGrouping == GroupingMethod.ByType)
            {
                foreach (DeviceBase dev in m_SupportDeviceTypeNew.Values)
                {
                    if (m_ShowEmptyTypeNode && dev.TypeNode.TreeView == null)
                    {
                        if (dev.DeviceGroup == 1)
                        {
                            if (m_MsgShowSWNode.Equals("1")) {
                                m_TreeViewManager.AddNode(m_SWNode, dev.TypeNode, dev.DeviceTypeName, true, true);
                            }
                        }
                        else if (dev.DeviceGroup == 2)
                        {
                            if (m_MsgShowPSWNode.Equals("1")) {
                                m_TreeViewManager.AddNode(m_PSWNode, dev.TypeNode, dev.DeviceTypeName, true, true);
                            }
                        }
                        else
                        {
                            if (m_MsgShowDevNode.Equals("1")) {
                                m_TreeViewManager.AddNode(m_SDNode, dev.TypeNode, dev.DeviceTypeName, true, true);
                            }
                        }
                        continue;
                    }
                    if (!m_ShowEmptyTypeNode && dev.TypeNode.TreeView != null && dev.TypeNode.Nodes.Count == 0)
                    {
                        m_TreeViewManager.RemoveNodeSelf(dev.TypeNode);
                        continue;
                    }
                }
                foreach (DeviceBase dev in m_SupportDeviceTypeOld.Values)
                {
                    if (m_ShowEmptyTypeNode && dev.TypeNode.TreeView == null)
                    {
                        if (dev.DeviceGroup == 1)
                        {
                            if (m_MsgShowSWNode.Equals("1")) {
                                m_TreeViewManager.AddNode(m_SWNode, dev.TypeNode, dev.DeviceTypeName, true, true);
                            }
                        }
                        else if (dev.DeviceGroup == 2)
                        {
                            if (m_MsgShowPSWNode.Equals("1")) {
                                m_TreeViewManager.AddNode(m_PSWNode, dev.TypeNode, dev.DeviceTypeName, true, true);
                            }
                        }
                        else
                        {
                            if (m_MsgShowDevNode.Equals("1")) {
                                m_TreeViewManager.AddNode(m_SDNode, dev.TypeNode, dev.DeviceTypeName, true, true);
                            }
                        }
                        continue;
                    }
                    if (!m_ShowEmptyTypeNode && dev.TypeNode.TreeView != null && dev.TypeNode.Nodes.Count == 0)
                    {
                        m_TreeViewManager.RemoveNodeSelf(dev.TypeNode);
                        continue;
                    }
                }
            }
            // Counts are refreshed only when all three group nodes exist. That is false during
            // construction and whenever any group switch is not "1".
            if (m_SWNode != null && m_SDNode != null && m_PSWNode != null)
            {
                if (m_FoundGrouping == GroupingMethod.None)
                {
                    if (m_MsgShowSWNode.Equals("1")) {
                        m_TreeViewManager.SetNodeText(m_SWNode, m_Message27.Replace("%Count%", m_SWNode.GetNodeCount(false).ToString()));
                    }
                    if (m_MsgShowDevNode.Equals("1")) {
                        m_TreeViewManager.SetNodeText(m_SDNode, m_Message28.Replace("%Count%", m_SDNode.GetNodeCount(false).ToString()));
                    }
                    if (m_MsgShowPSWNode.Equals("1")) {
                        m_TreeViewManager.SetNodeText(m_PSWNode, m_Message29.Replace("%Count%", m_PSWNode.GetNodeCount(false).ToString()));
                    }
                }
                else
                {
                    if (m_MsgShowSWNode.Equals("1")) {
                        m_TreeViewManager.SetNodeText(m_SWNode, m_Message27.Replace("%Count%", m_TreeViewManager.GetChildTotalCount(m_SWNode).ToString()));
                    }
                    if (m_MsgShowDevNode.Equals("1")) {
                        m_TreeViewManager.SetNodeText(m_SDNode, m_Message28.Replace("%Count%", m_TreeViewManager.GetChildTotalCount(m_SDNode).ToString()));
                    }
                    if (m_MsgShowPSWNode.Equals("1")) {
                        m_TreeViewManager.SetNodeText(m_PSWNode, m_Message29.Replace("%Count%", m_TreeViewManager.GetChildTotalCount(m_PSWNode).ToString()));
                    }
                }
            }
            m_ExpandFoundDevice = m_DataNode["ExpandFoundDevice"].GetBoolean(m_ExpandFoundDevice);
            
            // The detector exists only after ExtraInit, so during construction its settings are
            // left for it to read when it is created.
            if (m_DeviceDetector!=null)
            {
                m_DeviceDetector.ApplySettings();
            }
            // The tracker limits are reapplied on every call, with the same defaults as Initiate.
            DeviceTracker.Instance.TrackPeriod = m_DataNode["DeviceTrackerPeriod"].GetInt32(10);
            DeviceTracker.Instance.MaxFailCount = m_DataNode["DeviceTrackerMaxFailCount"].GetInt32(3);
			// Read last, so it affects mapping forms and imports started after this call.
			m_AutomaticAnswerInstallation = m_DataNode["AutomaticAnswerInstallation"].GetBoolean(m_AutomaticAnswerInstallation);
        }

        public virtual bool CanDragNode(TreeNode dragNode)
        {
            // Found devices can always be dragged; for other nodes the favorite manager decides.
            DeviceBase device = GetDeviceByNode(dragNode);
            if (device != null)
            {
                return true;
            }
            return m_DeviceFavoriteManager.CanDragNode(dragNode);
        }

        public virtual bool IsDropAccept(TreeNode sourceNode, TreeNode targetNode)
        {
            // Only the favorite manager can accept a drop, so dropping onto found-device or type
            // nodes is refused.
            if (m_DeviceFavoriteManager.IsDropAccept(sourceNode, targetNode))
                return true;
            return false;
        }

        public virtual void DragNDropNode(TreeNode sourceNode, TreeNode targetNode)
        {
            if (IsDropAccept(sourceNode, targetNode))
            {
                // A found device is passed to the favorite manager as the device object; any other
                // accepted node is passed as the node itself.
                DeviceBase device = GetDeviceByNode(sourceNode);
                if (device != null)
                {
                    m_DeviceFavoriteManager.DragNDropNode(device, targetNode);
                }
                else
                {
                    m_DeviceFavoriteManager.DragNDropNode(sourceNode, targetNode);
                }
            }
        }
    }
}
