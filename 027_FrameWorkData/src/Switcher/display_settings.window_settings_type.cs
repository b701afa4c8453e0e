/*
 * Holds one protocol-buffer message of display flags plus three float values and one nested colour
 * message, and converts it to and from the wire format. Each field is a value paired with a
 * has-flag; serializing, sizing, hashing, equality, printing and merging all look only at fields
 * whose flag is set. Instances cannot be changed through their public members; the nested Builder
 * changes a private copy instead. The Builder starts from a shared read-only instance, copies it
 * on the first change, and marks it read-only again when built. Parsing goes through a fresh
 * Builder, which reads tags from an input stream and sets each field together with its has-flag.
 */
using pb = global::Google.ProtocolBuffers;

namespace FrameWork.Data.Switcher {

  public sealed partial class display_settings : Google.ProtocolBuffers.GeneratedMessageLite<display_settings, display_settings.Builder> {
    public static partial class Types {
      public sealed partial class video_source_type : Google.ProtocolBuffers.GeneratedMessageLite<video_source_type, video_source_type.Builder> {
        public static partial class Types {
          public sealed partial class window_settings_type : Google.ProtocolBuffers.GeneratedMessageLite<window_settings_type, window_settings_type.Builder> {

          /// <summary>
          /// Shared empty message: every has-flag is false and every value is at its default.
          /// Builders start from it, MergeFrom skips it by reference, and Clear returns to it.
          /// </summary>
          private static readonly window_settings_type defaultInstance;
          /// <summary>
          /// Wire field names in ordinal sort order, which Array.BinarySearch in the Builder's
          /// stream MergeFrom relies on. WriteTo also picks names from this array by index, for
          /// example index 4 for "checkerboard".
          /// </summary>
          private static readonly string[] _windowSettingsTypeFieldNames;
          /// <summary>
          /// Wire tags parallel to the name array: entry i is the tag of name i, so a name found by
          /// binary search becomes a numeric tag. Each tag is field number times 8 plus the
          /// protobuf wire type, for example 100 * 8 + 0 = 800 for checkerboard.
          /// </summary>
          private static readonly uint[] _windowSettingsTypeFieldTags;

          /// <summary>
          /// Private, so instances come only from the static constructor and from
          /// Builder.PrepareBuilder.
          /// </summary>
          private window_settings_type() { }

          public static window_settings_type DefaultInstance {
            get { return defaultInstance; }
          }

          public override window_settings_type DefaultInstanceForType {
            get { return DefaultInstance; }
          }

          protected override window_settings_type ThisMessage {
            get { return this; }
          }

          /// <summary>
          /// A protobuf bool is encoded as a varint (wire type 0), so this field's tag is 100 * 8 +
          /// 0 = 800. That is the case label the parser matches in the Builder.
          /// </summary>
          public const int CheckerboardFieldNumber = 100;
          /// <summary>
          /// Presence flag. It is false both when the field never appeared and on the default
          /// instance, so a false value with this flag set differs from an absent field.
          /// </summary>
          private bool hasCheckerboard;
          private bool checkerboard_;
          public bool HasCheckerboard {
            get { return hasCheckerboard; }
          }
          public bool Checkerboard {
            get { return checkerboard_; }
          }

          public const int ShowIllegalFieldNumber = 110;
          private bool hasShowIllegal;
          private bool showIllegal_;
          public bool HasShowIllegal {
            get { return hasShowIllegal; }
          }
          public bool ShowIllegal {
            get { return showIllegal_; }
          }

          public const int ShowAlphaFieldNumber = 120;
          private bool hasShowAlpha;
          private bool showAlpha_;
          public bool HasShowAlpha {
            get { return hasShowAlpha; }
          }
          public bool ShowAlpha {
            get { return showAlpha_; }
          }

          public const int SafeArea43FieldNumber = 130;
          private bool hasSafeArea43;
          private bool safeArea43_;
          public bool HasSafeArea43 {
            get { return hasSafeArea43; }
          }
          public bool SafeArea43 {
            get { return safeArea43_; }
          }

          public const int SafeAreaSquareFieldNumber = 131;
          private bool hasSafeAreaSquare;
          private bool safeAreaSquare_;
          public bool HasSafeAreaSquare {
            get { return hasSafeAreaSquare; }
          }
          public bool SafeAreaSquare {
            get { return safeAreaSquare_; }
          }

          public const int TitleSafeFieldNumber = 140;
          private bool hasTitleSafe;
          private bool titleSafe_;
          public bool HasTitleSafe {
            get { return hasTitleSafe; }
          }
          public bool TitleSafe {
            get { return titleSafe_; }
          }

          public const int CentreCrossFieldNumber = 150;
          private bool hasCentreCross;
          private bool centreCross_;
          public bool HasCentreCross {
            get { return hasCentreCross; }
          }
          public bool CentreCross {
            get { return centreCross_; }
          }

