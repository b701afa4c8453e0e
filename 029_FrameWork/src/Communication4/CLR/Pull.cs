/*
 * Typed view over a native pull object. Data is held as IBuilderLite and cast to ValueType on
 * request, and disposing in either mode destroys the native pull once.
 */
using System;
using Google.ProtocolBuffers;
using FrameWork.Communication3.xml;
using FrameWork.Communication3.implementation;
using FrameWork.Communication3.raw;

namespace FrameWork.Communication4.CLR
{
    public partial class Pull<ValueType> : IDisposable
        where ValueType : IBuilderLite
    {
        IBuilderLite _data;
        unsafe pull *m_raw_pull;
    
        private unsafe void DestructorCli()
        {
            pull *rawPull = m_raw_pull;
            if (rawPull != null)
            {
                pull *deleteMe = rawPull;
                FrameWork_Communication3_raw_pull___dtor_xml(deleteMe);
                WRAP_delete(deleteMe);
                // Clearing the field makes a second Dispose a no-op.
                m_raw_pull = null;
            }
        }

        public bool CheckForUpdate()
        {
            return CheckForUpdate(UInt32.MaxValue);  // default value for timeout!
        }

        public static explicit operator ValueType(Pull<ValueType> obj)
        {
         // The cast throws if the held data is of another type; GetData behaves the same.
         return (ValueType) obj._data;
        }

        public ValueType GetData()
        {
         return (ValueType) _data;
        }

        protected virtual void Dispose(bool disposing)
        {
            // Both branches tear down the native pull, so it is released whether the object is
            // disposed explicitly or finalized.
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
