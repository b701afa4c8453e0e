/*
 * Managed wrappers around native communication objects. Xml wraps a native message, Server a
 * native receive endpoint, CommunicationsServerInterface a native interface with a worker thread,
 * and XmlTree a native XML tree. Each holds a raw pointer, forwards calls through it, and tears it
 * down through the same UnmanagedDestructor whether Dispose(bool) gets true or false. Xml and
 * XmlTree keep an ownership flag: objects built by their own constructors are deleted, while
 * wrappers around a passed-in pointer are not. lifetime_control polls a flag once a second, and
 * its shutdown sets that flag and joins the thread.
 */
using System;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Security;
using FrameWork.Communication3;
using FrameWork.Communication3.xml;
using tree = FrameWork.xml.tree;
using BOOL = System.Int32;


namespace FrameWork.Communication3.CLR
{
    public partial class Xml : IDisposable
    {
        /// <summary>
        /// This is the native message every method forwards to. It stays null if a constructor's
        /// allocation returned null, and it is reset to null after an owned message is deleted.
        /// </summary>
        private unsafe message* m_pUnmanagedXml;
        /// <summary>
        /// True only when this object allocated the message itself and must therefore dispose and
        /// delete it. A wrapper built from a passed-in pointer leaves the message's lifetime alone.
        /// </summary>
        bool m_ownsUnmanagedXml;

        /// <summary>
        /// Wraps an existing native message without taking ownership, so Dispose will not delete
        /// it.
        /// </summary>
        public unsafe Xml(message* ux)
        {
            m_ownsUnmanagedXml = false;
            m_pUnmanagedXml = ux;
        }

        public unsafe Xml(UInt32 max_size)
        {
            m_ownsUnmanagedXml = true;
            // Raw native memory is allocated first and the message is constructed in place. If
            // construction throws, the raw block is freed and the exception is rethrown; a null
            // allocation leaves the pointer null.
            message* memory = (message*)message.New(28);
            try
            {
                m_pUnmanagedXml = (memory != null) ? memory->Construct(max_size) : null;
            }
            catch
            {
                message.Delete(memory);
                throw;
            }
        }

        public unsafe Xml(char* xml_data)
        {
            m_ownsUnmanagedXml = true;
            message* memory = (message*)message.New(28);
            try
            {
                // Uses the same allocate-then-construct sequence as the size constructor, here
                // building the message from a wide-character string with 0 as the second argument.
                m_pUnmanagedXml = (memory != null) ? memory->Construct(xml_data, 0) : null;
            }
            catch
            {
                message.Delete(memory);
                throw;
            }
        }

        public unsafe Xml(sbyte* xml_data)
        {
            m_ownsUnmanagedXml = true;
            message* memory = (message*)message.New(28);
            try
            {
                // Narrow-character counterpart of the wide-string constructor, with the same
                // cleanup on exception.
                m_pUnmanagedXml = (memory != null) ? memory->Construct(xml_data, 0) : null;
            }
            catch
            {
                message.Delete(memory);
                throw;
            }
        }

        // CLR Dispose pattern
        private void MangagedDestructor()
        {
            UnmanagedDestructor();
        }

        // Unmanaged Dispose pattern
        unsafe private void UnmanagedDestructor()
        {
            // A borrowed message is skipped entirely. An owned one is disposed, its memory deleted
            // and the field cleared, so repeated calls do nothing.
            if (m_ownsUnmanagedXml)
            {
                message* deleteMe = m_pUnmanagedXml;
                if (deleteMe != null)
                {
                    deleteMe->Dispose();
                    message.Delete(deleteMe);
                    m_pUnmanagedXml = null;
                }
            }
        }

        public int Broadcast(bool async)
        {
            return 0;
        }

        /// <summary>
        /// Returns the native message's text in narrow characters; the message owns the buffer.
        /// </summary>
        public unsafe sbyte* GetDataA()
        {
            return m_pUnmanagedXml->get_narrow_data();
        }

        /// <summary>
        /// Returns the native message's wide-character buffer directly; the pointer belongs to the
        /// message and is usable only while the message lives.
        /// </summary>
        public unsafe char* GetDataW()
        {
            return m_pUnmanagedXml->get_wide_data();
        }

        public unsafe String GetDataString()
        {
            // Copies the null-terminated wide text into a new managed string, so the result stays
            // valid after the message is released.
            return new String(m_pUnmanagedXml->get_wide_data());
        }

        unsafe public UInt32 Size()
        {
            return 0;
        }

        unsafe public BOOL NoOutstandingPendingProcessings()
        {
            return 0;
        }

        unsafe public bool Parse(FrameWork.xml.node* p_node)
        {
            return m_pUnmanagedXml->Parse(p_node);
        }

        /// <summary>
        /// AddRef and Release forward to the native message's reference count and return its value,
        /// whether or not this wrapper owns the message.
        /// </summary>
        unsafe public int AddRef()
        {
            return m_pUnmanagedXml->AddRef();
        }

