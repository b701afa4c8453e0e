/*
 * Bridges managed callback objects to native callback machinery for shared state data.
 * ManagedCallback and ManagedEvent each allocate a native object constructed with a reference back
 * to themselves, and forward callback registration for a model and an APC interface to it;
 * ManagedEvent can also be waited on. StateData keeps a managed protocol buffer builder alongside
 * native model view, state data, APC and lock objects. When notified through IHasApcChanged, it
 * calls its callback's Changed if a sync is needed. Dispose removes the callback and then destroys
 * the native objects.
 */
using System;

using FrameWork.Communication3;
using FrameWork.Communication3.CLR;
using FrameWork.Communication4.implementation;
using FrameWork.Communication3.implementation;
using Google.ProtocolBuffers;


namespace FrameWork.Communication4.CLR
{
    public abstract class ManagedCallback : ICallbackInterface, IDisposable
    {
        /// <summary>
        /// Native callback built around this object; it is null if the allocation returned null,
        /// and it is cleared after Dispose.
        /// </summary>
        unsafe unmanaged_callback* m_unmanagedCallback;

        public unsafe ManagedCallback()
        {
            unmanaged_callback* memory = (unmanaged_callback*)NativeHeap.New(4);
            try
            {
                // The native object is constructed in place with this managed instance, so it can
                // call back into it. If construction throws, the raw block is freed and the
                // exception is rethrown.
                m_unmanagedCallback = (memory != null) ? memory->Construct(this) : null;
            }
            catch
            {
                NativeHeap.Delete(memory);
                throw;
            }
        }

        private unsafe void DeleteUnmanagedCallback()
        {
            unmanaged_callback* deleteMe = m_unmanagedCallback;
            if (deleteMe != null)
            {
                // The native callback is disposed, deleted and nulled, so calling Dispose again
                // does nothing.
                deleteMe->Dispose();
                NativeHeap.Delete(deleteMe);
                m_unmanagedCallback = null;
            }
        }

        unsafe public void AddCallback(model_view_cross_process* p_model, model_callback_apc_interface* p_callback)
        {
            // Forwards registration to the native callback, so it must be called only before
            // Dispose clears the pointer.
            m_unmanagedCallback->add_local_callback(p_model, p_callback);
        }

        unsafe public void RmvCallback(model_view_cross_process* p_model, model_callback_apc_interface* p_callback)
        {
            m_unmanagedCallback->remove_local_callback(p_model, p_callback);
        }

        /// <summary>
        /// Public implementation of Dispose pattern callable by consumers.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Protected implementation of Dispose pattern.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Nothing is freed when disposing is false, so the native callback is released only by
            // an explicit Dispose.
            if (disposing)
            {
                // free managed resources
                DeleteUnmanagedCallback();
            }
        }

