/*
 * Describes one wireless access point model to the management tool and updates its firmware. Fixed
 * port counts, feature flags and cached pictures are served to the base device class, and the
 * configuration pages are built on demand. A firmware image is accepted only after its 48-byte
 * trailer passes checks on magic markers, device type, version and a byte-sum checksum. The
 * interactive path reads the trailer on the UI thread, asks the device to accept an update, then
 * starts a worker thread that pings the device and hands the image to FirmwareUpdateHandlerV2. A
 * wait handle is set after each trailer check so the waiting thread can continue.
 */
using System;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Net.NetworkInformation;

using ObdaTia;
using JALBEBEXConfigNew;
using SelbeVex;
using JALBEBEXConfigBase;
using System.Globalization;

namespace EKI6333ACA
{
    /// <summary>
    /// Each instance is one discovered device, while the static fields below are shared by every
    /// instance of this model and created at most once per process.
    /// </summary>
    public class DeviceEKI6333ACA : DeviceBase
    {
        #region Field Define
        private static readonly ushort DEVICEGROUP = 0x0004;
        private static readonly ushort DEVICETYPE = 0x6330;
        private static readonly string DEVICETYPENAME = "EKI-6333AC-A";
        
        /// <summary>
        /// A single tree node shared by all devices of this type and returned by TypeNode.
        /// </summary>
        private static TreeNode m_TypeNode = new TreeNode(DEVICETYPENAME);
        private static Bitmap m_NodeIcon = null;
        private static Bitmap m_PinPicture = null;
        /// <summary>
        /// Built lazily by GetTypeForm and then reused, so every device of this type shows the same
        /// PictureBox.
        /// </summary>
        private static PictureBox m_TypeForm = null;

        #region Field for UBOOT

        /// <summary>
        /// Filled from the image trailer by the two file readers below and passed to
        /// FirmwareUpdateHandlerV2 together with the image bytes.
        /// </summary>
        private int m_KernalStartAddr;
        private int m_RomfsStartAddr;
        private int m_KernalLength;
        private int m_RomfsLength;
        
        #endregion /* Field for UBOOT */
        #endregion /* Field Define */

        /// <summary>
        /// Created for each update run in ThreadUpdateViaRedboot and set back to null once the
        /// user-confirmed event arrives.
        /// </summary>
        FirmwareUpdateHandlerV2 m_FirmwareUpdateHandlerV2;//uboot
        DnsInfoV2 m_DnsInfos;
        protected SingleWanConfigForm m_WanBasicForm;
        
        public override event BatchUpdateFirmwareHandler OnBatchDone;

        #region Constructor and Destructor
        public DeviceEKI6333ACA()
            : base()
        {
           
        }
        #endregion

        #region Override Properties
        public override ushort DeviceGroup { get { return DEVICEGROUP; } }
        public override ushort DeviceType { get { return DEVICETYPE; } }
        public override string DeviceTypeName { get { return DEVICETYPENAME; } }
        /// <summary>
        /// One Ethernet port and no LAN, serial, fiber, SFP or combo ports; EthPortAmount also
        /// sizes the config data objects in InitConfigData.
        /// </summary>
        public override ushort LanPortAmount{ get { return 0x0000; } }
        public override ushort EthRealAmount { get { return 0x0001; } }
        public override ushort EthPortAmount { get { return 0x0001; } }
        public override ushort ComPortAmount { get { return 0x0000; } }
        public override ushort FiberPortAmount { get { return 0x0000; } }
        public override ushort SFPPortAmount { get { return 0x0000; } }
        public override ushort ComboPortAmount { get { return 0x0000; } }
        public override ushort WirelessBandAmount { get { return 2; } }
        public override TreeNode TypeNode { get { return m_TypeNode;  } }
        public override Bitmap NodeIcon
        {
            get
            {
                // Loaded from an embedded resource on first use and then kept for all instances.
                if (m_NodeIcon == null)
                {
                    m_NodeIcon = new Bitmap(GetType(), "images.EKI.ico");
                }
                return m_NodeIcon;
            }
        }
        public override Bitmap PinPicture
        {
            get
            {
                if (m_PinPicture == null)
                {
                    m_PinPicture = new Bitmap(GetType(), "images.PIN-NEW.JPG");
                }
                return m_PinPicture;
            }
        }
        public override bool SupportVirtualCOM { get { return false; } }
        public override bool SupportUSDG { get { return false; } }
        public override bool SupportRVCOM { get { return false; } }
        public override bool SupportComPortTypeSetting { get { return false; } }
        public override bool SupportRestoreDefault { get { return true; } }
        public override bool SupportExportSerialConfig { get { return false; } }
        public override bool SupportSystemForm { get { return false; } }
        public override bool SupportWebConfig { get { return true; } }
        public override bool SupportWanWebConfig { get { return true; } }
        public override bool SupportDhcp { get { return true; } }
        public override bool SupportDhcpTimeout { get { return false; } }
        public override bool SupportDns { get { return false; } }
        public override bool SupportFirmwareUpdate { get { return false; } }
        public override bool SupportLock { get { return false; } }
        public override bool SupportIPv6 { get { return true; } }
        public override bool SupportFavorite { get { return false; } }
        public override bool SupportLocate { get { return false; } }
        public override uint TcpRecvTimeout { get { return 30000;} }

