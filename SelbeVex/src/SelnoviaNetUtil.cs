/*
 * Converts integers and IPv4 addresses between network and host byte order, binds sockets to a
 * random dynamic port or to a given port, and checks whether two addresses share a subnet. The
 * order conversions wrap IPAddress.NetworkToHostOrder and HostToNetworkOrder, which swap bytes
 * only on little-endian hosts.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using ipxconfig;
using System.Linq;

namespace SelbeVex
{
	public class SelnoviaNetUtil
	{
		// convert a byte (means a UINT8) from network order to host order.
		public static byte ntoh(byte val)
		{
			return val;
		}

		// convert a signed 16-bit integer (means a INT16) from network order to host order.
		public static short ntoh(short val)
		{
			return System.Net.IPAddress.NetworkToHostOrder(val);
		}

		// convert an unsigned 16-bit integer (means a UINT16) from network order to host order.
		public static UInt16 ntoh(UInt16 val)
		{
			// The unsigned value is cast to the signed type of the same size and back. The bits
			// are kept, so on a little-endian host 0x1234 becomes 0x3412.
			return (UInt16)System.Net.IPAddress.NetworkToHostOrder((short)val);
		}

		// convert a signed 32-bit integer (means a INT32) from network order to host order.
		public static int ntoh(int val)
		{
			return System.Net.IPAddress.NetworkToHostOrder(val);
		}

		// convert an unsigned 32-bit integer (means a UINT32) from network order to host order.
		public static UInt32 ntoh(UInt32 val)
		{
			return (UInt32)System.Net.IPAddress.NetworkToHostOrder((int)val);
		}

		// convert a byte (means a UINT8) from host order to network order.
		public static byte hton(byte val)
		{
			return val;
		}

		// convert a signed 16-bit integer (means a INT16) from host order to network order.
		public static short hton(short val)
		{
			return System.Net.IPAddress.HostToNetworkOrder(val);
		}

		// convert an unsigned 16-bit integer (means a UINT16) from host order to network order.
		public static UInt16 hton(UInt16 val)
		{
			return (UInt16)System.Net.IPAddress.HostToNetworkOrder((short)val);
		}

		// convert a signed 32-bit integer (means a INT32) from host order to network order.
		public static int hton(int val)
		{
			return System.Net.IPAddress.HostToNetworkOrder(val);
		}

		// convert an unsigned 32-bit integer (means a UINT32) from host order to network order.
		public static UInt32 hton(UInt32 val)
		{
			return (UInt32)System.Net.IPAddress.HostToNetworkOrder((int)val);
		}

		// change IP form from IPAddress to Unit32
		public static UInt32 IPAddressToAddress(IPAddress inputIP)
		{
			return BitConverter.ToUInt32(inputIP.GetAddressBytes(), 0);
		}

		// change IP form from String to Unit32
		public static UInt32 IPStringToAddress(string inputIP)
		{
			IPAddress tempIP = new IPAddress(0);
			if (IPAddress.TryParse(inputIP, out tempIP))
				return IPAddressToAddress(tempIP);
			// An unparsable string gives 0, the same value as 0.0.0.0.
			return 0;
		}
		
		public static List<IPAddress> GetLocalIPs()
		{
			List<IPAddress> ipList = null;
			ipxconfig.AdapterInfo.GetIPAddress(ref ipList);
			return ipList;
		}

		// 嘗試 bind( ) 至 ( 49152 ~ 65535 ) 的任意數( 動態連接埠 )
		public static bool BindRandomPort(Socket s, IPAddress bindingIP, int maxRetry)
		{
			int retry = maxRetry;

			// 動態連接埠 49152~65535 / 一般埠 0~1023 / 註冊類埠 1024~49151
			int nextPort = SelnoviaCommonRandom.Instance.Next(49152, IPEndPoint.MaxPort - maxRetry);

			IPEndPoint target;

			do
			{
				target = new IPEndPoint(bindingIP, nextPort++);
				try
				{
					// ReuseAddress is set before Bind because it only affects binds made after it.
					s.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
					s.Bind(target);
					// Any bind failure, such as a port in use, is swallowed and the next port is
					// tried.
					return true;
				}
				catch (Exception)
				{
				}
			}
			while (retry-- > 0);

			return false;
		}

		// 嘗試 bind( ) 至特定的 port 號
		public static bool BindSpecifyPort(Socket s, IPAddress bindingIP, int portNum)
		{

			IPEndPoint target = new IPEndPoint(bindingIP, portNum);

			try
			{
				s.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
				s.Bind(target);
				return true;
			}
			catch (SocketException se)
			{
				// Socket errors go to the caller; other exceptions make the method return false.
				throw se;
			}
			catch (Exception)
			{
			}

			return false;
		}

		//檢查兩個 IP address 是否在同一個 Subnet
		public static bool CheckSubnet(IPAddress addr1, IPAddress addr2, IPAddress mask)
		{
			uint maskAddressUint = System.BitConverter.ToUInt32(mask.GetAddressBytes().Reverse().ToArray(), 0);
			uint addr1AddressUint = System.BitConverter.ToUInt32(addr1.GetAddressBytes().Reverse().ToArray(), 0);
			uint addr2AddressUint = System.BitConverter.ToUInt32(addr2.GetAddressBytes().Reverse().ToArray(), 0);

			//make AND
			return ((addr1AddressUint & maskAddressUint) == (addr2AddressUint & maskAddressUint));
		}

	}
}
