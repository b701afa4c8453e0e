/*
 * ReceiveCallback is the base for handlers notified with a Receive. Receive holds typed data, a
 * callback and a native receive implementation, which disposing in either mode destroys once.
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
    public abstract class ReceiveCallback
    {
        /// <summary>
        /// Implementations get the Receive itself and can read the update through GetData or the
        /// explicit conversion.
        /// </summary>
        public abstract void Changed<ValueType>(Receive<ValueType> data)
            where ValueType : IBuilderLite;
    }


    /**
     * @inherit 
     */
    public partial class Receive<ValueType> : IHasReceiveChanged, IDisposable
        where ValueType : IBuilderLite
    {
        IBuilderLite _data;

        ReceiveCallback _callback;

        unsafe receive_implementation* m_receive_implementation;

        unsafe void DestructorCli()
        {
            receive_implementation *receiveImplementation = m_receive_implementation;
            if (receiveImplementation != null)
            {
                receive_implementation* deleteMe = receiveImplementation;
                FrameWork_Communication4_implementation_receive_implementation___dtor_callback(deleteMe);
                WRAP_delete(deleteMe);
                // Nulling after deletion makes a repeated Dispose a no-op.
                m_receive_implementation = null;
            }
        }

        public static explicit operator ValueType(Receive<ValueType> obj)
        {
            // Both the conversion and GetData cast the stored IBuilderLite and throw if it holds
            // another type.
            return (ValueType)obj._data;
        }

        public ValueType GetData()
        {
            return (ValueType)_data;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing) {
                DestructorCli();
            }
            else {
                DestructorCli();
            }
        }

        public void Dispose(){
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

    }
}
