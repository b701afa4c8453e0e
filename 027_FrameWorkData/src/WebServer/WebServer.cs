/*
 * Defines two protocol buffer lite messages: a dictionary holding a repeated list of entries, each
 * with a required url, an optional content string and an optional 64-bit timestamp. Each message
 * is created through its nested Builder and is meant to stay fixed once built. The builder keeps a
 * copy-on-write result that starts as a shared read-only instance and is copied on the first
 * change. Static ParseFrom overloads create a builder, merge binary or named-field input into it,
 * and build. Writing emits only fields that are present, and sizes are cached after the first
 * computation.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
#region Messages
namespace FrameWork.Data.WebServer {
  /// <summary>
  /// Top-level message whose only field is the repeated pages list under field number 100.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class dictionary : pb::GeneratedMessageLite<dictionary, dictionary.Builder> {
    /// <summary>
    /// Shared empty instance returned by DefaultInstance. Builders start from it and compare
    /// against it by reference to skip merges that would change nothing. MakeReadOnly freezes its
    /// empty pages list.
    /// </summary>
    private static readonly dictionary defaultInstance = new dictionary().MakeReadOnly();
    /// <summary>
    /// The names array must stay sorted in ordinal order for the BinarySearch in the parser, and
    /// the tag at each index belongs to the name at that index. 802 is field 100 times 8 (800) plus
    /// wire type 2 for a length-delimited message.
    /// </summary>
    private static readonly string[] _dictionaryFieldNames = new string[] { "pages" };
    private static readonly uint[] _dictionaryFieldTags = new uint[] { 802 };
    
    /// <summary>
    /// Private, so instances come only from the static default or from a builder's PrepareBuilder.
    /// </summary>
    private dictionary() { }
    
    public static dictionary DefaultInstance {
      get { return defaultInstance; }
    }
    
    public override dictionary DefaultInstanceForType {
      get { return DefaultInstance; }
    }
    
    protected override dictionary ThisMessage {
      get { return this; }
    }
    
    #region Nested types
    /// <summary>
    /// Container for nested message types; entry is the element type of the pages list.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static class Types {
      /// <summary>
      /// One page record: url under field 10 (required), content under 20, and a 64-bit timestamp
      /// under 30.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed class entry : pb::GeneratedMessageLite<entry, entry.Builder> {
        private static readonly entry defaultInstance = new entry().MakeReadOnly();
        /// <summary>
        /// Names are kept in ordinal sorted order (content, timestamp, url), not field-number
        /// order, so the parser's binary search finds them. Each tag at the same index is field
        /// number times 8 plus wire type: 20*8+2=162 for content, 30*8+0=240 for the varint
        /// timestamp, and 10*8+2=82 for url.
        /// </summary>
        private static readonly string[] _entryFieldNames = new string[] { "content", "timestamp", "url" };
        private static readonly uint[] _entryFieldTags = new uint[] { 162, 240, 82 };
        
        private entry() { }
        
        public static entry DefaultInstance {
          get { return defaultInstance; }
        }
        
        public override entry DefaultInstanceForType {
          get { return DefaultInstance; }
        }
        
        protected override entry ThisMessage {
          get { return this; }
        }
        
        /// <summary>
        /// Presence is tracked by hasUrl apart from the value, so an absent url reads as the empty
        /// string. Equals and serialization look at the flag, not at whether the string is empty.
        /// </summary>
        public const int UrlFieldNumber = 10;
        private bool hasUrl;
        private string url_ = "";
        public bool HasUrl {
          get { return hasUrl; }
        }
        public string Url {
          get { return url_; }
        }
        
        public const int ContentFieldNumber = 20;
        private bool hasContent;
        private string content_ = "";
        public bool HasContent {
          get { return hasContent; }
        }
        public string Content {
          get { return content_; }
        }
        
        public const int TimestampFieldNumber = 30;
        private bool hasTimestamp;
        /// <summary>
        /// Reads as 0 when unset; HasTimestamp tells an unset value from a stored 0.
        /// </summary>
        private long timestamp_;
        public bool HasTimestamp {
          get { return hasTimestamp; }
        }
        public long Timestamp {
          get { return timestamp_; }
        }
        
        /// <summary>
        /// Url is the only required field. An entry without it reports uninitialized, which also
        /// makes any dictionary that contains it uninitialized. Content and timestamp may be
        /// missing.
        /// </summary>
        public override bool IsInitialized {
          get {
            if (!hasUrl) return false;
            return true;
          }
        }
        
        /// <summary>
        /// Writes present fields in field-number order (10, 20, 30). The name array is indexed by
        /// sorted position, so url uses field_names[2] and content uses field_names[0].
        /// </summary>
        public override void WriteTo(pb::ICodedOutputStream output) {
          int size = SerializedSize;
          string[] field_names = _entryFieldNames;
          if (hasUrl) {
            output.WriteString(10, field_names[2], Url);
          }
          if (hasContent) {
            output.WriteString(20, field_names[0], Content);
          }
          if (hasTimestamp) {
            output.WriteInt64(30, field_names[1], Timestamp);
          }
        }
        
        /// <summary>
        /// -1 means not yet computed. After the first read the size is cached and never recomputed,
        /// so it depends on the message not changing once built.
        /// </summary>
        private int memoizedSerializedSize = -1;
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;
            
            size = 0;
            if (hasUrl) {
              size += pb::CodedOutputStream.ComputeStringSize(10, Url);
            }
            if (hasContent) {
              size += pb::CodedOutputStream.ComputeStringSize(20, Content);
            }
            if (hasTimestamp) {
              size += pb::CodedOutputStream.ComputeInt64Size(30, Timestamp);
            }
            memoizedSerializedSize = size;
            return size;
          }
        }
        /// <summary>
        /// Starts from the type's hash and XORs in the hash of each present field, so absent fields
        /// add nothing. Equal messages hash alike because Equals checks the same presence flags and
        /// values.
        /// </summary>
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
          if (hasUrl) hash ^= url_.GetHashCode();
          if (hasContent) hash ^= content_.GetHashCode();
          if (hasTimestamp) hash ^= timestamp_.GetHashCode();
          return hash;
        }
        
        /// <summary>
        /// Two entries are equal only when every field has the same presence flag and, where
        /// present, the same value. A field explicitly set to "" or 0 is not equal to an unset one.
        /// </summary>
        public override bool Equals(object obj) {
          entry other = obj as entry;
          if (other == null) return false;
          
          if (hasUrl != other.hasUrl || (hasUrl && !url_.Equals(other.url_))) return false;
          if (hasContent != other.hasContent || (hasContent && !content_.Equals(other.content_))) return false;
          if (hasTimestamp != other.hasTimestamp || (hasTimestamp && !timestamp_.Equals(other.timestamp_))) return false;
          return true;
        }
        
        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("url", hasUrl, url_, writer);
          PrintField("content", hasContent, content_, writer);
          PrintField("timestamp", hasTimestamp, timestamp_, writer);
        }
        
        /// <summary>
        /// Every ParseFrom overload follows the same path: a fresh builder, MergeFrom on the input,
        /// then BuildParsed. The registry overloads pass the registry on to MergeFrom.
        /// </summary>
        public static entry ParseFrom(pb::ByteString data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static entry ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static entry ParseFrom(byte[] data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static entry ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static entry ParseFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static entry ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        /// <summary>
        /// Reads a length prefix before the message, so several messages can sit back to back in
        /// one stream.
        /// </summary>
        public static entry ParseDelimitedFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
        }
        public static entry ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
        }
        public static entry ParseFrom(pb::ICodedInputStream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static entry ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        /// <summary>
        /// entry holds no collections to freeze, so making it read-only just returns the same
        /// instance.
        /// </summary>
        private entry MakeReadOnly() {
          return this;
        }
        
        public static Builder CreateBuilder() { return new Builder(); }
        /// <summary>
        /// ToBuilder and CreateBuilder(prototype) start a builder that shares the prototype until
        /// its first change, so nothing is copied when no edit is made.
        /// </summary>
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(entry prototype) {
          return new Builder(prototype);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed class Builder : pb::GeneratedBuilderLite<entry, Builder> {
          /// <summary>
          /// While resultIsReadOnly is true, result may be shared with built messages or with the
          /// default instance and must not be written to.
          /// </summary>
          private bool resultIsReadOnly;
          private entry result;
          
          protected override Builder ThisBuilder {
            get { return this; }
          }
          public Builder() {
            result = entry.DefaultInstance;
            resultIsReadOnly = true;
          }
          internal Builder(entry cloneFrom) {
            result = cloneFrom;
            resultIsReadOnly = true;
          }
          
          /// <summary>
          /// Copy-on-write step called before every change: it swaps a shared result for a fresh
          /// entry and copies the old fields in. The flag is cleared before MergeFrom because
          /// MergeFrom calls PrepareBuilder itself. With the flag still set, that call would start
          /// the copy again without end.
          /// </summary>
          private entry PrepareBuilder() {
            if (resultIsReadOnly) {
              entry original = result;
              result = new entry();
              resultIsReadOnly = false;
              MergeFrom(original);
            }
            return result;
          }
          
          public override bool IsInitialized {
            get { return result.IsInitialized; }
          }
          
          protected override entry MessageBeingBuilt {
            get { return PrepareBuilder(); }
          }
          
          /// <summary>
          /// Points back at the shared default instead of resetting fields one by one, so the next
          /// change makes a fresh copy.
          /// </summary>
          public override Builder Clear() {
            result = entry.DefaultInstance;
            resultIsReadOnly = true;
            return this;
          }
          /// <summary>
          /// A read-only result can be shared by both builders. A mutable one is copied by merging
          /// into a new builder, so later edits on either builder do not reach the other.
          /// </summary>
          public override Builder Clone() {
            if (resultIsReadOnly) {
              return new Builder(result);
            } else {
              return new Builder().MergeFrom(result);
            }
          }
          
          public override entry DefaultInstanceForType {
            get { return global::FrameWork.Data.WebServer.dictionary.Types.entry.DefaultInstance; }
          }
          
          /// <summary>
          /// Does not check that url is set. It marks result read-only so later setter calls copy
          /// it first and the returned message stays unchanged. Building twice with no change in
          /// between returns the same instance.
          /// </summary>
          public override entry BuildPartial() {
            if (resultIsReadOnly) {
              return result;
            }
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }
          
          /// <summary>
          /// Messages of any other type are passed to the base class merge.
          /// </summary>
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is entry) {
              return MergeFrom((entry) other);
            } else {
              base.MergeFrom(other);
              return this;
            }
          }
          
          /// <summary>
          /// Only fields present in other overwrite this builder's values; absent ones are left
          /// alone. Example: a builder holding url "a" and timestamp 5, merged with an entry
          /// holding only timestamp 9, ends with url "a" and timestamp 9. The default instance is
          /// skipped by reference before any copy is made.
          /// </summary>
          public override Builder MergeFrom(entry other) {
            if (other == global::FrameWork.Data.WebServer.dictionary.Types.entry.DefaultInstance) return this;
            PrepareBuilder();
            if (other.HasUrl) {
              Url = other.Url;
            }
            if (other.HasContent) {
              Content = other.Content;
            }
            if (other.HasTimestamp) {
              Timestamp = other.Timestamp;
            }
            return this;
          }
          
          public override Builder MergeFrom(pb::ICodedInputStream input) {
            return MergeFrom(input, pb::ExtensionRegistry.Empty);
          }
          /// <summary>
          /// Reads tags until the input ends or an end-group tag appears; the end-group tag hands
          /// control back to an enclosing group parser. A field read again overwrites the earlier
          /// value.
          /// </summary>
          public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            PrepareBuilder();
            uint tag;
            string field_name;
            while (input.ReadTag(out tag, out field_name)) {
              // A zero tag with a name comes from input that identifies fields by name. The name
              // is mapped to its binary tag through the sorted names array. Names that are not
              // found go to ParseUnknownField and are skipped.
              if(tag == 0 && field_name != null) {
                int field_ordinal = global::System.Array.BinarySearch(_entryFieldNames, field_name, global::System.StringComparer.Ordinal);
                if(field_ordinal >= 0)
                  tag = _entryFieldTags[field_ordinal];
                else {
                  ParseUnknownField(input, extensionRegistry, tag, field_name);
                  continue;
                }
              }
              switch (tag) {
                // Zero with no field name is never a valid tag.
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
                case 82: {
                  // The return value of ReadString becomes the presence flag, so the field counts
                  // as set only when a value was actually read.
                  result.hasUrl = input.ReadString(ref result.url_);
                  break;
                }
                case 162: {
                  result.hasContent = input.ReadString(ref result.content_);
                  break;
                }
                case 240: {
                  result.hasTimestamp = input.ReadInt64(ref result.timestamp_);
                  break;
                }
              }
            }
            
            return this;
          }
          
          public bool HasUrl {
            get { return result.hasUrl; }
          }
          public string Url {
            get { return result.Url; }
            set { SetUrl(value); }
          }
          public Builder SetUrl(string value) {
            // Null is rejected before any copy is made, so a failed call leaves the builder
            // unchanged; ClearUrl is the way to unset the field.
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasUrl = true;
            result.url_ = value;
            return this;
          }
          /// <summary>
          /// Restores the same state as a field that was never set (flag false, value empty), so
          /// Equals treats it as absent.
          /// </summary>
          public Builder ClearUrl() {
            PrepareBuilder();
            result.hasUrl = false;
            result.url_ = "";
            return this;
          }
          
          public bool HasContent {
            get { return result.hasContent; }
          }
          public string Content {
            get { return result.Content; }
            set { SetContent(value); }
          }
          public Builder SetContent(string value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasContent = true;
            result.content_ = value;
            return this;
          }
          public Builder ClearContent() {
            PrepareBuilder();
            result.hasContent = false;
            result.content_ = "";
            return this;
          }
          
          public bool HasTimestamp {
            get { return result.hasTimestamp; }
          }
          public long Timestamp {
            get { return result.Timestamp; }
            set { SetTimestamp(value); }
          }
          /// <summary>
          /// No null check is needed for a long; setting 0 still marks the field present.
          /// </summary>
          public Builder SetTimestamp(long value) {
            PrepareBuilder();
            result.hasTimestamp = true;
            result.timestamp_ = value;
            return this;
          }
          public Builder ClearTimestamp() {
            PrepareBuilder();
            result.hasTimestamp = false;
            result.timestamp_ = 0L;
            return this;
          }
        }
        /// <summary>
        /// Reading WebServerPages.Descriptor forces that class's static fields to be initialized
        /// before entry is first used.
        /// </summary>
        static entry() {
          object resref = global::FrameWork.Data.WebServer.WebServerPages.Descriptor;
        }
      }
      
    }
    #endregion
    
    public const int PagesFieldNumber = 100;
    /// <summary>
    /// Repeated field 100 is stored in a PopsicleList, which can be frozen. Each instance creates
    /// it empty, so a message without pages has Count 0 rather than a null list.
    /// </summary>
    private pbc::PopsicleList<global::FrameWork.Data.WebServer.dictionary.Types.entry> pages_ = new pbc::PopsicleList<global::FrameWork.Data.WebServer.dictionary.Types.entry>();
    /// <summary>
    /// Exposes the message's own list object. Once the message is built, MakeReadOnly has frozen
    /// it, so pages are added through the builder.
    /// </summary>
    public scg::IList<global::FrameWork.Data.WebServer.dictionary.Types.entry> PagesList {
      get { return pages_; }
    }
    public int PagesCount {
      get { return pages_.Count; }
    }
    public global::FrameWork.Data.WebServer.dictionary.Types.entry GetPages(int index) {
      return pages_[index];
    }
    
    /// <summary>
    /// An empty list counts as initialized. A single entry without its url makes the whole
    /// dictionary uninitialized.
    /// </summary>
    public override bool IsInitialized {
      get {
        foreach (global::FrameWork.Data.WebServer.dictionary.Types.entry element in PagesList) {
          if (!element.IsInitialized) return false;
        }
        return true;
      }
    }
    
    /// <summary>
    /// Nothing is written for an empty list. Otherwise every entry is written as a length-delimited
    /// message under field 100.
    /// </summary>
    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _dictionaryFieldNames;
      if (pages_.Count > 0) {
        output.WriteMessageArray(100, field_names[0], pages_);
      }
    }
    
    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        // Adds each entry's tag, length prefix and body size; with no pages the result is 0.
        foreach (global::FrameWork.Data.WebServer.dictionary.Types.entry element in PagesList) {
          size += pb::CodedOutputStream.ComputeMessageSize(100, element);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }
    /// <summary>
    /// XOR of the entry hashes ignores order, while Equals compares entries position by position.
    /// So two dictionaries holding the same entries in a different order hash alike but are not
    /// equal.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      foreach(global::FrameWork.Data.WebServer.dictionary.Types.entry i in pages_)
        hash ^= i.GetHashCode();
      return hash;
    }
    
    /// <summary>
    /// Counts are compared first, so lists of different length fail before any entry is compared.
    /// </summary>
    public override bool Equals(object obj) {
      dictionary other = obj as dictionary;
      if (other == null) return false;
      if(pages_.Count != other.pages_.Count) return false;
      for(int ix=0; ix < pages_.Count; ix++) {
        if(!pages_[ix].Equals(other.pages_[ix])) return false;
      }
      return true;
    }
    
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("pages", pages_, writer);
    }
    
    public static dictionary ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static dictionary ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static dictionary ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static dictionary ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static dictionary ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static dictionary ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static dictionary ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static dictionary ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    public static dictionary ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static dictionary ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// Freezes the pages list so a built dictionary's pages can no longer change through PagesList.
    /// </summary>
    private dictionary MakeReadOnly() {
      pages_.MakeReadOnly();
      return this;
    }
    
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(dictionary prototype) {
      return new Builder(prototype);
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class Builder : pb::GeneratedBuilderLite<dictionary, Builder> {
      private bool resultIsReadOnly;
      private dictionary result;
      
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = dictionary.DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(dictionary cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }
      
      /// <summary>
      /// Same copy-on-write step as in entry's builder. Here the merge copies the old pages into
      /// the new message's own list, so edits never touch the frozen list of a built message.
      /// </summary>
      private dictionary PrepareBuilder() {
        if (resultIsReadOnly) {
          dictionary original = result;
          result = new dictionary();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }
      
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      
      protected override dictionary MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }
      
      /// <summary>
      /// Points back at the shared default, dropping all pages without touching any list that was
      /// already built.
      /// </summary>
      public override Builder Clear() {
        result = dictionary.DefaultInstance;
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
      
      public override dictionary DefaultInstanceForType {
        get { return global::FrameWork.Data.WebServer.dictionary.DefaultInstance; }
      }
      
      /// <summary>
      /// Skips the check that every entry has a url. Freezing the list here is what makes a later
      /// AddPages copy the message first.
      /// </summary>
      public override dictionary BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is dictionary) {
          return MergeFrom((dictionary) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      /// <summary>
      /// Pages are appended, not replaced. A builder with 2 pages merged with a dictionary of 3
      /// ends with 5, with this builder's pages first.
      /// </summary>
      public override Builder MergeFrom(dictionary other) {
        if (other == global::FrameWork.Data.WebServer.dictionary.DefaultInstance) return this;
        PrepareBuilder();
        if (other.pages_.Count != 0) {
          result.pages_.Add(other.pages_);
        }
        return this;
      }
      
      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      /// <summary>
      /// Same tag loop as entry's parser; only field 100 is known, and every other tag is skipped
      /// as unknown.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_dictionaryFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _dictionaryFieldTags[field_ordinal];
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
              // Each occurrence of tag 802 appends what it reads to result.pages_. Entries are
              // parsed with entry.DefaultInstance as the prototype, so pages from repeated
              // occurrences pile up in stream order.
              input.ReadMessageArray(tag, field_name, result.pages_, global::FrameWork.Data.WebServer.dictionary.Types.entry.DefaultInstance, extensionRegistry);
              break;
            }
          }
        }
        
        return this;
      }
      
      
      /// <summary>
      /// Prepares the result first, so the returned list is this builder's mutable copy and edits
      /// to it change the builder directly. PagesCount and GetPages read result without copying.
      /// </summary>
      public pbc::IPopsicleList<global::FrameWork.Data.WebServer.dictionary.Types.entry> PagesList {
        get { return PrepareBuilder().pages_; }
      }
      public int PagesCount {
        get { return result.PagesCount; }
      }
      public global::FrameWork.Data.WebServer.dictionary.Types.entry GetPages(int index) {
        return result.GetPages(index);
      }
      /// <summary>
      /// Replaces the entry at an existing index; it does not grow the list.
      /// </summary>
      public Builder SetPages(int index, global::FrameWork.Data.WebServer.dictionary.Types.entry value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.pages_[index] = value;
        return this;
      }
      public Builder SetPages(int index, global::FrameWork.Data.WebServer.dictionary.Types.entry.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        // The entry builder is finished with Build and the resulting message is stored, so only
        // the built entry is kept in the list.
        result.pages_[index] = builderForValue.Build();
        return this;
      }
      public Builder AddPages(global::FrameWork.Data.WebServer.dictionary.Types.entry value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.pages_.Add(value);
        return this;
      }
      public Builder AddPages(global::FrameWork.Data.WebServer.dictionary.Types.entry.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.pages_.Add(builderForValue.Build());
        return this;
      }
      /// <summary>
      /// Appends every value in order after the existing pages.
      /// </summary>
      public Builder AddRangePages(scg::IEnumerable<global::FrameWork.Data.WebServer.dictionary.Types.entry> values) {
        PrepareBuilder();
        result.pages_.Add(values);
        return this;
      }
      /// <summary>
      /// Empties this builder's own copy of the list; dictionaries already built keep their pages.
      /// </summary>
      public Builder ClearPages() {
        PrepareBuilder();
        result.pages_.Clear();
        return this;
      }
    }
    static dictionary() {
      // As in entry, this read forces WebServerPages' static fields to be initialized before
      // dictionary is first used.
      object resref = global::FrameWork.Data.WebServer.WebServerPages.Descriptor;
    }
  }
  
  /// <summary>
  /// Holds the descriptor field that both static constructors read; it is set to null, and
  /// RegisterAllExtensions adds nothing to the registry.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static class WebServerPages {
    internal static readonly object Descriptor = null;
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
  }
}

#endregion Messages
#endregion Designer generated code
