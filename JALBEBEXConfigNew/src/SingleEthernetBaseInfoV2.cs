/*
 * Represents one Ethernet interface's addressing: MAC, IP text, subnet mask, gateway, DHCP timeout
 * and address-retrieval mode. Property setters mark the object dirty only when the value actually
 * changes. GetUpdateDataBlob appends one fixed-layout record to a cursor shared with its caller
 * and back-patches the record's first field with the cursor position after it. ParseDataBlob reads
 * the same layout, checks the interface index and returns that stored position. Separate save/load
 * methods use field-named keys, while device-setting export and import use keys numbered from 1.
 */
#region Using directives

using System;
using System.Text;
using JALBEBEXConfigBase;
using SelbeVex;
using System.Net;
using System.Data;

#endregion

namespace JALBEBEXConfigNew
{
    public class SingleEthernetBaseInfoV2 : ConfigDataBase
    {
        /// <summary>
        /// Width of the IP text field on the wire. Writing and reading both use this many bytes.
        /// </summary>
        private static readonly int MAX_IPLEN = 128;
        /// <summary>
        /// The cursor position just after this record, written into the record's first field.
        /// ParseDataBlob returns it so the caller can seek to the next record.
        /// </summary>
        private UInt16 m_NextEth;
        private UInt16 m_EthID;
        private MACAddress m_MACAddress = new MACAddress();

        /// <summary>
        /// Holds an EthernetIpRetrieveModes value as a single wire byte.
        /// </summary>
        private Byte m_DHCPFlag;
		private string m_RemoteAddr = string.Empty;
        private IPAddress m_SubnetMask = new IPAddress(0);
        private IPAddress m_Gateway = new IPAddress(0);
        private UInt16 m_DHCPtimeout = 30;

        public SingleEthernetBaseInfoV2()
        {
        }
        public UInt16 EthID
        {
            get
            {
                return m_EthID;
            }
        }
        public MACAddress MAC
        {
            get
            {
                return m_MACAddress;
            }
            set
            {
                // Compared by string form, so an equal-looking MAC leaves the dirty flag
                // untouched.
                if (0 != m_MACAddress.ToString().CompareTo(value.ToString()))
                {
                    m_MACAddress = value;
                    m_IsDirty = true;
                }
            }

        }
        public string RemoteAddr
        {
            get
            {
                return m_RemoteAddr;
            }
            set
            {
                // Empty strings are ignored, so this setter cannot clear the address.
                if (value.Length != 0 && false == m_RemoteAddr.Equals(value))
                {
                    m_RemoteAddr = value;
                    m_IsDirty = true;
                }
            }
        }
        public IPAddress SubnetMask
        {
            get
            {
                return m_SubnetMask;
            }
            set
            {
                if (false == m_SubnetMask.Equals(value))
                {
                    m_SubnetMask = value;
                    m_IsDirty = true;
                }
            }
        }
        public IPAddress Gateway
        {
            get
            {
                return m_Gateway;
            }
            set
            {
                if (false == m_Gateway.Equals(value))
                {
                    m_Gateway = value;
                    m_IsDirty = true;
                }
            }
        }
        public UInt16 DHCPtimeout
        {
            get
            {
                return m_DHCPtimeout;
            }
            set
            {
                if (value != m_DHCPtimeout)
                {
                    m_DHCPtimeout = value;
                    m_IsDirty = true;
                }
            }
        }

        public EthernetIpRetrieveModes Mode
        {
            get
            {
                // Cast without range check, so byte values outside the enum pass through.
                // ExportDeviceSetting maps such values to "none".
                return (EthernetIpRetrieveModes)m_DHCPFlag;
            }
            set
            {
                if (m_DHCPFlag != (byte)value)
                {
                    m_DHCPFlag = (byte)value;
                    m_IsDirty = true;
                }
            }
        }

