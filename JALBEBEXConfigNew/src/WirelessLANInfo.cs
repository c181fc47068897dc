/*
 * Defines the numeric codes used for wireless and Ethernet settings, and a WirelessLanInfo class
 * that holds one wireless LAN's configuration. Each property setter stores a value and marks the
 * object dirty. GetUpdateDataBlob writes every field in a fixed order into a buffer after a
 * header, then lets the base class finish the buffer. ParseDataBlob lets the base consume the
 * header and then reads the fields back in the same order, so the two sequences must change
 * together. The instance index picks which pair of query and update command IDs the object uses.
 */
using System;
using System.Text;
using SelbeVex;
using JALBEBEXConfigBase;

namespace JALBEBEXConfigNew
{
    /// <summary>
    /// Values are implicit, 0 to 3 in declaration order, so inserting a member shifts every later
    /// value.
    /// </summary>
    public enum EncryptionMode
    {
        None,
        WEP,
        WPA_Personal,
        WPAWPA2_Enterprise
    }

    /// <summary>
    /// Each value is a distinct bit (1, 2, 4, 8, 16), so several can be OR-ed into one number, for
    /// example OpenSystem | ShareKey = 3.
    /// </summary>
    public enum AuthType
    {
        OpenSystem = 1,
        ShareKey = 2,
        Automatic = 4,
        WPA_PSK = 8,
        WPA2_PSK = 16
    }

    /// <summary>
    /// 46 entries, AT = 0 through ZA = 45, in the same order as the four Country_ enums below.
    /// </summary>
    public enum CountryCode
    {
        AT = 0,
        AU,
        BE,
        BR,
        CA,
        CH,
        CN,
        CY,
        CZ,
        DE,
        DK,
        EE,
        ES,
        FI,
        FR,
        GB,
        GR,
        HK,
        HU,
        ID,
        IE,
        IL,
        IN,
        IS,
        IT,
        JP,
        KR,
        LT,
        LU,
        LV,
        MX,
        MY,
        NL,
        NO,
        NZ,
        PH,
        PL,
        PT,
        SE,
        SG,
        SI,
        SK,
        TH,
        TW,
        US,
        ZA
    }

    /// <summary>
    /// Same values as CountryCode (0 to 45); this is the first of four blocks of 46 that follow one
    /// after another.
    /// </summary>
    public enum Country_Legacy
    {
        AT = 0,
        AU,
        BE,
        BR,
        CA,
        CH,
        CN,
        CY,
        CZ,
        DE,
        DK,
        EE,
        ES,
        FI,
        FR,
        GB,
        GR,
        HK,
        HU,
        ID,
        IE,
        IL,
        IN,
        IS,
        IT,
        JP,
        KR,
        LT,
        LU,
        LV,
        MX,
        MY,
        NL,
        NO,
        NZ,
        PH,
        PL,
        PT,
        SE,
        SG,
        SI,
        SK,
        TH,
        TW,
        US,
        ZA
    }

    /// <summary>
    /// Starts at 46, right after the legacy block, so a country's value is its legacy index plus
    /// 46; US is 44 there and 90 here.
    /// </summary>
    public enum Country_HT20
    {
        AT = 46,
        AU,
        BE,
        BR,
        CA,
        CH,
        CN,
        CY,
        CZ,
        DE,
        DK,
        EE,
        ES,
        FI,
        FR,
        GB,
        GR,
        HK,
        HU,
        ID,
        IE,
        IL,
        IN,
        IS,
        IT,
        JP,
        KR,
        LT,
        LU,
        LV,
        MX,
        MY,
        NL,
        NO,
        NZ,
        PH,
        PL,
        PT,
        SE,
        SG,
        SI,
        SK,
        TH,
        TW,
        US,
        ZA
    }

    /// <summary>
    /// Starts at 92 = 2 × 46; US is 92 + 44 = 136.
    /// </summary>
    public enum Country_HT40
    {
        AT = 92,
        AU,
        BE,
        BR,
        CA,
        CH,
        CN,
        CY,
        CZ,
        DE,
        DK,
        EE,
        ES,
        FI,
        FR,
        GB,
        GR,
        HK,
        HU,
        ID,
        IE,
        IL,
        IN,
        IS,
        IT,
        JP,
        KR,
        LT,
        LU,
        LV,
        MX,
        MY,
        NL,
        NO,
        NZ,
        PH,
        PL,
        PT,
        SE,
        SG,
        SI,
        SK,
        TH,
        TW,
        US,
        ZA
    }

