// Stand-in for the Google.ProtocolBuffers runtime: the coded input and output streams of generated lite code, over Google.Protobuf's streams.
using System;
using System.Collections.Generic;
using GP = Google.Protobuf;

namespace Google.ProtocolBuffers
{
    public interface ICodedInputStream
    {
        bool ReadTag(out uint fieldTag, out string fieldName);
        bool SkipField();
        bool ReadBool(ref bool value);
        bool ReadInt32(ref int value);
        bool ReadInt64(ref long value);
        bool ReadUInt32(ref uint value);
        bool ReadUInt64(ref ulong value);
        bool ReadFloat(ref float value);
        bool ReadDouble(ref double value);
        bool ReadString(ref string value);
        bool ReadEnum<T>(ref T value, out object unknown) where T : struct, IComparable, IFormattable;
        void ReadMessage(IBuilderLite builder, ExtensionRegistry extensionRegistry);
        void ReadBoolArray(uint fieldTag, string fieldName, ICollection<bool> list);
        void ReadInt32Array(uint fieldTag, string fieldName, ICollection<int> list);
        void ReadUInt64Array(uint fieldTag, string fieldName, ICollection<ulong> list);
        void ReadFloatArray(uint fieldTag, string fieldName, ICollection<float> list);
        void ReadDoubleArray(uint fieldTag, string fieldName, ICollection<double> list);
        void ReadStringArray(uint fieldTag, string fieldName, ICollection<string> list);
        void ReadEnumArray<T>(uint fieldTag, string fieldName, ICollection<T> list, out ICollection<object> unknown) where T : struct, IComparable, IFormattable;
        void ReadMessageArray<T>(uint fieldTag, string fieldName, ICollection<T> list, T messageType, ExtensionRegistry registry) where T : IMessageLite;
    }

    public interface ICodedOutputStream
    {
        void WriteBool(int fieldNumber, string fieldName, bool value);
        void WriteInt32(int fieldNumber, string fieldName, int value);
        void WriteInt64(int fieldNumber, string fieldName, long value);
        void WriteUInt32(int fieldNumber, string fieldName, uint value);
        void WriteUInt64(int fieldNumber, string fieldName, ulong value);
        void WriteFloat(int fieldNumber, string fieldName, float value);
        void WriteDouble(int fieldNumber, string fieldName, double value);
        void WriteString(int fieldNumber, string fieldName, string value);
        void WriteEnum(int fieldNumber, string fieldName, int value, object rawValue);
        void WriteMessage(int fieldNumber, string fieldName, IMessageLite value);
        void WriteBoolArray(int fieldNumber, string fieldName, IEnumerable<bool> list);
        void WriteInt32Array(int fieldNumber, string fieldName, IEnumerable<int> list);
        void WriteUInt64Array(int fieldNumber, string fieldName, IEnumerable<ulong> list);
        void WriteFloatArray(int fieldNumber, string fieldName, IEnumerable<float> list);
        void WriteDoubleArray(int fieldNumber, string fieldName, IEnumerable<double> list);
        void WriteStringArray(int fieldNumber, string fieldName, IEnumerable<string> list);
        void WriteEnumArray<T>(int fieldNumber, string fieldName, IEnumerable<T> list) where T : struct, IComparable, IFormattable;
        void WriteMessageArray<T>(int fieldNumber, string fieldName, IEnumerable<T> list) where T : IMessageLite;
        void WritePackedFloatArray(int fieldNumber, string fieldName, int calculatedSize, IEnumerable<float> list);
        void WritePackedEnumArray<T>(int fieldNumber, string fieldName, int calculatedSize, IEnumerable<T> list) where T : struct, IComparable, IFormattable;
    }

    /// <summary>Reads the binary wire format; field names are never known here, so they come back null.</summary>
    internal sealed class CodedInputStream : ICodedInputStream
    {
        private readonly GP.CodedInputStream input;

