/*
 * Defines an LCD configuration message for a protocol buffers lite runtime. It has an optional
 * video format sub-message taken from the Launcher configuration, an optional rotation enum, and
 * an optional tally overlay sub-message holding two boolean flags. Every field has its own
 * has-flag, so presence is tracked apart from value, and absent fields read as defaults. Messages
 * are created and parsed through nested Builders that share their current message until the first
 * edit and then copy it. Parsing maps name-keyed fields to numeric tags through sorted name
 * tables, merges repeated sub-messages and hands unknown fields to the base class. Writing emits
 * present fields in field-number order and memoizes the encoded size.
 */
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
namespace FrameWork.Data.LCD {
  /// <summary>
  /// The debugger steps over members marked with DebuggerNonUserCode, so breakpoints placed in
  /// calling code are not pulled into this message plumbing.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class configuration : pb::GeneratedMessageLite<configuration, configuration.Builder> {
    /// <summary>
    /// Shared empty instance that every new Builder starts from. MergeFrom compares against it by
    /// reference to skip merging an empty message, and the sub-message getters fall back to it
    /// instead of returning null.
    /// </summary>
    private static readonly configuration defaultInstance = new configuration().MakeReadOnly();
    /// <summary>
    /// Field names sorted in ordinal order, because MergeFrom looks them up with
    /// Array.BinarySearch; adding a name out of order would make lookups miss.
    /// </summary>
    private static readonly string[] _configurationFieldNames = new string[] { "rotation", "tally_overlay", "video_format" };
    /// <summary>
    /// Index-aligned with the sorted names. Each value is field number times 8 plus wire type:
    /// rotation 20*8+0 = 160, tally_overlay 30*8+2 = 242, video_format 10*8+2 = 82.
    /// </summary>
    private static readonly uint[] _configurationFieldTags = new uint[] { 160, 242, 82 };

