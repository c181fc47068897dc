/*
 * Holds a device's wireless network configuration and converts it between three forms: the
 * big-endian binary payload read from the device, the shorter update payload sent back, and named
 * text entries in a SelnoviaDataNode. ParseDataBlob fills the fields in wire order after the base
 * class has consumed its own part, checks the header signature, and then reads a counted list of
 * AccessPointInfoV2 records. GetUpdateDataBlob writes only the fields that can be set and returns
 * the total length written. Property setters, the key setters and ImportDeviceSetting all raise
 * m_IsDirty. The WEP setters scramble key bytes with the station MAC address, so that address must
 * already hold the intended value before a key is set. m_Version, taken from the last parse, picks
 * one of two layouts for the WEP mode bytes and decides whether the WPA buffer is written.
 */
using System;
using System.Text;
using System.Net;

using JALBEBEXConfigBase;
using SelbeVex;

namespace JALBEBEXConfigNew
{
    /// <summary>
    /// Plugs into ConfigDataBase through the command ID, blob and device-setting overrides, and
    /// calls the base blob methods before parsing and after writing its own payload.
    /// </summary>
    public class WirelessInfoV2 : ConfigDataBase
    {
        /// <summary>
        /// Expected first word of the payload. ParseDataBlob compares it with the raw value read,
        /// with no byte-order conversion, and throws when they differ.
        /// </summary>
        public const uint NETCONFEX_HEADER = 0x43464558;

        #region

        uint m_Header; 
        /// <summary>
        /// Protocol version from the last parse. It stays 0 until then, which makes
        /// GetUpdateDataBlob use the older layout: one big-endian ushort for the WEP mode and no
        /// WPA buffer.
        /// </summary>
        ushort m_Version = 0;
        ushort m_HdrReserved;
        uint m_TCPIPCfgFlag;
        uint m_TCPIPCfg;

        IPAddress m_IPAddress = new IPAddress(0);
        IPAddress m_Subnetmask = new IPAddress(0);
        IPAddress m_DefaultGateway = new IPAddress(0);
        /// <summary>
        /// The array lengths in this class fix how many items are read or written. Changing any of
        /// them moves every later field in both layouts.
        /// </summary>
        uint[] m_NwReserved = new uint[16];

        // AP access point configuration (Managed)
        MACAddress m_APMacAddress = new MACAddress();   // AP mode 
        ushort m_APMacAddressPadding;
        /// <summary>
        /// Length word read from the device. APSSID itself is taken from a fixed 32-byte field and
        /// is not sized by this value.
        /// </summary>
        ushort m_APSSIDLength;
        ushort m_APSSIDReserved;
        string m_APSSID = String.Empty;                 // AP mode

        // Public access point configuration
        uint m_RegionFlag;
        uint m_Region;
        uint m_ModeFlag;
        uint m_Mode;
        uint m_Channel;
        ushort m_SpeedUnitKbps;
        /// <summary>
        /// Thirty-two entries, all read by ParseDataBlob and exposed through SpeedSupport. The
        /// array itself is returned, so changes made through it do not set m_IsDirty. It is not
        /// written to the update payload.
        /// </summary>
        ushort[] m_SpeedSupport = new ushort[32];
        /// <summary>
        /// 0xFFFF is also the value ImportDeviceSetting passes for the speed entry.
        /// </summary>
        ushort m_SpeedCurrent = 0xFFFF;

        MACAddress m_StationMacAddress = new MACAddress();              // client mode
        ushort m_StationMacAddressPadding;
        /// <summary>
        /// Kept equal to StationSSID.Length by the StationSSID setter and by ImportDeviceSetting.
        /// It is written just before the SSID bytes in the update payload.
        /// </summary>
        ushort m_StationSSIDLength;
        ushort m_StationSSIDReserved;
        string m_StationSSID = String.Empty;                            // Rule: limited length (32)

        // Network related configurations
        uint m_ParaConf;
        uint m_BeaconInterval;
        uint m_RTSThreshold;
        uint m_FragThreshold;
        uint m_LongRetryLimit;
        uint m_ShortRetryLimit;
        uint m_ListenInterval;
        uint m_DtimWindow;
        uint m_AtimWindow;
        uint m_ActiveScanTimer;
        uint m_PassiveScanTimer;
        uint m_AuthenticationTimeout;
        uint m_AssociationTimeout;
        uint m_AntennaConfig;
        uint m_TxPower;
        uint m_PreambleType;
        /// <summary>
        /// Fourteen reserved words and three reserved bytes sit between the configuration words and
        /// the roaming bytes. Both directions step over them with exactly these sizes.
        /// </summary>
        uint[] m_ConfigReserved = new uint[14];
        byte[] m_WpaReserved = new byte[3];
        byte m_RoamingEnabled;
        byte m_RoamingRSSI;
        byte m_RoamingBoundary;
        byte m_RoamingFreq;

        // Network encyption related
        uint m_ConfigPara;                              // set parameter configure flag
        ushort m_AuthenticationTypeFlag;
        ushort m_AuthenticationType;
        byte m_WPAType;
        ushort m_WepModeUsed;
        ushort m_WepKeySelected;
        ushort m_WepKeyChanged;
        ushort m_WepKeySupported;
        ushort m_WepKeyEncrypt;
        ushort m_WepReserved;
        /// <summary>
        /// The four 64-bit slots hold scrambled keys in their first 5 of 8 bytes, and the 128-bit
        /// slot uses 13 of 16. Whole arrays are serialized, so the spare bytes stay zero.
        /// </summary>
        byte[] m_Wep64Key1 = new byte[8];
        byte[] m_Wep64Key2 = new byte[8];
        byte[] m_Wep64Key3 = new byte[8];
        byte[] m_Wep64Key4 = new byte[8];
        byte[] m_Wep128Key = new byte[16];

