/*
 * Holds one port's VCOM settings and moves them between three forms: a binary descriptor in a
 * SelfMarshalledStruct, a node of named port settings, and a node of device settings keyed by a
 * "portN" prefix. ParseDataBlob reads the descriptor field by field in network byte order, and
 * GetUpdateDataBlob writes the same fields in the same order. In both, MessageVersion from the
 * base class decides which trailing groups of fields are present, so the two methods must keep
 * matching branches. Most setters, and both import methods, set m_IsDirty so the change can be
 * picked up later.
 */
using System;
using System.Collections.Generic;
using SelbeVex;
using JALBEBEXConfigBase;

namespace JALBEBEXConfigNew
{
    /*
     * Same as DRV::VCOM::SETTINGS
     * Reference file: drv_vcom_common_1.h
     */
    public class SinglePortVComInfoV2 : ConfigDataBase
    {
        // Packing Reference, DRV_VCOM.h:SINGLE_PORT_NET_PARAM
        const int MAX_PACK_ENDCHAR = 4; // DRV_VCOM.h:VCOM_ENDCHAR_SIZE

        // Constructor if version 2, Reference file: drv_vcom_common_2.h
        public SinglePortVComInfoV2()
            : base()
        {

        }

        #region Properties

        // 0x0010. The next port descriptor offset.
        ushort m_NextPort = 0x00;
        /// <summary>
        /// Assigning this marks the object dirty, but GetUpdateDataBlob replaces m_NextPort with
        /// the offset it computes, so a value set here does not reach the serialized blob.
        /// </summary>
        public ushort NextPort
        {
            set
            {
                m_NextPort = value;
                m_IsDirty = true;
            }
            get { return m_NextPort; }
        }
        // 0x0012. The port descriptor offset.
        ushort m_PortID = 0x00;
        /// <summary>
        /// Treated as a 0-based index: ParseDataBlob compares it with the caller's index, and the
        /// device-setting keys add one to it.
        /// </summary>
        public ushort PortID
        {
            set
            {
                m_PortID = value;
                m_IsDirty = true;
            }
            get { return m_PortID; }
        }
        // 0x0014. The timeout of client close the port.
        ushort m_HostIdleTimeout = 0x0000;
        public ushort HostIdleTimeout
        {
            set
            {
                m_HostIdleTimeout = value;
                m_IsDirty = true;
            }
            get { return m_HostIdleTimeout; }
        }
        // 0x0016. The waiting block time when read from serial port.
        ushort m_ResponseTimeout = 0x0000;
        public ushort ResponseTimeout
        {
            set
            {
                m_ResponseTimeout = value;
                m_IsDirty = true;
            }
            get { return m_ResponseTimeout; }
        }
        // 0x0018. The timeout of break detect.
        ushort m_FrameBreak = 0x0000;
        public ushort FrameBreak
        {
            set
            {
                m_FrameBreak = value;
                m_IsDirty = true;
            }
            get { return m_FrameBreak; }
        }
        // 0x001A. When enable disable host idle time out, and when host idle time out occurs, intput this flag to fill the vcom
        ushort m_DisableFlag = 0x0000;
        public ushort DisableFlag
        {
            set
            {
                m_DisableFlag = value;
                m_IsDirty = true;
            }
            get { return m_DisableFlag; }
        }
        ushort m_DelayTime = 0x0000;
        public ushort DelayTime
        {
            set
            {
                m_DelayTime = value;
                m_IsDirty = true;
            }
            get { return m_DelayTime; }
        }
         ushort m_DataBufferThreshold = 0x0000;
        public ushort DataBufferThresholde
        {
            set
            {
                m_DataBufferThreshold = value;
                m_IsDirty = true;
            }
            get { return m_DataBufferThreshold; }
        }
         ushort m_DataBufferTime = 0x0000;
        public ushort DataBufferTime
        {
            set
            {
                m_DataBufferTime = value;
                m_IsDirty = true;
            }
            get { return m_DataBufferTime; }
        }
         short m_RTL = 0x0000;
        public short RTL
        {
            set
            {
                m_RTL = value;
                m_IsDirty = true;
            }
            get { return m_RTL; }
        }
         short m_TTL = 0x0000;
        public short TTL
        {
            set
            {
                m_TTL = value;
                m_IsDirty = true;
            }
            get { return m_TTL; }
        }
         short m_FCL = 0x0000;
        public short FCL
        {
            set
            {
                m_FCL = value;
                m_IsDirty = true;
            }
            get { return m_FCL; }
        }
         short m_FCH = 0x0000;
        public short FCH
        {
            set
            {
                m_FCH = value;
                m_IsDirty = true;
            }
            get { return m_FCH; }
        }
         short m_FIFOWriteSize = 0x0000;
        public short FIFOWriteSize
        {
            set
            {
                m_FIFOWriteSize = value;
                m_IsDirty = true;
            }
            get { return m_FIFOWriteSize; }
        }
         ushort m_RTSStat = 0x0000;
        public ushort RTSStat
        {
            set
            {
                m_RTSStat = value;
                m_IsDirty = true;
            }
            get { return m_RTSStat; }
        }
         ushort m_DTRStat = 0x0000;
        public ushort DTRStat
        {
            set
            {
                m_DTRStat = value;
                m_IsDirty = true;
            }
            get { return m_DTRStat; }
        }

