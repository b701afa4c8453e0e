using System;

namespace Components.UI.Switcher
{
    /// <summary>
    /// Carries the new and previous T-Bar position, in that order in the constructor.
    /// </summary>
    public class PositionValueEventArgs : EventArgs
    {
        public readonly double dNewValue;
        public readonly double dOldValue;
        
        public PositionValueEventArgs(double newValue, double oldValue)
        {
            this.dNewValue = newValue;
            this.dOldValue = oldValue;
        }
    }
    /// <summary>
    /// Exposes the position of the tbars, as they are dragged
    /// </summary>
    public class TBarPositionValue
    {
        private int _iTBarIndex;//keys tbars to sources
        private eDSK _eDsk;
        private eAllSwitcherSources _eASS;
        private double _value;   //this is the value that is exposed on change of value

        /// <summary>
        /// Tbar index
        /// </summary>
        public int iTBarIndex
        {
            get { return _iTBarIndex; }
            set { _iTBarIndex = value; }
        }

        /// <summary>
        /// DSK Index
        /// </summary>
        public eDSK eDsk
        {
            get { return _eDsk; }
            set { _eDsk = value; }
        }

        /// <summary>
        /// Source matching the DSK, or None
        /// </summary>
        public eAllSwitcherSources eASS
        {
            get { return _eASS; }
            set { _eASS = value; }
        }

        /// <summary>
        /// The DSK / CanvasID positional value of the T-Bar.
        /// </summary>
        public double Value
        {
            get { return _value; }

            set
            {
                // The previous value is captured before overwrite so handlers receive both; the
                // event fires on every set, even when the new value equals the old.
                double oldValue = _value;
                _value = value;
                OnPropertyChanged(this._value, oldValue);
            }
        }

        public TBarPositionValue(int iIndex, eDSK EDsk, double value)
        {
            _iTBarIndex = iIndex;
            _eDsk = EDsk;

            // The DSK is matched to a source by its enum member name, case-insensitively on parse;
            // a DSK with no like-named source maps to None rather than throwing.
            if (Enum.IsDefined(typeof(eAllSwitcherSources), _eDsk.ToString()))
            {
                _eASS = (eAllSwitcherSources)Enum.Parse(typeof(eAllSwitcherSources), eDsk.ToString(), true);
            }
            else
            {
                _eASS = eAllSwitcherSources.None;
            }

            // Assigned through the property so the setter runs, but no handler can be attached yet
            // inside the constructor, so no event is raised here.
            this.Value = value;
        }

        public event EventHandler<PositionValueEventArgs> PropertyChanged;

        protected void OnPropertyChanged(double newValue, double oldValue)
        {
            // check if anything has attached to the event
            if (PropertyChanged != null)
            {
                // The handler reference is read twice, so a handler detached on another thread
                // between the check and the call could leave it null here.
                PropertyChanged(this, new PositionValueEventArgs(newValue, oldValue));
            }
        }
    }
    public class FinishedProcessingMsgsEventArgs : EventArgs
    {
        /// <summary>
        /// Reports which message direction finished processing, so listeners can act once per batch
        /// rather than per message.
        /// </summary>
        public readonly ProcessSourceChanges.xml_direction Direction;

        public FinishedProcessingMsgsEventArgs(ProcessSourceChanges.xml_direction direction)
        {
            this.Direction = direction;
        }
    }
}
