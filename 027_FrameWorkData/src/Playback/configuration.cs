using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;
#region Designer generated code
namespace FrameWork.Data.Playback {
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class configuration : pb::GeneratedMessageLite<configuration, configuration.Builder> {
    /// <summary>
    /// A shared, frozen empty message. Builders start from it and compare against it by reference.
    /// </summary>
    private static readonly configuration defaultInstance = new configuration().MakeReadOnly();
    /// <summary>
    /// Kept in ordinal sorted order because the parser looks names up with Array.BinarySearch and
    /// StringComparer.Ordinal.
    /// </summary>
    private static readonly string[] _configurationFieldNames = new string[] { "players" };
    /// <summary>
    /// Tag 10 is field 1 with wire type 2 (length-delimited), that is 1&lt;&lt;3|2. It must stay at
    /// the same index as "players" in the name array.
    /// </summary>
    private static readonly uint[] _configurationFieldTags = new uint[] { 10 };
    
    public const int PlayersFieldNumber = 1;
    private pbc::PopsicleList<global::FrameWork.Data.Playback.configuration.Types.player_type> players_ = new pbc::PopsicleList<global::FrameWork.Data.Playback.configuration.Types.player_type>();
    
    private int memoizedSerializedSize = -1;
    
    /// <summary>
    /// Private so that instances come only from builders and the default instance.
    /// </summary>
    private configuration() {
      
    }
    
    // Default instance of the playback configuration type.
    public static configuration DefaultInstance {
      get { return defaultInstance; }
    }
    
    public override configuration DefaultInstanceForType {
      get { return DefaultInstance; }
    }
    
    protected override configuration ThisMessage {
      get { return this; }
    }
    
    // Array of playback settings for one or more media players.
    public scg::IList<global::FrameWork.Data.Playback.configuration.Types.player_type> PlayersList {
      get { return players_; }
    }
    
    // Array of playback settings for one or more media players.
    public int PlayersCount {
      get { return players_.Count; }
    }
    
    // Array of playback settings for one or more media players.
    public global::FrameWork.Data.Playback.configuration.Types.player_type GetPlayers(int index) {
      return players_[index];
    }
    
    public override bool IsInitialized {
      get {
       // There are no required fields, so every instance counts as complete and BuildParsed never
       // rejects input for missing fields.
       return true;
      }
    }
    
    public override void WriteTo(pb::ICodedOutputStream output) {
      // The result is unused, but reading it fills the memoized sizes of this message and its
      // nested messages before they are written with length prefixes.
      int size = SerializedSize;
      string[] field_names = _configurationFieldNames;
      // An empty list writes nothing, so parsing it back gives a configuration equal to the
      // default.
      if (players_.Count > 0) {
        output.WriteMessageArray(1, field_names[0], players_);
      }
    }
    
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        // -1 means not yet computed. The cache is only valid because a built message is not
        // changed again: builders copy before their first edit.
        if (size != -1) return size;
        
        size = 0;
        // An empty players list adds nothing, so an empty configuration serializes to zero bytes.
        foreach (global::FrameWork.Data.Playback.configuration.Types.player_type element in PlayersList) {
          // Each player adds its tag byte, a length prefix and its own memoized size.
          size += pb::CodedOutputStream.ComputeMessageSize(1, element);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }
    
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      foreach(global::FrameWork.Data.Playback.configuration.Types.player_type i in players_)
        hash ^= i.GetHashCode();
      return hash;
    }
    
