/*
 * Defines two lite protocol buffer messages: a configuration that holds a repeated list of
 * input_stream entries, and input_stream itself, which holds repeated float audio levels and
 * repeated bool mute flags. A built message is frozen, so changes go through its nested Builder.
 * The builder shares a frozen message until the first edit, copies it at that point
 * (PrepareBuilder), and freezes it again on BuildPartial. Parsing runs from the static ParseFrom
 * methods through Builder.MergeFrom, which maps wire tags or field names onto the repeated lists,
 * and WriteTo and SerializedSize turn the lists back into bytes. Merging always appends repeated
 * values rather than replacing them.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
#region Messages
namespace FrameWork.Data.AudioControl {

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class configuration : pb::GeneratedMessageLite<configuration, configuration.Builder> {
    private configuration() { }
    /// <summary>
    /// The shared empty message, frozen when the type is initialized; builders start from it, and
    /// MergeFrom skips it by a reference check.
    /// </summary>
    private static readonly configuration defaultInstance = new configuration().MakeReadOnly();
    /// <summary>
    /// Parallel arrays: the name at index i maps to the wire tag at index i. The names must stay in
    /// ordinal order because MergeFrom finds them by binary search.
    /// </summary>
    private static readonly string[] _configurationFieldNames = new string[] { "input" };
    /// <summary>
    /// 802 is field number 100 shifted left three bits plus wire type 2 (length-delimited): 100 * 8
    /// + 2.
    /// </summary>
    private static readonly uint[] _configurationFieldTags = new uint[] { 802 };

    public static configuration DefaultInstance {
      get { return defaultInstance; }
    }

    public override configuration DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override configuration ThisMessage {
      get { return this; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class Builder : pb::GeneratedBuilderLite<configuration, Builder> {
      /// <summary>
      /// True while result may be shared (the default instance, a clone source or an already built
      /// message), so it must not be edited in place.
      /// </summary>
      private bool resultIsReadOnly;
      private configuration result;

      protected override Builder ThisBuilder {
        get { return this; }
      }

      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }

      internal Builder(configuration cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      /// <summary>
      /// Copy-on-write step called before every edit: a shared result is replaced by a fresh
      /// message and the old contents are merged in, so the shared instance stays unchanged.
      /// resultIsReadOnly is cleared before MergeFrom because MergeFrom calls PrepareBuilder again
      /// and would otherwise recurse without end.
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

      /// <summary>
      /// Resets by pointing back at the shared default instance; no list is cleared or allocated.
      /// </summary>
      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      /// <summary>
      /// A read-only result can be shared by both builders; an editable one is copied into a new
      /// builder, so later edits on either side stay separate.
      /// </summary>
      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override configuration DefaultInstanceForType {
        get { return global::FrameWork.Data.AudioControl.configuration.DefaultInstance; }
      }

      /// <summary>
      /// Freezes the lists and marks the builder read-only, so the message is handed out as is and
      /// the next edit on this builder copies it first. Repeated calls with no edits in between
      /// return the same instance.
      /// </summary>
      public override configuration BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      /// <summary>
      /// Messages of any other type are passed to the base class implementation.
      /// </summary>
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is configuration) {
          return MergeFrom((configuration) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(configuration other) {
        // Merging the shared empty message is a no-op and avoids a needless copy.
        if (other == global::FrameWork.Data.AudioControl.configuration.DefaultInstance) return this;
        PrepareBuilder();
        // Repeated fields merge by appending: merging a message with 2 inputs into a builder
        // holding 3 gives 5, in order.
        if (other.input_.Count != 0) {
          result.input_.Add(other.input_);
        }
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      /// <summary>
      /// Reads tags until the stream ends or an end-group tag appears; the end-group case returns
      /// control when this message is read as a group inside another message.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          // A zero tag that comes with a name is name-based input. The name is translated to its
          // wire tag, and unknown names are skipped as unknown fields.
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
              // A zero tag with no name is not a valid field key.
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              // Unrecognized tags go to ParseUnknownField instead of failing the parse.
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              break;
            }
            case 802: {
              // Each occurrence of tag 802 reads one input_stream and appends it to the list.
              input.ReadMessageArray(tag, field_name, result.input_, global::FrameWork.Data.AudioControl.configuration.Types.input_stream.DefaultInstance, extensionRegistry);
              break;
            }
          }
        }

        return this;
      }


      /// <summary>
      /// Calls PrepareBuilder, so the returned list is this builder's own editable copy. The count
      /// and get accessors below read result without copying.
      /// </summary>
      public pbc::IPopsicleList<global::FrameWork.Data.AudioControl.configuration.Types.input_stream> InputList {
        get { return PrepareBuilder().input_; }
      }
      public int InputCount {
        get { return result.InputCount; }
      }
      public global::FrameWork.Data.AudioControl.configuration.Types.input_stream GetInput(int index) {
        return result.GetInput(index);
      }
      /// <summary>
      /// Replaces the element at index, so the index must lie within the current list; a null value
      /// throws before any copying.
      /// </summary>
      public Builder SetInput(int index, global::FrameWork.Data.AudioControl.configuration.Types.input_stream value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.input_[index] = value;
        return this;
      }
      /// <summary>
      /// The given builder is built at once, so later edits to it do not reach this list.
      /// </summary>
      public Builder SetInput(int index, global::FrameWork.Data.AudioControl.configuration.Types.input_stream.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.input_[index] = builderForValue.Build();
        return this;
      }
      public Builder AddInput(global::FrameWork.Data.AudioControl.configuration.Types.input_stream value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.input_.Add(value);
        return this;
      }
      public Builder AddInput(global::FrameWork.Data.AudioControl.configuration.Types.input_stream.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.input_.Add(builderForValue.Build());
        return this;
      }
      public Builder AddRangeInput(scg::IEnumerable<global::FrameWork.Data.AudioControl.configuration.Types.input_stream> values) {
        PrepareBuilder();
        result.input_.Add(values);
        return this;
      }
      public Builder ClearInput() {
        PrepareBuilder();
        result.input_.Clear();
        return this;
      }
    }
    /// <summary>
    /// Reads the descriptor holder's static field so that class's type initializer runs before this
    /// message is used.
    /// </summary>
    static configuration() {
      object.ReferenceEquals(global::FrameWork.Data.AudioControl.AudioControlConfiguration.Descriptor, null);
    }
    public const int InputFieldNumber = 100;
    /// <summary>
    /// -1 marks the size as not yet computed; SerializedSize stores its result here.
    /// </summary>
    private int memoizedSerializedSize = -1;
    private pbc::PopsicleList<global::FrameWork.Data.AudioControl.configuration.Types.input_stream> input_ = new pbc::PopsicleList<global::FrameWork.Data.AudioControl.configuration.Types.input_stream>();
    /// <summary>
    /// Returns the backing list itself rather than a read-only wrapper.
    /// </summary>
    public scg::IList<global::FrameWork.Data.AudioControl.configuration.Types.input_stream> InputList {
      get { return input_; }
    }
    public int InputCount {
      get { return input_.Count; }
    }
    public global::FrameWork.Data.AudioControl.configuration.Types.input_stream GetInput(int index) {
      return input_[index];
    }

    /// <summary>
    /// There are no required fields, so every instance reports itself initialized.
    /// </summary>
    public override bool IsInitialized {
      get {
        return true;
      }
    }

    /// <summary>
    /// Reading SerializedSize first computes and caches the sizes before any bytes are written. An
    /// empty list writes nothing, so an empty configuration serializes to zero bytes.
    /// </summary>
    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _configurationFieldNames;
      if (input_.Count > 0) {
        output.WriteMessageArray(100, field_names[0], input_);
      }
    }

    /// <summary>
    /// Sums, for each element, the tag, length prefix and body as given by ComputeMessageSize for
    /// field 100; an empty list gives 0. The result is cached in memoizedSerializedSize.
    /// </summary>
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        foreach (global::FrameWork.Data.AudioControl.configuration.Types.input_stream element in InputList) {
          size += pb::CodedOutputStream.ComputeMessageSize(100, element);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }

    /// <summary>
    /// XORs the type hash with each element's hash, so the result does not depend on element order.
    /// Lists that Equals treats as equal therefore always hash the same.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      foreach(global::FrameWork.Data.AudioControl.configuration.Types.input_stream i in input_)
        hash ^= i.GetHashCode();
      return hash;
    }

    /// <summary>
    /// Equal only to another configuration with the same count and pairwise equal elements in the
    /// same order.
    /// </summary>
    public override bool Equals(object obj) {
      configuration other = obj as configuration;
      if (other == null) return false;
      if(input_.Count != other.input_.Count) return false;
      for(int ix=0; ix < input_.Count; ix++)
        if(!input_[ix].Equals(other.input_[ix])) return false;
      return true;
    }

    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("input", input_, writer);
    }

    /// <summary>
    /// Each ParseFrom creates a fresh builder, merges the data into it and returns the built
    /// message.
    /// </summary>
    public static configuration ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static configuration ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static configuration ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static configuration ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static configuration ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static configuration ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// The delimited forms first read a length prefix and parse only that many bytes, so several
    /// messages can follow each other in one stream.
    /// </summary>
    public static configuration ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    public static configuration ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
    }
    public static configuration ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static configuration ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// Freezes the list in place and returns this, so the default instance can be created and
    /// frozen in one expression.
    /// </summary>
    private configuration MakeReadOnly() {
      input_.MakeReadOnly();
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    /// <summary>
    /// The new builder shares this message until its first edit, when PrepareBuilder copies it.
    /// </summary>
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(configuration prototype) {
      return new Builder(prototype);
    }

    #region Nested types
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static class Types {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed class input_stream : pb::GeneratedMessageLite<input_stream, input_stream.Builder> {
        private input_stream() { }
        private static readonly input_stream defaultInstance = new input_stream().MakeReadOnly();
        /// <summary>
        /// Sorted in ordinal order for the binary search in MergeFrom; the name at index i pairs
        /// with the tag at the same index.
        /// </summary>
        private static readonly string[] _inputStreamFieldNames = new string[] { "audio_level", "mute" };
        /// <summary>
        /// 165 is field 20 with wire type 5, a fixed 32-bit float (20 * 8 + 5). 240 is field 30
        /// with wire type 0, a varint (30 * 8 + 0).
        /// </summary>
        private static readonly uint[] _inputStreamFieldTags = new uint[] { 165, 240 };

        public static input_stream DefaultInstance {
          get { return defaultInstance; }
        }

        public override input_stream DefaultInstanceForType {
          get { return DefaultInstance; }
        }

        protected override input_stream ThisMessage {
          get { return this; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed class Builder : pb::GeneratedBuilderLite<input_stream, Builder> {
          private bool resultIsReadOnly;
          private input_stream result;

          protected override Builder ThisBuilder {
            get { return this; }
          }

          public Builder() {
            result = DefaultInstance;
            resultIsReadOnly = true;
          }

          internal Builder(input_stream cloneFrom) {
            result = cloneFrom;
            resultIsReadOnly = true;
          }

          /// <summary>
          /// Same copy-on-write step as in configuration's builder: a shared result is replaced by
          /// a fresh copy before any edit, and the flag is cleared first so the nested MergeFrom
          /// does not recurse.
          /// </summary>
          private input_stream PrepareBuilder() {
            if (resultIsReadOnly) {
              input_stream original = result;
              result = new input_stream();
              resultIsReadOnly = false;
              MergeFrom(original);
            }
            return result;
          }

          public override bool IsInitialized {
            get { return result.IsInitialized; }
          }

          protected override input_stream MessageBeingBuilt {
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

          public override input_stream DefaultInstanceForType {
            get { return global::FrameWork.Data.AudioControl.configuration.Types.input_stream.DefaultInstance; }
          }

          /// <summary>
          /// Freezes both lists and returns the message; later edits on this builder copy it first.
          /// </summary>
          public override input_stream BuildPartial() {
            if (resultIsReadOnly) {
              return result;
            }
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }

          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is input_stream) {
              return MergeFrom((input_stream) other);
            } else {
              base.MergeFrom(other);
              return this;
            }
          }

          /// <summary>
          /// Appends to both repeated lists; the default instance is skipped by reference.
          /// </summary>
          public override Builder MergeFrom(input_stream other) {
            if (other == global::FrameWork.Data.AudioControl.configuration.Types.input_stream.DefaultInstance) return this;
            PrepareBuilder();
            if (other.audioLevel_.Count != 0) {
              result.audioLevel_.Add(other.audioLevel_);
            }
            if (other.mute_.Count != 0) {
              result.mute_.Add(other.mute_);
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
                int field_ordinal = global::System.Array.BinarySearch(_inputStreamFieldNames, field_name, global::System.StringComparer.Ordinal);
                if(field_ordinal >= 0)
                  tag = _inputStreamFieldTags[field_ordinal];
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
                // 162 and 242 are the same two fields with wire type 2, the packed form (20 * 8 +
                // 2 and 30 * 8 + 2). Packed and unpacked encodings are both accepted, and both
                // append to the same list.
                case 162:
                case 165: {
                  input.ReadFloatArray(tag, field_name, result.audioLevel_);
                  break;
                }
                case 240:
                case 242: {
                  input.ReadBoolArray(tag, field_name, result.mute_);
                  break;
                }
              }
            }
            
            return this;
          }
          
          
          /// <summary>
          /// Returns the builder's editable list after PrepareBuilder; the message-side lists below
          /// are wrapped read-only instead.
          /// </summary>
          public pbc::IPopsicleList<float> AudioLevelList {
            get { return PrepareBuilder().audioLevel_; }
          }
          public int AudioLevelCount {
            get { return result.AudioLevelCount; }
          }
          public float GetAudioLevel(int index) {
            return result.GetAudioLevel(index);
          }
          /// <summary>
          /// Overwrites an existing entry, so index must be below AudioLevelCount.
          /// </summary>
          public Builder SetAudioLevel(int index, float value) {
            PrepareBuilder();
            result.audioLevel_[index] = value;
            return this;
          }
          public Builder AddAudioLevel(float value) {
            PrepareBuilder();
            result.audioLevel_.Add(value);
            return this;
          }
          public Builder AddRangeAudioLevel(scg::IEnumerable<float> values) {
            PrepareBuilder();
            result.audioLevel_.Add(values);
            return this;
          }
          public Builder ClearAudioLevel() {
            PrepareBuilder();
            result.audioLevel_.Clear();
            return this;
          }
          
          public pbc::IPopsicleList<bool> MuteList {
            get { return PrepareBuilder().mute_; }
          }
          public int MuteCount {
            get { return result.MuteCount; }
          }
          public bool GetMute(int index) {
            return result.GetMute(index);
          }
          /// <summary>
          /// Overwrites an existing flag, so index must be below MuteCount.
          /// </summary>
          public Builder SetMute(int index, bool value) {
            PrepareBuilder();
            result.mute_[index] = value;
            return this;
          }
          public Builder AddMute(bool value) {
            PrepareBuilder();
            result.mute_.Add(value);
            return this;
          }
          public Builder AddRangeMute(scg::IEnumerable<bool> values) {
            PrepareBuilder();
            result.mute_.Add(values);
            return this;
          }
          public Builder ClearMute() {
            PrepareBuilder();
            result.mute_.Clear();
            return this;
          }
        }
        /// <summary>
        /// Triggers initialization of the descriptor holder class, as configuration's static
        /// constructor does.
        /// </summary>
        static input_stream() {
          object.ReferenceEquals(global::FrameWork.Data.AudioControl.AudioControlConfiguration.Descriptor, null);
        }

        public const int AudioLevelFieldNumber = 20;
        public const int MuteFieldNumber = 30;
        private int memoizedSerializedSize = -1;
        private pbc::PopsicleList<float> audioLevel_ = new pbc::PopsicleList<float>();
        public scg::IList<float> AudioLevelList {
          // Wrapped read-only, so callers holding a built message cannot edit its values.
          get { return pbc::Lists.AsReadOnly(audioLevel_); }
        }
        public int AudioLevelCount {
          get { return audioLevel_.Count; }
        }
        public float GetAudioLevel(int index) {
          return audioLevel_[index];
        }
        private pbc::PopsicleList<bool> mute_ = new pbc::PopsicleList<bool>();
        public scg::IList<bool> MuteList {
          get { return pbc::Lists.AsReadOnly(mute_); }
        }
        public int MuteCount {
          get { return mute_.Count; }
        }
        public bool GetMute(int index) {
          return mute_[index];
        }

        public override bool IsInitialized {
          get {
            return true;
          }
        }

        public override void WriteTo(pb::ICodedOutputStream output) {
          int size = SerializedSize;
          string[] field_names = _inputStreamFieldNames;
          if (audioLevel_.Count > 0) {
            output.WriteFloatArray(20, field_names[0], audioLevel_);
          }
          if (mute_.Count > 0) {
            output.WriteBoolArray(30, field_names[1], mute_);
          }
        }

        /// <summary>
        /// Counts every value as unpacked. Each float takes 4 bytes and each bool 1 byte, and each
        /// value also gets a 2-byte key, because tags 165 and 240 are above 127 and need two varint
        /// bytes. For 3 levels and 2 mute flags: 3 * (4 + 2) + 2 * (1 + 2) = 24.
        /// </summary>
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;
            
            size = 0;
            {
              int dataSize = 0;
              dataSize = 4 * audioLevel_.Count;
              size += dataSize;
              size += 2 * audioLevel_.Count;
            }
            {
              int dataSize = 0;
              dataSize = 1 * mute_.Count;
              size += dataSize;
              size += 2 * mute_.Count;
            }
            memoizedSerializedSize = size;
            return size;
          }
        }

        /// <summary>
        /// Order-independent XOR over both lists, combined with the type hash.
        /// </summary>
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
          foreach(float i in audioLevel_)
            hash ^= i.GetHashCode();
          foreach(bool i in mute_)
            hash ^= i.GetHashCode();
          return hash;
        }

        /// <summary>
        /// Compares both lists element by element in order. float.Equals treats two NaN values as
        /// equal, so NaN levels do not break equality.
        /// </summary>
        public override bool Equals(object obj) {
          input_stream other = obj as input_stream;
          if (other == null) return false;
          if(audioLevel_.Count != other.audioLevel_.Count) return false;
          for(int ix=0; ix < audioLevel_.Count; ix++)
            if(!audioLevel_[ix].Equals(other.audioLevel_[ix])) return false;
          if(mute_.Count != other.mute_.Count) return false;
          for(int ix=0; ix < mute_.Count; ix++)
            if(!mute_[ix].Equals(other.mute_[ix])) return false;
          return true;
        }

        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("audio_level", audioLevel_, writer);
          PrintField("mute", mute_, writer);
        }

        public static input_stream ParseFrom(pb::ByteString data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static input_stream ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static input_stream ParseFrom(byte[] data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static input_stream ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static input_stream ParseFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static input_stream ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        public static input_stream ParseDelimitedFrom(global::System.IO.Stream input) {
          return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
        }
        public static input_stream ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
        }
        public static input_stream ParseFrom(pb::ICodedInputStream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static input_stream ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        /// <summary>
        /// Freezes both lists; called when the default instance is created and when a builder hands
        /// out its result.
        /// </summary>
        private input_stream MakeReadOnly() {
          audioLevel_.MakeReadOnly();
          mute_.MakeReadOnly();
          return this;
        }

        public static Builder CreateBuilder() { return new Builder(); }
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(input_stream prototype) {
          return new Builder(prototype);
        }
      }
    }
    #endregion
    
  }
  
  #endregion
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static class AudioControlConfiguration {
    /// <summary>
    /// Always null; the static constructors above read it only to trigger this class's
    /// initialization.
    /// </summary>
    internal static readonly object Descriptor = null;
    /// <summary>
    /// Empty, so no extensions are added to the registry.
    /// </summary>
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
  }
}

#endregion Designer generated code
