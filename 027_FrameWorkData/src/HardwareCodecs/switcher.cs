// GENERATED, DO NOT EDIT!
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;

namespace FrameWork.Data.HardwareCodecs {
  
  public sealed partial class switcher : pb::GeneratedMessageLite<switcher, switcher.Builder> {
    #region Nested types
    public static partial class Types {
      public sealed partial class encoder : pb::GeneratedMessageLite<encoder, encoder.Builder> {
        #region Nested types
        public static partial class Types {
          public sealed partial class settings : pb::GeneratedMessageLite<settings, settings.Builder> {

            private static readonly settings defaultInstance = new settings().MakeReadOnly();
            private static readonly string[] _settingsFieldNames = new string[] { "streams" };
            private static readonly uint[] _settingsFieldTags = new uint[] { 82 };

            private settings() { }

            public static settings DefaultInstance {
              get { return defaultInstance; }
            }

            public override settings DefaultInstanceForType {
              get { return DefaultInstance; }
            }

            protected override settings ThisMessage {
              get { return this; }
            }

            public const int StreamsFieldNumber = 10;
            private pbc::PopsicleList<global::FrameWork.Data.HardwareCodecs.switcher.Types.encoder.Types.settings.Types.stream_type> streams_ = new pbc::PopsicleList<global::FrameWork.Data.HardwareCodecs.switcher.Types.encoder.Types.settings.Types.stream_type>();
            public scg::IList<global::FrameWork.Data.HardwareCodecs.switcher.Types.encoder.Types.settings.Types.stream_type> StreamsList {
              get { return streams_; }
            }
            public int StreamsCount {
              get { return streams_.Count; }
            }
            public global::FrameWork.Data.HardwareCodecs.switcher.Types.encoder.Types.settings.Types.stream_type GetStreams(int index) {
              return streams_[index];
            }

            public override bool IsInitialized {
              get {
                return true;
              }
            }

            public override void WriteTo(pb::ICodedOutputStream output) {
              int size = SerializedSize;
              string[] field_names = _settingsFieldNames;
              if (streams_.Count > 0) {
                output.WriteMessageArray(10, field_names[0], streams_);
              }
            }

            private int memoizedSerializedSize = -1;
            public override int SerializedSize {
              get {
                int size = memoizedSerializedSize;
                if (size != -1) return size;
                size = 0;
                foreach (global::FrameWork.Data.HardwareCodecs.switcher.Types.encoder.Types.settings.Types.stream_type element in StreamsList) {
                  size += pb::CodedOutputStream.ComputeMessageSize(10, element);
                }
                memoizedSerializedSize = size;
                return size;
              }
            }

            public override int GetHashCode() {
              int hash = GetType().GetHashCode();
              foreach (global::FrameWork.Data.HardwareCodecs.switcher.Types.encoder.Types.settings.Types.stream_type i in streams_)
                hash ^= i.GetHashCode();
              return hash;
            }

            public override bool Equals(object obj) {
              settings other = obj as settings;
              if (other == null) return false;
              if(streams_.Count != other.streams_.Count) return false;
              for(int ix=0; ix < streams_.Count; ix++)
                if(!streams_[ix].Equals(other.streams_[ix])) return false;
              return true;
            }

            public override void PrintTo(global::System.IO.TextWriter writer) {
              PrintField("streams", streams_, writer);
            }

            private settings MakeReadOnly() {
              streams_.MakeReadOnly();
              return this;
            }

