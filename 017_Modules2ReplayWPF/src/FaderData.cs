/*
 * Tracks a fader's position, speed and state from feedback, and converts readings from a T-bar
 * whose direction flips each time it reaches an end. ProcessBkgdSurfaceTbarValue flips Inverse at
 * the far end, IsTbarAtTopOrBottom reports and clears that flip, and FilterSurfaceTbar tests a bar
 * movement against the current level. AsyncUpdate turns position and speed feedback into State on
 * the UI thread. T-bar values run 0 to 100 while fader positions run 0 to 1, hence the factor of
 * 100.
 */
using System;
using System.Windows;
using Components.UI.Shortcuts;

namespace Modules2.Replay.WPF
{
    public class FaderData : ObservableObject
    {
        private static readonly double MAX_TBAR_VALUE = 100.0;
        private static readonly double MIN_TBAR_VALUE = 0.0;
        private static readonly double TBAR_FACTOR = 100;

        /// <summary>
        /// Set when ProcessBkgdSurfaceTbarValue flips Inverse; cleared only by IsTbarAtTopOrBottom.
        /// </summary>
        private bool bjustFlipped = false;

        private FaderState m_State;
        private bool m_Inverse;

        public FaderData()
        {
        }

        public FaderState State
        {
            get { return m_State; }
            set
            {
                if (value != m_State)
                {
                    m_State = value;
                    OnPropertyChanged("State");
                }
            }
        }

        /// <summary>
        /// The last position value set by the user.
        /// </summary>
        public double UserSetPosn { get; set; }

        /// <summary>
        /// The last speed set by the user using shortcuts that trigger fader state changes.
        /// </summary>
        public double UserSetSpeed { get; set; }

        public double PosnFeedback { get; private set; }
        public double SpeedFeedback { get; private set; }

        public bool Inverse
        {
            get { return m_Inverse; }
            set
            {
                if (value != m_Inverse)
                {
                    m_Inverse = value;
                    OnPropertyChanged("Inverse");
                }
            }
        }

        /// <summary>
        /// Stops both lights blinking, then lights the top one when Inverse is false and the bottom
        /// one when it is true.
        /// </summary>
        public void SetTBarLighting()
        {
            bool newInverse = !Inverse;
            
            Shortcuts.GetShortcuts().SetState("blink_tbar_light_top", false);
            Shortcuts.GetShortcuts().SetState("blink_tbar_light_bottom", false);
            Shortcuts.GetShortcuts().SetState("tbar_light_top", (newInverse));
            Shortcuts.GetShortcuts().SetState("tbar_light_bottom", (newInverse == false));
        }

        public void AutoTakeApplied()
        {
            UserSetPosn = 0;
        }

        /// <summary>
        /// True once per flip, when the bar sits exactly at 0 or 100; the call clears the flag, so
        /// an immediate second call returns false.
        /// </summary>
        public bool IsTbarAtTopOrBottom(double tBarPos)
        {
            if ((tBarPos == MAX_TBAR_VALUE && bjustFlipped) || (tBarPos == MIN_TBAR_VALUE && bjustFlipped))
            {
                bjustFlipped = false;
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Flips Inverse when the bar hits 100 while not inverted or 0 while inverted, but maps the
        /// value with the orientation from before the flip. Example: not inverted, 100 returns 100
        /// and sets Inverse; then 70 returns 30, and 0 returns 100 and clears Inverse. Until
        /// IsTbarAtTopOrBottom clears bjustFlipped, every call re-applies the lighting.
        /// </summary>
        public double ProcessBkgdSurfaceTbarValue(double tBarPos)
        {
            bool originalInverse = Inverse;
            if ((tBarPos == MAX_TBAR_VALUE && !Inverse) || (tBarPos == MIN_TBAR_VALUE && Inverse))
            {
                Inverse = !Inverse;
                bjustFlipped = true;
            }

            if (originalInverse)
            {
                tBarPos = MAX_TBAR_VALUE - tBarPos;
            }

            if (bjustFlipped)
            {
                SetTBarLighting();
            }

            return tBarPos;
        }

        /// <summary>
        /// Builds a whole-number span between the two readings, rounded outward, and reports
        /// whether the fader level times 100 falls inside it. Only the previous reading is mirrored
        /// when inverted. Example: 40.3 to 45.7 gives 40 to 46, and a level of 0.42 scales to 42,
        /// so the result is true.
        /// </summary>
        public bool FilterSurfaceTbar(double prevSurfaceValue, double currSurfaceValue)
        {
            if (Inverse)
            {
                prevSurfaceValue = MAX_TBAR_VALUE - prevSurfaceValue;
            }

            double first;
            double second;
            if (currSurfaceValue - prevSurfaceValue > 0)
            {
                first = Math.Floor(prevSurfaceValue);
                second = Math.Ceiling(currSurfaceValue);
            }
            else
            {
                first = Math.Floor(currSurfaceValue);
                second = Math.Ceiling(prevSurfaceValue);
            }

            // With no user speed, the user's last set position is used; otherwise the feedback
            // position.
            double dikbLevel = (UserSetSpeed == 0) 
                ? UserSetPosn
                : PosnFeedback;

            dikbLevel *= TBAR_FACTOR;
            return (dikbLevel >= first && dikbLevel <= second)
                ? true 
                : false;
        }

        /// <summary>
        /// Repeated identical feedback is ignored. Position 0 or 1 decides the state before speed
        /// does; a middle position with zero speed stores the feedback but leaves State unchanged.
        /// Off the UI thread, State is set later through the dispatcher so PropertyChanged is
        /// raised there.
        /// </summary>
        public void AsyncUpdate(double pos, double speed)
        {
            if (pos != PosnFeedback || speed != SpeedFeedback)
            {
                FaderState newState = FaderState.Unknown;
                if (pos == 0)
                    newState = FaderState.Off;
                else if (pos == 1)
                    newState = FaderState.On;
                else if (speed > 0)
                    newState = FaderState.FadingOn;
                else if (speed < 0)
                    newState = FaderState.FadingOff;

                PosnFeedback = pos;
                SpeedFeedback = speed;

                if (newState != FaderState.Unknown)
                {
                    if (!Application.Current.Dispatcher.CheckAccess())
                    {
                        Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                            (Action)(() =>
                            {
                                State = newState;
                            }));
                    }
                    else
                    {
                        State = newState;
                    }
                }
            }
        }
    }
}
