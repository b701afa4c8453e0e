namespace Components.UI.LiveSetControls
{
    /// <summary>
    /// represents constant values
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// name of the special item which represents full resolution at 360 fov
        /// </summary>
        public static string LiveSet3 = "LiveSet3";

        /// <summary>
        /// name of the special item which represents a larger FOV than normal
        /// </summary>
        public static string HoloSet1 = "holoset1";
    }
}
