/*
 * Defines a protocol buffer lite message that holds an ordered list of nested entries, each
 * holding an ordered list of strings, together with a builder for each level and parsing entry
 * points. Reading runs from ParseFrom to a new Builder, then MergeFrom over the coded stream, then
 * BuildParsed, which freezes the result. Writing walks the same lists through SerializedSize and
 * WriteTo. Each Builder starts by sharing an immutable message and copies it on the first change,
 * so built messages and DefaultInstance are not altered afterwards.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace FrameWork.Data.Switcher {
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class tee_settings : pb::GeneratedMessageLite<tee_settings, tee_settings.Builder> {
    /// <summary>
    /// Shared empty instance, frozen during type initialization; builders start from it, and
    /// MergeFrom recognizes it by reference as having nothing to merge.
    /// </summary>
    private static readonly tee_settings defaultInstance = new tee_settings().MakeReadOnly();
    /// <summary>
    /// Names and tags are parallel arrays: a name found by binary search at index i maps to the tag
    /// at index i, so names must stay in ordinal sort order.
    /// </summary>
    private static readonly string[] _teeSettingsFieldNames = new string[] { "physical" };
    /// <summary>
    /// 802 = 100 × 8 + 2, the tag for field 100 with wire type 2 (length-delimited).
    /// </summary>
    private static readonly uint[] _teeSettingsFieldTags = new uint[] { 802 };
    
    private tee_settings() { }
    
    public static tee_settings DefaultInstance {
      get { return defaultInstance; }
    }
    
    public override tee_settings DefaultInstanceForType {
      get { return DefaultInstance; }
    }
    
    protected override tee_settings ThisMessage {
      get { return this; }
    }
    /// <summary>
    /// Reading SwitcherTeeSettings.Descriptor forces that class's static initialization to run
    /// before this type is used; the comparison result is discarded.
    /// </summary>
    static tee_settings() {
      object.ReferenceEquals(global::FrameWork.Data.Switcher.SwitcherTeeSettings.Descriptor, null);
    }
    #region Nested types
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static class Types {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed class physical_input_type : pb::GeneratedMessageLite<physical_input_type, physical_input_type.Builder> {
        private static readonly physical_input_type defaultInstance = new physical_input_type().MakeReadOnly();
        private static readonly string[] _physicalInputTypeFieldNames = new string[] { "destination" };
        /// <summary>
        /// 82 = 10 × 8 + 2, the tag for field 10 as a length-delimited string.
        /// </summary>
        private static readonly uint[] _physicalInputTypeFieldTags = new uint[] { 82 };
        
        private physical_input_type() { }
        
        public static physical_input_type DefaultInstance {
          get { return defaultInstance; }
        }
        
        public override physical_input_type DefaultInstanceForType {
          get { return DefaultInstance; }
        }
        
        protected override physical_input_type ThisMessage {
          get { return this; }
        }
        
        public const int DestinationFieldNumber = 10;
        /// <summary>
        /// Backing list for the strings; it is changed only through a builder's private copy and is
        /// frozen by MakeReadOnly before the message is returned from a build.
        /// </summary>
        private pbc::PopsicleList<string> destination_ = new pbc::PopsicleList<string>();
        public scg::IList<string> DestinationList {
          // Callers get a read-only wrapper, so the message's strings cannot be changed through
          // this property.
          get { return pbc::Lists.AsReadOnly(destination_); }
        }
        public int DestinationCount {
          get { return destination_.Count; }
        }
        public string GetDestination(int index) {
          return destination_[index];
        }
        
        /// <summary>
        /// There are no required fields, so every instance counts as initialized and BuildParsed
        /// never rejects a message on that ground.
        /// </summary>
        public override bool IsInitialized {
          get {
            return true;
          }
        }
        
        public override void WriteTo(pb::ICodedOutputStream output) {
          int size = SerializedSize;
          string[] field_names = _physicalInputTypeFieldNames;
          // An empty list writes nothing, so an empty message serializes to zero bytes.
          if (destination_.Count > 0) {
            output.WriteStringArray(10, field_names[0], destination_);
          }
        }
        
        /// <summary>
        /// -1 means the size has not been computed yet; any other value is returned without walking
        /// the list again.
        /// </summary>
        private int memoizedSerializedSize = -1;
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;
            
            
            size = 0;
            {
              // Each string costs its varint length prefix plus its UTF-8 bytes, and each element
              // adds one tag byte because 82 fits in a single varint byte. For ["ab", "c"]: 3 + 2
              // = 5 data bytes plus 2 tag bytes gives 7.
              int dataSize = 0;
              foreach (string element in DestinationList) {
                dataSize += pb::CodedOutputStream.ComputeStringSizeNoTag(element);
              }
              size += dataSize;
              size += 1 * destination_.Count;
            }
            memoizedSerializedSize = size;
            return size;
          }
        }
        
        public override int GetHashCode() {
          // XOR-ing each string's hash into the type's hash ignores order, while Equals compares
          // position by position; equal messages still get equal hashes.
          int hash = GetType().GetHashCode();
          foreach(string i in destination_) { hash ^= i.GetHashCode(); }
          return hash;
        }
        
        public override bool Equals(object obj) {
          physical_input_type other = obj as physical_input_type;
          if (other == null) return false;
          // Lists must match in length and at each position, so ["a", "b"] does not equal ["b",
          // "a"].
          if (destination_.Count != other.destination_.Count) return false;
          for (int ix=0; ix < destination_.Count; ix++) {
            if (!destination_[ix].Equals(other.destination_[ix])) return false;
          }
          return true;
        }
        
        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("destination", destination_, writer);
        }
        
        /// <summary>
        /// Each ParseFrom overload creates a fresh builder, merges the whole input into it and
        /// returns the frozen result of BuildParsed.
        /// </summary>
        public static physical_input_type ParseFrom(pb::ByteString data) {
          return CreateBuilder().MergeFrom(data).BuildParsed();
        }
        public static physical_input_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
        }
        public static physical_input_type ParseFrom(byte[] data) {
          return CreateBuilder().MergeFrom(data).BuildParsed();
        }
        public static physical_input_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
        }
        public static physical_input_type ParseFrom(global::System.IO.Stream input) {
          return CreateBuilder().MergeFrom(input).BuildParsed();
        }
        public static physical_input_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
        }
        /// <summary>
        /// Delimited forms first read a varint byte count and consume only that many bytes, so
        /// several messages can be read one after another from one stream.
        /// </summary>
        public static physical_input_type ParseDelimitedFrom(global::System.IO.Stream input) {
          return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
        }
        public static physical_input_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
        }
        public static physical_input_type ParseFrom(pb::ICodedInputStream input) {
          return CreateBuilder().MergeFrom(input).BuildParsed();
        }
        public static physical_input_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
        }
        /// <summary>
        /// Freezes the list in place and returns the same instance; used for the default instance
        /// and by BuildPartial.
        /// </summary>
        private physical_input_type MakeReadOnly() {
          destination_.MakeReadOnly();
          return this;
        }
        
        public static Builder CreateBuilder() { return new Builder(); }
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(physical_input_type prototype) {
          return new Builder(prototype);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed class Builder : pb::GeneratedBuilderLite<physical_input_type, Builder> {
          private bool resultIsReadOnly;
          private physical_input_type result;
          
          protected override Builder ThisBuilder {
            get { return this; }
          }
          
          /// <summary>
          /// Starts by sharing DefaultInstance, so nothing is allocated until the first change.
          /// </summary>
          public Builder() {
            result = DefaultInstance;
            resultIsReadOnly = true;
          }
          /// <summary>
          /// Shares the prototype without copying it; PrepareBuilder makes the copy on the first
          /// change.
          /// </summary>
          internal Builder(physical_input_type cloneFrom) {
            result = cloneFrom;
            resultIsReadOnly = true;
          }
          
          /// <summary>
          /// Swaps in a new empty message and clears the flag before merging the old contents in,
          /// because MergeFrom calls PrepareBuilder again and, with the flag still set, would
          /// recurse without end.
          /// </summary>
          private physical_input_type PrepareBuilder() {
            if (resultIsReadOnly) {
              physical_input_type original = result;
              result = new physical_input_type();
              resultIsReadOnly = false;
              MergeFrom(original);
            }
            return result;
          }
          
          public override bool IsInitialized {
            get { return result.IsInitialized; }
          }
          
          protected override physical_input_type MessageBeingBuilt {
            get { return PrepareBuilder(); } 
          }
          
          public override Builder Clear() {
            // Drops any private copy and returns to the shared default, so a cleared builder
            // allocates again only when changed.
            result = DefaultInstance;
            resultIsReadOnly = true;
            return this;
          }
          
          public override Builder Clone() {
            // A frozen result can be shared by both builders; a mutable one is copied through
            // MergeFrom so the clone and this builder never change the same list.
            if (resultIsReadOnly) {
              return new Builder(result);
            } else {
              return new Builder().MergeFrom(result);
            }
          }
          
          public override physical_input_type DefaultInstanceForType {
            get { return global::FrameWork.Data.Switcher.tee_settings.Types.physical_input_type.DefaultInstance; }
          }
          
          public override physical_input_type BuildPartial() {
            // An untouched builder returns the shared message as is, such as DefaultInstance for a
            // new builder.
            if (resultIsReadOnly) {
              return result;
            }
            // The flag is set before freezing, so a later change on this builder copies first and
            // leaves the returned message unchanged.
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }
          
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is physical_input_type) {
              return MergeFrom((physical_input_type) other);
            } else {
              base.MergeFrom(other);
              return this;
            }
          }
          
          public override Builder MergeFrom(physical_input_type other) {
            // The default instance is recognized by reference and adds nothing, so merging it does
            // not force a copy.
            if (other == global::FrameWork.Data.Switcher.tee_settings.Types.physical_input_type.DefaultInstance) return this;
            PrepareBuilder();
            // Repeated values are appended, not replaced: a builder holding ["a"] merged with
            // ["b", "c"] ends up holding ["a", "b", "c"].
            if (other.destination_.Count != 0) {
              result.destination_.Add(other.destination_);
            }
            return this;
          }
          
          public override Builder MergeFrom(pb::ICodedInputStream input) {
            return MergeFrom(input, pb::ExtensionRegistry.Empty);
          }
          
          public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            // Parsed values are appended to whatever the builder already holds.
            PrepareBuilder();
            uint tag;
            string field_name;
            while (input.ReadTag(out tag, out field_name)) {
              // Input that identifies a field by name reports tag 0 with that name; a known name
              // is mapped to its tag, and an unknown one is skipped as an unknown field.
              if(tag == 0 && field_name != null) {
                int field_ordinal = global::System.Array.BinarySearch(_physicalInputTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
                if(field_ordinal >= 0)
                  tag = _physicalInputTypeFieldTags[field_ordinal];
                else {
                  ParseUnknownField(input, extensionRegistry, tag, field_name);
                  continue;
                }
              }
              switch (tag) {
                // Tag 0 without a name is not a valid protobuf tag and aborts the parse with an
                // exception.
                case 0: {
                  throw pb::InvalidProtocolBufferException.InvalidTag();
                }
                default: {
                  // An end-group tag ends this message when it is read as a group inside an
                  // enclosing message; any other unrecognized tag is skipped.
                  if (pb::WireFormat.IsEndGroupTag(tag)) {
                    return this;
                  }
                  ParseUnknownField(input, extensionRegistry, tag, field_name);
                  break;
                }
                case 82: {
                  // Appends the strings read for this tag, so repeated occurrences keep adding in
                  // input order.
                  input.ReadStringArray(tag, field_name, result.destination_);
                  break;
                }
              }
            }
            
            return this;
          }
          
          
          public pbc::IPopsicleList<string> DestinationList {
            // Returns the builder's own mutable list after copy-on-write, so edits made through it
            // change this builder directly.
            get { return PrepareBuilder().destination_; }
          }
          public int DestinationCount {
            // Reads from result without copying, so counting or reading never forces the copy.
            get { return result.DestinationCount; }
          }
          public string GetDestination(int index) {
            return result.GetDestination(index);
          }
          public Builder SetDestination(int index, string value) {
            // Null is rejected before any copy is made; the index must already exist in the list.
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.destination_[index] = value;
            return this;
          }
          public Builder AddDestination(string value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.destination_.Add(value);
            return this;
          }
          public Builder AddRangeDestination(scg::IEnumerable<string> values) {
            PrepareBuilder();
            result.destination_.Add(values);
            return this;
          }
          public Builder ClearDestination() {
            // Empties only this builder's private copy; messages already built keep their strings.
            PrepareBuilder();
            result.destination_.Clear();
            return this;
          }
        }
        static physical_input_type() {
          object.ReferenceEquals(global::FrameWork.Data.Switcher.SwitcherTeeSettings.Descriptor, null);
        }
      }
      
    }
    #endregion
    
    public const int PhysicalFieldNumber = 100;
    /// <summary>
    /// Holds the nested entries in order; each is written as its own length-delimited record under
    /// tag 802.
    /// </summary>
    private pbc::PopsicleList<global::FrameWork.Data.Switcher.tee_settings.Types.physical_input_type> physical_ = new pbc::PopsicleList<global::FrameWork.Data.Switcher.tee_settings.Types.physical_input_type>();
    public scg::IList<global::FrameWork.Data.Switcher.tee_settings.Types.physical_input_type> PhysicalList {
      get { return physical_; }
    }
    public int PhysicalCount {
      get { return physical_.Count; }
    }
    public global::FrameWork.Data.Switcher.tee_settings.Types.physical_input_type GetPhysical(int index) {
      return physical_[index];
    }
    
    public override bool IsInitialized {
      get {
        return true;
      }
    }
    
    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _teeSettingsFieldNames;
      // Skips the field entirely when the list is empty, so an empty message has size zero.
      if (physical_.Count > 0) {
        output.WriteMessageArray(100, field_names[0], physical_);
      }
    }
    
    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        
        size = 0;
        foreach (global::FrameWork.Data.Switcher.tee_settings.Types.physical_input_type element in PhysicalList) {
          // ComputeMessageSize counts the tag, which needs two varint bytes because 802 exceeds
          // 127, plus a varint length and the entry's own size. An entry whose size is 7 adds 2 +
          // 1 + 7 = 10.
          size += pb::CodedOutputStream.ComputeMessageSize(100, element);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }
    
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      // Nested hashes are combined with XOR, so the order of the entries does not change the hash.
      foreach(global::FrameWork.Data.Switcher.tee_settings.Types.physical_input_type i in physical_) { hash ^= i.GetHashCode(); }
      return hash;
    }
    
    public override bool Equals(object obj) {
      tee_settings other = obj as tee_settings;
      if (other == null) return false;
      if (physical_.Count != other.physical_.Count) return false;
      for (int ix=0; ix < physical_.Count; ix++) {
        // Entries are compared with physical_input_type.Equals, so two lists match only if their
        // strings match entry by entry and in order.
        if (!physical_[ix].Equals(other.physical_[ix])) return false;
      }
      return true;
    }
    
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("physical", physical_, writer);
    }
    
    public static tee_settings ParseFrom(pb::ByteString data) {
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    public static tee_settings ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    public static tee_settings ParseFrom(byte[] data) {
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    public static tee_settings ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    public static tee_settings ParseFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeFrom(input).BuildParsed();
    }
    public static tee_settings ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }
    public static tee_settings ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    public static tee_settings ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
    }
    public static tee_settings ParseFrom(pb::ICodedInputStream input) {
      return CreateBuilder().MergeFrom(input).BuildParsed();
    }
    public static tee_settings ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }
    /// <summary>
    /// Freezes the outer list of entries in place and returns the same instance; used for the
    /// default instance and by BuildPartial.
    /// </summary>
    private tee_settings MakeReadOnly() {
      physical_.MakeReadOnly();
      return this;
    }
    
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(tee_settings prototype) {
      return new Builder(prototype);
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class Builder : pb::GeneratedBuilderLite<tee_settings, Builder> {
      private bool resultIsReadOnly;
      private tee_settings result;
      
      protected override Builder ThisBuilder {
        get { return this; }
      }
      
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(tee_settings cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }
      
      /// <summary>
      /// Clears the flag before merging the old contents in, because MergeFrom calls back into
      /// PrepareBuilder and would otherwise recurse without end.
      /// </summary>
      private tee_settings PrepareBuilder() {
        if (resultIsReadOnly) {
          tee_settings original = result;
          result = new tee_settings();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }
      
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      
      protected override tee_settings MessageBeingBuilt {
        get { return PrepareBuilder(); } 
      }
      
      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }
      
      public override Builder Clone() {
        // A frozen result is shared by both builders; a mutable one is copied so the two builders
        // never change the same list.
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }
      
      public override tee_settings DefaultInstanceForType {
        get { return global::FrameWork.Data.Switcher.tee_settings.DefaultInstance; }
      }
      
      public override tee_settings BuildPartial() {
        // Returns the shared message unchanged when nothing was modified; otherwise it marks the
        // result read-only first, so the next change on this builder copies it.
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is tee_settings) {
          return MergeFrom((tee_settings) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      public override Builder MergeFrom(tee_settings other) {
        // Merging the default instance is a no-op matched by reference and does not force a copy.
        if (other == global::FrameWork.Data.Switcher.tee_settings.DefaultInstance) return this;
        PrepareBuilder();
        if (other.physical_.Count != 0) {
          // Appends the other message's entries as the same instances after the existing ones
          // rather than replacing them.
          result.physical_.Add(other.physical_);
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
          // A name reported with tag 0 is mapped through the parallel name and tag arrays, and an
          // unknown name is skipped.
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_teeSettingsFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _teeSettingsFieldTags[field_ordinal];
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
              // An end-group tag ends parsing of this message when it is nested as a group; any
              // other unknown tag is skipped.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              break;
            }
            case 802: {
              // Each occurrence of tag 802 parses one length-delimited entry, using the nested
              // DefaultInstance as the prototype and passing the registry on.
              input.ReadMessageArray(tag, field_name, result.physical_, global::FrameWork.Data.Switcher.tee_settings.Types.physical_input_type.DefaultInstance, extensionRegistry);
              break;
            }
          }
        }
        
        return this;
      }
      
      
      public pbc::IPopsicleList<global::FrameWork.Data.Switcher.tee_settings.Types.physical_input_type> PhysicalList {
        // Returns the builder's private mutable list, copying a shared result first.
        get { return PrepareBuilder().physical_; }
      }
      public int PhysicalCount {
        // Reads from result directly, so it does not trigger a copy.
        get { return result.PhysicalCount; }
      }
      public global::FrameWork.Data.Switcher.tee_settings.Types.physical_input_type GetPhysical(int index) {
        return result.GetPhysical(index);
      }
      public Builder SetPhysical(int index, global::FrameWork.Data.Switcher.tee_settings.Types.physical_input_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.physical_[index] = value;
        return this;
      }
      public Builder SetPhysical(int index, global::FrameWork.Data.Switcher.tee_settings.Types.physical_input_type.Builder builderForValue) {
        // Build snapshots builderForValue's current contents; later edits on that builder copy
        // first and leave the stored entry unchanged.
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.physical_[index] = builderForValue.Build();
        return this;
      }
      public Builder AddPhysical(global::FrameWork.Data.Switcher.tee_settings.Types.physical_input_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.physical_.Add(value);
        return this;
      }
      public Builder AddPhysical(global::FrameWork.Data.Switcher.tee_settings.Types.physical_input_type.Builder builderForValue) {
        // The entry is built at call time, so later edits to builderForValue do not reach the
        // stored entry.
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.physical_.Add(builderForValue.Build());
        return this;
      }
      public Builder AddRangePhysical(scg::IEnumerable<global::FrameWork.Data.Switcher.tee_settings.Types.physical_input_type> values) {
        PrepareBuilder();
        result.physical_.Add(values);
        return this;
      }
      public Builder ClearPhysical() {
        // Empties only this builder's private copy; previously built messages keep their entries.
        PrepareBuilder();
        result.physical_.Clear();
        return this;
      }
    }
  }
  
}