        internal CodedInputStream(GP.CodedInputStream input) { this.input = input; }

        public bool ReadTag(out uint fieldTag, out string fieldName)
        {
            fieldName = null;
            fieldTag = input.ReadTag();
            return fieldTag != 0;
        }

        public bool SkipField()
        {
            input.SkipLastField();
            return true;
        }

        public bool ReadBool(ref bool value) { value = input.ReadBool(); return true; }
        public bool ReadInt32(ref int value) { value = input.ReadInt32(); return true; }
        public bool ReadInt64(ref long value) { value = input.ReadInt64(); return true; }
        public bool ReadUInt32(ref uint value) { value = input.ReadUInt32(); return true; }
        public bool ReadUInt64(ref ulong value) { value = input.ReadUInt64(); return true; }
        public bool ReadFloat(ref float value) { value = input.ReadFloat(); return true; }
        public bool ReadDouble(ref double value) { value = input.ReadDouble(); return true; }
        public bool ReadString(ref string value) { value = input.ReadString(); return true; }

        /// <summary>A number that T does not declare is handed back boxed as int, and value is left alone.</summary>
        public bool ReadEnum<T>(ref T value, out object unknown) where T : struct, IComparable, IFormattable
        {
            int number = input.ReadEnum();
            unknown = null;
            if (!Enum.IsDefined(typeof(T), number))
            {
                unknown = number;
                return false;
            }
            value = (T)Enum.ToObject(typeof(T), number);
            return true;
        }

        public void ReadMessage(IBuilderLite builder, ExtensionRegistry extensionRegistry)
        {
            GP.CodedInputStream nested = new GP.CodedInputStream(input.ReadBytes().ToByteArray());
            builder.WeakMergeFrom(new CodedInputStream(nested), extensionRegistry);
            if (!nested.IsAtEnd) throw InvalidProtocolBufferException.InvalidEndTag();
        }

        public void ReadBoolArray(uint fieldTag, string fieldName, ICollection<bool> list) { ReadArray(fieldTag, list, s => s.ReadBool()); }
        public void ReadInt32Array(uint fieldTag, string fieldName, ICollection<int> list) { ReadArray(fieldTag, list, s => s.ReadInt32()); }
        public void ReadUInt64Array(uint fieldTag, string fieldName, ICollection<ulong> list) { ReadArray(fieldTag, list, s => s.ReadUInt64()); }
        public void ReadFloatArray(uint fieldTag, string fieldName, ICollection<float> list) { ReadArray(fieldTag, list, s => s.ReadFloat()); }
        public void ReadDoubleArray(uint fieldTag, string fieldName, ICollection<double> list) { ReadArray(fieldTag, list, s => s.ReadDouble()); }
        public void ReadStringArray(uint fieldTag, string fieldName, ICollection<string> list) { list.Add(input.ReadString()); }

        public void ReadEnumArray<T>(uint fieldTag, string fieldName, ICollection<T> list, out ICollection<object> unknown) where T : struct, IComparable, IFormattable
        {
            List<object> unknownItems = null;
            List<int> numbers = new List<int>();
            ReadArray(fieldTag, numbers, s => s.ReadEnum());
            foreach (int number in numbers)
            {
                if (Enum.IsDefined(typeof(T), number))
                    list.Add((T)Enum.ToObject(typeof(T), number));
                else
                    (unknownItems = unknownItems ?? new List<object>()).Add(number);
            }
            unknown = unknownItems;
        }

        public void ReadMessageArray<T>(uint fieldTag, string fieldName, ICollection<T> list, T messageType, ExtensionRegistry registry) where T : IMessageLite
        {
            IBuilderLite builder = messageType.WeakCreateBuilderForType();
            ReadMessage(builder, registry);
            list.Add((T)builder.WeakBuildPartial());
        }