    /// <summary>
    /// Starts at 138 = 3 × 46; US is 182 and ZA, the highest of all four blocks, is 183.
    /// </summary>
    public enum Country_VHT80
    {
        AT = 138,
        AU,
        BE,
        BR,
        CA,
        CH,
        CN,
        CY,
        CZ,
        DE,
        DK,
        EE,
        ES,
        FI,
        FR,
        GB,
        GR,
        HK,
        HU,
        ID,
        IE,
        IL,
        IN,
        IS,
        IT,
        JP,
        KR,
        LT,
        LU,
        LV,
        MX,
        MY,
        NL,
        NO,
        NZ,
        PH,
        PL,
        PT,
        SE,
        SG,
        SI,
        SK,
        TH,
        TW,
        US,
        ZA
    }

    /// <summary>
    /// Each channel is one bit, with channel 1 on the top bit and each later channel one bit lower,
    /// so the 14 channels use bits 31 to 18 and the low 18 bits are unused; channels 1 and 6
    /// together give 0x80000000 | 0x04000000 = 0x84000000.
    /// </summary>
    public enum Channel24G : uint
    {
        /// <summary>
        /// The 1u keeps the shift unsigned, because casting the negative int constant 1 &lt;&lt; 31
        /// to uint would not compile; the later shifts stay positive as int.
        /// </summary>
        CHAN24G_1 = (uint)(1u << 31),
        CHAN24G_2 = (uint)(1 << 30),
        CHAN24G_3 = (uint)(1 << 29),
        CHAN24G_4 = (uint)(1 << 28),
        CHAN24G_5 = (uint)(1 << 27),
        CHAN24G_6 = (uint)(1 << 26),
        CHAN24G_7 = (uint)(1 << 25),
        CHAN24G_8 = (uint)(1 << 24),
        CHAN24G_9 = (uint)(1 << 23),
        CHAN24G_10 = (uint)(1 << 22),
        CHAN24G_11 = (uint)(1 << 21),
        CHAN24G_12 = (uint)(1 << 20),
        CHAN24G_13 = (uint)(1 << 19),
        CHAN24G_14 = (uint)(1 << 18)
    }

    /// <summary>
    /// The 28 channels sit on bits 31 down to 4, with channel 36 on the top bit, and bits 3 to 0
    /// are unused; channels 36 and 149 together give 0x80000000 | 0x100 = 0x80000100.
    /// </summary>
    public enum Channel5G : uint
    {
        CHAN5G_36 = (uint)(1u << 31),
        CHAN5G_38 = (uint)(1 << 30),
        CHAN5G_40 = (uint)(1 << 29),
        CHAN5G_42 = (uint)(1 << 28),
        CHAN5G_44 = (uint)(1 << 27),
        CHAN5G_46 = (uint)(1 << 26),
        CHAN5G_48 = (uint)(1 << 25),
        CHAN5G_52 = (uint)(1 << 24),
        CHAN5G_56 = (uint)(1 << 23),
        CHAN5G_60 = (uint)(1 << 22),
        CHAN5G_64 = (uint)(1 << 21),
        CHAN5G_100 = (uint)(1 << 20),
        CHAN5G_104 = (uint)(1 << 19),
        CHAN5G_108 = (uint)(1 << 18),
        CHAN5G_112 = (uint)(1 << 17),
        CHAN5G_116 = (uint)(1 << 16),
        CHAN5G_120 = (uint)(1 << 15),
        CHAN5G_124 = (uint)(1 << 14),
        CHAN5G_128 = (uint)(1 << 13),
        CHAN5G_132 = (uint)(1 << 12),
        CHAN5G_136 = (uint)(1 << 11),
        CHAN5G_140 = (uint)(1 << 10),
        CHAN5G_144 = (uint)(1 << 9),
        CHAN5G_149 = (uint)(1 << 8),
        CHAN5G_153 = (uint)(1 << 7),
        CHAN5G_157 = (uint)(1 << 6),
        CHAN5G_161 = (uint)(1 << 5),
        CHAN5G_165 = (uint)(1 << 4),
    }

    public enum APInfo_NetType
    {
        Infrastructure = 1,
        AdHoc = 2
    }

    public enum OperationSelectMode
    {
        AccessPoint = 0,
        Client = 1,
        Repeater = 2
    }

