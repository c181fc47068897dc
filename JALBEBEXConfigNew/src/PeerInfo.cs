/*
 * Holds up to MAX_PEER (8) peer entries, each a local port, remote port and remote address, and
 * converts them to and from the buffers of the GETPEERIP query and SETPEERIP update. AddPeer
 * appends entries and marks the object dirty. GetUpdateDataBlob writes the count and entries after
 * a HEADER_SIZE gap, stores the payload length in ExtraDataLength, and then calls the base class
 * with the buffer. ParseDataBlob reads the same layout after the base class's part, rejects counts
 * above MAX_PEER, fills the existing array slots and raises OnDataUpdated.
 */
using System;
using System.Text;
using JALBEBEXConfigBase;
using SelbeVex;

namespace JALBEBEXConfigNew
{
    public class PeerInfo : ConfigDataBase
    {
        public static readonly int MAX_PEER = 8;
        /// <summary>
        /// Each address occupies a fixed 128-byte slot, both when written and when read.
        /// </summary>
        private static readonly int MAX_IPLEN = 128;
        private int m_Index;
        private int m_Num;
        private SinglePeerInfo[] m_Peers = new SinglePeerInfo[MAX_PEER];
        
        //type false,modbus;type true,pdc
        private COMMANDID m_QueryCommand = COMMANDID.GETPEERIP;
        private COMMANDID m_UpdateCommand = COMMANDID.SETPEERIP;

        /// <summary>
        /// Both values of type select the same two commands; index is kept for the query blob.
        /// </summary>
        public PeerInfo(int index, bool type)
        {
            if (type)
            {
                m_QueryCommand = COMMANDID.GETPEERIP;
                m_UpdateCommand = COMMANDID.SETPEERIP;
            }
            else
            {
                m_QueryCommand = COMMANDID.GETPEERIP;
                m_UpdateCommand = COMMANDID.SETPEERIP;
            }

            m_Index = index;
        }

        /// Number of peers.
        public int PeerNum
        {
            get { return m_Num; }
        }

        public SinglePeerInfo[] Peers
        {
            get { return m_Peers; }
        }

        public override COMMANDID QueryCommandID
        {
            get { return m_QueryCommand; }
        }

        public override COMMANDID UpdateCommandID
        {
            get { return m_UpdateCommand; }
        }

        public bool AddPeer(SinglePeerInfo peer)
        {
            // Once eight peers are held, further calls return false and change nothing.
            if (m_Num < MAX_PEER)
            {
                m_Peers[m_Num++] = peer;
                m_IsDirty = true;
                return true;
            }
            return false;
        }

        public override int GetQueryDataBlob(Byte[] dataBuffer)
        {
            return base.GetQueryDataBlob(dataBuffer, m_Index);
        }

        public override int GetUpdateDataBlob(Byte[] dataBuffer, Byte[] hashedPassword)
        {
            // Positions here count from HEADER_SIZE, which is why HEADER_SIZE is added back to
            // ms.Current to get fullSize.
            SelfMarshalledStruct ms = new SelfMarshalledStruct(dataBuffer, HEADER_SIZE);
            ms.Seek(0);
            ms.Serialize(m_Num);
            for (int i = 0; i < m_Num; ++i)
            {
                ms.Serialize((ushort)m_Peers[i].LocalPort);
                ms.Serialize((ushort)m_Peers[i].RemotePort);
                Byte[] addrBytes = System.Text.Encoding.ASCII.GetBytes(m_Peers[i].RemoteAddr);
                ms.Serialize(addrBytes, 0, PeerInfo.MAX_IPLEN);
            }
            // Example, if the count is written as a 4-byte int: two peers give a payload of 4 + 2
            // × (2 + 2 + 128) = 268 bytes, so fullSize is 268 + HEADER_SIZE.
            int fullSize = ms.Current + HEADER_SIZE;
            ExtraDataLength = (ushort)ms.Current;
            // ExtraDataLength is set before this call, and the payload is already in the buffer.
            base.GetUpdateDataBlob(dataBuffer, hashedPassword);
            return fullSize;
        }

        public override int ParseDataBlob(byte[] data, int offset)
        {
            SelfMarshalledStruct ms = new SelfMarshalledStruct(data, 0);
            ms.Seek(base.ParseDataBlob(data, 0));
            m_Num = SelnoviaNetUtil.ntoh((int)ms.Deserilize(m_Num));
            // This check keeps the loop inside the fixed eight-slot array.
            if (m_Num > MAX_PEER)
                throw new Exception("Peer more than the maximum.");

            for (int i = 0; i < m_Num; ++i)
            {
                UInt16 localPort = 0;
                localPort = SelnoviaNetUtil.ntoh((UInt16)ms.Deserilize(localPort));
                UInt16 remotePort = 0;
                remotePort = SelnoviaNetUtil.ntoh((UInt16)ms.Deserilize(remotePort));
                Byte[] bytes = new byte[PeerInfo.MAX_IPLEN];
                bytes = (Byte[])ms.Deserilize(bytes);
                // Trailing NUL padding is stripped from the 128-byte slot.
                String addr = System.Text.Encoding.ASCII.GetString(bytes).TrimEnd('\0');
                // Values go into existing slots; slots at or beyond m_Num keep their earlier
                // contents.
                m_Peers[i].LocalPort = localPort;
                m_Peers[i].RemotePort = remotePort;
                m_Peers[i].RemoteAddr = addr;
            }
            // Listeners are notified only after every entry has been filled.
            OnDataUpdated(this);
            return ms.Current;
        }
    }
}
