/*
 * Defines a lite protocol-buffer message holding five optional settings: a flag that defaults to
 * true, a nested color message, a float that defaults to 0.25, and procamp and matte messages from
 * the input settings. Each field has a presence flag that is kept apart from its value, and
 * serialization, size, hashing, equality and printing all look at that flag. The message is never
 * changed after it is built; its nested Builder does all changes by copying the message first. The
 * Builder reads fields from coded input by wire tag or by field name. The enclosing
 * scopes_visual_type Builder adds methods that set, merge and clear a field of this message type.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace FrameWork.Data.Switcher {
  #region Messages
  public sealed partial class display_settings : pb::GeneratedMessageLite<display_settings, display_settings.Builder> {
    #region Nested types
    public static partial class Types {
      #region Messages
      public sealed partial class scopes_visual_type : pb::GeneratedMessageLite<scopes_visual_type, scopes_visual_type.Builder> {
        #region Nested types
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static partial class Types {
          #region Messages
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          public sealed partial class scopes_window_type : pb::GeneratedMessageLite<scopes_window_type, scopes_window_type.Builder> {
            private scopes_window_type() { }
            /// <summary>
            /// Shared instance with every field unset. New builders start from it, and MergeFrom
            /// and the Merge methods compare against it by reference to skip needless work.
            /// </summary>
            private static readonly scopes_window_type defaultInstance = new scopes_window_type().MakeReadOnly();
            /// <summary>
            /// Field names in ordinal sort order, as Array.BinarySearch in the parsing loop needs.
            /// Each entry pairs by index with the tag array below, so reordering one array without
            /// the other maps a name to the wrong field.
            /// </summary>
            private static readonly string[] _scopesWindowTypeFieldNames = new string[] { "brightness", "color", "matte", "procamp", "show_source_video_colors" };
            /// <summary>
            /// Each tag is the field number shifted left three bits plus the protobuf wire type:
            /// 100*8+0=800 for the bool varint, 110*8+2=882 for a length-delimited message,
            /// 120*8+5=965 for a fixed32 float, 130*8+2=1042 and 140*8+2=1122 for the other two
            /// messages.
            /// </summary>
            private static readonly uint[] _scopesWindowTypeFieldTags = new uint[] { 965, 882, 1122, 1042, 800 };
            public static scopes_window_type DefaultInstance {
              get { return defaultInstance; }
            }

            public override scopes_window_type DefaultInstanceForType {
              get { return DefaultInstance; }
            }

            protected override scopes_window_type ThisMessage {
              get { return this; }
            }

            public const int ShowSourceVideoColorsFieldNumber = 100;
            private bool hasShowSourceVideoColors;
            /// <summary>
            /// Default returned while the field is unset; ClearShowSourceVideoColors puts this
            /// value back as well.
            /// </summary>
            private bool showSourceVideoColors_ = true;
            /// <summary>
            /// Tells whether the field was set or parsed. It stays false for a fresh message even
            /// though the value getter already returns true.
            /// </summary>
            public bool HasShowSourceVideoColors {
              get { return hasShowSourceVideoColors; }
            }
            public bool ShowSourceVideoColors {
              get { return showSourceVideoColors_; }
            }

            public const int ColorFieldNumber = 110;
            private bool hasColor;
            private global::FrameWork.Data.Switcher.display_settings.Types.scopes_visual_type.Types.scopes_window_type.Types.color_type color_;
            public bool HasColor {
              get { return hasColor; }
            }
            public global::FrameWork.Data.Switcher.display_settings.Types.scopes_visual_type.Types.scopes_window_type.Types.color_type Color {
              // A null backing field falls back to the color default instance, so this getter
              // never returns null; use HasColor to tell an unset field from one set to an empty
              // message.
              get { return color_ ?? global::FrameWork.Data.Switcher.display_settings.Types.scopes_visual_type.Types.scopes_window_type.Types.color_type.DefaultInstance; }
            }

            public const int BrightnessFieldNumber = 120;
            private bool hasBrightness;
            /// <summary>
            /// Default brightness returned while unset, and restored by ClearBrightness.
            /// </summary>
            private float brightness_ = 0.25F;
            public bool HasBrightness {
              get { return hasBrightness; }
            }
            public float Brightness {
              get { return brightness_; }
            }

            public const int ProcampFieldNumber = 130;
            private bool hasProcamp;
            private global::FrameWork.Data.Switcher.input_settings.Types.procamp_type procamp_;
            public bool HasProcamp {
              get { return hasProcamp; }
            }
            public global::FrameWork.Data.Switcher.input_settings.Types.procamp_type Procamp {
              get { return procamp_ ?? global::FrameWork.Data.Switcher.input_settings.Types.procamp_type.DefaultInstance; }
            }

            public const int MatteFieldNumber = 140;
            private bool hasMatte;
            private global::FrameWork.Data.Switcher.input_settings.Types.matte_type matte_;
            public bool HasMatte {
              get { return hasMatte; }
            }
            public global::FrameWork.Data.Switcher.input_settings.Types.matte_type Matte {
              get { return matte_ ?? global::FrameWork.Data.Switcher.input_settings.Types.matte_type.DefaultInstance; }
            }

            /// <summary>
            /// No field is required, so every instance counts as initialized and BuildParsed never
            /// rejects a message for missing fields.
            /// </summary>
            public override bool IsInitialized {
              get {
                return true;
              }
            }

            /// <summary>
            /// Writes only the fields whose presence flag is set, in ascending field number order.
            /// The field_names indexes follow the sorted name array, so index 4 is
            /// show_source_video_colors and index 0 is brightness.
            /// </summary>
            public override void WriteTo(pb::ICodedOutputStream output) {
              // Reading SerializedSize here computes and caches the total before anything is
              // written.
              int size = SerializedSize;
              string[] field_names = _scopesWindowTypeFieldNames;
              if (hasShowSourceVideoColors) {
                output.WriteBool(100, field_names[4], ShowSourceVideoColors);
              }
              if (hasColor) {
                output.WriteMessage(110, field_names[1], Color);
              }
              if (hasBrightness) {
                output.WriteFloat(120, field_names[0], Brightness);
              }
              if (hasProcamp) {
                output.WriteMessage(130, field_names[3], Procamp);
              }
              if (hasMatte) {
                output.WriteMessage(140, field_names[2], Matte);
              }
            }

            /// <summary>
            /// -1 marks the size as not yet computed; 0 is a real result for a message with no
            /// field set, so it cannot serve as the marker.
            /// </summary>
            private int memoizedSerializedSize = -1;
            public override int SerializedSize {
              get {
                int size = memoizedSerializedSize;
                // The cached value is reused because an instance does not change once its builder
                // has handed it out.
                if (size != -1) return size;

                size = 0;
                if (hasShowSourceVideoColors) {
                  // Each Compute call counts the tag bytes plus the encoded value; for a message
                  // field that includes the length prefix and the nested message size.
                  size += pb::CodedOutputStream.ComputeBoolSize(100, ShowSourceVideoColors);
                }
                if (hasColor) {
                  size += pb::CodedOutputStream.ComputeMessageSize(110, Color);
                }
                if (hasBrightness) {
                  size += pb::CodedOutputStream.ComputeFloatSize(120, Brightness);
                }
                if (hasProcamp) {
                  size += pb::CodedOutputStream.ComputeMessageSize(130, Procamp);
                }
                if (hasMatte) {
                  size += pb::CodedOutputStream.ComputeMessageSize(140, Matte);
                }
                memoizedSerializedSize = size;
                return size;
              }
            }

            #region Lite runtime methods
            /// <summary>
            /// Starts from the type hash and XORs in each present field. Unset fields add nothing,
            /// so two messages with the same present fields and values hash alike, which keeps the
            /// hash in step with Equals.
            /// </summary>
            public override int GetHashCode() {
              int hash = GetType().GetHashCode();
              if (hasShowSourceVideoColors) hash ^= showSourceVideoColors_.GetHashCode();
              if (hasColor) hash ^= color_.GetHashCode();
              if (hasBrightness) hash ^= brightness_.GetHashCode();
              if (hasProcamp) hash ^= procamp_.GetHashCode();
              if (hasMatte) hash ^= matte_.GetHashCode();
              return hash;
            }

            /// <summary>
            /// Two messages are equal only if every presence flag matches and each present value is
            /// equal. For example, a message with show_source_video_colors explicitly set to true
            /// is not equal to the default instance, although both getters return true.
            /// </summary>
            public override bool Equals(object obj) {
              scopes_window_type other = obj as scopes_window_type;
              if ((object) other == null) return false;
              if (hasShowSourceVideoColors != other.hasShowSourceVideoColors || (hasShowSourceVideoColors && !showSourceVideoColors_.Equals(other.showSourceVideoColors_))) return false;
              if (hasColor != other.hasColor || (hasColor && !color_.Equals(other.color_))) return false;
              if (hasBrightness != other.hasBrightness || (hasBrightness && !brightness_.Equals(other.brightness_))) return false;
              if (hasProcamp != other.hasProcamp || (hasProcamp && !procamp_.Equals(other.procamp_))) return false;
              if (hasMatte != other.hasMatte || (hasMatte && !matte_.Equals(other.matte_))) return false;
              return true;
            }

            public override void PrintTo(global::System.IO.TextWriter writer) {
              // The presence flag goes along with each value so PrintField can leave unset fields
              // out of the text.
              PrintField("show_source_video_colors", hasShowSourceVideoColors, showSourceVideoColors_, writer);
              PrintField("color", hasColor, color_, writer);
              PrintField("brightness", hasBrightness, brightness_, writer);
              PrintField("procamp", hasProcamp, procamp_, writer);
              PrintField("matte", hasMatte, matte_, writer);
            }
            #endregion

            /// <summary>
            /// Every ParseFrom overload follows one path: a fresh builder, a merge from the input,
            /// then BuildParsed to get the finished message.
            /// </summary>
            public static scopes_window_type ParseFrom(pb::ByteString data) {
              return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
            }
            public static scopes_window_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
              return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
            }
            public static scopes_window_type ParseFrom(byte[] data) {
              return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
            }
            public static scopes_window_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
              return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
            }
            public static scopes_window_type ParseFrom(global::System.IO.Stream input) {
              return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
            }
            public static scopes_window_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
              return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
            }
            /// <summary>
            /// The delimited forms expect a varint length before the message bytes, so several
            /// messages can be read one after another from a single stream.
            /// </summary>
            public static scopes_window_type ParseDelimitedFrom(global::System.IO.Stream input) {
              return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
            }
            public static scopes_window_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
              return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
            }
            public static scopes_window_type ParseFrom(pb::ICodedInputStream input) {
              return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
            }
            public static scopes_window_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
              return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
            }
            /// <summary>
            /// Returns the same instance without freezing anything; read-only status is tracked by
            /// the builder's flag, not by the message.
            /// </summary>
            private scopes_window_type MakeReadOnly() {
              return this;
            }

            public static Builder CreateBuilder() { return new Builder(); }
            /// <summary>
            /// The new builder shares this instance until its first change, when PrepareBuilder
            /// copies it.
            /// </summary>
            public override Builder ToBuilder() { return CreateBuilder(this); }
            public override Builder CreateBuilderForType() { return new Builder(); }
            public static Builder CreateBuilder(scopes_window_type prototype) {
              return new Builder(prototype);
            }

            #region Nested types
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public sealed partial class Builder : pb::GeneratedBuilderLite<scopes_window_type, scopes_window_type.Builder> {
              protected override Builder ThisBuilder {
                get { return this; }
              }

              /// <summary>
              /// True while result may be shared with others (the default instance, a prototype, or
              /// a message already built). Every mutator must call PrepareBuilder before writing so
              /// that a shared message is never altered.
              /// </summary>
              private bool resultIsReadOnly;
              /// <summary>
              /// The message being assembled; the builder writes straight into its private fields.
              /// </summary>
              private scopes_window_type result;

              #region Constructors
              public Builder()
              {
                result = DefaultInstance;
                resultIsReadOnly = true;
              }

              internal Builder(scopes_window_type cloneFrom)
              {
                result = cloneFrom;
                resultIsReadOnly = true;
              }
              #endregion

              /// <summary>
              /// Copy-on-write step: if result is shared, swaps in a fresh instance and copies the
              /// old values into it with MergeFrom. After this, result belongs to the builder alone
              /// until BuildPartial hands it out.
              /// </summary>
              private scopes_window_type PrepareBuilder() {
                if (resultIsReadOnly) {
                  scopes_window_type original = result;
                  result = new scopes_window_type();
                  resultIsReadOnly = false;
                  // resultIsReadOnly is cleared before this call, so the PrepareBuilder inside
                  // MergeFrom does not copy a second time; a default original returns at once and
                  // leaves every field unset.
                  MergeFrom(original);
                }
                return result;
              }

              public override bool IsInitialized {
                get { return result.IsInitialized; }
              }

              protected override scopes_window_type MessageBeingBuilt {
                get { return PrepareBuilder(); }
              }

              /// <summary>
              /// Points back at the shared default rather than clearing fields, so no copy is made
              /// until the next change.
              /// </summary>
              public override Builder Clear() {
                result = DefaultInstance;
                resultIsReadOnly = true;
                return this;
              }

              /// <summary>
              /// A shared result can be shared again at no cost; a private one is copied into a new
              /// builder so the two builders never write to the same instance.
              /// </summary>
              public override Builder Clone() {
                if (resultIsReadOnly) {
                  return new Builder(result);
                } else {
                  return new Builder().MergeFrom(result);
                }
              }

              public override scopes_window_type DefaultInstanceForType {
                get { return global::FrameWork.Data.Switcher.display_settings.Types.scopes_visual_type.Types.scopes_window_type.DefaultInstance; }
              }

              /// <summary>
              /// Hands out result and marks it shared, so any later change on this builder copies
              /// it first. Calling it twice with no change in between returns the same instance.
              /// </summary>
              public override scopes_window_type BuildPartial() {
                if (resultIsReadOnly) {
                  return result;
                }
                resultIsReadOnly = true;
                return result.MakeReadOnly();
              }

              /// <summary>
              /// Messages of this type take the field-by-field merge below; any other lite message
              /// goes to the base class.
              /// </summary>
              public override Builder MergeFrom(pb::IMessageLite other) {
                if (other is scopes_window_type) {
                  return MergeFrom((scopes_window_type) other);
                } else {
                  base.MergeFrom(other);
                  return this;
                }
              }

              public override Builder MergeFrom(scopes_window_type other) {
                // Merging the default instance adds nothing, so it returns before PrepareBuilder
                // and avoids a copy.
                if (other == global::FrameWork.Data.Switcher.display_settings.Types.scopes_visual_type.Types.scopes_window_type.DefaultInstance) return this;
                PrepareBuilder();
                // Scalar fields from other overwrite the current ones, while the three message
                // fields merge into what is already there.
                if (other.HasShowSourceVideoColors) {
                  ShowSourceVideoColors = other.ShowSourceVideoColors;
                }
                if (other.HasColor) {
                  MergeColor(other.Color);
                }
                if (other.HasBrightness) {
                  Brightness = other.Brightness;
                }
                if (other.HasProcamp) {
                  MergeProcamp(other.Procamp);
                }
                if (other.HasMatte) {
                  MergeMatte(other.Matte);
                }
                return this;
              }

              public override Builder MergeFrom(pb::ICodedInputStream input) {
                return MergeFrom(input, global::Google.ProtocolBuffers.ExtensionRegistry.Empty);
              }

              /// <summary>
              /// Reads tags until the input ends or an end-group tag closes this message. When a
              /// field appears more than once, a later scalar wins and a later message merges into
              /// the earlier one.
              /// </summary>
              public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
                PrepareBuilder();
                uint tag;
                string field_name;
                while (input.ReadTag(out tag, out field_name)) {
                  // Inputs that give a field name in place of a numeric tag report tag 0; the name
                  // is looked up in the sorted array and turned into the matching tag.
                  if(tag == 0 && field_name != null) {
                    int field_ordinal = global::System.Array.BinarySearch(_scopesWindowTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
                    if(field_ordinal >= 0)
                      tag = _scopesWindowTypeFieldTags[field_ordinal];
                    else {
                      // A name not found here goes to ParseUnknownField, and the loop moves on to
                      // the next tag.
                      ParseUnknownField(input, extensionRegistry, tag, field_name);
                      continue;
                    }
                  }
                  switch (tag) {
                    case 0: {
                      // Tag 0 with no name is not a valid field tag, so parsing stops with an
                      // exception.
                      throw pb::InvalidProtocolBufferException.InvalidTag();
                    }
                    default: {
                      // An end-group tag ends this message when it is read as a group inside
                      // another message, and control goes back to the caller.
                      if (pb::WireFormat.IsEndGroupTag(tag)) {
                        return this;
                      }
                      // Tags not listed below go to ParseUnknownField, so input with extra fields
                      // still parses.
                      ParseUnknownField(input, extensionRegistry, tag, field_name);
                      break;
                    }
                    case 800: {
                      // ReadBool writes straight into the backing field and returns whether a
                      // value was read, which becomes the presence flag.
                      result.hasShowSourceVideoColors = input.ReadBool(ref result.showSourceVideoColors_);
                      break;
                    }
                    case 882: {
                      // Starting the sub-builder from the existing color makes a repeated color
                      // field merge into the earlier one instead of replacing it.
                      global::FrameWork.Data.Switcher.display_settings.Types.scopes_visual_type.Types.scopes_window_type.Types.color_type.Builder subBuilder = global::FrameWork.Data.Switcher.display_settings.Types.scopes_visual_type.Types.scopes_window_type.Types.color_type.CreateBuilder();
                      if (result.hasColor) {
                        subBuilder.MergeFrom(Color);
                      }
                      input.ReadMessage(subBuilder, extensionRegistry);
                      // Assigning through the property goes via SetColor, which sets the presence
                      // flag; its PrepareBuilder call does nothing here because the loop already
                      // made result private.
                      Color = subBuilder.BuildPartial();
                      break;
                    }
                    case 965: {
                      // The float comes in as four little-endian bytes, as wire type 5 in tag 965
                      // calls for.
                      result.hasBrightness = input.ReadFloat(ref result.brightness_);
                      break;
                    }
                    case 1042: {
                      global::FrameWork.Data.Switcher.input_settings.Types.procamp_type.Builder subBuilder = global::FrameWork.Data.Switcher.input_settings.Types.procamp_type.CreateBuilder();
                      if (result.hasProcamp) {
                        subBuilder.MergeFrom(Procamp);
                      }
                      input.ReadMessage(subBuilder, extensionRegistry);
                      Procamp = subBuilder.BuildPartial();
                      break;
                    }
                    case 1122: {
                      global::FrameWork.Data.Switcher.input_settings.Types.matte_type.Builder subBuilder = global::FrameWork.Data.Switcher.input_settings.Types.matte_type.CreateBuilder();
                      if (result.hasMatte) {
                        subBuilder.MergeFrom(Matte);
                      }
                      input.ReadMessage(subBuilder, extensionRegistry);
                      Matte = subBuilder.BuildPartial();
                      break;
                    }
                  }
                }

                return this;
              }


              #region Properties
              public bool HasShowSourceVideoColors {
                get { return result.hasShowSourceVideoColors; }
              }
              public bool ShowSourceVideoColors {
                get { return result.ShowSourceVideoColors; }
                set { SetShowSourceVideoColors(value); }
              }
              public Builder SetShowSourceVideoColors(bool value) {
                PrepareBuilder();
                // The presence flag is set even when value equals the default, so true is still
                // written out and counts in Equals.
                result.hasShowSourceVideoColors = true;
                result.showSourceVideoColors_ = value;
                return this;
              }
              public Builder ClearShowSourceVideoColors() {
                PrepareBuilder();
                result.hasShowSourceVideoColors = false;
                // Clearing puts the default true back, so the getter reads the same as on a fresh
                // message.
                result.showSourceVideoColors_ = true;
                return this;
              }

              public bool HasColor {
                get { return result.hasColor; }
              }
              public global::FrameWork.Data.Switcher.display_settings.Types.scopes_visual_type.Types.scopes_window_type.Types.color_type Color {
                get { return result.Color; }
                set { SetColor(value); }
              }
              public Builder SetColor(global::FrameWork.Data.Switcher.display_settings.Types.scopes_visual_type.Types.scopes_window_type.Types.color_type value) {
                // Null is refused; ClearColor is the way to unset the field.
                pb::ThrowHelper.ThrowIfNull(value, "value");
                PrepareBuilder();
                result.hasColor = true;
                result.color_ = value;
                return this;
              }
              public Builder SetColor(global::FrameWork.Data.Switcher.display_settings.Types.scopes_visual_type.Types.scopes_window_type.Types.color_type.Builder builderForValue) {
                pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                PrepareBuilder();
                result.hasColor = true;
                // The sub-builder's Build is used, so the stored color is the finished message and
                // later changes to that builder do not reach it.
                result.color_ = builderForValue.Build();
                return this;
              }
              /// <summary>
              /// Merges field by field only when a non-default color is already present; otherwise
              /// value is stored as is. For example, merging into an unset field just stores value,
              /// with no copy.
              /// </summary>
              public Builder MergeColor(global::FrameWork.Data.Switcher.display_settings.Types.scopes_visual_type.Types.scopes_window_type.Types.color_type value) {
                pb::ThrowHelper.ThrowIfNull(value, "value");
                PrepareBuilder();
                if (result.hasColor &&
                    result.color_ != global::FrameWork.Data.Switcher.display_settings.Types.scopes_visual_type.Types.scopes_window_type.Types.color_type.DefaultInstance) {
                      result.color_ =
                    global::FrameWork.Data.Switcher.display_settings.Types.scopes_visual_type.Types.scopes_window_type.Types.color_type.CreateBuilder(result.color_).MergeFrom(value).BuildPartial();
                } else {
                  result.color_ = value;
                }
                result.hasColor = true;
                return this;
              }
              public Builder ClearColor() {
                PrepareBuilder();
                result.hasColor = false;
                // The backing field goes to null, and the Color getter falls back to the default
                // instance.
                result.color_ = null;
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
                // Clearing puts the default 0.25 back along with clearing the flag.
                result.brightness_ = 0.25F;
                return this;
              }

              public bool HasProcamp {
                get { return result.hasProcamp; }
              }
              public global::FrameWork.Data.Switcher.input_settings.Types.procamp_type Procamp {
                get { return result.Procamp; }
                set { SetProcamp(value); }
              }
              public Builder SetProcamp(global::FrameWork.Data.Switcher.input_settings.Types.procamp_type value) {
                pb::ThrowHelper.ThrowIfNull(value, "value");
                PrepareBuilder();
                result.hasProcamp = true;
                result.procamp_ = value;
                return this;
              }
              public Builder SetProcamp(global::FrameWork.Data.Switcher.input_settings.Types.procamp_type.Builder builderForValue) {
                pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                PrepareBuilder();
                result.hasProcamp = true;
                result.procamp_ = builderForValue.Build();
                return this;
              }
              /// <summary>
              /// Follows the same rule as MergeColor: a present, non-default procamp is merged
              /// field by field, anything else is replaced by value.
              /// </summary>
              public Builder MergeProcamp(global::FrameWork.Data.Switcher.input_settings.Types.procamp_type value) {
                pb::ThrowHelper.ThrowIfNull(value, "value");
                PrepareBuilder();
                if (result.hasProcamp &&
                    result.procamp_ != global::FrameWork.Data.Switcher.input_settings.Types.procamp_type.DefaultInstance) {
                      result.procamp_ =
                    global::FrameWork.Data.Switcher.input_settings.Types.procamp_type.CreateBuilder(result.procamp_).MergeFrom(value).BuildPartial();
                } else {
                  result.procamp_ = value;
                }
                result.hasProcamp = true;
                return this;
              }
              public Builder ClearProcamp() {
                PrepareBuilder();
                result.hasProcamp = false;
                result.procamp_ = null;
                return this;
              }

              public bool HasMatte {
                get { return result.hasMatte; }
              }
              public global::FrameWork.Data.Switcher.input_settings.Types.matte_type Matte {
                get { return result.Matte; }
                set { SetMatte(value); }
              }
              #endregion
            }
            #endregion

            /// <summary>
            /// The static constructor reads SwitcherDisplaySettings.Descriptor and discards the
            /// result, which makes that class run its static initialization before this type is
            /// first used.
            /// </summary>
            static scopes_window_type() {
              object.ReferenceEquals(global::FrameWork.Data.Switcher.SwitcherDisplaySettings.Descriptor, null);
            }
          }

          #endregion

        }

        public sealed partial class Builder : pb::GeneratedBuilderLite<scopes_visual_type, scopes_visual_type.Builder> {
          #region Properties
          /// <summary>
          /// Stores the finished message built from builderForValue and marks vectorscope present;
          /// null is refused.
          /// </summary>
          public Builder SetVectorscope(global::FrameWork.Data.Switcher.display_settings.Types.scopes_visual_type.Types.scopes_window_type.Builder builderForValue) {
            pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            PrepareBuilder();
            result.hasVectorscope = true;
            result.vectorscope_ = builderForValue.Build();
            return this;
          }
          /// <summary>
          /// When a non-default vectorscope is already present, value is merged into a copy of it
          /// through this message's Builder; otherwise value is stored directly. Either way the
          /// field ends up present.
          /// </summary>
          public Builder MergeVectorscope(global::FrameWork.Data.Switcher.display_settings.Types.scopes_visual_type.Types.scopes_window_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            if (result.hasVectorscope &&
                result.vectorscope_ != global::FrameWork.Data.Switcher.display_settings.Types.scopes_visual_type.Types.scopes_window_type.DefaultInstance) {
                  result.vectorscope_ =
                global::FrameWork.Data.Switcher.display_settings.Types.scopes_visual_type.Types.scopes_window_type.CreateBuilder(result.vectorscope_).MergeFrom(value).BuildPartial();
            } else {
              result.vectorscope_ = value;
            }
            result.hasVectorscope = true;
            return this;
          }
          /// <summary>
          /// Unsets vectorscope and drops the stored message; as with the other message fields, the
          /// getter then returns the default instance instead of null.
          /// </summary>
          public Builder ClearVectorscope() {
            PrepareBuilder();
            result.hasVectorscope = false;
            result.vectorscope_ = null;
            return this;
          }
          #endregion
        }
        #endregion

      }
      #endregion

    }
    #endregion
  }
  #endregion

}

#endregion Designer generated code
