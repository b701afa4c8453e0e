/*
 * Holds five optional receive-side video timing statistics as an immutable protocol-buffer
 * message: average, minimum and maximum frame time and standard deviation as floats, plus a 64-bit
 * time stamp, each with its own has-flag. Messages come from the static ParseFrom and
 * ParseDelimitedFrom methods, which feed input through a fresh Builder's MergeFrom, or from a
 * Builder whose setters fill a private instance. The Builder shares a read-only instance until its
 * first write, then copies it. BuildPartial hands that instance out and marks it read-only again,
 * so later builder calls do not change a built message. Serialization writes only fields whose
 * flag is set, in field-number order.
 */
namespace FrameWork.Data.Network.NDI {

using pb = global::Google.ProtocolBuffers;

[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
public sealed class rx_video_stats_type : pb::GeneratedMessageLite<rx_video_stats_type, rx_video_stats_type.Builder> {
  private rx_video_stats_type() { }
  /// <summary>
  /// Shared empty instance with every has-flag false. New builders start from it, and MergeFrom
  /// treats it, by reference, as nothing to merge.
  /// </summary>
  private static readonly rx_video_stats_type defaultInstance = new rx_video_stats_type().MakeReadOnly();
  /// <summary>
  /// Sorted ordinally so MergeFrom can binary-search them. Each entry pairs by index with the wire
  /// tag in the next array.
  /// </summary>
  private static readonly string[] _rxVideoStatsTypeFieldNames = new string[] { "ave_frame_time", "max_frame_time", "min_frame_time", "std_deviation", "time_stamp" };
  /// <summary>
  /// Each tag is the field number shifted left three bits plus the wire type: ave_frame_time is
  /// 140×8+5 = 1125 (5 marks a 32-bit float), and time_stamp is 180×8+0 = 1440 (0 marks a varint).
  /// </summary>
  private static readonly uint[] _rxVideoStatsTypeFieldTags = new uint[] { 1125, 1365, 1285, 1205, 1440 };
  public static rx_video_stats_type DefaultInstance {
    get { return defaultInstance; }
  }

  public override rx_video_stats_type DefaultInstanceForType {
    get { return DefaultInstance; }
  }

  protected override rx_video_stats_type ThisMessage {
    get { return this; }
  }

  /// <summary>
  /// These field numbers, 140 to 180, are what WriteTo and SerializedSize pass to the stream along
  /// with each value.
  /// </summary>
  public const int AveFrameTimeFieldNumber = 140;
  /// <summary>
  /// Set only by the Builder or the parser. The flag tells an explicit 0 apart from an absent
  /// field, since the value also stays 0F when unset.
  /// </summary>
  private bool hasAveFrameTime;
  private float aveFrameTime_;
  public bool HasAveFrameTime {
    get { return hasAveFrameTime; }
  }
  public float AveFrameTime {
    get { return aveFrameTime_; }
  }

  public const int StdDeviationFieldNumber = 150;
  private bool hasStdDeviation;
  private float stdDeviation_;
  public bool HasStdDeviation {
    get { return hasStdDeviation; }
  }
  public float StdDeviation {
    get { return stdDeviation_; }
  }

  public const int MinFrameTimeFieldNumber = 160;
  private bool hasMinFrameTime;
  private float minFrameTime_;
  public bool HasMinFrameTime {
    get { return hasMinFrameTime; }
  }
  public float MinFrameTime {
    get { return minFrameTime_; }
  }

  public const int MaxFrameTimeFieldNumber = 170;
  private bool hasMaxFrameTime;
  private float maxFrameTime_;
  public bool HasMaxFrameTime {
    get { return hasMaxFrameTime; }
  }
  public float MaxFrameTime {
    get { return maxFrameTime_; }
  }

  public const int TimeStampFieldNumber = 180;
  private bool hasTimeStamp;
  /// <summary>
  /// Written as a varint by WriteInt64, so a negative value takes the full ten bytes.
  /// </summary>
  private long timeStamp_;
  public bool HasTimeStamp {
    get { return hasTimeStamp; }
  }
  public long TimeStamp {
    get { return timeStamp_; }
  }

  /// <summary>
  /// Returns true whichever fields are set, so building never fails for missing fields.
  /// </summary>
  public override bool IsInitialized {
    get {
      return true;
    }
  }

  /// <summary>
  /// Emits each set field in field-number order. The field_names indices point into the
  /// alphabetical array, so std_deviation (field 150) uses index 3.
  /// </summary>
  public override void WriteTo(pb::ICodedOutputStream output) {
    int size = SerializedSize;
    string[] field_names = _rxVideoStatsTypeFieldNames;
    if (hasAveFrameTime) {
      output.WriteFloat(140, field_names[0], AveFrameTime);
    }
    if (hasStdDeviation) {
      output.WriteFloat(150, field_names[3], StdDeviation);
    }
    if (hasMinFrameTime) {
      output.WriteFloat(160, field_names[2], MinFrameTime);
    }
    if (hasMaxFrameTime) {
      output.WriteFloat(170, field_names[1], MaxFrameTime);
    }
    if (hasTimeStamp) {
      output.WriteInt64(180, field_names[4], TimeStamp);
    }
  }

  /// <summary>
  /// -1 means not yet computed; 0 is a valid size for a message with no fields set.
  /// </summary>
  private int memoizedSerializedSize = -1;
  /// <summary>
  /// Sums the tag-plus-value size of every set field and caches it. Example: with only AveFrameTime
  /// and TimeStamp = 5 set, the float costs 2+4 (two-byte tag, four-byte value) and the varint 2+1,
  /// giving 9.
  /// </summary>
  public override int SerializedSize {
    get {
      int size = memoizedSerializedSize;
      if (size != -1) return size;

      size = 0;
      if (hasAveFrameTime) {
        size += pb::CodedOutputStream.ComputeFloatSize(140, AveFrameTime);
      }
      if (hasStdDeviation) {
        size += pb::CodedOutputStream.ComputeFloatSize(150, StdDeviation);
      }
      if (hasMinFrameTime) {
        size += pb::CodedOutputStream.ComputeFloatSize(160, MinFrameTime);
      }
      if (hasMaxFrameTime) {
        size += pb::CodedOutputStream.ComputeFloatSize(170, MaxFrameTime);
      }
      if (hasTimeStamp) {
        size += pb::CodedOutputStream.ComputeInt64Size(180, TimeStamp);
      }
      memoizedSerializedSize = size;
      return size;
    }
  }

  /// <summary>
  /// Starts from the type's hash and XORs in each set value. Unset fields add nothing, which
  /// matches Equals, since it ignores values behind a false flag.
  /// </summary>
  public override int GetHashCode() {
    int hash = GetType().GetHashCode();
    if (hasAveFrameTime) hash ^= aveFrameTime_.GetHashCode();
    if (hasStdDeviation) hash ^= stdDeviation_.GetHashCode();
    if (hasMinFrameTime) hash ^= minFrameTime_.GetHashCode();
    if (hasMaxFrameTime) hash ^= maxFrameTime_.GetHashCode();
    if (hasTimeStamp) hash ^= timeStamp_.GetHashCode();
    return hash;
  }

  /// <summary>
  /// Equal only when every has-flag matches and each set value matches. float.Equals counts NaN
  /// equal to NaN, so a NaN field still compares equal to its copy.
  /// </summary>
  public override bool Equals(object obj) {
    rx_video_stats_type other = obj as rx_video_stats_type;
    if (other == null) return false;
    if (hasAveFrameTime != other.hasAveFrameTime || (hasAveFrameTime && !aveFrameTime_.Equals(other.aveFrameTime_))) return false;
    if (hasStdDeviation != other.hasStdDeviation || (hasStdDeviation && !stdDeviation_.Equals(other.stdDeviation_))) return false;
    if (hasMinFrameTime != other.hasMinFrameTime || (hasMinFrameTime && !minFrameTime_.Equals(other.minFrameTime_))) return false;
    if (hasMaxFrameTime != other.hasMaxFrameTime || (hasMaxFrameTime && !maxFrameTime_.Equals(other.maxFrameTime_))) return false;
    if (hasTimeStamp != other.hasTimeStamp || (hasTimeStamp && !timeStamp_.Equals(other.timeStamp_))) return false;
    return true;
  }

  /// <summary>
  /// Passes each field with its has-flag to PrintField in field-number order, under the lower-case
  /// wire names.
  /// </summary>
  public override void PrintTo(global::System.IO.TextWriter writer) {
    PrintField("ave_frame_time", hasAveFrameTime, aveFrameTime_, writer);
    PrintField("std_deviation", hasStdDeviation, stdDeviation_, writer);
    PrintField("min_frame_time", hasMinFrameTime, minFrameTime_, writer);
    PrintField("max_frame_time", hasMaxFrameTime, maxFrameTime_, writer);
    PrintField("time_stamp", hasTimeStamp, timeStamp_, writer);
  }
  #region MessageParsingMethods
  /// <summary>
  /// Each ParseFrom overload runs the input through a new Builder's MergeFrom and returns the built
  /// message. The extensionRegistry variants pass the registry on for unknown-field handling.
  /// </summary>
  public static rx_video_stats_type ParseFrom(pb::ByteString data) {
    return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
  }
  public static rx_video_stats_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
    return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
  }
  public static rx_video_stats_type ParseFrom(byte[] data) {
    return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
  }
  public static rx_video_stats_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
    return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
  }
  public static rx_video_stats_type ParseFrom(global::System.IO.Stream input) {
    return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
  }
  public static rx_video_stats_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
    return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
  }
    /// <summary>
    /// Reads a length prefix first and merges only that many bytes, so several messages can follow
    /// one another in one stream.
    /// </summary>
    public static rx_video_stats_type ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
  }
  public static rx_video_stats_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
    return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
  }
  public static rx_video_stats_type ParseFrom(pb::ICodedInputStream input) {
    return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
  }
  public static rx_video_stats_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
    return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
  }
  /// <summary>
  /// Returns the same instance. Read-only status is tracked by the Builder's resultIsReadOnly flag,
  /// not on the message.
  /// </summary>
  private rx_video_stats_type MakeReadOnly() {
    return this;
  }
  #endregion

  /// <summary>
  /// ToBuilder and CreateBuilder(prototype) start a builder that shares the given message until its
  /// first change.
  /// </summary>
  public static Builder CreateBuilder() { return new Builder(); }
  public override Builder ToBuilder() { return CreateBuilder(this); }
  public override Builder CreateBuilderForType() { return new Builder(); }
  public static Builder CreateBuilder(rx_video_stats_type prototype) {
    return new Builder(prototype);
  }

