/*
 * Holds one account's publishing choices and progress as bindable state: the site it targets, the
 * render preset and preset group chosen for it, the kind of media it handles, and where its files
 * go. Most properties read and write their backing field under a lock on SyncContext. They raise a
 * change notification afterwards only when the value changed or ForceNotifications is set. Some
 * setters cascade: setting SiteID looks up and assigns Site, setting a non-null preset group
 * refills SelectionGroup and picks its first preset, and MediaType and SelectedMediaType keep each
 * other in step. State drives HasError and IsComplete.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace Framework.Publishing.Descriptors
{
    /// <summary>
    /// BaseNotifier supplies the SyncContext, ForceNotifications and NotifyPropertyChanged members
    /// that every locked property below uses. SiteChanged is the virtual hook a subclass can
    /// override to react to a new Site.
    /// </summary>
    public class AccountInfo : BaseNotifier
    {
        #region Private Members

        private Guid _ID;
        private Guid _SiteID;
        private bool _IsSelected;
        private bool _IsComplete;
        private bool _CanSetMediaType;
        private bool _HasError;

        private string _PresetName;
        private string _ProcessedLocation;
        private string _RemoteMediaLocation;

        private string _SelectedMediaType;
        private string _WatermarkLocation;

        protected bool IgnorePresetGroupSelectionChanges;

        private Site _Site;

        private RenderPreset _SelectedEncoding;
        private RenderPresetGroup _SelectedEncodingGroup;
        private double _Progress;
        private ObservableCollection<string> _MediaTypes;

        private ProcessingState _State;
        private MediaType _MediaType;

        #endregion

        #region Public Properties

        /// <summary>
        /// The old value is read through the getter before the write, and the notification is
        /// raised after the lock is released, so handlers run outside it. The other locked
        /// properties repeat this same sequence.
        /// </summary>
        public Guid ID
        {
            get
            {
                var id = Guid.Empty;

                lock (SyncContext)
                {
                    id = _ID;
                }

                return id;
            }
            set
            {
                var old = ID;

                lock (SyncContext)
                {
                    _ID = value;
                }

                if (ForceNotifications || ID != old)
                {
                    NotifyPropertyChanged("ID");
                }
            }
        }

        public Guid SiteID
        {
            get
            {
                var id = Guid.Empty;

                lock (SyncContext)
                {
                    id = _SiteID;
                }

                return id;
            }
            set
            {
                var old = SiteID;

                lock (SyncContext)
                {
                    _SiteID = value;
                }

                if (ForceNotifications || SiteID != old)
                {
                    NotifyPropertyChanged("SiteID");
                }

                // Runs on every assignment, even when the ID is unchanged, so Site is looked up
                // again and SiteChanged fires each time. The SiteID notification is raised before
                // Site is replaced.
                Site = SiteManager.Find(value);
            }
        }

        public Site Site
        {
            get
            {
                Site site = null;
                lock (SyncContext)
                {
                    site = _Site;
                }
                return site;
            }
            set
            {
                var old = Site;

                lock (SyncContext)
                {
                    _Site = value;
                }

                if (ForceNotifications || Site != old)
                {
                    NotifyPropertyChanged("Site");
                }

                // Called after every assignment whether or not the reference changed, so an
                // override can be invoked twice with the same Site.
                SiteChanged();
            }
        }

        /// <summary>
        /// Plain auto-property with no lock and no change notification, so bindings are not told
        /// when it changes.
        /// </summary>
        public bool IsReadOnly { get; set; }
        
        public string PresetName
        {
            get
            {
                var tag = string.Empty;

                lock (SyncContext)
                {
                    tag = _PresetName;
                }

                return tag;
            }
            set
            {
                var tag = PresetName;

                lock (SyncContext)
                {
                    _PresetName = value;
                }

                if (ForceNotifications || PresetName != tag)
                {
                    NotifyPropertyChanged("PresetName");
                }
            }
        }

        public string RemoteMediaLocation
        {
            get
            {
                var tag = string.Empty;

                lock (SyncContext)
                {
                    tag = _RemoteMediaLocation;
                }

                return tag;
            }
            set
            {
                var tag = RemoteMediaLocation;

                lock (SyncContext)
                {
                    _RemoteMediaLocation = value;
                }

                if (ForceNotifications || RemoteMediaLocation != tag)
                {
                    NotifyPropertyChanged("RemoteMediaLocation");
                }
            }
        }

        /// <summary>
        /// Unlike the properties around it, this one takes no lock and raises no notification.
        /// </summary>
        public string ProcessedLocation
        {
            get
            {
                return _ProcessedLocation;
            }
            set
            {
                _ProcessedLocation = value;
            }
        }

        public string WatermarkLocation
        {
            get
            {
                var tag = string.Empty;

                lock (SyncContext)
                {
                    tag = _WatermarkLocation;
                }

                return tag;
            }
            set
            {
                var tag = WatermarkLocation;

                lock (SyncContext)
                {
                    _WatermarkLocation = value;
                }

                if (ForceNotifications || WatermarkLocation != tag)
                {
                    NotifyPropertyChanged("WatermarkLocation");
                }
            }
        }

        public bool IsSelected
        {
            get
            {
                var tag = false;

                lock (SyncContext)
                {
                    tag = _IsSelected;
                }

                return tag;
            }
            set
            {
                var tag = IsSelected;

                lock (SyncContext)
                {
                    _IsSelected = value;
                }

                if (ForceNotifications || IsSelected != tag)
                {
                    NotifyPropertyChanged("IsSelected");
                }
            }
        }

        public bool IsComplete
        {
            get
            {
                var tag = false;

                lock (SyncContext)
                {
                    tag = _IsComplete;
                }

                return tag;
            }
            set
            {
                var tag = IsComplete;

                lock (SyncContext)
                {
                    _IsComplete = value;
                }

                if (ForceNotifications || IsComplete != tag)
                {
                    NotifyPropertyChanged("IsComplete");
                }
            }
        }

        public bool HasError
        {
            get
            {
                var tag = false;

                lock (SyncContext)
                {
                    tag = _HasError;
                }

                return tag;
            }
            set
            {
                var tag = HasError;

                lock (SyncContext)
                {
                    _HasError = value;
                }

                if (ForceNotifications || HasError != tag)
                {
                    NotifyPropertyChanged("HasError");
                }
            }
        }

        public bool CanSetMediaType
        {
            get
            {
                var tag = false;

                lock (SyncContext)
                {
                    tag = _CanSetMediaType;
                }

                return tag;
            }
            set
            {
                var tag = CanSetMediaType;

                lock (SyncContext)
                {
                    _CanSetMediaType = value;
                }

                if (ForceNotifications || CanSetMediaType != tag)
                {
                    NotifyPropertyChanged("CanSetMediaType");
                }
            }
        }

        public double Progress
        {
            get
            {
                var tag = 0.0;

                lock (SyncContext)
                {
                    tag = _Progress;
                }

                return tag;
            }
            set
            {
                var tag = Progress;

                lock (SyncContext)
                {
                    _Progress = value;
                }

                if (ForceNotifications || Progress != tag)
                {
                    NotifyPropertyChanged("Progress");
                }
            }
        }

        /// <summary>
        /// Computed from CanSetMediaType and SelectedMediaType. The setter stores nothing and only
        /// raises the notification. No media type given yet reads as false.
        /// </summary>
        public bool ClipsMediaTypeSelected
        {
            // Example: with CanSetMediaType true, both "Both Clips and Stills" and "Clips" contain
            // "clip" once lowered and read true, while "Stills" reads false. With CanSetMediaType
            // false, every value reads false.
            get { return CanSetMediaType && SelectedMediaType != null && SelectedMediaType.ToLower().Contains("clip"); }
            // Assigning any value here only prompts bindings to re-read the computed getter.
            set { NotifyPropertyChanged("ClipsMediaTypeSelected"); }
        }

        public MediaType MediaType
        {
            get
            {
                var tag = MediaType.Both;

                lock (SyncContext)
                {
                    tag = _MediaType;
                }

                return tag;
            }
            set
            {
                var tag = MediaType;

                lock (SyncContext)
                {
                    _MediaType = value;
                }

                if (ForceNotifications || MediaType != tag)
                {
                    NotifyPropertyChanged("MediaType");
                }

                // Maps the enum back to a display string from MediaTypes: Both becomes "Both Clips
                // and Stills" and any other value becomes its member name, so MediaType.Clips
                // gives "Clips". That assignment re-parses the string into _MediaType, which lands
                // on the same value.
                SelectedMediaType = MediaType != MediaType.Both ? Enum.GetName(typeof(MediaType), MediaType) : "Both Clips and Stills";
            }
        }

        public RenderPreset SelectedEncoding
        {
            get
            {
                RenderPreset group = null;
                lock (SyncContext)
                {
                    group = _SelectedEncoding;
                }
                return group;
            }
            set
            {
                var old = SelectedEncoding;
                lock (SyncContext)
                {
                    _SelectedEncoding = value;
                }

                if (ForceNotifications || SelectedEncoding != old)
                {
                    NotifyPropertyChanged("SelectedEncoding");
                }
            }
        }

        public RenderPresetGroup SelectedEncodingGroup
        {
            get
            {
                RenderPresetGroup group = null;
                lock (SyncContext)
                {
                    group = _SelectedEncodingGroup;
                }
                return group;
            }
            set
            {
                RenderPresetGroup old = SelectedEncodingGroup;
                lock (SyncContext)
                {
                    _SelectedEncodingGroup = value;
                }

                if (ForceNotifications || SelectedEncodingGroup != old)
                {
                    NotifyPropertyChanged("SelectedEncodingGroup");
                    // Changing to a non-null group rebuilds SelectionGroup and selects its first
                    // preset, so any earlier SelectedEncoding is replaced.
                    if (SelectedEncodingGroup != null)
                    {
                        SelectPresetGroup(SelectedEncodingGroup);
                    }
                }
            }
        }

        /// <summary>
        /// Created once in the constructor and never replaced. SelectPresetGroup clears and refills
        /// it in place, so views bound to this collection see the change.
        /// </summary>
        public ObservableCollection<RenderPreset> SelectionGroup { get; private set; }

        public ObservableCollection<RenderPresetGroup> EncodingGroup
        {
            // Every instance returns the same shared collection from PublishingServices rather
            // than a copy.
            get { return PublishingServices.RenderPresets; }
        }

        public string SelectedMediaType
        {
            get
            {
                var tag = string.Empty;

                lock (SyncContext)
                {
                    tag = _SelectedMediaType;
                }

                return tag;
            }
            set
            {
                var tag = SelectedMediaType;

                lock (SyncContext)
                {
                    _SelectedMediaType = value;
                }

                if (ForceNotifications || SelectedMediaType != tag)
                {
                    // Writes _MediaType directly instead of through MediaType, because that setter
                    // would assign SelectedMediaType again. As a result, this path raises no
                    // MediaType notification.
                    if (SelectedMediaType == "Both Clips and Stills")
                    {
                        _MediaType = MediaType.Both;
                    }
                    else
                    {
                        // Enum.TryParse is case-sensitive here, so "Clips" gives MediaType.Clips
                        // while "clips" or null fails. On failure the out field is set to the
                        // enum's default zero value.
                        Enum.TryParse(SelectedMediaType, out _MediaType);
                    }

                    NotifyPropertyChanged("SelectedMediaType");
                    // ClipsMediaTypeSelected is computed from this string, so it is re-announced
                    // together with it.
                    NotifyPropertyChanged("ClipsMediaTypeSelected");
                }
            }
        }

        public ObservableCollection<string> MediaTypes
        {
            get
            {
                // Built lazily on first read. The strings match what the MediaType setter
                // produces, so a bound list can show the current choice.
                if (_MediaTypes == null)
                {
                    _MediaTypes = new ObservableCollection<string>()
                    {
                        "Both Clips and Stills",
                        "Clips",
                        "Stills"
                    };
                }

                return _MediaTypes;
            }
        }

        public ProcessingState State
        {
            get
            {
                var tag = ProcessingState.Waiting;

                lock (SyncContext)
                {
                    tag = _State;
                }

                return tag;
            }
            set
            {
                var tag = State;

                lock (SyncContext)
                {
                    _State = value;
                }

                if (ForceNotifications || State != tag)
                {
                    NotifyPropertyChanged("State");

                    // HasError and IsComplete are derived here and refreshed only when State
                    // changes or notifications are forced. Example: Failed gives HasError true and
                    // IsComplete false, and a later Complete flips both.
                    HasError = State == ProcessingState.Failed;
                    IsComplete = State == ProcessingState.Complete;
                }
            }
        }

        #endregion

        #region Constructor & Overrides

        public AccountInfo()
        {
            // These go through the properties, so each raises a notification if it differs from
            // the field default. For example, PresetName moves from null to empty. SelectionGroup
            // must exist before any SelectedEncodingGroup assignment fills it.
            IsSelected = false;
            PresetName = string.Empty;

            SelectionGroup = new ObservableCollection<RenderPreset>();
        }

        public void SelectPresetGroup(RenderPresetGroup name)
        {
            // Matches by Name against the shared EncodingGroup, so the presets copied come from
            // the registered group with that name, not necessarily from the instance passed in. A
            // null argument throws on name.Name.
            var i = EncodingGroup.Where(item => item.Name == name.Name).FirstOrDefault();

            // Cleared before the match is checked, so an unknown name or an empty group leaves
            // SelectionGroup empty while SelectedEncoding keeps its previous preset.
            SelectionGroup.Clear();

            if (i != null && i.Collection.Count > 0)
            {
                foreach (var item in i.Collection)
                {
                    SelectionGroup.Add(item);
                }

                // The group's first preset becomes the selection, raising SelectedEncoding's
                // notification if it differs.
                SelectedEncoding = SelectionGroup[0];
            }
        }

        #endregion

        #region Virtual Methods

        /// <summary>
        /// Empty by default and invoked by the Site setter after each assignment.
        /// </summary>
        protected virtual void SiteChanged() { }

        #endregion
    }
}
