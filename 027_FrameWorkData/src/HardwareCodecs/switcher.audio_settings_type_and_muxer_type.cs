/*
 * Parses, builds, merges and serializes two nested protocol-buffer messages. audio_settings_type
 * holds an optional float LevelDb and an optional bool AgcEnabled. muxer_type holds an optional
 * nested muxer settings message, an optional filename string and an optional nested status
 * message. Callers read fields through Has* flags and value properties and make changes only
 * through a Builder, which shares the message it wraps until the first change and then copies it
 * in PrepareBuilder. The static ParseFrom and ParseDelimitedFrom helpers create a fresh Builder,
 * merge the input through MergeFrom and return the built message, while muxer_type writes itself
 * with WriteTo using a cached SerializedSize.
 */
using pb = global::Google.ProtocolBuffers;

namespace FrameWork.Data.HardwareCodecs {
  public sealed partial class switcher : global::Google.ProtocolBuffers.GeneratedMessageLite<switcher, switcher.Builder> {
    public static partial class Types {
      public sealed partial class record : global::Google.ProtocolBuffers.GeneratedMessageLite<record, record.Builder> {
        public static partial class Types {
          public sealed partial class settings : global::Google.ProtocolBuffers.GeneratedMessageLite<settings, settings.Builder> {
            public static partial class Types {
              public sealed partial class output_type : global::Google.ProtocolBuffers.GeneratedMessageLite<output_type, output_type.Builder> {
                public static partial class Types {
                  public sealed partial class audio_settings_type : global::Google.ProtocolBuffers.GeneratedMessageLite<audio_settings_type, audio_settings_type.Builder> {
                    /// <summary>
                    /// Parses the whole stream as one audio_settings_type and passes the registry
                    /// through so extension fields can be resolved; the builder starts empty, so
                    /// only fields present in the input get set.
                    /// </summary>
                    public static audio_settings_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
                      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
                    }

                    /// <summary>
                    /// Reads a varint length prefix and then only that many bytes, so several
                    /// messages can sit back to back in one stream.
                    /// </summary>
                    public static audio_settings_type ParseDelimitedFrom(global::System.IO.Stream input) {
                      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
                    }

                    /// <summary>
                    /// Same as the delimited overload above, with an extension registry passed
                    /// through to the merge.
                    /// </summary>
                    public static audio_settings_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
                      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
                    }

                    /// <summary>
                    /// Reads fields until the coded stream reports no more tags, then returns the
                    /// built message.
                    /// </summary>
                    public static audio_settings_type ParseFrom(pb::ICodedInputStream input) {
                      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
                    }

                    public static audio_settings_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
                      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
                    }

                    #region Mocking Methods
                    /// <summary>
                    /// Returns the same instance. Read-only state is kept by the builder's
                    /// resultIsReadOnly flag, not by the message, so this only marks the point
                    /// where the builder gives up ownership.
                    /// </summary>
                    private audio_settings_type MakeReadOnly() {
                      return this;
                    }
                    
                    /// <summary>
                    /// A new builder starts on the shared default instance and copies it only when
                    /// it is first changed.
                    /// </summary>
                    public static Builder CreateBuilder() { return new Builder(); }
                    /// <summary>
                    /// The returned builder shares this message until its first change, so edits
                    /// made through the builder never alter this message.
                    /// </summary>
                    public override Builder ToBuilder() { return CreateBuilder(this); }
                    public override Builder CreateBuilderForType() { return new Builder(); }
                    public static Builder CreateBuilder(audio_settings_type prototype) {
                      return new Builder(prototype);
                    }
                    #endregion
                    
                    /// <summary>
                    /// Reads the HardwareCodecs descriptor and discards the result, so that class's
                    /// static initialization runs before any audio_settings_type member is used.
                    /// </summary>
                    static audio_settings_type() {
                      object.ReferenceEquals(global::FrameWork.Data.HardwareCodecs.HardwareCodecs.Descriptor, null);
                    }
                    