          public const int TrackingFieldNumber = 160;
          private bool hasTracking;
          private bool tracking_;
          public bool HasTracking {
            get { return hasTracking; }
          }
          public bool Tracking {
            get { return tracking_; }
          }

          public const int HotSpotsFieldNumber = 170;
          private bool hasHotSpots;
          private bool hotSpots_;
          public bool HasHotSpots {
            get { return hasHotSpots; }
          }
          public bool HotSpots {
            get { return hotSpots_; }
          }

          public const int FlipLeftRightFieldNumber = 171;
          private bool hasFlipLeftRight;
          private bool flipLeftRight_;
          public bool HasFlipLeftRight {
            get { return hasFlipLeftRight; }
          }
          public bool FlipLeftRight {
            get { return flipLeftRight_; }
          }

          public const int BlueOnlyFieldNumber = 172;
          private bool hasBlueOnly;
          private bool blueOnly_;
          public bool HasBlueOnly {
            get { return hasBlueOnly; }
          }
          public bool BlueOnly {
            get { return blueOnly_; }
          }

          public const int DelegateFieldNumber = 180;
          private bool hasDelegate;
          private bool delegate_;
          public bool HasDelegate {
            get { return hasDelegate; }
          }
          public bool Delegate {
            get { return delegate_; }
          }

          /// <summary>
          /// A float has wire type 5 (fixed 32-bit), giving tag 190 * 8 + 5 = 1525. Its value
          /// always takes four bytes on the wire.
          /// </summary>
          public const int ConfigGearAlphaFieldNumber = 190;
          private bool hasConfigGearAlpha;
          private float configGearAlpha_;
          public bool HasConfigGearAlpha {
            get { return hasConfigGearAlpha; }
          }
          public float ConfigGearAlpha {
            get { return configGearAlpha_; }
          }

          /// <summary>
          /// A nested message has wire type 2 (length-delimited), giving tag 191 * 8 + 2 = 1530.
          /// </summary>
          public const int ConfigGearColorFieldNumber = 191;
          private bool hasConfigGearColor;
          private global::FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.window_settings_type.Types.color_type configGearColor_;
          public bool HasConfigGearColor {
            get { return hasConfigGearColor; }
          }
          public global::FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.window_settings_type.Types.color_type ConfigGearColor {
            // Never returns null. When no colour was set it returns color_type.DefaultInstance, so
            // callers must use HasConfigGearColor to tell an absent colour from a default one.
            get { return configGearColor_ ?? global::FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.window_settings_type.Types.color_type.DefaultInstance; }
          }

          public const int ProgramFieldNumber = 200;
          private bool hasProgram;
          private bool program_;
          public bool HasProgram {
            get { return hasProgram; }
          }
          public bool Program {
            get { return program_; }
          }

          public const int PreviewFieldNumber = 210;
          private bool hasPreview;
          private bool preview_;
          public bool HasPreview {
            get { return hasPreview; }
          }
          public bool Preview {
            get { return preview_; }
          }

          public const int InterleavedPreviewModeFieldNumber = 220;
          private bool hasInterleavedPreviewMode;
          private bool interleavedPreviewMode_;
          public bool HasInterleavedPreviewMode {
            get { return hasInterleavedPreviewMode; }
          }
          public bool InterleavedPreviewMode {
            get { return interleavedPreviewMode_; }
          }

          public const int AudioSliderPositionFieldNumber = 230;
          private bool hasAudioSliderPosition;
          private float audioSliderPosition_;
          public bool HasAudioSliderPosition {
            get { return hasAudioSliderPosition; }
          }
          public float AudioSliderPosition {
            get { return audioSliderPosition_; }
          }

          public const int AudioSliderAlphaFieldNumber = 231;
          private bool hasAudioSliderAlpha;
          private float audioSliderAlpha_;
          public bool HasAudioSliderAlpha {
            get { return hasAudioSliderAlpha; }
          }
          public float AudioSliderAlpha {
            get { return audioSliderAlpha_; }
          }

          /// <summary>
          /// Cached byte count for SerializedSize; -1 means not yet computed.
          /// </summary>
          private int memoizedSerializedSize = -1;

          /// <summary>
          /// Returns true whatever fields are set, so building or parsing never fails for lack of a
          /// field.
          /// </summary>
          public override bool IsInitialized {
            get {
              return true;
            }
          }

