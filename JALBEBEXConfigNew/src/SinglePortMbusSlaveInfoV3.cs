/*
 * Holds the Modbus slave settings of one serial port and moves them between a device message and
 * two settings-node layouts. ParseDataBlob lets the base read the header, then reads network-order
 * ushort fields and sizes the slave arrays from the device-reported maximum. GetUpdateDataBlob
 * writes the same layout after the header, then has the base fill in the header with the payload
 * length. The constructor leaves the arrays null, so ParseDataBlob must run before
 * GetUpdateDataBlob or either import, all of which index those arrays. Setters of the device
 * fields set m_IsDirty; imports set it once at their end.
 */
using System;
using System.Text;
using SelbeVex;
using JALBEBEXConfigBase;
using System.Runtime.InteropServices;

namespace JALBEBEXConfigNew
{
    /// <summary>
    /// SinglePortMbusSlaveInfoV3 contains port setting for Modbus.
    /// </summary>
    public class SinglePortMbusSlaveInfoV3 : ConfigDataBase
    {
        /// <summary>
        /// Width of each slave description slot in the message; longer text is cut to this length
        /// and shorter text is followed by zero bytes.
        /// </summary>
        public const ushort MAX_MBUS_SLAVE_DESC = 32;
        #region Variables
        /// <summary>
        /// Serial port identifier.
        /// </summary>
        private ushort m_PortID;
        private ushort m_MbusPort;
        private ushort m_SlaveTimeout;
        /// <summary>
        /// Maximum slave ids supported.
        /// </summary>
        private ushort m_MaxSlaveNum;
        /// <summary>
        /// The number of the next valid field.
        /// </summary>
        private ushort m_SlaveNum;
        private ushort m_DelayTime;
        /// <summary>
        /// Array of Modbus Slave Device identifiers.
        /// </summary>
        private ushort[] m_SlaveIDs;
        /// <summary>
        /// One description per slave slot; ParseDataBlob sizes this array, like the other two slave
        /// arrays, to m_MaxSlaveNum.
        /// </summary>
        private string[] m_IDDesc;
        /// <summary>
        /// Read from or written to the message only when MessageVersion is 260 or more; otherwise
        /// it stays all zeros after parsing.
        /// </summary>
        private ushort[] m_IDMap;

        /// <summary>
        /// These two bounds are not sent, parsed or exported here, and their setters do not set
        /// m_IsDirty.
        /// </summary>
        private ushort m_MaxHostIdleTimeout = 65535;

        private ushort m_MinHostIdleTimeout = 10;
        #endregion
        #region Constructor
        /// <summary>
        /// Constructor, initialize serial port id with @Id.
        /// </summary>
        /// <param name="Id">Serial port identifier</param>
        public SinglePortMbusSlaveInfoV3(ushort Id)
        {
            // Only the port id is set; the slave arrays stay null until ParseDataBlob creates
            // them.
            m_PortID = Id;
        }
        #endregion
        #region Properties
        /// <summary>
        /// Serial port identifier.
        /// </summary>
        public ushort PortID
        {
            get
            {
                return m_PortID;
            }
        }
        public ushort MbusPort
        {
            set
            {
                m_MbusPort = value;
                m_IsDirty = true;
            }
            get
            {
                return m_MbusPort;
            }
        }
        public ushort SlaveTimeout
        {
            set
            {
                m_SlaveTimeout = value;
                m_IsDirty = true;
            }
            get
            {
                return m_SlaveTimeout;
            }
        }
        /// <summary>
        /// The number of the next valid field.
        /// </summary>
        public ushort SlaveNum
        {
            set
            {
                m_SlaveNum = value;
                m_IsDirty = true;
            }
            get
            {
                return m_SlaveNum;
            }
        }
        public ushort DelayTime
        {
            set
            {
                m_DelayTime = value;
                m_IsDirty = true;
            }
            get
            {
                return m_DelayTime;
            }
        }
        /// <summary>
        /// No setter: the value comes only from the device in ParseDataBlob, and it bounds every
        /// slave loop in this class.
        /// </summary>
        public ushort MaxSlaveNum
        {
            get
            {
                return m_MaxSlaveNum;
            }
        }
        /// <summary>
        /// Array of Modbus Slave Device identifiers.
        /// </summary>
        public ushort[] SlaveIDs
        {
            // GetUpdateDataBlob reads m_MaxSlaveNum entries, so an array assigned here needs at
            // least that many.
            set
            {
                m_SlaveIDs = value;
                m_IsDirty = true;
            }
            get
            {
                return m_SlaveIDs;
            }
        }
        public string[] IDDesc
        {
            set
            {
                m_IDDesc = value;
                m_IsDirty = true;
            }
            get
            {
                return m_IDDesc;
            }
        }
        public ushort[] IDMap
        {
            set
            {
                m_IDMap = value;
                m_IsDirty = true;
            }
            get
            {
                return m_IDMap;
            }
        }
        public ushort MaxHostIdleTimeout
        {
            set
            {
                m_MaxHostIdleTimeout = value;
            }
            get
            {
                return m_MaxHostIdleTimeout;
            }
        }
        public ushort MinHostIdleTimeout
        {
            set
            {
                m_MinHostIdleTimeout = value;
            }
            get
            {
                return m_MinHostIdleTimeout;
            }
        }
        #endregion
        #region ConfigDataBase override methods
        public override JALBEBEXConfigBase.COMMANDID QueryCommandID
        {
            get
            {
                return (JALBEBEXConfigBase.COMMANDID)COMMANDID.GetMbusSlaveModeEx;
            }
        }

