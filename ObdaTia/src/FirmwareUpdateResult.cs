/*
 * The outcome of a firmware transfer (FirmwareUpdateHandler, FirmwareUpdateHandlerV2), handed to
 * UserConfirmed and, as a number, to the batch update's listeners (0 is success).
 */
namespace ObdaTia
{
	public enum FirmwareUpdateResult
	{
		Success = 0,
		ConnectFailed,
		TransferFailed,
		DeviceRefused
	}

	/// <summary>
	/// Raised when the user has taken note of the outcome of a firmware update (at once in batch
	/// mode).
	/// </summary>
	public delegate void FirmwareUpdateEvent(DeviceBase device, FirmwareUpdateResult result);
}