        ushort m_EapConfigEncryptFlag;
        ushort m_EapConfigEncrypt;
        ushort m_EapConfigFlag;
        ushort m_EapConfig;
        /// <summary>
        /// Thirty-two EAP parameter words, occupying a fixed region in both layouts.
        /// </summary>
        uint[] m_EapPara = new uint[32];
        ushort m_NamePassChanged;
        ushort m_NamePassAuthenFlag;
        ushort m_NamePassAuthen;
        ushort m_NamePassReserved;
        /// <summary>
        /// In the update payload these two length words precede the name and the password. Each of
        /// those is emitted with a 64-byte count.
        /// </summary>
        ushort m_EapNameLength;
        ushort m_EapPasswordLength;
        string m_EapName = String.Empty;
        string m_EapPassword = String.Empty;

        // Firmware version
        byte m_WirelessFwMajor;
        byte m_WirelessFwMinor;
        ushort m_WirelessFwVariant;

        // Current signal strength
        ushort m_SignalStrength;
        ushort m_SignalQuality;

        // AP lists in the enviroment
        AccessPointInfoV2[] m_ApLists;
        ushort m_APListCount;
        ushort m_APListOffset;

        uint[] m_Reserved = new uint[6];
        /// <summary>
        /// WPA key buffer filled by SetWAPKey. It is written only when m_Version is 258 or higher.
        /// </summary>
        byte[] m_WPA = new byte[64];
        #endregion

        public WirelessInfoV2()
        {
        }

        #region "Basic AP information"
        /// <summary>
        /// Changing the station MAC also changes the scrambling key for later SetWepKey64 and
        /// SetWepKey128 calls. Keys already stored are not scrambled again.
        /// </summary>
        public MACAddress StationMacAddress
        {
            get { return m_StationMacAddress; }
            set { m_StationMacAddress = value; m_IsDirty = true; }
        }

        public MACAddress APMacAddress
        {
            // The AP MAC and SSID are set only by ParseDataBlob and are not part of the update
            // payload.
            get { return m_APMacAddress; }
        }

        public string APSSID
        {
            get { return m_APSSID; }
        }

        // region
        public uint RegionFlag
        {
            // The region, mode and authentication-type flag words are parsed, exported and
            // imported, but GetUpdateDataBlob never writes them.
            get { return m_RegionFlag; }
        }
        public uint Region
        {
            get { return m_Region; }
            set { m_Region = value; m_IsDirty = true; }
        }
        // mode
        public uint ModeFlag
        {
            get { return m_ModeFlag; }
        }

        public uint Mode
        {
            get { return m_Mode; }
            set { m_Mode = value; m_IsDirty = true; }
        }

        // channel
        public uint Channel
        {
            get { return m_Channel; }
            set { m_Channel = value; m_IsDirty = true; }
        }

        // speed
        public ushort[] SpeedSupport
        {
            get { return m_SpeedSupport; }
        }

        public ushort SpeedUnitKbps
        {
            get { return m_SpeedUnitKbps; }
        }

        public ushort SpeedCurrent
        {
            get { return m_SpeedCurrent; }
            set { m_SpeedCurrent = value; m_IsDirty = true; }
        }

        // ssid
        public string StationSSID
        {
            get { return m_StationSSID; }
            // A null value throws NullReferenceException at the Length call, before any field
            // changes. When serialized, Encoding.ASCII turns each non-ASCII character into '?'.
            set
            {
                m_StationSSID = value;
                m_StationSSIDLength = (ushort)m_StationSSID.Length;
                m_IsDirty = true;
            }
        }
        #endregion

        #region "Network related configurations"
        // ParaConf
        public uint ParaConf
        {
            // Read-only as a property, yet it is written to the update payload and
            // ImportDeviceSetting can change it.
            get { return m_ParaConf; }
        }

        // Beacon Interval
        public uint BeaconInterval
        {
            get { return m_BeaconInterval; }
            set { m_BeaconInterval = value; m_IsDirty = true; }
        }

        // RTS Threshold
        public uint RTSThreshold
        {
            get { return m_RTSThreshold; }
            set { m_RTSThreshold = value; m_IsDirty = true; }
        }

        // Fragment Threshold
        public uint FragThreshold
        {
            get { return m_FragThreshold; }
            set { m_FragThreshold = value; m_IsDirty = true; }
        }

        // Long Retry Limit
        public uint LongRetryLimit
        {
            get { return m_LongRetryLimit; }
            set { m_LongRetryLimit = value; m_IsDirty = true; }
        }

        // Short Retry Limit
        public uint ShortRetryLimit
        {
            get { return m_ShortRetryLimit; }
            set { m_ShortRetryLimit = value; m_IsDirty = true; }
        }

        // Listen Interval
        public uint ListenInterval
        {
            get { return m_ListenInterval; }
            set { m_ListenInterval = value; m_IsDirty = true; }
        }

        // DtimWindow
        public uint DtimWindow
        {
            get { return m_DtimWindow; }
            set { m_DtimWindow = value; m_IsDirty = true; }
        }

        // AtimWindow
        public uint AtimWindow
        {
            get { return m_AtimWindow; }
            set { m_AtimWindow = value; m_IsDirty = true; }
        }

        // Active Scan Timer
        public uint ActiveScanTimer
        {
            get { return m_ActiveScanTimer; }
            set { m_ActiveScanTimer = value; m_IsDirty = true; }
        }

