/*
 * The state of a device object (DeviceBase.Status): normal, busy with a firmware update, or out
 * of contact (unanswered by the tracker, or restarting after an update).
 */
namespace ObdaTia
{
	public enum EnumStatus
	{
		Normal = 0,
		Updating,
		Offline
	}
}
