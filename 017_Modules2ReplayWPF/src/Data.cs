/*
 * Supplies data helpers for the replay UI: a marker attribute, an observable collection that keeps
 * a Modified flag, a holder for session format settings, and a binder that exposes a named
 * shortcut's state as typed properties. The collection subscribes to each item's PropertyChanged
 * when the item enters and unsubscribes when it leaves. While subscribed, any item change sets
 * Modified unless the changed property carries NonSerializedProperty. ShortcutBinder reads the
 * shortcut registry on every get and writes by triggering the shortcut. It raises PropertyChanged
 * when the shortcut reports a new value.
 */
using System;
using System.ComponentModel;
using System.Windows;
using Components.UI.Config;
using Components.UI.Controls.WPF;
using Components.UI.FileBrowsers.WPF;
using Components.UI.FileBrowsers;
using Components.UI.Shortcuts;
using Framework.Data;
using Framework.Display;
using ComponentsData = Framework.Data;
using Components.UI.WPF;
using Framework.Utilities;
using System.Xml.Serialization;
using System.Windows.Controls;
using Components.UI.WindowedControls.WPF;
using Components.UI.WindowedControls;
using Framework.UI;
using Components.UI.VideoControls.WPF;
using System.Reflection;
using System.Timers;
using Utilities.ProtocolBuffers;
using Framework.Communication.CLR;
using NLE_Interface;
using Framework.UI.Localization;
using Framework.Logging;

namespace Modules2.Replay.WPF
{
    /// <summary>
    /// Marks a property of a collection item whose changes do not set
    /// SerializableCollection.Modified; at most one per property.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple=false)]
    public class NonSerializedProperty : Attribute
    {
    }

    [Serializable]
    public class SerializableCollection<T> : ObservableCollectionEx<T> where T : INotifyPropertyChanged
    {
        /// <summary>
        /// Set to true on changes; nothing in the class ever sets it back to false, so callers
        /// reset it through the property.
        /// </summary>
        private bool m_Modified = false;

        #region Public Properties

        public bool Modified
        {
            get
            {
                return m_Modified;
            }
            set
            {
                m_Modified = value;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Each item is unsubscribed before base.ClearItems empties the list; afterwards the items
        /// could no longer be enumerated, and their handlers would stay attached.
        /// </summary>
        protected override void ClearItems()
        {
            foreach (T item in this)
            {
                ReleaseRef(item);
            }

            base.ClearItems();
        }

        /// <summary>
        /// Subscribes before inserting; a null item makes AddRef throw before anything is added.
        /// </summary>
        protected override void InsertItem(int index, T item)
        {
            AddRef(item);
            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            // Released before removal, while this[index] still refers to the outgoing item.
            ReleaseRef(this[index]);
            base.RemoveItem(index);
        }

        protected override void SetItem(int index, T item)
        {
            // Replacing an item with itself skips release and re-add, so it stays subscribed once;
            // base.SetItem still runs so the replace notification is raised.
            if (!object.ReferenceEquals(this[index], item))
            {
                if (this[index] != null)
                {
                    ReleaseRef(this[index]);
                }

                if (item != null)
                {
                    AddRef(item);
                }
            }

            base.SetItem(index, item);
        }

        /// <summary>
        /// Collection-level changes such as Count also set Modified, unless ObserverHelpers
        /// classifies them as a refresh.
        /// </summary>
        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (!ObserverHelpers.IsRefreshPropertyChange(e))
            {
                Modified = true;
            }

            base.OnPropertyChanged(e);
        }

        /// <summary>
        /// Sets Modified unless the named property on T has NonSerializedProperty. A null or empty
        /// PropertyName always sets it. The lookup uses typeof(T), not the sender's runtime type,
        /// so a property declared only on a derived class is not found and counts as a change. Any
        /// reflection exception is swallowed and also falls through to setting Modified. Example:
        /// "Name" without the attribute sets Modified; a marked property returns early.
        /// </summary>
        protected virtual void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(e.PropertyName))
                {
                    PropertyInfo info = typeof(T).GetProperty(e.PropertyName);

                    if (info != null && Attribute.IsDefined(info, typeof(NonSerializedProperty)))
                    {
                        return;
                    }
                }
            }
            catch
            {
            }