    public enum BandSelectMode
    {
        Band24G = 0
        , Band5G = 1
    }

    public enum ChannelSelectMode
    {
        Auto = 0,
        Manual = 1
    }

    /// <summary>
    /// Explicit values 0 to 5; HT40P and HT40N are separate codes alongside plain HT40.
    /// </summary>
    public enum BandWidthSelectMode
    {
        Legacy = 0
        , HT20 = 1
        , HT40 = 2
        , HT40P = 3
        , HT40N = 4
        , VHT80 = 5
    }

    /// <summary>
    /// All = 3 is numerically Dhcp | Bootp (1 | 2).
    /// </summary>
    public enum EthernetIpRetrieveModes
    {
        StaticIp = 0,
        Dhcp = 1,
        Bootp = 2,
        All = 3
    }
    /// <summary>
    /// The WepEncription defines the encription of a WEP
    /// </summary>
    public class WepEncription
    {
        /// <summary>
        /// The wepKey is plain wep key user defined
        /// </summary>
        public string wepKey;
        /// <summary>
        /// wepAscii means encription by hex or ascii
        /// </summary>
        public byte wepAscii;
    }

    /// <summary>
    /// The WirelessLanInfo defines the configuration of a wireless LAN index
    /// </summary>
    public class WirelessLanInfo : ConfigDataBase
    {
        #region Variables
        /// <summary>
        /// Only compared with 1, in QueryCommandID and UpdateCommandID; 0 and every other value
        /// select the WILAN0 commands, and the parameterless constructor leaves it at 0.
        /// </summary>
        private int m_Index;
        /// <summary>
        /// Has no property: ParseDataBlob reads it first and GetUpdateDataBlob writes it back
        /// first, so an update repeats the last parsed version, or 0 if nothing has been parsed.
        /// </summary>
        private byte m_Version;
        /// <summary>
        /// A byte for enable value
        /// </summary>
        private byte m_Enable;
        /// <summary>
        /// A byte for operation mode
        /// </summary>
        private byte m_OPMode;
        /// <summary>
        /// A byte for line designation
        /// </summary>
        private byte m_WlanId;
        /// <summary>
        /// A string to defined SSID
        /// </summary>
        private string m_SSID;
        /// <summary>
        /// A array of bytes for MAC address
        /// </summary>
        private byte[] m_BSSID;
        /// <summary>
        /// A byte for APHiden
        /// </summary>
        private byte m_APHiden;
        /// <summary>
        /// A byte for Band, 0:2.4GHz, 1:5GHz
        /// </summary>
        private byte m_Band;
        /// <summary>
        /// A byte for band width
        /// </summary>
        private byte m_BandWidth;
        /// <summary>
        /// A byte for country code
        /// </summary>
        private byte m_Country;
        /// <summary>
        /// A double word for frequency 2.4GHz
        /// </summary>
        private uint m_Channel2GCapability;
        /// <summary>
        /// A double word for frequency 5GHz
        /// </summary>
        private uint m_Channel5GCapability;
        /// <summary>
        /// A byte for encryption mode
        /// </summary>
        private byte m_Encryption;
        /// <summary>
        /// A byte for WEP key index 1~4
        /// </summary>
        private byte m_WepKeyIndex;
        /// <summary>
        /// A struct with char string and a ascii flag
        /// </summary>
        private WepEncription[] m_Wep;
        /// <summary>
        /// A byte for WPA/WPA2 version
        /// </summary>
        private byte m_WpaVersion;
        /// <summary>
        /// A byte for WPA3 Cipher
        /// </summary>
        private byte m_WpaCipher;
        /// <summary>
        /// A string for WPA3 password
        /// </summary>
        private string m_WpaPassPhrase;
        /// <summary>
        /// A byte for WPA2-Enterprise EAP type configuration
        /// </summary>
        private byte m_EnterpriseEapType;
        /// <summary>
        /// A string for WPA2-Enterprise identity of EAP process
        /// </summary>
        private string m_EnterpriseIdentity;
        /// <summary>
        /// A string for WPA2-Enterprise password
        /// </summary>
        private string m_EnterprisePrivKeyPwd;
        /// <summary>
        /// A byte for WPA2-Enterprise encryption mode
        /// </summary>
        private byte m_EnterpriseEncryption;
        /// <summary>
        /// A byte for WPA2-Enterprise backup word
        /// </summary>
        private byte[] m_Reserved2;
        /// <summary>
        /// A double word for WPA2-Enterprise radius server IP address
        /// </summary>
        private uint m_EnterpriseRadiusServerIP;
        /// <summary>
        /// A word for WPA2-Enterprise local port
        /// </summary>
        private ushort m_EnterprisePort;
        /// <summary>
        /// A string for WPA2-Enterprise share secrets between EDS and Authentication Server
        /// </summary>
        private string m_EnterpriseShareSecrets;
        /// <summary>
        /// A string for WPA2-Enterprise password
        /// </summary>
        private string m_EnterprisePwd;
        /// <summary>
        /// A byte for WPA2-Enterprise inner authentication
        /// </summary>
        private byte m_EnterpriseInnerAuth;
        /// <summary>
        /// A byte for WPA2-Enterprise backup word
        /// </summary>
        private byte[] m_Reserved3;
        #endregion
        #region Constructor
        /// <summary>
        /// Customized constructor
        /// </summary>
        public WirelessLanInfo()
        {
            // The six BSSID bytes give the six groups in the BSSID string. The string fields,
            // including each wepKey, stay null until ParseDataBlob fills them, and until then
            // GetUpdateDataBlob makes Encoding.ASCII.GetBytes throw, which its general catch turns
            // into -1.
            m_BSSID = new byte[6];
            m_Wep = new WepEncription[4];
            // Every slot gets an object so that the serialize and parse loops can reach
            // m_Wep[j].wepKey without a null element.
            for (int j = 0; j < 4; j++)
                m_Wep[j] = new WepEncription();
            m_Reserved2 = new byte[2];
            m_Reserved3 = new byte[1];
        }
        #endregion
        #region Customized constructor
        /// <summary>
        /// Customized constructor by assigned which line
        /// </summary>
        /// <param name="index">Which line of wireless LAN</param>
        public WirelessLanInfo(int index)
        {
            // Same allocations as the parameterless constructor, plus the index that selects the
            // command IDs.
            m_BSSID = new byte[6];
            m_Index = index;
            m_Wep = new WepEncription[4];
            for (int j = 0; j < 4; j++)
                m_Wep[j] = new WepEncription();
            m_Reserved2 = new byte[2];
            m_Reserved3 = new byte[1];
        }
        #endregion
        #region Public Properties
        /// <summary>
        /// If the wireless LAN enable
        /// </summary>
        public bool Enable
        {
            get
            {
                // Any nonzero byte read from the device counts as enabled.
                return (m_Enable != 0);
            }
            set
            {
                // Stores exactly 1 or 0, whatever nonzero value was parsed before.
                m_Enable = (byte)(value ? 1 : 0);
                // Every setter in this class sets m_IsDirty after storing, even when the new value
                // equals the old one.
                m_IsDirty = true;
            }
        }

