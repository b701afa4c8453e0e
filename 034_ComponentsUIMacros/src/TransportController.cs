/*
 * Holds observable transport state: playback flags, flags for which commands are allowed, and four
 * gesture slots (primary, secondary, alternate, second alternate). Each slot has a text, an input
 * type, a conflict flag, a learn-error flag, a recording flag and a button caption. Every property
 * reads and writes its backing field under the inherited SyncObject lock. After releasing the
 * lock, it calls NotifyPropertyChanged with its own name when the value changed or
 * ForceNotification is set. Setting a slot's recording flag also rewrites that slot's caption, and
 * IsHitTestVisible also raises HitTestVisibilityChanged. The constructor runs Reset and then
 * assigns each caption.
 */
using Components.UI.Controls;
using System;

namespace Components.UI.Macros
{
    public sealed class TransportController : BaseNotifier
    {
        /// <summary>
        /// Read once, when the type is initialized. It is the same localized string the
        /// recording-flag setters assign when a flag is false, so after Reset the constructor's
        /// caption assignments normally match what is already stored.
        /// </summary>
        static readonly string DefaultRecordingText = Framework.UI.Localization.Strings.Reset;

        /// <summary>
        /// Properties touch the backing fields below only inside lock(SyncObject). The one
        /// exception is Reset, which writes _CurrentPlayspeed directly.
        /// </summary>
        string _TriggerGesture;

        string _SecondaryGesture;

        string _AlternateGesture;

        string _SecondAlternateGesture;

        string _CurrentPlayspeed;

        string _PrimaryRecordingText;

        string _SecondaryRecordingText;

        string _AlternateRecordingText;

        string _SecondAlternateRecordingText;

        /// <summary>
        /// Command-availability flags. Reset turns all of them off except _CanCreateNewMacro and
        /// _CanCreateNewFolder, which it turns on.
        /// </summary>
        bool _CanPlay = false;
        bool _CanStop = false;
        bool _CanLoop = false;
        bool _CanEdit = false;
        bool _CanReset = false;
        bool _CanPaste = false;
        bool _CanRecord = false;
        bool _CanSetGesture = false;
        bool _CanChangeSpeed = false;
        bool _CanCreateNewMacro = false;
        bool _CanCreateNewFolder = false;
        bool _CanSetSecondaryGesture = false;
        bool _CanSetAlternateGesture = false;
        bool _CanSetSecondAlternateGesture = false;

        /// <summary>
        /// State flags start false. Reset leaves them false except _IsHitTestVisible, which it sets
        /// to true.
        /// </summary>
        bool _IsLooped = false;
        bool _IsPlaying = false;
        bool _IsPaused = false;
        bool _IsStopped = false;
        bool _IsRecording = false;
        bool _IsHitTestVisible = false;
        bool _IsPrimaryConflicted = false;
        bool _IsSecondaryConflicted = false;
        bool _IsAlternateConflicted = false;
        bool _IsSecondAlternateConflicted = false;

        /// <summary>
        /// One recording flag per gesture slot. Each setter also picks that slot's caption, Cancel
        /// while recording and Reset otherwise.
        /// </summary>
        bool _IsRecordingPrimaryGesture;
        bool _IsRecordingSecondaryGesture;
        bool _IsRecordingAlternateGesture;
        bool _IsRecordingSecondAlternateGesture;

        /// <summary>
        /// Learn-error flags per slot. Inside this class only Reset writes them, and it sets them
        /// to false.
        /// </summary>
        bool _HasPrimaryLearnError;
        bool _HasSecondaryLearnError;
        bool _HasAlternateLearnError;
        bool _HasSecondAlternateLearnError;

        /// <summary>
        /// Input type per gesture slot. Reset leaves these four untouched, so they keep their last
        /// values across a Reset; before any assignment they hold the enum's default value.
        /// </summary>
        GestureType _GestureType;

        GestureType _SecondaryGestureType;

        GestureType _AlternateGestureType;

        GestureType _SecondAlternateGestureType;
        #region Events

        /// <summary>
        /// Raised only by the IsHitTestVisible setter, right after its property-change
        /// notification, under the same changed-or-forced condition.
        /// </summary>
        public event EventHandler HitTestVisibilityChanged;
        #endregion

        #region Properties

