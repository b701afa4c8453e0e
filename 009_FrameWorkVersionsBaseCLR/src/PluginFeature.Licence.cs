namespace FrameWork.Versions.Base.CLR
{
    public partial class PluginFeature
    {
        /// <summary>
        /// This machine's hardware id number <paramref name="index"/> (0 is the main one), or an
        /// empty string when it has no such id.
        /// </summary>
        public static string HardwareId(int index)
        {
            return native.PF_hardware_id(index);
        }

        /// <summary>
        /// The unlock code that the registration library makes for a feature on this machine.
        /// </summary>
        public static string UnlockCode(string featureId, string hardwareId)
        {
            return native.PF_unlock_code(featureId, hardwareId);
        }
    }
}