        #endregion
        #region Override Methods
        public override DeviceBase FactoryMethod()
        {
            return new DeviceEKI6333ACA();
        }
        /// <summary>
        /// Each device gets its own node, named after the device, with its Ethernet port node
        /// appended when the node is first built.
        /// </summary>
        public override TreeNode GetNode()
        {
            if (m_Node == null)
            {
                m_Node = new TreeNode(DeviceName);
                AppendEthPortNode();
            }
            return m_Node;
        }
        public override Control GetTypeForm()
        {
            if (m_TypeForm == null)
            {
                m_TypeForm = new PictureBox();
                m_TypeForm.Image = new Bitmap(GetType(), "images.EKI-6333AC-A.jpg");
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                m_TypeForm.MaximumSize = new Size(440, 440);
                m_TypeForm.MinimumSize = new Size(50, 50);
            }
            return m_TypeForm;
        }
        public override Control GetDeviceForm()
        {
            // Returns null while the form is locked; otherwise the form is built once with only
            // the summary tab and then reused.
            if(FormLocked)
                return null;
            if(m_Form==null)
            {
                m_Form = new DeviceConfigForm(this);
                m_Form.AddTabPage(m_TabSummaryCaption);
                m_Form.SetFormData();
            }
            return m_Form;
        }
        public override ConfigDataBaseForm GetComPortForm(int index)
        {
            return null;
        }
        public override string GetNetPrefix(int index)
        {
            
            return LanIPrefix;
        }

        public override ConfigDataBaseForm GetEthPortFormTabPage(string caption, int index)
        {
            // Only the basic Ethernet tab is served. Index 0 gets a WAN form built without DNS
            // data, and other indices get an Ethernet form. Each form is created once and
            // registered in m_ConfigForms.
            if(caption==m_TabEthPortBasicCaption)
            {
                if(index==0)
                {
                    if(m_WanBasicForm == null)
                    {
                        m_WanBasicForm= new SingleWanConfigForm(this);
                        m_WanBasicForm.SetFormData(m_SysInfo, m_EthInfos, null, index);
                        m_ConfigForms.Add(m_WanBasicForm);
                    }
                    return m_WanBasicForm;
                }
                else
                {
                    if (m_EthBasicForm[index] == null)
                    {
                        m_EthBasicForm[index] = new SingleEthernetConfigForm(this);
                        
                        m_EthBasicForm[index].SetFormData(m_SysInfo, m_EthInfos,m_DnsInfos, index);
                        m_ConfigForms.Add(m_EthBasicForm[index]);                    
                    }
                    return m_EthBasicForm[index];
                }
                    
            }
            return null;
        }

        protected override void InitConfigData()
        {
            // The order in which objects are added to m_ConfigData follows the calls here. The
            // monitor info is sized by ComPortAmount, which is zero for this model.
            m_SysInfo = new SysInfoV2((uint)EthPortAmount);
            
            m_ConfigData.Add(m_SysInfo);
            m_EthInfos = new EthernetBaseInfoV2((uint)EthPortAmount);
            m_ConfigData.Add(m_EthInfos);
            m_MonitorInfos = new PortMonitorInfoV2((uint)ComPortAmount);
            m_ConfigData.Add(m_MonitorInfos);

        }
        protected override void PostInitConfigData()
        {
            // DHCP stays supported but the per-port DHCP, BOOTP and combined modes are switched
            // off before the base class finishes initialisation.
            m_SysInfo.SupportDHCP = true;
            m_SysInfo.SupportEthModeDhcp = false;
            m_SysInfo.SupportEthModeBootp = false;
            m_SysInfo.SupportEthModeDhcpBootp = false;
            base.PostInitConfigData();
        }

