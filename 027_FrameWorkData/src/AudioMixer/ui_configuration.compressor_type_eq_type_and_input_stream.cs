/*
 * Protocol-buffer message classes built on the lite runtime for audio mixer UI settings: the
 * compressor_type builder, the eq_type message with an enable flag and an ordered list of float
 * bands, and the field layout of input_stream. A built message does not change after it is built.
 * Its Builder starts from a shared read-only instance, and PrepareBuilder copies that instance on
 * the first change, so every setter, Clear method and MergeFrom goes through it. Parsing reads
 * tags from a coded input stream and resolves field names to tags by binary search over a sorted
 * name table. Serialization writes only the fields that are set and caches the computed size.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace FrameWork.Data.AudioMixer {
  #region Messages
  public sealed partial class ui_configuration : pb::GeneratedMessageLite<ui_configuration, ui_configuration.Builder> {
    #region Nested types
    public static partial class Types {
      public sealed partial class compressor_type : pb::GeneratedMessageLite<compressor_type, compressor_type.Builder> {
        #region Nested classes
        public sealed partial class Builder : pb::GeneratedBuilderLite<compressor_type, Builder> {

          /// <summary>
          /// Reads fields into the builder's result until ReadTag reports no more input or an
          /// end-group tag appears. Each tag is the field number shifted left three bits plus a
          /// wire type. 80 is field 10 read as a varint bool, and 165, 245, 325, 405 and 485 are
          /// fields 20 to 60 read as 32-bit floats; for example 165 = 20 * 8 + 5. Every other tag
          /// goes to ParseUnknownField.
          /// </summary>
          public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            // A shared read-only result is copied before any field is written, so parsing never
            // modifies the default instance or a message already returned.
            PrepareBuilder();
            uint tag;
            string field_name;
            while (input.ReadTag(out tag, out field_name)) {
              // A zero tag that comes with a name means the stream identified the field by name
              // instead of by number. The name is looked up and replaced by its tag, so the switch
              // below handles both forms.
              if(tag == 0 && field_name != null) {
                // BinarySearch only works if _compressorTypeFieldNames is sorted by ordinal
                // comparison and the tag table lists the tags in the same order.
                int field_ordinal = global::System.Array.BinarySearch(_compressorTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
                if(field_ordinal >= 0)
                  tag = _compressorTypeFieldTags[field_ordinal];
                else {
                  ParseUnknownField(input, extensionRegistry, tag, field_name);
                  continue;
                }
              }
              switch (tag) {
                case 0: {
                  // A zero tag that could not be resolved from a name is not a valid field, so
                  // parsing stops with an exception.
                  throw pb::InvalidProtocolBufferException.InvalidTag();
                }
                default: {
                  // An end-group tag ends this message when it is nested as a group. Returning
                  // here leaves the rest of the stream to the enclosing parser.
                  if (pb::WireFormat.IsEndGroupTag(tag)) {
                    return this;
                  }
                  ParseUnknownField(input, extensionRegistry, tag, field_name);
                  break;
                }
                case 80: {
                  // The value ReadBool returns becomes the has-flag, so the field is marked
                  // present according to that result.
                  result.hasIsEnabled = input.ReadBool(ref result.isEnabled_);
                  break;
                }
                case 165: {
                  // All float fields follow this pattern. If a tag appears again later in the
                  // stream, its value overwrites the earlier one.
                  result.hasThreshold = input.ReadFloat(ref result.threshold_);
                  break;
                }
                case 245: {
                  result.hasRatio = input.ReadFloat(ref result.ratio_);
                  break;
                }
                case 325: {
                  result.hasAttack = input.ReadFloat(ref result.attack_);
                  break;
                }
                case 405: {
                  result.hasRelease = input.ReadFloat(ref result.release_);
                  break;
                }
                case 485: {
                  result.hasLevel = input.ReadFloat(ref result.level_);
                  break;
                }
              }
            }

            return this;
          }
        

          #region Properties
          public bool HasIsEnabled {
            get { return result.hasIsEnabled; }
          }
          public bool IsEnabled {
            get { return result.IsEnabled; }
            set { SetIsEnabled(value); }
          }
          /// <summary>
          /// Setters mark the field present and write the value into the copied result, never into
          /// a read-only one.
          /// </summary>
          public Builder SetIsEnabled(bool value) {
            PrepareBuilder();
            result.hasIsEnabled = true;
            result.isEnabled_ = value;
            return this;
          }
          public Builder ClearIsEnabled() {
            PrepareBuilder();
            result.hasIsEnabled = false;
            result.isEnabled_ = false;
            return this;
          }

          public bool HasThreshold {
            get { return result.hasThreshold; }
          }
          public float Threshold {
            get { return result.Threshold; }
            set { SetThreshold(value); }
          }
          public Builder SetThreshold(float value) {
            PrepareBuilder();
            result.hasThreshold = true;
            result.threshold_ = value;
            return this;
          }
          /// <summary>
          /// Clearing restores the field's declared default, not zero: after ClearThreshold the
          /// getter reads -10 and HasThreshold is false. The other Clear methods restore 4, 20, 0.1
          /// and 0 in the same way.
          /// </summary>
          public Builder ClearThreshold() {
            PrepareBuilder();
            result.hasThreshold = false;
            result.threshold_ = -10F;
            return this;
          }

          public bool HasRatio {
            get { return result.hasRatio; }
          }
          public float Ratio {
            get { return result.Ratio; }
            set { SetRatio(value); }
          }
          public Builder SetRatio(float value) {
            PrepareBuilder();
            result.hasRatio = true;
            result.ratio_ = value;
            return this;
          }
          public Builder ClearRatio() {
            PrepareBuilder();
            result.hasRatio = false;
            result.ratio_ = 4F;
            return this;
          }

          public bool HasAttack {
            get { return result.hasAttack; }
          }
          public float Attack {
            get { return result.Attack; }
            set { SetAttack(value); }
          }
          public Builder SetAttack(float value) {
            PrepareBuilder();
            result.hasAttack = true;
            result.attack_ = value;
            return this;
          }
          public Builder ClearAttack() {
            PrepareBuilder();
            result.hasAttack = false;
            result.attack_ = 20F;
            return this;
          }

          public bool HasRelease {
            get { return result.hasRelease; }
          }
          public float Release {
            get { return result.Release; }
            set { SetRelease(value); }
          }
          public Builder SetRelease(float value) {
            PrepareBuilder();
            result.hasRelease = true;
            result.release_ = value;
            return this;
          }
          public Builder ClearRelease() {
            PrepareBuilder();
            result.hasRelease = false;
            result.release_ = 0.1F;
            return this;
          }

          public bool HasLevel {
            get { return result.hasLevel; }
          }
          public float Level {
            get { return result.Level; }
            set { SetLevel(value); }
          }
          public Builder SetLevel(float value) {
            PrepareBuilder();
            result.hasLevel = true;
            result.level_ = value;
            return this;
          }
          public Builder ClearLevel() {
            PrepareBuilder();
            result.hasLevel = false;
            result.level_ = 0F;
            return this;
          }
          #endregion
        }
        #endregion

      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed partial class eq_type : pb::GeneratedMessageLite<eq_type, eq_type.Builder> {
        /// <summary>
        /// The constructor is private, so instances come only from the default instance, from
        /// builders and from parsing.
        /// </summary>
        private eq_type() { }
        /// <summary>
        /// The single shared empty message. It is made read-only at creation so its bands list
        /// cannot change, and builders and Clear point at it instead of allocating.
        /// </summary>
        private static readonly eq_type defaultInstance = new eq_type().MakeReadOnly();
        /// <summary>
        /// Names are sorted ordinally for binary search, and _eqTypeFieldTags holds the tag at the
        /// same index. "bands" maps to 165 (field 20, fixed32) and "is_enabled" maps to 80 (field
        /// 10, varint). A new field must be inserted into both arrays at the same sorted position.
        /// </summary>
        private static readonly string[] _eqTypeFieldNames = new string[] { "bands", "is_enabled" };
        private static readonly uint[] _eqTypeFieldTags = new uint[] { 165, 80 };

        public static eq_type DefaultInstance {
          get { return defaultInstance; }
        }

        public override eq_type DefaultInstanceForType {
          get { return DefaultInstance; }
        }

        protected override eq_type ThisMessage {
          get { return this; }
        }
        
        #region Nested classes
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed partial class Builder : pb::GeneratedBuilderLite<eq_type, Builder> {
          /// <summary>
          /// True while result is shared with a message that must not change: the default instance,
          /// a prototype, or the output of BuildPartial. PrepareBuilder clears the flag by copying.
          /// </summary>
          private bool resultIsReadOnly;
          private eq_type result;
          
          protected override Builder ThisBuilder {
            get { return this; }
          }

          /// <summary>
          /// Starts from the shared default without allocating; the first modification triggers the
          /// copy.
          /// </summary>
          public Builder() {
            result = DefaultInstance;
            resultIsReadOnly = true;
          }
          /// <summary>
          /// Used by ToBuilder and CreateBuilder(prototype). The prototype stays shared until the
          /// builder is modified.
          /// </summary>
          internal Builder(eq_type cloneFrom) {
            result = cloneFrom;
            resultIsReadOnly = true;
          }

          /// <summary>
          /// Copy-on-write step that every mutator calls. The flag must be cleared before
          /// MergeFrom(original) runs, because that MergeFrom calls PrepareBuilder itself and would
          /// otherwise re-enter the copy branch without end. Returns the now writable result.
          /// </summary>
          private eq_type PrepareBuilder() {
            if (resultIsReadOnly) {
              eq_type original = result;
              result = new eq_type();
              resultIsReadOnly = false;
              // Copies is_enabled if it is set and appends the original's bands to the fresh,
              // empty list.
              MergeFrom(original);
            }
            return result;
          }

          public override bool IsInitialized {
            get { return result.IsInitialized; }
          }
          
          /// <summary>
          /// The base class reaches the result through this property, so this access also forces a
          /// writable copy.
          /// </summary>
          protected override eq_type MessageBeingBuilt {
            get { return PrepareBuilder(); }
          }

          /// <summary>
          /// Replacing the reference with the shared default is enough. The previous result is left
          /// untouched, which matters if BuildPartial has already returned it.
          /// </summary>
          public override Builder Clear() {
            result = DefaultInstance;
            resultIsReadOnly = true;
            return this;
          }

          /// <summary>
          /// A read-only result can be shared by both builders, because each one copies it before
          /// writing. A writable result is copied so the two builders never write into the same
          /// instance.
          /// </summary>
          public override Builder Clone() {
            if (resultIsReadOnly) {
              return new Builder(result);
            } else {
              return new Builder().MergeFrom(result);
            }
          }

          public override eq_type DefaultInstanceForType {
            get { return global::FrameWork.Data.AudioMixer.ui_configuration.Types.eq_type.DefaultInstance; }
          }

          /// <summary>
          /// Returns the current result and marks it read-only, which freezes its bands list. Any
          /// later setter on this builder copies first, so the returned message stays unchanged.
          /// Two calls with no change in between return the same instance.
          /// </summary>
          public override eq_type BuildPartial() {
            if (resultIsReadOnly) {
              return result;
            }
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }

          /// <summary>
          /// Messages of any other type are handed to the base merge.
          /// </summary>
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is eq_type) {
              return MergeFrom((eq_type) other);
            } else {
              base.MergeFrom(other);
              return this;
            }
          }

          /// <summary>
          /// Overwrites is_enabled only when the other message has it set, and appends bands
          /// instead of replacing them: merging [1, 2] with [3] gives [1, 2, 3]. The shared default
          /// carries no values, so it is skipped without copying.
          /// </summary>
          public override Builder MergeFrom(eq_type other) {
            if (other == global::FrameWork.Data.AudioMixer.ui_configuration.Types.eq_type.DefaultInstance) return this;
            PrepareBuilder();
            if (other.HasIsEnabled) {
              IsEnabled = other.IsEnabled;
            }
            if (other.bands_.Count != 0) {
              result.bands_.Add(other.bands_);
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
          /// The same loop as the compressor parser. Here tag 80 is is_enabled, and field 20
          /// (bands) can arrive under two different tags.
          /// </summary>
          public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            PrepareBuilder();
            uint tag;
            string field_name;
            while (input.ReadTag(out tag, out field_name)) {
              if(tag == 0 && field_name != null) {
                int field_ordinal = global::System.Array.BinarySearch(_eqTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
                if(field_ordinal >= 0)
                  tag = _eqTypeFieldTags[field_ordinal];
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
                case 80: {
                  result.hasIsEnabled = input.ReadBool(ref result.isEnabled_);
                  break;
                }
                // 162 is field 20 with wire type 2, a length-delimited block of floats, and 165 is
                // a single fixed32 float. Both forms are accepted; ReadFloatArray receives the tag
                // so it can tell them apart, and it appends to bands_.
                case 162:
                case 165: {
                  input.ReadFloatArray(tag, field_name, result.bands_);
                  break;
                }
              }
            }

            return this;
          }
        

          #region Properties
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
          public Builder ClearIsEnabled() {
            PrepareBuilder();
            result.hasIsEnabled = false;
            result.isEnabled_ = false;
            return this;
          }

          /// <summary>
          /// Returns the result's own mutable list, so it forces the copy first; changes made
          /// through the list affect only this builder.
          /// </summary>
          public pbc::IPopsicleList<float> BandsList {
            get { return PrepareBuilder().bands_; }
          }
          /// <summary>
          /// BandsCount and GetBands read the current result without forcing a copy.
          /// </summary>
          public int BandsCount {
            get { return result.BandsCount; }
          }
          public float GetBands(int index) {
            return result.GetBands(index);
          }
          /// <summary>
          /// The index must lie between 0 and BandsCount - 1; the list indexer decides what happens
          /// outside that range.
          /// </summary>
          public Builder SetBands(int index, float value) {
            PrepareBuilder();
            result.bands_[index] = value;
            return this;
          }
          public Builder AddBands(float value) {
            PrepareBuilder();
            result.bands_.Add(value);
            return this;
          }
          public Builder AddRangeBands(scg::IEnumerable<float> values) {
            PrepareBuilder();
            result.bands_.Add(values);
            return this;
          }
          /// <summary>
          /// Empties only the copied list; a shared original keeps its values.
          /// </summary>
          public Builder ClearBands() {
            PrepareBuilder();
            result.bands_.Clear();
            return this;
          }
          #endregion
        }
        #endregion
        
        /// <summary>
        /// Field number 10 with the varint wire type gives tag 10 * 8 + 0 = 80, the tag the parser
        /// switches on.
        /// </summary>
        public const int IsEnabledFieldNumber = 10;
        private bool hasIsEnabled;
        private bool isEnabled_;
        public bool HasIsEnabled {
          get { return hasIsEnabled; }
        }
        public bool IsEnabled {
          get { return isEnabled_; }
        }

        public const int BandsFieldNumber = 20;
        /// <summary>
        /// Holds the band values in order. MakeReadOnly freezes this list when the message is built
        /// or made the default.
        /// </summary>
        private pbc::PopsicleList<float> bands_ = new pbc::PopsicleList<float>();
        /// <summary>
        /// Callers get a read-only view, so the underlying list is never exposed for writing.
        /// </summary>
        public scg::IList<float> BandsList {
          get { return pbc::Lists<float>.AsReadOnly(bands_); }
        }
        public int BandsCount {
          get { return bands_.Count; }
        }
        public float GetBands(int index) {
          return bands_[index];
        }

        /// <summary>
        /// The message has no required fields, so every instance counts as initialized.
        /// </summary>
        public override bool IsInitialized {
          get {
            return true;
          }
        }
        
        /// <summary>
        /// Writes is_enabled only when it is set and bands only when the list is non-empty, passing
        /// both the field number and the name from the sorted table. Index 1 is "is_enabled" and
        /// index 0 is "bands", so these indexes must follow any change to the table's order.
        /// </summary>
        public override void WriteTo(pb::ICodedOutputStream output) {
          int size = SerializedSize;
          string[] field_names = _eqTypeFieldNames;
          if (hasIsEnabled) {
            output.WriteBool(10, field_names[1], IsEnabled);
          }
          if (bands_.Count > 0) {
            output.WriteFloatArray(20, field_names[0], bands_);
          }
        }
        
        /// <summary>
        /// -1 marks a size that has not been computed yet; any other value is returned as it is.
        /// </summary>
        private int memoizedSerializedSize = -1;
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;
            
            // Each band counts 4 data bytes plus 2 tag bytes, because tag 165 is larger than 127
            // and needs two varint bytes. Example: is_enabled set (1 tag byte for 80 plus 1 value
            // byte) and three bands give 2 + 12 + 6 = 20.
            size = 0;
            if (hasIsEnabled) {
              size += pb::CodedOutputStream.ComputeBoolSize(10, IsEnabled);
            }
            { int dataSize = 0;
              dataSize = 4 * bands_.Count;
              size += dataSize;
              size += 2 * bands_.Count;
            }
            memoizedSerializedSize = size;
            return size;
          }
        }
        
        /// <summary>
        /// Starts from the type's hash and XORs in is_enabled (only when set) and every band.
        /// Because XOR ignores order, reordered bands give the same hash, while Equals compares
        /// them in order; equal messages still hash alike.
        /// </summary>
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
          if (hasIsEnabled) hash ^= isEnabled_.GetHashCode();
          foreach(float i in bands_)
            hash ^= i.GetHashCode();
          return hash;
        }

        /// <summary>
        /// Two messages are equal when they agree on whether is_enabled is set, on its value when
        /// it is set, and on the bands element by element in order. float.Equals treats NaN as
        /// equal to NaN, so bands holding NaN still compare equal.
        /// </summary>
        public override bool Equals(object obj) {
          eq_type other = obj as eq_type;
          if (other == null) return false;
          if (hasIsEnabled != other.hasIsEnabled || (hasIsEnabled && !isEnabled_.Equals(other.isEnabled_))) return false;
          if(bands_.Count != other.bands_.Count) return false;
          for(int ix=0; ix < bands_.Count; ix++) {
            if(!bands_[ix].Equals(other.bands_[ix])) return false;
          }
          return true;
        }

        /// <summary>
        /// Prints each field under its protocol name: is_enabled with its has-flag, and the bands
        /// list.
        /// </summary>
        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("is_enabled", hasIsEnabled, isEnabled_, writer);
          PrintField("bands", bands_, writer);
        }

        /// <summary>
        /// Each parse method creates a new builder, merges the input into it and returns
        /// BuildParsed's result. The delimited variants read a length-prefixed message instead of
        /// the whole input.
        /// </summary>
        public static eq_type ParseFrom(pb::ByteString data) {
          return CreateBuilder().MergeFrom(data).BuildParsed();
        }
        public static eq_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
        }
        public static eq_type ParseFrom(byte[] data) {
          return CreateBuilder().MergeFrom(data).BuildParsed();
        }
        public static eq_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
        }
        public static eq_type ParseFrom(global::System.IO.Stream input) {
          return CreateBuilder().MergeFrom(input).BuildParsed();
        }
        public static eq_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
        }
        public static eq_type ParseDelimitedFrom(global::System.IO.Stream input) {
          return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
        }
        public static eq_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
        }
        public static eq_type ParseFrom(pb::ICodedInputStream input) {
          return CreateBuilder().MergeFrom(input).BuildParsed();
        }
        public static eq_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
        }
        /// <summary>
        /// Freezes the bands list and returns the same instance, so the static initializer and
        /// BuildPartial can use it inline.
        /// </summary>
        private eq_type MakeReadOnly() {
          bands_.MakeReadOnly();
          return this;
        }
        
        /// <summary>
        /// CreateBuilder(prototype) shares the prototype until the first change; ToBuilder takes
        /// that path with this message.
        /// </summary>
        public static Builder CreateBuilder() { return new Builder(); }
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(eq_type prototype) { return new Builder(prototype); }

        /// <summary>
        /// Reading the Descriptor property runs AudioMixerConfigurationUI's static initialization
        /// before eq_type is used. The result of the comparison is discarded.
        /// </summary>
        static eq_type() {
          object.ReferenceEquals(global::FrameWork.Data.AudioMixer.AudioMixerConfigurationUI.Descriptor, null);
        }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed partial class input_stream : pb::GeneratedMessageLite<input_stream, input_stream.Builder> {
        private input_stream() { }
        private static readonly input_stream defaultInstance;

        public static input_stream DefaultInstance {
          get { return defaultInstance; }
        }

        public override input_stream DefaultInstanceForType {
          get { return DefaultInstance; }
        }

        protected override input_stream ThisMessage {
          get { return this; }
        }
        
        /// <summary>
        /// Field numbers rise in steps of ten and later by hundreds. Each one maps to a wire tag of
        /// number * 8 + wire type.
        /// </summary>
        public const int IdFieldNumber = 10;
        private bool hasId;
        /// <summary>
        /// An unset id reads as "NONE", not as empty; HasId tells whether a value was actually
        /// given.
        /// </summary>
        private string id_ = "NONE";
        public bool HasId {
          get { return hasId; }
        }
        public string Id {
          get { return id_; }
        }

        public const int IndexFieldNumber = 20;
        private bool hasIndex;
        private int index_;
        public bool HasIndex {
          get { return hasIndex; }
        }
        public int Index {
          get { return index_; }
        }

        public const int InputTypeFieldNumber = 30;
        private bool hasInputType;
        /// <summary>
        /// An unset input type reads as internal_only.
        /// </summary>
        private global::FrameWork.Data.AudioMixer.ui_configuration.Types.input_type inputType_ = global::FrameWork.Data.AudioMixer.ui_configuration.Types.input_type.internal_only;
        public bool HasInputType {
          get { return hasInputType; }
        }
        public global::FrameWork.Data.AudioMixer.ui_configuration.Types.input_type InputType {
          get { return inputType_; }
        }

        public const int FaderLevelDbFieldNumber = 40;
        private bool hasFaderLevelDb;
        private float faderLevelDb_;
        public bool HasFaderLevelDb {
          get { return hasFaderLevelDb; }
        }
        public float FaderLevelDb {
          get { return faderLevelDb_; }
        }

        public const int MuteFieldNumber = 50;
        private bool hasMute;
        private bool mute_;
        public bool HasMute {
          get { return hasMute; }
        }
        public bool Mute {
          get { return mute_; }
        }

        public const int SoloFieldNumber = 60;
        private bool hasSolo;
        private bool solo_;
        public bool HasSolo {
          get { return hasSolo; }
        }
        public bool Solo {
          get { return solo_; }
        }

        public const int SkypeTalkbackFieldNumber = 70;
        private bool hasSkypeTalkback;
        private bool skypeTalkback_;
        public bool HasSkypeTalkback {
          get { return hasSkypeTalkback; }
        }
        public bool SkypeTalkback {
          get { return skypeTalkback_; }
        }

        public const int TalkFieldNumber = 80;
        private bool hasTalk;
        private bool talk_;
        public bool HasTalk {
          get { return hasTalk; }
        }
        public bool Talk {
          get { return talk_; }
        }

        public const int FollowFieldNumber = 90;
        private bool hasFollow;
        private bool follow_;
        public bool HasFollow {
          get { return hasFollow; }
        }
        public bool Follow {
          get { return follow_; }
        }

        public const int FollowSourcesFieldNumber = 100;
        /// <summary>
        /// Repeated fields have no has-flag, and an absent field is simply an empty list. They are
        /// exposed only through read-only views, counts and index getters.
        /// </summary>
        private pbc::PopsicleList<int> followSources_ = new pbc::PopsicleList<int>();
        public scg::IList<int> FollowSourcesList {
          get { return pbc::Lists<int>.AsReadOnly(followSources_); }
        }
        public int FollowSourcesCount {
          get { return followSources_.Count; }
        }
        public int GetFollowSources(int index) {
          return followSources_[index];
        }

        public const int GainFieldNumber = 110;
        private pbc::PopsicleList<double> gain_ = new pbc::PopsicleList<double>();
        public scg::IList<double> GainList {
          get { return pbc::Lists<double>.AsReadOnly(gain_); }
        }
        public int GainCount {
          get { return gain_.Count; }
        }
        public double GetGain(int index) {
          return gain_[index];
        }

        public const int AudioDelayFieldNumber = 120;
        private bool hasAudioDelay;
        private float audioDelay_;
        public bool HasAudioDelay {
          get { return hasAudioDelay; }
        }
        public float AudioDelay {
          get { return audioDelay_; }
        }

        public const int PanFieldNumber = 130;
        private pbc::PopsicleList<double> pan_ = new pbc::PopsicleList<double>();
        public scg::IList<double> PanList {
          get { return pbc::Lists<double>.AsReadOnly(pan_); }
        }
        public int PanCount {
          get { return pan_.Count; }
        }
        public double GetPan(int index) {
          return pan_[index];
        }

        public const int SupportedTypesFieldNumber = 140;
        private pbc::PopsicleList<global::FrameWork.Data.AudioMixer.ui_configuration.Types.input_type> supportedTypes_ = new pbc::PopsicleList<global::FrameWork.Data.AudioMixer.ui_configuration.Types.input_type>();
        public scg::IList<global::FrameWork.Data.AudioMixer.ui_configuration.Types.input_type> SupportedTypesList {
          get { return pbc::Lists<global::FrameWork.Data.AudioMixer.ui_configuration.Types.input_type>.AsReadOnly(supportedTypes_); }
        }
        public int SupportedTypesCount {
          get { return supportedTypes_.Count; }
        }
        public global::FrameWork.Data.AudioMixer.ui_configuration.Types.input_type GetSupportedTypes(int index) {
          return supportedTypes_[index];
        }

        public const int RoutingMasksFieldNumber = 200;
        private pbc::PopsicleList<ulong> routingMasks_ = new pbc::PopsicleList<ulong>();
        /// <summary>
        /// ulong is not CLS-compliant, so the members that expose it are marked
        /// CLSCompliant(false).
        /// </summary>
        [global::System.CLSCompliant(false)]
        public scg::IList<ulong> RoutingMasksList {
          get { return pbc::Lists<ulong>.AsReadOnly(routingMasks_); }
        }
        public int RoutingMasksCount {
          get { return routingMasks_.Count; }
        }
        [global::System.CLSCompliant(false)]
        public ulong GetRoutingMasks(int index) {
          return routingMasks_[index];
        }

        public const int Pan0FieldNumber = 210;
        private bool hasPan0;
        /// <summary>
        /// Pan0 and Pan1 read -100 and 100 while they are unset.
        /// </summary>
        private float pan0_ = -100F;
        public bool HasPan0 {
          get { return hasPan0; }
        }
        public float Pan0 {
          get { return pan0_; }
        }

        public const int Pan1FieldNumber = 220;
        private bool hasPan1;
        private float pan1_ = 100F;
        public bool HasPan1 {
          get { return hasPan1; }
        }
        public float Pan1 {
          get { return pan1_; }
        }

        public const int MacroDataFieldNumber = 300;
        private bool hasMacroData;
        private global::FrameWork.Data.AudioMixer.ui_configuration.Types.audio_macro_data macroData_;
        public bool HasMacroData {
          get { return hasMacroData; }
        }
        /// <summary>
        /// When the field is unset it holds null, and the getter returns audio_macro_data's default
        /// instance instead, so callers never get null. HasMacroData tells the two cases apart.
        /// </summary>
        public global::FrameWork.Data.AudioMixer.ui_configuration.Types.audio_macro_data MacroData {
          get { return macroData_ ?? global::FrameWork.Data.AudioMixer.ui_configuration.Types.audio_macro_data.DefaultInstance; }
        }

        public const int NoiseGateThresholdFieldNumber = 400;
        private bool hasNoiseGateThreshold;
        private float noiseGateThreshold_;
        public bool HasNoiseGateThreshold {
          get { return hasNoiseGateThreshold; }
        }
        public float NoiseGateThreshold {
          get { return noiseGateThreshold_; }
        }

        public const int IsNoiseGateEnabledFieldNumber = 410;
        private bool hasIsNoiseGateEnabled;
        private bool isNoiseGateEnabled_;
        public bool HasIsNoiseGateEnabled {
          get { return hasIsNoiseGateEnabled; }
        }
        public bool IsNoiseGateEnabled {
          get { return isNoiseGateEnabled_; }
        }

        public const int SlaveIndiciesFieldNumber = 500;
        private pbc::PopsicleList<int> slaveIndicies_ = new pbc::PopsicleList<int>();
        public scg::IList<int> SlaveIndiciesList {
          get { return pbc::Lists<int>.AsReadOnly(slaveIndicies_); }
        }
        public int SlaveIndiciesCount {
          get { return slaveIndicies_.Count; }
        }
        public int GetSlaveIndicies(int index) {
          return slaveIndicies_[index];
        }

        public const int IsIpSourceFieldNumber = 600;
        private bool hasIsIpSource;
        private bool isIpSource_;
        public bool HasIsIpSource {
          get { return hasIsIpSource; }
        }
        public bool IsIpSource {
          get { return isIpSource_; }
        }

        /// <summary>
        /// These fields are held in private has-flags and values, and this class declares no
        /// accessors for them.
        /// </summary>
        public const int SourceIndexFieldNumber = 610;
        private bool hasSourceIndex;
        private int sourceIndex_;

        public const int DisplayNameFieldNumber = 700;
        private bool hasDisplayName;
        private string displayName_ = "";

        public const int CompressorFieldNumber = 800;
        private bool hasCompressor;
        private global::FrameWork.Data.AudioMixer.ui_configuration.Types.compressor_type compressor_;

        public const int EqFieldNumber = 900;
        private bool hasEq;
        private global::FrameWork.Data.AudioMixer.ui_configuration.Types.eq_type eq_;

        /// <summary>
        /// Uses the same -1 marker for a size that has not been computed yet.
        /// </summary>
        private int memoizedSerializedSize = -1;
      }
      
    }
    #endregion
    
  }
  #endregion
  
}

#endregion Designer generated code