        /// <summary>
        /// Text of the primary gesture slot, stored in _TriggerGesture. Reset empties it through
        /// this setter.
        /// </summary>
        public string GestureText
        {
            get
            {
                string value = string.Empty;
                lock (SyncObject)
                {
                    value = _TriggerGesture;
                }
                return value;
            }
            set
            {
                // The old value is read through the getter, which takes and releases the lock by
                // itself, before the write takes it again. Notification runs after both, so
                // handlers run without SyncObject held.
                string current = GestureText;
                lock (SyncObject)
                {
                    _TriggerGesture = value;
                }

                // String inequality compares contents, so assigning "A" over "A" notifies nothing
                // unless ForceNotification is set. Assigning "B" over "A" raises GestureText once.
                if (ForceNotification || GestureText != current)
                    NotifyPropertyChanged("GestureText");

            }
        }

        /// <summary>
        /// Secondary slot text. Same read, write, compare and notify sequence as GestureText, with
        /// its own notification name.
        /// </summary>
        public string SecondaryGestureText
        {
            get
            {
                string value = string.Empty;
                lock (SyncObject)
                {
                    value = _SecondaryGesture;
                }
                return value;
            }
            set
            {
                string current = SecondaryGestureText;
                lock (SyncObject)
                {
                    _SecondaryGesture = value;
                }

                if (ForceNotification || SecondaryGestureText != current)
                    NotifyPropertyChanged("SecondaryGestureText");

            }
        }

        /// <summary>
        /// Alternate slot text. Same pattern as GestureText, stored in _AlternateGesture.
        /// </summary>
        public string AlternateGestureText
        {
            get
            {
                string value = string.Empty;
                lock (SyncObject)
                {
                    value = _AlternateGesture;
                }
                return value;
            }
            set
            {
                string current = AlternateGestureText;
                lock (SyncObject)
                {
                    _AlternateGesture = value;
                }

                if (ForceNotification || AlternateGestureText != current)
                    NotifyPropertyChanged("AlternateGestureText");

            }
        }

        /// <summary>
        /// Second alternate slot text. Same pattern as GestureText, stored in
        /// _SecondAlternateGesture.
        /// </summary>
        public string SecondAlternateGestureText
        {
            get
            {
                string value = string.Empty;
                lock (SyncObject)
                {
                    value = _SecondAlternateGesture;
                }
                return value;
            }
            set
            {
                string current = SecondAlternateGestureText;
                lock (SyncObject)
                {
                    _SecondAlternateGesture = value;
                }

                if (ForceNotification || SecondAlternateGestureText != current)
                    NotifyPropertyChanged("SecondAlternateGestureText");

            }
        }

        /// <summary>
        /// Input type of the primary slot. The getter's Keyboard starting value is always replaced
        /// inside the lock, so the caller only ever sees the stored field.
        /// </summary>
        public GestureType GestureType
        {
            get
            {
                GestureType value = GestureType.Keyboard;
                lock (SyncObject)
                {
                    value = _GestureType;
                }
                return value;
            }
            set
            {
                // Enum values compare by value, so assigning the current type raises no
                // GestureType notification unless ForceNotification is set.
                GestureType current = GestureType;
                lock (SyncObject)
                {
                    _GestureType = value;
                }

                if (ForceNotification || GestureType != current)
                    NotifyPropertyChanged("GestureType");

            }
        }

        /// <summary>
        /// Secondary slot input type. Same pattern as GestureType, and Reset does not change it
        /// either.
        /// </summary>
        public GestureType SecondaryGestureType
        {
            get
            {
                GestureType value = GestureType.Keyboard;
                lock (SyncObject)
                {
                    value = _SecondaryGestureType;
                }
                return value;
            }
            set
            {
                GestureType current = SecondaryGestureType;
                lock (SyncObject)
                {
                    _SecondaryGestureType = value;
                }

                if (ForceNotification || SecondaryGestureType != current)
                    NotifyPropertyChanged("SecondaryGestureType");

            }
        }

        /// <summary>
        /// Alternate slot input type. Same pattern as GestureType.
        /// </summary>
        public GestureType AlternateGestureType
        {
            get
            {
                GestureType value = GestureType.Keyboard;
                lock (SyncObject)
                {
                    value = _AlternateGestureType;
                }
                return value;
            }
            set
            {
                GestureType current = AlternateGestureType;
                lock (SyncObject)
                {
                    _AlternateGestureType = value;
                }

                if (ForceNotification || AlternateGestureType != current)
                    NotifyPropertyChanged("AlternateGestureType");

            }
        }