        public override JALBEBEXConfigBase.COMMANDID UpdateCommandID
        {
            get
            {
                return (JALBEBEXConfigBase.COMMANDID)COMMANDID.SetMbusSlaveModeEx;
            }
        }
        /// <summary>
        /// The query payload carries only the port id, handed to the base overload.
        /// </summary>
        public override int GetQueryDataBlob(byte[] dataBuffer)
        {
            return base.GetQueryDataBlob(dataBuffer, (int)m_PortID);
        }

        public override int GetUpdateDataBlob(byte[] dataBuffer, byte[] hashedPassword)
        {
            // Positions are counted from HEADER_SIZE, so Seek(0) starts the payload right after
            // the header, which the base writes at the end.
            SelfMarshalledStruct smash = new SelfMarshalledStruct(dataBuffer, HEADER_SIZE);

            smash.Seek(0);

            // The field order must match ParseDataBlob; each value is turned into network byte
            // order before it is written.
            smash.Serialize(SelnoviaNetUtil.hton(m_PortID));
            smash.Serialize(SelnoviaNetUtil.hton(m_MbusPort));
            smash.Serialize(SelnoviaNetUtil.hton(m_SlaveTimeout));
            smash.Serialize(SelnoviaNetUtil.hton(m_MaxSlaveNum));
            smash.Serialize(SelnoviaNetUtil.hton(m_SlaveNum));
            smash.Serialize(SelnoviaNetUtil.hton(m_DelayTime));
            // All m_MaxSlaveNum slots are sent, not only the first m_SlaveNum, so the device gets
            // a fixed-size block.
            for (int i = 0; i < m_MaxSlaveNum; ++i)
                smash.Serialize(SelnoviaNetUtil.hton(m_SlaveIDs[i]));
            for (int i = 0; i < m_MaxSlaveNum; ++i)
            {
                // Example: a 5-character text is written and followed by 27 zero bytes; a
                // 40-character text is cut to 32 and gets no padding.
                string desc = m_IDDesc[i].Length > MAX_MBUS_SLAVE_DESC ? m_IDDesc[i].Substring(0, MAX_MBUS_SLAVE_DESC) : m_IDDesc[i];
                ushort strLength = (ushort)(desc.Length);
                int nremained = MAX_MBUS_SLAVE_DESC - strLength;
                // An empty description writes nothing here and gets 32 zero bytes below.
                if (strLength > 0)
                    smash.Serialize(desc);
                if (nremained > 0)
                {
                    byte[] zeroArray = new byte[nremained];
                    smash.Serialize(zeroArray);
                }
            }//for
            // The map block is appended only for message version 260 or later, mirroring the check
            // in ParseDataBlob.
            if (MessageVersion >= (ushort)260)
            {
                for (int i = 0; i < m_MaxSlaveNum; ++i)
                    smash.Serialize(SelnoviaNetUtil.hton(m_IDMap[i]));
            }
            // smash.Current is the payload length; the base call must come after ExtraDataLength
            // is set so the header it writes records that length.
            int nTotalLen = smash.Current + HEADER_SIZE;
            base.ExtraDataLength = (ushort)(smash.Current);
            base.GetUpdateDataBlob(dataBuffer, hashedPassword);
            return nTotalLen;
        }
        /// <summary>
        /// From DataBuffer[0] to @data buffer, fullfill the content of an object.
        /// the length of @data must larger than or equal to the object's extradatalength.
        /// </summary>
        /// <param name="data"></param>
        public override int ParseDataBlob(Byte[] data, int offset)
        {
            // Reading starts at index 0 of data; base.ParseDataBlob consumes the header and
            // returns the position where the payload begins.
            SelfMarshalledStruct smash = new SelfMarshalledStruct(data, 0);
            smash.Seek(base.ParseDataBlob(data, 0));

            // Each field is read raw and then converted from network byte order, in the same order
            // GetUpdateDataBlob writes them.
            m_PortID = smash.Deserilize(m_PortID);
            m_PortID = SelnoviaNetUtil.ntoh(m_PortID);
            m_MbusPort = smash.Deserilize(m_MbusPort);
            m_MbusPort = SelnoviaNetUtil.ntoh(m_MbusPort);
            m_SlaveTimeout = smash.Deserilize(m_SlaveTimeout);
            m_SlaveTimeout = SelnoviaNetUtil.ntoh(m_SlaveTimeout);
            m_MaxSlaveNum = smash.Deserilize(m_MaxSlaveNum);
            m_MaxSlaveNum = SelnoviaNetUtil.ntoh(m_MaxSlaveNum);
            m_SlaveNum = smash.Deserilize(m_SlaveNum);
            m_SlaveNum = SelnoviaNetUtil.ntoh(m_SlaveNum);
            m_DelayTime = smash.Deserilize(m_DelayTime);
            m_DelayTime = SelnoviaNetUtil.ntoh(m_DelayTime);
           
            // The arrays are recreated on each parse at the device's maximum; a maximum of 0 gives
            // empty arrays and no slot reads.
            m_SlaveIDs = new ushort[m_MaxSlaveNum];
            m_IDDesc = new string[m_MaxSlaveNum];
            m_IDMap = new ushort[m_MaxSlaveNum];
            for (int i = 0; i < m_MaxSlaveNum; ++i)
            {
                m_SlaveIDs[i] = 0;
                m_IDDesc[i] = string.Empty;
            }

            for (int i = 0; i < m_MaxSlaveNum; ++i)
            {
                m_SlaveIDs[i] = smash.Deserilize(m_SlaveIDs[i]);
                m_SlaveIDs[i] = SelnoviaNetUtil.ntoh(m_SlaveIDs[i]);
            }//for
            for (int i = 0; i < m_MaxSlaveNum; ++i)
            {
                // Each description is read as a fixed field of MAX_MBUS_SLAVE_DESC width, matching
                // the padded slots written on update.
                m_IDDesc[i] = smash.Deserilize(m_IDDesc[i], MAX_MBUS_SLAVE_DESC);
            }
            // For messages older than version 260 the map entries keep their zero values.
            if (MessageVersion >= (ushort)260)
            {
                for (int i = 0; i < m_MaxSlaveNum; ++i)
                {
                    m_IDMap[i] = smash.Deserilize(m_IDMap[i]);
                    m_IDMap[i] = SelnoviaNetUtil.ntoh(m_IDMap[i]);
                }
            }
            // Listeners are notified only after every field is filled; the returned position
            // counts from the start of data, header included.
            OnDataUpdated(this);
            return smash.Current;
        }
        #endregion
        /// <summary>
        /// Copies only the port, timeout and delay through the setters, which set m_IsDirty; the
        /// port id and slave lists stay as they are, and the result is always true.
        /// </summary>
        public bool SetAs(SinglePortMbusSlaveInfoV3 e)
        {
            MbusPort = e.MbusPort;
            SlaveTimeout = e.SlaveTimeout;
            DelayTime = e.DelayTime;
            return true;
        }
        #region Import and export methods
        /// <summary>
        /// Export setting to SelnoviaDataNode.
        /// </summary>
        /// <param name="portNode"></param>
        /// <returns></returns>
        public override bool ExportPortSetting(SelnoviaDataNode portNode)
        {

            // The child key is this object's ToString with dots replaced by underscores, plus the
            // port id; ImportPortSetting builds the same key.
            SelnoviaDataNode newNode = portNode[this.ToString().Replace('.', '_') + m_PortID.ToString()];
#region Important changes in SinglePortMbusSlaveInfoV3
            newNode["m_MbusPort"].Text = m_MbusPort.ToString();
            newNode["m_SlaveTimeout"].Text = m_SlaveTimeout.ToString();
            /// the number of valid elements
            newNode["m_SlaveNum"].Text = m_SlaveNum.ToString();
            newNode["m_DelayTime"].Text = m_DelayTime.ToString();
            // Only the first m_SlaveNum slots are exported, with keys suffixed by the 0-based slot
            // index.
            for (int i = 0; i < m_SlaveNum; ++i)
            {
                newNode["m_SlaveIDs" + i.ToString()].Text = m_SlaveIDs[i].ToString();
                newNode["m_IDDesc" + i.ToString()].Text = m_IDDesc[i];
                newNode["m_IDMap" + i.ToString()].Text = m_IDMap[i].ToString();
            }
#endregion
            return true;
        }
        /// <summary>
        /// Import setting from SelnoviaDataNode.
        /// </summary>
        /// <param name="portNode"></param>
        /// <returns></returns>
        public override bool ImportPortSetting(SelnoviaDataNode portNode)
        {
            SelnoviaDataNode newNode = portNode[this.ToString().Replace('.', '_') + m_PortID.ToString()];
#region Important changes in SinglePortMbusSlaveInfoV3

            // The current value is passed as the fallback for each port-level key.
            m_SlaveTimeout = newNode["m_SlaveTimeout"].GetUInt16(m_SlaveTimeout);
            m_MbusPort = newNode["m_MbusPort"].GetUInt16(m_MbusPort);
            m_SlaveNum = newNode["m_SlaveNum"].GetUInt16(m_SlaveNum);
            m_DelayTime = newNode["m_DelayTime"].GetUInt16(m_DelayTime);
            // Example: a file with 10 slaves on a device reporting 8 imports 8.
            if (m_SlaveNum > m_MaxSlaveNum)
            {
                m_SlaveNum = m_MaxSlaveNum;
            }
            /// If the model doesn't support SlaveNum, clear all into default state.
            for (int i = 0; i < m_MaxSlaveNum; ++i)
            {
                // Slots beyond the imported count are reset; the map gets the slave id that was
                // just set to 0.
                if (i < m_SlaveNum)
                {
                    m_SlaveIDs[i] = newNode["m_SlaveIDs" + i.ToString()].GetUInt16(0);
                    m_IDDesc[i] = newNode["m_IDDesc" + i.ToString()].GetString(string.Empty);
                    m_IDMap[i] = newNode["m_IDMap" + i.ToString()].GetUInt16(0);
                }
                else
                {
                    m_SlaveIDs[i] = 0;
                    m_IDDesc[i] = string.Empty;
                    m_IDMap[i] = m_SlaveIDs[i];
                }
            }//for
            #endregion
            // Set here because the fields were assigned directly, bypassing the setters.
            m_IsDirty = true;
            return true;
        }
        public override bool ExportDeviceSetting(SelnoviaDataNode node)
        {
            // Device keys use a 1-based port number and 1-based slot index: port id 0, slot 0
            // gives "port1mbusslaveid1".
            string portKey = "port" + (m_PortID + 1).ToString(); //1 based
            node[portKey + "mbusslaveto"].Text = m_SlaveTimeout.ToString();
            node[portKey + "mbustcpport"].Text = m_MbusPort.ToString();
            node[portKey + "mbusslavenum"].Text = m_SlaveNum.ToString();
            node[portKey + "mbusslaveDelay"].Text = m_DelayTime.ToString();

            // As in ExportPortSetting, only the first m_SlaveNum slots are written.
            for (int i = 0; i < m_SlaveNum; ++i)
            {
                string strIndex = (i + 1).ToString();
                node[portKey + "mbusslaveid" + strIndex].Text = m_SlaveIDs[i].ToString();
                node[portKey + "mbusslavedesc" + strIndex].Text = m_IDDesc[i];
                node[portKey + "mbusslavemap" + strIndex].Text = m_IDMap[i].ToString();
            }//for
            return true;
        }
        public override bool ImportDeviceSetting(SelnoviaDataNode node)
        {
            string portKey = "port" + (m_PortID + 1).ToString(); //1 based
            m_SlaveTimeout = node[portKey + "mbusslaveto"].GetUInt16(m_SlaveTimeout);
            m_MbusPort = node[portKey + "mbustcpport"].GetUInt16(m_MbusPort);
            // Unlike the port-level import, slave count and delay fall back to 0 rather than to
            // the current value.
            m_SlaveNum = node[portKey + "mbusslavenum"].GetUInt16(0);
            m_DelayTime = node[portKey + "mbusslaveDelay"].GetUInt16(0);
            // Keeps the slot loop below within the arrays sized by the device maximum.
            if (m_SlaveNum > m_MaxSlaveNum)
            {
                m_SlaveNum = m_MaxSlaveNum;
            }

            // Every slot up to the device maximum is touched, so stale entries beyond the new
            // count are cleared.
            for (int i = 0; i < m_MaxSlaveNum; ++i)
            {
                string strIndex = (i + 1).ToString();
                if (i < m_SlaveNum)
                {
                    m_SlaveIDs[i] = node[portKey + "mbusslaveid" + strIndex].GetUInt16(0);
                    m_IDDesc[i] = node[portKey + "mbusslavedesc" + strIndex].GetString(string.Empty);
                    m_IDMap[i] = node[portKey + "mbusslavemap" + strIndex].GetUInt16(0);
                }
                else
                {
                    m_SlaveIDs[i] = 0;
                    m_IDDesc[i] = string.Empty;
                    m_IDMap[i] = m_SlaveIDs[i];
                }
            }
            // Set here because every field above was assigned directly, bypassing the setters.
            m_IsDirty = true;
            return true;
        }
        #endregion
    }
}
