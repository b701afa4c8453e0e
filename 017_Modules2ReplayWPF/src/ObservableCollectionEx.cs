/*
 * An ObservableCollection that treats a property change with null arguments or an empty name as a
 * refresh request. It answers with one named change for each public property marked Refreshable,
 * and passes other names to the base unchanged. It also adds overloads for raising changes by
 * name.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Reflection;
using System.Collections.ObjectModel;

namespace Modules2.Replay.WPF
{
    [Serializable]
    public class ObservableCollectionEx<T> : ObservableCollection<T>
    {
        /// <summary>
        /// Raises the PropertyChanged event (per <see cref="INotifyPropertyChanged" />) for each property that uses the Refreshable attribute
        /// </summary>
        protected void RefreshProperties()
        {
            // Reads the runtime type, so Refreshable properties declared by subclasses are
            // included.
            var q = from p in this.GetType().GetProperties()
                    where Attribute.IsDefined(p, typeof(Refreshable))
                    select p.Name;

            var props = q.ToArray();
            OnPropertyChanged(props);
        }

        #region Overridable Methods

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // Names produced by RefreshProperties are never empty, so the refresh does not
            // recurse.
            if (ObserverHelpers.IsRefreshPropertyChange(e))
            {
                this.RefreshProperties();
                return;
            }
            
            base.OnPropertyChanged(e);
        }
        
        protected void OnPropertyChanged(string propertyName)
        {
            this.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        protected void OnPropertyChanged(params string[] propertyNames)
        {
            if (propertyNames == null || propertyNames.Length == 0)
                return;

            foreach (var propertyName in propertyNames)
                OnPropertyChanged(propertyName);
        }

        #endregion
    }
    
    /// <summary>
    /// A marker with no data, allowed once per property, naming it for re-announcement on a
    /// refresh.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class Refreshable : Attribute
    {
        public Refreshable()
        {
        }
    }
}