        #region For UBOOT Update
        /// <summary>
        /// Performs the same trailer and checksum checks as AskForRedbootUpdateFile for a file
        /// named by the caller. Any failure is logged and reported through OnNotifyMessage, and the
        /// method returns false instead of throwing.
        /// </summary>
        public override bool BatchUpdateFirmwareFile(string filename)
        {
            m_eCosUpdateFileName = filename;
            FileInfo fi = new FileInfo(m_eCosUpdateFileName);
            // The last 48 bytes are the trailer: checksum, device type, version and magic (4 bytes
            // each), then four value and magic pairs (32 bytes). For example, a 1,048,624-byte
            // file leaves 1,048,576 payload bytes, and a file of 48 bytes or less is rejected.
            long lengthHeaderNotCount =fi.Length - 48;
            Stream s = null;
            try
            {
                if (lengthHeaderNotCount <= 0)
                {
                    m_AskFileNameEvent.Set();
                    throw new Exception(m_Message39);
                }

                s = new FileStream(m_eCosUpdateFileName, FileMode.Open, FileAccess.Read);
                byte[] buffer = new byte[4];
                int offset = -4;
                s.Seek(offset, SeekOrigin.End);
                s.Read(buffer, 0, 4);
                // Reversing makes BitConverter read the stored bytes most significant first on a
                // little-endian machine.
                Array.Reverse(buffer);
                m_FirmwareChecksum = BitConverter.ToUInt32(buffer, 0);

                offset -= 4;
                s.Seek(offset, SeekOrigin.End);
                s.Read(buffer, 0, 4);
                // The device type is stored as four ASCII hex digits. For example, the text 6330
                // parses to 0x6330 and must equal DeviceType.
                if (!UInt16.TryParse(Encoding.ASCII.GetString(buffer), System.Globalization.NumberStyles.HexNumber
                    , null, out m_FirmwareDeviceType))
                {
                    m_AskFileNameEvent.Set();
                    throw new Exception(m_Message51);
                }
                if (m_FirmwareDeviceType != DeviceType)
                {
                    m_AskFileNameEvent.Set();
                    throw new Exception(m_Message40);
                
                }

                offset -= 4;
                s.Seek(offset, SeekOrigin.End);
                s.Read(buffer, 0, 4);

                // After reversal, the first two stored bytes become the major version and the last
                // two become the minor version, each read most significant byte first.
                Array.Reverse(buffer);

                m_FirmwareMinorVersion = BitConverter.ToUInt16(buffer, 0);
                m_FirmwareMajorVersion = BitConverter.ToUInt16(buffer, 2);

                offset -= 4;
                s.Seek(offset, SeekOrigin.End);
                s.Read(buffer, 0, 4);
                Array.Reverse(buffer);

                UInt32 magic = BitConverter.ToUInt32(buffer, 0);
                if (magic != ImageDumpHandler.Magic)
                {
                    m_AskFileNameEvent.Set();
                    throw new Exception(m_Message52);
                }

                // Walking backwards, each pair is a value followed by a magic marker, so
                // trailerValues[0] is the value nearest the end and trailerValues[3] the farthest.
                // In file order this gives kernel start, romfs start, kernel length and romfs length.
                int[] trailerValues = new int[4];
                for (int j = 0; j < 4; j++)
                {
                    offset -= 4;
                    s.Seek(offset, SeekOrigin.End);
                    s.Read(buffer, 0, 4);
                    Array.Reverse(buffer);
                    trailerValues[j] = BitConverter.ToInt32(buffer, 0);

                    offset -= 4;
                    s.Seek(offset, SeekOrigin.End);
                    s.Read(buffer, 0, 4);
                    Array.Reverse(buffer);
                    magic = BitConverter.ToUInt32(buffer, 0);
                    if (magic != ImageDumpHandler.Magic)
                    {
                        m_AskFileNameEvent.Set();
                        throw new Exception(m_Message52);
                    }
                }

                m_KernalStartAddr = trailerValues[3];
                m_RomfsStartAddr = trailerValues[2];
                m_KernalLength = trailerValues[1];
                m_RomfsLength = trailerValues[0];

                m_FirmwareFileContent = new byte[lengthHeaderNotCount];
                s.Seek(0, SeekOrigin.Begin);
                s.Read(m_FirmwareFileContent, 0, (int)lengthHeaderNotCount);
                UInt32 tempChecksum = 0;
                // The checksum is the plain sum of all payload bytes, wrapping at 32 bits. For
                // example, payload bytes 0x01 and 0xFF sum to 0x100.
                foreach (byte b in m_FirmwareFileContent)
                {
                    tempChecksum += b;
                }
                if (tempChecksum != m_FirmwareChecksum)
                {
                    m_AskFileNameEvent.Set();
                    throw new Exception(m_Message41);
                }
                m_AskFileNameEvent.Set();
            }
            catch (Exception e)
            {
                m_eCosUpdateFileName = null;
                SelnoviaLog.LogException(e, ToString());
                OnNotifyMessage(e.Message);
                return false;
            }
            finally
            {
                if (s != null)
                {
                    s.Close();
                }
            }
            return true;
        }
        /// <summary>
        /// Interactive update sequence: confirm direct contact, read and check a file, warn on an
        /// older version, ask the device to accept the update, release the socket, then start the
        /// worker thread.
        /// </summary>
        protected override void HandleContextMenuUpdateFirmware(object sender, EventArgs e)
        {
            if (!TryQueryWithDirectConnect())
            {
                MessageBox.Show(m_Message37);
                return;
            }

            // Reset so the WaitOne below blocks until AskForRedbootUpdateFile signals that it has
            // finished with the file.
            m_AskFileNameEvent.Reset();

            FirmwareUpdateInfoV2 fwu;
            try
            {
                AskForRedbootUpdateFile();
            }
            catch (Exception ex)
            {
                SelnoviaLog.LogException(ex, ToString());
                OnNotifyMessage(ex.Message);
                return;
            }

            // AskForRedbootUpdateFile may have posted itself to the UI thread and returned at
            // once, so this wait is what orders the file check before the steps below.
            m_AskFileNameEvent.WaitOne();
            if (m_eCosUpdateFileName == null
                || m_eCosUpdateFileName.Length == 0)
                return;

            // Asks for confirmation when the file is older than the running firmware. For example,
            // running 1.5 and file 1.3 prompts, while file 2.3 does not.
            if (m_FirmwareMajorVersion < m_SysInfo.wFWVMajor
                || (m_FirmwareMajorVersion == m_SysInfo.wFWVMajor && m_FirmwareMinorVersion < m_SysInfo.wFWVMinor))
            {
                if (MessageBox.Show(m_Message62, m_Message63,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
                    return;

            }
            // The request carries the device's node IDs and message version from the active
            // database so the device can match it.
            fwu = new FirmwareUpdateInfoV2(m_IPEndPoint.Address, m_FirmwareMajorVersion, m_FirmwareMinorVersion);
            fwu.NodeIdHigh = m_ActiveDataBase.NodeIdHigh;
            fwu.NodeIdLow = m_ActiveDataBase.NodeIdLow;
            fwu.MessageVersion = m_ActiveDataBase.MessageVersion;
            fwu.DeviceType = DeviceType;
            UpdateFirmwareMode = 0;
            if(!OnRequestUpdate(fwu))
            {
                SelnoviaLog.WriteLog(MsgLevel.Warning, "Ask for firmware update failed!");
                return;
            }
            
            // The socket is removed from the dispatcher and closed before the worker starts, which
            // ends this connection for the update.
            SelbeVex.SocketDispatcher.Instance.DelSocket(m_Socket);

            m_Socket.Close();
            m_Socket = null;
             HandleContextMenuRedbootUpdate(sender, e);
        }
        protected override void HandleContextMenuRedbootUpdate(object sender, EventArgs e)
        {
            Thread thread = new Thread(new ThreadStart(ThreadUpdateViaRedboot));
            thread.Name = "UbootUpdateThread";
            thread.Start();
        }

        /// <summary>
        /// Must run on the UI thread because it shows a dialog. When called from another thread it
        /// posts itself with BeginInvoke and returns immediately, so exceptions thrown in the
        /// posted call do not reach that caller.
        /// </summary>
        protected override void AskForRedbootUpdateFile()
        {
            if (m_MainForm.InvokeRequired)
            {
                m_MainForm.BeginInvoke(new NoArgsEventHandler(AskForRedbootUpdateFile));
            }
            else
            {
                OpenFileDialog OFD = new OpenFileDialog();
                OFD.Filter = "Bin files (*.bin)|*.bin|All files (*.*)|*.*";
                OFD.FilterIndex = 1;
                OFD.RestoreDirectory = true;
                OFD.Multiselect = false;
                OFD.Title = m_Message38;
                if (OFD.ShowDialog() != DialogResult.OK)
                {
                    // A cancelled dialog clears the file name, so the update stops, and signals
                    // the wait handle.
                    m_eCosUpdateFileName = null;
                    m_AskFileNameEvent.Set();
                    return;
                }

                if (!OFD.CheckFileExists)
                {
                    m_AskFileNameEvent.Set();
                    throw new Exception(m_Message10);
                }
                // The rest repeats the trailer parsing of BatchUpdateFirmwareFile and leaves the
                // version, layout fields and payload in the member fields for the update thread.
                m_eCosUpdateFileName = null;
                string fileName = OFD.FileName;
                FileInfo fi = new FileInfo(fileName);
                long lengthHeaderNotCount = fi.Length - 48;

                if (lengthHeaderNotCount <= 0)
                {
                    m_AskFileNameEvent.Set();
                    throw new Exception(m_Message39);
                }

                using (Stream s = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {
                byte[] buffer = new byte[4];
                int offset = -4;
                s.Seek(offset, SeekOrigin.End);
                s.Read(buffer, 0, 4);
                Array.Reverse(buffer);
                m_FirmwareChecksum = BitConverter.ToUInt32(buffer, 0);

                offset -= 4;
                s.Seek(offset, SeekOrigin.End);
                s.Read(buffer, 0, 4);
                if (!UInt16.TryParse(Encoding.ASCII.GetString(buffer), System.Globalization.NumberStyles.HexNumber
                    , null, out m_FirmwareDeviceType))
                {
                    m_AskFileNameEvent.Set();
                    throw new Exception(m_Message51);
                }
                if (m_FirmwareDeviceType != DeviceType)
                {
                    m_AskFileNameEvent.Set();
                    throw new Exception(m_Message40);

                }

                offset -= 4;
                s.Seek(offset, SeekOrigin.End);
                s.Read(buffer, 0, 4);

                Array.Reverse(buffer);

                m_FirmwareMinorVersion = BitConverter.ToUInt16(buffer, 0);
                m_FirmwareMajorVersion = BitConverter.ToUInt16(buffer, 2);

                offset -= 4;
                s.Seek(offset, SeekOrigin.End);
                s.Read(buffer, 0, 4);
                Array.Reverse(buffer);

                UInt32 magic = BitConverter.ToUInt32(buffer, 0);
                if (magic != ImageDumpHandler.Magic)
                {
                    m_AskFileNameEvent.Set();
                    throw new Exception(m_Message52);
                }

                int[] trailerValues = new int[4];
                for (int j = 0; j < 4; j++)
                {
                    offset -= 4;
                    s.Seek(offset, SeekOrigin.End);
                    s.Read(buffer, 0, 4);
                    Array.Reverse(buffer);
                    trailerValues[j] = BitConverter.ToInt32(buffer, 0);

                    offset -= 4;
                    s.Seek(offset, SeekOrigin.End);
                    s.Read(buffer, 0, 4);
                    Array.Reverse(buffer);
                    magic = BitConverter.ToUInt32(buffer, 0);
                    if (magic != ImageDumpHandler.Magic)
                    {
                        m_AskFileNameEvent.Set();
                        throw new Exception(m_Message52);
                    }
                }

                m_KernalStartAddr = trailerValues[3];
                m_RomfsStartAddr = trailerValues[2];
                m_KernalLength = trailerValues[1];
                m_RomfsLength = trailerValues[0];

                m_FirmwareFileContent = new byte[lengthHeaderNotCount];
                s.Seek(0, SeekOrigin.Begin);
                s.Read(m_FirmwareFileContent, 0, (int)lengthHeaderNotCount);
                UInt32 tempChecksum = 0;
                foreach (byte b in m_FirmwareFileContent)
                {
                    tempChecksum += b;
                }
                if (tempChecksum != m_FirmwareChecksum)
                {
                    m_AskFileNameEvent.Set();
                    throw new Exception(m_Message41);
                }
                }
                m_eCosUpdateFileName = fileName;
                m_AskFileNameEvent.Set();
            }
        }
        /// <summary>
        /// Runs on its own thread. If no file has been chosen yet it asks for one and waits, then
        /// checks reachability, and finally starts the asynchronous transfer.
        /// </summary>
        protected override void ThreadUpdateViaRedboot()
        {
            Status = EnumStatus.Updating;

            if (m_eCosUpdateFileName == null
                || m_eCosUpdateFileName.Length == 0)
            {
                m_AskFileNameEvent.Reset();
                try
                {
                    AskForRedbootUpdateFile();
                }
                catch (Exception ex)
                {
                    SelnoviaLog.LogException(ex, ToString());
                    OnNotifyMessage(ex.Message);
                    OnFirmwareUpdateComplete(false);
                    return;
                }
                m_AskFileNameEvent.WaitOne();
                if (m_eCosUpdateFileName == null
                    || m_eCosUpdateFileName.Length == 0)
                {
                    OnFirmwareUpdateComplete(false);
                    return;
                }
            }

            // Up to ten pings. An unreachable reply ends the update as failed and a successful
            // reply stops the loop. Any other status is retried, and after ten such replies the
            // loop ends and the update continues. A PingException is logged and also goes ahead.
            int tryTimes = 0;
            while (tryTimes++ < 10)
            {
                using (Ping pinger = new Ping())
                {
                try
                {
                PingReply reply = pinger.Send(m_IPEndPoint.Address);
                if (reply.Status == IPStatus.DestinationHostUnreachable)
                {
                    OnFirmwareUpdateComplete(false);
                    return;

                }
                else if (reply.Status == IPStatus.Success)
                {
                    break;
                }
                }
                catch (PingException ex)
                {
                    SelnoviaLog.LogException(ex, ToString());
                    break;
                }
                }
            }

            try
            {
                // Any error while building the handler is logged and reported as a failed update.
                m_FirmwareUpdateHandlerV2 = new FirmwareUpdateHandlerV2(m_MainForm, this, m_LocalInterfaceIP
                    , m_IPEndPoint, m_FirmwareMajorVersion, m_FirmwareMinorVersion, m_KernalStartAddr,
                    m_KernalLength, m_RomfsStartAddr, m_RomfsLength, m_FirmwareFileContent);

            }
            catch (Exception e)
            {
                SelnoviaLog.LogException(e, ToString());
                OnFirmwareUpdateComplete(false);
                return;
            }
            m_FirmwareUpdateHandlerV2.UpdateFirmwareMode = UpdateFirmwareMode;
            // The handler is subscribed before BeginUpdate so that the confirmation raised during
            // the transfer is received.
            m_FirmwareUpdateHandlerV2.UserConfirmed += new FirmwareUpdateEvent(HandleRedbootFrimwareHandlerOnUserConfirmed);
            m_FirmwareUpdateHandlerV2.BeginUpdate(new AsyncCallback(HandleRedbootFirmwareUpdateHandlerEndUpdate));
        }
        
        protected override void HandleRedbootFirmwareUpdateHandlerEndUpdate(IAsyncResult ar)
        {
            m_FirmwareUpdateHandlerV2.EndUpdate(ar);
            // Clearing the name makes the next update run prompt for a file again.
            m_eCosUpdateFileName = null;
        }
        /// <summary>
        /// Runs when the update handler reports the user-confirmed result. The device is marked as
        /// booting and treated as lost until it is found again, and batch listeners receive the
        /// result as an integer.
        /// </summary>
        protected override void HandleRedbootFrimwareHandlerOnUserConfirmed(DeviceBase device, FirmwareUpdateResult fur)
        {
            m_FirmwareUpdateHandlerV2 = null;
            Status = EnumStatus.Offline;
            OnLostContact();
            if (OnBatchDone != null)
            {
                OnBatchDone(device, (int)fur);
            }
        }
        #endregion

        #endregion

    }
}
