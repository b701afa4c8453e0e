// CombineVideo.configuration: which input each input acts as alpha for.
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;

namespace FrameWork.Data.CombineVideo {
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
      public sealed partial class input_type : pb::GeneratedMessageLite<input_type, input_type.Builder> {
        private input_type() { }
        private static readonly input_type defaultInstance = new input_type().MakeReadOnly();
        public static input_type DefaultInstance { get { return defaultInstance; } }
        public override input_type DefaultInstanceForType { get { return DefaultInstance; } }
        protected override input_type ThisMessage { get { return this; } }
        public const int ActAsAlphaForFieldNumber = 1;
        private bool hasActAsAlphaFor;
        private int actAsAlphaFor_ = 0;
        public bool HasActAsAlphaFor { get { return hasActAsAlphaFor; } }
        public int ActAsAlphaFor { get { return actAsAlphaFor_; } }
        public override bool IsInitialized { get { return true; } }
        public override void WriteTo(pb::ICodedOutputStream output) {
          int size = SerializedSize;
          if (hasActAsAlphaFor) output.WriteInt32(1, "act_as_alpha_for", ActAsAlphaFor);
        }
        private int memoizedSerializedSize = -1;
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;
            size = 0;
            if (hasActAsAlphaFor) size += pb::CodedOutputStream.ComputeInt32Size(1, ActAsAlphaFor);
            memoizedSerializedSize = size;
            return size;
          }
        }
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
          if (hasActAsAlphaFor) hash ^= ActAsAlphaFor.GetHashCode();
          return hash;
        }
        public override bool Equals(object obj) {
          input_type other = obj as input_type;
          if (other == null) return false;
          if (hasActAsAlphaFor != other.hasActAsAlphaFor || (hasActAsAlphaFor && !ActAsAlphaFor.Equals(other.ActAsAlphaFor))) return false;
          return true;
        }
        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("act_as_alpha_for", hasActAsAlphaFor, actAsAlphaFor_, writer);
        }
        public static input_type ParseFrom(pb::ByteString data) { return CreateBuilder().MergeFrom(data).BuildParsed(); }
        public static input_type ParseFrom(byte[] data) { return CreateBuilder().MergeFrom(data).BuildParsed(); }
        private input_type MakeReadOnly() {
          return this;
        }
        public static Builder CreateBuilder() { return new Builder(); }
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(input_type prototype) { return new Builder(prototype); }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed partial class Builder : pb::GeneratedBuilderLite<input_type, Builder> {
          private bool resultIsReadOnly;
          private input_type result;
          protected override Builder ThisBuilder { get { return this; } }
          public Builder() { result = DefaultInstance; resultIsReadOnly = true; }
          internal Builder(input_type cloneFrom) { result = cloneFrom; resultIsReadOnly = true; }
          private input_type PrepareBuilder() {
            if (resultIsReadOnly) {
              input_type original = result;
              result = new input_type();
              resultIsReadOnly = false;
              MergeFrom(original);
            }
            return result;
          }
          public override bool IsInitialized { get { return result.IsInitialized; } }
          protected override input_type MessageBeingBuilt { get { return PrepareBuilder(); } }
          public override Builder Clear() { result = DefaultInstance; resultIsReadOnly = true; return this; }
          public override Builder Clone() { return resultIsReadOnly ? new Builder(result) : new Builder().MergeFrom(result); }
          public override input_type DefaultInstanceForType { get { return global::FrameWork.Data.CombineVideo.configuration.Types.input_type.DefaultInstance; } }
          public override input_type BuildPartial() {
            if (resultIsReadOnly) return result;
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is input_type) return MergeFrom((input_type) other);
            base.MergeFrom(other);
            return this;
          }
          public override Builder MergeFrom(input_type other) {
            if (other == global::FrameWork.Data.CombineVideo.configuration.Types.input_type.DefaultInstance) return this;
            PrepareBuilder();
            if (other.HasActAsAlphaFor) ActAsAlphaFor = other.ActAsAlphaFor;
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
                  result.hasActAsAlphaFor = input.ReadInt32(ref result.actAsAlphaFor_);
                  break;
                }
              }
            }
            return this;
          }
          public bool HasActAsAlphaFor { get { return result.hasActAsAlphaFor; } }
          public int ActAsAlphaFor { get { return result.ActAsAlphaFor; } set { SetActAsAlphaFor(value); } }
          public Builder SetActAsAlphaFor(int value) { PrepareBuilder(); result.hasActAsAlphaFor = true; result.actAsAlphaFor_ = value; return this; }
          public Builder ClearActAsAlphaFor() { PrepareBuilder(); result.hasActAsAlphaFor = false; result.actAsAlphaFor_ = 0; return this; }
        }
      }
    }
    #endregion
    public const int InputsFieldNumber = 1;
    private pbc::PopsicleList<global::FrameWork.Data.CombineVideo.configuration.Types.input_type> inputs_ = new pbc::PopsicleList<global::FrameWork.Data.CombineVideo.configuration.Types.input_type>();
    public scg::IList<global::FrameWork.Data.CombineVideo.configuration.Types.input_type> InputsList { get { return inputs_; } }
    public int InputsCount { get { return inputs_.Count; } }
    public global::FrameWork.Data.CombineVideo.configuration.Types.input_type GetInputs(int index) { return inputs_[index]; }
    public override bool IsInitialized { get { return true; } }
    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      if (inputs_.Count > 0) output.WriteMessageArray(1, "inputs", inputs_);
    }
    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        size = 0;
        foreach (var element in inputs_) size += pb::CodedOutputStream.ComputeMessageSize(1, element);
        memoizedSerializedSize = size;
        return size;
      }
    }
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      foreach (var i in inputs_) hash ^= i.GetHashCode();
      return hash;
    }
    public override bool Equals(object obj) {
      configuration other = obj as configuration;
      if (other == null) return false;
      if (inputs_.Count != other.inputs_.Count) return false;
      for (int ix = 0; ix < inputs_.Count; ix++) if (!inputs_[ix].Equals(other.inputs_[ix])) return false;
      return true;
    }
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("inputs", inputs_, writer);
    }
    public static configuration ParseFrom(pb::ByteString data) { return CreateBuilder().MergeFrom(data).BuildParsed(); }
    public static configuration ParseFrom(byte[] data) { return CreateBuilder().MergeFrom(data).BuildParsed(); }
    private configuration MakeReadOnly() {
      inputs_.MakeReadOnly();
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
      public override configuration DefaultInstanceForType { get { return global::FrameWork.Data.CombineVideo.configuration.DefaultInstance; } }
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
        if (other == global::FrameWork.Data.CombineVideo.configuration.DefaultInstance) return this;
        PrepareBuilder();
        if (other.inputs_.Count != 0) result.inputs_.Add(other.inputs_);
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
              input.ReadMessageArray(tag, field_name, result.inputs_, global::FrameWork.Data.CombineVideo.configuration.Types.input_type.DefaultInstance, extensionRegistry);
              break;
            }
          }
        }
        return this;
      }
      public pbc::IPopsicleList<global::FrameWork.Data.CombineVideo.configuration.Types.input_type> InputsList { get { return PrepareBuilder().inputs_; } }
      public int InputsCount { get { return result.InputsCount; } }
      public global::FrameWork.Data.CombineVideo.configuration.Types.input_type GetInputs(int index) { return result.GetInputs(index); }
      public Builder SetInputs(int index, global::FrameWork.Data.CombineVideo.configuration.Types.input_type value) { pb::ThrowHelper.ThrowIfNull(value, "value"); PrepareBuilder(); result.inputs_[index] = value; return this; }
      public Builder SetInputs(int index, global::FrameWork.Data.CombineVideo.configuration.Types.input_type.Builder builderForValue) { pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue"); PrepareBuilder(); result.inputs_[index] = builderForValue.Build(); return this; }
      public Builder AddInputs(global::FrameWork.Data.CombineVideo.configuration.Types.input_type value) { pb::ThrowHelper.ThrowIfNull(value, "value"); PrepareBuilder(); result.inputs_.Add(value); return this; }
      public Builder AddInputs(global::FrameWork.Data.CombineVideo.configuration.Types.input_type.Builder builderForValue) { pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue"); PrepareBuilder(); result.inputs_.Add(builderForValue.Build()); return this; }
      public Builder AddRangeInputs(scg::IEnumerable<global::FrameWork.Data.CombineVideo.configuration.Types.input_type> values) { PrepareBuilder(); result.inputs_.Add(values); return this; }
      public Builder ClearInputs() { PrepareBuilder(); result.inputs_.Clear(); return this; }
    }
  }
}