            Modified = true;
        }

        protected virtual void AddRef(T item)
        {
            // Removal in ReleaseRef uses a new delegate instance; this matches because delegate
            // removal compares target and method.
            item.PropertyChanged += new PropertyChangedEventHandler(OnItemPropertyChanged);
        }

        protected virtual void ReleaseRef(T item)
        {
            item.PropertyChanged -= new PropertyChangedEventHandler(OnItemPropertyChanged);
        }

        #endregion
    }

    /// <summary>
    /// Format of the editing session: frame rate as numerator and denominator plus the derived
    /// double, resolution, aspect ratio, interlacing and audio layout. Only the two default lengths
    /// can be changed after construction.
    /// </summary>
    public class SessionSettings
    {
        private int m_frame_rate_num;
        private int m_frame_rate_den;
        private double m_frame_rate;
        private int m_xres;
        private int m_yres;
        private double m_aspect_ratio;
        private bool m_b_interlaced;
        private int m_sample_rate;
        private int m_no_channels;
        private double m_default_length_stills;
        private double m_default_length_transitions;

        #region Public Properties

        public double FrameRate
        {
            get { return m_frame_rate; }
        }

        public int FrameRateNum
        {
            get { return m_frame_rate_num; }
        }

        public int FrameRateDen
        {
            get { return m_frame_rate_den; }
        }

        public int XRes
        {
            get { return m_xres; }
        }

        public int YRes
        {
            get { return m_yres; }
        }

        public double AspectRatio
        {
            get { return m_aspect_ratio; }
        }

        public bool Interlaced
        {
            get { return m_b_interlaced; }
        }

        public int SampleRate
        {
            get { return m_sample_rate; }
        }

        public int NoChannels
        {
            get { return m_no_channels; }
        }

        public double DefaultLengthStills
        {
            get { return m_default_length_stills; }
            set { m_default_length_stills = value; }
        }

        public double DefaultLengthTransitions
        {
            get { return m_default_length_transitions; }
            // Also writes the static PlayListItem.ms_default_transition_duration, so the last
            // value set on any instance becomes the shared transition default.
            set { m_default_length_transitions = PlayListItem.ms_default_transition_duration = value; }
        }

        public bool Feature_RecordThumbnails
        {
            get;
            private set;
        }

        #endregion

        public SessionSettings(int frame_rate_n, int frame_rate_d, int xres, int yres, double aspect_ratio, bool b_interlaced, int sample_rate, int no_channels, double default_length_stills, double default_length_transitions)
        {
            // A zero denominator becomes 1 to avoid dividing by zero, so 25/0 yields FrameRate 25;
            // 30000/1001 yields about 29.97.
            if (frame_rate_d == 0)
            {
                frame_rate_d = 1;
            }
            m_frame_rate_num = frame_rate_n;
            m_frame_rate_den = frame_rate_d;
            m_frame_rate = (double)frame_rate_n / (double)frame_rate_d;
            m_xres = xres;
            m_yres = yres;
            m_aspect_ratio = aspect_ratio;
            m_b_interlaced = b_interlaced;
            m_sample_rate = sample_rate;
            m_no_channels = no_channels;
            m_default_length_stills = default_length_stills;
            // Goes through the property so the static transition default is updated at
            // construction too.
            DefaultLengthTransitions = default_length_transitions;

            // Read once at construction; only the exact string "true" enables the feature.
            Feature_RecordThumbnails = FrameWork.Versions.CLR.Access.Setting("/features/record_thumbnails") == "true";
        }

    }

    /// <summary>
    /// Exposes one named shortcut's state to bindings as DoubleValue, IntValue or BoolValue, and
    /// raises PropertyChanged when that state changes.
    /// </summary>
    public class ShortcutBinder : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private string m_ShortcutName;
        private bool m_IsInDesignMode;

        public ShortcutBinder(string shortcutName)
        {
            m_ShortcutName = shortcutName;

            // Check if we are in design mode for VS.
            m_IsInDesignMode = DesignerProperties.GetIsInDesignMode(new DependencyObject());
            // In the designer, no subscription is made; getters return 0 or false and setters do
            // nothing.
            if (m_IsInDesignMode)
                return;

            // Registers OnShortcutChanged so that state changes made elsewhere reach bound
            // controls.
            Shortcuts.GetShortcuts().AttachToStateChange(m_ShortcutName, OnShortcutChanged);
        }

        #region Getter / Setter
        public double DoubleValue
        {
            get
            {
                if (m_IsInDesignMode)
                    return 0;
                object value = Shortcuts.GetShortcuts().GetState(m_ShortcutName);
                // Unboxing needs the state to be a boxed double exactly; a boxed int throws
                // InvalidCastException and null throws NullReferenceException. The other getters
                // have the same rule for their types.
                return (double)value;
            }
            set
            {
                UpdateValue(value, "DoubleValue");
            }
        }

        public int IntValue
        {
            get
            {
                if (m_IsInDesignMode)
                    return 0;
                object value = Shortcuts.GetShortcuts().GetState(m_ShortcutName);
                return (int)value;
            }
            set
            {
                UpdateValue(value, "IntValue");
            }
        }

        public bool BoolValue
        {
            get
            {
                if (m_IsInDesignMode)
                    return false;
                object value = Shortcuts.GetShortcuts().GetState(m_ShortcutName);
                return (bool)value;
            }
            set
            {
                UpdateValue(value, "BoolValue");
            }
        }
        #endregion

        private void UpdateValue(object value, string propertyName)
        {
            if (m_IsInDesignMode)
                return;

            // The value is sent by triggering the shortcut; the notification then makes bindings
            // re-read the registry, so they show whatever state the shortcut holds afterwards.
            ShortcutEventArgs args = new ShortcutEventArgs();
            args.Value = value;
            Shortcuts.GetShortcuts().TriggerShortcut(m_ShortcutName, args);
            NotifyPropertyChanged(propertyName);
        }

        private void OnShortcutChanged(object sender, FeedbackEventArgs e)
        {
            if (e == null || e.Value == null)
                return;

            // Exact type match chooses which property to announce: a value of 5 notifies only
            // IntValue, and values of other types raise nothing.
            Type t = e.Value.GetType();

            if (t == typeof(int))
            {
                NotifyPropertyChanged("IntValue");
            }
            else if (t == typeof(double))
            {
                NotifyPropertyChanged("DoubleValue");
            }
            else if (t == typeof(bool))
            {
                NotifyPropertyChanged("BoolValue");
            }
        }

        private void NotifyPropertyChanged(string property)
        {
            if (this.PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(property));
        }
    }
}
