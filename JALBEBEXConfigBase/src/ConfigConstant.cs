/*
 * Holds the numeric codes shared by the configuration protocol and the virtual COM layer: command
 * IDs for the 16-bit command field of ConfigDataBase headers, VCom request, IO-control and status
 * codes, limits such as the extra data cap that ParseDataBlob enforces, and serial port setting
 * values. Command codes come in get/set pairs that differ in a single bit. Most settings come in
 * two forms: the plain enum holds one chosen value, and the EnumFlag form gives each choice its
 * own bit so that choices can be OR-ed into one mask.
 */
namespace JALBEBEXConfigBase
{
    //=======================================================
    //  supported commands
    //=======================================================
    // (0x0000 - 0x3fff) for store command
    // (0x4000 - 0x7fff) for retrieve command
    // (0x8000 - 0xffff) for reply id
    //=======================================================
    public enum COMMANDID : ushort
    {
        /// <summary>
        /// The ushort base matches the 16-bit command field that ConfigDataBase casts these values
        /// into; UnkownCommand (0xFFFF) is what ConfigDataBase takes to mean no specific command,
        /// and it then falls back to its Command property.
        /// </summary>
        REPLYMSGID        = 0x8000,

        //-------------------------------	
        DEVICEQUERY       = 0x0000,

        //-------------------------------
        // version 1 command region
        //-------------------------------
        SETSYSYCONFV1     = 0x4000,
        /// <summary>
        /// Within each get/set pair the codes differ only in bit 0x4000, e.g. SETNETCONFV1 0x4010
        /// and GETNETCONFV1 0x0010.
        /// </summary>
        SETNETCONFV1      = 0x4010,
        GETNETCONFV1      = 0x0010,
        GETPORTCONFV1     = 0x0020,
        SETPORTCONFV1     = 0x4020,
        GETDEVCONFV1      = 0x0030,
        SETDEVCONFV1      = 0x4030,
        GETUSDGCONFV1     = 0x0040,
        SETUSDGCONFV1     = 0x4040,
        GETNETCONFEXV1    = 0x0060,
        SETNETCONFEXV1    = 0x4060,
        GETAPLISTV1       = 0x0070,
        /// <summary>
        /// RESETV1 is a separate code from RESET (0x1040); the zero-length rule in
        /// GetUpdateDataBlob checks RESET only.
        /// </summary>
        RESETV1           = 0x40F0,
        LOCATEV1          = 0x40F1,


        //-------------------------------
        // general command region
        //-------------------------------
        SETSYSYCONF         = 0x0001,
        /// <summary>
        /// Each GET code here is its SET code plus 0x4000: SETPORTCONF 0x0002 pairs with
        /// GETPORTCONF 0x4002, and SETPOECONF 0x0109 with GETPOECONF 0x4109.
        /// </summary>
        SETPORTCONF         = 0x0002,
        GETPORTCONF         = 0x4002,
        SETETHCONF          = 0x0003,
        GETETHCONF          = 0x4003,
        SETEVENTCONF        = 0x0004,
        GETEVENTCONF        = 0x4004,
        SETACCESSIP         = 0x0005,
        GETACCESSIP         = 0x4005,
		SETMONITORCONF      = 0x0008,
		GETMONITORCONF      = 0x4008,
        SETPOECONF          = 0x0109,
        GETPOECONF          = 0x4109,
        GETPOEINFO          = 0x410A,

