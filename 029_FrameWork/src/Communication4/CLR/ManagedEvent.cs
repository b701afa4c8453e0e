/*
 * Managed event object backed by a native unmanaged_event bound to this instance. Like
 * ManagedCallback, it can be registered on or removed from model views. Wait passes the timeout to
 * the native wait and returns its result. Changed is a virtual no-op, so subclasses override it to
 * act on updates.
 */
using System;
using Google.ProtocolBuffers;
using FrameWork.Communication4.experimental;
using FrameWork.Communication4.implementation;

namespace FrameWork.Communication4.CLR
{
    /**
     * @internal
     */
    public partial class ManagedEvent : ICallbackInterface, IDisposable
    {
        unsafe unmanaged_event* m_unmanagedEvent;

        public unsafe ManagedEvent()
        {
            // Allocation and in-place construction follow the ManagedCallback rules: a null block
            // leaves the field null, and a constructor exception frees the block and rethrows.
            void* memory = WRAP_new(0x18);// 24
            unmanaged_event* constructed;
            try
            {
                if (memory != null)
                    constructed = FrameWork_Communication4_implementation_unmanaged_event___ctor_callback_1(memory, this);
                else
                    constructed = null;
                m_unmanagedEvent = constructed;
            }
            catch
            {
                WRAP_delete(memory);
                throw;
            }
        }

        public virtual void Changed<ValueType>(StateData<ValueType> data)
            where ValueType : IBuilderLite
        {
            return;
        }

        unsafe void DestructorCli()
        {
            unmanaged_event *unmanagedEvent = m_unmanagedEvent;
            if (unmanagedEvent != null)
            {
                unmanaged_event *deleteMe = unmanagedEvent;
                FrameWork_Communication4_implementation_unmanaged_event___dtor_callback(deleteMe);
                WRAP_delete(deleteMe);
                // Clearing the field after deletion makes a repeated teardown a no-op.
                m_unmanagedEvent = null;
            }
        }

        public unsafe void AddCallback(model_view_cross_process* p_model,  model_callback_apc_interface* p_callback)
        {
            FrameWork_Communication4_implementation_unmanaged_event_AddCallback_callback((apc_event*)m_unmanagedEvent, p_model, p_callback);
        }
        public unsafe void RmvCallback(model_view_cross_process* p_model,  model_callback_apc_interface* p_callback)
        {
            FrameWork_Communication4_implementation_unmanaged_event_RmvCallback_callback((apc_event*)m_unmanagedEvent, p_model, p_callback);
        }

        public unsafe bool Wait(uint timeout)
        {
            // The timeout value is passed through unchanged.
            return FrameWork_Communication4_implementation_unmanaged_event_Wait_experimental((apc_event*)m_unmanagedEvent,timeout);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only an explicit Dispose releases the native event; finalization does not.
            if (disposing){
             DestructorCli();
            }
        }

        public void Dispose(){
         this.Dispose(true);
         GC.SuppressFinalize(this);
        }
    }
}
