/*
 * Pulls native messages and merges their bytes into a managed protocol buffer builder.
 * CheckForUpdate fetches one message with a timeout, copies its payload into a byte array, merges
 * it into the builder and destroys the native message. GetData and the explicit cast return the
 * builder as ValueType, and Dispose disposes and deletes the native pull object.
 */
using System;
using Google.ProtocolBuffers;
using FrameWork.Communication3;
using FrameWork.Communication3.CLR;
using FrameWork.Communication3.raw;

namespace FrameWork.Communication4.CLR
{
    public partial class Pull<ValueType> : IDisposable where ValueType : IBuilderLite
    {
        private IBuilderLite _data;

        unsafe private pull* m_raw_pull;


        // CLR Dispose pattern
        private void MangagedDestructor()
        {
            UnmanagedDestructor();
        }

        // Unmanaged Dispose pattern
        private unsafe void UnmanagedDestructor()
        {
            pull* deleteMe = m_raw_pull;
            // The field is cleared before teardown, so a repeated call finds null and does
            // nothing.
            m_raw_pull = null;
            if (deleteMe != null)
            {
                deleteMe->Dispose();
                NativeHeap.Delete(deleteMe);
                m_raw_pull = null;
            }
        }

        unsafe public bool CheckForUpdate(UInt32 timeout)
        {
            // A null message means no data, and the builder is left unchanged.
            message* p_msg = m_raw_pull->get(timeout);
            if (p_msg == null)
            {
                return false; // no data
            }

            byte* segment = (byte*)p_msg->get_ptr();
            // The payload is copied byte by byte into managed memory, so the native message can be
            // destroyed right after the merge.
            byte[] bytes = new byte[(int)p_msg->size()];
            for (int i = 0; i < (int)p_msg->size(); i++)
            {
                bytes[i] = segment[i];
            }

            // Merges into the existing builder, so fields absent from this message keep their
            // earlier values.
            _data.WeakMergeFrom(ByteString.Unsafe.FromBytes(bytes));
            p_msg->Destroy();
            return true; // success
        }

        public bool CheckForUpdate()
        {
            // Passes 0xFFFFFFFF, the largest UInt32, as the timeout.
            return CheckForUpdate(0xFFFFFFFF);
        }

        public static explicit operator ValueType(Pull<ValueType> obj)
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