                    #region Nested types
                    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                    public sealed partial class Builder : global::Google.ProtocolBuffers.GeneratedBuilderLite<audio_settings_type, Builder> {
                      /// <summary>
                      /// True while result is shared, whether it is the default instance, a
                      /// prototype or a message already returned by BuildPartial; every mutator
                      /// must copy it first through PrepareBuilder.
                      /// </summary>
                      private bool resultIsReadOnly;
                      private audio_settings_type result;
                      
                      protected override Builder ThisBuilder {
                        get { return this; }
                      }
                      /// <summary>
                      /// Starts on the default instance without allocating; the first setter or
                      /// merge makes the private copy.
                      /// </summary>
                      public Builder() {
                        result = DefaultInstance;
                        resultIsReadOnly = true;
                      }
                      /// <summary>
                      /// Shares cloneFrom instead of copying it, so ToBuilder costs nothing until a
                      /// field changes.
                      /// </summary>
                      internal Builder(audio_settings_type cloneFrom) {
                        result = cloneFrom;
                        resultIsReadOnly = true;
                      }
                      
                      /// <summary>
                      /// The copy-on-write step that every mutator calls. The flag is cleared
                      /// before MergeFrom(original) runs, because otherwise MergeFrom would call
                      /// PrepareBuilder again and recurse. When original is the default instance,
                      /// MergeFrom returns at once and the copy stays empty. Example: ToBuilder on
                      /// a message with LevelDb -6 followed by SetAgcEnabled(true) copies -6 into a
                      /// new instance and leaves the original message unchanged.
                      /// </summary>
                      private audio_settings_type PrepareBuilder() {
                        if (resultIsReadOnly) {
                          audio_settings_type original = result;
                          result = new audio_settings_type();
                          resultIsReadOnly = false;
                          MergeFrom(original);
                        }
                        return result;
                      }
                      
                      public override bool IsInitialized {
                        get { return result.IsInitialized; }
                      }
                      
                      /// <summary>
                      /// Goes through PrepareBuilder, so the base class always gets an instance
                      /// this builder owns and may change.
                      /// </summary>
                      protected override audio_settings_type MessageBeingBuilt {
                        get { return PrepareBuilder(); }
                      }
                      
                      /// <summary>
                      /// Drops the current result without copying it; the next change starts again
                      /// from a fresh empty instance.
                      /// </summary>
                      public override Builder Clear() {
                        result = DefaultInstance;
                        resultIsReadOnly = true;
                        return this;
                      }
                      
                      /// <summary>
                      /// A shared result can be shared by the clone as well. An owned result must
                      /// be copied, or both builders would change the same instance.
                      /// </summary>
                      public override Builder Clone() {
                        if (resultIsReadOnly) {
                          return new Builder(result);
                        } else {
                          return new Builder().MergeFrom(result);
                        }
                      }
                      
                      public override audio_settings_type DefaultInstanceForType {
                         get { return global::FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type.Types.audio_settings_type.DefaultInstance; }
                      }
                      
                      /// <summary>
                      /// Marks the result as shared before returning it, so a later setter on this
                      /// builder copies first and the returned message keeps its values. Calling it
                      /// twice with no change in between returns the same instance.
                      /// </summary>
                      public override audio_settings_type BuildPartial() {
                        if (resultIsReadOnly) {
                          return result;
                        }
                        resultIsReadOnly = true;
                        return result.MakeReadOnly();
                      }
                      
                      /// <summary>
                      /// Messages of any other type are handed to the base implementation.
                      /// </summary>
                      public override Builder MergeFrom(pb::IMessageLite other) {
                        if (other is audio_settings_type) {
                          return MergeFrom((audio_settings_type) other);
                        } else {
                          base.MergeFrom(other);
                          return this;
                        }
                      }
                      
                      /// <summary>
                      /// Copies only the fields whose presence flag is set, so unset fields in
                      /// other never overwrite values here. Merging the default instance does
                      /// nothing and does not even copy the shared result.
                      /// </summary>
                      public override Builder MergeFrom(audio_settings_type other) {
                        if (other == global::FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type.Types.audio_settings_type.DefaultInstance) return this;
                        PrepareBuilder();
                        if (other.HasLevelDb) {
                          LevelDb = other.LevelDb;
                        }
                        if (other.HasAgcEnabled) {
                          AgcEnabled = other.AgcEnabled;
                        }
                        return this;
                      }
                      
                      public override Builder MergeFrom(pb::ICodedInputStream input) {
                        return MergeFrom(input, pb::ExtensionRegistry.Empty);
                      }
                      
                      /// <summary>
                      /// Reads tag by tag until ReadTag returns false at the end of input. A tag is
                      /// (field number &lt;&lt; 3) | wire type: 85 is field 10 with wire type 5
                      /// (32-bit, the float) and 160 is field 20 with wire type 0 (varint, the
                      /// bool).
                      /// </summary>
                      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
                        PrepareBuilder();
                        uint tag;
                        string field_name;
                        while (input.ReadTag(out tag, out field_name)) {
                     // A zero tag that comes with a field name is matched by name. The name is
                     // found by binary search in _audioSettingsTypeFieldNames and mapped to the
                     // tag at the same index in the tag array, so the names must stay in ordinal
                     // sort order and in step with the tags. Names not found are read as unknown
                     // fields.
                     if(tag == 0 && field_name != null) {
                            int field_ordinal = global::System.Array.BinarySearch(_audioSettingsTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
                            if(field_ordinal >= 0)
                              tag = _audioSettingsTypeFieldTags[field_ordinal];
                            else {
                              ParseUnknownField(input, extensionRegistry, tag, field_name);
                              continue;
                            }
                          }
                          switch (tag) {
                            case 0: {
                              // A zero tag with no field name is not valid protocol-buffer input.
                              throw pb::InvalidProtocolBufferException.InvalidTag();
                            }
                            default: {
                              // An end-group tag ends this message when it is being read as a
                              // group inside an enclosing message, and control goes back to that
                              // message's parser.
                              if (pb::WireFormat.IsEndGroupTag(tag)) {
                                return this;
                              }
                              // Any other field number goes to ParseUnknownField instead of
                              // failing, so input carrying fields this type does not declare still
                              // parses.
                              ParseUnknownField(input, extensionRegistry, tag, field_name);
                              break;
                            }
                            case 85: {
                              // The value read goes straight into the field, and ReadFloat's
                              // return value becomes the presence flag.
                              result.hasLevelDb = input.ReadFloat(ref result.levelDb_);
                              break;
                            }
                            case 160: {
                              result.hasAgcEnabled = input.ReadBool(ref result.agcEnabled_);
                              break;
                            }
                          }
                        }
                        
                        return this;
                      }
                      
                      
                      #region LevelDb
                      /// <summary>
                      /// -20 dB is default
                      /// </summary>
                      public bool HasLevelDb {
                        get { return result.hasLevelDb; }
                      }
                      /// <summary>
                      /// -20 dB is default
                      /// </summary>
                      public float LevelDb {
                        get { return result.LevelDb; }
                        set { SetLevelDb(value); }
                      }
                      /// <summary>
                      /// -20 dB is default
                      /// </summary>
                      public Builder SetLevelDb(float value) {
                        PrepareBuilder();
                        // Setting any value, even -20, marks the field present, whereas
                        // ClearLevelDb leaves it absent.
                        result.hasLevelDb = true;
                        result.levelDb_ = value;
                        return this;
                      }
                      /// <summary>
                      /// -20 dB is default
                      /// </summary>
                      public Builder ClearLevelDb() {
                        // Resets the stored value to -20, the documented default, and clears the
                        // presence flag.
                        PrepareBuilder();
                        result.hasLevelDb = false;
                        result.levelDb_ = -20F;
                        return this;
                      }
                      #endregion
                      
                      #region AgcEnabled
                      public bool HasAgcEnabled {
                        get { return result.hasAgcEnabled; }
                      }
                      public bool AgcEnabled {
                        get { return result.AgcEnabled; }
                        set { SetAgcEnabled(value); }
                      }
                      public Builder SetAgcEnabled(bool value) {
                        // Follows the same copy-then-set pattern as SetLevelDb; false set here is
                        // a real value and differs from an absent field.
                        PrepareBuilder();
                        result.hasAgcEnabled = true;
                        result.agcEnabled_ = value;
                        return this;
                      }
                      public Builder ClearAgcEnabled() {
                        PrepareBuilder();
                        // After clearing, the stored value is false and HasAgcEnabled is false, so
                        // only HasAgcEnabled tells this apart from an explicit
                        // SetAgcEnabled(false).
                        result.hasAgcEnabled = false;
                        result.agcEnabled_ = false;
                        return this;
                      }
                      #endregion
                      
                    }
                    #endregion
                    
                  }

                  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                  public sealed partial class muxer_type : global::Google.ProtocolBuffers.GeneratedMessageLite<muxer_type, muxer_type.Builder> {
                    /// <summary>
                    /// Shared empty instance returned by DefaultInstance and used by fresh
                    /// builders; it must never be changed, which is why builders copy before
                    /// writing.
                    /// </summary>
                    private static readonly muxer_type defaultInstance = new muxer_type().MakeReadOnly();
                    /// <summary>
                    /// Field names in ordinal sort order for the binary search done while parsing,
                    /// each with its tag at the same index: filename 162 (field 20), muxer_settings
                    /// 82 (field 10) and status 802 (field 100), all with wire type 2, the
                    /// length-delimited type used for strings and nested messages. A new field
                    /// needs its name inserted in sorted position and its tag at the same index.
                    /// </summary>
                    private static readonly string[] _muxerTypeFieldNames = new string[] { "filename", "muxer_settings", "status" };
                    private static readonly uint[] _muxerTypeFieldTags = new uint[] { 162, 82, 802 };
                    
                    #region Fields
                    /// <summary>
                    /// Wire field numbers. They produce the tags above and set the order in which
                    /// WriteTo emits fields.
                    /// </summary>
                    public const int MuxerSettingsFieldNumber = 10;
                    private bool hasMuxerSettings;
                    private muxer.Types.settings muxerSettings_;
                    
                    public const int FilenameFieldNumber = 20;
                    private bool hasFilename;
                    private string filename_ = "";
                    
                    public const int StatusFieldNumber = 100;
                    private bool hasStatus;
                    private global::FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type.Types.muxer_type.Types.status_type status_;
                    #endregion
                    
                    /// <summary>
                    /// -1 means not yet computed; SerializedSize fills it on first use and returns
                    /// the cached value afterwards.
                    /// </summary>
                    private int memoizedSerializedSize = -1;
                    
                    /// <summary>
                    /// Private, so instances come only from the default instance or from a Builder.
                    /// </summary>
                    private muxer_type() { }
                    
                    public static muxer_type DefaultInstance {
                      get { return defaultInstance; }
                    }
                    public override muxer_type DefaultInstanceForType {
                      get { return DefaultInstance; }
                    }
                    
                    protected override muxer_type ThisMessage {
                      get { return this; }
                    }
                    
                    public bool HasMuxerSettings {
                      get { return hasMuxerSettings; }
                    }
                    /// <summary>
                    /// Never returns null: when no settings are set, the shared default settings
                    /// message is returned, so callers must check HasMuxerSettings to tell absence
                    /// from an empty value.
                    /// </summary>
                    public muxer.Types.settings MuxerSettings {
                      get { return muxerSettings_ ?? muxer.Types.settings.DefaultInstance; }
                    }
                    
                    public bool HasFilename {
                      get { return hasFilename; }
                    }
                    /// <summary>
                    /// Returns the empty string when unset, since filename_ starts as "".
                    /// </summary>
                    public string Filename {
                      get { return filename_; }
                    }
                    
                    public bool HasStatus {
                      get { return hasStatus; }
                    }
                    public global::FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type.Types.muxer_type.Types.status_type Status {
                      get { return status_ ?? global::FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type.Types.muxer_type.Types.status_type.DefaultInstance; }
                    }
                    
                    /// <summary>
                    /// No field is required, so every instance reports itself initialized.
                    /// </summary>
                    public override bool IsInitialized {
                      get {
                        return true;
                      }
                    }
                    
                    /// <summary>
                    /// Reads SerializedSize first so that sizes are computed and cached before any
                    /// bytes are written; length-delimited fields need those sizes for their
                    /// prefixes. Fields are written in field-number order 10, 20, 100, and only
                    /// when present. field_names is indexed by sorted position, so muxer_settings
                    /// is index 1 and filename is index 0.
                    /// </summary>
                    public override void WriteTo(pb::ICodedOutputStream output) {
                      int size = SerializedSize;
                      string[] field_names = _muxerTypeFieldNames;
                      if (hasMuxerSettings) {
                        output.WriteMessage(10, field_names[1], MuxerSettings);
                      }
                      if (hasFilename) {
                        output.WriteString(20, field_names[0], Filename);
                      }
                      if (hasStatus) {
                        output.WriteMessage(100, field_names[2], Status);
                      }
                    }
                    
                    /// <summary>
                    /// Adds tag, length and data bytes for each present field. Example: with only
                    /// Filename "ab" set, tag 162 is over 127 and takes two varint bytes, then 1
                    /// length byte and 2 data bytes, 5 in total. The cache is never reset, so the
                    /// value assumes the fields do not change after the first call.
                    /// </summary>
                    public override int SerializedSize {
                      get {
                        int size = memoizedSerializedSize;
                        if (size != -1) return size;
                        
                        size = 0;
                        if (hasMuxerSettings) {
                          size += pb::CodedOutputStream.ComputeMessageSize(10, MuxerSettings);
                        }
                        if (hasFilename) {
                          size += pb::CodedOutputStream.ComputeStringSize(20, Filename);
                        }
                        if (hasStatus) {
                          size += pb::CodedOutputStream.ComputeMessageSize(100, Status);
                        }
                        memoizedSerializedSize = size;
                        return size;
                      }
                    }
                    
                    /// <summary>
                    /// Starts from the type's hash and XORs in each present field, so messages with
                    /// the same present values hash alike, which keeps it consistent with Equals.
                    /// </summary>
                    public override int GetHashCode() {
                      int hash = GetType().GetHashCode();
                      if (hasMuxerSettings) hash ^= MuxerSettings.GetHashCode();
                      if (hasFilename) hash ^= Filename.GetHashCode();
                      if (hasStatus) hash ^= Status.GetHashCode();
                      return hash;
                    }
                    
                    /// <summary>
                    /// Two messages are equal only when every field has the same presence flag and,
                    /// where present, an equal value; a field set explicitly to its default does
                    /// not equal one left unset.
                    /// </summary>
                    public override bool Equals(object obj) {
                      muxer_type other = obj as muxer_type;
                      if (other == null) return false;
                      if (hasMuxerSettings != other.hasMuxerSettings || (hasMuxerSettings && !MuxerSettings.Equals(other.MuxerSettings))) return false;
                      if (hasFilename != other.hasFilename || (hasFilename && !Filename.Equals(other.Filename))) return false;
                      if (hasStatus != other.hasStatus || (hasStatus && !Status.Equals(other.Status))) return false;
                      return true;
                    }
                    
                    /// <summary>
                    /// Passes each field's presence flag to the base PrintField together with the
                    /// value.
                    /// </summary>
                    public override void PrintTo(global::System.IO.TextWriter writer) {
                      PrintField("muxer_settings", hasMuxerSettings, MuxerSettings, writer);
                      PrintField("filename", hasFilename, Filename, writer);
                      PrintField("status", hasStatus, Status, writer);
                    }
                    /// <summary>
                    /// Each ParseFrom overload starts a fresh builder, merges the input into it and
                    /// returns the result of BuildParsed; the overloads differ only in the form of
                    /// the input and in whether an extension registry is given.
                    /// </summary>
                    public static muxer_type ParseFrom(pb::ByteString data) {
                      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
                    }
                    public static muxer_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
                      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
                    }
                    public static muxer_type ParseFrom(byte[] data) {
                      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
                    }
                    public static muxer_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
                      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
                    }
                    public static muxer_type ParseFrom(global::System.IO.Stream input) {
                      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
                    }
                    public static muxer_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
                      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
                    }
                    /// <summary>
                    /// The delimited variants read a varint length first and stop after that many
                    /// bytes.
                    /// </summary>
                    public static muxer_type ParseDelimitedFrom(global::System.IO.Stream input) {
                      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
                    }
                    public static muxer_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
                      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
                    }
                    public static muxer_type ParseFrom(pb::ICodedInputStream input) {
                      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
                    }
                    public static muxer_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
                      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
                    }
                    
