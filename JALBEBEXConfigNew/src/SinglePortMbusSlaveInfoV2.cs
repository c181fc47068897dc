/*
 * Holds one port's slave-side settings and a list of slaves, each a 16-bit device ID with a
 * description of at most 32 characters. It moves them between a binary record, a node of named
 * fields and one-based device keys. In the binary record, each slave is a 32-bit word packing the
 * description length above the ID, followed by the text and zero padding that fills a 32-wide
 * area. ParseDataBlob sizes both arrays to the record's maximum count, which the import methods
 * rely on when they fill every slot up to that maximum.
 */
using System;
using System.Text;
using JALBEBEXConfigBase;
using SelbeVex;

namespace JALBEBEXConfigNew
{
    public class SinglePortMbusSlaveInfoV2 : ConfigDataBase
    {
        ushort m_NextPort = 0;
        ushort m_PortID = 0;
        ushort m_SlaveTimeout = 0;
        ushort m_MbusPort = 0;
        ushort m_SlaveNum = 0;
        /// <summary>
        /// Capacity of both arrays, assigned only by ParseDataBlob; the property has no setter.
        /// </summary>
        ushort m_MaxSlaveNum = 0;
        int m_ScanTime = 0;
        /// <summary>
        /// Written as zero and read without any check.
        /// </summary>
        uint m_SlaveIDOffset = 0;
        uint[] m_SlaveIDs;
        string[] m_IDDesc;

        public ushort NextPort
        {
            get { return m_NextPort; }
            set { m_NextPort = value; m_IsDirty = true; }
        }
        public ushort PortID
        {
            get { return m_PortID; }
            set { m_PortID = value; m_IsDirty = true; }
        }
        public ushort SlaveTimeout
        {
            get { return m_SlaveTimeout; }
            set { m_SlaveTimeout = value; m_IsDirty = true; }
        }
        public ushort MbusPort
        {
            get { return m_MbusPort; }
            set { m_MbusPort = value; m_IsDirty = true; }
        }
        public ushort SlaveNum
        {
            get { return m_SlaveNum; }
            set { m_SlaveNum = value; m_IsDirty = true; }
        }
        public ushort MaxSlaveNum
        {
            get { return m_MaxSlaveNum; }
        }
        public int ScanTime
        {
            get { return m_ScanTime; }
            set { m_ScanTime = value; m_IsDirty = true; }
        }
        /// <summary>
        /// Binary 0xaabbcccc
        /// aa = description size
        /// bb = 0
        /// cccc = device id
        /// </summary>
        public uint[] SlaveIDs
        {
            get { return m_SlaveIDs; }
            set { m_SlaveIDs = value; m_IsDirty = true; }
        }
        public string[] IDDesc
        {
            get { return m_IDDesc; }
            set { m_IDDesc = value; m_IsDirty = true; }
        }

        /// <summary>
        /// Write member fields into data blob and step to next port
        /// </summary>
        public int GetUpdateDataBlob(SelfMarshalledStruct dataStruct)
        {
            // Each of the first m_SlaveNum descriptions must be non-null, since its Length is
            // read. The end position is cast to ushort, so the record must end below 65536.
            ushort start;
            int next;

            //NextPort
            start = (ushort)dataStruct.Current;
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_NextPort));

