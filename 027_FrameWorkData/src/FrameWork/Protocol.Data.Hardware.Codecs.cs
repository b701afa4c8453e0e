/*
 * Defines a nested protocol buffer message: a settings message holding a repeated list of
 * output_type entries, each with optional stream_out h264 and aac settings, an
 * audio_settings_type, a repeated muxer list and two output numbers. Built messages are frozen,
 * and changes go through settings.Builder, which copies its message on the first edit and freezes
 * it again on build. Parsing creates a builder, runs MergeFrom over a coded input stream that maps
 * each wire tag to a field, then calls BuildParsed. Writing reads the memoized SerializedSize,
 * then writes each present field in field-number order.
 */
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;
namespace FrameWork {
  namespace Data {
    namespace HardwareCodecs {
      
      #region Messages
      public sealed partial class switcher : Google.ProtocolBuffers.GeneratedMessageLite<switcher, switcher.Builder> {
        public static partial class Types {
          public sealed partial class record : Google.ProtocolBuffers.GeneratedMessageLite<record, record.Builder> {
            public static partial class Types {
              public sealed partial class settings : Google.ProtocolBuffers.GeneratedMessageLite<settings, settings.Builder> {

                /// <summary>
                /// Shared empty message, frozen when the type loads; builders start from it, and
                /// MergeFrom skips it by reference.
                /// </summary>
                private static readonly settings defaultInstance = new settings().MakeReadOnly();
                /// <summary>
                /// Field names sorted for ordinal binary search and paired by index with
                /// _settingsFieldTags, so both arrays must stay aligned and sorted when a field is
                /// added.
                /// </summary>
                private static readonly string[] _settingsFieldNames = new string[] { "outputs" };
                /// <summary>
                /// A wire tag is the field number times 8 plus the wire type: field 10 with wire
                /// type 2 (length-delimited) gives 10 * 8 + 2 = 82.
                /// </summary>
                private static readonly uint[] _settingsFieldTags = new uint[] { 82 };

                /// <summary>
                /// Private, so instances come only from the default instance or a builder.
                /// </summary>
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

                public const int OutputsFieldNumber = 10;
                /// <summary>
                /// Repeated outputs, kept in a list that MakeReadOnly freezes once the message is
                /// built; builders fill it before that.
                /// </summary>
                private pbc::PopsicleList<global::FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type> outputs_ = new pbc::PopsicleList<global::FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type>();
                /// <summary>
                /// Returns the list itself rather than a copy; on a built message it is frozen, so
                /// edits go through ToBuilder.
                /// </summary>
                public scg::IList<global::FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type> OutputsList {
                  get { return outputs_; }
                }
                public int OutputsCount {
                  get { return outputs_.Count; }
                }
                public global::FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type GetOutputs(int index) {
                  return outputs_[index];
                }

                /// <summary>
                /// No field here is required, so any instance counts as initialized.
                /// </summary>
                public override bool IsInitialized {
                  get {
                    return true;
                  }
                }

                public override void WriteTo(pb::ICodedOutputStream output) {
                  // Reading SerializedSize first fills the memoized size before any bytes are
                  // written.
                  int size = SerializedSize;
                  string[] field_names = _settingsFieldNames;
                  // An empty list writes nothing, so a settings with no outputs serializes to zero
                  // bytes.
                  if (outputs_.Count > 0) {
                    output.WriteMessageArray(10, field_names[0], outputs_);
                  }
                }

                /// <summary>
                /// -1 marks the size as not yet computed, because a real size is never negative.
                /// </summary>
                private int memoizedSerializedSize = -1;
                
                public override int SerializedSize {
                  get {
                    // The size is computed once and cached, which relies on the message not
                    // changing after the first read.
                    int size = memoizedSerializedSize;
                    if (size != -1) return size;
                    
                    size = 0;
                    foreach (global::FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type element in OutputsList) {
                      // Each element costs its tag, a length prefix and its own size; for example,
                      // a 5-byte output adds 1 tag byte + 1 length byte + 5 = 7.
                      size += pb::CodedOutputStream.ComputeMessageSize(OutputsFieldNumber, element);
                    }
                    memoizedSerializedSize = size;
                    return size;
                  }
                }
                