        /// <summary>A length-delimited tag carries a packed run of values; any other tag carries one value.</summary>
        private void ReadArray<T>(uint fieldTag, ICollection<T> list, Func<GP.CodedInputStream, T> read)
        {
            if (GP.WireFormat.GetTagWireType(fieldTag) != GP.WireFormat.WireType.LengthDelimited)
            {
                list.Add(read(input));
                return;
            }
            GP.CodedInputStream packed = new GP.CodedInputStream(input.ReadBytes().ToByteArray());
            while (!packed.IsAtEnd)
                list.Add(read(packed));
        }
    }

    /// <summary>Writes the binary wire format; the size helpers give the bytes that the writers take.</summary>
    public sealed class CodedOutputStream : ICodedOutputStream
    {
        private readonly GP.CodedOutputStream output;

        internal CodedOutputStream(GP.CodedOutputStream output) { this.output = output; }

        private void Tag(int fieldNumber, GP.WireFormat.WireType type) { output.WriteTag(fieldNumber, type); }

        public void WriteBool(int fieldNumber, string fieldName, bool value) { Tag(fieldNumber, GP.WireFormat.WireType.Varint); output.WriteBool(value); }
        public void WriteInt32(int fieldNumber, string fieldName, int value) { Tag(fieldNumber, GP.WireFormat.WireType.Varint); output.WriteInt32(value); }
        public void WriteInt64(int fieldNumber, string fieldName, long value) { Tag(fieldNumber, GP.WireFormat.WireType.Varint); output.WriteInt64(value); }
        public void WriteUInt32(int fieldNumber, string fieldName, uint value) { Tag(fieldNumber, GP.WireFormat.WireType.Varint); output.WriteUInt32(value); }
        public void WriteUInt64(int fieldNumber, string fieldName, ulong value) { Tag(fieldNumber, GP.WireFormat.WireType.Varint); output.WriteUInt64(value); }
        public void WriteFloat(int fieldNumber, string fieldName, float value) { Tag(fieldNumber, GP.WireFormat.WireType.Fixed32); output.WriteFloat(value); }
        public void WriteDouble(int fieldNumber, string fieldName, double value) { Tag(fieldNumber, GP.WireFormat.WireType.Fixed64); output.WriteDouble(value); }
        public void WriteString(int fieldNumber, string fieldName, string value) { Tag(fieldNumber, GP.WireFormat.WireType.LengthDelimited); output.WriteString(value); }
        public void WriteEnum(int fieldNumber, string fieldName, int value, object rawValue) { Tag(fieldNumber, GP.WireFormat.WireType.Varint); output.WriteEnum(value); }

        public void WriteMessage(int fieldNumber, string fieldName, IMessageLite value)
        {
            Tag(fieldNumber, GP.WireFormat.WireType.LengthDelimited);
            output.WriteLength(value.SerializedSize);
            value.WriteTo(this);
        }

        public void WriteBoolArray(int fieldNumber, string fieldName, IEnumerable<bool> list) { foreach (bool v in list) WriteBool(fieldNumber, fieldName, v); }
        public void WriteInt32Array(int fieldNumber, string fieldName, IEnumerable<int> list) { foreach (int v in list) WriteInt32(fieldNumber, fieldName, v); }
        public void WriteUInt64Array(int fieldNumber, string fieldName, IEnumerable<ulong> list) { foreach (ulong v in list) WriteUInt64(fieldNumber, fieldName, v); }
        public void WriteFloatArray(int fieldNumber, string fieldName, IEnumerable<float> list) { foreach (float v in list) WriteFloat(fieldNumber, fieldName, v); }
        public void WriteDoubleArray(int fieldNumber, string fieldName, IEnumerable<double> list) { foreach (double v in list) WriteDouble(fieldNumber, fieldName, v); }
        public void WriteStringArray(int fieldNumber, string fieldName, IEnumerable<string> list) { foreach (string v in list) WriteString(fieldNumber, fieldName, v); }
        public void WriteEnumArray<T>(int fieldNumber, string fieldName, IEnumerable<T> list) where T : struct, IComparable, IFormattable { foreach (T v in list) WriteEnum(fieldNumber, fieldName, Convert.ToInt32(v), v); }
        public void WriteMessageArray<T>(int fieldNumber, string fieldName, IEnumerable<T> list) where T : IMessageLite { foreach (T v in list) WriteMessage(fieldNumber, fieldName, v); }