        /// <summary>
        /// Raw byte passed through unchanged; no check against OperationSelectMode is made here.
        /// </summary>
        public byte OPMode
        {
            get
            {
                return m_OPMode;
            }
            set
            {
                m_OPMode = value;
                m_IsDirty = true;
            }
        }

        public byte WlanID
        {
            get
            {
                return m_WlanId;
            }
            set
            {
                m_WlanId = value;
                m_IsDirty = true;
            }
        }

        public string SSID
        {
            get
            {
                return m_SSID;
            }
            set
            {
                m_SSID = value;
                m_IsDirty = true;
            }
        }

        /// <summary>
        /// A formatted string to represent BSSID, like: 00:01:02:03:04:05
        /// </summary>
        public string BSSID
        {
            get
            {
                // Each byte becomes two lowercase hex digits and a colon, so { 0x00, 0x1A, 0x2B,
                // 0x3C, 0x4D, 0x5E } gives "00:1a:2b:3c:4d:5e:" before trimming.
                StringBuilder sbBssid = new StringBuilder(m_BSSID.Length * 2);
                foreach (Byte b in m_BSSID)
                {
                    sbBssid.AppendFormat("{0:x2}:", b);
                }
                // TrimEnd drops only the trailing colon; an empty array yields "". The property
                // has no setter, so the BSSID changes only through ParseDataBlob.
                return sbBssid.ToString().TrimEnd(':');
            }
        }

