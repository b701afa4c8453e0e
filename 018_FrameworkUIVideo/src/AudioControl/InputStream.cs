/*
 * View model for one audio input stream that holds two parallel per-channel collections, levels
 * and mute flags, which Init pads to at least eight entries each.
 */
using System;
using System.Linq;

namespace Framework.UI.Video.AudioControl
{
    public class InputStream : ViewModel
    {
        private ThreadSafeObservableCollection<float> _AudioLevel;
        private ThreadSafeObservableCollection<bool> _Mute;

        public InputStream(RootViewModel owner, ViewModel parent) : base(owner, parent)
        {
        }

        public override void Init()
        {
            base.Init();
            // This runs after base.Init, so both collections must already exist here. A list with
            // five items gets three appended, each set to 1, and a list of eight or more is left
            // as it is.
            while (AudioLevel.Count < 8)
            {
                AddDefaultItemToList("AudioLevel");
                AudioLevel[AudioLevel.Count - 1] = 1;
            }
            while (Mute.Count < 8)
            {
                // New mute entries are set to false, so added channels start unmuted.
                AddDefaultItemToList("Mute");
                Mute[Mute.Count - 1] = false;
            }
        }

        [VmBinding("AudioLevelList")]
        public ThreadSafeObservableCollection<float> AudioLevel
        {
            get { return _AudioLevel; }
            set
            {
                if (value == _AudioLevel)
                {
                    return;
                }
                _AudioLevel = value;
                NotifyPropertyChanged("AudioLevel");
            }
        }

        [VmBinding("MuteList")]
        public ThreadSafeObservableCollection<bool> Mute
        {
            get { return _Mute; }
            set
            {
                if (value == _Mute)
                {
                    return;
                }
                _Mute = value;
                NotifyPropertyChanged("Mute");
            }
        }
    }
}
