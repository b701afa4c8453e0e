/*
 * Defines a lightweight Protocol Buffers message, configuration, holding a repeated list of entry
 * messages under field 100, where each entry carries an optional int32 timer id, int64 timecode
 * and double frame rate. Built messages are not meant to change; each Builder starts out sharing a
 * read-only instance and copies it into a fresh one on the first change. Parsing runs through a
 * builder's MergeFrom, which maps wire tags, or field names when the reader supplies them, to
 * fields. Serialization writes only the fields that are present and caches the computed size.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;

namespace FrameWork.Data.WebServer.TimeCode {
  #region Messages
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class configuration : pb::GeneratedMessageLite<configuration, configuration.Builder> {
    private configuration() { }
    /// <summary>
    /// Shared empty instance frozen at type load; builders start from it, and MergeFrom treats it
    /// as "nothing to merge".
    /// </summary>
    private static readonly configuration defaultInstance = new configuration().MakeReadOnly();
    /// <summary>
    /// Names must stay in ordinal sorted order and parallel to _configurationFieldTags, because
    /// MergeFrom finds a name's tag by binary search over this array.
    /// </summary>
    private static readonly string[] _configurationFieldNames = new string[] { "entries" };
    /// <summary>
    /// 802 is field 100 shifted left three bits plus wire type 2 (length-delimited): 100*8+2 = 802.
    /// </summary>
    private static readonly uint[] _configurationFieldTags = new uint[] { 802 };

    public const int EntriesFieldNumber = 100;
    /// <summary>
    /// Backing list for the repeated field; MakeReadOnly freezes it, and builders add to it only
    /// while their result is still private.
    /// </summary>
    private pbc::PopsicleList<global::FrameWork.Data.WebServer.TimeCode.configuration.Types.entry> entries_ = new pbc::PopsicleList<global::FrameWork.Data.WebServer.TimeCode.configuration.Types.entry>();

    #region Nested types
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static class Types {
      /// <summary>
      /// One entry of the list, with three optional scalars, each tracked by its own presence flag
      /// so that an explicit zero differs from an absent field.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed class entry : pb::GeneratedMessageLite<entry, entry.Builder> {
        private entry() { }
        private static readonly entry defaultInstance = new entry().MakeReadOnly();
        /// <summary>
        /// Sorted ordinally ("timecode" sorts before "timer_id" since 'c' &lt; 'r') so
        /// Array.BinarySearch works; _entryFieldTags gives each name's tag at the same index.
        /// </summary>
        private static readonly string[] _entryFieldNames = new string[] { "frame_rate", "timecode", "timer_id" };
        /// <summary>
        /// Tags are field number times 8 plus wire type: timer_id 10*8+0 = 80 and timecode 20*8+0 =
        /// 160 are varints, frame_rate 30*8+1 = 241 is a fixed 64-bit double.
        /// </summary>
        private static readonly uint[] _entryFieldTags = new uint[] { 241, 160, 80 };

        public static entry DefaultInstance {
          get { return defaultInstance; }
        }

        public override entry DefaultInstanceForType {
          get { return DefaultInstance; }
        }

        protected override entry ThisMessage {
          get { return this; }
        }

        public const int TimerIdFieldNumber = 10;
        /// <summary>
        /// Set only by the builder or the parser; WriteTo, SerializedSize, Equals and GetHashCode
        /// all skip the value when this is false.
        /// </summary>
        private bool hasTimerId;
        private int timerId_;

        public const int TimecodeFieldNumber = 20;
        private bool hasTimecode;
        private long timecode_;

        public const int FrameRateFieldNumber = 30;
        private bool hasFrameRate;
        private double frameRate_;

        public bool HasTimerId {
          get { return hasTimerId; }
        }
        public int TimerId {
          get { return timerId_; }
        }

        public bool HasTimecode {
          get { return hasTimecode; }
        }
        public long Timecode {
          get { return timecode_; }
        }

        public bool HasFrameRate {
          get { return hasFrameRate; }
        }
        public double FrameRate {
          get { return frameRate_; }
        }

        /// <summary>
        /// No field is checked, so it returns true for any entry.
        /// </summary>
        public override bool IsInitialized {
          get {
            return true;
          }
        }

        /// <summary>
        /// Fields go out in field-number order, and each is written only when its presence flag is
        /// set; field_names holds the sorted names, so index 2 is timer_id and index 0 is
        /// frame_rate.
        /// </summary>
        public override void WriteTo(pb::ICodedOutputStream output) {
          int size = SerializedSize;
          string[] field_names = _entryFieldNames;
          if (hasTimerId) {
            output.WriteInt32(10, field_names[2], TimerId);
          }
          if (hasTimecode) {
            output.WriteInt64(20, field_names[1], Timecode);
          }
          if (hasFrameRate) {
            output.WriteDouble(30, field_names[0], FrameRate);
          }
        }

        /// <summary>
        /// -1 means "not computed yet"; a real size is never negative, so it cannot collide with a
        /// cached value.
        /// </summary>
        private int memoizedSerializedSize = -1;
        /// <summary>
        /// Adds the tag-plus-value size of each present field. Example: timer_id = 5 costs 1 tag
        /// byte + 1 varint byte = 2, frame_rate costs 2 tag bytes (241 needs two varint bytes) + 8
        /// = 10, so an entry with both is 12; a negative timer_id takes a 10-byte varint.
        /// </summary>
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;

            size = 0;
            if (hasTimerId) {
              size += pb::CodedOutputStream.ComputeInt32Size(10, TimerId);
            }
            if (hasTimecode) {
              size += pb::CodedOutputStream.ComputeInt64Size(20, Timecode);
            }
            if (hasFrameRate) {
              size += pb::CodedOutputStream.ComputeDoubleSize(30, FrameRate);
            }
            memoizedSerializedSize = size;
            return size;
          }
        }

        /// <summary>
        /// Starts from the type's hash and XORs in only present fields, so absent fields leave the
        /// hash unchanged, matching Equals, which compares presence first.
        /// </summary>
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
          if (hasTimerId) hash ^= timerId_.GetHashCode();
          if (hasTimecode) hash ^= timecode_.GetHashCode();
          if (hasFrameRate) hash ^= frameRate_.GetHashCode();
          return hash;
        }

        public override bool Equals(object obj) {
          entry other = obj as entry;
          if (other == null) {
            return false;
          }
          // Two entries differ if one has the field and the other does not, or both have it with
          // different values; a field set to 0 is not equal to an absent one.
          if (hasTimerId != other.hasTimerId || (hasTimerId && !timerId_.Equals(other.timerId_))) return false;
          if (hasTimecode != other.hasTimecode || (hasTimecode && !timecode_.Equals(other.timecode_))) return false;
          if (hasFrameRate != other.hasFrameRate || (hasFrameRate && !frameRate_.Equals(other.frameRate_))) return false;
          return true;
        }

        /// <summary>
        /// Prints in field-number order; PrintField receives the presence flag so that absent
        /// fields can be told apart.
        /// </summary>
        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("timer_id", hasTimerId, timerId_, writer);
          PrintField("timecode", hasTimecode, timecode_, writer);
          PrintField("frame_rate", hasFrameRate, frameRate_, writer);
        }

        /// <summary>
        /// Each overload builds a fresh builder, merges the input into it and returns the parsed
        /// message.
        /// </summary>
        public static entry ParseFrom(pb::ByteString data) {
          return CreateBuilder().MergeFrom(data).BuildParsed();
        }
        public static entry ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
        }
        public static entry ParseFrom(byte[] data) {
          return CreateBuilder().MergeFrom(data).BuildParsed();
        }
        public static entry ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
        }
        public static entry ParseFrom(global::System.IO.Stream input) {
          return CreateBuilder().MergeFrom(input).BuildParsed();
        }
        public static entry ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
        }
        /// <summary>
        /// Delimited forms read a length prefix first, so several messages can follow one another
        /// on the same stream.
        /// </summary>
        public static entry ParseDelimitedFrom(global::System.IO.Stream input) {
          return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
        }
        public static entry ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
        }
        public static entry ParseFrom(pb::ICodedInputStream input) {
          return CreateBuilder().MergeFrom(input).BuildParsed();
        }
        public static entry ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
        }
        /// <summary>
        /// Returns this unchanged, since entry holds no mutable collections that need freezing.
        /// </summary>
        private entry MakeReadOnly() {
          return this;
        }

        public static Builder CreateBuilder() { return new Builder(); }
        /// <summary>
        /// The new builder shares this instance read-only and copies it only when first changed, so
        /// a builder made from a message never alters that message.
        /// </summary>
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(entry prototype) {
          return new Builder(prototype);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed class Builder : pb::GeneratedBuilderLite<entry, Builder> {
          private bool resultIsReadOnly;
          /// <summary>
          /// Either a shared read-only message, when resultIsReadOnly is true, or a private
          /// instance that this builder alone mutates.
          /// </summary>
          private global::FrameWork.Data.WebServer.TimeCode.configuration.Types.entry result;

          protected override Builder ThisBuilder {
            get { return this; }
          }

          /// <summary>
          /// Starts by sharing DefaultInstance; no allocation happens until a setter or merge calls
          /// PrepareBuilder.
          /// </summary>
          public Builder() {
            result = DefaultInstance;
            resultIsReadOnly = true;
          }

          internal Builder(global::FrameWork.Data.WebServer.TimeCode.configuration.Types.entry cloneFrom) {
            result = cloneFrom;
            resultIsReadOnly = true;
          }

          /// <summary>
          /// Copy-on-write step: if result is shared, replaces it with a new entry and merges the
          /// old values in; every mutator calls this first. The nested MergeFrom calls
          /// PrepareBuilder again, but the flag is already false by then, so there is no recursion.
          /// </summary>
          private global::FrameWork.Data.WebServer.TimeCode.configuration.Types.entry PrepareBuilder() {
            if (resultIsReadOnly) {
              global::FrameWork.Data.WebServer.TimeCode.configuration.Types.entry original = result;
              result = new global::FrameWork.Data.WebServer.TimeCode.configuration.Types.entry();
              resultIsReadOnly = false;
              MergeFrom(original);
            }
            return result;
          }

          public override bool IsInitialized {
            get { return result.IsInitialized; }
          }

          protected override global::FrameWork.Data.WebServer.TimeCode.configuration.Types.entry MessageBeingBuilt {
            get { return PrepareBuilder(); }
          }

          /// <summary>
          /// Drops any private copy and returns to sharing DefaultInstance.
          /// </summary>
          public override Builder Clear() {
            result = DefaultInstance;
            resultIsReadOnly = true;
            return this;
          }

          /// <summary>
          /// A read-only result can be shared by both builders; a private result must be copied by
          /// merging, or the two builders would mutate one object.
          /// </summary>
          public override Builder Clone() {
            if (resultIsReadOnly) {
              return new Builder(result);
            } else {
              return new Builder().MergeFrom(result);
            }
          }

          public override global::FrameWork.Data.WebServer.TimeCode.configuration.Types.entry DefaultInstanceForType {
            get { return global::FrameWork.Data.WebServer.TimeCode.configuration.Types.entry.DefaultInstance; }
          }

          /// <summary>
          /// Marks result as shared and hands it out, so any later change on this builder copies it
          /// first instead of altering the returned message.
          /// </summary>
          public override global::FrameWork.Data.WebServer.TimeCode.configuration.Types.entry BuildPartial() {
            if (resultIsReadOnly) {
              return result;
            }
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }

          /// <summary>
          /// Same-type messages use the typed merge below; any other message type is handed to the
          /// base builder.
          /// </summary>
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is global::FrameWork.Data.WebServer.TimeCode.configuration.Types.entry) {
              return MergeFrom((global::FrameWork.Data.WebServer.TimeCode.configuration.Types.entry) other);
            } else {
              base.MergeFrom(other);
              return this;
            }
          }

          /// <summary>
          /// Only fields present in other overwrite ours. Example: merging {timer_id=5} into
          /// {timer_id=1, timecode=100} gives {timer_id=5, timecode=100}.
          /// </summary>
          public override Builder MergeFrom(global::FrameWork.Data.WebServer.TimeCode.configuration.Types.entry other) {
            // Reference check against the shared empty instance skips the copy-on-write for a
            // merge that could change nothing.
            if (other == global::FrameWork.Data.WebServer.TimeCode.configuration.Types.entry.DefaultInstance) return this;
            PrepareBuilder();
            if (other.HasTimerId) {
              TimerId = other.TimerId;
            }
            if (other.HasTimecode) {
              Timecode = other.Timecode;
            }
            if (other.HasFrameRate) {
              FrameRate = other.FrameRate;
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
            // ReadTag returns false at end of input, ending the loop; repeated fields overwrite,
            // so the last value read wins.
            while (input.ReadTag(out tag, out field_name)) {
              // Tag 0 with a name means the reader identified the field by name, so the name is
              // mapped to its tag; unknown names are handed to ParseUnknownField.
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
                case 0: {
                  // A tag of 0 without a name is never valid on the wire.
                  throw pb::InvalidProtocolBufferException.InvalidTag();
                }
                default: {
                  // An end-group tag ends this message when it is parsed as a group inside
                  // another, returning control to the caller.
                  if (pb::WireFormat.IsEndGroupTag(tag)) {
                    return this;
                  }
                  ParseUnknownField(input, extensionRegistry, tag, field_name);
                  break;
                }
                // Each Read call fills the field by ref and returns whether it succeeded, which
                // becomes the presence flag.
                case 80: {
                  result.hasTimerId = input.ReadInt32(ref result.timerId_);
                  break;
                }
                case 160: {
                  result.hasTimecode = input.ReadInt64(ref result.timecode_);
                  break;
                }
                // Tag 241 carries an 8-byte little-endian double rather than a varint.
                case 241: {
                  result.hasFrameRate = input.ReadDouble(ref result.frameRate_);
                  break;
                }
              }
            }

            return this;
          }


          public bool HasTimerId {
            get { return result.hasTimerId; }
          }
          public int TimerId {
            get { return result.TimerId; }
            set { SetTimerId(value); }
          }
          /// <summary>
          /// Setting any value, including 0, marks the field present, so it will be serialized.
          /// </summary>
          public Builder SetTimerId(int value) {
            PrepareBuilder();
            result.hasTimerId = true;
            result.timerId_ = value;
            return this;
          }
          /// <summary>
          /// Clears both the flag and the value, so the field is skipped when written and compared.
          /// </summary>
          public Builder ClearTimerId() {
            PrepareBuilder();
            result.hasTimerId = false;
            result.timerId_ = (int) 0;
            return this;
          }

          public bool HasTimecode {
            get { return result.hasTimecode; }
          }
          public long Timecode {
            get { return result.Timecode; }
            set { SetTimecode(value); }
          }
          public Builder SetTimecode(long value) {
            PrepareBuilder();
            result.hasTimecode = true;
            result.timecode_ = value;
            return this;
          }
          public Builder ClearTimecode() {
            PrepareBuilder();
            result.hasTimecode = false;
            result.timecode_ = (long) 0L;
            return this;
          }

          public bool HasFrameRate {
            get { return result.hasFrameRate; }
          }
          public double FrameRate {
            get { return result.FrameRate; }
            set { SetFrameRate(value); }
          }
          public Builder SetFrameRate(double value) {
            PrepareBuilder();
            result.hasFrameRate = true;
            result.frameRate_ = value;
            return this;
          }
          public Builder ClearFrameRate() {
            PrepareBuilder();
            result.hasFrameRate = false;
            result.frameRate_ = 0D;
            return this;
          }
        }
        /// <summary>
        /// Reads WebServerTimeCode.Descriptor and discards the result, so that class's type
        /// initialization runs before entry is first used.
        /// </summary>
        static entry() {
          object.ReferenceEquals(WebServerTimeCode.Descriptor, null);
        }
      }

    }
    #endregion

    public static configuration DefaultInstance {
      get { return defaultInstance; }
    }

    public override configuration DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override configuration ThisMessage {
      get { return this; }
    }

    /// <summary>
    /// Returns the backing list directly; on a built message it has been frozen by MakeReadOnly.
    /// </summary>
    public scg::IList<global::FrameWork.Data.WebServer.TimeCode.configuration.Types.entry> EntriesList {
      get { return entries_; }
    }
    public int EntriesCount {
      get { return entries_.Count; }
    }
    public global::FrameWork.Data.WebServer.TimeCode.configuration.Types.entry GetEntries(int index) {
      return entries_[index];
    }

    public override bool IsInitialized {
      get {
        return true;
      }
    }

    /// <summary>
    /// Writes all entries under field 100 as length-delimited messages, and nothing when the list
    /// is empty.
    /// </summary>
    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _configurationFieldNames;
      if (entries_.Count > 0) {
        output.WriteMessageArray(100, field_names[0], entries_);
      }
    }

    private int memoizedSerializedSize = -1;
    /// <summary>
    /// Each element costs its tag (802 takes 2 bytes), a varint length and its own size; the
    /// 12-byte entry from above becomes 2 + 1 + 12 = 15 bytes.
    /// </summary>
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        foreach (global::FrameWork.Data.WebServer.TimeCode.configuration.Types.entry element in EntriesList) {
          size += pb::CodedOutputStream.ComputeMessageSize(100, element);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }

    /// <summary>
    /// XOR makes the hash ignore order, and two identical entries cancel out, leaving just the type
    /// hash; Equals still compares in order.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      foreach(global::FrameWork.Data.WebServer.TimeCode.configuration.Types.entry i in entries_)
        hash ^= i.GetHashCode();
      return hash;
    }

    /// <summary>
    /// Equal only when both lists have the same length and match element by element in the same
    /// order.
    /// </summary>
    public override bool Equals(object obj) {
      configuration other = obj as configuration;
      if (other == null) {
        return false;
      }
      if(entries_.Count != other.entries_.Count) return false;
      for (int ix=0; ix < entries_.Count; ix++) {
        if(!entries_[ix].Equals(other.entries_[ix])) return false;
      }
      return true;
    }

    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("entries", entries_, writer);
    }

    public static configuration ParseFrom(pb::ByteString data) {
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    public static configuration ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    public static configuration ParseFrom(byte[] data) {
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    public static configuration ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    public static configuration ParseFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeFrom(input).BuildParsed();
    }
    public static configuration ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }
    public static configuration ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    public static configuration ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
    }
    public static configuration ParseFrom(pb::ICodedInputStream input) {
      return CreateBuilder().MergeFrom(input).BuildParsed();
    }
    public static configuration ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }
    /// <summary>
    /// Freezing the list here is what keeps a built configuration from being changed through
    /// EntriesList.
    /// </summary>
    private configuration MakeReadOnly() {
      entries_.MakeReadOnly();
      return this;
    }
    
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(configuration prototype) {
      return new Builder(prototype);
    }
    

    /// <summary>
    /// Builder for configuration, using the same copy-on-write scheme as the entry builder.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class Builder : pb::GeneratedBuilderLite<configuration, Builder> {
      private bool resultIsReadOnly;
      private configuration result;

      protected override Builder ThisBuilder {
        get { return this; }
      }

      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }

      /// <summary>
      /// Shares the prototype without copying; its entries are copied into a new list on the first
      /// change.
      /// </summary>
      internal Builder(configuration cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      /// <summary>
      /// On first mutation this creates a new configuration with its own empty list and merges the
      /// original entries into it, so the shared or frozen list is never touched.
      /// </summary>
      private configuration PrepareBuilder() {
        if (resultIsReadOnly) {
          configuration original = result;
          result = new configuration();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override configuration MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      /// <summary>
      /// A private result is copied through MergeFrom, so the clone gets its own list of the same
      /// entries.
      /// </summary>
      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override configuration DefaultInstanceForType {
        get { return global::FrameWork.Data.WebServer.TimeCode.configuration.DefaultInstance; }
      }

      /// <summary>
      /// Freezes entries_ through MakeReadOnly before returning it; any later change on this
      /// builder starts a new copy.
      /// </summary>
      public override configuration BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is configuration) {
          return MergeFrom((configuration) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      /// <summary>
      /// Entries are appended, not replaced: merging a two-entry configuration into a builder
      /// holding three gives five.
      /// </summary>
      public override Builder MergeFrom(configuration other) {
        if (other == global::FrameWork.Data.WebServer.TimeCode.configuration.DefaultInstance) return this;
        PrepareBuilder();
        if (other.entries_.Count != 0) {
          // Appends all of other's entries in their order.
          result.entries_.Add(other.entries_);
        }
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      /// <summary>
      /// Field 100 is the only field known here; any other tag goes to ParseUnknownField.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_configurationFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _configurationFieldTags[field_ordinal];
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
            // Reads a repeated entry block and appends the entries to result.entries_, using
            // entry.DefaultInstance as the prototype, so repeated occurrences accumulate.
            case 802: {
              input.ReadMessageArray(tag, field_name, result.entries_, global::FrameWork.Data.WebServer.TimeCode.configuration.Types.entry.DefaultInstance, extensionRegistry);
              break;
            }
          }
        }

        return this;
      }


      /// <summary>
      /// Calls PrepareBuilder first, so the list handed out is this builder's private one and edits
      /// to it change the result directly.
      /// </summary>
      public pbc::IPopsicleList<global::FrameWork.Data.WebServer.TimeCode.configuration.Types.entry> EntriesList {
        get { return PrepareBuilder().entries_; }
      }
      public int EntriesCount {
        get { return result.EntriesCount; }
      }
      public global::FrameWork.Data.WebServer.TimeCode.configuration.Types.entry GetEntries(int index) {
        return result.GetEntries(index);
      }
      /// <summary>
      /// Rejects null and replaces the entry at index, which must already exist in the list.
      /// </summary>
      public Builder SetEntries(int index, global::FrameWork.Data.WebServer.TimeCode.configuration.Types.entry value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.entries_[index] = value;
        return this;
      }
      /// <summary>
      /// Stores the message built from the given builder, not the builder itself.
      /// </summary>
      public Builder SetEntries(int index, global::FrameWork.Data.WebServer.TimeCode.configuration.Types.entry.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.entries_[index] = builderForValue.Build();
        return this;
      }
      /// <summary>
      /// Null is rejected before any copy is made, so a failed call leaves the builder unchanged.
      /// </summary>
      public Builder AddEntries(global::FrameWork.Data.WebServer.TimeCode.configuration.Types.entry value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.entries_.Add(value);
        return this;
      }
      public Builder AddEntries(global::FrameWork.Data.WebServer.TimeCode.configuration.Types.entry.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.entries_.Add(builderForValue.Build());
        return this;
      }
      /// <summary>
      /// Appends every value of the sequence in order.
      /// </summary>
      public Builder AddRangeEntries(scg::IEnumerable<global::FrameWork.Data.WebServer.TimeCode.configuration.Types.entry> values) {
        PrepareBuilder();
        result.entries_.Add(values);
        return this;
      }
      /// <summary>
      /// Empties the private list; the previously shared list, if any, is not touched.
      /// </summary>
      public Builder ClearEntries() {
        PrepareBuilder();
        result.entries_.Clear();
        return this;
      }
    }
    
    /// <summary>
    /// Reads WebServerTimeCode.Descriptor and discards the result, so that class's type
    /// initialization runs before configuration is first used.
    /// </summary>
    static configuration() {
      object.ReferenceEquals(WebServerTimeCode.Descriptor, null);
    }
  }
  
  #endregion
  
}