        /// <summary>
        /// True only when both halves of the node ID match.
        /// </summary>
        public bool CompareTo(UInt32 nodeIdHigh, UInt32 nodeIdLow)
        {
            if (m_MACAddress.NodeIdHigh == nodeIdHigh && m_MACAddress.NodeIdLow == nodeIdLow)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Layout: next-offset (2), EthID (2), MAC, two zero flag bytes, IP text in MAX_IPLEN
        /// bytes, mask, gateway, timeout (2), mode byte, one zero reserved byte. After writing, the
        /// end position becomes m_NextEth and is written back at the record start. The cursor is
        /// then restored to the end. Example: a record starting at 100 and ending at 260 stores 260
        /// at offset 100 and returns 260.
        /// </summary>
        public int GetUpdateDataBlob(SelfMarshalledStruct dataStruct)
        {
            int index = dataStruct.Current;
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_NextEth));
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_EthID));
            dataStruct.Serialize(m_MACAddress);
            Byte[] flag = new Byte[2];
            dataStruct.Serialize(flag);

            Byte[] ipString = System.Text.Encoding.ASCII.GetBytes(m_RemoteAddr);
            // The IP text takes up MAX_IPLEN bytes, matching the fixed 128-byte read in
            // ParseDataBlob.
            dataStruct.Serialize(ipString, 0, MAX_IPLEN);
            dataStruct.Serialize(m_SubnetMask);
            dataStruct.Serialize(m_Gateway);
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_DHCPtimeout));
            dataStruct.Serialize(m_DHCPFlag);
            Byte reserved = 0;
            dataStruct.Serialize(reserved);
            int currentIndex = dataStruct.Current;
            dataStruct.Seek(index);
            m_NextEth = (UInt16)(currentIndex);
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_NextEth));
            dataStruct.Seek(currentIndex);
            return dataStruct.Current;
        }
        /// <summary>
        /// The caller owns the cursor. The base parse runs over the whole data, but only for its
        /// side effects, since its result is ignored. A record whose EthID differs from the
        /// expected index throws. The return value is the stored next-record position, not a byte
        /// count.
        /// </summary>
        public int ParseDataBlob(int index, SelfMarshalledStruct dataStruct, byte[] data)
        {
            base.ParseDataBlob(data, 0);
            m_NextEth = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_NextEth));
            m_EthID = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_EthID));
            if (m_EthID != index)
            {
                throw new Exception("Ethernet index is not match");
            }
            m_MACAddress = dataStruct.Deserilize(m_MACAddress);
            Byte[] flag = new Byte[2];
            dataStruct.Deserilize(flag);
            Byte[] ipString = new Byte[MAX_IPLEN];
            char[] nullChar = { (char)0 };
            ipString = dataStruct.Deserilize(ipString);
            // Trim strips the NUL padding from both ends of the fixed-width field.
            m_RemoteAddr = System.Text.Encoding.ASCII.GetString(ipString).Trim(nullChar);
            m_SubnetMask = dataStruct.Deserilize(m_SubnetMask);
            IPAddress igw = dataStruct.Deserilize(m_Gateway);
            // An all-ones gateway from the device is not stored, so the previously held gateway
            // stays.
            if (igw.ToString() != "255.255.255.255")
            {
                m_Gateway = igw;
            }
            m_DHCPtimeout = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_DHCPtimeout));
            m_DHCPFlag = dataStruct.Deserilize(m_DHCPFlag);
            Byte reserved = 0;
            reserved = dataStruct.Deserilize(reserved);
            return m_NextEth;
        }

        #region 导入导出配置文件部分
        /// <summary>
        /// Keys are the field names, which LoadDataFromNode reads back, so both must change
        /// together.
        /// </summary>
        public override bool SaveDataToNode(SelnoviaDataNode node)
        {
            node["m_MACAddress"].Text = m_MACAddress.ToString();
            node["m_RemoteAddr"].Text = m_RemoteAddr;
            node["m_SubnetMask"].Text = m_SubnetMask.ToString();
            node["m_Gateway"].Text = m_Gateway.ToString();
            node["m_DHCPtimeout"].Text = m_DHCPtimeout.ToString();
            node["m_DHCPFlag"].Text = m_DHCPFlag.ToString();
            return true;
        }

        /// <summary>
        /// Current values serve as fallbacks, so missing keys leave fields as they were.
        /// </summary>
        public override bool LoadDataFromNode(SelnoviaDataNode node)
        {
            m_MACAddress = node["m_MACAddress"].GetMACAddress(m_MACAddress);
            m_RemoteAddr = node["m_RemoteAddr"].GetString(m_RemoteAddr);
            m_SubnetMask = node["m_SubnetMask"].GetIPAddress(m_SubnetMask);
            m_Gateway = node["m_Gateway"].GetIPAddress(m_Gateway);
            m_DHCPtimeout = node["m_DHCPtimeout"].GetUInt16(m_DHCPtimeout);
            m_DHCPFlag = node["m_DHCPFlag"].GetByte(m_DHCPFlag);
            return true;
        }
        #endregion

        public override bool ExportDeviceSetting(SelnoviaDataNode node)
        {
            string ethCount = (m_EthID + 1).ToString();
            node["ip" + ethCount].Text = m_RemoteAddr.ToString();
            if (IPAddress.Any.Equals(m_SubnetMask) || IPAddress.IPv6Any.Equals(m_SubnetMask))
            {
                node["subnet" + ethCount].Text = string.Empty;
            }
            else
            {
                node["subnet" + ethCount].Text = m_SubnetMask.ToString();
            }
            if (IPAddress.Any.Equals(m_Gateway) || IPAddress.IPv6Any.Equals(m_Gateway))
            {
                node["gw" + ethCount].Text = string.Empty;
            }
            else
            {
                node["gw" + ethCount].Text = m_Gateway.ToString();
            }
            node["eth" + ethCount + "dhcptimeout"].Text = m_DHCPtimeout.ToString();
            string temp = "dhcp" + ethCount;
            switch ((EthernetIpRetrieveModes)m_DHCPFlag)
            {
                case EthernetIpRetrieveModes.Dhcp:
                    node[temp].Text = "dhcpcd";
                    break;
                case EthernetIpRetrieveModes.Bootp:
                    node[temp].Text = "bootpc";
                    break;
                case EthernetIpRetrieveModes.All:
                    node[temp].Text = "all";
                    break;
                case EthernetIpRetrieveModes.StaticIp:
                default:
                    node[temp].Text = "none";
                    break;
            }
            return true;
        }
        public override bool ImportDeviceSetting(SelnoviaDataNode node)
        {
            string ethCount = (m_EthID + 1).ToString();
            m_RemoteAddr = node["ip" + ethCount].GetString(m_RemoteAddr);
            // Null or empty text becomes IPAddress.Any, undoing the empty-string form used on
            // export.
            if ( ( node["subnet" + ethCount].Text == null) || ( node["subnet" + ethCount].Text == string.Empty))
            {
                m_SubnetMask = IPAddress.Any;
            }
            else
            {
                m_SubnetMask = node["subnet" + ethCount].GetIPAddress(m_SubnetMask);
            }
            if ((node["gw" + ethCount].Text == null) || (node["gw" + ethCount].Text == string.Empty))
            {
                m_Gateway = IPAddress.Any;
            }
            else
            {
                m_Gateway = node["gw" + ethCount].GetIPAddress(m_Gateway);
            }
            m_DHCPtimeout = node["eth" + ethCount + "dhcptimeout"].GetUInt16(m_DHCPtimeout);
            string temp = "dhcp" + ethCount;
            // A missing entry defaults to "none", which gives 0. Any unrecognized string leaves
            // m_DHCPFlag as it was. Literal byte codes are stored here, while export switches on
            // enum members.
            string dhcpflag = node[temp].GetString("none");
            if (dhcpflag == "dhcpcd")
            {
                m_DHCPFlag = (byte)0x01;
            }
            else if (dhcpflag == "bootpc")
            {
                m_DHCPFlag = (byte)0x02;
            }
            else if (dhcpflag == "all")
            {
                m_DHCPFlag = (byte)0x03;
            }
            else if (dhcpflag == "none")
            {
                m_DHCPFlag = (byte)0x00;
            }
            // Marked dirty unconditionally, even if nothing changed.
            m_IsDirty = true;
            return true;
        }
    }
}
