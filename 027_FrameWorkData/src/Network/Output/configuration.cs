// Network.Output.configuration: the network outputs, their names, ports, tally and bus destination.
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;

namespace FrameWork.Data.Network.Output {
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class configuration : pb::GeneratedMessageLite<configuration, configuration.Builder> {
    private configuration() { }
    private static readonly configuration defaultInstance = new configuration().MakeReadOnly();
    public static configuration DefaultInstance { get { return defaultInstance; } }
    public override configuration DefaultInstanceForType { get { return DefaultInstance; } }
    protected override configuration ThisMessage { get { return this; } }
    #region Nested types
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static partial class Types {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed partial class output_type : pb::GeneratedMessageLite<output_type, output_type.Builder> {
        private output_type() { }
        private static readonly output_type defaultInstance = new output_type().MakeReadOnly();
        public static output_type DefaultInstance { get { return defaultInstance; } }
        public override output_type DefaultInstanceForType { get { return DefaultInstance; } }
        protected override output_type ThisMessage { get { return this; } }
        public const int EnabledFieldNumber = 1;
        private bool hasEnabled;
        private bool enabled_ = false;
        public bool HasEnabled { get { return hasEnabled; } }
        public bool Enabled { get { return enabled_; } }
        public const int IdFieldNumber = 2;
        private bool hasId;
        private string id_ = "";
        public bool HasId { get { return hasId; } }
        public string Id { get { return id_; } }
        public const int LabelFieldNumber = 3;
        private bool hasLabel;
        private string label_ = "";
        public bool HasLabel { get { return hasLabel; } }
        public string Label { get { return label_; } }
        public const int NameFieldNumber = 4;
        private bool hasName;
        private string name_ = "";
        public bool HasName { get { return hasName; } }
        public string Name { get { return name_; } }
        public const int PortFieldNumber = 5;
        private bool hasPort;
        private int port_ = 0;
        public bool HasPort { get { return hasPort; } }
        public int Port { get { return port_; } }
        public const int TallyFieldNumber = 6;
        private bool hasTally;
        private global::FrameWork.Data.Network.Output.configuration.Types.tally_type tally_;
        public bool HasTally { get { return hasTally; } }
        public global::FrameWork.Data.Network.Output.configuration.Types.tally_type Tally { get { return tally_ ?? global::FrameWork.Data.Network.Output.configuration.Types.tally_type.DefaultInstance; } }
        public const int Fc3DestinationFieldNumber = 7;
        private bool hasFc3Destination;
        private string fc3Destination_ = "";
        public bool HasFc3Destination { get { return hasFc3Destination; } }
        public string Fc3Destination { get { return fc3Destination_; } }
        public override bool IsInitialized { get { return true; } }
        public override void WriteTo(pb::ICodedOutputStream output) {
          int size = SerializedSize;
          if (hasEnabled) output.WriteBool(1, "enabled", Enabled);
          if (hasId) output.WriteString(2, "id", Id);
          if (hasLabel) output.WriteString(3, "label", Label);
          if (hasName) output.WriteString(4, "name", Name);
          if (hasPort) output.WriteInt32(5, "port", Port);
          if (hasTally) output.WriteMessage(6, "tally", Tally);
          if (hasFc3Destination) output.WriteString(7, "fc3_destination", Fc3Destination);
        }
        private int memoizedSerializedSize = -1;
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;
            size = 0;
            if (hasEnabled) size += pb::CodedOutputStream.ComputeBoolSize(1, Enabled);
            if (hasId) size += pb::CodedOutputStream.ComputeStringSize(2, Id);
            if (hasLabel) size += pb::CodedOutputStream.ComputeStringSize(3, Label);
            if (hasName) size += pb::CodedOutputStream.ComputeStringSize(4, Name);
            if (hasPort) size += pb::CodedOutputStream.ComputeInt32Size(5, Port);
            if (hasTally) size += pb::CodedOutputStream.ComputeMessageSize(6, Tally);
            if (hasFc3Destination) size += pb::CodedOutputStream.ComputeStringSize(7, Fc3Destination);
            memoizedSerializedSize = size;
            return size;
          }
        }
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
          if (hasEnabled) hash ^= Enabled.GetHashCode();
          if (hasId) hash ^= Id.GetHashCode();
          if (hasLabel) hash ^= Label.GetHashCode();
          if (hasName) hash ^= Name.GetHashCode();
          if (hasPort) hash ^= Port.GetHashCode();
          if (hasTally) hash ^= Tally.GetHashCode();
          if (hasFc3Destination) hash ^= Fc3Destination.GetHashCode();
          return hash;
        }
        public override bool Equals(object obj) {
          output_type other = obj as output_type;
          if (other == null) return false;
          if (hasEnabled != other.hasEnabled || (hasEnabled && !Enabled.Equals(other.Enabled))) return false;
          if (hasId != other.hasId || (hasId && !Id.Equals(other.Id))) return false;
          if (hasLabel != other.hasLabel || (hasLabel && !Label.Equals(other.Label))) return false;
          if (hasName != other.hasName || (hasName && !Name.Equals(other.Name))) return false;
          if (hasPort != other.hasPort || (hasPort && !Port.Equals(other.Port))) return false;
          if (hasTally != other.hasTally || (hasTally && !Tally.Equals(other.Tally))) return false;
          if (hasFc3Destination != other.hasFc3Destination || (hasFc3Destination && !Fc3Destination.Equals(other.Fc3Destination))) return false;
          return true;
        }
        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("enabled", hasEnabled, enabled_, writer);
          PrintField("id", hasId, id_, writer);
          PrintField("label", hasLabel, label_, writer);
          PrintField("name", hasName, name_, writer);
          PrintField("port", hasPort, port_, writer);
          PrintField("tally", hasTally, tally_, writer);
          PrintField("fc3_destination", hasFc3Destination, fc3Destination_, writer);
        }
        public static output_type ParseFrom(pb::ByteString data) { return CreateBuilder().MergeFrom(data).BuildParsed(); }
        public static output_type ParseFrom(byte[] data) { return CreateBuilder().MergeFrom(data).BuildParsed(); }
        private output_type MakeReadOnly() {
          return this;
        }
        public static Builder CreateBuilder() { return new Builder(); }
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(output_type prototype) { return new Builder(prototype); }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed partial class Builder : pb::GeneratedBuilderLite<output_type, Builder> {
          private bool resultIsReadOnly;
          private output_type result;
          protected override Builder ThisBuilder { get { return this; } }
          public Builder() { result = DefaultInstance; resultIsReadOnly = true; }
          internal Builder(output_type cloneFrom) { result = cloneFrom; resultIsReadOnly = true; }
          private output_type PrepareBuilder() {
            if (resultIsReadOnly) {
              output_type original = result;
              result = new output_type();
              resultIsReadOnly = false;
              MergeFrom(original);
            }
            return result;
          }
          public override bool IsInitialized { get { return result.IsInitialized; } }
          protected override output_type MessageBeingBuilt { get { return PrepareBuilder(); } }
          public override Builder Clear() { result = DefaultInstance; resultIsReadOnly = true; return this; }
          public override Builder Clone() { return resultIsReadOnly ? new Builder(result) : new Builder().MergeFrom(result); }
          public override output_type DefaultInstanceForType { get { return global::FrameWork.Data.Network.Output.configuration.Types.output_type.DefaultInstance; } }
          public override output_type BuildPartial() {
            if (resultIsReadOnly) return result;
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is output_type) return MergeFrom((output_type) other);
            base.MergeFrom(other);
            return this;
          }
          public override Builder MergeFrom(output_type other) {
            if (other == global::FrameWork.Data.Network.Output.configuration.Types.output_type.DefaultInstance) return this;
            PrepareBuilder();
            if (other.HasEnabled) Enabled = other.Enabled;
            if (other.HasId) Id = other.Id;
            if (other.HasLabel) Label = other.Label;
            if (other.HasName) Name = other.Name;
            if (other.HasPort) Port = other.Port;
            if (other.HasTally) MergeTally(other.Tally);
            if (other.HasFc3Destination) Fc3Destination = other.Fc3Destination;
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
                  result.hasEnabled = input.ReadBool(ref result.enabled_);
                  break;
                }
                case 18: {
                  result.hasId = input.ReadString(ref result.id_);
                  break;
                }
                case 26: {
                  result.hasLabel = input.ReadString(ref result.label_);
                  break;
                }
                case 34: {
                  result.hasName = input.ReadString(ref result.name_);
                  break;
                }
                case 40: {
                  result.hasPort = input.ReadInt32(ref result.port_);
                  break;
                }
                case 50: {
                  global::FrameWork.Data.Network.Output.configuration.Types.tally_type.Builder subBuilder = global::FrameWork.Data.Network.Output.configuration.Types.tally_type.CreateBuilder();
                  if (result.hasTally) subBuilder.MergeFrom(Tally);
                  input.ReadMessage(subBuilder, extensionRegistry);
                  Tally = subBuilder.BuildPartial();
                  break;
                }
                case 58: {
                  result.hasFc3Destination = input.ReadString(ref result.fc3Destination_);
                  break;
                }
              }
            }
            return this;
          }
          public bool HasEnabled { get { return result.hasEnabled; } }
          public bool Enabled { get { return result.Enabled; } set { SetEnabled(value); } }
          public Builder SetEnabled(bool value) { PrepareBuilder(); result.hasEnabled = true; result.enabled_ = value; return this; }
          public Builder ClearEnabled() { PrepareBuilder(); result.hasEnabled = false; result.enabled_ = false; return this; }
          public bool HasId { get { return result.hasId; } }
          public string Id { get { return result.Id; } set { SetId(value); } }
          public Builder SetId(string value) { pb::ThrowHelper.ThrowIfNull(value, "value"); PrepareBuilder(); result.hasId = true; result.id_ = value; return this; }
          public Builder ClearId() { PrepareBuilder(); result.hasId = false; result.id_ = ""; return this; }
          public bool HasLabel { get { return result.hasLabel; } }
          public string Label { get { return result.Label; } set { SetLabel(value); } }
          public Builder SetLabel(string value) { pb::ThrowHelper.ThrowIfNull(value, "value"); PrepareBuilder(); result.hasLabel = true; result.label_ = value; return this; }
          public Builder ClearLabel() { PrepareBuilder(); result.hasLabel = false; result.label_ = ""; return this; }
          public bool HasName { get { return result.hasName; } }
          public string Name { get { return result.Name; } set { SetName(value); } }
          public Builder SetName(string value) { pb::ThrowHelper.ThrowIfNull(value, "value"); PrepareBuilder(); result.hasName = true; result.name_ = value; return this; }
          public Builder ClearName() { PrepareBuilder(); result.hasName = false; result.name_ = ""; return this; }
          public bool HasPort { get { return result.hasPort; } }
          public int Port { get { return result.Port; } set { SetPort(value); } }
          public Builder SetPort(int value) { PrepareBuilder(); result.hasPort = true; result.port_ = value; return this; }
          public Builder ClearPort() { PrepareBuilder(); result.hasPort = false; result.port_ = 0; return this; }
          public bool HasTally { get { return result.hasTally; } }
          public global::FrameWork.Data.Network.Output.configuration.Types.tally_type Tally { get { return result.Tally; } set { SetTally(value); } }
          public Builder SetTally(global::FrameWork.Data.Network.Output.configuration.Types.tally_type value) { pb::ThrowHelper.ThrowIfNull(value, "value"); PrepareBuilder(); result.hasTally = true; result.tally_ = value; return this; }
          public Builder SetTally(global::FrameWork.Data.Network.Output.configuration.Types.tally_type.Builder builderForValue) { pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue"); PrepareBuilder(); result.hasTally = true; result.tally_ = builderForValue.Build(); return this; }
          public Builder MergeTally(global::FrameWork.Data.Network.Output.configuration.Types.tally_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.tally_ = result.hasTally && result.tally_ != global::FrameWork.Data.Network.Output.configuration.Types.tally_type.DefaultInstance ? global::FrameWork.Data.Network.Output.configuration.Types.tally_type.CreateBuilder(result.tally_).MergeFrom(value).BuildPartial() : value;
            result.hasTally = true;
            return this;
          }
          public Builder ClearTally() { PrepareBuilder(); result.hasTally = false; result.tally_ = null; return this; }
          public bool HasFc3Destination { get { return result.hasFc3Destination; } }
          public string Fc3Destination { get { return result.Fc3Destination; } set { SetFc3Destination(value); } }
          public Builder SetFc3Destination(string value) { pb::ThrowHelper.ThrowIfNull(value, "value"); PrepareBuilder(); result.hasFc3Destination = true; result.fc3Destination_ = value; return this; }
          public Builder ClearFc3Destination() { PrepareBuilder(); result.hasFc3Destination = false; result.fc3Destination_ = ""; return this; }
        }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed partial class tally_type : pb::GeneratedMessageLite<tally_type, tally_type.Builder> {
        private tally_type() { }
        private static readonly tally_type defaultInstance = new tally_type().MakeReadOnly();
        public static tally_type DefaultInstance { get { return defaultInstance; } }
        public override tally_type DefaultInstanceForType { get { return DefaultInstance; } }
        protected override tally_type ThisMessage { get { return this; } }
        public const int IsOnProgramFieldNumber = 1;
        private bool hasIsOnProgram;
        private bool isOnProgram_ = false;
        public bool HasIsOnProgram { get { return hasIsOnProgram; } }
        public bool IsOnProgram { get { return isOnProgram_; } }
        public const int IsOnPreviewFieldNumber = 2;
        private bool hasIsOnPreview;
        private bool isOnPreview_ = false;
        public bool HasIsOnPreview { get { return hasIsOnPreview; } }
        public bool IsOnPreview { get { return isOnPreview_; } }
        public override bool IsInitialized { get { return true; } }
        public override void WriteTo(pb::ICodedOutputStream output) {
          int size = SerializedSize;
          if (hasIsOnProgram) output.WriteBool(1, "is_on_program", IsOnProgram);
          if (hasIsOnPreview) output.WriteBool(2, "is_on_preview", IsOnPreview);
        }
        private int memoizedSerializedSize = -1;
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;
            size = 0;
            if (hasIsOnProgram) size += pb::CodedOutputStream.ComputeBoolSize(1, IsOnProgram);
            if (hasIsOnPreview) size += pb::CodedOutputStream.ComputeBoolSize(2, IsOnPreview);
            memoizedSerializedSize = size;
            return size;
          }
        }
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
          if (hasIsOnProgram) hash ^= IsOnProgram.GetHashCode();
          if (hasIsOnPreview) hash ^= IsOnPreview.GetHashCode();
          return hash;
        }
        public override bool Equals(object obj) {
          tally_type other = obj as tally_type;
          if (other == null) return false;
          if (hasIsOnProgram != other.hasIsOnProgram || (hasIsOnProgram && !IsOnProgram.Equals(other.IsOnProgram))) return false;
          if (hasIsOnPreview != other.hasIsOnPreview || (hasIsOnPreview && !IsOnPreview.Equals(other.IsOnPreview))) return false;
          return true;
        }
        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("is_on_program", hasIsOnProgram, isOnProgram_, writer);
          PrintField("is_on_preview", hasIsOnPreview, isOnPreview_, writer);
        }
        public static tally_type ParseFrom(pb::ByteString data) { return CreateBuilder().MergeFrom(data).BuildParsed(); }
        public static tally_type ParseFrom(byte[] data) { return CreateBuilder().MergeFrom(data).BuildParsed(); }
        private tally_type MakeReadOnly() {
          return this;
        }
        public static Builder CreateBuilder() { return new Builder(); }
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(tally_type prototype) { return new Builder(prototype); }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed partial class Builder : pb::GeneratedBuilderLite<tally_type, Builder> {
          private bool resultIsReadOnly;
          private tally_type result;
          protected override Builder ThisBuilder { get { return this; } }
          public Builder() { result = DefaultInstance; resultIsReadOnly = true; }
          internal Builder(tally_type cloneFrom) { result = cloneFrom; resultIsReadOnly = true; }
          private tally_type PrepareBuilder() {
            if (resultIsReadOnly) {
              tally_type original = result;
              result = new tally_type();
              resultIsReadOnly = false;
              MergeFrom(original);
            }
            return result;
          }
          public override bool IsInitialized { get { return result.IsInitialized; } }
          protected override tally_type MessageBeingBuilt { get { return PrepareBuilder(); } }
          public override Builder Clear() { result = DefaultInstance; resultIsReadOnly = true; return this; }
          public override Builder Clone() { return resultIsReadOnly ? new Builder(result) : new Builder().MergeFrom(result); }
          public override tally_type DefaultInstanceForType { get { return global::FrameWork.Data.Network.Output.configuration.Types.tally_type.DefaultInstance; } }
          public override tally_type BuildPartial() {
            if (resultIsReadOnly) return result;
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is tally_type) return MergeFrom((tally_type) other);
            base.MergeFrom(other);
            return this;
          }
          public override Builder MergeFrom(tally_type other) {
            if (other == global::FrameWork.Data.Network.Output.configuration.Types.tally_type.DefaultInstance) return this;
            PrepareBuilder();
            if (other.HasIsOnProgram) IsOnProgram = other.IsOnProgram;
            if (other.HasIsOnPreview) IsOnPreview = other.IsOnPreview;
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
                  result.hasIsOnProgram = input.ReadBool(ref result.isOnProgram_);
                  break;
                }
                case 16: {
                  result.hasIsOnPreview = input.ReadBool(ref result.isOnPreview_);
                  break;
                }
              }
            }
            return this;
          }
          public bool HasIsOnProgram { get { return result.hasIsOnProgram; } }
          public bool IsOnProgram { get { return result.IsOnProgram; } set { SetIsOnProgram(value); } }
          public Builder SetIsOnProgram(bool value) { PrepareBuilder(); result.hasIsOnProgram = true; result.isOnProgram_ = value; return this; }
          public Builder ClearIsOnProgram() { PrepareBuilder(); result.hasIsOnProgram = false; result.isOnProgram_ = false; return this; }
          public bool HasIsOnPreview { get { return result.hasIsOnPreview; } }
          public bool IsOnPreview { get { return result.IsOnPreview; } set { SetIsOnPreview(value); } }
          public Builder SetIsOnPreview(bool value) { PrepareBuilder(); result.hasIsOnPreview = true; result.isOnPreview_ = value; return this; }
          public Builder ClearIsOnPreview() { PrepareBuilder(); result.hasIsOnPreview = false; result.isOnPreview_ = false; return this; }
        }
      }
    }
    #endregion
    public const int OutputsFieldNumber = 1;
    private pbc::PopsicleList<global::FrameWork.Data.Network.Output.configuration.Types.output_type> outputs_ = new pbc::PopsicleList<global::FrameWork.Data.Network.Output.configuration.Types.output_type>();
    public scg::IList<global::FrameWork.Data.Network.Output.configuration.Types.output_type> OutputsList { get { return outputs_; } }
    public int OutputsCount { get { return outputs_.Count; } }
    public global::FrameWork.Data.Network.Output.configuration.Types.output_type GetOutputs(int index) { return outputs_[index]; }
    public override bool IsInitialized { get { return true; } }
    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      if (outputs_.Count > 0) output.WriteMessageArray(1, "outputs", outputs_);
    }
    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        size = 0;
        foreach (var element in outputs_) size += pb::CodedOutputStream.ComputeMessageSize(1, element);
        memoizedSerializedSize = size;
        return size;
      }
    }
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      foreach (var i in outputs_) hash ^= i.GetHashCode();
      return hash;
    }
    public override bool Equals(object obj) {
      configuration other = obj as configuration;
      if (other == null) return false;
      if (outputs_.Count != other.outputs_.Count) return false;
      for (int ix = 0; ix < outputs_.Count; ix++) if (!outputs_[ix].Equals(other.outputs_[ix])) return false;
      return true;
    }
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("outputs", outputs_, writer);
    }
    public static configuration ParseFrom(pb::ByteString data) { return CreateBuilder().MergeFrom(data).BuildParsed(); }
    public static configuration ParseFrom(byte[] data) { return CreateBuilder().MergeFrom(data).BuildParsed(); }
    private configuration MakeReadOnly() {
      outputs_.MakeReadOnly();
      return this;
    }
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(configuration prototype) { return new Builder(prototype); }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilderLite<configuration, Builder> {
      private bool resultIsReadOnly;
      private configuration result;
      protected override Builder ThisBuilder { get { return this; } }
      public Builder() { result = DefaultInstance; resultIsReadOnly = true; }
      internal Builder(configuration cloneFrom) { result = cloneFrom; resultIsReadOnly = true; }
      private configuration PrepareBuilder() {
        if (resultIsReadOnly) {
          configuration original = result;
          result = new configuration();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }
      public override bool IsInitialized { get { return result.IsInitialized; } }
      protected override configuration MessageBeingBuilt { get { return PrepareBuilder(); } }
      public override Builder Clear() { result = DefaultInstance; resultIsReadOnly = true; return this; }
      public override Builder Clone() { return resultIsReadOnly ? new Builder(result) : new Builder().MergeFrom(result); }
      public override configuration DefaultInstanceForType { get { return global::FrameWork.Data.Network.Output.configuration.DefaultInstance; } }
      public override configuration BuildPartial() {
        if (resultIsReadOnly) return result;
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is configuration) return MergeFrom((configuration) other);
        base.MergeFrom(other);
        return this;
      }
      public override Builder MergeFrom(configuration other) {
        if (other == global::FrameWork.Data.Network.Output.configuration.DefaultInstance) return this;
        PrepareBuilder();
        if (other.outputs_.Count != 0) result.outputs_.Add(other.outputs_);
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
              input.ReadMessageArray(tag, field_name, result.outputs_, global::FrameWork.Data.Network.Output.configuration.Types.output_type.DefaultInstance, extensionRegistry);
              break;
            }
          }
        }
        return this;
      }
      public pbc::IPopsicleList<global::FrameWork.Data.Network.Output.configuration.Types.output_type> OutputsList { get { return PrepareBuilder().outputs_; } }
      public int OutputsCount { get { return result.OutputsCount; } }
      public global::FrameWork.Data.Network.Output.configuration.Types.output_type GetOutputs(int index) { return result.GetOutputs(index); }
      public Builder SetOutputs(int index, global::FrameWork.Data.Network.Output.configuration.Types.output_type value) { pb::ThrowHelper.ThrowIfNull(value, "value"); PrepareBuilder(); result.outputs_[index] = value; return this; }
      public Builder SetOutputs(int index, global::FrameWork.Data.Network.Output.configuration.Types.output_type.Builder builderForValue) { pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue"); PrepareBuilder(); result.outputs_[index] = builderForValue.Build(); return this; }
      public Builder AddOutputs(global::FrameWork.Data.Network.Output.configuration.Types.output_type value) { pb::ThrowHelper.ThrowIfNull(value, "value"); PrepareBuilder(); result.outputs_.Add(value); return this; }
      public Builder AddOutputs(global::FrameWork.Data.Network.Output.configuration.Types.output_type.Builder builderForValue) { pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue"); PrepareBuilder(); result.outputs_.Add(builderForValue.Build()); return this; }
      public Builder AddRangeOutputs(scg::IEnumerable<global::FrameWork.Data.Network.Output.configuration.Types.output_type> values) { PrepareBuilder(); result.outputs_.Add(values); return this; }
      public Builder ClearOutputs() { PrepareBuilder(); result.outputs_.Clear(); return this; }
    }
  }
}
