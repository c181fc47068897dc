using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;
using SelbeVex;
using JALBEBEXConfigBase;
using ipxconfig;


namespace SelvoNix
{
    /// <summary>
    /// device information
    /// </summary>
    public class SocketData
    {
        public Socket s;
        public byte[] RecvBuffer = new byte[1500];

        public SocketData()
        {
        }

        public SocketData(Socket socket)
        {
            s = socket;
        }
    }

    public class DeviceDetector: ISocketDispatch
    {
        #region Common
        public static readonly int MaxConfigDataLength = 1500;

        static string m_Message1 = "Broadcast Device Query Message ";

		protected SelnoviaDataNode   m_DataNode;
        protected IPHostEntry	m_LocalHostEntry;

        // the choice between multiaddress or default address, refer to constructor for details
        protected IPEndPoint[] m_EndPoints = new IPEndPoint[3];

        protected Socket[] m_Sockets;
        protected Hashtable m_SocketToBindingIP = new Hashtable();
        protected int m_addrListCount;
		protected byte[]        DataBuffer = new byte[MaxConfigDataLength];

        protected int m_StartDelay;
        protected int m_DetectPeriod = 30000; // 30s
        // in order to be compatible with broadcast query, reply with previous version of commands
        protected ArrayList m_QueryCommands = new ArrayList();

        static readonly IPAddress MulticastIP = IPAddress.Parse("ff02::1");
        static readonly int MulticastPort = DeviceManager.NewConfigServerPort;
        #endregion



        #region Event
        public event DeviceFoundEventHandler DeviceFound;
        #endregion

        #region Methods

        protected System.Threading.Timer m_BroadcastTimer;

        AutoResetEvent m_BroadcastCompleteEvent = new AutoResetEvent(false);

		public DeviceDetector(SelnoviaDataNode node)
        {
            SelnoviaDataNode lanNode = SelnoviaLanguage.GetDataNode("DeviceDetector");
            m_Message1 = lanNode["Message1"].GetString(m_Message1);

            m_DataNode   = node;

            // one socket per interface
            List<IPAddress> hip = null;
            AdapterInfo.GetIPAddress(ref hip);

            m_Sockets = new Socket[hip.Count];
            m_addrListCount = hip.Count;

            // since not all the address exist in hip are qulified to bind, we check it one by one
            int c = 0;
            foreach (IPAddress hipaddr in hip)
            {
                // only create one socket per specifc family
                m_Sockets[c] = new Socket(hipaddr.AddressFamily, SocketType.Dgram, ProtocolType.Udp);
                m_Sockets[c].ReceiveBufferSize = 384000;

                SelnoviaNetUtil.BindRandomPort(m_Sockets[c], hipaddr, 10);

                // we need to receive the multicast package
                if (m_Sockets[c].LocalEndPoint != null)
                {
                    if (hipaddr.AddressFamily == AddressFamily.InterNetworkV6)
                    {
                        // multicast bug in windows XP/2003. the scope id in ipaddress is useless
                        // in order to fix this bug, bind an scopeid indexed local address
                        // this bug is fixed in windows vista, but still we apply it here
                        try
                        {
                            IPv6MulticastOption mcast6 = new IPv6MulticastOption(MulticastIP, hipaddr.ScopeId);
                            // we need to detector network topo. do not register any specific group

                            m_Sockets[c].SetSocketOption(SocketOptionLevel.IPv6, SocketOptionName.AddMembership, mcast6);
                            m_Sockets[c].SetSocketOption(SocketOptionLevel.IPv6, SocketOptionName.MulticastTimeToLive, 1);
                            m_Sockets[c].SetSocketOption(SocketOptionLevel.IPv6, SocketOptionName.MulticastInterface, BitConverter.GetBytes((int)hipaddr.ScopeId));
                        }
                        catch (Exception)
                        {
                            m_Sockets[c].Close();
                            c++;
                            continue;
                        }
                    }
                    else
                    {
                        m_Sockets[c].EnableBroadcast = true;
                    }
                    m_SocketToBindingIP.Add(m_Sockets[c], hipaddr);
                    c++;
                }
            }

            ConfigDataBase item = new ConfigDataBase();
            item.MessageVersion = 258;
            item.DeviceType = ConfigDataBase.DEVICETYPE_ALL;
            item.NodeIdHigh = ConfigDataBase.ALLNODEID_HIGH;
            item.NodeIdLow = ConfigDataBase.ALLNODEID_LOW;
            item.ExtraDataLength = 0;
            m_QueryCommands.Add(item);

            item = new ConfigDataBase();
            item.MessageVersion = 256;
            item.DeviceType = ConfigDataBase.DEVICETYPE_ALL;
            item.NodeIdHigh = ConfigDataBase.ALLNODEID_HIGH;
            item.NodeIdLow = ConfigDataBase.ALLNODEID_LOW;
            item.ExtraDataLength = 0;
            m_QueryCommands.Add(item);

            item = new ConfigDataBase();
            item.MessageVersion = 259;
            item.DeviceType = ConfigDataBase.DEVICETYPE_ALL;
            item.NodeIdHigh = ConfigDataBase.ALLNODEID_HIGH;
            item.NodeIdLow = ConfigDataBase.ALLNODEID_LOW;
            item.ExtraDataLength = 0;
            m_QueryCommands.Add(item);


            foreach (DictionaryEntry de in m_SocketToBindingIP)
            {
                Thread.Sleep(10);
                SocketDispatcher.Instance.AddSocket((Socket) de.Key, this);
            }

            m_BroadcastTimer = new System.Threading.Timer(new TimerCallback(OnTimerCallback), null, Timeout.Infinite, Timeout.Infinite);
            this.ApplySettings();
        }

