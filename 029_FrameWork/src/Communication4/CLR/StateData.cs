/*
 * State data with change notification, held through a native model view. StateData holds the typed
 * data, a callback interface registered against the model view, and native APC, lock and state
 * objects. When the APC fires, the callback's Changed runs only if a sync is needed. Disposing in
 * either mode tears the native objects down in dependency order. StateDataNonblocking latches the
 * sync-needed result so it stays set until Sync consumes it.
 */
using System;
using Google.ProtocolBuffers;
using FrameWork.Communication3.implementation;
using FrameWork.Communication4.implementation;

namespace FrameWork.Communication4.CLR
{
    /**
     * @inherit 
     */
    public partial class StateData<ValueType> : IHasApcChanged, IDisposable
        where ValueType : IBuilderLite
    {
        ICallbackInterface m_p_callback;

        unsafe apc_implementation *m_apc_implementation = null;
        unsafe critical_section_non_recursive* m_state_lock = null;

        unsafe state_data* m_p_state_data = null;

        IBuilderLite _data;

        unsafe model_view_cross_process* m_p_model_view = null;

        bool _requiresRestoreDefaults;

        unsafe void DestructorInternal()
        {
            // The callback is unregistered first because RmvCallback still needs the model view
            // and APC pointers that are destroyed below.
            if (m_p_callback != null)
            {
                m_p_callback.RmvCallback(m_p_model_view, (model_callback_apc_interface *)m_apc_implementation);
                m_p_callback = null;
            }

            if (m_p_model_view != null)
            {
                // Each pointer is nulled after its teardown, so calling DestructorInternal again
                // skips whatever is already gone.
                FrameWork_Communication4_implementation_model_view_cross_process___dtor_callback(m_p_model_view);
                m_p_model_view = null;
            }

            if (m_p_state_data != null)
            {
                FrameWork_Communication4_implementation_state_data___dtor_callback(m_p_state_data);
                m_p_state_data = null;
            }
 
            apc_implementation* apcImplementation = m_apc_implementation;
            if (apcImplementation != null)
            {
                apc_implementation* deleteMe = apcImplementation;

                FrameWork_Communication3_implementation_apc___dtor_callback(deleteMe);
                WRAP_delete(deleteMe);
                m_apc_implementation = null;
            }

            critical_section_non_recursive *stateLock = m_state_lock;
            if (stateLock != null)
            {
                critical_section_non_recursive *deleteMe = stateLock;
                WRAP_delete(deleteMe);
                m_state_lock = null;
            }
        }

        public unsafe string Name()
        {
            return new string(FrameWork_Communication4_implementation_model_view_cross_process_name_callback(m_p_model_view));
        }

        public unsafe bool Error()
        {
            // A missing model view counts as no error; only a present view whose native ok check
            // fails reports true.
            return ((m_p_model_view != null) && !FrameWork_Communication4_implementation_model_view_cross_process_ok_callback(m_p_model_view)) ? true : false;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public bool op_Implicit()
        {
            // True when the state is usable, the inverse of Error.
            return !Error();
        }
    
        public bool Sync()
        {
            return Sync(true);
        }
    
        public static explicit operator ValueType(StateData<ValueType> obj)
        {
         return (ValueType) obj._data;
        }

        public ValueType GetData()
        {
         return (ValueType) _data;
        }
        
        public bool RequiresRestoreDefaults()
        {
            return _requiresRestoreDefaults;
        }

        public ICallbackInterface GetCallback()
        {
         return m_p_callback;
        }

        void IHasApcChanged.ApcChanged()
        {
         // m_p_callback is dereferenced without a null check, so it must be set whenever
         // notifications can arrive.
         if (SyncNeeded())
         {
            m_p_callback.Changed<ValueType>(this);
         }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing) {
               DestructorInternal();
            }
            else {
               DestructorInternal();
            }
        }

        public void Dispose(){
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /**
     * @inherit 
     */
    public class StateDataNonblocking<ValueType> : StateData<ValueType>
        where ValueType : IBuilderLite
    {
        public StateDataNonblocking(string name, IBuilderLite data)
             : base(name, data)
        {
            m_sync_needed=false;
        }

        public bool SyncNeeded()
        {
            // Latches: once the base reports that a sync is needed, later calls return true
            // without asking the base again, until Sync clears the flag.
            if (m_sync_needed==false)
            {
                m_sync_needed = base.SyncNeeded();
            }

            return m_sync_needed;
        }
    
        public bool Sync()
        {
            if (this.SyncNeeded())
            {
                // The flag is cleared before base.Sync runs. Example: a pending change makes Sync
                // return base.Sync(). If base.SyncNeeded then reports false, a second call returns
                // false without calling base.Sync.
                m_sync_needed = false;
                return base.Sync();
            }
            return false;
        }

        /// <summary>
        /// Marked volatile, so every read fetches the current value instead of a cached one.
        /// </summary>
        private volatile bool m_sync_needed;
    }
}
