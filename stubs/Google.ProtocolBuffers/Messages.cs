// Stand-in for the Google.ProtocolBuffers runtime: the message and builder base classes and the helpers that generated lite code calls.
using System;
using System.Collections.Generic;
using System.IO;
using GP = Google.Protobuf;

namespace Google.ProtocolBuffers
{
    public interface IMessageLite
    {
        int SerializedSize { get; }
        bool IsInitialized { get; }
        void WriteTo(ICodedOutputStream output);
        void PrintTo(TextWriter writer);
        byte[] ToByteArray();
        ByteString ToByteString();
        IBuilderLite WeakToBuilder();
        IBuilderLite WeakCreateBuilderForType();
        IMessageLite WeakDefaultInstanceForType { get; }
    }

    public interface IBuilderLite
    {
        bool IsInitialized { get; }
        IBuilderLite WeakClear();
        IBuilderLite WeakClone();
        IBuilderLite WeakMergeFrom(IMessageLite message);
        IBuilderLite WeakMergeFrom(ByteString data);
        IBuilderLite WeakMergeFrom(ICodedInputStream input, ExtensionRegistry registry);
        IMessageLite WeakBuild();
        IMessageLite WeakBuildPartial();
        IMessageLite WeakDefaultInstanceForType { get; }
    }

    public abstract class GeneratedMessageLite<TMessage, TBuilder> : IMessageLite
        where TMessage : GeneratedMessageLite<TMessage, TBuilder>
        where TBuilder : GeneratedBuilderLite<TMessage, TBuilder>
    {
        protected abstract TMessage ThisMessage { get; }
        public abstract TMessage DefaultInstanceForType { get; }
        public abstract bool IsInitialized { get; }
        public abstract int SerializedSize { get; }
        public abstract void WriteTo(ICodedOutputStream output);
        public abstract void PrintTo(TextWriter writer);
        public abstract TBuilder ToBuilder();
        public abstract TBuilder CreateBuilderForType();

        public byte[] ToByteArray()
        {
            byte[] bytes = new byte[SerializedSize];
            GP.CodedOutputStream raw = new GP.CodedOutputStream(bytes);
            WriteTo(new CodedOutputStream(raw));
            raw.Flush();
            raw.CheckNoSpaceLeft();
            return bytes;
        }

        public ByteString ToByteString()
        {
            return ByteString.Unsafe.FromBytes(ToByteArray());
        }

        public override string ToString()
        {
            StringWriter writer = new StringWriter();
            PrintTo(writer);
            return writer.ToString();
        }

        protected static void PrintField(string name, bool hasValue, object value, TextWriter writer)
        {
            if (!hasValue) return;
            IMessageLite message = value as IMessageLite;
            if (message != null)
            {
                writer.WriteLine("{0} {{", name);
                message.PrintTo(writer);
                writer.WriteLine("}");
            }
            else if (value is string)
                writer.WriteLine("{0}: \"{1}\"", name, value);
            else
                writer.WriteLine("{0}: {1}", name, value);
        }

        protected static void PrintField<T>(string name, IList<T> list, TextWriter writer)
        {
            foreach (T element in list)
                PrintField(name, true, element, writer);
        }

        IBuilderLite IMessageLite.WeakToBuilder() { return ToBuilder(); }
        IBuilderLite IMessageLite.WeakCreateBuilderForType() { return CreateBuilderForType(); }
        IMessageLite IMessageLite.WeakDefaultInstanceForType { get { return DefaultInstanceForType; } }
    }

