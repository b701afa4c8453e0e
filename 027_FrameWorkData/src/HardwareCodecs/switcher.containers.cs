using pb = global::Google.ProtocolBuffers;
namespace FrameWork.Data.HardwareCodecs {
  /// <summary>
  /// switcher, switcher.record and switcher.encoder have no fields of their own: like stream_out,
  /// they only hold the settings types of the recorder and the encoder.
  /// </summary>
  public sealed partial class switcher : pb::GeneratedMessageLite<switcher, switcher.Builder> {
    public static partial class Types {
      public sealed partial class @record : pb::GeneratedMessageLite<@record, @record.Builder> {
        private static readonly @record defaultInstance = new @record();
        private @record() { }
        public static @record DefaultInstance { get { return defaultInstance; } }
        public override @record DefaultInstanceForType { get { return defaultInstance; } }
        protected override @record ThisMessage { get { return this; } }
        public override bool IsInitialized { get { return true; } }
        public override void WriteTo(pb::ICodedOutputStream output) { }
        public override int SerializedSize { get { return 0; } }
        public override int GetHashCode() { return GetType().GetHashCode(); }
        public override bool Equals(object obj) { return obj is @record; }
        public override void PrintTo(global::System.IO.TextWriter writer) { }
        public static Builder CreateBuilder() { return new Builder(); }
        public override Builder ToBuilder() { return new Builder(); }
        public override Builder CreateBuilderForType() { return new Builder(); }

        public sealed partial class Builder : pb::GeneratedBuilderLite<@record, Builder> {
          protected override Builder ThisBuilder { get { return this; } }
          protected override @record MessageBeingBuilt { get { return defaultInstance; } }
          public override bool IsInitialized { get { return true; } }
          public override @record DefaultInstanceForType { get { return defaultInstance; } }
          public override Builder Clear() { return this; }
          public override Builder Clone() { return new Builder(); }
          public override @record BuildPartial() { return defaultInstance; }
          public override Builder MergeFrom(@record other) { return this; }
          public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            uint tag;
            string field_name;
            while (input.ReadTag(out tag, out field_name)) {
              if (pb::WireFormat.IsEndGroupTag(tag)) return this;
              ParseUnknownField(input, extensionRegistry, tag, field_name);
            }
            return this;
          }
        }
      }

      public sealed partial class encoder : pb::GeneratedMessageLite<encoder, encoder.Builder> {
        private static readonly encoder defaultInstance = new encoder();
        private encoder() { }
        public static encoder DefaultInstance { get { return defaultInstance; } }
        public override encoder DefaultInstanceForType { get { return defaultInstance; } }
        protected override encoder ThisMessage { get { return this; } }
        public override bool IsInitialized { get { return true; } }
        public override void WriteTo(pb::ICodedOutputStream output) { }
        public override int SerializedSize { get { return 0; } }
        public override int GetHashCode() { return GetType().GetHashCode(); }
        public override bool Equals(object obj) { return obj is encoder; }
        public override void PrintTo(global::System.IO.TextWriter writer) { }
        public static Builder CreateBuilder() { return new Builder(); }
        public override Builder ToBuilder() { return new Builder(); }
        public override Builder CreateBuilderForType() { return new Builder(); }

        public sealed partial class Builder : pb::GeneratedBuilderLite<encoder, Builder> {
          protected override Builder ThisBuilder { get { return this; } }
          protected override encoder MessageBeingBuilt { get { return defaultInstance; } }
          public override bool IsInitialized { get { return true; } }
          public override encoder DefaultInstanceForType { get { return defaultInstance; } }
          public override Builder Clear() { return this; }
          public override Builder Clone() { return new Builder(); }
          public override encoder BuildPartial() { return defaultInstance; }
          public override Builder MergeFrom(encoder other) { return this; }
          public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            uint tag;
            string field_name;
            while (input.ReadTag(out tag, out field_name)) {
              if (pb::WireFormat.IsEndGroupTag(tag)) return this;
              ParseUnknownField(input, extensionRegistry, tag, field_name);
            }
            return this;
          }
        }
      }
    }

    private static readonly switcher defaultInstance = new switcher();
    private switcher() { }
    public static switcher DefaultInstance { get { return defaultInstance; } }
    public override switcher DefaultInstanceForType { get { return defaultInstance; } }
    protected override switcher ThisMessage { get { return this; } }
    public override bool IsInitialized { get { return true; } }
    public override void WriteTo(pb::ICodedOutputStream output) { }
    public override int SerializedSize { get { return 0; } }
    public override int GetHashCode() { return GetType().GetHashCode(); }
    public override bool Equals(object obj) { return obj is switcher; }
    public override void PrintTo(global::System.IO.TextWriter writer) { }
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return new Builder(); }
    public override Builder CreateBuilderForType() { return new Builder(); }

    public sealed partial class Builder : pb::GeneratedBuilderLite<switcher, Builder> {
      protected override Builder ThisBuilder { get { return this; } }
      protected override switcher MessageBeingBuilt { get { return defaultInstance; } }
      public override bool IsInitialized { get { return true; } }
      public override switcher DefaultInstanceForType { get { return defaultInstance; } }
      public override Builder Clear() { return this; }
      public override Builder Clone() { return new Builder(); }
      public override switcher BuildPartial() { return defaultInstance; }
      public override Builder MergeFrom(switcher other) { return this; }
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if (pb::WireFormat.IsEndGroupTag(tag)) return this;
          ParseUnknownField(input, extensionRegistry, tag, field_name);
        }
        return this;
      }
    }
  }
}