          /// <summary>
          /// Writes only fields whose has-flag is set, in ascending field-number order from 100 to
          /// 231. Each write passes the tag number and the matching entry from the sorted name
          /// array. SerializedSize is read first, which fills the cached size.
          /// </summary>
          public override void WriteTo(pb::ICodedOutputStream output) {
            int size = SerializedSize;
            string[] field_names = _windowSettingsTypeFieldNames;
            if (hasCheckerboard) {
              output.WriteBool(100, field_names[4], Checkerboard);
            }
            if (hasShowIllegal) {
              output.WriteBool(110, field_names[16], ShowIllegal);
            }
            if (hasShowAlpha) {
              output.WriteBool(120, field_names[15], ShowAlpha);
            }
            if (hasSafeArea43) {
              output.WriteBool(130, field_names[13], SafeArea43);
            }
            if (hasSafeAreaSquare) {
              output.WriteBool(131, field_names[14], SafeAreaSquare);
            }
            if (hasTitleSafe) {
              output.WriteBool(140, field_names[17], TitleSafe);
            }
            if (hasCentreCross) {
              output.WriteBool(150, field_names[3], CentreCross);
            }
            if (hasTracking) {
              output.WriteBool(160, field_names[18], Tracking);
            }
            if (hasHotSpots) {
              output.WriteBool(170, field_names[9], HotSpots);
            }
            if (hasFlipLeftRight) {
              output.WriteBool(171, field_names[8], FlipLeftRight);
            }
            if (hasBlueOnly) {
              output.WriteBool(172, field_names[2], BlueOnly);
            }
            if (hasDelegate) {
              output.WriteBool(180, field_names[7], Delegate);
            }
            if (hasConfigGearAlpha) {
              output.WriteFloat(190, field_names[5], ConfigGearAlpha);
            }
            // The getter's null fallback is not reached here, because the has-flag is only set
            // when a colour was stored.
            if (hasConfigGearColor) {
              output.WriteMessage(191, field_names[6], ConfigGearColor);
            }
            if (hasProgram) {
              output.WriteBool(200, field_names[12], Program);
            }
            if (hasPreview) {
              output.WriteBool(210, field_names[11], Preview);
            }
            if (hasInterleavedPreviewMode) {
              output.WriteBool(220, field_names[10], InterleavedPreviewMode);
            }
            if (hasAudioSliderPosition) {
              output.WriteFloat(230, field_names[1], AudioSliderPosition);
            }
            if (hasAudioSliderAlpha) {
              output.WriteFloat(231, field_names[0], AudioSliderAlpha);
            }
          }
          /// <summary>
          /// Sums each present field's encoded size and caches the total, so later calls return it
          /// at once. Adding in a different order than WriteTo gives the same total. As an example,
          /// checkerboard's tag 800 needs two varint bytes plus one byte for the bool, which is 3
          /// bytes. A float such as config_gear_alpha, with tag 1525, takes two bytes plus four,
          /// which is 6.
          /// </summary>
          public override int SerializedSize {
            get {
              int size = memoizedSerializedSize;
              // A cached value is returned as is; nothing here resets it to -1.
              if (size != -1) return size;

              size = 0;
              if (hasCheckerboard) {
                size += Google.ProtocolBuffers.CodedOutputStream.ComputeBoolSize(100, Checkerboard);
              }
              if (hasShowIllegal) {
                size += Google.ProtocolBuffers.CodedOutputStream.ComputeBoolSize(110, ShowIllegal);
              }
              if (hasShowAlpha) {
                size += Google.ProtocolBuffers.CodedOutputStream.ComputeBoolSize(ShowAlphaFieldNumber, ShowAlpha);
              }
              if (hasSafeArea43) {
                size += Google.ProtocolBuffers.CodedOutputStream.ComputeBoolSize(SafeArea43FieldNumber, SafeArea43);
              }
              if (hasSafeAreaSquare) {
                size += Google.ProtocolBuffers.CodedOutputStream.ComputeBoolSize(SafeAreaSquareFieldNumber, SafeAreaSquare);
              }
              if (hasTitleSafe) {
                size += Google.ProtocolBuffers.CodedOutputStream.ComputeBoolSize(TitleSafeFieldNumber, TitleSafe);
              }
              if (hasCentreCross) {
                size += Google.ProtocolBuffers.CodedOutputStream.ComputeBoolSize(CentreCrossFieldNumber, CentreCross);
              }
              if (hasTracking) {
                size += Google.ProtocolBuffers.CodedOutputStream.ComputeBoolSize(TrackingFieldNumber, Tracking);
              }
              if (hasHotSpots) {
                size += Google.ProtocolBuffers.CodedOutputStream.ComputeBoolSize(HotSpotsFieldNumber, HotSpots);
              }
              if (hasBlueOnly) {
                size += Google.ProtocolBuffers.CodedOutputStream.ComputeBoolSize(BlueOnlyFieldNumber, BlueOnly);
              }
              if (hasConfigGearAlpha) {
                size += Google.ProtocolBuffers.CodedOutputStream.ComputeFloatSize(ConfigGearAlphaFieldNumber, ConfigGearAlpha);
              }
              if (hasConfigGearColor) {
                // Includes the nested colour's own size plus its length prefix and tag, as the
                // library's ComputeMessageSize does for length-delimited fields.
                size += Google.ProtocolBuffers.CodedOutputStream.ComputeMessageSize(ConfigGearColorFieldNumber, ConfigGearColor);
              }
              if (hasAudioSliderPosition) {
                size += Google.ProtocolBuffers.CodedOutputStream.ComputeFloatSize(AudioSliderPositionFieldNumber, AudioSliderPosition);
              }
              if (hasAudioSliderAlpha) {
                size += Google.ProtocolBuffers.CodedOutputStream.ComputeFloatSize(AudioSliderAlphaFieldNumber, AudioSliderAlpha);
              }
              if (hasFlipLeftRight) {
                size += Google.ProtocolBuffers.CodedOutputStream.ComputeBoolSize(FlipLeftRightFieldNumber, FlipLeftRight);
              }
              if (hasDelegate) {
                size += Google.ProtocolBuffers.CodedOutputStream.ComputeBoolSize(DelegateFieldNumber, Delegate);
              }
              if (hasProgram) {
                size += Google.ProtocolBuffers.CodedOutputStream.ComputeBoolSize(200, Program);
              }
              if (hasPreview) {
                size += Google.ProtocolBuffers.CodedOutputStream.ComputeBoolSize(210, Preview);
              }
              if (hasInterleavedPreviewMode) {
                size += Google.ProtocolBuffers.CodedOutputStream.ComputeBoolSize(InterleavedPreviewModeFieldNumber, InterleavedPreviewMode);
              }
              memoizedSerializedSize = size;
              return size;
            }
          }

