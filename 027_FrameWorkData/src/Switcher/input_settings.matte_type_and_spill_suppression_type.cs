/*
 * Defines the protocol-buffer lite message for a switcher input's matte settings, its nested
 * spill-suppression message, and the copy-on-write builder that creates and parses them. A static
 * ParseFrom makes a Builder, merges input into it tag by tag, and builds the result. ToBuilder and
 * CreateBuilder(prototype) start a builder that shares an existing message until its first change.
 * While resultIsReadOnly is set, the builder's setters, clearers and merges first call
 * PrepareBuilder to copy the shared result, so a message handed out by BuildPartial is not changed
 * by later builder calls. Each optional field keeps a has-flag beside its value, and equality,
 * printing and serialization check that flag.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace FrameWork.Data.Switcher {
  public sealed partial class input_settings : pb::GeneratedMessageLite<input_settings, input_settings.Builder> {
    public static partial class Types {
      public sealed partial class matte_type : pb::GeneratedMessageLite<matte_type, matte_type.Builder> {
        /// <summary>
        /// Two messages are equal only if every field has the same presence in both and, where
        /// present, equal values. A field set to its default value therefore differs from the same
        /// field left unset. Float fields compare with float.Equals, so two NaN values count as
        /// equal and 0.0 equals -0.0.
        /// </summary>
        public override bool Equals(object obj) {
          matte_type other = obj as matte_type;
          if (other == null) return false;
          if (hasEnabled != other.hasEnabled || (hasEnabled && !enabled_.Equals(other.enabled_))) return false;
          if (hasUseLivematteUltra != other.hasUseLivematteUltra || (hasUseLivematteUltra && !useLivematteUltra_.Equals(other.useLivematteUltra_))) return false;
          if (hasColor != other.hasColor || (hasColor && !color_.Equals(other.color_))) return false;
          if (hasLuminanceKey != other.hasLuminanceKey || (hasLuminanceKey && !luminanceKey_.Equals(other.luminanceKey_))) return false;
          if (hasSpillSuppression != other.hasSpillSuppression || (hasSpillSuppression && !spillSuppression_.Equals(other.spillSuppression_))) return false;
          if (hasToleranceC != other.hasToleranceC || (hasToleranceC && !toleranceC_.Equals(other.toleranceC_))) return false;
          if (hasToleranceY != other.hasToleranceY || (hasToleranceY && !toleranceY_.Equals(other.toleranceY_))) return false;
          if (hasSmoothness != other.hasSmoothness || (hasSmoothness && !smoothness_.Equals(other.smoothness_))) return false;
          if (hasGarbageMatte != other.hasGarbageMatte || (hasGarbageMatte && !garbageMatte_.Equals(other.garbageMatte_))) return false;
          return true;
        }

        /// <summary>
        /// Passes each field's presence flag along with its value, in field-number order. The names
        /// given are the lowercase wire names, matching those in _matteTypeFieldNames.
        /// </summary>
        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("enabled", hasEnabled, enabled_, writer);
          PrintField("use_livematte_ultra", hasUseLivematteUltra, useLivematteUltra_, writer);
          PrintField("color", hasColor, color_, writer);
          PrintField("luminance_key", hasLuminanceKey, luminanceKey_, writer);
          PrintField("spill_suppression", hasSpillSuppression, spillSuppression_, writer);
          PrintField("tolerance_c", hasToleranceC, toleranceC_, writer);
          PrintField("tolerance_y", hasToleranceY, toleranceY_, writer);
          PrintField("smoothness", hasSmoothness, smoothness_, writer);
          PrintField("garbage_matte", hasGarbageMatte, garbageMatte_, writer);
        }
        /// <summary>
        /// Each ParseFrom overload starts from a fresh builder, merges the whole input into it and
        /// finishes with BuildParsed. A parse therefore never shares state with an earlier parse or
        /// with DefaultInstance.
        /// </summary>
        public static matte_type ParseFrom(pb::ByteString data) {
          return ((Builder) CreateBuilder()).MergeFrom(data).BuildParsed();
        }
        public static matte_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder()).MergeFrom(data, extensionRegistry).BuildParsed();
        }
        public static matte_type ParseFrom(byte[] data) {
          return ((Builder) CreateBuilder()).MergeFrom(data).BuildParsed();
        }
        public static matte_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder()).MergeFrom(data, extensionRegistry).BuildParsed();
        }
        public static matte_type ParseFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder()).MergeFrom(input).BuildParsed();
        }
        public static matte_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder()).MergeFrom(input, extensionRegistry).BuildParsed();
        }
        /// <summary>
        /// The delimited form first reads a length prefix and then merges only that many bytes.
        /// This lets several messages be read one after another from the same stream.
        /// </summary>
        public static matte_type ParseDelimitedFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder()).MergeDelimitedFrom(input).BuildParsed();
        }
        public static matte_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder()).MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
        }
        /// <summary>
        /// Reads from an already open coded stream. The input is consumed up to its end or up to an
        /// end-group tag, as handled in Builder.MergeFrom.
        /// </summary>
        public static matte_type ParseFrom(pb::ICodedInputStream input) {
          return ((Builder) CreateBuilder()).MergeFrom(input).BuildParsed();
        }
        public static matte_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder()).MergeFrom(input, extensionRegistry).BuildParsed();
        }
        /// <summary>
        /// Returns the instance unchanged. The message holds only scalars and sub-message
        /// references, so there is nothing further to freeze; read-only status is tracked by the
        /// builder's flag instead.
        /// </summary>
        private matte_type MakeReadOnly() {
          return this;
        }
        
        /// <summary>
        /// CreateBuilderForType and the parameterless CreateBuilder both start from
        /// DefaultInstance. ToBuilder passes this message as the prototype.
        /// </summary>
        public static Builder CreateBuilder() { return new Builder(); }
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        /// <summary>
        /// The prototype is not copied here. The builder only points at it, and the copy happens on
        /// the first change through PrepareBuilder.
        /// </summary>
        public static Builder CreateBuilder(matte_type prototype) {
          return new Builder(prototype);
        }
        
        /// <summary>
        /// Mutable builder for matte_type. It works on one result instance at a time, and
        /// resultIsReadOnly decides whether that instance may be written in place or must be copied
        /// first.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed class Builder : pb::GeneratedBuilderLite<matte_type, Builder> {
          /// <summary>
          /// True while result may be shared, for example with DefaultInstance, a prototype, or a
          /// message already returned by BuildPartial. Writing to result in that state would change
          /// a message someone else holds.
          /// </summary>
          private bool resultIsReadOnly;
          /// <summary>
          /// The message being assembled. Setters write its fields directly, so it must be
          /// exclusively owned when they run.
          /// </summary>
          private matte_type result;
          protected override Builder ThisBuilder {
            get { return this; }
          }
          /// <summary>
          /// Starts out sharing the default instance; nothing is allocated until the first change.
          /// </summary>
          public Builder() {
            result = matte_type.DefaultInstance;
            resultIsReadOnly = true;
          }
          /// <summary>
          /// Shares cloneFrom rather than copying it. Marking the result read-only ensures the
          /// first change leaves cloneFrom intact.
          /// </summary>
          internal Builder(matte_type cloneFrom) {
            result = cloneFrom;
            resultIsReadOnly = true;
          }
          
          /// <summary>
          /// Copy-on-write step. If result is shared, it is replaced by a new empty message and the
          /// old contents are merged back in. resultIsReadOnly must be cleared before MergeFrom
          /// runs, because MergeFrom calls PrepareBuilder again and would otherwise repeat the copy
          /// without end.
          /// </summary>
          private matte_type PrepareBuilder() {
            if (resultIsReadOnly) {
              matte_type original = result;
              result = new matte_type();
              resultIsReadOnly = false;
              // Merging the default instance returns at once, so copying from DefaultInstance just
              // leaves the fresh empty message.
              MergeFrom(original);
            }
            return result;
          }
          
          public override bool IsInitialized {
            get { return result.IsInitialized; }
          }
          
          /// <summary>
          /// Base-class code that reaches the message through this property gets a writable copy,
          /// never the shared instance.
          /// </summary>
          protected override matte_type MessageBeingBuilt {
            get { return PrepareBuilder(); }
          }
          
          /// <summary>
          /// Drops the current contents by pointing back at the shared default. Any message
          /// previously built from this builder stays as it was.
          /// </summary>
          public override Builder Clear() {
            result = matte_type.DefaultInstance;
            resultIsReadOnly = true;
            return this;
          }
          /// <summary>
          /// A shared result can be shared again by the clone. An owned result is merged into a new
          /// builder instead, because both builders writing to the same instance would see each
          /// other's changes.
          /// </summary>
          public override Builder Clone() {
            if (resultIsReadOnly) {
              return new Builder(result);
            }
            return new Builder().MergeFrom(result);
          }
          
          public override matte_type DefaultInstanceForType {
            get { return global::FrameWork.Data.Switcher.input_settings.Types.matte_type.DefaultInstance; }
          }
          
          /// <summary>
          /// Hands out result and marks it read-only, so any later change through this builder
          /// copies it first. Calling BuildPartial twice without changes in between returns the
          /// same instance.
          /// </summary>
          public override matte_type BuildPartial() {
            if (resultIsReadOnly) {
              return result;
            }
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }
          
          /// <summary>
          /// Only a matte_type gets the field-wise merge below. Any other message type goes to the
          /// base implementation.
          /// </summary>
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is matte_type) {
              return MergeFrom((matte_type) other);
            } else {
              base.MergeFrom(other);
              return this;
            }
          }
          
          public override Builder MergeFrom(matte_type other) {
            // Presence decides what is merged: only fields whose has-flag is set in other are
            // copied. Scalars overwrite the current value; the three message fields merge into any
            // existing value.
            if (other == global::FrameWork.Data.Switcher.input_settings.Types.matte_type.DefaultInstance) return this;
            PrepareBuilder();
            if (other.HasEnabled) {
              Enabled = other.Enabled;
            }
            if (other.HasUseLivematteUltra) {
              UseLivematteUltra = other.UseLivematteUltra;
            }
            // Merging the colour combines it with any colour already set instead of replacing it
            // outright.
            if (other.HasColor) {
              MergeColor(other.Color);
            }
            if (other.HasLuminanceKey) {
              LuminanceKey = other.LuminanceKey;
            }
            if (other.HasSpillSuppression) {
              MergeSpillSuppression(other.SpillSuppression);
            }
            if (other.HasToleranceC) {
              ToleranceC = other.ToleranceC;
            }
            if (other.HasToleranceY) {
              ToleranceY = other.ToleranceY;
            }
            if (other.HasSmoothness) {
              Smoothness = other.Smoothness;
            }
            if (other.HasGarbageMatte) {
              MergeGarbageMatte(other.GarbageMatte);
            }
            return this;
          }
          
          /// <summary>
          /// Merging without a registry uses ExtensionRegistry.Empty; the overload below does the
          /// work.
          /// </summary>
          public override Builder MergeFrom(pb::ICodedInputStream input) {
            return MergeFrom(input, pb::ExtensionRegistry.Empty);
          }
          
          /// <summary>
          /// Reads tags until the input ends or an end-group tag appears. A tag is the field number
          /// times 8 plus the wire type: enabled is field 100 with varint type 0, giving 800.
          /// Colour is field 110 with length-delimited type 2, giving 882. tolerance_c is field 130
          /// with 32-bit type 5, giving 1045. A field that appears more than once takes its last
          /// scalar value, or a merge of every occurrence for message fields.
          /// </summary>
          public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            PrepareBuilder();
            uint tag;
            string field_name;
            while (input.ReadTag(out tag, out field_name)) {
              // Some readers give a field name instead of a numeric tag and report tag 0. The name
              // is mapped to its tag before dispatch.
              if(tag == 0 && field_name != null) {
                // BinarySearch needs _matteTypeFieldNames in ordinal sort order, with
                // _matteTypeFieldTags in the same order. For example, "smoothness" is found at
                // index 4, which yields tag 1061.
                int field_ordinal = global::System.Array.BinarySearch(_matteTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
                if(field_ordinal >= 0)
                  tag = _matteTypeFieldTags[field_ordinal];
                else {
                  // An unrecognised name is handed to the unknown-field path, and reading moves on
                  // to the next tag.
                  ParseUnknownField(input, extensionRegistry, tag, field_name);
                  continue;
                }
              }
              switch (tag) {
                // A numeric tag of 0 cannot be valid, so it ends parsing with an exception.
                case 0: {
                  throw pb::InvalidProtocolBufferException.InvalidTag();
                }
                default: {
                  // An end-group tag marks the end of this message inside an enclosing group, so
                  // control returns to the caller at that point.
                  if (pb::WireFormat.IsEndGroupTag(tag)) {
                    return this;
                  }
                  // Tags with no case here are passed to ParseUnknownField together with the
                  // registry.
                  ParseUnknownField(input, extensionRegistry, tag, field_name);
                  break;
                }
                // Scalar cases read straight into result's backing field and set the has-flag from
                // the return value of the read call.
                case 800: {
                  result.hasEnabled = input.ReadBool(ref result.enabled_);
                  break;
                }
                case 808: {
                  result.hasUseLivematteUltra = input.ReadBool(ref result.useLivematteUltra_);
                  break;
                }
                // A message field is read into a sub-builder seeded with any colour already
                // present. Two colour entries in the input therefore merge rather than the second
                // replacing the first.
                case 882: {
                  global::FrameWork.Data.Switcher.input_settings.Types.color_type.Builder subBuilder = global::FrameWork.Data.Switcher.input_settings.Types.color_type.CreateBuilder();
                  if (result.hasColor) {
                    subBuilder.MergeFrom(Color);
                  }
                  input.ReadMessage(subBuilder, extensionRegistry);
                  // BuildPartial is used so that a sub-message is accepted as read. Assigning
                  // through the Color setter sets hasColor.
                  Color = subBuilder.BuildPartial();
                  break;
                }
                case 920: {
                  result.hasLuminanceKey = input.ReadBool(ref result.luminanceKey_);
                  break;
                }
                case 962: {
                  global::FrameWork.Data.Switcher.input_settings.Types.matte_type.Types.spill_suppression_type.Builder subBuilder = global::FrameWork.Data.Switcher.input_settings.Types.matte_type.Types.spill_suppression_type.CreateBuilder();
                  if (result.hasSpillSuppression) {
                    subBuilder.MergeFrom(SpillSuppression);
                  }
                  input.ReadMessage(subBuilder, extensionRegistry);
                  SpillSuppression = subBuilder.BuildPartial();
                  break;
                }
                // The three float fields use wire type 5, a fixed 4-byte value: 130·8+5 = 1045,
                // 131·8+5 = 1053 and 132·8+5 = 1061.
                case 1045: {
                  result.hasToleranceC = input.ReadFloat(ref result.toleranceC_);
                  break;
                }
                case 1053: {
                  result.hasToleranceY = input.ReadFloat(ref result.toleranceY_);
                  break;
                }
                case 1061: {
                  result.hasSmoothness = input.ReadFloat(ref result.smoothness_);
                  break;
                }
                // Garbage matte is field 140, giving tag 140·8+2 = 1122. Its value is a
                // cropping_type and is merged the same way as colour.
                case 1122: {
                  global::FrameWork.Data.Switcher.input_settings.Types.cropping_type.Builder subBuilder = global::FrameWork.Data.Switcher.input_settings.Types.cropping_type.CreateBuilder();
                  if (result.hasGarbageMatte) {
                    subBuilder.MergeFrom(GarbageMatte);
                  }
                  input.ReadMessage(subBuilder, extensionRegistry);
                  GarbageMatte = subBuilder.BuildPartial();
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
          /// Reading goes to result without copying. Assigning calls SetEnabled, which copies first
          /// if needed.
          /// </summary>
          public bool Enabled {
            get { return result.Enabled; }
            set { SetEnabled(value); }
          }
          /// <summary>
          /// Setting a value always marks it present, even when the value equals the default.
          /// </summary>
          public Builder SetEnabled(bool value) {
            PrepareBuilder();
            result.hasEnabled = true;
            result.enabled_ = value;
            return this;
          }
          /// <summary>
          /// Clearing resets both the flag and the value, so Equals and serialization treat the
          /// field as never set.
          /// </summary>
          public Builder ClearEnabled() {
            PrepareBuilder();
            result.hasEnabled = false;
            result.enabled_ = false;
            return this;
          }
          
          public bool HasUseLivematteUltra {
            get { return result.hasUseLivematteUltra; }
          }
          public bool UseLivematteUltra {
            get { return result.UseLivematteUltra; }
            set { SetUseLivematteUltra(value); }
          }
          public Builder SetUseLivematteUltra(bool value) {
            PrepareBuilder();
            result.hasUseLivematteUltra = true;
            result.useLivematteUltra_ = value;
            return this;
          }
          public Builder ClearUseLivematteUltra() {
            PrepareBuilder();
            result.hasUseLivematteUltra = false;
            result.useLivematteUltra_ = false;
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
          /// A null argument is rejected before PrepareBuilder runs, so a failed call leaves the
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
          /// This overload stores the result of Build on the given builder rather than the builder
          /// itself. Later changes to that builder are not seen here.
          /// </summary>
          public Builder SetColor(global::FrameWork.Data.Switcher.input_settings.Types.color_type.Builder builderForValue) {
            pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            PrepareBuilder();
            result.hasColor = true;
            result.color_ = builderForValue.Build();
            return this;
          }
          /// <summary>
          /// With no colour set, or only the default instance set, value is stored as is. Otherwise
          /// the existing colour is copied into a builder, value is merged over it, and the merged
          /// message replaces it.
          /// </summary>
          public Builder MergeColor(global::FrameWork.Data.Switcher.input_settings.Types.color_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            // The shared default instance is never used as a merge base. It is replaced directly
            // instead.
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
          /// Clearing leaves the stored reference null; HasColor is then false.
          /// </summary>
          public Builder ClearColor() {
            PrepareBuilder();
            result.hasColor = false;
            result.color_ = null;
            return this;
          }
          
          public bool HasLuminanceKey {
            get { return result.hasLuminanceKey; }
          }
          public bool LuminanceKey {
            get { return result.LuminanceKey; }
            set { SetLuminanceKey(value); }
          }
          public Builder SetLuminanceKey(bool value) {
            PrepareBuilder();
            result.hasLuminanceKey = true;
            result.luminanceKey_ = value;
            return this;
          }
          public Builder ClearLuminanceKey() {
            PrepareBuilder();
            result.hasLuminanceKey = false;
            result.luminanceKey_ = false;
            return this;
          }
          
          public bool HasSpillSuppression {
            get { return result.hasSpillSuppression; }
          }
          public global::FrameWork.Data.Switcher.input_settings.Types.matte_type.Types.spill_suppression_type SpillSuppression {
            get { return result.SpillSuppression; }
            set { SetSpillSuppression(value); }
          }
          public Builder SetSpillSuppression(global::FrameWork.Data.Switcher.input_settings.Types.matte_type.Types.spill_suppression_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasSpillSuppression = true;
            result.spillSuppression_ = value;
            return this;
          }
          public Builder SetSpillSuppression(global::FrameWork.Data.Switcher.input_settings.Types.matte_type.Types.spill_suppression_type.Builder builderForValue) {
            pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            PrepareBuilder();
            result.hasSpillSuppression = true;
            result.spillSuppression_ = builderForValue.Build();
            return this;
          }
          public Builder MergeSpillSuppression(global::FrameWork.Data.Switcher.input_settings.Types.matte_type.Types.spill_suppression_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            if (result.hasSpillSuppression &&
                result.spillSuppression_ != global::FrameWork.Data.Switcher.input_settings.Types.matte_type.Types.spill_suppression_type.DefaultInstance) {
              result.spillSuppression_ = global::FrameWork.Data.Switcher.input_settings.Types.matte_type.Types.spill_suppression_type.CreateBuilder(result.spillSuppression_).MergeFrom(value).BuildPartial();
            } else {
              result.spillSuppression_ = value;
            }
            result.hasSpillSuppression = true;
            return this;
          }
          public Builder ClearSpillSuppression() {
            PrepareBuilder();
            result.hasSpillSuppression = false;
            result.spillSuppression_ = null;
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
          /// Clearing tolerance_c resets its stored value to 0.7, not to zero.
          /// </summary>
          public Builder ClearToleranceC() {
            PrepareBuilder();
            result.hasToleranceC = false;
            // The reset value differs by field: tolerance_c 0.7, tolerance_y 0, smoothness 0.3.
            result.toleranceC_ = 0.7F;
            return this;
          }
          
          public bool HasToleranceY {
            get { return result.hasToleranceY; }
          }
          public float ToleranceY {
            get { return result.ToleranceY; }
            set { SetToleranceY(value); }
          }
          public Builder SetToleranceY(float value) {
            PrepareBuilder();
            result.hasToleranceY = true;
            result.toleranceY_ = value;
            return this;
          }
          /// <summary>
          /// Clearing tolerance_y resets it to 0.
          /// </summary>
          public Builder ClearToleranceY() {
            PrepareBuilder();
            result.hasToleranceY = false;
            result.toleranceY_ = 0F;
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
          /// Clearing smoothness resets it to 0.3.
          /// </summary>
          public Builder ClearSmoothness() {
            PrepareBuilder();
            result.hasSmoothness = false;
            // 0.3 is the reset value; HasSmoothness becomes false regardless.
            result.smoothness_ = 0.3F;
            return this;
          }
          
          public bool HasGarbageMatte {
            get { return result.hasGarbageMatte; }
          }
          public global::FrameWork.Data.Switcher.input_settings.Types.cropping_type GarbageMatte {
            get { return result.GarbageMatte; }
            set { SetGarbageMatte(value); }
          }
          public Builder SetGarbageMatte(global::FrameWork.Data.Switcher.input_settings.Types.cropping_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasGarbageMatte = true;
            result.garbageMatte_ = value;
            return this;
          }
          public Builder SetGarbageMatte(global::FrameWork.Data.Switcher.input_settings.Types.cropping_type.Builder builderForValue) {
            pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            PrepareBuilder();
            result.hasGarbageMatte = true;
            result.garbageMatte_ = builderForValue.Build();
            return this;
          }
          public Builder MergeGarbageMatte(global::FrameWork.Data.Switcher.input_settings.Types.cropping_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            if (result.hasGarbageMatte &&
                result.garbageMatte_ != global::FrameWork.Data.Switcher.input_settings.Types.cropping_type.DefaultInstance) {
              result.garbageMatte_ = global::FrameWork.Data.Switcher.input_settings.Types.cropping_type.CreateBuilder(result.garbageMatte_).MergeFrom(value).BuildPartial();
            } else {
              result.garbageMatte_ = value;
            }
            result.hasGarbageMatte = true;
            return this;
          }
          public Builder ClearGarbageMatte() {
            PrepareBuilder();
            result.hasGarbageMatte = false;
            result.garbageMatte_ = null;
            return this;
          }
        }
        /// <summary>
        /// Builds the read-only default instance and the lookup tables once per type, before any
        /// builder uses them.
        /// </summary>
        static matte_type() {
          defaultInstance = new matte_type().MakeReadOnly();
          // Names are in ordinal sorted order so the binary search in MergeFrom works. A new field
          // must be inserted at its sorted position.
          _matteTypeFieldNames = new string[] { "color", "enabled", "garbage_matte", "luminance_key", "smoothness", "spill_suppression", "tolerance_c", "tolerance_y", "use_livematte_ultra" };
          // Each tag sits at the same index as its name: "color" pairs with 882,
          // "use_livematte_ultra" with 808. Changing one array without the other sends named
          // fields to the wrong case.
          _matteTypeFieldTags = new uint[] { 882, 800, 1122, 920, 1061, 962, 1045, 1053, 808 };
          // Reading SwitcherInputSettings.Descriptor forces that class to run its static
          // initialization now. The comparison's result is discarded.
          object.ReferenceEquals(global::FrameWork.Data.Switcher.SwitcherInputSettings.Descriptor, null);
        }
        #region Nested types
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static partial class Types {
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          public sealed partial class spill_suppression_type : pb::GeneratedMessageLite<spill_suppression_type, spill_suppression_type.Builder> {
            /// <summary>
            /// Shared empty instance. DefaultInstance and DefaultInstanceForType return this, and
            /// it is read-only from the start.
            /// </summary>
            private static readonly spill_suppression_type defaultInstance = new spill_suppression_type().MakeReadOnly();
            /// <summary>
            /// Sorted ordinally: "smoothness" sorts before "tolerance".
            /// </summary>
            private static readonly string[] _spillSuppressionTypeFieldNames = new string[] { "smoothness", "tolerance" };
            /// <summary>
            /// Parallel to the names: smoothness is field 101, giving 101·8+5 = 813; tolerance is
            /// field 100, giving 805.
            /// </summary>
            private static readonly uint[] _spillSuppressionTypeFieldTags = new uint[] { 813, 805 };
            
            private spill_suppression_type() { }
            public static spill_suppression_type DefaultInstance {
              get { return defaultInstance; }
            }
            
            public override spill_suppression_type DefaultInstanceForType {
              get { return DefaultInstance; }
            }
            
            protected override spill_suppression_type ThisMessage {
              get { return this; }
            }
            
            /// <summary>
            /// Field numbers used when writing and sizing; both fields are 32-bit floats.
            /// </summary>
            public const int ToleranceFieldNumber = 100;
            private bool hasTolerance;
            private float tolerance_;
            public bool HasTolerance {
              get { return hasTolerance; }
            }
            public float Tolerance {
              get { return tolerance_; }
            }
            
            public const int SmoothnessFieldNumber = 101;
            private bool hasSmoothness;
            private float smoothness_;
            public bool HasSmoothness {
              get { return hasSmoothness; }
            }
            public float Smoothness {
              get { return smoothness_; }
            }
            
            /// <summary>
            /// There are no required fields, so every instance counts as initialized.
            /// </summary>
            public override bool IsInitialized {
              get {
                return true;
              }
            }
            
            /// <summary>
            /// Writes only the fields whose has-flag is set, tolerance then smoothness. Each name
            /// is taken from the sorted names table by index.
            /// </summary>
            public override void WriteTo(pb::ICodedOutputStream output) {
              // Reading SerializedSize first fills the memoized size.
              int size = SerializedSize;
              string[] field_names = _spillSuppressionTypeFieldNames;
              if (hasTolerance) {
                // Index 1 is "tolerance" in the sorted table; index 0 is "smoothness".
                output.WriteFloat(100, field_names[1], Tolerance);
              }
              if (hasSmoothness) {
                output.WriteFloat(101, field_names[0], Smoothness);
              }
            }
            
            /// <summary>
            /// -1 means not yet computed. A zero-size message, with neither field set, caches 0
            /// like any other size.
            /// </summary>
            private int memoizedSerializedSize = -1;
            public override int SerializedSize {
              get {
                int size = memoizedSerializedSize;
                // The cached size is reused on later reads, which relies on the fields not
                // changing after the message is built.
                if (size != -1) return size;
                
                size = 0;
                if (hasTolerance) {
                  // Each present float takes 6 bytes: a 2-byte varint tag, since 805 and 813
                  // exceed 127, plus 4 data bytes. With both fields set the total is 12.
                  size += pb::CodedOutputStream.ComputeFloatSize(100, Tolerance);
                }
                if (hasSmoothness) {
                  size += pb::CodedOutputStream.ComputeFloatSize(101, Smoothness);
                }
                memoizedSerializedSize = size;
                return size;
              }
            }
            /// <summary>
            /// The hash starts from the runtime type's hash and XORs in each present value. Unset
            /// fields add nothing, so two messages that are equal under Equals get the same hash.
            /// </summary>
            public override int GetHashCode() {
              int hash = GetType().GetHashCode();
              if (hasTolerance) hash ^= tolerance_.GetHashCode();
              if (hasSmoothness) hash ^= smoothness_.GetHashCode();
              return hash;
            }
            
            /// <summary>
            /// Presence and value must both match for each of the two fields. A null argument or
            /// one of another type gives false.
            /// </summary>
            public override bool Equals(object obj) {
              spill_suppression_type other = obj as spill_suppression_type;
              if (other == null) return false;
              // A present tolerance of 0 is not equal to an absent tolerance.
              if (hasTolerance != other.hasTolerance || (hasTolerance && !tolerance_.Equals(other.tolerance_))) return false;
              if (hasSmoothness != other.hasSmoothness || (hasSmoothness && !smoothness_.Equals(other.smoothness_))) return false;
              return true;
            }

            /// <summary>
            /// Passes presence flags along with the values, in field-number order.
            /// </summary>
            public override void PrintTo(global::System.IO.TextWriter writer) {
              PrintField("tolerance", hasTolerance, tolerance_, writer);
              PrintField("smoothness", hasSmoothness, smoothness_, writer);
            }
            /// <summary>
            /// Parses through a fresh builder and BuildParsed, like the matte_type overloads.
            /// </summary>
            public static matte_type.Types.spill_suppression_type ParseFrom(pb::ByteString data) {
              return ((Builder) CreateBuilder()).MergeFrom(data).BuildParsed();
            }
          }
        }
        #endregion
      }
      
    }
  }
}

#endregion Designer generated code
