/*
 * Reads and writes a device's version-1.0 system information. ParseDataBlob takes the firmware and
 * hardware versions, the MAC address, and a name and description located through a table of
 * length/offset pairs. GetUpdateDataBlob builds the reverse: it writes a table of padded lengths
 * with placeholder offsets, then the strings, then goes back and patches in the real offsets. The
 * big-endian flag given to the constructor decides whether that table is byte-swapped during
 * parsing. Save and load copy the parsed values to and from a settings node.
 */
using System;

using SelbeVex;
using JALBEBEXConfigBase;

namespace JALBEBEXConfigOld
{
    /// <summary>
    /// The System Information respnonse define for version 1.0
    /// </summary>
    public class SysInfoV1 : ConfigDataBase
    {
        /// <summary>
        /// When true, ParseDataBlob uses the name and description lengths and offsets as read,
        /// without ntoh.
        /// </summary>
        bool m_BigEndian = false;
        ushort m_FWMajorVersion;
        ushort m_FWMinorVersion;
        ushort m_HWVersion;
        MACAddress m_MACAddress = new MACAddress();
        string m_Name = string.Empty;
        string m_Desc = string.Empty;
        string m_UserID = string.Empty; 
        public SysInfoV1(bool bigEndian)
            : base()
        {
            m_BigEndian = bigEndian;
            MessageVersion = 0x100;
        }
        public UInt16 wFWVMajor { get { return m_FWMajorVersion; } }

        public UInt16 wFWVMinor { get { return m_FWMinorVersion; } }

        public UInt16 wHWVersion { get { return m_HWVersion; } }

        public MACAddress MAC { get { return m_MACAddress; } set { m_MACAddress = value; m_IsDirty = true; } }

        public string Name { get { return m_Name; } set { m_Name = value; m_IsDirty = true; } }

        public string Description { get { return m_Desc; } set { m_Desc = value; m_IsDirty = true; } }

        /// <summary>
        /// The Query System Info cmomand no need authentication
        /// </summary>
        public override COMMANDID QueryCommandID
        {
            get { return COMMANDID.DEVICEQUERY; }
        }

        /// <summary>
        /// The update system info command need authentication
        /// </summary>
        public override COMMANDID UpdateCommandID
        {
            get { return COMMANDID.SETSYSYCONFV1; }
        }
        public bool CompareTo(UInt32 nodeIdHigh, UInt32 nodeIdLow)
        {
            // Matches only when both halves of the MAC node ID equal the arguments.
            if (m_MACAddress.NodeIdHigh == nodeIdHigh && nodeIdLow == m_MACAddress.NodeIdLow)
            {
                return true;
            }
            return false;
        }
        public override int GetUpdateDataBlob(byte[] dataBuffer, byte[] hashedPassword)
        {
            try
            {
                // Cursor positions count from HEADER_SIZE, which is why DataLength adds it back.
                SelfMarshalledStruct dataStruct = new SelfMarshalledStruct(dataBuffer, HEADER_SIZE);

     
                dataStruct.Seek(0);
                //Name
                int NamePaddingLen = (4 - m_Name.Length % 4) % 4;
                dataStruct.Serialize(SelnoviaNetUtil.hton(m_Name.Length + NamePaddingLen));
                // Remembers where the name's offset goes. The 0 written now is replaced once the
                // strings' positions are known.
                int NameOffsetPos = dataStruct.Current;
                int NameOffsetValue = 0;
                dataStruct.Serialize(SelnoviaNetUtil.hton(NameOffsetValue));
                // the device takes no empty description: a blank goes out, the value kept stays empty
                string desc = (m_Desc.Length == 0) ? " " : m_Desc;
                int DescPaddingLen = (4 - desc.Length % 4) % 4;
                dataStruct.Serialize(SelnoviaNetUtil.hton(desc.Length + DescPaddingLen));
                int DescOffsetPos = dataStruct.Current;
                int DescOffsetValue = 0;
                dataStruct.Serialize(SelnoviaNetUtil.hton(DescOffsetValue));

                int UserPaddingLen = (4 - m_UserID.Length % 4) % 4;
                dataStruct.Serialize(SelnoviaNetUtil.hton(m_UserID.Length + UserPaddingLen));
                int UserOffsetPos = dataStruct.Current;
                int UserOffsetValue = 0;
                dataStruct.Serialize(SelnoviaNetUtil.hton(UserOffsetValue));

                // Offsets count from the end of the length/offset table. The name starts at 0, the
                // description follows the name and its padding, and the user ID follows the
                // description.
                int CurrEndPoint = dataStruct.Current;
                NameOffsetValue = dataStruct.Current - CurrEndPoint;
                dataStruct.Serialize(m_Name);
                dataStruct.Serialize(new byte[NamePaddingLen]);

                DescOffsetValue = dataStruct.Current - CurrEndPoint;
                dataStruct.Serialize(desc);
                dataStruct.Serialize(new byte[DescPaddingLen]);

                UserOffsetValue = dataStruct.Current - CurrEndPoint;
                dataStruct.Serialize(m_UserID);
                dataStruct.Serialize(new byte[UserPaddingLen]);
                // DataLength covers header plus body, while ExtraDataLength covers the body only.
                // ExtraDataLength is set before the base call below.
                int DataLength = dataStruct.Current + HEADER_SIZE;
                ExtraDataLength = (ushort)dataStruct.Current;

                // Back-patches the three offsets, each at the position remembered while writing
                // the table.
                dataStruct.Seek(NameOffsetPos);
                dataStruct.Serialize(SelnoviaNetUtil.hton(NameOffsetValue));

                dataStruct.Seek(DescOffsetPos);
                dataStruct.Serialize(SelnoviaNetUtil.hton(DescOffsetValue));

                dataStruct.Seek(UserOffsetPos);
                dataStruct.Serialize(SelnoviaNetUtil.hton(UserOffsetValue));
                // Called last, after the body and ExtraDataLength are complete.
                base.GetUpdateDataBlob(dataBuffer, hashedPassword);

                return DataLength;
            }
            catch (IndexOutOfRangeException e)
            {
                // An index past the buffer's end is logged and reported as -1 instead of a length.
                SelnoviaLog.WriteLog(MsgLevel.Error, e.Message, ToString());
                return -1;
            }
        }

