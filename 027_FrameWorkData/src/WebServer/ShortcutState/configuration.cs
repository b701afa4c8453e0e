// ShortcutState.configuration: the shortcut states that the web server shows, one entry a shortcut.
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;

namespace FrameWork.Data.WebServer.ShortcutState {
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
      public sealed partial class entry : pb::GeneratedMessageLite<entry, entry.Builder> {
        private entry() { }
        private static readonly entry defaultInstance = new entry().MakeReadOnly();
        public static entry DefaultInstance { get { return defaultInstance; } }
        public override entry DefaultInstanceForType { get { return DefaultInstance; } }
        protected override entry ThisMessage { get { return this; } }
        public const int NameFieldNumber = 1;
        private bool hasName;
        private string name_ = "";
        public bool HasName { get { return hasName; } }
        public string Name { get { return name_; } }
        public const int SenderFieldNumber = 2;
        private bool hasSender;
        private string sender_ = "";
        public bool HasSender { get { return hasSender; } }
        public string Sender { get { return sender_; } }
        public const int TypeFieldNumber = 3;
        private bool hasType;
        private string type_ = "";
        public bool HasType { get { return hasType; } }
        public string Type { get { return type_; } }
        public const int ValueFieldNumber = 4;
        private bool hasValue;
        private string value_ = "";
        public bool HasValue { get { return hasValue; } }
        public string Value { get { return value_; } }
        public override bool IsInitialized { get { return true; } }
        public override void WriteTo(pb::ICodedOutputStream output) {
          int size = SerializedSize;
          if (hasName) output.WriteString(1, "name", Name);
          if (hasSender) output.WriteString(2, "sender", Sender);
          if (hasType) output.WriteString(3, "type", Type);
          if (hasValue) output.WriteString(4, "value", Value);
        }
        private int memoizedSerializedSize = -1;
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;
            size = 0;
            if (hasName) size += pb::CodedOutputStream.ComputeStringSize(1, Name);
            if (hasSender) size += pb::CodedOutputStream.ComputeStringSize(2, Sender);
            if (hasType) size += pb::CodedOutputStream.ComputeStringSize(3, Type);
            if (hasValue) size += pb::CodedOutputStream.ComputeStringSize(4, Value);
            memoizedSerializedSize = size;
            return size;
          }
        }
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
          if (hasName) hash ^= Name.GetHashCode();
          if (hasSender) hash ^= Sender.GetHashCode();
          if (hasType) hash ^= Type.GetHashCode();
          if (hasValue) hash ^= Value.GetHashCode();
          return hash;
        }
        public override bool Equals(object obj) {
          entry other = obj as entry;
          if (other == null) return false;
          if (hasName != other.hasName || (hasName && !Name.Equals(other.Name))) return false;
          if (hasSender != other.hasSender || (hasSender && !Sender.Equals(other.Sender))) return false;
          if (hasType != other.hasType || (hasType && !Type.Equals(other.Type))) return false;
          if (hasValue != other.hasValue || (hasValue && !Value.Equals(other.Value))) return false;
          return true;
        }
        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("name", hasName, name_, writer);
          PrintField("sender", hasSender, sender_, writer);
          PrintField("type", hasType, type_, writer);
          PrintField("value", hasValue, value_, writer);
        }
        public static entry ParseFrom(pb::ByteString data) { return CreateBuilder().MergeFrom(data).BuildParsed(); }
        public static entry ParseFrom(byte[] data) { return CreateBuilder().MergeFrom(data).BuildParsed(); }
        private entry MakeReadOnly() {
          return this;
        }
        public static Builder CreateBuilder() { return new Builder(); }
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(entry prototype) { return new Builder(prototype); }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed partial class Builder : pb::GeneratedBuilderLite<entry, Builder> {
          private bool resultIsReadOnly;
          private entry result;
          protected override Builder ThisBuilder { get { return this; } }
          public Builder() { result = DefaultInstance; resultIsReadOnly = true; }
          internal Builder(entry cloneFrom) { result = cloneFrom; resultIsReadOnly = true; }
          private entry PrepareBuilder() {
            if (resultIsReadOnly) {
              entry original = result;
              result = new entry();
              resultIsReadOnly = false;
              MergeFrom(original);
            }
            return result;
          }
          public override bool IsInitialized { get { return result.IsInitialized; } }
          protected override entry MessageBeingBuilt { get { return PrepareBuilder(); } }
          public override Builder Clear() { result = DefaultInstance; resultIsReadOnly = true; return this; }
          public override Builder Clone() { return resultIsReadOnly ? new Builder(result) : new Builder().MergeFrom(result); }
          public override entry DefaultInstanceForType { get { return global::FrameWork.Data.WebServer.ShortcutState.configuration.Types.entry.DefaultInstance; } }
          public override entry BuildPartial() {
            if (resultIsReadOnly) return result;
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is entry) return MergeFrom((entry) other);
            base.MergeFrom(other);
            return this;
          }
          public override Builder MergeFrom(entry other) {
            if (other == global::FrameWork.Data.WebServer.ShortcutState.configuration.Types.entry.DefaultInstance) return this;
            PrepareBuilder();
            if (other.HasName) Name = other.Name;
            if (other.HasSender) Sender = other.Sender;
            if (other.HasType) Type = other.Type;
            if (other.HasValue) Value = other.Value;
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
                  result.hasName = input.ReadString(ref result.name_);
                  break;
                }
                case 18: {
                  result.hasSender = input.ReadString(ref result.sender_);
                  break;
                }
                case 26: {
                  result.hasType = input.ReadString(ref result.type_);
                  break;
                }
                case 34: {
                  result.hasValue = input.ReadString(ref result.value_);
                  break;
                }
              }
            }
            return this;
          }
          public bool HasName { get { return result.hasName; } }
          public string Name { get { return result.Name; } set { SetName(value); } }
          public Builder SetName(string value) { pb::ThrowHelper.ThrowIfNull(value, "value"); PrepareBuilder(); result.hasName = true; result.name_ = value; return this; }
          public Builder ClearName() { PrepareBuilder(); result.hasName = false; result.name_ = ""; return this; }
          public bool HasSender { get { return result.hasSender; } }
          public string Sender { get { return result.Sender; } set { SetSender(value); } }
          public Builder SetSender(string value) { pb::ThrowHelper.ThrowIfNull(value, "value"); PrepareBuilder(); result.hasSender = true; result.sender_ = value; return this; }
          public Builder ClearSender() { PrepareBuilder(); result.hasSender = false; result.sender_ = ""; return this; }
          public bool HasType { get { return result.hasType; } }
          public string Type { get { return result.Type; } set { SetType(value); } }
          public Builder SetType(string value) { pb::ThrowHelper.ThrowIfNull(value, "value"); PrepareBuilder(); result.hasType = true; result.type_ = value; return this; }
          public Builder ClearType() { PrepareBuilder(); result.hasType = false; result.type_ = ""; return this; }
          public bool HasValue { get { return result.hasValue; } }
          public string Value { get { return result.Value; } set { SetValue(value); } }
          public Builder SetValue(string value) { pb::ThrowHelper.ThrowIfNull(value, "value"); PrepareBuilder(); result.hasValue = true; result.value_ = value; return this; }
          public Builder ClearValue() { PrepareBuilder(); result.hasValue = false; result.value_ = ""; return this; }
        }
      }
    }
    #endregion
    public const int EntriesFieldNumber = 1;
    private pbc::PopsicleList<global::FrameWork.Data.WebServer.ShortcutState.configuration.Types.entry> entries_ = new pbc::PopsicleList<global::FrameWork.Data.WebServer.ShortcutState.configuration.Types.entry>();
    public scg::IList<global::FrameWork.Data.WebServer.ShortcutState.configuration.Types.entry> EntriesList { get { return entries_; } }
    public int EntriesCount { get { return entries_.Count; } }
    public global::FrameWork.Data.WebServer.ShortcutState.configuration.Types.entry GetEntries(int index) { return entries_[index]; }
    public override bool IsInitialized { get { return true; } }
    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      if (entries_.Count > 0) output.WriteMessageArray(1, "entries", entries_);
    }
    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        size = 0;
        foreach (var element in entries_) size += pb::CodedOutputStream.ComputeMessageSize(1, element);
        memoizedSerializedSize = size;
        return size;
      }
    }
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      foreach (var i in entries_) hash ^= i.GetHashCode();
      return hash;
    }
    public override bool Equals(object obj) {
      configuration other = obj as configuration;
      if (other == null) return false;
      if (entries_.Count != other.entries_.Count) return false;
      for (int ix = 0; ix < entries_.Count; ix++) if (!entries_[ix].Equals(other.entries_[ix])) return false;
      return true;
    }
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("entries", entries_, writer);
    }
    public static configuration ParseFrom(pb::ByteString data) { return CreateBuilder().MergeFrom(data).BuildParsed(); }
    public static configuration ParseFrom(byte[] data) { return CreateBuilder().MergeFrom(data).BuildParsed(); }
    private configuration MakeReadOnly() {
      entries_.MakeReadOnly();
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
      public override configuration DefaultInstanceForType { get { return global::FrameWork.Data.WebServer.ShortcutState.configuration.DefaultInstance; } }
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
        if (other == global::FrameWork.Data.WebServer.ShortcutState.configuration.DefaultInstance) return this;
        PrepareBuilder();
        if (other.entries_.Count != 0) result.entries_.Add(other.entries_);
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
              input.ReadMessageArray(tag, field_name, result.entries_, global::FrameWork.Data.WebServer.ShortcutState.configuration.Types.entry.DefaultInstance, extensionRegistry);
              break;
            }
          }
        }
        return this;
      }
      public pbc::IPopsicleList<global::FrameWork.Data.WebServer.ShortcutState.configuration.Types.entry> EntriesList { get { return PrepareBuilder().entries_; } }
      public int EntriesCount { get { return result.EntriesCount; } }
      public global::FrameWork.Data.WebServer.ShortcutState.configuration.Types.entry GetEntries(int index) { return result.GetEntries(index); }
      public Builder SetEntries(int index, global::FrameWork.Data.WebServer.ShortcutState.configuration.Types.entry value) { pb::ThrowHelper.ThrowIfNull(value, "value"); PrepareBuilder(); result.entries_[index] = value; return this; }
      public Builder SetEntries(int index, global::FrameWork.Data.WebServer.ShortcutState.configuration.Types.entry.Builder builderForValue) { pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue"); PrepareBuilder(); result.entries_[index] = builderForValue.Build(); return this; }
      public Builder AddEntries(global::FrameWork.Data.WebServer.ShortcutState.configuration.Types.entry value) { pb::ThrowHelper.ThrowIfNull(value, "value"); PrepareBuilder(); result.entries_.Add(value); return this; }
      public Builder AddEntries(global::FrameWork.Data.WebServer.ShortcutState.configuration.Types.entry.Builder builderForValue) { pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue"); PrepareBuilder(); result.entries_.Add(builderForValue.Build()); return this; }
      public Builder AddRangeEntries(scg::IEnumerable<global::FrameWork.Data.WebServer.ShortcutState.configuration.Types.entry> values) { PrepareBuilder(); result.entries_.Add(values); return this; }
      public Builder ClearEntries() { PrepareBuilder(); result.entries_.Clear(); return this; }
    }
  }
}
