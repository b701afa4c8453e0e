/*
 * A protocol buffer lite message, status_type, carrying three optional fields: a 64-bit count, a
 * value of the e_codec_status enum and a string. It also holds the stream-parsing and field
 * accessors of the enclosing muxer_type builder. Every status_type field has a private presence
 * flag, and serialization, size, equality, hashing and merging all check it, so an unset field
 * differs from one explicitly set to 0, codec_status_closed or "". Messages come from a nested
 * Builder that shares an existing instance until its first change and then copies it, so later
 * builder edits don't alter a message it already returned. The muxer_type builder reads a wire
 * stream tag by tag and hands its embedded status field to status_type's builder.
 */
using pb = global::Google.ProtocolBuffers;

namespace FrameWork.Data.HardwareCodecs {
  #region Messages
  public sealed partial class switcher : pb::GeneratedMessageLite<switcher, switcher.Builder> {
    #region Nested types
    public static partial class Types {
      public sealed partial class @record : pb::GeneratedMessageLite<@record, @record.Builder> {
        #region Nested types
        public static partial class Types {
          public sealed partial class settings : pb::GeneratedMessageLite<settings, settings.Builder> {
            #region Nested types
            public static partial class Types {
              public sealed partial class output_type : pb::GeneratedMessageLite<output_type, output_type.Builder> {
                #region Nested types
                public static partial class Types {
                  public sealed partial class muxer_type : pb::GeneratedMessageLite<muxer_type, muxer_type.Builder> {
                    #region Nested types
                    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                    public static partial class Types {
                      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                      public sealed partial class status_type : pb::GeneratedMessageLite<status_type, status_type.Builder> {
                        /// <summary>
                        /// Shared empty instance with every field unset; new builders start from
                        /// it, and MergeFrom recognises it by reference and skips it.
                        /// </summary>
                        private static readonly status_type defaultInstance = new status_type().MakeReadOnly();
                        /// <summary>
                        /// Kept in ordinal sort order so Array.BinarySearch can map a field name to
                        /// an index: 0 is codec_error, 1 is codec_status, 2 is no_frames_written.
                        /// WriteTo relies on these same indices, so reordering the array breaks
                        /// both.
                        /// </summary>
                        private static readonly string[] _statusTypeFieldNames = new string[] { "codec_error", "codec_status", "no_frames_written" };
                        /// <summary>
                        /// Parallel to the name array; each tag is field number shifted left three
                        /// bits plus wire type: 36&lt;&lt;3|2 = 290 (length-delimited string),
                        /// 20&lt;&lt;3|0 = 160 and 10&lt;&lt;3|0 = 80 (varints).
                        /// </summary>
                        private static readonly uint[] _statusTypeFieldTags = new uint[] { 290, 160, 80 };
                        
                        #region Fields
                        public const int NoFramesWrittenFieldNumber = 10;
                        /// <summary>
                        /// True only after a builder sets the field; while false the field is left
                        /// out of output, size, equality and hash, even though the backing value
                        /// still holds its default.
                        /// </summary>
                        private bool hasNoFramesWritten;
                        private long noFramesWritten_;

                        public const int CodecStatusFieldNumber = 20;
                        private bool hasCodecStatus;
                        /// <summary>
                        /// Returned by CodecStatus when the field is unset, so callers must check
                        /// HasCodecStatus to tell "closed" from "absent".
                        /// </summary>
                        private global::FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type.Types.muxer_type.Types.status_type.Types.e_codec_status codecStatus_ = global::FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type.Types.muxer_type.Types.status_type.Types.e_codec_status.codec_status_closed;

                        public const int CodecErrorFieldNumber = 36;
                        private bool hasCodecError;
                        /// <summary>
                        /// Starts as "" rather than null, so CodecError returns an empty string
                        /// when unset.
                        /// </summary>
                        private string codecError_ = "";

                        /// <summary>
                        /// -1 marks the size as not yet computed; any real size is zero or more.
                        /// </summary>
                        private int memoizedSerializedSize = -1;
                        #endregion
                        
                        #region Constructors
                        /// <summary>
                        /// Private, so instances arise only as the default instance or inside a
                        /// Builder.
                        /// </summary>
                        private status_type() { }
                        #endregion
                        
                        #region Properties
                        public static status_type DefaultInstance {
                          get { return defaultInstance; }
                        }
                        
                        public override status_type DefaultInstanceForType {
                          get { return DefaultInstance; }
                        }
                        
                        protected override status_type ThisMessage {
                          get { return this; }
                        }
                        
                        /// <summary>
                        /// Distinguishes an explicit zero from an absent count, since
                        /// NoFramesWritten returns 0 in both cases.
                        /// </summary>
                        public bool HasNoFramesWritten {
                          get { return hasNoFramesWritten; }
                        }
                        public long NoFramesWritten {
                          get { return noFramesWritten_; }
                        }
                        
                        public bool HasCodecStatus {
                          get { return hasCodecStatus; }
                        }
                        public global::FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type.Types.muxer_type.Types.status_type.Types.e_codec_status CodecStatus {
                          get { return codecStatus_; }
                        }
                        
                        public bool HasCodecError {
                          get { return hasCodecError; }
                        }
                        public string CodecError {
                          get { return codecError_; }
                        }
                        #endregion
                        
                        /// <summary>
                        /// Every field is optional, so a message is always complete and parsing
                        /// never fails for a missing field.
                        /// </summary>
                        public override bool IsInitialized {
                          get {
                            return true;
                          }
                        }
                        
                        #region Methods
                        /// <summary>
                        /// Writes only present fields, in ascending field-number order 10, 20, 36;
                        /// each call passes the field number for binary output and the name from
                        /// the sorted table for writers that emit named fields.
                        /// </summary>
                        public override void WriteTo(pb::ICodedOutputStream output) {
                          int size = SerializedSize;
                          string[] field_names = _statusTypeFieldNames;
                          if (hasNoFramesWritten) {
                            // Index 2 of the sorted name table is "no_frames_written"; the numeric
                            // field number and the name must refer to the same field.
                            output.WriteInt64(10, field_names[2], NoFramesWritten);
                          }
                          if (hasCodecStatus) {
                            // The enum is passed both as its integer, which goes on the wire as a
                            // varint, and as the enum value itself.
                            output.WriteEnum(20, field_names[1], (int) CodecStatus, CodecStatus);
                          }
                          if (hasCodecError) {
                            output.WriteString(36, field_names[0], CodecError);
                          }
                        }
                        
                        /// <summary>
                        /// Computes the encoded length once and caches it. For example,
                        /// NoFramesWritten = 5 alone costs one tag byte (80 is below 128) plus one
                        /// value byte, so 2; CodecError = "abc" alone costs two tag bytes (290
                        /// needs a two-byte varint), one length byte and three data bytes, so 6.
                        /// </summary>
                        public override int SerializedSize {
                          get {
                            int size = memoizedSerializedSize;
                            // A cached size is reused without recomputing; the cache is never
                            // reset, which holds because a built message does not change.
                            if (size != -1) return size;
                            
                            
                            // An all-unset message, such as the default instance, encodes to zero
                            // bytes.
                            int dataSize = 0;
                            if (hasNoFramesWritten) {
                              dataSize += pb::CodedOutputStream.ComputeInt64Size(10, NoFramesWritten);
                            }
                            if (hasCodecStatus) {
                              dataSize += pb::CodedOutputStream.ComputeEnumSize(20, (int) CodecStatus);
                            }
                            if (hasCodecError) {
                              dataSize += pb::CodedOutputStream.ComputeStringSize(36, CodecError);
                            }
                            memoizedSerializedSize = dataSize;
                            return dataSize;
                          }
                        }
                        
                        /// <summary>
                        /// Starts from the type's hash and XORs in only present fields, matching
                        /// Equals, which ignores the values of unset fields.
                        /// </summary>
                        public override int GetHashCode() {
                          int hash = GetType().GetHashCode();
                          if (hasNoFramesWritten) hash ^= noFramesWritten_.GetHashCode();
                          if (hasCodecStatus) hash ^= codecStatus_.GetHashCode();
                          if (hasCodecError) hash ^= codecError_.GetHashCode();
                          return hash;
                        }
                        
                        /// <summary>
                        /// Two messages are equal when every field has the same presence and each
                        /// present field has equal values; a non-status_type or null argument gives
                        /// false.
                        /// </summary>
                        public override bool Equals(object obj) {
                          status_type other = obj as status_type;
                          if (other == null) return false;
                          if (hasNoFramesWritten != other.hasNoFramesWritten || (hasNoFramesWritten && !noFramesWritten_.Equals(other.noFramesWritten_))) return false;
                          if (hasCodecStatus != other.hasCodecStatus || (hasCodecStatus && !codecStatus_.Equals(other.codecStatus_))) return false;
                          if (hasCodecError != other.hasCodecError || (hasCodecError && !codecError_.Equals(other.codecError_))) return false;
                          return true;
                        }
                        
                        /// <summary>
                        /// Hands each field with its presence flag to the library's PrintField, in
                        /// field-number order.
                        /// </summary>
                        public override void PrintTo(global::System.IO.TextWriter writer) {
                          PrintField("no_frames_written", hasNoFramesWritten, noFramesWritten_, writer);
                          PrintField("codec_status", hasCodecStatus, codecStatus_, writer);
                          PrintField("codec_error", hasCodecError, codecError_, writer);
                        }
                        #endregion
                        
                        /// <summary>
                        /// Each ParseFrom overload creates a fresh builder, merges the input into
                        /// it and finishes with BuildParsed; the overloads differ only in input
                        /// source and whether an extension registry is given.
                        /// </summary>
                        public static status_type ParseFrom(pb::ByteString data) {
                          return ((Builder) CreateBuilder()).MergeFrom(data).BuildParsed();
                        }
                        public static status_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
                          return ((Builder) CreateBuilder()).MergeFrom(data, extensionRegistry).BuildParsed();
                        }
                        public static status_type ParseFrom(byte[] data) {
                          return ((Builder) CreateBuilder()).MergeFrom(data).BuildParsed();
                        }
                        public static status_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
                          return ((Builder) CreateBuilder()).MergeFrom(data, extensionRegistry).BuildParsed();
                        }
                        public static status_type ParseFrom(global::System.IO.Stream input) {
                          return ((Builder) CreateBuilder()).MergeFrom(input).BuildParsed();
                        }
                        public static status_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
                          return ((Builder) CreateBuilder()).MergeFrom(input, extensionRegistry).BuildParsed();
                        }
                        /// <summary>
                        /// Reads a varint length prefix followed by exactly that many bytes, so
                        /// several messages can sit back to back on one stream.
                        /// </summary>
                        public static status_type ParseDelimitedFrom(global::System.IO.Stream input) {
                          return ((Builder) CreateBuilder()).MergeDelimitedFrom(input).BuildParsed();
                        }
                        public static status_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
                          return ((Builder) CreateBuilder()).MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
                        }
                        public static status_type ParseFrom(pb::ICodedInputStream input) {
                          return ((Builder) CreateBuilder()).MergeFrom(input).BuildParsed();
                        }
                        public static status_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
                          return ((Builder) CreateBuilder()).MergeFrom(input, extensionRegistry).BuildParsed();
                        }
                        /// <summary>
                        /// Returns the instance unchanged; read-only status is tracked by the
                        /// builder's resultIsReadOnly flag, not by the message.
                        /// </summary>
                        private status_type MakeReadOnly() {
                          return this;
                        }
                        
