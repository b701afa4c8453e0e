/*
 * Enumerates three encoder kinds, eSwitcher, ePipe and eSimulation, with the implicit values 0, 1
 * and 2.
 */
namespace Components.UI.RemoteStreaming
{
    public enum EncoderType
    {
        eSwitcher,
        ePipe,
        eSimulation
    };
}