        // Passive Scan Timer
        public uint PassiveScanTimer
        {
            get { return m_PassiveScanTimer; }
            set { m_PassiveScanTimer = value; m_IsDirty = true; }
        }

        // Authentication Timeout
        public uint AuthenticationTimeout
        {
            get { return m_AuthenticationTimeout; }
            set { m_AuthenticationTimeout = value; m_IsDirty = true; }
        }

        // Association Timeout
        public uint AssociationTimeout
        {
            get { return m_AssociationTimeout; }
            set { m_AssociationTimeout = value; m_IsDirty = true; }
        }

        // Antenna Config Rx/Tx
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

        // Preamble Type
        public uint PreambleType
        {
            get { return m_PreambleType; }
            set { m_PreambleType = value; m_IsDirty = true; }
        }

        // Background scan(BSS) and roaming
        // RoamingEnabled
        public Byte RoamingEnabled
        {
            get { return m_RoamingEnabled; }
            set { m_RoamingEnabled = value; m_IsDirty = true; }
        }

        // RoamingRSSI
        public Byte RoamingRSSI
        {
            get { return m_RoamingRSSI; }
            set { m_RoamingRSSI = value; m_IsDirty = true; }
        }

        // RoamingBoundary
        public Byte RoamingBoundary
        {
            get { return m_RoamingBoundary; }
            set { m_RoamingBoundary = value; m_IsDirty = true; }
        }

        // RoamingFreq
        public Byte RoamingFreq
        {
            get { return m_RoamingFreq; }
            set { m_RoamingFreq = value; m_IsDirty = true; }
        }
        #endregion

        #region "Encryption and security related configuration"

        public ushort AuthenticationTypeFlag
        {
            get { return m_AuthenticationTypeFlag; }
        }

        public ushort AuthenticationType
        {
            get { return m_AuthenticationType; }
            set { m_AuthenticationType = value; m_IsDirty = true; }
        }

        /// <summary>
        /// Sent as a single byte, followed by the three reserved WPA bytes.
        /// </summary>
        public Byte WpaTypeUsed
        {
            get { return m_WPAType; }
            set { m_WPAType = value; m_IsDirty = true; }
        }

        /// <summary>
        /// Stored as a ushort. From version 258 on, only its low byte is sent and received.
        /// </summary>
        public ushort WepModeUsed
        {
            get { return m_WepModeUsed; }
            set { m_WepModeUsed = value; m_IsDirty = true; }
        }

        /// <summary>
        /// Sent only for version 258 or later, as the byte after the WEP mode. SetWepKey64 and
        /// SetWepKey128 also overwrite it.
        /// </summary>
        public ushort WepKeySelected
        {
            get { return m_WepKeySelected; }
            set { m_WepKeySelected = value; m_IsDirty = true; }
        }
        #endregion

        public string WirelessFwVersion
        {
            // Joins the three numbers in decimal. For example, major 2, minor 10 and variant 3
            // give "2.10.3". All three are 0 before a parse or import.
            get { return m_WirelessFwMajor.ToString() + "." + m_WirelessFwMinor.ToString() + "." + m_WirelessFwVariant.ToString(); }
        }

        public AccessPointInfoV2[] APLists
        {
            get { return m_ApLists; }
        }

        public override COMMANDID QueryCommandID
        {
            // Both command IDs are fixed numbers cast to COMMANDID and reported to the base class
            // through these overrides.
            get { return (COMMANDID)0x4400; }
        }

        public override COMMANDID UpdateCommandID
        {
            get { return (COMMANDID)0x0400; }
        }

        #region "Encrypting data"

        /// <summary>
        /// Scrambles each byte in three steps: swap its two nibbles, invert all bits, then XOR with
        /// a key byte taken from the station MAC address. The output has the same length as the
        /// input. SetWepKey64 and SetWepKey128 are its callers here.
        /// </summary>
        public byte[] JALBEBEX01Encrypt(byte[] values)
        {
            // The 128-byte key repeats MAC bytes 0 to 5 cyclically. Input longer than 128 bytes
            // throws IndexOutOfRangeException at key[i], and the MAC Address must hold at least
            // six bytes.
            byte[] key = new Byte[128];
            byte[] blob = new Byte[values.Length];
            byte octet = 0;

            for (int i = 0; i < key.Length; i++)
                key[i] = m_StationMacAddress.Address[i % 6];

            for (int i = 0; i < values.Length; i++)
            {
                // Worked example: input 0x12 swaps to 0x21, and ~ gives 0xDE in the low byte. XOR
                // with a MAC byte of 0x0A gives 0xD4. The byte cast drops the high bits that ~
                // sets on the int.
                octet = (byte)((values[i] << 4) & 0xF0);
                octet |= (byte)((values[i] >> 4) & 0x0F);
                blob[i] = (byte)(~octet ^ key[i]);
            }

            return blob;
        }

        /// <summary>
        /// Accepts exactly 5 key bytes and otherwise returns false with nothing changed. Index 0 to
        /// 3 picks the slot, marks it selected and sets m_WepKeyChanged to 1 &lt;&lt; index (1, 2,
        /// 4 or 8). Any other index leaves the slots and both words untouched, yet still sets
        /// m_IsDirty and returns true.
        /// </summary>
        public bool SetWepKey64(int index, byte[] values)
        {
            if (values.Length != 5) 
                return false;

            // The whole input is scrambled first, then only the first 5 result bytes are copied
            // into the chosen slot.
            byte[] cipherKey = JALBEBEX01Encrypt(values);

            switch (index)
            {
                case 0: Array.Copy(cipherKey, m_Wep64Key1, 5); m_WepKeySelected = 0; m_WepKeyChanged = 1; break;
                case 1: Array.Copy(cipherKey, m_Wep64Key2, 5); m_WepKeySelected = 1; m_WepKeyChanged = 2; break;
                case 2: Array.Copy(cipherKey, m_Wep64Key3, 5); m_WepKeySelected = 2; m_WepKeyChanged = 4; break;
                case 3: Array.Copy(cipherKey, m_Wep64Key4, 5); m_WepKeySelected = 3; m_WepKeyChanged = 8; break;
            }

            m_IsDirty = true;
            return true;
        }

