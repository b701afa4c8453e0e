/*
 * Provides static helpers for a WPF application: running delegates on the application dispatcher,
 * resolving a dependency property from a dotted property path, checking an assembly's compiled
 * resources, reading local network details, and setting culture. The InvokeIfNecessary and
 * BeginInvokeIfNecessary overloads share one pattern. Each returns early when the static
 * ApplicationExited flag is set or the dispatcher is gone, and wraps the caller's delegate so its
 * exceptions are swallowed. It then runs the wrapper inline if already on the dispatcher thread,
 * or passes it to Invoke (blocking) or BeginInvoke (queued). The remaining helpers are independent
 * and keep no state between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Linq.Expressions;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace Framework.UI
{
    /// <summary>
    /// Dispatcher, resource, network and locale helper functions
    /// </summary>
    public class NetUtilities
    {
        /// <summary>
        /// Shared flag, read without synchronization by every dispatcher helper below; once it is
        /// true, all of them return without running the delegate. Nothing in this class sets it.
        /// </summary>
        public static bool ApplicationExited { get; set; }

        #region Dispatcher Utilities

        /// <summary>
        /// Conditionally invoke an action on the application's dispatcher thread.
        /// </summary>
        /// <param name="action">Action to invoke.</param>
        [DebuggerStepThrough]
        public static void InvokeIfNecessary(Action action)
        {
            // Return silently when the app is flagged as exited, there is no current Application
            // object, or the dispatcher has begun shutting down, since no dispatcher is left to
            // run the work.
            if (ApplicationExited || Application.Current == null || Application.Current.Dispatcher.HasShutdownStarted)
            {
                return;
            }
            // The wrapper treats a null action as a no-op and swallows every exception the action
            // throws, so the caller never sees a failure from it on either path.
            Action method = delegate
                {
                    if (action != null)
                    {
                        try
                        {
                            action();
                        }
                        catch
                        {
                        }
                    }
                };
            // On the dispatcher thread the wrapper runs inline; in both branches the action has
            // finished before this method returns.
            if (Application.Current.Dispatcher.CheckAccess())
            {
                method();
            }
            else
            {
                try
                {
                    // Blocks the calling thread until the dispatcher has run the wrapper; a
                    // TaskCanceledException from this call is also swallowed.
                    Application.Current.Dispatcher.Invoke(method);
                }
                catch (TaskCanceledException)
                {
                    
                }
            }
        }

        /// <summary>
        /// Conditionally invoke an action on the application's dispatcher thread.
        /// </summary>
        /// <typeparam name="T">Type of t.</typeparam>
        /// <param name="action">Action to invoke.</param>
        /// <param name="t">Parameter to action.</param>
        [DebuggerStepThrough]
        public static void InvokeIfNecessary<T>(Action<T> action,T t)
        {
            // Same guard, wrapper and exception handling as the parameterless overload; only the
            // way the argument is passed differs.
            if (ApplicationExited || Application.Current == null || Application.Current.Dispatcher.HasShutdownStarted)
            {
                return;
            }

            Action<T> method = delegate(T arg)
                {
                    if (action != null)
                    {
                        try
                        {
                            action(arg);
                        }
                        catch
                        {
                        }
                    }
                };
            if (Application.Current.Dispatcher.CheckAccess())
            {
                method(t);
            }
            else
            {
                try
                {
                    // The argument travels through the object array of Dispatcher.Invoke and is
                    // bound to the wrapper's parameter when the dispatcher runs it.
                    Application.Current.Dispatcher.Invoke(method, new object[] { t });
                }
                catch (TaskCanceledException)
                {
                    
                }
            }
        }

        /// <summary>
        /// Conditionally invoke an action on the application's dispatcher thread.
        /// </summary>
        /// <typeparam name="T">Type of t.</typeparam>
        /// <typeparam name="U">Type of u.</typeparam>
        /// <param name="action">Action to invoke.</param>
        /// <param name="t">First parameter to action.</param>
        /// <param name="u">Second parameter to action.</param>
        [DebuggerStepThrough]
        public static void InvokeIfNecessary<T,U>(Action<T,U> action, T t, U u)
        {
            // Same guard as the other overloads: nothing runs after exit or once dispatcher
            // shutdown has started.
            if (ApplicationExited || Application.Current == null || Application.Current.Dispatcher.HasShutdownStarted)
            {
                return;
            }

            Action<T,U> method = delegate(T arg1, U arg2)
               {
                   if (action != null)
                   {
                       try
                       {
                           action(arg1, arg2);
                       }
                       catch
                       {
                       }
                   }
               };
            if (Application.Current.Dispatcher.CheckAccess())
            {
                method(t, u);
            }
            else
            {
                try
                {
                    // Both arguments are passed in order through the object array, matching the
                    // wrapper's two parameters.
                    Application.Current.Dispatcher.Invoke(method, new object[] { t, u });
                }
                catch (TaskCanceledException)
                {
                    
                }
            }
        }

        /// <summary>
        /// Conditionally invoke an action on the application's dispatcher thread.
        /// </summary>
        /// <typeparam name="T">Type of t.</typeparam>
        /// <typeparam name="U">Type of u.</typeparam>
        /// <typeparam name="V">Type of v.</typeparam>
        /// <param name="action">Action to invoke.</param>
        /// <param name="t">First parameter to action.</param>
        /// <param name="u">Second parameter to action.</param>
        /// <param name="v">Third parameter to action.</param>
        [DebuggerStepThrough]
        public static void InvokeIfNecessary<T, U, V>(Action<T, U, V> action, T t, U u, V v)
        {
            // Same guard as the other overloads: nothing runs after exit or once dispatcher
            // shutdown has started.
            if (ApplicationExited || Application.Current == null || Application.Current.Dispatcher.HasShutdownStarted)
            {
                return;
            }

            Action<T, U, V> method = delegate(T arg1, U arg2, V arg3)
                {
                    if (action != null)
                    {
                        try
                        {
                            action(arg1, arg2, arg3);
                        }
                        catch
                        {
                        }
                    }
                };
            if (Application.Current.Dispatcher.CheckAccess())
            {
                method(t, u, v);
            }
            else
            {
                try
                {
                    // Three arguments are passed in order through the object array, matching the
                    // wrapper's parameters.
                    Application.Current.Dispatcher.Invoke(method, new object[] { t, u, v });
                }
                catch (TaskCanceledException)
                {
                    
                }
            }
        }

        /// <summary>
        /// Conditionally invoke an action on the application's dispatcher thread.
        /// </summary>
        /// <typeparam name="T">Type of t.</typeparam>
        /// <typeparam name="U">Type of u.</typeparam>
        /// <typeparam name="V">Type of v.</typeparam>
        /// <typeparam name="X">Type of x.</typeparam>
        /// <param name="action">Action to invoke.</param>
        /// <param name="t">First parameter to action.</param>
        /// <param name="u">Second parameter to action.</param>
        /// <param name="v">Third parameter to action.</param>
        /// <param name="x">Fourth parameter to action.</param>
        [DebuggerStepThrough]
        public static void InvokeIfNecessary<T, U, V, X>(Action<T, U, V, X> action, T t, U u, V v, X x)
        {
            // Same guard as the other overloads: nothing runs after exit or once dispatcher
            // shutdown has started.
            if (ApplicationExited || Application.Current == null || Application.Current.Dispatcher.HasShutdownStarted)
            {
                return;
            }

            Action<T, U, V, X> method = 
                delegate(T arg1, U arg2, V arg3, X arg4)
                {
                    if (action != null)
                    {
                        try
                        {
                            action(arg1, arg2, arg3, arg4);
                        }
                        catch
                        {
                        }
                    }
                };
            if (Application.Current.Dispatcher.CheckAccess())
            {
                method(t, u, v, x);
            }
            else
            {
                try
                {
                    // Four arguments are passed in order through the object array; the caller
                    // blocks until they have been used.
                    Application.Current.Dispatcher.Invoke(method, new object[] { t, u, v, x });
                }
                catch (TaskCanceledException)
                {
                    
                }
            }
        }

        /// <summary>
        /// Conditionally Begin an action on the application's dispatcher thread.
        /// </summary>
        /// <param name="action">Action to Begin.</param>        
        [DebuggerStepThrough]
        public static void BeginInvokeIfNecessary(Action action)
        {
            // Same guard as InvokeIfNecessary; the difference is that the off-thread path queues
            // the work and returns at once.
            if (ApplicationExited || Application.Current == null || Application.Current.Dispatcher.HasShutdownStarted)
            {
                return;
            }

            // As in the Invoke overloads, a null action is a no-op and exceptions are swallowed.
            // Here that can happen after the caller has already returned, so any failure is simply
            // lost.
            Action method = delegate
                {
                    if (action != null)
                    {
                        try
                        {
                            action();
                        }
                        catch
                        {
                        }
                    }
                };
            // On the dispatcher thread the action still runs synchronously instead of being
            // queued. Its order relative to work already in the dispatcher queue therefore differs
            // between the two branches.
            if (Application.Current.Dispatcher.CheckAccess())
            {
                method();
            }
            else
            {
                try
                {
                    // Queues the wrapper at the default priority and returns without waiting; the
                    // returned operation is discarded, so completion cannot be observed.
                    Application.Current.Dispatcher.BeginInvoke(method);
                }
                catch (TaskCanceledException)
                {
                    
                }
            }
        }

        /// <summary>
        /// Conditionally Begin an action on the application's dispatcher thread.
        /// </summary>
        /// <typeparam name="T">Type of t.</typeparam>
        /// <param name="action">Action to Begin.</param>
        /// <param name="t">Parameter to action.</param>
        [DebuggerStepThrough]
        public static void BeginInvokeIfNecessary<T>(Action<T> action, T t)
        {
            // Same guard as the other overloads: nothing is queued after exit or once dispatcher
            // shutdown has started.
            if (ApplicationExited || Application.Current == null || Application.Current.Dispatcher.HasShutdownStarted)
            {
                return;
            }

            Action<T> method = delegate(T arg)
                {
                    if (action != null)
                    {
                        try
                        {
                            action(arg);
                        }
                        catch
                        {
                        }
                    }
                };
            if (Application.Current.Dispatcher.CheckAccess())
            {
                method(t);
            }
            else
            {
                try
                {
                    // The argument is handed over in the object array now and given to the wrapper
                    // when the queued call runs.
                    Application.Current.Dispatcher.BeginInvoke(method, new object[] { t });
                }
                catch (TaskCanceledException)
                {
                    
                }
            }
        }

        /// <summary>
        /// Conditionally Begin an action on the application's dispatcher thread.
        /// </summary>
        /// <typeparam name="T">Type of t.</typeparam>
        /// <typeparam name="U">Type of u.</typeparam>
        /// <param name="action">Action to Begin.</param>
        /// <param name="t">First parameter to action.</param>
        /// <param name="u">Second parameter to action.</param>
        [DebuggerStepThrough]
        public static void BeginInvokeIfNecessary<T, U>(Action<T, U> action, T t, U u)
        {
            // Same guard as the other overloads: nothing is queued after exit or once dispatcher
            // shutdown has started.
            if (ApplicationExited || Application.Current == null || Application.Current.Dispatcher.HasShutdownStarted)
            {
                return;
            }

            Action<T, U> method = delegate(T arg1, U arg2)
                {
                    if (action != null)
                    {
                        try
                        {
                            action(arg1, arg2);
                        }
                        catch
                        {
                        }
                    }
                };
            if (Application.Current.Dispatcher.CheckAccess())
            {
                method(t, u);
            }
            else
            {
                try
                {
                    // Both arguments are handed over in order through the object array for the
                    // queued call.
                    Application.Current.Dispatcher.BeginInvoke(method, new object[] { t, u });
                }
                catch (TaskCanceledException)
                {
                    
                }
            }
        }

        /// <summary>
        /// Conditionally Begin an action on the application's dispatcher thread.
        /// </summary>
        /// <typeparam name="T">Type of t.</typeparam>
        /// <typeparam name="U">Type of u.</typeparam>
        /// <typeparam name="V">Type of v.</typeparam>
        /// <param name="action">Action to Begin.</param>
        /// <param name="t">First parameter to action.</param>
        /// <param name="u">Second parameter to action.</param>
        /// <param name="v">Third parameter to action.</param>
        [DebuggerStepThrough]
        public static void BeginInvokeIfNecessary<T, U, V>(Action<T, U, V> action, T t, U u, V v)
        {
            // Same guard as the other overloads: nothing is queued after exit or once dispatcher
            // shutdown has started.
            if (ApplicationExited || Application.Current == null || Application.Current.Dispatcher.HasShutdownStarted)
            {
                return;
            }

            Action<T, U, V> method = delegate(T arg1, U arg2, V arg3)
                {
                    if (action != null)
                    {
                        try
                        {
                            action(arg1, arg2, arg3);
                        }
                        catch
                        {
                        }
                    }
                };
            if (Application.Current.Dispatcher.CheckAccess())
            {
                method(t, u, v);
            }
            else
            {
                try
                {
                    // Three arguments are handed over in order through the object array for the
                    // queued call.
                    Application.Current.Dispatcher.BeginInvoke(method, new object[] { t, u, v });
                }
                catch (TaskCanceledException)
                {
                    
                }
            }
        }

        /// <summary>
        /// Conditionally Begin an action on the application's dispatcher thread.
        /// </summary>
        /// <typeparam name="T">Type of t.</typeparam>
        /// <typeparam name="U">Type of u.</typeparam>
        /// <typeparam name="V">Type of v.</typeparam>
        /// <typeparam name="X">Type of x.</typeparam>
        /// <param name="action">Action to Begin.</param>
        /// <param name="t">First parameter to action.</param>
        /// <param name="u">Second parameter to action.</param>
        /// <param name="v">Third parameter to action.</param>
        /// <param name="x">Fourth parameter to action.</param>
        [DebuggerStepThrough]
        public static void BeginInvokeIfNecessary<T, U, V, X>(Action<T, U, V, X> action, T t, U u, V v, X x)
        {
            // Same guard as the other overloads: nothing is queued after exit or once dispatcher
            // shutdown has started.
            if (ApplicationExited || Application.Current == null || Application.Current.Dispatcher.HasShutdownStarted)
            {
                return;
            }

            Action<T, U, V, X> method = 
                delegate(T arg1, U arg2, V arg3, X arg4)
                                   {
                                       if (action != null)
                                       {
                                           try
                                           {
                                               action(arg1, arg2, arg3, arg4);
                                           }
                                           catch
                                           {
                                           }
                                       }
                                   };
            if (Application.Current.Dispatcher.CheckAccess())
            {
                method(t, u, v, x);
            }
            else
            {
                try
                {
                    // Four arguments are handed over in order through the object array; this
                    // returns before the action runs.
                    Application.Current.Dispatcher.BeginInvoke(method, new object[] { t, u, v, x });
                }
                catch (TaskCanceledException)
                {
                    
                }
            }
        }

        /// <summary>
        /// Finds the dependency property associated with the given path and source.
        /// </summary>
        /// <param name="PropertyPath">The property path.</param>
        /// <param name="source">The source.</param>
        /// <param name="propertyOwner">The property owner.</param>
        /// <returns></returns>
        public static DependencyProperty FindDependencyProperty(string PropertyPath, Object source,
                                                              out DependencyObject propertyOwner)
        {
            // Walks a dot-separated path from source. For example, with "Child.Width", "Child" is
            // resolved on source's type and its value becomes the owner. For the last segment
            // "Width", the public static field "WidthProperty" is looked up on the owner's runtime
            // type. Any exception, including the one a null source causes, gives null with a null
            // owner.
            try
            {
                // Assigned first so the out parameter is set on the early return for an empty
                // path.
                propertyOwner = null;
                if (string.IsNullOrEmpty(PropertyPath))
                    return null;

                String[] splitPath = PropertyPath.Split('.');

                // Segments are resolved against declared property types, starting from source's
                // runtime type, while the owner object is followed alongside.
                Type sourceType = source.GetType();
                Object propertyOwnerObject = source;
                PropertyInfo prop = null;

                for (int i = 0; i < splitPath.Length; i++)
                {
                    String propPath = splitPath[i];
                    // A segment with no matching public property is skipped, and the next segment
                    // is looked up on the same type.
                    prop = sourceType.GetProperty(propPath);
                    if (prop != null)
                    {
                        sourceType = prop.PropertyType;

                        // Intermediate segments advance the owner object. A primitive-typed
                        // property leaves the owner unchanged, and a null value makes it null, so
                        // the last segment then finds no field.
                        if (i < splitPath.Length - 1)
                        {
                            if (propertyOwnerObject != null &&
                                !sourceType.IsPrimitive)
                            {
                                propertyOwnerObject = prop.GetValue(propertyOwnerObject, null);
                            }
                        }
                        else if (propertyOwnerObject != null && prop != null)
                        {
                            // Uses the owner's runtime type rather than the declared type walked
                            // so far. FlattenHierarchy lets a static field declared on a base
                            // class match.
                            FieldInfo Field =
                                propertyOwnerObject.GetType().GetField(prop.Name + "Property",
                                                                       BindingFlags.Public | BindingFlags.Static |
                                                                       BindingFlags.FlattenHierarchy);
                            if (Field != null)
                            {
                                // Owner is null when the object is not a DependencyObject, even
                                // though a property is still returned.
                                propertyOwner = propertyOwnerObject as DependencyObject;
                                // The field is static, so the object passed to GetValue is not
                                // used as an instance; the result is null if the field holds
                                // something other than a DependencyProperty.
                                return
                                    Field.GetValue((prop.Name + "Property")) as
                                    DependencyProperty;
                            }
                        }
                    }
                }

                // Reached when the path ends on an unknown segment, a null owner, or a property
                // without a matching static field.
                return null;
            }
            catch
            {
                // Any exception resets the owner so callers never get a partially resolved value.
                propertyOwner = null;
                return null;
            }
        }


        #endregion

        #region Platform Utilities

        /// <summary>
        /// Returns whether a given "file" path exists in the compiled resources of a given assembly.
        /// </summary>
        /// <param name="assembly">The assembly.</param>
        /// <param name="resourcePath">The resource path.</param>
        /// <returns></returns>
        public static bool ResourceExists(Assembly assembly, string resourcePath)
        {
            // Reads every resource key from the assembly's compiled resource bundle and compares
            // each with resourcePath using IoPathUtilities.ComparePaths, where 0 means a match. An
            // assembly without that bundle gives false.
            return new List<String>(GetResourceNames(assembly)).Any(res => (IoPathUtilities.ComparePaths(res, resourcePath) == 0));
        }

        /// <summary>
        /// Enumerated lazily, so the stream and reader are opened only when iteration starts and
        /// released when it finishes or is abandoned.
        /// </summary>
        private static IEnumerable<String> GetResourceNames(Assembly assembly)
        {
            // WPF compiles XAML and resource files into a manifest resource named after the
            // assembly with the .g.resources suffix.
            var resourceName = assembly.GetName().Name + ".g.resources";
            using (var stream = assembly.GetManifestResourceStream(resourceName))
            using (var reader = stream == null ? null : new ResourceReader(stream))
            {
                // A missing manifest resource yields an empty sequence instead of an error.
                if (reader == null)
                    yield break;
                System.Collections.IDictionaryEnumerator resourceEnum = reader.GetEnumerator();
                // Each entry's key is yielded as a string, or null when the key is not a string.
                while (resourceEnum.MoveNext())
                    yield return (resourceEnum.Current as System.Collections.DictionaryEntry?)?.Key as String;
            }
        }

        /// <summary>
        /// Gets the local IP address string.
        /// </summary>
        /// <returns></returns>
        public static string GetLocalIPAddressString()
        {
            // Resolves this machine's own host name through DNS and returns the first IPv4 address
            // in the order DNS lists them; IPv6 entries are skipped.
            IPHostEntry host = Dns.GetHostEntry(Dns.GetHostName());
            foreach (IPAddress ip in host.AddressList)
            {
                if (ip.AddressFamily == AddressFamily.InterNetwork)
                {
                    return ip.ToString();
                }
            }
            // The host entry has no IPv4 address.
            return null;
        }

        /// <summary>
        /// Gets the local IP address.
        /// </summary>
        /// <returns></returns>
        public static IPAddress GetLocalIPAddress()
        {
            // Same lookup as GetLocalIPAddressString, returning the address object instead of its
            // text.
            IPHostEntry host = Dns.GetHostEntry(Dns.GetHostName());
            foreach (IPAddress ip in host.AddressList)
            {
                if (ip.AddressFamily == AddressFamily.InterNetwork)
                {
                    return ip;
                }
            }
            // The host entry has no IPv4 address.
            return null;
        }

        /// <summary>
        /// Gets the local mac address.
        /// </summary>
        /// <returns></returns>
        public static string GetLocalMacAddress()
        {
            // Takes the first interface whose status is Up, in enumeration order and of any
            // adapter type. Its hardware address is formatted as the hex digits
            // PhysicalAddress.ToString produces. Returns null when no interface is up.
            return NetworkInterface.GetAllNetworkInterfaces()
                .Where(nic => nic.OperationalStatus == OperationalStatus.Up)
                .Select(nic => nic.GetPhysicalAddress().ToString()).FirstOrDefault();
        }

        /// <summary>
        /// Gets the subnet mask.
        /// </summary>
        /// <param name="ipAddress">The ip address.</param>
        /// <returns></returns>
        public static IPAddress GetSubnetMask(IPAddress ipAddress)
        {
            // Scans the unicast addresses of every non-loopback adapter for an exact match with
            // ipAddress and returns that entry's IPv4 mask.
            foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (adapter.NetworkInterfaceType == NetworkInterfaceType.Loopback) continue;
                foreach (UnicastIPAddressInformation unicastIPAddressInformation in adapter.GetIPProperties().UnicastAddresses)
                {
                    if (unicastIPAddressInformation.Address.Equals(ipAddress))
                        return unicastIPAddressInformation.IPv4Mask;
                }
            }
            return IPAddress.Parse("0.0.0.0");
        }

        /// <summary>
        /// Sets the application locale.
        /// </summary>
        /// <param name="localeString">The locale string.</param>
        /// <returns></returns>
        public static bool SetApplicationLocale(string localeString)
        {
            // The result is true when the culture was applied, even if the requested name was
            // replaced by the invariant culture.
            var success = false;

            // new CultureInfo(String.Empty) is the invariant culture. It is the initial value and
            // also the fallback when localeString is null or not a recognized culture name.
            CultureInfo cultureInfo = new CultureInfo(String.Empty);
            try
            {
                cultureInfo = new CultureInfo(localeString);
            }
            catch
            {
                cultureInfo = new CultureInfo(String.Empty);
            }

            try
            {
                // Sets the current thread and the defaults that new threads pick up, for both
                // formatting (CurrentCulture) and resource lookup (CurrentUICulture).
                Thread.CurrentThread.CurrentCulture = cultureInfo;
                CultureInfo.DefaultThreadCurrentCulture = cultureInfo;
                Thread.CurrentThread.CurrentUICulture = cultureInfo;
                CultureInfo.DefaultThreadCurrentUICulture = cultureInfo;
                success = true;
            }
            catch
            {
                // If any assignment fails, all four settings are forced to en-US with user
                // overrides disabled, and false is returned.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US",false);
                CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("en-US", false);
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US", false);
                CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("en-US", false);
            }

            return success;
        }

        /// <summary>
        /// Sets the thread locale.
        /// </summary>
        /// <param name="localeString">The locale string.</param>
        /// <param name="thread">The thread.</param>
        /// <returns></returns>
        public static bool SetThreadLocale(string localeString, Thread thread)
        {
            var success = false;

            // Same culture resolution as SetApplicationLocale, but only the given thread changes;
            // the process-wide defaults stay as they were.
            CultureInfo cultureInfo = new CultureInfo(String.Empty);
            try
            {
                cultureInfo = new CultureInfo(localeString);
            }
            catch
            {
                cultureInfo = new CultureInfo(String.Empty);
            }

            try
            {
                thread.CurrentCulture = cultureInfo;
                thread.CurrentUICulture = cultureInfo;
                success = true;
            }
            catch
            {
                // Fallback to en-US without user overrides; the method then returns false.
                thread.CurrentCulture = new CultureInfo("en-US", false);
                thread.CurrentUICulture = new CultureInfo("en-US", false);
            }

            return success;
        }
        
        #endregion
    }
}
