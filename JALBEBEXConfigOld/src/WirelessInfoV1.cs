/*
 * Models one wireless network configuration record. ParseDataBlob fills the private fields from a
 * device reply, starting after the part the base class consumes. The properties expose those
 * fields, and each setter marks the object dirty. GetUpdateDataBlob writes the fields back in the
 * update layout, which does not mirror the reply layout: flag words, supported speeds, the AP's
 * MAC and SSID, the firmware version, the signal values and the AP list are read but never
 * written. Fields without setters, such as header, version, TCP/IP mode and several radio values,
 * are echoed from the last parse, so a parse should come before an update. WEP keys pass through
 * JALBEBEX01Encrypt, keyed by the station MAC, before they are stored.
 */
using System;
using System.Text;
using System.Net;
using JALBEBEXConfigBase;
using SelbeVex;

namespace JALBEBEXConfigOld
{
    public enum LEDMode : int
    {
        Normal = 0,
        On = 1,
        Fast_Blink = 2,
    }

    public class WirelessInfoV1 : ConfigDataBase
    {
        /// <summary>
        /// ParseDataBlob compares the raw first 32-bit word with this value, with no byte-order
        /// conversion, and throws on any mismatch; the update writes m_Header back the same raw
        /// way.
        /// </summary>
        public static readonly uint NETCONFEX_HEADER = 0x43464558;

        public WirelessInfoV1()
        {
            // This is the base class's message version and is separate from m_Version, which is
            // read from the reply and chooses the WEP field layout.
            base.MessageVersion = 256;
        }

        #region publics

        /// <summary>
        /// When true, GetUpdateDataBlob turns the IP, mask and gateway into 32-bit integers and
        /// passes them through hton; when false (the default) it hands the IPAddress objects to
        /// Serialize directly. Parsing always reads them as IPAddress objects, whatever this flag
        /// holds.
        /// </summary>
        public bool BuggyNetOrder
        {
            get { return m_BuggyNetOrder; }
            set { m_BuggyNetOrder = value; }
        }

        /// <summary>
        /// No setter exists, so an update writes back whatever the last parse read; an object that
        /// was never parsed sends 0 here.
        /// </summary>
        public uint Header
        {
            get { return m_Header; }
        }

        /// <summary>
        /// Read from the reply. Below 258 the WEP mode is one 16-bit field; from 258 up, that slot
        /// holds two bytes (mode, then selected key), and the update also carries the WPA block.
        /// </summary>
        public ushort Version
        {
            get { return m_Version; }
        }

        /// <summary>
        /// Reply-only: the update writes TCPIPCfg but has no slot for this flag word.
        /// </summary>
        public uint TCPIPCfgFlag
        {
            get { return m_TCPIPCfgFlag; }
        }

        public uint TCPIPCfg
        {
            get { return m_TCPIPCfg; }
        }

        public IPAddress IP
        {
            get { return m_IPAddress; }
            // This setter and the ones below set the dirty flag without checking the value.
            set { m_IPAddress = value; m_IsDirty = true; }
        }

        public IPAddress SubnetMask
        {
            get { return m_Subnetmask; }
            set { m_Subnetmask = value; m_IsDirty = true; }
        }

        public IPAddress DefaultGateway
        {
            get { return m_DefaultGateway; }
            set { m_DefaultGateway = value; m_IsDirty = true; }
        }

        public uint RegionFlag
        {
            get { return m_RegionFlag; }
        }

        public UInt32 Region
        {
            get { return m_Region; }
            set { m_Region = value; m_IsDirty = true; }
        }

        public uint ModeFlag
        {
            get { return m_ModeFlag; }
        }

        public UInt32 Mode
        {
            get { return m_Mode; }
            set { m_Mode = value; m_IsDirty = true; }
        }

        public UInt32 Channel
        {
            get { return m_Channel; }
            set { m_Channel = value; m_IsDirty = true; }
        }

        /// <summary>
        /// Echoed unchanged into the update from the last parse.
        /// </summary>
        public ushort SpeedUnitKbps
        {
            get { return m_SpeedUnitKbps; }
        }

        public ushort SpeedCurrent
        {
            get { return m_SpeedCurrent; }
            set { m_SpeedCurrent = value; m_IsDirty = true; }
        }

        /// <summary>
        /// Filled in place by ParseDataBlob, whose loop reads as many 16-bit entries as the array
        /// holds (32); the update writes none of them.
        /// </summary>
        public ushort[] SpeedSupport
        {
            get { return m_SpeedSupport; }
        }

        /// <summary>
        /// The AP's MAC, SSID and SSID length come only from replies; the update writes the station
        /// fields instead.
        /// </summary>
        public MACAddress APMacAddress
        {
            get { return m_APMacAddress; }
        }

        public ushort APSSIDLength
        {
            get { return m_APSSIDLength; }
        }

        public string APSSID
        {
            get { return m_APSSID; }
        }

