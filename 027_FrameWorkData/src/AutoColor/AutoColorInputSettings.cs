/*
 * Defines an immutable protocol-buffers lite message whose only content is a repeated list of
 * input_enum values, plus a mutable Builder that produces it. A builder starts on a frozen, shared
 * message and copies it only on the first change (copy-on-write), so building just freezes the
 * list and hands it out. The list goes on the wire as one packed field with tag 802, which is
 * field 100 shifted left three bits (800) plus wire type 2. WriteTo depends on SerializedSize
 * having filled the memoized payload length, and it reads SerializedSize itself first to make sure
 * of that. Parsing accepts both the packed (802) and one-value-per-tag (800) encodings.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace FrameWork.Data.AutoColor {
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class configuration : pb::GeneratedMessageLite<configuration, configuration.Builder> {
    private configuration() { }
    /// <summary>
    /// Frozen empty message that every new or cleared builder points at until its first change.
    /// </summary>
    private static readonly configuration defaultInstance = new configuration().MakeReadOnly();
    private static readonly string[] _configurationFieldNames = new string[] { "input_type" };
    /// <summary>
    /// Parallel to _configurationFieldNames: entry i is the wire tag for name i, so the names must
    /// stay sorted ordinally for the binary search in MergeFrom.
    /// </summary>
    private static readonly uint[] _configurationFieldTags = new uint[] { 802 };
    #region Nested types
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static class Types {
      public enum input_enum {
        input_none = 0,
        input_local = 1,
        input_global = 2,
        input_global_read_only = 3,
      }
      
    }
    #endregion
    
    public const int InputTypeFieldNumber = 100;
    /// <summary>
    /// Byte length of the packed payload without its tag or length prefix. SerializedSize sets it
    /// and WriteTo uses it as the length prefix.
    /// </summary>
    private int inputTypeMemoizedSerializedSize;
    private pbc::PopsicleList<global::FrameWork.Data.AutoColor.configuration.Types.input_enum> inputType_ = new pbc::PopsicleList<global::FrameWork.Data.AutoColor.configuration.Types.input_enum>();
    public scg::IList<global::FrameWork.Data.AutoColor.configuration.Types.input_enum> InputTypeList {
      // A read-only wrapper, so callers cannot change a built message through this list.
      get { return pbc::Lists.AsReadOnly(inputType_); }
    }
    public int InputTypeCount {
      get { return inputType_.Count; }
    }
    public global::FrameWork.Data.AutoColor.configuration.Types.input_enum GetInputType(int index) {
      return inputType_[index];
    }
    
    public static configuration DefaultInstance {
      get { return defaultInstance; }
    }
    
    public override configuration DefaultInstanceForType {
      get { return DefaultInstance; }
    }
    
    protected override configuration ThisMessage {
      get { return this; }
    }
    
    public override bool IsInitialized {
      get {
        return true;
      }
    }
    
    public override void WriteTo(pb::ICodedOutputStream output) {
      // Reading SerializedSize here fills inputTypeMemoizedSerializedSize before the packed write
      // below needs it as the length prefix.
      int size = SerializedSize;
      string[] field_names = _configurationFieldNames;
      // An empty list writes nothing, not even a zero-length field.
      if (inputType_.Count > 0) {
        output.WritePackedEnumArray(
          InputTypeFieldNumber, field_names[0], inputTypeMemoizedSerializedSize, inputType_);
      }
    }
    
    /// <summary>
    /// -1 marks "not yet computed". Any other value is returned as is.
    /// </summary>
    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        {
          int dataSize = 0;
          if (inputType_.Count > 0) {
            foreach (global::FrameWork.Data.AutoColor.configuration.Types.input_enum element in inputType_) {
              // Each input_enum value (0 to 3) is a one-byte varint. For example, [input_local,
              // input_global_read_only] gives dataSize 2, and the total is 2 + 2 + 1 = 5.
              dataSize += pb::CodedOutputStream.ComputeEnumSizeNoTag((int) element);
            }
            size += dataSize;
            // Two bytes for the tag, because 802 is at least 128 and so takes two varint bytes.
            size += 2;
            size += pb::CodedOutputStream.ComputeRawVarint32Size((uint) dataSize);
          }
          // Set even for an empty list (0), so WriteTo never sees a value left over from before.
          inputTypeMemoizedSerializedSize = dataSize;
        }
        memoizedSerializedSize = size;
        return size;
      }
    }
    
    public override int GetHashCode() {
      // XOR of the element hashes ignores order, and two equal elements cancel out. Lists that
      // Equals treats as equal therefore always hash the same.
      int hash = GetType().GetHashCode();
      foreach(global::FrameWork.Data.AutoColor.configuration.Types.input_enum i in inputType_)
          hash ^= i.GetHashCode();
      return hash;
    }
    
    public override bool Equals(object obj) {
      configuration other = obj as configuration;
      if (other == null) return false;
      // Lists count as equal only if their lengths match and the elements match in the same order.
      if (inputType_.Count != other.inputType_.Count) return false;
      for (int ix=0; ix < inputType_.Count; ix++)
        if (!inputType_[ix].Equals(other.inputType_[ix])) return false;
      return true;
    }
    
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("input_type", inputType_, writer);
    }
    
    public static configuration ParseFrom(pb::ByteString data) {
      // Every ParseFrom overload makes a fresh builder, merges the input into it and freezes the
      // result with BuildParsed.
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static configuration ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static configuration ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static configuration ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static configuration ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static configuration ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static configuration ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static configuration ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    public static configuration ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static configuration ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    
    /// <summary>
    /// Freezes the list so the message can be shared by builders and callers without being copied.
    /// </summary>
    private configuration MakeReadOnly() {
      inputType_.MakeReadOnly();
      return this;
    }
    
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(configuration prototype) {
      return new Builder(prototype);
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class Builder : pb::GeneratedBuilderLite<configuration, Builder> {
      /// <summary>
      /// True while result is the default instance, a prototype, or an already built message, any
      /// of which may be shared. In that state it must be copied before any change.
      /// </summary>
      private bool resultIsReadOnly;
      private configuration result;
      
      protected override Builder ThisBuilder {
        get { return this; }
      }
      
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      
      internal Builder(configuration cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      /// <summary>
      /// On the first change, swaps the shared message for a new one and merges the old contents
      /// into it. resultIsReadOnly is cleared before MergeFrom because MergeFrom calls
      /// PrepareBuilder again, and that would otherwise repeat the copy.
      /// </summary>
      private configuration PrepareBuilder() {
        if (resultIsReadOnly) {
          configuration original = result;
          result = new configuration();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }
      
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      
      protected override configuration MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }
      
      public override Builder Clone() {
        // A frozen result can be shared by the new builder. A result still being changed is copied
        // so the two builders stay independent.
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }
      
      public override configuration DefaultInstanceForType {
        get { return global::FrameWork.Data.AutoColor.configuration.DefaultInstance; }
      }
      
      /// <summary>
      /// Freezes the message and returns it. Any later change through this builder copies first, so
      /// the returned message never changes.
      /// </summary>
      public override configuration BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is configuration) {
          return MergeFrom((configuration) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      public override Builder MergeFrom(configuration other) {
        // A reference check: merging the shared empty message adds nothing, so it skips even the
        // copy-on-write.
        if (other == global::FrameWork.Data.AutoColor.configuration.DefaultInstance) return this;
        PrepareBuilder();
        if (other.inputType_.Count != 0) {
          // Merging appends rather than replaces: [input_local] merged with [input_global] gives
          // [input_local, input_global].
          result.inputType_.Add(other.inputType_);
        }
        return this;
      }
      
      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          // Handles input that names a field instead of giving a number. The name is mapped to its
          // wire tag, and unknown names are skipped as unknown fields.
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_configurationFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _configurationFieldTags[field_ordinal];
            else {
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              // A zero tag with no name is not a valid field, so parsing stops with an error.
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              // An end-group tag ends this message when it is parsed as a nested group. Other
              // unknown tags are skipped.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              
              break;
            }
            case 800:
            // 800 carries one varint value per tag and 802 a length-prefixed packed run.
            // ReadEnumArray appends both kinds to the list. Numbers not defined in input_enum land
            // in unknownItems, which is then dropped.
            case 802: {
              scg::ICollection<object> unknownItems;
              input.ReadEnumArray<global::FrameWork.Data.AutoColor.configuration.Types.input_enum>(tag, field_name, result.inputType_, out unknownItems);
              break;
            }
          }
        }
        
        return this;
      }
      
      
      public pbc::IPopsicleList<global::FrameWork.Data.AutoColor.configuration.Types.input_enum> InputTypeList {
        // Getting the mutable list runs copy-on-write first, so edits never reach a shared
        // message.
        get { return PrepareBuilder().inputType_; }
      }
      public int InputTypeCount {
        // Reads go straight to result without copying, even while it is still shared.
        get { return result.InputTypeCount; }
      }
      public global::FrameWork.Data.AutoColor.configuration.Types.input_enum GetInputType(int index) {
        return result.GetInputType(index);
      }
      public Builder SetInputType(int index, global::FrameWork.Data.AutoColor.configuration.Types.input_enum value) {
        PrepareBuilder();
        // The index must already exist in the list. This replaces an element and cannot append
        // one.
        result.inputType_[index] = value;
        return this;
      }
      public Builder AddInputType(global::FrameWork.Data.AutoColor.configuration.Types.input_enum value) {
        PrepareBuilder();
        result.inputType_.Add(value);
        return this;
      }
      public Builder AddRangeInputType(scg::IEnumerable<global::FrameWork.Data.AutoColor.configuration.Types.input_enum> values) {
        PrepareBuilder();
        result.inputType_.Add(values);
        return this;
      }
      public Builder ClearInputType() {
        PrepareBuilder();
        result.inputType_.Clear();
        return this;
      }
    }
    static configuration() {
      // Touching AutoColorConfiguration.Descriptor makes that class's static initializer run
      // before this message is first used.
      object.ReferenceEquals(AutoColorConfiguration.Descriptor, null);
    }
  }
  
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static class AutoColorInputSettings {
    internal static readonly object Descriptor = null;
    /// <summary>
    /// Declares no extensions, so the registry is left unchanged.
    /// </summary>
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
  }
}
