/*
 * Holds an audio mixer's UI settings as lite protocol buffer messages. output_stream carries one
 * stream's settings: id, index, fader level, mute, solo, noise gate, AGC, display name, and nested
 * compressor and EQ messages. Each message type is changed only through its nested Builder. A
 * builder starts out sharing a read-only instance and copies it on the first change, so a message
 * returned by BuildPartial is not altered by later builder calls. Every field has a has-flag that
 * decides whether it is written, hashed, compared and printed, so an unset field differs from one
 * set to its default value.
 */
using pb = global::Google.ProtocolBuffers;

namespace FrameWork.Data.AudioMixer {
  public sealed partial class ui_configuration : pb::GeneratedMessageLite<ui_configuration, ui_configuration.Builder> {
    public static partial class Types {
      public sealed partial class input_stream : pb::GeneratedMessageLite<input_stream, input_stream.Builder> {
        public sealed partial class Builder : pb::GeneratedBuilderLite<input_stream, input_stream.Builder> {
          /// <summary>
          /// Reading goes straight to result without PrepareBuilder, so inspecting a builder never
          /// copies the shared instance. The setter routes through SetCompressor so it gets the
          /// same null check and has-flag update.
          /// </summary>
          public FrameWork.Data.AudioMixer.ui_configuration.Types.compressor_type Compressor {
            get { return result.Compressor; }
            set { SetCompressor(value); }
          }
          /// <summary>
          /// Replaces any existing compressor outright rather than merging. The argument is checked
          /// for null before PrepareBuilder runs, so a rejected call leaves the builder untouched.
          /// </summary>
          public Builder SetCompressor(FrameWork.Data.AudioMixer.ui_configuration.Types.compressor_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            // PrepareBuilder must run before the field writes: while result still points at a
            // shared read-only message, writing into it would change that message for every
            // holder.
            PrepareBuilder();
            result.hasCompressor = true;
            result.compressor_ = value;
            return this;
          }
          /// <summary>
          /// Stores the message that Build() produces at the moment of the call, with the has-flag
          /// set as in the other overload.
          /// </summary>
          public Builder SetCompressor(FrameWork.Data.AudioMixer.ui_configuration.Types.compressor_type.Builder builderForValue) {
            pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            PrepareBuilder();
            result.hasCompressor = true;
            result.compressor_ = builderForValue.Build();
            return this;
          }
          /// <summary>
          /// Merges rather than replaces. When a non-default compressor is already present, it is
          /// turned into a builder, value is merged over it by compressor_type's MergeFrom, and
          /// BuildPartial takes the combined message. When nothing is set, or the current value is
          /// DefaultInstance, value is stored as is, since merging into an empty message would only
          /// copy it.
          /// </summary>
          public Builder MergeCompressor(FrameWork.Data.AudioMixer.ui_configuration.Types.compressor_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            if (result.hasCompressor &&
                result.compressor_ != global::FrameWork.Data.AudioMixer.ui_configuration.Types.compressor_type.DefaultInstance) {
              result.compressor_ =
                global::FrameWork.Data.AudioMixer.ui_configuration.Types.compressor_type.CreateBuilder(result.compressor_).MergeFrom(value).BuildPartial();
            } else {
              result.compressor_ = value;
            }
            // The flag is set on both branches, so a merge always leaves the field present, even
            // when value is itself the default instance.
            result.hasCompressor = true;
            return this;
          }
          /// <summary>
          /// Clearing drops both the flag and the stored reference, returning the field to the
          /// unset state that MergeCompressor treats as empty.
          /// </summary>
          public Builder ClearCompressor() {
            PrepareBuilder();
            result.hasCompressor = false;
            result.compressor_ = null;
            return this;
          }
          
