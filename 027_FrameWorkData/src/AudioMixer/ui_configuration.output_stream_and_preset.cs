/*
 * Protocol Buffers lite message code for an audio mixer UI configuration: it parses and edits the
 * `output_stream` message through its builder, and defines the `preset` message, which holds
 * repeated `input_stream` and `output_stream` entries. Messages are read-only once built, and
 * builders change them through copy-on-write: the builder shares a frozen instance until the first
 * change, then copies it into a new mutable one. Parsing reads tag after tag from an
 * `ICodedInputStream` and sends each tag to a field-specific reader. A field name from the reader
 * is first mapped to its numeric tag. Building freezes the result again, so later builder calls
 * cannot change a message already handed out.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
#region Designer generated code
namespace FrameWork.Data.AudioMixer {
  #region Messages
  public sealed partial class ui_configuration : pb::GeneratedMessageLite<ui_configuration, ui_configuration.Builder> {
    #region Nested types
    public static partial class Types {
      public sealed partial class output_stream : pb::GeneratedMessageLite<output_stream, output_stream.Builder> {
        public sealed partial class Builder : pb::GeneratedBuilderLite<output_stream, Builder> {
            /// <summary>
            /// Reads fields from `input` until the stream ends or an end-group tag appears, and
            /// merges each one into the builder's message. Scalar fields overwrite earlier values;
            /// a repeated compressor or eq field is merged into the one already held.
            /// </summary>
            public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            // Makes `result` a private writable copy before any field is written into it.
            PrepareBuilder();
            uint tag;
            string field_name;
            // `ReadTag` returns false at the end of input, which ends the loop normally.
            while (input.ReadTag(out tag, out field_name)) {
              // A zero tag with a name means the reader identified the field by name only, so the
              // name is turned into the numeric tag the switch expects.
              if(tag == 0 && field_name != null) {
                // `BinarySearch` only works if the name table is sorted under ordinal comparison,
                // and the tag table must be in the same order, because one index selects from
                // both.
                int field_ordinal = global::System.Array.BinarySearch(_outputStreamFieldNames, field_name, global::System.StringComparer.Ordinal);
                if(field_ordinal >= 0)
                  tag = _outputStreamFieldTags[field_ordinal];
                else {
                  // An unrecognised name is handed to the unknown-field handler, and reading goes
                  // on with the next tag.
                  ParseUnknownField(input, extensionRegistry, tag, field_name);
                  continue;
                }
              }
              switch (tag) {
                case 0: {
                  // A real tag of 0 is never valid on the wire, so the input is rejected.
                  throw pb::InvalidProtocolBufferException.InvalidTag();
                }
                default: {
                  // An end-group tag closes a message embedded as a group, so control returns to
                  // the enclosing parser without reading further.
                  if (pb::WireFormat.IsEndGroupTag(tag)) {
                    return this;
                  }
                  ParseUnknownField(input, extensionRegistry, tag, field_name);
                  break;
                }
                // Tags combine the field number with the wire type as `number << 3 | type`. For
                // example, 82 = 10 << 3 | 2 is field 10, length-delimited, read as a string.
                case 82: {
                  result.hasId = input.ReadString(ref result.id_);
                  break;
                }
                // 160 = 20 << 3 | 0, so field 20 is a varint read as int32.
                case 160: {
                  result.hasIndex = input.ReadInt32(ref result.index_);
                  break;
                }
                // 245 = 30 << 3 | 5, so field 30 is a 32-bit fixed-width value read as a float.
                case 245: {
                  result.hasFaderLevelDb = input.ReadFloat(ref result.faderLevelDb_);
                  break;
                }
                case 320: {
                  result.hasMute = input.ReadBool(ref result.mute_);
                  break;
                }
                case 400: {
                  result.hasSolo = input.ReadBool(ref result.solo_);
                  break;
                }
                // 805 = 100 << 3 | 5, so field 100 is another fixed 32-bit float.
                case 805: {
                  result.hasNoiseGateThreshold = input.ReadFloat(ref result.noiseGateThreshold_);
                  break;
                }
                case 880: {
                  result.hasIsNoiseGateEnabled = input.ReadBool(ref result.isNoiseGateEnabled_);
                  break;
                }
                // 4800 = 600 << 3 | 0, so field 600 is a varint read as a bool.
                case 4800: {
                  result.hasSupportsAgc = input.ReadBool(ref result.supportsAgc_);
                  break;
                }
                case 4880: {
                  result.hasIsAgcEnabled = input.ReadBool(ref result.isAgcEnabled_);
                  break;
                }
                // 5602 = 700 << 3 | 2, so field 700 is a length-delimited string.
                case 5602: {
                  result.hasDisplayName = input.ReadString(ref result.displayName_);
                  break;
                }
                case 6402: {
                  // 6402 = 800 << 3 | 2 is an embedded message. If a compressor is already
                  // present, it is loaded into the sub-builder first, so a repeated occurrence
                  // merges with it rather than replacing it.
                  ui_configuration.Types.compressor_type.Builder subBuilder = ui_configuration.Types.compressor_type.CreateBuilder();
                  if (result.hasCompressor) {
                    subBuilder.MergeFrom(Compressor);
                  }
                  input.ReadMessage(subBuilder, extensionRegistry);
                  // The assignment goes through the `Compressor` setter, which calls
                  // `SetCompressor` and marks the field present.
                  Compressor = subBuilder.BuildPartial();
                  break;
                }
                // 7202 = 900 << 3 | 2 is the eq sub-message, merged with any existing value in the
                // same way as the compressor.
                case 7202: {
                  ui_configuration.Types.eq_type.Builder subBuilder = ui_configuration.Types.eq_type.CreateBuilder();
                  if (result.hasEq) {
                    subBuilder.MergeFrom(Eq);
                  }
                  input.ReadMessage(subBuilder, extensionRegistry);
                  Eq = subBuilder.BuildPartial();
                  break;
                }
              }
            }
            
            // Reached when the input runs out without an end-group tag.
            return this;
          }
        
        
        #region Properties
        /// <summary>
        /// Presence flags and getters read `result` directly with no copy. Only the setters and
        /// clear methods call `PrepareBuilder`.
        /// </summary>
        public bool HasId {
            get { return result.hasId; }
        }
        public string Id {
            get { return result.Id; }
            // The property setter has the same effect as the chained `SetId` call, including the
            // null check.
            set { SetId(value); }
        }
        public Builder SetId(string value) {
            // String fields reject null up front, before the message is copied or changed.
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasId = true;
            result.id_ = value;
            return this;
        }
        /// <summary>
        /// Clearing resets the presence flag and stores "NONE" as the stored value, not an empty
        /// string.
        /// </summary>
        public Builder ClearId() {
            PrepareBuilder();
            result.hasId = false;
            result.id_ = "NONE";
            return this;
        }
        
        public bool HasIndex {
            get { return result.hasIndex; }
        }
        public int Index {
            get { return result.Index; }
            set { SetIndex(value); }
        }
        public Builder SetIndex(int value) {
            PrepareBuilder();
            result.hasIndex = true;
            result.index_ = value;
            return this;
        }
        /// <summary>
        /// Clearing a numeric field stores zero and drops its presence flag, so `HasIndex` becomes
        /// false again.
        /// </summary>
        public Builder ClearIndex() {
            PrepareBuilder();
            result.hasIndex = false;
            result.index_ = 0;
            return this;
        }
        
        public bool HasFaderLevelDb {
            get { return result.hasFaderLevelDb; }
        }
        public float FaderLevelDb {
            get { return result.FaderLevelDb; }
            set { SetFaderLevelDb(value); }
        }
        public Builder SetFaderLevelDb(float value) {
            PrepareBuilder();
            result.hasFaderLevelDb = true;
            result.faderLevelDb_ = value;
            return this;
        }
        public Builder ClearFaderLevelDb() {
            PrepareBuilder();
            result.hasFaderLevelDb = false;
            result.faderLevelDb_ = 0F;
            return this;
        }
        
        public bool HasMute {
            get { return result.hasMute; }
        }
        public bool Mute {
            get { return result.Mute; }
            set { SetMute(value); }
        }
        public Builder SetMute(bool value) {
            PrepareBuilder();
            result.hasMute = true;
            result.mute_ = value;
            return this;
        }
        public Builder ClearMute() {
            PrepareBuilder();
            result.hasMute = false;
            result.mute_ = false;
            return this;
        }
        
        public bool HasSolo {
            get { return result.hasSolo; }
        }
        public bool Solo {
            get { return result.Solo; }
            set { SetSolo(value); }
        }
        public Builder SetSolo(bool value) {
            PrepareBuilder();
            result.hasSolo = true;
            result.solo_ = value;
            return this;
        }
        public Builder ClearSolo() {
            PrepareBuilder();
            result.hasSolo = false;
            result.solo_ = false;
            return this;
        }
        
        public bool HasNoiseGateThreshold {
            get { return result.hasNoiseGateThreshold; }
        }
        public float NoiseGateThreshold {
            get { return result.NoiseGateThreshold; }
            set { SetNoiseGateThreshold(value); }
        }
        public Builder SetNoiseGateThreshold(float value) {
            PrepareBuilder();
            result.hasNoiseGateThreshold = true;
            result.noiseGateThreshold_ = value;
            return this;
        }
        public Builder ClearNoiseGateThreshold() {
            PrepareBuilder();
            result.hasNoiseGateThreshold = false;
            result.noiseGateThreshold_ = 0F;
            return this;
        }
        
        public bool HasIsNoiseGateEnabled {
            get { return result.hasIsNoiseGateEnabled; }
        }
        public bool IsNoiseGateEnabled {
            get { return result.IsNoiseGateEnabled; }
            set { SetIsNoiseGateEnabled(value); }
        }
        public Builder SetIsNoiseGateEnabled(bool value) {
            PrepareBuilder();
            result.hasIsNoiseGateEnabled = true;
            result.isNoiseGateEnabled_ = value;
            return this;
        }
        public Builder ClearIsNoiseGateEnabled() {
            PrepareBuilder();
            result.hasIsNoiseGateEnabled = false;
            result.isNoiseGateEnabled_ = false;
            return this;
        }
        
        public bool HasDisplayName {
            get { return result.hasDisplayName; }
        }
        public string DisplayName {
            get { return result.DisplayName; }
            set { SetDisplayName(value); }
        }
        /// <summary>
        /// Rejects null like `SetId`.
        /// </summary>
        public Builder SetDisplayName(string value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasDisplayName = true;
            result.displayName_ = value;
            return this;
        }
        /// <summary>
        /// Unlike `ClearId`, this stores an empty string.
        /// </summary>
        public Builder ClearDisplayName() {
            PrepareBuilder();
            result.hasDisplayName = false;
            result.displayName_ = "";
            return this;
        }
        
        public bool HasSupportsAgc {
            get { return result.hasSupportsAgc; }
        }
        public bool SupportsAgc {
            get { return result.SupportsAgc; }
            set { SetSupportsAgc(value); }
        }
        public Builder SetSupportsAgc(bool value) {
            PrepareBuilder();
            result.hasSupportsAgc = true;
            result.supportsAgc_ = value;
            return this;
        }
        public Builder ClearSupportsAgc() {
            PrepareBuilder();
            result.hasSupportsAgc = false;
            result.supportsAgc_ = false;
            return this;
        }
        
        public bool HasIsAgcEnabled {
            get { return result.hasIsAgcEnabled; }
        }
        public bool IsAgcEnabled {
            get { return result.IsAgcEnabled; }
            set { SetIsAgcEnabled(value); }
        }
        public Builder SetIsAgcEnabled(bool value) {
            PrepareBuilder();
            result.hasIsAgcEnabled = true;
            result.isAgcEnabled_ = value;
            return this;
        }
        public Builder ClearIsAgcEnabled() {
            PrepareBuilder();
            result.hasIsAgcEnabled = false;
            result.isAgcEnabled_ = false;
            return this;
        }
        
        /// <summary>
        /// The sub-message accessors below come in four forms: set by value, set from a builder,
        /// merge, and clear.
        /// </summary>
        public bool HasCompressor {
            get { return result.hasCompressor; }
        }
        public global::FrameWork.Data.AudioMixer.ui_configuration.Types.compressor_type Compressor {
            get { return result.Compressor; }
            set { SetCompressor(value); }
        }
        public Builder SetCompressor(global::FrameWork.Data.AudioMixer.ui_configuration.Types.compressor_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasCompressor = true;
            result.compressor_ = value;
            return this;
        }
        /// <summary>
        /// Builds the given builder with `Build`, not `BuildPartial`, and stores the finished
        /// message. Later changes to that builder do not reach this field.
        /// </summary>
        public Builder SetCompressor(global::FrameWork.Data.AudioMixer.ui_configuration.Types.compressor_type.Builder builderForValue) {
            pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            PrepareBuilder();
            result.hasCompressor = true;
            result.compressor_ = builderForValue.Build();
            return this;
        }
        /// <summary>
        /// Merges `value` into the current compressor field by field. If no compressor is set, or
        /// it is the shared default instance, `value` is stored as it is, without a copy.
        /// </summary>
        public Builder MergeCompressor(global::FrameWork.Data.AudioMixer.ui_configuration.Types.compressor_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            // Testing against `DefaultInstance` skips a pointless merge with an empty message.
            if (result.hasCompressor &&
                result.compressor_ != global::FrameWork.Data.AudioMixer.ui_configuration.Types.compressor_type.DefaultInstance) {
                result.compressor_ = global::FrameWork.Data.AudioMixer.ui_configuration.Types.compressor_type.CreateBuilder(result.compressor_).MergeFrom(value).BuildPartial();
            } else {
              result.compressor_ = value;
            }
            // After a merge the field counts as present even if `value` was empty.
            result.hasCompressor = true;
            return this;
        }
        /// <summary>
        /// Clearing stores null rather than a default instance, and drops the presence flag.
        /// </summary>
        public Builder ClearCompressor() {
            PrepareBuilder();
            result.hasCompressor = false;
            result.compressor_ = null;
            return this;
        }
        
        public bool HasEq {
            get { return result.hasEq; }
        }
        public global::FrameWork.Data.AudioMixer.ui_configuration.Types.eq_type Eq {
            get { return result.Eq; }
            set { SetEq(value); }
        }
        public Builder SetEq(global::FrameWork.Data.AudioMixer.ui_configuration.Types.eq_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasEq = true;
            result.eq_ = value;
            return this;
        }
        public Builder SetEq(global::FrameWork.Data.AudioMixer.ui_configuration.Types.eq_type.Builder builderForValue) {
            pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            PrepareBuilder();
            result.hasEq = true;
            result.eq_ = builderForValue.Build();
            return this;
        }
        /// <summary>
        /// Works the same way as `MergeCompressor`, but for the eq sub-message.
        /// </summary>
        public Builder MergeEq(global::FrameWork.Data.AudioMixer.ui_configuration.Types.eq_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            if (result.hasEq &&
                result.eq_ != global::FrameWork.Data.AudioMixer.ui_configuration.Types.eq_type.DefaultInstance) {
                result.eq_ = global::FrameWork.Data.AudioMixer.ui_configuration.Types.eq_type.CreateBuilder(result.eq_).MergeFrom(value).BuildPartial();
            } else {
              result.eq_ = value;
            }
            result.hasEq = true;
            return this;
        }
        public Builder ClearEq() {
            PrepareBuilder();
            result.hasEq = false;
            result.eq_ = null;
            return this;
        }
        #endregion
        }
      }
      public sealed partial class preset : pb::GeneratedMessageLite<preset, preset.Builder> {
        /// <summary>
        /// The shared empty preset, frozen at type initialisation. Builders start from it, and
        /// merges test against it by reference.
        /// </summary>
        private static readonly preset defaultInstance = new preset().MakeReadOnly();
        /// <summary>
        /// Field names for readers that identify fields by name. "inputs" sorts before "outputs"
        /// ordinally, as the binary search in `MergeFrom` requires.
        /// </summary>
        private static readonly string[] _presetFieldNames = new string[] { "inputs", "outputs" };
        /// <summary>
        /// Tags matching the names by position: 82 = 10 &lt;&lt; 3 | 2 and 162 = 20 &lt;&lt; 3 | 2,
        /// both length-delimited messages.
        /// </summary>
        private static readonly uint[] _presetFieldTags = new uint[] { 82, 162 };
        #region Constructors
        private preset() {}
        #endregion
        
        public static preset DefaultInstance {
            get { return defaultInstance; }
        }
        
        public override preset DefaultInstanceForType {
            get { return DefaultInstance; }
        }
        
        protected override preset ThisMessage {
            get { return this; }
        }
        
        #region Properties
        public const int InputsFieldNumber = 10;
        /// <summary>
        /// Repeated fields are `PopsicleList`s, which `MakeReadOnly` freezes in place when the
        /// message is built.
        /// </summary>
        private pbc::PopsicleList<global::FrameWork.Data.AudioMixer.ui_configuration.Types.input_stream> inputs_ = new pbc::PopsicleList<global::FrameWork.Data.AudioMixer.ui_configuration.Types.input_stream>();
        /// <summary>
        /// Exposes the list itself, typed as `IList`. Once the message is frozen, the list no
        /// longer accepts changes.
        /// </summary>
        public scg::IList<global::FrameWork.Data.AudioMixer.ui_configuration.Types.input_stream> InputsList {
          get { return inputs_; }
        }
        public int InputsCount {
          get { return inputs_.Count; }
        }
        public global::FrameWork.Data.AudioMixer.ui_configuration.Types.input_stream GetInputs(int index) {
          return inputs_[index];
        }
        
        public const int OutputsFieldNumber = 20;
        private pbc::PopsicleList<global::FrameWork.Data.AudioMixer.ui_configuration.Types.output_stream> outputs_ = new pbc::PopsicleList<global::FrameWork.Data.AudioMixer.ui_configuration.Types.output_stream>();
        public scg::IList<global::FrameWork.Data.AudioMixer.ui_configuration.Types.output_stream> OutputsList {
          get { return outputs_; }
        }
        public int OutputsCount {
          get { return outputs_.Count; }
        }
        public global::FrameWork.Data.AudioMixer.ui_configuration.Types.output_stream GetOutputs(int index) {
          return outputs_[index];
        }
        #endregion
        
        /// <summary>
        /// No field of this message is required, so it reports itself initialised without checking
        /// its elements.
        /// </summary>
        public override bool IsInitialized {
          get {
            return true;
          }
        }
        
        /// <summary>
        /// Empty lists write nothing. Non-empty lists write each element as its own field
        /// occurrence, with the field name also given for name-based writers.
        /// </summary>
        public override void WriteTo(pb::ICodedOutputStream output) {
          int size = SerializedSize;
          string[] field_names = _presetFieldNames;
          if (inputs_.Count > 0) {
            output.WriteMessageArray(InputsFieldNumber, field_names[0], inputs_);
          }
          if (outputs_.Count > 0) {
            output.WriteMessageArray(OutputsFieldNumber, field_names[1], outputs_);
          }
        }
        
        /// <summary>
        /// -1 marks "not yet computed". Any size actually computed is zero or more.
        /// </summary>
        private int memoizedSerializedSize = -1;
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            // Later calls return the cached size without walking the lists again.
            if (size != -1) return size;
            
            size = 0;
            // Each element adds its tag, its length prefix and its body, as computed by
            // `ComputeMessageSize`.
            foreach (global::FrameWork.Data.AudioMixer.ui_configuration.Types.input_stream element in InputsList) {
              size += pb::CodedOutputStream.ComputeMessageSize(InputsFieldNumber, element);
            }
            foreach (global::FrameWork.Data.AudioMixer.ui_configuration.Types.output_stream element in OutputsList) {
              size += pb::CodedOutputStream.ComputeMessageSize(OutputsFieldNumber, element);
            }
            memoizedSerializedSize = size;
            return size;
          }
        }
        
        /// <summary>
        /// XOR ignores element order, while `Equals` does not. Two presets whose lists differ only
        /// in order get the same hash, but they are not equal, and the hash contract still holds.
        /// </summary>
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
          foreach(global::FrameWork.Data.AudioMixer.ui_configuration.Types.input_stream i in inputs_)
            hash ^= i.GetHashCode();
          foreach(global::FrameWork.Data.AudioMixer.ui_configuration.Types.output_stream i in outputs_)
            hash ^= i.GetHashCode();
          return hash;
        }
        /// <summary>
        /// Equal only to another preset whose inputs and outputs match element by element, in the
        /// same order. Null or any other type gives false.
        /// </summary>
        public override bool Equals(object obj) {
          preset other = obj as preset;
          if (other == null) return false;
          // Comparing counts first avoids indexing past the shorter list.
          if(inputs_.Count != other.inputs_.Count) return false;
          for(int ix=0; ix < inputs_.Count; ix++)
            if(!inputs_[ix].Equals(other.inputs_[ix])) return false;
          if(outputs_.Count != other.outputs_.Count) return false;
          for(int ix=0; ix < outputs_.Count; ix++)
            if(!outputs_[ix].Equals(other.outputs_[ix])) return false;
          return true;
        }
        
        /// <summary>
        /// Prints both lists under their field names, in field-number order.
        /// </summary>
        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("inputs", inputs_, writer);
          PrintField("outputs", outputs_, writer);
        }
        
        /// <summary>
        /// Each overload creates a fresh builder, merges the data into it and builds the result, so
        /// a caller never shares a builder with another parse.
        /// </summary>
        public static preset ParseFrom(pb::ByteString data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static preset ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static preset ParseFrom(byte[] data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static preset ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static preset ParseFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static preset ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        /// <summary>
        /// The delimited forms first read a varint length and then parse exactly that many bytes,
        /// so several messages can follow each other in one stream.
        /// </summary>
        public static preset ParseDelimitedFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
        }
        public static preset ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
        }
        public static preset ParseFrom(pb::ICodedInputStream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static preset ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }

        /// <summary>
        /// Freezes both lists in place and returns the same instance, so it can be used in the
        /// `defaultInstance` initialiser and in `BuildPartial`.
        /// </summary>
        private preset MakeReadOnly() {
          inputs_.MakeReadOnly();
          outputs_.MakeReadOnly();
          return this;
        }

        /// <summary>
        /// A new builder starts from the frozen default instance and allocates nothing until the
        /// first change.
        /// </summary>
        public static Builder CreateBuilder() { return new Builder(); }
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        /// <summary>
        /// The prototype is shared, not copied, until the builder changes it.
        /// </summary>
        public static Builder CreateBuilder(preset prototype) {
          return new Builder(prototype);
        }
        
        /// <summary>
        /// Reading the descriptor property of `AudioMixerConfigurationUI` runs that class's static
        /// initialisation before a preset is first used. The comparison result itself is thrown
        /// away.
        /// </summary>
        static preset() {
          object.ReferenceEquals(global::FrameWork.Data.AudioMixer.AudioMixerConfigurationUI.Descriptor, null);
        }
        
        #region Nested types
        public sealed partial class Builder : pb::GeneratedBuilderLite<preset, Builder> {
          /// <summary>
          /// True while `result` may be shared with other code (the default instance, a prototype
          /// or an already built message) and so must not be changed in place.
          /// </summary>
          private bool resultIsReadOnly;
          private preset result;
          protected override Builder ThisBuilder {
            get { return this; }
          }
          /// <summary>
          /// Starts out sharing the default instance. `PrepareBuilder` copies it before the first
          /// change.
          /// </summary>
          public Builder() {
            result = DefaultInstance;
            resultIsReadOnly = true;
          }
          internal Builder(preset cloneFrom) {
            result = cloneFrom;
            resultIsReadOnly = true;
          }

          /// <summary>
          /// Copy-on-write: on the first change after construction, `Clear` or `BuildPartial`, it
          /// swaps the shared message for a new one and merges the old contents into it. After
          /// that, changes go straight to `result`.
          /// </summary>
          private preset PrepareBuilder() {
            if (resultIsReadOnly) {
              preset original = result;
              result = new preset();
              resultIsReadOnly = false;
              // `MergeFrom` calls `PrepareBuilder` again, but `resultIsReadOnly` is already false
              // by then, so there is no recursion.
              MergeFrom(original);
            }
            return result;
          }
          
          public override bool IsInitialized {
            get { return result.IsInitialized; }
          }
          
          /// <summary>
          /// Any access through the base class obtains a writable message, so it may trigger the
          /// copy.
          /// </summary>
          protected override preset MessageBeingBuilt {
            get { return PrepareBuilder(); }
          }
          
          /// <summary>
          /// Goes back to sharing the default instance instead of emptying the current lists, so a
          /// message already built from this builder stays as it was.
          /// </summary>
          public override Builder Clear() {
            result = DefaultInstance;
            resultIsReadOnly = true;
            return this;
          }
          
          /// <summary>
          /// A read-only result can be shared by the clone. A writable one is merged into a new
          /// builder, so the two builders never change the same lists.
          /// </summary>
          public override Builder Clone() {
            if (resultIsReadOnly) {
              return new Builder(result);
            } else {
              return new Builder().MergeFrom(result);
            }
          }
          
          public override preset DefaultInstanceForType {
            get { return global::FrameWork.Data.AudioMixer.ui_configuration.Types.preset.DefaultInstance; }
          }
          
          /// <summary>
          /// Freezes the current result and hands it out. Because the flag goes back to true, the
          /// next change copies the message rather than altering the one returned. A second call
          /// with no change in between returns the same instance.
          /// </summary>
          public override preset BuildPartial() {
            if (resultIsReadOnly) {
              return result;
            }
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }
          
          /// <summary>
          /// Other message types go to the base class's generic merge.
          /// </summary>
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is preset) {
              return MergeFrom((preset) other);
            } else {
              base.MergeFrom(other);
              return this;
            }
          }
          
          /// <summary>
          /// Appends the other preset's inputs and outputs after the existing ones. Repeated fields
          /// are concatenated, not replaced.
          /// </summary>
          public override Builder MergeFrom(preset other) {
            // Merging the default instance changes nothing, so it returns before any copy is made.
            if (other == global::FrameWork.Data.AudioMixer.ui_configuration.Types.preset.DefaultInstance) return this;
            PrepareBuilder();
            // Empty lists are skipped so that an empty merge does not force work on the lists.
            if (other.inputs_.Count != 0) {
              result.inputs_.Add(other.inputs_);
            }
            if (other.outputs_.Count != 0) {
              result.outputs_.Add(other.outputs_);
            }
            return this;
          }
          
          public override Builder MergeFrom(pb::ICodedInputStream input) {
            return MergeFrom(input, pb::ExtensionRegistry.Empty);
          }
          
          /// <summary>
          /// Same parsing loop as in `output_stream`. Here each occurrence of a list field is
          /// appended by `ReadMessageArray`, which parses elements starting from the element type's
          /// default instance.
          /// </summary>
          public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            PrepareBuilder();
            uint tag;
            string field_name;
            while (input.ReadTag(out tag, out field_name)) {
              if(tag == 0 && field_name != null) {
                int field_ordinal = global::System.Array.BinarySearch(_presetFieldNames, field_name, global::System.StringComparer.Ordinal);
                if(field_ordinal >= 0)
                  tag = _presetFieldTags[field_ordinal];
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
                // Field 10 (tag 82) adds to the inputs.
                case 82: {
                  input.ReadMessageArray(tag, field_name, result.inputs_, global::FrameWork.Data.AudioMixer.ui_configuration.Types.input_stream.DefaultInstance, extensionRegistry);
                  break;
                }
                // Field 20 (tag 162) adds to the outputs.
                case 162: {
                  input.ReadMessageArray(tag, field_name, result.outputs_, global::FrameWork.Data.AudioMixer.ui_configuration.Types.output_stream.DefaultInstance, extensionRegistry);
                  break;
                }
              }
            }
            
            return this;
          }
          
          
          #region Properties
          /// <summary>
          /// Returns the builder's own mutable list, so reading this property alone already copies
          /// the message when it is shared.
          /// </summary>
          public pbc::IPopsicleList<global::FrameWork.Data.AudioMixer.ui_configuration.Types.input_stream> InputsList {
            get { return PrepareBuilder().inputs_; }
          }
          /// <summary>
          /// Count and indexed reads go through `result` without copying.
          /// </summary>
          public int InputsCount {
            get { return result.InputsCount; }
          }
          public global::FrameWork.Data.AudioMixer.ui_configuration.Types.input_stream GetInputs(int index) {
            return result.GetInputs(index);
          }
          /// <summary>
          /// Replaces an existing element, so `index` must already refer to an element in the list.
          /// Null values are rejected before any copy is made.
          /// </summary>
          public Builder SetInputs(int index, global::FrameWork.Data.AudioMixer.ui_configuration.Types.input_stream value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.inputs_[index] = value;
            return this;
          }
          /// <summary>
          /// Builds the given builder first, so the list holds a finished message and not the
          /// builder.
          /// </summary>
          public Builder SetInputs(int index, global::FrameWork.Data.AudioMixer.ui_configuration.Types.input_stream.Builder builderForValue) {
            pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            PrepareBuilder();
            result.inputs_[index] = builderForValue.Build();
            return this;
          }
          /// <summary>
          /// Appends one element to the end of the inputs list. It refuses null and copies a shared
          /// message before writing.
          /// </summary>
          public Builder AddInputs(global::FrameWork.Data.AudioMixer.ui_configuration.Types.input_stream value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.inputs_.Add(value);
            return this;
          }
          #endregion
          
        }
        #endregion
        
      }
    }
    #endregion
  }
  #endregion
}
#endregion Designer generated code