                public override int GetHashCode() {
                  // XOR makes the hash ignore order, and two equal elements cancel, so [a, a]
                  // hashes like an empty list; Equals still tells those apart, and equal messages
                  // still get equal hashes.
                  int hash = GetType().GetHashCode();
                  foreach (global::FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type i in outputs_)
                    hash ^= i.GetHashCode();
                  return hash;
                }
                
                public override bool Equals(object obj) {
                  settings other = obj as settings;
                  if (other == null) return false;
                  // Returns false for null or a non-settings object; otherwise the lists must
                  // match in length and element by element in order.
                  if(outputs_.Count != other.outputs_.Count) { return false; }
                  for(int ix=0; ix < outputs_.Count; ix++) {
                    if(!outputs_[ix].Equals(other.outputs_[ix])) { return false; }
                  }
                  return true;
                }
                
                public override void PrintTo(global::System.IO.TextWriter writer) {
                  PrintField("outputs", outputs_, writer);
                }
                
                /// <summary>
                /// Each ParseFrom overload makes a fresh builder, merges the input into it, then
                /// BuildParsed returns the frozen message.
                /// </summary>
                public static settings ParseFrom(pb::ByteString data) {
                  return CreateBuilder().MergeFrom(data).BuildParsed();
                }
                public static settings ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
                  return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
                }
                public static settings ParseFrom(byte[] data) {
                  return CreateBuilder().MergeFrom(data).BuildParsed();
                }
                public static settings ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
                  return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
                }
                public static settings ParseFrom(global::System.IO.Stream input) {
                  return CreateBuilder().MergeFrom(input).BuildParsed();
                }
                public static settings ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
                  return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
                }
                /// <summary>
                /// Delimited variants first read a length prefix, so several messages can follow
                /// one another in a single stream.
                /// </summary>
                public static settings ParseDelimitedFrom(global::System.IO.Stream input) {
                  return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
                }
                public static settings ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
                  return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
                }
                public static settings ParseFrom(pb::ICodedInputStream input) {
                  return CreateBuilder().MergeFrom(input).BuildParsed();
                }
                public static settings ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
                  return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
                }
                
                /// <summary>
                /// Freezes the outputs list in place and returns this, so it can chain from the
                /// constructor in the defaultInstance initializer.
                /// </summary>
                private settings MakeReadOnly() {
                  outputs_.MakeReadOnly();
                  return this;
                }
                
