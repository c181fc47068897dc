/*
 * Describes one serial device server model to the host tool: fixed port counts, feature flags,
 * embedded pictures, and lazily built tree nodes and configuration forms. The firmware path starts
 * in HandleContextMenuUpdateFirmware, which confirms the device answers and calls
 * AskForRedbootUpdateFile. That method, or BatchUpdateFirmwareFile for batch runs, checks the
 * image's 48-byte trailer and byte-sum checksum, then loads the image into m_FirmwareFileContent.
 * After a downgrade warning and an update request, the socket is closed and ThreadUpdateViaRedboot
 * hands the image and its kernel and romfs addresses to FirmwareUpdateHandlerV2.
 * m_AskFileNameEvent links the steps: every exit of file selection sets it, so a waiting thread
 * resumes, and a still-empty file name then means no file was chosen.
 */
using System;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using System.Text;
using System.IO;
using System.Threading;
using System.Globalization;
using System.Drawing;
using Microsoft.Win32;

using SelbeVex;
using ObdaTia;
using JALBEBEXConfigNew;

namespace EKI1322
{
    public class DeviceEKI1322 : DeviceBase
    {
        /// <summary>
        /// Identity constants; DeviceType returns DEVICETYPE, and a firmware image is accepted only
        /// if the model code in its trailer equals this value.
        /// </summary>
        static readonly ushort DEVICEGROUP      = (ushort)0;
        static readonly ushort DEVICETYPE       = (ushort)0x1322;
        static readonly String DEVICETYPENAME       = @"EKI-1322";
        /// <summary>
        /// These statics are shared by every instance of this model. The bitmaps and the type
        /// picture box are built on first use and then reused.
        /// </summary>
        static Bitmap m_NodeIcon = null;
        static Bitmap m_PinPicture = null;
        /// <summary>
        /// One tree node for the device type, created when the class is first used and returned by
        /// TypeNode for every instance.
        /// </summary>
        static TreeNode m_TypeNode = new TreeNode(DeviceEKI1322.DEVICETYPENAME);
        static PictureBox m_TypeForm = null;

#region PROPERTIES
        public override ushort DeviceGroup
        {
            get
            {
                return DeviceEKI1322.DEVICEGROUP;
            }
        }
        public override ushort DeviceType
        {
            get
            {
                return DeviceEKI1322.DEVICETYPE;
            }
        }
        public override string DeviceTypeName
        {
            get
            {
                return DeviceEKI1322.DEVICETYPENAME;
            }
        }
        /// <summary>
        /// Port counts drive array sizes elsewhere: InitConfigData sizes the system, Ethernet and
        /// DNS data by EthPortAmount (1) and the serial port data by ComPortAmount (2).
        /// </summary>
        public override ushort LanPortAmount
        {
            get { return 0; }
        }
        public override ushort EthRealAmount
        {
            get { return 1; }
        }
        public override ushort EthPortAmount
        {
            get { return 1; }
        }
        public override ushort ComPortAmount
        {
            get { return 2; }
        }
        public override ushort FiberPortAmount
        {
            get { return 0; }
        }
        public override ushort SFPPortAmount
        {
            get { return 0; }
        }
        public override ushort ComboPortAmount
        {
            get { return 0; }
        }
        public override TreeNode TypeNode
        {
            get
            {
                return m_TypeNode;
            }
        }
        public override Bitmap NodeIcon
        {
            get
            {
                if (m_NodeIcon == null)
                {
                    // Bitmap(Type, string) loads an embedded manifest resource scoped to this
                    // type's namespace, so the resource must stay embedded under that relative
                    // name.
                    m_NodeIcon = new Bitmap(this.GetType(), @"images.EKI.ico");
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
                    m_PinPicture = new Bitmap(this.GetType(), @"images.PIN-NEW.JPG");
                }
                return m_PinPicture;
            }
        }
        public override bool SupportRestoreDefault
        {
            get { return true; }
        }
        public override bool SupportExportSerialConfig
        {
            get { return false; }
        }
        public override bool SupportSystemForm
        {
            get { return false; }
        }
        public override bool SupportWebConfig
        {
            get { return true; }
        }
        public override bool SupportDhcp
        {
            get { return true; }
        }
        public override bool SupportDhcpTimeout
        {
            get { return true; }
        }
        public override bool SupportDns
        {
            get { return true; }
        }
        public override bool SupportIPv6
        {
            get { return true; }
        }
        public override bool SupportRVCOM
        {
            get { return true; }
        }
        public override uint TcpRecvTimeout
        {
            get { return 30000; }
        }

#endregion // PROPERTIES

