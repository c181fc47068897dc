namespace SelbeVex
{
	/// <summary>
	/// Summary description for SelnoviaResultEventArgs.
	/// </summary>
	public class ResultEventArgs : StringEventArgs
	{
		public bool Result;

		public ResultEventArgs(bool result) : base("")
		{
			Result = result;
		}

		public ResultEventArgs(bool result, string msg) : base (msg)
		{
			Result = result;
		}
	}
}
