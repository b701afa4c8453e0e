/*
 * Defines three immutable protocol-buffer lite message types for a switcher's UI settings.
 * settings_ui holds three ordered lists: one of video_source_desc entries and two of audio_io_desc
 * entries. Each video_source_desc may also carry a nested tally_type with two flags. Every message
 * is read-only once built, and its nested Builder changes it by copy-on-write: it clones the
 * shared instance on the first change and freezes it again in BuildPartial. Parsing runs
 * CreateBuilder, MergeFrom over a coded stream and then BuildParsed. WriteTo and SerializedSize
 * emit only fields whose has-flag is set or whose list is non-empty.
 */
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;

namespace FrameWork.Data.Switcher {
  #region Messages
  /// <summary>
  /// Top-level message with three repeated fields. Each is stored as a PopsicleList that
  /// MakeReadOnly freezes once the message is built. A default instance with all three lists empty
  /// is shared by every builder that has not yet been changed.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class settings_ui : pb::GeneratedMessageLite<settings_ui, settings_ui.Builder> {
    /// <summary>
    /// Shared empty instance. New builders point at it, and the typed Builder MergeFrom returns at
    /// once when handed this exact reference, so merging an empty message does no work.
    /// </summary>
    private static readonly settings_ui defaultInstance = new settings_ui().MakeReadOnly();
    /// <summary>
    /// Field names in ordinal sorted order, which the Array.BinarySearch in the Builder's MergeFrom
    /// needs. The index a name is found at selects the tag at the same index in
    /// _settingsUiFieldTags.
    /// </summary>
    private static readonly string[] _settingsUiFieldNames = new string[] { "audio_inputs", "audio_outputs", "video_sources" };
    /// <summary>
    /// Wire tags aligned with the names above. Each is the field number shifted left three bits
    /// plus wire type 2 (length-delimited): audio_inputs 20*8+2=162, audio_outputs 21*8+2=170,
    /// video_sources 10*8+2=82.
    /// </summary>
    private static readonly uint[] _settingsUiFieldTags = new uint[] { 162, 170, 82 };

    /// <summary>
    /// Private, so instances come only from the static default or from a Builder, which keeps a
    /// built message from being changed from outside.
    /// </summary>
    private settings_ui() { }

    public static settings_ui DefaultInstance {
      get { return defaultInstance; }
    }

    /// <summary>
    /// Lets base-class code reach the shared empty instance through any existing message of this
    /// type.
    /// </summary>
    public override settings_ui DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    /// <summary>
    /// Gives the generic base class the concrete message type without a cast.
    /// </summary>
    protected override settings_ui ThisMessage {
      get { return this; }
    }

    #region Nested types
    /// <summary>
    /// Holds the element message types stored in settings_ui's three lists.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static class Types {
      /// <summary>
      /// One video source: an optional name that reads as "NONE" when unset, an optional int32 row
      /// number and an optional nested tally_type.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed class video_source_desc : pb::GeneratedMessageLite<video_source_desc, video_source_desc.Builder> {
        private static readonly video_source_desc defaultInstance = new video_source_desc().MakeReadOnly();
        /// <summary>
        /// Names sorted for binary search. Index 0 maps to tag 82 (field 10, 10*8+2,
        /// length-delimited string), index 1 to 240 (field 30, 30*8+0, varint) and index 2 to 322
        /// (field 40, 40*8+2, length-delimited nested message).
        /// </summary>
        private static readonly string[] _videoSourceDescFieldNames = new string[] { "default_name", "switcher_row_number", "tally" };
        private static readonly uint[] _videoSourceDescFieldTags = new uint[] { 82, 240, 322 };

        private video_source_desc() { }

        public static video_source_desc DefaultInstance {
          get { return defaultInstance; }
        }

        public override video_source_desc DefaultInstanceForType {
          get { return DefaultInstance; }
        }

        protected override video_source_desc ThisMessage {
          get { return this; }
        }

        #region Nested types
        /// <summary>
        /// Holds the nested tally message used by video_source_desc.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static class Types {
          /// <summary>
          /// Two optional boolean flags, each paired with a has-flag so that "explicitly false" and
          /// "never set" stay distinguishable.
          /// </summary>
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          public sealed class tally_type : pb::GeneratedMessageLite<tally_type, tally_type.Builder> {
            private static readonly tally_type defaultInstance = new tally_type().MakeReadOnly();
            /// <summary>
            /// Alphabetical order puts is_on_preview at index 0 before is_on_program at index 1,
            /// even though program has the lower field number. WriteTo therefore picks index 1 for
            /// program and index 0 for preview.
            /// </summary>
            private static readonly string[] _tallyTypeFieldNames = new string[] { "is_on_preview", "is_on_program" };
            /// <summary>
            /// Varint tags aligned with the names: is_on_preview 11*8+0=88 and is_on_program
            /// 10*8+0=80.
            /// </summary>
            private static readonly uint[] _tallyTypeFieldTags = new uint[] { 88, 80 };

            private tally_type() { }

            public static tally_type DefaultInstance {
              get { return defaultInstance; }
            }

            public override tally_type DefaultInstanceForType {
              get { return DefaultInstance; }
            }

            protected override tally_type ThisMessage {
              get { return this; }
            }
            
            /// <summary>
            /// The getter returns the stored value even when unset, which is false by default.
            /// Callers check HasIsOnProgram to tell an unset field from one explicitly set to
            /// false.
            /// </summary>
            public const int IsOnProgramFieldNumber = 10;
            private bool hasIsOnProgram;
            private bool isOnProgram_;
            public bool HasIsOnProgram {
               get { return hasIsOnProgram; }
            }
            public bool IsOnProgram {
               get { return isOnProgram_; }
            }
            
            /// <summary>
            /// Field 11, stored and reported the same way as IsOnProgram.
            /// </summary>
            public const int IsOnPreviewFieldNumber = 11;
            private bool hasIsOnPreview;
            private bool isOnPreview_;
            public bool HasIsOnPreview {
               get { return hasIsOnPreview; }
            }
            public bool IsOnPreview {
               get { return isOnPreview_; }
            }
            
            /// <summary>
            /// No field is required, so this returns true whatever is set, and initialization
            /// checks during parsing or building always pass.
            /// </summary>
            public override bool IsInitialized {
              get {
                return true;
              }
            }
            
            /// <summary>
            /// Writes only set fields, in field-number order: program (10) then preview (11).
            /// Reading SerializedSize first fills the memoized size before any bytes are written.
            /// </summary>
            public override void WriteTo(pb::ICodedOutputStream output) {
              int size = SerializedSize;
              string[] field_names = _tallyTypeFieldNames;
              if (hasIsOnProgram) {
                output.WriteBool(10, field_names[1], IsOnProgram);
              }
              if (hasIsOnPreview) {
                output.WriteBool(11, field_names[0], IsOnPreview);
              }
            }
            
            /// <summary>
            /// -1 marks the size as not yet computed. The cached value relies on the message not
            /// changing after its size has been read.
            /// </summary>
            private int memoizedSerializedSize = -1;
            /// <summary>
            /// Adds tag bytes plus value bytes for each set field. With both flags set, each bool
            /// takes one tag byte and one value byte, giving 4; with neither set the size is 0.
            /// </summary>
            public override int SerializedSize {
              get {
                int size = memoizedSerializedSize;
                if (size != -1) return size;
                
                size = 0;
                if (hasIsOnProgram) {
                  size += pb::CodedOutputStream.ComputeBoolSize(10, IsOnProgram);
                }
                if (hasIsOnPreview) {
                  size += pb::CodedOutputStream.ComputeBoolSize(11, IsOnPreview);
                }
                memoizedSerializedSize = size;
                return size;
              }
            }
            
            /// <summary>
            /// Starts from the type's hash and XORs in each set value only. Unset fields do not
            /// change it, which matches Equals ignoring values behind a cleared has-flag.
            /// </summary>
            public override int GetHashCode() {
              int hash = GetType().GetHashCode();
              if (hasIsOnProgram) hash ^= isOnProgram_.GetHashCode();
              if (hasIsOnPreview) hash ^= isOnPreview_.GetHashCode();
              return hash;
            }
            
            /// <summary>
            /// Equal only when the has-flags match field by field and every set value matches. An
            /// unset flag is not equal to one explicitly set to false.
            /// </summary>
            public override bool Equals(object obj) {
              tally_type other = obj as tally_type;
              if (other == null) return false;
              if (hasIsOnProgram != other.hasIsOnProgram
                  || (hasIsOnProgram && !isOnProgram_.Equals(other.isOnProgram_))) return false;
              if (hasIsOnPreview != other.hasIsOnPreview
                  || (hasIsOnPreview && !isOnPreview_.Equals(other.isOnPreview_))) return false;
              return true;
            }
            
            /// <summary>
            /// Writes a text form keyed by the proto field names, passing each has-flag along with
            /// its value.
            /// </summary>
            public override void PrintTo(global::System.IO.TextWriter writer) {
              PrintField("is_on_program", hasIsOnProgram, isOnProgram_, writer);
              PrintField("is_on_preview", hasIsOnPreview, isOnPreview_, writer);
            }
            
            /// <summary>
            /// Every ParseFrom overload takes the same path: a fresh Builder merges the input, then
            /// BuildParsed returns the frozen message.
            /// </summary>
            public static tally_type ParseFrom(pb::ByteString data) {
              return ((Builder)CreateBuilder().MergeFrom(data)).BuildParsed();
            }
            public static tally_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
              return ((Builder)CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
            }
            public static tally_type ParseFrom(global::System.IO.Stream input) {
              return ((Builder)CreateBuilder().MergeFrom(input)).BuildParsed();
            }
            public static tally_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
              return ((Builder)CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
            }
            public static tally_type ParseFrom(byte[] data) {
              return ((Builder)CreateBuilder().MergeFrom(data)).BuildParsed();
            }
            public static tally_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
              return ((Builder)CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
            }
            /// <summary>
            /// The delimited forms read a length prefix before the message, so several messages can
            /// follow one another in one stream.
            /// </summary>
            public static tally_type ParseDelimitedFrom(global::System.IO.Stream input) {
              return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
            }
            public static tally_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
              return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
            }
            /// <summary>
            /// Takes an already-open coded stream; parsing stops at the end of the stream or at an
            /// end-group tag.
            /// </summary>
            public static tally_type ParseFrom(pb::ICodedInputStream input) {
              return ((Builder)CreateBuilder().MergeFrom(input)).BuildParsed();
            }
            public static tally_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
              return ((Builder)CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
            }
            /// <summary>
            /// Both fields are value types, so there is nothing to freeze and marking the message
            /// read-only just returns it.
            /// </summary>
            private tally_type MakeReadOnly() {
              return this;
            }
            