        public MACAddress StationMacAddress
        {
            get { return m_StationMacAddress; }
            // This MAC must be in place before SetWepKey64 or SetWepKey128 is called, since
            // JALBEBEX01Encrypt builds its key from it; changing it afterwards leaves the stored
            // keys encrypted under the old MAC.
            set { m_StationMacAddress = value; m_IsDirty = true; }
        }

        public ushort StationSSIDLength
        {
            get { return m_StationSSIDLength; }
        }

        public string StationSSID
        {
            get { return m_StationSSID; }
            set
            {
                m_StationSSID = value;
                // The length is the string's character count, kept in step so the update writes a
                // matching length word; a null value throws here after the field has already been
                // replaced.
                m_StationSSIDLength = (ushort)m_StationSSID.Length;
                m_IsDirty = true;
            }
        }

        /// <summary>
        /// No setter; written back in the update exactly as parsed.
        /// </summary>
        public UInt32 ParaConf
        {
            get { return m_ParaConf; }
        }

        public uint BeaconInterval
        {
            get { return m_BeaconInterval; }
            set { m_BeaconInterval = value; m_IsDirty = true; }
        }

        public uint RTSThreshold
        {
            get { return m_RTSThreshold; }
            set { m_RTSThreshold = value; m_IsDirty = true; }
        }

        public uint FragThreshold
        {
            get { return m_FragThreshold; }
            set { m_FragThreshold = value; m_IsDirty = true; }
        }

        public uint LongRetryLimit
        {
            get { return m_LongRetryLimit; }
            set { m_LongRetryLimit = value; m_IsDirty = true; }
        }

        public uint ShortRetryLimit
        {
            get { return m_ShortRetryLimit; }
            set { m_ShortRetryLimit = value; m_IsDirty = true; }
        }

        public uint ListenInterval
        {
            get { return m_ListenInterval; }
            set { m_ListenInterval = value; m_IsDirty = true; }
        }

        public uint DtimWindow
        {
            get { return m_DtimWindow; }
            set { m_DtimWindow = value; m_IsDirty = true; }
        }

        public uint AtimWindow
        {
            get { return m_AtimWindow; }
            set { m_AtimWindow = value; m_IsDirty = true; }
        }

        public uint ActiveScanTimer
        {
            get { return m_ActiveScanTimer; }
            set { m_ActiveScanTimer = value; m_IsDirty = true; }
        }

        public uint PassiveScanTimer
        {
            get { return m_PassiveScanTimer; }
            set { m_PassiveScanTimer = value; m_IsDirty = true; }
        }

        public uint AuthenticationTimeout
        {
            get { return m_AuthenticationTimeout; }
            set { m_AuthenticationTimeout = value; m_IsDirty = true; }
        }

        public uint AssociationTimeout
        {
            get { return m_AssociationTimeout; }
            set { m_AssociationTimeout = value; m_IsDirty = true; }
        }

        public uint PreambleType
        {
            get { return m_PreambleType; }
            set { m_PreambleType = value; m_IsDirty = true; }
        }

        public uint AntennaConfig
        {
            get { return m_AntennaConfig; }
            set { m_AntennaConfig = value; m_IsDirty = true; }
        }

        public uint TxPower
        {
            get { return m_TxPower; }
            set { m_TxPower = value; m_IsDirty = true; }
        }

        /// <summary>
        /// No setter; echoed from the last parse into the update right before the second reserved
        /// block.
        /// </summary>
        public uint ConfigPara
        {
            get { return m_ConfigPara; }
        }

        public ushort AuthenticationTypeFlag
        {
            get { return m_AuthenticationTypeFlag; }
        }

        public ushort AuthenticationType
        {
            get { return m_AuthenticationType; }
            set { m_AuthenticationType = value; m_IsDirty = true; }
        }

        public ushort WepModeUsed
        {
            get { return m_WepModeUsed; }
            set { m_WepModeUsed = value; m_IsDirty = true; }
        }

        /// <summary>
        /// SetWepKey64 and SetWepKey128 also set this. For version 258 and above it goes out as a
        /// single byte after the mode byte; below 258 the update has no byte for it.
        /// </summary>
        public ushort WepKeySelected
        {
            get { return m_WepKeySelected; }
            set { m_WepKeySelected = value; m_IsDirty = true; }
        }

        public ushort WepKeySupported
        {
            get { return m_WepKeySupported; }
        }

        /// <summary>
        /// No setter; the update sends back the parsed value right after the change mask.
        /// </summary>
        public ushort WepKeyEncrypt
        {
            get { return m_WepKeyEncrypt; }
        }

        public ushort EapConfigEncryptFlag
        {
            get { return m_EapConfigEncryptFlag; }
        }

        public ushort EapConfig
        {
            get { return m_EapConfig; }
        }

        public ushort NamePassAuthenFlag
        {
            get { return m_NamePassAuthenFlag; }
        }

        public ushort NamePassAuthen
        {
            get { return m_NamePassAuthen; }
        }

