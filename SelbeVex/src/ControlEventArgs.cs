using System;
using System.Windows.Forms;

namespace SelbeVex
{
	/// <summary>
	/// Summary description for SelnoviaControlEventArgs.
	/// </summary>
	public class ControlEventArgs : EventArgs
	{
		public System.Windows.Forms.Control Control;

		public ControlEventArgs (System.Windows.Forms.Control c)
		{
			Control = c;
		}

	}
}
