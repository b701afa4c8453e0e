// Stand-in for the communication bus's native side: raw (byte) messages, pulls and receivers over the loopback transport.
using System;
using System.Collections.Concurrent;
using System.Runtime.InteropServices;
using System.Threading;
using FrameWork.Communication3.CLR;
using FrameWork.Communication3.raw;

namespace FrameWork.Communication3.raw
{
    public unsafe struct message
    {
        int m_id;

        sealed class body { public byte[] data; public IntPtr ptr; }

        internal static message* Create(byte[] data)
        {
            message* p = (message*)NativeHeap.New((uint)sizeof(message));
            p->m_id = Handles.Add(new body { data = data });
            return p;
        }

        public void* get_ptr()
        {
            body b = Handles.Get<body>(m_id);
            if (b.ptr == IntPtr.Zero)
            {
                b.ptr = Marshal.AllocHGlobal(Math.Max(1, b.data.Length));
                Marshal.Copy(b.data, 0, b.ptr, b.data.Length);
            }
            return (void*)b.ptr;
        }

        public uint size() { return (uint)Handles.Get<body>(m_id).data.Length; }

        /// <summary>The stand-in's wire carries no type flag, so no payload is marked as a protocol buffer.</summary>
        public bool is_protocol_buffer() { return false; }

        /// <summary>Frees the payload and the message itself.</summary>
        public void Destroy()
        {
            body b = Handles.Remove<body>(m_id);
            if (b != null && b.ptr != IntPtr.Zero) Marshal.FreeHGlobal(b.ptr);
            fixed (message* p = &this) NativeHeap.Delete(p);
        }

        /// <summary>Sends size bytes to the pull or receiver named dest; false when none holds the name.</summary>
        public static bool send(char* dest, byte* data, uint size, uint timeout)
        {
            byte[] bytes = new byte[size];
            if (size > 0) Marshal.Copy((IntPtr)data, bytes, 0, (int)size);
            return Bus.Send(new string(dest), bytes, timeout);
        }
    }

    /// <summary>A named server whose messages are taken one at a time by get.</summary>
    public unsafe struct pull
    {
        int m_id;

        sealed class body { public readonly BlockingCollection<byte[]> queue = new BlockingCollection<byte[]>(); public Inbox inbox; }

        public pull* Construct(char* name)
        {
            body b = new body();
            b.inbox = new Inbox(new string(name), b.queue);
            m_id = Handles.Add(b);
            fixed (pull* p = &this) return p;
        }

        /// <summary>The next message, waiting up to timeout milliseconds (0xFFFFFFFF waits without limit); null when none came.</summary>
        public message* get(uint timeout)
        {
            byte[] data;
            if (!Handles.Get<body>(m_id).queue.TryTake(out data, timeout > int.MaxValue ? Timeout.Infinite : (int)timeout)) return null;
            return message.Create(data);
        }

        public void Dispose()
        {
            body b = Handles.Remove<body>(m_id);
            if (b != null) b.inbox.Close();
        }
    }
}

namespace FrameWork.Communication3.implementation
{
    public unsafe interface IHasReceiveChanged
    {
        void DeliverRaw(message* p_msg);
    }

    /// <summary>A named server whose thread delivers each message to its owner, then destroys it.</summary>
    public unsafe struct receive_implementation
    {
        int m_id;

        sealed class body { public readonly BlockingCollection<byte[]> queue = new BlockingCollection<byte[]>(); public Inbox inbox; public Thread thread; }

        public receive_implementation* Construct(char* name, IHasReceiveChanged owner)
        {
            body b = new body();
            b.inbox = new Inbox(new string(name), b.queue);
            b.thread = new Thread(() =>
            {
                foreach (byte[] data in b.queue.GetConsumingEnumerable())
                {
                    message* p = message.Create(data);
                    owner.DeliverRaw(p);
                    p->Destroy();
                }
            }) { IsBackground = true };
            b.thread.Start();
            m_id = Handles.Add(b);
            fixed (receive_implementation* p = &this) return p;
        }

        public void Dispose()
        {
            body b = Handles.Remove<body>(m_id);
            if (b == null) return;
            b.inbox.Close();
            b.queue.CompleteAdding();
            if (Thread.CurrentThread != b.thread) b.thread.Join();
        }
    }

    /// <summary>The native end of a state's change notification: it calls its owner's ApcChanged.</summary>
    public unsafe struct apc_implementation
    {
        internal int m_id;

        public apc_implementation* Construct(FrameWork.Communication4.implementation.IHasApcChanged owner)
        {
            m_id = Handles.Add(owner);
            fixed (apc_implementation* p = &this) return p;
        }

        public void Dispose() { Handles.Remove<object>(m_id); }
    }
}
