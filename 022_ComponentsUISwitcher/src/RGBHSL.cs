namespace Components.UI.Switcher
{
    /// <summary>
    /// Colour blending for the T-bar lighting.
    /// </summary>
    public static class RGBHSL
    {
        /// <summary>
        /// Writes into <paramref name="dest"/> the colour at <paramref name="t"/> (0 to 1) on the
        /// straight line from <paramref name="from"/> to <paramref name="to"/>, channel by channel.
        /// </summary>
        public static void InterpolateColor(float[] from, float[] to, float[] dest, float t)
        {
            for (int i = 0; i < dest.Length; i++)
            {
                dest[i] = from[i] + (to[i] - from[i]) * t;
            }
        }
    }
}
