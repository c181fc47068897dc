/*
 * Holds one port's master-side settings and its list of peer slaves, each with an address, a TCP
 * port, an ID and a signed ID offset. It moves them between a binary record, a node of named
 * fields and one-based device keys. The binary layout depends on MessageVersion. From 264 on, peer
 * entries are interleaved. Below that, the layout has an ID-offset table (from 260), then an
 * address table and an ID table, with offset fields patched after writing. ParseDataBlob sizes the
 * peer arrays to the record's maximum count, and both import methods index them up to that
 * maximum, so a parse must come first.
 */
using System;
using System.Linq;
using System.Net;
using JALBEBEXConfigBase;
using SelbeVex;

namespace JALBEBEXConfigNew
{
    public class SinglePortMbusMasterInfoV2 : ConfigDataBase
    {

        /// <summary>
        /// Cursor position just past this record, recomputed on every write.
        /// </summary>
        ushort m_NextPort = 0;
        ushort m_PortID = 0;
        ushort m_MasterTimeout = 0;
        /// <summary>
        /// Number of peers in use; it is kept at or below m_MaxPeerSlaveIPNum by a successful parse
        /// and by both imports.
        /// </summary>
        ushort m_PeerSlaveIPNum = 0;
        /// <summary>
        /// Array capacity, assigned only by ParseDataBlob; the property has no setter.
        /// </summary>
        ushort m_MaxPeerSlaveIPNum = 0;
        ushort m_ASCIICharTimeout = 0;
        ushort[] m_PeerIDs;
        short[] m_PeerIDOffset;
        IPAddress[] m_PeerSlaveIPs;
        ushort[] m_PeerSlavePorts;
        /// <summary>
        /// In the pre-264 layout this is the byte length of the address table, recomputed on write
        /// and required by ParseDataBlob to equal four bytes per peer.
        /// </summary>
        uint m_PeerSlaveIDOffset = 0;
        /// <summary>
        /// Written as zero in the pre-264 layout and not checked on read.
        /// </summary>
        uint m_PeerSlaveIPOffset = 0;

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
        public ushort MasterTimeout
        {
            get { return m_MasterTimeout; }
            set { m_MasterTimeout = value; m_IsDirty = true; }
        }
        public ushort PeerSlaveAmount
        {
            get { return m_PeerSlaveIPNum; }
            set { m_PeerSlaveIPNum = value; m_IsDirty = true; }
        }
        public ushort MaxPeerSlaveAmount
        {
            get { return m_MaxPeerSlaveIPNum; }
        }
        public ushort ASCIICharTimeout
        {
            get { return m_ASCIICharTimeout; }
            set { m_ASCIICharTimeout = value; m_IsDirty = true; }
        }

        public ushort[] PeerSalveIDs
        {
            get { return m_PeerIDs; }
            set { m_PeerIDs = value; m_IsDirty = true; }
        }
        public short[] PeerIDOffset
        {
            get { return m_PeerIDOffset; }
            set { m_PeerIDOffset = value; m_IsDirty = true; }
        }
        public IPAddress[] PeerSalveIPs
        {
            get { return m_PeerSlaveIPs; }
            set { m_PeerSlaveIPs = value; m_IsDirty = true; }
        }
        public ushort[] PeerSalvePorts
        {
            get { return m_PeerSlavePorts; }
            set { m_PeerSlavePorts = value; m_IsDirty = true; }
        }

       
        /// <summary>
        /// Every peer array must hold at least m_PeerSlaveIPNum entries. For versions 260 to 263,
        /// m_PeerIDOffset must also hold MaxPeerSlaveAmount entries.
        /// </summary>
        public int GetUpdateDataBlob(SelfMarshalledStruct dataStruct)
        {
            ushort start;

            //NextPort
            start = (ushort)dataStruct.Current;
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_NextPort));

