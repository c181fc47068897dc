using System;
using JALBEBEXConfigBase;

namespace JALBEBEXConfigNew
{
    public class SinglePortPoeInfoV2 : ConfigDataBase
    {
        private UInt16 m_NextPort;
        private UInt16 m_PortID;
        private UInt16 m_EnPoE;
        private UInt16 m_Voltage;
        private UInt16 m_Current;
        private UInt16 m_Power;
        private UInt16 m_Temperature;

        private UInt16[] m_Reserve;

        public SinglePortPoeInfoV2() : base()
        {
            m_Reserve = new UInt16[8];
        }
        
        /// <summary>
        /// Poe Info Block Reserve size
        /// </summary>
        public UInt16 PoEInfoReserveSize
        {
            get { return 14 * sizeof(UInt16); }
        }
        /// <summary>
        /// Poe Configuration Reserve size
        /// </summary>
        public UInt16 PoEConfReserveSize
        {
            get { return 8 * sizeof(UInt16); }
        }

        /// <summary>
        /// Next port element offset address
        /// </summary>
        public UInt16 NextPort
        {
            get { return m_NextPort; }
        }

        /// <summary>
        /// Serial port locater. Read-only. 
        /// </summary>
        public UInt16 PortID
        {
            get { return m_PortID; }
        }

        /// <summary>
        /// PoE mode enabled/Disabled
        /// Init with reading socket and maintain in each write.
        /// </summary>
        public Boolean EnablePoE
        {
            get { return (m_EnPoE == 0) ? false : true; }
            set
            {
                if (value == true)
                {
                    m_EnPoE = 1;
                }
                else
                {
                    m_EnPoE = 0;
                }
                m_IsDirty = true;
            }
        }

        /// <summary>
        /// Read-only. Port Voltage
        /// </summary>
        public UInt16 PortVoltage
        {
            get { return m_Voltage; }
        }

        /// <summary>
        /// Read-only. Port Current
        /// </summary>
        public UInt16 PortCurrent
        {
            get { return m_Current; }
        }

        /// <summary>
        /// Read-only. Port Power
        /// </summary>
        public UInt16 PortPower
        {
            get { return m_Power; }
        }

        /// <summary>
        /// Read-only. Port Temperature
        /// </summary>
        public UInt16 PortTemperature
        {
            get { return m_Temperature; }
        }

        /// <summary>
        /// Get data blob for updating configuration
        /// </summary>
        /// <param name="dataStruct">data marshaller</param>
        /// <param name="index">port amount</param>
        /// <param name="offset">data packet length</param>
        /// <returns>index of next port</returns>
        public UInt16 GetUpdateDataBlob(SelbeVex.SelfMarshalledStruct dataStruct, UInt16 index, UInt16 offset)
        {
            /* set data structure ID, length */
            m_PortID = index;
            m_NextPort = offset;
            dataStruct.Serialize(SelbeVex.SelnoviaNetUtil.hton(m_NextPort));
            dataStruct.Serialize(SelbeVex.SelnoviaNetUtil.hton(m_PortID));

            /* pack Poe data */
            dataStruct.Serialize(SelbeVex.SelnoviaNetUtil.hton(m_EnPoE));
            dataStruct.Serialize(m_Reserve);

            return Convert.ToUInt16(offset + 22);
        }

        /// <summary>
        /// Specific implement to parse port data packet.
        /// A port data packet could include only one port data, or multiple port data in sequence, dependent on cmd type
        /// </summary>
        /// <param name="dataStruct">data marshaller</param>
        /// <param name="index">port index, start from 0</param>
        /// <param name="rawData">data packet</param>
        /// <returns>index of next port</returns>
        public Int32 ParseDataBlob(Int32 index, SelbeVex.SelfMarshalledStruct dataStruct, Byte[] rawData)
        {
            /* parse packet header */
            ParseDataBlob(rawData, 0);

            /* parse packet body */
            m_NextPort = SelbeVex.SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_NextPort));
            m_PortID = SelbeVex.SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_PortID));
            if (m_PortID != index)
            {
                throw new Exception("Port index is not match");
            }
            m_EnPoE = SelbeVex.SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_EnPoE));
            m_Voltage = SelbeVex.SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_Voltage));
            m_Current = SelbeVex.SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_Current));
            m_Power = SelbeVex.SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_Power));
            m_Temperature = SelbeVex.SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_Temperature));
            dataStruct.Seek(dataStruct.Current + PoEInfoReserveSize);

            /* check port configuration end position */
            if (m_NextPort + HEADER_SIZE + PoEConfReserveSize != dataStruct.Current)
            {
                /* parse buffer data pointer is invalid */
                SelbeVex.SelnoviaLog.WriteLog(SelbeVex.MsgLevel.Error, "NextPort index invalid " + this.ToString());
                return -1;
            }

            /* return offset of next port */
            return m_NextPort;
        }
    }
}
