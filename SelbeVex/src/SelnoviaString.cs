/*
 * String helpers that turn text into lookup keys or Base64, plus a comparer that sorts strings in
 * either direction.
 */
using System;
using System.Collections;
using System.Text;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SelbeVex
{
	public class SelnoviaString
	{
		public static string ReplaceSpecificChar(string str, string searchChars, char replaceChar)
		{
			foreach (char ch in searchChars.ToCharArray())
				str = str.Replace(ch, replaceChar);
			return str;
		}

		public static string GetLegalString(string str)
		{
			// Every space and listed punctuation mark becomes '_', e.g. "File/Open..." gives
			// "File_Open___".
			return ReplaceSpecificChar(str, " ~!@#$%^&*()-+={}[]:;\"',.?/|\\<>", '_');
		}

		public static string Base64String(string src_str)
		{
			// Encoding.ASCII turns any non-ASCII character into '?' before the Base64 step.
			return Convert.ToBase64String(Encoding.ASCII.GetBytes(src_str));
		}
	}


	public class SelnoviaComparerString : IComparer
	{
		// save sorting order
		private SortOrder sorting = SortOrder.Ascending;


		public SortOrder Sorting
		{
			get
			{ return sorting; }
			set
			{ sorting = value; }
		}

		/* compared to two objects */
		public int Compare(Object x, Object y) // callback function
		{
			// A non-string argument becomes null, and String.Compare orders null before any
			// string.
			string dataX = x as string;
			string dataY = y as string;

			if (sorting == SortOrder.Ascending)
			{
				return String.Compare(dataX, dataY); // compare X to Y
			}
			else
			{
				// Swapping the arguments reverses the order.
				return String.Compare(dataY, dataX); // compare Y to X
			}
		}

	}
}
