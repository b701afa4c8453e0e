/*
 * Protocol-buffer lite message types for two nested records of an audio mixer's UI configuration:
 * a macro record with two event-name strings, two enable flags and a float threshold, and a
 * compressor record with an enable flag and five floats, some with non-zero defaults. Each message
 * is paired with a Builder that edits a private copy. The builder starts by sharing a read-only
 * instance, copies it on the first change through PrepareBuilder, and hands it out from
 * BuildPartial while marking it read-only again so later edits copy anew. Static ParseFrom
 * overloads create a fresh builder, merge bytes, a stream or a coded stream into it, and build the
 * result. Every field has a has flag, and merging, serializing, hashing and equality look only at
 * fields whose flag is set.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
#pragma warning disable 1591, 0612, 3021
namespace FrameWork.Data.AudioMixer {
  public sealed partial class ui_configuration : pb::GeneratedMessageLite<ui_configuration, ui_configuration.Builder> {
    public static partial class Types {
      public sealed partial class audio_macro_data : pb::GeneratedMessageLite<audio_macro_data, audio_macro_data.Builder> {
        
        /// <summary>
        /// Each parse overload follows the same path: a new empty builder, a merge of the input
        /// into it, then BuildParsed on the builder. The cast is needed because the inherited
        /// MergeFrom overloads return the base builder type.
        /// </summary>
        public static audio_macro_data ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static audio_macro_data ParseFrom(byte[] data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static audio_macro_data ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static audio_macro_data ParseFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static audio_macro_data ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        /// <summary>
        /// The delimited forms first read a varint length prefix and then parse exactly that many
        /// bytes. This lets several messages be read one after another from one stream.
        /// </summary>
        public static audio_macro_data ParseDelimitedFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
        }
        public static audio_macro_data ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
        }
        public static audio_macro_data ParseFrom(pb::ICodedInputStream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static audio_macro_data ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        /// <summary>
        /// The message is not frozen here. Read-only status lives only in the builder's
        /// resultIsReadOnly flag, which stops the builder from writing into an instance it has
        /// already handed out.
        /// </summary>
        private audio_macro_data MakeReadOnly() {
          return this;
        }
        
        public static Builder CreateBuilder() { return new Builder(); }
        /// <summary>
        /// The new builder shares this instance as read-only, so nothing is copied until the first
        /// setter or merge calls PrepareBuilder.
        /// </summary>
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(audio_macro_data prototype) {
          return new Builder(prototype);
        }
        
        /// <summary>
        /// Reading the Descriptor property runs the static initialization of
        /// AudioMixerConfigurationUI before this type is first used. The comparison result itself
        /// is discarded.
        /// </summary>
        static audio_macro_data() {
          object.ReferenceEquals(global::FrameWork.Data.AudioMixer.AudioMixerConfigurationUI.Descriptor, null);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed partial class Builder : pb::GeneratedBuilderLite<audio_macro_data, Builder> {
          /// <summary>
          /// When this flag is true, result may be shared with a built message or with
          /// DefaultInstance, and it must be copied before any write.
          /// </summary>
          private bool resultIsReadOnly;
          private audio_macro_data result;
          
          protected override Builder ThisBuilder {
            get { return this; }
          }
          
          /// <summary>
          /// Starting from the shared default costs no allocation. The first mutation makes the
          /// private copy.
          /// </summary>
          public Builder() {
            result = audio_macro_data.DefaultInstance;
            resultIsReadOnly = true;
          }
          
          internal Builder(audio_macro_data cloneFrom) {
            result = cloneFrom;
            resultIsReadOnly = true;
          }
          
          /// <summary>
          /// Copy-on-write step that every mutator runs before it touches result. The flag is
          /// cleared before MergeFrom(original) is called because MergeFrom and the setters it uses
          /// call PrepareBuilder again, and with the flag still set they would copy once more. When
          /// original is DefaultInstance, MergeFrom returns at once, so the new instance keeps its
          /// field initializers.
          /// </summary>
          private audio_macro_data PrepareBuilder() {
            if (resultIsReadOnly) {
              audio_macro_data original = result;
              result = new audio_macro_data();
              resultIsReadOnly = false;
              MergeFrom(original);
            }
            return result;
          }
          
          /// <summary>
          /// Reads result directly without copying, because a query does not need a private
          /// instance.
          /// </summary>
          public override bool IsInitialized {
            get { return result.IsInitialized; }
          }
          
          /// <summary>
          /// The base class reaches the message through this property, which forces a private copy
          /// first so its writes never land in a shared instance.
          /// </summary>
          protected override audio_macro_data MessageBeingBuilt {
            get { return PrepareBuilder(); }
          }
          
          /// <summary>
          /// Drops the current result instead of clearing it in place, because the result may
          /// already belong to a built message.
          /// </summary>
          public override Builder Clear() {
            result = audio_macro_data.DefaultInstance;
            resultIsReadOnly = true;
            return this;
          }
          
          /// <summary>
          /// A read-only result can be shared by both builders, since either one copies it before
          /// writing. A private result is copied field by field so that the two builders do not
          /// edit one instance.
          /// </summary>
          public override Builder Clone() {
            if (resultIsReadOnly) {
              return new Builder(result);
            } else {
              return new Builder().MergeFrom(result);
            }
          }
          
          public override audio_macro_data DefaultInstanceForType {
            get { return global::FrameWork.Data.AudioMixer.ui_configuration.Types.audio_macro_data.DefaultInstance; }
          }
          
          /// <summary>
          /// Marking the result read-only hands ownership to the caller. A later setter on this
          /// builder then works on a fresh copy, and the returned message stays unchanged.
          /// </summary>
          public override audio_macro_data BuildPartial() {
            if (resultIsReadOnly) {
              return result;
            }
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }
          
          /// <summary>
          /// Messages of any other type go to the base merge logic, and this builder is returned
          /// either way so calls can be chained.
          /// </summary>
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is audio_macro_data) {
              return MergeFrom((audio_macro_data) other);
            } else {
              base.MergeFrom(other);
              return this;
            }
          }
          
          /// <summary>
          /// Only fields whose has flag is set in other are copied, and they overwrite this
          /// builder's values. Unset fields leave the current values untouched. Merging the default
          /// instance changes nothing, so it returns before a copy is made.
          /// </summary>
          public override Builder MergeFrom(audio_macro_data other) {
            if (other == global::FrameWork.Data.AudioMixer.ui_configuration.Types.audio_macro_data.DefaultInstance) return this;
            PrepareBuilder();
            if (other.HasSelectedOnEvent) {
              SelectedOnEvent = other.SelectedOnEvent;
            }
            if (other.HasSelectedOffEvent) {
              SelectedOffEvent = other.SelectedOffEvent;
            }
            if (other.HasIsEnabled) {
              IsEnabled = other.IsEnabled;
            }
            if (other.HasIsEnabledGlobally) {
              IsEnabledGlobally = other.IsEnabledGlobally;
            }
            if (other.HasMacroThreshold) {
              MacroThreshold = other.MacroThreshold;
            }
            return this;
          }
          
          /// <summary>
          /// Parsing with the empty registry means extensions in the input are not resolved.
          /// </summary>
          public override Builder MergeFrom(pb::ICodedInputStream input) {
            return MergeFrom(input, pb::ExtensionRegistry.Empty);
          }
          
          /// <summary>
          /// Reads tags until the input reports no more tags. A field that appears more than once
          /// ends with its last value.
          /// </summary>
          public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            PrepareBuilder();
            uint tag;
            string field_name;
            while (input.ReadTag(out tag, out field_name)) {
              // Input that gives a field by name instead of by number comes with tag 0. The name
              // is looked up by ordinal binary search in the sorted name array, and the matching
              // tag is taken from the parallel tag array. For example, the name "is_enabled" maps
              // to tag 240. An unknown name is handed to ParseUnknownField.
              if(tag == 0 && field_name != null) {
                int field_ordinal = global::System.Array.BinarySearch(_audioMacroDataFieldNames, field_name, global::System.StringComparer.Ordinal);
                if(field_ordinal >= 0)
                  tag = _audioMacroDataFieldTags[field_ordinal];
                else {
                  ParseUnknownField(input, extensionRegistry, tag, field_name);
                  continue;
                }
              }
              switch (tag) {
                // A tag of 0 with no name is never a valid protobuf tag, so parsing stops with an
                // exception.
                case 0: {
                  throw pb::InvalidProtocolBufferException.InvalidTag();
                }
                default: {
                  // An end-group tag means this message was embedded as a group, so control
                  // returns to the caller, which goes on reading the outer message.
                  if (pb::WireFormat.IsEndGroupTag(tag)) {
                    return this;
                  }
                  ParseUnknownField(input, extensionRegistry, tag, field_name);
                  break;
                }
                // Each tag is the field number shifted left by three bits, plus the wire type. Tag
                // 82 is 10 × 8 + 2, a length-delimited string for field 10. Tag 240 is 30 × 8 + 0,
                // a varint for field 30. Tag 405 is 50 × 8 + 5, a 32-bit float for field 50. The
                // Read call returns the value that is stored in the has flag.
                case 82: {
                  result.hasSelectedOnEvent = input.ReadString(ref result.selectedOnEvent_);
                  break;
                }
                case 162: {
                  result.hasSelectedOffEvent = input.ReadString(ref result.selectedOffEvent_);
                  break;
                }
                case 240: {
                  result.hasIsEnabled = input.ReadBool(ref result.isEnabled_);
                  break;
                }
                case 320: {
                  result.hasIsEnabledGlobally = input.ReadBool(ref result.isEnabledGlobally_);
                  break;
                }
                case 405: {
                  result.hasMacroThreshold = input.ReadFloat(ref result.macroThreshold_);
                  break;
                }
              }
            }
            
            return this;
          }
          
          
          public bool HasSelectedOnEvent {
            get { return result.hasSelectedOnEvent; }
          }
          public string SelectedOnEvent {
            get { return result.SelectedOnEvent; }
            set { SetSelectedOnEvent(value); }
          }
          /// <summary>
          /// A null value is rejected before any copy is made, so a failed call leaves the builder
          /// unchanged.
          /// </summary>
          public Builder SetSelectedOnEvent(string value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasSelectedOnEvent = true;
            result.selectedOnEvent_ = value;
            return this;
          }
          /// <summary>
          /// Clearing resets both the flag and the value. The getter then returns an empty string,
          /// and serialization skips the field.
          /// </summary>
          public Builder ClearSelectedOnEvent() {
            PrepareBuilder();
            result.hasSelectedOnEvent = false;
            result.selectedOnEvent_ = "";
            return this;
          }
          
          public bool HasSelectedOffEvent {
            get { return result.hasSelectedOffEvent; }
          }
          public string SelectedOffEvent {
            get { return result.SelectedOffEvent; }
            set { SetSelectedOffEvent(value); }
          }
          public Builder SetSelectedOffEvent(string value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasSelectedOffEvent = true;
            result.selectedOffEvent_ = value;
            return this;
          }
          public Builder ClearSelectedOffEvent() {
            PrepareBuilder();
            result.hasSelectedOffEvent = false;
            result.selectedOffEvent_ = "";
            return this;
          }
          
          public bool HasIsEnabled {
            get { return result.hasIsEnabled; }
          }
          public bool IsEnabled {
            get { return result.IsEnabled; }
            set { SetIsEnabled(value); }
          }
          public Builder SetIsEnabled(bool value) {
            PrepareBuilder();
            result.hasIsEnabled = true;
            result.isEnabled_ = value;
            return this;
          }
          /// <summary>
          /// After a clear, IsEnabled reads false and HasIsEnabled reads false, which tells an
          /// unset flag apart from one explicitly set to false.
          /// </summary>
          public Builder ClearIsEnabled() {
            PrepareBuilder();
            result.hasIsEnabled = false;
            result.isEnabled_ = false;
            return this;
          }
          
          public bool HasIsEnabledGlobally {
            get { return result.hasIsEnabledGlobally; }
          }
          public bool IsEnabledGlobally {
            get { return result.IsEnabledGlobally; }
            set { SetIsEnabledGlobally(value); }
          }
          public Builder SetIsEnabledGlobally(bool value) {
            PrepareBuilder();
            result.hasIsEnabledGlobally = true;
            result.isEnabledGlobally_ = value;
            return this;
          }
          public Builder ClearIsEnabledGlobally() {
            PrepareBuilder();
            result.hasIsEnabledGlobally = false;
            result.isEnabledGlobally_ = false;
            return this;
          }
          
          public bool HasMacroThreshold {
            get { return result.hasMacroThreshold; }
          }
          public float MacroThreshold {
            get { return result.MacroThreshold; }
            set { SetMacroThreshold(value); }
          }
          public Builder SetMacroThreshold(float value) {
            PrepareBuilder();
            result.hasMacroThreshold = true;
            result.macroThreshold_ = value;
            return this;
          }
          /// <summary>
          /// The cleared value is 0, and no longer counts in merges, equality or the serialized
          /// form.
          /// </summary>
          public Builder ClearMacroThreshold() {
            PrepareBuilder();
            result.hasMacroThreshold = false;
            result.macroThreshold_ = 0F;
            return this;
          }
        }
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed partial class compressor_type : pb::GeneratedMessageLite<compressor_type, compressor_type.Builder> {
        /// <summary>
        /// A single shared default built from the field initializers. Builders point at it until
        /// their first change, so it is never written through.
        /// </summary>
        private static readonly compressor_type defaultInstance = new compressor_type().MakeReadOnly();
        /// <summary>
        /// The names are sorted by ordinal order so they can be binary-searched, and each position
        /// pairs with the tag at the same index in the array below. "attack" pairs with 325, which
        /// is field 40 × 8 + 5, a 32-bit float. "is_enabled" pairs with 80, which is field 10 × 8 +
        /// 0, a varint.
        /// </summary>
        private static readonly string[] _compressorTypeFieldNames = new string[] { "attack", "is_enabled", "level", "ratio", "release", "threshold" };
        private static readonly uint[] _compressorTypeFieldTags = new uint[] { 325, 80, 485, 245, 405, 165 };
        
        public const int IsEnabledFieldNumber = 10;
        private bool hasIsEnabled;
        private bool isEnabled_;
        
        public const int ThresholdFieldNumber = 20;
        private bool hasThreshold;
        /// <summary>
        /// A non-zero initializer gives the value returned when the field is unset. Threshold reads
        /// -10, Ratio reads 4, Attack reads 20 and Release reads 0.1 until a value is set or
        /// parsed, while HasThreshold stays false.
        /// </summary>
        private float threshold_ = -10F;
        
        public const int RatioFieldNumber = 30;
        private bool hasRatio;
        private float ratio_ = 4F;
        
        public const int AttackFieldNumber = 40;
        private bool hasAttack;
        private float attack_ = 20F;
        
        public const int ReleaseFieldNumber = 50;
        private bool hasRelease;
        private float release_ = 0.1F;
        
        public const int LevelFieldNumber = 60;
        private bool hasLevel;
        private float level_;
        
        /// <summary>
        /// -1 means the size has not yet been computed. Any real size, including 0 for a message
        /// with no fields set, is cached after the first call.
        /// </summary>
        private int memoizedSerializedSize = -1;
        
        private compressor_type() { }
        
        public static compressor_type DefaultInstance {
          get { return defaultInstance; }
        }
        
        public override compressor_type DefaultInstanceForType {
          get { return DefaultInstance; }
        }
        
        protected override compressor_type ThisMessage {
          get { return this; }
        }
        
        public bool HasIsEnabled {
          get { return hasIsEnabled; }
        }
        public bool IsEnabled {
          get { return isEnabled_; }
        }
        
        public bool HasThreshold {
          get { return hasThreshold; }
        }
        public float Threshold {
          get { return threshold_; }
        }
        
        public bool HasRatio {
          get { return hasRatio; }
        }
        public float Ratio {
          get { return ratio_; }
        }
        
        public bool HasAttack {
          get { return hasAttack; }
        }
        public float Attack {
          get { return attack_; }
        }
        
        public bool HasRelease {
          get { return hasRelease; }
        }
        public float Release {
          get { return release_; }
        }
        
        public bool HasLevel {
          get { return hasLevel; }
        }
        public float Level {
          get { return level_; }
        }
        
        /// <summary>
        /// No field of this message is required, so the check always passes.
        /// </summary>
        public override bool IsInitialized {
          get {
            return true;
          }
        }
        
        /// <summary>
        /// Fields are written in field-number order, and only when their has flag is set, so an
        /// unset field with a non-zero default, such as Ratio at 4, is left out of the output. The
        /// name index follows the alphabetic array: index 1 is "is_enabled" and index 5 is
        /// "threshold".
        /// </summary>
        public override void WriteTo(pb::ICodedOutputStream output) {
          int size = SerializedSize;
          string[] field_names = _compressorTypeFieldNames;
          if (hasIsEnabled) {
            output.WriteBool(10, field_names[1], IsEnabled);
          }
          if (hasThreshold) {
            output.WriteFloat(20, field_names[5], Threshold);
          }
          if (hasRatio) {
            output.WriteFloat(30, field_names[3], Ratio);
          }
          if (hasAttack) {
            output.WriteFloat(40, field_names[0], Attack);
          }
          if (hasRelease) {
            output.WriteFloat(50, field_names[4], Release);
          }
          if (hasLevel) {
            output.WriteFloat(60, field_names[2], Level);
          }
        }
        
        /// <summary>
        /// Each set field adds the size of its tag plus its value. For example, a message with only
        /// Ratio set has one one-byte tag and a four-byte float, so the size is 5. The cached total
        /// stays valid only while no field changes after the first computation.
        /// </summary>
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;
            
            size = 0;
            if (hasIsEnabled) {
              size += pb::CodedOutputStream.ComputeBoolSize(10, IsEnabled);
            }
            if (hasThreshold) {
              size += pb::CodedOutputStream.ComputeFloatSize(20, Threshold);
            }
            if (hasRatio) {
              size += pb::CodedOutputStream.ComputeFloatSize(30, Ratio);
            }
            if (hasAttack) {
              size += pb::CodedOutputStream.ComputeFloatSize(40, Attack);
            }
            if (hasRelease) {
              size += pb::CodedOutputStream.ComputeFloatSize(50, Release);
            }
            if (hasLevel) {
              size += pb::CodedOutputStream.ComputeFloatSize(60, Level);
            }
            memoizedSerializedSize = size;
            return size;
          }
        }
        /// <summary>
        /// Unset fields are skipped even though their getters return defaults. This matches Equals,
        /// which compares only fields whose has flags agree.
        /// </summary>
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
          if (hasIsEnabled) hash ^= isEnabled_.GetHashCode();
          if (hasThreshold) hash ^= threshold_.GetHashCode();
          if (hasRatio) hash ^= ratio_.GetHashCode();
          if (hasAttack) hash ^= attack_.GetHashCode();
          if (hasRelease) hash ^= release_.GetHashCode();
          if (hasLevel) hash ^= level_.GetHashCode();
          return hash;
        }
        
        /// <summary>
        /// Has flags must match before values are compared, so a message with Ratio explicitly set
        /// to 4 is not equal to one with Ratio unset, although both read 4. float.Equals treats two
        /// NaN values as equal, so NaN fields still compare equal.
        /// </summary>
        public override bool Equals(object obj) {
          compressor_type other = obj as compressor_type;
          if (other == null) return false;
          if (hasIsEnabled != other.hasIsEnabled || (hasIsEnabled && !isEnabled_.Equals(other.isEnabled_))) return false;
          if (hasThreshold != other.hasThreshold || (hasThreshold && !threshold_.Equals(other.threshold_))) return false;
          if (hasRatio != other.hasRatio || (hasRatio && !ratio_.Equals(other.ratio_))) return false;
          if (hasAttack != other.hasAttack || (hasAttack && !attack_.Equals(other.attack_))) return false;
          if (hasRelease != other.hasRelease || (hasRelease && !release_.Equals(other.release_))) return false;
          if (hasLevel != other.hasLevel || (hasLevel && !level_.Equals(other.level_))) return false;
          return true;
        }
        
        /// <summary>
        /// Fields are printed under their wire names in field-number order, with each has flag
        /// passed along with its value.
        /// </summary>
        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("is_enabled", hasIsEnabled, isEnabled_, writer);
          PrintField("threshold", hasThreshold, threshold_, writer);
          PrintField("ratio", hasRatio, ratio_, writer);
          PrintField("attack", hasAttack, attack_, writer);
          PrintField("release", hasRelease, release_, writer);
          PrintField("level", hasLevel, level_, writer);
        }
        
        /// <summary>
        /// These overloads follow the same create, merge, BuildParsed path as those of the macro
        /// record.
        /// </summary>
        public static compressor_type ParseFrom(pb::ByteString data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static compressor_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static compressor_type ParseFrom(byte[] data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static compressor_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static compressor_type ParseFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static compressor_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        public static compressor_type ParseDelimitedFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
        }
        public static compressor_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
        }
        public static compressor_type ParseFrom(pb::ICodedInputStream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static compressor_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        /// <summary>
        /// As in the macro record, read-only state is kept by the builder's flag, not by the
        /// message.
        /// </summary>
        private compressor_type MakeReadOnly() {
          return this;
        }
        
        public static Builder CreateBuilder() { return new Builder(); }
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(compressor_type prototype) {
          return new Builder(prototype);
        }
        
        /// <summary>
        /// Reads the Descriptor property so that the static initialization of
        /// AudioMixerConfigurationUI runs before this type is used.
        /// </summary>
        static compressor_type() {
          object.ReferenceEquals(global::FrameWork.Data.AudioMixer.AudioMixerConfigurationUI.Descriptor, null);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed partial class Builder : pb::GeneratedBuilderLite<compressor_type, Builder> {
          private bool resultIsReadOnly;
          private compressor_type result;
          
          protected override Builder ThisBuilder {
            get { return this; }
          }
          
          public Builder() {
            result = compressor_type.DefaultInstance;
            resultIsReadOnly = true;
          }
          
          internal Builder(compressor_type cloneFrom) {
            result = cloneFrom;
            resultIsReadOnly = true;
          }
          
          /// <summary>
          /// The flag is cleared before MergeFrom(original) so that the setters called inside it do
          /// not start a second copy. Copying from the default instance returns early, which leaves
          /// the initializer values of -10, 4, 20 and 0.1 in place.
          /// </summary>
          private compressor_type PrepareBuilder() {
            if (resultIsReadOnly) {
              compressor_type original = result;
              result = new compressor_type();
              resultIsReadOnly = false;
              MergeFrom(original);
            }
            return result;
          }
          
          public override bool IsInitialized {
            get { return result.IsInitialized; }
          }
          
          protected override compressor_type MessageBeingBuilt {
            get { return PrepareBuilder(); }
          }
          
          /// <summary>
          /// Points back at the shared default. The next mutation makes a fresh copy instead of
          /// changing a message that may already have been built.
          /// </summary>
          public override Builder Clear() {
            result = compressor_type.DefaultInstance;
            resultIsReadOnly = true;
            return this;
          }
          
          /// <summary>
          /// A read-only result can be shared because either builder copies it before writing. A
          /// private one is copied into a new builder.
          /// </summary>
          public override Builder Clone() {
            if (resultIsReadOnly) {
              return new Builder(result);
            } else {
              return new Builder().MergeFrom(result);
            }
          }
          
          public override compressor_type DefaultInstanceForType {
            get { return global::FrameWork.Data.AudioMixer.ui_configuration.Types.compressor_type.DefaultInstance; }
          }
          
          /// <summary>
          /// Marking the result read-only means that any later edit on this builder copies it
          /// first, so the returned message keeps its values.
          /// </summary>
          public override compressor_type BuildPartial() {
            if (resultIsReadOnly) {
              return result;
            }
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }
          
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is compressor_type) {
              return MergeFrom((compressor_type) other);
            } else {
              base.MergeFrom(other);
              return this;
            }
          }
          
          /// <summary>
          /// Copies only fields that are set in other. For example, merging a message with only
          /// Attack set to 5 changes Attack to 5 and keeps this builder's Threshold, even when that
          /// Threshold is the -10 default.
          /// </summary>
          public override Builder MergeFrom(compressor_type other) {
            if (other == global::FrameWork.Data.AudioMixer.ui_configuration.Types.compressor_type.DefaultInstance) return this;
            PrepareBuilder();
            if (other.HasIsEnabled) {
              IsEnabled = other.IsEnabled;
            }
            if (other.HasThreshold) {
              Threshold = other.Threshold;
            }
            if (other.HasRatio) {
              Ratio = other.Ratio;
            }
            if (other.HasAttack) {
              Attack = other.Attack;
            }
            if (other.HasRelease) {
              Release = other.Release;
            }
            if (other.HasLevel) {
              Level = other.Level;
            }
            return this;
          }
          
          /// <summary>
          /// Delegates with the empty registry, so extensions are not resolved during this parse.
          /// </summary>
          public override Builder MergeFrom(pb::ICodedInputStream input) {
            return MergeFrom(input, pb::ExtensionRegistry.Empty);
          }
        }
      }
    }
  }
  
}

#pragma warning restore 1591, 0612