        public ushort EapNameLength
        {
            get { return m_EapNameLength; }
        }

        public string EapName
        {
            get { return m_EapName; }
        }

        public string WirelessFwVersion
        {
            // Major and minor are single bytes taken as read, and the variant is a 16-bit value
            // converted from network order; for example 2, 5 and 17 give "2.5.17". All three are 0
            // until a reply is parsed.
            get { return m_WirelessFwMajor.ToString() + "." + m_WirelessFwMinor.ToString() + "." + m_WirelessFwVariant.ToString(); }
        }

        public ushort SignalStrength
        {
            // The signal values and the AP count come only from replies.
            get { return m_SignalStrength; }
        }

        public ushort SignalQuality
        {
            get { return m_SignalQuality; }
        }

        public ushort APListCount
        {
            get { return m_APListCount; }
        }

        /// <summary>
        /// may not be valid 
        /// </summary>
        public AccessPointInfoV1[] APLists
        {
            // Null until ParseDataBlob reaches the AP list section. A failure before that point
            // leaves the previous array in place, and a count of 0 gives an empty array.
            get { return m_ApLists; }
        }
        #endregion

        #region overrides

        /// <summary>
        /// The base class uses this command id for a query and UpdateCommandID below for a write;
        /// the two are paired.
        /// </summary>
        public override COMMANDID QueryCommandID
        {
            get { return COMMANDID.GETNETCONFEXV1; }
        }

        public override COMMANDID UpdateCommandID
        {
            get { return COMMANDID.SETNETCONFEXV1; }
        }

        /// <summary>
        /// Returns a new array of the same length as values, where each input byte has its two
        /// nibbles swapped, is bitwise complemented and is XORed with a key byte taken from the
        /// station MAC.
        /// </summary>
        public byte[] JALBEBEX01Encrypt(byte[] values)
        {
            // The 128-byte key repeats the station MAC's first six bytes: key[0..5] is the MAC,
            // key[6] is mac[0] again, and so on.
            byte[] key = new byte[128];
            byte[] results = new byte[values.Length];

            byte xor = 0;

            for (int i = 0; i < key.Length; i++)
                key[i] = this.m_StationMacAddress.Address[i % 6];

            for (int i = 0; i < values.Length; ++i)
            {
                // Nibble swap: for input 0x3A, the shift left gives 0xA0 and the shift right gives
                // 0x03, so xor becomes 0xA3.
                xor = (byte)((values[i] << 4) & 0xF0);
                xor |= (byte)((values[i] >> 4) & 0x0F);
                // Complementing 0xA3 gives 0x5C (~ works on an int, and the cast keeps the low 8
                // bits); with a key byte of 0x12 the result is 0x4E.
                results[i] = (byte)(~xor ^ key[i]);
            }

            return results;
        }

        /// <summary>
        /// Encrypts a 5-byte (40-bit) key and stores it in one of four 8-byte slots, leaving bytes
        /// 5 to 7 of the slot unchanged. Any length other than 5 returns false with nothing
        /// changed, and a null array throws.
        /// </summary>
        public bool SetWepKey64(int index, byte[] values)
        {
            // Perform error checking
            if (values.Length != 5)
                return false;

            byte[] results = this.JALBEBEX01Encrypt(values);

            // Index 0 to 3 picks slot 1 to 4, and any other index falls back to slot 1. The change
            // mask is 1 shifted left by the slot's index: for example, index 2 writes m_Wep64Key3
            // and sets 0x0004. The mask is replaced rather than ORed, so only the latest change is
            // flagged.
            switch (index)
            {
                case 1:
                    Array.Copy(results, m_Wep64Key2, 5);
                    m_WepKeySelected = 1;
                    m_WepKeyChanged = 0x0002;
                    break;
                case 2:
                    Array.Copy(results, m_Wep64Key3, 5);
                    m_WepKeySelected = 2;
                    m_WepKeyChanged = 0x0004;
                    break;
                case 3:
                    Array.Copy(results, m_Wep64Key4, 5);
                    m_WepKeySelected = 3;
                    m_WepKeyChanged = 0x0008;
                    break;
                case 0:
                default:
                    Array.Copy(results, m_Wep64Key1, 5);
                    m_WepKeySelected = 0;
                    m_WepKeyChanged = 0x0001;
                    break;
            }
            m_IsDirty = true;
            return true;
        }

        /// <summary>
        /// Whatever index is passed, a 13-byte key is encrypted into the first 13 bytes of the
        /// single 16-byte slot. The selected key resets to 0, and the change mask becomes 0x0100
        /// alone; any other length returns false.
        /// </summary>
        public bool SetWepKey128(int index, byte[] values)
        {
            // Perform error checking
            if (values.Length != 13)
                return false;

            byte[] results = this.JALBEBEX01Encrypt(values);

            Array.Copy(results, m_Wep128Key, 13);

            m_WepKeySelected = 0; // just 128-bit key
            m_WepKeyChanged = 0x0100;
            m_IsDirty = true;
            return true;
        }

