/*
 * Keeps one port's control-mode settings: an idle timeout in seconds, a guard time in milliseconds
 * and a four-byte hangup field. Only its first byte is exposed. A record is written and read in
 * this order: next-port offset, port ID, timeout and guard time (all converted with hton/ntoh),
 * then the hangup bytes. On writing, the offset is patched afterwards to point just past the
 * record. On reading, the port ID is checked against the expected index. Property setters, SetAs
 * and both imports raise m_IsDirty.
 */
using System;
using SelbeVex;

namespace JALBEBEXConfigNew
{    
    public class SinglePortControlModeInfoV2 : JALBEBEXConfigBase.ConfigDataBase
    {
        /// <summary>
        /// Payload-relative offset of the byte just past this record, which is where the next
        /// port's record begins.
        /// </summary>
        private ushort m_NextPort;                                  /* Where to expect next info. */
        private ushort m_PortID;
        /// <summary>
        /// Together with the guard time below, these defaults (60 s and 1000 ms) match the
        /// fallbacks used by ImportPortSetting.
        /// </summary>
        private ushort m_DataIdleTimeout = 0x003c;                	/* tx data when idle, seconds */
        private ushort m_GuardTime = 0x03e8;                        /* tx data after idle, milliseconds */
        private byte[] m_HangupChar = new byte[4];  //4char

        public SinglePortControlModeInfoV2()
        {
            // A new port therefore sends '+' followed by three zero bytes.
            m_HangupChar[0] = Convert.ToByte('+');   //default
        }
        #region Properties
        public ushort GuardTime
        {
            get
            {
                return m_GuardTime;
            }
            set
            {
                m_GuardTime = value;
                m_IsDirty = true;
            }
        }
        public ushort DataIdleTimeout
        {
            get
            {
                return m_DataIdleTimeout;
            }
            set
            {
                m_DataIdleTimeout = value;
                m_IsDirty = true;
            }
        }
        public char HangupChar
        {
            get
            {
                return (char)m_HangupChar[0];
            }
            set
            {
                // Only the low byte of the char is stored, so characters above 255 lose their high
                // bits.
                m_HangupChar[0] = (byte)value;
                m_IsDirty = true;
            }
        }
        #endregion
        public int GetUpdateDataBlob(SelfMarshalledStruct dataStruct)
        {

            // Remember where the record starts, so its first field can be rewritten once the end
            // is known.
            ushort startPosition = (ushort)dataStruct.Current;
            // This writes the old m_NextPort as a placeholder; it is overwritten below.
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_NextPort));
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_PortID));
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_DataIdleTimeout));
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_GuardTime));
            dataStruct.Serialize(m_HangupChar);

            // For example, a record starting at payload offset 0 that ends at 12 stores 12 as its
            // next-port value.
            int endPosition = (ushort)dataStruct.Current;
            dataStruct.Seek(startPosition);
            m_NextPort = (ushort)(endPosition);
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_NextPort));

            // Returning to the end leaves the shared cursor ready for the next port's record.
            dataStruct.Seek(endPosition);
            return dataStruct.Current;
        }

        public int ParseDataBlob(int index, SelfMarshalledStruct dataStruct, byte[] rawData)
        {
            // The header is parsed from the start of rawData; the record itself is read from the
            // cursor's current position.
            base.ParseDataBlob(rawData, 0);
            m_NextPort = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_NextPort));
            m_PortID = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_PortID));
            // A mismatch throws, which aborts the owning list's loop for this and all later ports.
            if (index != m_PortID)
            {
                throw new Exception("PortID parse error.");
            }
            m_DataIdleTimeout = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_DataIdleTimeout));
            m_GuardTime = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_GuardTime));
            m_HangupChar = dataStruct.Deserilize(m_HangupChar);
            // The stored offset is payload-relative while Current counts from the buffer start,
            // hence the added HEADER_SIZE. On a mismatch, -1 is returned with the fields already
            // overwritten.
            if (m_NextPort + HEADER_SIZE != dataStruct.Current)
            {
                return -1;
            }
            return m_NextPort;
        }

        public bool SetAs(SinglePortControlModeInfoV2 singlePortBaseInfo)
        {
            // Copies go through the setters so the dirty flag is set; the port ID and next-port
            // offset are not copied.
            DataIdleTimeout = singlePortBaseInfo.DataIdleTimeout;
		    GuardTime = singlePortBaseInfo.GuardTime;
            HangupChar = singlePortBaseInfo.HangupChar;
            return true;
        }
	
	    #region Overrides of ConfigDataBase
        public override bool ExportPortSetting(SelnoviaDataNode node)
        {
            node["m_DataIdleTimeout"].Text = m_DataIdleTimeout.ToString();
            node["m_GuardTime"].Text = m_GuardTime.ToString();
            // The hangup byte is written as its decimal value, so '+' becomes "43".
            node["m_HangupChar"].Text = m_HangupChar[0].ToString();
            return true;
        }

        public override bool ImportPortSetting(SelnoviaDataNode node)
        {
            // m_IsDirty is set even if every value equals what was already held.
            m_DataIdleTimeout = node["m_DataIdleTimeout"].GetUInt16(60);
            m_GuardTime = node["m_GuardTime"].GetUInt16(1000);
            m_HangupChar[0] = node["m_HangupChar"].GetByte((byte)'+');
            m_IsDirty = true;
            return true;
        }
        public override bool ExportDeviceSetting(SelnoviaDataNode node)
        {
            // Keys use the 1-based port number, so port ID 0 writes "port1guardtm" and
            // "port1hangup".
            string nodeName = "port"+(m_PortID+1).ToString();
            node[nodeName + "guardtm"].Text = m_GuardTime.ToString();
            node[nodeName+"hangup"].Text = m_HangupChar[0].ToString();
            return true;
        }
        public override bool ImportDeviceSetting(SelnoviaDataNode node)
        {
            string nodeName = "port" + (m_PortID + 1).ToString();
            ushort value;
            // Text that does not parse as a ushort leaves the current guard time unchanged; the
            // idle timeout is not part of device settings.
            if (ushort.TryParse(node[nodeName + "guardtm"].Text, out value))
            {
                m_GuardTime = value;
            }
            m_HangupChar[0] = node[nodeName + "hangup"].GetByte(m_HangupChar[0]);
            m_IsDirty = true;
            return true;
        }
        #endregion
    }
}
