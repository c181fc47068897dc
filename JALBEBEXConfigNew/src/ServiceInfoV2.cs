/*
 * Holds the device's service switches and, for a range of message versions, a block of extra
 * options, all kept as 32-bit words for the wire. GetUpdateDataBlob writes the fields after the
 * header in network byte order. ParseDataBlob reads them back in the same order under the same
 * version test, so the two must change together. Boolean properties translate the words: the first
 * four use 0/1, the later ones use 1 for on and 2 for off. Setters always mark the object dirty.
 * Device-setting export and import cover only the first three switches.
 */
#region Using directives

using System;
using JALBEBEXConfigBase;
using SelbeVex;

#endregion

namespace JALBEBEXConfigNew
{
    public class ServiceInfoV2 : ConfigDataBase
    {
        /// <summary>
        /// Kept as a 32-bit word because it is sent as one. The getter treats any nonzero value as
        /// on, and the setter writes only 0 or 1.
        /// </summary>
        private UInt32 m_EnableWeb;

        private UInt32 m_EnableTelnet;

        private UInt32 m_EnableSnmp;

        private UInt32 m_EnableMbusSlaveMapping;
        /// <summary>
        /// Sent and parsed only inside the version-dependent block, as a raw value with no range
        /// check.
        /// </summary>
        private UInt32 m_MbusIdleTime;

        /// <summary>
        /// These switches use 1 for on and 2 for off. Their getters return true only for exactly 1,
        /// so the initial 0 before any parse reads as off.
        /// </summary>
        private UInt32 m_EnEEE;
        private UInt32 m_EnBC;
        private UInt32 m_BCRate;
        private UInt32 m_EnVIPPort;
        private UInt32 m_EnLoopDetect;
        //set 26 reserved value.
        private UInt32[] m_Reserve;

        public ServiceInfoV2()
        {
            m_Reserve = new UInt32[26];
        }

        public bool EnableWeb
        {
            get
            {
                return m_EnableWeb != 0;
            }
            set
            {
                if (value)
                {
                    m_EnableWeb = 1;
                }
                else
                {
                    m_EnableWeb = 0;
                }
                // Set even when the new value equals the old one, so any assignment forces an
                // update.
                m_IsDirty = true;
            }
        }

        public bool EnableTelnet
        {
            get
            {
                return m_EnableTelnet != 0;
            }
            set
            {
                if (value)
                {
                    m_EnableTelnet = 1;
                }
                else
                {
                    m_EnableTelnet = 0;
                }
                m_IsDirty = true;
            }
        }

        public bool EnableSnmp
        {
            get
            {
                return m_EnableSnmp != 0;
            }
            set
            {
                if (value)
                {
                    m_EnableSnmp = 1;
                }
                else
                {
                    m_EnableSnmp = 0;
                }
                m_IsDirty = true;
            }
        }

        public bool EnableMbusSlaveMapping
        {
            get
            {
                return m_EnableMbusSlaveMapping != 0;
            }
            set
            {
                if (value)
                {
                    m_EnableMbusSlaveMapping = 1;
                }
                else
                {
                    m_EnableMbusSlaveMapping = 0;
                }
                m_IsDirty = true;
            }
        }
        public UInt32 MbusIdleTime
        {
            get
            {
                return m_MbusIdleTime;
            }
            set
            {
                m_MbusIdleTime = value;
                m_IsDirty = true;
            }
        }

        public bool EnableEnergyEfficientEthernet
        {
            get
            {
                // Only 1 means on. Both 2 and an unparsed 0 read as false.
                if (m_EnEEE == 1)
                    return true;
                else
                    return false;
            }
            set
            {
                if (value)
                {
                    m_EnEEE = 1;
                }
                else
                {
                    // Off is written as 2, not 0, unlike the first four switches.
                    m_EnEEE = 2;
                }
                m_IsDirty = true;
            }
        }
        public bool EnableVIPPort
        {
            get
            {
                if (m_EnVIPPort == 1)
                    return true;
                else
                    return false;
            }
            set
            {
                if (value)
                {
                    m_EnVIPPort = 1;
                }
                else
                {
                    m_EnVIPPort = 2;
                }
                m_IsDirty = true;
            }
        }
        public bool EnableLoopDetect
        {
            get
            {
                if (m_EnLoopDetect == 1)
                    return true;
                else
                    return false;
            }
            set
            {
                if (value)
                {
                    m_EnLoopDetect = 1;
                }
                else
                {
                    m_EnLoopDetect = 2;
                }
                m_IsDirty = true;
            }
        }
        public bool EnableBC
        {
            get
            {
                if (m_EnBC == 1)
                    return true;
                else
                    return false;
            }
            set
            {
                if (value)
                {
                    m_EnBC = 1;
                }
                else
                {
                    m_EnBC = 2;
                }
                m_IsDirty = true;
            }
        }
        public UInt32 BCRate
        {
            get
            {
                return m_BCRate;
            }
            set
            {
                m_BCRate = value;
                m_IsDirty = true;
            }
        }