        /// <summary>
        /// Writes the update body after the base header area, returns body plus header length, and
        /// returns -1 after logging if any exception occurs.
        /// </summary>
        public override int GetUpdateDataBlob(byte[] dataBuffer, byte[] hashedPassword)
        {
            try
            {
                // The return value adds HEADER_SIZE to Current, so Current counts body bytes from
                // this offset; Seek(0) puts writing at the body start.
                SelfMarshalledStruct msgBuffer = new SelfMarshalledStruct(dataBuffer, HEADER_SIZE);
                msgBuffer.Seek(0);

                msgBuffer.Serialize(m_Header);
                msgBuffer.Serialize(SelnoviaNetUtil.hton(m_Version));
                // The 16-bit version and this zero pad fill four bytes together, as in the reply.
                ushort pad = 0;
                msgBuffer.Serialize(pad); // padding

                // TCPIP
                msgBuffer.Serialize(SelnoviaNetUtil.hton(m_TCPIPCfg));

                // Only TCPIPCfg precedes the addresses here; the reply's TCPIPCfgFlag word has no
                // slot in the update.
                if (m_BuggyNetOrder)
                {
                    msgBuffer.Serialize(SelnoviaNetUtil.hton(SelnoviaNetUtil.IPAddressToAddress(m_IPAddress)));
                    msgBuffer.Serialize(SelnoviaNetUtil.hton(SelnoviaNetUtil.IPAddressToAddress(m_Subnetmask)));
                    msgBuffer.Serialize(SelnoviaNetUtil.hton(SelnoviaNetUtil.IPAddressToAddress(m_DefaultGateway)));
                }
                else
                {
                    msgBuffer.Serialize(m_IPAddress);
                    msgBuffer.Serialize(m_Subnetmask);
                    msgBuffer.Serialize(m_DefaultGateway);
                }

                // Sixteen zero words stand where the parser skips sixteen words after the gateway;
                // the same array is reused after ConfigPara.
                uint[] returns = new uint[16];
                msgBuffer.Serialize(returns);

                // radio config
                msgBuffer.Serialize(SelnoviaNetUtil.hton(m_Region));
                msgBuffer.Serialize(SelnoviaNetUtil.hton(m_Mode));
                msgBuffer.Serialize(SelnoviaNetUtil.hton(m_Channel));
                msgBuffer.Serialize(SelnoviaNetUtil.hton(m_SpeedUnitKbps));
                msgBuffer.Serialize(SelnoviaNetUtil.hton(m_SpeedCurrent));
                // Unlike the reply, no region/mode flag words, supported speeds or AP MAC/SSID
                // appear in the update; the station MAC comes straight after the current speed.
                msgBuffer.Serialize(m_StationMacAddress);

                // Two 16-bit pads follow the MAC, matching the two pads the parser skips after
                // each MAC.
                msgBuffer.Serialize(pad);
                msgBuffer.Serialize(pad);

                msgBuffer.Serialize(SelnoviaNetUtil.hton(m_StationSSIDLength));
                // The SSID is ASCII-encoded into a width of 32; Encoding.ASCII turns any non-ASCII
                // character into '?'.
                msgBuffer.Serialize(Encoding.ASCII.GetBytes(m_StationSSID), 0, 32);
                msgBuffer.Serialize(SelnoviaNetUtil.hton(m_ParaConf));
                // This is always written as zero; the parser reads BeaconInterval straight after
                // ParaConf, so the reply has no field in this position.
                uint m_AntennaBaudRate = 0;
                msgBuffer.Serialize(SelnoviaNetUtil.hton(m_AntennaBaudRate));

                msgBuffer.Serialize(SelnoviaNetUtil.hton(m_BeaconInterval));
                msgBuffer.Serialize(SelnoviaNetUtil.hton(m_RTSThreshold));
                msgBuffer.Serialize(SelnoviaNetUtil.hton(m_FragThreshold));
                msgBuffer.Serialize(SelnoviaNetUtil.hton(m_LongRetryLimit));
                msgBuffer.Serialize(SelnoviaNetUtil.hton(m_ShortRetryLimit));
                msgBuffer.Serialize(SelnoviaNetUtil.hton(m_ListenInterval));
                msgBuffer.Serialize(SelnoviaNetUtil.hton(m_DtimWindow));
                msgBuffer.Serialize(SelnoviaNetUtil.hton(m_AtimWindow));
                msgBuffer.Serialize(SelnoviaNetUtil.hton(m_ActiveScanTimer));
                msgBuffer.Serialize(SelnoviaNetUtil.hton(m_PassiveScanTimer));
                msgBuffer.Serialize(SelnoviaNetUtil.hton(m_AuthenticationTimeout));
                msgBuffer.Serialize(SelnoviaNetUtil.hton(m_AssociationTimeout));
                msgBuffer.Serialize(SelnoviaNetUtil.hton(m_PreambleType));
                msgBuffer.Serialize(SelnoviaNetUtil.hton(m_AntennaConfig));
                msgBuffer.Serialize(SelnoviaNetUtil.hton(m_TxPower));
                msgBuffer.Serialize(SelnoviaNetUtil.hton(m_ConfigPara));
                // The second block of sixteen zero words, matching the sixteen words the parser
                // skips after ConfigPara.
                msgBuffer.Serialize(returns);

                // The update has no AuthenticationTypeFlag word before this, unlike the reply.
                msgBuffer.Serialize(SelnoviaNetUtil.hton(m_AuthenticationType));
                // Both branches take two bytes, so later offsets stay the same across versions.
                if (m_Version < 258)
                {
                    msgBuffer.Serialize(SelnoviaNetUtil.hton(m_WepModeUsed));
                }
                else
                {
                    byte value = (byte)m_WepModeUsed;
                    msgBuffer.Serialize(value);

                    value = (byte)m_WepKeySelected;
                    msgBuffer.Serialize(value);
                }
                // This is the mask left by the latest SetWepKey call, or 0 if none was made.
                msgBuffer.Serialize(SelnoviaNetUtil.hton(m_WepKeyChanged));
                msgBuffer.Serialize(SelnoviaNetUtil.hton(m_WepKeyEncrypt));
                // All five slots go out whole. Keys are never filled from a reply, so any slot not
                // set through SetWepKey64 or SetWepKey128 goes out as zeros.
                msgBuffer.Serialize(m_Wep64Key1);
                msgBuffer.Serialize(m_Wep64Key2);
                msgBuffer.Serialize(m_Wep64Key3);
                msgBuffer.Serialize(m_Wep64Key4);
                msgBuffer.Serialize(m_Wep128Key);

                // eap config
                msgBuffer.Serialize(SelnoviaNetUtil.hton(m_EapConfigEncrypt));
                msgBuffer.Serialize(SelnoviaNetUtil.hton(m_EapConfigFlag));
                // The 32 EAP parameter words come from the last parse; the fields written around
                // them have no setters.
                msgBuffer.Serialize(m_EapPara);
                msgBuffer.Serialize(SelnoviaNetUtil.hton(m_NamePassChanged));
                msgBuffer.Serialize(SelnoviaNetUtil.hton(m_NamePassAuthen));

                uint m_EAPKeyFlag = 0; // unused
                // A zero word sits between the name/password flag and the EAP length words.
                msgBuffer.Serialize(SelnoviaNetUtil.hton(m_EAPKeyFlag));

                // The name and password are each ASCII-encoded into a width of 64; the name is
                // whatever the last parse read, since it has no setter.
                msgBuffer.Serialize(SelnoviaNetUtil.hton(m_EapNameLength));
                msgBuffer.Serialize(SelnoviaNetUtil.hton(m_EapPasswordLength));
                msgBuffer.Serialize(Encoding.ASCII.GetBytes(m_EapName), 0, 64);
                msgBuffer.Serialize(Encoding.ASCII.GetBytes(m_EapPassword), 0, 64);

                if (m_Version >= 258)
                {
                    // The 64-byte WPA block appears only at version 258 or later and is never
                    // filled from a reply.
                    msgBuffer.Serialize(m_WPA);
                }

                // reserved space
                returns = new uint[8];
                // A reserved tail of eight zero words ends the body.
                msgBuffer.Serialize(returns);

                // 3. calculate the header
                ExtraDataLength = (ushort)msgBuffer.Current;

                // 4. calculate the CRC
                base.GetUpdateDataBlob(dataBuffer, hashedPassword);

                // ExtraDataLength gets the body length before the base call, so anything the base
                // reads from it sees the final size.
                return msgBuffer.Current + HEADER_SIZE;
            }
            catch (IndexOutOfRangeException e)
            {
                // If writing runs past dataBuffer, the IndexOutOfRangeException is logged like any
                // other failure; both paths return -1, which the caller has to check.
                SelnoviaLog.WriteLog(MsgLevel.Error, e.Message, ToString());
                return -1;
            }
            catch (Exception e)
            {
                SelnoviaLog.WriteLog(MsgLevel.Error, e.Message, ToString());
                return -1;
            }
        }

