using System;
using System.Windows.Forms;

namespace SelbeVex
{
	/// <summary>
	/// Summary description for SelnoviaUpdateProgressBarEventArgs.
	/// </summary>
	public class UpdateProgressBarEventArgs : EventArgs
	{		
		public int Minimum;
		public int Maximum = 100;
		public int Step = 10;
		public int Value = 10;

		public UpdateProgressBarEventArgs()
		{
		}

		public UpdateProgressBarEventArgs(int maximum, int minimum, int step, int value)
		{
			Maximum = maximum;
			Minimum = minimum;
			Step = step;
			Value = value;
		}		
	}
}
