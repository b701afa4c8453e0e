// DataLink.settings: the DataLink key/value database that titles and DataLinkStateData read and write.
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;

namespace FrameWork.Data.DataLink {
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class settings : pb::GeneratedMessageLite<settings, settings.Builder> {
    private settings() { }
    private static readonly settings defaultInstance = new settings().MakeReadOnly();
    public static settings DefaultInstance { get { return defaultInstance; } }
    public override settings DefaultInstanceForType { get { return DefaultInstance; } }
    protected override settings ThisMessage { get { return this; } }
    #region Nested types
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static partial class Types {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed partial class key_value_type : pb::GeneratedMessageLite<key_value_type, key_value_type.Builder> {
        private key_value_type() { }
        private static readonly key_value_type defaultInstance = new key_value_type().MakeReadOnly();
        public static key_value_type DefaultInstance { get { return defaultInstance; } }
        public override key_value_type DefaultInstanceForType { get { return DefaultInstance; } }
        protected override key_value_type ThisMessage { get { return this; } }
        public const int KeyFieldNumber = 1;
        private bool hasKey;
        private string key_ = "";
        public bool HasKey { get { return hasKey; } }
        public string Key { get { return key_; } }
        public const int ValueFieldNumber = 2;
        private bool hasValue;
        private string value_ = "";
        public bool HasValue { get { return hasValue; } }
        public string Value { get { return value_; } }
        public override bool IsInitialized { get { return true; } }
        public override void WriteTo(pb::ICodedOutputStream output) {
          int size = SerializedSize;
          if (hasKey) output.WriteString(1, "key", Key);
          if (hasValue) output.WriteString(2, "value", Value);
        }
        private int memoizedSerializedSize = -1;
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;
            size = 0;
            if (hasKey) size += pb::CodedOutputStream.ComputeStringSize(1, Key);
            if (hasValue) size += pb::CodedOutputStream.ComputeStringSize(2, Value);
            memoizedSerializedSize = size;
            return size;
          }
        }
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
          if (hasKey) hash ^= Key.GetHashCode();
          if (hasValue) hash ^= Value.GetHashCode();
          return hash;
        }
        public override bool Equals(object obj) {
          key_value_type other = obj as key_value_type;
          if (other == null) return false;
          if (hasKey != other.hasKey || (hasKey && !Key.Equals(other.Key))) return false;
          if (hasValue != other.hasValue || (hasValue && !Value.Equals(other.Value))) return false;
          return true;
        }
        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("key", hasKey, key_, writer);
          PrintField("value", hasValue, value_, writer);
        }
        public static key_value_type ParseFrom(pb::ByteString data) { return CreateBuilder().MergeFrom(data).BuildParsed(); }
        public static key_value_type ParseFrom(byte[] data) { return CreateBuilder().MergeFrom(data).BuildParsed(); }
        private key_value_type MakeReadOnly() {
          return this;
        }
        public static Builder CreateBuilder() { return new Builder(); }
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(key_value_type prototype) { return new Builder(prototype); }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed partial class Builder : pb::GeneratedBuilderLite<key_value_type, Builder> {
          private bool resultIsReadOnly;
          private key_value_type result;
          protected override Builder ThisBuilder { get { return this; } }
          public Builder() { result = DefaultInstance; resultIsReadOnly = true; }
          internal Builder(key_value_type cloneFrom) { result = cloneFrom; resultIsReadOnly = true; }
          private key_value_type PrepareBuilder() {
            if (resultIsReadOnly) {
              key_value_type original = result;
              result = new key_value_type();
              resultIsReadOnly = false;
              MergeFrom(original);
            }
            return result;
          }
          public override bool IsInitialized { get { return result.IsInitialized; } }
          protected override key_value_type MessageBeingBuilt { get { return PrepareBuilder(); } }
          public override Builder Clear() { result = DefaultInstance; resultIsReadOnly = true; return this; }
          public override Builder Clone() { return resultIsReadOnly ? new Builder(result) : new Builder().MergeFrom(result); }
          public override key_value_type DefaultInstanceForType { get { return global::FrameWork.Data.DataLink.settings.Types.key_value_type.DefaultInstance; } }
          public override key_value_type BuildPartial() {
            if (resultIsReadOnly) return result;
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is key_value_type) return MergeFrom((key_value_type) other);
            base.MergeFrom(other);
            return this;
          }
          public override Builder MergeFrom(key_value_type other) {
            if (other == global::FrameWork.Data.DataLink.settings.Types.key_value_type.DefaultInstance) return this;
            PrepareBuilder();
            if (other.HasKey) Key = other.Key;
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
                  result.hasKey = input.ReadString(ref result.key_);
                  break;
                }
                case 18: {
                  result.hasValue = input.ReadString(ref result.value_);
                  break;
                }
              }
            }
            return this;
          }
          public bool HasKey { get { return result.hasKey; } }
          public string Key { get { return result.Key; } set { SetKey(value); } }
          public Builder SetKey(string value) { pb::ThrowHelper.ThrowIfNull(value, "value"); PrepareBuilder(); result.hasKey = true; result.key_ = value; return this; }
          public Builder ClearKey() { PrepareBuilder(); result.hasKey = false; result.key_ = ""; return this; }
          public bool HasValue { get { return result.hasValue; } }
          public string Value { get { return result.Value; } set { SetValue(value); } }
          public Builder SetValue(string value) { pb::ThrowHelper.ThrowIfNull(value, "value"); PrepareBuilder(); result.hasValue = true; result.value_ = value; return this; }
          public Builder ClearValue() { PrepareBuilder(); result.hasValue = false; result.value_ = ""; return this; }
        }
      }
    }
    #endregion
    public const int DatabaseFieldNumber = 1;
    private pbc::PopsicleList<global::FrameWork.Data.DataLink.settings.Types.key_value_type> database_ = new pbc::PopsicleList<global::FrameWork.Data.DataLink.settings.Types.key_value_type>();
    public scg::IList<global::FrameWork.Data.DataLink.settings.Types.key_value_type> DatabaseList { get { return database_; } }
    public int DatabaseCount { get { return database_.Count; } }
    public global::FrameWork.Data.DataLink.settings.Types.key_value_type GetDatabase(int index) { return database_[index]; }
    public override bool IsInitialized { get { return true; } }
    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      if (database_.Count > 0) output.WriteMessageArray(1, "database", database_);
    }
    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        size = 0;
        foreach (var element in database_) size += pb::CodedOutputStream.ComputeMessageSize(1, element);
        memoizedSerializedSize = size;
        return size;
      }
    }
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      foreach (var i in database_) hash ^= i.GetHashCode();
      return hash;
    }
    public override bool Equals(object obj) {
      settings other = obj as settings;
      if (other == null) return false;
      if (database_.Count != other.database_.Count) return false;
      for (int ix = 0; ix < database_.Count; ix++) if (!database_[ix].Equals(other.database_[ix])) return false;
      return true;
    }
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("database", database_, writer);
    }
    public static settings ParseFrom(pb::ByteString data) { return CreateBuilder().MergeFrom(data).BuildParsed(); }
    public static settings ParseFrom(byte[] data) { return CreateBuilder().MergeFrom(data).BuildParsed(); }
    private settings MakeReadOnly() {
      database_.MakeReadOnly();
      return this;
    }
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(settings prototype) { return new Builder(prototype); }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilderLite<settings, Builder> {
      private bool resultIsReadOnly;
      private settings result;
      protected override Builder ThisBuilder { get { return this; } }
      public Builder() { result = DefaultInstance; resultIsReadOnly = true; }
      internal Builder(settings cloneFrom) { result = cloneFrom; resultIsReadOnly = true; }
      private settings PrepareBuilder() {
        if (resultIsReadOnly) {
          settings original = result;
          result = new settings();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }
      public override bool IsInitialized { get { return result.IsInitialized; } }
      protected override settings MessageBeingBuilt { get { return PrepareBuilder(); } }
      public override Builder Clear() { result = DefaultInstance; resultIsReadOnly = true; return this; }
      public override Builder Clone() { return resultIsReadOnly ? new Builder(result) : new Builder().MergeFrom(result); }
      public override settings DefaultInstanceForType { get { return global::FrameWork.Data.DataLink.settings.DefaultInstance; } }
      public override settings BuildPartial() {
        if (resultIsReadOnly) return result;
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is settings) return MergeFrom((settings) other);
        base.MergeFrom(other);
        return this;
      }
      public override Builder MergeFrom(settings other) {
        if (other == global::FrameWork.Data.DataLink.settings.DefaultInstance) return this;
        PrepareBuilder();
        if (other.database_.Count != 0) result.database_.Add(other.database_);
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
              input.ReadMessageArray(tag, field_name, result.database_, global::FrameWork.Data.DataLink.settings.Types.key_value_type.DefaultInstance, extensionRegistry);
              break;
            }
          }
        }
        return this;
      }
      public pbc::IPopsicleList<global::FrameWork.Data.DataLink.settings.Types.key_value_type> DatabaseList { get { return PrepareBuilder().database_; } }
      public int DatabaseCount { get { return result.DatabaseCount; } }
      public global::FrameWork.Data.DataLink.settings.Types.key_value_type GetDatabase(int index) { return result.GetDatabase(index); }
      public Builder SetDatabase(int index, global::FrameWork.Data.DataLink.settings.Types.key_value_type value) { pb::ThrowHelper.ThrowIfNull(value, "value"); PrepareBuilder(); result.database_[index] = value; return this; }
      public Builder SetDatabase(int index, global::FrameWork.Data.DataLink.settings.Types.key_value_type.Builder builderForValue) { pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue"); PrepareBuilder(); result.database_[index] = builderForValue.Build(); return this; }
      public Builder AddDatabase(global::FrameWork.Data.DataLink.settings.Types.key_value_type value) { pb::ThrowHelper.ThrowIfNull(value, "value"); PrepareBuilder(); result.database_.Add(value); return this; }
      public Builder AddDatabase(global::FrameWork.Data.DataLink.settings.Types.key_value_type.Builder builderForValue) { pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue"); PrepareBuilder(); result.database_.Add(builderForValue.Build()); return this; }
      public Builder AddRangeDatabase(scg::IEnumerable<global::FrameWork.Data.DataLink.settings.Types.key_value_type> values) { PrepareBuilder(); result.database_.Add(values); return this; }
      public Builder ClearDatabase() { PrepareBuilder(); result.database_.Clear(); return this; }
    }
  }
}
