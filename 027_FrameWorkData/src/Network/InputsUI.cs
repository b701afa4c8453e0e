/*
 * Defines a protocol-buffer message that carries six repeated lists: two of input sources, two of
 * destinations holding a delay, one of record commands and one of NDI send commands. Each message
 * type comes in two parts. The message itself stays fixed once built. Its Builder holds a private
 * working copy, uses copy-on-write, and freezes that copy when BuildPartial hands it out. WriteTo
 * and SerializedSize turn a message into bytes in the protobuf wire format, keyed by tags that
 * equal field number times 8 plus the wire type. ParseFrom goes the other way through
 * Builder.MergeFrom, which switches on those tags. Static default instances are shared by all
 * builders as the empty starting state.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;

namespace FrameWork.Data.Network {
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class inputs_ui : Google.ProtocolBuffers.GeneratedMessageLite<inputs_ui, inputs_ui.Builder> {
    /// <summary>
    /// The constructor is private. Outside code gets instances only from DefaultInstance, from
    /// ParseFrom, or from a Builder, whose PrepareBuilder creates fresh ones before any write.
    /// </summary>
    private inputs_ui() { }
    /// <summary>
    /// This is the single shared empty message. MakeReadOnly freezes its six lists at type load, so
    /// a builder that starts from it must copy before adding anything.
    /// </summary>
    private static readonly inputs_ui defaultInstance = new inputs_ui().MakeReadOnly();
    /// <summary>
    /// These names must stay in ordinal sorted order, because MergeFrom finds a field by name with
    /// Array.BinarySearch. A name inserted out of order would make lookups for it and its
    /// neighbours fail, and the field would be treated as unknown.
    /// </summary>
    private static readonly string[] _inputsUiFieldNames = new string[] { "mixer_destinations", "mixer_mapping", "ndi_send_command", "record_command", "switcher_destinations", "switcher_mapping" };
    /// <summary>
    /// Each entry is the wire tag for the name at the same index in the names array, so the two
    /// arrays must be edited together. Every tag is field number times 8 plus wire type 2
    /// (length-delimited). For example, mixer_destinations is field 1110, and 1110*8+2 gives 8882.
    /// </summary>
    private static readonly uint[] _inputsUiFieldTags = new uint[] { 8882, 8010, 8026, 8018, 8802, 8002 };

    /// <summary>
    /// The getter returns the one shared frozen instance, so comparing a message against it by
    /// reference is a cheap test for "nothing set", as the builders' MergeFrom does.
    /// </summary>
    public static inputs_ui DefaultInstance {
      get { return defaultInstance; }
    }

    public override inputs_ui DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override inputs_ui ThisMessage {
      get { return this; }
    }
    
    /// <summary>
    /// The descriptor is read only for its side effect. Touching a static member of NetworkInputsUI
    /// makes the runtime run that class's static initialization before inputs_ui is first used.
    /// </summary>
    static inputs_ui() {
      _ = NetworkInputsUI.Descriptor;
    }

    #region Nested types
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static partial class Types {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed partial class source_type : Google.ProtocolBuffers.GeneratedMessageLite<source_type, source_type.Builder> {
        /// <summary>
        /// The constructor is private, so source_type instances come only from its default, from
        /// parsing, or from its Builder.
        /// </summary>
        private source_type() { }
        /// <summary>
        /// This is the shared empty source_type. Every field is unset, and builders start from it
        /// without copying until their first write.
        /// </summary>
        private static readonly source_type defaultInstance = new source_type().MakeReadOnly();
        /// <summary>
        /// These names are sorted ordinally for the binary search in MergeFrom, and they are not in
        /// field-number order. For example, hw_index sits at index 0 while input_id, the lowest
        /// field number, sits at index 1.
        /// </summary>
        private static readonly string[] _sourceTypeFieldNames = new string[] { "hw_index", "input_id", "ip_address", "machine_name", "online", "type" };
        /// <summary>
        /// Each tag is the field number times 8 plus the wire type: 0 for varints, 2 for strings.
        /// So input_id, field 10 as a string, gives 82. Type, field 20 as a varint enum, gives 160.
        /// hw_index, field 30, gives 240.
        /// </summary>
        private static readonly uint[] _sourceTypeFieldTags = new uint[] { 240, 82, 322, 402, 480, 160 };
        #region Nested types
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static partial class Types {
          /// <summary>
          /// The enum has two numeric values, 0 and 1. An unset Type reads as 0 (type_net), because
          /// type_ starts at the enum's zero value, and ClearType also resets to it.
          /// </summary>
          public enum e_type {
            type_net = 0,
            type_hw = 1,
            // The names 041's network input panel uses.
            NETWORK = type_net,
            /// <summary>
            /// NETWORK and HARDWARE are the same numbers as type_net and type_hw. Code cannot tell
            /// the two spellings apart, and a switch listing both as separate cases would not
            /// compile.
            /// </summary>
            HARDWARE = type_hw,
          }
        }
        #endregion
        
        public static source_type DefaultInstance {
          get { return defaultInstance; }
        }
        
        public override source_type DefaultInstanceForType {
          get { return DefaultInstance; }
        }
        
        protected override source_type ThisMessage {
          get { return this; }
        }
        
        /// <summary>
        /// The static constructor forces NetworkInputsUI's static initialization before source_type
        /// is first used, the same way the outer message does.
        /// </summary>
        static source_type() {
          _ = NetworkInputsUI.Descriptor;
        }
        
        /// <summary>
        /// Field numbers are part of the wire format. Changing one changes the tag in MergeFrom's
        /// switch and the numbers passed to WriteTo and SerializedSize, all of which must agree.
        /// </summary>
        public const int InputIdFieldNumber = 10;
        private bool hasInputId;
        /// <summary>
        /// InputId reads as an empty string when unset. HasInputId is the only way to tell an
        /// absent field from one set to an empty string.
        /// </summary>
        private string inputId_ = "";
        public bool HasInputId {
          get { return hasInputId; }
        }
        public string InputId {
          get { return inputId_; }
        }
        
        public const int TypeFieldNumber = 20;
        private bool hasType;
        /// <summary>
        /// type_ starts at the enum's zero value, type_net. A message that never set Type therefore
        /// still reports type_net, with HasType false.
        /// </summary>
        private global::FrameWork.Data.Network.inputs_ui.Types.source_type.Types.e_type type_;
        public bool HasType {
          get { return hasType; }
        }
        public global::FrameWork.Data.Network.inputs_ui.Types.source_type.Types.e_type Type {
          get { return type_; }
        }
        
        public const int HwIndexFieldNumber = 30;
        private bool hasHwIndex;
        /// <summary>
        /// hwIndex_ starts at -1 rather than 0, so an unset HwIndex reads -1. ClearHwIndex on the
        /// builder restores the same -1.
        /// </summary>
        private int hwIndex_ = -1;
        public bool HasHwIndex {
          get { return hasHwIndex; }
        }
        public int HwIndex {
          get { return hwIndex_; }
        }
        
        public const int IpAddressFieldNumber = 40;
        private bool hasIpAddress;
        /// <summary>
        /// IpAddress defaults to an empty string. Only HasIpAddress shows whether the sender
        /// supplied a value.
        /// </summary>
        private string ipAddress_ = "";
        public bool HasIpAddress {
          get { return hasIpAddress; }
        }
        public string IpAddress {
          get { return ipAddress_; }
        }
        
        public const int MachineNameFieldNumber = 50;
        private bool hasMachineName;
        private string machineName_ = "";
        public bool HasMachineName {
          get { return hasMachineName; }
        }
        public string MachineName {
          get { return machineName_; }
        }
        
        public const int OnlineFieldNumber = 60;
        private bool hasOnline;
        /// <summary>
        /// online_ starts false. A message that never set Online and one that set it to false read
        /// the same, and differ only in HasOnline, Equals and the bytes written.
        /// </summary>
        private bool online_ = false;
        public bool HasOnline {
          get { return hasOnline; }
        }
        public bool Online {
          get { return online_; }
        }
        
        /// <summary>
        /// This always returns true because no field is checked. Build and BuildParsed therefore
        /// never reject a source_type for missing fields.
        /// </summary>
        public override bool IsInitialized {
          get {
            return true;
          }
        }
        
        /// <summary>
        /// Only fields whose has-flag is set are written, in ascending field-number order (10, 20,
        /// 30, 40, 50, 60). Each field_names index picks the sorted-array position of that field's
        /// name; for example, index 5 is "type".
        /// </summary>
        public override void WriteTo(pb::ICodedOutputStream output) {
          int size = SerializedSize;
          string[] field_names = _sourceTypeFieldNames;
          if (hasInputId) {
            output.WriteString(10, field_names[1], InputId);
          }
          if (hasType) {
            // The enum is passed both as its number, which goes on the wire as a varint, and as
            // the enum value itself.
            output.WriteEnum(20, field_names[5], (int) Type, Type);
          }
          if (hasHwIndex) {
            output.WriteInt32(30, field_names[0], HwIndex);
          }
          if (hasIpAddress) {
            output.WriteString(40, field_names[2], IpAddress);
          }
          if (hasMachineName) {
            output.WriteString(50, field_names[3], MachineName);
          }
          if (hasOnline) {
            output.WriteBool(60, field_names[4], Online);
          }
        }
        
        /// <summary>
        /// The cache starts at -1 rather than 0 because 0 is a real size: a source_type with no
        /// field set serializes to zero bytes.
        /// </summary>
        private int memoizedSerializedSize = -1;
        /// <summary>
        /// The size is the sum, over set fields only, of tag bytes plus value bytes. For example,
        /// with only Online set, tag 480 needs two varint bytes and the bool needs one, for 3
        /// bytes.
        /// </summary>
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;
            
            size = 0;
            if (hasInputId) {
              size += pb::CodedOutputStream.ComputeStringSize(10, InputId);
            }
            if (hasType) {
              size += pb::CodedOutputStream.ComputeEnumSize(20, (int) Type);
            }
            if (hasHwIndex) {
              size += pb::CodedOutputStream.ComputeInt32Size(30, HwIndex);
            }
            if (hasIpAddress) {
              size += pb::CodedOutputStream.ComputeStringSize(40, IpAddress);
            }
            if (hasMachineName) {
              size += pb::CodedOutputStream.ComputeStringSize(50, MachineName);
            }
            if (hasOnline) {
              size += pb::CodedOutputStream.ComputeBoolSize(60, Online);
            }
            // The total is cached after the first computation, and later calls return it without
            // walking the fields again.
            memoizedSerializedSize = size;
            return size;
          }
        }
        /// <summary>
        /// The hash starts from the runtime type's hash and XORs in the hash of each set field.
        /// Unset fields add nothing, which matches Equals ignoring the stored value of an unset
        /// field.
        /// </summary>
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
          if (hasInputId) hash ^= inputId_.GetHashCode();
          if (hasType) hash ^= type_.GetHashCode();
          if (hasHwIndex) hash ^= hwIndex_.GetHashCode();
          if (hasIpAddress) hash ^= ipAddress_.GetHashCode();
          if (hasMachineName) hash ^= machineName_.GetHashCode();
          if (hasOnline) hash ^= online_.GetHashCode();
          return hash;
        }
        
        /// <summary>
        /// Each field must agree on presence, and values are compared only when both sides have the
        /// field. So a HwIndex explicitly set to -1 is not equal to a HwIndex never set, although
        /// both read -1.
        /// </summary>
        public override bool Equals(object obj) {
          source_type other = obj as source_type;
          if (other == null) return false;
          if (hasInputId != other.hasInputId || (hasInputId && !inputId_.Equals(other.inputId_))) return false;
          if (hasType != other.hasType || (hasType && !type_.Equals(other.type_))) return false;
          if (hasHwIndex != other.hasHwIndex || (hasHwIndex && !hwIndex_.Equals(other.hwIndex_))) return false;
          if (hasIpAddress != other.hasIpAddress || (hasIpAddress && !ipAddress_.Equals(other.ipAddress_))) return false;
          if (hasMachineName != other.hasMachineName || (hasMachineName && !machineName_.Equals(other.machineName_))) return false;
          if (hasOnline != other.hasOnline || (hasOnline && !online_.Equals(other.online_))) return false;
          return true;
        }
        
        /// <summary>
        /// Each field's text name, presence flag and value are passed to PrintField in field-number
        /// order, the same order WriteTo uses.
        /// </summary>
        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("input_id", hasInputId, inputId_, writer);
          PrintField("type", hasType, type_, writer);
          PrintField("hw_index", hasHwIndex, hwIndex_, writer);
          PrintField("ip_address", hasIpAddress, ipAddress_, writer);
          PrintField("machine_name", hasMachineName, machineName_, writer);
          PrintField("online", hasOnline, online_, writer);
        }
        #region MergeFrom various methods
        /// <summary>
        /// Every ParseFrom overload follows the same path: a fresh builder from the shared default,
        /// MergeFrom from the input, then BuildParsed to return the frozen message.
        /// </summary>
        public static source_type ParseFrom(pb::ByteString data) {
          return source_type.CreateBuilder().MergeFrom(data).BuildParsed();
        }
        /// <summary>
        /// The registry is passed through MergeFrom to ParseUnknownField, which is where tags not
        /// listed in the switch end up.
        /// </summary>
        public static source_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          return source_type.CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
        }
        public static source_type ParseFrom(byte[] data) {
          return source_type.CreateBuilder().MergeFrom(data).BuildParsed();
        }
        public static source_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return source_type.CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
        }
        public static source_type ParseFrom(global::System.IO.Stream input) {
          return source_type.CreateBuilder().MergeFrom(input).BuildParsed();
        }
        public static source_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return source_type.CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
        }
        /// <summary>
        /// The delimited variants read a length prefix before the message body, so several messages
        /// can be stored back to back in one stream and read one at a time.
        /// </summary>
        public static source_type ParseDelimitedFrom(global::System.IO.Stream input) {
          return source_type.CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
        }
        public static source_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return source_type.CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
        }
        public static source_type ParseFrom(pb::ICodedInputStream input) {
          return source_type.CreateBuilder().MergeFrom(input).BuildParsed();
        }
        public static source_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          return source_type.CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
        }
        #endregion
        /// <summary>
        /// source_type has no list fields to freeze, so this returns the instance unchanged. It
        /// stays fixed only because its builder switches to copy-on-write once it has handed the
        /// instance out.
        /// </summary>
        private source_type MakeReadOnly() {
          return this;
        }

        /// <summary>
        /// A new builder points at the shared default. ToBuilder points at this message, and
        /// neither copies anything until the first write.
        /// </summary>
        public static Builder CreateBuilder() { return new Builder(); }
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(source_type prototype) {
          return new Builder(prototype);
        }


        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed partial class Builder : Google.ProtocolBuffers.GeneratedBuilderLite<source_type, Builder> {
          /// <summary>
          /// This flag is true while result is shared: the default instance, a prototype passed in,
          /// or a message already returned by BuildPartial. Any write must first go through
          /// PrepareBuilder, which replaces result with a private copy.
          /// </summary>
          private bool resultIsReadOnly;
          /// <summary>
          /// This is the message under construction. Builder setters write its private fields
          /// directly once PrepareBuilder has made it writable.
          /// </summary>
          private source_type result;

          protected override Builder ThisBuilder {
            get { return this; }
          }
          
          public Builder() {
            result = source_type.DefaultInstance;
            resultIsReadOnly = true;
          }
          
          /// <summary>
          /// The prototype instance is shared rather than copied, and marked read-only so that the
          /// first edit copies it and leaves the prototype as it was.
          /// </summary>
          internal Builder(source_type cloneFrom) {
            result = cloneFrom;
            resultIsReadOnly = true;
          }
          
          /// <summary>
          /// The flag is cleared before MergeFrom(original) runs, because MergeFrom calls
          /// PrepareBuilder again. With the flag still true, that call would copy again and recurse
          /// without end. When original is the default instance, MergeFrom returns at once and the
          /// new instance stays empty.
          /// </summary>
          private source_type PrepareBuilder() {
            if (resultIsReadOnly) {
              source_type original = result;
              result = new source_type();
              resultIsReadOnly = false;
              MergeFrom(original);
            }
            return result;
          }
          
          public override bool IsInitialized {
            get { return result.IsInitialized; }
          }
          
          /// <summary>
          /// The base builder reaches the message through this property, so anything it writes
          /// lands in a private writable instance, never in a shared one.
          /// </summary>
          protected override source_type MessageBeingBuilt {
            get { return PrepareBuilder(); }
          }
          
          /// <summary>
          /// Clear points result back at the shared default instead of resetting fields. A message
          /// already returned by BuildPartial keeps its values.
          /// </summary>
          public override Builder Clear() {
            result = source_type.DefaultInstance;
            resultIsReadOnly = true;
            return this;
          }
          
          /// <summary>
          /// A read-only result can be shared by both builders, since each copies before writing. A
          /// writable one is copied field by field, so two builders never edit the same object.
          /// </summary>
          public override Builder Clone() {
            if (resultIsReadOnly) {
              return new Builder(result);
            } else {
              return new Builder().MergeFrom(result);
            }
          }
          
          public override source_type DefaultInstanceForType {
            get { return global::FrameWork.Data.Network.inputs_ui.Types.source_type.DefaultInstance; }
          }
          
          /// <summary>
          /// This marks result read-only before returning it, so the builder's next setter copies
          /// instead of changing the returned message. Calling it twice with no edits in between
          /// returns the same instance.
          /// </summary>
          public override source_type BuildPartial() {
            if (resultIsReadOnly) {
              return result;
            }
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }
          
          /// <summary>
          /// A source_type argument takes the typed merge below; any other message type is handed
          /// to the base class.
          /// </summary>
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is source_type) {
              return MergeFrom((source_type) other);
            } else {
              base.MergeFrom(other);
              return this;
            }
          }
          
          /// <summary>
          /// Only the fields that other has set are copied, each overwriting ours, and fields other
          /// lacks keep our values. For example, if ours has HwIndex 2 and other has only Online,
          /// HwIndex stays 2. The reference check skips the copy when merging the empty default.
          /// </summary>
          public override Builder MergeFrom(source_type other) {
            if (other == global::FrameWork.Data.Network.inputs_ui.Types.source_type.DefaultInstance) return this;
            PrepareBuilder();
            if (other.HasInputId) {
              InputId = other.InputId;
            }
            if (other.HasType) {
              Type = other.Type;
            }
            if (other.HasHwIndex) {
              HwIndex = other.HwIndex;
            }
            if (other.HasIpAddress) {
              IpAddress = other.IpAddress;
            }
            if (other.HasMachineName) {
              MachineName = other.MachineName;
            }
            if (other.HasOnline) {
              Online = other.Online;
            }
            return this;
          }
          
          /// <summary>
          /// This overload merges with the empty extension registry.
          /// </summary>
          public override Builder MergeFrom(pb::ICodedInputStream input) {
            return MergeFrom(input, pb::ExtensionRegistry.Empty);
          }
          
          /// <summary>
          /// Tags are read until the input ends or an end-group tag appears. Each recognized tag
          /// overwrites the matching field, so if a field appears twice, the later value wins.
          /// </summary>
          public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            PrepareBuilder();
            uint tag;
            string field_name;
            while (input.ReadTag(out tag, out field_name)) {
              // A zero tag that comes with a field name means the input identified the field by
              // name. The name is turned into its wire tag through the sorted names array. An
              // unknown name goes to ParseUnknownField and the loop moves to the next field.
              if(tag == 0 && field_name != null) {
                int field_ordinal = global::System.Array.BinarySearch(_sourceTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
                if(field_ordinal >= 0)
                  tag = _sourceTypeFieldTags[field_ordinal];
                else {
                  ParseUnknownField(input, extensionRegistry, tag, field_name);
                  continue;
                }
              }
              switch (tag) {
                // A zero tag without a name is not a valid field key, so parsing stops with an
                // exception.
                case 0: {
                  throw pb::InvalidProtocolBufferException.InvalidTag();
                }
                default: {
                  // An end-group tag ends this message when it was read as a nested group. Any
                  // other unlisted tag is passed to ParseUnknownField.
                  if (pb::WireFormat.IsEndGroupTag(tag)) {
                    return this;
                  }
                  ParseUnknownField(input, extensionRegistry, tag, field_name);
                  break;
                }
                // Each read helper's bool result becomes the has-flag, so the field counts as
                // present only when the read reports success.
                case 82: {
                  result.hasInputId = input.ReadString(ref result.inputId_);
                  break;
                }
                case 160: {
                  object unknown;
                  // hasType is set only when ReadEnum returns true. On a false result, both the
                  // flag and any Type set earlier stay as they were.
                  if(input.ReadEnum(ref result.type_, out unknown)) {
                    result.hasType = true;
                  }
                  break;
                }
                case 240: {
                  // Tag 240 is field 30 as a varint, read as a signed 32-bit value, so a negative
                  // index such as -1 can come over the wire.
                  result.hasHwIndex = input.ReadInt32(ref result.hwIndex_);
                  break;
                }
                case 322: {
                  result.hasIpAddress = input.ReadString(ref result.ipAddress_);
                  break;
                }
                case 402: {
                  result.hasMachineName = input.ReadString(ref result.machineName_);
                  break;
                }
                case 480: {
                  result.hasOnline = input.ReadBool(ref result.online_);
                  break;
                }
              }
            }
            
            // Reaching the end of input ends the merge normally. The builder is returned so that
            // BuildParsed can be chained on.
            return this;
          }
          
          
          #region Properties
          /// <summary>
          /// Builder getters read result directly without calling PrepareBuilder, so reading never
          /// causes a copy.
          /// </summary>
          public bool HasInputId {
            get { return result.hasInputId; }
          }
          public string InputId {
            get { return result.InputId; }
            set { SetInputId(value); }
          }
          /// <summary>
          /// The null check runs before PrepareBuilder, so a null argument throws without copying
          /// or changing anything. Null is never stored; an absent field is shown by the has-flag
          /// instead.
          /// </summary>
          public Builder SetInputId(string value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasInputId = true;
            result.inputId_ = value;
            return this;
          }
          /// <summary>
          /// Clearing resets both flag and value, so the field is left out of WriteTo and InputId
          /// reads an empty string again.
          /// </summary>
          public Builder ClearInputId() {
            PrepareBuilder();
            result.hasInputId = false;
            result.inputId_ = "";
            return this;
          }
          
          public bool HasType {
            get { return result.hasType; }
          }
          public global::FrameWork.Data.Network.inputs_ui.Types.source_type.Types.e_type Type {
            get { return result.Type; }
            set { SetType(value); }
          }
          /// <summary>
          /// Enums need no null check. Any value of the enum type, including the NETWORK and
          /// HARDWARE aliases, is stored as its number.
          /// </summary>
          public Builder SetType(global::FrameWork.Data.Network.inputs_ui.Types.source_type.Types.e_type value) {
            PrepareBuilder();
            result.hasType = true;
            result.type_ = value;
            return this;
          }
          /// <summary>
          /// The reset value is type_net, the same as an unset field reads, so after clearing, only
          /// HasType shows the difference.
          /// </summary>
          public Builder ClearType() {
            PrepareBuilder();
            result.hasType = false;
            result.type_ = global::FrameWork.Data.Network.inputs_ui.Types.source_type.Types.e_type.type_net;
            return this;
          }
          
          public bool HasHwIndex {
            get { return result.hasHwIndex; }
          }
          public int HwIndex {
            get { return result.HwIndex; }
            set { SetHwIndex(value); }
          }
          /// <summary>
          /// Any int is accepted, including -1, which then counts as present even though it matches
          /// the unset reading.
          /// </summary>
          public Builder SetHwIndex(int value) {
            PrepareBuilder();
            result.hasHwIndex = true;
            result.hwIndex_ = value;
            return this;
          }
          /// <summary>
          /// The -1 here matches the field's initial value, so a cleared builder and a fresh one
          /// read the same HwIndex.
          /// </summary>
          public Builder ClearHwIndex() {
            PrepareBuilder();
            result.hasHwIndex = false;
            result.hwIndex_ = -1;
            return this;
          }
          
          public bool HasIpAddress {
            get { return result.hasIpAddress; }
          }
          public string IpAddress {
            get { return result.IpAddress; }
            set { SetIpAddress(value); }
          }
          /// <summary>
          /// A null IP address throws here. Use ClearIpAddress to remove the field.
          /// </summary>
          public Builder SetIpAddress(string value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasIpAddress = true;
            result.ipAddress_ = value;
            return this;
          }
          public Builder ClearIpAddress() {
            PrepareBuilder();
            result.hasIpAddress = false;
            result.ipAddress_ = "";
            return this;
          }
          
          public bool HasMachineName {
            get { return result.hasMachineName; }
          }
          public string MachineName {
            get { return result.MachineName; }
            set { SetMachineName(value); }
          }
          /// <summary>
          /// A null machine name is rejected the same way before the builder copies.
          /// </summary>
          public Builder SetMachineName(string value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasMachineName = true;
            result.machineName_ = value;
            return this;
          }
          public Builder ClearMachineName() {
            PrepareBuilder();
            result.hasMachineName = false;
            result.machineName_ = "";
            return this;
          }
          
          public bool HasOnline {
            get { return result.hasOnline; }
          }
          public bool Online {
            get { return result.Online; }
            set { SetOnline(value); }
          }
          /// <summary>
          /// Setting false still marks Online present, so it is written and compared, unlike a
          /// never-set Online.
          /// </summary>
          public Builder SetOnline(bool value) {
            PrepareBuilder();
            result.hasOnline = true;
            result.online_ = value;
            return this;
          }
          /// <summary>
          /// Clearing removes the field from output and resets the value to false.
          /// </summary>
          public Builder ClearOnline() {
            PrepareBuilder();
            result.hasOnline = false;
            result.online_ = false;
            return this;
          }
          #endregion
        }
      }
    }
    #endregion
    
    
    /// <summary>
    /// Field 1000 goes on the wire with tag 8002 (1000*8+2). Entries are kept in arrival order, and
    /// duplicates are allowed.
    /// </summary>
    public const int SwitcherMappingFieldNumber = 1000;
    /// <summary>
    /// The list is created empty for each instance. MakeReadOnly freezes it in place once the
    /// message is built, so the list of a built message no longer accepts changes.
    /// </summary>
    private pbc::PopsicleList<global::FrameWork.Data.Network.inputs_ui.Types.source_type> switcherMapping_ = new pbc::PopsicleList<global::FrameWork.Data.Network.inputs_ui.Types.source_type>();
    /// <summary>
    /// The IList returned is the message's own list object, not a copy.
    /// </summary>
    public scg::IList<global::FrameWork.Data.Network.inputs_ui.Types.source_type> SwitcherMappingList {
      get { return switcherMapping_; }
    }
    public int SwitcherMappingCount {
      get { return switcherMapping_.Count; }
    }
    /// <summary>
    /// The index must lie between 0 and SwitcherMappingCount minus 1; the list indexer rejects
    /// anything else.
    /// </summary>
    public global::FrameWork.Data.Network.inputs_ui.Types.source_type GetSwitcherMapping(int index) {
      return switcherMapping_[index];
    }
    
    /// <summary>
    /// Field 1001, wire tag 8010. It holds the same element type as the switcher list but is a
    /// separate field.
    /// </summary>
    public const int MixerMappingFieldNumber = 1001;
    private pbc::PopsicleList<global::FrameWork.Data.Network.inputs_ui.Types.source_type> mixerMapping_ = new pbc::PopsicleList<global::FrameWork.Data.Network.inputs_ui.Types.source_type>();
    public scg::IList<global::FrameWork.Data.Network.inputs_ui.Types.source_type> MixerMappingList {
      get { return mixerMapping_; }
    }
    public int MixerMappingCount {
      get { return mixerMapping_.Count; }
    }
    public global::FrameWork.Data.Network.inputs_ui.Types.source_type GetMixerMapping(int index) {
      return mixerMapping_[index];
    }
    
    /// <summary>
    /// Field 1100, wire tag 8802. The elements are destination_type messages, each carrying an
    /// optional Delay.
    /// </summary>
    public const int SwitcherDestinationsFieldNumber = 1100;
    private pbc::PopsicleList<global::FrameWork.Data.Network.inputs_ui.Types.destination_type> switcherDestinations_ = new pbc::PopsicleList<global::FrameWork.Data.Network.inputs_ui.Types.destination_type>();
    public scg::IList<global::FrameWork.Data.Network.inputs_ui.Types.destination_type> SwitcherDestinationsList {
      get { return switcherDestinations_; }
    }
    public int SwitcherDestinationsCount {
      get { return switcherDestinations_.Count; }
    }
    public global::FrameWork.Data.Network.inputs_ui.Types.destination_type GetSwitcherDestinations(int index) {
      return switcherDestinations_[index];
    }
    
    /// <summary>
    /// Field 1110, wire tag 8882, the highest field number in the message, so WriteTo emits it
    /// last.
    /// </summary>
    public const int MixerDestinationsFieldNumber = 1110;
    private pbc::PopsicleList<global::FrameWork.Data.Network.inputs_ui.Types.destination_type> mixerDestinations_ = new pbc::PopsicleList<global::FrameWork.Data.Network.inputs_ui.Types.destination_type>();
    public scg::IList<global::FrameWork.Data.Network.inputs_ui.Types.destination_type> MixerDestinationsList {
      get { return mixerDestinations_; }
    }
    public int MixerDestinationsCount {
      get { return mixerDestinations_.Count; }
    }
    public global::FrameWork.Data.Network.inputs_ui.Types.destination_type GetMixerDestinations(int index) {
      return mixerDestinations_[index];
    }
    
    /// <summary>
    /// Field 1002, wire tag 8018. Each element is a record_command_type.
    /// </summary>
    public const int RecordCommandFieldNumber = 1002;
    private pbc::PopsicleList<global::FrameWork.Data.Network.inputs_ui.Types.record_command_type> recordCommand_ = new pbc::PopsicleList<global::FrameWork.Data.Network.inputs_ui.Types.record_command_type>();
    public scg::IList<global::FrameWork.Data.Network.inputs_ui.Types.record_command_type> RecordCommandList {
      get { return recordCommand_; }
    }
    public int RecordCommandCount {
      get { return recordCommand_.Count; }
    }
    public global::FrameWork.Data.Network.inputs_ui.Types.record_command_type GetRecordCommand(int index) {
      return recordCommand_[index];
    }
    
    /// <summary>
    /// Field 1003, wire tag 8026. Each element is an ndi_send_command_type.
    /// </summary>
    public const int NdiSendCommandFieldNumber = 1003;
    private pbc::PopsicleList<global::FrameWork.Data.Network.inputs_ui.Types.ndi_send_command_type> ndiSendCommand_ = new pbc::PopsicleList<global::FrameWork.Data.Network.inputs_ui.Types.ndi_send_command_type>();
    public scg::IList<global::FrameWork.Data.Network.inputs_ui.Types.ndi_send_command_type> NdiSendCommandList {
      get { return ndiSendCommand_; }
    }
    public int NdiSendCommandCount {
      get { return ndiSendCommand_.Count; }
    }
    public global::FrameWork.Data.Network.inputs_ui.Types.ndi_send_command_type GetNdiSendCommand(int index) {
      return ndiSendCommand_[index];
    }
    
    /// <summary>
    /// This always returns true, and the list elements are not inspected, so building never fails
    /// on content.
    /// </summary>
    public override bool IsInitialized {
      get {
        return true;
      }
    }
    
    /// <summary>
    /// A list is written only when it is non-empty, in ascending field-number order: 1000, 1001,
    /// 1002, 1003, 1100, 1110. The field_names index picks each list's name from the sorted array;
    /// for example, switcher_mapping is index 5.
    /// </summary>
    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _inputsUiFieldNames;
      if (switcherMapping_.Count > 0) {
        output.WriteMessageArray(1000, field_names[5], switcherMapping_);
      }
      if (mixerMapping_.Count > 0) {
        output.WriteMessageArray(1001, field_names[1], mixerMapping_);
      }
      if (recordCommand_.Count > 0) {
        output.WriteMessageArray(1002, field_names[3], recordCommand_);
      }
      if (ndiSendCommand_.Count > 0) {
        output.WriteMessageArray(1003, field_names[2], ndiSendCommand_);
      }
      if (switcherDestinations_.Count > 0) {
        output.WriteMessageArray(1100, field_names[4], switcherDestinations_);
      }
      if (mixerDestinations_.Count > 0) {
        output.WriteMessageArray(1110, field_names[0], mixerDestinations_);
      }
    }
    
    /// <summary>
    /// The cache uses -1 as "not yet computed", because an inputs_ui with all six lists empty has a
    /// real size of 0.
    /// </summary>
    private int memoizedSerializedSize = -1;
    /// <summary>
    /// Each element adds its tag bytes, a length prefix and its own SerializedSize. For example,
    /// one switcher mapping with only Online set has a 3-byte body, plus 2 bytes for tag 8002 and 1
    /// for the length, giving 6 bytes. The lists are summed in a different order than WriteTo uses,
    /// which leaves the total unchanged.
    /// </summary>
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        foreach (global::FrameWork.Data.Network.inputs_ui.Types.source_type element in SwitcherMappingList) {
          size += pb::CodedOutputStream.ComputeMessageSize(1000, element);
        }
        foreach (global::FrameWork.Data.Network.inputs_ui.Types.source_type element in MixerMappingList) {
          size += pb::CodedOutputStream.ComputeMessageSize(1001, element);
        }
        foreach (global::FrameWork.Data.Network.inputs_ui.Types.destination_type element in SwitcherDestinationsList) {
          size += pb::CodedOutputStream.ComputeMessageSize(1100, element);
        }
        foreach (global::FrameWork.Data.Network.inputs_ui.Types.destination_type element in MixerDestinationsList) {
          size += pb::CodedOutputStream.ComputeMessageSize(1110, element);
        }
        foreach (global::FrameWork.Data.Network.inputs_ui.Types.record_command_type element in RecordCommandList) {
          size += pb::CodedOutputStream.ComputeMessageSize(1002, element);
        }
        foreach (global::FrameWork.Data.Network.inputs_ui.Types.ndi_send_command_type element in NdiSendCommandList) {
          size += pb::CodedOutputStream.ComputeMessageSize(1003, element);
        }
        // The total is cached, so later calls to SerializedSize, including the one at the start of
        // WriteTo, skip the walk over every element.
        memoizedSerializedSize = size;
        return size;
      }
    }
    /// <summary>
    /// The hash XORs the element hashes onto the type's hash, so element order within a list does
    /// not change it, and two equal elements cancel. For example, a list holding [a, a] hashes like
    /// an empty one. Equal messages still get equal hashes.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      foreach(global::FrameWork.Data.Network.inputs_ui.Types.source_type i in switcherMapping_)
        hash ^= i.GetHashCode();
      foreach(global::FrameWork.Data.Network.inputs_ui.Types.source_type i in mixerMapping_)
        hash ^= i.GetHashCode();
      foreach(global::FrameWork.Data.Network.inputs_ui.Types.destination_type i in switcherDestinations_)
        hash ^= i.GetHashCode();
      foreach(global::FrameWork.Data.Network.inputs_ui.Types.destination_type i in mixerDestinations_)
        hash ^= i.GetHashCode();
      foreach(global::FrameWork.Data.Network.inputs_ui.Types.record_command_type i in recordCommand_)
        hash ^= i.GetHashCode();
      foreach(global::FrameWork.Data.Network.inputs_ui.Types.ndi_send_command_type i in ndiSendCommand_)
        hash ^= i.GetHashCode();
      return hash;
    }
    
    /// <summary>
    /// Lists are compared by count first and then index by index, so the same elements in a
    /// different order make two messages unequal.
    /// </summary>
    public override bool Equals(object obj) {
      inputs_ui other = obj as inputs_ui;
      if (other == null) return false;
      if(switcherMapping_.Count != other.switcherMapping_.Count) return false;
      for (int ix=0; ix < switcherMapping_.Count; ix++) {
        if(!switcherMapping_[ix].Equals(other.switcherMapping_[ix])) return false;
      }
      if(mixerMapping_.Count != other.mixerMapping_.Count) return false;
      for (int ix=0; ix < mixerMapping_.Count; ix++) {
        if(!mixerMapping_[ix].Equals(other.mixerMapping_[ix])) return false;
      }
      if(switcherDestinations_.Count != other.switcherDestinations_.Count) return false;
      for (int ix=0; ix < switcherDestinations_.Count; ix++) {
        if(!switcherDestinations_[ix].Equals(other.switcherDestinations_[ix])) return false;
      }
      if(mixerDestinations_.Count != other.mixerDestinations_.Count) return false;
      for (int ix=0; ix < mixerDestinations_.Count; ix++) {
        if(!mixerDestinations_[ix].Equals(other.mixerDestinations_[ix])) return false;
      }
      if(recordCommand_.Count != other.recordCommand_.Count) return false;
      for (int ix=0; ix < recordCommand_.Count; ix++) {
        if(!recordCommand_[ix].Equals(other.recordCommand_[ix])) return false;
      }
      if(ndiSendCommand_.Count != other.ndiSendCommand_.Count) return false;
      for (int ix=0; ix < ndiSendCommand_.Count; ix++) {
        if(!ndiSendCommand_[ix].Equals(other.ndiSendCommand_[ix])) return false;
      }
      return true;
    }
    
    /// <summary>
    /// The lists are printed in field-number order: 1000 to 1003, then 1100 and 1110.
    /// </summary>
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("switcher_mapping", switcherMapping_, writer);
      PrintField("mixer_mapping", mixerMapping_, writer);
      PrintField("record_command", recordCommand_, writer);
      PrintField("ndi_send_command", ndiSendCommand_, writer);
      PrintField("switcher_destinations", switcherDestinations_, writer);
      PrintField("mixer_destinations", mixerDestinations_, writer);
    }
    #region MergeFrom various methods
    /// <summary>
    /// Each overload creates a builder, merges the input into it and calls BuildParsed, which
    /// freezes the six lists before returning.
    /// </summary>
    public static inputs_ui ParseFrom(pb::ByteString data) {
      return inputs_ui.CreateBuilder().MergeFrom(data).BuildParsed();
    }
    public static inputs_ui ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return inputs_ui.CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    public static inputs_ui ParseFrom(byte[] data) {
      return inputs_ui.CreateBuilder().MergeFrom(data).BuildParsed();
    }
    public static inputs_ui ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return inputs_ui.CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    public static inputs_ui ParseFrom(global::System.IO.Stream input) {
      return inputs_ui.CreateBuilder().MergeFrom(input).BuildParsed();
    }
    public static inputs_ui ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return inputs_ui.CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }
    /// <summary>
    /// The input is read as a length-prefixed message, so one stream can carry several inputs_ui
    /// messages one after another.
    /// </summary>
    public static inputs_ui ParseDelimitedFrom(global::System.IO.Stream input) {
      return inputs_ui.CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    public static inputs_ui ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return inputs_ui.CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
    }
    public static inputs_ui ParseFrom(pb::ICodedInputStream input) {
      return inputs_ui.CreateBuilder().MergeFrom(input).BuildParsed();
    }
    public static inputs_ui ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return inputs_ui.CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }
    #endregion
    /// <summary>
    /// All six lists are frozen in place and the same instance is returned. BuildPartial relies on
    /// this before it hands a message out.
    /// </summary>
    private inputs_ui MakeReadOnly() {
      switcherMapping_.MakeReadOnly();
      mixerMapping_.MakeReadOnly();
      switcherDestinations_.MakeReadOnly();
      mixerDestinations_.MakeReadOnly();
      recordCommand_.MakeReadOnly();
      ndiSendCommand_.MakeReadOnly();
      return this;
    }


    /// <summary>
    /// The builder starts from the shared default. ToBuilder starts from this message, and its
    /// lists are copied only on the first edit.
    /// </summary>
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(inputs_ui prototype) {
      return new Builder(prototype);
    }


    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : Google.ProtocolBuffers.GeneratedBuilderLite<inputs_ui, Builder> {
      /// <summary>
      /// This flag is true while result may be seen by others: the default, a prototype, or a built
      /// message whose lists are frozen.
      /// </summary>
      private bool resultIsReadOnly;
      private inputs_ui result;

      protected override Builder ThisBuilder {
        get { return this; }
      }
      
      public Builder() {
        result = inputs_ui.DefaultInstance;
        resultIsReadOnly = true;
      }
      
      internal Builder(inputs_ui cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }
      
      /// <summary>
      /// The new instance starts with fresh empty lists, and MergeFrom(original) appends the
      /// original's elements to them. The original's frozen lists are never written. The flag is
      /// cleared before the merge so that MergeFrom's own PrepareBuilder call does nothing.
      /// </summary>
      private inputs_ui PrepareBuilder() {
        if (resultIsReadOnly) {
          inputs_ui original = result;
          result = new inputs_ui();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }
      
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      
      protected override inputs_ui MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }
      
      /// <summary>
      /// Clear points at the shared default instead of emptying lists, because the current lists
      /// may already be frozen inside a message that was handed out.
      /// </summary>
      public override Builder Clear() {
        result = inputs_ui.DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }
      
      /// <summary>
      /// A shared read-only result can be shared by both builders. A writable one is copied, so the
      /// two builders never append to the same lists.
      /// </summary>
      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }
      
      public override inputs_ui DefaultInstanceForType {
        get { return global::FrameWork.Data.Network.inputs_ui.DefaultInstance; }
      }
      
      /// <summary>
      /// MakeReadOnly freezes the six lists before the message is returned. Setting the flag makes
      /// the next builder edit copy them into new lists.
      /// </summary>
      public override inputs_ui BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      
      /// <summary>
      /// Only inputs_ui arguments use the list-appending merge below; anything else goes to the
      /// base builder.
      /// </summary>
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is inputs_ui) {
          return MergeFrom((inputs_ui) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      /// <summary>
      /// Each non-empty list from other is appended after ours; nothing is replaced. For example,
      /// two switcher mappings in ours and one in other give three, ours first. Merging a message
      /// into a builder made from that same message doubles every list.
      /// </summary>
      public override Builder MergeFrom(inputs_ui other) {
        if (other == global::FrameWork.Data.Network.inputs_ui.DefaultInstance) return this;
        PrepareBuilder();
        if (other.switcherMapping_.Count != 0) {
          result.switcherMapping_.Add(other.switcherMapping_);
        }
        if (other.mixerMapping_.Count != 0) {
          result.mixerMapping_.Add(other.mixerMapping_);
        }
        if (other.switcherDestinations_.Count != 0) {
          result.switcherDestinations_.Add(other.switcherDestinations_);
        }
        if (other.mixerDestinations_.Count != 0) {
          result.mixerDestinations_.Add(other.mixerDestinations_);
        }
        if (other.recordCommand_.Count != 0) {
          result.recordCommand_.Add(other.recordCommand_);
        }
        if (other.ndiSendCommand_.Count != 0) {
          result.ndiSendCommand_.Add(other.ndiSendCommand_);
        }
        return this;
      }
      
      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      /// <summary>
      /// Each recognized tag appends the parsed entries to the matching list, so repeated
      /// occurrences of a field anywhere in the input pile up in arrival order.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          // A named field is mapped to its tag through the sorted names array, and the parallel
          // tags array gives the tag. An unknown name is skipped through ParseUnknownField.
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_inputsUiFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _inputsUiFieldTags[field_ordinal];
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
              // An end-group tag ends the merge early; other unknown tags are handed to
              // ParseUnknownField and the loop goes on.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              break;
            }
            // The element default instance is given as the prototype for the element type.
            // ReadMessageArray adds what it reads to the list and does not clear it.
            case 8002: {
              input.ReadMessageArray(tag, field_name, result.switcherMapping_, global::FrameWork.Data.Network.inputs_ui.Types.source_type.DefaultInstance, extensionRegistry);
              break;
            }
            case 8010: {
              input.ReadMessageArray(tag, field_name, result.mixerMapping_, global::FrameWork.Data.Network.inputs_ui.Types.source_type.DefaultInstance, extensionRegistry);
              break;
            }
            case 8018: {
              input.ReadMessageArray(tag, field_name, result.recordCommand_, global::FrameWork.Data.Network.inputs_ui.Types.record_command_type.DefaultInstance, extensionRegistry);
              break;
            }
            case 8026: {
              input.ReadMessageArray(tag, field_name, result.ndiSendCommand_, global::FrameWork.Data.Network.inputs_ui.Types.ndi_send_command_type.DefaultInstance, extensionRegistry);
              break;
            }
            case 8802: {
              input.ReadMessageArray(tag, field_name, result.switcherDestinations_, global::FrameWork.Data.Network.inputs_ui.Types.destination_type.DefaultInstance, extensionRegistry);
              break;
            }
            case 8882: {
              input.ReadMessageArray(tag, field_name, result.mixerDestinations_, global::FrameWork.Data.Network.inputs_ui.Types.destination_type.DefaultInstance, extensionRegistry);
              break;
            }
          }
        }
        
        return this;
      }
      
      
      #region Properties
      /// <summary>
      /// This calls PrepareBuilder first, so the list returned is the builder's own writable list,
      /// and changes made through it go straight into the message being built.
      /// </summary>
      public pbc::IPopsicleList<global::FrameWork.Data.Network.inputs_ui.Types.source_type> SwitcherMappingList {
        get { return PrepareBuilder().switcherMapping_; }
      }
      /// <summary>
      /// The count and indexed reads go to result without PrepareBuilder, so they never copy a
      /// shared instance.
      /// </summary>
      public int SwitcherMappingCount {
        get { return result.SwitcherMappingCount; }
      }
      public global::FrameWork.Data.Network.inputs_ui.Types.source_type GetSwitcherMapping(int index) {
        return result.GetSwitcherMapping(index);
      }
      /// <summary>
      /// This replaces an existing entry and never appends. The index must already exist, and a
      /// null value throws before any copy.
      /// </summary>
      public Builder SetSwitcherMapping(int index, global::FrameWork.Data.Network.inputs_ui.Types.source_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.switcherMapping_[index] = value;
        return this;
      }
      /// <summary>
      /// The element builder is built at call time. Its Build marks its result read-only, so later
      /// edits to builderForValue copy and do not reach the stored entry.
      /// </summary>
      public Builder SetSwitcherMapping(int index, global::FrameWork.Data.Network.inputs_ui.Types.source_type.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.switcherMapping_[index] = builderForValue.Build();
        return this;
      }
      /// <summary>
      /// The element is appended at the end, after a null check.
      /// </summary>
      public Builder AddSwitcherMapping(global::FrameWork.Data.Network.inputs_ui.Types.source_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.switcherMapping_.Add(value);
        return this;
      }
      public Builder AddSwitcherMapping(global::FrameWork.Data.Network.inputs_ui.Types.source_type.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.switcherMapping_.Add(builderForValue.Build());
        return this;
      }
      /// <summary>
      /// The enumerable goes straight to the list's Add, and items are appended in enumeration
      /// order. No null check is made at this level.
      /// </summary>
      public Builder AddRangeSwitcherMapping(scg::IEnumerable<global::FrameWork.Data.Network.inputs_ui.Types.source_type> values) {
        PrepareBuilder();
        result.switcherMapping_.Add(values);
        return this;
      }
      /// <summary>
      /// The list is emptied, and the field is then omitted from WriteTo until entries are added
      /// again.
      /// </summary>
      public Builder ClearSwitcherMapping() {
        PrepareBuilder();
        result.switcherMapping_.Clear();
        return this;
      }
      
      public pbc::IPopsicleList<global::FrameWork.Data.Network.inputs_ui.Types.source_type> MixerMappingList {
        get { return PrepareBuilder().mixerMapping_; }
      }
      public int MixerMappingCount {
        get { return result.MixerMappingCount; }
      }
      public global::FrameWork.Data.Network.inputs_ui.Types.source_type GetMixerMapping(int index) {
        return result.GetMixerMapping(index);
      }
      /// <summary>
      /// This replaces an existing mixer mapping in place; the index must already exist.
      /// </summary>
      public Builder SetMixerMapping(int index, global::FrameWork.Data.Network.inputs_ui.Types.source_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.mixerMapping_[index] = value;
        return this;
      }
      /// <summary>
      /// The sub-builder is built now, so the entry stores a frozen snapshot of it.
      /// </summary>
      public Builder SetMixerMapping(int index, global::FrameWork.Data.Network.inputs_ui.Types.source_type.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.mixerMapping_[index] = builderForValue.Build();
        return this;
      }
      public Builder AddMixerMapping(global::FrameWork.Data.Network.inputs_ui.Types.source_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.mixerMapping_.Add(value);
        return this;
      }
      public Builder AddMixerMapping(global::FrameWork.Data.Network.inputs_ui.Types.source_type.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.mixerMapping_.Add(builderForValue.Build());
        return this;
      }
      /// <summary>
      /// Entries are appended after any the list already holds. They do not replace them.
      /// </summary>
      public Builder AddRangeMixerMapping(scg::IEnumerable<global::FrameWork.Data.Network.inputs_ui.Types.source_type> values) {
        PrepareBuilder();
        result.mixerMapping_.Add(values);
        return this;
      }
      public Builder ClearMixerMapping() {
        PrepareBuilder();
        result.mixerMapping_.Clear();
        return this;
      }
      
      public pbc::IPopsicleList<global::FrameWork.Data.Network.inputs_ui.Types.destination_type> SwitcherDestinationsList {
        get { return PrepareBuilder().switcherDestinations_; }
      }
      public int SwitcherDestinationsCount {
        get { return result.SwitcherDestinationsCount; }
      }
      public global::FrameWork.Data.Network.inputs_ui.Types.destination_type GetSwitcherDestinations(int index) {
        return result.GetSwitcherDestinations(index);
      }
      /// <summary>
      /// This replaces the destination at an existing index; null is rejected before the builder
      /// copies.
      /// </summary>
      public Builder SetSwitcherDestinations(int index, global::FrameWork.Data.Network.inputs_ui.Types.destination_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.switcherDestinations_[index] = value;
        return this;
      }
      /// <summary>
      /// The sub-builder is snapshotted by Build, so later changes to its Delay do not reach this
      /// entry.
      /// </summary>
      public Builder SetSwitcherDestinations(int index, global::FrameWork.Data.Network.inputs_ui.Types.destination_type.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.switcherDestinations_[index] = builderForValue.Build();
        return this;
      }
      public Builder AddSwitcherDestinations(global::FrameWork.Data.Network.inputs_ui.Types.destination_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.switcherDestinations_.Add(value);
        return this;
      }
      public Builder AddSwitcherDestinations(global::FrameWork.Data.Network.inputs_ui.Types.destination_type.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.switcherDestinations_.Add(builderForValue.Build());
        return this;
      }
      /// <summary>
      /// Destinations are appended in the enumerable's order after the current entries.
      /// </summary>
      public Builder AddRangeSwitcherDestinations(scg::IEnumerable<global::FrameWork.Data.Network.inputs_ui.Types.destination_type> values) {
        PrepareBuilder();
        result.switcherDestinations_.Add(values);
        return this;
      }
      public Builder ClearSwitcherDestinations() {
        PrepareBuilder();
        result.switcherDestinations_.Clear();
        return this;
      }
      
      public pbc::IPopsicleList<global::FrameWork.Data.Network.inputs_ui.Types.destination_type> MixerDestinationsList {
        get { return PrepareBuilder().mixerDestinations_; }
      }
      public int MixerDestinationsCount {
        get { return result.MixerDestinationsCount; }
      }
      public global::FrameWork.Data.Network.inputs_ui.Types.destination_type GetMixerDestinations(int index) {
        return result.GetMixerDestinations(index);
      }
      /// <summary>
      /// This replaces the mixer destination at an existing index.
      /// </summary>
      public Builder SetMixerDestinations(int index, global::FrameWork.Data.Network.inputs_ui.Types.destination_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.mixerDestinations_[index] = value;
        return this;
      }
      public Builder SetMixerDestinations(int index, global::FrameWork.Data.Network.inputs_ui.Types.destination_type.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.mixerDestinations_[index] = builderForValue.Build();
        return this;
      }
      public Builder AddMixerDestinations(global::FrameWork.Data.Network.inputs_ui.Types.destination_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.mixerDestinations_.Add(value);
        return this;
      }
      public Builder AddMixerDestinations(global::FrameWork.Data.Network.inputs_ui.Types.destination_type.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.mixerDestinations_.Add(builderForValue.Build());
        return this;
      }
      /// <summary>
      /// Mixer destinations are appended and never merged with existing ones, so adding an equal
      /// destination twice stores it twice.
      /// </summary>
      public Builder AddRangeMixerDestinations(scg::IEnumerable<global::FrameWork.Data.Network.inputs_ui.Types.destination_type> values) {
        PrepareBuilder();
        result.mixerDestinations_.Add(values);
        return this;
      }
      public Builder ClearMixerDestinations() {
        PrepareBuilder();
        result.mixerDestinations_.Clear();
        return this;
      }
      
      public pbc::IPopsicleList<global::FrameWork.Data.Network.inputs_ui.Types.record_command_type> RecordCommandList {
        get { return PrepareBuilder().recordCommand_; }
      }
      public int RecordCommandCount {
        get { return result.RecordCommandCount; }
      }
      public global::FrameWork.Data.Network.inputs_ui.Types.record_command_type GetRecordCommand(int index) {
        return result.GetRecordCommand(index);
      }
      /// <summary>
      /// This replaces the record command at an existing index; it does not insert.
      /// </summary>
      public Builder SetRecordCommand(int index, global::FrameWork.Data.Network.inputs_ui.Types.record_command_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.recordCommand_[index] = value;
        return this;
      }
      public Builder SetRecordCommand(int index, global::FrameWork.Data.Network.inputs_ui.Types.record_command_type.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.recordCommand_[index] = builderForValue.Build();
        return this;
      }
      public Builder AddRecordCommand(global::FrameWork.Data.Network.inputs_ui.Types.record_command_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.recordCommand_.Add(value);
        return this;
      }
      /// <summary>
      /// The command builder is built at call time, so later edits to it are not seen here.
      /// </summary>
      public Builder AddRecordCommand(global::FrameWork.Data.Network.inputs_ui.Types.record_command_type.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.recordCommand_.Add(builderForValue.Build());
        return this;
      }
      public Builder AddRangeRecordCommand(scg::IEnumerable<global::FrameWork.Data.Network.inputs_ui.Types.record_command_type> values) {
        PrepareBuilder();
        result.recordCommand_.Add(values);
        return this;
      }
      public Builder ClearRecordCommand() {
        PrepareBuilder();
        result.recordCommand_.Clear();
        return this;
      }
      
      /// <summary>
      /// The builder's own writable record-command list is returned, after any needed copy.
      /// </summary>
      public pbc::IPopsicleList<global::FrameWork.Data.Network.inputs_ui.Types.ndi_send_command_type> NdiSendCommandList {
        get { return PrepareBuilder().ndiSendCommand_; }
      }
      public int NdiSendCommandCount {
        get { return result.NdiSendCommandCount; }
      }
      public global::FrameWork.Data.Network.inputs_ui.Types.ndi_send_command_type GetNdiSendCommand(int index) {
        return result.GetNdiSendCommand(index);
      }
      /// <summary>
      /// This replaces the NDI send command at an existing index.
      /// </summary>
      public Builder SetNdiSendCommand(int index, global::FrameWork.Data.Network.inputs_ui.Types.ndi_send_command_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.ndiSendCommand_[index] = value;
        return this;
      }
      public Builder SetNdiSendCommand(int index, global::FrameWork.Data.Network.inputs_ui.Types.ndi_send_command_type.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.ndiSendCommand_[index] = builderForValue.Build();
        return this;
      }
      public Builder AddNdiSendCommand(global::FrameWork.Data.Network.inputs_ui.Types.ndi_send_command_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.ndiSendCommand_.Add(value);
        return this;
      }
      public Builder AddNdiSendCommand(global::FrameWork.Data.Network.inputs_ui.Types.ndi_send_command_type.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.ndiSendCommand_.Add(builderForValue.Build());
        return this;
      }
      /// <summary>
      /// NDI send commands are appended in enumeration order after the existing ones.
      /// </summary>
      public Builder AddRangeNdiSendCommand(scg::IEnumerable<global::FrameWork.Data.Network.inputs_ui.Types.ndi_send_command_type> values) {
        PrepareBuilder();
        result.ndiSendCommand_.Add(values);
        return this;
      }
      public Builder ClearNdiSendCommand() {
        PrepareBuilder();
        result.ndiSendCommand_.Clear();
        return this;
      }
      #endregion
    }
  }
}


namespace FrameWork.Data.Network {
  public sealed partial class inputs_ui : Google.ProtocolBuffers.GeneratedMessageLite<inputs_ui, inputs_ui.Builder> {
    #region Nested types
    public static partial class Types {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed partial class record_command_type : Google.ProtocolBuffers.GeneratedMessageLite<record_command_type, record_command_type.Builder> {
        /// <summary>
        /// The constructor is private, so record_command_type instances come only from its default,
        /// from parsing, or from its Builder.
        /// </summary>
        private record_command_type() { }
        private static readonly record_command_type defaultInstance = new record_command_type().MakeReadOnly();
        /// <summary>
        /// These names are sorted ordinally for the binary search in MergeFrom, so
        /// audio_gain_param, field 100, sits first.
        /// </summary>
        private static readonly string[] _recordCommandTypeFieldNames = new string[] { "audio_gain_param", "machine_name", "recommended_filename", "switcher_input", "toggle_param" };
        /// <summary>
        /// Each tag is field times 8 plus the wire type. switcher_input is 70*8=560 (varint),
        /// machine_name is 80*8+2=642, toggle_param is 90*8=720, recommended_filename is
        /// 105*8+2=842, and audio_gain_param, a float sent as 4 fixed bytes with wire type 5, is
        /// 100*8+5=805.
        /// </summary>
        private static readonly uint[] _recordCommandTypeFieldTags = new uint[] { 805, 642, 842, 560, 720 };
        
        public static record_command_type DefaultInstance {
          get { return defaultInstance; }
        }
        
        public override record_command_type DefaultInstanceForType {
          get { return DefaultInstance; }
        }
        
        protected override record_command_type ThisMessage {
          get { return this; }
        }
        
        /// <summary>
        /// The static constructor forces NetworkInputsUI's static initialization before this type
        /// is first used.
        /// </summary>
        static record_command_type() {
          _ = NetworkInputsUI.Descriptor;
        }
        
        public const int SwitcherInputFieldNumber = 70;
        private bool hasSwitcherInput;
        /// <summary>
        /// switcherInput_ starts at -1, so an unset SwitcherInput reads -1. ClearSwitcherInput
        /// restores -1.
        /// </summary>
        private int switcherInput_ = -1;
        public bool HasSwitcherInput {
          get { return hasSwitcherInput; }
        }
        public int SwitcherInput {
          get { return switcherInput_; }
        }
        
        public const int MachineNameFieldNumber = 80;
        private bool hasMachineName;
        private string machineName_ = "";
        public bool HasMachineName {
          get { return hasMachineName; }
        }
        public string MachineName {
          get { return machineName_; }
        }
        
        public const int ToggleParamFieldNumber = 90;
        private bool hasToggleParam;
        /// <summary>
        /// toggleParam_ starts false. Only HasToggleParam separates an explicit false from an
        /// absent field.
        /// </summary>
        private bool toggleParam_ = false;
        public bool HasToggleParam {
          get { return hasToggleParam; }
        }
        public bool ToggleParam {
          get { return toggleParam_; }
        }
        
        public const int AudioGainParamFieldNumber = 100;
        private bool hasAudioGainParam;
        /// <summary>
        /// The gain starts at 0F. An unset gain and an explicit 0 read the same and differ only in
        /// the has-flag.
        /// </summary>
        private float audioGainParam_ = 0F;
        public bool HasAudioGainParam {
          get { return hasAudioGainParam; }
        }
        public float AudioGainParam {
          get { return audioGainParam_; }
        }
        
        public const int RecommendedFilenameFieldNumber = 105;
        private bool hasRecommendedFilename;
        /// <summary>
        /// RecommendedFilename reads as an empty string when unset.
        /// </summary>
        private string recommendedFilename_ = "";
        public bool HasRecommendedFilename {
          get { return hasRecommendedFilename; }
        }
        public string RecommendedFilename {
          get { return recommendedFilename_; }
        }
        
        /// <summary>
        /// This always returns true because no field is required, so build and parse never fail for
        /// absent fields.
        /// </summary>
        public override bool IsInitialized {
          get {
            return true;
          }
        }
        
        /// <summary>
        /// Only set fields are written, in field-number order 70, 80, 90, 100, 105. The field_names
        /// index picks each field's sorted position; for example, switcher_input is index 3.
        /// </summary>
        public override void WriteTo(pb::ICodedOutputStream output) {
          int size = SerializedSize;
          string[] field_names = _recordCommandTypeFieldNames;
          if (hasSwitcherInput) {
            output.WriteInt32(70, field_names[3], SwitcherInput);
          }
          if (hasMachineName) {
            output.WriteString(80, field_names[1], MachineName);
          }
          if (hasToggleParam) {
            output.WriteBool(90, field_names[4], ToggleParam);
          }
          if (hasAudioGainParam) {
            output.WriteFloat(100, field_names[0], AudioGainParam);
          }
          if (hasRecommendedFilename) {
            output.WriteString(105, field_names[2], RecommendedFilename);
          }
        }
        
        /// <summary>
        /// The cache uses -1 as the "not computed" mark because a record command with nothing set
        /// has size 0.
        /// </summary>
        private int memoizedSerializedSize = -1;
        /// <summary>
        /// The size is summed over set fields. For example, with only AudioGainParam set, tag 805
        /// takes two varint bytes and the float four fixed bytes, for 6 bytes.
        /// </summary>
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;
            
            size = 0;
            if (hasSwitcherInput) {
              size += pb::CodedOutputStream.ComputeInt32Size(70, SwitcherInput);
            }
            if (hasMachineName) {
              size += pb::CodedOutputStream.ComputeStringSize(80, MachineName);
            }
            if (hasToggleParam) {
              size += pb::CodedOutputStream.ComputeBoolSize(90, ToggleParam);
            }
            if (hasAudioGainParam) {
              size += pb::CodedOutputStream.ComputeFloatSize(100, AudioGainParam);
            }
            if (hasRecommendedFilename) {
              size += pb::CodedOutputStream.ComputeStringSize(105, RecommendedFilename);
            }
            memoizedSerializedSize = size;
            return size;
          }
        }
        /// <summary>
        /// The hash XORs each set field's hash onto the type's hash, and unset fields add nothing.
        /// </summary>
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
          if (hasSwitcherInput) hash ^= switcherInput_.GetHashCode();
          if (hasMachineName) hash ^= machineName_.GetHashCode();
          if (hasToggleParam) hash ^= toggleParam_.GetHashCode();
          if (hasAudioGainParam) hash ^= audioGainParam_.GetHashCode();
          if (hasRecommendedFilename) hash ^= recommendedFilename_.GetHashCode();
          return hash;
        }
        
        /// <summary>
        /// Presence must match field by field. The float gain is compared with float.Equals, under
        /// which NaN equals NaN, so two commands both carrying a NaN gain count as equal.
        /// </summary>
        public override bool Equals(object obj) {
          record_command_type other = obj as record_command_type;
          if (other == null) return false;
          if (hasSwitcherInput != other.hasSwitcherInput || (hasSwitcherInput && !switcherInput_.Equals(other.switcherInput_))) return false;
          if (hasMachineName != other.hasMachineName || (hasMachineName && !machineName_.Equals(other.machineName_))) return false;
          if (hasToggleParam != other.hasToggleParam || (hasToggleParam && !toggleParam_.Equals(other.toggleParam_))) return false;
          if (hasAudioGainParam != other.hasAudioGainParam || (hasAudioGainParam && !audioGainParam_.Equals(other.audioGainParam_))) return false;
          if (hasRecommendedFilename != other.hasRecommendedFilename || (hasRecommendedFilename && !recommendedFilename_.Equals(other.recommendedFilename_))) return false;
          return true;
        }
        
        /// <summary>
        /// The fields are printed in field-number order with their presence flags.
        /// </summary>
        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("switcher_input", hasSwitcherInput, switcherInput_, writer);
          PrintField("machine_name", hasMachineName, machineName_, writer);
          PrintField("toggle_param", hasToggleParam, toggleParam_, writer);
          PrintField("audio_gain_param", hasAudioGainParam, audioGainParam_, writer);
          PrintField("recommended_filename", hasRecommendedFilename, recommendedFilename_, writer);
        }
        #region MergeFrom various methods
        /// <summary>
        /// Every overload builds through a fresh builder, merges the input and returns
        /// BuildParsed's result.
        /// </summary>
        public static record_command_type ParseFrom(pb::ByteString data) {
          return record_command_type.CreateBuilder().MergeFrom(data).BuildParsed();
        }
        public static record_command_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          return record_command_type.CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
        }
        public static record_command_type ParseFrom(byte[] data) {
          return record_command_type.CreateBuilder().MergeFrom(data).BuildParsed();
        }
        public static record_command_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return record_command_type.CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
        }
        public static record_command_type ParseFrom(global::System.IO.Stream input) {
          return record_command_type.CreateBuilder().MergeFrom(input).BuildParsed();
        }
        public static record_command_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return record_command_type.CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
        }
        /// <summary>
        /// The delimited overloads expect a length prefix ahead of the record command body.
        /// </summary>
        public static record_command_type ParseDelimitedFrom(global::System.IO.Stream input) {
          return record_command_type.CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
        }
        public static record_command_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return record_command_type.CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
        }
        public static record_command_type ParseFrom(pb::ICodedInputStream input) {
          return record_command_type.CreateBuilder().MergeFrom(input).BuildParsed();
        }
        public static record_command_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          return record_command_type.CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
        }
        #endregion
        /// <summary>
        /// There are no lists to freeze, so the instance is returned unchanged. The builder's
        /// read-only flag is what keeps it from being edited later.
        /// </summary>
        private record_command_type MakeReadOnly() {
          return this;
        }

        /// <summary>
        /// A new builder starts at the shared default, and ToBuilder starts at this message without
        /// copying.
        /// </summary>
        public static Builder CreateBuilder() { return new Builder(); }
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(record_command_type prototype) {
          return new Builder(prototype);
        }


        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed partial class Builder : Google.ProtocolBuffers.GeneratedBuilderLite<record_command_type, Builder> {
          /// <summary>
          /// This flag is true while result is shared, and a copy is required before any write.
          /// </summary>
          private bool resultIsReadOnly;
          private record_command_type result;

          protected override Builder ThisBuilder {
            get { return this; }
          }
          
          public Builder() {
            result = record_command_type.DefaultInstance;
            resultIsReadOnly = true;
          }
          
          internal Builder(record_command_type cloneFrom) {
            result = cloneFrom;
            resultIsReadOnly = true;
          }
          
          /// <summary>
          /// The flag is cleared before MergeFrom(original) so that MergeFrom's own PrepareBuilder
          /// call does not recurse. Merging the default instance returns at once.
          /// </summary>
          private record_command_type PrepareBuilder() {
            if (resultIsReadOnly) {
              record_command_type original = result;
              result = new record_command_type();
              resultIsReadOnly = false;
              MergeFrom(original);
            }
            return result;
          }
          
          public override bool IsInitialized {
            get { return result.IsInitialized; }
          }
          
          protected override record_command_type MessageBeingBuilt {
            get { return PrepareBuilder(); }
          }
          
          /// <summary>
          /// Clear points back at the shared default and leaves any message already built
          /// untouched.
          /// </summary>
          public override Builder Clear() {
            result = record_command_type.DefaultInstance;
            resultIsReadOnly = true;
            return this;
          }
          
          /// <summary>
          /// A read-only result is shared with the clone. A writable one is copied so the two
          /// builders stay independent.
          /// </summary>
          public override Builder Clone() {
            if (resultIsReadOnly) {
              return new Builder(result);
            } else {
              return new Builder().MergeFrom(result);
            }
          }
          
          public override record_command_type DefaultInstanceForType {
            get { return global::FrameWork.Data.Network.inputs_ui.Types.record_command_type.DefaultInstance; }
          }
          
          /// <summary>
          /// result is marked read-only as it is handed out, so later setters on this builder work
          /// on a copy.
          /// </summary>
          public override record_command_type BuildPartial() {
            if (resultIsReadOnly) {
              return result;
            }
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }
          
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is record_command_type) {
              return MergeFrom((record_command_type) other);
            } else {
              base.MergeFrom(other);
              return this;
            }
          }
          
          /// <summary>
          /// Only the fields that other has set overwrite ours. For example, merging a command with
          /// only ToggleParam into one with MachineName set keeps the machine name and sets the
          /// toggle.
          /// </summary>
          public override Builder MergeFrom(record_command_type other) {
            if (other == global::FrameWork.Data.Network.inputs_ui.Types.record_command_type.DefaultInstance) return this;
            PrepareBuilder();
            if (other.HasSwitcherInput) {
              SwitcherInput = other.SwitcherInput;
            }
            if (other.HasMachineName) {
              MachineName = other.MachineName;
            }
            if (other.HasToggleParam) {
              ToggleParam = other.ToggleParam;
            }
            if (other.HasAudioGainParam) {
              AudioGainParam = other.AudioGainParam;
            }
            if (other.HasRecommendedFilename) {
              RecommendedFilename = other.RecommendedFilename;
            }
            return this;
          }
          
          public override Builder MergeFrom(pb::ICodedInputStream input) {
            return MergeFrom(input, pb::ExtensionRegistry.Empty);
          }
          
          /// <summary>
          /// Recognized tags overwrite their field, so a field repeated in the input keeps its last
          /// value. Unknown tags are passed on, and an end-group tag stops the merge.
          /// </summary>
          public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            PrepareBuilder();
            uint tag;
            string field_name;
            while (input.ReadTag(out tag, out field_name)) {
              // A named field is looked up in the sorted names array and turned into its tag; an
              // unknown name is skipped.
              if(tag == 0 && field_name != null) {
                int field_ordinal = global::System.Array.BinarySearch(_recordCommandTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
                if(field_ordinal >= 0)
                  tag = _recordCommandTypeFieldTags[field_ordinal];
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
                // Tag 560 is field 70 as a varint, read as a signed int.
                case 560: {
                  result.hasSwitcherInput = input.ReadInt32(ref result.switcherInput_);
                  break;
                }
                case 642: {
                  result.hasMachineName = input.ReadString(ref result.machineName_);
                  break;
                }
                case 720: {
                  result.hasToggleParam = input.ReadBool(ref result.toggleParam_);
                  break;
                }
                // Tag 805 is field 100 with wire type 5, so ReadFloat reads four fixed bytes.
                case 805: {
                  result.hasAudioGainParam = input.ReadFloat(ref result.audioGainParam_);
                  break;
                }
                case 842: {
                  result.hasRecommendedFilename = input.ReadString(ref result.recommendedFilename_);
                  break;
                }
              }
            }
            
            return this;
          }
          
          
          #region Properties
          /// <summary>
          /// Builder reads go straight to result, so they never trigger a copy.
          /// </summary>
          public bool HasSwitcherInput {
            get { return result.hasSwitcherInput; }
          }
          public int SwitcherInput {
            get { return result.SwitcherInput; }
            set { SetSwitcherInput(value); }
          }
          /// <summary>
          /// Any int is stored, -1 included, and it then counts as present.
          /// </summary>
          public Builder SetSwitcherInput(int value) {
            PrepareBuilder();
            result.hasSwitcherInput = true;
            result.switcherInput_ = value;
            return this;
          }
          public Builder ClearSwitcherInput() {
            PrepareBuilder();
            result.hasSwitcherInput = false;
            result.switcherInput_ = -1;
            return this;
          }
          
          public bool HasMachineName {
            get { return result.hasMachineName; }
          }
          public string MachineName {
            get { return result.MachineName; }
            set { SetMachineName(value); }
          }
          /// <summary>
          /// Null is rejected before the copy. Use ClearMachineName to make the field absent.
          /// </summary>
          public Builder SetMachineName(string value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasMachineName = true;
            result.machineName_ = value;
            return this;
          }
          public Builder ClearMachineName() {
            PrepareBuilder();
            result.hasMachineName = false;
            result.machineName_ = "";
            return this;
          }
          
          public bool HasToggleParam {
            get { return result.hasToggleParam; }
          }
          public bool ToggleParam {
            get { return result.ToggleParam; }
            set { SetToggleParam(value); }
          }
          /// <summary>
          /// An explicit false marks the toggle present, so it is written and compared.
          /// </summary>
          public Builder SetToggleParam(bool value) {
            PrepareBuilder();
            result.hasToggleParam = true;
            result.toggleParam_ = value;
            return this;
          }
          public Builder ClearToggleParam() {
            PrepareBuilder();
            result.hasToggleParam = false;
            result.toggleParam_ = false;
            return this;
          }
          
          public bool HasAudioGainParam {
            get { return result.hasAudioGainParam; }
          }
          public float AudioGainParam {
            get { return result.AudioGainParam; }
            set { SetAudioGainParam(value); }
          }
          /// <summary>
          /// Any float is accepted, including NaN and infinities, and stored as given.
          /// </summary>
          public Builder SetAudioGainParam(float value) {
            PrepareBuilder();
            result.hasAudioGainParam = true;
            result.audioGainParam_ = value;
            return this;
          }
          /// <summary>
          /// Clearing resets the gain to 0F and drops it from output.
          /// </summary>
          public Builder ClearAudioGainParam() {
            PrepareBuilder();
            result.hasAudioGainParam = false;
            result.audioGainParam_ = 0F;
            return this;
          }
          
          public bool HasRecommendedFilename {
            get { return result.hasRecommendedFilename; }
          }
          public string RecommendedFilename {
            get { return result.RecommendedFilename; }
            set { SetRecommendedFilename(value); }
          }
          /// <summary>
          /// Null is rejected. An empty string is accepted and marks the field present.
          /// </summary>
          public Builder SetRecommendedFilename(string value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasRecommendedFilename = true;
            result.recommendedFilename_ = value;
            return this;
          }
          /// <summary>
          /// Clearing makes RecommendedFilename read an empty string again, with
          /// HasRecommendedFilename false.
          /// </summary>
          public Builder ClearRecommendedFilename() {
            PrepareBuilder();
            result.hasRecommendedFilename = false;
            result.recommendedFilename_ = "";
            return this;
          }
          #endregion
        }
      }
      
      
    }
    #endregion
  }
}


namespace FrameWork.Data.Network {
  public sealed partial class inputs_ui : Google.ProtocolBuffers.GeneratedMessageLite<inputs_ui, inputs_ui.Builder> {
    #region Nested types
    public static partial class Types {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed partial class ndi_send_command_type : Google.ProtocolBuffers.GeneratedMessageLite<ndi_send_command_type, ndi_send_command_type.Builder> {
        /// <summary>
        /// The constructor is private, so instances come from the default, from parsing, or from
        /// the Builder.
        /// </summary>
        private ndi_send_command_type() { }
        private static readonly ndi_send_command_type defaultInstance = new ndi_send_command_type().MakeReadOnly();
        /// <summary>
        /// The names are sorted ordinally, so "command" comes before "switcher_input" even though
        /// its field number is higher.
        /// </summary>
        private static readonly string[] _ndiSendCommandTypeFieldNames = new string[] { "command", "switcher_input" };
        /// <summary>
        /// command is field 120 as a string, 120*8+2=962. switcher_input is field 110 as a varint,
        /// 110*8=880. Both entries sit at the same index as their names.
        /// </summary>
        private static readonly uint[] _ndiSendCommandTypeFieldTags = new uint[] { 962, 880 };
        
        public static ndi_send_command_type DefaultInstance {
          get { return defaultInstance; }
        }
        
        public override ndi_send_command_type DefaultInstanceForType {
          get { return DefaultInstance; }
        }
        
        protected override ndi_send_command_type ThisMessage {
          get { return this; }
        }
        
        /// <summary>
        /// The static constructor forces NetworkInputsUI's static initialization before this type
        /// is first used.
        /// </summary>
        static ndi_send_command_type() {
          _ = NetworkInputsUI.Descriptor;
        }
        
        public const int SwitcherInputFieldNumber = 110;
        private bool hasSwitcherInput;
        /// <summary>
        /// switcherInput_ starts at -1, which is what an unset SwitcherInput reads and what
        /// ClearSwitcherInput restores.
        /// </summary>
        private int switcherInput_ = -1;
        public bool HasSwitcherInput {
          get { return hasSwitcherInput; }
        }
        public int SwitcherInput {
          get { return switcherInput_; }
        }
        
        public const int CommandFieldNumber = 120;
        private bool hasCommand;
        /// <summary>
        /// Command reads as an empty string when unset; HasCommand tells absent from empty.
        /// </summary>
        private string command_ = "";
        public bool HasCommand {
          get { return hasCommand; }
        }
        public string Command {
          get { return command_; }
        }
        
        /// <summary>
        /// This always returns true, since neither field is required.
        /// </summary>
        public override bool IsInitialized {
          get {
            return true;
          }
        }
        
        /// <summary>
        /// SwitcherInput, field 110, is written before Command, field 120, and each only if set.
        /// field_names[1] is "switcher_input" because of the sorted order.
        /// </summary>
        public override void WriteTo(pb::ICodedOutputStream output) {
          int size = SerializedSize;
          string[] field_names = _ndiSendCommandTypeFieldNames;
          if (hasSwitcherInput) {
            output.WriteInt32(110, field_names[1], SwitcherInput);
          }
          if (hasCommand) {
            output.WriteString(120, field_names[0], Command);
          }
        }
        
        /// <summary>
        /// The cache uses -1 as its mark because an empty command serializes to 0 bytes.
        /// </summary>
        private int memoizedSerializedSize = -1;
        /// <summary>
        /// The size is summed over set fields. For example, with only Command "ab" set, there are
        /// two bytes for tag 962, one length byte and two content bytes, for 5 bytes.
        /// </summary>
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;
            
            size = 0;
            if (hasSwitcherInput) {
              size += pb::CodedOutputStream.ComputeInt32Size(110, SwitcherInput);
            }
            if (hasCommand) {
              size += pb::CodedOutputStream.ComputeStringSize(120, Command);
            }
            memoizedSerializedSize = size;
            return size;
          }
        }
        /// <summary>
        /// The hash XORs each set field's hash onto the type's hash.
        /// </summary>
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
          if (hasSwitcherInput) hash ^= switcherInput_.GetHashCode();
          if (hasCommand) hash ^= command_.GetHashCode();
          return hash;
        }
        
        /// <summary>
        /// Presence must match for both fields, and values are compared only where present. A
        /// command string compares by ordinal string equality.
        /// </summary>
        public override bool Equals(object obj) {
          ndi_send_command_type other = obj as ndi_send_command_type;
          if (other == null) return false;
          if (hasSwitcherInput != other.hasSwitcherInput || (hasSwitcherInput && !switcherInput_.Equals(other.switcherInput_))) return false;
          if (hasCommand != other.hasCommand || (hasCommand && !command_.Equals(other.command_))) return false;
          return true;
        }
        
        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("switcher_input", hasSwitcherInput, switcherInput_, writer);
          PrintField("command", hasCommand, command_, writer);
        }
        #region MergeFrom various methods
        /// <summary>
        /// Every overload goes through a fresh builder, MergeFrom and BuildParsed.
        /// </summary>
        public static ndi_send_command_type ParseFrom(pb::ByteString data) {
          return ndi_send_command_type.CreateBuilder().MergeFrom(data).BuildParsed();
        }
        public static ndi_send_command_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          return ndi_send_command_type.CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
        }
        public static ndi_send_command_type ParseFrom(byte[] data) {
          return ndi_send_command_type.CreateBuilder().MergeFrom(data).BuildParsed();
        }
        public static ndi_send_command_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return ndi_send_command_type.CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
        }
        public static ndi_send_command_type ParseFrom(global::System.IO.Stream input) {
          return ndi_send_command_type.CreateBuilder().MergeFrom(input).BuildParsed();
        }
        public static ndi_send_command_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ndi_send_command_type.CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
        }
        public static ndi_send_command_type ParseDelimitedFrom(global::System.IO.Stream input) {
          return ndi_send_command_type.CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
        }
        public static ndi_send_command_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ndi_send_command_type.CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
        }
        public static ndi_send_command_type ParseFrom(pb::ICodedInputStream input) {
          return ndi_send_command_type.CreateBuilder().MergeFrom(input).BuildParsed();
        }
        public static ndi_send_command_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          return ndi_send_command_type.CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
        }
        #endregion
        /// <summary>
        /// There are no lists, so the instance is returned as is, and the builder's read-only flag
        /// keeps it from being changed.
        /// </summary>
        private ndi_send_command_type MakeReadOnly() {
          return this;
        }

        public static Builder CreateBuilder() { return new Builder(); }
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(ndi_send_command_type prototype) {
          return new Builder(prototype);
        }


        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed partial class Builder : Google.ProtocolBuffers.GeneratedBuilderLite<ndi_send_command_type, Builder> {
          /// <summary>
          /// This flag is true while result is shared; writes copy first.
          /// </summary>
          private bool resultIsReadOnly;
          private ndi_send_command_type result;

          protected override Builder ThisBuilder {
            get { return this; }
          }
          
          public Builder() {
            result = ndi_send_command_type.DefaultInstance;
            resultIsReadOnly = true;
          }
          
          internal Builder(ndi_send_command_type cloneFrom) {
            result = cloneFrom;
            resultIsReadOnly = true;
          }
          
          /// <summary>
          /// The flag is cleared before the merge so that MergeFrom's nested PrepareBuilder call
          /// does nothing.
          /// </summary>
          private ndi_send_command_type PrepareBuilder() {
            if (resultIsReadOnly) {
              ndi_send_command_type original = result;
              result = new ndi_send_command_type();
              resultIsReadOnly = false;
              MergeFrom(original);
            }
            return result;
          }
          
          public override bool IsInitialized {
            get { return result.IsInitialized; }
          }
          
          protected override ndi_send_command_type MessageBeingBuilt {
            get { return PrepareBuilder(); }
          }
          
          /// <summary>
          /// Clear points back at the shared default and leaves built messages untouched.
          /// </summary>
          public override Builder Clear() {
            result = ndi_send_command_type.DefaultInstance;
            resultIsReadOnly = true;
            return this;
          }
          
          /// <summary>
          /// A read-only result is shared with the clone, and a writable one is copied.
          /// </summary>
          public override Builder Clone() {
            if (resultIsReadOnly) {
              return new Builder(result);
            } else {
              return new Builder().MergeFrom(result);
            }
          }
          
          public override ndi_send_command_type DefaultInstanceForType {
            get { return global::FrameWork.Data.Network.inputs_ui.Types.ndi_send_command_type.DefaultInstance; }
          }
          
          /// <summary>
          /// Handing out result marks it read-only, so later edits go to a copy.
          /// </summary>
          public override ndi_send_command_type BuildPartial() {
            if (resultIsReadOnly) {
              return result;
            }
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }
          
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is ndi_send_command_type) {
              return MergeFrom((ndi_send_command_type) other);
            } else {
              base.MergeFrom(other);
              return this;
            }
          }
          
          /// <summary>
          /// Only set fields from other overwrite ours, and merging the default instance returns at
          /// once.
          /// </summary>
          public override Builder MergeFrom(ndi_send_command_type other) {
            if (other == global::FrameWork.Data.Network.inputs_ui.Types.ndi_send_command_type.DefaultInstance) return this;
            PrepareBuilder();
            if (other.HasSwitcherInput) {
              SwitcherInput = other.SwitcherInput;
            }
            if (other.HasCommand) {
              Command = other.Command;
            }
            return this;
          }
          
          public override Builder MergeFrom(pb::ICodedInputStream input) {
            return MergeFrom(input, pb::ExtensionRegistry.Empty);
          }
          
          /// <summary>
          /// Recognized tags overwrite their field, unknown tags go to ParseUnknownField, and an
          /// end-group tag ends the merge.
          /// </summary>
          public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            PrepareBuilder();
            uint tag;
            string field_name;
            while (input.ReadTag(out tag, out field_name)) {
              if(tag == 0 && field_name != null) {
                int field_ordinal = global::System.Array.BinarySearch(_ndiSendCommandTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
                if(field_ordinal >= 0)
                  tag = _ndiSendCommandTypeFieldTags[field_ordinal];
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
                // Tag 880 is field 110 as a varint, read as a signed int.
                case 880: {
                  result.hasSwitcherInput = input.ReadInt32(ref result.switcherInput_);
                  break;
                }
                // Tag 962 is field 120 as a length-delimited string.
                case 962: {
                  result.hasCommand = input.ReadString(ref result.command_);
                  break;
                }
              }
            }
            
            return this;
          }
          
          
          #region Properties
          public bool HasSwitcherInput {
            get { return result.hasSwitcherInput; }
          }
          public int SwitcherInput {
            get { return result.SwitcherInput; }
            set { SetSwitcherInput(value); }
          }
          /// <summary>
          /// Any int is stored, including -1, and it then counts as present.
          /// </summary>
          public Builder SetSwitcherInput(int value) {
            PrepareBuilder();
            result.hasSwitcherInput = true;
            result.switcherInput_ = value;
            return this;
          }
          public Builder ClearSwitcherInput() {
            PrepareBuilder();
            result.hasSwitcherInput = false;
            result.switcherInput_ = -1;
            return this;
          }
          
          public bool HasCommand {
            get { return result.hasCommand; }
          }
          public string Command {
            get { return result.Command; }
            set { SetCommand(value); }
          }
          /// <summary>
          /// Null is rejected before copying; use ClearCommand to remove the field.
          /// </summary>
          public Builder SetCommand(string value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasCommand = true;
            result.command_ = value;
            return this;
          }
          /// <summary>
          /// Clearing resets Command to an empty string and drops it from output.
          /// </summary>
          public Builder ClearCommand() {
            PrepareBuilder();
            result.hasCommand = false;
            result.command_ = "";
            return this;
          }
          #endregion
        }
      }
      
      
    }
    #endregion
  }
}


namespace FrameWork.Data.Network {
  public sealed partial class inputs_ui : Google.ProtocolBuffers.GeneratedMessageLite<inputs_ui, inputs_ui.Builder> {
    #region Nested types
    public static partial class Types {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed partial class destination_type : Google.ProtocolBuffers.GeneratedMessageLite<destination_type, destination_type.Builder> {
        /// <summary>
        /// The constructor is private, so instances come from the default, from parsing, or from
        /// the Builder.
        /// </summary>
        private destination_type() { }
        private static readonly destination_type defaultInstance = new destination_type().MakeReadOnly();
        /// <summary>
        /// Delay is the only field, so the sorted names array has one entry.
        /// </summary>
        private static readonly string[] _destinationTypeFieldNames = new string[] { "delay" };
        /// <summary>
        /// Delay is field 130, a float sent as four fixed bytes with wire type 5, so its tag is
        /// 130*8+5=1045.
        /// </summary>
        private static readonly uint[] _destinationTypeFieldTags = new uint[] { 1045 };
        
        public static destination_type DefaultInstance {
          get { return defaultInstance; }
        }
        
        public override destination_type DefaultInstanceForType {
          get { return DefaultInstance; }
        }
        
        protected override destination_type ThisMessage {
          get { return this; }
        }
        
        /// <summary>
        /// The static constructor forces NetworkInputsUI's static initialization before this type
        /// is first used.
        /// </summary>
        static destination_type() {
          _ = NetworkInputsUI.Descriptor;
        }
        
        public const int DelayFieldNumber = 130;
        private bool hasDelay;
        /// <summary>
        /// delay_ starts at 0F. An unset Delay and an explicit zero read the same and differ only
        /// in HasDelay.
        /// </summary>
        private float delay_ = 0F;
        public bool HasDelay {
          get { return hasDelay; }
        }
        public float Delay {
          get { return delay_; }
        }
        
        /// <summary>
        /// This always returns true; Delay is optional.
        /// </summary>
        public override bool IsInitialized {
          get {
            return true;
          }
        }
        
        /// <summary>
        /// Delay is written only when set. Otherwise the message body is empty, yet it still
        /// appears in a parent list as a zero-length entry.
        /// </summary>
        public override void WriteTo(pb::ICodedOutputStream output) {
          int size = SerializedSize;
          string[] field_names = _destinationTypeFieldNames;
          if (hasDelay) {
            output.WriteFloat(130, field_names[0], Delay);
          }
        }
        
        /// <summary>
        /// The cache uses -1 as its mark because a destination with no delay has size 0.
        /// </summary>
        private int memoizedSerializedSize = -1;
        /// <summary>
        /// With Delay set, the size is two bytes for tag 1045 plus four for the float, so 6.
        /// Without it, the size is 0.
        /// </summary>
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;
            
            size = 0;
            if (hasDelay) {
              size += pb::CodedOutputStream.ComputeFloatSize(130, Delay);
            }
            memoizedSerializedSize = size;
            return size;
          }
        }
        /// <summary>
        /// The hash is the type's hash, XORed with Delay's hash only when Delay is set.
        /// </summary>
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
          if (hasDelay) hash ^= delay_.GetHashCode();
          return hash;
        }
        
        /// <summary>
        /// Presence must match. Delays compare with float.Equals, so a NaN delay equals another NaN
        /// delay.
        /// </summary>
        public override bool Equals(object obj) {
          destination_type other = obj as destination_type;
          if (other == null) return false;
          if (hasDelay != other.hasDelay || (hasDelay && !delay_.Equals(other.delay_))) return false;
          return true;
        }
        
        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("delay", hasDelay, delay_, writer);
        }
        #region MergeFrom various methods
        /// <summary>
        /// Every overload goes through a fresh builder, MergeFrom and BuildParsed.
        /// </summary>
        public static destination_type ParseFrom(pb::ByteString data) {
          return destination_type.CreateBuilder().MergeFrom(data).BuildParsed();
        }
        public static destination_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          return destination_type.CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
        }
        public static destination_type ParseFrom(byte[] data) {
          return destination_type.CreateBuilder().MergeFrom(data).BuildParsed();
        }
        public static destination_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return destination_type.CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
        }
        public static destination_type ParseFrom(global::System.IO.Stream input) {
          return destination_type.CreateBuilder().MergeFrom(input).BuildParsed();
        }
        public static destination_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return destination_type.CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
        }
        public static destination_type ParseDelimitedFrom(global::System.IO.Stream input) {
          return destination_type.CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
        }
        public static destination_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return destination_type.CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
        }
        public static destination_type ParseFrom(pb::ICodedInputStream input) {
          return destination_type.CreateBuilder().MergeFrom(input).BuildParsed();
        }
        public static destination_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          return destination_type.CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
        }
        #endregion
        /// <summary>
        /// There is nothing to freeze, so the same instance is returned.
        /// </summary>
        private destination_type MakeReadOnly() {
          return this;
        }

        public static Builder CreateBuilder() { return new Builder(); }
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(destination_type prototype) {
          return new Builder(prototype);
        }


        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed partial class Builder : Google.ProtocolBuffers.GeneratedBuilderLite<destination_type, Builder> {
          /// <summary>
          /// This flag is true while result is shared, and setters copy first.
          /// </summary>
          private bool resultIsReadOnly;
          private destination_type result;

          protected override Builder ThisBuilder {
            get { return this; }
          }
          
          public Builder() {
            result = destination_type.DefaultInstance;
            resultIsReadOnly = true;
          }
          
          internal Builder(destination_type cloneFrom) {
            result = cloneFrom;
            resultIsReadOnly = true;
          }
          
          /// <summary>
          /// The flag is cleared before the merge so that MergeFrom's own PrepareBuilder call does
          /// not recurse.
          /// </summary>
          private destination_type PrepareBuilder() {
            if (resultIsReadOnly) {
              destination_type original = result;
              result = new destination_type();
              resultIsReadOnly = false;
              MergeFrom(original);
            }
            return result;
          }
          
          public override bool IsInitialized {
            get { return result.IsInitialized; }
          }
          
          protected override destination_type MessageBeingBuilt {
            get { return PrepareBuilder(); }
          }
          
          /// <summary>
          /// Clear points back at the shared default and leaves built messages untouched.
          /// </summary>
          public override Builder Clear() {
            result = destination_type.DefaultInstance;
            resultIsReadOnly = true;
            return this;
          }
          
          /// <summary>
          /// A read-only result is shared with the clone, and a writable one is copied.
          /// </summary>
          public override Builder Clone() {
            if (resultIsReadOnly) {
              return new Builder(result);
            } else {
              return new Builder().MergeFrom(result);
            }
          }
          
          public override destination_type DefaultInstanceForType {
            get { return global::FrameWork.Data.Network.inputs_ui.Types.destination_type.DefaultInstance; }
          }
          
          /// <summary>
          /// Handing out result marks it read-only, so later edits go to a copy.
          /// </summary>
          public override destination_type BuildPartial() {
            if (resultIsReadOnly) {
              return result;
            }
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }
          
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is destination_type) {
              return MergeFrom((destination_type) other);
            } else {
              base.MergeFrom(other);
              return this;
            }
          }
          
          /// <summary>
          /// Delay is copied only when other has it, and an unset Delay in other leaves ours alone.
          /// </summary>
          public override Builder MergeFrom(destination_type other) {
            if (other == global::FrameWork.Data.Network.inputs_ui.Types.destination_type.DefaultInstance) return this;
            PrepareBuilder();
            if (other.HasDelay) {
              Delay = other.Delay;
            }
            return this;
          }
          
          public override Builder MergeFrom(pb::ICodedInputStream input) {
            return MergeFrom(input, pb::ExtensionRegistry.Empty);
          }
          
          /// <summary>
          /// Tag 1045 fills Delay, a later occurrence overwrites an earlier one, and other tags go
          /// to ParseUnknownField.
          /// </summary>
          public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            PrepareBuilder();
            uint tag;
            string field_name;
            while (input.ReadTag(out tag, out field_name)) {
              if(tag == 0 && field_name != null) {
                int field_ordinal = global::System.Array.BinarySearch(_destinationTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
                if(field_ordinal >= 0)
                  tag = _destinationTypeFieldTags[field_ordinal];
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
                // ReadFloat reads the four fixed bytes that wire type 5 implies.
                case 1045: {
                  result.hasDelay = input.ReadFloat(ref result.delay_);
                  break;
                }
              }
            }
            
            return this;
          }
          
          
          #region Properties
          public bool HasDelay {
            get { return result.hasDelay; }
          }
          public float Delay {
            get { return result.Delay; }
            set { SetDelay(value); }
          }
          /// <summary>
          /// Any float is stored, NaN included, and Delay then counts as present.
          /// </summary>
          public Builder SetDelay(float value) {
            PrepareBuilder();
            result.hasDelay = true;
            result.delay_ = value;
            return this;
          }
          /// <summary>
          /// Clearing resets Delay to 0F and removes it from output.
          /// </summary>
          public Builder ClearDelay() {
            PrepareBuilder();
            result.hasDelay = false;
            result.delay_ = 0F;
            return this;
          }
          #endregion
        }
      }
      
      
    }
    #endregion
  }
}