          /// <summary>
          /// Starts from the runtime type's hash and XORs in the hash of each present field's
          /// value. Equal messages have the same flags and values and so hash the same, while
          /// absent fields add nothing.
          /// </summary>
          public override int GetHashCode() {
            int hash = GetType().GetHashCode();
            if (hasCheckerboard) hash ^= checkerboard_.GetHashCode();
            if (hasShowIllegal) hash ^= showIllegal_.GetHashCode();
            if (hasShowAlpha) hash ^= showAlpha_.GetHashCode();
            if (hasSafeArea43) hash ^= safeArea43_.GetHashCode();
            if (hasSafeAreaSquare) hash ^= safeAreaSquare_.GetHashCode();
            if (hasTitleSafe) hash ^= titleSafe_.GetHashCode();
            if (hasCentreCross) hash ^= centreCross_.GetHashCode();
            if (hasTracking) hash ^= tracking_.GetHashCode();
            if (hasHotSpots) hash ^= hotSpots_.GetHashCode();
            if (hasBlueOnly) hash ^= blueOnly_.GetHashCode();
            if (hasConfigGearAlpha) hash ^= configGearAlpha_.GetHashCode();
            if (hasConfigGearColor) hash ^= configGearColor_.GetHashCode();
            if (hasAudioSliderPosition) hash ^= audioSliderPosition_.GetHashCode();
            if (hasAudioSliderAlpha) hash ^= audioSliderAlpha_.GetHashCode();
            if (hasFlipLeftRight) hash ^= flipLeftRight_.GetHashCode();
            if (hasDelegate) hash ^= delegate_.GetHashCode();
            if (hasProgram) hash ^= program_.GetHashCode();
            if (hasPreview) hash ^= preview_.GetHashCode();
            if (hasInterleavedPreviewMode) hash ^= interleavedPreviewMode_.GetHashCode();
            return hash;
          }

          /// <summary>
          /// Two messages are equal only if every has-flag matches and every present field's value
          /// matches. Values of absent fields are ignored, so leftover data behind a false flag
          /// never matters. Any object that is not a window_settings_type, including null, gives
          /// false.
          /// </summary>
          public override bool Equals(object obj) {
            window_settings_type other = obj as window_settings_type;
            if (other == null) return false;
            if (hasCheckerboard != other.hasCheckerboard || (hasCheckerboard && !checkerboard_.Equals(other.checkerboard_))) return false;
            if (hasShowIllegal != other.hasShowIllegal || (hasShowIllegal && !showIllegal_.Equals(other.showIllegal_))) return false;
            if (hasShowAlpha != other.hasShowAlpha || (hasShowAlpha && !showAlpha_.Equals(other.showAlpha_))) return false;
            if (hasSafeArea43 != other.hasSafeArea43 || (hasSafeArea43 && !safeArea43_.Equals(other.safeArea43_))) return false;
            if (hasSafeAreaSquare != other.hasSafeAreaSquare || (hasSafeAreaSquare && !safeAreaSquare_.Equals(other.safeAreaSquare_))) return false;
            if (hasTitleSafe != other.hasTitleSafe || (hasTitleSafe && !titleSafe_.Equals(other.titleSafe_))) return false;
            if (hasCentreCross != other.hasCentreCross || (hasCentreCross && !centreCross_.Equals(other.centreCross_))) return false;
            if (hasTracking != other.hasTracking || (hasTracking && !tracking_.Equals(other.tracking_))) return false;
            if (hasHotSpots != other.hasHotSpots || (hasHotSpots && !hotSpots_.Equals(other.hotSpots_))) return false;
            if (hasBlueOnly != other.hasBlueOnly || (hasBlueOnly && !blueOnly_.Equals(other.blueOnly_))) return false;
            // float.Equals treats NaN as equal to NaN, so a NaN alpha on both sides still counts
            // as equal.
            if (hasConfigGearAlpha != other.hasConfigGearAlpha || (hasConfigGearAlpha && !configGearAlpha_.Equals(other.configGearAlpha_))) return false;
            // Compares the colour through color_type's own Equals. This runs only when both sides
            // have the field set.
            if (hasConfigGearColor != other.hasConfigGearColor || (hasConfigGearColor && !configGearColor_.Equals(other.configGearColor_))) return false;
            if (hasAudioSliderPosition != other.hasAudioSliderPosition || (hasAudioSliderPosition && !audioSliderPosition_.Equals(other.audioSliderPosition_))) return false;
            if (hasAudioSliderAlpha != other.hasAudioSliderAlpha || (hasAudioSliderAlpha && !audioSliderAlpha_.Equals(other.audioSliderAlpha_))) return false;
            if (hasFlipLeftRight != other.hasFlipLeftRight || (hasFlipLeftRight && !flipLeftRight_.Equals(other.flipLeftRight_))) return false;
            if (hasDelegate != other.hasDelegate || (hasDelegate && !delegate_.Equals(other.delegate_))) return false;
            if (hasProgram != other.hasProgram || (hasProgram && !program_.Equals(other.program_))) return false;
            if (hasPreview != other.hasPreview || (hasPreview && !preview_.Equals(other.preview_))) return false;
            if (hasInterleavedPreviewMode != other.hasInterleavedPreviewMode || (hasInterleavedPreviewMode && !interleavedPreviewMode_.Equals(other.interleavedPreviewMode_))) return false;
            return true;
          }

