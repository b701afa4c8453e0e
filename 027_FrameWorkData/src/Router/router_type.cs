/*
 * Defines the router entry message nested in configuration, with a builder that sets, merges,
 * parses and serializes it. The message holds a name, a category from the enum below, input and
 * output counts, and two lists of input and output names. Each scalar field carries a presence
 * flag next to its value. Writing, sizing, hashing and equality consult those flags, so an unset
 * field and one set to its default differ. As with configuration, built messages are frozen, the
 * builder copies a shared instance only on its first change, and every ParseFrom goes through a
 * fresh builder.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace FrameWork.Data.Router {
  #region Messages
  public sealed partial class configuration : pb::GeneratedMessageLite<configuration, configuration.Builder> {
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static partial class Types {
  
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class router_type : pb::GeneratedMessageLite<router_type, router_type.Builder> {
    private router_type() { }
    /// <summary>
    /// Shared empty read-only instance from the static constructor; MergeFrom(router_type) skips it
    /// by reference.
    /// </summary>
    private static readonly router_type defaultInstance;
    
    /// <summary>
    /// Names are in ordinal sorted order for the binary search in MergeFrom. Each index pairs with
    /// the same index of the tag array, e.g. index 1, name, with tag 802.
    /// </summary>
    private static readonly string[] _routerTypeFieldNames;
    private static readonly uint[] _routerTypeFieldTags;
    
    public static router_type DefaultInstance {
      get { return defaultInstance; }
    }
    
    public override router_type DefaultInstanceForType {
      get { return DefaultInstance; }
    }
    
    protected override router_type ThisMessage {
      get { return this; }
    }

    #region Nested types
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static partial class Types {
      #region Enums
      /// <summary>
      /// Category of a router; router_unknown is 0 and is also the value type_ holds when no
      /// category was set.
      /// </summary>
      public enum router_category {
        router_unknown = 0,
        router_blackmagicdesign = 1,
        router_grassvalley = 2,
        router_pesa = 3,
        router_evertz = 4,
        router_test = 100,
      }
      
      #endregion
      
    }
    #endregion

    public const int NameFieldNumber = 100;
    /// <summary>
    /// Presence flag kept apart from name_, because Name reads "" both when unset and when
    /// explicitly set to an empty string.
    /// </summary>
    private bool hasName;
    private string name_ = "";
    public bool HasName {
      get { return hasName; }
    }
    public string Name {
      get { return name_; }
    }

    public const int TypeFieldNumber = 110;
    private bool hasType;
    /// <summary>
    /// Starts at router_unknown; HasType, not this value, tells whether a category was given.
    /// </summary>
    private global::FrameWork.Data.Router.configuration.Types.router_type.Types.router_category type_ = global::FrameWork.Data.Router.configuration.Types.router_type.Types.router_category.router_unknown;
    public bool HasType {
      get { return hasType; }
    }
    public global::FrameWork.Data.Router.configuration.Types.router_type.Types.router_category Type {
      get { return type_; }
    }

    public const int NoInputsFieldNumber = 120;
    private bool hasNoInputs;
    /// <summary>
    /// Unsigned 32-bit count, 0 when unset; HasNoInputs tells 0 from absent.
    /// </summary>
    private uint noInputs_ = 0;
    public bool HasNoInputs {
      get { return hasNoInputs; }
    }
    [global::System.CLSCompliant(false)]
    public uint NoInputs {
      get { return noInputs_; }
    }

    public const int NoOutputsFieldNumber = 130;
    private bool hasNoOutputs;
    private uint noOutputs_ = 0;
    public bool HasNoOutputs {
      get { return hasNoOutputs; }
    }
    [global::System.CLSCompliant(false)]
    public uint NoOutputs {
      get { return noOutputs_; }
    }

    public const int InputNamesFieldNumber = 200;
    /// <summary>
    /// Input names in wire order; InputNamesList wraps it in a read-only view so callers cannot
    /// change a built message through it.
    /// </summary>
    private pbc::PopsicleList<string> inputNames_ = new pbc::PopsicleList<string>();
    public scg::IList<string> InputNamesList {
      get { return pbc::Lists.AsReadOnly(inputNames_); }
    }
    public int InputNamesCount {
      get { return inputNames_.Count; }
    }
    public string GetInputNames(int index) {
      return inputNames_[index];
    }

    public const int OutputNamesFieldNumber = 300;
    private pbc::PopsicleList<string> outputNames_ = new pbc::PopsicleList<string>();
    public scg::IList<string> OutputNamesList {
      get { return pbc::Lists.AsReadOnly(outputNames_); }
    }
    public int OutputNamesCount {
      get { return outputNames_.Count; }
    }
    public string GetOutputNames(int index) {
      return outputNames_[index];
    }
    
    public override bool IsInitialized {
      get {
        return true;
      }
    }
    
    /// <summary>
    /// Writes fields in field-number order and skips unset scalars and empty lists. The field_names
    /// indices follow the sorted name table, not field order: 1 is name, 5 type, 2 no_inputs, 3
    /// no_outputs, 0 input_names, 4 output_names.
    /// </summary>
    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _routerTypeFieldNames;
      if (hasName) {
        output.WriteString(100, field_names[1], Name);
      }
      if (hasType) {
        output.WriteEnum(110, field_names[5], (int) Type, Type);
      }
      if (hasNoInputs) {
        output.WriteUInt32(120, field_names[2], NoInputs);
      }
      if (hasNoOutputs) {
        output.WriteUInt32(130, field_names[3], NoOutputs);
      }
      if (inputNames_.Count > 0) {
        output.WriteStringArray(200, field_names[0], inputNames_);
      }
      if (outputNames_.Count > 0) {
        output.WriteStringArray(300, field_names[4], outputNames_);
      }
    }
    
    private int memoizedSerializedSize = -1;
    
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        if (hasName) {
          // ComputeStringSize counts the tag, the length prefix and the UTF-8 bytes.
          size += pb::CodedOutputStream.ComputeStringSize(100, Name);
        }
        if (hasType) {
          size += pb::CodedOutputStream.ComputeEnumSize(110, (int) Type);
        }
        if (hasNoInputs) {
          size += pb::CodedOutputStream.ComputeUInt32Size(120, NoInputs);
        }
        if (hasNoOutputs) {
          size += pb::CodedOutputStream.ComputeUInt32Size(130, NoOutputs);
        }
        {
          // List elements are sized without tags. Then 2 bytes are added per element, because tag
          // 1602 (field 200, length-delimited) lies between 128 and 16383 and so takes two varint
          // bytes. For ["a", "bc"] that is (1+1) + (1+2) = 5 data bytes plus 4 tag bytes, 9 in
          // all.
          int dataSize = 0;
          foreach (string element in InputNamesList) {
            dataSize += pb::CodedOutputStream.ComputeStringSizeNoTag(element);
          }
          size += dataSize;
          size += 2 * inputNames_.Count;
        }
        {
          // Same count for output names; tag 2402 also takes two varint bytes.
          int dataSize = 0;
          foreach (string element in OutputNamesList) {
            dataSize += pb::CodedOutputStream.ComputeStringSizeNoTag(element);
          }
          size += dataSize;
          size += 2 * outputNames_.Count;
        }
        memoizedSerializedSize = size;
        return size;
      }
    }
    
    /// <summary>
    /// XOR over set fields and both lists ignores order, so a name that moves from the input list
    /// to the output list leaves the hash unchanged; Equals still tells such messages apart.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      if (hasName) hash ^= name_.GetHashCode();
      if (hasType) hash ^= type_.GetHashCode();
      if (hasNoInputs) hash ^= noInputs_.GetHashCode();
      if (hasNoOutputs) hash ^= noOutputs_.GetHashCode();
      foreach (string i in inputNames_)
        hash ^= i.GetHashCode();
      foreach (string i in outputNames_)
        hash ^= i.GetHashCode();
      return hash;
    }
    
    /// <summary>
    /// Presence must match as well as values: a message with Name explicitly set to "" is not equal
    /// to one with no name, though both read Name as "". Lists compare element by element in order.
    /// </summary>
    public override bool Equals(object obj) {
      router_type other = obj as router_type;
      if (other == null) return false;
      if (hasName != other.hasName || (hasName && !name_.Equals(other.name_))) return false;
      if (hasType != other.hasType || (hasType && !type_.Equals(other.type_))) return false;
      if (hasNoInputs != other.hasNoInputs || (hasNoInputs && !noInputs_.Equals(other.noInputs_))) return false;
      if (hasNoOutputs != other.hasNoOutputs || (hasNoOutputs && !noOutputs_.Equals(other.noOutputs_))) return false;
      if (inputNames_.Count != other.inputNames_.Count) return false;
      for (int ix=0; ix < inputNames_.Count; ix++) {
        if (!inputNames_[ix].Equals(other.inputNames_[ix])) return false;
      }
      if (outputNames_.Count != other.outputNames_.Count) return false;
      for (int ix=0; ix < outputNames_.Count; ix++) {
        if (!outputNames_[ix].Equals(other.outputNames_[ix])) return false;
      }
      return true;
    }
    
    /// <summary>
    /// Passes each scalar's presence flag along with its value, under the snake_case field names.
    /// </summary>
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("name", hasName, name_, writer);
      PrintField("type", hasType, type_, writer);
      PrintField("no_inputs", hasNoInputs, noInputs_, writer);
      PrintField("no_outputs", hasNoOutputs, noOutputs_, writer);
      PrintField("input_names", inputNames_, writer);
      PrintField("output_names", outputNames_, writer);
    }
    #region Static Methods
    /// <summary>
    /// Each overload builds through a new builder and returns a frozen message; they differ only in
    /// input source and extension registry.
    /// </summary>
    public static router_type ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static router_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static router_type ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static router_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static router_type ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static router_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// Reads a length prefix first, so several entries can follow one another on a stream.
    /// </summary>
    public static router_type ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static router_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    public static router_type ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static router_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    #endregion
    
    /// <summary>
    /// Freezes both lists; scalar fields already have no setter on the message itself.
    /// </summary>
    private router_type MakeReadOnly() {
      inputNames_.MakeReadOnly();
      outputNames_.MakeReadOnly();
      return this;
    }
    
    public static Builder CreateBuilder() { return new Builder(); }
    /// <summary>
    /// The builder shares this instance until its first write.
    /// </summary>
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(router_type prototype) {
      return new Builder(prototype);
    }

    static router_type() {
      // Touches the RouterConfiguration descriptor only so that class initializes first; the
      // comparison result is discarded.
      object.ReferenceEquals(global::FrameWork.Data.Router.RouterConfiguration.Descriptor, null);
      defaultInstance = new router_type().MakeReadOnly();
      _routerTypeFieldNames = new string[] { "input_names", "name", "no_inputs", "no_outputs", "output_names", "type" };
      // Each tag is (field number << 3) | wire type. 802 = 100*8+2, and 1602 and 2402 are likewise
      // length-delimited strings, while 880 = 110*8, 960 = 120*8 and 1040 = 130*8 are varints.
      _routerTypeFieldTags = new uint[] { 1602, 802, 960, 1040, 2402, 880 };
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilderLite<router_type, Builder> {
      /// <summary>
      /// True while result is shared (the default, a prototype or a built message) and must be
      /// copied before a write.
      /// </summary>
      private bool resultIsReadOnly;
      private router_type result;

      protected override Builder ThisBuilder {
        get { return this; }
      }

      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }

      internal Builder(router_type cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      /// <summary>
      /// Copy-on-write: replaces a shared result with a new message and merges the old content into
      /// it. The flag is cleared first because MergeFrom calls back into this method, and so do the
      /// setters it uses.
      /// </summary>
      private router_type PrepareBuilder() {
        if (resultIsReadOnly) {
          router_type original = result;
          result = new router_type();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }
      
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      
      protected override router_type MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      /// <summary>
      /// Returns to the shared default without allocating.
      /// </summary>
      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }
      
      /// <summary>
      /// A shared result is shared again; an unshared one is copied so the two builders stay
      /// independent.
      /// </summary>
      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override router_type DefaultInstanceForType {
        get { return global::FrameWork.Data.Router.configuration.Types.router_type.DefaultInstance; }
      }
      
      /// <summary>
      /// Freezes result and marks it shared, so further changes on this builder copy it first and
      /// the returned message stays as it is.
      /// </summary>
      public override router_type BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      
      /// <summary>
      /// Other message types are left to the base class.
      /// </summary>
      public override Builder MergeFrom(pb::IMessageLite other) {
      if (other is router_type) {
          return MergeFrom((router_type) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      /// <summary>
      /// Scalars from other overwrite only when set there, and lists are appended. For example, a
      /// builder with Name "x" and NoInputs 4, merged with one that has only Name "y" and input
      /// names ["a"], ends with Name "y", NoInputs 4, and "a" added after any existing input names.
      /// </summary>
      public override Builder MergeFrom(router_type other) {
        if (other == global::FrameWork.Data.Router.configuration.Types.router_type.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasName) {
          Name = other.Name;
        }
        if (other.HasType) {
          Type = other.Type;
        }
        if (other.HasNoInputs) {
          NoInputs = other.NoInputs;
        }
        if (other.HasNoOutputs) {
          NoOutputs = other.NoOutputs;
        }
        if (other.inputNames_.Count != 0) {
          result.inputNames_.Add(other.inputNames_);
        }
        if (other.outputNames_.Count != 0) {
          result.outputNames_.Add(other.outputNames_);
        }
        return this;
      }
      
      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      /// <summary>
      /// Same loop as the configuration parser: it runs until ReadTag reports no more input and
      /// maps named fields to tags through the sorted table. Unknown fields go to
      /// ParseUnknownField, tag 0 without a name is rejected, and an end-group tag returns.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_routerTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _routerTypeFieldTags[field_ordinal];
            else {
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              break;
            }
            case 802: {
              // ReadString returns whether a value was read, which becomes the presence flag; a
              // later occurrence of field 100 overwrites an earlier one.
              result.hasName = input.ReadString(ref result.name_);
              break;
            }
            case 880: {
              object unknown;
              // hasType is set only when ReadEnum accepts the value as a router_category;
              // otherwise the number comes back in unknown, which this code does not keep.
              if(input.ReadEnum(ref result.type_, out unknown)) {
                result.hasType = true;
              }
              break;
            }
            case 960: {
              result.hasNoInputs = input.ReadUInt32(ref result.noInputs_);
              break;
            }
            case 1040: {
              result.hasNoOutputs = input.ReadUInt32(ref result.noOutputs_);
              break;
            }
            case 1602: {
              // Appends each string, so repeated occurrences of field 200 accumulate.
              input.ReadStringArray(tag, field_name, result.inputNames_);
              break;
            }
            case 2402: {
              input.ReadStringArray(tag, field_name, result.outputNames_);
              break;
            }
          }
        }
        
        return this;
      }
      
      
      /// <summary>
      /// Read without copying the shared result.
      /// </summary>
      public bool HasName {
        get { return result.hasName; }
      }
      public string Name {
        get { return result.Name; }
        set { SetName(value); }
      }
      /// <summary>
      /// Null is rejected before any copy; an empty string is allowed and still marks the name as
      /// present.
      /// </summary>
      public Builder SetName(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasName = true;
        result.name_ = value;
        return this;
      }
      /// <summary>
      /// Resets both the flag and the value, so the message reads as if no name had been given.
      /// </summary>
      public Builder ClearName() {
        PrepareBuilder();
        result.hasName = false;
        result.name_ = "";
        return this;
      }
      
      public bool HasType {
        get { return result.hasType; }
      }
      public global::FrameWork.Data.Router.configuration.Types.router_type.Types.router_category Type {
        get { return result.Type; }
        set { SetType(value); }
      }
      /// <summary>
      /// No null check is needed for an enum value; setting router_unknown still marks the type as
      /// present.
      /// </summary>
      public Builder SetType(global::FrameWork.Data.Router.configuration.Types.router_type.Types.router_category value) {
        PrepareBuilder();
        result.hasType = true;
        result.type_ = value;
        return this;
      }
      /// <summary>
      /// Restores router_unknown and clears the flag.
      /// </summary>
      public Builder ClearType() {
        PrepareBuilder();
        result.hasType = false;
        result.type_ = global::FrameWork.Data.Router.configuration.Types.router_type.Types.router_category.router_unknown;
        return this;
      }
      
      public bool HasNoInputs {
        get { return result.hasNoInputs; }
      }
      [global::System.CLSCompliant(false)]
      public uint NoInputs {
        get { return result.NoInputs; }
        set { SetNoInputs(value); }
      }
      /// <summary>
      /// Any uint is accepted, 0 included; a 0 set here is written out, unlike an unset count.
      /// </summary>
      [global::System.CLSCompliant(false)]
      public Builder SetNoInputs(uint value) {
        PrepareBuilder();
        result.hasNoInputs = true;
        result.noInputs_ = value;
        return this;
      }
      /// <summary>
      /// Clears the flag so the count is no longer written, hashed or compared.
      /// </summary>
      public Builder ClearNoInputs() {
        PrepareBuilder();
        result.hasNoInputs = false;
        result.noInputs_ = 0;
        return this;
      }
      
      public bool HasNoOutputs {
        get { return result.hasNoOutputs; }
      }
      [global::System.CLSCompliant(false)]
      public uint NoOutputs {
        get { return result.NoOutputs; }
        set { SetNoOutputs(value); }
      }
      /// <summary>
      /// Same rules as SetNoInputs, for the output count.
      /// </summary>
      [global::System.CLSCompliant(false)]
      public Builder SetNoOutputs(uint value) {
        PrepareBuilder();
        result.hasNoOutputs = true;
        result.noOutputs_ = value;
        return this;
      }
      public Builder ClearNoOutputs() {
        PrepareBuilder();
        result.hasNoOutputs = false;
        result.noOutputs_ = 0;
        return this;
      }
      
      /// <summary>
      /// Copies a shared result first, so the returned writable list belongs to this builder alone.
      /// </summary>
      public pbc::IPopsicleList<string> InputNamesList {
        get { return PrepareBuilder().inputNames_; }
      }
      public int InputNamesCount {
        get { return result.InputNamesCount; }
      }
      public string GetInputNames(int index) {
        return result.GetInputNames(index);
      }
      /// <summary>
      /// Index must already exist, or the list indexer throws; null values are rejected.
      /// </summary>
      public Builder SetInputNames(int index, string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.inputNames_[index] = value;
        return this;
      }
      public Builder AddInputNames(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.inputNames_.Add(value);
        return this;
      }
      /// <summary>
      /// Appends in enumeration order after existing names.
      /// </summary>
      public Builder AddRangeInputNames(scg::IEnumerable<string> values) {
        PrepareBuilder();
        result.inputNames_.Add(values);
        return this;
      }
      public Builder ClearInputNames() {
        PrepareBuilder();
        result.inputNames_.Clear();
        return this;
      }
      
      /// <summary>
      /// Writable list for outputs, copied first like InputNamesList.
      /// </summary>
      public pbc::IPopsicleList<string> OutputNamesList {
        get { return PrepareBuilder().outputNames_; }
      }
      public int OutputNamesCount {
        get { return result.OutputNamesCount; }
      }
      public string GetOutputNames(int index) {
        return result.GetOutputNames(index);
      }
      /// <summary>
      /// Replaces an existing output name; index must be below OutputNamesCount.
      /// </summary>
      public Builder SetOutputNames(int index, string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.outputNames_[index] = value;
        return this;
      }
      public Builder AddOutputNames(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.outputNames_.Add(value);
        return this;
      }
      /// <summary>
      /// Appends in enumeration order after existing output names.
      /// </summary>
      public Builder AddRangeOutputNames(scg::IEnumerable<string> values) {
        PrepareBuilder();
        result.outputNames_.Add(values);
        return this;
      }
      /// <summary>
      /// Empties only the output names; the counts and input names stay as they are.
      /// </summary>
      public Builder ClearOutputNames() {
        PrepareBuilder();
        result.outputNames_.Clear();
        return this;
      }
    }
  }
  
  }
  }
  #endregion
  
}

#endregion Designer generated code
