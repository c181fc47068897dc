/*
 * Stand-in for the native adapter query library "ipxconfig" (not available on these machines).
 * It lists the addresses of the local network adapters that are up, loopback included, through
 * System.Net.NetworkInformation, so that the program can bind one socket per local address.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;

namespace ipxconfig
{
	public class AdapterInfo
	{
		public static void GetIPAddress(ref List<IPAddress> ips)
		{
			ips = new List<IPAddress>();
			foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
			{
				if (adapter.OperationalStatus != OperationalStatus.Up && adapter.NetworkInterfaceType != NetworkInterfaceType.Loopback)
					continue;
				foreach (UnicastIPAddressInformation address in adapter.GetIPProperties().UnicastAddresses)
					ips.Add(address.Address);
			}
		}
	}
}
