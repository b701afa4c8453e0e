/*
 * Base for models that raise PropertyChanged, with the same refresh rule as
 * ObservableCollectionEx. A change with null arguments or an empty name becomes one named change
 * per public Refreshable property. The event is kept out of serialization.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Reflection;

namespace Modules2.Replay.WPF
{
    [Serializable]
    public abstract class ObservableObject : INotifyPropertyChanged
    {
        /// <summary>
        /// The field target marks the event's backing field, so serializing a model does not try to
        /// serialize its subscribers.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the PropertyChanged event (per <see cref="INotifyPropertyChanged" />) for each property that uses the Refreshable attribute
        /// </summary>
        protected void RefreshProperties()
        {
            var q = from p in this.GetType().GetProperties()
                    where Attribute.IsDefined(p, typeof(Refreshable))
                    select p.Name;

            var props = q.ToArray();
            OnPropertyChanged(props);
        }

        #region Overridable Methods

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // The empty-name change itself is never forwarded by this method; listeners receive
            // the individual names instead.
            if ( ObserverHelpers.IsRefreshPropertyChange(e) )
            {
                this.RefreshProperties();
                return;
            }

            if ( PropertyChanged != null )
                PropertyChanged( this, e );
        }

        protected void OnPropertyChanged(string propertyName)
        {
            this.OnPropertyChanged(new PropertyChangedEventArgs( propertyName ));
        }

        protected void OnPropertyChanged(params string[] propertyNames)
        {
            // An empty array loops zero times and raises nothing.
            if ( propertyNames == null )
                return;

            foreach (var propertyName in propertyNames)
                OnPropertyChanged(propertyName);
        }

        #endregion
    }
}