        /// <summary>
        /// Second alternate slot input type. Same pattern as GestureType.
        /// </summary>
        public GestureType SecondAlternateGestureType
        {
            get
            {
                GestureType value = GestureType.Keyboard;
                lock (SyncObject)
                {
                    value = _SecondAlternateGestureType;
                }
                return value;
            }
            set
            {
                GestureType current = SecondAlternateGestureType;
                lock (SyncObject)
                {
                    _SecondAlternateGestureType = value;
                }

                if (ForceNotification || SecondAlternateGestureType != current)
                    NotifyPropertyChanged("SecondAlternateGestureType");

            }
        }

        /// <summary>
        /// Playspeed is held as a string. Reset empties its field directly rather than through this
        /// setter, so that change reaches listeners only if they reread the property.
        /// </summary>
        public string Playspeed
        {
            get
            {
                string value = string.Empty;
                lock (SyncObject)
                {
                    value = _CurrentPlayspeed;
                }
                return value;
            }
            set
            {

                string current = string.Empty;
                lock (SyncObject)
                {
                    _CurrentPlayspeed = value;
                }

                if (ForceNotification || Playspeed != current)
                    NotifyPropertyChanged("Playspeed");

            }
        }

        /// <summary>
        /// The Can* properties below all follow the same pattern. Their values come only from
        /// outside callers and from Reset; the class never derives one from another or from the
        /// playback flags.
        /// </summary>
        public bool CanEdit
        {
            get
            {
                bool value = false;
                lock (SyncObject)
                {
                    value = _CanEdit;
                }
                return value;
            }
            set
            {
                bool current = CanEdit;
                lock (SyncObject)
                {
                    _CanEdit = value;
                }
                if (ForceNotification || CanEdit != current)
                    NotifyPropertyChanged("CanEdit");

            }
        }

        /// <summary>
        /// Play command availability. It starts false and Reset sets it false again.
        /// </summary>
        public bool CanPlay
        {
            get
            {
                bool value = false;
                lock (SyncObject)
                {
                    value = _CanPlay;
                }
                return value;
            }
            set
            {
                bool current = CanPlay;
                lock (SyncObject)
                {
                    _CanPlay = value;
                }
                if (ForceNotification || CanPlay != current)
                    NotifyPropertyChanged("CanPlay");

            }
        }

        /// <summary>
        /// Stop command availability. It is independent of IsPlaying and IsStopped, so callers keep
        /// the two in step themselves.
        /// </summary>
        public bool CanStop
        {
            get
            {
                bool value = false;
                lock (SyncObject)
                {
                    value = _CanStop;
                }
                return value;
            }
            set
            {
                bool current = CanStop;
                lock (SyncObject)
                {
                    _CanStop = value;
                }
                if (ForceNotification || CanStop != current)
                    NotifyPropertyChanged("CanStop");

            }
        }

        /// <summary>
        /// Loop command availability. It is separate from IsLooped, which holds whether looping is
        /// on.
        /// </summary>
        public bool CanLoop
        {
            get
            {
                bool value = false;
                lock (SyncObject)
                {
                    value = _CanLoop;
                }
                return value;

            }
            set
            {
                bool current = CanLoop;
                lock (SyncObject)
                {
                    _CanLoop = value;
                }

                if (ForceNotification || CanLoop != current)
                    NotifyPropertyChanged("CanLoop");

            }
        }

        /// <summary>
        /// Record command availability. It is separate from IsRecording and from the four per-slot
        /// recording flags.
        /// </summary>
        public bool CanRecord
        {
            get
            {
                bool value = false;
                lock (SyncObject)
                {
                    value = _CanRecord;
                }
                return value;
            }
            set
            {
                bool current = CanRecord;
                lock (SyncObject)
                {
                    _CanRecord = value;
                }
                if (ForceNotification || CanRecord != current)
                    NotifyPropertyChanged("CanRecord");

            }
        }

        /// <summary>
        /// Reset command availability. It is separate from the Reset method, which clears it to
        /// false.
        /// </summary>
        public bool CanReset
        {
            get
            {
                bool value = false;
                lock (SyncObject)
                {
                    value = _CanReset;
                }
                return value;
            }
            set
            {
                bool current = CanReset;
                lock (SyncObject)
                {
                    _CanReset = value;
                }

                if (ForceNotification || CanReset != current)
                    NotifyPropertyChanged("CanReset");

            }
        }

