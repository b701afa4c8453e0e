// The status that an encoder's stream reports (stream_type's field 100, switcher.cs). The sources name none of its
// fields, so it holds none: a status read from the wire is skipped field by field.
using pb = global::Google.ProtocolBuffers;

namespace FrameWork.Data.HardwareCodecs {
  public sealed partial class switcher {
    public static partial class Types {
      public sealed partial class encoder {
        public static partial class Types {
          public sealed partial class settings {
            public static partial class Types {
              public sealed partial class stream_type {
                public static partial class Types {
                  public sealed partial class status_type : pb::GeneratedMessageLite<status_type, status_type.Builder> {
                    private static readonly status_type defaultInstance = new status_type();
                    private status_type() { }
                    public static status_type DefaultInstance { get { return defaultInstance; } }
                    public override status_type DefaultInstanceForType { get { return defaultInstance; } }
                    protected override status_type ThisMessage { get { return this; } }
                    public override bool IsInitialized { get { return true; } }
                    public override int SerializedSize { get { return 0; } }
                    public override void WriteTo(pb::ICodedOutputStream output) { }
                    public override void PrintTo(global::System.IO.TextWriter writer) { }
                    public override bool Equals(object obj) { return obj is status_type; }
                    public override int GetHashCode() { return GetType().GetHashCode(); }
                    public static Builder CreateBuilder() { return new Builder(); }
                    public static Builder CreateBuilder(status_type prototype) { return new Builder(); }
                    public override Builder ToBuilder() { return new Builder(); }
                    public override Builder CreateBuilderForType() { return new Builder(); }

                    public sealed partial class Builder : pb::GeneratedBuilderLite<status_type, Builder> {
                      protected override Builder ThisBuilder { get { return this; } }
                      protected override status_type MessageBeingBuilt { get { return defaultInstance; } }
                      public override bool IsInitialized { get { return true; } }
                      public override status_type DefaultInstanceForType { get { return defaultInstance; } }
                      public override Builder Clear() { return this; }
                      public override Builder Clone() { return new Builder(); }
                      public override status_type BuildPartial() { return defaultInstance; }
                      public override Builder MergeFrom(status_type other) { return this; }
                      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
                        uint tag;
                        string field_name;
                        while (input.ReadTag(out tag, out field_name)) {
                          if (tag == 0) throw pb::InvalidProtocolBufferException.InvalidTag();
                          if (pb::WireFormat.IsEndGroupTag(tag)) return this;
                          ParseUnknownField(input, extensionRegistry, tag, field_name);
                        }
                        return this;
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }
    }
  }
}
