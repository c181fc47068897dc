/*
 * Holds a device's system information (firmware and hardware versions, up to two Ethernet ports'
 * addresses and IP retrieval modes, an accessible IP list, name and description) and moves it
 * between binary message blobs, saved data nodes and exported device settings. The blob layout
 * depends on MessageVersion: below 288 it carries both per-port network blocks, the extra flags
 * and the accessible IP list, and from 265 up to 287 it also carries two DHCP timeouts. Indexed
 * setters mark the data dirty only when the value really changes, while Name, Description and
 * ImportDeviceSetting mark it on every call. The accessible IP array is created only by
 * ParseDataBlob or LoadDataFromNode, so one of them must run before the accessible IP accessors or
 * ImportDeviceSetting use it.
 */
using System;
using System.Net;
using SelbeVex;
using JALBEBEXConfigBase;

namespace JALBEBEXConfigNew
{
    /// <summary>
    ///  SysInfo config data definition
    /// </summary>
    public class SysInfoV2 : ConfigDataBase
    {
        #region MemberValueDefination

        // Firmware Major Version
        private ushort m_FWMajorVersion;

        // Firmware Minor Version
        private ushort m_FWMinorVersion;

        // Hardware Version
        private ushort m_HWVersion;
        
        // Ethernet port ids.
        private ushort[] m_EthID;

        // Mac Address of the Ethernet ports.
        private MACAddress[] m_MACAddress;

        // IP Address of the Ethernet ports.
        private IPAddress[] m_IPAddress;

        // Subnet Mask of the Ethernet ports.
        private IPAddress[] m_SubnetMask;

        // Default Gateway of the Ethernet ports.
        private IPAddress[] m_DefaultGateway;

        // Extra flags of the Ethernet port (Dhcp, Bootp, All, StaticIP).
        private byte[] m_EthExtraFlag;

        // Flag of update mode
        private byte m_UpdateMode;

        // Flag of system locker
        private byte m_LockFlag;

        // Accessible IP Allowance.
        private ushort m_AccessibleMax;

        // The number of accessible IPs
        private ushort m_AccessibleNum;

        // Accessible IP Addresses
        private IPAddress[] m_AccessibleIPs;

        // Password Flag.
        private ushort m_PasswordFlag;

        // Name
        private string m_Name = String.Empty;

        // Description
        private string m_Desc = String.Empty;

        // Password
        private string m_Password = String.Empty;

        // The number of Ethernet ports.
        private uint m_EthPortAmount;

        // Whether support DHCP.
        private bool m_SupportDHCP;

        // Whether support DHCP mode of Ethernet ports.
        private bool m_SupportEthModeDhcp;

        // Whether support BOOTP mode of Ethernet ports.
        private bool m_SupportEthModeBootp;

        // Whether support DHCP and BOOTP mode of Ethernet ports.
        private bool m_SupportEthModeDhcpBootp;

        // DHCP timeout interval of Ethernet ports.
        private ushort[] m_EthDhcpTimeout;

        #endregion

        #region Constructor_Destructor

        /// <summary>
        /// Constructor
        /// </summary>
        public SysInfoV2(uint amount)
        {
            // The port count is used only through EthernetNum and the save/load loops; the
            // per-port arrays below are sized for two entries whatever amount is passed in.
            m_EthPortAmount = amount;

            // create for the maximum amount of ethernet ports..
            m_MACAddress = new MACAddress[2];
            m_EthID = new ushort[2];
            m_IPAddress = new IPAddress[2];
            m_SubnetMask = new IPAddress[2];
            m_DefaultGateway = new IPAddress[2];
            // The extra flags are not set in the loop, so both start at zero, and GetEthernetMode
            // casts that zero straight to the mode enum.
            m_EthExtraFlag = new byte[2];
            m_EthDhcpTimeout = new ushort[2];

            // assign the default values
            for (int i = 0; i < 2; ++i)
            {
                m_MACAddress[i] = new MACAddress();
                m_EthID[i] = 0;
                m_IPAddress[i] = new IPAddress(0);
                m_SubnetMask[i] = new IPAddress(0);
                m_DefaultGateway[i] = new IPAddress(0);
                // Each port starts with a DHCP timeout of 30, the same fallback LoadDataFromNode
                // passes when reading the timeout keys.
                m_EthDhcpTimeout[i] = 30;
            }
        }

        #endregion

        #region PublicExternalInterface

        /// <summary>
        /// Get the firmware Major version 
        /// </summary>
        public ushort wFWVMajor
        {
            get
            {
                return m_FWMajorVersion;
            }
        }

        /// <summary>
        /// Get the firmware Minor version 
        /// </summary>
        public ushort wFWVMinor
        {
            get
            {
                return m_FWMinorVersion;
            }
        }

        /// <summary>
        /// Get the HW version
        /// </summary>
        public ushort wHWVersion
        {
            get
            {
                return m_HWVersion;
            }
        }

