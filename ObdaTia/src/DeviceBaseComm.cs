/*
 * The exchange of DeviceBase with its device. Every request is one ConfigDataBase block: the base
 * gives it the device's header (type, node id, message version from the discovery reply) and a
 * fresh random message id, lets the block write its query (GetQueryDataBlob) or its update with
 * the hashed password in the session slot (GetUpdateDataBlob), sends it to the device's
 * configuration server (ConfigServerPort at the address the device answered from) and waits for
 * the reply that echoes the message id. New devices (CanUseTCPConfig) are reached over one TCP
 * connection, old ones by UDP datagrams; the socket is watched by the SocketDispatcher, which
 * calls OnDataArrive, and each reply is handed to the SelnoviaCommandInfo waiting for its id.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;

using SelbeVex;
using JALBEBEXConfigBase;
using JALBEBEXConfigNew;

namespace ObdaTia
{
    public abstract partial class DeviceBase
    {
        #region Member variables
        private bool m_SocketIsTcp = false;
        private MemoryStream m_TcpStream = new MemoryStream();
        #endregion

        #region Socket
        /// <summary>
        /// Opens the connection to the device's configuration server if there is none: a TCP
        /// connection for new devices (CanUseTCPConfig), a UDP socket otherwise. The socket is
        /// bound to the local interface the device was found on and joins the SocketDispatcher.
        /// </summary>
        protected bool OpenSocket()
        {
            lock (m_SocketLock)
            {
                bool tcp = CanUseTCPConfig;
                if (m_Socket != null && m_SocketIsTcp == tcp)
                    return true;

                CloseSocket();

                if (m_IPEndPoint == null)
                    return false;

                Socket s = null;
                try
                {
                    AddressFamily family = m_IPEndPoint.AddressFamily;
                    IPAddress localIP = m_LocalInterfaceIP != null ? m_LocalInterfaceIP : (LocalIP != null ? LocalIP : BindingIP);
                    if (localIP == null || localIP.AddressFamily != family)
                        localIP = (family == AddressFamily.InterNetworkV6) ? IPAddress.IPv6Any : IPAddress.Any;

                    if (tcp)
                    {
                        s = new Socket(family, SocketType.Stream, ProtocolType.Tcp);
                        s.Bind(new IPEndPoint(localIP, 0));
                        IAsyncResult ar = s.BeginConnect(m_IPEndPoint, null, null);
                        if (!ar.AsyncWaitHandle.WaitOne((int)ConnTimeout, false) || !s.Connected)
                        {
                            s.Close();
                            SelnoviaLog.WriteLog(MsgLevel.Warning, "Connect to " + m_IPEndPoint + " timed out.", ToString());
                            return false;
                        }
                        s.EndConnect(ar);
                        s.NoDelay = true;
                        if (ConnDelay > 0)
                            Thread.Sleep((int)ConnDelay);
                    }
                    else
                    {
                        s = new Socket(family, SocketType.Dgram, ProtocolType.Udp);
                        s.Bind(new IPEndPoint(localIP, 0));
                    }
                }
                catch (Exception ex)
                {
                    SelnoviaLog.WriteLog(MsgLevel.Warning, ex.Message, ToString());
                    if (s != null)
                        s.Close();
                    return false;
                }

                m_TcpStream.SetLength(0);
                m_SocketIsTcp = tcp;
                m_Socket = s;
                SocketDispatcher.Instance.AddSocket(m_Socket, this);
                return true;
            }
        }

        protected void CloseSocket()
        {
            lock (m_SocketLock)
            {
                if (m_Socket == null)
                    return;
                Socket s = m_Socket;
                m_Socket = null;
                SocketDispatcher.Instance.DelSocket(s);
                try
                {
                    if (CloseDelay > 0 && m_SocketIsTcp)
                        Thread.Sleep((int)CloseDelay);
                    s.Close();
                }
                catch (Exception ex)
                {
                    SelnoviaLog.WriteLog(MsgLevel.Warning, ex.Message, ToString());
                }
            }
        }

        /// <summary>
        /// Sends the first len bytes of m_SendingBuffer to the device.
        /// </summary>
        protected void SendPacket(int len)
        {
            if (!OpenSocket())
                throw new Exception(m_Message37);

            lock (m_SocketLock)
            {
                if (m_SocketIsTcp)
                    m_Socket.Send(m_SendingBuffer, 0, len, SocketFlags.None);
                else
                    m_Socket.SendTo(m_SendingBuffer, 0, len, SocketFlags.None, m_IPEndPoint);
            }
        }
        #endregion

        #region ISocketDispatch
        public bool OnDataArrive(Socket s)
        {
            try
            {
                if (s != m_Socket)
                    return false;

                if (m_SocketIsTcp)
                {
                    int n = s.Receive(m_ReceiveBuffer, 0, m_ReceiveBuffer.Length, SocketFlags.None);
                    if (n <= 0)
                    {
                        // The device closed the connection: the next request connects again.
                        lock (m_SocketLock)
                        {
                            if (m_Socket == s)
                                m_Socket = null;
                        }
                        s.Close();
                        return false;
                    }
                    m_TcpStream.Write(m_ReceiveBuffer, 0, n);
                    ExtractTcpReplies();
                }
                else
                {
                    EndPoint remote = new IPEndPoint(m_IPEndPoint.AddressFamily == AddressFamily.InterNetworkV6 ? IPAddress.IPv6Any : IPAddress.Any, 0);
                    int n = s.ReceiveFrom(m_ReceiveBuffer, 0, m_ReceiveBuffer.Length, SocketFlags.None, ref remote);
                    if (n >= ConfigDataBase.HEADER_SIZE)
                    {
                        byte[] reply = new byte[n];
                        Array.Copy(m_ReceiveBuffer, reply, n);
                        DispatchReply(reply);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                SelnoviaLog.WriteLog(MsgLevel.Warning, ex.Message, ToString());
                lock (m_SocketLock)
                {
                    if (m_Socket == s)
                        m_Socket = null;
                }
                try { s.Close(); } catch (Exception) { }
                return false;
            }
        }

        public void OnSocketSelectError()
        {
            lock (m_SocketLock)
            {
                if (m_Socket != null)
                {
                    try { m_Socket.Close(); } catch (Exception) { }
                    m_Socket = null;
                }
            }
        }

        public void OnSocketInitError()
        {
            OnSocketSelectError();
            OnCommunicationError();
        }

        /// <summary>
        /// Cuts the TCP byte stream into messages: 56-byte header, then ExtraDataLength bytes.
        /// </summary>
        private void ExtractTcpReplies()
        {
            byte[] data = m_TcpStream.ToArray();
            int pos = 0;
            while (data.Length - pos >= ConfigDataBase.HEADER_SIZE)
            {
                int extraLen = (data[pos + 54] << 8) | data[pos + 55];
                int total = ConfigDataBase.HEADER_SIZE + extraLen;
                if (data.Length - pos < total)
                    break;
                byte[] reply = new byte[total];
                Array.Copy(data, pos, reply, 0, total);
                pos += total;
                DispatchReply(reply);
            }
            m_TcpStream.SetLength(0);
            if (pos < data.Length)
                m_TcpStream.Write(data, pos, data.Length - pos);
        }

        /// <summary>
        /// Hands a reply to the request that waits for its message id; replies without a waiting
        /// request are dropped.
        /// </summary>
        private void DispatchReply(byte[] reply)
        {
            uint magic = ((uint)reply[0] << 24) | ((uint)reply[1] << 16) | ((uint)reply[2] << 8) | reply[3];
            if (magic != ConfigDataBase.CFGMSG_HDRMAGIC)
                return;
            uint msgID = ((uint)reply[4] << 24) | ((uint)reply[5] << 16) | ((uint)reply[6] << 8) | reply[7];

            lock (m_SelnoviaCommandInfos.SyncRoot)
            {
                foreach (SelnoviaCommandInfo info in m_SelnoviaCommandInfos)
                {
                    if (info.MessageID == msgID)
                    {
                        m_SelnoviaCommandInfos.Remove(info);
                        info.SetReply(reply);
                        return;
                    }
                }
            }
            SelnoviaLog.WriteLog(MsgLevel.Debug, "Reply with unknown message id " + msgID.ToString("X8") + " dropped.", ToString());
        }
        #endregion

        #region Requests
        /// <summary>
        /// Gives a block the header that addresses this device, keeping the block's dirty state
        /// (the header setters would mark it dirty).
        /// </summary>
        protected void PrepareHeader(ConfigDataBase data)
        {
            if (m_ActiveDataBase == null)
                return;
            bool wasDirty = data.IsDirty;
            if (data.DeviceType != m_ActiveDataBase.DeviceType)
                data.DeviceType = m_ActiveDataBase.DeviceType;
            if (data.NodeIdHigh != m_ActiveDataBase.NodeIdHigh)
                data.NodeIdHigh = m_ActiveDataBase.NodeIdHigh;
            if (data.NodeIdLow != m_ActiveDataBase.NodeIdLow)
                data.NodeIdLow = m_ActiveDataBase.NodeIdLow;
            // A block keeps a version its model set on purpose (e.g. 0x0100 for old port blocks).
            if (data.MessageVersion == ConfigDataBase.CFGMSG_VERSION)
                data.MessageVersion = m_ActiveDataBase.MessageVersion;
            if (!wasDirty && data.IsDirty)
                data.IsDirty = false;
        }

        /// <summary>
        /// Sends the len bytes in m_SendingBuffer and waits up to timeout ms for the reply with
        /// the given message id; null when none came.
        /// </summary>
        protected byte[] SendAndWait(uint msgID, int len, int timeout)
        {
            SelnoviaCommandInfo cmdInfo = new SelnoviaCommandInfo(msgID, timeout);
            m_SelnoviaCommandInfos.Add(cmdInfo);
            try
            {
                SendPacket(len);
            }
            catch (Exception ex)
            {
                m_SelnoviaCommandInfos.Remove(cmdInfo);
                SelnoviaLog.WriteLog(MsgLevel.Warning, ex.Message, ToString());
                return null;
            }

            if (!cmdInfo.WaitForReply())
            {
                m_SelnoviaCommandInfos.Remove(cmdInfo);
                return null;
            }
            return cmdInfo.RecvBuffer;
        }

        /// <summary>
        /// Queries one block. timeout (ms) is at least TcpRecvTimeout; param >= 0 is sent as the
        /// 4-byte argument of the query (e.g. a port index).
        /// </summary>
        protected bool OnRequestQuery(ConfigDataBase data, int timeout, int param)
        {
            if (data == null)
                return false;

            lock (this)
            {
                PrepareHeader(data);
                uint msgID = data.GenRandomMessageID();
                // The block still holds the length of the last reply it parsed; a query carries
                // no payload (the 4-byte argument form sets its own length).
                data.ExtraDataLength = 0;
                int len = (param >= 0) ? data.GetQueryDataBlob(m_SendingBuffer, param) : data.GetQueryDataBlob(m_SendingBuffer);

                byte[] reply = SendAndWait(msgID, len, Math.Max(timeout, (int)TcpRecvTimeout));
                if (reply == null)
                {
                    SelnoviaLog.WriteLog(MsgLevel.Warning, m_Message1 + " (" + data.ToString() + ")", ToString());
                    return false;
                }
                try
                {
                    return data.ParseDataBlob(reply, 0) != -1;
                }
                catch (Exception ex)
                {
                    SelnoviaLog.LogException(ex, ToString());
                    return false;
                }
            }
        }

        /// <summary>
        /// Sends a block's changes (nothing when it is not dirty) and returns whether the device
        /// acknowledged them with result 0.
        /// </summary>
        protected virtual bool OnRequestUpdate(ConfigDataBase data)
        {
            if (data == null)
                return false;
            if (!data.IsDirty)
                return true;

            lock (this)
            {
                PrepareHeader(data);
                uint msgID = data.GenRandomMessageID();
                int len = data.GetUpdateDataBlob(m_SendingBuffer, m_HashedPassword);
                if (len <= 0)
                    return false;

                byte[] reply = SendAndWait(msgID, len, (int)TcpRecvTimeout);
                if (reply == null)
                {
                    SelnoviaLog.WriteLog(MsgLevel.Warning, m_Message5 + " (" + data.ToString() + ")", ToString());
                    return false;
                }
                try
                {
                    return data.ParseUpdateCommandReply(reply);
                }
                catch (Exception ex)
                {
                    SelnoviaLog.WriteLog(MsgLevel.Warning, ex.Message, ToString());
                    return false;
                }
            }
        }

        /// <summary>
        /// Queries every block of m_ConfigData.
        /// </summary>
        public virtual bool QueryDeviceInfo()
        {
            foreach (ConfigDataBase cfgData in (ArrayList)m_ConfigData.Clone())
            {
                if (cfgData.QueryCommandID == COMMANDID.UnkownCommand)
                    continue;
                if (!OnRequestQuery(cfgData, (int)TcpRecvTimeout, -1))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Reads all of the device's blocks through the address its reply came from.
        /// </summary>
        protected bool TryQueryWithBroadcast()
        {
            if (m_IPEndPoint == null)
                return false;
            if (InitDelay > 0)
                Thread.Sleep((int)InitDelay);
            return QueryDeviceInfo();
        }

        /// <summary>
        /// Opens (or reuses) the direct connection to the device and checks that it answers by
        /// reading its SysInfo block again; firmware and CA updates need this connection.
        /// </summary>
        protected bool TryQueryWithDirectConnect()
        {
            if (!OpenSocket())
                return false;
            ConfigDataBase alive = CheckAliveCommand;
            if (alive == null)
                return true;
            return OnRequestQuery(alive, (int)TcpRecvTimeout, -1);
        }

        /// <summary>
        /// Used by the device tracker: true while the device answers its alive query.
        /// </summary>
        public virtual bool CheckAlive()
        {
            if (Status == EnumStatus.Updating)
                return true;
            ConfigDataBase alive = CheckAliveCommand;
            if (alive == null)
                return TryQueryWithDirectConnect();

            // A bare header with the alive block's query: the reply is not parsed into the block,
            // so pages being edited are not filled again by every check.
            ConfigDataBase probe = new ConfigDataBase();
            probe.MessageVersion = alive.MessageVersion;
            probe.Command = (alive.QueryCommandID == COMMANDID.UnkownCommand) ? alive.Command : (ushort)alive.QueryCommandID;
            return OnRequestQuery(probe, (int)TcpRecvTimeout, -1);
        }

        /// <summary>
        /// A block asked to be read again (ConfigDataBase.RefreshData).
        /// </summary>
        protected virtual void HandleConfigDataRequestQuery(object sender, EventArgs e)
        {
            ConfigDataBase cfgData = sender as ConfigDataBase;
            if (cfgData != null)
            {
                OnRequestQuery(cfgData, (int)TcpRecvTimeout, -1);
            }
        }

        /// <summary>
        /// Sends the command that reboots the device and waits for its acknowledgement.
        /// </summary>
        public virtual bool SetResetCommand()
        {
            ConfigDataBase reset = new ConfigDataBase();
            reset.Command = ResetCommandID;
            reset.IsDirty = true;
            return OnRequestUpdate(reset);
        }

        /// <summary>
        /// Sends a command without payload (locate, stop locate, ...) and waits for its ack.
        /// </summary>
        protected bool SendCommand(ushort command)
        {
            ConfigDataBase cmd = new ConfigDataBase();
            cmd.Command = command;
            cmd.IsDirty = true;
            return OnRequestUpdate(cmd);
        }

        /// <summary>
        /// The 56-byte header that addresses this device, as the lock/unlock blocks copy it.
        /// </summary>
        protected byte[] GetActiveHeader()
        {
            // room for the extra data length the header declares, which the blocks' ParseDataBlob copies
            byte[] header = new byte[ConfigDataBase.HEADER_SIZE + m_ActiveDataBase.ExtraDataLength];
            m_ActiveDataBase.GetQueryDataBlob(header);
            return header;
        }
        #endregion
    }
}
