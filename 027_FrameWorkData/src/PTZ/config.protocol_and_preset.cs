/*
 * Defines two immutable message types nested under config.Types, protocol and preset, each built
 * through its own nested Builder. protocol holds three strings, a connection-type enum, two
 * capability flags, a repeated list of baud rates and a default IP port. preset holds pan, tilt,
 * zoom, focus and iris doubles, two auto flags and a white-balance enum. Each Builder shares a
 * read-only message until its first change, then copies it through MergeFrom (copy-on-write).
 * Parsing always runs into a fresh Builder whose tag loop fills fields and their has-flags. preset
 * also serializes itself, caches its encoded size, and compares and hashes only the fields that
 * are set.
 */
#pragma warning disable 1591, 0612, 3021

#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace FrameWork.Data.PTZ {
  #region Messages
  public sealed partial class config : pb::GeneratedMessageLite<config, config.Builder> {
    public static partial class Types {
      #region protocol
      public sealed partial class protocol : pb::GeneratedMessageLite<protocol, protocol.Builder> {

        /// <summary>
        /// Builds the shared default instance, then fills the parallel name and tag arrays used by
        /// the name-keyed path in MergeFrom. The names must stay in ordinal sorted order because
        /// Array.BinarySearch looks them up. The tag at index i belongs to the name at index i:
        /// "id" at index 3 maps to 10.
        /// </summary>
        static protocol() {
          defaultInstance = new protocol().MakeReadOnly();
          _protocolFieldNames = new string[] { "can_set_chain_index", "can_set_ip_port", "default_ip_port", "id", "name", "parent_id", "supported_baudrates", "type" };
          // Each tag is the field number shifted left three bits, plus the wire type. For example,
          // 10 is field 1 length-delimited (1<<3|2), 32 is field 4 as a varint (4<<3|0), and 64 is
          // field 8 as a varint.
          _protocolFieldTags = new uint[] { 48, 40, 64, 10, 18, 26, 56, 32 };
          // Reading PTZSettings.Descriptor runs that class's static initialization before this
          // type is used; the comparison result itself is thrown away.
          object.ReferenceEquals(PTZSettings.Descriptor, null);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static protocol ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          // Reads a length prefix and then that many bytes into a new builder; BuildParsed hands
          // back a read-only message.
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static protocol ParseFrom(pb::ICodedInputStream input) {
          // Parsing starts from an empty builder, so fields missing from the input keep their
          // defaults and their has-flags stay false.
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static protocol ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          // The registry goes down to ParseUnknownField for tags this message does not declare.
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        /// <summary>
        /// Freezes the repeated baud-rate list and returns the same instance; BuildPartial calls
        /// this when it hands out a finished message.
        /// </summary>
        private protocol MakeReadOnly() {
          supportedBaudrates_.MakeReadOnly();
          return this;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static Builder CreateBuilder() { return new Builder(); }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override Builder ToBuilder() { return CreateBuilder(this); }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override Builder CreateBuilderForType() { return new Builder(); }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static Builder CreateBuilder(protocol prototype) {
          return new Builder(prototype);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed class Builder : pb::GeneratedBuilderLite<protocol, Builder> {
          /// <summary>
          /// True while result may be held elsewhere: the default instance, a prototype, or a
          /// message already returned by BuildPartial. Every write must pass through PrepareBuilder
          /// while this is true.
          /// </summary>
          private bool resultIsReadOnly;
          private protocol result;
          
          protected override Builder ThisBuilder {
            get { return this; }
          }
          
          public Builder() {
            result = protocol.DefaultInstance;
            resultIsReadOnly = true;
          }
          
          internal Builder(protocol cloneFrom) {
            result = cloneFrom;
            resultIsReadOnly = true;
          }
          
          /// <summary>
          /// Copy-on-write step: when result is shared, a fresh instance takes its place and the
          /// old values are merged into it, so writes never reach a message someone else holds. The
          /// flag must be set to false before MergeFrom, because MergeFrom calls PrepareBuilder
          /// again and would otherwise recurse without end. Example: CreateBuilder(p).SetName("x")
          /// copies every set field of p into a new protocol, then overwrites name.
          /// </summary>
          private protocol PrepareBuilder() {
            if (resultIsReadOnly) {
              protocol original = result;
              result = new protocol();
              resultIsReadOnly = false;
              MergeFrom(original);
            }
            return result;
          }
          
          public override bool IsInitialized {
            get { return result.IsInitialized; }
          }
          
          /// <summary>
          /// Gives the base class a private, writable result, copying first if needed.
          /// </summary>
          protected override protocol MessageBeingBuilt {
            get { return PrepareBuilder(); }
          }
          
          /// <summary>
          /// Goes back to the shared default instance without allocating; the next change makes a
          /// fresh copy.
          /// </summary>
          public override Builder Clear() {
            result = protocol.DefaultInstance;
            resultIsReadOnly = true;
            return this;
          }
          
          /// <summary>
          /// A read-only result can be shared by both builders, since each copies before writing. A
          /// writable one is copied so the two builders never change the same instance.
          /// </summary>
          public override Builder Clone() {
            if (resultIsReadOnly) {
              return new Builder(result);
            } else {
              return new Builder().MergeFrom(result);
            }
          }
          
          public override protocol DefaultInstanceForType {
            get { return global::FrameWork.Data.PTZ.config.Types.protocol.DefaultInstance; }
          }
          
          /// <summary>
          /// Returns result without checking IsInitialized. Marking it read-only means a later
          /// setter on this builder copies first, so the returned message does not change
          /// afterwards. Two calls with no change between them return the same instance.
          /// </summary>
          public override protocol BuildPartial() {
            if (resultIsReadOnly) {
              return result;
            }
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }
          
          /// <summary>
          /// Messages of any other type go to the base class's generic merge.
          /// </summary>
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is protocol) {
              return MergeFrom((protocol) other);
            } else {
              base.MergeFrom(other);
              return this;
            }
          }
          
          /// <summary>
          /// Copies only the fields set in other, overwriting this builder's values; fields unset
          /// in other leave existing values alone. Merging the default instance does nothing and
          /// skips the copy-on-write step.
          /// </summary>
          public override Builder MergeFrom(protocol other) {
            if (other == global::FrameWork.Data.PTZ.config.Types.protocol.DefaultInstance) return this;
            PrepareBuilder();
            if (other.HasId) {
              Id = other.Id;
            }
            if (other.HasName) {
              Name = other.Name;
            }
            if (other.HasParentId) {
              ParentId = other.ParentId;
            }
            if (other.HasType) {
              Type = other.Type;
            }
            if (other.HasCanSetIpPort) {
              CanSetIpPort = other.CanSetIpPort;
            }
            if (other.HasCanSetChainIndex) {
              CanSetChainIndex = other.CanSetChainIndex;
            }
            // The list is appended to, not replaced. Merging [9600, 19200] into a builder holding
            // [4800] gives [4800, 9600, 19200]. The direct write is allowed because PrepareBuilder
            // already made result writable.
            if (other.supportedBaudrates_.Count != 0) {
              result.supportedBaudrates_.Add(other.supportedBaudrates_);
            }
            if (other.HasDefaultIpPort) {
              DefaultIpPort = other.DefaultIpPort;
            }
            return this;
          }
          
          public override Builder MergeFrom(pb::ICodedInputStream input) {
            return MergeFrom(input, pb::ExtensionRegistry.Empty);
          }
          
          /// <summary>
          /// Reads tags until ReadTag reports the end of input, or until an end-group tag closes an
          /// enclosing group. After the single PrepareBuilder call, values go straight into
          /// result's fields. A scalar seen twice keeps the last value, while the baud-rate list
          /// keeps appending.
          /// </summary>
          public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            PrepareBuilder();
            uint tag;
            string field_name;
            while (input.ReadTag(out tag, out field_name)) {
              // A zero tag that comes with a field name means the input is keyed by names rather
              // than numbers. The name is turned into its wire tag through the sorted table; names
              // not found go to ParseUnknownField and the loop moves on.
              if(tag == 0 && field_name != null) {
                int field_ordinal = global::System.Array.BinarySearch(_protocolFieldNames, field_name, global::System.StringComparer.Ordinal);
                if(field_ordinal >= 0)
                  tag = _protocolFieldTags[field_ordinal];
                else {
                  ParseUnknownField(input, extensionRegistry, tag, field_name);
                  continue;
                }
              }
              switch (tag) {
                // Tag 0 without a name is never valid in the wire format, so parsing stops with an
                // exception.
                case 0: {
                  throw pb::InvalidProtocolBufferException.InvalidTag();
                }
                // Tags this message does not declare are handed to ParseUnknownField, so input
                // that carries extra fields still parses.
                default: {
                  if (pb::WireFormat.IsEndGroupTag(tag)) {
                    return this;
                  }
                  ParseUnknownField(input, extensionRegistry, tag, field_name);
                  break;
                }
                case 10: {
                  result.hasId = input.ReadString(ref result.id_);
                  break;
                }
                case 18: {
                  result.hasName = input.ReadString(ref result.name_);
                  break;
                }
                case 26: {
                  result.hasParentId = input.ReadString(ref result.parentId_);
                  break;
                }
                // ReadEnum sets type_ and returns true only for a value the enum defines.
                // Otherwise hasType stays false and the raw value, returned in unknown, is
                // dropped.
                case 32: {
                  object unknown;
                  if(input.ReadEnum(ref result.type_, out unknown)) {
                    result.hasType = true;
                  } else if(unknown is int) {
                    break;
                  }
                  break;
                }
                case 40: {
                  result.hasCanSetIpPort = input.ReadBool(ref result.canSetIpPort_);
                  break;
                }
                case 48: {
                  result.hasCanSetChainIndex = input.ReadBool(ref result.canSetChainIndex_);
                  break;
                }
                // Field 7 accepts both encodings. 58 (wire type 2) is the packed form, with one
                // length prefix around many varints; 56 (wire type 0) carries one varint per tag.
                // ReadInt32Array handles either form, given the tag, and appends to the list.
                case 58:
                case 56: {
                  input.ReadInt32Array(tag, field_name, result.supportedBaudrates_);
                  break;
                }
                case 64: {
                  result.hasDefaultIpPort = input.ReadInt32(ref result.defaultIpPort_);
                  break;
                }
              }
            }
            
            return this;
          }
          
          
          #region id
          public bool HasId {
            get { return result.hasId; }
          }
          public string Id {
            get { return result.Id; }
            set { SetId(value); }
          }
          /// <summary>
          /// Null is rejected before the copy-on-write step, so a failed call leaves the builder
          /// untouched.
          /// </summary>
          public Builder SetId(string value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasId = true;
            result.id_ = value;
            return this;
          }
          /// <summary>
          /// Resets to the empty string with the has-flag off, so a later MergeFrom from this
          /// message will not copy the id.
          /// </summary>
          public Builder ClearId() {
            PrepareBuilder();
            result.hasId = false;
            result.id_ = "";
            return this;
          }
          #endregion
          
          #region name
          public bool HasName {
            get { return result.hasName; }
          }
          public string Name {
            get { return result.Name; }
            set { SetName(value); }
          }
          /// <summary>
          /// Same null check and copy-on-write order as SetId.
          /// </summary>
          public Builder SetName(string value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasName = true;
            result.name_ = value;
            return this;
          }
          public Builder ClearName() {
            PrepareBuilder();
            result.hasName = false;
            result.name_ = "";
            return this;
          }
          #endregion
          
          #region parent_id
          public bool HasParentId {
            get { return result.hasParentId; }
          }
          public string ParentId {
            get { return result.ParentId; }
            set { SetParentId(value); }
          }
          /// <summary>
          /// Same null check and copy-on-write order as SetId.
          /// </summary>
          public Builder SetParentId(string value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasParentId = true;
            result.parentId_ = value;
            return this;
          }
          public Builder ClearParentId() {
            PrepareBuilder();
            result.hasParentId = false;
            result.parentId_ = "";
            return this;
          }
          #endregion
          
          #region type
          public bool HasType {
            get { return result.hasType; }
          }
          public global::FrameWork.Data.PTZ.config.Types.connection_type_enum Type {
            get { return result.Type; }
            set { SetType(value); }
          }
          /// <summary>
          /// No null check is needed for an enum; whatever value of the enum type is passed is
          /// stored with HasType set.
          /// </summary>
          public Builder SetType(global::FrameWork.Data.PTZ.config.Types.connection_type_enum value) {
            PrepareBuilder();
            result.hasType = true;
            result.type_ = value;
            return this;
          }
          /// <summary>
          /// Clearing restores connection_type_serial as the stored value while HasType goes false.
          /// </summary>
          public Builder ClearType() {
            PrepareBuilder();
            result.hasType = false;
            result.type_ = global::FrameWork.Data.PTZ.config.Types.connection_type_enum.connection_type_serial;
            return this;
          }
          #endregion
          
          #region can_set_ip_port
          public bool HasCanSetIpPort {
            get { return result.hasCanSetIpPort; }
          }
          public bool CanSetIpPort {
            get { return result.CanSetIpPort; }
            set { SetCanSetIpPort(value); }
          }
          public Builder SetCanSetIpPort(bool value) {
            PrepareBuilder();
            result.hasCanSetIpPort = true;
            result.canSetIpPort_ = value;
            return this;
          }
          /// <summary>
          /// The stored value goes back to true, not false. To tell whether the flag was really
          /// set, test HasCanSetIpPort rather than the value.
          /// </summary>
          public Builder ClearCanSetIpPort() {
            PrepareBuilder();
            result.hasCanSetIpPort = false;
            result.canSetIpPort_ = true;
            return this;
          }
          #endregion
          
          #region can_set_chain_index
          public bool HasCanSetChainIndex {
            get { return result.hasCanSetChainIndex; }
          }
          public bool CanSetChainIndex {
            get { return result.CanSetChainIndex; }
            set { SetCanSetChainIndex(value); }
          }
          public Builder SetCanSetChainIndex(bool value) {
            PrepareBuilder();
            result.hasCanSetChainIndex = true;
            result.canSetChainIndex_ = value;
            return this;
          }
          /// <summary>
          /// As with CanSetIpPort, clearing stores true, so only HasCanSetChainIndex shows whether
          /// a value was set.
          /// </summary>
          public Builder ClearCanSetChainIndex() {
            PrepareBuilder();
            result.hasCanSetChainIndex = false;
            result.canSetChainIndex_ = true;
            return this;
          }
          #endregion
          
          #region supported_baudrates
          /// <summary>
          /// Reading the list first makes result writable, so the returned list is the builder's
          /// own. Changes made through it show up in the next built message, and BuildPartial
          /// freezes it.
          /// </summary>
          public pbc::IPopsicleList<int> SupportedBaudratesList {
            get { return PrepareBuilder().supportedBaudrates_; }
          }
          /// <summary>
          /// Reads from result without the copy-on-write step, so counting or indexing a shared
          /// instance allocates nothing.
          /// </summary>
          public int SupportedBaudratesCount {
            get { return result.SupportedBaudratesCount; }
          }
          public int GetSupportedBaudrates(int index) {
            return result.GetSupportedBaudrates(index);
          }
          public Builder SetSupportedBaudrates(int index, int value) {
            PrepareBuilder();
            result.supportedBaudrates_[index] = value;
            return this;
          }
          public Builder AddSupportedBaudrates(int value) {
            PrepareBuilder();
            result.supportedBaudrates_.Add(value);
            return this;
          }
          /// <summary>
          /// Values are appended after any existing entries, in enumeration order.
          /// </summary>
          public Builder AddRangeSupportedBaudrates(scg::IEnumerable<int> values) {
            PrepareBuilder();
            result.supportedBaudrates_.Add(values);
            return this;
          }
          /// <summary>
          /// A repeated field has no has-flag; an empty list is what counts as unset, as the Count
          /// check in MergeFrom shows.
          /// </summary>
          public Builder ClearSupportedBaudrates() {
            PrepareBuilder();
            result.supportedBaudrates_.Clear();
            return this;
          }
          #endregion
          
          #region default_ip_port
          public bool HasDefaultIpPort {
            get { return result.hasDefaultIpPort; }
          }
          public int DefaultIpPort {
            get { return result.DefaultIpPort; }
            set { SetDefaultIpPort(value); }
          }
          public Builder SetDefaultIpPort(int value) {
            PrepareBuilder();
            result.hasDefaultIpPort = true;
            result.defaultIpPort_ = value;
            return this;
          }
          /// <summary>
          /// Resets to 0 with the has-flag off.
          /// </summary>
          public Builder ClearDefaultIpPort() {
            PrepareBuilder();
            result.hasDefaultIpPort = false;
            result.defaultIpPort_ = 0;
            return this;
          }
          #endregion
          
        }
      }
      #endregion
      #region preset
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed partial class preset : pb::GeneratedMessageLite<preset, preset.Builder> {
        /// <summary>
        /// Shared read-only instance that each new Builder starts from; MakeReadOnly has nothing to
        /// freeze here because every field is a scalar.
        /// </summary>
        private static readonly preset defaultInstance = new preset().MakeReadOnly();
        /// <summary>
        /// Names in ordinal sorted order for Array.BinarySearch, each with its tag at the same
        /// index in _presetFieldTags. WriteTo also indexes this array by position (field_names[4]
        /// is "pan"), so reordering it breaks both parsing and writing.
        /// </summary>
        private static readonly string[] _presetFieldNames = new string[] { "auto_focus", "auto_iris", "focus", "iris", "pan", "tilt", "wb", "zoom" };
        /// <summary>
        /// Doubles use wire type 1 (fixed 64-bit), so pan, field 1, is 1&lt;&lt;3|1 = 9, and iris,
        /// field 7, is 57. The bools and the enum use wire type 0, so auto_focus, field 4, is 32.
        /// </summary>
        private static readonly uint[] _presetFieldTags = new uint[] { 32, 48, 41, 57, 9, 17, 64, 25 };
        
        /// <summary>
        /// Private, so instances come only from the static default and from Builder, which copies
        /// before it writes.
        /// </summary>
        private preset() { }
        
        public static preset DefaultInstance {
          get { return defaultInstance; }
        }
        
        public override preset DefaultInstanceForType {
          get { return DefaultInstance; }
        }
        
        protected override preset ThisMessage {
          get { return this; }
        }
        
        /// <summary>
        /// Reading PTZSettings.Descriptor runs that class's static initialization first; the result
        /// is thrown away.
        /// </summary>
        static preset() {
          object.ReferenceEquals(PTZSettings.Descriptor, null);
        }
        
        #region pan
        /// <summary>
        /// This is the field number, not the wire tag; the parse switch adds the wire type, so 1
        /// becomes 9.
        /// </summary>
        public const int PanFieldNumber = 1;
        private bool hasPan;
        private double pan_;
        public bool HasPan {
          get { return hasPan; }
        }
        public double Pan {
          get { return pan_; }
        }
        #endregion
        
        #region tilt
        public const int TiltFieldNumber = 2;
        private bool hasTilt;
        private double tilt_;
        public bool HasTilt {
          get { return hasTilt; }
        }
        public double Tilt {
          get { return tilt_; }
        }
        #endregion
        
        #region zoom
        public const int ZoomFieldNumber = 3;
        private bool hasZoom;
        private double zoom_;
        public bool HasZoom {
          get { return hasZoom; }
        }
        public double Zoom {
          get { return zoom_; }
        }
        #endregion
        
        #region auto_focus
        public const int AutoFocusFieldNumber = 4;
        private bool hasAutoFocus;
        /// <summary>
        /// Starts as true, so AutoFocus reads true even when HasAutoFocus is false.
        /// </summary>
        private bool autoFocus_ = true;
        public bool HasAutoFocus {
          get { return hasAutoFocus; }
        }
        public bool AutoFocus {
          get { return autoFocus_; }
        }
        #endregion
        
        #region focus
        public const int FocusFieldNumber = 5;
        private bool hasFocus;
        /// <summary>
        /// Starts at 0.5, so Focus reads 0.5 while HasFocus is false.
        /// </summary>
        private double focus_ = 0.5D;
        public bool HasFocus {
          get { return hasFocus; }
        }
        public double Focus {
          get { return focus_; }
        }
        #endregion
        
        #region auto_iris
        public const int AutoIrisFieldNumber = 6;
        private bool hasAutoIris;
        private bool autoIris_ = true;
        public bool HasAutoIris {
          get { return hasAutoIris; }
        }
        public bool AutoIris {
          get { return autoIris_; }
        }
        #endregion
        
        #region iris
        public const int IrisFieldNumber = 7;
        private bool hasIris;
        /// <summary>
        /// Starts at 1, which Iris reports while HasIris is false.
        /// </summary>
        private double iris_ = 1D;
        public bool HasIris {
          get { return hasIris; }
        }
        public double Iris {
          get { return iris_; }
        }
        #endregion
        
        #region wb
        public const int WbFieldNumber = 8;
        private bool hasWb;
        /// <summary>
        /// Holds the enum's zero value until a value is set or parsed.
        /// </summary>
        private global::FrameWork.Data.PTZ.config.Types.white_balance_enum wb_;
        public bool HasWb {
          get { return hasWb; }
        }
        public global::FrameWork.Data.PTZ.config.Types.white_balance_enum Wb {
          get { return wb_; }
        }
        #endregion
        
        /// <summary>
        /// No field is required, so every preset counts as initialized, the default instance
        /// included.
        /// </summary>
        public override bool IsInitialized {
          get {
            return true;
          }
        }
        
        /// <summary>
        /// Writes each set field in field-number order, passing its number and its name from the
        /// sorted table. Unset fields produce nothing, so the default instance writes no bytes.
        /// </summary>
        public override void WriteTo(pb::ICodedOutputStream output) {
          // Reading SerializedSize here fills its cache before any field is written.
          int size = SerializedSize;
          string[] field_names = _presetFieldNames;
          if (hasPan) {
            output.WriteDouble(1, field_names[4], Pan);
          }
          if (hasTilt) {
            output.WriteDouble(2, field_names[5], Tilt);
          }
          if (hasZoom) {
            output.WriteDouble(3, field_names[7], Zoom);
          }
          if (hasAutoFocus) {
            output.WriteBool(4, field_names[0], AutoFocus);
          }
          if (hasFocus) {
            output.WriteDouble(5, field_names[2], Focus);
          }
          if (hasAutoIris) {
            output.WriteBool(6, field_names[1], AutoIris);
          }
          if (hasIris) {
            output.WriteDouble(7, field_names[3], Iris);
          }
          if (hasWb) {
            output.WriteEnum(8, field_names[6], (int) Wb, Wb);
          }
        }
        
        /// <summary>
        /// -1 means not yet computed. Real sizes are zero or more, so the first read fills the
        /// cache and later reads reuse it.
        /// </summary>
        private int memoizedSerializedSize = -1;
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;
            
            size = 0;
            // Field numbers 1 to 8 need a one-byte tag. Each double therefore costs 9 bytes, so a
            // preset with only pan and tilt set measures 18. Each bool costs 2, and the enum costs
            // 1 plus the varint length of its int value.
            if (hasPan) {
              size += pb::CodedOutputStream.ComputeDoubleSize(1, Pan);
            }
            if (hasTilt) {
              size += pb::CodedOutputStream.ComputeDoubleSize(2, Tilt);
            }
            if (hasZoom) {
              size += pb::CodedOutputStream.ComputeDoubleSize(3, Zoom);
            }
            if (hasAutoFocus) {
              size += pb::CodedOutputStream.ComputeBoolSize(4, AutoFocus);
            }
            if (hasFocus) {
              size += pb::CodedOutputStream.ComputeDoubleSize(5, Focus);
            }
            if (hasAutoIris) {
              size += pb::CodedOutputStream.ComputeBoolSize(6, AutoIris);
            }
            if (hasIris) {
              size += pb::CodedOutputStream.ComputeDoubleSize(7, Iris);
            }
            if (hasWb) {
              size += pb::CodedOutputStream.ComputeEnumSize(8, (int) Wb);
            }
            memoizedSerializedSize = size;
            return size;
          }
        }
        
        /// <summary>
        /// Starts from the type's hash and XORs in the hash of each set field. Unset fields,
        /// whatever their stored defaults, leave the result unchanged, which matches Equals.
        /// </summary>
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
          if (hasPan) hash ^= pan_.GetHashCode();
          if (hasTilt) hash ^= tilt_.GetHashCode();
          if (hasZoom) hash ^= zoom_.GetHashCode();
          if (hasAutoFocus) hash ^= autoFocus_.GetHashCode();
          if (hasFocus) hash ^= focus_.GetHashCode();
          if (hasAutoIris) hash ^= autoIris_.GetHashCode();
          if (hasIris) hash ^= iris_.GetHashCode();
          if (hasWb) hash ^= wb_.GetHashCode();
          return hash;
        }
        
        /// <summary>
        /// Null or a different type gives false. Two presets are equal when the same has-flags are
        /// set and each set field matches; values of unset fields are ignored, so the default
        /// instance equals any preset with nothing set.
        /// </summary>
        public override bool Equals(object obj) {
          preset other = obj as preset;
          if (other == null) return false;
          if (hasPan != other.hasPan || (hasPan && !Pan.Equals(other.Pan))) return false;
          if (hasTilt != other.hasTilt || (hasTilt && !Tilt.Equals(other.Tilt))) return false;
          if (hasZoom != other.hasZoom || (hasZoom && !Zoom.Equals(other.Zoom))) return false;
          if (hasAutoFocus != other.hasAutoFocus || (hasAutoFocus && !AutoFocus.Equals(other.AutoFocus))) return false;
          if (hasFocus != other.hasFocus || (hasFocus && !Focus.Equals(other.Focus))) return false;
          if (hasAutoIris != other.hasAutoIris || (hasAutoIris && !AutoIris.Equals(other.AutoIris))) return false;
          if (hasIris != other.hasIris || (hasIris && !Iris.Equals(other.Iris))) return false;
          if (hasWb != other.hasWb || (hasWb && !Wb.Equals(other.Wb))) return false;
          return true;
        }
        
        /// <summary>
        /// Emits the fields in field-number order under their wire names, passing each has-flag
        /// along with the value.
        /// </summary>
        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("pan", hasPan, pan_, writer);
          PrintField("tilt", hasTilt, tilt_, writer);
          PrintField("zoom", hasZoom, zoom_, writer);
          PrintField("auto_focus", hasAutoFocus, autoFocus_, writer);
          PrintField("focus", hasFocus, focus_, writer);
          PrintField("auto_iris", hasAutoIris, autoIris_, writer);
          PrintField("iris", hasIris, iris_, writer);
          PrintField("wb", hasWb, wb_, writer);
        }
        
        #region MessageLite Members
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static preset ParseFrom(pb::ByteString data) {
          // Each ParseFrom overload runs its input through a fresh builder and returns a read-only
          // message; fields missing from the input keep their defaults.
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static preset ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static preset ParseFrom(byte[] data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static preset ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static preset ParseFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static preset ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static preset ParseDelimitedFrom(global::System.IO.Stream input) {
          // Expects a length prefix before the message bytes, so several messages can follow one
          // another on one stream.
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static preset ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static preset ParseFrom(pb::ICodedInputStream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static preset ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        /// <summary>
        /// Nothing to freeze, so the instance is returned as is.
        /// </summary>
        private preset MakeReadOnly() {
          return this;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static Builder CreateBuilder() { return new Builder(); }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override Builder ToBuilder() { return CreateBuilder(this); }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override Builder CreateBuilderForType() { return new Builder(); }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static Builder CreateBuilder(preset prototype) {
          return new Builder(prototype);
        }
        #endregion
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed partial class Builder : pb::GeneratedBuilderLite<preset, Builder> {
          /// <summary>
          /// Same copy-on-write scheme as protocol's Builder: true while result may be held
          /// elsewhere.
          /// </summary>
          private bool resultIsReadOnly;
          private preset result;
          
          protected override Builder ThisBuilder {
            get { return this; }
          }
          
          public Builder() {
            result = preset.DefaultInstance;
            resultIsReadOnly = true;
          }
          
          internal Builder(preset cloneFrom) {
            result = cloneFrom;
            resultIsReadOnly = true;
          }
          
          /// <summary>
          /// new preset() starts from the field initializers (auto_focus true, focus 0.5, iris 1).
          /// Merging the default instance is skipped, so the first setter on a fresh builder costs
          /// one allocation and no copying.
          /// </summary>
          private preset PrepareBuilder() {
            if (resultIsReadOnly) {
              preset original = result;
              result = new preset();
              resultIsReadOnly = false;
              MergeFrom(original);
            }
            return result;
          }
          
          public override bool IsInitialized {
            get { return result.IsInitialized; }
          }
          
          protected override preset MessageBeingBuilt {
            get { return PrepareBuilder(); }
          }
          
          public override Builder Clear() {
            result = preset.DefaultInstance;
            resultIsReadOnly = true;
            return this;
          }
          
          /// <summary>
          /// A read-only result is shared; a writable one is copied, so the two builders never
          /// write to the same instance.
          /// </summary>
          public override Builder Clone() {
            if (resultIsReadOnly) {
              return new Builder(result);
            } else {
              return new Builder().MergeFrom(result);
            }
          }
          
          public override preset DefaultInstanceForType {
            get { return global::FrameWork.Data.PTZ.config.Types.preset.DefaultInstance; }
          }
          
          /// <summary>
          /// After this, result counts as shared again, so the next setter copies and the returned
          /// preset stays unchanged.
          /// </summary>
          public override preset BuildPartial() {
            if (resultIsReadOnly) {
              return result;
            }
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }
          
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is preset) {
              return MergeFrom((preset) other);
            } else {
              base.MergeFrom(other);
              return this;
            }
          }
          
          /// <summary>
          /// Copies only the fields set in other, overwriting this builder's values; merging the
          /// default instance does nothing.
          /// </summary>
          public override Builder MergeFrom(preset other) {
            if (other == global::FrameWork.Data.PTZ.config.Types.preset.DefaultInstance) return this;
            PrepareBuilder();
            if (other.HasPan) {
              Pan = other.Pan;
            }
            if (other.HasTilt) {
              Tilt = other.Tilt;
            }
            if (other.HasZoom) {
              Zoom = other.Zoom;
            }
            if (other.HasAutoFocus) {
              AutoFocus = other.AutoFocus;
            }
            if (other.HasFocus) {
              Focus = other.Focus;
            }
            if (other.HasAutoIris) {
              AutoIris = other.AutoIris;
            }
            if (other.HasIris) {
              Iris = other.Iris;
            }
            if (other.HasWb) {
              Wb = other.Wb;
            }
            return this;
          }
          
          public override Builder MergeFrom(pb::ICodedInputStream input) {
            return MergeFrom(input, pb::ExtensionRegistry.Empty);
          }

          /// <summary>
          /// Same loop as protocol's: name-keyed input goes through the sorted tables, tag 0
          /// throws, an end-group tag returns, and undeclared tags go to ParseUnknownField.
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
                // Tag 9 is field 1 with wire type 1. A pan value sent with another wire type lands
                // in default and is skipped as unknown.
                case 9: {
                  result.hasPan = input.ReadDouble(ref result.pan_);
                  break;
                }
                case 17: {
                  result.hasTilt = input.ReadDouble(ref result.tilt_);
                  break;
                }
                case 25: {
                  result.hasZoom = input.ReadDouble(ref result.zoom_);
                  break;
                }
                case 32: {
                  result.hasAutoFocus = input.ReadBool(ref result.autoFocus_);
                  break;
                }
                case 41: {
                  result.hasFocus = input.ReadDouble(ref result.focus_);
                  break;
                }
                case 48: {
                  result.hasAutoIris = input.ReadBool(ref result.autoIris_);
                  break;
                }
                case 57: {
                  result.hasIris = input.ReadDouble(ref result.iris_);
                  break;
                }
                // If ReadEnum reports a value the enum does not define, hasWb stays false and the
                // raw value in unknown is dropped.
                case 64: {
                  object unknown;
                  if(input.ReadEnum(ref result.wb_, out unknown)) {
                    result.hasWb = true;
                  }
                  break;
                }
              }
            }
            return this;
          }
          
          public bool HasPan {
            get { return result.hasPan; }
          }
          public double Pan {
            get { return result.Pan; }
            set { SetPan(value); }
          }
          /// <summary>
          /// Any double is stored as given, with no range check; NaN and infinities included.
          /// </summary>
          public Builder SetPan(double value) {
            PrepareBuilder();
            result.hasPan = true;
            result.pan_ = value;
            return this;
          }
          /// <summary>
          /// Resets to 0 with HasPan false. Equals, hashing and writing look at the has-flag, not
          /// the value.
          /// </summary>
          public Builder ClearPan() {
            PrepareBuilder();
            result.hasPan = false;
            result.pan_ = 0D;
            return this;
          }
          
          public bool HasTilt {
            get { return result.hasTilt; }
          }
          public double Tilt {
            get { return result.Tilt; }
            set { SetTilt(value); }
          }
          /// <summary>
          /// Same copy-then-write order as SetPan.
          /// </summary>
          public Builder SetTilt(double value) {
            PrepareBuilder();
            result.hasTilt = true;
            result.tilt_ = value;
            return this;
          }
          /// <summary>
          /// Same reset as ClearPan: 0 with the has-flag off.
          /// </summary>
          public Builder ClearTilt() {
            PrepareBuilder();
            result.hasTilt = false;
            result.tilt_ = 0D;
            return this;
          }
          
          /// <summary>
          /// Reports result's flag directly, without the copy-on-write step.
          /// </summary>
          public bool HasZoom {
            get { return result.hasZoom; }
          }
          /// <summary>
          /// The getter reads result directly, so reading never forces a copy.
          /// </summary>
          public double Zoom {
            get { return result.Zoom; }
            set { SetZoom(value); }
          }
        }
      }
      #endregion
      
    }
  }

  #endregion
}

#endregion Designer generated code
