/*
 * Firmware update, batch firmware update, CA file update and image dump of DeviceBase. A firmware
 * file ends with a 48-byte trailer (read from the end, each word high byte first): checksum (byte
 * sum of the payload), the model as four ASCII hex digits, version (major in the high half), a
 * Magic word, then four Magic-tagged values: romfs length, kernel length, romfs start, kernel
 * start. After the device accepted FirmwareUpdateInfoV2 it is reset and FirmwareUpdateHandlerV2
 * hands the payload to its boot loader.
 */
using System;
using System.IO;
using System.Globalization;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using SelbeVex;
using JALBEBEXConfigBase;
using JALBEBEXConfigNew;

namespace ObdaTia
{
    public abstract partial class DeviceBase
    {
        #region Member variables
        private const int FirmwareTrailerSize = 48;
        private int m_FirmwareKernelStartAddr;
        private int m_FirmwareKernelLength;
        private int m_FirmwareRomfsStartAddr;
        private int m_FirmwareRomfsLength;
        private FirmwareUpdateHandlerV2 m_FirmwareHandler;
        #endregion

        #region Firmware file
        /// <summary>
        /// Reads and checks a firmware file: fills m_FirmwareChecksum, m_FirmwareDeviceType, the
        /// version, the flash layout and m_FirmwareFileContent (payload without trailer). Throws
        /// with the user's message when the file does not fit this device.
        /// </summary>
        protected void ReadFirmwareFile(string fileName)
        {
            if (!File.Exists(fileName))
                throw new Exception(m_Message10);

            long fileSize = new FileInfo(fileName).Length - FirmwareTrailerSize;
            if (fileSize <= 0)
                throw new Exception(m_Message39);

            using (Stream fstream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                byte[] word = new byte[4];
                int offset = -4;

                fstream.Seek(offset, SeekOrigin.End);
                fstream.Read(word, 0, 4);
                Array.Reverse(word);
                m_FirmwareChecksum = BitConverter.ToUInt32(word, 0);

                offset -= 4;
                fstream.Seek(offset, SeekOrigin.End);
                fstream.Read(word, 0, 4);
                if (!UInt16.TryParse(Encoding.ASCII.GetString(word), NumberStyles.HexNumber, null, out m_FirmwareDeviceType))
                    throw new Exception(m_Message51);
                if (m_FirmwareDeviceType != DeviceType)
                    throw new Exception(m_Message40);

                offset -= 4;
                fstream.Seek(offset, SeekOrigin.End);
                fstream.Read(word, 0, 4);
                Array.Reverse(word);
                m_FirmwareMinorVersion = BitConverter.ToUInt16(word, 0);
                m_FirmwareMajorVersion = BitConverter.ToUInt16(word, 2);

                offset -= 4;
                fstream.Seek(offset, SeekOrigin.End);
                fstream.Read(word, 0, 4);
                Array.Reverse(word);
                if (BitConverter.ToUInt32(word, 0) != ImageDumpHandler.Magic)
                    throw new Exception(m_Message52);

                int[] sizes = { 0, 0, 0, 0 };
                for (int index = 0; index < 4; index++)
                {
                    offset -= 4;
                    fstream.Seek(offset, SeekOrigin.End);
                    fstream.Read(word, 0, 4);
                    Array.Reverse(word);
                    sizes[index] = BitConverter.ToInt32(word, 0);

                    offset -= 4;
                    fstream.Seek(offset, SeekOrigin.End);
                    fstream.Read(word, 0, 4);
                    Array.Reverse(word);
                    if (BitConverter.ToUInt32(word, 0) != ImageDumpHandler.Magic)
                        throw new Exception(m_Message52);
                }
                m_FirmwareKernelStartAddr = sizes[3];
                m_FirmwareRomfsStartAddr = sizes[2];
                m_FirmwareKernelLength = sizes[1];
                m_FirmwareRomfsLength = sizes[0];

                m_FirmwareFileContent = new byte[fileSize];
                fstream.Seek(0, SeekOrigin.Begin);
                int read = 0;
                while (read < fileSize)
                {
                    int n = fstream.Read(m_FirmwareFileContent, read, (int)fileSize - read);
                    if (n <= 0)
                        throw new Exception(m_Message39);
                    read += n;
                }
            }

            uint checkSum = 0;
            foreach (byte b in m_FirmwareFileContent)
            {
                checkSum += b;
            }
            if (checkSum != m_FirmwareChecksum)
                throw new Exception(m_Message41);

            if (ImageFileNeedByteSwap)
            {
                for (int i = 0; i + 1 < m_FirmwareFileContent.Length; i += 2)
                {
                    byte t = m_FirmwareFileContent[i];
                    m_FirmwareFileContent[i] = m_FirmwareFileContent[i + 1];
                    m_FirmwareFileContent[i + 1] = t;
                }
            }
        }

