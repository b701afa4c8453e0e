/*
 * Holds receive statistics as an immutable protocol buffer lite message with two optional
 * sub-messages, video on field 240 and audio on field 250, which only the nested Builder can set.
 * Parsing goes through a Builder: ParseFrom creates one, MergeFrom reads tags from the input into
 * per-field sub-builders, and BuildParsed returns the message. The Builder shares its result with
 * an existing read-only message until the first change, when PrepareBuilder copies it.
 * BuildPartial marks the result read-only again, so a returned message is not altered by later
 * builder calls. Serialization writes only fields whose presence flag is set, and the size is
 * cached after it is first computed.
 */
#pragma warning disable 1591, 0612, 3021 // 3021 is for CLSCompliant requirements
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace FrameWork.Data.Network.NDI {
  #region Messages

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class rx_stats_type : pb::GeneratedMessageLite<rx_stats_type, rx_stats_type.Builder> {
    private static readonly rx_stats_type defaultInstance = new rx_stats_type().MakeReadOnly();
    /// <summary>
    /// Names are kept in ordinal sorted order because MergeFrom binary-searches them; index i pairs
    /// with the tag at the same index in the tag array.
    /// </summary>
    private static readonly string[] _rxStatsTypeFieldNames = new string[] { "rx_audio", "rx_video" };
    /// <summary>
    /// Each tag is the field number shifted left three bits plus wire type 2 (length-delimited):
    /// audio 250*8+2 = 2002 and video 240*8+2 = 1922.
    /// </summary>
    private static readonly uint[] _rxStatsTypeFieldTags = new uint[] { 2002, 1922 };
    #region Constructors
    private rx_stats_type() { }
    static rx_stats_type() {
      // Reading the static Descriptor of NetworkNDIRoutingServer makes that class run its static
      // initialization first; the comparison result itself is discarded.
      object.ReferenceEquals(global::FrameWork.Data.Network.NDI.NetworkNDIRoutingServer.Descriptor, null);
    }
    #endregion
    #region Properties
    public static rx_stats_type DefaultInstance {
      get { return defaultInstance; }
    }
    public override rx_stats_type DefaultInstanceForType {
      get { return DefaultInstance; }
    }
    
    protected override rx_stats_type ThisMessage {
      get { return this; }
    }
    
    public const int RxVideoFieldNumber = 240;
    private bool hasRxVideo;
    private rx_video_stats_type rxVideo_;
    public bool HasRxVideo {
      get { return hasRxVideo; }
    }
    /// <summary>
    /// When the field is unset this returns the sub-message's default instance rather than null, so
    /// use HasRxVideo to tell an unset field from an empty one.
    /// </summary>
    public rx_video_stats_type RxVideo {
      get { return rxVideo_ ?? global::FrameWork.Data.Network.NDI.rx_video_stats_type.DefaultInstance; }
    }
    
    public const int RxAudioFieldNumber = 250;
    private bool hasRxAudio;
    private rx_audio_stats_type rxAudio_;
    public bool HasRxAudio {
      get { return hasRxAudio; }
    }
    public rx_audio_stats_type RxAudio {
      get { return rxAudio_ ?? global::FrameWork.Data.Network.NDI.rx_audio_stats_type.DefaultInstance; }
    }
    
    /// <summary>
    /// Returns true without checking either sub-message.
    /// </summary>
    public override bool IsInitialized {
      get {
        return true;
      }
    }
    #endregion
    
    /// <summary>
    /// Writes video before audio, in ascending field number order, and skips any field whose
    /// presence flag is clear; index 1 of the sorted name array is rx_video and index 0 is
    /// rx_audio.
    /// </summary>
    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _rxStatsTypeFieldNames;
      if (hasRxVideo) {
        output.WriteMessage(240, field_names[1], RxVideo);
      }
      if (hasRxAudio) {
        output.WriteMessage(250, field_names[0], RxAudio);
      }
    }
    
    /// <summary>
    /// A value of -1 means the size has not been computed yet; 0 is a valid cached size for a
    /// message with no fields set.
    /// </summary>
    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        if (hasRxVideo) {
          size += pb::CodedOutputStream.ComputeMessageSize(240, RxVideo);
        }
        if (hasRxAudio) {
          size += pb::CodedOutputStream.ComputeMessageSize(250, RxAudio);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }
    
    /// <summary>
    /// Starts from the type's hash and XORs in each present sub-message, so two messages with the
    /// same fields set to equal values hash alike.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      if (hasRxVideo) hash ^= rxVideo_.GetHashCode();
      if (hasRxAudio) hash ^= rxAudio_.GetHashCode();
      return hash;
    }
    
    public override bool Equals(object obj) {
      rx_stats_type other = obj as rx_stats_type;
      if (other == null) return false;
      // Presence flags must match first; values are compared only when the field is present, so
      // two messages that both lack a field are equal on that field.
      if (hasRxVideo != other.hasRxVideo || (hasRxVideo && !rxVideo_.Equals(other.rxVideo_))) return false;
      if (hasRxAudio != other.hasRxAudio || (hasRxAudio && !rxAudio_.Equals(other.rxAudio_))) return false;
      return true;
    }
    
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("rx_video", hasRxVideo, rxVideo_, writer);
      PrintField("rx_audio", hasRxAudio, rxAudio_, writer);
    }
    #region Static Methods
    public static rx_stats_type ParseFrom(pb::ByteString data) {
      // Each ParseFrom overload creates a fresh Builder, merges the whole input into it, then
      // returns the message through BuildParsed.
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static rx_stats_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static rx_stats_type ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static rx_stats_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static rx_stats_type ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static rx_stats_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static rx_stats_type ParseDelimitedFrom(global::System.IO.Stream input) {
      // Reads a length prefix first, so several messages can follow one another in a single
      // stream.
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static rx_stats_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    public static rx_stats_type ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static rx_stats_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// Returns the same instance unchanged; read-only status is tracked by the builder's flag, not
    /// by the message.
    /// </summary>
    private rx_stats_type MakeReadOnly() {
      return this;
    }
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(rx_stats_type prototype) {
      return new Builder(prototype);
    }
    #endregion
    
    #region Nested types
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class Builder : pb::GeneratedBuilderLite<rx_stats_type, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        // Starts out sharing the default instance, and nothing is allocated until the first
        // change.
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(rx_stats_type cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }
      
      private bool resultIsReadOnly;
      private rx_stats_type result;
      
      /// <summary>
      /// Copy-on-write step: the flag is cleared before MergeFrom(original) because MergeFrom calls
      /// PrepareBuilder again, and with the flag still set that call would copy again and recurse
      /// without end.
      /// </summary>
      private rx_stats_type PrepareBuilder() {
        if (resultIsReadOnly) {
          rx_stats_type original = result;
          result = new rx_stats_type();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }
      
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      
      protected override rx_stats_type MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }
      
      /// <summary>
      /// Resets to the shared default instead of clearing fields in place, so a message already
      /// returned by BuildPartial is left untouched.
      /// </summary>
      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }
      /// <summary>
      /// Both builders can share a read-only result because each copies it before its first change;
      /// a writable result is instead copied into the new builder.
      /// </summary>
      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }
      
      public override rx_stats_type DefaultInstanceForType {
        get { return global::FrameWork.Data.Network.NDI.rx_stats_type.DefaultInstance; }
      }
      
      /// <summary>
      /// Setting the flag makes the next setter copy first instead of changing the message returned
      /// here.
      /// </summary>
      public override rx_stats_type BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      
      /// <summary>
      /// Messages of any other type are handed to the base class merge.
      /// </summary>
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is rx_stats_type) {
          return MergeFrom((rx_stats_type) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      public override Builder MergeFrom(rx_stats_type other) {
        // This is a reference comparison with the default instance; merging the default would
        // change nothing, so the copy made in PrepareBuilder is skipped.
        if (other == global::FrameWork.Data.Network.NDI.rx_stats_type.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasRxVideo) {
          MergeRxVideo(other.RxVideo);
        }
        if (other.HasRxAudio) {
          MergeRxAudio(other.RxAudio);
        }
        return this;
      }
      
      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      /// <summary>
      /// Reads until ReadTag reports the end of input or an end-group tag is met; fields not
      /// recognised here are handed to ParseUnknownField.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
        // A zero tag with a name comes from inputs keyed by field name, and the name is mapped to
        // its binary tag; for example "rx_video" is found at index 1 and becomes 1922.
        if(tag == 0 && field_name != null) {
          int field_ordinal = global::System.Array.BinarySearch(_rxStatsTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
          if(field_ordinal >= 0)
            tag = _rxStatsTypeFieldTags[field_ordinal];
          else {
            ParseUnknownField(input, extensionRegistry, tag, field_name);
            continue;
          }
        }
        switch (tag) {
          case 0: {
            // A zero tag with no name never identifies a valid field.
            throw pb::InvalidProtocolBufferException.InvalidTag();
          }
          default: {
            if (pb::WireFormat.IsEndGroupTag(tag)) {
              return this;
            }
            ParseUnknownField(input, extensionRegistry, tag, field_name);
            break;
          }
          case 1922: {
            // If video was already read, the new data is merged into it, so a field that appears
            // twice in the input is combined rather than replaced.
            rx_video_stats_type.Builder subBuilder = rx_video_stats_type.CreateBuilder();
            if (result.hasRxVideo) {
              subBuilder.MergeFrom(RxVideo);
            }
            input.ReadMessage(subBuilder, extensionRegistry);
            // Assigning through the property setter also marks the field as present.
            RxVideo = subBuilder.BuildPartial();
            break;
          }
          case 2002: {
            rx_audio_stats_type.Builder subBuilder = rx_audio_stats_type.CreateBuilder();
            if (result.hasRxAudio) {
              subBuilder.MergeFrom(RxAudio);
            }
            input.ReadMessage(subBuilder, extensionRegistry);
            RxAudio = subBuilder.BuildPartial();
            break;
          }
        }
        }
        
        return this;
      }
      
      
      public bool HasRxVideo {
        get { return result.hasRxVideo; }
      }
      public rx_video_stats_type RxVideo {
        get { return result.RxVideo; }
        set { SetRxVideo(value); }
      }
      public Builder SetRxVideo(rx_video_stats_type value) {
        // A null value throws; use ClearRxVideo to unset the field instead.
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasRxVideo = true;
        result.rxVideo_ = value;
        return this;
      }
      public Builder SetRxVideo(rx_video_stats_type.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasRxVideo = true;
        result.rxVideo_ = builderForValue.Build();
        return this;
      }
      /// <summary>
      /// When the field already holds a non-default value, a combined message is built from it with
      /// the new value merged on top; otherwise the value is stored as is. In both cases the field
      /// becomes present.
      /// </summary>
      public Builder MergeRxVideo(rx_video_stats_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasRxVideo &&
            result.rxVideo_ != global::FrameWork.Data.Network.NDI.rx_video_stats_type.DefaultInstance) {
          result.rxVideo_ = global::FrameWork.Data.Network.NDI.rx_video_stats_type.CreateBuilder(result.rxVideo_).MergeFrom(value).BuildPartial();
        } else {
          result.rxVideo_ = value;
        }
        result.hasRxVideo = true;
        return this;
      }
      /// <summary>
      /// Clears both the flag and the reference, after which the getter returns the default
      /// instance.
      /// </summary>
      public Builder ClearRxVideo() {
        PrepareBuilder();
        result.hasRxVideo = false;
        result.rxVideo_ = null;
        return this;
      }
      
      public bool HasRxAudio {
        get { return result.hasRxAudio; }
      }
      public rx_audio_stats_type RxAudio {
        get { return result.RxAudio; }
        set { SetRxAudio(value); }
      }
      public Builder SetRxAudio(rx_audio_stats_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasRxAudio = true;
        result.rxAudio_ = value;
        return this;
      }
      public Builder SetRxAudio(rx_audio_stats_type.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasRxAudio = true;
        result.rxAudio_ = builderForValue.Build();
        return this;
      }
      /// <summary>
      /// Follows the same rules as MergeRxVideo, applied to the audio field.
      /// </summary>
      public Builder MergeRxAudio(rx_audio_stats_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasRxAudio &&
            result.rxAudio_ != global::FrameWork.Data.Network.NDI.rx_audio_stats_type.DefaultInstance) {
          result.rxAudio_ = global::FrameWork.Data.Network.NDI.rx_audio_stats_type.CreateBuilder(result.rxAudio_).MergeFrom(value).BuildPartial();
        } else {
          result.rxAudio_ = value;
        }
        result.hasRxAudio = true;
        return this;
      }
      public Builder ClearRxAudio() {
        PrepareBuilder();
        result.hasRxAudio = false;
        result.rxAudio_ = null;
        return this;
      }
    }
    #endregion
  }
  
  #endregion
  
}

#endregion Designer generated code
