/*
 * Holds VU meter readings as protocol buffer lite messages: a vu_meters message carries two
 * repeated lists, input and output, of nested vu_level messages, and each vu_level carries a
 * repeated float level and an optional is_muted flag. Instances are built through their Builder
 * classes. A Builder shares its source instance until the first change, then copies it in
 * PrepareBuilder, and BuildPartial freezes the lists again. Parsing reads tags from a coded input
 * stream and dispatches on the numeric wire tag, or on a field name when the stream supplies one.
 * WriteTo and SerializedSize emit and measure the same tags.
 */
namespace FrameWork.Data.AudioMixer {

  using pb = global::Google.ProtocolBuffers;
  using pbc = global::Google.ProtocolBuffers.Collections;
  using scg = global::System.Collections.Generic;

  #region Messages
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class vu_meters : pb::GeneratedMessageLite<vu_meters, vu_meters.Builder> {
    private vu_meters() { }
    /// <summary>
    /// The shared empty, read-only instance. Builders start from it, and MergeFrom treats it as
    /// "nothing to merge".
    /// </summary>
    private static readonly vu_meters defaultInstance = new vu_meters().MakeReadOnly();
    /// <summary>
    /// Sorted by ordinal string order so MergeFrom can use Array.BinarySearch on it. It is parallel
    /// to _vuMetersFieldTags: "input" maps to 802 and "output" maps to 810.
    /// </summary>
    private static readonly string[] _vuMetersFieldNames = new string[] { "input", "output" };
    /// <summary>
    /// Wire tags are (field number &lt;&lt; 3) | wire type. Input field 100 with length-delimited
    /// type 2 gives 802, and output field 101 gives 810.
    /// </summary>
    private static readonly uint[] _vuMetersFieldTags = new uint[] { 802, 810 };
    
    public static vu_meters DefaultInstance {
      get { return defaultInstance; }
    }
    
    public override vu_meters DefaultInstanceForType {
      get { return DefaultInstance; }
    }
    
    protected override vu_meters ThisMessage {
      get { return this; }
    }
    
    #region Nested types
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static class Types {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed class vu_level : pb::GeneratedMessageLite<vu_level, vu_level.Builder> {
        private vu_level() { }
        private static readonly vu_level defaultInstance = new vu_level().MakeReadOnly();
        /// <summary>
        /// Sorted by ordinal order for BinarySearch and parallel to _vuLevelFieldTags, so
        /// "is_muted" maps to 1680 and "level" maps to 1605.
        /// </summary>
        private static readonly string[] _vuLevelFieldNames = new string[] { "is_muted", "level" };
        /// <summary>
        /// Field 210 as a varint gives (210 &lt;&lt; 3) | 0 = 1680. Field 200 as a 32-bit fixed
        /// float gives (200 &lt;&lt; 3) | 5 = 1605.
        /// </summary>
        private static readonly uint[] _vuLevelFieldTags = new uint[] { 1680, 1605 };
        
        public static vu_level DefaultInstance {
          get { return defaultInstance; }
        }
        
        public override vu_level DefaultInstanceForType {
          get { return DefaultInstance; }
        }
        
        protected override vu_level ThisMessage {
          get { return this; }
        }
        
        public const int LevelFieldNumber = 200;
        /// <summary>
        /// Float readings, kept in insertion order. MakeReadOnly freezes the list once the message
        /// is built.
        /// </summary>
        private pbc::PopsicleList<float> level_ = new pbc::PopsicleList<float>();
        public scg::IList<float> LevelList {
          // Callers get a read-only view, so a built vu_level cannot be changed through LevelList.
          get { return pbc::Lists.AsReadOnly(level_); }
        }
        public int LevelCount {
          get { return level_.Count; }
        }
        public float GetLevel(int index) {
          return level_[index];
        }
        
        public const int IsMutedFieldNumber = 210;
        /// <summary>
        /// Records whether is_muted was set or parsed. isMuted_ alone cannot tell an explicit false
        /// from an absent field.
        /// </summary>
        private bool hasIsMuted;
        private bool isMuted_;
        public bool HasIsMuted {
          get { return hasIsMuted; }
        }
        public bool IsMuted {
          get { return isMuted_; }
        }
        
        /// <summary>
        /// No field is required, so every instance counts as initialized.
        /// </summary>
        public override bool IsInitialized {
          get {
            return true;
          }
        }
        
        public override void WriteTo(pb::ICodedOutputStream output) {
          // Reading SerializedSize fills memoizedSerializedSize before any bytes are written.
          int size = SerializedSize;
          string[] field_names = _vuLevelFieldNames;
          if (level_.Count > 0) {
            // Each float is written under field 200 with its own tag, which matches the size
            // arithmetic in SerializedSize.
            output.WriteFloatArray(200, field_names[1], level_);
          }
          if (hasIsMuted) {
            output.WriteBool(210, field_names[0], IsMuted);
          }
        }
        
        /// <summary>
        /// A value of -1 means the size has not been computed yet. Any other value is returned as
        /// is on later reads.
        /// </summary>
        private int memoizedSerializedSize = -1;
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;
            
            size = 0;
            {
              int dataSize = 0;
              // A float takes 4 bytes on the wire.
              dataSize = 4 * level_.Count;
              size += dataSize;
              // Tag 1605 needs two bytes as a varint, so each entry costs 2 more bytes. Three
              // levels therefore give 3 * 4 + 3 * 2 = 18 bytes.
              size += 2 * level_.Count;
            }
            if (hasIsMuted) {
              // For field 210 this is a two-byte tag plus one byte for the bool, 3 bytes in total.
              size += pb::CodedOutputStream.ComputeBoolSize(210, IsMuted);
            }
            memoizedSerializedSize = size;
            return size;
          }
        }
        
        public override int GetHashCode() {
          // Starts from the type's hash, then XORs in each element. The result ignores the order
          // of levels, and two equal floats cancel each other out. Equals still compares the lists
          // position by position.
          int hash = base.GetType().GetHashCode();
          foreach (float i in level_)
            hash ^= i.GetHashCode();
          if (hasIsMuted) {
            hash ^= isMuted_.GetHashCode();
          }
          return hash;
        }
        
        public override bool Equals(object obj) {
          vu_level other = obj as vu_level;
          if (other == null) return false;
          if (level_.Count != other.level_.Count) return false;
          for (int ix=0; ix < level_.Count; ix++) {
            // float.Equals is used rather than ==, so two NaN readings compare equal here.
            if (!level_[ix].Equals(other.level_[ix])) return false;
          }
          if (hasIsMuted != other.hasIsMuted ||
              hasIsMuted && !isMuted_.Equals(other.isMuted_)) return false;
          return true;
        }
        
        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("level", level_, writer);
          PrintField("is_muted", hasIsMuted, isMuted_, writer);
        }
        
