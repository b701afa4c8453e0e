/*
 * Holds an immutable message that carries a list of per-recorder state records, plus its builder,
 * encoded with the protocol buffers lite runtime. Each nested state_data record holds ten optional
 * scalar fields. Each field is paired with a has-flag, so an unset field differs from one set to
 * its default value. Messages are built through a Builder that shares a read-only instance until
 * the first edit, then copies it and edits the copy; BuildPartial marks the result read-only
 * again. Parsing reads wire tags, or field names mapped to tags, into a builder. Writing emits
 * only the fields that are set, in field-number order, and each message caches its size.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace FrameWork.Data.Network.Input.Record {
  #region Messages
  /// <summary>
  /// Top-level message whose only content is the repeated recorders field; instances are read-only
  /// once built, and every change goes through feedback.Builder.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class feedback : pb::GeneratedMessageLite<feedback, feedback.Builder> {
    /// <summary>
    /// Shared empty instance, frozen when the type initializes; Builder starts from it, and
    /// MergeFrom treats a reference to it as nothing to merge.
    /// </summary>
    private static readonly feedback defaultInstance = new feedback().MakeReadOnly();
    /// <summary>
    /// Must stay in ordinal sorted order and line up with _feedbackFieldTags, because MergeFrom
    /// binary-searches a name here and takes the tag at the same index.
    /// </summary>
    private static readonly string[] _feedbackFieldNames = new string[] { "recorders" };
    /// <summary>
    /// 1602 is field number 200 shifted left three bits (1600) plus wire type 2 for a
    /// length-delimited embedded message.
    /// </summary>
    private static readonly uint[] _feedbackFieldTags = new uint[] { 1602 };
    /// <summary>
    /// -1 means the size is not yet computed; SerializedSize fills it on the first call and returns
    /// the cached value afterward.
    /// </summary>
    private int memoizedSerializedSize = -1;

    /// <summary>
    /// Private, so instances come only from DefaultInstance, the parse methods or a Builder.
    /// </summary>
    private feedback() { }
    public static feedback DefaultInstance {
      get { return defaultInstance; }
    }

    public override feedback DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override feedback ThisMessage {
      get { return this; }
    }

    #region SubMessages
    /// <summary>
    /// Holds the nested state_data type, which is one entry of the recorders list.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static class Types {
    /// <summary>
    /// One recorder's state with ten optional scalar fields, each stored next to a has-flag; it is
    /// immutable once built and is edited through its own Builder.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed class state_data : pb::GeneratedMessageLite<state_data, state_data.Builder> {
        /// <summary>
        /// Default record with no field set, so its getters return false, 0, 0F or the empty
        /// string.
        /// </summary>
        private static readonly state_data defaultInstance = new state_data().MakeReadOnly();
        /// <summary>
        /// Sorted ordinally so MergeFrom can binary-search it; each name's wire tag sits at the
        /// same index in _stateDataFieldTags, for example "gain" at index 3 pairs with 725.
        /// </summary>
        private static readonly string[] _stateDataFieldNames = new string[] { "enabled", "frame_rate_den", "frame_rate_num", "gain", "last_timecode", "num_frames", "on", "path", "start_timecode", "vu_level" };
        /// <summary>
        /// Each tag is the field number times eight plus the wire type. The varint fields give 80
        /// for enabled (10) and 400 for frame_rate_den (50). Path (30) with type 2 gives 242, and
        /// the floats gain (90) and vu_level (100) with fixed32 type 5 give 725 and 805.
        /// </summary>
        private static readonly uint[] _stateDataFieldTags = new uint[] { 80, 400, 320, 725, 560, 640, 160, 242, 480, 805 };
        /// <summary>
        /// Same -1 sentinel as the outer message, filled in by SerializedSize.
        /// </summary>
        private int memoizedSerializedSize = -1;

        private state_data() { }
        public static state_data DefaultInstance {
          get { return defaultInstance; }
        }

        public override state_data DefaultInstanceForType {
          get { return DefaultInstance; }
        }

        protected override state_data ThisMessage {
          get { return this; }
        }

        /// <summary>
        /// Each field below pairs a value with a has-flag, and the getter returns the stored value
        /// even when the flag is false, so check HasX to tell an unset field from one set to its
        /// default.
        /// </summary>
        public const int EnabledFieldNumber = 10;
        private bool hasEnabled;
        private bool enabled_;
        public bool HasEnabled {
          get { return hasEnabled; }
        }
        public bool Enabled {
          get { return enabled_; }
        }

        public const int OnFieldNumber = 20;
        private bool hasOn;
        private bool on_;
        public bool HasOn {
          get { return hasOn; }
        }
        public bool On {
          get { return on_; }
        }

        public const int PathFieldNumber = 30;
        private bool hasPath;
        /// <summary>
        /// Starts as the empty string; SetPath rejects null and ClearPath restores the empty
        /// string, so neither ever stores null.
        /// </summary>
        private string path_ = "";
        public bool HasPath {
          get { return hasPath; }
        }
        public string Path {
          get { return path_; }
        }

        /// <summary>
        /// The numerator and denominator are set and cleared independently, so a record may carry
        /// one without the other; check both has-flags before combining them.
        /// </summary>
        public const int FrameRateNumFieldNumber = 40;
        private bool hasFrameRateNum;
        private int frameRateNum_;
        public bool HasFrameRateNum {
          get { return hasFrameRateNum; }
        }
        public int FrameRateNum {
          get { return frameRateNum_; }
        }

        public const int FrameRateDenFieldNumber = 50;
        private bool hasFrameRateDen;
        private int frameRateDen_;
        public bool HasFrameRateDen {
          get { return hasFrameRateDen; }
        }
        public int FrameRateDen {
          get { return frameRateDen_; }
        }

        /// <summary>
        /// StartTimecode and LastTimecode are independent 64-bit fields, and nothing here relates
        /// one to the other.
        /// </summary>
        public const int StartTimecodeFieldNumber = 60;
        private bool hasStartTimecode;
        private long startTimecode_;
        public bool HasStartTimecode {
          get { return hasStartTimecode; }
        }
        public long StartTimecode {
          get { return startTimecode_; }
        }

        public const int LastTimecodeFieldNumber = 70;
        private bool hasLastTimecode;
        private long lastTimecode_;
        public bool HasLastTimecode {
          get { return hasLastTimecode; }
        }
        public long LastTimecode {
          get { return lastTimecode_; }
        }

        public const int NumFramesFieldNumber = 80;
        private bool hasNumFrames;
        private long numFrames_;
        public bool HasNumFrames {
          get { return hasNumFrames; }
        }
        public long NumFrames {
          get { return numFrames_; }
        }

        public const int GainFieldNumber = 90;
        private bool hasGain;
        private float gain_;
        public bool HasGain {
          get { return hasGain; }
        }
        public float Gain {
          get { return gain_; }
        }

        public const int VuLevelFieldNumber = 100;
        private bool hasVuLevel;
        private float vuLevel_;
        public bool HasVuLevel {
          get { return hasVuLevel; }
        }
        public float VuLevel {
          get { return vuLevel_; }
        }

        /// <summary>
        /// No field is required, so every instance reports itself initialized.
        /// </summary>
        public override bool IsInitialized {
          get {
            return true;
          }
        }

        /// <summary>
        /// Writes each set field in ascending field-number order. The name passed alongside comes
        /// from the sorted names array, so the indexes jump around: on is index 6 and path is index
        /// 7.
        /// </summary>
        public override void WriteTo(pb::ICodedOutputStream output) {
          // Reading SerializedSize here computes and caches the size before anything is written;
          // the local value is not used afterward in this method.
          int size = SerializedSize;
          string[] field_names = _stateDataFieldNames;
          if (hasEnabled) {
            output.WriteBool(10, field_names[0], Enabled);
          }
          if (hasOn) {
            output.WriteBool(20, field_names[6], On);
          }
          if (hasPath) {
            output.WriteString(30, field_names[7], Path);
          }
          if (hasFrameRateNum) {
            output.WriteInt32(40, field_names[2], FrameRateNum);
          }
          if (hasFrameRateDen) {
            output.WriteInt32(50, field_names[1], FrameRateDen);
          }
          if (hasStartTimecode) {
            output.WriteInt64(60, field_names[8], StartTimecode);
          }
          if (hasLastTimecode) {
            output.WriteInt64(70, field_names[4], LastTimecode);
          }
          if (hasNumFrames) {
            output.WriteInt64(80, field_names[5], NumFrames);
          }
          if (hasGain) {
            output.WriteFloat(90, field_names[3], Gain);
          }
          if (hasVuLevel) {
            output.WriteFloat(100, field_names[9], VuLevel);
          }
        }

        /// <summary>
        /// Sums the encoded size of every set field and caches the total. A message handed out by
        /// BuildPartial is not edited again, so its cached size stays valid.
        /// </summary>
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;

            size = 0;
            if (hasEnabled) {
              size += pb::CodedOutputStream.ComputeBoolSize(10, Enabled);
            }
            if (hasOn) {
              size += pb::CodedOutputStream.ComputeBoolSize(20, On);
            }
            if (hasPath) {
              // A string costs its tag, a length prefix and its UTF-8 bytes.
              size += pb::CodedOutputStream.ComputeStringSize(30, Path);
            }
            if (hasFrameRateNum) {
              size += pb::CodedOutputStream.ComputeInt32Size(40, FrameRateNum);
            }
            if (hasFrameRateDen) {
              size += pb::CodedOutputStream.ComputeInt32Size(50, FrameRateDen);
            }
            if (hasStartTimecode) {
              size += pb::CodedOutputStream.ComputeInt64Size(60, StartTimecode);
            }
            if (hasLastTimecode) {
              size += pb::CodedOutputStream.ComputeInt64Size(70, LastTimecode);
            }
            if (hasNumFrames) {
              size += pb::CodedOutputStream.ComputeInt64Size(80, NumFrames);
            }
            // Floats encode as four bytes plus the tag whatever their value, unlike the varint
            // fields above.
            if (hasGain) {
              size += pb::CodedOutputStream.ComputeFloatSize(90, Gain);
            }
            if (hasVuLevel) {
              size += pb::CodedOutputStream.ComputeFloatSize(100, VuLevel);
            }
            // The cache is stored only after every set field has been added.
            memoizedSerializedSize = size;
            return size;
          }
        }

        /// <summary>
        /// Starts from the type's hash and XORs in the hash of each set field; unset fields add
        /// nothing, so messages that Equals calls equal also hash the same.
        /// </summary>
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
          if (hasEnabled) hash ^= Enabled.GetHashCode();
          if (hasOn) hash ^= On.GetHashCode();
          if (hasPath) hash ^= Path.GetHashCode();
          if (hasFrameRateNum) hash ^= FrameRateNum.GetHashCode();
          if (hasFrameRateDen) hash ^= FrameRateDen.GetHashCode();
          if (hasStartTimecode) hash ^= StartTimecode.GetHashCode();
          if (hasLastTimecode) hash ^= LastTimecode.GetHashCode();
          if (hasNumFrames) hash ^= NumFrames.GetHashCode();
          if (hasGain) hash ^= Gain.GetHashCode();
          if (hasVuLevel) hash ^= VuLevel.GetHashCode();
          return hash;
        }

        /// <summary>
        /// Two records are equal only when every field has the same presence and, where set, the
        /// same value; a field set to false or 0 does not equal the same field left unset.
        /// </summary>
        public override bool Equals(object obj) {
          state_data other = obj as state_data;
          if (other == null) return false;
          if (hasEnabled != other.hasEnabled || (hasEnabled && !Enabled.Equals(other.Enabled))) return false;
          if (hasOn != other.hasOn || (hasOn && !On.Equals(other.On))) return false;
          if (hasPath != other.hasPath || (hasPath && !Path.Equals(other.Path))) return false;
          if (hasFrameRateNum != other.hasFrameRateNum || (hasFrameRateNum && !FrameRateNum.Equals(other.FrameRateNum))) return false;
          if (hasFrameRateDen != other.hasFrameRateDen || (hasFrameRateDen && !FrameRateDen.Equals(other.FrameRateDen))) return false;
          if (hasStartTimecode != other.hasStartTimecode || (hasStartTimecode && !StartTimecode.Equals(other.StartTimecode))) return false;
          if (hasLastTimecode != other.hasLastTimecode || (hasLastTimecode && !LastTimecode.Equals(other.LastTimecode))) return false;
          if (hasNumFrames != other.hasNumFrames || (hasNumFrames && !NumFrames.Equals(other.NumFrames))) return false;
          // float.Equals treats two NaN values as equal, unlike the == operator.
          if (hasGain != other.hasGain || (hasGain && !Gain.Equals(other.Gain))) return false;
          if (hasVuLevel != other.hasVuLevel || (hasVuLevel && !VuLevel.Equals(other.VuLevel))) return false;
          return true;
        }

        /// <summary>
        /// Prints each field through the base PrintField helper, passing its has-flag alongside the
        /// value.
        /// </summary>
        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("enabled", hasEnabled, enabled_, writer);
          PrintField("on", hasOn, on_, writer);
          PrintField("path", hasPath, path_, writer);
          PrintField("frame_rate_num", hasFrameRateNum, frameRateNum_, writer);
          PrintField("frame_rate_den", hasFrameRateDen, frameRateDen_, writer);
          PrintField("start_timecode", hasStartTimecode, startTimecode_, writer);
          PrintField("last_timecode", hasLastTimecode, lastTimecode_, writer);
          PrintField("num_frames", hasNumFrames, numFrames_, writer);
          PrintField("gain", hasGain, gain_, writer);
          PrintField("vu_level", hasVuLevel, vuLevel_, writer);
        }

        /// <summary>
        /// Each ParseFrom and ParseDelimitedFrom overload below merges its input into a new Builder
        /// and returns what BuildParsed produces from it.
        /// </summary>
        public static state_data ParseFrom(pb::ByteString data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static state_data ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static state_data ParseFrom(byte[] data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static state_data ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static state_data ParseFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static state_data ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        /// <summary>
        /// The delimited variants read a length-prefixed message, so several messages can be read
        /// one after another from one stream.
        /// </summary>
        public static state_data ParseDelimitedFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
        }
        public static state_data ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
        }
        public static state_data ParseFrom(pb::ICodedInputStream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static state_data ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        /// <summary>
        /// Nothing needs freezing here because every field is a scalar or a string; the Builder
        /// relies on getting back the same object.
        /// </summary>
        private state_data MakeReadOnly() {
          return this;
        }

        /// <summary>
        /// CreateBuilder(prototype) and ToBuilder hand the message to the builder without copying
        /// it; the Builder's copy-on-write keeps the original unchanged.
        /// </summary>
        public static Builder CreateBuilder() { return new Builder(); }
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(state_data prototype) {
          return new Builder(prototype);
        }
        /// <summary>
        /// Reading NetworkInputRecord.Descriptor makes that class's static initializer run before
        /// this type is used; the comparison's result is thrown away.
        /// </summary>
        static state_data() {
          object.ReferenceEquals(global::FrameWork.Data.Network.Input.Record.NetworkInputRecord.Descriptor, null);
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed class Builder : pb::GeneratedBuilderLite<state_data, Builder> {
          /// <summary>
          /// True while result may be shared with the default instance or with built messages, and
          /// so must not be written.
          /// </summary>
          private bool resultIsReadOnly;
          private state_data result;

          protected override Builder ThisBuilder {
            get { return this; }
          }

          /// <summary>
          /// Starts by sharing the default instance; no copy is made until a setter, clear or merge
          /// runs.
          /// </summary>
          public Builder() {
            result = state_data.DefaultInstance;
            resultIsReadOnly = true;
          }
          /// <summary>
          /// Shares the prototype, so a builder from ToBuilder that is never edited costs no copy.
          /// </summary>
          internal Builder(state_data cloneFrom) {
            result = cloneFrom;
            resultIsReadOnly = true;
          }

          /// <summary>
          /// On the first write, swaps in a new empty record and merges the old contents into it.
          /// resultIsReadOnly is cleared before MergeFrom so that the merge's own PrepareBuilder
          /// call does not copy again. If the old record was the default instance, the merge
          /// returns at once and leaves the new record empty.
          /// </summary>
          private state_data PrepareBuilder() {
            if (resultIsReadOnly) {
              state_data original = result;
              result = new state_data();
              resultIsReadOnly = false;
              MergeFrom(original);
            }
            return result;
          }

          public override bool IsInitialized {
            get { return result.IsInitialized; }
          }

          /// <summary>
          /// The base class gets a writable record here, so any access through it triggers the
          /// copy.
          /// </summary>
          protected override state_data MessageBeingBuilt {
            get { return PrepareBuilder(); }
          }

          /// <summary>
          /// Points back at the shared default rather than clearing fields in place, since result
          /// may be shared with a built message.
          /// </summary>
          public override Builder Clear() {
            result = state_data.DefaultInstance;
            resultIsReadOnly = true;
            return this;
          }

          /// <summary>
          /// A read-only result can be shared by both builders. A writable one is copied through
          /// MergeFrom, so later edits to either builder stay separate.
          /// </summary>
          public override Builder Clone() {
            if (resultIsReadOnly) {
              return new Builder(result);
            }
            return new Builder().MergeFrom(result);
          }

          public override state_data DefaultInstanceForType {
            get { return global::FrameWork.Data.Network.Input.Record.feedback.Types.state_data.DefaultInstance; }
          }

          /// <summary>
          /// Marks result read-only and returns it, so the next edit through this builder copies
          /// first and the returned record is never changed. Two calls with no edit between them
          /// return the same instance.
          /// </summary>
          public override state_data BuildPartial() {
            if (resultIsReadOnly) {
              return result;
            }
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }

          /// <summary>
          /// Messages of any other type go to the base class's merge.
          /// </summary>
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is state_data) {
              return MergeFrom((state_data) other);
            } else {
              base.MergeFrom(other);
              return this;
            }
          }

          /// <summary>
          /// Copies only the fields set on other, overwriting this builder's values, and leaves
          /// fields unset on other as they were. The reference check skips the default instance,
          /// which has nothing set.
          /// </summary>
          public override Builder MergeFrom(state_data other) {
            if (other == global::FrameWork.Data.Network.Input.Record.feedback.Types.state_data.DefaultInstance) return this;
            PrepareBuilder();
            if (other.HasEnabled) {
              Enabled = other.Enabled;
            }
            if (other.HasOn) {
              On = other.On;
            }
            if (other.HasPath) {
              Path = other.Path;
            }
            if (other.HasFrameRateNum) {
              FrameRateNum = other.FrameRateNum;
            }
            if (other.HasFrameRateDen) {
              FrameRateDen = other.FrameRateDen;
            }
            if (other.HasStartTimecode) {
              StartTimecode = other.StartTimecode;
            }
            if (other.HasLastTimecode) {
              LastTimecode = other.LastTimecode;
            }
            if (other.HasNumFrames) {
              NumFrames = other.NumFrames;
            }
            if (other.HasGain) {
              Gain = other.Gain;
            }
            if (other.HasVuLevel) {
              VuLevel = other.VuLevel;
            }
            return this;
          }

          /// <summary>
          /// Uses an empty extension registry.
          /// </summary>
          public override Builder MergeFrom(pb::ICodedInputStream input) {
            return MergeFrom(input, pb::ExtensionRegistry.Empty);
          }

          /// <summary>
          /// Reads tags until the input ends or an end-group tag arrives. Each known tag fills its
          /// field and sets its has-flag, and any other tag goes to ParseUnknownField.
          /// </summary>
          public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            PrepareBuilder();
            uint tag;
            string field_name;
            while (input.ReadTag(out tag, out field_name)) {
              // A zero tag with a name comes from input that names its fields. The name is mapped
              // to a wire tag through the sorted name table, so "num_frames" finds index 5 and
              // becomes tag 640.
              if(tag == 0 && field_name != null) {
                int field_ordinal = global::System.Array.BinarySearch(_stateDataFieldNames, field_name, global::System.StringComparer.Ordinal);
                if(field_ordinal >= 0)
                  tag = _stateDataFieldTags[field_ordinal];
                else {
                  // An unknown name is passed on as an unknown field, and the loop continues
                  // without reaching the switch.
                  ParseUnknownField(input, extensionRegistry, tag, field_name);
                  continue;
                }
              }
              switch (tag) {
                // Tag 0 without a name cannot be a valid field, so parsing stops with an
                // exception.
                case 0: {
                  throw pb::InvalidProtocolBufferException.InvalidTag();
                }
                default: {
                  // An end-group tag ends this record when it is read as a group, so the method
                  // returns at that point.
                  if (pb::WireFormat.IsEndGroupTag(tag)) {
                    return this;
                  }
                  ParseUnknownField(input, extensionRegistry, tag, field_name);
                  break;
                }
                case 80: {
                  // The read call's return value becomes the has-flag, so the field counts as set
                  // according to what the read reports.
                  result.hasEnabled = input.ReadBool(ref result.enabled_);
                  break;
                }
                case 160: {
                  result.hasOn = input.ReadBool(ref result.on_);
                  break;
                }
                case 242: {
                  result.hasPath = input.ReadString(ref result.path_);
                  break;
                }
                case 320: {
                  result.hasFrameRateNum = input.ReadInt32(ref result.frameRateNum_);
                  break;
                }
                case 400: {
                  result.hasFrameRateDen = input.ReadInt32(ref result.frameRateDen_);
                  break;
                }
                case 480: {
                  result.hasStartTimecode = input.ReadInt64(ref result.startTimecode_);
                  break;
                }
                case 560: {
                  result.hasLastTimecode = input.ReadInt64(ref result.lastTimecode_);
                  break;
                }
                case 640: {
                  result.hasNumFrames = input.ReadInt64(ref result.numFrames_);
                  break;
                }
                // 725 is field 90 with wire type 5, a fixed four-byte float.
                case 725: {
                  result.hasGain = input.ReadFloat(ref result.gain_);
                  break;
                }
                case 805: {
                  result.hasVuLevel = input.ReadFloat(ref result.vuLevel_);
                  break;
                }
              }
            }

            return this;
          }


          /// <summary>
          /// The builder's getters read straight from result, which may still be the shared
          /// instance; only setters, clear methods and merges call PrepareBuilder.
          /// </summary>
          public bool HasEnabled {
            get { return result.hasEnabled; }
          }
          public bool Enabled {
            get { return result.Enabled; }
            set { SetEnabled(value); }
          }
          /// <summary>
          /// Each SetX makes result writable, stores the value and marks it present, then returns
          /// the builder for chaining.
          /// </summary>
          public Builder SetEnabled(bool value) {
            PrepareBuilder();
            result.hasEnabled = true;
            result.enabled_ = value;
            return this;
          }
          /// <summary>
          /// Each ClearX marks the field absent and restores its default, so the field drops out of
          /// output, Equals and hashing.
          /// </summary>
          public Builder ClearEnabled() {
            PrepareBuilder();
            result.hasEnabled = false;
            result.enabled_ = false;
            return this;
          }

          public bool HasOn {
            get { return result.hasOn; }
          }
          public bool On {
            get { return result.On; }
            set { SetOn(value); }
          }
          public Builder SetOn(bool value) {
            PrepareBuilder();
            result.hasOn = true;
            result.on_ = value;
            return this;
          }
          public Builder ClearOn() {
            PrepareBuilder();
            result.hasOn = false;
            result.on_ = false;
            return this;
          }

          public bool HasPath {
            get { return result.hasPath; }
          }
          public string Path {
            get { return result.Path; }
            set { SetPath(value); }
          }
          /// <summary>
          /// Null is rejected before PrepareBuilder runs, so a failed call leaves the builder
          /// unchanged.
          /// </summary>
          public Builder SetPath(string value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasPath = true;
            result.path_ = value;
            return this;
          }
          public Builder ClearPath() {
            PrepareBuilder();
            result.hasPath = false;
            result.path_ = "";
            return this;
          }

          public bool HasFrameRateNum {
            get { return result.hasFrameRateNum; }
          }
          public int FrameRateNum {
            get { return result.FrameRateNum; }
            set { SetFrameRateNum(value); }
          }
          public Builder SetFrameRateNum(int value) {
            PrepareBuilder();
            result.hasFrameRateNum = true;
            result.frameRateNum_ = value;
            return this;
          }
          public Builder ClearFrameRateNum() {
            PrepareBuilder();
            result.hasFrameRateNum = false;
            result.frameRateNum_ = 0;
            return this;
          }

          public bool HasFrameRateDen {
            get { return result.hasFrameRateDen; }
          }
          public int FrameRateDen {
            get { return result.FrameRateDen; }
            set { SetFrameRateDen(value); }
          }
          public Builder SetFrameRateDen(int value) {
            PrepareBuilder();
            result.hasFrameRateDen = true;
            result.frameRateDen_ = value;
            return this;
          }
          public Builder ClearFrameRateDen() {
            PrepareBuilder();
            result.hasFrameRateDen = false;
            result.frameRateDen_ = 0;
            return this;
          }

          public bool HasStartTimecode {
            get { return result.hasStartTimecode; }
          }
          public long StartTimecode {
            get { return result.StartTimecode; }
            set { SetStartTimecode(value); }
          }
          /// <summary>
          /// Any long, negative values included, is stored as given.
          /// </summary>
          public Builder SetStartTimecode(long value) {
            PrepareBuilder();
            result.hasStartTimecode = true;
            result.startTimecode_ = value;
            return this;
          }
          public Builder ClearStartTimecode() {
            PrepareBuilder();
            result.hasStartTimecode = false;
            result.startTimecode_ = 0L;
            return this;
          }

          public bool HasLastTimecode {
            get { return result.hasLastTimecode; }
          }
          public long LastTimecode {
            get { return result.LastTimecode; }
            set { SetLastTimecode(value); }
          }
          public Builder SetLastTimecode(long value) {
            PrepareBuilder();
            result.hasLastTimecode = true;
            result.lastTimecode_ = value;
            return this;
          }
          public Builder ClearLastTimecode() {
            PrepareBuilder();
            result.hasLastTimecode = false;
            result.lastTimecode_ = 0L;
            return this;
          }

          public bool HasNumFrames {
            get { return result.hasNumFrames; }
          }
          public long NumFrames {
            get { return result.NumFrames; }
            set { SetNumFrames(value); }
          }
          public Builder SetNumFrames(long value) {
            PrepareBuilder();
            result.hasNumFrames = true;
            result.numFrames_ = value;
            return this;
          }
          public Builder ClearNumFrames() {
            PrepareBuilder();
            result.hasNumFrames = false;
            result.numFrames_ = 0L;
            return this;
          }

          public bool HasGain {
            get { return result.hasGain; }
          }
          public float Gain {
            get { return result.Gain; }
            set { SetGain(value); }
          }
          public Builder SetGain(float value) {
            PrepareBuilder();
            result.hasGain = true;
            result.gain_ = value;
            return this;
          }
          public Builder ClearGain() {
            PrepareBuilder();
            result.hasGain = false;
            result.gain_ = 0F;
            return this;
          }

          public bool HasVuLevel {
            get { return result.hasVuLevel; }
          }
          public float VuLevel {
            get { return result.VuLevel; }
            set { SetVuLevel(value); }
          }
          /// <summary>
          /// Stored as given with no range check, like Gain.
          /// </summary>
          public Builder SetVuLevel(float value) {
            PrepareBuilder();
            result.hasVuLevel = true;
            result.vuLevel_ = value;
            return this;
          }
          public Builder ClearVuLevel() {
            PrepareBuilder();
            result.hasVuLevel = false;
            result.vuLevel_ = 0F;
            return this;
          }
        }
      }
    }
    #endregion
    /// <summary>
    /// Field 200 holds zero or more state_data entries in order; 200 shifted left three bits plus
    /// wire type 2 gives the parse tag 1602.
    /// </summary>
    public const int RecordersFieldNumber = 200;
    /// <summary>
    /// PopsicleList stays editable while a builder owns the message, and MakeReadOnly freezes it
    /// once the message is built.
    /// </summary>
    private pbc::PopsicleList<global::FrameWork.Data.Network.Input.Record.feedback.Types.state_data> recorders_ = new pbc::PopsicleList<global::FrameWork.Data.Network.Input.Record.feedback.Types.state_data>();
    /// <summary>
    /// Returns the stored list itself; on a built message that list is frozen, so changes belong in
    /// a Builder.
    /// </summary>
    public scg::IList<global::FrameWork.Data.Network.Input.Record.feedback.Types.state_data> RecordersList {
      get { return recorders_; }
    }
    public int RecordersCount {
      get { return recorders_.Count; }
    }
    /// <summary>
    /// Indexes the list directly, so any index outside 0 to RecordersCount - 1 fails in the list's
    /// indexer.
    /// </summary>
    public global::FrameWork.Data.Network.Input.Record.feedback.Types.state_data GetRecorders(int index) {
      return recorders_[index];
    }

    /// <summary>
    /// state_data reports itself initialized unconditionally, so the entries cannot make this
    /// false.
    /// </summary>
    public override bool IsInitialized {
      get {
        return true;
      }
    }

    /// <summary>
    /// Writes nothing for an empty list; otherwise WriteMessageArray emits each entry under field
    /// 200 in list order.
    /// </summary>
    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _feedbackFieldNames;
      if (recorders_.Count > 0) {
        output.WriteMessageArray(200, field_names[0], recorders_);
      }
    }

    /// <summary>
    /// Each entry costs its tag, a length prefix and its own SerializedSize, which the entry also
    /// caches; an empty list gives 0.
    /// </summary>
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        foreach (global::FrameWork.Data.Network.Input.Record.feedback.Types.state_data element in RecordersList) {
          size += pb::CodedOutputStream.ComputeMessageSize(200, element);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }

    /// <summary>
    /// XOR of the type hash and the entries' hashes ignores order, so lists holding the same
    /// entries in any order hash alike, while Equals still compares position by position.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      foreach(global::FrameWork.Data.Network.Input.Record.feedback.Types.state_data i in recorders_)
        hash ^= i.GetHashCode();
      return hash;
    }

    /// <summary>
    /// Equal only with the same count and equal entries at every index.
    /// </summary>
    public override bool Equals(object obj) {
      feedback other = obj as feedback;
      if (other == null) return false;
      if(recorders_.Count != other.recorders_.Count) return false;
      for (int ix=0; ix < recorders_.Count; ix++) {
        if(!recorders_[ix].Equals(other.recorders_[ix])) return false;
      }
      return true;
    }

    public override void PrintTo(global::System.IO.TextWriter writer) {
      // Prints the whole recorders list under one label.
      PrintField("recorders", recorders_, writer);
    }

    public static feedback ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static feedback ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static feedback ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static feedback ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static feedback ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static feedback ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static feedback ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static feedback ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    public static feedback ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static feedback ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// Freezing the list is what makes a built feedback immutable, and BuildPartial depends on it.
    /// </summary>
    private feedback MakeReadOnly() {
      recorders_.MakeReadOnly();
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(feedback prototype) {
      return new Builder(prototype);
    }
    /// <summary>
    /// Forces NetworkInputRecord's static initialization, as state_data does.
    /// </summary>
    static feedback() {
      object.ReferenceEquals(global::FrameWork.Data.Network.Input.Record.NetworkInputRecord.Descriptor, null);
    }
    /// <summary>
    /// Works like state_data.Builder: it shares a read-only feedback until the first edit, then
    /// PrepareBuilder copies it into a new instance with a writable list.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class Builder : pb::GeneratedBuilderLite<feedback, Builder> {
      private bool resultIsReadOnly;
      private feedback result;

      protected override Builder ThisBuilder {
        get { return this; }
      }

      public Builder() {
        result = feedback.DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(feedback cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      /// <summary>
      /// A new feedback comes with its own empty list, and MergeFrom appends the original's entries
      /// to it, so the shared message's frozen list is never written.
      /// </summary>
      private feedback PrepareBuilder() {
        if (resultIsReadOnly) {
          feedback original = result;
          result = new feedback();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override feedback MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = feedback.DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        }
        return new Builder().MergeFrom(result);
      }

      public override feedback DefaultInstanceForType {
        get { return global::FrameWork.Data.Network.Input.Record.feedback.DefaultInstance; }
      }

      /// <summary>
      /// Freezes the list and marks the builder read-only; any later edit copies into a new
      /// instance first.
      /// </summary>
      public override feedback BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is feedback) {
          return MergeFrom((feedback) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      /// <summary>
      /// Appends other's entries after those already present rather than replacing them, so merging
      /// [A] into [B] gives [B, A]. An empty list or the default instance adds nothing.
      /// </summary>
      public override Builder MergeFrom(feedback other) {
        if (other == global::FrameWork.Data.Network.Input.Record.feedback.DefaultInstance) return this;
        PrepareBuilder();
        if (other.recorders_.Count != 0) {
          result.recorders_.Add(other.recorders_);
        }
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      /// <summary>
      /// Same tag loop as state_data's; entries read under tag 1602 are appended to result's list
      /// in the order they appear in the input.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          // Input that names its fields maps "recorders" to tag 1602 through the one-entry name
          // table.
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_feedbackFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _feedbackFieldTags[field_ordinal];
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
            case 1602: {
              // state_data.DefaultInstance is the prototype used to build each entry that is read.
              input.ReadMessageArray(tag, field_name, result.recorders_, global::FrameWork.Data.Network.Input.Record.feedback.Types.state_data.DefaultInstance, extensionRegistry);
              break;
            }
          }
        }

        return this;
      }


      /// <summary>
      /// Calls PrepareBuilder, so the returned list is this builder's own writable list, and edits
      /// to it show up in the next built message; after BuildPartial that same list belongs to the
      /// built message and is frozen.
      /// </summary>
      public pbc::IPopsicleList<global::FrameWork.Data.Network.Input.Record.feedback.Types.state_data> RecordersList {
        get { return PrepareBuilder().recorders_; }
      }
      /// <summary>
      /// Reads result without preparing it, so counting never forces the copy.
      /// </summary>
      public int RecordersCount {
        get { return result.RecordersCount; }
      }
      public global::FrameWork.Data.Network.Input.Record.feedback.Types.state_data GetRecorders(int index) {
        return result.GetRecorders(index);
      }
      /// <summary>
      /// Replaces an existing entry at index; null is rejected before any copy is made.
      /// </summary>
      public Builder SetRecorders(int index, global::FrameWork.Data.Network.Input.Record.feedback.Types.state_data value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.recorders_[index] = value;
        return this;
      }
      /// <summary>
      /// Builds the given builder at call time, so later edits to that builder do not reach this
      /// list.
      /// </summary>
      public Builder SetRecorders(int index, global::FrameWork.Data.Network.Input.Record.feedback.Types.state_data.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.recorders_[index] = builderForValue.Build();
        return this;
      }
      /// <summary>
      /// Appends at the end after the null check.
      /// </summary>
      public Builder AddRecorders(global::FrameWork.Data.Network.Input.Record.feedback.Types.state_data value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
      PrepareBuilder();
        result.recorders_.Add(value);
        return this;
      }
      public Builder AddRecorders(global::FrameWork.Data.Network.Input.Record.feedback.Types.state_data.Builder builderForValue) {
      pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.recorders_.Add(builderForValue.Build());
        return this;
      }
      /// <summary>
      /// Appends the elements of values in enumeration order after the existing entries.
      /// </summary>
      public Builder AddRangeRecorders(scg::IEnumerable<global::FrameWork.Data.Network.Input.Record.feedback.Types.state_data> values) {
        PrepareBuilder();
        result.recorders_.Add(values);
        return this;
      }
      /// <summary>
      /// Empties only the writable copy; a shared or already built message keeps its entries.
      /// </summary>
      public Builder ClearRecorders() {
        PrepareBuilder();
        result.recorders_.Clear();
        return this;
      }
    }
  }
  #endregion
}
