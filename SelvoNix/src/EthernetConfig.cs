/*
 * Holds one adapter's Ethernet settings, its MAC, address, subnet mask and gateway, as plain
 * read-write properties with no checks.
 */
using System.Net;
using SelbeVex;

namespace SelvoNix
{
    public class EthernetConfig
    {
        public EthernetConfig(MACAddress mac, string addr, IPAddress subnetMask, IPAddress gateway)
        {
            this.mac = mac;
            this.addr = addr;
            this.submask = subnetMask;
            this.gateway = gateway;
        }

        #region Properties

        MACAddress mac = new MACAddress();
        /// <summary>
        /// The address is kept as a raw string with no parsing, unlike mask and gateway; these
        /// defaults are overwritten by the only constructor.
        /// </summary>
        string addr = string.Empty;
        IPAddress submask = IPAddress.None;
        IPAddress gateway = IPAddress.None;

        public MACAddress MAC
        {
            get { return mac; }
            set { mac = value; }
        }
        public string Addr
        {
            get { return addr; }
            set { addr = value; }
        }
        public IPAddress SubnetMask
        {
            get { return submask; }
            set { submask = value; }
        }
        public IPAddress Gateway
        {
            get { return gateway; }
            set { gateway = value; }
        }
        #endregion
    }

}