        /// <summary>
        /// Raw bit field behind PackMode and the three CanPackBy flags; it is serialized as is, so
        /// bits that no property names survive a parse and write round trip.
        /// </summary>
        ushort m_PackMode = 0x0000;
        /// <summary>
        /// Casts the raw value to PackStyles and back without checking it; unlike the other
        /// setters, this one leaves m_IsDirty unchanged.
        /// </summary>
        public PackStyles PackMode
        {
            set
            {
                m_PackMode = (ushort)value;
            }
            get { return (PackStyles)m_PackMode; }
        }
        public bool CanPackBySize
        {
            set
            {
                // Sets or clears only bit 0x0001; for example 0x000B with false gives 0x000B &
                // 0xFFFE = 0x000A, and the other bits are kept.
                if (value) m_PackMode |= 0x0001;
                else m_PackMode &= 0xFFFE; 
                m_IsDirty = true;
            }
            get
            {
                if ((m_PackMode & 0x0001) == 0x0001)
                    return true;
                else return false;
            }
        }
        public bool CanPackByInterval
        {
            set
            {
                // Bit 0x0002; for example 0x000B with false gives 0x000B & 0xFFFD = 0x0009.
                if (value) m_PackMode |= 0x0002;
                else m_PackMode &= 0xFFFD; 
                m_IsDirty = true;
            }
            get
            {
                if ((m_PackMode & 0x0002) == 0x0002)
                    return true;
                else return false;
            }
        }
        public bool CanPackByEndChar
        {
            set
            {
                // Bit 0x0008, skipping 0x0004, which none of these properties touches; 0x000B with
                // false gives 0x0003.
                if (value) m_PackMode |= 0x0008;
                else m_PackMode &= 0xFFF7; 
                m_IsDirty = true;
            }
            get
            {
                if ((m_PackMode & 0x0008) == 0x0008)
                    return true;
                else return false;
            }
        }

        /// <summary>
        /// m_Reserve16 fills the slot written only when MessageVersion is 0x0102 or higher but
        /// below 0x0103; m_Reserve32 is written four times, giving 16 zero bytes after the end
        /// chars.
        /// </summary>
        ushort m_Reserve16 = 0x0000;
        uint m_Reserve32 = 0x00000000;

