using System;

namespace Components.UI.AudioMixer
{
    //------------------------------------------------------------------------------
    // SDIAudioManager
    // Managees SDI audio settings relevant to Embedded Audio.
    //------------------------------------------------------------------------------
    public class SDIAudioManager
    {
        IAudioMixer m_AudioMixer;

        /// <summary>
        /// One slot per hardware input, indexed from 0, sized once in the constructor and never
        /// resized.
        /// </summary>
        bool[] m_EmbeddedAllowedStates; // should embedded audio be allowed for each modular input?
        int m_NumHardwareInputs;


        //------------------------------------------------------------------------------
        /// <summary>
        /// Constructor.  Parameter is the number of hardware inputs (whether or not populated in the system)
        /// that should be tracked.  Embedded audio will be disabled initially for all inputs.
        /// </summary>
        //------------------------------------------------------------------------------
        public SDIAudioManager(int numHardwareInputs)
        {
            m_NumHardwareInputs = numHardwareInputs;
            m_EmbeddedAllowedStates = new bool[m_NumHardwareInputs];
            // new bool[] already starts all false; the loop just states that embedded audio begins
            // disabled for every input.
            for (int i = 0; i < m_NumHardwareInputs; i++)
            {
                m_EmbeddedAllowedStates[i] = false;
            }
        }


        //------------------------------------------------------------------------------
        /// <summary>
        /// Set whether a given input is currently allowed to send embedded audio.
        /// </summary>
        //------------------------------------------------------------------------------
        public void SetEmbeddedAllowed(int input, bool allowEmbeddedAudio)
        {
            // No bounds check: input must be within 0 to numHardwareInputs - 1 or this throws
            // IndexOutOfRangeException before any event fires.
            m_EmbeddedAllowedStates[input] = allowEmbeddedAudio;
            // The event is raised on every call, even when the value is unchanged.
            if (null != AllowEmbeddedChanged)
            {
                var args = new SDIAudioEventArgs(input,allowEmbeddedAudio);
                AllowEmbeddedChanged(this,args);
            }
        }
        public event EventHandler<SDIAudioEventArgs> AllowEmbeddedChanged;

        public IAudioMixer AudioMixer
        {
            get { return m_AudioMixer; }
            set 
            { 
                m_AudioMixer = value;
                // The handler is attached through the getter just after assignment, so the value
                // must not be null, or a NullReferenceException is thrown. Each set adds another
                // subscription and none is ever removed, so setting it twice makes the mixer get
                // every change twice.
                AllowEmbeddedChanged += AudioMixer.OnAllowSDIEmbeddedChanged;
            }
        }
    }

    //------------------------------------------------------------------------------
    // SDIAudioEventArgs
    // specifies whether embedded audio should be ignored for an input.
    //------------------------------------------------------------------------------
    public class SDIAudioEventArgs : EventArgs
    {
        public SDIAudioEventArgs(int inputChanged, bool embeddedAudioEnabled)
        {
            InputChanged = inputChanged;
            EmbeddedAudioEnabled = embeddedAudioEnabled;
        }
        public int InputChanged { get; set; }
        public bool EmbeddedAudioEnabled { get; set; }
    }
}
