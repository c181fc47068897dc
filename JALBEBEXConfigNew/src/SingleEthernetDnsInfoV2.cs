/*
 * Holds the DNS settings of one Ethernet port: its index, an enable flag, two DNS server addresses
 * and a DHCP timeout. GetUpdateDataBlob and ParseDataBlob write and read these as one binary block
 * in network byte order, and the block's layout depends on MessageVersion. The first field of each
 * block is back-patched with the offset where the block ends, so a reader can use ParseDataBlob's
 * return value to find the next block. The node-based methods copy the same fields to and from
 * SelnoviaDataNode keys, and the DHCP timeout is included there only for MessageVersion below
 * VER_SET_DHCP_MSG_v_265.
 */
using System;
using System.Net;
using SelbeVex;
using JALBEBEXConfigBase;

namespace JALBEBEXConfigNew
{
    public class SingleEthernetDnsInfoV2 : ConfigDataBase
    {
        static private readonly int MAX_DNS_SERVER = 2;
        private ushort m_NextPort;
        private ushort m_EthID;
        /// <summary>
        /// Kept as a 4-byte integer because it goes on the wire as a UInt32; EnableDns maps it to
        /// and from 0 or 1.
        /// </summary>
        private UInt32 m_EnableDns;
        private ushort m_DhcpTimeout = 30;
        private IPAddress[] m_Dns;

        public SingleEthernetDnsInfoV2()
        {
            // Every slot starts as IPAddress.None, so a fresh instance has no null slots for the
            // serializers or ToString calls below.
            m_Dns = new IPAddress[MAX_DNS_SERVER];
            for (int i = 0; i < MAX_DNS_SERVER; i++)
            {
                m_Dns[i] = IPAddress.None;
            }
        }

        /// <summary>
        /// Read-only here; m_EthID is set only by ParseDataBlob, LoadDataFromNode and
        /// ImportPortSetting.
        /// </summary>
        public ushort Index
        {
            get { return m_EthID; }
        }

        public bool EnableDns
        {
            // Only the value 1 reads as true; any other value parsed from the wire or a node reads
            // as false.
            get { return (m_EnableDns == 1); }
            set
            {
                if (value)
                {
                    m_EnableDns = 1;
                }
                else
                {
                    m_EnableDns = 0;
                }
                m_IsDirty = true;
            }
        }

        public ushort DhcpTimeout
        {
            get
            {
                return m_DhcpTimeout;
            }
            set
            {
                m_DhcpTimeout = value;
                m_IsDirty = true;
            }
        }
         
        /// <summary>
        /// An index outside 0..MAX_DNS_SERVER-1 gives IPAddress.None instead of throwing.
        /// </summary>
        public IPAddress GetDns(int index)
        {
            if ((index < 0) || (index >= MAX_DNS_SERVER))
            {
                return IPAddress.None;
            }

            return m_Dns[index];
        }

        public void SetDns(int index, IPAddress value)
        {
            // An out-of-range index is ignored silently and the object stays clean.
            if ((index < 0) || (index >= MAX_DNS_SERVER))
            {
                return;
            }

            m_Dns[index] = value;
            m_IsDirty = true;
        }