        //-------------------------------
        // Special command region
        //-------------------------------
        LOCATE            = 0x0010,
        /// <summary>
        /// LOCATE, LOCK and GETSEED share the values 0x0010, 0x0020 and 0x0040 with GETNETCONFV1,
        /// GETPORTCONFV1 and GETUSDGCONFV1, so the number alone, or Enum.ToString, cannot tell
        /// which name was meant, and one switch cannot list both names of a pair.
        /// </summary>
        LOCK              = 0X0020,
        SETVCOMMODE       = 0x0012,
        GETVCOMMODE       = 0x4012,
        SETCTRLMODE       = 0x0022,
        GETCTRLMODE       = 0x4022,
        SETDATAMODE       = 0x0200,
        GETDATAMODE       = 0x4200,
        /// <summary>
        /// Data mode codes of message version 0x0100 (66 and 16450); later versions use
        /// SETDATAMODE and GETDATAMODE.
        /// </summary>
        SETDATAMODEV1     = 0x0042,
        GETDATAMODEV1     = 0x4042,
        SETPEERIP         = 0x0201,
        GETPEERIP         = 0x4201,
        SETMBUSMASTERMODE = 0x0028,
        GETMBUSMASTERMODE = 0x4028,
        SETMBUSSLAVEMODE  = 0x0018,
        GETMBUSSLAVEMODE  = 0x4018,
        GETMBUSSLAVEID    = 0x4880,
        /// <summary>
        /// Written in short hex, but it follows the same pairing: 0x0038 and 0x4038.
        /// </summary>
        SetMbusSlaveModeEx = 0x38,
        GetMbusSlaveModeEx = 0x4038,
        MBusAutoScanEx     = 0x4881,

        GETSEED            = 0x0040,
        /// <summary>
        /// STOPLOCATE and UNLOCK are LOCATE and LOCK with bit 0x1000 added.
        /// </summary>
        STOPLOCATE        = 0x1010,
        UNLOCK            = 0x1020,
        /// <summary>
        /// GetUpdateDataBlob declares zero extra bytes for this command when it is the default
        /// Command.
        /// </summary>
        RESET             = 0x1040,
        FWUPGRADE         = 0x1080,
        CAUPGRADE         = 0x10A0,

        //-------------------------------
        // 802.11 extended command set
        //-------------------------------
        SETWLAN           = 0x0400,
        /// <summary>
        /// The 802.11 and port-name codes keep the 0x4000 get bit: SETWLAN 0x0400 pairs with
        /// GETWLAN 0x4400.
        /// </summary>
        GETWLAN           = 0x4400,
        SETAPLIST         = 0x0800,
        GETAPLIST         = 0x4800,
        SET8PORTNAME      = 0x0080,
        GET8PORTNAME      = 0x4080,
        SET16PORTNAME     = 0x0100,
        GET16PORTNAME     = 0x4100,

        //-------------------------------
        // vendor defined command
        //-------------------------------
        SetSnmpConf        = 0x0101,
        /// <summary>
        /// The same pairing holds here, but GetSnmpMonitorConf (0x4103) has no SET partner in this
        /// enum.
        /// </summary>
        GetSnmpConf        = 0x4101,
        SetDnsConf         = 0x0102,
        GetDnsConf         = 0x4102,
        GetSnmpMonitorConf = 0x4103,
        SetTimeConf        = 0x0104,
        GetTimeConf        = 0x4104,
        SetServiceConf     = 0x0105,
        GetServiceConf     = 0x4105,
        SetRfc2217Conf     = 0x0106,
        GetRfc2217Conf     = 0x4106,
        SetLLDPConf        = 0x0107,
        GetLLDPConf        = 0x4107,
        SetMQTTConf        = 0x010B,
        GetMQTTConf        = 0x410B,
        RestoreDefault     = 0x1001,
        DumpImage          = 0x1002,

        //-------------------------------
        // wireless vendor defined command
        //-------------------------------
        SETWILAN0          = 0x0203,
        /// <summary>
        /// The wireless codes pair the same way: SETWILAN0 0x0203 with GETWILAN0 0x4203.
        /// </summary>
        SETWILAN1          = 0x0204,
        GETWILAN0          = 0x4203,
        GETWILAN1          = 0x4204,

