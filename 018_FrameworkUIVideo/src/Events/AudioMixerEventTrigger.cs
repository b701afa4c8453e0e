/*
 * Gives every audio mixer trigger one shared macro manager. The static constructor creates it once
 * and each instance hands it to the base class, so SetGloballyEnabled switches it for all
 * instances.
 */
using Framework.UI.Video.Macros;

namespace Framework.UI.Video.Events
{
    public sealed class AudioMixerEventTrigger : BaseEventTrigger
    {
        private static MacrosComponentManager gInstance;

        static AudioMixerEventTrigger()
        {
            gInstance = new MacrosComponentManager("Automation: Audio Mixer");
        }

        public AudioMixerEventTrigger() : base(gInstance) {}

        public static void SetGloballyEnabled(bool value)
        {
            AudioMixerEventTrigger.gInstance.GloballyEnabled = value;
        }
    }
}