        /// <summary>
        /// These defaults, 1024 and 1000, are the same fallbacks that ImportPortSetting passes for
        /// the two fields.
        /// </summary>
        ushort m_PackSize = 1024;
        /** The pack packet size (bytes).
         */
        public ushort PackSize
        {
            set
            {
                m_PackSize = value;
                m_IsDirty = true;
            }
            get { return m_PackSize; }
        }
        ushort m_PackInterval = 1000;
        /** The pack packet timeout (unit ms).
         */
        public ushort PackInterval
        {
            set
            {
                m_PackInterval = value;
                m_IsDirty = true;
            }
            get { return m_PackInterval; }
        }
        /// <summary>
        /// Sized by MAX_PACK_ENDCHAR; the serialize and parse loops index every slot from 0 to 3,
        /// but the import and export methods use only slot 0.
        /// </summary>
        byte[] m_PackEndChars = new byte[MAX_PACK_ENDCHAR];
        /** The pack packet end char options.
         *  Up to 4 chars can be as end char.
         */
        public byte[] PackChars
        {
            set {
                // Stores a clone, so later changes to the caller's array do not reach this object;
                // SetAs relies on this so the two objects never share the array.
                m_PackEndChars = value == null ? null : (byte[])value.Clone();
                m_IsDirty = true;
            }
            get{ return m_PackEndChars;}
        } 
        enum PackDisplayType : ushort
        {
            ASC = 0x01,
            HEX = 0x02,
        }
        /// <summary>
        /// Starts as HEX, so a new object reports IsPackDisplayASC as false.
        /// </summary>
        ushort m_PackDisplay = (ushort)PackDisplayType.HEX;
        public bool IsPackDisplayASC
        {
            set
            {
                if (value)
                    m_PackDisplay = (ushort)PackDisplayType.ASC;
                else
                    m_PackDisplay = (ushort)PackDisplayType.HEX;
                m_IsDirty = true;
            }
            get
            {
                // Only exactly 0x01 counts as ASC; any other stored value, such as 0 from an
                // imported default, reads as false.
                if (m_PackDisplay == (ushort)PackDisplayType.ASC)
                    return true;
                else return false;
            }
        }
        #endregion

