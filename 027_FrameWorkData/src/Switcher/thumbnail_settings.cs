/*
 * Defines a serializable message that holds a list of thumbnail entries, using the
 * Google.ProtocolBuffers lite runtime. Each entry carries a video source, a row number, x and y
 * resolution, an aspect ratio and three strings. Messages cannot be changed after they are built;
 * all changes go through a nested Builder, which copies its message on the first write and freezes
 * it on BuildPartial. Parsing runs from the static ParseFrom overloads into a new Builder's
 * MergeFrom loop, which dispatches on wire tags. The outer loop passes each nested entry to
 * ReadMessageArray, with thumbnail_type's default instance as the prototype. Writing goes through
 * WriteTo and SerializedSize, which emit only fields whose has-flag is set.
 */
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace FrameWork.Data.Switcher {
  #region Messages
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class thumbnail_settings : pb::GeneratedMessageLite<thumbnail_settings, thumbnail_settings.Builder> {
    private thumbnail_settings() { }
    /// <summary>
    /// Shared empty instance. Every new or cleared Builder points at it until its first write, so
    /// it must never be changed.
    /// </summary>
    private static readonly thumbnail_settings defaultInstance = new thumbnail_settings().MakeReadOnly();
    /// <summary>
    /// Field names and wire tags are parallel arrays. The parser binary-searches the names with
    /// ordinal comparison, so the names must stay sorted, and each tag must sit at the same index
    /// as its name.
    /// </summary>
    private static readonly string[] _thumbnailSettingsFieldNames = new string[] { "thumbnails" };
    /// <summary>
    /// 882 is field number 110 shifted left by three bits, plus wire type 2 (length-delimited):
    /// 110*8+2.
    /// </summary>
    private static readonly uint[] _thumbnailSettingsFieldTags = new uint[] { 882 };

    public static thumbnail_settings DefaultInstance {
      get { return defaultInstance; }
    }
    
    public override thumbnail_settings DefaultInstanceForType {
      get { return DefaultInstance; }
    }
    
    protected override thumbnail_settings ThisMessage {
      get { return this; }
    }
    #region Nested types
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static class Types {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed class thumbnail_type : pb::GeneratedMessageLite<thumbnail_type, thumbnail_type.Builder> {
        private thumbnail_type() { }
        private static readonly thumbnail_type defaultInstance = new thumbnail_type().MakeReadOnly();
        /// <summary>
        /// Parallel to the tag array below and kept in ordinal sort order for Array.BinarySearch.
        /// WriteTo also picks names by index, for example index 5 for video_type, so inserting a
        /// name shifts every later index.
        /// </summary>
        private static readonly string[] _thumbnailTypeFieldNames = new string[] { "aspect_ratio", "fc3_destination", "filename", "named_event", "video_row_number", "video_type", "xres", "yres" };
        /// <summary>
        /// Each tag is field number*8 plus the wire type. For example, video_type gives 200*8+0 =
        /// 1600 (varint), aspect_ratio gives 222*8+5 = 1781 (32-bit fixed), and filename gives
        /// 300*8+2 = 2402 (length-delimited).
        /// </summary>
        private static readonly uint[] _thumbnailTypeFieldTags = new uint[] { 1781, 2482, 2402, 2562, 1608, 1600, 1760, 1768 };

        public static thumbnail_type DefaultInstance {
          get { return defaultInstance; }
        }
        
        public override thumbnail_type DefaultInstanceForType {
          get { return DefaultInstance; }
        }
        
        protected override thumbnail_type ThisMessage {
          get { return this; }
        }
        #region Nested types
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static class Types {
          /// <summary>
          /// These numbers are the values read and written on the wire. Changing one changes how
          /// stored data is decoded, and 7 and 8 are left unassigned.
          /// </summary>
          public enum video_source_enum {
            video_source_none = 0,
            video_source_output = 1,
            video_source_clean = 2,
            video_source_main = 3,
            video_source_preview = 4,
            video_source_physical = 5,
            video_source_simulated = 6,
            video_source_simulated_clean = 9,
          }
          
        }
        #endregion
        
        /// <summary>
        /// Each field pairs a has-flag with its value. This lets a field set to its default be told
        /// apart from an unset one, both when writing and in Equals.
        /// </summary>
        public const int VideoTypeFieldNumber = 200;
        private bool hasVideoType;
        private global::FrameWork.Data.Switcher.thumbnail_settings.Types.thumbnail_type.Types.video_source_enum videoType_;
        public bool HasVideoType {
          get { return hasVideoType; }
        }
        public global::FrameWork.Data.Switcher.thumbnail_settings.Types.thumbnail_type.Types.video_source_enum VideoType {
          get { return videoType_; }
        }
        
        public const int VideoRowNumberFieldNumber = 201;
        private bool hasVideoRowNumber;
        private int videoRowNumber_;
        public bool HasVideoRowNumber {
          get { return hasVideoRowNumber; }
        }
        public int VideoRowNumber {
          get { return videoRowNumber_; }
        }
        
        public const int XresFieldNumber = 220;
        private bool hasXres;
        /// <summary>
        /// When xres is absent, Xres reports 720, and ClearXres restores that same value.
        /// </summary>
        private int xres_ = 720;
        public bool HasXres {
          get { return hasXres; }
        }
        public int Xres {
          get { return xres_; }
        }
        
        public const int YresFieldNumber = 221;
        private bool hasYres;
        /// <summary>
        /// When yres is absent, Yres reports -1; ClearYres restores -1 as well.
        /// </summary>
        private int yres_ = -1;
        public bool HasYres {
          get { return hasYres; }
        }
        public int Yres {
          get { return yres_; }
        }
        
        public const int AspectRatioFieldNumber = 222;
        private bool hasAspectRatio;
        private float aspectRatio_;
        public bool HasAspectRatio {
          get { return hasAspectRatio; }
        }
        public float AspectRatio {
          get { return aspectRatio_; }
        }
        
        public const int FilenameFieldNumber = 300;
        private bool hasFilename;
        /// <summary>
        /// String fields start as empty and never hold null, because the Builder setters reject
        /// null.
        /// </summary>
        private string filename_ = "";
        public bool HasFilename {
          get { return hasFilename; }
        }
        public string Filename {
          get { return filename_; }
        }
        
        public const int Fc3DestinationFieldNumber = 310;
        private bool hasFc3Destination;
        private string fc3Destination_ = "";
        public bool HasFc3Destination {
          get { return hasFc3Destination; }
        }
        public string Fc3Destination {
          get { return fc3Destination_; }
        }
        
        public const int NamedEventFieldNumber = 320;
        private bool hasNamedEvent;
        private string namedEvent_ = "";
        public bool HasNamedEvent {
          get { return hasNamedEvent; }
        }
        public string NamedEvent {
          get { return namedEvent_; }
        }
        
        /// <summary>
        /// No field is required, so an entry is always complete.
        /// </summary>
        public override bool IsInitialized {
          get {
            return true;
          }
        }
        
        /// <summary>
        /// Writes fields in ascending field-number order, and only those whose has-flag is set. The
        /// second argument is the field's name, taken by position from the sorted name array.
        /// </summary>
        public override void WriteTo(pb::ICodedOutputStream output) {
          int size = SerializedSize;
          string[] field_names = _thumbnailTypeFieldNames;
          if (hasVideoType) {
            // The enum is passed both as its integer and as the enum value, so the stream can use
            // whichever form it encodes.
            output.WriteEnum(200, field_names[5], (int) VideoType, VideoType);
          }
          if (hasVideoRowNumber) {
            output.WriteInt32(201, field_names[4], VideoRowNumber);
          }
          if (hasXres) {
            output.WriteInt32(220, field_names[6], Xres);
          }
          if (hasYres) {
            output.WriteInt32(221, field_names[7], Yres);
          }
          if (hasAspectRatio) {
            output.WriteFloat(222, field_names[0], AspectRatio);
          }
          if (hasFilename) {
            output.WriteString(300, field_names[2], Filename);
          }
          if (hasFc3Destination) {
            output.WriteString(310, field_names[1], Fc3Destination);
          }
          if (hasNamedEvent) {
            output.WriteString(320, field_names[3], NamedEvent);
          }
        }
        
        /// <summary>
        /// A value of -1 means the size has not been computed yet. Any real size is zero or more,
        /// so -1 cannot collide with one.
        /// </summary>
        private int memoizedSerializedSize = -1;
        /// <summary>
        /// Adds up the encoded size of each set field (tag plus value) and caches the total. An
        /// entry with only xres set costs the tag for field 220 plus the varint for 720.
        /// </summary>
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;
            
            size = 0;
            if (hasVideoType) {
              size += pb::CodedOutputStream.ComputeEnumSize(200, (int) VideoType);
            }
            if (hasVideoRowNumber) {
              size += pb::CodedOutputStream.ComputeInt32Size(201, VideoRowNumber);
            }
            if (hasXres) {
              size += pb::CodedOutputStream.ComputeInt32Size(220, Xres);
            }
            if (hasYres) {
              size += pb::CodedOutputStream.ComputeInt32Size(221, Yres);
            }
            if (hasAspectRatio) {
              size += pb::CodedOutputStream.ComputeFloatSize(222, AspectRatio);
            }
            if (hasFilename) {
              size += pb::CodedOutputStream.ComputeStringSize(300, Filename);
            }
            if (hasFc3Destination) {
              size += pb::CodedOutputStream.ComputeStringSize(310, Fc3Destination);
            }
            if (hasNamedEvent) {
              size += pb::CodedOutputStream.ComputeStringSize(320, NamedEvent);
            }
            memoizedSerializedSize = size;
            return size;
          }
        }
        
        /// <summary>
        /// XOR of the type hash and each set field's hash. Unset fields do not contribute, which
        /// keeps the hash consistent with Equals.
        /// </summary>
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
          if (hasVideoType) hash ^= videoType_.GetHashCode();
          if (hasVideoRowNumber) hash ^= videoRowNumber_.GetHashCode();
          if (hasXres) hash ^= xres_.GetHashCode();
          if (hasYres) hash ^= yres_.GetHashCode();
          if (hasAspectRatio) hash ^= aspectRatio_.GetHashCode();
          if (hasFilename) hash ^= filename_.GetHashCode();
          if (hasFc3Destination) hash ^= fc3Destination_.GetHashCode();
          if (hasNamedEvent) hash ^= namedEvent_.GetHashCode();
          return hash;
        }
        
        public override bool Equals(object obj) {
          thumbnail_type other = obj as thumbnail_type;
          if (other == null) return false;
          // A field matches only if both sides agree on presence and, when present, on value. An
          // unset xres (reporting 720) therefore does not equal an explicitly set xres of 720.
          if (hasVideoType != other.hasVideoType || (hasVideoType && !videoType_.Equals(other.videoType_))) return false;
          if (hasVideoRowNumber != other.hasVideoRowNumber || (hasVideoRowNumber && !videoRowNumber_.Equals(other.videoRowNumber_))) return false;
          if (hasXres != other.hasXres || (hasXres && !xres_.Equals(other.xres_))) return false;
          if (hasYres != other.hasYres || (hasYres && !yres_.Equals(other.yres_))) return false;
          if (hasAspectRatio != other.hasAspectRatio || (hasAspectRatio && !aspectRatio_.Equals(other.aspectRatio_))) return false;
          if (hasFilename != other.hasFilename || (hasFilename && !filename_.Equals(other.filename_))) return false;
          if (hasFc3Destination != other.hasFc3Destination || (hasFc3Destination && !fc3Destination_.Equals(other.fc3Destination_))) return false;
          if (hasNamedEvent != other.hasNamedEvent || (hasNamedEvent && !namedEvent_.Equals(other.namedEvent_))) return false;
          return true;
        }

        /// <summary>
        /// Passes each field's has-flag along with its value, so the printer can tell set fields
        /// from unset ones.
        /// </summary>
        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("video_type", hasVideoType, videoType_, writer);
          PrintField("video_row_number", hasVideoRowNumber, videoRowNumber_, writer);
          PrintField("xres", hasXres, xres_, writer);
          PrintField("yres", hasYres, yres_, writer);
          PrintField("aspect_ratio", hasAspectRatio, aspectRatio_, writer);
          PrintField("filename", hasFilename, filename_, writer);
          PrintField("fc3_destination", hasFc3Destination, fc3Destination_, writer);
          PrintField("named_event", hasNamedEvent, namedEvent_, writer);
        }
        #region MessageLite Methods
        /// <summary>
        /// Every ParseFrom overload follows the same path: a new Builder, MergeFrom on the input,
        /// then BuildParsed to freeze the result.
        /// </summary>
        public static thumbnail_type ParseFrom(pb::ByteString data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static thumbnail_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static thumbnail_type ParseFrom(byte[] data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static thumbnail_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static thumbnail_type ParseFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static thumbnail_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        /// <summary>
        /// The delimited forms read a length prefix first, so several messages can be read one
        /// after another from one stream.
        /// </summary>
        public static thumbnail_type ParseDelimitedFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
        }
        public static thumbnail_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
        }
        public static thumbnail_type ParseFrom(pb::ICodedInputStream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static thumbnail_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        /// <summary>
        /// An entry holds only scalars and strings, so there is nothing to freeze; it returns
        /// itself.
        /// </summary>
        private thumbnail_type MakeReadOnly() {
          return this;
        }
        
        public static Builder CreateBuilder() { return new Builder(); }
        /// <summary>
        /// The new Builder shares this instance until its first write, so ToBuilder itself copies
        /// nothing.
        /// </summary>
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(thumbnail_type prototype) {
          return new Builder(prototype);
        }

        /// <summary>
        /// Reading SwitcherThumbnails.Descriptor makes that class's static initialization run
        /// before this type is first used. The comparison result is discarded.
        /// </summary>
        static thumbnail_type() {
          object.ReferenceEquals(global::FrameWork.Data.Switcher.SwitcherThumbnails.Descriptor, null);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed class Builder : pb::GeneratedBuilderLite<thumbnail_type, Builder> {
          /// <summary>
          /// True while result may be shared, either as the default instance, as a prototype or as
          /// an already built message. Any write must then copy it first.
          /// </summary>
          private bool resultIsReadOnly;
          private thumbnail_type result;
          
          protected override Builder ThisBuilder {
            get { return this; }
          }
          
          public Builder() {
            result = DefaultInstance;
            resultIsReadOnly = true;
          }
          
          internal Builder(thumbnail_type cloneFrom) {
            result = cloneFrom;
            resultIsReadOnly = true;
          }
          
          /// <summary>
          /// Copy-on-write: on the first write after the builder was created, cleared or built, it
          /// swaps in a new private instance and merges the old field values into it.
          /// </summary>
          private thumbnail_type PrepareBuilder() {
            if (resultIsReadOnly) {
              thumbnail_type original = result;
              result = new thumbnail_type();
              // The flag is cleared before MergeFrom because MergeFrom calls PrepareBuilder again.
              // With the flag still set, that call would copy again without end.
              resultIsReadOnly = false;
              MergeFrom(original);
            }
            return result;
          }
          
          public override bool IsInitialized {
            get { return result.IsInitialized; }
          }
          
          protected override thumbnail_type MessageBeingBuilt {
            get { return PrepareBuilder(); }
          }

          /// <summary>
          /// Drops all field values by pointing back at the shared default; no copy is made until
          /// the next write.
          /// </summary>
          public override Builder Clear() {
            result = DefaultInstance;
            resultIsReadOnly = true;
            return this;
          }

          /// <summary>
          /// A shared result can be shared again by the clone. A private one is copied, so later
          /// writes on either builder stay separate.
          /// </summary>
          public override Builder Clone() {
            if (resultIsReadOnly) {
              return new Builder(result);
            } else {
              return new Builder().MergeFrom(result);
            }
          }

          public override thumbnail_type DefaultInstanceForType {
            get { return global::FrameWork.Data.Switcher.thumbnail_settings.Types.thumbnail_type.DefaultInstance; }
          }
          
          /// <summary>
          /// Hands out result and marks it shared, so the next setter call copies instead of
          /// changing the message just returned.
          /// </summary>
          public override thumbnail_type BuildPartial() {
            if (resultIsReadOnly) {
              return result;
            }
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }

          /// <summary>
          /// Only thumbnail_type input is merged field by field; any other message type goes to the
          /// base class.
          /// </summary>
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is thumbnail_type) {
              return MergeFrom((thumbnail_type) other);
            } else {
              base.MergeFrom(other);
              return this;
            }
          }
          
          /// <summary>
          /// Copies only the fields set on other and overwrites the same fields here. Merging an
          /// entry with just yres=480 into one with xres=640 yields xres=640 and yres=480.
          /// </summary>
          public override Builder MergeFrom(thumbnail_type other) {
            if (other == global::FrameWork.Data.Switcher.thumbnail_settings.Types.thumbnail_type.DefaultInstance) return this;
            PrepareBuilder();
            if (other.HasVideoType) {
              VideoType = other.VideoType;
            }
            if (other.HasVideoRowNumber) {
              VideoRowNumber = other.VideoRowNumber;
            }
            if (other.HasXres) {
              Xres = other.Xres;
            }
            if (other.HasYres) {
              Yres = other.Yres;
            }
            if (other.HasAspectRatio) {
              AspectRatio = other.AspectRatio;
            }
            if (other.HasFilename) {
              Filename = other.Filename;
            }
            if (other.HasFc3Destination) {
              Fc3Destination = other.Fc3Destination;
            }
            if (other.HasNamedEvent) {
              NamedEvent = other.NamedEvent;
            }
            return this;
          }

          public override Builder MergeFrom(pb::ICodedInputStream input) {
            return MergeFrom(input, pb::ExtensionRegistry.Empty);
          }

          /// <summary>
          /// Reads tags until the stream ends or an end-group tag appears. Known tags fill fields
          /// directly on result, and unknown ones go to ParseUnknownField.
          /// </summary>
          public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            PrepareBuilder();
            uint tag;
            string field_name;
            while (input.ReadTag(out tag, out field_name)) {
              // A tag of 0 with a field name means the input reported a field by name. The name is
              // looked up in the sorted array to recover the numeric tag, and unmatched names are
              // handed on as unknown fields.
              if(tag == 0 && field_name != null) {
                int field_ordinal = global::System.Array.BinarySearch(_thumbnailTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
                if(field_ordinal >= 0)
                  tag = _thumbnailTypeFieldTags[field_ordinal];
                else {
                  ParseUnknownField(input, extensionRegistry, tag, field_name);
                  continue;
                }
              }
              switch (tag) {
                // A real field tag is never zero, so zero is rejected as invalid.
                case 0: {
                  throw pb::InvalidProtocolBufferException.InvalidTag();
                }
                default: {
                  // An end-group tag ends this message when it is nested as a group; control
                  // returns to the caller.
                  if (pb::WireFormat.IsEndGroupTag(tag)) {
                    return this;
                  }
                  ParseUnknownField(input, extensionRegistry, tag, field_name);
                  break;
                }
                case 1600: {
                  object unknown;
                  // HasVideoType is set only when ReadEnum reports success.
                  if(input.ReadEnum(ref result.videoType_, out unknown)) {
                    result.hasVideoType = true;
                  } else if(unknown is int) {
                  }
                  break;
                }
                case 1608: {
                  // Each Read call returns whether it read a value, and that result becomes the
                  // has-flag.
                  result.hasVideoRowNumber = input.ReadInt32(ref result.videoRowNumber_);
                  break;
                }
                case 1760: {
                  result.hasXres = input.ReadInt32(ref result.xres_);
                  break;
                }
                case 1768: {
                  result.hasYres = input.ReadInt32(ref result.yres_);
                  break;
                }
                case 1781: {
                  result.hasAspectRatio = input.ReadFloat(ref result.aspectRatio_);
                  break;
                }
                case 2402: {
                  result.hasFilename = input.ReadString(ref result.filename_);
                  break;
                }
                case 2482: {
                  result.hasFc3Destination = input.ReadString(ref result.fc3Destination_);
                  break;
                }
                case 2562: {
                  result.hasNamedEvent = input.ReadString(ref result.namedEvent_);
                  break;
                }
              }
            }
            
            return this;
          }
          
          
          public bool HasVideoType {
            get { return result.hasVideoType; }
          }
          public global::FrameWork.Data.Switcher.thumbnail_settings.Types.thumbnail_type.Types.video_source_enum VideoType {
            get { return result.VideoType; }
            set { SetVideoType(value); }
          }
          /// <summary>
          /// Each setter first runs PrepareBuilder, so it writes to a private copy and never
          /// changes a built message or the default instance.
          /// </summary>
          public Builder SetVideoType(global::FrameWork.Data.Switcher.thumbnail_settings.Types.thumbnail_type.Types.video_source_enum value) {
            PrepareBuilder();
            result.hasVideoType = true;
            result.videoType_ = value;
            return this;
          }
          public Builder ClearVideoType() {
            PrepareBuilder();
            result.hasVideoType = false;
            // Clearing resets both the flag and the value, so Has reports false and the getter
            // returns the field default.
            result.videoType_ = global::FrameWork.Data.Switcher.thumbnail_settings.Types.thumbnail_type.Types.video_source_enum.video_source_none;
            return this;
          }
          
          public bool HasVideoRowNumber {
            get { return result.hasVideoRowNumber; }
          }
          public int VideoRowNumber {
            get { return result.VideoRowNumber; }
            set { SetVideoRowNumber(value); }
          }
          public Builder SetVideoRowNumber(int value) {
            PrepareBuilder();
            result.hasVideoRowNumber = true;
            result.videoRowNumber_ = value;
            return this;
          }
          public Builder ClearVideoRowNumber() {
            PrepareBuilder();
            result.hasVideoRowNumber = false;
            result.videoRowNumber_ = 0;
            return this;
          }
          
          public bool HasXres {
            get { return result.hasXres; }
          }
          public int Xres {
            get { return result.Xres; }
            set { SetXres(value); }
          }
          public Builder SetXres(int value) {
            PrepareBuilder();
            result.hasXres = true;
            result.xres_ = value;
            return this;
          }
          public Builder ClearXres() {
            PrepareBuilder();
            result.hasXres = false;
            result.xres_ = 720;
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
          
          public bool HasAspectRatio {
            get { return result.hasAspectRatio; }
          }
          public float AspectRatio {
            get { return result.AspectRatio; }
            set { SetAspectRatio(value); }
          }
          public Builder SetAspectRatio(float value) {
            PrepareBuilder();
            result.hasAspectRatio = true;
            result.aspectRatio_ = value;
            return this;
          }
          public Builder ClearAspectRatio() {
            PrepareBuilder();
            result.hasAspectRatio = false;
            result.aspectRatio_ = 0F;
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
            // The null check comes before PrepareBuilder, so a rejected call leaves the builder
            // untouched, with no copy made.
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
        }
        #endregion
        
      }
      
    }
    #endregion
    
    /// <summary>
    /// Entries are written as field 110, one length-delimited record per element.
    /// </summary>
    public const int ThumbnailsFieldNumber = 110;
    /// <summary>
    /// Each message gets its own list. MakeReadOnly freezes it when the message is built.
    /// </summary>
    private pbc::PopsicleList<global::FrameWork.Data.Switcher.thumbnail_settings.Types.thumbnail_type> thumbnails_ = new pbc::PopsicleList<global::FrameWork.Data.Switcher.thumbnail_settings.Types.thumbnail_type>();
    public scg::IList<global::FrameWork.Data.Switcher.thumbnail_settings.Types.thumbnail_type> ThumbnailsList {
      get { return thumbnails_; }
    }
    public int ThumbnailsCount {
      get { return thumbnails_.Count; }
    }
    /// <summary>
    /// Reads by position; an index outside 0..Count-1 fails in the list indexer.
    /// </summary>
    public global::FrameWork.Data.Switcher.thumbnail_settings.Types.thumbnail_type GetThumbnails(int index) {
      return thumbnails_[index];
    }
    
    public override bool IsInitialized {
      get {
        return true;
      }
    }
    
    /// <summary>
    /// Skips the field entirely when the list is empty, so an empty list and an absent one encode
    /// the same way.
    /// </summary>
    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _thumbnailSettingsFieldNames;
      if (thumbnails_.Count > 0) {
        output.WriteMessageArray(110, field_names[0], thumbnails_);
      }
    }
    
    private int memoizedSerializedSize = -1;
    /// <summary>
    /// Adds each element's size with its field-110 tag and length prefix, then caches the total
    /// using the -1 sentinel.
    /// </summary>
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        foreach (global::FrameWork.Data.Switcher.thumbnail_settings.Types.thumbnail_type element in ThumbnailsList) {
          size += pb::CodedOutputStream.ComputeMessageSize(110, element);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }
    
    /// <summary>
    /// XOR makes the hash independent of element order, while Equals compares elements in order.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      foreach(global::FrameWork.Data.Switcher.thumbnail_settings.Types.thumbnail_type i in thumbnails_)
        hash ^= i.GetHashCode();
      return hash;
    }
    
    /// <summary>
    /// Equal only when both lists have the same length and match element by element in order.
    /// </summary>
    public override bool Equals(object obj) {
      thumbnail_settings other = obj as thumbnail_settings;
      if (other == null)
        return false;
      if(thumbnails_.Count != other.thumbnails_.Count) return false;
      for(int ix=0; ix < thumbnails_.Count; ix++)
        if(!thumbnails_[ix].Equals(other.thumbnails_[ix])) return false;
      return true;
    }

    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("thumbnails", thumbnails_, writer);
    }
    #region MessageLite Methods
    public static thumbnail_settings ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static thumbnail_settings ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static thumbnail_settings ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static thumbnail_settings ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static thumbnail_settings ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static thumbnail_settings ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static thumbnail_settings ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static thumbnail_settings ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    public static thumbnail_settings ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static thumbnail_settings ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// Freezes the list so a built message's entries cannot be added, removed or replaced.
    /// </summary>
    private thumbnail_settings MakeReadOnly() {
      thumbnails_.MakeReadOnly();
      return this;
    }
    
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(thumbnail_settings prototype) {
      return new Builder(prototype);
    }

    /// <summary>
    /// Runs the same descriptor-access step as the nested type before this type is first used.
    /// </summary>
    static thumbnail_settings() {
      object.ReferenceEquals(global::FrameWork.Data.Switcher.SwitcherThumbnails.Descriptor, null);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class Builder : pb::GeneratedBuilderLite<thumbnail_settings, Builder> {
      private bool resultIsReadOnly;
      private thumbnail_settings result;
      
      protected override Builder ThisBuilder {
        get { return this; }
      }
      
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      
      internal Builder(thumbnail_settings cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }
      
      /// <summary>
      /// Builds a new instance with its own new list, then copies the old entries into it. The
      /// frozen list of a built message is never edited.
      /// </summary>
      private thumbnail_settings PrepareBuilder() {
        if (resultIsReadOnly) {
          thumbnail_settings original = result;
          result = new thumbnail_settings();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }
      
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      
      protected override thumbnail_settings MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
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

      public override thumbnail_settings DefaultInstanceForType {
        get { return global::FrameWork.Data.Switcher.thumbnail_settings.DefaultInstance; }
      }
      
      /// <summary>
      /// Freezes result's list through MakeReadOnly and marks the builder shared. Later changes
      /// then copy rather than alter the returned message.
      /// </summary>
      public override thumbnail_settings BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is thumbnail_settings) {
          return MergeFrom((thumbnail_settings) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      /// <summary>
      /// Repeated entries are appended, not replaced: merging a message of 2 entries into a builder
      /// holding 3 leaves 5.
      /// </summary>
      public override Builder MergeFrom(thumbnail_settings other) {
        if (other == global::FrameWork.Data.Switcher.thumbnail_settings.DefaultInstance) return this;
        PrepareBuilder();
        if (other.thumbnails_.Count != 0) {
          result.thumbnails_.Add(other.thumbnails_);
        }
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      /// <summary>
      /// Each record with tag 882 is read through ReadMessageArray, which appends into result's
      /// list. Repeated records therefore build up rather than overwrite.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_thumbnailSettingsFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _thumbnailSettingsFieldTags[field_ordinal];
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
            case 882: {
              // The default thumbnail_type instance serves as the prototype for parsing each
              // element.
              input.ReadMessageArray(tag, field_name, result.thumbnails_, global::FrameWork.Data.Switcher.thumbnail_settings.Types.thumbnail_type.DefaultInstance, extensionRegistry);
              break;
            }
          }
        }
        
        return this;
      }
      
      
      /// <summary>
      /// Calls PrepareBuilder before returning the list, so the caller gets the builder's private,
      /// writable list and never the frozen one.
      /// </summary>
      public pbc::IPopsicleList<global::FrameWork.Data.Switcher.thumbnail_settings.Types.thumbnail_type> ThumbnailsList {
        get { return PrepareBuilder().thumbnails_; }
      }
      /// <summary>
      /// Reads through result without copying; counting needs no private copy.
      /// </summary>
      public int ThumbnailsCount {
        get { return result.ThumbnailsCount; }
      }
      public global::FrameWork.Data.Switcher.thumbnail_settings.Types.thumbnail_type GetThumbnails(int index) {
        return result.GetThumbnails(index);
      }
      /// <summary>
      /// Replaces the entry at index, which must already exist; null is rejected before any copy is
      /// made.
      /// </summary>
      public Builder SetThumbnails(int index, global::FrameWork.Data.Switcher.thumbnail_settings.Types.thumbnail_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.thumbnails_[index] = value;
        return this;
      }
      /// <summary>
      /// Builds the given builder at once and stores the built entry. Later changes to that builder
      /// do not reach this list.
      /// </summary>
      public Builder SetThumbnails(int index, global::FrameWork.Data.Switcher.thumbnail_settings.Types.thumbnail_type.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.thumbnails_[index] = builderForValue.Build();
        return this;
      }
      /// <summary>
      /// Appends one entry to the end of the list; null is rejected before any copy.
      /// </summary>
      public Builder AddThumbnails(global::FrameWork.Data.Switcher.thumbnail_settings.Types.thumbnail_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.thumbnails_.Add(value);
        return this;
      }
      /// <summary>
      /// Appends the result of builderForValue.Build(); the builder passed in stays independent of
      /// the stored entry.
      /// </summary>
      public Builder AddThumbnails(global::FrameWork.Data.Switcher.thumbnail_settings.Types.thumbnail_type.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.thumbnails_.Add(builderForValue.Build());
        return this;
      }
      /// <summary>
      /// Appends every entry from values in order after the existing ones.
      /// </summary>
      public Builder AddRangeThumbnails(scg::IEnumerable<global::FrameWork.Data.Switcher.thumbnail_settings.Types.thumbnail_type> values) {
        PrepareBuilder();
        result.thumbnails_.Add(values);
        return this;
      }
      /// <summary>
      /// Empties the builder's private list; a previously built message keeps its own entries.
      /// </summary>
      public Builder ClearThumbnails() {
        PrepareBuilder();
        result.thumbnails_.Clear();
        return this;
      }
    }
    #endregion
    
  }
  #endregion
  
}

#endregion
