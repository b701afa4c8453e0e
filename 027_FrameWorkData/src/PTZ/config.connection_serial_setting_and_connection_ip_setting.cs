/*
 * Defines protocol-buffer lite messages for PTZ settings: the last setters of the preset builder,
 * a serial connection message (port name, speed, chain index) and an IP connection message
 * (address, port). Each message has a presence flag for every optional field, and an unset field
 * reads as its declared default. Each message's nested Builder holds a result that may be shared;
 * it copies that result only when a setter or merge first changes it. Parsing goes from the static
 * ParseFrom overloads into a fresh Builder's MergeFrom and then BuildParsed, while WriteTo and
 * SerializedSize cover only the fields whose flag is set. The static constructors read
 * PTZSettings.Descriptor so that type is initialized before either message is used.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace FrameWork.Data.PTZ {
  public sealed partial class config : pb::GeneratedMessageLite<config, config.Builder> {
    public static partial class Types {
      public sealed partial class preset : pb::GeneratedMessageLite<preset, preset.Builder> {
        public sealed partial class Builder : pb::GeneratedBuilderLite<preset, Builder> {
          /// <summary>
          /// PrepareBuilder runs before any write, so a result shared with an already built message
          /// or the default instance is copied first and those stay unchanged.
          /// </summary>
          public Builder SetZoom(double value) {
            PrepareBuilder();
            result.hasZoom = true;
            result.zoom_ = value;
            return this;
          }
          /// <summary>
          /// Clearing drops the presence flag and restores 0, the value zoom reads as when unset.
          /// </summary>
          public Builder ClearZoom() {
            PrepareBuilder();
            result.hasZoom = false;
            result.zoom_ = 0D;
            return this;
          }

          /// <summary>
          /// Reads the flag straight from result without PrepareBuilder, so asking about a field
          /// never starts a copy.
          /// </summary>
          public bool HasAutoFocus {
            get { return result.hasAutoFocus; }
          }
          /// <summary>
          /// The setter goes through SetAutoFocus so that the presence flag is set along with the
          /// value.
          /// </summary>
          public bool AutoFocus {
            get { return result.AutoFocus; }
            set { SetAutoFocus(value); }
          }
          public Builder SetAutoFocus(bool value) {
            PrepareBuilder();
            result.hasAutoFocus = true;
            result.autoFocus_ = value;
            return this;
          }
          /// <summary>
          /// An unset auto-focus reads as true, not false, so clearing restores true.
          /// </summary>
          public Builder ClearAutoFocus() {
            PrepareBuilder();
            result.hasAutoFocus = false;
            result.autoFocus_ = true;
            return this;
          }

          public bool HasFocus {
            get { return result.hasFocus; }
          }
          public double Focus {
            get { return result.Focus; }
            set { SetFocus(value); }
          }
          public Builder SetFocus(double value) {
            PrepareBuilder();
            result.hasFocus = true;
            result.focus_ = value;
            return this;
          }
          /// <summary>
          /// An unset focus reads as 0.5 rather than zero.
          /// </summary>
          public Builder ClearFocus() {
            PrepareBuilder();
            result.hasFocus = false;
            result.focus_ = 0.5D;
            return this;
          }

          public bool HasAutoIris {
            get { return result.hasAutoIris; }
          }
          public bool AutoIris {
            get { return result.AutoIris; }
            set { SetAutoIris(value); }
          }
          public Builder SetAutoIris(bool value) {
            PrepareBuilder();
            result.hasAutoIris = true;
            result.autoIris_ = value;
            return this;
          }
          /// <summary>
          /// Like auto-focus, an unset auto-iris reads as true.
          /// </summary>
          public Builder ClearAutoIris() {
            PrepareBuilder();
            result.hasAutoIris = false;
            result.autoIris_ = true;
            return this;
          }

          public bool HasIris {
            get { return result.hasIris; }
          }
          public double Iris {
            get { return result.Iris; }
            set { SetIris(value); }
          }
          public Builder SetIris(double value) {
            PrepareBuilder();
            result.hasIris = true;
            result.iris_ = value;
            return this;
          }
          /// <summary>
          /// An unset iris reads as 1.
          /// </summary>
          public Builder ClearIris() {
            PrepareBuilder();
            result.hasIris = false;
            result.iris_ = 1D;
            return this;
          }

          public bool HasWb {
            get { return result.hasWb; }
          }
          public config.Types.white_balance_enum Wb {
            get { return result.Wb; }
            set { SetWb(value); }
          }
          public Builder SetWb(config.Types.white_balance_enum value) {
            PrepareBuilder();
            result.hasWb = true;
            result.wb_ = value;
            return this;
          }
          /// <summary>
          /// An unset white balance reads as white_balance_auto.
          /// </summary>
          public Builder ClearWb() {
            PrepareBuilder();
            result.hasWb = false;
            result.wb_ = config.Types.white_balance_enum.white_balance_auto;
            return this;
          }
        }
      }

      /// <summary>
      /// Serial connection message with three optional fields: a string port, an int32 speed that
      /// defaults to 9600 and an int32 chain index that defaults to 0.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed class connection_serial_setting : pb::GeneratedMessageLite<connection_serial_setting, connection_serial_setting.Builder> {
        /// <summary>
        /// The constructor is private, so instances come only from the default instance and from
        /// Builder.
        /// </summary>
        private connection_serial_setting() { }
        /// <summary>
        /// One shared instance with no fields set; fresh builders and Clear point at it instead of
        /// allocating.
        /// </summary>
        private static readonly connection_serial_setting defaultInstance = new connection_serial_setting().MakeReadOnly();
        /// <summary>
        /// Names are kept in ordinal sorted order so Array.BinarySearch in MergeFrom can find them,
        /// and index i here matches the tag at index i in the next array. WriteTo picks names by
        /// these positions: port is 1, speed is 2 and chain_index is 0.
        /// </summary>
        private static readonly string[] _connectionSerialSettingFieldNames = new string[] { "chain_index", "port", "speed" };
        /// <summary>
        /// A tag is the field number shifted left three bits, ORed with the wire type: chain_index
        /// is 3&lt;&lt;3|0 = 24, port is 1&lt;&lt;3|2 = 10 (length-delimited string) and speed is
        /// 2&lt;&lt;3|0 = 16 (varint).
        /// </summary>
        private static readonly uint[] _connectionSerialSettingFieldTags = new uint[] { 24, 10, 16 };

        public static connection_serial_setting DefaultInstance {
          get { return defaultInstance; }
        }

        public override connection_serial_setting DefaultInstanceForType {
          get { return DefaultInstance; }
        }

        protected override connection_serial_setting ThisMessage {
          get { return this; }
        }

        #region Nested types

        #endregion

        /// <summary>
        /// optional string port = 1;
        /// </summary>
        public const int PortFieldNumber = 1;
        /// <summary>
        /// The flag tells "never set" apart from an explicitly set empty string. port_ starts as ""
        /// so Port never returns null.
        /// </summary>
        private bool hasPort;
        private string port_ = "";
        public bool HasPort {
          get { return hasPort; }
        }
        public string Port {
          get { return port_; }
        }

        /// <summary>
        /// optional int32 speed = 2 [default = 9600];
        /// </summary>
        public const int SpeedFieldNumber = 2;
        private bool hasSpeed;
        /// <summary>
        /// Speed reports 9600 while unset, with HasSpeed false. Explicitly setting 9600 makes
        /// HasSpeed true.
        /// </summary>
        private int speed_ = 9600;
        public bool HasSpeed {
          get { return hasSpeed; }
        }
        public int Speed {
          get { return speed_; }
        }

        /// <summary>
        /// optional int32 chain_index = 3;
        /// </summary>
        public const int ChainIndexFieldNumber = 3;
        private bool hasChainIndex;
        private int chainIndex_;
        public bool HasChainIndex {
          get { return hasChainIndex; }
        }
        public int ChainIndex {
          get { return chainIndex_; }
        }

        /// <summary>
        /// No field is required, so a message of this type is always initialized.
        /// </summary>
        public override bool IsInitialized {
          get {
            return true;
          }
        }

        /// <summary>
        /// Writes only fields whose flag is set, in field-number order. An explicitly set speed of
        /// 9600 is still written even though it equals the default. The name is passed along for
        /// writers that emit fields by name.
        /// </summary>
        public override void WriteTo(pb::ICodedOutputStream output) {
          int size = SerializedSize;
          string[] field_names = _connectionSerialSettingFieldNames;
          if (hasPort) {
            output.WriteString(1, field_names[1], Port);
          }
          if (hasSpeed) {
            output.WriteInt32(2, field_names[2], Speed);
          }
          if (hasChainIndex) {
            output.WriteInt32(3, field_names[0], ChainIndex);
          }
        }

        /// <summary>
        /// -1 means "not computed yet"; a real size is never negative.
        /// </summary>
        private int memoizedSerializedSize = -1;
        /// <summary>
        /// Example: port "ab" costs 1 tag byte + 1 length byte + 2 = 4, speed 9600 costs 1 tag byte
        /// + a 2-byte varint (9600 &lt; 16384) = 3, and chain index 3 costs 2, so the cached total
        /// is 9. A negative int32 takes a 10-byte varint.
        /// </summary>
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;

            size = 0;
            if (hasPort) {
              size += pb::CodedOutputStream.ComputeStringSize(1, Port);
            }
            if (hasSpeed) {
              size += pb::CodedOutputStream.ComputeInt32Size(2, Speed);
            }
            if (hasChainIndex) {
              size += pb::CodedOutputStream.ComputeInt32Size(3, ChainIndex);
            }
            memoizedSerializedSize = size;
            return size;
          }
        }

        /// <summary>
        /// Starts from the type's hash and XORs in the hash of each present field, so absent fields
        /// add nothing. An unset speed and an explicit 9600 can therefore hash differently, in line
        /// with Equals.
        /// </summary>
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
          if (hasPort) hash ^= port_.GetHashCode();
          if (hasSpeed) hash ^= speed_.GetHashCode();
          if (hasChainIndex) hash ^= chainIndex_.GetHashCode();
          return hash;
        }

        /// <summary>
        /// Two messages are equal only when every presence flag matches and every present value is
        /// equal. Values behind a false flag are ignored.
        /// </summary>
        public override bool Equals(object obj) {
          connection_serial_setting other = obj as connection_serial_setting;
          if (other == null) return false;
          if (hasPort != other.hasPort || (hasPort && !port_.Equals(other.port_))) return false;
          if (hasSpeed != other.hasSpeed || (hasSpeed && !speed_.Equals(other.speed_))) return false;
          if (hasChainIndex != other.hasChainIndex || (hasChainIndex && !chainIndex_.Equals(other.chainIndex_))) return false;
          return true;
        }

        /// <summary>
        /// Hands each field, with its presence flag, to PrintField in field-number order.
        /// </summary>
        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("port", hasPort, port_, writer);
          PrintField("speed", hasSpeed, speed_, writer);
          PrintField("chain_index", hasChainIndex, chainIndex_, writer);
        }

        /// <summary>
        /// Every ParseFrom overload starts a new builder, merges the input into it and returns
        /// BuildParsed. The registry overloads pass the extension registry along.
        /// </summary>
        public static connection_serial_setting ParseFrom(pb::ByteString data) {
          return ((Builder) CreateBuilder()).MergeFrom(data).BuildParsed();
        }
        public static connection_serial_setting ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder()).MergeFrom(data, extensionRegistry).BuildParsed();
        }
        public static connection_serial_setting ParseFrom(byte[] data) {
          return ((Builder) CreateBuilder()).MergeFrom(data).BuildParsed();
        }
        public static connection_serial_setting ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder()).MergeFrom(data, extensionRegistry).BuildParsed();
        }
        public static connection_serial_setting ParseFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder()).MergeFrom(input).BuildParsed();
        }
        public static connection_serial_setting ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder()).MergeFrom(input, extensionRegistry).BuildParsed();
        }
        /// <summary>
        /// The delimited forms expect a varint length prefix before the message bytes, so several
        /// messages can be read one after another from one stream.
        /// </summary>
        public static connection_serial_setting ParseDelimitedFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder()).MergeDelimitedFrom(input).BuildParsed();
        }
        public static connection_serial_setting ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder()).MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
        }
        public static connection_serial_setting ParseFrom(pb::ICodedInputStream input) {
          return ((Builder) CreateBuilder()).MergeFrom(input).BuildParsed();
        }
        public static connection_serial_setting ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder()).MergeFrom(input, extensionRegistry).BuildParsed();
        }
        /// <summary>
        /// Returns the same instance. Read-only status is tracked by the builder's flag, not by the
        /// message.
        /// </summary>
        private connection_serial_setting MakeReadOnly() {
          return this;
        }

        /// <summary>
        /// CreateBuilder() starts from the default instance. ToBuilder and CreateBuilder(prototype)
        /// share the given message and defer the copy until the first change.
        /// </summary>
        public static Builder CreateBuilder() { return new Builder(); }
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(connection_serial_setting prototype) {
          return new Builder(prototype);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed class Builder : pb::GeneratedBuilderLite<connection_serial_setting, Builder> {
          /// <summary>
          /// When true, result may be shared (the default instance, a prototype or an already built
          /// message) and must be copied before any write.
          /// </summary>
          private bool resultIsReadOnly;
          private connection_serial_setting result;

          protected override Builder ThisBuilder {
            get { return this; }
          }

          public Builder() {
            result = connection_serial_setting.DefaultInstance;
            resultIsReadOnly = true;
          }

          internal Builder(connection_serial_setting cloneFrom) {
            result = cloneFrom;
            resultIsReadOnly = true;
          }

          /// <summary>
          /// Clears the flag before MergeFrom(original) because MergeFrom itself calls
          /// PrepareBuilder; with the flag still set it would try to copy again. Because the merge
          /// copies only present fields, the copy keeps every presence flag exactly.
          /// </summary>
          private connection_serial_setting PrepareBuilder() {
            if (resultIsReadOnly) {
              connection_serial_setting original = result;
              result = new connection_serial_setting();
              resultIsReadOnly = false;
              MergeFrom(original);
            }
            return result;
          }

          public override bool IsInitialized {
            get { return result.IsInitialized; }
          }

          /// <summary>
          /// Goes through PrepareBuilder so the base class always receives a private, writable
          /// instance.
          /// </summary>
          protected override connection_serial_setting MessageBeingBuilt {
            get { return PrepareBuilder(); }
          }

          /// <summary>
          /// Instead of resetting each field, Clear points back at the shared default and marks it
          /// read-only.
          /// </summary>
          public override Builder Clear() {
            result = connection_serial_setting.DefaultInstance;
            resultIsReadOnly = true;
            return this;
          }

          /// <summary>
          /// A shared result can stay shared by the clone. A private one is copied through
          /// MergeFrom, so the two builders never write to the same instance.
          /// </summary>
          public override Builder Clone() {
            if (resultIsReadOnly) {
              return new Builder(result);
            } else {
              return new Builder().MergeFrom(result);
            }
          }

          public override connection_serial_setting DefaultInstanceForType {
            get { return config.Types.connection_serial_setting.DefaultInstance; }
          }

          /// <summary>
          /// Hands out result and sets the flag, so later setters on this builder copy first and
          /// leave the returned message unchanged. Calling it again with no changes in between
          /// returns the same instance.
          /// </summary>
          public override connection_serial_setting BuildPartial() {
            if (resultIsReadOnly) {
              return result;
            }
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }

          /// <summary>
          /// Messages of this type take the typed merge below; any other message is handed to the
          /// base implementation.
          /// </summary>
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is connection_serial_setting) {
              return MergeFrom((connection_serial_setting) other);
            } else {
              base.MergeFrom(other);
              return this;
            }
          }

          /// <summary>
          /// Only fields present in other overwrite this builder. For example, with speed 19200
          /// here and other carrying only a port, speed stays 19200. The shared default has no
          /// fields set, so merging it returns at once without copying.
          /// </summary>
          public override Builder MergeFrom(connection_serial_setting other) {
            if (other == config.Types.connection_serial_setting.DefaultInstance) return this;
            PrepareBuilder();
            if (other.HasPort) {
              // Assigns through the property setters so presence flags get set. SetPort rejects
              // null, but other.Port starts as "" and can only be set through SetPort, so it is
              // never null.
              Port = other.Port;
            }
            if (other.HasSpeed) {
              Speed = other.Speed;
            }
            if (other.HasChainIndex) {
              ChainIndex = other.ChainIndex;
            }
            return this;
          }

          /// <summary>
          /// Delegates to the registry overload with an empty registry.
          /// </summary>
          public override Builder MergeFrom(pb::ICodedInputStream input) {
            return MergeFrom(input, pb::ExtensionRegistry.Empty);
          }

          /// <summary>
          /// PrepareBuilder runs once up front, which lets the cases below write straight into
          /// result. The loop ends when ReadTag reports no more input.
          /// </summary>
          public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            PrepareBuilder();
            uint tag;
            string field_name;
            while (input.ReadTag(out tag, out field_name)) {
              // Tag 0 together with a name comes from readers that identify fields by name. The
              // name is mapped to its wire tag through the sorted names array, and an unknown name
              // goes to ParseUnknownField and is skipped.
              if(tag == 0 && field_name != null) {
                int field_ordinal = global::System.Array.BinarySearch(_connectionSerialSettingFieldNames, field_name, global::System.StringComparer.Ordinal);
                if(field_ordinal >= 0)
                  tag = _connectionSerialSettingFieldTags[field_ordinal];
                else {
                  ParseUnknownField(input, extensionRegistry, tag, field_name);
                  continue;
                }
              }
              switch (tag) {
                // Tag 0 with no name is never a valid field, so parsing stops with InvalidTag.
                case 0: {
                  throw pb::InvalidProtocolBufferException.InvalidTag();
                }
                default: {
                  // An end-group tag ends this message when it was read as a group, returning
                  // before any more input is consumed. Any other unrecognised tag is passed to
                  // ParseUnknownField.
                  if (pb::WireFormat.IsEndGroupTag(tag)) {
                    return this;
                  }
                  ParseUnknownField(input, extensionRegistry, tag, field_name);
                  break;
                }
                // The return value of ReadString becomes the presence flag, so a successful read
                // marks port as set.
                case 10: {
                  result.hasPort = input.ReadString(ref result.port_);
                  break;
                }
                case 16: {
                  // Each int32 read replaces any earlier value, so when a field appears twice the
                  // last value wins.
                  result.hasSpeed = input.ReadInt32(ref result.speed_);
                  break;
                }
                case 24: {
                  result.hasChainIndex = input.ReadInt32(ref result.chainIndex_);
                  break;
                }
              }
            }

            // Reached when input runs out rather than at an end-group tag.
            return this;
          }


          /// <summary>
          /// optional string port = 1;
          /// </summary>
          public bool HasPort {
            get { return result.hasPort; }
          }
          public string Port {
            get { return result.Port; }
            set { SetPort(value); }
          }
          /// <summary>
          /// The null check runs before PrepareBuilder, so a rejected call leaves the builder
          /// untouched and uncopied.
          /// </summary>
          public Builder SetPort(string value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasPort = true;
            result.port_ = value;
            return this;
          }
          public Builder ClearPort() {
            PrepareBuilder();
            result.hasPort = false;
            // A cleared port reads as "" again.
            result.port_ = "";
            return this;
          }

          /// <summary>
          /// optional int32 speed = 2 [default = 9600];
          /// </summary>
          public bool HasSpeed {
            get { return result.hasSpeed; }
          }
          public int Speed {
            get { return result.Speed; }
            set { SetSpeed(value); }
          }
          public Builder SetSpeed(int value) {
            PrepareBuilder();
            result.hasSpeed = true;
            result.speed_ = value;
            return this;
          }
          public Builder ClearSpeed() {
            PrepareBuilder();
            result.hasSpeed = false;
            // A cleared speed reads as the 9600 default again.
            result.speed_ = 9600;
            return this;
          }

          /// <summary>
          /// optional int32 chain_index = 3;
          /// </summary>
          public bool HasChainIndex {
            get { return result.hasChainIndex; }
          }
          public int ChainIndex {
            get { return result.ChainIndex; }
            set { SetChainIndex(value); }
          }
          public Builder SetChainIndex(int value) {
            PrepareBuilder();
            result.hasChainIndex = true;
            result.chainIndex_ = value;
            return this;
          }
          /// <summary>
          /// A cleared chain index reads as 0 again.
          /// </summary>
          public Builder ClearChainIndex() {
            PrepareBuilder();
            result.hasChainIndex = false;
            result.chainIndex_ = 0;
            return this;
          }
        }
        /// <summary>
        /// The result of the comparison is discarded. Reading the property forces PTZSettings'
        /// static initialization before this message type is used.
        /// </summary>
        static connection_serial_setting() {
          object.ReferenceEquals(PTZSettings.Descriptor, null);
        }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed partial class connection_ip_setting : pb::GeneratedMessageLite<connection_ip_setting, connection_ip_setting.Builder> {
        /// <summary>
        /// Private, so instances come only from the default instance and from Builder.
        /// </summary>
        private connection_ip_setting() { }
        /// <summary>
        /// The shared instance with no fields set, used by fresh builders and by Clear.
        /// </summary>
        private static readonly connection_ip_setting defaultInstance = new connection_ip_setting().MakeReadOnly();
        /// <summary>
        /// Sorted names for BinarySearch, matched by position to tags: address is 1&lt;&lt;3|2 = 10
        /// (string) and port is 2&lt;&lt;3|0 = 16 (varint).
        /// </summary>
        private static readonly string[] _connectionIpSettingFieldNames = new string[] { "address", "port" };
        private static readonly uint[] _connectionIpSettingFieldTags = new uint[] { 10, 16 };

        public static connection_ip_setting DefaultInstance {
          get { return defaultInstance; }
        }

        public override connection_ip_setting DefaultInstanceForType {
          get { return DefaultInstance; }
        }

        protected override connection_ip_setting ThisMessage {
          get { return this; }
        }

        #region Nested types

        #endregion

        /// <summary>
        /// optional string address = 1;
        /// </summary>
        public const int AddressFieldNumber = 1;
        private bool hasAddress;
        /// <summary>
        /// Starts as "" so Address is never null. HasAddress tells "never set" apart from an
        /// explicit empty string.
        /// </summary>
        private string address_ = "";
        public bool HasAddress {
          get { return hasAddress; }
        }
        public string Address {
          get { return address_; }
        }

        /// <summary>
        /// optional int32 port = 2 [default = 80];
        /// </summary>
        public const int PortFieldNumber = 2;
        private bool hasPort;
        /// <summary>
        /// Port reports 80 while unset, with HasPort false.
        /// </summary>
        private int port_ = 80;
        public bool HasPort {
          get { return hasPort; }
        }
        public int Port {
          get { return port_; }
        }

        /// <summary>
        /// Neither field is required, so the message always counts as initialized.
        /// </summary>
        public override bool IsInitialized {
          get {
            return true;
          }
        }

        /// <summary>
        /// Writes only flagged fields, address then port, taking names from positions 0 and 1 of
        /// the sorted names array.
        /// </summary>
        public override void WriteTo(pb::ICodedOutputStream output) {
          int size = SerializedSize;
          string[] field_names = _connectionIpSettingFieldNames;
          if (hasAddress) {
            output.WriteString(1, field_names[0], Address);
          }
          if (hasPort) {
            output.WriteInt32(2, field_names[1], Port);
          }
        }

        private int memoizedSerializedSize = -1;
        /// <summary>
        /// Example: a 9-character address costs 1 + 1 + 9 = 11 and port 80 costs 1 tag byte + 1
        /// varint byte (80 &lt; 128) = 2, so the total is 13. Port 8080 would cost 3.
        /// </summary>
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;

            size = 0;
            if (hasAddress) {
              size += pb::CodedOutputStream.ComputeStringSize(1, Address);
            }
            if (hasPort) {
              size += pb::CodedOutputStream.ComputeInt32Size(2, Port);
            }
            memoizedSerializedSize = size;
            return size;
          }
        }

        /// <summary>
        /// The type hash XORed with the hashes of present fields only, consistent with Equals
        /// ignoring absent values.
        /// </summary>
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
          if (hasAddress) hash ^= address_.GetHashCode();
          if (hasPort) hash ^= port_.GetHashCode();
          return hash;
        }

        /// <summary>
        /// Presence flags must match, and present values must be equal.
        /// </summary>
        public override bool Equals(object obj) {
          connection_ip_setting other = obj as connection_ip_setting;
          if (other == null) return false;
          if (hasAddress != other.hasAddress || (hasAddress && !address_.Equals(other.address_))) return false;
          if (hasPort != other.hasPort || (hasPort && !port_.Equals(other.port_))) return false;
          return true;
        }

        /// <summary>
        /// Hands each field, with its presence flag, to PrintField.
        /// </summary>
        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("address", hasAddress, address_, writer);
          PrintField("port", hasPort, port_, writer);
        }

        /// <summary>
        /// Each overload builds through a fresh Builder: MergeFrom, then BuildParsed.
        /// </summary>
        public static connection_ip_setting ParseFrom(pb::ByteString data) {
          return ((Builder) CreateBuilder()).MergeFrom(data).BuildParsed();
        }
        public static connection_ip_setting ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder()).MergeFrom(data, extensionRegistry).BuildParsed();
        }
        public static connection_ip_setting ParseFrom(byte[] data) {
          return ((Builder) CreateBuilder()).MergeFrom(data).BuildParsed();
        }
        public static connection_ip_setting ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder()).MergeFrom(data, extensionRegistry).BuildParsed();
        }
        public static connection_ip_setting ParseFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder()).MergeFrom(input).BuildParsed();
        }
        public static connection_ip_setting ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder()).MergeFrom(input, extensionRegistry).BuildParsed();
        }
        public static connection_ip_setting ParseDelimitedFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder()).MergeDelimitedFrom(input).BuildParsed();
        }
        public static connection_ip_setting ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder()).MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
        }
        public static connection_ip_setting ParseFrom(pb::ICodedInputStream input) {
          return ((Builder) CreateBuilder()).MergeFrom(input).BuildParsed();
        }
        public static connection_ip_setting ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder()).MergeFrom(input, extensionRegistry).BuildParsed();
        }
        /// <summary>
        /// Returns the same instance; immutability rests on the builder's read-only flag.
        /// </summary>
        private connection_ip_setting MakeReadOnly() {
          return this;
        }

        /// <summary>
        /// The prototype form shares the given message until the first change.
        /// </summary>
        public static Builder CreateBuilder() { return new Builder(); }
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(connection_ip_setting prototype) {
          return new Builder(prototype);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed partial class Builder : pb::GeneratedBuilderLite<connection_ip_setting, Builder> {
          /// <summary>
          /// True while result may be shared and must be copied before writing.
          /// </summary>
          private bool resultIsReadOnly;
          private connection_ip_setting result;

          protected override Builder ThisBuilder {
            get { return this; }
          }

          public Builder() {
            result = connection_ip_setting.DefaultInstance;
            resultIsReadOnly = true;
          }

          internal Builder(connection_ip_setting cloneFrom) {
            result = cloneFrom;
            resultIsReadOnly = true;
          }

          /// <summary>
          /// The flag is cleared before merging the original back in, because MergeFrom calls
          /// PrepareBuilder again; the merge keeps each presence flag.
          /// </summary>
          private connection_ip_setting PrepareBuilder() {
            if (resultIsReadOnly) {
              connection_ip_setting original = result;
              result = new connection_ip_setting();
              resultIsReadOnly = false;
              MergeFrom(original);
            }
            return result;
          }

          public override bool IsInitialized {
            get { return result.IsInitialized; }
          }

          protected override connection_ip_setting MessageBeingBuilt {
            get { return PrepareBuilder(); }
          }

          /// <summary>
          /// Points back at the shared default instead of resetting fields one at a time.
          /// </summary>
          public override Builder Clear() {
            result = connection_ip_setting.DefaultInstance;
            resultIsReadOnly = true;
            return this;
          }

          /// <summary>
          /// A private result is copied through MergeFrom so two builders never share a writable
          /// instance.
          /// </summary>
          public override Builder Clone() {
            if (resultIsReadOnly) {
              return new Builder(result);
            } else {
              return new Builder().MergeFrom(result);
            }
          }

          public override connection_ip_setting DefaultInstanceForType {
            get { return config.Types.connection_ip_setting.DefaultInstance; }
          }

          /// <summary>
          /// Returns result and marks it read-only, so later changes through this builder work on a
          /// copy.
          /// </summary>
          public override connection_ip_setting BuildPartial() {
            if (resultIsReadOnly) {
              return result;
            }
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }

          /// <summary>
          /// Same-type messages use the typed merge; anything else goes to the base implementation.
          /// </summary>
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is connection_ip_setting) {
              return MergeFrom((connection_ip_setting) other);
            } else {
              base.MergeFrom(other);
              return this;
            }
          }

          /// <summary>
          /// Copies only the fields present in other. Merging the empty default is a no-op and does
          /// not trigger a copy.
          /// </summary>
          public override Builder MergeFrom(connection_ip_setting other) {
            if (other == config.Types.connection_ip_setting.DefaultInstance) return this;
            PrepareBuilder();
            if (other.HasAddress) {
              Address = other.Address;
            }
            if (other.HasPort) {
              Port = other.Port;
            }
            return this;
          }

          /// <summary>
          /// Uses an empty extension registry.
          /// </summary>
          public override Builder MergeFrom(pb::ICodedInputStream input) {
            return MergeFrom(input, pb::ExtensionRegistry.Empty);
          }
        }
        /// <summary>
        /// Reading PTZSettings.Descriptor forces that type's static initialization first; the
        /// comparison result is unused.
        /// </summary>
        static connection_ip_setting() {
          object.ReferenceEquals(PTZSettings.Descriptor, null);
        }
      }
    }
  }
}

#endregion
