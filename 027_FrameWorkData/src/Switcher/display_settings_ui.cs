// Display settings that only the UI keeps: the scopes row's output number (DisplaySettings binds it beside display_settings).
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;

namespace FrameWork.Data.Switcher {
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class display_settings_ui : pb::GeneratedMessageLite<display_settings_ui, display_settings_ui.Builder> {
    private display_settings_ui() { }
    private static readonly display_settings_ui defaultInstance = new display_settings_ui().MakeReadOnly();
    public static display_settings_ui DefaultInstance { get { return defaultInstance; } }
    public override display_settings_ui DefaultInstanceForType { get { return DefaultInstance; } }
    protected override display_settings_ui ThisMessage { get { return this; } }
    #region Nested types
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static partial class Types {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed partial class scopes_visual_type : pb::GeneratedMessageLite<scopes_visual_type, scopes_visual_type.Builder> {
        private scopes_visual_type() { }
        private static readonly scopes_visual_type defaultInstance = new scopes_visual_type().MakeReadOnly();
        public static scopes_visual_type DefaultInstance { get { return defaultInstance; } }
        public override scopes_visual_type DefaultInstanceForType { get { return DefaultInstance; } }
        protected override scopes_visual_type ThisMessage { get { return this; } }
        public const int OutputNumFieldNumber = 1;
        private bool hasOutputNum;
        private int outputNum_ = 0;
        public bool HasOutputNum { get { return hasOutputNum; } }
        public int OutputNum { get { return outputNum_; } }
        public override bool IsInitialized { get { return true; } }
        public override void WriteTo(pb::ICodedOutputStream output) {
          int size = SerializedSize;
          if (hasOutputNum) output.WriteInt32(1, "output_num", OutputNum);
        }
        private int memoizedSerializedSize = -1;
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;
            size = 0;
            if (hasOutputNum) size += pb::CodedOutputStream.ComputeInt32Size(1, OutputNum);
            memoizedSerializedSize = size;
            return size;
          }
        }
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
          if (hasOutputNum) hash ^= OutputNum.GetHashCode();
          return hash;
        }
        public override bool Equals(object obj) {
          scopes_visual_type other = obj as scopes_visual_type;
          if (other == null) return false;
          if (hasOutputNum != other.hasOutputNum || (hasOutputNum && !OutputNum.Equals(other.OutputNum))) return false;
          return true;
        }
        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("output_num", hasOutputNum, outputNum_, writer);
        }
        public static scopes_visual_type ParseFrom(pb::ByteString data) { return CreateBuilder().MergeFrom(data).BuildParsed(); }
        public static scopes_visual_type ParseFrom(byte[] data) { return CreateBuilder().MergeFrom(data).BuildParsed(); }
        private scopes_visual_type MakeReadOnly() {
          return this;
        }
        public static Builder CreateBuilder() { return new Builder(); }
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(scopes_visual_type prototype) { return new Builder(prototype); }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed partial class Builder : pb::GeneratedBuilderLite<scopes_visual_type, Builder> {
          private bool resultIsReadOnly;
          private scopes_visual_type result;
          protected override Builder ThisBuilder { get { return this; } }
          public Builder() { result = DefaultInstance; resultIsReadOnly = true; }
          internal Builder(scopes_visual_type cloneFrom) { result = cloneFrom; resultIsReadOnly = true; }
          private scopes_visual_type PrepareBuilder() {
            if (resultIsReadOnly) {
              scopes_visual_type original = result;
              result = new scopes_visual_type();
              resultIsReadOnly = false;
              MergeFrom(original);
            }
            return result;
          }
          public override bool IsInitialized { get { return result.IsInitialized; } }
          protected override scopes_visual_type MessageBeingBuilt { get { return PrepareBuilder(); } }
          public override Builder Clear() { result = DefaultInstance; resultIsReadOnly = true; return this; }
          public override Builder Clone() { return resultIsReadOnly ? new Builder(result) : new Builder().MergeFrom(result); }
          public override scopes_visual_type DefaultInstanceForType { get { return global::FrameWork.Data.Switcher.display_settings_ui.Types.scopes_visual_type.DefaultInstance; } }
          public override scopes_visual_type BuildPartial() {
            if (resultIsReadOnly) return result;
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is scopes_visual_type) return MergeFrom((scopes_visual_type) other);
            base.MergeFrom(other);
            return this;
          }
          public override Builder MergeFrom(scopes_visual_type other) {
            if (other == global::FrameWork.Data.Switcher.display_settings_ui.Types.scopes_visual_type.DefaultInstance) return this;
            PrepareBuilder();
            if (other.HasOutputNum) OutputNum = other.OutputNum;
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
                  result.hasOutputNum = input.ReadInt32(ref result.outputNum_);
                  break;
                }
              }
            }
            return this;
          }
          public bool HasOutputNum { get { return result.hasOutputNum; } }
          public int OutputNum { get { return result.OutputNum; } set { SetOutputNum(value); } }
          public Builder SetOutputNum(int value) { PrepareBuilder(); result.hasOutputNum = true; result.outputNum_ = value; return this; }
          public Builder ClearOutputNum() { PrepareBuilder(); result.hasOutputNum = false; result.outputNum_ = 0; return this; }
        }
      }
    }
    #endregion
    public const int ScopesFieldNumber = 1;
    private bool hasScopes;
    private global::FrameWork.Data.Switcher.display_settings_ui.Types.scopes_visual_type scopes_;
    public bool HasScopes { get { return hasScopes; } }
    public global::FrameWork.Data.Switcher.display_settings_ui.Types.scopes_visual_type Scopes { get { return scopes_ ?? global::FrameWork.Data.Switcher.display_settings_ui.Types.scopes_visual_type.DefaultInstance; } }
    public override bool IsInitialized { get { return true; } }
    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      if (hasScopes) output.WriteMessage(1, "scopes", Scopes);
    }
    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        size = 0;
        if (hasScopes) size += pb::CodedOutputStream.ComputeMessageSize(1, Scopes);
        memoizedSerializedSize = size;
        return size;
      }
    }
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      if (hasScopes) hash ^= Scopes.GetHashCode();
      return hash;
    }
    public override bool Equals(object obj) {
      display_settings_ui other = obj as display_settings_ui;
      if (other == null) return false;
      if (hasScopes != other.hasScopes || (hasScopes && !Scopes.Equals(other.Scopes))) return false;
      return true;
    }
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("scopes", hasScopes, scopes_, writer);
    }
    public static display_settings_ui ParseFrom(pb::ByteString data) { return CreateBuilder().MergeFrom(data).BuildParsed(); }
    public static display_settings_ui ParseFrom(byte[] data) { return CreateBuilder().MergeFrom(data).BuildParsed(); }
    private display_settings_ui MakeReadOnly() {
      return this;
    }
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(display_settings_ui prototype) { return new Builder(prototype); }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilderLite<display_settings_ui, Builder> {
      private bool resultIsReadOnly;
      private display_settings_ui result;
      protected override Builder ThisBuilder { get { return this; } }
      public Builder() { result = DefaultInstance; resultIsReadOnly = true; }
      internal Builder(display_settings_ui cloneFrom) { result = cloneFrom; resultIsReadOnly = true; }
      private display_settings_ui PrepareBuilder() {
        if (resultIsReadOnly) {
          display_settings_ui original = result;
          result = new display_settings_ui();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }
      public override bool IsInitialized { get { return result.IsInitialized; } }
      protected override display_settings_ui MessageBeingBuilt { get { return PrepareBuilder(); } }
      public override Builder Clear() { result = DefaultInstance; resultIsReadOnly = true; return this; }
      public override Builder Clone() { return resultIsReadOnly ? new Builder(result) : new Builder().MergeFrom(result); }
      public override display_settings_ui DefaultInstanceForType { get { return global::FrameWork.Data.Switcher.display_settings_ui.DefaultInstance; } }
      public override display_settings_ui BuildPartial() {
        if (resultIsReadOnly) return result;
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is display_settings_ui) return MergeFrom((display_settings_ui) other);
        base.MergeFrom(other);
        return this;
      }
      public override Builder MergeFrom(display_settings_ui other) {
        if (other == global::FrameWork.Data.Switcher.display_settings_ui.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasScopes) MergeScopes(other.Scopes);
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
              global::FrameWork.Data.Switcher.display_settings_ui.Types.scopes_visual_type.Builder subBuilder = global::FrameWork.Data.Switcher.display_settings_ui.Types.scopes_visual_type.CreateBuilder();
              if (result.hasScopes) subBuilder.MergeFrom(Scopes);
              input.ReadMessage(subBuilder, extensionRegistry);
              Scopes = subBuilder.BuildPartial();
              break;
            }
          }
        }
        return this;
      }
      public bool HasScopes { get { return result.hasScopes; } }
      public global::FrameWork.Data.Switcher.display_settings_ui.Types.scopes_visual_type Scopes { get { return result.Scopes; } set { SetScopes(value); } }
      public Builder SetScopes(global::FrameWork.Data.Switcher.display_settings_ui.Types.scopes_visual_type value) { pb::ThrowHelper.ThrowIfNull(value, "value"); PrepareBuilder(); result.hasScopes = true; result.scopes_ = value; return this; }
      public Builder SetScopes(global::FrameWork.Data.Switcher.display_settings_ui.Types.scopes_visual_type.Builder builderForValue) { pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue"); PrepareBuilder(); result.hasScopes = true; result.scopes_ = builderForValue.Build(); return this; }
      public Builder MergeScopes(global::FrameWork.Data.Switcher.display_settings_ui.Types.scopes_visual_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.scopes_ = result.hasScopes && result.scopes_ != global::FrameWork.Data.Switcher.display_settings_ui.Types.scopes_visual_type.DefaultInstance ? global::FrameWork.Data.Switcher.display_settings_ui.Types.scopes_visual_type.CreateBuilder(result.scopes_).MergeFrom(value).BuildPartial() : value;
        result.hasScopes = true;
        return this;
      }
      public Builder ClearScopes() { PrepareBuilder(); result.hasScopes = false; result.scopes_ = null; return this; }
    }
  }
}
