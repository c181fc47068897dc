/*
 * Mirrors Windows SetupAPI and registry constant values: device-install function codes, device
 * property codes, flag sets, value types and access rights, plus a comparison callback shape. Most
 * flag enums hold single bits that are combined with |, while some members are ready-made
 * combinations of others. Several enums repeat a value under two names, and Enum.ToString may then
 * return either name.
 */
using System;
using System.Net.Sockets;

namespace SelbeVex
{
    /// <summary>
    /// Callback shape: it receives the device info set handle, the new and the existing device
    /// data, and a caller-supplied context, and returns a uint status.
    /// </summary>
    public delegate uint PSP_DETSIG_CMPPROC(
        IntPtr DeviceInfoSet,
        SP_DEVINFO_DATA newDeviceData,
        SP_DEVINFO_DATA ExistingDeviceData,
        IntPtr CompareContext);

    /// <summary>
    /// Registry key access rights; the combined members are ORs of the single bits below plus
    /// 0x20000.
    /// </summary>
    public enum REGSAM : long
    {
        KEY_QUERY_VALUE = 0x00001,
        KEY_SET_VALUE = 0x00002,
        KEY_CREATE_SUB_KEY = 0x00004,
        KEY_ENUMERATE_SUB_KEYS = 0x00008,
        KEY_NOTIFY = 0x00010,
        KEY_CREATE_LINK = 0x00020,

        /// <summary>
        /// KEY_READ 0x20019 = 0x20000 | QUERY_VALUE 0x1 | ENUMERATE_SUB_KEYS 0x8 | NOTIFY 0x10;
        /// KEY_EXECUTE has the same value, so the two cannot be told apart once stored.
        /// </summary>
        KEY_READ = 0x20019,
        /// <summary>
        /// KEY_WRITE 0x20006 = 0x20000 | SET_VALUE 0x2 | CREATE_SUB_KEY 0x4.
        /// </summary>
        KEY_WRITE = 0x20006,
        KEY_EXECUTE = 0x20019,
        /// <summary>
        /// KEY_ALL_ACCESS 0xf003f = 0xf0000 | 0x3f, where 0x3f is the OR of the six single bits
        /// above.
        /// </summary>
        KEY_ALL_ACCESS = 0xf003f
    }

    /// <summary>
    /// GENERATE_ID and INHERIT_CLASSDRVS are separate bits and can be combined, giving 3.
    /// </summary>
    public enum DICD
    {
        GENERATE_ID = 0x00000001,
        INHERIT_CLASSDRVS = 0x00000002,
    }

    public enum DICS_FLAG
    {
        GLOBAL = 0x00000001,          // Make change in global configuration
        CONFIGSPECIFIC = 0x00000002,  // Make change to current hardware profile only
        CONFIGGENERAL = 0x00000004    // Make change to specific hardware profile.
    }

    /// <summary>
    /// Install function codes are sequential numbers from 1 to 0x27, not bits, so they are used one
    /// at a time rather than combined.
    /// </summary>
    public enum DIF
    {
        SELECTDEVICE = 0x00000001,
        INSTALLDEVICE = 0x00000002,
        ASSIGNRESOURCES = 0x00000003,
        PROPERTIES = 0x00000004,
        REMOVE = 0x00000005,
        FIRSTTIMESETUP = 0x00000006,
        FOUNDDEVICE = 0x00000007,
        SELECTCLASSDRIVERS = 0x00000008,
        VALIDATECLASSDRIVERS = 0x00000009,
        INSTALLCLASSDRIVERS = 0x0000000a,
        CALCDISKSPACE = 0x0000000b,
        DESTROYPRIVATEDATA = 0x0000000c,
        VALIDATEDRIVER = 0x0000000d,
        MOVEDEVICE = 0x0000000e,
        DETECT = 0x0000000f,
        INSTALLWIZARD = 0x00000010,
        DESTROYWIZARDDATA = 0x00000011,
        PROPERTYCHANGE = 0x00000012,
        ENABLECLASS = 0x00000013,
        DETECTVERIFY = 0x00000014,
        INSTALLDEVICEFILES = 0x00000015,
        UNREMOVE = 0x00000016,
        SELECTBESTCOMPATDRV = 0x00000017,
        ALLOW_INSTALL = 0x00000018,
        REGISTERDEVICE = 0x00000019,
        NEWDEVICEWIZARD_PRESELECT = 0x0000001A,
        NEWDEVICEWIZARD_SELECT = 0x0000001B,
        NEWDEVICEWIZARD_PREANALYZE = 0x0000001C,
        NEWDEVICEWIZARD_POSTANALYZE = 0x0000001D,
        NEWDEVICEWIZARD_FINISHINSTALL = 0x0000001E,
        UNUSED1 = 0x0000001F,
        INSTALLINTERFACES = 0x00000020,
        DETECTCANCEL = 0x00000021,
        REGISTER_COINSTALLERS = 0x00000022,
        ADDPROPERTYPAGE_ADVANCED = 0x00000023,
        ADDPROPERTYPAGE_BASIC = 0x00000024,
        RESERVED1 = 0x00000025,
        TROUBLESHOOTER = 0x00000026,
        POWERMESSAGEWAKE = 0x00000027,
    }

    /// <summary>
    /// These members are bits; PRESENT | ALLCLASSES gives 0x6, for example.
    /// </summary>
    public enum DIGCF
    {
        DEFAULT = 0x00000001,  // only valid with DIGCF_DEVICEINTERFACE
        PRESENT = 0x00000002,
        ALLCLASSES = 0x00000004,
        PROFILE = 0x00000008,
        DEVICEINTERFACE = 0x00000010,
    }