        /// <summary>
        /// Needs exactly 13 bytes, which it stores scrambled in the single 128-bit slot. It selects
        /// key 0 and sets m_WepKeyChanged to 0x100, a bit separate from the four 64-bit key bits.
        /// </summary>
        public bool SetWepKey128(int index, byte[] values)
        {
            if (values.Length != 13)
                return false;

            byte[] cipherKey = JALBEBEX01Encrypt(values);
            Array.Copy(cipherKey, m_Wep128Key, 13);
            m_WepKeySelected = 0;
            m_WepKeyChanged = 0x100;
            m_IsDirty = true;
            return true;
        }

        /// <summary>
        /// Copies len raw bytes, unscrambled, when len is 8 to 64, and returns false otherwise.
        /// values must hold at least len bytes or Array.Copy throws ArgumentException. A shorter
        /// key leaves any bytes past len as an earlier call wrote them.
        /// </summary>
        public bool SetWAPKey(int len, byte[] values)
        {
            if (len < 8 || len > 64)
                return false;

            Array.Copy(values, m_WPA, len);
            m_IsDirty = true;

            return true;
        }

        #endregion

        #region "Serialization and deserialization API"

        /// <summary>
        /// Writes the update payload in a fixed order and converts multi-byte numbers with hton. It
        /// sets ExtraDataLength to the payload size and then calls the base method with the same
        /// buffer and hashedPassword. Returns the payload size plus HEADER_SIZE, or -1 after
        /// logging if any exception occurs, for example when dataBuffer is too small.
        /// </summary>
        public override int GetUpdateDataBlob(byte[] dataBuffer, byte[] hashedPassword)
        {
            try
            {
                // The return value adds HEADER_SIZE to sink.Current, so Current here counts
                // payload bytes only.
                SelfMarshalledStruct sink = new SelfMarshalledStruct(dataBuffer, HEADER_SIZE);
                uint[] reserved;
                uint dummy = 0;

                sink.Seek(0);
                // The header word is written back exactly as read, with no hton, matching the raw
                // comparison in ParseDataBlob.
                sink.Serialize(m_Header);
                sink.Serialize(SelnoviaNetUtil.hton(m_Version));
                sink.Serialize(SelnoviaNetUtil.hton(m_HdrReserved));
                // Only the TCP/IP configuration word is written. The flag word that ParseDataBlob
                // reads before it has no slot in this layout.
                sink.Serialize(SelnoviaNetUtil.hton(m_TCPIPCfg));

                sink.Serialize(m_IPAddress);
                sink.Serialize(m_Subnetmask);
                sink.Serialize(m_DefaultGateway);
                sink.Serialize(m_NwReserved);
                sink.Serialize(SelnoviaNetUtil.hton(m_Region));
                sink.Serialize(SelnoviaNetUtil.hton(m_Mode));
                sink.Serialize(SelnoviaNetUtil.hton(m_Channel));
                sink.Serialize(SelnoviaNetUtil.hton(m_SpeedUnitKbps));
                // No AP MAC, AP SSID or speed support list is written. The station MAC follows
                // directly after the current speed.
                sink.Serialize(SelnoviaNetUtil.hton(m_SpeedCurrent));

                sink.Serialize(m_StationMacAddress);
                sink.Serialize(SelnoviaNetUtil.hton(m_StationMacAddressPadding));
                sink.Serialize(SelnoviaNetUtil.hton(m_StationSSIDReserved));
                sink.Serialize(SelnoviaNetUtil.hton(m_StationSSIDLength));
                // The SSID is emitted as ASCII bytes with start 0 and count 32, the same width
                // ParseDataBlob reads.
                sink.Serialize(Encoding.ASCII.GetBytes(m_StationSSID), 0, 32);

                sink.Serialize(SelnoviaNetUtil.hton(m_ParaConf));
                // This layout has a zero word between ParaConf and the beacon interval.
                // ParseDataBlob reads no word there.
                sink.Serialize(SelnoviaNetUtil.hton(dummy));
                sink.Serialize(SelnoviaNetUtil.hton(m_BeaconInterval));
                sink.Serialize(SelnoviaNetUtil.hton(m_RTSThreshold));
                sink.Serialize(SelnoviaNetUtil.hton(m_FragThreshold));
                sink.Serialize(SelnoviaNetUtil.hton(m_LongRetryLimit));
                sink.Serialize(SelnoviaNetUtil.hton(m_ShortRetryLimit));
                sink.Serialize(SelnoviaNetUtil.hton(m_ListenInterval));
                sink.Serialize(SelnoviaNetUtil.hton(m_DtimWindow));
                sink.Serialize(SelnoviaNetUtil.hton(m_AtimWindow));
                sink.Serialize(SelnoviaNetUtil.hton(m_ActiveScanTimer));
                sink.Serialize(SelnoviaNetUtil.hton(m_PassiveScanTimer));
                sink.Serialize(SelnoviaNetUtil.hton(m_AuthenticationTimeout));
                sink.Serialize(SelnoviaNetUtil.hton(m_AssociationTimeout));
                // PreambleType goes before AntennaConfig and TxPower here and in ParseDataBlob, so
                // the wire order differs from the property order.
                sink.Serialize(SelnoviaNetUtil.hton(m_PreambleType));
                sink.Serialize(SelnoviaNetUtil.hton(m_AntennaConfig));
                sink.Serialize(SelnoviaNetUtil.hton(m_TxPower));
                // m_ConfigPara comes only from the last parse. Nothing else in this class changes
                // it.
                sink.Serialize(SelnoviaNetUtil.hton(m_ConfigPara));
                sink.Serialize(m_ConfigReserved);
                sink.Serialize(m_WPAType);
                sink.Serialize(m_WpaReserved);
                sink.Serialize(m_RoamingEnabled);
                sink.Serialize(m_RoamingRSSI);
                sink.Serialize(m_RoamingBoundary);
                sink.Serialize(m_RoamingFreq);

                sink.Serialize(SelnoviaNetUtil.hton(m_AuthenticationType));
                // Both branches emit two bytes, so later offsets are the same for either version.
                // Version 258 and later split them into a WEP mode byte and a selected-key byte.
                if (m_Version < 258)
                    sink.Serialize(SelnoviaNetUtil.hton(m_WepModeUsed));
                else
                {
                    byte octet = (byte)m_WepModeUsed;
                    sink.Serialize(octet);
                    octet = (byte)m_WepKeySelected;
                    sink.Serialize(octet);
                }
                // In ParseDataBlob, the matching slot is read into m_WepKeySupported, but here
                // m_WepKeyChanged, as set by the key setters or import, is written.
                sink.Serialize(SelnoviaNetUtil.hton(m_WepKeyChanged));
                sink.Serialize(SelnoviaNetUtil.hton(m_WepKeyEncrypt));

                sink.Serialize(m_Wep64Key1);
                sink.Serialize(m_Wep64Key2);
                sink.Serialize(m_Wep64Key3);
                sink.Serialize(m_Wep64Key4);
                sink.Serialize(m_Wep128Key);

                sink.Serialize(SelnoviaNetUtil.hton(m_EapConfigEncrypt));
                sink.Serialize(SelnoviaNetUtil.hton(m_EapConfigFlag));
                sink.Serialize(m_EapPara);

                sink.Serialize(SelnoviaNetUtil.hton(m_NamePassChanged));
                sink.Serialize(SelnoviaNetUtil.hton(m_NamePassAuthen));
                // A zero uint follows the name/password authentication word.
                sink.Serialize(SelnoviaNetUtil.hton(dummy));

                sink.Serialize(SelnoviaNetUtil.hton(m_EapNameLength));
                sink.Serialize(SelnoviaNetUtil.hton(m_EapPasswordLength));

                sink.Serialize(Encoding.ASCII.GetBytes(m_EapName), 0, 64);
                sink.Serialize(Encoding.ASCII.GetBytes(m_EapPassword), 0, 64);

                // Version 258 and later append the 64-byte WPA buffer after the EAP name and
                // password.
                if (m_Version >= 258)
                    sink.Serialize(m_WPA);

                // Eight zero words close the payload.
                reserved = new uint[8];
                sink.Serialize(reserved); // reserved with zeros

                // Set before the base call so the base method sees this payload's length.
                ExtraDataLength = (ushort)sink.Current;

                base.GetUpdateDataBlob(dataBuffer, hashedPassword);

                return sink.Current + HEADER_SIZE;
            }
            catch (IndexOutOfRangeException outOfRangeException)
            {
                // Index errors and any other exception are logged under this object's ToString
                // text and reported as -1. Callers must check for a negative length.
                SelnoviaLog.WriteLog(MsgLevel.Error, outOfRangeException.Message, this.ToString());
                return -1;
            }
            catch (Exception ex)
            {
                SelnoviaLog.WriteLog(MsgLevel.Error, ex.Message, this.ToString());
                return -1;
            }
        }