    public override bool Equals(object obj) {
      configuration other = obj as configuration;
      if (other == null) return false;
      if (players_.Count != other.players_.Count) return false;
      // Players are compared in order, so the same players in a different order are not equal.
      for (int ix=0; ix < players_.Count; ix++)
        if (!players_[ix].Equals(other.players_[ix])) return false;
      return true;
    }
    
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("players", players_, writer);
    }
    #region Static Methods
    public static configuration ParseFrom(pb::ByteString data) {
      // BuildParsed finishes the parsed builder into a frozen message. The cast is needed because
      // MergeFrom returns the base builder type.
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
    public static configuration ParseDelimitedFrom(global::System.IO.Stream input) {
      // Reads a varint length prefix first, so several messages can be read one after another from
      // the same stream.
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static configuration ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    public static configuration ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static configuration ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// Locks the players list against further changes. This runs once, when a builder hands out its
    /// result.
    /// </summary>
    private configuration MakeReadOnly() {
      players_.MakeReadOnly();
      return this;
    }
    
    public static Builder CreateBuilder() { return new Builder(); }
    /// <summary>
    /// The new builder shares this instance until its first edit, so calling ToBuilder is cheap.
    /// </summary>
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(configuration prototype) {
      return new Builder(prototype);
    }
    #endregion
    
    static configuration() {
      // Touching the file descriptor forces the static initialization of the containing file type
      // before this type is used. The comparison result itself is discarded.
      object.ReferenceEquals(global::FrameWork.Data.Playback.PlaybackConfiguration.Descriptor, null);
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class Builder : pb::GeneratedBuilderLite<configuration, Builder> {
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
      
      private bool resultIsReadOnly;
      private configuration result;
      
      /// <summary>
      /// This is copy on write. A builder starts out sharing a read-only message, which is the
      /// default instance or a prototype. Before the first edit it allocates a fresh message and
      /// merges the old one in, so the shared instance and its memoized size are never touched.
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
      /// Points back at the shared default without allocating. The next edit makes a fresh copy.
      /// </summary>
      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }
      
      /// <summary>
      /// A frozen result can be shared by both builders, because each one copies on its next edit.
      /// A private result has to be merged into a new builder, so the two never share mutable
      /// lists.
      /// </summary>
      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }
      
      public override configuration DefaultInstanceForType {
        get { return global::FrameWork.Data.Playback.configuration.DefaultInstance; }
      }
      
      /// <summary>
      /// This freezes the message, locking its lists, and marks it shared. A later edit on this
      /// builder then works on a new copy instead of changing the returned message.
      /// </summary>
      public override configuration BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      
      public override Builder MergeFrom(pb::IMessageLite other) {
        // Any other message type is passed to the base implementation instead of being cast.
        if (other is configuration) {
          return MergeFrom((configuration) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      public override Builder MergeFrom(configuration other) {
        // A reference check against the default instance is a fast path. An empty source would add
        // nothing, and the builder is not forced to copy.
        if (other == global::FrameWork.Data.Playback.configuration.DefaultInstance) return this;
        PrepareBuilder();
        if (other.players_.Count != 0) {
          // Appends the source players after the existing ones. Merging never replaces or
          // de-duplicates entries.
          result.players_.Add(other.players_);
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
            // A zero tag with a field name comes from a reader that identifies fields by name. The
            // name is mapped back to its numeric tag so both kinds of input go through the same
            // switch. Names not found are skipped as unknown fields instead of failing the parse.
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
              // Tag 0 is never a valid field tag, so the input is rejected as corrupt.
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              // An end-group tag ends this message when it is read as a group, so parsing stops
              // here and leaves the rest of the input to the caller.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              break;
            }
            case 10: {
              // Players read from the stream are appended after any already in the builder.
              input.ReadMessageArray(tag, field_name, result.players_, global::FrameWork.Data.Playback.configuration.Types.player_type.DefaultInstance, extensionRegistry);
              break;
            }
          }
        }
        
        return this;
      }
      
      
      // Array of playback settings for one or more media players.
      public pbc::IPopsicleList<global::FrameWork.Data.Playback.configuration.Types.player_type> PlayersList {
        // Calling PrepareBuilder makes the builder own a private copy first. The returned list can
        // then be changed without affecting messages built earlier.
        get { return PrepareBuilder().players_; }
      }
      // Array of playback settings for one or more media players.
      public int PlayersCount {
        // Reads go straight to the current message without PrepareBuilder, so a read alone never
        // causes a copy.
        get { return result.PlayersCount; }
      }
      // Array of playback settings for one or more media players.
      public global::FrameWork.Data.Playback.configuration.Types.player_type GetPlayers(int index) {
        return result.GetPlayers(index);
      }
      // Array of playback settings for one or more media players.
      public Builder SetPlayers(int index, global::FrameWork.Data.Playback.configuration.Types.player_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        // index must already exist. This replaces an entry and never grows the list.
        result.players_[index] = value;
        return this;
      }
      // Array of playback settings for one or more media players.
      public Builder SetPlayers(int index, global::FrameWork.Data.Playback.configuration.Types.player_type.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        // The sub-builder is built at the time of the call. Later edits to that builder do not
        // show up here.
        result.players_[index] = builderForValue.Build();
        return this;
      }
      // Array of playback settings for one or more media players.
      public Builder AddPlayers(global::FrameWork.Data.Playback.configuration.Types.player_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.players_.Add(value);
        return this;
      }
      // Array of playback settings for one or more media players.
      public Builder AddPlayers(global::FrameWork.Data.Playback.configuration.Types.player_type.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.players_.Add(builderForValue.Build());
        return this;
      }
      // Array of playback settings for one or more media players.
      public Builder AddRangePlayers(scg::IEnumerable<global::FrameWork.Data.Playback.configuration.Types.player_type> values) {
        // The values are appended in order. An empty sequence changes nothing beyond the
        // copy-on-write step.
        PrepareBuilder();
        result.players_.Add(values);
        return this;
      }
      // Array of playback settings for one or more media players.
      public Builder ClearPlayers() {
        PrepareBuilder();
        result.players_.Clear();
        return this;
      }
    }
    #region Nested types
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static partial class Types {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed partial class player_type : pb::GeneratedMessageLite<player_type, player_type.Builder> {
        /// <summary>
        /// A frozen empty instance shared by all readers. MergeFrom treats a reference to it as
        /// nothing to merge.
        /// </summary>
        private static readonly player_type defaultInstance = new player_type().MakeReadOnly();
        private static readonly string[] _playerTypeFieldNames = new string[] { "audio_destinations", "filename", "loop", "play", "recue", "resend", "state", "stop", "video_destinations" };
        /// <summary>
        /// Tags line up index for index with _playerTypeFieldNames, which must stay in ordinal
        /// sorted order for the binary search. For example, state is field 7 length-delimited, so
        /// 7&lt;&lt;3|2 = 58, and play is field 2 varint, so 2&lt;&lt;3|0 = 16.
        /// </summary>
        private static readonly uint[] _playerTypeFieldTags = new uint[] { 74, 10, 32, 16, 40, 48, 58, 24, 66 };
        
        public const int FilenameFieldNumber = 1;
        private bool hasFilename;
        private string filename_ = "";
        
        public const int PlayFieldNumber = 2;
        private bool hasPlay;
        private bool play_;
        
        public const int StopFieldNumber = 3;
        private bool hasStop;
        private bool stop_;
        
        public const int LoopFieldNumber = 4;
        private bool hasLoop;
        private bool loop_;
        
        public const int RecueFieldNumber = 5;
        private bool hasRecue;
        private bool recue_;
        
        public const int ResendFieldNumber = 6;
        private bool hasResend;
        private bool resend_;
        
        public const int StateFieldNumber = 7;
        private bool hasState;
        private configuration.Types.player_type.Types.state_type state_;
        
        public const int VideoDestinationsFieldNumber = 8;
        private pbc::PopsicleList<string> videoDestinations_ = new pbc::PopsicleList<string>();
        
        public const int AudioDestinationsFieldNumber = 9;
        private pbc::PopsicleList<string> audioDestinations_ = new pbc::PopsicleList<string>();
        
        private int memoizedSerializedSize = -1;
        
        /// <summary>
        /// Only builders and the static default instance create player_type objects.
        /// </summary>
        private player_type() {
          
        }
        
        // Default instance of the player settings type.
        public static configuration.Types.player_type DefaultInstance {
          get { return defaultInstance; }
        }
        
        public override configuration.Types.player_type DefaultInstanceForType {
          get { return DefaultInstance; }
        }
        
        protected override configuration.Types.player_type ThisMessage {
          get { return this; }
        }
        
        // Filename of the media to be played. If this field is omitted in the configuration file
        // then the default of an empty string is used. This field is optional.
        public bool HasFilename {
          get { return hasFilename; }
        }
        // Filename of the media to be played. If this field is omitted in the configuration file
        // then the default of an empty string is used. This field is optional.
        public string Filename {
          get { return filename_; }
        }
        
        // Field that control the playing of the media. If this field is omitted in the configuration file
        // then this will use the default of false
        public bool HasPlay {
          get { return hasPlay; }
        }
        // Field that control the playing of the media. If this field is omitted in the configuration file
        // then this will use the default of false
        public bool Play {
          get { return play_; }
        }
        
        // Field that control the playing of the media. If this field is omitted in the configuration file
        // then this will use the default of false
        public bool HasStop {
          get { return hasStop; }
        }
        // Field that control the playing of the media. If this field is omitted in the configuration file
        // then this will use the default of false
        public bool Stop {
          get { return stop_; }
        }
        
        // Field that control the playing of the media. If this field is omitted in the configuration file
        // then this will use the default of false
        public bool HasLoop {
          get { return hasLoop; }
        }
        // Field that control the playing of the media. If this field is omitted in the configuration file
        // then this will use the default of false
        public bool Loop {
          get { return loop_; }
        }
        
        // Field that control the playing of the media. If this field is omitted in the configuration file
        // then this will use the default of false
        public bool HasRecue {
          get { return hasRecue; }
        }
        // Field that control the playing of the media. If this field is omitted in the configuration file
        // then this will use the default of false
        public bool Recue {
          get { return recue_; }
        }
        
        // Field that control the playing of the media. If this field is omitted in the configuration file
        // then this will use the default of false
        public bool HasResend {
          get { return hasResend; }
        }
        // Field that control the playing of the media. If this field is omitted in the configuration file
        // then this will use the default of false
        public bool Resend {
          get { return resend_; }
        }
        
        // Field that returns the state of the player
        public bool HasState {
          get { return hasState; }
        }
        // Field that returns the state of the player
        public global::FrameWork.Data.Playback.configuration.Types.player_type.Types.state_type State {
          // state_ is null until a state is set, and ClearState sets it back to null. The fallback
          // lets callers read nested fields without a null check. HasState is what tells an absent
          // state from an empty one.
          get { return state_ ?? global::FrameWork.Data.Playback.configuration.Types.player_type.Types.state_type.DefaultInstance; }
        }
        
        // Array of destinations that this players video will be routed to. If this array is not 
        // included in the configuration file then the default of zero is used. This is optional.
        public scg::IList<string> VideoDestinationsList {
          // Returns a read-only view so callers cannot change a built message. Builders expose the
          // mutable list through their own property.
          get { return pbc::Lists.AsReadOnly(videoDestinations_); }
        }
        // Array of destinations that this players video will be routed to. If this array is not 
        // included in the configuration file then the default of zero is used. This is optional.
        public int VideoDestinationsCount {
          get { return videoDestinations_.Count; }
        }
        // Array of destinations that this players video will be routed to. If this array is not 
        // included in the configuration file then the default of zero is used. This is optional.
        public string GetVideoDestinations(int index) {
          return videoDestinations_[index];
        }
        
        // Array of audio destinations that this players audio will be routed to. If this array
        // is not included in the configuration file then the default of zero is used. This is optional.
        public scg::IList<string> AudioDestinationsList {
          // This view is read-only. Edits go through the builder, which copies the message first.
          get { return pbc::Lists.AsReadOnly(audioDestinations_); }
        }
        // Array of audio destinations that this players audio will be routed to. If this array
        // is not included in the configuration file then the default of zero is used. This is optional.
        public int AudioDestinationsCount {
          get { return audioDestinations_.Count; }
        }
        // Array of audio destinations that this players audio will be routed to. If this array
        // is not included in the configuration file then the default of zero is used. This is optional.
        public string GetAudioDestinations(int index) {
          return audioDestinations_[index];
        }
        
        public override bool IsInitialized {
          get {
           // Every player field is optional, so validation always succeeds.
           return true;
          }
        }
        
        public override void WriteTo(pb::ICodedOutputStream output) {
          // Computing the size first caches it for this message and its nested state, whose length
          // prefix is written ahead of its bytes.
          int size = SerializedSize;
          string[] field_names = _playerTypeFieldNames;
          if (hasFilename) {
            // field_names is indexed by sorted position, not by field number. filename is index 1
            // in the sorted table, while play is index 3 and audio_destinations is index 0.
            output.WriteString(1, field_names[1], Filename);
          }
          if (hasPlay) {
            output.WriteBool(2, field_names[3], Play);
          }
          if (hasStop) {
            output.WriteBool(3, field_names[7], Stop);
          }
          if (hasLoop) {
            output.WriteBool(4, field_names[2], Loop);
          }
          if (hasRecue) {
            output.WriteBool(5, field_names[4], Recue);
          }
          if (hasResend) {
            output.WriteBool(6, field_names[5], Resend);
          }
          if (hasState) {
            output.WriteMessage(7, field_names[6], State);
          }
          // Empty lists are skipped. The parser then rebuilds an empty list, so round trips keep
          // equality.
          if (videoDestinations_.Count > 0) {
            output.WriteStringArray(8, field_names[8], videoDestinations_);
          }
          if (audioDestinations_.Count > 0) {
            output.WriteStringArray(9, field_names[0], audioDestinations_);
          }
        }
        
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            // -1 marks an empty cache. Every later call returns the first result, so this relies
            // on built instances not changing after the builder hands them out.
            if (size != -1) return size;
            
            size = 0;
            if (hasFilename) {
              size += pb::CodedOutputStream.ComputeStringSize(1, Filename);
            }
            if (hasPlay) {
              size += pb::CodedOutputStream.ComputeBoolSize(2, Play);
            }
            if (hasStop) {
              size += pb::CodedOutputStream.ComputeBoolSize(3, Stop);
            }
            if (hasLoop) {
              size += pb::CodedOutputStream.ComputeBoolSize(4, Loop);
            }
            if (hasRecue) {
              size += pb::CodedOutputStream.ComputeBoolSize(5, Recue);
            }
            if (hasResend) {
              size += pb::CodedOutputStream.ComputeBoolSize(6, Resend);
            }
            if (hasState) {
              size += pb::CodedOutputStream.ComputeMessageSize(7, State);
            }
            {
              int dataSize = 0;
              foreach (string element in VideoDestinationsList) {
                dataSize += pb::CodedOutputStream.ComputeStringSizeNoTag(element);
              }
              size += dataSize;
              // Adds one tag byte per element. This is exact only while the field number is below
              // 16, because a tag of 8<<3|2 = 66 fits in a single varint byte. For example, two
              // destinations "a" and "bc" cost (1+1) + (1+2) + 2 tags = 7 bytes.
              size += 1 * videoDestinations_.Count;
            }
            {
              int dataSize = 0;
              foreach (string element in AudioDestinationsList) {
                dataSize += pb::CodedOutputStream.ComputeStringSizeNoTag(element);
              }
              size += dataSize;
              // One tag byte per entry, since tag 9<<3|2 = 74 is below 128. For example, one
              // destination "out" costs 1 + 3 + 1 = 5 bytes.
              size += 1 * audioDestinations_.Count;
            }
            memoizedSerializedSize = size;
            return size;
          }
        }
        
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
          // Only fields that are present contribute, to match Equals, which ignores the values of
          // absent fields.
          if (hasFilename) hash ^= filename_.GetHashCode();
          if (hasPlay) hash ^= play_.GetHashCode();
          if (hasStop) hash ^= stop_.GetHashCode();
          if (hasLoop) hash ^= loop_.GetHashCode();
          if (hasRecue) hash ^= recue_.GetHashCode();
          if (hasResend) hash ^= resend_.GetHashCode();
          // XOR of element hashes ignores order, and equal pairs cancel out. Two identical
          // destinations contribute nothing, while Equals still compares element by element in
          // order. Equal messages always hash the same, but the reverse does not hold.
          if (hasState) hash ^= state_.GetHashCode();
          foreach(string i in videoDestinations_)
            hash ^= i.GetHashCode();
          foreach(string i in audioDestinations_)
            hash ^= i.GetHashCode();
          return hash;
        }
        
        public override bool Equals(object obj) {
          player_type other = obj as player_type;
          if (other == null) return false;
          // Presence is part of equality. A field explicitly set to its default, such as play =
          // false, differs from a field left unset.
          if (hasFilename != other.hasFilename || (hasFilename && !filename_.Equals(other.filename_))) return false;
          if (hasPlay != other.hasPlay || (hasPlay && !play_.Equals(other.play_))) return false;
          if (hasStop != other.hasStop || (hasStop && !stop_.Equals(other.stop_))) return false;
          if (hasLoop != other.hasLoop || (hasLoop && !loop_.Equals(other.loop_))) return false;
          if (hasRecue != other.hasRecue || (hasRecue && !recue_.Equals(other.recue_))) return false;
          if (hasResend != other.hasResend || (hasResend && !resend_.Equals(other.resend_))) return false;
          if (hasState != other.hasState || (hasState && !state_.Equals(other.state_))) return false;
          if (videoDestinations_.Count != other.videoDestinations_.Count) return false;
          // Destinations are compared in order, so reordering the routing targets makes two
          // players unequal.
          for (int ix=0; ix < videoDestinations_.Count; ix++)
            if (!videoDestinations_[ix].Equals(other.videoDestinations_[ix])) return false;
          if (audioDestinations_.Count != other.audioDestinations_.Count) return false;
          for (int ix=0; ix < audioDestinations_.Count; ix++)
            if (!audioDestinations_[ix].Equals(other.audioDestinations_[ix])) return false;
          return true;
        }
        
        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("filename", hasFilename, filename_, writer);
          PrintField("play", hasPlay, play_, writer);
          // Only fields marked present are printed. Repeated fields print one entry per element.
          PrintField("stop", hasStop, stop_, writer);
          PrintField("loop", hasLoop, loop_, writer);
          PrintField("recue", hasRecue, recue_, writer);
          PrintField("resend", hasResend, resend_, writer);
          PrintField("state", hasState, state_, writer);
          PrintField("video_destinations", videoDestinations_, writer);
          PrintField("audio_destinations", audioDestinations_, writer);
        }
        #region Static Methods
        public static player_type ParseFrom(pb::ByteString data) {
          // Parses into a fresh builder and freezes the result. The cast recovers the concrete
          // builder type from the base MergeFrom.
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static player_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static player_type ParseFrom(byte[] data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static player_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static player_type ParseFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static player_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        public static player_type ParseDelimitedFrom(global::System.IO.Stream input) {
          // Expects a length prefix in front of the message, as produced by delimited writing.
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
        }
        public static player_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
        }
        public static player_type ParseFrom(pb::ICodedInputStream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static player_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        /// <summary>
        /// Freezes both destination lists. state_ is frozen by its own builder when it is built.
        /// </summary>
        private player_type MakeReadOnly() {
          videoDestinations_.MakeReadOnly();
          audioDestinations_.MakeReadOnly();
          return this;
        }
        
        public static Builder CreateBuilder() { return new Builder(); }
        /// <summary>
        /// The builder starts out sharing this message and copies it only when changed.
        /// </summary>
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(global::FrameWork.Data.Playback.configuration.Types.player_type prototype) {
          return new Builder(prototype);
        }
        #endregion
        
        static player_type() {
          // The only purpose is to force the file-level descriptor type to initialize first. The
          // expression has no other effect.
          object.ReferenceEquals(global::FrameWork.Data.Playback.PlaybackConfiguration.Descriptor, null);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed class Builder : pb::GeneratedBuilderLite<player_type, Builder> {
          protected override Builder ThisBuilder {
            get { return this; }
          }
          public Builder() {
            result = DefaultInstance;
            resultIsReadOnly = true;
          }
          internal Builder(player_type cloneFrom) {
            result = cloneFrom;
            resultIsReadOnly = true;
          }
          
          private bool resultIsReadOnly;
          private player_type result;
          
          /// <summary>
          /// The first edit after construction, Clear or BuildPartial swaps the shared read-only
          /// instance for a private copy. resultIsReadOnly is set to false before MergeFrom so the
          /// merge's own PrepareBuilder calls do not copy again.
          /// </summary>
          private player_type PrepareBuilder() {
            if (resultIsReadOnly) {
              player_type original = result;
              result = new player_type();
              resultIsReadOnly = false;
              MergeFrom(original);
            }
            return result;
          }
          
          public override bool IsInitialized {
            get { return result.IsInitialized; }
          }
          
          protected override player_type MessageBeingBuilt {
            get { return PrepareBuilder(); }
          }
          
          /// <summary>
          /// Clearing just repoints at the default instance. Nothing is freed or copied until the
          /// next edit.
          /// </summary>
          public override Builder Clear() {
            result = DefaultInstance;
            resultIsReadOnly = true;
            return this;
          }
          
          /// <summary>
          /// A shared read-only message is passed along. A private one is copied through MergeFrom
          /// so the clones stay independent.
          /// </summary>
          public override Builder Clone() {
            if (resultIsReadOnly) {
              return new Builder(result);
            } else {
              return new Builder().MergeFrom(result);
            }
          }
          
          public override configuration.Types.player_type DefaultInstanceForType {
            get { return global::FrameWork.Data.Playback.configuration.Types.player_type.DefaultInstance; }
          }
          
          /// <summary>
          /// After this call the returned message's destination lists are read-only. The builder
          /// copies before any further edit.
          /// </summary>
          public override configuration.Types.player_type BuildPartial() {
            if (resultIsReadOnly) {
              return result;
            }
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }
          
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is player_type) {
              return MergeFrom((player_type) other);
            } else {
              base.MergeFrom(other);
              return this;
            }
          }
          
          /// <summary>
          /// Scalars that are present in the source overwrite this builder. The nested state is
          /// merged field by field. The destination lists are appended, not replaced, so merging
          /// the same message twice duplicates each entry.
          /// </summary>
          public override Builder MergeFrom(player_type other) {
            // Merging the shared default instance is a no-op and skips the copy that
            // PrepareBuilder would trigger. A different instance that is also empty still goes
            // through the full path.
            if (other == global::FrameWork.Data.Playback.configuration.Types.player_type.DefaultInstance) return this;
            PrepareBuilder();
            if (other.HasFilename) {
              Filename = other.Filename;
            }
            if (other.HasPlay) {
              Play = other.Play;
            }
            if (other.HasStop) {
              Stop = other.Stop;
            }
            if (other.HasLoop) {
              Loop = other.Loop;
            }
            if (other.HasRecue) {
              Recue = other.Recue;
            }
            if (other.HasResend) {
              Resend = other.Resend;
            }
            if (other.HasState) {
              MergeState(other.State);
            }
            if (other.videoDestinations_.Count != 0) {
              result.videoDestinations_.Add(other.videoDestinations_);
            }
            if (other.audioDestinations_.Count != 0) {
              result.audioDestinations_.Add(other.audioDestinations_);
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
                // Name-based readers report tag 0 plus a field name. The name is turned into the
                // real tag through the sorted name table. An unmatched name is handed to
                // ParseUnknownField and the loop moves on.
                int field_ordinal = global::System.Array.BinarySearch(_playerTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
                if(field_ordinal >= 0)
                  tag = _playerTypeFieldTags[field_ordinal];
                else {
                  ParseUnknownField(input, extensionRegistry, tag, field_name);
                  continue;
                }
              }
              switch (tag) {
                case 0: {
                  // A zero tag that has no field name is invalid protobuf, so parsing fails with
                  // an exception.
                  throw pb::InvalidProtocolBufferException.InvalidTag();
                }
                default: {
                  if (pb::WireFormat.IsEndGroupTag(tag)) {
                    return this;
                  }
                  ParseUnknownField(input, extensionRegistry, tag, field_name);
                  break;
                }
                // The case labels must match _playerTypeFieldTags. Tag 10 is filename, a
                // length-delimited field 1.
                case 10: {
                  // Has is set only if the read succeeds. A value found on the wire, even an empty
                  // string, marks the field present.
                  result.hasFilename = input.ReadString(ref result.filename_);
                  break;
                }
                case 16: {
                  result.hasPlay = input.ReadBool(ref result.play_);
                  break;
                }
                case 24: {
                  result.hasStop = input.ReadBool(ref result.stop_);
                  break;
                }
                case 32: {
                  result.hasLoop = input.ReadBool(ref result.loop_);
                  break;
                }
                case 40: {
                  result.hasRecue = input.ReadBool(ref result.recue_);
                  break;
                }
                case 48: {
                  result.hasResend = input.ReadBool(ref result.resend_);
                  break;
                }
                case 58: {
                  global::FrameWork.Data.Playback.configuration.Types.player_type.Types.state_type.Builder subBuilder = global::FrameWork.Data.Playback.configuration.Types.player_type.Types.state_type.CreateBuilder();
                  // A second state field in the same input is merged into the first instead of
                  // replacing it. This follows the protobuf rule that repeated occurrences of a
                  // message field combine.
                  if (result.hasState) {
                    subBuilder.MergeFrom(State);
                  }
                  input.ReadMessage(subBuilder, extensionRegistry);
                  // BuildPartial is used because state_type has no required fields. The frozen
                  // result then becomes this message's state.
                  State = subBuilder.BuildPartial();
                  break;
                }
                case 66: {
                  // Each occurrence appends to the list, so destinations from repeated or merged
                  // input accumulate in order.
                  input.ReadStringArray(tag, field_name, result.videoDestinations_);
                  break;
                }
                case 74: {
                  input.ReadStringArray(tag, field_name, result.audioDestinations_);
                  break;
                }
              }
            }
            
            return this;
          }
          
          
          // Filename of the media to be played. If this field is omitted in the configuration file
          // then the default of an empty string is used. This field is optional.
          public bool HasFilename {
            get { return result.hasFilename; }
          }
          // Filename of the media to be played. If this field is omitted in the configuration file
          // then the default of an empty string is used. This field is optional.
          public string Filename {
            get { return result.Filename; }
            set { SetFilename(value); }
          }
          // Filename of the media to be played. If this field is omitted in the configuration file
          // then the default of an empty string is used. This field is optional.
          public Builder SetFilename(string value) {
            // Null is rejected up front. Filename is never null, and an unset filename reads as
            // "".
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasFilename = true;
            result.filename_ = value;
            return this;
          }
          // Filename of the media to be played. If this field is omitted in the configuration file
          // then the default of an empty string is used. This field is optional.
          public Builder ClearFilename() {
            PrepareBuilder();
            result.hasFilename = false;
            // Clearing restores the "" default along with the flag, so Filename still never
            // returns null.
            result.filename_ = "";
            return this;
          }
          
          // Field that control the playing of the media. If this field is omitted in the configuration file
          // then this will use the default of false
          public bool HasPlay {
            get { return result.hasPlay; }
          }
          // Field that control the playing of the media. If this field is omitted in the configuration file
          // then this will use the default of false
          public bool Play {
            get { return result.Play; }
            set { SetPlay(value); }
          }
          // Field that control the playing of the media. If this field is omitted in the configuration file
          // then this will use the default of false
          public Builder SetPlay(bool value) {
            PrepareBuilder();
            result.hasPlay = true;
            result.play_ = value;
            return this;
          }
          // Field that control the playing of the media. If this field is omitted in the configuration file
          // then this will use the default of false
          public Builder ClearPlay() {
            PrepareBuilder();
            result.hasPlay = false;
            result.play_ = false;
            return this;
          }
          
          // Field that control the playing of the media. If this field is omitted in the configuration file
          // then this will use the default of false
          public bool HasStop {
            get { return result.hasStop; }
          }
          // Field that control the playing of the media. If this field is omitted in the configuration file
          // then this will use the default of false
          public bool Stop {
            get { return result.Stop; }
            set { SetStop(value); }
          }
          // Field that control the playing of the media. If this field is omitted in the configuration file
          // then this will use the default of false
          public Builder SetStop(bool value) {
            PrepareBuilder();
            result.hasStop = true;
            result.stop_ = value;
            return this;
          }
          // Field that control the playing of the media. If this field is omitted in the configuration file
          // then this will use the default of false
          public Builder ClearStop() {
            PrepareBuilder();
            result.hasStop = false;
            result.stop_ = false;
            return this;
          }
          
          // Field that control the playing of the media. If this field is omitted in the configuration file
          // then this will use the default of false
          public bool HasLoop {
            get { return result.hasLoop; }
          }
          // Field that control the playing of the media. If this field is omitted in the configuration file
          // then this will use the default of false
          public bool Loop {
            get { return result.Loop; }
            set { SetLoop(value); }
          }
          // Field that control the playing of the media. If this field is omitted in the configuration file
          // then this will use the default of false
          public Builder SetLoop(bool value) {
            PrepareBuilder();
            result.hasLoop = true;
            result.loop_ = value;
            return this;
          }
          // Field that control the playing of the media. If this field is omitted in the configuration file
          // then this will use the default of false
          public Builder ClearLoop() {
            PrepareBuilder();
            result.hasLoop = false;
            result.loop_ = false;
            return this;
          }
          
          // Field that control the playing of the media. If this field is omitted in the configuration file
          // then this will use the default of false
          public bool HasRecue {
            get { return result.hasRecue; }
          }
          // Field that control the playing of the media. If this field is omitted in the configuration file
          // then this will use the default of false
          public bool Recue {
            get { return result.Recue; }
            set { SetRecue(value); }
          }
          // Field that control the playing of the media. If this field is omitted in the configuration file
          // then this will use the default of false
          public Builder SetRecue(bool value) {
            PrepareBuilder();
            result.hasRecue = true;
            result.recue_ = value;
            return this;
          }
          // Field that control the playing of the media. If this field is omitted in the configuration file
          // then this will use the default of false
          public Builder ClearRecue() {
            PrepareBuilder();
            result.hasRecue = false;
            result.recue_ = false;
            return this;
          }
          
          // Field that control the playing of the media. If this field is omitted in the configuration file
          // then this will use the default of false
          public bool HasResend {
            get { return result.hasResend; }
          }
          // Field that control the playing of the media. If this field is omitted in the configuration file
          // then this will use the default of false
          public bool Resend {
            get { return result.Resend; }
            set { SetResend(value); }
          }
          // Field that control the playing of the media. If this field is omitted in the configuration file
          // then this will use the default of false
          public Builder SetResend(bool value) {
            PrepareBuilder();
            result.hasResend = true;
            result.resend_ = value;
            return this;
          }
          // Field that control the playing of the media. If this field is omitted in the configuration file
          // then this will use the default of false
          public Builder ClearResend() {
            PrepareBuilder();
            result.hasResend = false;
            result.resend_ = false;
            return this;
          }
          
          // Field that returns the state of the player
          public bool HasState {
            get { return result.hasState; }
          }
          // Field that returns the state of the player
          public global::FrameWork.Data.Playback.configuration.Types.player_type.Types.state_type State {
            get { return result.State; }
            set { SetState(value); }
          }
          // Field that returns the state of the player
          public Builder SetState(global::FrameWork.Data.Playback.configuration.Types.player_type.Types.state_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasState = true;
            result.state_ = value;
            return this;
          }
          // Field that returns the state of the player
          public Builder SetState(global::FrameWork.Data.Playback.configuration.Types.player_type.Types.state_type.Builder builderForValue) {
            pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            PrepareBuilder();
            result.hasState = true;
            // A snapshot is taken now. Changing builderForValue afterwards has no effect on this
            // message.
            result.state_ = builderForValue.Build();
            return this;
          }
          // Field that returns the state of the player
          public Builder MergeState(global::FrameWork.Data.Playback.configuration.Types.player_type.Types.state_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            // If a non-default state is already present, the new one is merged into it field by
            // field. Otherwise the value is stored as is, which shares the caller's instance.
            if (result.hasState &&
                result.state_ != global::FrameWork.Data.Playback.configuration.Types.player_type.Types.state_type.DefaultInstance) {
              // The merged result is a new frozen instance. The previous state object is not
              // changed.
              result.state_ = global::FrameWork.Data.Playback.configuration.Types.player_type.Types.state_type.CreateBuilder(result.state_).MergeFrom(value).BuildPartial();
            } else {
              result.state_ = value;
            }
            // Presence is set on every path, even when the merged value is the default instance.
            result.hasState = true;
            return this;
          }
          // Field that returns the state of the player
          public Builder ClearState() {
            PrepareBuilder();
            // This releases the nested state. The State getter then falls back to the default
            // instance, so callers never see null.
            result.hasState = false;
            result.state_ = null;
            return this;
          }
          
          // Array of destinations that this players video will be routed to. If this array is not 
          // included in the configuration file then the default of zero is used. This is optional.
          public pbc::IPopsicleList<string> VideoDestinationsList {
            // Fetching the list already triggers the copy, so changes made through it only reach
            // this builder's message.
            get { return PrepareBuilder().videoDestinations_; }
          }
          // Array of destinations that this players video will be routed to. If this array is not 
          // included in the configuration file then the default of zero is used. This is optional.
          public int VideoDestinationsCount {
            // This only reads, so no copy is made.
            get { return result.VideoDestinationsCount; }
          }
          // Array of destinations that this players video will be routed to. If this array is not 
          // included in the configuration file then the default of zero is used. This is optional.
          public string GetVideoDestinations(int index) {
            return result.GetVideoDestinations(index);
          }
          // Array of destinations that this players video will be routed to. If this array is not 
          // included in the configuration file then the default of zero is used. This is optional.
          public Builder SetVideoDestinations(int index, string value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            // Only replaces an existing entry. An index outside 0 to count-1 is rejected by the
            // list.
            result.videoDestinations_[index] = value;
            return this;
          }
          // Array of destinations that this players video will be routed to. If this array is not 
          // included in the configuration file then the default of zero is used. This is optional.
          public Builder AddVideoDestinations(string value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.videoDestinations_.Add(value);
            return this;
          }
          // Array of destinations that this players video will be routed to. If this array is not 
          // included in the configuration file then the default of zero is used. This is optional.
          public Builder AddRangeVideoDestinations(scg::IEnumerable<string> values) {
            // Appends every value. Null entries are handled, or rejected, by the list.
            PrepareBuilder();
            result.videoDestinations_.Add(values);
            return this;
          }
          // Array of destinations that this players video will be routed to. If this array is not 
          // included in the configuration file then the default of zero is used. This is optional.
          public Builder ClearVideoDestinations() {
            PrepareBuilder();
            result.videoDestinations_.Clear();
            return this;
          }
          
          // Array of audio destinations that this players audio will be routed to. If this array
          // is not included in the configuration file then the default of zero is used. This is optional.
          public pbc::IPopsicleList<string> AudioDestinationsList {
            // Fetching the list forces the private copy. Edits made through it do not reach any
            // message already built.
            get { return PrepareBuilder().audioDestinations_; }
          }
          // Array of audio destinations that this players audio will be routed to. If this array
          // is not included in the configuration file then the default of zero is used. This is optional.
          public int AudioDestinationsCount {
            // This only reads, so the shared instance is left as it is.
            get { return result.AudioDestinationsCount; }
          }
          // Array of audio destinations that this players audio will be routed to. If this array
          // is not included in the configuration file then the default of zero is used. This is optional.
          public string GetAudioDestinations(int index) {
            return result.GetAudioDestinations(index);
          }
          // Array of audio destinations that this players audio will be routed to. If this array
          // is not included in the configuration file then the default of zero is used. This is optional.
          public Builder SetAudioDestinations(int index, string value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            // Replaces in place. Use AddAudioDestinations to grow the list.
            result.audioDestinations_[index] = value;
            return this;
          }
          // Array of audio destinations that this players audio will be routed to. If this array
          // is not included in the configuration file then the default of zero is used. This is optional.
          public Builder AddAudioDestinations(string value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.audioDestinations_.Add(value);
            return this;
          }
          // Array of audio destinations that this players audio will be routed to. If this array
          // is not included in the configuration file then the default of zero is used. This is optional.
          public Builder AddRangeAudioDestinations(scg::IEnumerable<string> values) {
            PrepareBuilder();
            result.audioDestinations_.Add(values);
            return this;
          }
          // Array of audio destinations that this players audio will be routed to. If this array
          // is not included in the configuration file then the default of zero is used. This is optional.
          public Builder ClearAudioDestinations() {
            PrepareBuilder();
            result.audioDestinations_.Clear();
            return this;
          }
        }
        #region Nested types
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static partial class Types {
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          public sealed partial class state_type : pb::GeneratedMessageLite<state_type, state_type.Builder> {
            /// <summary>
            /// Shared empty state, returned by player_type.State whenever no state is stored.
            /// </summary>
            private static readonly state_type defaultInstance = new state_type().MakeReadOnly();
            private static readonly string[] _stateTypeFieldNames = new string[] { "duration", "filename", "frame_rate", "media_type", "playing", "position", "start_timecode", "timecode" };
            /// <summary>
            /// Field names sorted in ordinal order, so the parser can find them with
            /// Array.BinarySearch. Each tag sits at the same index as its name and is the field
            /// number shifted left by three, ORed with the wire type. For example, duration is
            /// field 7 as a varint, giving 7&lt;&lt;3|0 = 56, and frame_rate is field 3
            /// length-delimited, giving 3&lt;&lt;3|2 = 26. Re-sorting one array without the other
            /// would map names to the wrong fields.
            /// </summary>
            private static readonly uint[] _stateTypeFieldTags = new uint[] { 56, 10, 26, 64, 16, 48, 32, 40 };
            
            public const int FilenameFieldNumber = 1;
            private bool hasFilename;
            private string filename_ = "";
            
            public const int PlayingFieldNumber = 2;
            private bool hasPlaying;
            private bool playing_;
            
            public const int FrameRateFieldNumber = 3;
            private bool hasFrameRate;
            /// <summary>
            /// This type belongs to the Launcher configuration messages and is shared with them.
            /// </summary>
            private global::FrameWork.Data.Launcher.configuration.Types.video_settings_type.Types.frame_rate_type frameRate_;
            
            public const int StartTimecodeFieldNumber = 4;
            private bool hasStartTimecode;
            private long startTimecode_;
            
            public const int TimecodeFieldNumber = 5;
            private bool hasTimecode;
            private long timecode_;
            
            public const int PositionFieldNumber = 6;
            private bool hasPosition;
            private long position_;
            
            public const int DurationFieldNumber = 7;
            private bool hasDuration;
            private long duration_;
            
            public const int MediaTypeFieldNumber = 8;
            private bool hasMediaType;
            /// <summary>
            /// The default is media_type_unknown, which is -1, not 0. A type left unset therefore
            /// reads as unknown rather than video. If it is written, protobuf encodes a negative
            /// enum as a ten-byte varint.
            /// </summary>
            private configuration.Types.player_type.Types.state_type.Types.e_media_type mediaType_ = configuration.Types.player_type.Types.state_type.Types.e_media_type.media_type_unknown;
            
            private int memoizedSerializedSize = -1;
            
            /// <summary>
            /// Instances are created only by the builder or as the shared default.
            /// </summary>
            private state_type() {
              
            }
            
            // Default instance of the player state type.
            public static configuration.Types.player_type.Types.state_type DefaultInstance {
              get { return defaultInstance; }
            }
            
            public override configuration.Types.player_type.Types.state_type DefaultInstanceForType {
              get { return DefaultInstance; }
            }
            
            protected override configuration.Types.player_type.Types.state_type ThisMessage {
              get { return this; }
            }
            
            // Filename of the media to be played.
            public bool HasFilename {
              get { return hasFilename; }
            }
            // Filename of the media to be played.
            public string Filename {
              get { return filename_; }
            }
            
            // If true, then the movie is playing.
            public bool HasPlaying {
              get { return hasPlaying; }
            }
            // If true, then the movie is playing.
            public bool Playing {
              get { return playing_; }
            }
            
            // Frame rate of the movie.
            public bool HasFrameRate {
              get { return hasFrameRate; }
            }
            // Frame rate of the movie.
            public global::FrameWork.Data.Launcher.configuration.Types.video_settings_type.Types.frame_rate_type FrameRate {
              // frameRate_ stays null until it is set and again after ClearFrameRate. The default
              // instance stands in so that reads never return null.
              get { return frameRate_ ?? global::FrameWork.Data.Launcher.configuration.Types.video_settings_type.Types.frame_rate_type.DefaultInstance; }
            }
            
            // Starting timecode for the playback. Zero means to start at the beginning
            public bool HasStartTimecode {
              get { return hasStartTimecode; }
            }
            // Starting timecode for the playback. Zero means to start at the beginning
            public long StartTimecode {
              get { return startTimecode_; }
            }
            
            // Current timecode for playback
            public bool HasTimecode {
              get { return hasTimecode; }
            }
            // Current timecode for playback
            public long Timecode {
              get { return timecode_; }
            }
            
            // Position from the start of the file in milliseconds
            public bool HasPosition {
              get { return hasPosition; }
            }
            // Position from the start of the file in milliseconds
            public long Position {
              get { return position_; }
            }
            
            // Duration of the file in milliseconds
            public bool HasDuration {
              get { return hasDuration; }
            }
            // Duration of the file in milliseconds
            public long Duration {
              get { return duration_; }
            }
            
            // Type of media of the content in the file.
            public bool HasMediaType {
              get { return hasMediaType; }
            }
            // Type of media of the content in the file.
            public configuration.Types.player_type.Types.state_type.Types.e_media_type MediaType {
              get { return mediaType_; }
            }
            
            public override bool IsInitialized {
              get {
               // All state fields are optional, so this is always true.
               return true;
              }
            }
            
            public override void WriteTo(pb::ICodedOutputStream output) {
              // This warms the size cache. A parent message writing this one as a length-delimited
              // field needs the size before the body.
              int size = SerializedSize;
              string[] field_names = _stateTypeFieldNames;
              if (hasFilename) {
                // The indices into field_names follow the alphabetical table, not the field
                // numbers. For example, Playing uses index 4 and Duration uses index 0.
                output.WriteString(1, field_names[1], Filename);
              }
              if (hasPlaying) {
                output.WriteBool(2, field_names[4], Playing);
              }
              if (hasFrameRate) {
                output.WriteMessage(3, field_names[2], FrameRate);
              }
              if (hasStartTimecode) {
                output.WriteInt64(4, field_names[6], StartTimecode);
              }
              if (hasTimecode) {
                output.WriteInt64(5, field_names[7], Timecode);
              }
              if (hasPosition) {
                output.WriteInt64(6, field_names[5], Position);
              }
              if (hasDuration) {
                output.WriteInt64(7, field_names[0], Duration);
              }
              if (hasMediaType) {
                // The enum is written by its numeric value. The enum value itself is also passed
                // so the writer can name it in text-based output.
                output.WriteEnum(8, field_names[3], (int) MediaType, MediaType);
              }
            }
            
            public override int SerializedSize {
              get {
                int size = memoizedSerializedSize;
                if (size != -1) return size;
                
                size = 0;
                if (hasFilename) {
                  size += pb::CodedOutputStream.ComputeStringSize(1, Filename);
                }
                if (hasPlaying) {
                  size += pb::CodedOutputStream.ComputeBoolSize(2, Playing);
                }
                if (hasFrameRate) {
                  size += pb::CodedOutputStream.ComputeMessageSize(3, FrameRate);
                }
                if (hasStartTimecode) {
                  // Timecodes are int64 varints. Small non-negative values take a few bytes, while
                  // a negative one always takes ten bytes plus the tag.
                  size += pb::CodedOutputStream.ComputeInt64Size(4, StartTimecode);
                }
                if (hasTimecode) {
                  size += pb::CodedOutputStream.ComputeInt64Size(5, Timecode);
                }
                if (hasPosition) {
                  // Position is in milliseconds, stored as an int64 varint. For example, 90000 ms
                  // (90 s) needs 3 data bytes plus 1 tag byte.
                  size += pb::CodedOutputStream.ComputeInt64Size(6, Position);
                }
                if (hasDuration) {
                  // Duration is in milliseconds. For example, 3600000 ms (one hour) is a 4-byte
                  // varint, so 5 bytes with the tag.
                  size += pb::CodedOutputStream.ComputeInt64Size(7, Duration);
                }
                if (hasMediaType) {
                  // A negative enum such as media_type_unknown (-1) is sign-extended to 64 bits.
                  // It costs ten bytes plus one tag byte, so 11 bytes where media_type_video costs
                  // 2.
                  size += pb::CodedOutputStream.ComputeEnumSize(8, (int) MediaType);
                }
                memoizedSerializedSize = size;
                return size;
              }
            }
            
            public override int GetHashCode() {
              int hash = GetType().GetHashCode();
              // Hashes only the present fields, so a field cleared back to its default hashes the
              // same as one that was never set.
              if (hasFilename) hash ^= filename_.GetHashCode();
              if (hasPlaying) hash ^= playing_.GetHashCode();
              if (hasFrameRate) hash ^= frameRate_.GetHashCode();
              if (hasStartTimecode) hash ^= startTimecode_.GetHashCode();
              if (hasTimecode) hash ^= timecode_.GetHashCode();
              if (hasPosition) hash ^= position_.GetHashCode();
              if (hasDuration) hash ^= duration_.GetHashCode();
              if (hasMediaType) hash ^= mediaType_.GetHashCode();
              return hash;
            }
            
            public override bool Equals(object obj) {
              state_type other = obj as state_type;
              if (other == null) return false;
              // Each field must match in both its Has flag and its value. For example, Position
              // set to 0 differs from Position left unset.
              if (hasFilename != other.hasFilename || (hasFilename && !filename_.Equals(other.filename_))) return false;
              if (hasPlaying != other.hasPlaying || (hasPlaying && !playing_.Equals(other.playing_))) return false;
              if (hasFrameRate != other.hasFrameRate || (hasFrameRate && !frameRate_.Equals(other.frameRate_))) return false;
              if (hasStartTimecode != other.hasStartTimecode || (hasStartTimecode && !startTimecode_.Equals(other.startTimecode_))) return false;
              if (hasTimecode != other.hasTimecode || (hasTimecode && !timecode_.Equals(other.timecode_))) return false;
              if (hasPosition != other.hasPosition || (hasPosition && !position_.Equals(other.position_))) return false;
              if (hasDuration != other.hasDuration || (hasDuration && !duration_.Equals(other.duration_))) return false;
              if (hasMediaType != other.hasMediaType || (hasMediaType && !mediaType_.Equals(other.mediaType_))) return false;
              return true;
            }
            
            public override void PrintTo(global::System.IO.TextWriter writer) {
              PrintField("filename", hasFilename, filename_, writer);
              PrintField("playing", hasPlaying, playing_, writer);
              // Unset fields are left out of the printed text.
              PrintField("frame_rate", hasFrameRate, frameRate_, writer);
              PrintField("start_timecode", hasStartTimecode, startTimecode_, writer);
              PrintField("timecode", hasTimecode, timecode_, writer);
              PrintField("position", hasPosition, position_, writer);
              PrintField("duration", hasDuration, duration_, writer);
              PrintField("media_type", hasMediaType, mediaType_, writer);
            }
            #region Static Methods
            public static state_type ParseFrom(pb::ByteString data) {
              // Parsing runs through a new builder, so the returned state is frozen and not shared
              // with any caller.
              return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
            }
            public static state_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
              return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
            }
            public static state_type ParseFrom(byte[] data) {
              return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
            }
            public static state_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
              return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
            }
            public static state_type ParseFrom(global::System.IO.Stream input) {
              return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
            }
            public static state_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
              return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
            }
            public static state_type ParseDelimitedFrom(global::System.IO.Stream input) {
              // Reads exactly one length-prefixed state from the stream.
              return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
            }
            public static state_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
              return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
            }
            public static state_type ParseFrom(pb::ICodedInputStream input) {
              return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
            }
            public static state_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
              return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
            }
            /// <summary>
            /// There are no lists to freeze, so this only returns the instance. Immutability rests
            /// on the builder's copy-on-write flag.
            /// </summary>
            private state_type MakeReadOnly() {
              return this;
            }
            
            public static Builder CreateBuilder() { return new Builder(); }
            /// <summary>
            /// The builder starts from this instance without copying.
            /// </summary>
            public override Builder ToBuilder() { return CreateBuilder(this); }
            public override Builder CreateBuilderForType() { return new Builder(); }
            public static Builder CreateBuilder(global::FrameWork.Data.Playback.configuration.Types.player_type.Types.state_type prototype) {
              return new Builder(prototype);
            }
            #endregion
            
            static state_type() {
              // Referencing the descriptor makes sure the file's static setup has run before any
              // state_type is created.
              object.ReferenceEquals(global::FrameWork.Data.Playback.PlaybackConfiguration.Descriptor, null);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public sealed partial class Builder : pb::GeneratedBuilderLite<state_type, Builder> {
              protected override Builder ThisBuilder {
                get { return this; }
              }
              public Builder() {
                result = DefaultInstance;
                resultIsReadOnly = true;
              }
              internal Builder(state_type cloneFrom) {
                result = cloneFrom;
                resultIsReadOnly = true;
              }
              
              private bool resultIsReadOnly;
              private state_type result;
              
              /// <summary>
              /// The flag is cleared before merging the original. Otherwise MergeFrom's
              /// PrepareBuilder call would see it still set and recurse into another copy.
              /// </summary>
              private state_type PrepareBuilder() {
                if (resultIsReadOnly) {
                  state_type original = result;
                  result = new state_type();
                  resultIsReadOnly = false;
                  MergeFrom(original);
                }
                return result;
              }
              
              public override bool IsInitialized {
                get { return result.IsInitialized; }
              }
              
              protected override state_type MessageBeingBuilt {
                get { return PrepareBuilder(); }
              }
              
              /// <summary>
              /// This resets to the shared empty state. Copy on write happens on the next change.
              /// </summary>
              public override Builder Clear() {
                result = DefaultInstance;
                resultIsReadOnly = true;
                return this;
              }
              
              /// <summary>
              /// The clone shares the result only while it is frozen. Otherwise it takes a merged
              /// copy.
              /// </summary>
              public override Builder Clone() {
                if (resultIsReadOnly) {
                  return new Builder(result);
                } else {
                  return new Builder().MergeFrom(result);
                }
              }
              
              public override configuration.Types.player_type.Types.state_type DefaultInstanceForType {
                get { return global::FrameWork.Data.Playback.configuration.Types.player_type.Types.state_type.DefaultInstance; }
              }
              
              /// <summary>
              /// state_type has no repeated fields, so MakeReadOnly has nothing to lock. Setting
              /// the flag is still what makes later edits copy first.
              /// </summary>
              public override configuration.Types.player_type.Types.state_type BuildPartial() {
                if (resultIsReadOnly) {
                  return result;
                }
                resultIsReadOnly = true;
                return result.MakeReadOnly();
              }
              
              public override Builder MergeFrom(pb::IMessageLite other) {
                if (other is state_type) {
                  return MergeFrom((state_type) other);
                } else {
                  base.MergeFrom(other);
                  return this;
                }
              }
              
              /// <summary>
              /// Only fields whose Has flag is set in the source are copied. A source value that is
              /// explicitly false or zero still overwrites, but an unset field leaves this
              /// builder's value alone.
              /// </summary>
              public override Builder MergeFrom(state_type other) {
                if (other == global::FrameWork.Data.Playback.configuration.Types.player_type.Types.state_type.DefaultInstance) return this;
                PrepareBuilder();
                if (other.HasFilename) {
                  Filename = other.Filename;
                }
                if (other.HasPlaying) {
                  Playing = other.Playing;
                }
                if (other.HasFrameRate) {
                  MergeFrameRate(other.FrameRate);
                }
                if (other.HasStartTimecode) {
                  StartTimecode = other.StartTimecode;
                }
                if (other.HasTimecode) {
                  Timecode = other.Timecode;
                }
                if (other.HasPosition) {
                  Position = other.Position;
                }
                if (other.HasDuration) {
                  Duration = other.Duration;
                }
                if (other.HasMediaType) {
                  MediaType = other.MediaType;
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
                    int field_ordinal = global::System.Array.BinarySearch(_stateTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
                    if(field_ordinal >= 0)
                      tag = _stateTypeFieldTags[field_ordinal];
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
                    case 10: {
                      result.hasFilename = input.ReadString(ref result.filename_);
                      break;
                    }
                    case 16: {
                      result.hasPlaying = input.ReadBool(ref result.playing_);
                      break;
                    }
                    case 26: {
                      global::FrameWork.Data.Launcher.configuration.Types.video_settings_type.Types.frame_rate_type.Builder subBuilder = global::FrameWork.Data.Launcher.configuration.Types.video_settings_type.Types.frame_rate_type.CreateBuilder();
                      if (result.hasFrameRate) {
                        subBuilder.MergeFrom(FrameRate);
                      }
                      input.ReadMessage(subBuilder, extensionRegistry);
                      FrameRate = subBuilder.BuildPartial();
                      break;
                    }
                    case 32: {
                      result.hasStartTimecode = input.ReadInt64(ref result.startTimecode_);
                      break;
                    }
                    case 40: {
                      result.hasTimecode = input.ReadInt64(ref result.timecode_);
                      break;
                    }
                    case 48: {
                      result.hasPosition = input.ReadInt64(ref result.position_);
                      break;
                    }
                    case 56: {
                      result.hasDuration = input.ReadInt64(ref result.duration_);
                      break;
                    }
                    case 64: {
                      object unknown;
                      if(input.ReadEnum(ref result.mediaType_, out unknown)) {
                        result.hasMediaType = true;
                      }
                      break;
                    }
                  }
                }
                return this;
              }
              
              
              // Filename of the media to be played.
              public bool HasFilename {
                get { return result.hasFilename; }
              }
              // Filename of the media to be played.
              public string Filename {
                get { return result.Filename; }
                set { SetFilename(value); }
              }
              // Filename of the media to be played.
              public Builder SetFilename(string value) {
                pb::ThrowHelper.ThrowIfNull(value, "value");
                PrepareBuilder();
                result.hasFilename = true;
                result.filename_ = value;
                return this;
              }
              // Filename of the media to be played.
              public Builder ClearFilename() {
                PrepareBuilder();
                result.hasFilename = false;
                // Clearing returns the field to "", not null.
                result.filename_ = "";
                return this;
              }
              
              // If true, then the movie is playing.
              public bool HasPlaying {
                get { return result.hasPlaying; }
              }
              // If true, then the movie is playing.
              public bool Playing {
                get { return result.Playing; }
                set { SetPlaying(value); }
              }
              // If true, then the movie is playing.
              public Builder SetPlaying(bool value) {
                PrepareBuilder();
                result.hasPlaying = true;
                result.playing_ = value;
                return this;
              }
              // If true, then the movie is playing.
              public Builder ClearPlaying() {
                PrepareBuilder();
                result.hasPlaying = false;
                result.playing_ = false;
                return this;
              }
              
              // Frame rate of the movie.
              public bool HasFrameRate {
                get { return result.hasFrameRate; }
              }
              // Frame rate of the movie.
              public global::FrameWork.Data.Launcher.configuration.Types.video_settings_type.Types.frame_rate_type FrameRate {
                get { return result.FrameRate; }
                set { SetFrameRate(value); }
              }
              // Frame rate of the movie.
              public Builder SetFrameRate(global::FrameWork.Data.Launcher.configuration.Types.video_settings_type.Types.frame_rate_type value) {
                pb::ThrowHelper.ThrowIfNull(value, "value");
                PrepareBuilder();
                result.hasFrameRate = true;
                result.frameRate_ = value;
                return this;
              }
              // Frame rate of the movie.
              public Builder SetFrameRate(global::FrameWork.Data.Launcher.configuration.Types.video_settings_type.Types.frame_rate_type.Builder builderForValue) {
                pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                PrepareBuilder();
                result.hasFrameRate = true;
                // The frame rate is built immediately, so it is independent of later edits to the
                // builder passed in.
                result.frameRate_ = builderForValue.Build();
                return this;
              }
              // Frame rate of the movie.
              public Builder MergeFrameRate(global::FrameWork.Data.Launcher.configuration.Types.video_settings_type.Types.frame_rate_type value) {
                pb::ThrowHelper.ThrowIfNull(value, "value");
                PrepareBuilder();
                // An existing non-default frame rate is merged with the incoming one. Otherwise
                // the incoming instance is taken directly.
                if (result.hasFrameRate &&
                    result.frameRate_ != global::FrameWork.Data.Launcher.configuration.Types.video_settings_type.Types.frame_rate_type.DefaultInstance) {
                  // A new merged instance replaces the old one. Neither source instance is
                  // changed.
                  result.frameRate_ = global::FrameWork.Data.Launcher.configuration.Types.video_settings_type.Types.frame_rate_type.CreateBuilder(result.frameRate_).MergeFrom(value).BuildPartial();
                } else {
                  result.frameRate_ = value;
                }
                // The field counts as present after any merge, including a merge of an empty frame
                // rate.
                result.hasFrameRate = true;
                return this;
              }
              // Frame rate of the movie.
              public Builder ClearFrameRate() {
                PrepareBuilder();
                result.hasFrameRate = false;
                // Setting the field to null is safe for readers, because the FrameRate getter
                // falls back to the default instance when the field is null.
                result.frameRate_ = null;
                return this;
              }
              
              // Starting timecode for the playback. Zero means to start at the beginning
              public bool HasStartTimecode {
                get { return result.hasStartTimecode; }
              }
              // Starting timecode for the playback. Zero means to start at the beginning
              public long StartTimecode {
                get { return result.StartTimecode; }
                set { SetStartTimecode(value); }
              }
              // Starting timecode for the playback. Zero means to start at the beginning
              public Builder SetStartTimecode(long value) {
                PrepareBuilder();
                result.hasStartTimecode = true;
                result.startTimecode_ = value;
                return this;
              }
              // Starting timecode for the playback. Zero means to start at the beginning
              public Builder ClearStartTimecode() {
                PrepareBuilder();
                result.hasStartTimecode = false;
                // Clearing returns the value to 0 and drops presence. Reading StartTimecode then
                // gives 0, the same as start at the beginning, but HasStartTimecode is false.
                result.startTimecode_ = 0L;
                return this;
              }
              
              // Current timecode for playback
              public bool HasTimecode {
                get { return result.hasTimecode; }
              }
              // Current timecode for playback
              public long Timecode {
                get { return result.Timecode; }
                set { SetTimecode(value); }
              }
              // Current timecode for playback
              public Builder SetTimecode(long value) {
                PrepareBuilder();
                result.hasTimecode = true;
                result.timecode_ = value;
                return this;
              }
              // Current timecode for playback
              public Builder ClearTimecode() {
                PrepareBuilder();
                result.hasTimecode = false;
                result.timecode_ = 0L;
                return this;
              }
              
              // Position from the start of the file in milliseconds
              public bool HasPosition {
                get { return result.hasPosition; }
              }
              // Position from the start of the file in milliseconds
              public long Position {
                get { return result.Position; }
                set { SetPosition(value); }
              }
              // Position from the start of the file in milliseconds
              public Builder SetPosition(long value) {
                PrepareBuilder();
                result.hasPosition = true;
                result.position_ = value;
                return this;
              }
              // Position from the start of the file in milliseconds
              public Builder ClearPosition() {
                PrepareBuilder();
                result.hasPosition = false;
                result.position_ = 0L;
                return this;
              }
              
              // Duration of the file in milliseconds
              public bool HasDuration {
                get { return result.hasDuration; }
              }
              // Duration of the file in milliseconds
              public long Duration {
                get { return result.Duration; }
                set { SetDuration(value); }
              }
              // Duration of the file in milliseconds
              public Builder SetDuration(long value) {
                PrepareBuilder();
                result.hasDuration = true;
                result.duration_ = value;
                return this;
              }
              // Duration of the file in milliseconds
              public Builder ClearDuration() {
                PrepareBuilder();
                result.hasDuration = false;
                result.duration_ = 0L;
                return this;
              }
              
              // Type of media of the content in the file.
              public bool HasMediaType {
                get { return result.hasMediaType; }
              }
              // Type of media of the content in the file.
              public configuration.Types.player_type.Types.state_type.Types.e_media_type MediaType {
                get { return result.MediaType; }
                set { SetMediaType(value); }
              }
              // Type of media of the content in the file.
              public Builder SetMediaType(configuration.Types.player_type.Types.state_type.Types.e_media_type value) {
                PrepareBuilder();
                result.hasMediaType = true;
                result.mediaType_ = value;
                return this;
              }
              // Type of media of the content in the file.
              public Builder ClearMediaType() {
                PrepareBuilder();
                result.hasMediaType = false;
                // Clearing restores media_type_unknown (-1), not the enum's zero member
                // media_type_video.
                result.mediaType_ = configuration.Types.player_type.Types.state_type.Types.e_media_type.media_type_unknown;
                return this;
              }
            }
            #region Nested types
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public static class Types {
              // Enumeration of media types that the media player supports
              public enum e_media_type {
                /// <summary>
                /// This is the only negative member and the field default. On the wire it takes ten
                /// bytes, where the other members take one.
                /// </summary>
                media_type_unknown = -1,
                media_type_video = 0,
                media_type_audio = 1,
                media_type_still = 2,
                media_type_title = 3,
              }
              
            }
            #endregion
            
          }
        }
        #endregion
      }
    }
    #endregion
    
  }
}
#endregion Designer generated code
