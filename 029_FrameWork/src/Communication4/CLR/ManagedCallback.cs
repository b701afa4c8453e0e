/*
 * Abstract managed callback that creates a native unmanaged_callback bound to itself and registers
 * or removes it against model views. Subclasses implement Changed to react to state updates.
 * AddCallback and RmvCallback forward the native object together with the model and callback
 * pointers, and Dispose destroys it.
 */
using System;
using Google.ProtocolBuffers;
using FrameWork.Communication3.implementation;
using FrameWork.Communication4.implementation;

namespace FrameWork.Communication4.CLR
{
    /**
     * @internal
     */
    public abstract partial class ManagedCallback : ICallbackInterface, IDisposable
    {
        unsafe unmanaged_callback *m_unmanagedCallback;

        public unsafe ManagedCallback()
        {
            // The native object is constructed in place with this wrapper as its target. A null
            // allocation leaves the field null, and a constructor exception frees the block and
            // rethrows.
            void* memory = WRAP_new(0x8);//8
            unmanaged_callback* constructed;
            try
            {
                if (memory != null)
                    constructed = FrameWork_Communication4_implementation_unmanaged_callback___ctor_callback_1(memory, this);
                else
                    constructed = null;
                m_unmanagedCallback = constructed;
            }
            catch
            {
                WRAP_delete(memory);
                throw;
            }
        }

        public abstract void Changed<ValueType>(StateData<ValueType> data) 
            where ValueType : IBuilderLite;

        unsafe void DestructorCli()
        {
            unmanaged_callback *callback = m_unmanagedCallback;
            if (callback != null){
                unmanaged_callback *deleteMe = callback;
                // The field is cleared before destruction, so a repeated Dispose finds null and
                // does nothing.
                m_unmanagedCallback = null;
                FrameWork_Communication4_implementation_unmanaged_callback___dtor_callback(deleteMe);
                WRAP_delete(deleteMe);
            }
        }

       public unsafe void AddCallback(model_view_cross_process *p_model,  model_callback_apc_interface *p_callback)
        {
            FrameWork_Communication4_implementation_unmanaged_callback_AddCallback_callback((apc_thread_pool_cache*)m_unmanagedCallback, p_model, p_callback);
        }
        public unsafe void RmvCallback(model_view_cross_process *p_model,  model_callback_apc_interface *p_callback)
        {
            FrameWork_Communication4_implementation_unmanaged_callback_RmvCallback_callback((apc_thread_pool_cache*)m_unmanagedCallback, p_model, p_callback);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Finalization does not destroy the native object; only an explicit Dispose does.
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
