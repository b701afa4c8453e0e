/*
 * Defines a protocol buffer lite message that carries a repeated list of snapshot entries, each an
 * optional set of string, integer and boolean values such as an IP address, x and y resolution and
 * a file name. Values are collected through builders that copy on write, then frozen by Build and
 * written as field-tagged bytes by WriteTo. Parsing runs the other way: ParseFrom creates a
 * builder, its MergeFrom reads wire tags and fills the fields, and BuildParsed returns the frozen
 * message. Each message type keeps a shared static default instance that builders start from. Each
 * type's static constructor touches the NetworkSnapshot descriptor first.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace FrameWork.Data.Network {
  #region Messages
  /// <summary>
  /// Outer message whose only field is the repeated snapshots list under field number 100. A built
  /// instance is not changed afterwards; edits go through Builder.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class snapshot_settings : pb::GeneratedMessageLite<snapshot_settings, snapshot_settings.Builder> {
    /// <summary>
    /// Private, so instances come only from the default instance and from builders.
    /// </summary>
    private snapshot_settings() { }
    /// <summary>
    /// Shared empty message that every new builder starts from. MakeReadOnly freezes its empty list
    /// so nothing can be added to the shared instance.
    /// </summary>
    private static readonly snapshot_settings defaultInstance = new snapshot_settings().MakeReadOnly();
    private static readonly string[] _snapshotSettingsFieldNames = new string[] { "snapshots" };
    /// <summary>
    /// Wire tag for field 100 with length-delimited wire type: 100 &lt;&lt; 3 | 2 = 802. It sits at
    /// the same index as its name in the names array.
    /// </summary>
    private static readonly uint[] _snapshotSettingsFieldTags = new uint[] { 802 };
    
    public static snapshot_settings DefaultInstance {
      get { return defaultInstance; }
    }
    
    public override snapshot_settings DefaultInstanceForType {
      get { return DefaultInstance; }
    }
    
    protected override snapshot_settings ThisMessage {
      get { return this; }
    }
    
    #region Nested types
    /// <summary>
    /// Holds the nested entry type that the snapshots list is made of.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static class Types {
      /// <summary>
      /// One snapshot entry with eight optional fields. Each field has a has-flag kept apart from
      /// its value, so a field set to its default value still counts as present.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed class snapshot_type : pb::GeneratedMessageLite<snapshot_type, snapshot_type.Builder> {
        private snapshot_type() { }
        private static readonly snapshot_type defaultInstance = new snapshot_type().MakeReadOnly();
        /// <summary>
        /// Kept in ordinal sort order because MergeFrom looks names up with Array.BinarySearch. A
        /// new name must go in sorted position, with its tag at the same index in the tags array.
        /// </summary>
        private static readonly string[] _snapshotTypeFieldNames = new string[] { "defield", "fc3_destination", "filename", "ip_address", "named_event", "ndi_name", "xres", "yres" };
        /// <summary>
        /// Parallel to the names array. Each entry is field number &lt;&lt; 3 | wire type, e.g.
        /// "defield" at index 0 is 300 &lt;&lt; 3 | 0 = 2400 (varint) and "fc3_destination" at
        /// index 1 is 600 &lt;&lt; 3 | 2 = 4802 (length-delimited).
        /// </summary>
        private static readonly uint[] _snapshotTypeFieldTags = new uint[] { 2400, 4802, 3202, 802, 4002, 810, 1760, 1768 };
        
        public static snapshot_type DefaultInstance {
          get { return defaultInstance; }
        }
        
        public override snapshot_type DefaultInstanceForType {
          get { return DefaultInstance; }
        }
        
        protected override snapshot_type ThisMessage {
          get { return this; }
        }
        
        public const int IpAddressFieldNumber = 100;
        /// <summary>
        /// Set only by a setter, merge or parse. WriteTo, SerializedSize, Equals and GetHashCode
        /// look at this flag, not at the value.
        /// </summary>
        private bool hasIpAddress;
        private string ipAddress_ = "";
        public bool HasIpAddress {
          get { return hasIpAddress; }
        }
        public string IpAddress {
          get { return ipAddress_; }
        }
        
        public const int NdiNameFieldNumber = 101;
        private bool hasNdiName;
        private string ndiName_ = "";
        public bool HasNdiName {
          get { return hasNdiName; }
        }
        public string NdiName {
          get { return ndiName_; }
        }
        
        public const int XresFieldNumber = 220;
        private bool hasXres;
        /// <summary>
        /// Read back as -1 while unset. Only HasXres tells an unset field from one set explicitly
        /// to -1.
        /// </summary>
        private int xres_ = -1;
        public bool HasXres {
          get { return hasXres; }
        }
        public int Xres {
          get { return xres_; }
        }
        
        public const int YresFieldNumber = 221;
        private bool hasYres;
        private int yres_ = -1;
        public bool HasYres {
          get { return hasYres; }
        }
        public int Yres {
          get { return yres_; }
        }
        
        public const int DefieldFieldNumber = 300;
        private bool hasDefield;
        /// <summary>
        /// An unset field reads as true, so check HasDefield to know whether true was actually
        /// sent.
        /// </summary>
        private bool defield_ = true;
        public bool HasDefield {
          get { return hasDefield; }
        }
        public bool Defield {
          get { return defield_; }
        }
        
        public const int FilenameFieldNumber = 400;
        private bool hasFilename;
        private string filename_ = "";
        public bool HasFilename {
          get { return hasFilename; }
        }
        public string Filename {
          get { return filename_; }
        }
        
        public const int NamedEventFieldNumber = 500;
        private bool hasNamedEvent;
        private string namedEvent_ = "";
        public bool HasNamedEvent {
          get { return hasNamedEvent; }
        }
        public string NamedEvent {
          get { return namedEvent_; }
        }
        
        public const int Fc3DestinationFieldNumber = 600;
        private bool hasFc3Destination;
        private string fc3Destination_ = "";
        public bool HasFc3Destination {
          get { return hasFc3Destination; }
        }
        public string Fc3Destination {
          get { return fc3Destination_; }
        }
        
        /// <summary>
        /// No field is required, so any combination of set and unset fields is valid.
        /// </summary>
        public override bool IsInitialized {
          get {
            return true;
          }
        }
        
        /// <summary>
        /// Writes only the fields whose has-flag is set, in field-number order. The name index is
        /// the field's alphabetical position, e.g. ip_address is field_names[3].
        /// </summary>
        public override void WriteTo(pb::ICodedOutputStream output) {
          int size = SerializedSize;
          string[] field_names = _snapshotTypeFieldNames;
          if (hasIpAddress) {
            output.WriteString(100, field_names[3], IpAddress);
          }
          if (hasNdiName) {
            output.WriteString(101, field_names[5], NdiName);
          }
          if (hasXres) {
            output.WriteInt32(220, field_names[6], Xres);
          }
          if (hasYres) {
            output.WriteInt32(221, field_names[7], Yres);
          }
          if (hasDefield) {
            output.WriteBool(300, field_names[0], Defield);
          }
          if (hasFilename) {
            output.WriteString(400, field_names[2], Filename);
          }
          if (hasNamedEvent) {
            output.WriteString(500, field_names[4], NamedEvent);
          }
          if (hasFc3Destination) {
            output.WriteString(600, field_names[1], Fc3Destination);
          }
        }
        
        /// <summary>
        /// -1 means not computed yet; a real size can be 0 when no field is set.
        /// </summary>
        private int memoizedSerializedSize = -1;
        /// <summary>
        /// Adds tag bytes plus payload bytes for each set field, e.g. only Xres = 1920 set gives 2
        /// bytes for tag 1760 plus 2 varint bytes for 1920, so 4. The total is cached on first
        /// read. That stays correct only because a built message's fields don't change afterwards.
        /// </summary>
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;
            
            size = 0;
            if (hasIpAddress) {
              size += pb::CodedOutputStream.ComputeStringSize(100, IpAddress);
            }
            if (hasNdiName) {
              size += pb::CodedOutputStream.ComputeStringSize(101, NdiName);
            }
            if (hasXres) {
              size += pb::CodedOutputStream.ComputeInt32Size(220, Xres);
            }
            if (hasYres) {
              size += pb::CodedOutputStream.ComputeInt32Size(221, Yres);
            }
            if (hasDefield) {
              size += pb::CodedOutputStream.ComputeBoolSize(300, Defield);
            }
            if (hasFilename) {
              size += pb::CodedOutputStream.ComputeStringSize(400, Filename);
            }
            if (hasNamedEvent) {
              size += pb::CodedOutputStream.ComputeStringSize(500, NamedEvent);
            }
            if (hasFc3Destination) {
              size += pb::CodedOutputStream.ComputeStringSize(600, Fc3Destination);
            }
            memoizedSerializedSize = size;
            return size;
          }
        }
        
        /// <summary>
        /// XORs the type hash with the hashes of set fields only, matching Equals, which also
        /// ignores unset fields.
        /// </summary>
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
          if (hasIpAddress) hash ^= ipAddress_.GetHashCode();
          if (hasNdiName) hash ^= ndiName_.GetHashCode();
          if (hasXres) hash ^= xres_.GetHashCode();
          if (hasYres) hash ^= yres_.GetHashCode();
          if (hasDefield) hash ^= defield_.GetHashCode();
          if (hasFilename) hash ^= filename_.GetHashCode();
          if (hasNamedEvent) hash ^= namedEvent_.GetHashCode();
          if (hasFc3Destination) hash ^= fc3Destination_.GetHashCode();
          return hash;
        }
        
        /// <summary>
        /// Two messages are equal only if every has-flag matches and every set value is equal. Xres
        /// set to -1 does not equal Xres unset, though both read as -1.
        /// </summary>
        public override bool Equals(object obj) {
          snapshot_type other = obj as snapshot_type;
          if (other == null) return false;
          if (hasIpAddress != other.hasIpAddress || (hasIpAddress && !ipAddress_.Equals(other.ipAddress_))) return false;
          if (hasNdiName != other.hasNdiName || (hasNdiName && !ndiName_.Equals(other.ndiName_))) return false;
          if (hasXres != other.hasXres || (hasXres && !xres_.Equals(other.xres_))) return false;
          if (hasYres != other.hasYres || (hasYres && !yres_.Equals(other.yres_))) return false;
          if (hasDefield != other.hasDefield || (hasDefield && !defield_.Equals(other.defield_))) return false;
          if (hasFilename != other.hasFilename || (hasFilename && !filename_.Equals(other.filename_))) return false;
          if (hasNamedEvent != other.hasNamedEvent || (hasNamedEvent && !namedEvent_.Equals(other.namedEvent_))) return false;
          if (hasFc3Destination != other.hasFc3Destination || (hasFc3Destination && !fc3Destination_.Equals(other.fc3Destination_))) return false;
          return true;
        }
        
        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("ip_address", hasIpAddress, ipAddress_, writer);
          PrintField("ndi_name", hasNdiName, ndiName_, writer);
          PrintField("xres", hasXres, xres_, writer);
          PrintField("yres", hasYres, yres_, writer);
          PrintField("defield", hasDefield, defield_, writer);
          PrintField("filename", hasFilename, filename_, writer);
          PrintField("named_event", hasNamedEvent, namedEvent_, writer);
          PrintField("fc3_destination", hasFc3Destination, fc3Destination_, writer);
        }
        
        /// <summary>
        /// Each overload starts a fresh builder, merges the input into it and freezes it with
        /// BuildParsed. The delimited variants read a length prefix first, so several messages can
        /// follow each other in one stream.
        /// </summary>
        public static snapshot_type ParseFrom(pb::ByteString data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static snapshot_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static snapshot_type ParseFrom(byte[] data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static snapshot_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static snapshot_type ParseFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static snapshot_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        public static snapshot_type ParseDelimitedFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
        }
        public static snapshot_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
        }
        public static snapshot_type ParseFrom(pb::ICodedInputStream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static snapshot_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        /// <summary>
        /// Nothing to freeze here, since every field is a string, int or bool. The outer message's
        /// version freezes its list instead.
        /// </summary>
        private snapshot_type MakeReadOnly() {
          return this;
        }
        
        public static Builder CreateBuilder() { return new Builder(); }
        /// <summary>
        /// The new builder shares this instance until its first change, when PrepareBuilder copies
        /// it.
        /// </summary>
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(snapshot_type prototype) {
          return new Builder(prototype);
        }
        
        /// <summary>
        /// Copy-on-write builder: result may be a shared message until the first change forces a
        /// private copy.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed class Builder : pb::GeneratedBuilderLite<snapshot_type, Builder> {
          
          /// <summary>
          /// True while result is shared (the default instance, a prototype or an already built
          /// message), so it must be copied before any write.
          /// </summary>
          private bool resultIsReadOnly;
          private snapshot_type result;
          
          protected override Builder ThisBuilder {
            get { return this; }
          }
          
          public Builder() {
            result = DefaultInstance;
            resultIsReadOnly = true;
          }
          internal Builder(snapshot_type cloneFrom) {
            result = cloneFrom;
            resultIsReadOnly = true;
          }
          
          /// <summary>
          /// Replaces a shared result with a private copy. The flag is cleared before MergeFrom
          /// because MergeFrom calls PrepareBuilder itself; with the flag still set it would copy
          /// again. Merging from the default instance returns at once, so a fresh builder's copy
          /// stays empty.
          /// </summary>
          private snapshot_type PrepareBuilder() {
            if (resultIsReadOnly) {
              snapshot_type original = result;
              result = new snapshot_type();
              resultIsReadOnly = false;
              MergeFrom(original);
            }
            return result;
          }
          
          /// <summary>
          /// Always true, as the message has no required fields.
          /// </summary>
          public override bool IsInitialized {
            get { return result.IsInitialized; }
          }
          
          protected override snapshot_type MessageBeingBuilt {
            get { return PrepareBuilder(); }
          }
          
          /// <summary>
          /// Goes back to the shared default without allocating; the next change makes a fresh
          /// copy.
          /// </summary>
          public override Builder Clear() {
            result = DefaultInstance;
            resultIsReadOnly = true;
            return this;
          }
          
          /// <summary>
          /// A read-only result can be shared by both builders because either one copies before
          /// writing. A private result is copied so the two builders never write into the same
          /// object.
          /// </summary>
          public override Builder Clone() {
            if (resultIsReadOnly) {
              return new Builder(result);
            } else {
              return new Builder().MergeFrom(result);
            }
          }
          
          public override snapshot_type DefaultInstanceForType {
            get { return global::FrameWork.Data.Network.snapshot_settings.Types.snapshot_type.DefaultInstance; }
          }
          
          /// <summary>
          /// Marks the result read-only before handing it out, so a later setter on this builder
          /// copies instead of changing the returned message.
          /// </summary>
          public override snapshot_type BuildPartial() {
            if (resultIsReadOnly) {
              return result;
            }
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }
          
          /// <summary>
          /// Messages of any other type go to the base class merge.
          /// </summary>
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is snapshot_type) {
              return MergeFrom((snapshot_type) other);
            } else {
              base.MergeFrom(other);
              return this;
            }
          }
          
          /// <summary>
          /// Copies only the fields set in other, overwriting any existing value. Fields unset in
          /// other stay as they are, e.g. this with Xres 1920 merged with other holding only Yres
          /// 1080 ends with both.
          /// </summary>
          public override Builder MergeFrom(snapshot_type other) {
            if (other == global::FrameWork.Data.Network.snapshot_settings.Types.snapshot_type.DefaultInstance) return this;
            PrepareBuilder();
            if (other.HasIpAddress) {
              IpAddress = other.IpAddress;
            }
            if (other.HasNdiName) {
              NdiName = other.NdiName;
            }
            if (other.HasXres) {
              Xres = other.Xres;
            }
            if (other.HasYres) {
              Yres = other.Yres;
            }
            if (other.HasDefield) {
              Defield = other.Defield;
            }
            if (other.HasFilename) {
              Filename = other.Filename;
            }
            if (other.HasNamedEvent) {
              NamedEvent = other.NamedEvent;
            }
            if (other.HasFc3Destination) {
              Fc3Destination = other.Fc3Destination;
            }
            return this;
          }
          
          public override Builder MergeFrom(pb::ICodedInputStream input) {
            return MergeFrom(input, pb::ExtensionRegistry.Empty);
          }
          
          /// <summary>
          /// Reads tags until the stream reports no more. Each recognised tag stores its value and
          /// sets its has-flag; a field seen twice keeps its last value.
          /// </summary>
          public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            PrepareBuilder();
            uint tag;
            string field_name;
            while (input.ReadTag(out tag, out field_name)) {
              // A reader that gives field names instead of numbers reports tag 0 with a name. The
              // name is turned into its wire tag through the sorted names array, and unknown names
              // go to ParseUnknownField.
              if(tag == 0 && field_name != null) {
                int field_ordinal = global::System.Array.BinarySearch(_snapshotTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
                if(field_ordinal >= 0)
                  tag = _snapshotTypeFieldTags[field_ordinal];
                else {
                  ParseUnknownField(input, extensionRegistry, tag, field_name);
                  continue;
                }
              }
              switch (tag) {
                // Tag 0 with no name is never valid on the wire.
                case 0: {
                  throw pb::InvalidProtocolBufferException.InvalidTag();
                }
                default: {
                  // An end-group tag ends this message when it is read as a group inside another.
                  // Any other tag not listed below, including a known field number with an
                  // unexpected wire type such as 800, goes to ParseUnknownField.
                  if (pb::WireFormat.IsEndGroupTag(tag)) {
                    return this;
                  }
                  ParseUnknownField(input, extensionRegistry, tag, field_name);
                  break;
                }
                // Field 100 as a length-delimited string: 100 << 3 | 2.
                case 802: {
                  // The reader's boolean result becomes the has-flag, so the field is marked
                  // present only when a value was read.
                  result.hasIpAddress = input.ReadString(ref result.ipAddress_);
                  break;
                }
                case 810: {
                  result.hasNdiName = input.ReadString(ref result.ndiName_);
                  break;
                }
                // Field 220 as a varint: 220 << 3 | 0; case 1768 below is field 221 the same way.
                case 1760: {
                  result.hasXres = input.ReadInt32(ref result.xres_);
                  break;
                }
                case 1768: {
                  result.hasYres = input.ReadInt32(ref result.yres_);
                  break;
                }
                case 2400: {
                  result.hasDefield = input.ReadBool(ref result.defield_);
                  break;
                }
                case 3202: {
                  result.hasFilename = input.ReadString(ref result.filename_);
                  break;
                }
                case 4002: {
                  result.hasNamedEvent = input.ReadString(ref result.namedEvent_);
                  break;
                }
                case 4802: {
                  result.hasFc3Destination = input.ReadString(ref result.fc3Destination_);
                  break;
                }
              }
            }
            
            return this;
          }
          
          
          /// <summary>
          /// Getters read result without copying; only changes go through PrepareBuilder.
          /// </summary>
          public bool HasIpAddress {
            get { return result.hasIpAddress; }
          }
          public string IpAddress {
            get { return result.IpAddress; }
            set { SetIpAddress(value); }
          }
          /// <summary>
          /// A null value throws before PrepareBuilder, so a failed call leaves the builder
          /// unchanged.
          /// </summary>
          public Builder SetIpAddress(string value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasIpAddress = true;
            result.ipAddress_ = value;
            return this;
          }
          /// <summary>
          /// Clears the flag and restores the "" default, so the field is left out of output and
          /// Equals.
          /// </summary>
          public Builder ClearIpAddress() {
            PrepareBuilder();
            result.hasIpAddress = false;
            result.ipAddress_ = "";
            return this;
          }
          
          public bool HasNdiName {
            get { return result.hasNdiName; }
          }
          public string NdiName {
            get { return result.NdiName; }
            set { SetNdiName(value); }
          }
          public Builder SetNdiName(string value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasNdiName = true;
            result.ndiName_ = value;
            return this;
          }
          public Builder ClearNdiName() {
            PrepareBuilder();
            result.hasNdiName = false;
            result.ndiName_ = "";
            return this;
          }
          
          public bool HasXres {
            get { return result.hasXres; }
          }
          public int Xres {
            get { return result.Xres; }
            set { SetXres(value); }
          }
          /// <summary>
          /// Any int is accepted, including -1; because the has-flag is set, -1 will still be
          /// written.
          /// </summary>
          public Builder SetXres(int value) {
            PrepareBuilder();
            result.hasXres = true;
            result.xres_ = value;
            return this;
          }
          /// <summary>
          /// Restores the -1 default along with the unset flag.
          /// </summary>
          public Builder ClearXres() {
            PrepareBuilder();
            result.hasXres = false;
            result.xres_ = -1;
            return this;
          }
          
          public bool HasYres {
            get { return result.hasYres; }
          }
          public int Yres {
            get { return result.Yres; }
            set { SetYres(value); }
          }
          public Builder SetYres(int value) {
            PrepareBuilder();
            result.hasYres = true;
            result.yres_ = value;
            return this;
          }
          public Builder ClearYres() {
            PrepareBuilder();
            result.hasYres = false;
            result.yres_ = -1;
            return this;
          }
          
          public bool HasDefield {
            get { return result.hasDefield; }
          }
          public bool Defield {
            get { return result.Defield; }
            set { SetDefield(value); }
          }
          public Builder SetDefield(bool value) {
            PrepareBuilder();
            result.hasDefield = true;
            result.defield_ = value;
            return this;
          }
          /// <summary>
          /// Restores true, this field's default.
          /// </summary>
          public Builder ClearDefield() {
            PrepareBuilder();
            result.hasDefield = false;
            result.defield_ = true;
            return this;
          }
          
          public bool HasFilename {
            get { return result.hasFilename; }
          }
          public string Filename {
            get { return result.Filename; }
            set { SetFilename(value); }
          }
          public Builder SetFilename(string value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasFilename = true;
            result.filename_ = value;
            return this;
          }
          public Builder ClearFilename() {
            PrepareBuilder();
            result.hasFilename = false;
            result.filename_ = "";
            return this;
          }
          
          public bool HasNamedEvent {
            get { return result.hasNamedEvent; }
          }
          public string NamedEvent {
            get { return result.NamedEvent; }
            set { SetNamedEvent(value); }
          }
          public Builder SetNamedEvent(string value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasNamedEvent = true;
            result.namedEvent_ = value;
            return this;
          }
          public Builder ClearNamedEvent() {
            PrepareBuilder();
            result.hasNamedEvent = false;
            result.namedEvent_ = "";
            return this;
          }
          
          public bool HasFc3Destination {
            get { return result.hasFc3Destination; }
          }
          public string Fc3Destination {
            get { return result.Fc3Destination; }
            set { SetFc3Destination(value); }
          }
          public Builder SetFc3Destination(string value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasFc3Destination = true;
            result.fc3Destination_ = value;
            return this;
          }
          public Builder ClearFc3Destination() {
            PrepareBuilder();
            result.hasFc3Destination = false;
            result.fc3Destination_ = "";
            return this;
          }
        }
        /// <summary>
        /// Reading the NetworkSnapshot descriptor runs that class's static initialization before
        /// this type is first used; the comparison result itself is discarded.
        /// </summary>
        static snapshot_type() {
          object.ReferenceEquals(global::FrameWork.Data.Network.NetworkSnapshot.Descriptor, null);
        }
      }
      
    }
    #endregion
    
    /// <summary>
    /// Number 100 is also ip_address's number inside snapshot_type; they sit in different messages
    /// and do not clash.
    /// </summary>
    public const int SnapshotsFieldNumber = 100;
    /// <summary>
    /// List of entries; MakeReadOnly freezes it when the message is built.
    /// </summary>
    private pbc::PopsicleList<global::FrameWork.Data.Network.snapshot_settings.Types.snapshot_type> snapshots_ = new pbc::PopsicleList<global::FrameWork.Data.Network.snapshot_settings.Types.snapshot_type>();
    /// <summary>
    /// Returns the list itself, not a copy; on a built message it is frozen.
    /// </summary>
    public scg::IList<global::FrameWork.Data.Network.snapshot_settings.Types.snapshot_type> SnapshotsList {
      get { return snapshots_; }
    }
    public int SnapshotsCount {
      get { return snapshots_.Count; }
    }
    /// <summary>
    /// index must be in 0 to SnapshotsCount - 1.
    /// </summary>
    public global::FrameWork.Data.Network.snapshot_settings.Types.snapshot_type GetSnapshots(int index) {
      return snapshots_[index];
    }
    
    public override bool IsInitialized {
      get {
        return true;
      }
    }
    
    /// <summary>
    /// Each element is written as its own length-delimited record with tag 802; an empty list
    /// writes nothing.
    /// </summary>
    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _snapshotSettingsFieldNames;
      if (snapshots_.Count > 0) {
        output.WriteMessageArray(100, field_names[0], snapshots_);
      }
    }
    
    private int memoizedSerializedSize = -1;
    /// <summary>
    /// Each element costs its tag bytes, a length prefix and its own bytes, e.g. an entry holding
    /// only Xres = 1920 (4 bytes) costs 2 bytes for tag 802 + 1 length byte + 4 = 7.
    /// </summary>
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        foreach (global::FrameWork.Data.Network.snapshot_settings.Types.snapshot_type element in SnapshotsList) {
          size += pb::CodedOutputStream.ComputeMessageSize(100, element);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }
    
    /// <summary>
    /// XOR makes the hash ignore order, and two equal elements cancel, so [a, a] hashes like an
    /// empty list. Equals still tells them apart.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      foreach(global::FrameWork.Data.Network.snapshot_settings.Types.snapshot_type i in snapshots_)
        hash ^= i.GetHashCode();
      return hash;
    }
    
    /// <summary>
    /// Order matters: the counts must match, then the elements must be equal pairwise by position.
    /// </summary>
    public override bool Equals(object obj) {
      snapshot_settings other = obj as snapshot_settings;
      if (other == null) return false;
      if(snapshots_.Count != other.snapshots_.Count) return false;
      for (int ix=0; ix < snapshots_.Count; ix++)
        if(!snapshots_[ix].Equals(other.snapshots_[ix])) return false;
      return true;
    }
    
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("snapshots", snapshots_, writer);
    }
    
    public static snapshot_settings ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static snapshot_settings ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static snapshot_settings ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static snapshot_settings ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static snapshot_settings ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static snapshot_settings ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static snapshot_settings ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static snapshot_settings ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    public static snapshot_settings ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static snapshot_settings ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// Freezes the list so the message's SnapshotsList can no longer be changed.
    /// </summary>
    private snapshot_settings MakeReadOnly() {
      snapshots_.MakeReadOnly();
      return this;
    }
    
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(snapshot_settings prototype) {
      return new Builder(prototype);
    }
    
    /// <summary>
    /// Copy-on-write builder for the outer message, using the same pattern as
    /// snapshot_type.Builder.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class Builder : pb::GeneratedBuilderLite<snapshot_settings, Builder> {
      
      private bool resultIsReadOnly;
      private snapshot_settings result;
      
      protected override Builder ThisBuilder {
        get { return this; }
      }
      
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      /// <summary>
      /// Shares the prototype until the first change.
      /// </summary>
      internal Builder(snapshot_settings cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }
      
      /// <summary>
      /// The new instance has its own empty list; MergeFrom then appends the original's element
      /// references to it, so the original message's list is left as it was.
      /// </summary>
      private snapshot_settings PrepareBuilder() {
        if (resultIsReadOnly) {
          snapshot_settings original = result;
          result = new snapshot_settings();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }
      
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      
      protected override snapshot_settings MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }
      
      /// <summary>
      /// Drops any collected entries by pointing back at the shared default.
      /// </summary>
      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }
      
      /// <summary>
      /// A private result is copied so two builders never share one mutable list.
      /// </summary>
      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }
      
      public override snapshot_settings DefaultInstanceForType {
        get { return global::FrameWork.Data.Network.snapshot_settings.DefaultInstance; }
      }
      
      /// <summary>
      /// Freezes the list through MakeReadOnly and marks the result shared, so later builder
      /// changes go to a new copy.
      /// </summary>
      public override snapshot_settings BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is snapshot_settings) {
          return MergeFrom((snapshot_settings) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      /// <summary>
      /// Appends other's entries after the existing ones instead of replacing them, e.g. 2 entries
      /// merged with 3 gives 5.
      /// </summary>
      public override Builder MergeFrom(snapshot_settings other) {
        if (other == global::FrameWork.Data.Network.snapshot_settings.DefaultInstance) return this;
        PrepareBuilder();
        if (other.snapshots_.Count != 0) {
          result.snapshots_.Add(other.snapshots_);
        }
        return this;
      }
      
      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      /// <summary>
      /// Same tag loop as snapshot_type, with only the list tag known.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_snapshotSettingsFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _snapshotSettingsFieldTags[field_ordinal];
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
            // Parses each entry starting from snapshot_type's default instance and appends it to
            // the list.
            case 802: {
              input.ReadMessageArray(tag, field_name, result.snapshots_, global::FrameWork.Data.Network.snapshot_settings.Types.snapshot_type.DefaultInstance, extensionRegistry);
              break;
            }
          }
        }
        
        return this;
      }
      
      
      /// <summary>
      /// Calls PrepareBuilder so the caller gets this builder's own list; changes made through it
      /// land in the builder. Building later freezes this same list.
      /// </summary>
      public pbc::IPopsicleList<global::FrameWork.Data.Network.snapshot_settings.Types.snapshot_type> SnapshotsList {
        get { return PrepareBuilder().snapshots_; }
      }
      /// <summary>
      /// Read-only access, so no copy is made.
      /// </summary>
      public int SnapshotsCount {
        get { return result.SnapshotsCount; }
      }
      public global::FrameWork.Data.Network.snapshot_settings.Types.snapshot_type GetSnapshots(int index) {
        return result.GetSnapshots(index);
      }
      /// <summary>
      /// Replaces an existing entry; index must be below the current count.
      /// </summary>
      public Builder SetSnapshots(int index, global::FrameWork.Data.Network.snapshot_settings.Types.snapshot_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.snapshots_[index] = value;
        return this;
      }
      /// <summary>
      /// The entry builder is built at call time; later changes to that builder are not seen here.
      /// </summary>
      public Builder SetSnapshots(int index, global::FrameWork.Data.Network.snapshot_settings.Types.snapshot_type.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.snapshots_[index] = builderForValue.Build();
        return this;
      }
      public Builder AddSnapshots(global::FrameWork.Data.Network.snapshot_settings.Types.snapshot_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.snapshots_.Add(value);
        return this;
      }
      public Builder AddSnapshots(global::FrameWork.Data.Network.snapshot_settings.Types.snapshot_type.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.snapshots_.Add(builderForValue.Build());
        return this;
      }
      /// <summary>
      /// Appends every value in enumeration order after the existing entries.
      /// </summary>
      public Builder AddRangeSnapshots(scg::IEnumerable<global::FrameWork.Data.Network.snapshot_settings.Types.snapshot_type> values) {
        PrepareBuilder();
        result.snapshots_.Add(values);
        return this;
      }
      /// <summary>
      /// Copies first, so a message built earlier keeps its own entries.
      /// </summary>
      public Builder ClearSnapshots() {
        PrepareBuilder();
        result.snapshots_.Clear();
        return this;
      }
    }
    /// <summary>
    /// Same descriptor touch as snapshot_type's static constructor, so NetworkSnapshot is
    /// initialized before this type is used.
    /// </summary>
    static snapshot_settings() {
      object.ReferenceEquals(global::FrameWork.Data.Network.NetworkSnapshot.Descriptor, null);
    }
  }
  
  #endregion
  
}
#endregion Designer generated code
