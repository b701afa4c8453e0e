/*
 * Defines protocol-buffer-lite messages for output stream settings: an outer stream_out message
 * with no fields nests h264, aac and uyvy, which also have no fields, and each of those nests a
 * settings message that carries the values. Those values are resolution, frame rate, codec
 * profile, bitrates, audio sample rate and channels, rotation and slice size. A message can't be
 * changed once built: every change goes through its nested Builder, which starts from a shared
 * read-only instance and copies it on the first write. Input enters through the static ParseFrom
 * methods, which run Builder.MergeFrom over a coded stream tag by tag. Output leaves through
 * WriteTo and SerializedSize, which handle only fields whose has-flag is set, and Equals and
 * GetHashCode likewise look only at flagged fields.
 */
#region Designer generated code
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace FrameWork.Data.HardwareCodecs {
  #region Messages
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class stream_out : pb::GeneratedMessageLite<stream_out, stream_out.Builder> {
    /// <summary>
    /// Shared instance with no fields, used by Builder() and Clear() as a read-only starting point,
    /// so a builder that is never changed allocates nothing.
    /// </summary>
    private static readonly stream_out defaultInstance = new stream_out().MakeReadOnly();
    /// <summary>
    /// Both arrays are empty because stream_out has no fields of its own, so every by-name lookup
    /// in the builder's MergeFrom misses and the field is passed to ParseUnknownField.
    /// </summary>
    private static readonly string[] _streamOutFieldNames = new string[] {  };
    private static readonly uint[] _streamOutFieldTags = new uint[] {  };
    
    /// <summary>
    /// -1 means the size has not been computed yet; SerializedSize replaces it with the byte count
    /// on first use and returns the cached value after that.
    /// </summary>
    private int memoizedSerializedSize = -1;
    
    /// <summary>
    /// Private, so outside code obtains instances only through DefaultInstance, a Builder or the
    /// ParseFrom methods.
    /// </summary>
    private stream_out() { }
    
    public static stream_out DefaultInstance {
      get { return defaultInstance; }
    }
    
    public override stream_out DefaultInstanceForType {
      get { return DefaultInstance; }
    }
    
    protected override stream_out ThisMessage {
      get { return this; }
    }
    #region Nested types
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static partial class Types {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed partial class h264 : pb::GeneratedMessageLite<h264, h264.Builder> {
        /// <summary>
        /// h264 has no fields of its own; this instance is where every new h264 builder starts, and
        /// MergeFrom(h264) treats it as having nothing to merge.
        /// </summary>
        private static readonly h264 defaultInstance = new h264().MakeReadOnly();
        private static readonly string[] _h264FieldNames = new string[] {  };
        private static readonly uint[] _h264FieldTags = new uint[] {  };
        
        private int memoizedSerializedSize = -1;
        
        private h264() { }
        
        public static h264 DefaultInstance {
          get { return defaultInstance; }
        }
        
        public override h264 DefaultInstanceForType {
          get { return DefaultInstance; }
        }
        
        protected override h264 ThisMessage {
          get { return this; }
        }
        #region Nested types
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static partial class Types {
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          public sealed partial class settings : pb::GeneratedMessageLite<settings, settings.Builder> {
            /// <summary>
            /// Read-only settings with every has-flag false, so its getters return the field
            /// initializers: 1920 by 1080, progressive true, aspect ratio 0, high profile, average
            /// bitrate 10000000 and maximum 15000000.
            /// </summary>
            private static readonly settings defaultInstance = new settings().MakeReadOnly();
            /// <summary>
            /// Field names kept in ordinal sort order, because Array.BinarySearch in MergeFrom
            /// needs a sorted array. WriteTo picks names by position, so field_names[6] is "xres"
            /// and field_names[3] is "frame_rate". Adding a field means re-sorting this array and
            /// the tag array together and updating every index used in WriteTo.
            /// </summary>
            private static readonly string[] _settingsFieldNames = new string[] { "aspect_ratio", "avg_bitrate", "codec_profile", "frame_rate", "max_bitrate", "progressive", "xres", "yres" };
            /// <summary>
            /// Wire tags parallel to the names above, each being field number times 8 plus wire
            /// type. xres is field 10 as a varint, so 10*8+0 = 80. frame_rate is field 20,
            /// length-delimited, so 20*8+2 = 162. aspect_ratio is field 30 as a fixed 32-bit float,
            /// so 30*8+5 = 245. A name found at index i maps to the tag at index i, which must
            /// match a case label in MergeFrom.
            /// </summary>
            private static readonly uint[] _settingsFieldTags = new uint[] { 245, 320, 280, 162, 360, 200, 80, 88 };
            
            private int memoizedSerializedSize = -1;
            
            private settings() { }
            
            public static settings DefaultInstance {
              get { return defaultInstance; }
            }
            
            public override settings DefaultInstanceForType {
              get { return DefaultInstance; }
            }
            
            protected override settings ThisMessage {
              get { return this; }
            }
            #region Nested types
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public static partial class Types {
              
              /// <summary>
              /// Profile numbers stored in codec_profile. The later members are aliases that share
              /// numbers with the first four, so a value read back or compared by Equals can't tell
              /// which alias name was used, and turning such a value into text may give any name
              /// carrying that number.
              /// </summary>
              public enum e_codec_profile {
                codec_profile_h264_baseline = 100,
                codec_profile_h264_main = 110,
                codec_profile_h264_high = 120,
                /// <summary>
                /// The HEVC value has no alias among the streaming names, only E_PROFILE_HEVC_MAIN
                /// below; 130 is above 127, so as a varint it takes two bytes, while 100, 110 and
                /// 120 take one.
                /// </summary>
                codec_profile_hevc_main = 130,
                // The names the streaming part uses for the h264 profiles.
                BASELINE = codec_profile_h264_baseline,
                MAIN = codec_profile_h264_main,
                HIGH = codec_profile_h264_high,
                // The names the GPU recorder uses.
                E_PROFILE_BASE = codec_profile_h264_baseline,
                E_PROFILE_MAIN = codec_profile_h264_main,
                E_PROFILE_HIGH = codec_profile_h264_high,
                E_PROFILE_HEVC_MAIN = codec_profile_hevc_main,
              }
              
              [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
              public sealed partial class frame_rate_type : pb::GeneratedMessageLite<frame_rate_type, frame_rate_type.Builder> {
                /// <summary>
                /// Default frame rate with neither field flagged; N and D still read 60000 and 1001
                /// from the initializers, and settings.FrameRate returns this instance when no
                /// frame rate is stored.
                /// </summary>
                private static readonly frame_rate_type defaultInstance = new frame_rate_type().MakeReadOnly();
                /// <summary>
                /// Sorted ordinally, "d" comes before "n": index 0 is d and index 1 is n, which is
                /// why WriteTo passes field_names[1] with field 10 and field_names[0] with field
                /// 11.
                /// </summary>
                private static readonly string[] _frameRateTypeFieldNames = new string[] { "d", "n" };
                /// <summary>
                /// Parallel to the names: d is field 11, so 11*8 = 88, and n is field 10, so 10*8 =
                /// 80; both are varints.
                /// </summary>
                private static readonly uint[] _frameRateTypeFieldTags = new uint[] { 88, 80 };
                
                /// <summary>
                /// Cache for SerializedSize; -1 until it is first computed.
                /// </summary>
                private int memoizedSerializedSize = -1;
                
                private frame_rate_type() { }
                
                public static frame_rate_type DefaultInstance {
                  get { return defaultInstance; }
                }
                
                public override frame_rate_type DefaultInstanceForType {
                  get { return DefaultInstance; }
                }
                
                protected override frame_rate_type ThisMessage {
                  get { return this; }
                }
                
                /// <summary>
                /// Field number 10, which with varint wire type 0 gives tag 80, the case where
                /// MergeFrom reads N.
                /// </summary>
                public const int NFieldNumber = 10;
                private bool hasN;
                /// <summary>
                /// n_ keeps 60000 whenever hasN is false, so N alone never shows whether a value
                /// was supplied; check HasN for that. ClearN writes the same 60000 back.
                /// </summary>
                private int n_ = 60000;
                public bool HasN {
                  get { return hasN; }
                }
                public int N {
                  get { return n_; }
                }
                
                public const int DFieldNumber = 11;
                private bool hasD;
                /// <summary>
                /// Field 11, tag 88; d_ defaults to 1001, and ClearD restores the same number, so
                /// the initializer and ClearD must change together.
                /// </summary>
                private int d_ = 1001;
                public bool HasD {
                  get { return hasD; }
                }
                public int D {
                  get { return d_; }
                }
                #region Nested types
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                public new sealed partial class Builder : pb::GeneratedBuilderLite<frame_rate_type, Builder> {
                  /// <summary>
                  /// True while result is a shared message that must not be written: the default, a
                  /// prototype passed in, or a message already returned by BuildPartial.
                  /// PrepareBuilder swaps in a private copy and clears the flag before the first
                  /// write.
                  /// </summary>
                  private bool resultIsReadOnly;
                  /// <summary>
                  /// The message under construction; once PrepareBuilder has made it private,
                  /// setters and the parse loop write its fields directly.
                  /// </summary>
                  private frame_rate_type result;

                  protected override Builder ThisBuilder {
                    get { return this; }
                  }

                  /// <summary>
                  /// Starts from the shared default without copying; nothing is allocated until a
                  /// setter or merge runs.
                  /// </summary>
                  public Builder() {
                    result = DefaultInstance;
                    resultIsReadOnly = true;
                  }
                  /// <summary>
                  /// Used by CreateBuilder(prototype) and Clone. It shares cloneFrom read-only, so
                  /// later setters work on a copy and the prototype keeps its values.
                  /// </summary>
                  internal Builder(frame_rate_type cloneFrom) {
                    result = cloneFrom;
                    resultIsReadOnly = true;
                  }

                  /// <summary>
                  /// Copy-on-write step that every mutating member calls first. resultIsReadOnly is
                  /// cleared before MergeFrom(original) runs, because MergeFrom calls
                  /// PrepareBuilder and so do the setters it uses. With the flag still set, each
                  /// nested call would allocate another message and recurse without end.
                  /// </summary>
                  private frame_rate_type PrepareBuilder() {
                    if (resultIsReadOnly) {
                      frame_rate_type original = result;
                      result = new frame_rate_type();
                      resultIsReadOnly = false;
                      // Copies only the fields flagged on the original, so the copy keeps the same
                      // has-flags and unflagged fields keep their initializer values.
                      MergeFrom(original);
                    }
                    return result;
                  }
                  
                  /// <summary>
                  /// Delegates to the message, which has no fields that must be present and always
                  /// reports true.
                  /// </summary>
                  public override bool IsInitialized {
                    get { return result.IsInitialized; }
                  }
                  
                  /// <summary>
                  /// Reading MessageBeingBuilt forces the private copy, so anything written through
                  /// it lands in this builder's own message and not in a shared instance.
                  /// </summary>
                  protected override frame_rate_type MessageBeingBuilt {
                    get { return PrepareBuilder(); }
                  }
                  
                  /// <summary>
                  /// Drops any private copy and points back at the read-only default without
                  /// allocating; a message built earlier is unaffected because this builder no
                  /// longer references it.
                  /// </summary>
                  public override Builder Clear() {
                    result = DefaultInstance;
                    resultIsReadOnly = true;
                    return this;
                  }
                  
                  /// <summary>
                  /// A read-only result can be shared by both builders because neither writes to it
                  /// without copying first. A writable one is copied field by field, so the two
                  /// builders never share a message that can still change.
                  /// </summary>
                  public override Builder Clone() {
                    if (resultIsReadOnly) {
                      return new Builder(result);
                    } else {
                      return new Builder().MergeFrom(result);
                    }
                  }
                  
                  
                  public override frame_rate_type DefaultInstanceForType {
                    get { return global::FrameWork.Data.HardwareCodecs.stream_out.Types.h264.Types.settings.Types.frame_rate_type.DefaultInstance; }
                  }
                  
                  /// <summary>
                  /// Hands out result and marks it read-only, so a further setter on this builder
                  /// copies first and the returned message keeps its values. Calling it twice with
                  /// no change in between returns the same object both times.
                  /// </summary>
                  public override frame_rate_type BuildPartial() {
                    if (resultIsReadOnly) {
                      return result;
                    }
                    resultIsReadOnly = true;
                    // MakeReadOnly returns the object unchanged; what keeps the built message
                    // fixed is resultIsReadOnly being set on the line above.
                    return result.MakeReadOnly();
                  }
                  
                  /// <summary>
                  /// A message of the same type gets the field-by-field merge below; any other
                  /// message type is handed to the base class.
                  /// </summary>
                  public override Builder MergeFrom(pb::IMessageLite other) {
                    if (other is frame_rate_type) {
                      return MergeFrom((frame_rate_type) other);
                    } else {
                      base.MergeFrom(other);
                      return this;
                    }
                  }
                  
                  /// <summary>
                  /// Fields flagged in other overwrite ours, and fields not flagged in other leave
                  /// ours alone. Example: the builder holds N 30000 and D 1001 and other flags only
                  /// N 25, so the result is N 25 and D 1001. The default instance has nothing
                  /// flagged, so it returns before PrepareBuilder and costs no copy.
                  /// </summary>
                  public override Builder MergeFrom(frame_rate_type other) {
                    if (other == global::FrameWork.Data.HardwareCodecs.stream_out.Types.h264.Types.settings.Types.frame_rate_type.DefaultInstance) return this;
                    PrepareBuilder();
                    if (other.HasN) {
                      N = other.N;
                    }
                    if (other.HasD) {
                      D = other.D;
                    }
                    return this;
                  }
                  
                  /// <summary>
                  /// Passes the empty extension registry; only the fields listed in the switch
                  /// below are read into the message.
                  /// </summary>
                  public override Builder MergeFrom(pb::ICodedInputStream input) {
                    return MergeFrom(input, pb::ExtensionRegistry.Empty);
                  }
                  
                  /// <summary>
                  /// Reads tag after tag until ReadTag returns false at the end of input. A known
                  /// tag sets the matching field and its has-flag, and a later occurrence of the
                  /// same field overwrites an earlier one. Unknown tags go to ParseUnknownField,
                  /// and an end-group tag returns at once, which ends a message encoded as a group.
                  /// </summary>
                  public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
                    PrepareBuilder();
                    uint tag;
                    string field_name;
                    while (input.ReadTag(out tag, out field_name)) {
                      // Readers that name fields instead of numbering them report tag 0 with the
                      // name. The name is looked up in the sorted array and swapped for its tag,
                      // so "n" is found at index 1 and becomes 80.
                      if(tag == 0 && field_name != null) {
                        int field_ordinal = global::System.Array.BinarySearch(_frameRateTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
                        if(field_ordinal >= 0)
                          tag = _frameRateTypeFieldTags[field_ordinal];
                        else {
                          // A name missing from the array is skipped as an unknown field; continue
                          // bypasses the switch, where tag 0 would throw.
                          ParseUnknownField(input, extensionRegistry, tag, field_name);
                          continue;
                        }
                      }
                      switch (tag) {
                        // A tag of 0 from a binary stream is not valid, so parsing stops with
                        // InvalidProtocolBufferException.
                        case 0: {
                          throw pb::InvalidProtocolBufferException.InvalidTag();
                        }
                        default: {
                          // An end-group tag marks the close of an enclosing group, so the merge
                          // stops and returns without reading further.
                          if (pb::WireFormat.IsEndGroupTag(tag)) {
                            return this;
                          }
                          ParseUnknownField(input, extensionRegistry, tag, field_name);
                          break;
                        }
                        case 80: {
                          // ReadInt32 fills n_ through ref, and its return value becomes hasN, so
                          // N is flagged only when a value was actually read.
                          result.hasN = input.ReadInt32(ref result.n_);
                          break;
                        }
                        case 88: {
                          result.hasD = input.ReadInt32(ref result.d_);
                          break;
                        }
                      }
                    }
                    
                    return this;
                  }
                  
                  
                  /// <summary>
                  /// Reads the flag of the message being built without forcing a copy.
                  /// </summary>
                  public bool HasN {
                    get { return result.hasN; }
                  }
                  /// <summary>
                  /// Assigning through the property goes via SetN, so the field is flagged and the
                  /// shared message is copied first when needed.
                  /// </summary>
                  public int N {
                    get { return result.N; }
                    set { SetN(value); }
                  }
                  /// <summary>
                  /// Any int is accepted, including 0 and negatives. The has-flag is set even when
                  /// the value equals the 60000 default, so N will be written out and will count in
                  /// Equals.
                  /// </summary>
                  public Builder SetN(int value) {
                    PrepareBuilder();
                    result.hasN = true;
                    result.n_ = value;
                    return this;
                  }
                  /// <summary>
                  /// Resets n_ to the 60000 initializer and drops the flag, so WriteTo omits N and
                  /// Equals treats it as unset.
                  /// </summary>
                  public Builder ClearN() {
                    PrepareBuilder();
                    result.hasN = false;
                    result.n_ = 60000;
                    return this;
                  }
                  
                  public bool HasD {
                    get { return result.hasD; }
                  }
                  public int D {
                    get { return result.D; }
                    set { SetD(value); }
                  }
                  /// <summary>
                  /// Works like SetN: setting D to 1001 still marks it present, which makes the
                  /// message unequal to one where D was never set.
                  /// </summary>
                  public Builder SetD(int value) {
                    PrepareBuilder();
                    result.hasD = true;
                    result.d_ = value;
                    return this;
                  }
                  /// <summary>
                  /// Restores 1001 and clears the flag; like ClearN, it copies a shared message
                  /// first.
                  /// </summary>
                  public Builder ClearD() {
                    PrepareBuilder();
                    result.hasD = false;
                    result.d_ = 1001;
                    return this;
                  }
                }
                #endregion
                
                /// <summary>
                /// Returns true unconditionally: neither N nor D has to be present, so even an
                /// empty message counts as complete.
                /// </summary>
                public override bool IsInitialized {
                  get {
                    return true;
                  }
                }
                
                /// <summary>
                /// Writes N and then D, each only when flagged, in field-number order. Reading
                /// SerializedSize first fills memoizedSerializedSize before any byte goes out. With
                /// only N 60000 flagged, the output is tag byte 80 followed by a three-byte varint.
                /// </summary>
                public override void WriteTo(pb::ICodedOutputStream output) {
                  int size = SerializedSize;
                  string[] field_names = _frameRateTypeFieldNames;
                  if (hasN) {
                    output.WriteInt32(10, field_names[1], N);
                  }
                  if (hasD) {
                    output.WriteInt32(11, field_names[0], D);
                  }
                }
                
                /// <summary>
                /// Adds up the bytes of each flagged field and caches the total. With both flagged
                /// at 60000 and 1001: tag 80 takes one byte and 60000 takes three varint bytes (it
                /// lies between 2^14 and 2^21), giving 4. Tag 88 takes one byte and 1001 takes two,
                /// giving 3, for a total of 7.
                /// </summary>
                public override int SerializedSize {
                  get {
                    int size = memoizedSerializedSize;
                    if (size != -1) return size;
                    
                    size = 0;
                    if (hasN) {
                      size += pb::CodedOutputStream.ComputeInt32Size(10, N);
                    }
                    if (hasD) {
                      size += pb::CodedOutputStream.ComputeInt32Size(11, D);
                    }
                    memoizedSerializedSize = size;
                    return size;
                  }
                }
                
                /// <summary>
                /// XORs the type's hash with the hash of each flagged field. Unflagged fields add
                /// nothing, in line with Equals, which also ignores their values.
                /// </summary>
                public override int GetHashCode() {
                  int hash = GetType().GetHashCode();
                  if (hasN) hash ^= n_.GetHashCode();
                  if (hasD) hash ^= d_.GetHashCode();
                  return hash;
                }
                
                /// <summary>
                /// Two messages are equal only if the same fields are flagged and the flagged
                /// fields hold equal values. A message with D explicitly set to 1001 therefore
                /// differs from the default, although both report D as 1001. Null or an object of
                /// another type gives false.
                /// </summary>
                public override bool Equals(object obj) {
                  frame_rate_type other = obj as frame_rate_type;
                  if (other == null) return false;
                  if (hasN != other.hasN || (hasN && !n_.Equals(other.n_))) return false;
                  if (hasD != other.hasD || (hasD && !d_.Equals(other.d_))) return false;
                  return true;
                }
                
                /// <summary>
                /// Passes each field together with its has-flag to PrintField, n first and d
                /// second.
                /// </summary>
                public override void PrintTo(global::System.IO.TextWriter writer) {
                  PrintField("n", hasN, n_, writer);
                  PrintField("d", hasD, d_, writer);
                }
                #region MergeFrom and Parsing Methods
                /// <summary>
                /// Each overload creates a fresh builder, merges the input and finishes with
                /// BuildParsed. Because IsInitialized is always true, a result missing some or all
                /// fields is still returned, and the missing fields read as their defaults.
                /// </summary>
                public static frame_rate_type ParseFrom(pb::ByteString data) {
                  return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
                }
                public static frame_rate_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
                  return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
                }
                public static frame_rate_type ParseFrom(byte[] data) {
                  return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
                }
                public static frame_rate_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
                  return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
                }
                public static frame_rate_type ParseFrom(global::System.IO.Stream input) {
                  return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
                }
                public static frame_rate_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
                  return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
                }
                /// <summary>
                /// Expects a varint byte-length prefix in front of the message and reads only that
                /// many bytes, so several messages can follow one another in one stream.
                /// </summary>
                public static frame_rate_type ParseDelimitedFrom(global::System.IO.Stream input) {
                  return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
                }
                public static frame_rate_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
                  return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
                }
                public static frame_rate_type ParseFrom(pb::ICodedInputStream input) {
                  return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
                }
                public static frame_rate_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
                  return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
                }
                /// <summary>
                /// Returns this unchanged and freezes no field; a built message stays fixed because
                /// the builders stop writing to a result once resultIsReadOnly is set.
                /// </summary>
                private frame_rate_type MakeReadOnly() {
                  return this;
                }
                
                /// <summary>
                /// A fresh builder that starts at the shared default.
                /// </summary>
                public static Builder CreateBuilder() { return new Builder(); }
                /// <summary>
                /// Starts a builder that shares this message read-only; its first change makes a
                /// copy, leaving this message as it was.
                /// </summary>
                public override Builder ToBuilder() { return CreateBuilder(this); }
                public override Builder CreateBuilderForType() { return new Builder(); }
                public static Builder CreateBuilder(frame_rate_type prototype) {
                  return new Builder(prototype);
                }
                
                #endregion
                
                /// <summary>
                /// Reading HardwareCodecs.Descriptor makes that class finish its static
                /// initialisation before any member of this type is used; the result of the
                /// comparison is discarded.
                /// </summary>
                static frame_rate_type() {
                  object.ReferenceEquals(global::FrameWork.Data.HardwareCodecs.HardwareCodecs.Descriptor, null);
                }
              }
              
            }
            #endregion
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public new sealed partial class Builder : pb::GeneratedBuilderLite<settings, Builder> {
              /// <summary>
              /// Set while result is shared and has to be copied before any write.
              /// </summary>
              private bool resultIsReadOnly;
              private settings result;

              protected override Builder ThisBuilder {
                get { return this; }
              }

              /// <summary>
              /// Points at the shared default settings; allocation waits until the first change.
              /// </summary>
              public Builder() {
                result = DefaultInstance;
                resultIsReadOnly = true;
              }
              /// <summary>
              /// Shares cloneFrom until the first change, so ToBuilder on a built settings message
              /// leaves that message as it was.
              /// </summary>
              internal Builder(settings cloneFrom) {
                result = cloneFrom;
                resultIsReadOnly = true;
              }

              /// <summary>
              /// Copies a read-only result into a new settings before any write. The flag is
              /// cleared first because MergeFrom(original) goes through the setters, which call
              /// PrepareBuilder again. The copy's frame rate goes through MergeFrameRate, which
              /// finds nothing flagged yet and stores the original's frame_rate_type object itself,
              /// shared between the two.
              /// </summary>
              private settings PrepareBuilder() {
                if (resultIsReadOnly) {
                  settings original = result;
                  result = new settings();
                  resultIsReadOnly = false;
                  MergeFrom(original);
                }
                return result;
              }
              
              public override bool IsInitialized {
                get { return result.IsInitialized; }
              }
              
              protected override settings MessageBeingBuilt {
                get { return PrepareBuilder(); }
              }
              
              /// <summary>
              /// Returns to the shared default: nothing is flagged and every getter again reads the
              /// initializer values, 1920, 1080 and so on.
              /// </summary>
              public override Builder Clear() {
                result = DefaultInstance;
                resultIsReadOnly = true;
                return this;
              }
              
              /// <summary>
              /// Shares a read-only result between the two builders; a writable one is copied so
              /// that later changes on either builder don't show up in the other.
              /// </summary>
              public override Builder Clone() {
                if (resultIsReadOnly) {
                  return new Builder(result);
                } else {
                  return new Builder().MergeFrom(result);
                }
              }
              
              
              public override settings DefaultInstanceForType {
                get { return global::FrameWork.Data.HardwareCodecs.stream_out.Types.h264.Types.settings.DefaultInstance; }
              }
              
              /// <summary>
              /// Freezes and returns result; further changes on this builder go to a fresh copy,
              /// leaving the returned settings as they were.
              /// </summary>
              public override settings BuildPartial() {
                if (resultIsReadOnly) {
                  return result;
                }
                resultIsReadOnly = true;
                return result.MakeReadOnly();
              }
              
              /// <summary>
              /// A settings message gets the field-by-field merge; any other message type goes to
              /// the base class.
              /// </summary>
              public override Builder MergeFrom(pb::IMessageLite other) {
                if (other is settings) {
                  return MergeFrom((settings) other);
                } else {
                  base.MergeFrom(other);
                  return this;
                }
              }
              
              /// <summary>
              /// Scalar fields flagged in other overwrite ours, while frame_rate is merged one
              /// level deeper through MergeFrameRate. Example: ours has xres 1280 and a frame rate
              /// of N 30000, D 1001; other flags xres 1920 and a frame rate with only D 1000. The
              /// result has xres 1920 and frame rate N 30000, D 1000.
              /// </summary>
              public override Builder MergeFrom(settings other) {
                if (other == global::FrameWork.Data.HardwareCodecs.stream_out.Types.h264.Types.settings.DefaultInstance) return this;
                PrepareBuilder();
                if (other.HasXres) {
                  Xres = other.Xres;
                }
                if (other.HasYres) {
                  Yres = other.Yres;
                }
                if (other.HasFrameRate) {
                  MergeFrameRate(other.FrameRate);
                }
                if (other.HasProgressive) {
                  Progressive = other.Progressive;
                }
                if (other.HasAspectRatio) {
                  AspectRatio = other.AspectRatio;
                }
                if (other.HasCodecProfile) {
                  CodecProfile = other.CodecProfile;
                }
                if (other.HasAvgBitrate) {
                  AvgBitrate = other.AvgBitrate;
                }
                if (other.HasMaxBitrate) {
                  MaxBitrate = other.MaxBitrate;
                }
                return this;
              }
              
              public override Builder MergeFrom(pb::ICodedInputStream input) {
                return MergeFrom(input, pb::ExtensionRegistry.Empty);
              }
              
              /// <summary>
              /// Reads the settings wire form field by field. Each case matches a tag from the
              /// table above, reads the value straight into result and sets the has-flag from the
              /// read. Tags not listed are skipped through ParseUnknownField instead of stopping
              /// the parse.
              /// </summary>
              public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
                PrepareBuilder();
                uint tag;
                string field_name;
                while (input.ReadTag(out tag, out field_name)) {
                  // A by-name reader reports tag 0 with the field name, which is looked up in the
                  // sorted name array; "frame_rate" sits at index 3, so it becomes tag 162.
                  if(tag == 0 && field_name != null) {
                    int field_ordinal = global::System.Array.BinarySearch(_settingsFieldNames, field_name, global::System.StringComparer.Ordinal);
                    if(field_ordinal >= 0)
                      tag = _settingsFieldTags[field_ordinal];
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
                    // xres, field 10 as a varint; if the field appears again, the later value
                    // overwrites the earlier one.
                    case 80: {
                      result.hasXres = input.ReadInt32(ref result.xres_);
                      break;
                    }
                    case 88: {
                      result.hasYres = input.ReadInt32(ref result.yres_);
                      break;
                    }
                    // frame_rate arrives as a length-delimited nested message. An existing frame
                    // rate is copied into the sub-builder first, so repeated occurrences merge
                    // instead of replacing: a first chunk with N 24000 and a second with only D
                    // 1000 give N 24000, D 1000. The final assignment goes through SetFrameRate,
                    // which flags the field.
                    case 162: {
                      global::FrameWork.Data.HardwareCodecs.stream_out.Types.h264.Types.settings.Types.frame_rate_type.Builder subBuilder = global::FrameWork.Data.HardwareCodecs.stream_out.Types.h264.Types.settings.Types.frame_rate_type.CreateBuilder();
                      if (result.hasFrameRate) {
                        subBuilder.MergeFrom(FrameRate);
                      }
                      input.ReadMessage(subBuilder, extensionRegistry);
                      FrameRate = subBuilder.BuildPartial();
                      break;
                    }
                    // progressive is field 25 as a varint: 25*8 = 200.
                    case 200: {
                      result.hasProgressive = input.ReadBool(ref result.progressive_);
                      break;
                    }
                    // aspect_ratio is field 30 read as a four-byte float: 30*8+5 = 245.
                    case 245: {
                      result.hasAspectRatio = input.ReadFloat(ref result.aspectRatio_);
                      break;
                    }
                    // codec_profile is field 35 as a varint: 35*8 = 280. hasCodecProfile is set
                    // only when ReadEnum returns true; otherwise the number comes back through
                    // unknown, and this code does nothing more with it.
                    case 280: {
                      object unknown;
                      if(input.ReadEnum(ref result.codecProfile_, out unknown)) {
                        result.hasCodecProfile = true;
                      } else if(unknown is int) {
                      }
                      break;
                    }
                    // avg_bitrate is field 40 as a varint: 40*8 = 320.
                    case 320: {
                      result.hasAvgBitrate = input.ReadInt32(ref result.avgBitrate_);
                      break;
                    }
                    // max_bitrate is field 45 as a varint: 45*8 = 360.
                    case 360: {
                      result.hasMaxBitrate = input.ReadInt32(ref result.maxBitrate_);
                      break;
                    }
                  }
                }
                
                return this;
              }
              
              
              /// <summary>
              /// Reads the flag from the message being built without forcing a copy.
              /// </summary>
              public bool HasXres {
                get { return result.hasXres; }
              }
              public int Xres {
                get { return result.Xres; }
                set { SetXres(value); }
              }
              /// <summary>
              /// Accepts any int, including 0 and negatives, since nothing here checks the range.
              /// The field is flagged even when the value is the 1920 default, so it is then
              /// written out and counted by Equals.
              /// </summary>
              public Builder SetXres(int value) {
                PrepareBuilder();
                result.hasXres = true;
                result.xres_ = value;
                return this;
              }
              /// <summary>
              /// Writes back 1920, the same value as xres_'s initializer. If one of them changes,
              /// the other must change too, or a cleared builder would report a different Xres than
              /// a brand-new message.
              /// </summary>
              public Builder ClearXres() {
                PrepareBuilder();
                result.hasXres = false;
                result.xres_ = 1920;
                return this;
              }
              
              public bool HasYres {
                get { return result.hasYres; }
              }
              public int Yres {
                get { return result.Yres; }
                set { SetYres(value); }
              }
              /// <summary>
              /// Like SetXres: any int is stored and the field is flagged, even for the 1080
              /// default.
              /// </summary>
              public Builder SetYres(int value) {
                PrepareBuilder();
                result.hasYres = true;
                result.yres_ = value;
                return this;
              }
              /// <summary>
              /// Writes back 1080 to match yres_'s initializer and clears the flag.
              /// </summary>
              public Builder ClearYres() {
                PrepareBuilder();
                result.hasYres = false;
                result.yres_ = 1080;
                return this;
              }
              
              public bool HasFrameRate {
                get { return result.hasFrameRate; }
              }
              /// <summary>
              /// Never returns null: it reads through result.FrameRate, which substitutes the
              /// default frame rate when none is stored.
              /// </summary>
              public stream_out.Types.h264.Types.settings.Types.frame_rate_type FrameRate {
                get { return result.FrameRate; }
                set { SetFrameRate(value); }
              }
              /// <summary>
              /// Throws on null through ThrowIfNull before PrepareBuilder, so a rejected call
              /// leaves the builder untouched. The given message is stored by reference, not
              /// merged.
              /// </summary>
              public Builder SetFrameRate(stream_out.Types.h264.Types.settings.Types.frame_rate_type value) {
                pb::ThrowHelper.ThrowIfNull(value, "value");
                PrepareBuilder();
                result.hasFrameRate = true;
                result.frameRate_ = value;
                return this;
              }
              /// <summary>
              /// Stores the message returned by builderForValue.Build() at the time of the call; a
              /// null builder throws before anything changes.
              /// </summary>
              public Builder SetFrameRate(stream_out.Types.h264.Types.settings.Types.frame_rate_type.Builder builderForValue) {
                pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                PrepareBuilder();
                result.hasFrameRate = true;
                result.frameRate_ = builderForValue.Build();
                return this;
              }
              /// <summary>
              /// When a frame rate other than the default instance is already flagged, a builder
              /// over it takes value's flagged fields on top, and the built copy replaces it;
              /// otherwise value is stored directly. Example: stored N 30000 and D 1001, value
              /// flags only N 25, result N 25 and D 1001. A stored default instance is replaced,
              /// which gives the same field values a merge would.
              /// </summary>
              public Builder MergeFrameRate(stream_out.Types.h264.Types.settings.Types.frame_rate_type value) {
                pb::ThrowHelper.ThrowIfNull(value, "value");
                PrepareBuilder();
                if (result.hasFrameRate &&
                    result.frameRate_ != global::FrameWork.Data.HardwareCodecs.stream_out.Types.h264.Types.settings.Types.frame_rate_type.DefaultInstance) {
                  result.frameRate_ = global::FrameWork.Data.HardwareCodecs.stream_out.Types.h264.Types.settings.Types.frame_rate_type.CreateBuilder(result.frameRate_).MergeFrom(value).BuildPartial();
                } else {
                  result.frameRate_ = value;
                }
                result.hasFrameRate = true;
                return this;
              }
              /// <summary>
              /// Stores null; the getter then substitutes the default instance. GetHashCode and
              /// Equals never read frameRate_ while hasFrameRate is false.
              /// </summary>
              public Builder ClearFrameRate() {
                PrepareBuilder();
                result.hasFrameRate = false;
                result.frameRate_ = null;
                return this;
              }
              
              public bool HasProgressive {
                get { return result.hasProgressive; }
              }
              public bool Progressive {
                get { return result.Progressive; }
                set { SetProgressive(value); }
              }
              /// <summary>
              /// Flags progressive even when the value is the true default.
              /// </summary>
              public Builder SetProgressive(bool value) {
                PrepareBuilder();
                result.hasProgressive = true;
                result.progressive_ = value;
                return this;
              }
              /// <summary>
              /// Restores true, not false, matching progressive_'s initializer.
              /// </summary>
              public Builder ClearProgressive() {
                PrepareBuilder();
                result.hasProgressive = false;
                result.progressive_ = true;
                return this;
              }
              
              public bool HasAspectRatio {
                get { return result.hasAspectRatio; }
              }
              public float AspectRatio {
                get { return result.AspectRatio; }
                set { SetAspectRatio(value); }
              }
              /// <summary>
              /// Any float is stored as given, including 0, negatives and NaN; nothing here relates
              /// it to xres and yres.
              /// </summary>
              public Builder SetAspectRatio(float value) {
                PrepareBuilder();
                result.hasAspectRatio = true;
                result.aspectRatio_ = value;
                return this;
              }
              /// <summary>
              /// 0F matches aspectRatio_, which has no initializer and so starts at 0.
              /// </summary>
              public Builder ClearAspectRatio() {
                PrepareBuilder();
                result.hasAspectRatio = false;
                result.aspectRatio_ = 0F;
                return this;
              }
              
              public bool HasCodecProfile {
                get { return result.hasCodecProfile; }
              }
              public stream_out.Types.h264.Types.settings.Types.e_codec_profile CodecProfile {
                get { return result.CodecProfile; }
                set { SetCodecProfile(value); }
              }
              /// <summary>
              /// Any e_codec_profile value is accepted, including a number cast to the enum type
              /// that has no name; WriteEnum then writes that number as it is.
              /// </summary>
              public Builder SetCodecProfile(stream_out.Types.h264.Types.settings.Types.e_codec_profile value) {
                PrepareBuilder();
                result.hasCodecProfile = true;
                result.codecProfile_ = value;
                return this;
              }
              /// <summary>
              /// Goes back to codec_profile_h264_high (120), the same value as codecProfile_'s
              /// initializer.
              /// </summary>
              public Builder ClearCodecProfile() {
                PrepareBuilder();
                result.hasCodecProfile = false;
                result.codecProfile_ = stream_out.Types.h264.Types.settings.Types.e_codec_profile.codec_profile_h264_high;
                return this;
              }
              
              public bool HasAvgBitrate {
                get { return result.hasAvgBitrate; }
              }
              public int AvgBitrate {
                get { return result.AvgBitrate; }
                set { SetAvgBitrate(value); }
              }
              /// <summary>
              /// Stores any int; the default 10000000 takes four varint bytes, because it lies
              /// between 2^21 and 2^28.
              /// </summary>
              public Builder SetAvgBitrate(int value) {
                PrepareBuilder();
                result.hasAvgBitrate = true;
                result.avgBitrate_ = value;
                return this;
              }
              /// <summary>
              /// Restores 10000000 to match avgBitrate_'s initializer and clears the flag.
              /// </summary>
              public Builder ClearAvgBitrate() {
                PrepareBuilder();
                result.hasAvgBitrate = false;
                result.avgBitrate_ = 10000000;
                return this;
              }
              
              public bool HasMaxBitrate {
                get { return result.hasMaxBitrate; }
              }
              public int MaxBitrate {
                get { return result.MaxBitrate; }
                set { SetMaxBitrate(value); }
              }
              /// <summary>
              /// Stores any int; nothing here compares it with AvgBitrate.
              /// </summary>
              public Builder SetMaxBitrate(int value) {
                PrepareBuilder();
                result.hasMaxBitrate = true;
                result.maxBitrate_ = value;
                return this;
              }
              /// <summary>
              /// Restores 15000000 to match maxBitrate_'s initializer and clears the flag.
              /// </summary>
              public Builder ClearMaxBitrate() {
                PrepareBuilder();
                result.hasMaxBitrate = false;
                result.maxBitrate_ = 15000000;
                return this;
              }
            }
            
            
            /// <summary>
            /// Field 10, tag 80; xres_ defaults to 1920, which is what Xres reads while hasXres is
            /// false.
            /// </summary>
            public const int XresFieldNumber = 10;
            private bool hasXres;
            private int xres_ = 1920;
            public bool HasXres {
              get { return hasXres; }
            }
            public int Xres {
              get { return xres_; }
            }
            
            /// <summary>
            /// Field 11, tag 88; yres_ defaults to 1080 when not flagged.
            /// </summary>
            public const int YresFieldNumber = 11;
            private bool hasYres;
            private int yres_ = 1080;
            public bool HasYres {
              get { return hasYres; }
            }
            public int Yres {
              get { return yres_; }
            }
            
            /// <summary>
            /// frameRate_ stays null until it is set or parsed, so HasFrameRate, not a null check
            /// on the getter, tells whether a frame rate is present.
            /// </summary>
            public const int FrameRateFieldNumber = 20;
            private bool hasFrameRate;
            private stream_out.Types.h264.Types.settings.Types.frame_rate_type frameRate_;
            public bool HasFrameRate {
              get { return hasFrameRate; }
            }
            public stream_out.Types.h264.Types.settings.Types.frame_rate_type FrameRate {
              // Substitutes the default frame rate (60000 and 1001) for null, so callers can read
              // N and D without checking HasFrameRate first.
              get { return frameRate_ ?? stream_out.Types.h264.Types.settings.Types.frame_rate_type.DefaultInstance; }
            }
            
            /// <summary>
            /// Field 25, tag 200; progressive_ defaults to true.
            /// </summary>
            public const int ProgressiveFieldNumber = 25;
            private bool hasProgressive;
            private bool progressive_ = true;
            public bool HasProgressive {
              get { return hasProgressive; }
            }
            public bool Progressive {
              get { return progressive_; }
            }
            
            /// <summary>
            /// Field 30, stored on the wire as a fixed 32-bit float with tag 245; it has no
            /// initializer, so it defaults to 0.
            /// </summary>
            public const int AspectRatioFieldNumber = 30;
            private bool hasAspectRatio;
            private float aspectRatio_;
            public bool HasAspectRatio {
              get { return hasAspectRatio; }
            }
            public float AspectRatio {
              get { return aspectRatio_; }
            }
            
            /// <summary>
            /// Field 35, tag 280; defaults to the high profile, 120.
            /// </summary>
            public const int CodecProfileFieldNumber = 35;
            private bool hasCodecProfile;
            private stream_out.Types.h264.Types.settings.Types.e_codec_profile codecProfile_ = stream_out.Types.h264.Types.settings.Types.e_codec_profile.codec_profile_h264_high;
            public bool HasCodecProfile {
              get { return hasCodecProfile; }
            }
            public stream_out.Types.h264.Types.settings.Types.e_codec_profile CodecProfile {
              get { return codecProfile_; }
            }
            
            /// <summary>
            /// Field 40, tag 320; defaults to 10000000.
            /// </summary>
            public const int AvgBitrateFieldNumber = 40;
            private bool hasAvgBitrate;
            private int avgBitrate_ = 10000000;
            public bool HasAvgBitrate {
              get { return hasAvgBitrate; }
            }
            public int AvgBitrate {
              get { return avgBitrate_; }
            }
            
            /// <summary>
            /// Field 45, tag 360; defaults to 15000000.
            /// </summary>
            public const int MaxBitrateFieldNumber = 45;
            private bool hasMaxBitrate;
            private int maxBitrate_ = 15000000;
            public bool HasMaxBitrate {
              get { return hasMaxBitrate; }
            }
            public int MaxBitrate {
              get { return maxBitrate_; }
            }
            
            /// <summary>
            /// No field has to be present, so this always returns true.
            /// </summary>
            public override bool IsInitialized {
              get {
                return true;
              }
            }
            
            /// <summary>
            /// Writes flagged fields in ascending field-number order: 10, 11, 20, 25, 30, 35, 40,
            /// 45. Each is paired with its name from the sorted array, and the indices used (6, 7,
            /// 3, 5, 0, 2, 1, 4) follow that array's order, not field order. Reading SerializedSize
            /// first fills the size cache before output starts.
            /// </summary>
            public override void WriteTo(pb::ICodedOutputStream output) {
              int size = SerializedSize;
              string[] field_names = _settingsFieldNames;
              if (hasXres) {
                output.WriteInt32(10, field_names[6], Xres);
              }
              if (hasYres) {
                output.WriteInt32(11, field_names[7], Yres);
              }
              if (hasFrameRate) {
                // Writes tag 162, a length prefix and then the nested frame rate. Both setters
                // refuse null, so a flagged frame rate always has a message behind it.
                output.WriteMessage(20, field_names[3], FrameRate);
              }
              if (hasProgressive) {
                output.WriteBool(25, field_names[5], Progressive);
              }
              if (hasAspectRatio) {
                output.WriteFloat(30, field_names[0], AspectRatio);
              }
              if (hasCodecProfile) {
                // The cast number is the value that goes into the varint; the enum value is passed
                // alongside it.
                output.WriteEnum(35, field_names[2], (int) CodecProfile, CodecProfile);
              }
              if (hasAvgBitrate) {
                output.WriteInt32(40, field_names[1], AvgBitrate);
              }
              if (hasMaxBitrate) {
                output.WriteInt32(45, field_names[4], MaxBitrate);
              }
            }
            
            /// <summary>
            /// Adds the bytes of every flagged field and caches the total. With every scalar
            /// flagged at its default and no frame rate: xres 3 (one tag byte plus two for 1920),
            /// yres 3, progressive 3 (tag 200 needs two bytes), aspect ratio 6 (two plus four),
            /// profile 3, average bitrate 6, maximum bitrate 6, for 30 in all. A default frame rate
            /// with both fields flagged adds 10 more: two tag bytes, one length byte and seven
            /// content bytes.
            /// </summary>
            public override int SerializedSize {
              get {
                int size = memoizedSerializedSize;
                if (size != -1) return size;
                
                size = 0;
                if (hasXres) {
                  size += pb::CodedOutputStream.ComputeInt32Size(10, Xres);
                }
                if (hasYres) {
                  size += pb::CodedOutputStream.ComputeInt32Size(11, Yres);
                }
                if (hasFrameRate) {
                  size += pb::CodedOutputStream.ComputeMessageSize(20, FrameRate);
                }
                if (hasProgressive) {
                  size += pb::CodedOutputStream.ComputeBoolSize(25, Progressive);
                }
                if (hasAspectRatio) {
                  size += pb::CodedOutputStream.ComputeFloatSize(30, AspectRatio);
                }
                if (hasCodecProfile) {
                  size += pb::CodedOutputStream.ComputeEnumSize(35, (int) CodecProfile);
                }
                if (hasAvgBitrate) {
                  size += pb::CodedOutputStream.ComputeInt32Size(40, AvgBitrate);
                }
                if (hasMaxBitrate) {
                  size += pb::CodedOutputStream.ComputeInt32Size(45, MaxBitrate);
                }
                memoizedSerializedSize = size;
                return size;
              }
            }
            
            /// <summary>
            /// frameRate_ is only dereferenced when hasFrameRate is set, and every path that sets
            /// that flag also stores a non-null message.
            /// </summary>
            public override int GetHashCode() {
              int hash = GetType().GetHashCode();
              if (hasXres) hash ^= xres_.GetHashCode();
              if (hasYres) hash ^= yres_.GetHashCode();
              if (hasFrameRate) hash ^= frameRate_.GetHashCode();
              if (hasProgressive) hash ^= progressive_.GetHashCode();
              if (hasAspectRatio) hash ^= aspectRatio_.GetHashCode();
              if (hasCodecProfile) hash ^= codecProfile_.GetHashCode();
              if (hasAvgBitrate) hash ^= avgBitrate_.GetHashCode();
              if (hasMaxBitrate) hash ^= maxBitrate_.GetHashCode();
              return hash;
            }
            
            /// <summary>
            /// Compares field by field, flags first, so two settings that both report Xres 1920
            /// differ if only one of them flagged it. frame_rate is compared with
            /// frame_rate_type.Equals, so it too depends on flags.
            /// </summary>
            public override bool Equals(object obj) {
              settings other = obj as settings;
              if (other == null) return false;
              if (hasXres != other.hasXres || (hasXres && !xres_.Equals(other.xres_))) return false;
              if (hasYres != other.hasYres || (hasYres && !yres_.Equals(other.yres_))) return false;
              if (hasFrameRate != other.hasFrameRate || (hasFrameRate && !frameRate_.Equals(other.frameRate_))) return false;
              if (hasProgressive != other.hasProgressive || (hasProgressive && !progressive_.Equals(other.progressive_))) return false;
              if (hasAspectRatio != other.hasAspectRatio || (hasAspectRatio && !aspectRatio_.Equals(other.aspectRatio_))) return false;
              if (hasCodecProfile != other.hasCodecProfile || (hasCodecProfile && !codecProfile_.Equals(other.codecProfile_))) return false;
              if (hasAvgBitrate != other.hasAvgBitrate || (hasAvgBitrate && !avgBitrate_.Equals(other.avgBitrate_))) return false;
              if (hasMaxBitrate != other.hasMaxBitrate || (hasMaxBitrate && !maxBitrate_.Equals(other.maxBitrate_))) return false;
              return true;
            }
            
            /// <summary>
            /// Prints in field-number order with snake_case names; PrintField receives each
            /// has-flag, so it can tell unset fields from set ones.
            /// </summary>
            public override void PrintTo(global::System.IO.TextWriter writer) {
              PrintField("xres", hasXres, xres_, writer);
              PrintField("yres", hasYres, yres_, writer);
              PrintField("frame_rate", hasFrameRate, frameRate_, writer);
              PrintField("progressive", hasProgressive, progressive_, writer);
              PrintField("aspect_ratio", hasAspectRatio, aspectRatio_, writer);
              PrintField("codec_profile", hasCodecProfile, codecProfile_, writer);
              PrintField("avg_bitrate", hasAvgBitrate, avgBitrate_, writer);
              PrintField("max_bitrate", hasMaxBitrate, maxBitrate_, writer);
            }
            #region MergeFrom and Parsing Methods
            /// <summary>
            /// Example: the three bytes 0x50 0x80 0x0F are tag 80 followed by the varint for 1920,
            /// so they parse to a settings with only xres flagged.
            /// </summary>
            public static settings ParseFrom(pb::ByteString data) {
              return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
            }
            public static settings ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
              return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
            }
            public static settings ParseFrom(byte[] data) {
              return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
            }
            public static settings ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
              return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
            }
            public static settings ParseFrom(global::System.IO.Stream input) {
              return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
            }
            public static settings ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
              return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
            }
            /// <summary>
            /// Reads a varint length first and then exactly that many bytes as one settings
            /// message.
            /// </summary>
            public static settings ParseDelimitedFrom(global::System.IO.Stream input) {
              return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
            }
            public static settings ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
              return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
            }
            public static settings ParseFrom(pb::ICodedInputStream input) {
              return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
            }
            public static settings ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
              return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
            }
            /// <summary>
            /// Returns this unchanged; a built settings stays fixed because builders copy before
            /// writing once resultIsReadOnly is set.
            /// </summary>
            private settings MakeReadOnly() {
              return this;
            }
            
            public static Builder CreateBuilder() { return new Builder(); }
            /// <summary>
            /// The new builder shares this message until its first change, so the copy is made only
            /// if something is modified.
            /// </summary>
            public override Builder ToBuilder() { return CreateBuilder(this); }
            public override Builder CreateBuilderForType() { return new Builder(); }
            public static Builder CreateBuilder(settings prototype) {
              return new Builder(prototype);
            }
            
            #endregion
            
            /// <summary>
            /// Forces HardwareCodecs' static initialisation before the first use of settings; the
            /// comparison result is discarded.
            /// </summary>
            static settings() {
              object.ReferenceEquals(global::FrameWork.Data.HardwareCodecs.HardwareCodecs.Descriptor, null);
            }
          }
          
        }
        #endregion
        
        /// <summary>
        /// h264 has no fields, so it is always complete.
        /// </summary>
        public override bool IsInitialized {
          get {
            return true;
          }
        }
        
        /// <summary>
        /// Writes nothing: h264 has no fields, so its encoded form is empty.
        /// </summary>
        public override void WriteTo(pb::ICodedOutputStream output) {
          int size = SerializedSize;
          string[] field_names = _h264FieldNames;
        }
        
        /// <summary>
        /// Always computes 0 and caches it.
        /// </summary>
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;
            
            size = 0;
            memoizedSerializedSize = size;
            return size;
          }
        }
        
        /// <summary>
        /// Only the type hash, so every h264 hashes alike, consistent with Equals treating all of
        /// them as equal.
        /// </summary>
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
          return hash;
        }
        
        /// <summary>
        /// Any h264 equals any other because there are no fields to compare; only null or an object
        /// of another type gives false.
        /// </summary>
        public override bool Equals(object obj) {
          h264 other = obj as h264;
          if (other == null) return false;
          return true;
        }
        
        public override void PrintTo(global::System.IO.TextWriter writer) {
        }
        #region MergeFrom and Parsing Methods
        /// <summary>
        /// Reads the whole input and skips every field through ParseUnknownField, returning a
        /// message with nothing set; input that is not well-formed can still throw.
        /// </summary>
        public static h264 ParseFrom(pb::ByteString data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static h264 ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static h264 ParseFrom(byte[] data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static h264 ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static h264 ParseFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static h264 ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        /// <summary>
        /// Reads a length prefix and then that many bytes, all of which are skipped as unknown
        /// fields.
        /// </summary>
        public static h264 ParseDelimitedFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
        }
        public static h264 ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
        }
        public static h264 ParseFrom(pb::ICodedInputStream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static h264 ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        /// <summary>
        /// Returns this unchanged.
        /// </summary>
        private h264 MakeReadOnly() {
          return this;
        }
        
        public static Builder CreateBuilder() { return new Builder(); }
        /// <summary>
        /// A builder sharing this message; since h264 has no fields, changing it only ever creates
        /// an empty copy.
        /// </summary>
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(h264 prototype) {
          return new Builder(prototype);
        }
        
        #endregion
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public new sealed partial class Builder : pb::GeneratedBuilderLite<h264, Builder> {
          /// <summary>
          /// Same copy-on-write flag as the other builders: true while result is shared.
          /// </summary>
          private bool resultIsReadOnly;
          private h264 result;

          protected override Builder ThisBuilder {
            get { return this; }
          }

          public Builder() {
            // Starts at the shared empty h264.
            result = DefaultInstance;
            resultIsReadOnly = true;
          }
          internal Builder(h264 cloneFrom) {
            result = cloneFrom;
            resultIsReadOnly = true;
          }

          /// <summary>
          /// Creates a new empty h264; MergeFrom(original) has nothing to copy, because h264 has no
          /// fields.
          /// </summary>
          private h264 PrepareBuilder() {
            if (resultIsReadOnly) {
              h264 original = result;
              result = new h264();
              resultIsReadOnly = false;
              MergeFrom(original);
            }
            return result;
          }
          
          public override bool IsInitialized {
            get { return result.IsInitialized; }
          }
          
          protected override h264 MessageBeingBuilt {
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
          /// Shares a read-only result or copies a writable one, as in the other builders.
          /// </summary>
          public override Builder Clone() {
            if (resultIsReadOnly) {
              return new Builder(result);
            } else {
              return new Builder().MergeFrom(result);
            }
          }
          
          public override h264 DefaultInstanceForType {
            get { return global::FrameWork.Data.HardwareCodecs.stream_out.Types.h264.DefaultInstance; }
          }
          
          /// <summary>
          /// Freezes and returns result; a second call with no change returns the same object.
          /// </summary>
          public override h264 BuildPartial() {
            if (resultIsReadOnly) {
              return result;
            }
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }
          
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is h264) {
              return MergeFrom((h264) other);
            } else {
              base.MergeFrom(other);
              return this;
            }
          }
          
          /// <summary>
          /// There are no fields to take from other; unless other is the default, the call only
          /// makes sure the builder owns a private message.
          /// </summary>
          public override Builder MergeFrom(h264 other) {
            if (other == global::FrameWork.Data.HardwareCodecs.stream_out.Types.h264.DefaultInstance) return this;
            PrepareBuilder();
            return this;
          }
          
          public override Builder MergeFrom(pb::ICodedInputStream input) {
            return MergeFrom(input, pb::ExtensionRegistry.Empty);
          }
          
          /// <summary>
          /// Every tag is unknown here: each one is skipped by ParseUnknownField, an end-group tag
          /// returns, and tag 0 throws.
          /// </summary>
          public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            PrepareBuilder();
            uint tag;
            string field_name;
            while (input.ReadTag(out tag, out field_name)) {
              if(tag == 0 && field_name != null) {
                // The name array is empty, so BinarySearch returns a negative index and every
                // named field is skipped.
                int field_ordinal = global::System.Array.BinarySearch(_h264FieldNames, field_name, global::System.StringComparer.Ordinal);
                if(field_ordinal >= 0)
                  tag = _h264FieldTags[field_ordinal];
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
              }
            }
            
            return this;
          }
        }
        /// <summary>
        /// Forces HardwareCodecs' static initialisation before h264 is first used.
        /// </summary>
        static h264() {
          object.ReferenceEquals(global::FrameWork.Data.HardwareCodecs.HardwareCodecs.Descriptor, null);
        }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed partial class aac : pb::GeneratedMessageLite<aac, aac.Builder> {
        /// <summary>
        /// Shared empty aac that new builders start from and that MergeFrom(aac) skips.
        /// </summary>
        private static readonly aac defaultInstance = new aac().MakeReadOnly();
        private static readonly string[] _aacFieldNames = new string[] {  };
        private static readonly uint[] _aacFieldTags = new uint[] {  };
        
        private int memoizedSerializedSize = -1;
        
        private aac() { }
        
        public static aac DefaultInstance {
          get { return defaultInstance; }
        }
        
        public override aac DefaultInstanceForType {
          get { return DefaultInstance; }
        }
        
        protected override aac ThisMessage {
          get { return this; }
        }
        #region Nested types
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static partial class Types {
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          public sealed partial class settings : pb::GeneratedMessageLite<settings, settings.Builder> {
            /// <summary>
            /// Read-only aac settings with nothing flagged: 48000, 2 channels, 256000 and
            /// e_codec_AAC_LC through the getters.
            /// </summary>
            private static readonly settings defaultInstance = new settings().MakeReadOnly();
            /// <summary>
            /// Sorted ordinally: bit_rate, codec_profile, no_channels, sample_rate. That is why
            /// WriteTo uses index 3 for sample_rate and 0 for bit_rate, and why a by-name lookup of
            /// "no_channels" lands on index 2.
            /// </summary>
            private static readonly string[] _settingsFieldNames = new string[] { "bit_rate", "codec_profile", "no_channels", "sample_rate" };
            /// <summary>
            /// Parallel tags, all varints: bit_rate field 120 gives 960, codec_profile field 130
            /// gives 1040, no_channels field 110 gives 880 and sample_rate field 100 gives 800.
            /// </summary>
            private static readonly uint[] _settingsFieldTags = new uint[] { 960, 1040, 880, 800 };
            
            private int memoizedSerializedSize = -1;
            
            private settings() { }
            
            public static settings DefaultInstance {
              get { return defaultInstance; }
            }
            
            public override settings DefaultInstanceForType {
              get { return DefaultInstance; }
            }
            
            protected override settings ThisMessage {
              get { return this; }
            }
            #region Nested types
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public static partial class Types {
              
              /// <summary>
              /// Values 0 to 4. Since 0 is also the implicit value of codecProfile_, an unset
              /// profile reads as e_codec_AAC_LC, and only HasCodecProfile tells it apart from one
              /// explicitly set to LC.
              /// </summary>
              public enum e_codec_profile {
                e_codec_AAC_LC = 0,
                e_codec_AAC_MAIN = 1,
                e_codec_AAC_SSR = 2,
                e_codec_AAC_HE = 3,
                e_codec_AAC_HE_v2 = 4,
              }
              
            }
            #endregion
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public new sealed partial class Builder : pb::GeneratedBuilderLite<settings, Builder> {
              /// <summary>
              /// True while result is shared and has to be copied before writing.
              /// </summary>
              private bool resultIsReadOnly;
              private settings result;

              protected override Builder ThisBuilder {
                get { return this; }
              }

              public Builder() {
                // Starts at the shared default aac settings without allocating.
                result = DefaultInstance;
                resultIsReadOnly = true;
              }
              internal Builder(settings cloneFrom) {
                // Shares the prototype until the first change, leaving it as it was.
                result = cloneFrom;
                resultIsReadOnly = true;
              }

              /// <summary>
              /// Copy-on-write: the flag is cleared before MergeFrom(original), which calls the
              /// setters and through them PrepareBuilder again; the copy keeps exactly the
              /// original's flagged fields.
              /// </summary>
              private settings PrepareBuilder() {
                if (resultIsReadOnly) {
                  settings original = result;
                  result = new settings();
                  resultIsReadOnly = false;
                  MergeFrom(original);
                }
                return result;
              }
              
              public override bool IsInitialized {
                get { return result.IsInitialized; }
              }
              
              protected override settings MessageBeingBuilt {
                get { return PrepareBuilder(); }
              }
              
              /// <summary>
              /// Returns to the shared default; nothing is flagged afterwards.
              /// </summary>
              public override Builder Clear() {
                result = DefaultInstance;
                resultIsReadOnly = true;
                return this;
              }
              
              /// <summary>
              /// Shares a read-only result; a writable one is copied so the two builders stay
              /// independent.
              /// </summary>
              public override Builder Clone() {
                if (resultIsReadOnly) {
                  return new Builder(result);
                } else {
                  return new Builder().MergeFrom(result);
                }
              }
              
              
              public override settings DefaultInstanceForType {
                get { return global::FrameWork.Data.HardwareCodecs.stream_out.Types.aac.Types.settings.DefaultInstance; }
              }
              
              /// <summary>
              /// Freezes and returns result; later changes on this builder go to a copy.
              /// </summary>
              public override settings BuildPartial() {
                if (resultIsReadOnly) {
                  return result;
                }
                resultIsReadOnly = true;
                return result.MakeReadOnly();
              }
              
              public override Builder MergeFrom(pb::IMessageLite other) {
                if (other is settings) {
                  return MergeFrom((settings) other);
                } else {
                  base.MergeFrom(other);
                  return this;
                }
              }
              
              /// <summary>
              /// Each field flagged in other overwrites ours and the rest stay. Example: ours has
              /// sample rate 44100 and other flags only 1 channel, so the result has 44100 with 1
              /// channel. Merging the default instance returns before any copy.
              /// </summary>
              public override Builder MergeFrom(settings other) {
                if (other == global::FrameWork.Data.HardwareCodecs.stream_out.Types.aac.Types.settings.DefaultInstance) return this;
                PrepareBuilder();
                if (other.HasSampleRate) {
                  SampleRate = other.SampleRate;
                }
                if (other.HasNoChannels) {
                  NoChannels = other.NoChannels;
                }
                if (other.HasBitRate) {
                  BitRate = other.BitRate;
                }
                if (other.HasCodecProfile) {
                  CodecProfile = other.CodecProfile;
                }
                return this;
              }
              
              public override Builder MergeFrom(pb::ICodedInputStream input) {
                return MergeFrom(input, pb::ExtensionRegistry.Empty);
              }

              /// <summary>
              /// Same loop as the other settings types, with cases for tags 800, 880, 960 and 1040;
              /// anything else is skipped or ends the read as described there.
              /// </summary>
              public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
                PrepareBuilder();
                uint tag;
                string field_name;
                while (input.ReadTag(out tag, out field_name)) {
                  if(tag == 0 && field_name != null) {
                    // A by-name reader gives tag 0 plus the name; "sample_rate" is found at index
                    // 3 and becomes 800.
                    int field_ordinal = global::System.Array.BinarySearch(_settingsFieldNames, field_name, global::System.StringComparer.Ordinal);
                    if(field_ordinal >= 0)
                      tag = _settingsFieldTags[field_ordinal];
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
                    // sample_rate, field 100: 100*8 = 800; ReadInt32's result becomes the
                    // has-flag.
                    case 800: {
                      result.hasSampleRate = input.ReadInt32(ref result.sampleRate_);
                      break;
                    }
                    // no_channels, field 110: 110*8 = 880.
                    case 880: {
                      result.hasNoChannels = input.ReadInt32(ref result.noChannels_);
                      break;
                    }
                    // bit_rate, field 120: 120*8 = 960.
                    case 960: {
                      result.hasBitRate = input.ReadInt32(ref result.bitRate_);
                      break;
                    }
                    // codec_profile, field 130: 130*8 = 1040. hasCodecProfile is set only when
                    // ReadEnum returns true; otherwise the number returned in unknown is not used
                    // here.
                    case 1040: {
                      object unknown;
                      if(input.ReadEnum(ref result.codecProfile_, out unknown)) {
                        result.hasCodecProfile = true;
                      }
                      break;
                    }
                  }
                }
                return this;
              }
              
              
              public bool HasSampleRate {
                get { return result.hasSampleRate; }
              }
              public int SampleRate {
                get { return result.SampleRate; }
                set { SetSampleRate(value); }
              }
              /// <summary>
              /// No range check: 0 and negative rates are stored as given, and the field is
              /// flagged.
              /// </summary>
              public Builder SetSampleRate(int value) {
                PrepareBuilder();
                result.hasSampleRate = true;
                result.sampleRate_ = value;
                return this;
              }
              /// <summary>
              /// Restores 48000, the same as sampleRate_'s initializer.
              /// </summary>
              public Builder ClearSampleRate() {
                PrepareBuilder();
                result.hasSampleRate = false;
                result.sampleRate_ = 48000;
                return this;
              }
              
              public bool HasNoChannels {
                get { return result.hasNoChannels; }
              }
              public int NoChannels {
                get { return result.NoChannels; }
                set { SetNoChannels(value); }
              }
              /// <summary>
              /// Any int is accepted as the channel count, 0 included.
              /// </summary>
              public Builder SetNoChannels(int value) {
                PrepareBuilder();
                result.hasNoChannels = true;
                result.noChannels_ = value;
                return this;
              }
              /// <summary>
              /// Restores 2 to match noChannels_'s initializer.
              /// </summary>
              public Builder ClearNoChannels() {
                PrepareBuilder();
                result.hasNoChannels = false;
                result.noChannels_ = 2;
                return this;
              }
              
              public bool HasBitRate {
                get { return result.hasBitRate; }
              }
              public int BitRate {
                get { return result.BitRate; }
                set { SetBitRate(value); }
              }
              /// <summary>
              /// Stores any int; the default 256000 takes three varint bytes.
              /// </summary>
              public Builder SetBitRate(int value) {
                PrepareBuilder();
                result.hasBitRate = true;
                result.bitRate_ = value;
                return this;
              }
              /// <summary>
              /// Restores 256000 to match bitRate_'s initializer.
              /// </summary>
              public Builder ClearBitRate() {
                PrepareBuilder();
                result.hasBitRate = false;
                result.bitRate_ = 256000;
                return this;
              }
              
              public bool HasCodecProfile {
                get { return result.hasCodecProfile; }
              }
              public stream_out.Types.aac.Types.settings.Types.e_codec_profile CodecProfile {
                get { return result.CodecProfile; }
                set { SetCodecProfile(value); }
              }
              /// <summary>
              /// Any e_codec_profile is accepted, including a cast number outside 0 to 4, which is
              /// then written as given.
              /// </summary>
              public Builder SetCodecProfile(stream_out.Types.aac.Types.settings.Types.e_codec_profile value) {
                PrepareBuilder();
                result.hasCodecProfile = true;
                result.codecProfile_ = value;
                return this;
              }
              /// <summary>
              /// Back to e_codec_AAC_LC, which is 0 and equals the field's implicit value.
              /// </summary>
              public Builder ClearCodecProfile() {
                PrepareBuilder();
                result.hasCodecProfile = false;
                result.codecProfile_ = stream_out.Types.aac.Types.settings.Types.e_codec_profile.e_codec_AAC_LC;
                return this;
              }
            }
            
            
            /// <summary>
            /// Field 100, tag 800; defaults to 48000.
            /// </summary>
            public const int SampleRateFieldNumber = 100;
            private bool hasSampleRate;
            private int sampleRate_ = 48000;
            public bool HasSampleRate {
              get { return hasSampleRate; }
            }
            public int SampleRate {
              get { return sampleRate_; }
            }
            
            /// <summary>
            /// Field 110, tag 880; defaults to 2.
            /// </summary>
            public const int NoChannelsFieldNumber = 110;
            private bool hasNoChannels;
            private int noChannels_ = 2;
            public bool HasNoChannels {
              get { return hasNoChannels; }
            }
            public int NoChannels {
              get { return noChannels_; }
            }
            
            /// <summary>
            /// Field 120, tag 960; defaults to 256000.
            /// </summary>
            public const int BitRateFieldNumber = 120;
            private bool hasBitRate;
            private int bitRate_ = 256000;
            public bool HasBitRate {
              get { return hasBitRate; }
            }
            public int BitRate {
              get { return bitRate_; }
            }
            
            /// <summary>
            /// Field 130, tag 1040; it has no initializer, so it starts at 0, e_codec_AAC_LC.
            /// </summary>
            public const int CodecProfileFieldNumber = 130;
            private bool hasCodecProfile;
            private stream_out.Types.aac.Types.settings.Types.e_codec_profile codecProfile_;
            public bool HasCodecProfile {
              get { return hasCodecProfile; }
            }
            public stream_out.Types.aac.Types.settings.Types.e_codec_profile CodecProfile {
              get { return codecProfile_; }
            }
            
            /// <summary>
            /// No field has to be present, so this always returns true.
            /// </summary>
            public override bool IsInitialized {
              get {
                return true;
              }
            }
            
            /// <summary>
            /// Writes in field order 100, 110, 120, 130 with name indices 3, 2, 0, 1 from the
            /// sorted array, only for flagged fields.
            /// </summary>
            public override void WriteTo(pb::ICodedOutputStream output) {
              int size = SerializedSize;
              string[] field_names = _settingsFieldNames;
              if (hasSampleRate) {
                output.WriteInt32(100, field_names[3], SampleRate);
              }
              if (hasNoChannels) {
                output.WriteInt32(110, field_names[2], NoChannels);
              }
              if (hasBitRate) {
                output.WriteInt32(120, field_names[0], BitRate);
              }
              if (hasCodecProfile) {
                output.WriteEnum(130, field_names[1], (int) CodecProfile, CodecProfile);
              }
            }
            
            /// <summary>
            /// With all four flagged at their defaults: sample rate 5 (two tag bytes plus three for
            /// 48000), channels 3, bit rate 5 (two plus three for 256000), profile 3 (two plus one
            /// for 0), for 16 in all.
            /// </summary>
            public override int SerializedSize {
              get {
                int size = memoizedSerializedSize;
                if (size != -1) return size;
                
                size = 0;
                if (hasSampleRate) {
                  size += pb::CodedOutputStream.ComputeInt32Size(100, SampleRate);
                }
                if (hasNoChannels) {
                  size += pb::CodedOutputStream.ComputeInt32Size(110, NoChannels);
                }
                if (hasBitRate) {
                  size += pb::CodedOutputStream.ComputeInt32Size(120, BitRate);
                }
                if (hasCodecProfile) {
                  size += pb::CodedOutputStream.ComputeEnumSize(130, (int) CodecProfile);
                }
                memoizedSerializedSize = size;
                return size;
              }
            }
            
            /// <summary>
            /// XOR of the type hash with each flagged field; unflagged fields add nothing.
            /// </summary>
            public override int GetHashCode() {
              int hash = GetType().GetHashCode();
              if (hasSampleRate) hash ^= sampleRate_.GetHashCode();
              if (hasNoChannels) hash ^= noChannels_.GetHashCode();
              if (hasBitRate) hash ^= bitRate_.GetHashCode();
              if (hasCodecProfile) hash ^= codecProfile_.GetHashCode();
              return hash;
            }
            
            /// <summary>
            /// Equal only when the same fields are flagged with equal values, so an explicit 2
            /// channels differs from channels left unset.
            /// </summary>
            public override bool Equals(object obj) {
              settings other = obj as settings;
              if (other == null) return false;
              if (hasSampleRate != other.hasSampleRate || (hasSampleRate && !sampleRate_.Equals(other.sampleRate_))) return false;
              if (hasNoChannels != other.hasNoChannels || (hasNoChannels && !noChannels_.Equals(other.noChannels_))) return false;
              if (hasBitRate != other.hasBitRate || (hasBitRate && !bitRate_.Equals(other.bitRate_))) return false;
              if (hasCodecProfile != other.hasCodecProfile || (hasCodecProfile && !codecProfile_.Equals(other.codecProfile_))) return false;
              return true;
            }
            
            /// <summary>
            /// Prints the four fields in field-number order with their has-flags.
            /// </summary>
            public override void PrintTo(global::System.IO.TextWriter writer) {
              PrintField("sample_rate", hasSampleRate, sampleRate_, writer);
              PrintField("no_channels", hasNoChannels, noChannels_, writer);
              PrintField("bit_rate", hasBitRate, bitRate_, writer);
              PrintField("codec_profile", hasCodecProfile, codecProfile_, writer);
            }
            #region MergeFrom and Parsing Methods
            /// <summary>
            /// Example: bytes 0xA0 0x06 0x80 0xF7 0x02 are tag 800 followed by the varint for
            /// 48000, so they parse to settings with only sample_rate flagged.
            /// </summary>
            public static settings ParseFrom(pb::ByteString data) {
              return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
            }
            public static settings ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
              return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
            }
            public static settings ParseFrom(byte[] data) {
              return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
            }
            public static settings ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
              return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
            }
            public static settings ParseFrom(global::System.IO.Stream input) {
              return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
            }
            public static settings ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
              return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
            }
            /// <summary>
            /// Reads a varint length first and then exactly that many bytes.
            /// </summary>
            public static settings ParseDelimitedFrom(global::System.IO.Stream input) {
              return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
            }
            public static settings ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
              return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
            }
            public static settings ParseFrom(pb::ICodedInputStream input) {
              return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
            }
            public static settings ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
              return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
            }
            /// <summary>
            /// Returns this unchanged; builders keep built messages fixed by copying before
            /// writing.
            /// </summary>
            private settings MakeReadOnly() {
              return this;
            }
            
            public static Builder CreateBuilder() { return new Builder(); }
            /// <summary>
            /// Shares this message until the new builder's first change.
            /// </summary>
            public override Builder ToBuilder() { return CreateBuilder(this); }
            public override Builder CreateBuilderForType() { return new Builder(); }
            public static Builder CreateBuilder(settings prototype) {
              return new Builder(prototype);
            }
            
            #endregion
            
            /// <summary>
            /// Forces HardwareCodecs' static initialisation before these settings are first used.
            /// </summary>
            static settings() {
              object.ReferenceEquals(global::FrameWork.Data.HardwareCodecs.HardwareCodecs.Descriptor, null);
            }
          }
          
        }
        #endregion
        
        /// <summary>
        /// aac has no fields, so it is always complete.
        /// </summary>
        public override bool IsInitialized {
          get {
            return true;
          }
        }
        
        /// <summary>
        /// Writes nothing, since aac has no fields.
        /// </summary>
        public override void WriteTo(pb::ICodedOutputStream output) {
          int size = SerializedSize;
          string[] field_names = _aacFieldNames;
        }
        
        /// <summary>
        /// Always 0, cached after the first call.
        /// </summary>
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;
            
            size = 0;
            memoizedSerializedSize = size;
            return size;
          }
        }
        
        /// <summary>
        /// Type hash only, so all aac instances hash alike.
        /// </summary>
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
          return hash;
        }
        
        /// <summary>
        /// Every aac equals every other; only null or another type gives false.
        /// </summary>
        public override bool Equals(object obj) {
          aac other = obj as aac;
          if (other == null) return false;
          return true;
        }
        
        public override void PrintTo(global::System.IO.TextWriter writer) {
        }
        #region MergeFrom and Parsing Methods
        /// <summary>
        /// Every field in the input is skipped as unknown, and the result has nothing set.
        /// </summary>
        public static aac ParseFrom(pb::ByteString data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static aac ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static aac ParseFrom(byte[] data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static aac ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static aac ParseFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static aac ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        /// <summary>
        /// Reads the length prefix and then skips that many bytes of fields.
        /// </summary>
        public static aac ParseDelimitedFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
        }
        public static aac ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
        }
        public static aac ParseFrom(pb::ICodedInputStream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static aac ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        private aac MakeReadOnly() {
          return this;
        }
        
        public static Builder CreateBuilder() { return new Builder(); }
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(aac prototype) {
          return new Builder(prototype);
        }
        
        #endregion
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public new sealed partial class Builder : pb::GeneratedBuilderLite<aac, Builder> {
          /// <summary>
          /// Copy-on-write flag for the aac builder.
          /// </summary>
          private bool resultIsReadOnly;
          private aac result;

          protected override Builder ThisBuilder {
            get { return this; }
          }

          public Builder() {
            result = DefaultInstance;
            resultIsReadOnly = true;
          }
          internal Builder(aac cloneFrom) {
            result = cloneFrom;
            resultIsReadOnly = true;
          }

          /// <summary>
          /// Makes an empty private aac; there is nothing to copy from the original.
          /// </summary>
          private aac PrepareBuilder() {
            if (resultIsReadOnly) {
              aac original = result;
              result = new aac();
              resultIsReadOnly = false;
              MergeFrom(original);
            }
            return result;
          }
          
          public override bool IsInitialized {
            get { return result.IsInitialized; }
          }
          
          protected override aac MessageBeingBuilt {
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
          /// Shares or copies the result depending on resultIsReadOnly.
          /// </summary>
          public override Builder Clone() {
            if (resultIsReadOnly) {
              return new Builder(result);
            } else {
              return new Builder().MergeFrom(result);
            }
          }
          
          public override aac DefaultInstanceForType {
            get { return global::FrameWork.Data.HardwareCodecs.stream_out.Types.aac.DefaultInstance; }
          }
          
          /// <summary>
          /// Freezes and returns result.
          /// </summary>
          public override aac BuildPartial() {
            if (resultIsReadOnly) {
              return result;
            }
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }
          
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is aac) {
              return MergeFrom((aac) other);
            } else {
              base.MergeFrom(other);
              return this;
            }
          }
          
          /// <summary>
          /// No fields to merge; apart from the default, which returns at once, this only forces a
          /// private copy.
          /// </summary>
          public override Builder MergeFrom(aac other) {
            if (other == global::FrameWork.Data.HardwareCodecs.stream_out.Types.aac.DefaultInstance) return this;
            PrepareBuilder();
            return this;
          }
          
          public override Builder MergeFrom(pb::ICodedInputStream input) {
            return MergeFrom(input, pb::ExtensionRegistry.Empty);
          }
          
          /// <summary>
          /// Every tag is unknown here and goes to ParseUnknownField; tag 0 throws and an end-group
          /// tag returns.
          /// </summary>
          public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            PrepareBuilder();
            uint tag;
            string field_name;
            while (input.ReadTag(out tag, out field_name)) {
              if(tag == 0 && field_name != null) {
                // The name array is empty, so every named field misses and is skipped.
                int field_ordinal = global::System.Array.BinarySearch(_aacFieldNames, field_name, global::System.StringComparer.Ordinal);
                if(field_ordinal >= 0)
                  tag = _aacFieldTags[field_ordinal];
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
              }
            }
            
            return this;
          }
        }
        /// <summary>
        /// Forces HardwareCodecs' static initialisation before aac is first used.
        /// </summary>
        static aac() {
          object.ReferenceEquals(global::FrameWork.Data.HardwareCodecs.HardwareCodecs.Descriptor, null);
        }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed partial class uyvy : pb::GeneratedMessageLite<uyvy, uyvy.Builder> {
        /// <summary>
        /// Shared empty uyvy used as the starting point of its builders.
        /// </summary>
        private static readonly uyvy defaultInstance = new uyvy().MakeReadOnly();
        private static readonly string[] _uyvyFieldNames = new string[] {  };
        private static readonly uint[] _uyvyFieldTags = new uint[] {  };
        
        private int memoizedSerializedSize = -1;
        
        private uyvy() { }
        
        public static uyvy DefaultInstance {
          get { return defaultInstance; }
        }
        
        public override uyvy DefaultInstanceForType {
          get { return DefaultInstance; }
        }
        
        protected override uyvy ThisMessage {
          get { return this; }
        }
        #region Nested types
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static partial class Types {
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          public sealed partial class settings : pb::GeneratedMessageLite<settings, settings.Builder> {
            /// <summary>
            /// Read-only uyvy settings with nothing flagged: 1920 by 1080, progressive true, aspect
            /// ratio 0, rotation 0 degrees and slice size 0 through the getters.
            /// </summary>
            private static readonly settings defaultInstance = new settings().MakeReadOnly();
            /// <summary>
            /// Sorted ordinally: aspect_ratio, progressive, rotation, slice_size_in_bytes, xres,
            /// yres, which fixes the indices WriteTo uses (4 for xres, 2 for rotation).
            /// </summary>
            private static readonly string[] _settingsFieldNames = new string[] { "aspect_ratio", "progressive", "rotation", "slice_size_in_bytes", "xres", "yres" };
            /// <summary>
            /// Parallel tags: aspect_ratio is field 40 as a fixed 32-bit float, 40*8+5 = 325;
            /// progressive is field 30, 240; rotation is field 50, 400; slice_size_in_bytes is
            /// field 130, 1040; xres 80 and yres 88. progressive and aspect_ratio use different
            /// field numbers here than in the h264 settings.
            /// </summary>
            private static readonly uint[] _settingsFieldTags = new uint[] { 325, 240, 400, 1040, 80, 88 };
            
            private int memoizedSerializedSize = -1;
            
            private settings() { }
            
            public static settings DefaultInstance {
              get { return defaultInstance; }
            }
            
            public override settings DefaultInstanceForType {
              get { return DefaultInstance; }
            }
            
            protected override settings ThisMessage {
              get { return this; }
            }
            #region Nested types
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public static partial class Types {
              
              /// <summary>
              /// Rotation in degrees, with the two flips given negative numbers. A negative enum
              /// number is written like a negative int32, as a ten-byte varint, so either flip
              /// takes 12 bytes with its two-byte tag. The implicit value 0 is rotation_0_degrees.
              /// </summary>
              public enum rotation_type {
                rotation_0_degrees = 0,
                rotation_90_degrees = 90,
                rotation_180_degrees = 180,
                rotation_270_degrees = 270,
                rotation_flip_horizontal = -180,
                rotation_flip_vertical = -90,
              }
              
            }
            #endregion
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public new sealed partial class Builder : pb::GeneratedBuilderLite<settings, Builder> {
              /// <summary>
              /// True while result is shared and has to be copied before a write.
              /// </summary>
              private bool resultIsReadOnly;
              private settings result;

              protected override Builder ThisBuilder {
                get { return this; }
              }

              public Builder() {
                // Starts at the shared default uyvy settings without allocating.
                result = DefaultInstance;
                resultIsReadOnly = true;
              }
              internal Builder(settings cloneFrom) {
                // Shares the prototype until the first change.
                result = cloneFrom;
                resultIsReadOnly = true;
              }

              /// <summary>
              /// Copy-on-write: the flag is cleared before MergeFrom(original), because the setters
              /// it calls go through PrepareBuilder again.
              /// </summary>
              private settings PrepareBuilder() {
                if (resultIsReadOnly) {
                  settings original = result;
                  result = new settings();
                  resultIsReadOnly = false;
                  MergeFrom(original);
                }
                return result;
              }
              
              public override bool IsInitialized {
                get { return result.IsInitialized; }
              }
              
              protected override settings MessageBeingBuilt {
                get { return PrepareBuilder(); }
              }
              
              /// <summary>
              /// Returns to the shared default; every getter reads its initializer again.
              /// </summary>
              public override Builder Clear() {
                result = DefaultInstance;
                resultIsReadOnly = true;
                return this;
              }
              
              /// <summary>
              /// Shares a read-only result or copies a writable one, so the two builders stay
              /// independent.
              /// </summary>
              public override Builder Clone() {
                if (resultIsReadOnly) {
                  return new Builder(result);
                } else {
                  return new Builder().MergeFrom(result);
                }
              }
              
              
              public override settings DefaultInstanceForType {
                get { return global::FrameWork.Data.HardwareCodecs.stream_out.Types.uyvy.Types.settings.DefaultInstance; }
              }
              
              /// <summary>
              /// Freezes and returns result; further changes go to a copy.
              /// </summary>
              public override settings BuildPartial() {
                if (resultIsReadOnly) {
                  return result;
                }
                resultIsReadOnly = true;
                return result.MakeReadOnly();
              }
              
              public override Builder MergeFrom(pb::IMessageLite other) {
                if (other is settings) {
                  return MergeFrom((settings) other);
                } else {
                  base.MergeFrom(other);
                  return this;
                }
              }
              
              /// <summary>
              /// Flagged fields of other overwrite ours and the rest stay. Example: ours flags
              /// rotation 90 and other flags only slice size 4096, so the result has rotation 90
              /// and slice size 4096.
              /// </summary>
              public override Builder MergeFrom(settings other) {
                if (other == global::FrameWork.Data.HardwareCodecs.stream_out.Types.uyvy.Types.settings.DefaultInstance) return this;
                PrepareBuilder();
                if (other.HasXres) {
                  Xres = other.Xres;
                }
                if (other.HasYres) {
                  Yres = other.Yres;
                }
                if (other.HasProgressive) {
                  Progressive = other.Progressive;
                }
                if (other.HasAspectRatio) {
                  AspectRatio = other.AspectRatio;
                }
                if (other.HasRotation) {
                  Rotation = other.Rotation;
                }
                if (other.HasSliceSizeInBytes) {
                  SliceSizeInBytes = other.SliceSizeInBytes;
                }
                return this;
              }
              
              public override Builder MergeFrom(pb::ICodedInputStream input) {
                return MergeFrom(input, pb::ExtensionRegistry.Empty);
              }
              
              /// <summary>
              /// Same loop as the other settings types, with cases for tags 80, 88, 240, 325, 400
              /// and 1040.
              /// </summary>
              public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
                PrepareBuilder();
                uint tag;
                string field_name;
                while (input.ReadTag(out tag, out field_name)) {
                  if(tag == 0 && field_name != null) {
                    // A by-name reader gives tag 0 plus the name; "rotation" is found at index 2
                    // and becomes 400.
                    int field_ordinal = global::System.Array.BinarySearch(_settingsFieldNames, field_name, global::System.StringComparer.Ordinal);
                    if(field_ordinal >= 0)
                      tag = _settingsFieldTags[field_ordinal];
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
                    // xres, field 10 as a varint; a later occurrence overwrites an earlier one.
                    case 80: {
                      result.hasXres = input.ReadInt32(ref result.xres_);
                      break;
                    }
                    case 88: {
                      result.hasYres = input.ReadInt32(ref result.yres_);
                      break;
                    }
                    // progressive here is field 30: 30*8 = 240, not the 200 used by the h264
                    // settings.
                    case 240: {
                      result.hasProgressive = input.ReadBool(ref result.progressive_);
                      break;
                    }
                    // aspect_ratio here is field 40 as a fixed 32-bit float: 40*8+5 = 325.
                    case 325: {
                      result.hasAspectRatio = input.ReadFloat(ref result.aspectRatio_);
                      break;
                    }
                    // rotation, field 50: 50*8 = 400. hasRotation is set only when ReadEnum
                    // returns true, so a number outside the six members comes back through unknown
                    // and is not recorded here.
                    case 400: {
                      object unknown;
                      if(input.ReadEnum(ref result.rotation_, out unknown)) {
                        result.hasRotation = true;
                      } else if(unknown is int) {
                      }
                      break;
                    }
                    // slice_size_in_bytes, field 130: 130*8 = 1040, the same tag number aac
                    // settings use for codec_profile.
                    case 1040: {
                      result.hasSliceSizeInBytes = input.ReadInt32(ref result.sliceSizeInBytes_);
                      break;
                    }
                  }
                }
                
                return this;
              }
              
              
              public bool HasXres {
                get { return result.hasXres; }
              }
              public int Xres {
                get { return result.Xres; }
                set { SetXres(value); }
              }
              /// <summary>
              /// Stores any int and flags it, even 1920.
              /// </summary>
              public Builder SetXres(int value) {
                PrepareBuilder();
                result.hasXres = true;
                result.xres_ = value;
                return this;
              }
              /// <summary>
              /// Restores 1920 to match xres_'s initializer.
              /// </summary>
              public Builder ClearXres() {
                PrepareBuilder();
                result.hasXres = false;
                result.xres_ = 1920;
                return this;
              }
              
              public bool HasYres {
                get { return result.hasYres; }
              }
              public int Yres {
                get { return result.Yres; }
                set { SetYres(value); }
              }
              /// <summary>
              /// Stores any int and flags it, even 1080.
              /// </summary>
              public Builder SetYres(int value) {
                PrepareBuilder();
                result.hasYres = true;
                result.yres_ = value;
                return this;
              }
              /// <summary>
              /// Restores 1080 to match yres_'s initializer.
              /// </summary>
              public Builder ClearYres() {
                PrepareBuilder();
                result.hasYres = false;
                result.yres_ = 1080;
                return this;
              }
              
              public bool HasProgressive {
                get { return result.hasProgressive; }
              }
              public bool Progressive {
                get { return result.Progressive; }
                set { SetProgressive(value); }
              }
              public Builder SetProgressive(bool value) {
                PrepareBuilder();
                result.hasProgressive = true;
                result.progressive_ = value;
                return this;
              }
              /// <summary>
              /// Restores true, the initializer of progressive_.
              /// </summary>
              public Builder ClearProgressive() {
                PrepareBuilder();
                result.hasProgressive = false;
                result.progressive_ = true;
                return this;
              }
              
              public bool HasAspectRatio {
                get { return result.hasAspectRatio; }
              }
              public float AspectRatio {
                get { return result.AspectRatio; }
                set { SetAspectRatio(value); }
              }
              /// <summary>
              /// Any float is stored as given and flagged.
              /// </summary>
              public Builder SetAspectRatio(float value) {
                PrepareBuilder();
                result.hasAspectRatio = true;
                result.aspectRatio_ = value;
                return this;
              }
              /// <summary>
              /// 0F, the value aspectRatio_ has without an initializer.
              /// </summary>
              public Builder ClearAspectRatio() {
                PrepareBuilder();
                result.hasAspectRatio = false;
                result.aspectRatio_ = 0F;
                return this;
              }
              
              public bool HasRotation {
                get { return result.hasRotation; }
              }
              public stream_out.Types.uyvy.Types.settings.Types.rotation_type Rotation {
                get { return result.Rotation; }
                set { SetRotation(value); }
              }
              /// <summary>
              /// Any rotation_type is accepted, including a cast number that is not one of the six
              /// members; it is written as given.
              /// </summary>
              public Builder SetRotation(stream_out.Types.uyvy.Types.settings.Types.rotation_type value) {
                PrepareBuilder();
                result.hasRotation = true;
                result.rotation_ = value;
                return this;
              }
              /// <summary>
              /// rotation_0_degrees is 0, the same as rotation_'s implicit value.
              /// </summary>
              public Builder ClearRotation() {
                PrepareBuilder();
                result.hasRotation = false;
                result.rotation_ = stream_out.Types.uyvy.Types.settings.Types.rotation_type.rotation_0_degrees;
                return this;
              }
              
              public bool HasSliceSizeInBytes {
                get { return result.hasSliceSizeInBytes; }
              }
              public int SliceSizeInBytes {
                get { return result.SliceSizeInBytes; }
                set { SetSliceSizeInBytes(value); }
              }
              /// <summary>
              /// No range check; 0 and negatives are stored and flagged.
              /// </summary>
              public Builder SetSliceSizeInBytes(int value) {
                PrepareBuilder();
                result.hasSliceSizeInBytes = true;
                result.sliceSizeInBytes_ = value;
                return this;
              }
              /// <summary>
              /// Restores 0, the implicit value of sliceSizeInBytes_.
              /// </summary>
              public Builder ClearSliceSizeInBytes() {
                PrepareBuilder();
                result.hasSliceSizeInBytes = false;
                result.sliceSizeInBytes_ = 0;
                return this;
              }
            }
            
            
            /// <summary>
            /// Field 10, tag 80; defaults to 1920.
            /// </summary>
            public const int XresFieldNumber = 10;
            private bool hasXres;
            private int xres_ = 1920;
            public bool HasXres {
              get { return hasXres; }
            }
            public int Xres {
              get { return xres_; }
            }
            
            /// <summary>
            /// Field 11, tag 88; defaults to 1080.
            /// </summary>
            public const int YresFieldNumber = 11;
            private bool hasYres;
            private int yres_ = 1080;
            public bool HasYres {
              get { return hasYres; }
            }
            public int Yres {
              get { return yres_; }
            }
            
            /// <summary>
            /// Field 30, tag 240; defaults to true.
            /// </summary>
            public const int ProgressiveFieldNumber = 30;
            private bool hasProgressive;
            private bool progressive_ = true;
            public bool HasProgressive {
              get { return hasProgressive; }
            }
            public bool Progressive {
              get { return progressive_; }
            }
            
            /// <summary>
            /// Field 40 as a fixed 32-bit float, tag 325; defaults to 0.
            /// </summary>
            public const int AspectRatioFieldNumber = 40;
            private bool hasAspectRatio;
            private float aspectRatio_;
            public bool HasAspectRatio {
              get { return hasAspectRatio; }
            }
            public float AspectRatio {
              get { return aspectRatio_; }
            }
            
            /// <summary>
            /// Field 50, tag 400; defaults to rotation_0_degrees.
            /// </summary>
            public const int RotationFieldNumber = 50;
            private bool hasRotation;
            private stream_out.Types.uyvy.Types.settings.Types.rotation_type rotation_;
            public bool HasRotation {
              get { return hasRotation; }
            }
            public stream_out.Types.uyvy.Types.settings.Types.rotation_type Rotation {
              get { return rotation_; }
            }
            
            /// <summary>
            /// Field 130, tag 1040; defaults to 0.
            /// </summary>
            public const int SliceSizeInBytesFieldNumber = 130;
            private bool hasSliceSizeInBytes;
            private int sliceSizeInBytes_;
            public bool HasSliceSizeInBytes {
              get { return hasSliceSizeInBytes; }
            }
            public int SliceSizeInBytes {
              get { return sliceSizeInBytes_; }
            }
            
            /// <summary>
            /// No field has to be present, so this always returns true.
            /// </summary>
            public override bool IsInitialized {
              get {
                return true;
              }
            }
            
            /// <summary>
            /// Writes flagged fields in field order 10, 11, 30, 40, 50, 130, with name indices 4,
            /// 5, 1, 0, 2, 3 from the sorted array.
            /// </summary>
            public override void WriteTo(pb::ICodedOutputStream output) {
              int size = SerializedSize;
              string[] field_names = _settingsFieldNames;
              if (hasXres) {
                output.WriteInt32(10, field_names[4], Xres);
              }
              if (hasYres) {
                output.WriteInt32(11, field_names[5], Yres);
              }
              if (hasProgressive) {
                output.WriteBool(30, field_names[1], Progressive);
              }
              if (hasAspectRatio) {
                output.WriteFloat(40, field_names[0], AspectRatio);
              }
              if (hasRotation) {
                output.WriteEnum(50, field_names[2], (int) Rotation, Rotation);
              }
              if (hasSliceSizeInBytes) {
                output.WriteInt32(130, field_names[3], SliceSizeInBytes);
              }
            }
            
            /// <summary>
            /// Example with xres 1920, yres 1080 and rotation_flip_vertical flagged: 3 + 3 for the
            /// two sizes, plus 12 for rotation (two tag bytes and ten for -90), giving 18 in all.
            /// </summary>
            public override int SerializedSize {
              get {
                int size = memoizedSerializedSize;
                if (size != -1) return size;
                
                size = 0;
                if (hasXres) {
                  size += pb::CodedOutputStream.ComputeInt32Size(10, Xres);
                }
                if (hasYres) {
                  size += pb::CodedOutputStream.ComputeInt32Size(11, Yres);
                }
                if (hasProgressive) {
                  size += pb::CodedOutputStream.ComputeBoolSize(30, Progressive);
                }
                if (hasAspectRatio) {
                  size += pb::CodedOutputStream.ComputeFloatSize(40, AspectRatio);
                }
                if (hasRotation) {
                  size += pb::CodedOutputStream.ComputeEnumSize(50, (int) Rotation);
                }
                if (hasSliceSizeInBytes) {
                  size += pb::CodedOutputStream.ComputeInt32Size(130, SliceSizeInBytes);
                }
                memoizedSerializedSize = size;
                return size;
              }
            }
            
            /// <summary>
            /// XOR of the type hash with each flagged field's hash.
            /// </summary>
            public override int GetHashCode() {
              int hash = GetType().GetHashCode();
              if (hasXres) hash ^= xres_.GetHashCode();
              if (hasYres) hash ^= yres_.GetHashCode();
              if (hasProgressive) hash ^= progressive_.GetHashCode();
              if (hasAspectRatio) hash ^= aspectRatio_.GetHashCode();
              if (hasRotation) hash ^= rotation_.GetHashCode();
              if (hasSliceSizeInBytes) hash ^= sliceSizeInBytes_.GetHashCode();
              return hash;
            }
            
            /// <summary>
            /// Equal only when the same fields are flagged with equal values; rotation is compared
            /// as an enum value.
            /// </summary>
            public override bool Equals(object obj) {
              settings other = obj as settings;
              if (other == null) return false;
              if (hasXres != other.hasXres || (hasXres && !xres_.Equals(other.xres_))) return false;
              if (hasYres != other.hasYres || (hasYres && !yres_.Equals(other.yres_))) return false;
              if (hasProgressive != other.hasProgressive || (hasProgressive && !progressive_.Equals(other.progressive_))) return false;
              if (hasAspectRatio != other.hasAspectRatio || (hasAspectRatio && !aspectRatio_.Equals(other.aspectRatio_))) return false;
              if (hasRotation != other.hasRotation || (hasRotation && !rotation_.Equals(other.rotation_))) return false;
              if (hasSliceSizeInBytes != other.hasSliceSizeInBytes || (hasSliceSizeInBytes && !sliceSizeInBytes_.Equals(other.sliceSizeInBytes_))) return false;
              return true;
            }
            
            /// <summary>
            /// Prints the six fields in field-number order with their has-flags.
            /// </summary>
            public override void PrintTo(global::System.IO.TextWriter writer) {
              PrintField("xres", hasXres, xres_, writer);
              PrintField("yres", hasYres, yres_, writer);
              PrintField("progressive", hasProgressive, progressive_, writer);
              PrintField("aspect_ratio", hasAspectRatio, aspectRatio_, writer);
              PrintField("rotation", hasRotation, rotation_, writer);
              PrintField("slice_size_in_bytes", hasSliceSizeInBytes, sliceSizeInBytes_, writer);
            }
            #region MergeFrom and Parsing Methods
            /// <summary>
            /// Example: bytes 0x58 0xB8 0x08 are tag 88 followed by the varint for 1080, so they
            /// parse to settings with only yres flagged.
            /// </summary>
            public static settings ParseFrom(pb::ByteString data) {
              return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
            }
            public static settings ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
              return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
            }
            public static settings ParseFrom(byte[] data) {
              return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
            }
            public static settings ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
              return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
            }
            public static settings ParseFrom(global::System.IO.Stream input) {
              return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
            }
            public static settings ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
              return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
            }
            /// <summary>
            /// Reads a varint length first and then exactly that many bytes.
            /// </summary>
            public static settings ParseDelimitedFrom(global::System.IO.Stream input) {
              return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
            }
            public static settings ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
              return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
            }
            public static settings ParseFrom(pb::ICodedInputStream input) {
              return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
            }
            public static settings ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
              return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
            }
            /// <summary>
            /// Returns this unchanged; a built message stays fixed because builders copy before
            /// writing.
            /// </summary>
            private settings MakeReadOnly() {
              return this;
            }
            
            public static Builder CreateBuilder() { return new Builder(); }
            /// <summary>
            /// Shares this message until the new builder's first change.
            /// </summary>
            public override Builder ToBuilder() { return CreateBuilder(this); }
            public override Builder CreateBuilderForType() { return new Builder(); }
            public static Builder CreateBuilder(settings prototype) {
              return new Builder(prototype);
            }
            
            #endregion
            
            /// <summary>
            /// Forces HardwareCodecs' static initialisation before uyvy settings are first used.
            /// </summary>
            static settings() {
              object.ReferenceEquals(global::FrameWork.Data.HardwareCodecs.HardwareCodecs.Descriptor, null);
            }
          }
          
        }
        #endregion
        
        /// <summary>
        /// uyvy has no fields, so it is always complete.
        /// </summary>
        public override bool IsInitialized {
          get {
            return true;
          }
        }
        
        /// <summary>
        /// Writes nothing, since uyvy has no fields.
        /// </summary>
        public override void WriteTo(pb::ICodedOutputStream output) {
          int size = SerializedSize;
          string[] field_names = _uyvyFieldNames;
        }
        
        /// <summary>
        /// Always 0, cached after the first call.
        /// </summary>
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;
            
            size = 0;
            memoizedSerializedSize = size;
            return size;
          }
        }
        
        /// <summary>
        /// Type hash only, so all uyvy instances hash alike.
        /// </summary>
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
          return hash;
        }
        
        /// <summary>
        /// Every uyvy equals every other; only null or another type gives false.
        /// </summary>
        public override bool Equals(object obj) {
          uyvy other = obj as uyvy;
          if (other == null) return false;
          return true;
        }
        
        public override void PrintTo(global::System.IO.TextWriter writer) {
        }
        #region MergeFrom and Parsing Methods
        /// <summary>
        /// Every field in the input is skipped as unknown, and the result has nothing set.
        /// </summary>
        public static uyvy ParseFrom(pb::ByteString data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static uyvy ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static uyvy ParseFrom(byte[] data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static uyvy ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static uyvy ParseFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static uyvy ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        /// <summary>
        /// Reads the length prefix and then skips that many bytes of fields.
        /// </summary>
        public static uyvy ParseDelimitedFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
        }
        public static uyvy ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
        }
        public static uyvy ParseFrom(pb::ICodedInputStream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static uyvy ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        private uyvy MakeReadOnly() {
          return this;
        }
        
        public static Builder CreateBuilder() { return new Builder(); }
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(uyvy prototype) {
          return new Builder(prototype);
        }
        
        #endregion
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public new sealed partial class Builder : pb::GeneratedBuilderLite<uyvy, Builder> {
          /// <summary>
          /// Copy-on-write flag for the uyvy builder.
          /// </summary>
          private bool resultIsReadOnly;
          private uyvy result;

          protected override Builder ThisBuilder {
            get { return this; }
          }

          public Builder() {
            result = DefaultInstance;
            resultIsReadOnly = true;
          }
          internal Builder(uyvy cloneFrom) {
            result = cloneFrom;
            resultIsReadOnly = true;
          }

          /// <summary>
          /// Makes an empty private uyvy; nothing needs copying from the original.
          /// </summary>
          private uyvy PrepareBuilder() {
            if (resultIsReadOnly) {
              uyvy original = result;
              result = new uyvy();
              resultIsReadOnly = false;
              MergeFrom(original);
            }
            return result;
          }
          
          public override bool IsInitialized {
            get { return result.IsInitialized; }
          }
          
          protected override uyvy MessageBeingBuilt {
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
          /// Shares or copies the result depending on resultIsReadOnly.
          /// </summary>
          public override Builder Clone() {
            if (resultIsReadOnly) {
              return new Builder(result);
            } else {
              return new Builder().MergeFrom(result);
            }
          }
          
          public override uyvy DefaultInstanceForType {
            get { return global::FrameWork.Data.HardwareCodecs.stream_out.Types.uyvy.DefaultInstance; }
          }
          
          /// <summary>
          /// Freezes and returns result.
          /// </summary>
          public override uyvy BuildPartial() {
            if (resultIsReadOnly) {
              return result;
            }
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }
          
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is uyvy) {
              return MergeFrom((uyvy) other);
            } else {
              base.MergeFrom(other);
              return this;
            }
          }
          
          /// <summary>
          /// No fields to merge; apart from the default, which returns at once, this only forces a
          /// private copy.
          /// </summary>
          public override Builder MergeFrom(uyvy other) {
            if (other == global::FrameWork.Data.HardwareCodecs.stream_out.Types.uyvy.DefaultInstance) return this;
            PrepareBuilder();
            return this;
          }
          
          public override Builder MergeFrom(pb::ICodedInputStream input) {
            return MergeFrom(input, pb::ExtensionRegistry.Empty);
          }
          
          /// <summary>
          /// Every tag is unknown here and goes to ParseUnknownField; tag 0 throws and an end-group
          /// tag returns.
          /// </summary>
          public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            PrepareBuilder();
            uint tag;
            string field_name;
            while (input.ReadTag(out tag, out field_name)) {
              if(tag == 0 && field_name != null) {
                // The name array is empty, so every named field misses and is skipped.
                int field_ordinal = global::System.Array.BinarySearch(_uyvyFieldNames, field_name, global::System.StringComparer.Ordinal);
                if(field_ordinal >= 0)
                  tag = _uyvyFieldTags[field_ordinal];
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
              }
            }
            
            return this;
          }
        }
        /// <summary>
        /// Forces HardwareCodecs' static initialisation before uyvy is first used.
        /// </summary>
        static uyvy() {
          object.ReferenceEquals(global::FrameWork.Data.HardwareCodecs.HardwareCodecs.Descriptor, null);
        }
      }
      
    }
    #endregion
    
    
    /// <summary>
    /// stream_out has no fields, so it is always complete.
    /// </summary>
    public override bool IsInitialized {
      get {
        return true;
      }
    }
    
    /// <summary>
    /// Writes nothing: stream_out's encoded form is empty and only its nested types carry data.
    /// </summary>
    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _streamOutFieldNames;
    }
    
    /// <summary>
    /// Always 0, cached after the first call.
    /// </summary>
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        memoizedSerializedSize = size;
        return size;
      }
    }
    
    /// <summary>
    /// Type hash only, so all stream_out instances hash alike.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      return hash;
    }
    
    /// <summary>
    /// Every stream_out equals every other; only null or another type gives false.
    /// </summary>
    public override bool Equals(object obj) {
      stream_out other = obj as stream_out;
      if (other == null) return false;
      return true;
    }
    
    public override void PrintTo(global::System.IO.TextWriter writer) {
    }
    #region MergeFrom and Parsing Methods
    /// <summary>
    /// Every field in the input is skipped as unknown; the result has nothing set, and input that
    /// is not well-formed can still throw.
    /// </summary>
    public static stream_out ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static stream_out ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static stream_out ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static stream_out ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static stream_out ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static stream_out ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// Reads a varint length and then skips that many bytes of fields.
    /// </summary>
    public static stream_out ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static stream_out ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    public static stream_out ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static stream_out ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// Returns this unchanged.
    /// </summary>
    private stream_out MakeReadOnly() {
      return this;
    }
    
    public static Builder CreateBuilder() { return new Builder(); }
    /// <summary>
    /// Shares this message until the new builder's first change, which creates an empty copy.
    /// </summary>
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(stream_out prototype) {
      return new Builder(prototype);
    }
    
    #endregion
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public new sealed partial class Builder : pb::GeneratedBuilderLite<stream_out, Builder> {
      /// <summary>
      /// True while result is shared and has to be copied before a write.
      /// </summary>
      private bool resultIsReadOnly;
      private stream_out result;

      protected override Builder ThisBuilder {
        get { return this; }
      }

      public Builder() {
        // Starts at the shared empty stream_out.
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(stream_out cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      /// <summary>
      /// Makes an empty private stream_out, clearing the flag before MergeFrom so the nested
      /// PrepareBuilder call doesn't copy again.
      /// </summary>
      private stream_out PrepareBuilder() {
        if (resultIsReadOnly) {
          stream_out original = result;
          result = new stream_out();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }
      
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      
      protected override stream_out MessageBeingBuilt {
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
      /// Shares a read-only result or copies a writable one.
      /// </summary>
      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }
      
      
      public override stream_out DefaultInstanceForType {
        get { return global::FrameWork.Data.HardwareCodecs.stream_out.DefaultInstance; }
      }
      
      /// <summary>
      /// Freezes and returns result; a second call with no change returns the same object.
      /// </summary>
      public override stream_out BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is stream_out) {
          return MergeFrom((stream_out) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      /// <summary>
      /// No fields to merge; apart from the default, which returns at once, this only forces a
      /// private copy.
      /// </summary>
      public override Builder MergeFrom(stream_out other) {
        if (other == global::FrameWork.Data.HardwareCodecs.stream_out.DefaultInstance) return this;
        PrepareBuilder();
        return this;
      }
      
      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      /// <summary>
      /// Every tag is unknown here and goes to ParseUnknownField; tag 0 throws, an end-group tag
      /// returns, and reading stops when ReadTag returns false.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            // The name array is empty, so every by-name field misses and is skipped.
            int field_ordinal = global::System.Array.BinarySearch(_streamOutFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _streamOutFieldTags[field_ordinal];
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
          }
        }
        
        return this;
      }
    }
    /// <summary>
    /// Forces HardwareCodecs' static initialisation before stream_out is first used; the comparison
    /// result is discarded.
    /// </summary>
    static stream_out() {
      object.ReferenceEquals(global::FrameWork.Data.HardwareCodecs.HardwareCodecs.Descriptor, null);
    }
  }
  
  #endregion
  
}
#endregion Designer generated code
