/*
 * Defines a protocol buffer message for tally settings: a repeated list of tally type enum values
 * (field 10), an optional watermark path string (field 20) and an optional watermark enabled flag
 * (field 30). Each optional field pairs its value with a has flag, and hashing, equality,
 * printing, serialization and merging use the value only while that flag is set. Parsing runs
 * through static ParseFrom overloads into a fresh Builder, whose result is then frozen. The nested
 * Builder is copy-on-write, sharing a frozen instance until the first change.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace FrameWork.Data.WDM.Settings {
  
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class configuration : pb::GeneratedMessageLite<configuration, configuration.Builder> {
    /// <summary>
    /// Shared frozen empty message used as the starting point of new builders.
    /// </summary>
    private static readonly configuration defaultInstance = new configuration().MakeReadOnly();
    /// <summary>
    /// Sorted in ordinal order for the binary search in MergeFrom, so the order follows the names
    /// and not the field numbers: index 1 is field 30 and index 2 is field 20, and WriteTo picks
    /// names by these indexes.
    /// </summary>
    private static readonly string[] _configurationFieldNames = new string[] { "tally_types", "tally_watermark_enabled", "tally_watermark_path" };
    /// <summary>
    /// Tags line up with the names: 80 is (10 &lt;&lt; 3) | 0 for a varint enum, 240 is (30
    /// &lt;&lt; 3) | 0 for the bool, and 162 is (20 &lt;&lt; 3) | 2 for the length-delimited
    /// string.
    /// </summary>
    private static readonly uint[] _configurationFieldTags = new uint[] { 80, 240, 162 };
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static class Types {
      public enum tally_type_enum {
        tally_type_none = 0,
        tally_type_prog = 1,
        tally_type_prev = 2,
        tally_type_both = 3,
      }
      
    }
    #region Constructors and property delegates
    private configuration() { }
    
    public static configuration DefaultInstance {
      get { return defaultInstance; }
    }
    
    public override configuration DefaultInstanceForType {
      get { return DefaultInstance; }
    }
    
    protected override configuration ThisMessage {
      get { return this; }
    }
    
    public const int TallyTypesFieldNumber = 10;
    /// <summary>
    /// Backing list, frozen by MakeReadOnly when the message is built.
    /// </summary>
    private pbc::PopsicleList<global::FrameWork.Data.WDM.Settings.configuration.Types.tally_type_enum> tallyTypes_ = new pbc::PopsicleList<global::FrameWork.Data.WDM.Settings.configuration.Types.tally_type_enum>();
    /// <summary>
    /// Wraps the list in a read-only view, so callers of the message cannot change it through this
    /// property.
    /// </summary>
    public scg::IList<global::FrameWork.Data.WDM.Settings.configuration.Types.tally_type_enum> TallyTypesList {
      get { return pbc::Lists.AsReadOnly(tallyTypes_); }
    }
    public int TallyTypesCount {
      get { return tallyTypes_.Count; }
    }
    public global::FrameWork.Data.WDM.Settings.configuration.Types.tally_type_enum GetTallyTypes(int index) {
      return tallyTypes_[index];
    }
    
    public const int TallyWatermarkPathFieldNumber = 20;
    /// <summary>
    /// Set only by the builder; it tells an explicitly set path apart from the untouched initial
    /// value.
    /// </summary>
    private bool hasTallyWatermarkPath;
    private string tallyWatermarkPath_ = "";
    public bool HasTallyWatermarkPath {
      get { return hasTallyWatermarkPath; }
    }
    public string TallyWatermarkPath {
      get { return tallyWatermarkPath_; }
    }
    
    public const int TallyWatermarkEnabledFieldNumber = 30;
    /// <summary>
    /// As with the path, this flag lets a stored false be told apart from a field that was never
    /// set.
    /// </summary>
    private bool hasTallyWatermarkEnabled;
    private bool tallyWatermarkEnabled_;
    public bool HasTallyWatermarkEnabled {
      get { return hasTallyWatermarkEnabled; }
    }
    public bool TallyWatermarkEnabled {
      get { return tallyWatermarkEnabled_; }
    }
    #endregion
    
    /// <summary>
    /// There are no required fields, so every instance counts as initialized.
    /// </summary>
    public override bool IsInitialized {
      get {
        return true;
      }
    }
    
    /// <summary>
    /// Writes fields in field-number order 10, 20, 30; the enum list goes out unpacked with one tag
    /// per element, and each optional field only when its has flag is set.
    /// </summary>
    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _configurationFieldNames;
      if (tallyTypes_.Count > 0) {
        output.WriteEnumArray(10, field_names[0], tallyTypes_);
      }
      if (hasTallyWatermarkPath) {
        output.WriteString(20, field_names[2], TallyWatermarkPath);
      }
      if (hasTallyWatermarkEnabled) {
        output.WriteBool(30, field_names[1], TallyWatermarkEnabled);
      }
    }
    
    /// <summary>
    /// -1 means the size has not been computed yet.
    /// </summary>
    private int memoizedSerializedSize = -1;
    /// <summary>
    /// Computes the size once and caches it. Tags 162 and 240 exceed 127, so each takes two varint
    /// bytes; a set flag therefore costs 3 bytes, and a set path costs 2 bytes of tag plus its
    /// length prefix and UTF-8 bytes.
    /// </summary>
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        {
          int dataSize = 0;
          foreach (global::FrameWork.Data.WDM.Settings.configuration.Types.tally_type_enum element in TallyTypesList) {
            dataSize += pb::CodedOutputStream.ComputeEnumSizeNoTag((int) element);
          }
          size += dataSize;
          // One byte per element for tag 80, which fits in a single varint byte: the list
          // {tally_type_prog, tally_type_both} gives 2 value bytes + 2 tag bytes = 4.
          size += 1 * tallyTypes_.Count;
        }
        if (hasTallyWatermarkPath) {
          size += pb::CodedOutputStream.ComputeStringSize(20, TallyWatermarkPath);
        }
        if (hasTallyWatermarkEnabled) {
          size += pb::CodedOutputStream.ComputeBoolSize(30, TallyWatermarkEnabled);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }
    
    /// <summary>
    /// XOR of the type hash, each list element and the set optional fields; unset fields add
    /// nothing, so a message whose path was cleared hashes like one that never had it.
    /// </summary>
    public override int GetHashCode() {
        int hash = GetType().GetHashCode();
        foreach (global::FrameWork.Data.WDM.Settings.configuration.Types.tally_type_enum i in tallyTypes_)
          hash ^= i.GetHashCode();
        if (hasTallyWatermarkPath) hash ^= tallyWatermarkPath_.GetHashCode();
        if (hasTallyWatermarkEnabled) hash ^= tallyWatermarkEnabled_.GetHashCode();
        return hash;
    }
    
    /// <summary>
    /// Lists must match element by element in order; each optional field must agree on its has
    /// flag, and values are compared only when the flag is set.
    /// </summary>
    public override bool Equals(object obj) {
      configuration other = obj as configuration;
      if (other == null) return false;
      if (tallyTypes_.Count != other.tallyTypes_.Count) return false;
      for (int ix=0; ix < tallyTypes_.Count; ix++) {
        if (!tallyTypes_[ix].Equals(other.tallyTypes_[ix])) return false;
      }
      if (hasTallyWatermarkPath != other.hasTallyWatermarkPath ||
          (hasTallyWatermarkPath && !tallyWatermarkPath_.Equals(other.tallyWatermarkPath_))) return false;
      if (hasTallyWatermarkEnabled != other.hasTallyWatermarkEnabled ||
          (hasTallyWatermarkEnabled && !tallyWatermarkEnabled_.Equals(other.tallyWatermarkEnabled_))) return false;
      return true;
    }
    
    /// <summary>
    /// Optional fields are printed only when set.
    /// </summary>
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("tally_types", tallyTypes_, writer);
      PrintField("tally_watermark_path", hasTallyWatermarkPath, tallyWatermarkPath_, writer);
      PrintField("tally_watermark_enabled", hasTallyWatermarkEnabled, tallyWatermarkEnabled_, writer);
    }
    
    /// <summary>
    /// Each ParseFrom overload feeds its input into a new Builder and returns the frozen result
    /// through BuildParsed.
    /// </summary>
    public static configuration ParseFrom(pb::ByteString data) {
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    public static configuration ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    public static configuration ParseFrom(byte[] data) {
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    public static configuration ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    public static configuration ParseFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeFrom(input).BuildParsed();
    }
    public static configuration ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }
    /// <summary>
    /// Reads a length prefix first, so consecutive messages in one stream can be read one at a
    /// time.
    /// </summary>
    public static configuration ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    public static configuration ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
    }
    public static configuration ParseFrom(pb::ICodedInputStream input) {
      return CreateBuilder().MergeFrom(input).BuildParsed();
    }
    public static configuration ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }
    /// <summary>
    /// Only the list needs freezing; the message itself has no setters for its scalar fields.
    /// </summary>
    private configuration MakeReadOnly() {
      tallyTypes_.MakeReadOnly();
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
      /// Before any change, swaps a shared result for a fresh instance filled by merging the old
      /// one. resultIsReadOnly is cleared first because MergeFrom calls PrepareBuilder again, and
      /// that nested call must return the new instance instead of copying again.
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
      
      /// <summary>
      /// Points back at the shared default; any instance built earlier stays as it was.
      /// </summary>
      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }
      
      /// <summary>
      /// A private result is copied by merging, so the clone and this builder never share a mutable
      /// instance.
      /// </summary>
      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }
      
      public override configuration DefaultInstanceForType {
        get { return global::FrameWork.Data.WDM.Settings.configuration.DefaultInstance; }
      }
      
      /// <summary>
      /// Freezes the private result and marks it shared, so later edits in this builder copy it
      /// rather than alter the returned message.
      /// </summary>
      public override configuration BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      
      
      /// <summary>
      /// Uses the typed overload when other is a configuration; any other message type goes to the
      /// base class.
      /// </summary>
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is configuration) {
          return MergeFrom((configuration) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      /// <summary>
      /// List entries from other are appended after the existing ones, while the path and flag
      /// overwrite current values only when set in other, so merging a message without a path keeps
      /// this builder's path. Example: current list {prog} merged with {prev} gives {prog, prev}.
      /// </summary>
      public override Builder MergeFrom(configuration other) {
        // Reference check against the shared empty instance, which has nothing to merge.
        if (other == global::FrameWork.Data.WDM.Settings.configuration.DefaultInstance) return this;
        PrepareBuilder();
        if (other.tallyTypes_.Count != 0) {
          result.tallyTypes_.Add(other.tallyTypes_);
        }
        if (other.HasTallyWatermarkPath) {
          TallyWatermarkPath = other.TallyWatermarkPath;
        }
        if (other.HasTallyWatermarkEnabled) {
          TallyWatermarkEnabled = other.TallyWatermarkEnabled;
        }
        return this;
      }
      
      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      /// <summary>
      /// Reads tags until the input ends; enum entries are appended, and scalars overwrite earlier
      /// values, so a later occurrence of field 20 or 30 wins.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          // Name-keyed readers supply tag 0 and a field name; the name is looked up in the sorted
          // name array to recover the wire tag, and an unknown name is skipped through
          // ParseUnknownField.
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
              // A zero tag with no name is not a valid field.
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              // An end-group tag ends reading when this message is nested as a group; other
              // unrecognised tags are passed to ParseUnknownField.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              break;
            }
            // Tag 82 is field 10 as a packed length-delimited block and tag 80 is a single
            // unpacked value; ReadEnumArray accepts either form and appends to result.tallyTypes_.
            case 82:
            case 80: {
              scg::ICollection<object> unknownItems;
              input.ReadEnumArray<global::FrameWork.Data.WDM.Settings.configuration.Types.tally_type_enum>(tag, field_name, result.tallyTypes_, out unknownItems);
              break;
            }
            case 162: {
              // ReadString fills the field through ref, and its return value becomes the has flag.
              result.hasTallyWatermarkPath = input.ReadString(ref result.tallyWatermarkPath_);
              break;
            }
            case 240: {
              // Same pattern as the path: the bool is filled through ref and the return value sets
              // the has flag.
              result.hasTallyWatermarkEnabled = input.ReadBool(ref result.tallyWatermarkEnabled_);
              break;
            }
          }
        }
        
        return this;
      }
      
      
      #region Properties
      /// <summary>
      /// Copies first, then exposes the mutable list, so direct edits land in this builder's
      /// result.
      /// </summary>
      public pbc::IPopsicleList<global::FrameWork.Data.WDM.Settings.configuration.Types.tally_type_enum> TallyTypesList {
        get { return PrepareBuilder().tallyTypes_; }
      }
      /// <summary>
      /// Reads from result without copying.
      /// </summary>
      public int TallyTypesCount {
        get { return result.TallyTypesCount; }
      }
      public global::FrameWork.Data.WDM.Settings.configuration.Types.tally_type_enum GetTallyTypes(int index) {
        return result.GetTallyTypes(index);
      }
      /// <summary>
      /// Overwrites an existing position, so the index must already be within the current list.
      /// </summary>
      public Builder SetTallyTypes(int index, global::FrameWork.Data.WDM.Settings.configuration.Types.tally_type_enum value) {
        PrepareBuilder();
        result.tallyTypes_[index] = value;
        return this;
      }
      public Builder AddTallyTypes(global::FrameWork.Data.WDM.Settings.configuration.Types.tally_type_enum value) {
        PrepareBuilder();
        result.tallyTypes_.Add(value);
        return this;
      }
      /// <summary>
      /// Adds every element of values to the end of the list.
      /// </summary>
      public Builder AddRangeTallyTypes(scg::IEnumerable<global::FrameWork.Data.WDM.Settings.configuration.Types.tally_type_enum> values) {
        PrepareBuilder();
        result.tallyTypes_.Add(values);
        return this;
      }
      public Builder ClearTallyTypes() {
        PrepareBuilder();
        result.tallyTypes_.Clear();
        return this;
      }
      
      /// <summary>
      /// Reads from result without copying.
      /// </summary>
      public bool HasTallyWatermarkPath {
        get { return result.hasTallyWatermarkPath; }
      }
      public string TallyWatermarkPath {
        get { return result.TallyWatermarkPath; }
        set { SetTallyWatermarkPath(value); }
      }
      /// <summary>
      /// A null value throws before any copy; setting marks the field present even when the value
      /// matches the initial one.
      /// </summary>
      public Builder SetTallyWatermarkPath(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasTallyWatermarkPath = true;
        result.tallyWatermarkPath_ = value;
        return this;
      }
      /// <summary>
      /// Clears the has flag and restores the initial value, so WriteTo, Equals and GetHashCode
      /// then ignore the field.
      /// </summary>
      public Builder ClearTallyWatermarkPath() {
        PrepareBuilder();
        result.hasTallyWatermarkPath = false;
        result.tallyWatermarkPath_ = "";
        return this;
      }
      
      public bool HasTallyWatermarkEnabled {
        get { return result.hasTallyWatermarkEnabled; }
      }
      public bool TallyWatermarkEnabled {
        get { return result.TallyWatermarkEnabled; }
        set { SetTallyWatermarkEnabled(value); }
      }
      /// <summary>
      /// Marks the flag present even for false, so an explicit false is still written.
      /// </summary>
      public Builder SetTallyWatermarkEnabled(bool value) {
        PrepareBuilder();
        result.hasTallyWatermarkEnabled = true;
        result.tallyWatermarkEnabled_ = value;
        return this;
      }
      /// <summary>
      /// Clears presence and resets the value to false.
      /// </summary>
      public Builder ClearTallyWatermarkEnabled() {
        PrepareBuilder();
        result.hasTallyWatermarkEnabled = false;
        result.tallyWatermarkEnabled_ = false;
        return this;
      }
      #endregion
      
    }
    /// <summary>
    /// Reading WDMSettings.Descriptor makes that class initialize before this type is used; the
    /// comparison result is discarded.
    /// </summary>
    static configuration() {
      object.ReferenceEquals(global::FrameWork.Data.WDM.Settings.WDMSettings.Descriptor, null);
    }
  }
  
}

#endregion Designer generated code
