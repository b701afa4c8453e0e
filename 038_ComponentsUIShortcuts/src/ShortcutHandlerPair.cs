/*
 * Links one named shortcut to its subscribers, keeps its latest state and passes triggers on to
 * handlers. TriggerShortcut raises Handler synchronously under a static nesting counter. If no
 * handler is attached, the args are kept and replayed by AttachToShortcut. UpdateState works under
 * m_LockObject: it drops values equal to the current state (or, for dictionaries, already
 * contained in it), stores the new state and files dictionary states in a cache by StateKeys. It
 * then raises StateChangedHandler through NetUtilities.BeginInvokeIfNecessary when a WPF
 * Application exists. Equality and ordering go by shortcut name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Components.UI.Config;
using System.Windows;

using Framework.UI;
using System.Timers;
using System.Dynamic;

namespace Components.UI.Shortcuts
{
    public class ShortcutHandlerPair : IComparable
    {
        #region Members
        /// <summary>
        /// Limit on nested TriggerShortcut calls across all instances, since the counter is static;
        /// with five triggers still running, a sixth call returns false without invoking anything.
        /// </summary>
        public const int MaxTriggerSyncs = 5;

        private ShortcutProperties m_Properties;
        private string m_Shortcut;
        /// <summary>
        /// Latest state; starts as false for bool-typed shortcuts, otherwise null until the first
        /// UpdateState.
        /// </summary>
        private object m_State;
        private object m_Maximum;
        private object m_Minimum;
    	private static int m_TriggerSyncCount =0;
        /// <summary>
        /// Args of a trigger that found no handler, held so the next AttachToShortcut can deliver
        /// them.
        /// </summary>
        private ShortcutEventArgs m_LastShortcutTriggered;
        private bool _forcedUpdate = false;

        #endregion

        public event EventHandler<ShortcutEventArgs> Handler;
        public event EventHandler<FeedbackEventArgs> StateChangedHandler;

        public ShortcutHandlerPair(string shortcut)
        {
            Shortcut = shortcut;
        }

        public ShortcutHandlerPair(string shortcut, ShortcutProperties prop)
        {
            Shortcut = shortcut;
            Properties = prop;

            // Bool-typed shortcuts start with a false state, so GetState and GetStates have a
            // value before any update.
            if (Properties.StateType != null && Properties.StateType.Type == typeof(bool))
            {
                m_State = false;
            }
        }

        #region Properties
        /// <summary>
        /// This property returns the string display for the Shortcut name
        /// </summary>
        public string Shortcut
        {
            get { return m_Shortcut; }
            set { m_Shortcut = value; }
        }

        public ShortcutProperties Properties
        {
            get { return m_Properties; }
            set { m_Properties = value; }
        }

        public object Maximum
        {
            get { return m_Maximum; }
            set { m_Maximum = value; }
        }

        public object Minimum
        {
            get { return m_Minimum; }
            set { m_Minimum = value; }
        }

        /// <summary>
        /// Names of dictionary entries that together identify one entry in the state cache; while
        /// the list is empty, UpdateState caches nothing.
        /// </summary>
        public List<string> StateKeys
        {
            get { return m_StateKeys; }
            set { m_StateKeys = value; }
        }

        public bool IsForcedUpdate
        {
            get { return _forcedUpdate; }
        }

        #endregion
        public int CompareTo(object obj)
        {
            // Only the exact ShortcutHandlerPair type is accepted; a null obj throws
            // NullReferenceException at GetType.
            if (obj.GetType() != typeof(ShortcutHandlerPair))
            {
                throw new ArgumentException();
            }
            ShortcutHandlerPair p = (ShortcutHandlerPair)obj;
            // Orders by the ordinal character codes of the two names, which is case-sensitive.
            return string.CompareOrdinal(Shortcut, p.Shortcut);
        }

        public override bool Equals(object obj)
        {
            ShortcutHandlerPair p = obj as ShortcutHandlerPair;
            return p != null &&
                Shortcut.Equals(p.Shortcut, StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode()
        {
            return this.Shortcut.GetHashCode();
        }

        public object GetState()
        {
            return m_State;
        }
        /// <summary>
        /// Returns all cached dictionary states when the cache has entries, otherwise a one-element
        /// sequence holding the current state, which may be null.
        /// </summary>
        public IEnumerable<object> GetStates()
        {
            if (m_StateCache.Count() > 0)
            {
                return m_StateCache;
            } else {
                return new object[] { m_State };
            }
        }

        public static int SyncCount
        {
            get { return m_TriggerSyncCount; }
        }

        public bool TriggerShortcut()
        {
            ShortcutEventArgs e = new ShortcutEventArgs();
            e.ShortcutName = Shortcut;
            return TriggerShortcut(e);
        }

        /// <summary>
        /// Trigger the Shortcut
        /// </summary>
        /// <param name="e">The event args to pass to the event</param>
        public bool TriggerShortcut(ShortcutEventArgs e)
        {
        	// Guards against runaway chains where a handler triggers further shortcuts.
        	if(m_TriggerSyncCount >= MaxTriggerSyncs)
			{
				return false;
			}

			// Decremented in the finally block, so the count stays balanced even when a handler
			// throws.
			m_TriggerSyncCount++;

            try
            {
                if (Handler != null)
                {
                    Handler(this, e);
                	return true;
                }
                else
                {
                    // With no subscribers, the args are kept for AttachToShortcut to replay, and
                    // the method returns false.
                    m_LastShortcutTriggered = e;
                }
            }
            catch (Exception ex)
            {
                // Handler exceptions are reported to NotificationSystem instead of propagating;
                // the call then returns false.
                NotificationSystem.Instance.AddMessage(ex.ToString());
            }
			finally
			{
            	m_TriggerSyncCount--;
			}
        	
			return false;
        }

        /// <summary>
        /// Dictionary states, holding at most one entry per distinct combination of StateKeys
        /// values.
        /// </summary>
        private List<object> m_StateCache=new List<object>();
        private object m_LockObject = new object();

        /// <summary>
        /// Updates the current state of the shortcut
        /// </summary>
        /// <param name="st">the new state</param>
        /// <param name="sender">the sender of the state</param>
        public bool UpdateState(object st, string sender, bool ForceUpdate)
        {
            FeedbackEventArgs fea = null;
            // Set before the lock and before any early return, so IsForcedUpdate reflects the
            // latest call even when it changed nothing.
            _forcedUpdate = ForceUpdate;

        	lock(m_LockObject)
            {
                // Unless forced, an unchanged state returns false and raises no event; a null
                // current state accepts any value.
                if (!ForceUpdate && m_State != null)
                {
                    if (st != null && st.GetType() == typeof(Dictionary<string, object>) &&
                        m_State.GetType() == typeof(Dictionary<string, object>))
                    {
                        // handle equality tests between dictionary types
                        // we don't want to explode when a partial dictionary is returned
                        // we want to determine if the returned dictionary is already a subset of the current state.
                        // We only care about the contents of the passed in dictionary.
                        if (DictionaryContains((Dictionary<string, object>)m_State, (Dictionary<string, object>)st))
                        {
                            return false;
                        }
                    }
                    else if (AreStatesEqual(st, m_State))
                    {
                        return false;
                    }
                }

                m_State = st;

                // Example with StateKeys ["Id"]: the new state {Id:1, Level:5} gives the monitor
                // {Id:1}, so a cached {Id:1, Level:3} is replaced by the new state, while a cached
                // {Id:2, ...} stays.
                if (m_StateKeys.Count > 0 && m_State != null && m_State.GetType() == typeof(Dictionary<string, object>))
                {
                    bool missing_key=false;
                    Dictionary<string, object> new_state = (Dictionary<string, object>)m_State;
                    Dictionary<string, object> state_monitor = new Dictionary<string, object>();

                    foreach (var m_item in m_StateKeys)
                    {
                        // If any key is missing, the new state is stored as current but not
                        // cached.
                        if (!new_state.ContainsKey(m_item))
                        {
                            missing_key = true;
                            break;
                        }
                        state_monitor[m_item] = new_state[m_item];
                    }

                    if (!missing_key)
                    {
                        Dictionary<string, object> existing_state = null;

                        foreach (Dictionary<string, object> item in m_StateCache)
                        {
                            if (DictionaryContains(item, state_monitor))
                            {
                                existing_state = item;
                                break;
                            }
                        }

                        if (existing_state != null)
                        {
                            m_StateCache.Remove(existing_state);
                        }

                        m_StateCache.Add(m_State);
                    }
                }

                // Built inside the lock so the args carry the state this call stored.
                fea = new FeedbackEventArgs() { SenderName = sender, Value = m_State, ShortcutName = Shortcut };
            }

            // A local copy of the delegate fixes the subscriber list at this point.
            var stateChanged = this.StateChangedHandler;
            if (Application.Current != null && stateChanged != null)
            {
                // Handlers may run after UpdateState has returned; the method returns true even
                // when no subscriber or Application exists.
                NetUtilities.BeginInvokeIfNecessary(() =>
                {
                    stateChanged(this, fea);
                });
            }

            return true;
        }

		public bool UpdateState(object st)
		{
        	return UpdateState(st, null, false);
		}

		public bool UpdateState(object st, string sender)
		{
        	return UpdateState(st, sender, false);
		}

        public bool UpdateState(object st, bool forceUpdate)
        {
            return UpdateState(st, null, forceUpdate);
        }

        public void UpdateShortcutPropertieLogging(bool bSupportsLogging) {
            m_Properties.SupportsLogging = bSupportsLogging;
        }

        public void AttachToShortcut(EventHandler<ShortcutEventArgs> handler)
        {
            lock (m_LockObject)
            {
                // Replays a trigger that arrived while no handler was attached, then clears it so
                // it is delivered once.
                if (m_LastShortcutTriggered != null)
                {
                    //Make sure they get the last shortcut triggered
                    NetUtilities.BeginInvokeIfNecessary(() =>
                    {
                        handler.Invoke(this, m_LastShortcutTriggered);
                        m_LastShortcutTriggered = null;
                    });
                }

                //Make sure they only subscribe once.  Otherwise there could be two invocations per value
                Handler -= handler;
                Handler += handler;
            }
        }

        public void RemoveFromShortcut(EventHandler<ShortcutEventArgs> handler)
        {
            lock (m_LockObject)
            {
                Handler -= handler;
            }
        }

        /// <summary>
        /// After subscribing, the caller gets the current state at once when it is non-null; the
        /// whole StateChangedHandler list is invoked, not only the new handler.
        /// </summary>
        public void AttachToStateChange(EventHandler<FeedbackEventArgs> handler)
        {
            FeedbackEventArgs fea = new FeedbackEventArgs();
            lock (m_LockObject)
            {
                //Make sure they only subscribe once.  Otherwise there could be two invocations per value
                StateChangedHandler -= handler;
                StateChangedHandler += handler;
                fea.Value = m_State;
                fea.ShortcutName = Shortcut;
            }

            var stateChanged = this.StateChangedHandler;
            if (m_State != null && Application.Current != null && stateChanged != null)
            {
                Framework.UI.NetUtilities.BeginInvokeIfNecessary(() =>
                {
                    // Reads the state again at dispatch time, so the value sent is the latest one.
                    fea.Value = m_State;
                    stateChanged(this, fea);
                });
            }
        }


        public void RemoveFromStateChange(EventHandler<FeedbackEventArgs> handler)
        {
            lock (m_LockObject)
            {
                StateChangedHandler -= handler;
            }
        }

        /// <summary>
        /// Reference identity first, then Object.Equals, which treats two nulls as equal and
        /// compares boxed values such as ints by value.
        /// </summary>
        private bool AreStatesEqual(object state1, object state2)
        {
            if (state1 == state2) { return true; }

            if (Object.Equals(state1, state2) ||
                Object.Equals(state1, state2) ||
                Object.Equals(state1, state2) ||
                Object.Equals(state1, state2) ||
                Object.Equals(state1, state2))
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// True when every key of potential_subset exists in dict with an equal value. For example,
        /// {a:1, b:2} contains {a:1} but not {a:2} or {c:1}. An empty subset is always contained.
        /// </summary>
        private bool DictionaryContains(Dictionary<string, object> dict, Dictionary<string, object> potential_subset)
        {
            // Covers the same instance, including both being null.
            if (dict == potential_subset) { return true; }
            if (dict == null || potential_subset == null) { return false; }

            foreach (var item in potential_subset)
            {
                if (!dict.ContainsKey(item.Key) || !AreStatesEqual(dict[item.Key], item.Value))
                {
                    return false;
                }
            }
            return true;
        }

        private List<string> m_StateKeys = new List<string>();
    }
}
