/*
 * Holds an Ethernet interface configuration: speed, mode, MAC, a protocol value, and an address,
 * mask and gateway. ParseDataBlob reads three read-only flag fields followed by the settable
 * fields. GetUpdateDataBlob writes only the settable fields after HEADER_SIZE and hands the
 * payload length to the base class. Setters mark the object dirty so callers can tell an update is
 * pending.
 */
using JALBEBEXConfigBase;
using SelbeVex;
using System.Net;

namespace JALBEBEXConfigOld
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1034")]
    public class EthInfoV1 : ConfigDataBase
    {
        /// <summary>
        /// When true, GetUpdateDataBlob writes each address as its integer value passed through
        /// hton instead of serialising the IPAddress. Parsing ignores this flag.
        /// </summary>
        private bool m_BuggyNetOrder;

        /// <summary>
        /// These three flag fields are filled only by parsing and are never sent back in an update.
        /// </summary>
        private ushort m_EthSpeedFlag;
        private ushort m_EthModeFlag;
        private uint m_NetConfigProtocolFlag;

        private ushort m_EthSpeed;
        private ushort m_EthMode;
        private MACAddress m_MAC = new MACAddress();
        private uint m_NetConfigProtocol;

        private IPAddress m_IP = new IPAddress(0);
        private IPAddress m_SubnetMask = new IPAddress(0);
        private IPAddress m_DefaultGateway = new IPAddress(0);
        
        public EthInfoV1() : base()
        {
            base.MessageVersion = 0x100;
        }

        public bool BuggyNetOrder
        {
            get { return m_BuggyNetOrder; }
            set { m_BuggyNetOrder = value; }
        }

        public ushort EthSpeedFlag
        {
            get { return m_EthSpeedFlag; }
        }

        public ushort EthModeFlag
        {
            get { return m_EthModeFlag; }
        }

        public uint NetConfigProtocolFlag
        {
            get { return m_NetConfigProtocolFlag; }
        }

        public ushort EthSpeed
        {
            get { return m_EthSpeed; }
            set
            {
                m_EthSpeed = value;
                m_IsDirty = true;
            }
        }

        public ushort EthMode
        {
            get { return m_EthMode; }
            set
            {
                m_EthMode = value;
                m_IsDirty = true;
            }
        }

        public MACAddress MAC
        {
            get { return m_MAC; }
            set
            {
                m_MAC = value;
                m_IsDirty = true;
            }
        }

        public uint NetConfigProtocol
        {
            get { return m_NetConfigProtocol; }
            set
            {
                m_NetConfigProtocol = value;
                m_IsDirty = true;
            }
        }

        public IPAddress IP
        {
            get { return m_IP; }
            set
            {
                m_IP = value;
                m_IsDirty = true;
            }
        }

        public IPAddress SubnetMask
        {
            get { return m_SubnetMask; }
            set
            {
                m_SubnetMask = value;
                m_IsDirty = true;
            }
        }

        public IPAddress DefaultGateway
        {
            get { return m_DefaultGateway; }
            set
            {
                m_DefaultGateway = value;
                m_IsDirty = true;
            }
        }

        public override COMMANDID QueryCommandID
        {
            get { return COMMANDID.GETNETCONFV1; }
        }

        public override COMMANDID UpdateCommandID
        {
            get { return COMMANDID.SETNETCONFV1; }
        }

        /// <summary>
        /// The update layout begins at EthSpeed, which is the parsed layout without the three
        /// leading flag fields. Returns the offset past the payload, HEADER_SIZE plus the length
        /// stored in ExtraDataLength.
        /// </summary>
        public override int GetUpdateDataBlob(byte[] dataBuffer, byte[] hashedPassword)
        {
            SelfMarshalledStruct ss = new SelfMarshalledStruct(dataBuffer, HEADER_SIZE);
            ss.Seek(0);
            ss.Serialize(SelnoviaNetUtil.hton(m_EthSpeed));
            ss.Serialize(SelnoviaNetUtil.hton(m_EthMode));
            ss.Serialize(m_MAC);

            // The reserved word is zero, so writing it without hton gives the same bytes.
            ushort reserved = 0;
            ss.Serialize(reserved);

            ss.Serialize(SelnoviaNetUtil.hton(m_NetConfigProtocol));
            // Both branches write the three addresses in the same order; only the byte conversion
            // differs.
            if (m_BuggyNetOrder)
            {
                ss.Serialize(SelnoviaNetUtil.hton(SelnoviaNetUtil.IPAddressToAddress(m_IP)));
                ss.Serialize(SelnoviaNetUtil.hton(SelnoviaNetUtil.IPAddressToAddress(m_SubnetMask)));
                ss.Serialize(SelnoviaNetUtil.hton(SelnoviaNetUtil.IPAddressToAddress(m_DefaultGateway)));
            }
            else
            {
                ss.Serialize(m_IP);
                ss.Serialize(m_SubnetMask);
                ss.Serialize(m_DefaultGateway);
            }

            int nextOffset = ss.Current + HEADER_SIZE;
            base.ExtraDataLength = (ushort)ss.Current;
            base.GetUpdateDataBlob(dataBuffer, hashedPassword);

            return nextOffset;
        }

        /// <summary>
        /// The offset argument is ignored, and fields are read from the position returned by the
        /// base header parse. Numbers are converted from network order, and addresses are always
        /// deserialised as IPAddress, whatever BuggyNetOrder holds.
        /// </summary>
        public override int ParseDataBlob(byte[] data, int offset)
        {
            SelfMarshalledStruct ss = new SelfMarshalledStruct(data, 0);
            ss.Seek(base.ParseDataBlob(data, 0));

            m_EthSpeedFlag = SelnoviaNetUtil.ntoh(ss.Deserilize(m_EthSpeedFlag));
            m_EthModeFlag = SelnoviaNetUtil.ntoh(ss.Deserilize(m_EthModeFlag));
            m_NetConfigProtocolFlag = SelnoviaNetUtil.ntoh(ss.Deserilize(m_NetConfigProtocolFlag));
            m_EthSpeed = SelnoviaNetUtil.ntoh(ss.Deserilize(m_EthSpeed));
            m_EthMode = SelnoviaNetUtil.ntoh(ss.Deserilize(m_EthMode));
            m_MAC = ss.Deserilize(m_MAC);

            // Read only to step over the reserved word between the MAC and the protocol value.
            ushort reserved = 0;
            ss.Deserilize(reserved);

            m_NetConfigProtocol = SelnoviaNetUtil.ntoh(ss.Deserilize(m_NetConfigProtocol));
            m_IP = ss.Deserilize(m_IP);
            m_SubnetMask = ss.Deserilize(m_SubnetMask);
            m_DefaultGateway = ss.Deserilize(m_DefaultGateway);

            OnDataUpdated(this);
            return ss.Current;
        }
    }
}
