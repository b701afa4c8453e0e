/*
 * Holds two protocol buffer messages nested under display_settings. video_source_type carries an
 * enabled flag, video and audio source kinds with row numbers, a nested region, nested window
 * settings and a procamp number; region_type carries four integer edges. Each message keeps a
 * presence flag beside each value, and values are changed through its Builder. A builder shares a
 * read-only message until the first write, then copies it into a private instance that it mutates.
 * Parsing runs ParseFrom, then Builder.MergeFrom over a tag switch, then BuildParsed; writing runs
 * through SerializedSize and WriteTo, which check the same presence flags.
 */
using pb = global::Google.ProtocolBuffers;

namespace FrameWork.Data.Switcher {
    #region Messages
    public sealed partial class display_settings : pb::GeneratedMessageLite<display_settings, display_settings.Builder> {
        public static partial class Types {
            public sealed partial class video_source_type : pb::GeneratedMessageLite<video_source_type, video_source_type.Builder> {
                /// <summary>
                /// Returns the stored enum even when HasAudioType is false. After a builder clear
                /// the stored value is audio_source_none, so read HasAudioType to tell an explicit
                /// value from a reset one.
                /// </summary>
                public global::FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.audio_source_enum AudioType {
                  get { return audioType_; }
                }
                
                public bool HasAudioRowNumber {
                  get { return hasAudioRowNumber; }
                }
                /// <summary>
                /// Returns the stored row number whether or not it was set. A cleared builder
                /// leaves 0 here, so 0 with HasAudioRowNumber false means unset, while 0 with it
                /// true was written explicitly.
                /// </summary>
                public int AudioRowNumber {
                  get { return audioRowNumber_; }
                }
                
                public bool HasRect {
                  get { return hasRect; }
                }
                /// <summary>
                /// Falls back to the shared empty region_type when rect_ is null, as it is after
                /// ClearRect or on the default instance, so this getter does not hand back null.
                /// HasRect tells an absent rect from an empty one.
                /// </summary>
                public global::FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.region_type Rect {
                    get { return rect_ ?? global::FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.region_type.DefaultInstance; }
                }
                
                public bool HasWindowSettings {
                  get { return hasWindowSettings; }
                }
                public global::FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.window_settings_type WindowSettings {
                    // Uses the same null fallback as Rect: an absent window_settings_type reads as
                    // its DefaultInstance, and HasWindowSettings separates absent from empty.
                    get { return windowSettings_ ?? global::FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.window_settings_type.DefaultInstance; }
                }
                
                public bool HasWindowProcampNumber {
                    get { return hasWindowProcampNumber; }
                }
                /// <summary>
                /// ClearWindowProcampNumber resets the stored value to -1 rather than 0, so after a
                /// clear this returns -1 while HasWindowProcampNumber is false.
                /// </summary>
                public int WindowProcampNumber {
                    get { return windowProcampNumber_; }
                }
                
                /// <summary>
                /// Reports every instance as complete, regardless of which presence flags are set,
                /// so completeness checks on this message do not depend on its contents.
                /// </summary>
                public override bool IsInitialized {
                    get {
                        return true;
                    }
                }
                
                /// <summary>
                /// Emits only fields whose presence flag is set, in ascending tag order as listed
                /// in the tag table (800, 1600, 1608, 1680, 1688, 2002, 2082, 2160). The name
                /// passed with each value is taken by index from the alphabetically sorted name
                /// table; for example, field_names[2] is "enabled" and field_names[5] is
                /// "video_type". Reordering that table means updating these indexes.
                /// </summary>
                public override void WriteTo(pb::ICodedOutputStream output) {
                    int size = SerializedSize;
                    string[] field_names = _videoSourceTypeFieldNames;
                    // Field number 100 here and the parser's tag 800 describe the same field. A
                    // tag is the field number times 8 plus the wire type, and 100 * 8 + 0 (varint)
                    // = 800.
                    if (hasEnabled) {
                      output.WriteBool(100, field_names[2], Enabled);
                    }
                    // Enums go out as varints of their integer value; 200 * 8 + 0 = 1600, which is
                    // the case the parser uses for video_type.
                    if (hasVideoType) {
                      output.WriteEnum(200, field_names[5], (int) VideoType, VideoType);
                    }
                    if (hasVideoRowNumber) {
                      output.WriteInt32(VideoRowNumberFieldNumber, field_names[4], VideoRowNumber);
                    }
                    if (hasAudioType) {
                      output.WriteEnum(AudioTypeFieldNumber, field_names[1], (int) AudioType, AudioType);
                    }
                    if (hasAudioRowNumber) {
                      output.WriteInt32(AudioRowNumberFieldNumber, field_names[0], AudioRowNumber);
                    }
                    // Nested messages are written as a length prefix followed by the nested
                    // message's own encoding, whose length comes from the nested SerializedSize.
                    if (hasRect) {
                      output.WriteMessage(RectFieldNumber, field_names[3], Rect);
                    }
                    if (hasWindowSettings) {
                      output.WriteMessage(WindowSettingsFieldNumber, field_names[7], WindowSettings);
                    }
                    if (hasWindowProcampNumber) {
                      output.WriteInt32(WindowProcampNumberFieldNumber, field_names[6], WindowProcampNumber);
                    }
                }
                
