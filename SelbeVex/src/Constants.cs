/*
 * Sizes shared by the configuration messages.
 */
namespace SelbeVex
{
	public static class Constants
	{
		/// <summary>
		/// Size of the header in front of every command's data (ConfigDataBase.HEADER_SIZE):
		/// magic 4, message id 4, version 2, device type 2, node id 4+4, session 32, command 2, length 2.
		/// </summary>
		public const int SIZE_COMMAND_DATA_HEADER = 56;
	}
}
