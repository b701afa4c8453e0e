/*
 * Defines a row-holding state object and a WPF record source whose properties raise change
 * notifications for bindings. RecordSource keeps Title as a dependency property and copies it into
 * a private field through the property-changed callback, so the explicit IRecordSource.Title reads
 * the last value without going through GetValue. AllowsSettingLocation is derived from IsRemote
 * and AllowsSettingRemoteLocation, so the setter of either one raises its notification too. A
 * shared Empty instance stands for no source, and IsEmpty treats null the same way.
 */
using Components.UI.Record.Rendering;
using Components.UI.Switcher;
using System;
using System.ComponentModel;
using System.Windows;

namespace Components.UI.Record.Interfaces
{
    public class SourceState : INotifyPropertyChanged
    {
        private IRecordRow _row;

        public IRecordRow Row
        {
            get { return _row; }
            set
            {
                // Compares by reference, so assigning the same row again returns early and raises
                // no PropertyChanged.
                if (_row == value)
                {
                    return;
                }

                _row = value;
                if (PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("Row"));
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }

    public class RecordSource : DependencyObject, IRecordSource, INotifyPropertyChanged
    {
        private object _tag;
        private string _title;

        public String Title
        {
            get { return (String)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        /// <summary>
        /// Returns the copy kept by TitleChanged; until Title is first set, this is null even
        /// though the dependency property's default is String.Empty.
        /// </summary>
        String IRecordSource.Title
        {
            get { return this._title; }
        }

        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(String), typeof(RecordSource),
            new PropertyMetadata(String.Empty, TitleChanged));

        public Object Tag
        {
            get { return this._tag; }
            set
            {
                if (this._tag == value)
                {
                    return;
                }
                this._tag = value;
                this.NotifyPropertyChanged("Tag");
            }
        }

        /// <summary>
        /// Runs after each change of TitleProperty. The cast relies on sender being a RecordSource,
        /// which holds because the property is registered on that type.
        /// </summary>
        static void TitleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            (sender as RecordSource)._title = (sender as RecordSource).Title;
        }

        /// <summary>
        /// The base returns null; derived types can override it.
        /// </summary>
        public virtual String Name
        {
            get { return null; }
        }

        private bool _canRecord = true;

        public virtual bool CanRecord
        {
            get { return _canRecord; }
            set
            {
                if (value == _canRecord)
                {
                    return;
                }
                _canRecord = value;
                this.NotifyPropertyChanged("CanRecord");
            }
        }

        private bool _isRemote;

        public virtual bool IsRemote
        {
            get { return this._isRemote; }
            set
            {
                if (value == _isRemote)
                {
                    return;
                }
                _isRemote = value;
                this.NotifyPropertyChanged("IsRemote");
                // AllowsSettingLocation reads IsRemote, so bindings on it must be told to refresh
                // as well.
                this.NotifyPropertyChanged("AllowsSettingLocation");
            }
        }
        private bool _AllowsSettingRemoteLocation;

        public bool AllowsSettingLocation
        {
            // A local source always allows it; a remote one only when AllowsSettingRemoteLocation
            // is set. For example, IsRemote true with AllowsSettingRemoteLocation false gives
            // false.
            get { return this.IsRemote == false || this.AllowsSettingRemoteLocation == true; }
        }

        public bool AllowsSettingRemoteLocation
        {
            get { return this._AllowsSettingRemoteLocation; }
            set
            {
                if (_AllowsSettingRemoteLocation == value)
                {
                    return;
                }

                _AllowsSettingRemoteLocation = value;
                NotifyPropertyChanged("AllowsSettingLocation");
                NotifyPropertyChanged("AllowsSettingRemoteLocation");
            }
        }

        public SourceState State
        {
            get;
            // Only this assembly can assign State, and assigning it raises no PropertyChanged.
            internal set;
        }

        /// <summary>
        /// Built once and shared; IsEmpty compares against it by reference, so a different blank
        /// RecordSource does not count as empty.
        /// </summary>
        private static IRecordSource _empty = new RecordSource();

        public static IRecordSource Empty
        {
            get { return RecordSource._empty; }
        }


        public static bool IsEmpty(IRecordSource source)
        {
            return source == null || source == RecordSource.Empty;
        }

        /// <summary>
        /// With no subscribers this does nothing.
        /// </summary>
        protected void NotifyPropertyChanged(string prop)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}
