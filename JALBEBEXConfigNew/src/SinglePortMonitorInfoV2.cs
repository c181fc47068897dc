using System;
using JALBEBEXConfigBase;

namespace JALBEBEXConfigNew
{
    /// <summary>
    /// Single Port Monitor Host configuration data block. 
    /// Please refer document:
    /// Advanced Device Gateway XDS Series SNMP Programming Guide V4.0 May. 2013 chapter 6
    /// </summary>
    public class SinglePortMonitorInfoV2 : ConfigDataBase
    {
        private UInt16 m_MonitorMode;       ///< Monitor mode
        private UInt16 m_NextPort;          ///< Read-only. Next Port element offset address
        private UInt16 m_PortID;            ///< Port ID, read only.
        private UInt16 m_PortMode;          ///< Port work mode, standard, RealCom, TCP
        private UInt16 m_PortStatus;        ///< Online/Offline
        private UInt16 m_HostAmount;        ///< Valid host amount

        private System.Net.IPAddress[] m_Hosts; ///< IP addresses of host

        /// <summary>
        /// Constructor.
        /// </summary>
        public SinglePortMonitorInfoV2() :
            base()
        {
        }

        /// <summary>
        /// Monitor Mode
        /// </summary>
        public UInt16 MonitorMode
        {
            get { return m_MonitorMode; }
        }

        /// <summary>
        /// Next port element offset address, read-only
        /// </summary>
        public UInt16 NextPort
        {
            get { return m_NextPort; }
        }

        /// <summary>
        /// Serial port locator. Read-only. 
        /// </summary>
        public UInt16 PortID
        {
            get { return m_PortID; }
        }

        /// <summary>
        /// Read-only. Serial port work modes.
        /// Refer ValueMapping MonitorPortMode
        /// </summary>
        public UInt16 PortMode
        {
            get { return m_PortMode; }
        }

        /// <summary>
        /// Read-only. Serial port status
        /// Refer ValueMapping MonitorPortStatus
        /// </summary>
        public UInt16 PortStatus
        {
            get { return m_PortStatus; }
        }

        /// <summary>
        /// Read-only, Amount of monitor hosts
        /// </summary>
        public UInt16 HostAmount
        {
            get { return m_HostAmount; }
        }

        /// <summary>
        /// IP addresses of monitor hosts
        /// </summary>
        public System.Net.IPAddress[] Hosts
        {
            get { return m_Hosts; }
        }


        /// <summary>
        /// Get data blob for updating configuration
        /// </summary>
        /// <param name="dataStruct">data marshaller</param>
        /// <returns>index of next port</returns>
        public Int32 GetUpdateDataBlob(SelbeVex.SelfMarshalledStruct dataStruct)
        {
            /* read only */
            return 0;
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
            m_MonitorMode = SelbeVex.SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_MonitorMode));
            m_NextPort = SelbeVex.SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_NextPort));
            m_PortID = SelbeVex.SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_PortID));
            if (m_PortID != index)
            {
                throw new System.Exception("Port index is not match");
            }
            m_PortMode = SelbeVex.SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_PortMode));
            m_PortStatus = SelbeVex.SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_PortStatus));
            m_HostAmount = SelbeVex.SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_HostAmount));

            m_Hosts = new System.Net.IPAddress[m_HostAmount];
            if (MessageVersion >= 0x0120)
            {
                for (int i = 0; i < m_HostAmount; i++)
                {
                    Byte[] ipAddr = new Byte[16];
                    ipAddr = dataStruct.Deserilize(ipAddr);
                    m_Hosts[i] = new System.Net.IPAddress(ipAddr);
                }
            }
            else
            {
                for (int i = 0; i < m_HostAmount; i++)
                {
                    m_Hosts[i] = dataStruct.Deserilize(m_Hosts[i]);
                }
            }
            if ((m_NextPort + 0x38) != dataStruct.Current)
            {
                SelbeVex.SelnoviaLog.WriteLog(SelbeVex.MsgLevel.Error, "NextPort index invalid " + this.ToString());
                return -1;
            }

            /* return offset of next port */
            return m_NextPort;
        }
    }
}