            public static Builder CreateBuilder() { return new Builder(); }
            public override Builder ToBuilder() { return CreateBuilder(this); }
            public override Builder CreateBuilderForType() { return new Builder(); }
            public static Builder CreateBuilder(settings prototype) {
              return new Builder(prototype);
            }
            #region Nested types
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public static partial class Types {
              [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
              public sealed partial class stream_type : pb::GeneratedMessageLite<stream_type, stream_type.Builder> {
                static stream_type() {
                  object o = HardwareCodecs.Descriptor;
                }
                
                private stream_type() {
                }
                
                private static readonly stream_type defaultInstance = new stream_type().MakeReadOnly();
                private static readonly string[] _streamTypeFieldNames = new string[] { "codec_settings", "fc3_destination", "output_to_use", "status" };
                private static readonly uint[] _streamTypeFieldTags = new uint[] { 82, 242, 160, 802 };
                public static stream_type DefaultInstance {
                  get { return defaultInstance; }
                }
                
                public override stream_type DefaultInstanceForType {
                  get { return DefaultInstance; }
                }
                
                protected override stream_type ThisMessage {
                  get { return this; }
                }
                
                public const int CodecSettingsFieldNumber = 10;
                private bool hasCodecSettings;
                private stream_out.Types.h264.Types.settings codecSettings_;
                public bool HasCodecSettings {
                  get { return hasCodecSettings; }
                }
                public stream_out.Types.h264.Types.settings CodecSettings {
                  get { return codecSettings_ ?? stream_out.Types.h264.Types.settings.DefaultInstance; }
                }
                
                public const int OutputToUseFieldNumber = 20;
                private bool hasOutputToUse;
                private int outputToUse_ = -1;
                public bool HasOutputToUse {
                  get { return hasOutputToUse; }
                }
                public int OutputToUse {
                  get { return outputToUse_; }
                }
                
                public const int Fc3DestinationFieldNumber = 30;
                private bool hasFc3Destination;
                private string fc3Destination_ = "";
                public bool HasFc3Destination {
                  get { return hasFc3Destination; }
                }
                public string Fc3Destination {
                  get { return fc3Destination_; }
                }
                
                public const int StatusFieldNumber = 100;
                private bool hasStatus;
                private global::FrameWork.Data.HardwareCodecs.switcher.Types.encoder.Types.settings.Types.stream_type.Types.status_type status_;
                public bool HasStatus {
                  get { return hasStatus; }
                }
                public global::FrameWork.Data.HardwareCodecs.switcher.Types.encoder.Types.settings.Types.stream_type.Types.status_type Status {
                  get { return status_ ?? global::FrameWork.Data.HardwareCodecs.switcher.Types.encoder.Types.settings.Types.stream_type.Types.status_type.DefaultInstance; }
                }
                
                public override bool IsInitialized {
                  get {
                    return true;
                  }
                }
                
                public override void WriteTo(pb::ICodedOutputStream output) {
                  int size = SerializedSize;
                  string[] field_names = _streamTypeFieldNames;
                  if (hasCodecSettings) {
                    output.WriteMessage(10, field_names[0], CodecSettings);
                  }
                  if (hasOutputToUse) {
                    output.WriteInt32(20, field_names[2], OutputToUse);
                  }
                  if (hasFc3Destination) {
                    output.WriteString(30, field_names[1], Fc3Destination);
                  }
                  if (hasStatus) {
                    output.WriteMessage(100, field_names[3], Status);
                  }
                }
                
                private int memoizedSerializedSize = -1;
                public override int SerializedSize {
                  get {
                    int size = memoizedSerializedSize;
                    if (size != -1) return size;
                    
                    size = 0;
                    if (hasCodecSettings) {
                      size += pb::CodedOutputStream.ComputeMessageSize(10, CodecSettings);
                    }
                    if (hasOutputToUse) {
                      size += pb::CodedOutputStream.ComputeInt32Size(20, OutputToUse);
                    }
                    if (hasFc3Destination) {
                      size += pb::CodedOutputStream.ComputeStringSize(30, Fc3Destination);
                    }
                    if (hasStatus) {
                      size += pb::CodedOutputStream.ComputeMessageSize(100, Status);
                    }
                    memoizedSerializedSize = size;
                    return size;
                  }
                }
                
                public override int GetHashCode() {
                  int hash = GetType().GetHashCode();
                  if (hasCodecSettings) hash ^= codecSettings_.GetHashCode();
                  if (hasOutputToUse) hash ^= outputToUse_.GetHashCode();
                  if (hasFc3Destination) hash ^= fc3Destination_.GetHashCode();
                  if (hasStatus) hash ^= status_.GetHashCode();
                  return hash;
                }
                
                public override bool Equals(object obj) {
                  stream_type other = obj as stream_type;
                  if (other == null) return false;
                  if (hasCodecSettings != other.hasCodecSettings || (hasCodecSettings && !codecSettings_.Equals(other.codecSettings_))) return false;
                  if (hasOutputToUse != other.hasOutputToUse || (hasOutputToUse && !outputToUse_.Equals(other.outputToUse_))) return false;
                  if (hasFc3Destination != other.hasFc3Destination || (hasFc3Destination && !fc3Destination_.Equals(other.fc3Destination_))) return false;
                  if (hasStatus != other.hasStatus || (hasStatus && !status_.Equals(other.status_))) return false;
                  return true;
                }
                
                public override void PrintTo(global::System.IO.TextWriter writer) {
                  PrintField("codec_settings", hasCodecSettings, codecSettings_, writer);
                  PrintField("output_to_use", hasOutputToUse, outputToUse_, writer);
                  PrintField("fc3_destination", hasFc3Destination, fc3Destination_, writer);
                  PrintField("status", hasStatus, status_, writer);
                }
                public static stream_type ParseFrom(pb::ByteString data) {
                  return ((Builder) CreateBuilder()).MergeFrom(data).BuildParsed();
                }
                public static stream_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
                  return ((Builder) CreateBuilder()).MergeFrom(data, extensionRegistry).BuildParsed();
                }
                public static stream_type ParseFrom(byte[] data) {
                  return ((Builder) CreateBuilder()).MergeFrom(data).BuildParsed();
                }
                public static stream_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
                  return ((Builder) CreateBuilder()).MergeFrom(data, extensionRegistry).BuildParsed();
                }
                public static stream_type ParseFrom(global::System.IO.Stream input) {
                  return ((Builder) CreateBuilder()).MergeFrom(input).BuildParsed();
                }
                public static stream_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
                  return ((Builder) CreateBuilder()).MergeFrom(input, extensionRegistry).BuildParsed();
                }
                public static stream_type ParseDelimitedFrom(global::System.IO.Stream input) {
                  return ((Builder) CreateBuilder()).MergeDelimitedFrom(input).BuildParsed();
                }
                public static stream_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
                  return ((Builder) CreateBuilder()).MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
                }
                public static stream_type ParseFrom(pb::ICodedInputStream input) {
                  return ((Builder) CreateBuilder()).MergeFrom(input).BuildParsed();
                }
                public static stream_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
                  return ((Builder) CreateBuilder()).MergeFrom(input, extensionRegistry).BuildParsed();
                }
                private stream_type MakeReadOnly() {
                  return this;
                }
                
