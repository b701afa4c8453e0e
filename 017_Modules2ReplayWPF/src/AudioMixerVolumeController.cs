/*
 * Adapts one numbered input or output channel of an AudioMixer to IVolumeController, mapping
 * volume and mute onto the mixer's per-channel getters and setters. Mute is the inverse of the
 * mixer's enabled flag for the channel. The constructor subscribes to the volume and enabled-state
 * collections for the chosen direction. The handlers react only to Replace changes that cover this
 * channel and then raise PropertyChanged, so bound UI follows changes made through any path into
 * the mixer.
 */
using System.Collections.Specialized;
using Components.UI.Controls.Volume;
using Components.UI.VideoControls.Replay;

namespace Modules2.Replay.WPF
{
	// Volume controller that works on one input or output channel of the audio mixer
	public class AudioMixerVolumeController : ObservableObject, IVolumeController
	{
		// The mixer controlled by this volume controller
		AudioMixer m_Mixer;

        //The Number of the mixer in m_Mixer
		int m_Num;
		
		// True if this is an output volume controller
		bool m_IsOutputVolume;

		/// <summary>
		/// num is the channel index into the mixer's collections, and isOutput fixes for the
		/// controller's whole life which pair of collections and mixer methods it uses.
		/// </summary>
		public AudioMixerVolumeController(AudioMixer mixer, bool isOutput, int num)
		{
			m_Mixer = mixer;
			m_IsOutputVolume = isOutput;
            m_Num = num;

			// Each handler serves two collections and tells them apart by sender.
			if (m_IsOutputVolume)
			{
				m_Mixer.OutputVolumes.CollectionChanged += OnOutputVolumeCollectionChanged;
				m_Mixer.IsOutputEnabledStates.CollectionChanged += OnOutputVolumeCollectionChanged;
			}
			else
			{
				m_Mixer.InputVolumes.CollectionChanged += OnInputVolumeCollectionChanged;
				m_Mixer.IsInputEnabledStates.CollectionChanged += OnInputVolumeCollectionChanged;

			}
		}
        /// <summary>
        /// It relies on m_IsOutputVolume still matching the constructor's choice, so it detaches
        /// exactly the pair that was attached.
        /// </summary>
        ~AudioMixerVolumeController() // Destructor: unsubscribes to collectionChanged events
        {
            if (m_IsOutputVolume)
            {
                m_Mixer.OutputVolumes.CollectionChanged -= OnOutputVolumeCollectionChanged;
                m_Mixer.IsOutputEnabledStates.CollectionChanged -= OnOutputVolumeCollectionChanged;
            }
            else
            {
                m_Mixer.InputVolumes.CollectionChanged -= OnInputVolumeCollectionChanged;
                m_Mixer.IsInputEnabledStates.CollectionChanged -= OnInputVolumeCollectionChanged;

            }
        }
        #region IVolumeControllerProperties
        #region IVolumeController Members

        /// <summary>
        /// The bounds are fixed at -60 to 20 with a default of 0; CurrentVolume passes values to
        /// the mixer without checking them against these.
        /// </summary>
        public double MinimumVolume
        {
            get { return -60.0; }
        }

        public double MaximumVolume
        {
            get { return 20.0; }
        }

        public double DefaultVolume
        {
            get { return 0.0; }
        }

        public double CurrentVolume
        {
            get
            {
                if (!m_IsOutputVolume)
                {
                    return (m_Mixer.GetInputVolume(m_Num));
                }
                else
                {
                    return (m_Mixer.GetOutputVolume(m_Num));
                }
            }
            set
            {
                if (m_IsOutputVolume)
                {
                    m_Mixer.SetOutputVolume(m_Num, value);
                }
                else
                {
                    m_Mixer.SetInputVolume(m_Num, value);
                }
            }
        }

        public bool Mute
        {
            get
            {
                // Mute is true when the channel is disabled, so setting Mute to true calls the
                // mixer's enabled setter with false.
                return (m_IsOutputVolume ? !m_Mixer.IsOutputEnabled(m_Num) : !m_Mixer.IsInputEnabled(m_Num));
            }
            set
            {
                if (m_IsOutputVolume)
                {
                    m_Mixer.SetOutputEnabled(m_Num, !value);
                }
                else
                {
                    m_Mixer.SetInputEnabled(m_Num, !value);
                }
            }
        }

        public bool CanChangeVolume
        {
            // Volume is changeable only while unmuted, which is why the handlers announce this
            // property together with Mute.
            get { return !Mute; }
        }

        /// <summary>
        /// A plain auto-property that raises no change notification and is not read by this class.
        /// </summary>
        public bool IsVolumeChanging { get; set; }

        #endregion
        #endregion
        #region MixerValueChanged

        private void OnInputVolumeCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only element replacement is handled; adds, removes and resets raise no notification
            // here.
            if (e.Action != NotifyCollectionChangedAction.Replace)
                return;
            // Example: NewStartingIndex 2 with 3 new items covers channels 2 to 4. For channel 5
            // the check 2+3<=5 returns early, while channel 4 passes.
            if (m_Num < e.NewStartingIndex || e.NewStartingIndex + e.NewItems.Count <= m_Num)
                return;

            // Reference comparison picks which collection changed and therefore which properties
            // to announce.
            if (sender == m_Mixer.InputVolumes)
            {
                OnPropertyChanged("CurrentVolume");
            }
            else if (sender == m_Mixer.IsInputEnabledStates)
            {
                OnPropertyChanged("Mute");
                OnPropertyChanged("CanChangeVolume");
            }
        }

        private void OnOutputVolumeCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The same filtering as the input handler, applied to the output collections.
            if (e.Action != NotifyCollectionChangedAction.Replace)
                return;
            if (m_Num < e.NewStartingIndex || e.NewStartingIndex + e.NewItems.Count <= m_Num)
                return;

            if (sender == m_Mixer.OutputVolumes)
            {
                OnPropertyChanged("CurrentVolume");
            }
            else if (sender == m_Mixer.IsOutputEnabledStates)
            {
                OnPropertyChanged("Mute");
                OnPropertyChanged("CanChangeVolume");
            }
        }
        #endregion

    }
}
