#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace FrameWork.Data.Switcher {
  #region Messages
  /// <summary>
  /// Top-level message whose only field is the repeated physical list, field number 100; an empty
  /// list is its whole default state, and it has no scalar fields or has-flags of its own.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class playback_settings : pb::GeneratedMessageLite<playback_settings, playback_settings.Builder> {
    /// <summary>
    /// Shared frozen default that DefaultInstance returns. New Builders start from it, and
    /// MergeFrom skips it by comparing references, so it must never be mutated.
    /// </summary>
    private static readonly playback_settings defaultInstance = new playback_settings().MakeReadOnly();
    /// <summary>
    /// Field names and wire tags are parallel arrays. MergeFrom binary-searches a field name with
    /// ordinal comparison and takes the tag at the same index, so the names must stay sorted
    /// ordinally if fields are added.
    /// </summary>
    private static readonly string[] _playbackSettingsFieldNames = new string[] { "physical" };
    /// <summary>
    /// 802 is field number 100 shifted left three bits plus wire type 2 (length-delimited), because
    /// each list element is an embedded message: 100 * 8 + 2 = 802.
    /// </summary>
    private static readonly uint[] _playbackSettingsFieldTags = new uint[] { 802 };
    
    #region Construction
    /// <summary>
    /// The comparison result is thrown away. Reading the static Descriptor property only makes sure
    /// SwitcherPlaybackSettings has run its static initialization before this type is used.
    /// </summary>
    static playback_settings() {
      object.ReferenceEquals(global::FrameWork.Data.Switcher.SwitcherPlaybackSettings.Descriptor, null);
    }
    /// <summary>
    /// Private, so instances come only from the static default, from builders and from parsing.
    /// </summary>
    private playback_settings() { }
    #endregion
    
    public static playback_settings DefaultInstance {
      get { return defaultInstance; }
    }
    
    public override playback_settings DefaultInstanceForType {
      get { return DefaultInstance; }
    }
    
    protected override playback_settings ThisMessage {
      get { return this; }
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static class Types {
      /// <summary>
      /// Nested message for one input's playback state. It has eight optional fields and no
      /// required ones, so IsInitialized is constantly true, and it has no collections, so making
      /// it read-only only changes state held in its builder.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed class physical_input_type : pb::GeneratedMessageLite<physical_input_type, physical_input_type.Builder> {
        /// <summary>
        /// Frozen default for this nested type. It is used as the builder starting point, as the
        /// prototype for parsing list elements, and as the reference that MergeFrom skips.
        /// </summary>
        private static readonly physical_input_type defaultInstance = new physical_input_type().MakeReadOnly();
        /// <summary>
        /// Names are sorted ordinally for the binary search in MergeFrom, which is why WriteTo uses
        /// index 2 for in_point and index 0 for effect_name, and not the field-number order.
        /// </summary>
        private static readonly string[] _physicalInputTypeFieldNames = new string[] { "effect_name", "effect_status", "in_point", "out_point", "playback_type", "position", "speed", "time_stamp" };
        /// <summary>
        /// Each tag is field number * 8 + wire type. Floats use wire type 5 (32-bit), so in_point
        /// gives 100 * 8 + 5 = 805. Enums and the ulong use varints (type 0), so playback_type
        /// gives 110 * 8 = 880. The string uses type 2, so effect_name gives 130 * 8 + 2 = 1042.
        /// </summary>
        private static readonly uint[] _physicalInputTypeFieldTags = new uint[] { 1042, 1048, 805, 813, 880, 965, 973, 976 };
        
        #region Construction
        /// <summary>
        /// As in the outer type, this only makes sure SwitcherPlaybackSettings has run its static
        /// initialization before this type is first used.
        /// </summary>
        static physical_input_type() {
          object.ReferenceEquals(global::FrameWork.Data.Switcher.SwitcherPlaybackSettings.Descriptor, null);
        }
        private physical_input_type() { }
        #endregion
        
        public static physical_input_type DefaultInstance {
          get { return defaultInstance; }
        }
        
        public override physical_input_type DefaultInstanceForType {
          get { return DefaultInstance; }
        }
        
        protected override physical_input_type ThisMessage {
          get { return this; }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static class Types {
          /// <summary>
          /// effect_status_ready and success share the value 2, so code holding the enum value
          /// cannot tell which name was used. Reading or writing the field stores only the number.
          /// </summary>
          public enum effect_status_enum {
            effect_status_none = 0,
            effect_status_loading = 1,
            effect_status_ready = 2,
            effect_status_error = 3,
            // The playback settings' default: an effect that loaded successfully is ready.
            success = effect_status_ready,
          }
          
          /// <summary>
          /// playback_none is -1 and is the field's default, not 0. Written explicitly, a negative
          /// enum is sign-extended to a ten-byte varint, so with its two-byte tag it costs 12
          /// bytes, against 3 bytes for playback_single.
          /// </summary>
          public enum playback_enum {
            playback_none = -1,
            playback_single = 0,
            playback_loop = 1,
            playback_ping_pong = 2,
          }
          
        }
        
        /// <summary>
        /// InPoint reads 0 when unset; only HasInPoint shows whether 0 was actually set.
        /// </summary>
        public const int InPointFieldNumber = 100;
        private bool hasInPoint;
        private float inPoint_;
        public bool HasInPoint {
          get { return hasInPoint; }
        }
        public float InPoint {
          get { return inPoint_; }
        }
        
        public const int OutPointFieldNumber = 101;
        private bool hasOutPoint;
        /// <summary>
        /// The out point defaults to 1, not 0. An input with no out_point on the wire therefore
        /// reads as ending at 1, and ClearOutPoint puts the value back to 1 as well.
        /// </summary>
        private float outPoint_ = 1F;
        public bool HasOutPoint {
          get { return hasOutPoint; }
        }
        public float OutPoint {
          get { return outPoint_; }
        }
        
        public const int PlaybackTypeFieldNumber = 110;
        private bool hasPlaybackType;
        /// <summary>
        /// Defaults to playback_none (-1), so an unset playback type reads as "none" rather than as
        /// the zero member playback_single.
        /// </summary>
        private global::FrameWork.Data.Switcher.playback_settings.Types.physical_input_type.Types.playback_enum playbackType_ = global::FrameWork.Data.Switcher.playback_settings.Types.physical_input_type.Types.playback_enum.playback_none;
        public bool HasPlaybackType {
          get { return hasPlaybackType; }
        }
        public global::FrameWork.Data.Switcher.playback_settings.Types.physical_input_type.Types.playback_enum PlaybackType {
          get { return playbackType_; }
        }
        
        public const int PositionFieldNumber = 120;
        private bool hasPosition;
        private float position_;
        public bool HasPosition {
          get { return hasPosition; }
        }
        public float Position {
          get { return position_; }
        }
        
        public const int SpeedFieldNumber = 121;
        private bool hasSpeed;
        private float speed_;
        public bool HasSpeed {
          get { return hasSpeed; }
        }
        public float Speed {
          get { return speed_; }
        }
        
        public const int TimeStampFieldNumber = 122;
        private bool hasTimeStamp;
        /// <summary>
        /// An unsigned 64-bit value written as a varint, so it takes between 1 and 10 bytes after
        /// its two-byte tag. For example, the value 300 takes two bytes.
        /// </summary>
        private ulong timeStamp_;
        public bool HasTimeStamp {
          get { return hasTimeStamp; }
        }
        /// <summary>
        /// ulong is not a CLS-compliant type, so the getter is marked non-compliant.
        /// </summary>
        [global::System.CLSCompliant(false)]
        public ulong TimeStamp {
          get { return timeStamp_; }
        }
        
        public const int EffectNameFieldNumber = 130;
        private bool hasEffectName;
        /// <summary>
        /// Starts as an empty string, so EffectName never reads as null, even when HasEffectName is
        /// false.
        /// </summary>
        private string effectName_ = "";
        public bool HasEffectName {
          get { return hasEffectName; }
        }
        public string EffectName {
          get { return effectName_; }
        }
        
        public const int EffectStatusFieldNumber = 131;
        private bool hasEffectStatus;
        /// <summary>
        /// Not initialized explicitly, so it holds 0, which is effect_status_none.
        /// </summary>
        private global::FrameWork.Data.Switcher.playback_settings.Types.physical_input_type.Types.effect_status_enum effectStatus_;
        public bool HasEffectStatus {
          get { return hasEffectStatus; }
        }
        public global::FrameWork.Data.Switcher.playback_settings.Types.physical_input_type.Types.effect_status_enum EffectStatus {
          get { return effectStatus_; }
        }
        
        /// <summary>
        /// There are no required fields to check, so any combination of set and unset fields counts
        /// as complete.
        /// </summary>
        public override bool IsInitialized {
          get {
            return true;
          }
        }
        
        /// <summary>
        /// Writes only the fields whose has-flag is set, in ascending field-number order. Field
        /// names are picked by their sorted index so that writers that emit names get the proto
        /// name.
        /// </summary>
        public override void WriteTo(pb::ICodedOutputStream output) {
          // Reading SerializedSize fills the memoized size before any bytes are written; the local
          // value itself is not used again.
          int size = SerializedSize;
          string[] field_names = _physicalInputTypeFieldNames;
          if (hasInPoint) {
            output.WriteFloat(100, field_names[2], InPoint);
          }
          if (hasOutPoint) {
            output.WriteFloat(101, field_names[3], OutPoint);
          }
          if (hasPlaybackType) {
            // The enum goes out as its integer value. The enum object is passed as well, next to
            // that number.
            output.WriteEnum(110, field_names[4], (int) PlaybackType, PlaybackType);
          }
          if (hasPosition) {
            output.WriteFloat(120, field_names[5], Position);
          }
          if (hasSpeed) {
            output.WriteFloat(121, field_names[6], Speed);
          }
          if (hasTimeStamp) {
            output.WriteUInt64(122, field_names[7], TimeStamp);
          }
          if (hasEffectName) {
            output.WriteString(130, field_names[0], EffectName);
          }
          if (hasEffectStatus) {
            output.WriteEnum(131, field_names[1], (int) EffectStatus, EffectStatus);
          }
        }
        
        /// <summary>
        /// -1 means "not computed yet". After the first computation the cached size is returned
        /// unchanged, so it relies on fields not changing once the size has been read.
        /// </summary>
        private int memoizedSerializedSize = -1;
        /// <summary>
        /// Sums tag plus payload for each set field. For example, with only in_point set: tag 805
        /// needs a two-byte varint, and the float adds 4 bytes, giving 6. Adding speed gives
        /// another 2 + 4, so 12.
        /// </summary>
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;
            
            size = 0;
            if (hasInPoint) {
              size += pb::CodedOutputStream.ComputeFloatSize(100, InPoint);
            }
            if (hasOutPoint) {
              size += pb::CodedOutputStream.ComputeFloatSize(101, OutPoint);
            }
            if (hasPlaybackType) {
              // The enum is sized as a signed int32 varint. playback_loop (1) costs 2 + 1 = 3
              // bytes, and playback_none (-1) costs 2 + 10 = 12 bytes.
              size += pb::CodedOutputStream.ComputeEnumSize(110, (int) PlaybackType);
            }
            if (hasPosition) {
              size += pb::CodedOutputStream.ComputeFloatSize(120, Position);
            }
            if (hasSpeed) {
              size += pb::CodedOutputStream.ComputeFloatSize(121, Speed);
            }
            if (hasTimeStamp) {
              size += pb::CodedOutputStream.ComputeUInt64Size(122, TimeStamp);
            }
            if (hasEffectName) {
              // Tag, then a varint length, then the UTF-8 bytes. For "abc" that is 2 + 1 + 3 = 6
              // bytes.
              size += pb::CodedOutputStream.ComputeStringSize(130, EffectName);
            }
            if (hasEffectStatus) {
              size += pb::CodedOutputStream.ComputeEnumSize(131, (int) EffectStatus);
            }
            memoizedSerializedSize = size;
            return size;
          }
        }
        
        /// <summary>
        /// Starts from the type's hash and XORs in each set field, so unset fields never affect it
        /// and equal messages hash alike.
        /// </summary>
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
          if (hasInPoint) {
            hash ^= inPoint_.GetHashCode();
          }
          if (hasOutPoint) {
            hash ^= outPoint_.GetHashCode();
          }
          if (hasPlaybackType) {
            hash ^= playbackType_.GetHashCode();
          }
          if (hasPosition) {
            hash ^= position_.GetHashCode();
          }
          if (hasSpeed) {
            hash ^= speed_.GetHashCode();
          }
          if (hasTimeStamp) {
            hash ^= timeStamp_.GetHashCode();
          }
          if (hasEffectName) {
            hash ^= effectName_.GetHashCode();
          }
          if (hasEffectStatus) {
            hash ^= effectStatus_.GetHashCode();
          }
          return hash;
        }
        
        /// <summary>
        /// Two messages are equal only if every field has the same has-flag, and for set fields the
        /// same value. Unset fields are compared by flag alone, so their default values never
        /// matter.
        /// </summary>
        public override bool Equals(object obj) {
          physical_input_type other = obj as physical_input_type;
          if (other == null) return false;
          // A field explicitly set to 0 differs from an unset field, even though both InPoint
          // getters return 0. float.Equals also treats two NaN values as equal.
          if (hasInPoint != other.hasInPoint || (hasInPoint && !inPoint_.Equals(other.inPoint_))) return false;
          if (hasOutPoint != other.hasOutPoint || (hasOutPoint && !outPoint_.Equals(other.outPoint_))) return false;
          if (hasPlaybackType != other.hasPlaybackType || (hasPlaybackType && !playbackType_.Equals(other.playbackType_))) return false;
          if (hasPosition != other.hasPosition || (hasPosition && !position_.Equals(other.position_))) return false;
          if (hasSpeed != other.hasSpeed || (hasSpeed && !speed_.Equals(other.speed_))) return false;
          if (hasTimeStamp != other.hasTimeStamp || (hasTimeStamp && !timeStamp_.Equals(other.timeStamp_))) return false;
          if (hasEffectName != other.hasEffectName || (hasEffectName && !effectName_.Equals(other.effectName_))) return false;
          if (hasEffectStatus != other.hasEffectStatus || (hasEffectStatus && !effectStatus_.Equals(other.effectStatus_))) return false;
          return true;
        }
        
        /// <summary>
        /// Passes each field's proto name, has-flag and value to PrintField, in field-number order.
        /// </summary>
        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("in_point", hasInPoint, inPoint_, writer);
          PrintField("out_point", hasOutPoint, outPoint_, writer);
          PrintField("playback_type", hasPlaybackType, playbackType_, writer);
          PrintField("position", hasPosition, position_, writer);
          PrintField("speed", hasSpeed, speed_, writer);
          PrintField("time_stamp", hasTimeStamp, timeStamp_, writer);
          PrintField("effect_name", hasEffectName, effectName_, writer);
          PrintField("effect_status", hasEffectStatus, effectStatus_, writer);
        }
        #region MessageLite Serialization Methods
        
        /// <summary>
        /// Every ParseFrom overload creates a new builder, merges the input into it and returns
        /// BuildParsed, so the parsed message shares nothing with the DefaultInstance.
        /// </summary>
        public static physical_input_type ParseFrom(pb::ByteString data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static physical_input_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static physical_input_type ParseFrom(byte[] data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static physical_input_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static physical_input_type ParseFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static physical_input_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        /// <summary>
        /// Delimited parsing first reads a varint length prefix and then merges only that many
        /// bytes, which lets several messages be read one after another from a single stream.
        /// </summary>
        public static physical_input_type ParseDelimitedFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
        }
        public static physical_input_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
        }
        public static physical_input_type ParseFrom(pb::ICodedInputStream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static physical_input_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        /// <summary>
        /// Nothing needs freezing here because every field is a value type or a string, so this
        /// just returns the instance.
        /// </summary>
        private physical_input_type MakeReadOnly() {
          return this;
        }
        
        /// <summary>
        /// CreateBuilder() starts from the default, while ToBuilder and CreateBuilder(prototype)
        /// start from an existing message without copying it until the first change.
        /// </summary>
        public static Builder CreateBuilder() { return new Builder(); }
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(physical_input_type prototype) {
          return new Builder(prototype);
        }
        #endregion
        
        /// <summary>
        /// Copy-on-write builder. result is either a frozen shared message (resultIsReadOnly true)
        /// or a private working copy that this builder alone changes.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed class Builder : pb::GeneratedBuilderLite<physical_input_type, Builder> {
          /// <summary>
          /// When true, result may be shared with other builders or callers and must be copied
          /// before any change.
          /// </summary>
          private bool resultIsReadOnly;
          private physical_input_type result;
          
          protected override Builder ThisBuilder {
            get { return this; }
          }
          
          /// <summary>
          /// Starts by sharing the frozen default; no allocation happens until the first change.
          /// </summary>
          public Builder() {
            result = global::FrameWork.Data.Switcher.playback_settings.Types.physical_input_type.DefaultInstance;
            resultIsReadOnly = true;
          }
          /// <summary>
          /// Shares the given message and marks it read-only, so ToBuilder is cheap and the
          /// prototype stays untouched.
          /// </summary>
          internal Builder(physical_input_type cloneFrom) {
            result = cloneFrom;
            resultIsReadOnly = true;
          }
          
          /// <summary>
          /// Called by every mutator before writing. If result is shared, it swaps in a new
          /// instance, clears the read-only flag first, then copies the original's set fields
          /// through MergeFrom. Clearing the flag first matters because MergeFrom calls
          /// PrepareBuilder again and must not copy a second time.
          /// </summary>
          private physical_input_type PrepareBuilder() {
            if (resultIsReadOnly) {
              physical_input_type original = result;
              result = new physical_input_type();
              resultIsReadOnly = false;
              // When the original is the DefaultInstance, MergeFrom returns at once, leaving the
              // new instance with its field defaults.
              MergeFrom(original);
            }
            return result;
          }
          
          public override bool IsInitialized {
            get { return result.IsInitialized; }
          }
          
          /// <summary>
          /// Any access through MessageBeingBuilt forces a private copy, so the caller may change
          /// it.
          /// </summary>
          protected override physical_input_type MessageBeingBuilt {
            get { return PrepareBuilder(); }
          }
          
          /// <summary>
          /// Drops any working copy and goes back to sharing the default, so the cleared state
          /// costs nothing until the next change.
          /// </summary>
          public override Builder Clear() {
            result = global::FrameWork.Data.Switcher.playback_settings.Types.physical_input_type.DefaultInstance;
            resultIsReadOnly = true;
            return this;
          }
          
          /// <summary>
          /// A shared result can be shared again. A private one is copied by merging its set fields
          /// into a fresh builder, so the two builders never change the same instance.
          /// </summary>
          public override Builder Clone() {
            if (resultIsReadOnly) {
              return new Builder(result);
            } else {
              return new Builder().MergeFrom(result);
            }
          }
          
          public override physical_input_type DefaultInstanceForType {
            get { return global::FrameWork.Data.Switcher.playback_settings.Types.physical_input_type.DefaultInstance; }
          }
          
          /// <summary>
          /// Freezes the working copy and hands it out. The flag is set first, so the next mutator
          /// copies it again instead of changing the returned message.
          /// </summary>
          public override physical_input_type BuildPartial() {
            if (resultIsReadOnly) {
              return result;
            }
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }
          
          /// <summary>
          /// Messages of this exact type go to the field-by-field merge; any other type falls to
          /// the base class.
          /// </summary>
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is physical_input_type) {
              return MergeFrom((physical_input_type) other);
            } else {
              base.MergeFrom(other);
              return this;
            }
          }
          
          /// <summary>
          /// Copies only the fields set in other, overwriting this builder's values for those
          /// fields and leaving the rest. For example, merging a message with only speed = 2 into a
          /// builder holding speed = 1 and position = 3 gives speed 2, position 3.
          /// </summary>
          public override Builder MergeFrom(physical_input_type other) {
            // Reference check only. Merging the default changes nothing, so the copy in
            // PrepareBuilder is skipped.
            if (other == global::FrameWork.Data.Switcher.playback_settings.Types.physical_input_type.DefaultInstance) return this;
            PrepareBuilder();
            if (other.HasInPoint) {
              InPoint = other.InPoint;
            }
            if (other.HasOutPoint) {
              OutPoint = other.OutPoint;
            }
            if (other.HasPlaybackType) {
              PlaybackType = other.PlaybackType;
            }
            if (other.HasPosition) {
              Position = other.Position;
            }
            if (other.HasSpeed) {
              Speed = other.Speed;
            }
            if (other.HasTimeStamp) {
              TimeStamp = other.TimeStamp;
            }
            if (other.HasEffectName) {
              EffectName = other.EffectName;
            }
            if (other.HasEffectStatus) {
              EffectStatus = other.EffectStatus;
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
          /// Builder getters read result directly, without PrepareBuilder, so reading never forces
          /// a copy.
          /// </summary>
          public bool HasInPoint {
            get { return result.hasInPoint; }
          }
          public float InPoint {
            get { return result.InPoint; }
            set { SetInPoint(value); }
          }
          /// <summary>
          /// Sets the has-flag even for 0, so the value is written and compared afterwards. Every
          /// setter follows the same prepare, flag, value order.
          /// </summary>
          public Builder SetInPoint(float value) {
            PrepareBuilder();
            result.hasInPoint = true;
            result.inPoint_ = value;
            return this;
          }
          /// <summary>
          /// Clears the flag and restores the field default, so the field is neither written nor
          /// compared.
          /// </summary>
          public Builder ClearInPoint() {
            PrepareBuilder();
            result.hasInPoint = false;
            result.inPoint_ = 0F;
            return this;
          }
          
          public bool HasOutPoint {
            get { return result.hasOutPoint; }
          }
          public float OutPoint {
            get { return result.OutPoint; }
            set { SetOutPoint(value); }
          }
          public Builder SetOutPoint(float value) {
            PrepareBuilder();
            result.hasOutPoint = true;
            result.outPoint_ = value;
            return this;
          }
          /// <summary>
          /// Resets to 1, matching the field initializer, so a cleared out point reads the same as
          /// one that was never set.
          /// </summary>
          public Builder ClearOutPoint() {
            PrepareBuilder();
            result.hasOutPoint = false;
            result.outPoint_ = 1F;
            return this;
          }
          
          public bool HasPlaybackType {
            get { return result.hasPlaybackType; }
          }
          public global::FrameWork.Data.Switcher.playback_settings.Types.physical_input_type.Types.playback_enum PlaybackType {
            get { return result.PlaybackType; }
            set { SetPlaybackType(value); }
          }
          public Builder SetPlaybackType(global::FrameWork.Data.Switcher.playback_settings.Types.physical_input_type.Types.playback_enum value) {
            PrepareBuilder();
            result.hasPlaybackType = true;
            result.playbackType_ = value;
            return this;
          }
          /// <summary>
          /// Resets to playback_none (-1), the field's declared default, not to the zero member.
          /// </summary>
          public Builder ClearPlaybackType() {
            PrepareBuilder();
            result.hasPlaybackType = false;
            result.playbackType_ = global::FrameWork.Data.Switcher.playback_settings.Types.physical_input_type.Types.playback_enum.playback_none;
            return this;
          }
          
          public bool HasPosition {
            get { return result.hasPosition; }
          }
          public float Position {
            get { return result.Position; }
            set { SetPosition(value); }
          }
          public Builder SetPosition(float value) {
            PrepareBuilder();
            result.hasPosition = true;
            result.position_ = value;
            return this;
          }
          public Builder ClearPosition() {
            PrepareBuilder();
            result.hasPosition = false;
            result.position_ = 0F;
            return this;
          }
          
          public bool HasSpeed {
            get { return result.hasSpeed; }
          }
          public float Speed {
            get { return result.Speed; }
            set { SetSpeed(value); }
          }
          public Builder SetSpeed(float value) {
            PrepareBuilder();
            result.hasSpeed = true;
            result.speed_ = value;
            return this;
          }
          public Builder ClearSpeed() {
            PrepareBuilder();
            result.hasSpeed = false;
            result.speed_ = 0F;
            return this;
          }
          
          public bool HasTimeStamp {
            get { return result.hasTimeStamp; }
          }
          [global::System.CLSCompliant(false)]
          public ulong TimeStamp {
            get { return result.TimeStamp; }
            set { SetTimeStamp(value); }
          }
          [global::System.CLSCompliant(false)]
          public Builder SetTimeStamp(ulong value) {
            PrepareBuilder();
            result.hasTimeStamp = true;
            result.timeStamp_ = value;
            return this;
          }
          public Builder ClearTimeStamp() {
            PrepareBuilder();
            result.hasTimeStamp = false;
            result.timeStamp_ = 0UL;
            return this;
          }
          
          public bool HasEffectName {
            get { return result.hasEffectName; }
          }
          public string EffectName {
            get { return result.EffectName; }
            set { SetEffectName(value); }
          }
          /// <summary>
          /// A null name throws before PrepareBuilder runs, so a rejected call never copies result.
          /// </summary>
          public Builder SetEffectName(string value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasEffectName = true;
            result.effectName_ = value;
            return this;
          }
          /// <summary>
          /// Resets to the empty string, so EffectName stays non-null after clearing.
          /// </summary>
          public Builder ClearEffectName() {
            PrepareBuilder();
            result.hasEffectName = false;
            result.effectName_ = "";
            return this;
          }
          
          public bool HasEffectStatus {
            get { return result.hasEffectStatus; }
          }
          public global::FrameWork.Data.Switcher.playback_settings.Types.physical_input_type.Types.effect_status_enum EffectStatus {
            get { return result.EffectStatus; }
            set { SetEffectStatus(value); }
          }
          public Builder SetEffectStatus(global::FrameWork.Data.Switcher.playback_settings.Types.physical_input_type.Types.effect_status_enum value) {
            PrepareBuilder();
            result.hasEffectStatus = true;
            result.effectStatus_ = value;
            return this;
          }
          /// <summary>
          /// Resets to effect_status_none, the zero value the field starts with.
          /// </summary>
          public Builder ClearEffectStatus() {
            PrepareBuilder();
            result.hasEffectStatus = false;
            result.effectStatus_ = global::FrameWork.Data.Switcher.playback_settings.Types.physical_input_type.Types.effect_status_enum.effect_status_none;
            return this;
          }
          
          /// <summary>
          /// Reads tags until the input ends or an end-group tag appears, storing each known field
          /// straight into the working copy. A field that appears more than once ends up with its
          /// last value.
          /// </summary>
          public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            PrepareBuilder();
            uint tag;
            string field_name;
            while (input.ReadTag(out tag, out field_name)) {
              // Tag 0 with a name means the input gives fields by name. The name is mapped to its
              // binary tag through the sorted name array, and unknown names are skipped as unknown
              // fields.
              if(tag == 0 && field_name != null) {
                int field_ordinal = global::System.Array.BinarySearch(_physicalInputTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
                if(field_ordinal >= 0)
                  tag = _physicalInputTypeFieldTags[field_ordinal];
                else {
                  ParseUnknownField(input, extensionRegistry, tag, field_name);
                  continue;
                }
              }
              // The default case is listed before the field cases; the order of cases in a C#
              // switch does not affect which case matches.
              switch (tag) {
                case 0: {
                  // Field number 0 is not allowed by the wire format, so a zero tag that no name
                  // resolved is rejected.
                  throw pb::InvalidProtocolBufferException.InvalidTag();
                }
                default: {
                  // An end-group tag ends this message when it is being read as a group, leaving
                  // the rest of the input to the caller.
                  if (pb::WireFormat.IsEndGroupTag(tag)) {
                    return this;
                  }
                  ParseUnknownField(input, extensionRegistry, tag, field_name);
                  break;
                }
                case 805: {
                  // The has-flag takes the result of the read, so it is set only when the float
                  // was read.
                  result.hasInPoint = input.ReadFloat(ref result.inPoint_);
                  break;
                }
                case 813: {
                  result.hasOutPoint = input.ReadFloat(ref result.outPoint_);
                  break;
                }
                case 880: {
                  object unknown;
                  // When ReadEnum returns false, the has-flag stays unset and the value it reports
                  // as unknown is dropped here, so an unrecognised number leaves the field unset.
                  if(input.ReadEnum(ref result.playbackType_, out unknown)) {
                    result.hasPlaybackType = true;
                  }
                  
                  break;
                }
                case 965: {
                  result.hasPosition = input.ReadFloat(ref result.position_);
                  break;
                }
                case 973: {
                  result.hasSpeed = input.ReadFloat(ref result.speed_);
                  break;
                }
                case 976: {
                  // Read as an unsigned varint into the time stamp.
                  result.hasTimeStamp = input.ReadUInt64(ref result.timeStamp_);
                  break;
                }
                case 1042: {
                  // Read straight into the field as a length-prefixed string; the has-flag is set
                  // only if the read succeeds.
                  result.hasEffectName = input.ReadString(ref result.effectName_);
                  break;
                }
                case 1048: {
                  object unknown;
                  if(input.ReadEnum(ref result.effectStatus_, out unknown)) {
                    result.hasEffectStatus = true;
                  }
                  
                  break;
                }
              }
            }
            
            return this;
          }
          
        }
      }
      
    }
    
    /// <summary>
    /// Field number 100 for the repeated list. Its wire tag, 802, is the one used in WriteTo and
    /// MergeFrom.
    /// </summary>
    public const int PhysicalFieldNumber = 100;
    /// <summary>
    /// Each message gets its own list; MakeReadOnly freezes it once the message is built.
    /// </summary>
    private pbc::PopsicleList<global::FrameWork.Data.Switcher.playback_settings.Types.physical_input_type> physical_ = new pbc::PopsicleList<global::FrameWork.Data.Switcher.playback_settings.Types.physical_input_type>();
    /// <summary>
    /// Exposes the list itself, not a copy; once the message has been built, that list has been
    /// frozen by MakeReadOnly.
    /// </summary>
    public scg::IList<global::FrameWork.Data.Switcher.playback_settings.Types.physical_input_type> PhysicalList {
      get { return physical_; }
    }
    public int PhysicalCount {
      get { return physical_.Count; }
    }
    /// <summary>
    /// Index lookup into the list; the index must be within 0 to PhysicalCount - 1.
    /// </summary>
    public global::FrameWork.Data.Switcher.playback_settings.Types.physical_input_type GetPhysical(int index) {
      return physical_[index];
    }
    
    /// <summary>
    /// Neither this message nor its elements have required fields, so nothing needs to be checked.
    /// </summary>
    public override bool IsInitialized {
      get {
        return true;
      }
    }
    
    /// <summary>
    /// Writes each element as a separate length-delimited field 100; an empty list writes nothing
    /// at all.
    /// </summary>
    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _playbackSettingsFieldNames;
      if (physical_.Count > 0) {
        output.WriteMessageArray(100, field_names[0], physical_);
      }
    }
    
    private int memoizedSerializedSize = -1;
    /// <summary>
    /// Each element costs tag, length and body. An element with only in_point set has a 6-byte
    /// body, so it adds 2 (tag 802) + 1 (length 6) + 6 = 9 bytes, and two such elements give 18.
    /// </summary>
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        foreach (global::FrameWork.Data.Switcher.playback_settings.Types.physical_input_type element in PhysicalList) {
          size += pb::CodedOutputStream.ComputeMessageSize(100, element);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }
    
    /// <summary>
    /// XORs in every element's hash, so equal lists hash alike, and the result does not depend on
    /// element order.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      foreach (global::FrameWork.Data.Switcher.playback_settings.Types.physical_input_type element in physical_) {
        hash ^= element.GetHashCode();
      }
      return hash;
    }
    
    /// <summary>
    /// Lists must have the same length and equal elements at each index, so the same elements in a
    /// different order are not equal.
    /// </summary>
    public override bool Equals(object obj) {
      playback_settings other = obj as playback_settings;
      if (other == null) return false;
      if(physical_.Count != other.physical_.Count) return false;
      for (int ix=0; ix < physical_.Count; ix++)
        if(!physical_[ix].Equals(other.physical_[ix])) return false;
      return true;
    }
    
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("physical", physical_, writer);
    }
    #region MessageLite Serialization Methods
    
    /// <summary>
    /// Same pattern as the nested type: a fresh builder, a merge of the input, then BuildParsed.
    /// </summary>
    public static playback_settings ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static playback_settings ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static playback_settings ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static playback_settings ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static playback_settings ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static playback_settings ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static playback_settings ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static playback_settings ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    public static playback_settings ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static playback_settings ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// Freezing the list is what makes a built message effectively immutable, since the list is the
    /// only state that can be changed in place.
    /// </summary>
    private playback_settings MakeReadOnly() {
      physical_.MakeReadOnly();
      return this;
    }
    
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(playback_settings prototype) {
      return new Builder(prototype);
    }
    #endregion
    
    /// <summary>
    /// Copy-on-write builder for the outer message. It works like the nested one, but its working
    /// copy owns a list that is changed in place.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class Builder : pb::GeneratedBuilderLite<playback_settings, Builder> {
      private bool resultIsReadOnly;
      private playback_settings result;
      
      protected override Builder ThisBuilder {
        get { return this; }
      }
      
      public Builder() {
        result = global::FrameWork.Data.Switcher.playback_settings.DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(playback_settings cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }
      
      /// <summary>
      /// Copies a shared result by making a new instance with its own empty list and appending the
      /// original's elements. The copy shares the element objects themselves, not the original
      /// list.
      /// </summary>
      private playback_settings PrepareBuilder() {
        if (resultIsReadOnly) {
          playback_settings original = result;
          result = new playback_settings();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }
      
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      
      protected override playback_settings MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }
      
      /// <summary>
      /// Returns to the shared default and drops any list built so far.
      /// </summary>
      public override Builder Clear() {
        result = global::FrameWork.Data.Switcher.playback_settings.DefaultInstance;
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
      
      public override playback_settings DefaultInstanceForType {
        get { return global::FrameWork.Data.Switcher.playback_settings.DefaultInstance; }
      }
      
      /// <summary>
      /// Freezes the list along with the message, so the returned instance cannot be changed. Later
      /// changes through this builder work on a new copy.
      /// </summary>
      public override playback_settings BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is playback_settings) {
          return MergeFrom((playback_settings) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      /// <summary>
      /// The list is appended to, not replaced. A builder holding 2 elements that merges a message
      /// with 3 ends up with 5, in that order.
      /// </summary>
      public override Builder MergeFrom(playback_settings other) {
        if (other == global::FrameWork.Data.Switcher.playback_settings.DefaultInstance) return this;
        PrepareBuilder();
        if (other.physical_.Count != 0) {
          result.physical_.Add(other.physical_);
        }
        return this;
      }
      
      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      /// <summary>
      /// Each occurrence of tag 802 adds the elements it reads to the working list, so split or
      /// repeated list fields are joined in the order they arrive.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_playbackSettingsFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _playbackSettingsFieldTags[field_ordinal];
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
            case 802: {
              // Elements are parsed using the nested type's DefaultInstance as prototype, together
              // with the same extension registry.
              input.ReadMessageArray(tag, field_name, result.physical_, global::FrameWork.Data.Switcher.playback_settings.Types.physical_input_type.DefaultInstance, extensionRegistry);
              break;
            }
          }
        }
        
        return this;
      }
      
      
      /// <summary>
      /// Returns the working list itself, forcing a private copy first, so callers may change it
      /// directly and the changes are part of the next build.
      /// </summary>
      public pbc::IPopsicleList<global::FrameWork.Data.Switcher.playback_settings.Types.physical_input_type> PhysicalList {
        get { return PrepareBuilder().physical_; }
      }
      /// <summary>
      /// Reads the current result without copying it, as GetPhysical does.
      /// </summary>
      public int PhysicalCount {
        get { return result.PhysicalCount; }
      }
      public global::FrameWork.Data.Switcher.playback_settings.Types.physical_input_type GetPhysical(int index) {
        return result.GetPhysical(index);
      }
      /// <summary>
      /// Replaces an existing element at index instead of adding one; a null value throws before
      /// any copy is made.
      /// </summary>
      public Builder SetPhysical(int index, global::FrameWork.Data.Switcher.playback_settings.Types.physical_input_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.physical_[index] = value;
        return this;
      }
      /// <summary>
      /// Builds the given builder now and stores the result, so later changes to that builder are
      /// not seen here.
      /// </summary>
      public Builder SetPhysical(int index, global::FrameWork.Data.Switcher.playback_settings.Types.physical_input_type.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.physical_[index] = builderForValue.Build();
        return this;
      }
      /// <summary>
      /// Appends one element at the end of the list; a null value throws before any copy is made.
      /// </summary>
      public Builder AddPhysical(global::FrameWork.Data.Switcher.playback_settings.Types.physical_input_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.physical_.Add(value);
        return this;
      }
      public Builder AddPhysical(global::FrameWork.Data.Switcher.playback_settings.Types.physical_input_type.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.physical_.Add(builderForValue.Build());
        return this;
      }
      /// <summary>
      /// Appends the given elements in order after the existing ones.
      /// </summary>
      public Builder AddRangePhysical(scg::IEnumerable<global::FrameWork.Data.Switcher.playback_settings.Types.physical_input_type> values) {
        PrepareBuilder();
        result.physical_.Add(values);
        return this;
      }
      /// <summary>
      /// Empties only the working copy; a message already built keeps its own frozen list.
      /// </summary>
      public Builder ClearPhysical() {
        PrepareBuilder();
        result.physical_.Clear();
        return this;
      }
    }
  }
  
  #endregion
  
}

#endregion Designer generated code
