/*
 * Holds a protocol-buffer list of remote-source descriptions. identify_sources carries one
 * repeated field of source_type entries, and each source_type carries nine optional fields, each
 * with its own presence flag. Messages are kept unchanged once built; all edits go through the
 * nested Builder classes, which share a read-only result until the first write and then copy it.
 * Parsing runs CreateBuilder, then MergeFrom on bytes, streams or coded input, then BuildParsed.
 * Output goes through WriteTo, which emits only present fields in field-number order, while
 * SerializedSize caches its byte count after the first computation.
 */
using pb = global::Google.ProtocolBuffers;
using scg = global::System.Collections.Generic;

namespace FrameWork.Data.RemoteSource {
  #region Messages
  /// <summary>
  /// Outer message whose only content is repeated field number 100, holding source_type entries in
  /// the order they were added or read.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class identify_sources : Google.ProtocolBuffers.GeneratedMessageLite<identify_sources, identify_sources.Builder> {
    /// <summary>
    /// Private, so instances can only be created inside this class and its nested Builder; outside
    /// code gets them from DefaultInstance, a Builder or a ParseFrom method.
    /// </summary>
    private identify_sources() { }
    public static identify_sources DefaultInstance {
      get {  return defaultInstance; } 
    }
    /// <summary>
    /// Shared empty instance, frozen in the static constructor. Builders start from it, Clear
    /// returns to it, and MergeFrom treats it as a source with nothing to merge.
    /// </summary>
    private static readonly identify_sources defaultInstance;
    
    public override identify_sources DefaultInstanceForType {
      get { return DefaultInstance; }
    }
    
    protected override identify_sources ThisMessage {
      get { return this; }
    }
    
    /// <summary>
    /// Creates and freezes the shared default. The ReferenceEquals result is discarded; the
    /// statement's only effect is the read of RemoteSourceIdentify.Descriptor while this type
    /// initializes.
    /// </summary>
    static identify_sources() {
      defaultInstance = new identify_sources().MakeReadOnly();
      object.ReferenceEquals(RemoteSourceIdentify.Descriptor, null);
    }

    /// <summary>
    /// Parallel lookup tables used when input names a field instead of giving its numeric tag. The
    /// names must stay sorted for Array.BinarySearch, and each tag must sit at the same index as
    /// its name. 802 is field 100 with the length-delimited wire type: 100 * 8 + 2.
    /// </summary>
    private static readonly string[] _identifySourcesFieldNames = new string[] { "sources" };
    private static readonly uint[] _identifySourcesFieldTags = new uint[] { 802 };
    
    public const int SourcesFieldNumber = 100;
    /// <summary>
    /// Backing list for the repeated field. It is writable while a Builder owns the message and is
    /// frozen by MakeReadOnly when the message is built.
    /// </summary>
    private Google.ProtocolBuffers.Collections.PopsicleList<global::FrameWork.Data.RemoteSource.identify_sources.Types.source_type> sources_ = new Google.ProtocolBuffers.Collections.PopsicleList<global::FrameWork.Data.RemoteSource.identify_sources.Types.source_type>();
    /// <summary>
    /// Hands out the backing list itself rather than a copy; once the message is built the list is
    /// frozen, so additions belong on a Builder.
    /// </summary>
    public scg::IList<global::FrameWork.Data.RemoteSource.identify_sources.Types.source_type> SourcesList {
      get { return sources_; }
    }
    public int SourcesCount {
      get { return sources_.Count; }
    }
    /// <summary>
    /// Indexes straight into the list, so index must lie between 0 and SourcesCount - 1.
    /// </summary>
    public global::FrameWork.Data.RemoteSource.identify_sources.Types.source_type GetSources(int index) {
      return sources_[index];
    }
    
    /// <summary>
    /// The message declares no required fields, so there is nothing to check.
    /// </summary>
    public override bool IsInitialized {
      get {
        return true;
      }
    }
    
