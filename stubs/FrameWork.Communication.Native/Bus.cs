// Stand-in for the communication bus's native side: native heap, handles and the loopback transport. A server
// listens on 127.0.0.1 and writes its port to %TEMP%/FrameWork.Communication3/<escaped name>.port; a send reads that file.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace FrameWork.Communication3
{
    /// <summary>Native client of the bus; the stand-in's sends need no client state.</summary>
    public struct client { }

    /// <summary>Native structs hold only an id; the object behind it lives here.</summary>
    internal static class Handles
    {
        static readonly Dictionary<int, object> s_objects = new Dictionary<int, object>();
        static int s_next;

        public static int Add(object o) { lock (s_objects) { s_objects[++s_next] = o; return s_next; } }
        public static T Get<T>(int id) where T : class { lock (s_objects) { object o; s_objects.TryGetValue(id, out o); return o as T; } }
        public static T Remove<T>(int id) where T : class { lock (s_objects) { T o = Get<T>(id); s_objects.Remove(id); return o; } }
    }

    /// <summary>Null-terminated wide copies of managed strings, one buffer a slot.</summary>
    internal static unsafe class Text
    {
        public static char* Copy(string s, ref IntPtr slot)
        {
            Free(ref slot);
            slot = Marshal.AllocHGlobal((s.Length + 1) * 2);
            char* p = (char*)slot;
            for (int i = 0; i < s.Length; i++) p[i] = s[i];
            p[s.Length] = '\0';
            return p;
        }
        public static void Free(ref IntPtr slot) { if (slot != IntPtr.Zero) Marshal.FreeHGlobal(slot); slot = IntPtr.Zero; }
        public static string From(char* p, int length) { return length > 0 ? new string(p, 0, length) : new string(p); }
    }

    internal static class Bus
    {
        public static readonly string Folder = Path.Combine(Path.GetTempPath(), "FrameWork.Communication3");

        public static string PortFile(string name) { return Path.Combine(Folder, Uri.EscapeDataString(name) + ".port"); }

        /// <summary>Delivers one frame to the named server; false when no server holds the name or it does not acknowledge.</summary>
        public static bool Send(string dest, byte[] payload, uint timeout)
        {
            int port;
            // Port files are read and written sharing both ways: Mono checks file sharing in-process, and a server
            // writing its file while a sender polls it would otherwise be refused.
            try { using (var r = new StreamReader(new FileStream(PortFile(dest), FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))) port = int.Parse(r.ReadToEnd()); }
            catch (IOException) { return false; }
            catch (FormatException) { return false; }
            try
            {
                using (TcpClient c = new TcpClient())
                {
                    c.SendTimeout = c.ReceiveTimeout = timeout > int.MaxValue ? 0 : (int)timeout;
                    c.Connect(IPAddress.Loopback, port);
                    NetworkStream s = c.GetStream();
                    byte[] name = Encoding.UTF8.GetBytes(dest);
                    s.Write(BitConverter.GetBytes(name.Length), 0, 4);
                    s.Write(name, 0, name.Length);
                    s.Write(BitConverter.GetBytes(payload.Length), 0, 4);
                    s.Write(payload, 0, payload.Length);
                    return s.ReadByte() == 1;
                }
            }
            catch (SocketException) { return false; }
            catch (IOException) { return false; }
        }
    }

    /// <summary>A named server's listener: a frame (the name, then the payload, each after its length) addressed to it goes into the queue, then is acknowledged.</summary>
    internal sealed class Inbox
    {
        readonly TcpListener m_listener = new TcpListener(IPAddress.Loopback, 0);
        readonly BlockingCollection<byte[]> m_queue;
        readonly string m_file, m_port;
        public readonly string Name;

        public Inbox(string name, BlockingCollection<byte[]> queue)
        {
            Name = name;
            m_queue = queue;
            m_listener.Start();
            Directory.CreateDirectory(Bus.Folder);
            m_file = Bus.PortFile(name);
            m_port = ((IPEndPoint)m_listener.LocalEndpoint).Port.ToString();
            using (var w = new StreamWriter(new FileStream(m_file, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))) w.Write(m_port);
            new Thread(Accept) { IsBackground = true, Name = name }.Start();
        }


        void Accept()
        {
            try
            {
                while (true)
                {
                    TcpClient c = m_listener.AcceptTcpClient();
                    ThreadPool.QueueUserWorkItem(_ => Read(c));
                }
            }
            catch (SocketException) { }
            catch (InvalidOperationException) { } // a disposed listener, or under Mono a stopped one ("Not listening")
        }

        void Read(TcpClient c)
        {
            using (c)
            {
                try
                {
                    NetworkStream s = c.GetStream();
                    // A port file left by a server that is gone can point at another server: only the named one takes the frame.
                    if (Encoding.UTF8.GetString(ReadAll(s, BitConverter.ToInt32(ReadAll(s, 4), 0))) != Name) return;
                    byte[] data = ReadAll(s, BitConverter.ToInt32(ReadAll(s, 4), 0));
                    m_queue.Add(data);
                    s.WriteByte(1);
                }
                catch (IOException) { }
                catch (InvalidOperationException) { } // closed queue: not acknowledged
            }
        }

        static byte[] ReadAll(Stream s, int count)
        {
            byte[] data = new byte[count];
            for (int read = 0, n; read < count; read += n)
                if ((n = s.Read(data, read, count - read)) <= 0) throw new IOException("connection closed");
            return data;
        }

        public void Close()
        {
            m_listener.Stop();
            try { if (File.ReadAllText(m_file) == m_port) File.Delete(m_file); }
            catch (IOException) { }
        }
    }
}

namespace FrameWork.Communication3.CLR
{
    /// <summary>The native heap (new and delete).</summary>
    public static unsafe class NativeHeap
    {
        public static void* New(uint size) { return (void*)Marshal.AllocHGlobal(new IntPtr(size)); }
        public static void Delete(void* p) { if (p != null) Marshal.FreeHGlobal((IntPtr)p); }
        public static void* NewArray(uint size) { return New(size); }
        public static void DeleteArray(void* p) { Delete(p); }
    }
}