        /// <summary>
        /// Asks for the firmware file on the UI thread and checks it; m_AskFileNameEvent is set
        /// when done, m_eCosUpdateFileName stays empty when nothing usable was chosen.
        /// </summary>
        protected virtual void AskForRedbootUpdateFile()
        {
            if (m_MainForm != null && m_MainForm.InvokeRequired)
            {
                m_MainForm.BeginInvoke(new NoArgsEventHandler(AskForRedbootUpdateFile));
                return;
            }

            m_eCosUpdateFileName = null;
            try
            {
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.Filter = "Bin files (*.bin)|*.bin|All files (*.*)|*.*";
                dlg.FilterIndex = 1;
                dlg.RestoreDirectory = true;
                dlg.Multiselect = false;
                dlg.Title = m_Message38;
                if (dlg.ShowDialog() != DialogResult.OK)
                    return;

                ReadFirmwareFile(dlg.FileName);
                m_eCosUpdateFileName = dlg.FileName;
            }
            catch (Exception ex)
            {
                SelnoviaLog.LogException(ex, ToString());
                OnNotifyMessage(ex.Message);
            }
            finally
            {
                m_AskFileNameEvent.Set();
            }
        }

        /// <summary>
        /// Takes a firmware file for a batch update without asking; false when it does not fit.
        /// </summary>
        public virtual bool BatchUpdateFirmwareFile(string filename)
        {
            try
            {
                ReadFirmwareFile(filename);
                m_eCosUpdateFileName = filename;
                return true;
            }
            catch (Exception ex)
            {
                m_eCosUpdateFileName = null;
                SelnoviaLog.LogException(ex, ToString());
                OnNotifyMessage(ex.Message);
                return false;
            }
        }
        #endregion

