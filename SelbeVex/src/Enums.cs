using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace SelbeVex
{
	//--------------------------
	//MaskInfo is the quick look up infomation for datatype of a DataBlock
	//it can tell if a DataBlock is an IP address, eg.
	//--------------------------
	public enum DataMask
	{
		None,
		IpAddress,
		SubnetMaskAddress,
		DnsAddress,
		SnmpIpAddress,
		MacAddress,
		ReadOnlyPassword,
		MqttUsername,
		MqttPassword,
		ReadWritePassword,
		PeerIpAddress,
		Integer,
		Decimal,
		Hexadecimal,
	}

	public enum MsgLevel
	{
		Normal,
		Log,
		Notify,
		Debug,
		Warning,
		Error,
	}

	public enum ExceptionWarningLevel
	{
		Disable,
		Simple,
		Detail,
		Lousy,
	}

	/// <summary>
	/// Define enables to offset a coordinate,
	/// when resizing or moving controls
	/// </summary>
	public enum LocationOffset
	{
		None,
		Right,
		Left,
		Top,
		Bottom
	}

	/// <summary>
	/// In class SelnoviaControl, there are a bunch of method that
	/// get control attributes. Here is the enums those attributes.
	/// </summary>
	public enum ControlAttributes
	{
		None,
		Height,
		Width,
		Size,
		Location,
		Top,
		Left,
		Bottom,
		Right,
		Enabled,
		Visiable,
		Name,
		Text
	}

	public delegate void ResultEventHandler(object sender, ResultEventArgs e);

	public delegate void ControlEventHandler(object sender, ControlEventArgs e);

	public delegate void SetControlEventHandler(object sender, SetControlEventArgs e);

	public delegate void StringEventHandler(object sender, StringEventArgs e);

	public delegate void NumericEventHandler(object sender, NumericEventArgs e);

	public delegate void TreeNodeEvent(TreeNode node);

	public delegate void UpdateProgressBarEventHandler(object sender, UpdateProgressBarEventArgs e);

	public delegate void NoArgsEventHandler();

	//Win driver
	public delegate uint PSP_DETSIG_CMPPROC(IntPtr DeviceInfoSet, SP_DEVINFO_DATA newDeviceData, SP_DEVINFO_DATA ExistingDeviceData, IntPtr CompareContext);

	public enum DIGCF : int
	{
		DEFAULT=0x00000001,
		PRESENT=0x00000002,
		ALLCLASSES=0x00000004,
		PROFILE=0x00000008,
		DEVICEINTERFACE=0x00000010,
	}

	public enum DIF : int
	{
		SELECTDEVICE                = 0x00000001,
		INSTALLDEVICE               = 0x00000002,
		ASSIGNRESOURCES             = 0x00000003,
		PROPERTIES                  = 0x00000004,
		REMOVE                      = 0x00000005,
		FIRSTTIMESETUP              = 0x00000006,
		FOUNDDEVICE                 = 0x00000007,
		SELECTCLASSDRIVERS          = 0x00000008,
		VALIDATECLASSDRIVERS        = 0x00000009,
		INSTALLCLASSDRIVERS         = 0x0000000a,
		CALCDISKSPACE               = 0x0000000b,
		DESTROYPRIVATEDATA          = 0x0000000c,
		VALIDATEDRIVER              = 0x0000000d,
		MOVEDEVICE                  = 0x0000000e,
		DETECT                      = 0x0000000f,
		INSTALLWIZARD               = 0x00000010,
		DESTROYWIZARDDATA           = 0x00000011,
		PROPERTYCHANGE              = 0x00000012,
		ENABLECLASS                 = 0x00000013,
		DETECTVERIFY                = 0x00000014,
		INSTALLDEVICEFILES          = 0x00000015,
		UNREMOVE                    = 0x00000016,
		SELECTBESTCOMPATDRV         = 0x00000017,
		ALLOW_INSTALL               = 0x00000018,
		REGISTERDEVICE              = 0x00000019,
		NEWDEVICEWIZARD_PRESELECT   = 0x0000001A,
		NEWDEVICEWIZARD_SELECT      = 0x0000001B,
		NEWDEVICEWIZARD_PREANALYZE  = 0x0000001C,
		NEWDEVICEWIZARD_POSTANALYZE = 0x0000001D,
		NEWDEVICEWIZARD_FINISHINSTALL = 0x0000001E,
		UNUSED1                     = 0x0000001F,
		INSTALLINTERFACES           = 0x00000020,
		DETECTCANCEL                = 0x00000021,
		REGISTER_COINSTALLERS       = 0x00000022,
		ADDPROPERTYPAGE_ADVANCED    = 0x00000023,
		ADDPROPERTYPAGE_BASIC       = 0x00000024,
		RESERVED1                   = 0x00000025,
		TROUBLESHOOTER              = 0x00000026,
		POWERMESSAGEWAKE            = 0x00000027,
	}

	public enum DIOD : int 
	{
		INHERIT_CLASSDRVS           =0x0000002,
		CANCEL_REMOVE               =0x0000004,
	}

	public enum DICD : int
	{
		GENERATE_ID                 =0x00000001,
		INHERIT_CLASSDRVS           =0x00000002,
	}

	public enum DICS_FLAG : int
	{
		GLOBAL      =0x00000001,
		CONFIGSPECIFIC =0x00000002,
		CONFIGGENERAL=0x00000004,
	}

	public enum DIREG : int
	{
		DEV         =0x00000001,
		DRV         =0x00000002,
		BOTH        =0x00000004,
	}

	public enum INSTALLFLAG
	{
		FORCE = 0x00000001, 
		READONLY = 0x00000002,
		NONINTERACTIVE = 0x00000004,
		BITS = (0x00000001 | 0x00000002 | 0x00000004),
	}

	public enum SPRDI : int
	{
		FIND_DUPS   =0x00000001,
	}

	public enum SPDRP:int 
	{
		DEVICEDESC                    = 0,   // DeviceDesc (R/W)
		HARDWAREID                    = 1,   // HardwareID (R/W)
		COMPATIBLEIDS                 = 2,   // CompatibleIDs (R/W)
		UNUSED0                       = 3,   // unused
		SERVICE                       = 4,   // Service (R/W)
		UNUSED1                       = 5,   // unused
		UNUSED2                       = 6,   // unused
		CLASS                         = 7,   // Class (R--tied to ClassGUID)
		CLASSGUID                     = 8,   // ClassGUID (R/W)
		DRIVER                        = 9,   // Driver (R/W)
		CONFIGFLAGS                   = 10,  // ConfigFlags (R/W)
		MFG                           = 11,  // Mfg (R/W)
		FRIENDLYNAME                  = 12,  // FriendlyName (R/W)
		LOCATION_INFORMATION          = 13,  // LocationInformation (R/W)
		PHYSICAL_DEVICE_OBJECT_NAME   = 14,  // PhysicalDeviceObjectName (R)
		CAPABILITIES                  = 15,  // Capabilities (R)
		UI_NUMBER                     = 16,  // UiNumber (R)
		UPPERFILTERS                  = 17,  // UpperFilters (R/W)
		LOWERFILTERS                  = 18,  // LowerFilters (R/W)
		BUSTYPEGUID                   = 19,  // BusTypeGUID (R)
		LEGACYBUSTYPE                 = 20,  // LegacyBusType (R)
		BUSNUMBER                     = 21,  // BusNumber (R)
		ENUMERATOR_NAME               = 22,  // Enumerator Name (R)
		SECURITY                      = 23,  // Security (R/W, binary form)
		SECURITY_SDS                  = 24,  // Security (W, SDS form)
		DEVTYPE                       = 25,  // Device Type (R/W)
		EXCLUSIVE                     = 26,  // Device is exclusive-access (R/W)
		CHARACTERISTICS               = 27,  // Device Characteristics (R/W)
		ADDRESS                       = 28,  // Device Address (R)
		UI_NUMBER_DESC_FORMAT         = 30,  // UiNumberDescFormat (R/W)
		MAXIMUM_PROPERTY              = 31,  // Upper bound on ordinals
		

	}

	public enum REG : uint
	{
		NONE = ( 0 ),     // No value type
		SZ = ( 1 ),     // Unicode nul terminated string
		EXPAND_SZ = ( 2 ),     // Unicode nul terminated string
		// (with environment variable references)
		BINARY = ( 3 ),     // Free form binary
		DWORD = ( 4 ),     // 32-bit number
		DWORD_LITTLE_ENDIAN = ( 4 ),     // 32-bit number (same as REG_DWORD)
		DWORD_BIG_ENDIAN = ( 5 ),     // 32-bit number
		LINK = ( 6 ),     // Symbolic Link (unicode)
		MULTI_SZ = ( 7 ),     // Multiple Unicode strings
		RESOURCE_LIST = ( 8 ),     // Resource list in the resource map
		FULL_RESOURCE_DESCRIPTOR = ( 9 ),     // Resource list in the hardware description
		RESOURCE_REQUIREMENTS_LIST = ( 10 ),
	}

	public enum REGSAM : long
	{
		KEY_QUERY_VALUE = 0x0001,
		KEY_SET_VALUE = 0x0002,
		KEY_CREATE_SUB_KEY = 0x0004,
		KEY_ENUMERATE_SUB_KEYS = 0x0008,
		KEY_NOTIFY = 0x0010,
		KEY_CREATE_LINK = 0x0020,
		KEY_READ = 0x20019,
		KEY_WRITE = 0x20006,
		KEY_EXECUTE = 0x20019,
		KEY_ALL_ACCESS = 0xF003F,
	}


	public enum HostDeviceConst:int
	{
		MAX_PATH = 260,
		MAX_DEV_LEN = 3000,
		SP_DEVINFO_DATA_LEN = 28
	}

	public enum ACCESS_MASK : long
	{
		DELETE                   = 0x00010000L,
		READ_CONTROL             = 0x00020000L,
		WRITE_DAC                = 0x00040000L,
		WRITE_OWNER              = 0x00080000L,
		SYNCHRONIZE              = 0x00100000L,

		STANDARD_RIGHTS_REQUIRED = 0x000F0000L,

		STANDARD_RIGHTS_READ     = 0x00020000L,
		STANDARD_RIGHTS_WRITE    = 0x00020000L,
		STANDARD_RIGHTS_EXECUTE  = 0x00020000L,

		STANDARD_RIGHTS_ALL      = 0x001F0000L,

		SPECIFIC_RIGHTS_ALL      = 0x0000FFFFL,

		ACCESS_SYSTEM_SECURITY   = 0x01000000L,

		MAXIMUM_ALLOWED          = 0x02000000L,

		GENERIC_READ             = 0x80000000L,
		GENERIC_WRITE            = 0x40000000L,
		GENERIC_EXECUTE          = 0x20000000L,
		GENERIC_ALL              = 0x10000000L,
	}
}
