/*
 * Models one entry in a macro tree, either a macro holding a list of timed shortcut commands or a
 * folder-like entry holding child entries, and drives its recording, playback, gesture bindings,
 * client subscriptions and XML persistence. Flags shared across threads are read and written under
 * SyncObject, and their setters raise property notifications only on a real change or when
 * ForceNotification is set. Playback runs from Play, or from a gesture trigger, into Execute,
 * which chooses a paced background run (PlayExecutor timed by Delay) or a one-shot Playsnapshot;
 * both hand their XML to Send. Record attaches a ShortcutRecorder whose callbacks append entries
 * until Stop detaches it. GetObjectData writes a tree that Parse reads back; OldParse reads an
 * older layout.
 */
namespace Components.UI.Macros
{
    using Extensions;
    using FrameWork.Communication3.CLR;
    using Config;
    using Controls;
    using Management;
    using Shortcuts;

    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using System.Linq;
    using System.Text;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Input;
    using System.Xml.Linq;

    /// <summary>
    /// Members used here but not declared, such as Commands, Type, Playspeed, IsLooped, IsReadOnly,
    /// SyncObject, ForceNotification and NotifyPropertyChanged, come from Element. A Playspeed of
    /// -1 selects snapshot playback, where every command is sent at once; any other value is a
    /// percentage that scales the waits between timed commands.
    /// </summary>
    public sealed class MacroController : Element
    {
        public static readonly Guid SystemCommandIdentifier = new Guid("3f597eb0-bc99-4010-aefd-11cb8d333f33");
        public static readonly Guid SessionFolderIdentifier = new Guid("3f597eb0-bc99-419f-83e1-c5e4735c4e6f");

        #region variables

        private bool _AllowDrops;
        private bool _IsPaused;
        private bool _IsExpanded;
        private bool _IsPlaying;
        private bool _IsDeleting;
        private bool _IsRecording;
        private bool _IsEditing;
        private bool _IsHidden;
        private bool _IsSelected;
        private bool _IsParented;
        private bool _IsAlternate;
        private bool _IsHitTestVisible;
        private bool _IsTopDragVisible;
        private bool _IsParentDisabled;
        private bool _IsBottomDragVisible;
        private bool _IsInterupted;
        /// <summary>
        /// Set by PlayExecutor when the list being played holds exactly one command, so Delay then
        /// leaves Playposition alone instead of moving it while it waits.
        /// </summary>
        private bool IgnorePlaypositionUpdates;

        /// <summary>
        /// Index in Commands of the interrupt command where the last playback stopped.
        /// ContinueFromLastInterupt resumes from the entry after it; ResetInterupt sets it to 0,
        /// and -1 means no later interrupt was found, so the next continuation starts at index 0.
        /// </summary>
        private int _LastInteruptIndex;

        private double _Playlength;
        private double _Playposition;

        /// <summary>
        /// Nesting depth of open switcher_begin_changes markers during recording. While it is above
        /// zero, every recorded command gets the time of the outermost begin marker.
        /// </summary>
        private int BatchChangeCount;

        /// <summary>
        /// Time of the outermost open begin marker in recording. Record clears it only when not
        /// appending, so appended commands keep relating to the earlier take.
        /// </summary>
        private double LastRecordedTime;

        /// <summary>
        /// Stopwatch ticks per millisecond, so ElapsedTicks divided by this gives elapsed
        /// milliseconds in Delay.
        /// </summary>
        private long Frequency;

        /// <summary>
        /// Created on the first Send and reused afterwards; it wraps the XML in an Xml object and
        /// sends it on the named channel.
        /// </summary>
        private Action<string> SendAction;
        /// <summary>
        /// Measures real elapsed time inside Delay; it is stopped while paused so paused time is
        /// not counted against the wait.
        /// </summary>
        private Stopwatch DelayTimer;