        #region Firmware update
        /// <summary>
        /// Asks for the file, lets the device accept the new version, resets it and hands the
        /// image to its boot loader. Runs on the UI thread, like the plug-ins' overrides, which catch
        /// the file check's exceptions around AskForRedbootUpdateFile; the transfer has its own thread.
        /// </summary>
        protected virtual void HandleContextMenuUpdateFirmware(object sender, EventArgs e)
        {
            if (!TryQueryWithDirectConnect())
            {
                MessageBox.Show(m_Message37);
                return;
            }

            m_AskFileNameEvent.Reset();
            AskForRedbootUpdateFile();
            m_AskFileNameEvent.WaitOne();

            if (m_eCosUpdateFileName == null || m_eCosUpdateFileName.Length == 0)
                return;

            if (m_SysInfo != null &&
                ((m_FirmwareMajorVersion < m_SysInfo.wFWVMajor) ||
                 (m_FirmwareMajorVersion == m_SysInfo.wFWVMajor && m_FirmwareMinorVersion < m_SysInfo.wFWVMinor)))
            {
                if (MessageBox.Show(m_Message62, m_Message63, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                {
                    m_eCosUpdateFileName = null;
                    return;
                }
            }

            HandleContextMenuUnlockDevice(null, null);

            FirmwareUpdateInfoV2 fwInfo = new FirmwareUpdateInfoV2(m_IPEndPoint.Address, m_FirmwareMajorVersion, m_FirmwareMinorVersion);
            fwInfo.NodeIdHigh = m_ActiveDataBase.NodeIdHigh;
            fwInfo.NodeIdLow = m_ActiveDataBase.NodeIdLow;
            fwInfo.MessageVersion = m_ActiveDataBase.MessageVersion;
            fwInfo.DeviceType = DeviceType;
            UpdateFirmwareMode = FirmwareUpdateMode.STANDARD;
            if (!OnRequestUpdate(fwInfo))
            {
                SelnoviaLog.WriteLog(MsgLevel.Warning, "Ask for firmware update failed!", ToString());
                OnNotifyMessage(m_Message27);
                m_eCosUpdateFileName = null;
                return;
            }

            SetResetCommand();
            CloseSocket();
            Status = EnumStatus.Updating;
            HandleContextMenuRedbootUpdate(sender, e);
        }

        protected virtual void HandleContextMenuRedbootUpdate(object sender, EventArgs e)
        {
            Thread t = new Thread(new ThreadStart(ThreadUpdateViaRedboot));
            t.Name = "RedbootUpdateThread";
            t.IsBackground = true;
            t.Start();
        }

        /// <summary>
        /// Waits until the restarting device answers a ping, then starts the transfer.
        /// </summary>
        protected virtual void ThreadUpdateViaRedboot()
        {
            Status = EnumStatus.Updating;

            if (m_eCosUpdateFileName == null || m_eCosUpdateFileName.Length == 0)
            {
                m_AskFileNameEvent.Reset();
                AskForRedbootUpdateFile();
                m_AskFileNameEvent.WaitOne();
                if (m_eCosUpdateFileName == null || m_eCosUpdateFileName.Length == 0)
                {
                    Status = EnumStatus.Normal;
                    OnFirmwareUpdateComplete(false);
                    return;
                }
            }

            int retry = 0;
            while (retry++ < 10)
            {
                try
                {
                    using (Ping ping = new Ping())
                    {
                        PingReply reply = ping.Send(m_IPEndPoint.Address);
                        if (reply.Status == IPStatus.DestinationHostUnreachable)
                        {
                            Status = EnumStatus.Offline;
                            OnFirmwareUpdateComplete(false);
                            return;
                        }
                        if (reply.Status == IPStatus.Success)
                            break;
                    }
                }
                catch (Exception ex)
                {
                    SelnoviaLog.LogException(ex, ToString());
                    break;
                }
            }

            try
            {
                m_FirmwareHandler = new FirmwareUpdateHandlerV2(m_MainForm, this, m_LocalInterfaceIP, m_IPEndPoint,
                    m_FirmwareMajorVersion, m_FirmwareMinorVersion,
                    m_FirmwareKernelStartAddr, m_FirmwareKernelLength, m_FirmwareRomfsStartAddr, m_FirmwareRomfsLength,
                    m_FirmwareFileContent);
            }
            catch (Exception ex)
            {
                SelnoviaLog.LogException(ex, ToString());
                Status = EnumStatus.Offline;
                OnFirmwareUpdateComplete(false);
                return;
            }
            m_FirmwareHandler.UpdateFirmwareMode = UpdateFirmwareMode;
            m_FirmwareHandler.UserConfirmed += new FirmwareUpdateEvent(HandleRedbootFrimwareHandlerOnUserConfirmed);
            m_FirmwareHandler.BeginUpdate(new AsyncCallback(HandleRedbootFirmwareUpdateHandlerEndUpdate));
        }

        protected virtual void HandleRedbootFirmwareUpdateHandlerEndUpdate(IAsyncResult ar)
        {
            if (m_FirmwareHandler != null)
                m_FirmwareHandler.EndUpdate(ar);
            m_eCosUpdateFileName = null;
        }

        /// <summary>
        /// The transfer is over and the user has seen its outcome: the device restarts, so it is
        /// taken as out of contact until it is found again.
        /// </summary>
        protected virtual void HandleRedbootFrimwareHandlerOnUserConfirmed(DeviceBase device, FirmwareUpdateResult fur)
        {
            m_FirmwareHandler = null;
            Status = EnumStatus.Offline;
            if (fur == FirmwareUpdateResult.Success)
            {
                OnFirmwareUpdateComplete(true);
            }
            else
            {
                OnFirmwareUpdateComplete(false);
                OnLostContact();
            }
            if (OnBatchDone != null)
                OnBatchDone(device, (int)fur);
        }
        #endregion

        #region CA update
        protected virtual void AskForCaUpdateFile()
        {
            if (m_MainForm != null && m_MainForm.InvokeRequired)
            {
                m_MainForm.BeginInvoke(new NoArgsEventHandler(AskForCaUpdateFile));
                return;
            }
            m_eCaUpdateFileName = null;
            try
            {
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.Filter = "PEM files (*.pem)|*.pem|All files (*.*)|*.*";
                dlg.FilterIndex = 1;
                dlg.RestoreDirectory = true;
                dlg.Multiselect = false;
                dlg.Title = m_Message66;
                if (dlg.ShowDialog() == DialogResult.OK)
                    m_eCaUpdateFileName = dlg.FileName;
            }
            finally
            {
                m_AskFileNameEvent.Set();
            }
        }

        /// <summary>
        /// Asks for a CA file and lets the device accept it into certificate slot 1; the file is
        /// then handed over by HandleContextCaUpdate.
        /// </summary>
        public virtual void HandleContextMenuCaUpdate(object sender, EventArgs e)
        {
            if (!TryQueryWithDirectConnect())
            {
                MessageBox.Show(m_Message64);
                return;
            }

            m_AskFileNameEvent.Reset();
            AskForCaUpdateFile();
            m_AskFileNameEvent.WaitOne();
            if (m_eCaUpdateFileName == null || m_eCaUpdateFileName.Length == 0)
                return;

            string name = Path.GetFileName(m_eCaUpdateFileName);
            if (name.Length > 20)
            {
                MessageBox.Show(m_Message65);
                return;
            }

            CaUpdateInfoV2 caInfo = new CaUpdateInfoV2(1, 0, name);
            caInfo.NodeIdHigh = m_ActiveDataBase.NodeIdHigh;
            caInfo.NodeIdLow = m_ActiveDataBase.NodeIdLow;
            caInfo.MessageVersion = m_ActiveDataBase.MessageVersion;
            caInfo.DeviceType = DeviceType;
            if (!OnRequestUpdate(caInfo))
            {
                SelnoviaLog.WriteLog(MsgLevel.Warning, "Ask for CA update failed!", ToString());
                return;
            }
            HandleContextCaUpdate(sender, e);
        }

        /// <summary>
        /// Hands the accepted CA file to the device the way firmware images are handed over (the
        /// whole file, no flash layout); the device keeps running, so no reset follows.
        /// </summary>
        protected virtual void HandleContextCaUpdate(object sender, EventArgs e)
        {
            byte[] content;
            try
            {
                content = File.ReadAllBytes(m_eCaUpdateFileName);
            }
            catch (Exception ex)
            {
                SelnoviaLog.LogException(ex, ToString());
                OnNotifyMessage(m_Message10);
                return;
            }

            CloseSocket();
            FirmwareUpdateHandlerV2 handler = new FirmwareUpdateHandlerV2(m_MainForm, this, m_LocalInterfaceIP, m_IPEndPoint,
                0, 0, 0, 0, 0, 0, content);
            handler.UpdateFirmwareMode = FirmwareUpdateMode.BATCH_STANDARD;
            handler.BeginUpdate(new AsyncCallback(delegate(IAsyncResult ar)
            {
                FirmwareUpdateResult result = handler.EndUpdate(ar);
                m_eCaUpdateFileName = null;
                OnNotifyMessage(result == FirmwareUpdateResult.Success ? m_Message67 : m_Message68);
            }));
        }
        #endregion

        #region Image dump
        /// <summary>
        /// Lets the device send its flash image to a listener on the local interface and writes
        /// it to a file the user chooses.
        /// </summary>
        public virtual void DumpImage()
        {
            string fileName = null;
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "Bin files (*.bin)|*.bin|All files (*.*)|*.*";
            dlg.FilterIndex = 1;
            dlg.RestoreDirectory = true;
            dlg.FileName = DeviceTypeName + ".bin";
            if (dlg.ShowDialog() != DialogResult.OK)
                return;
            fileName = dlg.FileName;

            Thread t = new Thread(delegate() { DumpImageThread(fileName); });
            t.Name = "DeviceDumpImageThread";
            t.IsBackground = true;
            t.Start();
        }

        private void DumpImageThread(string fileName)
        {
            IPAddress hostIP = m_LocalInterfaceIP != null ? m_LocalInterfaceIP : (LocalIP != null ? LocalIP : IPAddress.Any);
            try
            {
                using (ImageDumpHandler handler = new ImageDumpHandler(hostIP, fileName))
                {
                    ImageDumpInfoV2 dumpInfo = new ImageDumpInfoV2(hostIP, handler.Port);
                    if (!OnRequestUpdate(dumpInfo) || !handler.Receive((int)Math.Max(TcpRecvTimeout, 30000)))
                    {
                        OnNotifyMessage(m_Message29);
                        return;
                    }
                }
                OnNotifyMessage(m_Message30.Replace("%FileName%", fileName));
            }
            catch (Exception ex)
            {
                SelnoviaLog.LogException(ex, ToString());
                OnNotifyMessage(m_Message29);
            }
        }
        #endregion
    }
}
