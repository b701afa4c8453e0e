using System;

namespace Framework.UI
{
    /// <summary>
    /// Small arithmetic helpers.
    /// </summary>
    public static class MathUtilities
    {
        /// <summary>
        /// The ratio in lowest terms, e.g. 1920:1080 gives 16:9; a ratio with a zero part is returned as it is.
        /// </summary>
        public static Tuple<int, int> Simplify(Tuple<int, int> ratio)
        {
            int a = Math.Abs(ratio.Item1), b = Math.Abs(ratio.Item2);
            while (b != 0)
            {
                int rest = a % b;
                a = b;
                b = rest;
            }
            if (a == 0 || ratio.Item1 == 0 || ratio.Item2 == 0) return ratio;
            return new Tuple<int, int>(ratio.Item1 / a, ratio.Item2 / a);
        }
    }
}