        /// <summary>
        /// used to parse returned data, returns number of bytes parsed
        /// </summary>
        public override int ParseDataBlob(byte[] data, int offset)
        {
            try
            {
                // Reading starts from the beginning of data, and the base class parses its part
                // from 0; its return value is the position where this record begins.
                SelfMarshalledStruct msgBuffer = new SelfMarshalledStruct(data, 0);
                msgBuffer.Seek(base.ParseDataBlob(data, 0));

                // JALBEBEX8016WirelessConfigMessageBase
                m_Header = msgBuffer.Deserilize(m_Header);

                // A mismatch logs and throws a plain Exception. The handler below catches only
                // IndexOutOfRangeException, so this exception reaches the caller instead of
                // producing -1.
                if (m_Header != NETCONFEX_HEADER)
                {
                    string errorMsg = "Invalid wireless configuration message header";
                    SelnoviaLog.WriteLog(MsgLevel.Error, errorMsg);
                    throw new Exception(errorMsg);
                }

                // The version is read first because the WEP field layout further on depends on it.
                m_Version = SelnoviaNetUtil.ntoh(msgBuffer.Deserilize(m_Version));
                ushort pad = 0;
                msgBuffer.Deserilize(pad); // padding

                m_TCPIPCfgFlag = SelnoviaNetUtil.ntoh(msgBuffer.Deserilize(m_TCPIPCfgFlag));
                m_TCPIPCfg = SelnoviaNetUtil.ntoh(msgBuffer.Deserilize(m_TCPIPCfg));
                m_IPAddress = msgBuffer.Deserilize(m_IPAddress);
                m_Subnetmask = msgBuffer.Deserilize(m_Subnetmask);
                m_DefaultGateway = msgBuffer.Deserilize(m_DefaultGateway);

                // A local array whose sixteen converted values are read and then dropped; it only
                // moves the position past this block.
                uint[] m_RADIORETURNVER = new uint[16];
                for (int i = 0; i < m_RADIORETURNVER.Length; i++)
                {
                    m_RADIORETURNVER[i] = SelnoviaNetUtil.ntoh(msgBuffer.Deserilize(m_RADIORETURNVER[i]));
                }

                m_RegionFlag = SelnoviaNetUtil.ntoh(msgBuffer.Deserilize(m_RegionFlag));
                m_Region = SelnoviaNetUtil.ntoh(msgBuffer.Deserilize(m_Region));
                m_ModeFlag = SelnoviaNetUtil.ntoh(msgBuffer.Deserilize(m_ModeFlag));
                m_Mode = SelnoviaNetUtil.ntoh(msgBuffer.Deserilize(m_Mode));
                m_Channel = SelnoviaNetUtil.ntoh(msgBuffer.Deserilize(m_Channel));
                m_SpeedUnitKbps = SelnoviaNetUtil.ntoh(msgBuffer.Deserilize(m_SpeedUnitKbps));
                m_SpeedCurrent = SelnoviaNetUtil.ntoh(msgBuffer.Deserilize(m_SpeedCurrent));

                // Supported speeds are filled in place, so the array keeps its 32 entries.
                for (int i = 0; i < m_SpeedSupport.Length; i++)
                {
                    m_SpeedSupport[i] = SelnoviaNetUtil.ntoh(msgBuffer.Deserilize(m_SpeedSupport[i]));
                }

                // Two 16-bit pads follow each MAC address.
                m_APMacAddress = msgBuffer.Deserilize(m_APMacAddress);
                msgBuffer.Deserilize(pad);
                msgBuffer.Deserilize(pad);
                m_APSSIDLength = SelnoviaNetUtil.ntoh(msgBuffer.Deserilize(m_APSSIDLength));
                // The SSID is read with a width of 32; the length word read just before it is
                // stored but not used to trim the string.
                m_APSSID = msgBuffer.Deserilize(m_APSSID, 32);

                m_StationMacAddress = msgBuffer.Deserilize(m_StationMacAddress);
                msgBuffer.Deserilize(pad);
                msgBuffer.Deserilize(pad);
                m_StationSSIDLength = SelnoviaNetUtil.ntoh(msgBuffer.Deserilize(m_StationSSIDLength));
                m_StationSSID = msgBuffer.Deserilize(m_StationSSID, 32);

                m_ParaConf = SelnoviaNetUtil.ntoh(msgBuffer.Deserilize(m_ParaConf));
                m_BeaconInterval = SelnoviaNetUtil.ntoh(msgBuffer.Deserilize(m_BeaconInterval));
                m_RTSThreshold = SelnoviaNetUtil.ntoh(msgBuffer.Deserilize(m_RTSThreshold));
                m_FragThreshold = SelnoviaNetUtil.ntoh(msgBuffer.Deserilize(m_FragThreshold));
                m_LongRetryLimit = SelnoviaNetUtil.ntoh(msgBuffer.Deserilize(m_LongRetryLimit));
                m_ShortRetryLimit = SelnoviaNetUtil.ntoh(msgBuffer.Deserilize(m_ShortRetryLimit));
                m_ListenInterval = SelnoviaNetUtil.ntoh(msgBuffer.Deserilize(m_ListenInterval));
                m_DtimWindow = SelnoviaNetUtil.ntoh(msgBuffer.Deserilize(m_DtimWindow));
                m_AtimWindow = SelnoviaNetUtil.ntoh(msgBuffer.Deserilize(m_AtimWindow));
                m_ActiveScanTimer = SelnoviaNetUtil.ntoh(msgBuffer.Deserilize(m_ActiveScanTimer));
                m_PassiveScanTimer = SelnoviaNetUtil.ntoh(msgBuffer.Deserilize(m_PassiveScanTimer));
                m_AuthenticationTimeout = SelnoviaNetUtil.ntoh(msgBuffer.Deserilize(m_AuthenticationTimeout));
                m_AssociationTimeout = SelnoviaNetUtil.ntoh(msgBuffer.Deserilize(m_AssociationTimeout));
                m_PreambleType = SelnoviaNetUtil.ntoh(msgBuffer.Deserilize(m_PreambleType));
                m_AntennaConfig = SelnoviaNetUtil.ntoh(msgBuffer.Deserilize(m_AntennaConfig));
                m_TxPower = SelnoviaNetUtil.ntoh(msgBuffer.Deserilize(m_TxPower));
                m_ConfigPara = SelnoviaNetUtil.ntoh(msgBuffer.Deserilize(m_ConfigPara));

                // The second sixteen-word block is skipped, and the values read are discarded.
                for (int i = 0; i < m_RADIORETURNVER.Length; i++)
                {
                    msgBuffer.Deserilize(m_RADIORETURNVER[i]);
                }

                // The reply has a flag word before the authentication type; the update writes only
                // the type.
                m_AuthenticationTypeFlag = SelnoviaNetUtil.ntoh(msgBuffer.Deserilize(m_AuthenticationTypeFlag));
                m_AuthenticationType = SelnoviaNetUtil.ntoh(msgBuffer.Deserilize(m_AuthenticationType));

                // The same two-byte switch as in the update: one 16-bit mode below 258, two single
                // bytes from 258 up.
                if (m_Version < 258)
                {
                    m_WepModeUsed = SelnoviaNetUtil.ntoh(msgBuffer.Deserilize(m_WepModeUsed));
                }
                else
                {
                    byte val = 0;
                    val = msgBuffer.Deserilize(val); m_WepModeUsed = val;
                    val = msgBuffer.Deserilize(val); m_WepKeySelected = val;
                }

                // The reply carries no key bytes: after the supported and encrypt words, a 16-bit
                // pad leads into the EAP section.
                m_WepKeySupported = SelnoviaNetUtil.ntoh(msgBuffer.Deserilize(m_WepKeySupported));
                m_WepKeyEncrypt = SelnoviaNetUtil.ntoh(msgBuffer.Deserilize(m_WepKeyEncrypt));

                msgBuffer.Deserilize(pad); // padding
                m_EapConfigEncryptFlag = SelnoviaNetUtil.ntoh(msgBuffer.Deserilize(m_EapConfigEncryptFlag));
                m_EapConfig = SelnoviaNetUtil.ntoh(msgBuffer.Deserilize(m_EapConfig));

                // The 32 EAP parameter words are converted one by one into the existing array.
                for (int i = 0; i < m_EapPara.Length; i++)
                {
                    m_EapPara[i] = SelnoviaNetUtil.ntoh(msgBuffer.Deserilize(m_EapPara[i]));
                }

                m_NamePassAuthenFlag = SelnoviaNetUtil.ntoh(msgBuffer.Deserilize(m_NamePassAuthenFlag));
                m_NamePassAuthen = SelnoviaNetUtil.ntoh(msgBuffer.Deserilize(m_NamePassAuthen));

                // A pad comes before the name length; the reply has no password length or
                // password, so those fields keep their defaults.
                msgBuffer.Deserilize(pad);

                m_EapNameLength = SelnoviaNetUtil.ntoh(msgBuffer.Deserilize(m_EapNameLength));
                m_EapName = msgBuffer.Deserilize(m_EapName, 64);
                // Six words after the EAP name are skipped before the firmware version.
                m_RADIORETURNVER = new uint[6];
                for (int i = 0; i < m_RADIORETURNVER.Length; i++)
                {
                    msgBuffer.Deserilize(m_RADIORETURNVER[i]);
                }

                // wireless FW/HW version
                m_WirelessFwMajor = msgBuffer.Deserilize(m_WirelessFwMajor);
                m_WirelessFwMinor = msgBuffer.Deserilize(m_WirelessFwMinor);
                m_WirelessFwVariant = SelnoviaNetUtil.ntoh(msgBuffer.Deserilize(m_WirelessFwVariant));

                // wireless signal info
                m_SignalStrength = SelnoviaNetUtil.ntoh(msgBuffer.Deserilize(m_SignalStrength));
                m_SignalQuality = SelnoviaNetUtil.ntoh(msgBuffer.Deserilize(m_SignalQuality));
                // The offset is read and stored, and the list is then parsed from the current
                // position.
                m_APListCount = SelnoviaNetUtil.ntoh(msgBuffer.Deserilize(m_APListCount));
                m_APListOffset = SelnoviaNetUtil.ntoh(msgBuffer.Deserilize(m_APListOffset));

                // Each entry parses from msgBuffer.Current in data, and its return value becomes
                // the absolute position for the next entry, so the entries are read back to back.
                m_ApLists = new AccessPointInfoV1[m_APListCount];
                for (int i = 0; i < m_APListCount; i++)
                {
                    m_ApLists[i] = new AccessPointInfoV1();
                    msgBuffer.Seek(m_ApLists[i].ParseDataBlob(data, msgBuffer.Current));
                }

                // Subscribers are notified only after the whole record, AP list included, has been
                // parsed.
                OnDataUpdated(this);
                // The position after the last AP entry is counted from the start of data, so it
                // includes the base class's part.
                return msgBuffer.Current;
            }
            catch (IndexOutOfRangeException e)
            {
                // Running past the end of data is logged and gives -1; the fields parsed so far
                // keep their new values.
                SelnoviaLog.WriteLog(MsgLevel.Error, e.Message, ToString());
                return -1;
            }
        }
        #endregion