        /// <summary>
        /// Reads the device's configuration field by field in the exact order below, starting where
        /// base.ParseDataBlob(data, 0) leaves off and converting multi-byte numbers with ntoh.
        /// Returns the position after the last access-point record, or -1 on
        /// IndexOutOfRangeException. A bad header signature, or any other exception, reaches the
        /// caller, because only index errors are caught here.
        /// </summary>
        public override int ParseDataBlob(byte[] data, int offset)
        {
            try
            {
                SelfMarshalledStruct source = new SelfMarshalledStruct(data, 0);

                // The base parse consumes its own leading data and returns the position where this
                // class's payload begins.
                source.Seek(base.ParseDataBlob(data, 0));

                // Verify the header signature of the data before the memory copy since the structure might be different
                m_Header = source.Deserilize(m_Header);
                // Checked before any other field is stored, so a payload with a foreign layout
                // never overwrites the remaining fields.
                if (m_Header != WirelessInfoV2.NETCONFEX_HEADER)
                {
                    string msg = "Invalid wireless configuration message header";
                    SelnoviaLog.WriteLog(MsgLevel.Error, msg);
                    throw new Exception(msg);
                }

                // Stored before the WEP branch below and before any later GetUpdateDataBlob call,
                // because both choose layouts by it.
                m_Version = SelnoviaNetUtil.ntoh(source.Deserilize(m_Version));
                m_HdrReserved = SelnoviaNetUtil.ntoh(source.Deserilize(m_HdrReserved));
                m_TCPIPCfgFlag = SelnoviaNetUtil.ntoh(source.Deserilize(m_TCPIPCfgFlag));
                m_TCPIPCfg = SelnoviaNetUtil.ntoh(source.Deserilize(m_TCPIPCfg));
                m_IPAddress = source.Deserilize(m_IPAddress);
                m_Subnetmask = source.Deserilize(m_Subnetmask);
                m_DefaultGateway = source.Deserilize(m_DefaultGateway);
                for (int i = 0; i < m_NwReserved.Length; i++)
                    m_NwReserved[i] = SelnoviaNetUtil.ntoh(source.Deserilize(m_NwReserved[i]));

                m_RegionFlag = SelnoviaNetUtil.ntoh(source.Deserilize(m_RegionFlag));
                m_Region = SelnoviaNetUtil.ntoh(source.Deserilize(m_Region));
                m_ModeFlag = SelnoviaNetUtil.ntoh(source.Deserilize(m_ModeFlag));
                m_Mode = SelnoviaNetUtil.ntoh(source.Deserilize(m_Mode));
                m_Channel = SelnoviaNetUtil.ntoh(source.Deserilize(m_Channel));
                m_SpeedUnitKbps = SelnoviaNetUtil.ntoh(source.Deserilize(m_SpeedUnitKbps));
                m_SpeedCurrent = SelnoviaNetUtil.ntoh(source.Deserilize(m_SpeedCurrent));
                for (int i = 0; i < m_SpeedSupport.Length; i++)
                    m_SpeedSupport[i] = SelnoviaNetUtil.ntoh(source.Deserilize(m_SpeedSupport[i]));

                m_APMacAddress = source.Deserilize(m_APMacAddress);

                m_APMacAddressPadding = SelnoviaNetUtil.ntoh(source.Deserilize(m_APMacAddressPadding));
                m_APSSIDReserved = SelnoviaNetUtil.ntoh(source.Deserilize(m_APSSIDReserved));
                m_APSSIDLength = SelnoviaNetUtil.ntoh(source.Deserilize(m_APSSIDLength));
                // SSIDs are read from fixed 32-byte fields. The length words read just before are
                // kept but do not size the strings.
                m_APSSID = source.Deserilize(m_APSSID, 32);

                m_StationMacAddress = source.Deserilize(m_StationMacAddress);

                m_StationMacAddressPadding = SelnoviaNetUtil.ntoh(source.Deserilize(m_StationMacAddressPadding));
                m_StationSSIDReserved = SelnoviaNetUtil.ntoh(source.Deserilize(m_StationSSIDReserved));
                m_StationSSIDLength = SelnoviaNetUtil.ntoh(source.Deserilize(m_StationSSIDLength));
                m_StationSSID = source.Deserilize(m_StationSSID, 32);
                m_ParaConf = SelnoviaNetUtil.ntoh(source.Deserilize(m_ParaConf));
                m_BeaconInterval = SelnoviaNetUtil.ntoh(source.Deserilize(m_BeaconInterval));
                m_RTSThreshold = SelnoviaNetUtil.ntoh(source.Deserilize(m_RTSThreshold));
                m_FragThreshold = SelnoviaNetUtil.ntoh(source.Deserilize(m_FragThreshold));
                m_LongRetryLimit = SelnoviaNetUtil.ntoh(source.Deserilize(m_LongRetryLimit));
                m_ShortRetryLimit = SelnoviaNetUtil.ntoh(source.Deserilize(m_ShortRetryLimit));
                m_ListenInterval = SelnoviaNetUtil.ntoh(source.Deserilize(m_ListenInterval));
                m_DtimWindow = SelnoviaNetUtil.ntoh(source.Deserilize(m_DtimWindow));
                m_AtimWindow = SelnoviaNetUtil.ntoh(source.Deserilize(m_AtimWindow));
                m_ActiveScanTimer = SelnoviaNetUtil.ntoh(source.Deserilize(m_ActiveScanTimer));
                m_PassiveScanTimer = SelnoviaNetUtil.ntoh(source.Deserilize(m_PassiveScanTimer));
                m_AuthenticationTimeout = SelnoviaNetUtil.ntoh(source.Deserilize(m_AuthenticationTimeout));
                m_AssociationTimeout = SelnoviaNetUtil.ntoh(source.Deserilize(m_AssociationTimeout));
                m_PreambleType = SelnoviaNetUtil.ntoh(source.Deserilize(m_PreambleType));
                m_AntennaConfig = SelnoviaNetUtil.ntoh(source.Deserilize(m_AntennaConfig));
                m_TxPower = SelnoviaNetUtil.ntoh(source.Deserilize(m_TxPower));
                m_ConfigPara = SelnoviaNetUtil.ntoh(source.Deserilize(m_ConfigPara));
                for (int i = 0; i < m_ConfigReserved.Length; i++)
                    m_ConfigReserved[i] = SelnoviaNetUtil.ntoh(source.Deserilize(m_ConfigReserved[i]));

                m_WPAType = source.Deserilize(m_WPAType);
                for (int i = 0; i < m_WpaReserved.Length; i++)
                    m_WpaReserved[i] = source.Deserilize(m_WpaReserved[i]);

                m_RoamingEnabled = source.Deserilize(m_RoamingEnabled);
                m_RoamingRSSI = source.Deserilize(m_RoamingRSSI);
                m_RoamingBoundary = source.Deserilize(m_RoamingBoundary);
                m_RoamingFreq = source.Deserilize(m_RoamingFreq);

                m_AuthenticationTypeFlag = SelnoviaNetUtil.ntoh(source.Deserilize(m_AuthenticationTypeFlag));
                m_AuthenticationType = SelnoviaNetUtil.ntoh(source.Deserilize(m_AuthenticationType));

                // For version 258 or later, the two WEP bytes are widened into the ushort fields.
                // Older data carries one big-endian ushort and leaves m_WepKeySelected unchanged.
                if (m_Version >= 258)
                {
                    byte dummy = 0;
                    dummy = source.Deserilize(dummy);
                    m_WepModeUsed = dummy;
                    dummy = source.Deserilize(dummy);
                    m_WepKeySelected = dummy;
                }
                else
                    m_WepModeUsed = SelnoviaNetUtil.ntoh(source.Deserilize(m_WepModeUsed));

                // The word after the WEP mode is stored as m_WepKeySupported. m_WepKeyChanged is
                // not read by this method.
                m_WepKeySupported = SelnoviaNetUtil.ntoh(source.Deserilize(m_WepKeySupported));
                m_WepKeyEncrypt = SelnoviaNetUtil.ntoh(source.Deserilize(m_WepKeyEncrypt));
                m_WepReserved = SelnoviaNetUtil.ntoh(source.Deserilize(m_WepReserved));

                m_EapConfigEncryptFlag = SelnoviaNetUtil.ntoh(source.Deserilize(m_EapConfigEncryptFlag));
                m_EapConfig = SelnoviaNetUtil.ntoh(source.Deserilize(m_EapConfig));
                for (int i = 0; i < m_EapPara.Length; i++)
                    m_EapPara[i] = SelnoviaNetUtil.ntoh(source.Deserilize(m_EapPara[i]));

                m_NamePassAuthenFlag = SelnoviaNetUtil.ntoh(source.Deserilize(m_NamePassAuthenFlag));
                m_NamePassAuthen = SelnoviaNetUtil.ntoh(source.Deserilize(m_NamePassAuthen));
                m_NamePassReserved = SelnoviaNetUtil.ntoh(source.Deserilize(m_NamePassReserved));
                m_EapNameLength = SelnoviaNetUtil.ntoh(source.Deserilize(m_EapNameLength));
                // Only the EAP name is read. The password, WEP keys and WPA buffer are not read
                // here, so they keep whatever this object last set.
                m_EapName = source.Deserilize(m_EapName, 64);
                for (int i = 0; i < m_Reserved.Length; i++)
                    m_Reserved[i] = SelnoviaNetUtil.ntoh(source.Deserilize(m_Reserved[i]));

                // The firmware major and minor numbers are single bytes and the variant is a
                // big-endian ushort. WirelessFwVersion joins them as text.
                m_WirelessFwMajor = source.Deserilize(m_WirelessFwMajor);
                m_WirelessFwMinor = source.Deserilize(m_WirelessFwMinor);
                m_WirelessFwVariant = SelnoviaNetUtil.ntoh(source.Deserilize(m_WirelessFwVariant));

                m_SignalStrength = SelnoviaNetUtil.ntoh(source.Deserilize(m_SignalStrength));
                m_SignalQuality = SelnoviaNetUtil.ntoh(source.Deserilize(m_SignalQuality));

                m_APListCount = SelnoviaNetUtil.ntoh(source.Deserilize(m_APListCount));
                m_APListOffset = SelnoviaNetUtil.ntoh(source.Deserilize(m_APListOffset));

                // Replaced on every parse and sized by the count word. A count of 0 gives an empty
                // array rather than null.
                m_ApLists = new AccessPointInfoV2[m_APListCount];

                for (int i = 0; i < m_APListCount; i++)
                {
                    m_ApLists[i] = new AccessPointInfoV2();
                    // Each record parses from the current position and returns the position just
                    // past itself, which becomes the start of the next record.
                    source.Seek(m_ApLists[i].ParseDataBlob(data, source.Current));
                }

                // Listeners are notified only after the whole payload, AP list included, has been
                // read. A failed parse returns or throws before this point.
                OnDataUpdated(this);
                return source.Current;
            }
            catch (IndexOutOfRangeException outOfRangeException)
            {
                SelnoviaLog.WriteLog(MsgLevel.Error, outOfRangeException.Message, this.ToString());
                return -1;
            }
        }

