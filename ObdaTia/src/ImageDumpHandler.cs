/*
 * Receives the flash image that a device sends after DumpImage: the handler listens on TCP at the
 * local address through which the device is reached, on a port of its own; ImageDumpInfoV2 tells
 * the device that address and port. The device connects and sends the big-endian u32 Magic, the
 * big-endian u32 length of the image, and the image; the handler writes the image to the file it
 * was given. Magic also marks the fields of an image file's trailer and the start of a firmware
 * stream (FirmwareUpdateHandler).
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using SelbeVex;

namespace ObdaTia
{
	public class ImageDumpHandler : IDisposable
	{
		public const uint Magic = 0x27051956;

		private TcpListener m_Listener;
		private string m_FileName;

		/// <summary>
		/// Starts listening on hostIP at a free port; Port gives it.
		/// </summary>
		public ImageDumpHandler(IPAddress hostIP, string fileName)
		{
			m_FileName = fileName;
			m_Listener = new TcpListener(hostIP, 0);
			m_Listener.Start(1);
		}

		public IPAddress HostIP
		{
			get { return ((IPEndPoint)m_Listener.LocalEndpoint).Address; }
		}

		public int Port
		{
			get { return ((IPEndPoint)m_Listener.LocalEndpoint).Port; }
		}

		/// <summary>
		/// Waits up to timeout milliseconds for the device, takes the image and writes it to the
		/// file. False when the device does not come, the stream is not an image, or it breaks off
		/// before the announced length; the file is then not written.
		/// </summary>
		public bool Receive(int timeout)
		{
			try
			{
				IAsyncResult ar = m_Listener.BeginAcceptSocket(null, null);
				if (!ar.AsyncWaitHandle.WaitOne(timeout))
				{
					SelnoviaLog.WriteLog(MsgLevel.Warning, "No device connected to send its image.", ToString());
					return false;
				}
				using (Socket socket = m_Listener.EndAcceptSocket(ar))
				{
					socket.ReceiveTimeout = timeout;
					byte[] header = new byte[8];
					if (!ReceiveAll(socket, header))
					{
						return false;
					}
					uint magic = ReadUInt32(header, 0);
					uint length = ReadUInt32(header, 4);
					if (magic != Magic)
					{
						SelnoviaLog.WriteLog(MsgLevel.Warning, "The device's stream is no image.", ToString());
						return false;
					}
					byte[] image = new byte[length];
					if (!ReceiveAll(socket, image))
					{
						SelnoviaLog.WriteLog(MsgLevel.Warning, "The image broke off before " + length + " bytes.", ToString());
						return false;
					}
					File.WriteAllBytes(m_FileName, image);
					SelnoviaLog.WriteLog(MsgLevel.Log, length + " bytes of image written to " + m_FileName, ToString());
					return true;
				}
			}
			catch (SocketException ex)
			{
				SelnoviaLog.LogException(ex, ToString());
				return false;
			}
			catch (IOException ex)
			{
				SelnoviaLog.LogException(ex, ToString());
				return false;
			}
		}

		public void Dispose()
		{
			m_Listener.Stop();
		}

		private static bool ReceiveAll(Socket socket, byte[] buffer)
		{
			int received = 0;
			while (received < buffer.Length)
			{
				int n = socket.Receive(buffer, received, buffer.Length - received, SocketFlags.None);
				if (n == 0)
				{
					return false;
				}
				received += n;
			}
			return true;
		}

		private static uint ReadUInt32(byte[] buffer, int offset)
		{
			return (uint)((buffer[offset] << 24) | (buffer[offset + 1] << 16) | (buffer[offset + 2] << 8) | buffer[offset + 3]);
		}
	}
}