            dataStruct.Serialize(SelnoviaNetUtil.hton(m_PortID));
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_SlaveTimeout));
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_MbusPort));
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_SlaveNum));
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_MaxSlaveNum));
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_ScanTime));

            //Do not write ID offset now, later
            int next2 = dataStruct.Current;
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_SlaveIDOffset));
            //Return current pos
            int next3 = dataStruct.Current;
            //Set dummy for current id offset and return to write it later
            m_SlaveIDOffset = 0;
            dataStruct.Seek(next2);
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_SlaveIDOffset));
            //Write id
            dataStruct.Seek(next3);
            // Descriptions longer than 32 characters are cut to 32. Example: description Pump with
            // ID 7 gives the word 0x00040007, four characters of text and 28 zero padding bytes; a
            // 32-character description gets no padding bytes.
            for (int i = 0; i < m_SlaveNum; i++)
            {
                ushort id_desc_len = (ushort)Math.Min(m_IDDesc[i].Length, 32);
                // Only the low 16 bits of a SlaveIDs value are kept, so an imported ID above 65535
                // loses its upper part here.
                uint slave_id = (uint)((id_desc_len << 16) & 0xffff0000) | ((uint)m_SlaveIDs[i] & 0xffff);
                dataStruct.Serialize(SelnoviaNetUtil.hton(slave_id));
                int pad_len = 32 - id_desc_len;
                if (id_desc_len > 0)
                {
                    dataStruct.Serialize(m_IDDesc[i].Substring(0, id_desc_len));
                }
                byte[] padd = new byte[pad_len];
                dataStruct.Serialize(padd);
            }

            next = (ushort)dataStruct.Current;
            dataStruct.Seek(start);
            m_NextPort = (ushort)next;
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_NextPort));
            dataStruct.Seek(next);

            return dataStruct.Current;
        }
        /// <summary>
        /// Parse sequences of data blob into individule memeber fields
        /// </summary>
        public int ParseDataBlob(int index, SelfMarshalledStruct dataStruct, byte[] rawData)
        {
            // Reads from the cursor, throwing if the stored port ID differs from index. It returns
            // -1 if the count exceeds the maximum or the end position disagrees with the stored
            // next offset, and otherwise returns that offset.
            int i;

            base.ParseDataBlob(rawData, 0);
            //NextPort
            m_NextPort = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_NextPort));

            //PortD
            m_PortID = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_PortID));
            if (index != m_PortID) throw new Exception("PortID parse error");
            m_SlaveTimeout = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_SlaveTimeout));
            m_MbusPort = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_MbusPort));

            m_SlaveNum = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_SlaveNum));
            m_MaxSlaveNum = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_MaxSlaveNum));
            if (m_SlaveNum > m_MaxSlaveNum)
            {
                return -1;
            }
            m_ScanTime = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_ScanTime));

            // Arrays take the maximum size so the import methods can fill every slot; descriptions
            // past the count stay null after parsing.
            m_SlaveIDs = new uint[m_MaxSlaveNum];
            m_IDDesc = new string[m_MaxSlaveNum];
            for (i = 0; i < m_MaxSlaveNum; i++)
            {
                m_SlaveIDs[i] = 0;
            }

            //Read slave id and location
            m_SlaveIDOffset = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_SlaveIDOffset));
            for (i = 0; i < m_SlaveNum; i++)
            {
                m_SlaveIDs[i] = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_SlaveIDs[i]));
                // Bits 16 to 23 give the description length and the low 16 bits the ID. For
                // 0x00040007 that is length 4, padding 28 and ID 7, and reading the padding
                // consumes what GetUpdateDataBlob wrote after the text.
                uint id_desc_len = (m_SlaveIDs[i] >> 16) & 0x000000ff;
                uint pad_len = 32u - id_desc_len;
                string[] tmpPad = new string[1];
                m_SlaveIDs[i] = m_SlaveIDs[i] & 0x0000ffff;
                m_IDDesc[i] = dataStruct.Deserilize(m_IDDesc[i], (int)id_desc_len);
                if (pad_len != 0)
                {
                    tmpPad[0] = dataStruct.Deserilize(tmpPad[0], (int)pad_len);
                }
            }
            //Sanity check
            if (m_NextPort + HEADER_SIZE != dataStruct.Current)
            {
                return -1; //NextPort field corrupt
            }

            return m_NextPort;
        }

        /// <summary>
        /// Copies only MbusPort, SlaveTimeout and ScanTime, through their setters, marking this
        /// object dirty; the slave list and counts are kept.
        /// </summary>
        public bool SetAs(SinglePortMbusSlaveInfoV2 e)
        {
            this.MbusPort = e.MbusPort;
            this.SlaveTimeout = e.SlaveTimeout;
            this.ScanTime = e.ScanTime;
            return true;
        }
        /// <summary>
        /// Keys carry a zero-based index, such as m_SlaveIDs0, and only the first m_SlaveNum
        /// entries are written.
        /// </summary>
        public override bool  ExportPortSetting(SelnoviaDataNode node)
        {
            node["m_SlaveTimeout"].Text = m_SlaveTimeout.ToString();
            node["m_MbusPort"].Text = m_MbusPort.ToString();
            node["m_SlaveNum"].Text = m_SlaveNum.ToString();
            node["m_ScanTime"].Text = m_ScanTime.ToString();

            //Slaves
            for (int i = 0; i < m_SlaveNum; i++)
            {
                node["m_SlaveIDs" + i.ToString()].Text = m_SlaveIDs[i].ToString();
                node["m_IDDesc" + i.ToString()].Text = m_IDDesc[i];
            }

            return true;
        }
        /// <summary>
        /// Needs arrays with m_MaxSlaveNum slots. The count is clamped to that maximum, and slots
        /// past the count are reset to ID 0 and an empty description.
        /// </summary>
        public override bool ImportPortSetting(SelnoviaDataNode node)
        {
            m_SlaveTimeout = node["m_SlaveTimeout"].GetUInt16(0);
            m_MbusPort = node["m_MbusPort"].GetUInt16(0);
            m_SlaveNum = node["m_SlaveNum"].GetUInt16(0);
            m_ScanTime = node["m_ScanTime"].GetInt32(0);
            if (m_SlaveNum > m_MaxSlaveNum) m_SlaveNum = m_MaxSlaveNum;

            //Slaves
            for (int i = 0; i < m_MaxSlaveNum; i++)
            {
                if (i < m_SlaveNum)
                {
                    m_SlaveIDs[i] = node["m_SlaveIDs" + i.ToString()].GetUInt32(0);
                    m_IDDesc[i] = node["m_IDDesc" + i.ToString()].GetString(string.Empty);
                }
                else
                {
                    m_SlaveIDs[i] = 0; m_IDDesc[i] = string.Empty;
                }
            }
            m_IsDirty = true;
            return true;
        }
        /// <summary>
        /// Port and slave numbers are both one-based, so the first slave of port ID 0 uses
        /// port1mbusslaveid1 and port1mbusslavedesc1.
        /// </summary>
        public override bool ExportDeviceSetting(SelnoviaDataNode node)
        {
            string prefix = "port" + (this.m_PortID + 1).ToString();
            node[prefix + "mbusslaveto"].Text = this.m_SlaveTimeout.ToString();
            node[prefix + "mbusport"].Text = this.m_MbusPort.ToString();
            node[prefix + "mbusscanto"].Text = this.m_ScanTime.ToString();
            node[prefix + "mbusslavenum"].Text = this.m_SlaveNum.ToString();

            //Slaves
            for (int i = 0; i < m_SlaveNum; i++)
            {
                int ii = i + 1;
                string suffix = ii.ToString();
                node[prefix + "mbusslaveid" + suffix].Text = this.m_SlaveIDs[i].ToString();
                node[prefix + "mbusslavedesc" + suffix].Text = this.m_IDDesc[i];
            }

            return true;
        }
        /// <summary>
        /// Timeouts, MbusPort and scan time fall back to their current values, but the slave count
        /// falls back to 0, which resets every slot.
        /// </summary>
        public override bool ImportDeviceSetting(SelnoviaDataNode node)
        {
            int i;
            string prefix = "port" + (this.m_PortID + 1).ToString();
            m_SlaveTimeout = node[prefix + "mbusslaveto"].GetUInt16(this.m_SlaveTimeout);
            m_MbusPort = node[prefix + "mbusport"].GetUInt16(this.m_MbusPort);
            m_ScanTime = node[prefix + "mbusscanto"].GetInt32(this.m_ScanTime);
            m_SlaveNum = node[prefix + "mbusslavenum"].GetUInt16(0);
            if (m_SlaveNum > m_MaxSlaveNum) m_SlaveNum = m_MaxSlaveNum;

            //Slaves
            for (i = 0; i < m_MaxSlaveNum; i++)
            {
                int ii = i + 1;
                string suffix = ii.ToString();
                if (i < m_SlaveNum)
                {
                    m_SlaveIDs[i] = node[prefix + "mbusslaveid" + suffix].GetUInt32(0);
                    m_IDDesc[i] = node[prefix + "mbusslavedesc" + suffix].GetString(string.Empty);
                }
                else
                {
                    m_SlaveIDs[i] = 0; m_IDDesc[i] = string.Empty;
                }
            }
            m_IsDirty = true;
            return true;
        }
    }
}
