/*
 * Holds a multi-port configuration block: common timing and flag values, two host addresses, a
 * table of exactly 32 host addresses and a list of per-port SinglePortUsdgInfoV1 records.
 * ParseDataBlob reads these in that order, checks both counts against 32 and creates one child per
 * port. GetUpdateDataBlob writes them back in the same order after HEADER_SIZE, so it relies on a
 * prior parse to have created the port list. The bigEndian flag decides how the host count and
 * host table are read, and it is passed to each child.
 */
using System;
using JALBEBEXConfigBase;
using SelbeVex;
using System.Net;

namespace JALBEBEXConfigOld
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1034")]
    public class PortUsdgInfoV1 : ConfigDataBase
    {
        /// <summary>
        /// Caps both the host count and the port count, and fixes the size of the host table
        /// written and read.
        /// </summary>
        public const int MaxHostNum = 32;

        // data info
        private SinglePortUsdgInfoV1[] m_SinglePortUsdgInfos;
        private ushort m_TCPPortBase = 0;
        private ushort m_MaxConnectSecond = 0;
        private ushort m_MaxDataIdleSecond = 0;
        private ushort m_ConnectSecond = 0;
        private uint m_FlagConf = 0;
        private IPAddress m_ConfigHostIP = null;
        private IPAddress m_PeerHostIP = null;

        /// <summary>
        /// Set only by ParseDataBlob, with no setter. It gives both the number of children created
        /// and the number written in an update.
        /// </summary>
        private ushort m_PortNum = 0;
        private ushort m_HostNum = 0;
        private IPAddress[] m_HostIPs = new IPAddress[MaxHostNum];

        private bool m_BigEndian = false;
        /// <summary>
        /// Both flags are kept only in memory: neither is serialised or parsed here, and their
        /// setters do not mark the object dirty.
        /// </summary>
        private bool m_HasAccessibleList = true;
        private bool m_SupportProtocol = true;
        public PortUsdgInfoV1()
            : base()
        {
            base.MessageVersion = 0x100;

            for (int i = 0; i < MaxHostNum; i++)
            {
                m_HostIPs[i] = new IPAddress(0);
            }
        }

        public PortUsdgInfoV1(bool bigEndian)
            : base()
        {
            base.MessageVersion = 0x100;
            m_BigEndian = bigEndian;
            for (int i = 0; i < MaxHostNum; i++)
            {
                m_HostIPs[i] = new IPAddress(0);
            }
        }

        public SinglePortUsdgInfoV1[] UsdgInfos
        {
            get { return m_SinglePortUsdgInfos; }
        }

        public ushort TCPPortBase
        {
            get { return m_TCPPortBase; }
            set
            {
                m_TCPPortBase = value;
                m_IsDirty = true;
            }
        }

        public ushort MaxConnectSecond
        {
            get { return m_MaxConnectSecond; }
            set
            {
                m_MaxConnectSecond = value;
                m_IsDirty = true;
            }
        }

        public ushort MaxDataIdleSecond
        {
            get { return m_MaxDataIdleSecond; }
            set
            {
                m_MaxDataIdleSecond = value;
                m_IsDirty = true;
            }
        }

        public ushort ConnectSecond
        {
            get { return m_ConnectSecond; }
            set
            {
                m_ConnectSecond = value;
                m_IsDirty = true;
            }
        }

        public uint FlagConf
        {
            get { return m_FlagConf; }
            set
            {
                m_FlagConf = value;
                m_IsDirty = true;
            }
        }

        public IPAddress ConfigHostIP
        {
            get { return m_ConfigHostIP; }
            set
            {
                m_ConfigHostIP = value;
                m_IsDirty = true;
            }
        }

        public IPAddress PeerHostIP
        {
            get { return m_PeerHostIP; }
            set
            {
                m_PeerHostIP = value;
                m_IsDirty = true;
            }
        }

        public ushort HostNum
        {
            get { return m_HostNum; }
            set
            {
                m_HostNum = value;
                m_IsDirty = true;
            }
        }

        public ushort PortHostNum
        {
            get { return m_PortNum; }
        }

        public IPAddress[] HostIPs
        {
            get { return m_HostIPs; }
        }

        public bool HasAccessibleList
        {
            get { return m_HasAccessibleList; }
            set { m_HasAccessibleList = value; }
        }

        public bool SupportProtocol
        {
            get { return m_SupportProtocol; }
            set { m_SupportProtocol = value; }
        }

        /// <summary>
        /// True if the object's own flag or any child's flag is set. With no parsed port list, only
        /// the own flag counts. There is no setter override here.
        /// </summary>
        public override bool IsDirty
        {
            get 
            {
                if (m_IsDirty)
                    return true;
                if (m_SinglePortUsdgInfos == null)
                    return false;
                foreach (SinglePortUsdgInfoV1 si in m_SinglePortUsdgInfos)
                {
                    if (si.IsDirty)
                        return true;
                }
                return false;
            }
        }

        public override COMMANDID QueryCommandID
        {
            get { return COMMANDID.GETUSDGCONFV1; }
        }

        public override COMMANDID UpdateCommandID
        {
            get { return COMMANDID.SETUSDGCONFV1; }
        }

        /// <summary>
        /// Replaces an entry in place without marking the object dirty. The index must lie from 0
        /// to 31.
        /// </summary>
        public void SetHostIP(int index, IPAddress addr)
        {
            m_HostIPs[index] = addr;
        }

        /// <summary>
        /// The port list and m_PortNum come only from ParseDataBlob, so on a fresh object the port
        /// loop writes nothing. Returns HEADER_SIZE plus the payload length stored in
        /// ExtraDataLength.
        /// </summary>
        public override int GetUpdateDataBlob(byte[] dataBuffer, byte[] hashedPassword)
        {
            SelfMarshalledStruct ss = new SelfMarshalledStruct(dataBuffer, HEADER_SIZE);
            ss.Seek(0);
            ss.Serialize(SelnoviaNetUtil.hton(m_TCPPortBase));
            ss.Serialize(SelnoviaNetUtil.hton(m_MaxConnectSecond));
            ss.Serialize(SelnoviaNetUtil.hton(m_MaxDataIdleSecond));
            ss.Serialize(SelnoviaNetUtil.hton(m_ConnectSecond));
            ss.Serialize(SelnoviaNetUtil.hton(m_FlagConf));
            ss.Serialize(m_ConfigHostIP);
            ss.Serialize(m_PeerHostIP);
            ss.Serialize(SelnoviaNetUtil.hton(m_HostNum));
            ss.Serialize(SelnoviaNetUtil.hton(m_PortNum));

            // All 32 slots are written whatever HostNum is, and any slot beyond the array is
            // padded with 0.0.0.0. With HostNum = 2, slots 2 to 31 are still sent.
            for (int i = 0; i < MaxHostNum; i++)
            {
                if (i < m_HostIPs.Length)
                {
                    ss.Serialize(m_HostIPs[i]);
                }
                else
                {
                    ss.Serialize(new IPAddress(0));
                }
            }

            for (int i = 0; i < m_PortNum; i++)
            {
                // Each port writes into the same struct, directly after the host table or after
                // the previous port.
                m_SinglePortUsdgInfos[i].GetUpdateDataBlob(ss);
            }

            int nextOffset = ss.Current + HEADER_SIZE;
            base.ExtraDataLength = (ushort)ss.Current;
            base.GetUpdateDataBlob(dataBuffer, hashedPassword);

            return nextOffset;
        }

        /// <summary>
        /// The offset argument is ignored, and fields follow the base header. Returns the offset
        /// after the last port, or -1 if a count exceeds 32. On -1, the fields already read keep
        /// their new values and OnDataUpdated is not raised.
        /// </summary>
        public override int ParseDataBlob(byte[] data, int offset)
        {
            SelfMarshalledStruct ss = new SelfMarshalledStruct(data, 0);

            ss.Seek(base.ParseDataBlob(data, 0));
            m_TCPPortBase = SelnoviaNetUtil.ntoh(ss.Deserilize(m_TCPPortBase));
            m_MaxConnectSecond = SelnoviaNetUtil.ntoh(ss.Deserilize(m_MaxConnectSecond));
            m_MaxDataIdleSecond = SelnoviaNetUtil.ntoh(ss.Deserilize(m_MaxDataIdleSecond));
            m_ConnectSecond = SelnoviaNetUtil.ntoh(ss.Deserilize(m_ConnectSecond));
            m_FlagConf = SelnoviaNetUtil.ntoh(ss.Deserilize(m_FlagConf));
            m_ConfigHostIP = ss.Deserilize(m_ConfigHostIP);
            m_PeerHostIP = ss.Deserilize(m_PeerHostIP);

            // Only the host count depends on the endianness flag; the port count below is always
            // converted with ntoh.
            if (m_BigEndian)
            {
                m_HostNum = ss.Deserilize(m_HostNum);
            }
            else
            {
                m_HostNum = SelnoviaNetUtil.ntoh(ss.Deserilize(m_HostNum));
            }

            if (m_HostNum > MaxHostNum)
            {
                SelnoviaLog.WriteLog(MsgLevel.Error, "Invalid MaxMBHostNum value " + m_HostNum, this.ToString());
                return -1;
            }

            m_PortNum = SelnoviaNetUtil.ntoh(ss.Deserilize(m_PortNum));
            if (m_PortNum > MaxHostNum)
            {
                SelnoviaLog.WriteLog(MsgLevel.Error, "Invalid m_PortNum value " + m_PortNum, this.ToString());
                return -1;
            }

            // The full table of 32 addresses is always consumed, so the port records start at the
            // same position whatever HostNum is. In big-endian mode, each entry is read as a raw
            // 32-bit value and passed to the IPAddress(long) constructor.
            if (m_BigEndian)
            {
                for (int i = 0; i < MaxHostNum; i++)
                {
                    uint ipaddr = 0;
                    ipaddr = ss.Deserilize(ipaddr);
                    m_HostIPs[i] = new IPAddress(ipaddr);
                }
            }
            else
            {
                for (int i = 0; i < MaxHostNum; i++)
                {
                    m_HostIPs[i] = ss.Deserilize(m_HostIPs[i]);
                }
            }

            // A new array replaces any earlier list. Each child gets the endianness flag and
            // parses from the shared cursor, so port i starts where port i-1 ended.
            m_SinglePortUsdgInfos = new SinglePortUsdgInfoV1[m_PortNum];
            for (int i = 0; i < m_PortNum; i++)
            {
                m_SinglePortUsdgInfos[i] = new SinglePortUsdgInfoV1(m_BigEndian);
                m_SinglePortUsdgInfos[i].ParseDataBlob(ss, data);
            }

            OnDataUpdated(this);
            return ss.Current;
        }
    }
}
