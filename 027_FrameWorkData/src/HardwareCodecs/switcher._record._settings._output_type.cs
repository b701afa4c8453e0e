/*
 * Holds the builder for the output_type message and the nested audio_settings_type message;
 * together they carry an output's video and audio codec settings, its audio level settings, a list
 * of muxers and two output numbers. The Builder keeps one output_type in result and copies it on
 * the first write through PrepareBuilder, so messages it has already handed out do not change when
 * it is edited later. Data enters through the typed setters, by merging another message, or by
 * reading the protobuf wire format, where each tag is matched to its field. audio_settings_type is
 * an immutable value with a memoized size, value equality, printing and ParseFrom entry points.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace FrameWork.Data.HardwareCodecs {
  #region Messages
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public sealed partial class switcher : pb::GeneratedMessageLite<switcher, switcher.Builder> {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public static partial class Types {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
      public sealed partial class record : pb::GeneratedMessageLite<record, record.Builder> {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public static partial class Types {
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
          public sealed partial class settings : pb::GeneratedMessageLite<settings, settings.Builder> {
            [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
            public static partial class Types {
              [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
              public sealed partial class output_type : pb::GeneratedMessageLite<output_type, output_type.Builder> {
                #region Construction
                /// <summary>
                /// Reading HardwareCodecs.Descriptor runs that class's static initializer before
                /// any output_type is used; the value itself is discarded.
                /// </summary>
                static output_type() {
                  object o = HardwareCodecs.Descriptor;
                }
                /// <summary>
                /// A new builder starts out sharing DefaultInstance and makes no copy until the
                /// first change.
                /// </summary>
                public static Builder CreateBuilder() { return new Builder(); }
                /// <summary>
                /// Seeds a builder with this message; the builder shares it and only copies it when
                /// a setter or merge first runs, so this instance is never modified.
                /// </summary>
                public override Builder ToBuilder() { return CreateBuilder(this); }
                public override Builder CreateBuilderForType() { return new Builder(); }
                public static Builder CreateBuilder(output_type prototype) {
                  return new Builder(prototype);
                }
                #endregion
                
                #region Builder
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
                public sealed partial class Builder : pb::GeneratedBuilderLite<output_type, Builder> {
                  /// <summary>
                  /// Returns the concrete builder so that the base class's chained calls keep the
                  /// Builder type.
                  /// </summary>
                  protected override Builder ThisBuilder {
                    get { return this; }
                  }
                  /// <summary>
                  /// True while result may be shared with callers or with DefaultInstance; any
                  /// mutation must first go through PrepareBuilder, which clears it.
                  /// </summary>
                  private bool resultIsReadOnly;
                  private output_type result;
                  
                  public Builder() {
                    result = DefaultInstance;
                    resultIsReadOnly = true;
                  }
                  /// <summary>
                  /// Shares cloneFrom directly and marks it read-only, so the copy is deferred
                  /// until a write happens.
                  /// </summary>
                  internal Builder(output_type cloneFrom) {
                    result = cloneFrom;
                    resultIsReadOnly = true;
                  }
                  
                  /// <summary>
                  /// Copy-on-write step called by every mutator: when result is shared, it
                  /// allocates a fresh output_type, clears the flag and then merges the old
                  /// contents back in. The flag must be cleared before MergeFrom runs, because
                  /// MergeFrom calls PrepareBuilder again and would otherwise recurse. Returns the
                  /// now-private result.
                  /// </summary>
                  private output_type PrepareBuilder() {
                    if (resultIsReadOnly) {
                      output_type original = result;
                      result = new output_type();
                      resultIsReadOnly = false;
                      MergeFrom(original);
                    }
                    return result;
                  }
                  
                  /// <summary>
                  /// Delegates to the message, so the builder reports the same completeness as the
                  /// output_type it would produce.
                  /// </summary>
                  public override bool IsInitialized {
                    get { return result.IsInitialized; }
                  }
                  
                  /// <summary>
                  /// The base class treats this as writable, so reading it forces the private copy.
                  /// </summary>
                  protected override output_type MessageBeingBuilt {
                    get { return PrepareBuilder(); }
                  }
                  
                  /// <summary>
                  /// Drops all changes by pointing back at the shared default rather than clearing
                  /// fields one by one; the next write copies again.
                  /// </summary>
                  public override Builder Clear() {
                    result = DefaultInstance;
                    resultIsReadOnly = true;
                    return this;
                  }
                  
                  /// <summary>
                  /// A read-only result can be shared by both builders, because each copies it
                  /// before writing. A result that is being edited is copied by merging, so the two
                  /// builders do not see each other's later changes.
                  /// </summary>
                  public override Builder Clone() {
                    if (resultIsReadOnly) {
                      return new Builder(result);
                    } else {
                      return new Builder().MergeFrom(result);
                    }
                  }
                  
                  public override output_type DefaultInstanceForType {
                    get { return global::FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type.DefaultInstance; }
                  }
                  
                  /// <summary>
                  /// When result is still shared it is returned as is. Otherwise it is marked
                  /// read-only here so that any later edit through this builder starts from a fresh
                  /// copy and leaves the returned message unchanged.
                  /// </summary>
                  public override output_type BuildPartial() {
                    if (resultIsReadOnly) {
                      return result;
                    }
                    resultIsReadOnly = true;
                    return result.MakeReadOnly();
                  }
                  
                  /// <summary>
                  /// Dispatches to the typed overload when the message is an output_type; any other
                  /// message kind goes to the base implementation.
                  /// </summary>
                  public override Builder MergeFrom(pb::IMessageLite other) {
                    if (other is output_type) {
                      return MergeFrom((output_type) other);
                    } else {
                      base.MergeFrom(other);
                      return this;
                    }
                  }
                  
                  /// <summary>
                  /// Merge rules: an incoming DefaultInstance is a no-op and is checked before
                  /// PrepareBuilder, so it causes no copy. Set sub-messages are merged into the
                  /// existing ones, muxers are appended after the current entries, and the two set
                  /// integers overwrite the current values. Fields that are unset in other are left
                  /// as they are.
                  /// </summary>
                  public override Builder MergeFrom(output_type other) {
                    if (other == global::FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type.DefaultInstance) return this;
                    PrepareBuilder();
                    if (other.HasVideoCodecSettings) {
                      MergeVideoCodecSettings(other.VideoCodecSettings);
                    }
                    if (other.HasAudioCodecSettings) {
                      MergeAudioCodecSettings(other.AudioCodecSettings);
                    }
                    if (other.HasAudioSettings) {
                      MergeAudioSettings(other.AudioSettings);
                    }
                    // Appends rather than replaces, so merging a message with 2 muxers into a
                    // builder that holds 1 leaves 3.
                    if (other.muxers_.Count != 0) {
                      result.muxers_.Add(other.muxers_);
                    }
                    if (other.HasSwitcherOutputNo) {
                      SwitcherOutputNo = other.SwitcherOutputNo;
                    }
                    if (other.HasAudioMixerOutputNo) {
                      AudioMixerOutputNo = other.AudioMixerOutputNo;
                    }
                    return this;
                  }
                  
                  /// <summary>
                  /// Reads without an extension registry; the two-argument overload does the work.
                  /// </summary>
                  public override Builder MergeFrom(pb::ICodedInputStream input) {
                    return MergeFrom(input, pb::ExtensionRegistry.Empty);
                  }
                  
                  /// <summary>
                  /// Reads tag after tag until the input ends, filling result directly. Each tag is
                  /// the field number shifted left by three, ORed with the wire type: 82 is field
                  /// 10 as a length-delimited message and 400 is field 50 as a varint. A
                  /// sub-message that appears more than once is merged with its earlier value
                  /// instead of replacing it, which follows the protobuf merge rule.
                  /// </summary>
                  public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
                    PrepareBuilder();
                    uint tag;
                    string field_name;
                    while (input.ReadTag(out tag, out field_name)) {
                    // A zero tag with a name comes from an input that identifies fields by name;
                    // the name is turned back into a tag through the parallel name and tag tables.
                    if(tag == 0 && field_name != null) {
                      // BinarySearch needs _outputTypeFieldNames to be sorted ordinally, and
                      // _outputTypeFieldTags must hold each tag at the same index as its name.
                      int field_ordinal = global::System.Array.BinarySearch(_outputTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
                      if(field_ordinal >= 0)
                        tag = _outputTypeFieldTags[field_ordinal];
                      else {
                        // Names that are not known are passed on as unknown fields and skipped,
                        // without going through the switch.
                        ParseUnknownField(input, extensionRegistry, tag, field_name);
                        continue;
                      }
                    }
                    switch (tag) {
                      case 0: {
                        // A real tag is never zero, so a zero tag that was not resolved by name is
                        // malformed input.
                        throw pb::InvalidProtocolBufferException.InvalidTag();
                      }
                      default: {
                        // An end-group tag ends this message when it is read as a nested group, so
                        // control returns to the caller's loop.
                        if (pb::WireFormat.IsEndGroupTag(tag)) {
                          return this;
                        }
                        ParseUnknownField(input, extensionRegistry, tag, field_name);
                        break;
                      }
                      // 82 is field 10, wire type 2: the h264 settings sub-message.
                      case 82: {
                        global::FrameWork.Data.HardwareCodecs.stream_out.Types.h264.Types.settings.Builder subBuilder = global::FrameWork.Data.HardwareCodecs.stream_out.Types.h264.Types.settings.CreateBuilder();
                        // Seeding the sub-builder with the current value makes a second occurrence
                        // of field 10 merge into the first.
                        if (result.hasVideoCodecSettings) {
                          subBuilder.MergeFrom(VideoCodecSettings);
                        }
                        input.ReadMessage(subBuilder, extensionRegistry);
                        VideoCodecSettings = subBuilder.BuildPartial();
                        break;
                      }
                      // 162 is field 20, wire type 2: the aac settings sub-message, read with the
                      // same merge-on-repeat pattern.
                      case 162: {
                        global::FrameWork.Data.HardwareCodecs.stream_out.Types.aac.Types.settings.Builder subBuilder = global::FrameWork.Data.HardwareCodecs.stream_out.Types.aac.Types.settings.CreateBuilder();
                        if (result.hasAudioCodecSettings) {
                          subBuilder.MergeFrom(AudioCodecSettings);
                        }
                        input.ReadMessage(subBuilder, extensionRegistry);
                        AudioCodecSettings = subBuilder.BuildPartial();
                        break;
                      }
                      // 242 is field 30, wire type 2: the audio_settings_type sub-message.
                      case 242: {
                        global::FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type.Types.audio_settings_type.Builder subBuilder = global::FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type.Types.audio_settings_type.CreateBuilder();
                        if (result.hasAudioSettings) {
                          subBuilder.MergeFrom(AudioSettings);
                        }
                        input.ReadMessage(subBuilder, extensionRegistry);
                        AudioSettings = subBuilder.BuildPartial();
                        break;
                      }
                      // 322 is field 40, wire type 2: each occurrence adds muxer_type entries to
                      // the end of result.muxers_, with DefaultInstance as the prototype.
                      case 322: {
                        input.ReadMessageArray(tag, field_name, result.muxers_, global::FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type.Types.muxer_type.DefaultInstance, extensionRegistry);
                        break;
                      }
                      // 400 is field 50, wire type 0: a varint read straight into the field, with
                      // the presence flag taken from the read's result.
                      case 400: {
                        result.hasSwitcherOutputNo = input.ReadInt32(ref result.switcherOutputNo_);
                        break;
                      }
                      // 480 is field 60, wire type 0: the audio mixer output number, read the same
                      // way as field 50.
                      case 480: {
                        result.hasAudioMixerOutputNo = input.ReadInt32(ref result.audioMixerOutputNo_);
                        break;
                      }
                    }
                  }
                  
                  return this;
                }
                  
                
                #region Properties
                /// <summary>
                /// Reads presence from result without copying, so it can be called on a shared
                /// message.
                /// </summary>
                public bool HasVideoCodecSettings {
                  get { return result.hasVideoCodecSettings; }
                }
                public global::FrameWork.Data.HardwareCodecs.stream_out.Types.h264.Types.settings VideoCodecSettings {
                  get { return result.VideoCodecSettings; }
                  set { SetVideoCodecSettings(value); }
                }
                /// <summary>
                /// Rejects null, then stores the given message itself and marks the field present.
                /// </summary>
                public Builder SetVideoCodecSettings(global::FrameWork.Data.HardwareCodecs.stream_out.Types.h264.Types.settings value) {
                  pb::ThrowHelper.ThrowIfNull(value, "value");
                  PrepareBuilder();
                  result.hasVideoCodecSettings = true;
                  result.videoCodecSettings_ = value;
                  return this;
                }
                /// <summary>
                /// Stores the builder's Build() output, a finished message, so later edits to
                /// builderForValue do not reach this field.
                /// </summary>
                public Builder SetVideoCodecSettings(global::FrameWork.Data.HardwareCodecs.stream_out.Types.h264.Types.settings.Builder builderForValue) {
                  pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                  PrepareBuilder();
                  result.hasVideoCodecSettings = true;
                  result.videoCodecSettings_ = builderForValue.Build();
                  return this;
                }
                /// <summary>
                /// Merges only when a non-default value is already present; otherwise value
                /// replaces the field. Example: an existing setting merged with a value that sets
                /// one more field keeps the old fields and adds the new one, through a temporary
                /// h264 settings builder.
                /// </summary>
                public Builder MergeVideoCodecSettings(global::FrameWork.Data.HardwareCodecs.stream_out.Types.h264.Types.settings value) {
                  pb::ThrowHelper.ThrowIfNull(value, "value");
                  PrepareBuilder();
                  if (result.hasVideoCodecSettings &&
                      result.videoCodecSettings_ != global::FrameWork.Data.HardwareCodecs.stream_out.Types.h264.Types.settings.DefaultInstance) {
                    result.videoCodecSettings_ = global::FrameWork.Data.HardwareCodecs.stream_out.Types.h264.Types.settings.CreateBuilder(result.videoCodecSettings_).MergeFrom(value).BuildPartial();
                  } else {
                    result.videoCodecSettings_ = value;
                  }
                  result.hasVideoCodecSettings = true;
                  return this;
                }
                /// <summary>
                /// Clears the presence flag and the reference together so that
                /// HasVideoCodecSettings and the stored value stay consistent.
                /// </summary>
                public Builder ClearVideoCodecSettings() {
                  PrepareBuilder();
                  result.hasVideoCodecSettings = false;
                  result.videoCodecSettings_ = null;
                  return this;
                }
                
                public bool HasAudioCodecSettings {
                  get { return result.hasAudioCodecSettings; }
                }
                public global::FrameWork.Data.HardwareCodecs.stream_out.Types.aac.Types.settings AudioCodecSettings {
                  get { return result.AudioCodecSettings; }
                  set { SetAudioCodecSettings(value); }
                }
                /// <summary>
                /// Same rule as SetVideoCodecSettings, applied to the aac settings.
                /// </summary>
                public Builder SetAudioCodecSettings(global::FrameWork.Data.HardwareCodecs.stream_out.Types.aac.Types.settings value) {
                  pb::ThrowHelper.ThrowIfNull(value, "value");
                  PrepareBuilder();
                  result.hasAudioCodecSettings = true;
                  result.audioCodecSettings_ = value;
                  return this;
                }
                public Builder SetAudioCodecSettings(global::FrameWork.Data.HardwareCodecs.stream_out.Types.aac.Types.settings.Builder builderForValue) {
                  pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                  PrepareBuilder();
                  result.hasAudioCodecSettings = true;
                  result.audioCodecSettings_ = builderForValue.Build();
                  return this;
                }
                /// <summary>
                /// Field-by-field merge when a non-default aac value already exists, plain
                /// replacement otherwise; the field is marked present in both cases.
                /// </summary>
                public Builder MergeAudioCodecSettings(global::FrameWork.Data.HardwareCodecs.stream_out.Types.aac.Types.settings value) {
                  pb::ThrowHelper.ThrowIfNull(value, "value");
                  PrepareBuilder();
                  if (result.hasAudioCodecSettings &&
                      result.audioCodecSettings_ != global::FrameWork.Data.HardwareCodecs.stream_out.Types.aac.Types.settings.DefaultInstance) {
                    result.audioCodecSettings_ = global::FrameWork.Data.HardwareCodecs.stream_out.Types.aac.Types.settings.CreateBuilder(result.audioCodecSettings_).MergeFrom(value).BuildPartial();
                  } else {
                    result.audioCodecSettings_ = value;
                  }
                  result.hasAudioCodecSettings = true;
                  return this;
                }
                /// <summary>
                /// Drops the aac settings and their presence flag.
                /// </summary>
                public Builder ClearAudioCodecSettings() {
                  PrepareBuilder();
                  result.hasAudioCodecSettings = false;
                  result.audioCodecSettings_ = null;
                  return this;
                }
                
                public bool HasAudioSettings {
                  get { return result.hasAudioSettings; }
                }
                public global::FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type.Types.audio_settings_type AudioSettings {
                  get { return result.AudioSettings; }
                  set { SetAudioSettings(value); }
                }
                /// <summary>
                /// Same rule as the other setters, for the audio_settings_type field.
                /// </summary>
                public Builder SetAudioSettings(global::FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type.Types.audio_settings_type value) {
                  pb::ThrowHelper.ThrowIfNull(value, "value");
                  PrepareBuilder();
                  result.hasAudioSettings = true;
                  result.audioSettings_ = value;
                  return this;
                }
                public Builder SetAudioSettings(global::FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type.Types.audio_settings_type.Builder builderForValue) {
                  pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                  PrepareBuilder();
                  result.hasAudioSettings = true;
                  result.audioSettings_ = builderForValue.Build();
                  return this;
                }
                /// <summary>
                /// Merges into an existing non-default audio_settings_type field by field,
                /// otherwise takes value as is.
                /// </summary>
                public Builder MergeAudioSettings(global::FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type.Types.audio_settings_type value) {
                  pb::ThrowHelper.ThrowIfNull(value, "value");
                  PrepareBuilder();
                  if (result.hasAudioSettings &&
                      result.audioSettings_ != global::FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type.Types.audio_settings_type.DefaultInstance) {
                    result.audioSettings_ = global::FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type.Types.audio_settings_type.CreateBuilder(result.audioSettings_).MergeFrom(value).BuildPartial();
                  } else {
                    result.audioSettings_ = value;
                  }
                  result.hasAudioSettings = true;
                  return this;
                }
                public Builder ClearAudioSettings() {
                  PrepareBuilder();
                  result.hasAudioSettings = false;
                  result.audioSettings_ = null;
                  return this;
                }
                
                /// <summary>
                /// Calls PrepareBuilder first so that the returned list belongs to this builder's
                /// private copy; changes made through it show up in the next build.
                /// </summary>
                public pbc::IPopsicleList<global::FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type.Types.muxer_type> MuxersList {
                  get { return PrepareBuilder().muxers_; }
                }
                [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification="Not providing Count forces collection initializers to be used")]
                public int MuxersCount {
                  // Read-only access goes straight to result without copying it.
                  get { return result.MuxersCount; }
                }
                public global::FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type.Types.muxer_type GetMuxers(int index) {
                  return result.GetMuxers(index);
                }
                /// <summary>
                /// Replaces the entry at index in place after a null check; index must address an
                /// existing entry.
                /// </summary>
                public Builder SetMuxers(int index, global::FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type.Types.muxer_type value) {
                  pb::ThrowHelper.ThrowIfNull(value, "value");
                  PrepareBuilder();
                  result.muxers_[index] = value;
                  return this;
                }
                /// <summary>
                /// Stores the builder's Build() output at index, not the builder itself.
                /// </summary>
                public Builder SetMuxers(int index, global::FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type.Types.muxer_type.Builder builderForValue) {
                  pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                  PrepareBuilder();
                  result.muxers_[index] = builderForValue.Build();
                  return this;
                }
                /// <summary>
                /// Rejects null and appends to the end of the list.
                /// </summary>
                public Builder AddMuxers(global::FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type.Types.muxer_type value) {
                  pb::ThrowHelper.ThrowIfNull(value, "value");
                  PrepareBuilder();
                  result.muxers_.Add(value);
                  return this;
                }
                public Builder AddMuxers(global::FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type.Types.muxer_type.Builder builderForValue) {
                  pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                  PrepareBuilder();
                  result.muxers_.Add(builderForValue.Build());
                  return this;
                }
                /// <summary>
                /// Appends every element of values in order after the current entries.
                /// </summary>
                public Builder AddRangeMuxers(scg::IEnumerable<global::FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type.Types.muxer_type> values) {
                  PrepareBuilder();
                  result.muxers_.Add(values);
                  return this;
                }
                /// <summary>
                /// Empties the list on the private copy; a message built earlier keeps its own
                /// entries.
                /// </summary>
                public Builder ClearMuxers() {
                  PrepareBuilder();
                  result.muxers_.Clear();
                  return this;
                }
                
                public bool HasSwitcherOutputNo {
                  get { return result.hasSwitcherOutputNo; }
                }
                public int SwitcherOutputNo {
                  get { return result.SwitcherOutputNo; }
                  set { SetSwitcherOutputNo(value); }
                }
                /// <summary>
                /// Marks the field present and stores value; the field is written on serialization
                /// even when value is -1.
                /// </summary>
                public Builder SetSwitcherOutputNo(int value) {
                  PrepareBuilder();
                  result.hasSwitcherOutputNo = true;
                  result.switcherOutputNo_ = value;
                  return this;
                }
                /// <summary>
                /// Clears the flag and stores -1 as the value.
                /// </summary>
                public Builder ClearSwitcherOutputNo() {
                  PrepareBuilder();
                  result.hasSwitcherOutputNo = false;
                  result.switcherOutputNo_ = -1;
                  return this;
                }
                
                public bool HasAudioMixerOutputNo {
                  get { return result.hasAudioMixerOutputNo; }
                }
                public int AudioMixerOutputNo {
                  get { return result.AudioMixerOutputNo; }
                  set { SetAudioMixerOutputNo(value); }
                }
                /// <summary>
                /// Sets the audio mixer output number and marks it present.
                /// </summary>
                public Builder SetAudioMixerOutputNo(int value) {
                  PrepareBuilder();
                  result.hasAudioMixerOutputNo = true;
                  result.audioMixerOutputNo_ = value;
                  return this;
                }
                /// <summary>
                /// Clears the flag and resets the stored value to -1, in the same way as
                /// ClearSwitcherOutputNo.
                /// </summary>
                public Builder ClearAudioMixerOutputNo() {
                  PrepareBuilder();
                  result.hasAudioMixerOutputNo = false;
                  result.audioMixerOutputNo_ = -1;
                  return this;
                }
                #endregion
                
              }
              #endregion
              
              [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
              [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
              public static partial class Types {
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
                public sealed partial class audio_settings_type : pb::GeneratedMessageLite<audio_settings_type, audio_settings_type.Builder> {
                  /// <summary>
                  /// One shared read-only instance; all its fields are unset, so LevelDb reads -20
                  /// and AgcEnabled reads false.
                  /// </summary>
                  private static readonly audio_settings_type defaultInstance = new audio_settings_type().MakeReadOnly();
                  /// <summary>
                  /// Sorted ordinally ("agc_enabled" before "level_db") so it can be
                  /// binary-searched by name; WriteTo indexes it as 1 for level_db and 0 for
                  /// agc_enabled.
                  /// </summary>
                  private static readonly string[] _audioSettingsTypeFieldNames = new string[] { "agc_enabled", "level_db" };
                  /// <summary>
                  /// Parallel to the names: 160 is field 20 as a varint (the bool) and 85 is field
                  /// 10 as fixed32 (the float).
                  /// </summary>
                  private static readonly uint[] _audioSettingsTypeFieldTags = new uint[] { 160, 85 };
                  
                  /// <summary>
                  /// Private so that new instances come only from this class and its builder.
                  /// </summary>
                  private audio_settings_type() { }
                  
                  public static audio_settings_type DefaultInstance {
                    get { return defaultInstance; }
                  }
                  
                  public override audio_settings_type DefaultInstanceForType {
                    get { return DefaultInstance; }
                  }
                  
                  protected override audio_settings_type ThisMessage {
                    get { return this; }
                  }
                  
                  public const int LevelDbFieldNumber = 10;
                  private bool hasLevelDb;
                  /// <summary>
                  /// LevelDb returns -20 when the field was never set; HasLevelDb tells this
                  /// default apart from an explicit -20.
                  /// </summary>
                  private float levelDb_ = -20F;
                  public bool HasLevelDb {
                    get { return hasLevelDb; }
                  }
                  public float LevelDb {
                    get { return levelDb_; }
                  }
                  
                  public const int AgcEnabledFieldNumber = 20;
                  private bool hasAgcEnabled;
                  private bool agcEnabled_;
                  public bool HasAgcEnabled {
                    get { return hasAgcEnabled; }
                  }
                  public bool AgcEnabled {
                    get { return agcEnabled_; }
                  }
                  
                  /// <summary>
                  /// Always true, because neither field is required.
                  /// </summary>
                  public override bool IsInitialized {
                    get {
                      return true;
                    }
                  }
                  
                  /// <summary>
                  /// Writes the fields in field-number order, level_db (10) before agc_enabled
                  /// (20), and only those that are present. Computing SerializedSize first fills
                  /// the memo.
                  /// </summary>
                  public override void WriteTo(pb::ICodedOutputStream output) {
                    int size = SerializedSize;
                    string[] field_names = _audioSettingsTypeFieldNames;
                    if (hasLevelDb) {
                      output.WriteFloat(10, field_names[1], LevelDb);
                    }
                    if (hasAgcEnabled) {
                      output.WriteBool(20, field_names[0], AgcEnabled);
                    }
                  }
                  
                  /// <summary>
                  /// -1 means not yet computed; no real size is negative.
                  /// </summary>
                  private int memoizedSerializedSize = -1;
                  /// <summary>
                  /// Sums the encoded size of each present field once and caches it, which relies
                  /// on the fields not changing afterwards. Example: both fields set gives 5
                  /// (1-byte tag for field 10 plus a 4-byte float) plus 3 (2-byte tag for field 20,
                  /// since 160 does not fit in 7 bits, plus a 1-byte bool), which is 8.
                  /// </summary>
                  public override int SerializedSize {
                    get {
                      int size = memoizedSerializedSize;
                      if (size != -1) return size;
                      
                      size = 0;
                      if (hasLevelDb) {
                        size += pb::CodedOutputStream.ComputeFloatSize(10, LevelDb);
                      }
                      if (hasAgcEnabled) {
                        size += pb::CodedOutputStream.ComputeBoolSize(20, AgcEnabled);
                      }
                      memoizedSerializedSize = size;
                      return size;
                    }
                  }
                  #region Equals
                  /// <summary>
                  /// Two instances are equal when the same fields are present and each present
                  /// value matches; stored values behind unset fields are ignored. Float values
                  /// compare with Equals, so two NaN levels count as equal.
                  /// </summary>
                  public override bool Equals(object obj) {
                    audio_settings_type other = obj as audio_settings_type;
                    if (other == null) {
                      return false;
                    }
                    if (hasLevelDb != other.hasLevelDb
                        || (hasLevelDb && !levelDb_.Equals(other.levelDb_))) {
                      return false;
                    }
                    if (hasAgcEnabled != other.hasAgcEnabled
                        || (hasAgcEnabled && !agcEnabled_.Equals(other.agcEnabled_))) {
                      return false;
                    }
                    return true;
                  }
                  #endregion
                  
                  /// <summary>
                  /// Starts from the type's hash and XORs in only present values, so instances that
                  /// Equals treats as equal get the same hash.
                  /// </summary>
                  public override int GetHashCode() {
                    int hash = GetType().GetHashCode();
                    if (hasLevelDb) hash ^= levelDb_.GetHashCode();
                    if (hasAgcEnabled) hash ^= agcEnabled_.GetHashCode();
                    return hash;
                  }
                  /// <summary>
                  /// Prints each field by its wire name, passing the presence flag so that the
                  /// printer can skip unset fields.
                  /// </summary>
                  public override void PrintTo(global::System.IO.TextWriter writer) {
                    PrintField("level_db", hasLevelDb, levelDb_, writer);
                    PrintField("agc_enabled", hasAgcEnabled, agcEnabled_, writer);
                  }
                  #region MergeFrom(stream) and Parse/Build(data)
                  
                  /// <summary>
                  /// Each ParseFrom overload merges the input into a fresh builder and returns
                  /// BuildParsed(); they differ only in the input type and whether an extension
                  /// registry is given.
                  /// </summary>
                  public static audio_settings_type ParseFrom(pb::ByteString data) {
                    return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
                  }
                  public static audio_settings_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
                    return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
                  }
                  public static audio_settings_type ParseFrom(byte[] data) {
                    return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
                  }
                  public static audio_settings_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
                    return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
                  }
                  public static audio_settings_type ParseFrom(global::System.IO.Stream input) {
                    return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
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
  #endregion
  
}

#endregion Designer generated code
