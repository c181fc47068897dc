/*
 * Describes the EKI-1362-MB-CE gateway model by overriding the base device's identity, port
 * counts, feature flags and pictures, which are loaded from embedded resources and cached in
 * static fields shared by every instance. The firmware-update menu handler first needs a direct
 * connection. It then asks for an update file and blocks on m_AskFileNameEvent until
 * BatchUpdateFirmwareFile has read or rejected that file and set the event. Next it asks the
 * device for update permission, drops the current socket and hands over to the boot-loader update.
 * When that update ends, the file name is cleared; once the user confirms the result, the device
 * goes offline and OnBatchDone reports the result.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ObdaTia;
using JALBEBEXConfigBase;
using JALBEBEXConfigNew;
using SelbeVex;
using System.Net.Sockets;
using System.IO;

namespace EKI1362MB_CE
{
    public class DeviceEKI1362MB_CE : EKI1362MB.DeviceEKI1362MB
    {
        static private readonly ushort DEVICETYPE     = 0xC262;
        static private readonly string DEVICETYPENAME = "EKI-1362-MB-CE";
        /// <summary>
        /// Static, so one tree node stands for this device type across all instances.
        /// </summary>
        static private TreeNode m_TypeNode = new TreeNode(DEVICETYPENAME);
        static private Bitmap m_NodeIcon   = null;
        static private Bitmap m_PinPicture = null;
        static private PictureBox m_TypeForm = null;

        // m_KernalStartAddr, m_RomfsStartAddr, m_KernalLength and m_RomfsLength are the inherited
        // EKI-1322 fields: BatchUpdateFirmwareFile fills them (the whole file as the kernel image at
        // offset 0 with an empty romfs) for the inherited ThreadUpdateViaRedboot, which also sets
        // the inherited m_FirmwareUpdateHandlerV2 whose EndUpdate completes the update.

        #region override event
        public override event DeviceBase.BatchUpdateFirmwareHandler OnBatchDone;
        #endregion override event

        public DeviceEKI1362MB_CE()
        {
        }

        #region override properties
        public override UInt16 DeviceType
        {
            get { return DEVICETYPE; }
        }

        public override string DeviceTypeName
        {
            get { return DEVICETYPENAME; }
        }

        public override UInt16 EthRealAmount
        {
            get { return 1; }
        }

        public override UInt16 EthPortAmount
        {
            get { return 1; }
        }

        public override UInt16 ComPortAmount
        {
            get { return 2; }
        }

        public override TreeNode TypeNode
        {
            get { return m_TypeNode; }
        }

        public override Bitmap NodeIcon
        {
            get
            {
                if (m_NodeIcon == null)
                {
                    // Bitmap(Type, string) looks the resource up under the type's namespace, so
                    // here it loads "EKI1362MB_CE.images.EKI.ico" from this assembly.
                    m_NodeIcon = new Bitmap(this.GetType(), "images.EKI.ico");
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
                    m_PinPicture = new Bitmap(this.GetType(), "images.PIN-NEW.JPG");
                }
                return m_PinPicture;
            }
        }
        #endregion

        #region virtual properties
        public override bool SupportVirtualCOM
        {
            get { return false; }
        }

        public override bool SupportUSDG
        {
            get { return false; }
        }

        public override bool SupportRVCOM
        {
            get { return false; }
        }

        public override bool SupportLock
        {
            get { return false; }
        }

        public override UInt32 TcpRecvTimeout
        {
            get { return 3000; }
        }
        #endregion

        #region override methods
        /// <summary>
        /// Gives a fresh instance; the cached icons, picture and type node stay shared because they
        /// are static.
        /// </summary>
        public override DeviceBase FactoryMethod()
        {
            return new DeviceEKI1362MB_CE();
        }

        public override System.Windows.Forms.Control GetTypeForm()
        {
            // The one PictureBox is built on first use and then returned to every caller, from any
            // instance.
            if (m_TypeForm == null)
            {
                m_TypeForm = new PictureBox();
                m_TypeForm.Image = new Bitmap(this.GetType(), "images.EKI-1362MB-CE.jpg");
                // Zoom keeps the picture's aspect ratio while the control stays between 50x50 and
                // 440x440.
                m_TypeForm.SizeMode = PictureBoxSizeMode.Zoom;
                m_TypeForm.MaximumSize = new Size(440, 440);
                m_TypeForm.MinimumSize = new Size(50, 50);
            }
            return m_TypeForm;
        }

        public override string GetNetPrefix(int index)
        {
            // The index is ignored because this model has a single network interface.
            return this.LanIPrefix;
        }

        public override int GetNetAliasID(int index)
        {
            return 1;
        }

        /// <summary>
        /// Reads the number after the first space; for example, "COM 2" gives 2 - 1 = 1
        /// (zero-based), text containing WlanPrefix keeps the number as is, and a non-numeric
        /// second word gives 0.
        /// </summary>
        public override int GetIndexFromNode(TreeNode node)
        {
            char[] delimiter = { ' ' };
            string[] words = node.Text.Split(delimiter, StringSplitOptions.RemoveEmptyEntries);
            int i = 0;

            if (!Int32.TryParse(words[1], out i))
            {
                return 0;
            }

            if (node.Text.IndexOf(this.WlanPrefix) != -1)
            {
                return i;
            }

            return i - 1;
        }

        public override bool BatchUpdateFirmwareFile(string filename)
        {
            // Stored before any check, so the handler waiting on m_AskFileNameEvent can read it
            // once released.
            m_eCosUpdateFileName = filename;
            FileStream fs = null;

            try
            {
                FileInfo fi = new FileInfo(m_eCosUpdateFileName);
                Int64 fileLength = fi.Length;

                if (fileLength <= 0)
                {
                    // Sets the event before throwing, so the waiting handler is released; the
                    // throw is caught below, so the method returns false.
                    m_eCosUpdateFileName = null;
                    m_AskFileNameEvent.Set();
                    throw new Exception(DeviceBase.m_Message39);
                }

                fs = new FileStream(m_eCosUpdateFileName, FileMode.Open, FileAccess.Read);
                // Zero versions mean the later permission request is sent with version 0.0.
                m_FirmwareMinorVersion = 0;
                m_FirmwareMajorVersion = 0;
                m_KernalStartAddr = 0;
                m_RomfsStartAddr = 0;
                m_KernalLength = (int)fileLength;
                m_RomfsLength = 0;
                m_FirmwareFileContent = new byte[fileLength];
                fs.Seek(0, SeekOrigin.Begin);
                fs.Read(m_FirmwareFileContent, 0, (int)fileLength);
                // Setting the event only after the content is read releases the WaitOne in
                // HandleContextMenuUpdateFirmware.
                m_AskFileNameEvent.Set();
            }
            catch (Exception e)
            {
                m_eCosUpdateFileName = null;
                m_AskFileNameEvent.Set();
                SelnoviaLog.LogException(e, this.ToString());
                this.OnNotifyMessage(e.Message);
                return false;
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                }
            }

            return true;
        }
        #endregion

        #region handler methods implementation
        protected override void HandleContextMenuUpdateFirmware(object sender, EventArgs e)
        {
            // 需要先直接连接
            if (!this.TryQueryWithDirectConnect())
            {
                System.Windows.Forms.MessageBox.Show(DeviceBase.m_Message37);
                return;
            }

            // Reset first, so WaitOne below only returns on a signal raised for this request.
            m_AskFileNameEvent.Reset();
            try
            {
               AskForRedbootUpdateFile();
            }
            catch (Exception ee)
            {
                SelnoviaLog.LogException(ee, this.ToString());
                this.OnNotifyMessage(ee.Message);
                return;
            }
            // Blocks the calling thread until the event is set.
            m_AskFileNameEvent.WaitOne();
            // An empty or null name here ends the update without contacting the device.
            if (m_eCosUpdateFileName == null || m_eCosUpdateFileName.Length == 0)
            {
                return;
            }

            //   先请求更新, 检查更新许可
            FirmwareUpdateInfoV2 fui = new FirmwareUpdateInfoV2(
                m_IPEndPoint.Address,
                m_FirmwareMajorVersion,
                m_FirmwareMinorVersion);
            fui.NodeIdHigh = m_ActiveDataBase.NodeIdHigh;
            fui.NodeIdLow = m_ActiveDataBase.NodeIdLow;
            fui.MessageVersion = m_ActiveDataBase.MessageVersion;
            fui.DeviceType = DeviceType;
            UpdateFirmwareMode = 0;

            // If the device refuses permission, the socket is kept and no update starts.
            if (!this.OnRequestUpdate(fui))
            {
                SelnoviaLog.WriteLog(MsgLevel.Warning, "Ask for firmware update failed!");
                return;
            }

            // 然后移除这个连接, 再重新连接.
            SocketDispatcher.Instance.DelSocket(m_Socket);
            m_Socket.Close();
            // Null marks the old connection as gone before HandleContextMenuRedbootUpdate runs.
            m_Socket = null;

            this.HandleContextMenuRedbootUpdate(sender, e);
        }

        protected override void HandleRedbootFirmwareUpdateHandlerEndUpdate(IAsyncResult ar)
        {
            m_FirmwareUpdateHandlerV2.EndUpdate(ar);
            // Clearing the name makes the next update start from a fresh file choice.
            m_eCosUpdateFileName = null;
        }

        protected override void HandleRedbootFrimwareHandlerOnUserConfirmed(DeviceBase device, FirmwareUpdateResult fur)
        {
            m_FirmwareUpdateHandlerV2 = null;

            // The device is marked offline and loss of contact is raised before the batch caller
            // hears the result, passed as the integer value of fur.
            base.Status = EnumStatus.Offline;
            base.OnLostContact();
            if (this.OnBatchDone != null)
            {
                this.OnBatchDone(device, (int)fur);
            }
        }
        #endregion
    }
}
