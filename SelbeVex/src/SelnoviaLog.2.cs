/*
 * Severity levels for log messages and for exception warning detail.
 */
namespace SelbeVex
{
	public enum ExceptionWarningLevel
	{
		Disable = 0,
		Simple = 1,
		Detail = 2,
		Lousy = 3
	}

	public enum MsgLevel
	{
		Normal = 0,
		Log = 1,
		Notify = 2,
		Debug = 3,
		Warning = 4,
		Error = 5
	}
}