                public static Builder CreateBuilder() { return new Builder(); }
                /// <summary>
                /// The new builder shares this message until its first edit.
                /// </summary>
                public override Builder ToBuilder() { return CreateBuilder(this); }
                public override Builder CreateBuilderForType() { return new Builder(); }
                public static Builder CreateBuilder(settings prototype) {
                  return new Builder(prototype);
                }

                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                public sealed partial class Builder : Google.ProtocolBuffers.GeneratedBuilderLite<settings, Builder> {
                  /// <summary>
                  /// True while result is shared or already handed out, so it must be copied before
                  /// any change.
                  /// </summary>
                  private bool resultIsReadOnly;
                  private settings result;

                  protected override Builder ThisBuilder {
                    get { return this; }
                  }

                  /// <summary>
                  /// Starts by sharing the default instance, so nothing is allocated until the
                  /// first edit.
                  /// </summary>
                  public Builder() {
                    result = DefaultInstance;
                    resultIsReadOnly = true;
                  }
                  internal Builder(settings cloneFrom) {
                    result = cloneFrom;
                    resultIsReadOnly = true;
                  }
                  
                  /// <summary>
                  /// Copy-on-write: swaps a shared result for a fresh mutable one and merges the
                  /// old contents into it. resultIsReadOnly is cleared before MergeFrom because
                  /// MergeFrom calls PrepareBuilder again; in the other order the call would
                  /// recurse without end.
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
                  
                  /// <summary>
                  /// Reads result directly, without copying it.
                  /// </summary>
                  public override bool IsInitialized { get { return result.IsInitialized; } }
                  
                  protected override settings MessageBeingBuilt {
                    // Going through PrepareBuilder hands the base class a mutable message.
                    get { return PrepareBuilder(); }
                  }
                  
                  /// <summary>
                  /// Drops the current result and returns to the shared default instance.
                  /// </summary>
                  public override Builder Clear() {
                    result = DefaultInstance;
                    resultIsReadOnly = true;
                    return this;
                  }
                  
                  public override Builder Clone() {
                    // Both builders can share a frozen result; a mutable result is copied, so
                    // later edits to either builder stay apart.
                    if (resultIsReadOnly) {
                      return new Builder(result);
                    } else {
                      return new Builder().MergeFrom(result);
                    }
                  }
                  
                  public override settings DefaultInstanceForType {
                    get { return global::FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.DefaultInstance; }
                  }
                  
                  public override settings BuildPartial() {
                    // Building again without edits returns the same instance.
                    if (resultIsReadOnly) {
                      return result;
                    }
                    // Marks result read-only before freezing it, so a later edit on this builder
                    // copies first and leaves the returned message unchanged.
                    resultIsReadOnly = true;
                    return result.MakeReadOnly();
                  }
                  
                  public override Builder MergeFrom(pb::IMessageLite other) {
                    // Sends a settings to the typed merge; any other message type goes to the base
                    // class.
                    if (other is settings) {
                      return MergeFrom((settings) other);
                    } else {
                      base.MergeFrom(other);
                      return this;
                    }
                  }
                  
                  public override Builder MergeFrom(settings other) {
                    // Merging the shared default adds nothing, so it returns before PrepareBuilder
                    // makes a copy.
                    if (other == global::FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.DefaultInstance) return this;
                    PrepareBuilder();
                    if (other.outputs_.Count != 0) {
                      // Repeated fields concatenate: merging outputs [a] into a builder holding
                      // [b] gives [b, a].
                      result.outputs_.Add(other.outputs_);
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
                    // Reads tags until ReadTag reports the end of the input.
                    while (input.ReadTag(out tag, out field_name)) {
                      // A zero tag that comes with a field name is keyed by name: the name is
                      // looked up in the sorted names array and swapped for its wire tag, and
                      // unmatched names go to ParseUnknownField.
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
                          // Tag 0 without a name is not a valid field and aborts parsing.
                          throw pb::InvalidProtocolBufferException.InvalidTag();
                        }
                        default: {
                          // An end-group tag ends this message when it is read as a group inside
                          // another message; any other unrecognized tag is handed to
                          // ParseUnknownField.
                          if (pb::WireFormat.IsEndGroupTag(tag)) {
                            return this;
                          }
                          ParseUnknownField(input, extensionRegistry, tag, field_name);
                          break;
                        }
                        case 82: {
                          // Reads output_type entries, using their default instance as the
                          // prototype, and appends them to result.outputs_, so outputs split
                          // across the input keep their order.
                          input.ReadMessageArray(tag, field_name, result.outputs_, global::FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type.DefaultInstance, extensionRegistry);
                          break;
                        }
                      }
                    }
                    
                    return this;
                  }
                  
                  
                  #region scg::IPopsicleList<output_type>
                  /// <summary>
                  /// Calls PrepareBuilder so the caller gets the builder's own mutable list, not a
                  /// shared frozen one.
                  /// </summary>
                  public pbc::IPopsicleList<global::FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type> OutputsList {
                    get { return PrepareBuilder().outputs_; }
                  }
                  public int OutputsCount {
                    // Reads result without copying it; the index range is the same as for the
                    // message's GetOutputs.
                    get { return result.OutputsCount; }
                  }
                  public global::FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type GetOutputs(int index) {
                    return result.GetOutputs(index);
                  }
                  public Builder SetOutputs(int index, global::FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type value) {
                    // Nulls are rejected before PrepareBuilder runs, so a failed call leaves the
                    // builder as it was.
                    pb::ThrowHelper.ThrowIfNull(value, "value");
                    PrepareBuilder();
                    result.outputs_[index] = value;
                    return this;
                  }
                  public Builder SetOutputs(int index, global::FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type.Builder builderForValue) {
                    pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                    PrepareBuilder();
                    result.outputs_[index] = builderForValue.Build();
                    return this;
                  }
                  public Builder AddOutputs(global::FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type value) {
                    pb::ThrowHelper.ThrowIfNull(value, "value");
                    PrepareBuilder();
                    result.outputs_.Add(value);
                    return this;
                  }
                  public Builder AddOutputs(global::FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type.Builder builderForValue) {
                    pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                    PrepareBuilder();
                    result.outputs_.Add(builderForValue.Build());
                    return this;
                  }
                  public Builder AddRangeOutputs(scg::IEnumerable<global::FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type> values) {
                    PrepareBuilder();
                    // Appends each item of values, in order, after the existing outputs.
                    result.outputs_.Add(values);
                    return this;
                  }
                  public Builder ClearOutputs() {
                    PrepareBuilder();
                    // Empties only the builder's own copy; messages built earlier keep their
                    // outputs.
                    result.outputs_.Clear();
                    return this;
                  }
                  #endregion
                  
                }
                static settings() {
                  // The comparison's result is discarded; reading Descriptor only forces the
                  // HardwareCodecs type's static setup to run before settings is used.
                  object.ReferenceEquals(global::FrameWork.Data.HardwareCodecs.HardwareCodecs.Descriptor, null);
                }
                
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                public static partial class Types {
                  #region Messages
                  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                  public sealed partial class output_type : Google.ProtocolBuffers.GeneratedMessageLite<output_type, output_type.Builder> {
                    
                    /// <summary>
                    /// Shared empty output_type with every has-flag false and both output numbers
                    /// at -1.
                    /// </summary>
                    private static readonly output_type defaultInstance = new output_type().MakeReadOnly();
                    /// <summary>
                    /// Names are sorted ordinally for binary search and paired by index with
                    /// _outputTypeFieldTags. Because this order differs from field-number order,
                    /// WriteTo picks names by index, such as field_names[5] for field 10.
                    /// </summary>
                    private static readonly string[] _outputTypeFieldNames = new string[] { "audio_codec_settings", "audio_mixer_output_no", "audio_settings", "muxers", "switcher_output_no", "video_codec_settings" };
                    /// <summary>
                    /// Each tag is the field number * 8 + the wire type: 162 = 20 * 8 + 2
                    /// (message), 480 = 60 * 8 + 0 (varint), 82 = 10 * 8 + 2.
                    /// </summary>
                    private static readonly uint[] _outputTypeFieldTags = new uint[] { 162, 480, 242, 322, 400, 82 };
                    
                    public const int VideoCodecSettingsFieldNumber = 10;
                    /// <summary>
                    /// Each optional field pairs a has-flag with its value; the flag, not the
                    /// value, decides whether the field is written, hashed or compared.
                    /// </summary>
                    private bool hasVideoCodecSettings;
                    private global::FrameWork.Data.HardwareCodecs.stream_out.Types.h264.Types.settings videoCodecSettings_;
                    
                    public const int AudioCodecSettingsFieldNumber = 20;
                    private bool hasAudioCodecSettings;
                    private global::FrameWork.Data.HardwareCodecs.stream_out.Types.aac.Types.settings audioCodecSettings_;

                    public const int AudioSettingsFieldNumber = 30;
                    private bool hasAudioSettings;
                    private global::FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type.Types.audio_settings_type audioSettings_;
                    
                    public const int MuxersFieldNumber = 40;
                    private Google.ProtocolBuffers.Collections.PopsicleList<global::FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type.Types.muxer_type> muxers_ = new Google.ProtocolBuffers.Collections.PopsicleList<global::FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type.Types.muxer_type>();
                    
                    public const int SwitcherOutputNoFieldNumber = 50;
                    private bool hasSwitcherOutputNo;
                    /// <summary>
                    /// Unset output numbers read as -1, so use HasSwitcherOutputNo to tell an unset
                    /// field from an explicit -1.
                    /// </summary>
                    private int switcherOutputNo_ = -1;
                    public const int AudioMixerOutputNoFieldNumber = 60;
                    private bool hasAudioMixerOutputNo;
                    private int audioMixerOutputNo_ = -1;
                    private output_type() {}
                    
                    public static output_type DefaultInstance {
                      get { return defaultInstance; }
                    }
                    
                    public override output_type DefaultInstanceForType {
                      get { return DefaultInstance; }
                    }
                    
                    protected override output_type ThisMessage {
                      get { return this; }
                    }
                    
                    public bool HasVideoCodecSettings {
                      get { return hasVideoCodecSettings; }
                    }
                    public global::FrameWork.Data.HardwareCodecs.stream_out.Types.h264.Types.settings VideoCodecSettings {
                      // Returns the h264 default instance when the field was never set, so callers
                      // get an empty message instead of null.
                      get { return videoCodecSettings_ ?? global::FrameWork.Data.HardwareCodecs.stream_out.Types.h264.Types.settings.DefaultInstance; }
                    }
                    
                    public bool HasAudioCodecSettings {
                      get { return hasAudioCodecSettings; }
                    }
                    public global::FrameWork.Data.HardwareCodecs.stream_out.Types.aac.Types.settings AudioCodecSettings {
                      get { return audioCodecSettings_ ?? global::FrameWork.Data.HardwareCodecs.stream_out.Types.aac.Types.settings.DefaultInstance; }
                    }
                    
                    public bool HasAudioSettings {
                      get { return hasAudioSettings; }
                    }
                    public global::FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type.Types.audio_settings_type AudioSettings {
                      get { return audioSettings_ ?? global::FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type.Types.audio_settings_type.DefaultInstance; }
                    }
                    
                    public scg::IList<global::FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type.Types.muxer_type> MuxersList {
                      get { return muxers_; }
                    }
                    public int MuxersCount {
                      get { return muxers_.Count; }
                    }
                    public global::FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type.Types.muxer_type GetMuxers(int index) {
                      return muxers_[index];
                    }
                    
                    public bool HasSwitcherOutputNo {
                      get { return hasSwitcherOutputNo; }
                    }
                    /// <summary>
                    /// Returns -1 when unset.
                    /// </summary>
                    public int SwitcherOutputNo {
                      get { return switcherOutputNo_; }
                    }
                    
                    public bool HasAudioMixerOutputNo {
                      get { return hasAudioMixerOutputNo; }
                    }
                    public int AudioMixerOutputNo {
                      get { return audioMixerOutputNo_; }
                    }
                    
                    public override bool IsInitialized {
                      get {
                        return true;
                      }
                    }

                    /// <summary>
                    /// Writes fields in field-number order, 10 through 60, each only when present,
                    /// and writes muxers only when the list is non-empty.
                    /// </summary>
                    public override void WriteTo(pb::ICodedOutputStream output) {
                      int size = SerializedSize;
                      string[] field_names = _outputTypeFieldNames;
                      if (hasVideoCodecSettings) {
                        output.WriteMessage(10, field_names[5], VideoCodecSettings);
                      }
                      if (hasAudioCodecSettings) {
                        output.WriteMessage(20, field_names[0], AudioCodecSettings);
                      }
                      if (hasAudioSettings) {
                        output.WriteMessage(30, field_names[2], AudioSettings);
                      }
                      if (muxers_.Count > 0) {
                        output.WriteMessageArray(40, field_names[3], muxers_);
                      }
                      if (hasSwitcherOutputNo) {
                        output.WriteInt32(50, field_names[4], SwitcherOutputNo);
                      }
                      if (hasAudioMixerOutputNo) {
                        output.WriteInt32(60, field_names[1], AudioMixerOutputNo);
                      }
                    }
                    
                    private int memoizedSerializedSize = -1;
                    public override int SerializedSize {
                      get {
                        int size = memoizedSerializedSize;
                        if (size != -1) return size;
                        
                        size = 0;
                        if (hasVideoCodecSettings) {
                          size += pb::CodedOutputStream.ComputeMessageSize(10, VideoCodecSettings);
                        }
                        if (hasAudioCodecSettings) {
                          size += pb::CodedOutputStream.ComputeMessageSize(20, AudioCodecSettings);
                        }
                        if (hasAudioSettings) {
                          size += pb::CodedOutputStream.ComputeMessageSize(30, AudioSettings);
                        }
                        foreach (global::FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type.Types.muxer_type element in MuxersList) {
                          size += pb::CodedOutputStream.ComputeMessageSize(40, element);
                        }
                        // Int32 uses varint encoding, so a negative value takes ten bytes: -1 in
                        // field 50 costs 2 tag bytes (400 needs two varint bytes) + 10 = 12, while
                        // 3 costs 2 + 1 = 3.
                        if (hasSwitcherOutputNo) {
                          size += pb::CodedOutputStream.ComputeInt32Size(50, SwitcherOutputNo);
                        }
                        if (hasAudioMixerOutputNo) {
                          size += pb::CodedOutputStream.ComputeInt32Size(60, AudioMixerOutputNo);
                        }
                        memoizedSerializedSize = size;
                        return size;
                      }
                    }
                    
                    public override int GetHashCode() {
                      int hash = GetType().GetHashCode();
                      // Only present fields join the XOR; muxers are XORed one by one, as outputs
                      // are in settings, so their order does not change the hash.
                      if (hasVideoCodecSettings) hash ^= videoCodecSettings_.GetHashCode();
                      if (hasAudioCodecSettings) hash ^= audioCodecSettings_.GetHashCode();
                      if (hasAudioSettings) hash ^= audioSettings_.GetHashCode();
                      foreach (global::FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type.Types.muxer_type i in muxers_)
                        hash ^= i.GetHashCode();
                      if (hasSwitcherOutputNo) hash ^= switcherOutputNo_.GetHashCode();
                      if (hasAudioMixerOutputNo) hash ^= audioMixerOutputNo_.GetHashCode();
                      return hash;
                    }
                    
                    public override bool Equals(object obj) {
                      output_type other = obj as output_type;
                      if (other == null) return false;
                      // A field differs when only one side has it, or when both have it and the
                      // values differ; values of absent fields are never compared.
                      if (hasVideoCodecSettings != other.hasVideoCodecSettings ||
                          (hasVideoCodecSettings && !videoCodecSettings_.Equals(other.videoCodecSettings_))) return false;
                      if (hasAudioCodecSettings != other.hasAudioCodecSettings ||
                          (hasAudioCodecSettings && !audioCodecSettings_.Equals(other.audioCodecSettings_))) return false;
                      if (hasAudioSettings != other.hasAudioSettings ||
                          (hasAudioSettings && !audioSettings_.Equals(other.audioSettings_))) return false;
                      // Muxers must match in count and in order.
                      if(muxers_.Count != other.muxers_.Count) { return false; }
                      for(int ix=0; ix < muxers_.Count; ix++) {
                        if(!muxers_[ix].Equals(other.muxers_[ix])) { return false; }
                      }
                      if (hasSwitcherOutputNo != other.hasSwitcherOutputNo ||
                          (hasSwitcherOutputNo && !switcherOutputNo_.Equals(other.switcherOutputNo_))) return false;
                      if (hasAudioMixerOutputNo != other.hasAudioMixerOutputNo ||
                          (hasAudioMixerOutputNo && !audioMixerOutputNo_.Equals(other.audioMixerOutputNo_))) return false;
                      return true;
                    }
                    
                    public override void PrintTo(global::System.IO.TextWriter writer) {
                      PrintField("video_codec_settings", hasVideoCodecSettings, videoCodecSettings_, writer);
                      PrintField("audio_codec_settings", hasAudioCodecSettings, audioCodecSettings_, writer);
                      PrintField("audio_settings", hasAudioSettings, audioSettings_, writer);
                      PrintField("muxers", muxers_, writer);
                      PrintField("switcher_output_no", hasSwitcherOutputNo, switcherOutputNo_, writer);
                      PrintField("audio_mixer_output_no", hasAudioMixerOutputNo, audioMixerOutputNo_, writer);
                    }
                    
                    /// <summary>
                    /// Follows the same parse path as settings.ParseFrom: fresh builder, merge,
                    /// then BuildParsed.
                    /// </summary>
                    public static output_type ParseFrom(pb::ByteString data) {
                      return CreateBuilder().MergeFrom(data).BuildParsed();
                    }
                    public static output_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
                      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
                    }
                    public static output_type ParseFrom(byte[] data) {
                      return CreateBuilder().MergeFrom(data).BuildParsed();
                    }
                    public static output_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
                      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
                    }
                    public static output_type ParseFrom(global::System.IO.Stream input) {
                      return CreateBuilder().MergeFrom(input).BuildParsed();
                    }
                    public static output_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
                      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
                    }
                    public static output_type ParseDelimitedFrom(global::System.IO.Stream input) {
                      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
                    }
                    public static output_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
                      return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
                    }
                    public static output_type ParseFrom(pb::ICodedInputStream input) {
                      return CreateBuilder().MergeFrom(input).BuildParsed();
                    }
                    public static output_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
                      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
                    }
                    
                    /// <summary>
                    /// Freezes the muxers list and returns this, so the defaultInstance initializer
                    /// can chain it.
                    /// </summary>
                    private output_type MakeReadOnly() {
                      muxers_.MakeReadOnly();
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
      #endregion
      
    }
  }
}

#endregion Designer generated code
