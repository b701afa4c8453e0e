/*
 * Holds process-wide audio format settings in static state, defaulting to 48000 Hz and 4 channels
 * until SetProperties replaces both values, marks them as set, and notifies handlers added through
 * AttachToOnSetProperties.
 */
using System;
using EventArgs = System.EventArgs;

namespace Components.UI.Config
{
    public class AudioProperties
    {
        /// <summary>
        /// Stays false until the first SetProperties call, letting readers tell the defaults from
        /// configured values.
        /// </summary>
        private static bool m_PropertiesSet = false;
        private static int m_no_channels = 4;
        private static int m_sampleRate = 48000;

        public static event EventHandler OnSetProperties;
        public static void AttachToOnSetProperties( EventHandler handler )
        {
            OnSetProperties += handler;
        }

        public static void SetProperties( int sampleRate, int no_channels )
        {
            m_no_channels = no_channels;
            m_sampleRate = sampleRate;
            m_PropertiesSet = true;

            // The sender is null because the class is static, so handlers read the new values
            // through SampleRate and NoChannels; it fires on each call, even when the values are
            // unchanged.
            OnSetProperties?.Invoke( null, new EventArgs() );
        }

        public static int SampleRate
        {
            get 
            {
                return m_sampleRate;
            }
        }

        public static int NoChannels
        {
            get
            {
                return m_no_channels;
            }
        }

        public static bool PropertiesSet{ get { return m_PropertiesSet; } }
    }
}