        /// <summary>
        /// Raw byte with no range check; the Country_ enums above span 0 to 183, which all fit in a
        /// byte.
        /// </summary>
        public byte Country
        {
            get
            {
                return m_Country;
            }
            set
            {
                m_Country = value;
                m_IsDirty = true;
            }
        }

        public byte BandWidth
        {
            get
            {
                return m_BandWidth;
            }
            set
            {
                m_BandWidth = value;
                m_IsDirty = true;
            }
        }

        /// <summary>
        /// Accepts any uint; in the Channel24G layout only bits 31 to 18 name channels.
        /// </summary>
        public uint Channel2GCapability
        {
            get
            {
                return m_Channel2GCapability;
            }
            set
            {
                m_Channel2GCapability = value;
                m_IsDirty = true;
            }
        }

        /// <summary>
        /// Accepts any uint; in the Channel5G layout bits 31 to 4 name channels.
        /// </summary>
        public uint Channel5GCapability
        {
            get
            {
                return m_Channel5GCapability;
            }
            set
            {
                m_Channel5GCapability = value;
                m_IsDirty = true;
            }
        }

        /// <summary>
        /// Within this class the name refers to this byte property rather than to the
        /// EncryptionMode enum, and the value is not checked against that enum.
        /// </summary>
        public byte EncryptionMode
        {
            get
            {
                return m_Encryption;
            }
            set
            {
                m_Encryption = value;
                m_IsDirty = true;
            }
        }

        /// <summary>
        /// Stored as given, with no range check against the four m_Wep slots.
        /// </summary>
        public byte WepKeyIndex
        {
            get
            {
                return m_WepKeyIndex;
            }
            set
            {
                m_WepKeyIndex = value;
                m_IsDirty = true;
            }
        }

        /// <summary>
        /// Returns the array itself, so changes a caller makes to its elements take effect but do
        /// not set m_IsDirty.
        /// </summary>
        public WepEncription[] Wep
        {
            get
            {
                return m_Wep;
            }
        }

        public byte WpaVersion
        {
            get
            {
                return m_WpaVersion;
            }
            set
            {
                m_WpaVersion = value;
                m_IsDirty = true;
            }
        }

        public byte WpaCipher
        {
            get
            {
                return m_WpaCipher;
            }
            set
            {
                m_WpaCipher = value;
                m_IsDirty = true;
            }
        }

        public string WpaPassPhrase
        {
            get
            {
                return m_WpaPassPhrase;
            }
            set
            {
                m_WpaPassPhrase = value;
                m_IsDirty = true;
            }
        }

        public byte Wpa2EnterpriseEapType
        {
            get
            {
                return m_EnterpriseEapType;
            }
            set
            {
                m_EnterpriseEapType = value;
                m_IsDirty = true;
            }
        }

        public string Wpa2EnterpriseIdentity
        {
            get
            {
                return m_EnterpriseIdentity;
            }
            set
            {
                m_EnterpriseIdentity = value;
                m_IsDirty = true;
            }
        }

        public string Wpa2EnterprisePrivKeyPwd
        {
            get
            {
                return m_EnterprisePrivKeyPwd;
            }
            set
            {
                m_EnterprisePrivKeyPwd = value;
                m_IsDirty = true;
            }
        }

        public byte Wpa2EnterpriseEncryption
        {
            get
            {
                return m_EnterpriseEncryption;
            }
            set
            {
                m_EnterpriseEncryption = value;
                m_IsDirty = true;
            }
        }

        /// <summary>
        /// Stored and serialized as a plain uint, with no conversion from dotted-address form here.
        /// </summary>
        public uint Wpa2EnterpriseRadiusServerIP
        {
            get
            {
                return m_EnterpriseRadiusServerIP;
            }
            set
            {
                m_EnterpriseRadiusServerIP = value;
                m_IsDirty = true;
            }
        }

        public ushort Wpa2EnterprisePort
        {
            get
            {
                return m_EnterprisePort;
            }
            set
            {
                m_EnterprisePort = value;
                m_IsDirty = true;
            }
        }

        public string Wpa2EnterpriseShareSecrets
        {
            get
            {
                return m_EnterpriseShareSecrets;
            }
            set
            {
                m_EnterpriseShareSecrets = value;
                m_IsDirty = true;
            }
        }

        public string Wpa2EnterprisePwd
        {
            get
            {
                return m_EnterprisePwd;
            }
            set
            {
                m_EnterprisePwd = value;
                m_IsDirty = true;
            }
        }

