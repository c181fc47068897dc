using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using ipxconfig;

namespace SelbeVex
{
	/// <summary>
	/// Summary description for NetUtil.
	/// </summary>
	public class SelnoviaNetUtil
	{
		public static byte ntoh(byte val)
		{
			return val;
		}
		public static short ntoh(short val)
		{
			return IPAddress.NetworkToHostOrder(val);
		}
		public static ushort ntoh(ushort val)
		{
			return (ushort)IPAddress.NetworkToHostOrder((short)val);
		}
		public static int ntoh(int val)
		{
			return IPAddress.NetworkToHostOrder(val);
		}
		public static uint ntoh(uint val)
		{
			return (uint)IPAddress.NetworkToHostOrder((int)val);
		}
		public static byte hton(byte val)
		{
			return val;
		}
		public static short hton(short val)
		{
			return IPAddress.HostToNetworkOrder(val);
		}
		public static ushort hton(ushort val)
		{
			return (ushort)IPAddress.HostToNetworkOrder((short)val);
		}
		public static int hton(int val)
		{
			return IPAddress.HostToNetworkOrder(val);
		}
		public static uint hton(uint val)
		{
			return (uint)IPAddress.HostToNetworkOrder((int)val);
		}
		/*
		 * Converts IPAddress to 32-bit address
		 */
		public static uint IPAddressToAddress(IPAddress inputIP)
		{
			return BitConverter.ToUInt32(inputIP.GetAddressBytes(), 0);
		}
		/*
		 * Converts IP string to 32-bit address
		 */
		public static uint IPStringToAddress(string inputIP)
		{
			IPAddress outputIP = new IPAddress(0);
			if (!IPAddress.TryParse(inputIP, out outputIP))
			{
				return 0;
			}
			return SelnoviaNetUtil.IPAddressToAddress(outputIP);
		}
		/*
		 * Gets a list of local IP
		 */
		public static List<IPAddress> GetLocalIPs()
		{
			List<IPAddress> ipList;
			AdapterInfo.GetIPAddress(out ipList);

			return ipList;
		}

		public static bool BindRandomPort(System.Net.Sockets.Socket s, System.Net.IPAddress bindingIP, int maxRetry)
		{
			int retry = maxRetry;
			// Start listen from port 6001, plus a random number to avoid the same port issue
			int port = SelnoviaCommonRandom.Instance.Next(6001, 65535 - maxRetry);
			do
			{
				System.Net.IPEndPoint ipAny = new System.Net.IPEndPoint(bindingIP, port++);
				try
				{
					s.SetSocketOption(System.Net.Sockets.SocketOptionLevel.Socket, System.Net.Sockets.SocketOptionName.ReuseAddress, true);
					s.Bind(ipAny);

					return true;
				}
				catch (System.Exception)
				{
				}
			} while (retry-- > 0);

			return false;
		}
	}
}
