/*
 * Holds builder accessors for a window-settings message and the complete color message nested
 * beneath it, in the Google.ProtocolBuffers lite runtime style. Every field pairs a value with a
 * presence flag: setters raise the flag and store the value, and clear methods drop the flag and
 * restore the zero value. The color message keeps red, green and blue floats that default to 1 and
 * writes only the channels whose flag is set. Its builder shares an existing instance until the
 * first write, then copies it, so built messages and the shared default are never modified
 * afterwards.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace FrameWork.Data.Switcher {
  
  public sealed partial class display_settings : pb::GeneratedMessageLite<display_settings, display_settings.Builder> {
    public static partial class Types {
      #region Messages
      public sealed partial class video_source_type : pb::GeneratedMessageLite<video_source_type, video_source_type.Builder> {
        public static partial class Types {
          #region Messages
          public sealed partial class window_settings_type : pb::GeneratedMessageLite<window_settings_type, window_settings_type.Builder> {
            public sealed partial class Builder : pb::GeneratedBuilderLite<window_settings_type, Builder> {
              
              /// <summary>
              /// The property setter delegates to SetCheckerboard, so assigning through the
              /// property also marks the field present, exactly as a direct Set call does.
              /// </summary>
              public bool Checkerboard {
                get { return result.Checkerboard; }
                set { SetCheckerboard(value); }
              }
              /// <summary>
              /// Calls PrepareBuilder before touching result, then stores the flag and the value
              /// together and returns the builder so calls can be chained, as in
              /// builder.SetCheckerboard(true).SetShowAlpha(false).
              /// </summary>
              public Builder SetCheckerboard(bool value) {
                PrepareBuilder();
                result.hasCheckerboard = true;
                result.checkerboard_ = value;
                return this;
              }
              /// <summary>
              /// Clearing drops the presence flag and also resets the stored value to false, so a
              /// cleared field and one that was never set hold the same state.
              /// </summary>
              public Builder ClearCheckerboard() {
                PrepareBuilder();
                result.hasCheckerboard = false;
                result.checkerboard_ = false;
                return this;
              }
              
              /// <summary>
              /// Reads the presence flag, not the value, so it tells an explicit false apart from a
              /// field that was never set.
              /// </summary>
              public bool HasShowIllegal {
                get { return result.hasShowIllegal; }
              }
              public bool ShowIllegal {
                get { return result.ShowIllegal; }
                set { SetShowIllegal(value); }
              }
              public Builder SetShowIllegal(bool value) {
                PrepareBuilder();
                result.hasShowIllegal = true;
                result.showIllegal_ = value;
                return this;
              }
              public Builder ClearShowIllegal() {
                PrepareBuilder();
                result.hasShowIllegal = false;
                result.showIllegal_ = false;
                return this;
              }
              
              public bool HasShowAlpha {
                get { return result.hasShowAlpha; }
              }
              public bool ShowAlpha {
                get { return result.ShowAlpha; }
                set { SetShowAlpha(value); }
              }
              public Builder SetShowAlpha(bool value) {
                PrepareBuilder();
                result.hasShowAlpha = true;
                result.showAlpha_ = value;
                return this;
              }
              public Builder ClearShowAlpha() {
                PrepareBuilder();
                result.hasShowAlpha = false;
                result.showAlpha_ = false;
                return this;
              }
              
              public bool HasSafeArea43 {
                get { return result.hasSafeArea43; }
              }
              public bool SafeArea43 {
                get { return result.SafeArea43; }
                set { SetSafeArea43(value); }
              }
              public Builder SetSafeArea43(bool value) {
                PrepareBuilder();
                result.hasSafeArea43 = true;
                result.safeArea43_ = value;
                return this;
              }
              public Builder ClearSafeArea43() {
                PrepareBuilder();
                result.hasSafeArea43 = false;
                result.safeArea43_ = false;
                return this;
              }
              
              public bool HasSafeAreaSquare {
                get { return result.hasSafeAreaSquare; }
              }
              public bool SafeAreaSquare {
                get { return result.SafeAreaSquare; }
                set { SetSafeAreaSquare(value); }
              }
              public Builder SetSafeAreaSquare(bool value) {
                PrepareBuilder();
                result.hasSafeAreaSquare = true;
                result.safeAreaSquare_ = value;
                return this;
              }
              public Builder ClearSafeAreaSquare() {
                PrepareBuilder();
                result.hasSafeAreaSquare = false;
                result.safeAreaSquare_ = false;
                return this;
              }
              
              public bool HasTitleSafe {
                get { return result.hasTitleSafe; }
              }
              public bool TitleSafe {
                get { return result.TitleSafe; }
                set { SetTitleSafe(value); }
              }
              public Builder SetTitleSafe(bool value) {
                PrepareBuilder();
                result.hasTitleSafe = true;
                result.titleSafe_ = value;
                return this;
              }
              public Builder ClearTitleSafe() {
                PrepareBuilder();
                result.hasTitleSafe = false;
                result.titleSafe_ = false;
                return this;
              }
              
              public bool HasCentreCross {
                get { return result.hasCentreCross; }
              }
              public bool CentreCross {
                get { return result.CentreCross; }
                set { SetCentreCross(value); }
              }
              public Builder SetCentreCross(bool value) {
                PrepareBuilder();
                result.hasCentreCross = true;
                result.centreCross_ = value;
                return this;
              }
              public Builder ClearCentreCross() {
                PrepareBuilder();
                result.hasCentreCross = false;
                result.centreCross_ = false;
                return this;
              }
              
              public bool HasTracking {
                get { return result.hasTracking; }
              }
              public bool Tracking {
                get { return result.Tracking; }
                set { SetTracking(value); }
              }
              public Builder SetTracking(bool value) {
                PrepareBuilder();
                result.hasTracking = true;
                result.tracking_ = value;
                return this;
              }
              public Builder ClearTracking() {
                PrepareBuilder();
                result.hasTracking = false;
                result.tracking_ = false;
                return this;
              }
              
              public bool HasHotSpots {
                get { return result.hasHotSpots; }
              }
              public bool HotSpots {
                get { return result.HotSpots; }
                set { SetHotSpots(value); }
              }
              public Builder SetHotSpots(bool value) {
                PrepareBuilder();
                result.hasHotSpots = true;
                result.hotSpots_ = value;
                return this;
              }
              public Builder ClearHotSpots() {
                PrepareBuilder();
                result.hasHotSpots = false;
                result.hotSpots_ = false;
                return this;
              }
              
              public bool HasBlueOnly {
                get { return result.hasBlueOnly; }
              }
              public bool BlueOnly {
                get { return result.BlueOnly; }
                set { SetBlueOnly(value); }
              }
              public Builder SetBlueOnly(bool value) {
                PrepareBuilder();
                result.hasBlueOnly = true;
                result.blueOnly_ = value;
                return this;
              }
              public Builder ClearBlueOnly() {
                PrepareBuilder();
                result.hasBlueOnly = false;
                result.blueOnly_ = false;
                return this;
              }
              
              /// <summary>
              /// The float fields follow the same presence pattern as the bool ones; only the zero
              /// value used by Clear differs (0F instead of false).
              /// </summary>
              public bool HasConfigGearAlpha {
                get { return result.hasConfigGearAlpha; }
              }
              public float ConfigGearAlpha {
                get { return result.ConfigGearAlpha; }
                set { SetConfigGearAlpha(value); }
              }
              /// <summary>
              /// Any float is stored as given, including NaN or values outside 0..1; nothing here
              /// range-checks the alpha.
              /// </summary>
              public Builder SetConfigGearAlpha(float value) {
                PrepareBuilder();
                result.hasConfigGearAlpha = true;
                result.configGearAlpha_ = value;
                return this;
              }
              /// <summary>
              /// Resets the stored value to 0F along with the flag, so a cleared alpha and one
              /// never set both hold 0F.
              /// </summary>
              public Builder ClearConfigGearAlpha() {
                PrepareBuilder();
                result.hasConfigGearAlpha = false;
                result.configGearAlpha_ = 0F;
                return this;
              }
              
              public bool HasConfigGearColor {
                get { return result.hasConfigGearColor; }
              }
              /// <summary>
              /// Getter and setter both go through result; assigning null through this property
              /// reaches SetConfigGearColor and throws there.
              /// </summary>
              public global::FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.window_settings_type.Types.color_type ConfigGearColor {
                get { return result.ConfigGearColor; }
                set { SetConfigGearColor(value); }
              }
              /// <summary>
              /// Rejects null up front through ThrowHelper, before PrepareBuilder runs, so a failed
              /// call leaves the builder untouched. The given instance is stored by reference.
              /// </summary>
              public Builder SetConfigGearColor(global::FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.window_settings_type.Types.color_type value) {
                pb::ThrowHelper.ThrowIfNull(value, "value");
                PrepareBuilder();
                result.hasConfigGearColor = true;
                result.configGearColor_ = value;
                return this;
              }
              /// <summary>
              /// Builds the passed builder right away and stores only the resulting message. Later
              /// changes to builderForValue therefore do not reach this field unless it is set
              /// again.
              /// </summary>
              public Builder SetConfigGearColor(global::FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.window_settings_type.Types.color_type.Builder builderForValue) {
                pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                PrepareBuilder();
                result.hasConfigGearColor = true;
                result.configGearColor_ = builderForValue.Build();
                return this;
              }
              /// <summary>
              /// Combines value into an existing color instead of replacing it. For example, if the
              /// stored color has red=0.5 set and value has only green=0.2 set, protobuf merge
              /// rules give a new color with red 0.5 and green 0.2.
              /// </summary>
              public Builder MergeConfigGearColor(global::FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.window_settings_type.Types.color_type value) {
                pb::ThrowHelper.ThrowIfNull(value, "value");
                PrepareBuilder();
                // The presence check comes first, so a null left by ClearConfigGearColor is never
                // handed to CreateBuilder. A stored DefaultInstance is replaced outright, since
                // merging into it would give the same result as value itself.
                if (result.hasConfigGearColor &&
                    result.configGearColor_ != global::FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.window_settings_type.Types.color_type.DefaultInstance) {
                  result.configGearColor_ = global::FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.window_settings_type.Types.color_type.CreateBuilder(result.configGearColor_).MergeFrom(value).BuildPartial();
                } else {
                  // With no real existing color, value is stored by reference rather than copied.
                  result.configGearColor_ = value;
                }
                result.hasConfigGearColor = true;
                return this;
              }
              /// <summary>
              /// Unlike the scalar fields, the stored color is reset to null, not to
              /// DefaultInstance. MergeConfigGearColor copes with this because it checks the
              /// presence flag first.
              /// </summary>
              public Builder ClearConfigGearColor() {
                PrepareBuilder();
                result.hasConfigGearColor = false;
                result.configGearColor_ = null;
                return this;
              }
              
              public bool HasAudioSliderPosition {
                get { return result.hasAudioSliderPosition; }
              }
              /// <summary>
              /// Same float pattern as ConfigGearAlpha: stored unchecked, and cleared back to 0F
              /// along with its flag.
              /// </summary>
              public float AudioSliderPosition {
                get { return result.AudioSliderPosition; }
                set { SetAudioSliderPosition(value); }
              }
              public Builder SetAudioSliderPosition(float value) {
                PrepareBuilder();
                result.hasAudioSliderPosition = true;
                result.audioSliderPosition_ = value;
                return this;
              }
              public Builder ClearAudioSliderPosition() {
                PrepareBuilder();
                result.hasAudioSliderPosition = false;
                result.audioSliderPosition_ = 0F;
                return this;
              }
              
              public bool HasAudioSliderAlpha {
                get { return result.hasAudioSliderAlpha; }
              }
              public float AudioSliderAlpha {
                get { return result.AudioSliderAlpha; }
                set { SetAudioSliderAlpha(value); }
              }
              public Builder SetAudioSliderAlpha(float value) {
                PrepareBuilder();
                result.hasAudioSliderAlpha = true;
                result.audioSliderAlpha_ = value;
                return this;
              }
              public Builder ClearAudioSliderAlpha() {
                PrepareBuilder();
                result.hasAudioSliderAlpha = false;
                result.audioSliderAlpha_ = 0F;
                return this;
              }
              
              /// <summary>
              /// Flip, delegate, program, preview and interleaved-preview flags repeat the bool
              /// pattern: Set raises presence and stores the value, Clear drops both to false.
              /// </summary>
              public bool HasFlipLeftRight {
                get { return result.hasFlipLeftRight; }
              }
              public bool FlipLeftRight {
                get { return result.FlipLeftRight; }
                set { SetFlipLeftRight(value); }
              }
              public Builder SetFlipLeftRight(bool value) {
                PrepareBuilder();
                result.hasFlipLeftRight = true;
                result.flipLeftRight_ = value;
                return this;
              }
              public Builder ClearFlipLeftRight() {
                PrepareBuilder();
                result.hasFlipLeftRight = false;
                result.flipLeftRight_ = false;
                return this;
              }
              
              public bool HasDelegate {
                get { return result.hasDelegate; }
              }
              public bool Delegate {
                get { return result.Delegate; }
                set { SetDelegate(value); }
              }
              public Builder SetDelegate(bool value) {
                PrepareBuilder();
                result.hasDelegate = true;
                result.delegate_ = value;
                return this;
              }
              public Builder ClearDelegate() {
                PrepareBuilder();
                result.hasDelegate = false;
                result.delegate_ = false;
                return this;
              }
              
              public bool HasProgram {
                get { return result.hasProgram; }
              }
              public bool Program {
                get { return result.Program; }
                set { SetProgram(value); }
              }
              public Builder SetProgram(bool value) {
                PrepareBuilder();
                result.hasProgram = true;
                result.program_ = value;
                return this;
              }
              public Builder ClearProgram() {
                PrepareBuilder();
                result.hasProgram = false;
                result.program_ = false;
                return this;
              }
              
              public bool HasPreview {
                get { return result.hasPreview; }
              }
              public bool Preview {
                get { return result.Preview; }
                set { SetPreview(value); }
              }
              public Builder SetPreview(bool value) {
                PrepareBuilder();
                result.hasPreview = true;
                result.preview_ = value;
                return this;
              }
              public Builder ClearPreview() {
                PrepareBuilder();
                result.hasPreview = false;
                result.preview_ = false;
                return this;
              }
              
              /// <summary>
              /// Presence is read from the flag alone, so true means the field was explicitly set,
              /// whether to true or false.
              /// </summary>
              public bool HasInterleavedPreviewMode {
                get { return result.hasInterleavedPreviewMode; }
              }
              public bool InterleavedPreviewMode {
                get { return result.InterleavedPreviewMode; }
                set { SetInterleavedPreviewMode(value); }
              }
              /// <summary>
              /// Like the other setters, this writes through PrepareBuilder and returns the same
              /// builder for chaining.
              /// </summary>
              public Builder SetInterleavedPreviewMode(bool value) {
                PrepareBuilder();
                result.hasInterleavedPreviewMode = true;
                result.interleavedPreviewMode_ = value;
                return this;
              }
              public Builder ClearInterleavedPreviewMode() {
                PrepareBuilder();
                result.hasInterleavedPreviewMode = false;
                result.interleavedPreviewMode_ = false;
                return this;
              }
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public static partial class Types {
              #region Messages
              [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
              public sealed partial class color_type : pb::GeneratedMessageLite<color_type, color_type.Builder> {
            /// <summary>
            /// A single shared empty instance with all presence flags false. Builders start from it
            /// and share it until their first write, so it is never modified.
            /// </summary>
            private static readonly color_type defaultInstance = new color_type().MakeReadOnly();
            /// <summary>
            /// The names are sorted alphabetically (blue, green, red) and are index-aligned with
            /// the tags below. WriteTo therefore picks red at index 2 and blue at index 0.
            /// </summary>
            private static readonly string[] _colorTypeFieldNames = new string[] { "blue", "green", "red" };
            /// <summary>
            /// Each tag is the field number shifted left three bits plus wire type 5 (32-bit). For
            /// red: 100*8+5 = 805, green gives 813 and blue 821, listed in the same order as the
            /// names.
            /// </summary>
            private static readonly uint[] _colorTypeFieldTags = new uint[] { 821, 813, 805 };
            
            /// <summary>
            /// The field numbers 100 to 102 are what WriteTo and SerializedSize pass to the stream,
            /// and they must agree with the tags above.
            /// </summary>
            public const int RedFieldNumber = 100;
            private bool hasRed;

            public const int GreenFieldNumber = 101;
            private bool hasGreen;

            public const int BlueFieldNumber = 102;
            private bool hasBlue;
            /// <summary>
            /// Unset channels default to 1F, so reading Red on an empty color gives 1 even though
            /// HasRed is false.
            /// </summary>
            private float red_ = 1F;
            private float green_ = 1F;
            private float blue_ = 1F;
            /// <summary>
            /// -1 means the size has not been computed yet; SerializedSize fills it on first use
            /// and returns the cached value afterwards.
            /// </summary>
            private int memoizedSerializedSize = -1;
            
            /// <summary>
            /// Instances are created only inside this class: the shared default and the fresh
            /// copies made by the builder's PrepareBuilder.
            /// </summary>
            private color_type() { }
            
            public static color_type DefaultInstance {
              get { return defaultInstance; }
            }
            
            public override color_type DefaultInstanceForType {
              get { return DefaultInstance; }
            }
            
            protected override color_type ThisMessage {
              get { return this; }
            }
            
            /// <summary>
            /// Reading the Descriptor property forces SwitcherDisplaySettings to finish its static
            /// initialization before this type is used. The comparison result is discarded.
            /// </summary>
            static color_type() {
              object.ReferenceEquals(global::FrameWork.Data.Switcher.SwitcherDisplaySettings.Descriptor, null);
            }
            
            public bool HasRed {
              get { return hasRed; }
            }
            public float Red {
              get { return red_; }
            }
            
            public bool HasGreen {
              get { return hasGreen; }
            }
            public float Green {
              get { return green_; }
            }
            
            public bool HasBlue {
              get { return hasBlue; }
            }
            public float Blue {
              get { return blue_; }
            }
            
            /// <summary>
            /// Always true, because no field here is required; presence is tracked but never
            /// enforced.
            /// </summary>
            public override bool IsInitialized {
              get {
                return true;
              }
            }
            
            /// <summary>
            /// Writes only the channels whose flag is set, in field-number order red, green, blue.
            /// An unset channel at its default of 1 is left out of the output entirely.
            /// </summary>
            public override void WriteTo(pb::ICodedOutputStream output) {
              // Reading SerializedSize here fills the memoized size before any bytes are written.
              int size = SerializedSize;
              string[] field_names = _colorTypeFieldNames;
              if (hasRed) {
                // field_names[2] is "red", because the names array is sorted alphabetically rather
                // than by field number.
                output.WriteFloat(100, field_names[2], Red);
              }
              if (hasGreen) {
                output.WriteFloat(101, field_names[1], Green);
              }
              if (hasBlue) {
                output.WriteFloat(102, field_names[0], Blue);
              }
            }
            
            /// <summary>
            /// Each set channel costs a 2-byte tag varint (805 to 821 all exceed 127) plus a 4-byte
            /// float, so 6 bytes. With all three set the size is 18; with none it is 0.
            /// </summary>
            public override int SerializedSize {
              get {
                int size = memoizedSerializedSize;
                // Returns the cached value as soon as one exists. A computed size of 0 is also
                // cached, because only -1 means not computed.
                if (size != -1) return size;
                
                size = 0;
                // Only set fields are counted, which matches what WriteTo emits, so the computed
                // size agrees with the bytes written.
                if (hasRed) {
                  size += pb::CodedOutputStream.ComputeFloatSize(100, Red);
                }
                if (hasGreen) {
                  size += pb::CodedOutputStream.ComputeFloatSize(101, Green);
                }
                if (hasBlue) {
                  size += pb::CodedOutputStream.ComputeFloatSize(102, Blue);
                }
                memoizedSerializedSize = size;
                return size;
              }
            }
            #region Lite runtime methods
            /// <summary>
            /// Starts from the type's hash and XORs in only the set channels, so unset channels do
            /// not affect the result. This agrees with Equals, which ignores the values of unset
            /// channels.
            /// </summary>
            public override int GetHashCode() {
              int hash = GetType().GetHashCode();
              if (hasRed) hash ^= red_.GetHashCode();
              if (hasGreen) hash ^= green_.GetHashCode();
              if (hasBlue) hash ^= blue_.GetHashCode();
              return hash;
            }
            
            /// <summary>
            /// Any non-color object, or null, compares unequal. Presence must match channel by
            /// channel: an empty color and one with red explicitly set to 1 differ even though both
            /// report Red as 1.
            /// </summary>
            public override bool Equals(object obj) {
              color_type other = obj as color_type;
              if (other == null) return false;
              // Values are compared with float.Equals only when both sides have the channel set.
              // Under float.Equals, NaN matches NaN here.
              if (hasRed != other.hasRed || (hasRed && !red_.Equals(other.red_))) return false;
              if (hasGreen != other.hasGreen || (hasGreen && !green_.Equals(other.green_))) return false;
              if (hasBlue != other.hasBlue || (hasBlue && !blue_.Equals(other.blue_))) return false;
              return true;
            }
            
            /// <summary>
            /// Passes each channel's name, presence flag and value to PrintField, in red, green,
            /// blue order.
            /// </summary>
            public override void PrintTo(global::System.IO.TextWriter writer) {
              PrintField("red", hasRed, red_, writer);
              PrintField("green", hasGreen, green_, writer);
              PrintField("blue", hasBlue, blue_, writer);
            }
            #endregion
            
            
            /// <summary>
            /// Each ParseFrom overload starts a fresh builder, merges the source into it and calls
            /// BuildParsed. The cast gives back the concrete Builder from the merge call so
            /// BuildParsed can be reached.
            /// </summary>
            public static color_type ParseFrom(pb::ByteString data) {
              return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
            }
            public static color_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
              return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
            }
            public static color_type ParseFrom(byte[] data) {
              return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
            }
            public static color_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
              return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
            }
            public static color_type ParseFrom(global::System.IO.Stream input) {
              return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
            }
            public static color_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
              return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
            }
            /// <summary>
            /// The delimited variants read a length-prefixed message from the stream; the merge
            /// call already returns Builder, so no cast is needed.
            /// </summary>
            public static color_type ParseDelimitedFrom(global::System.IO.Stream input) {
              return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
            }
            public static color_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
              return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
            }
            public static color_type ParseFrom(pb::ICodedInputStream input) {
              return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
            }
            public static color_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
              return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
            }
            /// <summary>
            /// Returns the same instance. Immutability is kept by the builders' resultIsReadOnly
            /// flag, not by any state on the message.
            /// </summary>
            private color_type MakeReadOnly() {
              return this;
            }
            
            /// <summary>
            /// A new builder shares DefaultInstance until its first write.
            /// </summary>
            public static Builder CreateBuilder() { return new Builder(); }
            /// <summary>
            /// ToBuilder starts from this message; the builder shares it until the first write
            /// copies it, so the original is left unchanged.
            /// </summary>
            public override Builder ToBuilder() { return CreateBuilder(this); }
            public override Builder CreateBuilderForType() { return new Builder(); }
            /// <summary>
            /// The prototype is shared, not copied, until PrepareBuilder runs on the first write.
            /// </summary>
            public static Builder CreateBuilder(color_type prototype) {
              return new Builder(prototype);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public sealed partial class Builder : pb::GeneratedBuilderLite<color_type, Builder> {
              /// <summary>
              /// True while result points at an instance this builder must not modify: the shared
              /// default, a prototype, or a message already handed out.
              /// </summary>
              private bool resultIsReadOnly;
              private global::FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.window_settings_type.Types.color_type result;
              
              protected override Builder ThisBuilder {
                get { return this; }
              }
              
              /// <summary>
              /// Starts with the shared default marked read-only, so creating a builder allocates
              /// no message until something is written.
              /// </summary>
              public Builder() {
                result = global::FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.window_settings_type.Types.color_type.DefaultInstance;
                resultIsReadOnly = true;
              }
              /// <summary>
              /// Shares cloneFrom and marks it read-only, so the caller's message is copied only
              /// when a write happens.
              /// </summary>
              internal Builder(color_type cloneFrom) {
                result = cloneFrom;
                resultIsReadOnly = true;
              }
              
              /// <summary>
              /// Copy-on-write: the first mutation replaces a shared result with a new private
              /// instance and merges the old one's set fields into it. Later calls find the flag
              /// false and return the same private instance.
              /// </summary>
              private global::FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.window_settings_type.Types.color_type PrepareBuilder() {
                if (resultIsReadOnly) {
                  global::FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.window_settings_type.Types.color_type original = result;
                  // The flag is cleared before MergeFrom runs so that the merge writes into the
                  // new instance instead of triggering another copy.
                  result = new global::FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.window_settings_type.Types.color_type();
                  resultIsReadOnly = false;
                  // Copies the original's set channels and their presence flags into the private
                  // instance; the shared original stays as it was.
                  MergeFrom(original);
                }
                return result;
              }
              
              /// <summary>
              /// Delegates to the message, which always reports true, so an empty builder is still
              /// initialized.
              /// </summary>
              public override bool IsInitialized {
                get { return result.IsInitialized; }
              }
              
              /// <summary>
              /// Reading this forces a private copy through PrepareBuilder, so callers that modify
              /// the returned message never touch a shared instance.
              /// </summary>
              protected override global::FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.window_settings_type.Types.color_type MessageBeingBuilt {
                get { return PrepareBuilder(); }
              }
              
              /// <summary>
              /// Goes back to the shared default without allocating; the next write copies it again
              /// through PrepareBuilder.
              /// </summary>
              public override Builder Clear() {
                result = global::FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.window_settings_type.Types.color_type.DefaultInstance;
                resultIsReadOnly = true;
                return this;
              }
              
              /// <summary>
              /// A read-only result can be shared safely by both builders, because each one copies
              /// it before writing. A private result is copied into a new builder so that the two
              /// never modify the same instance.
              /// </summary>
              public override Builder Clone() {
                if (resultIsReadOnly) {
                  return new Builder(result);
                } else {
                  return new Builder().MergeFrom(result);
                }
              }
              
              /// <summary>
              /// Returns the shared empty color, the same instance that new and cleared builders
              /// start from.
              /// </summary>
              public override global::FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.window_settings_type.Types.color_type DefaultInstanceForType {
                get { return global::FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.window_settings_type.Types.color_type.DefaultInstance; }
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
}