        public void WritePackedFloatArray(int fieldNumber, string fieldName, int calculatedSize, IEnumerable<float> list)
        {
            Tag(fieldNumber, GP.WireFormat.WireType.LengthDelimited);
            output.WriteLength(calculatedSize);
            foreach (float v in list) output.WriteFloat(v);
        }

        public void WritePackedEnumArray<T>(int fieldNumber, string fieldName, int calculatedSize, IEnumerable<T> list) where T : struct, IComparable, IFormattable
        {
            Tag(fieldNumber, GP.WireFormat.WireType.LengthDelimited);
            output.WriteLength(calculatedSize);
            foreach (T v in list) output.WriteEnum(Convert.ToInt32(v));
        }

        public static int ComputeRawVarint32Size(uint value) { return GP.CodedOutputStream.ComputeRawVarint32Size(value); }
        public static int ComputeBoolSize(int fieldNumber, bool value) { return GP.CodedOutputStream.ComputeTagSize(fieldNumber) + GP.CodedOutputStream.ComputeBoolSize(value); }
        public static int ComputeInt32Size(int fieldNumber, int value) { return GP.CodedOutputStream.ComputeTagSize(fieldNumber) + ComputeInt32SizeNoTag(value); }
        public static int ComputeInt32SizeNoTag(int value) { return GP.CodedOutputStream.ComputeInt32Size(value); }
        public static int ComputeInt64Size(int fieldNumber, long value) { return GP.CodedOutputStream.ComputeTagSize(fieldNumber) + GP.CodedOutputStream.ComputeInt64Size(value); }
        public static int ComputeUInt32Size(int fieldNumber, uint value) { return GP.CodedOutputStream.ComputeTagSize(fieldNumber) + GP.CodedOutputStream.ComputeUInt32Size(value); }
        public static int ComputeUInt64Size(int fieldNumber, ulong value) { return GP.CodedOutputStream.ComputeTagSize(fieldNumber) + ComputeUInt64SizeNoTag(value); }
        public static int ComputeUInt64SizeNoTag(ulong value) { return GP.CodedOutputStream.ComputeUInt64Size(value); }
        public static int ComputeFloatSize(int fieldNumber, float value) { return GP.CodedOutputStream.ComputeTagSize(fieldNumber) + GP.CodedOutputStream.ComputeFloatSize(value); }
        public static int ComputeDoubleSize(int fieldNumber, double value) { return GP.CodedOutputStream.ComputeTagSize(fieldNumber) + GP.CodedOutputStream.ComputeDoubleSize(value); }
        public static int ComputeEnumSize(int fieldNumber, int value) { return GP.CodedOutputStream.ComputeTagSize(fieldNumber) + ComputeEnumSizeNoTag(value); }
        public static int ComputeEnumSizeNoTag(int value) { return GP.CodedOutputStream.ComputeEnumSize(value); }
        public static int ComputeStringSize(int fieldNumber, string value) { return GP.CodedOutputStream.ComputeTagSize(fieldNumber) + ComputeStringSizeNoTag(value); }
        public static int ComputeStringSizeNoTag(string value) { return GP.CodedOutputStream.ComputeStringSize(value); }

        public static int ComputeMessageSize(int fieldNumber, IMessageLite value)
        {
            return GP.CodedOutputStream.ComputeTagSize(fieldNumber) + GP.CodedOutputStream.ComputeLengthSize(value.SerializedSize) + value.SerializedSize;
        }
    }
}
