namespace Framework.UI.Video.Network
{
    using global::FrameWork.Data.RemoteSource;

    /// <summary>
    /// Allow for per-destination configuration.
    /// </summary>
    public class DestinationType : ViewModel
    {
        public DestinationType(RootViewModel owner, ViewModel parent)
            : base(owner, parent) { }
        /// <summary>
        /// No range check, so negative or fractional values are stored as given.
        /// </summary>
        private float _Delay = 0f;
        /// <summary>
        /// Gets or sets the Delay value of the current destination, in ms.
        /// </summary>
        [VmBinding]
        [Fc4Default(Fc4Default.DefaultType.UseCustomDefault,0f)]
        public float Delay
        {
            get { return this._Delay; }
            set
            {
                if (value == this._Delay) return;
                this._Delay = value;
                this.NotifyPropertyChanged("Delay");
            }
        }
    }
}