        public bool CanPaste
        {
            get
            {
                bool value = false;
                lock (SyncObject)
                {
                    value = _CanPaste;
                }
                return value;
            }
            set
            {
                bool current = CanPaste;
                lock (SyncObject)
                {
                    _CanPaste = value;
                }
                if (ForceNotification || CanPaste != current)
                    NotifyPropertyChanged("CanPaste");

            }
        }

        /// <summary>
        /// Whether the primary gesture slot may be set. It pairs with IsRecordingPrimaryGesture,
        /// but nothing here links the two.
        /// </summary>
        public bool CanSetGesture
        {
            get
            {
                bool value = false;
                lock (SyncObject)
                {
                    value = _CanSetGesture;
                }
                return value;
            }
            set
            {
                bool current = CanSetGesture;
                lock (SyncObject)
                {
                    _CanSetGesture = value;
                }

                if (ForceNotification || CanSetGesture != current)
                    NotifyPropertyChanged("CanSetGesture");

            }
        }

        /// <summary>
        /// Whether the secondary gesture slot may be set. Reset clears it with the other three slot
        /// flags.
        /// </summary>
        public bool CanSetSecondaryGesture
        {
            get
            {
                bool value = false;
                lock (SyncObject)
                {
                    value = _CanSetSecondaryGesture;
                }
                return value;
            }
            set
            {
                bool current = CanSetSecondaryGesture;
                lock (SyncObject)
                {
                    _CanSetSecondaryGesture = value;
                }

                if (ForceNotification || CanSetSecondaryGesture != current)
                    NotifyPropertyChanged("CanSetSecondaryGesture");

            }
        }

        public bool CanSetAlternateGesture
        {
            get
            {
                bool value = false;
                lock (SyncObject)
                {
                    value = _CanSetAlternateGesture;
                }
                return value;
            }
            set
            {
                bool current = CanSetAlternateGesture;
                lock (SyncObject)
                {
                    _CanSetAlternateGesture = value;
                }

                if (ForceNotification || CanSetAlternateGesture != current)
                    NotifyPropertyChanged("CanSetAlternateGesture");

            }
        }

        public bool CanSetSecondAlternateGesture
        {
            get
            {
                bool value = false;
                lock (SyncObject)
                {
                    value = _CanSetSecondAlternateGesture;
                }
                return value;
            }
            set
            {
                bool current = CanSetSecondAlternateGesture;
                lock (SyncObject)
                {
                    _CanSetSecondAlternateGesture = value;
                }

                if (ForceNotification || CanSetSecondAlternateGesture != current)
                    NotifyPropertyChanged("CanSetSecondAlternateGesture");

            }
        }

        /// <summary>
        /// The property name differs from its backing field _CanChangeSpeed. Notifications carry
        /// "CanChangePlayspeed", the name bindings must use.
        /// </summary>
        public bool CanChangePlayspeed
        {
            get
            {
                bool value = false;
                lock (SyncObject)
                {
                    value = _CanChangeSpeed;
                }
                return value;
            }
            set
            {
                bool current = CanChangePlayspeed;
                lock (SyncObject)
                {
                    _CanChangeSpeed = value;
                }

                if (ForceNotification || CanChangePlayspeed != current)
                    NotifyPropertyChanged("CanChangePlayspeed");

            }
        }

        /// <summary>
        /// One of the two commands Reset enables, together with CanCreateNewFolder. A new
        /// controller therefore starts with both available.
        /// </summary>
        public bool CanCreateNewMacro
        {
            get
            {
                bool value = false;
                lock (SyncObject)
                {
                    value = _CanCreateNewMacro;
                }
                return value;
            }
            set
            {
                bool current = CanCreateNewMacro;
                lock (SyncObject)
                {
                    _CanCreateNewMacro = value;
                }
                if (ForceNotification || CanCreateNewMacro != current)
                    NotifyPropertyChanged("CanCreateNewMacro");

            }
        }

        /// <summary>
        /// Reset enables this with CanCreateNewMacro. They are separate flags, so a caller may
        /// disable one while keeping the other.
        /// </summary>
        public bool CanCreateNewFolder
        {
            get
            {
                bool value = false;
                lock (SyncObject)
                {
                    value = _CanCreateNewFolder;
                }
                return value;
            }
            set
            {
                bool current = CanCreateNewFolder;
                lock (SyncObject)
                {
                    _CanCreateNewFolder = value;
                }

                if (ForceNotification || CanCreateNewFolder != current)
                    NotifyPropertyChanged("CanCreateNewFolder");

            }
        }