                /// <summary>
                /// Computes the encoded length once and caches it. A value of -1 in
                /// memoizedSerializedSize means not yet computed, so any real size is returned from
                /// the cache afterwards, including 0 for a message with no fields present.
                /// </summary>
                public override int SerializedSize {
                    get { 
                        int size = memoizedSerializedSize;
                        if (size != -1) return size;
                        
                        // Each Compute*Size call counts the tag bytes plus the value bytes. For
                        // example, with Enabled alone present, tag 800 needs two varint bytes
                        // because it exceeds 127, and a bool takes one byte, giving a total of 3.
                        size = 0;
                        if (hasEnabled) {
                          size += pb::CodedOutputStream.ComputeBoolSize(100, Enabled);
                        }
                        if (hasVideoType) {
                          size += pb::CodedOutputStream.ComputeEnumSize(200, (int) VideoType);
                        }
                        if (hasVideoRowNumber) {
                          size += pb::CodedOutputStream.ComputeInt32Size(VideoRowNumberFieldNumber, VideoRowNumber);
                        }
                        if (hasAudioType) {
                          size += pb::CodedOutputStream.ComputeEnumSize(AudioTypeFieldNumber, (int) AudioType);
                        }
                        if (hasAudioRowNumber) {
                          size += pb::CodedOutputStream.ComputeInt32Size(AudioRowNumberFieldNumber, AudioRowNumber);
                        }
                        // ComputeMessageSize adds the tag, the varint length prefix and the nested
                        // message's SerializedSize, which the nested instance caches in turn.
                        if (hasRect) {
                          size += pb::CodedOutputStream.ComputeMessageSize(RectFieldNumber, Rect);
                        }
                        if (hasWindowSettings) {
                          size += pb::CodedOutputStream.ComputeMessageSize(WindowSettingsFieldNumber, WindowSettings);
                        }
                        if (hasWindowProcampNumber) {
                          size += pb::CodedOutputStream.ComputeInt32Size(WindowProcampNumberFieldNumber, WindowProcampNumber);
                        }
                        // Stores the size so later WriteTo and SerializedSize calls on this
                        // instance reuse it instead of walking the fields again.
                        memoizedSerializedSize = size;
                        return size;
                    }
                }
                
                /// <summary>
                /// Starts from the type's hash and XORs in the hash of each present field. Absent
                /// fields add nothing, which matches Equals ignoring the stored values of absent
                /// fields, so equal messages produce equal hashes.
                /// </summary>
                public override int GetHashCode() {
                    int hash = GetType().GetHashCode();
                    if (hasEnabled) hash ^= enabled_.GetHashCode();
                    if (hasVideoType) hash ^= videoType_.GetHashCode();
                    if (hasVideoRowNumber) hash ^= videoRowNumber_.GetHashCode();
                    if (hasAudioType) hash ^= audioType_.GetHashCode();
                    if (hasAudioRowNumber) hash ^= audioRowNumber_.GetHashCode();
                    if (hasRect) hash ^= Rect.GetHashCode();
                    if (hasWindowSettings) hash ^= WindowSettings.GetHashCode();
                    if (hasWindowProcampNumber) hash ^= windowProcampNumber_.GetHashCode();
                    return hash;
                }
                
                /// <summary>
                /// Two messages are equal when each pair of presence flags matches and, for present
                /// fields, the values match. A message with VideoRowNumber explicitly set to 0 is
                /// not equal to one where it was cleared, even though both getters return 0.
                /// </summary>
                public override bool Equals(object obj) {
                  video_source_type other = obj as video_source_type;
                  if (other == null) return false;
                  if (hasEnabled != other.hasEnabled || (hasEnabled && !enabled_.Equals(other.enabled_))) return false;
                  if (hasVideoType != other.hasVideoType || (hasVideoType && !videoType_.Equals(other.videoType_))) return false;
                  if (hasVideoRowNumber != other.hasVideoRowNumber || (hasVideoRowNumber && !videoRowNumber_.Equals(other.videoRowNumber_))) return false;
                  if (hasAudioType != other.hasAudioType || (hasAudioType && !audioType_.Equals(other.audioType_))) return false;
                  if (hasAudioRowNumber != other.hasAudioRowNumber || (hasAudioRowNumber && !audioRowNumber_.Equals(other.audioRowNumber_))) return false;
                  // Nested messages are compared with their own Equals, field by field, not by
                  // reference.
                  if (hasRect != other.hasRect || (hasRect && !rect_.Equals(other.rect_))) return false;
                  if (hasWindowSettings != other.hasWindowSettings || (hasWindowSettings && !windowSettings_.Equals(other.windowSettings_))) return false;
                  if (hasWindowProcampNumber != other.hasWindowProcampNumber || (hasWindowProcampNumber && !windowProcampNumber_.Equals(other.windowProcampNumber_))) return false;
                  return true;
                }
                
                /// <summary>
                /// Writes a text form using the proto field names. Each presence flag is handed to
                /// PrintField along with the value, so the shared helper decides how absent fields
                /// are treated.
                /// </summary>
                public override void PrintTo(global::System.IO.TextWriter writer) {
                    PrintField("enabled", hasEnabled, enabled_, writer);
                    PrintField("video_type", hasVideoType, videoType_, writer);
                    PrintField("video_row_number", hasVideoRowNumber, videoRowNumber_, writer);
                    PrintField("audio_type", hasAudioType, audioType_, writer);
                    PrintField("audio_row_number", hasAudioRowNumber, audioRowNumber_, writer);
                    PrintField("rect", hasRect, rect_, writer);
                    PrintField("window_settings", hasWindowSettings, windowSettings_, writer);
                    PrintField("window_procamp_number", hasWindowProcampNumber, windowProcampNumber_, writer);
                }
                
