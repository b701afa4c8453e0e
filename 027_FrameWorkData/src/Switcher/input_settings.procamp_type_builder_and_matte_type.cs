/*
 * Defines protocol-buffer lite message classes for a procamp adjustment set and a matte setting,
 * both nested under input_settings.Types, along with procamp_type's builder. Callers see the
 * messages as immutable, so every change goes through a Builder. The Builder shares a message
 * until its first write, then copies it in PrepareBuilder and fills the copy through setters,
 * merges or stream parsing. The static Parse helpers create a builder, merge input into it and
 * build. matte_type keeps a has-flag beside each field, so writing, sizing and hashing cover only
 * set fields, and it caches its computed wire size.
 */
#pragma warning disable 1591, 0612, 3021
using pb = global::Google.ProtocolBuffers;

namespace FrameWork.Data.Switcher {
  
  #region Messages
  public sealed partial class input_settings : pb::GeneratedMessageLite<input_settings, input_settings.Builder> {
    public static partial class Types {
      public sealed partial class procamp_type : pb::GeneratedMessageLite<procamp_type, procamp_type.Builder> {

        /// <summary>
        /// Reads one length-prefixed procamp_type from the stream, using the registry for
        /// extensions; a fresh builder is created per call, so no existing message is modified by
        /// parsing.
        /// </summary>
        public static procamp_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
        }
        /// <summary>
        /// Parses with no extension registry; the builder's stream MergeFrom substitutes
        /// ExtensionRegistry.Empty when none is given.
        /// </summary>
        public static procamp_type ParseFrom(pb::ICodedInputStream input) {
          return CreateBuilder().MergeFrom(input).BuildParsed();
        }
        public static procamp_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
        }
        /// <summary>
        /// Returns the same instance without freezing anything; read-only status is tracked only by
        /// the builder's resultIsReadOnly flag, which BuildPartial sets alongside this call.
        /// </summary>
        private procamp_type MakeReadOnly() {
          return this;
        }
        
        public static Builder CreateBuilder() { return new Builder(); }
        /// <summary>
        /// Starts from this message as a shared prototype, so nothing is copied until the builder's
        /// first change.
        /// </summary>
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(procamp_type prototype) {
          return new Builder(prototype);
        }
        
        /// <summary>
        /// Runs once before first use: creates the shared default instance that new builders start
        /// from, and fills the name and tag tables used when input identifies fields by name. The
        /// names are in ordinal sort order and each tag sits at the same index as its name, because
        /// MergeFrom finds names by binary search; a new field needs both entries inserted at
        /// matching positions. Each tag is field number times 8 plus wire type, e.g. 805 = 100*8 +
        /// 5 for contrast as a 32-bit float and 1042 = 130*8 + 2 for white_balance as a
        /// length-delimited message.
        /// </summary>
        static procamp_type() {
          defaultInstance = new procamp_type().MakeReadOnly();
          _procampTypeFieldNames = new string[] { "b_gain", "b_offset", "brightness", "contrast", "contrast_mid", "enabled", "g_gain", "g_offset", "hue", "r_gain", "r_offset", "saturation", "u_gain", "u_offset", "v_gain", "v_offset", "white_balance" };
          _procampTypeFieldTags = new uint[] { 1005, 981, 821, 805, 813, 400, 997, 973, 837, 989, 965, 829, 861, 845, 869, 853, 1042 };
          // The comparison's result is discarded; evaluating the Descriptor property only makes
          // sure SwitcherInputSettings has been touched, and so initialized, by the time this
          // static setup finishes.
          object.ReferenceEquals(global::FrameWork.Data.Switcher.SwitcherInputSettings.Descriptor, null);
        }
        #region Nested Types
        /// <summary>
        /// Mutable companion of procamp_type that holds one result message and a flag saying
        /// whether that message may be shared (the default instance, a prototype or a message
        /// already handed out by BuildPartial). While the flag is true no write may touch result,
        /// and PrepareBuilder swaps in a private copy first.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed class Builder : pb::GeneratedBuilderLite<procamp_type, Builder> {
          /// <summary>
          /// True when result is shared and must be copied before any write; false once this
          /// builder owns a private copy.
          /// </summary>
          private bool resultIsReadOnly;
          private procamp_type result;

