/*
 * Defines two message types nested in input_settings and moves them to and from the protocol
 * buffer wire format: color_type holds red, green and blue floats, and procamp_type holds an
 * enabled flag, fifteen float adjustments and a color_type white balance. Every field keeps a
 * has-flag beside its value, and the flags, not the values, decide what is written, sized, hashed,
 * compared and merged. Builders fill a private message copy-on-write: they share a read-only
 * instance, copy it on the first change, and return it read-only from BuildPartial. Parsing turns
 * each wire tag, or a field name found in a sorted name table, into the matching field.
 */
#pragma warning disable 1591, 0612, 0620
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace FrameWork.Data.Switcher {
  
  #region Messages
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class input_settings : pb::GeneratedMessageLite<input_settings, input_settings.Builder> {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static partial class Types {
    #region Messages
      public sealed partial class color_type : pb::GeneratedMessageLite<color_type, color_type.Builder> {
        /// <summary>
        /// Each static parse entry point starts from an empty builder, merges the given bytes,
        /// stream or coded input, and finishes with BuildParsed, so the result is a read-only
        /// message. The delimited variants read a varint length prefix first and stop after that
        /// many bytes, which lets several messages sit one after another in a stream.
        /// </summary>
        public static color_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static color_type ParseFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static color_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        public static color_type ParseDelimitedFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
        }
        public static color_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
        }
        public static color_type ParseFrom(pb::ICodedInputStream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static color_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        /// <summary>
        /// There is no nested mutable state to freeze, so the instance itself is returned; the
        /// read-only state lives in the builder's resultIsReadOnly flag.
        /// </summary>
        private color_type MakeReadOnly() {
          return this;
        }
        
        /// <summary>
        /// ToBuilder and CreateBuilder(prototype) do not copy fields here; the new builder shares
        /// the message read-only and copies it only when it is first changed.
        /// </summary>
        public static Builder CreateBuilder() { return new Builder(); }
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(color_type prototype) {
          return new Builder(prototype);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed partial class Builder : pb::GeneratedBuilderLite<color_type, Builder> {
          /// <summary>
          /// While true, result may be shared with DefaultInstance, a prototype or an already built
          /// message, so it must not be written until PrepareBuilder has swapped in a private copy.
          /// </summary>
          private bool resultIsReadOnly;
          private color_type result;
          
          protected override Builder ThisBuilder {
            get { return this; }
          }
          /// <summary>
          /// A fresh builder points at the shared default instance and allocates nothing until a
          /// field is set or merged.
          /// </summary>
          public Builder() {
            result = DefaultInstance;
            resultIsReadOnly = true;
          }
          internal Builder(color_type cloneFrom) {
            result = cloneFrom;
            resultIsReadOnly = true;
          }
          
          /// <summary>
          /// Every mutating member calls this first. The flag is cleared before MergeFrom(original)
          /// runs, so the PrepareBuilder call inside MergeFrom returns at once instead of copying
          /// again. When original is DefaultInstance, MergeFrom returns early, which is fine
          /// because the new object already holds default values.
          /// </summary>
          private color_type PrepareBuilder() {
            if (resultIsReadOnly) {
              color_type original = result;
              result = new color_type();
              resultIsReadOnly = false;
              MergeFrom(original);
            }
            return result;
          }
          
          public override bool IsInitialized {
            get { return result.IsInitialized; }
          }
          
          protected override color_type MessageBeingBuilt {
            get { return PrepareBuilder(); }
          }
          
          /// <summary>
          /// Resets by pointing back at the shared default instance instead of clearing fields one
          /// by one, so a message built earlier is never touched.
          /// </summary>
          public override Builder Clear() {
            result = DefaultInstance;
            resultIsReadOnly = true;
            return this;
          }
          /// <summary>
          /// A read-only result can be shared by both builders; a private one is copied through
          /// MergeFrom so that later changes to either builder do not reach the other.
          /// </summary>
          public override Builder Clone() {
            if (resultIsReadOnly) {
              return new Builder(result);
            } else {
              return new Builder().MergeFrom(result);
            }
          }
          
          public override color_type DefaultInstanceForType {
            get { return global::FrameWork.Data.Switcher.input_settings.Types.color_type.DefaultInstance; }
          }
          
          /// <summary>
          /// Marks result read-only and hands it out, so any later setter on this builder copies
          /// first and the returned message stays unchanged. A second call without changes in
          /// between returns the same instance.
          /// </summary>
          public override color_type BuildPartial() {
            if (resultIsReadOnly) {
              return result;
            }
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }
          
          /// <summary>
          /// Only another color_type can be merged field by field; any other message type goes to
          /// the base class handling.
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
          /// Copies only fields whose has-flag is set in other and overwrites those already in this
          /// builder; unset fields in other leave this builder's values alone. The reference check
          /// against DefaultInstance skips the copy-on-write step when nothing could be merged.
          /// </summary>
          public override Builder MergeFrom(color_type other) {
            if (other == global::FrameWork.Data.Switcher.input_settings.Types.color_type.DefaultInstance) return this;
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
          /// Binary input with no extension registry; unknown fields are still kept through
          /// ParseUnknownField.
          /// </summary>
          public override Builder MergeFrom(pb::ICodedInputStream input) {
            return MergeFrom(input, pb::ExtensionRegistry.Empty);
          }
          
          public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            PrepareBuilder();
            uint tag;
            string field_name;
            // Reads until the input reports no more tags, an end-group tag is seen, or a tag 0
            // without a name throws.
            while (input.ReadTag(out tag, out field_name)) {
              // A tag of 0 together with a name means the input identified the field by name; the
              // name is looked up in _colorTypeFieldNames, which must stay sorted by ordinal order
              // for BinarySearch, and the matching entry in _colorTypeFieldTags supplies the tag.
              if(tag == 0 && field_name != null) {
                int field_ordinal = global::System.Array.BinarySearch(_colorTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
                if(field_ordinal >= 0)
                  tag = _colorTypeFieldTags[field_ordinal];
                else {
                  ParseUnknownField(input, extensionRegistry, tag, field_name);
                  continue;
                }
              }
              switch (tag) {
                // A zero tag with no name is not a valid protocol buffer tag, so parsing fails
                // here.
                case 0: {
                  throw pb::InvalidProtocolBufferException.InvalidTag();
                }
                default: {
                  // Reaching an end-group tag means this message was read as a group inside
                  // another message, so control goes back to the caller.
                  if (pb::WireFormat.IsEndGroupTag(tag)) {
                    return this;
                  }
                  ParseUnknownField(input, extensionRegistry, tag, field_name);
                  break;
                }
                // The tag is the field number shifted left by three plus the wire type: 100 * 8 +
                // 5 = 805 for red as a 32-bit float; green (101) gives 813 and blue (102) gives
                // 821. ReadFloat's return value becomes the has-flag.
                case 805: {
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
          /// Each setter marks the field present; each Clear method marks it absent and sets the
          /// value back to 0F, so HasRed and the written output both drop it.
          /// </summary>
          public Builder SetRed(float value) {
            PrepareBuilder();
            result.hasRed = true;
            result.red_ = value;
            return this;
          }
          public Builder ClearRed() {
            PrepareBuilder();
            result.hasRed = false;
            result.red_ = 0F;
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
          public Builder ClearGreen() {
            PrepareBuilder();
            result.hasGreen = false;
            result.green_ = 0F;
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
          public Builder ClearBlue() {
            PrepareBuilder();
            result.hasBlue = false;
            result.blue_ = 0F;
            return this;
          }
        }
        /// <summary>
        /// Builds the read-only default instance and the name-to-tag tables used by the parser; the
        /// two arrays must stay in the same order, with names sorted ordinally. Touching
        /// SwitcherInputSettings.Descriptor runs that class's static initializer before this type
        /// is used.
        /// </summary>
        static color_type() {
          defaultInstance = new color_type().MakeReadOnly();
          _colorTypeFieldNames = new string[] { "blue", "green", "red" };
          _colorTypeFieldTags = new uint[] { 821, 813, 805 };
          object.ReferenceEquals(global::FrameWork.Data.Switcher.SwitcherInputSettings.Descriptor, null);
        }
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed partial class procamp_type : pb::GeneratedMessageLite<procamp_type, procamp_type.Builder> {
        /// <summary>
        /// The name table is indexed by fixed positions in WriteTo, so its order must stay in step
        /// with those indices.
        /// </summary>
        private static readonly procamp_type defaultInstance;
        private static readonly string[] _procampTypeFieldNames;
        private static readonly uint[] _procampTypeFieldTags;
        
        #region Constructors
        /// <summary>
        /// Private, so instances come only from the static initializer or the builder.
        /// </summary>
        private procamp_type() { }
        #endregion
        
        public static procamp_type DefaultInstance {
          get { return defaultInstance; }
        }
        
        public override procamp_type DefaultInstanceForType {
          get { return DefaultInstance; }
        }
        
        protected override procamp_type ThisMessage {
          get { return this; }
        }
        
        /// <summary>
        /// Each field number here matches the number passed to the writer and to the size
        /// computations below, and must stay the same for existing serialized data to read back
        /// correctly.
        /// </summary>
        public const int EnabledFieldNumber = 50;
        private bool hasEnabled;
        private bool enabled_;
        public bool HasEnabled {
          get { return hasEnabled; }
        }
        public bool Enabled {
          get { return enabled_; }
        }
        
        public const int ContrastFieldNumber = 100;
        private bool hasContrast;
        /// <summary>
        /// Contrast, contrast mid, saturation and all six gains read as 1F when unset, while
        /// offsets, brightness and hue read as 0F; because of the has-flags, an unset contrast
        /// still reports HasContrast false even though Contrast returns 1.
        /// </summary>
        private float contrast_ = 1F;
        public bool HasContrast {
          get { return hasContrast; }
        }
        public float Contrast {
          get { return contrast_; }
        }
        
        public const int ContrastMidFieldNumber = 101;
        private bool hasContrastMid;
        private float contrastMid_ = 1F;
        public bool HasContrastMid {
          get { return hasContrastMid; }
        }
        public float ContrastMid {
          get { return contrastMid_; }
        }
        
        public const int BrightnessFieldNumber = 102;
        private bool hasBrightness;
        private float brightness_;
        public bool HasBrightness {
          get { return hasBrightness; }
        }
        public float Brightness {
          get { return brightness_; }
        }
        
        public const int SaturationFieldNumber = 103;
        private bool hasSaturation;
        private float saturation_ = 1F;
        public bool HasSaturation {
          get { return hasSaturation; }
        }
        public float Saturation {
          get { return saturation_; }
        }
        
        public const int HueFieldNumber = 104;
        private bool hasHue;
        private float hue_;
        public bool HasHue {
          get { return hasHue; }
        }
        public float Hue {
          get { return hue_; }
        }
        
        public const int UOffsetFieldNumber = 105;
        private bool hasUOffset;
        private float uOffset_;
        public bool HasUOffset {
          get { return hasUOffset; }
        }
        public float UOffset {
          get { return uOffset_; }
        }
        
        public const int VOffsetFieldNumber = 106;
        private bool hasVOffset;
        private float vOffset_;
        public bool HasVOffset {
          get { return hasVOffset; }
        }
        public float VOffset {
          get { return vOffset_; }
        }
        
        public const int UGainFieldNumber = 107;
        private bool hasUGain;
        private float uGain_ = 1F;
        public bool HasUGain {
          get { return hasUGain; }
        }
        public float UGain {
          get { return uGain_; }
        }
        
        public const int VGainFieldNumber = 108;
        private bool hasVGain;
        private float vGain_ = 1F;
        public bool HasVGain {
          get { return hasVGain; }
        }
        public float VGain {
          get { return vGain_; }
        }
        
        public const int ROffsetFieldNumber = 120;
        private bool hasROffset;
        private float rOffset_;
        public bool HasROffset {
          get { return hasROffset; }
        }
        public float ROffset {
          get { return rOffset_; }
        }
        
        public const int GOffsetFieldNumber = 121;
        private bool hasGOffset;
        private float gOffset_;
        public bool HasGOffset {
          get { return hasGOffset; }
        }
        public float GOffset {
          get { return gOffset_; }
        }
        
        public const int BOffsetFieldNumber = 122;
        private bool hasBOffset;
        private float bOffset_;
        public bool HasBOffset {
          get { return hasBOffset; }
        }
        public float BOffset {
          get { return bOffset_; }
        }
        
        public const int RGainFieldNumber = 123;
        private bool hasRGain;
        private float rGain_ = 1F;
        public bool HasRGain {
          get { return hasRGain; }
        }
        public float RGain {
          get { return rGain_; }
        }
        
        public const int GGainFieldNumber = 124;
        private bool hasGGain;
        private float gGain_ = 1F;
        public bool HasGGain {
          get { return hasGGain; }
        }
        public float GGain {
          get { return gGain_; }
        }
        
        public const int BGainFieldNumber = 125;
        private bool hasBGain;
        private float bGain_ = 1F;
        public bool HasBGain {
          get { return hasBGain; }
        }
        public float BGain {
          get { return bGain_; }
        }
        
        public const int WhiteBalanceFieldNumber = 130;
        private bool hasWhiteBalance;
        private global::FrameWork.Data.Switcher.input_settings.Types.color_type whiteBalance_;
        public bool HasWhiteBalance {
          get { return hasWhiteBalance; }
        }
        public global::FrameWork.Data.Switcher.input_settings.Types.color_type WhiteBalance {
          // Never returns null: when no white balance was set, the shared empty color_type is
          // returned, so callers can read Red, Green and Blue without a null check.
          get { return whiteBalance_ ?? global::FrameWork.Data.Switcher.input_settings.Types.color_type.DefaultInstance; }
        }
        
        /// <summary>
        /// Always true because no field is required, and the nested white balance is not checked
        /// either.
        /// </summary>
        public override bool IsInitialized {
          get {
            return true;
          }
        }
        
        /// <summary>
        /// Writes only fields whose has-flag is set, in rising field-number order, pairing each
        /// number with a name from _procampTypeFieldNames by a fixed index, for example 50 with
        /// index 5 and 130 with index 16.
        /// </summary>
        public override void WriteTo(pb::ICodedOutputStream output) {
          int size = SerializedSize;
          string[] field_names = _procampTypeFieldNames;
          if (hasEnabled) {
            output.WriteBool(50, field_names[5], Enabled);
          }
          if (hasContrast) {
            output.WriteFloat(100, field_names[3], Contrast);
          }
          if (hasContrastMid) {
            output.WriteFloat(101, field_names[4], ContrastMid);
          }
          if (hasBrightness) {
            output.WriteFloat(102, field_names[2], Brightness);
          }
          if (hasSaturation) {
            output.WriteFloat(103, field_names[11], Saturation);
          }
          if (hasHue) {
            output.WriteFloat(104, field_names[8], Hue);
          }
          if (hasUOffset) {
            output.WriteFloat(105, field_names[13], UOffset);
          }
          if (hasVOffset) {
            output.WriteFloat(106, field_names[15], VOffset);
          }
          if (hasUGain) {
            output.WriteFloat(107, field_names[12], UGain);
          }
          if (hasVGain) {
            output.WriteFloat(108, field_names[14], VGain);
          }
          if (hasROffset) {
            output.WriteFloat(120, field_names[10], ROffset);
          }
          if (hasGOffset) {
            output.WriteFloat(121, field_names[7], GOffset);
          }
          if (hasBOffset) {
            output.WriteFloat(122, field_names[1], BOffset);
          }
          if (hasRGain) {
            output.WriteFloat(123, field_names[9], RGain);
          }
          if (hasGGain) {
            output.WriteFloat(124, field_names[6], GGain);
          }
          if (hasBGain) {
            output.WriteFloat(125, field_names[0], BGain);
          }
          if (hasWhiteBalance) {
            output.WriteMessage(130, field_names[16], WhiteBalance);
          }
        }
        
        /// <summary>
        /// -1 means not yet computed; the first read of SerializedSize stores the total, and later
        /// reads return it without walking the fields again.
        /// </summary>
        private int memoizedSerializedSize = -1;
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;
            
            size = 0;
            // Field numbers above 15 need a two-byte tag varint, so for example a message with
            // only contrast set is 2 + 4 = 6 bytes and enabled alone is 2 + 1 = 3 bytes.
            if (hasEnabled) {
              size += pb::CodedOutputStream.ComputeBoolSize(50, Enabled);
            }
            if (hasContrast) {
              size += pb::CodedOutputStream.ComputeFloatSize(100, Contrast);
            }
            if (hasContrastMid) {
              size += pb::CodedOutputStream.ComputeFloatSize(101, ContrastMid);
            }
            if (hasBrightness) {
              size += pb::CodedOutputStream.ComputeFloatSize(102, Brightness);
            }
            if (hasSaturation) {
              size += pb::CodedOutputStream.ComputeFloatSize(103, Saturation);
            }
            if (hasHue) {
              size += pb::CodedOutputStream.ComputeFloatSize(104, Hue);
            }
            if (hasUOffset) {
              size += pb::CodedOutputStream.ComputeFloatSize(105, UOffset);
            }
            if (hasVOffset) {
              size += pb::CodedOutputStream.ComputeFloatSize(106, VOffset);
            }
            if (hasUGain) {
              size += pb::CodedOutputStream.ComputeFloatSize(107, UGain);
            }
            if (hasVGain) {
              size += pb::CodedOutputStream.ComputeFloatSize(108, VGain);
            }
            if (hasROffset) {
              size += pb::CodedOutputStream.ComputeFloatSize(120, ROffset);
            }
            if (hasGOffset) {
              size += pb::CodedOutputStream.ComputeFloatSize(121, GOffset);
            }
            if (hasBOffset) {
              size += pb::CodedOutputStream.ComputeFloatSize(122, BOffset);
            }
            if (hasRGain) {
              size += pb::CodedOutputStream.ComputeFloatSize(123, RGain);
            }
            if (hasGGain) {
              size += pb::CodedOutputStream.ComputeFloatSize(124, GGain);
            }
            if (hasBGain) {
              size += pb::CodedOutputStream.ComputeFloatSize(125, BGain);
            }
            // The message size adds the tag for field 130, a varint length prefix and the nested
            // color_type's own serialized size.
            if (hasWhiteBalance) {
              size += pb::CodedOutputStream.ComputeMessageSize(130, WhiteBalance);
            }
            memoizedSerializedSize = size;
            return size;
          }
        }
        
        /// <summary>
        /// Starts from the type's hash and XORs in only the fields marked present, so two instances
        /// that Equals treats as equal produce the same hash. The white balance line relies on
        /// whiteBalance_ being non-null whenever hasWhiteBalance is set.
        /// </summary>
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
          if (hasEnabled) hash ^= enabled_.GetHashCode();
          if (hasContrast) hash ^= contrast_.GetHashCode();
          if (hasContrastMid) hash ^= contrastMid_.GetHashCode();
          if (hasBrightness) hash ^= brightness_.GetHashCode();
          if (hasSaturation) hash ^= saturation_.GetHashCode();
          if (hasHue) hash ^= hue_.GetHashCode();
          if (hasUOffset) hash ^= uOffset_.GetHashCode();
          if (hasVOffset) hash ^= vOffset_.GetHashCode();
          if (hasUGain) hash ^= uGain_.GetHashCode();
          if (hasVGain) hash ^= vGain_.GetHashCode();
          if (hasROffset) hash ^= rOffset_.GetHashCode();
          if (hasGOffset) hash ^= gOffset_.GetHashCode();
          if (hasBOffset) hash ^= bOffset_.GetHashCode();
          if (hasRGain) hash ^= rGain_.GetHashCode();
          if (hasGGain) hash ^= gGain_.GetHashCode();
          if (hasBGain) hash ^= bGain_.GetHashCode();
          if (hasWhiteBalance) hash ^= whiteBalance_.GetHashCode();
          return hash;
        }
        
        /// <summary>
        /// Presence must match as well as value: an instance with Contrast explicitly set to 1F is
        /// not equal to one where contrast was never set, even though both Contrast getters return
        /// 1.
        /// </summary>
        public override bool Equals(object obj) {
          procamp_type other = obj as procamp_type;
          if (other == null) return false;
          if (hasEnabled != other.hasEnabled || (hasEnabled && !enabled_.Equals(other.enabled_))) return false;
          if (hasContrast != other.hasContrast || (hasContrast && !contrast_.Equals(other.contrast_))) return false;
          if (hasContrastMid != other.hasContrastMid || (hasContrastMid && !contrastMid_.Equals(other.contrastMid_))) return false;
          if (hasBrightness != other.hasBrightness || (hasBrightness && !brightness_.Equals(other.brightness_))) return false;
          if (hasSaturation != other.hasSaturation || (hasSaturation && !saturation_.Equals(other.saturation_))) return false;
          if (hasHue != other.hasHue || (hasHue && !hue_.Equals(other.hue_))) return false;
          if (hasUOffset != other.hasUOffset || (hasUOffset && !uOffset_.Equals(other.uOffset_))) return false;
          if (hasVOffset != other.hasVOffset || (hasVOffset && !vOffset_.Equals(other.vOffset_))) return false;
          if (hasUGain != other.hasUGain || (hasUGain && !uGain_.Equals(other.uGain_))) return false;
          if (hasVGain != other.hasVGain || (hasVGain && !vGain_.Equals(other.vGain_))) return false;
          if (hasROffset != other.hasROffset || (hasROffset && !rOffset_.Equals(other.rOffset_))) return false;
          if (hasGOffset != other.hasGOffset || (hasGOffset && !gOffset_.Equals(other.gOffset_))) return false;
          if (hasBOffset != other.hasBOffset || (hasBOffset && !bOffset_.Equals(other.bOffset_))) return false;
          if (hasRGain != other.hasRGain || (hasRGain && !rGain_.Equals(other.rGain_))) return false;
          if (hasGGain != other.hasGGain || (hasGGain && !gGain_.Equals(other.gGain_))) return false;
          if (hasBGain != other.hasBGain || (hasBGain && !bGain_.Equals(other.bGain_))) return false;
          if (hasWhiteBalance != other.hasWhiteBalance || (hasWhiteBalance && !whiteBalance_.Equals(other.whiteBalance_))) return false;
          return true;
        }
        
        /// <summary>
        /// Passes each presence flag along with the raw field and its snake_case name, in
        /// field-number order; for white balance the raw field, not the WhiteBalance getter, is
        /// passed, so it can be null when unset.
        /// </summary>
        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("enabled", hasEnabled, enabled_, writer);
          PrintField("contrast", hasContrast, contrast_, writer);
          PrintField("contrast_mid", hasContrastMid, contrastMid_, writer);
          PrintField("brightness", hasBrightness, brightness_, writer);
          PrintField("saturation", hasSaturation, saturation_, writer);
          PrintField("hue", hasHue, hue_, writer);
          PrintField("u_offset", hasUOffset, uOffset_, writer);
          PrintField("v_offset", hasVOffset, vOffset_, writer);
          PrintField("u_gain", hasUGain, uGain_, writer);
          PrintField("v_gain", hasVGain, vGain_, writer);
          PrintField("r_offset", hasROffset, rOffset_, writer);
          PrintField("g_offset", hasGOffset, gOffset_, writer);
          PrintField("b_offset", hasBOffset, bOffset_, writer);
          PrintField("r_gain", hasRGain, rGain_, writer);
          PrintField("g_gain", hasGGain, gGain_, writer);
          PrintField("b_gain", hasBGain, bGain_, writer);
          PrintField("white_balance", hasWhiteBalance, whiteBalance_, writer);
        }
        
        #region Static Methods
        /// <summary>
        /// Same pattern as the color_type parse methods: an empty builder merges the input and
        /// BuildParsed returns the finished message, with the delimited form reading a length
        /// prefix first.
        /// </summary>
        public static procamp_type ParseFrom(pb::ByteString data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static procamp_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static procamp_type ParseFrom(byte[] data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static procamp_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static procamp_type ParseFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static procamp_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        public static procamp_type ParseDelimitedFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
        }
        #endregion
      }
      #endregion
      
    }
  }
  #endregion
  
}

#endregion Designer generated code