            /// <summary>
            /// ToBuilder starts a Builder that shares this instance read-only. The first change
            /// copies it, so this message stays as it is.
            /// </summary>
            public static Builder CreateBuilder() { return new Builder(); }
            public override Builder ToBuilder() { return CreateBuilder(this); }
            public override Builder CreateBuilderForType() { return new Builder(); }
            public static Builder CreateBuilder(tally_type prototype) {
              return new Builder(prototype);
            }
            
            /// <summary>
            /// Copy-on-write builder. result is either a shared read-only message (resultIsReadOnly
            /// true) or a private instance that this builder owns and changes in place.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public sealed class Builder : pb::GeneratedBuilderLite<tally_type, Builder> {
              private bool resultIsReadOnly;
              private tally_type result;
              
              protected override Builder ThisBuilder {
                get { return this; }
              }
              
              /// <summary>
              /// Starts by sharing the default instance, so nothing is allocated until the first
              /// setter or merge calls PrepareBuilder.
              /// </summary>
              public Builder() {
                result = DefaultInstance;
                resultIsReadOnly = true;
              }
              /// <summary>
              /// Shares cloneFrom without copying it; the read-only flag keeps the shared message
              /// from being written.
              /// </summary>
              internal Builder(tally_type cloneFrom) {
                result = cloneFrom;
                resultIsReadOnly = true;
              }
              
              /// <summary>
              /// Turns a shared result into a private one by allocating a new message and merging
              /// the old one's set fields into it. The flag is cleared before MergeFrom because
              /// MergeFrom calls PrepareBuilder again, which would otherwise repeat this step
              /// endlessly. Merging from the default instance returns early, leaving the new
              /// message empty.
              /// </summary>
              private tally_type PrepareBuilder() {
                if (resultIsReadOnly) {
                  tally_type original = result;
                  result = new tally_type();
                  resultIsReadOnly = false;
                  MergeFrom(original);
                }
                return result;
              }
              
              public override bool IsInitialized {
                get { return result.IsInitialized; }
              }
              
              /// <summary>
              /// The base class reaches the message through this property, so each write path in
              /// the base class first gets a private copy.
              /// </summary>
              protected override tally_type MessageBeingBuilt {
                get { return PrepareBuilder(); }
              }
              
              /// <summary>
              /// Drops all changes by pointing back at the shared default. Any message already
              /// built from this builder is unaffected because it was frozen when handed out.
              /// </summary>
              public override Builder Clear() {
                result = DefaultInstance;
                resultIsReadOnly = true;
                return this;
              }
              
              /// <summary>
              /// A read-only result can be shared by both builders. A private one is copied by
              /// merging, so later changes in either builder do not show in the other.
              /// </summary>
              public override Builder Clone() {
                if (resultIsReadOnly) {
                  return new Builder(result);
                } else {
                  return new Builder().MergeFrom(result);
                }
              }
              /// <summary>
              /// Points at the shared empty tally_type, the same instance MergeFrom compares
              /// against.
              /// </summary>
              public override tally_type DefaultInstanceForType {
                get { return global::FrameWork.Data.Switcher.settings_ui.Types.video_source_desc.Types.tally_type.DefaultInstance; }
              }
              
              /// <summary>
              /// Freezes the current result and hands it out. The builder keeps the reference but
              /// marks it read-only, so a later setter here copies first and the returned message
              /// stays as built. Calling it twice with no change in between returns the same
              /// instance.
              /// </summary>
              public override tally_type BuildPartial() {
                if (resultIsReadOnly) {
                  return result;
                }
                resultIsReadOnly = true;
                return result.MakeReadOnly();
              }
              
              /// <summary>
              /// Sends tally_type arguments to the typed merge. Any other message type goes to the
              /// base implementation.
              /// </summary>
              public override Builder MergeFrom(pb::IMessageLite other) {
                if (other is tally_type) {
                  return MergeFrom((tally_type) other);
                } else {
                  base.MergeFrom(other);
                  return this;
                }
              }
              
              /// <summary>
              /// Copies only the fields set in other, overwriting this builder's values; fields
              /// unset in other leave existing values alone. Example: this has program=true and
              /// other has only preview=true, so the result has both flags set.
              /// </summary>
              public override Builder MergeFrom(tally_type other) {
                if (other == global::FrameWork.Data.Switcher.settings_ui.Types.video_source_desc.Types.tally_type.DefaultInstance) return this;
                PrepareBuilder();
                if (other.HasIsOnProgram) {
                  IsOnProgram = other.IsOnProgram;
                }
                if (other.HasIsOnPreview) {
                  IsOnPreview = other.IsOnPreview;
                }
                return this;
              }
              