          /// <summary>
          /// Reads the flag from result directly, so, like the getters, it does not copy the shared
          /// instance.
          /// </summary>
          public bool HasEq {
            get { return result.hasEq; }
          }
          public FrameWork.Data.AudioMixer.ui_configuration.Types.eq_type Eq {
            get { return result.Eq; }
            set { SetEq(value); }
          }
          /// <summary>
          /// Same shape as SetCompressor: null check first, then copy-on-write, then the flag and
          /// value are set together.
          /// </summary>
          public Builder SetEq(FrameWork.Data.AudioMixer.ui_configuration.Types.eq_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasEq = true;
            result.eq_ = value;
            return this;
          }
          public Builder SetEq(FrameWork.Data.AudioMixer.ui_configuration.Types.eq_type.Builder builderForValue) {
            pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            PrepareBuilder();
            result.hasEq = true;
            result.eq_ = builderForValue.Build();
            return this;
          }
          /// <summary>
          /// Mirrors MergeCompressor for the EQ message. An existing non-default EQ is combined
          /// with value through eq_type's builder; otherwise value replaces it.
          /// </summary>
          public Builder MergeEq(FrameWork.Data.AudioMixer.ui_configuration.Types.eq_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            if (result.hasEq &&
                result.eq_ != global::FrameWork.Data.AudioMixer.ui_configuration.Types.eq_type.DefaultInstance) {
              result.eq_ =
                global::FrameWork.Data.AudioMixer.ui_configuration.Types.eq_type.CreateBuilder(result.eq_).MergeFrom(value).BuildPartial();
            } else {
              result.eq_ = value;
            }
            result.hasEq = true;
            return this;
          }
          /// <summary>
          /// Resets the EQ to the unset state that MergeEq treats as empty.
          /// </summary>
          public Builder ClearEq() {
            PrepareBuilder();
            result.hasEq = false;
            result.eq_ = null;
            return this;
          }
        }
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed partial class output_stream : pb::GeneratedMessageLite<output_stream, output_stream.Builder> {
        private output_stream() { }
        /// <summary>
        /// The shared empty message returned by DefaultInstance. Builders start out pointing at it
        /// and compare against it to skip work, and they copy before any change, so nothing writes
        /// into it.
        /// </summary>
        private static readonly output_stream defaultInstance = new output_stream().MakeReadOnly();
        /// <summary>
        /// Field names in alphabetical order. WriteTo picks them by position, for example index 4
        /// is "id" and index 0 is "compressor", so inserting a name shifts every index used there.
        /// </summary>
        private static readonly string[] _outputStreamFieldNames = new string[] { "compressor", "display_name", "eq", "fader_level_db", "id", "index", "is_agc_enabled", "is_noise_gate_enabled", "mute", "noise_gate_threshold", "solo", "supports_agc" };
        /// <summary>
        /// Each entry lines up with the name at the same position. Each tag is the field number
        /// shifted left by three, with the wire type in the low bits: 82 is 10*8+2 for the
        /// length-delimited id string, 245 is 30*8+5 for the 32-bit fader float, and 160 is 20*8+0
        /// for the varint index.
        /// </summary>
        private static readonly uint[] _outputStreamFieldTags = new uint[] { 6402, 5602, 7202, 245, 82, 160, 4880, 880, 320, 805, 400, 4800 };
        
        public const int IdFieldNumber = 10;
        private bool hasId;
        /// <summary>
        /// An unset id reads as "NONE" rather than empty. HasId, not the value, tells whether it
        /// was set, and this default is never written because WriteTo checks hasId.
        /// </summary>
        private string id_ = "NONE";
        public const int IndexFieldNumber = 20;
        private bool hasIndex;
        private int index_;
        
        public const int FaderLevelDbFieldNumber = 30;
        private bool hasFaderLevelDb;
        private float faderLevelDb_;
        
        public const int MuteFieldNumber = 40;
        private bool hasMute;
        private bool mute_;
        
        public const int SoloFieldNumber = 50;
        private bool hasSolo;
        private bool solo_;
        
        public const int NoiseGateThresholdFieldNumber = 100;
        private bool hasNoiseGateThreshold;
        private float noiseGateThreshold_;
        
        public const int IsNoiseGateEnabledFieldNumber = 110;
        private bool hasIsNoiseGateEnabled;
        private bool isNoiseGateEnabled_;
        
        public const int DisplayNameFieldNumber = 700;
        private bool hasDisplayName;
        private string displayName_ = "";
        
        public const int SupportsAgcFieldNumber = 600;
        private bool hasSupportsAgc;
        private bool supportsAgc_;
        
        public const int IsAgcEnabledFieldNumber = 610;
        private bool hasIsAgcEnabled;
        private bool isAgcEnabled_;
        
        public const int CompressorFieldNumber = 800;
        private bool hasCompressor;
        private global::FrameWork.Data.AudioMixer.ui_configuration.Types.compressor_type compressor_;
        
        public const int EqFieldNumber = 900;
        private bool hasEq;
        private global::FrameWork.Data.AudioMixer.ui_configuration.Types.eq_type eq_;
        
        /// <summary>
        /// -1 marks the size as not yet computed. SerializedSize fills it on first use and returns
        /// the cached value from then on.
        /// </summary>
        private int memoizedSerializedSize = -1;
        
        public static output_stream DefaultInstance {
          get { return defaultInstance; }
        }
        
        public override output_stream DefaultInstanceForType {
          get { return DefaultInstance; }
        }
        
        protected override output_stream ThisMessage {
          get { return this; }
        }
        
        public bool HasId {
          get { return hasId; }
        }
        /// <summary>
        /// Returns "NONE" when unset; see id_.
        /// </summary>
        public string Id {
          get { return id_; }
        }
        
        public bool HasIndex {
          get { return hasIndex; }
        }
        public int Index {
          get { return index_; }
        }
        
        public bool HasFaderLevelDb {
          get { return hasFaderLevelDb; }
        }
        public float FaderLevelDb {
          get { return faderLevelDb_; }
        }
        
        public bool HasMute {
          get { return hasMute; }
        }
        public bool Mute {
          get { return mute_; }
        }
        
        public bool HasSolo {
          get { return hasSolo; }
        }
        public bool Solo {
          get { return solo_; }
        }
        
        public bool HasNoiseGateThreshold {
          get { return hasNoiseGateThreshold; }
        }
        public float NoiseGateThreshold {
          get { return noiseGateThreshold_; }
        }
        
        public bool HasIsNoiseGateEnabled {
          get { return hasIsNoiseGateEnabled; }
        }
        public bool IsNoiseGateEnabled {
          get { return isNoiseGateEnabled_; }
        }
        
        public bool HasDisplayName {
          get { return hasDisplayName; }
        }
        public string DisplayName {
          get { return displayName_; }
        }
        
        public bool HasSupportsAgc {
          get { return hasSupportsAgc; }
        }
        public bool SupportsAgc {
          get { return supportsAgc_; }
        }
        
        public bool HasIsAgcEnabled {
          get { return hasIsAgcEnabled; }
        }
        public bool IsAgcEnabled {
          get { return isAgcEnabled_; }
        }
        
        public bool HasCompressor {
          get { return hasCompressor; }
        }
        /// <summary>
        /// Never null: an unset or cleared compressor reads as compressor_type.DefaultInstance, so
        /// callers can chain into it without a presence check. Use HasCompressor to tell the two
        /// cases apart.
        /// </summary>
        public global::FrameWork.Data.AudioMixer.ui_configuration.Types.compressor_type Compressor {
          get { return compressor_ ?? global::FrameWork.Data.AudioMixer.ui_configuration.Types.compressor_type.DefaultInstance; }
        }
        
        public bool HasEq {
          get { return hasEq; }
        }
        public global::FrameWork.Data.AudioMixer.ui_configuration.Types.eq_type Eq {
          get { return eq_ ?? global::FrameWork.Data.AudioMixer.ui_configuration.Types.eq_type.DefaultInstance; }
        }
        
        public override bool IsInitialized {
          get {
            // No field is checked here, so every instance reports itself as initialized.
            return true;
          }
        }
        
        /// <summary>
        /// Writes present fields in ascending field-number order, from 10 up to 900, each with its
        /// number and the name taken from _outputStreamFieldNames. Absent fields produce no bytes
        /// at all.
        /// </summary>
        public override void WriteTo(pb::ICodedOutputStream output) {
          // Computing SerializedSize first caches the total in memoizedSerializedSize before any
          // bytes are written.
          int size = SerializedSize;
          string[] field_names = _outputStreamFieldNames;
          if (hasId) {
            output.WriteString(10, field_names[4], Id);
          }
          if (hasIndex) {
            output.WriteInt32(20, field_names[5], Index);
          }
          if (hasFaderLevelDb) {
            output.WriteFloat(30, field_names[3], FaderLevelDb);
          }
          if (hasMute) {
            output.WriteBool(40, field_names[8], Mute);
          }
          if (hasSolo) {
            output.WriteBool(50, field_names[10], Solo);
          }
          if (hasNoiseGateThreshold) {
            output.WriteFloat(100, field_names[9], NoiseGateThreshold);
          }
          if (hasIsNoiseGateEnabled) {
            output.WriteBool(110, field_names[7], IsNoiseGateEnabled);
          }
          if (hasSupportsAgc) {
            output.WriteBool(600, field_names[11], SupportsAgc);
          }
          if (hasIsAgcEnabled) {
            output.WriteBool(610, field_names[6], IsAgcEnabled);
          }
          if (hasDisplayName) {
            // display_name (700) is written after the AGC fields (600, 610), which keeps the
            // output in field-number order even though it is declared before them.
            output.WriteString(700, field_names[1], DisplayName);
          }
          if (hasCompressor) {
            // Nested messages go through WriteMessage, which frames them with a length prefix.
            // Compressor is the getter here, so the value passed is never null.
            output.WriteMessage(800, field_names[0], Compressor);
          }
          if (hasEq) {
            output.WriteMessage(900, field_names[2], Eq);
          }
        }
        
        /// <summary>
        /// Sums the encoded size of each present field, tag included, and caches the total. The
        /// order of the additions does not matter, so display_name can be counted before the AGC
        /// fields. The cache is kept for the life of the instance, so the total reflects the field
        /// values at the first call.
        /// </summary>
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;
            
            size = 0;
            if (hasId) {
              size += pb::CodedOutputStream.ComputeStringSize(10, Id);
            }
            if (hasIndex) {
              size += pb::CodedOutputStream.ComputeInt32Size(20, Index);
            }
            if (hasFaderLevelDb) {
              size += pb::CodedOutputStream.ComputeFloatSize(30, FaderLevelDb);
            }
            if (hasMute) {
              size += pb::CodedOutputStream.ComputeBoolSize(40, Mute);
            }
            if (hasSolo) {
              size += pb::CodedOutputStream.ComputeBoolSize(50, Solo);
            }
            if (hasNoiseGateThreshold) {
              size += pb::CodedOutputStream.ComputeFloatSize(100, NoiseGateThreshold);
            }
            if (hasIsNoiseGateEnabled) {
              size += pb::CodedOutputStream.ComputeBoolSize(110, IsNoiseGateEnabled);
            }
            if (hasDisplayName) {
              size += pb::CodedOutputStream.ComputeStringSize(700, DisplayName);
            }
            if (hasSupportsAgc) {
              size += pb::CodedOutputStream.ComputeBoolSize(600, SupportsAgc);
            }
            if (hasIsAgcEnabled) {
              size += pb::CodedOutputStream.ComputeBoolSize(610, IsAgcEnabled);
            }
            if (hasCompressor) {
              size += pb::CodedOutputStream.ComputeMessageSize(800, Compressor);
            }
            if (hasEq) {
              size += pb::CodedOutputStream.ComputeMessageSize(900, Eq);
            }
            memoizedSerializedSize = size;
            return size;
          }
        }
        