          /// <summary>
          /// Hands every field to the base PrintField with its wire name and has-flag, in ascending
          /// field-number order. The base method uses the flag to decide whether to print that
          /// field.
          /// </summary>
          public override void PrintTo(global::System.IO.TextWriter writer) {
            PrintField("checkerboard", hasCheckerboard, checkerboard_, writer);
            PrintField("show_illegal", hasShowIllegal, showIllegal_, writer);
            PrintField("show_alpha", hasShowAlpha, showAlpha_, writer);
            PrintField("safe_area_43", hasSafeArea43, safeArea43_, writer);
            PrintField("safe_area_square", hasSafeAreaSquare, safeAreaSquare_, writer);
            PrintField("title_safe", hasTitleSafe, titleSafe_, writer);
            PrintField("centre_cross", hasCentreCross, centreCross_, writer);
            PrintField("tracking", hasTracking, tracking_, writer);
            PrintField("hot_spots", hasHotSpots, hotSpots_, writer);
            PrintField("flip_left_right", hasFlipLeftRight, flipLeftRight_, writer);
            PrintField("blue_only", hasBlueOnly, blueOnly_, writer);
            PrintField("delegate", hasDelegate, delegate_, writer);
            PrintField("config_gear_alpha", hasConfigGearAlpha, configGearAlpha_, writer);
            PrintField("config_gear_color", hasConfigGearColor, configGearColor_, writer);
            PrintField("program", hasProgram, program_, writer);
            PrintField("preview", hasPreview, preview_, writer);
            PrintField("interleaved_preview_mode", hasInterleavedPreviewMode, interleavedPreviewMode_, writer);
            PrintField("audio_slider_position", hasAudioSliderPosition, audioSliderPosition_, writer);
            PrintField("audio_slider_alpha", hasAudioSliderAlpha, audioSliderAlpha_, writer);
          }
          #region Static Methods

