/*
 * Implements INotifyPropertyChanged and delivers PropertyChanged on the Dispatcher of the thread
 * that constructed the object. A custom add/remove records each handler in Handlers under
 * SyncContext, so a delegate is subscribed at most once and can be detached in bulk.
 * NotifyPropertyChanged calls handlers directly when already on that dispatcher's thread and
 * queues them with BeginInvoke otherwise. IgnoreNotifications suppresses raising.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows.Threading;

namespace Framework.Publishing
{
    public abstract class BaseNotifier : INotifyPropertyChanged
    {
        /// <summary>
        /// Captured in the constructor, so objects must be created on the thread whose dispatcher
        /// should receive notifications.
        /// </summary>
        public Dispatcher Dispatcher { get; private set; }
        public object SyncContext { get; set; }
        public bool IgnoreNotifications { get; set; }
        public bool RemoveHandlers { get; set; }
        public bool ForceNotifications { get; set; }

        /// <summary>
        /// Mirrors the invocation list of _PropertyChanged. The add and remove accessors keep the
        /// two in step under SyncContext.
        /// </summary>
        private List<PropertyChangedEventHandler> Handlers;

        protected BaseNotifier()
        {
            SyncContext = new object();
            Dispatcher = Dispatcher.CurrentDispatcher;
            RemoveHandlers = false;
            ForceNotifications = false;
            Handlers = new List<PropertyChangedEventHandler>();
        }

        protected virtual void NotifyPropertyChanged(string propertyName)
        {
            if (_PropertyChanged != null && !IgnoreNotifications)
            {
                // Null or empty names are dropped, not sent on as a whole-object change.
                if (!string.IsNullOrEmpty(propertyName))
                {
                    PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                    if (Dispatcher.CheckAccess())
                        _PropertyChanged(this, e);
                    else
                        Dispatcher.BeginInvoke(_PropertyChanged, this, e);
                }
            }
        }

        public virtual void RemoveNotificationHandlers()
        {
            // Does nothing unless RemoveHandlers is true. The finalizer sets it before calling.
            if (RemoveHandlers)
            {
                lock (SyncContext)
                {
                    foreach (PropertyChangedEventHandler handler in Handlers)
                        PropertyChanged -= handler;
                    Handlers.Clear();
                }
            }
        }

        ~BaseNotifier()
        {
            RemoveHandlers = true;
            RemoveNotificationHandlers();
        }

        private PropertyChangedEventHandler _PropertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                lock (SyncContext)
                {
                    // Subscribing the same delegate twice still gives a single call per
                    // notification.
                    if (!Handlers.Contains(value))
                    {
                        Handlers.Add(value);
                        _PropertyChanged += value;
                    }
                }
            }
            remove
            {
                lock (SyncContext)
                {
                    // Only delegates that are found in Handlers are removed from _PropertyChanged.
                    if (Handlers.Remove(value))
                        _PropertyChanged -= value;
                }
            }
        }
    }
}