        public static vu_level ParseFrom(pb::ByteString data) {
          // Each ParseFrom overload starts an empty builder, merges the input into it, and returns
          // the frozen result from BuildParsed.
          return CreateBuilder().MergeFrom(data).BuildParsed();
        }
        public static vu_level ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
        }
        public static vu_level ParseFrom(byte[] data) {
          return CreateBuilder().MergeFrom(data).BuildParsed();
        }
        public static vu_level ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
        }
        public static vu_level ParseFrom(global::System.IO.Stream input) {
          return CreateBuilder().MergeFrom(input).BuildParsed();
        }
        public static vu_level ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
        }
        public static vu_level ParseDelimitedFrom(global::System.IO.Stream input) {
          // Reads a length prefix first, so several messages can be read one after another from
          // the same stream.
          return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
        }
        public static vu_level ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
        }
        public static vu_level ParseFrom(pb::ICodedInputStream input) {
          return CreateBuilder().MergeFrom(input).BuildParsed();
        }
        public static vu_level ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
        }
        /// <summary>
        /// Freezes the level list in place and returns the same instance, so further Add calls on
        /// it are rejected.
        /// </summary>
        private vu_level MakeReadOnly() {
          level_.MakeReadOnly();
          return this;
        }
        
        public static Builder CreateBuilder() { return new Builder(); }
        /// <summary>
        /// The new builder shares this instance and copies it only on its first change.
        /// </summary>
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(vu_level prototype) {
          return new Builder(prototype);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed class Builder : pb::GeneratedBuilderLite<vu_level, Builder> {
          /// <summary>
          /// True while result is shared with a built message or the default instance. In that
          /// state, any change must first copy result in PrepareBuilder.
          /// </summary>
          private bool resultIsReadOnly;
          private vu_level result;
          
          protected override Builder ThisBuilder {
            get { return this; }
          }
          
          public Builder() {
            result = vu_level.DefaultInstance;
            resultIsReadOnly = true;
          }
          
          internal Builder(vu_level cloneFrom) {
            result = cloneFrom;
            resultIsReadOnly = true;
          }
          
          /// <summary>
          /// Copy-on-write step that every mutator calls first. It swaps in a fresh vu_level and
          /// merges the old one into it. When the old one is the default instance, MergeFrom
          /// returns at once and the fresh message stays empty.
          /// </summary>
          private vu_level PrepareBuilder() {
            if (resultIsReadOnly) {
              vu_level original = result;
              result = new vu_level();
              resultIsReadOnly = false;
              MergeFrom(original);
            }
            return result;
          }
          
          public override bool IsInitialized {
            get { return result.IsInitialized; }
          }
          
          protected override vu_level MessageBeingBuilt {
            get { return PrepareBuilder(); }
          }
          
          public override Builder Clear() {
            // Pointing back at the shared default drops all values without touching the previous
            // result, which a built message may still be using.
            result = vu_level.DefaultInstance;
            resultIsReadOnly = true;
            return this;
          }

          /// <summary>
          /// A read-only result can be shared by the clone. A result that is still being changed is
          /// copied, so the two builders do not change each other.
          /// </summary>
          public override Builder Clone() {
            if (resultIsReadOnly) {
              return new Builder(result);
            } else {
              return new Builder().MergeFrom(result);
            }
          }
          
          public override vu_level DefaultInstanceForType {
            get { return global::FrameWork.Data.AudioMixer.vu_meters.Types.vu_level.DefaultInstance; }
          }
          
          /// <summary>
          /// Hands out result and marks it shared. The next change through this builder then works
          /// on a copy, and the returned message stays unchanged.
          /// </summary>
          public override vu_level BuildPartial() {
            if (resultIsReadOnly) {
              return result;
            }
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }
          
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is vu_level) {
              return MergeFrom((vu_level) other);
            } else {
              // Any message that is not a vu_level is left to the base class.
              base.MergeFrom(other);
              return this;
            }
          }
          
          public override Builder MergeFrom(vu_level other) {
            // Merging the default instance is a no-op and does not force a copy.
            if (other == global::FrameWork.Data.AudioMixer.vu_meters.Types.vu_level.DefaultInstance) return this;
            PrepareBuilder();
            if (other.level_.Count != 0) {
              // Repeated values are appended, not replaced. Merging [0.5] into [0.1, 0.2] gives
              // [0.1, 0.2, 0.5].
              result.level_.Add(other.level_);
            }
            if (other.HasIsMuted) {
              // is_muted is overwritten only when the other message has it set. An unset flag in
              // other leaves the current value alone.
              IsMuted = other.IsMuted;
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
              // A tag of 0 together with a field name comes from name-keyed input. The name is
              // mapped to its numeric tag through the parallel arrays, and unknown names are
              // skipped as unknown fields.
              if(tag == 0 && field_name != null) {
                int field_ordinal = global::System.Array.BinarySearch(_vuLevelFieldNames, field_name, global::System.StringComparer.Ordinal);
                if(field_ordinal >= 0)
                  tag = _vuLevelFieldTags[field_ordinal];
                else {
                  ParseUnknownField(input, extensionRegistry, tag, field_name);
                  continue;
                }
              }
              switch (tag) {
                case 0: {
                  // Tag 0 without a name cannot be a valid field, so parsing stops with an
                  // exception.
                  throw pb::InvalidProtocolBufferException.InvalidTag();
                }
                default: {
                  // An end-group tag ends this message when it is read as a group inside an outer
                  // message. Control then returns to the caller.
                  if (pb::WireFormat.IsEndGroupTag(tag)) {
                    return this;
                  }
                  // Fields this message does not know are passed to ParseUnknownField, so newer
                  // data still parses.
                  ParseUnknownField(input, extensionRegistry, tag, field_name);
                  break;
                }
                // 1602 is field 200 as a packed, length-delimited block, and 1605 is a single
                // float. Both forms append to the same list.
                case 1602:
                case 1605: {
                  input.ReadFloatArray(tag, field_name, result.level_);
                  break;
                }
                case 1680: {
                  // ReadBool stores the value into isMuted_ and its return value becomes the
                  // has-flag.
                  result.hasIsMuted = input.ReadBool(ref result.isMuted_);
                  break;
                }
              }
            }
            
            return this;
          }

          public pbc::IPopsicleList<float> LevelList {
            // Returns the builder's own mutable list after any copy, so edits made through it land
            // in the message being built.
            get { return PrepareBuilder().level_; }
          }
          public int LevelCount {
            // Reads without copying, because counting does not change anything.
            get { return result.LevelCount; }
          }
          public float GetLevel(int index) {
            return result.GetLevel(index);
          }
          public Builder SetLevel(int index, float value) {
            PrepareBuilder();
            // Throws if index is outside the current list, just as a list indexer does.
            result.level_[index] = value;
            return this;
          }
          public Builder AddLevel(float value) {
            PrepareBuilder();
            result.level_.Add(value);
            return this;
          }
          public Builder AddRangeLevel(scg::IEnumerable<float> values) {
            PrepareBuilder();
            result.level_.Add(values);
            return this;
          }
          public Builder ClearLevel() {
            PrepareBuilder();
            result.level_.Clear();
            return this;
          }
          
          public bool HasIsMuted {
            get { return result.hasIsMuted; }
          }
          public bool IsMuted {
            get { return result.IsMuted; }
            set { SetIsMuted(value); }
          }
          public Builder SetIsMuted(bool value) {
            PrepareBuilder();
            result.hasIsMuted = true;
            result.isMuted_ = value;
            return this;
          }
          public Builder ClearIsMuted() {
            PrepareBuilder();
            result.hasIsMuted = false;
            // Resets the value as well as the flag, so IsMuted reads false afterwards.
            result.isMuted_ = false;
            return this;
          }
        }
        static vu_level() {
          // Touching AudioMixerVUMeters.Descriptor runs that class's static initialization before
          // vu_level is first used. The comparison result itself is discarded.
          object.ReferenceEquals(global::FrameWork.Data.AudioMixer.AudioMixerVUMeters.Descriptor, null);
        }
      }
      
    }
    #endregion
    
    public const int InputFieldNumber = 100;
    /// <summary>
    /// Per-input channel levels, in order. Unlike LevelList, InputList below hands this list out
    /// directly instead of a read-only view.
    /// </summary>
    private pbc::PopsicleList<global::FrameWork.Data.AudioMixer.vu_meters.Types.vu_level> input_ = new pbc::PopsicleList<global::FrameWork.Data.AudioMixer.vu_meters.Types.vu_level>();
    public scg::IList<global::FrameWork.Data.AudioMixer.vu_meters.Types.vu_level> InputList {
      get { return input_; }
    }
    public int InputCount {
      get { return input_.Count; }
    }
    public global::FrameWork.Data.AudioMixer.vu_meters.Types.vu_level GetInput(int index) {
      return input_[index];
    }
    
    public const int OutputFieldNumber = 101;
    private pbc::PopsicleList<global::FrameWork.Data.AudioMixer.vu_meters.Types.vu_level> output_ = new pbc::PopsicleList<global::FrameWork.Data.AudioMixer.vu_meters.Types.vu_level>();
    public scg::IList<global::FrameWork.Data.AudioMixer.vu_meters.Types.vu_level> OutputList {
      get { return output_; }
    }
    public int OutputCount {
      get { return output_.Count; }
    }
    public global::FrameWork.Data.AudioMixer.vu_meters.Types.vu_level GetOutput(int index) {
      return output_[index];
    }
    
    public override bool IsInitialized {
      get {
        return true;
      }
    }
    
    public override void WriteTo(pb::ICodedOutputStream output) {
      // Fills the memoized size before writing. For nested messages, ComputeMessageSize reads each
      // element's SerializedSize, so those sizes are cached as well.
      int size = SerializedSize;
      string[] field_names = _vuMetersFieldNames;
      if (input_.Count > 0) {
        // Each vu_level is written as a length-delimited submessage under field 100.
        output.WriteMessageArray(100, field_names[0], input_);
      }
      if (output_.Count > 0) {
        output.WriteMessageArray(101, field_names[1], output_);
      }
    }
    
    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        foreach (global::FrameWork.Data.AudioMixer.vu_meters.Types.vu_level element in InputList) {
          // Each element adds its tag, a length prefix, and its own SerializedSize, so the total
          // depends on every nested vu_level.
          size += pb::CodedOutputStream.ComputeMessageSize(100, element);
        }
        foreach (global::FrameWork.Data.AudioMixer.vu_meters.Types.vu_level element in OutputList) {
          size += pb::CodedOutputStream.ComputeMessageSize(101, element);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }
    
    public override int GetHashCode() {
      int hash = base.GetType().GetHashCode();
      foreach (global::FrameWork.Data.AudioMixer.vu_meters.Types.vu_level i in input_)
        hash ^= i.GetHashCode();
      foreach (global::FrameWork.Data.AudioMixer.vu_meters.Types.vu_level i in output_)
        hash ^= i.GetHashCode();
      return hash;
    }
    
    public override bool Equals(object obj) {
      vu_meters other = obj as vu_meters;
      if (other == null) return false;
      // The two lists are compared separately, by count and then element by element with
      // vu_level.Equals. The order of elements therefore matters here.
      if (input_.Count != other.input_.Count) return false;
      for (int ix=0; ix < input_.Count; ix++) {
        if (!input_[ix].Equals(other.input_[ix])) return false;
      }
      if (output_.Count != other.output_.Count) return false;
      for (int ix=0; ix < output_.Count; ix++) {
        if (!output_[ix].Equals(other.output_[ix])) return false;
      }
      return true;
    }
    
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("input", input_, writer);
      PrintField("output", output_, writer);
    }
    
    public static vu_meters ParseFrom(pb::ByteString data) {
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    public static vu_meters ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    public static vu_meters ParseFrom(byte[] data) {
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    public static vu_meters ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    public static vu_meters ParseFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeFrom(input).BuildParsed();
    }
    public static vu_meters ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }
    public static vu_meters ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    public static vu_meters ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
    }
    public static vu_meters ParseFrom(pb::ICodedInputStream input) {
      return CreateBuilder().MergeFrom(input).BuildParsed();
    }
    public static vu_meters ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }
    /// <summary>
    /// Freezes both lists. The vu_level elements inside them are expected to be frozen already by
    /// their own builders.
    /// </summary>
    private vu_meters MakeReadOnly() {
      input_.MakeReadOnly();
      output_.MakeReadOnly();
      return this;
    }
    
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(vu_meters prototype) {
      return new Builder(prototype);
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class Builder : pb::GeneratedBuilderLite<vu_meters, Builder> {
      /// <summary>
      /// True while result is shared with a built vu_meters or the default instance. Every mutator
      /// calls PrepareBuilder first so that the shared copy is never changed.
      /// </summary>
      private bool resultIsReadOnly;
      private vu_meters result;
      
      protected override Builder ThisBuilder {
        get { return this; }
      }
      
      public Builder() {
        result = vu_meters.DefaultInstance;
        resultIsReadOnly = true;
      }
      
      internal Builder(vu_meters cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }
      
      /// <summary>
      /// Same copy-on-write step as in vu_level.Builder: a fresh message is created and the shared
      /// one is merged into it on the first change.
      /// </summary>
      private vu_meters PrepareBuilder() {
        if (resultIsReadOnly) {
          vu_meters original = result;
          result = new vu_meters();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }
      
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      
      protected override vu_meters MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }
      
      public override Builder Clear() {
        result = vu_meters.DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          // A result that is still being changed is copied into a new builder, so the clone and
          // this builder stay independent.
          return new Builder().MergeFrom(result);
        }
      }
      
      public override vu_meters DefaultInstanceForType {
        get { return global::FrameWork.Data.AudioMixer.vu_meters.DefaultInstance; }
      }
      
      /// <summary>
      /// After this call, the returned vu_meters and this builder share result until the builder's
      /// next change, which triggers a copy.
      /// </summary>
      public override vu_meters BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is vu_meters) {
          return MergeFrom((vu_meters) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      public override Builder MergeFrom(vu_meters other) {
        // Merging the default instance adds nothing and avoids a copy.
        if (other == global::FrameWork.Data.AudioMixer.vu_meters.DefaultInstance) return this;
        PrepareBuilder();
        if (other.input_.Count != 0) {
          // Appends the other message's input elements after the existing ones. The same holds for
          // output below.
          result.input_.Add(other.input_);
        }
        if (other.output_.Count != 0) {
          result.output_.Add(other.output_);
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
          if(tag == 0 && field_name != null) {
            // Looks up a name-keyed field. "input" resolves to 802 and "output" to 810. Names that
            // are not found are passed to ParseUnknownField.
            int field_ordinal = global::System.Array.BinarySearch(_vuMetersFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _vuMetersFieldTags[field_ordinal];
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
              // Each occurrence of tag 802 reads one length-delimited vu_level, using the default
              // instance as its template, and appends it to input_.
              input.ReadMessageArray(tag, field_name, result.input_, global::FrameWork.Data.AudioMixer.vu_meters.Types.vu_level.DefaultInstance, extensionRegistry);
              break;
            }
            case 810: {
              input.ReadMessageArray(tag, field_name, result.output_, global::FrameWork.Data.AudioMixer.vu_meters.Types.vu_level.DefaultInstance, extensionRegistry);
              break;
            }
          }
        }
        
        return this;
      }

      public pbc::IPopsicleList<global::FrameWork.Data.AudioMixer.vu_meters.Types.vu_level> InputList {
        // Edits made through this list change the message being built, after PrepareBuilder has
        // made it private to this builder.
        get { return PrepareBuilder().input_; }
      }
      public int InputCount {
        get { return result.InputCount; }
      }
      public global::FrameWork.Data.AudioMixer.vu_meters.Types.vu_level GetInput(int index) {
        return result.GetInput(index);
      }
      public Builder SetInput(int index, global::FrameWork.Data.AudioMixer.vu_meters.Types.vu_level value) {
        // Null elements are rejected before any copy is made, so a failed call leaves the builder
        // unchanged.
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.input_[index] = value;
        return this;
      }
      public Builder SetInput(int index, global::FrameWork.Data.AudioMixer.vu_meters.Types.vu_level.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        // Builds the supplied builder now. Later changes to that builder do not affect the stored
        // element.
        result.input_[index] = builderForValue.Build();
        return this;
      }
      public Builder AddInput(global::FrameWork.Data.AudioMixer.vu_meters.Types.vu_level value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.input_.Add(value);
        return this;
      }
      public Builder AddInput(global::FrameWork.Data.AudioMixer.vu_meters.Types.vu_level.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.input_.Add(builderForValue.Build());
        return this;
      }
      public Builder AddRangeInput(scg::IEnumerable<global::FrameWork.Data.AudioMixer.vu_meters.Types.vu_level> values) {
        PrepareBuilder();
        // Appends every element of values in order to the input list.
        result.input_.Add(values);
        return this;
      }
      public Builder ClearInput() {
        PrepareBuilder();
        result.input_.Clear();
        return this;
      }
      
      public pbc::IPopsicleList<global::FrameWork.Data.AudioMixer.vu_meters.Types.vu_level> OutputList {
        get { return PrepareBuilder().output_; }
      }
      public int OutputCount {
        get { return result.OutputCount; }
      }
      public global::FrameWork.Data.AudioMixer.vu_meters.Types.vu_level GetOutput(int index) {
        return result.GetOutput(index);
      }
      public Builder SetOutput(int index, global::FrameWork.Data.AudioMixer.vu_meters.Types.vu_level value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.output_[index] = value;
        return this;
      }
      public Builder SetOutput(int index, global::FrameWork.Data.AudioMixer.vu_meters.Types.vu_level.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.output_[index] = builderForValue.Build();
        return this;
      }
      public Builder AddOutput(global::FrameWork.Data.AudioMixer.vu_meters.Types.vu_level value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.output_.Add(value);
        return this;
      }
      public Builder AddOutput(global::FrameWork.Data.AudioMixer.vu_meters.Types.vu_level.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.output_.Add(builderForValue.Build());
        return this;
      }
      public Builder AddRangeOutput(scg::IEnumerable<global::FrameWork.Data.AudioMixer.vu_meters.Types.vu_level> values) {
        PrepareBuilder();
        result.output_.Add(values);
        return this;
      }
      public Builder ClearOutput() {
        PrepareBuilder();
        result.output_.Clear();
        return this;
      }
    }
    static vu_meters() {
      // Referencing AudioMixerVUMeters.Descriptor forces that class's static initialization to run
      // before vu_meters is first used.
      object.ReferenceEquals(global::FrameWork.Data.AudioMixer.AudioMixerVUMeters.Descriptor, null);
    }
  }
  #endregion
  
}
