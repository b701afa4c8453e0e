/*
 * Delivers raw native messages into a managed protocol buffer builder and notifies a
 * ReceiveCallback. DeliverRaw copies a message's bytes, merges them into the builder and then
 * calls the callback's Changed with this Receive, so the callback sees the updated data. GetData
 * and the explicit cast return the builder as ValueType, and Dispose disposes and deletes the
 * native receive object.
 */
using System;
using Google.ProtocolBuffers;
using Google.ProtocolBuffers.Collections;
using FrameWork.Communication3.CLR;
using FrameWork.Communication3.raw;
using FrameWork.Communication3.implementation;


namespace FrameWork.Communication4.CLR
{
    public abstract class ReceiveCallback
    {
        /// <summary>
        /// Implemented by consumers and called from DeliverRaw after each accepted message has been
        /// merged.
        /// </summary>
        public abstract void Changed<ValueType>(Receive<ValueType> data)  where ValueType : IBuilderLite;
    }

    public partial class Receive<ValueType> : IHasReceiveChanged, IDisposable where ValueType : IBuilderLite
    {
        ReceiveCallback _callback;
        IBuilderLite _data;

        unsafe private receive_implementation* m_receive_implementation;

        // CLR Dispose pattern
        private void MangagedDestructor()
        {
            UnmanagedDestructor();
        }

        // Unmanaged Dispose pattern
        private unsafe void UnmanagedDestructor()
        {
            receive_implementation * deleteMe = m_receive_implementation;
            if (deleteMe != null)
            {
                deleteMe->Dispose();
                NativeHeap.Delete(deleteMe);
                m_receive_implementation = null;
            }
        }

        unsafe public virtual void DeliverRaw(message * p_xml_msg)
        {
            // Only messages whose is_protocol_buffer check returns false are copied and reported;
            // any other message is dropped without a callback.
            if (!p_xml_msg->is_protocol_buffer())
            {
                // For an empty message no pointer is read: the array has length zero and the loop
                // never runs, so the null segment is never dereferenced.
                byte * segment = (p_xml_msg->size() == 0) ? null : (byte*)p_xml_msg->get_ptr();

                byte[] bytes = new byte[p_xml_msg->size()];
                for (int i = 0; i < p_xml_msg->size(); i++)
                {
                    bytes[i] = segment[i];
                }

                _data.WeakMergeFrom(ByteString.Unsafe.FromBytes(bytes));
                // The callback runs synchronously after the merge, on whichever thread called
                // DeliverRaw.
                _callback.Changed<ValueType>(this);
            }
        }

        public static explicit operator ValueType(Receive<ValueType> obj)
        {
            return (ValueType)obj._data;
        }

        public ValueType GetData()
        {
            return (ValueType)_data;
        }

        #region IDisposable Members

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
                MangagedDestructor();
            }
            else
            {
                // free unmanaged resources
                UnmanagedDestructor();
            }
        }

        #endregion
    }
}