        unsafe public int Release()
        {
            return m_pUnmanagedXml->Release();
        }

        #region IDisposable Members

        [HandleProcessCorruptedStateExceptions()]
        protected virtual void Dispose(bool disposing)
        {
            // Both branches reach UnmanagedDestructor, so the native message is torn down the same
            // way from Dispose or from a disposing-false call.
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

        #endregion
    }

    public class Utilities
    {
    }

    public partial class Server : IDisposable
    {
        /// <summary>
        /// Native receive endpoint; Name and QueueDepth read through it, so they must be used only
        /// before Dispose nulls it.
        /// </summary>
        unsafe private receive* m_pUnmanagedServer;

        // CLR Dispose pattern
        private void MangagedDestructor()
        {
            UnmanagedDestructor();
        }

        // Unmanaged Dispose pattern
        unsafe private void UnmanagedDestructor()
        {
            // Unlike Xml, Server has no ownership flag: any non-null pointer is disposed, deleted
            // and then cleared.
            receive * deleteMe = m_pUnmanagedServer;
            if (deleteMe != null)
            {
                deleteMe->Dispose();
                NativeHeap.Delete(deleteMe);
                m_pUnmanagedServer = null;
            }
        }

        unsafe public char* Name
        {
            get
            {
                // Returns the native name buffer itself, not a managed copy.
                return m_pUnmanagedServer->get_name();
            }
        }

        unsafe public int QueueDepth
        {
            get
            {
                return (int)m_pUnmanagedServer->queue_depth();
            }
        }

        #region IDisposable Members

        [HandleProcessCorruptedStateExceptions()]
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

        #endregion
    }

    public abstract partial class CommunicationsServerInterface : IDisposable
    {
        /// <summary>
        /// Public native interface pointer; its m_thread is stopped during Dispose before the
        /// memory is deleted.
        /// </summary>
        unsafe public unmanagedXmlInterface* m_uxi;

        // This is to be implemented in derived classes as a callback. Beware of threading.
        public abstract void ProcessXml(Xml p_msg);

        // CLR Dispose pattern
        private void MangagedDestructor()
        {
            UnmanagedDestructor();
        }

        // Unmanaged Dispose pattern
        unsafe private void UnmanagedDestructor()
        {
            unmanagedXmlInterface * deleteMe = m_uxi;
            if (deleteMe != null)
            {
                // The native thread is stopped and waited for before the delete, so it is no
                // longer running when its memory is freed.
                deleteMe->m_thread.stop_and_wait();
                NativeHeap.Delete(deleteMe);
                m_uxi = null;
            }
        }

        #region IDisposable Members

        [HandleProcessCorruptedStateExceptions()]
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

        #endregion
    }


    public partial class XmlTree : IDisposable
    {
        /// <summary>
        /// This is the native tree every method forwards to. It is null if a constructor's
        /// allocation returned null, and it is reset to null after an owned tree is deleted.
        /// </summary>
        private unsafe tree* m_pUnmanagedXmlTree;
        /// <summary>
        /// Cleared on a child by AddChild and SetChild, so the child wrapper no longer deletes a
        /// tree that a parent now holds.
        /// </summary>
        bool m_ownsUnmanagedXmlTree;    // HACK. Need to stop using shallow pointer copy semantics.

        public unsafe XmlTree(tree* ut)
        {
            m_ownsUnmanagedXmlTree = false;
            m_pUnmanagedXmlTree = ut;
        }
        
        unsafe public XmlTree(char* xml_data)
        {
            m_ownsUnmanagedXmlTree = true;
            tree* memory = (tree*)NativeHeap.New(56);
            try
            {
                // Allocates raw native memory and constructs the tree in place from the wide
                // string, with -1 as the second argument. On exception the block is freed and the
                // exception is rethrown.
                m_pUnmanagedXmlTree = (memory != null) ? memory->Construct(xml_data, -1) : null;
            }
            catch
            {
                NativeHeap.Delete(memory);
                throw;
            }
        }

        unsafe public XmlTree(sbyte* xml_data)
        {
            m_ownsUnmanagedXmlTree = true;
            tree* memory = (tree*)NativeHeap.New(56);
            try
            {
                // Narrow-character counterpart of the wide-string constructor, with the same
                // cleanup on exception.
                m_pUnmanagedXmlTree = (memory != null) ? memory->Construct(xml_data, -1) : null;
            }
            catch
            {
                NativeHeap.Delete(memory);
                throw;
            }
        }

        // CLR Dispose pattern
        private void MangagedDestructor()
        {
            UnmanagedDestructor();
        }

