// Network.Output.record: the network output recorders and what each has written.
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;

namespace FrameWork.Data.Network.Output {
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class @record : pb::GeneratedMessageLite<@record, @record.Builder> {
    private @record() { }
    private static readonly @record defaultInstance = new @record().MakeReadOnly();
    public static @record DefaultInstance { get { return defaultInstance; } }
    public override @record DefaultInstanceForType { get { return DefaultInstance; } }
    protected override @record ThisMessage { get { return this; } }
    #region Nested types
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static partial class Types {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed partial class recorder_type : pb::GeneratedMessageLite<recorder_type, recorder_type.Builder> {
        private recorder_type() { }
        private static readonly recorder_type defaultInstance = new recorder_type().MakeReadOnly();
        public static recorder_type DefaultInstance { get { return defaultInstance; } }
        public override recorder_type DefaultInstanceForType { get { return DefaultInstance; } }
        protected override recorder_type ThisMessage { get { return this; } }
        public const int CanRecordFieldNumber = 1;
        private bool hasCanRecord;
        private bool canRecord_ = false;
        public bool HasCanRecord { get { return hasCanRecord; } }
        public bool CanRecord { get { return canRecord_; } }
        public const int EnabledFieldNumber = 2;
        private bool hasEnabled;
        private bool enabled_ = false;
        public bool HasEnabled { get { return hasEnabled; } }
        public bool Enabled { get { return enabled_; } }
        public const int PathFieldNumber = 3;
        private bool hasPath;
        private string path_ = "";
        public bool HasPath { get { return hasPath; } }
        public string Path { get { return path_; } }
        public const int StartTimecodeFieldNumber = 4;
        private bool hasStartTimecode;
        private long startTimecode_ = 0L;
        public bool HasStartTimecode { get { return hasStartTimecode; } }
        public long StartTimecode { get { return startTimecode_; } }
        public const int LastTimecodeFieldNumber = 5;
        private bool hasLastTimecode;
        private long lastTimecode_ = 0L;
        public bool HasLastTimecode { get { return hasLastTimecode; } }
        public long LastTimecode { get { return lastTimecode_; } }
        public const int NumFramesWrittenFieldNumber = 6;
        private bool hasNumFramesWritten;
        private long numFramesWritten_ = 0L;
        public bool HasNumFramesWritten { get { return hasNumFramesWritten; } }
        public long NumFramesWritten { get { return numFramesWritten_; } }
        public const int FrameRateNFieldNumber = 7;
        private bool hasFrameRateN;
        private int frameRateN_ = 0;
        public bool HasFrameRateN { get { return hasFrameRateN; } }
        public int FrameRateN { get { return frameRateN_; } }
        public const int FrameRateDFieldNumber = 8;
        private bool hasFrameRateD;
        private int frameRateD_ = 0;
        public bool HasFrameRateD { get { return hasFrameRateD; } }
        public int FrameRateD { get { return frameRateD_; } }
        public const int AudioLevelFieldNumber = 9;
        private bool hasAudioLevel;
        private float audioLevel_ = 0F;
        public bool HasAudioLevel { get { return hasAudioLevel; } }
        public float AudioLevel { get { return audioLevel_; } }
        public const int AudioVuFieldNumber = 10;
        private bool hasAudioVu;
        private float audioVu_ = 0F;
        public bool HasAudioVu { get { return hasAudioVu; } }
        public float AudioVu { get { return audioVu_; } }
        public const int AutoGainControlFieldNumber = 11;
        private bool hasAutoGainControl;
        private bool autoGainControl_ = false;
        public bool HasAutoGainControl { get { return hasAutoGainControl; } }
        public bool AutoGainControl { get { return autoGainControl_; } }
        public override bool IsInitialized { get { return true; } }
        public override void WriteTo(pb::ICodedOutputStream output) {
          int size = SerializedSize;
          if (hasCanRecord) output.WriteBool(1, "can_record", CanRecord);
          if (hasEnabled) output.WriteBool(2, "enabled", Enabled);
          if (hasPath) output.WriteString(3, "path", Path);
          if (hasStartTimecode) output.WriteInt64(4, "start_timecode", StartTimecode);
          if (hasLastTimecode) output.WriteInt64(5, "last_timecode", LastTimecode);
          if (hasNumFramesWritten) output.WriteInt64(6, "num_frames_written", NumFramesWritten);
          if (hasFrameRateN) output.WriteInt32(7, "frame_rate_n", FrameRateN);
          if (hasFrameRateD) output.WriteInt32(8, "frame_rate_d", FrameRateD);
          if (hasAudioLevel) output.WriteFloat(9, "audio_level", AudioLevel);
          if (hasAudioVu) output.WriteFloat(10, "audio_vu", AudioVu);
          if (hasAutoGainControl) output.WriteBool(11, "auto_gain_control", AutoGainControl);
        }
        private int memoizedSerializedSize = -1;
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;
            size = 0;
            if (hasCanRecord) size += pb::CodedOutputStream.ComputeBoolSize(1, CanRecord);
            if (hasEnabled) size += pb::CodedOutputStream.ComputeBoolSize(2, Enabled);
            if (hasPath) size += pb::CodedOutputStream.ComputeStringSize(3, Path);
            if (hasStartTimecode) size += pb::CodedOutputStream.ComputeInt64Size(4, StartTimecode);
            if (hasLastTimecode) size += pb::CodedOutputStream.ComputeInt64Size(5, LastTimecode);
            if (hasNumFramesWritten) size += pb::CodedOutputStream.ComputeInt64Size(6, NumFramesWritten);
            if (hasFrameRateN) size += pb::CodedOutputStream.ComputeInt32Size(7, FrameRateN);
            if (hasFrameRateD) size += pb::CodedOutputStream.ComputeInt32Size(8, FrameRateD);
            if (hasAudioLevel) size += pb::CodedOutputStream.ComputeFloatSize(9, AudioLevel);
            if (hasAudioVu) size += pb::CodedOutputStream.ComputeFloatSize(10, AudioVu);
            if (hasAutoGainControl) size += pb::CodedOutputStream.ComputeBoolSize(11, AutoGainControl);
            memoizedSerializedSize = size;
            return size;
          }
        }
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
          if (hasCanRecord) hash ^= CanRecord.GetHashCode();
          if (hasEnabled) hash ^= Enabled.GetHashCode();
          if (hasPath) hash ^= Path.GetHashCode();
          if (hasStartTimecode) hash ^= StartTimecode.GetHashCode();
          if (hasLastTimecode) hash ^= LastTimecode.GetHashCode();
          if (hasNumFramesWritten) hash ^= NumFramesWritten.GetHashCode();
          if (hasFrameRateN) hash ^= FrameRateN.GetHashCode();
          if (hasFrameRateD) hash ^= FrameRateD.GetHashCode();
          if (hasAudioLevel) hash ^= AudioLevel.GetHashCode();
          if (hasAudioVu) hash ^= AudioVu.GetHashCode();
          if (hasAutoGainControl) hash ^= AutoGainControl.GetHashCode();
          return hash;
        }
        public override bool Equals(object obj) {
          recorder_type other = obj as recorder_type;
          if (other == null) return false;
          if (hasCanRecord != other.hasCanRecord || (hasCanRecord && !CanRecord.Equals(other.CanRecord))) return false;
          if (hasEnabled != other.hasEnabled || (hasEnabled && !Enabled.Equals(other.Enabled))) return false;
          if (hasPath != other.hasPath || (hasPath && !Path.Equals(other.Path))) return false;
          if (hasStartTimecode != other.hasStartTimecode || (hasStartTimecode && !StartTimecode.Equals(other.StartTimecode))) return false;
          if (hasLastTimecode != other.hasLastTimecode || (hasLastTimecode && !LastTimecode.Equals(other.LastTimecode))) return false;
          if (hasNumFramesWritten != other.hasNumFramesWritten || (hasNumFramesWritten && !NumFramesWritten.Equals(other.NumFramesWritten))) return false;
          if (hasFrameRateN != other.hasFrameRateN || (hasFrameRateN && !FrameRateN.Equals(other.FrameRateN))) return false;
          if (hasFrameRateD != other.hasFrameRateD || (hasFrameRateD && !FrameRateD.Equals(other.FrameRateD))) return false;
          if (hasAudioLevel != other.hasAudioLevel || (hasAudioLevel && !AudioLevel.Equals(other.AudioLevel))) return false;
          if (hasAudioVu != other.hasAudioVu || (hasAudioVu && !AudioVu.Equals(other.AudioVu))) return false;
          if (hasAutoGainControl != other.hasAutoGainControl || (hasAutoGainControl && !AutoGainControl.Equals(other.AutoGainControl))) return false;
          return true;
        }
        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("can_record", hasCanRecord, canRecord_, writer);
          PrintField("enabled", hasEnabled, enabled_, writer);
          PrintField("path", hasPath, path_, writer);
          PrintField("start_timecode", hasStartTimecode, startTimecode_, writer);
          PrintField("last_timecode", hasLastTimecode, lastTimecode_, writer);
          PrintField("num_frames_written", hasNumFramesWritten, numFramesWritten_, writer);
          PrintField("frame_rate_n", hasFrameRateN, frameRateN_, writer);
          PrintField("frame_rate_d", hasFrameRateD, frameRateD_, writer);
          PrintField("audio_level", hasAudioLevel, audioLevel_, writer);
          PrintField("audio_vu", hasAudioVu, audioVu_, writer);
          PrintField("auto_gain_control", hasAutoGainControl, autoGainControl_, writer);
        }
        public static recorder_type ParseFrom(pb::ByteString data) { return CreateBuilder().MergeFrom(data).BuildParsed(); }
        public static recorder_type ParseFrom(byte[] data) { return CreateBuilder().MergeFrom(data).BuildParsed(); }
        private recorder_type MakeReadOnly() {
          return this;
        }
        public static Builder CreateBuilder() { return new Builder(); }
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(recorder_type prototype) { return new Builder(prototype); }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed partial class Builder : pb::GeneratedBuilderLite<recorder_type, Builder> {
          private bool resultIsReadOnly;
          private recorder_type result;
          protected override Builder ThisBuilder { get { return this; } }
          public Builder() { result = DefaultInstance; resultIsReadOnly = true; }
          internal Builder(recorder_type cloneFrom) { result = cloneFrom; resultIsReadOnly = true; }
          private recorder_type PrepareBuilder() {
            if (resultIsReadOnly) {
              recorder_type original = result;
              result = new recorder_type();
              resultIsReadOnly = false;
              MergeFrom(original);
            }
            return result;
          }
          public override bool IsInitialized { get { return result.IsInitialized; } }
          protected override recorder_type MessageBeingBuilt { get { return PrepareBuilder(); } }
          public override Builder Clear() { result = DefaultInstance; resultIsReadOnly = true; return this; }
          public override Builder Clone() { return resultIsReadOnly ? new Builder(result) : new Builder().MergeFrom(result); }
          public override recorder_type DefaultInstanceForType { get { return global::FrameWork.Data.Network.Output.@record.Types.recorder_type.DefaultInstance; } }
          public override recorder_type BuildPartial() {
            if (resultIsReadOnly) return result;
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is recorder_type) return MergeFrom((recorder_type) other);
            base.MergeFrom(other);
            return this;
          }
          public override Builder MergeFrom(recorder_type other) {
            if (other == global::FrameWork.Data.Network.Output.@record.Types.recorder_type.DefaultInstance) return this;
            PrepareBuilder();
            if (other.HasCanRecord) CanRecord = other.CanRecord;
            if (other.HasEnabled) Enabled = other.Enabled;
            if (other.HasPath) Path = other.Path;
            if (other.HasStartTimecode) StartTimecode = other.StartTimecode;
            if (other.HasLastTimecode) LastTimecode = other.LastTimecode;
            if (other.HasNumFramesWritten) NumFramesWritten = other.NumFramesWritten;
            if (other.HasFrameRateN) FrameRateN = other.FrameRateN;
            if (other.HasFrameRateD) FrameRateD = other.FrameRateD;
            if (other.HasAudioLevel) AudioLevel = other.AudioLevel;
            if (other.HasAudioVu) AudioVu = other.AudioVu;
            if (other.HasAutoGainControl) AutoGainControl = other.AutoGainControl;
            return this;
          }
          public override Builder MergeFrom(pb::ICodedInputStream input) { return MergeFrom(input, pb::ExtensionRegistry.Empty); }
          public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            PrepareBuilder();
            uint tag;
            string field_name;
            while (input.ReadTag(out tag, out field_name)) {
              switch (tag) {
                case 0: throw pb::InvalidProtocolBufferException.InvalidTag();
                default:
                  if (pb::WireFormat.IsEndGroupTag(tag)) return this;
                  ParseUnknownField(input, extensionRegistry, tag, field_name);
                  break;
                case 8: {
                  result.hasCanRecord = input.ReadBool(ref result.canRecord_);
                  break;
                }
                case 16: {
                  result.hasEnabled = input.ReadBool(ref result.enabled_);
                  break;
                }
                case 26: {
                  result.hasPath = input.ReadString(ref result.path_);
                  break;
                }
                case 32: {
                  result.hasStartTimecode = input.ReadInt64(ref result.startTimecode_);
                  break;
                }
                case 40: {
                  result.hasLastTimecode = input.ReadInt64(ref result.lastTimecode_);
                  break;
                }
                case 48: {
                  result.hasNumFramesWritten = input.ReadInt64(ref result.numFramesWritten_);
                  break;
                }
                case 56: {
                  result.hasFrameRateN = input.ReadInt32(ref result.frameRateN_);
                  break;
                }
                case 64: {
                  result.hasFrameRateD = input.ReadInt32(ref result.frameRateD_);
                  break;
                }
                case 77: {
                  result.hasAudioLevel = input.ReadFloat(ref result.audioLevel_);
                  break;
                }
                case 85: {
                  result.hasAudioVu = input.ReadFloat(ref result.audioVu_);
                  break;
                }
                case 88: {
                  result.hasAutoGainControl = input.ReadBool(ref result.autoGainControl_);
                  break;
                }
              }
            }
            return this;
          }
          public bool HasCanRecord { get { return result.hasCanRecord; } }
          public bool CanRecord { get { return result.CanRecord; } set { SetCanRecord(value); } }
          public Builder SetCanRecord(bool value) { PrepareBuilder(); result.hasCanRecord = true; result.canRecord_ = value; return this; }
          public Builder ClearCanRecord() { PrepareBuilder(); result.hasCanRecord = false; result.canRecord_ = false; return this; }
          public bool HasEnabled { get { return result.hasEnabled; } }
          public bool Enabled { get { return result.Enabled; } set { SetEnabled(value); } }
          public Builder SetEnabled(bool value) { PrepareBuilder(); result.hasEnabled = true; result.enabled_ = value; return this; }
          public Builder ClearEnabled() { PrepareBuilder(); result.hasEnabled = false; result.enabled_ = false; return this; }
          public bool HasPath { get { return result.hasPath; } }
          public string Path { get { return result.Path; } set { SetPath(value); } }
          public Builder SetPath(string value) { pb::ThrowHelper.ThrowIfNull(value, "value"); PrepareBuilder(); result.hasPath = true; result.path_ = value; return this; }
          public Builder ClearPath() { PrepareBuilder(); result.hasPath = false; result.path_ = ""; return this; }
          public bool HasStartTimecode { get { return result.hasStartTimecode; } }
          public long StartTimecode { get { return result.StartTimecode; } set { SetStartTimecode(value); } }
          public Builder SetStartTimecode(long value) { PrepareBuilder(); result.hasStartTimecode = true; result.startTimecode_ = value; return this; }
          public Builder ClearStartTimecode() { PrepareBuilder(); result.hasStartTimecode = false; result.startTimecode_ = 0L; return this; }
          public bool HasLastTimecode { get { return result.hasLastTimecode; } }
          public long LastTimecode { get { return result.LastTimecode; } set { SetLastTimecode(value); } }
          public Builder SetLastTimecode(long value) { PrepareBuilder(); result.hasLastTimecode = true; result.lastTimecode_ = value; return this; }
          public Builder ClearLastTimecode() { PrepareBuilder(); result.hasLastTimecode = false; result.lastTimecode_ = 0L; return this; }
          public bool HasNumFramesWritten { get { return result.hasNumFramesWritten; } }
          public long NumFramesWritten { get { return result.NumFramesWritten; } set { SetNumFramesWritten(value); } }
          public Builder SetNumFramesWritten(long value) { PrepareBuilder(); result.hasNumFramesWritten = true; result.numFramesWritten_ = value; return this; }
          public Builder ClearNumFramesWritten() { PrepareBuilder(); result.hasNumFramesWritten = false; result.numFramesWritten_ = 0L; return this; }
          public bool HasFrameRateN { get { return result.hasFrameRateN; } }
          public int FrameRateN { get { return result.FrameRateN; } set { SetFrameRateN(value); } }
          public Builder SetFrameRateN(int value) { PrepareBuilder(); result.hasFrameRateN = true; result.frameRateN_ = value; return this; }
          public Builder ClearFrameRateN() { PrepareBuilder(); result.hasFrameRateN = false; result.frameRateN_ = 0; return this; }
          public bool HasFrameRateD { get { return result.hasFrameRateD; } }
          public int FrameRateD { get { return result.FrameRateD; } set { SetFrameRateD(value); } }
          public Builder SetFrameRateD(int value) { PrepareBuilder(); result.hasFrameRateD = true; result.frameRateD_ = value; return this; }
          public Builder ClearFrameRateD() { PrepareBuilder(); result.hasFrameRateD = false; result.frameRateD_ = 0; return this; }
          public bool HasAudioLevel { get { return result.hasAudioLevel; } }
          public float AudioLevel { get { return result.AudioLevel; } set { SetAudioLevel(value); } }
          public Builder SetAudioLevel(float value) { PrepareBuilder(); result.hasAudioLevel = true; result.audioLevel_ = value; return this; }
          public Builder ClearAudioLevel() { PrepareBuilder(); result.hasAudioLevel = false; result.audioLevel_ = 0F; return this; }
          public bool HasAudioVu { get { return result.hasAudioVu; } }
          public float AudioVu { get { return result.AudioVu; } set { SetAudioVu(value); } }
          public Builder SetAudioVu(float value) { PrepareBuilder(); result.hasAudioVu = true; result.audioVu_ = value; return this; }
          public Builder ClearAudioVu() { PrepareBuilder(); result.hasAudioVu = false; result.audioVu_ = 0F; return this; }
          public bool HasAutoGainControl { get { return result.hasAutoGainControl; } }
          public bool AutoGainControl { get { return result.AutoGainControl; } set { SetAutoGainControl(value); } }
          public Builder SetAutoGainControl(bool value) { PrepareBuilder(); result.hasAutoGainControl = true; result.autoGainControl_ = value; return this; }
          public Builder ClearAutoGainControl() { PrepareBuilder(); result.hasAutoGainControl = false; result.autoGainControl_ = false; return this; }
        }
      }
    }
    #endregion
    public const int RecordersFieldNumber = 1;
    private pbc::PopsicleList<global::FrameWork.Data.Network.Output.@record.Types.recorder_type> recorders_ = new pbc::PopsicleList<global::FrameWork.Data.Network.Output.@record.Types.recorder_type>();
    public scg::IList<global::FrameWork.Data.Network.Output.@record.Types.recorder_type> RecordersList { get { return recorders_; } }
    public int RecordersCount { get { return recorders_.Count; } }
    public global::FrameWork.Data.Network.Output.@record.Types.recorder_type GetRecorders(int index) { return recorders_[index]; }
    public override bool IsInitialized { get { return true; } }
    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      if (recorders_.Count > 0) output.WriteMessageArray(1, "recorders", recorders_);
    }
    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        size = 0;
        foreach (var element in recorders_) size += pb::CodedOutputStream.ComputeMessageSize(1, element);
        memoizedSerializedSize = size;
        return size;
      }
    }
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      foreach (var i in recorders_) hash ^= i.GetHashCode();
      return hash;
    }
    public override bool Equals(object obj) {
      @record other = obj as @record;
      if (other == null) return false;
      if (recorders_.Count != other.recorders_.Count) return false;
      for (int ix = 0; ix < recorders_.Count; ix++) if (!recorders_[ix].Equals(other.recorders_[ix])) return false;
      return true;
    }
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("recorders", recorders_, writer);
    }
    public static @record ParseFrom(pb::ByteString data) { return CreateBuilder().MergeFrom(data).BuildParsed(); }
    public static @record ParseFrom(byte[] data) { return CreateBuilder().MergeFrom(data).BuildParsed(); }
    private @record MakeReadOnly() {
      recorders_.MakeReadOnly();
      return this;
    }
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(@record prototype) { return new Builder(prototype); }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilderLite<@record, Builder> {
      private bool resultIsReadOnly;
      private @record result;
      protected override Builder ThisBuilder { get { return this; } }
      public Builder() { result = DefaultInstance; resultIsReadOnly = true; }
      internal Builder(@record cloneFrom) { result = cloneFrom; resultIsReadOnly = true; }
      private @record PrepareBuilder() {
        if (resultIsReadOnly) {
          @record original = result;
          result = new @record();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }
      public override bool IsInitialized { get { return result.IsInitialized; } }
      protected override @record MessageBeingBuilt { get { return PrepareBuilder(); } }
      public override Builder Clear() { result = DefaultInstance; resultIsReadOnly = true; return this; }
      public override Builder Clone() { return resultIsReadOnly ? new Builder(result) : new Builder().MergeFrom(result); }
      public override @record DefaultInstanceForType { get { return global::FrameWork.Data.Network.Output.@record.DefaultInstance; } }
      public override @record BuildPartial() {
        if (resultIsReadOnly) return result;
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is @record) return MergeFrom((@record) other);
        base.MergeFrom(other);
        return this;
      }
      public override Builder MergeFrom(@record other) {
        if (other == global::FrameWork.Data.Network.Output.@record.DefaultInstance) return this;
        PrepareBuilder();
        if (other.recorders_.Count != 0) result.recorders_.Add(other.recorders_);
        return this;
      }
      public override Builder MergeFrom(pb::ICodedInputStream input) { return MergeFrom(input, pb::ExtensionRegistry.Empty); }
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          switch (tag) {
            case 0: throw pb::InvalidProtocolBufferException.InvalidTag();
            default:
              if (pb::WireFormat.IsEndGroupTag(tag)) return this;
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              break;
            case 10: {
              input.ReadMessageArray(tag, field_name, result.recorders_, global::FrameWork.Data.Network.Output.@record.Types.recorder_type.DefaultInstance, extensionRegistry);
              break;
            }
          }
        }
        return this;
      }
      public pbc::IPopsicleList<global::FrameWork.Data.Network.Output.@record.Types.recorder_type> RecordersList { get { return PrepareBuilder().recorders_; } }
      public int RecordersCount { get { return result.RecordersCount; } }
      public global::FrameWork.Data.Network.Output.@record.Types.recorder_type GetRecorders(int index) { return result.GetRecorders(index); }
      public Builder SetRecorders(int index, global::FrameWork.Data.Network.Output.@record.Types.recorder_type value) { pb::ThrowHelper.ThrowIfNull(value, "value"); PrepareBuilder(); result.recorders_[index] = value; return this; }
      public Builder SetRecorders(int index, global::FrameWork.Data.Network.Output.@record.Types.recorder_type.Builder builderForValue) { pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue"); PrepareBuilder(); result.recorders_[index] = builderForValue.Build(); return this; }
      public Builder AddRecorders(global::FrameWork.Data.Network.Output.@record.Types.recorder_type value) { pb::ThrowHelper.ThrowIfNull(value, "value"); PrepareBuilder(); result.recorders_.Add(value); return this; }
      public Builder AddRecorders(global::FrameWork.Data.Network.Output.@record.Types.recorder_type.Builder builderForValue) { pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue"); PrepareBuilder(); result.recorders_.Add(builderForValue.Build()); return this; }
      public Builder AddRangeRecorders(scg::IEnumerable<global::FrameWork.Data.Network.Output.@record.Types.recorder_type> values) { PrepareBuilder(); result.recorders_.Add(values); return this; }
      public Builder ClearRecorders() { PrepareBuilder(); result.recorders_.Clear(); return this; }
    }
  }
}