                public static Builder CreateBuilder() { return new Builder(); }
                public override Builder ToBuilder() { return CreateBuilder(this); }
                public override Builder CreateBuilderForType() { return new Builder(); }
                public static Builder CreateBuilder(stream_type prototype) {
                  return new Builder(prototype);
                }
                
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                public sealed partial class Builder : pb::GeneratedBuilderLite<stream_type, Builder> {
                  protected override Builder ThisBuilder {
                    get { return this; }
                  }
                  private bool resultIsReadOnly;
                  private stream_type result;
                  
                  public Builder() {
                    result = DefaultInstance;
                    resultIsReadOnly = true;
                  }
                  internal Builder(stream_type cloneFrom) {
                    result = cloneFrom;
                    resultIsReadOnly = true;
                  }
                  
                  private stream_type PrepareBuilder() {
                    if (resultIsReadOnly) {
                      stream_type original = result;
                      result = new stream_type();
                      resultIsReadOnly = false;
                      MergeFrom(original);
                    }
                    return result;
                  }
                  
                  public override bool IsInitialized {
                    get { return result.IsInitialized; }
                  }
                  
                  protected override stream_type MessageBeingBuilt {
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
                  
                  public override stream_type DefaultInstanceForType {
                    get { return global::FrameWork.Data.HardwareCodecs.switcher.Types.encoder.Types.settings.Types.stream_type.DefaultInstance; }
                  }
                  
                  public override stream_type BuildPartial() {
                    if (resultIsReadOnly) {
                      return result;
                    }
                    resultIsReadOnly = true;
                    return result.MakeReadOnly();
                  }
                  
                  public override Builder MergeFrom(pb::IMessageLite other) {
                    if (other is stream_type) {
                      return MergeFrom((stream_type) other);
                    } else {
                      base.MergeFrom(other);
                      return this;
                    }
                  }
                  
                  public override Builder MergeFrom(stream_type other) {
                    if (other == global::FrameWork.Data.HardwareCodecs.switcher.Types.encoder.Types.settings.Types.stream_type.DefaultInstance) return this;
                    PrepareBuilder();
                    if (other.HasCodecSettings) {
                      MergeCodecSettings(other.CodecSettings);
                    }
                    if (other.HasOutputToUse) {
                      OutputToUse = other.OutputToUse;
                    }
                    if (other.HasFc3Destination) {
                      Fc3Destination = other.Fc3Destination;
                    }
                    if (other.HasStatus) {
                      MergeStatus(other.Status);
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
                        int field_ordinal = global::System.Array.BinarySearch(_streamTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
                        if(field_ordinal >= 0)
                          tag = _streamTypeFieldTags[field_ordinal];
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
                        case 82: {
                          stream_out.Types.h264.Types.settings.Builder subBuilder = stream_out.Types.h264.Types.settings.CreateBuilder();
                          if (result.hasCodecSettings) {
                            subBuilder.MergeFrom(CodecSettings);
                          }
                          input.ReadMessage(subBuilder, extensionRegistry);
                          CodecSettings = subBuilder.BuildPartial();
                          break;
                        }
                        case 160: {
                          result.hasOutputToUse = input.ReadInt32(ref result.outputToUse_);
                          break;
                        }
                        case 242: {
                          result.hasFc3Destination = input.ReadString(ref result.fc3Destination_);
                          break;
                        }
                        case 802: {
                          global::FrameWork.Data.HardwareCodecs.switcher.Types.encoder.Types.settings.Types.stream_type.Types.status_type.Builder subBuilder = global::FrameWork.Data.HardwareCodecs.switcher.Types.encoder.Types.settings.Types.stream_type.Types.status_type.CreateBuilder();
                          if (result.hasStatus) {
                            subBuilder.MergeFrom(Status);
                          }
                          input.ReadMessage(subBuilder, extensionRegistry);
                          Status = subBuilder.BuildPartial();
                          break;
                        }
                      }
                    }
                    
                    
                    return this;
                  }
                  
                  
                  public bool HasCodecSettings {
                    get { return result.hasCodecSettings; }
                  }
                  public stream_out.Types.h264.Types.settings CodecSettings {
                    get { return result.CodecSettings; }
                    set { SetCodecSettings(value); }
                  }
                  public Builder SetCodecSettings(stream_out.Types.h264.Types.settings value) {
                    pb::ThrowHelper.ThrowIfNull(value, "value");
                    PrepareBuilder();
                    result.hasCodecSettings = true;
                    result.codecSettings_ = value;
                    return this;
                  }
                  public Builder SetCodecSettings(stream_out.Types.h264.Types.settings.Builder builderForValue) {
                    pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                    PrepareBuilder();
                    result.hasCodecSettings = true;
                    result.codecSettings_ = builderForValue.Build();
                    return this;
                  }
                  public Builder MergeCodecSettings(stream_out.Types.h264.Types.settings value) {
                    pb::ThrowHelper.ThrowIfNull(value, "value");
                    PrepareBuilder();
                    if (result.hasCodecSettings &&
                        result.codecSettings_ != stream_out.Types.h264.Types.settings.DefaultInstance) {
                        result.codecSettings_ = stream_out.Types.h264.Types.settings.CreateBuilder(result.codecSettings_).MergeFrom(value).BuildPartial();
                    } else {
                      result.codecSettings_ = value;
                    }
                    result.hasCodecSettings = true;
                    return this;
                  }
                  public Builder ClearCodecSettings() {
                    PrepareBuilder();
                    result.hasCodecSettings = false;
                    result.codecSettings_ = null;
                    return this;
                  }
                  
                  public bool HasOutputToUse {
                    get { return result.hasOutputToUse; }
                  }
                  public int OutputToUse {
                    get { return result.OutputToUse; }
                    set { SetOutputToUse(value); }
                  }
                  public Builder SetOutputToUse(int value) {
                    PrepareBuilder();
                    result.hasOutputToUse = true;
                    result.outputToUse_ = value;
                    return this;
                  }
                  public Builder ClearOutputToUse() {
                    PrepareBuilder();
                    result.hasOutputToUse = false;
                    result.outputToUse_ = -1;
                    return this;
                  }

                  public bool HasFc3Destination {
                    get { return result.hasFc3Destination; }
                  }
                  public string Fc3Destination {
                    get { return result.Fc3Destination; }
                    set { SetFc3Destination(value); }
                  }
                  public Builder SetFc3Destination(string value) {
                    pb::ThrowHelper.ThrowIfNull(value, "value");
                    PrepareBuilder();
                    result.hasFc3Destination = true;
                    result.fc3Destination_ = value;
                    return this;
                  }
                  public Builder ClearFc3Destination() {
                    PrepareBuilder();
                    result.hasFc3Destination = false;
                    result.fc3Destination_ = "";
                    return this;
                  }

                  public bool HasStatus {
                    get { return result.hasStatus; }
                  }
                  public global::FrameWork.Data.HardwareCodecs.switcher.Types.encoder.Types.settings.Types.stream_type.Types.status_type Status {
                    get { return result.Status; }
                    set { SetStatus(value); }
                  }
                  public Builder SetStatus(global::FrameWork.Data.HardwareCodecs.switcher.Types.encoder.Types.settings.Types.stream_type.Types.status_type value) {
                    pb::ThrowHelper.ThrowIfNull(value, "value");
                    PrepareBuilder();
                    result.hasStatus = true;
                    result.status_ = value;
                    return this;
                  }
                  public Builder SetStatus(global::FrameWork.Data.HardwareCodecs.switcher.Types.encoder.Types.settings.Types.stream_type.Types.status_type.Builder builderForValue) {
                    pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                    PrepareBuilder();
                    result.hasStatus = true;
                    result.status_ = builderForValue.Build();
                    return this;
                  }

                  public Builder MergeStatus(global::FrameWork.Data.HardwareCodecs.switcher.Types.encoder.Types.settings.Types.stream_type.Types.status_type value) {
                    pb::ThrowHelper.ThrowIfNull(value, "value");
                    PrepareBuilder();
                    if (result.hasStatus &&
                        result.status_ != global::FrameWork.Data.HardwareCodecs.switcher.Types.encoder.Types.settings.Types.stream_type.Types.status_type.DefaultInstance) {
                        result.status_ = global::FrameWork.Data.HardwareCodecs.switcher.Types.encoder.Types.settings.Types.stream_type.Types.status_type.CreateBuilder(result.status_).MergeFrom(value).BuildPartial();
                    } else {
                      result.status_ = value;
                    }
                    result.hasStatus = true;
                    return this;
                  }
                  
                }
              }
              
            }
            #endregion
            
