/*
 * Holds the lock-guarded state of a macro element: its name, flags, play speed, identifier, type
 * and a list of shortcut commands. Each setter reads the old value through its getter and writes
 * the field inside SyncObject. It then reads the value back outside the lock and raises a
 * property-change notification only on a real change or when ForceNotification is set. The
 * constructor sets its defaults through these same setters, so some notifications fire while the
 * object is still being built.
 */
using System.Collections.ObjectModel;
using System.Windows.Threading;
using System;

namespace Components.UI.Macros
{
    public abstract class Element : BaseNotifier
    {
        #region Fields (9) 

        private string _Name;
        private double _Playspeed;
        private bool _IsDisabled;
        private bool _IsFavorite;
        private bool _IsLooped;
        private bool _IsReadOnly;
        private bool _IsAddon;
        private Guid _Identifier;
        private ElementType _Type;

        #endregion Fields 

        #region Properties (11) 

        /// <summary>
        /// Virtual, and the base constructor calls this setter, so a derived override runs before
        /// the derived constructor body has run.
        /// </summary>
        public virtual string Name
        {
            get
            {
                string name = string.Empty;

                lock (SyncObject)
                {
                    name = _Name;
                }

                return name;
            }
            set
            {
                // The old value is read through the getter, and the notification below runs after
                // the lock is released, so listeners are called without SyncObject held.
                string name = Name;

                lock (SyncObject)
                {
                    _Name = value;
                }

                // The test uses the value read back through the getter, not value itself. Setting
                // Name from "a" to "a" raises nothing unless ForceNotification is true.
                if (ForceNotification || Name != name)
                    NotifyPropertyChanged("Name");
            }
        }

        public virtual bool IsDisabled
        {
            get
            {
                bool state = false;

                lock (SyncObject)
                {
                    state = _IsDisabled;
                }

                return state;
            }
            set
            {
                bool state = IsDisabled;

                lock (SyncObject)
                {
                    _IsDisabled = value;
                }

                if (ForceNotification || IsDisabled != state)
                    NotifyPropertyChanged("IsDisabled");
            }
        }

        public bool IsFavorite
        {
            get
            {
                bool state = false;

                lock (SyncObject)
                {
                    state = _IsFavorite;
                }

                return state;
            }
            set
            {
                bool state = IsFavorite;

                lock (SyncObject)
                {
                    _IsFavorite = value;
                }

                if (ForceNotification || IsFavorite != state)
                    NotifyPropertyChanged("IsFavorite");
            }
        }

        public bool IsLooped
        {
            get
            {
                bool state = false;

                lock (SyncObject)
                {
                    state = _IsLooped;
                }

                return state;
            }
            set
            {
                bool state = IsLooped;

                lock (SyncObject)
                {
                    _IsLooped = value;
                }

                if (ForceNotification || IsLooped != state)
                    NotifyPropertyChanged("IsLooped");
            }
        }

        public bool IsReadOnly
        {
            get
            {
                bool state = false;

                lock (SyncObject)
                {
                    state = _IsReadOnly;
                }

                return state;
            }
            set
            {
                bool state = IsReadOnly;

                lock (SyncObject)
                {
                    _IsReadOnly = value;
                }

                if (ForceNotification || IsReadOnly != state)
                    NotifyPropertyChanged("IsReadOnly");
            }
        }

        public bool IsAddOn
        {
            get
            {
                bool state = false;

                lock (SyncObject)
                {
                    state = _IsAddon;
                }

                return state;
            }
            set
            {
                bool state = IsAddOn;

                lock (SyncObject)
                {
                    _IsAddon = value;
                }

                if (ForceNotification || IsAddOn != state)
                    NotifyPropertyChanged("IsAddOn");
            }
        }

        public double Playspeed
        {
            get
            {
                double value = double.NaN;

                lock (SyncObject)
                {
                    value = _Playspeed;
                }

                return value;
            }
            set
            {
                double state = Playspeed;

                lock (SyncObject)
                {
                    _Playspeed = value;
                }

                // NaN never equals anything, itself included. Assigning NaN, as the constructor
                // does, therefore notifies every time, even when Playspeed is already NaN.
                if (ForceNotification || Playspeed != state)
                    NotifyPropertyChanged("Playspeed");
            }
        }

        public Guid Identifier
        {
            get
            {
                Guid guid;
                guid = new Guid();

                lock (SyncObject)
                {
                    guid = _Identifier;
                }

                return guid;
            }
            // Only code in the same assembly can call this setter; subclasses reach it through
            // SetIndentifier.
            internal set
            {
                Guid guid = Identifier;

                lock (SyncObject)
                {
                    _Identifier = value;
                }

                if (ForceNotification || Identifier != guid)
                    NotifyPropertyChanged("Identifier");
            }
        }

        public ElementType Type
        {
            get
            {
                // The constructor never assigns Type, so _Type keeps its default value until this
                // setter is called.
                ElementType type = ElementType.SystemFolder;

                lock (SyncObject)
                {
                    type = _Type;
                }

                return type;
            }
            set
            {
                ElementType type = Type;

                lock (SyncObject)
                {
                    _Type = value;
                }

                if (ForceNotification || Type != type)
                    NotifyPropertyChanged("Type");
            }
        }

        /// <summary>
        /// Created once in the constructor and never replaced; callers change its contents, not the
        /// reference.
        /// </summary>
        public ObservableCollection<ShortcutEntry> Commands { get; private set; }

        /// <summary>
        /// Returns the UIDispatcher kept by BaseNotifier, for callers that must move work onto the
        /// UI thread.
        /// </summary>
        public Dispatcher Dispatcher
        {
            get { return UIDispatcher; }
        }

        #endregion Properties 

        #region Constructors (1) 

        /// <summary>
        /// Each default goes through the public setters, so each one that differs from the field's
        /// zero value raises a notification. Name goes from null to empty and Playspeed from 0 to
        /// NaN, while the false flags stay silent unless ForceNotification is set.
        /// </summary>
        protected Element(Guid identifier)
        {
            Name = string.Empty;
            IsDisabled = false;
            IsFavorite = false;
            IsLooped = false;
            IsReadOnly = false;
            Playspeed = double.NaN;
            Identifier = identifier;
            Commands = new ObservableCollection<ShortcutEntry>();
        }

        #endregion Constructors 

        #region Methods (1) 

        // Protected Methods (1)

        protected virtual void SetIndentifier(Guid identifier)
        {
            // Goes through the internal setter, so a subclass gets the same lock and change
            // notification.
            Identifier = identifier;
        }

        #endregion Methods 
    }
}
