using SelbeVex;
using JALBEBEXConfigBase;

namespace JALBEBEXConfigNew
{
    /*
     * Same as DRV::VCOM::SNMP_SETTINGS, for snmp v1,v2. and v3 is undefinated
     * Reference file: drv_vcom_common_2.h
     */
    public class SinglePortSnmpMonitorInfoV2 : ConfigDataBase
    {
        // Constructor if version 2, Reference file: drv_vcom_common_2.h
        public SinglePortSnmpMonitorInfoV2()
            : base()
        {

        }

        #region Readonly properties

        // 0x0010. The port index offset (unit 64byte)
        ushort m_PortID;
        public ushort PortID { get { return m_PortID; } }
        // 0x0012. The next port index offset (unit 64byte)
        ushort m_NextPort;
        public ushort NextPort { get { return m_NextPort; } }

        // 0x0014-0x0018. The serial port setting.
        uint m_BaudRate;
        public uint BaudRate { get { return m_BaudRate; } }
        ushort m_DataBits;
        public ushort DataBits { get { return m_DataBits; } }
        ushort m_StopBits;
        public ushort StopBits { get { return m_StopBits; } }
        ushort m_Parity;
        public ushort Parity { get { return m_Parity; } }
        ushort m_RtsCts;
        public ushort RtsCts { get { return m_RtsCts; } }
        ushort m_XonXoff;
        public ushort XonXoff { get { return m_XonXoff; } }
        ushort m_DtrDsr;
        public ushort DtrDsr { get { return m_DtrDsr; } }

        // The previous TCP->Serial count from snmp.
        uint m_TxCount;
        public uint TxCount { get { return m_TxCount; } }
        // The previous Serial->TCP count to snmp.
        uint m_RxCount;
        public uint RxCount { get { return m_RxCount; } }

        // The previous TCP->Serial count to snmp.
        uint m_TotalTxCount;
        public uint TotalTxCount { get { return m_TotalTxCount; } }
        // The previous Serial->TCP count to snmp.
        uint m_TotalRxCount;
        public uint TotalRxCount { get { return m_TotalRxCount; } }

        // The previous TCP  error count to snmp.
        uint m_TcpError;
        // The previous Serial port I/O error to snmp.
        uint m_SerialError;
        // The previous serial port waiting Response timeount count to snmp.
        uint m_SerialTimeout;
        // The previous serial port I/O CRC error count to snmp.
        uint m_SerialCRC;

        // Count of the request(command) waiting send to device.
        uint m_CmdQueue;

        // Rts status
        ushort m_RtsStatus;
        public ushort RtsStatus { get { return m_RtsStatus; } }
        // Reserved.
        ushort m_Reserve;
        public ushort DcdStatus { get { return m_DcdStatus; } }
        ushort m_DcdStatus;

        // Cts status
        ushort m_CtsStatus;
        public ushort CtsStatus { get { return m_CtsStatus; } }
        // Dsr status
        ushort m_DsrStatus;
        public ushort DsrStatus { get { return m_DsrStatus; } }
        // Dtr status
        ushort m_DtrStatus;
        public ushort DtrStatus { get { return m_DtrStatus; } }
        #endregion

        public int GetUpdateDataBlob(SelfMarshalledStruct dataStruct)
        {
            // Do nothing here
            return 0;
        }

        public int ParseDataBlob(SelfMarshalledStruct dataStruct, byte[] rawData)
        {
            // Check Struct, Common Part
            base.ParseDataBlob(rawData, 0);

            // The port index offset (unit 64byte)
            m_PortID = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_PortID));
            // The next port index offset (unit 64byte)
            m_NextPort = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_NextPort));

            // The serial port setting
            m_BaudRate = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_BaudRate));
            m_DataBits = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_DataBits));
            m_StopBits = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_StopBits));
            m_Parity = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_Parity));
            m_RtsCts = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_RtsCts));
            m_XonXoff = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_XonXoff));
            m_DtrDsr = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_DtrDsr));
            // Line status
            m_RtsStatus = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_RtsStatus));
            m_CtsStatus = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_CtsStatus));
            m_DsrStatus = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_DsrStatus));
            m_DtrStatus = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_DtrStatus));
            m_DcdStatus = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_DcdStatus));
            m_Reserve = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_Reserve));

            // Counters
            m_TxCount = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_TxCount));
            m_RxCount = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_RxCount));

            // Total counters
            m_TotalTxCount = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_TotalTxCount));
            m_TotalRxCount = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_TotalRxCount));

            return m_NextPort;  // Already, SelnoviaNetUtil.ntoh()
        }
    }
}