            public sealed partial class Builder : pb::GeneratedBuilderLite<settings, Builder> {

              private bool resultIsReadOnly;
              private settings result;

              protected override Builder ThisBuilder {
                get { return this; }
              }

              public Builder() {
                result = DefaultInstance;
                resultIsReadOnly = true;
              }
              internal Builder(settings cloneFrom) {
                result = cloneFrom;
                resultIsReadOnly = true;
              }

              private settings PrepareBuilder() {
                if (resultIsReadOnly) {
                  settings original = result;
                  result = new settings();
                  resultIsReadOnly = false;
                  MergeFrom(original);
                }
                return result;
              }

              public override bool IsInitialized {
                get { return result.IsInitialized; }
              }

              protected override settings MessageBeingBuilt {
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

              public override settings DefaultInstanceForType {
                get { return global::FrameWork.Data.HardwareCodecs.switcher.Types.encoder.Types.settings.DefaultInstance; }
              }

              public override settings BuildPartial() {
                if (resultIsReadOnly) {
                  return result;
                }
                resultIsReadOnly = true;
                return result.MakeReadOnly();
              }

              public override Builder MergeFrom(pb::IMessageLite other) {
                if (other is settings) {
                  return MergeFrom((settings) other);
                } else {
                  base.MergeFrom(other);
                  return this;
                }
              }

              public override Builder MergeFrom(settings other) {
                if (other == global::FrameWork.Data.HardwareCodecs.switcher.Types.encoder.Types.settings.DefaultInstance) return this;
                PrepareBuilder();
                if (other.streams_.Count != 0) {
                  result.streams_.Add(other.streams_);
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
                    int field_ordinal = global::System.Array.BinarySearch(_settingsFieldNames, field_name, global::System.StringComparer.Ordinal);
                    if(field_ordinal >= 0)
                      tag = _settingsFieldTags[field_ordinal];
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
                    case 82: {
                      input.ReadMessageArray<global::FrameWork.Data.HardwareCodecs.switcher.Types.encoder.Types.settings.Types.stream_type>(tag, field_name, result.streams_, global::FrameWork.Data.HardwareCodecs.switcher.Types.encoder.Types.settings.Types.stream_type.DefaultInstance, extensionRegistry);
                      break;
                    }
                  }
                }
                
                
                return this;
              }
              
              
              public pbc::IPopsicleList<global::FrameWork.Data.HardwareCodecs.switcher.Types.encoder.Types.settings.Types.stream_type> StreamsList {
                get { return PrepareBuilder().streams_; }
              }
              public int StreamsCount {
                get { return result.StreamsCount; }
              }
              public global::FrameWork.Data.HardwareCodecs.switcher.Types.encoder.Types.settings.Types.stream_type GetStreams(int index) {
                return result.GetStreams(index);
              }
              public Builder SetStreams(int index, global::FrameWork.Data.HardwareCodecs.switcher.Types.encoder.Types.settings.Types.stream_type value) {
                pb::ThrowHelper.ThrowIfNull(value, "value");
                PrepareBuilder();
                result.streams_[index] = value;
                return this;
              }
              public Builder SetStreams(int index, global::FrameWork.Data.HardwareCodecs.switcher.Types.encoder.Types.settings.Types.stream_type.Builder builderForValue) {
                pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                PrepareBuilder();
                result.streams_[index] = builderForValue.Build();
                return this;
              }
              public Builder AddStreams(global::FrameWork.Data.HardwareCodecs.switcher.Types.encoder.Types.settings.Types.stream_type value) {
                pb::ThrowHelper.ThrowIfNull(value, "value");
                PrepareBuilder();
                result.streams_.Add(value);
                return this;
              }
              public Builder AddStreams(global::FrameWork.Data.HardwareCodecs.switcher.Types.encoder.Types.settings.Types.stream_type.Builder builderForValue) {
                pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                PrepareBuilder();
                result.streams_.Add(builderForValue.Build());
                return this;
              }
              public Builder AddRangeStreams(scg::IEnumerable<global::FrameWork.Data.HardwareCodecs.switcher.Types.encoder.Types.settings.Types.stream_type> values) {
                PrepareBuilder();
                result.streams_.Add(values);
                return this;
              }
              public Builder ClearStreams() {
                PrepareBuilder();
                result.streams_.Clear();
                return this;
              }
            }
          }
        }
        #endregion
        
      }
      
    }
    #endregion
    
  }
  #region Extensions
  #endregion
}
