using System;
using System.Drawing;
using System.Windows.Forms;

namespace SelbeVex
{
    /// <summary>
    /// Numeric message for NumericEvent
    /// </summary>
	public class NumericEventArgs : EventArgs
	{
        /// <summary>
        /// integer value
        /// </summary>
	    public int NumericValue ;
	
        /// <summary>
        /// argument constructor
        /// </summary>
        /// <param name="value"></param>
		public NumericEventArgs(int value)
		{	
			NumericValue	= value ;
		}
	}

    /// <summary>
    /// String message for StringEvent
    /// </summary>
    public class StringEventArgs : EventArgs
    {
        /// <summary>
        /// string value message
        /// </summary>
        public string StringValue = "";

        /// <summary>
        /// argument constructor
        /// </summary>
        /// <param name="msg"></param>
        public StringEventArgs(String msg)
        {
            StringValue = msg;
        }
    }

    /// <summary>
    /// Result message for ResultEvent
    /// </summary>
    public class ResultEventArgs : StringEventArgs
    {
        /// <summary>
        /// result value
        /// </summary>
        public bool Result;

        /// <summary>
        /// argument constructor
        /// </summary>
        /// <param name="result">set Result</param>
        public ResultEventArgs(bool result)
            : base("")
        {
            Result = result;
        }

        /// <summary>
        /// argument constructor
        /// </summary>
        /// <param name="result">set Result</param>
        /// <param name="msg">set StringValue</param>
        public ResultEventArgs(bool result, String msg)
            : base(msg)
        {
            Result = result;
        }
    }

    /// <summary>
    /// Control message for ControlEvent
    /// </summary>
    public class ControlEventArgs : EventArgs
    {
        /// <summary>
        /// Control value
        /// </summary>
        public Control Control;

        /// <summary>
        /// argument constructor
        /// </summary>
        /// <param name="c"></param>
        public ControlEventArgs(Control c)
        {
            Control = c;
        }
    }

    /// <summary>
    /// Set Control message for SetControlEvent
    /// </summary>
    public class SetControlEventArgs : EventArgs
    {
        /// <summary>
        /// Control value
        /// </summary>
        public Control Control;

        /// <summary>
        /// String value
        /// </summary>
        public string StringValue = "";

        /// <summary>
        /// Location value
        /// </summary>
        public Point LocationValue;

        /// <summary>
        /// Size value
        /// </summary>
        public Size SizeValue;

        /// <summary>
        /// Numeric value
        /// </summary>
        public int NumericValue;

        /// <summary>
        /// Boolean value
        /// </summary>
        public bool BooleanValue;

        /// <summary>
        /// Control Attitude
        /// </summary>
        public ControlAttributes Attribute;

        /// <summary>
        /// Initialization
        /// </summary>
        /// <param name="c">Control</param>
        public SetControlEventArgs(Control c)
        {
            Control = c;
        }

        /// <summary>
        /// Initialization
        /// </summary>
        /// <param name="c">Control</param>
        /// <param name="a">Control Attitude</param>
        /// <param name="e">Location value</param>
        public SetControlEventArgs(Control c, ControlAttributes a, Point e)
        {
            Control = c;
            Attribute = a;
            LocationValue = e;
        }

        /// <summary>
        /// Initialization
        /// </summary>
        /// <param name="c">Control</param>
        /// <param name="a">Control Attitude</param>
        /// <param name="e">Size</param>
        public SetControlEventArgs(Control c, ControlAttributes a, Size e)
        {
            Control = c;
            Attribute = a;
            SizeValue = e;
        }

        /// <summary>
        /// Initialization
        /// </summary>
        /// <param name="c">Control</param>
        /// <param name="a">Control Attitude</param>
        /// <param name="e">Integer</param>
        public SetControlEventArgs(Control c, ControlAttributes a, int e)
        {
            Control = c;
            Attribute = a;
            NumericValue = e;
        }

        /// <summary>
        /// Initialization
        /// </summary>
        /// <param name="c">Control</param>
        /// <param name="a">Control Attitude</param>
        /// <param name="e">StringValue</param>
        public SetControlEventArgs(Control c, ControlAttributes a, String e)
        {
            Control = c;
            Attribute = a;
            StringValue = e;
        }

        /// <summary>
        /// Initialization
        /// </summary>
        /// <param name="c">Control</param>
        /// <param name="a">Control Attitude</param>
        /// <param name="e">Boolean</param>
        public SetControlEventArgs(Control c, ControlAttributes a, Boolean e)
        {
            Control = c;
            Attribute = a;
            BooleanValue = e;
        }
    }

    /// <summary>
    /// UpdateProgressBarEventArgs class
    /// </summary>
    public class UpdateProgressBarEventArgs : EventArgs
    {
        /// <summary>
        /// Minimum field
        /// </summary>
        public int Minimum ;

        /// <summary>
        /// Maximum field
        /// </summary>
        public int Maximum = 100;

        /// <summary>
        /// Step field
        /// </summary>
        public int Step = 10;

        /// <summary>
        /// Value field
        /// </summary>
        public int Value = 10;

        /// <summary>
        /// constructor
        /// </summary>
        public UpdateProgressBarEventArgs()
        {
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="maximum">Maximum value</param>
        /// <param name="minimum">Minimum value</param>
        /// <param name="step">Step value</param>
        /// <param name="value">Value</param>
        public UpdateProgressBarEventArgs(int maximum, int minimum, int step, int value)
        {
            Maximum = maximum ;
            Minimum = minimum ;
            Step    = step ;
            Value   = value ;
        }
    }
}
