using System;
using System.Drawing;
using System.Windows.Forms;

namespace SelbeVex
{
	/// <summary>
	/// Summary description for SelnoviaSetControlEventArgs.
	/// </summary>
	public class SetControlEventArgs : EventArgs
	{
		public Point LocationValue;
		public Size SizeValue;
		public int NumericValue;
		public bool BooleanValue;
		public string StringValue = "";
		public ControlAttributes Attribute;
		public System.Windows.Forms.Control Control;

		public SetControlEventArgs (System.Windows.Forms.Control c)
		{
			Control = c;
		}

		public SetControlEventArgs (System.Windows.Forms.Control c, ControlAttributes a, Point e)
		{
			Control = c;
			Attribute = a;
			LocationValue = e;
		}

		public SetControlEventArgs (System.Windows.Forms.Control c, ControlAttributes a, Size e)
		{
			Control = c;
			Attribute = a;
			SizeValue = e;
		}

		public SetControlEventArgs (System.Windows.Forms.Control c, ControlAttributes a, int e)
		{
			Control = c;
			Attribute = a;
			NumericValue = e;
		}

		public SetControlEventArgs (System.Windows.Forms.Control c, ControlAttributes a, string e)
		{
			Control = c;
			Attribute = a;
			StringValue = e;
		}

		public SetControlEventArgs (System.Windows.Forms.Control c, ControlAttributes a, bool e)
		{
			Control = c;
			Attribute = a;
			BooleanValue = e;
		}
	}
}
