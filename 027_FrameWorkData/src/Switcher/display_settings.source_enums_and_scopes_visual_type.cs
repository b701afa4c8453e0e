/*
 * Defines the switcher display settings' RGB color builder for a window setting, the audio and
 * video source enums of a video source, and the scopes_visual_type message with its builder. Each
 * builder wraps one message instance, copies it before its first change, and hands it out on
 * BuildPartial; any later change copies again, so a message already handed out is not altered.
 * Parsing reads tagged fields from a coded stream, turns text field names into numeric tags
 * through sorted name arrays, and dispatches on the tag. Writing emits only fields whose presence
 * flag is set, in field-number order. scopes_visual_type holds a scope kind, a row number and two
 * nested window messages.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace FrameWork.Data.Switcher {
  
  #region Messages
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class display_settings : pb::GeneratedMessageLite<display_settings, display_settings.Builder> {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static partial class Types {

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed partial class video_source_type : pb::GeneratedMessageLite<video_source_type, video_source_type.Builder> {
        public static partial class Types {
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          public sealed partial class window_settings_type : pb::GeneratedMessageLite<window_settings_type, window_settings_type.Builder> {
            public static partial class Types {
              public sealed partial class color_type : pb::GeneratedMessageLite<color_type, color_type.Builder> {
                public sealed partial class Builder : pb::GeneratedBuilderLite<color_type, Builder> {

                  /// <summary>
                  /// Flags the result read-only and returns it as is; a second call with no change
                  /// in between returns the same instance.
                  /// </summary>
                  public override color_type BuildPartial() {
                    if (resultIsReadOnly) {
                      return result;
                    }
                    resultIsReadOnly = true;
                    return result.MakeReadOnly();
                  }

                  /// <summary>
                  /// Takes the typed path when other is a color_type; any other message goes to the
                  /// base class's generic merge.
                  /// </summary>
                  public override Builder MergeFrom(pb::IMessageLite other) {
                    if (other is color_type) {
                      return MergeFrom((color_type) other);
                    } else {
                      base.MergeFrom(other);
                      return this;
                    }
                  }

                  /// <summary>
                  /// Copies only the components other has set, so components other lacks keep this
                  /// builder's values; merging the default instance returns at once, before
                  /// PrepareBuilder is called.
                  /// </summary>
                  public override Builder MergeFrom(color_type other) {
                    if (other == global::FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.window_settings_type.Types.color_type.DefaultInstance) return this;
                    PrepareBuilder();
                    if (other.HasRed) {
                      Red = other.Red;
                    }
                    if (other.HasGreen) {
                      Green = other.Green;
                    }
                    if (other.HasBlue) {
                      Blue = other.Blue;
                    }
                    return this;
                  }

                  /// <summary>
                  /// Reads with an empty extension registry.
                  /// </summary>
                  public override Builder MergeFrom(pb::ICodedInputStream input) {
                    return MergeFrom(input, pb::ExtensionRegistry.Empty);
                  }

                  /// <summary>
                  /// Loops until the stream ends or an end-group tag arrives. Text formats report
                  /// tag 0 together with a field name; the name is looked up in the sorted name
                  /// array and swapped for its numeric tag, and a name not found goes to
                  /// ParseUnknownField and is skipped.
                  /// </summary>
                  public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
                    PrepareBuilder();
                    uint tag;
                    string field_name;
                    while (input.ReadTag(out tag, out field_name)) {
                      if(tag == 0 && field_name != null) {
                        int field_ordinal = global::System.Array.BinarySearch(_colorTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
                        if(field_ordinal >= 0)
                          tag = _colorTypeFieldTags[field_ordinal];
                        else {
                          ParseUnknownField(input, extensionRegistry, tag, field_name);
                          continue;
                        }
                      }
                      // Tags follow the wire rule tag = field number << 3 | wire type: 805 is 100
                      // << 3 = 800 plus wire type 5 (32-bit), and 813 and 821 are fields 101 and
                      // 102 the same way, each read as a float.
                      switch (tag) {
                        case 0: {
                          // A numeric tag of 0 is never valid on the wire, so it aborts the parse.
                          throw pb::InvalidProtocolBufferException.InvalidTag();
                        }
                        default: {
                          // An end-group tag ends this message when it is read as a group inside
                          // an outer one; any other unexpected tag is handed to ParseUnknownField.
                          if (pb::WireFormat.IsEndGroupTag(tag)) {
                            return this;
                          }
                          ParseUnknownField(input, extensionRegistry, tag, field_name);
                          break;
                        }
                        case 805: {
                          // ReadFloat's return value becomes the presence flag, so the component
                          // counts as set only when a value was read.
                          result.hasRed = input.ReadFloat(ref result.red_);
                          break;
                        }
                        case 813: {
                          result.hasGreen = input.ReadFloat(ref result.green_);
                          break;
                        }
                        case 821: {
                          result.hasBlue = input.ReadFloat(ref result.blue_);
                          break;
                        }
                      }
                    }

                    return this;
                  }


                  public bool HasRed {
                    get { return result.hasRed; }
                  }
                  public float Red {
                    get { return result.Red; }
                    set { SetRed(value); }
                  }
                  /// <summary>
                  /// Setting a component marks it present, even when the value equals the one
                  /// ClearRed stores.
                  /// </summary>
                  public Builder SetRed(float value) {
                    PrepareBuilder();
                    result.hasRed = true;
                    result.red_ = value;
                    return this;
                  }
                  /// <summary>
                  /// Marks the component absent and puts 1f back into its stored value, so
                  /// MergeFrom on another builder skips it.
                  /// </summary>
                  public Builder ClearRed() {
                    PrepareBuilder();
                    result.hasRed = false;
                    result.red_ = 1f;
                    return this;
                  }

                  public bool HasGreen {
                    get { return result.hasGreen; }
                  }
                  public float Green {
                    get { return result.Green; }
                    set { SetGreen(value); }
                  }
                  public Builder SetGreen(float value) {
                    PrepareBuilder();
                    result.hasGreen = true;
                    result.green_ = value;
                    return this;
                  }
                  /// <summary>
                  /// Same as ClearRed for green: absent again, stored value 1f.
                  /// </summary>
                  public Builder ClearGreen() {
                    PrepareBuilder();
                    result.hasGreen = false;
                    result.green_ = 1f;
                    return this;
                  }

                  public bool HasBlue {
                    get { return result.hasBlue; }
                  }
                  public float Blue {
                    get { return result.Blue; }
                    set { SetBlue(value); }
                  }
                  public Builder SetBlue(float value) {
                    PrepareBuilder();
                    result.hasBlue = true;
                    result.blue_ = value;
                    return this;
                  }
                  /// <summary>
                  /// Same as ClearRed for blue: absent again, stored value 1f.
                  /// </summary>
                  public Builder ClearBlue() {
                    PrepareBuilder();
                    result.hasBlue = false;
                    result.blue_ = 1f;
                    return this;
                  }
                }
              }

            }
          }

          /// <summary>
          /// Several names share one number: each commented block gives another caller's names for
          /// the same sources. Because of that, a switch over this enum can list only one name per
          /// number, and Enum.ToString or the debugger may show any alias for a shared value.
          /// Numbers 0 to 21 are all taken, so a new source needs 22 or above.
          /// </summary>
          public enum audio_source_enum {
            /// <summary>
            /// none
            /// </summary>
            audio_source_none = 0,
            audio_source_output = 1,
            audio_source_input = 2,
            audio_source_output_ch0123 = 3,
            audio_source_output_ch4567 = 4,
            audio_source_output_ch01234567 = 5,
            audio_source_input_ch0123 = 6,
            audio_source_input_ch4567 = 7,
            audio_source_input_ch01234567 = 8,
            // The names the preview window tests for: inputs (input, slin and the DTMF feeds)
            // and outputs (monitor, board, line monitor, media player).
            input = audio_source_input,
            monitor = audio_source_output,
            board = 9,
            linemon = 10,
            mp = 11,
            dtmfair = 12,
            dtmfplayout = 13,
            slin = 14,
            // The names the ISO monitors use: the input's ("osc") or the output's audio, on the
            // main channels (0-3), the extra ones (4-7) or both.
            enum_none = audio_source_none,
            enum_osc_main = audio_source_input_ch0123,
            enum_osc_extra = audio_source_input_ch4567,
            enum_osc_both = audio_source_input_ch01234567,
            enum_output_main = audio_source_output_ch0123,
            enum_output_extra = audio_source_output_ch4567,
            enum_output_both = audio_source_output_ch01234567,
            // The names the remote-capture previews use: an input's own mix, and with its four- or
            // extra-channel meters the input's channels 0-3, 4-7 or 0-7.
            AUDIO_SOURCE_INPUT_MIX = audio_source_input,
            AUDIO_SOURCE_INPUT_EXTENDED_MIX = audio_source_input_ch01234567,
            AUDIO_SOURCE_INPUT_EXTENDED_MIX_NO_4CH = audio_source_input_ch4567,
            AUDIO_SOURCE_INPUT_EXTENDED_MIX_NO_EXTRA = audio_source_input_ch0123,
            // The names the switcher's previews use for no audio.
            None = audio_source_none,
            __None = audio_source_none,
            // The names 026's main window tests for an input's or an output's audio on a preview;
            // its no-stream and DVE (to bil) variants have no member above, so they get new numbers.
            inputaudioon = audio_source_input,
            outputaudioon = audio_source_output,
            inputaudioonnostream = 15,
            inputaudioonwithdve = 16,
            inputaudioonwithdvetobil = 17,
            outputaudioonnostream = 18,
            outputaudioonwithdve = 19,
            outputaudioonwithdvetobil = 20,
            // The display settings' default for a preview: its window's own audio, a source of its own.
            audio_window = 21,
          }

          /// <summary>
          /// As in the audio enum, the later names are aliases of the first values. The numbers 0
          /// to 10 are all used but not declared in order (simulated_clean is 9, the two scopes 7
          /// and 8), so a new member needs 11 or above.
          /// </summary>
          public enum video_source_enum {
            video_source_none = 0,
            video_source_output = 1,
            video_source_clean = 2,
            video_source_main = 3,
            video_source_preview = 4,
            video_source_physical = 5,
            video_source_simulated = 6,
            video_source_simulated_clean = 9,
            video_source_waveform = 7,
            video_source_vectorscope = 8,
            none = video_source_none,
            // The names the ISO monitors use for a simulated input and its clean feed.
            enum_simulated_input = video_source_simulated,
            enum_physical_input_clean = video_source_simulated_clean,
            // The names the remote-capture previews use: an input's fill, a virtual input's, and the scopes.
            VIDEO_SOURCE_INPUT_FILL = video_source_physical,
            VIDEO_SOURCE_MONITOR_FILL_VIRTUAL = video_source_simulated,
            VIDEO_SOURCE_WAVEFORM = video_source_waveform,
            VIDEO_SOURCE_VECTORSCOPE = video_source_vectorscope,
            // The display settings' default for a preview: its window's own source, a source of its own.
            window = 10,
          }

        }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed partial class scopes_visual_type : pb::GeneratedMessageLite<scopes_visual_type, scopes_visual_type.Builder> {
        /// <summary>
        /// Private, so instances come only from the default instance or a builder.
        /// </summary>
        private scopes_visual_type() { }
        /// <summary>
        /// The shared empty message with every field absent; builders start from it, and MergeFrom
        /// returns early when handed it.
        /// </summary>
        private static readonly scopes_visual_type defaultInstance = new scopes_visual_type().MakeReadOnly();
        /// <summary>
        /// Kept in ordinal order for Array.BinarySearch in MergeFrom, with
        /// _scopesVisualTypeFieldTags parallel to it: "waveform" at index 3 maps to tag 962. A new
        /// field's name must go into its sorted place and its tag into the same index.
        /// </summary>
        private static readonly string[] _scopesVisualTypeFieldNames = new string[] { "scopes_row_number", "scopes_type", "vectorscope", "waveform" };
        /// <summary>
        /// Each tag is field number &lt;&lt; 3 | wire type: 800 = 100 &lt;&lt; 3 and 880 = 110
        /// &lt;&lt; 3 are varints, 962 = 120 &lt;&lt; 3 | 2 and 970 = 121 &lt;&lt; 3 | 2 are
        /// length-delimited.
        /// </summary>
        private static readonly uint[] _scopesVisualTypeFieldTags = new uint[] { 880, 800, 970, 962 };
        public static scopes_visual_type DefaultInstance {
          get { return defaultInstance; }
        }

        public override scopes_visual_type DefaultInstanceForType {
          get { return DefaultInstance; }
        }

        protected override scopes_visual_type ThisMessage {
          get { return this; }
        }

        /// <summary>
        /// Field 100; while unset it reads scopes_source_none.
        /// </summary>
        public const int ScopesTypeFieldNumber = 100;
        private bool hasScopesType;
        private global::FrameWork.Data.Switcher.display_settings.Types.scopes_visual_type.Types.scopes_source_enum scopesType_ = global::FrameWork.Data.Switcher.display_settings.Types.scopes_visual_type.Types.scopes_source_enum.scopes_source_none;
        public bool HasScopesType {
          get { return hasScopesType; }
        }
        public global::FrameWork.Data.Switcher.display_settings.Types.scopes_visual_type.Types.scopes_source_enum ScopesType {
          get { return scopesType_; }
        }

        /// <summary>
        /// Field 110; while unset it reads 0 and is not written.
        /// </summary>
        public const int ScopesRowNumberFieldNumber = 110;
        private bool hasScopesRowNumber;
        private int scopesRowNumber_;
        public bool HasScopesRowNumber {
          get { return hasScopesRowNumber; }
        }
        public int ScopesRowNumber {
          get { return scopesRowNumber_; }
        }

        /// <summary>
        /// Field 120, a nested scopes_window_type; the getter never returns null, falling back to
        /// that type's default instance when nothing is stored.
        /// </summary>
        public const int WaveformFieldNumber = 120;
        private bool hasWaveform;
        private global::FrameWork.Data.Switcher.display_settings.Types.scopes_visual_type.Types.scopes_window_type waveform_;
        public bool HasWaveform {
          get { return hasWaveform; }
        }
        public global::FrameWork.Data.Switcher.display_settings.Types.scopes_visual_type.Types.scopes_window_type Waveform {
          get { return waveform_ ?? global::FrameWork.Data.Switcher.display_settings.Types.scopes_visual_type.Types.scopes_window_type.DefaultInstance; }
        }

        /// <summary>
        /// Field 121, the same shape as Waveform.
        /// </summary>
        public const int VectorscopeFieldNumber = 121;
        private bool hasVectorscope;
        private global::FrameWork.Data.Switcher.display_settings.Types.scopes_visual_type.Types.scopes_window_type vectorscope_;
        public bool HasVectorscope {
          get { return hasVectorscope; }
        }
        public global::FrameWork.Data.Switcher.display_settings.Types.scopes_visual_type.Types.scopes_window_type Vectorscope {
          get { return vectorscope_ ?? global::FrameWork.Data.Switcher.display_settings.Types.scopes_visual_type.Types.scopes_window_type.DefaultInstance; }
        }

        /// <summary>
        /// The message has no required fields, so every instance counts as initialized.
        /// </summary>
        public override bool IsInitialized {
          get {
            return true;
          }
        }
        
        /// <summary>
        /// Writes each present field with its number and its name, the name taken from the sorted
        /// array by index (1 for scopes_type, 0 for scopes_row_number, 3 for waveform, 2 for
        /// vectorscope), in field-number order 100, 110, 120, 121; absent fields produce no output.
        /// </summary>
        public override void WriteTo(pb::ICodedOutputStream output) {
          int size = SerializedSize;
          string[] field_names = _scopesVisualTypeFieldNames;
          if (hasScopesType) {
            output.WriteEnum(100, field_names[1], (int) ScopesType, ScopesType);
          }
          if (hasScopesRowNumber) {
            output.WriteInt32(110, field_names[0], ScopesRowNumber);
          }
          if (hasWaveform) {
            output.WriteMessage(120, field_names[3], Waveform);
          }
          if (hasVectorscope) {
            output.WriteMessage(121, field_names[2], Vectorscope);
          }
        }
        
        /// <summary>
        /// -1 means not computed yet; after the first computation the stored size is returned,
        /// which is right only while the fields stay unchanged.
        /// </summary>
        private int memoizedSerializedSize = -1;
        /// <summary>
        /// Sums the encoded size of each present field, so a message with nothing set is 0 bytes;
        /// ComputeMessageSize counts a nested message's tag, length prefix and body.
        /// </summary>
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;
            
            size = 0;
            if (hasScopesType) {
              size += pb::CodedOutputStream.ComputeEnumSize(100, (int) ScopesType);
            }
            if (hasScopesRowNumber) {
              size += pb::CodedOutputStream.ComputeInt32Size(110, ScopesRowNumber);
            }
            if (hasWaveform) {
              size += pb::CodedOutputStream.ComputeMessageSize(120, Waveform);
            }
            if (hasVectorscope) {
              size += pb::CodedOutputStream.ComputeMessageSize(121, Vectorscope);
            }
            memoizedSerializedSize = size;
            return size;
          }
        }

        /// <summary>
        /// Starts from the type's hash and XORs in each present field's hash, so absent fields
        /// leave it unchanged and equal messages hash alike.
        /// </summary>
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
          if (hasScopesType) hash ^= ScopesType.GetHashCode();
          if (hasScopesRowNumber) hash ^= ScopesRowNumber.GetHashCode();
          if (hasWaveform) hash ^= Waveform.GetHashCode();
          if (hasVectorscope) hash ^= Vectorscope.GetHashCode();
          return hash;
        }

        /// <summary>
        /// Equal only to another scopes_visual_type with the same presence flags and equal values
        /// in every present field; a field set to its default value differs from an absent one.
        /// </summary>
        public override bool Equals(object obj) {
          scopes_visual_type other = obj as scopes_visual_type;
          if (other == null) return false;
          if (hasScopesType != other.hasScopesType || (hasScopesType && !ScopesType.Equals(other.ScopesType))) return false;
          if (hasScopesRowNumber != other.hasScopesRowNumber || (hasScopesRowNumber && !ScopesRowNumber.Equals(other.ScopesRowNumber))) return false;
          if (hasWaveform != other.hasWaveform || (hasWaveform && !Waveform.Equals(other.Waveform))) return false;
          if (hasVectorscope != other.hasVectorscope || (hasVectorscope && !Vectorscope.Equals(other.Vectorscope))) return false;
          return true;
        }

        /// <summary>
        /// Prints fields in field-number order under their snake_case names, passing each presence
        /// flag along to PrintField.
        /// </summary>
        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("scopes_type", hasScopesType, ScopesType, writer);
          PrintField("scopes_row_number", hasScopesRowNumber, ScopesRowNumber, writer);
          PrintField("waveform", hasWaveform, Waveform, writer);
          PrintField("vectorscope", hasVectorscope, Vectorscope, writer);
        }
        
        /// <summary>
        /// Each ParseFrom overload runs the same chain: a fresh builder, MergeFrom on the source,
        /// then BuildParsed; they differ only in input kind and extension registry.
        /// </summary>
        public static scopes_visual_type ParseFrom(pb::ByteString data) {
          return CreateBuilder().MergeFrom(data).BuildParsed();
        }
        public static scopes_visual_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
        }
        public static scopes_visual_type ParseFrom(byte[] data) {
          return CreateBuilder().MergeFrom(data).BuildParsed();
        }
        public static scopes_visual_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
        }
        public static scopes_visual_type ParseFrom(global::System.IO.Stream input) {
          return CreateBuilder().MergeFrom(input).BuildParsed();
        }
        public static scopes_visual_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
        }
        /// <summary>
        /// The delimited forms read a length prefix first, so several messages can follow one
        /// another in one stream.
        /// </summary>
        public static scopes_visual_type ParseDelimitedFrom(global::System.IO.Stream input) {
          return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
        }
        public static scopes_visual_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
        }
        public static scopes_visual_type ParseFrom(pb::ICodedInputStream input) {
          return CreateBuilder().MergeFrom(input).BuildParsed();
        }
        public static scopes_visual_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
        }
        /// <summary>
        /// Returns the instance as is; read-only is kept by the builder's resultIsReadOnly flag,
        /// not by the message.
        /// </summary>
        private scopes_visual_type MakeReadOnly() {
          return this;
        }
        
        /// <summary>
        /// A new builder starts on the default instance; ToBuilder and CreateBuilder(prototype)
        /// start on the given message and copy it only on the first change.
        /// </summary>
        public static Builder CreateBuilder() { return new Builder(); }
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(scopes_visual_type prototype) {
          return new Builder(prototype);
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed partial class Builder : pb::GeneratedBuilderLite<scopes_visual_type, Builder> {
          /// <summary>
          /// True while result is shared (the default instance, a prototype or a message already
          /// handed out), meaning it must be copied before any change.
          /// </summary>
          private bool resultIsReadOnly;
          private scopes_visual_type result;
          protected override Builder ThisBuilder {
            get { return this; }
          }
          /// <summary>
          /// Starts on the shared default instance, flagged read-only so the first change copies
          /// it.
          /// </summary>
          public Builder() {
            result = scopes_visual_type.DefaultInstance;
            resultIsReadOnly = true;
          }
          /// <summary>
          /// Wraps the given message without copying it; the copy happens on the first change.
          /// </summary>
          internal Builder(scopes_visual_type cloneFrom) {
            result = cloneFrom;
            resultIsReadOnly = true;
          }

          /// <summary>
          /// When result is shared, replaces it with a new empty instance and merges the original
          /// into it, so the shared message is never written. resultIsReadOnly is cleared before
          /// that merge, so the PrepareBuilder call inside MergeFrom returns at once instead of
          /// recursing. Every setter, clearer and merge in this builder calls this before writing
          /// to result.
          /// </summary>
          private scopes_visual_type PrepareBuilder() {
            if (resultIsReadOnly) {
              scopes_visual_type original = result;
              result = new scopes_visual_type();
              resultIsReadOnly = false;
              MergeFrom(original);
            }
            return result;
          }
          
          public override bool IsInitialized {
            get { return result.IsInitialized; }
          }
          
          /// <summary>
          /// Reading this property counts as a change: it makes result private to the builder
          /// first.
          /// </summary>
          protected override scopes_visual_type MessageBeingBuilt {
            get { return PrepareBuilder(); }
          }

          /// <summary>
          /// Points back at the shared default instance; nothing is copied until the next change.
          /// </summary>
          public override Builder Clear() {
            result = scopes_visual_type.DefaultInstance;
            resultIsReadOnly = true;
            return this;
          }

          /// <summary>
          /// A read-only result can be shared by both builders; a result still being changed is
          /// copied into a new builder through MergeFrom so the two never write one instance.
          /// </summary>
          public override Builder Clone() {
            if (resultIsReadOnly) {
              return new Builder(result);
            } else {
              return new Builder().MergeFrom(result);
            }
          }

          public override scopes_visual_type DefaultInstanceForType {
            get { return global::FrameWork.Data.Switcher.display_settings.Types.scopes_visual_type.DefaultInstance; }
          }

          /// <summary>
          /// Hands out result and flags it shared; the next change on this builder copies it first,
          /// so the returned message stays as it is. Called twice with no change in between, it
          /// returns the same instance.
          /// </summary>
          public override scopes_visual_type BuildPartial() {
            if (resultIsReadOnly) {
              return result;
            }
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }
          
          /// <summary>
          /// Typed path for a scopes_visual_type; any other message goes to the base class's
          /// generic merge.
          /// </summary>
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is scopes_visual_type) {
              return MergeFrom((scopes_visual_type) other);
            } else {
              base.MergeFrom(other);
              return this;
            }
          }

          /// <summary>
          /// Scalars present in other overwrite this builder's values, the waveform goes through
          /// MergeWaveform and the vectorscope through MergeVectorscope; fields other lacks are
          /// left as they are.
          /// </summary>
          public override Builder MergeFrom(scopes_visual_type other) {
            if (other == global::FrameWork.Data.Switcher.display_settings.Types.scopes_visual_type.DefaultInstance) return this;
            PrepareBuilder();
            if (other.HasScopesType) {
              ScopesType = other.ScopesType;
            }
            if (other.HasScopesRowNumber) {
              ScopesRowNumber = other.ScopesRowNumber;
            }
            if (other.HasWaveform) {
              MergeWaveform(other.Waveform);
            }
            if (other.HasVectorscope) {
              MergeVectorscope(other.Vectorscope);
            }
            return this;
          }

          public override Builder MergeFrom(pb::ICodedInputStream input) {
            return MergeFrom(input, pb::ExtensionRegistry.Empty);
          }

          /// <summary>
          /// Reads until the stream ends or an end-group tag arrives. A text field name arrives as
          /// tag 0 and is turned into its numeric tag by binary search, so "scopes_type" at index 1
          /// becomes 800; unknown names are skipped.
          /// </summary>
          public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            PrepareBuilder();
            uint tag;
            string field_name;
            while (input.ReadTag(out tag, out field_name)) {
              if(tag == 0 && field_name != null) {
                int field_ordinal = global::System.Array.BinarySearch(_scopesVisualTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
                if(field_ordinal >= 0)
                  tag = _scopesVisualTypeFieldTags[field_ordinal];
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
                case 800: {
                  object unknown;
                  // Only a value ReadEnum accepts into scopes_source_enum marks the field present;
                  // otherwise this tag does not set hasScopesType.
                  if(input.ReadEnum(ref result.scopesType_, out unknown)) {
                    result.hasScopesType = true;
                  } else if(unknown is int) {
                  }
                  break;
                }
                case 880: {
                  // Tag 880 is field 110 read as a varint; the read's result becomes the presence
                  // flag.
                  result.hasScopesRowNumber = input.ReadInt32(ref result.scopesRowNumber_);
                  break;
                }
                case 962: {
                  // A waveform repeated on the wire merges into the one already read instead of
                  // replacing it: the sub-builder starts from the current Waveform and ReadMessage
                  // merges the new bytes over it. The result goes through the Waveform setter,
                  // which also sets hasWaveform.
                  global::FrameWork.Data.Switcher.display_settings.Types.scopes_visual_type.Types.scopes_window_type.Builder subBuilder = global::FrameWork.Data.Switcher.display_settings.Types.scopes_visual_type.Types.scopes_window_type.CreateBuilder();
                  if (result.hasWaveform) {
                    subBuilder.MergeFrom(Waveform);
                  }
                  input.ReadMessage(subBuilder, extensionRegistry);
                  Waveform = subBuilder.BuildPartial();
                  break;
                }
                case 970: {
                  // The same merge-on-repeat handling for the vectorscope under tag 970, stored
                  // through SetVectorscope.
                  global::FrameWork.Data.Switcher.display_settings.Types.scopes_visual_type.Types.scopes_window_type.Builder subBuilder = global::FrameWork.Data.Switcher.display_settings.Types.scopes_visual_type.Types.scopes_window_type.CreateBuilder();
                  if (result.hasVectorscope) {
                    subBuilder.MergeFrom(Vectorscope);
                  }
                  input.ReadMessage(subBuilder, extensionRegistry);
                  Vectorscope = subBuilder.BuildPartial();
                  break;
                }
              }
            }

            return this;
          }
          
          
          #region scopes_visual_type
          /// <summary>
          /// The builder's getters read through to result without copying it; only the setters,
          /// clearers and merges call PrepareBuilder.
          /// </summary>
          public bool HasScopesType {
            get { return result.hasScopesType; }
          }
          public global::FrameWork.Data.Switcher.display_settings.Types.scopes_visual_type.Types.scopes_source_enum ScopesType {
            get { return result.ScopesType; }
            set { SetScopesType(value); }
          }
          /// <summary>
          /// Marks the field present even for scopes_source_none, so WriteTo will emit it.
          /// </summary>
          public Builder SetScopesType(global::FrameWork.Data.Switcher.display_settings.Types.scopes_visual_type.Types.scopes_source_enum value) {
            PrepareBuilder();
            result.hasScopesType = true;
            result.scopesType_ = value;
            return this;
          }
          /// <summary>
          /// Restores scopes_source_none and clears the flag so WriteTo skips the field.
          /// </summary>
          public Builder ClearScopesType() {
            PrepareBuilder();
            result.hasScopesType = false;
            result.scopesType_ = global::FrameWork.Data.Switcher.display_settings.Types.scopes_visual_type.Types.scopes_source_enum.scopes_source_none;
            return this;
          }
          
          public bool HasScopesRowNumber {
            get { return result.hasScopesRowNumber; }
          }
          public int ScopesRowNumber {
            get { return result.ScopesRowNumber; }
            set { SetScopesRowNumber(value); }
          }
          public Builder SetScopesRowNumber(int value) {
            PrepareBuilder();
            result.hasScopesRowNumber = true;
            result.scopesRowNumber_ = value;
            return this;
          }
          /// <summary>
          /// Puts the row back to 0 and clears the flag so WriteTo skips the field.
          /// </summary>
          public Builder ClearScopesRowNumber() {
            PrepareBuilder();
            result.hasScopesRowNumber = false;
            result.scopesRowNumber_ = 0;
            return this;
          }
          
          public bool HasWaveform {
            get { return result.hasWaveform; }
          }
          public global::FrameWork.Data.Switcher.display_settings.Types.scopes_visual_type.Types.scopes_window_type Waveform {
            get { return result.Waveform; }
            set { SetWaveform(value); }
          }
          /// <summary>
          /// A null value throws before the builder is touched; the message is stored by reference
          /// and replaces any earlier waveform rather than merging with it.
          /// </summary>
          public Builder SetWaveform(global::FrameWork.Data.Switcher.display_settings.Types.scopes_visual_type.Types.scopes_window_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasWaveform = true;
            result.waveform_ = value;
            return this;
          }
          /// <summary>
          /// Stores the message built from builderForValue at the time of this call.
          /// </summary>
          public Builder SetWaveform(global::FrameWork.Data.Switcher.display_settings.Types.scopes_visual_type.Types.scopes_window_type.Builder builderForValue) {
            pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            PrepareBuilder();
            result.hasWaveform = true;
            result.waveform_ = builderForValue.Build();
            return this;
          }
          /// <summary>
          /// Example: with a waveform already set to something other than the default instance,
          /// value's present fields are merged over it through a fresh builder; with none set, or
          /// the default instance set, value is stored as is. Either way the field ends up present.
          /// </summary>
          public Builder MergeWaveform(global::FrameWork.Data.Switcher.display_settings.Types.scopes_visual_type.Types.scopes_window_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            if (result.hasWaveform &&
                result.waveform_ != global::FrameWork.Data.Switcher.display_settings.Types.scopes_visual_type.Types.scopes_window_type.DefaultInstance) {
                result.waveform_ = global::FrameWork.Data.Switcher.display_settings.Types.scopes_visual_type.Types.scopes_window_type.CreateBuilder(result.waveform_).MergeFrom(value).BuildPartial();
            } else {
              result.waveform_ = value;
            }
            result.hasWaveform = true;
            return this;
          }
          /// <summary>
          /// Clears the flag and drops the stored message, so the Waveform getter falls back to the
          /// default instance.
          /// </summary>
          public Builder ClearWaveform() {
            PrepareBuilder();
            result.hasWaveform = false;
            result.waveform_ = null;
            return this;
          }
          
          public bool HasVectorscope {
            get { return result.hasVectorscope; }
          }
          public global::FrameWork.Data.Switcher.display_settings.Types.scopes_visual_type.Types.scopes_window_type Vectorscope {
            get { return result.Vectorscope; }
            set { SetVectorscope(value); }
          }
          /// <summary>
          /// Like SetWaveform: null throws, and the value replaces any earlier vectorscope.
          /// </summary>
          public Builder SetVectorscope(global::FrameWork.Data.Switcher.display_settings.Types.scopes_visual_type.Types.scopes_window_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasVectorscope = true;
            result.vectorscope_ = value;
            return this;
          }
          #endregion
          
        }
        /// <summary>
        /// Reads SwitcherDisplaySettings.Descriptor only so that class's static initialization runs
        /// before this type is used; the comparison's result is discarded.
        /// </summary>
        static scopes_visual_type() {
          object.ReferenceEquals(global::FrameWork.Data.Switcher.SwitcherDisplaySettings.Descriptor, null);
        }
      }
    }
    
  }
  
  #endregion
  
}

#endregion Designer generated code