        public byte Wpa2EnterpriseInnerAuth
        {
            get
            {
                return m_EnterpriseInnerAuth;
            }
            set
            {
                m_EnterpriseInnerAuth = value;
                m_IsDirty = true;
            }
        }
        #endregion
        #region ConfigDataBase Override Methods

        public override JALBEBEXConfigBase.COMMANDID QueryCommandID
        {
            get
            {
                // Index 1 gets the WILAN1 query and every other index gets WILAN0; UpdateCommandID
                // below uses the same rule, so both sides of an exchange target the same
                // interface.
                return (m_Index == 1) ? COMMANDID.GETWILAN1 : COMMANDID.GETWILAN0;
            }
        }

        public override JALBEBEXConfigBase.COMMANDID UpdateCommandID
        {
            get
            {
                return (m_Index == 1) ? COMMANDID.SETWILAN1 : COMMANDID.SETWILAN0;
            }
        }

        public override int GetUpdateDataBlob(byte[] dataBuffer, byte[] hashedPassword)
        {
            try
            {
                // The struct is built at HEADER_SIZE, so Current counts only payload bytes after
                // the header; the header area is left for the base call at the end.
                SelfMarshalledStruct smash = new SelfMarshalledStruct(dataBuffer, HEADER_SIZE);
                smash.Seek(0);

                // The order of these Serialize calls is the wire layout; ParseDataBlob must read
                // the same fields in the same order, or every later field shifts.
                smash.Serialize(m_Version);      // version: SWCONFIG_GRP_WLAN_INFOV1_T

                smash.Serialize(m_Enable);
                smash.Serialize(m_OPMode);
                smash.Serialize(m_WlanId);
                // The 38 passed here matches the 38 that ParseDataBlob uses to read the SSID;
                // change both together.
                smash.Serialize(Encoding.ASCII.GetBytes(m_SSID), 0, 38);
                smash.Serialize(m_BSSID);
                smash.Serialize(m_APHiden);
                smash.Serialize(m_Band);
                smash.Serialize(m_BandWidth);
                smash.Serialize(m_Country);
                smash.Serialize(m_Channel2GCapability);
                smash.Serialize(m_Channel5GCapability);
                smash.Serialize(m_Encryption);
                smash.Serialize(m_WepKeyIndex);
                // Exactly four WEP entries, each a key passed with 14 and its ascii flag byte,
                // mirroring the four-pass loop in ParseDataBlob.
                for (int j = 0; j < 4; j++)
                {
                    smash.Serialize(Encoding.ASCII.GetBytes(m_Wep[j].wepKey), 0, 14);
                    smash.Serialize(m_Wep[j].wepAscii);
                }
                smash.Serialize(m_WpaVersion);
                smash.Serialize(m_WpaCipher);
                // This string and the four enterprise strings below all use 68, the same lengths
                // ParseDataBlob reads back.
                smash.Serialize(Encoding.ASCII.GetBytes(m_WpaPassPhrase), 0, 68);
                smash.Serialize(m_EnterpriseEapType);
                smash.Serialize(Encoding.ASCII.GetBytes(m_EnterpriseIdentity), 0, 68);
                smash.Serialize(Encoding.ASCII.GetBytes(m_EnterprisePrivKeyPwd), 0, 68);
                smash.Serialize(m_EnterpriseEncryption);
                smash.Serialize(m_Reserved2);
                smash.Serialize(m_EnterpriseRadiusServerIP);
                smash.Serialize(m_EnterprisePort);
                smash.Serialize(Encoding.ASCII.GetBytes(m_EnterpriseShareSecrets), 0, 68);
                smash.Serialize(Encoding.ASCII.GetBytes(m_EnterprisePwd), 0, 68);
                smash.Serialize(m_EnterpriseInnerAuth);
                smash.Serialize(m_Reserved3);

                // The return value counts the header as well as the payload; for a 300-byte
                // payload the result is 300 + HEADER_SIZE.
                int nTotalLen = smash.Current + HEADER_SIZE;
                // The payload length is stored on the base before base.GetUpdateDataBlob runs, so
                // that call sees this object's length; calling the base first would leave it with
                // a stale value.
                base.ExtraDataLength = (ushort)(smash.Current);
                base.GetUpdateDataBlob(dataBuffer, hashedPassword);
                // Callers get the total byte count on success or -1 from either catch, so they
                // must test for a negative result.
                return nTotalLen;
            }
            catch (IndexOutOfRangeException e)
            {
                // An index error is logged with its message only and reported as -1.
                SelnoviaLog.WriteLog(MsgLevel.Error, e.Message, this.ToString());
                return -1;
            }
            catch (System.Exception ex)
            {
                // Any other failure, such as a null string field reaching Encoding.ASCII.GetBytes,
                // is logged with LogException and also yields -1.
                SelnoviaLog.LogException(ex, this.ToString());
                return -1;
            }
        }