        // Note: PortID taken an array index, so it is 0-based.
        public int GetUpdateDataBlob(SelfMarshalledStruct dataStruct)
        {
            // Remembers where this descriptor starts, so the NextPort slot at the front can be
            // rewritten once the descriptor's end is known.
            ushort dataStart = (ushort)dataStruct.Current;
            // 0x0010. The next port descriptor offset.
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_NextPort));
            // 0x0012. The port descriptor offset.
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_PortID));
            // 0x0014. The timeout of client close the port.
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_HostIdleTimeout));
            // 0x0016. The waiting block time when read from serial port.
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_ResponseTimeout));

            // The version gates are nested: below 0x0102 only the first four ushorts are written,
            // and each higher gate adds its group after those of the lower ones.
            if (MessageVersion >= 0x0102)
            {
                dataStruct.Serialize(SelnoviaNetUtil.hton(m_FrameBreak));
                dataStruct.Serialize(SelnoviaNetUtil.hton(m_DisableFlag));
                dataStruct.Serialize(SelnoviaNetUtil.hton(m_DelayTime));               
                // Versions from 0x0103 up write the buffer and FIFO fields instead of the 16-bit
                // reserved word in the else branch, so the layout changes at this version and does
                // not only grow.
                if (MessageVersion >= 0x0103)
                {
                    dataStruct.Serialize(SelnoviaNetUtil.hton(m_DataBufferThreshold));
                    dataStruct.Serialize(SelnoviaNetUtil.hton(m_DataBufferTime));
                    dataStruct.Serialize(SelnoviaNetUtil.hton(m_RTL));               
                    dataStruct.Serialize(SelnoviaNetUtil.hton(m_TTL));
                    dataStruct.Serialize(SelnoviaNetUtil.hton(m_FCL));
                    dataStruct.Serialize(SelnoviaNetUtil.hton(m_FCH));
                    dataStruct.Serialize(SelnoviaNetUtil.hton(m_FIFOWriteSize));
                    // The 0x0105 and 0x0107 checks are siblings, not nested, so a version of
                    // 0x0107 or higher runs both and writes RTS/DTR before the pack fields, while
                    // 0x0105 or 0x0106 writes only RTS/DTR.
                    if (MessageVersion >= 0x0105)
                    {
                        dataStruct.Serialize(SelnoviaNetUtil.hton(m_RTSStat));
                        dataStruct.Serialize(SelnoviaNetUtil.hton(m_DTRStat));  
                    }
                    if (MessageVersion >= 0x0107)
                    {
                        dataStruct.Serialize(SelnoviaNetUtil.hton(m_PackMode));
                        dataStruct.Serialize(SelnoviaNetUtil.hton(m_PackSize));
                        dataStruct.Serialize(SelnoviaNetUtil.hton(m_PackInterval));
                        dataStruct.Serialize(SelnoviaNetUtil.hton(m_PackDisplay));//2012.11.21 for Pack byte in Hexmodel
                        for (int i = 0; i < MAX_PACK_ENDCHAR; ++i)
                        {
                            // Each slot of m_PackEndChars is written, so the array must hold at
                            // least MAX_PACK_ENDCHAR bytes when this runs.
                            dataStruct.Serialize(SelnoviaNetUtil.hton(m_PackEndChars[i]));
                        }
                        // Up to 4 chars can be as end char.
                        // Reserved. 16 byte, always 0
                        for (int i = 0; i < MAX_PACK_ENDCHAR; ++i)
                            dataStruct.Serialize(SelnoviaNetUtil.hton(m_Reserve32));
                    }
                }
                else
                {
                    dataStruct.Serialize(SelnoviaNetUtil.hton(m_Reserve16));
                }
            }

            // Once all fields are written, Current is the end of this descriptor and becomes the
            // NextPort value; for version 0x0102 with dataStart 0x40, eight ushorts take 16 bytes,
            // so nextOffset is 0x50.
            ushort nextOffset = (ushort)dataStruct.Current;
            // Goes back to the first field to overwrite the NextPort written earlier, then moves
            // to the end so the next port's descriptor can follow.
            dataStruct.Seek(dataStart);
            // Also updates the in-memory field, so after a write NextPort equals the offset just
            // computed.
            m_NextPort = nextOffset;    // Already in host order
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_NextPort));
            dataStruct.Seek((int)nextOffset);

            // Returns the position after this descriptor, so the caller can serialize the next
            // port from there.
            return dataStruct.Current;
        }

        /// <summary>
        /// Reads the fields in the order GetUpdateDataBlob writes them and returns NextPort in host
        /// order so the caller can find the following descriptor; index is the port the caller
        /// expects at this position.
        /// </summary>
        public int ParseDataBlob(int index, SelfMarshalledStruct dataStruct, byte[] data)
        {
            // Check Struct, Common Part
            base.ParseDataBlob(data, 0);

            // 0x0010. The next port descriptor offset.
            m_NextPort = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_NextPort));
            // 0x0012. The port descriptor offset.
            m_PortID = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_PortID));
            // Stops parsing when the stored port ID does not match the expected 0-based index; the
            // fields read before the check have already been replaced.
            if (index != m_PortID) throw new Exception("PortID parse error");
            // 0x0014. The timeout of client close the port.
            m_HostIdleTimeout = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_HostIdleTimeout));
            // 0x0016. The waiting block time when read from serial port.
            m_ResponseTimeout = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_ResponseTimeout));

            // Uses the same version gates as GetUpdateDataBlob, so the reading position stays in
            // step with the writer for each version.
            if (MessageVersion >= 0x0102)
            {
                m_FrameBreak = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_FrameBreak));
                m_DisableFlag = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_DisableFlag));
                m_DelayTime = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_DelayTime));
                if (MessageVersion >= 0x0103)
                {
                    m_DataBufferThreshold = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_DataBufferThreshold));
                    m_DataBufferTime = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_DataBufferTime));
                    m_RTL = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_RTL));
                    m_TTL = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_TTL));
                    m_FCL = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_FCL));
                    m_FCH = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_FCH));
                    m_FIFOWriteSize = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_FIFOWriteSize));
                    if (MessageVersion >= 0x0105)
                    {
                        m_RTSStat = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_RTSStat));
                        m_DTRStat = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_DTRStat));  
                    }
                    if (MessageVersion >= 0x0107)
                    {
                        m_PackMode = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_PackMode));
                        m_PackSize = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_PackSize));
                        m_PackInterval = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_PackInterval));
                        //2012.11.21 for Pack byte in Hexmodel
                        m_PackDisplay = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_PackDisplay));
                        // Fills the existing array in place, so its length of MAX_PACK_ENDCHAR
                        // stays set.
                        for(int i=0;i<MAX_PACK_ENDCHAR;++i)
                            m_PackEndChars[i] = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_PackEndChars[i]));
                        // Up to 4 chars can be as end char.
                        // Reserved. 16 byte, always 0
                        uint reserved32 = 0x00000000;
		                // Reads past the 16 reserved bytes into a local that is thrown away, which
		                // keeps the position correct for anything that follows.
		                for(int i=0;i<MAX_PACK_ENDCHAR;++i) dataStruct.Deserilize(reserved32);
                    }
                }
                else
                {
                    // Reads the reserved word only for versions 0x0102 up to but not including
                    // 0x0103, matching the writer's else branch.
                    m_Reserve16 = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_Reserve16));
                }
            }

            return m_NextPort;  // Already, SelnoviaNetUtil.ntoh()
        }

        /// <summary>
        /// Copies the editable settings from e through the property setters, which mark this object
        /// dirty, and leaves PortID and NextPort alone so the copy keeps its own place in the
        /// descriptor chain; it always returns true.
        /// </summary>
        public bool SetAs(SinglePortVComInfoV2 e)
        {
            // To set, PortID, and NextPort should NOT be modified
            HostIdleTimeout = e.HostIdleTimeout;
            ResponseTimeout = e.ResponseTimeout;
            FrameBreak = e.FrameBreak;
            DisableFlag = e.DisableFlag;
            DelayTime = e.DelayTime;
            DataBufferThresholde = e.DataBufferThresholde;
            DataBufferTime =e.DataBufferTime;
            RTL = e.RTL;
            TTL = e.TTL;
            FCL = e.FCL;
            FCH = e.FCH;
            FIFOWriteSize = e.FIFOWriteSize;
            RTSStat = e.RTSStat;
            DTRStat = e.DTRStat;
            // PackMode brings all of e's pack bits over at once, so the CanPackBy flags need no
            // separate copy.
            PackMode = e.PackMode;
            IsPackDisplayASC = e.IsPackDisplayASC; 
            PackSize = e.PackSize;
            PackInterval = e.PackInterval;
            // The getter returns e's array and the setter clones it, so the two objects end up
            // with separate copies.
            PackChars = e.PackChars;
            return true;
        }

        #region Port and Device settings

        /*
         * Option List
         * HostIdleTimeout
         * ResponseTimeout
         * FrameBreak
         * DisableFlag
         * DelayTime
         * DataBufferThresholde
         * DataBufferTime
         * RTL
         * TTL
         * FCL
         * FCH
         * FIFOWriteSize
         * RTSStat
         * DTRStat
         * PackMode
         * PackSize
         * PackInterval
         * PackChars
         */
        public override bool ExportPortSetting(SelnoviaDataNode node)
        {
            // Keys are the field names; this must match the key set read by ImportPortSetting.
            node["m_HostIdleTimeout"].Text = m_HostIdleTimeout.ToString();
            node["m_ResponseTimeout"].Text = m_ResponseTimeout.ToString();
            node["m_FrameBreak"].Text = m_FrameBreak.ToString();
            node["m_DisableFlag"].Text = m_DisableFlag.ToString();
            node["m_DelayTime"].Text = m_DelayTime.ToString();
            node["m_DataBufferThreshold"].Text = m_DataBufferThreshold.ToString();
            node["m_DataBufferTime"].Text = m_DataBufferTime.ToString();
            node["m_RTL"].Text = m_RTL.ToString();
            node["m_TTL"].Text = m_TTL.ToString();
            node["m_FCL"].Text = m_FCL.ToString();
            node["m_FCH"].Text = m_FCH.ToString();
            node["m_FIFOWriteSize"].Text = m_FIFOWriteSize.ToString();

            node["m_RTSStat"].Text = m_RTSStat.ToString();
            node["m_DTRStat"].Text = m_DTRStat.ToString();

            node["m_PackMode"].Text = m_PackMode.ToString();
            node["m_PackSize"].Text = m_PackSize.ToString();
            node["m_PackInterval"].Text = m_PackInterval.ToString();
            // Only the first end char is exported, so slots 1 to 3 are lost in an export and
            // import round trip.
            node["m_PackEndChars"].Text = m_PackEndChars[0].ToString();
            node["m_PackDisplay"].Text = m_PackDisplay.ToString();

            return true;
        }

        public override bool ImportPortSetting(SelnoviaDataNode node)
        {
            // Writes straight to the fields and skips the setters, then sets m_IsDirty once at the
            // end; the argument to each Get call is the value used as the fallback.
            this.m_HostIdleTimeout = node["m_HostIdleTimeout"].GetUInt16(0);
            this.m_ResponseTimeout = node["m_ResponseTimeout"].GetUInt16(0);
            this.m_FrameBreak = node["m_FrameBreak"].GetUInt16(0);
            this.m_DisableFlag = node["m_DisableFlag"].GetUInt16(0);
            this.m_DelayTime = node["m_DelayTime"].GetUInt16(0);
            this.m_DataBufferThreshold = node["m_DataBufferThreshold"].GetUInt16(0);
            this.m_DataBufferTime = node["m_DataBufferTime"].GetUInt16(0);
            this.m_RTL = node["m_RTL"].GetInt16(0);
            this.m_TTL = node["m_TTL"].GetInt16(0);
            this.m_FCL = node["m_FCL"].GetInt16(0);
            this.m_FCH = node["m_FCH"].GetInt16(0);
            this.m_FIFOWriteSize = node["m_FIFOWriteSize"].GetInt16(0);

            this.m_RTSStat = node["m_RTSStat"].GetUInt16(0);
            this.m_DTRStat = node["m_DTRStat"].GetUInt16(0);

            // Falls back to 1024 and 1000 for size and interval, the same as the field
            // initializers, and to 0x0000 for pack mode and display, which reads as not ASC.
            this.m_PackMode = node["m_PackMode"].GetUInt16(0x0000);
            this.m_PackSize = node["m_PackSize"].GetUInt16(1024);
            this.m_PackInterval = node["m_PackInterval"].GetUInt16(1000);
            // Replaces only slot 0 and leaves the other end chars as they were.
            this.m_PackEndChars[0] = node["m_PackEndChars"].GetByte(0x00);
            this.m_PackDisplay = node["m_PackDisplay"].GetUInt16(0x0000);

            this.m_IsDirty = true;
            return true;
        }

        public override bool ExportDeviceSetting(SelnoviaDataNode node)
        {
            // Turns the 0-based PortID into a 1-based key prefix: PortID 0 gives "port1", so the
            // first key here is "port1hostto".
            string xname = "port" + (this.m_PortID + 1);

            node[xname + "hostto"].Text = m_HostIdleTimeout.ToString();
            node[xname + "vcomrspto"].Text = m_ResponseTimeout.ToString();
            node[xname + "vcombrkto"].Text = m_FrameBreak.ToString();
            node[xname + "vcomflag"].Text = m_DisableFlag.ToString();
            node[xname + "vcomdelaytm"].Text = m_DelayTime.ToString();
            node[xname + "databufthreshold"].Text = m_DataBufferThreshold.ToString();
            // The data buffer time is stored under the key "timeout" and not under a name built
            // from the field.
            node[xname + "timeout"].Text = m_DataBufferTime.ToString();
            node[xname + "rtl"].Text = m_RTL.ToString();
            node[xname + "ttl"].Text = m_TTL.ToString();
            node[xname + "fcl"].Text = m_FCL.ToString();
            node[xname + "fch"].Text = m_FCH.ToString();
            node[xname + "FIFOWriteSize"].Text = m_FIFOWriteSize.ToString();

            node[xname + "RTSStat"].Text = m_RTSStat.ToString();
            node[xname + "DTRStat"].Text = m_DTRStat.ToString();

            node[xname + "vcompackstat"].Text = m_PackMode.ToString();
            node[xname + "vcompacksize"].Text = m_PackSize.ToString();
            node[xname + "vcompacktime"].Text = m_PackInterval.ToString();
            node[xname + "vcompackchar"].Text = m_PackEndChars[0].ToString();
            node[xname + "vcomstrformat"].Text = m_PackDisplay.ToString();

            return true;
        }

        /// <summary>
        /// Each value replaces its field only when the text parses into the field's type; a missing
        /// or invalid entry leaves the current value as it is.
        /// </summary>
        public override bool ImportDeviceSetting(SelnoviaDataNode node)
        {
            // Must build the prefix the same way ExportDeviceSetting does, so PortID has to be set
            // before importing.
            string xname = "port" + (this.m_PortID + 1);

            ushort u16;

            if (ushort.TryParse(node[xname + "hostto"].Text, out u16))
            {
                m_HostIdleTimeout = u16;
            }

            if (ushort.TryParse(node[xname + "vcomrspto"].Text, out u16))
            {
                m_ResponseTimeout = u16;
            }

            if (ushort.TryParse(node[xname + "vcombrkto"].Text, out u16))
            {
                m_FrameBreak = u16;
            }

            if (ushort.TryParse(node[xname + "vcomflag"].Text, out u16))
            {
                m_DisableFlag = u16;
            }

            if (ushort.TryParse(node[xname + "vcomdelaytm"].Text, out u16))
            {
                m_DelayTime = u16;
            }

            if (ushort.TryParse(node[xname + "databufthreshold"].Text, out u16))
            {
                m_DataBufferThreshold = u16;
            }
            if (ushort.TryParse(node[xname + "timeout"].Text, out u16))
            {
                m_DataBufferTime = u16;
            }
            // These signed fields are parsed as short, so text such as "-5" is accepted.
            short s16;
            if (short.TryParse(node[xname + "rtl"].Text, out s16))
            {
                m_RTL = s16;
            }

            if (short.TryParse(node[xname + "ttl"].Text, out s16))
            {
                m_TTL = s16;
            }

            if (short.TryParse(node[xname + "fcl"].Text, out s16))
            {
                m_FCL = s16;
            }

            if (short.TryParse(node[xname + "fch"].Text, out s16))
            {
                m_FCH = s16;
            }

            if (short.TryParse(node[xname + "FIFOWriteSize"].Text, out s16))
            {
                m_FIFOWriteSize = s16;
            }
            // Parsed as a signed 16-bit value and cast to ushort: "-1" becomes 0xFFFF, and text
            // above 32767 fails to parse, so the old value stays.
            if (Int16.TryParse(node[xname + "RTSStat"].Text, out s16))
            {
                m_RTSStat = (ushort)s16;
            }

            if (Int16.TryParse(node[xname + "DTRStat"].Text, out s16))
            {
                m_DTRStat = (ushort)s16;
            }

            if (ushort.TryParse(node[xname + "vcompackstat"].Text, out u16))
            {
                m_PackMode = u16;
            }

            if (ushort.TryParse(node[xname + "vcompacksize"].Text, out u16))
            {
                m_PackSize = u16;
            }

            if (ushort.TryParse(node[xname + "vcompacktime"].Text, out u16))
            {
                m_PackInterval = u16;
            }
            // Unlike the fields above, this slot is assigned without a TryParse check, so a
            // missing or invalid entry sets it to the 0x00 fallback instead of leaving it
            // unchanged.
            m_PackEndChars[0] = node[xname + "vcompackchar"].GetByte(0x00);

            if (ushort.TryParse(node[xname + "vcomstrformat"].Text, out u16))
            {
                m_PackDisplay = u16;
            }
            // Marks the object dirty even when no entry parsed and nothing changed.
            m_IsDirty = true;
            return true;
        }
        #endregion
    }
}
