using System;

namespace Components.UI.Switcher
{
    /// <summary>
    /// Unlike PositionValueEventArgs, this carries only the new point, not the old one.
    /// </summary>
    public class PositionPointValueEventArgs : EventArgs
    {
        public readonly double X;
        public readonly double Y;

        public PositionPointValueEventArgs(double x, double y)
        {
            X = x;
            Y = y;
        }
    }

    /// <summary>
    /// Exposes the X/Y position of the tbars, as they are dragged
    /// </summary>
    public class TBarLiveSetXYPositionValue
    {
        private int _iVirtualIndex;
        private int _iTBarIndex;//keys tbars to sources
        private eDSK _eDsk;
        private double _X;
        private double _Y;

        #region Properties
        /// <summary>
        /// Virtual Index
        /// </summary>
        public int iVirtualIndex
        {
            get { return _iVirtualIndex; }
            set { _iVirtualIndex = value; }
        }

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
        /// The DSK / CanvasID positional X value of the T-Bar.
        /// </summary>
        public double X
        {
            get { return _X; }
            // Private so position changes from outside must go through Change and therefore always
            // notify.
            private set { _X = value; }
        }

        /// <summary>
        /// The DSK / CanvasID positional Y value of the T-Bar.
        /// </summary>
        public double Y
        {
            get { return _Y; }
            private set { _Y = value; }
        }
        #endregion

        public TBarLiveSetXYPositionValue(int iVI, int iIndex, eDSK EDsk, double x, double y)
        {
            _iVirtualIndex = iVI;
            _iTBarIndex = iIndex;
            _eDsk = EDsk;
            // Assigned through the private setters, which raise nothing; only Change notifies
            // listeners.
            this.X = x;
            this.Y = y;
        }

        /// <summary>
        /// X and Y are both set before raising, so handlers never see a half-updated pair and get a
        /// single event per move.
        /// </summary>
        public void Change(double x, double y)
        {
            this.X = x;
            this.Y = y;

            // Raised on every call, including when neither coordinate moved; the event args carry
            // only the new point, not the previous one.
            OnPropertyChanged(X, Y);
        }

        //The event is exposed "outside" in this manner
        //and is implemented "inside" in the standard manner
        public event EventHandler<PositionPointValueEventArgs> PropertyChanged;

        //OnPropertyChanged is the mechanism to raise/invoke the event
        protected virtual void OnPropertyChanged(double newX, double newY)
        {
            // check if anything has attached to the event
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PositionPointValueEventArgs(newX, newY));
            }
        }
    }
}
