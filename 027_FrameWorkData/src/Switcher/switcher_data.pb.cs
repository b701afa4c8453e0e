/*
 * Defines protocol-buffer lite types for switcher input settings: the builder for the nested
 * object tracking options and the nested constraints message it holds. Each builder keeps a
 * `result` message and a `resultIsReadOnly` flag. Every mutator first calls PrepareBuilder, which
 * swaps a shared read-only message for a private copy, so built messages and prototypes are never
 * changed in place. Parsing reads tags from a coded stream and dispatches on the wire tag, mapping
 * a field reported by name to its tag through sorted name and tag tables. The constraints message
 * tracks a presence flag per field, and serialization, hashing, equality and printing only
 * consider fields whose flag is set.
 */
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
namespace FrameWork.Data.Switcher {
  
  #region Messages
  public sealed partial class input_settings : Google.ProtocolBuffers.GeneratedMessageLite<input_settings, input_settings.Builder> {
    public static partial class Types {
      public sealed partial class physical_input_type : Google.ProtocolBuffers.GeneratedMessageLite<physical_input_type, physical_input_type.Builder> {
        public static partial class Types {
          public sealed partial class object_tracking_type : Google.ProtocolBuffers.GeneratedMessageLite<object_tracking_type, object_tracking_type.Builder> {
            public sealed partial class Builder : Google.ProtocolBuffers.GeneratedBuilderLite<object_tracking_type, object_tracking_type.Builder> {
              /// <summary>
              /// Copies the builder. A read-only result can be shared by both builders, because
              /// either one copies it before its first change. A mutable result is copied field by
              /// field instead, so the two builders stay independent.
              /// </summary>
              public override object_tracking_type.Builder Clone() {
                if (resultIsReadOnly) {
                  return new object_tracking_type.Builder(result);
                }
                // A fresh builder starts from the default instance, and MergeFrom copies every set
                // field of the mutable result into it.
                return new object_tracking_type.Builder().MergeFrom(result);
              }
              public override object_tracking_type DefaultInstanceForType {
                get { return global::FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.object_tracking_type.DefaultInstance; }
              }
              /// <summary>
              /// Freezes the current result and hands it out. It skips the required-field check
              /// that Build applies.
              /// </summary>
              public override object_tracking_type BuildPartial() {
                if (resultIsReadOnly) {
                  return result;
                }
                // The flag is raised before returning so that any later setter goes through
                // PrepareBuilder and works on a new copy, leaving the returned message untouched.
                resultIsReadOnly = true;
                return result.MakeReadOnly();
              }
              
              /// <summary>
              /// Dispatches on the runtime type. A message of this type takes the typed field merge
              /// below, and any other message is passed to the base class.
              /// </summary>
              public override object_tracking_type.Builder MergeFrom(Google.ProtocolBuffers.IMessageLite other) {
                if (other is object_tracking_type) {
                  return MergeFrom((object_tracking_type) other);
                } else {
                  base.MergeFrom(other);
                  return this;
                }
              }
              
              /// <summary>
              /// Copies the fields that are set in `other` onto this builder. Scalar and enum
              /// fields are overwritten, and message fields (Color, Limit, Constraints) are merged
              /// field by field through the MergeX methods. Fields unset in `other` keep their
              /// current value here.
              /// </summary>
              public override object_tracking_type.Builder MergeFrom(object_tracking_type other) {
                // The shared default instance is compared by reference and returns early, before
                // PrepareBuilder, so it never forces a copy of a read-only result.
                if (other == global::FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.object_tracking_type.DefaultInstance) return this;
                PrepareBuilder();
                if (other.HasEnabled) {
                  Enabled = other.Enabled;
                }
                if (other.HasColor) {
                  MergeColor(other.Color);
                }
                if (other.HasLimit) {
                  MergeLimit(other.Limit);
                }
                if (other.HasToleranceC) {
                  ToleranceC = other.ToleranceC;
                }
                if (other.HasSmoothness) {
                  Smoothness = other.Smoothness;
                }
                if (other.HasConstraints) {
                  MergeConstraints(other.Constraints);
                }
                if (other.HasMinimumSize) {
                  MinimumSize = other.MinimumSize;
                }
                if (other.HasPreview) {
                  Preview = other.Preview;
                }
                return this;
              }
              