                        public static Builder CreateBuilder() { return new Builder(); }
                        /// <summary>
                        /// The new builder shares this instance and copies it only on its first
                        /// change, so ToBuilder costs nothing until a field is set.
                        /// </summary>
                        public override Builder ToBuilder() { return CreateBuilder(this); }
                        public override Builder CreateBuilderForType() { return new Builder(); }
                        public static Builder CreateBuilder(status_type prototype) {
                          return new Builder(prototype);
                        }
                        
                        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                        public sealed partial class Builder : pb::GeneratedBuilderLite<status_type, Builder> {
                          protected override Builder ThisBuilder {
                            get { return this; }
                          }
                          /// <summary>
                          /// Starts by pointing at the shared default instance, marked read-only so
                          /// the first change copies it instead of altering it.
                          /// </summary>
                          public Builder() {
                            result = DefaultInstance;
                            resultIsReadOnly = true;
                          }
                          /// <summary>
                          /// Shares cloneFrom without copying; the read-only mark protects it from
                          /// later edits.
                          /// </summary>
                          internal Builder(status_type cloneFrom) {
                            result = cloneFrom;
                            resultIsReadOnly = true;
                          }
                          
                          /// <summary>
                          /// True while result may be shared with the default instance or a message
                          /// already handed out; any change must first go through PrepareBuilder.
                          /// </summary>
                          private bool resultIsReadOnly;
                          private status_type result;
                          
                          /// <summary>
                          /// Copy-on-write step: if result is shared, it allocates a fresh
                          /// status_type, clears the flag and merges the old fields in. A builder
                          /// made from a message with only CodecError set yields a new private
                          /// instance with only CodecError set.
                          /// </summary>
                          private status_type PrepareBuilder() {
                            if (resultIsReadOnly) {
                              status_type original = result;
                              result = new status_type();
                              resultIsReadOnly = false;
                              // Copies only fields marked present; if original is the default
                              // instance, the merge returns at once and the new instance stays
                              // blank.
                              MergeFrom(original);
                            }
                            return result;
                          }
                          
                          public override bool IsInitialized {
                            get { return result.IsInitialized; }
                          }
                          
                          /// <summary>
                          /// Goes through PrepareBuilder, so the library's base builder methods
                          /// always get a private instance they may change.
                          /// </summary>
                          protected override status_type MessageBeingBuilt {
                            get { return PrepareBuilder(); }
                          }
                          
                          /// <summary>
                          /// Drops all fields by pointing back at the shared default instance,
                          /// without allocating.
                          /// </summary>
                          public override Builder Clear() {
                            result = DefaultInstance;
                            resultIsReadOnly = true;
                            return this;
                          }
                          
                          /// <summary>
                          /// A shared result can be shared again; a private one being edited is
                          /// copied field by field into a new builder, so the two builders never
                          /// affect each other.
                          /// </summary>
                          public override Builder Clone() {
                            if (resultIsReadOnly) {
                              return new Builder(result);
                            } else {
                              return new Builder().MergeFrom(result);
                            }
                          }
                          
                          public override status_type DefaultInstanceForType {
                            get { return global::FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type.Types.muxer_type.Types.status_type.DefaultInstance; }
                          }
                          
                          /// <summary>
                          /// Marks the result read-only before returning it, so any later change on
                          /// this builder triggers a copy and the returned message stays as it was.
                          /// </summary>
                          public override status_type BuildPartial() {
                            if (resultIsReadOnly) {
                              return result;
                            }
                            resultIsReadOnly = true;
                            return result.MakeReadOnly();
                          }
                          
                          /// <summary>
                          /// Routes status_type arguments to the field-by-field merge and hands any
                          /// other message type to the library's base implementation.
                          /// </summary>
                          public override Builder MergeFrom(pb::IMessageLite other) {
                            if (other is status_type) {
                              return MergeFrom((status_type) other);
                            } else {
                              base.MergeFrom(other);
                              return this;
                            }
                          }
                          
                          /// <summary>
                          /// Overwrites only those fields the other message has present; fields
                          /// unset there keep this builder's values.
                          /// </summary>
                          public override Builder MergeFrom(status_type other) {
                            // Merging the empty default instance changes nothing, so it returns
                            // before any copy is made.
                            if (other == global::FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type.Types.muxer_type.Types.status_type.DefaultInstance) return this;
                            // Makes result private before any field is written, so a shared
                            // instance is never altered.
                            PrepareBuilder();
                            if (other.HasNoFramesWritten) {
                              NoFramesWritten = other.NoFramesWritten;
                            }
                            if (other.HasCodecStatus) {
                              CodecStatus = other.CodecStatus;
                            }
                            if (other.HasCodecError) {
                              CodecError = other.CodecError;
                            }
                            return this;
                          }
                          
                          public override Builder MergeFrom(pb::ICodedInputStream input) {
                            return MergeFrom(input, pb::ExtensionRegistry.Empty);
                          }
                        }
                        
