/*
 * Looks for a device at one known IP address by opening TCP connections to its config server port
 * from each local adapter address of the same family, once per message version in msgVers order.
 * Start launches SeekerThread, which arms a one-shot timeout and spawns one SeekerThreadPerIF
 * thread per local address; each attempt sends a query and waits up to 10 s. Replies come back
 * through the SocketDispatcher, which calls OnDataArrive to start an async receive, and
 * OnReceiveComplete raises DeviceFound for the first parsable reply only. Dispose unregisters the
 * seeker sockets and is reached from the timeout, from receive failures and after the handler
 * finishes.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using SelbeVex;
using ipxconfig;
using JALBEBEXConfigBase;

namespace SelvoNix
{
    /// <summary>
    /// Seeker down the product for device, service http port, etc..
    /// This class can be used to search unknown devices
    /// </summary>
    public class DeviceSeeker: ISocketDispatch, IDisposable
    {
        public DeviceSeeker(IPAddress ip)
        {
            // ip must not be null, since ToString is called on it before anything else.
            SelnoviaLog.WriteLog(MsgLevel.Notify, "Searching for " + ip.ToString());
            remoteIPEP = new IPEndPoint(ip, DeviceManager.NewConfigServerPort);
            // assume no enviroment change
            hostIPs = new List<IPAddress>();
            List<IPAddress> hip = null;
            AdapterInfo.GetIPAddress(ref hip);
            // Only local addresses of the target's family can reach it; if none match, hostIPs
            // stays empty and Start returns without seeking.
            foreach (IPAddress eip in hip)
            {
                if (eip.AddressFamily == ip.AddressFamily)
                    hostIPs.Add(eip);
            }
            // Each interface tries these versions in this order, 259 then 258 then 256; the count
            // also sizes the overall timeout in SeekerThread.
            msgVers = new List<ushort>();
            msgVers.Add((ushort)259);
            msgVers.Add((ushort)258);
            msgVers.Add((ushort)256);
        }

        #region DeviceFound Event
        public event DeviceFoundEventHandler DeviceFound;
        #endregion

        #region ISocketDispatch

        public object Owner
        {
            get
            {
                return this;
            }
        }

        public void OnSocketSelectError()
        {
            SelnoviaLog.WriteLog(MsgLevel.Error, "OnSocketSelectError", ToString());
        }

        public void OnSocketInitError()
        {
            // ignore it
        }

        public bool OnDataArrive(Socket s)
        {
            try
            {
                // An unconnected socket is handed back to the dispatcher as unhandled with false.
                if (!s.Connected)
                    return false;

                // find out which socket is matched
                lock (seekLock)
                {
                    foreach (SeekerInfo seeker in seekInfos)
                        if (seeker.Sock == s)
                        {
                            // The reply is read into the same RecvBuf that carried the outgoing
                            // query; the seeker is passed as state so OnReceiveComplete knows
                            // which attempt answered.
                            s.BeginReceive(seeker.RecvBuf, 0, seeker.RecvBuf.Length,
                                SocketFlags.None, new AsyncCallback(OnReceiveComplete), seeker);
                            return true;
                        }
                }
            }
            catch (SocketException ex)
            {
                SelnoviaLog.LogException(ex, ToString());
                return false;
            }
            // No seeker owns s, so it is reported as unhandled.
            return false;
        }

        #endregion

        #region Methods
        /// <summary>
        /// Should work only once
        /// </summary>
        public void Dispose()
        {
            // seekInfos is created only in SeekerThread, so before that thread runs there is
            // nothing to unregister; sockets are only removed from the dispatcher here, not
            // closed.
            if (seekInfos == null)
                return;

            lock (seekLock)
            {
                foreach (SeekerInfo seeker in seekInfos)
                    SocketDispatcher.Instance.DelSocket(seeker.Sock);
            }
        }

        public void Start()
        {
            if (hostIPs.Count <= 0)
                return;
            // Running the seek on its own thread keeps Start from blocking on the connects and the
            // 10 s waits.
            Thread thrd = new Thread(new ThreadStart(SeekerThread));
            thrd.Name = "SeekerThread" + remoteIPEP.Address.ToString();
            thrd.Start();
        }

        /// <summary>
        /// It's a multi-thread function. Enumerate all supported JALBEBEX msg version
        /// </summary>
        private void SeekerThread()
        {
            // This state is created here rather than in the constructor, so the first Dispose call
            // before this point returns early.
            seekInfos = new List<SeekerInfo>();
            seekLock = new object();
            firstDeviceFound = false;
            // With three versions the timeout is (3 + 1) * 10000 = 40000 ms, one 10 s wait per
            // version plus 10 s more; the timer fires once and calls Dispose.
            stateTimer = new System.Threading.Timer(new TimerCallback(OnDeviceSeekTimeout), null, (msgVers.Count + 1) * 10000, -1);

            foreach (IPAddress hip in hostIPs)
            {
                Thread thrd = new Thread(new ParameterizedThreadStart(SeekerThreadPerIF));
                thrd.Start(hip);
            }

        }

        private void SeekerThreadPerIF(object arg)
        {
            IPAddress hip = arg as IPAddress;
            foreach (ushort version in msgVers)
            {
                SeekerInfo seeker = new SeekerInfo();

                seeker.MsgVer = version;
                seeker.BindingIP = hip;
                seeker.Sock = new Socket(hip.AddressFamily, SocketType.Stream, ProtocolType.Tcp);

                lock (seekLock)
                {
                    // The seeker is listed before binding, so Dispose also reaches attempts that
                    // never bind or connect.
                    seekInfos.Add(seeker);
                }

                try
                {
                    if (!SelnoviaNetUtil.BindRandomPort(seeker.Sock, seeker.BindingIP, 10))
                    {
                        SelnoviaLog.WriteLog(MsgLevel.Notify, "can't find a port to bind", ToString());
                        // A bind failure skips only this version; the next one starts over with a
                        // new socket.
                        continue;
                    }

                    // Connect blocks, and a failed connect throws SocketException, which ends this
                    // interface's loop for all its remaining versions.
                    seeker.Sock.Connect(remoteIPEP);
                    if (!seeker.Sock.Connected)
                        continue;
                    // selected only once connected: an unconnected socket selects readable and would be dropped
                    SocketDispatcher.Instance.AddSocket(seeker.Sock, this);

                    seeker.confData.Command = 0;
                    seeker.confData.DeviceType = ConfigDataBase.DEVICETYPE_ALL;
                    seeker.confData.NodeIdHigh = ConfigDataBase.ALLNODEID_HIGH;
                    seeker.confData.NodeIdLow = ConfigDataBase.ALLNODEID_LOW;
                    seeker.confData.GenRandomMessageID();
                    seeker.confData.MessageVersion = seeker.MsgVer;
                    seeker.confData.ExtraDataLength = 0;

                    // GetQueryDataBlob writes the query into RecvBuf and returns its length n, so
                    // the buffer serves as send buffer before the reply overwrites it.
                    int n = seeker.confData.GetQueryDataBlob(seeker.RecvBuf);

                    seeker.Sock.Send(seeker.RecvBuf, 0, n, SocketFlags.None);

                    // we allow one session to wait for 10s to get a reply
                    if (!seeker.eventFlag.WaitOne(10000, true))
                        seeker.Sock.Close();
                }
                catch (SocketException ex)
                {
                    SelnoviaLog.LogException(ex, ToString());
                    return;
                }
            }
        }

        void OnDeviceSeekTimeout(object state)
        {
            Dispose();
        }

        void OnReceiveComplete(IAsyncResult ar)
        {
            SeekerInfo seeker = ar.AsyncState as SeekerInfo;

            int available = 0;
            try
            {
                available = seeker.Sock.EndReceive(ar);
            }
            catch (SocketException ex)
            {
                // A socket error ends the whole seek, not only this attempt.
                SelnoviaLog.LogException(ex, ToString());
                Dispose();
                return;
            }
            catch (Exception ex)
            {
                // Other failures are only logged, without Dispose, so the remaining attempts go
                // on.
                SelnoviaLog.LogException(ex, ToString());
                return;
            }

            if (!ar.IsCompleted)
                return;

            // Zero bytes means the peer closed the connection; the whole seek is ended.
            if (available == 0)
            {
                SelnoviaLog.WriteLog(MsgLevel.Error, "Remote host shutdown the connection.", ToString());
                Dispose();
                return;
            }

            // close the socket first
            SocketDispatcher.Instance.DelSocket(seeker.Sock);
            // Each connection carries one query and one reply, so the socket is finished once data
            // is in.
            seeker.Sock.Close();

            // multipe devices may be found, discard all the others
            if (firstDeviceFound)
                return;

            // ParseDataBlob returns -1 for an unparsable reply; eventFlag is then never set and
            // the per-interface thread waits out its 10 s.
            if (seeker.confData.ParseDataBlob(seeker.RecvBuf, 0) == -1)
                return;
            firstDeviceFound = true;

            // the copy of recvbuf might be delayed, so the ownership of recvbuf is trasferred to caller
            if (DeviceFound != null)
                DeviceFound.BeginInvoke(ref seeker.RecvBuf, remoteIPEP, seeker.BindingIP,
                    new AsyncCallback(OnDeviceFoundDone), seeker);
        }

        void OnDeviceFoundDone(IAsyncResult ar)
        {
            SeekerInfo seeker = (ar.AsyncState as SeekerInfo);
            DeviceFound.EndInvoke(ref seeker.RecvBuf, ar);
            // Set is called only after the handler has finished, releasing SeekerThreadPerIF from
            // its wait so the timeout Close is skipped.
            seeker.eventFlag.Set();
            // save my job is done
            Dispose();
        }

        #endregion

        #region Member Variable
        private IPEndPoint remoteIPEP;
        private List<IPAddress> hostIPs;
        private List<ushort> msgVers;
        /// <summary>
        /// One entry per interface and version attempt, guarded by seekLock because per-interface
        /// threads add to it while dispatcher callbacks and Dispose read it.
        /// </summary>
        private List<SeekerInfo> seekInfos;
        private object seekLock;
        private bool firstDeviceFound;
        /// <summary>
        /// Kept in a field so the one-shot timeout timer stays referenced until it fires.
        /// </summary>
        private System.Threading.Timer stateTimer;
        #endregion

    }

    /// <summary>
    /// Per-attempt state shared by the per-interface thread, OnDataArrive and the receive and event
    /// callbacks.
    /// </summary>
    public class SeekerInfo
    {
        public SeekerInfo()
        {
            // nothing
        }
        public Socket Sock;
        public byte[] RecvBuf = new byte[1500];
        /// <summary>
        /// SeekerThreadPerIF overwrites this default before the query is built.
        /// </summary>
        public ushort MsgVer = 256;
        public IPAddress BindingIP = IPAddress.None;
        public ConfigDataBase confData = new ConfigDataBase();
        /// <summary>
        /// Auto-reset, so one Set releases one WaitOne in SeekerThreadPerIF.
        /// </summary>
        public AutoResetEvent eventFlag = new AutoResetEvent(false);
    }
}