        /// <summary>
        /// Learn-error flag of the primary slot. Reset clears all four learn-error flags, and each
        /// setter notifies only when its own value flips.
        /// </summary>
        public bool HasPrimaryLearnError
        {
            get
            {
                bool value = false;
                lock (SyncObject)
                {
                    value = _HasPrimaryLearnError;
                }
                return value;
            }
            set
            {
                bool current = HasPrimaryLearnError;
                lock (SyncObject)
                {
                    _HasPrimaryLearnError = value;
                }

                if (ForceNotification || HasPrimaryLearnError != current)
                    NotifyPropertyChanged("HasPrimaryLearnError");

            }
        }

        /// <summary>
        /// Learn-error flag of the secondary slot. Same pattern as HasPrimaryLearnError.
        /// </summary>
        public bool HasSecondaryLearnError
        {
            get
            {
                bool value = false;
                lock (SyncObject)
                {
                    value = _HasSecondaryLearnError;
                }
                return value;
            }
            set
            {
                bool current = HasSecondaryLearnError;
                lock (SyncObject)
                {
                    _HasSecondaryLearnError = value;
                }

                if (ForceNotification || HasSecondaryLearnError != current)
                    NotifyPropertyChanged("HasSecondaryLearnError");

            }
        }

        public bool HasAlternateLearnError
        {
            get
            {
                bool value = false;
                lock (SyncObject)
                {
                    value = _HasAlternateLearnError;
                }
                return value;
            }
            set
            {
                bool current = HasAlternateLearnError;
                lock (SyncObject)
                {
                    _HasAlternateLearnError = value;
                }

                if (ForceNotification || HasAlternateLearnError != current)
                    NotifyPropertyChanged("HasAlternateLearnError");

            }
        }

        public bool HasSecondAlternateLearnError
        {
            get
            {
                bool value = false;
                lock (SyncObject)
                {
                    value = _HasSecondAlternateLearnError;
                }
                return value;
            }
            set
            {
                bool current = HasSecondAlternateLearnError;
                lock (SyncObject)
                {
                    _HasSecondAlternateLearnError = value;
                }

                if (ForceNotification || HasSecondAlternateLearnError != current)
                    NotifyPropertyChanged("HasSecondAlternateLearnError");

            }
        }

        /// <summary>
        /// IsLooped, IsPaused, IsPlaying, IsStopped and IsRecording are independent booleans. The
        /// class does not keep them mutually exclusive, so a caller that sets IsPlaying must clear
        /// IsPaused or IsStopped itself if it wants them off.
        /// </summary>
        public bool IsLooped
        {
            get
            {
                bool value = false;
                lock (SyncObject)
                {
                    value = _IsLooped;
                }
                return value;
            }
            set
            {
                bool current = IsLooped;
                lock (SyncObject)
                {
                    _IsLooped = value;
                }

                if (ForceNotification || IsLooped != current)
                    NotifyPropertyChanged("IsLooped");

            }
        }

        public bool IsPaused
        {
            get
            {
                bool value = false;
                lock (SyncObject)
                {
                    value = _IsPaused;
                }
                return value;
            }
            set
            {
                bool current = IsPaused;
                lock (SyncObject)
                {
                    _IsPaused = value;
                }

                if (ForceNotification || IsPaused != current)
                    NotifyPropertyChanged("IsPaused");

            }
        }

        public bool IsPlaying
        {
            get
            {
                bool value = false;
                lock (SyncObject)
                {
                    value = _IsPlaying;
                }
                return value;
            }
            set
            {
                bool current = IsPlaying;
                lock (SyncObject)
                {
                    _IsPlaying = value;
                }

                if (ForceNotification || IsPlaying != current)
                    NotifyPropertyChanged("IsPlaying");

            }
        }

        public bool IsRecording
        {
            get
            {
                bool value = false;
                lock (SyncObject)
                {
                    value = _IsRecording;
                }
                return value;
            }
            set
            {
                bool current = IsRecording;
                lock (SyncObject)
                {
                    _IsRecording = value;
                }

                if (ForceNotification || IsRecording != current)
                    NotifyPropertyChanged("IsRecording");

            }
        }