        /// <summary>
        /// From DataBuffer[0] to @data buffer, fullfill the content of an object.
        /// the length of @data must larger than the object's extradatalength.
        /// </summary>
        /// <param name="data"></param>
        public override int ParseDataBlob(byte[] data, int offset)
        {
            try
            {
                // The struct is built at offset 0; the base parse reads the header and returns the
                // position where this object's fields begin, and Seek moves there.
                SelfMarshalledStruct smash = new SelfMarshalledStruct(data, 0);
                smash.Seek(base.ParseDataBlob(data, 0));
                // Reading starts with the version byte, in the same field order that
                // GetUpdateDataBlob writes.
                m_Version = smash.Deserilize(m_Version);        // version: SWCONFIG_GRP_WLAN_INFOV1_T

                m_Enable = smash.Deserilize(m_Enable);
                m_OPMode = smash.Deserilize(m_OPMode);
                m_WlanId = smash.Deserilize(m_WlanId);
                // 38 matches the length used when the SSID is serialized.
                m_SSID = smash.Deserilize(m_SSID, 38);
                m_BSSID = smash.Deserilize(m_BSSID);
                m_APHiden = smash.Deserilize(m_APHiden);
                m_Band = smash.Deserilize(m_Band);
                m_BandWidth = smash.Deserilize(m_BandWidth);
                m_Country = smash.Deserilize(m_Country);
                m_Channel2GCapability = smash.Deserilize(m_Channel2GCapability);
                m_Channel5GCapability = smash.Deserilize(m_Channel5GCapability);
                m_Encryption = smash.Deserilize(m_Encryption);
                m_WepKeyIndex = smash.Deserilize(m_WepKeyIndex);
                for (int j = 0; j < 4; j++)
                {
                    // The existing wepKey value is passed in, and the 14 matches the serialize
                    // loop.
                    m_Wep[j].wepKey = smash.Deserilize(m_Wep[j].wepKey, 14);
                    m_Wep[j].wepAscii = smash.Deserilize(m_Wep[j].wepAscii);
                }
                m_WpaVersion = smash.Deserilize(m_WpaVersion);
                m_WpaCipher = smash.Deserilize(m_WpaCipher);
                m_WpaPassPhrase = smash.Deserilize(m_WpaPassPhrase, 68);
                m_EnterpriseEapType = smash.Deserilize(m_EnterpriseEapType);
                m_EnterpriseIdentity = smash.Deserilize(m_EnterpriseIdentity, 68);
                m_EnterprisePrivKeyPwd = smash.Deserilize(m_EnterprisePrivKeyPwd, 68);
                m_EnterpriseEncryption = smash.Deserilize(m_EnterpriseEncryption);
                m_Reserved2 = smash.Deserilize(m_Reserved2);
                m_EnterpriseRadiusServerIP = smash.Deserilize(m_EnterpriseRadiusServerIP);
                m_EnterprisePort = smash.Deserilize(m_EnterprisePort);
                m_EnterpriseShareSecrets = smash.Deserilize(m_EnterpriseShareSecrets, 68);
                m_EnterprisePwd = smash.Deserilize(m_EnterprisePwd, 68);
                m_EnterpriseInnerAuth = smash.Deserilize(m_EnterpriseInnerAuth);

                // Listeners are notified only after every field has been read; if an exception is
                // thrown midway, some fields are already overwritten and no notification is
                // raised.
                OnDataUpdated(this);
                // Because the struct began at data[0], this position includes the header bytes
                // consumed by the base parse.
                return smash.Current;
            }
            catch (IndexOutOfRangeException e)
            {
                SelnoviaLog.WriteLog(MsgLevel.Error, e.Message, this.ToString());
                return -1;
            }
            catch (System.Exception ex)
            {

                SelnoviaLog.LogException(ex, this.ToString());
                return -1;
            }
        }
        #endregion
    }
}
