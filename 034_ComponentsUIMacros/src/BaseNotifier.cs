/*
 * Base for objects that notify PropertyChanged subscribers on the dispatcher of the thread that
 * constructed them. Subscriptions made through the INotifyPropertyChanged interface are also
 * recorded, so RemoveNotificationHandler can detach them together unless IgnoreRemoveHandlers is
 * set. Derived classes lock SyncObject around their fields and call NotifyPropertyChanged after a
 * change.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Threading;

namespace Components.UI.Macros
{
    public abstract class BaseNotifier : INotifyPropertyChanged
    {
        protected object SyncObject;
        protected Dispatcher UIDispatcher;
        private List<PropertyChangedEventHandler> Handlers;
        public bool IgnoreRemoveHandlers
        {
            get;
            set;
        }
        public bool ForceNotification
        {
            get;
            set;
        }
        private event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Only the explicit interface event is public, so every subscription passes through here
        /// and lands both on the private event and in Handlers.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add
            {
                PropertyChanged += value;
                Handlers.Add(value);
            }
            remove
            {
                PropertyChanged -= value;
                Handlers.Remove(value);
            }
        }
        protected BaseNotifier()
        {
            SyncObject = new object();
            ForceNotification = false;
            // Captures the constructing thread's dispatcher, so instances should be created on the
            // thread whose handlers must receive the events.
            UIDispatcher = Dispatcher.CurrentDispatcher;
            Handlers = new List<PropertyChangedEventHandler>();
        }
        protected void NotifyPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged == null)
                return;
            if (!string.IsNullOrEmpty(propertyName))
            {
                if (null != this.UIDispatcher)
                {
                    var evargs = new PropertyChangedEventArgs(propertyName);
                    if (null != PropertyChanged)
                    {
                        // On the dispatcher thread the handlers run synchronously; from any other
                        // thread the call is queued with BeginInvoke and returns before the
                        // handlers run.
                        if (this.UIDispatcher.CheckAccess())
                        {
                            PropertyChanged.Invoke(this, evargs);
                        }
                        else
                        {
                            this.UIDispatcher.BeginInvoke(PropertyChanged, this, evargs);
                        }
                    }
                }
            }
        }
        public void RemoveNotificationHandler()
        {
            if (IgnoreRemoveHandlers)
                return;

            foreach (var value in Handlers)
            {
                PropertyChanged -= value;
            }
        }
    }
}