        public DeviceEKI1322()
        {
        }
        public override event BatchUpdateFirmwareHandler OnBatchDone;
        /// <summary>
        /// Image layout values from the trailer, set only after all trailer checks pass and passed
        /// unchanged to FirmwareUpdateHandlerV2.
        /// </summary>
        protected int m_KernalStartAddr = 0;
        protected int m_RomfsStartAddr = 0;
        protected int m_KernalLength = 0;
        protected int m_RomfsLength = 0;
        /// <summary>
        /// Non-null only while an update is running; HandleRedbootFrimwareHandlerOnUserConfirmed
        /// clears it when the update ends.
        /// </summary>
        protected FirmwareUpdateHandlerV2 m_FirmwareUpdateHandlerV2 = null;
        private DnsInfoV2 m_DnsInfos = null;

        public override DeviceBase FactoryMethod()
        {
            return new DeviceEKI1322();
        }
        public override TreeNode GetNode()
        {
            if (m_Node == null)
            {
                // Built once per instance; the Ethernet port child is attached only on this first
                // call, so later calls return the same node without adding duplicate children.
                m_Node = m_Node = new TreeNode(this.DeviceName);
                this.AppendEthPortNode();
            }
            return m_Node;
        }
        public override Control GetTypeForm()
        {
            if (m_TypeForm == null)
            {
                // One picture box serves every device of this type, so a control already placed in
                // one parent is the same object handed out again.
                m_TypeForm = new PictureBox();
                m_TypeForm.Image = new Bitmap(this.GetType(), @"images.EKI-1322.jpg");
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                m_TypeForm.MaximumSize = new Size(440, 440);
                m_TypeForm.MinimumSize = new Size(50, 50);
            }
            return m_TypeForm;
        }
        public override Control GetDeviceForm()
        {
            // While the form is locked no form is returned; callers must handle null.
            if (FormLocked)
            {
                return null;
            }

            if (m_Form == null)
            {
                // Created once with only the summary tab, and filled from current data at that
                // moment. Later calls return the same form without refreshing it.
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
        /// <summary>
        /// Only the basic Ethernet caption gets a form; any other caption returns null. Each index
        /// gets one form, registered in m_ConfigForms the first time, so repeated calls never
        /// register it twice.
        /// </summary>
        public override ConfigDataBaseForm GetEthPortFormTabPage(String caption, int index)
        {
            if (caption == m_TabEthPortBasicCaption)
            {
                if (m_EthBasicForm[index] == null)
                {
                    m_EthBasicForm[index] = new SingleEthernetConfigForm(this);
                    // The form shares the same system, Ethernet and DNS objects that
                    // InitConfigData added, so its edits act on those instances.
                    m_EthBasicForm[index].SetFormData(m_SysInfo, m_EthInfos, m_DnsInfos, index);
                    m_ConfigForms.Add(m_EthBasicForm[index]);
                }
                return m_EthBasicForm[index];
            }
            return null;
        }
        protected override void InitConfigData()
        {
            m_SysInfo = new SysInfoV2((uint)EthPortAmount);
            m_ConfigData.Add(m_SysInfo);

            m_EthInfos = new EthernetBaseInfoV2((uint)EthPortAmount);
            m_ConfigData.Add(m_EthInfos);

            m_DnsInfos = new DnsInfoV2((uint)EthPortAmount);
            // Copied before the object is registered so the DNS data knows whether the DHCP
            // timeout applies.
            m_DnsInfos.SupportDhcpTimeout = this.SupportDhcpTimeout;
            m_ConfigData.Add(m_DnsInfos);

            // In lite mode no serial port data is created, so m_PortInfos stays unset; the monitor
            // data below is created in both modes.
            if (!SelnoviaWork.GetInstance().LiteMode)
            {
                m_PortInfos = new PortBaseInfoV2((uint)ComPortAmount);
                m_ConfigData.Add(m_PortInfos);
            }

            m_MonitorInfos = new PortMonitorInfoV2((uint)ComPortAmount);
            m_ConfigData.Add(m_MonitorInfos);
        }
        protected override void PostInitConfigData()
        {

            // The DHCP and BOOTP mode flags are set before the base call, so
            // base.PostInitConfigData already sees them.
            m_SysInfo.SupportDHCP = true;
            m_SysInfo.SupportEthModeDhcp = true;
            m_SysInfo.SupportEthModeBootp = true;
            m_SysInfo.SupportEthModeDhcpBootp = true;

            base.PostInitConfigData();
        }
        /// <summary>
        /// Runs the same trailer and checksum checks as AskForRedbootUpdateFile without a dialog,
        /// for batch updates. Any failure is logged and reported through OnNotifyMessage and
        /// returns false. On success the file name stays stored, so ThreadUpdateViaRedboot will not
        /// ask for a file.
        /// </summary>
        public override bool BatchUpdateFirmwareFile(String filename)
        {
            this.m_eCosUpdateFileName = filename;
            FileInfo fInfo = new FileInfo(this.m_eCosUpdateFileName);
            Int64 fileSize = fInfo.Length;
            // The last 48 bytes are the trailer: checksum, model code, version, a magic word, then
            // four value-and-magic pairs (4 + 4 + 4 + 4 + 4×8 = 48). A file of 48 bytes or less
            // has no payload and is rejected.
            fileSize -= 48;

            Stream fstream = null;
            try
            {
                if (fileSize <= 0)
                {
                    // The event is set before each throw so a thread waiting on the file choice is
                    // released even on failure.
                    this.m_AskFileNameEvent.Set();
                    throw new Exception(m_Message39);
                }
                fstream = new FileStream(this.m_eCosUpdateFileName, FileMode.Open, FileAccess.Read);
                Byte[] word = new Byte[4];
                int offset = -1 * 4;
                fstream.Seek(offset, SeekOrigin.End);
                fstream.Read(word, 0, 4);
                // Each trailer word is stored with the high byte first; reversing the four bytes
                // lets BitConverter read it on a little-endian host. For example, stored bytes 00
                // 00 12 34 become 34 12 00 00, which reads as 0x1234.
                Array.Reverse(word);
                this.m_FirmwareChecksum = BitConverter.ToUInt32(word, 0);

                offset -= 4;
                fstream.Seek(offset, SeekOrigin.End);
                fstream.Read(word, 0, 4);
                // The model code is four ASCII hex characters, not a binary word. For example, the
                // text "1322" parses to 0x1322, which matches DEVICETYPE; text that is not hex is
                // rejected.
                if (false == UInt16.TryParse(Encoding.ASCII.GetString(word), NumberStyles.HexNumber, null, out this.m_FirmwareDeviceType))
                {
                    this.m_AskFileNameEvent.Set();
                    throw new Exception(m_Message51);
                }
                if (this.m_FirmwareDeviceType != this.DeviceType)
                {
                    this.m_AskFileNameEvent.Set();
                    throw new Exception(m_Message40);
                }

                offset -= 4;
                fstream.Seek(offset, SeekOrigin.End);
                fstream.Read(word, 0, 4);
                Array.Reverse(word);
                // After reversal, the low half holds the minor version and the high half the
                // major. For example, stored bytes 00 02 00 05 give major 2 and minor 5.
                this.m_FirmwareMinorVersion = BitConverter.ToUInt16(word, 0);
                this.m_FirmwareMajorVersion = BitConverter.ToUInt16(word, 2);

                offset -= 4;
                fstream.Seek(offset, SeekOrigin.End);
                fstream.Read(word, 0, 4);
                Array.Reverse(word);
                if (ObdaTia.ImageDumpHandler.Magic != BitConverter.ToUInt32(word, 0))
                {
                    this.m_AskFileNameEvent.Set();
                    throw new Exception(m_Message52);
                }

                // Walking back from the end, each of the four values sits just after its own magic
                // word. Index 0 is nearest the end (romfs length) and index 3 is farthest (kernel
                // start).
                int[] trailerValues = { 0, 0, 0, 0 };

                for (int index = 0; index < 4; index++)
                {
                    offset -= 4;
                    fstream.Seek(offset, SeekOrigin.End);
                    fstream.Read(word, 0, 4);
                    Array.Reverse(word);
                    trailerValues[index] = BitConverter.ToInt32(word, 0);

                    offset -= 4;
                    fstream.Seek(offset, SeekOrigin.End);
                    fstream.Read(word, 0, 4);
                    Array.Reverse(word);
                    if (ObdaTia.ImageDumpHandler.Magic != BitConverter.ToUInt32(word, 0))
                    {
                        this.m_AskFileNameEvent.Set();
                        throw new Exception(m_Message52);
                    }
                }

                this.m_KernalStartAddr = trailerValues[3];
                this.m_RomfsStartAddr = trailerValues[2];
                this.m_KernalLength = trailerValues[1];
                this.m_RomfsLength = trailerValues[0];

                // Only the payload is kept; the trailer is excluded from both the buffer and the
                // checksum.
                this.m_FirmwareFileContent = new Byte[fileSize];
                fstream.Seek(0, SeekOrigin.Begin);
                fstream.Read(this.m_FirmwareFileContent, 0, System.Convert.ToInt32(fileSize));

                uint checkSum = 0;
                // The checksum is the plain sum of payload bytes, wrapping modulo 2^32 in the
                // default unchecked context. For example, bytes 01 02 FF sum to 0x102, which must
                // equal the trailer's first word.
                foreach (Byte byte_val in this.m_FirmwareFileContent)
                {
                    checkSum += byte_val;
                }
                if (checkSum != this.m_FirmwareChecksum)
                {
                    this.m_AskFileNameEvent.Set();
                    throw new Exception(m_Message41);
                }
                this.m_AskFileNameEvent.Set();
            }
            catch (Exception ex)
            {
                this.m_eCosUpdateFileName = null;
                SelnoviaLog.LogException(ex, this.ToString());
                this.OnNotifyMessage(ex.Message);
                return false;
            }
            finally
            {
                if (fstream != null)
                {
                    fstream.Close();
                }
            }

            return true;
        }
        protected override void HandleContextMenuUpdateFirmware(object sender, System.EventArgs e)
        {
            // The update needs a live direct connection for m_IPEndPoint and m_ActiveDataBase
            // below; without one the user is told and nothing changes.
            if (!this.TryQueryWithDirectConnect())
            {
                MessageBox.Show(DeviceBase.m_Message37);
                return;
            }
            // Reset before asking so the WaitOne below blocks until this selection finishes. If
            // the dialog is marshalled to the UI thread, this thread waits for it.
            this.m_AskFileNameEvent.Reset();

            try
            {
                AskForRedbootUpdateFile();
            }
            catch (Exception ex)
            {
                SelnoviaLog.LogException(ex, this.ToString());
                this.OnNotifyMessage(ex.Message);
                return;
            }
            this.m_AskFileNameEvent.WaitOne();
            if ((this.m_eCosUpdateFileName == null) || (this.m_eCosUpdateFileName.Length == 0))
            {
                return;
            }
            // Warns when the image is older than the running firmware. For example, with device
            // 2.5 and file 2.3 the majors are equal and minor 3 < 5, so the user must confirm; 3.0
            // over 2.5 goes ahead without asking.
            if ((this.m_FirmwareMajorVersion < this.m_SysInfo.wFWVMajor) ||
                ((this.m_FirmwareMajorVersion == this.m_SysInfo.wFWVMajor) && (this.m_FirmwareMinorVersion < this.m_SysInfo.wFWVMinor)))
            {
                if (MessageBox.Show(DeviceBase.m_Message62, DeviceBase.m_Message63,
                        MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                {
                    return;
                }
            }

            FirmwareUpdateInfoV2 fuInfo = new FirmwareUpdateInfoV2(this.m_IPEndPoint.Address, this.m_FirmwareMajorVersion, this.m_FirmwareMinorVersion);
            fuInfo.NodeIdHigh = m_ActiveDataBase.NodeIdHigh;
            fuInfo.NodeIdLow = m_ActiveDataBase.NodeIdLow;
            fuInfo.MessageVersion = m_ActiveDataBase.MessageVersion;
            fuInfo.DeviceType = this.DeviceType;
            // The standard update mode is requested; this mode is copied into the update handler
            // when it is created in ThreadUpdateViaRedboot.
            this.UpdateFirmwareMode = FirmwareUpdateMode.STANDARD;
            if (!this.OnRequestUpdate(fuInfo))
            {
                SelnoviaLog.WriteLog(MsgLevel.Warning, "Ask for firmware update failed!");
                return;
            }

            // The device's normal socket is taken out of the dispatcher and closed before the
            // update thread starts, leaving m_Socket null from here on.
            SocketDispatcher.Instance.DelSocket(this.m_Socket);
            this.m_Socket.Close();
            this.m_Socket = null;

            this.HandleContextMenuRedbootUpdate(sender, e);
        }

        protected override void HandleContextMenuRedbootUpdate(object sender, EventArgs e)
        {
            // The update runs on its own thread so that pinging and handler setup do not block the
            // caller.
            Thread firmwareUpdateThread = new Thread(new ThreadStart(ThreadUpdateViaRedboot));
            firmwareUpdateThread.Name = "UbootUpdateThread";
            firmwareUpdateThread.Start();
        }

        protected override void AskForRedbootUpdateFile()
        {
            // When called from a worker thread, the dialog is queued to the UI thread and this
            // call returns at once; the caller learns the outcome only through m_AskFileNameEvent
            // and m_eCosUpdateFileName.
            if (this.m_MainForm.InvokeRequired)
            {
                this.m_MainForm.BeginInvoke(new NoArgsEventHandler(this.AskForRedbootUpdateFile));
                return;
            }

            OpenFileDialog openFileDlg = new OpenFileDialog();
            openFileDlg.Filter = "Bin files (*.bin)|*.bin|All files (*.*)|*.*";
            openFileDlg.FilterIndex = 1;
            openFileDlg.RestoreDirectory = true;
            openFileDlg.Multiselect = false;
            openFileDlg.Title = DeviceBase.m_Message38;
            // Cancelling clears m_eCosUpdateFileName, so the update stops, and releases the waiter.
            if (openFileDlg.ShowDialog() != DialogResult.OK)
            {
                this.m_eCosUpdateFileName = null;
                this.m_AskFileNameEvent.Set();
                return;
            }
            if (!openFileDlg.CheckFileExists)
            {
                this.m_AskFileNameEvent.Set();
                throw new Exception(DeviceBase.m_Message10);
            }
            this.m_eCosUpdateFileName = null;
            String fileName = openFileDlg.FileName;
            FileInfo fInfo = new FileInfo(fileName);
            Int64 fileSize = fInfo.Length;
            fileSize -= 48;
            if (fileSize <= 0)
            {
                this.m_AskFileNameEvent.Set();
                throw new Exception(m_Message39);
            }
            using (Stream fstream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
            Byte[] word = new Byte[4];
            int offset = -1 * 4;
            fstream.Seek(offset, SeekOrigin.End);
            fstream.Read(word, 0, 4);
            Array.Reverse(word);
            this.m_FirmwareChecksum = BitConverter.ToUInt32(word, 0);

            offset -= 4;
            fstream.Seek(offset, SeekOrigin.End);
            fstream.Read(word, 0, 4);
            if (false == UInt16.TryParse(Encoding.ASCII.GetString(word), NumberStyles.HexNumber, null, out this.m_FirmwareDeviceType))
            {
                this.m_AskFileNameEvent.Set();
                throw new Exception(m_Message51);
            }
            if (this.m_FirmwareDeviceType != this.DeviceType)
            {
                this.m_AskFileNameEvent.Set();
                throw new Exception(m_Message40);
            }

            offset -= 4;
            fstream.Seek(offset, SeekOrigin.End);
            fstream.Read(word, 0, 4);
            Array.Reverse(word);
            this.m_FirmwareMinorVersion = BitConverter.ToUInt16(word, 0);
            this.m_FirmwareMajorVersion = BitConverter.ToUInt16(word, 2);

            offset -= 4;
            fstream.Seek(offset, SeekOrigin.End);
            fstream.Read(word, 0, 4);
            Array.Reverse(word);
            if (ObdaTia.ImageDumpHandler.Magic != BitConverter.ToUInt32(word, 0))
            {
                this.m_AskFileNameEvent.Set();
                throw new Exception(m_Message52);
            }

            int[] trailerValues = { 0, 0, 0, 0 };

            for (int index = 0; index < 4; index++)
            {
                offset -= 4;
                fstream.Seek(offset, SeekOrigin.End);
                fstream.Read(word, 0, 4);
                Array.Reverse(word);
                trailerValues[index] = BitConverter.ToInt32(word, 0);

                offset -= 4;
                fstream.Seek(offset, SeekOrigin.End);
                fstream.Read(word, 0, 4);
                Array.Reverse(word);
                if (ObdaTia.ImageDumpHandler.Magic != BitConverter.ToUInt32(word, 0))
                {
                    this.m_AskFileNameEvent.Set();
                    throw new Exception(m_Message52);
                }
            }

            this.m_KernalStartAddr = trailerValues[3];
            this.m_RomfsStartAddr = trailerValues[2];
            this.m_KernalLength = trailerValues[1];
            this.m_RomfsLength = trailerValues[0];

            // The validated payload and layout values are kept in fields for
            // ThreadUpdateViaRedboot, which passes them on without reading the file again.
            this.m_FirmwareFileContent = new Byte[fileSize];
            fstream.Seek(0, SeekOrigin.Begin);
            fstream.Read(this.m_FirmwareFileContent, 0, System.Convert.ToInt32(fileSize));

            UInt32 checkSum = 0;
            foreach (Byte byte_val in this.m_FirmwareFileContent)
            {
                checkSum += byte_val;
            }
            if (checkSum != this.m_FirmwareChecksum)
            {
                this.m_AskFileNameEvent.Set();
                throw new Exception(m_Message41);
            }
            }
            this.m_eCosUpdateFileName = fileName;
            this.m_AskFileNameEvent.Set();
        }
        protected override void ThreadUpdateViaRedboot()
        {
            this.Status = EnumStatus.Updating;

            // The dialog is skipped when a name is already set by an earlier selection or by
            // BatchUpdateFirmwareFile. Otherwise the user is asked here, and an empty name after
            // the wait ends the update as failed.
            if ((this.m_eCosUpdateFileName == null) || (this.m_eCosUpdateFileName.Length == 0))
            {
                this.m_AskFileNameEvent.Reset();
                try
                {
                    AskForRedbootUpdateFile();
                }
                catch (Exception ex)
                {
                    SelnoviaLog.LogException(ex, this.ToString());
                    this.OnNotifyMessage(ex.Message);
                    this.OnFirmwareUpdateComplete(false);
                    return;
                }
                this.m_AskFileNameEvent.WaitOne();

                if ((this.m_eCosUpdateFileName == null) || (this.m_eCosUpdateFileName.Length == 0))
                {
                    this.OnFirmwareUpdateComplete(false);
                    return;
                }
            }

            // Up to 10 pings. Unreachable aborts with failure and success stops the loop. Any
            // other status tries again, and after ten such replies the update still goes ahead. A
            // PingException is logged and also goes ahead.
            int retry = 0;
            while (retry++ < 10)
            {
                using (Ping pingSender = new Ping())
                {
                try
                {
                    PingReply reply = pingSender.Send(this.m_IPEndPoint.Address);
                    if (reply.Status == IPStatus.DestinationHostUnreachable)
                    {
                        this.OnFirmwareUpdateComplete(false);
                        return;
                    }
                    if (reply.Status == IPStatus.Success)
                    {
                        break;
                    }
                }
                catch (PingException ex)
                {
                    SelnoviaLog.LogException(ex, this.ToString());
                    break;
                }
                }
            }

            try
            {
                // The constructor gets the image, version and the kernel and romfs addresses and
                // lengths from the trailer. If it throws, the update is reported as failed before
                // anything is sent.
                this.m_FirmwareUpdateHandlerV2
                     = new FirmwareUpdateHandlerV2(this.m_MainForm, this,
                                                   this.m_LocalInterfaceIP,
                                                   this.m_IPEndPoint,
                                                   this.m_FirmwareMajorVersion, this.m_FirmwareMinorVersion,
                                                   this.m_KernalStartAddr, this.m_KernalLength, this.m_RomfsStartAddr, this.m_RomfsLength,
                                                   this.m_FirmwareFileContent);
            }
            catch (Exception ex)
            {
                SelnoviaLog.LogException(ex, this.ToString());
                this.OnFirmwareUpdateComplete(false);
                return;
            }

            this.m_FirmwareUpdateHandlerV2.UpdateFirmwareMode = this.UpdateFirmwareMode;
            // The confirmation handler is attached before BeginUpdate, so the end-of-update result
            // is never missed.
            this.m_FirmwareUpdateHandlerV2.UserConfirmed += new FirmwareUpdateEvent(this.HandleRedbootFrimwareHandlerOnUserConfirmed);
            this.m_FirmwareUpdateHandlerV2.BeginUpdate(new AsyncCallback(this.HandleRedbootFirmwareUpdateHandlerEndUpdate));
        }
        protected override void HandleRedbootFirmwareUpdateHandlerEndUpdate(IAsyncResult ar)
        {
            this.m_FirmwareUpdateHandlerV2.EndUpdate(ar);
            // Clearing the name makes the next update ask for a file again instead of reusing this
            // image.
            this.m_eCosUpdateFileName = null;
        }
        protected override void HandleRedbootFrimwareHandlerOnUserConfirmed(DeviceBase device, FirmwareUpdateResult fur)
        {
            // After the update the device is expected to restart, so the handler is dropped and
            // the device marked as out of contact. Batch listeners then get the result as an int.
            this.m_FirmwareUpdateHandlerV2 = null;
            this.Status = EnumStatus.Offline;

            this.OnLostContact();

            if (this.OnBatchDone != null)
            {
                this.OnBatchDone(device, (int)fur);
            }
        }
    }
}