          protected override Builder ThisBuilder {
            get { return this; }
          }
          /// <summary>
          /// Starts from the shared default instance; nothing is allocated until the first setter
          /// or merge calls PrepareBuilder.
          /// </summary>
          public Builder() {
            result = procamp_type.DefaultInstance;
            resultIsReadOnly = true;
          }
          /// <summary>
          /// Shares cloneFrom as it is; because the flag is true, the prototype is left untouched
          /// and is copied on the first change.
          /// </summary>
          internal Builder(procamp_type cloneFrom) {
            result = cloneFrom;
            resultIsReadOnly = true;
          }

          /// <summary>
          /// Copy-on-write step called by every mutator: if result is shared, it allocates a new
          /// message, marks it owned, then copies the original's set fields into it through
          /// MergeFrom. The flag must be cleared before MergeFrom, since MergeFrom itself calls
          /// PrepareBuilder and would otherwise recurse without end. When the original is the
          /// default instance, MergeFrom returns at once and the new message keeps its own initial
          /// field values.
          /// </summary>
          private procamp_type PrepareBuilder() {
            if (resultIsReadOnly) {
              procamp_type original = result;
              result = new procamp_type();
              resultIsReadOnly = false;
              MergeFrom(original);
            }
            return result;
          }
          public override bool IsInitialized { 
            get {
              // Reads the current result directly, so checking initialization never forces a copy.
              return result.IsInitialized;
            }
          }
          
          protected override procamp_type MessageBeingBuilt {
            // Unlike IsInitialized, this goes through PrepareBuilder, so the base builder always
            // receives a private, writable message.
            get { return PrepareBuilder(); }
          }

          /// <summary>
          /// Resets by pointing back at the shared default without allocating; the next change
          /// copies it again.
          /// </summary>
          public override Builder Clear() {
            result = procamp_type.DefaultInstance;
            resultIsReadOnly = true;
            return this;
          }

          /// <summary>
          /// A shared result can be shared again by the clone at no cost; an owned result is still
          /// being edited, so the clone gets its own copy through MergeFrom and later edits on
          /// either builder stay separate.
          /// </summary>
          public override Builder Clone() {
            if (resultIsReadOnly) {
              return new Builder(result);
            } else {
              return new Builder().MergeFrom(result);
            }
          }
          public override procamp_type DefaultInstanceForType {
            get { return global::FrameWork.Data.Switcher.input_settings.Types.procamp_type.DefaultInstance; }
          }
          
          /// <summary>
          /// Hands out result without checking required fields. Setting the flag means the next
          /// change on this builder copies first, so the returned message is not altered
          /// afterwards; calling it twice with no change in between returns the same instance.
          /// </summary>
          public override procamp_type BuildPartial() {
            if (resultIsReadOnly) {
              return result;
            }
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }
          
