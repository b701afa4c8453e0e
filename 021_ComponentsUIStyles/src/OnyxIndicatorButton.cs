/*
 * Adds four boolean flags to OnyxToggleButton for a style or its triggers to react to. None of the
 * flags changes the control's behavior in code.
 */
using System.Windows;

namespace Components.UI.Styles
{
    public class OnyxIndicatorButton : OnyxToggleButton
    {
        /// <summary>
        /// These properties are registered without metadata, so each flag defaults to false. There
        /// is no DefaultStyleKey override here, so the control keeps the style key it inherits
        /// unless a Style is set on it.
        /// </summary>
        public static readonly DependencyProperty AnimateProperty = DependencyProperty.Register("Animate", typeof(bool), typeof(OnyxIndicatorButton));
        public static readonly DependencyProperty IsListeningProperty = DependencyProperty.Register("IsListening", typeof(bool), typeof(OnyxIndicatorButton));
        public static readonly DependencyProperty IsPlayingProperty = DependencyProperty.Register("IsPlaying", typeof(bool), typeof(OnyxIndicatorButton));
        public static readonly DependencyProperty IsRecordingProperty = DependencyProperty.Register("IsRecording", typeof(bool), typeof(OnyxIndicatorButton));

        public bool Animate
        {
            get { return (bool)GetValue(AnimateProperty); }
            set { SetValue(AnimateProperty, value); }
        }

        public bool IsListening
        {
            get { return (bool)GetValue(IsListeningProperty); }
            set { SetValue(IsListeningProperty, value); }
        }

        public bool IsPlaying
        {
            get { return (bool)GetValue(IsPlayingProperty); }
            set { SetValue(IsPlayingProperty, value); }
        }

        public bool IsRecording
        {
            get { return (bool)GetValue(IsRecordingProperty); }
            set { SetValue(IsRecordingProperty, value); }
        }
    }
}
