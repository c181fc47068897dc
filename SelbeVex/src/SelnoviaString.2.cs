using System;

namespace SelbeVex
{
	public class SelnoviaString
	{
		public static string ReplaceSpecificChar(string str, string searchChars, char replaceChar)
		{
			foreach (char searchChar in searchChars.ToCharArray())
			{
				str = str.Replace(searchChar, replaceChar);
			}

			return str;
		}
		public static string GetLegalString(string str)
		{
			return ReplaceSpecificChar(str, " ~!@#$%^&*()-+={}[]:;\"',.?/|\\<>", '_');
		}
	}
}
