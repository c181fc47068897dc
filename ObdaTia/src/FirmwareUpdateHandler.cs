/*
 * Sends a firmware image to a device. After FirmwareUpdateInfoV2 is acknowledged the device is
 * reset and starts its boot loader, which takes the image over TCP at the device's configuration
 * address (m_IPEndPoint); the handler connects to it from the local interface the device was found
 * on, retrying while the loader comes up, and sends a 32-byte header followed by the image:
 *   u32 ImageDumpHandler.Magic (marks an image stream, where a configuration message would carry
 *       0x4D414441), u16 firmware major, u16 firmware minor,
 *   u32 kernel start, u32 kernel length, u32 romfs start, u32 romfs length (0 for a whole image),
 *   u32 image length, u32 checksum (plain byte sum of the image),
 * all big-endian. The loader answers with one big-endian u32 once the image is written: 0 for
 * success, anything else for failure. BeginUpdate runs the transfer on its own thread; when it
 * ends, the AsyncCallback runs (EndUpdate gives the result), then, in STANDARD mode, the user is
 * shown the outcome, and UserConfirmed is raised. In the batch modes no box is shown. The
 * parameterless constructor only loads the texts, as the device manager does at start.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using SelbeVex;

namespace ObdaTia
{
	public class FirmwareUpdateHandler
	{
		#region Language
		private static bool m_LanguageLoaded = false;
		protected static string m_MsgTitle = "Firmware Update";
		protected static string m_MsgSuccess = "The firmware of %DeviceName% has been updated. The device restarts with the new firmware.";
		protected static string m_MsgConnectFailed = "Firmware update of %DeviceName% failed: the device's boot loader at %IPAddress% does not answer.";
		protected static string m_MsgTransferFailed = "Firmware update of %DeviceName% failed: the transfer of the image was broken off.";
		protected static string m_MsgDeviceRefused = "Firmware update of %DeviceName% failed: the device refused the image (code %Code%).";
		#endregion

		#region Fields
		/// <summary>
		/// How long the boot loader may take to come up, and how long the device may take to
		/// write the image, in milliseconds.
		/// </summary>
		protected const int m_ConnectTimeout = 60000;
		protected const int m_ReplyTimeout = 180000;
		private const int m_BlockSize = 1024;

		protected Form m_MainForm;
		protected DeviceBase m_Device;
		protected IPAddress m_LocalIP;
		protected IPEndPoint m_RemoteIPEndPoint;
		protected ushort m_FirmwareMajorVersion;
		protected ushort m_FirmwareMinorVersion;
		protected uint m_KernelStartAddr;
		protected uint m_KernelLength;
		protected uint m_RomfsStartAddr;
		protected uint m_RomfsLength;
		protected byte[] m_Image;
		private FirmwareUpdateMode m_UpdateFirmwareMode = FirmwareUpdateMode.STANDARD;
		private uint m_ReplyCode;
		#endregion

		public event FirmwareUpdateEvent UserConfirmed;

		#region Constructors
		public FirmwareUpdateHandler()
		{
			LoadLanguage();
		}

		/// <summary>
		/// For an image that the loader writes whole.
		/// </summary>
		public FirmwareUpdateHandler(Form mainForm, DeviceBase device, IPAddress localIP, IPEndPoint remote,
			ushort firmwareMajorVersion, ushort firmwareMinorVersion, byte[] image)
		{
			LoadLanguage();
			if (remote == null)
			{
				throw new ArgumentNullException("remote");
			}
			if (image == null || image.Length == 0)
			{
				throw new ArgumentException("The firmware image is empty.", "image");
			}
			m_MainForm = mainForm;
			m_Device = device;
			m_LocalIP = localIP;
			m_RemoteIPEndPoint = remote;
			m_FirmwareMajorVersion = firmwareMajorVersion;
			m_FirmwareMinorVersion = firmwareMinorVersion;
			m_Image = image;
		}
		#endregion

		public FirmwareUpdateMode UpdateFirmwareMode
		{
			get { return m_UpdateFirmwareMode; }
			set { m_UpdateFirmwareMode = value; }
		}

		#region Public Methods
		public IAsyncResult BeginUpdate(AsyncCallback callback)
		{
			TaskCompletionSource<FirmwareUpdateResult> completion = new TaskCompletionSource<FirmwareUpdateResult>();
			Thread thread = new Thread(delegate()
			{
				FirmwareUpdateResult result = Transfer();
				completion.SetResult(result);
				if (callback != null)
				{
					try
					{
						callback(completion.Task);
					}
					catch (Exception ex)
					{
						SelnoviaLog.LogException(ex, ToString());
					}
				}
				Confirm(result);
			});
			thread.Name = "FirmwareUpdateThread";
			thread.IsBackground = true;
			thread.Start();
			return completion.Task;
		}

		/// <summary>
		/// Waits for the transfer started by BeginUpdate and gives its outcome.
		/// </summary>
		public FirmwareUpdateResult EndUpdate(IAsyncResult ar)
		{
			return ((Task<FirmwareUpdateResult>)ar).Result;
		}
		#endregion

		#region Private Methods
		private void LoadLanguage()
		{
			if (m_LanguageLoaded)
			{
				return;
			}
			m_LanguageLoaded = true;
			SelnoviaDataNode dataNode = SelnoviaLanguage.GetDataNode("FirmwareUpdateHandler");
			m_MsgTitle = dataNode["m_MsgTitle"].GetString(m_MsgTitle);
			m_MsgSuccess = dataNode["m_MsgSuccess"].GetString(m_MsgSuccess);
			m_MsgConnectFailed = dataNode["m_MsgConnectFailed"].GetString(m_MsgConnectFailed);
			m_MsgTransferFailed = dataNode["m_MsgTransferFailed"].GetString(m_MsgTransferFailed);
			m_MsgDeviceRefused = dataNode["m_MsgDeviceRefused"].GetString(m_MsgDeviceRefused);
		}

		private FirmwareUpdateResult Transfer()
		{
			Socket socket = Connect();
			if (socket == null)
			{
				return FirmwareUpdateResult.ConnectFailed;
			}
			try
			{
				uint checksum = 0;
				foreach (byte b in m_Image)
				{
					checksum += b;
				}
				byte[] header = new byte[32];
				PutUInt32(header, 0, ImageDumpHandler.Magic);
				PutUInt16(header, 4, m_FirmwareMajorVersion);
				PutUInt16(header, 6, m_FirmwareMinorVersion);
				PutUInt32(header, 8, m_KernelStartAddr);
				PutUInt32(header, 12, m_KernelLength);
				PutUInt32(header, 16, m_RomfsStartAddr);
				PutUInt32(header, 20, m_RomfsLength);
				PutUInt32(header, 24, (uint)m_Image.Length);
				PutUInt32(header, 28, checksum);
				SendAll(socket, header, 0, header.Length);

				for (int offset = 0; offset < m_Image.Length; offset += m_BlockSize)
				{
					SendAll(socket, m_Image, offset, Math.Min(m_BlockSize, m_Image.Length - offset));
				}
				SelnoviaLog.WriteLog(MsgLevel.Debug, m_Image.Length + " bytes sent to " + m_RemoteIPEndPoint, ToString());

				byte[] reply = new byte[4];
				socket.ReceiveTimeout = m_ReplyTimeout;
				int received = 0;
				while (received < reply.Length)
				{
					int n = socket.Receive(reply, received, reply.Length - received, SocketFlags.None);
					if (n == 0)
					{
						return FirmwareUpdateResult.TransferFailed;
					}
					received += n;
				}
				m_ReplyCode = (uint)((reply[0] << 24) | (reply[1] << 16) | (reply[2] << 8) | reply[3]);
				return m_ReplyCode == 0 ? FirmwareUpdateResult.Success : FirmwareUpdateResult.DeviceRefused;
			}
			catch (SocketException ex)
			{
				SelnoviaLog.LogException(ex, ToString());
				return FirmwareUpdateResult.TransferFailed;
			}
			finally
			{
				socket.Close();
			}
		}

		/// <summary>
		/// Connects from the local interface to the boot loader, trying again until
		/// m_ConnectTimeout has passed; null when it never answers.
		/// </summary>
		private Socket Connect()
		{
			DateTime end = DateTime.Now.AddMilliseconds(m_ConnectTimeout);
			while (true)
			{
				Socket socket = new Socket(m_RemoteIPEndPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
				try
				{
					if (m_LocalIP != null && m_LocalIP.AddressFamily == m_RemoteIPEndPoint.AddressFamily)
					{
						socket.Bind(new IPEndPoint(m_LocalIP, 0));
					}
					IAsyncResult ar = socket.BeginConnect(m_RemoteIPEndPoint, null, null);
					if (ar.AsyncWaitHandle.WaitOne(3000))
					{
						socket.EndConnect(ar);
						socket.SendTimeout = m_ReplyTimeout;
						return socket;
					}
				}
				catch (SocketException ex)
				{
					SelnoviaLog.WriteLog(MsgLevel.Debug, ex.Message, ToString());
				}
				socket.Close();
				if (DateTime.Now >= end)
				{
					return null;
				}
				Thread.Sleep(1000);
			}
		}

		/// <summary>
		/// In STANDARD mode the user is told the outcome first (on the main form's thread); then
		/// UserConfirmed is raised.
		/// </summary>
		private void Confirm(FirmwareUpdateResult result)
		{
			string deviceName = m_Device == null ? String.Empty : m_Device.DeviceName;
			string msg;
			switch (result)
			{
				case FirmwareUpdateResult.Success:
					msg = m_MsgSuccess;
					break;
				case FirmwareUpdateResult.ConnectFailed:
					msg = m_MsgConnectFailed;
					break;
				case FirmwareUpdateResult.DeviceRefused:
					msg = m_MsgDeviceRefused.Replace("%Code%", m_ReplyCode.ToString());
					break;
				default:
					msg = m_MsgTransferFailed;
					break;
			}
			msg = msg.Replace("%DeviceName%", deviceName).Replace("%IPAddress%", m_RemoteIPEndPoint.Address.ToString());
			SelnoviaLog.WriteLog(result == FirmwareUpdateResult.Success ? MsgLevel.Log : MsgLevel.Warning, msg, ToString());

			if (m_UpdateFirmwareMode == FirmwareUpdateMode.STANDARD)
			{
				MessageBoxIcon icon = result == FirmwareUpdateResult.Success ? MessageBoxIcon.Information : MessageBoxIcon.Error;
				if (m_MainForm != null && m_MainForm.InvokeRequired)
				{
					m_MainForm.Invoke(new MethodInvoker(delegate() { MessageBox.Show(m_MainForm, msg, m_MsgTitle, MessageBoxButtons.OK, icon); }));
				}
				else
				{
					MessageBox.Show(msg, m_MsgTitle, MessageBoxButtons.OK, icon);
				}
			}

			if (UserConfirmed != null)
			{
				UserConfirmed(m_Device, result);
			}
		}

		private static void SendAll(Socket socket, byte[] buffer, int offset, int count)
		{
			while (count > 0)
			{
				int n = socket.Send(buffer, offset, count, SocketFlags.None);
				offset += n;
				count -= n;
			}
		}

		private static void PutUInt32(byte[] buffer, int offset, uint value)
		{
			buffer[offset] = (byte)(value >> 24);
			buffer[offset + 1] = (byte)(value >> 16);
			buffer[offset + 2] = (byte)(value >> 8);
			buffer[offset + 3] = (byte)value;
		}

		private static void PutUInt16(byte[] buffer, int offset, ushort value)
		{
			buffer[offset] = (byte)(value >> 8);
			buffer[offset + 1] = (byte)value;
		}
		#endregion
	}
}
