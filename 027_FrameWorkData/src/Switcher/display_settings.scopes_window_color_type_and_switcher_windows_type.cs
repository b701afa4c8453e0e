/*
 * Defines protocol-buffer lite messages nested inside display_settings: builder members that set,
 * merge and clear a matte on scopes_window_type; color_type, which holds three optional floats
 * with defaults 0.7, 1 and 0.7; the scopes_source_enum; and switcher_windows_type, which holds two
 * optional int64 values. Each message's Builder keeps a result that starts out shared and
 * read-only, and PrepareBuilder copies it on the first change, so a message that has already been
 * handed out is not altered. Parsing runs ParseFrom, then a fresh Builder, then MergeFrom over the
 * input (each tag is mapped to a field), then BuildParsed. Writing reads SerializedSize, which is
 * cached after the first computation, and WriteTo emits only the fields whose has-flag is set.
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
      public sealed partial class scopes_visual_type : pb::GeneratedMessageLite<scopes_visual_type, scopes_visual_type.Builder> {
        public static partial class Types {
          public sealed partial class scopes_window_type : pb::GeneratedMessageLite<scopes_window_type, scopes_window_type.Builder> {
            public sealed partial class Builder : pb::GeneratedBuilderLite<scopes_window_type, scopes_window_type.Builder> {
              /// <summary>
              /// Marks the matte present and stores the given message as it is. A null argument
              /// throws in ThrowIfNull before PrepareBuilder runs, so a failed call leaves the
              /// builder's result untouched.
              /// </summary>
              public scopes_window_type.Builder SetMatte(global::FrameWork.Data.Switcher.input_settings.Types.matte_type value) {
                pb::ThrowHelper.ThrowIfNull(value, "value");
                PrepareBuilder();
                result.hasMatte = true;
                result.matte_ = value;
                return this;
              }
              /// <summary>
              /// Stores the message that builderForValue.Build() returns at the moment of this
              /// call, not the builder itself.
              /// </summary>
              public scopes_window_type.Builder SetMatte(global::FrameWork.Data.Switcher.input_settings.Types.matte_type.Builder builderForValue) {
                pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                PrepareBuilder();
                result.hasMatte = true;
                result.matte_ = builderForValue.Build();
                return this;
              }
              /// <summary>
              /// When a matte is already set and is not matte_type's DefaultInstance, value is
              /// merged into a builder seeded with the current matte and finished with
              /// BuildPartial. Otherwise value simply replaces the matte. Either way, hasMatte ends
              /// up true.
              /// </summary>
              public scopes_window_type.Builder MergeMatte(global::FrameWork.Data.Switcher.input_settings.Types.matte_type value) {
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
              /// Resets both the has-flag and the stored reference; the field becomes null, not the
              /// default instance.
              /// </summary>
              public scopes_window_type.Builder ClearMatte() {
                PrepareBuilder();
                result.hasMatte = false;
                result.matte_ = null;
                return this;
              }
            }
            #region Nested types
            /// <summary>
            /// Holds the message types nested under scopes_window_type.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public static class Types {
              /// <summary>
              /// Holds three optional floats. Red, Green and Blue return their defaults when unset,
              /// so only HasRed, HasGreen and HasBlue tell an unset channel from one explicitly set
              /// to the default value.
              /// </summary>
              [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
              public sealed class color_type : pb::GeneratedMessageLite<color_type, color_type.Builder> {
                private static readonly color_type defaultInstance = new color_type().MakeReadOnly();
                /// <summary>
                /// The names are in ordinal order because MergeFrom looks them up with
                /// Array.BinarySearch. _colorTypeFieldTags is parallel to this array (blue→821,
                /// green→813, red→805), so reordering either array breaks the name lookup.
                /// </summary>
                private static readonly string[] _colorTypeFieldNames = new string[] { "blue", "green", "red" };
                /// <summary>
                /// Each tag is the field number times 8 plus wire type 5 (32-bit): red 100×8+5=805,
                /// green 101×8+5=813, blue 102×8+5=821.
                /// </summary>
                private static readonly uint[] _colorTypeFieldTags = new uint[] { 821, 813, 805 };
                #region Constructors
                /// <summary>
                /// Reading the descriptor forces SwitcherDisplaySettings' static initialization the
                /// first time color_type is touched; the local variable itself is never used.
                /// </summary>
                static color_type() {
                  object o = global::FrameWork.Data.Switcher.SwitcherDisplaySettings.Descriptor;
                }
                #endregion
                #region Fields
                public const int RedFieldNumber = 100;
                private bool hasRed;
                /// <summary>
                /// Reported by Red whenever hasRed is false, and restored by ClearRed.
                /// </summary>
                private float red_ = 0.7f;

                public const int GreenFieldNumber = 101;
                private bool hasGreen;
                private float green_ = 1f;

                public const int BlueFieldNumber = 102;
                private bool hasBlue;
                private float blue_ = 0.7f;

                /// <summary>
                /// -1 means the size has not been computed yet; SerializedSize replaces it on the
                /// first read.
                /// </summary>
                private int memoizedSerializedSize = -1;
                #endregion

                /// <summary>
                /// The constructor is private, so instances come only from defaultInstance and from
                /// the Builder.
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

                #region Properties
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
                #endregion

                /// <summary>
                /// No field is required, so every instance counts as initialized.
                /// </summary>
                public override bool IsInitialized {
                  get {
                    return true;
                  }
                }

                /// <summary>
                /// Fields are written in field-number order. field_names is alphabetical, so the
                /// indices run backwards: red is at index 2 and blue at index 0. Reading
                /// SerializedSize first leaves the size cached.
                /// </summary>
                public override void WriteTo(pb::ICodedOutputStream output) {
                  int size = SerializedSize;
                  string[] field_names = _colorTypeFieldNames;
                  if (hasRed) {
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
                /// Worked example: tags 805, 813 and 821 are above 127, so each varint tag takes
                /// two bytes, and a float adds four, giving 6 bytes per set field. With all three
                /// set the size is 18; with none set it is 0. The first result is kept in
                /// memoizedSerializedSize.
                /// </summary>
                public override int SerializedSize {
                  get {
                    int size = memoizedSerializedSize;
                    if (size != -1) return size;

                    size = 0;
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
                /// <summary>
                /// Starts from the type's hash, so equal values in a different message type hash
                /// differently. Only set fields are XORed in, which matches Equals ignoring the
                /// values of unset fields.
                /// </summary>
                public override int GetHashCode() {
                  int hash = GetType().GetHashCode();
                  if (hasRed) hash ^= red_.GetHashCode();
                  if (hasGreen) hash ^= green_.GetHashCode();
                  if (hasBlue) hash ^= blue_.GetHashCode();
                  return hash;
                }

                /// <summary>
                /// Two messages are equal when every has-flag matches and every set value matches.
                /// An unset field's stored value is never compared. float.Equals treats two NaNs as
                /// equal, unlike ==.
                /// </summary>
                public override bool Equals(object obj) {
                  color_type other = obj as color_type;
                  if (other == null) return false;
                  if (hasRed != other.hasRed || (hasRed && !red_.Equals(other.red_))) return false;
                  if (hasGreen != other.hasGreen || (hasGreen && !green_.Equals(other.green_))) return false;
                  if (hasBlue != other.hasBlue || (hasBlue && !blue_.Equals(other.blue_))) return false;
                  return true;
                }

                /// <summary>
                /// Passes each has-flag along with the value, so PrintField can tell which fields
                /// are present.
                /// </summary>
                public override void PrintTo(global::System.IO.TextWriter writer) {
                  PrintField("red", hasRed, red_, writer);
                  PrintField("green", hasGreen, green_, writer);
                  PrintField("blue", hasBlue, blue_, writer);
                }

                /// <summary>
                /// Every ParseFrom overload takes the same path: a fresh Builder, MergeFrom over
                /// the input (with the given registry or with none), then BuildParsed. Only the
                /// kind of input differs.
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
                /// Reads a length-prefixed message, so several messages can follow one another in
                /// one stream.
                /// </summary>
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
                /// Returns this unchanged. The read-only state lives in the builder's
                /// resultIsReadOnly flag, not in the message.
                /// </summary>
                private color_type MakeReadOnly() {
                  return this;
                }

                public static Builder CreateBuilder() { return new Builder(); }
                /// <summary>
                /// The new builder shares this message and copies it only on its first change.
                /// </summary>
                public override Builder ToBuilder() { return CreateBuilder(this); }
                public override Builder CreateBuilderForType() { return new Builder(); }
                public static Builder CreateBuilder(color_type prototype) {
                  return new Builder(prototype);
                }

                /// <summary>
                /// Holds a single result. While resultIsReadOnly is true, result may be shared (the
                /// default instance, a prototype, or a message already built) and must not be
                /// written to.
                /// </summary>
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                public sealed class Builder : pb::GeneratedBuilderLite<color_type, Builder> {
                  private bool resultIsReadOnly;
                  private color_type result;

                  protected override Builder ThisBuilder {
                    get { return this; }
                  }

                  /// <summary>
                  /// A new builder points at the shared default instance; no copy is made until
                  /// something is set.
                  /// </summary>
                  public Builder() {
                    result = DefaultInstance;
                    resultIsReadOnly = true;
                  }
                  /// <summary>
                  /// The prototype is shared rather than copied; PrepareBuilder copies it before
                  /// the first write.
                  /// </summary>
                  internal Builder(color_type cloneFrom) {
                    result = cloneFrom;
                    resultIsReadOnly = true;
                  }

                  /// <summary>
                  /// Copy-on-write step: it allocates a fresh message and clears the flag before
                  /// calling MergeFrom. MergeFrom calls PrepareBuilder again through the setters;
                  /// if the flag were still true at that point, the call would recurse without end.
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

                  /// <summary>
                  /// Goes through PrepareBuilder, so the base class writing through this property
                  /// never touches a shared instance.
                  /// </summary>
                  protected override color_type MessageBeingBuilt {
                    get { return PrepareBuilder(); }
                  }

                  /// <summary>
                  /// Repoints the builder at the default instance instead of clearing fields, so
                  /// the next setter allocates a fresh copy.
                  /// </summary>
                  public override Builder Clear() {
                    result = DefaultInstance;
                    resultIsReadOnly = true;
                    return this;
                  }

                  /// <summary>
                  /// A read-only result can be shared by both builders. A writable one is copied
                  /// into a new builder, so the two builders never write to the same object.
                  /// </summary>
                  public override Builder Clone() {
                    if (resultIsReadOnly) {
                      return new Builder(result);
                    } else {
                      return new Builder().MergeFrom(result);
                    }
                  }

                  public override color_type DefaultInstanceForType {
                    get { return global::FrameWork.Data.Switcher.display_settings.Types.scopes_visual_type.Types.scopes_window_type.Types.color_type.DefaultInstance; }
                  }

                  /// <summary>
                  /// Marks the result read-only and returns it. A later setter on this builder
                  /// copies it first, so the returned message keeps its values. No initialization
                  /// check is made here.
                  /// </summary>
                  public override color_type BuildPartial() {
                    if (resultIsReadOnly) {
                      return result;
                    }
                    resultIsReadOnly = true;
                    return result.MakeReadOnly();
                  }

                  /// <summary>
                  /// Dispatches a color_type to the typed overload; any other message type goes to
                  /// the base class.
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
                  /// Returns early on the shared DefaultInstance (a reference comparison), since it
                  /// has no field set. Only the fields set in other are copied, through the
                  /// setters, so they become set here too; fields unset in other keep this
                  /// builder's values.
                  /// </summary>
                  public override Builder MergeFrom(color_type other) {
                    if (other == global::FrameWork.Data.Switcher.display_settings.Types.scopes_visual_type.Types.scopes_window_type.Types.color_type.DefaultInstance) return this;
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
                  /// Parses with an empty extension registry.
                  /// </summary>
                  public override Builder MergeFrom(pb::ICodedInputStream input) {
                    return MergeFrom(input, pb::ExtensionRegistry.Empty);
                  }

                  /// <summary>
                  /// Reads tags until ReadTag returns false. A tag of 0 with a field name means the
                  /// input named the field instead of numbering it; the name is mapped through the
                  /// sorted arrays, so "green" gives index 1, which gives tag 813. An unknown name
                  /// is handed to ParseUnknownField and the loop moves on.
                  /// </summary>
                  public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
                    PrepareBuilder();
                    uint tag;
                    string field_name;
                    while (input.ReadTag(out tag, out field_name)) {
                      if(tag == 0 && field_name != null) {
                        int field_ordinal = global::System.Array.BinarySearch(_colorTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
                        if(field_ordinal >= 0)
                          tag = _colorTypeFieldTags[field_ordinal];
                        else {
                          ParseUnknownField(input, extensionRegistry, tag, field_name);
                          continue;
                        }
                      }
                      // Tag 0 without a known name throws InvalidTag. An end-group tag ends this
                      // message's parse early, so an enclosing group parse can resume. Any other
                      // unexpected tag goes to ParseUnknownField.
                      switch (tag) {
                        case 0: {
                          throw pb::InvalidProtocolBufferException.InvalidTag();
                        }
                        default: {
                          if (pb::WireFormat.IsEndGroupTag(tag)) {
                            return this;
                          }
                          ParseUnknownField(input, extensionRegistry, tag, field_name);
                          break;
                        }
                        // ReadFloat fills the field by ref, and its return value becomes the
                        // has-flag.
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
                  /// Sets the value and the flag together; any float is accepted, with no range
                  /// check.
                  /// </summary>
                  public Builder SetRed(float value) {
                    PrepareBuilder();
                    result.hasRed = true;
                    result.red_ = value;
                    return this;
                  }
                  /// <summary>
                  /// Restores the default 0.7 rather than 0, so Red after ClearRed matches an
                  /// instance on which red was never set.
                  /// </summary>
                  public Builder ClearRed() {
                    PrepareBuilder();
                    result.hasRed = false;
                    result.red_ = 0.7f;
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
                  /// <summary>
                  /// Green's default is 1, not 0.7 like the other two channels.
                  /// </summary>
                  public Builder ClearGreen() {
                    PrepareBuilder();
                    result.hasGreen = false;
                    result.green_ = 1F;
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
                  /// <summary>
                  /// Restores blue's default of 0.7.
                  /// </summary>
                  public Builder ClearBlue() {
                    PrepareBuilder();
                    result.hasBlue = false;
                    result.blue_ = 0.7f;
                    return this;
                  }
                }
              }
            }
            #endregion
          }
          #region Enums
          /// <summary>
          /// Values 0 through 8 are distinct sources; the names after scopes_source_simulated_clean
          /// reuse earlier values as aliases. Enum.ToString or GetName on an aliased value may
          /// return any one of its names, so compare these values numerically, not by name.
          /// </summary>
          public enum scopes_source_enum {
            scopes_source_none = 0,
            scopes_source_output = 1,
            scopes_source_clean = 2,
            scopes_source_main = 3,
            scopes_source_preview = 4,
            scopes_source_physical = 5,
            scopes_source_simulated = 6,
            scopes_source_simulated_clean = 7,
            // The names the ISO monitors use: program, its clean feed, preview, a physical input,
            // and a simulated (DDR or M/E) input.
            enum_scope_program = scopes_source_output,
            enum_scope_program_clean = scopes_source_clean,
            enum_scope_preview = scopes_source_preview,
            enum_scope_input = scopes_source_physical,
            enum_scope_ddr = scopes_source_simulated,
            // The names the remote-capture scopes use: an input's fill and a virtual input's.
            SCOPES_SOURCE_INPUT_FILL = scopes_source_physical,
            SCOPES_SOURCE_MONITOR_FILL_VIRTUAL = scopes_source_simulated,
            // The scopes' default source: all of the multiviewer's (DVM) sources, a source of its own.
            scopes_source_dvm_all = 8,
          }
          #endregion
        }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed partial class switcher_windows_type : pb::GeneratedMessageLite<switcher_windows_type, switcher_windows_type.Builder> {
        /// <summary>
        /// Holds two optional int64 values that default to 0. It uses the same shared-default and
        /// copy-on-write builder pattern as color_type.
        /// </summary>
        private static readonly switcher_windows_type defaultInstance = new switcher_windows_type().MakeReadOnly();
        /// <summary>
        /// "hwnd_container" sorts before "hwnd_previews", as BinarySearch requires. Each tag is the
        /// field number times 8 plus wire type 0 (varint): 100×8=800 and 110×8=880.
        /// </summary>
        private static readonly string[] _switcherWindowsTypeFieldNames = new string[] { "hwnd_container", "hwnd_previews" };
        private static readonly uint[] _switcherWindowsTypeFieldTags = new uint[] { 800, 880 };

        #region Fields
        public const int HwndContainerFieldNumber = 100;
        private bool hasHwndContainer;
        private long hwndContainer_;

        public const int HwndPreviewsFieldNumber = 110;
        private bool hasHwndPreviews;
        private long hwndPreviews_;

        /// <summary>
        /// -1 marks the size as not yet computed.
        /// </summary>
        private int memoizedSerializedSize = -1;
        #endregion

        private switcher_windows_type() { }

        public static switcher_windows_type DefaultInstance {
          get { return defaultInstance; }
        }

        public override switcher_windows_type DefaultInstanceForType {
          get { return DefaultInstance; }
        }

        protected override switcher_windows_type ThisMessage {
          get { return this; }
        }

        #region Properties
        public bool HasHwndContainer {
          get { return hasHwndContainer; }
        }
        public long HwndContainer {
          get { return hwndContainer_; }
        }

        public bool HasHwndPreviews {
          get { return hasHwndPreviews; }
        }
        public long HwndPreviews {
          get { return hwndPreviews_; }
        }
        #endregion

        public override bool IsInitialized {
          get {
            return true;
          }
        }

        /// <summary>
        /// Writes hwnd_container (field 100) before hwnd_previews (field 110), matching the order
        /// of the name array.
        /// </summary>
        public override void WriteTo(pb::ICodedOutputStream output) {
          int size = SerializedSize;
          string[] field_names = _switcherWindowsTypeFieldNames;
          if (hasHwndContainer) {
            output.WriteInt64(100, field_names[0], HwndContainer);
          }
          if (hasHwndPreviews) {
            output.WriteInt64(110, field_names[1], HwndPreviews);
          }
        }

        /// <summary>
        /// Worked example: tags 800 and 880 each take two bytes. A value of 0 adds one byte, giving
        /// 3; a negative value is encoded in ten bytes, giving 12. So both fields set to negative
        /// values total 24.
        /// </summary>
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;

            size = 0;
            if (hasHwndContainer) {
              size += pb::CodedOutputStream.ComputeInt64Size(100, HwndContainer);
            }
            if (hasHwndPreviews) {
              size += pb::CodedOutputStream.ComputeInt64Size(110, HwndPreviews);
            }
            memoizedSerializedSize = size;
            return size;
          }
        }
        /// <summary>
        /// XORs in only the set fields, so two messages that Equals accepts get the same hash.
        /// </summary>
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
          if (hasHwndContainer) hash ^= hwndContainer_.GetHashCode();
          if (hasHwndPreviews) hash ^= hwndPreviews_.GetHashCode();
          return hash;
        }

        /// <summary>
        /// Compares each has-flag first and each value only when the field is set, as color_type
        /// does.
        /// </summary>
        public override bool Equals(object obj) {
          switcher_windows_type other = obj as switcher_windows_type;
          if (other == null) return false;
          if (hasHwndContainer != other.hasHwndContainer || (hasHwndContainer && !hwndContainer_.Equals(other.hwndContainer_))) return false;
          if (hasHwndPreviews != other.hasHwndPreviews || (hasHwndPreviews && !hwndPreviews_.Equals(other.hwndPreviews_))) return false;
          return true;
        }

        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("hwnd_container", hasHwndContainer, hwndContainer_, writer);
          PrintField("hwnd_previews", hasHwndPreviews, hwndPreviews_, writer);
        }

        public static switcher_windows_type ParseFrom(pb::ByteString data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static switcher_windows_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static switcher_windows_type ParseFrom(byte[] data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static switcher_windows_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static switcher_windows_type ParseFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static switcher_windows_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        /// <summary>
        /// Unlike color_type, this message offers only the registry-free delimited overload.
        /// </summary>
        public static switcher_windows_type ParseDelimitedFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
        }

        public static Builder CreateBuilder() { return new Builder(); }
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(switcher_windows_type prototype) {
          return new Builder(prototype);
        }

        private switcher_windows_type MakeReadOnly() {
          return this;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed partial class Builder : pb::GeneratedBuilderLite<switcher_windows_type, Builder> {
          /// <summary>
          /// Follows the same copy-on-write contract: result may be shared while resultIsReadOnly
          /// is true.
          /// </summary>
          private bool resultIsReadOnly;
          private switcher_windows_type result;

          protected override Builder ThisBuilder {
            get { return this; }
          }

          public Builder() {
            result = DefaultInstance;
            resultIsReadOnly = true;
          }
          internal Builder(switcher_windows_type cloneFrom) {
            result = cloneFrom;
            resultIsReadOnly = true;
          }

          /// <summary>
          /// Clears the flag before MergeFrom, for the same reason as in color_type's builder: the
          /// setters MergeFrom calls would otherwise re-enter this copy.
          /// </summary>
          private switcher_windows_type PrepareBuilder() {
            if (resultIsReadOnly) {
              switcher_windows_type original = result;
              result = new switcher_windows_type();
              resultIsReadOnly = false;
              MergeFrom(original);
            }
            return result;
          }

          public override bool IsInitialized {
            get { return result.IsInitialized; }
          }

          protected override switcher_windows_type MessageBeingBuilt {
            get { return PrepareBuilder(); }
          }

          public override Builder Clear() {
            result = DefaultInstance;
            resultIsReadOnly = true;
            return this;
          }

          /// <summary>
          /// Shares a read-only result; a writable one is copied, so the two builders never write
          /// to one object.
          /// </summary>
          public override Builder Clone() {
            if (resultIsReadOnly) {
              return new Builder(result);
            } else {
              return new Builder().MergeFrom(result);
            }
          }

          public override switcher_windows_type DefaultInstanceForType {
            get { return global::FrameWork.Data.Switcher.display_settings.Types.switcher_windows_type.DefaultInstance; }
          }

          /// <summary>
          /// Freezes the result in this builder's view; the next setter copies it first, leaving
          /// the returned message unchanged.
          /// </summary>
          public override switcher_windows_type BuildPartial() {
            if (resultIsReadOnly) {
              return result;
            }
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }

          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is switcher_windows_type) {
              return MergeFrom((switcher_windows_type) other);
            } else {
              base.MergeFrom(other);
              return this;
            }
          }

          /// <summary>
          /// The default instance has nothing set, so it merges nothing. Each field set in other
          /// overwrites this builder's value and becomes set.
          /// </summary>
          public override Builder MergeFrom(switcher_windows_type other) {
            if (other == global::FrameWork.Data.Switcher.display_settings.Types.switcher_windows_type.DefaultInstance) return this;
            PrepareBuilder();
            if (other.HasHwndContainer) {
              HwndContainer = other.HwndContainer;
            }
            if (other.HasHwndPreviews) {
              HwndPreviews = other.HwndPreviews;
            }
            return this;
          }

          public override Builder MergeFrom(pb::ICodedInputStream input) {
            return MergeFrom(input, pb::ExtensionRegistry.Empty);
          }

          /// <summary>
          /// Same loop as color_type: a named field is mapped to its tag through the sorted arrays,
          /// tag 0 throws, an end-group tag returns, and unknown tags go to ParseUnknownField.
          /// </summary>
          public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            PrepareBuilder();
            uint tag;
            string field_name;
            while (input.ReadTag(out tag, out field_name)) {
              if(tag == 0 && field_name != null) {
                int field_ordinal = global::System.Array.BinarySearch(_switcherWindowsTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
                if(field_ordinal >= 0)
                  tag = _switcherWindowsTypeFieldTags[field_ordinal];
                else {
                  ParseUnknownField(input, extensionRegistry, tag, field_name);
                  continue;
                }
              }
              switch (tag) {
                case 0: {
                  throw pb::InvalidProtocolBufferException.InvalidTag();
                }
                default: {
                  if (pb::WireFormat.IsEndGroupTag(tag)) {
                    return this;
                  }
                  ParseUnknownField(input, extensionRegistry, tag, field_name);
                  break;
                }
                case 800: {
                  // ReadInt64 writes the value by ref and reports success as the has-flag.
                  result.hasHwndContainer = input.ReadInt64(ref result.hwndContainer_);
                  break;
                }
                case 880: {
                  result.hasHwndPreviews = input.ReadInt64(ref result.hwndPreviews_);
                  break;
                }
              }
            }
            return this;
          }

          public bool HasHwndContainer {
            get { return result.hasHwndContainer; }
          }
          public long HwndContainer {
            get { return result.HwndContainer; }
            set { SetHwndContainer(value); }
          }
          /// <summary>
          /// Any long is accepted; 0 becomes explicitly set, which differs from the unset state.
          /// </summary>
          public Builder SetHwndContainer(long value) {
            PrepareBuilder();
            result.hasHwndContainer = true;
            result.hwndContainer_ = value;
            return this;
          }
          /// <summary>
          /// Resets the value to 0, the same as an instance on which the field was never set.
          /// </summary>
          public Builder ClearHwndContainer() {
            PrepareBuilder();
            result.hasHwndContainer = false;
            result.hwndContainer_ = 0;
            return this;
          }

          public bool HasHwndPreviews {
            get { return result.hasHwndPreviews; }
          }
          public long HwndPreviews {
            get { return result.HwndPreviews; }
            set { SetHwndPreviews(value); }
          }
          /// <summary>
          /// Sets the value and the flag together, with no check on the range.
          /// </summary>
          public Builder SetHwndPreviews(long value) {
            PrepareBuilder();
            result.hasHwndPreviews = true;
            result.hwndPreviews_ = value;
            return this;
          }
          /// <summary>
          /// Resets the value to 0 and the flag to false.
          /// </summary>
          public Builder ClearHwndPreviews() {
            PrepareBuilder();
            result.hasHwndPreviews = false;
            result.hwndPreviews_ = 0;
            return this;
          }
        }
      }
    }
    #endregion
  }
  #endregion

}

#endregion Designer generated code
