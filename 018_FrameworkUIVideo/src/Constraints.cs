/*
 * Holds five independent view-model settings: three flags (TrackRotation, TrackSize, TrackAspect)
 * and two floats (Size, AspectRatio). Each setter ignores an unchanged value. Otherwise it stores
 * the value and raises a notification named after the property. No setter touches another
 * property, so the order in which they are set does not matter.
 */
namespace Framework.UI.Video
{
    public class Constraints : ViewModel
    {
        public Constraints(RootViewModel owner, ViewModel parent)
            : base(owner, parent)
        {
        }

        /// <summary>
        /// Fc4Default gives the three flags true and the two floats 0.
        /// </summary>
        private bool _TrackRotation;
        private bool _TrackSize;
        private bool _TrackAspect;
        private float _Size;
        private float _AspectRatio;

        #region "Public Members"
        /// <summary>
        /// The shortcut suffixes are literal strings that differ from the property name, so
        /// renaming the property leaves them unchanged.
        /// </summary>
        [Framework.UI.Video.VmBinding()]
        [Framework.UI.Video.Fc4Default(Fc4Default.DefaultType.UseCustomDefault, true)]
        [Framework.UI.Video.ShortcutsSuffix("_is_tracking_rotation")]
        [Framework.UI.Video.ShortcutsStateSuffix("_is_tracking_rotation")]
        public bool TrackRotation
        {
            get { return _TrackRotation; }
            set
            {
                if (value == _TrackRotation)
                    return;
                _TrackRotation = value;
                NotifyPropertyChanged("TrackRotation");
            }
        }

        [Framework.UI.Video.VmBinding()]
        [Framework.UI.Video.Fc4Default(Fc4Default.DefaultType.UseCustomDefault, true)]
        [Framework.UI.Video.ShortcutsSuffix("_is_tracking_size")]
        [Framework.UI.Video.ShortcutsStateSuffix("_is_tracking_size")]
        public bool TrackSize
        {
            get { return _TrackSize; }
            set
            {
                if (value == _TrackSize)
                    return;
                _TrackSize = value;
                NotifyPropertyChanged("TrackSize");
            }
        }

        [Framework.UI.Video.VmBinding()]
        [Framework.UI.Video.Fc4Default(Fc4Default.DefaultType.UseCustomDefault, true)]
        [Framework.UI.Video.ShortcutsSuffix("_is_tracking_aspect")]
        [Framework.UI.Video.ShortcutsStateSuffix("_is_tracking_aspect")]
        public bool TrackAspect
        {
            get { return _TrackAspect; }
            set
            {
                if (value == _TrackAspect)
                    return;
                _TrackAspect = value;
                NotifyPropertyChanged("TrackAspect");
            }
        }

        /// <summary>
        /// There is no range check, so negative values and NaN are stored as given. NaN never
        /// equals the stored value, so assigning NaN raises a notification every time.
        /// </summary>
        [Framework.UI.Video.VmBinding()]
        [Framework.UI.Video.Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 0.0f)]
        [Framework.UI.Video.ShortcutsSuffix("_tracking_size")]
        [Framework.UI.Video.ShortcutsStateSuffix("_tracking_size")]
        public float Size
        {
            get { return _Size; }
            set
            {
                if (value == _Size)
                    return;
                _Size = value;
                NotifyPropertyChanged("Size");
            }
        }

        /// <summary>
        /// AspectRatio is not checked either; 0, its default, is accepted.
        /// </summary>
        [Framework.UI.Video.VmBinding()]
        [Framework.UI.Video.Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 0.0f)]
        [Framework.UI.Video.ShortcutsSuffix("_aspect_ratio")]
        [Framework.UI.Video.ShortcutsStateSuffix("_aspect_ratio")]
        public float AspectRatio
        {
            get { return _AspectRatio; }
            set
            {
                if (value == _AspectRatio)
                    return;
                _AspectRatio = value;
                NotifyPropertyChanged("AspectRatio");
            }
        }
        #endregion
    }
}