        /// <summary>
        /// The same command ID is used whatever the MessageVersion, even though the body layout
        /// depends on it.
        /// </summary>
        public override JALBEBEXConfigBase.COMMANDID QueryCommandID
        {
            get
            {
                return COMMANDID.GetServiceConf;
            }
        }
        public override JALBEBEXConfigBase.COMMANDID UpdateCommandID
        {
            get
            {
                return COMMANDID.SetServiceConf;
            }
        }
        /// <summary>
        /// The first three switches are always written. For 274 &lt;= MessageVersion &lt; 288,
        /// seven more words and the 26 reserved words follow. Example: version 280 gives 3*4 + 7*4
        /// + 26*4 = 144 body bytes and returns 144 + HEADER_SIZE, while version 290 gives 12 bytes.
        /// A buffer too short surfaces as IndexOutOfRangeException, is logged as a warning and
        /// yields -1.
        /// </summary>
        public override int GetUpdateDataBlob(byte[] dataBuffer, Byte[] hashedPassword)// when all is ok, return the request length.
        {
            try
            {
                SelfMarshalledStruct dataStruct = new SelfMarshalledStruct(dataBuffer, HEADER_SIZE);
                dataStruct.Seek(0);
                dataStruct.Serialize(SelnoviaNetUtil.hton(m_EnableWeb));
                dataStruct.Serialize(SelnoviaNetUtil.hton(m_EnableTelnet));
                dataStruct.Serialize(SelnoviaNetUtil.hton(m_EnableSnmp));
                // This range test must match the one in ParseDataBlob, or the two sides disagree
                // on body length.
                if (MessageVersion >= 274 && MessageVersion < 288)
                {
                    dataStruct.Serialize(SelnoviaNetUtil.hton(m_EnableMbusSlaveMapping));
                    dataStruct.Serialize(SelnoviaNetUtil.hton(m_MbusIdleTime));
                    dataStruct.Serialize(SelnoviaNetUtil.hton(m_EnEEE));
                    dataStruct.Serialize(SelnoviaNetUtil.hton(m_EnBC));
                    dataStruct.Serialize(SelnoviaNetUtil.hton(m_BCRate));
                    dataStruct.Serialize(SelnoviaNetUtil.hton(m_EnVIPPort));
                    dataStruct.Serialize(SelnoviaNetUtil.hton(m_EnLoopDetect));
                    dataStruct.Serialize(m_Reserve);
                }
                int totalLength = dataStruct.Current + HEADER_SIZE;
                ExtraDataLength = (UInt16)dataStruct.Current;
                base.GetUpdateDataBlob(dataBuffer, hashedPassword);
                return totalLength;
            }
            catch (IndexOutOfRangeException ex)
            {
                SelnoviaLog.WriteLog(MsgLevel.Warning, ex.Message, this.ToString());
                return -1;
            }
            catch (Exception ex)
            {
                SelnoviaLog.LogException(ex, this.ToString());
                return -1;
            }
        }

        /// <summary>
        /// Reads the fields in the order and under the version test that GetUpdateDataBlob writes
        /// them, converting from network byte order. Fields are assigned as they are read, so a
        /// failure partway leaves earlier fields already updated, and -1 is returned without
        /// raising OnDataUpdated.
        /// </summary>
        public override int ParseDataBlob(byte[] data, int offset)// when all is ok, return the parsed length.
        {
            try
            {
                SelfMarshalledStruct dataStruct = new SelfMarshalledStruct(data, 0);
                // The base parse returns the header length, which becomes the body start. The
                // returned Current therefore counts the header too.
                dataStruct.Seek(base.ParseDataBlob(data, 0));
                m_EnableWeb = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_EnableWeb));
                m_EnableTelnet = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_EnableTelnet));
                m_EnableSnmp = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_EnableSnmp));
                if (MessageVersion >= 274 && MessageVersion < 288)
                {
                    m_EnableMbusSlaveMapping = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_EnableMbusSlaveMapping));
                    m_MbusIdleTime = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_MbusIdleTime));

                    m_EnEEE = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_EnEEE));
                    m_EnBC = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_EnBC));
                    m_BCRate = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_BCRate));
                    m_EnVIPPort = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_EnVIPPort));
                    m_EnLoopDetect = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_EnLoopDetect));
                    // The reserved words are read only to advance the cursor past them.
                    dataStruct.Deserilize(m_Reserve);
                }
                OnDataUpdated(this);
                return dataStruct.Current;
            }
            catch (IndexOutOfRangeException ex)
            {
                SelnoviaLog.WriteLog(MsgLevel.Warning, ex.Message, this.ToString());
                return -1;
            }
            catch (Exception ex)
            {
                SelnoviaLog.LogException(ex, this.ToString());
                return -1;
            }
        }

        /// <summary>
        /// Only the three basic switches are exported, as their raw numeric text. Typically that is
        /// "0" or "1", but any value the device sent passes through.
        /// </summary>
        public override bool ExportDeviceSetting(SelnoviaDataNode node)
        {
            node["enweb"].Text = m_EnableWeb.ToString();
            node["entelnet"].Text = m_EnableTelnet.ToString();
            node["ensnmp"].Text = m_EnableSnmp.ToString();
            return true;
        }

        /// <summary>
        /// Missing values fall back to 0, which is off. Raw numbers are taken as they stand, so any
        /// nonzero value reads as enabled. The object is marked dirty unconditionally.
        /// </summary>
        public override bool ImportDeviceSetting(SelnoviaDataNode node)
        {
            m_EnableWeb = node["enweb"].GetUInt32(0);
            m_EnableTelnet = node["entelnet"].GetUInt32(0);
            m_EnableSnmp = node["ensnmp"].GetUInt32(0);
            m_IsDirty = true;
            return true;
        }

    }
}