    #region Nested types
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static class Types {
      /// <summary>
      /// The underlying int of each member is what gets written on the wire, through the (int) cast
      /// in WriteTo and SerializedSize.
      /// </summary>
      public enum e_rotation {
        rotation_0 = 0,
        rotation_90 = 90,
        rotation_180 = 180,
        rotation_270 = 270,
        /// <summary>
        /// These two members have negative values. They are stored and written as plain negative
        /// ints, with no mapping to positive values.
        /// </summary>
        rotation_90_flipped = -90,
        rotation_270_flipped = -270,
      }
      
      /// <summary>
      /// Nested message that holds two independent optional booleans. It follows the same presence,
      /// memoized-size and copy-on-write rules as the outer message.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed class tally_overlay_type : pb::GeneratedMessageLite<tally_overlay_type, tally_overlay_type.Builder> {
        private static readonly tally_overlay_type defaultInstance = new tally_overlay_type().MakeReadOnly();
        /// <summary>
        /// Here too the names are sorted for binary search: "on_preview_row" sorts before
        /// "on_program_row" because 'e' &lt; 'o' after "on_pr". The tags match by index: 20*8 = 160
        /// and 10*8 = 80, both with varint wire type 0.
        /// </summary>
        private static readonly string[] _tallyOverlayTypeFieldNames = new string[] { "on_preview_row", "on_program_row" };
        private static readonly uint[] _tallyOverlayTypeFieldTags = new uint[] { 160, 80 };
      
        public const int OnProgramRowFieldNumber = 10;
        private bool hasOnProgramRow;
        private bool onProgramRow_;
        public const int OnPreviewRowFieldNumber = 20;
        private bool hasOnPreviewRow;
        private bool onPreviewRow_;
        
        /// <summary>
        /// The value -1 marks the size as not yet computed. No code here resets the cache, so it
        /// stays correct only while the fields stay unchanged, and the Builder's copy-before-edit
        /// rule protects messages it has already handed out.
        /// </summary>
        private int memoizedSerializedSize = -1;
        
        /// <summary>
        /// The constructor is private, so instances come only from the default instance or from a
        /// Builder.
        /// </summary>
        private tally_overlay_type() { }
        
        public static tally_overlay_type DefaultInstance {
          get { return defaultInstance; }
        }

        public override tally_overlay_type DefaultInstanceForType {
          get { return DefaultInstance; }
        }

        protected override tally_overlay_type ThisMessage {
          get { return this; }
        }

        public bool HasOnProgramRow {
          get { return hasOnProgramRow; }
        }
        public bool OnProgramRow {
          get { return onProgramRow_; }
        }

        public bool HasOnPreviewRow {
          get { return hasOnPreviewRow; }
        }
        public bool OnPreviewRow {
          get { return onPreviewRow_; }
        }

        /// <summary>
        /// No field is required, so every instance counts as initialized, and building never fails
        /// a required-field check.
        /// </summary>
        public override bool IsInitialized {
          get {
            return true;
          }
        }
        
        /// <summary>
        /// Reading SerializedSize fills the memoized size before any field is written.
        /// </summary>
        public override void WriteTo(pb::ICodedOutputStream output) {
          int size = SerializedSize;
          string[] field_names = _tallyOverlayTypeFieldNames;
          if (hasOnProgramRow) {
            // Index 1 is used because the names array is sorted by name, not by field number.
            output.WriteBool(10, field_names[1], OnProgramRow);
          }
          if (hasOnPreviewRow) {
            output.WriteBool(20, field_names[0], OnPreviewRow);
          }
        }
        
        /// <summary>
        /// Worked size: on_program_row uses tag 80, which fits in one varint byte, plus one byte
        /// for the bool, giving 2 bytes. on_preview_row uses tag 160, which needs two varint bytes,
        /// plus one, giving 3. With both set the total is 5. With neither set it is 0.
        /// </summary>
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;
            
            size = 0;
            if (hasOnProgramRow) {
              size += pb::CodedOutputStream.ComputeBoolSize(10, OnProgramRow);
            }
            if (hasOnPreviewRow) {
              size += pb::CodedOutputStream.ComputeBoolSize(20, OnPreviewRow);
            }
            memoizedSerializedSize = size;
            return size;
          }
        }
        
        /// <summary>
        /// Starts from the type's hash and XORs in only the fields that are present. Because true
        /// hashes to 1 in .NET, setting both flags to true XORs 1 twice and gives back the bare
        /// type hash, so Equals, not the hash, decides equality.
        /// </summary>
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
          if (hasOnProgramRow) hash ^= onProgramRow_.GetHashCode();
          if (hasOnPreviewRow) hash ^= onPreviewRow_.GetHashCode();
          return hash;
        }

        /// <summary>
        /// Presence must match before values are compared. A message with on_program_row explicitly
        /// set to false is therefore not equal to one where the field is absent, even though both
        /// read false.
        /// </summary>
        public override bool Equals(object obj) {
          tally_overlay_type other = obj as tally_overlay_type;
          if (other == null) return false;
          if (hasOnProgramRow != other.hasOnProgramRow || (hasOnProgramRow && !onProgramRow_.Equals(other.onProgramRow_))) return false;
          if (hasOnPreviewRow != other.hasOnPreviewRow || (hasOnPreviewRow && !onPreviewRow_.Equals(other.onPreviewRow_))) return false;
          return true;
        }
        
        /// <summary>
        /// Passes each field's name, has-flag and stored value to the base PrintField.
        /// </summary>
        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("on_program_row", hasOnProgramRow, onProgramRow_, writer);
          PrintField("on_preview_row", hasOnPreviewRow, onPreviewRow_, writer);
        }
        #region MessageLite Methods
        /// <summary>
        /// Every ParseFrom overload creates a fresh Builder, merges the whole input into it, and
        /// returns the message from BuildParsed.
        /// </summary>
        public static tally_overlay_type ParseFrom(pb::ByteString data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static tally_overlay_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static tally_overlay_type ParseFrom(byte[] data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static tally_overlay_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static tally_overlay_type ParseFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static tally_overlay_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        /// <summary>
        /// The delimited variants read a varint length prefix first and then consume only that many
        /// bytes. This lets several messages be read one after another from one stream.
        /// </summary>
        public static tally_overlay_type ParseDelimitedFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
        }
        public static tally_overlay_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
        }
        public static tally_overlay_type ParseFrom(pb::ICodedInputStream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static tally_overlay_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        /// <summary>
        /// Returns the same object unchanged. Immutability comes from the Builder's
        /// resultIsReadOnly flag, not from anything done to the message.
        /// </summary>
        private tally_overlay_type MakeReadOnly() {
          return this;
        }
        
        public static Builder CreateBuilder() { return new Builder(); }
        /// <summary>
        /// The new Builder shares this message until its first edit, so ToBuilder does not copy
        /// anything up front.
        /// </summary>
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(tally_overlay_type prototype) {
          return new Builder(prototype);
        }
        #endregion

        /// <summary>
        /// Copy-on-write builder: it holds a message that may be shared, and it makes a private
        /// copy just before the first change.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed class Builder : pb::GeneratedBuilderLite<tally_overlay_type, Builder> {
          /// <summary>
          /// When true, result may be the default instance, a prototype passed in, or a message
          /// already returned by BuildPartial, so it must be copied before any write.
          /// </summary>
          private bool resultIsReadOnly;
          private tally_overlay_type result;
      
          protected override Builder ThisBuilder {
            get { return this; }
          }
          public Builder() {
            result = DefaultInstance;
            resultIsReadOnly = true;
          }
          internal Builder(tally_overlay_type cloneFrom) {
            result = cloneFrom;
            resultIsReadOnly = true;
          }
      
          /// <summary>
          /// Every setter, clear method and stream merge calls this first, so writes only ever
          /// touch a private instance.
          /// </summary>
          private tally_overlay_type PrepareBuilder() {
            if (resultIsReadOnly) {
              tally_overlay_type original = result;
              result = new tally_overlay_type();
              resultIsReadOnly = false;
              // The flag is cleared before MergeFrom because MergeFrom itself calls
              // PrepareBuilder; if the flag were still true, the two would call each other without
              // end. When original is the default instance, MergeFrom returns at once and the copy
              // stays empty.
              MergeFrom(original);
            }
            return result;
          }
          
          public override bool IsInitialized {
            get { return result.IsInitialized; }
          }
          
          protected override tally_overlay_type MessageBeingBuilt {
            get { return PrepareBuilder(); }
          }

          /// <summary>
          /// Points back at the shared default instead of allocating; the next edit makes a fresh
          /// empty copy.
          /// </summary>
          public override Builder Clear() {
            result = DefaultInstance;
            resultIsReadOnly = true;
            return this;
          }

          /// <summary>
          /// A read-only result can be shared by both builders. A writable one is copied through
          /// MergeFrom so the two builders never write the same instance.
          /// </summary>
          public override Builder Clone() {
            if (resultIsReadOnly) {
              return new Builder(result);
            } else {
              return new Builder().MergeFrom(result);
            }
          }

          public override tally_overlay_type DefaultInstanceForType {
            get { return global::FrameWork.Data.LCD.configuration.Types.tally_overlay_type.DefaultInstance; }
          }
          
          /// <summary>
          /// Marks result read-only so that a later setter copies it first; the returned message
          /// therefore never changes afterwards. A second call with no edits in between returns the
          /// same instance.
          /// </summary>
          public override tally_overlay_type BuildPartial() {
            if (resultIsReadOnly) {
              return result;
            }
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }

          /// <summary>
          /// Other message types are passed to the base class's merge.
          /// </summary>
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is tally_overlay_type) {
              return MergeFrom((tally_overlay_type) other);
            } else {
              base.MergeFrom(other);
              return this;
            }
          }

          /// <summary>
          /// Fields that are set in other overwrite this builder's values. Fields absent in other
          /// leave this builder's values as they are.
          /// </summary>
          public override Builder MergeFrom(tally_overlay_type other) {
            if (other == global::FrameWork.Data.LCD.configuration.Types.tally_overlay_type.DefaultInstance) return this;
            PrepareBuilder();
            if (other.HasOnProgramRow) {
              OnProgramRow = other.OnProgramRow;
            }
            if (other.HasOnPreviewRow) {
              OnPreviewRow = other.OnPreviewRow;
            }
            return this;
          }
          
          public override Builder MergeFrom(pb::ICodedInputStream input) {
            return MergeFrom(input, pb::ExtensionRegistry.Empty);
          }
          
          /// <summary>
          /// Merges into the current state rather than replacing it. The loop ends when ReadTag
          /// reports no more input, or earlier on an end-group tag.
          /// </summary>
          public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            PrepareBuilder();
            uint tag;
            string field_name;
            while (input.ReadTag(out tag, out field_name)) {
              // A zero tag with a field name comes from input keyed by name rather than by number.
              // The name is translated to its numeric tag so that the same switch handles both
              // kinds of input.
              if(tag == 0 && field_name != null) {
                int field_ordinal = global::System.Array.BinarySearch(_tallyOverlayTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
                if(field_ordinal >= 0)
                  tag = _tallyOverlayTypeFieldTags[field_ordinal];
                else {
                  // A name that is not in the table is handed to ParseUnknownField, and the loop
                  // moves on to the next tag.
                  ParseUnknownField(input, extensionRegistry, tag, field_name);
                  continue;
                }
              }
              switch (tag) {
                // A tag still 0 at this point came with no field name, so the input is rejected
                // with InvalidTag.
                case 0: {
                  throw pb::InvalidProtocolBufferException.InvalidTag();
                }
                default: {
                  // An end-group tag closes this message when it sits inside a group, so parsing
                  // returns to the caller without reading further.
                  if (pb::WireFormat.IsEndGroupTag(tag)) {
                    return this;
                  }
                  ParseUnknownField(input, extensionRegistry, tag, field_name);
                  break;
                }
                case 80: {
                  // ReadBool writes through the ref into the field, and its return value sets the
                  // has-flag. If the field appears twice, the later value wins.
                  result.hasOnProgramRow = input.ReadBool(ref result.onProgramRow_);
                  break;
                }
                case 160: {
                  result.hasOnPreviewRow = input.ReadBool(ref result.onPreviewRow_);
                  break;
                }
              }
            }
            
            return this;
          }
          
          
          #region Properties
          public bool HasOnProgramRow {
            get { return result.hasOnProgramRow; }
          }
          public bool OnProgramRow {
            get { return result.OnProgramRow; }
            set { SetOnProgramRow(value); }
          }
          /// <summary>
          /// Setting false still marks the field present, so it is written out and compared as
          /// present.
          /// </summary>
          public Builder SetOnProgramRow(bool value) {
            PrepareBuilder();
            result.hasOnProgramRow = true;
            result.onProgramRow_ = value;
            return this;
          }
          /// <summary>
          /// Resets both the flag and the value, so a cleared field matches a never-set one in
          /// Equals and GetHashCode.
          /// </summary>
          public Builder ClearOnProgramRow() {
            PrepareBuilder();
            result.hasOnProgramRow = false;
            result.onProgramRow_ = false;
            return this;
          }
          
          public bool HasOnPreviewRow {
            get { return result.hasOnPreviewRow; }
          }
          public bool OnPreviewRow {
            get { return result.OnPreviewRow; }
            set { SetOnPreviewRow(value); }
          }
          public Builder SetOnPreviewRow(bool value) {
            PrepareBuilder();
            result.hasOnPreviewRow = true;
            result.onPreviewRow_ = value;
            return this;
          }
          public Builder ClearOnPreviewRow() {
            PrepareBuilder();
            result.hasOnPreviewRow = false;
            result.onPreviewRow_ = false;
            return this;
          }
          #endregion
        }

        /// <summary>
        /// Reading LCD.LCD.Descriptor forces that class's static initialization to run before this
        /// type is first used; the comparison result is discarded.
        /// </summary>
        static tally_overlay_type() {
          object.ReferenceEquals(global::FrameWork.Data.LCD.LCD.Descriptor, null);
        }
      }
      
    }
    #endregion
    
    #region Extensions
    #endregion
    
    /// <summary>
    /// Field numbers 10, 20 and 30 match the tags in the table divided by 8.
    /// </summary>
    public const int VideoFormatFieldNumber = 10;
    private bool hasVideoFormat;
    /// <summary>
    /// Stays null until set. The VideoFormat getter substitutes the Launcher default instance, so
    /// callers never see null.
    /// </summary>
    private global::FrameWork.Data.Launcher.configuration.Types.video_settings_type videoFormat_;

    public const int RotationFieldNumber = 20;
    private bool hasRotation;
    /// <summary>
    /// When rotation is absent, Rotation reports rotation_270_flipped, not rotation_0. Check
    /// HasRotation to tell an explicit value from the default.
    /// </summary>
    private configuration.Types.e_rotation rotation_ = configuration.Types.e_rotation.rotation_270_flipped;

    public const int TallyOverlayFieldNumber = 30;
    private bool hasTallyOverlay;
    private global::FrameWork.Data.LCD.configuration.Types.tally_overlay_type tallyOverlay_;

    private int memoizedSerializedSize = -1;
    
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

    public bool HasVideoFormat {
      get { return hasVideoFormat; }
    }
    public global::FrameWork.Data.Launcher.configuration.Types.video_settings_type VideoFormat {
      get { return videoFormat_ ?? global::FrameWork.Data.Launcher.configuration.Types.video_settings_type.DefaultInstance; }
    }

    public bool HasRotation {
      get { return hasRotation; }
    }
    public configuration.Types.e_rotation Rotation {
      get { return rotation_; }
    }

    public bool HasTallyOverlay {
      get { return hasTallyOverlay; }
    }
    public global::FrameWork.Data.LCD.configuration.Types.tally_overlay_type TallyOverlay {
      get { return tallyOverlay_ ?? global::FrameWork.Data.LCD.configuration.Types.tally_overlay_type.DefaultInstance; }
    }

    public override bool IsInitialized {
      get {
        return true;
      }
    }
    
    /// <summary>
    /// Fields are written in field-number order (10, 20, 30). The names array index comes from its
    /// sorted order: video_format is [2], rotation is [0] and tally_overlay is [1].
    /// </summary>
    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _configurationFieldNames;
      if (hasVideoFormat) {
        output.WriteMessage(10, field_names[2], VideoFormat);
      }
      if (hasRotation) {
        output.WriteEnum(20, field_names[0], (int) Rotation, Rotation);
      }
      if (hasTallyOverlay) {
        output.WriteMessage(30, field_names[1], TallyOverlay);
      }
    }
    
    /// <summary>
    /// A sub-message costs its tag bytes, a length prefix and its own SerializedSize. For rotation,
    /// rotation_90 costs 2 tag bytes plus 1 value byte, 3 in all. A negative member such as
    /// rotation_90_flipped is encoded as a ten-byte varint under protobuf int32 rules, 12 in all.
    /// </summary>
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        if (hasVideoFormat) {
          size += pb::CodedOutputStream.ComputeMessageSize(10, VideoFormat);
        }
        if (hasRotation) {
          size += pb::CodedOutputStream.ComputeEnumSize(20, (int) Rotation);
        }
        if (hasTallyOverlay) {
          size += pb::CodedOutputStream.ComputeMessageSize(30, TallyOverlay);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }
    
    /// <summary>
    /// Reads videoFormat_ and tallyOverlay_ only when their flags are set. Every setter stores a
    /// non-null value together with a true flag.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      if (hasVideoFormat) hash ^= videoFormat_.GetHashCode();
      if (hasRotation) hash ^= rotation_.GetHashCode();
      if (hasTallyOverlay) hash ^= tallyOverlay_.GetHashCode();
      return hash;
    }

    /// <summary>
    /// Sub-messages are compared with their own Equals. Rotation explicitly set to
    /// rotation_270_flipped is not equal to an absent rotation, although Rotation reads the same
    /// for both.
    /// </summary>
    public override bool Equals(object obj) {
      configuration other = obj as configuration;
      if (other == null) return false;
      if (hasVideoFormat != other.hasVideoFormat || (hasVideoFormat && !videoFormat_.Equals(other.videoFormat_))) return false;
      if (hasRotation != other.hasRotation || (hasRotation && !rotation_.Equals(other.rotation_))) return false;
      if (hasTallyOverlay != other.hasTallyOverlay || (hasTallyOverlay && !tallyOverlay_.Equals(other.tallyOverlay_))) return false;
      return true;
    }
    
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("video_format", hasVideoFormat, videoFormat_, writer);
      PrintField("rotation", hasRotation, rotation_, writer);
      PrintField("tally_overlay", hasTallyOverlay, tallyOverlay_, writer);
    }
    #region MessageLite Methods
    public static configuration ParseFrom(pb::ByteString data) {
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
    private configuration MakeReadOnly() {
      return this;
    }
    
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(configuration prototype) {
      return new Builder(prototype);
    }
    #endregion

    /// <summary>
    /// Builder for the outer message. It uses the same copy-on-write scheme and adds merge, set and
    /// clear methods for the two sub-message fields.
    /// </summary>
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
      /// The flag is cleared before MergeFrom runs for the same reason as in the nested builder:
      /// MergeFrom calls back into this method.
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
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override configuration DefaultInstanceForType {
        get { return global::FrameWork.Data.LCD.configuration.DefaultInstance; }
      }
      
      /// <summary>
      /// Hands out result and re-marks it read-only. A later edit copies first, so the returned
      /// configuration stays unchanged.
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

      /// <summary>
      /// Sub-messages are merged field by field, while rotation is simply overwritten. For example,
      /// merging a configuration that has only rotation set changes rotation and leaves both
      /// sub-messages as they were.
      /// </summary>
      public override Builder MergeFrom(configuration other) {
        if (other == global::FrameWork.Data.LCD.configuration.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasVideoFormat) {
          MergeVideoFormat(other.VideoFormat);
        }
        if (other.HasRotation) {
          Rotation = other.Rotation;
        }
        if (other.HasTallyOverlay) {
          MergeTallyOverlay(other.TallyOverlay);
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
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              break;
            }
            // The sub-builder is seeded with the current value, so a video_format field that
            // appears more than once merges into the earlier value instead of replacing it.
            case 82: {
              global::FrameWork.Data.Launcher.configuration.Types.video_settings_type.Builder subBuilder = global::FrameWork.Data.Launcher.configuration.Types.video_settings_type.CreateBuilder();
              if (result.hasVideoFormat) {
                subBuilder.MergeFrom(VideoFormat);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              // The setter marks the field present; it would reject null, but BuildPartial returns
              // a message.
              VideoFormat = subBuilder.BuildPartial();
              break;
            }
            // Only a true result from ReadEnum marks rotation present. Otherwise the has-flag
            // keeps its earlier state, and the raw value goes into unknown.
            case 160: {
              object unknown;
              if(input.ReadEnum(ref result.rotation_, out unknown)) {
                result.hasRotation = true;
              }
              break;
            }
            // Same merge-on-repeat handling as video_format, using the tally overlay builder.
            case 242: {
              global::FrameWork.Data.LCD.configuration.Types.tally_overlay_type.Builder subBuilder = global::FrameWork.Data.LCD.configuration.Types.tally_overlay_type.CreateBuilder();
              if (result.hasTallyOverlay) {
                subBuilder.MergeFrom(TallyOverlay);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              TallyOverlay = subBuilder.BuildPartial();
              break;
            }
          }
        }
        
        return this;
      }
      
      
      #region Properties
      public bool HasVideoFormat {
        get { return result.hasVideoFormat; }
      }
      public global::FrameWork.Data.Launcher.configuration.Types.video_settings_type VideoFormat {
        get { return result.VideoFormat; }
        set { SetVideoFormat(value); }
      }
      /// <summary>
      /// Null is rejected; to make the field absent, use ClearVideoFormat.
      /// </summary>
      public Builder SetVideoFormat(global::FrameWork.Data.Launcher.configuration.Types.video_settings_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasVideoFormat = true;
        result.videoFormat_ = value;
        return this;
      }
      /// <summary>
      /// Stores whatever builderForValue.Build() returns at this moment.
      /// </summary>
      public Builder SetVideoFormat(global::FrameWork.Data.Launcher.configuration.Types.video_settings_type.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasVideoFormat = true;
        result.videoFormat_ = builderForValue.Build();
        return this;
      }
      /// <summary>
      /// If a non-default value is already present, the two are merged, with fields set in value
      /// winning. Otherwise value is stored by reference.
      /// </summary>
      public Builder MergeVideoFormat(global::FrameWork.Data.Launcher.configuration.Types.video_settings_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasVideoFormat &&
            result.videoFormat_ != global::FrameWork.Data.Launcher.configuration.Types.video_settings_type.DefaultInstance) {
            // CreateBuilder shares the existing message until MergeFrom triggers a copy, so the
            // existing object, which other messages may also reference, is left untouched.
            result.videoFormat_ = global::FrameWork.Data.Launcher.configuration.Types.video_settings_type.CreateBuilder(result.videoFormat_).MergeFrom(value).BuildPartial();
        } else {
          result.videoFormat_ = value;
        }
        result.hasVideoFormat = true;
        return this;
      }
      /// <summary>
      /// Storing null is fine here because the getter falls back to the default instance.
      /// </summary>
      public Builder ClearVideoFormat() {
        PrepareBuilder();
        result.hasVideoFormat = false;
        result.videoFormat_ = null;
        return this;
      }
      
      public bool HasRotation {
        get { return result.hasRotation; }
      }
      public global::FrameWork.Data.LCD.configuration.Types.e_rotation Rotation {
        get { return result.Rotation; }
        set { SetRotation(value); }
      }
      /// <summary>
      /// No range check is done here; any e_rotation value, including an int cast to the enum, is
      /// stored and marked present.
      /// </summary>
      public Builder SetRotation(global::FrameWork.Data.LCD.configuration.Types.e_rotation value) {
        PrepareBuilder();
        result.hasRotation = true;
        result.rotation_ = value;
        return this;
      }
      public Builder ClearRotation() {
        PrepareBuilder();
        result.hasRotation = false;
        // Restores the same default as the field initializer, so a cleared message reads the same
        // as a fresh one.
        result.rotation_ = configuration.Types.e_rotation.rotation_270_flipped;
        return this;
      }
      
      public bool HasTallyOverlay {
        get { return result.hasTallyOverlay; }
      }
      public global::FrameWork.Data.LCD.configuration.Types.tally_overlay_type TallyOverlay {
        get { return result.TallyOverlay; }
        set { SetTallyOverlay(value); }
      }
      public Builder SetTallyOverlay(global::FrameWork.Data.LCD.configuration.Types.tally_overlay_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasTallyOverlay = true;
        result.tallyOverlay_ = value;
        return this;
      }
      public Builder SetTallyOverlay(global::FrameWork.Data.LCD.configuration.Types.tally_overlay_type.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasTallyOverlay = true;
        result.tallyOverlay_ = builderForValue.Build();
        return this;
      }
      /// <summary>
      /// Worked merge: an existing overlay with on_program_row = true, merged with a value that has
      /// only on_preview_row = true, ends up with both flags true. Merging a value with
      /// on_program_row = false turns that flag false.
      /// </summary>
      public Builder MergeTallyOverlay(global::FrameWork.Data.LCD.configuration.Types.tally_overlay_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasTallyOverlay &&
            result.tallyOverlay_ != global::FrameWork.Data.LCD.configuration.Types.tally_overlay_type.DefaultInstance) {
            result.tallyOverlay_ = global::FrameWork.Data.LCD.configuration.Types.tally_overlay_type.CreateBuilder(result.tallyOverlay_).MergeFrom(value).BuildPartial();
        } else {
          result.tallyOverlay_ = value;
        }
        result.hasTallyOverlay = true;
        return this;
      }
      /// <summary>
      /// Drops the reference and the flag. TallyOverlay then reads the nested default instance,
      /// with both flags absent and false.
      /// </summary>
      public Builder ClearTallyOverlay() {
        PrepareBuilder();
        result.hasTallyOverlay = false;
        result.tallyOverlay_ = null;
        return this;
      }
      #endregion
    }
    /// <summary>
    /// As with the nested type, this touches LCD.LCD.Descriptor only to run that class's static
    /// initialization first.
    /// </summary>
    static configuration() {
      object.ReferenceEquals(global::FrameWork.Data.LCD.LCD.Descriptor, null);
    }
  }
}

#endregion Designer generated code