                        /// <summary>
                        /// Reading HardwareCodecs.Descriptor forces that class's static
                        /// initialization to run before status_type is first used; the comparison
                        /// result is discarded.
                        /// </summary>
                        static status_type() {
                          object.ReferenceEquals(global::FrameWork.Data.HardwareCodecs.HardwareCodecs.Descriptor, null);
                        }
                      }
                      
                    }
                    #endregion
                    
                    public sealed partial class Builder : pb::GeneratedBuilderLite<muxer_type, Builder> {
                      /// <summary>
                      /// With no registry supplied, the parse runs with an empty one, so extension
                      /// fields are treated as unknown.
                      /// </summary>
                      public override Builder MergeFrom(pb::ICodedInputStream input) {
                        return MergeFrom(input, pb::ExtensionRegistry.Empty);
                      }
                      
                      /// <summary>
                      /// Reads tags until the stream ends or an end-group tag appears, dispatching
                      /// each to its field; existing builder values are kept unless a field
                      /// arrives.
                      /// </summary>
                      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
                        PrepareBuilder();
                        uint tag;
                        string field_name;
                        // ReadTag returns false at the end of input, which ends the loop normally.
                        while (input.ReadTag(out tag, out field_name)) {
                          // A zero tag with a name comes from input that identifies fields by
                          // name; the name is looked up in the sorted name table and replaced by
                          // its numeric tag.
                          if (tag == 0 && field_name != null) {
                            int field_ordinal = global::System.Array.BinarySearch(_muxerTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
                            if (field_ordinal >= 0) {
                              tag = _muxerTypeFieldTags[field_ordinal];
                            } else {
                              // A name not in the table is skipped as an unknown field, and the
                              // loop moves on to the next tag.
                              ParseUnknownField(input, extensionRegistry, tag, field_name);
                              continue;
                            }
                          }
                          switch (tag) {
                            case 0: {
                              // A real zero tag is never valid on the wire, so it aborts the
                              // parse.
                              throw pb::InvalidProtocolBufferException.InvalidTag();
                            }
                            default: {
                              // An end-group tag closes the enclosing group, so parsing stops here
                              // and leaves the rest of the stream to the caller.
                              if (pb::WireFormat.IsEndGroupTag(tag)) {
                                return this;
                              }
                              // Tags for other fields are passed to ParseUnknownField instead of
                              // failing the parse.
                              ParseUnknownField(input, extensionRegistry, tag, field_name);
                              break;
                            }
                            // Tag 82 is field 10, length-delimited, holding muxer settings. Any
                            // existing value is loaded first, so a second occurrence in the stream
                            // merges into the first instead of replacing it.
                            case 82: {
                              global::FrameWork.Data.HardwareCodecs.muxer.Types.settings.Builder subBuilder = global::FrameWork.Data.HardwareCodecs.muxer.Types.settings.CreateBuilder();
                              if (result.hasMuxerSettings) {
                                subBuilder.MergeFrom(MuxerSettings);
                              }
                              input.ReadMessage(subBuilder, extensionRegistry);
                              MuxerSettings = subBuilder.BuildPartial();
                              break;
                            }
                            case 162: {
                              // ReadString fills the field in place through ref, and its return
                              // value becomes the presence flag.
                              result.hasFilename = input.ReadString(ref result.filename_);
                              break;
                            }
                            case 802: {
                              // Tag 802 is field 100 (100<<3|2), the embedded status_type; like
                              // the settings field, repeated occurrences merge into one.
                              global::FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type.Types.muxer_type.Types.status_type.Builder subBuilder = global::FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type.Types.muxer_type.Types.status_type.CreateBuilder();
                              if (result.hasStatus) {
                                subBuilder.MergeFrom(Status);
                              }
                              input.ReadMessage(subBuilder, extensionRegistry);
                              // BuildPartial is used so that finishing the embedded message does
                              // not run a completeness check during parsing.
                              Status = subBuilder.BuildPartial();
                              break;
                            }
                          }
                        }
                        return this;
                      }
                      