        /// <summary>
        /// Called from StateData's APC notification with the state that changed; derived classes
        /// supply the handling.
        /// </summary>
        public abstract void Changed<ValueType>(StateData<ValueType> data) where ValueType : IBuilderLite;
    }

    public class ManagedEvent : ICallbackInterface, IDisposable
    {
        unsafe unmanaged_event* m_unmanagedEvent;

        public unsafe ManagedEvent()
        {
            unmanaged_event* memory = (unmanaged_event*)NativeHeap.New(12);
            try
            {
                // Same allocate-then-construct sequence as ManagedCallback, here for a native
                // event that also supports Wait.
                m_unmanagedEvent = (memory != null) ? memory->Construct(this) : null;
            }
            catch
            {
                NativeHeap.Delete(memory);
                throw;
            }
        }

        private unsafe void DeleteUnmanagedEvent()
        {
            unmanaged_event* deleteMe = m_unmanagedEvent;
            if (deleteMe != null)
            {
                deleteMe->Dispose();
                NativeHeap.Delete(deleteMe);
                m_unmanagedEvent = null;
            }
        }

        unsafe public void AddCallback(model_view_cross_process* p_model, model_callback_apc_interface* p_callback)
        {
            m_unmanagedEvent->add_local_callback(p_model, p_callback);
        }

        unsafe public void RmvCallback(model_view_cross_process* p_model, model_callback_apc_interface* p_callback)
        {
            m_unmanagedEvent->remove_local_callback(p_model, p_callback);
        }

        unsafe public bool Wait(UInt32 timeout)
        {
            // Blocks on the native event for up to the given timeout and returns the native call's
            // boolean result.
            return m_unmanagedEvent->wait(timeout);
        }

        /// <summary>
        /// Public implementation of Dispose pattern callable by consumers.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Protected implementation of Dispose pattern.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // free managed resources
                DeleteUnmanagedEvent();
            }
        }

        /// <summary>
        /// Left empty, so a change notification has no effect unless a derived class overrides it.
        /// </summary>
        public virtual void Changed<ValueType>(StateData<ValueType> data) where ValueType : IBuilderLite
        {
            // To be defined by derived class.
        }
    }

    public partial class StateData<ValueType> : IHasApcChanged, IDisposable where ValueType : IBuilderLite
    {
        /// <summary>
        /// Callback notified from ApcChanged and removed in Dispose; it is set to null once
        /// removed.
        /// </summary>
        ICallbackInterface m_p_callback;
        /// <summary>
        /// Managed builder holding the state's data; GetData and the explicit cast return it as
        /// ValueType.
        /// </summary>
        IBuilderLite _data;
        bool _requiresRestoreDefaults;
        /// <summary>
        /// Native APC object, which is also passed as the model_callback_apc_interface when the
        /// callback is removed.
        /// </summary>
        unsafe apc_implementation* m_apc_implementation;
        unsafe critical_section_non_recursive* m_state_lock;
        unsafe state_data* m_p_state_data;
        unsafe model_view_cross_process* m_p_model_view;

        // CLR Dispose pattern
        private void MangagedDestructor()
        {
            UnmanagedDestructor();
        }

        // Unmanaged Dispose pattern
        private void UnmanagedDestructor()
        {
            // The callback is removed first because removal uses the model view and APC pointers
            // that the following steps destroy.
            if (m_p_callback != null)
            {
                unsafe { m_p_callback.RmvCallback(m_p_model_view, (model_callback_apc_interface*)m_apc_implementation); }
                m_p_callback = null;
            }
            unsafe {
                if (m_p_model_view != null)
                {
                    m_p_model_view->Destroy();
                    m_p_model_view = null;
                }
                if (m_p_state_data != null)
                {
                    m_p_state_data->Destroy();
                    m_p_state_data = null;
                }
                unsafe
                {
                    apc_implementation * deleteMe = m_apc_implementation;
                    if (deleteMe != null)
                    {
                        deleteMe->Dispose();
                        NativeHeap.Delete(deleteMe);
                        m_apc_implementation = null;
                    }
                }

                // The lock is deleted without a Dispose call, unlike the APC object, and then
                // nulled so a repeat call skips it.
                if (m_state_lock != null)
                {
                    NativeHeap.Delete(m_state_lock);
                    m_state_lock = null;
                }
            }
        }

        unsafe public string Name()
        {
            return new string(m_p_model_view->Name());
        }
        
        unsafe public bool Error()
        {
            // With no model view there is nothing to report, so the result is false; otherwise an
            // invalid model view counts as an error.
            if (m_p_model_view != null)
            {
                return m_p_model_view->Valid() ? false : true;
            }
            return false;
        }


        // Implicitly converts StateData<T> to bool.
        public bool op_Implicit()
        {
            // This is an ordinary method named op_Implicit, not a conversion operator, so
            // StateData does not convert to bool by itself. It returns true exactly when Error is
            // false.
            return Error() ? false : true;
        }

        public bool Sync()
        {
            // Forwards to the one-argument Sync with true.
            return Sync(true);
        }

        public static explicit operator ValueType(StateData<ValueType> obj)
        {
            // Casts the stored builder, and the cast throws if it is not a ValueType.
            return (ValueType)obj._data;
        }

        public ValueType GetData()
        {
            return (ValueType)_data;
        }

        public bool RequiresRestoreDefaults()
        {
            return _requiresRestoreDefaults;
        }

        public ICallbackInterface GetCallback()
        {
            return m_p_callback;
        }


        #region IHasApcChanged Members

        void IHasApcChanged.ApcChanged()
        {
            // The callback is notified only when SyncNeeded reports pending data, and it receives
            // this StateData so it can read the new value.
            if (SyncNeeded())
            {
                m_p_callback.Changed<ValueType>(this);
            }
        }

        #endregion

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // free managed resources
                MangagedDestructor();
            }
            else
            {
                // free unmanaged resources
                UnmanagedDestructor();
            }
        }

        /// <summary>
        /// Public implementation of Dispose pattern callable by consumers.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
