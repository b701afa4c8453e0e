// Stand-in for the communication bus's native side: XML messages, named XML servers with their delivery thread,
// and the native XML tree (over System.Xml.Linq).
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Text;
using System.Threading;
using FrameWork.Communication3.CLR;
using System.Xml;
using System.Xml.Linq;

namespace FrameWork.Communication3.xml
{
    public unsafe delegate void xml_callback(message* p_msg);

    public unsafe struct message
    {
        int m_id;

        sealed class body { public string text; public int refs = 1; public IntPtr wide, narrow; }

        public static void* New(int size) { return NativeHeap.New((uint)size); }
        public static void Delete(void* p) { NativeHeap.Delete(p); }

        /// <summary>An empty message; the stand-in's text grows as needed, so max_size is not a limit.</summary>
        public message* Construct(uint max_size) { return Init(""); }
        /// <summary>A length of 0 or less reads up to the terminating null.</summary>
        public message* Construct(char* data, int length) { return Init(Text.From(data, length)); }
        public message* Construct(sbyte* data, int length) { return Init(length > 0 ? new string(data, 0, length) : new string(data)); }

        internal message* Init(string text)
        {
            m_id = Handles.Add(new body { text = text });
            fixed (message* p = &this) return p;
        }

        public void Dispose()
        {
            body b = Handles.Remove<body>(m_id);
            if (b != null) { Text.Free(ref b.wide); Text.Free(ref b.narrow); }
        }

        public char* get_wide_data() { body b = Handles.Get<body>(m_id); return Text.Copy(b.text, ref b.wide); }
        /// <summary>The text in the narrow characters that Construct(sbyte*, int) reads.</summary>
        public sbyte* get_narrow_data() { body b = Handles.Get<body>(m_id); Text.Free(ref b.narrow); b.narrow = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(b.text); return (sbyte*)b.narrow; }

        /// <summary>Parses the text into the node: its name, attributes and children are replaced.</summary>
        public bool Parse(FrameWork.xml.node* p_node)
        {
            XElement target = FrameWork.xml.tree.ElementOf(p_node->m_id);
            XElement parsed;
            try { parsed = XElement.Parse(Handles.Get<body>(m_id).text); }
            catch (XmlException) { return false; }
            target.RemoveAll();
            target.Name = parsed.Name;
            target.Add(parsed.Attributes(), parsed.Nodes());
            return true;
        }

        public int AddRef() { body b = Handles.Get<body>(m_id); return b == null ? 0 : Interlocked.Increment(ref b.refs); }

        /// <summary>The last reference frees the text.</summary>
        public int Release()
        {
            body b = Handles.Get<body>(m_id);
            if (b == null) return 0;
            int refs = Interlocked.Decrement(ref b.refs);
            if (refs == 0) Dispose();
            return refs;
        }

        /// <summary>Sends the text to the server named dest; false when none holds the name. A timeout of 0 waits without limit.</summary>
        public bool send(char* dest, uint timeout)
        {
            return Bus.Send(new string(dest), Encoding.UTF8.GetBytes(Handles.Get<body>(m_id).text), timeout);
        }
    }

    /// <summary>The native delivery object of a server: its thread hands each queued message to the callback.</summary>
    public unsafe struct unmanagedXmlInterface
    {
        public int m_id;
        public thread m_thread;

        public unmanagedXmlInterface* Construct(xml_callback callback)
        {
            m_thread.Construct(callback);
            fixed (unmanagedXmlInterface* p = &this) return p;
        }
    }

    public unsafe struct thread
    {
        int m_id;

        internal sealed class body { public readonly BlockingCollection<byte[]> queue = new BlockingCollection<byte[]>(); public Thread thread; }

        internal void Construct(xml_callback callback)
        {
            body b = new body();
            m_id = Handles.Add(b);
            b.thread = new Thread(() => Run(b, callback)) { IsBackground = true };
            b.thread.Start();
        }

        internal body Body { get { return Handles.Get<body>(m_id); } }

        static void Run(body b, xml_callback callback)
        {
            foreach (byte[] data in b.queue.GetConsumingEnumerable())
            {
                message m = default(message);
                message* p = m.Init(Encoding.UTF8.GetString(data));
                callback(p);
                p->Release();
            }
        }

        public void stop_and_wait()
        {
            body b = Handles.Remove<body>(m_id);
            if (b == null) return;
            b.queue.CompleteAdding();
            if (Thread.CurrentThread != b.thread) b.thread.Join();
        }
    }

    /// <summary>A named XML server: messages sent to its name are queued on the delivery object's thread.</summary>
    public unsafe struct receive
    {
        int m_id;

        sealed class body { public Inbox inbox; public thread.body delivery; public IntPtr name; }

