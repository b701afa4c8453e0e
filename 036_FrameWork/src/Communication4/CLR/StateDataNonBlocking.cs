/*
 * Caches the base SyncNeeded result in a volatile flag, so once data is pending, repeated checks
 * skip the base call until Sync consumes it.
 */
using System;
using Google.ProtocolBuffers;

namespace FrameWork.Communication4.CLR
{
    public class StateDataNonblocking<ValueType> : StateData<ValueType> where ValueType : IBuilderLite
    {
        volatile bool m_sync_needed;
        
        public StateDataNonblocking(string name, IBuilderLite data) : base(name, data) { m_sync_needed = false; }

        public bool SyncNeeded()
        {
            // Faster
            if (!m_sync_needed)
            {
                m_sync_needed = base.SyncNeeded();
            }
            return m_sync_needed;
        }


        public bool Sync()
        {
            if (SyncNeeded())
            {
                // The flag is cleared before the base Sync runs, so the next SyncNeeded asks the
                // base class again.
                m_sync_needed = false;
                return base.Sync();
            }

            return false; // Cache miss. No data.
        }
    }
}