                      public bool HasMuxerSettings {
                        get { return result.hasMuxerSettings; }
                      }
                      public global::FrameWork.Data.HardwareCodecs.muxer.Types.settings MuxerSettings {
                        get { return result.MuxerSettings; }
                        set { SetMuxerSettings(value); }
                      }
                      /// <summary>
                      /// Null is rejected; setting replaces any earlier settings outright, unlike
                      /// MergeMuxerSettings.
                      /// </summary>
                      public Builder SetMuxerSettings(global::FrameWork.Data.HardwareCodecs.muxer.Types.settings value) {
                        pb::ThrowHelper.ThrowIfNull(value, "value");
                        PrepareBuilder();
                        result.hasMuxerSettings = true;
                        result.muxerSettings_ = value;
                        return this;
                      }
                      /// <summary>
                      /// Builds the given builder at the moment of the call; later changes to that
                      /// builder do not reach this message.
                      /// </summary>
                      public Builder SetMuxerSettings(global::FrameWork.Data.HardwareCodecs.muxer.Types.settings.Builder builderForValue) {
                        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                        PrepareBuilder();
                        result.hasMuxerSettings = true;
                        result.muxerSettings_ = builderForValue.Build();
                        return this;
                      }
                      /// <summary>
                      /// If settings are already present and are not the shared default, value's
                      /// present fields are merged over them; otherwise value is stored as is.
                      /// Either way the field ends up marked present.
                      /// </summary>
                      public Builder MergeMuxerSettings(global::FrameWork.Data.HardwareCodecs.muxer.Types.settings value) {
                        pb::ThrowHelper.ThrowIfNull(value, "value");
                        PrepareBuilder();
                        if (result.hasMuxerSettings &&
                            result.muxerSettings_ != global::FrameWork.Data.HardwareCodecs.muxer.Types.settings.DefaultInstance) {
                            result.muxerSettings_ = global::FrameWork.Data.HardwareCodecs.muxer.Types.settings.CreateBuilder(result.muxerSettings_).MergeFrom(value).BuildPartial();
                        } else {
                          result.muxerSettings_ = value;
                        }
                        result.hasMuxerSettings = true;
                        return this;
                      }
                      /// <summary>
                      /// Clears the flag and nulls the stored reference, so HasMuxerSettings
                      /// reports false afterwards.
                      /// </summary>
                      public Builder ClearMuxerSettings() {
                        PrepareBuilder();
                        result.hasMuxerSettings = false;
                        result.muxerSettings_ = null;
                        return this;
                      }
                      
