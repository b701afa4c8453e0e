/*
 * Keeps a set of objects in step. When one tracked item raises a change for a public writable
 * property, the new value is read from it and written to every other tracked item through
 * reflection. A flag drops the change events those writes cause, so one edit does not bounce
 * between items.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Reflection;
using System.Collections.Generic;

namespace Modules2.Replay.WPF
{
    public class ObservableObjectListMirror<T> where T : INotifyPropertyChanged
    {
        // Fields
        private bool m_IsChanging;
        private List<T> m_Items = new List<T>();

        public void Add( T item )
        {
            // Null items and items already tracked (compared with Equals) are skipped, so each
            // item is subscribed once.
            if ( item == null || m_Items.Contains( item ) )
                return;

            item.PropertyChanged += OnItemPropertyChanged;
            m_Items.Add( item );
        }

        public void Add( IEnumerable<T> items )
        {
            if ( items == null )
                return;

            foreach ( T item in items )
                Add( item );
        }

        public void Remove( T item )
        {
            int index = m_Items.IndexOf( item );
            if ( index < 0 )
                return;

            m_Items[index].PropertyChanged -= OnItemPropertyChanged;
            m_Items.RemoveAt( index );
        }

        // Event Handlers
        void OnItemPropertyChanged( object sender, PropertyChangedEventArgs e )
        {
            if ( m_IsChanging )
                return;

            if ( e.PropertyName == null )
                return;

            // Looked up on T rather than on the sender's runtime type, so properties that only
            // subclasses declare are not copied; unknown and read-only names are ignored.
            PropertyInfo pi = typeof( T ).GetProperty( e.PropertyName, BindingFlags.Public | BindingFlags.Instance );
            if ( pi == null || !pi.CanWrite )
                return;

            object value = pi.GetValue( sender, null );
            // Set only around the writes, and cleared in finally even if a setter throws.
            m_IsChanging = true;

            try
            {
                foreach ( T item in m_Items )
                {
                    if ( sender != ((object) item) )
                        pi.SetValue( item, value, null );
                }
            }
            finally
            {
                m_IsChanging = false;
            }
        }
    }
}