        #region privates
        uint m_Header;
        ushort m_Version;
        /// <summary>
        /// ip: 0 manual / 1 dhcp
        /// mask: 1
        /// gateway:2
        /// </summary>
        uint m_TCPIPCfgFlag;
        /// <summary>
        /// Echoed into the update unchanged, as it has no setter.
        /// </summary>
        uint m_TCPIPCfg; // 0 manual / 1 dhcp
        IPAddress m_IPAddress = new IPAddress(0);
        IPAddress m_Subnetmask = new IPAddress(0);
        IPAddress m_DefaultGateway = new IPAddress(0);

        uint m_RegionFlag;
        uint m_Region;
        uint m_ModeFlag;
        uint m_Mode;
        UInt32 m_Channel;

        ushort m_SpeedUnitKbps;
        ushort m_SpeedCurrent;
        /// <summary>
        /// The length of this array fixes how many supported-speed entries the parser reads.
        /// </summary>
        ushort[] m_SpeedSupport = new ushort[32];

        MACAddress m_APMacAddress = new MACAddress();
        ushort m_APSSIDLength;
        string m_APSSID = string.Empty;
        MACAddress m_StationMacAddress = new MACAddress();
        ushort m_StationSSIDLength;
        string m_StationSSID = string.Empty;
        UInt32 m_ParaConf;
        UInt32 m_BeaconInterval;
        UInt32 m_RTSThreshold;
        UInt32 m_FragThreshold;
        UInt32 m_LongRetryLimit;
        UInt32 m_ShortRetryLimit;
        UInt32 m_ListenInterval;
        UInt32 m_DtimWindow;
        UInt32 m_AtimWindow;
        UInt32 m_ActiveScanTimer;
        UInt32 m_PassiveScanTimer;
        UInt32 m_AuthenticationTimeout;
        UInt32 m_AssociationTimeout;
        UInt32 m_PreambleType;
        UInt32 m_AntennaConfig;
        UInt32 m_TxPower;
        UInt32 m_ConfigPara;