    public enum DIOD
    {
        INHERIT_CLASSDRVS = 0x00000002,
        CANCEL_REMOVE = 0x00000004,
    }

    /// <summary>
    /// BOTH is its own code, 4, and not DEV | DRV, which would be 3.
    /// </summary>
    public enum DIREG
    {
        DEV = 0x00000001,      // Open/Create/Delete device key
        DRV = 0x00000002,      // Open/Create/Delete driver key
        BOTH = 0x00000004,      // Delete both driver and device key
    }

    public enum INSTALLFLAG
    {
        FORCE = 0x00000001,
        READONLY = 0x00000002,
        NONINTERACTIVE = 0x00000004,
        /// <summary>
        /// BITS is 7, the OR of FORCE 1, READONLY 2 and NONINTERACTIVE 4, so flags &amp; BITS keeps
        /// only these three.
        /// </summary>
        BITS = 0x00000007
    }

    /// <summary>
    /// Device registry property codes run from 0 to 28 and then 30; MAXIMUM_PROPERTY, 31, is one
    /// above the highest.
    /// </summary>
    public enum SPDRP
    {
        DEVICEDESC = 0,
        HARDWAREID = 1,
        COMPATIBLEIDS = 2,
        UNUSED0 = 3,
        SERVICE = 4,
        UNUSED1 = 5,
        UNUSED2 = 6,
        CLASS = 7,
        CLASSGUID = 8,
        DRIVER = 9,
        CONFIGFLAGS = 10,
        MFG = 11,
        FRIENDLYNAME = 12,
        LOCATION_INFORMATION = 13,
        PHYSICAL_DEVICE_OBJECT_NAME = 14,
        CAPABILITIES = 15,
        UI_NUMBER = 16,
        UPPERFILTERS = 17,
        LOWERFILTERS = 18,
        BUSTYPEGUID = 19,
        LEGACYBUSTYPE = 20,
        BUSNUMBER = 21,
        ENUMERATOR_NAME = 22,
        SECURITY = 23,
        SECURITY_SDS = 24,
        DEVTYPE = 25,
        EXCLUSIVE = 26,
        CHARACTERISTICS = 27,
        ADDRESS = 28,

        UI_NUMBER_DESC_FORMAT = 0X1E,

        MAXIMUM_PROPERTY = 0x1F
    }

    public enum SPRDI
    {
        FIND_DUPS = 0x00000001,
    }

    /// <summary>
    /// Values are sequential type codes, not bits, so a registry value has exactly one type; DWORD
    /// and DWORD_LITTLE_ENDIAN share the code 4.
    /// </summary>
    public enum REG : uint
    {
        NONE = 0,  // No value type
        SZ = 1,  // Unicode nul terminated string
        EXPAND_SZ = 2,  // Unicode nul terminated string (with environment variable references)
        BINARY = 3,  // Free form binary
        DWORD = 4,  // 32-bit number
        DWORD_LITTLE_ENDIAN = 4,  // 32-bit number (same as REG_DWORD)
        DWORD_BIG_ENDIAN = 5,  // 32-bit number
        LINK = 6,  // Symbolic Link (unicode)
        MULTI_SZ = 7,  // Multiple Unicode strings
        RESOURCE_LIST = 8,  // Resource list in the resource map
        FULL_RESOURCE_DESCRIPTOR = 9,  // Resource list in the hardware description
        RESOURCE_REQUIREMENTS_LIST = 10,
    }

    /// <summary>
    /// Size constants stored as enum members, so each one needs a cast to int before it can be used
    /// as a number.
    /// </summary>
    public enum HostDeviceConst
    {
        MAX_PATH = 260,      // From File System Constants msdn
        MAX_DEV_LEN = 3000,
        SP_DEVINFO_DATA_LEN = 28,
    }

    /// <summary>
    /// The long underlying type lets GENERIC_READ, 0x80000000, fit as a positive value, which an
    /// int-based enum would reject at compile time.
    /// </summary>
    public enum ACCESS_MASK : long
    {
        DELETE = 0x00010000L,
        READ_CONTROL = 0x00020000L,
        WRITE_DAC = 0x00040000L,
        WRITE_OWNER = 0x00080000L,
        SYNCHRONIZE = 0x00100000L,

        /// <summary>
        /// 0xf0000 = DELETE | READ_CONTROL | WRITE_DAC | WRITE_OWNER.
        /// </summary>
        STANDARD_RIGHTS_REQUIRED = 0x000f0000L,

        /// <summary>
        /// The READ, WRITE and EXECUTE standard rights all equal READ_CONTROL.
        /// </summary>
        STANDARD_RIGHTS_READ = 0x00020000L,
        STANDARD_RIGHTS_WRITE = 0x00020000L,
        STANDARD_RIGHTS_EXECUTE = 0x00020000L,

        /// <summary>
        /// 0x1f0000 adds SYNCHRONIZE 0x100000 to the required set.
        /// </summary>
        STANDARD_RIGHTS_ALL = 0x001f0000L,

        /// <summary>
        /// Covers the low 16 bits, where object-specific rights such as the REGSAM bits sit.
        /// </summary>
        SPECIFIC_RIGHTS_ALL = 0x0000ffffL,

        ACCESS_SYSTEM_SECURITY = 0x01000000L,

        MAXIMUM_ALLOWED = 0x02000000L,

        GENERIC_READ = 0x80000000L,
        GENERIC_WRITE = 0x40000000L,
        GENERIC_EXECUTE = 0x20000000L,
        GENERIC_ALL = 0x10000000L,
    }
}
