using System;

namespace SelbeVex
{
	/// <summary>
	/// Summary description for SelnoviaStringEventArgs.
	/// </summary>
	public class StringEventArgs : EventArgs
	{
		public string StringValue = "";

		public StringEventArgs(string msg)
		{
			StringValue = msg;
		}
	}
}
