/*
 * Static registry that maps a type to one service instance, with callbacks for consumers that ask
 * before the service exists. AddServiceNotifier runs the callback at once if the type is
 * registered and otherwise queues it. Register stores the instance, then runs and discards that
 * type's queue, so each queued callback runs at most once. All dictionary access is serialized by
 * locking _notifiers.
 */
using System;
using System.Collections.Generic;

namespace Components.UI.Services.Interfaces.Services
{
    public static class ServiceResolver
    {
        static readonly Dictionary<Type, object> _instances;
        static readonly Dictionary<Type, List<object>> _notifiers;

        static ServiceResolver()
        {
            _instances = new Dictionary<Type, object>();
            _notifiers = new Dictionary<Type, List<object>>();
        }

        /// <summary>
        /// A null instance is ignored, and registering the same type twice throws from
        /// Dictionary.Add. Callback exceptions are swallowed so one failing subscriber does not
        /// stop the rest.
        /// </summary>
        public static void Register<IT>(IT instance)
        {
            if (instance == null) return;

            lock (_notifiers)
            {
                _instances.Add(typeof(IT), instance);
                if (!_notifiers.ContainsKey(typeof(IT))) return;

                var list = _notifiers[typeof(IT)];
                lock (list)
                {
                    foreach (var cb in list)
                        try
                        {
                            ((Action<IT>)cb).Invoke(instance);
                        }
                        catch
                        {
                        }

                    list.Clear();
                }
                _notifiers.Remove(typeof(IT));
            }
        }

        public static void Unregister<IT>()
        {
            lock (_notifiers)
            {
                _instances.Remove(typeof(IT));
            }
        }

        /// <summary>
        /// Returns default(IT), which is null for interfaces, when nothing is registered.
        /// </summary>
        public static IT ResolveService<IT>()
        {
            lock (_notifiers)
            {
                if(_instances.ContainsKey(typeof(IT)))
                {
                    return (IT)_instances[typeof(IT)];
                }
            }

            return default(IT);
        }

        public static void AddServiceNotifier<IT>(Action<IT> action)
        {
            if (action == null) return;

            List<object> list = null;
            lock (_notifiers)
            {
                // Taking the _notifiers lock again here is allowed because Monitor locks are
                // reentrant on the same thread.
                var service = ResolveService<IT>();
                if (service != null)
                {
                    action(service);
                    return;
                }

                if (!_notifiers.ContainsKey(typeof(IT)))
                {
                    list = new List<object>();
                    _notifiers.Add(typeof(IT), list);
                }
                else list = _notifiers[typeof(IT)];

                lock (list)
                {
                    list.Add(action);
                }
            }
        }
    }
}