        //-------------------------------
        // wireless access point client command
        //-------------------------------
        /// <summary>
        /// No file gives these codes a number; they take free codes after the wireless ones
        /// (0x0205 - 0x0210 are the CA file codes of WirelessLanCAInfo), in the store or
        /// retrieve range that each message's use calls for.
        /// </summary>
        signalApConfig                   = 0x0211,
        signalApData                     = 0x4211,
        signalApStatus                   = 0x0212,
        signalApStop                     = 0x0213,
        ControllerQueryMsgExt            = 0x4214,
        RESP_GET_PEEKING_STATUS          = 0x4215,
        RESP_START_WIRELESS_LAN_CAPTURE  = 0x4216,
        RESP_STOP_WIRELESS_LAN_CAPTURE   = 0x0216,
        WIRELESS_CONFIG_BACKUP_REQ       = 0x4217,
        WIRELESS_CONFIG_RESTORE_REQ      = 0x0217,
        WirelessChannelFavoriteFactors24 = 0x4218,
        WirelessChannelFavoriteFactors5  = 0x4219,
        WirelessChannelNumber24          = 0x0218,
        WirelessxqScan                   = 0x421A,
        WirelessSetWifiUp                = 0x021B,

        //-------------------------------
        UnkownCommand     = 0xFFFF
    };

    /// <summary>
    /// No base type is given, so these are int values.
    /// </summary>
    public enum VComCommand
    {
        Error       = 0x8000,
        Create      = 0x0000,
        Recreate    = 0xF00,
        Close       = 0x0002,
        Write       = 0x0004,
        IoControl   = 0x000E,
        Cleanup     = 0x0012,
        QueueFreeSize = 0x900,
        Read        = 0x0003,
        QueryInformation = 0x0005,
        SetInformation   = 0x0006,
        Shutdown         = 0x0010,
    }

    /// <summary>
    /// Also int-based; the codes from 0x01 to 0x24 run in sequence, with XOffCounter (0x1C) listed
    /// out of order.
    /// </summary>
    public enum VComIoControl
    {
        SetBaudRate       = 0x00000001,
        SetQueueSize      = 0x00000002,    // Set the driver-internal in and out queue sizes.
		SetLineControl    = 0x00000003,    // Set number of stopbits, parity, etc.
		SetBreakOn        = 0x00000004,    // Set the device into break signalling state.
		SetBreakOff       = 0x00000005,    // Clear the break signalling state.
		ImmediateChar     = 0x00000006,    // Send a character ahead of any already queued characters.
		SetTimeouts       = 0x00000007,    // Set the read and write timeout values.
		GetTimeouts       = 0x00000008,    // Retrieve the current read and write timeout values.
		SetDTR            = 0x00000009,    // Assert DTR.
		ClearDTR          = 0x0000000A,    // Drop DTR.
		ResetDevice       = 0x0000000B,    // Resets the device.

		SetRTS            = 0x0000000C,    // Assert RTS.
		ClearRTS          = 0x0000000D,    // Drop RTS.
		SetXOff           = 0x0000000E,    // Act as if an XOff character had been received.
		SetXOn            = 0x0000000F,    // Act as if an XOn character had been received.
		GetWaitMask       = 0x00000010,    // Get the events to wait on.
		SetWaitMask       = 0x00000011,    // Set the events to wait on.
		WaitOnMask        = 0x00000012,    // Wait for an event included in the wait mask.
		Purge             = 0x00000013,    // Purge the transmit and/or receive queues.
		GetBaudRate       = 0x00000014,    // Retrieve the baud rate.

		GetLineControl    = 0x00000015,    // Retrieve the number of stopbits, parity, etc.
		GetChars          = 0x00000016,    // Get the characters used for flow control.
		SetChars          = 0x00000017,    // Set the characters used for flow control.
		GetHandFlow       = 0x00000018,    // Get the settings for hardware flow control.
		SetHandFlow       = 0x00000019,    // Set the settings for hardware flow control.
		GetModemStatus    = 0x0000001A,    // Return the modem control (status) register.
		GetCommStatus     = 0x0000001B,    // Returns status of the comm port.

