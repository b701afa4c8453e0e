/*
 * Parses, builds and merges the physical_input_type protocol buffer message for one physical input
 * of a switcher. The message holds nested procamp, matte, cropping, object tracking and transform
 * messages, several flags and integers, and a repeated list of hot spots. Each static ParseFrom
 * and ParseDelimitedFrom entry point creates a fresh Builder, runs it through one of the MergeFrom
 * overloads and finishes with BuildParsed. The Builder keeps one message in result and a
 * resultIsReadOnly flag, and works copy-on-write: it may share a frozen message, and
 * PrepareBuilder swaps in a private copy before the first change. BuildPartial hands result out
 * and freezes it, so a later edit on the same builder copies again instead of altering the message
 * already returned.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;

namespace FrameWork.Data.Switcher {
  #region Messages
  public sealed partial class input_settings : pb::GeneratedMessageLite<input_settings, input_settings.Builder> {
    #region Nested types
    public static partial class Types {
      #region Messages
      public sealed partial class physical_input_type : pb::GeneratedMessageLite<physical_input_type, physical_input_type.Builder> {

        /// <summary>
        /// Reads the whole byte array as one message and passes the registry to the merge so that
        /// extensions it holds can be resolved.
        /// </summary>
        public static physical_input_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder)CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }

        /// <summary>
        /// Unlike ParseDelimitedFrom, this expects no length prefix in front of the message.
        /// </summary>
        public static physical_input_type ParseFrom(global::System.IO.Stream input) {
          return ((Builder)CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static physical_input_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder)CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        /// <summary>
        /// Expects the message to be preceded by its length, so several messages written one after
        /// another can be read from the same stream in turn.
        /// </summary>
        public static physical_input_type ParseDelimitedFrom(global::System.IO.Stream input) {
          return ((Builder)CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
        }
        public static physical_input_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder)CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
        }
        /// <summary>
        /// Takes an already built coded input stream and runs the builder's tag loop on it
        /// directly, with no extension registry.
        /// </summary>
        public static physical_input_type ParseFrom(pb::ICodedInputStream input) {
          return ((Builder)CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static physical_input_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder)CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        #region Lite runtime methods

        /// <summary>
        /// Freezes the repeated hot spot list in place and returns the same instance. BuildPartial
        /// calls it when the builder hands result out.
        /// </summary>
        private physical_input_type MakeReadOnly() {
          hotSpots_.MakeReadOnly();
          return this;
        }

        /// <summary>
        /// A new builder starts from the shared default instance and copies nothing until the first
        /// change.
        /// </summary>
        public static Builder CreateBuilder() { return new Builder(); }
        /// <summary>
        /// Seeds a builder with this very message. Because the builder treats it as read-only, it
        /// copies the message on the first edit, and this instance is never changed.
        /// </summary>
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder();  }
        public static Builder CreateBuilder(physical_input_type prototype) {
          return new Builder(prototype);
        }

        /// <summary>
        /// Reads SwitcherInputSettings.Descriptor and discards the comparison. The read makes that
        /// class's static initialization run before any physical_input_type member is used.
        /// </summary>
        static physical_input_type() {
          object.ReferenceEquals(global::FrameWork.Data.Switcher.SwitcherInputSettings.Descriptor, null);
        }
        #endregion

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed partial class Builder : pb::GeneratedBuilderLite<physical_input_type, Builder> {
          /// <summary>
          /// True while result may be shared with callers or be the default instance. Any mutator
          /// must then copy result before writing to it.
          /// </summary>
          private bool resultIsReadOnly;
          /// <summary>
          /// The message being filled in. After BuildPartial it is the instance handed out, and the
          /// builder keeps the reference only to copy from.
          /// </summary>
          private physical_input_type result;

          protected override Builder ThisBuilder {
            get { return this; }
          }

          /// <summary>
          /// Shares the default instance, so no message is allocated until the first mutation.
          /// </summary>
          public Builder() {
            result = physical_input_type.DefaultInstance;
            resultIsReadOnly = true;
          }
          /// <summary>
          /// Shares the given message instead of copying it. Marking it read-only makes
          /// PrepareBuilder copy it before any change, so cloneFrom itself is never altered.
          /// </summary>
          internal Builder(physical_input_type cloneFrom) {
            result = cloneFrom;
            resultIsReadOnly = true;
          }

          /// <summary>
          /// Copy-on-write step run by every mutator. When result is shared, a new empty message
          /// replaces it and the old contents are merged in. The flag is cleared before
          /// MergeFrom(original) on purpose: that merge calls PrepareBuilder again and would
          /// otherwise recurse without end.
          /// </summary>
          private physical_input_type PrepareBuilder() {
            if (resultIsReadOnly) {
              physical_input_type original = result;
              result = new physical_input_type();
              resultIsReadOnly = false;
              MergeFrom(original);
            }
            return result;
          }

          /// <summary>
          /// Reads result directly without copying, so the check costs no allocation.
          /// </summary>
          public override bool IsInitialized {
            get { return result.IsInitialized; }
          }

          /// <summary>
          /// Base builder code that needs a message to write into gets it through PrepareBuilder,
          /// so it always receives this builder's private copy.
          /// </summary>
          protected override physical_input_type MessageBeingBuilt {
            get { return PrepareBuilder(); }
          }

          /// <summary>
          /// Returns to the shared default instance instead of resetting fields one by one. The
          /// discarded message may still be held by callers, and it stays untouched.
          /// </summary>
          public override Builder Clear() {
            result = physical_input_type.DefaultInstance;
            resultIsReadOnly = true;
            return this;
          }

          /// <summary>
          /// Both builders can share a read-only result because each one copies before writing. A
          /// private result must be copied now, by merging it into a fresh builder, so that the two
          /// builders never write into one message.
          /// </summary>
          public override Builder Clone() {
            if (resultIsReadOnly) {
              return new Builder(result);
            }
            return new Builder().MergeFrom(result);
          }

          public override physical_input_type DefaultInstanceForType {
            get { return global::FrameWork.Data.Switcher.input_settings.Types.physical_input_type.DefaultInstance; }
          }

          /// <summary>
          /// A read-only result is returned unchanged, so two BuildPartial calls in a row give the
          /// same instance. Otherwise the flag is set and the hot spot list frozen, so the next
          /// mutation copies rather than changes the returned message. No required-field check
          /// happens here.
          /// </summary>
          public override physical_input_type BuildPartial() {
            if (resultIsReadOnly) {
              return result;
            }
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }

          /// <summary>
          /// Dispatches on the runtime type: a physical_input_type goes to the typed merge below,
          /// and anything else goes to the base class handling.
          /// </summary>
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is physical_input_type) {
              return MergeFrom((physical_input_type) other);
            } else {
              base.MergeFrom(other);
              return this;
            }
          }

          /// <summary>
          /// Merges field by field. Nested messages present in other are merged into the ones
          /// already held, scalar and enum fields set in other overwrite this builder's values, and
          /// hot spots are appended. Fields that other lacks leave this builder unchanged.
          /// </summary>
          public override Builder MergeFrom(physical_input_type other) {
            // The shared default instance has no fields set, so merging it would change nothing.
            // Returning early also avoids a needless copy in PrepareBuilder.
            if (other == global::FrameWork.Data.Switcher.input_settings.Types.physical_input_type.DefaultInstance) return this;
            // Called once up front because the hot spot step below writes result.hotSpots_
            // directly and bypasses the setters that would otherwise make the copy.
            PrepareBuilder();
            if (other.HasProcamp) {
              MergeProcamp(other.Procamp);
            }
            if (other.HasMatte) {
              MergeMatte(other.Matte);
            }
            if (other.HasCrop) {
              MergeCrop(other.Crop);
            }
            if (other.HasPremultipliedAlpha) {
              PremultipliedAlpha = other.PremultipliedAlpha;
            }
            if (other.HasFrameSync) {
              FrameSync = other.FrameSync;
            }
            if (other.HasFrameSyncType) {
              FrameSyncType = other.FrameSyncType;
            }
            if (other.HasActAsAlphaFor) {
              ActAsAlphaFor = other.ActAsAlphaFor;
            }
            if (other.HasFrozen) {
              Frozen = other.Frozen;
            }
            // Appends rather than replaces. With 2 hot spots here and 3 in other, the builder ends
            // with 5: its own first, then those of other.
            if (other.hotSpots_.Count != 0) {
              result.hotSpots_.Add(other.hotSpots_);
            }
            if (other.HasObjectTracking) {
              MergeObjectTracking(other.ObjectTracking);
            }
            if (other.HasVideoFromSource) {
              VideoFromSource = other.VideoFromSource;
            }
            if (other.HasTransform) {
              MergeTransform(other.Transform);
            }
            return this;
          }

          /// <summary>
          /// Same as the overload below with an empty registry, so no extensions can be resolved
          /// while reading.
          /// </summary>
          public override Builder MergeFrom(pb::ICodedInputStream input) {
            return MergeFrom(input, pb::ExtensionRegistry.Empty);
          }

          /// <summary>
          /// Reads tags until the input ends or an end-group tag closes this message, and
          /// dispatches each tag by value. A tag packs field number and wire type as number * 8 +
          /// type: 802 is field 100 with type 2 (length-delimited), and 1000 is field 125 with type
          /// 0 (varint). Repeated nested messages merge into what is held, and scalars keep the
          /// last value read.
          /// </summary>
          public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            // Copies before the loop because several cases write into result's fields by
            // reference.
            PrepareBuilder();
            uint tag;
            string field_name;
            // A reader may report a field by name with tag 0. That case is translated to its
            // numeric tag before the switch.
            while (input.ReadTag(out tag, out field_name)) {
              if(tag == 0 && field_name != null) {
                // The ordinal binary search needs _physicalInputTypeFieldNames sorted ordinally,
                // with _physicalInputTypeFieldTags holding the matching tag at the same index.
                // Breaking either order maps names to the wrong fields or misses them.
                int field_ordinal = global::System.Array.BinarySearch(_physicalInputTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
                if (field_ordinal >= 0)
                  tag = _physicalInputTypeFieldTags[field_ordinal];
                else {
                  // An unrecognized name is skipped with tag 0 still set. The continue keeps it
                  // from reaching the case 0 error below.
                  ParseUnknownField(input, extensionRegistry, tag, field_name);
                  continue;
                }
              }
              switch (tag) {
                // Tag 0 is never a valid field, so a zero tag without a usable name is rejected as
                // invalid input.
                case 0: {
                  throw pb::InvalidProtocolBufferException.InvalidTag();
                }
                default: {
                  // An end-group tag closes the enclosing group, so reading stops here and leaves
                  // the rest of the stream to the caller.
                  if (pb::WireFormat.IsEndGroupTag(tag)) {
                    return this;
                  }
                  // Any other tag is passed to ParseUnknownField, so input carrying fields not
                  // listed here can still be read.
                  ParseUnknownField(input, extensionRegistry, tag, field_name);
                  break;
                }
                // Field 100, length-delimited. The sub-builder starts from the current procamp
                // when one is set, so a second occurrence merges into the first. The result is
                // stored with BuildPartial, which does not check required fields.
                case 802: {
                  global::FrameWork.Data.Switcher.input_settings.Types.procamp_type.Builder subBuilder = global::FrameWork.Data.Switcher.input_settings.Types.procamp_type.CreateBuilder();
                  if (result.hasProcamp) {
                    subBuilder.MergeFrom(Procamp);
                  }
                  input.ReadMessage(subBuilder, extensionRegistry);
                  Procamp = subBuilder.BuildPartial();
                  break;
                }
                // Field 110, the matte, merged into any existing matte in the same way as procamp.
                case 882: {
                  global::FrameWork.Data.Switcher.input_settings.Types.matte_type.Builder subBuilder = global::FrameWork.Data.Switcher.input_settings.Types.matte_type.CreateBuilder();
                  if (result.hasMatte) {
                    subBuilder.MergeFrom(Matte);
                  }
                  input.ReadMessage(subBuilder, extensionRegistry);
                  Matte = subBuilder.BuildPartial();
                  break;
                }
                // Field 120, the cropping message, merged in the same way as procamp.
                case 962: {
                  global::FrameWork.Data.Switcher.input_settings.Types.cropping_type.Builder subBuilder = global::FrameWork.Data.Switcher.input_settings.Types.cropping_type.CreateBuilder();
                  if (result.hasCrop) {
                    subBuilder.MergeFrom(Crop);
                  }
                  input.ReadMessage(subBuilder, extensionRegistry);
                  Crop = subBuilder.BuildPartial();
                  break;
                }
                // Field 125 as a varint. ReadBool fills the field by reference, and its return
                // value is stored as the has-flag.
                case 1000: {
                  result.hasPremultipliedAlpha = input.ReadBool(ref result.premultipliedAlpha_);
                  break;
                }
                // Field 130, read the same way as field 125.
                case 1040: {
                  result.hasFrameSync = input.ReadBool(ref result.frameSync_);
                  break;
                }
                // Field 131, read as a 32-bit integer into actAsAlphaFor_ with the return value as
                // the has-flag.
                case 1048: {
                  result.hasActAsAlphaFor = input.ReadInt32(ref result.actAsAlphaFor_);
                  break;
                }
                // Field 132, read as a bool like field 125.
                case 1056: {
                  result.hasFrozen = input.ReadBool(ref result.frozen_);
                  break;
                }
                // Field 133, an enum. ReadEnum returns true for a recognized value, and only then
                // is the has-flag set. An unrecognized number is not stored, and HasFrameSyncType
                // stays as it was.
                case 1064: {
                  object unknown;
                  if(input.ReadEnum(ref result.frameSyncType_, out unknown)) {
                    result.hasFrameSyncType = true;
                  } else if(unknown is int) {
                    break;
                  }
                  break;
                }
                // Field 140, a repeated message. ReadMessageArray parses hot_spot_type elements
                // with the default instance as prototype and appends them to the list already in
                // result.
                case 1122: {
                  input.ReadMessageArray(tag, field_name, result.hotSpots_, global::FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.hot_spot_type.DefaultInstance, extensionRegistry);
                  break;
                }
                // Field 150, object tracking, merged into any existing value like procamp.
                case 1202: {
                  global::FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.object_tracking_type.Builder subBuilder = global::FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.object_tracking_type.CreateBuilder();
                  if (result.hasObjectTracking) {
                    subBuilder.MergeFrom(ObjectTracking);
                  }
                  input.ReadMessage(subBuilder, extensionRegistry);
                  ObjectTracking = subBuilder.BuildPartial();
                  break;
                }
                // Field 160, a 32-bit integer stored with its has-flag.
                case 1280: {
                  result.hasVideoFromSource = input.ReadInt32(ref result.videoFromSource_);
                  break;
                }
                // Field 170, the transform, merged into any existing value like procamp.
                case 1362: {
                  global::FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.image_transform_type.Builder subBuilder = global::FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.image_transform_type.CreateBuilder();
                  if (result.hasTransform) {
                    subBuilder.MergeFrom(Transform);
                  }
                  input.ReadMessage(subBuilder, extensionRegistry);
                  Transform = subBuilder.BuildPartial();
                  break;
                }
              }
            }

            // Reached when the input has no more tags. Nothing here verifies required fields.
            return this;
          }


          #region hasProcamp
          /// <summary>
          /// Has-accessors and getters read result directly and never trigger a copy.
          /// </summary>
          public bool HasProcamp {
            get { return result.hasProcamp; }
          }
          public global::FrameWork.Data.Switcher.input_settings.Types.procamp_type Procamp {
            get { return result.Procamp; }
            set { SetProcamp(value); }
          }
          /// <summary>
          /// Stores the given message by reference after the null check. The has-flag is set even
          /// when value is the default instance.
          /// </summary>
          public Builder SetProcamp(global::FrameWork.Data.Switcher.input_settings.Types.procamp_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasProcamp = true;
            result.procamp_ = value;
            return this;
          }
          /// <summary>
          /// Finishes the sub-builder with Build, not BuildPartial as the parse path does, and
          /// stores the message it returns.
          /// </summary>
          public Builder SetProcamp(global::FrameWork.Data.Switcher.input_settings.Types.procamp_type.Builder builderForValue) {
            pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            PrepareBuilder();
            result.hasProcamp = true;
            result.procamp_ = builderForValue.Build();
            return this;
          }
          /// <summary>
          /// When a non-default procamp is already held, it is copied into a new builder and value
          /// merged on top, so the held message itself is never changed. An existing procamp with
          /// one field set, merged with a value that sets another, gives a new message with both.
          /// With no procamp or the default one, value is stored as is.
          /// </summary>
          public Builder MergeProcamp(global::FrameWork.Data.Switcher.input_settings.Types.procamp_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            if (result.hasProcamp &&
                result.procamp_ != global::FrameWork.Data.Switcher.input_settings.Types.procamp_type.DefaultInstance) {
              result.procamp_ = global::FrameWork.Data.Switcher.input_settings.Types.procamp_type.CreateBuilder(result.procamp_).MergeFrom(value).BuildPartial();
            } else {
              result.procamp_ = value;
            }
            result.hasProcamp = true;
            return this;
          }
          /// <summary>
          /// Drops the reference and the has-flag. What Procamp returns afterwards is decided by
          /// the message's own getter.
          /// </summary>
          public Builder ClearProcamp() {
            PrepareBuilder();
            result.hasProcamp = false;
            result.procamp_ = null;
            return this;
          }
          #endregion

          #region hasMatte
          public bool HasMatte {
            get { return result.hasMatte; }
          }
          public global::FrameWork.Data.Switcher.input_settings.Types.matte_type Matte {
            get { return result.Matte; }
            set { SetMatte(value); }
          }
          public Builder SetMatte(global::FrameWork.Data.Switcher.input_settings.Types.matte_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasMatte = true;
            result.matte_ = value;
            return this;
          }
          public Builder SetMatte(global::FrameWork.Data.Switcher.input_settings.Types.matte_type.Builder builderForValue) {
            pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            PrepareBuilder();
            result.hasMatte = true;
            result.matte_ = builderForValue.Build();
            return this;
          }
          /// <summary>
          /// Same rule as MergeProcamp: a non-default existing matte is copied and merged,
          /// otherwise value is stored as is.
          /// </summary>
          public Builder MergeMatte(global::FrameWork.Data.Switcher.input_settings.Types.matte_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            if (result.hasMatte &&
                result.matte_ != global::FrameWork.Data.Switcher.input_settings.Types.matte_type.DefaultInstance) {
              result.matte_ = global::FrameWork.Data.Switcher.input_settings.Types.matte_type.CreateBuilder(result.matte_).MergeFrom(value).BuildPartial();
            } else {
              result.matte_ = value;
            }
            result.hasMatte = true;
            return this;
          }
          /// <summary>
          /// Clears the matte reference and has-flag on the private copy.
          /// </summary>
          public Builder ClearMatte() {
            PrepareBuilder();
            result.hasMatte = false;
            result.matte_ = null;
            return this;
          }
          #endregion

          #region hasCrop
          public bool HasCrop {
            get { return result.hasCrop; }
          }
          public global::FrameWork.Data.Switcher.input_settings.Types.cropping_type Crop {
            get { return result.Crop; }
            set { SetCrop(value); }
          }
          public Builder SetCrop(global::FrameWork.Data.Switcher.input_settings.Types.cropping_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasCrop = true;
            result.crop_ = value;
            return this;
          }
          public Builder SetCrop(global::FrameWork.Data.Switcher.input_settings.Types.cropping_type.Builder builderForValue) {
            pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            PrepareBuilder();
            result.hasCrop = true;
            result.crop_ = builderForValue.Build();
            return this;
          }
          /// <summary>
          /// Same rule as MergeProcamp for the cropping message.
          /// </summary>
          public Builder MergeCrop(global::FrameWork.Data.Switcher.input_settings.Types.cropping_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            if (result.hasCrop &&
                result.crop_ != global::FrameWork.Data.Switcher.input_settings.Types.cropping_type.DefaultInstance) {
              result.crop_ = global::FrameWork.Data.Switcher.input_settings.Types.cropping_type.CreateBuilder(result.crop_).MergeFrom(value).BuildPartial();
            } else {
              result.crop_ = value;
            }
            result.hasCrop = true;
            return this;
          }
          /// <summary>
          /// Clears the cropping reference and has-flag on the private copy.
          /// </summary>
          public Builder ClearCrop() {
            PrepareBuilder();
            result.hasCrop = false;
            result.crop_ = null;
            return this;
          }
          #endregion

          #region hasPremultipliedAlpha
          public bool HasPremultipliedAlpha {
            get { return result.hasPremultipliedAlpha; }
          }
          public bool PremultipliedAlpha {
            get { return result.PremultipliedAlpha; }
            set { SetPremultipliedAlpha(value); }
          }
          /// <summary>
          /// Any bool is accepted, and the has-flag is set even for false.
          /// </summary>
          public Builder SetPremultipliedAlpha(bool value) {
            PrepareBuilder();
            result.hasPremultipliedAlpha = true;
            result.premultipliedAlpha_ = value;
            return this;
          }
          /// <summary>
          /// Resets the stored value to false and turns the has-flag off.
          /// </summary>
          public Builder ClearPremultipliedAlpha() {
            PrepareBuilder();
            result.hasPremultipliedAlpha = false;
            result.premultipliedAlpha_ = false;
            return this;
          }
          #endregion

          #region hasFrameSync
          public bool HasFrameSync {
            get { return result.hasFrameSync; }
          }
          public bool FrameSync {
            get { return result.FrameSync; }
            set { SetFrameSync(value); }
          }
          /// <summary>
          /// Setting false still marks the field present, which differs from clearing it.
          /// </summary>
          public Builder SetFrameSync(bool value) {
            PrepareBuilder();
            result.hasFrameSync = true;
            result.frameSync_ = value;
            return this;
          }
          /// <summary>
          /// Unlike the other flags, clearing frame sync resets the stored value to true, not
          /// false.
          /// </summary>
          public Builder ClearFrameSync() {
            PrepareBuilder();
            result.hasFrameSync = false;
            result.frameSync_ = true;
            return this;
          }
          #endregion

          #region hasFrameSyncType
          public bool HasFrameSyncType {
            get { return result.hasFrameSyncType; }
          }
          public global::FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.frame_sync_type_enum FrameSyncType {
            get { return result.FrameSyncType; }
            set { SetFrameSyncType(value); }
          }
          /// <summary>
          /// Stores the enum value and marks it present. No range check is made on the value.
          /// </summary>
          public Builder SetFrameSyncType(global::FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.frame_sync_type_enum value) {
            PrepareBuilder();
            result.hasFrameSyncType = true;
            result.frameSyncType_ = value;
            return this;
          }
          /// <summary>
          /// Resets the stored value to frame_sync_type_on_with_jitter as well as clearing the
          /// has-flag.
          /// </summary>
          public Builder ClearFrameSyncType() {
            PrepareBuilder();
            result.hasFrameSyncType = false;
            result.frameSyncType_ = global::FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.frame_sync_type_enum.frame_sync_type_on_with_jitter;
            return this;
          }
          #endregion

          #region hasActAsAlphaFor
          public bool HasActAsAlphaFor {
            get { return result.hasActAsAlphaFor; }
          }
          public int ActAsAlphaFor {
            get { return result.ActAsAlphaFor; }
            set { SetActAsAlphaFor(value); }
          }
          /// <summary>
          /// Any int is accepted. There is no range check before it is stored.
          /// </summary>
          public Builder SetActAsAlphaFor(int value) {
            PrepareBuilder();
            result.hasActAsAlphaFor = true;
            result.actAsAlphaFor_ = value;
            return this;
          }
          /// <summary>
          /// Clearing stores -1, not 0, together with the cleared has-flag.
          /// </summary>
          public Builder ClearActAsAlphaFor() {
            PrepareBuilder();
            result.hasActAsAlphaFor = false;
            result.actAsAlphaFor_ = -1;
            return this;
          }
          #endregion

          #region hasFrozen
          public bool HasFrozen {
            get { return result.hasFrozen; }
          }
          public bool Frozen {
            get { return result.Frozen; }
            set { SetFrozen(value); }
          }
          /// <summary>
          /// Setting false still marks the field present.
          /// </summary>
          public Builder SetFrozen(bool value) {
            PrepareBuilder();
            result.hasFrozen = true;
            result.frozen_ = value;
            return this;
          }
          /// <summary>
          /// Resets frozen to false and turns its has-flag off.
          /// </summary>
          public Builder ClearFrozen() {
            PrepareBuilder();
            result.hasFrozen = false;
            result.frozen_ = false;
            return this;
          }
          #endregion

          #region hotSpots
          /// <summary>
          /// Goes through PrepareBuilder, so the list returned belongs to this builder's private
          /// copy, and edits to it change the builder directly. After BuildPartial, that list is
          /// frozen with the built message, and the builder edits a fresh copy from then on.
          /// </summary>
          public pbc::IPopsicleList<global::FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.hot_spot_type> HotSpotsList {
            get { return PrepareBuilder().hotSpots_; }
          }
          /// <summary>
          /// Count and indexed read use result directly without copying.
          /// </summary>
          public int HotSpotsCount {
            get { return result.HotSpotsCount; }
          }
          public global::FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.hot_spot_type GetHotSpots(int index) {
            return result.GetHotSpots(index);
          }
          /// <summary>
          /// Replaces an element already in the list at index. It does not grow the list.
          /// </summary>
          public Builder SetHotSpots(int index, global::FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.hot_spot_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hotSpots_[index] = value;
            return this;
          }
          public Builder SetHotSpots(int index, global::FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.hot_spot_type.Builder builderForValue) {
            pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            PrepareBuilder();
            result.hotSpots_[index] = builderForValue.Build();
            return this;
          }
          /// <summary>
          /// Appends one hot spot after the null check, on the private copy.
          /// </summary>
          public Builder AddHotSpots(global::FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.hot_spot_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hotSpots_.Add(value);
            return this;
          }
          public Builder AddHotSpots(global::FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.hot_spot_type.Builder builderForValue) {
            pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            PrepareBuilder();
            result.hotSpots_.Add(builderForValue.Build());
            return this;
          }
          /// <summary>
          /// Appends the values in order after the current hot spots.
          /// </summary>
          public Builder AddRangeHotSpots(scg::IEnumerable<global::FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.hot_spot_type> values) {
            PrepareBuilder();
            result.hotSpots_.Add(values);
            return this;
          }
          /// <summary>
          /// Empties the list of the private copy. A built message that held the earlier list is
          /// unaffected because PrepareBuilder copied first.
          /// </summary>
          public Builder ClearHotSpots() {
            PrepareBuilder();
            result.hotSpots_.Clear();
            return this;
          }
          #endregion

          #region hasObjectTracking
          public bool HasObjectTracking {
            get { return result.hasObjectTracking; }
          }
          public global::FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.object_tracking_type ObjectTracking {
            get { return result.ObjectTracking; }
            set { SetObjectTracking(value); }
          }
          public Builder SetObjectTracking(global::FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.object_tracking_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasObjectTracking = true;
            result.objectTracking_ = value;
            return this;
          }
          public Builder SetObjectTracking(global::FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.object_tracking_type.Builder builderForValue) {
            pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            PrepareBuilder();
            result.hasObjectTracking = true;
            result.objectTracking_ = builderForValue.Build();
            return this;
          }
          /// <summary>
          /// Same rule as MergeProcamp: a non-default existing value is copied and merged,
          /// otherwise value is stored as is.
          /// </summary>
          public Builder MergeObjectTracking(global::FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.object_tracking_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            if (result.hasObjectTracking &&
                result.objectTracking_ != global::FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.object_tracking_type.DefaultInstance) {
              result.objectTracking_ = global::FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.object_tracking_type.CreateBuilder(result.objectTracking_).MergeFrom(value).BuildPartial();
            } else {
              result.objectTracking_ = value;
            }
            result.hasObjectTracking = true;
            return this;
          }
          /// <summary>
          /// Clears the object tracking reference and has-flag.
          /// </summary>
          public Builder ClearObjectTracking() {
            PrepareBuilder();
            result.hasObjectTracking = false;
            result.objectTracking_ = null;
            return this;
          }
          #endregion

          #region hasVideoFromSource
          public bool HasVideoFromSource {
            get { return result.hasVideoFromSource; }
          }
          public int VideoFromSource {
            get { return result.VideoFromSource; }
            set { SetVideoFromSource(value); }
          }
          /// <summary>
          /// Any int is accepted and marked present.
          /// </summary>
          public Builder SetVideoFromSource(int value) {
            PrepareBuilder();
            result.hasVideoFromSource = true;
            result.videoFromSource_ = value;
            return this;
          }
          /// <summary>
          /// Clearing stores -1, as ClearActAsAlphaFor does.
          /// </summary>
          public Builder ClearVideoFromSource() {
            PrepareBuilder();
            result.hasVideoFromSource = false;
            result.videoFromSource_ = -1;
            return this;
          }
          #endregion

          #region hasTransform
          public bool HasTransform {
            get { return result.hasTransform; }
          }
          public global::FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.image_transform_type Transform {
            get { return result.Transform; }
            set { SetTransform(value); }
          }
          /// <summary>
          /// Stores the transform by reference after the null check and marks it present.
          /// </summary>
          public Builder SetTransform(global::FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.image_transform_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasTransform = true;
            result.transform_ = value;
            return this;
          }
          /// <summary>
          /// Uses Build on the sub-builder, as the other builder-taking setters do.
          /// </summary>
          public Builder SetTransform(global::FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.image_transform_type.Builder builderForValue) {
            pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            PrepareBuilder();
            result.hasTransform = true;
            result.transform_ = builderForValue.Build();
            return this;
          }
          #endregion
        }
      }
      #endregion

    }
    #endregion
  }
}
#endregion Messages
