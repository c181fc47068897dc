using System;
using SelbeVex;
using JALBEBEXConfigBase;

namespace JALBEBEXConfigNew
{
    /// <summary>
    /// A SinglePortRfc2217InfoV2 is created for each port.
    /// </summary>
    public class SinglePortRfc2217InfoV2 : ConfigDataBase
    {
        private UInt16 m_NextPort;
        private UInt16 m_PortID;

        /// <summary>
        /// two bytes byte order have changed
        /// TCP listening port, in local byte order
        /// </summary>
        private UInt16 m_ListenPort;

        /// <summary>
        /// two bytes byte order have changed
        /// Idle connection timeout, in local byte order
        /// </summary>
        private UInt16 m_IdleTimeout;

        /// <summary>
        /// two bytes byte order have changed
        /// Response timeout, in local byte order
        /// </summary>
        private UInt16 m_ResponseTimeout;
        private UInt16 m_FrameBreak;
                
        /// <summary>
        /// Constructor
        /// </summary>
        public SinglePortRfc2217InfoV2()
            : base()
        {
        }

        /// <summary>
        /// two bytes byte order have changed
        /// PortID, for read-only
        /// </summary>
        public UInt16 PortID
        {
            get { return m_PortID; }
        }

        /// <summary>
        /// TCP listening port, in local byte order
        /// Currently, port range not checked, byte order not changed
        /// </summary>
        public UInt16 ListenPort
        {
            get { return m_ListenPort; }
            set { m_ListenPort = value; m_IsDirty = true; }
        }

        /// <summary>
        /// Idle connection timeout, in local byte order
        /// minutes
        /// 0-disable
        /// 1-10: min 1 mins
        /// 11-600: max 600 mins, 10 hours
        /// </summary>
        public UInt16 IdleTimeout
        {
            get { return m_IdleTimeout; }
            set { m_IdleTimeout = value; m_IsDirty = true; }
        }

        /// <summary>
        /// Response timeout, in local byte order
        /// milliseconds
        /// 0-disable
        /// 1-200: min 200 ms
        /// 201-3000: max 3 seconds
        /// </summary>
        public UInt16 ResponseTimeout
        {
            get { return m_ResponseTimeout; }
            set { m_ResponseTimeout = value; m_IsDirty = true; }
        }

        /// <summary>
        /// Frame break
        /// </summary>
        public UInt16 FrameBreak
        {
            get { return m_FrameBreak; }
            set { m_FrameBreak = value; m_IsDirty = true; }
        }

