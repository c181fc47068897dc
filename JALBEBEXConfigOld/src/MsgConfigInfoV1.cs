/*
 * Converts per-port serial settings between object fields and a binary configuration blob for
 * message version 0x100. SinglePortBaseInfoV1 holds one port's framing, baud-rate and state
 * values. Its parse method reads one port record and returns the link to the next. Its update
 * method writes a record into a shared buffer, then goes back and patches that record's next-port
 * link once the record's end is known, so records are written one after another.
 * SinglePortUsdgInfoV1 reads and writes a port's USDG-mode settings as one fixed sequence of
 * fields. Multi-byte numbers pass through hton/ntoh, and most setters mark the object dirty.
 */
using System;
using SelbeVex;
using System.Net;

using JALBEBEXConfigBase;

namespace JALBEBEXConfigOld
{
    #region Class SinglePortBaseInfoV1
    /// <summary>
    /// The Port Configuration Blob Structure for Message Version 0x100.
    /// It is for each port, not single port device, because each port has single port
    /// </summary>
    public class SinglePortBaseInfoV1 : ConfigDataBase
    {
        /// <summary>
        /// Link to the next port record. ParseDataBlob fills it from the blob, and
        /// GetUpdateDataBlob rewrites it as the position where this record ends, or 0 for the last
        /// port.
        /// </summary>
        ushort m_NextPort;
        ushort m_PortID;
        /// <summary>
        /// FlagPortMode and PortMode start at 1, and their setters do not mark the object dirty.
        /// Neither value is read by ParseDataBlob or written by GetUpdateDataBlob.
        /// </summary>
        ushort m_FlagPortMode = 1;
        /// <summary>
        /// These five flag values are filled by ParseDataBlob, but GetUpdateDataBlob does not write
        /// them.
        /// </summary>
        ushort m_FlagPortType;
        ushort m_FlagDataBits;
        ushort m_FlagParity;
        ushort m_FlagStopBits;
        ushort m_FlagFlowControl;
        ushort m_PortMode = 1;
        ushort m_PortType;
        ushort m_DataBits;
        ushort m_Parity;
        ushort m_StopBits;
        ushort m_FlowControl;
        /// <summary>
        /// Packs several settings: bits 0-7 are the host idle timeout and bit 12 is its enable
        /// flag, reached through FlagHostIdleTimeoutEnable and HostIdleTimeout below.
        /// </summary>
        ushort m_PortState;
        int m_MaxBaudRate;
        int m_MinBaudRate;
        int m_BaudRate;
        /// <summary>
        /// On write this is taken from the name's character count; the length field actually
        /// written includes padding.
        /// </summary>
        int m_PortNameLength;
        string m_PortName = string.Empty;

        bool m_AllowDisableHostIdleTimeout;

        /// <summary>
        /// Fixed by the constructor. When true, GetUpdateDataBlob writes 0 as this record's
        /// next-port link.
        /// </summary>
        bool m_IsLastPort;

        /// <summary>
        /// With the minimum below, gives a default range of 10 to 255 minutes. The HostIdleTimeout
        /// setter does not compare against either limit.
        /// </summary>
        int m_MaxHostIdleTimeout = 255;

        int m_MinHostIdleTimeout = 10;

        /// <summary>
        /// Pass true only for the device's final port, so that its written record ends the chain.
        /// </summary>
        public SinglePortBaseInfoV1(bool port) : base()
        {
            this.MessageVersion = 0x100;
            m_IsLastPort = port;
        }

        /// <summary>
        /// Port Index.
        /// </summary>
        public ushort PortID { get { return m_PortID; } set { m_PortID = value; m_IsDirty = true; } }

        /// <summary>
        /// The Port Mode
        /// </summary>
        public ushort FlagPortMode
        {
            get { return m_FlagPortMode; }
            set { m_FlagPortMode = value; }
        }

        public ushort FlagPortType { get { return m_FlagPortType; } set { m_FlagPortType = value; m_IsDirty = true; } }

        public ushort FlagDataBits { get { return m_FlagDataBits; } set { m_FlagDataBits = value; m_IsDirty = true; } }

