using System;

namespace Components.UI.VideoControls
{
    /// <summary>
    /// Event argument representing a rate change.
    /// </summary>
    public class RatePresetChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Null when made with the parameterless constructor.
        /// </summary>
        private string m_NewRate;

        /// <summary>
        /// Construct and set the adjuster rate display
        /// </summary>
        /// <param name="newRateString">String display of the adjuster rate(percentage)</param>
        public RatePresetChangedEventArgs(string newRateString)
        {
            m_NewRate = newRateString;
        }

        /// <summary>
        /// Leaves NewRate null, so listeners must handle a missing rate.
        /// </summary>
        public RatePresetChangedEventArgs()
        {
            m_NewRate = null;
        }

        /// <summary>
        /// Gets or sets the new rate.
        /// </summary>
        /// <value>The new rate.</value>
        public string NewRate
        {
            get { return m_NewRate; }
            set { m_NewRate = value; }
        }
    }
}
