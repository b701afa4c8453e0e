/*
 * Holds an audio mixer UI configuration as a protocol buffer message: a repeated list of presets,
 * an active preset, a default preset and a selected VU label index, plus a nested audio_macro_data
 * message with two event names, two enable flags and a threshold. Instances are made by a Builder
 * that starts from a shared read-only instance and copies it into a fresh one on its first change,
 * so built messages can be handed out and shared. Parsing runs through the builder: bytes, streams
 * or coded input feed MergeFrom, which dispatches on wire tags, and BuildParsed then freezes the
 * result. Each optional field has a has-flag that gates serialization, size, equality, hashing and
 * printing, and the serialized size is cached after it is first computed.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace FrameWork.Data.AudioMixer {

  #region Messages
  public sealed partial class ui_configuration : pb::GeneratedMessageLite<ui_configuration, ui_configuration.Builder> {
    /// <summary>
    /// Shared empty instance, frozen when the type initializes; unset sub-message getters and fresh
    /// builders fall back to it, and MergeFrom compares against it by reference to skip work.
    /// </summary>
    private static readonly ui_configuration defaultInstance = new ui_configuration().MakeReadOnly();
    /// <summary>
    /// Names are kept in ordinal sorted order so the parser can binary-search them; the tag array
    /// is parallel, so entry i of one matches entry i of the other.
    /// </summary>
    private static readonly string[] _uiConfigurationFieldNames = new string[] { "active_preset", "default_preset", "presets", "selected_vu_label_index" };
    /// <summary>
    /// Each tag is field number times 8 plus wire type: presets 11*8+2=90, active_preset 21*8+2=170
    /// and default_preset 22*8+2=178 are length-delimited, selected_vu_label_index 30*8+0=240 is a
    /// varint. These values must match the case labels in the builder's MergeFrom.
    /// </summary>
    private static readonly uint[] _uiConfigurationFieldTags = new uint[] { 170, 178, 90, 240 };

    #region Nested types
    public static partial class Types {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed partial class audio_macro_data : pb::GeneratedMessageLite<audio_macro_data, audio_macro_data.Builder> {
        /// <summary>
        /// Frozen empty macro record returned by DefaultInstance.
        /// </summary>
        private static readonly audio_macro_data defaultInstance = new audio_macro_data().MakeReadOnly();
        /// <summary>
        /// Sorted ordinally, so indexes do not follow field numbers: WriteTo passes field_names[4]
        /// for field 10 and field_names[3] for field 20.
        /// </summary>
        private static readonly string[] _audioMacroDataFieldNames = new string[] { "is_enabled", "is_enabled_globally", "macro_threshold", "selected_off_event", "selected_on_event" };
        /// <summary>
        /// Parallel to the name array: 240=30*8+0 and 320=40*8+0 are varint booleans, 405=50*8+5 is
        /// the fixed 32-bit float, 162=20*8+2 and 82=10*8+2 are length-delimited strings.
        /// </summary>
        private static readonly uint[] _audioMacroDataFieldTags = new uint[] { 240, 320, 405, 162, 82 };

        /// <summary>
        /// Every field pairs a has-flag with its value; the flag, not the value, decides whether
        /// the field is written, hashed, compared or printed, so a set field holding false or 0
        /// still counts as present.
        /// </summary>
        public const int SelectedOnEventFieldNumber = 10;
        private bool hasSelectedOnEvent;
        private string selectedOnEvent_ = "";
        public const int SelectedOffEventFieldNumber = 20;
        private bool hasSelectedOffEvent;
        private string selectedOffEvent_ = "";
        public const int IsEnabledFieldNumber = 30;
        private bool hasIsEnabled;
        private bool isEnabled_;
        public const int IsEnabledGloballyFieldNumber = 40;
        private bool hasIsEnabledGlobally;
        private bool isEnabledGlobally_;
        public const int MacroThresholdFieldNumber = 50;
        private bool hasMacroThreshold;
        private float macroThreshold_;
        /// <summary>
        /// -1 marks the size as not yet computed; SerializedSize fills it on first use and returns
        /// the stored value afterwards.
        /// </summary>
        private int memoizedSerializedSize = -1;

        /// <summary>
        /// Private constructor: instances come only from the static default or through a builder.
        /// </summary>
        private audio_macro_data() { }

        public static audio_macro_data DefaultInstance {
          get { return defaultInstance; }
        }

        public override audio_macro_data DefaultInstanceForType {
          get { return DefaultInstance; }
        }

        protected override audio_macro_data ThisMessage {
          get { return this; }
        }

        public bool HasSelectedOnEvent {
          get { return hasSelectedOnEvent; }
        }
        public string SelectedOnEvent {
          get { return selectedOnEvent_; }
        }

        public bool HasSelectedOffEvent {
          get { return hasSelectedOffEvent; }
        }
        public string SelectedOffEvent {
          get { return selectedOffEvent_; }
        }

        public bool HasIsEnabled {
          get { return hasIsEnabled; }
        }
        public bool IsEnabled {
          get { return isEnabled_; }
        }

        public bool HasIsEnabledGlobally {
          get { return hasIsEnabledGlobally; }
        }
        public bool IsEnabledGlobally {
          get { return isEnabledGlobally_; }
        }

        public bool HasMacroThreshold {
          get { return hasMacroThreshold; }
        }
        public float MacroThreshold {
          get { return macroThreshold_; }
        }

        /// <summary>
        /// No field is required, so this reports true whichever fields are set.
        /// </summary>
        public override bool IsInitialized {
          get {
            return true;
          }
        }
        
        /// <summary>
        /// Fields are written in field-number order, each only when its has-flag is set; an
        /// instance with no flags set writes nothing.
        /// </summary>
        public override void WriteTo(pb::ICodedOutputStream output) {
          // Reading SerializedSize here computes and caches the size before any bytes are written.
          int size = SerializedSize;
          string[] field_names = _audioMacroDataFieldNames;
          if (hasSelectedOnEvent) {
            output.WriteString(10, field_names[4], SelectedOnEvent);
          }
          if (hasSelectedOffEvent) {
            output.WriteString(20, field_names[3], SelectedOffEvent);
          }
          if (hasIsEnabled) {
            output.WriteBool(30, field_names[0], IsEnabled);
          }
          if (hasIsEnabledGlobally) {
            output.WriteBool(40, field_names[1], IsEnabledGlobally);
          }
          if (hasMacroThreshold) {
            output.WriteFloat(50, field_names[2], MacroThreshold);
          }
        }
        
        /// <summary>
        /// Each present field adds its tag plus its encoded value; for example a set MacroThreshold
        /// adds two varint bytes for tag 405 and four bytes for the float, 6 in total.
        /// </summary>
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            // The cache is not cleared anywhere, so this relies on the instance no longer changing
            // once its size has been requested.
            if (size != -1) return size;
            
            size = 0;
            if (hasSelectedOnEvent) {
              size += pb::CodedOutputStream.ComputeStringSize(10, SelectedOnEvent);
            }
            if (hasSelectedOffEvent) {
              size += pb::CodedOutputStream.ComputeStringSize(20, SelectedOffEvent);
            }
            if (hasIsEnabled) {
              size += pb::CodedOutputStream.ComputeBoolSize(30, IsEnabled);
            }
            if (hasIsEnabledGlobally) {
              size += pb::CodedOutputStream.ComputeBoolSize(40, IsEnabledGlobally);
            }
            if (hasMacroThreshold) {
              size += pb::CodedOutputStream.ComputeFloatSize(50, MacroThreshold);
            }
            memoizedSerializedSize = size;
            return size;
          }
        }
        
        public override int GetHashCode() {
          // Starts from the type's hash and XORs in each present field, so unset fields leave the
          // hash untouched, which matches Equals ignoring their stored values.
          int hash = GetType().GetHashCode();
          if (hasSelectedOnEvent) hash ^= selectedOnEvent_.GetHashCode();
          if (hasSelectedOffEvent) hash ^= selectedOffEvent_.GetHashCode();
          if (hasIsEnabled) hash ^= isEnabled_.GetHashCode();
          if (hasIsEnabledGlobally) hash ^= isEnabledGlobally_.GetHashCode();
          if (hasMacroThreshold) hash ^= macroThreshold_.GetHashCode();
          return hash;
        }
        
        public override bool Equals(object obj) {
          audio_macro_data other = obj as audio_macro_data;
          if (other == null) return false;
          // Presence must match first; values are compared only when both sides have the field, so
          // instances that differ only in an unset field's backing value are equal.
          if (hasSelectedOnEvent != other.hasSelectedOnEvent || (hasSelectedOnEvent && !selectedOnEvent_.Equals(other.selectedOnEvent_))) return false;
          if (hasSelectedOffEvent != other.hasSelectedOffEvent || (hasSelectedOffEvent && !selectedOffEvent_.Equals(other.selectedOffEvent_))) return false;
          if (hasIsEnabled != other.hasIsEnabled || (hasIsEnabled && !isEnabled_.Equals(other.isEnabled_))) return false;
          if (hasIsEnabledGlobally != other.hasIsEnabledGlobally || (hasIsEnabledGlobally && !isEnabledGlobally_.Equals(other.isEnabledGlobally_))) return false;
          if (hasMacroThreshold != other.hasMacroThreshold || (hasMacroThreshold && !macroThreshold_.Equals(other.macroThreshold_))) return false;
          return true;
        }
        
        /// <summary>
        /// Text dump in field-number order; PrintField receives the has-flag so it can tell absent
        /// fields from present ones.
        /// </summary>
        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("selected_on_event", hasSelectedOnEvent, selectedOnEvent_, writer);
          PrintField("selected_off_event", hasSelectedOffEvent, selectedOffEvent_, writer);
          PrintField("is_enabled", hasIsEnabled, isEnabled_, writer);
          PrintField("is_enabled_globally", hasIsEnabledGlobally, isEnabledGlobally_, writer);
          PrintField("macro_threshold", hasMacroThreshold, macroThreshold_, writer);
        }
        #region MessageLite methods
        /// <summary>
        /// Merges the bytes into a new builder and freezes the result in one step.
        /// </summary>
        public static audio_macro_data ParseFrom(pb::ByteString data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        #endregion
      }
    #endregion
    }

    /// <summary>
    /// Presets has no has-flag: a repeated field counts as present exactly when its list is
    /// non-empty.
    /// </summary>
    public const int PresetsFieldNumber = 11;
    public const int ActivePresetFieldNumber = 21;
    private bool hasActivePreset;
    /// <summary>
    /// Stays null until set; the ActivePreset getter substitutes the preset default instance, so
    /// callers never receive null.
    /// </summary>
    private global::FrameWork.Data.AudioMixer.ui_configuration.Types.preset activePreset_;
    public const int DefaultPresetFieldNumber = 22;
    private bool hasDefaultPreset;
    private global::FrameWork.Data.AudioMixer.ui_configuration.Types.preset defaultPreset_;
    public const int SelectedVuLabelIndexFieldNumber = 30;
    private bool hasSelectedVuLabelIndex;
    /// <summary>
    /// No code here checks its range; any int, including a negative one, is stored and serialized.
    /// </summary>
    private int selectedVuLabelIndex_;

    /// <summary>
    /// Editable until MakeReadOnly freezes it; builders add to it only while their result is
    /// private to them.
    /// </summary>
    private pbc::PopsicleList<global::FrameWork.Data.AudioMixer.ui_configuration.Types.preset> presets_ = new pbc::PopsicleList<global::FrameWork.Data.AudioMixer.ui_configuration.Types.preset>();
    private int memoizedSerializedSize = -1;

    private ui_configuration() { }

    public static ui_configuration DefaultInstance {
      get { return defaultInstance; }
    }

    public override ui_configuration DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override ui_configuration ThisMessage {
      get { return this; }
    }

    /// <summary>
    /// Returns the list itself rather than a copy; on a built instance it has been frozen by
    /// MakeReadOnly.
    /// </summary>
    public scg::IList<global::FrameWork.Data.AudioMixer.ui_configuration.Types.preset> PresetsList {
      get { return presets_; }
    }
    public int PresetsCount {
      get { return presets_.Count; }
    }
    /// <summary>
    /// The index must lie between 0 and PresetsCount-1.
    /// </summary>
    public global::FrameWork.Data.AudioMixer.ui_configuration.Types.preset GetPresets(int index) {
      return presets_[index];
    }

    public bool HasActivePreset {
      get { return hasActivePreset; }
    }
    /// <summary>
    /// Unset and cleared both read as the default preset instance, so check HasActivePreset to tell
    /// an absent preset from an empty one.
    /// </summary>
    public global::FrameWork.Data.AudioMixer.ui_configuration.Types.preset ActivePreset {
      get { return activePreset_ ?? global::FrameWork.Data.AudioMixer.ui_configuration.Types.preset.DefaultInstance; }
    }

    public bool HasDefaultPreset {
      get { return hasDefaultPreset; }
    }
    public global::FrameWork.Data.AudioMixer.ui_configuration.Types.preset DefaultPreset {
      get { return defaultPreset_ ?? global::FrameWork.Data.AudioMixer.ui_configuration.Types.preset.DefaultInstance; }
    }

    public bool HasSelectedVuLabelIndex {
      get { return hasSelectedVuLabelIndex; }
    }
    public int SelectedVuLabelIndex {
      get { return selectedVuLabelIndex_; }
    }

    public override bool IsInitialized {
      get {
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _uiConfigurationFieldNames;
      // An empty list writes nothing, just like an unset singular field; otherwise each preset
      // becomes its own length-delimited entry with tag 90.
      if (presets_.Count > 0) {
        output.WriteMessageArray(11, field_names[2], presets_);
      }
      if (hasActivePreset) {
        output.WriteMessage(21, field_names[0], ActivePreset);
      }
      if (hasDefaultPreset) {
        output.WriteMessage(22, field_names[1], DefaultPreset);
      }
      if (hasSelectedVuLabelIndex) {
        output.WriteInt32(30, field_names[3], SelectedVuLabelIndex);
      }
    }

    /// <summary>
    /// Presets contribute one ComputeMessageSize term each, so three presets add three
    /// tag-length-body entries, followed by the singular fields when present.
    /// </summary>
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        foreach (global::FrameWork.Data.AudioMixer.ui_configuration.Types.preset element in PresetsList) {
          size += pb::CodedOutputStream.ComputeMessageSize(11, element);
        }
        if (hasActivePreset) {
          size += pb::CodedOutputStream.ComputeMessageSize(21, ActivePreset);
        }
        if (hasDefaultPreset) {
          size += pb::CodedOutputStream.ComputeMessageSize(22, DefaultPreset);
        }
        if (hasSelectedVuLabelIndex) {
          size += pb::CodedOutputStream.ComputeInt32Size(30, SelectedVuLabelIndex);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }

    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      // XOR over presets makes the hash independent of list order while Equals compares in order;
      // equal lists still hash equally, which is what the hashing contract needs.
      foreach(global::FrameWork.Data.AudioMixer.ui_configuration.Types.preset i in presets_)
        hash ^= i.GetHashCode();
      // activePreset_ is non-null whenever hasActivePreset is true, since every setter rejects
      // null and the Clear methods reset the flag together with the field.
      if (hasActivePreset) hash ^= activePreset_.GetHashCode();
      if (hasDefaultPreset) hash ^= defaultPreset_.GetHashCode();
      if (hasSelectedVuLabelIndex) hash ^= selectedVuLabelIndex_.GetHashCode();
      return hash;
    }

    public override bool Equals(object obj) {
      ui_configuration other = obj as ui_configuration;
      if (other == null) return false;
      // Lists are compared element by element in order, so the same presets in a different order
      // make the messages unequal.
      if (presets_.Count != other.presets_.Count) return false;
      for (int ix=0; ix < presets_.Count; ix++) {
        if (!presets_[ix].Equals(other.presets_[ix])) return false;
      }
      if (hasActivePreset != other.hasActivePreset || (hasActivePreset && !activePreset_.Equals(other.activePreset_))) return false;
      if (hasDefaultPreset != other.hasDefaultPreset || (hasDefaultPreset && !defaultPreset_.Equals(other.defaultPreset_))) return false;
      if (hasSelectedVuLabelIndex != other.hasSelectedVuLabelIndex || (hasSelectedVuLabelIndex && !selectedVuLabelIndex_.Equals(other.selectedVuLabelIndex_))) return false;
      return true;
    }

    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("presets", presets_, writer);
      PrintField("active_preset", hasActivePreset, activePreset_, writer);
      PrintField("default_preset", hasDefaultPreset, defaultPreset_, writer);
      PrintField("selected_vu_label_index", hasSelectedVuLabelIndex, selectedVuLabelIndex_, writer);
    }

    #region MessageLite methods
    /// <summary>
    /// Each ParseFrom overload creates a builder, merges the input and returns the frozen message
    /// from BuildParsed; the extensionRegistry variants pass the registry down to unknown-field
    /// handling.
    /// </summary>
    public static ui_configuration ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static ui_configuration ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static ui_configuration ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static ui_configuration ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static ui_configuration ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static ui_configuration ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// The delimited form first reads a varint length prefix and then only that many bytes, so
    /// several messages can follow one another on one stream.
    /// </summary>
    public static ui_configuration ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static ui_configuration ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    public static ui_configuration ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static ui_configuration ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    #endregion
    /// <summary>
    /// Freezes the preset list and returns the same instance; used for the shared default and by
    /// BuildPartial, after which the builder copies before editing again.
    /// </summary>
    private ui_configuration MakeReadOnly() {
      presets_.MakeReadOnly();
      return this;
    }
    
    public static Builder CreateBuilder() { return new Builder(); }
    /// <summary>
    /// ToBuilder wraps this instance without copying; the copy happens lazily on the builder's
    /// first change.
    /// </summary>
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(ui_configuration prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilderLite<ui_configuration, Builder> {
      /// <summary>
      /// True while result may be shared, either the default instance or a message already handed
      /// out; every mutator calls PrepareBuilder, which swaps in a private copy before writing.
      /// </summary>
      private bool resultIsReadOnly;
      private ui_configuration result;
      protected override Builder ThisBuilder {
        get { return this; }
      }

      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(ui_configuration cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      /// <summary>
      /// Copy-on-write step. Example: new Builder().SetSelectedVuLabelIndex(3) replaces
      /// DefaultInstance with a fresh object, the merge returns at once because the original is the
      /// default, and the index is then written to the fresh copy.
      /// </summary>
      private ui_configuration PrepareBuilder() {
        if (resultIsReadOnly) {
          ui_configuration original = result;
          result = new ui_configuration();
          resultIsReadOnly = false;
          // The flag is cleared before this merge because MergeFrom calls PrepareBuilder again;
          // with the flag still set, that call would start another copy and recurse without end.
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      /// <summary>
      /// Asking for the message being built forces the private copy first.
      /// </summary>
      protected override ui_configuration MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      /// <summary>
      /// Drops all edits by pointing back at the shared default; the next change copies again.
      /// </summary>
      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      /// <summary>
      /// A read-only result can be shared by both builders; an editable one is copied through
      /// MergeFrom so the two builders do not share an editable object.
      /// </summary>
      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override ui_configuration DefaultInstanceForType {
        get { return global::FrameWork.Data.AudioMixer.ui_configuration.DefaultInstance; }
      }

      /// <summary>
      /// Freezes and returns the current result without copying; later edits on this builder copy
      /// first, so the returned message keeps its contents.
      /// </summary>
      public override ui_configuration BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      /// <summary>
      /// Messages of any other type are handed to the base class merge.
      /// </summary>
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is ui_configuration) {
          return MergeFrom((ui_configuration) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      /// <summary>
      /// Presets are appended after existing ones, sub-messages merge field by field, and a present
      /// scalar overwrites. Example: this has presets [A] and index 1, other has [B] and index 4;
      /// the result is [A, B] with index 4. Merging the default instance returns immediately by
      /// reference.
      /// </summary>
      public override Builder MergeFrom(ui_configuration other) {
        if (other == global::FrameWork.Data.AudioMixer.ui_configuration.DefaultInstance) return this;
        PrepareBuilder();
        if (other.presets_.Count != 0) {
          result.presets_.Add(other.presets_);
        }
        if (other.HasActivePreset) {
          MergeActivePreset(other.ActivePreset);
        }
        if (other.HasDefaultPreset) {
          MergeDefaultPreset(other.DefaultPreset);
        }
        if (other.HasSelectedVuLabelIndex) {
          SelectedVuLabelIndex = other.SelectedVuLabelIndex;
        }
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      /// <summary>
      /// Reads tags until the input ends or an end-group tag closes an enclosing group; known tags
      /// write into the private result and anything else goes to ParseUnknownField.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          // A zero tag with a name comes from input that identifies fields by name; the name is
          // looked up in the sorted array and mapped to its binary tag, so "presets" at index 2
          // becomes 90.
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_uiConfigurationFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _uiConfigurationFieldTags[field_ordinal];
            else {
              // Unknown names are skipped through ParseUnknownField and the loop continues without
              // reaching the switch.
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              // A zero tag without a name is not a valid field, so parsing stops with an
              // exception.
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              break;
            }
            case 90: {
              // Each occurrence appends, so presets spread over several tag-90 entries accumulate
              // in input order.
              input.ReadMessageArray(tag, field_name, result.presets_, global::FrameWork.Data.AudioMixer.ui_configuration.Types.preset.DefaultInstance, extensionRegistry);
              break;
            }
            case 170: {
              // A repeated active_preset entry is merged into the one already read rather than
              // replacing it, following protobuf's rule for singular messages.
              global::FrameWork.Data.AudioMixer.ui_configuration.Types.preset.Builder subBuilder = global::FrameWork.Data.AudioMixer.ui_configuration.Types.preset.CreateBuilder();
              if (result.hasActivePreset) {
                subBuilder.MergeFrom(ActivePreset);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              // Goes through the setter, which also marks the field present.
              ActivePreset = subBuilder.BuildPartial();
              break;
            }
            case 178: {
              global::FrameWork.Data.AudioMixer.ui_configuration.Types.preset.Builder subBuilder = global::FrameWork.Data.AudioMixer.ui_configuration.Types.preset.CreateBuilder();
              if (result.hasDefaultPreset) {
                subBuilder.MergeFrom(DefaultPreset);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              DefaultPreset = subBuilder.BuildPartial();
              break;
            }
            case 240: {
              // ReadInt32 fills the value by reference and its return value becomes the has-flag.
              result.hasSelectedVuLabelIndex = input.ReadInt32(ref result.selectedVuLabelIndex_);
              break;
            }
          }
        }
        
        return this;
      }

      /// <summary>
      /// Forces the private copy and then exposes the list itself, so callers may edit it;
      /// PresetsCount and GetPresets below only read and do not copy.
      /// </summary>
      public pbc::IPopsicleList<global::FrameWork.Data.AudioMixer.ui_configuration.Types.preset> PresetsList {
        get { return PrepareBuilder().presets_; }
      }
      public int PresetsCount {
        get { return result.PresetsCount; }
      }
      public global::FrameWork.Data.AudioMixer.ui_configuration.Types.preset GetPresets(int index) {
        return result.GetPresets(index);
      }
      /// <summary>
      /// Replaces the element already at index rather than appending; null is rejected before the
      /// copy is made.
      /// </summary>
      public Builder SetPresets(int index, global::FrameWork.Data.AudioMixer.ui_configuration.Types.preset value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.presets_[index] = value;
        return this;
      }
      /// <summary>
      /// The sub-builder is built here and its resulting message is what gets stored.
      /// </summary>
      public Builder SetPresets(int index, global::FrameWork.Data.AudioMixer.ui_configuration.Types.preset.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.presets_[index] = builderForValue.Build();
        return this;
      }
      public Builder AddPresets(global::FrameWork.Data.AudioMixer.ui_configuration.Types.preset value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.presets_.Add(value);
        return this;
      }
      public Builder AddPresets(global::FrameWork.Data.AudioMixer.ui_configuration.Types.preset.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.presets_.Add(builderForValue.Build());
        return this;
      }
      /// <summary>
      /// Appends the values in enumeration order after any existing presets.
      /// </summary>
      public Builder AddRangePresets(scg::IEnumerable<global::FrameWork.Data.AudioMixer.ui_configuration.Types.preset> values) {
        PrepareBuilder();
        result.presets_.Add(values);
        return this;
      }
      public Builder ClearPresets() {
        PrepareBuilder();
        result.presets_.Clear();
        return this;
      }

      public bool HasActivePreset {
        get { return result.hasActivePreset; }
      }
      public global::FrameWork.Data.AudioMixer.ui_configuration.Types.preset ActivePreset {
        get { return result.ActivePreset; }
        set { SetActivePreset(value); }
      }
      public Builder SetActivePreset(global::FrameWork.Data.AudioMixer.ui_configuration.Types.preset value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasActivePreset = true;
        result.activePreset_ = value;
        return this;
      }
      public Builder SetActivePreset(global::FrameWork.Data.AudioMixer.ui_configuration.Types.preset.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasActivePreset = true;
        result.activePreset_ = builderForValue.Build();
        return this;
      }
      /// <summary>
      /// Merges into an existing non-default preset field by field; otherwise the value is stored
      /// as it is. Example: the existing preset sets field X and value sets field Y, so the result
      /// has both; if both set X, value's X wins.
      /// </summary>
      public Builder MergeActivePreset(global::FrameWork.Data.AudioMixer.ui_configuration.Types.preset value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        // The default-instance check avoids building a merge copy when there is nothing to merge
        // into.
        if (result.hasActivePreset &&
            result.activePreset_ != global::FrameWork.Data.AudioMixer.ui_configuration.Types.preset.DefaultInstance) {
            result.activePreset_ = global::FrameWork.Data.AudioMixer.ui_configuration.Types.preset.CreateBuilder(result.activePreset_).MergeFrom(value).BuildPartial();
        } else {
          result.activePreset_ = value;
        }
        result.hasActivePreset = true;
        return this;
      }
      /// <summary>
      /// Leaves the field null, so the getter returns the default preset again and the field is no
      /// longer serialized.
      /// </summary>
      public Builder ClearActivePreset() {
        PrepareBuilder();
        result.hasActivePreset = false;
        result.activePreset_ = null;
        return this;
      }

      public bool HasDefaultPreset {
        get { return result.hasDefaultPreset; }
      }
      public global::FrameWork.Data.AudioMixer.ui_configuration.Types.preset DefaultPreset {
        get { return result.DefaultPreset; }
        set { SetDefaultPreset(value); }
      }
      public Builder SetDefaultPreset(global::FrameWork.Data.AudioMixer.ui_configuration.Types.preset value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasDefaultPreset = true;
        result.defaultPreset_ = value;
        return this;
      }
      public Builder SetDefaultPreset(global::FrameWork.Data.AudioMixer.ui_configuration.Types.preset.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasDefaultPreset = true;
        result.defaultPreset_ = builderForValue.Build();
        return this;
      }
      /// <summary>
      /// Same merge rule as MergeActivePreset, applied to default_preset.
      /// </summary>
      public Builder MergeDefaultPreset(global::FrameWork.Data.AudioMixer.ui_configuration.Types.preset value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasDefaultPreset &&
            result.defaultPreset_ != global::FrameWork.Data.AudioMixer.ui_configuration.Types.preset.DefaultInstance) {
            result.defaultPreset_ = global::FrameWork.Data.AudioMixer.ui_configuration.Types.preset.CreateBuilder(result.defaultPreset_).MergeFrom(value).BuildPartial();
        } else {
          result.defaultPreset_ = value;
        }
        result.hasDefaultPreset = true;
        return this;
      }
      public Builder ClearDefaultPreset() {
        PrepareBuilder();
        result.hasDefaultPreset = false;
        result.defaultPreset_ = null;
        return this;
      }

      public bool HasSelectedVuLabelIndex {
        get { return result.hasSelectedVuLabelIndex; }
      }
      public int SelectedVuLabelIndex {
        get { return result.SelectedVuLabelIndex; }
        set { SetSelectedVuLabelIndex(value); }
      }
      /// <summary>
      /// Any int is accepted; nothing here checks it against a range.
      /// </summary>
      public Builder SetSelectedVuLabelIndex(int value) {
        PrepareBuilder();
        result.hasSelectedVuLabelIndex = true;
        result.selectedVuLabelIndex_ = value;
        return this;
      }
      /// <summary>
      /// Resets both flag and value, so the field stops being serialized and reads back as 0.
      /// </summary>
      public Builder ClearSelectedVuLabelIndex() {
        PrepareBuilder();
        result.hasSelectedVuLabelIndex = false;
        result.selectedVuLabelIndex_ = 0;
        return this;
      }
    }
    /// <summary>
    /// Reading AudioMixerConfigurationUI.Descriptor forces that class's static initialization
    /// before this type is used; the comparison result itself is discarded.
    /// </summary>
    static ui_configuration() {
      object.ReferenceEquals(global::FrameWork.Data.AudioMixer.AudioMixerConfigurationUI.Descriptor, null);
    }
  }

  #endregion
  
}
