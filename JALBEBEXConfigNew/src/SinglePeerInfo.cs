/*
 * Plain holder for one peer connection: a local port, a remote port and a remote address, set in
 * the constructor and changeable through properties.
 */
using System;

namespace JALBEBEXConfigNew
{
    /// <summary>
    /// Single peer infomation
    /// </summary>
    public class SinglePeerInfo
    {
        private int localPort;
        private int remotePort;
        /// <summary>
        /// The empty-string start value is overwritten by the constructor, so RemoteAddr holds
        /// whatever addr was passed, including null.
        /// </summary>
        private string remoteAddr = string.Empty;

        public SinglePeerInfo(int localPort, int remotePort, string addr)
        {
            this.localPort = localPort;
            this.remotePort = remotePort;
            this.remoteAddr = addr;
        }

        public int LocalPort
        {
            get { return localPort; }
            set { localPort = value; }
        }

        public int RemotePort
        {
            get { return remotePort; }
            set { remotePort = value; }
        }

        public string RemoteAddr
        {
            get { return remoteAddr; }
            set { remoteAddr = value; }
        }
    }
}