/// <summary>
/// result is the instance being filled. While resultIsReadOnly is true, result may be shared (the
/// default instance, a prototype, or a message already handed out), so every write goes through
/// PrepareBuilder first.
/// </summary>
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class Builder : pb::GeneratedBuilderLite<rx_video_stats_type, Builder> {
    private bool resultIsReadOnly;
    private rx_video_stats_type result;

    protected override Builder ThisBuilder {
      get { return this; }
    }

    public Builder() {
      result = rx_video_stats_type.DefaultInstance;
      resultIsReadOnly = true;
    }
    internal Builder(rx_video_stats_type cloneFrom) {
      result = cloneFrom;
      resultIsReadOnly = true;
    }

    /// <summary>
    /// Copy-on-write step: when result is shared, it is replaced by a new instance and the old
    /// values are merged in, leaving the shared one untouched. Later calls just return result.
    /// </summary>
    private rx_video_stats_type PrepareBuilder() {
      if (resultIsReadOnly) {
        rx_video_stats_type original = result;
        result = new rx_video_stats_type();
        // The flag must be cleared before MergeFrom, because MergeFrom calls PrepareBuilder again
        // and would otherwise keep copying without end.
        resultIsReadOnly = false;
        MergeFrom(original);
      }
      return result;
    }

    public override bool IsInitialized {
      get { return result.IsInitialized; }
    }

    protected override rx_video_stats_type MessageBeingBuilt {
      get { return PrepareBuilder(); }
    }

    /// <summary>
    /// Drops all values by pointing back at the shared default; the next setter copies it afresh.
    /// </summary>
    public override Builder Clear() {
      result = rx_video_stats_type.DefaultInstance;
      resultIsReadOnly = true;
      return this;
    }

    /// <summary>
    /// A read-only result can be shared with the clone. A writable one is copied so the two
    /// builders cannot change each other's data.
    /// </summary>
    public override Builder Clone() {
      if (resultIsReadOnly) {
        return new Builder(result);
      } else {
        return new Builder().MergeFrom(result);
      }
    }

    public override rx_video_stats_type DefaultInstanceForType {
      get { return global::FrameWork.Data.Network.NDI.rx_video_stats_type.DefaultInstance; }
    }

    /// <summary>
    /// Marks result read-only and returns it. Later setters on this builder then copy before
    /// writing, leaving the returned message unchanged.
    /// </summary>
    public override rx_video_stats_type BuildPartial() {
      if (resultIsReadOnly) {
        return result;
      }
      resultIsReadOnly = true;
      return result.MakeReadOnly();
    }

    /// <summary>
    /// Messages of another type go to the base class's general merge.
    /// </summary>
    public override Builder MergeFrom(pb::IMessageLite other) {
      if (other is rx_video_stats_type) {
        return MergeFrom((rx_video_stats_type) other);
      } else {
        base.MergeFrom(other);
        return this;
      }
    }

    /// <summary>
    /// Copies only the fields set in other, overwriting current values; fields unset in other keep
    /// what this builder has. Merging the default instance returns at once, without copying.
    /// </summary>
    public override Builder MergeFrom(rx_video_stats_type other) {
      if (other == global::FrameWork.Data.Network.NDI.rx_video_stats_type.DefaultInstance) return this;
      PrepareBuilder();
      if (other.HasAveFrameTime) {
        AveFrameTime = other.AveFrameTime;
      }
      if (other.HasStdDeviation) {
        StdDeviation = other.StdDeviation;
      }
      if (other.HasMinFrameTime) {
        MinFrameTime = other.MinFrameTime;
      }
      if (other.HasMaxFrameTime) {
        MaxFrameTime = other.MaxFrameTime;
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
    /// Reads tags until the input ends or an end-group tag appears. A tag of 0 with a field name
    /// comes from name-keyed input: the name is looked up in the sorted names array (max_frame_time
    /// at index 1 maps to tag 1365). Unknown names go to ParseUnknownField.
    /// </summary>
    public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      PrepareBuilder();
      uint tag;
      string field_name;
      while (input.ReadTag(out tag, out field_name)) {
        if(tag == 0 && field_name != null) {
          int field_ordinal = global::System.Array.BinarySearch(_rxVideoStatsTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
          if(field_ordinal >= 0)
            tag = _rxVideoStatsTypeFieldTags[field_ordinal];
          else {
            ParseUnknownField(input, extensionRegistry, tag, field_name);
            continue;
          }
        }
        switch (tag) {
          // A zero tag with no matching name is invalid and stops parsing with an exception.
          case 0: {
            throw pb::InvalidProtocolBufferException.InvalidTag();
          }
          default: {
            // An end-group tag ends this message when it was nested as a group. Any other
            // unrecognised tag is passed to ParseUnknownField.
            if (pb::WireFormat.IsEndGroupTag(tag)) {
              return this;
            }
            ParseUnknownField(input, extensionRegistry, tag, field_name);
            break;
          }
          case 1125: {
            // ReadFloat fills the field through ref, and its return value becomes the has-flag. A
            // repeated tag simply overwrites the earlier value.
            result.hasAveFrameTime = input.ReadFloat(ref result.aveFrameTime_);
            break;
          }
          case 1205: {
            result.hasStdDeviation = input.ReadFloat(ref result.stdDeviation_);
            break;
          }
          case 1285: {
            result.hasMinFrameTime = input.ReadFloat(ref result.minFrameTime_);
            break;
          }
          case 1365: {
            result.hasMaxFrameTime = input.ReadFloat(ref result.maxFrameTime_);
            break;
          }
          case 1440: {
            result.hasTimeStamp = input.ReadInt64(ref result.timeStamp_);
            break;
          }
        }
      }
      
      return this;
    }


    /// <summary>
    /// These getters read result directly without copying; only the setters and Clear methods call
    /// PrepareBuilder.
    /// </summary>
    public bool HasAveFrameTime {
      get { return result.hasAveFrameTime; }
    }
    public float AveFrameTime {
      get { return result.AveFrameTime; }
      set { SetAveFrameTime(value); }
    }
    public Builder SetAveFrameTime(float value) {
      PrepareBuilder();
      result.hasAveFrameTime = true;
      result.aveFrameTime_ = value;
      return this;
    }
    /// <summary>
    /// Also resets the value to 0F, so the message equals one where the field was never set.
    /// </summary>
    public Builder ClearAveFrameTime() {
      PrepareBuilder();
      result.hasAveFrameTime = false;
      result.aveFrameTime_ = 0F;
      return this;
    }

    public bool HasStdDeviation {
      get { return result.hasStdDeviation; }
    }
    public float StdDeviation {
      get { return result.StdDeviation; }
      set { SetStdDeviation(value); }
    }
    public Builder SetStdDeviation(float value) {
      PrepareBuilder();
      result.hasStdDeviation = true;
      result.stdDeviation_ = value;
      return this;
    }
    public Builder ClearStdDeviation() {
      PrepareBuilder();
      result.hasStdDeviation = false;
      result.stdDeviation_ = 0F;
      return this;
    }

    public bool HasMinFrameTime {
      get { return result.hasMinFrameTime; }
    }
    public float MinFrameTime {
      get { return result.MinFrameTime; }
      set { SetMinFrameTime(value); }
    }
    public Builder SetMinFrameTime(float value) {
      PrepareBuilder();
      result.hasMinFrameTime = true;
      result.minFrameTime_ = value;
      return this;
    }
    public Builder ClearMinFrameTime() {
      PrepareBuilder();
      result.hasMinFrameTime = false;
      result.minFrameTime_ = 0F;
      return this;
    }

    public bool HasMaxFrameTime {
      get { return result.hasMaxFrameTime; }
    }
    public float MaxFrameTime {
      get { return result.MaxFrameTime; }
      set { SetMaxFrameTime(value); }
    }
    public Builder SetMaxFrameTime(float value) {
      PrepareBuilder();
      result.hasMaxFrameTime = true;
      result.maxFrameTime_ = value;
      return this;
    }
    public Builder ClearMaxFrameTime() {
      PrepareBuilder();
      result.hasMaxFrameTime = false;
      result.maxFrameTime_ = 0F;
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
  /// <summary>
  /// Reading NetworkNDIRoutingServer.Descriptor makes that class's static initialization run before
  /// this type is first used. The comparison result itself is discarded.
  /// </summary>
  static rx_video_stats_type() {
    object.ReferenceEquals(global::FrameWork.Data.Network.NDI.NetworkNDIRoutingServer.Descriptor, null);
  }
}

}
