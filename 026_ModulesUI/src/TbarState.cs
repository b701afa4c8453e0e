/*
 * Holds the state of one T-bar, identified by an index and prefix/suffix strings: the value last
 * sent, the value shown in the UI, the T-bar's own value, and flip and out-of-sync flags. It
 * raises no events, so callers see changes only by reading the properties again.
 */
using System.Windows.Controls;
using System.Runtime.CompilerServices;

namespace Modules.UI
{
    public class TBarState
    {
        bool _OutOfSync;
        bool _Flip;
        public int TheIndex { get; set; }
        double _LastValueSent;
        double _UiValue;
        double _TbarValue;

        public string Prefix { get; set; }
        public string Suffix { get; set; }

        /// <summary>
        /// The constructor sets Flip to false and the UI and last-sent values to zero; OutOfSync
        /// and TbarValue keep their field defaults, false and 0.0.
        /// </summary>
        public TBarState(string prefix, string suffix, int index)
        {
            Prefix = prefix;
            Suffix = suffix;
            TheIndex = index;
            Flip = false;
            LastValueSent = 0.0;
            UiValue = 0.0;
        }
        public bool OutOfSync
        {
            get { return _OutOfSync; }
            set
            {
                if (_OutOfSync != value)
                {
                    _OutOfSync = value;
                }
            }
        }

        public bool Flip
        {
            get { return _Flip; }
            set
            {
                if (_Flip != value)
                {
                    _Flip = value;
                }
            }
        }

        /// <summary>
        /// Values are compared with exact double inequality, so 0.5 followed by 0.5000001 counts as
        /// a change and is stored.
        /// </summary>
        public double LastValueSent
        {
            get { return _LastValueSent; }
            set
            {
                if (_LastValueSent != value)
                {
                    _LastValueSent = value;
                }
            }
        }

        public double UiValue
        {
            get { return _UiValue; }
            set
            {
                if (_UiValue != value)
                {
                    _UiValue = value;
                }
            }
        }

        public double TbarValue
        {
            get { return _TbarValue; }
            set
            {
                if (_TbarValue != value)
                {
                    _TbarValue = value;
                }
            }
        }
    }
}
