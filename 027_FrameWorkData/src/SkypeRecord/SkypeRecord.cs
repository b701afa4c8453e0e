/*
 * Defines a protocol buffers lite message, configuration, that carries one repeated enum field
 * (field number 10), together with its mutable Builder. Built messages are frozen: a Builder
 * starts from a read-only instance, either the default or a prototype, and copies it into a fresh
 * instance only on the first change (PrepareBuilder). BuildPartial freezes that instance again.
 * Parsing runs through Builder.MergeFrom on a coded input stream and then BuildParsed. WriteTo
 * emits the list using the memoized SerializedSize. The static SkypeRecord class holds a null
 * descriptor that configuration's static constructor reads, so SkypeRecord is initialized first.
 */
#pragma warning disable 1591, 0612, 3021

#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace FrameWork.Data.SkypeRecord {
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGenerated()]
  public static class SkypeRecord {
    #region Static variables
    internal static readonly object Descriptor;
    #endregion
    #region Extension registration
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
    #endregion
    #region Static constructor
    static SkypeRecord() {
      Descriptor = null;
    }
    #endregion
    
  }
  #region Messages
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGenerated()]
  public sealed class configuration : pb::GeneratedMessageLite<configuration, configuration.Builder> {
    /// <summary>
    /// Frozen at type initialization; Builder and MergeFrom compare against this exact reference to
    /// recognise an empty message.
    /// </summary>
    private static readonly configuration defaultInstance = new configuration().MakeReadOnly();
    /// <summary>
    /// Parallel to _configurationFieldTags, and it must stay sorted ordinally because MergeFrom
    /// binary searches it by field name.
    /// </summary>
    private static readonly string[] _configurationFieldNames = new string[] { "frame_type" };
    /// <summary>
    /// Tag 80 is field 10 shifted left three bits with wire type 0 (10 * 8 + 0), which is one
    /// unpacked varint value.
    /// </summary>
    private static readonly uint[] _configurationFieldTags = new uint[] { 80 };
    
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
    
    #region Nested types
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated()]
    public static class Types {
      public enum e_frame_type {
        call_in_progress = 0,
        /// <summary>
        /// Values are not contiguous, but both encode as one-byte varints because each is below
        /// 128.
        /// </summary>
        no_call_in_progress = 10,
      }
      
    }
    #endregion
    
    public const int FrameTypeFieldNumber = 10;
    private pbc::PopsicleList<global::FrameWork.Data.SkypeRecord.configuration.Types.e_frame_type> frameType_ = new pbc::PopsicleList<global::FrameWork.Data.SkypeRecord.configuration.Types.e_frame_type>();
    public scg::IList<global::FrameWork.Data.SkypeRecord.configuration.Types.e_frame_type> FrameTypeList {
      // Callers get a read-only view, so a built message cannot be changed through this list.
      get { return pbc::Lists.AsReadOnly(frameType_); }
    }
    public int FrameTypeCount {
      get { return frameType_.Count; }
    }
    public global::FrameWork.Data.SkypeRecord.configuration.Types.e_frame_type GetFrameType(int index) {
      return frameType_[index];
    }
    
    public override bool IsInitialized {
      get {
        return true;
      }
    }
    
    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _configurationFieldNames;
      // An empty list writes nothing; otherwise each element is written unpacked with its own tag.
      if (frameType_.Count > 0) {
        output.WriteEnumArray(10, field_names[0], frameType_);
      }
    }
    
    /// <summary>
    /// -1 marks the size as not yet computed; the cached value is reused on every later call.
    /// </summary>
    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        {
          int dataSize = 0;
          if (frameType_.Count > 0) {
            foreach (global::FrameWork.Data.SkypeRecord.configuration.Types.e_frame_type element in frameType_) {
              // For the list [call_in_progress, no_call_in_progress], dataSize is 1 + 1 = 2.
              dataSize += pb::CodedOutputStream.ComputeEnumSizeNoTag((int) element);
            }
            size += dataSize;
            // Each unpacked element also costs one tag byte, since tag 80 fits in one varint byte,
            // so the example totals 2 + 2 = 4 bytes.
            size += 1 * frameType_.Count;
          }
        }
        memoizedSerializedSize = size;
        return size;
      }
    }
    public override int GetHashCode() {
      // Element hashes are combined by XOR, so order does not change the hash and two equal
      // entries cancel each other.
      int hash = GetType().GetHashCode();
      foreach(global::FrameWork.Data.SkypeRecord.configuration.Types.e_frame_type i in frameType_)
        hash ^= i.GetHashCode();
      return hash;
    }
    
    public override bool Equals(object obj) {
      configuration other = obj as configuration;
      if (other == null) return false;
      // Lists must match in length and element by element in order to be equal.
      if (frameType_.Count != other.frameType_.Count) return false;
      for (int ix=0; ix < frameType_.Count; ix++) {
        if (!frameType_[ix].Equals(other.frameType_[ix])) return false;
      }
      return true;
    }
    
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("frame_type", frameType_, writer);
    }
    #region MessageLite, ParseFrom, CreateBuilder methods
    public static configuration ParseFrom(pb::ByteString data) {
      // Each ParseFrom overload creates a fresh builder, merges the input into it and returns the
      // frozen result.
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
    /// <summary>
    /// Expects a length prefix before the message bytes, so several messages can be read from one
    /// stream.
    /// </summary>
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
    /// Freezes the list and returns this, so it can be chained in the field initializer and in
    /// BuildPartial.
    /// </summary>
    private configuration MakeReadOnly() {
      frameType_.MakeReadOnly();
      return this;
    }
    
    public static Builder CreateBuilder() { return new Builder(); }
    /// <summary>
    /// The new builder shares this instance and copies it only when first changed.
    /// </summary>
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(configuration prototype) {
      return new Builder(prototype);
    }
    #endregion
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated()]
    public sealed class Builder : pb::GeneratedBuilderLite<configuration, Builder> {
      /// <summary>
      /// True while result is shared or frozen; any change must first go through PrepareBuilder,
      /// which makes a private copy.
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
      /// Copy on write: a builder made from a message holding [a] copies [a] into a new instance on
      /// its first change, leaving the original untouched.
      /// </summary>
      private configuration PrepareBuilder() {
        if (resultIsReadOnly) {
          configuration original = result;
          result = new configuration();
          resultIsReadOnly = false;
          // When the original is the default instance, MergeFrom returns at once and the new list
          // stays empty.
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
      /// Instead of emptying the list in place, result is pointed back at the shared default, so a
      /// message built earlier keeps its data.
      /// </summary>
      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }
      
      /// <summary>
      /// A read-only result can be shared by both builders; a mutable one must be copied so the two
      /// do not share a list.
      /// </summary>
      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }
      
      public override configuration DefaultInstanceForType {
        get { return global::FrameWork.Data.SkypeRecord.configuration.DefaultInstance; }
      }
      
      /// <summary>
      /// After this, the returned message is frozen, and the next change on this builder copies it
      /// first.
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
          // Messages of any other type are handed to the base class merge.
          base.MergeFrom(other);
          return this;
        }
      }
      
      public override Builder MergeFrom(configuration other) {
        // The reference check skips the copy when there is nothing to merge.
        if (other == global::FrameWork.Data.SkypeRecord.configuration.DefaultInstance) return this;
        PrepareBuilder();
        if (other.frameType_.Count != 0) {
          // Merging appends rather than replaces: merging [a] into a builder holding [b] gives [b,
          // a].
          result.frameType_.Add(other.frameType_);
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
        // ReadTag returns false at the end of input, which ends the loop.
        while (input.ReadTag(out tag, out field_name)) {
          // A zero tag with a field name comes from input keyed by name; the name is mapped to its
          // tag through the sorted names array.
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_configurationFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _configurationFieldTags[field_ordinal];
            else {
              // Names not in the table are passed on as unknown fields and skipped.
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              // A zero tag without a name is invalid.
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              // An end-group tag ends this message so that the enclosing group can continue
              // parsing.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              break;
            }
            // Tag 80 carries one unpacked value and tag 82 (wire type 2) a packed run; both are
            // appended to the same list.
            case 80:
            case 82: {
              scg::ICollection<object> unknownItems;
              input.ReadEnumArray(tag, field_name, result.frameType_, out unknownItems);
              break;
            }
          }
        }
        return this;
      }
      
      
      #region Repeated fields of Repeated embedded message
      /// <summary>
      /// Reading the list through the builder calls PrepareBuilder, so any edit made through it
      /// lands in the private copy.
      /// </summary>
      public pbc::IPopsicleList<global::FrameWork.Data.SkypeRecord.configuration.Types.e_frame_type> FrameTypeList {
        get { return PrepareBuilder().frameType_; }
      }
      public int FrameTypeCount {
        // Read accessors use result directly and never trigger a copy.
        get { return result.FrameTypeCount; }
      }
      public global::FrameWork.Data.SkypeRecord.configuration.Types.e_frame_type GetFrameType(int index) {
        return result.GetFrameType(index);
      }
      public Builder SetFrameType(int index, global::FrameWork.Data.SkypeRecord.configuration.Types.e_frame_type value) {
        PrepareBuilder();
        // An index outside the list throws from the list indexer.
        result.frameType_[index] = value;
        return this;
      }
      public Builder AddFrameType(global::FrameWork.Data.SkypeRecord.configuration.Types.e_frame_type value) {
        PrepareBuilder();
        result.frameType_.Add(value); 
        return this;
      }
      public Builder AddRangeFrameType(scg::IEnumerable<global::FrameWork.Data.SkypeRecord.configuration.Types.e_frame_type> values) {
        PrepareBuilder();
        // Appends every value of the sequence after the existing entries.
        result.frameType_.Add(values);
        return this;
      }
      public Builder ClearFrameType() {
        PrepareBuilder();
        result.frameType_.Clear();
        return this;
      }
      #endregion
      
    }
    /// <summary>
    /// Reads SkypeRecord.Descriptor only so that SkypeRecord's static constructor runs before this
    /// type is used; the comparison result is ignored.
    /// </summary>
    static configuration() {
      object.ReferenceEquals(global::FrameWork.Data.SkypeRecord.SkypeRecord.Descriptor, null);
    }
  }
  #endregion
  
}

#endregion Designer generated code
