/*
 * Builds and reads the frame for an Mbus auto-scan command on one port. The frame holds eight
 * 16-bit fields in network byte order, followed by a 256-byte table with one status byte per
 * slave. GetQueryDataBlob writes the fields after the header space and then has the base class
 * write the header. ParseDataBlob reads the fields back in the same order and copies the status
 * table, which GetSlaveStatus indexes by slave id. The field order in both methods must match.
 */
using System;
using JALBEBEXConfigBase;
using SelbeVex;

namespace JALBEBEXConfigNew
{
    public class PortMbusAutoScanCmdV3 : ConfigDataBase
    {
        private ushort m_PortId;
        private ushort m_ScanCommand;
        private ushort m_Status;
        private ushort m_SlaveTimeout;
        private ushort m_StartSlaveId;
        private ushort m_EndSlaveId;
        private ushort m_CurrentSlaveId;
        private ushort m_Reserved;
        /// <summary>
        /// One status byte per possible slave id. With 256 entries covering every byte value,
        /// GetSlaveStatus never indexes out of range.
        /// </summary>
        private byte[] m_SlaveStatus;

        public PortMbusAutoScanCmdV3()
        {
            m_SlaveStatus = new byte[256];
        }

        public ushort PortId
        {
            set { m_PortId = value; }
            get
            {
                return m_PortId;
            }
        }

        /// <summary>
        /// Stored as a raw ushort; casting to and from the enum does not check that the value is a
        /// defined member. ScanStatus works the same way.
        /// </summary>
        public MbusAutoScanCommand ScanCommand
        {
            set { m_ScanCommand = (ushort)value; }
            get
            {
                return (MbusAutoScanCommand)m_ScanCommand;
            }
        }

        public MbusAutoScanStatus ScanStatus
        {
            set { m_Status = (ushort)(value); }
            get
            {
                return (MbusAutoScanStatus)m_Status;
            }
        }

        public ushort SlaveTimeout
        {
            set { m_SlaveTimeout = value; }
            get
            {
                return m_SlaveTimeout;
            }
        }
        public ushort StartSlaveId
        {
            set { m_StartSlaveId = value; }
            get
            {
                return m_StartSlaveId;
            }
        }

        public ushort EndSlaveId
        {
            set { m_EndSlaveId = value; }
            get
            {
                return m_EndSlaveId;
            }
        }

        public ushort CurrentSlaveId
        {
            set { m_CurrentSlaveId = value; }
            get
            {
                return m_CurrentSlaveId;
            }
        }

        public override COMMANDID QueryCommandID
        {
            get { return COMMANDID.MBusAutoScanEx; }
        }

        public int GetQueryDataBlob(byte[] dataBuffer, byte[] hashedPassword)
        {
            // This cursor starts at 0 and skips the header by seeking, so Current already includes
            // HEADER_SIZE when the length is taken.
            SelfMarshalledStruct marshaled = new SelfMarshalledStruct(dataBuffer, 0);

            marshaled.Seek(HEADER_SIZE);
            // Each field is converted to network byte order before writing. ParseDataBlob reverses
            // this with ntoh in the same order.
            marshaled.Serialize(SelnoviaNetUtil.hton(m_PortId));
            marshaled.Serialize(SelnoviaNetUtil.hton(m_ScanCommand));
            marshaled.Serialize(SelnoviaNetUtil.hton(m_Status));
            marshaled.Serialize(SelnoviaNetUtil.hton(m_SlaveTimeout));
            marshaled.Serialize(SelnoviaNetUtil.hton(m_StartSlaveId));
            marshaled.Serialize(SelnoviaNetUtil.hton(m_EndSlaveId));
            marshaled.Serialize(SelnoviaNetUtil.hton(m_CurrentSlaveId));
            marshaled.Serialize(SelnoviaNetUtil.hton(m_Reserved));
            // The full 256-byte status table is sent with the query as well.
            marshaled.Serialize(m_SlaveStatus);
            // The session bytes are stored before the base call writes the header.
            m_UserSession = hashedPassword;
            int totalLength = marshaled.Current;
            // The eight 16-bit fields plus the 256 table bytes make up the payload, which is the
            // total length minus the header.
            ExtraDataLength = (ushort)(totalLength - HEADER_SIZE);
            base.GetQueryDataBlob(dataBuffer);
            return totalLength;
        }

        public override int ParseDataBlob(byte[] data, int offset)
        {
            // The base return value is ignored; the field position is HEADER_SIZE measured from
            // offset instead.
            base.ParseDataBlob(data, 0);

            SelfMarshalledStruct marshaled = new SelfMarshalledStruct(data, offset);
            marshaled.Seek(HEADER_SIZE );

            m_PortId = SelnoviaNetUtil.ntoh((ushort)(marshaled.Deserilize(m_PortId)));
            m_ScanCommand = SelnoviaNetUtil.ntoh((ushort)(marshaled.Deserilize(m_ScanCommand)));
            m_Status = SelnoviaNetUtil.ntoh((ushort)(marshaled.Deserilize(m_Status)));
            m_SlaveTimeout = SelnoviaNetUtil.ntoh(marshaled.Deserilize(m_SlaveTimeout));
            m_StartSlaveId = SelnoviaNetUtil.ntoh(marshaled.Deserilize(m_StartSlaveId));
            m_EndSlaveId = SelnoviaNetUtil.ntoh(marshaled.Deserilize(m_EndSlaveId));
            m_CurrentSlaveId = SelnoviaNetUtil.ntoh(marshaled.Deserilize(m_CurrentSlaveId));
            m_Reserved = SelnoviaNetUtil.ntoh(marshaled.Deserilize(m_Reserved));
            // Copies the status table from the current position. This throws if fewer than 256
            // bytes remain, and with no catch here the exception reaches the caller.
            Array.Copy(marshaled.Data, marshaled.Current, m_SlaveStatus, 0, 256);
            // Moves the cursor past the copied table, since Array.Copy does not advance it.
            marshaled.Foward(256);
           
            return marshaled.Current;
        }

        public MbusSlaveStatus GetSlaveStatus(byte slaveId)
        {
            return (MbusSlaveStatus)m_SlaveStatus[slaveId];
        }
    }
}
