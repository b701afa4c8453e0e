// Playback settings that only the UI keeps: each physical input's UI speed (PlaybackSettings binds it beside playback_settings).
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;

namespace FrameWork.Data.Switcher {
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class playback_settings_ui : pb::GeneratedMessageLite<playback_settings_ui, playback_settings_ui.Builder> {
    private playback_settings_ui() { }
    private static readonly playback_settings_ui defaultInstance = new playback_settings_ui().MakeReadOnly();
    public static playback_settings_ui DefaultInstance { get { return defaultInstance; } }
    public override playback_settings_ui DefaultInstanceForType { get { return DefaultInstance; } }
    protected override playback_settings_ui ThisMessage { get { return this; } }
    #region Nested types
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static partial class Types {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed partial class physical_input_type : pb::GeneratedMessageLite<physical_input_type, physical_input_type.Builder> {
        private physical_input_type() { }
        private static readonly physical_input_type defaultInstance = new physical_input_type().MakeReadOnly();
        public static physical_input_type DefaultInstance { get { return defaultInstance; } }
        public override physical_input_type DefaultInstanceForType { get { return DefaultInstance; } }
        protected override physical_input_type ThisMessage { get { return this; } }
        public const int UispeedFieldNumber = 1;
        private bool hasUispeed;
        private float uispeed_ = 0F;
        public bool HasUispeed { get { return hasUispeed; } }
        public float Uispeed { get { return uispeed_; } }
        public override bool IsInitialized { get { return true; } }
        public override void WriteTo(pb::ICodedOutputStream output) {
          int size = SerializedSize;
          if (hasUispeed) output.WriteFloat(1, "uispeed", Uispeed);
        }
        private int memoizedSerializedSize = -1;
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;
            size = 0;
            if (hasUispeed) size += pb::CodedOutputStream.ComputeFloatSize(1, Uispeed);
            memoizedSerializedSize = size;
            return size;
          }
        }
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
          if (hasUispeed) hash ^= Uispeed.GetHashCode();
          return hash;
        }
        public override bool Equals(object obj) {
          physical_input_type other = obj as physical_input_type;
          if (other == null) return false;
          if (hasUispeed != other.hasUispeed || (hasUispeed && !Uispeed.Equals(other.Uispeed))) return false;
          return true;
        }
        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("uispeed", hasUispeed, uispeed_, writer);
        }
        public static physical_input_type ParseFrom(pb::ByteString data) { return CreateBuilder().MergeFrom(data).BuildParsed(); }
        public static physical_input_type ParseFrom(byte[] data) { return CreateBuilder().MergeFrom(data).BuildParsed(); }
        private physical_input_type MakeReadOnly() {
          return this;
        }
        public static Builder CreateBuilder() { return new Builder(); }
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(physical_input_type prototype) { return new Builder(prototype); }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed partial class Builder : pb::GeneratedBuilderLite<physical_input_type, Builder> {
          private bool resultIsReadOnly;
          private physical_input_type result;
          protected override Builder ThisBuilder { get { return this; } }
          public Builder() { result = DefaultInstance; resultIsReadOnly = true; }
          internal Builder(physical_input_type cloneFrom) { result = cloneFrom; resultIsReadOnly = true; }
          private physical_input_type PrepareBuilder() {
            if (resultIsReadOnly) {
              physical_input_type original = result;
              result = new physical_input_type();
              resultIsReadOnly = false;
              MergeFrom(original);
            }
            return result;
          }
          public override bool IsInitialized { get { return result.IsInitialized; } }
          protected override physical_input_type MessageBeingBuilt { get { return PrepareBuilder(); } }
          public override Builder Clear() { result = DefaultInstance; resultIsReadOnly = true; return this; }
          public override Builder Clone() { return resultIsReadOnly ? new Builder(result) : new Builder().MergeFrom(result); }
          public override physical_input_type DefaultInstanceForType { get { return global::FrameWork.Data.Switcher.playback_settings_ui.Types.physical_input_type.DefaultInstance; } }
          public override physical_input_type BuildPartial() {
            if (resultIsReadOnly) return result;
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is physical_input_type) return MergeFrom((physical_input_type) other);
            base.MergeFrom(other);
            return this;
          }
          public override Builder MergeFrom(physical_input_type other) {
            if (other == global::FrameWork.Data.Switcher.playback_settings_ui.Types.physical_input_type.DefaultInstance) return this;
            PrepareBuilder();
            if (other.HasUispeed) Uispeed = other.Uispeed;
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
                case 13: {
                  result.hasUispeed = input.ReadFloat(ref result.uispeed_);
                  break;
                }
              }
            }
            return this;
          }
          public bool HasUispeed { get { return result.hasUispeed; } }
          public float Uispeed { get { return result.Uispeed; } set { SetUispeed(value); } }
          public Builder SetUispeed(float value) { PrepareBuilder(); result.hasUispeed = true; result.uispeed_ = value; return this; }
          public Builder ClearUispeed() { PrepareBuilder(); result.hasUispeed = false; result.uispeed_ = 0F; return this; }
        }
      }
    }
    #endregion
    public const int PhysicalFieldNumber = 1;
    private pbc::PopsicleList<global::FrameWork.Data.Switcher.playback_settings_ui.Types.physical_input_type> physical_ = new pbc::PopsicleList<global::FrameWork.Data.Switcher.playback_settings_ui.Types.physical_input_type>();
    public scg::IList<global::FrameWork.Data.Switcher.playback_settings_ui.Types.physical_input_type> PhysicalList { get { return physical_; } }
    public int PhysicalCount { get { return physical_.Count; } }
    public global::FrameWork.Data.Switcher.playback_settings_ui.Types.physical_input_type GetPhysical(int index) { return physical_[index]; }
    public override bool IsInitialized { get { return true; } }
    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      if (physical_.Count > 0) output.WriteMessageArray(1, "physical", physical_);
    }
    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        size = 0;
        foreach (var element in physical_) size += pb::CodedOutputStream.ComputeMessageSize(1, element);
        memoizedSerializedSize = size;
        return size;
      }
    }
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      foreach (var i in physical_) hash ^= i.GetHashCode();
      return hash;
    }
    public override bool Equals(object obj) {
      playback_settings_ui other = obj as playback_settings_ui;
      if (other == null) return false;
      if (physical_.Count != other.physical_.Count) return false;
      for (int ix = 0; ix < physical_.Count; ix++) if (!physical_[ix].Equals(other.physical_[ix])) return false;
      return true;
    }
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("physical", physical_, writer);
    }
    public static playback_settings_ui ParseFrom(pb::ByteString data) { return CreateBuilder().MergeFrom(data).BuildParsed(); }
    public static playback_settings_ui ParseFrom(byte[] data) { return CreateBuilder().MergeFrom(data).BuildParsed(); }
    private playback_settings_ui MakeReadOnly() {
      physical_.MakeReadOnly();
      return this;
    }
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(playback_settings_ui prototype) { return new Builder(prototype); }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilderLite<playback_settings_ui, Builder> {
      private bool resultIsReadOnly;
      private playback_settings_ui result;
      protected override Builder ThisBuilder { get { return this; } }
      public Builder() { result = DefaultInstance; resultIsReadOnly = true; }
      internal Builder(playback_settings_ui cloneFrom) { result = cloneFrom; resultIsReadOnly = true; }
      private playback_settings_ui PrepareBuilder() {
        if (resultIsReadOnly) {
          playback_settings_ui original = result;
          result = new playback_settings_ui();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }
      public override bool IsInitialized { get { return result.IsInitialized; } }
      protected override playback_settings_ui MessageBeingBuilt { get { return PrepareBuilder(); } }
      public override Builder Clear() { result = DefaultInstance; resultIsReadOnly = true; return this; }
      public override Builder Clone() { return resultIsReadOnly ? new Builder(result) : new Builder().MergeFrom(result); }
      public override playback_settings_ui DefaultInstanceForType { get { return global::FrameWork.Data.Switcher.playback_settings_ui.DefaultInstance; } }
      public override playback_settings_ui BuildPartial() {
        if (resultIsReadOnly) return result;
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is playback_settings_ui) return MergeFrom((playback_settings_ui) other);
        base.MergeFrom(other);
        return this;
      }
      public override Builder MergeFrom(playback_settings_ui other) {
        if (other == global::FrameWork.Data.Switcher.playback_settings_ui.DefaultInstance) return this;
        PrepareBuilder();
        if (other.physical_.Count != 0) result.physical_.Add(other.physical_);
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
              input.ReadMessageArray(tag, field_name, result.physical_, global::FrameWork.Data.Switcher.playback_settings_ui.Types.physical_input_type.DefaultInstance, extensionRegistry);
              break;
            }
          }
        }
        return this;
      }
      public pbc::IPopsicleList<global::FrameWork.Data.Switcher.playback_settings_ui.Types.physical_input_type> PhysicalList { get { return PrepareBuilder().physical_; } }
      public int PhysicalCount { get { return result.PhysicalCount; } }
      public global::FrameWork.Data.Switcher.playback_settings_ui.Types.physical_input_type GetPhysical(int index) { return result.GetPhysical(index); }
      public Builder SetPhysical(int index, global::FrameWork.Data.Switcher.playback_settings_ui.Types.physical_input_type value) { pb::ThrowHelper.ThrowIfNull(value, "value"); PrepareBuilder(); result.physical_[index] = value; return this; }
      public Builder SetPhysical(int index, global::FrameWork.Data.Switcher.playback_settings_ui.Types.physical_input_type.Builder builderForValue) { pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue"); PrepareBuilder(); result.physical_[index] = builderForValue.Build(); return this; }
      public Builder AddPhysical(global::FrameWork.Data.Switcher.playback_settings_ui.Types.physical_input_type value) { pb::ThrowHelper.ThrowIfNull(value, "value"); PrepareBuilder(); result.physical_.Add(value); return this; }
      public Builder AddPhysical(global::FrameWork.Data.Switcher.playback_settings_ui.Types.physical_input_type.Builder builderForValue) { pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue"); PrepareBuilder(); result.physical_.Add(builderForValue.Build()); return this; }
      public Builder AddRangePhysical(scg::IEnumerable<global::FrameWork.Data.Switcher.playback_settings_ui.Types.physical_input_type> values) { PrepareBuilder(); result.physical_.Add(values); return this; }
      public Builder ClearPhysical() { PrepareBuilder(); result.physical_.Clear(); return this; }
    }
  }
}