        public bool IsStopped
        {
            get
            {
                bool value = false;
                lock (SyncObject)
                {
                    value = _IsStopped;
                }
                return value;
            }
            set
            {
                bool current = IsStopped;
                lock (SyncObject)
                {
                    _IsStopped = value;
                }

                if (ForceNotification || IsStopped != current)
                    NotifyPropertyChanged("IsStopped");

            }
        }

        /// <summary>
        /// The field starts false, but the constructor's Reset sets it to true, so every
        /// constructed controller begins hit-test visible.
        /// </summary>
        public bool IsHitTestVisible
        {
            get
            {
                bool value = false;
                lock (SyncObject)
                {
                    value = _IsHitTestVisible;
                }
                return value;
            }

            set
            {
                bool current = IsHitTestVisible;
                lock (SyncObject)
                {
                    _IsHitTestVisible = value;
                }

                // The notification and the event fire together inside this block. Assigning an
                // unchanged value with ForceNotification off raises neither. During construction
                // the value goes from false to true, so NotifyPropertyChanged runs, but no event
                // handler can be attached yet.
                if (ForceNotification || IsHitTestVisible != current)
                {
                    NotifyPropertyChanged("IsHitTestVisible");

                    // The null check skips raising the event when nothing has subscribed.
                    if (HitTestVisibilityChanged != null)
                        HitTestVisibilityChanged(this, EventArgs.Empty);
                }
            }

        }

        /// <summary>
        /// Conflict flag of the primary slot. Reset clears all four conflict flags; only outside
        /// callers set them.
        /// </summary>
        public bool IsPrimaryConflicted
        {
            get
            {
                bool value = false;
                lock (SyncObject)
                {
                    value = _IsPrimaryConflicted;
                }
                return value;
            }

            set
            {
                bool current = IsPrimaryConflicted;
                lock (SyncObject)
                {
                    _IsPrimaryConflicted = value;
                }

                if (ForceNotification || IsPrimaryConflicted != current)
                {
                    NotifyPropertyChanged("IsPrimaryConflicted");
                }
            }

        }

        /// <summary>
        /// Conflict flag of the secondary slot. Same pattern as IsPrimaryConflicted.
        /// </summary>
        public bool IsSecondaryConflicted
        {
            get
            {
                bool value = false;
                lock (SyncObject)
                {
                    value = _IsSecondaryConflicted;
                }
                return value;
            }

            set
            {
                bool current = IsSecondaryConflicted;
                lock (SyncObject)
                {
                    _IsSecondaryConflicted = value;
                }

                if (ForceNotification || IsSecondaryConflicted != current)
                {
                    NotifyPropertyChanged("IsSecondaryConflicted");
                }
            }
        }

        public bool IsAlternateConflicted
        {
            get
            {
                bool value = false;
                lock (SyncObject)
                {
                    value = _IsAlternateConflicted;
                }
                return value;
            }

            set
            {
                bool current = IsAlternateConflicted;
                lock (SyncObject)
                {
                    _IsAlternateConflicted = value;
                }

                if (ForceNotification || IsAlternateConflicted != current)
                {
                    NotifyPropertyChanged("IsAlternateConflicted");
                }
            }
        }

        public bool IsSecondAlternateConflicted
        {
            get
            {
                bool value = false;
                lock (SyncObject)
                {
                    value = _IsSecondAlternateConflicted;
                }
                return value;
            }

            set
            {
                bool current = IsSecondAlternateConflicted;
                lock (SyncObject)
                {
                    _IsSecondAlternateConflicted = value;
                }

                if (ForceNotification || IsSecondAlternateConflicted != current)
                {
                    NotifyPropertyChanged("IsSecondAlternateConflicted");
                }
            }
        }

        /// <summary>
        /// Recording flag of the primary slot. Besides its own notification, it drives
        /// PrimaryRecordingText.
        /// </summary>
        public bool IsRecordingPrimaryGesture
        {
            get
            {
                bool value = false;
                lock (SyncObject)
                {
                    value = _IsRecordingPrimaryGesture;
                }
                return value;
            }
            set
            {
                bool current = IsRecordingPrimaryGesture;
                lock (SyncObject)
                {
                    _IsRecordingPrimaryGesture = value;
                }

                if (ForceNotification || IsRecordingPrimaryGesture != current)
                    NotifyPropertyChanged("IsRecordingPrimaryGesture");

                // This runs on every assignment, changed or not, and reads the flag back through
                // the getter: true gives the Cancel caption, false the Reset caption. The caption
                // setter notifies only when the text differs, so assigning true twice raises at
                // most one PrimaryRecordingText change.
                if (IsRecordingPrimaryGesture)
                    PrimaryRecordingText = Framework.UI.Localization.Strings.Cancel;
                else
                    PrimaryRecordingText = Framework.UI.Localization.Strings.Reset;
            }
        }