        public ushort FlagParity { get { return m_FlagParity; } set { m_FlagParity = value; m_IsDirty = true; } }
        public ushort FlagStopBits { get { return m_FlagStopBits; } set { m_FlagStopBits = value; m_IsDirty = true; } }

        public ushort FlagFlowControl { get { return m_FlagFlowControl; } set { m_FlagFlowControl = value; m_IsDirty = true; } }

        public ushort PortMode { get { return m_PortMode; } set { m_PortMode = value; } }
        public ushort PortType { get { return m_PortType; } set { m_PortType = value; m_IsDirty = true; } }

        public ushort DataBits { get { return m_DataBits; } set { m_DataBits = value; m_IsDirty = true; } }

        public ushort Parity { get { return m_Parity; } set { m_Parity = value; m_IsDirty = true; } }
        public ushort StopBits { get { return m_StopBits; } set { m_StopBits = value; m_IsDirty = true; } }

        public ushort FlowControl { get { return m_FlowControl; } set { m_FlowControl = value; m_IsDirty = true; } }

        public ushort PortState { get { return m_PortState; } set { m_PortState = value; m_IsDirty = true; } }

        public bool FlagHostIdleTimeoutEnable
        {
            // True only when the top four bits are exactly 0001. For example, 0x101E gives true
            // while 0x301E gives false.
            get { return m_PortState >> 12 == 1; }
            set
            {
                if (value)
                {
                    // Enabling sets bit 12 alone and leaves the timeout byte and the other bits as
                    // they were.
                    m_PortState |= 0x1000;
                }
                else
                {
                    // Disabling clears all of bits 12-15, not only bit 12.
                    m_PortState &= 0x0FFF;
                }
                m_IsDirty = true;
            }
        }

        /// <summary>
        /// Port Host Idle Timeout in Minutes.
        /// </summary>
        public byte HostIdleTimeout
        {
            get { return (byte)(m_PortState & 0x00FF); }
            // Replaces only the low byte. With PortState 0x1000, setting 30 (0x1E) gives 0x101E,
            // so the enable bit survives.
            set { m_PortState &= 0xff00; m_PortState |= value; m_IsDirty = true; }
        }
        /// <summary>
        /// Max Baud Rate
        /// </summary>
        public int MaxBaudRate { get { return m_MaxBaudRate; } set { m_MaxBaudRate = value; m_IsDirty = true; } }
        /// <summary>
        /// Min Baud Rate
        /// </summary>
        public int MinBaudRate { get { return m_MinBaudRate; } set { m_MinBaudRate = value; m_IsDirty = true; } }
        /// <summary>
        /// Port Baudrate.
        /// </summary>
        public int BaudRate { get { return m_BaudRate; } set { m_BaudRate = value; m_IsDirty = true; } }

        /// <summary>
        /// Port Mapping Name
        /// </summary>
        public string PortName { get { return m_PortName; } set { m_PortName = value; m_IsDirty = true; } }

        /// <summary>
        /// Allow Disable Port Host Idle Timeout Function.
        /// </summary>
        public bool AllowDisableHostIdleTimeout { get { return m_AllowDisableHostIdleTimeout; } set { m_AllowDisableHostIdleTimeout = value; } }

        /// <summary>
        /// Max Port Host Idle Timeout, in minuates.
        /// </summary>
        public int MaxHostIdleTimeout { get { return m_MaxHostIdleTimeout; } set { m_MaxHostIdleTimeout = value; } }

        /// <summary>
        /// Min Port Host Idle Timeout, in minuates.
        /// </summary>
        public int MinHostIdleTimeout { get { return m_MinHostIdleTimeout; } set { m_MinHostIdleTimeout = value; } }