                /// <summary>
                /// Every ParseFrom and ParseDelimitedFrom overload here follows the same path: a
                /// fresh builder, MergeFrom over the input, then BuildParsed to produce the
                /// message. Overloads that take an ExtensionRegistry pass it down to
                /// ParseUnknownField for fields the switch does not know.
                /// </summary>
                public static video_source_type ParseFrom(pb::ByteString data) {
                  return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
                }
                public static video_source_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
                  return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
                }
                public static video_source_type ParseFrom(byte[] data) {
                  return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
                }
                public static video_source_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
                  return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
                }
                public static video_source_type ParseFrom(global::System.IO.Stream input) {
                  return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
                }
                public static video_source_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
                  return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
                }
                /// <summary>
                /// Reads a varint length prefix first and then exactly that many bytes. This lets
                /// several messages written back to back with their lengths be read one after
                /// another from one stream.
                /// </summary>
                public static video_source_type ParseDelimitedFrom(global::System.IO.Stream input) {
                  return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
                }
                public static video_source_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
                  return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
                }
                public static video_source_type ParseFrom(pb::ICodedInputStream input) {
                  return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
                }
                public static video_source_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
                  return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
                }

                /// <summary>
                /// Returns the same instance unchanged. Whether a message may still be written is
                /// tracked by the owning builder's resultIsReadOnly flag, not by the message.
                /// </summary>
                private video_source_type MakeReadOnly() {
                    return this;
                }
                
                public static Builder CreateBuilder() { return new Builder(); }
                /// <summary>
                /// ToBuilder hands this instance to a builder that shares it until its first
                /// change, so converting to a builder copies nothing unless a value is then set.
                /// </summary>
                public override Builder ToBuilder() { return CreateBuilder(this); }
                public override Builder CreateBuilderForType() { return new Builder(); }
                public static Builder CreateBuilder(video_source_type prototype) {
                  return new Builder(prototype);
                }
                
                /// <summary>
                /// Runs before the type is first used, and creates the default instance with no
                /// presence flags set. The name table must stay in ordinal sort order because the
                /// parser binary-searches it. Each tag sits at the same index as its name; for
                /// example, index 2 holds "enabled" and 800.
                /// </summary>
                static video_source_type() {
                  defaultInstance = new video_source_type().MakeReadOnly();
                  _videoSourceTypeFieldNames = new string[] { "audio_row_number", "audio_type", "enabled", "rect", "video_row_number", "video_type", "window_procamp_number", "window_settings" };
                  _videoSourceTypeFieldTags = new uint[] { 1688, 1680, 800, 2002, 1608, 1600, 2160, 2082 };
                  // Reads the Descriptor property of SwitcherDisplaySettings so that type's static
                  // initialization runs whenever this one initializes; the comparison result is
                  // discarded.
                  object.ReferenceEquals(global::FrameWork.Data.Switcher.SwitcherDisplaySettings.Descriptor, null);
                }
                
                /// <summary>
                /// Builds video_source_type messages with copy-on-write. The builder points at a
                /// possibly shared message while resultIsReadOnly is true, and copies it into a
                /// private instance on the first write.
                /// </summary>
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                public sealed class Builder : pb::GeneratedBuilderLite<video_source_type, Builder> {
                    /// <summary>
                    /// True while result may be shared: the default instance, a prototype, or a
                    /// message already returned by BuildPartial. Setters call PrepareBuilder before
                    /// touching result, so such shared instances are copied rather than written.
                    /// </summary>
                    private bool resultIsReadOnly;
                    private video_source_type result;
                    
                    protected override video_source_type.Builder ThisBuilder {
                        get { return this; }
                    }
                    
                    /// <summary>
                    /// Starts from the shared default instance without allocating; a new message is
                    /// created only when a value is first set.
                    /// </summary>
                    public Builder() {
                      result = global::FrameWork.Data.Switcher.display_settings.Types.video_source_type.DefaultInstance;
                      resultIsReadOnly = true;
                    }
                    
                    /// <summary>
                    /// Shares cloneFrom rather than copying it. The flag forces a copy before the
                    /// first change, so the prototype keeps its values.
                    /// </summary>
                    internal Builder(video_source_type cloneFrom) {
                      result = cloneFrom;
                      resultIsReadOnly = true;
                    }
                    
                    /// <summary>
                    /// Performs the copy-on-write step. The flag is cleared before
                    /// MergeFrom(original) so the PrepareBuilder call inside that MergeFrom returns
                    /// at once instead of copying again. When original is the default instance,
                    /// MergeFrom returns immediately and the new instance stays empty.
                    /// </summary>
                    private video_source_type PrepareBuilder() {
                      if (resultIsReadOnly) {
                        video_source_type original = result;
                        result = new video_source_type();
                        resultIsReadOnly = false;
                        MergeFrom(original);
                      }
                      return result;
                    }
                    
                    public override bool IsInitialized {
                      get { return result.IsInitialized; }
                    }
                    
                    /// <summary>
                    /// Base-class code that reaches the message through this property triggers the
                    /// copy first and then works on the writable instance.
                    /// </summary>
                    protected override video_source_type MessageBeingBuilt {
                      get { return PrepareBuilder(); }
                    }
                    
                    /// <summary>
                    /// Drops back to the shared default instance rather than clearing fields one by
                    /// one. Messages already built from this builder keep their values, because the
                    /// next write works on a fresh copy.
                    /// </summary>
                    public override Builder Clear() {
                      result = global::FrameWork.Data.Switcher.display_settings.Types.video_source_type.DefaultInstance;
                      resultIsReadOnly = true;
                      return this;
                    }
                    
                    /// <summary>
                    /// A read-only result can be shared by both builders, because either one copies
                    /// before writing. A writable result is copied through MergeFrom so the two
                    /// builders do not write into one instance.
                    /// </summary>
                    public override Builder Clone() {
                      if (resultIsReadOnly) {
                        return new Builder(result);
                      } else {
                        return new Builder().MergeFrom(result);
                      }
                    }

                    public override video_source_type DefaultInstanceForType {
                      get { return global::FrameWork.Data.Switcher.display_settings.Types.video_source_type.DefaultInstance; }
                    }
                    
                    /// <summary>
                    /// Returns the message and marks it read-only, so a later setter on this
                    /// builder copies first and the returned message keeps its values. Example:
                    /// build m1 with Enabled false, then call SetEnabled(true) and build m2; m1
                    /// still reads false.
                    /// </summary>
                    public override video_source_type BuildPartial() {
                      if (resultIsReadOnly) {
                        return result;
                      }
                      resultIsReadOnly = true;
                      return result.MakeReadOnly();
                    }
                    
                    /// <summary>
                    /// Dispatches to the typed overload for video_source_type and leaves other
                    /// message types to the base builder.
                    /// </summary>
                    public override Builder MergeFrom(pb::IMessageLite other) {
                      if (other is video_source_type) {
                        return MergeFrom((video_source_type) other);
                      } else {
                        base.MergeFrom(other);
                        return this;
                      }
                    }
                    
                    /// <summary>
                    /// Copies each field present in other: scalars and enums overwrite, while
                    /// nested messages merge. Fields absent in other keep their current values.
                    /// Example: this builder holds VideoRowNumber 4 and Rect {Left 1}, and other
                    /// holds VideoRowNumber 7 and Rect {Top 2}; the result is VideoRowNumber 7 and
                    /// Rect {Left 1, Top 2}.
                    /// </summary>
                    public override Builder MergeFrom(video_source_type other) {
                      // The default instance has no fields present, so merging it would change
                      // nothing; returning early also avoids forcing a copy.
                      if (other == global::FrameWork.Data.Switcher.display_settings.Types.video_source_type.DefaultInstance) return this;
                      PrepareBuilder();
                      // Each assignment goes through the builder's setter, which sets the presence
                      // flag along with the value.
                      if (other.HasEnabled) {
                        Enabled = other.Enabled;
                      }
                      if (other.HasVideoType) {
                        VideoType = other.VideoType;
                      }
                      if (other.HasVideoRowNumber) {
                        VideoRowNumber = other.VideoRowNumber;
                      }
                      if (other.HasAudioType) {
                        AudioType = other.AudioType;
                      }
                      if (other.HasAudioRowNumber) {
                        AudioRowNumber = other.AudioRowNumber;
                      }
                      if (other.HasRect) {
                        MergeRect(other.Rect);
                      }
                      if (other.HasWindowSettings) {
                        MergeWindowSettings(other.WindowSettings);
                      }
                      if (other.HasWindowProcampNumber) {
                        WindowProcampNumber = other.WindowProcampNumber;
                      }
                      return this;
                    }
                    
                    public override Builder MergeFrom(pb::ICodedInputStream input) {
                      return MergeFrom(input, pb::ExtensionRegistry.Empty);
                    }
                    
                    /// <summary>
                    /// Reads tags until ReadTag reports the end of input, updating result in place
                    /// after one PrepareBuilder call. A scalar that appears more than once keeps
                    /// the last value read, while nested messages are merged.
                    /// </summary>
                    public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
                      PrepareBuilder();
                      uint tag;
                      string field_name;
                      while (input.ReadTag(out tag, out field_name)) {
                        // A zero tag with a field name comes from input that identifies fields by
                        // name. The name is binary-searched in the sorted name table and swapped
                        // for its numeric tag, so both forms reach the same switch case; for
                        // example, "rect" at index 3 becomes 2002.
                        if(tag == 0 && field_name != null) {
                          int field_ordinal = global::System.Array.BinarySearch(_videoSourceTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
                          if(field_ordinal >= 0)
                            tag = _videoSourceTypeFieldTags[field_ordinal];
                          else {
                            // Names not in the table are passed to ParseUnknownField, and the loop
                            // moves on without reaching the switch.
                            ParseUnknownField(input, extensionRegistry, tag, field_name);
                            continue;
                          }
                        }
                        switch (tag) {
                          // Tag 0 without a usable name is not a valid field and aborts parsing
                          // with an exception.
                          case 0: {
                            throw pb::InvalidProtocolBufferException.InvalidTag();
                          }
                          default: {
                            // An end-group tag closes this message when it was read as a group, so
                            // parsing stops here and returns to the caller.
                            if (pb::WireFormat.IsEndGroupTag(tag)) {
                              return this;
                            }
                            // Unrecognized tags go to ParseUnknownField, with the registry passed
                            // in, instead of failing the parse.
                            ParseUnknownField(input, extensionRegistry, tag, field_name);
                            break;
                          }
                          // ReadBool returns whether a value was read, and that result becomes the
                          // presence flag; the int32 cases below use the same pattern.
                          case 800: {
                            result.hasEnabled = input.ReadBool(ref result.enabled_);
                            break;
                          }
                          // Sets hasVideoType only when ReadEnum returns true; when it returns
                          // false the flag is left as it was. The audio_type case below works the
                          // same way.
                          case 1600: {
                            object unknown_videoType;
                            if(input.ReadEnum(ref result.videoType_, out unknown_videoType)) {
                              result.hasVideoType = true;
                            }
                            break;
                          }
                          case 1608: {
                            result.hasVideoRowNumber = input.ReadInt32(ref result.videoRowNumber_);
                            break;
                          }
                          case 1680: {
                            object unknown_audioType;
                            if(input.ReadEnum(ref result.audioType_, out unknown_audioType)) {
                              result.hasAudioType = true;
                            }
                            break;
                          }
                          case 1688: {
                            result.hasAudioRowNumber = input.ReadInt32(ref result.audioRowNumber_);
                            break;
                          }
                          // If a rect is already present, its fields are loaded into a fresh
                          // sub-builder before the stream's bytes are merged on top, so a rect
                          // that appears twice combines both. Assigning the result through the
                          // Rect property goes through SetRect, which sets hasRect.
                          case 2002: {
                            global::FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.region_type.Builder subBuilder = global::FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.region_type.CreateBuilder();
                            if (result.hasRect) {
                              subBuilder.MergeFrom(Rect);
                            }
                            input.ReadMessage(subBuilder, extensionRegistry);
                            Rect = subBuilder.BuildPartial();
                            break;
                          }
                          // Applies the same merge-then-read pattern as the rect case to
                          // window_settings_type.
                          case 2082: {
                            global::FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.window_settings_type.Builder subBuilder = global::FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.window_settings_type.CreateBuilder();
                            if (result.hasWindowSettings) {
                              subBuilder.MergeFrom(WindowSettings);
                            }
                            input.ReadMessage(subBuilder, extensionRegistry);
                            WindowSettings = subBuilder.BuildPartial();
                            break;
                          }
                          case 2160: {
                            result.hasWindowProcampNumber = input.ReadInt32(ref result.windowProcampNumber_);
                            break;
                          }
                        }
                      }
                      
                      return this;
                    }
                    
                    
                    public bool HasEnabled {
                      get { return result.hasEnabled; }
                    }
                    /// <summary>
                    /// Getters read result directly and do not copy; only the setter path goes
                    /// through PrepareBuilder.
                    /// </summary>
                    public bool Enabled {
                      get { return result.Enabled; }
                      set { SetEnabled(value); }
                    }
                    public Builder SetEnabled(bool value) {
                      PrepareBuilder();
                      result.hasEnabled = true;
                      result.enabled_ = value;
                      return this;
                    }
                    /// <summary>
                    /// Resets the stored value to true, so after a clear Enabled reads true while
                    /// HasEnabled is false.
                    /// </summary>
                    public Builder ClearEnabled() {
                      PrepareBuilder();
                      result.hasEnabled = false;
                      result.enabled_ = true;
                      return this;
                    }
                    
                    public bool HasVideoType {
                      get { return result.hasVideoType; }
                    }
                    public global::FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.video_source_enum VideoType {
                      get { return result.VideoType; }
                      set { SetVideoType(value); }
                    }
                    public Builder SetVideoType(global::FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.video_source_enum value) {
                      PrepareBuilder();
                      result.hasVideoType = true;
                      result.videoType_ = value;
                      return this;
                    }
                    /// <summary>
                    /// Resets the value to video_source_none while clearing the flag, so VideoType
                    /// reads that value while HasVideoType is false.
                    /// </summary>
                    public Builder ClearVideoType() {
                      PrepareBuilder();
                      result.hasVideoType = false;
                      result.videoType_ = global::FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.video_source_enum.video_source_none;
                      return this;
                    }
                    
                    public bool HasVideoRowNumber {
                        get { return result.hasVideoRowNumber; }
                    }
                    public int VideoRowNumber {
                        get { return result.VideoRowNumber; }
                        set { SetVideoRowNumber(value); }
                    }
                    public Builder SetVideoRowNumber(int value) {
                        PrepareBuilder();
                        result.hasVideoRowNumber = true;
                        result.videoRowNumber_ = value;
                        return this;
                    }
                    /// <summary>
                    /// Resets the row number to 0; HasVideoRowNumber then separates this from an
                    /// explicit 0.
                    /// </summary>
                    public Builder ClearVideoRowNumber() {
                        PrepareBuilder();
                        result.hasVideoRowNumber = false;
                        result.videoRowNumber_ = 0;
                        return this;
                    }
                
                    public bool HasAudioType {
                      get { return result.hasAudioType; }
                    }
                    public global::FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.audio_source_enum AudioType {
                      get { return result.AudioType; }
                      set { SetAudioType(value); }
                    }
                    public Builder SetAudioType(global::FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.audio_source_enum value) {
                      PrepareBuilder();
                      result.hasAudioType = true;
                      result.audioType_ = value;
                      return this;
                    }
                    /// <summary>
                    /// Resets the value to audio_source_none, which matches what the getter reports
                    /// for an unset audio type.
                    /// </summary>
                    public Builder ClearAudioType() {
                      PrepareBuilder();
                      result.hasAudioType = false;
                      result.audioType_ = global::FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.audio_source_enum.audio_source_none;
                      return this;
                    }
                
                    public bool HasAudioRowNumber {
                        get { return result.hasAudioRowNumber; }
                    }
                    public int AudioRowNumber {
                        get { return result.AudioRowNumber; }
                        set { SetAudioRowNumber(value); }
                    }
                    public Builder SetAudioRowNumber(int value) {
                        PrepareBuilder();
                        result.hasAudioRowNumber = true;
                        result.audioRowNumber_ = value;
                        return this;
                    }
                    /// <summary>
                    /// Resets the value to 0 together with the flag, the same as the video row
                    /// number.
                    /// </summary>
                    public Builder ClearAudioRowNumber() {
                        PrepareBuilder();
                        result.hasAudioRowNumber = false;
                        result.audioRowNumber_ = 0;
                        return this;
                    }
                    
                    public bool HasRect {
                        get { return result.hasRect; }
                    }
                    public global::FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.region_type Rect {
                        get { return result.Rect; }
                        set { SetRect(value); }
                    }
                    /// <summary>
                    /// Rejects null before PrepareBuilder runs, so a failed call leaves the builder
                    /// as it was without forcing a copy. The passed message replaces any current
                    /// rect without merging.
                    /// </summary>
                    public Builder SetRect(global::FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.region_type value) {
                        pb::ThrowHelper.ThrowIfNull(value, "value");
                        PrepareBuilder();
                        result.hasRect = true;
                        result.rect_ = value;
                        return this;
                    }
                    /// <summary>
                    /// Stores the message that Build returns from the given sub-builder, replacing
                    /// any current rect without merging.
                    /// </summary>
                    public Builder SetRect(global::FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.region_type.Builder builderForValue) {
                        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                        PrepareBuilder();
                        result.hasRect = true;
                        result.rect_ = builderForValue.Build();
                        return this;
                    }
                    /// <summary>
                    /// Combines value into the current rect field by field instead of replacing it.
                    /// Example: current Rect {Left 1, Top 2} merged with {Top 5, Bottom 9} gives
                    /// {Left 1, Top 5, Bottom 9}.
                    /// </summary>
                    public Builder MergeRect(global::FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.region_type value) {
                        pb::ThrowHelper.ThrowIfNull(value, "value");
                        PrepareBuilder();
                        // When no rect is present, or the shared default instance is stored, there
                        // is nothing to keep, so value is stored directly. Otherwise a builder
                        // seeded from the current rect merges value, and its partial build becomes
                        // the new rect.
                        if (result.hasRect &&
                            result.rect_ != global::FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.region_type.DefaultInstance) {
                            result.rect_ = global::FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.region_type.CreateBuilder(result.rect_).MergeFrom(value).BuildPartial();
                        } else {
                            result.rect_ = value;
                        }
                        result.hasRect = true;
                        return this;
                    }
                    /// <summary>
                    /// Stores null rather than the default instance; the message's Rect getter
                    /// substitutes the default instance on read.
                    /// </summary>
                    public Builder ClearRect() {
                        PrepareBuilder();
                        result.hasRect = false;
                        result.rect_ = null;
                        return this;
                    }

                    public bool HasWindowSettings {
                        get { return result.hasWindowSettings; }
                    }
                    public global::FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.window_settings_type WindowSettings {
                        get { return result.WindowSettings; }
                        set { SetWindowSettings(value); }
                    }
                    /// <summary>
                    /// Rejects null before any copy is made, then replaces any current window
                    /// settings.
                    /// </summary>
                    public Builder SetWindowSettings(global::FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.window_settings_type value) {
                        pb::ThrowHelper.ThrowIfNull(value, "value");
                        PrepareBuilder();
                        result.hasWindowSettings = true;
                        result.windowSettings_ = value;
                        return this;
                    }
                    /// <summary>
                    /// Stores the message that Build produces from the given sub-builder, replacing
                    /// any current window settings.
                    /// </summary>
                    public Builder SetWindowSettings(global::FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.window_settings_type.Builder builderForValue) {
                        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                        PrepareBuilder();
                        result.hasWindowSettings = true;
                        result.windowSettings_ = builderForValue.Build();
                        return this;
                    }
                    /// <summary>
                    /// Merges field by field like MergeRect. The value is stored directly when
                    /// nothing or the default instance is present; otherwise it is combined through
                    /// a builder seeded with the current value.
                    /// </summary>
                    public Builder MergeWindowSettings(global::FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.window_settings_type value) {
                        pb::ThrowHelper.ThrowIfNull(value, "value");
                        PrepareBuilder();
                        if (result.hasWindowSettings &&
                            result.windowSettings_ != global::FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.window_settings_type.DefaultInstance) {
                            result.windowSettings_ = global::FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.window_settings_type.CreateBuilder(result.windowSettings_).MergeFrom(value).BuildPartial();
                        } else {
                            result.windowSettings_ = value;
                        }
                        result.hasWindowSettings = true;
                        return this;
                    }
                    /// <summary>
                    /// Stores null, and the message getter falls back to the default instance.
                    /// </summary>
                    public Builder ClearWindowSettings() {
                        PrepareBuilder();
                        result.hasWindowSettings = false;
                        result.windowSettings_ = null;
                        return this;
                    }

                    public bool HasWindowProcampNumber {
                        get { return result.hasWindowProcampNumber; }
                    }
                    public int WindowProcampNumber {
                        get { return result.WindowProcampNumber; }
                        set { SetWindowProcampNumber(value); }
                    }
                    public Builder SetWindowProcampNumber(int value) {
                        PrepareBuilder();
                        result.hasWindowProcampNumber = true;
                        result.windowProcampNumber_ = value;
                        return this;
                    }
                    /// <summary>
                    /// Resets the value to -1, not 0, so a cleared builder reports -1 from
                    /// WindowProcampNumber with HasWindowProcampNumber false.
                    /// </summary>
                    public Builder ClearWindowProcampNumber() {
                        PrepareBuilder();
                        result.hasWindowProcampNumber = false;
                        result.windowProcampNumber_ = -1;
                        return this;
                    }
                }
                
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                public static partial class Types {
                    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                    public sealed partial class region_type : pb::GeneratedMessageLite<region_type, region_type.Builder> {
                        /// <summary>
                        /// Static initializers run in textual order, so the default instance exists
                        /// before the tables. It comes from the private constructor and has no
                        /// presence flags set.
                        /// </summary>
                        private static readonly region_type defaultInstance = new region_type().MakeReadOnly();
                        /// <summary>
                        /// Keeps the name table in ordinal order for the parser's binary search,
                        /// with each tag at its name's index: bottom 824, left 800, right 808, top
                        /// 816. These are field numbers 103, 100, 101 and 102 times 8, plus varint
                        /// wire type 0.
                        /// </summary>
                        private static readonly string[] _regionTypeFieldNames = new string[] { "bottom", "left", "right", "top" };
                        private static readonly uint[] _regionTypeFieldTags = new uint[] { 824, 800, 808, 816 };
                        
                        /// <summary>
                        /// Private, so instances are created inside this type, for example by the
                        /// default-instance initializer and by the builder's copy step.
                        /// </summary>
                        private region_type() { }

                        public static region_type DefaultInstance {
                            get { return defaultInstance; }
                        }
                        
                        public override region_type DefaultInstanceForType {
                            get { return DefaultInstance; }
                        }
                        
                        protected override region_type ThisMessage {
                            get { return this; }
                        }

                        /// <summary>Field number for the "left" field.</summary>
                        public const int LeftFieldNumber = 100;
                        /// <summary>
                        /// Tracks presence apart from the value so an explicit 0 can be told from
                        /// an unset field. Equals, GetHashCode, SerializedSize and WriteTo all
                        /// consult this flag.
                        /// </summary>
                        private bool hasLeft;
                        private int left_;
                        public bool HasLeft {
                            get { return hasLeft; }
                        }
                        public int Left {
                            get { return left_; }
                        }
                        
                        /// <summary>Field number for the "right" field.</summary>
                        public const int RightFieldNumber = 101;
                        private bool hasRight;
                        private int right_;
                        public bool HasRight {
                            get { return hasRight; }
                        }
                        
                        /// <summary>Field number for the "top" field.</summary>
                        public const int TopFieldNumber = 102;
                        private bool hasTop;
                        private int top_;
                                                
                        /// <summary>Field number for the "bottom" field.</summary>
                        public const int BottomFieldNumber = 103;
                        private bool hasBottom;
                        private int bottom_;
                        
                        /// <summary>
                        /// A value of -1 marks the encoded size as not yet computed; SerializedSize
                        /// fills it on first use.
                        /// </summary>
                        private int memoizedSerializedSize = -1;

                        public int Right {
                          get { return right_; }
                        }
                        public bool HasTop {
                          get { return hasTop; }
                        }
                        public int Top {
                          get { return top_; }
                        }
                        public bool HasBottom {
                          get { return hasBottom; }
                        }
                        public int Bottom {
                          get { return bottom_; }
                        }

                        public override bool IsInitialized {
                          get {
                            return true;
                          }
                        }

                        /// <summary>
                        /// Writes present edges in field-number order, 100 to 103. Names come by
                        /// index from the sorted table, so left is field_names[1] and bottom is
                        /// field_names[0].
                        /// </summary>
                        public override void WriteTo(pb::ICodedOutputStream output) {
                          int size = SerializedSize;
                          string[] field_names = _regionTypeFieldNames;
                          if (hasLeft) {
                            output.WriteInt32(100, field_names[1], Left);
                          }
                          if (hasRight) {
                            output.WriteInt32(101, field_names[2], Right);
                          }
                          if (hasTop) {
                            output.WriteInt32(102, field_names[3], Top);
                          }
                          if (hasBottom) {
                            output.WriteInt32(103, field_names[0], Bottom);
                          }
                        }

                        /// <summary>
                        /// Caches the size like the outer message does. Example: with only Left = 5
                        /// present, the tag 800 takes 2 bytes and the value 1 byte, giving 3. A
                        /// negative int32 such as -1 is encoded as a 10-byte varint, giving 12.
                        /// </summary>
                        public override int SerializedSize {
                          get {
                            int size = memoizedSerializedSize;
                            if (size != -1) return size;
                            size = 0;
                            if (hasLeft) {
                              size += pb::CodedOutputStream.ComputeInt32Size(100, Left);
                            }
                            if (hasRight) {
                              size += pb::CodedOutputStream.ComputeInt32Size(101, Right);
                            }
                            if (hasTop) {
                              size += pb::CodedOutputStream.ComputeInt32Size(102, Top);
                            }
                            if (hasBottom) {
                              size += pb::CodedOutputStream.ComputeInt32Size(103, Bottom);
                            }
                            memoizedSerializedSize = size;
                            return size;
                          }
                        }

                        /// <summary>
                        /// XORs the type hash with the hash of each present edge; absent edges
                        /// contribute nothing, in line with Equals.
                        /// </summary>
                        public override int GetHashCode() {
                          int hash = GetType().GetHashCode();
                          if (hasLeft) hash ^= left_.GetHashCode();
                          if (hasRight) hash ^= right_.GetHashCode();
                          if (hasTop) hash ^= top_.GetHashCode();
                          if (hasBottom) hash ^= bottom_.GetHashCode();
                          return hash;
                        }

                        /// <summary>
                        /// Two regions are equal only when each of the four presence flags matches
                        /// and each present edge has the same value. A cleared Left and an explicit
                        /// Left of 0 therefore make two regions unequal.
                        /// </summary>
                        public override bool Equals(object obj) {
                          region_type other = obj as region_type;
                          if (other == null) return false;
                          if (hasLeft != other.hasLeft || (hasLeft && !left_.Equals(other.left_))) return false;
                          if (hasRight != other.hasRight || (hasRight && !right_.Equals(other.right_))) return false;
                          if (hasTop != other.hasTop || (hasTop && !top_.Equals(other.top_))) return false;
                          if (hasBottom != other.hasBottom || (hasBottom && !bottom_.Equals(other.bottom_))) return false;
                          return true;
                        }

                        /// <summary>
                        /// Prints the four edges under their proto names, handing each presence
                        /// flag to PrintField.
                        /// </summary>
                        public override void PrintTo(global::System.IO.TextWriter writer) {
                          PrintField("left", hasLeft, left_, writer);
                          PrintField("right", hasRight, right_, writer);
                          PrintField("top", hasTop, top_, writer);
                          PrintField("bottom", hasBottom, bottom_, writer);
                        }

                        public static Builder CreateBuilder() { return new Builder(); }
                        /// <summary>
                        /// ToBuilder shares this region with the new builder until the first
                        /// change.
                        /// </summary>
                        public override Builder ToBuilder() { return CreateBuilder(this); }
                        public override Builder CreateBuilderForType() { return new Builder(); }
                        public static Builder CreateBuilder(region_type prototype) {
                          return new Builder(prototype);
                        }

                        /// <summary>
                        /// Returns the same instance; read-only state is the builder's flag, not a
                        /// property of the message.
                        /// </summary>
                        private region_type MakeReadOnly() {
                          return this;
                        }

                        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                        public sealed partial class Builder : pb::GeneratedBuilderLite<region_type, Builder> {
                          /// <summary>
                          /// True while result may be shared: the default instance, a prototype, or
                          /// a built message. Each setter calls PrepareBuilder first, so a shared
                          /// region is copied instead of changed.
                          /// </summary>
                          private bool resultIsReadOnly;
                          private region_type result;

                          protected override Builder ThisBuilder {
                            get { return this; }
                          }

                          /// <summary>
                          /// Starts on the shared default; here DefaultInstance is the enclosing
                          /// region_type's static property.
                          /// </summary>
                          public Builder() {
                            result = DefaultInstance;
                            resultIsReadOnly = true;
                          }
                          /// <summary>
                          /// Shares the prototype until the first write.
                          /// </summary>
                          internal Builder(region_type cloneFrom) {
                            result = cloneFrom;
                            resultIsReadOnly = true;
                          }

                          /// <summary>
                          /// Clears the flag before MergeFrom(original) so the PrepareBuilder
                          /// inside that merge does not copy a second time; merging the default
                          /// instance returns at once.
                          /// </summary>
                          private region_type PrepareBuilder() {
                            if (resultIsReadOnly) {
                              region_type original = result;
                              result = new region_type();
                              resultIsReadOnly = false;
                              MergeFrom(original);
                            }
                            return result;
                          }

                          public override bool IsInitialized {
                            get { return result.IsInitialized; }
                          }

                          /// <summary>
                          /// Routes base-class access to the writable copy, making one first if
                          /// result is still shared.
                          /// </summary>
                          protected override region_type MessageBeingBuilt {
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
                          /// Shares a read-only result, and copies a writable one so the two
                          /// builders do not write the same instance.
                          /// </summary>
                          public override Builder Clone() {
                            if (resultIsReadOnly) {
                              return new Builder(result);
                            } else {
                              return new Builder().MergeFrom(result);
                            }
                          }

                          public override region_type DefaultInstanceForType {
                            get { return global::FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.region_type.DefaultInstance; }
                          }

                          /// <summary>
                          /// Marks the result read-only before returning it, so later setters copy
                          /// first and the returned region keeps its values.
                          /// </summary>
                          public override region_type BuildPartial() {
                            if (resultIsReadOnly) {
                              return result;
                            }
                            resultIsReadOnly = true;
                            return result.MakeReadOnly();
                          }

                          /// <summary>
                          /// Dispatches to the typed overload; other message types go to the base
                          /// builder.
                          /// </summary>
                          public override Builder MergeFrom(pb::IMessageLite other) {
                            if (other is region_type) {
                              return MergeFrom((region_type) other);
                            } else {
                              base.MergeFrom(other);
                              return this;
                            }
                          }

                          /// <summary>
                          /// Overwrites each edge present in other and leaves the rest; for
                          /// example, {Left 1, Top 2} merged with {Top 5} gives {Left 1, Top 5}.
                          /// The default instance is skipped because it has no edges present.
                          /// </summary>
                          public override Builder MergeFrom(region_type other) {
                            if (other == global::FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.region_type.DefaultInstance) return this;
                            PrepareBuilder();
                            if (other.HasLeft) {
                              Left = other.Left;
                            }
                            if (other.HasRight) {
                              Right = other.Right;
                            }
                            if (other.HasTop) {
                              Top = other.Top;
                            }
                            if (other.HasBottom) {
                              Bottom = other.Bottom;
                            }
                            return this;
                          }

                          public override Builder MergeFrom(pb::ICodedInputStream input) {
                            return MergeFrom(input, pb::ExtensionRegistry.Empty);
                          }

                          /// <summary>
                          /// Uses the same tag loop as video_source_type: names map through the
                          /// sorted table, tag 0 throws, an end-group tag returns, and unknown tags
                          /// go to ParseUnknownField. Each known int32 sets its presence flag from
                          /// ReadInt32's result, and a repeated edge keeps the last value read.
                          /// </summary>
                          public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
                            PrepareBuilder();
                            uint tag;
                            string field_name;
                            while (input.ReadTag(out tag, out field_name)) {
                              if(tag == 0 && field_name != null) {
                                // The binary search requires _regionTypeFieldNames to stay in
                                // ordinal order; for example, "top" is found at index 3 and
                                // becomes tag 816.
                                int field_ordinal = global::System.Array.BinarySearch(_regionTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
                                if(field_ordinal >= 0)
                                  tag = _regionTypeFieldTags[field_ordinal];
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
                                // Tags 800, 808, 816 and 824 are fields 100 to 103 with the varint
                                // wire type, matching the numbers WriteTo uses.
                                case 800: {
                                  result.hasLeft = input.ReadInt32(ref result.left_);
                                  break;
                                }
                                case 808: {
                                  result.hasRight = input.ReadInt32(ref result.right_);
                                  break;
                                }
                                case 816: {
                                  result.hasTop = input.ReadInt32(ref result.top_);
                                  break;
                                }
                                case 824: {
                                  result.hasBottom = input.ReadInt32(ref result.bottom_);
                                  break;
                                }
                              }
                            }
                            return this;
                          }

                          public bool HasLeft {
                            get { return result.hasLeft; }
                          }
                          public int Left {
                            get { return result.Left; }
                            set { SetLeft(value); }
                          }
                          /// <summary>
                          /// Copies a shared region first, then records the value and its presence
                          /// flag.
                          /// </summary>
                          public Builder SetLeft(int value) {
                            PrepareBuilder();
                            result.hasLeft = true;
                            result.left_ = value;
                            return this;
                          }
                          /// <summary>
                          /// Resets the edge to 0 and drops its flag; the other three clear methods
                          /// below do the same for their edges.
                          /// </summary>
                          public Builder ClearLeft() {
                            PrepareBuilder();
                            result.hasLeft = false;
                            result.left_ = 0;
                            return this;
                          }

                          public bool HasRight {
                            get { return result.hasRight; }
                          }
                          public int Right {
                            get { return result.Right; }
                            set { SetRight(value); }
                          }
                          public Builder SetRight(int value) {
                            PrepareBuilder();
                            result.hasRight = true;
                            result.right_ = value;
                            return this;
                          }
                          public Builder ClearRight() {
                            PrepareBuilder();
                            result.hasRight = false;
                            result.right_ = 0;
                            return this;
                          }

                          public bool HasTop {
                            get { return result.hasTop; }
                          }
                          public int Top {
                            get { return result.Top; }
                            set { SetTop(value); }
                          }
                          public Builder SetTop(int value) {
                            PrepareBuilder();
                            result.hasTop = true;
                            result.top_ = value;
                            return this;
                          }
                          public Builder ClearTop() {
                            PrepareBuilder();
                            result.hasTop = false;
                            result.top_ = 0;
                            return this;
                          }

                          public bool HasBottom {
                            get { return result.hasBottom; }
                          }
                          /// <summary>
                          /// Reads Bottom from result without copying; a write goes through
                          /// SetBottom, which copies a shared region first.
                          /// </summary>
                          public int Bottom {
                            get { return result.Bottom; }
                            set { SetBottom(value); }
                          }
                          public Builder SetBottom(int value) {
                            PrepareBuilder();
                            result.hasBottom = true;
                            result.bottom_ = value;
                            return this;
                          }
                          public Builder ClearBottom() {
                            PrepareBuilder();
                            result.hasBottom = false;
                            result.bottom_ = 0;
                            return this;
                          }
                        }
                    }
                }
            }
        }
    }
    #endregion
}
