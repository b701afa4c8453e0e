namespace Components.UI.DDR.Models
{
    public partial class ClipModel
    {
        /// <summary>The clip flag for a clip that fades in over what is on air.</summary>
        public const int CLIP_FADEIN_ONLAY = 1;

        /// <summary>The flags the player gets with the clip's segment; EditSelectClipFlagsTransaction sets them.</summary>
        public int Flags { get; set; }

        private bool _isFaded;

        /// <summary>True when the clip fades in (CLIP_FADEIN_ONLAY).</summary>
        public bool IsFaded
        {
            get { return _isFaded; }
            set
            {
                if (_isFaded == value)
                    return;
                _isFaded = value;
                NotifyPropertyChanged("IsFaded", true);
            }
        }
    }
}