        /// <summary>
        /// Starts from the type's hash and XORs in the hash of each present field, so unset fields
        /// leave it unchanged. Messages that are equal under Equals get equal hashes, since both
        /// methods look only at present fields.
        /// </summary>
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
          if (hasId) hash ^= id_.GetHashCode();
          if (hasIndex) hash ^= index_.GetHashCode();
          if (hasFaderLevelDb) hash ^= faderLevelDb_.GetHashCode();
          if (hasMute) hash ^= mute_.GetHashCode();
          if (hasSolo) hash ^= solo_.GetHashCode();
          if (hasNoiseGateThreshold) hash ^= noiseGateThreshold_.GetHashCode();
          if (hasIsNoiseGateEnabled) hash ^= isNoiseGateEnabled_.GetHashCode();
          if (hasDisplayName) hash ^= displayName_.GetHashCode();
          if (hasSupportsAgc) hash ^= supportsAgc_.GetHashCode();
          if (hasIsAgcEnabled) hash ^= isAgcEnabled_.GetHashCode();
          if (hasCompressor) hash ^= compressor_.GetHashCode();
          if (hasEq) hash ^= eq_.GetHashCode();
          return hash;
        }
        
        /// <summary>
        /// Two messages are equal only when every field has the same presence and, where present,
        /// the same value; a value stored under a false flag is ignored. Floats use float.Equals,
        /// so two NaN fader levels compare equal, and 0.0 equals -0.0. A null or non-output_stream
        /// argument yields false.
        /// </summary>
        public override bool Equals(object obj) {
          output_stream other = obj as output_stream;
          if (other == null) return false;
          if (hasId != other.hasId || (hasId && !id_.Equals(other.id_))) return false;
          if (hasIndex != other.hasIndex || (hasIndex && !index_.Equals(other.index_))) return false;
          if (hasFaderLevelDb != other.hasFaderLevelDb || (hasFaderLevelDb && !faderLevelDb_.Equals(other.faderLevelDb_))) return false;
          if (hasMute != other.hasMute || (hasMute && !mute_.Equals(other.mute_))) return false;
          if (hasSolo != other.hasSolo || (hasSolo && !solo_.Equals(other.solo_))) return false;
          if (hasNoiseGateThreshold != other.hasNoiseGateThreshold || (hasNoiseGateThreshold && !noiseGateThreshold_.Equals(other.noiseGateThreshold_))) return false;
          if (hasIsNoiseGateEnabled != other.hasIsNoiseGateEnabled || (hasIsNoiseGateEnabled && !isNoiseGateEnabled_.Equals(other.isNoiseGateEnabled_))) return false;
          if (hasDisplayName != other.hasDisplayName || (hasDisplayName && !displayName_.Equals(other.displayName_))) return false;
          if (hasSupportsAgc != other.hasSupportsAgc || (hasSupportsAgc && !supportsAgc_.Equals(other.supportsAgc_))) return false;
          if (hasIsAgcEnabled != other.hasIsAgcEnabled || (hasIsAgcEnabled && !isAgcEnabled_.Equals(other.isAgcEnabled_))) return false;
          if (hasCompressor != other.hasCompressor || (hasCompressor && !compressor_.Equals(other.compressor_))) return false;
          if (hasEq != other.hasEq || (hasEq && !eq_.Equals(other.eq_))) return false;
          return true;
        }
        
