namespace Framework.UI.Video.Events
{
    using System;
    using System.Windows.Threading;
    using Framework.UI.Video.Macros;

    /// <summary>
    /// Represents and event trigger that stores commands which are executed depending on the result of the trigger itself.
    /// </summary>
    public abstract class BaseEventTrigger : IMacroEventTrigger
    {
        /// <summary>
        /// Holds the pending retry when a trigger arrives inside the minimum gap; only one retry is
        /// ever pending because Execute clears it first.
        /// </summary>
        private DispatcherTimer m_DelayEvent;
        protected MacrosComponentManager InstanceManager;
        private DateTime m_LastEventTime = DateTime.MinValue;

        protected BaseEventTrigger(MacrosComponentManager manager)
        {
            ID = Guid.Empty;
            IsEnabled = true;
            // Starting the clock at construction means a trigger fired right after creation is
            // delayed by the full minimum gap, not run at once.
            m_LastEventTime = DateTime.Now;
            InstanceManager = manager;

            // Registration is shared by every trigger of the same subclass, since each subclass
            // passes one static manager.
            if (InstanceManager != null)
            {
                // Register the event
                InstanceManager.RegisterEvent(this);
            }
        }

        /// <summary>
        /// Runs on the finalizer thread, so unregistering happens at an unpredictable time after
        /// the last reference is dropped.
        /// </summary>
        ~BaseEventTrigger()
        {
            if (InstanceManager != null)
            {
                // Unregister the event
                InstanceManager.UnregisterEvent(this);
            }
        }

        /// <summary>
        /// Gets or sets the ID for this event.
        /// </summary>
        public Guid ID { get; set; }

        /// <summary>
        /// Gets or sets the friendly name for this event.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets whether the event is enabled.
        /// </summary>
        public bool IsEnabled
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets whether the event is globally enabled - this is shared between events of the same type.
        /// </summary>
        public bool IsGloballyEnabled
        {
            get
            {
                var result = false;
                if (InstanceManager != null)
                {
                    lock (InstanceManager.SyncContext)
                    {
                        result = InstanceManager.GloballyEnabled;
                    }
                }
                return result;
            }
            set
            {
                // Skips the lock and the write when the shared flag already holds this value.
                if (value == IsGloballyEnabled)
                    return;
                if (InstanceManager != null)
                {
                    lock (InstanceManager.SyncContext)
                    {
                        InstanceManager.GloballyEnabled = value;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the MinimumDelayBetweenTriggers in milliseconds.
        /// </summary>
        public int MinimumDelayBetweenTriggers { get; set; }

		/// <summary>
		/// Executes the event trigger.
		/// </summary>
		/// <returns>Whether the event trigger executed succesfully.</returns>
		public bool Execute()
		{
			// A trigger with an empty ID never runs, even when both enabled flags are set.
			if (!IsGloballyEnabled || !IsEnabled || ID == Guid.Empty)
			{
				ClearTimer();
				return false;
			}

			if (InstanceManager == null)
				return false;
			
            // Any earlier pending retry is dropped, so a burst of triggers inside the gap
            // collapses into a single delayed run.
            ClearTimer();

            bool result = false;

            string EventName = string.IsNullOrEmpty(Name) ? "Event" : Name;

            TimeSpan timeSinceLastExecute = DateTime.Now.Subtract(m_LastEventTime);
            TimeSpan delay = TimeSpan.FromMilliseconds(MinimumDelayBetweenTriggers);

            // Example: with a 500 ms gap and the last run 200 ms ago, this branch is skipped and a
            // retry is scheduled 500 ms out, not 300 ms.
            if (MinimumDelayBetweenTriggers == 0 || timeSinceLastExecute >= delay)
            {
                FrameWork.Debug.CLR.DebugOut.FrameworkDebugOutput(string.Format("Running {0}", EventName), "MEVENT");

                result = InstanceManager.TriggerEvent(this, "macros");

                m_LastEventTime = DateTime.Now;
            }
            else
            {
                FrameWork.Debug.CLR.DebugOut.FrameworkDebugOutput(string.Format("Delaying {0}", EventName), "MEVENT");

                // The retry waits the full gap from now and re-enters Execute, which checks the
                // gap and both enabled flags again.
                m_DelayEvent = new DispatcherTimer(DispatcherPriority.Normal)
                {
                    Interval = delay
                };
                m_DelayEvent.Tick += ProcessDelayEvent;
                m_DelayEvent.Start();
            }

            // A delayed trigger returns false even though it may run later.
            return result;
        }

        private void ProcessDelayEvent(object sender, EventArgs e)
        {
            string EventName = string.IsNullOrEmpty(Name) ? "Event" : Name;
            FrameWork.Debug.CLR.DebugOut.FrameworkDebugOutput(string.Format("Triggered From {0} Delay", EventName), "MEVENT");
            // The result is discarded; a second delay can occur if the gap has still not elapsed.
            Execute();
        }

        private void ClearTimer()
        {
            if (m_DelayEvent != null)
            {
                m_DelayEvent.Stop();
                m_DelayEvent = null;
            }
        }
    }

    /// <summary>
    /// Represents and event trigger for any output DDR events.
    /// </summary>
    public sealed class DDREventTrigger : BaseEventTrigger
    {
        /// <summary>
        /// One manager per trigger type, so global enabling and registration are shared by all
        /// instances of that type.
        /// </summary>
        private static MacrosComponentManager gInstance;

        static DDREventTrigger()
        {
            gInstance = new MacrosComponentManager("Automation: DDR");
        }

        public DDREventTrigger()
            : base(gInstance)
        {
        }
    }

    /// <summary>
    /// Represents and event trigger for any output Hotspots events.
    /// </summary>
    public sealed class HotspotsEventTrigger : BaseEventTrigger
    {
        private static MacrosComponentManager gInstance;

        static HotspotsEventTrigger()
        {
            gInstance = new MacrosComponentManager("Automation: Hotspots");
        }

        public HotspotsEventTrigger()
            : base(gInstance)
        {
        }
    }

    /// <summary>
    /// Represents and event trigger for any derived output state change events.
    /// </summary>
    public sealed class InputTallyEventTrigger : BaseEventTrigger
    {
        private static MacrosComponentManager gInstance;

        static InputTallyEventTrigger()
        {
            gInstance = new MacrosComponentManager("Automation: State Changes");
        }

        public InputTallyEventTrigger()
            : base(gInstance)
        {
        }

        /// <summary>
        /// Writes the shared flag without the manager's SyncContext lock that IsGloballyEnabled
        /// takes.
        /// </summary>
        public static void SetGloballyEnabled(bool value)
        {
            gInstance.GloballyEnabled = value;
        }
    }
}
