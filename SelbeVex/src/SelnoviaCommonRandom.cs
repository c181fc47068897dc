using System;

namespace SelbeVex
{
    /// <summary>
    /// SelnoviaCommonRandom class
    /// </summary>
    public class SelnoviaCommonRandom
    {
        private Random randomValue = new Random(Environment.TickCount);
        private static readonly SelnoviaCommonRandom instance = new SelnoviaCommonRandom();

        private SelnoviaCommonRandom()
        {
        }

        /// <summary>
        /// SelnoviaCommonRandom instance
        /// </summary>
        public static SelnoviaCommonRandom Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// The same as Random.Next
        /// </summary>
        /// <returns></returns>
        public int Next()
        {
            return randomValue.Next();
        }

        /// <summary>
        /// The same as Random.Next(min, max)
        /// </summary>
        /// <param name="min">Minimum value</param>
        /// <param name="max">Maximum value</param>
        /// <returns></returns>
        public int Next(int min, int max)
        {
            return randomValue.Next(min, max);
        }
    }
}
