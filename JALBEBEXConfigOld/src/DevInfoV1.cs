/*
 * Holds a device configuration block and converts it to and from its wire form. ParseDataBlob
 * reads the fields after the base header, converts multi-byte numbers from network order and
 * raises OnDataUpdated. Setters mark the object dirty, and GetUpdateDataBlob writes the same
 * fields back after HEADER_SIZE, stores the payload length in ExtraDataLength and lets the base
 * class finish the buffer. The bigEndian flag changes how MaxMBHostNum and the host addresses are
 * read.
 */
using System;
using JALBEBEXConfigBase;
using SelbeVex;
using System.Net;

namespace JALBEBEXConfigOld
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1034")]
    public class DevInfoV1 : ConfigDataBase
    {
        protected ushort m_TCPPort = 0;
        protected ushort m_InterCharTimeout = 0;
        protected uint m_FrameTimeout = 0;
        protected uint m_FlagConf = 0;
        protected IPAddress m_ConfigHostIP = null;
        protected IPAddress m_PeerHostIP = null;
        protected ushort m_UID2SlaveAddress = 0;
        protected ushort m_MaxMBHostNum = 0;
        protected ushort m_MBHostNum = 0;
        protected IPAddress[] m_MBHostIPs = null;

        protected bool m_BigEndian = false;
        /// <summary>
        /// Kept only in memory: it is neither serialised nor parsed here, and its setter does not
        /// mark the object dirty.
        /// </summary>
        protected bool m_HasAccessibleList = true;
        public DevInfoV1()
            : base()
        {
            base.MessageVersion = 0x100;
        }

        public DevInfoV1(bool bigEndian) : base()
        {
            m_BigEndian = bigEndian;
            base.MessageVersion = 0x100;
        }

        public ushort TCPPort
        {
            get { return m_TCPPort; }
            set
            {
                m_TCPPort = value;
                m_IsDirty = true;
            }
        }

        public ushort InterCharTimeout
        {
            get { return m_InterCharTimeout; }
            set
            {
                m_InterCharTimeout = value;
                m_IsDirty = true;
            }
        }

        public uint FrameTimeout
        {
            get { return m_FrameTimeout; }
            set
            {
                m_FrameTimeout = value;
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

        public ushort UID2SlaveAddress
        {
            get { return m_UID2SlaveAddress; }
            set
            {
                m_UID2SlaveAddress = value;
                m_IsDirty = true;
            }
        }

        public ushort MaxMBHostNum
        {
            get { return m_MaxMBHostNum; }
            set
            {
                m_MaxMBHostNum = value;
                m_IsDirty = true;
            }
        }

        public ushort MBHostNum
        {
            get { return m_MBHostNum; }
            set
            {
                m_MBHostNum = value;
                m_IsDirty = true;
            }
        }

        public IPAddress[] MBHostIPs
        {
            get { return m_MBHostIPs; }
            set
            {
                m_MBHostIPs = value;
                m_IsDirty = true;
            }
        }
        public bool HasAccessibleList
        {
            get { return m_HasAccessibleList; }
            set { m_HasAccessibleList = value; }
        }
        public override COMMANDID QueryCommandID
        {
            get { return COMMANDID.GETDEVCONFV1; }
        }

        public override COMMANDID UpdateCommandID
        {
            get { return COMMANDID.SETDEVCONFV1; }
        }

        /// <summary>
        /// Writes straight into the array without marking the object dirty. The array is null until
        /// ParseDataBlob has allocated it.
        /// </summary>
        public void SetMBHostIP(int index, IPAddress addr)
        {
            m_MBHostIPs[index] = addr;
        }

        /// <summary>
        /// The struct is based at HEADER_SIZE, so Current counts payload bytes only. If the payload
        /// ends at Current = 40, ExtraDataLength is 40 and the method returns 40 + HEADER_SIZE, the
        /// offset just past the message.
        /// </summary>
        public override int GetUpdateDataBlob(byte[] dataBuffer, byte[] hashedPassword)
        {
            SelfMarshalledStruct ss = new SelfMarshalledStruct(dataBuffer, HEADER_SIZE);
            ss.Seek(0);

            ss.Serialize(SelnoviaNetUtil.hton(m_TCPPort));
            ss.Serialize(SelnoviaNetUtil.hton(m_InterCharTimeout));
            ss.Serialize(SelnoviaNetUtil.hton(m_FrameTimeout));
            ss.Serialize(SelnoviaNetUtil.hton(m_FlagConf));
            ss.Serialize(m_ConfigHostIP);
            ss.Serialize(m_PeerHostIP);
            ss.Serialize(SelnoviaNetUtil.hton(m_UID2SlaveAddress));

            // A zero reserved word keeps the fields after it at the positions ParseDataBlob reads
            // them from.
            ushort reserved = 0;
            ss.Serialize(SelnoviaNetUtil.hton(reserved));

            ss.Serialize(SelnoviaNetUtil.hton(m_MaxMBHostNum));
            ss.Serialize(SelnoviaNetUtil.hton(m_MBHostNum));
            // Only the first MBHostNum addresses are written, so MBHostIPs must hold at least that
            // many entries.
            for (int i = 0; i < m_MBHostNum; i++)
            {
                ss.Serialize(m_MBHostIPs[i]);
            }

            int nextOffset = ss.Current + HEADER_SIZE;
            // ExtraDataLength is set before the base call so the base class sees the payload
            // length when it completes the buffer.
            base.ExtraDataLength = (ushort)ss.Current;
            base.GetUpdateDataBlob(dataBuffer, hashedPassword);

            return nextOffset;
        }

        /// <summary>
        /// The offset argument is unused: parsing starts at 0, and the base header parse gives the
        /// position of the first field. Returns the offset after the last host address, or -1 when
        /// the host count is out of range.
        /// </summary>
        public override int ParseDataBlob(byte[] data, int offset)
        {
            SelfMarshalledStruct ss = new SelfMarshalledStruct(data, 0);
            ss.Seek(base.ParseDataBlob(data, 0));

            m_TCPPort = SelnoviaNetUtil.ntoh(ss.Deserilize(m_TCPPort));
            m_InterCharTimeout = SelnoviaNetUtil.ntoh(ss.Deserilize(m_InterCharTimeout));
            m_FrameTimeout = SelnoviaNetUtil.ntoh(ss.Deserilize(m_FrameTimeout));
            m_FlagConf = SelnoviaNetUtil.ntoh(ss.Deserilize(m_FlagConf));
            m_ConfigHostIP = ss.Deserilize(m_ConfigHostIP);
            m_PeerHostIP = ss.Deserilize(m_PeerHostIP);
            m_UID2SlaveAddress = SelnoviaNetUtil.ntoh(ss.Deserilize(m_UID2SlaveAddress));

            ushort reserved = 0;
            reserved = SelnoviaNetUtil.ntoh(ss.Deserilize(reserved));
            if (m_BigEndian)
            {
                m_MaxMBHostNum = ss.Deserilize(m_MaxMBHostNum);
            }
            else
            {
                m_MaxMBHostNum = SelnoviaNetUtil.ntoh(ss.Deserilize(m_MaxMBHostNum));
            }
            // Whatever was read for MaxMBHostNum, the limit and the array size below are 32. The
            // read above still moves the cursor past the field.
            m_MaxMBHostNum = 32;
            m_MBHostNum = SelnoviaNetUtil.ntoh(ss.Deserilize(m_MBHostNum));

            // Returning here skips OnDataUpdated, while the fields parsed before this point keep
            // their new values.
            if (m_MBHostNum > m_MaxMBHostNum)
            {
                SelnoviaLog.WriteLog(MsgLevel.Error, "Invalid MBHostNum value " + m_MBHostNum, this.ToString());
                return -1;
            }

            m_MBHostIPs = new IPAddress[m_MaxMBHostNum];
            for (int i = 0; i < m_MaxMBHostNum; i++)
            {
                if (i < m_MBHostNum)
                {
                    if (m_BigEndian)
                    {
                        // In this mode the address is read as a raw 32-bit value and passed to the
                        // IPAddress(long) constructor, instead of being deserialised as an
                        // IPAddress.
                        UInt32 iaddr = 0;
                        iaddr = ss.Deserilize(iaddr);
                        m_MBHostIPs[i] = new IPAddress(iaddr);
                    }
                    else
                    {
                        m_MBHostIPs[i] = ss.Deserilize(m_MBHostIPs[i]);
                    }
                }
                else
                {
                    m_MBHostIPs[i] = new IPAddress(0);
                }
            }

            OnDataUpdated(this);
            return ss.Current;
        }
    }
}
