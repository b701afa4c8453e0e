using FrameWork.Versions.CLR;

namespace Components.UI.LiveSetControls
{
    /// <summary>
    /// used by versioning controls to lock out certain features
    /// </summary>
    public static class Versioning
    {
        /// <summary>
        /// indicates that the current versioning is set to true for dev
        /// </summary>
        public readonly static bool IsDevOnly = Access.Setting("dev_only").Equals("true", System.StringComparison.OrdinalIgnoreCase);
    }
}
