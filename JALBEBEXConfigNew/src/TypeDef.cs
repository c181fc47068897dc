/*
 * Named constants for regions, WEP key format and slot, wireless modes, data packing, security
 * choice and system events; several enums use single-bit values so members can be OR-ed together.
 */
namespace JALBEBEXConfigNew
{
	public enum RegionType
	{
		General = 0x01,
		Europe = 0x10,
		France = 0x20,
		Spain = 0x40,

		Japan = 0x100,
		JapanWide = 0x200,
      Isreal = 0x400,
	}

    public enum WepKeyMode
    {
        HEX = 0x00,
        ASCII = 0x01,
    }

    /// <summary>
    /// Zero-based: Key1 is index 0 and Key4 is index 3.
    /// </summary>
    public enum WepSelectKeyIndex
    {
        Key1 = 0x00,
        Key2 = 0x01,
        Key3 = 0x02,
        Key4 = 0x03,
    }

    /// <summary>
    /// Four groups of four bits, each group filling one hexadecimal digit, so for example GIS is
    /// 0x1000.
    /// </summary>
    public enum WirelessMode
    {
        MODE_80211IS = 0x00000001,
        MODE_80211AH = 0x00000002,
        MODE_80211R1 = 0x00000004,
        MODE_80211R2 = 0x00000008,

        MODE_80211AIS = 0x00000010,        
        MODE_80211AAH = 0x00000020,
        MODE_80211AR1 = 0x00000040,
        MODE_80211AR2 = 0x00000080,

        MODE_80211BIS = 0x00000100,
        MODE_80211BAH = 0x00000200,
        MODE_80211BR1 = 0x00000400,
        MODE_80211BR2 = 0x00000800,

        MODE_80211GIS = 0x00001000,
        MODE_80211GAH = 0x00002000,
        MODE_80211GR1 = 0x00004000,
        MODE_80211GR2 = 0x00008000,
    }

    /// <summary>
    /// Stored in 16 bits; Size | EndChar gives 9, which still identifies both flags.
    /// </summary>
    public enum PackStyles : ushort
    {
        None = 0,
        Size = 1,
        Interval = 2,           //the second bit
        EndChar = 8,           //the forth bit
    }

    public enum SecuritySelectMode
    {
        None = 0,
        WEP = 1,       
        WPA_P = 2,
        WPA_E = 3,
    }

    /// <summary>
    /// Numbering starts at 1, so the default value 0 names no event.
    /// </summary>
    public enum SystemEvent
    {
        ColdStart = 1,          //event  1
        WarmStart = 2,          //event  2
        AuthFail = 3,           //event  3
        IpChange = 4,           //event  4
        PasswordChange = 5,     //event  5
        Ethernet1Down = 6,
        Ethernet2Down = 7

    }
}