        public int GetUpdateDataBlob(SelfMarshalledStruct dataStruct)
        {
            // The block's start offset is kept so the next-offset field can be rewritten once the
            // block's end is known; the cast to ushort means offsets must fit in 16 bits.
            ushort start = (ushort)dataStruct.Current;

            // No Header

            dataStruct.Serialize(SelnoviaNetUtil.hton(m_NextPort));
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_EthID));
            // m_NextPort is written here with its old value only as a placeholder.
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_EnableDns));

            // Version 288 and later stores each address in a 16-byte slot; the DHCP timeout and
            // padding words exist only in the older layout.
            if (MessageVersion >= 288)
            {
                for (int i = 0; i < MAX_DNS_SERVER; i++)
                {
                    byte[] ipBytes = m_Dns[i].GetAddressBytes();
                    dataStruct.Serialize(ipBytes, 0, 16);
                }
            }
            else
            {
                for (int i = 0; i < MAX_DNS_SERVER; i++)
                {
                    // The four address bytes are reinterpreted as a UInt32 and written without
                    // hton, unlike the other fields; ParseDataBlob undoes this by handing the raw
                    // UInt32 to the IPAddress constructor.
                    UInt32 tmpUInt = BitConverter.ToUInt32(m_Dns[i].GetAddressBytes(), 0);
                    dataStruct.Serialize(tmpUInt);
                }
                dataStruct.Serialize(SelnoviaNetUtil.hton(m_DhcpTimeout));
                // A 2-byte zero pad followed by 31 zero words fills out the older fixed-size
                // layout, and ParseDataBlob skips the same amount.
                UInt16 hole0 = 0;
                dataStruct.Serialize(hole0);
                UInt32 tmpUIntZero = 0;
                for (int i = 0; i < 31; i++)
                {
                    dataStruct.Serialize(tmpUIntZero);
                }
            }

            ushort end = (ushort)dataStruct.Current;
            // The placeholder is replaced with the end offset: for example, a block starting at
            // offset 100 whose fields end at 244 gets 244 written into its first two bytes, and
            // the stream is then returned to 244.
            dataStruct.Seek(start);
            m_NextPort = end;
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_NextPort));
            dataStruct.Seek(end);

            return dataStruct.Current;
        }

        public int ParseDataBlob(int index, SelfMarshalledStruct dataStruct, byte[] rawData)
        {
            // The field reads must follow the exact order and sizes written by GetUpdateDataBlob
            // for the same MessageVersion.
            base.ParseDataBlob(rawData, 0);

            // No Header

            m_NextPort = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_NextPort));
            m_EthID = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_EthID));
            // A block for a different port than the caller expects aborts parsing with an
            // exception before any address is read.
            if (m_EthID != index)
            {
                throw (new Exception("Eth index is not match"));
            }
            m_EnableDns = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_EnableDns));
            if (MessageVersion >= 288)
            {
                for (int i = 0; i < MAX_DNS_SERVER; i++)
                {
                    bool v6 = false;
                    byte[] tmpBytes = new byte[16];
                    tmpBytes = dataStruct.Deserilize(tmpBytes);
                    for (int j = 4; j < 16; j++)
                    {
                        if (tmpBytes[j] != 0)
                        {
                            v6 = true;
                            break;
                        }
                    }
                    if (v6 == true)
                    {
                        m_Dns[i] = new IPAddress(tmpBytes);
                    }
                    else
                    {
                        byte[] v4Bytes = new byte[4];
                        Array.Copy(tmpBytes, v4Bytes, 4);
                        m_Dns[i] = new IPAddress(v4Bytes);
                    }
                }
            }
            else
            {
                for (int i = 0; i < MAX_DNS_SERVER; i++)
                {
                    UInt32 tmpUInt = 0;
                    tmpUInt = dataStruct.Deserilize(tmpUInt);
                    m_Dns[i] = new IPAddress(tmpUInt);
                }
                m_DhcpTimeout = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_DhcpTimeout));
                UInt16 hole0 = 0;
                dataStruct.Deserilize(hole0);
                UInt32 tmpUIntZero = 0;
                for (int i = 0; i < 31; i++)
                {
                    dataStruct.Deserilize(tmpUIntZero);
                }
            }

            // Returns the offset written by the sender, where the next block starts; parsing does
            // not set m_IsDirty.
            return m_NextPort;
        }

        public override bool SaveDataToNode(SelnoviaDataNode node)
        {
            node["m_EthID"].Text = m_EthID.ToString();
            node["m_EnableDns"].Text = m_EnableDns.ToString();
            for (int i = 0; i < MAX_DNS_SERVER; i++)
            {
                node["m_Dns" + i.ToString()].Text = m_Dns[i].ToString();
            }
            // The DHCP timeout key is written only for versions below VER_SET_DHCP_MSG_v_265, and
            // the three matching loaders check the same condition.
            if (MessageVersion < ConfigVersion.VER_SET_DHCP_MSG_v_265)
            {
                node["m_DhcpTimeout"].Text = m_DhcpTimeout.ToString();
            }

            return true;
        }

        public override bool LoadDataFromNode(SelnoviaDataNode node)
        {
            // Each getter is given the field's current value; unlike ImportPortSetting, loading
            // does not mark the object dirty.
            m_EthID = node["m_EthID"].GetUInt16(m_EthID);
            m_EnableDns = node["m_EnableDns"].GetUInt32(m_EnableDns);
            for (int i = 0; i < MAX_DNS_SERVER; i++)
            {
                m_Dns[i] = node["m_Dns" + i.ToString()].GetIPAddress(m_Dns[i]);
            }
            if (MessageVersion < ConfigVersion.VER_SET_DHCP_MSG_v_265)
            {
                m_DhcpTimeout = node["m_DhcpTimeout"].GetUInt16(m_DhcpTimeout);
            }

            return true;
        }

        public override bool ExportPortSetting(SelnoviaDataNode node)
        {
            node["m_EthID"].Text = m_EthID.ToString();
            node["m_EnableDns"].Text = m_EnableDns.ToString();
            for (int i = 0; i < MAX_DNS_SERVER; i++)
            {
                node["m_Dns" + i.ToString()].Text = m_Dns[i].ToString();
            }
            if (MessageVersion < ConfigVersion.VER_SET_DHCP_MSG_v_265)
            {
                node["m_DhcpTimeout"].Text = m_DhcpTimeout.ToString();
            }

            return true;
        }

        public override bool ImportPortSetting(SelnoviaDataNode node)
        {
            m_EthID = node["m_EthID"].GetUInt16(m_EthID);
            m_EnableDns = node["m_EnableDns"].GetUInt32(m_EnableDns);
            for (int i = 0; i < MAX_DNS_SERVER; i++)
            {
                m_Dns[i] = node["m_Dns" + i.ToString()].GetIPAddress(m_Dns[i]);
            }
            if (MessageVersion < ConfigVersion.VER_SET_DHCP_MSG_v_265)
            {
                m_DhcpTimeout = node["m_DhcpTimeout"].GetUInt16(m_DhcpTimeout);
            }
            // Imported values count as user changes, so the object is marked dirty.
            m_IsDirty = true;

            return true;
        }

        public override bool ExportDeviceSetting(SelnoviaDataNode node)
        {
            // Keys use the 1-based port number, so m_EthID must already be set; for port 0 the
            // keys are eth1dnsen, eth1dns1 and eth1dns2.
            string prefix = "eth" + (m_EthID + 1).ToString();
            string nodeName = prefix + "dnsen";
            node[nodeName].Text = m_EnableDns.ToString();
            for (int i = 0; i < MAX_DNS_SERVER; i++)
            {
                nodeName = prefix + "dns" + (i + 1).ToString();
                node[nodeName].Text = m_Dns[i].ToString();
            }
            if (MessageVersion < ConfigVersion.VER_SET_DHCP_MSG_v_265)
            {
                // The port number appears twice in this key, so port 0 gives eth1dhcpto1.
                nodeName = prefix + "dhcpto" + (m_EthID + 1).ToString();
                node[nodeName].Text = m_DhcpTimeout.ToString();
            }

            return true;
        }

        public override bool ImportDeviceSetting(SelnoviaDataNode node)
        {
            string prefix = "eth" + (m_EthID + 1).ToString();
            string nodeName = prefix + "dnsen";
            // Unlike the other fields, the enable flag is read with 0 rather than the current
            // value as the argument.
            m_EnableDns = node[nodeName].GetUInt32(0);
            for (int i = 0; i < MAX_DNS_SERVER; i++)
            {
                nodeName = prefix + "dns" + (i + 1).ToString();
                m_Dns[i] = node[nodeName].GetIPAddress(m_Dns[i]);
            }
            if (MessageVersion < ConfigVersion.VER_SET_DHCP_MSG_v_265)
            {
                nodeName = prefix + "dhcpto" + (m_EthID + 1).ToString();
                m_DhcpTimeout = node[nodeName].GetUInt16(m_DhcpTimeout);
            }
            m_IsDirty = true;

            return true;
        }
    }
}