                    #region Mocking Methods
                    private muxer_type MakeReadOnly() {
                      return this;
                    }
                    
                    public static Builder CreateBuilder() { return new Builder(); }
                    public override Builder ToBuilder() { return CreateBuilder(this); }
                    public override Builder CreateBuilderForType() { return new Builder(); }
                    public static Builder CreateBuilder(muxer_type prototype) {
                      return new Builder(prototype);
                    }
                    #endregion
                    
                    /// <summary>
                    /// Reads the same descriptor as in audio_settings_type, so HardwareCodecs is
                    /// initialized first.
                    /// </summary>
                    static muxer_type() {
                      object.ReferenceEquals(global::FrameWork.Data.HardwareCodecs.HardwareCodecs.Descriptor, null);
                    }
                    
                    #region Nested types
                    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                    public sealed partial class Builder : global::Google.ProtocolBuffers.GeneratedBuilderLite<muxer_type, Builder> {
                      /// <summary>
                      /// Copy-on-write flag, with the same meaning as in the audio_settings_type
                      /// builder.
                      /// </summary>
                      private bool resultIsReadOnly;
                      private muxer_type result;
                      
                      protected override Builder ThisBuilder {
                        get { return this; }
                      }
                      public Builder() {
                        result = DefaultInstance;
                        resultIsReadOnly = true;
                      }
                      internal Builder(muxer_type cloneFrom) {
                        result = cloneFrom;
                        resultIsReadOnly = true;
                      }
                      
                      /// <summary>
                      /// Clears the flag before merging the original, so the PrepareBuilder call
                      /// inside MergeFrom does nothing instead of recursing.
                      /// </summary>
                      private muxer_type PrepareBuilder() {
                        if (resultIsReadOnly) {
                          muxer_type original = result;
                          result = new muxer_type();
                          resultIsReadOnly = false;
                          MergeFrom(original);
                        }
                        return result;
                      }
                      
                      public override bool IsInitialized {
                        get { return result.IsInitialized; }
                      }
                      
                      protected override muxer_type MessageBeingBuilt {
                        get { return PrepareBuilder(); }
                      }
                      
                      public override Builder Clear() {
                        result = DefaultInstance;
                        resultIsReadOnly = true;
                        return this;
                      }
                      
                      /// <summary>
                      /// Makes the same share-or-copy choice as the audio builder's Clone.
                      /// </summary>
                      public override Builder Clone() {
                        if (resultIsReadOnly) {
                          return new Builder(result);
                        } else {
                          return new Builder().MergeFrom(result);
                        }
                      }
                      
                      public override muxer_type DefaultInstanceForType {
                         get { return global::FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type.Types.muxer_type.DefaultInstance; }
                      }
                      
                      /// <summary>
                      /// Marks the result as shared, so later setters copy instead of altering the
                      /// returned message.
                      /// </summary>
                      public override muxer_type BuildPartial() {
                        if (resultIsReadOnly) {
                          return result;
                        }
                        resultIsReadOnly = true;
                        return result.MakeReadOnly();
                      }
                      
                      public override Builder MergeFrom(pb::IMessageLite other) {
                        if (other is muxer_type) {
                          return MergeFrom((muxer_type) other);
                        } else {
                          base.MergeFrom(other);
                          return this;
                        }
                      }
                      
                      /// <summary>
                      /// Only fields present in other are touched: the nested messages go through
                      /// MergeMuxerSettings and MergeStatus, and the filename goes through the
                      /// Filename setter. Merging the default instance returns at once without
                      /// copying. Example: merging a message that has only Filename "b" into one
                      /// with Filename "a" and settings set keeps the settings and changes the
                      /// filename to "b".
                      /// </summary>
                      public override Builder MergeFrom(muxer_type other) {
                        if (other == global::FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type.Types.muxer_type.DefaultInstance) return this;
                        PrepareBuilder();
                        if (other.HasMuxerSettings) {
                          MergeMuxerSettings(other.MuxerSettings);
                        }
                        if (other.HasFilename) {
                          Filename = other.Filename;
                        }
                        if (other.HasStatus) {
                          MergeStatus(other.Status);
                        }
                        return this;
                      }
                      
                    }
                    #endregion
                    
                  }
                }
              }
            }
          }
        }
      }
    }
  }
}