        /// <summary>
        /// Writes selected fields as decimal text under keys made from the "wlan" prefix. IP
        /// settings, SSID length, keys, EAP data, signal values and the AP list are not exported.
        /// Always returns true.
        /// </summary>
        public override bool ExportDeviceSetting(SelnoviaDataNode node)
        {
            string prefix = "wlan";

            node[prefix + "regionflag"].Text = m_RegionFlag.ToString();
            node[prefix + "region"].Text = m_Region.ToString();
            node[prefix + "modeflag"].Text = m_ModeFlag.ToString();
            node[prefix + "mode"].Text = m_Mode.ToString();
            node[prefix + "channel"].Text = m_Channel.ToString();
            node[prefix + "speed"].Text = m_SpeedCurrent.ToString();

            // The SSID is the only entry stored as plain text rather than a number.
            node[prefix + "ssid"].Text = m_StationSSID;

            node[prefix + "paraconf"].Text = m_ParaConf.ToString();
            node[prefix + "beacon"].Text = m_BeaconInterval.ToString();
            node[prefix + "rtsthres"].Text = m_RTSThreshold.ToString();
            node[prefix + "fragthres"].Text = m_FragThreshold.ToString();
            node[prefix + "longretry"].Text = m_LongRetryLimit.ToString();
            node[prefix + "shortretry"].Text = m_ShortRetryLimit.ToString();
            node[prefix + "listen"].Text = m_ListenInterval.ToString();
            node[prefix + "dtimwin"].Text = m_DtimWindow.ToString();
            node[prefix + "atimwin"].Text = m_AtimWindow.ToString();
            node[prefix + "activescan"].Text = m_ActiveScanTimer.ToString();
            node[prefix + "passivescan"].Text = m_PassiveScanTimer.ToString();
            node[prefix + "auth"].Text = m_AuthenticationTimeout.ToString();
            node[prefix + "association"].Text = m_AssociationTimeout.ToString();
            node[prefix + "antenna"].Text = m_AntennaConfig.ToString();
            node[prefix + "txpower"].Text = m_TxPower.ToString();
            node[prefix + "preambletype"].Text = m_PreambleType.ToString();

            node[prefix + "roamingen"].Text = m_RoamingEnabled.ToString();
            node[prefix + "roamingrssi"].Text = m_RoamingRSSI.ToString();
            node[prefix + "roamingboundary"].Text = m_RoamingBoundary.ToString();
            node[prefix + "roamingfreq"].Text = m_RoamingFreq.ToString();

            node[prefix + "authtypeflag"].Text = m_AuthenticationTypeFlag.ToString();
            node[prefix + "authtype"].Text = m_AuthenticationType.ToString();
            node[prefix + "wpatype"].Text = m_WPAType.ToString();
            node[prefix + "wepmodeused"].Text = m_WepModeUsed.ToString();
            node[prefix + "wepkeysel"].Text = m_WepKeySelected.ToString();
            node[prefix + "wepkeychg"].Text = m_WepKeyChanged.ToString();

            node[prefix + "fwmajor"].Text = m_WirelessFwMajor.ToString();
            node[prefix + "fwminor"].Text = m_WirelessFwMinor.ToString();
            node[prefix + "fwvariant"].Text = m_WirelessFwVariant.ToString();

            return true;
        }