        /// <summary>
        /// Fill the Configuration Blob
        /// </summary>
        /// <param name="dataStruct"></param>
        /// <returns>The length of filled buffer</returns>
        public int GetUpdateDataBlob(SelfMarshalledStruct dataStruct)
        {
            // Remembers where this record starts. The next-port value written first is a
            // placeholder that is overwritten once the record's length is known.
            int NextPort = dataStruct.Current;
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_NextPort));
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_PortID));
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_PortType));
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_PortState));
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_DataBits));
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_Parity));
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_StopBits));
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_FlowControl));
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_BaudRate));
            // A 32-bit zero between the baud rate and the name length; ParseDataBlob skips a
            // 32-bit value at the same point.
            UInt32 k = 0;
            dataStruct.Serialize(SelnoviaNetUtil.hton(k));
            //Port Name
            m_PortNameLength = (ushort)m_PortName.Length;
            // Pads the name to a multiple of 4. A 5-character name gets 3 zero bytes and a
            // declared length of 8; lengths 0 and 8 get no padding.
            int PaddingLen = 0;
            if (m_PortNameLength > 0 && m_PortNameLength % 4 != 0)
            {
                PaddingLen = 4 - m_PortNameLength % 4;
            }
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_PortNameLength + PaddingLen));
            dataStruct.Serialize(m_PortName);
            if (PaddingLen > 0)
            {
                dataStruct.Serialize(new byte[PaddingLen]);
            }
            // After the name and its padding the cursor marks the record's end. The code seeks
            // back to patch the link, then forward again so the caller continues after this
            // record.
            int EndPoint = dataStruct.Current; 
            dataStruct.Seek(NextPort);
            //this is the last port, the next-port flag must be 0
            if (m_IsLastPort)
            {
                m_NextPort = 0;
            }
            else
            {
                // The link is the cursor position just past this record, stored as 16 bits. A
                // record ending at 52 stores 52, which ParseDataBlob later returns as the next
                // port's position.
                m_NextPort = (ushort)EndPoint;
            }
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_NextPort));

            dataStruct.Seek(EndPoint);
            // Equal to EndPoint, because of the seek just above.
            return dataStruct.Current;
        }
        /// <summary>
        /// Parse the Blob Data
        /// </summary>
        /// <param name="index">Current Port</param>
        /// <param name="dataStruct">The data body, excluding the Response Header</param>
        /// <returns></returns>
        public int ParseDataBlob(int index, SelfMarshalledStruct dataStruct, byte[] data)
        {
            // The base parse's return value is not used. Fields are read from wherever
            // dataStruct's cursor stands.
            base.ParseDataBlob(data, 0);
            m_NextPort = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_NextPort));
 
            m_PortID = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_PortID));
            // The caller's index must equal the record's port ID, otherwise parsing stops with an
            // exception and no further fields are read.
            if (index != m_PortID)
            {
                throw new Exception("Port index is not match");
            }

            // The record read here has five flag values before the settings, with PortState after
            // FlowControl, plus max/min baud rates before the baud rate. GetUpdateDataBlob writes
            // none of these extra fields.
            m_FlagPortType = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_FlagPortType));
            m_FlagDataBits = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_FlagDataBits));
            m_FlagParity = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_FlagParity));
            m_FlagStopBits = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_FlagStopBits));
            m_FlagFlowControl = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_FlagFlowControl));
            m_PortType = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_PortType));
            m_DataBits = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_DataBits));
            m_Parity = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_Parity));
            m_StopBits = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_StopBits));
            m_FlowControl = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_FlowControl));
            m_PortState = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_PortState));
            // A 16-bit field after PortState, read only to move the cursor; its value is
            // discarded.
            ushort PaddingLen = 0;
            dataStruct.Deserilize(PaddingLen);
            m_MaxBaudRate = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_MaxBaudRate));
            m_MinBaudRate = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_MinBaudRate));
            m_BaudRate = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_BaudRate));
            // A 32-bit field before the name length, also read only to move the cursor past it.
            UInt32 ExtendOffset = 0;
            dataStruct.Deserilize(ExtendOffset);
            m_PortNameLength = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_PortNameLength));
            // Rejects a declared name length over 128 with an exception before reading the string.
            if (m_PortNameLength > 128) throw new Exception("Name to long");
            m_PortName = dataStruct.Deserilize(m_PortName, m_PortNameLength);
            // 0 marks the last port; any other value is the position of the following record.
            return m_NextPort;
        }

        #region IConfigSaveLoad
        /// <summary>
        /// Export the data blob to a node for future save
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public override bool ExportPortSetting(SelnoviaDataNode node)
        {
            // Saves only these seven settings. Port ID, name, flags and baud limits are not saved,
            // so an import leaves those fields unchanged.
            node["m_PortState"].Text = m_PortState.ToString();
            node["m_PortType"].Text = m_PortType.ToString();
            node["m_DataBits"].Text = m_DataBits.ToString();
            node["m_Parity"].Text = m_Parity.ToString();
            node["m_StopBits"].Text = m_StopBits.ToString();
            node["m_FlowControl"].Text = m_FlowControl.ToString();
            node["m_BaudRate"].Text = m_BaudRate.ToString();
            return true;
        }

        /// <summary>
        /// Import data blob from a node from proviously save
        /// </summary>
        /// <param name="node">The node contains configuration data</param>
        /// <returns>if success, return true</returns>
        public override bool ImportPortSetting(SelnoviaDataNode node)
        {
            // Assigns the fields directly rather than through the properties, then sets the dirty
            // flag once after all seven are read.
            m_PortState = node["m_PortState"].GetUInt16(0);
            m_PortType = node["m_PortType"].GetUInt16(0);
            m_DataBits = node["m_DataBits"].GetUInt16(0);
            m_Parity = node["m_Parity"].GetUInt16(0);
            m_StopBits = node["m_StopBits"].GetUInt16(0);
            m_FlowControl = node["m_FlowControl"].GetUInt16(0);
            m_BaudRate = node["m_BaudRate"].GetInt32(0);
            m_IsDirty = true;
            return true;
        }
        #endregion
    }
    #endregion
  

    #region Class SinglePortUsdgInfoV1
    /// <summary>
    /// The Serial Port configuration for USDG mode
    /// </summary>
    public class SinglePortUsdgInfoV1 : ConfigDataBase
    {
        /// <summary>
        /// Has no setter, so it changes only through ParseDataBlob and is written back unchanged.
        /// </summary>
        ushort m_InitModeFlag;
        ushort m_InitMode;
        ushort m_DataIdleSecond;
        /// <summary>
        /// Also exposed as UDPResponseTimeout. Both properties share this field, so setting either
        /// one changes both.
        /// </summary>
        ushort m_EscGuardSecond;
        IPAddress m_SlaveTxDestination;
        IPAddress m_MasterTxDestination;
        ushort m_SlaveTxDestinationTCPPort;
        ushort m_MasterTxDestinationTCPPort;

        /// <summary>
        /// These four bytes are also exposed under other names: UDPFrameBreak packs Xon and Xoff,
        /// HangupCharacter is m_EscapeChar and ProtocolMode is m_Padding.
        /// </summary>
        byte m_XonChar;
        byte m_XoffChar;
        byte m_EscapeChar;
        byte m_Padding;

        bool m_BigEndian = false;
        public SinglePortUsdgInfoV1() : base()
        {
            this.MessageVersion = 0x100;
        }
        public SinglePortUsdgInfoV1(bool bigEndian) : base()
        {
            m_BigEndian = bigEndian;
            this.MessageVersion = 0x100;
        }

        public ushort InitModeFlag { get { return m_InitModeFlag; } }

        public ushort InitMode
        {
            get { return m_InitMode; }
            set
            {
                m_InitMode = value;
                m_IsDirty = true;
            }
        }

        public ushort DataIdleSecond
        {
            get { return m_DataIdleSecond; }
            set
            {
                m_DataIdleSecond = value;
                m_IsDirty = true;
            }
        }

        public ushort EscGuardSecond
        {
            get { return m_EscGuardSecond; }
            set
            {
                m_EscGuardSecond = value;
                m_IsDirty = true;
            }
        }

        public IPAddress SlaveTxDestination
        {
            get { return m_SlaveTxDestination; }
            set
            {
                m_SlaveTxDestination = value;
                m_IsDirty = true;
            }
        }
        public IPAddress MasterTxDestination
        {
            get { return m_MasterTxDestination; }
            set
            {
                m_MasterTxDestination = value;
                m_IsDirty = true;
            }
        }
        public ushort SlaveTxDestinationTCPPort
        {
            get { return m_SlaveTxDestinationTCPPort; }
            set
            {
                m_SlaveTxDestinationTCPPort = value;
                m_IsDirty = true;
            }
        }
        public ushort MasterTxDestinationTCPPort
        {
            get { return m_MasterTxDestinationTCPPort; }
            set
            {
                m_MasterTxDestinationTCPPort = value;
                m_IsDirty = true;
            }
        }
        public ushort UDPResponseTimeout
        {
            get { return m_EscGuardSecond; }
            set
            {
                m_EscGuardSecond = value;
                m_IsDirty = true;
            }
        }
        public ushort UDPFrameBreak
        {
            // Xon is the high byte and Xoff the low byte. Setting 0x1234 stores Xon 0x12 and Xoff
            // 0x34, and reading then returns 0x1234.
            get { return (ushort)(m_XonChar << 8 | m_XoffChar); }
            set
            {
                m_XoffChar = (byte)(value & 0xff);
                m_XonChar = (byte)((value >> 8) & 0xff);
                m_IsDirty = true;
            }
        }

        public byte HangupCharacter
        {
            get { return m_EscapeChar; }
            set
            {
                m_EscapeChar = value;
                m_IsDirty = true;
            }
        }

        public byte ProtocolMode
        {
            get { return m_Padding; }
            set
            {
                m_Padding = value;
                m_IsDirty = true;
            }
        }

        /// <summary>
        /// Writes the fields in the same order ParseDataBlob reads them. The 16-bit values go
        /// through hton; the IP addresses and single bytes are written without byte swapping.
        /// Returns the cursor position after the last byte.
        /// </summary>
        public int GetUpdateDataBlob(SelfMarshalledStruct dataStruct)
        {
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_InitModeFlag));
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_InitMode));
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_DataIdleSecond));
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_EscGuardSecond));
            dataStruct.Serialize(m_SlaveTxDestination);
            dataStruct.Serialize(m_MasterTxDestination);
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_SlaveTxDestinationTCPPort));
            dataStruct.Serialize(SelnoviaNetUtil.hton(m_MasterTxDestinationTCPPort));
            dataStruct.Serialize(m_XonChar);
            dataStruct.Serialize(m_XoffChar);
            dataStruct.Serialize(m_EscapeChar);
            dataStruct.Serialize(m_Padding);
            return dataStruct.Current;
        }

        /// <summary>
        /// Parse the Blob Data.
        /// </summary>
        /// <param name="dataStruct">The data body, excluding the Response Header</param>
        /// <returns></returns>
        public int ParseDataBlob(SelfMarshalledStruct dataStruct, byte[] data)
        {
            base.ParseDataBlob(data, 0);
            m_InitModeFlag = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_InitModeFlag)); 
            m_InitMode = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_InitMode));

          
            //Bug in the original released firmware:port initial mode is ughly in blob
            if (DeviceType == (int)0x4577)
            {
                // For that device type only, a zero flag becomes 4 and a zero mode becomes 2.
                // Nonzero values read from the blob are kept.
                if (m_InitModeFlag == 0)
                {
                    m_InitModeFlag = 4;
                }
                if (m_InitMode == 0)
                {
                    m_InitMode = 2;
                }
            }
            m_DataIdleSecond = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_DataIdleSecond));
            m_EscGuardSecond = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_EscGuardSecond));
            m_SlaveTxDestination = dataStruct.Deserilize(m_SlaveTxDestination);
            m_MasterTxDestination = dataStruct.Deserilize(m_MasterTxDestination);
            m_SlaveTxDestinationTCPPort = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_SlaveTxDestinationTCPPort));
            m_MasterTxDestinationTCPPort = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(m_MasterTxDestinationTCPPort));
            m_XonChar = dataStruct.Deserilize(m_XonChar);
            m_XoffChar = dataStruct.Deserilize(m_XoffChar);
            m_EscapeChar = dataStruct.Deserilize(m_EscapeChar);
            m_Padding = dataStruct.Deserilize(m_Padding);

            // Called only after every field has been read, so the update reflects the complete
            // record.
            OnDataUpdated(this);

            return dataStruct.Current;
        }
    }
    #endregion
}