        /// <summary>
        /// Prints fields in the same order WriteTo writes them, passing each has-flag so PrintField
        /// can tell set fields from unset ones.
        /// </summary>
        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("id", hasId, id_, writer);
          PrintField("index", hasIndex, index_, writer);
          PrintField("fader_level_db", hasFaderLevelDb, faderLevelDb_, writer);
          PrintField("mute", hasMute, mute_, writer);
          PrintField("solo", hasSolo, solo_, writer);
          PrintField("noise_gate_threshold", hasNoiseGateThreshold, noiseGateThreshold_, writer);
          PrintField("is_noise_gate_enabled", hasIsNoiseGateEnabled, isNoiseGateEnabled_, writer);
          PrintField("supports_agc", hasSupportsAgc, supportsAgc_, writer);
          PrintField("is_agc_enabled", hasIsAgcEnabled, isAgcEnabled_, writer);
          PrintField("display_name", hasDisplayName, displayName_, writer);
          PrintField("compressor", hasCompressor, compressor_, writer);
          PrintField("eq", hasEq, eq_, writer);
        }
        
        /// <summary>
        /// Each ParseFrom overload merges the input into a fresh builder, casts back to Builder,
        /// and finishes with BuildParsed.
        /// </summary>
        public static output_stream ParseFrom(pb::ByteString data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        /// <summary>
        /// The registry is passed through to MergeFrom unchanged.
        /// </summary>
        public static output_stream ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static output_stream ParseFrom(byte[] data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static output_stream ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static output_stream ParseFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static output_stream ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        /// <summary>
        /// Reads one length-prefixed message, so several messages can be read back to back from the
        /// same stream.
        /// </summary>
        public static output_stream ParseDelimitedFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
        }
        public static output_stream ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
        }
        public static output_stream ParseFrom(pb::ICodedInputStream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static output_stream ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        /// <summary>
        /// Does no work beyond returning this. Read-only state lives in the builder's
        /// resultIsReadOnly flag, which stops further writes through that builder.
        /// </summary>
        private output_stream MakeReadOnly() {
          
          return this;
        }
        
        public static Builder CreateBuilder() { return new Builder(); }
        /// <summary>
        /// Starts a builder from this message without copying it; the copy happens on the builder's
        /// first change.
        /// </summary>
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(output_stream prototype) {
          return new Builder(prototype);
        }
        
        /// <summary>
        /// Reading AudioMixerConfigurationUI.Descriptor forces that type's static initialization
        /// before output_stream is first used. The comparison result is discarded.
        /// </summary>
        static output_stream() {
          object.ReferenceEquals(global::FrameWork.Data.AudioMixer.AudioMixerConfigurationUI.Descriptor, null);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed partial class Builder : pb::GeneratedBuilderLite<output_stream, Builder> {
          /// <summary>
          /// True while result may be shared with other holders, such as DefaultInstance, a
          /// prototype, or a message already handed out by BuildPartial. Any change must first go
          /// through PrepareBuilder.
          /// </summary>
          private bool resultIsReadOnly;
          private output_stream result;
          
          protected override Builder ThisBuilder {
            get { return this; }
          }
          /// <summary>
          /// A new builder shares DefaultInstance and allocates nothing until the first change.
          /// </summary>
          public Builder() {
            result = output_stream.DefaultInstance;
            resultIsReadOnly = true;
          }
          /// <summary>
          /// Wraps the prototype without copying it. The builder is marked read-only so that the
          /// first change copies the prototype instead of writing into it.
          /// </summary>
          internal Builder(output_stream cloneFrom) {
            result = cloneFrom;
            resultIsReadOnly = true;
          }
          
          /// <summary>
          /// Copy-on-write: on the first change after sharing, swaps in a fresh output_stream and
          /// copies the old fields across with MergeFrom. The flag must be cleared before MergeFrom
          /// runs, because MergeFrom calls PrepareBuilder again and would otherwise recurse
          /// forever. When the original is DefaultInstance, MergeFrom returns at once and leaves
          /// the fresh instance empty.
          /// </summary>
          private output_stream PrepareBuilder() {
            if (resultIsReadOnly) {
              output_stream original = result;
              result = new output_stream();
              resultIsReadOnly = false;
              MergeFrom(original);
            }
            return result;
          }
          
          public override bool IsInitialized {
            get { return result.IsInitialized; }
          }
          
          /// <summary>
          /// Callers that write through this property force the copy by accessing it.
          /// </summary>
          protected override output_stream MessageBeingBuilt {
            get { return PrepareBuilder(); }
          }
          
          /// <summary>
          /// Drops back to the shared DefaultInstance instead of clearing fields one by one. Any
          /// message built earlier keeps its values.
          /// </summary>
          public override Builder Clear() {
            result = DefaultInstance;
            resultIsReadOnly = true;
            return this;
          }
          /// <summary>
          /// A read-only result can be shared by both builders. A mutable one is copied into a new
          /// builder, so the clone and this builder change independently.
          /// </summary>
          public override Builder Clone() {
            if (resultIsReadOnly) {
              return new Builder(result);
            } else {
              return new Builder().MergeFrom(result);
            }
          }
          
          public override output_stream DefaultInstanceForType {
            get { return global::FrameWork.Data.AudioMixer.ui_configuration.Types.output_stream.DefaultInstance; }
          }
          
          /// <summary>
          /// Hands out result and marks it read-only, so later changes on this builder copy first
          /// and never alter the returned message. When result is already read-only it is returned
          /// as is, for example DefaultInstance for an untouched builder.
          /// </summary>
          public override output_stream BuildPartial() {
            if (resultIsReadOnly) {
              return result;
            }
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }
          
          /// <summary>
          /// Takes the typed path for output_stream and leaves every other message type to the base
          /// class.
          /// </summary>
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is output_stream) {
              return MergeFrom((output_stream) other);
            } else {
              base.MergeFrom(other);
              return this;
            }
          }
          
          /// <summary>
          /// Merging DefaultInstance is a no-op and does not even trigger the copy. Scalars and
          /// strings present in other overwrite the current values, present compressor and EQ
          /// messages are merged into the existing ones, and fields absent in other are kept. For
          /// example, if this builder has mute true and solo true, and other has only solo false,
          /// the result has mute true and solo false.
          /// </summary>
          public override Builder MergeFrom(output_stream other) {
            if (other == global::FrameWork.Data.AudioMixer.ui_configuration.Types.output_stream.DefaultInstance) return this;
            PrepareBuilder();
            if (other.HasId) {
              Id = other.Id;
            }
            if (other.HasIndex) {
              Index = other.Index;
            }
            if (other.HasFaderLevelDb) {
              FaderLevelDb = other.FaderLevelDb;
            }
            if (other.HasMute) {
              Mute = other.Mute;
            }
            if (other.HasSolo) {
              Solo = other.Solo;
            }
            if (other.HasNoiseGateThreshold) {
              NoiseGateThreshold = other.NoiseGateThreshold;
            }
            if (other.HasIsNoiseGateEnabled) {
              IsNoiseGateEnabled = other.IsNoiseGateEnabled;
            }
            if (other.HasDisplayName) {
              DisplayName = other.DisplayName;
            }
            if (other.HasSupportsAgc) {
              SupportsAgc = other.SupportsAgc;
            }
            if (other.HasIsAgcEnabled) {
              IsAgcEnabled = other.IsAgcEnabled;
            }
            if (other.HasCompressor) {
              MergeCompressor(other.Compressor);
            }
            if (other.HasEq) {
              MergeEq(other.Eq);
            }
            return this;
          }
          
          /// <summary>
          /// Uses an empty extension registry, so reading from a coded stream needs no registry
          /// from the caller.
          /// </summary>
          public override Builder MergeFrom(pb::ICodedInputStream input) {
            return MergeFrom(input, pb::ExtensionRegistry.Empty);
          }
        }
      }
      
    }
  }
  
}
