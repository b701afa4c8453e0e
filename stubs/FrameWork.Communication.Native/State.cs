// Stand-in for the communication bus's native side: named shared states. Each is a file under
// %TEMP%/FrameWork.Communication3/state (a version number, then the bytes), so processes on this machine share it;
// a watch thread tells registered callbacks when a state's version moves.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using FrameWork.Communication3.CLR;
using FrameWork.Communication3;
using FrameWork.Communication3.implementation;

namespace FrameWork.Communication4.implementation
{
    public interface IHasApcChanged
    {
        void ApcChanged();
    }

    /// <summary>Same layout as apc_implementation: the id of the owner to call.</summary>
    public struct model_callback_apc_interface
    {
        internal int m_id;
    }

    public struct critical_section_non_recursive { }

    /// <summary>The version of the shared state that a local copy last saw.</summary>
    public unsafe struct state_data
    {
        public long m_version;

        public static state_data* Create()
        {
            state_data* p = (state_data*)NativeHeap.New((uint)sizeof(state_data));
            p->m_version = 0;
            return p;
        }

        public void Destroy() { fixed (state_data* p = &this) NativeHeap.Delete(p); }
    }

    public unsafe struct model_view_cross_process
    {
        int m_id;

        internal sealed class body
        {
            public string name, file;
            public IntPtr text;

            /// <summary>Runs work on the locked file; false when it is locked and blocking is false.</summary>
            public bool Locked(bool blocking, Action<FileStream> work)
            {
                while (true)
                {
                    try
                    {
                        using (FileStream fs = new FileStream(file, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None))
                            work(fs);
                        return true;
                    }
                    catch (IOException)
                    {
                        if (!blocking) return false;
                        Thread.Sleep(1);
                    }
                }
            }

            public static long Version(FileStream fs) { return fs.Length < 8 ? 0 : new BinaryReader(fs).ReadInt64(); }
        }

        internal body Body { get { return Handles.Get<body>(m_id); } }

        public static model_view_cross_process* Create(char* name)
        {
            string folder = Path.Combine(Path.GetTempPath(), "FrameWork.Communication3", "state");
            Directory.CreateDirectory(folder);
            string n = new string(name);
            model_view_cross_process* p = (model_view_cross_process*)NativeHeap.New((uint)sizeof(model_view_cross_process));
            p->m_id = Handles.Add(new body { name = n, file = Path.Combine(folder, Uri.EscapeDataString(n)) });
            return p;
        }

        public char* Name() { body b = Body; return Text.Copy(b.name, ref b.text); }

        public bool Valid() { body b = Body; return b != null && File.Exists(b.file); }

        public void Destroy()
        {
            body b = Handles.Remove<body>(m_id);
            if (b != null) Text.Free(ref b.text);
            fixed (model_view_cross_process* p = &this) NativeHeap.Delete(p);
        }

        /// <summary>The shared version, 0 before the first write; -1 when the state is locked and blocking is false.</summary>
        public long version(bool blocking)
        {
            long v = -1;
            Body.Locked(blocking, fs => v = body.Version(fs));
            return v;
        }

        /// <summary>Reads the shared bytes and their version; false when locked and blocking is false.</summary>
        public bool read(bool blocking, out byte[] data, out long version)
        {
            byte[] d = null;
            long v = 0;
            bool ok = Body.Locked(blocking, fs =>
            {
                v = body.Version(fs);
                d = new byte[Math.Max(0, fs.Length - 8)];
                fs.Read(d, 0, d.Length);
            });
            data = d;
            version = v;
            return ok;
        }

        /// <summary>Writes the bytes as the next version only when the shared version is still expected_version.</summary>
        public bool write(long expected_version, byte[] data, out long version)
        {
            long v = 0;
            bool written = false;
            Body.Locked(true, fs =>
            {
                v = body.Version(fs);
                if (v != expected_version) return;
                fs.SetLength(0);
                fs.Write(BitConverter.GetBytes(++v), 0, 8);
                fs.Write(data, 0, data.Length);
                written = true;
            });
            version = v;
            return written;
        }
    }

    /// <summary>Polls the states that callbacks are registered on and calls the owners when a version moves.</summary>
    internal static unsafe class Watch
    {
        sealed class entry { public model_view_cross_process.body model; public int apc; public AutoResetEvent signal; public long last; }

        static readonly List<entry> s_entries = new List<entry>();
        static Thread s_thread;

        public static void Add(model_view_cross_process* model, model_callback_apc_interface* apc, AutoResetEvent signal)
        {
            entry e = new entry { model = model->Body, apc = apc->m_id, signal = signal, last = model->version(true) };
            lock (s_entries)
            {
                s_entries.Add(e);
                if (s_thread != null) return;
                s_thread = new Thread(Run) { IsBackground = true };
                s_thread.Start();
            }
        }

        public static void Remove(model_view_cross_process* model, model_callback_apc_interface* apc)
        {
            model_view_cross_process.body b = model->Body;
            int id = apc->m_id;
            lock (s_entries) s_entries.RemoveAll(e => e.model == b && e.apc == id);
        }

        static void Run()
        {
            while (true)
            {
                Thread.Sleep(20);
                entry[] entries;
                lock (s_entries) entries = s_entries.ToArray();
                foreach (entry e in entries)
                {
                    long v = -1;
                    e.model.Locked(false, fs => v = model_view_cross_process.body.Version(fs));
                    if (v < 0 || v == e.last) continue;
                    e.last = v;
                    if (e.signal != null) e.signal.Set();
                    IHasApcChanged owner = Handles.Get<IHasApcChanged>(e.apc);
                    if (owner != null) owner.ApcChanged();
                }
            }
        }
    }

    /// <summary>Native side of a managed callback: registers the state's notification with the watch.</summary>
    public unsafe struct unmanaged_callback
    {
        int m_id;

        public unmanaged_callback* Construct(object owner)
        {
            m_id = Handles.Add(owner);
            fixed (unmanaged_callback* p = &this) return p;
        }

        public void add_local_callback(model_view_cross_process* p_model, model_callback_apc_interface* p_callback) { Watch.Add(p_model, p_callback, null); }
        public void remove_local_callback(model_view_cross_process* p_model, model_callback_apc_interface* p_callback) { Watch.Remove(p_model, p_callback); }
        public void Dispose() { Handles.Remove<object>(m_id); }
    }

    /// <summary>Native side of a managed event: a change also sets the event that wait blocks on.</summary>
    public unsafe struct unmanaged_event
    {
        int m_id;

        public unmanaged_event* Construct(object owner)
        {
            m_id = Handles.Add(new AutoResetEvent(false));
            fixed (unmanaged_event* p = &this) return p;
        }

        public void add_local_callback(model_view_cross_process* p_model, model_callback_apc_interface* p_callback) { Watch.Add(p_model, p_callback, Handles.Get<AutoResetEvent>(m_id)); }
        public void remove_local_callback(model_view_cross_process* p_model, model_callback_apc_interface* p_callback) { Watch.Remove(p_model, p_callback); }

        public bool wait(uint timeout) { return Handles.Get<AutoResetEvent>(m_id).WaitOne(timeout > int.MaxValue ? Timeout.Infinite : (int)timeout); }

        public void Dispose() { AutoResetEvent e = Handles.Remove<AutoResetEvent>(m_id); if (e != null) e.Close(); }
    }
}
