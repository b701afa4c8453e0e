using pb = global::Google.ProtocolBuffers;
namespace FrameWork.Data.HardwareCodecs {
  /// <summary>
  /// Container settings of a recorder's muxer (switcher.record ... muxer_type.muxer_settings).
  /// Like stream_out, muxer has no fields of its own and only holds the settings type.
  /// </summary>
  public sealed partial class muxer : pb::GeneratedMessageLite<muxer, muxer.Builder> {
    public static partial class Types {
      public sealed partial class settings : pb::GeneratedMessageLite<settings, settings.Builder> {
        public static class Types {
          public enum e_container_format {
            FLV = 0,
            AVI_CODEC_INTERLEAVED = 1,
          }
        }

        private static readonly settings defaultInstance = new settings();
        public const int FormatFieldNumber = 10;
        private bool hasFormat;
        private Types.e_container_format format_;

        private settings() { }
        public static settings DefaultInstance { get { return defaultInstance; } }
        public override settings DefaultInstanceForType { get { return defaultInstance; } }
        protected override settings ThisMessage { get { return this; } }
        public bool HasFormat { get { return hasFormat; } }
        public Types.e_container_format Format { get { return format_; } }
        public override bool IsInitialized { get { return true; } }

        public override void WriteTo(pb::ICodedOutputStream output) {
          if (hasFormat) output.WriteEnum(FormatFieldNumber, "format", (int) Format, Format);
        }
        public override int SerializedSize {
          get { return hasFormat ? pb::CodedOutputStream.ComputeEnumSize(FormatFieldNumber, (int) Format) : 0; }
        }
        public override int GetHashCode() {
          return hasFormat ? GetType().GetHashCode() ^ format_.GetHashCode() : GetType().GetHashCode();
        }
        public override bool Equals(object obj) {
          settings other = obj as settings;
          return other != null && hasFormat == other.hasFormat && format_ == other.format_;
        }
        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("format", hasFormat, format_, writer);
        }
        public static Builder CreateBuilder() { return new Builder(); }
        public static Builder CreateBuilder(settings prototype) { return new Builder().MergeFrom(prototype); }
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }

        public sealed partial class Builder : pb::GeneratedBuilderLite<settings, Builder> {
          private settings result = new settings();
          protected override Builder ThisBuilder { get { return this; } }
          protected override settings MessageBeingBuilt { get { return result; } }
          public override bool IsInitialized { get { return true; } }
          public override settings DefaultInstanceForType { get { return defaultInstance; } }
          public override Builder Clear() { result = new settings(); return this; }
          public override Builder Clone() { return new Builder().MergeFrom(result); }
          /// <summary>The builder goes on with a copy, so a built message is never changed.</summary>
          public override settings BuildPartial() {
            settings built = result;
            result = new settings();
            MergeFrom(built);
            return built;
          }
          public override Builder MergeFrom(settings other) {
            if (other.hasFormat) Format = other.Format;
            return this;
          }
          public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            uint tag;
            string field_name;
            object unknown;
            while (input.ReadTag(out tag, out field_name)) {
              if (pb::WireFormat.IsEndGroupTag(tag)) return this;
              if (tag == 80) {
                if (input.ReadEnum(ref result.format_, out unknown)) result.hasFormat = true;
              } else {
                ParseUnknownField(input, extensionRegistry, tag, field_name);
              }
            }
            return this;
          }
          public bool HasFormat { get { return result.hasFormat; } }
          public Types.e_container_format Format {
            get { return result.Format; }
            set { SetFormat(value); }
          }
          public Builder SetFormat(Types.e_container_format value) {
            result.hasFormat = true;
            result.format_ = value;
            return this;
          }
          public Builder ClearFormat() {
            result.hasFormat = false;
            result.format_ = Types.e_container_format.FLV;
            return this;
          }
        }
      }
    }

    private static readonly muxer defaultInstance = new muxer();
    private muxer() { }
    public static muxer DefaultInstance { get { return defaultInstance; } }
    public override muxer DefaultInstanceForType { get { return defaultInstance; } }
    protected override muxer ThisMessage { get { return this; } }
    public override bool IsInitialized { get { return true; } }
    public override void WriteTo(pb::ICodedOutputStream output) { }
    public override int SerializedSize { get { return 0; } }
    public override int GetHashCode() { return GetType().GetHashCode(); }
    public override bool Equals(object obj) { return obj is muxer; }
    public override void PrintTo(global::System.IO.TextWriter writer) { }
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return new Builder(); }
    public override Builder CreateBuilderForType() { return new Builder(); }

    public sealed partial class Builder : pb::GeneratedBuilderLite<muxer, Builder> {
      protected override Builder ThisBuilder { get { return this; } }
      protected override muxer MessageBeingBuilt { get { return defaultInstance; } }
      public override bool IsInitialized { get { return true; } }
      public override muxer DefaultInstanceForType { get { return defaultInstance; } }
      public override Builder Clear() { return this; }
      public override Builder Clone() { return new Builder(); }
      public override muxer BuildPartial() { return defaultInstance; }
      public override Builder MergeFrom(muxer other) { return this; }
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