		GetProperties     = 0x0000001D,    // Retrieve the device's properties.

		GetDTRRTS         = 0x0000001E,
		XOffCounter       = 0x0000001C,

		LSRMSTInsert      = 0x0000001F,    // insert LSR/MST corresponding to the characters that received with framing error and/or parity error.

		ConfigSize        = 0x00000020,    // Size of the common config for a particular device.
		GetCommConfig     = 0x00000021,    // Get All communication related settings.
		SetCommConfig     = 0x00000022,    // Set All communication related settings.

		GetStatistics     = 0x00000023,    // Get the driver-internal statistics.
		ClearStatistics   = 0x00000024,    // Clear the driver-internal statistics.

		UpdateFirmware    = 0xBB9,
		Reboot            = 0xBB8,
		UpdateCA          = 0xBB9,
    }

    /// <summary>
    /// The uint base lets UpdateLastBlockNumber hold 0xffffffff, and it is why ParseDataBlob casts
    /// UDPMaxPacketSize to uint before comparing it with a UInt16 length.
    /// </summary>
    public enum VComConstant : uint
    {
        ServerPort = 5202,
        MaxConfigDataSize = 0x4000,
		/// <summary>
		/// 0x0600 is 1536 bytes, the largest extra data length ParseDataBlob accepts;
		/// MaxConfigDataSize 0x4000 is 16384.
		/// </summary>
		UDPMaxPacketSize = 0x0600,
		UpdateLastBlockNumber = 0xffffffff,
    }

    /// <summary>
    /// The uint base is needed because values from 0x80000000 up exceed int.MaxValue. The top hex
    /// digit groups the codes: 0 for Success and Pending, 4 for the two serial codes, 8 for
    /// DeviceBusy and C for the rest.
    /// </summary>
    public enum VComStatus : uint
    {
        Success               = 0x00000000,
        Pending               = 0x00000103,
        SerialMoreWrites      = (0x40000008),
        SerialCounterTimeout  = (0x4000000C),
        InvalidParameter      = 0xC000000D,
        DeviceBusy            = (0x80000011),
        Canceled              = 0xC0000120,
        InsufficientResources = 0xC000009A,
        BufferTooSmall        = 0xC0000023,
    }

    // port mode
    public enum BasicPortMode
    {
        /// <summary>
        /// Each mode is a distinct bit, so several can be combined in one mask.
        /// </summary>
        VCOM       = 0x01,
        USDG       = 0x02,
        MODBUSSLAVE  = 0x04,
        MODBUSMASTER = 0x08,
        RFC2217      = 0x10,
        VCOMMASTER   = 0x20,
    }

    public enum EnumUsdgMode
    {
        DATA  = 0x01,
        IPMDM = 0x02
    }

    public enum EnumUsdgProtocol
    {
        TCP  = 0x01,
        UDP  = 0x02,
        /// <summary>
        /// UDP_Multicast takes the next free bit, 0x04, so the protocols can be combined like the
        /// port modes.
        /// </summary>
        UDP_Multicast = 0x04
    }

    // Modbus protocol
    public enum EnumModbusProtocol
    {
        RTU   = 0x01,
        ASCII = 0x02
    }

    // serial port constant
    public enum EnumPortType : ushort
    {
        /// <summary>
        /// These values are the interface numbers themselves, not bits; EnumFlagPortType gives the
        /// bit form.
        /// </summary>
        RS232 =  232,
        RS485 =  485,
        RS422 =  422,
        RS4485 = 4485
    }
    public enum EnumPortState : ushort
    {
        ENABLE  = 0x0001,
        DISABLE = 0x0100,
    }

    public enum EnumEnAbleFlag : ushort
    {
        /// <summary>
        /// BufferON is zero, so it has no bit of its own, and a HasFlag test for it is always true.
        /// </summary>
        BufferON              = 0x0000,
        ENABLEAutoTcpConnect  = 0x0002,
    }

