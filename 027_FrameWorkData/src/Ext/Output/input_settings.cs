/*
 * Holds an immutable protocol buffer message, input_settings, made of a repeated list of
 * video_input_type entries, a repeated list of audio_input_type entries and an optional
 * genlock_input_type, each type with its own mutable Builder. A builder starts by sharing a
 * read-only instance and copies it on the first change through PrepareBuilder; BuildPartial
 * freezes the result and hands it out, and later edits copy again, so the returned message does
 * not change afterwards. Parsing runs through a builder's MergeFrom, which reads wire tags in a
 * loop and stores each known field straight into the private copy. Writing runs through WriteTo
 * and the cached SerializedSize. Equality, hashing and printing look at optional fields only
 * through their has-flags.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace FrameWork.Data.Ext.Output {
  
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class input_settings : pb::GeneratedMessageLite<input_settings, input_settings.Builder> {
    /// <summary>
    /// Private, so instances come only from the static default, from PrepareBuilder's copies or
    /// from parsing, all of which pass through a Builder.
    /// </summary>
    private input_settings() { }

    /// <summary>
    /// Shared empty message; MakeReadOnly freezes both of its lists, so any builder that starts
    /// from it must copy before writing, which PrepareBuilder does.
    /// </summary>
    private static readonly input_settings defaultInstance = new input_settings().MakeReadOnly();
    /// <summary>
    /// Field names kept in ordinal sort order and paired by index with _inputSettingsFieldTags;
    /// MergeFrom binary-searches this array when the input names a field instead of giving a tag,
    /// so both arrays must stay sorted by name and aligned index for index.
    /// </summary>
    private static readonly string[] _inputSettingsFieldNames = new string[] { "audio_outputs", "genlock_type", "video_outputs" };
    /// <summary>
    /// Each tag is the field number times 8 plus wire type 2 (length-delimited): video_outputs 100
    /// gives 802, audio_outputs 110 gives 882 and genlock_type 120 gives 962, the same values the
    /// switch in Builder.MergeFrom matches.
    /// </summary>
    private static readonly uint[] _inputSettingsFieldTags = new uint[] { 882, 962, 802 };
    /// <summary>
    /// The Builder's MergeFrom compares incoming messages against this exact reference and returns
    /// at once, so merging an empty default costs nothing and does not even trigger a copy.
    /// </summary>
    public static input_settings DefaultInstance {
      get { return defaultInstance; }
    }
    
    public override input_settings DefaultInstanceForType {
      get { return DefaultInstance; }
    }
    
    protected override input_settings ThisMessage {
      get { return this; }
    }

    #region Nested Types
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static partial class Types {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed partial class video_input_type : pb::GeneratedMessageLite<video_input_type, video_input_type.Builder> {
        /// <summary>
        /// video_input_type carries optional name, manufacturer, available, format_no,
        /// fc3_destination and clocked values, each paired with a has-flag, plus a repeated list of
        /// format names; like the outer message it is built only through its Builder.
        /// </summary>
        private video_input_type() { }
        
        /// <summary>
        /// Frozen empty instance; its format name list is made read-only here, so builders that
        /// start from it copy before adding anything.
        /// </summary>
        private static readonly video_input_type defaultInstance = new video_input_type().MakeReadOnly();
        /// <summary>
        /// Sorted ordinally so Array.BinarySearch can find a name; WriteTo also indexes into this
        /// array, which is why name is field_names[6] and available is field_names[0].
        /// </summary>
        private static readonly string[] _videoInputTypeFieldNames = new string[] { "available", "clocked", "fc3_destination", "format_names", "format_no", "manufacturer", "name" };
        /// <summary>
        /// Tags in the same order as the names: format_names 110*8+2 = 882, fc3_destination 130*8+2
        /// = 1042 and name 100*8+2 = 802 are length-delimited; available 115*8 = 920, format_no
        /// 120*8 = 960 and clocked 140*8 = 1120 use wire type 0 (varint).
        /// </summary>
        private static readonly uint[] _videoInputTypeFieldTags = new uint[] { 920, 1120, 1042, 882, 960, 810, 802 };
        public static video_input_type DefaultInstance {
          get { return defaultInstance; }
        }
        
        public override video_input_type DefaultInstanceForType {
          get { return DefaultInstance; }
        }
        
        protected override video_input_type ThisMessage {
          get { return this; }
        }
        
        public const int NameFieldNumber = 100;
        /// <summary>
        /// Presence lives in the flag, not in the value: hasName true with an empty name_ is still
        /// written and compared, while hasName false makes Name read as the empty default and
        /// leaves it out of output, hashing and equality.
        /// </summary>
        private bool hasName;
        private string name_ = "";
        public bool HasName {
          get { return hasName; }
        }
        public string Name {
          get { return name_; }
        }
        
        public const int ManufacturerFieldNumber = 101;
        private bool hasManufacturer;
        private string manufacturer_ = "";
        public bool HasManufacturer {
          get { return hasManufacturer; }
        }
        public string Manufacturer {
          get { return manufacturer_; }
        }
        
        public const int FormatNamesFieldNumber = 110;
        /// <summary>
        /// Repeated field with no has-flag; an empty list counts as absent and writes nothing.
        /// MakeReadOnly freezes it when the message is built.
        /// </summary>
        private pbc::PopsicleList<string> formatNames_ = new pbc::PopsicleList<string>();
        public scg::IList<string> FormatNamesList {
          // Wraps the list read-only, so callers holding a built message cannot change its entries
          // through this property.
          get { return pbc::Lists.AsReadOnly(formatNames_); }
        }
        public int FormatNamesCount {
          get { return formatNames_.Count; }
        }
        /// <summary>
        /// An index outside 0 to FormatNamesCount-1 fails in the list indexer; there is no range
        /// check of its own.
        /// </summary>
        public string GetFormatNames(int index) {
          return formatNames_[index];
        }
        
        public const int AvailableFieldNumber = 115;
        private bool hasAvailable;
        private bool available_;
        public bool HasAvailable {
          get { return hasAvailable; }
        }
        public bool Available {
          get { return available_; }
        }
        
        public const int FormatNoFieldNumber = 120;
        private bool hasFormatNo;
        /// <summary>
        /// Left at 0 until set; HasFormatNo, not a zero test, tells an explicit 0 apart from an
        /// absent value.
        /// </summary>
        private int formatNo_;
        public bool HasFormatNo {
          get { return hasFormatNo; }
        }
        public int FormatNo {
          get { return formatNo_; }
        }
        
        public const int Fc3DestinationFieldNumber = 130;
        private bool hasFc3Destination;
        private string fc3Destination_ = "";
        public bool HasFc3Destination {
          get { return hasFc3Destination; }
        }
        public string Fc3Destination {
          get { return fc3Destination_; }
        }
        
        public const int ClockedFieldNumber = 140;
        private bool hasClocked;
        private bool clocked_;
        public bool HasClocked {
          get { return hasClocked; }
        }
        public bool Clocked {
          get { return clocked_; }
        }


        /// <summary>
        /// Reports true unconditionally, so building never fails for want of a field and every
        /// field stays optional.
        /// </summary>
        public override bool IsInitialized {
          get {
            return true;
          }
        }
        
        /// <summary>
        /// Writes present fields in ascending field-number order, each with its number and its name
        /// taken from the sorted name array by fixed index. Unset optional fields and an empty
        /// format name list produce no bytes at all.
        /// </summary>
        public override void WriteTo(pb::ICodedOutputStream output) {
          int size = SerializedSize;
          string[] field_names = _videoInputTypeFieldNames;
          if (hasName) {
            output.WriteString(100, field_names[6], Name);
          }
          if (hasManufacturer) {
            output.WriteString(101, field_names[5], Manufacturer);
          }
          // Each entry is written as its own occurrence of field 110, so the count goes out
          // implicitly as the number of occurrences.
          if (formatNames_.Count > 0) {
            output.WriteStringArray(110, field_names[3], formatNames_);
          }
          if (hasAvailable) {
            output.WriteBool(115, field_names[0], Available);
          }
          if (hasFormatNo) {
            output.WriteInt32(120, field_names[4], FormatNo);
          }
          if (hasFc3Destination) {
            output.WriteString(130, field_names[2], Fc3Destination);
          }
          if (hasClocked) {
            output.WriteBool(140, field_names[1], Clocked);
          }
        }
        
        /// <summary>
        /// -1 marks "not yet computed"; a real size is never negative. The first computed value is
        /// kept for the life of the instance.
        /// </summary>
        private int memoizedSerializedSize = -1;
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;
            
            size = 0;
            if (hasName) {
              // ComputeStringSize counts the tag, the length prefix and the UTF-8 bytes of the
              // value.
              size += pb::CodedOutputStream.ComputeStringSize(100, Name);
            }
            if (hasManufacturer) {
              size += pb::CodedOutputStream.ComputeStringSize(101, Manufacturer);
            }
            {
              // Sums only the length prefixes and UTF-8 bytes of the entries; their tags are added
              // separately below.
              int dataSize = 0;
              foreach (string element in FormatNamesList) {
                dataSize += pb::CodedOutputStream.ComputeStringSizeNoTag(element);
              }
              size += dataSize;
              // Tag 882 is above 127 and below 16384, so as a varint it takes two bytes per entry.
              // Three names of three ASCII characters each give 3*(1+3) data bytes plus 2*3 tag
              // bytes, 18 in total; an empty list adds 0.
              size += 2 * formatNames_.Count;
            }
            if (hasAvailable) {
              size += pb::CodedOutputStream.ComputeBoolSize(115, Available);
            }
            if (hasFormatNo) {
              // For a negative format_no ComputeInt32Size counts a ten-byte varint, so -1 adds 10
              // data bytes plus 2 tag bytes.
              size += pb::CodedOutputStream.ComputeInt32Size(120, FormatNo);
            }
            if (hasFc3Destination) {
              size += pb::CodedOutputStream.ComputeStringSize(130, Fc3Destination);
            }
            if (hasClocked) {
              size += pb::CodedOutputStream.ComputeBoolSize(140, Clocked);
            }
            memoizedSerializedSize = size;
            return size;
          }
        }
        
        /// <summary>
        /// Starts from the type's hash and XORs in each set optional field and every list entry.
        /// XOR ignores order, so the same strings in another order hash alike, and a repeated pair
        /// cancels out: ["a", "a"] hashes like an empty list while Equals still tells them apart.
        /// </summary>
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
          if (hasName) hash ^= Name.GetHashCode();
          if (hasManufacturer) hash ^= Manufacturer.GetHashCode();
          foreach(string i in formatNames_)
            hash ^= i.GetHashCode();
          if (hasAvailable) hash ^= Available.GetHashCode();
          if (hasFormatNo) hash ^= FormatNo.GetHashCode();
          if (hasFc3Destination) hash ^= Fc3Destination.GetHashCode();
          if (hasClocked) hash ^= Clocked.GetHashCode();
          return hash;
        }
        
        /// <summary>
        /// Equal only when every has-flag matches and each set value matches; format names must
        /// agree in count and in order. Values behind a false has-flag are never compared, so a
        /// cleared field equals one never set.
        /// </summary>
        public override bool Equals(object obj) {
          var other = obj as video_input_type;
          if (other == null) return false;
          if (hasName != other.hasName || (hasName && !Name.Equals(other.Name))) return false;
          if (hasManufacturer != other.hasManufacturer || (hasManufacturer && !Manufacturer.Equals(other.Manufacturer))) return false;
          if(formatNames_.Count != other.formatNames_.Count) return false;
          // Compares position by position, so ["x", "y"] and ["y", "x"] are not equal.
          for (int ix=0; ix < formatNames_.Count; ix++)
            if (!formatNames_[ix].Equals(other.formatNames_[ix])) return false;
          if (hasAvailable != other.hasAvailable || (hasAvailable && !Available.Equals(other.Available))) return false;
          if (hasFormatNo != other.hasFormatNo || (hasFormatNo && !FormatNo.Equals(other.FormatNo))) return false;
          if (hasFc3Destination != other.hasFc3Destination || (hasFc3Destination && !Fc3Destination.Equals(other.Fc3Destination))) return false;
          if (hasClocked != other.hasClocked || (hasClocked && !Clocked.Equals(other.Clocked))) return false;
          return true;
        }
  
        /// <summary>
        /// Passes each optional field with its has-flag to PrintField in field-number order, and
        /// the format name list as a whole, using the field names as they appear in the name array.
        /// </summary>
        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("name", hasName, Name, writer);
          PrintField("manufacturer", hasManufacturer, Manufacturer, writer);
          PrintField("format_names", formatNames_, writer);
          PrintField("available", hasAvailable, Available, writer);
          PrintField("format_no", hasFormatNo, FormatNo, writer);
          PrintField("fc3_destination", hasFc3Destination, Fc3Destination, writer);
          PrintField("clocked", hasClocked, Clocked, writer);
        }
        
        /// <summary>
        /// Each parse overload makes a fresh Builder, merges the input into it and finishes with
        /// BuildParsed; the overloads without a registry parse with no extensions registered.
        /// </summary>
        public static video_input_type ParseFrom(pb::ByteString data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static video_input_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static video_input_type ParseFrom(byte[] data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static video_input_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static video_input_type ParseFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static video_input_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        /// <summary>
        /// Delimited forms read a length prefix before the message, so several messages can be read
        /// one after another from the same stream.
        /// </summary>
        public static video_input_type ParseDelimitedFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
        }
        public static video_input_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
        }
        public static video_input_type ParseFrom(pb::ICodedInputStream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static video_input_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        /// <summary>
        /// Freezes the one list and returns this, so the default-instance initialiser and
        /// BuildPartial can chain on it.
        /// </summary>
        private video_input_type MakeReadOnly() {
          formatNames_.MakeReadOnly();
          return this;
        }

        public static Builder CreateBuilder() { return new Builder(); }
        /// <summary>
        /// ToBuilder wraps this message without copying; the first edit through that builder copies
        /// it, leaving this message unchanged.
        /// </summary>
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(video_input_type prototype) {
          return new Builder(prototype);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed partial class Builder : pb::GeneratedBuilderLite<video_input_type, Builder> {
          /// <summary>
          /// True while result may be seen outside this builder: the default instance, a prototype
          /// passed in, or a message already handed out by BuildPartial. Every mutator checks it
          /// through PrepareBuilder before writing.
          /// </summary>
          private bool resultIsReadOnly;
          private video_input_type result;
          
          protected override Builder ThisBuilder {
            get { return this; }
          }
          
          /// <summary>
          /// Starts on the shared default; nothing is allocated until the first edit.
          /// </summary>
          public Builder() {
            result = DefaultInstance;
            resultIsReadOnly = true;
          }
          /// <summary>
          /// Wraps the given message as-is and marks it read-only, so the builder never writes into
          /// the caller's instance.
          /// </summary>
          internal Builder(video_input_type cloneFrom) {
            result = cloneFrom;
            resultIsReadOnly = true;
          }
          
          /// <summary>
          /// Copy-on-write step. The flag is cleared before MergeFrom(original) because MergeFrom
          /// calls PrepareBuilder again; clearing first keeps that call from copying a second time.
          /// If original is the default instance the merge returns at once, leaving the fresh empty
          /// message.
          /// </summary>
          private video_input_type PrepareBuilder() {
            if (resultIsReadOnly) {
              video_input_type original = result;
              result = new video_input_type();
              resultIsReadOnly = false;
              MergeFrom(original);
            }
            return result;
          }
          
          /// <summary>
          /// Reads result directly; IsInitialized needs no private copy.
          /// </summary>
          public override bool IsInitialized {
            get { return result.IsInitialized; }
          }
          
          /// <summary>
          /// Goes through PrepareBuilder, so base-class code that reaches the message being built
          /// writes only to this builder's own copy.
          /// </summary>
          protected override video_input_type MessageBeingBuilt {
            get { return PrepareBuilder(); }
          }
          
          /// <summary>
          /// Points back at the shared default instead of resetting fields one by one; the next
          /// edit copies it.
          /// </summary>
          public override Builder Clear() {
            result = DefaultInstance;
            resultIsReadOnly = true;
            return this;
          }
          
          /// <summary>
          /// A read-only result can be shared by both builders because each copies before writing.
          /// A result still being edited is merged into a new builder instead, so the two never
          /// share a mutable instance.
          /// </summary>
          public override Builder Clone() {
            if (resultIsReadOnly) {
              return new Builder(result);
            } else {
              return new Builder().MergeFrom(result);
            }
          }
          public override video_input_type DefaultInstanceForType {
            get { return global::FrameWork.Data.Ext.Output.input_settings.Types.video_input_type.DefaultInstance; }
          }
          
          /// <summary>
          /// Freezes result and returns it; the builder keeps the reference but marks it read-only,
          /// so a later edit copies first. Calling this twice with no edit in between returns the
          /// same instance.
          /// </summary>
          public override video_input_type BuildPartial() {
            if (resultIsReadOnly) {
              return result;
            }
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }
          
          /// <summary>
          /// Only a video_input_type takes the typed merge; any other message goes to the base
          /// class.
          /// </summary>
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is video_input_type) {
              return MergeFrom((video_input_type) other);
            } else {
              base.MergeFrom(other);
              return this;
            }
          }
          
          /// <summary>
          /// Merge rules: a set optional field in other overwrites this one, an unset one leaves it
          /// alone, and format names are appended. This with name "a" and formats [x], merged with
          /// other holding name "b", formats [y] and no manufacturer, gives name "b", formats [x,
          /// y] and the old manufacturer.
          /// </summary>
          public override Builder MergeFrom(video_input_type other) {
            if (other == global::FrameWork.Data.Ext.Output.input_settings.Types.video_input_type.DefaultInstance) return this;
            PrepareBuilder();
            if (other.HasName) {
              // Goes through the property setter, so the value passes SetName's null check;
              // PrepareBuilder inside it finds the copy already made.
              Name = other.Name;
            }
            if (other.HasManufacturer) {
              Manufacturer = other.Manufacturer;
            }
            if (other.formatNames_.Count != 0) {
              // Appends every entry of other's list after the existing ones; nothing already in
              // the list is replaced.
              result.formatNames_.Add(other.formatNames_);
            }
            if (other.HasAvailable) {
              Available = other.Available;
            }
            if (other.HasFormatNo) {
              FormatNo = other.FormatNo;
            }
            if (other.HasFc3Destination) {
              Fc3Destination = other.Fc3Destination;
            }
            if (other.HasClocked) {
              Clocked = other.Clocked;
            }
            return this;
          }
          
          /// <summary>
          /// Parses with ExtensionRegistry.Empty, so no extension is recognised.
          /// </summary>
          public override Builder MergeFrom(pb::ICodedInputStream input) {
            return MergeFrom(input, pb::ExtensionRegistry.Empty);
          }
          
          /// <summary>
          /// Loops until ReadTag reports the end of input, storing each known field directly into
          /// result; PrepareBuilder runs first so those writes land in a private copy and never in
          /// a shared instance.
          /// </summary>
          public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            PrepareBuilder();
            uint tag;
            string field_name;
            while (input.ReadTag(out tag, out field_name)) {
              // A zero tag paired with a name comes from input that identifies fields by name. The
              // name is looked up in the sorted name array and replaced by the tag at the same
              // index: "format_no" sits at index 4 and becomes 960. Unknown names go to
              // ParseUnknownField and the loop moves on.
              if(tag == 0 && field_name != null) {
                int field_ordinal = global::System.Array.BinarySearch(_videoInputTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
                if(field_ordinal >= 0)
                  tag = _videoInputTypeFieldTags[field_ordinal];
                else {
                  ParseUnknownField(input, extensionRegistry, tag, field_name);
                  continue;
                }
              }
              switch (tag) {
                // A zero tag with no name is not a valid field and throws; fields read before it
                // are already stored in result.
                case 0: {
                  throw pb::InvalidProtocolBufferException.InvalidTag();
                }
                default: {
                  // An end-group tag ends this message when it is being read as a group inside
                  // another message. Any other tag not listed below goes to ParseUnknownField.
                  if (pb::WireFormat.IsEndGroupTag(tag)) {
                    return this;
                  }
                  ParseUnknownField(input, extensionRegistry, tag, field_name);
                  break;
                }
                case 802: {
                  // ReadString fills name_ through the ref and returns whether a value was read,
                  // and that result becomes the has-flag.
                  result.hasName = input.ReadString(ref result.name_);
                  break;
                }
                case 810: {
                  result.hasManufacturer = input.ReadString(ref result.manufacturer_);
                  break;
                }
                case 882: {
                  // Reads into the existing list, so entries from an earlier merge or an earlier
                  // occurrence of field 110 are kept and the new ones follow them.
                  input.ReadStringArray(tag, field_name, result.formatNames_);
                  break;
                }
                case 920: {
                  result.hasAvailable = input.ReadBool(ref result.available_);
                  break;
                }
                case 960: {
                  result.hasFormatNo = input.ReadInt32(ref result.formatNo_);
                  break;
                }
                case 1042: {
                  result.hasFc3Destination = input.ReadString(ref result.fc3Destination_);
                  break;
                }
                case 1120: {
                  result.hasClocked = input.ReadBool(ref result.clocked_);
                  break;
                }
              }
            }
            
            return this;
          }
          
          
          /// <summary>
          /// Reads result without PrepareBuilder; only writes need the private copy.
          /// </summary>
          public bool HasName {
            get { return result.hasName; }
          }
          public string Name {
            get { return result.Name; }
            set { SetName(value); }
          }
          /// <summary>
          /// Rejects null before touching result, so a failing call leaves the builder as it was.
          /// An empty string is accepted and still counts as set.
          /// </summary>
          public Builder SetName(string value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasName = true;
            result.name_ = value;
            return this;
          }
          /// <summary>
          /// Resets the flag and the value together, so the field is neither written nor compared
          /// afterwards.
          /// </summary>
          public Builder ClearName() {
            PrepareBuilder();
            result.hasName = false;
            result.name_ = "";
            return this;
          }
          
          public bool HasManufacturer {
            get { return result.hasManufacturer; }
          }
          public string Manufacturer {
            get { return result.Manufacturer; }
            set { SetManufacturer(value); }
          }
          public Builder SetManufacturer(string value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasManufacturer = true;
            result.manufacturer_ = value;
            return this;
          }
          public Builder ClearManufacturer() {
            PrepareBuilder();
            result.hasManufacturer = false;
            result.manufacturer_ = "";
            return this;
          }
          
          /// <summary>
          /// Returns the writable list of the builder's private copy, made by PrepareBuilder if
          /// needed, so changes made through it show up in the next built message. Unlike the
          /// message's property it is not wrapped read-only.
          /// </summary>
          public pbc::IPopsicleList<string> FormatNamesList {
            get { return PrepareBuilder().formatNames_; }
          }
          public int FormatNamesCount {
            get { return result.FormatNamesCount; }
          }
          public string GetFormatNames(int index) {
            return result.GetFormatNames(index);
          }
          /// <summary>
          /// index must lie in 0 to FormatNamesCount-1; the list indexer fails otherwise. A null
          /// value is rejected before the copy is made.
          /// </summary>
          public Builder SetFormatNames(int index, string value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.formatNames_[index] = value;
            return this;
          }
          public Builder AddFormatNames(string value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.formatNames_.Add(value);
            return this;
          }
          /// <summary>
          /// Appends each element of values in order after the existing entries.
          /// </summary>
          public Builder AddRangeFormatNames(scg::IEnumerable<string> values) {
            PrepareBuilder();
            result.formatNames_.Add(values);
            return this;
          }
          /// <summary>
          /// An emptied list counts as absent and writes nothing.
          /// </summary>
          public Builder ClearFormatNames() {
            PrepareBuilder();
            result.formatNames_.Clear();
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
          /// SetAvailable(false) keeps the flag true, so false is still written, while
          /// ClearAvailable drops the field from output.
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
          
          public bool HasFormatNo {
            get { return result.hasFormatNo; }
          }
          public int FormatNo {
            get { return result.FormatNo; }
            set { SetFormatNo(value); }
          }
          /// <summary>
          /// Any int is stored; a negative value such as -1 goes out as a ten-byte varint plus the
          /// two-byte tag.
          /// </summary>
          public Builder SetFormatNo(int value) {
            PrepareBuilder();
            result.hasFormatNo = true;
            result.formatNo_ = value;
            return this;
          }
          public Builder ClearFormatNo() {
            PrepareBuilder();
            result.hasFormatNo = false;
            result.formatNo_ = 0;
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
          
          public bool HasClocked {
            get { return result.hasClocked; }
          }
          public bool Clocked {
            get { return result.Clocked; }
            set { SetClocked(value); }
          }
          public Builder SetClocked(bool value) {
            PrepareBuilder();
            result.hasClocked = true;
            result.clocked_ = value;
            return this;
          }
          public Builder ClearClocked() {
            PrepareBuilder();
            result.hasClocked = false;
            result.clocked_ = false;
            return this;
          }
        }
        /// <summary>
        /// Reads ExtOutput.Descriptor only for its side effect: the access runs ExtOutput's static
        /// initialisation before this type is first used. The comparison's result is thrown away.
        /// </summary>
        static video_input_type() {
          object.ReferenceEquals(global::FrameWork.Data.Ext.Output.ExtOutput.Descriptor, null);
        }
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed partial class audio_input_type : pb::GeneratedMessageLite<audio_input_type, audio_input_type.Builder> {
        /// <summary>
        /// audio_input_type has the same fields as video_input_type plus an optional float
        /// audio_gain_db at field 140, with clocked moved to field 150; the Builder follows the
        /// same copy-on-write pattern.
        /// </summary>
        private audio_input_type() { }
        
        private static readonly audio_input_type defaultInstance = new audio_input_type().MakeReadOnly();
        /// <summary>
        /// audio_gain_db sorts first, which shifts every other name one place to the right compared
        /// with video_input_type; WriteTo's fixed indexes rely on this order.
        /// </summary>
        private static readonly string[] _audioInputTypeFieldNames = new string[] { "audio_gain_db", "available", "clocked", "fc3_destination", "format_names", "format_no", "manufacturer", "name" };
        /// <summary>
        /// audio_gain_db is a float, wire type 5 (fixed 32-bit), so 140*8+5 = 1125; clocked is now
        /// 150*8 = 1200. The other tags match video_input_type.
        /// </summary>
        private static readonly uint[] _audioInputTypeFieldTags = new uint[] { 1125, 920, 1200, 1042, 882, 960, 810, 802 };
        public static audio_input_type DefaultInstance {
          get { return defaultInstance; }
        }
        
        public override audio_input_type DefaultInstanceForType {
          get { return DefaultInstance; }
        }
        
        protected override audio_input_type ThisMessage {
          get { return this; }
        }
        
        public const int NameFieldNumber = 100;
        private bool hasName;
        private string name_ = "";
        public bool HasName {
          get { return hasName; }
        }
        public string Name {
          get { return name_; }
        }
        
        public const int ManufacturerFieldNumber = 101;
        private bool hasManufacturer;
        private string manufacturer_ = "";
        public bool HasManufacturer {
          get { return hasManufacturer; }
        }
        public string Manufacturer {
          get { return manufacturer_; }
        }
        
        public const int FormatNamesFieldNumber = 110;
        private pbc::PopsicleList<string> formatNames_ = new pbc::PopsicleList<string>();
        public scg::IList<string> FormatNamesList {
          get { return pbc::Lists.AsReadOnly(formatNames_); }
        }
        public int FormatNamesCount {
          get { return formatNames_.Count; }
        }
        public string GetFormatNames(int index) {
          return formatNames_[index];
        }
        
        public const int AvailableFieldNumber = 115;
        private bool hasAvailable;
        private bool available_;
        public bool HasAvailable {
          get { return hasAvailable; }
        }
        public bool Available {
          get { return available_; }
        }
        
        public const int FormatNoFieldNumber = 120;
        private bool hasFormatNo;
        private int formatNo_;
        public bool HasFormatNo {
          get { return hasFormatNo; }
        }
        public int FormatNo {
          get { return formatNo_; }
        }
        
        public const int Fc3DestinationFieldNumber = 130;
        private bool hasFc3Destination;
        private string fc3Destination_ = "";
        public bool HasFc3Destination {
          get { return hasFc3Destination; }
        }
        public string Fc3Destination {
          get { return fc3Destination_; }
        }
        
        public const int AudioGainDbFieldNumber = 140;
        private bool hasAudioGainDb;
        /// <summary>
        /// Defaults to 0F; HasAudioGainDb tells an explicit 0 gain apart from an absent value.
        /// </summary>
        private float audioGainDb_;
        public bool HasAudioGainDb {
          get { return hasAudioGainDb; }
        }
        public float AudioGainDb {
          get { return audioGainDb_; }
        }
        
        public const int ClockedFieldNumber = 150;
        private bool hasClocked;
        private bool clocked_;
        public bool HasClocked {
          get { return hasClocked; }
        }
        public bool Clocked {
          get { return clocked_; }
        }


        public override bool IsInitialized {
          get {
            return true;
          }
        }
        
        /// <summary>
        /// Same order and rules as video_input_type.WriteTo, with the indexes shifted by the extra
        /// name: name is field_names[7] and audio_gain_db is field_names[0].
        /// </summary>
        public override void WriteTo(pb::ICodedOutputStream output) {
          int size = SerializedSize;
          string[] field_names = _audioInputTypeFieldNames;
          if (hasName) {
            output.WriteString(100, field_names[7], Name);
          }
          if (hasManufacturer) {
            output.WriteString(101, field_names[6], Manufacturer);
          }
          if (formatNames_.Count > 0) {
            output.WriteStringArray(110, field_names[4], formatNames_);
          }
          if (hasAvailable) {
            output.WriteBool(115, field_names[1], Available);
          }
          if (hasFormatNo) {
            output.WriteInt32(120, field_names[5], FormatNo);
          }
          if (hasFc3Destination) {
            output.WriteString(130, field_names[3], Fc3Destination);
          }
          if (hasAudioGainDb) {
            output.WriteFloat(140, field_names[0], AudioGainDb);
          }
          if (hasClocked) {
            output.WriteBool(150, field_names[2], Clocked);
          }
        }
        
        private int memoizedSerializedSize = -1;
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;
            
            size = 0;
            if (hasName) {
              size += pb::CodedOutputStream.ComputeStringSize(100, Name);
            }
            if (hasManufacturer) {
              size += pb::CodedOutputStream.ComputeStringSize(101, Manufacturer);
            }
            {
              int dataSize = 0;
              foreach (string element in FormatNamesList) {
                dataSize += pb::CodedOutputStream.ComputeStringSizeNoTag(element);
              }
              size += dataSize;
              // Tag 882 for field 110 again takes two varint bytes per entry, added on top of each
              // entry's length prefix and bytes.
              size += 2 * formatNames_.Count;
            }
            if (hasAvailable) {
              size += pb::CodedOutputStream.ComputeBoolSize(115, Available);
            }
            if (hasFormatNo) {
              size += pb::CodedOutputStream.ComputeInt32Size(120, FormatNo);
            }
            if (hasFc3Destination) {
              size += pb::CodedOutputStream.ComputeStringSize(130, Fc3Destination);
            }
            if (hasAudioGainDb) {
              // A float always takes four data bytes; with the two-byte tag for 1125 this adds 6
              // whatever the value.
              size += pb::CodedOutputStream.ComputeFloatSize(140, AudioGainDb);
            }
            if (hasClocked) {
              size += pb::CodedOutputStream.ComputeBoolSize(150, Clocked);
            }
            memoizedSerializedSize = size;
            return size;
          }
        }
        
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
          if (hasName) hash ^= Name.GetHashCode();
          if (hasManufacturer) hash ^= Manufacturer.GetHashCode();
          foreach(string i in formatNames_)
            hash ^= i.GetHashCode();
          if (hasAvailable) hash ^= Available.GetHashCode();
          if (hasFormatNo) hash ^= FormatNo.GetHashCode();
          if (hasFc3Destination) hash ^= Fc3Destination.GetHashCode();
          // Adds the float's hash only when the flag is set, so an unset gain leaves the hash
          // unchanged.
          if (hasAudioGainDb) hash ^= AudioGainDb.GetHashCode();
          if (hasClocked) hash ^= Clocked.GetHashCode();
          return hash;
        }
        
        public override bool Equals(object obj) {
          var other = obj as audio_input_type;
          if (other == null) return false;
          if (hasName != other.hasName || (hasName && !Name.Equals(other.Name))) return false;
          if (hasManufacturer != other.hasManufacturer || (hasManufacturer && !Manufacturer.Equals(other.Manufacturer))) return false;
          if(formatNames_.Count != other.formatNames_.Count) return false;
          for (int ix=0; ix < formatNames_.Count; ix++)
            if (!formatNames_[ix].Equals(other.formatNames_[ix])) return false;
          if (hasAvailable != other.hasAvailable || (hasAvailable && !Available.Equals(other.Available))) return false;
          if (hasFormatNo != other.hasFormatNo || (hasFormatNo && !FormatNo.Equals(other.FormatNo))) return false;
          if (hasFc3Destination != other.hasFc3Destination || (hasFc3Destination && !Fc3Destination.Equals(other.Fc3Destination))) return false;
          // float.Equals counts NaN as equal to NaN, unlike ==, so two messages both holding NaN
          // gain compare equal.
          if (hasAudioGainDb != other.hasAudioGainDb || (hasAudioGainDb && !AudioGainDb.Equals(other.AudioGainDb))) return false;
          if (hasClocked != other.hasClocked || (hasClocked && !Clocked.Equals(other.Clocked))) return false;
          return true;
        }
  
        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("name", hasName, Name, writer);
          PrintField("manufacturer", hasManufacturer, Manufacturer, writer);
          PrintField("format_names", formatNames_, writer);
          PrintField("available", hasAvailable, Available, writer);
          PrintField("format_no", hasFormatNo, FormatNo, writer);
          PrintField("fc3_destination", hasFc3Destination, Fc3Destination, writer);
          PrintField("audio_gain_db", hasAudioGainDb, AudioGainDb, writer);
          PrintField("clocked", hasClocked, Clocked, writer);
        }
        
        public static audio_input_type ParseFrom(pb::ByteString data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static audio_input_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static audio_input_type ParseFrom(byte[] data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static audio_input_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static audio_input_type ParseFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static audio_input_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        public static audio_input_type ParseDelimitedFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
        }
        public static audio_input_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
        }
        public static audio_input_type ParseFrom(pb::ICodedInputStream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static audio_input_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        /// <summary>
        /// Freezes the format name list so a built message cannot be changed through it.
        /// </summary>
        private audio_input_type MakeReadOnly() {
          formatNames_.MakeReadOnly();
          return this;
        }

        public static Builder CreateBuilder() { return new Builder(); }
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(audio_input_type prototype) {
          return new Builder(prototype);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed partial class Builder : pb::GeneratedBuilderLite<audio_input_type, Builder> {
          private bool resultIsReadOnly;
          private audio_input_type result;
          
          protected override Builder ThisBuilder {
            get { return this; }
          }
          
          public Builder() {
            result = DefaultInstance;
            resultIsReadOnly = true;
          }
          internal Builder(audio_input_type cloneFrom) {
            result = cloneFrom;
            resultIsReadOnly = true;
          }
          
          /// <summary>
          /// Same copy-on-write step as in video_input_type: the flag is cleared before merging the
          /// original so the nested PrepareBuilder call does nothing.
          /// </summary>
          private audio_input_type PrepareBuilder() {
            if (resultIsReadOnly) {
              audio_input_type original = result;
              result = new audio_input_type();
              resultIsReadOnly = false;
              MergeFrom(original);
            }
            return result;
          }
          
          public override bool IsInitialized {
            get { return result.IsInitialized; }
          }
          
          protected override audio_input_type MessageBeingBuilt {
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
          public override audio_input_type DefaultInstanceForType {
            get { return global::FrameWork.Data.Ext.Output.input_settings.Types.audio_input_type.DefaultInstance; }
          }
          
          /// <summary>
          /// After this returns, result is read-only and the next edit on this builder copies it.
          /// </summary>
          public override audio_input_type BuildPartial() {
            if (resultIsReadOnly) {
              return result;
            }
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }
          
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is audio_input_type) {
              return MergeFrom((audio_input_type) other);
            } else {
              base.MergeFrom(other);
              return this;
            }
          }
          
          /// <summary>
          /// Merges like video_input_type, with audio gain following the same rule: it overwrites
          /// only when set in other.
          /// </summary>
          public override Builder MergeFrom(audio_input_type other) {
            if (other == global::FrameWork.Data.Ext.Output.input_settings.Types.audio_input_type.DefaultInstance) return this;
            PrepareBuilder();
            if (other.HasName) {
              Name = other.Name;
            }
            if (other.HasManufacturer) {
              Manufacturer = other.Manufacturer;
            }
            if (other.formatNames_.Count != 0) {
              result.formatNames_.Add(other.formatNames_);
            }
            if (other.HasAvailable) {
              Available = other.Available;
            }
            if (other.HasFormatNo) {
              FormatNo = other.FormatNo;
            }
            if (other.HasFc3Destination) {
              Fc3Destination = other.Fc3Destination;
            }
            if (other.HasAudioGainDb) {
              AudioGainDb = other.AudioGainDb;
            }
            if (other.HasClocked) {
              Clocked = other.Clocked;
            }
            return this;
          }
          
          public override Builder MergeFrom(pb::ICodedInputStream input) {
            return MergeFrom(input, pb::ExtensionRegistry.Empty);
          }
          
          public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            PrepareBuilder();
            uint tag;
            string field_name;
            while (input.ReadTag(out tag, out field_name)) {
              if(tag == 0 && field_name != null) {
                // Name lookup works as in video_input_type, but here "audio_gain_db" is index 0
                // and becomes tag 1125.
                int field_ordinal = global::System.Array.BinarySearch(_audioInputTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
                if(field_ordinal >= 0)
                  tag = _audioInputTypeFieldTags[field_ordinal];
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
                  result.hasName = input.ReadString(ref result.name_);
                  break;
                }
                case 810: {
                  result.hasManufacturer = input.ReadString(ref result.manufacturer_);
                  break;
                }
                case 882: {
                  input.ReadStringArray(tag, field_name, result.formatNames_);
                  break;
                }
                case 920: {
                  result.hasAvailable = input.ReadBool(ref result.available_);
                  break;
                }
                case 960: {
                  result.hasFormatNo = input.ReadInt32(ref result.formatNo_);
                  break;
                }
                case 1042: {
                  result.hasFc3Destination = input.ReadString(ref result.fc3Destination_);
                  break;
                }
                case 1125: {
                  // ReadFloat takes the four fixed bytes and its return value becomes the
                  // has-flag.
                  result.hasAudioGainDb = input.ReadFloat(ref result.audioGainDb_);
                  break;
                }
                case 1200: {
                  result.hasClocked = input.ReadBool(ref result.clocked_);
                  break;
                }
              }
            }
            
            return this;
          }
          
          
          public bool HasName {
            get { return result.hasName; }
          }
          public string Name {
            get { return result.Name; }
            set { SetName(value); }
          }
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
          
          public bool HasManufacturer {
            get { return result.hasManufacturer; }
          }
          public string Manufacturer {
            get { return result.Manufacturer; }
            set { SetManufacturer(value); }
          }
          public Builder SetManufacturer(string value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasManufacturer = true;
            result.manufacturer_ = value;
            return this;
          }
          public Builder ClearManufacturer() {
            PrepareBuilder();
            result.hasManufacturer = false;
            result.manufacturer_ = "";
            return this;
          }
          
          /// <summary>
          /// As in video_input_type, this hands out the private copy's writable list so edits reach
          /// the next built message.
          /// </summary>
          public pbc::IPopsicleList<string> FormatNamesList {
            get { return PrepareBuilder().formatNames_; }
          }
          public int FormatNamesCount {
            get { return result.FormatNamesCount; }
          }
          public string GetFormatNames(int index) {
            return result.GetFormatNames(index);
          }
          public Builder SetFormatNames(int index, string value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.formatNames_[index] = value;
            return this;
          }
          public Builder AddFormatNames(string value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.formatNames_.Add(value);
            return this;
          }
          public Builder AddRangeFormatNames(scg::IEnumerable<string> values) {
            PrepareBuilder();
            result.formatNames_.Add(values);
            return this;
          }
          public Builder ClearFormatNames() {
            PrepareBuilder();
            result.formatNames_.Clear();
            return this;
          }
          
          public bool HasAvailable {
            get { return result.hasAvailable; }
          }
          public bool Available {
            get { return result.Available; }
            set { SetAvailable(value); }
          }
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
          
          public bool HasFormatNo {
            get { return result.hasFormatNo; }
          }
          public int FormatNo {
            get { return result.FormatNo; }
            set { SetFormatNo(value); }
          }
          public Builder SetFormatNo(int value) {
            PrepareBuilder();
            result.hasFormatNo = true;
            result.formatNo_ = value;
            return this;
          }
          public Builder ClearFormatNo() {
            PrepareBuilder();
            result.hasFormatNo = false;
            result.formatNo_ = 0;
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
          
          public bool HasAudioGainDb {
            get { return result.hasAudioGainDb; }
          }
          public float AudioGainDb {
            get { return result.AudioGainDb; }
            set { SetAudioGainDb(value); }
          }
          /// <summary>
          /// No range check: any float, including NaN or infinity, is stored and written.
          /// </summary>
          public Builder SetAudioGainDb(float value) {
            PrepareBuilder();
            result.hasAudioGainDb = true;
            result.audioGainDb_ = value;
            return this;
          }
          public Builder ClearAudioGainDb() {
            PrepareBuilder();
            result.hasAudioGainDb = false;
            result.audioGainDb_ = 0F;
            return this;
          }
          
          public bool HasClocked {
            get { return result.hasClocked; }
          }
          public bool Clocked {
            get { return result.Clocked; }
            set { SetClocked(value); }
          }
          public Builder SetClocked(bool value) {
            PrepareBuilder();
            result.hasClocked = true;
            result.clocked_ = value;
            return this;
          }
          public Builder ClearClocked() {
            PrepareBuilder();
            result.hasClocked = false;
            result.clocked_ = false;
            return this;
          }
        }
        /// <summary>
        /// Reads ExtOutput.Descriptor only so ExtOutput's static initialisation runs before this
        /// type is used.
        /// </summary>
        static audio_input_type() {
          object.ReferenceEquals(global::FrameWork.Data.Ext.Output.ExtOutput.Descriptor, null);
        }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed partial class genlock_input_type : pb::GeneratedMessageLite<genlock_input_type, genlock_input_type.Builder> {
        /// <summary>
        /// genlock_input_type holds two optional scalars: a bool at field 100 and an unsigned
        /// 64-bit offset at field 110; it has no lists.
        /// </summary>
        private genlock_input_type() { }
        
        private static readonly genlock_input_type defaultInstance = new genlock_input_type().MakeReadOnly();
        /// <summary>
        /// Sorted ordinally for the binary search in MergeFrom; genlock_enabled sorts before
        /// genlock_offset.
        /// </summary>
        private static readonly string[] _genlockInputTypeFieldNames = new string[] { "genlock_enabled", "genlock_offset" };
        /// <summary>
        /// Both fields are varints: 100*8 = 800 and 110*8 = 880.
        /// </summary>
        private static readonly uint[] _genlockInputTypeFieldTags = new uint[] { 800, 880 };
        public static genlock_input_type DefaultInstance {
          get { return defaultInstance; }
        }
        
        public override genlock_input_type DefaultInstanceForType {
          get { return DefaultInstance; }
        }
        
        protected override genlock_input_type ThisMessage {
          get { return this; }
        }
        
        public const int GenlockEnabledFieldNumber = 100;
        private bool hasGenlockEnabled;
        private bool genlockEnabled_;
        public bool HasGenlockEnabled {
          get { return hasGenlockEnabled; }
        }
        public bool GenlockEnabled {
          get { return genlockEnabled_; }
        }
        
        public const int GenlockOffsetFieldNumber = 110;
        private bool hasGenlockOffset;
        /// <summary>
        /// Defaults to 0UL; HasGenlockOffset, not a zero test, tells whether an offset was given.
        /// </summary>
        private ulong genlockOffset_;
        public bool HasGenlockOffset {
          get { return hasGenlockOffset; }
        }
        /// <summary>
        /// ulong is not a CLS-compliant type, so the property is marked non-compliant.
        /// </summary>
        [global::System.CLSCompliant(false)]
        public ulong GenlockOffset {
          get { return genlockOffset_; }
        }


        public override bool IsInitialized {
          get {
            return true;
          }
        }
        
        /// <summary>
        /// Writes the flag first and the offset second, each only when its has-flag is set;
        /// field_names[0] and [1] follow the sorted name order.
        /// </summary>
        public override void WriteTo(pb::ICodedOutputStream output) {
          int size = SerializedSize;
          string[] field_names = _genlockInputTypeFieldNames;
          if (hasGenlockEnabled) {
            output.WriteBool(100, field_names[0], GenlockEnabled);
          }
          if (hasGenlockOffset) {
            output.WriteUInt64(110, field_names[1], GenlockOffset);
          }
        }
        
        private int memoizedSerializedSize = -1;
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;
            
            size = 0;
            if (hasGenlockEnabled) {
              size += pb::CodedOutputStream.ComputeBoolSize(100, GenlockEnabled);
            }
            if (hasGenlockOffset) {
              // The offset is a varint: 300 needs two data bytes and tag 880 two more, so it adds
              // 4; with the bool, which adds 1 plus 2 tag bytes, the message is 7 bytes.
              size += pb::CodedOutputStream.ComputeUInt64Size(110, GenlockOffset);
            }
            memoizedSerializedSize = size;
            return size;
          }
        }
        
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
          if (hasGenlockEnabled) hash ^= GenlockEnabled.GetHashCode();
          // Each part enters the hash only when its flag is set, so an unset offset leaves the
          // hash unchanged.
          if (hasGenlockOffset) hash ^= GenlockOffset.GetHashCode();
          return hash;
        }
        
        public override bool Equals(object obj) {
          var other = obj as genlock_input_type;
          if (other == null) return false;
          if (hasGenlockEnabled != other.hasGenlockEnabled || (hasGenlockEnabled && !GenlockEnabled.Equals(other.GenlockEnabled))) return false;
          // An offset of 0 that is set does not equal an unset offset, because the has-flags
          // differ.
          if (hasGenlockOffset != other.hasGenlockOffset || (hasGenlockOffset && !GenlockOffset.Equals(other.GenlockOffset))) return false;
          return true;
        }
  
        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("genlock_enabled", hasGenlockEnabled, GenlockEnabled, writer);
          PrintField("genlock_offset", hasGenlockOffset, GenlockOffset, writer);
        }
        
        public static genlock_input_type ParseFrom(pb::ByteString data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static genlock_input_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static genlock_input_type ParseFrom(byte[] data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static genlock_input_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static genlock_input_type ParseFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static genlock_input_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        public static genlock_input_type ParseDelimitedFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
        }
        public static genlock_input_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
        }
        public static genlock_input_type ParseFrom(pb::ICodedInputStream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static genlock_input_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        /// <summary>
        /// There are no lists to freeze, so this only returns the instance.
        /// </summary>
        private genlock_input_type MakeReadOnly() {
          return this;
        }

        public static Builder CreateBuilder() { return new Builder(); }
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(genlock_input_type prototype) {
          return new Builder(prototype);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed partial class Builder : pb::GeneratedBuilderLite<genlock_input_type, Builder> {
          private bool resultIsReadOnly;
          private genlock_input_type result;
          
          protected override Builder ThisBuilder {
            get { return this; }
          }
          
          public Builder() {
            result = DefaultInstance;
            resultIsReadOnly = true;
          }
          internal Builder(genlock_input_type cloneFrom) {
            result = cloneFrom;
            resultIsReadOnly = true;
          }
          
          /// <summary>
          /// Same copy-on-write step: the flag is cleared before merging so the nested
          /// PrepareBuilder call finds the copy already made.
          /// </summary>
          private genlock_input_type PrepareBuilder() {
            if (resultIsReadOnly) {
              genlock_input_type original = result;
              result = new genlock_input_type();
              resultIsReadOnly = false;
              MergeFrom(original);
            }
            return result;
          }
          
          public override bool IsInitialized {
            get { return result.IsInitialized; }
          }
          
          protected override genlock_input_type MessageBeingBuilt {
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
          public override genlock_input_type DefaultInstanceForType {
            get { return global::FrameWork.Data.Ext.Output.input_settings.Types.genlock_input_type.DefaultInstance; }
          }
          
          /// <summary>
          /// Freezes result; the next edit on this builder starts from a fresh copy.
          /// </summary>
          public override genlock_input_type BuildPartial() {
            if (resultIsReadOnly) {
              return result;
            }
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }
          
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is genlock_input_type) {
              return MergeFrom((genlock_input_type) other);
            } else {
              base.MergeFrom(other);
              return this;
            }
          }
          
          /// <summary>
          /// Each field in other overwrites this one only when set; merging the default instance
          /// returns without copying.
          /// </summary>
          public override Builder MergeFrom(genlock_input_type other) {
            if (other == global::FrameWork.Data.Ext.Output.input_settings.Types.genlock_input_type.DefaultInstance) return this;
            PrepareBuilder();
            if (other.HasGenlockEnabled) {
              GenlockEnabled = other.GenlockEnabled;
            }
            if (other.HasGenlockOffset) {
              GenlockOffset = other.GenlockOffset;
            }
            return this;
          }
          
          public override Builder MergeFrom(pb::ICodedInputStream input) {
            return MergeFrom(input, pb::ExtensionRegistry.Empty);
          }
          
          public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            PrepareBuilder();
            uint tag;
            string field_name;
            while (input.ReadTag(out tag, out field_name)) {
              // Named input is mapped onto the numeric tags 800 and 880 through the parallel
              // arrays; unknown names are skipped.
              if(tag == 0 && field_name != null) {
                int field_ordinal = global::System.Array.BinarySearch(_genlockInputTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
                if(field_ordinal >= 0)
                  tag = _genlockInputTypeFieldTags[field_ordinal];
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
                case 800: {
                  result.hasGenlockEnabled = input.ReadBool(ref result.genlockEnabled_);
                  break;
                }
                case 880: {
                  // ReadUInt64 reads a varint of up to ten bytes; its return value becomes the
                  // has-flag.
                  result.hasGenlockOffset = input.ReadUInt64(ref result.genlockOffset_);
                  break;
                }
              }
            }
            
            return this;
          }
          
          
          public bool HasGenlockEnabled {
            get { return result.hasGenlockEnabled; }
          }
          public bool GenlockEnabled {
            get { return result.GenlockEnabled; }
            set { SetGenlockEnabled(value); }
          }
          public Builder SetGenlockEnabled(bool value) {
            PrepareBuilder();
            result.hasGenlockEnabled = true;
            result.genlockEnabled_ = value;
            return this;
          }
          public Builder ClearGenlockEnabled() {
            PrepareBuilder();
            result.hasGenlockEnabled = false;
            result.genlockEnabled_ = false;
            return this;
          }
          
          public bool HasGenlockOffset {
            get { return result.hasGenlockOffset; }
          }
          [global::System.CLSCompliant(false)]
          public ulong GenlockOffset {
            get { return result.GenlockOffset; }
            set { SetGenlockOffset(value); }
          }
          /// <summary>
          /// Accepts the full range 0 to ulong.MaxValue; the largest values need ten varint bytes.
          /// </summary>
          [global::System.CLSCompliant(false)]
          public Builder SetGenlockOffset(ulong value) {
            PrepareBuilder();
            result.hasGenlockOffset = true;
            result.genlockOffset_ = value;
            return this;
          }
          public Builder ClearGenlockOffset() {
            PrepareBuilder();
            result.hasGenlockOffset = false;
            result.genlockOffset_ = 0UL;
            return this;
          }
        }
        static genlock_input_type() {
          object.ReferenceEquals(global::FrameWork.Data.Ext.Output.ExtOutput.Descriptor, null);
        }
      }
      
    }
    #endregion
    
    
    public const int VideoOutputsFieldNumber = 100;
    /// <summary>
    /// Repeated sub-messages for field 100; an empty list means none and writes nothing.
    /// MakeReadOnly freezes the list when the message is built.
    /// </summary>
    private pbc::PopsicleList<global::FrameWork.Data.Ext.Output.input_settings.Types.video_input_type> videoOutputs_ = new pbc::PopsicleList<global::FrameWork.Data.Ext.Output.input_settings.Types.video_input_type>();
    /// <summary>
    /// Returns the list itself rather than a read-only wrapper; in a built message it has already
    /// been frozen by MakeReadOnly.
    /// </summary>
    public scg::IList<global::FrameWork.Data.Ext.Output.input_settings.Types.video_input_type> VideoOutputsList {
      get { return videoOutputs_; }
    }
    public int VideoOutputsCount {
      get { return videoOutputs_.Count; }
    }
    public global::FrameWork.Data.Ext.Output.input_settings.Types.video_input_type GetVideoOutputs(int index) {
      return videoOutputs_[index];
    }
    
    public const int AudioOutputsFieldNumber = 110;
    private pbc::PopsicleList<global::FrameWork.Data.Ext.Output.input_settings.Types.audio_input_type> audioOutputs_ = new pbc::PopsicleList<global::FrameWork.Data.Ext.Output.input_settings.Types.audio_input_type>();
    public scg::IList<global::FrameWork.Data.Ext.Output.input_settings.Types.audio_input_type> AudioOutputsList {
      get { return audioOutputs_; }
    }
    public int AudioOutputsCount {
      get { return audioOutputs_.Count; }
    }
    public global::FrameWork.Data.Ext.Output.input_settings.Types.audio_input_type GetAudioOutputs(int index) {
      return audioOutputs_[index];
    }
    
    public const int GenlockTypeFieldNumber = 120;
    private bool hasGenlockType;
    /// <summary>
    /// Null when genlock was never set or after ClearGenlockType; the GenlockType getter
    /// substitutes the default instance, so callers never see null.
    /// </summary>
    private global::FrameWork.Data.Ext.Output.input_settings.Types.genlock_input_type genlockType_;
    public bool HasGenlockType {
      get { return hasGenlockType; }
    }
    public global::FrameWork.Data.Ext.Output.input_settings.Types.genlock_input_type GenlockType {
      get { return genlockType_ ?? global::FrameWork.Data.Ext.Output.input_settings.Types.genlock_input_type.DefaultInstance; }
    }


    public override bool IsInitialized {
      get {
        return true;
      }
    }
    
    /// <summary>
    /// field_names here are "audio_outputs", "genlock_type", "video_outputs" in sorted order, hence
    /// index 2 for video and 0 for audio. Each list entry is written as its own length-delimited
    /// occurrence of field 100 or 110.
    /// </summary>
    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _inputSettingsFieldNames;
      if (videoOutputs_.Count > 0) {
        output.WriteMessageArray(100, field_names[2], videoOutputs_);
      }
      if (audioOutputs_.Count > 0) {
        output.WriteMessageArray(110, field_names[0], audioOutputs_);
      }
      // Only a set genlock is written; the has-flag, not a null test, decides.
      if (hasGenlockType) {
        output.WriteMessage(120, field_names[1], GenlockType);
      }
    }
    
    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        // Each entry adds tag, length prefix and its own size: a 10-byte video entry adds 2 for
        // tag 802, 1 for the length and 10, so 13. An empty list adds nothing.
        foreach (global::FrameWork.Data.Ext.Output.input_settings.Types.video_input_type element in VideoOutputsList) {
          size += pb::CodedOutputStream.ComputeMessageSize(100, element);
        }
        foreach (global::FrameWork.Data.Ext.Output.input_settings.Types.audio_input_type element in AudioOutputsList) {
          size += pb::CodedOutputStream.ComputeMessageSize(110, element);
        }
        if (hasGenlockType) {
          // Uses the getter, so if the flag is set the size of the stored sub-message is counted.
          size += pb::CodedOutputStream.ComputeMessageSize(120, GenlockType);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }
    
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      // Entry hashes are XORed, so swapping two entries leaves the hash unchanged, while Equals
      // below treats the swapped lists as different.
      foreach(global::FrameWork.Data.Ext.Output.input_settings.Types.video_input_type i in videoOutputs_)
        hash ^= i.GetHashCode();
      foreach(global::FrameWork.Data.Ext.Output.input_settings.Types.audio_input_type i in audioOutputs_)
        hash ^= i.GetHashCode();
      // The has-flag is only set together with a non-null value through SetGenlockType,
      // MergeGenlockType or parsing, so genlockType_ is non-null here.
      if (hasGenlockType) hash ^= genlockType_.GetHashCode();
      return hash;
    }
    
    public override bool Equals(object obj) {
      var other = obj as input_settings;
      if (other == null) return false;
      if(videoOutputs_.Count != other.videoOutputs_.Count) return false;
      // Sub-messages are compared one by one, in order, using their own Equals.
      for (int ix=0; ix < videoOutputs_.Count; ix++)
        if (!videoOutputs_[ix].Equals(other.videoOutputs_[ix])) return false;
      if(audioOutputs_.Count != other.audioOutputs_.Count) return false;
      for (int ix=0; ix < audioOutputs_.Count; ix++)
        if (!audioOutputs_[ix].Equals(other.audioOutputs_[ix])) return false;
      // A set genlock must equal the other's by value through genlock_input_type.Equals; an unset
      // genlock matches only another unset one.
      if (hasGenlockType != other.hasGenlockType || (hasGenlockType && !genlockType_.Equals(other.genlockType_))) return false;
      return true;
    }
  
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("video_outputs", videoOutputs_, writer);
      PrintField("audio_outputs", audioOutputs_, writer);
      // Passes the raw field with its has-flag, so an unset genlock is skipped by its flag rather
      // than by a null test.
      PrintField("genlock_type", hasGenlockType, genlockType_, writer);
    }
    
    public static input_settings ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static input_settings ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static input_settings ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static input_settings ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static input_settings ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static input_settings ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static input_settings ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static input_settings ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    public static input_settings ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static input_settings ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// Only the two lists are frozen here; genlock_input_type has no lists, and its own
    /// MakeReadOnly does nothing.
    /// </summary>
    private input_settings MakeReadOnly() {
      videoOutputs_.MakeReadOnly();
      audioOutputs_.MakeReadOnly();
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(input_settings prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilderLite<input_settings, Builder> {
      private bool resultIsReadOnly;
      private input_settings result;
      
      protected override Builder ThisBuilder {
        get { return this; }
      }
      
      public Builder() {
        // Starts on the shared default; PrepareBuilder copies it on the first edit.
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(input_settings cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }
      
      /// <summary>
      /// Copy-on-write: merging the original appends its two lists into the fresh instance and
      /// merges its genlock, so the copy has its own lists while still referring to the same
      /// sub-messages. The flag is cleared before merging so the nested PrepareBuilder call does
      /// nothing.
      /// </summary>
      private input_settings PrepareBuilder() {
        if (resultIsReadOnly) {
          input_settings original = result;
          result = new input_settings();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }
      
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      
      protected override input_settings MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }
      
      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }
      
      /// <summary>
      /// A read-only result is shared safely since either builder copies before writing; a result
      /// still being edited is merged into a new builder so the clones never share mutable lists.
      /// </summary>
      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }
      public override input_settings DefaultInstanceForType {
        get { return global::FrameWork.Data.Ext.Output.input_settings.DefaultInstance; }
      }
      
      /// <summary>
      /// Freezes both lists of result and returns it; later edits on this builder start from a
      /// fresh copy, so the returned message stays as it was.
      /// </summary>
      public override input_settings BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is input_settings) {
          return MergeFrom((input_settings) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      /// <summary>
      /// Lists from other are appended after the existing entries, and genlock is merged field by
      /// field through MergeGenlockType rather than replaced, so a genlock value already present
      /// keeps the fields that other leaves unset.
      /// </summary>
      public override Builder MergeFrom(input_settings other) {
        if (other == global::FrameWork.Data.Ext.Output.input_settings.DefaultInstance) return this;
        PrepareBuilder();
        if (other.videoOutputs_.Count != 0) {
          result.videoOutputs_.Add(other.videoOutputs_);
        }
        if (other.audioOutputs_.Count != 0) {
          result.audioOutputs_.Add(other.audioOutputs_);
        }
        if (other.HasGenlockType) {
          MergeGenlockType(other.GenlockType);
        }
        return this;
      }
      
      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      /// <summary>
      /// Reads tags until end of input; PrepareBuilder runs first so parsed entries land in a
      /// private copy and never in the shared default.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          // Named input is mapped to a tag through the sorted name array: "genlock_type" is index
          // 1 and becomes 962. Names that are not found are skipped through ParseUnknownField.
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_inputSettingsFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _inputSettingsFieldTags[field_ordinal];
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
              // Parses one video entry using the default instance as the starting point and
              // appends it; each occurrence of field 100 adds one more entry.
              input.ReadMessageArray(tag, field_name, result.videoOutputs_, global::FrameWork.Data.Ext.Output.input_settings.Types.video_input_type.DefaultInstance, extensionRegistry);
              break;
            }
            case 882: {
              input.ReadMessageArray(tag, field_name, result.audioOutputs_, global::FrameWork.Data.Ext.Output.input_settings.Types.audio_input_type.DefaultInstance, extensionRegistry);
              break;
            }
            case 962: {
              // A second occurrence of genlock merges into the first: the builder is seeded with
              // the existing value, so a field absent from the later bytes keeps its earlier
              // value. An earlier {enabled true} and a later {offset 5} give {enabled true, offset
              // 5}. The result goes through the null-checking setter, which also sets the
              // has-flag.
              global::FrameWork.Data.Ext.Output.input_settings.Types.genlock_input_type.Builder subBuilder = global::FrameWork.Data.Ext.Output.input_settings.Types.genlock_input_type.CreateBuilder();
              if (result.hasGenlockType) {
                subBuilder.MergeFrom(GenlockType);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              GenlockType = subBuilder.BuildPartial();
              break;
            }
          }
        }
        
        return this;
      }
      
      
      /// <summary>
      /// Returns the writable list of the private copy, so additions through it reach the next
      /// built message.
      /// </summary>
      public pbc::IPopsicleList<global::FrameWork.Data.Ext.Output.input_settings.Types.video_input_type> VideoOutputsList {
        get { return PrepareBuilder().videoOutputs_; }
      }
      /// <summary>
      /// Reads result without copying; a count does not need a private copy.
      /// </summary>
      public int VideoOutputsCount {
        get { return result.VideoOutputsCount; }
      }
      public global::FrameWork.Data.Ext.Output.input_settings.Types.video_input_type GetVideoOutputs(int index) {
        return result.GetVideoOutputs(index);
      }
      /// <summary>
      /// index must lie in 0 to VideoOutputsCount-1, or the list indexer fails. A null value is
      /// rejected before the copy is made, leaving the builder unchanged.
      /// </summary>
      public Builder SetVideoOutputs(int index, global::FrameWork.Data.Ext.Output.input_settings.Types.video_input_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.videoOutputs_[index] = value;
        return this;
      }
      /// <summary>
      /// Stores whatever builderForValue.Build returns at the time of the call; a null builder is
      /// rejected first.
      /// </summary>
      public Builder SetVideoOutputs(int index, global::FrameWork.Data.Ext.Output.input_settings.Types.video_input_type.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.videoOutputs_[index] = builderForValue.Build();
        return this;
      }
      public Builder AddVideoOutputs(global::FrameWork.Data.Ext.Output.input_settings.Types.video_input_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.videoOutputs_.Add(value);
        return this;
      }
      public Builder AddVideoOutputs(global::FrameWork.Data.Ext.Output.input_settings.Types.video_input_type.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.videoOutputs_.Add(builderForValue.Build());
        return this;
      }
      /// <summary>
      /// Appends each element of values in order after the existing entries.
      /// </summary>
      public Builder AddRangeVideoOutputs(scg::IEnumerable<global::FrameWork.Data.Ext.Output.input_settings.Types.video_input_type> values) {
        PrepareBuilder();
        result.videoOutputs_.Add(values);
        return this;
      }
      /// <summary>
      /// An emptied list writes nothing and compares equal to one that was never filled.
      /// </summary>
      public Builder ClearVideoOutputs() {
        PrepareBuilder();
        result.videoOutputs_.Clear();
        return this;
      }
      
      /// <summary>
      /// Like VideoOutputsList, this returns the writable list of the private copy.
      /// </summary>
      public pbc::IPopsicleList<global::FrameWork.Data.Ext.Output.input_settings.Types.audio_input_type> AudioOutputsList {
        get { return PrepareBuilder().audioOutputs_; }
      }
      public int AudioOutputsCount {
        get { return result.AudioOutputsCount; }
      }
      public global::FrameWork.Data.Ext.Output.input_settings.Types.audio_input_type GetAudioOutputs(int index) {
        return result.GetAudioOutputs(index);
      }
      /// <summary>
      /// Replaces the entry at index, which must lie in 0 to AudioOutputsCount-1; a null value is
      /// rejected first.
      /// </summary>
      public Builder SetAudioOutputs(int index, global::FrameWork.Data.Ext.Output.input_settings.Types.audio_input_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.audioOutputs_[index] = value;
        return this;
      }
      public Builder SetAudioOutputs(int index, global::FrameWork.Data.Ext.Output.input_settings.Types.audio_input_type.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.audioOutputs_[index] = builderForValue.Build();
        return this;
      }
      public Builder AddAudioOutputs(global::FrameWork.Data.Ext.Output.input_settings.Types.audio_input_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.audioOutputs_.Add(value);
        return this;
      }
      /// <summary>
      /// Appends the message built from builderForValue at the time of the call; a null builder is
      /// rejected first.
      /// </summary>
      public Builder AddAudioOutputs(global::FrameWork.Data.Ext.Output.input_settings.Types.audio_input_type.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.audioOutputs_.Add(builderForValue.Build());
        return this;
      }
      public Builder AddRangeAudioOutputs(scg::IEnumerable<global::FrameWork.Data.Ext.Output.input_settings.Types.audio_input_type> values) {
        PrepareBuilder();
        result.audioOutputs_.Add(values);
        return this;
      }
      public Builder ClearAudioOutputs() {
        PrepareBuilder();
        result.audioOutputs_.Clear();
        return this;
      }
      
      public bool HasGenlockType {
        get { return result.hasGenlockType; }
      }
      public global::FrameWork.Data.Ext.Output.input_settings.Types.genlock_input_type GenlockType {
        get { return result.GenlockType; }
        set { SetGenlockType(value); }
      }
      /// <summary>
      /// Replaces any existing genlock outright, unlike MergeGenlockType, which keeps fields the
      /// new value leaves unset.
      /// </summary>
      public Builder SetGenlockType(global::FrameWork.Data.Ext.Output.input_settings.Types.genlock_input_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasGenlockType = true;
        result.genlockType_ = value;
        return this;
      }
      /// <summary>
      /// Stores the message that builderForValue.Build returns and marks genlock as present.
      /// </summary>
      public Builder SetGenlockType(global::FrameWork.Data.Ext.Output.input_settings.Types.genlock_input_type.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasGenlockType = true;
        result.genlockType_ = builderForValue.Build();
        return this;
      }
      /// <summary>
      /// With a present genlock other than the default instance, merges value into a copy of it
      /// through a genlock builder; otherwise stores value itself, since there is nothing to keep.
      /// A null value is rejected before anything changes.
      /// </summary>
      public Builder MergeGenlockType(global::FrameWork.Data.Ext.Output.input_settings.Types.genlock_input_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasGenlockType &&
            result.genlockType_ != global::FrameWork.Data.Ext.Output.input_settings.Types.genlock_input_type.DefaultInstance) {
            result.genlockType_ = global::FrameWork.Data.Ext.Output.input_settings.Types.genlock_input_type.CreateBuilder(result.genlockType_).MergeFrom(value).BuildPartial();
        } else {
          result.genlockType_ = value;
        }
        result.hasGenlockType = true;
        return this;
      }
      /// <summary>
      /// Drops the reference and the flag; GenlockType then reads as the default instance and
      /// nothing is written for field 120.
      /// </summary>
      public Builder ClearGenlockType() {
        PrepareBuilder();
        result.hasGenlockType = false;
        result.genlockType_ = null;
        return this;
      }
    }
    /// <summary>
    /// Reads ExtOutput.Descriptor only so ExtOutput's static initialisation runs before
    /// input_settings is first used; the comparison's result is not used.
    /// </summary>
    static input_settings() {
      object.ReferenceEquals(global::FrameWork.Data.Ext.Output.ExtOutput.Descriptor, null);
    }
  }
  
}

#endregion Designer generated code