          /// <summary>
          /// Dispatches to the typed merge when other is a procamp_type; any other message type
          /// goes to the base class handling.
          /// </summary>
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is procamp_type) {
              return MergeFrom((procamp_type) other);
            } else {
              base.MergeFrom(other);
              return this;
            }
          }
          
          /// <summary>
          /// Copies only the fields that other has set and leaves this builder's other fields
          /// alone; scalars overwrite, while white_balance is merged field by field through
          /// MergeWhiteBalance. Merging the shared default returns before PrepareBuilder, so it
          /// neither copies nor changes anything. Example: if this builder has Contrast 1.5 and Hue
          /// 0.2 and other has only Hue 0.4 set, the result is Contrast 1.5 and Hue 0.4.
          /// </summary>
          public override Builder MergeFrom(procamp_type other) {
            if (other == global::FrameWork.Data.Switcher.input_settings.Types.procamp_type.DefaultInstance) return this;
            PrepareBuilder();
            if (other.HasEnabled) {
              Enabled = other.Enabled;
            }
            if (other.HasContrast) {
              Contrast = other.Contrast;
            }
            if (other.HasContrastMid) {
              ContrastMid = other.ContrastMid;
            }
            if (other.HasBrightness) {
              Brightness = other.Brightness;
            }
            if (other.HasSaturation) {
              Saturation = other.Saturation;
            }
            if (other.HasHue) {
              Hue = other.Hue;
            }
            if (other.HasUOffset) {
              UOffset = other.UOffset;
            }
            if (other.HasVOffset) {
              VOffset = other.VOffset;
            }
            if (other.HasUGain) {
              UGain = other.UGain;
            }
            if (other.HasVGain) {
              VGain = other.VGain;
            }
            if (other.HasROffset) {
              ROffset = other.ROffset;
            }
            if (other.HasGOffset) {
              GOffset = other.GOffset;
            }
            if (other.HasBOffset) {
              BOffset = other.BOffset;
            }
            if (other.HasRGain) {
              RGain = other.RGain;
            }
            if (other.HasGGain) {
              GGain = other.GGain;
            }
            if (other.HasBGain) {
              BGain = other.BGain;
            }
            if (other.HasWhiteBalance) {
              MergeWhiteBalance(other.WhiteBalance);
            }
            return this;
          }
          
          public override Builder MergeFrom(pb::ICodedInputStream input) {
            return MergeFrom(input, pb::ExtensionRegistry.Empty);
          }
          
          /// <summary>
          /// Reads fields until ReadTag reports the end of input or an end-group tag appears,
          /// writing straight into the private result after a single PrepareBuilder call. A scalar
          /// seen again overwrites its earlier value, and a second white_balance merges into the
          /// first. Fields the switch does not know, whether by tag or by name, go to
          /// ParseUnknownField.
          /// </summary>
          public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            PrepareBuilder();
            uint tag;
            string field_name;
            while (input.ReadTag(out tag, out field_name)) {
              // A zero tag with a name means the input names its fields instead of numbering them;
              // the name is mapped to its tag through the sorted table, e.g. "enabled" is found at
              // index 5 and yields 400.
              if(tag == 0 && field_name != null) {
                // Ordinal comparison has to match the order the names array is kept in; a negative
                // result means the name is not a known field.
                int field_ordinal = global::System.Array.BinarySearch(_procampTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
                if(field_ordinal >= 0)
                  tag = _procampTypeFieldTags[field_ordinal];
                else {
                  ParseUnknownField(input, extensionRegistry, tag, field_name);
                  continue;
                }
              }
              switch (tag) {
                // A zero tag that reaches the switch had no name either, so the field cannot be
                // identified.
                case 0: {
                  throw pb::InvalidProtocolBufferException.InvalidTag();
                }
                default: {
                  // An end-group tag closes a group this message was read inside, so parsing stops
                  // here and the caller continues with the outer message.
                  if (pb::WireFormat.IsEndGroupTag(tag)) {
                    return this;
                  }
                  ParseUnknownField(input, extensionRegistry, tag, field_name);
                  break;
                }
                case 400: {
                  // The read's boolean result is stored as the has-flag, so the field counts as
                  // set once its value has been read; the float cases below follow the same
                  // pattern.
                  result.hasEnabled = input.ReadBool(ref result.enabled_);
                  break;
                }
                case 805: {
                  result.hasContrast = input.ReadFloat(ref result.contrast_);
                  break;
                }
                case 813: {
                  result.hasContrastMid = input.ReadFloat(ref result.contrastMid_);
                  break;
                }
                case 821: {
                  result.hasBrightness = input.ReadFloat(ref result.brightness_);
                  break;
                }
                case 829: {
                  result.hasSaturation = input.ReadFloat(ref result.saturation_);
                  break;
                }
                case 837: {
                  result.hasHue = input.ReadFloat(ref result.hue_);
                  break;
                }
                case 845: {
                  result.hasUOffset = input.ReadFloat(ref result.uOffset_);
                  break;
                }
                case 853: {
                  result.hasVOffset = input.ReadFloat(ref result.vOffset_);
                  break;
                }
                case 861: {
                  result.hasUGain = input.ReadFloat(ref result.uGain_);
                  break;
                }
                case 869: {
                  result.hasVGain = input.ReadFloat(ref result.vGain_);
                  break;
                }
                case 965: {
                  result.hasROffset = input.ReadFloat(ref result.rOffset_);
                  break;
                }
                case 973: {
                  result.hasGOffset = input.ReadFloat(ref result.gOffset_);
                  break;
                }
                case 981: {
                  result.hasBOffset = input.ReadFloat(ref result.bOffset_);
                  break;
                }
                case 989: {
                  result.hasRGain = input.ReadFloat(ref result.rGain_);
                  break;
                }
                case 997: {
                  result.hasGGain = input.ReadFloat(ref result.gGain_);
                  break;
                }
                case 1005: {
                  result.hasBGain = input.ReadFloat(ref result.bGain_);
                  break;
                }
                // white_balance is an embedded message: a value already present is loaded into the
                // sub-builder first, so a second occurrence merges into it rather than replacing
                // it. BuildPartial skips the initialization check, and the WhiteBalance setter
                // then stores the result with its flag.
                case 1042: {
                  global::FrameWork.Data.Switcher.input_settings.Types.color_type.Builder subBuilder = global::FrameWork.Data.Switcher.input_settings.Types.color_type.CreateBuilder();
                  if (result.hasWhiteBalance) {
                    subBuilder.MergeFrom(WhiteBalance);
                  }
                  input.ReadMessage(subBuilder, extensionRegistry);
                  WhiteBalance = subBuilder.BuildPartial();
                  break;
                }
              }
            }
            
            
            return this;
          }
          
          
          #region Properties
          /// <summary>
          /// Every field below follows one pattern: HasX reads the flag, the X getter reads the
          /// message's value, SetX copies on write and then sets flag and value, and ClearX resets
          /// the flag and restores the field's default.
          /// </summary>
          public bool HasEnabled {
            get { return result.hasEnabled; }
          }
          public bool Enabled {
            get { return result.Enabled; }
            // Assigning the property goes through SetEnabled, so it copies on write and sets the
            // has-flag just like the method call.
            set { SetEnabled(value); }
          }
          public Builder SetEnabled(bool value) {
            PrepareBuilder();
            result.hasEnabled = true;
            result.enabled_ = value;
            return this;
          }
          /// <summary>
          /// After clearing, HasEnabled reads false and the stored value is back to false, matching
          /// a field that was never set.
          /// </summary>
          public Builder ClearEnabled() {
            PrepareBuilder();
            result.hasEnabled = false;
            result.enabled_ = false;
            return this;
          }
          
          public bool HasContrast {
            get { return result.hasContrast; }
          }
          public float Contrast {
            get { return result.Contrast; }
            set { SetContrast(value); }
          }
          public Builder SetContrast(float value) {
            PrepareBuilder();
            result.hasContrast = true;
            result.contrast_ = value;
            return this;
          }
          public Builder ClearContrast() {
            PrepareBuilder();
            result.hasContrast = false;
            // Restores 1, the same value the saturation and gain clears use; clearing brightness,
            // hue and the offsets restores 0 instead.
            result.contrast_ = 1F;
            return this;
          }
          
          public bool HasContrastMid {
            get { return result.hasContrastMid; }
          }
          public float ContrastMid {
            get { return result.ContrastMid; }
            set { SetContrastMid(value); }
          }
          public Builder SetContrastMid(float value) {
            PrepareBuilder();
            result.hasContrastMid = true;
            result.contrastMid_ = value;
            return this;
          }
          public Builder ClearContrastMid() {
            PrepareBuilder();
            result.hasContrastMid = false;
            result.contrastMid_ = 1F;
            return this;
          }
          
          public bool HasBrightness {
            get { return result.hasBrightness; }
          }
          public float Brightness {
            get { return result.Brightness; }
            set { SetBrightness(value); }
          }
          public Builder SetBrightness(float value) {
            PrepareBuilder();
            result.hasBrightness = true;
            result.brightness_ = value;
            return this;
          }
          public Builder ClearBrightness() {
            PrepareBuilder();
            result.hasBrightness = false;
            // Brightness returns to 0, unlike contrast and contrast_mid, which return to 1.
            result.brightness_ = 0F;
            return this;
          }
          
          public bool HasSaturation {
            get { return result.hasSaturation; }
          }
          public float Saturation {
            get { return result.Saturation; }
            set { SetSaturation(value); }
          }
          public Builder SetSaturation(float value) {
            PrepareBuilder();
            result.hasSaturation = true;
            result.saturation_ = value;
            return this;
          }
          public Builder ClearSaturation() {
            PrepareBuilder();
            result.hasSaturation = false;
            result.saturation_ = 1F;
            return this;
          }
          
          public bool HasHue {
            get { return result.hasHue; }
          }
          public float Hue {
            get { return result.Hue; }
            set { SetHue(value); }
          }
          public Builder SetHue(float value) {
            PrepareBuilder();
            result.hasHue = true;
            result.hue_ = value;
            return this;
          }
          public Builder ClearHue() {
            PrepareBuilder();
            result.hasHue = false;
            result.hue_ = 0F;
            return this;
          }
          
          public bool HasUOffset {
            get { return result.hasUOffset; }
          }
          public float UOffset {
            get { return result.UOffset; }
            set { SetUOffset(value); }
          }
          public Builder SetUOffset(float value) {
            PrepareBuilder();
            result.hasUOffset = true;
            result.uOffset_ = value;
            return this;
          }
          public Builder ClearUOffset() {
            PrepareBuilder();
            result.hasUOffset = false;
            result.uOffset_ = 0F;
            return this;
          }
          
          public bool HasVOffset {
            get { return result.hasVOffset; }
          }
          public float VOffset {
            get { return result.VOffset; }
            set { SetVOffset(value); }
          }
          public Builder SetVOffset(float value) {
            PrepareBuilder();
            result.hasVOffset = true;
            result.vOffset_ = value;
            return this;
          }
          public Builder ClearVOffset() {
            PrepareBuilder();
            result.hasVOffset = false;
            result.vOffset_ = 0F;
            return this;
          }
          
          public bool HasUGain {
            get { return result.hasUGain; }
          }
          public float UGain {
            get { return result.UGain; }
            set { SetUGain(value); }
          }
          public Builder SetUGain(float value) {
            PrepareBuilder();
            result.hasUGain = true;
            result.uGain_ = value;
            return this;
          }
          public Builder ClearUGain() {
            PrepareBuilder();
            result.hasUGain = false;
            result.uGain_ = 1F;
            return this;
          }
          
          public bool HasVGain {
            get { return result.hasVGain; }
          }
          public float VGain {
            get { return result.VGain; }
            set { SetVGain(value); }
          }
          public Builder SetVGain(float value) {
            PrepareBuilder();
            result.hasVGain = true;
            result.vGain_ = value;
            return this;
          }
          public Builder ClearVGain() {
            PrepareBuilder();
            result.hasVGain = false;
            result.vGain_ = 1F;
            return this;
          }
          
          public bool HasROffset {
            get { return result.hasROffset; }
          }
          public float ROffset {
            get { return result.ROffset; }
            set { SetROffset(value); }
          }
          public Builder SetROffset(float value) {
            PrepareBuilder();
            result.hasROffset = true;
            result.rOffset_ = value;
            return this;
          }
          public Builder ClearROffset() {
            PrepareBuilder();
            result.hasROffset = false;
            result.rOffset_ = 0F;
            return this;
          }
          
          public bool HasGOffset {
            get { return result.hasGOffset; }
          }
          public float GOffset {
            get { return result.GOffset; }
            set { SetGOffset(value); }
          }
          public Builder SetGOffset(float value) {
            PrepareBuilder();
            result.hasGOffset = true;
            result.gOffset_ = value;
            return this;
          }
          public Builder ClearGOffset() {
            PrepareBuilder();
            result.hasGOffset = false;
            result.gOffset_ = 0F;
            return this;
          }
          
          public bool HasBOffset {
            get { return result.hasBOffset; }
          }
          public float BOffset {
            get { return result.BOffset; }
            set { SetBOffset(value); }
          }
          public Builder SetBOffset(float value) {
            PrepareBuilder();
            result.hasBOffset = true;
            result.bOffset_ = value;
            return this;
          }
          public Builder ClearBOffset() {
            PrepareBuilder();
            result.hasBOffset = false;
            result.bOffset_ = 0F;
            return this;
          }
          
          public bool HasRGain {
            get { return result.hasRGain; }
          }
          public float RGain {
            get { return result.RGain; }
            set { SetRGain(value); }
          }
          public Builder SetRGain(float value) {
            PrepareBuilder();
            result.hasRGain = true;
            result.rGain_ = value;
            return this;
          }
          public Builder ClearRGain() {
            PrepareBuilder();
            result.hasRGain = false;
            result.rGain_ = 1F;
            return this;
          }
          
          public bool HasGGain {
            get { return result.hasGGain; }
          }
          public float GGain {
            get { return result.GGain; }
            set { SetGGain(value); }
          }
          public Builder SetGGain(float value) {
            PrepareBuilder();
            result.hasGGain = true;
            result.gGain_ = value;
            return this;
          }
          public Builder ClearGGain() {
            PrepareBuilder();
            result.hasGGain = false;
            result.gGain_ = 1F;
            return this;
          }
          
          public bool HasBGain {
            get { return result.hasBGain; }
          }
          public float BGain {
            get { return result.BGain; }
            set { SetBGain(value); }
          }
          public Builder SetBGain(float value) {
            PrepareBuilder();
            result.hasBGain = true;
            result.bGain_ = value;
            return this;
          }
          public Builder ClearBGain() {
            PrepareBuilder();
            result.hasBGain = false;
            result.bGain_ = 1F;
            return this;
          }
          
          public bool HasWhiteBalance {
            get { return result.hasWhiteBalance; }
          }
          public global::FrameWork.Data.Switcher.input_settings.Types.color_type WhiteBalance {
            get { return result.WhiteBalance; }
            set { SetWhiteBalance(value); }
          }
          /// <summary>
          /// Null is rejected before PrepareBuilder, so a failed call leaves the builder unchanged;
          /// the given message replaces any earlier value without merging.
          /// </summary>
          public Builder SetWhiteBalance(global::FrameWork.Data.Switcher.input_settings.Types.color_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasWhiteBalance = true;
            result.whiteBalance_ = value;
            return this;
          }
          /// <summary>
          /// Stores the message built from builderForValue at the moment of this call, replacing
          /// any earlier value.
          /// </summary>
          public Builder SetWhiteBalance(global::FrameWork.Data.Switcher.input_settings.Types.color_type.Builder builderForValue) {
            pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            PrepareBuilder();
            result.hasWhiteBalance = true;
            result.whiteBalance_ = builderForValue.Build();
            return this;
          }
          /// <summary>
          /// Merges only when a real earlier value exists; an unset field or one holding the shared
          /// default is simply replaced by value. Otherwise a builder seeded with the current value
          /// takes value's set fields on top, and BuildPartial produces the combined message that
          /// becomes the new white balance.
          /// </summary>
          public Builder MergeWhiteBalance(global::FrameWork.Data.Switcher.input_settings.Types.color_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            if (result.hasWhiteBalance &&
                result.whiteBalance_ != global::FrameWork.Data.Switcher.input_settings.Types.color_type.DefaultInstance) {
              result.whiteBalance_ = global::FrameWork.Data.Switcher.input_settings.Types.color_type.CreateBuilder(result.whiteBalance_).MergeFrom(value).BuildPartial();
            } else {
              result.whiteBalance_ = value;
            }
            result.hasWhiteBalance = true;
            return this;
          }
          public Builder ClearWhiteBalance() {
            PrepareBuilder();
            result.hasWhiteBalance = false;
            // The flag becomes false and the field null, so HasWhiteBalance reads false
            // afterwards.
            result.whiteBalance_ = null;
            return this;
          }
          #endregion
          
        }
        #endregion
        
      }
      #region Nested types
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed partial class matte_type : pb::GeneratedMessageLite<matte_type, matte_type.Builder> {

        /// <summary>
        /// Each field below is a number constant used on the wire, a has-flag saying whether it was
        /// set, and a backing value. Unset fields keep their initializer value: 0.7 for
        /// tolerance_c, 0.3 for smoothness, otherwise false, 0 or null.
        /// </summary>
        public const int EnabledFieldNumber = 100;
        private bool hasEnabled;
        private bool enabled_;

        public const int UseLivematteUltraFieldNumber = 101;
        private bool hasUseLivematteUltra;
        private bool useLivematteUltra_;

        public const int ColorFieldNumber = 110;
        private bool hasColor;
        private global::FrameWork.Data.Switcher.input_settings.Types.color_type color_;

        public const int LuminanceKeyFieldNumber = 115;
        private bool hasLuminanceKey;
        private bool luminanceKey_;

        public const int SpillSuppressionFieldNumber = 120;
        private bool hasSpillSuppression;
        private global::FrameWork.Data.Switcher.input_settings.Types.matte_type.Types.spill_suppression_type spillSuppression_;

        public const int ToleranceCFieldNumber = 130;
        private bool hasToleranceC;
        private float toleranceC_ = 0.7F;

        public const int ToleranceYFieldNumber = 131;
        private bool hasToleranceY;
        private float toleranceY_;

        public const int SmoothnessFieldNumber = 132;
        private bool hasSmoothness;
        private float smoothness_ = 0.3F;

        public const int GarbageMatteFieldNumber = 140;
        private bool hasGarbageMatte;
        private global::FrameWork.Data.Switcher.input_settings.Types.cropping_type garbageMatte_;

        /// <summary>
        /// -1 marks the size as not yet computed; the first SerializedSize call stores its total
        /// here and later calls return it unchanged.
        /// </summary>
        private int memoizedSerializedSize = -1;

        /// <summary>
        /// Private, so instances can be created only from code inside matte_type.
        /// </summary>
        private matte_type() {
        }
        private static readonly matte_type defaultInstance;
        /// <summary>
        /// WriteTo passes entries of this array by index beside each field number.
        /// </summary>
        private static readonly string[] _matteTypeFieldNames;
        private static readonly uint[] _matteTypeFieldTags;
        
        public static matte_type DefaultInstance {
          get { return defaultInstance; }
        }
        
        public override matte_type DefaultInstanceForType {
          get { return DefaultInstance; }
        }
        
        protected override matte_type ThisMessage {
          get { return this; }
        }

        public bool HasEnabled {
          get { return hasEnabled; }
        }
        public bool Enabled {
          get { return enabled_; }
        }
        
        public bool HasUseLivematteUltra {
          get { return hasUseLivematteUltra; }
        }
        public bool UseLivematteUltra {
          get { return useLivematteUltra_; }
        }
        
        public bool HasColor {
          get { return hasColor; }
        }
        public global::FrameWork.Data.Switcher.input_settings.Types.color_type Color {
          // Never returns null: an unset color yields the shared default color_type, so nested
          // values can be read without a null check; HasColor tells unset from set.
          get { return color_ ?? global::FrameWork.Data.Switcher.input_settings.Types.color_type.DefaultInstance; }
        }
        
        public bool HasLuminanceKey {
          get { return hasLuminanceKey; }
        }
        public bool LuminanceKey {
          get { return luminanceKey_; }
        }
        
        public bool HasSpillSuppression {
          get { return hasSpillSuppression; }
        }
        public global::FrameWork.Data.Switcher.input_settings.Types.matte_type.Types.spill_suppression_type SpillSuppression {
          // Same null-free pattern as Color, falling back to the shared default
          // spill_suppression_type.
          get { return spillSuppression_ ?? global::FrameWork.Data.Switcher.input_settings.Types.matte_type.Types.spill_suppression_type.DefaultInstance; }
        }
        
        public bool HasToleranceC {
          get { return hasToleranceC; }
        }
        public float ToleranceC {
          // Reads 0.7 when never set because of the field initializer; HasToleranceC tells that
          // apart from an explicit 0.7.
          get { return toleranceC_; }
        }
        
        public bool HasToleranceY {
          get { return hasToleranceY; }
        }
        public float ToleranceY {
          get { return toleranceY_; }
        }
        
        public bool HasSmoothness {
          get { return hasSmoothness; }
        }
        public float Smoothness {
          // Reads 0.3 when never set; HasSmoothness tells that apart from an explicit 0.3.
          get { return smoothness_; }
        }
        
        public bool HasGarbageMatte {
          get { return hasGarbageMatte; }
        }
        public global::FrameWork.Data.Switcher.input_settings.Types.cropping_type GarbageMatte {
          // Falls back to the shared default cropping_type when unset, so the getter does not
          // return null.
          get { return garbageMatte_ ?? global::FrameWork.Data.Switcher.input_settings.Types.cropping_type.DefaultInstance; }
        }
        
        public override bool IsInitialized {
          get {
            // Returns true whatever the field values are, so no combination of missing fields
            // makes this message invalid.
            return true;
          }
        }
        
        /// <summary>
        /// Writes each set field in ascending field-number order, 100 through 140, and skips unset
        /// ones. The names-array index passed with each number does not follow field order (Enabled
        /// uses 1, Color uses 0), so a new field's index must come from that array's order.
        /// </summary>
        public override void WriteTo(pb::ICodedOutputStream output) {
          int size = SerializedSize;
          string[] field_names = _matteTypeFieldNames;
          if (hasEnabled) {
            output.WriteBool(100, field_names[1], Enabled);
          }
          if (hasUseLivematteUltra) {
            output.WriteBool(101, field_names[8], UseLivematteUltra);
          }
          if (hasColor) {
            output.WriteMessage(110, field_names[0], Color);
          }
          if (hasLuminanceKey) {
            output.WriteBool(115, field_names[3], LuminanceKey);
          }
          if (hasSpillSuppression) {
            output.WriteMessage(120, field_names[5], SpillSuppression);
          }
          if (hasToleranceC) {
            output.WriteFloat(130, field_names[6], ToleranceC);
          }
          if (hasToleranceY) {
            output.WriteFloat(131, field_names[7], ToleranceY);
          }
          if (hasSmoothness) {
            output.WriteFloat(132, field_names[4], Smoothness);
          }
          if (hasGarbageMatte) {
            output.WriteMessage(140, field_names[2], GarbageMatte);
          }
        }
        
        /// <summary>
        /// Sums, for each set field, the bytes for its tag plus its payload, then caches the total.
        /// Example: with only Enabled and ToleranceC set, field 100's tag is the varint 800 in 2
        /// bytes plus 1 byte for the bool, and field 130's tag 1045 takes 2 bytes plus 4 for the
        /// float, giving 3 + 6 = 9.
        /// </summary>
        public override int SerializedSize {
          get {
            
            int size = memoizedSerializedSize;
            // A cached value is returned at once, so the per-field sums run only on the first
            // call.
            if (size != -1) return size;
            
            size = 0;
            if (hasEnabled) {
              size += pb::CodedOutputStream.ComputeBoolSize(100, Enabled);
            }
            if (hasUseLivematteUltra) {
              size += pb::CodedOutputStream.ComputeBoolSize(101, UseLivematteUltra);
            }
            if (hasColor) {
              // A message field's size covers its tag, a length prefix and the nested message's
              // own SerializedSize.
              size += pb::CodedOutputStream.ComputeMessageSize(110, Color);
            }
            if (hasLuminanceKey) {
              size += pb::CodedOutputStream.ComputeBoolSize(115, LuminanceKey);
            }
            if (hasSpillSuppression) {
              size += pb::CodedOutputStream.ComputeMessageSize(120, SpillSuppression);
            }
            if (hasToleranceC) {
              size += pb::CodedOutputStream.ComputeFloatSize(130, ToleranceC);
            }
            if (hasToleranceY) {
              size += pb::CodedOutputStream.ComputeFloatSize(131, ToleranceY);
            }
            if (hasSmoothness) {
              size += pb::CodedOutputStream.ComputeFloatSize(132, Smoothness);
            }
            if (hasGarbageMatte) {
              size += pb::CodedOutputStream.ComputeMessageSize(140, GarbageMatte);
            }
            memoizedSerializedSize = size;
            return size;
          }
        }
        /// <summary>
        /// Starts from the type's hash and XORs in the hash of each set field, so an unset field
        /// leaves the result unchanged whatever it stores, and the order of the steps does not
        /// affect the outcome.
        /// </summary>
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
          if (hasEnabled) hash ^= enabled_.GetHashCode();
          if (hasUseLivematteUltra) hash ^= useLivematteUltra_.GetHashCode();
          if (hasColor) hash ^= color_.GetHashCode();
          if (hasLuminanceKey) hash ^= luminanceKey_.GetHashCode();
          if (hasSpillSuppression) hash ^= spillSuppression_.GetHashCode();
          if (hasToleranceC) hash ^= toleranceC_.GetHashCode();
          if (hasToleranceY) hash ^= toleranceY_.GetHashCode();
          if (hasSmoothness) hash ^= smoothness_.GetHashCode();
          if (hasGarbageMatte) hash ^= garbageMatte_.GetHashCode();
          return hash;
        }
      }
      #endregion

    }
  }
  #endregion
  
}

#pragma warning restore 1591, 0612, 3021