            dataStruct.Serialize(SelnoviaNetUtil.hton(m_PortID));
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_MasterTimeout));

            dataStruct.Serialize(SelnoviaNetUtil.hton(m_PeerSlaveIPNum));
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_MaxPeerSlaveIPNum));
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_ASCIICharTimeout));

            // From 264 on, each peer is one run of address, TCP port, ID, offset and a zero
            // reserved word, with no separate offset fields.
            if (MessageVersion >= 264)
            {
                //New mbus master
                //Fill info
                ushort reserved = 0;
                for (int i = 0; i < m_PeerSlaveIPNum; i++)
                {
                    dataStruct.Serialize(m_PeerSlaveIPs[i]);
                    dataStruct.Serialize(SelnoviaNetUtil.hton(m_PeerSlavePorts[i]));
                    dataStruct.Serialize(SelnoviaNetUtil.hton(m_PeerIDs[i]));
                    dataStruct.Serialize(SelnoviaNetUtil.hton(m_PeerIDOffset[i]));
                    dataStruct.Serialize(SelnoviaNetUtil.hton(reserved));
                }
            }
            else
            {
                // Versions 260 to 263 carry a fixed table of MaxPeerSlaveAmount ID offsets, unused
                // slots included; older versions omit it.
                if (MessageVersion >= 260)
                {
                    //Write IDOffset first to preseve order
                    for (int i = 0; i < MaxPeerSlaveAmount; i++)
                    {
                        dataStruct.Serialize(SelnoviaNetUtil.hton(m_PeerIDOffset[i]));
                    }
                }
                //Do not write IP now, later
                int next = dataStruct.Current;
                // next marks the address-offset field and current the ID-offset field, so both can
                // be rewritten once the table sizes are known; this first write of
                // m_PeerSlaveIDOffset is only a placeholder.
                dataStruct.Serialize(SelnoviaNetUtil.hton(m_PeerSlaveIPOffset));
                int current = dataStruct.Current;
                dataStruct.Serialize(SelnoviaNetUtil.hton(m_PeerSlaveIDOffset));
                //Return current pos
                int final = dataStruct.Current;
                //Set dummy for current ip offset and return to write it later
                m_PeerSlaveIPOffset = 0;
                dataStruct.Seek(next);
                dataStruct.Serialize(SelnoviaNetUtil.hton(m_PeerSlaveIPOffset));
                //Write ip
                dataStruct.Seek(final);
                // The ID offset is the byte count of the address table measured from here. With
                // three peers at four bytes each it becomes 12, the value ParseDataBlob checks.
                int ip_start = dataStruct.Current;
                for (int i = 0; i < m_PeerSlaveIPNum; i++)
                {
                    dataStruct.Serialize(m_PeerSlaveIPs[i]);
                }
                //Calculate ip desc offset 
                final = dataStruct.Current;
                m_PeerSlaveIDOffset = (uint)(dataStruct.Current - ip_start);
                dataStruct.Seek(current);
                dataStruct.Serialize(SelnoviaNetUtil.hton(m_PeerSlaveIDOffset));
                //Write ip desc
                dataStruct.Seek(final);
                ushort reserved = 0;
                // Each ID is followed by a zero reserved word; TCP ports are not written in this
                // layout.
                for (int i = 0; i < m_PeerSlaveIPNum; i++)
                {
                    dataStruct.Serialize(SelnoviaNetUtil.hton(m_PeerIDs[i]));
                    dataStruct.Serialize(SelnoviaNetUtil.hton(reserved));
                }
            }

            // Stores the end position as NextPort, patches it into the first field and leaves the
            // cursor at the end; the ushort cast requires the record to end below 65536.
            m_NextPort = (ushort)dataStruct.Current;
            dataStruct.Seek(start);
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_NextPort));
            dataStruct.Seek(m_NextPort);

            return dataStruct.Current;
        }
        /// <summary>
        /// Reads one record from the cursor and throws if the stored port ID differs from index. It
        /// returns -1 if the count exceeds the maximum, if the address table length disagrees with
        /// the ID offset, or if the end position does not match the stored next offset. Otherwise
        /// it returns that offset.
        /// </summary>
        public int ParseDataBlob(int index, SelfMarshalledStruct dataStruct, byte[] rawData)
        {
            int i;

            base.ParseDataBlob(rawData, 0);
            //NextPort
            m_NextPort = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_NextPort));

            //PortD
            m_PortID = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_PortID));
            if (index != m_PortID) throw new Exception("PortID parse error");
            m_MasterTimeout = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_MasterTimeout));

            m_PeerSlaveIPNum = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_PeerSlaveIPNum));
            m_MaxPeerSlaveIPNum = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_MaxPeerSlaveIPNum));
            if (m_PeerSlaveIPNum > m_MaxPeerSlaveIPNum)
            {
                return -1;
            }
            m_ASCIICharTimeout = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_ASCIICharTimeout));

            // Arrays take the maximum size so the import methods can fill every slot; entries past
            // the count stay null or zero after parsing.
            m_PeerSlaveIPs = new IPAddress[m_MaxPeerSlaveIPNum];
            m_PeerSlavePorts = new ushort[m_MaxPeerSlaveIPNum];
            m_PeerIDs = new ushort[m_MaxPeerSlaveIPNum];
            m_PeerIDOffset = new short[m_MaxPeerSlaveIPNum];
            for (i = 0; i < m_PeerSlaveIPNum; i++)
            {
                m_PeerSlaveIPs[i] = null; m_PeerSlavePorts[i] = 0; m_PeerIDs[i] = 0; m_PeerIDOffset[i] = 0;
            }
            // These branches must read the same layout GetUpdateDataBlob writes for the same
            // MessageVersion, or the cursor drifts and the final check fails.
            if (MessageVersion >= 264)
            {
                ushort reserved = 0;
                //New mbus master
                //Fill info by IP<->ID/offset/tcp port
                for (i = 0; i < m_PeerSlaveIPNum; i++)
                {
                    m_PeerSlaveIPs[i] = dataStruct.Deserilize(m_PeerSlaveIPs[i]);
                    m_PeerSlavePorts[i] = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_PeerSlavePorts[i]));
                    m_PeerIDs[i] = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_PeerIDs[i]));
                    m_PeerIDOffset[i] = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_PeerIDOffset[i]));
                    reserved = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(reserved));
                }
            }
            else
            {
                if (MessageVersion >= 260)
                {
                    // Every slot is read so the cursor stays aligned, but only the first
                    // m_PeerSlaveIPNum values are kept.
                    for (i = 0; i < MaxPeerSlaveAmount; i++)
                    {
                        if (i < m_PeerSlaveIPNum)
                            m_PeerIDOffset[i] = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_PeerIDOffset[i]));
                        else
                            dataStruct.Deserilize(m_PeerIDOffset[i]);
                    }
                }
                m_PeerSlaveIPOffset = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_PeerSlaveIPOffset));
                m_PeerSlaveIDOffset = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_PeerSlaveIDOffset));
                //Read ip
                int ip_len = 0;
                for (i = 0; i < m_PeerSlaveIPNum; i++)
                {
                    m_PeerSlaveIPs[i] = dataStruct.Deserilize(m_PeerSlaveIPs[i]);
                    ip_len += 4;
                }
                // With three peers ip_len is 12, so any other ID offset rejects the record.
                if (ip_len != m_PeerSlaveIDOffset)
                {
                    return -1;
                }
                //Read ip desc
                ushort reserved = 0;
                for (i = 0; i < m_PeerSlaveIPNum; i++)
                {
                    m_PeerIDs[i] = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_PeerIDs[i]));
                    reserved = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(reserved));
                    ip_len += 4;
                }
            }
            // The stored next offset plus 4 * 14, that is 56, must equal the cursor after the last
            // field.
            if ((this.m_NextPort + 4 * 14) != dataStruct.Current) return -1;
            return m_NextPort;
        }

        /// <summary>
        /// Copies only the two timeouts, through their setters, which marks this object dirty; the
        /// port ID, peer count and peer list stay as they are.
        /// </summary>
        public bool SetAs(SinglePortMbusMasterInfoV2 e)
        {
            this.MasterTimeout = e.MasterTimeout;
            this.ASCIICharTimeout = e.ASCIICharTimeout;
            return true;
        }

        /// <summary>
        /// Keys carry a zero-based peer index, such as m_PeerSlaveIPs0, and only the first
        /// m_PeerSlaveIPNum peers are written.
        /// </summary>
        public override bool  ExportPortSetting(SelnoviaDataNode node)
        {
            node["m_MasterTimeout"].Text = m_MasterTimeout.ToString();
            node["m_PeerSlaveIPNum"].Text = m_PeerSlaveIPNum.ToString();
            node["m_ASCIICharTimeout"].Text = m_ASCIICharTimeout.ToString();

            //Slaves
            for (int i = 0; i < m_PeerSlaveIPNum; i++)
            {
                node["m_PeerSlaveIPs" + i.ToString()].Text = m_PeerSlaveIPs[i].ToString();
                node["m_PeerSlavePorts" + i.ToString()].Text = m_PeerSlavePorts[i].ToString();
                node["m_PeerIDs" + i.ToString()].Text = m_PeerIDs[i].ToString();
                node["m_PeerIDOffset" + i.ToString()].Text = m_PeerIDOffset[i].ToString();
            }

            return true;
        }
        /// <summary>
        /// A count above the maximum is clamped, so 10 read with a maximum of 8 keeps 8 peers.
        /// Slots beyond the count are reset so no earlier entries remain.
        /// </summary>
        public override bool  ImportPortSetting(SelnoviaDataNode node)
        {
            m_MasterTimeout = node["m_MasterTimeout"].GetUInt16(0);
            m_PeerSlaveIPNum = node["m_PeerSlaveIPNum"].GetUInt16(0);
            m_ASCIICharTimeout = node["m_ASCIICharTimeout"].GetUInt16(0);
            if (m_PeerSlaveIPNum > m_MaxPeerSlaveIPNum) m_PeerSlaveIPNum = m_MaxPeerSlaveIPNum;

            //Slaves
            for (int i = 0; i < m_MaxPeerSlaveIPNum; i++)
            {
                if (i < m_PeerSlaveIPNum)
                {
                    // Fallbacks are IPAddress.Any, port 502, ID 0 and offset 0, the same values
                    // given to unused slots.
                    m_PeerSlaveIPs[i] = node["m_PeerSlaveIPs" + i.ToString()].GetIPAddress(IPAddress.Any);
                    m_PeerSlavePorts[i] = node["m_PeerSlavePorts" + i.ToString()].GetUInt16(502);
                    m_PeerIDs[i] = node["m_PeerIDs" + i.ToString()].GetUInt16(0);
                    m_PeerIDOffset[i] = node["m_PeerIDOffset" + i.ToString()].GetInt16(0);
                }
                else
                {
                    m_PeerSlaveIPs[i] = IPAddress.Any; m_PeerSlavePorts[i] = 502;
                    m_PeerIDs[i] = 0; m_PeerIDOffset[i] = 0;
                }
            }
            m_IsDirty = true;
            return true;
        }
        public override bool  ExportDeviceSetting(SelnoviaDataNode node)
        {
            // Port and peer numbers are both one-based, so port ID 0 with its first peer gives
            // port1mbuspeerslaveip1.
            string prefix = "port" + (this.m_PortID + 1).ToString();
            string suffix = string.Empty;
            node[prefix + "mbusmasterto"].Text = this.m_MasterTimeout.ToString();
            node[prefix + "mbuspeerslavenum"].Text = this.m_PeerSlaveIPNum.ToString();
            node[prefix + "mbusasciito"].Text = this.m_ASCIICharTimeout.ToString();

            //Slaves
            for (int i = 0; i < this.m_PeerSlaveIPNum; i++)
            {
                int ii = i + 1;
                suffix = ii.ToString();
                node[prefix + "mbuspeerslaveip" + suffix].Text = this.m_PeerSlaveIPs[i].ToString();
                node[prefix + "mbuspeerslavetcpport" + suffix].Text = this.m_PeerSlavePorts[i].ToString();
                node[prefix + "mbuspeerslaveid" + suffix].Text = this.m_PeerIDs[i].ToString();
                node[prefix + "mbuspeerslaveoffset" + suffix].Text = this.m_PeerIDOffset[i].ToString();
            }

            return true;
        }
        /// <summary>
        /// Applies the same clamping and slot reset as ImportPortSetting under device keys. The
        /// master timeout falls back to its current value, while the peer count and ASCII timeout
        /// fall back to 0.
        /// </summary>
        public override bool  ImportDeviceSetting(SelnoviaDataNode node)
        {
            int i;
            string prefix = "port" + (this.m_PortID + 1).ToString();
            string suffix = string.Empty;
            m_MasterTimeout = node[prefix + "mbusmasterto"].GetUInt16(this.m_MasterTimeout);
            m_PeerSlaveIPNum = node[prefix + "mbuspeerslavenum"].GetUInt16(0);
            m_ASCIICharTimeout = node[prefix + "mbusasciito"].GetUInt16(0);
            if (m_PeerSlaveIPNum > m_MaxPeerSlaveIPNum) m_PeerSlaveIPNum = m_MaxPeerSlaveIPNum;

            //Slaves
            for (i = 0; i < m_MaxPeerSlaveIPNum; i++)
            {
                int ii = i + 1;
                suffix = ii.ToString();
                if (i < m_PeerSlaveIPNum)
                {
                    m_PeerSlaveIPs[i] = node[prefix + "mbuspeerslaveip" + suffix].GetIPAddress(IPAddress.Any);
                    m_PeerSlavePorts[i] = node[prefix + "mbuspeerslavetcpport" + suffix].GetUInt16(502);
                    m_PeerIDs[i] = node[prefix + "mbuspeerslaveid" + suffix].GetUInt16(0);
                    m_PeerIDOffset[i] = node[prefix + "mbuspeerslaveoffset" + suffix].GetInt16(0);
                }
                else
                {
                    m_PeerSlaveIPs[i] = IPAddress.Any; m_PeerSlavePorts[i] = 502;
                    m_PeerIDs[i] = 0; m_PeerIDOffset[i] = 0;
                }
            }
            m_IsDirty = true;
            return true;
        }		
    }
}