		public void ApplySettings()
		{
			m_StartDelay    = m_DataNode["StartDetectorDelay"].GetInt32(0) * 1000;
			m_DetectPeriod  = m_DataNode["DetectionPeriod"].GetInt32(30) * 1000;

			// addresses the query goes to (default 255.255.255.255 and ff02::1): IPv4 ones on 5058 and 5048, IPv6 ones on 5058
			List<IPEndPoint> endPoints = new List<IPEndPoint>();
			foreach (string address in m_DataNode["DetectionAddresses"].GetString("255.255.255.255 ff02::1").Split(new char[] { ' ', ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
			{
				IPAddress ip = IPAddress.Parse(address);
				endPoints.Add(new IPEndPoint(ip, MulticastPort));
				if (ip.AddressFamily == AddressFamily.InterNetwork)
					endPoints.Add(new IPEndPoint(ip, DeviceManager.OldConfigServerPort));
			}
			m_EndPoints = endPoints.ToArray();

			if (m_StartDelay < 0)
				m_BroadcastTimer.Change(Timeout.Infinite, Timeout.Infinite);
            else
                m_BroadcastTimer.Change(m_StartDelay, m_DetectPeriod);
		}

		public void Start()
		{
			if (m_StartDelay < 0)
				return;

			try
			{
				m_BroadcastTimer.Change(m_StartDelay, Timeout.Infinite);
			}
			catch (System.Exception e)
			{
                SelnoviaLog.LogException(e, ToString());
			}
		}

		public void Stop()
		{
            if(m_BroadcastTimer != null)
                m_BroadcastTimer.Dispose();

            m_BroadcastTimer = null;
		}

        public void RequestBroadcast()
        {
			if (m_StartDelay < 0)
				return;

            this.BroadcastQueryCommand(null);
        }

        public void ReInitDeviceDetector()
        {
            m_SocketToBindingIP.Clear();

            // only the detector's own sockets: the devices' and seekers' sockets stay with the dispatcher
            for (int i = 0; i < m_addrListCount; i++)
            {
                if (m_Sockets[i] != null)
                {
                    SocketDispatcher.Instance.DelSocket(m_Sockets[i]);
                    m_Sockets[i].Close();
                }
            }

            // one socket per interface
            List<IPAddress> hip = null;
            AdapterInfo.GetIPAddress(ref hip);

            m_Sockets = new Socket[hip.Count];
            m_addrListCount = hip.Count;

            // since not all the address exist in hip are qulified to bind, we check it one by one
            int c = 0;
            foreach (IPAddress hipaddr in hip)
            {
                // only create one socket per specifc family
                m_Sockets[c] = new Socket(hipaddr.AddressFamily, SocketType.Dgram, ProtocolType.Udp);
                m_Sockets[c].ReceiveBufferSize = 384000;

                SelnoviaNetUtil.BindRandomPort(m_Sockets[c], hipaddr, 10);

                // we need to receive the multicast package
                if (m_Sockets[c].LocalEndPoint != null)
                {
                    if (hipaddr.AddressFamily == AddressFamily.InterNetworkV6)
                    {
                        // multicast bug in windows XP/2003. the scope id in ipaddress is useless
                        // in order to fix this bug, bind an scopeid indexed local address
                        // this bug is fixed in windows vista, but still we apply it here
                        try
                        {
                            IPv6MulticastOption mcast6 = new IPv6MulticastOption(MulticastIP, hipaddr.ScopeId);
                            // we need to detector network topo. do not register any specific group

                            m_Sockets[c].SetSocketOption(SocketOptionLevel.IPv6, SocketOptionName.AddMembership, mcast6);
                            m_Sockets[c].SetSocketOption(SocketOptionLevel.IPv6, SocketOptionName.MulticastTimeToLive, 1);
                            m_Sockets[c].SetSocketOption(SocketOptionLevel.IPv6, SocketOptionName.MulticastInterface, BitConverter.GetBytes((int)hipaddr.ScopeId));
                        }
                        catch (Exception)
                        {
                            m_Sockets[c].Close();
                            c++;
                            continue;
                        }
                    }
                    else
                    {
                        m_Sockets[c].EnableBroadcast = true;
                    }
                    m_SocketToBindingIP.Add(m_Sockets[c], hipaddr);
                    c++;
                }
            }

            foreach (DictionaryEntry de in m_SocketToBindingIP)
            {
                SocketDispatcher.Instance.AddSocket((Socket)de.Key, this);
            }
        }

        public void BroadcastQueryCommand(object state)
        {
            SelnoviaLog.WriteLog(MsgLevel.Debug, m_Message1, this.ToString());

            try
            {
                foreach (IPEndPoint ep in m_EndPoints)
                {
                    foreach (ConfigDataBase item in m_QueryCommands)
                    {
                        item.ExtraDataLength = 0;
                        item.GetQueryDataBlob(DataBuffer);
                        foreach (DictionaryEntry de in m_SocketToBindingIP)
                        {
                            Socket s = (Socket)de.Key;
                            if (s.LocalEndPoint == null)
                                continue;
                            // we know the one is v4 and one is v6
                            if (s.AddressFamily != ep.AddressFamily)
                                continue;
                            // 5048 is the control port, it can be received by service as well as controller
                            s.BeginSendTo(DataBuffer, 0, 56,
                                SocketFlags.None, ep,
                                new AsyncCallback(OnBroadcastComplete), s);

                            // wait for the send complete in case of packet lost
                            Thread.Sleep(100);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SelnoviaLog.LogException(ex, ToString());
                return;
            }
        }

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
        }

        /// <summary>
        /// This function is used when net interface is broken and the socket is invalid
        /// </summary>
        public void OnSocketInitError()
        {
            // sometimes the call of running call back will be broken. make sure the port change has been submitted
            Thread.Sleep(50);

        	// May be mul-connection on the same socket
            SelnoviaLog.WriteLog(MsgLevel.Notify, " OnSocketInitError entry...", this.ToString());

            this.ReInitDeviceDetector();
            this.BroadcastQueryCommand(null);
        }

        /// <param name="s">The socket that value is changed</param>
        /// <returns>The value has been read from the socket</returns>
        public bool OnDataArrive(Socket s)
        {
            int bufsize = Math.Min(s.Available, 1500);

            SocketData data = new SocketData(s);

            // Begin listen on the incoming port 5058
            IPEndPoint remoteep;
            if (s.AddressFamily == AddressFamily.InterNetworkV6)
                remoteep = new IPEndPoint(IPAddress.IPv6Any, MulticastPort);
            else
                remoteep = new IPEndPoint(IPAddress.Any, MulticastPort);

            EndPoint remote = remoteep;
            
            try
            {
                s.BeginReceiveFrom(data.RecvBuffer, 0, bufsize, SocketFlags.None, ref remote,
                    new AsyncCallback(OnDataReceived), data);
                return true;
            }
            catch (SocketException ex)
            {
                SelnoviaLog.LogException(ex, this.ToString());
                return true;
            }
            catch (Exception ex)
            {
                SelnoviaLog.LogException(ex, this.ToString());
            }
            return false;
        }
        #endregion

        #region IAsyncResult Callback Handler

        /// <summary>
        /// OnBroadcastComplete:
        ///     This function is called when the async send is completed. It will reset the event m_BroadcastCompleteEvent
        /// </summary>
        private void OnBroadcastComplete(IAsyncResult ar)
        {
            Socket s = (Socket)ar.AsyncState;

            try
            { 
                s.EndSendTo(ar);
            }
            catch (Exception ex)
            {
                SelnoviaLog.LogException(ex, this.ToString());
            }

            m_BroadcastCompleteEvent.Set();
        }

        private void OnDataReceived(IAsyncResult ar)
        {
            SocketData data = (SocketData)ar.AsyncState;

            IPEndPoint remoteep;
            if (data.s.AddressFamily == AddressFamily.InterNetworkV6)
                remoteep = new IPEndPoint(IPAddress.IPv6Any, MulticastPort);
            else
                remoteep = new IPEndPoint(IPAddress.Any, MulticastPort);

            EndPoint remote  = remoteep;

            try
            {
                data.s.EndReceiveFrom(ar, ref remote);
            }
            catch (ObjectDisposedException)
            {
                // ReInitDeviceDetector closed the socket (Clear Device List and Search Again): this receive ends quietly
                return;
            }
            catch (SocketException ex)
            {
                SelnoviaLog.LogException(ex, this.ToString());
            }
            catch (Exception ex)
            {
                SelnoviaLog.LogException(ex, this.ToString());
            }

            if (!ar.IsCompleted)
                return;

            remoteep   = remote as IPEndPoint;
            ConfigDataBase cfgData = new ConfigDataBase();
            if (cfgData.ParseDataBlob(data.RecvBuffer, 0) == -1)
            {
                return;
            }

            // check the filter condition
            if ((cfgData.HeaderMagic == 0x4D414441u) &&
                (cfgData.Command == 0x8000))
            {
                if (DeviceFound != null)
                    DeviceFound.BeginInvoke(ref data.RecvBuffer, remoteep, (IPAddress)m_SocketToBindingIP[data.s],
                        new AsyncCallback(OnDeviceFoundDone), data);
            }
        }

        private void OnTimerCallback(object state)
        {
            try
            {
                // wait for at most 60 second
                m_BroadcastCompleteEvent.Reset();

                BroadcastQueryCommand(state);
                m_BroadcastCompleteEvent.WaitOne(m_DetectPeriod * 2, false);
                // restart our broadcast device query
                m_BroadcastTimer.Change(m_DetectPeriod, Timeout.Infinite);
            }
            catch (Exception ex)
            {
                SelnoviaLog.LogException(ex, this.ToString());
            }
        }

        private void OnDeviceFoundDone(IAsyncResult ar)
        {
            SocketData data = (SocketData)ar.AsyncState;

            DeviceFound.EndInvoke(ref data.RecvBuffer, ar);
        }
        #endregion
    }
}