        /// <summary>
        /// Read once when the type is first used. When true, Parse reads the absolute and relative
        /// time attributes and PlayExecutor honours absolute start times.
        /// </summary>
        private static readonly bool _supportsExcel = FrameWork.Versions.CLR.Access.Setting("/features/macro_excel").Equals("true", StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Exists only while recording: created by Record and set back to null by Stop or Delete
        /// after its handlers are detached.
        /// </summary>
        private ShortcutRecorder Recorder;

        /// <summary>
        /// One entry per client name added by AddSubscription with feedback enabled; each is
        /// detached from its shortcuts in Delete.
        /// </summary>
        private List<Subscription> Subscriptions = new List<Subscription>();

        #endregion variables

        #region events

        public event EventHandler IsEditingChanged;
        public event EventHandler IsPlayingChanged;
        public event EventHandler IsRecordingChanged;

        #endregion events

        #region properties

        /// <summary>
        /// Setting the name also copies it to every subscription, so clients already subscribed see
        /// the new name.
        /// </summary>
        public override string Name
        {
            get { return base.Name; }
            set
            {
                base.Name = value;
                foreach (Subscription subscription in Subscriptions)
                {
                    subscription.Name = base.Name;
                }
            }
        }

        /// <summary>
        /// Text of the first gesture slot in the form UserFriendlyValue gives, read under the lock.
        /// </summary>
        public string GestureString
        {
            get
            {
                string result = string.Empty;
                lock (SyncObject)
                {
                    result = this.PrimaryGesture.UserFriendlyValue;
                }
                return result;
            }
        }

        /// <summary>
        /// Local time in ticks taken at construction. SortChildren uses it to order children whose
        /// names compare equal.
        /// </summary>
        public Int64 TimeCreated { get; private set; }

        /// <summary>
        /// Like the other flags below, the setter reads the old value through the getter, writes
        /// the field under the lock, and notifies outside the lock, so a binding reacting to the
        /// change can read the property again without holding SyncObject.
        /// </summary>
        public bool AllowDrops
        {
            get
            {
                bool result = false;
                lock (SyncObject)
                {
                    result = _AllowDrops;
                }
                return result;
            }

            set
            {
                bool oldState = this.AllowDrops;
                lock (SyncObject)
                {
                    _AllowDrops = value;
                }

                if (this.ForceNotification || this.AllowDrops != oldState)
                {
                    NotifyPropertyChanged("AllowDrops");
                }
            }
        }

        /// <summary>
        /// True for every non-macro type (folders of any kind), which are the only entries with
        /// children to expand.
        /// </summary>
        public bool ShowExpander
        {
            get
            {
                bool result = false;
                lock (SyncObject)
                {
                    result = this.Type != ElementType.Macro ? true : false;
                }
                return result;
            }
        }

        /// <summary>
        /// Only plain macros can be favourites; folders of every kind return false.
        /// </summary>
        public bool CanFavorite
        {
            get
            {
                bool result = false;
                lock (SyncObject)
                {
                    result = this.Type == ElementType.Macro ? true : false;
                }
                return result;
            }
        }

        /// <summary>
        /// Read-only, disabled, parent-disabled and non-macro entries can never record; otherwise
        /// recording is allowed whenever no playback is running.
        /// </summary>
        public bool CanRecord
        {
            get
            {
                if (IsReadOnly || IsDisabled || IsParentDisabled || this.Type != ElementType.Macro)
                    return false;

                bool result = false;
                lock (SyncObject)
                {
                    result = !this.IsPlaying ? true : false;
                }
                return result;
            }
        }

        /// <summary>
        /// Needs at least one stored command, a macro type, and neither playback nor recording
        /// already running.
        /// </summary>
        public bool CanPlay
        {
            get
            {
                bool result = false;
                lock (SyncObject)
                {
                    result = this.Commands.Count > 0 && this.Type == ElementType.Macro && !this.IsPlaying && !this.IsRecording;
                }
                return result;
            }
        }

        /// <summary>
        /// Pause and Resume drive this flag; Delay polls it and blocks while it is true and
        /// playback is still on.
        /// </summary>
        public bool IsPaused
        {
            get
            {
                bool result = false;
                lock (SyncObject)
                {
                    result = _IsPaused;
                }
                return result;
            }

            set
            {
                bool oldState = this.IsPaused;
                lock (SyncObject)
                {
                    _IsPaused = value;
                }

                if (this.ForceNotification || this.IsPaused != oldState)
                {
                    NotifyPropertyChanged("IsPaused");
                }
            }
        }

        /// <summary>
        /// Playback ends on a pool thread, so the setter can run off the UI thread. When it does,
        /// IsPlayingChanged is queued to the Dispatcher with BeginInvoke and the caller does not
        /// wait for handlers.
        /// </summary>
        public bool IsPlaying
        {
            get
            {
                bool result = false;
                lock (SyncObject)
                {
                    result = _IsPlaying;
                }
                return result;
            }

            set
            {
                bool oldState = this.IsPlaying;
                lock (SyncObject)
                {
                    _IsPlaying = value;
                }

                if (this.ForceNotification || this.IsPlaying != oldState)
                {
                    NotifyPropertyChanged("IsPlaying");
                    if (this.IsPlayingChanged != null)
                    {
                        EventArgs e = EventArgs.Empty;
                        // CheckAccess tells whether the current thread owns the Dispatcher; on
                        // that thread the handlers run directly, elsewhere they are marshalled.
                        if (Dispatcher.CheckAccess())
                            this.IsPlayingChanged(this, e);
                        else
                            Dispatcher.BeginInvoke(this.IsPlayingChanged, this, e);
                    }
                }
            }
        }

        /// <summary>
        /// Set through UpdateRecordingState, which also copies the value to
        /// ConfigurationManager.IsRecording.
        /// </summary>
        public bool IsRecording
        {
            get
            {
                bool result = false;
                lock (SyncObject)
                {
                    result = _IsRecording;
                }
                return result;
            }

            set
            {
                bool oldState = this.IsRecording;
                lock (SyncObject)
                {
                    _IsRecording = value;
                }

                if (this.ForceNotification || this.IsRecording != oldState)
                {
                    this.NotifyPropertyChanged("IsRecording");
                    if (this.IsRecordingChanged != null)
                    {
                        EventArgs e = EventArgs.Empty;
                        if (Dispatcher.CheckAccess())
                            this.IsRecordingChanged(this, e);
                        else
                            Dispatcher.BeginInvoke(this.IsRecordingChanged, this, e);
                    }
                }
            }
        }

        public bool IsEditing
        {
            get
            {
                bool result = false;
                lock (SyncObject)
                {
                    result = _IsEditing;
                }
                return result;
            }

            set
            {
                bool oldState = this.IsEditing;
                lock (SyncObject)
                {
                    _IsEditing = value;
                }

                if (this.ForceNotification || this.IsEditing != oldState)
                {
                    this.NotifyPropertyChanged("IsEditing");
                    if (this.IsEditingChanged != null)
                    {
                        EventArgs e = EventArgs.Empty;
                        // Unlike the play and record events, a change from another thread uses
                        // Invoke, so the setter blocks until IsEditingChanged handlers have run on
                        // the UI thread.
                        if (Dispatcher.CheckAccess())
                            this.IsEditingChanged(this, e);
                        else
                            Dispatcher.Invoke(this.IsEditingChanged, this, e);
                    }
                }
            }
        }

        /// <summary>
        /// Holds the parent folder's disabled state. Parse copies the parent's IsDisabled into it
        /// for each child it builds.
        /// </summary>
        public bool IsParentDisabled
        {
            get
            {
                bool result = false;
                lock (SyncObject)
                {
                    result = _IsParentDisabled;
                }
                return result;
            }

            set
            {
                bool oldState = this.IsParentDisabled;
                lock (SyncObject)
                {
                    _IsParentDisabled = value;
                }

                if (this.ForceNotification || this.IsParentDisabled != oldState)
                {
                    NotifyPropertyChanged("IsParentDisabled");
                }

                // A gesture stays enabled only when neither this entry nor its parent is disabled;
                // the same rule is reapplied from the IsDisabled setter, so either flag changing
                // updates all slots.
                if (this.Gestures != null)
                {
                    foreach (Gesture gesture in this.Gestures)
                    {
                        gesture.IsEnabled = !this.IsParentDisabled && !this.IsDisabled;
                    }
                }
            }
        }

        /// <summary>
        /// Overrides the base flag so every gesture slot is re-enabled or disabled together with
        /// the entry.
        /// </summary>
        public override bool IsDisabled
        {
            get
            {
                return base.IsDisabled;
            }
            set
            {
                bool oldState = this.IsDisabled;
                base.IsDisabled = value;

                if (this.ForceNotification || this.IsDisabled != oldState)
                {
                    NotifyPropertyChanged("IsDisabled");
                }

                if (this.Gestures != null)
                {
                    foreach (Gesture gesture in this.Gestures)
                    {
                        gesture.IsEnabled = !this.IsParentDisabled && !this.IsDisabled;
                    }
                }
            }
        }

        /// <summary>
        /// True for entries that sit inside another entry; Copy and the parsers set it on every
        /// child they attach.
        /// </summary>
        public bool IsParented
        {
            get
            {
                bool result = false;
                lock (SyncObject)
                {
                    result = _IsParented;
                }
                return result;
            }

            set
            {
                bool oldState = this.IsParented;
                lock (SyncObject)
                {
                    _IsParented = value;
                }

                if (this.ForceNotification || this.IsParented != oldState)
                {
                    NotifyPropertyChanged("IsParented");
                }
            }
        }

        public bool IsHidden
        {
            get
            {
                bool result = false;
                lock (SyncObject)
                {
                    result = _IsHidden;
                }
                return result;
            }

            set
            {
                bool oldState = false;
                lock (SyncObject)
                {
                    _IsHidden = value;
                }

                if (this.ForceNotification || this.IsHidden != oldState)
                {
                    // Children get an IsIndented notification too, so their indentation binding is
                    // re-evaluated alongside this entry.
                    foreach (MacroController mc in this.Children)
                    { mc.NotifyPropertyChanged("IsIndented"); }
                    NotifyPropertyChanged("IsHidden");
                    NotifyPropertyChanged("IsIndented");
                }
            }
        }

        /// <summary>
        /// Non-macro entries expand through Expand or ForceExpand; a macro has no children, so the
        /// setter below turns any expand request back off.
        /// </summary>
        public bool IsExpanded
        {
            get
            {
                bool result = false;
                lock (SyncObject)
                {
                    result = _IsExpanded;
                }
                return result;
            }

            set
            {
                bool oldState = this.IsExpanded;
                lock (SyncObject)
                {
                    _IsExpanded = value;
                }

                // An entry with no children cannot stay expanded: the field is forced back to
                // false and listeners are told, even though the requested value was true.
                if (_IsExpanded && Children.Count == 0)
                {
                    _IsExpanded = false;
                    NotifyPropertyChanged("IsExpanded");
                }

                if (this.ForceNotification || this.IsExpanded != oldState)
                {
                    NotifyPropertyChanged("IsExpanded");
                }

                // When any direct child appears in ConfigurationManager.SelectedItems, the whole
                // selection is cleared once and the transport controls are refreshed; the loop
                // stops at the first match.
                if (Children.Count > 0)
                {
                    foreach (MacroController macroController in Children)
                    {
                        if (ConfigurationManager.SelectedItems.Contains(macroController))
                        {
                            // Clear selection if expanded macro includes a selected macrocontroller. 
                            ConfigurationManager.ClearSelections();
                            ConfigurationManager.UpdateTransportControls();
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The setter is private, so selection changes only through Select, SelectAndEdit, Unselect
        /// and ClearSelections.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                bool result = false;
                lock (SyncObject)
                {
                    result = _IsSelected;
                }
                return result;
            }
        
            private set
            {
                bool oldState = this.IsSelected;
                lock (SyncObject)
                {
                    _IsSelected = value;
                }

                if (this.ForceNotification || this.IsSelected != oldState)
                {
                    NotifyPropertyChanged("IsSelected");
                }
            }
        }

        /// <summary>
        /// True when any of the four gesture slots reports a conflict.
        /// </summary>
        public bool IsConflicted
        {
            get { return this.IsPrimaryConflicted || this.IsSecondaryConflicted || this.IsAlternateConflicted || this.IsSecondAlternateConflicted; }
        }
        /// <summary>
        /// Reads and writes the conflict flag on gesture slot 0 itself; the three properties after
        /// it do the same for slots 1, 2 and 3.
        /// </summary>
        public bool IsPrimaryConflicted
        {
            get
            {
                bool result = false;
                lock (SyncObject)
                {
                    result = this.PrimaryGesture.IsConflicted;
                }
                return result;
            }

            set
            {
                bool oldState = this.IsPrimaryConflicted;
                lock (SyncObject)
                {
                    this.PrimaryGesture.IsConflicted = value;
                }

                if (this.ForceNotification || this.IsPrimaryConflicted != oldState)
                {
                    this.NotifyPropertyChanged("IsPrimaryConflicted");
                }
                // IsConflicted is raised on every write, even without a change, because it
                // combines all four slots and another slot may have changed meanwhile.
                this.NotifyPropertyChanged("IsConflicted");
            }
        }

        public bool IsSecondaryConflicted
        {
            get
            {
                bool result = false;
                lock (SyncObject)
                {
                    result = this.SecondaryGesture.IsConflicted;
                }
                return result;
            }
            set
            {
                bool oldState = this.IsSecondaryConflicted;
                lock (SyncObject)
                {
                    this.SecondaryGesture.IsConflicted = value;
                }

                if (this.ForceNotification || this.IsSecondaryConflicted != oldState)
                {
                    NotifyPropertyChanged("IsSecondaryConflicted");
                }
                this.NotifyPropertyChanged("IsConflicted");
            }
        }

        public bool IsAlternateConflicted
        {
            get
            {
                bool result = false;
                lock (SyncObject)
                {
                    result = this.AlternateGesture.IsConflicted;
                }
                return result;
            }

            set
            {
                bool oldState = this.IsAlternateConflicted;
                lock (SyncObject)
                {
                    this.AlternateGesture.IsConflicted = value;
                }

                if (this.ForceNotification || this.IsAlternateConflicted != oldState)
                {
                    NotifyPropertyChanged("IsAlternateConflicted");
                }
                this.NotifyPropertyChanged("IsConflicted");
            }
        }

        public bool IsSecondAlternateConflicted
        {
            get
            {
                bool result = false;
                lock (SyncObject)
                {
                    result = this.SecondAlternateGesture.IsConflicted;
                }
                return result;
            }

            set
            {
                bool oldState = this.IsSecondAlternateConflicted;
                lock (SyncObject)
                {
                    this.SecondAlternateGesture.IsConflicted = value;
                }

                if (this.ForceNotification || this.IsSecondAlternateConflicted != oldState)
                {
                    NotifyPropertyChanged("IsSecondAlternateConflicted");
                }
                this.NotifyPropertyChanged("IsConflicted");
            }
        }

        public bool IsAlternate
        {
            get
            {
                bool result = false;
                lock (SyncObject)
                {
                    result = _IsAlternate;
                }
                return result;
            }

            set
            {
                bool oldState = this.IsAlternate;
                lock (SyncObject)
                {
                    _IsAlternate = value;
                }

                if (this.ForceNotification || this.IsAlternate != oldState)
                {
                    NotifyPropertyChanged("IsAlternate");
                }
            }
        }

        public bool IsHitTestVisible
        {
            get
            {
                bool result = false;
                lock (SyncObject)
                {
                    result = _IsHitTestVisible;
                }
                return result;
            }
            set
            {
                bool oldState = this.IsHitTestVisible;
                lock (SyncObject)
                {
                    _IsHitTestVisible = value;
                }

                if (this.ForceNotification || this.IsHitTestVisible != oldState)
                {
                    NotifyPropertyChanged("IsHitTestVisible");
                }
            }
        }

        public bool IsTopDragVisible
        {
            get
            {
                bool result = false;
                lock (SyncObject)
                {
                    result = _IsTopDragVisible;
                }
                return result;
            }

            set
            {
                bool oldState = this.IsTopDragVisible;
                lock (SyncObject)
                {
                    _IsTopDragVisible = value;
                }

                if (this.ForceNotification || this.IsTopDragVisible != oldState)
                {
                    NotifyPropertyChanged("IsTopDragVisible");
                }
            }
        }

        public bool IsBottomDragVisible
        {
            get
            {
                bool result = false;
                lock (SyncObject)
                {
                    result = _IsBottomDragVisible;
                }
                return result;
            }

            set
            {
                bool oldState = this.IsBottomDragVisible;
                lock (SyncObject)
                {
                    _IsBottomDragVisible = value;
                }

                if (this.ForceNotification || this.IsBottomDragVisible != oldState)
                {
                    NotifyPropertyChanged("IsBottomDragVisible");
                }
            }
        }

        /// <summary>
        /// Largest positive time code in the list being played, computed by Execute before a timed
        /// run starts.
        /// </summary>
        public double Playlength
        {
            get
            {
                double result = 0.0;
                lock (SyncObject)
                {
                    result = _Playlength;
                }
                return result;
            }

            set
            {
                double oldState = this.Playlength;
                lock (SyncObject)
                {
                    _Playlength = value;
                }

                if (this.ForceNotification || this.Playlength != oldState)
                {
                    NotifyPropertyChanged("Playlength");
                }
            }
        }

        /// <summary>
        /// Current playback time in milliseconds of macro time. Execute sets the starting value,
        /// Delay advances it while waiting, and PlayExecutor resets it at the start of each loop
        /// pass.
        /// </summary>
        public double Playposition
        {
            get
            {
                double result = 0.0;
                lock (SyncObject)
                {
                    result = _Playposition;
                }
                return result;
            }

            private set
            {
                double oldState = this.Playposition;
                lock (SyncObject)
                {
                    _Playposition = value;
                }

                if (this.ForceNotification || this.Playposition != oldState)
                {
                    NotifyPropertyChanged("Playposition");
                }
            }
        }
        /// <summary>
        /// A plain flag with no logic in this class; callers read and set it freely.
        /// </summary>
        public bool IgnoreFavoriteChange { get; set; }
        /// <summary>
        /// Kept apart from the four slots: it is not subscribed to Triggered or ConflictedChanged.
        /// ResetPrimaryGesture copies it into slot 0, and OldParse moves it into the primary slot.
        /// </summary>
        public Gesture DefaultGesture { get; private set; }
        /// <summary>
        /// Slot 0 of Gestures, or null when the collection is empty. SecondaryGesture,
        /// AlternateGesture and SecondAlternateGesture below return slots 1, 2 and 3 in the same
        /// way.
        /// </summary>
        public Gesture PrimaryGesture
        {
            get
            {
                Gesture gesture = null;
                lock (SyncObject)
                {
                    if (this.Gestures != null && this.Gestures.Count > 0)
                    {
                        gesture = this.Gestures[0];
                    }
                }
                return gesture;
            }
        }
        public Gesture SecondaryGesture
        {
            get
            {
                Gesture gesture = null;
                lock (SyncObject)
                {
                    if (this.Gestures != null && this.Gestures.Count > 1)
                    {
                        gesture = this.Gestures[1];
                    }
                }
                return gesture;
            }
        }
        public Gesture AlternateGesture
        {
            get
            {
                Gesture gesture = null;
                lock (SyncObject)
                {
                    if (this.Gestures != null && this.Gestures.Count > 2)
                    {
                        gesture = this.Gestures[2];
                    }
                }
                return gesture;
            }
        }
        public Gesture SecondAlternateGesture
        {
            get
            {
                Gesture gesture = null;
                lock (SyncObject)
                {
                    if (this.Gestures != null && this.Gestures.Count > 3)
                    {
                        gesture = this.Gestures[3];
                    }
                }
                return gesture;
            }
        }
        /// <summary>
        /// Holds four slots after construction. Parse can append more, and Delete removes every
        /// slot after detaching its handlers.
        /// </summary>
        public ObservableCollection<Gesture> Gestures { get; internal set; }
        public ObservableCollection<MacroController> Children { get; private set; }

        /// <summary>
        /// Shared by every instance in the process. Constructors and GenerateUniqueIdentifier add
        /// identifiers to it, and nothing in this class removes them.
        /// </summary>
        private static ObservableCollection<Guid> UniqueIdentifiers { get; set; } = new ObservableCollection<Guid>();

        #endregion properties

        #region constructor

        /// <summary>
        /// Uses a freshly generated identifier that GenerateUniqueIdentifier has already
        /// registered, which is why the other constructor is told to skip its own check.
        /// </summary>
        public MacroController()
            : this(GenerateUniqueIdentifier())
        {
        }

        /// <summary>
        /// With forceID false, an identifier already in UniqueIdentifiers is replaced by a new one,
        /// and an unseen identifier is registered. With forceID true, the given identifier is kept
        /// as it is and not registered.
        /// </summary>
        public MacroController(Guid identifier, bool forceID = false)
            : base(identifier)
        {
            this.TimeCreated = DateTime.Now.Ticks;
            if (!forceID)
            {
                if (UniqueIdentifiers.Contains(identifier))
                {
                    SetIndentifier(GenerateUniqueIdentifier());
                }
                else
                {
                    UniqueIdentifiers.Add(identifier);
                }
            }

            // New entries react to the mouse by default.
            this.IsHitTestVisible = true;
            this.DelayTimer = new Stopwatch();
            // Stopwatch.Frequency counts ticks per second; dividing by 1000 gives ticks per
            // millisecond for Delay.
            this.Frequency = (long)(Stopwatch.Frequency / 1000.0);
            this.Children = new ObservableCollection<MacroController>();

            // The four keyboard slots always exist, so the slot getters return objects until
            // Delete runs. The Set methods change their contents in place and never replace these
            // objects.
            this.Gestures = new ObservableCollection<Gesture>();
            this.Gestures.Add(new Gesture(GestureType.Keyboard, string.Empty) { Owner = this });
            this.Gestures.Add(new Gesture(GestureType.Keyboard, string.Empty) { Owner = this });
            this.Gestures.Add(new Gesture(GestureType.Keyboard, string.Empty) { Owner = this });
            this.Gestures.Add(new Gesture(GestureType.Keyboard, string.Empty) { Owner = this });
            this.DefaultGesture = new Gesture(GestureType.Keyboard, string.Empty) { Owner = this };

            // Only the four slots are wired for triggering and conflict tracking; DefaultGesture
            // is created without handlers.
            foreach (Gesture gesture in Gestures)
            {
                gesture.Triggered += OnGestureTriggered;
                gesture.ConflictedChanged += this.OnGestureConflictedChanged;
            }
        }

        #endregion constructor

        #region public

        /// <summary>
        /// Order matters: _IsDeleting is set first so a PlayExecutor still finishing on another
        /// thread skips its final play-state update, and Stop then ends playback and recording
        /// before children are deleted recursively and every collection is cleared.
        /// </summary>
        public void Delete()
        {
            this._IsDeleting = true;
            this.Stop();
            foreach (MacroController child in this.Children)
            {
                child.Delete();
            }
            this.Commands.Clear();
            this.Children.Clear();
            this.ClearSelections();
            // The list is walked backwards so RemoveAt does not shift the slots not yet visited;
            // each slot's handlers are detached before it is removed.
            for (int i = this.Gestures.Count - 1; i >= 0; i--)
            {
                this.Gestures[i].Triggered -= OnGestureTriggered;
                this.Gestures[i].ConflictedChanged -= OnGestureConflictedChanged;
                this.Gestures.RemoveAt(i);
            }


            // Each subscription is detached from its shortcuts before removal, so none keep
            // reporting after the entry is gone.
            for (int i = this.Subscriptions.Count - 1; i >= 0; i--)
            {
                this.Subscriptions[i].DetachFromShortcuts();
                this.Subscriptions.RemoveAt(i);
            }

            // Recording may already have been stopped above; this handles a recorder still present
            // and drops the reference either way.
            if (this.Recorder != null)
            {
                this.Recorder.ShortcutRecorded -= OnShortcutRecorded;
                this.Recorder.RemoveNotificationHandler();
            }
            this.Recorder = null;
            this.RemoveNotificationHandler();
        }

        /// <summary>
        /// A client already in Subscriptions, compared by exact name, just gets its info sent
        /// again. Otherwise a new subscription lists each placeholder parameter of the macro with
        /// its type, range and current value, sends that, and, unless ignoreFeedback is true,
        /// attaches to shortcuts and is stored.
        /// </summary>
        public void AddSubscription(string clientName, bool ignoreFeedback)
        {
            foreach (Subscription subscription in Subscriptions)
            {
                if (string.Compare(clientName, subscription.ClientName) == 0)
                {
                    subscription.SendInfo();
                    return;
                }
            }

            Subscription newSubscription = new Subscription(clientName);
            newSubscription.Name = this.Name;
            foreach (ShortcutEntry se in this.Commands)
            {
                // Only commands whose whole value is a %name% placeholder become parameters;
                // commands with literal values are not listed.
                if (se.Value.StartsWith("%") && se.Value.EndsWith("%"))
                {
                    string type = "double";
                    string min = "0.0";
                    string max = "1.0";
                    string value = "0.0";

                    ShortcutHandlerPair pair = Shortcuts.GetShortcuts().FindShortcutHandlerPair(se.Key, true);
                    // The type name loses its System. prefix, so a handler of type System.Double
                    // is listed as Double and one of type System.String as String.
                    type = pair.Properties.ShortcutType.Type.ToString().Replace("System.", "");

                    // When two commands share a key, only the first one is listed.
                    if (!newSubscription.Values.Keys.Contains(se.Key))
                    {
                        if (pair.GetState() != null)
                        {
                            value = pair.GetState().ToString();
                        }

                        if (type != "String")
                        {
                            if (pair.Minimum != null)
                            {
                                min = pair.Minimum.ToString();
                            }

                            if (pair.Maximum != null)
                            {
                                max = pair.Maximum.ToString();
                            }

                            // For integer handlers, default texts are rewritten without decimals:
                            // a missing minimum is sent as 0, a missing maximum as 1, and a
                            // missing state as 0, while values the handler supplied stay as they
                            // are.
                            if (type == "Int32" || type == "Int64")
                            {
                                if (min == "0.0") { min = "0"; }
                                if (max == "1.0") { max = "1"; }
                                if (value == "0.0") { value = "0"; }
                            }
                        }
                        else
                        {
                            // For string handlers there is no range, and a missing state is sent
                            // as an empty string instead of 0.0.
                            if (value == "0.0")
                            {
                                value = string.Empty;
                            }
                        }
                        newSubscription.Values.Add(se.Key, new CommandInfo() { Type = type, Min = min, Max = max, CurrentValue = value });
                    }
                }
            }

            newSubscription.SendInfo();
            // With ignoreFeedback true the subscription receives one info message but is not
            // stored, so a later call for the same client builds and sends a fresh one.
            if (ignoreFeedback == false)
            {
                // A macro with no placeholders follows only its first command's key; otherwise the
                // subscription attaches through AttachToShortcuts.
                if (newSubscription.Values.Count == 0 && this.Commands.Count > 0)
                {
                    newSubscription.AttachToShortcut(this.Commands[0].Key);
                }
                else
                {

                    newSubscription.AttachToShortcuts();
                }
                Subscriptions.Add(newSubscription);
            }
        }

        /// <summary>
        /// Clears selection on this entry and on every descendant, depth first.
        /// </summary>
        public void ClearSelections()
        {
            if (this.IsSelected)
            {
                this.IsSelected = false;
            }

            foreach (MacroController child in this.Children)
            {
                child.ClearSelections();
            }
        }

        /// <summary>
        /// Plays stored commands from the start up to and including the first interrupt command.
        /// Disabled commands are skipped, but the interrupt command itself is always taken, and its
        /// index is kept for ContinueFromLastInterupt.
        /// </summary>
        public void Play(string sender, bool isLogged = true)
        {
            // Calls are ignored while this entry is already playing or recording, or when it or
            // its parent is disabled.
            if (this.IsPlaying || this.IsRecording || this.IsDisabled || this.IsParentDisabled)
                return;

            // Each fresh play forgets any earlier break, so playback begins at the first command.
            ResetInterupt();
            List<ShortcutEntry> commands = new List<ShortcutEntry>();
            lock (SyncObject)
            {
                foreach (ShortcutEntry command in this.Commands)
                {
                    if (command.IsInterupt)
                    {
                        commands.Add(command);
                        _LastInteruptIndex = this.Commands.IndexOf(command);
                        break;
                    }

                    if (command.IsEnabled)
                    {
                        commands.Add(command);
                    }
                }
            }

            // Nothing is started, and IsPlaying stays false, when no command qualified.
            if (commands.Count > 0)
            {
                this.Execute(sender, commands, isLogged);
            }

        }

        /// <summary>
        /// Plays the stored commands with placeholder values replaced by the given arguments. The
        /// commands are copied first, so substitutions never change the stored entries.
        /// </summary>
        public void Play(string sender, List<ShortcutArg> entries, bool isLogged = true)
        {
            if (this.IsPlaying || this.IsRecording || this.IsDisabled || this.IsParentDisabled)
                return;

            ResetInterupt();
            // With no arguments this falls back to the plain overload, which always logs whatever
            // isLogged was passed.
            if (entries == null || entries.Count == 0)
            {
                Play(sender, true);
                return;
            }

            List<ShortcutEntry> commands = new List<ShortcutEntry>();
            lock (SyncObject)
            {
                foreach (ShortcutEntry command in this.Commands)
                {
                    if (!command.IsEnabled)
                        continue;

                    double timecode = command.TimeCode;
                    string key = command.Key;
                    string value = command.Value;
                    // Copies carry only time code, key, value and arguments; other flags such as
                    // IsInterupt are not carried over, so PlayExecutor and Playsnapshot see no
                    // interrupt in this list.
                    ShortcutEntry copy = new ShortcutEntry() { TimeCode = timecode, Key = key, Value = value };

                    foreach (ShortcutArg ent in command.EntryCollection)
                    {
                        copy.EntryCollection.Add(new ShortcutArg() { Key = ent.Key, Value = ent.Value });
                    }

                    commands.Add(copy);

                    // Unlike the plain overload, a disabled interrupt command is skipped by the
                    // continue above before this check, so it does not end the list.
                    if (command.IsInterupt)
                    {
                        _LastInteruptIndex = this.Commands.IndexOf(command);
                        break;
                    }
                }
            }

            #region command manipulation

            if (commands.Count > 0 && entries != null && entries.Count > 0)
            {
                string key = string.Empty;
                foreach (ShortcutArg arg in entries)
                {
                    for (int i = 0; i < commands.Count; i++)
                    {
                        key = arg.Key;
                        // A bare argument key is wrapped in percent signs before matching: key
                        // gain becomes %gain%, while a key already written with its percent signs
                        // is used unchanged.
                        if (!key.StartsWith("%") && !key.EndsWith("%"))
                        {
                            key = string.Format("%{0}%", arg.Key);
                        }

                        // Matching ignores case. With an argument gain = 0.5, a command value of
                        // %GAIN% becomes 0.5, and so does any argument of that command whose value
                        // is %gain%.
                        if (!string.IsNullOrEmpty(commands[i].Value) && string.Compare(commands[i].Value, key, true) == 0)
                        {
                            commands[i].Value = arg.Value;
                        }

                        int index = 0;
                        while (index < commands[i].EntryCollection.Count)
                        {
                            if (string.Compare(commands[i].EntryCollection[index].Value, key, true) == 0)
                            {
                                commands[i].EntryCollection[index].Value = arg.Value;
                            }
                            index++;
                        }
                    }
                }
            }

            #endregion command manipulation

            if (commands.Count > 0)
            {
                this.Execute(sender, commands, isLogged);
            }

        }

        /// <summary>
        /// Clearing IsPlaying is what ends a running timed playback: PlayExecutor and Delay poll
        /// the flag and return when it goes false.
        /// </summary>
        public void Stop()
        {
            if (this.IsPlaying)
            {
                this.UpdatePlayState(false);
            }

            // Recording stops in three steps: the state flags go false, then the recorder is
            // unhooked from the global RecordShortcut event and its own notifications, and then
            // the reference is dropped.
            if (this.IsRecording)
            {
                this.UpdateRecordingState(false);
                if (this.Recorder != null)
                {
                    this.Recorder.Stop();
                    Shortcuts.GetShortcuts().RecordShortcut -= this.Recorder.OnRecordShortcut;
                    this.Recorder.ShortcutRecorded -= OnShortcutRecorded;
                    this.Recorder.RemoveNotificationHandler();
                }
                this.Recorder = null;
            }
        }

        /// <summary>
        /// Only has an effect while playing or recording; Delay then waits until IsPaused is
        /// cleared or playback stops.
        /// </summary>
        public void Pause()
        {
            if (!this.IsPlaying && !this.IsRecording)
                return;

            this.IsPaused = true;
        }

        /// <summary>
        /// During playback the pause flag is always cleared; during recording it is cleared only if
        /// it was set.
        /// </summary>
        public void Resume()
        {
            if (this.IsPlaying ||
                (this.IsRecording && this.IsPaused))
            {
                this.IsPaused = false;
            }
        }

        /// <summary>
        /// Starts a new recording, or with append true adds to the existing commands. Recorded
        /// shortcuts arrive through OnShortcutRecorded until Stop.
        /// </summary>
        public void Record(bool append = false)
        {
            // Reads the private fields directly, not the properties, and also refuses to start
            // while paused.
            if (_IsPlaying || _IsRecording || _IsPaused || IsReadOnly || IsDisabled || IsParentDisabled)
                return;

            // A fresh recording drops all existing commands and its time origin; appending keeps
            // both.
            if (!append)
            {
                this.Commands.Clear();
            }

            this.IsEditing = false;
            this.BatchChangeCount = 0;
            if (!append)
            {
                this.LastRecordedTime = 0;
            }

            this.Recorder = new ShortcutRecorder();
            // The recorder is subscribed to the global RecordShortcut event before Record is
            // called, so it is already listening when recording begins.
            Shortcuts.GetShortcuts().RecordShortcut += this.Recorder.OnRecordShortcut;
            this.Recorder.ShortcutRecorded += OnShortcutRecorded;
            this.Recorder.Record();
            this.UpdateRecordingState(true);
        }

        /// <summary>
        /// Also calls Unselect, so the entry loses keyboard focus, editing and selection when
        /// hidden.
        /// </summary>
        public void Hide()
        {
            this.IsHidden = false;
            this.Unselect();
        }

        public void Show()
        {
            this.IsHidden = true;
        }

        public void Select()
        {
            this.IsSelected = true;
        }

        /// <summary>
        /// Selects the entry and turns on editing in one call, raising both notifications.
        /// </summary>
        public void SelectAndEdit()
        {
            this.IsSelected = true;
            this.IsEditing = true;
        }

        /// <summary>
        /// Takes keyboard focus and mouse capture away from the focused element. Focusable is
        /// turned off during the change and restored after it, and then editing and selection are
        /// cleared.
        /// </summary>
        public void Unselect()
        {
            IInputElement element = Keyboard.FocusedElement;
            if (element != null)
            {
                element.Focusable = false;
                Keyboard.Focus(null);
                element.ReleaseMouseCapture();
                element.Focusable = true;
            }

            this.IsEditing = false;
            this.IsSelected = false;
        }

        /// <summary>
        /// Macros are never expanded; for other types the property setter runs, which also checks
        /// for children and clears selection.
        /// </summary>
        public void Expand()
        {
            if (this.Type != ElementType.Macro)
            {
                this.IsExpanded = true;
            }
        }

        /// <summary>
        /// Sets the field directly, so the child-count check and the selection clearing in the
        /// IsExpanded setter are skipped.
        /// </summary>
        public void ForceExpand()
        {
            if (this.Type != ElementType.Macro)
            {
                _IsExpanded = true;
                NotifyPropertyChanged("IsExpanded");
            }
        }

        /// <summary>
        /// Resumes an interrupted macro after its last interrupt point, up to and including the
        /// next interrupt. Example: with commands A, B (interrupt), C, D (interrupt), E, Play sends
        /// A and B, the first call here sends C and D, and the second sends E.
        /// </summary>
        public void ContinueFromLastInterupt(string sender)
        {
            if (!_IsInterupted)
            {
                return;
            }

            // The index before the scan is kept so the method can tell whether a further interrupt
            // was found.
            int lastIndex = _LastInteruptIndex;
            List<ShortcutEntry> commands = new List<ShortcutEntry>();
            lock (SyncObject)
            {
                // Goes straight to Execute with no playing, recording or disabled checks beyond
                // those Execute makes itself.
                for (int i = _LastInteruptIndex + 1; i < Commands.Count; i++)
                {
                    ShortcutEntry command = Commands[i];
                    if (command.IsInterupt)
                    {
                        commands.Add(command);
                        _LastInteruptIndex = i;
                        break;
                    }
                    if (command.IsEnabled)
                    {
                        commands.Add(command);
                    }
                }
            }

            // No new interrupt was found, so the rest of the macro has now been queued; -1 makes
            // the next continuation scan start at index 0.
            if (lastIndex == _LastInteruptIndex)
            {
                _LastInteruptIndex = -1;
            }

            if (commands.Count > 0)
            {
                Execute(sender, commands);
            }
        }

        /// <summary>
        /// Clears the break state so playback begins at the first command.
        /// </summary>
        public void ResetInterupt()
        {
            _IsInterupted = false;
            _LastInteruptIndex = 0;
        }

        public void Collapse()
        {
            this.IsExpanded = false;
        }

        /// <summary>
        /// The match is case-sensitive: a non-empty filter hides entries whose names don't contain
        /// it, and leaves matching entries as they are. An empty filter calls Show. Every
        /// descendant is filtered the same way.
        /// </summary>
        public void Filter(string filterString)
        {
            if (!string.IsNullOrEmpty(filterString))
            {
                if (!this.Name.Contains(filterString))
                {
                    this.Hide();
                }
            }
            else
            {
                this.Show();
            }

            foreach (MacroController child in this.Children)
            {
                child.Filter(filterString);
            }
        }

        /// <summary>
        /// Slot 0 takes the type and value of DefaultGesture; the other reset methods below set
        /// their slot to an empty keyboard gesture.
        /// </summary>
        public void ResetPrimaryGesture()
        {
            this.SetPrimaryGesture(this.DefaultGesture);
        }

        public void ResetSecondaryGesture()
        {
            this.SetSecondaryGesture(new Gesture(GestureType.Keyboard, string.Empty));
        }

        public void ResetAlternateGesture()
        {
            this.SetAlternateGesture(new Gesture(GestureType.Keyboard, string.Empty));
        }

        public void ResetSecondAlternateGesture()
        {
            this.SetSecondAlternateGesture(new Gesture(GestureType.Keyboard, string.Empty));
        }

        public void SetDefaultGesture(Gesture gesture)
        {
            this.DefaultGesture.SetGesture(gesture.Type, gesture.Value);
        }

        /// <summary>
        /// Copies only type and value into the existing slot object, so its Triggered and
        /// ConflictedChanged subscriptions from the constructor stay attached. GestureString is
        /// raised because it reads slot 0.
        /// </summary>
        public void SetPrimaryGesture(Gesture gesture)
        {
            this.PrimaryGesture.SetGesture(gesture.Type, gesture.Value);
            this.NotifyPropertyChanged("GestureString");
            this.NotifyPropertyChanged("IsConflicted");
        }

        public void SetSecondaryGesture(Gesture gesture)
        {
            this.SecondaryGesture.SetGesture(gesture.Type, gesture.Value);
            this.NotifyPropertyChanged("IsConflicted");
        }

        public void SetAlternateGesture(Gesture gesture)
        {
            this.AlternateGesture.SetGesture(gesture.Type, gesture.Value);
            this.NotifyPropertyChanged("IsConflicted");
        }

        public void SetSecondAlternateGesture(Gesture gesture)
        {
            this.SecondAlternateGesture.SetGesture(gesture.Type, gesture.Value);
            this.NotifyPropertyChanged("IsConflicted");
        }

        /// <summary>
        /// Builds a new entry with a new identifier and copies name, flags and play settings.
        /// Non-macro types of any kind become Folder in the copy, and children are copied
        /// recursively and marked as parented.
        /// </summary>
        public MacroController Copy()
        {
            MacroController copy = new MacroController();
            if (this.Type != ElementType.Macro)
            {
                copy.Type = ElementType.Folder;
            }
            else
            {
                copy.Type = ElementType.Macro;
            }

            copy.Name = this.Name;
            copy.IsReadOnly = this.IsReadOnly;
            copy.IsDisabled = this.IsDisabled;
            copy.IsFavorite = this.IsFavorite;
            copy.IsLooped = this.IsLooped;
            copy.Playspeed = this.Playspeed;
            // The same ShortcutEntry objects are added to the copy, not duplicates, so an edit to
            // one entry shows in both.
            foreach (ShortcutEntry se in this.Commands)
            {
                copy.Commands.Add(se);
            }

            foreach (MacroController child in this.Children)
            {
                MacroController subCopy = child.Copy();
                subCopy.IsParented = true;
                copy.Children.Add(subCopy);
            }
            return copy;
        }

        /// <summary>
        /// Like Copy but also copies gestures: a macro's four slots, or for a folder the four slots
        /// of each direct child. Deeper descendants keep the empty gestures that Copy gave them.
        /// </summary>
        public MacroController Clone(bool keepGuid = false)
        {
            MacroController clone = this.Copy();
            if (keepGuid)
            {
                // The identifier Copy generated stays registered in UniqueIdentifiers even when it
                // is replaced here.
                clone.Identifier = this.Identifier;
            }

            if (clone.Type == ElementType.Macro)
            {
                clone.SetPrimaryGesture(new Gesture(this.PrimaryGesture.Type, this.PrimaryGesture.Value));
                clone.SetSecondaryGesture(new Gesture(this.SecondaryGesture.Type, this.SecondaryGesture.Value));
                clone.SetAlternateGesture(new Gesture(this.AlternateGesture.Type, this.AlternateGesture.Value));
                clone.SetSecondAlternateGesture(new Gesture(this.SecondAlternateGesture.Type, this.SecondAlternateGesture.Value));
            }
            else
            {
                for (int i = 0; i < clone.Children.Count; i++)
                {
                    MacroController origin = this.Children[i];
                    MacroController current = clone.Children[i];
                    current.SetPrimaryGesture(new Gesture(origin.PrimaryGesture.Type, origin.PrimaryGesture.Value));
                    current.SetSecondaryGesture(new Gesture(origin.SecondaryGesture.Type, origin.SecondaryGesture.Value));
                    current.SetAlternateGesture(new Gesture(origin.AlternateGesture.Type, origin.AlternateGesture.Value));
                    current.SetSecondAlternateGesture(new Gesture(origin.SecondAlternateGesture.Type, origin.SecondAlternateGesture.Value));
                }
            }

            return clone;
        }

        /// <summary>
        /// Depth-first search that checks this entry before its children in order; returns null
        /// when no entry in the subtree matches.
        /// </summary>
        public MacroController Find(Guid identifier)
        {
            MacroController controller = null;
            if (this.Identifier == identifier)
            {
                return this;
            }

            foreach (MacroController child in this.Children)
            {
                controller = child.Find(identifier);
                if (controller != null)
                {
                    return controller;
                }
            }

            return controller;
        }

        /// <summary>
        /// Writes type, name and identifier as attributes, then Properties, Commands and
        /// ChildElements sections. Each section is added only when it has content, and children are
        /// written recursively.
        /// </summary>
        public XElement GetObjectData()
        {
            XElement root = new XElement("Element", new XAttribute("type", Enum.GetName(typeof(ElementType), this.Type)),
                                                    new XAttribute("name", this.Name),
                                                    new XAttribute("identifier", this.Identifier.ToString())
                                                    );

            if (this.IsReadOnly)
            {
                root.Add(new XAttribute("readonly", "true"));
            }

            XElement commandsElement = new XElement("Commands");
            XElement propertiesElement = new XElement("Properties");
            XElement childElements = new XElement("ChildElements");

            foreach (ShortcutEntry s in this.Commands)
            {
                commandsElement.Add(s.GetObjectData());
            }

            // A NaN Playspeed marks entries without macro settings; only their disabled and add-on
            // flags are written, in the else branch below.
            if (!double.IsNaN(this.Playspeed))
            {
                // A Playspeed of -1 is stored as snapshot; any other speed is written as a number
                // followed by a percent sign, which Parse strips before reading it.
                if (this.Playspeed == -1)
                {
                    propertiesElement.Add(new XAttribute("playspeed", "snapshot"));
                }
                else
                {
                    propertiesElement.Add(new XAttribute("playspeed", string.Format("{0:0.#0}%", this.Playspeed)));
                }

                if (this.IsDisabled)
                {
                    propertiesElement.Add(new XAttribute("isdisabled", "true"));
                }

                if (this.IsAddOn)
                {
                    propertiesElement.Add(new XAttribute("isaddon", "true"));
                }

                if (this.IsFavorite)
                {
                    propertiesElement.Add(new XAttribute("isfavorite", "true"));
                }

                if (this.IsLooped)
                {
                    propertiesElement.Add(new XAttribute("islooped", "true"));
                }

                // The default gesture is written only when it has a value, as a separate default
                // element.
                if (!string.IsNullOrEmpty(this.DefaultGesture.Value))
                {
                    propertiesElement.Add(new XElement("default", new XAttribute("type", Enum.GetName(typeof(GestureType), this.DefaultGesture.Type)),
                                                                                new XAttribute("value", this.DefaultGesture.Value)));
                }

                // Each slot that has a value is written with its position in Gestures, so empty
                // slots leave gaps in the index numbers.
                foreach (Gesture gesture in this.Gestures)
                {
                    if (!string.IsNullOrEmpty(gesture.Value))
                    {
                        propertiesElement.Add(new XElement("gesture", new XAttribute("type", Enum.GetName(typeof(GestureType), gesture.Type)),
                                                                      new XAttribute("value", gesture.Value),
                                                                      new XAttribute("index", this.Gestures.IndexOf(gesture))));
                    }
                }
            }
            else
            {
                // In this branch isdisabled is always written, as true or false.
                propertiesElement.Add(new XAttribute("isdisabled", this.IsDisabled.ToString().ToLower()));
                if (this.IsAddOn)
                {
                    propertiesElement.Add(new XAttribute("isaddon", "true"));
                }
            }

            foreach (MacroController child in this.Children)
            {
                childElements.Add(child.GetObjectData());
            }

            if (propertiesElement.HasAttributes || propertiesElement.HasElements)
            {
                root.Add(propertiesElement);
            }

            if (commandsElement.HasAttributes || commandsElement.HasElements)
            {
                root.Add(commandsElement);
            }

            if (childElements.HasAttributes || childElements.HasElements)
            {
                root.Add(childElements);
            }

            return root;
        }

        /// <summary>
        /// Sorts the children by name, ignoring case, using a heap sort; equal names are ordered by
        /// creation time with the earlier entry first. The result is applied to the observable
        /// collection and each child's children are sorted the same way.
        /// </summary>
        public void SortChildren()
        {
            if (this.Children.Count > 0)
            {
                int heapSize = this.Children.Count;
                MacroController macro = null;

                List<MacroController> list = new List<MacroController>(this.Children);
                // Builds a max-heap by sifting down every parent node, starting from the last
                // parent. For three children named b, a, c the root becomes c.
                for (int i = (heapSize - 1) / 2; i >= 0; --i)
                {
                    HeapSortChildren(list, heapSize, i);
                }

                // Moves the current largest to the end and shrinks the heap, so the list ends in
                // ascending order: b, a, c gives a, b, c.
                for (int i = list.Count - 1; i > 0; --i)
                {
                    MacroController temp = list[i];
                    list[i] = list[0];
                    list[0] = temp;
                    --heapSize;

                    HeapSortChildren(list, heapSize, 0);
                }

                // Applies the sorted order to the live collection from the end backwards, moving
                // only entries whose index differs; IgnoreRemoveHandlers is set on each moved
                // entry before its RemoveAt.
                for (int i = list.Count - 1; i >= 0; i--)
                {
                    macro = list[i];
                    int indexOrigin = this.Children.IndexOf(macro);
                    int indexCurrent = list.IndexOf(macro);
                    if (indexOrigin != indexCurrent)
                    {
                        macro.IgnoreRemoveHandlers = true;
                        this.Children.RemoveAt(indexOrigin);
                        this.Children.Insert(indexCurrent, macro);
                    }
                    macro.SortChildren();
                }
            }
        }

        /// <summary>
        /// Returns null when the element lacks name, type or identifier, or when anything inside
        /// throws. A child that fails is then left out of its parent, and the parent still loads.
        /// </summary>
        public static MacroController Parse(XElement element, bool forceID = false)
        {
            MacroController result = null;
            if (element == null || !element.HasAttribute("name") || !element.HasAttribute("type") || !element.HasAttribute("identifier"))
            {
                return result;
            }

            // Malformed numbers in time, playspeed or the bool.Parse flags throw here, and the
            // catch discards the whole entry.
            try
            {
                ElementType type = ElementType.Macro;
                string nameValue = element.Attribute("name")?.Value;
                XElement commandElement = element.Element("Commands");
                XElement propertiesElement = element.Element("Properties");
                IEnumerable<XElement> childElements = element.Elements("ChildElements");

                // Compared in lower case: folder, sessionfolder and systemfolder choose folder
                // types, and any other text yields a macro.
                string typeValue = element.Attribute("type")?.Value.ToLower();
                Guid identifier;
                Guid.TryParse(element.Attribute("identifier")?.Value, out identifier);
                bool isReadOnly = false;
                bool.TryParse(element.Attribute("readonly")?.Value, out isReadOnly);

                if (typeValue == "folder")
                {
                    type = ElementType.Folder;
                }
                else if (typeValue == "sessionfolder")
                {
                    type = ElementType.SessionFolder;
                }
                else if (typeValue == "systemfolder")
                {
                    type = ElementType.SystemFolder;
                }

                // forceID passes straight to the constructor, so with false an identifier already
                // in use is replaced by a new one.
                result = new MacroController(identifier, forceID) { Name = nameValue, IsReadOnly = isReadOnly, Type = type };

                #region parse commands

                if (commandElement != null && commandElement.HasElements)
                {
                    // Only lowercase command elements are read here; OldParse reads capitalised
                    // Command elements.
                    foreach (XElement command in commandElement.Elements("command"))
                    {
                        if (!command.HasAttribute("key"))
                            continue;

                        ShortcutEntry entry = new ShortcutEntry();
                        entry.Key = command.Attribute("key")?.Value;
                        if (command.HasAttribute("time"))
                        {
                            // Parsed with double.Parse in the current culture; a value that does
                            // not parse raises an exception and the whole entry is dropped.
                            entry.TimeCode = double.Parse(command.Attribute("time")?.Value);
                        }

                        // The absolute and relative timing attributes are read only when the
                        // feature setting is on; otherwise they are ignored.
                        if (_supportsExcel)
                        {
                            if (command.HasAttribute("is_abs_time"))
                            {
                                bool isAbsTime;
                                bool.TryParse(command.Attribute("is_abs_time")?.Value, out isAbsTime);
                                entry.IsAbsTime = isAbsTime;
                            }

                            // Read with NoCurrentDateDefault, so a time of day without a date
                            // keeps year 1, which PlayExecutor later replaces with today's date.
                            if (command.HasAttribute("abs_time"))
                            {
                                DateTime absTime;
                                if (DateTime.TryParse(command.Attribute("abs_time")?.Value, System.Globalization.CultureInfo.CurrentCulture,
                                    System.Globalization.DateTimeStyles.NoCurrentDateDefault, out absTime))
                                {
                                    entry.AbsDateTime = absTime;
                                }
                            }

                            if (command.HasAttribute("is_rel_time"))
                            {
                                bool isRelTime;
                                bool.TryParse(command.Attribute("is_rel_time")?.Value, out isRelTime);
                                entry.IsRelativeTimeSpan = isRelTime;
                            }

                            if (command.HasAttribute("rel_time"))
                            {
                                TimeSpan relTime;
                                if (TimeSpan.TryParse(command.Attribute("rel_time")?.Value, out relTime))
                                {
                                    entry.RelativeTimeSpan = relTime;
                                }
                            }
                        }

                        if (command.HasAttribute("value"))
                        {
                            entry.Value = command.Attribute("value")?.Value;
                        }

                        // Only entry children with a key become arguments; their value is
                        // optional.
                        if (command.HasElements)
                        {
                            foreach (XElement subCommand in command.Elements("entry"))
                            {
                                if (subCommand != null && subCommand.HasAttribute("key"))
                                {
                                    ShortcutArg subEntry = new ShortcutArg();
                                    subEntry.Key = subCommand.Attribute("key")?.Value;

                                    if (subCommand.HasAttribute("value"))
                                    {
                                        subEntry.Value = subCommand.Attribute("value")?.Value;
                                    }

                                    entry.EntryCollection.Add(subEntry);
                                }
                            }
                        }

                        result.Commands.Add(entry);
                    }
                }

                #endregion parse commands

                // A Properties element with child elements but no attributes is skipped, and so
                // are its gestures.
                if (propertiesElement != null && propertiesElement.HasAttributes)
                {
                    if (propertiesElement.HasAttribute("playspeed"))
                    {
                        int gestureIndex = 0;

                        // This value gets saved in a parse method and parsing it without replacing it breaks the software.
                        XElement defaultElement = propertiesElement.Element("default");
                        IEnumerable<XElement> gestureElements = propertiesElement.Elements("gesture");
                        // Percent signs are removed before the check, so a stored value such as
                        // 100% reads as 100, and snapshot becomes -1.
                        string playspeedValue = propertiesElement.Attribute("playspeed")?.Value.Replace("%", "");
                        if (playspeedValue == "snapshot")
                        {
                            result.Playspeed = -1;
                        }
                        else
                        {
                            result.Playspeed = double.Parse(playspeedValue.Replace("%", ""));
                        }

                        if (propertiesElement.HasAttribute("isfavorite"))
                        {
                            result.IsFavorite = bool.Parse(propertiesElement.Attribute("isfavorite")?.Value);
                        }

                        if (propertiesElement.HasAttribute("islooped"))
                        {
                            result.IsLooped = bool.Parse(propertiesElement.Attribute("islooped")?.Value);
                        }

                        // An unknown gesture type here leaves the default gesture empty, and no
                        // error message is raised.
                        if (defaultElement != null && defaultElement.HasAttributes)
                        {
                            GestureType type2;
                            if (Enum.TryParse(defaultElement.Attribute("type")?.Value, out type2))
                            {
                                string value = defaultElement.Attribute("value")?.Value;
                                Gesture g = new Gesture(type2, value) { Owner = result };
                                result.SetDefaultGesture(g);
                            }
                        }

                        if (gestureElements != null)
                        {
                            foreach (XElement gestureElement in gestureElements)
                            {
                                if (gestureElement == null)
                                    continue;

                                // A gesture missing any of its three attributes raises a
                                // high-priority notification and is skipped; one with an empty
                                // type or value is skipped silently below.
                                if (!gestureElement.HasAttribute("type") || !gestureElement.HasAttribute("value") || !gestureElement.HasAttribute("index"))
                                {
                                    NotificationSystem.Instance.AddMessage("Macro File Format Error", PriorityLevel.High);
                                    continue;
                                }
                                string gestureTypeValue = gestureElement.Attribute("type")?.Value;
                                string valueValue = gestureElement.Attribute("value")?.Value;
                                if (string.IsNullOrEmpty(gestureTypeValue) || string.IsNullOrEmpty(valueValue))
                                {
                                    continue;
                                }

                                valueValue = gestureElement.Attribute("value")?.Value;
                                GestureType gestureType;
                                if (Enum.TryParse(gestureTypeValue, true, out gestureType))
                                {
                                    Gesture g = new Gesture(gestureType, valueValue) { Owner = result };
                                    int index;
                                    if (int.TryParse(gestureElement.Attribute("index").Value, out index))
                                    {
                                        // The stored index only decides between appending and
                                        // filling a slot: with the four slots from the
                                        // constructor, indices up to 4 fill the next free slot in
                                        // file order, so gestures saved at indices 0 and 2 land in
                                        // slots 0 and 1, while an index above 4 appends a new
                                        // slot.
                                        if (result.Gestures.Count < index)
                                        {
                                            result.Gestures.Add(g);
                                            g.ConflictedChanged += result.OnGestureConflictedChanged;
                                        }
                                        else
                                        {
                                            result.Gestures[gestureIndex++].SetGesture(g.Type, g.Value);
                                        }
                                    }
                                }
                            }
                        }

                    }

                    // The disabled and add-on flags are read even when playspeed is missing,
                    // matching the shorter Properties that GetObjectData writes for NaN speed.
                    if (propertiesElement.HasAttribute("isdisabled"))
                    {
                        result.IsDisabled = bool.Parse(propertiesElement.Attribute("isdisabled").Value);
                    }

                    if (propertiesElement.HasAttribute("isaddon"))
                    {
                        bool isAddOn = false;

                        if (bool.TryParse(propertiesElement.Attribute("isaddon").Value, out isAddOn))
                        {
                            result.IsAddOn = isAddOn;
                        }
                    }
                }

                // Only non-macro entries load children; a macro element's ChildElements are
                // ignored.
                if (childElements != null && childElements.Count() > 0 && result.Type != ElementType.Macro)
                {
                    foreach (XElement childElement in childElements)
                    {
                        IEnumerable<XElement> macros = childElement.Elements("Element");
                        if (macros != null && macros.Count() > 0)
                        {
                            foreach (XElement macro in macros)
                            {
                                MacroController childController = Parse(macro, forceID);
                                if (childController != null)
                                {
                                    childController.IsParented = true;
                                    // Each child records whether its parent is disabled, which
                                    // also switches its gestures on or off through the
                                    // IsParentDisabled setter.
                                    childController.IsParentDisabled = result.IsDisabled;
                                    result.Children.Add(childController);
                                }
                            }
                        }
                    }
                }


            }
            catch
            {
                // Any exception inside the element turns the result into null, even if part of the
                // entry was built.
                result = null;
            }
            return result;
        }

        /// <summary>
        /// Reads an older layout in which per-user settings sit on a User element whose name
        /// matches the Properties owner attribute, commands use capitalised names, and identifiers
        /// are always checked for uniqueness. It returns null only on failure outside the
        /// per-command try.
        /// </summary>
        public static MacroController OldParse(XElement element)
        {
            MacroController result = null;
            if (element != null)
            {
                try
                {
                    ElementType type = ElementType.Macro;
                    string nameValue = element.Attribute("name")?.Value;
                    string typeValue = element.Attribute("type")?.Value;
                    string idValue = element.Attribute("identifier")?.Value;

                    // Type names match case-sensitively, and there is no session folder case;
                    // unknown text leaves the type as a macro.
                    if (!string.IsNullOrEmpty(typeValue))
                    {
                        switch (typeValue)
                        {
                            case "macro":
                                type = ElementType.Macro;
                                break;
                            case "folder":
                                type = ElementType.Folder;
                                break;
                            case "systemfolder":
                                type = ElementType.SystemFolder;
                                break;
                        }
                    }

                    Guid identifier;
                    Guid.TryParse(idValue, out identifier);

                    result = new MacroController(identifier, false) { Name = nameValue, Type = type };

                    XElement propertiesElement = element.Element("Properties");
                    XElement commandElement = element.Element("Commands");
                    XElement childElements = element.Element("ChildElements");

                    // The properties block is read only when readonly is present and the element
                    // has child elements; otherwise gestures, speed and flags keep their defaults.
                    if (propertiesElement != null && propertiesElement.HasAttribute("readonly") && propertiesElement.HasElements)
                    {
                        IEnumerable<XElement> userElements = propertiesElement.Elements("User");
                        string owner = propertiesElement.Attribute("owner")?.Value;
                        string readonlyValue = propertiesElement.Attribute("readonly")?.Value;
                        string defaultValue = propertiesElement.Attribute("default")?.Value;

                        if (!string.IsNullOrEmpty(readonlyValue))
                        {
                            result.IsReadOnly = bool.Parse(readonlyValue);
                        }

                        if (!string.IsNullOrEmpty(defaultValue))
                        {
                            result.SetDefaultGesture(new Gesture(GestureType.Keyboard, defaultValue));
                        }

                        foreach (XElement userElement in userElements)
                        {
                            string name = userElement.Attribute("name")?.Value;
                            // Only the User element whose name equals the owner, ignoring case,
                            // supplies disabled state, shortcuts, speed, loop and favourite
                            // settings.
                            if (!string.IsNullOrEmpty(name) && string.Compare(name, owner, StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                string disabledValue = userElement.Attribute("disabled")?.Value;
                                if (!string.IsNullOrEmpty(disabledValue))
                                {
                                    result.IsDisabled = bool.Parse(disabledValue);
                                }

                                if (result.Type == ElementType.Macro)
                                {
                                    string shortcutValue = userElement.Attribute("shortcut")?.Value;
                                    if (!string.IsNullOrEmpty(shortcutValue))
                                    {
                                        result.SetPrimaryGesture(new Gesture(GestureType.Keyboard, shortcutValue));
                                    }

                                    // A surface key is written after the keyboard shortcut, so
                                    // when both are present the primary slot ends up holding the
                                    // surface gesture.
                                    string surfaceValue = userElement.Attribute("surfacekey")?.Value;
                                    if (!string.IsNullOrEmpty(surfaceValue))
                                    {
                                        result.SetPrimaryGesture(new Gesture(GestureType.Surface, surfaceValue));
                                    }

                                    string playspeedValue = userElement.Attribute("playspeed")?.Value;
                                    if (!string.IsNullOrEmpty(playspeedValue))
                                    {
                                        if (playspeedValue == "snapshot")
                                        {
                                            result.Playspeed = -1;
                                        }
                                        else
                                        {
                                            result.Playspeed = double.Parse(playspeedValue.Replace("%", ""));
                                        }
                                    }
                                    else
                                    {
                                        // A macro with no stored speed gets 100, so it plays at
                                        // normal pace instead of in snapshot mode.
                                        result.Playspeed = 100;
                                    }

                                    string loopedValue = userElement.Attribute("looped")?.Value;
                                    if (!string.IsNullOrEmpty(loopedValue))
                                    {
                                        result.IsLooped = bool.Parse(loopedValue);
                                    }

                                    string isFavoriteValue = userElement.Attribute("isfavorite")?.Value;
                                    // The literal text null is treated like a missing favourite
                                    // flag.
                                    if (!string.IsNullOrEmpty(isFavoriteValue) && isFavoriteValue != "null")
                                    {
                                        result.IsFavorite = bool.Parse(isFavoriteValue);
                                    }
                                }
                            }
                        }

                        // After this block a macro keeps at most one of the two: a primary
                        // shortcut clears the default, and a default left without a primary is
                        // moved into slot 0 and then cleared.
                        if (result.Type == ElementType.Macro)
                        {
                            if (!string.IsNullOrEmpty(result.PrimaryGesture.Value))
                            {
                                result.SetDefaultGesture(new Gesture(GestureType.Keyboard, string.Empty));
                            }

                            if (!string.IsNullOrEmpty(result.DefaultGesture.Value))
                            {
                                result.SetPrimaryGesture(new Gesture(result.DefaultGesture.Type, result.DefaultGesture.Value));
                                result.SetDefaultGesture(new Gesture(GestureType.Keyboard, string.Empty));
                            }
                        }
                        else
                        {
                            // Folders get their default and every gesture slot emptied, since they
                            // are never triggered.
                            result.SetDefaultGesture(new Gesture(GestureType.Keyboard, string.Empty));
                            foreach (Gesture gesture in result.Gestures)
                            {
                                gesture.SetGesture(GestureType.Keyboard, string.Empty);
                            }
                        }
                    }

                    if (commandElement != null && commandElement.HasElements)
                    {
                        // Capitalised Command elements only; each is read in its own try, so a bad
                        // command is dropped and the rest of the macro still loads.
                        IEnumerable<XElement> commands = commandElement.Elements("Command");
                        if (commands != null && commands.Count() > 0)
                        {
                            foreach (XElement command in commands)
                            {
                                try
                                {
                                    if (command.HasAttribute("key"))
                                    {
                                        ShortcutEntry entry = new ShortcutEntry();
                                        if (command.HasAttribute("time"))
                                        {
                                            entry.TimeCode = double.Parse(command.Attribute("time").Value);
                                        }

                                        if (command.HasAttribute("key"))
                                        {
                                            entry.Key = command.Attribute("key").Value;
                                        }

                                        if (command.HasAttribute("value"))
                                        {
                                            entry.Value = command.Attribute("value").Value;
                                        }

                                        if (command.HasElements)
                                        {
                                            IEnumerable<XElement> subCommands = command.Elements("entry");
                                            if (subCommands != null && subCommands.Count() > 0)
                                            {
                                                foreach (XElement subCommand in subCommands)
                                                {
                                                    ShortcutArg subEntry = new ShortcutArg();
                                                    if (subCommand.HasAttribute("key"))
                                                    {
                                                        subEntry.Key = subCommand.Attribute("key").Value;
                                                    }

                                                    if (subCommand.HasAttribute("value"))
                                                    {
                                                        subEntry.Value = subCommand.Attribute("value").Value;
                                                    }

                                                    if (!string.IsNullOrEmpty(subEntry.Key))
                                                    {
                                                        entry.EntryCollection.Add(subEntry);
                                                    }
                                                }
                                            }
                                        }

                                        // Commands without a key and the switcher begin and finish
                                        // markers are dropped, the same markers OnShortcutRecorded
                                        // leaves out when recording.
                                        if (!string.IsNullOrEmpty(entry.Key) &&
                                           string.Compare("switcher_begin_changes", entry.Key, true) != 0 &&
                                           string.Compare("switcher_finish_and_send_changes", entry.Key, true) != 0)
                                        {
                                            result.Commands.Add(entry);
                                        }
                                    }
                                }
                                catch { }
                            }
                        }
                    }

                    // Children load only for non-macro entries and inherit the parent's disabled
                    // state, as in Parse.
                    if (childElements != null && childElements.HasElements && result.Type != ElementType.Macro)
                    {
                        IEnumerable<XElement> macros = childElements.Elements("Element");
                        if (macros != null && macros.Count() > 0)
                        {
                            foreach (XElement macro in macros)
                            {
                                MacroController childController = OldParse(macro);
                                if (childController != null)
                                {
                                    childController.IsParented = true;
                                    childController.IsParentDisabled = result.IsDisabled;
                                    result.Children.Add(childController);
                                }
                            }
                        }
                    }
                }
                catch
                {
                    return null;
                }
            }
            return result;
        }

        #endregion public

        #region event handlers

        /// <summary>
        /// Keyboard gestures play with sender keyboard, or keyboard_repeat for a repeated key;
        /// every other gesture type plays with sender macros. Both use the plain Play with logging
        /// on.
        /// </summary>
        private void OnGestureTriggered(object sender, EventArgs e)
        {
            if (sender is Gesture)
            {
                Gesture gesture = (Gesture)sender;
                if (gesture.Type == GestureType.Keyboard)
                {
                    this.Play("keyboard" + (gesture.IsRepeat ? "_repeat" : ""));
                    return;
                }
                this.Play("macros");
            }
        }

        /// <summary>
        /// Copies a slot's conflict flag into the matching IsXConflicted property. Handlers are
        /// detached from all slots first, so a ConflictedChanged raised while the flag is written
        /// back does not re-enter this method, and they are attached again at the end.
        /// </summary>
        public void OnGestureConflictedChanged(object sender, EventArgs e)
        {
            foreach (Gesture gesture in this.Gestures)
            {
                gesture.ConflictedChanged -= this.OnGestureConflictedChanged;
            }

            // The sender is compared by reference against each slot in turn; a gesture that is in
            // no slot changes nothing.
            if (sender == this.PrimaryGesture)
            {
                this.IsPrimaryConflicted = this.PrimaryGesture.IsConflicted;
            }
            else if (sender == this.SecondaryGesture)
            {
                this.IsSecondaryConflicted = this.SecondaryGesture.IsConflicted;
            }
            else if (sender == this.AlternateGesture)
            {
                this.IsAlternateConflicted = this.AlternateGesture.IsConflicted;
            }
            else if (sender == this.SecondAlternateGesture)
            {
                this.IsSecondAlternateConflicted = this.SecondAlternateGesture.IsConflicted;
            }

            foreach (Gesture gesture in this.Gestures)
            {
                gesture.ConflictedChanged += this.OnGestureConflictedChanged;
            }
        }

        #endregion event handlers

        #region private

        /// <summary>
        /// Starts playback of an already chosen list. Both Play overloads and
        /// ContinueFromLastInterupt come here, and the timed path returns at once while the work
        /// runs on a pool thread.
        /// </summary>
        private void Execute(string sender, List<ShortcutEntry> commands, bool islogged = true)
        {
            // Checked again here because ContinueFromLastInterupt reaches this method without
            // checking the state.
            if (this.IsPlaying || this.IsRecording)
                return;

            // Play state is set before the task starts, so PlayExecutor does not see IsPlaying
            // false and stop at once.
            UpdatePlayState(true);

            // Timed playback needs a speed other than snapshot and at least one stored command;
            // the stored count is checked, not the list passed in.
            if (Playspeed > -1 && Commands.Count > 0)
            {
                int commandsCount = commands.Count;

                Playlength = 0;
                Playposition = 0;

                // Scans for the largest positive time code: for time codes 0, 250, 1200 and 800,
                // Playlength becomes 1200.
                for (int i = commandsCount - 1; i >= 0; i--)
                {
                    if (commands[i].TimeCode > 0 && commands[i].TimeCode > Playlength)
                    {
                        Playlength = commands[i].TimeCode;
                    }
                }

                // When playback starts partway through, such as after a break point, the position
                // starts at the time code of the stored command just before the first one played.
                // Commands that are copies not held in Commands start from zero.
                int firstIndex = Commands.IndexOf(commands[0]);
                if (firstIndex > 0)
                {
                    Playposition = Commands[firstIndex - 1].TimeCode;
                }

                // The starting position is handed to the worker, which restores it at the start of
                // every loop pass.
                Task.Run(() => { PlayExecutor(sender, commands, islogged, Playposition); });
            }
            else
            {
                // Snapshot playback runs on the calling thread and sends everything in one
                // message.
                Playsnapshot(sender, commands);
            }
        }

        /// <summary>
        /// Sends commands in groups that share a time code, waiting between groups through Delay.
        /// It repeats while the macro is looped and some entry had a time above zero, and switches
        /// to snapshot if Playspeed becomes -1 mid-run. Stopping, an interrupt or the end of the
        /// list ends the run.
        /// </summary>
        private void PlayExecutor(string sender, List<ShortcutEntry> commands, bool isLogged = true, double playposition = 0)
        {
            StringBuilder sb = new StringBuilder();

            bool nonZeroTime = false;
            bool islooped;

            do
            {
                int startIndex = 0;
                int iterationIndex = 0;
                double lastTime = 0;
                List<ShortcutEntry> segment = new List<ShortcutEntry>();

                // Any interrupt command in the list marks this run as one that stops at a break
                // point after its pass.
                bool isInterrupted = commands.Where(item => item.IsInterupt).FirstOrDefault() != null;

                nonZeroTime = false;

                Playposition = 0;

                // With a single command there is no timeline worth showing, so Delay leaves
                // Playposition alone.
                IgnorePlaypositionUpdates = (commands.Count == 1);

                // Waits are measured from the start position: when playback resumes at 500 and the
                // next group is at 800, the first wait is 300 ms at normal speed.
                Playposition = lastTime = playposition;
                for (int i = 0; i < commands.Count; )
                {
                    // gather all commands up to the first one with a different time code. 
                    segment.Clear();
                    // The checks inside the gather loop let Stop and a switch to snapshot take
                    // effect between commands.
                    for (; i < commands.Count; i++)
                    {
                        if (!IsPlaying && !IsPaused)
                        {
                            break;
                        }

                        if (Playspeed == -1)
                        {
                            break;
                        }

                        // Stops at the first command whose time code differs from the group's
                        // first; time codes 0, 0, 500, 500, 1200 give the groups (0, 0), (500,
                        // 500) and (1200).
                        if (!(segment.Count == 0 || segment[0].TimeCode == commands[i].TimeCode))
                        {
                            break;
                        }

                        // Holds the index of the last command gathered, which the snapshot
                        // fallback below uses as its starting point.
                        startIndex = i;

                        segment.Add(commands[i]);
                    }

                    if (!IsPlaying && !IsPaused)
                    {
                        break;
                    }

                    if (Playspeed == -1)
                    {
                        break;
                    }

                    double deltaTime = 0;
                    if (segment[0] != null)
                    {
                        deltaTime = segment[0].TimeCode;
                    }

                    bool absFlag = false;
                    if (segment.Count > 0)
                    {
                        // A group waits only if its time is past the last one handled or it has an
                        // absolute start time; a group at or before lastTime is sent at once.
                        if ((segment[0].TimeCode > lastTime || segment[0].IsAbsTime))
                        {
                            if (_supportsExcel && segment[0].IsAbsTime)
                            {
                                DateTime now = DateTime.Now;
                                DateTime time = segment[0].AbsDateTime;

                                // A time of day parsed without a date keeps year 1, so it is moved
                                // onto today's date before the gap is measured.
                                if (time.Year == DateTime.MinValue.Year)
                                {
                                    time = new DateTime(now.Year, now.Month, now.Day, time.Hour, time.Minute, time.Second, time.Millisecond);
                                }

                                deltaTime = (time - DateTime.Now).TotalMilliseconds;

                                // An absolute time already in the past sets absFlag, so that group
                                // is not sent at all; a future time is waited for in full.
                                if (deltaTime < 0)
                                {
                                    absFlag = true;
                                }
                                else
                                {
                                    Delay(deltaTime);
                                }
                            }
                            else
                            {
                                // Relative groups wait for the gap from the last time handled:
                                // after a group at 500, a group at 1200 waits 700 ms at normal
                                // speed.
                                Delay(deltaTime - lastTime);
                            }
                        }

                        if (!IsPlaying && !IsPaused)
                        {
                            break;
                        }

                        if (Playspeed == -1)
                        {
                            break;
                        }

                        // Each group is sent as one shortcuts message with sender macros;
                        // islogged=false is written only when logging is turned off. Interrupt
                        // commands are left out of the message.
                        if (!absFlag)
                        {
                            sb.Clear();
                            sb.Append("<shortcuts sender=\"macros\" ");
                            if (!isLogged)
                            {
                                sb.Append("islogged=\"false\" ");
                            }

                            sb.Append(">");

                            foreach (ShortcutEntry entry in segment)
                            {
                                if (!entry.IsInterupt)
                                {
                                    sb.Append(entry.GetShortcut(sender));
                                }

                                // Once any sent entry has a time above zero the run may loop; a
                                // macro whose entries all sit at time 0 plays only once even when
                                // looped.
                                if (!nonZeroTime)
                                {
                                    nonZeroTime = entry.TimeCode > 0;
                                }
                            }

                            sb.Append("</shortcuts>");

                            Send(sb.ToString());
                        }
                    }

                    // lastTime only moves forward, so a group at a lower time than the one before
                    // does not move the timeline back.
                    if (segment[0] != null)
                    {
                        lastTime = deltaTime > lastTime ? deltaTime : lastTime;
                    }

                    // When a pass of the gather loop did not move i, it is advanced by one here,
                    // so the outer loop always makes progress.
                    if (iterationIndex == i)
                    {
                        i++;
                    }

                    iterationIndex = i;
                }

                // if we broke out of the loop as a result of the playspeed being set to snapshot...
                if (Playspeed == -1)
                {
                    // A switch to snapshot mid-run turns looping off and sends the remaining
                    // commands at once, starting at startIndex.
                    this.IsLooped = false;
                    List<ShortcutEntry> temp = new List<ShortcutEntry>();
                    for (int i = startIndex; i < commands.Count; i++)
                    {
                        temp.Add(commands[i]);
                    }
                    if (temp.Count > 0)
                    {
                        Playsnapshot(sender, temp);
                    }
                }

                if (!IsPlaying && !IsPaused)
                {
                    break;
                }

                // An interrupted run registers this macro with ConfigurationManager and stops
                // without looping; ContinueFromLastInterupt can pick it up later.
                if (isInterrupted || _IsInterupted)
                {
                    ConfigurationManager.SetInteruptMacro(this);
                    _IsInterupted = true;
                    break;
                }

                // The pause between loop passes is 50 ms of macro time scaled by speed: at
                // Playspeed 200 the argument is 100, and Delay's own scaling brings it back to
                // about 50 ms of real time.
                if (IsLooped)
                {
                    Delay(50 / (100 / this.Playspeed));
                }

                // Looping needs the loop flag on and a speed other than snapshot, checked again
                // after every pass.
                islooped = IsLooped && !(Playspeed == -1);
            } while (islooped && nonZeroTime);

            // A Delete during playback leaves the global play state alone here, since Delete
            // already ran Stop.
            if (!this._IsDeleting)
            {
                UpdatePlayState(false);
                ConfigurationManager.UpdateTransportControls();
            }
        }

        /// <summary>
        /// Sends every non-interrupt command in one message with the caller's sender, then clears
        /// the play state at once and records an interrupt when the list held one.
        /// </summary>
        private void Playsnapshot(string sender, List<ShortcutEntry> commands)
        {
            bool isInterrupted = commands.Where(item => item.IsInterupt).FirstOrDefault() != null;
            StringBuilder sb = new StringBuilder();
            // Unlike timed playback, the sender attribute here carries the caller's sender, not
            // macros.
            sb.AppendFormat("<shortcuts sender=\"{0}\" >", sender);
            foreach (ShortcutEntry entry in commands)
            {
                if (!entry.IsInterupt)
                {
                    sb.Append(entry.GetShortcut(sender));
                }
            }
            sb.Append("</shortcuts>");

            if (commands.Count > 0)
            {
                this.Send(sb.ToString());
            }
            // Runs whether or not anything was sent, undoing the play state that Execute set.
            this.UpdatePlayState(false);
            if (isInterrupted)
            {
                _IsInterupted = true;
                ConfigurationManager.SetInteruptMacro(this);
            }
        }

        /// <summary>
        /// Waits for delta milliseconds of macro time, scaled by Playspeed, in 42 ms slices. The
        /// slices let it react to pause and stop, and it advances Playposition while it waits.
        /// Example: delta 1000 at Playspeed 200 takes about 500 ms of real time.
        /// </summary>
        private void Delay(double delta)
        {
            if (delta <= 0)
            {
                return;
            }

            // The wait is checked every 42 ms, so pause, stop and a switch to snapshot take effect
            // within about that long.
            int sleepSegment = 42;
            double currentRun = 0.0;
            double totalRun = 0.0;
            double sleepTime = delta;
            double playstart = Playposition;
            this.DelayTimer.Reset();
            this.DelayTimer.Start();
            while (sleepTime > sleepSegment)
            {
                System.Threading.Thread.Sleep(sleepSegment);

                // While paused the timer is stopped, so paused time is not counted; the wait holds
                // until resumed or until playback stops.
                if (this.IsPaused)
                {
                    this.DelayTimer.Stop();
                    while (this.IsPlaying && this.IsPaused)
                    {
                        System.Threading.Thread.Sleep(sleepSegment);
                    }
                    this.DelayTimer.Start();
                }

                // Stop or a switch to snapshot abandons the wait at once, without setting the
                // final Playposition.
                if (!this.IsPlaying || this.Playspeed == -1)
                {
                    this.DelayTimer.Stop();
                    return;
                }

                // Elapsed real milliseconds since the wait began; the slice just slept is the
                // difference from currentRun.
                totalRun = (double)this.DelayTimer.ElapsedTicks / Frequency;
                // Real time counts at the speed's rate: 42 ms elapsed takes 42 off the remaining
                // wait at Playspeed 100 and 84 at Playspeed 200.
                sleepTime -= (totalRun - currentRun) * (this.Playspeed / 100);
                if (!IgnorePlaypositionUpdates)
                {
                    Playposition += (totalRun - currentRun) * (this.Playspeed / 100);
                }
                currentRun = totalRun;
            }

            if (!this.IsPlaying || this.Playspeed == -1)
            {
                this.DelayTimer.Stop();
                return;
            }

            // The remainder, under 42 ms, is slept in one piece, rounded down to whole
            // milliseconds, so 17.6 ms becomes 17; this last sleep is not scaled by Playspeed.
            int next = (int)Math.Floor(sleepTime);
            if (next > 0)
            {
                System.Threading.Thread.Sleep(next);
            }
            totalRun = this.DelayTimer.ElapsedTicks / Frequency;
            sleepTime -= (totalRun - currentRun) * (this.Playspeed / 100);
            currentRun = totalRun;

            this.DelayTimer.Stop();
            // Playposition is snapped to the exact target, start plus delta, which removes any
            // error from the per-slice updates.
            if (!IgnorePlaypositionUpdates)
            {
                this.Playposition = playstart + delta;
            }
        }

        /// <summary>
        /// Hands the XML to a pool thread, so the caller never waits for the send.
        /// </summary>
        private void Send(string xmlData)
        {
            if (this.SendAction == null)
            {
                this.SendAction = (string data) =>
                {
                    using (Xml xml = new Xml(data))
                    {
                        xml.Send("UI|shortcuts:response", 500);
                    }
                };
            }

            // Each call starts its own task, so PlayExecutor and Playsnapshot go on without
            // waiting for the send to finish.
            Task.Run(() =>
            {
                this.SendAction(xmlData);
            });
        }

        /// <summary>
        /// Copies the state to ConfigurationManager.IsPlaying as well, so play state outside this
        /// entry follows it.
        /// </summary>
        private void UpdatePlayState(bool isPlaying)
        {
            this.IsPlaying = isPlaying;
            ConfigurationManager.IsPlaying = isPlaying;

            // The surface-playing flag is updated only when some slot holds a surface gesture; for
            // other macros it is left as it was.
            if (this.PrimaryGesture.Type == GestureType.Surface || this.SecondaryGesture.Type == GestureType.Surface ||
                this.AlternateGesture.Type == GestureType.Surface || this.SecondAlternateGesture.Type == GestureType.Surface)
            {
                ConfigurationManager.IsMacroWithSurfacePlaying = isPlaying;
            }
        }

        /// <summary>
        /// Mirrors recording state into ConfigurationManager.IsRecording after the local property.
        /// </summary>
        private void UpdateRecordingState(bool isRecording)
        {
            this.IsRecording = isRecording;
            ConfigurationManager.IsRecording = this.IsRecording;
        }

        /// <summary>
        /// Turns a recorded shortcut into an entry stamped with its time. Between switcher begin
        /// and finish markers, every command gets the time of the outermost begin. Example: begin
        /// at 300, commands at 320 and 340, finish at 360, then a command at 400 gives entries at
        /// 300, 300 and 400; the markers themselves are not stored.
        /// </summary>
        private void OnShortcutRecorded(double delta, string shortcut)
        {
            double time = delta;
            ShortcutEntry s = ShortcutEntry.Create(shortcut);
            bool isBegining = string.Compare(s.Key, "switcher_begin_changes", true) == 0;
            bool isFinishing = string.Compare(s.Key, "switcher_finish_and_send_changes", true) == 0;

            //Keep track of whether we are between begin and finish, so that we record the timecode properly. If not we could potentially have some issues with commands being recorded with a different timecode (if at all).
            if (isFinishing)
            {
                --this.BatchChangeCount;
                if (this.BatchChangeCount < 0)
                {
                    this.BatchChangeCount = 0;
                }
            }

            // Only the outermost begin sets the batch time; a nested begin just increments the
            // depth.
            if (isBegining)
            {
                if (this.BatchChangeCount == 0)
                {
                    this.LastRecordedTime = time;
                }

                ++this.BatchChangeCount;
            }

            // Negative times are stored as 0, and so is a negative batch start.
            time = time <= 0 ? 0 : time;
            this.LastRecordedTime = this.LastRecordedTime <= 0 ? 0 : this.LastRecordedTime;

            // While a batch is open the command takes the batch start time, not its own.
            if (this.BatchChangeCount > 0)
            {
                time = this.LastRecordedTime;
            }

            s.TimeCode = time;

            lock (SyncObject)
            {
                // Added under the lock, since Play reads Commands under the same lock.
                if (!isFinishing && !isBegining)
                {
                    this.Commands.Add(s);
                }
            }
        }

        /// <summary>
        /// Draws new identifiers until one is not yet registered, then registers it before
        /// returning.
        /// </summary>
        private static Guid GenerateUniqueIdentifier()
        {
            Guid identifier = Guid.NewGuid();
            while (UniqueIdentifiers.Contains(identifier))
            {
                identifier = Guid.NewGuid();
            }
            UniqueIdentifiers.Add(identifier);
            return identifier;
        }

        /// <summary>
        /// Sift-down step of SortChildren's heap sort on the list's first heapSize items: the node
        /// swaps with its larger child and continues down until it is larger than both. Larger
        /// means a later name ignoring case, or an equal name with a later creation time.
        /// </summary>
        private void HeapSortChildren(List<MacroController> controllers, int heapSize, int index)
        {
            MacroController macro = null;
            // Child positions for a zero-based heap: node 0 has children 1 and 2, and node 1 has
            // children 3 and 4.
            int left = ((index + 1) * 2) - 1;
            int right = (index + 1) * 2;

            int largest = 0;
            int comparison = 0;

            if (left < heapSize)
            {
                comparison = string.Compare(controllers[left].Name, controllers[index].Name, true);
                // Ties on name go to the entry created later, so after sorting, equal names appear
                // in creation order.
                if (comparison > 0 || (comparison == 0 && controllers[left].TimeCreated > controllers[index].TimeCreated))
                {
                    largest = left;
                }
                else
                {
                    largest = index;
                }
            }
            else
            {
                largest = index;
            }

            if (right < heapSize)
            {
                comparison = string.Compare(controllers[right].Name, controllers[largest].Name, true);
                if (comparison > 0 || (comparison == 0 && controllers[right].TimeCreated > controllers[largest].TimeCreated))
                {
                    largest = right;
                }
            }

            // Recurses only after a swap, continuing the sift from the position the node moved to.
            if (largest != index)
            {
                macro = controllers[index];
                controllers[index] = controllers[largest];
                controllers[largest] = macro;
                this.HeapSortChildren(controllers, heapSize, largest);
            }
        }
        #endregion private
    }
}
