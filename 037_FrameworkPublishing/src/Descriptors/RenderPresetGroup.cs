/*
 * Names a group of render presets, records whether the group supports clips and stills, and owns
 * an observable list of RenderPreset items that bound views can follow. Name and the two flags use
 * the same locked, notifying property pattern as RenderPreset.
 */
using System.Collections.ObjectModel;

namespace Framework.Publishing.Descriptors
{
	public sealed class RenderPresetGroup: BaseNotifier
	{
        #region Properties

        /// <summary>
        /// Backing fields, read and written only under lock (SyncContext) by their properties.
        /// </summary>
        private string _Name = null;
        private bool _SupportsClips = false;
        private bool _SupportsStills = false;

        public string Name
        {
            get
            {
                string name = string.Empty;

                lock (SyncContext)
                {
                    name = _Name;
                }

                return name;
            }
            // Notifies only when the value changes, unless ForceNotifications is set; the old
            // value is read through the getter before the lock is taken.
            set
            {
                string existingValue = this.Name;

                lock (SyncContext)
                {
                    _Name = value;
                }

                if ((ForceNotifications == true) || (this.Name != existingValue))
                {
                    this.NotifyPropertyChanged("Name");
                }
            }
        }

        public bool SupportsClips
        {
            get
            {
                bool supportsClips = false;

                lock (SyncContext)
                {
                    supportsClips = _SupportsClips;
                }

                return supportsClips;
            }
            set
            {
                bool existingValue = this.SupportsClips;

                lock (SyncContext)
                {
                    _SupportsClips = value;
                }

                if ((ForceNotifications == true) || (this.SupportsClips != existingValue))
                {
                    this.NotifyPropertyChanged("SupportsClips");
                }
            }
        }

        public bool SupportsStills
        {
            get
            {
                bool supportsStills = false;

                lock (SyncContext)
                {
                    supportsStills = _SupportsStills;
                }

                return supportsStills;
            }
            set
            {
                bool existingValue = this.SupportsStills;

                lock (SyncContext)
                {
                    _SupportsStills = value;
                }

                if ((ForceNotifications == true) || (this.SupportsStills != existingValue))
                {
                    this.NotifyPropertyChanged("SupportsStills");
                }
            }
        }

        /// <summary>
        /// Assigned once in the constructor; the list itself is not guarded by SyncContext, so
        /// adding or removing presets is outside that lock.
        /// </summary>
        public ObservableCollection<RenderPreset> Collection { get; private set; }

        #endregion

        /// <summary>
        /// A new group claims both clip and still support and starts with an empty collection;
        /// omitting the name leaves it "".
        /// </summary>
        public RenderPresetGroup(string name = "")
        {
            Name = name;
            SupportsClips = true;
            SupportsStills = true;
            Collection = new ObservableCollection<RenderPreset>();
        }
    }
}