        /// <summary>
        /// Reads the keys that ExportDeviceSetting writes. It passes 0 to each getter, except
        /// 0xFFFF for speed to match that field's initial value. It also overwrites the flag words
        /// and firmware numbers that are otherwise read-only, then returns true.
        /// </summary>
        public override bool ImportDeviceSetting(SelnoviaDataNode node)
        {
            string prefix = "wlan";

            m_RegionFlag = node[prefix + "regionflag"].GetUInt32(0);
            m_Region = node[prefix + "region"].GetUInt32(0);
            m_ModeFlag = node[prefix + "modeflag"].GetUInt32(0);
            m_Mode = node[prefix + "mode"].GetUInt32(0);
            m_Channel = node[prefix + "channel"].GetUInt32(0);
            m_SpeedCurrent = node[prefix + "speed"].GetUInt16(0xFFFF);

            // Assigned directly from Text. If Text is null, the Length call on the next line
            // throws NullReferenceException.
            m_StationSSID = node[prefix + "ssid"].Text;
            m_StationSSIDLength = (ushort)m_StationSSID.Length;

            m_ParaConf = node[prefix + "paraconf"].GetUInt32(0);
            m_BeaconInterval = node[prefix + "beacon"].GetUInt32(0);
            m_RTSThreshold = node[prefix + "rtsthres"].GetUInt32(0);
            m_FragThreshold = node[prefix + "fragthres"].GetUInt32(0);
            m_LongRetryLimit = node[prefix + "longretry"].GetUInt32(0);
            m_ShortRetryLimit = node[prefix + "shortretry"].GetUInt32(0);
            m_ListenInterval = node[prefix + "listen"].GetUInt32(0);
            m_DtimWindow = node[prefix + "dtimwin"].GetUInt32(0);
            m_AtimWindow = node[prefix + "atimwin"].GetUInt32(0);
            m_ActiveScanTimer = node[prefix + "activescan"].GetUInt32(0);
            m_PassiveScanTimer = node[prefix + "passivescan"].GetUInt32(0);
            m_AuthenticationTimeout = node[prefix + "auth"].GetUInt32(0);
            m_AssociationTimeout = node[prefix + "association"].GetUInt32(0);
            m_AntennaConfig = node[prefix + "antenna"].GetUInt32(0);
            m_TxPower = node[prefix + "txpower"].GetUInt32(0);
            m_PreambleType = node[prefix + "preambletype"].GetByte(0);

            m_RoamingEnabled = node[prefix + "roamingen"].GetByte(0);
            m_RoamingRSSI = node[prefix + "roamingrssi"].GetByte(0);
            m_RoamingBoundary = node[prefix + "roamingboundary"].GetByte(0);
            m_RoamingFreq = node[prefix + "roamingfreq"].GetByte(0);
            m_AuthenticationTypeFlag = node[prefix + "authtypeflag"].GetUInt16(0);
            m_AuthenticationType = node[prefix + "authtype"].GetUInt16(0);
            m_WPAType = node[prefix + "wpatype"].GetByte(0);
            m_WepModeUsed = node[prefix + "wepmodeused"].GetUInt16(0);
            m_WepKeySelected = node[prefix + "wepkeysel"].GetUInt16(0);
            m_WepKeyChanged = node[prefix + "wepkeychg"].GetUInt16(0);

            m_WirelessFwMajor = node[prefix + "fwmajor"].GetByte(0);
            m_WirelessFwMinor = node[prefix + "fwminor"].GetByte(0);
            m_WirelessFwVariant = node[prefix + "fwvariant"].GetUInt16(0);

            // The object is marked dirty once for the whole import, whether or not any value
            // actually changed.
            m_IsDirty = true;
            return true;
        }
        #endregion
    }
}