        /// <summary>
        /// Get the beta version
        /// </summary>
        public ushort wBetaVersion
        {
            get
            {
                // When the top bit of the hardware version is set, the value with that bit removed
                // is returned, e.g. 0x8003 gives 3; with the top bit clear the result is 0.
                if ((m_HWVersion & 0x8000) != 0)
                {
                    return (ushort) (m_HWVersion - 0x8000);
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Get the number of Ethernet ports
        /// </summary>
        public ushort EthernetNum
        {
            get
            {
                // The uint port count is cast down to ushort, so only its low 16 bits survive.
                return (ushort) m_EthPortAmount;
            }
        }

        /// <summary>
        /// Get the Ethernet port ids
        /// </summary>
        public ushort[] wEthId
        {
            get
            {
                return m_EthID;
            }
        }

        /// <summary>
        /// Are we in update mode
        /// </summary>
        public bool InUpdateMode
        {
            get
            {
                // Only the exact byte value 1 counts as update mode; every other value, including
                // 2, reads as false.
                return m_UpdateMode == 1;
            }
        }

        /// <summary>
        /// Get the password state. (Lock?UnLock)
        /// </summary>
        public ushort wLockFlag
        {
            get
            {
                return m_LockFlag;
            }
        }

        /// <summary>
        /// The device is locked now
        /// </summary>
        public bool Locked
        {
            get
            {
                // As with InUpdateMode, only a lock flag of exactly 1 means locked.
                return m_LockFlag == 1;
            }
        }

        /// <summary>
        /// Get the max accessible number 
        /// </summary>
        public ushort wAccessibleMax
        {
            get
            {
                return m_AccessibleMax;
            }
        }

        /// <summary>
        /// Set the valid accessible number
        /// </summary>
        public ushort wAccessibleNum
        {
            get
            {
                return m_AccessibleNum;
            }
            set
            {
                // The count may equal the allowance but not exceed it; this setter does not mark
                // the data dirty, unlike Name and Description.
                if (value <= m_AccessibleMax)
                {
                    m_AccessibleNum = value;
                }
                else
                {
                    throw new Exception("Greater than maximum number");
                }
            }
        }

        /// <summary>
        /// Get and set the name of the device
        /// </summary>
        public String Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                m_Name = value;
                // Dirty is set on every assignment, even when the new name equals the old one,
                // unlike the indexed setters below that return early on an unchanged value.
                m_IsDirty = true;
            }
        }

        /// <summary>
        /// Get and set the description of the device
        /// </summary>
        public String Description
        {
            get
            {
                return m_Desc;
            }
            set
            {
                m_Desc = value;
                m_IsDirty = true;
            }
        }

        /// <summary>
        /// Get the password
        /// </summary>
        /// <remarks>
        /// This property is readonly, you cannot set the value,
        /// you can only query it.
        /// </remarks>
        public String Password
        {
            get
            {
                return m_Password;
            }
        }

        /// <summary>
        /// Indicate if the device support DHCP
        /// </summary>
        public bool SupportDHCP
        {
            get
            {
                return m_SupportDHCP;
            }
            set
            {
                // ParseDataBlob reads this flag: when it is false, the per-port extra flags of a
                // pre-288 message are replaced by zeros, so it must be set before parsing for the
                // received modes to be kept.
                m_SupportDHCP = value;
            }
        }

        /// <summary>
        /// Indicate if the device support DHCP
        /// </summary>
        public bool SupportEthModeDhcp
        {
            get
            {
                return m_SupportEthModeDhcp;
            }
            set
            {
                m_SupportEthModeDhcp = value;
            }
        }

        /// <summary>
        /// Indicate if the device support BOOTP
        /// </summary>
        public bool SupportEthModeBootp
        {
            get
            {
                return m_SupportEthModeBootp;
            }
            set
            {
                m_SupportEthModeBootp = value;
            }
        }

        /// <summary>
        /// Indicate if the device support DHCP+BOOTP mixed.
        /// </summary>
        public bool SupportEthModeDhcpBootp
        {
            get
            {
                return m_SupportEthModeDhcpBootp;
            }
            set
            {
                m_SupportEthModeDhcpBootp = value;
            }
        }

        #endregion

        #region PublicInternalInterface

        /// <summary>
        /// Get the QueryCommandID
        /// </summary>
        public override COMMANDID QueryCommandID
        {
            get
            {
                return COMMANDID.DEVICEQUERY;
            }
        }

        /// <summary>
        /// Get the UpdateCommandID
        /// </summary>
        public override COMMANDID UpdateCommandID
        {
            get
            {
                return COMMANDID.SETSYSYCONF;
            }
        }

        /// <summary>
        /// Get MAC Address by index.
        /// </summary>
        /// <returns></returns>
        public MACAddress GetMACAddress(int index)
        {
            // There is no bounds check here: indexes 0 and 1 are valid whatever the port count,
            // and any other index throws IndexOutOfRangeException.
            return m_MACAddress[index];
        }

        /// <summary>
        /// Set MAC Address by index.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="newMAC"></param>
        public void SetMACAddress(int index, MACAddress newMAC)
        {
            // MAC values are compared through their text form, so a different MACAddress object
            // that prints the same address counts as equal and leaves the dirty flag alone.
            if (m_MACAddress[index].ToString().CompareTo(newMAC.ToString()) == 0)
            {
                return;
            }

            m_MACAddress[index] = newMAC;
            m_IsDirty = true;
        }

        /// <summary>
        /// Get IP Address by index.
        /// </summary>
        /// <returns></returns>
        public IPAddress GetIPAddress(int index)
        {
            return m_IPAddress[index];
        }

        /// <summary>
        /// Set IP Addres by index.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="newIP"></param>
        public void SetIPAddress(int index, IPAddress newIP)
        {
            // IPAddress.Equals compares address values, so setting the current address again
            // returns early and keeps the dirty flag unchanged.
            if (m_IPAddress[index].Equals(newIP))
            {
                return;
            }

            m_IPAddress[index] = newIP;
            m_IsDirty = true;
        }
        
        /// <summary>
        /// Get Subnet mask by index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public IPAddress GetSubnetMask(int index)
        {
            return m_SubnetMask[index];
        }

        /// <summary>
        /// Set Subnet mask by index.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="newSubnetMask"></param>
        public void SetSubnetMask(int index, IPAddress newSubnetMask)
        {
            if (m_SubnetMask[index].Equals(newSubnetMask))
            {
                return;
            }

            m_SubnetMask[index] = newSubnetMask;
            m_IsDirty = true;
        }

        /// <summary>
        /// Get Defaul Gateway by index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public IPAddress GetDefaultGateway(int index)
        {
            return m_DefaultGateway[index];
        }

        /// <summary>
        /// Set Defaul Gateway by index.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="newDefaultGateway"></param>
        public void SetDefaultGateway(int index, IPAddress newDefaultGateway)
        {
            if (m_DefaultGateway[index].Equals(newDefaultGateway))
            {
                return;
            }

            m_DefaultGateway[index] = newDefaultGateway;
            m_IsDirty = true;
        }

        /// <summary>
        /// Get extra flag by index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public byte GetEthExtraFlag(int index)
        {
            return m_EthExtraFlag[index];
        }

        /// <summary>
        /// Set the extra flag by index.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="flag"></param>
        public void SetEthExtraFlag(int index, byte flag)
        {
            // The extra flag byte is the same storage GetEthernetMode and SetEthernetMode use, so
            // a raw flag set here changes the reported mode too.
            if (m_EthExtraFlag[index] == flag)
            {
                return;
            }

            m_EthExtraFlag[index] = flag;
            m_IsDirty = true;
        }

        /// <summary>
        /// Get the Ethernet Ip retrieve mode.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public EthernetIpRetrieveModes GetEthernetMode(int index)
        {
            // The stored byte is cast to the enum with no range check, so a byte outside the named
            // modes yields an unnamed enum value, which ExportDeviceSetting writes as none.
            return (EthernetIpRetrieveModes)m_EthExtraFlag[index];
        }

        /// <summary>
        /// Set the ethernet ip retrieve mode
        /// </summary>
        /// <param name="index"></param>
        /// <param name="mode"></param>
        public void SetEthernetMode(int index, EthernetIpRetrieveModes mode)
        {
            // This writes the same byte as SetEthExtraFlag; both return early on an unchanged
            // value so the dirty flag reflects only a real change.
            if (m_EthExtraFlag[index] == (byte)mode)
            {
                return;
            }

            m_EthExtraFlag[index] = (byte)mode;
            m_IsDirty = true;
        }

        /// <summary>
        /// Get the @link [AccessibleIP] by index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public IPAddress GetAccessibleIP(int index)
        {
            if (index < m_AccessibleMax)
            {
                return m_AccessibleIPs[index];
            }

            return IPAddress.None;
        }

        /// <summary>
        /// Set the @link [accessibleIP] by index.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="newIP"></param>
        public void SetAccessibleIP(int index, IPAddress newIP)
        {
            // Writes at or past the allowance are dropped with no error and no dirty flag;
            // m_AccessibleNum is not changed, so an address stored at or beyond the current count
            // is not serialized by GetUpdateDataBlob.
            if (index < m_AccessibleMax)
            {
                m_AccessibleIPs[index] = newIP;
                m_IsDirty = true;
            }
        }

        public ushort GetDhcpTimeout(int index)
        {
            return m_EthDhcpTimeout[index];
        }

        public void SetDhcpTimeout(int index, ushort value)
        {
            // An unchanged timeout returns early so the dirty flag stays as it was.
            if (value == m_EthDhcpTimeout[index])
            {
                return;
            }

            m_EthDhcpTimeout[index] = value;
            m_IsDirty = true;
        }

        /// <summary>
        /// Indicate whether it's the current instance
        /// </summary>
        /// <param name="nodeIdHigh"></param>
        /// <param name="nodeIdLow"></param>
        /// <returns></returns>
        public bool CompareTo(uint nodeIdHigh, uint nodeIdLow)
        {
            // Only the first EthernetNum MAC entries are checked, so with one port a matching id
            // held in the second slot is ignored.
            for (int i = 0; i < EthernetNum; i++)
            {
                if (m_MACAddress[i].NodeIdHigh == nodeIdHigh
                    && m_MACAddress[i].NodeIdLow == nodeIdLow)
                {
                    return true;
                }
            }

            return false;
        }

        #endregion

        #region OverridedMethods

        /// <summary>
        /// Get the update data blob.
        /// </summary>
        /// <returns></returns>
        public override int GetUpdateDataBlob(byte[] dataBuffer, byte[] hashedPassword)
        {
            try
            {
                // Serialization starts after HEADER_SIZE bytes of header space and Seek(0) sets
                // marshal.Current to the start of the payload, which is why returnSize adds
                // HEADER_SIZE back.
                SelfMarshalledStruct marshal = new SelfMarshalledStruct(dataBuffer, HEADER_SIZE);
                marshal.Seek(0);

                // Pre-288 messages carry both per-port network blocks, always two of them
                // regardless of EthernetNum.
                if (MessageVersion < 288)
                {
                    for (int i = 0; i < 2; ++i)
                    {
                        marshal.Serialize(m_MACAddress[i]);
                        marshal.Serialize(SelnoviaNetUtil.hton(m_EthID[i]));
                        marshal.Serialize(m_IPAddress[i]);
                        marshal.Serialize(m_SubnetMask[i]);
                        marshal.Serialize(m_DefaultGateway[i]);
                    }
                }

                marshal.Serialize(SelnoviaNetUtil.hton(m_PasswordFlag));
                marshal.Serialize(SelnoviaNetUtil.hton(m_AccessibleMax));
                marshal.Serialize(SelnoviaNetUtil.hton(m_AccessibleNum));

                uint size = 0;
                // The size and offset slots are first written as zero placeholders and their
                // positions remembered, so the real values can be patched in once the
                // variable-length data after them is written.
                int posSize = marshal.Current;

                if (MessageVersion < 288)
                {
                    marshal.Serialize(m_EthExtraFlag);
                    // For these versions the size slot follows the extra flag bytes, so posSize is
                    // moved past them.
                    posSize = marshal.Current;
                    marshal.Serialize(SelnoviaNetUtil.hton(size));
                }

                // Each string is announced by its character count followed by a slot for its
                // offset within the variable area written below.
                marshal.Serialize(SelnoviaNetUtil.hton(m_Name.Length));
                uint namesize = 0;
                int posNameSize = marshal.Current;
                marshal.Serialize(SelnoviaNetUtil.hton(namesize));

                marshal.Serialize(SelnoviaNetUtil.hton(m_Desc.Length));
                uint descsize = 0;
                int posDescSize = marshal.Current;
                marshal.Serialize(SelnoviaNetUtil.hton(descsize));

                marshal.Serialize(SelnoviaNetUtil.hton(m_Password.Length));
                uint passwordsize = 0;
                int posPasswordSize = marshal.Current;
                marshal.Serialize(SelnoviaNetUtil.hton(passwordsize));

                // DHCP timeouts for both ports are written only for versions 265 to 287, the same
                // range ParseDataBlob and SaveDataToNode use.
                if (MessageVersion >= 265 && MessageVersion < 288)
                {
                    for (int i = 0; i < 2; ++i)
                    {
                        marshal.Serialize(SelnoviaNetUtil.hton(m_EthDhcpTimeout[i]));
                    }
                }

                // current marks the start of the variable area; every offset patched in below is
                // measured from this position.
                int current = marshal.Current;

                if (MessageVersion < 288)
                {
                    size = (uint) (marshal.Current - current);

                    for (int i = 0; i < m_AccessibleNum; ++i)
                    {
                        marshal.Serialize(m_AccessibleIPs[i]);
                    }
                }

                // Each offset is taken just before its string is written: e.g. with no accessible
                // IPs written and a name that serializes to 5 bytes, namesize is 0 and descsize is
                // 5.
                namesize = (uint) (marshal.Current - current);
                marshal.Serialize(m_Name);

                descsize = (uint) (marshal.Current - current);
                marshal.Serialize(m_Desc);

                passwordsize = (uint) (marshal.Current - current);
                marshal.Serialize(m_Password);

                // The total size and ExtraDataLength are captured here, at the end of the data,
                // because the seeks below move marshal.Current back to the placeholders.
                int returnSize = marshal.Current + HEADER_SIZE;

                ExtraDataLength = (ushort) marshal.Current;

                if (MessageVersion < 288)
                {
                    marshal.Seek(posSize);
                    marshal.Serialize(SelnoviaNetUtil.hton(size));
                }

                // Patching overwrites the zero placeholders in place, so the buffer length and the
                // captured sizes stay valid.
                marshal.Seek(posNameSize);
                marshal.Serialize(SelnoviaNetUtil.hton(namesize));

                marshal.Seek(posDescSize);
                marshal.Serialize(SelnoviaNetUtil.hton(descsize));

                marshal.Seek(posPasswordSize);
                marshal.Serialize(SelnoviaNetUtil.hton(passwordsize));

                // The base call comes last, after ExtraDataLength holds the final payload length.
                base.GetUpdateDataBlob(dataBuffer, hashedPassword);

                return returnSize;
            }
            catch (IndexOutOfRangeException exp)
            {
                SelnoviaLog.WriteLog(MsgLevel.Error, exp.Message, this.ToString());
            }

            // Only IndexOutOfRangeException is caught, for instance from a dataBuffer too small
            // for the data, and reported as -1; other exception types reach the caller.
            return -1;
        }

        /// <summary>
        /// Parse the data blob.
        /// </summary>
        public override int ParseDataBlob(byte[] data, int offset)
        {
            try
            {
                SelfMarshalledStruct marshal = new SelfMarshalledStruct(data, 0);
                // The base parser handles the header and returns the position where the payload
                // begins; the marshal seeks there before reading any field.
                marshal.Seek(base.ParseDataBlob(data, 0));

                m_FWMajorVersion = SelnoviaNetUtil.ntoh(marshal.Deserilize(m_FWMajorVersion));
                m_FWMinorVersion = SelnoviaNetUtil.ntoh(marshal.Deserilize(m_FWMinorVersion));
                m_HWVersion = SelnoviaNetUtil.ntoh(marshal.Deserilize(m_HWVersion));
                ushort extraFlag = 0;
                // This ushort is read only to step over it; its value is not kept.
                extraFlag = SelnoviaNetUtil.ntoh(marshal.Deserilize(extraFlag));

                // Version 288 and later carry a second such ushort in place of the two port
                // blocks, and it is discarded too.
                if (MessageVersion >= 288)
                {
                    extraFlag = SelnoviaNetUtil.ntoh(marshal.Deserilize(extraFlag));
                }
                else
                {
                    for (int i = 0; i < 2; ++i)
                    {
                        m_MACAddress[i] = marshal.Deserilize(m_MACAddress[i]);
                        m_EthID[i] = SelnoviaNetUtil.ntoh(marshal.Deserilize(m_EthID[i]));

                        // For each configured port the stored id must equal its slot, e.g. the
                        // port in slot 1 must carry id 1; a mismatch throws and the general catch
                        // below returns -1. A slot beyond EthernetNum is read but not checked.
                        if (i < EthernetNum && m_EthID[i] != i)
                        {
                            throw new Exception("Parse error. EthID not match expect value.");
                        }

                        m_IPAddress[i] = marshal.Deserilize(m_IPAddress[i]);
                        m_SubnetMask[i] = marshal.Deserilize(m_SubnetMask[i]);
                        m_DefaultGateway[i] = marshal.Deserilize(m_DefaultGateway[i]);

                        if (m_DefaultGateway[i].ToString() == "255.255.255.255")
                        {
                            m_DefaultGateway[i] = new IPAddress(0);
                        }
                    }
                }

                m_UserSession = marshal.Deserilize(m_UserSession);
                m_UpdateMode = marshal.Deserilize(m_UpdateMode);
                m_LockFlag = marshal.Deserilize(m_LockFlag);
                m_AccessibleMax = SelnoviaNetUtil.ntoh(marshal.Deserilize(m_AccessibleMax));

                // An allowance above 32 is only logged; the value is kept and still sizes
                // m_AccessibleIPs below.
                if (m_AccessibleMax > 32)
                {
                    SelnoviaLog.WriteLog(MsgLevel.Warning, "Invalid AccessibleMax value", this.ToString());
                }

                m_AccessibleNum = SelnoviaNetUtil.ntoh(marshal.Deserilize(m_AccessibleNum));

                // The count is clamped so the IP loop below stays inside the array sized by the
                // allowance, e.g. a count of 10 with an allowance of 8 becomes 8.
                if (m_AccessibleNum > m_AccessibleMax)
                {
                    SelnoviaLog.WriteLog(MsgLevel.Warning, "Invalid AccessibleNum value", this.ToString());
                    m_AccessibleNum = m_AccessibleMax;
                }

                int extraDataSize = 0;

                if (MessageVersion < 288)
                {
                    m_EthExtraFlag = marshal.Deserilize(m_EthExtraFlag);

                    // Without DHCP support the received flags are replaced by zeros, so both ports
                    // read as mode value 0.
                    if (!m_SupportDHCP)
                    {
                        m_EthExtraFlag = new byte[2];
                    }

                    // extraDataSize is the distance from currentPos to the accessible IP list.
                    extraDataSize = SelnoviaNetUtil.ntoh(marshal.Deserilize(extraDataSize));
                }

                int tempNameLength = 0;
                // Name and description each arrive as a length followed by an offset; the offsets
                // are relative to currentPos, the end of the fixed fields.
                tempNameLength = SelnoviaNetUtil.ntoh(marshal.Deserilize(tempNameLength));
                int tempNameOffset = 0;
                tempNameOffset = SelnoviaNetUtil.ntoh(marshal.Deserilize(tempNameOffset));
                int tempDescLength = 0;
                tempDescLength = SelnoviaNetUtil.ntoh(marshal.Deserilize(tempDescLength));
                int tempDescOffset = 0;
                tempDescOffset = SelnoviaNetUtil.ntoh(marshal.Deserilize(tempDescOffset));

                if (MessageVersion >= 265 && MessageVersion < 288)
                {
                    for (int i = 0; i < 2; ++i)
                    {
                        m_EthDhcpTimeout[i] = SelnoviaNetUtil.ntoh(marshal.Deserilize(m_EthDhcpTimeout[i]));
                    }
                }

                // currentPos is taken after every fixed field, including the optional DHCP
                // timeouts, and every offset below is added to it.
                int currentPos = marshal.Current;
                int remaining = data.Length - currentPos;

                // Offsets are checked against the bytes left after currentPos and lengths against
                // the whole buffer, so a negative or oversized value throws before any seek; e.g.
                // with 100 bytes and currentPos 60, a name offset of 50 fails because only 40
                // bytes remain.
                if (extraDataSize < 0 || extraDataSize > remaining
                    || tempNameOffset < 0 || tempNameOffset > remaining
                    || tempDescOffset < 0 || tempDescOffset > remaining
                    || tempNameLength < 0 || tempNameLength > data.Length
                    || tempDescLength < 0 || tempDescLength > data.Length)
                {
                    throw new Exception("Parse error. Field offset or length out of range.");
                }

                if (MessageVersion < 288)
                {
                    marshal.Seek(currentPos + extraDataSize);
                    // A fresh array sized to the allowance is made on each pre-288 parse, and
                    // slots from the count up to the allowance stay null; for version 288 and
                    // later the array is left untouched.
                    m_AccessibleIPs = new IPAddress[m_AccessibleMax];

                    for (int i = 0; i < m_AccessibleNum; ++i)
                    {
                        m_AccessibleIPs[i] = marshal.Deserilize(m_AccessibleIPs[i]);
                    }
                }

                // Name and description are reached by seeking, so their order in the buffer does
                // not matter; the value returned is the position just after the description, not
                // the end of the buffer.
                marshal.Seek(currentPos + tempNameOffset);
                m_Name = marshal.Deserilize(m_Name, tempNameLength);

                marshal.Seek(currentPos + tempDescOffset);
                m_Desc = marshal.Deserilize(m_Desc, tempDescLength);

                // Listeners are notified only after every field is parsed; any exception skips the
                // notification.
                OnDataUpdated(this);

                return marshal.Current;

            }
            catch (IndexOutOfRangeException exp)
            {
                SelnoviaLog.WriteLog(MsgLevel.Error, exp.Message, this.ToString());
            }
            catch (Exception exp)
            {
                SelnoviaLog.LogException(exp, this.ToString());
            }

            // Both catch paths log and return -1, and fields read before the failure keep their
            // new values.
            return -1;
        }

        /// <summary>
        /// Save the data to node
        /// </summary>
        public override bool SaveDataToNode(SelnoviaDataNode node)
        {
            // Keys are the field names, and LoadDataFromNode reads back the same keys.
            node["m_FWMajorVersion"].Text = m_FWMajorVersion.ToString();
            node["m_FWMinorVersion"].Text = m_FWMinorVersion.ToString();
            node["m_HWVersion"].Text = m_HWVersion.ToString();
            node["m_LockFlag"].Text = m_LockFlag.ToString();
            node["m_AccessibleMax"].Text = m_AccessibleMax.ToString();
            node["m_AccessibleNum"].Text = m_AccessibleNum.ToString();

            // Per-port and accessible IP entries are saved only for pre-288 versions, with a
            // 0-based index appended, e.g. m_IPAddress0 and m_IPAddress1 for two ports.
            if (MessageVersion < 288)
            {
                for (int i = 0; i < m_EthPortAmount; ++i)
                {
                    node["m_MACAddress" + i].Text = m_MACAddress[i].ToString();
                    node["m_IPAddress" + i].Text = m_IPAddress[i].ToString();
                    node["m_SubnetMask" + i].Text = m_SubnetMask[i].ToString();
                    node["m_DefaultGateway" + i].Text = m_DefaultGateway[i].ToString();
                    node["m_EthExtraFlag" + i].Text = m_EthExtraFlag[i].ToString();
                }

                // Only the first m_AccessibleNum addresses are saved.
                for (int i = 0; i < m_AccessibleNum; ++i)
                {
                    node["m_AccessibleIPs" + i].Text = m_AccessibleIPs[i].ToString();
                }
            }
            
            node["m_Name"].Text = m_Name;
            node["m_Desc"].Text = m_Desc;

            if (MessageVersion >= 265 && MessageVersion < 288)
            {
                for (int i = 0; i < 2; ++i)
                {
                    // The timeout keys number ports from 1, e.g. m_Eth1DhcpTimeout and
                    // m_Eth2DhcpTimeout, unlike the 0-based per-port keys above.
                    node["m_Eth" + (i + 1) + "DhcpTimeout"].Text = m_EthDhcpTimeout[i].ToString();
                }
            }

            return true;
        }

        /// <summary>
        /// Load the data from node
        /// </summary>
        public override bool LoadDataFromNode(SelnoviaDataNode node)
        {
            // Loading ignores MessageVersion and reads every key, giving each getter a fallback of
            // zero, or 30 for the DHCP timeouts.
            try
            {
                m_FWMajorVersion = node["m_FWMajorVersion"].GetUInt16(0);
                m_FWMinorVersion = node["m_FWMinorVersion"].GetUInt16(0);
                m_HWVersion = node["m_HWVersion"].GetUInt16(0);

                for (int i = 0; i < m_EthPortAmount; ++i)
                {
                    m_MACAddress[i] = node["m_MACAddress" + i].GetMACAddress(new MACAddress());
                    m_IPAddress[i] = node["m_IPAddress" + i].GetIPAddress(new IPAddress(0));
                    m_SubnetMask[i] = node["m_SubnetMask" + i].GetIPAddress(new IPAddress(0));
                    m_DefaultGateway[i] = node["m_DefaultGateway" + i].GetIPAddress(new IPAddress(0));
                    m_EthExtraFlag[i] = node["m_EthExtraFlag" + i].GetByte(0);
                }

                m_LockFlag = node["m_LockFlag"].GetByte(0);
                m_AccessibleMax = node["m_AccessibleMax"].GetUInt16(0);
                m_AccessibleNum = node["m_AccessibleNum"].GetUInt16(0);

                // The accessible IP array is rebuilt with the loaded allowance before addresses
                // are read into it.
                m_AccessibleIPs = new IPAddress[m_AccessibleMax];

                int j = 0;

                for (int i = 0; i < m_AccessibleNum; ++i)
                {
                    IPAddress ip;
                    // Unlike the other fields, an accessible IP that fails to parse aborts the
                    // load: the catch logs it and false is returned, and fields already read keep
                    // their new values.
                    if (!IPAddress.TryParse(node["m_AccessibleIPs" + i].Text, out ip))
                    {
                        throw new Exception("Parse m_AccessibleIPs" + i + " failed");
                    }

                    m_AccessibleIPs[j++] = ip;
                }

                m_Name = node["m_Name"].Text;
                m_Desc = node["m_Desc"].Text;

                for (int i = 0; i < 2; ++i)
                {
                    // Both timeouts are read whatever the version, with 30 as the fallback.
                    m_EthDhcpTimeout[i] = node["m_Eth" + (i + 1) + "DhcpTimeout"].GetUInt16(30);
                }

                return true;
            }
            catch (Exception exp)
            {
                SelnoviaLog.WriteLog(MsgLevel.Warning, exp.Message, this.ToString());
            }

            return false;
        }

        /// <summary>
        /// Export device setting
        /// </summary>
        public override bool ExportDeviceSetting(SelnoviaDataNode node)
        {
            // Uses the short key names of the device settings format rather than the field names
            // of SaveDataToNode; the description goes through WriteMultipleString and back through
            // ReadMultipleString on import.
            node["name"].Text = m_Name;
            node.WriteMultipleString("desc", m_Desc);
            node["accessnum"].Text = m_AccessibleNum.ToString();

            if (MessageVersion < 288)
            {
                for (int i = 0; i < 2; ++i)
                {
                    String sIndex = (i + 1).ToString();

                    if (IPAddress.Any.Equals(m_IPAddress[i]))
                    {
                        node["ip" + sIndex].Text = String.Empty;
                    }
                    else
                    {
                        node["ip" + sIndex].Text = m_IPAddress[i].ToString();
                    }

                    if (IPAddress.Any.Equals(m_SubnetMask[i]))
                    {
                        node["subnet" + sIndex].Text = String.Empty;
                    }
                    else
                    {
                        node["subnet" + sIndex].Text = m_SubnetMask[i].ToString();
                    }

                    if (IPAddress.Any.Equals(m_DefaultGateway[i]))
                    {
                        node["gw" + sIndex].Text = String.Empty;
                    }
                    else
                    {
                        node["gw" + sIndex].Text = m_DefaultGateway[i].ToString();
                    }

                    String ip = "dhcp" + sIndex;

                    // Modes map to the strings dhcpcd, bootpc, all and none, and any unnamed byte
                    // value is written as none; ImportDeviceSetting accepts the same four strings.
                    switch (this.GetEthernetMode(i))
                    {
                        case EthernetIpRetrieveModes.Dhcp:
                            node[ip].Text = "dhcpcd";
                            break;
                        case EthernetIpRetrieveModes.Bootp:
                            node[ip].Text = "bootpc";
                            break;
                        case EthernetIpRetrieveModes.All:
                            node[ip].Text = "all";
                            break;
                        case EthernetIpRetrieveModes.StaticIp:
                        default:
                            node[ip].Text = "none";
                            break;
                    }

                    // Within the pre-288 branch this covers versions 265 to 287, matching the blob
                    // layout that carries the timeouts.
                    if (MessageVersion >= 265)
                    {
                        node["eth" + sIndex + "dhcptimeout"].Text = m_EthDhcpTimeout[i].ToString();
                    }
                }

                // Access IP keys are numbered from 1, e.g. accessip1 for index 0, and only the
                // first m_AccessibleNum are written.
                for (int j = 0; j < m_AccessibleNum; ++j)
                {
                    String sIndex = (j + 1).ToString();
                    String ip = "accessip" + sIndex;
                    node[ip].Text = m_AccessibleIPs[j].ToString();
                }
            }

            return true;
        }

        /// <summary>
        /// Import device setting
        /// </summary>
        public override bool ImportDeviceSetting(SelnoviaDataNode node)
        {
            // Current values serve as fallbacks, so a missing key leaves that field as it was.
            m_Name = node["name"].GetString(m_Name);
            m_Desc = node.ReadMultipleString("desc", m_Desc);
            m_AccessibleNum = node["accessnum"].GetUInt16(m_AccessibleNum);

            // An imported count above the allowance is clamped silently, unlike the wAccessibleNum
            // setter, which throws.
            if (m_AccessibleNum > m_AccessibleMax)
            {
                m_AccessibleNum = m_AccessibleMax;
            }

            if (MessageVersion < 288)
            {
                for (int i = 0; i < 2; ++i)
                {
                    String sIndex = (i + 1).ToString();

                    m_IPAddress[i] = node["ip" + sIndex].GetIPAddress(m_IPAddress[i]);

                    if (String.IsNullOrEmpty(node["subnet" + sIndex].Text))
                    {
                            m_SubnetMask[i] = IPAddress.Any;
                    }
                    else
                    {
                        m_SubnetMask[i] = node["subnet" + sIndex].GetIPAddress(m_SubnetMask[i]);
                    }

                    if (String.IsNullOrEmpty(node["gw" + sIndex].Text))
                    {
                        m_DefaultGateway[i] = IPAddress.Any;
                    }
                    else
                    {
                        m_DefaultGateway[i] = node["gw" + sIndex].GetIPAddress(m_DefaultGateway[i]);
                    }

                    String ip = "dhcp" + sIndex;
                    String sDhcp = node[ip].GetString("none");

                    // SetEthernetMode marks dirty only on a change, and a string other than the
                    // four known ones leaves the mode as it was.
                    if (sDhcp == "dhcpcd")
                    {
                        SetEthernetMode(i, EthernetIpRetrieveModes.Dhcp);
                    }
                    else if (sDhcp == "bootpc")
                    {
                        SetEthernetMode(i, EthernetIpRetrieveModes.Bootp);
                    }
                    else if (sDhcp == "all")
                    {
                        SetEthernetMode(i, EthernetIpRetrieveModes.All);
                    }
                    else if (sDhcp == "none")
                    {
                        SetEthernetMode(i, EthernetIpRetrieveModes.StaticIp);
                    }

                    if (MessageVersion >= 265)
                    {
                        m_EthDhcpTimeout[i] =
                            node["eth" + sIndex + "dhcptimeout"].GetUInt16(m_EthDhcpTimeout[i]);
                    }
                }

                // Every slot up to the allowance is rewritten: slots below the count read
                // accessip1 onward, the rest are reset to 0.0.0.0. m_AccessibleIPs must already
                // exist with room for m_AccessibleMax entries, as created by ParseDataBlob or
                // LoadDataFromNode.
                for (int i = 0; i < m_AccessibleMax; ++i)
                {
                    String sIndex = (i + 1).ToString();
                    String ip = "accessip" + sIndex;

                    if (i < m_AccessibleNum)
                    {
                        m_AccessibleIPs[i] = node[ip].GetIPAddress(IPAddress.Any);
                    }
                    else
                    {
                        m_AccessibleIPs[i] = IPAddress.Any;
                    }
                }
            }

            // The data is marked dirty after any import, whether or not a value changed.
            m_IsDirty = true;
            return true;
        }

        #endregion
    }
}