        ushort m_AuthenticationTypeFlag;
        ushort m_AuthenticationType;
        ushort m_WepModeUsed;
        ushort m_WepKeySelected;

        ushort m_WepKeySupported;
        ushort m_WepKeyEncrypt;
        ushort m_WepKeyChanged;
        byte[] m_Wep64Key1 = new byte[8]; // 40 bits/64bits used, 8 bytes
        byte[] m_Wep64Key2 = new byte[8]; // 40 bits/64bits used, 8 bytes
        byte[] m_Wep64Key3 = new byte[8]; // 40 bits/64bits used, 8 bytes
        byte[] m_Wep64Key4 = new byte[8]; // 40 bits/64bits used, 8 bytes
        /// <summary>
        /// Only the first 13 bytes are set by SetWepKey128; all 16 are written.
        /// </summary>
        byte[] m_Wep128Key = new byte[16];

        ushort m_EapConfigEncryptFlag;
        ushort m_EapConfigEncrypt;
        ushort m_EapConfigFlag;
        ushort m_EapConfig;
        uint[] m_EapPara = new uint[32]; // 128 bytes

        ushort m_NamePassAuthenFlag;
        ushort m_NamePassChanged;
        ushort m_NamePassAuthen;
        ushort m_EapNameLength;

        ushort m_EapPasswordLength;
        string m_EapName = string.Empty;
        string m_EapPassword = string.Empty;
        /// <summary>
        /// Written only for version 258 and later.
        /// </summary>
        byte[] m_WPA = new byte[64];

        byte m_WirelessFwMajor;
        byte m_WirelessFwMinor;
        ushort m_WirelessFwVariant;

        ushort m_SignalStrength;
        ushort m_SignalQuality;
        ushort m_APListCount;
        ushort m_APListOffset;

        AccessPointInfoV1[] m_ApLists;

        /// <summary>
        /// Defaults to writing the addresses as IPAddress objects.
        /// </summary>
        bool m_BuggyNetOrder = false;
        #endregion
    }
}
