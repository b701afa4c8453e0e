/*
 * Holds an audio input configuration as immutable protocol buffer messages. A configuration holds
 * a list of stream entries. Each stream can carry an optional compressor_type and eq_type
 * sub-message, a level, two connection_enum choices, two back-channel flags and a view-model class
 * name. Parsing goes through ParseFrom into a Builder's MergeFrom, which maps each wire tag to a
 * field; the tag is the field number shifted left three bits, OR'd with the wire type.
 * BuildPartial then freezes the result. Writing uses SerializedSize, which caches its total, and
 * WriteTo, which emits only fields whose has-flag is set. Equals and GetHashCode also look only at
 * set fields.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;
namespace FrameWork.Data.TalkShow.Audio {
  #region Messages
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class configuration : pb::GeneratedMessageLite<configuration, configuration.Builder> {
    /// <summary>
    /// Shared empty configuration. Builders start from it and copy it before any change.
    /// Builder.MergeFrom returns at once when handed it, because it has no set fields to copy.
    /// </summary>
    private static readonly configuration defaultInstance = new configuration().MakeReadOnly();
    /// <summary>
    /// Names in ordinal-sorted order, searched with Array.BinarySearch when a reader supplies names
    /// instead of numeric tags. The array must stay parallel with _configurationFieldTags.
    /// </summary>
    private static readonly string[] _configurationFieldNames = new string[] { "inputs" };
    /// <summary>
    /// 82 is field 10 shifted left three bits (80) plus wire type 2, the length-delimited form used
    /// for embedded messages.
    /// </summary>
    private static readonly uint[] _configurationFieldTags = new uint[] { 82 };
    /// <summary>
    /// Cached byte count from SerializedSize. -1 means not yet computed. A negative sentinel is
    /// needed because 0 is the real size of a message with no inputs.
    /// </summary>
    private int memoizedSerializedSize = -1;

    /// <summary>
    /// Private, so instances come only from DefaultInstance, the ParseFrom family or a Builder.
    /// </summary>
    private configuration() { }

    public static configuration DefaultInstance {
      get { return defaultInstance; }
    }

    public override configuration DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    /// <summary>
    /// Lets the generic base class hand back the concrete message type without a cast.
    /// </summary>
    protected override configuration ThisMessage {
      get { return this; }
    }

    #region Nested types
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static partial class Types {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class stream : pb::GeneratedMessageLite<stream, stream.Builder> {
      /// <summary>
      /// Shared empty stream. The Compressor and Eq getters of other messages fall back to such
      /// default instances instead of returning null.
      /// </summary>
      private static readonly stream defaultInstance = new stream().MakeReadOnly();
      /// <summary>
      /// Sorted names. WriteTo indexes this array by position, not by field number; for example
      /// field_names[5] is net_connection_type, whose field number is 41.
      /// </summary>
      private static readonly string[] _streamFieldNames = new string[] { "compressor", "copy_to_output_back_channels", "eq", "hw_connection_type", "level", "net_connection_type", "use_input_back_channels", "view_model_class" };
      /// <summary>
      /// Tags parallel to the names: compressor 82 (10&lt;&lt;3|2), copy_to_output_back_channels
      /// 400 (50&lt;&lt;3|0), eq 162 (20&lt;&lt;3|2), hw_connection_type 320 (40&lt;&lt;3|0), level
      /// 245 (30&lt;&lt;3|5, a 32-bit float), net_connection_type 328 (41&lt;&lt;3|0),
      /// use_input_back_channels 480 (60&lt;&lt;3|0) and view_model_class 562 (70&lt;&lt;3|2).
      /// </summary>
      private static readonly uint[] _streamFieldTags = new uint[] { 82, 400, 162, 320, 245, 328, 480, 562 };
      /// <summary>
      /// Same -1 sentinel as the outer message; the cache is per instance.
      /// </summary>
      private int memoizedSerializedSize = -1;

      /// <summary>
      /// Private; streams are created only through Builder, parsing or DefaultInstance.
      /// </summary>
      private stream() { }

      public static stream DefaultInstance {
        get { return defaultInstance; }
      }

      public override stream DefaultInstanceForType {
        get { return DefaultInstance; }
      }

      protected override stream ThisMessage {
        get { return this; }
      }
      
      #region Nested types
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public static partial class Types {
      /// <summary>
      /// Connection kinds used by both hw_connection_type and net_connection_type. No member has
      /// the value 0, so the two fields are initialised to line explicitly rather than left at
      /// default(connection_enum).
      /// </summary>
      public enum connection_enum {
        line = 1,
        sdi = 2,
        sdi_3_4 = 3,
        dante = 4,
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed partial class compressor_type : pb::GeneratedMessageLite<compressor_type, compressor_type.Builder> {
        /// <summary>
        /// Shared empty compressor_type. stream.Compressor returns it while no compressor is
        /// stored.
        /// </summary>
        private static readonly compressor_type defaultInstance = new compressor_type().MakeReadOnly();
        /// <summary>
        /// Sorted names. WriteTo picks each field's name by its index here, e.g. index 5 for
        /// threshold.
        /// </summary>
        private static readonly string[] _compressorTypeFieldNames = new string[] { "attack", "is_enabled", "level", "ratio", "release", "threshold" };
        /// <summary>
        /// Float fields use wire type 5: threshold 20&lt;&lt;3|5 = 165, ratio 245, attack 325,
        /// release 405, level 485. is_enabled is a varint of type 0, giving 10&lt;&lt;3 = 80.
        /// </summary>
        private static readonly uint[] _compressorTypeFieldTags = new uint[] { 325, 80, 485, 245, 405, 165 };
        /// <summary>
        /// Cached serialized size; -1 until SerializedSize first runs.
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
        
        /// <summary>
        /// Each field keeps a has-flag next to its value. WriteTo, Equals, GetHashCode and
        /// MergeFrom can then tell an absent field from one explicitly set to its default.
        /// </summary>
        public const int IsEnabledFieldNumber = 10;
        /// <summary>
        /// Becomes true through SetIsEnabled, a merge, or a parsed tag 80. Only ClearIsEnabled
        /// turns it back to false.
        /// </summary>
        private bool hasIsEnabled;
        private bool isEnabled_;
        public bool HasIsEnabled {
          get { return hasIsEnabled; }
        }
        public bool IsEnabled {
          get { return isEnabled_; }
        }
        
        /// <summary>
        /// Field number 20; on the wire this becomes tag 165.
        /// </summary>
        public const int ThresholdFieldNumber = 20;
        private bool hasThreshold;
        
        /// <summary>
        /// Value reported while hasThreshold is false. ClearThreshold writes the same -10, so the
        /// two literals have to agree.
        /// </summary>
        private float threshold_ = -10F;
        public bool HasThreshold {
          get { return hasThreshold; }
        }
        public float Threshold {
          get { return threshold_; }
        }
        
        public const int RatioFieldNumber = 30;
        /// <summary>
        /// False until set; Threshold still reads -10 in that case.
        /// </summary>
        private bool hasRatio;
        
        /// <summary>
        /// Default ratio, restored by ClearRatio.
        /// </summary>
        private float ratio_ = 4F;
        public bool HasRatio {
          get { return hasRatio; }
        }
        public float Ratio {
          get { return ratio_; }
        }
        
        public const int AttackFieldNumber = 40;
        private bool hasAttack;
        
        /// <summary>
        /// Default attack, restored by ClearAttack.
        /// </summary>
        private float attack_ = 20F;
        public bool HasAttack {
          get { return hasAttack; }
        }
        public float Attack {
          get { return attack_; }
        }
        
        public const int ReleaseFieldNumber = 50;
        private bool hasRelease;
        
        /// <summary>
        /// Default release, restored by ClearRelease.
        /// </summary>
        private float release_ = 0.1F;
        public bool HasRelease {
          get { return hasRelease; }
        }
        public float Release {
          get { return release_; }
        }
        
        public const int LevelFieldNumber = 60;
        private bool hasLevel;
        
        /// <summary>
        /// Default level, restored by ClearLevel.
        /// </summary>
        private float level_ = 0F;
        public bool HasLevel {
          get { return hasLevel; }
        }
        public float Level {
          get { return level_; }
        }
        
        /// <summary>
        /// No field is required, so IsInitialized is true for every instance.
        /// </summary>
        public override bool IsInitialized {
          get { return true; }
        }
        
        /// <summary>
        /// Emits only fields whose has-flag is set, in field-number order (10, 20, 30, 40, 50, 60).
        /// The field_names index selects each field's name from the sorted array.
        /// </summary>
        public override void WriteTo(pb::ICodedOutputStream output) {
          // Reading SerializedSize here fills memoizedSerializedSize before any bytes are written.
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
        /// Sums tag plus payload for each set field and caches the total. Example: is_enabled alone
        /// costs 2 bytes, a 1-byte tag 80 and a 1-byte bool. Adding threshold costs 6 more: tag 165
        /// needs 2 varint bytes and the float 4. The total is 8.
        /// </summary>
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            // The cached value is returned as is. A built message no longer changes, because
            // builders edit their own copy made by PrepareBuilder.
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
            // Stores the total even when it is 0, so an empty message is also measured only once.
            memoizedSerializedSize = size;
            return size;
          }
        }
        
        /// <summary>
        /// Starts from the type's hash and XORs in each set field's hash. Unset fields are ignored,
        /// which matches Equals.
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
        /// Two messages are equal only when every has-flag matches and every set value matches.
        /// Example: one message with threshold explicitly set to -10 and one with threshold unset
        /// both report Threshold as -10, yet Equals returns false because hasThreshold differs.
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
        /// Writes a text form. Each call passes the field's has-flag along with its value.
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
        /// Every ParseFrom overload creates a fresh Builder, merges the input and finishes with
        /// BuildParsed. The overloads differ only in the source type and whether an
        /// ExtensionRegistry is supplied.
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
        /// <summary>
        /// Reads a varint length prefix first and then that many bytes, so several messages can be
        /// read one after another from one Stream.
        /// </summary>
        public static compressor_type ParseDelimitedFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
        }
        public static compressor_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
        }
        /// <summary>
        /// Takes an already open coded stream; the Builder's tag loop reads from it directly.
        /// </summary>
        public static compressor_type ParseFrom(pb::ICodedInputStream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static compressor_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        /// <summary>
        /// There are no repeated fields to freeze, so the same instance is returned.
        /// </summary>
        private compressor_type MakeReadOnly() {
          return this;
        }
        
        /// <summary>
        /// CreateBuilder() starts from DefaultInstance. ToBuilder and CreateBuilder(prototype)
        /// start from an existing message and share it until the first change.
        /// </summary>
        public static Builder CreateBuilder() { return new Builder(); }
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(compressor_type prototype) {
          return new Builder(prototype);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed partial class Builder : pb::GeneratedBuilderLite<compressor_type, Builder> {
          /// <summary>
          /// True while result is shared, that is DefaultInstance, a prototype or a message already
          /// handed out by BuildPartial. A shared result must be copied before any write.
          /// </summary>
          private bool resultIsReadOnly;
          /// <summary>
          /// The message under construction; shared or private depending on resultIsReadOnly.
          /// </summary>
          private compressor_type result;
          
          protected override Builder ThisBuilder {
            get { return this; }
          }
          
          /// <summary>
          /// Starts by pointing at DefaultInstance without allocating.
          /// </summary>
          public Builder() {
            result = DefaultInstance;
            resultIsReadOnly = true;
          }
          
          /// <summary>
          /// Shares cloneFrom until the first change, so ToBuilder on an unchanged message costs no
          /// copy.
          /// </summary>
          internal Builder(compressor_type cloneFrom) {
            result = cloneFrom;
            resultIsReadOnly = true;
          }
          
          /// <summary>
          /// Copy-on-write step called by every setter, clearer and parser. On the first change it
          /// swaps result for a fresh instance and merges the old one into it. resultIsReadOnly is
          /// cleared before MergeFrom(original) because MergeFrom calls PrepareBuilder itself; in
          /// the other order that call would copy again and recurse without end.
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
          
          /// <summary>
          /// Delegates to result, which is always true for this type.
          /// </summary>
          public override bool IsInitialized {
            get { return result.IsInitialized; }
          }
          
          /// <summary>
          /// Goes through PrepareBuilder so the base class gets a private instance it may change.
          /// </summary>
          protected override compressor_type MessageBeingBuilt {
            get { return PrepareBuilder(); }
          }
          
          /// <summary>
          /// Drops all changes by pointing back at DefaultInstance. Nothing is allocated until the
          /// next change.
          /// </summary>
          public override Builder Clear() {
            result = DefaultInstance;
            resultIsReadOnly = true;
            return this;
          }
          
          /// <summary>
          /// A shared result can be shared by the clone as well. A private one is copied by merging
          /// into a new Builder, so the two builders never edit the same instance.
          /// </summary>
          public override Builder Clone() {
            if (resultIsReadOnly) {
              return new Builder(result);
            } else {
              return new Builder().MergeFrom(result);
            }
          }
          
          /// <summary>
          /// Returns the same shared instance as compressor_type.DefaultInstance.
          /// </summary>
          public override compressor_type DefaultInstanceForType {
            get { return global::FrameWork.Data.TalkShow.Audio.configuration.Types.stream.Types.compressor_type.DefaultInstance; }
          }
          
          /// <summary>
          /// Hands out result and marks it shared again. Any later change through this builder
          /// first copies, so the returned message does not change afterwards. Two calls with no
          /// change in between return the same instance.
          /// </summary>
          public override compressor_type BuildPartial() {
            if (resultIsReadOnly) {
              return result;
            }
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }
          
          /// <summary>
          /// A compressor_type takes the field-by-field path below; any other message type is
          /// handed to the base class.
          /// </summary>
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is compressor_type) {
              return MergeFrom((compressor_type) other);
            } else {
              base.MergeFrom(other);
              return this;
            }
          }
          
          /// <summary>
          /// Copies only the fields set in other, overwriting this builder's values; fields unset
          /// in other are kept. Example: a builder with ratio 2 merged with a message holding only
          /// attack 5 ends with ratio 2 and attack 5. Setting a field through these properties also
          /// sets its has-flag.
          /// </summary>
          public override Builder MergeFrom(compressor_type other) {
            // DefaultInstance has no set fields, so merging it would change nothing. Returning
            // early also skips the copy PrepareBuilder would make.
            if (other == global::FrameWork.Data.TalkShow.Audio.configuration.Types.stream.Types.compressor_type.DefaultInstance) return this;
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
          /// Parses with an empty extension registry.
          /// </summary>
          public override Builder MergeFrom(pb::ICodedInputStream input) {
            return MergeFrom(input, pb::ExtensionRegistry.Empty);
          }
          
          /// <summary>
          /// Reads tag after tag until ReadTag reports the end. Each known field is stored straight
          /// into result, which PrepareBuilder has already made private, and its has-flag is set
          /// from the read call.
          /// </summary>
          public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            PrepareBuilder();
            uint tag;
            string field_name;
            while (input.ReadTag(out tag, out field_name)) {
              // A zero tag with a name means the reader delivers field names instead of numbers.
              // The name is looked up in the sorted array and replaced by its tag; for example
              // "ratio" is at index 3 and becomes 245.
              if(tag == 0 && field_name != null) {
                // Array.BinarySearch with StringComparer.Ordinal only finds names if the array is
                // sorted in that same ordinal order.
                int field_ordinal = global::System.Array.BinarySearch(_compressorTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
                if(field_ordinal >= 0)
                  tag = _compressorTypeFieldTags[field_ordinal];
                else {
                  // A name that is not found goes to ParseUnknownField and the loop moves on to
                  // the next tag.
                  ParseUnknownField(input, extensionRegistry, tag, field_name);
                  continue;
                }
              }
              switch (tag) {
                // A zero tag that was not mapped to a field is rejected by throwing an
                // InvalidProtocolBufferException.
                case 0: {
                  throw pb::InvalidProtocolBufferException.InvalidTag();
                }
                default: {
                  // An end-group tag ends this message when it is being read as a group inside an
                  // outer one, and control returns to the outer parser.
                  if (pb::WireFormat.IsEndGroupTag(tag)) {
                    return this;
                  }
                  // Any other unlisted tag is handed to ParseUnknownField instead of stopping the
                  // loop.
                  ParseUnknownField(input, extensionRegistry, tag, field_name);
                  break;
                }
                case 80: {
                  // ReadBool writes through the ref argument, and its return value becomes the
                  // has-flag.
                  result.hasIsEnabled = input.ReadBool(ref result.isEnabled_);
                  break;
                }
                case 165: {
                  // Tag 165 is field 20 as a 32-bit float. If the field appears again, the later
                  // value overwrites the earlier one.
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
          
          
          /// <summary>
          /// Builder getters read result without calling PrepareBuilder, so reading never forces a
          /// copy.
          /// </summary>
          public bool HasIsEnabled {
            get { return result.hasIsEnabled; }
          }
          public bool IsEnabled {
            get { return result.IsEnabled; }
            set { SetIsEnabled(value); }
          }
          /// <summary>
          /// Like every setter, it copies a shared result first, then stores the value and sets the
          /// has-flag. It returns the builder so calls can be chained.
          /// </summary>
          public Builder SetIsEnabled(bool value) {
            PrepareBuilder();
            result.hasIsEnabled = true;
            result.isEnabled_ = value;
            return this;
          }
          /// <summary>
          /// Clears the has-flag and restores false. After this, WriteTo skips the field and Equals
          /// treats it as absent.
          /// </summary>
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
          /// <summary>
          /// Any float is accepted, including NaN. Note that float.Equals treats NaN as equal to
          /// NaN when Equals compares two messages.
          /// </summary>
          public Builder SetThreshold(float value) {
            PrepareBuilder();
            result.hasThreshold = true;
            result.threshold_ = value;
            return this;
          }
          /// <summary>
          /// Restores -10, the same value threshold_ starts with. After clearing, HasThreshold is
          /// false and Threshold reads -10.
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
          /// <summary>
          /// Restores the initial ratio of 4 and marks the field absent.
          /// </summary>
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
          /// <summary>
          /// Restores the initial attack of 20 and marks the field absent.
          /// </summary>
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
          /// <summary>
          /// Restores the initial release of 0.1 and marks the field absent.
          /// </summary>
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
          /// <summary>
          /// Restores level 0 and marks the field absent.
          /// </summary>
          public Builder ClearLevel() {
            PrepareBuilder();
            result.hasLevel = false;
            result.level_ = 0F;
            return this;
          }
          
        }
        /// <summary>
        /// Touches TalkShowAudio.Descriptor, which makes that class's static initialisation run
        /// before this type is first used. The comparison result itself is discarded.
        /// </summary>
        static compressor_type() {
          object.ReferenceEquals(global::FrameWork.Data.TalkShow.Audio.TalkShowAudio.Descriptor, null);
        }
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed partial class eq_type : pb::GeneratedMessageLite<eq_type, eq_type.Builder> {
        /// <summary>
        /// Shared empty eq_type; stream.Eq returns it while no eq is stored.
        /// </summary>
        private static readonly eq_type defaultInstance = new eq_type().MakeReadOnly();
        /// <summary>
        /// Names sorted: "bands" comes before "is_enabled". The tags in the next array follow the
        /// same order.
        /// </summary>
        private static readonly string[] _eqTypeFieldNames = new string[] { "bands", "is_enabled" };
        /// <summary>
        /// Tag 165 is bands as single floats (20&lt;&lt;3|5); tag 80 is is_enabled (10&lt;&lt;3|0).
        /// </summary>
        private static readonly uint[] _eqTypeFieldTags = new uint[] { 165, 80 };
        private int memoizedSerializedSize = -1;

        private eq_type() { }

        public static eq_type DefaultInstance {
          get { return defaultInstance; }
        }

        public override eq_type DefaultInstanceForType {
          get { return DefaultInstance; }
        }

        protected override eq_type ThisMessage {
          get { return this; }
        }
        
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
        /// Repeated floats, kept in the order they were added or read. MakeReadOnly freezes the
        /// list when a message is built.
        /// </summary>
        private pbc::PopsicleList<float> bands_ = new pbc::PopsicleList<float>();
        /// <summary>
        /// Exposes a read-only view, so callers cannot change a built message through it.
        /// </summary>
        public scg::IList<float> BandsList {
          get { return pbc::Lists.AsReadOnly(bands_); }
        }
        public int BandsCount {
          get { return bands_.Count; }
        }
        /// <summary>
        /// The index must lie in 0..BandsCount-1; the list indexer throws otherwise.
        /// </summary>
        public float GetBands(int index) {
          return bands_[index];
        }
        
        public override bool IsInitialized {
          get { return true; }
        }
        
        /// <summary>
        /// Writes is_enabled when set, then bands when the list is non-empty. An empty list writes
        /// nothing at all.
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
        
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;

            size = 0;
            if (hasIsEnabled) {
              size += pb::CodedOutputStream.ComputeBoolSize(10, IsEnabled);
            }
            {
              // Each band is 4 bytes of float plus its own tag 165, which takes 2 varint bytes.
              // Example: 3 bands cost 12 + 6 = 18 bytes; an empty list adds 0.
              int dataSize = 0;
              dataSize = 4 * bands_.Count;
              size += dataSize;
              size += 2 * bands_.Count;
            }
            memoizedSerializedSize = size;
            return size;
          }
        }
        
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
          if (hasIsEnabled) hash ^= isEnabled_.GetHashCode();
          // XOR ignores order, and equal values cancel, so bands [1, 1] hash the same as an empty
          // list. Equals still tells them apart.
          foreach(float i in bands_)
            hash ^= i.GetHashCode();
          return hash;
        }
        
        public override bool Equals(object obj) {
          eq_type other = obj as eq_type;
          if (other == null) return false;
          if (hasIsEnabled != other.hasIsEnabled || (hasIsEnabled && !isEnabled_.Equals(other.isEnabled_))) return false;
          // Lists must match in length and element by element in order, so [1, 2] and [2, 1] are
          // not equal even though they hash the same.
          if(bands_.Count != other.bands_.Count) return false;
          for(int ix=0; ix < bands_.Count; ix++)
            if(!bands_[ix].Equals(other.bands_[ix])) return false;
          return true;
        }
        
        /// <summary>
        /// Prints is_enabled with its has-flag and then the whole band list.
        /// </summary>
        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("is_enabled", hasIsEnabled, isEnabled_, writer);
          PrintField("bands", bands_, writer);
        }

        public static eq_type ParseFrom(pb::ByteString data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static eq_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static eq_type ParseFrom(byte[] data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static eq_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static eq_type ParseFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static eq_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        public static eq_type ParseDelimitedFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
        }
        public static eq_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
        }
        public static eq_type ParseFrom(pb::ICodedInputStream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static eq_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        /// <summary>
        /// Freezes bands_. A list reference taken earlier from Builder.BandsList then points at a
        /// frozen list.
        /// </summary>
        private eq_type MakeReadOnly() {
          bands_.MakeReadOnly();
          return this;
        }
        
        public static Builder CreateBuilder() { return new Builder(); }
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(eq_type prototype) {
          return new Builder(prototype);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed partial class Builder : pb::GeneratedBuilderLite<eq_type, Builder> {
          private bool resultIsReadOnly;
          private eq_type result;
          
          protected override Builder ThisBuilder {
            get { return this; }
          }
          
          /// <summary>
          /// Points at DefaultInstance until the first change.
          /// </summary>
          public Builder() {
            result = DefaultInstance;
            resultIsReadOnly = true;
          }
          
          /// <summary>
          /// Shares cloneFrom, including its frozen band list, until PrepareBuilder copies it.
          /// </summary>
          internal Builder(eq_type cloneFrom) {
            result = cloneFrom;
            resultIsReadOnly = true;
          }
          
          /// <summary>
          /// Same copy-on-write step as the compressor builder. The fresh instance gets its own
          /// empty list, and the merge appends the original's bands to it.
          /// </summary>
          private eq_type PrepareBuilder() {
            if (resultIsReadOnly) {
              eq_type original = result;
              result = new eq_type();
              resultIsReadOnly = false;
              MergeFrom(original);
            }
            return result;
          }
          
          public override bool IsInitialized {
            get { return result.IsInitialized; }
          }
          
          protected override eq_type MessageBeingBuilt {
            get { return PrepareBuilder(); }
          }
          
          /// <summary>
          /// Returns to DefaultInstance, dropping is_enabled and all bands.
          /// </summary>
          public override Builder Clear() {
            result = DefaultInstance;
            resultIsReadOnly = true;
            return this;
          }
          
          /// <summary>
          /// A shared result is shared again; a private one is copied by merging, which copies the
          /// band values into a new list.
          /// </summary>
          public override Builder Clone() {
            if (resultIsReadOnly) {
              return new Builder(result);
            } else {
              return new Builder().MergeFrom(result);
            }
          }
          
          public override eq_type DefaultInstanceForType {
            get { return global::FrameWork.Data.TalkShow.Audio.configuration.Types.stream.Types.eq_type.DefaultInstance; }
          }
          
          /// <summary>
          /// Marks result shared and freezes its bands, so the returned message keeps the bands it
          /// had at this call.
          /// </summary>
          public override eq_type BuildPartial() {
            if (resultIsReadOnly) {
              return result;
            }
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }
          
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is eq_type) {
              return MergeFrom((eq_type) other);
            } else {
              base.MergeFrom(other);
              return this;
            }
          }
          
          /// <summary>
          /// Overwrites is_enabled only when other sets it. Bands are appended, not replaced:
          /// builder bands [1, 2] merged with a message holding [3] give [1, 2, 3].
          /// </summary>
          public override Builder MergeFrom(eq_type other) {
            if (other == global::FrameWork.Data.TalkShow.Audio.configuration.Types.stream.Types.eq_type.DefaultInstance) return this;
            PrepareBuilder();
            if (other.HasIsEnabled) {
              IsEnabled = other.IsEnabled;
            }
            if (other.bands_.Count != 0) {
              result.bands_.Add(other.bands_);
            }
            return this;
          }
          
          public override Builder MergeFrom(pb::ICodedInputStream input) {
            return MergeFrom(input, pb::ExtensionRegistry.Empty);
          }
          
          /// <summary>
          /// Same tag loop as the compressor builder, with bands collected into result.bands_.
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
                // 162 is field 20 with wire type 2, a packed block of floats, and 165 is the
                // single-float form. Both cases append to bands_ through ReadFloatArray, which is
                // passed the tag that was read.
                case 162:
                case 165: {
                  input.ReadFloatArray(tag, field_name, result.bands_);
                  break;
                }
              }
            }
            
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
          public Builder ClearIsEnabled() {
            PrepareBuilder();
            result.hasIsEnabled = false;
            result.isEnabled_ = false;
            return this;
          }
          
          /// <summary>
          /// Returns the live list of a private copy, so edits through it change this builder.
          /// Unlike the other getters, it forces PrepareBuilder to copy.
          /// </summary>
          public pbc::IPopsicleList<float> BandsList {
            get { return PrepareBuilder().bands_; }
          }
          public int BandsCount {
            get { return result.BandsCount; }
          }
          public float GetBands(int index) {
            return result.GetBands(index);
          }
          /// <summary>
          /// Replaces one existing element; the index must already be inside the list.
          /// </summary>
          public Builder SetBands(int index, float value) {
            PrepareBuilder();
            result.bands_[index] = value;
            return this;
          }
          /// <summary>
          /// Appends one band at the end.
          /// </summary>
          public Builder AddBands(float value) {
            PrepareBuilder();
            result.bands_.Add(value);
            return this;
          }
          /// <summary>
          /// Appends the values in enumeration order after any existing bands.
          /// </summary>
          public Builder AddRangeBands(scg::IEnumerable<float> values) {
            PrepareBuilder();
            result.bands_.Add(values);
            return this;
          }
          /// <summary>
          /// Empties the list; is_enabled is left as it is.
          /// </summary>
          public Builder ClearBands() {
            PrepareBuilder();
            result.bands_.Clear();
            return this;
          }
          
        }
        /// <summary>
        /// Same static initialisation hook as compressor_type.
        /// </summary>
        static eq_type() {
          object.ReferenceEquals(global::FrameWork.Data.TalkShow.Audio.TalkShowAudio.Descriptor, null);
        }
      }
      
      }
      #endregion
      
      /// <summary>
      /// Field number 10, wire type 2, giving tag 82.
      /// </summary>
      public const int CompressorFieldNumber = 10;
      private bool hasCompressor;
      
      /// <summary>
      /// Null until set. The Compressor getter substitutes DefaultInstance, so callers never get
      /// null from it.
      /// </summary>
      private global::FrameWork.Data.TalkShow.Audio.configuration.Types.stream.Types.compressor_type compressor_;
      public bool HasCompressor {
        get { return hasCompressor; }
      }
      public global::FrameWork.Data.TalkShow.Audio.configuration.Types.stream.Types.compressor_type Compressor {
        // Returns compressor_ when present, otherwise the shared empty compressor_type. Use
        // HasCompressor, not a null check, to learn whether one was set.
        get { return compressor_ ?? global::FrameWork.Data.TalkShow.Audio.configuration.Types.stream.Types.compressor_type.DefaultInstance; }
      }
      
      public const int EqFieldNumber = 20;
      private bool hasEq;
      
      /// <summary>
      /// Null until set; the Eq getter falls back to eq_type.DefaultInstance.
      /// </summary>
      private global::FrameWork.Data.TalkShow.Audio.configuration.Types.stream.Types.eq_type eq_;
      public bool HasEq {
        get { return hasEq; }
      }
      public global::FrameWork.Data.TalkShow.Audio.configuration.Types.stream.Types.eq_type Eq {
        get { return eq_ ?? global::FrameWork.Data.TalkShow.Audio.configuration.Types.stream.Types.eq_type.DefaultInstance; }
      }
      
      public const int LevelFieldNumber = 30;
      private bool hasLevel;
      
      /// <summary>
      /// Reported while hasLevel is false and restored by ClearLevel.
      /// </summary>
      private float level_ = 0F;
      public bool HasLevel {
        get { return hasLevel; }
      }
      public float Level {
        get { return level_; }
      }
      
      public const int HwConnectionTypeFieldNumber = 40;
      private bool hasHwConnectionType;
      
      /// <summary>
      /// Starts at line. HasHwConnectionType stays false until a value is set, so line here may be
      /// only the fallback and not a received value.
      /// </summary>
      private global::FrameWork.Data.TalkShow.Audio.configuration.Types.stream.Types.connection_enum hwConnectionType_ = global::FrameWork.Data.TalkShow.Audio.configuration.Types.stream.Types.connection_enum.line;
      public bool HasHwConnectionType {
        get { return hasHwConnectionType; }
      }
      public global::FrameWork.Data.TalkShow.Audio.configuration.Types.stream.Types.connection_enum HwConnectionType {
        get { return hwConnectionType_; }
      }
      
      /// <summary>
      /// Field 41 sits right after 40; its tag is 41&lt;&lt;3 = 328.
      /// </summary>
      public const int NetConnectionTypeFieldNumber = 41;
      private bool hasNetConnectionType;
      
      /// <summary>
      /// Starts at line, the same fallback as the hardware connection.
      /// </summary>
      private global::FrameWork.Data.TalkShow.Audio.configuration.Types.stream.Types.connection_enum netConnectionType_ = global::FrameWork.Data.TalkShow.Audio.configuration.Types.stream.Types.connection_enum.line;
      public bool HasNetConnectionType {
        get { return hasNetConnectionType; }
      }
      public global::FrameWork.Data.TalkShow.Audio.configuration.Types.stream.Types.connection_enum NetConnectionType {
        get { return netConnectionType_; }
      }
      
      public const int CopyToOutputBackChannelsFieldNumber = 50;
      private bool hasCopyToOutputBackChannels;
      
      /// <summary>
      /// False until set; the has-flag tells an explicit false from an absent field.
      /// </summary>
      private bool copyToOutputBackChannels_;
      public bool HasCopyToOutputBackChannels {
        get { return hasCopyToOutputBackChannels; }
      }
      public bool CopyToOutputBackChannels {
        get { return copyToOutputBackChannels_; }
      }
      
      public const int UseInputBackChannelsFieldNumber = 60;
      private bool hasUseInputBackChannels;
      
      /// <summary>
      /// False until set, with its own has-flag.
      /// </summary>
      private bool useInputBackChannels_;
      public bool HasUseInputBackChannels {
        get { return hasUseInputBackChannels; }
      }
      public bool UseInputBackChannels {
        get { return useInputBackChannels_; }
      }
      
      public const int ViewModelClassFieldNumber = 70;
      private bool hasViewModelClass;
      /// <summary>
      /// Initial value, also restored by ClearViewModelClass.
      /// </summary>
      private string viewModelClass_ = "";
      public bool HasViewModelClass {
        get { return hasViewModelClass; }
      }
      public string ViewModelClass {
        get { return viewModelClass_; }
      }
      
      public override bool IsInitialized {
        get { return true; }
      }
      
      /// <summary>
      /// Sub-messages are written as embedded messages with a length prefix, and enums as their int
      /// value (dante as 4). Fields follow field-number order: 10, 20, 30, 40, 41, 50, 60, 70.
      /// </summary>
      public override void WriteTo(pb::ICodedOutputStream output) {
        int size = SerializedSize;
        string[] field_names = _streamFieldNames;
        if (hasCompressor) {
          output.WriteMessage(10, field_names[0], Compressor);
        }
        if (hasEq) {
          output.WriteMessage(20, field_names[2], Eq);
        }
        if (hasLevel) {
          output.WriteFloat(30, field_names[4], Level);
        }
        if (hasHwConnectionType) {
          output.WriteEnum(40, field_names[3], (int) HwConnectionType, HwConnectionType);
        }
        if (hasNetConnectionType) {
          output.WriteEnum(41, field_names[5], (int) NetConnectionType, NetConnectionType);
        }
        if (hasCopyToOutputBackChannels) {
          output.WriteBool(50, field_names[1], CopyToOutputBackChannels);
        }
        if (hasUseInputBackChannels) {
          output.WriteBool(60, field_names[6], UseInputBackChannels);
        }
        if (hasViewModelClass) {
          output.WriteString(70, field_names[7], ViewModelClass);
        }
      }
      
      /// <summary>
      /// Example: a stream holding only a compressor with is_enabled set costs 4 bytes: tag 82, a
      /// length byte 2, and the 2-byte inner message. Setting hw_connection_type to dante adds 3: a
      /// 2-byte tag 320 and a 1-byte value 4. The total is 7.
      /// </summary>
      public override int SerializedSize {
        get {
          int size = memoizedSerializedSize;
          if (size != -1) return size;
          
          size = 0;
          if (hasCompressor) {
            // ComputeMessageSize adds the tag and the length prefix to the compressor's own
            // SerializedSize, which is cached in that sub-message.
            size += pb::CodedOutputStream.ComputeMessageSize(10, Compressor);
          }
          if (hasEq) {
            size += pb::CodedOutputStream.ComputeMessageSize(20, Eq);
          }
          if (hasLevel) {
            size += pb::CodedOutputStream.ComputeFloatSize(30, Level);
          }
          if (hasHwConnectionType) {
            size += pb::CodedOutputStream.ComputeEnumSize(40, (int) HwConnectionType);
          }
          if (hasNetConnectionType) {
            size += pb::CodedOutputStream.ComputeEnumSize(41, (int) NetConnectionType);
          }
          if (hasCopyToOutputBackChannels) {
            size += pb::CodedOutputStream.ComputeBoolSize(50, CopyToOutputBackChannels);
          }
          if (hasUseInputBackChannels) {
            size += pb::CodedOutputStream.ComputeBoolSize(60, UseInputBackChannels);
          }
          if (hasViewModelClass) {
            size += pb::CodedOutputStream.ComputeStringSize(70, ViewModelClass);
          }
          memoizedSerializedSize = size;
          return size;
        }
      }
      
      public override int GetHashCode() {
        int hash = GetType().GetHashCode();
        // compressor_ is non-null whenever hasCompressor is true, because every path that sets the
        // flag stores a non-null message. The same holds for eq_.
        if (hasCompressor) hash ^= compressor_.GetHashCode();
        if (hasEq) hash ^= eq_.GetHashCode();
        if (hasLevel) hash ^= level_.GetHashCode();
        if (hasHwConnectionType) hash ^= hwConnectionType_.GetHashCode();
        if (hasNetConnectionType) hash ^= netConnectionType_.GetHashCode();
        if (hasCopyToOutputBackChannels) hash ^= copyToOutputBackChannels_.GetHashCode();
        if (hasUseInputBackChannels) hash ^= useInputBackChannels_.GetHashCode();
        if (hasViewModelClass) hash ^= viewModelClass_.GetHashCode();
        return hash;
      }
      
      public override bool Equals(object obj) {
        stream other = obj as stream;
        if (other == null) return false;
        // Sub-messages are compared through their own Equals, so has-flags inside them matter too.
        if (hasCompressor != other.hasCompressor || (hasCompressor && !compressor_.Equals(other.compressor_))) return false;
        if (hasEq != other.hasEq || (hasEq && !eq_.Equals(other.eq_))) return false;
        if (hasLevel != other.hasLevel || (hasLevel && !level_.Equals(other.level_))) return false;
        if (hasHwConnectionType != other.hasHwConnectionType || (hasHwConnectionType && !hwConnectionType_.Equals(other.hwConnectionType_))) return false;
        if (hasNetConnectionType != other.hasNetConnectionType || (hasNetConnectionType && !netConnectionType_.Equals(other.netConnectionType_))) return false;
        if (hasCopyToOutputBackChannels != other.hasCopyToOutputBackChannels || (hasCopyToOutputBackChannels && !copyToOutputBackChannels_.Equals(other.copyToOutputBackChannels_))) return false;
        if (hasUseInputBackChannels != other.hasUseInputBackChannels || (hasUseInputBackChannels && !useInputBackChannels_.Equals(other.useInputBackChannels_))) return false;
        // The string comparison uses string.Equals, which is ordinal and case-sensitive.
        if (hasViewModelClass != other.hasViewModelClass || (hasViewModelClass && !viewModelClass_.Equals(other.viewModelClass_))) return false;
        return true;
      }
      
      /// <summary>
      /// Prints every field with its has-flag, nesting the compressor and eq text forms.
      /// </summary>
      public override void PrintTo(global::System.IO.TextWriter writer) {
        PrintField("compressor", hasCompressor, compressor_, writer);
        PrintField("eq", hasEq, eq_, writer);
        PrintField("level", hasLevel, level_, writer);
        PrintField("hw_connection_type", hasHwConnectionType, hwConnectionType_, writer);
        PrintField("net_connection_type", hasNetConnectionType, netConnectionType_, writer);
        PrintField("copy_to_output_back_channels", hasCopyToOutputBackChannels, copyToOutputBackChannels_, writer);
        PrintField("use_input_back_channels", hasUseInputBackChannels, useInputBackChannels_, writer);
        PrintField("view_model_class", hasViewModelClass, viewModelClass_, writer);
      }

      /// <summary>
      /// Each stream ParseFrom overload builds through Builder and BuildParsed, exactly like the
      /// outer message.
      /// </summary>
      public static stream ParseFrom(pb::ByteString data) {
        return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
      }
      public static stream ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
        return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
      }
      public static stream ParseFrom(byte[] data) {
        return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
      }
      public static stream ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
        return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
      }
      public static stream ParseFrom(global::System.IO.Stream input) {
        return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
      }
      public static stream ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
        return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
      }
      /// <summary>
      /// Reads a length prefix first, so a single stream can be read out of a longer Stream.
      /// </summary>
      public static stream ParseDelimitedFrom(global::System.IO.Stream input) {
        return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
      }
      public static stream ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
        return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
      }
      public static stream ParseFrom(pb::ICodedInputStream input) {
        return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
      }
      public static stream ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
      }
      /// <summary>
      /// A stream holds no lists, so there is nothing to freeze; its sub-messages are already built
      /// instances.
      /// </summary>
      private stream MakeReadOnly() {
        return this;
      }
      
      /// <summary>
      /// Builders start from DefaultInstance or, through ToBuilder, from an existing stream that is
      /// shared until changed.
      /// </summary>
      public static Builder CreateBuilder() { return new Builder(); }
      public override Builder ToBuilder() { return CreateBuilder(this); }
      public override Builder CreateBuilderForType() { return new Builder(); }
      public static Builder CreateBuilder(stream prototype) {
        return new Builder(prototype);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed partial class Builder : pb::GeneratedBuilderLite<stream, Builder> {
        /// <summary>
        /// True while result is shared and must be copied before any write.
        /// </summary>
        private bool resultIsReadOnly;
        private stream result;
        
        protected override Builder ThisBuilder {
          get { return this; }
        }
        
        public Builder() {
          result = DefaultInstance;
          resultIsReadOnly = true;
        }
        
        internal Builder(stream cloneFrom) {
          result = cloneFrom;
          resultIsReadOnly = true;
        }
        
        /// <summary>
        /// Copy-on-write as in the other builders. The merge that copies the original goes through
        /// MergeCompressor and MergeEq, which store the original's sub-messages rather than copying
        /// them, since those are immutable.
        /// </summary>
        private stream PrepareBuilder() {
          if (resultIsReadOnly) {
            stream original = result;
            result = new stream();
            resultIsReadOnly = false;
            MergeFrom(original);
          }
          return result;
        }
        
        public override bool IsInitialized {
          get { return result.IsInitialized; }
        }
        
        protected override stream MessageBeingBuilt {
          get { return PrepareBuilder(); }
        }
        
        /// <summary>
        /// Returns to DefaultInstance, dropping every field.
        /// </summary>
        public override Builder Clear() {
          result = DefaultInstance;
          resultIsReadOnly = true;
          return this;
        }
        
        /// <summary>
        /// A shared result is shared again; a private one is copied into a new builder by merging.
        /// </summary>
        public override Builder Clone() {
          if (resultIsReadOnly) {
            return new Builder(result);
          } else {
            return new Builder().MergeFrom(result);
          }
        }
        
        public override stream DefaultInstanceForType {
          get { return global::FrameWork.Data.TalkShow.Audio.configuration.Types.stream.DefaultInstance; }
        }
        
        /// <summary>
        /// Marks result shared, so later edits through this builder copy first and leave the
        /// returned stream unchanged.
        /// </summary>
        public override stream BuildPartial() {
          if (resultIsReadOnly) {
            return result;
          }
          resultIsReadOnly = true;
          return result.MakeReadOnly();
        }
        
        public override Builder MergeFrom(pb::IMessageLite other) {
          if (other is stream) {
            return MergeFrom((stream) other);
          } else {
            base.MergeFrom(other);
            return this;
          }
        }
        
        /// <summary>
        /// Sub-messages are merged field by field through MergeCompressor and MergeEq instead of
        /// being replaced. Level, the two enums, the two flags and the view-model class are
        /// overwritten when set in other.
        /// </summary>
        public override Builder MergeFrom(stream other) {
          if (other == global::FrameWork.Data.TalkShow.Audio.configuration.Types.stream.DefaultInstance) return this;
          PrepareBuilder();
          if (other.HasCompressor) {
            MergeCompressor(other.Compressor);
          }
          if (other.HasEq) {
            MergeEq(other.Eq);
          }
          if (other.HasLevel) {
            Level = other.Level;
          }
          if (other.HasHwConnectionType) {
            HwConnectionType = other.HwConnectionType;
          }
          if (other.HasNetConnectionType) {
            NetConnectionType = other.NetConnectionType;
          }
          if (other.HasCopyToOutputBackChannels) {
            CopyToOutputBackChannels = other.CopyToOutputBackChannels;
          }
          if (other.HasUseInputBackChannels) {
            UseInputBackChannels = other.UseInputBackChannels;
          }
          if (other.HasViewModelClass) {
            ViewModelClass = other.ViewModelClass;
          }
          return this;
        }
        
        public override Builder MergeFrom(pb::ICodedInputStream input) {
          return MergeFrom(input, pb::ExtensionRegistry.Empty);
        }
        
        /// <summary>
        /// Same tag loop as the nested builders, with embedded messages read through sub-builders.
        /// </summary>
        public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          PrepareBuilder();
          uint tag;
          string field_name;
          while (input.ReadTag(out tag, out field_name)) {
            // Maps a field name to its tag through the sorted _streamFieldNames, e.g. "eq" at
            // index 2 becomes 162.
            if(tag == 0 && field_name != null) {
              int field_ordinal = global::System.Array.BinarySearch(_streamFieldNames, field_name, global::System.StringComparer.Ordinal);
              if(field_ordinal >= 0)
                tag = _streamFieldTags[field_ordinal];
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
              // Seeds a sub-builder with the current compressor when one is already set. A
              // compressor appearing twice on the wire is therefore merged into the first rather
              // than replacing it. The result is stored through the Compressor setter, which also
              // sets hasCompressor.
              case 82: {
                global::FrameWork.Data.TalkShow.Audio.configuration.Types.stream.Types.compressor_type.Builder subBuilder = global::FrameWork.Data.TalkShow.Audio.configuration.Types.stream.Types.compressor_type.CreateBuilder();
                if (result.hasCompressor) {
                  subBuilder.MergeFrom(Compressor);
                }
                input.ReadMessage(subBuilder, extensionRegistry);
                Compressor = subBuilder.BuildPartial();
                break;
              }
              // Same merging for eq. A second eq on the wire appends its bands to those already
              // read.
              case 162: {
                global::FrameWork.Data.TalkShow.Audio.configuration.Types.stream.Types.eq_type.Builder subBuilder = global::FrameWork.Data.TalkShow.Audio.configuration.Types.stream.Types.eq_type.CreateBuilder();
                if (result.hasEq) {
                  subBuilder.MergeFrom(Eq);
                }
                input.ReadMessage(subBuilder, extensionRegistry);
                Eq = subBuilder.BuildPartial();
                break;
              }
              // Tag 245 is field 30 as a float. It has the same number as ratio in
              // compressor_type, but each switch belongs to its own message, so the two do not
              // collide.
              case 245: {
                result.hasLevel = input.ReadFloat(ref result.level_);
                break;
              }
              case 320: {
                object unknown;
                // The has-flag is set only when ReadEnum returns true. On false, the value in
                // unknown is dropped and the field and has-flag keep their earlier state.
                if(input.ReadEnum(ref result.hwConnectionType_, out unknown)) {
                  result.hasHwConnectionType = true;
                }
                break;
              }
              case 328: {
                object unknown;
                // Same handling for field 41: only values ReadEnum accepts set the flag.
                if(input.ReadEnum(ref result.netConnectionType_, out unknown)) {
                  result.hasNetConnectionType = true;
                }
                break;
              }
              case 400: {
                // Field 50 as a varint bool.
                result.hasCopyToOutputBackChannels = input.ReadBool(ref result.copyToOutputBackChannels_);
                break;
              }
              case 480: {
                result.hasUseInputBackChannels = input.ReadBool(ref result.useInputBackChannels_);
                break;
              }
              case 562: {
                // Field 70 as a length-delimited string.
                result.hasViewModelClass = input.ReadString(ref result.viewModelClass_);
                break;
              }
            }
          }
          
          return this;
        }
        
        
        /// <summary>
        /// Reads result directly, so checking never forces a copy.
        /// </summary>
        public bool HasCompressor {
          get { return result.hasCompressor; }
        }
        /// <summary>
        /// The getter never returns null; the setter rejects null through SetCompressor.
        /// </summary>
        public global::FrameWork.Data.TalkShow.Audio.configuration.Types.stream.Types.compressor_type Compressor {
          get { return result.Compressor; }
          set { SetCompressor(value); }
        }
        /// <summary>
        /// Rejects null through ThrowHelper before PrepareBuilder runs, so a failed call leaves the
        /// builder untouched. The message is stored as given, replacing any earlier compressor.
        /// </summary>
        public Builder SetCompressor(global::FrameWork.Data.TalkShow.Audio.configuration.Types.stream.Types.compressor_type value) {
          pb::ThrowHelper.ThrowIfNull(value, "value");
          PrepareBuilder();
          result.hasCompressor = true;
          result.compressor_ = value;
          return this;
        }
        /// <summary>
        /// Stores the message produced by builderForValue.Build(). Later changes to that builder do
        /// not reach the stored value, because BuildPartial marks the handed-out message shared.
        /// </summary>
        public Builder SetCompressor(global::FrameWork.Data.TalkShow.Audio.configuration.Types.stream.Types.compressor_type.Builder builderForValue) {
          pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
          PrepareBuilder();
          result.hasCompressor = true;
          result.compressor_ = builderForValue.Build();
          return this;
        }
        /// <summary>
        /// If a non-default compressor is already set, value's set fields are merged over a copy of
        /// it: an existing ratio of 2 plus a value with attack 5 yields ratio 2 and attack 5.
        /// Otherwise value is stored as is. In both cases hasCompressor ends up true.
        /// </summary>
        public Builder MergeCompressor(global::FrameWork.Data.TalkShow.Audio.configuration.Types.stream.Types.compressor_type value) {
          pb::ThrowHelper.ThrowIfNull(value, "value");
          PrepareBuilder();
          if (result.hasCompressor &&
              result.compressor_ != global::FrameWork.Data.TalkShow.Audio.configuration.Types.stream.Types.compressor_type.DefaultInstance) {
            result.compressor_ = global::FrameWork.Data.TalkShow.Audio.configuration.Types.stream.Types.compressor_type.CreateBuilder(result.compressor_).MergeFrom(value).BuildPartial();
          } else {
            result.compressor_ = value;
          }
          result.hasCompressor = true;
          return this;
        }
        /// <summary>
        /// Sets compressor_ to null; the getter then falls back to compressor_type.DefaultInstance.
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
        public global::FrameWork.Data.TalkShow.Audio.configuration.Types.stream.Types.eq_type Eq {
          get { return result.Eq; }
          set { SetEq(value); }
        }
        /// <summary>
        /// Rejects null, then replaces any earlier eq, bands included.
        /// </summary>
        public Builder SetEq(global::FrameWork.Data.TalkShow.Audio.configuration.Types.stream.Types.eq_type value) {
          pb::ThrowHelper.ThrowIfNull(value, "value");
          PrepareBuilder();
          result.hasEq = true;
          result.eq_ = value;
          return this;
        }
        /// <summary>
        /// Stores the finished message from builderForValue; later changes to that builder do not
        /// reach it.
        /// </summary>
        public Builder SetEq(global::FrameWork.Data.TalkShow.Audio.configuration.Types.stream.Types.eq_type.Builder builderForValue) {
          pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
          PrepareBuilder();
          result.hasEq = true;
          result.eq_ = builderForValue.Build();
          return this;
        }
        /// <summary>
        /// Merges over an existing non-default eq, which appends value's bands to the current ones.
        /// Otherwise value is stored as is.
        /// </summary>
        public Builder MergeEq(global::FrameWork.Data.TalkShow.Audio.configuration.Types.stream.Types.eq_type value) {
          pb::ThrowHelper.ThrowIfNull(value, "value");
          PrepareBuilder();
          if (result.hasEq &&
              result.eq_ != global::FrameWork.Data.TalkShow.Audio.configuration.Types.stream.Types.eq_type.DefaultInstance) {
            result.eq_ = global::FrameWork.Data.TalkShow.Audio.configuration.Types.stream.Types.eq_type.CreateBuilder(result.eq_).MergeFrom(value).BuildPartial();
          } else {
            result.eq_ = value;
          }
          result.hasEq = true;
          return this;
        }
        /// <summary>
        /// Sets eq_ to null; the Eq getter then falls back to eq_type.DefaultInstance.
        /// </summary>
        public Builder ClearEq() {
          PrepareBuilder();
          result.hasEq = false;
          result.eq_ = null;
          return this;
        }
        
        public bool HasLevel {
          get { return result.hasLevel; }
        }
        public float Level {
          get { return result.Level; }
          set { SetLevel(value); }
        }
        /// <summary>
        /// Any float is accepted; the has-flag makes the field appear in WriteTo.
        /// </summary>
        public Builder SetLevel(float value) {
          PrepareBuilder();
          result.hasLevel = true;
          result.level_ = value;
          return this;
        }
        /// <summary>
        /// Restores level 0 and marks it absent.
        /// </summary>
        public Builder ClearLevel() {
          PrepareBuilder();
          result.hasLevel = false;
          result.level_ = 0F;
          return this;
        }
        
        public bool HasHwConnectionType {
          get { return result.hasHwConnectionType; }
        }
        public global::FrameWork.Data.TalkShow.Audio.configuration.Types.stream.Types.connection_enum HwConnectionType {
          get { return result.HwConnectionType; }
          set { SetHwConnectionType(value); }
        }
        /// <summary>
        /// Any connection_enum value is stored as given, including one outside the declared members
        /// if a cast produced it.
        /// </summary>
        public Builder SetHwConnectionType(global::FrameWork.Data.TalkShow.Audio.configuration.Types.stream.Types.connection_enum value) {
          PrepareBuilder();
          result.hasHwConnectionType = true;
          result.hwConnectionType_ = value;
          return this;
        }
        /// <summary>
        /// Restores line and clears the flag, so the field is no longer written.
        /// </summary>
        public Builder ClearHwConnectionType() {
          PrepareBuilder();
          result.hasHwConnectionType = false;
          result.hwConnectionType_ = global::FrameWork.Data.TalkShow.Audio.configuration.Types.stream.Types.connection_enum.line;
          return this;
        }
        
        public bool HasNetConnectionType {
          get { return result.hasNetConnectionType; }
        }
        public global::FrameWork.Data.TalkShow.Audio.configuration.Types.stream.Types.connection_enum NetConnectionType {
          get { return result.NetConnectionType; }
          set { SetNetConnectionType(value); }
        }
        public Builder SetNetConnectionType(global::FrameWork.Data.TalkShow.Audio.configuration.Types.stream.Types.connection_enum value) {
          PrepareBuilder();
          result.hasNetConnectionType = true;
          result.netConnectionType_ = value;
          return this;
        }
        /// <summary>
        /// Restores line for the network connection and clears its flag.
        /// </summary>
        public Builder ClearNetConnectionType() {
          PrepareBuilder();
          result.hasNetConnectionType = false;
          result.netConnectionType_ = global::FrameWork.Data.TalkShow.Audio.configuration.Types.stream.Types.connection_enum.line;
          return this;
        }
        
        public bool HasCopyToOutputBackChannels {
          get { return result.hasCopyToOutputBackChannels; }
        }
        public bool CopyToOutputBackChannels {
          get { return result.CopyToOutputBackChannels; }
          set { SetCopyToOutputBackChannels(value); }
        }
        /// <summary>
        /// Sets the flag and value; false is written too once set.
        /// </summary>
        public Builder SetCopyToOutputBackChannels(bool value) {
          PrepareBuilder();
          result.hasCopyToOutputBackChannels = true;
          result.copyToOutputBackChannels_ = value;
          return this;
        }
        /// <summary>
        /// Marks the field absent and restores false.
        /// </summary>
        public Builder ClearCopyToOutputBackChannels() {
          PrepareBuilder();
          result.hasCopyToOutputBackChannels = false;
          result.copyToOutputBackChannels_ = false;
          return this;
        }
        
        public bool HasUseInputBackChannels {
          get { return result.hasUseInputBackChannels; }
        }
        public bool UseInputBackChannels {
          get { return result.UseInputBackChannels; }
          set { SetUseInputBackChannels(value); }
        }
        public Builder SetUseInputBackChannels(bool value) {
          PrepareBuilder();
          result.hasUseInputBackChannels = true;
          result.useInputBackChannels_ = value;
          return this;
        }
        /// <summary>
        /// Marks the field absent and restores false.
        /// </summary>
        public Builder ClearUseInputBackChannels() {
          PrepareBuilder();
          result.hasUseInputBackChannels = false;
          result.useInputBackChannels_ = false;
          return this;
        }
        
        public bool HasViewModelClass {
          get { return result.hasViewModelClass; }
        }
        public string ViewModelClass {
          get { return result.ViewModelClass; }
          set { SetViewModelClass(value); }
        }
        /// <summary>
        /// Rejects null before PrepareBuilder, so the stored string is never null.
        /// </summary>
        public Builder SetViewModelClass(string value) {
          pb::ThrowHelper.ThrowIfNull(value, "value");
          PrepareBuilder();
          result.hasViewModelClass = true;
          result.viewModelClass_ = value;
          return this;
        }
        /// <summary>
        /// Marks the field absent and restores the initial value.
        /// </summary>
        public Builder ClearViewModelClass() {
          PrepareBuilder();
          result.hasViewModelClass = false;
          result.viewModelClass_ = "";
          return this;
        }
        
      }
      /// <summary>
      /// Same static initialisation hook as the nested types.
      /// </summary>
      static stream() {
        object.ReferenceEquals(global::FrameWork.Data.TalkShow.Audio.TalkShowAudio.Descriptor, null);
      }
    }
    
    }
    #endregion
    
    public const int InputsFieldNumber = 10;
    /// <summary>
    /// Ordered list of streams. MakeReadOnly freezes it when a configuration is built.
    /// </summary>
    private pbc::PopsicleList<configuration.Types.stream> inputs_ = new pbc::PopsicleList<configuration.Types.stream>();
    /// <summary>
    /// Returns the internal list itself rather than a read-only wrapper; MakeReadOnly freezes it
    /// once the message is built.
    /// </summary>
    public scg::IList<configuration.Types.stream> InputsList {
      get { return inputs_; }
    }
    public int InputsCount {
      get { return inputs_.Count; }
    }
    /// <summary>
    /// The index must lie in 0..InputsCount-1.
    /// </summary>
    public configuration.Types.stream GetInputs(int index) {
      return inputs_[index];
    }
    
    public override bool IsInitialized {
      get { return true; }
    }
    
    /// <summary>
    /// Writes each stream as its own length-prefixed entry with tag 82, in list order. An empty
    /// list writes nothing.
    /// </summary>
    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _configurationFieldNames;
      if (inputs_.Count > 0) {
        output.WriteMessageArray(10, field_names[0], inputs_);
      }
    }
    
    /// <summary>
    /// Adds, per element, one tag byte, a length varint and the stream's own size. Example: streams
    /// of 4 and 7 bytes give (1+1+4)+(1+1+7) = 15.
    /// </summary>
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        foreach (configuration.Types.stream element in InputsList) {
          size += pb::CodedOutputStream.ComputeMessageSize(10, element);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }
    
    /// <summary>
    /// XOR ignores order and cancels equal streams, so two identical streams hash like none; Equals
    /// still compares lengths.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      foreach(configuration.Types.stream i in inputs_)
        hash ^= i.GetHashCode();
      return hash;
    }
    
    /// <summary>
    /// Requires the same count and equal streams at each index; order matters.
    /// </summary>
    public override bool Equals(object obj) {
      configuration other = obj as configuration;
      if (other == null) return false;
      if(inputs_.Count != other.inputs_.Count) return false;
      for(int ix=0; ix < inputs_.Count; ix++)
        if(!inputs_[ix].Equals(other.inputs_[ix])) return false;
      return true;
    }
    
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("inputs", inputs_, writer);
    }

    public static configuration ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static configuration ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static configuration ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static configuration ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static configuration ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static configuration ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static configuration ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static configuration ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    public static configuration ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static configuration ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// Freezes inputs_. The stream elements are already built messages and need no further step.
    /// </summary>
    private configuration MakeReadOnly() {
      inputs_.MakeReadOnly();
      return this;
    }
    
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(configuration prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilderLite<configuration, Builder> {
      private bool resultIsReadOnly;
      private configuration result;
      
      protected override Builder ThisBuilder {
        get { return this; }
      }
      
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      
      internal Builder(configuration cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }
      
      /// <summary>
      /// On the first change, copies the shared configuration into a fresh one whose list receives
      /// the original's streams by append.
      /// </summary>
      private configuration PrepareBuilder() {
        if (resultIsReadOnly) {
          configuration original = result;
          result = new configuration();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }
      
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      
      protected override configuration MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }
      
      /// <summary>
      /// Returns to DefaultInstance, dropping all inputs.
      /// </summary>
      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }
      
      /// <summary>
      /// A shared result is shared again; a private one is copied into a new builder by merging its
      /// inputs.
      /// </summary>
      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }
      
      public override configuration DefaultInstanceForType {
        get { return global::FrameWork.Data.TalkShow.Audio.configuration.DefaultInstance; }
      }
      
      /// <summary>
      /// Marks result shared and freezes its input list, so later edits through this builder copy
      /// first.
      /// </summary>
      public override configuration BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is configuration) {
          return MergeFrom((configuration) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      /// <summary>
      /// Appends other's streams after the current ones instead of merging streams pairwise: a
      /// builder with streams [A] merged with [B, C] ends with [A, B, C].
      /// </summary>
      public override Builder MergeFrom(configuration other) {
        if (other == global::FrameWork.Data.TalkShow.Audio.configuration.DefaultInstance) return this;
        PrepareBuilder();
        if (other.inputs_.Count != 0) {
          result.inputs_.Add(other.inputs_);
        }
        return this;
      }
      
      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      /// <summary>
      /// Same tag loop as the nested builders, with inputs collected by ReadMessageArray.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_configurationFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _configurationFieldTags[field_ordinal];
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
            // Reads one embedded stream for each occurrence of tag 82 and appends it, using
            // stream.DefaultInstance as the template for each element.
            case 82: {
              input.ReadMessageArray(tag, field_name, result.inputs_, global::FrameWork.Data.TalkShow.Audio.configuration.Types.stream.DefaultInstance, extensionRegistry);
              break;
            }
          }
        }
        
        return this;
      }
      
      
      /// <summary>
      /// Returns the live list of a private copy, so edits through it change this builder. Once
      /// BuildPartial freezes the list, an earlier reference to it points at the frozen list.
      /// </summary>
      public pbc::IPopsicleList<configuration.Types.stream> InputsList {
        get { return PrepareBuilder().inputs_; }
      }
      public int InputsCount {
        get { return result.InputsCount; }
      }
      public global::FrameWork.Data.TalkShow.Audio.configuration.Types.stream GetInputs(int index) {
        return result.GetInputs(index);
      }
      /// <summary>
      /// Rejects null, then replaces the stream at an index that must already exist.
      /// </summary>
      public Builder SetInputs(int index, global::FrameWork.Data.TalkShow.Audio.configuration.Types.stream value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.inputs_[index] = value;
        return this;
      }
      /// <summary>
      /// Builds builderForValue and stores the result at an existing index.
      /// </summary>
      public Builder SetInputs(int index, global::FrameWork.Data.TalkShow.Audio.configuration.Types.stream.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.inputs_[index] = builderForValue.Build();
        return this;
      }
      /// <summary>
      /// Rejects null and appends the stream at the end.
      /// </summary>
      public Builder AddInputs(global::FrameWork.Data.TalkShow.Audio.configuration.Types.stream value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.inputs_.Add(value);
        return this;
      }
      /// <summary>
      /// Appends the message built from builderForValue.
      /// </summary>
      public Builder AddInputs(global::FrameWork.Data.TalkShow.Audio.configuration.Types.stream.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.inputs_.Add(builderForValue.Build());
        return this;
      }
      /// <summary>
      /// Appends the streams in enumeration order after the existing ones.
      /// </summary>
      public Builder AddRangeInputs(scg::IEnumerable<configuration.Types.stream> values) {
        PrepareBuilder();
        result.inputs_.Add(values);
        return this;
      }
      /// <summary>
      /// Empties the input list of the private copy.
      /// </summary>
      public Builder ClearInputs() {
        PrepareBuilder();
        result.inputs_.Clear();
        return this;
      }
      
    }
    /// <summary>
    /// Same static initialisation hook as the nested types, run before the configuration type is
    /// first used.
    /// </summary>
    static configuration() {
      object.ReferenceEquals(global::FrameWork.Data.TalkShow.Audio.TalkShowAudio.Descriptor, null);
    }
  }
  
  #endregion
  
}
#endregion Designer generated code
