/*
 * What LocalSerialPortManager asks of the program's device manager: the prototype device of a
 * device type id, whose defaults and forms describe a virtual COM port mapped to that model.
 */
namespace ObdaTia
{
	public interface ISerialManagerQuery
	{
		DeviceBase GetTypeByID(ushort deviceType);
	}
}