        /// <summary>
        /// Recording flag of the secondary slot. Same pattern as IsRecordingPrimaryGesture, driving
        /// SecondaryRecordingText.
        /// </summary>
        public bool IsRecordingSecondaryGesture
        {
            get
            {
                bool value = false;
                lock (SyncObject)
                {
                    value = _IsRecordingSecondaryGesture;
                }
                return value;
            }
            set
            {
                bool current = IsRecordingSecondaryGesture;
                lock (SyncObject)
                {
                    _IsRecordingSecondaryGesture = value;
                }

                if (ForceNotification || IsRecordingSecondaryGesture != current)
                    NotifyPropertyChanged("IsRecordingSecondaryGesture");

                // Chooses the caption from the value just stored, even when the flag itself did
                // not change.
                if (IsRecordingSecondaryGesture)
                    SecondaryRecordingText = Framework.UI.Localization.Strings.Cancel;
                else
                    SecondaryRecordingText = Framework.UI.Localization.Strings.Reset;
            }
        }

        /// <summary>
        /// Recording flag of the alternate slot. Same pattern, driving AlternateRecordingText.
        /// </summary>
        public bool IsRecordingAlternateGesture
        {
            get
            {
                bool value = false;
                lock (SyncObject)
                {
                    value = _IsRecordingAlternateGesture;
                }
                return value;
            }
            set
            {
                bool current = IsRecordingAlternateGesture;
                lock (SyncObject)
                {
                    _IsRecordingAlternateGesture = value;
                }

                if (ForceNotification || IsRecordingAlternateGesture != current)
                    NotifyPropertyChanged("IsRecordingAlternateGesture");

                if (IsRecordingAlternateGesture)
                    AlternateRecordingText = Framework.UI.Localization.Strings.Cancel;
                else
                    AlternateRecordingText = Framework.UI.Localization.Strings.Reset;
            }
        }

        /// <summary>
        /// Recording flag of the second alternate slot. Same pattern, driving
        /// SecondAlternateRecordingText.
        /// </summary>
        public bool IsRecordingSecondAlternateGesture
        {
            get
            {
                bool value = false;
                lock (SyncObject)
                {
                    value = _IsRecordingSecondAlternateGesture;
                }
                return value;
            }
            set
            {
                bool current = IsRecordingSecondAlternateGesture;
                lock (SyncObject)
                {
                    _IsRecordingSecondAlternateGesture = value;
                }

                if (ForceNotification || IsRecordingSecondAlternateGesture != current)
                    NotifyPropertyChanged("IsRecordingSecondAlternateGesture");

                if (IsRecordingSecondAlternateGesture)
                    SecondAlternateRecordingText = Framework.UI.Localization.Strings.Cancel;
                else
                    SecondAlternateRecordingText = Framework.UI.Localization.Strings.Reset;
            }
        }



        /// <summary>
        /// Caption for the primary slot's button. The recording-flag setter and the constructor
        /// write it, and callers may also set it directly; a later flag assignment overwrites a
        /// direct value.
        /// </summary>
        public string PrimaryRecordingText
        {
            get
            {
                string value = string.Empty;
                lock (SyncObject)
                {
                    value = _PrimaryRecordingText;
                }
                return value;
            }
            set
            {

                string current = PrimaryRecordingText;
                lock (SyncObject)
                {
                    _PrimaryRecordingText = value;
                }

                if (ForceNotification || PrimaryRecordingText != current)
                    NotifyPropertyChanged("PrimaryRecordingText");

            }
        }

        /// <summary>
        /// Caption for the secondary slot's button. It is overwritten whenever
        /// IsRecordingSecondaryGesture is assigned.
        /// </summary>
        public string SecondaryRecordingText
        {
            get
            {
                string value = string.Empty;
                lock (SyncObject)
                {
                    value = _SecondaryRecordingText;
                }
                return value;
            }
            set
            {

                string current = SecondaryRecordingText;
                lock (SyncObject)
                {
                    _SecondaryRecordingText = value;
                }

                if (ForceNotification || SecondaryRecordingText != current)
                    NotifyPropertyChanged("SecondaryRecordingText");

            }
        }

