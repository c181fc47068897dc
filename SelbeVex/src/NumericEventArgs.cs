using System;

namespace SelbeVex
{
	/// <summary>
	/// Summary description for SelnoviaNumericEventArgs.
	/// </summary>
	public class NumericEventArgs : EventArgs
	{
		public int NumericValue;

		public NumericEventArgs(int value)
		{
			NumericValue = value;
		}
	}
}