    public enum BufferingModeType : ushort
    {
        /// <summary>
        /// Buffering mode and full-buffer action each use one bit per choice, starting at 0x0001
        /// rather than at zero.
        /// </summary>
        NONE  = 0x0001,
        RAM   = 0x0002,
        FLASH = 0x0004,
    }

    public enum BufferingFullType : ushort
    {
        Stop      = 0x0001,
        OverWrite = 0x0002,
    }

    public enum EnumDatabits : ushort
    {
        /// <summary>
        /// Each value is the data bit count itself.
        /// </summary>
        DATABITS_4 = 4,
        DATABITS_5 = 5,
        DATABITS_6 = 6,
        DATABITS_7 = 7,
        DATABITS_8 = 8,
    }


    public enum EnumParity : ushort
    {
        /// <summary>
        /// Parity, stop bits and flow control are numbered from zero in order; the matching
        /// EnumFlag enum uses 1 shifted left by that number.
        /// </summary>
        NONE  = 0,
        ODD   = 1,
        EVEN  = 2,
        MARK  = 3,
        SPACE = 4,
    }


    public enum EnumRTSDTR : ushort
    {
        ON                = 0,
        OFF               = 1,
        TOGGLE_BY_CONNECT = 2,
        TOGGLE_BY_DATA    = 4,
    }


    public enum EnumStopbits : ushort
    {
        ONE     = 0,
        ONEHALF = 1,
        TWO     = 2,
    }

    public enum EnumFlowControl : ushort
    {
        NONE    = 0,
        XONXOFF = 1,
        RTSCTS  = 2,
        DTRDSR  = 3,
    }

    // allowed port bit masks
    public enum EnumFlagPortType : ushort
    {
        /// <summary>
        /// The bits follow EnumPortType's declaration order, from RS232 at bit 0 to RS4485 at bit
        /// 3.
        /// </summary>
        RS232  = 0x0001,
        RS485  = 0x0002,
        RS422  = 0x0004,
        RS4485 = 0x0008,
    }

    public enum EnumFlagDatabits : ushort
    {
        /// <summary>
        /// Bit = 1 &lt;&lt; (bits - 4): DATABITS_7 gives 1 &lt;&lt; 3 = 0x0008.
        /// </summary>
        DATABITS_4 = 0x0001,
        DATABITS_5 = 0x0002,
        DATABITS_6 = 0x0004,
        DATABITS_7 = 0x0008,
        DATABITS_8 = 0x0010,
    }

    public enum EnumFlagParity : ushort
    {
        /// <summary>
        /// EVEN (2 in EnumParity) maps to 1 &lt;&lt; 2 = 0x0004, so a mask of 0x0005 allows NONE
        /// and EVEN.
        /// </summary>
        NONE  = 0x0001,
        ODD   = 0x0002,
        EVEN  = 0x0004,
        MARK  = 0x0008,
        SPACE = 0x0010,
    }

    public enum EnumFlagStopbits : ushort
    {
        /// <summary>
        /// ONEHALF (1 in EnumStopbits) maps to 1 &lt;&lt; 1 = 0x0002.
        /// </summary>
        ONE     = 0x0001,
        ONEHALF = 0x0002,
        TWO     = 0x0004,
    }

    public enum EnumFlagFlowControl : ushort
    {
        /// <summary>
        /// RTSCTS (2 in EnumFlowControl) maps to 0x0004, and a mask of 0x000F allows all four.
        /// </summary>
        NONE    = 0x0001,
        XONXOFF = 0x0002,
        RTSCTS  = 0x0004,
        DTRDSR  = 0x0008,
    }

    public enum EnumCertificateType : ushort
    {
        /// <summary>
        /// Only Subject has an explicit value; the rest count up from it to ExpiryDate = 5, so
        /// inserting a name shifts every later value.
        /// </summary>
        Subject = 0,
        Issuer,
        SignatureAlgorithm,
        Thumbprint,
        ValidFrom,
        ExpiryDate,
    }
}