            /// <summary>
            /// Each ParseFrom overload makes an empty Builder, merges the input into it and calls
            /// BuildParsed. So a parsed message holds only what the input contained, on top of the
            /// default instance.
            /// </summary>
            public static window_settings_type ParseFrom(global::Google.ProtocolBuffers.ByteString data) {
              return ((Builder)CreateBuilder()).MergeFrom(data).BuildParsed();
            }
            /// <summary>
            /// The extension registry is passed down to unknown-field handling and to the nested
            /// colour message.
            /// </summary>
            public static window_settings_type ParseFrom(global::Google.ProtocolBuffers.ByteString data, global::Google.ProtocolBuffers.ExtensionRegistry extensionRegistry) {
              return ((Builder)CreateBuilder()).MergeFrom(data, extensionRegistry).BuildParsed();
            }
            public static window_settings_type ParseFrom(byte[] data) {
              return ((Builder)CreateBuilder()).MergeFrom(data).BuildParsed();
            }
            public static window_settings_type ParseFrom(byte[] data, global::Google.ProtocolBuffers.ExtensionRegistry extensionRegistry) {
              return ((Builder)CreateBuilder()).MergeFrom(data, extensionRegistry).BuildParsed();
            }
            public static window_settings_type ParseFrom(global::System.IO.Stream input) {
              return ((Builder)CreateBuilder()).MergeFrom(input).BuildParsed();
            }
            public static window_settings_type ParseFrom(global::System.IO.Stream input, global::Google.ProtocolBuffers.ExtensionRegistry extensionRegistry) {
              return ((Builder)CreateBuilder()).MergeFrom(input, extensionRegistry).BuildParsed();
            }
            /// <summary>
            /// Delimited parsing expects a varint length prefix before the message bytes. This lets
            /// several messages share one stream.
            /// </summary>
            public static window_settings_type ParseDelimitedFrom(global::System.IO.Stream input) {
              return ((Builder)CreateBuilder()).MergeDelimitedFrom(input).BuildParsed();
            }
            public static window_settings_type ParseDelimitedFrom(global::System.IO.Stream input, global::Google.ProtocolBuffers.ExtensionRegistry extensionRegistry) {
              return ((Builder)CreateBuilder()).MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
            }
            public static window_settings_type ParseFrom(global::Google.ProtocolBuffers.ICodedInputStream input) {
              return ((Builder)CreateBuilder()).MergeFrom(input).BuildParsed();
            }
            public static window_settings_type ParseFrom(global::Google.ProtocolBuffers.ICodedInputStream input, global::Google.ProtocolBuffers.ExtensionRegistry extensionRegistry) {
              return ((Builder)CreateBuilder()).MergeFrom(input, extensionRegistry).BuildParsed();
            }
          /// <summary>
          /// Returns the same instance; nothing is copied or frozen here. Read-only behaviour comes
          /// from the Builder's resultIsReadOnly flag, which stops it from writing to this object
          /// again.
          /// </summary>
          private window_settings_type MakeReadOnly() {
            return this;
          }

            /// <summary>
            /// A new Builder starts on the shared default instance and copies it only on the first
            /// change.
            /// </summary>
            public static Builder CreateBuilder() { return new Builder(); }
            /// <summary>
            /// The new Builder shares this instance read-only. This message is not changed; the
            /// Builder copies it on its first change.
            /// </summary>
            public override Builder ToBuilder() { return CreateBuilder(this); }
            public override Builder CreateBuilderForType() { return new Builder(); }
            public static Builder CreateBuilder(window_settings_type prototype) {
              return new Builder(prototype);
            }

            /// <summary>
            /// Runs once before first use. It builds the default instance and the two parallel
            /// lookup arrays, whose entries must stay in the same order.
            /// </summary>
            static window_settings_type() {
              defaultInstance = new window_settings_type().MakeReadOnly();
              _windowSettingsTypeFieldNames = new string[] { "audio_slider_alpha", "audio_slider_position", "blue_only", "centre_cross", "checkerboard", "config_gear_alpha", "config_gear_color", "delegate", "flip_left_right", "hot_spots", "interleaved_preview_mode", "preview", "program", "safe_area_43", "safe_area_square", "show_alpha", "show_illegal", "title_safe", "tracking" };
              _windowSettingsTypeFieldTags = new uint[] { 1853, 1845, 1376, 1200, 800, 1525, 1530, 1440, 1368, 1360, 1760, 1680, 1600, 1040, 1048, 960, 880, 1120, 1280 };
              // The result is discarded. The expression only reads
              // SwitcherDisplaySettings.Descriptor, which makes the runtime initialise that type's
              // static state while this type is being set up.
              object.ReferenceEquals(SwitcherDisplaySettings.Descriptor, null);
        }
          #endregion