    public abstract class GeneratedBuilderLite<TMessage, TBuilder> : IBuilderLite
        where TMessage : GeneratedMessageLite<TMessage, TBuilder>
        where TBuilder : GeneratedBuilderLite<TMessage, TBuilder>
    {
        protected abstract TBuilder ThisBuilder { get; }
        protected abstract TMessage MessageBeingBuilt { get; }
        public abstract bool IsInitialized { get; }
        public abstract TMessage DefaultInstanceForType { get; }
        public abstract TBuilder Clear();
        public abstract TBuilder Clone();
        public abstract TMessage BuildPartial();
        public abstract TBuilder MergeFrom(TMessage other);
        public abstract TBuilder MergeFrom(ICodedInputStream input, ExtensionRegistry extensionRegistry);

        public virtual TBuilder MergeFrom(IMessageLite other)
        {
            // A message of another type can only be taken over through its wire form.
            return MergeFrom(other.ToByteString());
        }

        public virtual TBuilder MergeFrom(ICodedInputStream input)
        {
            return MergeFrom(input, ExtensionRegistry.Empty);
        }

        public TBuilder MergeFrom(ByteString data) { return MergeFrom(data, ExtensionRegistry.Empty); }
        public TBuilder MergeFrom(ByteString data, ExtensionRegistry extensionRegistry) { return MergeFrom(data.ToByteArray(), extensionRegistry); }
        public TBuilder MergeFrom(byte[] data) { return MergeFrom(data, ExtensionRegistry.Empty); }
        public TBuilder MergeFrom(byte[] data, ExtensionRegistry extensionRegistry) { return MergeFrom(new GP.CodedInputStream(data), extensionRegistry); }
        public TBuilder MergeFrom(Stream input) { return MergeFrom(input, ExtensionRegistry.Empty); }
        public TBuilder MergeFrom(Stream input, ExtensionRegistry extensionRegistry) { return MergeFrom(new GP.CodedInputStream(input, true), extensionRegistry); }
        public TBuilder MergeDelimitedFrom(Stream input) { return MergeDelimitedFrom(input, ExtensionRegistry.Empty); }

        public TBuilder MergeDelimitedFrom(Stream input, ExtensionRegistry extensionRegistry)
        {
            int length = 0;
            for (int shift = 0; ; shift += 7)
            {
                int b = input.ReadByte();
                if (b < 0 || shift > 28) throw InvalidProtocolBufferException.Truncated();
                length |= (b & 0x7f) << shift;
                if (b < 0x80) break;
            }
            byte[] data = new byte[length];
            for (int read = 0, n; read < length; read += n)
                if ((n = input.Read(data, read, length - read)) <= 0) throw InvalidProtocolBufferException.Truncated();
            return MergeFrom(data, extensionRegistry);
        }

        private TBuilder MergeFrom(GP.CodedInputStream raw, ExtensionRegistry extensionRegistry)
        {
            try
            {
                MergeFrom(new CodedInputStream(raw), extensionRegistry);
            }
            catch (GP.InvalidProtocolBufferException e)
            {
                throw new InvalidProtocolBufferException(e.Message, e);
            }
            // The generated loop stops early only on an end-group tag, which a whole message can't hold.
            if (!raw.IsAtEnd) throw InvalidProtocolBufferException.InvalidEndTag();
            return ThisBuilder;
        }

        public TMessage Build()
        {
            if (!IsInitialized) throw new InvalidOperationException("Message " + typeof(TMessage).Name + " is missing required fields.");
            return BuildPartial();
        }

        public TMessage BuildParsed()
        {
            return BuildPartial();
        }

        protected virtual bool ParseUnknownField(ICodedInputStream input, ExtensionRegistry extensionRegistry, uint tag, string fieldName)
        {
            return input.SkipField();
        }

        IBuilderLite IBuilderLite.WeakClear() { return Clear(); }
        IBuilderLite IBuilderLite.WeakClone() { return Clone(); }
        IBuilderLite IBuilderLite.WeakMergeFrom(IMessageLite message) { return MergeFrom(message); }
        IBuilderLite IBuilderLite.WeakMergeFrom(ByteString data) { return MergeFrom(data); }
        IBuilderLite IBuilderLite.WeakMergeFrom(ICodedInputStream input, ExtensionRegistry registry) { return MergeFrom(input, registry); }
        IMessageLite IBuilderLite.WeakBuild() { return Build(); }
        IMessageLite IBuilderLite.WeakBuildPartial() { return BuildPartial(); }
        IMessageLite IBuilderLite.WeakDefaultInstanceForType { get { return DefaultInstanceForType; } }
    }

    /// <summary>Full (descriptor-based) messages: FrameWork.Data.CLR.Helper names them; every message here is lite.</summary>
    public abstract class GeneratedMessage<TMessage, TBuilder> : GeneratedMessageLite<TMessage, TBuilder>
        where TMessage : GeneratedMessage<TMessage, TBuilder>
        where TBuilder : GeneratedBuilder<TMessage, TBuilder>
    {
    }

    public abstract class GeneratedBuilder<TMessage, TBuilder> : GeneratedBuilderLite<TMessage, TBuilder>
        where TMessage : GeneratedMessage<TMessage, TBuilder>
        where TBuilder : GeneratedBuilder<TMessage, TBuilder>
    {
    }

    /// <summary>The generated files declare no extensions, so the registry is always empty.</summary>
    public sealed class ExtensionRegistry
    {
        public static readonly ExtensionRegistry Empty = new ExtensionRegistry();

        private ExtensionRegistry() { }
    }

    public sealed class ByteString
    {
        private readonly byte[] bytes;

        private ByteString(byte[] bytes) { this.bytes = bytes; }

        public static ByteString CopyFrom(byte[] bytes) { return new ByteString((byte[])bytes.Clone()); }

        public byte[] ToByteArray() { return (byte[])bytes.Clone(); }

        /// <summary>Wraps a byte array without copying it; the caller must not change it afterwards.</summary>
        public static class Unsafe
        {
            public static ByteString FromBytes(byte[] bytes) { return new ByteString(bytes); }
        }
    }

    public static class ThrowHelper
    {
        public static void ThrowIfNull(object value, string name)
        {
            if (value == null) throw new ArgumentNullException(name);
        }
    }

    public static class WireFormat
    {
        public static bool IsEndGroupTag(uint tag)
        {
            return GP.WireFormat.GetTagWireType(tag) == GP.WireFormat.WireType.EndGroup;
        }
    }

    public class InvalidProtocolBufferException : IOException
    {
        public InvalidProtocolBufferException(string message, Exception inner = null) : base(message, inner) { }

        public static InvalidProtocolBufferException InvalidTag() { return new InvalidProtocolBufferException("Protocol message contained an invalid tag (zero)."); }
        public static InvalidProtocolBufferException InvalidEndTag() { return new InvalidProtocolBufferException("Protocol message end-group tag did not match expected tag."); }
        public static InvalidProtocolBufferException Truncated() { return new InvalidProtocolBufferException("The input ended unexpectedly in the middle of a field."); }
    }
}

// The generated files name these namespaces in using lines and take nothing from them; a namespace
// reaches another assembly only through a type in it.
namespace Google.ProtocolBuffers.Descriptors { internal static class NamespaceMarker { } }
namespace Google.ProtocolBuffers.FieldAccess { internal static class NamespaceMarker { } }