        /// <summary>
        /// Get data blob for updating configuration
        /// </summary>
        /// <param name="dataStruct">data marshaller</param>
        /// <returns>index of next port</returns>
        public Int32 GetUpdateDataBlob(SelbeVex.SelfMarshalledStruct dataStruct)
        {
            UInt16 rsvOffset = (UInt16)dataStruct.Current;
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_NextPort));
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_PortID));

            dataStruct.Serialize(SelnoviaNetUtil.hton(m_ListenPort));
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_IdleTimeout));
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_ResponseTimeout));
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_FrameBreak));

            /* update next port offset */
            Int32 updOffset = dataStruct.Current;
            dataStruct.Seek(rsvOffset);
            m_NextPort = (UInt16)updOffset;
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_NextPort));
            dataStruct.Seek(updOffset);
            return dataStruct.Current;
        }

        /// <summary>
        /// Specific implement to parse port data packet.
        /// A port data packet could include only one port data, or multiple port data in sequence, dependent on cmd type
        /// </summary>
        /// <param name="dataStruct">data marshaller</param>
        /// <param name="data">data packet</param>
        /// <returns>index of next port</returns>
        public Int32 ParseDataBlob(SelbeVex.SelfMarshalledStruct dataStruct, Byte[] data)
        {
            /* parse packet header */
            ParseDataBlob(data, 0);

            /* parse port RFC2217 Server Configuration */
            m_NextPort = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_NextPort));
            m_PortID = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_PortID));
            m_ListenPort = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_ListenPort));
            m_IdleTimeout = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_IdleTimeout));
            m_ResponseTimeout = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_ResponseTimeout));
            m_FrameBreak = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_FrameBreak));

            /* return index of next port */
            return m_NextPort;
        }

        /// <summary>
        /// set itselt to param settings
        /// </summary>
        /// <param name="e">The container for data that is passed setting values. </param>
        public Boolean SetAs(SinglePortRfc2217InfoV2 e)
        {
            ListenPort = (UInt16)(e.ListenPort - (e.PortID - PortID));
            IdleTimeout = e.IdleTimeout;
            ResponseTimeout = e.ResponseTimeout;
            FrameBreak = e.FrameBreak;
            return true;
        }

        /// <summary>
        /// save single RFC2217Info config data to configuration file
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public override Boolean SaveDataToNode(SelnoviaDataNode node)
        {
            node["m_ListenPort"].Text = m_ListenPort.ToString();
            node["m_IdleTimeout"].Text = m_IdleTimeout.ToString();
            node["m_ResponseTimeout"].Text = m_ResponseTimeout.ToString();
            node["m_FrameBreak"].Text = m_FrameBreak.ToString();
            return true;
        }

        /// <summary>
        /// read single RFC2217Info config data from configuration file
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public override Boolean LoadDataFromNode(SelnoviaDataNode node)
        {
            m_ListenPort = node["m_ListenPort"].GetUInt16(0);
            m_IdleTimeout = node["m_IdleTimeout"].GetUInt16(0);
            m_ResponseTimeout = node["m_ResponseTimeout"].GetUInt16(0);
            m_FrameBreak = node["m_FrameBreak"].GetUInt16(0);
            return true;
        }
        
        /// <summary>
        /// Dump port adapter settings to node
        /// </summary>
        /// <param name="node">node to dump</param>
        /// <returns>is succeed</returns>
        public override Boolean ExportPortSetting(SelnoviaDataNode node)
        {            
            node["m_ListenPort"].Text = m_ListenPort.ToString();
            node["m_IdleTimeout"].Text = m_IdleTimeout.ToString();
            node["m_ResponseTimeout"].Text = m_ResponseTimeout.ToString();
            node["m_FrameBreak"].Text = m_FrameBreak.ToString();
            return true;            
        }

        /// <summary>
        /// Import port adapter settings from node
        /// </summary>
        /// <param name="node">node to import</param>
        /// <returns>is succeed</returns>
        public override Boolean ImportPortSetting(SelnoviaDataNode node)
        {
            m_ListenPort = node["m_ListenPort"].GetUInt16(0);
            m_IdleTimeout = node["m_IdleTimeout"].GetUInt16(0);
            m_ResponseTimeout = node["m_ResponseTimeout"].GetUInt16(0);
            m_FrameBreak = node["m_FrameBreak"].GetUInt16(0);
            
            m_IsDirty = true;
            return true;
        }

        /// <summary>
        /// Export setting to device._Settings
        /// </summary>
        /// <param name="node">node download setting to</param>
        /// <returns>is successful</returns>
        public override Boolean ExportDeviceSetting(SelbeVex.SelnoviaDataNode node)
        {
            String keyhead = "port" + (this.m_PortID + 1);
            node[keyhead + "rfcport"].Text = this.m_ListenPort.ToString();
            node[keyhead + "rfcto"].Text = this.m_IdleTimeout.ToString();
            node[keyhead + "rfcrspto"].Text = this.m_ResponseTimeout.ToString();
            node[keyhead + "rfcframe"].Text = this.m_FrameBreak.ToString();
            return true;
        }

        /// <summary>
        /// Import common setting from device._Settings
        /// </summary>
        /// <param name="node">node upload setting from</param>
        /// <returns>is successful</returns>
        public override Boolean ImportDeviceSetting(SelbeVex.SelnoviaDataNode node)
        {
            String keyhead = "port" + (this.m_PortID + 1);
            m_ListenPort = node[keyhead + "rfcport"].GetUInt16(this.m_ListenPort);
            m_IdleTimeout = node[keyhead + "rfcto"].GetUInt16(this.m_IdleTimeout);
            m_ResponseTimeout = node[keyhead + "rfcrspto"].GetUInt16(this.m_ResponseTimeout);
            m_FrameBreak = node[keyhead + "rfcframe"].GetUInt16(this.m_FrameBreak);
            m_IsDirty = true;
            return true;
        }

    }//end SinglePortRfc2217InfoV2
}
