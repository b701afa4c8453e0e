/*
 * Defines an immutable protocol buffers lite message holding five optional values: four floats and
 * one 64-bit integer, each paired with a presence flag. Messages are created through the nested
 * Builder, which shares a read-only instance until the first change and then copies it. The parse
 * entry points create a Builder and feed its stream-reading MergeFrom loop. WriteTo and
 * SerializedSize serialize only the fields whose presence flag is set. The sorted field-name array
 * and the matching tag array are shared by the parser and the writer.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace FrameWork.Data.Network.NDI {
  #region Messages
  /// <summary>
  /// Exposes only getters. All writes go through Builder or the parser, which assign the private
  /// fields directly while the builder owns an unshared instance.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class rx_audio_stats_type : pb::GeneratedMessageLite<rx_audio_stats_type, rx_audio_stats_type.Builder> {
    private rx_audio_stats_type() { }
    /// <summary>
    /// The shared empty message that new builders start from. MakeReadOnly returns the instance
    /// itself, so the builders track read-only state in resultIsReadOnly rather than on the
    /// message.
    /// </summary>
    private static readonly rx_audio_stats_type defaultInstance = new rx_audio_stats_type().MakeReadOnly();

    public static rx_audio_stats_type DefaultInstance {
      get { return defaultInstance; }
    }

    public override rx_audio_stats_type DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override rx_audio_stats_type ThisMessage {
      get { return this; }
    }

    #region Reflection
    static rx_audio_stats_type() {
      // The comparison result is discarded. Reading the static Descriptor forces that type's
      // static initialization to run before this type is used.
      object.ReferenceEquals(global::FrameWork.Data.Network.NDI.NetworkNDIRoutingServer.Descriptor, null);
    }
    #endregion


    #region Nested types
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class Builder : pb::GeneratedBuilderLite<rx_audio_stats_type, Builder> {

      /// <summary>
      /// True while result may be shared: the default instance, a prototype passed in, or a message
      /// already returned by BuildPartial. Every mutator must call PrepareBuilder first so a shared
      /// instance is never changed.
      /// </summary>
      private bool resultIsReadOnly;
      private rx_audio_stats_type result;

      protected override Builder ThisBuilder {
        get { return this; }
      }

      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }

      /// <summary>
      /// Keeps a reference to the prototype without copying it. The copy is deferred until the
      /// first change.
      /// </summary>
      internal Builder(rx_audio_stats_type cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      /// <summary>
      /// Copy-on-write step: on the first mutation it swaps the shared instance for a fresh one and
      /// merges the old values in. Later calls find the flag false and return the same private
      /// instance.
      /// </summary>
      private rx_audio_stats_type PrepareBuilder() {
        if (resultIsReadOnly) {
          rx_audio_stats_type original = result;
          result = new rx_audio_stats_type();
          resultIsReadOnly = false;
          // Copies only the fields marked present, so the presence flags carry over exactly.
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      /// <summary>
      /// Any access through MessageBeingBuilt counts as a mutation and triggers the copy.
      /// </summary>
      protected override rx_audio_stats_type MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        // Points back at the shared default without touching any message built earlier, which
        // keeps its values.
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      public override Builder Clone() {
        // While shared, both builders can reference the same instance, because either one copies
        // it before writing.
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          // A private result must not be shared, so the clone gets its own copy through a merge.
          return new Builder().MergeFrom(result);
        }
      }

      public override rx_audio_stats_type DefaultInstanceForType {
        get { return global::FrameWork.Data.Network.NDI.rx_audio_stats_type.DefaultInstance; }
      }

      public override rx_audio_stats_type BuildPartial() {
        // Nothing was changed since the last build (or ever), so the shared instance is returned
        // as is; for a fresh builder this is DefaultInstance.
        if (resultIsReadOnly) {
          return result;
        }
        // Marking the result read-only makes the next setter copy it first. The message just
        // returned therefore never changes afterwards.
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is rx_audio_stats_type) {
          return MergeFrom((rx_audio_stats_type) other);
        } else {
          // Messages of any other type are handed to the base class merge.
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(rx_audio_stats_type other) {
        // Merging the shared empty message changes nothing, so it returns early without forcing a
        // copy.
        if (other == global::FrameWork.Data.Network.NDI.rx_audio_stats_type.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasLatency) {
          Latency = other.Latency;
        }
        if (other.HasMeanAbsDeviation) {
          MeanAbsDeviation = other.MeanAbsDeviation;
        }
        if (other.HasUnderrunMax) {
          UnderrunMax = other.UnderrunMax;
        }
        if (other.HasOverrunMax) {
          OverrunMax = other.OverrunMax;
        }
        if (other.HasTimeStamp) {
          TimeStamp = other.TimeStamp;
        }
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      /// <summary>
      /// Reads tag/value pairs until ReadTag reports the end of input, writing straight into
      /// result. The PrepareBuilder call above guarantees result is private first.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          // A zero tag with a name means the input identified the field by name. The name is
          // looked up in the sorted name array, and the parallel tag array supplies the real tag.
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_rxAudioStatsTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _rxAudioStatsTypeFieldTags[field_ordinal];
            else {
              // Names not in the table are passed to the unknown-field handler and skipped.
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              // Tag 0 with no usable name is not a valid protobuf tag, so parsing fails.
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              // An end-group tag ends this message when it is being read inside an enclosing
              // group. Any other unknown tag is skipped.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              break;
            }
            // Tag = field number × 8 + wire type. For example, 190 × 8 + 5 (32-bit) = 1525, and
            // fields 200, 210 and 220 give 1605, 1685 and 1765.
            case 1525: {
              result.hasLatency = input.ReadFloat(ref result.latency_);
              break;
            }
            case 1605: {
              result.hasMeanAbsDeviation = input.ReadFloat(ref result.meanAbsDeviation_);
              break;
            }
            case 1685: {
              result.hasUnderrunMax = input.ReadFloat(ref result.underrunMax_);
              break;
            }
            case 1765: {
              result.hasOverrunMax = input.ReadFloat(ref result.overrunMax_);
              break;
            }
            // Field 230 uses wire type 0 (varint): 230 × 8 + 0 = 1840.
            case 1840: {
              result.hasTimeStamp = input.ReadInt64(ref result.timeStamp_);
              break;
            }
          }
        }



        return this;
      }


      public bool HasLatency {
        get { return result.hasLatency; }
      }
      /// <summary>
      /// The builder getters read result without calling PrepareBuilder, so reading never forces a
      /// copy.
      /// </summary>
      public float Latency {
        get { return result.Latency; }
        set { SetLatency(value); }
      }
      public Builder SetLatency(float value) {
        PrepareBuilder();
        result.hasLatency = true;
        result.latency_ = value;
        return this;
      }
      /// <summary>
      /// Clears the flag and also resets the value to 0, so the field matches a message that never
      /// had it set.
      /// </summary>
      public Builder ClearLatency() {
        PrepareBuilder();
        result.hasLatency = false;
        result.latency_ = 0F;
        return this;
      }

      public bool HasMeanAbsDeviation {
        get { return result.hasMeanAbsDeviation; }
      }
      public float MeanAbsDeviation {
        get { return result.MeanAbsDeviation; }
        set { SetMeanAbsDeviation(value); }
      }
      public Builder SetMeanAbsDeviation(float value) {
        PrepareBuilder();
        result.hasMeanAbsDeviation = true;
        result.meanAbsDeviation_ = value;
        return this;
      }
      public Builder ClearMeanAbsDeviation() {
        PrepareBuilder();
        result.hasMeanAbsDeviation = false;
        result.meanAbsDeviation_ = 0F;
        return this;
      }

      public bool HasUnderrunMax {
        get { return result.hasUnderrunMax; }
      }
      public float UnderrunMax {
        get { return result.UnderrunMax; }
        set { SetUnderrunMax(value); }
      }
      public Builder SetUnderrunMax(float value) {
        PrepareBuilder();
        result.hasUnderrunMax = true;
        result.underrunMax_ = value;
        return this;
      }
      public Builder ClearUnderrunMax() {
        PrepareBuilder();
        result.hasUnderrunMax = false;
        result.underrunMax_ = 0F;
        return this;
      }

      public bool HasOverrunMax {
        get { return result.hasOverrunMax; }
      }
      public float OverrunMax {
        get { return result.OverrunMax; }
        set { SetOverrunMax(value); }
      }
      public Builder SetOverrunMax(float value) {
        PrepareBuilder();
        result.hasOverrunMax = true;
        result.overrunMax_ = value;
        return this;
      }
      public Builder ClearOverrunMax() {
        PrepareBuilder();
        result.hasOverrunMax = false;
        result.overrunMax_ = 0F;
        return this;
      }

      public bool HasTimeStamp {
        get { return result.hasTimeStamp; }
      }
      public long TimeStamp {
        get { return result.TimeStamp; }
        set { SetTimeStamp(value); }
      }
      public Builder SetTimeStamp(long value) {
        PrepareBuilder();
        result.hasTimeStamp = true;
        result.timeStamp_ = value;
        return this;
      }
      public Builder ClearTimeStamp() {
        PrepareBuilder();
        result.hasTimeStamp = false;
        result.timeStamp_ = 0L;
        return this;
      }
    }
    #endregion

    /// <summary>
    /// Wire field numbers. Changing any of them also requires changing the literal tags in the
    /// parser, the tag table and WriteTo.
    /// </summary>
    public const int LatencyFieldNumber = 190;
    /// <summary>
    /// Each value has its own presence flag, so an explicitly set 0 is serialized while an unset
    /// field is not.
    /// </summary>
    private bool hasLatency;
    private float latency_;

    public const int MeanAbsDeviationFieldNumber = 200;
    private bool hasMeanAbsDeviation;
    private float meanAbsDeviation_;

    public const int UnderrunMaxFieldNumber = 210;
    private bool hasUnderrunMax;
    private float underrunMax_;

    public const int OverrunMaxFieldNumber = 220;
    private bool hasOverrunMax;
    private float overrunMax_;

    public const int TimeStampFieldNumber = 230;
    private bool hasTimeStamp;
    private long timeStamp_;

    public bool HasLatency {
      get { return hasLatency; }
    }
    public float Latency {
      get { return latency_; }
    }

    public bool HasMeanAbsDeviation {
      get { return hasMeanAbsDeviation; }
    }
    public float MeanAbsDeviation {
      get { return meanAbsDeviation_; }
    }

    public bool HasUnderrunMax {
      get { return hasUnderrunMax; }
    }
    public float UnderrunMax {
      get { return underrunMax_; }
    }

    public bool HasOverrunMax {
      get { return hasOverrunMax; }
    }
    public float OverrunMax {
      get { return overrunMax_; }
    }

    public bool HasTimeStamp {
      get { return hasTimeStamp; }
    }
    public long TimeStamp {
      get { return timeStamp_; }
    }

    /// <summary>
    /// With no required fields, every instance counts as initialized, including an empty one.
    /// </summary>
    public override bool IsInitialized {
      get {
        return true;
      }
    }

    /// <summary>
    /// Writes the present fields in field-number order.
    /// </summary>
    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      // Names are indexed by the sorted name array, not by field order: underrun_max is index 4
      // and overrun_max is index 2.
      string[] field_names = _rxAudioStatsTypeFieldNames;
      if (hasLatency) {
        output.WriteFloat(190, field_names[0], Latency);
      }
      if (hasMeanAbsDeviation) {
        output.WriteFloat(200, field_names[1], MeanAbsDeviation);
      }
      if (hasUnderrunMax) {
        output.WriteFloat(210, field_names[4], UnderrunMax);
      }
      if (hasOverrunMax) {
        output.WriteFloat(220, field_names[2], OverrunMax);
      }
      if (hasTimeStamp) {
        output.WriteInt64(230, field_names[3], TimeStamp);
      }
    }

    /// <summary>
    /// -1 marks "not yet computed". The size is computed once and then cached, which relies on the
    /// message not changing after it is built.
    /// </summary>
    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        // Each float costs a 2-byte tag plus 4 bytes, so 6 bytes each. With all fields present and
        // TimeStamp 1000, the size is 4 × 6 + 2 + 2 = 28.
        size = 0;
        if (hasLatency) {
          size += pb::CodedOutputStream.ComputeFloatSize(LatencyFieldNumber, Latency);
        }
        if (hasMeanAbsDeviation) {
          size += pb::CodedOutputStream.ComputeFloatSize(MeanAbsDeviationFieldNumber, MeanAbsDeviation);
        }
        if (hasUnderrunMax) {
          size += pb::CodedOutputStream.ComputeFloatSize(UnderrunMaxFieldNumber, UnderrunMax);
        }
        if (hasOverrunMax) {
          size += pb::CodedOutputStream.ComputeFloatSize(OverrunMaxFieldNumber, OverrunMax);
        }
        if (hasTimeStamp) {
          size += pb::CodedOutputStream.ComputeInt64Size(TimeStampFieldNumber, TimeStamp);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }

    public override int GetHashCode() {
      // Starts from the type's hash and XORs in only the present fields, so absent fields leave
      // the hash unchanged.
      int hash = GetType().GetHashCode();
      if (hasLatency) hash ^= latency_.GetHashCode();
      if (hasMeanAbsDeviation) hash ^= meanAbsDeviation_.GetHashCode();
      if (hasUnderrunMax) hash ^= underrunMax_.GetHashCode();
      if (hasOverrunMax) hash ^= overrunMax_.GetHashCode();
      if (hasTimeStamp) hash ^= timeStamp_.GetHashCode();
      return hash;
    }

    public override bool Equals(object obj) {
      rx_audio_stats_type other = obj as rx_audio_stats_type;
      if (other == null) return false;
      // Two messages are equal only if each presence flag matches, and, where present, the values
      // match. float.Equals treats two NaNs as equal.
      if (hasLatency != other.hasLatency || (hasLatency && !latency_.Equals(other.latency_))) return false;
      if (hasMeanAbsDeviation != other.hasMeanAbsDeviation || (hasMeanAbsDeviation && !meanAbsDeviation_.Equals(other.meanAbsDeviation_))) return false;
      if (hasUnderrunMax != other.hasUnderrunMax || (hasUnderrunMax && !underrunMax_.Equals(other.underrunMax_))) return false;
      if (hasOverrunMax != other.hasOverrunMax || (hasOverrunMax && !overrunMax_.Equals(other.overrunMax_))) return false;
      if (hasTimeStamp != other.hasTimeStamp || (hasTimeStamp && !timeStamp_.Equals(other.timeStamp_))) return false;
      return true;
    }

    public override void PrintTo(global::System.IO.TextWriter writer) {
      // Uses the protobuf field names and passes each presence flag along with its value.
      PrintField("latency", hasLatency, latency_, writer);
      PrintField("mean_abs_deviation", hasMeanAbsDeviation, meanAbsDeviation_, writer);
      PrintField("underrun_max", hasUnderrunMax, underrunMax_, writer);
      PrintField("overrun_max", hasOverrunMax, overrunMax_, writer);
      PrintField("time_stamp", hasTimeStamp, timeStamp_, writer);
    }
    #region MessageDescriptor
    /// <summary>
    /// Must stay in ordinal sort order, because the parser uses Array.BinarySearch on it.
    /// </summary>
    private static readonly string[] _rxAudioStatsTypeFieldNames = new string[] { "latency", "mean_abs_deviation", "overrun_max", "time_stamp", "underrun_max" };
    /// <summary>
    /// Parallel to the name array, entry for entry: overrun_max is 1765, time_stamp is 1840 and
    /// underrun_max is 1685.
    /// </summary>
    private static readonly uint[] _rxAudioStatsTypeFieldTags = new uint[] { 1525, 1605, 1765, 1840, 1685 };
    #endregion

    public static rx_audio_stats_type ParseFrom(pb::ByteString data) {
      // Each ParseFrom overload creates a fresh builder, merges the input into it, and builds the
      // result.
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static rx_audio_stats_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static rx_audio_stats_type ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static rx_audio_stats_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static rx_audio_stats_type ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static rx_audio_stats_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static rx_audio_stats_type ParseDelimitedFrom(global::System.IO.Stream input) {
      // The delimited forms first read a length prefix, so several messages can follow one another
      // in one stream.
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static rx_audio_stats_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    public static rx_audio_stats_type ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static rx_audio_stats_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// Returns the instance itself and sets nothing. Immutability comes from builders marking the
    /// instance read-only.
    /// </summary>
    private rx_audio_stats_type MakeReadOnly() {
      return this;
    }
    public static Builder CreateBuilder() { return new Builder(); }
    /// <summary>
    /// The new builder shares this message until its first change, so calling ToBuilder costs no
    /// copy.
    /// </summary>
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(rx_audio_stats_type prototype) {
      return new Builder(prototype);
    }
  }

  #endregion
  
}