        /// <summary>
        /// Parse Blob from the response content
        /// </summary>
        /// <param name="data">Response content</param>
        /// <param name="offset">Response content offset</param>
        /// <returns>Structure length</returns>
        public override int ParseDataBlob(byte[] data, int offset)
        {
            try
            {
                SelfMarshalledStruct dataStruct = new SelfMarshalledStruct(data, 0);
                // Starts reading at the position returned by the base parse.
                dataStruct.Seek(base.ParseDataBlob(data, 0));

                m_FWMajorVersion = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_FWMajorVersion));
                m_FWMinorVersion = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_FWMinorVersion));
                m_HWVersion = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_HWVersion));

                UInt16 DeviceID = 0; // unused, peviously unref for device id
                // Read only to advance the cursor; the value is not kept.
                DeviceID = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(DeviceID));

                m_MACAddress = dataStruct.Deserilize(m_MACAddress);

                UInt16 dwIpAddr = 0;
                // A 16-bit field read and discarded to move past it.
                dataStruct.Deserilize(dwIpAddr);
                int NameLength = 0;
                if (m_BigEndian)
                {
                    NameLength =dataStruct.Deserilize(NameLength);
                }
                else
                {
                    NameLength = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(NameLength));
                }

                
                int NameOffset = 0;
                if (m_BigEndian)
                {
                    NameOffset = dataStruct.Deserilize(NameOffset);
                }
                else
                {
                    NameOffset = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(NameOffset));
                }
                // A name offset outside 0..1500 is treated as 0, so the name is then read from the
                // start of the string area.
                if (NameOffset > 1500 || NameOffset < 0)
                {
                    NameOffset = 0;
                }

                int DescLength = 0;
                if (m_BigEndian)
                {
                    DescLength = dataStruct.Deserilize(DescLength);
                }
                else
                {
                    DescLength = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(DescLength));
                }
                int DescOffset=0;
                if (m_BigEndian)
                {
                    DescOffset = dataStruct.Deserilize(DescOffset);
                }
                else
                {
                    DescOffset = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(DescOffset));
                }

                // String offsets are added to this position, which is just past the length/offset
                // table.
                int OriOffset = dataStruct.Current;
                // A zero length leaves the previous name unchanged; the description below works
                // the same way.
                if (NameLength > 0)
                {
                    dataStruct.Seek(OriOffset + NameOffset);
                    m_Name = dataStruct.Deserilize(m_Name, NameLength);
                }
                if (DescLength > 0)
                {
                    dataStruct.Seek(OriOffset + DescOffset);
                    m_Desc = dataStruct.Deserilize(m_Desc, DescLength);
                }
                
                OnDataUpdated(this);
                // Returns the cursor after the last string read, or after the table if both
                // lengths are 0.
                return dataStruct.Current;
            }
            catch (IndexOutOfRangeException e)
            {
                SelnoviaLog.WriteLog(MsgLevel.Error, e.Message, ToString());
                return -1;
            }
        }

        /// <summary>
        /// Export the data blob to a node for future save
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public override bool SaveDataToNode(SelnoviaDataNode node)
        {
            // Writes the versions, MAC and strings as text; the user ID is not saved.
            node["m_FWMajorVersion"].Text = m_FWMajorVersion.ToString();
            node["m_FWMinorVersion"].Text = m_FWMinorVersion.ToString();
            node["m_HWVersion"].Text = m_HWVersion.ToString();
            node["m_MACAddress"].Text = m_MACAddress.ToString();
            node["m_Name"].Text = m_Name;
            node["m_Desc"].Text = m_Desc;
            return true;
        }

        /// <summary>
        /// Import data blob from a node from proviously save
        /// </summary>
        /// <param name="node">The node contains configuration data</param>
        /// <returns>if success, return true</returns>
        public override bool LoadDataFromNode(SelnoviaDataNode node)
        {
            // If a read fails partway, fields loaded before it keep their new values. Unlike the
            // port import, this method does not set m_IsDirty.
            try
            {
                m_FWMajorVersion = node["m_FWMajorVersion"].GetUInt16(0);
                m_FWMinorVersion = node["m_FWMinorVersion"].GetUInt16(0);
                m_HWVersion = node["m_HWVersion"].GetUInt16(0);
                m_MACAddress = node["m_MACAddress"].GetMACAddress(new MACAddress());
                m_Name = node["m_Name"].Text;
                m_Desc = node["m_Desc"].Text;
                return true ;
            }
            catch (Exception e)
            {
                SelnoviaLog.WriteLog(MsgLevel.Error, e.Message, ToString());
                return false;
            }
        }
    }
}