            #region Nested types
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public sealed partial class Builder : Google.ProtocolBuffers.GeneratedBuilderLite<window_settings_type, Builder> {
              /// <summary>
              /// True when result may be shared: the default instance, a prototype, or a message
              /// already handed out by BuildPartial. Such a result must be copied before any write.
              /// </summary>
              private bool resultIsReadOnly;
              /// <summary>
              /// The message being filled in. Its private fields are written directly by the stream
              /// parser.
              /// </summary>
              private window_settings_type result;
              protected override Builder ThisBuilder {
                get { return this; }
              }
              /// <summary>
              /// Starts on the shared default instance, marked read-only so the first change makes
              /// a private copy.
              /// </summary>
              public Builder() {
                  result = DefaultInstance;
                  resultIsReadOnly = true;
                }
              /// <summary>
              /// Shares the given message without copying. The read-only flag makes the first
              /// change copy it, so the source message never changes.
              /// </summary>
              internal Builder(window_settings_type cloneFrom) {
                result = cloneFrom;
                resultIsReadOnly = true;
              }

                /// <summary> Called before changing the internal state. If the internal state is marked as read-only,
                /// it creates a copy of the state and marks that as mutable.
                /// </summary>
              private window_settings_type PrepareBuilder() {
                // Copy-on-write step. It creates a fresh instance, clears the flag and then merges
                // the old contents in. The flag is cleared before the merge, so the nested
                // PrepareBuilder call inside MergeFrom sees a mutable result and does not copy
                // again. If the old contents are the default instance, the merge returns at once
                // and leaves the fresh empty instance.
                if (resultIsReadOnly) {
                  window_settings_type original = result;
                  result = new window_settings_type();
                  resultIsReadOnly = false;
                  MergeFrom(original);
                }
                return result;
              }

              public override bool IsInitialized {
                // Reads result directly rather than through PrepareBuilder, so checking does not
                // force a copy.
                get { return result.IsInitialized; }
              }
              protected override window_settings_type MessageBeingBuilt {
                // The base builder gets the message through this property. Reading it always makes
                // result mutable first.
                get { return PrepareBuilder(); }
              }

            /// <summary>
            /// Swaps in the default instance instead of clearing fields, so any message already
            /// built from the old result stays unchanged.
            /// </summary>
            public override Builder Clear() {
              result = DefaultInstance;
              resultIsReadOnly = true;
              return this;
            }

            /// <summary>
            /// A read-only result can be shared by both builders, because each will copy before
            /// writing. A mutable result is copied by merging it into a new builder, so the two
            /// builders never write to the same instance.
            /// </summary>
            public override Builder Clone() {
              if (resultIsReadOnly) {
                return new Builder(result);
              } else {
                return new Builder().MergeFrom(result);
              }
            }
            public override window_settings_type DefaultInstanceForType {
              get { return global::FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.window_settings_type.DefaultInstance; }
            }

              /// <summary>
              /// Marks result read-only before returning it. Any later change through this builder
              /// then works on a copy, and the returned message does not change. Calling it twice
              /// without changes in between returns the same instance.
              /// </summary>
              public override global::FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.window_settings_type BuildPartial() {
              if (resultIsReadOnly) {
                return result;
              }
              resultIsReadOnly = true;
              return result.MakeReadOnly();
            }

              /// <summary>
              /// A window_settings_type goes to the field-by-field merge below. Any other message
              /// type goes to the base class's merge.
              /// </summary>
              public override Builder MergeFrom(global::Google.ProtocolBuffers.IMessageLite other) {
                if (other is window_settings_type) {
                  return MergeFrom((window_settings_type) other);
                } else {
                  base.MergeFrom(other);
                  return this;
                }
              }

              /// <summary>
              /// Copies only fields that are present in other, so fields missing there keep their
              /// current values here, and present fields overwrite them. Merging the shared default
              /// instance is a no-op found by reference, with no copy made. Otherwise
              /// PrepareBuilder runs first so the writes below go to a private instance.
              /// </summary>
              public override Builder MergeFrom(window_settings_type other) {
                if (other == global::FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.window_settings_type.DefaultInstance) return this;
                PrepareBuilder();
                if (other.HasCheckerboard) {
                  Checkerboard = other.Checkerboard;
                }
                if (other.HasShowIllegal) {
                  ShowIllegal = other.ShowIllegal;
                }
                if (other.HasShowAlpha) {
                  ShowAlpha = other.ShowAlpha;
                }
                if (other.HasSafeArea43) {
                  SafeArea43 = other.SafeArea43;
                }
                if (other.HasSafeAreaSquare) {
                  SafeAreaSquare = other.SafeAreaSquare;
                }
                if (other.HasTitleSafe) {
                  TitleSafe = other.TitleSafe;
                }
                if (other.HasCentreCross) {
                  CentreCross = other.CentreCross;
                }
                if (other.HasTracking) {
                  Tracking = other.Tracking;
                }
                if (other.HasHotSpots) {
                  HotSpots = other.HotSpots;
                }
                if (other.HasBlueOnly) {
                  BlueOnly = other.BlueOnly;
                }
                if (other.HasConfigGearAlpha) {
                  ConfigGearAlpha = other.ConfigGearAlpha;
                }
                // The colour is merged through MergeConfigGearColor rather than assigned, unlike
                // every scalar field here.
                if (other.HasConfigGearColor) {
                  MergeConfigGearColor(other.ConfigGearColor);
                }
                if (other.HasAudioSliderPosition) {
                  AudioSliderPosition = other.AudioSliderPosition;
                }
                if (other.HasAudioSliderAlpha) {
                  AudioSliderAlpha = other.AudioSliderAlpha;
                }
                if (other.HasFlipLeftRight) {
                  FlipLeftRight = other.FlipLeftRight;
                }
                if (other.HasDelegate) {
                  Delegate = other.Delegate;
                }
                if (other.HasProgram) {
                  Program = other.Program;
                }
                if (other.HasPreview) {
                  Preview = other.Preview;
                }
                if (other.HasInterleavedPreviewMode) {
                  InterleavedPreviewMode = other.InterleavedPreviewMode;
                }
                return this;
              }

              /// <summary>
              /// Uses the empty extension registry.
              /// </summary>
              public override Builder MergeFrom(global::Google.ProtocolBuffers.ICodedInputStream input) {
                return MergeFrom(input, global::Google.ProtocolBuffers.ExtensionRegistry.Empty);
              }
              /// <summary>
              /// Reads tag after tag until the stream ends or an end-group tag appears. Each known
              /// tag sets the matching value and has-flag on result. When a field repeats, the last
              /// value wins for scalars, and the colour message is merged. PrepareBuilder runs
              /// first because the cases write into result's private fields directly.
              /// </summary>
              public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
                PrepareBuilder();
                uint tag;
                string field_name;
                while (input.ReadTag(out tag, out field_name)) {
                  // A tag of 0 together with a field name means the reader supplied a name instead
                  // of a number. For example, "checkerboard" is found at index 4 of the sorted
                  // names and becomes tag 800. A name that is not in the list is passed to
                  // ParseUnknownField and the loop moves to the next tag.
                  if(tag == 0 && field_name != null) {
                    int field_ordinal = global::System.Array.BinarySearch(_windowSettingsTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
                    if(field_ordinal >= 0)
                      tag = _windowSettingsTypeFieldTags[field_ordinal];
                    else {
                      ParseUnknownField(input, extensionRegistry, tag, field_name);
                      continue;
                    }
                  }
                  switch (tag) {
                    // Tag 0 is not a valid protobuf tag, so it aborts parsing with
                    // InvalidProtocolBufferException.
                    case 0: {
                      throw pb::InvalidProtocolBufferException.InvalidTag();
                    }
                    default: {
                      // An end-group tag ends this message's part of the stream, so control
                      // returns to the caller reading the enclosing group. Any other unrecognised
                      // tag is handed to ParseUnknownField.
                      if (pb::WireFormat.IsEndGroupTag(tag)) {
                        return this;
                      }
                      ParseUnknownField(input, extensionRegistry, tag, field_name);
                      break;
                    }
                    case 800: {
                      // ReadBool writes the value through the ref argument and returns whether a
                      // value was read. The return value becomes the has-flag.
                      result.hasCheckerboard = input.ReadBool(ref result.checkerboard_);
                      break;
                    }
                    case 880: {
                      result.hasShowIllegal = input.ReadBool(ref result.showIllegal_);
                      break;
                    }
                    case 960: {
                      result.hasShowAlpha = input.ReadBool(ref result.showAlpha_);
                      break;
                    }
                    case 1040: {
                      result.hasSafeArea43 = input.ReadBool(ref result.safeArea43_);
                      break;
                    }
                    case 1048: {
                      result.hasSafeAreaSquare = input.ReadBool(ref result.safeAreaSquare_);
                      break;
                    }
                    case 1120: {
                      result.hasTitleSafe = input.ReadBool(ref result.titleSafe_);
                      break;
                    }
                    case 1200: {
                      result.hasCentreCross = input.ReadBool(ref result.centreCross_);
                      break;
                    }
                    case 1280: {
                      result.hasTracking = input.ReadBool(ref result.tracking_);
                      break;
                    }
                    case 1360: {
                      result.hasHotSpots = input.ReadBool(ref result.hotSpots_);
                      break;
                    }
                    case 1368: {
                      result.hasFlipLeftRight = input.ReadBool(ref result.flipLeftRight_);
                      break;
                    }
                    case 1376: {
                      result.hasBlueOnly = input.ReadBool(ref result.blueOnly_);
                      break;
                    }
                    case 1440: {
                      result.hasDelegate = input.ReadBool(ref result.delegate_);
                      break;
                    }
                    case 1525: {
                      result.hasConfigGearAlpha = input.ReadFloat(ref result.configGearAlpha_);
                      break;
                    }
                    case 1530: {
                      // A fresh sub-builder is used. If a colour is already present it is loaded
                      // first, so a repeated field-191 entry merges into the earlier colour
                      // instead of replacing it. The merged result is stored through the builder's
                      // ConfigGearColor property.
                      global::FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.window_settings_type.Types.color_type.Builder subBuilder = global::FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.window_settings_type.Types.color_type.CreateBuilder();
                      if (result.hasConfigGearColor) {
                        subBuilder.MergeFrom(ConfigGearColor);
                      }
                      input.ReadMessage(subBuilder, extensionRegistry);
                      ConfigGearColor = subBuilder.BuildPartial();
                      break;
                    }
                    case 1600: {
                      result.hasProgram = input.ReadBool(ref result.program_);
                      break;
                    }
                    case 1680: {
                      result.hasPreview = input.ReadBool(ref result.preview_);
                      break;
                    }
                    case 1760: {
                      result.hasInterleavedPreviewMode = input.ReadBool(ref result.interleavedPreviewMode_);
                      break;
                    }
                    case 1845: {
                      result.hasAudioSliderPosition = input.ReadFloat(ref result.audioSliderPosition_);
                      break;
                    }
                    case 1853: {
                      result.hasAudioSliderAlpha = input.ReadFloat(ref result.audioSliderAlpha_);
                      break;
                    }
                  }
                }

                return this;
              }

              #region Properties
              public bool HasCheckerboard {
                // Reads the flag on result without PrepareBuilder, so asking about presence never
                // forces a copy.
                get { return result.hasCheckerboard; }
              }
            #endregion

              }
            #endregion

          }
        }
      }
    }
  }
}