                      public bool HasFilename {
                        get { return result.hasFilename; }
                      }
                      public string Filename {
                        get { return result.Filename; }
                        set { SetFilename(value); }
                      }
                      /// <summary>
                      /// Null is rejected; an empty string is accepted and counts as present.
                      /// </summary>
                      public Builder SetFilename(string value) {
                        pb::ThrowHelper.ThrowIfNull(value, "value");
                        PrepareBuilder();
                        result.hasFilename = true;
                        result.filename_ = value;
                        return this;
                      }
                      /// <summary>
                      /// Restores the empty-string default along with clearing the flag, matching a
                      /// never-set field.
                      /// </summary>
                      public Builder ClearFilename() {
                        PrepareBuilder();
                        result.hasFilename = false;
                        result.filename_ = "";
                        return this;
                      }
                      
                      public bool HasStatus {
                        get { return result.hasStatus; }
                      }
                      public global::FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type.Types.muxer_type.Types.status_type Status {
                        get { return result.Status; }
                        set { SetStatus(value); }
                      }
                      /// <summary>
                      /// Null is rejected; the given status_type replaces any earlier status
                      /// entirely.
                      /// </summary>
                      public Builder SetStatus(global::FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type.Types.muxer_type.Types.status_type value) {
                        pb::ThrowHelper.ThrowIfNull(value, "value");
                        PrepareBuilder();
                        result.hasStatus = true;
                        result.status_ = value;
                        return this;
                      }
                      /// <summary>
                      /// Builds the status builder at once, so later edits to that builder are not
                      /// seen here.
                      /// </summary>
                      public Builder SetStatus(global::FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type.Types.muxer_type.Types.status_type.Builder builderForValue) {
                        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                        PrepareBuilder();
                        result.hasStatus = true;
                        result.status_ = builderForValue.Build();
                        return this;
                      }
                      /// <summary>
                      /// Merges value's present fields over an existing non-default status, via a
                      /// builder seeded from the current one; with no status, or only the default
                      /// instance, value is stored directly.
                      /// </summary>
                      public Builder MergeStatus(global::FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type.Types.muxer_type.Types.status_type value) {
                        pb::ThrowHelper.ThrowIfNull(value, "value");
                        PrepareBuilder();
                        if (result.hasStatus &&
                            result.status_ != global::FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type.Types.muxer_type.Types.status_type.DefaultInstance) {
                            result.status_ = global::FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type.Types.muxer_type.Types.status_type.CreateBuilder(result.status_).MergeFrom(value).BuildPartial();
                        } else {
                          result.status_ = value;
                        }
                        result.hasStatus = true;
                        return this;
                      }
                      /// <summary>
                      /// Clears the flag and nulls the stored status, so HasStatus reports false
                      /// afterwards.
                      /// </summary>
                      public Builder ClearStatus() {
                        PrepareBuilder();
                        result.hasStatus = false;
                        result.status_ = null;
                        return this;
                      }
                    }
                  }
                  
                }
                #endregion
                
              }
              
            }
            #endregion
            
          }
          
        }
        #endregion
        
      }
      
    }
    #endregion
    
  }
  #endregion
  
}