              public override object_tracking_type.Builder MergeFrom(pb::ICodedInputStream input) {
                return MergeFrom(input, pb::ExtensionRegistry.Empty);
              }

              /// <summary>
              /// Reads fields until ReadTag reports the end of input, then applies each one to the
              /// mutable result. A field can appear more than once: scalars keep the last value,
              /// and sub-messages accumulate.
              /// </summary>
              public override object_tracking_type.Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
                PrepareBuilder();
                uint tag;
                string field_name;
                while (input.ReadTag(out tag, out field_name)) {
                  // A tag of 0 together with a name means the input identified the field by name.
                  // The name is looked up in the sorted name table, and the tag at the same index
                  // is used so that the switch below handles it like a binary field.
                  if(tag == 0 && field_name != null) {
                    // Ordinal comparison is used because the BinarySearch needs the same ordering
                    // as the sorted name table. A negative result means the name is not a field of
                    // this message.
                    int field_ordinal = global::System.Array.BinarySearch(_objectTrackingTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
                    if(field_ordinal >= 0)
                      tag = _objectTrackingTypeFieldTags[field_ordinal];
                    else {
                      // An unrecognised name is passed to ParseUnknownField, and `continue` skips
                      // the switch for it.
                      ParseUnknownField(input, extensionRegistry, tag, field_name);
                      continue;
                    }
                  }
                  switch (tag) {
                    // A tag of 0 with no name match is not a legal protobuf tag, so parsing stops
                    // with an exception rather than looping on it.
                    case 0: {
                      throw pb::InvalidProtocolBufferException.InvalidTag();
                    }
                    default: {
                      // An end-group tag ends this message when it was read as a group, so the
                      // method returns without consuming more input.
                      if (pb::WireFormat.IsEndGroupTag(tag)) {
                        return this;
                      }
                      ParseUnknownField(input, extensionRegistry, tag, field_name);
                      break;
                    }
                    // Wire tags are (field number << 3) | wire type. 800 = 100 << 3 | 0 is field
                    // 100 as a varint (Enabled). 882 = 110 << 3 | 2 is field 110, length-delimited
                    // (Color). 962 is field 120 (Limit) and 1202 is field 150 (Constraints). 1125,
                    // 1133 and 1285 are fields 140, 141 and 160 as 32-bit floats, and 1360 = 170
                    // << 3 | 0 is the Preview enum.
                    case 800: {
                      // ReadBool writes straight into the result's field, and its return value
                      // becomes the presence flag.
                      result.hasEnabled = input.ReadBool(ref result.enabled_);
                      break;
                    }
                    case 882: {
                      global::FrameWork.Data.Switcher.input_settings.Types.color_type.Builder subBuilder = global::FrameWork.Data.Switcher.input_settings.Types.color_type.CreateBuilder();
                      // Starting the sub-builder from the current Color makes a repeated
                      // occurrence of the field merge into the earlier one instead of replacing
                      // it, as protobuf requires for embedded messages.
                      if (result.hasColor) {
                        subBuilder.MergeFrom(Color);
                      }
                      input.ReadMessage(subBuilder, extensionRegistry);
                      // Assigning through the property goes through SetColor, which marks Color as
                      // present.
                      Color = subBuilder.BuildPartial();
                      break;
                    }
                    case 962: {
                      global::FrameWork.Data.Switcher.input_settings.Types.limit_type.Builder subBuilder = global::FrameWork.Data.Switcher.input_settings.Types.limit_type.CreateBuilder();
                      if (result.hasLimit) {
                        subBuilder.MergeFrom(Limit);
                      }
                      input.ReadMessage(subBuilder, extensionRegistry);
                      Limit = subBuilder.BuildPartial();
                      break;
                    }
                    // Floats use wire type 5, a fixed 4-byte little-endian value. For example 1125
                    // - (140 << 3) = 5.
                    case 1125: {
                      result.hasToleranceC = input.ReadFloat(ref result.toleranceC_);
                      break;
                    }
                    case 1133: {
                      result.hasSmoothness = input.ReadFloat(ref result.smoothness_);
                      break;
                    }
                    // Same merge-on-repeat handling as Color, applied to the constraints
                    // sub-message defined below.
                    case 1202: {
                      global::FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.object_tracking_type.Types.constraints_type.Builder subBuilder = global::FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.object_tracking_type.Types.constraints_type.CreateBuilder();
                      if (result.hasConstraints) {
                        subBuilder.MergeFrom(Constraints);
                      }
                      input.ReadMessage(subBuilder, extensionRegistry);
                      Constraints = subBuilder.BuildPartial();
                      break;
                    }
                    case 1285: {
                      result.hasMinimumSize = input.ReadFloat(ref result.minimumSize_);
                      break;
                    }
                    // Enum values are varints. ReadEnum returns false for a number that is not a
                    // declared preview_enum member and hands it back through `unknown`, which this
                    // case does not store. In that case hasPreview keeps its previous value.
                    case 1360: {
                      object unknown;
                      if(input.ReadEnum(ref result.preview_, out unknown)) {
                        result.hasPreview = true;
                      }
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
              /// The getter reads through `result` without copying. Only the setter goes through
              /// SetEnabled and PrepareBuilder.
              /// </summary>
              public bool Enabled {
                get { return result.Enabled; }
                set { SetEnabled(value); }
              }
              /// <summary>
              /// Each setter follows the same pattern: PrepareBuilder to get a private result, set
              /// the presence flag, store the value, and return the builder so calls can be
              /// chained.
              /// </summary>
              public Builder SetEnabled(bool value) {
                PrepareBuilder();
                result.hasEnabled = true;
                result.enabled_ = value;
                return this;
              }
              /// <summary>
              /// Clearing resets both the flag and the stored value, so the field is omitted from
              /// later merges and serialization.
              /// </summary>
              public Builder ClearEnabled() {
                PrepareBuilder();
                result.hasEnabled = false;
                result.enabled_ = false;
                return this;
              }
              
              public bool HasColor {
                get { return result.hasColor; }
              }
              public global::FrameWork.Data.Switcher.input_settings.Types.color_type Color {
                get { return result.Color; }
                set { SetColor(value); }
              }
              /// <summary>
              /// A null message is rejected before PrepareBuilder runs, so a failed call leaves the
              /// builder unchanged.
              /// </summary>
              public Builder SetColor(global::FrameWork.Data.Switcher.input_settings.Types.color_type value) {
                pb::ThrowHelper.ThrowIfNull(value, "value");
                PrepareBuilder();
                result.hasColor = true;
                result.color_ = value;
                return this;
              }
              /// <summary>
              /// Stores the message built from `builderForValue` at the time of the call rather
              /// than the builder itself.
              /// </summary>
              public Builder SetColor(global::FrameWork.Data.Switcher.input_settings.Types.color_type.Builder builderForValue) {
                pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                PrepareBuilder();
                result.hasColor = true;
                result.color_ = builderForValue.Build();
                return this;
              }
              /// <summary>
              /// Merges `value` into the current Color. When Color is set and is not the default
              /// instance, a builder seeded with the current Color takes the fields set in `value`,
              /// and those win. For example, if the current color sets only field A and `value`
              /// sets only field B, the result has both. Otherwise `value` is stored as is.
              /// </summary>
              public Builder MergeColor(global::FrameWork.Data.Switcher.input_settings.Types.color_type value) {
                pb::ThrowHelper.ThrowIfNull(value, "value");
                PrepareBuilder();
                // The default-instance check avoids building a copy when merging into an empty
                // placeholder would give the same fields as `value`.
                if (result.hasColor &&
                    result.color_ != global::FrameWork.Data.Switcher.input_settings.Types.color_type.DefaultInstance) {
                  result.color_ = global::FrameWork.Data.Switcher.input_settings.Types.color_type.CreateBuilder(result.color_).MergeFrom(value).BuildPartial();
                } else {
                  result.color_ = value;
                }
                result.hasColor = true;
                return this;
              }
              /// <summary>
              /// Stores null rather than a default instance. The flag set to false records that
              /// Color is absent.
              /// </summary>
              public Builder ClearColor() {
                PrepareBuilder();
                result.hasColor = false;
                result.color_ = null;
                return this;
              }
              
              public bool HasLimit {
                get { return result.hasLimit; }
              }
              public global::FrameWork.Data.Switcher.input_settings.Types.limit_type Limit {
                get { return result.Limit; }
                set { SetLimit(value); }
              }
              public Builder SetLimit(global::FrameWork.Data.Switcher.input_settings.Types.limit_type value) {
                pb::ThrowHelper.ThrowIfNull(value, "value");
                PrepareBuilder();
                result.hasLimit = true;
                result.limit_ = value;
                return this;
              }
              public Builder SetLimit(global::FrameWork.Data.Switcher.input_settings.Types.limit_type.Builder builderForValue) {
                pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                PrepareBuilder();
                result.hasLimit = true;
                result.limit_ = builderForValue.Build();
                return this;
              }
              /// <summary>
              /// Same merge rule as MergeColor, applied to Limit.
              /// </summary>
              public Builder MergeLimit(global::FrameWork.Data.Switcher.input_settings.Types.limit_type value) {
                pb::ThrowHelper.ThrowIfNull(value, "value");
                PrepareBuilder();
                if (result.hasLimit &&
                    result.limit_ != global::FrameWork.Data.Switcher.input_settings.Types.limit_type.DefaultInstance) {
                  result.limit_ = global::FrameWork.Data.Switcher.input_settings.Types.limit_type.CreateBuilder(result.limit_).MergeFrom(value).BuildPartial();
                } else {
                  result.limit_ = value;
                }
                result.hasLimit = true;
                return this;
              }
              public Builder ClearLimit() {
                PrepareBuilder();
                result.hasLimit = false;
                result.limit_ = null;
                return this;
              }
              
              public bool HasToleranceC {
                get { return result.hasToleranceC; }
              }
              public float ToleranceC {
                get { return result.ToleranceC; }
                set { SetToleranceC(value); }
              }
              public Builder SetToleranceC(float value) {
                PrepareBuilder();
                result.hasToleranceC = true;
                result.toleranceC_ = value;
                return this;
              }
              /// <summary>
              /// Clearing restores 0.7 as the stored value, not 0, while marking the field absent.
              /// </summary>
              public Builder ClearToleranceC() {
                PrepareBuilder();
                result.hasToleranceC = false;
                result.toleranceC_ = 0.7F;
                return this;
              }
              
              public bool HasSmoothness {
                get { return result.hasSmoothness; }
              }
              public float Smoothness {
                get { return result.Smoothness; }
                set { SetSmoothness(value); }
              }
              public Builder SetSmoothness(float value) {
                PrepareBuilder();
                result.hasSmoothness = true;
                result.smoothness_ = value;
                return this;
              }
              /// <summary>
              /// Clearing restores 0.3 as the stored value while marking the field absent.
              /// </summary>
              public Builder ClearSmoothness() {
                PrepareBuilder();
                result.hasSmoothness = false;
                result.smoothness_ = 0.3F;
                return this;
              }
              
              public bool HasConstraints {
                get { return result.hasConstraints; }
              }
              public global::FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.object_tracking_type.Types.constraints_type Constraints {
                get { return result.Constraints; }
                set { SetConstraints(value); }
              }
              public Builder SetConstraints(global::FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.object_tracking_type.Types.constraints_type value) {
                pb::ThrowHelper.ThrowIfNull(value, "value");
                PrepareBuilder();
                result.hasConstraints = true;
                result.constraints_ = value;
                return this;
              }
              public Builder SetConstraints(global::FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.object_tracking_type.Types.constraints_type.Builder builderForValue) {
                pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                PrepareBuilder();
                result.hasConstraints = true;
                result.constraints_ = builderForValue.Build();
                return this;
              }
              /// <summary>
              /// Same merge rule as MergeColor. A set, non-default Constraints keeps its fields,
              /// and the fields set in `value` override them one by one.
              /// </summary>
              public Builder MergeConstraints(global::FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.object_tracking_type.Types.constraints_type value) {
                pb::ThrowHelper.ThrowIfNull(value, "value");
                PrepareBuilder();
                if (result.hasConstraints &&
                    result.constraints_ != global::FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.object_tracking_type.Types.constraints_type.DefaultInstance) {
                  result.constraints_ = global::FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.object_tracking_type.Types.constraints_type.CreateBuilder(result.constraints_).MergeFrom(value).BuildPartial();
                } else {
                  result.constraints_ = value;
                }
                result.hasConstraints = true;
                return this;
              }
              public Builder ClearConstraints() {
                PrepareBuilder();
                result.hasConstraints = false;
                result.constraints_ = null;
                return this;
              }
              
              public bool HasMinimumSize {
                get { return result.hasMinimumSize; }
              }
              public float MinimumSize {
                get { return result.MinimumSize; }
                set { SetMinimumSize(value); }
              }
              public Builder SetMinimumSize(float value) {
                PrepareBuilder();
                result.hasMinimumSize = true;
                result.minimumSize_ = value;
                return this;
              }
              /// <summary>
              /// Clearing restores 0.02 as the stored value while marking the field absent.
              /// </summary>
              public Builder ClearMinimumSize() {
                PrepareBuilder();
                result.hasMinimumSize = false;
                result.minimumSize_ = 0.02F;
                return this;
              }
              
              public bool HasPreview {
                get { return result.hasPreview; }
              }
              public global::FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.object_tracking_type.Types.preview_enum Preview {
                get { return result.Preview; }
                set { SetPreview(value); }
              }
              public Builder SetPreview(global::FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.object_tracking_type.Types.preview_enum value) {
                PrepareBuilder();
                result.hasPreview = true;
                result.preview_ = value;
                return this;
              }
              /// <summary>
              /// Clearing sets Preview back to preview_none as well as dropping the presence flag.
              /// </summary>
              public Builder ClearPreview() {
                PrepareBuilder();
                result.hasPreview = false;
                result.preview_ = global::FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.object_tracking_type.Types.preview_enum.preview_none;
                return this;
              }
            }
            public static partial class Types {
              public sealed partial class constraints_type : global::Google.ProtocolBuffers.GeneratedMessageLite<constraints_type, constraints_type.Builder> {
                /// <summary>
                /// Shared empty message, returned by DefaultInstance and used by new builders as
                /// their starting point. Every presence flag is false and each field holds its
                /// declared initial value.
                /// </summary>
                private static readonly constraints_type defaultInstance = new constraints_type().MakeReadOnly();
                /// <summary>
                /// Field names in ordinal sort order, as BinarySearch in MergeFrom requires. Adding
                /// a field means inserting its name in sorted position.
                /// </summary>
                private static readonly string[] _constraintsTypeFieldNames = new string[] { "aspect_ratio", "size", "track_aspect", "track_rotation", "track_size" };
                /// <summary>
                /// Parallel to the name table: entry i is the wire tag of name i. For example
                /// "size" maps to 829 = 103 &lt;&lt; 3 | 5, a float, and "track_rotation" maps to
                /// 800 = 100 &lt;&lt; 3 | 0, a varint.
                /// </summary>
                private static readonly uint[] _constraintsTypeFieldTags = new uint[] { 837, 829, 816, 800, 808 };
                /// <summary>
                /// Each field pairs a number, used in tags and WriteTo, with a presence flag and a
                /// backing value. The value initializers are what the getters return while the flag
                /// is false.
                /// </summary>
                public const int TrackRotationFieldNumber = 100;
                private bool hasTrackRotation;
                /// <summary>
                /// TrackRotation and TrackSize read as true when unset, and TrackAspect reads as
                /// false.
                /// </summary>
                private bool trackRotation_ = true;
                public const int TrackSizeFieldNumber = 101;
                private bool hasTrackSize;
                private bool trackSize_ = true;
                public const int TrackAspectFieldNumber = 102;
                private bool hasTrackAspect;
                private bool trackAspect_ = false;
                public const int SizeFieldNumber = 103;
                private bool hasSize;
                /// <summary>
                /// Size reads as 1 and AspectRatio as 1.7778 while their flags are false.
                /// </summary>
                private float size_ = 1F;
                public const int AspectRatioFieldNumber = 104;
                private bool hasAspectRatio;
                private float aspectRatio_ = 1.7778F;
                /// <summary>
                /// The constructor is private: instances come only from DefaultInstance and from
                /// builders.
                /// </summary>
                private constraints_type() { }
                
                /// <summary>
                /// -1 marks the size as not yet computed. Once computed it is reused, which relies
                /// on the message not changing after it is handed out by a builder.
                /// </summary>
                private int memoizedSerializedSize = -1;
                
                public static constraints_type DefaultInstance {
                  get { return defaultInstance; }
                }
                
                public override constraints_type DefaultInstanceForType {
                  get { return DefaultInstance; }
                }
                
                protected override constraints_type ThisMessage {
                  get { return this; }
                }
                
                public bool HasTrackRotation {
                  get { return hasTrackRotation; }
                }
                public bool TrackRotation {
                  get { return trackRotation_; }
                }
                
                public bool HasTrackSize {
                  get { return hasTrackSize; }
                }
                public bool TrackSize {
                  get { return trackSize_; }
                }
                
                public bool HasTrackAspect {
                  get { return hasTrackAspect; }
                }
                public bool TrackAspect {
                  get { return trackAspect_; }
                }
                
                public bool HasSize {
                  get { return hasSize; }
                }
                public float Size {
                  get { return size_; }
                }
                
                public bool HasAspectRatio {
                  get { return hasAspectRatio; }
                }
                public float AspectRatio {
                  get { return aspectRatio_; }
                }
                
                /// <summary>
                /// With no required fields, every instance counts as initialized, so the parse
                /// methods never fail on missing fields.
                /// </summary>
                public override bool IsInitialized {
                  get {
                    return true;
                  }
                }
                
                /// <summary>
                /// Writes only the fields whose flag is set, in field-number order 100 to 104. The
                /// name passed with each field comes from the sorted table by index, for example
                /// index 3 is "track_rotation".
                /// </summary>
                public override void WriteTo(pb::ICodedOutputStream output) {
                  // Reading SerializedSize first fills the memoized size before any bytes are
                  // written.
                  int size = SerializedSize;
                  string[] field_names = _constraintsTypeFieldNames;
                  if (hasTrackRotation) {
                    output.WriteBool(100, field_names[3], TrackRotation);
                  }
                  if (hasTrackSize) {
                    output.WriteBool(101, field_names[4], TrackSize);
                  }
                  if (hasTrackAspect) {
                    output.WriteBool(102, field_names[2], TrackAspect);
                  }
                  if (hasSize) {
                    output.WriteFloat(103, field_names[1], Size);
                  }
                  if (hasAspectRatio) {
                    output.WriteFloat(104, field_names[0], AspectRatio);
                  }
                }
                
                /// <summary>
                /// Adds the encoded size of each set field and caches the total. For example, a
                /// bool field with tag 800 takes 2 tag bytes plus 1 value byte, which is 3, and a
                /// float field with tag 829 takes 2 plus 4, which is 6. With all five fields set
                /// the total is 3 × 3 + 2 × 6 = 21.
                /// </summary>
                public override int SerializedSize {
                  get {
                    int size = memoizedSerializedSize;
                    // Returns the cached value on every call after the first.
                    if (size != -1) return size;
                    
                    size = 0;
                    if (hasTrackRotation) {
                      size += pb::CodedOutputStream.ComputeBoolSize(100, TrackRotation);
                    }
                    if (hasTrackSize) {
                      size += pb::CodedOutputStream.ComputeBoolSize(101, TrackSize);
                    }
                    if (hasTrackAspect) {
                      size += pb::CodedOutputStream.ComputeBoolSize(102, TrackAspect);
                    }
                    if (hasSize) {
                      size += pb::CodedOutputStream.ComputeFloatSize(103, Size);
                    }
                    if (hasAspectRatio) {
                      size += pb::CodedOutputStream.ComputeFloatSize(104, AspectRatio);
                    }
                    memoizedSerializedSize = size;
                    return size;
                  }
                }
                
                /// <summary>
                /// Starts from the type's hash and XORs in the hash of each set field only. This
                /// keeps it consistent with Equals, which ignores unset fields.
                /// </summary>
                public override int GetHashCode() {
                  int hash = GetType().GetHashCode();
                  if (hasTrackRotation) hash ^= trackRotation_.GetHashCode();
                  if (hasTrackSize) hash ^= trackSize_.GetHashCode();
                  if (hasTrackAspect) hash ^= trackAspect_.GetHashCode();
                  if (hasSize) hash ^= size_.GetHashCode();
                  if (hasAspectRatio) hash ^= aspectRatio_.GetHashCode();
                  return hash;
                }
                
                /// <summary>
                /// Two messages are equal when they have the same presence flags and equal values
                /// for every field that is set. Stored values behind a false flag are not compared.
                /// Single.Equals treats two NaN values as equal, unlike the == operator.
                /// </summary>
                public override bool Equals(object obj) {
                  constraints_type other = obj as constraints_type;
                  if (other == null) return false;
                  // The first check catches one side having the field and the other not. The
                  // second compares values only when both have it.
                  if (hasTrackRotation != other.hasTrackRotation || (hasTrackRotation && !trackRotation_.Equals(other.trackRotation_))) return false;
                  if (hasTrackSize != other.hasTrackSize || (hasTrackSize && !trackSize_.Equals(other.trackSize_))) return false;
                  if (hasTrackAspect != other.hasTrackAspect || (hasTrackAspect && !trackAspect_.Equals(other.trackAspect_))) return false;
                  if (hasSize != other.hasSize || (hasSize && !size_.Equals(other.size_))) return false;
                  if (hasAspectRatio != other.hasAspectRatio || (hasAspectRatio && !aspectRatio_.Equals(other.aspectRatio_))) return false;
                  return true;
                }
                
                /// <summary>
                /// Hands each field's name, presence flag and value to PrintField in field-number
                /// order, using the same names as the parse table.
                /// </summary>
                public override void PrintTo(global::System.IO.TextWriter writer) {
                  PrintField("track_rotation", hasTrackRotation, trackRotation_, writer);
                  PrintField("track_size", hasTrackSize, trackSize_, writer);
                  PrintField("track_aspect", hasTrackAspect, trackAspect_, writer);
                  PrintField("size", hasSize, size_, writer);
                  PrintField("aspect_ratio", hasAspectRatio, aspectRatio_, writer);
                }
                
                /// <summary>
                /// Every parse overload creates an empty builder, merges the input into it and
                /// finishes with BuildParsed. The overloads differ only in the input source and
                /// whether an extension registry is supplied.
                /// </summary>
                public static constraints_type ParseFrom(pb::ByteString data) {
                  return ((Builder) CreateBuilder()).MergeFrom(data).BuildParsed();
                }
                public static constraints_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
                  return ((Builder) CreateBuilder()).MergeFrom(data, extensionRegistry).BuildParsed();
                }
                public static constraints_type ParseFrom(byte[] data) {
                  return ((Builder) CreateBuilder()).MergeFrom(data).BuildParsed();
                }
                public static constraints_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
                  return ((Builder) CreateBuilder()).MergeFrom(data, extensionRegistry).BuildParsed();
                }
                public static constraints_type ParseFrom(global::System.IO.Stream input) {
                  return ((Builder) CreateBuilder()).MergeFrom(input).BuildParsed();
                }
                public static constraints_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
                  return ((Builder) CreateBuilder()).MergeFrom(input, extensionRegistry).BuildParsed();
                }
                /// <summary>
                /// The delimited variants read a varint length prefix first and then only that many
                /// bytes, so several messages can be read one after another from one stream.
                /// </summary>
                public static constraints_type ParseDelimitedFrom(global::System.IO.Stream input) {
                  return ((Builder) CreateBuilder()).MergeDelimitedFrom(input).BuildParsed();
                }
                public static constraints_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
                  return ((Builder) CreateBuilder()).MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
                }
                public static constraints_type ParseFrom(pb::ICodedInputStream input) {
                  return ((Builder) CreateBuilder()).MergeFrom(input).BuildParsed();
                }
                public static constraints_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
                  return ((Builder) CreateBuilder()).MergeFrom(input, extensionRegistry).BuildParsed();
                }
                /// <summary>
                /// Returns the same instance, because this message holds only scalar fields and has
                /// nothing nested to freeze.
                /// </summary>
                private constraints_type MakeReadOnly() {
                  return this;
                }
                