        // Unmanaged Dispose pattern
        unsafe private void UnmanagedDestructor()
        {
            // Only owned trees are disposed and deleted, and the field is nulled so a second call
            // does nothing.
            if (m_ownsUnmanagedXmlTree)
            {
                tree* deleteMe = m_pUnmanagedXmlTree;
                if (deleteMe != null)
                {
                    deleteMe->Dispose();
                    NativeHeap.Delete(deleteMe);
                    m_pUnmanagedXmlTree = null;
                }
            }
        }

        /// <summary>
        /// Hands out the raw tree pointer without transferring ownership; it becomes invalid once
        /// an owning wrapper is disposed.
        /// </summary>
        unsafe public tree* GetUnmanagedPointer()
        {
            return m_pUnmanagedXmlTree;
        }

        unsafe public void Clear()
        {
            m_pUnmanagedXmlTree->Clear();
        }

        unsafe public String Type()
        {
            return new String(m_pUnmanagedXmlTree->type());
        }

        unsafe public Int32 NoParameters()
        {
            return m_pUnmanagedXmlTree->no_parameters();
        }

        unsafe public String Text()
        {
            return new String(m_pUnmanagedXmlTree->get_text());
        }

        unsafe public Int32 NoChildren()
        {
            return m_pUnmanagedXmlTree->no_children();
        }

        unsafe public XmlTree GetChild(int idx)
        {
            // The returned wrapper does not own the child subtree, so disposing it leaves the
            // parent intact. It is usable only while the parent tree lives.
            return new XmlTree(m_pUnmanagedXmlTree->child(idx));
        }

        unsafe public XmlTree GetParent()
        {
            // A null native parent yields null rather than a wrapper; a non-null parent is wrapped
            // without ownership.
            var parent = m_pUnmanagedXmlTree->get_parent();
            if (parent != null)
            {
                return new XmlTree(parent);
            }
            return null;
        }

        unsafe public void RemoveAllParameters()
        {
            m_pUnmanagedXmlTree->remove_parameters();
        }

        unsafe public void RemoveAllChildren()
        {
            m_pUnmanagedXmlTree->remove_children();
        }

        unsafe public void AddChild(XmlTree newChild)
        {
            // Ownership moves to this tree: the child's flag is cleared before the pointer is
            // pushed, so disposing the child wrapper later will not delete a node the parent still
            // holds.
            newChild.m_ownsUnmanagedXmlTree = false;
            m_pUnmanagedXmlTree->push_child(newChild.m_pUnmanagedXmlTree);
        }

        unsafe public void SetChild(int idx, XmlTree newChild)
        {
            newChild.m_ownsUnmanagedXmlTree = false;
            // Same ownership transfer as AddChild, but the child is placed at the given index
            // instead of appended.
            m_pUnmanagedXmlTree->set_child(idx, newChild.m_pUnmanagedXmlTree);
        }

        unsafe public string GetOutput()
        {
            // First, figure out how much memory is needed.
            uint count = (uint)(m_pUnmanagedXmlTree->no_characters_needed() + 1);
            // The extra one is for the terminating null, and count << 1 turns UTF-16 characters
            // into bytes. For example, 10 characters needed gives count 11 and a request of 22
            // bytes. Counts above int.MaxValue would overflow the shift, so uint.MaxValue is
            // requested instead.
            char* p_data_str = (char*)NativeHeap.NewArray((count <= int.MaxValue) ? count << 1 : uint.MaxValue);
 
            m_pUnmanagedXmlTree->to_char_directly(p_data_str);
            // The text is copied into a managed string up to its null terminator before the native
            // buffer is freed.
            string returnMe = new string(p_data_str);
            NativeHeap.DeleteArray(p_data_str);

            return returnMe;

        }

        #region IDisposable Members

        [HandleProcessCorruptedStateExceptions()]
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

        #endregion
    }

    public class lifetime_control : IDisposable
    {
        long m_dead_at;
        System.Threading.Thread m_thread;
        /// <summary>
        /// Set by shutdown and polled by thread_proc; the loop exits on the first check after the
        /// flag becomes true.
        /// </summary>
        bool m_b_shutdown;

        #region IDisposable Members

        /// <summary>
        /// Public implementation of Dispose pattern callable by consumers.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        // CLR Dispose pattern
        private void MangagedDestructor()
        {
            shutdown();
        }

        public void shutdown()
        {
            m_b_shutdown = true;
            // Join is skipped when no thread is stored. Otherwise it blocks until thread_proc next
            // sees the flag, which can take up to about one sleep period.
            m_thread?.Join();
            m_thread = null;
        }

        void thread_proc()
        {
            // Returns at once if shutdown already ran; otherwise it sleeps one second between
            // checks of the flag.
            if (!m_b_shutdown)
            {
                do
                {
                    System.Threading.Thread.Sleep(1000); // 1 second
                }
                while (!m_b_shutdown);
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only the disposing path does any work; a disposing-false call leaves the thread
            // untouched.
            if (disposing)
            {
                // Dispose managed resources.
                MangagedDestructor();
            }
        }
    }
}
