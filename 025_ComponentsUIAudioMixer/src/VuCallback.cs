/*
 * Passes each state-data change notification to the owning mixer's NotifyVuThreadOfChange,
 * ignoring the data it carries.
 */
using System.Windows.Threading;
using FrameWork.Communication4.CLR;

namespace Components.UI.AudioMixer
{
    public class VuCallback : ManagedCallback
    {
        protected AudioMixer4 _parent;

        public VuCallback(AudioMixer4 mixer)
        {
            _parent = mixer;
        }

        public override void Changed<T>(StateData<T> data)
        {
            _parent.NotifyVuThreadOfChange();
        }
    }
}
