/*
 * Defines protocol-buffer lite messages for PTZ connection settings and camera specs, with
 * hand-written-style parse, write, size, equality and builder logic. Each message keeps a has-flag
 * beside every field, so "set to the default value" and "absent" stay distinct. Messages are read
 * through immutable instances, and changes go through a Builder. The Builder shares its current
 * message until the first change, then copies it (copy-on-write). Parsing reads numeric wire tags,
 * or a field name that is mapped to its tag through parallel sorted arrays. Embedded messages that
 * are read more than once are merged rather than replaced.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace FrameWork.Data.PTZ {

  #region Messages
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class config : pb::GeneratedMessageLite<config, config.Builder> {
    #region Nested types
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static partial class Types {
      public sealed partial class connection_ip_setting : pb::GeneratedMessageLite<connection_ip_setting, connection_ip_setting.Builder> {
        public sealed partial class Builder : pb::GeneratedBuilderLite<connection_ip_setting, Builder> {
          /// <summary>
          /// Reads fields until the stream reports no more tags, writing straight into the
          /// builder's result after PrepareBuilder has made it writable. Field 1 arrives as tag 10
          /// and field 2 as tag 16; anything else is handed to ParseUnknownField.
          /// </summary>
          public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            PrepareBuilder();
            uint tag;
            string field_name;
            while (input.ReadTag(out tag, out field_name)) {
              // A zero tag that comes with a name means the reader keys fields by name. The name
              // is binary-searched in the sorted name array, and the tag at the same index takes
              // its place. For example, a name at index i becomes
              // _connectionIpSettingFieldTags[i]. A name not in the array is skipped as unknown.
              if(tag == 0 && field_name != null) {
                int field_ordinal = global::System.Array.BinarySearch(_connectionIpSettingFieldNames, field_name, global::System.StringComparer.Ordinal);
                if(field_ordinal >= 0)
                  tag = _connectionIpSettingFieldTags[field_ordinal];
                else {
                  ParseUnknownField(input, extensionRegistry, tag, field_name);
                  continue;
                }
              }
              // Case labels are protobuf wire tags, equal to (field number << 3) | wire type. Tag
              // 10 is field 1, length-delimited (wire type 2), and tag 16 is field 2, varint (wire
              // type 0).
              switch (tag) {
                case 0: {
                  throw pb::InvalidProtocolBufferException.InvalidTag();
                }
                // An end-group tag ends this message when it is nested as a group, so control
                // returns to the outer parser. Any other unrecognised tag is passed on as an
                // unknown field and the loop continues.
                default: {
                  if (pb::WireFormat.IsEndGroupTag(tag)) {
                    return this;
                  }
                  ParseUnknownField(input, extensionRegistry, tag, field_name);
                  break;
                }
                case 10: {
                  // ReadString's return value becomes the has-flag, so hasAddress is true only
                  // when a value was actually read.
                  result.hasAddress = input.ReadString(ref result.address_);
                  break;
                }
                case 16: {
                  result.hasPort = input.ReadInt32(ref result.port_);
                  break;
                }
              }
            }
            
            return this;
          }
        
        
          #region Properties
          public bool HasAddress {
            get { return result.hasAddress; }
          }
          public string Address {
            get { return result.Address; }
            set { SetAddress(value); }
          }
          /// <summary>
          /// Null is rejected before PrepareBuilder runs, so a failed call leaves the shared result
          /// uncopied and unchanged.
          /// </summary>
          public Builder SetAddress(string value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasAddress = true;
            result.address_ = value;
            return this;
          }
          public Builder ClearAddress() {
            PrepareBuilder();
            result.hasAddress = false;
            result.address_ = "";
            return this;
          }
          
          public bool HasPort {
            get { return result.hasPort; }
          }
          public int Port {
            get { return result.Port; }
            set { SetPort(value); }
          }
          public Builder SetPort(int value) {
            PrepareBuilder();
            result.hasPort = true;
            result.port_ = value;
            return this;
          }
          /// <summary>
          /// Clearing resets port_ to 80, not 0, so Port reads 80 after a clear while HasPort is
          /// false.
          /// </summary>
          public Builder ClearPort() {
            PrepareBuilder();
            result.hasPort = false;
            result.port_ = 80;
            return this;
          }
          #endregion
        
        }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed partial class connection_setting : pb::GeneratedMessageLite<connection_setting, connection_setting.Builder> {
        /// <summary>
        /// The shared empty instance. Getters for absent sub-messages fall back to it, and builders
        /// start from it.
        /// </summary>
        private static readonly connection_setting defaultInstance = new connection_setting().MakeReadOnly();
        /// <summary>
        /// Names are kept in ordinal order because MergeFrom binary-searches them. Adding a field
        /// means inserting its name in sorted position and its tag at the same index of the tag
        /// array.
        /// </summary>
        private static readonly string[] _connectionSettingFieldNames = new string[] { "ip", "serial", "type" };
        /// <summary>
        /// Each tag is (field number &lt;&lt; 3) | wire type: type = 1&lt;&lt;3|0 = 8, serial =
        /// 2&lt;&lt;3|2 = 18, ip = 3&lt;&lt;3|2 = 26.
        /// </summary>
        private static readonly uint[] _connectionSettingFieldTags = new uint[] { 26, 18, 8 };
        
        public const int TypeFieldNumber = 1;
        private bool hasType;
        /// <summary>
        /// When type is absent or cleared, it reads as connection_type_none.
        /// </summary>
        private global::FrameWork.Data.PTZ.config.Types.connection_type_enum type_ = global::FrameWork.Data.PTZ.config.Types.connection_type_enum.connection_type_none;
        
        public const int SerialFieldNumber = 2;
        private bool hasSerial;
        private global::FrameWork.Data.PTZ.config.Types.connection_serial_setting serial_;
        
        public const int IpFieldNumber = 3;
        private bool hasIp;
        private global::FrameWork.Data.PTZ.config.Types.connection_ip_setting ip_;
        
        /// <summary>
        /// -1 means "not yet computed". After the first call to SerializedSize, the cached value is
        /// returned without looking at the fields again.
        /// </summary>
        private int memoizedSerializedSize = -1;
        
        private connection_setting() { }
        
        public static connection_setting DefaultInstance {
          get { return defaultInstance; }
        }
        
        public override connection_setting DefaultInstanceForType {
          get { return DefaultInstance; }
        }
        
        protected override connection_setting ThisMessage {
          get { return this; }
        }
        
        public bool HasType {
          get { return hasType; }
        }
        public global::FrameWork.Data.PTZ.config.Types.connection_type_enum Type {
          get { return type_; }
        }
        
        public bool HasSerial {
          get { return hasSerial; }
        }
        public global::FrameWork.Data.PTZ.config.Types.connection_serial_setting Serial {
          // Never returns null: an absent serial_ reads as the shared default instance, so callers
          // must use HasSerial to tell "absent" from "empty".
          get { return serial_ ?? global::FrameWork.Data.PTZ.config.Types.connection_serial_setting.DefaultInstance; }
        }
        
        public bool HasIp {
          get { return hasIp; }
        }
        public global::FrameWork.Data.PTZ.config.Types.connection_ip_setting Ip {
          get { return ip_ ?? global::FrameWork.Data.PTZ.config.Types.connection_ip_setting.DefaultInstance; }
        }
        
        /// <summary>
        /// No field in this message is required, so any instance counts as initialized.
        /// </summary>
        public override bool IsInitialized {
          get {
            return true;
          }
        }
        
        /// <summary>
        /// Writes only the fields whose has-flags are set, in field-number order (1, 2, 3). Reading
        /// SerializedSize first fills the memoized size.
        /// </summary>
        public override void WriteTo(pb::ICodedOutputStream output) {
          int size = SerializedSize;
          string[] field_names = _connectionSettingFieldNames;
          if (hasType) {
            // Index 2 of the sorted name array is "type", and likewise index 1 is "serial" and
            // index 0 is "ip". The index passed must match the field written.
            output.WriteEnum(1, field_names[2], (int) Type, Type);
          }
          if (hasSerial) {
            output.WriteMessage(2, field_names[1], Serial);
          }
          if (hasIp) {
            output.WriteMessage(3, field_names[0], Ip);
          }
        }
        
        /// <summary>
        /// Sums the encoded size of each present field and caches the total in
        /// memoizedSerializedSize. An instance with no fields set gives 0.
        /// </summary>
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;
            
            size = 0;
            if (hasType) {
              size += pb::CodedOutputStream.ComputeEnumSize(1, (int) Type);
            }
            if (hasSerial) {
              size += pb::CodedOutputStream.ComputeMessageSize(2, Serial);
            }
            if (hasIp) {
              size += pb::CodedOutputStream.ComputeMessageSize(3, Ip);
            }
            memoizedSerializedSize = size;
            return size;
          }
        }
        /// <summary>
        /// Starts from the runtime type's hash and XORs in each present field. Absent fields add
        /// nothing, so two instances that Equals treats as equal hash alike.
        /// </summary>
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
          if (hasType) hash ^= type_.GetHashCode();
          if (hasSerial) hash ^= Serial.GetHashCode();
          if (hasIp) hash ^= Ip.GetHashCode();
          return hash;
        }
        
        /// <summary>
        /// Two messages are equal only if each field has the same has-flag and, when present, equal
        /// values. A type explicitly set to connection_type_none is therefore not equal to one
        /// where type is absent.
        /// </summary>
        public override bool Equals(object obj) {
          connection_setting other = obj as connection_setting;
          if (other == null) return false;
          if (hasType != other.hasType || (hasType && !type_.Equals(other.type_))) return false;
          if (hasSerial != other.hasSerial || (hasSerial && !Serial.Equals(other.Serial))) return false;
          if (hasIp != other.hasIp || (hasIp && !Ip.Equals(other.Ip))) return false;
          return true;
        }
        
        /// <summary>
        /// Passes the raw fields, which can be null when absent, together with their has-flags, so
        /// PrintField can decide from the flag whether to print.
        /// </summary>
        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("type", hasType, type_, writer);
          PrintField("serial", hasSerial, serial_, writer);
          PrintField("ip", hasIp, ip_, writer);
        }
        
        /// <summary>
        /// Every ParseFrom overload uses the same pattern: a fresh builder, a merge from the given
        /// source, then BuildParsed to return the finished message.
        /// </summary>
        public static connection_setting ParseFrom(pb::ByteString data) {
          return ((Builder) CreateBuilder()).MergeFrom(data).BuildParsed();
        }
        public static connection_setting ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder()).MergeFrom(data, extensionRegistry).BuildParsed();
        }
        public static connection_setting ParseFrom(byte[] data) {
          return ((Builder) CreateBuilder()).MergeFrom(data).BuildParsed();
        }
        public static connection_setting ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder()).MergeFrom(data, extensionRegistry).BuildParsed();
        }
        public static connection_setting ParseFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder()).MergeFrom(input).BuildParsed();
        }
        public static connection_setting ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder()).MergeFrom(input, extensionRegistry).BuildParsed();
        }
        public static connection_setting ParseDelimitedFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder()).MergeDelimitedFrom(input).BuildParsed();
        }
        public static connection_setting ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder()).MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
        }
        public static connection_setting ParseFrom(pb::ICodedInputStream input) {
          return ((Builder) CreateBuilder()).MergeFrom(input).BuildParsed();
        }
        public static connection_setting ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder()).MergeFrom(input, extensionRegistry).BuildParsed();
        }
        /// <summary>
        /// Nothing needs freezing here. Immutability comes from builders setting resultIsReadOnly
        /// and copying the message before any later change.
        /// </summary>
        private connection_setting MakeReadOnly() {
          return this;
        }
        
        public static Builder CreateBuilder() { return new Builder(); }
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(connection_setting prototype) {
          return new Builder(prototype);
        }
        
        /// <summary>
        /// Reading PTZSettings.Descriptor makes sure PTZSettings' static initialization has run
        /// before this type is used. The comparison result itself is thrown away.
        /// </summary>
        static connection_setting() {
          object.ReferenceEquals(global::FrameWork.Data.PTZ.PTZSettings.Descriptor, null);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed partial class Builder : pb::GeneratedBuilderLite<connection_setting, Builder> {
          /// <summary>
          /// True while result may be shared (the default instance, a prototype, or an
          /// already-built message). Any change must first make a private copy.
          /// </summary>
          private bool resultIsReadOnly;
          private connection_setting result;
          
          protected override Builder ThisBuilder {
            get { return this; }
          }
          
          /// <summary>
          /// Starts by sharing the default instance, so no copy is made until a setter or merge is
          /// called.
          /// </summary>
          public Builder() {
            result = connection_setting.DefaultInstance;
            resultIsReadOnly = true;
          }
          
          internal Builder(connection_setting cloneFrom) {
            result = cloneFrom;
            resultIsReadOnly = true;
          }
          
          /// <summary>
          /// Copy-on-write: on the first change, the shared result is swapped for a fresh message
          /// and the original's fields are merged into it. Later calls return the same private
          /// copy.
          /// </summary>
          private connection_setting PrepareBuilder() {
            if (resultIsReadOnly) {
              connection_setting original = result;
              result = new connection_setting();
              // The flag has to be cleared before MergeFrom, because MergeFrom calls
              // PrepareBuilder itself. With the flag still set, it would recurse without end.
              resultIsReadOnly = false;
              MergeFrom(original);
            }
            return result;
          }
          
          public override bool IsInitialized {
            get { return result.IsInitialized; }
          }
          
          protected override connection_setting MessageBeingBuilt {
            get { return PrepareBuilder(); }
          }
          
          /// <summary>
          /// Drops any pending changes by going back to the shared default instance, without
          /// allocating.
          /// </summary>
          public override Builder Clear() {
            result = connection_setting.DefaultInstance;
            resultIsReadOnly = true;
            return this;
          }
          
          /// <summary>
          /// A read-only result can be shared by the clone. A private, mutable one is copied so
          /// that the two builders do not affect each other.
          /// </summary>
          public override Builder Clone() {
            if (resultIsReadOnly) {
              return new Builder(result);
            } else {
              return new Builder().MergeFrom(result);
            }
          }
          
          public override connection_setting DefaultInstanceForType {
            get { return global::FrameWork.Data.PTZ.config.Types.connection_setting.DefaultInstance; }
          }
          
          /// <summary>
          /// Hands out result and marks it read-only again. A later change on this builder
          /// therefore copies first and leaves the returned message unchanged.
          /// </summary>
          public override connection_setting BuildPartial() {
            if (resultIsReadOnly) {
              return result;
            }
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }
          
          /// <summary>
          /// Merges field by field when the other message is of the same type, and otherwise defers
          /// to the base implementation.
          /// </summary>
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is connection_setting) {
              return MergeFrom((connection_setting) other);
            } else {
              base.MergeFrom(other);
              return this;
            }
          }
          
          /// <summary>
          /// Overwrites type when the other message has it, and merges the sub-messages recursively
          /// through MergeSerial and MergeIp. Absent fields in other leave this builder's values
          /// alone.
          /// </summary>
          public override Builder MergeFrom(connection_setting other) {
            // Merging the default instance would change nothing, so returning early avoids copying
            // a shared result.
            if (other == global::FrameWork.Data.PTZ.config.Types.connection_setting.DefaultInstance) return this;
            PrepareBuilder();
            if (other.HasType) {
              Type = other.Type;
            }
            if (other.HasSerial) {
              MergeSerial(other.Serial);
            }
            if (other.HasIp) {
              MergeIp(other.Ip);
            }
            return this;
          }
          
          public override Builder MergeFrom(pb::ICodedInputStream input) {
            return MergeFrom(input, pb::ExtensionRegistry.Empty);
          }
          
          /// <summary>
          /// Same tag loop as connection_ip_setting's parser, with tags 8, 18 and 26 for type,
          /// serial and ip.
          /// </summary>
          public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            PrepareBuilder();
            uint tag;
            string field_name;
            while (input.ReadTag(out tag, out field_name)) {
              if(tag == 0 && field_name != null) {
                int field_ordinal = global::System.Array.BinarySearch(_connectionSettingFieldNames, field_name, global::System.StringComparer.Ordinal);
                if(field_ordinal >= 0)
                  tag = _connectionSettingFieldTags[field_ordinal];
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
                case 8: {
                  object unknown;
                  // hasType is set only when ReadEnum reports success. If it does not, the
                  // has-flag is left as it was and the read value is not kept in this message.
                  if(input.ReadEnum(ref result.type_, out unknown)) {
                    result.hasType = true;
                  }
                  break;
                }
                case 18: {
                  // Seeding the sub-builder with any existing serial means a second occurrence of
                  // field 2 merges into the first instead of replacing it.
                  global::FrameWork.Data.PTZ.config.Types.connection_serial_setting.Builder subBuilder = global::FrameWork.Data.PTZ.config.Types.connection_serial_setting.CreateBuilder();
                  if (result.hasSerial) {
                    subBuilder.MergeFrom(Serial);
                  }
                  input.ReadMessage(subBuilder, extensionRegistry);
                  // Assigning through the Serial property calls SetSerial, which also sets
                  // hasSerial.
                  Serial = subBuilder.BuildPartial();
                  break;
                }
                case 26: {
                  global::FrameWork.Data.PTZ.config.Types.connection_ip_setting.Builder subBuilder = global::FrameWork.Data.PTZ.config.Types.connection_ip_setting.CreateBuilder();
                  if (result.hasIp) {
                    subBuilder.MergeFrom(Ip);
                  }
                  input.ReadMessage(subBuilder, extensionRegistry);
                  Ip = subBuilder.BuildPartial();
                  break;
                }
              }
            }
            
            return this;
          }
          
          
          #region Properties
          public bool HasType {
            get { return result.hasType; }
          }
          public global::FrameWork.Data.PTZ.config.Types.connection_type_enum Type {
            get { return result.Type; }
            set { SetType(value); }
          }
          public Builder SetType(global::FrameWork.Data.PTZ.config.Types.connection_type_enum value) {
            PrepareBuilder();
            result.hasType = true;
            result.type_ = value;
            return this;
          }
          public Builder ClearType() {
            PrepareBuilder();
            result.hasType = false;
            result.type_ = global::FrameWork.Data.PTZ.config.Types.connection_type_enum.connection_type_none;
            return this;
          }
          
          public bool HasSerial {
            get { return result.hasSerial; }
          }
          public global::FrameWork.Data.PTZ.config.Types.connection_serial_setting Serial {
            get { return result.Serial; }
            set { SetSerial(value); }
          }
          /// <summary>
          /// Replaces serial outright, unlike MergeSerial, which combines the new value with any
          /// existing one field by field.
          /// </summary>
          public Builder SetSerial(global::FrameWork.Data.PTZ.config.Types.connection_serial_setting value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasSerial = true;
            result.serial_ = value;
            return this;
          }
          public Builder SetSerial(global::FrameWork.Data.PTZ.config.Types.connection_serial_setting.Builder builderForValue) {
            pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            PrepareBuilder();
            result.hasSerial = true;
            // Builds the given builder immediately, so later changes to that builder do not reach
            // this message.
            result.serial_ = builderForValue.Build();
            return this;
          }
          /// <summary>
          /// Merges with the current serial when one is present and differs from the default
          /// instance. Otherwise it takes value as it is. For example, with no serial set, value is
          /// stored directly and hasSerial becomes true.
          /// </summary>
          public Builder MergeSerial(global::FrameWork.Data.PTZ.config.Types.connection_serial_setting value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            if (result.hasSerial &&
                result.serial_ != global::FrameWork.Data.PTZ.config.Types.connection_serial_setting.DefaultInstance) {
                  result.serial_ = global::FrameWork.Data.PTZ.config.Types.connection_serial_setting.CreateBuilder(result.serial_).MergeFrom(value).BuildPartial();
            } else {
              result.serial_ = value;
            }
            result.hasSerial = true;
            return this;
          }
          public Builder ClearSerial() {
            PrepareBuilder();
            result.hasSerial = false;
            // The null field is read back as the default instance through the Serial getter.
            result.serial_ = null;
            return this;
          }
          
          public bool HasIp {
            get { return result.hasIp; }
          }
          public global::FrameWork.Data.PTZ.config.Types.connection_ip_setting Ip {
            get { return result.Ip; }
            set { SetIp(value); }
          }
          public Builder SetIp(global::FrameWork.Data.PTZ.config.Types.connection_ip_setting value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasIp = true;
            result.ip_ = value;
            return this;
          }
          public Builder SetIp(global::FrameWork.Data.PTZ.config.Types.connection_ip_setting.Builder builderForValue) {
            pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            PrepareBuilder();
            result.hasIp = true;
            result.ip_ = builderForValue.Build();
            return this;
          }
          /// <summary>
          /// Same merge rule as MergeSerial, applied to ip: it merges into an existing non-default
          /// ip, and otherwise stores value directly.
          /// </summary>
          public Builder MergeIp(global::FrameWork.Data.PTZ.config.Types.connection_ip_setting value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            if (result.hasIp &&
                result.ip_ != global::FrameWork.Data.PTZ.config.Types.connection_ip_setting.DefaultInstance) {
                  result.ip_ = global::FrameWork.Data.PTZ.config.Types.connection_ip_setting.CreateBuilder(result.ip_).MergeFrom(value).BuildPartial();
            } else {
              result.ip_ = value;
            }
            result.hasIp = true;
            return this;
          }
          public Builder ClearIp() {
            PrepareBuilder();
            result.hasIp = false;
            result.ip_ = null;
            return this;
          }
          #endregion
        
        }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed partial class camera_specs : pb::GeneratedMessageLite<camera_specs, camera_specs.Builder> {
        private static readonly camera_specs defaultInstance = new camera_specs().MakeReadOnly();
        /// <summary>
        /// Names are in ordinal order for binary search, with uppercase letters compared by code
        /// point ("CanChange…" &lt; "DownDegree" &lt; … &lt; "UpDegree"). The tag array below lines
        /// up index by index.
        /// </summary>
        private static readonly string[] _cameraSpecsFieldNames = new string[] { "CanChangeImageFlipMode", "DownDegree", "LeftDegree", "MaxZoomRatio", "ModelName", "NumberOfHwPresets", "RightDegree", "SupportsTally", "UpDegree" };
        /// <summary>
        /// Double fields use wire type 1 (64-bit): LeftDegree = 2&lt;&lt;3|1 = 17. Bool and int32
        /// fields use varint: CanChangeImageFlipMode = 7&lt;&lt;3|0 = 56, NumberOfHwPresets = 64,
        /// SupportsTally = 72. ModelName = 1&lt;&lt;3|2 = 10.
        /// </summary>
        private static readonly uint[] _cameraSpecsFieldTags = new uint[] { 56, 41, 17, 49, 10, 64, 25, 72, 33 };
        
        public const int ModelNameFieldNumber = 1;
        private bool hasModelName;
        /// <summary>
        /// Unset fields read as "", 0, or false. Only the has-flags show whether a value was
        /// supplied.
        /// </summary>
        private string modelName_ = "";
        
        public const int LeftDegreeFieldNumber = 2;
        private bool hasLeftDegree;
        private double leftDegree_ = 0;
        
        public const int RightDegreeFieldNumber = 3;
        private bool hasRightDegree;
        private double rightDegree_ = 0;
        
        public const int UpDegreeFieldNumber = 4;
        private bool hasUpDegree;
        private double upDegree_ = 0;
        
        public const int DownDegreeFieldNumber = 5;
        private bool hasDownDegree;
        private double downDegree_ = 0;
        
        public const int MaxZoomRatioFieldNumber = 6;
        private bool hasMaxZoomRatio;
        private double maxZoomRatio_ = 0;
        
        public const int CanChangeImageFlipModeFieldNumber = 7;
        private bool hasCanChangeImageFlipMode;
        private bool canChangeImageFlipMode_ = false;
        
        public const int NumberOfHwPresetsFieldNumber = 8;
        private bool hasNumberOfHwPresets;
        private int numberOfHwPresets_ = 0;
        
        public const int SupportsTallyFieldNumber = 9;
        private bool hasSupportsTally;
        private bool supportsTally_ = false;
        
        private int memoizedSerializedSize = -1;
        
        private camera_specs() { }
        
        public static camera_specs DefaultInstance {
          get { return defaultInstance; }
        }
        
        public override camera_specs DefaultInstanceForType {
          get { return DefaultInstance; }
        }
        
        protected override camera_specs ThisMessage {
          get { return this; }
        }
        
        public bool HasModelName {
          get { return hasModelName; }
        }
        public string ModelName {
          get { return modelName_; }
        }
        
        public bool HasLeftDegree {
          get { return hasLeftDegree; }
        }
        public double LeftDegree {
          get { return leftDegree_; }
        }
        
        public bool HasRightDegree {
          get { return hasRightDegree; }
        }
        public double RightDegree {
          get { return rightDegree_; }
        }
        
        public bool HasUpDegree {
          get { return hasUpDegree; }
        }
        public double UpDegree {
          get { return upDegree_; }
        }
        
        public bool HasDownDegree {
          get { return hasDownDegree; }
        }
        public double DownDegree {
          get { return downDegree_; }
        }
        
        public bool HasMaxZoomRatio {
          get { return hasMaxZoomRatio; }
        }
        public double MaxZoomRatio {
          get { return maxZoomRatio_; }
        }
        
        public bool HasCanChangeImageFlipMode {
          get { return hasCanChangeImageFlipMode; }
        }
        public bool CanChangeImageFlipMode {
          get { return canChangeImageFlipMode_; }
        }
        
        public bool HasNumberOfHwPresets {
          get { return hasNumberOfHwPresets; }
        }
        public int NumberOfHwPresets {
          get { return numberOfHwPresets_; }
        }
        
        public bool HasSupportsTally {
          get { return hasSupportsTally; }
        }
        public bool SupportsTally {
          get { return supportsTally_; }
        }
        
        public override bool IsInitialized {
          get {
            return true;
          }
        }
        
        /// <summary>
        /// Writes present fields in field-number order, 1 to 9. The name index passed with each
        /// field is that field's position in the sorted name array; for example, RightDegree is
        /// index 6.
        /// </summary>
        public override void WriteTo(pb::ICodedOutputStream output) {
          int size = SerializedSize;
          string[] field_names = _cameraSpecsFieldNames;
          if (hasModelName) {
            output.WriteString(1, field_names[4], ModelName);
          }
          if (hasLeftDegree) {
            output.WriteDouble(2, field_names[2], LeftDegree);
          }
          if (hasRightDegree) {
            output.WriteDouble(3, field_names[6], RightDegree);
          }
          if (hasUpDegree) {
            output.WriteDouble(4, field_names[8], UpDegree);
          }
          if (hasDownDegree) {
            output.WriteDouble(5, field_names[1], DownDegree);
          }
          if (hasMaxZoomRatio) {
            output.WriteDouble(6, field_names[3], MaxZoomRatio);
          }
          if (hasCanChangeImageFlipMode) {
            output.WriteBool(7, field_names[0], CanChangeImageFlipMode);
          }
          if (hasNumberOfHwPresets) {
            output.WriteInt32(8, field_names[5], NumberOfHwPresets);
          }
          if (hasSupportsTally) {
            output.WriteBool(9, field_names[7], SupportsTally);
          }
        }
        
        /// <summary>
        /// Each present double costs a one-byte tag plus 8 bytes, so 9 bytes. A bool costs 2 bytes.
        /// A three-character model name costs 1 tag byte, 1 length byte and 3 data bytes, so 5.
        /// With all four degree fields set and nothing else, the size is 36.
        /// </summary>
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;
            
            size = 0;
            if (hasModelName) {
              size += pb::CodedOutputStream.ComputeStringSize(1, ModelName);
            }
            if (hasLeftDegree) {
              size += pb::CodedOutputStream.ComputeDoubleSize(2, LeftDegree);
            }
            if (hasRightDegree) {
              size += pb::CodedOutputStream.ComputeDoubleSize(3, RightDegree);
            }
            if (hasUpDegree) {
              size += pb::CodedOutputStream.ComputeDoubleSize(4, UpDegree);
            }
            if (hasDownDegree) {
              size += pb::CodedOutputStream.ComputeDoubleSize(5, DownDegree);
            }
            if (hasMaxZoomRatio) {
              size += pb::CodedOutputStream.ComputeDoubleSize(6, MaxZoomRatio);
            }
            if (hasCanChangeImageFlipMode) {
              size += pb::CodedOutputStream.ComputeBoolSize(7, CanChangeImageFlipMode);
            }
            if (hasNumberOfHwPresets) {
              size += pb::CodedOutputStream.ComputeInt32Size(8, NumberOfHwPresets);
            }
            if (hasSupportsTally) {
              size += pb::CodedOutputStream.ComputeBoolSize(9, SupportsTally);
            }
            memoizedSerializedSize = size;
            return size;
          }
        }
        /// <summary>
        /// Present fields are combined by XOR. Two present fields whose hashes match cancel each
        /// other out. For example, LeftDegree = RightDegree = 90.0 leaves the hash equal to that of
        /// a message with neither field set.
        /// </summary>
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
          if (hasModelName) hash ^= ModelName.GetHashCode();
          if (hasLeftDegree) hash ^= LeftDegree.GetHashCode();
          if (hasRightDegree) hash ^= RightDegree.GetHashCode();
          if (hasUpDegree) hash ^= UpDegree.GetHashCode();
          if (hasDownDegree) hash ^= DownDegree.GetHashCode();
          if (hasMaxZoomRatio) hash ^= MaxZoomRatio.GetHashCode();
          if (hasCanChangeImageFlipMode) hash ^= CanChangeImageFlipMode.GetHashCode();
          if (hasNumberOfHwPresets) hash ^= NumberOfHwPresets.GetHashCode();
          if (hasSupportsTally) hash ^= SupportsTally.GetHashCode();
          return hash;
        }
      }
    }
    #endregion
    
  }
  #endregion
  
}

#endregion Designer generated code