                public static Builder CreateBuilder() { return new Builder(); }
                /// <summary>
                /// ToBuilder and CreateBuilder(prototype) share this instance with the new builder,
                /// and a copy is made only when the builder is first changed.
                /// </summary>
                public override Builder ToBuilder() { return CreateBuilder(this); }
                public override Builder CreateBuilderForType() { return new Builder(); }
                public static Builder CreateBuilder(constraints_type prototype) {
                  return new Builder(prototype);
                }
                
                /// <summary>
                /// Reading SwitcherInputSettings.Descriptor forces that class's static
                /// initialization to run before this type is first used. The comparison result
                /// itself is discarded.
                /// </summary>
                static constraints_type() {
                  object.ReferenceEquals(global::FrameWork.Data.Switcher.SwitcherInputSettings.Descriptor, null);
                }
                
                public sealed partial class Builder : Google.ProtocolBuffers.GeneratedBuilderLite<constraints_type, Builder> {
                  /// <summary>
                  /// True while `result` may be shared (the default instance, a prototype or an
                  /// already built message). It must be cleared, with a private copy made, before
                  /// any field is written.
                  /// </summary>
                  private bool resultIsReadOnly;
                  private constraints_type result;
                  
                  /// <summary>
                  /// A new builder points at the default instance and allocates nothing until its
                  /// first change.
                  /// </summary>
                  public Builder() {
                    result = DefaultInstance;
                    resultIsReadOnly = true;
                  }
                  /// <summary>
                  /// Shares the prototype rather than copying it, so building from an unchanged
                  /// prototype costs no copy.
                  /// </summary>
                  internal Builder(constraints_type cloneFrom) {
                    result = cloneFrom;
                    resultIsReadOnly = true;
                  }
                  
                  /// <summary>
                  /// Copy-on-write step used by every mutator. When the result is shared, it
                  /// allocates a fresh message, marks it mutable, and merges the old fields into
                  /// it. The flag must be cleared before MergeFrom runs, because MergeFrom calls
                  /// PrepareBuilder again and would otherwise recurse.
                  /// </summary>
                  private constraints_type PrepareBuilder() {
                    if (resultIsReadOnly) {
                      constraints_type original = result;
                      result = new constraints_type();
                      resultIsReadOnly = false;
                      MergeFrom(original);
                    }
                    return result;
                  }
                  
                  public override bool IsInitialized {
                    get { return result.IsInitialized; }
                  }
                  
                  protected override Builder ThisBuilder {
                    get { return this; }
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