        /// <summary>
        /// Caption for the alternate slot's button. It is overwritten whenever
        /// IsRecordingAlternateGesture is assigned.
        /// </summary>
        public string AlternateRecordingText
        {
            get
            {
                string value = string.Empty;
                lock (SyncObject)
                {
                    value = _AlternateRecordingText;
                }
                return value;
            }
            set
            {

                string current = AlternateRecordingText;
                lock (SyncObject)
                {
                    _AlternateRecordingText = value;
                }

                if (ForceNotification || AlternateRecordingText != current)
                    NotifyPropertyChanged("AlternateRecordingText");

            }
        }

        /// <summary>
        /// Caption for the second alternate slot's button. It is overwritten whenever
        /// IsRecordingSecondAlternateGesture is assigned.
        /// </summary>
        public string SecondAlternateRecordingText
        {
            get
            {
                string value = string.Empty;
                lock (SyncObject)
                {
                    value = _SecondAlternateRecordingText;
                }
                return value;
            }
            set
            {

                string current = SecondAlternateRecordingText;
                lock (SyncObject)
                {
                    _SecondAlternateRecordingText = value;
                }

                if (ForceNotification || SecondAlternateRecordingText != current)
                    NotifyPropertyChanged("SecondAlternateRecordingText");

            }
        }



        #endregion

        /// <summary>
        /// Reset runs first, and its recording-flag assignments already set every caption to the
        /// Reset string. The four assignments below therefore store the same text and notify only
        /// when ForceNotification is set or the localized string has changed since the type was
        /// initialized.
        /// </summary>
        public TransportController()
        {
            Reset();
            PrimaryRecordingText = DefaultRecordingText;
            SecondaryRecordingText = DefaultRecordingText;
            AlternateRecordingText = DefaultRecordingText;
            SecondAlternateRecordingText = DefaultRecordingText;
        }

        /// <summary>
        /// Returns the controller to its starting state through the public setters. Each value that
        /// actually changes raises its own notification, in the order written. The four GestureType
        /// values are left as they are.
        /// </summary>
        public void Reset()
        {
            IsLooped = false;
            IsPaused = false;
            IsPlaying = false;
            IsStopped = false;
            IsRecording = false;
            // Conflict flags are cleared before the recording flags, so listeners see conflicts go
            // away before the captions change.
            IsPrimaryConflicted = false;
            IsSecondaryConflicted = false;
            IsAlternateConflicted = false;
            IsSecondAlternateConflicted = false;
            // Clearing the four recording flags also sets the four captions to the Reset string
            // through their setters.
            IsRecordingPrimaryGesture = false;
            IsRecordingSecondaryGesture = false;
            IsRecordingAlternateGesture = false;
            IsRecordingSecondAlternateGesture = false;
            IsStopped = false;
            // The only state flag Reset turns on. A change here also raises
            // HitTestVisibilityChanged.
            IsHitTestVisible = true;

            CanChangePlayspeed = false;
            // Creation commands end up enabled after Reset; every other Can* flag ends up
            // disabled.
            CanCreateNewFolder = true;
            CanCreateNewMacro = true;
            CanEdit = false;
            CanLoop = false;
            CanPaste = false;
            CanPlay = false;
            CanRecord = false;
            CanSetGesture = false;
            CanSetSecondaryGesture = false;
            CanSetAlternateGesture = false;
            CanSetSecondAlternateGesture = false;
            CanStop = false;
            CanReset = false;
            // Learn errors are cleared last among the flags, after the command flags.
            HasPrimaryLearnError = false;
            HasSecondaryLearnError = false;
            HasAlternateLearnError = false;
            HasSecondAlternateLearnError = false;

            // Bypasses the Playspeed setter, so this clearing raises no Playspeed notification.
            _CurrentPlayspeed = string.Empty;
            // Gesture texts are emptied through their setters, which notify only for slots that
            // held text. For example, a primary text of "A" produces one GestureText notification,
            // and an already empty slot produces none.
            GestureText = string.Empty;
            SecondaryGestureText = string.Empty;
            AlternateGestureText = string.Empty;
            SecondAlternateGestureText = string.Empty;
        }

    }
}
