/*
 * Process-wide working mode of the utility. In lite mode the device classes leave out their
 * extended functions (menus and forms beyond the basic ones).
 */
namespace SelbeVex
{
	public sealed class SelnoviaWork
	{
		private static readonly SelnoviaWork instance = new SelnoviaWork();

		private bool m_LiteMode = false;

		private SelnoviaWork()
		{
		}

		public static SelnoviaWork GetInstance()
		{
			return instance;
		}

		public bool LiteMode
		{
			get { return m_LiteMode; }
			set { m_LiteMode = value; }
		}
	}
}
