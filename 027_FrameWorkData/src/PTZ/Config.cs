/*
 * Defines an immutable protobuf-lite message and its mutable Builder. The message holds a list of
 * protocol entries, a list of camera entries, an optional camera index and an optional
 * follow-preview flag. Data comes in through the Builder setters, or through ParseFrom, which runs
 * Builder.MergeFrom over the input and freezes the result. Data goes out through WriteTo, which
 * emits the present fields in field-number order. The Builder shares a read-only message until its
 * first change and then copies it, so a message already handed out by Build is not altered by
 * later builder calls. The nested protocol message follows the same pattern for one protocol's
 * identity, connection type, capability flags, baud rates and default port.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;

namespace FrameWork.Data.PTZ {
  
  public sealed partial class config : pb::GeneratedMessageLite<config, config.Builder> {
    /// <summary>
    /// Shared empty message with both lists frozen. A new Builder starts from it, and
    /// MergeFrom(config) skips it by a reference check.
    /// </summary>
    private static readonly config defaultInstance =new config().MakeReadOnly();
    /// <summary>
    /// Names are in ordinal sorted order so MergeFrom can binary-search them. They must stay sorted
    /// and stay aligned index by index with _configFieldTags.
    /// </summary>
    private static readonly string[] _configFieldNames = new string[] { "camera_index", "cameras", "follow_preview", "protocols" };
    /// <summary>
    /// Wire tags parallel to the names: tag = field number shifted left 3 bits plus the wire type.
    /// For example, camera_index is 3&lt;&lt;3|0 = 24 (varint) and protocols is 1&lt;&lt;3|2 = 10
    /// (length-delimited).
    /// </summary>
    private static readonly uint[] _configFieldTags = new uint[] { 24, 18, 32, 10 };
    
    public const int ProtocolsFieldNumber = 1;
    
    public const int CamerasFieldNumber = 2;
    
    public const int CameraIndexFieldNumber = 3;
    /// <summary>
    /// Presence flag. CameraIndex 0 with the flag set differs from an unset field in Equals,
    /// hashing and output.
    /// </summary>
    private bool hasCameraIndex;
    private int cameraIndex_;
    
    public const int FollowPreviewFieldNumber = 4;
    private bool hasFollowPreview;
    private bool followPreview_;
    /// <summary>
    /// Both repeated fields are frozen by MakeReadOnly when the message is built. Until then only
    /// the owning Builder adds to them.
    /// </summary>
    private pbc::PopsicleList<global::FrameWork.Data.PTZ.config.Types.protocol> protocols_ = new pbc::PopsicleList<global::FrameWork.Data.PTZ.config.Types.protocol>();
    private pbc::PopsicleList<global::FrameWork.Data.PTZ.config.Types.camera> cameras_ = new pbc::PopsicleList<global::FrameWork.Data.PTZ.config.Types.camera>();
    /// <summary>
    /// Cached byte count; -1 means not yet computed.
    /// </summary>
    private int memoizedSerializedSize = -1;
    /// <summary>
    /// Private, so instances come only from the default instance, the Builder or parsing.
    /// </summary>
    private config() { }
    
    public static config DefaultInstance {
      get { return defaultInstance; }
    }
    
    public override config DefaultInstanceForType {
      get { return DefaultInstance; }
    }
    
    protected override config ThisMessage {
      get { return this; }
    }
    
    /// <summary>
    /// Returns the list object itself rather than a wrapper. On a built message that list has been
    /// frozen by MakeReadOnly.
    /// </summary>
    public scg::IList<global::FrameWork.Data.PTZ.config.Types.protocol> ProtocolsList {
      get { return protocols_; }
    }
    public int ProtocolsCount {
      get { return protocols_.Count; }
    }
    public global::FrameWork.Data.PTZ.config.Types.protocol GetProtocols(int index) {
      return protocols_[index];
    }
    public scg::IList<global::FrameWork.Data.PTZ.config.Types.camera> CamerasList {
      get { return cameras_; }
    }
    public int CamerasCount {
      get { return cameras_.Count; }
    }
    public global::FrameWork.Data.PTZ.config.Types.camera GetCameras(int index) {
      return cameras_[index];
    }
    public bool HasCameraIndex {
      get { return hasCameraIndex; }
    }
    public int CameraIndex {
      get { return cameraIndex_; }
    }
    
    public bool HasFollowPreview {
      get { return hasFollowPreview; }
    }
    public bool FollowPreview {
      get { return followPreview_; }
    }
    
    /// <summary>
    /// There are no required fields, so the message always counts as initialized and build checks
    /// never fail on missing values.
    /// </summary>
    public override bool IsInitialized {
      get {
        return true;
      }
    }
    public override void WriteTo(pb::ICodedOutputStream output) {
      // Reading SerializedSize first fills memoizedSerializedSize before any bytes are written.
      int size = SerializedSize;
      // field_names is indexed by sorted position, not by field number: index 3 is protocols, 1
      // cameras, 0 camera_index and 2 follow_preview.
      string[] field_names = _configFieldNames;
      // Fields are written in ascending field-number order. Empty lists and unset scalars produce
      // no bytes.
      if (protocols_.Count > 0) {
        output.WriteMessageArray(1, field_names[3], protocols_);
      }
      if (cameras_.Count > 0) {
        output.WriteMessageArray(2, field_names[1], cameras_);
      }
      if (hasCameraIndex) {
        output.WriteInt32(3, field_names[0], CameraIndex);
      }
      if (hasFollowPreview) {
        output.WriteBool(4, field_names[2], FollowPreview);
      }
    }
    
    public override int SerializedSize {
      get {
        // After the first call this returns the cached total without recomputing it, so it relies
        // on the fields no longer changing.
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        // Each element costs its tag, a length prefix and its own serialized size.
        foreach (global::FrameWork.Data.PTZ.config.Types.protocol element in ProtocolsList) {
          size += pb::CodedOutputStream.ComputeMessageSize(1, element);
        }
        foreach (global::FrameWork.Data.PTZ.config.Types.camera element in CamerasList) {
          size += pb::CodedOutputStream.ComputeMessageSize(2, element);
        }
        if (hasCameraIndex) {
          size += pb::CodedOutputStream.ComputeInt32Size(3, CameraIndex);
        }
        if (hasFollowPreview) {
          // A bool is one tag byte plus one value byte, so a present follow_preview adds 2.
          size += pb::CodedOutputStream.ComputeBoolSize(4, FollowPreview);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }
    public override int GetHashCode() {
      // Starts from the type's hash and XORs in each list element and each present scalar. Because
      // of XOR, list order does not change the hash, and two identical elements cancel each other
      // out. Equal messages still hash alike, since Equals looks at the same fields.
      int hash = GetType().GetHashCode();
      foreach(global::FrameWork.Data.PTZ.config.Types.protocol i in protocols_)
        hash ^= i.GetHashCode();
      foreach(global::FrameWork.Data.PTZ.config.Types.camera i in cameras_)
        hash ^= i.GetHashCode();
      if (hasCameraIndex) hash ^= cameraIndex_.GetHashCode();
      if (hasFollowPreview) hash ^= followPreview_.GetHashCode();
      return hash;
    }
    
    public override bool Equals(object obj) {
      config other = obj as config;
      if (other == null) return false;
      // Lists must match in length and element by element in order.
      if(protocols_.Count != other.protocols_.Count) return false;
      for (int ix=0; ix < protocols_.Count; ix++) {
        if(!protocols_[ix].Equals(other.protocols_[ix])) return false;
      }
      if(cameras_.Count != other.cameras_.Count) return false;
      for (int ix=0; ix < cameras_.Count; ix++) {
        if(!cameras_[ix].Equals(other.cameras_[ix])) return false;
      }
      // Presence must match, and values are compared only when both sides have them set. So two
      // unset indices are equal whatever their stored values.
      if(hasCameraIndex != other.hasCameraIndex || (hasCameraIndex && !cameraIndex_.Equals(other.cameraIndex_))) return false;
      if(hasFollowPreview != other.hasFollowPreview || (hasFollowPreview && !followPreview_.Equals(other.followPreview_))) return false;
      return true;
    }
    
    public override void PrintTo(global::System.IO.TextWriter writer) {
      // Prints each field by its proto name; scalars are passed along with their presence flags.
      PrintField("protocols", protocols_, writer);
      PrintField("cameras", cameras_, writer);
      PrintField("camera_index", hasCameraIndex, cameraIndex_, writer);
      PrintField("follow_preview", hasFollowPreview, followPreview_, writer);
    }
    
    public static config ParseFrom(pb::ByteString data) {
      // Each overload creates a fresh Builder, merges the input into it and freezes the result
      // with BuildParsed. Malformed input surfaces as an exception from the merge.
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static config ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static config ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static config ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static config ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static config ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// Reads a varint length prefix and then only that many bytes, so several messages can be read
    /// one after another from one stream.
    /// </summary>
    public static config ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static config ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    public static config ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static config ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// Freezes both lists so the message can be shared. The message has no setters, so only the
    /// Builder reaches its scalar fields. Returns this for chaining.
    /// </summary>
    private config MakeReadOnly() {
      protocols_.MakeReadOnly();
      cameras_.MakeReadOnly();
      return this;
    }
    
    public static Builder CreateBuilder() { return new Builder(); }
    /// <summary>
    /// The new Builder shares this message until its first change, so this message stays as it is.
    /// </summary>
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(config prototype) {
      return new Builder(prototype);
    }

    #region Nested types
    public static partial class Types {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed partial class protocol : pb::GeneratedMessageLite<protocol, protocol.Builder> {
        /// <summary>
        /// Shared empty protocol with its baud-rate list frozen.
        /// </summary>
        private static readonly protocol defaultInstance =new protocol().MakeReadOnly();
        /// <summary>
        /// Sorted names with parallel tags, used the same way as in config. Both arrays must stay
        /// sorted and aligned.
        /// </summary>
        private static readonly string[] _protocolFieldNames = new string[] { "can_set_chain_index", "can_set_ip_port", "default_ip_port", "id", "name", "parent_id", "supported_baudrates", "type" };
        private static readonly uint[] _protocolFieldTags = new uint[] { 48, 40, 64, 10, 18, 26, 58, 32 };
        
        public const int IdFieldNumber = 1;
        private bool hasId;
        /// <summary>
        /// Strings default to empty and are returned even when unset; check HasId to tell unset
        /// from empty.
        /// </summary>
        private string id_ = "";
        
        public const int NameFieldNumber = 2;
        private bool hasName;
        private string name_ = "";
        
        public const int ParentIdFieldNumber = 3;
        private bool hasParentId;
        private string parentId_ = "";
        
        public const int TypeFieldNumber = 4;
        private bool hasType;
        /// <summary>
        /// An unset type reads as connection_type_serial, not as a missing value.
        /// </summary>
        private global::FrameWork.Data.PTZ.config.Types.connection_type_enum type_ = global::FrameWork.Data.PTZ.config.Types.connection_type_enum.connection_type_serial;
        
        public const int CanSetIpPortFieldNumber = 5;
        private bool hasCanSetIpPort;
        /// <summary>
        /// Both capability flags read as true when unset, so HasCanSetIpPort is needed to tell an
        /// explicit true from absence.
        /// </summary>
        private bool canSetIpPort_ = true;
        
        public const int CanSetChainIndexFieldNumber = 6;
        private bool hasCanSetChainIndex;
        private bool canSetChainIndex_ = true;
        
        public const int SupportedBaudratesFieldNumber = 7;
        /// <summary>
        /// Baud rates keep their order and may repeat. There is no presence flag; an empty list
        /// means none.
        /// </summary>
        private pbc::PopsicleList<int> supportedBaudrates_ = new pbc::PopsicleList<int>();
        
        public const int DefaultIpPortFieldNumber = 8;
        private bool hasDefaultIpPort;
        private int defaultIpPort_;
        private int memoizedSerializedSize = -1;
        private protocol() { }
        
        public static protocol DefaultInstance {
          get { return defaultInstance; }
        }
        
        public override protocol DefaultInstanceForType {
          get { return DefaultInstance; }
        }
        
        protected override protocol ThisMessage {
          get { return this; }
        }
        
        public bool HasId {
          get { return hasId; }
        }
        public string Id {
          get { return id_; }
        }
        
        public bool HasName {
          get { return hasName; }
        }
        public string Name {
          get { return name_; }
        }
        
        public bool HasParentId {
          get { return hasParentId; }
        }
        public string ParentId {
          get { return parentId_; }
        }
        
        public bool HasType {
          get { return hasType; }
        }
        public global::FrameWork.Data.PTZ.config.Types.connection_type_enum Type {
          get { return type_; }
        }
        
        public bool HasCanSetIpPort {
          get { return hasCanSetIpPort; }
        }
        public bool CanSetIpPort {
          get { return canSetIpPort_; }
        }
        
        public bool HasCanSetChainIndex {
          get { return hasCanSetChainIndex; }
        }
        public bool CanSetChainIndex {
          get { return canSetChainIndex_; }
        }
        
        public scg::IList<int> SupportedBaudratesList {
          // Returns a read-only wrapper over the list, whereas config returns its message lists
          // directly.
          get { return pbc::Lists.AsReadOnly(supportedBaudrates_); }
        }
        public int SupportedBaudratesCount {
          get { return supportedBaudrates_.Count; }
        }
        public int GetSupportedBaudrates(int index) {
          return supportedBaudrates_[index];
        }
        
        public bool HasDefaultIpPort {
          get { return hasDefaultIpPort; }
        }
        public int DefaultIpPort {
          get { return defaultIpPort_; }
        }
        
        public override bool IsInitialized {
          get {
            return true;
          }
        }
        public override void WriteTo(pb::ICodedOutputStream output) {
          // As in config, this fills the cached size before writing.
          int size = SerializedSize;
          string[] field_names = _protocolFieldNames;
          if (hasId) {
            // Indexes follow sorted order: 3 id, 4 name, 5 parent_id, 7 type, 1 can_set_ip_port, 0
            // can_set_chain_index, 6 supported_baudrates and 2 default_ip_port.
            output.WriteString(1, field_names[3], Id);
          }
          if (hasName) {
            output.WriteString(2, field_names[4], Name);
          }
          if (hasParentId) {
            output.WriteString(3, field_names[5], ParentId);
          }
          if (hasType) {
            // The enum is written by its integer value.
            output.WriteEnum(4, field_names[7], (int) Type, Type);
          }
          if (hasCanSetIpPort) {
            output.WriteBool(5, field_names[1], CanSetIpPort);
          }
          if (hasCanSetChainIndex) {
            output.WriteBool(6, field_names[0], CanSetChainIndex);
          }
          if (supportedBaudrates_.Count > 0) {
            output.WriteInt32Array(7, field_names[6], supportedBaudrates_);
          }
          if (hasDefaultIpPort) {
            output.WriteInt32(8, field_names[2], DefaultIpPort);
          }
        }
        
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;
            
            size = 0;
            if (hasId) {
              size += pb::CodedOutputStream.ComputeStringSize(1, Id);
            }
            if (hasName) {
              size += pb::CodedOutputStream.ComputeStringSize(2, Name);
            }
            if (hasParentId) {
              size += pb::CodedOutputStream.ComputeStringSize(3, ParentId);
            }
            if (hasType) {
              // Enums are sized by their integer value as a varint.
              size += pb::CodedOutputStream.ComputeEnumSize(4, (int) Type);
            }
            if (hasCanSetIpPort) {
              size += pb::CodedOutputStream.ComputeBoolSize(5, CanSetIpPort);
            }
            if (hasCanSetChainIndex) {
              size += pb::CodedOutputStream.ComputeBoolSize(6, CanSetChainIndex);
            }
            {
              // Baud rates are sized as varints plus one tag byte per element, because field 7's
              // tag fits in one byte. For example, [9600, 115200] gives 2 + 3 = 5 data bytes plus
              // 2 tag bytes, 7 in all. A negative int32 takes 10 varint bytes.
              int dataSize = 0;
              foreach (int element in SupportedBaudratesList) {
                dataSize += pb::CodedOutputStream.ComputeInt32SizeNoTag(element);
              }
              size += dataSize;
              size += supportedBaudrates_.Count;
            }
            if (hasDefaultIpPort) {
              size += pb::CodedOutputStream.ComputeInt32Size(8, DefaultIpPort);
            }
            memoizedSerializedSize = size;
            return size;
          }
        }
        /// <summary>
        /// Uses the same XOR scheme as config. For example, [9600, 115200] and [115200, 9600] hash
        /// alike, though Equals tells them apart.
        /// </summary>
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
          if (hasId) hash ^= id_.GetHashCode();
          if (hasName) hash ^= name_.GetHashCode();
          if (hasParentId) hash ^= parentId_.GetHashCode();
          if (hasType) hash ^= type_.GetHashCode();
          if (hasCanSetIpPort) hash ^= canSetIpPort_.GetHashCode();
          if (hasCanSetChainIndex) hash ^= canSetChainIndex_.GetHashCode();
          foreach(int i in supportedBaudrates_)
            hash ^= i.GetHashCode();
          if (hasDefaultIpPort) hash ^= defaultIpPort_.GetHashCode();
          return hash;
        }
        
        public override bool Equals(object obj) {
          protocol other = obj as protocol;
          if (other == null) return false;
          // Strings are compared with ordinal string equality, and only when both sides have them
          // set.
          if(hasId != other.hasId || (hasId && !id_.Equals(other.id_))) return false;
          if(hasName != other.hasName || (hasName && !name_.Equals(other.name_))) return false;
          if(hasParentId != other.hasParentId || (hasParentId && !parentId_.Equals(other.parentId_))) return false;
          if(hasType != other.hasType || (hasType && !type_.Equals(other.type_))) return false;
          if(hasCanSetIpPort != other.hasCanSetIpPort || (hasCanSetIpPort && !canSetIpPort_.Equals(other.canSetIpPort_))) return false;
          if(hasCanSetChainIndex != other.hasCanSetChainIndex || (hasCanSetChainIndex && !canSetChainIndex_.Equals(other.canSetChainIndex_))) return false;
          // Baud rates must match in count and in order.
          if(supportedBaudrates_.Count != other.supportedBaudrates_.Count) return false;
          for (int ix=0; ix < supportedBaudrates_.Count; ix++) {
            if(!supportedBaudrates_[ix].Equals(other.supportedBaudrates_[ix])) return false;
          }
          if(hasDefaultIpPort != other.hasDefaultIpPort || (hasDefaultIpPort && !defaultIpPort_.Equals(other.defaultIpPort_))) return false;
          return true;
        }
        
        public override void PrintTo(global::System.IO.TextWriter writer) {
          // Prints each field by its proto name, in field-number order.
          PrintField("id", hasId, id_, writer);
          PrintField("name", hasName, name_, writer);
          PrintField("parent_id", hasParentId, parentId_, writer);
          PrintField("type", hasType, type_, writer);
          PrintField("can_set_ip_port", hasCanSetIpPort, canSetIpPort_, writer);
          PrintField("can_set_chain_index", hasCanSetChainIndex, canSetChainIndex_, writer);
          PrintField("supported_baudrates", supportedBaudrates_, writer);
          PrintField("default_ip_port", hasDefaultIpPort, defaultIpPort_, writer);
        }
        
        /// <summary>
        /// Each overload builds a fresh Builder, merges the input and freezes the result with
        /// BuildParsed.
        /// </summary>
        public static protocol ParseFrom(pb::ByteString data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static protocol ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static protocol ParseFrom(byte[] data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static protocol ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static protocol ParseFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static protocol ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        /// <summary>
        /// Reads a varint length prefix, then one protocol of that length.
        /// </summary>
        public static protocol ParseDelimitedFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
        }
      }
      
    }
    #endregion
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilderLite<config, Builder> {
      /// <summary>
      /// True while result is shared with a built or default message and must be copied before any
      /// change.
      /// </summary>
      private bool resultIsReadOnly;
      /// <summary>
      /// The message under construction. It is private to this Builder only while resultIsReadOnly
      /// is false.
      /// </summary>
      private config result;
      
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        // Starts by sharing the default instance; nothing is allocated until the first change.
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(config cloneFrom) {
        // Shares the prototype without copying. PrepareBuilder copies it on the first change, so
        // the prototype stays untouched.
        result = cloneFrom;
        resultIsReadOnly = true;
      }
      
      /// <summary>
      /// Copy-on-write step that every mutator calls first: it replaces a shared result with a new
      /// message and merges the old one into it. For example, ToBuilder followed by
      /// SetCameraIndex(2) first copies the original's lists and flags and only then sets 2.
      /// Returns the now-private result.
      /// </summary>
      private config PrepareBuilder() {
        if (resultIsReadOnly) {
          config original = result;
          result = new config();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }
      
      public override bool IsInitialized {
        // Reads result directly; reading needs no private copy.
        get { return result.IsInitialized; }
      }
      
      protected override config MessageBeingBuilt {
        // Base-class code that asks for the message goes through PrepareBuilder, so it gets a
        // private copy.
        get { return PrepareBuilder(); }
      }
      
      public override Builder Clear() {
        // Drops the current message and shares the default again; nothing is copied.
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }
      
      public override Builder Clone() {
        // A shared result can be shared by the clone too. A private one is copied by merging, so
        // later changes to either Builder stay separate.
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }
      
      public override config DefaultInstanceForType {
        get { return global::FrameWork.Data.PTZ.config.DefaultInstance; }
      }
      
      public override config BuildPartial() {
        // A shared result is returned as it is. Otherwise the result is frozen and marked shared,
        // so the next change on this Builder copies it instead of altering the returned message.
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      
      public override Builder MergeFrom(pb::IMessageLite other) {
        // Messages of any other type go to the base merge.
        if (other is config) {
          return MergeFrom((config) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      public override Builder MergeFrom(config other) {
        // Merging the default instance changes nothing, so this returns before PrepareBuilder can
        // allocate a copy. config has no == overload, so this is a reference check.
        if (other == global::FrameWork.Data.PTZ.config.DefaultInstance) return this;
        PrepareBuilder();
        // Lists are appended, not replaced, and scalars are overwritten only when set in other.
        // For example, merging cameras [B] with CameraIndex unset into cameras [A] with
        // CameraIndex 2 gives [A, B] and keeps 2.
        if (other.protocols_.Count != 0) {
          result.protocols_.Add(other.protocols_);
        }
        if (other.cameras_.Count != 0) {
          result.cameras_.Add(other.cameras_);
        }
        if (other.HasCameraIndex) {
          CameraIndex = other.CameraIndex;
        }
        if (other.HasFollowPreview) {
          FollowPreview = other.FollowPreview;
        }
        return this;
      }
      
      public override Builder MergeFrom(pb::ICodedInputStream input) {
        // Uses the empty registry, so no extensions are recognized.
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        // Copies first so parsed fields land in a private message. Parsing appends to any list
        // entries already present.
        PrepareBuilder();
        uint tag;
        string field_name;
        // Reads until the input ends, or until an end-group tag when this message is parsed as a
        // group.
        while (input.ReadTag(out tag, out field_name)) {
          // A zero tag with a field name comes from readers that report fields by name. The name
          // is mapped to its tag through the sorted name table, and unknown names are skipped.
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_configFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _configFieldTags[field_ordinal];
            else {
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              // A zero tag with no name is never valid in the wire format, so parsing stops with
              // an exception.
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              // An end-group tag closes this message. Any other unrecognized tag is skipped as an
              // unknown field.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              break;
            }
            case 10: {
              // Reads protocol entries, parsing each against DefaultInstance, and appends them to
              // the list.
              input.ReadMessageArray(tag, field_name, result.protocols_, global::FrameWork.Data.PTZ.config.Types.protocol.DefaultInstance, extensionRegistry);
              break;
            }
            case 18: {
              // Camera entries are read and appended the same way.
              input.ReadMessageArray(tag, field_name, result.cameras_, global::FrameWork.Data.PTZ.config.Types.camera.DefaultInstance, extensionRegistry);
              break;
            }
            case 24: {
              // ReadInt32 stores the value and returns whether it was read, and that result
              // becomes the presence flag. A later occurrence of the field overwrites an earlier
              // one.
              result.hasCameraIndex = input.ReadInt32(ref result.cameraIndex_);
              break;
            }
            case 32: {
              // Same pattern for the bool; the last occurrence wins.
              result.hasFollowPreview = input.ReadBool(ref result.followPreview_);
              break;
            }
          }
        }
        
        return this;
      }
      
      
      /// <summary>
      /// Copies on write before returning, so the caller gets the Builder's own list and edits to
      /// it change the message directly. The list is frozen once the message is built.
      /// </summary>
      public pbc::IPopsicleList<global::FrameWork.Data.PTZ.config.Types.protocol> ProtocolsList {
        get { return PrepareBuilder().protocols_; }
      }
      public int ProtocolsCount {
        // Count and element reads go to result without copying.
        get { return result.ProtocolsCount; }
      }
      public global::FrameWork.Data.PTZ.config.Types.protocol GetProtocols(int index) {
        return result.GetProtocols(index);
      }
      public Builder SetProtocols(int index, global::FrameWork.Data.PTZ.config.Types.protocol value) {
        // Null elements are refused before any copy is made.
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.protocols_[index] = value;
        return this;
      }
      public Builder SetProtocols(int index, global::FrameWork.Data.PTZ.config.Types.protocol.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        // The element builder is built at call time, so its later changes do not reach this list.
        result.protocols_[index] = builderForValue.Build();
        return this;
      }
      public Builder AddProtocols(global::FrameWork.Data.PTZ.config.Types.protocol value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.protocols_.Add(value);
        return this;
      }
      public Builder AddProtocols(global::FrameWork.Data.PTZ.config.Types.protocol.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.protocols_.Add(builderForValue.Build());
        return this;
      }
      public Builder AddRangeProtocols(scg::IEnumerable<global::FrameWork.Data.PTZ.config.Types.protocol> values) {
        PrepareBuilder();
        // Appends every item of values, in order, after the existing entries.
        result.protocols_.Add(values);
        return this;
      }
      public Builder ClearProtocols() {
        PrepareBuilder();
        // Empties only the Builder's private copy; a message built earlier keeps its list.
        result.protocols_.Clear();
        return this;
      }
      
      public pbc::IPopsicleList<global::FrameWork.Data.PTZ.config.Types.camera> CamerasList {
        // Same copy-on-write access as ProtocolsList.
        get { return PrepareBuilder().cameras_; }
      }
      public int CamerasCount {
        get { return result.CamerasCount; }
      }
      public global::FrameWork.Data.PTZ.config.Types.camera GetCameras(int index) {
        return result.GetCameras(index);
      }
      public Builder SetCameras(int index, global::FrameWork.Data.PTZ.config.Types.camera value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.cameras_[index] = value;
        return this;
      }
      public Builder SetCameras(int index, global::FrameWork.Data.PTZ.config.Types.camera.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        // Builds the camera at call time, as SetProtocols does.
        result.cameras_[index] = builderForValue.Build();
        return this;
      }
      public Builder AddCameras(global::FrameWork.Data.PTZ.config.Types.camera value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.cameras_.Add(value);
        return this;
      }
      public Builder AddCameras(global::FrameWork.Data.PTZ.config.Types.camera.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.cameras_.Add(builderForValue.Build());
        return this;
      }
      public Builder AddRangeCameras(scg::IEnumerable<global::FrameWork.Data.PTZ.config.Types.camera> values) {
        PrepareBuilder();
        // Appends every camera in values, in order.
        result.cameras_.Add(values);
        return this;
      }
      public Builder ClearCameras() {
        PrepareBuilder();
        result.cameras_.Clear();
        return this;
      }
      
      public bool HasCameraIndex {
        get { return result.hasCameraIndex; }
      }
      public int CameraIndex {
        get { return result.CameraIndex; }
        // The setter goes through SetCameraIndex, so the presence flag is set as well.
        set { SetCameraIndex(value); }
      }
      public Builder SetCameraIndex(int value) {
        PrepareBuilder();
        // Marks the field present even for 0, so 0 is then written and compared.
        result.hasCameraIndex = true;
        result.cameraIndex_ = value;
        return this;
      }
      public Builder ClearCameraIndex() {
        PrepareBuilder();
        // Resets both the flag and the value, which returns the field to the unset state.
        result.hasCameraIndex = false;
        result.cameraIndex_ = 0;
        return this;
      }
      
      public bool HasFollowPreview {
        get { return result.hasFollowPreview; }
      }
      public bool FollowPreview {
        get { return result.FollowPreview; }
        set { SetFollowPreview(value); }
      }
      public Builder SetFollowPreview(bool value) {
        PrepareBuilder();
        // Marks the field present even for false, so false is written out.
        result.hasFollowPreview = true;
        result.followPreview_ = value;
        return this;
      }
      public Builder ClearFollowPreview() {
        PrepareBuilder();
        // Clearing unsets the flag and resets the value to false.
        result.hasFollowPreview = false;
        result.followPreview_ = false;
        return this;
      }
    }
    static config() {
      // Reading PTZSettings.Descriptor makes that type's static setup run before config is first
      // used; the comparison result is discarded.
      object.ReferenceEquals(global::FrameWork.Data.PTZ.PTZSettings.Descriptor, null);
    }
  }
  
}