        public receive* Construct(char* name, unmanagedXmlInterface* p_dst, bool high_priority)
        {
            thread.body delivery = p_dst->m_thread.Body;
            if (high_priority) delivery.thread.Priority = ThreadPriority.AboveNormal;
            m_id = Handles.Add(new body { inbox = new Inbox(new string(name), delivery.queue), delivery = delivery });
            fixed (receive* p = &this) return p;
        }

        public void Dispose()
        {
            body b = Handles.Remove<body>(m_id);
            if (b == null) return;
            b.inbox.Close();
            Text.Free(ref b.name);
        }

        public char* get_name() { body b = Handles.Get<body>(m_id); return Text.Copy(b.inbox.Name, ref b.name); }

        public uint queue_depth() { return (uint)Handles.Get<body>(m_id).delivery.queue.Count; }
    }
}

namespace FrameWork.xml
{
    using FrameWork.Communication3;

    /// <summary>A node of a native XML tree; its id names the element.</summary>
    public struct node
    {
        public int m_id;
    }

    /// <summary>A native XML tree: the element, with native pointers handed out for its children and parent.</summary>
    public unsafe struct tree
    {
        int m_id;

        sealed class body { public XElement element; public IntPtr text; }

        public tree* Construct(char* data, int length) { return Init(XElement.Parse(Text.From(data, length))); }
        public tree* Construct(sbyte* data, int length) { return Init(XElement.Parse(length > 0 ? new string(data, 0, length) : new string(data))); }

        tree* Init(XElement element)
        {
            m_id = Handles.Add(new body { element = element });
            fixed (tree* p = &this) element.AddAnnotation(new pointer { value = (IntPtr)p });
            return (tree*)element.Annotation<pointer>().value;
        }

        sealed class pointer { public IntPtr value; }

        /// <summary>The native tree that stands for an element, made on first use.</summary>
        static tree* Of(XElement e)
        {
            if (e == null) return null;
            pointer known = e.Annotation<pointer>();
            if (known != null) return (tree*)known.value;
            return ((tree*)NativeHeap.New((uint)sizeof(tree)))->Init(e);
        }

        XElement Element { get { return ElementOf(m_id); } }
        internal static XElement ElementOf(int id) { return Handles.Get<body>(id).element; }

        /// <summary>Frees this tree and the native trees handed out for the elements below it.</summary>
        public void Dispose()
        {
            foreach (XElement e in Element.Descendants())
            {
                pointer known = e.Annotation<pointer>();
                if (known == null) continue;
                tree* t = (tree*)known.value;
                Text.Free(ref Handles.Remove<body>(t->m_id).text);
                NativeHeap.Delete(t);
            }
            Text.Free(ref Handles.Remove<body>(m_id).text);
        }

        public void Clear() { Element.RemoveAll(); }
        public char* type() { return Copy(Element.Name.LocalName); }
        public int no_parameters() { return Element.Attributes().Count(); }
        public char* get_text() { return Copy(string.Concat(Element.Nodes().OfType<XText>().Select(t => t.Value))); }
        public int no_children() { return Element.Elements().Count(); }
        public tree* child(int idx) { return Of(Element.Elements().ElementAt(idx)); }
        public tree* get_parent() { return Of(Element.Parent); }
        public void remove_parameters() { Element.RemoveAttributes(); }
        public void remove_children() { Element.Elements().Remove(); }
        public void push_child(tree* child) { Element.Add(child->Element); }
        public void set_child(int idx, tree* child) { Element.Elements().ElementAt(idx).ReplaceWith(child->Element); }

        /// <summary>The value of the named attribute; empty when it is missing.</summary>
        public char* parameter(char* name)
        {
            XAttribute a = Element.Attribute(new string(name));
            return Copy(a == null ? "" : a.Value);
        }

        /// <summary>The name and the value of the attribute at a position; empty past the last.</summary>
        public char* parameter_key(int idx) { XAttribute a = Element.Attributes().ElementAtOrDefault(idx); return Copy(a == null ? "" : a.Name.LocalName); }
        public char* parameter_value(int idx) { XAttribute a = Element.Attributes().ElementAtOrDefault(idx); return Copy(a == null ? "" : a.Value); }

        public int no_characters_needed() { return Element.ToString(SaveOptions.DisableFormatting).Length; }

        public void to_char_directly(char* p_data)
        {
            string s = Element.ToString(SaveOptions.DisableFormatting);
            for (int i = 0; i < s.Length; i++) p_data[i] = s[i];
            p_data[s.Length] = '\0';
        }

        char* Copy(string s) { body b = Handles.Get<body>(m_id); return Text.Copy(s, ref b.text); }
    }
}