              public override Builder MergeFrom(pb::ICodedInputStream input) {
                return MergeFrom(input, pb::ExtensionRegistry.Empty);
              }
              
              /// <summary>
              /// Reads tags until the stream ends or an end-group tag appears. When the stream
              /// reports a field by name with tag 0, the name is looked up in the sorted name table
              /// and replaced by its tag. Unknown names and unknown tags go to ParseUnknownField,
              /// while a genuine tag 0 throws as invalid.
              /// </summary>
              public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
                PrepareBuilder();
                uint tag;
                string field_name;
                while (input.ReadTag(out tag, out field_name)) {
                  if(tag == 0 && field_name != null) {
                    int field_ordinal = global::System.Array.BinarySearch(_tallyTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
                    if(field_ordinal >= 0)
                      tag = _tallyTypeFieldTags[field_ordinal];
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
                      // An end-group tag ends this message when it is read as a group inside
                      // another one, so the method returns without reading further.
                      if (pb::WireFormat.IsEndGroupTag(tag)) {
                        return this;
                      }
                      ParseUnknownField(input, extensionRegistry, tag, field_name);
                      break;
                    }
                    // ReadBool stores into the field through ref and returns whether a value was
                    // read, and that result becomes the has-flag. A field repeated in the input
                    // overwrites the earlier value.
                    case 80: {
                      result.hasIsOnProgram = input.ReadBool(ref result.isOnProgram_);
                      break;
                    }
                    case 88: {
                      result.hasIsOnPreview = input.ReadBool(ref result.isOnPreview_);
                      break;
                    }
                  }
                }
                
