/*
 * Defines an immutable message holding a repeated list of router entries, with a builder that
 * assembles, merges, parses and serializes it in the protocol buffer format. A built message has
 * its list frozen. A builder first shares an existing frozen instance, copies it on its first
 * change and freezes that copy again in BuildPartial. Every static ParseFrom creates a builder,
 * merges the input into it and builds. SerializedSize caches its result, and WriteTo, hashing and
 * equality walk the same list.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace FrameWork.Data.Router {
  #region Messages
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class configuration : pb::GeneratedMessageLite<configuration, configuration.Builder> {
    /// <summary>
    /// Private, so instances come only from the static constructor and the nested Builder.
    /// </summary>
    private configuration() { }
    /// <summary>
    /// Shared empty message made read-only in the static constructor; builders start from it, and
    /// MergeFrom treats a reference to it as nothing to merge.
    /// </summary>
    private static readonly configuration defaultInstance;
    
    /// <summary>
    /// Field names are kept in ordinal sorted order so MergeFrom can binary-search them; each entry
    /// pairs with the tag at the same index in the array below.
    /// </summary>
    private static readonly string[] _configurationFieldNames;
    private static readonly uint[] _configurationFieldTags;
    
    public static configuration DefaultInstance {
      get { return defaultInstance; }
    }
    
    public override configuration DefaultInstanceForType {
      get { return DefaultInstance; }
    }
    
    protected override configuration ThisMessage {
      get { return this; }
    }

    public const int RoutersFieldNumber = 100;
    /// <summary>
    /// Holds routers in wire order. RoutersList hands out this list directly rather than through a
    /// read-only wrapper, so after MakeReadOnly it depends on the list's own frozen state.
    /// </summary>
    private pbc::PopsicleList<global::FrameWork.Data.Router.configuration.Types.router_type> routers_ = new pbc::PopsicleList<global::FrameWork.Data.Router.configuration.Types.router_type>();
    public scg::IList<global::FrameWork.Data.Router.configuration.Types.router_type> RoutersList {
      get { return routers_; }
    }
    public int RoutersCount {
      get { return routers_.Count; }
    }
    public global::FrameWork.Data.Router.configuration.Types.router_type GetRouters(int index) {
      return routers_[index];
    }
    
    public override bool IsInitialized {
      get {
        return true;
      }
    }
    
    /// <summary>
    /// Reading SerializedSize first fills the size cache. An empty list writes no bytes at all, so
    /// an empty message serializes to zero length.
    /// </summary>
    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _configurationFieldNames;
      if (routers_.Count > 0) {
        output.WriteMessageArray(100, field_names[0], routers_);
      }
    }
    
    /// <summary>
    /// -1 marks the size as not yet computed; the cached value stays correct only while the list no
    /// longer changes.
    /// </summary>
    private int memoizedSerializedSize = -1;
    
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        foreach (global::FrameWork.Data.Router.configuration.Types.router_type element in RoutersList) {
          // Each element costs its tag, its length prefix and its own encoded size.
          size += pb::CodedOutputStream.ComputeMessageSize(100, element);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }
    
    /// <summary>
    /// XOR makes the hash independent of order, so [a, b] and [b, a] hash alike and two equal
    /// entries cancel out; Equals still tells them apart.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      foreach (global::FrameWork.Data.Router.configuration.Types.router_type i in routers_)
        hash ^= i.GetHashCode();
      return hash;
    }
    
    /// <summary>
    /// Equal only when both lists have the same length and match element by element in the same
    /// order.
    /// </summary>
    public override bool Equals(object obj) {
      configuration other = obj as configuration;
      if (other == null) return false;
      if (routers_.Count != other.routers_.Count) return false;
      for (int ix=0; ix < routers_.Count; ix++) {
        if (!routers_[ix].Equals(other.routers_[ix])) return false;
      }
      return true;
    }
    
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("routers", routers_, writer);
    }
    #region Static Methods
    /// <summary>
    /// Each overload creates a new builder, merges the input into it and builds a frozen message;
    /// they differ only in the input source and whether an extension registry is passed.
    /// </summary>
    public static configuration ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static configuration ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static configuration ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static configuration ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static configuration ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static configuration ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static configuration ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static configuration ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    public static configuration ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static configuration ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    #endregion
    
    private configuration MakeReadOnly() {
      routers_.MakeReadOnly();
      return this;
    }
    
    public static Builder CreateBuilder() { return new Builder(); }
    /// <summary>
    /// The new builder shares this instance until its first change, so no copy is made for
    /// read-only use.
    /// </summary>
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(configuration prototype) {
      return new Builder(prototype);
    }

    static configuration() {
      // Touches the RouterConfiguration descriptor only to make that class initialize first; the
      // comparison result is discarded.
      object.ReferenceEquals(global::FrameWork.Data.Router.RouterConfiguration.Descriptor, null);
      defaultInstance = new configuration().MakeReadOnly();
      _configurationFieldNames = new string[] { "routers" };
      // 802 is (100 << 3) | 2: field 100 with the length-delimited wire type.
      _configurationFieldTags = new uint[] { 802 };
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilderLite<configuration, Builder> {
      private bool resultIsReadOnly;
      private configuration result;

      protected override Builder ThisBuilder {
        get { return this; }
      }

      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }

      internal Builder(configuration cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      /// <summary>
      /// Copy-on-write step: with a shared result it allocates a new message, clears the flag and
      /// merges the old content in. For example, a builder from ToBuilder on a message with two
      /// routers gets a fresh message holding those two. The flag is cleared before MergeFrom
      /// because MergeFrom calls this method again.
      /// </summary>
      private configuration PrepareBuilder() {
        if (resultIsReadOnly) {
          configuration original = result;
          result = new configuration();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }
      
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      
      protected override configuration MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }
      
      /// <summary>
      /// A shared result can be shared again; an unshared one is copied so the clone and this
      /// builder do not affect each other.
      /// </summary>
      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override configuration DefaultInstanceForType {
        get { return global::FrameWork.Data.Router.configuration.DefaultInstance; }
      }
      
      /// <summary>
      /// Freezes result and marks it shared, so a later change on this builder copies it and leaves
      /// the returned message as it is.
      /// </summary>
      public override configuration BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      
      public override Builder MergeFrom(pb::IMessageLite other) {
      if (other is configuration) {
          return MergeFrom((configuration) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      /// <summary>
      /// Routers are appended, not replaced: merging [b, c] into a builder holding [a] gives [a, b,
      /// c]. The default instance has nothing to add and is skipped without copying.
      /// </summary>
      public override Builder MergeFrom(configuration other) {
        if (other == global::FrameWork.Data.Router.configuration.DefaultInstance) return this;
        PrepareBuilder();
        if (other.routers_.Count != 0) {
          result.routers_.Add(other.routers_);
        }
        return this;
      }
      
      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      /// <summary>
      /// Reads until ReadTag reports no more input. Input that names fields gives tag 0 plus a
      /// name, which is mapped to its tag through the sorted name table; unknown names go to
      /// ParseUnknownField. Tag 0 without a name is an error, and an end-group tag returns early.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_configurationFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _configurationFieldTags[field_ordinal];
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
            case 802: {
              input.ReadMessageArray(tag, field_name, result.routers_, global::FrameWork.Data.Router.configuration.Types.router_type.DefaultInstance, extensionRegistry);
              break;
            }
          }
        }
        
        return this;
      }
      
      
      /// <summary>
      /// Calls PrepareBuilder so the caller gets the builder's own writable list, never the shared
      /// one.
      /// </summary>
      public pbc::IPopsicleList<global::FrameWork.Data.Router.configuration.Types.router_type> RoutersList {
        get { return PrepareBuilder().routers_; }
      }
      public int RoutersCount {
        get { return result.RoutersCount; }
      }
      public global::FrameWork.Data.Router.configuration.Types.router_type GetRouters(int index) {
        return result.GetRouters(index);
      }
      public Builder SetRouters(int index, global::FrameWork.Data.Router.configuration.Types.router_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.routers_[index] = value;
        return this;
      }
      /// <summary>
      /// Builds the given builder at once; later changes to that builder do not reach this list.
      /// </summary>
      public Builder SetRouters(int index, global::FrameWork.Data.Router.configuration.Types.router_type.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.routers_[index] = builderForValue.Build();
        return this;
      }
      public Builder AddRouters(global::FrameWork.Data.Router.configuration.Types.router_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.routers_.Add(value);
        return this;
      }
      public Builder AddRouters(global::FrameWork.Data.Router.configuration.Types.router_type.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.routers_.Add(builderForValue.Build());
        return this;
      }
      public Builder AddRangeRouters(scg::IEnumerable<global::FrameWork.Data.Router.configuration.Types.router_type> values) {
        PrepareBuilder();
        result.routers_.Add(values);
        return this;
      }
      public Builder ClearRouters() {
        PrepareBuilder();
        result.routers_.Clear();
        return this;
      }
    }
  }
  #endregion
  
}

#endregion Designer generated code
