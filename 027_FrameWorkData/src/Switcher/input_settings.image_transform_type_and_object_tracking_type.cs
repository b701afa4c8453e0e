/*
 * Defines two nested protocol-buffer messages under input_settings.physical_input_type:
 * image_transform_type, holding a rotation, an aspect-ratio-override flag and an aspect ratio, and
 * object_tracking_type, holding eight optional fields for tracking enablement, colour, limits,
 * tolerances, constraints, minimum size and preview. A built message is not changed afterwards;
 * its Builder keeps a result that starts out as a shared read-only instance and is copied on the
 * first write. Parsing goes from a static ParseFrom into a new Builder, whose MergeFrom loop
 * routes each wire tag or field name to a field, and BuildParsed returns the result.
 * object_tracking_type serializes only fields whose has-flag is set, in ascending field-number
 * order, and caches the byte count.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
using System;
#region Designer generated code

namespace FrameWork.Data.Switcher {
  public sealed partial class input_settings : pb::GeneratedMessageLite<input_settings, input_settings.Builder> {
    public static partial class Types {
      public sealed partial class physical_input_type : pb::GeneratedMessageLite<physical_input_type, physical_input_type.Builder> {
        public static partial class Types {
          public sealed partial class image_transform_type : pb::GeneratedMessageLite<image_transform_type, image_transform_type.Builder> {

            /// <summary>
            /// Reads fields from the stream into a fresh Builder until ReadTag reports no more
            /// input, then returns the finished message through BuildParsed.
            /// </summary>
            public static input_settings.Types.physical_input_type.Types.image_transform_type ParseFrom(pb::ICodedInputStream input) {
              return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
            }
            /// <summary>
            /// Same as the overload above, but passes the registry on so that extension fields met
            /// during parsing can be resolved.
            /// </summary>
            public static input_settings.Types.physical_input_type.Types.image_transform_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
              return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
            }
            /// <summary>
            /// Needs no copying because nothing changes a message after the Builder marks it
            /// read-only; the Builder's flag, not the message, enforces this.
            /// </summary>
            private input_settings.Types.physical_input_type.Types.image_transform_type MakeReadOnly() {
              return this;
            }

            public static Builder CreateBuilder() { return new Builder(); }
            public override Builder ToBuilder() { return CreateBuilder(this); }
            public override Builder CreateBuilderForType() { return new Builder(); }
            /// <summary>
            /// The new Builder shares prototype without copying it until the first setter or merge
            /// runs PrepareBuilder.
            /// </summary>
            public static Builder CreateBuilder(input_settings.Types.physical_input_type.Types.image_transform_type prototype) {
              return new Builder(prototype);
            }

            #region Nested Types
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public static class Types {
              /// <summary>
              /// The numeric values are written as varints. Under the standard wire format, the two
              /// negative members each take ten bytes on the wire, while the non-negative members
              /// take one or two bytes.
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
            /// <summary>
            /// Reading SwitcherInputSettings.Descriptor forces that class's static initialisation
            /// to run before this type is first used; the comparison result itself is discarded.
            /// </summary>
            static image_transform_type() {
              object.ReferenceEquals(global::FrameWork.Data.Switcher.SwitcherInputSettings.Descriptor, null);
            }
            
            /// <summary>
            /// Builds image_transform_type with copy-on-write: while resultIsReadOnly is true,
            /// result may be the shared DefaultInstance or a caller's message, so every mutator
            /// calls PrepareBuilder first.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public sealed class Builder : pb::GeneratedBuilderLite<image_transform_type, Builder> {
              /// <summary>
              /// When true, result must not be written to, because it may be shared with
              /// DefaultInstance, a prototype, or a message already handed out by BuildPartial.
              /// </summary>
              private bool resultIsReadOnly;
              private input_settings.Types.physical_input_type.Types.image_transform_type result;
              
              protected override input_settings.Types.physical_input_type.Types.image_transform_type.Builder ThisBuilder {
                get { return this; }
              }
              
              /// <summary>
              /// Starts from the shared default without allocating; the first setter makes the
              /// private copy.
              /// </summary>
              public Builder() {
                result = DefaultInstance;
                resultIsReadOnly = true;
              }
              /// <summary>
              /// Takes cloneFrom by reference and marks it read-only, so the caller's message stays
              /// untouched when this Builder is later modified.
              /// </summary>
              internal Builder(input_settings.Types.physical_input_type.Types.image_transform_type cloneFrom) {
                result = cloneFrom;
                resultIsReadOnly = true;
              }
              
              /// <summary>
              /// Copies a shared result into a new private instance once. resultIsReadOnly is
              /// cleared before MergeFrom(original) because that MergeFrom calls PrepareBuilder
              /// again; with the flag already false, the second call just returns result instead of
              /// copying a second time.
              /// </summary>
              private input_settings.Types.physical_input_type.Types.image_transform_type PrepareBuilder() {
                if (resultIsReadOnly) {
                  input_settings.Types.physical_input_type.Types.image_transform_type original = result;
                  result = new input_settings.Types.physical_input_type.Types.image_transform_type();
                  resultIsReadOnly = false;
                  MergeFrom(original);
                }
                return result;
              }

              public override bool IsInitialized {
                get { return result.IsInitialized; }
              }
              
              /// <summary>
              /// Routed through PrepareBuilder so that base-class code writing into the message
              /// never touches a shared instance.
              /// </summary>
              protected override input_settings.Types.physical_input_type.Types.image_transform_type MessageBeingBuilt {
                get { return PrepareBuilder(); }
              }

              /// <summary>
              /// Drops the private copy and points back at the shared default, so Clear costs no
              /// allocation and the next write copies again.
              /// </summary>
              public override Builder Clear() {
                result = DefaultInstance;
                resultIsReadOnly = true;
                return this;
              }
              
              /// <summary>
              /// A read-only result can be shared by the clone. A writable one is merged into a new
              /// Builder so that the two Builders never write to the same instance.
              /// </summary>
              public override Builder Clone() {
                if (resultIsReadOnly) {
                  return new Builder(result);
                } else {
                  return new Builder().MergeFrom(result);
                }
              }

              public override input_settings.Types.physical_input_type.Types.image_transform_type DefaultInstanceForType {
                get { return input_settings.Types.physical_input_type.Types.image_transform_type.DefaultInstance; }
              }
              
              /// <summary>
              /// Marks result read-only before returning it. A later setter on this Builder then
              /// copies it first, so the returned message does not change afterwards.
              /// </summary>
              public override input_settings.Types.physical_input_type.Types.image_transform_type BuildPartial() {
                if (resultIsReadOnly) {
                  return result;
                }
                resultIsReadOnly = true;
                return result.MakeReadOnly();
              }
              /// <summary>
              /// A message of this exact type takes the typed merge below; any other IMessageLite
              /// goes to the base class.
              /// </summary>
              public override Builder MergeFrom(pb::IMessageLite other) {
                if (other is input_settings.Types.physical_input_type.Types.image_transform_type) {
                  return MergeFrom((input_settings.Types.physical_input_type.Types.image_transform_type) other);
                } else {
                  base.MergeFrom(other);
                  return this;
                }
              }
              /// <summary>
              /// Copies only the fields whose has-flag is set on other. A field set explicitly to
              /// its default value therefore still overwrites this Builder's value, while unset
              /// fields leave it alone.
              /// </summary>
              public override Builder MergeFrom(input_settings.Types.physical_input_type.Types.image_transform_type other) {
                // Merging the shared default adds nothing, so it returns before PrepareBuilder and
                // avoids an unneeded copy.
                if (other == input_settings.Types.physical_input_type.Types.image_transform_type.DefaultInstance) return this;
                PrepareBuilder();
                if (other.HasRotation) {
                  Rotation = other.Rotation;
                }
                if (other.HasAspectRatioOverride) {
                  AspectRatioOverride = other.AspectRatioOverride;
                }
                if (other.HasAspectRatio) {
                  AspectRatio = other.AspectRatio;
                }
                return this;
              }

              
              /// <summary>
              /// Uses an empty extension registry, so extension fields in the input are treated as
              /// unknown fields.
              /// </summary>
              public override Builder MergeFrom(pb::ICodedInputStream input) {
                return MergeFrom(input, pb::ExtensionRegistry.Empty);
              }
              
              /// <summary>
              /// Merges wire data into result field by field until the input ends or an end-group
              /// tag closes this message. Fields that are present overwrite the current values.
              /// </summary>
              public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
                PrepareBuilder();
                uint tag;
                string field_name;
                while (input.ReadTag(out tag, out field_name)) {
                  // A zero tag with a name comes from input that identifies fields by name. The
                  // name is looked up in _imageTransformTypeFieldNames by ordinal binary search,
                  // so that array must stay ordinally sorted, with each entry's tag at the same
                  // index in _imageTransformTypeFieldTags.
                  if(tag == 0 && field_name != null) {
                    int field_ordinal = global::System.Array.BinarySearch(_imageTransformTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
                    if(field_ordinal >= 0)
                      tag = _imageTransformTypeFieldTags[field_ordinal];
                    else {
                      // A name with no match is handed to ParseUnknownField, and continue skips
                      // the switch, so the zero tag is never rejected as invalid.
                      ParseUnknownField(input, extensionRegistry, tag, field_name);
                      continue;
                    }
                  }
                  switch (tag) {
                    // A zero tag without a name cannot be a valid field key, so parsing stops with
                    // an exception.
                    case 0: {
                      throw pb::InvalidProtocolBufferException.InvalidTag();
                    }
                    default: {
                      // An end-group tag ends this message's data when it is nested as a group.
                      // Any other unmatched tag is kept or skipped through ParseUnknownField.
                      if (pb::WireFormat.IsEndGroupTag(tag)) {
                        return this;
                      }
                      ParseUnknownField(input, extensionRegistry, tag, field_name);
                      break;
                    }
                    // Tag 800 is field 100 with wire type 0 (100 << 3 | 0). hasRotation is set
                    // only when ReadEnum returns true, so a number outside rotation_type leaves
                    // the field unset.
                    case 800: {
                      object unknown;
                      if(input.ReadEnum(ref result.rotation_, out unknown)) {
                        result.hasRotation = true;
                      }
                      break;
                    }
                    // Tag 880 is field 110, a varint (110 << 3 | 0). The has-flag takes ReadBool's
                    // return value, so a failed read also clears it.
                    case 880: {
                      result.hasAspectRatioOverride = input.ReadBool(ref result.aspectRatioOverride_);
                      break;
                    }
                    // Tag 965 is field 120 with wire type 5 (120 << 3 | 5), a 32-bit float.
                    case 965: {
                      result.hasAspectRatio = input.ReadFloat(ref result.aspectRatio_);
                      break;
                    }
                  }
                }
                
                return this;
              }
              
              
              public bool HasRotation {
                get { return result.hasRotation; }
              }
              public input_settings.Types.physical_input_type.Types.image_transform_type.Types.rotation_type Rotation {
                get { return result.Rotation; }
                set { SetRotation(value); }
              }
              /// <summary>
              /// Setting any value, including rotation_0_degrees, marks the field present, so it
              /// takes part in merges and equality.
              /// </summary>
              public Builder SetRotation(input_settings.Types.physical_input_type.Types.image_transform_type.Types.rotation_type value) {
                PrepareBuilder();
                result.hasRotation = true;
                result.rotation_ = value;
                return this;
              }
              /// <summary>
              /// Clears the has-flag and resets the stored value to rotation_0_degrees, so the
              /// flag, not the value, records whether a rotation was given.
              /// </summary>
              public Builder ClearRotation() {
                PrepareBuilder();
                result.hasRotation = false;
                result.rotation_ = input_settings.Types.physical_input_type.Types.image_transform_type.Types.rotation_type.rotation_0_degrees;
                return this;
              }
              
              public bool HasAspectRatioOverride {
                get { return result.hasAspectRatioOverride; }
              }
              public bool AspectRatioOverride {
                get { return result.AspectRatioOverride; }
                set { SetAspectRatioOverride(value); }
              }
              public Builder SetAspectRatioOverride(bool value) {
                PrepareBuilder();
                result.hasAspectRatioOverride = true;
                result.aspectRatioOverride_ = value;
                return this;
              }
              public Builder ClearAspectRatioOverride() {
                PrepareBuilder();
                result.hasAspectRatioOverride = false;
                result.aspectRatioOverride_ = false;
                return this;
              }
              
              public bool HasAspectRatio {
                get { return result.hasAspectRatio; }
              }
              public float AspectRatio {
                get { return result.AspectRatio; }
                set { SetAspectRatio(value); }
              }
              public Builder SetAspectRatio(float value) {
                PrepareBuilder();
                result.hasAspectRatio = true;
                result.aspectRatio_ = value;
                return this;
              }
              /// <summary>
              /// Resets the stored value to 1.666667F along with clearing the flag, so a reader
              /// must check HasAspectRatio to tell an explicit value from this one.
              /// </summary>
              public Builder ClearAspectRatio() {
                PrepareBuilder();
                result.hasAspectRatio = false;
                result.aspectRatio_ = 1.666667F;
                return this;
              }
            }
          }
          
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          public sealed partial class object_tracking_type : pb::GeneratedMessageLite<object_tracking_type, object_tracking_type.Builder> {
            /// <summary>
            /// Private, so outside code gets instances only from DefaultInstance or a Builder.
            /// </summary>
            private object_tracking_type() { }
            /// <summary>
            /// One shared empty instance; Builders start from it and copy it before their first
            /// write.
            /// </summary>
            private static readonly input_settings.Types.physical_input_type.Types.object_tracking_type defaultInstance = new object_tracking_type().MakeReadOnly();
            /// <summary>
            /// Field names in ordinal order, as needed for the binary search that parsing by name
            /// uses. The tag at the same index in the next array belongs to each name.
            /// </summary>
            private static readonly string[] _objectTrackingTypeFieldNames = new string[] { "color", "constraints", "enabled", "limit", "minimum_size", "preview", "smoothness", "tolerance_c" };
            /// <summary>
            /// Each tag is field number &lt;&lt; 3 | wire type. For example, color is 110 &lt;&lt;
            /// 3 | 2 = 882 (a length-delimited message), and minimum_size is 160 &lt;&lt; 3 | 5 =
            /// 1285 (a 32-bit float).
            /// </summary>
            private static readonly uint[] _objectTrackingTypeFieldTags = new uint[] { 882, 1202, 800, 962, 1285, 1360, 1133, 1125 };
            public static input_settings.Types.physical_input_type.Types.object_tracking_type DefaultInstance {
              get { return defaultInstance; }
            }
            
            public override input_settings.Types.physical_input_type.Types.object_tracking_type DefaultInstanceForType {
              get { return DefaultInstance; }
            }
            
            protected override input_settings.Types.physical_input_type.Types.object_tracking_type ThisMessage {
              get { return this; }
            }
            
            public const int EnabledFieldNumber = 100;
            private bool hasEnabled;
            private bool enabled_;
            public bool HasEnabled {
              get { return hasEnabled; }
            }
            public bool Enabled {
              get { return enabled_; }
            }
            
            public const int ColorFieldNumber = 110;
            private bool hasColor;
            private input_settings.Types.color_type color_;
            public bool HasColor {
              get { return hasColor; }
            }
            public input_settings.Types.color_type Color {
              // Returns the shared color_type default while color_ is null, so callers never get
              // null, whether or not HasColor is true.
              get { return color_ ?? input_settings.Types.color_type.DefaultInstance; }
            }
            
            public const int LimitFieldNumber = 120;
            private bool hasLimit;
            private input_settings.Types.limit_type limit_;
            public bool HasLimit {
              get { return hasLimit; }
            }
            public input_settings.Types.limit_type Limit {
              get { return limit_ ?? input_settings.Types.limit_type.DefaultInstance; }
            }
            
            public const int ToleranceCFieldNumber = 140;
            private bool hasToleranceC;
            /// <summary>
            /// The initial values 0.7, 0.3 and 0.02 are what the getters return while the matching
            /// has-flag is false.
            /// </summary>
            private float toleranceC_ = 0.7F;
            public bool HasToleranceC {
              get { return hasToleranceC; }
            }
            public float ToleranceC {
              get { return toleranceC_; }
            }
            
            public const int SmoothnessFieldNumber = 141;
            private bool hasSmoothness;
            private float smoothness_ = 0.3F;
            public bool HasSmoothness {
              get { return hasSmoothness; }
            }
            public float Smoothness {
              get { return smoothness_; }
            }
            
            public const int ConstraintsFieldNumber = 150;
            private bool hasConstraints;
            private input_settings.Types.physical_input_type.Types.object_tracking_type.Types.constraints_type constraints_;
            public bool HasConstraints {
              get { return hasConstraints; }
            }
            public input_settings.Types.physical_input_type.Types.object_tracking_type.Types.constraints_type Constraints {
              get { return constraints_ ?? input_settings.Types.physical_input_type.Types.object_tracking_type.Types.constraints_type.DefaultInstance; }
            }
            
            public const int MinimumSizeFieldNumber = 160;
            private bool hasMinimumSize;
            private float minimumSize_ = 0.02F;
            public bool HasMinimumSize {
              get { return hasMinimumSize; }
            }
            public float MinimumSize {
              get { return minimumSize_; }
            }
            
            public const int PreviewFieldNumber = 170;
            private bool hasPreview;
            private input_settings.Types.physical_input_type.Types.object_tracking_type.Types.preview_enum preview_;
            public bool HasPreview {
              get { return hasPreview; }
            }
            public input_settings.Types.physical_input_type.Types.object_tracking_type.Types.preview_enum Preview {
              get { return preview_; }
            }
            
            /// <summary>
            /// No field here is required, so a message is always reported as initialized, and the
            /// Builder's IsInitialized says the same.
            /// </summary>
            public override bool IsInitialized {
              get {
                return true;
              }
            }
            
            /// <summary>
            /// Writes each set field in ascending field-number order. The name passed with each
            /// field is taken from the sorted names array by index; for example, enabled is index 2
            /// and tolerance_c is index 7.
            /// </summary>
            public override void WriteTo(pb::ICodedOutputStream output) {
              // Reading SerializedSize fills memoizedSerializedSize before any bytes are written.
              int size = SerializedSize;
              string[] field_names = _objectTrackingTypeFieldNames;
              if (hasEnabled) {
                output.WriteBool(100, field_names[2], Enabled);
              }
              if (hasColor) {
                output.WriteMessage(110, field_names[0], Color);
              }
              if (hasLimit) {
                output.WriteMessage(120, field_names[3], Limit);
              }
              if (hasToleranceC) {
                output.WriteFloat(140, field_names[7], ToleranceC);
              }
              if (hasSmoothness) {
                output.WriteFloat(141, field_names[6], Smoothness);
              }
              if (hasConstraints) {
                output.WriteMessage(150, field_names[1], Constraints);
              }
              if (hasMinimumSize) {
                output.WriteFloat(160, field_names[4], MinimumSize);
              }
              if (hasPreview) {
                output.WriteEnum(170, field_names[5], (int) Preview, Preview);
              }
            }
            
            /// <summary>
            /// -1 means the size is not yet computed; real sizes are never negative, so the
            /// sentinel cannot clash with one.
            /// </summary>
            private int memoizedSerializedSize = -1;
            public override int SerializedSize {
              get {
                int size = memoizedSerializedSize;
                if (size != -1) return size;
                
                size = 0;
                if (hasEnabled) {
                  // Each size counts the tag varint plus the value. For example, enabled gives tag
                  // 800, which needs two varint bytes, plus one byte for the bool, for 3 in all; a
                  // float field such as tolerance_c gives tag 1125, two bytes, plus four bytes,
                  // for 6.
                  size += pb::CodedOutputStream.ComputeBoolSize(100, Enabled);
                }
                if (hasColor) {
                  size += pb::CodedOutputStream.ComputeMessageSize(110, Color);
                }
                if (hasLimit) {
                  size += pb::CodedOutputStream.ComputeMessageSize(120, Limit);
                }
                if (hasToleranceC) {
                  size += pb::CodedOutputStream.ComputeFloatSize(140, ToleranceC);
                }
                if (hasSmoothness) {
                  size += pb::CodedOutputStream.ComputeFloatSize(141, Smoothness);
                }
                if (hasConstraints) {
                  size += pb::CodedOutputStream.ComputeMessageSize(150, Constraints);
                }
                if (hasMinimumSize) {
                  size += pb::CodedOutputStream.ComputeFloatSize(160, MinimumSize);
                }
                if (hasPreview) {
                  size += pb::CodedOutputStream.ComputeEnumSize(170, (int) Preview);
                }
                memoizedSerializedSize = size;
                return size;
              }
            }
            
            /// <summary>
            /// Starts from the type's hash and XORs in only fields whose has-flag is set, so unset
            /// fields do not affect the result. Messages that Equals treats as equal get the same
            /// hash.
            /// </summary>
            public override int GetHashCode() {
              int hash = GetType().GetHashCode();
              if (hasEnabled) hash ^= enabled_.GetHashCode();
              if (hasColor) hash ^= color_.GetHashCode();
              if (hasLimit) hash ^= limit_.GetHashCode();
              if (hasToleranceC) hash ^= toleranceC_.GetHashCode();
              if (hasSmoothness) hash ^= smoothness_.GetHashCode();
              if (hasConstraints) hash ^= constraints_.GetHashCode();
              if (hasMinimumSize) hash ^= minimumSize_.GetHashCode();
              if (hasPreview) hash ^= preview_.GetHashCode();
              return hash;
            }
            
            public override bool Equals(object obj) {
              input_settings.Types.physical_input_type.Types.object_tracking_type other = obj as input_settings.Types.physical_input_type.Types.object_tracking_type;
              if (other == null) return false;
              // The has-flags must match before values are compared, so a field set to its default
              // value is not equal to the same field left unset.
              if (hasEnabled != other.hasEnabled || (hasEnabled && !enabled_.Equals(other.enabled_))) return false;
              if (hasColor != other.hasColor || (hasColor && !color_.Equals(other.color_))) return false;
              if (hasLimit != other.hasLimit || (hasLimit && !limit_.Equals(other.limit_))) return false;
              if (hasToleranceC != other.hasToleranceC || (hasToleranceC && !toleranceC_.Equals(other.toleranceC_))) return false;
              if (hasSmoothness != other.hasSmoothness || (hasSmoothness && !smoothness_.Equals(other.smoothness_))) return false;
              if (hasConstraints != other.hasConstraints || (hasConstraints && !constraints_.Equals(other.constraints_))) return false;
              if (hasMinimumSize != other.hasMinimumSize || (hasMinimumSize && !minimumSize_.Equals(other.minimumSize_))) return false;
              if (hasPreview != other.hasPreview || (hasPreview && !preview_.Equals(other.preview_))) return false;
              return true;
            }
            
            /// <summary>
            /// Prints in field-number order; PrintField is given each has-flag, so it can leave out
            /// unset fields.
            /// </summary>
            public override void PrintTo(global::System.IO.TextWriter writer) {
              PrintField("enabled", hasEnabled, enabled_, writer);
              PrintField("color", hasColor, color_, writer);
              PrintField("limit", hasLimit, limit_, writer);
              PrintField("tolerance_c", hasToleranceC, toleranceC_, writer);
              PrintField("smoothness", hasSmoothness, smoothness_, writer);
              PrintField("constraints", hasConstraints, constraints_, writer);
              PrintField("minimum_size", hasMinimumSize, minimumSize_, writer);
              PrintField("preview", hasPreview, preview_, writer);
            }
            
            /// <summary>
            /// Every ParseFrom overload builds through a new Builder and BuildParsed, differing
            /// only in the input source and whether an extension registry is given.
            /// </summary>
            public static input_settings.Types.physical_input_type.Types.object_tracking_type ParseFrom(pb::ByteString data) {
              return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
            }
            public static input_settings.Types.physical_input_type.Types.object_tracking_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
              return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
            }
            public static input_settings.Types.physical_input_type.Types.object_tracking_type ParseFrom(byte[] data) {
              return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
            }
            public static input_settings.Types.physical_input_type.Types.object_tracking_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
              return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
            }
            public static input_settings.Types.physical_input_type.Types.object_tracking_type ParseFrom(global::System.IO.Stream input) {
              return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
            }
            public static input_settings.Types.physical_input_type.Types.object_tracking_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
              return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
            }
            /// <summary>
            /// Reads a length prefix first and then only that many bytes, so several messages can
            /// follow one another in one stream.
            /// </summary>
            public static input_settings.Types.physical_input_type.Types.object_tracking_type ParseDelimitedFrom(global::System.IO.Stream input) {
              return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
            }
            public static input_settings.Types.physical_input_type.Types.object_tracking_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
              return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
            }
            public static input_settings.Types.physical_input_type.Types.object_tracking_type ParseFrom(pb::ICodedInputStream input) {
              return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
            }
            public static input_settings.Types.physical_input_type.Types.object_tracking_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
              return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
            }
            
            /// <summary>
            /// Forces SwitcherInputSettings' static initialisation before this type is first used,
            /// as in image_transform_type.
            /// </summary>
            static object_tracking_type() {
              object.ReferenceEquals(global::FrameWork.Data.Switcher.SwitcherInputSettings.Descriptor, null);
            }
            /// <summary>
            /// Returns the same instance; read-only status is tracked by the Builder's
            /// resultIsReadOnly flag.
            /// </summary>
            private input_settings.Types.physical_input_type.Types.object_tracking_type MakeReadOnly() {
              return this;
            }
            
            public static Builder CreateBuilder() { return new Builder(); }
            public override Builder ToBuilder() { return CreateBuilder(this); }
            public override Builder CreateBuilderForType() { return new Builder(); }
            public static Builder CreateBuilder(input_settings.Types.physical_input_type.Types.object_tracking_type prototype) {
              return new Builder(prototype);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public sealed partial class Builder : pb::GeneratedBuilderLite<object_tracking_type, Builder> {
              /// <summary>
              /// True while result is shared (the default instance or a prototype) or has been
              /// returned by a build; PrepareBuilder copies it before any write.
              /// </summary>
              private bool resultIsReadOnly;
              private input_settings.Types.physical_input_type.Types.object_tracking_type result;
              
              protected override input_settings.Types.physical_input_type.Types.object_tracking_type.Builder ThisBuilder {
                get { return this; }
              }
              
              /// <summary>
              /// Shares the default instance until the first write, as in image_transform_type's
              /// Builder.
              /// </summary>
              public Builder() {
                result = DefaultInstance;
                resultIsReadOnly = true;
              }
              /// <summary>
              /// Keeps cloneFrom by reference without copying; PrepareBuilder makes the private
              /// copy on first write.
              /// </summary>
              internal Builder(input_settings.Types.physical_input_type.Types.object_tracking_type cloneFrom) {
                result = cloneFrom;
                resultIsReadOnly = true;
              }
              
              /// <summary>
              /// Clears the flag before merging the original into the new instance, so the nested
              /// PrepareBuilder call inside MergeFrom returns at once instead of copying again.
              /// </summary>
              private input_settings.Types.physical_input_type.Types.object_tracking_type PrepareBuilder() {
                if (resultIsReadOnly) {
                  input_settings.Types.physical_input_type.Types.object_tracking_type original = result;
                  result = new input_settings.Types.physical_input_type.Types.object_tracking_type();
                  resultIsReadOnly = false;
                  MergeFrom(original);
                }
                return result;
              }

              public override bool IsInitialized {
                get { return result.IsInitialized; }
              }

              
              protected override input_settings.Types.physical_input_type.Types.object_tracking_type MessageBeingBuilt {
                get { return PrepareBuilder(); }
              }

              /// <summary>
              /// Points back at the shared default and marks it read-only, discarding any fields
              /// set so far.
              /// </summary>
              public override Builder Clear() {
                result = DefaultInstance;
                resultIsReadOnly = true;
                return this;
              }
            }
          }
          
        }
      }
      
    }
    
  }
}
#endregion
