/*
 * Defines a read-only protocol-buffers lite message with an optional video format at field 8 and
 * an optional audio format at field 9, together with its mutable Builder. Parsing and merging run
 * through the Builder, which fills a private message instance and hands it out when built. The
 * message then serializes, hashes, compares and prints only the fields whose presence flag is set.
 * The Builder shares its result copy-on-write, starting from the shared default or a prototype and
 * copying it before the first change, so a built message does not change afterwards.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace FrameWork.Data.Network.NDI {
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class format_type : pb::GeneratedMessageLite<format_type, format_type.Builder> {
    /// <summary>
    /// Shared empty instance with neither field set; MergeFrom and MergeVideo/MergeAudio compare
    /// against it by reference to skip work.
    /// </summary>
    private static readonly format_type defaultInstance = new format_type().MakeReadOnly();
    /// <summary>
    /// Names are kept in ordinal sorted order ("audio" before "video") because MergeFrom looks them
    /// up with Array.BinarySearch; each entry pairs with the tag at the same index in the next
    /// array.
    /// </summary>
    private static readonly string[] _formatTypeFieldNames = new string[] { "audio", "video" };
    /// <summary>
    /// Wire tags are field number times 8 plus wire type 2 (length-delimited): audio is 9*8+2 = 74
    /// and video is 8*8+2 = 66, matching the case labels in MergeFrom.
    /// </summary>
    private static readonly uint[] _formatTypeFieldTags = new uint[] { 74, 66 };

    private format_type() { }

    public static format_type DefaultInstance {
      get { return defaultInstance; }
    }

    public override format_type DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override format_type ThisMessage {
      get { return this; }
    }

    public const int VideoFieldNumber = 8;
    private bool hasVideo;
    private global::FrameWork.Data.Network.NDI.video_format_type video_;
    public bool HasVideo {
      get { return hasVideo; }
    }
    public global::FrameWork.Data.Network.NDI.video_format_type Video {
      // Returns the default video format instead of null when the field was never set or was
      // cleared, so callers must use HasVideo to tell absent from empty.
      get { return video_ ?? global::FrameWork.Data.Network.NDI.video_format_type.DefaultInstance; }
    }

    public const int AudioFieldNumber = 9;
    private bool hasAudio;
    private global::FrameWork.Data.Network.NDI.audio_format_type audio_;
    public bool HasAudio {
      get { return hasAudio; }
    }
    public global::FrameWork.Data.Network.NDI.audio_format_type Audio {
      get { return audio_ ?? global::FrameWork.Data.Network.NDI.audio_format_type.DefaultInstance; }
    }

    public override bool IsInitialized {
      get {
        // Returns true without asking the video or audio sub-messages, so building never fails
        // here for missing content.
        return true;
      }
    }
    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _formatTypeFieldNames;
      if (hasVideo) {
        // field_names[1] is "video" and field_names[0] is "audio", following the sorted name array
        // rather than field order.
        output.WriteMessage(8, field_names[1], Video);
      }
      if (hasAudio) {
        output.WriteMessage(9, field_names[0], Audio);
      }
    }

    /// <summary>
    /// -1 marks "not computed yet"; a size is only cached on instances the Builder has finished
    /// with, since every change goes to a fresh copy whose cache starts at -1.
    /// </summary>
    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        if (hasVideo) {
          size += pb::CodedOutputStream.ComputeMessageSize(8, Video);
        }
        if (hasAudio) {
          size += pb::CodedOutputStream.ComputeMessageSize(9, Audio);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }

    public override int GetHashCode() {
      // Starts from the type's hash and XORs in each present sub-message, so a message with no
      // fields set hashes to the type hash alone.
      int hash = GetType().GetHashCode();
      if (hasVideo) hash ^= video_.GetHashCode();
      if (hasAudio) hash ^= audio_.GetHashCode();
      return hash;
    }

    public override bool Equals(object obj) {
      format_type other = obj as format_type;
      if (other == null) return false;
      // Presence must match first; the values are compared only when both sides have the field,
      // and a set flag always comes with a non-null value from the Builder's setters.
      if (hasVideo != other.hasVideo || (hasVideo && !video_.Equals(other.video_))) return false;
      if (hasAudio != other.hasAudio || (hasAudio && !audio_.Equals(other.audio_))) return false;
      return true;
    }

    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("video", hasVideo, video_, writer);
      PrintField("audio", hasAudio, audio_, writer);
    }

    public static format_type ParseFrom(pb::ByteString data) {
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    public static format_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    public static format_type ParseFrom(byte[] data) {
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    public static format_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    public static format_type ParseFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeFrom(input).BuildParsed();
    }
    public static format_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }
    public static format_type ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    public static format_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
    }
    public static format_type ParseFrom(pb::ICodedInputStream input) {
      return CreateBuilder().MergeFrom(input).BuildParsed();
    }
    public static format_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }

    private format_type MakeReadOnly() {
      // Nothing needs freezing here; read-only state is tracked by the Builder's resultIsReadOnly
      // flag instead.
      return this;
    }
    
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(format_type prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class Builder : pb::GeneratedBuilderLite<format_type, Builder> {
      /// <summary>
      /// True while result is shared (the default instance, a prototype or an already built
      /// message) and must be copied before any write.
      /// </summary>
      private bool resultIsReadOnly;
      private format_type result;

      protected override Builder ThisBuilder {
        get { return this; }
      }

      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(format_type cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      /// <summary>
      /// Copy-on-write step every mutator calls first: it swaps in a new instance and merges the
      /// old one into it. The flag is cleared before MergeFrom so that MergeFrom's own call here
      /// returns at once instead of copying again.
      /// </summary>
      private format_type PrepareBuilder() {
        if (resultIsReadOnly) {
          format_type original = result;
          result = new format_type();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override format_type MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        // A shared result can be shared again cheaply; a result still being edited is copied so
        // the two builders do not affect each other.
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override format_type DefaultInstanceForType {
        get { return global::FrameWork.Data.Network.NDI.format_type.DefaultInstance; }
      }

      public override format_type BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        // Marking the result read-only hands it out as finished; any later edit on this builder
        // triggers a copy in PrepareBuilder, leaving the returned message unchanged.
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is format_type) {
          return MergeFrom((format_type) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(format_type other) {
        // Merging the default instance adds nothing, so the builder is left untouched and no copy
        // is made.
        if (other == global::FrameWork.Data.Network.NDI.format_type.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasVideo) {
          MergeVideo(other.Video);
        }
        if (other.HasAudio) {
          MergeAudio(other.Audio);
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
        // Reads until the input is exhausted or an end-group tag is seen, so the same loop serves
        // a top-level message and a nested group.
        while (input.ReadTag(out tag, out field_name)) {
          // A zero tag with a name means the input supplied the field by name; the name is mapped
          // to its binary tag through the sorted name table, and unknown names are passed to
          // unknown-field handling.
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_formatTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _formatTypeFieldTags[field_ordinal];
            else {
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              // Zero is never a valid tag, so a tag that is still 0 here makes parsing fail.
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              // An end-group tag ends this message inside an enclosing group; any other
              // unrecognised tag is kept or skipped as an unknown field.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              break;
            }
            case 66: {
              global::FrameWork.Data.Network.NDI.video_format_type.Builder subBuilder = global::FrameWork.Data.Network.NDI.video_format_type.CreateBuilder();
              // A repeated occurrence of the field merges into the value already read instead of
              // replacing it, for example two video entries in one stream combine field by field.
              if (result.hasVideo) {
                subBuilder.MergeFrom(Video);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              // BuildPartial is used so an incomplete sub-message is stored rather than rejected.
              Video = subBuilder.BuildPartial();
              break;
            }
            case 74: {
              global::FrameWork.Data.Network.NDI.audio_format_type.Builder subBuilder = global::FrameWork.Data.Network.NDI.audio_format_type.CreateBuilder();
              if (result.hasAudio) {
                subBuilder.MergeFrom(Audio);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              Audio = subBuilder.BuildPartial();
              break;
            }
          }
        }
        
        return this;
      }
      
      
      public bool HasVideo {
        get { return result.hasVideo; }
      }
      public global::FrameWork.Data.Network.NDI.video_format_type Video {
        get { return result.Video; }
        set { SetVideo(value); }
      }
      public Builder SetVideo(global::FrameWork.Data.Network.NDI.video_format_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasVideo = true;
        result.video_ = value;
        return this;
      }
      public Builder SetVideo(global::FrameWork.Data.Network.NDI.video_format_type.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasVideo = true;
        // Stores the message built from the given builder at this point; the builder itself is not
        // kept.
        result.video_ = builderForValue.Build();
        return this;
      }
      public Builder MergeVideo(global::FrameWork.Data.Network.NDI.video_format_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        // Merges field by field only when a real value is already present; if the field is absent
        // or holds the shared default, the incoming value is stored as it is.
        if (result.hasVideo &&
            result.video_ != global::FrameWork.Data.Network.NDI.video_format_type.DefaultInstance) {
            result.video_ = global::FrameWork.Data.Network.NDI.video_format_type.CreateBuilder(result.video_).MergeFrom(value).BuildPartial();
        } else {
          result.video_ = value;
        }
        result.hasVideo = true;
        return this;
      }
      public Builder ClearVideo() {
        PrepareBuilder();
        result.hasVideo = false;
        // Null resets the field, so the Video getter falls back to the default instance.
        result.video_ = null;
        return this;
      }
      
      public bool HasAudio {
        get { return result.hasAudio; }
      }
      public global::FrameWork.Data.Network.NDI.audio_format_type Audio {
        get { return result.Audio; }
        set { SetAudio(value); }
      }
      public Builder SetAudio(global::FrameWork.Data.Network.NDI.audio_format_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasAudio = true;
        result.audio_ = value;
        return this;
      }
      public Builder SetAudio(global::FrameWork.Data.Network.NDI.audio_format_type.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasAudio = true;
        result.audio_ = builderForValue.Build();
        return this;
      }
      public Builder MergeAudio(global::FrameWork.Data.Network.NDI.audio_format_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasAudio &&
            result.audio_ != global::FrameWork.Data.Network.NDI.audio_format_type.DefaultInstance) {
            // Builds a combined value from the existing audio format and the incoming one, leaving
            // both inputs as they were.
            result.audio_ = global::FrameWork.Data.Network.NDI.audio_format_type.CreateBuilder(result.audio_).MergeFrom(value).BuildPartial();
        } else {
          result.audio_ = value;
        }
        result.hasAudio = true;
        return this;
      }
      public Builder ClearAudio() {
        PrepareBuilder();
        result.hasAudio = false;
        result.audio_ = null;
        return this;
      }
    }
    static format_type() {
      // Reads the descriptor of NetworkNDIRoutingServer so that class's static initialization runs
      // before this message type is first used.
      object.ReferenceEquals(global::FrameWork.Data.Network.NDI.NetworkNDIRoutingServer.Descriptor, null);
    }
  }
  
}

#endregion Designer generated code
