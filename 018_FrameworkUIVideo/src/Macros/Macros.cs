/*
 * Macro plumbing. MacrosComponentManager keeps a lock-guarded list of macro event components and
 * registers itself with ConfigurationManager on construction. When triggered and globally enabled,
 * it looks up a macro by the component's ID and plays it. MacrosWebInterface is one instance,
 * created and registered by its static constructor, and it pushes page updates to a PageDictionary
 * on background tasks.
 */
using Components.UI.Macros;
using Framework.UI.Video.WebServer;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Framework.UI.Video.Macros
{
    public sealed class MacrosComponentManager : IMacroManagerComponent
    {
        private bool m_GloballyEnabled;
        private List<IMacroEventComponent> m_MacroEvents;

        public string Name { get; private set; }

        public bool GloballyEnabled
        {
            get
            {
                return m_GloballyEnabled;
            }
            set
            {
                m_GloballyEnabled = value;
            }
        }

        /// <summary>
        /// Implemented explicitly, so callers get the list only through IMacroManagerComponent; it
        /// is the live list, not a copy.
        /// </summary>
        IList<IMacroEventComponent> IMacroManagerComponent.MacroEvents
        {
            get { return m_MacroEvents; }
        }

        public object SyncContext
        {
            get { return m_SyncContext; }
        }
        private Object m_SyncContext = new Object();

        public MacrosComponentManager(string name = "")
        {
            Name = name;
            m_MacroEvents = new List<IMacroEventComponent>();
            // Every new manager registers itself, including the shared one built by
            // AudioMixerEventTrigger's static constructor.
            ConfigurationManager.RegisterComponentManager(this);
        }

        public void RemoveAllEvents()
        {
            lock (SyncContext)
            {
                m_MacroEvents.Clear();
            }
        }

        public void RegisterEvent(IMacroEventComponent eventComponent)
        {
            if (eventComponent == null)
                return;

            // Holding the lock makes the Contains check and the Add one step, so the same
            // component is never listed twice.
            lock (SyncContext)
            {
                if (!m_MacroEvents.Contains(eventComponent))
                {
                    m_MacroEvents.Add(eventComponent);
                }
            }
        }

        /// <summary>
        /// Returns false for null or for a component not in the list, and true only when one entry
        /// was removed.
        /// </summary>
        public bool UnregisterEvent(IMacroEventComponent eventComponent)
        {
            bool ret = false;

            if (eventComponent == null)
                return ret;

            lock (SyncContext)
            {
                ret = m_MacroEvents.Remove(eventComponent);
            }

            return ret;
        }

        public bool TriggerEvent(IMacroEventComponent eventComponent, string sender, bool isLogged = true)
        {
            // Returns false without any lookup for a null component, an empty ID or a disabled
            // manager. The component does not need to be registered in m_MacroEvents to trigger.
            if (eventComponent == null ||
                eventComponent.ID == Guid.Empty ||
                !m_GloballyEnabled)
                return false;

            // A null or empty sender becomes "macros", so Play always receives a non-empty trigger
            // name.
            string eventTrigger = string.IsNullOrEmpty(sender) ? "macros" : sender;

            MacroController macro = ConfigurationManager.Find(eventComponent.ID);
            if (macro != null)
            {
                macro.Play(eventTrigger, isLogged);
            }
            // True only when a macro with that ID was found and Play was called on it.
            return macro != null;
        }
    }

    public sealed class MacrosWebInterface : IMacroWebInterface
    {
        private PageDictionary m_PageDictonary;
        private static MacrosWebInterface gInstance;
        public string PageName { get; private set; }

        static MacrosWebInterface()
        {
            gInstance = new MacrosWebInterface("macros_list");
            ConfigurationManager.RegisterWebInterface(gInstance);
        }

        private MacrosWebInterface(string pageName = "macros_list")
        {
            PageName = pageName;
            m_PageDictonary = new PageDictionary();
        }

        /// <summary>
        /// Calling this static method runs the static constructor first if it has not run yet, so
        /// the single instance is registered before UpdateWebInterfaces.
        /// </summary>
        public static void Initialize()
        {
            ConfigurationManager.UpdateWebInterfaces();
        }

        public void UpdatePage(string xmlString)
        {
            if (m_PageDictonary != null)
            {
                // The update is not awaited: UpdatePage returns at once, callers never see
                // exceptions from the page update, and updates started close together may finish
                // in any order.
                Task.Run(() =>
                    {
                        m_PageDictonary.UpdatePage(PageName, xmlString);
                    }
                );
            }
        }
    }
}
