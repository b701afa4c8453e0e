/*
 * Models input settings as Protocol Buffers lite messages: a top-level input_settings holds two
 * repeated lists of nested messages, video_input_type and audio_input_type. Each message type is
 * immutable and comes with a mutable Builder. Parsing creates a fresh Builder, merges the input
 * tag by tag, then builds. Writing walks the fields in field-number order once SerializedSize has
 * been computed and cached. A Builder shares a read-only message until its first change, then
 * copies it in PrepareBuilder, and BuildPartial freezes the copy's lists before handing it out.
 * Single values track presence with has-flags and lists with their length; merging, writing,
 * hashing and Equals all follow that presence.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;
namespace FrameWork.Data.Ext.Input {
  #region Messages
  /// <summary>
  /// Top-level message with only two repeated message fields, video_inputs (field 100) and
  /// audio_inputs (field 110). With no single-valued fields, its only state is the contents of the
  /// two lists.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class input_settings : pb::GeneratedMessageLite<input_settings, input_settings.Builder> {
    /// <summary>
    /// Private, so instances come only from the static default and from Builder.PrepareBuilder,
    /// which creates blank ones to fill.
    /// </summary>
    private input_settings() { }
    /// <summary>
    /// One shared empty message whose lists are frozen when the type loads. Every new Builder
    /// starts from it, and MergeFrom compares against it to skip work when merging an empty
    /// default.
    /// </summary>
    private static readonly input_settings defaultInstance = new input_settings().MakeReadOnly();
    /// <summary>
    /// Sorted in ordinal order because MergeFrom looks names up with Array.BinarySearch.
    /// _inputSettingsFieldTags is parallel to it, so index i in one array belongs to index i in the
    /// other.
    /// </summary>
    private static readonly string[] _inputSettingsFieldNames = new string[] { "audio_inputs", "video_inputs" };
    /// <summary>
    /// Each tag is the field number shifted left three bits plus the wire type, which is 2
    /// (length-delimited) for nested messages. audio_inputs gives 110 * 8 + 2 = 882 and
    /// video_inputs gives 100 * 8 + 2 = 802, in the same order as the names above.
    /// </summary>
    private static readonly uint[] _inputSettingsFieldTags = new uint[] { 882, 802 };
    
    public const int VideoInputsFieldNumber = 100;
    /// <summary>
    /// Backing list for video_inputs. It stays editable while a Builder owns this message, and
    /// MakeReadOnly freezes it when the message is built.
    /// </summary>
    private pbc::PopsicleList<global::FrameWork.Data.Ext.Input.input_settings.Types.video_input_type> videoInputs_ = new pbc::PopsicleList<global::FrameWork.Data.Ext.Input.input_settings.Types.video_input_type>();
    /// <summary>
    /// Returns the backing list itself, not a read-only wrapper as the nested string lists do. A
    /// built message therefore relies on MakeReadOnly having frozen the list.
    /// </summary>
    public scg::IList<global::FrameWork.Data.Ext.Input.input_settings.Types.video_input_type> VideoInputsList {
      get { return videoInputs_; }
    }
    public int VideoInputsCount {
      get { return videoInputs_.Count; }
    }
    /// <summary>
    /// The index must lie in 0..VideoInputsCount-1; the list indexer handles any other value.
    /// </summary>
    public global::FrameWork.Data.Ext.Input.input_settings.Types.video_input_type GetVideoInputs(int index) {
      return videoInputs_[index];
    }
    
    public const int AudioInputsFieldNumber = 110;
    /// <summary>
    /// Backing list for audio_inputs. It follows the same ownership and freezing rules as
    /// videoInputs_.
    /// </summary>
    private pbc::PopsicleList<global::FrameWork.Data.Ext.Input.input_settings.Types.audio_input_type> audioInputs_ = new pbc::PopsicleList<global::FrameWork.Data.Ext.Input.input_settings.Types.audio_input_type>();
    public scg::IList<global::FrameWork.Data.Ext.Input.input_settings.Types.audio_input_type> AudioInputsList {
      get { return audioInputs_; }
    }
    public int AudioInputsCount {
      get { return audioInputs_.Count; }
    }
    public global::FrameWork.Data.Ext.Input.input_settings.Types.audio_input_type GetAudioInputs(int index) {
      return audioInputs_[index];
    }
    
    /// <summary>
    /// Returns the same object on every call, so code can compare a message against it, as
    /// Builder.MergeFrom does.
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
    
    /// <summary>
    /// No field here is required, so every instance counts as complete and no parse or build can
    /// fail this check.
    /// </summary>
    public override bool IsInitialized {
      get {
        return true;
      }
    }
    
    /// <summary>
    /// Writes video_inputs before audio_inputs, in field-number order. Empty lists are skipped, so
    /// a message with both lists empty writes zero bytes.
    /// </summary>
    public override void WriteTo(pb::ICodedOutputStream output) {
      // Reading SerializedSize fills memoizedSerializedSize before any bytes are written. The
      // local variable is not read again.
      int size = SerializedSize;
      // field_names is indexed by sorted name position, not by field order. video_inputs is at
      // index 1 and audio_inputs at index 0.
      string[] field_names = _inputSettingsFieldNames;
      if (videoInputs_.Count > 0) {
        // Each element goes out as its own record: tag 802, a varint length, then the element's
        // bytes.
        output.WriteMessageArray(100, field_names[1], videoInputs_);
      }
      if (audioInputs_.Count > 0) {
        // Audio elements follow the same record layout under tag 882.
        output.WriteMessageArray(110, field_names[0], audioInputs_);
      }
    }
    
    /// <summary>
    /// -1 marks the size as not yet computed, because a real size is always zero or more.
    /// </summary>
    private int memoizedSerializedSize = -1;
    /// <summary>
    /// Computes the size once and caches it. The cache is never cleared, so the value is only right
    /// if the lists do not change after the first read.
    /// </summary>
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        foreach (global::FrameWork.Data.Ext.Input.input_settings.Types.video_input_type element in VideoInputsList) {
          // ComputeMessageSize counts the tag, the length prefix and the body. An element of 10
          // bytes costs 2 bytes for tag 802 (two varint bytes), 1 byte for the length 10, and 10
          // bytes of body, 13 in total.
          size += pb::CodedOutputStream.ComputeMessageSize(100, element);
        }
        foreach (global::FrameWork.Data.Ext.Input.input_settings.Types.audio_input_type element in AudioInputsList) {
          size += pb::CodedOutputStream.ComputeMessageSize(110, element);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }
    
    /// <summary>
    /// Starts from the type's hash and XORs in the hash of every element of both lists, so two
    /// messages that Equals accepts get the same hash. XOR ignores order, which can only add
    /// collisions; it never breaks agreement with Equals.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      foreach(global::FrameWork.Data.Ext.Input.input_settings.Types.video_input_type i in videoInputs_)
        hash ^= i.GetHashCode();
      foreach(global::FrameWork.Data.Ext.Input.input_settings.Types.audio_input_type i in audioInputs_)
        hash ^= i.GetHashCode();
      return hash;
    }
    
    /// <summary>
    /// Returns false for null or for another type. Otherwise the lists are compared element by
    /// element in order, so the same elements in a different order are unequal.
    /// </summary>
    public override bool Equals(object obj) {
      input_settings other = obj as input_settings;
      if (other == null)
        return false;
      if (videoInputs_.Count != other.videoInputs_.Count) return false;
      for (int ix = 0; ix < videoInputs_.Count; ix++)
        if (!videoInputs_[ix].Equals(other.videoInputs_[ix])) return false;
      if (audioInputs_.Count != other.audioInputs_.Count) return false;
      for (int ix = 0; ix < audioInputs_.Count; ix++)
        if (!audioInputs_[ix].Equals(other.audioInputs_[ix])) return false;
      return true;
    }
    /// <summary>
    /// Prints through the base PrintField helper under the wire names, with video_inputs first to
    /// match the write order.
    /// </summary>
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("video_inputs", videoInputs_, writer);
      PrintField("audio_inputs", audioInputs_, writer);
    }
    #region Parsing Static methods
    /// <summary>
    /// Every ParseFrom overload starts a fresh Builder, merges the input into it and calls
    /// BuildParsed. The overloads differ only in the input source and in whether an
    /// ExtensionRegistry is passed.
    /// </summary>
    public static input_settings ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static input_settings ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// A byte array is read from its start to its end as one whole message.
    /// </summary>
    public static input_settings ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static input_settings ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// A plain stream is read until it ends, so the message must be the stream's last content.
    /// </summary>
    public static input_settings ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static input_settings ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// Reads one message preceded by a varint length, so several messages written back to back,
    /// each with its own length, can be read one after another.
    /// </summary>
    public static input_settings ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static input_settings ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// Reads from a coded stream that is already positioned. The Builder's loop stops when the
    /// stream ends or when it meets an end-group tag.
    /// </summary>
    public static input_settings ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static input_settings ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    #endregion
    /// <summary>
    /// Freezes both lists in place and returns the same object. It runs once for the default
    /// instance and again from each BuildPartial that finishes a private copy.
    /// </summary>
    private input_settings MakeReadOnly() {
      videoInputs_.MakeReadOnly();
      audioInputs_.MakeReadOnly();
      return this;
    }
    
    /// <summary>
    /// A new Builder starts on the shared default and copies nothing until its first change.
    /// </summary>
    public static Builder CreateBuilder() { return new Builder(); }
    /// <summary>
    /// The returned builder shares this message. Its first change copies the message, so this
    /// instance stays as it is.
    /// </summary>
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    /// <summary>
    /// Wraps prototype without copying it. The copy happens inside the builder only when a change
    /// is first made.
    /// </summary>
    public static Builder CreateBuilder(input_settings prototype) {
      return new Builder(prototype);
    }
    
    /// <summary>
    /// Copy-on-write builder. result points to a read-only message (the default, a prototype or one
    /// already built) until a mutator calls PrepareBuilder, which swaps in a private copy.
    /// BuildPartial freezes that copy and marks it read-only again, so the next change copies once
    /// more.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class Builder : pb::GeneratedBuilderLite<input_settings, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      /// <summary>
      /// Starts on the shared default and marks it read-only, so the first mutation must copy it.
      /// </summary>
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      /// <summary>
      /// Shares cloneFrom without copying. Because resultIsReadOnly is set, the first change copies
      /// it, and cloneFrom is never edited through this builder.
      /// </summary>
      internal Builder(input_settings cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }
      
      /// <summary>
      /// True while result may also be held elsewhere: as the default, as a prototype, or as a
      /// message already returned. Every mutating path checks it through PrepareBuilder.
      /// </summary>
      private bool resultIsReadOnly;
      private input_settings result;
      
      /// <summary>
      /// Before the first change, swaps the shared message for a blank one and merges the old
      /// contents into it. The flag is cleared before MergeFrom because MergeFrom calls
      /// PrepareBuilder again, and with the flag still set that call would recurse. Starting from
      /// DefaultInstance, MergeFrom returns at once and leaves a new empty message.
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
      
      /// <summary>
      /// Reads result directly. Checking completeness changes nothing, so no copy is needed.
      /// </summary>
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      
      /// <summary>
      /// Base-class code asks for this when it needs a writable message, so reading it forces the
      /// copy.
      /// </summary>
      protected override input_settings MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }
      
      /// <summary>
      /// Points back at the shared default instead of emptying the lists. A message already
      /// returned by BuildPartial therefore keeps its contents.
      /// </summary>
      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }
      
      /// <summary>
      /// Two builders may share a read-only result. A private, still-editable result is instead
      /// copied through MergeFrom, so the two builders never edit the same lists.
      /// </summary>
      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }
      
      public override input_settings DefaultInstanceForType {
        get { return global::FrameWork.Data.Ext.Input.input_settings.DefaultInstance; }
      }
      
      /// <summary>
      /// If result is already read-only, it is returned as is, so building twice in a row gives the
      /// same object. Otherwise the lists are frozen and the flag is set, so later edits through
      /// this builder copy first.
      /// </summary>
      public override input_settings BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      
      /// <summary>
      /// A message of this same type takes the field-wise merge below. Any other message type goes
      /// to the base class.
      /// </summary>
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is input_settings) {
          return MergeFrom((input_settings) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      /// <summary>
      /// Appends the other message's elements after the current ones and replaces nothing. Merging
      /// a message with 2 video inputs into a builder holding 1 leaves 3. Merging the default
      /// instance returns before PrepareBuilder, so nothing is copied.
      /// </summary>
      public override Builder MergeFrom(input_settings other) {
        if (other == global::FrameWork.Data.Ext.Input.input_settings.DefaultInstance) return this;
        PrepareBuilder();
        if (other.videoInputs_.Count != 0) {
          // Adding a whole list appends all of its elements in their order.
          result.videoInputs_.Add(other.videoInputs_);
        }
        if (other.audioInputs_.Count != 0) {
          result.audioInputs_.Add(other.audioInputs_);
        }
        return this;
      }
      
      /// <summary>
      /// Passes the empty registry, so no extension fields are registered for this read.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      /// <summary>
      /// Reads tag after tag until the input ends. Each element read is appended, so merging the
      /// same bytes twice doubles both lists.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          // A stream that reports fields by name returns tag 0 along with the name. The name is
          // looked up in the sorted array and replaced by its wire tag. An unknown name goes to
          // ParseUnknownField, and the loop moves on.
          if(tag == 0 && field_name != null) {
            // BinarySearch only works because _inputSettingsFieldNames is kept in ordinal order. A
            // name added out of order could be missed.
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
              // Tag 0 without a name is not a valid field in the wire format, so parsing stops
              // with an exception.
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              // An end-group tag ends this message when it is being read as a group inside another
              // message. Control returns to the caller, which continues after the group.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              // Any tag not listed below goes to ParseUnknownField instead of failing, so input
              // that carries extra fields still parses.
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              break;
            }
            case 802: {
              // Tag 802 is field 100, length-delimited. ReadMessageArray parses each element from
              // the video_input_type default prototype and appends it to the list.
              input.ReadMessageArray(tag, field_name, result.videoInputs_, global::FrameWork.Data.Ext.Input.input_settings.Types.video_input_type.DefaultInstance, extensionRegistry);
              break;
            }
            case 882: {
              // Tag 882 is field 110. Each element is parsed from the audio_input_type default
              // prototype and appended.
              input.ReadMessageArray(tag, field_name, result.audioInputs_, global::FrameWork.Data.Ext.Input.input_settings.Types.audio_input_type.DefaultInstance, extensionRegistry);
              break;
            }
          }
        }
        // The loop ends when ReadTag reports the end of input.
        return this;
      }
      
      
      #region Repeated fields
      
      /// <summary>
      /// Calls PrepareBuilder first, so the live list returned belongs to this builder's private
      /// copy. Editing that list edits the message being built.
      /// </summary>
      public pbc::IPopsicleList<global::FrameWork.Data.Ext.Input.input_settings.Types.video_input_type> VideoInputsList {
        get { return PrepareBuilder().videoInputs_; }
      }
      /// <summary>
      /// Reads without copying, because counting changes nothing.
      /// </summary>
      public int VideoInputsCount {
        get { return result.VideoInputsCount; }
      }
      public global::FrameWork.Data.Ext.Input.input_settings.Types.video_input_type GetVideoInputs(int index) {
        return result.GetVideoInputs(index);
      }
      /// <summary>
      /// A null value is rejected before PrepareBuilder, so a bad argument leaves the builder
      /// unchanged. The index must already exist: Set replaces an element and does not grow the
      /// list.
      /// </summary>
      public Builder SetVideoInputs(int index, global::FrameWork.Data.Ext.Input.input_settings.Types.video_input_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.videoInputs_[index] = value;
        return this;
      }
      /// <summary>
      /// Stores the message that builderForValue builds at this moment, not the builder object.
      /// </summary>
      public Builder SetVideoInputs(int index, global::FrameWork.Data.Ext.Input.input_settings.Types.video_input_type.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.videoInputs_[index] = builderForValue.Build();
        return this;
      }
      /// <summary>
      /// Appends at the end after the null check. Order of addition is the order written and
      /// compared.
      /// </summary>
      public Builder AddVideoInputs(global::FrameWork.Data.Ext.Input.input_settings.Types.video_input_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.videoInputs_.Add(value);
        return this;
      }
      public Builder AddVideoInputs(global::FrameWork.Data.Ext.Input.input_settings.Types.video_input_type.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.videoInputs_.Add(builderForValue.Build());
        return this;
      }
      /// <summary>
      /// Appends the values in enumeration order after PrepareBuilder has made the list private.
      /// </summary>
      public Builder AddRangeVideoInputs(scg::IEnumerable<global::FrameWork.Data.Ext.Input.input_settings.Types.video_input_type> values) {
        PrepareBuilder();
        result.videoInputs_.Add(values);
        return this;
      }
      /// <summary>
      /// Empties only video_inputs and leaves audio_inputs as it is. PrepareBuilder runs first, so
      /// a shared or already built message keeps its elements.
      /// </summary>
      public Builder ClearVideoInputs() {
        PrepareBuilder();
        result.videoInputs_.Clear();
        return this;
      }
      
      /// <summary>
      /// Live audio list of the private copy. Like VideoInputsList, getting it forces the copy.
      /// </summary>
      public pbc::IPopsicleList<global::FrameWork.Data.Ext.Input.input_settings.Types.audio_input_type> AudioInputsList {
        get { return PrepareBuilder().audioInputs_; }
      }
      public int AudioInputsCount {
        get { return result.AudioInputsCount; }
      }
      public global::FrameWork.Data.Ext.Input.input_settings.Types.audio_input_type GetAudioInputs(int index) {
        return result.GetAudioInputs(index);
      }
      /// <summary>
      /// Replaces an existing audio element. The null check runs before any copy is made.
      /// </summary>
      public Builder SetAudioInputs(int index, global::FrameWork.Data.Ext.Input.input_settings.Types.audio_input_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.audioInputs_[index] = value;
        return this;
      }
      public Builder SetAudioInputs(int index, global::FrameWork.Data.Ext.Input.input_settings.Types.audio_input_type.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.audioInputs_[index] = builderForValue.Build();
        return this;
      }
      /// <summary>
      /// Appends one audio element after the null check.
      /// </summary>
      public Builder AddAudioInputs(global::FrameWork.Data.Ext.Input.input_settings.Types.audio_input_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.audioInputs_.Add(value);
        return this;
      }
      public Builder AddAudioInputs(global::FrameWork.Data.Ext.Input.input_settings.Types.audio_input_type.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.audioInputs_.Add(builderForValue.Build());
        return this;
      }
      /// <summary>
      /// Appends every audio element from values, in order.
      /// </summary>
      public Builder AddRangeAudioInputs(scg::IEnumerable<global::FrameWork.Data.Ext.Input.input_settings.Types.audio_input_type> values) {
        PrepareBuilder();
        result.audioInputs_.Add(values);
        return this;
      }
      /// <summary>
      /// Empties only audio_inputs and leaves the video list untouched.
      /// </summary>
      public Builder ClearAudioInputs() {
        PrepareBuilder();
        result.audioInputs_.Clear();
        return this;
      }
      #endregion
      
    }
    /// <summary>
    /// Reads ExtInput.Descriptor so that class's static setup runs before this type is used. The
    /// comparison result is thrown away; only the access matters.
    /// </summary>
    static input_settings() {
      object.ReferenceEquals(global::FrameWork.Data.Ext.Input.ExtInput.Descriptor, null);
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static class Types {
      /// <summary>
      /// One video input. It has six single-valued fields with has-flags (name, manufacturer,
      /// available, format_no, tally_program, tally_preview) and three repeated fields
      /// (format_names, fc3_destination, switcher_rows).
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed class video_input_type : pb::GeneratedMessageLite<video_input_type, video_input_type.Builder> {
        private video_input_type() { }
        /// <summary>
        /// Shared empty instance with its three lists frozen. It is the prototype for parsing
        /// elements of input_settings.video_inputs.
        /// </summary>
        private static readonly video_input_type defaultInstance = new video_input_type().MakeReadOnly();
        /// <summary>
        /// Kept in ordinal order for BinarySearch: format_names sorts before format_no, and
        /// tally_preview before tally_program. _videoInputTypeFieldTags is parallel to this array.
        /// </summary>
        private static readonly string[] _videoInputTypeFieldNames = new string[] { "available", "fc3_destination", "format_names", "format_no", "manufacturer", "name", "switcher_rows", "tally_preview", "tally_program" };
        /// <summary>
        /// Each tag is the field number times 8 plus the wire type. available is 115 * 8 + 0 = 920,
        /// format_no is 120 * 8 = 960, switcher_rows is 140 * 8 = 1120 (unpacked varint),
        /// tally_program is 1200 and tally_preview is 1208. Strings use type 2, as in name = 100 *
        /// 8 + 2 = 802.
        /// </summary>
        private static readonly uint[] _videoInputTypeFieldTags = new uint[] { 920, 1042, 882, 960, 810, 802, 1120, 1208, 1200 };
        
        public const int NameFieldNumber = 100;
        /// <summary>
        /// Presence is tracked apart from the value, so a Name set to its default value still
        /// counts as set and is still written.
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
        private pbc::PopsicleList<string> formatNames_ = new pbc::PopsicleList<string>();
        /// <summary>
        /// Wrapped read-only here, unlike input_settings, whose message lists are returned
        /// directly.
        /// </summary>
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
        /// <summary>
        /// The flag separates "false because set to false" from "never set". Only the first of the
        /// two is written.
        /// </summary>
        private bool hasAvailable;
        private bool available_ = false;
        public bool HasAvailable {
          get { return hasAvailable; }
        }
        public bool Available {
          get { return available_; }
        }
        
        public const int FormatNoFieldNumber = 120;
        /// <summary>
        /// A format_no of 0 that was set is written, while an unset one is not, even though both
        /// read back as 0.
        /// </summary>
        private bool hasFormatNo;
        private int formatNo_ = 0;
        public bool HasFormatNo {
          get { return hasFormatNo; }
        }
        public int FormatNo {
          get { return formatNo_; }
        }
        
        public const int Fc3DestinationFieldNumber = 130;
        private pbc::PopsicleList<string> fc3Destination_ = new pbc::PopsicleList<string>();
        public scg::IList<string> Fc3DestinationList {
          get { return pbc::Lists.AsReadOnly(fc3Destination_); }
        }
        public int Fc3DestinationCount {
          get { return fc3Destination_.Count; }
        }
        public string GetFc3Destination(int index) {
          return fc3Destination_[index];
        }
        
        public const int SwitcherRowsFieldNumber = 140;
        /// <summary>
        /// Repeated int32 values. They are read in either unpacked or packed form and written
        /// unpacked, one tag per element.
        /// </summary>
        private pbc::PopsicleList<int> switcherRows_ = new pbc::PopsicleList<int>();
        public scg::IList<int> SwitcherRowsList {
          get { return pbc::Lists.AsReadOnly(switcherRows_); }
        }
        public int SwitcherRowsCount {
          get { return switcherRows_.Count; }
        }
        public int GetSwitcherRows(int index) {
          return switcherRows_[index];
        }
        
        public const int TallyProgramFieldNumber = 150;
        private bool hasTallyProgram;
        private bool tallyProgram_ = false;
        public bool HasTallyProgram {
          get { return hasTallyProgram; }
        }
        public bool TallyProgram {
          get { return tallyProgram_; }
        }
        
        public const int TallyPreviewFieldNumber = 151;
        private bool hasTallyPreview;
        private bool tallyPreview_ = false;
        public bool HasTallyPreview {
          get { return hasTallyPreview; }
        }
        public bool TallyPreview {
          get { return tallyPreview_; }
        }
        
        public static video_input_type DefaultInstance {
          get { return defaultInstance; }
        }
        
        public override video_input_type DefaultInstanceForType {
          get { return DefaultInstance; }
        }
        
        protected override video_input_type ThisMessage {
          get { return this; }
        }
        
        /// <summary>
        /// No required fields, so every instance counts as complete.
        /// </summary>
        public override bool IsInitialized {
          get {
            return true;
          }
        }
        
        /// <summary>
        /// Writes the set fields in field-number order from 100 to 151. Unset single fields and
        /// empty lists produce no bytes.
        /// </summary>
        public override void WriteTo(pb::ICodedOutputStream output) {
          int size = SerializedSize;
          // Indexes follow the sorted names, not field order: name is index 5, manufacturer 4 and
          // tally_program 8.
          string[] field_names = _videoInputTypeFieldNames;
          if (hasName) {
            output.WriteString(100, field_names[5], Name);
          }
          if (hasManufacturer) {
            output.WriteString(101, field_names[4], Manufacturer);
          }
          if (formatNames_.Count > 0) {
            output.WriteStringArray(110, field_names[2], formatNames_);
          }
          if (hasAvailable) {
            output.WriteBool(115, field_names[0], Available);
          }
          if (hasFormatNo) {
            output.WriteInt32(120, field_names[3], FormatNo);
          }
          if (fc3Destination_.Count > 0) {
            output.WriteStringArray(130, field_names[1], fc3Destination_);
          }
          if (switcherRows_.Count > 0) {
            // WriteInt32Array writes one tag plus one varint per element, not a packed block. This
            // matches the 2-byte tag per element counted in SerializedSize.
            output.WriteInt32Array(140, field_names[6], switcherRows_);
          }
          if (hasTallyProgram) {
            output.WriteBool(150, field_names[8], TallyProgram);
          }
          if (hasTallyPreview) {
            output.WriteBool(151, field_names[7], TallyPreview);
          }
        }
        
        private int memoizedSerializedSize = -1;
        /// <summary>
        /// The size is cached on first read, like the outer message's, so it is only right if the
        /// message does not change afterwards.
        /// </summary>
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
              // Each string costs a length prefix plus its UTF-8 bytes, and each element also pays
              // a 2-byte tag because 882 takes two varint bytes. For ["a", "bc"]: (1+1) + (1+2) =
              // 5 data bytes, plus 2 * 2 = 4 tag bytes, giving 9.
              int dataSize = 0;
              foreach (string element in FormatNamesList) {
                dataSize += pb::CodedOutputStream.ComputeStringSizeNoTag(element);
              }
              size += dataSize;
              // The 2 is the encoded length of tag 882. A field number above 2047 would give a tag
              // of 16384 or more, which needs 3 bytes, so this constant must follow any change of
              // field number.
              size += 2 * formatNames_.Count;
            }
            if (hasAvailable) {
              size += pb::CodedOutputStream.ComputeBoolSize(115, Available);
            }
            if (hasFormatNo) {
              size += pb::CodedOutputStream.ComputeInt32Size(120, FormatNo);
            }
            {
              int dataSize = 0;
              foreach (string element in Fc3DestinationList) {
                dataSize += pb::CodedOutputStream.ComputeStringSizeNoTag(element);
              }
              size += dataSize;
              size += 2 * fc3Destination_.Count;
            }
            {
              // Each int is a varint of 1 to 5 bytes when non-negative, and 10 bytes when
              // negative. [1, 300] gives 1 + 2 = 3 data bytes, plus 2 * 2 = 4 tag bytes, giving 7.
              int dataSize = 0;
              foreach (int element in SwitcherRowsList) {
                dataSize += pb::CodedOutputStream.ComputeInt32SizeNoTag(element);
              }
              size += dataSize;
              size += 2 * switcherRows_.Count;
            }
            if (hasTallyProgram) {
              size += pb::CodedOutputStream.ComputeBoolSize(150, TallyProgram);
            }
            if (hasTallyPreview) {
              size += pb::CodedOutputStream.ComputeBoolSize(151, TallyPreview);
            }
            memoizedSerializedSize = size;
            return size;
          }
        }
        
        /// <summary>
        /// Only set fields and list elements are hashed. This matches Equals, which ignores the
        /// stored values of unset fields.
        /// </summary>
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
          if (hasName) hash ^= Name.GetHashCode();
          if (hasManufacturer) hash ^= Manufacturer.GetHashCode();
          foreach(string i in formatNames_)
            hash ^= i.GetHashCode();
          if (hasAvailable) hash ^= Available.GetHashCode();
          if (hasFormatNo) hash ^= FormatNo.GetHashCode();
          foreach(string i in fc3Destination_)
            hash ^= i.GetHashCode();
          foreach(int i in switcherRows_)
            hash ^= i.GetHashCode();
          if (hasTallyProgram) hash ^= TallyProgram.GetHashCode();
          if (hasTallyPreview) hash ^= TallyPreview.GetHashCode();
          return hash;
        }
        
        /// <summary>
        /// Has-flags must agree before values are compared, so two unset fields are equal whatever
        /// they store. Lists are compared by length first, then element by element in order.
        /// </summary>
        public override bool Equals(object obj) {
          video_input_type other = obj as video_input_type;
          if (other == null) return false;
          if (hasName != other.hasName || (hasName && !Name.Equals(other.Name))) return false;
          if (hasManufacturer != other.hasManufacturer || (hasManufacturer && !Manufacturer.Equals(other.Manufacturer))) return false;
          if (formatNames_.Count != other.formatNames_.Count) return false;
          for (int ix = 0; ix < formatNames_.Count; ix++)
            if (!formatNames_[ix].Equals(other.formatNames_[ix])) return false;
          if (hasAvailable != other.hasAvailable || (hasAvailable && !Available.Equals(other.Available))) return false;
          if (hasFormatNo != other.hasFormatNo || (hasFormatNo && !FormatNo.Equals(other.FormatNo))) return false;
          if (fc3Destination_.Count != other.fc3Destination_.Count) return false;
          for (int ix = 0; ix < fc3Destination_.Count; ix++)
            if (!fc3Destination_[ix].Equals(other.fc3Destination_[ix])) return false;
          if (switcherRows_.Count != other.switcherRows_.Count) return false;
          for (int ix = 0; ix < switcherRows_.Count; ix++)
            if (!switcherRows_[ix].Equals(other.switcherRows_[ix])) return false;
          if (hasTallyProgram != other.hasTallyProgram || (hasTallyProgram && !TallyProgram.Equals(other.TallyProgram))) return false;
          if (hasTallyPreview != other.hasTallyPreview || (hasTallyPreview && !TallyPreview.Equals(other.TallyPreview))) return false;
          return true;
        }
        /// <summary>
        /// Prints in field-number order. The has-flags let PrintField leave out unset single
        /// fields.
        /// </summary>
        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("name", hasName, Name, writer);
          PrintField("manufacturer", hasManufacturer, Manufacturer, writer);
          PrintField("format_names", formatNames_, writer);
          PrintField("available", hasAvailable, Available, writer);
          PrintField("format_no", hasFormatNo, FormatNo, writer);
          PrintField("fc3_destination", fc3Destination_, writer);
          PrintField("switcher_rows", switcherRows_, writer);
          PrintField("tally_program", hasTallyProgram, TallyProgram, writer);
          PrintField("tally_preview", hasTallyPreview, TallyPreview, writer);
        }
        #region Parsing Static methods
        /// <summary>
        /// Same flow as the outer ParseFrom overloads: fresh Builder, merge, BuildParsed. A single
        /// video input can be parsed on its own this way.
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
        /// Reads one video input preceded by a varint length, which allows several inputs written
        /// back to back to be read in turn.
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
        #endregion
        /// <summary>
        /// Freezes the three lists. Scalar fields have no setters on the message itself, so only
        /// the lists need freezing.
        /// </summary>
        private video_input_type MakeReadOnly() {
          formatNames_.MakeReadOnly();
          fc3Destination_.MakeReadOnly();
          switcherRows_.MakeReadOnly();
          return this;
        }
        
        public static Builder CreateBuilder() { return new Builder(); }
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        /// <summary>
        /// Wraps prototype without copying it. The first change through the builder copies it.
        /// </summary>
        public static Builder CreateBuilder(video_input_type prototype) {
          return new Builder(prototype);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed class Builder : pb::GeneratedBuilderLite<video_input_type, Builder> {
          protected override Builder ThisBuilder {
            get { return this; }
          }
          public Builder() {
            result = DefaultInstance;
            resultIsReadOnly = true;
          }
          internal Builder(video_input_type cloneFrom) {
            result = cloneFrom;
            resultIsReadOnly = true;
          }
          
          private bool resultIsReadOnly;
          private video_input_type result;
          
          /// <summary>
          /// Copies on the first change by replaying the original's set fields through MergeFrom,
          /// so the has-flags carry over to the copy. The flag is cleared first so the nested
          /// PrepareBuilder call does not recurse.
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
          
          public override bool IsInitialized {
            get { return result.IsInitialized; }
          }
          
          protected override video_input_type MessageBeingBuilt {
            get { return PrepareBuilder(); }
          }
          
          /// <summary>
          /// Returns to the shared default instead of clearing fields, so a message that was
          /// already built keeps its values.
          /// </summary>
          public override Builder Clear() {
            result = DefaultInstance;
            resultIsReadOnly = true;
            return this;
          }
          
          /// <summary>
          /// A read-only result can be shared between the two builders. An editable one is copied
          /// so that later edits stay separate.
          /// </summary>
          public override Builder Clone() {
            if (resultIsReadOnly) {
              return new Builder(result);
            } else {
              return new Builder().MergeFrom(result);
            }
          }
          
          public override video_input_type DefaultInstanceForType {
            get { return global::FrameWork.Data.Ext.Input.input_settings.Types.video_input_type.DefaultInstance; }
          }
          
          /// <summary>
          /// Returns result at once if it is already read-only. Otherwise it freezes the lists, and
          /// the builder's next change starts a new copy.
          /// </summary>
          public override video_input_type BuildPartial() {
            if (resultIsReadOnly) {
              return result;
            }
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }
          
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is video_input_type) {
              return MergeFrom((video_input_type) other);
            } else {
              base.MergeFrom(other);
              return this;
            }
          }
          
          /// <summary>
          /// A single field is taken from other only when it is set there, and then it overwrites
          /// ours; fields unset in other leave ours alone. Lists append. If ours has Name "A" and
          /// FormatNo 3, and other has only Name "B", the result has Name "B" and FormatNo 3.
          /// </summary>
          public override Builder MergeFrom(video_input_type other) {
            if (other == global::FrameWork.Data.Ext.Input.input_settings.Types.video_input_type.DefaultInstance) return this;
            PrepareBuilder();
            if (other.HasName) {
              // Goes through the Name setter, so SetName's null check and flag update apply here
              // too.
              Name = other.Name;
            }
            if (other.HasManufacturer) {
              Manufacturer = other.Manufacturer;
            }
            if (other.formatNames_.Count != 0) {
              // Appends other's format names after ours; duplicates are kept.
              result.formatNames_.Add(other.formatNames_);
            }
            if (other.HasAvailable) {
              Available = other.Available;
            }
            if (other.HasFormatNo) {
              FormatNo = other.FormatNo;
            }
            if (other.fc3Destination_.Count != 0) {
              result.fc3Destination_.Add(other.fc3Destination_);
            }
            if (other.switcherRows_.Count != 0) {
              // Appends other's switcher rows after ours, keeping order and duplicates.
              result.switcherRows_.Add(other.switcherRows_);
            }
            if (other.HasTallyProgram) {
              TallyProgram = other.TallyProgram;
            }
            if (other.HasTallyPreview) {
              TallyPreview = other.TallyPreview;
            }
            return this;
          }
          
          public override Builder MergeFrom(pb::ICodedInputStream input) {
            return MergeFrom(input, pb::ExtensionRegistry.Empty);
          }
          
          /// <summary>
          /// Reads tags until the input ends. Single fields keep the last value read, and repeated
          /// fields append every occurrence.
          /// </summary>
          public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            PrepareBuilder();
            uint tag;
            string field_name;
            while (input.ReadTag(out tag, out field_name)) {
              // Named input is mapped to its wire tag by looking the name up in the sorted name
              // array. An unknown name goes to ParseUnknownField.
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
                  // ReadString returns whether a value was read, and that result becomes the
                  // presence flag.
                  result.hasName = input.ReadString(ref result.name_);
                  break;
                }
                case 810: {
                  result.hasManufacturer = input.ReadString(ref result.manufacturer_);
                  break;
                }
                case 882: {
                  // Each occurrence of tag 882 appends strings to formatNames_, and repeated
                  // occurrences build up in order.
                  input.ReadStringArray(tag, field_name, result.formatNames_);
                  break;
                }
                case 920: {
                  // Tag 920 is field 115 as a varint. The bool is stored and marked present.
                  result.hasAvailable = input.ReadBool(ref result.available_);
                  break;
                }
                case 960: {
                  // Tag 960 is field 120 as a varint. A later occurrence overwrites an earlier
                  // one.
                  result.hasFormatNo = input.ReadInt32(ref result.formatNo_);
                  break;
                }
                case 1042: {
                  input.ReadStringArray(tag, field_name, result.fc3Destination_);
                  break;
                }
                // 1120 is the unpacked varint form and 1122 = 140 * 8 + 2 is the packed,
                // length-delimited form. Both are accepted, and ReadInt32Array appends to
                // switcherRows_.
                case 1120:
                case 1122: {
                  input.ReadInt32Array(tag, field_name, result.switcherRows_);
                  break;
                }
                case 1200: {
                  // Tag 1200 is field 150. Its presence is set from the read result.
                  result.hasTallyProgram = input.ReadBool(ref result.tallyProgram_);
                  break;
                }
                case 1208: {
                  // Tag 1208 is field 151. It is handled the same way as tally_program.
                  result.hasTallyPreview = input.ReadBool(ref result.tallyPreview_);
                  break;
                }
              }
            }
            return this;
          }
          
          /// <summary>
          /// Reads the flag without copying, because queries do not change the message.
          /// </summary>
          public bool HasName {
            get { return result.hasName; }
          }
          public string Name {
            get { return result.Name; }
            set { SetName(value); }
          }
          /// <summary>
          /// Rejects null first, then copies if the message is shared, then sets the flag and the
          /// value together, so the two stay in step.
          /// </summary>
          public Builder SetName(string value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasName = true;
            result.name_ = value;
            return this;
          }
          /// <summary>
          /// Resets both the flag and the value to their defaults, so the field is no longer
          /// written, hashed or compared.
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
          /// <summary>
          /// Same order as SetName: null check, copy if shared, then flag and value.
          /// </summary>
          public Builder SetManufacturer(string value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasManufacturer = true;
            result.manufacturer_ = value;
            return this;
          }
          /// <summary>
          /// Unsets manufacturer and puts the value back to its default.
          /// </summary>
          public Builder ClearManufacturer() {
            PrepareBuilder();
            result.hasManufacturer = false;
            result.manufacturer_ = "";
            return this;
          }
          
          #region Repeated fields
          
          /// <summary>
          /// Returns the live list of the private copy, so editing it changes the message being
          /// built.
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
          /// Replaces the string at an existing index. A null value is rejected before any copy is
          /// made.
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
          /// Appends every string from values, in enumeration order.
          /// </summary>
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
          #endregion
          
          public bool HasAvailable {
            get { return result.hasAvailable; }
          }
          public bool Available {
            get { return result.Available; }
            set { SetAvailable(value); }
          }
          /// <summary>
          /// Storing false still marks the field as present, so WriteTo emits it. ClearAvailable is
          /// what removes the field.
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
          /// Any int is stored, including negatives, which encode as 10-byte varints.
          /// </summary>
          public Builder SetFormatNo(int value) {
            PrepareBuilder();
            result.hasFormatNo = true;
            result.formatNo_ = value;
            return this;
          }
          /// <summary>
          /// Resets format_no to unset with value 0, so the field is left out of the output.
          /// </summary>
          public Builder ClearFormatNo() {
            PrepareBuilder();
            result.hasFormatNo = false;
            result.formatNo_ = 0;
            return this;
          }
          
          #region Repeated fields
          
          public pbc::IPopsicleList<string> Fc3DestinationList {
            get { return PrepareBuilder().fc3Destination_; }
          }
          public int Fc3DestinationCount {
            get { return result.Fc3DestinationCount; }
          }
          public string GetFc3Destination(int index) {
            return result.GetFc3Destination(index);
          }
          /// <summary>
          /// Replaces an existing fc3_destination entry after the null check.
          /// </summary>
          public Builder SetFc3Destination(int index, string value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.fc3Destination_[index] = value;
            return this;
          }
          public Builder AddFc3Destination(string value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.fc3Destination_.Add(value);
            return this;
          }
          /// <summary>
          /// Appends every entry from values, in order.
          /// </summary>
          public Builder AddRangeFc3Destination(scg::IEnumerable<string> values) {
            PrepareBuilder();
            result.fc3Destination_.Add(values);
            return this;
          }
          public Builder ClearFc3Destination() {
            PrepareBuilder();
            result.fc3Destination_.Clear();
            return this;
          }
          #endregion
          
          #region Repeated fields
          
          /// <summary>
          /// Returns the live switcher rows list of the private copy.
          /// </summary>
          public pbc::IPopsicleList<int> SwitcherRowsList {
            get { return PrepareBuilder().switcherRows_; }
          }
          public int SwitcherRowsCount {
            get { return result.SwitcherRowsCount; }
          }
          public int GetSwitcherRows(int index) {
            return result.GetSwitcherRows(index);
          }
          /// <summary>
          /// No null check is needed because the values are ints. The index must already exist.
          /// </summary>
          public Builder SetSwitcherRows(int index, int value) {
            PrepareBuilder();
            result.switcherRows_[index] = value;
            return this;
          }
          public Builder AddSwitcherRows(int value) {
            PrepareBuilder();
            result.switcherRows_.Add(value);
            return this;
          }
          /// <summary>
          /// Appends the ints in enumeration order. Each one becomes its own tagged record when
          /// written.
          /// </summary>
          public Builder AddRangeSwitcherRows(scg::IEnumerable<int> values) {
            PrepareBuilder();
            result.switcherRows_.Add(values);
            return this;
          }
          public Builder ClearSwitcherRows() {
            PrepareBuilder();
            result.switcherRows_.Clear();
            return this;
          }
          #endregion
          
          public bool HasTallyProgram {
            get { return result.hasTallyProgram; }
          }
          public bool TallyProgram {
            get { return result.TallyProgram; }
            set { SetTallyProgram(value); }
          }
          /// <summary>
          /// Setting false still marks the field present, just as SetAvailable does.
          /// </summary>
          public Builder SetTallyProgram(bool value) {
            PrepareBuilder();
            result.hasTallyProgram = true;
            result.tallyProgram_ = value;
            return this;
          }
          public Builder ClearTallyProgram() {
            PrepareBuilder();
            result.hasTallyProgram = false;
            result.tallyProgram_ = false;
            return this;
          }
          
          public bool HasTallyPreview {
            get { return result.hasTallyPreview; }
          }
          public bool TallyPreview {
            get { return result.TallyPreview; }
            set { SetTallyPreview(value); }
          }
          /// <summary>
          /// Sets the value together with the flag, so even false is written.
          /// </summary>
          public Builder SetTallyPreview(bool value) {
            PrepareBuilder();
            result.hasTallyPreview = true;
            result.tallyPreview_ = value;
            return this;
          }
          /// <summary>
          /// Clearing removes the field from output, equality and hashing.
          /// </summary>
          public Builder ClearTallyPreview() {
            PrepareBuilder();
            result.hasTallyPreview = false;
            result.tallyPreview_ = false;
            return this;
          }
        }
        /// <summary>
        /// Performs the same ExtInput.Descriptor access as the outer type, so using this nested
        /// type on its own still triggers that setup.
        /// </summary>
        static video_input_type() {
          object.ReferenceEquals(global::FrameWork.Data.Ext.Input.ExtInput.Descriptor, null);
        }
      }
      
      /// <summary>
      /// One audio input. Its first six fields share the numbers and tags of video_input_type; in
      /// place of switcher_rows and the tally flags it has three float gains numbered 140 to 142.
      /// Field 140 here is therefore a float, not a list of ints.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed class audio_input_type : pb::GeneratedMessageLite<audio_input_type, audio_input_type.Builder> {
        private audio_input_type() { }
        /// <summary>
        /// Shared empty prototype, used when parsing elements of input_settings.audio_inputs.
        /// </summary>
        private static readonly audio_input_type defaultInstance = new audio_input_type().MakeReadOnly();
        /// <summary>
        /// In ordinal order, audio_gain_db sorts before audio_gain_db_left, which sorts before
        /// audio_gain_db_right, because a shorter prefix sorts first.
        /// </summary>
        private static readonly string[] _audioInputTypeFieldNames = new string[] { "audio_gain_db", "audio_gain_db_left", "audio_gain_db_right", "available", "fc3_destination", "format_names", "format_no", "manufacturer", "name" };
        /// <summary>
        /// Floats use wire type 5 (fixed 32 bits): 140 * 8 + 5 = 1125, 141 * 8 + 5 = 1133 and 142 *
        /// 8 + 5 = 1141. The other tags match video_input_type.
        /// </summary>
        private static readonly uint[] _audioInputTypeFieldTags = new uint[] { 1125, 1133, 1141, 920, 1042, 882, 960, 810, 802 };
        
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
        private bool available_ = false;
        public bool HasAvailable {
          get { return hasAvailable; }
        }
        public bool Available {
          get { return available_; }
        }
        
        public const int FormatNoFieldNumber = 120;
        private bool hasFormatNo;
        private int formatNo_ = 0;
        public bool HasFormatNo {
          get { return hasFormatNo; }
        }
        public int FormatNo {
          get { return formatNo_; }
        }
        
        public const int Fc3DestinationFieldNumber = 130;
        private pbc::PopsicleList<string> fc3Destination_ = new pbc::PopsicleList<string>();
        public scg::IList<string> Fc3DestinationList {
          get { return pbc::Lists.AsReadOnly(fc3Destination_); }
        }
        public int Fc3DestinationCount {
          get { return fc3Destination_.Count; }
        }
        public string GetFc3Destination(int index) {
          return fc3Destination_[index];
        }
        
        public const int AudioGainDbFieldNumber = 140;
        /// <summary>
        /// Presence flag for the overall gain. A gain set to 0 is written; an unset gain is not.
        /// </summary>
        private bool hasAudioGainDb;
        private float audioGainDb_ = 0F;
        public bool HasAudioGainDb {
          get { return hasAudioGainDb; }
        }
        public float AudioGainDb {
          get { return audioGainDb_; }
        }
        
        public const int AudioGainDbLeftFieldNumber = 141;
        private bool hasAudioGainDbLeft;
        private float audioGainDbLeft_ = 0F;
        public bool HasAudioGainDbLeft {
          get { return hasAudioGainDbLeft; }
        }
        public float AudioGainDbLeft {
          get { return audioGainDbLeft_; }
        }
        
        public const int AudioGainDbRightFieldNumber = 142;
        private bool hasAudioGainDbRight;
        private float audioGainDbRight_ = 0F;
        public bool HasAudioGainDbRight {
          get { return hasAudioGainDbRight; }
        }
        public float AudioGainDbRight {
          get { return audioGainDbRight_; }
        }
        
        public static audio_input_type DefaultInstance {
          get { return defaultInstance; }
        }
        
        public override audio_input_type DefaultInstanceForType {
          get { return DefaultInstance; }
        }
        
        protected override audio_input_type ThisMessage {
          get { return this; }
        }
        
        public override bool IsInitialized {
          get {
            return true;
          }
        }
        
        /// <summary>
        /// Writes in field-number order. Here name is field_names[8], not 5 as in video_input_type,
        /// because the three gain names sort ahead of it.
        /// </summary>
        public override void WriteTo(pb::ICodedOutputStream output) {
          int size = SerializedSize;
          string[] field_names = _audioInputTypeFieldNames;
          if (hasName) {
            output.WriteString(100, field_names[8], Name);
          }
          if (hasManufacturer) {
            output.WriteString(101, field_names[7], Manufacturer);
          }
          if (formatNames_.Count > 0) {
            output.WriteStringArray(110, field_names[5], formatNames_);
          }
          if (hasAvailable) {
            output.WriteBool(115, field_names[3], Available);
          }
          if (hasFormatNo) {
            output.WriteInt32(120, field_names[6], FormatNo);
          }
          if (fc3Destination_.Count > 0) {
            output.WriteStringArray(130, field_names[4], fc3Destination_);
          }
          if (hasAudioGainDb) {
            // The float gains are written last because they carry the highest field numbers.
            output.WriteFloat(140, field_names[0], AudioGainDb);
          }
          if (hasAudioGainDbLeft) {
            output.WriteFloat(141, field_names[1], AudioGainDbLeft);
          }
          if (hasAudioGainDbRight) {
            output.WriteFloat(142, field_names[2], AudioGainDbRight);
          }
        }
        
        private int memoizedSerializedSize = -1;
        /// <summary>
        /// Cached on first read, like the other message types, so the message must not change
        /// afterwards.
        /// </summary>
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
              // As in video_input_type, tag 882 takes 2 bytes for each format name.
              size += 2 * formatNames_.Count;
            }
            if (hasAvailable) {
              size += pb::CodedOutputStream.ComputeBoolSize(115, Available);
            }
            if (hasFormatNo) {
              size += pb::CodedOutputStream.ComputeInt32Size(120, FormatNo);
            }
            {
              int dataSize = 0;
              foreach (string element in Fc3DestinationList) {
                dataSize += pb::CodedOutputStream.ComputeStringSizeNoTag(element);
              }
              size += dataSize;
              size += 2 * fc3Destination_.Count;
            }
            if (hasAudioGainDb) {
              // Each set gain costs a 2-byte tag (1125 is at least 128) plus a fixed 4 bytes, 6
              // bytes whatever its value.
              size += pb::CodedOutputStream.ComputeFloatSize(140, AudioGainDb);
            }
            if (hasAudioGainDbLeft) {
              size += pb::CodedOutputStream.ComputeFloatSize(141, AudioGainDbLeft);
            }
            if (hasAudioGainDbRight) {
              size += pb::CodedOutputStream.ComputeFloatSize(142, AudioGainDbRight);
            }
            memoizedSerializedSize = size;
            return size;
          }
        }
        
        /// <summary>
        /// Only set fields and list elements are hashed, in step with Equals.
        /// </summary>
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
          if (hasName) hash ^= Name.GetHashCode();
          if (hasManufacturer) hash ^= Manufacturer.GetHashCode();
          foreach(string i in formatNames_)
            hash ^= i.GetHashCode();
          if (hasAvailable) hash ^= Available.GetHashCode();
          if (hasFormatNo) hash ^= FormatNo.GetHashCode();
          foreach(string i in fc3Destination_)
            hash ^= i.GetHashCode();
          if (hasAudioGainDb) hash ^= AudioGainDb.GetHashCode();
          if (hasAudioGainDbLeft) hash ^= AudioGainDbLeft.GetHashCode();
          if (hasAudioGainDbRight) hash ^= AudioGainDbRight.GetHashCode();
          return hash;
        }
        
        /// <summary>
        /// Gains are compared with float.Equals, which treats NaN as equal to NaN, unlike the ==
        /// operator.
        /// </summary>
        public override bool Equals(object obj) {
          audio_input_type other = obj as audio_input_type;
          if (other == null) return false;
          if (hasName != other.hasName || (hasName && !Name.Equals(other.Name))) return false;
          if (hasManufacturer != other.hasManufacturer || (hasManufacturer && !Manufacturer.Equals(other.Manufacturer))) return false;
          if (formatNames_.Count != other.formatNames_.Count) return false;
          for (int ix = 0; ix < formatNames_.Count; ix++)
            if (!formatNames_[ix].Equals(other.formatNames_[ix])) return false;
          if (hasAvailable != other.hasAvailable || (hasAvailable && !Available.Equals(other.Available))) return false;
          if (hasFormatNo != other.hasFormatNo || (hasFormatNo && !FormatNo.Equals(other.FormatNo))) return false;
          if (fc3Destination_.Count != other.fc3Destination_.Count) return false;
          for (int ix = 0; ix < fc3Destination_.Count; ix++)
            if (!fc3Destination_[ix].Equals(other.fc3Destination_[ix])) return false;
          if (hasAudioGainDb != other.hasAudioGainDb || (hasAudioGainDb && !AudioGainDb.Equals(other.AudioGainDb))) return false;
          if (hasAudioGainDbLeft != other.hasAudioGainDbLeft || (hasAudioGainDbLeft && !AudioGainDbLeft.Equals(other.AudioGainDbLeft))) return false;
          if (hasAudioGainDbRight != other.hasAudioGainDbRight || (hasAudioGainDbRight && !AudioGainDbRight.Equals(other.AudioGainDbRight))) return false;
          return true;
        }
        /// <summary>
        /// Prints in field-number order, leaving out unset single fields.
        /// </summary>
        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("name", hasName, Name, writer);
          PrintField("manufacturer", hasManufacturer, Manufacturer, writer);
          PrintField("format_names", formatNames_, writer);
          PrintField("available", hasAvailable, Available, writer);
          PrintField("format_no", hasFormatNo, FormatNo, writer);
          PrintField("fc3_destination", fc3Destination_, writer);
          PrintField("audio_gain_db", hasAudioGainDb, AudioGainDb, writer);
          PrintField("audio_gain_db_left", hasAudioGainDbLeft, AudioGainDbLeft, writer);
          PrintField("audio_gain_db_right", hasAudioGainDbRight, AudioGainDbRight, writer);
        }
        #region Parsing Static methods
        /// <summary>
        /// Same parse flow as the other types: fresh Builder, merge, BuildParsed.
        /// </summary>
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
        #endregion
        /// <summary>
        /// Only two lists need freezing. The gains are plain fields with no setters on the message
        /// itself.
        /// </summary>
        private audio_input_type MakeReadOnly() {
          formatNames_.MakeReadOnly();
          fc3Destination_.MakeReadOnly();
          return this;
        }
        
        public static Builder CreateBuilder() { return new Builder(); }
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(audio_input_type prototype) {
          return new Builder(prototype);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed class Builder : pb::GeneratedBuilderLite<audio_input_type, Builder> {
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
          
          private bool resultIsReadOnly;
          private audio_input_type result;
          
          /// <summary>
          /// Copies on the first change and replays the original through MergeFrom. The flag is
          /// cleared first to stop recursion.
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
          
          /// <summary>
          /// Returns to the shared default, so any message already built is not touched.
          /// </summary>
          public override Builder Clear() {
            result = DefaultInstance;
            resultIsReadOnly = true;
            return this;
          }
          
          /// <summary>
          /// Shares a read-only result, or copies an editable one so the two builders stay
          /// separate.
          /// </summary>
          public override Builder Clone() {
            if (resultIsReadOnly) {
              return new Builder(result);
            } else {
              return new Builder().MergeFrom(result);
            }
          }
          
          public override audio_input_type DefaultInstanceForType {
            get { return global::FrameWork.Data.Ext.Input.input_settings.Types.audio_input_type.DefaultInstance; }
          }
          
          /// <summary>
          /// Freezes and marks read-only unless that has already happened.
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
          /// A gain that is set in other replaces ours even when it is 0, because presence, not
          /// value, decides. Lists append, as in the other MergeFrom methods.
          /// </summary>
          public override Builder MergeFrom(audio_input_type other) {
            if (other == global::FrameWork.Data.Ext.Input.input_settings.Types.audio_input_type.DefaultInstance) return this;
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
            if (other.fc3Destination_.Count != 0) {
              result.fc3Destination_.Add(other.fc3Destination_);
            }
            if (other.HasAudioGainDb) {
              AudioGainDb = other.AudioGainDb;
            }
            if (other.HasAudioGainDbLeft) {
              AudioGainDbLeft = other.AudioGainDbLeft;
            }
            if (other.HasAudioGainDbRight) {
              AudioGainDbRight = other.AudioGainDbRight;
            }
            return this;
          }
          
          public override Builder MergeFrom(pb::ICodedInputStream input) {
            return MergeFrom(input, pb::ExtensionRegistry.Empty);
          }
          
          /// <summary>
          /// Reads tags until the input ends. Single fields keep the last value read, and lists
          /// append.
          /// </summary>
          public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            PrepareBuilder();
            uint tag;
            string field_name;
            while (input.ReadTag(out tag, out field_name)) {
              if(tag == 0 && field_name != null) {
                // Maps a field name to its wire tag through the sorted name array, which is why
                // that array must stay in ordinal order.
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
                  // The read result becomes the presence flag for name.
                  result.hasName = input.ReadString(ref result.name_);
                  break;
                }
                case 810: {
                  result.hasManufacturer = input.ReadString(ref result.manufacturer_);
                  break;
                }
                case 882: {
                  // Each occurrence appends to formatNames_ in input order.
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
                  input.ReadStringArray(tag, field_name, result.fc3Destination_);
                  break;
                }
                case 1125: {
                  // ReadFloat reads four little-endian bytes into the field and reports whether it
                  // succeeded, which sets the flag.
                  result.hasAudioGainDb = input.ReadFloat(ref result.audioGainDb_);
                  break;
                }
                case 1133: {
                  // The left gain is read the same way under tag 1133.
                  result.hasAudioGainDbLeft = input.ReadFloat(ref result.audioGainDbLeft_);
                  break;
                }
                case 1141: {
                  // The right gain is read under tag 1141.
                  result.hasAudioGainDbRight = input.ReadFloat(ref result.audioGainDbRight_);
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
          /// <summary>
          /// Rejects null before copying, then sets the flag and the value together.
          /// </summary>
          public Builder SetName(string value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasName = true;
            result.name_ = value;
            return this;
          }
          /// <summary>
          /// Unsets name and restores its default value.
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
          /// <summary>
          /// Null check, copy if shared, then flag and value.
          /// </summary>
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
          
          #region Repeated fields
          
          /// <summary>
          /// Live format names list of the private copy.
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
          /// <summary>
          /// Appends one format name after the null check.
          /// </summary>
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
          #endregion
          
          public bool HasAvailable {
            get { return result.hasAvailable; }
          }
          public bool Available {
            get { return result.Available; }
            set { SetAvailable(value); }
          }
          /// <summary>
          /// Storing false still marks available as present.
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
          /// Stores any int and marks it present.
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
          
          #region Repeated fields
          
          /// <summary>
          /// Live fc3_destination list of the private copy.
          /// </summary>
          public pbc::IPopsicleList<string> Fc3DestinationList {
            get { return PrepareBuilder().fc3Destination_; }
          }
          public int Fc3DestinationCount {
            get { return result.Fc3DestinationCount; }
          }
          public string GetFc3Destination(int index) {
            return result.GetFc3Destination(index);
          }
          public Builder SetFc3Destination(int index, string value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.fc3Destination_[index] = value;
            return this;
          }
          /// <summary>
          /// Appends one entry after the null check.
          /// </summary>
          public Builder AddFc3Destination(string value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.fc3Destination_.Add(value);
            return this;
          }
          public Builder AddRangeFc3Destination(scg::IEnumerable<string> values) {
            PrepareBuilder();
            result.fc3Destination_.Add(values);
            return this;
          }
          public Builder ClearFc3Destination() {
            PrepareBuilder();
            result.fc3Destination_.Clear();
            return this;
          }
          #endregion
          
          public bool HasAudioGainDb {
            get { return result.hasAudioGainDb; }
          }
          public float AudioGainDb {
            get { return result.AudioGainDb; }
            set { SetAudioGainDb(value); }
          }
          /// <summary>
          /// Any float is stored as given, including negative values, NaN and infinity; no range
          /// check is made.
          /// </summary>
          public Builder SetAudioGainDb(float value) {
            PrepareBuilder();
            result.hasAudioGainDb = true;
            result.audioGainDb_ = value;
            return this;
          }
          /// <summary>
          /// Unsets the gain and resets it to 0, so it is no longer written or compared.
          /// </summary>
          public Builder ClearAudioGainDb() {
            PrepareBuilder();
            result.hasAudioGainDb = false;
            result.audioGainDb_ = 0F;
            return this;
          }
          
          public bool HasAudioGainDbLeft {
            get { return result.hasAudioGainDbLeft; }
          }
          public float AudioGainDbLeft {
            get { return result.AudioGainDbLeft; }
            set { SetAudioGainDbLeft(value); }
          }
          /// <summary>
          /// Sets the left gain and its flag together.
          /// </summary>
          public Builder SetAudioGainDbLeft(float value) {
            PrepareBuilder();
            result.hasAudioGainDbLeft = true;
            result.audioGainDbLeft_ = value;
            return this;
          }
          public Builder ClearAudioGainDbLeft() {
            PrepareBuilder();
            result.hasAudioGainDbLeft = false;
            result.audioGainDbLeft_ = 0F;
            return this;
          }
          
          public bool HasAudioGainDbRight {
            get { return result.hasAudioGainDbRight; }
          }
          public float AudioGainDbRight {
            get { return result.AudioGainDbRight; }
            set { SetAudioGainDbRight(value); }
          }
          /// <summary>
          /// Sets the right gain and its flag together.
          /// </summary>
          public Builder SetAudioGainDbRight(float value) {
            PrepareBuilder();
            result.hasAudioGainDbRight = true;
            result.audioGainDbRight_ = value;
            return this;
          }
          /// <summary>
          /// Unsets the right gain and restores 0.
          /// </summary>
          public Builder ClearAudioGainDbRight() {
            PrepareBuilder();
            result.hasAudioGainDbRight = false;
            result.audioGainDbRight_ = 0F;
            return this;
          }
        }
        /// <summary>
        /// Same ExtInput.Descriptor access, so that setup also runs when only this nested type is
        /// used.
        /// </summary>
        static audio_input_type() {
          object.ReferenceEquals(global::FrameWork.Data.Ext.Input.ExtInput.Descriptor, null);
        }
      }
    }
    
  }
  #endregion
  
}

#endregion Designer generated code