                return this;
              }
              
              
              /// <summary>
              /// Builder getters read result directly without PrepareBuilder, so reading never
              /// triggers a copy.
              /// </summary>
              public bool HasIsOnProgram {
                get { return result.hasIsOnProgram; }
              }
              public bool IsOnProgram {
                get { return result.IsOnProgram; }
                set { SetIsOnProgram(value); }
              }
              /// <summary>
              /// Setting false still marks the field present. It is then written out and compares
              /// unequal to an unset field.
              /// </summary>
              public Builder SetIsOnProgram(bool value) {
                PrepareBuilder();
                result.hasIsOnProgram = true;
                result.isOnProgram_ = value;
                return this;
              }
              /// <summary>
              /// Resets the value to false and clears the has-flag, which removes the field from
              /// output, hashing and equality.
              /// </summary>
              public Builder ClearIsOnProgram() {
                PrepareBuilder();
                result.hasIsOnProgram = false;
                result.isOnProgram_ = false;
                return this;
              }
              
              public bool HasIsOnPreview {
                get { return result.hasIsOnPreview; }
              }
              public bool IsOnPreview {
                get { return result.IsOnPreview; }
                set { SetIsOnPreview(value); }
              }
              /// <summary>
              /// Same as SetIsOnProgram for field 11: the field is marked present even when the
              /// value is false.
              /// </summary>
              public Builder SetIsOnPreview(bool value) {
                PrepareBuilder();
                result.hasIsOnPreview = true;
                result.isOnPreview_ = value;
                return this;
              }
              /// <summary>
              /// Returns preview to the unset state, matching a fresh message.
              /// </summary>
              public Builder ClearIsOnPreview() {
                PrepareBuilder();
                result.hasIsOnPreview = false;
                result.isOnPreview_ = false;
                return this;
              }
            }
            /// <summary>
            /// Reading SwitcherLayoutUI.Descriptor runs that class's static initialization before
            /// this type is first used; the comparison result itself is discarded.
            /// </summary>
            static tally_type() {
              object.ReferenceEquals(global::FrameWork.Data.Switcher.SwitcherLayoutUI.Descriptor, null);
            }
          }
        }
        #endregion
        
        /// <summary>
        /// Field 10. When unset it reads as "NONE" rather than null or empty, the same value
        /// ClearDefaultName restores.
        /// </summary>
        public const int DefaultNameFieldNumber = 10;
        private bool hasDefaultName;
        private string defaultName_ = "NONE";
        public bool HasDefaultName {
           get { return hasDefaultName; }
        }
        public string DefaultName {
           get { return defaultName_; }
        }
        
        /// <summary>
        /// Field 30, int32, reading 0 when unset.
        /// </summary>
        public const int SwitcherRowNumberFieldNumber = 30;
        private bool hasSwitcherRowNumber;
        private int switcherRowNumber_;
        public bool HasSwitcherRowNumber {
           get { return hasSwitcherRowNumber; }
        }
        public int SwitcherRowNumber {
           get { return switcherRowNumber_; }
        }
        
        /// <summary>
        /// Field 40, a nested tally_type. The stored reference may be null while unset, but the
        /// Tally getter substitutes the shared default instance, so readers never get null.
        /// </summary>
        public const int TallyFieldNumber = 40;
        private bool hasTally;
        private global::FrameWork.Data.Switcher.settings_ui.Types.video_source_desc.Types.tally_type tally_;
        public bool HasTally {
           get { return hasTally; }
        }
        public global::FrameWork.Data.Switcher.settings_ui.Types.video_source_desc.Types.tally_type Tally {
           get { return tally_ ?? global::FrameWork.Data.Switcher.settings_ui.Types.video_source_desc.Types.tally_type.DefaultInstance; }
        }
        
        /// <summary>
        /// Returns true without looking into the nested tally, as no field at any level is
        /// required.
        /// </summary>
        public override bool IsInitialized {
          get {
            return true;
          }
        }
        
        /// <summary>
        /// Writes set fields in field-number order: name (10), row (30), then tally (40) as a
        /// length-prefixed nested message.
        /// </summary>
        public override void WriteTo(pb::ICodedOutputStream output) {
          int size = SerializedSize;
          string[] field_names = _videoSourceDescFieldNames;
          if (hasDefaultName) {
            output.WriteString(10, field_names[0], DefaultName);
          }
          if (hasSwitcherRowNumber) {
            output.WriteInt32(30, field_names[1], SwitcherRowNumber);
          }
          if (hasTally) {
            output.WriteMessage(40, field_names[2], Tally);
          }
        }
        
        private int memoizedSerializedSize = -1;
        /// <summary>
        /// Example: with only DefaultName "NONE" set, the size is one tag byte, one length byte and
        /// four UTF-8 bytes, giving 6. Adding row number 3 adds two tag bytes, because 240 needs
        /// two varint bytes, and one value byte, giving 9.
        /// </summary>
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;
            
            size = 0;
            if (hasDefaultName) {
              size += pb::CodedOutputStream.ComputeStringSize(10, DefaultName);
            }
            if (hasSwitcherRowNumber) {
              size += pb::CodedOutputStream.ComputeInt32Size(30, SwitcherRowNumber);
            }
            if (hasTally) {
              size += pb::CodedOutputStream.ComputeMessageSize(40, Tally);
            }
            memoizedSerializedSize = size;
            return size;
          }
        }
        
        /// <summary>
        /// tally_ is dereferenced only when hasTally is set. The setters, MergeTally and the parse
        /// path all store a non-null message whenever they set that flag.
        /// </summary>
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
          if (hasDefaultName) hash ^= defaultName_.GetHashCode();
          if (hasSwitcherRowNumber) hash ^= switcherRowNumber_.GetHashCode();
          if (hasTally) hash ^= tally_.GetHashCode();
          return hash;
        }
        
        /// <summary>
        /// Compares name, row number and tally by has-flag and value. The tally comparison uses
        /// tally_type.Equals, so two distinct tally instances with the same set flags count as
        /// equal.
        /// </summary>
        public override bool Equals(object obj) {
          video_source_desc other = obj as video_source_desc;
          if (other == null) return false;
          if (hasDefaultName != other.hasDefaultName
              || (hasDefaultName && !defaultName_.Equals(other.defaultName_))) return false;
          if (hasSwitcherRowNumber != other.hasSwitcherRowNumber
              || (hasSwitcherRowNumber && !switcherRowNumber_.Equals(other.switcherRowNumber_))) return false;
          if (hasTally != other.hasTally
              || (hasTally && !tally_.Equals(other.tally_))) return false;
          return true;
        }
        
        /// <summary>
        /// Passes tally_ rather than Tally, so an unset tally is handed over as null together with
        /// a false has-flag.
        /// </summary>
        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("default_name", hasDefaultName, defaultName_, writer);
          PrintField("switcher_row_number", hasSwitcherRowNumber, switcherRowNumber_, writer);
          PrintField("tally", hasTally, tally_, writer);
        }
        
        /// <summary>
        /// All parse overloads build through a fresh Builder and return the frozen result from
        /// BuildParsed.
        /// </summary>
        public static video_source_desc ParseFrom(pb::ByteString data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static video_source_desc ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static video_source_desc ParseFrom(byte[] data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static video_source_desc ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static video_source_desc ParseFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static video_source_desc ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        public static video_source_desc ParseDelimitedFrom(global::System.IO.Stream input) {
          return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
        }
        public static video_source_desc ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
        }
        public static video_source_desc ParseFrom(pb::ICodedInputStream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static video_source_desc ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        /// <summary>
        /// The fields are a string, an int and a nested message that is already frozen, so nothing
        /// needs freezing here.
        /// </summary>
        private video_source_desc MakeReadOnly() {
          return this;
        }
        
        public static Builder CreateBuilder() { return new Builder(); }
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(video_source_desc prototype) {
          return new Builder(prototype);
        }
        
        /// <summary>
        /// Builder for video_source_desc. The nested tally is the only field that merges instead of
        /// being replaced.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed class Builder : pb::GeneratedBuilderLite<video_source_desc, Builder> {
          private bool resultIsReadOnly;
          private video_source_desc result;
          
          protected override Builder ThisBuilder {
            get { return this; }
          }
          
          public Builder() {
            result = DefaultInstance;
            resultIsReadOnly = true;
          }
          internal Builder(video_source_desc cloneFrom) {
            result = cloneFrom;
            resultIsReadOnly = true;
          }
          
          /// <summary>
          /// Copies the shared message on first change. The copy ends up holding the same tally
          /// reference, which is never changed in place because tally_type builders copy before
          /// writing.
          /// </summary>
          private video_source_desc PrepareBuilder() {
            if (resultIsReadOnly) {
              video_source_desc original = result;
              result = new video_source_desc();
              resultIsReadOnly = false;
              MergeFrom(original);
            }
            return result;
          }
          
          public override bool IsInitialized {
            get { return result.IsInitialized; }
          }
          
          protected override video_source_desc MessageBeingBuilt {
            get { return PrepareBuilder(); }
          }
          
          public override Builder Clear() {
            result = DefaultInstance;
            resultIsReadOnly = true;
            return this;
          }
          
          public override Builder Clone() {
            if (resultIsReadOnly) {
              return new Builder(result);
            } else {
              return new Builder().MergeFrom(result);
            }
          }
          public override video_source_desc DefaultInstanceForType {
            get { return global::FrameWork.Data.Switcher.settings_ui.Types.video_source_desc.DefaultInstance; }
          }
          
          /// <summary>
          /// After this, result still refers to the frozen message, so the next setter on this
          /// builder starts a new copy.
          /// </summary>
          public override video_source_desc BuildPartial() {
            if (resultIsReadOnly) {
              return result;
            }
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }
          
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is video_source_desc) {
              return MergeFrom((video_source_desc) other);
            } else {
              base.MergeFrom(other);
              return this;
            }
          }
          
          /// <summary>
          /// Name and row number overwrite when set in other, while the tally goes through
          /// MergeTally so flags set only in this builder's tally survive. Example: this tally has
          /// program=true and other's has preview=true, so the resulting tally has both.
          /// </summary>
          public override Builder MergeFrom(video_source_desc other) {
            if (other == global::FrameWork.Data.Switcher.settings_ui.Types.video_source_desc.DefaultInstance) return this;
            PrepareBuilder();
            if (other.HasDefaultName) {
              DefaultName = other.DefaultName;
            }
            if (other.HasSwitcherRowNumber) {
              SwitcherRowNumber = other.SwitcherRowNumber;
            }
            if (other.HasTally) {
              MergeTally(other.Tally);
            }
            return this;
          }
          
          public override Builder MergeFrom(pb::ICodedInputStream input) {
            return MergeFrom(input, pb::ExtensionRegistry.Empty);
          }
          
          /// <summary>
          /// Uses the same tag loop as tally_type. The name table maps default_name,
          /// switcher_row_number and tally to 82, 240 and 322.
          /// </summary>
          public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            PrepareBuilder();
            uint tag;
            string field_name;
            while (input.ReadTag(out tag, out field_name)) {
              if(tag == 0 && field_name != null) {
                int field_ordinal = global::System.Array.BinarySearch(_videoSourceDescFieldNames, field_name, global::System.StringComparer.Ordinal);
                if(field_ordinal >= 0)
                  tag = _videoSourceDescFieldTags[field_ordinal];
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
                // ReadString fills defaultName_ through ref; a later occurrence of the field
                // replaces the earlier string.
                case 82: {
                  result.hasDefaultName = input.ReadString(ref result.defaultName_);
                  break;
                }
                // A varint int32; a negative row number arrives as a ten-byte sign-extended varint
                // and is read back as the same negative value.
                case 240: {
                  result.hasSwitcherRowNumber = input.ReadInt32(ref result.switcherRowNumber_);
                  break;
                }
                // A tally seen more than once is merged, not replaced. The sub-builder starts from
                // the existing tally and reads the new bytes on top, and the combined message is
                // stored through the Tally setter, which also sets hasTally.
                case 322: {
                  global::FrameWork.Data.Switcher.settings_ui.Types.video_source_desc.Types.tally_type.Builder subBuilder = global::FrameWork.Data.Switcher.settings_ui.Types.video_source_desc.Types.tally_type.CreateBuilder();
                  if (result.hasTally) {
                    subBuilder.MergeFrom(Tally);
                  }
                  input.ReadMessage(subBuilder, extensionRegistry);
                  Tally = subBuilder.BuildPartial();
                  break;
                }
              }
            }
            
            return this;
          }
          
          
          public bool HasDefaultName {
            get { return result.hasDefaultName; }
          }
          public string DefaultName {
            get { return result.DefaultName; }
            set { SetDefaultName(value); }
          }
          /// <summary>
          /// Rejects null before PrepareBuilder, so a failed call leaves the builder as it was,
          /// still sharing whatever it shared before.
          /// </summary>
          public Builder SetDefaultName(string value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasDefaultName = true;
            result.defaultName_ = value;
            return this;
          }
          /// <summary>
          /// Restores "NONE" together with clearing the flag, so the getter reads the same as on a
          /// fresh message.
          /// </summary>
          public Builder ClearDefaultName() {
            PrepareBuilder();
            result.hasDefaultName = false;
            result.defaultName_ = "NONE";
            return this;
          }
          
          public bool HasSwitcherRowNumber {
            get { return result.hasSwitcherRowNumber; }
          }
          public int SwitcherRowNumber {
            get { return result.SwitcherRowNumber; }
            set { SetSwitcherRowNumber(value); }
          }
          /// <summary>
          /// Any int32 is accepted, including 0 and negatives. Setting 0 still marks the field
          /// present.
          /// </summary>
          public Builder SetSwitcherRowNumber(int value) {
            PrepareBuilder();
            result.hasSwitcherRowNumber = true;
            result.switcherRowNumber_ = value;
            return this;
          }
          public Builder ClearSwitcherRowNumber() {
            PrepareBuilder();
            result.hasSwitcherRowNumber = false;
            result.switcherRowNumber_ = 0;
            return this;
          }
          
          public bool HasTally {
            get { return result.hasTally; }
          }
          public global::FrameWork.Data.Switcher.settings_ui.Types.video_source_desc.Types.tally_type Tally {
            get { return result.Tally; }
            set { SetTally(value); }
          }
          /// <summary>
          /// Replaces any existing tally outright, unlike MergeTally, which combines flags.
          /// </summary>
          public Builder SetTally(global::FrameWork.Data.Switcher.settings_ui.Types.video_source_desc.Types.tally_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasTally = true;
            result.tally_ = value;
            return this;
          }
          /// <summary>
          /// Builds builderForValue at once. Later changes to that builder copy before writing, so
          /// they do not reach the stored tally.
          /// </summary>
          public Builder SetTally(global::FrameWork.Data.Switcher.settings_ui.Types.video_source_desc.Types.tally_type.Builder builderForValue) {
            pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            PrepareBuilder();
            result.hasTally = true;
            result.tally_ = builderForValue.Build();
            return this;
          }
          /// <summary>
          /// If a non-default tally is already set, this builds a new tally from it with value's
          /// set flags merged on top; otherwise it stores value as given. Because of the
          /// default-instance check, a tally that is set but equal to the default reference is
          /// simply replaced. hasTally ends true either way.
          /// </summary>
          public Builder MergeTally(global::FrameWork.Data.Switcher.settings_ui.Types.video_source_desc.Types.tally_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            if (result.hasTally &&
                result.tally_ != global::FrameWork.Data.Switcher.settings_ui.Types.video_source_desc.Types.tally_type.DefaultInstance) {
              result.tally_ = global::FrameWork.Data.Switcher.settings_ui.Types.video_source_desc.Types.tally_type.CreateBuilder(result.tally_).MergeFrom(value).BuildPartial();
            } else {
              result.tally_ = value;
            }
            result.hasTally = true;
            return this;
          }
          /// <summary>
          /// Stores null rather than the default instance; the Tally getter covers the null on
          /// reads.
          /// </summary>
          public Builder ClearTally() {
            PrepareBuilder();
            result.hasTally = false;
            result.tally_ = null;
            return this;
          }
        }
        /// <summary>
        /// Forces SwitcherLayoutUI's static initialization before this type is first used.
        /// </summary>
        static video_source_desc() {
          object.ReferenceEquals(global::FrameWork.Data.Switcher.SwitcherLayoutUI.Descriptor, null);
        }
      }
      /// <summary>
      /// One audio entry: an optional name that reads as "NONE" when unset and an optional int32
      /// row number. settings_ui uses this one type for both of its audio lists.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed class audio_io_desc : pb::GeneratedMessageLite<audio_io_desc, audio_io_desc.Builder> {
        private static readonly audio_io_desc defaultInstance = new audio_io_desc().MakeReadOnly();
        /// <summary>
        /// Sorted names put audio_row_number before default_name, so the tag table lists 280 (35*8,
        /// varint) before 82 (10*8+2, length-delimited).
        /// </summary>
        private static readonly string[] _audioIoDescFieldNames = new string[] { "audio_row_number", "default_name" };
        private static readonly uint[] _audioIoDescFieldTags = new uint[] { 280, 82 };

        private audio_io_desc() { }

        public static audio_io_desc DefaultInstance {
          get { return defaultInstance; }
        }

        public override audio_io_desc DefaultInstanceForType {
          get { return DefaultInstance; }
        }

        protected override audio_io_desc ThisMessage {
          get { return this; }
        }
        
        /// <summary>
        /// Field 10, with the same "NONE" default as video_source_desc's name.
        /// </summary>
        public const int DefaultNameFieldNumber = 10;
        private bool hasDefaultName;
        private string defaultName_ = "NONE";
        public bool HasDefaultName {
           get { return hasDefaultName; }
        }
        public string DefaultName {
           get { return defaultName_; }
        }
        
        /// <summary>
        /// Field 35, int32, reading 0 when unset.
        /// </summary>
        public const int AudioRowNumberFieldNumber = 35;
        private bool hasAudioRowNumber;
        private int audioRowNumber_;
        public bool HasAudioRowNumber {
           get { return hasAudioRowNumber; }
        }
        public int AudioRowNumber {
           get { return audioRowNumber_; }
        }
        
        /// <summary>
        /// Always true, since neither field is required.
        /// </summary>
        public override bool IsInitialized {
          get {
            return true;
          }
        }
        
        /// <summary>
        /// Writes name (10) before row number (35), taking their names from index 1 and index 0 of
        /// the sorted table.
        /// </summary>
        public override void WriteTo(pb::ICodedOutputStream output) {
          int size = SerializedSize;
          string[] field_names = _audioIoDescFieldNames;
          if (hasDefaultName) {
            output.WriteString(10, field_names[1], DefaultName);
          }
          if (hasAudioRowNumber) {
            output.WriteInt32(35, field_names[0], AudioRowNumber);
          }
        }
        
        private int memoizedSerializedSize = -1;
        /// <summary>
        /// Example: row number 2 alone costs two tag bytes (280 needs two varint bytes) plus one
        /// value byte, giving 3. A negative row number takes ten value bytes, because int32 varints
        /// are sign-extended to 64 bits.
        /// </summary>
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;
            
            size = 0;
            if (hasDefaultName) {
              size += pb::CodedOutputStream.ComputeStringSize(10, DefaultName);
            }
            if (hasAudioRowNumber) {
              size += pb::CodedOutputStream.ComputeInt32Size(35, AudioRowNumber);
            }
            memoizedSerializedSize = size;
            return size;
          }
        }
        
        /// <summary>
        /// XORs the type hash with each set field's hash; unset fields leave it unchanged.
        /// </summary>
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
          if (hasDefaultName) hash ^= defaultName_.GetHashCode();
          if (hasAudioRowNumber) hash ^= audioRowNumber_.GetHashCode();
          return hash;
        }
        
        /// <summary>
        /// Equal only when both has-flags match and each set value matches. An unset name is not
        /// equal to an explicitly set "NONE".
        /// </summary>
        public override bool Equals(object obj) {
          audio_io_desc other = obj as audio_io_desc;
          if (other == null) return false;
          if (hasDefaultName != other.hasDefaultName
              || (hasDefaultName && !defaultName_.Equals(other.defaultName_))) return false;
          if (hasAudioRowNumber != other.hasAudioRowNumber
              || (hasAudioRowNumber && !audioRowNumber_.Equals(other.audioRowNumber_))) return false;
          return true;
        }
        
        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("default_name", hasDefaultName, defaultName_, writer);
          PrintField("audio_row_number", hasAudioRowNumber, audioRowNumber_, writer);
        }
        
        public static audio_io_desc ParseFrom(pb::ByteString data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static audio_io_desc ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static audio_io_desc ParseFrom(byte[] data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static audio_io_desc ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static audio_io_desc ParseFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static audio_io_desc ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        public static audio_io_desc ParseDelimitedFrom(global::System.IO.Stream input) {
          return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
        }
        public static audio_io_desc ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
        }
        public static audio_io_desc ParseFrom(pb::ICodedInputStream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static audio_io_desc ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        /// <summary>
        /// A string and an int need no freezing, so this just returns the instance.
        /// </summary>
        private audio_io_desc MakeReadOnly() {
          return this;
        }
        
        public static Builder CreateBuilder() { return new Builder(); }
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(audio_io_desc prototype) {
          return new Builder(prototype);
        }
        
        /// <summary>
        /// Builder for audio_io_desc. Both fields are plain values, so merging is straight field
        /// copying.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed class Builder : pb::GeneratedBuilderLite<audio_io_desc, Builder> {
          private bool resultIsReadOnly;
          private audio_io_desc result;
          
          protected override Builder ThisBuilder {
            get { return this; }
          }
          
          public Builder() {
            result = DefaultInstance;
            resultIsReadOnly = true;
          }
          internal Builder(audio_io_desc cloneFrom) {
            result = cloneFrom;
            resultIsReadOnly = true;
          }
          
          /// <summary>
          /// Copies the shared message on first change. The flag is cleared before merging so the
          /// nested PrepareBuilder call inside MergeFrom does nothing.
          /// </summary>
          private audio_io_desc PrepareBuilder() {
            if (resultIsReadOnly) {
              audio_io_desc original = result;
              result = new audio_io_desc();
              resultIsReadOnly = false;
              MergeFrom(original);
            }
            return result;
          }
          
          public override bool IsInitialized {
            get { return result.IsInitialized; }
          }
          
          protected override audio_io_desc MessageBeingBuilt {
            get { return PrepareBuilder(); }
          }
          
          public override Builder Clear() {
            result = DefaultInstance;
            resultIsReadOnly = true;
            return this;
          }
          
          public override Builder Clone() {
            if (resultIsReadOnly) {
              return new Builder(result);
            } else {
              return new Builder().MergeFrom(result);
            }
          }
          public override audio_io_desc DefaultInstanceForType {
            get { return global::FrameWork.Data.Switcher.settings_ui.Types.audio_io_desc.DefaultInstance; }
          }
          
          /// <summary>
          /// Freezes and returns result; further changes on this builder work on a new copy.
          /// </summary>
          public override audio_io_desc BuildPartial() {
            if (resultIsReadOnly) {
              return result;
            }
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }
          
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is audio_io_desc) {
              return MergeFrom((audio_io_desc) other);
            } else {
              base.MergeFrom(other);
              return this;
            }
          }
          
          /// <summary>
          /// Overwrites name and row number only where other has them set. Merging a message with
          /// nothing set changes nothing, and the default instance returns before any copy is made.
          /// </summary>
          public override Builder MergeFrom(audio_io_desc other) {
            if (other == global::FrameWork.Data.Switcher.settings_ui.Types.audio_io_desc.DefaultInstance) return this;
            PrepareBuilder();
            if (other.HasDefaultName) {
              DefaultName = other.DefaultName;
            }
            if (other.HasAudioRowNumber) {
              AudioRowNumber = other.AudioRowNumber;
            }
            return this;
          }
          
          public override Builder MergeFrom(pb::ICodedInputStream input) {
            return MergeFrom(input, pb::ExtensionRegistry.Empty);
          }
          
          /// <summary>
          /// Same tag loop as the other messages: 82 carries the name and 280 the row number.
          /// Anything else is passed to ParseUnknownField.
          /// </summary>
          public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            PrepareBuilder();
            uint tag;
            string field_name;
            while (input.ReadTag(out tag, out field_name)) {
              if(tag == 0 && field_name != null) {
                int field_ordinal = global::System.Array.BinarySearch(_audioIoDescFieldNames, field_name, global::System.StringComparer.Ordinal);
                if(field_ordinal >= 0)
                  tag = _audioIoDescFieldTags[field_ordinal];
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
                case 82: {
                  result.hasDefaultName = input.ReadString(ref result.defaultName_);
                  break;
                }
                case 280: {
                  result.hasAudioRowNumber = input.ReadInt32(ref result.audioRowNumber_);
                  break;
                }
              }
            }
            
            return this;
          }
          
          
          public bool HasDefaultName {
            get { return result.hasDefaultName; }
          }
          public string DefaultName {
            get { return result.DefaultName; }
            set { SetDefaultName(value); }
          }
          /// <summary>
          /// Rejects null before copying, so a failed call leaves the builder unchanged.
          /// </summary>
          public Builder SetDefaultName(string value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasDefaultName = true;
            result.defaultName_ = value;
            return this;
          }
          /// <summary>
          /// Returns the name to "NONE" and unset, matching a fresh message.
          /// </summary>
          public Builder ClearDefaultName() {
            PrepareBuilder();
            result.hasDefaultName = false;
            result.defaultName_ = "NONE";
            return this;
          }
          
          public bool HasAudioRowNumber {
            get { return result.hasAudioRowNumber; }
          }
          public int AudioRowNumber {
            get { return result.AudioRowNumber; }
            set { SetAudioRowNumber(value); }
          }
          /// <summary>
          /// Marks the row present even for 0, so it is written and counted in equality.
          /// </summary>
          public Builder SetAudioRowNumber(int value) {
            PrepareBuilder();
            result.hasAudioRowNumber = true;
            result.audioRowNumber_ = value;
            return this;
          }
          /// <summary>
          /// Resets to 0 and unset, removing the field from output.
          /// </summary>
          public Builder ClearAudioRowNumber() {
            PrepareBuilder();
            result.hasAudioRowNumber = false;
            result.audioRowNumber_ = 0;
            return this;
          }
        }
        static audio_io_desc() {
          object.ReferenceEquals(global::FrameWork.Data.Switcher.SwitcherLayoutUI.Descriptor, null);
        }
      }
    }
    #endregion
    
    /// <summary>
    /// Field 10, repeated video_source_desc, keeping order and allowing duplicates. The public
    /// property exposes the PopsicleList itself, which is frozen once the message is built, so
    /// changes through it are refused.
    /// </summary>
    public const int VideoSourcesFieldNumber = 10;
    private pbc::PopsicleList<global::FrameWork.Data.Switcher.settings_ui.Types.video_source_desc> videoSources_ = new pbc::PopsicleList<global::FrameWork.Data.Switcher.settings_ui.Types.video_source_desc>();
    public scg::IList<global::FrameWork.Data.Switcher.settings_ui.Types.video_source_desc> VideoSourcesList {
      get { return videoSources_; }
    }
    public int VideoSourcesCount {
      get { return videoSources_.Count; }
    }
    /// <summary>
    /// Indexes the list directly; an index outside 0 to VideoSourcesCount-1 fails in the list
    /// indexer.
    /// </summary>
    public global::FrameWork.Data.Switcher.settings_ui.Types.video_source_desc GetVideoSources(int index) {
      return videoSources_[index];
    }
    
    /// <summary>
    /// Field 20, a repeated audio_io_desc list for inputs. It is handled exactly like the video
    /// list.
    /// </summary>
    public const int AudioInputsFieldNumber = 20;
    private pbc::PopsicleList<global::FrameWork.Data.Switcher.settings_ui.Types.audio_io_desc> audioInputs_ = new pbc::PopsicleList<global::FrameWork.Data.Switcher.settings_ui.Types.audio_io_desc>();
    public scg::IList<global::FrameWork.Data.Switcher.settings_ui.Types.audio_io_desc> AudioInputsList {
      get { return audioInputs_; }
    }
    public int AudioInputsCount {
      get { return audioInputs_.Count; }
    }
    public global::FrameWork.Data.Switcher.settings_ui.Types.audio_io_desc GetAudioInputs(int index) {
      return audioInputs_[index];
    }
    
    /// <summary>
    /// Field 21, a second audio_io_desc list for outputs, using the same element type as the
    /// inputs.
    /// </summary>
    public const int AudioOutputsFieldNumber = 21;
    private pbc::PopsicleList<global::FrameWork.Data.Switcher.settings_ui.Types.audio_io_desc> audioOutputs_ = new pbc::PopsicleList<global::FrameWork.Data.Switcher.settings_ui.Types.audio_io_desc>();
    public scg::IList<global::FrameWork.Data.Switcher.settings_ui.Types.audio_io_desc> AudioOutputsList {
      get { return audioOutputs_; }
    }
    public int AudioOutputsCount {
      get { return audioOutputs_.Count; }
    }
    public global::FrameWork.Data.Switcher.settings_ui.Types.audio_io_desc GetAudioOutputs(int index) {
      return audioOutputs_[index];
    }
    
    /// <summary>
    /// No field is required at any level, so this returns true without walking the lists.
    /// </summary>
    public override bool IsInitialized {
      get {
        return true;
      }
    }
    
    /// <summary>
    /// Writes each non-empty list as one tagged, length-prefixed message per element, in
    /// field-number order 10, 20, 21, with names taken from indices 2, 0 and 1 of the sorted table.
    /// Empty lists write nothing, so an empty message encodes to zero bytes.
    /// </summary>
    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _settingsUiFieldNames;
      if (videoSources_.Count > 0) {
        output.WriteMessageArray(10, field_names[2], videoSources_);
      }
      if (audioInputs_.Count > 0) {
        output.WriteMessageArray(20, field_names[0], audioInputs_);
      }
      if (audioOutputs_.Count > 0) {
        output.WriteMessageArray(21, field_names[1], audioOutputs_);
      }
    }
    
    private int memoizedSerializedSize = -1;
    /// <summary>
    /// Adds ComputeMessageSize for every element of every list; each call counts the tag, the
    /// length prefix and the element's own size. Example: two video sources of 6 bytes each give
    /// 2*(1+1+6)=16.
    /// </summary>
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        foreach (global::FrameWork.Data.Switcher.settings_ui.Types.video_source_desc element in VideoSourcesList) {
          size += pb::CodedOutputStream.ComputeMessageSize(10, element);
        }
        foreach (global::FrameWork.Data.Switcher.settings_ui.Types.audio_io_desc element in AudioInputsList) {
          size += pb::CodedOutputStream.ComputeMessageSize(20, element);
        }
        foreach (global::FrameWork.Data.Switcher.settings_ui.Types.audio_io_desc element in AudioOutputsList) {
          size += pb::CodedOutputStream.ComputeMessageSize(21, element);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }
    
    /// <summary>
    /// XOR over all elements makes the hash independent of order, while Equals compares position by
    /// position. Equal messages still get equal hashes.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      foreach(global::FrameWork.Data.Switcher.settings_ui.Types.video_source_desc i in videoSources_)
        hash ^= i.GetHashCode();
      foreach(global::FrameWork.Data.Switcher.settings_ui.Types.audio_io_desc i in audioInputs_)
        hash ^= i.GetHashCode();
      foreach(global::FrameWork.Data.Switcher.settings_ui.Types.audio_io_desc i in audioOutputs_)
        hash ^= i.GetHashCode();
      return hash;
    }
    
    /// <summary>
    /// Lists must match in length and then element by element in order. The same sources in a
    /// different order make the messages unequal.
    /// </summary>
    public override bool Equals(object obj) {
      settings_ui other = obj as settings_ui;
      if (other == null) return false;
      if(videoSources_.Count != other.videoSources_.Count) return false;
      for (int ix=0; ix < videoSources_.Count; ix++) {
        if (!videoSources_[ix].Equals(other.videoSources_[ix])) return false;
      }
      if(audioInputs_.Count != other.audioInputs_.Count) return false;
      for (int ix=0; ix < audioInputs_.Count; ix++) {
        if (!audioInputs_[ix].Equals(other.audioInputs_[ix])) return false;
      }
      if(audioOutputs_.Count != other.audioOutputs_.Count) return false;
      for (int ix=0; ix < audioOutputs_.Count; ix++) {
        if (!audioOutputs_[ix].Equals(other.audioOutputs_[ix])) return false;
      }
      return true;
    }
    
    /// <summary>
    /// Prints each list under its proto field name in field-number order.
    /// </summary>
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("video_sources", videoSources_, writer);
      PrintField("audio_inputs", audioInputs_, writer);
      PrintField("audio_outputs", audioOutputs_, writer);
    }
    
    public static settings_ui ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static settings_ui ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static settings_ui ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static settings_ui ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static settings_ui ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static settings_ui ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static settings_ui ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    public static settings_ui ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
    }
    public static settings_ui ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static settings_ui ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// Freezes all three lists, so the built message refuses later changes made through its list
    /// properties.
    /// </summary>
    private settings_ui MakeReadOnly() {
      videoSources_.MakeReadOnly();
      audioInputs_.MakeReadOnly();
      audioOutputs_.MakeReadOnly();
      return this;
    }
    
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(settings_ui prototype) {
      return new Builder(prototype);
    }

    /// <summary>
    /// Builder for settings_ui. Its lists are changed in place on the builder's private copy, and
    /// merging appends rather than replaces.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class Builder : pb::GeneratedBuilderLite<settings_ui, Builder> {
      private bool resultIsReadOnly;
      private settings_ui result;
      
      protected override Builder ThisBuilder {
        get { return this; }
      }
      
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(settings_ui cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }
      
      /// <summary>
      /// On the first change this copies the shared message: the new instance has fresh writable
      /// lists, and MergeFrom appends the original's elements into them. The element messages
      /// themselves are shared by reference between original and copy, and all of them are frozen.
      /// </summary>
      private settings_ui PrepareBuilder() {
        if (resultIsReadOnly) {
          settings_ui original = result;
          result = new settings_ui();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }
      
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      
      protected override settings_ui MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }
      
      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }
      
      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }
      public override settings_ui DefaultInstanceForType {
        get { return global::FrameWork.Data.Switcher.settings_ui.DefaultInstance; }
      }
      
      /// <summary>
      /// Freezing the lists here makes the returned message unchangeable. A later change on this
      /// builder goes through PrepareBuilder and gets new lists, leaving the returned ones as they
      /// were.
      /// </summary>
      public override settings_ui BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is settings_ui) {
          return MergeFrom((settings_ui) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      /// <summary>
      /// Appends each of other's lists to this builder's lists without removing duplicates.
      /// Example: this builder has 2 video sources and other has 3, so the result has 5 with this
      /// builder's 2 first.
      /// </summary>
      public override Builder MergeFrom(settings_ui other) {
        if (other == global::FrameWork.Data.Switcher.settings_ui.DefaultInstance) return this;
        PrepareBuilder();
        if (other.videoSources_.Count != 0) {
          result.videoSources_.Add(other.videoSources_);
        }
        if (other.audioInputs_.Count != 0) {
          result.audioInputs_.Add(other.audioInputs_);
        }
        if (other.audioOutputs_.Count != 0) {
          result.audioOutputs_.Add(other.audioOutputs_);
        }
        return this;
      }
      
      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      /// <summary>
      /// Each occurrence of tag 82, 162 or 170 is read by ReadMessageArray into the matching list,
      /// parsing the element against that type's default instance. Elements append in stream order,
      /// and entries for different lists may be mixed in the stream without changing any one list's
      /// order.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_settingsUiFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _settingsUiFieldTags[field_ordinal];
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
            case 82: {
              input.ReadMessageArray(tag, field_name, result.videoSources_, global::FrameWork.Data.Switcher.settings_ui.Types.video_source_desc.DefaultInstance, extensionRegistry);
              break;
            }
            case 162: {
              input.ReadMessageArray(tag, field_name, result.audioInputs_, global::FrameWork.Data.Switcher.settings_ui.Types.audio_io_desc.DefaultInstance, extensionRegistry);
              break;
            }
            case 170: {
              input.ReadMessageArray(tag, field_name, result.audioOutputs_, global::FrameWork.Data.Switcher.settings_ui.Types.audio_io_desc.DefaultInstance, extensionRegistry);
              break;
            }
          }
        }
        
        return this;
      }
      
      
      /// <summary>
      /// Returns the private list itself after PrepareBuilder, so changes made through it land in
      /// the builder's result. After BuildPartial that list is frozen, so a reference kept from
      /// before refuses changes, and the builder's next change works on a new list the old
      /// reference does not see.
      /// </summary>
      public pbc::IPopsicleList<global::FrameWork.Data.Switcher.settings_ui.Types.video_source_desc> VideoSourcesList {
        get { return PrepareBuilder().videoSources_; }
      }
      /// <summary>
      /// Reads the count from result without copying, so it also works while the builder still
      /// shares a read-only message.
      /// </summary>
      public int VideoSourcesCount {
        get { return result.VideoSourcesCount; }
      }
      public global::FrameWork.Data.Switcher.settings_ui.Types.video_source_desc GetVideoSources(int index) {
        return result.GetVideoSources(index);
      }
      /// <summary>
      /// Replaces the element at index, which must already exist because the list indexer does not
      /// grow the list. Null is rejected before anything is copied.
      /// </summary>
      public Builder SetVideoSources(int index, global::FrameWork.Data.Switcher.settings_ui.Types.video_source_desc value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.videoSources_[index] = value;
        return this;
      }
      /// <summary>
      /// Builds builderForValue now and stores the frozen result, so later changes to that builder
      /// do not reach this list.
      /// </summary>
      public Builder SetVideoSources(int index, global::FrameWork.Data.Switcher.settings_ui.Types.video_source_desc.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.videoSources_[index] = builderForValue.Build();
        return this;
      }
      /// <summary>
      /// Appends at the end. Null is rejected before the builder copies anything.
      /// </summary>
      public Builder AddVideoSources(global::FrameWork.Data.Switcher.settings_ui.Types.video_source_desc value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.videoSources_.Add(value);
        return this;
      }
      public Builder AddVideoSources(global::FrameWork.Data.Switcher.settings_ui.Types.video_source_desc.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.videoSources_.Add(builderForValue.Build());
        return this;
      }
      /// <summary>
      /// Appends each element of values in enumeration order, after the one copy step.
      /// </summary>
      public Builder AddRangeVideoSources(scg::IEnumerable<global::FrameWork.Data.Switcher.settings_ui.Types.video_source_desc> values) {
        PrepareBuilder();
        result.videoSources_.Add(values);
        return this;
      }
      /// <summary>
      /// Empties the builder's private list. A shared original is left as it was, because
      /// PrepareBuilder copied it first.
      /// </summary>
      public Builder ClearVideoSources() {
        PrepareBuilder();
        result.videoSources_.Clear();
        return this;
      }
      
      /// <summary>
      /// Same pattern for field 20: the returned list is the builder's own, and it is replaced by a
      /// new one after the next BuildPartial and change.
      /// </summary>
      public pbc::IPopsicleList<global::FrameWork.Data.Switcher.settings_ui.Types.audio_io_desc> AudioInputsList {
        get { return PrepareBuilder().audioInputs_; }
      }
      public int AudioInputsCount {
        get { return result.AudioInputsCount; }
      }
      public global::FrameWork.Data.Switcher.settings_ui.Types.audio_io_desc GetAudioInputs(int index) {
        return result.GetAudioInputs(index);
      }
      /// <summary>
      /// Replaces an existing input at index; the index must be within the current count.
      /// </summary>
      public Builder SetAudioInputs(int index, global::FrameWork.Data.Switcher.settings_ui.Types.audio_io_desc value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.audioInputs_[index] = value;
        return this;
      }
      public Builder SetAudioInputs(int index, global::FrameWork.Data.Switcher.settings_ui.Types.audio_io_desc.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.audioInputs_[index] = builderForValue.Build();
        return this;
      }
      /// <summary>
      /// Appends one input after rejecting null.
      /// </summary>
      public Builder AddAudioInputs(global::FrameWork.Data.Switcher.settings_ui.Types.audio_io_desc value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.audioInputs_.Add(value);
        return this;
      }
      public Builder AddAudioInputs(global::FrameWork.Data.Switcher.settings_ui.Types.audio_io_desc.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.audioInputs_.Add(builderForValue.Build());
        return this;
      }
      /// <summary>
      /// Appends every given input in order. An empty sequence still makes the builder take its
      /// private copy.
      /// </summary>
      public Builder AddRangeAudioInputs(scg::IEnumerable<global::FrameWork.Data.Switcher.settings_ui.Types.audio_io_desc> values) {
        PrepareBuilder();
        result.audioInputs_.Add(values);
        return this;
      }
      /// <summary>
      /// Removes all inputs from the builder's own list only.
      /// </summary>
      public Builder ClearAudioInputs() {
        PrepareBuilder();
        result.audioInputs_.Clear();
        return this;
      }
      
      /// <summary>
      /// Same pattern for field 21, the output list.
      /// </summary>
      public pbc::IPopsicleList<global::FrameWork.Data.Switcher.settings_ui.Types.audio_io_desc> AudioOutputsList {
        get { return PrepareBuilder().audioOutputs_; }
      }
      public int AudioOutputsCount {
        get { return result.AudioOutputsCount; }
      }
      public global::FrameWork.Data.Switcher.settings_ui.Types.audio_io_desc GetAudioOutputs(int index) {
        return result.GetAudioOutputs(index);
      }
      /// <summary>
      /// Replaces an existing output at index; the index must be within the current count.
      /// </summary>
      public Builder SetAudioOutputs(int index, global::FrameWork.Data.Switcher.settings_ui.Types.audio_io_desc value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.audioOutputs_[index] = value;
        return this;
      }
      public Builder SetAudioOutputs(int index, global::FrameWork.Data.Switcher.settings_ui.Types.audio_io_desc.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.audioOutputs_[index] = builderForValue.Build();
        return this;
      }
      /// <summary>
      /// Appends one output after rejecting null.
      /// </summary>
      public Builder AddAudioOutputs(global::FrameWork.Data.Switcher.settings_ui.Types.audio_io_desc value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.audioOutputs_.Add(value);
        return this;
      }
      public Builder AddAudioOutputs(global::FrameWork.Data.Switcher.settings_ui.Types.audio_io_desc.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.audioOutputs_.Add(builderForValue.Build());
        return this;
      }
      /// <summary>
      /// Appends every given output in enumeration order.
      /// </summary>
      public Builder AddRangeAudioOutputs(scg::IEnumerable<global::FrameWork.Data.Switcher.settings_ui.Types.audio_io_desc> values) {
        PrepareBuilder();
        result.audioOutputs_.Add(values);
        return this;
      }
      /// <summary>
      /// Removes all outputs from the builder's own list; messages built earlier keep theirs.
      /// </summary>
      public Builder ClearAudioOutputs() {
        PrepareBuilder();
        result.audioOutputs_.Clear();
        return this;
      }
    }
    /// <summary>
    /// Forces SwitcherLayoutUI's static initialization before settings_ui is first used; the
    /// comparison result is discarded.
    /// </summary>
    static settings_ui() {
      object.ReferenceEquals(global::FrameWork.Data.Switcher.SwitcherLayoutUI.Descriptor, null);
    }
  }
  #endregion
  
}

#endregion Designer generated code
