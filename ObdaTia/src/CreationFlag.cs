/*
 * How a device object came into being; DeviceBase.CreatedBy holds it. Devices found by the
 * detector's broadcast keep the default, the others are marked by the manager that made them.
 */
namespace ObdaTia
{
	public enum CreationFlag
	{
		ByAutoDetection = 0,
		ByManualDetection,
		ByUserSpecifyIP,
		Favorite
	}
}