    /// <summary>
    /// Writes every element as field 100 and nothing at all for an empty list, so an empty message
    /// serializes to zero bytes.
    /// </summary>
    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _identifySourcesFieldNames;
      if (sources_.Count > 0) {
        output.WriteMessageArray(100, field_names[0], sources_);
      }
    }
    
    /// <summary>
    /// -1 marks a size not yet computed; real sizes are 0 or more, so the marker cannot clash with
    /// a result.
    /// </summary>
    private int memoizedSerializedSize = -1;
    /// <summary>
    /// Sums, for each element, its tag, its length prefix and its body. Example: one element with a
    /// 10-byte body costs 2 bytes for tag 802 as a varint, 1 byte for the length 10 and 10 body
    /// bytes, 13 in all. The first result is stored and returned on every later read, which stays
    /// correct because a built message is not edited afterwards.
    /// </summary>
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        foreach (global::FrameWork.Data.RemoteSource.identify_sources.Types.source_type element in SourcesList) {
          size += pb::CodedOutputStream.ComputeMessageSize(100, element);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }
    /// <summary>
    /// Starts from the type's hash and XORs in each element's hash. XOR ignores order and cancels
    /// pairs, so [A, B] and [B, A] get the same hash and [A, A] hashes like an empty list; Equals
    /// still tells these apart.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      foreach(global::FrameWork.Data.RemoteSource.identify_sources.Types.source_type i in sources_)
        hash ^= i.GetHashCode();
      return hash;
    }
    
    /// <summary>
    /// Equal only to another identify_sources with the same count whose elements compare equal
    /// index by index, so the same entries in another order are not equal.
    /// </summary>
    public override bool Equals(object obj) {
      identify_sources other = obj as identify_sources;
      if (other == null) return false;
      if(sources_.Count != other.sources_.Count) return false;
      for(int ix=0; ix < sources_.Count; ix++)
        if(!sources_[ix].Equals(other.sources_[ix])) return false;
      return true;
    }
    
    /// <summary>
    /// Prints the whole list under the name sources through the base class's PrintField.
    /// </summary>
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("sources", sources_, writer);
    }
    
    /// <summary>
    /// Every ParseFrom and ParseDelimitedFrom overload makes a fresh Builder, merges the input into
    /// it and returns BuildParsed's frozen result. The delimited forms read a length prefix first,
    /// so several messages can follow one another in one stream.
    /// </summary>
    public static identify_sources ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static identify_sources ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static identify_sources ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static identify_sources ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static identify_sources ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static identify_sources ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static identify_sources ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static identify_sources ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    public static identify_sources ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static identify_sources ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// Freezes the list in place and returns this same instance; BuildPartial calls it when handing
    /// out a finished message.
    /// </summary>
    private identify_sources MakeReadOnly() {
      sources_.MakeReadOnly();
      return this;
    }
    
    public static Builder CreateBuilder() { return new Builder(); }
    /// <summary>
    /// The returned builder shares this message until its first change, when PrepareBuilder copies
    /// it, so this message is never altered.
    /// </summary>
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(identify_sources prototype) {
      return new Builder(prototype);
    }
    
    /// <summary>
    /// Mutable front end for identify_sources. It holds one result instance and a flag saying
    /// whether that instance is shared; every write method calls PrepareBuilder first, so a shared
    /// instance is never edited in place.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class Builder : Google.ProtocolBuffers.GeneratedBuilderLite<identify_sources, Builder> {
      /// <summary>
      /// True while result is shared, whether it is the default, a prototype or an already built
      /// message, and must be copied before any change.
      /// </summary>
      private bool resultIsReadOnly;
      private identify_sources result;
      
      protected override Builder ThisBuilder {
        get { return this; }
      }  
      /// <summary>
      /// Starts on the shared default without allocating; the first write allocates.
      /// </summary>
      public Builder() {
        result = identify_sources.DefaultInstance;
        resultIsReadOnly = true;
      }
      /// <summary>
      /// Wraps an existing message; the flag makes the first write copy it, so cloneFrom is left as
      /// it was.
      /// </summary>
      internal Builder(identify_sources cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }
      /// <summary>
      /// Copy-on-write step. When result is shared, a new empty message replaces it and the old
      /// contents are merged in. The flag is cleared before MergeFrom because MergeFrom itself
      /// calls PrepareBuilder; with the flag still set that call would start the copy again,
      /// without end.
      /// </summary>
      private identify_sources PrepareBuilder() {
        if (resultIsReadOnly) {
          identify_sources original = result;
          result = new identify_sources();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }
      
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      
      /// <summary>
      /// Reading this property gives the builder its own writable copy, so base-class code that
      /// edits the message never touches a shared one.
      /// </summary>
      protected override identify_sources MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }
      
      /// <summary>
      /// Drops all content by pointing back at the shared default; nothing is allocated until the
      /// next write.
      /// </summary>
      public override Builder Clear() {
        result = identify_sources.DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }
      /// <summary>
      /// A shared result is shared again, since both builders copy before writing. A private result
      /// is copied into a new builder through MergeFrom, so later edits on either builder do not
      /// show in the other.
      /// </summary>
      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }
      
      public override identify_sources DefaultInstanceForType {
        get { return global::FrameWork.Data.RemoteSource.identify_sources.DefaultInstance; }
      }
      
      /// <summary>
      /// Freezes and returns result, then marks it shared, so a later change on this builder copies
      /// the list first instead of altering the message just handed out. Calling it twice with no
      /// change in between returns the same instance.
      /// </summary>
      public override identify_sources BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      
      /// <summary>
      /// Sends messages of this exact type to the typed overload and leaves any other message type
      /// to the base class.
      /// </summary>
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is identify_sources) {
          return MergeFrom((identify_sources) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      /// <summary>
      /// Appends the other message's sources after the ones already held rather than replacing
      /// them: a builder holding [A] merged with [B, C] ends with [A, B, C]. Merging the shared
      /// default returns at once and does not even make the builder take its own copy.
      /// </summary>
      public override Builder MergeFrom(identify_sources other) {
        if (other == global::FrameWork.Data.RemoteSource.identify_sources.DefaultInstance) return this;
        PrepareBuilder();
        if (other.sources_.Count != 0) {
          result.sources_.Add(other.sources_);
        }
        return this;
      }
      
      /// <summary>
      /// Same as the overload below with an empty extension registry.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      /// <summary>
      /// Reads tag after tag until ReadTag reports the end of input. Field 100 entries are parsed
      /// as source_type and appended; an end-group tag ends this message early, a zero tag is
      /// rejected as invalid, and every other tag goes to ParseUnknownField.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          // A zero tag that comes with a name is from a reader that identifies fields by name; the
          // name is mapped back to its numeric tag, and names not in the table are skipped as
          // unknown fields.
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_identifySourcesFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _identifySourcesFieldTags[field_ordinal];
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
            // Entries are appended, so several separate runs of field 100 in the input all end up
            // in the list in the order read, after any entries the builder already held.
            case 802: {
              input.ReadMessageArray(tag, field_name, result.sources_, global::FrameWork.Data.RemoteSource.identify_sources.Types.source_type.DefaultInstance, extensionRegistry);
              break;
            }
          }
        }
        
        return this;
      }
      
      
      /// <summary>
      /// Returns the builder's own writable list after PrepareBuilder, so edits to it land directly
      /// in the message being built.
      /// </summary>
      public Google.ProtocolBuffers.Collections.IPopsicleList<global::FrameWork.Data.RemoteSource.identify_sources.Types.source_type> SourcesList {
        get { return PrepareBuilder().sources_; }
      }
      /// <summary>
      /// Reads go to result without PrepareBuilder, so asking for the count or an element never
      /// forces a copy.
      /// </summary>
      public int SourcesCount {
        get { return result.SourcesCount; }
      }
      public global::FrameWork.Data.RemoteSource.identify_sources.Types.source_type GetSources(int index) {
        return result.GetSources(index);
      }
      /// <summary>
      /// Replaces the entry at index, which must already exist; null is rejected before any copy is
      /// made.
      /// </summary>
      public Builder SetSources(int index, global::FrameWork.Data.RemoteSource.identify_sources.Types.source_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.sources_[index] = value;
        return this;
      }
      /// <summary>
      /// Stores the message that builderForValue.Build returns at the moment of the call.
      /// </summary>
      public Builder SetSources(int index, global::FrameWork.Data.RemoteSource.identify_sources.Types.source_type.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.sources_[index] = builderForValue.Build();
        return this;
      }
      /// <summary>
      /// Appends one entry at the end; null is rejected before the builder takes its own copy.
      /// </summary>
      public Builder AddSources(global::FrameWork.Data.RemoteSource.identify_sources.Types.source_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.sources_.Add(value);
        return this;
      }
      public Builder AddSources(global::FrameWork.Data.RemoteSource.identify_sources.Types.source_type.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.sources_.Add(builderForValue.Build());
        return this;
      }
      /// <summary>
      /// Appends every item of values in enumeration order after the existing entries.
      /// </summary>
      public Builder AddRangeSources(scg::IEnumerable<global::FrameWork.Data.RemoteSource.identify_sources.Types.source_type> values) {
        PrepareBuilder();
        result.sources_.Add(values);
        return this;
      }
      /// <summary>
      /// Empties the writable copy; a message built earlier from this builder keeps its entries.
      /// </summary>
      public Builder ClearSources() {
        PrepareBuilder();
        result.sources_.Clear();
        return this;
      }
    }
    
    /// <summary>
    /// Holds the nested message type of identify_sources.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static class Types {
      /// <summary>
      /// One remote source. Every field is optional and has its own has-flag, so an unset field and
      /// a field set to its default (empty string, 0 or false) are told apart by the HasX
      /// properties, by Equals and by serialization, which writes only fields whose flag is set.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed class source_type : Google.ProtocolBuffers.GeneratedMessageLite<source_type, source_type.Builder> {
        private source_type() { }
        private static readonly source_type defaultInstance;
        
        public static source_type DefaultInstance {
          get {  return defaultInstance; } 
        }
        
        public override source_type DefaultInstanceForType {
          get { return DefaultInstance; }
        }
        
        protected override source_type ThisMessage {
          get { return this; }
        }
        
        /// <summary>
        /// Freezes the shared default and reads RemoteSourceIdentify.Descriptor in the same way as
        /// the outer type's static constructor.
        /// </summary>
        static source_type() {
          defaultInstance = new source_type().MakeReadOnly();
          object.ReferenceEquals(RemoteSourceIdentify.Descriptor, null);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static class Types {
          #region Enums
          /// <summary>
          /// Values are not contiguous: 0 through 12, plus 108 and 109. NDI_SOURCE and NDI are
          /// extra names for 8 and NAS for 9, so they compare equal to those members, and
          /// Enum.ToString on such a value may print any of the names sharing it.
          /// </summary>
          public enum source_category {
            source_http_unknown = 0,
            source_http_destination = 1,
            source_http_source = 2,
            source_ixtezo = 3,
            source_3play = 4,
            source_local_plugin = 5,
            source_ivga_source = 6,
            source_ui_source = 7,
            source_ndi = 8,
            source_ext_video = 108,
            source_ext_audio = 109,
            source_nas = 9,
            source_ndi_routing_server = 10,
            NDI_SOURCE = source_ndi,
            NDI = source_ndi,
            // Categories that 041 tests for: NDI|HX streams and media files.
            NDI_HX = 11,
            FILE = 12,
            NAS = source_nas,
          }
          
          #endregion
        }
        
        /// <summary>
        /// Sorted field names with their wire tags at matching indexes, used for name-based input;
        /// keep both in step when adding a field. Each tag is the field number times 8 plus the
        /// wire type: source_type is 100 * 8 + 0 = 800 for a varint, url is 220 * 8 + 2 = 1762 for
        /// a length-delimited string. WriteTo picks names by position here, so inserting a name
        /// shifts those indexes too.
        /// </summary>
        private static readonly string[] _sourceTypeFieldNames = new string[] { "available", "company_name", "configuration_window", "description", "ip_address", "port_no", "source_type", "supports_fc3_messages", "url" };
        private static readonly uint[] _sourceTypeFieldTags = new uint[] { 2400, 1282, 2408, 1202, 1600, 1680, 800, 3200, 1762 };
        
        public const int SourceTypeFieldNumber = 100;
        private bool hasSourceType;
        /// <summary>
        /// Holds 0, source_http_unknown, whenever the field is absent.
        /// </summary>
        private global::FrameWork.Data.RemoteSource.identify_sources.Types.source_type.Types.source_category sourceType_;
        public bool HasSourceType {
          get { return hasSourceType; }
        }
        public global::FrameWork.Data.RemoteSource.identify_sources.Types.source_type.Types.source_category SourceType {
          get { return sourceType_; }
        }
        
        public const int DescriptionFieldNumber = 150;
        private bool hasDescription;
        /// <summary>
        /// Starts as the empty string, so the getter returns an empty string rather than null when
        /// the field is absent.
        /// </summary>
        private string description_ = "";
        public bool HasDescription {
          get { return hasDescription; }
        }
        public string Description {
          get { return description_; }
        }
        
        public const int CompanyNameFieldNumber = 160;
        private bool hasCompanyName;
        private string companyName_ = "";
        public bool HasCompanyName {
          get { return hasCompanyName; }
        }
        public string CompanyName {
          get { return companyName_; }
        }
        
        public const int IpAddressFieldNumber = 200;
        private bool hasIpAddress;
        /// <summary>
        /// Stored as an unsigned 32-bit number; nothing in this type checks or converts its
        /// contents.
        /// </summary>
        private uint ipAddress_;
        public bool HasIpAddress {
          get { return hasIpAddress; }
        }
        [global::System.CLSCompliant(false)]
        public uint IpAddress {
          get { return ipAddress_; }
        }
        
        public const int PortNoFieldNumber = 210;
        private bool hasPortNo;
        /// <summary>
        /// The setter accepts any uint, including values above 65535.
        /// </summary>
        private uint portNo_;
        public bool HasPortNo {
          get { return hasPortNo; }
        }
        [global::System.CLSCompliant(false)]
        public uint PortNo {
          get { return portNo_; }
        }
        
        public const int UrlFieldNumber = 220;
        private bool hasUrl;
        private string url_ = "";
        public bool HasUrl {
          get { return hasUrl; }
        }
        public string Url {
          get { return url_; }
        }
        
        public const int AvailableFieldNumber = 300;
        private bool hasAvailable;
        private bool available_;
        public bool HasAvailable {
          get { return hasAvailable; }
        }
        public bool Available {
          get { return available_; }
        }
        
        public const int ConfigurationWindowFieldNumber = 301;
        private bool hasConfigurationWindow;
        private bool configurationWindow_;
        public bool HasConfigurationWindow {
          get { return hasConfigurationWindow; }
        }
        public bool ConfigurationWindow {
          get { return configurationWindow_; }
        }
        
        public const int SupportsFc3MessagesFieldNumber = 400;
        private bool hasSupportsFc3Messages;
        private bool supportsFc3Messages_;
        public bool HasSupportsFc3Messages {
          get { return hasSupportsFc3Messages; }
        }
        public bool SupportsFc3Messages {
          get { return supportsFc3Messages_; }
        }
        
        /// <summary>
        /// No required fields, so there is nothing to check.
        /// </summary>
        public override bool IsInitialized {
          get {
            return true;
          }
        }
        
        /// <summary>
        /// Writes each present field in ascending field-number order, 100 up to 400, and omits
        /// absent ones. The name passed with each value is taken from _sourceTypeFieldNames by its
        /// sorted position, for example index 6 for source_type and index 8 for url.
        /// </summary>
        public override void WriteTo(pb::ICodedOutputStream output) {
          int size = SerializedSize;
          string[] field_names = _sourceTypeFieldNames;
          if (hasSourceType) {
            output.WriteEnum(100, field_names[6], (int) SourceType, SourceType);
          }
          if (hasDescription) {
            output.WriteString(150, field_names[3], Description);
          }
          if (hasCompanyName) {
            output.WriteString(160, field_names[1], CompanyName);
          }
          if (hasIpAddress) {
            output.WriteUInt32(200, field_names[4], IpAddress);
          }
          if (hasPortNo) {
            output.WriteUInt32(210, field_names[5], PortNo);
          }
          if (hasUrl) {
            output.WriteString(220, field_names[8], Url);
          }
          if (hasAvailable) {
            output.WriteBool(300, field_names[0], Available);
          }
          if (hasConfigurationWindow) {
            output.WriteBool(301, field_names[2], ConfigurationWindow);
          }
          if (hasSupportsFc3Messages) {
            output.WriteBool(400, field_names[7], SupportsFc3Messages);
          }
        }
        
        private int memoizedSerializedSize = -1;
        /// <summary>
        /// Adds up the encoded size of each present field and caches the total. Example: a message
        /// with only Available set costs 2 bytes for tag 2400 as a varint plus 1 byte for the bool,
        /// so 3.
        /// </summary>
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;
            
            size = 0;
            if (hasSourceType) {
              size += pb::CodedOutputStream.ComputeEnumSize(100, (int) SourceType);
            }
            if (hasDescription) {
              size += pb::CodedOutputStream.ComputeStringSize(150, Description);
            }
            if (hasCompanyName) {
              size += pb::CodedOutputStream.ComputeStringSize(160, CompanyName);
            }
            if (hasIpAddress) {
              size += pb::CodedOutputStream.ComputeUInt32Size(200, IpAddress);
            }
            if (hasPortNo) {
              size += pb::CodedOutputStream.ComputeUInt32Size(210, PortNo);
            }
            if (hasUrl) {
              size += pb::CodedOutputStream.ComputeStringSize(220, Url);
            }
            if (hasAvailable) {
              size += pb::CodedOutputStream.ComputeBoolSize(300, Available);
            }
            if (hasConfigurationWindow) {
              size += pb::CodedOutputStream.ComputeBoolSize(301, ConfigurationWindow);
            }
            if (hasSupportsFc3Messages) {
              size += pb::CodedOutputStream.ComputeBoolSize(400, SupportsFc3Messages);
            }
            memoizedSerializedSize = size;
            return size;
          }
        }
        /// <summary>
        /// XORs the hash of each present field into the type's hash. A bool hashes to 1 when true,
        /// so two flags both true cancel: Available and ConfigurationWindow both true hash the same
        /// as both false, while Equals still separates them.
        /// </summary>
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
          if (hasSourceType) hash ^= sourceType_.GetHashCode();
          if (hasDescription) hash ^= description_.GetHashCode();
          if (hasCompanyName) hash ^= companyName_.GetHashCode();
          if (hasIpAddress) hash ^= ipAddress_.GetHashCode();
          if (hasPortNo) hash ^= portNo_.GetHashCode();
          if (hasUrl) hash ^= url_.GetHashCode();
          if (hasAvailable) hash ^= available_.GetHashCode();
          if (hasConfigurationWindow) hash ^= configurationWindow_.GetHashCode();
          if (hasSupportsFc3Messages) hash ^= supportsFc3Messages_.GetHashCode();
          return hash;
        }
        
        /// <summary>
        /// Equal only when every field has the same presence on both sides and, where present, the
        /// same value; Available set to false does not equal Available left unset.
        /// </summary>
        public override bool Equals(object obj) {
          source_type other = obj as source_type;
          if (other == null) return false;
          if (hasSourceType != other.hasSourceType || (hasSourceType && !sourceType_.Equals(other.sourceType_))) return false;
          if (hasDescription != other.hasDescription || (hasDescription && !description_.Equals(other.description_))) return false;
          if (hasCompanyName != other.hasCompanyName || (hasCompanyName && !companyName_.Equals(other.companyName_))) return false;
          if (hasIpAddress != other.hasIpAddress || (hasIpAddress && !ipAddress_.Equals(other.ipAddress_))) return false;
          if (hasPortNo != other.hasPortNo || (hasPortNo && !portNo_.Equals(other.portNo_))) return false;
          if (hasUrl != other.hasUrl || (hasUrl && !url_.Equals(other.url_))) return false;
          if (hasAvailable != other.hasAvailable || (hasAvailable && !available_.Equals(other.available_))) return false;
          if (hasConfigurationWindow != other.hasConfigurationWindow || (hasConfigurationWindow && !configurationWindow_.Equals(other.configurationWindow_))) return false;
          if (hasSupportsFc3Messages != other.hasSupportsFc3Messages || (hasSupportsFc3Messages && !supportsFc3Messages_.Equals(other.supportsFc3Messages_))) return false;
          return true;
        }
        
        /// <summary>
        /// Passes each field with its presence flag, leaving to PrintField whether absent fields
        /// appear in the text.
        /// </summary>
        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("source_type", hasSourceType, sourceType_, writer);
          PrintField("description", hasDescription, description_, writer);
          PrintField("company_name", hasCompanyName, companyName_, writer);
          PrintField("ip_address", hasIpAddress, ipAddress_, writer);
          PrintField("port_no", hasPortNo, portNo_, writer);
          PrintField("url", hasUrl, url_, writer);
          PrintField("available", hasAvailable, available_, writer);
          PrintField("configuration_window", hasConfigurationWindow, configurationWindow_, writer);
          PrintField("supports_fc3_messages", hasSupportsFc3Messages, supportsFc3Messages_, writer);
        }
        /// <summary>
        /// Same parse pattern as the outer type: new Builder, merge the input, then BuildParsed.
        /// </summary>
        public static source_type ParseFrom(pb::ByteString data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static source_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static source_type ParseFrom(byte[] data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static source_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static source_type ParseFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static source_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        public static source_type ParseDelimitedFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
        }
        public static source_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
        }
        public static source_type ParseFrom(pb::ICodedInputStream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static source_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        /// <summary>
        /// Only returns this; the fields have no public setters, so a built message stays unchanged
        /// because the Builder copies before it writes.
        /// </summary>
        private source_type MakeReadOnly() {
          return this;
        }
        
        public static Builder CreateBuilder() { return new Builder(); }
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(source_type prototype) {
          return new Builder(prototype);
        }
        
        /// <summary>
        /// Same copy-on-write scheme as the outer Builder: writes first call PrepareBuilder, and
        /// BuildPartial hands out result and marks it shared.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed class Builder : Google.ProtocolBuffers.GeneratedBuilderLite<source_type, Builder> {
          private bool resultIsReadOnly;
          private source_type result;
          
          protected override Builder ThisBuilder {
            get { return this; }
          }  
          public Builder() {
            result = global::FrameWork.Data.RemoteSource.identify_sources.Types.source_type.DefaultInstance;
            resultIsReadOnly = true;
          }
          internal Builder(source_type cloneFrom) {
            result = cloneFrom;
            resultIsReadOnly = true;
          }
          /// <summary>
          /// When result is shared, swaps in a new instance and copies every present field into it
          /// through MergeFrom; the flag is cleared first so that the setters MergeFrom uses, which
          /// call PrepareBuilder again, do not repeat the copy.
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
          
          protected override source_type MessageBeingBuilt {
            get { return PrepareBuilder(); }
          }
          
          public override Builder Clear() {
            result = global::FrameWork.Data.RemoteSource.identify_sources.Types.source_type.DefaultInstance;
            resultIsReadOnly = true;
            return this;
          }
          /// <summary>
          /// Shares a frozen result and copies a private one, as the outer Builder does.
          /// </summary>
          public override Builder Clone() {
            if (resultIsReadOnly) {
              return new Builder(result);
            } else {
              return new Builder().MergeFrom(result);
            }
          }
          
          public override source_type DefaultInstanceForType {
            get { return global::FrameWork.Data.RemoteSource.identify_sources.Types.source_type.DefaultInstance; }
          }
          
          /// <summary>
          /// Marks result shared and returns it; later edits on this builder copy it first, so the
          /// returned message stays as it was.
          /// </summary>
          public override source_type BuildPartial() {
            if (resultIsReadOnly) {
              return result;
            }
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }
          
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is source_type) {
              return MergeFrom((source_type) other);
            } else {
              base.MergeFrom(other);
              return this;
            }
          }
          
          /// <summary>
          /// Copies only the fields present in other, overwriting this builder's values for those
          /// and keeping the rest. Example: a builder with Url set and PortNo 1, merged with a
          /// message holding only PortNo 2, ends with the same Url and PortNo 2.
          /// </summary>
          public override Builder MergeFrom(source_type other) {
            if (other == global::FrameWork.Data.RemoteSource.identify_sources.Types.source_type.DefaultInstance) return this;
            PrepareBuilder();
            if (other.HasSourceType) {
              SourceType = other.SourceType;
            }
            if (other.HasDescription) {
              Description = other.Description;
            }
            if (other.HasCompanyName) {
              CompanyName = other.CompanyName;
            }
            if (other.HasIpAddress) {
              IpAddress = other.IpAddress;
            }
            if (other.HasPortNo) {
              PortNo = other.PortNo;
            }
            if (other.HasUrl) {
              Url = other.Url;
            }
            if (other.HasAvailable) {
              Available = other.Available;
            }
            if (other.HasConfigurationWindow) {
              ConfigurationWindow = other.ConfigurationWindow;
            }
            if (other.HasSupportsFc3Messages) {
              SupportsFc3Messages = other.SupportsFc3Messages;
            }
            return this;
          }
          
          public override Builder MergeFrom(pb::ICodedInputStream input) {
            return MergeFrom(input, pb::ExtensionRegistry.Empty);
          }
          
          /// <summary>
          /// Same reading loop as the outer parser: each known tag reads its value into result and
          /// sets the matching has-flag from the read's outcome, and a field that appears twice
          /// keeps the last value read.
          /// </summary>
          public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            PrepareBuilder();
            uint tag;
            string field_name;
            while (input.ReadTag(out tag, out field_name)) {
              // Maps a field name back to its tag for name-based readers; unmatched names are
              // skipped as unknown fields.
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
                // The has-flag is set only when ReadEnum reports success; otherwise the flag keeps
                // its earlier state, so a number the read does not accept does not by itself mark
                // the field present.
                case 800: {
                  object unknown;
                  if(input.ReadEnum(ref result.sourceType_, out unknown)) {
                    result.hasSourceType = true;
                  } else if(unknown is int) {
                  	break;
                  }
                  break;
                }
                // For the string, unsigned and bool fields, the return value of the Read call
                // becomes the has-flag directly.
                case 1202: {
                  result.hasDescription = input.ReadString(ref result.description_);
                  break;
                }
                case 1282: {
                  result.hasCompanyName = input.ReadString(ref result.companyName_);
                  break;
                }
                case 1600: {
                  result.hasIpAddress = input.ReadUInt32(ref result.ipAddress_);
                  break;
                }
                case 1680: {
                  result.hasPortNo = input.ReadUInt32(ref result.portNo_);
                  break;
                }
                case 1762: {
                  result.hasUrl = input.ReadString(ref result.url_);
                  break;
                }
                case 2400: {
                  result.hasAvailable = input.ReadBool(ref result.available_);
                  break;
                }
                case 2408: {
                  result.hasConfigurationWindow = input.ReadBool(ref result.configurationWindow_);
                  break;
                }
                case 3200: {
                  result.hasSupportsFc3Messages = input.ReadBool(ref result.supportsFc3Messages_);
                  break;
                }
              }
            }
            
            return this;
          }
          
          
          /// <summary>
          /// Presence and value getters read result directly, so they never force a copy.
          /// </summary>
          public bool HasSourceType {
            get { return result.hasSourceType; }
          }
          public global::FrameWork.Data.RemoteSource.identify_sources.Types.source_type.Types.source_category SourceType {
            get { return result.SourceType; }
            set { SetSourceType(value); }
          }
          /// <summary>
          /// Sets the value and its presence flag together; no check limits value to the declared
          /// enum members.
          /// </summary>
          public Builder SetSourceType(global::FrameWork.Data.RemoteSource.identify_sources.Types.source_type.Types.source_category value) {
            PrepareBuilder();
            result.hasSourceType = true;
            result.sourceType_ = value;
            return this;
          }
          /// <summary>
          /// Clears presence and restores 0, source_http_unknown, so the field is left out of the
          /// output.
          /// </summary>
          public Builder ClearSourceType() {
            PrepareBuilder();
            result.hasSourceType = false;
            result.sourceType_ = global::FrameWork.Data.RemoteSource.identify_sources.Types.source_type.Types.source_category.source_http_unknown;
            return this;
          }
          
          public bool HasDescription {
            get { return result.hasDescription; }
          }
          public string Description {
            get { return result.Description; }
            set { SetDescription(value); }
          }
          /// <summary>
          /// Rejects null before the copy step, so a failed call leaves the builder as it was.
          /// </summary>
          public Builder SetDescription(string value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasDescription = true;
            result.description_ = value;
            return this;
          }
          /// <summary>
          /// Resets to the empty string and clears presence; by contrast, an empty string passed to
          /// SetDescription is still marked present and written.
          /// </summary>
          public Builder ClearDescription() {
            PrepareBuilder();
            result.hasDescription = false;
            result.description_ = "";
            return this;
          }
          
          public bool HasCompanyName {
            get { return result.hasCompanyName; }
          }
          public string CompanyName {
            get { return result.CompanyName; }
            set { SetCompanyName(value); }
          }
          /// <summary>
          /// Same null rule as SetDescription.
          /// </summary>
          public Builder SetCompanyName(string value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasCompanyName = true;
            result.companyName_ = value;
            return this;
          }
          public Builder ClearCompanyName() {
            PrepareBuilder();
            result.hasCompanyName = false;
            result.companyName_ = "";
            return this;
          }
          
          public bool HasIpAddress {
            get { return result.hasIpAddress; }
          }
          [global::System.CLSCompliant(false)]
          public uint IpAddress {
            get { return result.IpAddress; }
            set { SetIpAddress(value); }
          }
          /// <summary>
          /// Marks the field present for any value, including 0, which is then written although it
          /// equals the default.
          /// </summary>
          [global::System.CLSCompliant(false)]
          public Builder SetIpAddress(uint value) {
            PrepareBuilder();
            result.hasIpAddress = true;
            result.ipAddress_ = value;
            return this;
          }
          public Builder ClearIpAddress() {
            PrepareBuilder();
            result.hasIpAddress = false;
            result.ipAddress_ = 0U;
            return this;
          }
          
          public bool HasPortNo {
            get { return result.hasPortNo; }
          }
          [global::System.CLSCompliant(false)]
          public uint PortNo {
            get { return result.PortNo; }
            set { SetPortNo(value); }
          }
          [global::System.CLSCompliant(false)]
          public Builder SetPortNo(uint value) {
            PrepareBuilder();
            result.hasPortNo = true;
            result.portNo_ = value;
            return this;
          }
          /// <summary>
          /// Restores 0 and clears presence, so the port is no longer written.
          /// </summary>
          public Builder ClearPortNo() {
            PrepareBuilder();
            result.hasPortNo = false;
            result.portNo_ = 0U;
            return this;
          }
          
          public bool HasUrl {
            get { return result.hasUrl; }
          }
          public string Url {
            get { return result.Url; }
            set { SetUrl(value); }
          }
          /// <summary>
          /// Same null rule as SetDescription; an empty URL still counts as present.
          /// </summary>
          public Builder SetUrl(string value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasUrl = true;
            result.url_ = value;
            return this;
          }
          public Builder ClearUrl() {
            PrepareBuilder();
            result.hasUrl = false;
            result.url_ = "";
            return this;
          }
          
          public bool HasAvailable {
            get { return result.hasAvailable; }
          }
          public bool Available {
            get { return result.Available; }
            set { SetAvailable(value); }
          }
          /// <summary>
          /// Setting false still counts as present and is serialized; only ClearAvailable makes the
          /// field absent again.
          /// </summary>
          public Builder SetAvailable(bool value) {
            PrepareBuilder();
            result.hasAvailable = true;
            result.available_ = value;
            return this;
          }
          public Builder ClearAvailable() {
            PrepareBuilder();
            result.hasAvailable = false;
            result.available_ = false;
            return this;
          }
          
          public bool HasConfigurationWindow {
            get { return result.hasConfigurationWindow; }
          }
          public bool ConfigurationWindow {
            get { return result.ConfigurationWindow; }
            set { SetConfigurationWindow(value); }
          }
          /// <summary>
          /// As with Available, false still marks the field present.
          /// </summary>
          public Builder SetConfigurationWindow(bool value) {
            PrepareBuilder();
            result.hasConfigurationWindow = true;
            result.configurationWindow_ = value;
            return this;
          }
          public Builder ClearConfigurationWindow() {
            PrepareBuilder();
            result.hasConfigurationWindow = false;
            result.configurationWindow_ = false;
            return this;
          }
          
          public bool HasSupportsFc3Messages {
            get { return result.hasSupportsFc3Messages; }
          }
          public bool SupportsFc3Messages {
            get { return result.SupportsFc3Messages; }
            set { SetSupportsFc3Messages(value); }
          }
          /// <summary>
          /// As with Available, false still marks the field present; ClearSupportsFc3Messages is
          /// the only way back to absent.
          /// </summary>
          public Builder SetSupportsFc3Messages(bool value) {
            PrepareBuilder();
            result.hasSupportsFc3Messages = true;
            result.supportsFc3Messages_ = value;
            return this;
          }
          public Builder ClearSupportsFc3Messages() {
            PrepareBuilder();
            result.hasSupportsFc3Messages = false;
            result.supportsFc3Messages_ = false;
            return this;
          }
        }
      }
      
    }
    
  }
  #endregion
  
}
