/*
 * Wraps one settable boolean flag as EventArgs data, so event handlers can read or change it.
 */
using System;

namespace ObdaTia
{
	/// <summary>
	/// BounsEventArgs 
	/// </summary>
	public class BounsEventArgs : EventArgs
	{
		private	bool	bouns;
		public BounsEventArgs(bool bouns)
		{
			Bouns = bouns;
		}
		
		public bool Bouns
		{
			get {return bouns;}
			set {bouns = value;}
		}
	}
}
