/*
 * Defines immutable Protocol Buffers Lite message types for an input's hot spot (an enabled flag,
 * two coordinates and a size) and for an image transform (a rotation, an aspect-ratio override
 * flag and an aspect ratio), plus the transform-merging part of an enclosing input message's
 * builder. Every field has a private has-flag next to its value, and only flagged fields are
 * serialized, hashed, compared and merged. Messages are never changed after building: each Builder
 * points at a shared read-only result and copies it on the first setter call, then hands it back
 * from BuildPartial. Serialization writes fields through ICodedOutputStream with a memoized size,
 * and every ParseFrom overload runs a fresh Builder's MergeFrom and then BuildParsed.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace FrameWork.Data.Switcher {
  #region Messages
  public sealed partial class input_settings : pb::GeneratedMessageLite<input_settings, input_settings.Builder> {
    public static partial class Types {
      public sealed partial class physical_input_type : pb::GeneratedMessageLite<physical_input_type, physical_input_type.Builder> {
        public sealed partial class Builder : pb::GeneratedBuilderLite<physical_input_type, Builder> {
          /// <summary>
          /// Merges value into the transform the result already holds instead of replacing it, so
          /// fields set only in the old transform survive; value must not be null, and ThrowIfNull
          /// rejects null before the builder copies its result.
          /// </summary>
          public Builder MergeTransform(global::FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.image_transform_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            // A merge is needed only when a non-default transform is present; otherwise the
            // incoming message is stored as is, with no copy.
            if (result.hasTransform && result.transform_ != global::FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.image_transform_type.DefaultInstance) {
              // Example: the old transform has rotation set and value has only aspect_ratio set;
              // the builder copies the old one, overwrites what value sets, and the result has
              // both rotation and aspect_ratio.
              result.transform_ = global::FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.image_transform_type.CreateBuilder(result.transform_).MergeFrom(value).BuildPartial();
            } else {
              result.transform_ = value;
            }
            // The flag is set on both paths, so even merging a default transform marks the field
            // as present.
            result.hasTransform = true;
            return this;
          }
          public Builder ClearTransform() {
            PrepareBuilder();
            result.hasTransform = false;
            // Clearing drops the reference as well as the flag, so a later MergeTransform finds no
            // present transform and stores its argument directly.
            result.transform_ = null;
            return this;
          }
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static partial class Types {
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          public sealed class hot_spot_type : pb::GeneratedMessageLite<hot_spot_type, hot_spot_type.Builder> {
            /// <summary>
            /// Shared empty instance: Builder() and Clear() point at it, and MergeFrom returns
            /// early when handed it.
            /// </summary>
            private static readonly hot_spot_type defaultInstance = new hot_spot_type().MakeReadOnly();
            /// <summary>
            /// Sorted in ordinal order so MergeFrom can binary-search a field name; the entry at
            /// each index pairs with the tag at the same index in the array below.
            /// </summary>
            private static readonly string[] _hotSpotTypeFieldNames = new string[] { "enabled", "size", "x", "y" };
            /// <summary>
            /// Wire tags are the field number shifted left three bits plus the wire type: enabled
            /// is 100*8+0=800 (varint), size is 110*8+5=885 (32-bit), x is 808+5=813 and y is
            /// 816+5=821.
            /// </summary>
            private static readonly uint[] _hotSpotTypeFieldTags = new uint[] { 800, 885, 813, 821 };

            static hot_spot_type() {
              // Reading the descriptor runs that type's static initialization before this message
              // is first used; the comparison result is discarded.
              object.ReferenceEquals(global::FrameWork.Data.Switcher.SwitcherInputSettings.Descriptor, null);
            }
            
            public const int EnabledFieldNumber = 100;
            private bool hasEnabled;
            private bool enabled_;
            public const int XFieldNumber = 101;
            private bool hasX;
            private float x_;
            public const int YFieldNumber = 102;
            private bool hasY;
            private float y_;
            public const int SizeFieldNumber = 110;
            private bool hasSize;
            /// <summary>
            /// Size reads 0.03 when never set, but hasSize stays false, so the value is not
            /// written, hashed or compared until it is set explicitly.
            /// </summary>
            private float size_ = 0.03F;
            
            /// <summary>
            /// Minus one means the size has not been computed yet; SerializedSize fills it on first
            /// read and returns the cached value from then on.
            /// </summary>
            private int memoizedSerializedSize = -1;
            private hot_spot_type() {}
            
            public static hot_spot_type DefaultInstance {
              get { return defaultInstance; }
            }
            
            public override hot_spot_type DefaultInstanceForType {
              get { return DefaultInstance; }
            }
            
            protected override hot_spot_type ThisMessage {
              get { return this; }
            }

            public bool HasEnabled {
              get { return hasEnabled; }
            }
            public bool Enabled {
              get { return enabled_; }
            }

            public bool HasX {
              get { return hasX; }
            }
            public float X {
              get { return x_; }
            }

            public bool HasY {
              get { return hasY; }
            }
            public float Y {
              get { return y_; }
            }

            public bool HasSize {
              get { return hasSize; }
            }
            public float Size {
              get { return size_; }
            }
            
            /// <summary>
            /// No field is required, so a message with any combination of fields set counts as
            /// complete.
            /// </summary>
            public override bool IsInitialized {
              get {
                return true;
              }
            }
            
            /// <summary>
            /// Fields go out in field-number order (100, 101, 102, 110), while the name array is
            /// indexed alphabetically, so enabled uses name 0 and size uses name 1.
            /// </summary>
            public override void WriteTo(pb::ICodedOutputStream output) {
              int size = SerializedSize;
              string[] field_names = _hotSpotTypeFieldNames;
              if (hasEnabled) {
                output.WriteBool(100, field_names[0], Enabled);
              }
              if (hasX) {
                output.WriteFloat(XFieldNumber, field_names[2], X);
              }
              if (hasY) {
                output.WriteFloat(YFieldNumber, field_names[3], Y);
              }
              if (hasSize) {
                output.WriteFloat(110, field_names[1], Size);
              }
            }
            
            /// <summary>
            /// Each tag above 127 takes two varint bytes, so enabled costs 2+1=3 bytes and each
            /// float costs 2+4=6; with all four fields set the total is 3+6+6+6=21.
            /// </summary>
            public override int SerializedSize {
              get {
                int size = memoizedSerializedSize;
                if (size != -1) return size;

                size = 0;
                if (hasEnabled) {
                  size += pb::CodedOutputStream.ComputeBoolSize(100, Enabled);
                }
                if (hasX) {
                  size += pb::CodedOutputStream.ComputeFloatSize(XFieldNumber, X);
                }
                if (hasY) {
                  size += pb::CodedOutputStream.ComputeFloatSize(YFieldNumber, Y);
                }
                if (hasSize) {
                  size += pb::CodedOutputStream.ComputeFloatSize(110, Size);
                }
                memoizedSerializedSize = size;
                return size;
              }
            }
            /// <summary>
            /// Starts from the type's hash and XORs in only present fields, so two messages that
            /// Equals treats as equal also hash the same.
            /// </summary>
            public override int GetHashCode() {
              int hash = GetType().GetHashCode();
              if (hasEnabled) hash ^= enabled_.GetHashCode();
              if (hasX) hash ^= x_.GetHashCode();
              if (hasY) hash ^= y_.GetHashCode();
              if (hasSize) hash ^= size_.GetHashCode();
              return hash;
            }
            
            /// <summary>
            /// Presence must match as well as value: a message with X explicitly set to 0 is not
            /// equal to one where X was never set, even though both report X as 0.
            /// </summary>
            public override bool Equals(object obj) {
              hot_spot_type other = obj as hot_spot_type;
              if (other == null) return false;
              if (hasEnabled != other.hasEnabled || (hasEnabled && !enabled_.Equals(other.enabled_))) return false;
              if (hasX != other.hasX || (hasX && !x_.Equals(other.x_))) return false;
              if (hasY != other.hasY || (hasY && !y_.Equals(other.y_))) return false;
              if (hasSize != other.hasSize || (hasSize && !size_.Equals(other.size_))) return false;
              return true;
            }
            
            /// <summary>
            /// Passes each field's presence flag along with its value, in field-number order.
            /// </summary>
            public override void PrintTo(global::System.IO.TextWriter writer) {
              PrintField("enabled", hasEnabled, enabled_, writer);
              PrintField("x", hasX, x_, writer);
              PrintField("y", hasY, y_, writer);
              PrintField("size", hasSize, size_, writer);
            }

            /// <summary>
            /// Each overload feeds the input into a new Builder and returns its BuildParsed result,
            /// so the merge rules of Builder.MergeFrom apply to the parse.
            /// </summary>
            public static hot_spot_type ParseFrom(pb::ByteString data) {
              return CreateBuilder().MergeFrom(data).BuildParsed();
            }
            public static hot_spot_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
              return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
            }
            public static hot_spot_type ParseFrom(byte[] data) {
              return CreateBuilder().MergeFrom(data).BuildParsed();
            }
            public static hot_spot_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
              return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
            }
            public static hot_spot_type ParseFrom(global::System.IO.Stream input) {
              return CreateBuilder().MergeFrom(input).BuildParsed();
            }
            public static hot_spot_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
              return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
            }
            /// <summary>
            /// Expects a varint length prefix before the message bytes, so several messages can be
            /// read one after another from the same stream.
            /// </summary>
            public static hot_spot_type ParseDelimitedFrom(global::System.IO.Stream input) {
              return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
            }
            public static hot_spot_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
              return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
            }
            public static hot_spot_type ParseFrom(pb::ICodedInputStream input) {
              return CreateBuilder().MergeFrom(input).BuildParsed();
            }
            public static hot_spot_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
              return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
            }
            
            private hot_spot_type MakeReadOnly() {
              return this;
            }
            
            /// <summary>
            /// ToBuilder and CreateBuilder(prototype) share the existing message instead of copying
            /// it; the copy happens only when the builder is first changed.
            /// </summary>
            public static Builder CreateBuilder() {return new Builder();}
            public override Builder ToBuilder() {return CreateBuilder(this);}
            public override Builder CreateBuilderForType() {return new Builder();}
            public static Builder CreateBuilder(hot_spot_type prototype) {
              return new Builder(prototype);
            }
            
            /// <summary>Container for variables used to build the message.</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public sealed class Builder : pb::GeneratedBuilderLite<hot_spot_type, Builder> {
              /// <summary>
              /// True while result may be shared with other code (the default instance, a prototype
              /// or a message already returned by BuildPartial) and so must not be written to.
              /// </summary>
              private bool resultIsReadOnly;
              private hot_spot_type result;

              protected override Builder ThisBuilder {
                get { return this; }
              }

              /// <summary>Construct the builder. </summary>
              public Builder() {
                // Starts from the shared default without allocating; PrepareBuilder makes the
                // private copy on the first change.
                result = DefaultInstance;
                resultIsReadOnly = true;
              }

              /// <summary>
              /// Shares cloneFrom read-only, so changes made through this builder never reach the
              /// message it came from.
              /// </summary>
              internal Builder(hot_spot_type cloneFrom) {
                result = cloneFrom;
                resultIsReadOnly = true;
              }

              /// <summary>
              /// Copy-on-write step called by every mutator: it swaps in a fresh message and copies
              /// the old fields into it, then returns the writable result.
              /// </summary>
              private hot_spot_type PrepareBuilder() {
                if (resultIsReadOnly) {
                  hot_spot_type original = result;
                  result = new hot_spot_type();
                  // The flag is cleared before merging, because MergeFrom calls PrepareBuilder
                  // again and would otherwise start another copy.
                  resultIsReadOnly = false;
                  // When original is the default instance, MergeFrom returns early and the new
                  // message stays empty, which matches the default.
                  MergeFrom(original);
                }
                return result;
              }

              public override bool IsInitialized { 
                get { return result.IsInitialized; }
              }
              
              protected override hot_spot_type MessageBeingBuilt {
                get { return PrepareBuilder(); }
              }

              /// <summary>
              /// Dropping back to the shared default discards every field at once, and the next
              /// setter allocates a new message.
              /// </summary>
              public override Builder Clear() {
                result = DefaultInstance;
                resultIsReadOnly = true;
                return this;
              }

              /// <summary>
              /// A read-only result can be shared by both builders; a writable one is merged into a
              /// new builder so the two do not change each other's messages.
              /// </summary>
              public override Builder Clone() {
                if (resultIsReadOnly) {
                  return new Builder(result);
                } else {
                  return new Builder().MergeFrom(result);
                }
              }

              public override hot_spot_type DefaultInstanceForType {
                get { return global::FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.hot_spot_type.DefaultInstance; }
              }

              /// <summary>
              /// Marks the result read-only before returning it, so any later setter on this
              /// builder copies first and the returned message stays fixed.
              /// </summary>
              public override hot_spot_type BuildPartial() {
                if (resultIsReadOnly) {
                  return result;
                }
                resultIsReadOnly = true;
                return result.MakeReadOnly();
              }
              
              /// <summary>
              /// Messages of another type go to the base class merge instead of the field-by-field
              /// copy below.
              /// </summary>
              public override Builder MergeFrom(pb::IMessageLite other) {
                if (other is hot_spot_type) {
                  return MergeFrom((hot_spot_type) other);
                } else {
                  base.MergeFrom(other);
                  return this;
                }
              }

              /// <summary>
              /// Copies only the fields present in other, so fields unset there keep their current
              /// values here.
              /// </summary>
              public override Builder MergeFrom(hot_spot_type other) {
                // Merging the default instance adds nothing, so it returns before PrepareBuilder
                // and does not allocate a copy.
                if (other == global::FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.hot_spot_type.DefaultInstance) return this;
                PrepareBuilder();
                if (other.HasEnabled) {
                  Enabled = other.Enabled;
                }
                if (other.HasX) {
                  X = other.X;
                }
                if (other.HasY) {
                  Y = other.Y;
                }
                if (other.HasSize) {
                  Size = other.Size;
                }
                return this;
              }
              
              public override Builder MergeFrom(pb::ICodedInputStream input) {
                return MergeFrom(input, pb::ExtensionRegistry.Empty);
              }
              
              /// <summary>
              /// Reads tags until ReadTag reports no more input, writing each known field directly
              /// into the private result that PrepareBuilder set up.
              /// </summary>
              public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
                PrepareBuilder();
                uint tag;
                string field_name;
                while (input.ReadTag(out tag, out field_name)) {
                  // A zero tag with a name means the input supplied the field by name rather than
                  // by number, so the name is turned back into its tag.
                  if(tag == 0 && field_name != null) {
                    // Example: the name "x" is found at index 2, giving tag 813, which then takes
                    // the x branch of the switch.
                    int field_ordinal = global::System.Array.BinarySearch(_hotSpotTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
                    if(field_ordinal >= 0)
                      tag = _hotSpotTypeFieldTags[field_ordinal];
                    else {
                      // Unknown names go to ParseUnknownField, and the loop skips the switch for
                      // them.
                      ParseUnknownField(input, extensionRegistry, tag, field_name);
                      continue;
                    }
                  }
                  switch (tag) {
                    // A zero tag with no name is not a valid field and throws
                    // InvalidProtocolBufferException.
                    case 0: {
                      throw pb::InvalidProtocolBufferException.InvalidTag();
                    }
                    default: {
                      // An end-group tag ends this message when it is embedded as a group, so the
                      // builder returns without reading further.
                      if (pb::WireFormat.IsEndGroupTag(tag)) {
                        return this;
                      }
                      // Other unrecognized tags go to ParseUnknownField and parsing continues with
                      // the next tag.
                      ParseUnknownField(input, extensionRegistry, tag, field_name);
                      break;
                    }
                    case 800: {
                      // The reader writes into the field by reference and returns whether a value
                      // was read, which becomes the presence flag.
                      result.hasEnabled = input.ReadBool(ref result.enabled_);
                      break;
                    }
                    case 813: {
                      result.hasX = input.ReadFloat(ref result.x_);
                      break;
                    }
                    case 821: {
                      result.hasY = input.ReadFloat(ref result.y_);
                      break;
                    }
                    case 885: {
                      // A parsed size replaces the 0.03 default and marks the field present.
                      result.hasSize = input.ReadFloat(ref result.size_);
                      break;
                    }
                  }
                }
                
                return this;
              }

              public bool HasEnabled {
                get { return result.hasEnabled; }
              }
              public bool Enabled {
                get { return result.Enabled; }
                set { SetEnabled(value); }
              }
              /// <summary>
              /// Each setter copies a shared result first and then sets both the value and its
              /// presence flag.
              /// </summary>
              public Builder SetEnabled(bool value) {
                PrepareBuilder();
                result.hasEnabled = true;
                result.enabled_ = value;
                return this;
              }
              /// <summary>
              /// Resets the value to false along with the flag, so a cleared field reads the same
              /// as one never set.
              /// </summary>
              public Builder ClearEnabled() {
                PrepareBuilder();
                result.hasEnabled = false;
                result.enabled_ = false;
                return this;
              }

              public bool HasX {
                get { return result.hasX; }
              }
              public float X {
                get { return result.X; }
                set { SetX(value); }
              }
              public Builder SetX(float value) {
                PrepareBuilder();
                result.hasX = true;
                result.x_ = value;
                return this;
              }
              public Builder ClearX() {
                PrepareBuilder();
                result.hasX = false;
                result.x_ = 0F;
                return this;
              }

              public bool HasY {
                get { return result.hasY; }
              }
              public float Y {
                get { return result.Y; }
                set { SetY(value); }
              }
              public Builder SetY(float value) {
                PrepareBuilder();
                result.hasY = true;
                result.y_ = value;
                return this;
              }
              public Builder ClearY() {
                PrepareBuilder();
                result.hasY = false;
                result.y_ = 0F;
                return this;
              }

              public bool HasSize {
                get { return result.hasSize; }
              }
              public float Size {
                get { return result.Size; }
                set { SetSize(value); }
              }
              public Builder SetSize(float value) {
                PrepareBuilder();
                result.hasSize = true;
                result.size_ = value;
                return this;
              }
              public Builder ClearSize() {
                PrepareBuilder();
                result.hasSize = false;
                // Clearing restores the 0.03 default rather than zero, matching the value an unset
                // size reads as.
                result.size_ = 0.03F;
                return this;
              }
            }
          }

          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          public sealed partial class image_transform_type : pb::GeneratedMessageLite<image_transform_type, image_transform_type.Builder> {
            /// <summary>
            /// Shared empty transform: MergeTransform in the enclosing builder treats a transform
            /// equal to it as absent and replaces it instead of merging.
            /// </summary>
            private static readonly image_transform_type defaultInstance = new image_transform_type().MakeReadOnly();
            /// <summary>
            /// Sorted in ordinal order for name lookup; each name's tag sits at the same index
            /// below.
            /// </summary>
            private static readonly string[] _imageTransformTypeFieldNames = new string[] { "aspect_ratio", "aspect_ratio_override", "rotation" };
            /// <summary>
            /// Rotation is 100*8+0=800 (varint enum), aspect_ratio_override is 110*8+0=880 (varint
            /// bool) and aspect_ratio is 120*8+5=965 (32-bit float).
            /// </summary>
            private static readonly uint[] _imageTransformTypeFieldTags = new uint[] { 965, 880, 800 };
            
            public const int RotationFieldNumber = 100;
            private bool hasRotation;
            private global::FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.image_transform_type.Types.rotation_type rotation_;
            public const int AspectRatioOverrideFieldNumber = 110;
            private bool hasAspectRatioOverride;
            private bool aspectRatioOverride_;
            public const int AspectRatioFieldNumber = 120;
            private bool hasAspectRatio;
            /// <summary>
            /// AspectRatio reads this value until set, but the field counts as absent and is not
            /// serialized until hasAspectRatio is true.
            /// </summary>
            private float aspectRatio_ = 1.666667F;
            
            private int memoizedSerializedSize = -1;
            private image_transform_type() {}
            
            public static image_transform_type DefaultInstance {
              get { return defaultInstance; }
            }
            
            public override image_transform_type DefaultInstanceForType {
              get { return DefaultInstance; }
            }
            
            protected override image_transform_type ThisMessage {
              get { return this; }
            }

            public bool HasRotation {
              get { return hasRotation; }
            }
            public global::FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.image_transform_type.Types.rotation_type Rotation {
              get { return rotation_; }
            }

            public bool HasAspectRatioOverride {
              get { return hasAspectRatioOverride; }
            }
            public bool AspectRatioOverride {
              get { return aspectRatioOverride_; }
            }

            public bool HasAspectRatio {
              get { return hasAspectRatio; }
            }
            public float AspectRatio {
              get { return aspectRatio_; }
            }
            
            public override bool IsInitialized {
              get {
                return true;
              }
            }
            
            /// <summary>
            /// Writes in field-number order; the alphabetical name array puts rotation at index 2,
            /// aspect_ratio_override at 1 and aspect_ratio at 0.
            /// </summary>
            public override void WriteTo(pb::ICodedOutputStream output) {
              int size = SerializedSize;
              string[] field_names = _imageTransformTypeFieldNames;
              if (hasRotation) {
                // The enum goes out as its integer value, and the enum value itself is passed
                // alongside it.
                output.WriteEnum(100, field_names[2], (int) Rotation, Rotation);
              }
              if (hasAspectRatioOverride) {
                output.WriteBool(110, field_names[1], AspectRatioOverride);
              }
              if (hasAspectRatio) {
                output.WriteFloat(120, field_names[0], AspectRatio);
              }
            }
            
            /// <summary>
            /// Computed once and cached: the rotation costs its 2-byte tag plus the varint of its
            /// integer value, the flag 2+1=3 bytes and the ratio 2+4=6 bytes.
            /// </summary>
            public override int SerializedSize {
              get {
                int size = memoizedSerializedSize;
                if (size != -1) return size;

                size = 0;
                if (hasRotation) {
                  size += pb::CodedOutputStream.ComputeEnumSize(100, (int) Rotation);
                }
                if (hasAspectRatioOverride) {
                  size += pb::CodedOutputStream.ComputeBoolSize(AspectRatioOverrideFieldNumber, AspectRatioOverride);
                }
                if (hasAspectRatio) {
                  size += pb::CodedOutputStream.ComputeFloatSize(AspectRatioFieldNumber, AspectRatio);
                }
                memoizedSerializedSize = size;
                return size;
              }
            }
            /// <summary>
            /// Only present fields are XORed into the type hash, which keeps it consistent with
            /// Equals below.
            /// </summary>
            public override int GetHashCode() {
              int hash = GetType().GetHashCode();
              if (hasRotation) hash ^= rotation_.GetHashCode();
              if (hasAspectRatioOverride) hash ^= aspectRatioOverride_.GetHashCode();
              if (hasAspectRatio) hash ^= aspectRatio_.GetHashCode();
              return hash;
            }
            
            /// <summary>
            /// Fields are equal only when both presence and value match, so an explicit 1.666667
            /// ratio differs from an unset one that reads the same.
            /// </summary>
            public override bool Equals(object obj) {
              image_transform_type other = obj as image_transform_type;
              if (other == null) return false;
              if (hasRotation != other.hasRotation || (hasRotation && !rotation_.Equals(other.rotation_))) return false;
              if (hasAspectRatioOverride != other.hasAspectRatioOverride || (hasAspectRatioOverride && !aspectRatioOverride_.Equals(other.aspectRatioOverride_))) return false;
              if (hasAspectRatio != other.hasAspectRatio || (hasAspectRatio && !aspectRatio_.Equals(other.aspectRatio_))) return false;
              return true;
            }
            
            public override void PrintTo(global::System.IO.TextWriter writer) {
              PrintField("rotation", hasRotation, rotation_, writer);
              PrintField("aspect_ratio_override", hasAspectRatioOverride, aspectRatioOverride_, writer);
              PrintField("aspect_ratio", hasAspectRatio, aspectRatio_, writer);
            }

            /// <summary>
            /// Parsing goes through the builder and BuildParsed, like the hot spot overloads, so
            /// absent fields keep their defaults in the result.
            /// </summary>
            public static image_transform_type ParseFrom(pb::ByteString data) {
              return CreateBuilder().MergeFrom(data).BuildParsed();
            }
            public static image_transform_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
              return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
            }
            public static image_transform_type ParseFrom(byte[] data) {
              return CreateBuilder().MergeFrom(data).BuildParsed();
            }
            public static image_transform_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
              return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
            }
            public static image_transform_type ParseFrom(global::System.IO.Stream input) {
              return CreateBuilder().MergeFrom(input).BuildParsed();
            }
            public static image_transform_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
              return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
            }
            public static image_transform_type ParseDelimitedFrom(global::System.IO.Stream input) {
              return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
            }
            public static image_transform_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
              return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
            }
          }
        }
      }
    }
  }
  #endregion
  
}

#endregion Designer generated code
