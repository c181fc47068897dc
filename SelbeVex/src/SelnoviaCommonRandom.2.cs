using System;

namespace SelbeVex
{
	/// <summary>
	/// Summary description for SelnoviaCommonRandom.
	/// </summary>
	public class SelnoviaCommonRandom
	{
		private static readonly SelnoviaCommonRandom instance = new SelnoviaCommonRandom();

		private Random randomValue = new Random(Environment.TickCount);
		
		private SelnoviaCommonRandom()
		{
		}

		public static SelnoviaCommonRandom Instance
		{
			get 
			{
				return instance;
			}
		}

		public int Next()
		{
			return randomValue.Next();
		}

		public int Next(int min, int max)
		{
			return randomValue.Next (min, max);
		}
	}
}
