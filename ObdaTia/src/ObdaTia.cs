/*
 * Declares shared enums for device grouping, MQTT mode and connection state, monitor port mode and
 * status, and firmware update mode; none carries behavior.
 */
using System.Windows.Forms;

using SelbeVex;

using JALBEBEXConfigNew;
using JALBEBEXConfigBase;


using ipxconfig;
 
namespace ObdaTia
{
	//
	// Device group
	// 
	public enum DeviceGroups
	{
		DeviceSever = 0,
        Proview = 1,
		ProtocolSwitch = 2,
		/// <summary>
		/// Nonzero members are distinct powers of two.
		/// </summary>
		WirelessAPClient = 4,
		JALBEBEXSeriesDeviceGroup = 8
	}

	//
	// Mqtt
	//
	public enum MqttMode
	{
		MODE_NORMAL = 0,
		MODE_CIRRUSLINK = 1
	}

	public enum MqttStatus
	{
		STATUS_STOP = 0,
		/// <summary>
		/// Implicit values run 1 through 5 in declaration order, so reordering changes them.
		/// </summary>
		STATUS_INIT,
		STATUS_CONNECTING,
		STATUS_CONNECTED,
		STATUS_DISCONNECT,
		STATUS_RECONNECT
	}

	// 
	// Monitor Port
    //
	public enum MonitorPortMode
	{
		VCom = 0,
		Data, 
		Control,
		MbusSlave,
		MbusMaster,
		
		/// <summary>
		/// Set explicitly, unlike the members above, which take 0 through 4.
		/// </summary>
		Rfc2217 = 16
	}

	public enum MonitorPortStatus
	{
		Idle = 0,
		Busy = 1
	}

	// 
	// Device Firmware Update
	//
	public enum FirmwareUpdateMode
	{
		STANDARD = 0,
		BATCH_STANDARD,
		BATCH_STOPONERROR
	}
}
