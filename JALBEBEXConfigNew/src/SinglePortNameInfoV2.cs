using System;
using System.Text;
using JALBEBEXConfigBase;
using SelbeVex;

namespace JALBEBEXConfigNew
{
    /// <summary>
    /// Serial port name configuration information
    /// Refer SINGL_PORT_NAME_T design for XDS series modules
    /// </summary>
    public class SinglePortNameInfoV2 : ConfigDataBase
    {
        private UInt16 m_NextPort;
        private UInt16 m_PortID;
        private String m_Name = String.Empty;

        /// <summary>
        /// Constructor
        /// </summary>
        public SinglePortNameInfoV2()
            : base()
        {
        }
        
        /// <summary>
        /// Serial port ID.
        /// </summary>
        public UInt16 PortID
        {
            get { return m_PortID; }
            set { m_PortID = value; m_IsDirty = true; }

        }

        /// <summary>
        /// Port name
        /// Set value limited in 32 bytes
        /// </summary>
        public String PortName
        {
            get { return m_Name; }
            set { m_Name = value; m_IsDirty = true; }
        }

        /// <summary>
        /// Get data blob for updating configuration
        /// </summary>
        /// <param name="dataStruct">data marshaller</param>
        /// <returns>index of next port</returns>
        public Int32 GetUpdateDataBlob(SelbeVex.SelfMarshalledStruct dataStruct)
        {
            UInt16 setPos = (UInt16)dataStruct.Current;

            dataStruct.Serialize(SelbeVex.SelnoviaNetUtil.hton(m_NextPort));
            dataStruct.Serialize(SelbeVex.SelnoviaNetUtil.hton(m_PortID));
            Int32 nameLen = m_Name.Length;

            /* round up 4 */
            Int32 padLen = 0;
            if ((nameLen > 0) && (nameLen % 4 != 0)) padLen = 4 - (nameLen % 4);

            dataStruct.Serialize(SelbeVex.SelnoviaNetUtil.hton(nameLen + padLen));
            if (nameLen > 0)
            {
                dataStruct.Serialize(m_Name);
                Byte[] padding = new Byte[padLen];
                dataStruct.Serialize(padding);
            }

            /* update next port offset */
            UInt16 updPos = (UInt16)dataStruct.Current;
            dataStruct.Seek(setPos);
            switch (m_PortID)
            {
                case 7:
                case 15:
                    m_NextPort = 0;
                    break;
                default:
                    m_NextPort = updPos;
                    break;
            }            
            dataStruct.Serialize(SelbeVex.SelnoviaNetUtil.hton(m_NextPort));
            dataStruct.Seek(updPos);
            return dataStruct.Current;
        }

        /// <summary>
        /// Specific implement to parse port data packet.
        /// A port data packet could include only one port data, or multiple port data in sequence, dependent on cmd type
        /// </summary>
        /// <param name="dataStruct">data marshaller</param>
        /// <param name="index">port index, start from 0</param>
        /// <param name="data">data packet</param>
        /// <returns>index of next port</returns>
        public Int32 ParseDataBlob(Int32 index, SelbeVex.SelfMarshalledStruct dataStruct, Byte[] data)
        {
            /* parse packet header */
            ParseDataBlob(data, 0);

            /* parse port name information */
            m_NextPort = SelbeVex.SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_NextPort));
            m_PortID = SelbeVex.SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_PortID));

            if (index != m_PortID)
            {
                throw new Exception("PortID parse error");
            }

            Int32 nameLen = 0;
            nameLen = SelbeVex.SelnoviaNetUtil.ntoh(dataStruct.Deserilize(nameLen));
            m_Name = dataStruct.Deserilize(m_Name, nameLen);

            /* return index of next port */
            return m_NextPort;
        }

        public override Boolean ExportPortSetting(SelnoviaDataNode node)
        {
            node["m_Name"].Text = m_Name;
            return true;
        }

        public override Boolean ImportPortSetting(SelnoviaDataNode node)
        {
            m_Name = node["m_Name"].GetString(String.Empty);
            m_IsDirty = true;
            return true;
        }

        public override Boolean ExportDeviceSetting(SelnoviaDataNode node)
        {
            String keyhead = "port" + (this.m_PortID + 1);
            node[keyhead + "name"].Text = m_Name;
            return true;
        }

        public override Boolean ImportDeviceSetting(SelnoviaDataNode node)
        {
            String keyhead = "port" + (m_PortID +1);
            m_Name = node[keyhead + "name"].GetString(String.Empty);
            m_IsDirty = true;
            return true;
        }

    }
}
