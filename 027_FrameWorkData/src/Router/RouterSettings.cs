/*
 * Defines a lite protocol buffer message, settings, that holds a repeated list of router_mapping
 * entries, each with optional router_name, input_no and output_no fields (field numbers 100, 110
 * and 111). Message instances are treated as immutable and are made through nested Builder classes
 * that share a copy-on-write scheme: a builder starts out pointing at a read-only instance, copies
 * it into a fresh one on the first change, and marks it read-only again when building. Parsing
 * runs each static ParseFrom through CreateBuilder, MergeFrom and BuildParsed, while writing reads
 * the memoized SerializedSize and then calls WriteTo. RouterSettings supplies a null Descriptor
 * and registers no extensions, and both message types touch it only to force its static
 * initialization.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace FrameWork.Data.Router {

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static class RouterSettings {
    /// <summary>
    /// The static constructor sets this to null; the message classes read it only to trigger this
    /// class's static initialization.
    /// </summary>
    internal static readonly object Descriptor;
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
    static RouterSettings() {
      Descriptor = null;
    }
  }

  #region Messages

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class settings : pb::GeneratedMessageLite<settings, settings.Builder> {
    private settings() { }
    /// <summary>
    /// Shared empty, read-only instance; builders start from it, and MergeFrom compares against it
    /// by reference to skip merging nothing.
    /// </summary>
    private static readonly settings defaultInstance = new settings().MakeReadOnly();
    /// <summary>
    /// Field names sorted ordinally for Array.BinarySearch in the parser; _settingsFieldTags must
    /// stay index-aligned with this array.
    /// </summary>
    private static readonly string[] _settingsFieldNames = new string[] { "mappings" };
    /// <summary>
    /// Wire tag for field 100 with wire type 2 (length-delimited): (100 &lt;&lt; 3) | 2 = 802.
    /// </summary>
    private static readonly uint[] _settingsFieldTags = new uint[] { 802 };
    public const int MappingsFieldNumber = 100;
	/// <summary>
	/// Backing list for the repeated field; the builder fills it, and MakeReadOnly freezes it once
	/// the message is built.
	/// </summary>
	private pbc::PopsicleList<global::FrameWork.Data.Router.settings.Types.router_mapping> mappings_ = new pbc::PopsicleList<global::FrameWork.Data.Router.settings.Types.router_mapping>();
    public static settings DefaultInstance {
      get { return defaultInstance; }
    }

    public override settings DefaultInstanceForType {
      get { return DefaultInstance; }
    }
    
    protected override settings ThisMessage {
      get { return this; }
    }
    static settings() {
      // The comparison result is discarded; reading RouterSettings.Descriptor makes sure
      // RouterSettings's static constructor has run before this type is used.
      object.ReferenceEquals(global::FrameWork.Data.Router.RouterSettings.Descriptor, null);
    }
    
    #region Nested types
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static partial class Types {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed partial class router_mapping : pb::GeneratedMessageLite<router_mapping, router_mapping.Builder> {
        private router_mapping() { }
        private static readonly router_mapping defaultInstance = new router_mapping().MakeReadOnly();
        /// <summary>
        /// Sorted ordinally (input_no, output_no, router_name) for binary search, so index 2 is
        /// router_name; WriteTo and _routerMappingFieldTags depend on this order.
        /// </summary>
        private static readonly string[] _routerMappingFieldNames = new string[] { "input_no", "output_no", "router_name" };
        /// <summary>
        /// Tags aligned with the names above: input_no is 110 &lt;&lt; 3 = 880 and output_no is 111
        /// &lt;&lt; 3 = 888 (varint, wire type 0), while router_name is (100 &lt;&lt; 3) | 2 = 802.
        /// </summary>
        private static readonly uint[] _routerMappingFieldTags = new uint[] { 880, 888, 802 };
        public const int RouterNameFieldNumber = 100;
        /// <summary>
        /// Each value field has its own presence flag; getters return the default value when a
        /// field is unset, so callers check the Has property to tell an unset field from an
        /// explicit default.
        /// </summary>
        private bool hasRouterName;
		private string routerName_ = "";
        public const int InputNoFieldNumber = 110;
        private bool hasInputNo;
        private uint inputNo_;
        public const int OutputNoFieldNumber = 111;
        private bool hasOutputNo;
        private uint outputNo_;
        
        public static router_mapping DefaultInstance {
          get { return defaultInstance; }
        }
    
        public override router_mapping DefaultInstanceForType {
          get { return DefaultInstance; }
        }
        
        protected override router_mapping ThisMessage {
          get { return this; }
        }
        static router_mapping() {
          object.ReferenceEquals(global::FrameWork.Data.Router.RouterSettings.Descriptor, null);
        }
        
        public bool HasRouterName {
          get { return hasRouterName; }
        }
		public string RouterName {
          get { return routerName_; }
        }

        public bool HasInputNo {
          get { return hasInputNo; }
        }
        [global::System.CLSCompliant(false)]
        public uint InputNo {
          get { return inputNo_; }
        }

        public bool HasOutputNo {
          get { return hasOutputNo; }
        }
        [global::System.CLSCompliant(false)]
        public uint OutputNo {
          get { return outputNo_; }
        }
        
        /// <summary>
        /// No field is required, so every instance counts as initialized and no initialization
        /// check can reject it.
        /// </summary>
        public override bool IsInitialized {
          get {
            return true;
          }
        }
        
        /// <summary>
        /// Writes only the fields whose presence flag is set, in field-number order 100, 110, 111;
        /// field_names follows the sorted name array, hence index 2 for router_name.
        /// </summary>
        public override void WriteTo(pb::ICodedOutputStream output) {
          int size = SerializedSize;
          string[] field_names = _routerMappingFieldNames;
          if (hasRouterName) {
            output.WriteString(100, field_names[2], RouterName);
          }
          if (hasInputNo) {
            output.WriteUInt32(110, field_names[0], InputNo);
          }
          if (hasOutputNo) {
            output.WriteUInt32(111, field_names[1], OutputNo);
          }
        }
        
        /// <summary>
        /// -1 means not yet computed; the size is cached on first read and not recomputed, so it
        /// only holds once the message no longer changes.
        /// </summary>
        private int memoizedSerializedSize = -1;
        /// <summary>
        /// Sums the tag-plus-value size of each set field; for example, with only InputNo = 5 set,
        /// the tag 880 takes two varint bytes and the value 5 takes one, giving 3.
        /// </summary>
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;
            
            size = 0;
            if (hasRouterName) {
              size += pb::CodedOutputStream.ComputeStringSize(100, RouterName);
            }
            if (hasInputNo) {
              size += pb::CodedOutputStream.ComputeUInt32Size(110, InputNo);
            }
            if (hasOutputNo) {
              size += pb::CodedOutputStream.ComputeUInt32Size(111, OutputNo);
            }
            memoizedSerializedSize = size;
            return size;
          }
        }
        /// <summary>
        /// Starts from the type's hash and XORs in the hash of each set field, so unset fields add
        /// nothing; this matches Equals, which ignores the values of unset fields.
        /// </summary>
        public override int GetHashCode() {
          int result = GetType().GetHashCode();
          if (hasRouterName) result ^= routerName_.GetHashCode();
          if (hasInputNo) result ^= inputNo_.GetHashCode();
          if (hasOutputNo) result ^= outputNo_.GetHashCode();
          return result;
        }
    
        /// <summary>
        /// Two mappings are equal when the same fields are present and each present field's value
        /// matches; values behind a cleared flag are not compared.
        /// </summary>
        public override bool Equals(object obj) {
          router_mapping other = obj as router_mapping;
          if (other == null) return false;
          if (hasRouterName != other.hasRouterName || (hasRouterName && !routerName_.Equals(other.routerName_))) return false;
          if (hasInputNo != other.hasInputNo || (hasInputNo && !inputNo_.Equals(other.inputNo_))) return false;
          if (hasOutputNo != other.hasOutputNo || (hasOutputNo && !outputNo_.Equals(other.outputNo_))) return false;
          return true;
        }
        
        /// <summary>
        /// Passes each field's presence flag together with its value to the base PrintField.
        /// </summary>
        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("router_name", hasRouterName, routerName_, writer);
          PrintField("input_no", hasInputNo, inputNo_, writer);
          PrintField("output_no", hasOutputNo, outputNo_, writer);
        }
        /// <summary>
        /// Each ParseFrom overload fills a fresh builder with MergeFrom and finishes with
        /// BuildParsed; the ExtensionRegistry overloads pass the registry on to unknown-field
        /// handling.
        /// </summary>
        public static router_mapping ParseFrom(pb::ByteString data) {
          return CreateBuilder().MergeFrom(data).BuildParsed();
        }
        public static router_mapping ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
        }
        public static router_mapping ParseFrom(byte[] data) {
          return CreateBuilder().MergeFrom(data).BuildParsed();
        }
        public static router_mapping ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
        }
        public static router_mapping ParseFrom(global::System.IO.Stream input) {
          return CreateBuilder().MergeFrom(input).BuildParsed();
        }
        public static router_mapping ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
        }
        /// <summary>
        /// Delimited variants read a length prefix first, so several messages can follow one
        /// another in one stream.
        /// </summary>
        public static router_mapping ParseDelimitedFrom(global::System.IO.Stream input) {
          return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
        }
        public static router_mapping ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
        }
        public static router_mapping ParseFrom(pb::ICodedInputStream input) {
          return CreateBuilder().MergeFrom(input).BuildParsed();
        }
        public static router_mapping ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
        }
        /// <summary>
        /// There is nothing to freeze because this message has no collections; the builder's
        /// read-only flag alone keeps a built instance from being changed.
        /// </summary>
        private router_mapping MakeReadOnly() {
          return this;
        }

        public static Builder CreateBuilder() { return new Builder(); }
        /// <summary>
        /// The new builder shares this instance until its first change and then works on a copy.
        /// </summary>
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(router_mapping prototype) {
          return new Builder(prototype);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed partial class Builder : pb::GeneratedBuilderLite<router_mapping, Builder> {
          /// <summary>
          /// When true, result is shared (the default instance, a prototype or an already built
          /// message) and must be copied before any write.
          /// </summary>
          private bool resultIsReadOnly;
          private router_mapping result;
          
          protected override Builder ThisBuilder {
            get { return this; }
          }
          
          /// <summary>
          /// New builders start from the shared default instance and copy it only on the first
          /// change.
          /// </summary>
          public Builder() {
            result = DefaultInstance;
            resultIsReadOnly = true;
          }
          /// <summary>
          /// Shares cloneFrom until the first change, so the prototype itself is never modified.
          /// </summary>
          internal Builder(router_mapping cloneFrom) {
            result = cloneFrom;
            resultIsReadOnly = true;
          }
          
          /// <summary>
          /// Copy-on-write step that every mutator calls first. The flag is cleared before
          /// MergeFrom(original) because MergeFrom calls PrepareBuilder itself, which would
          /// otherwise copy again and recurse. Merging the default instance returns at once and
          /// leaves the fresh instance empty.
          /// </summary>
          private router_mapping PrepareBuilder() {
            if (resultIsReadOnly) {
              router_mapping original = result;
              result = new router_mapping();
              resultIsReadOnly = false;
              MergeFrom(original);
            }
            return result;
          }
          
          public override bool IsInitialized {
            get { return result.IsInitialized; }
          }
          
          /// <summary>
          /// Returns the builder's own writable instance, copying it first if it is still shared.
          /// </summary>
          protected override router_mapping MessageBeingBuilt {
            get { return PrepareBuilder(); }
          }
          
          /// <summary>
          /// Drops any changes by pointing back at the shared default instance; nothing is
          /// allocated until the next change.
          /// </summary>
          public override Builder Clear() {
            result = DefaultInstance;
            resultIsReadOnly = true;
            return this;
          }
          
          /// <summary>
          /// A shared result can simply be shared again, but a writable one is copied by merging so
          /// the two builders never alter the same instance.
          /// </summary>
          public override Builder Clone() {
            if (resultIsReadOnly) {
              return new Builder(result);
            } else {
              return new Builder().MergeFrom(result);
            }
          }
          
          public override router_mapping DefaultInstanceForType {
            get { return global::FrameWork.Data.Router.settings.Types.router_mapping.DefaultInstance; }
          }
          
          /// <summary>
          /// Returns the current instance and marks it read-only, so later builder calls copy it
          /// instead of changing the returned message; calling it twice with no change in between
          /// returns the same instance.
          /// </summary>
          public override router_mapping BuildPartial() {
            if (resultIsReadOnly) {
              return result;
            }
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }
          
          /// <summary>
          /// Merges router_mapping messages itself and leaves any other message type to the base
          /// class.
          /// </summary>
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is router_mapping) {
              return MergeFrom((router_mapping) other);
            } else {
              base.MergeFrom(other);
              return this;
            }
          }
          
          /// <summary>
          /// Copies only the fields set in other, overwriting this builder's values; for example, a
          /// builder with RouterName set that merges an other carrying only InputNo = 5 keeps its
          /// name and gains InputNo 5.
          /// </summary>
          public override Builder MergeFrom(router_mapping other) {
            if (other == global::FrameWork.Data.Router.settings.Types.router_mapping.DefaultInstance) return this;
            PrepareBuilder();
            if (other.HasRouterName) {
              RouterName = other.RouterName;
            }
            if (other.HasInputNo) {
              InputNo = other.InputNo;
            }
            if (other.HasOutputNo) {
              OutputNo = other.OutputNo;
            }
            return this;
          }
          
          public override Builder MergeFrom(pb::ICodedInputStream input) {
            return MergeFrom(input, pb::ExtensionRegistry.Empty);
          }
          
          /// <summary>
          /// Reads tags until ReadTag returns false; when a scalar field appears more than once,
          /// the last value read is kept.
          /// </summary>
          public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            PrepareBuilder();
            uint tag;
            string field_name;
            while (input.ReadTag(out tag, out field_name)) {
              // A zero tag with a name comes from input that identifies fields by name; the name
              // is mapped to its wire tag through the aligned arrays, and names not found go to
              // ParseUnknownField.
              if(tag == 0 && field_name != null) {
                int field_ordinal = global::System.Array.BinarySearch(_routerMappingFieldNames, field_name, global::System.StringComparer.Ordinal);
                if(field_ordinal >= 0)
                  tag = _routerMappingFieldTags[field_ordinal];
                else {
                  ParseUnknownField(input, extensionRegistry, tag, field_name);
                  continue;
                }
              }
              switch (tag) {
                // A zero tag without a name is invalid and stops parsing with an exception.
                case 0: {
                  throw pb::InvalidProtocolBufferException.InvalidTag();
                }
                default: {
                  // An end-group tag ends this message when it is read as a group; other unknown
                  // tags are handed to ParseUnknownField.
                  if (pb::WireFormat.IsEndGroupTag(tag)) {
                    return this;
                  }
                  ParseUnknownField(input, extensionRegistry, tag, field_name);
                  break;
                }
                case 802: {
                  // Each read method returns whether it read a value, and that result becomes the
                  // presence flag.
                  result.hasRouterName = input.ReadString(ref result.routerName_);
                  break;
                }
                case 880: {
                  result.hasInputNo = input.ReadUInt32(ref result.inputNo_);
                  break;
                }
                case 888: {
                  result.hasOutputNo = input.ReadUInt32(ref result.outputNo_);
                  break;
                }
              }
            }
            
            return this;
          }
          
          
          /// <summary>
          /// Builder getters read result directly without PrepareBuilder, so they never trigger a
          /// copy.
          /// </summary>
          public bool HasRouterName {
            get { return result.hasRouterName; }
          }
		  public string RouterName {
            get { return result.RouterName; }
            set { SetRouterName(value); }
          }
          /// <summary>
          /// Rejects null before changing anything, so a failed call leaves the builder untouched;
          /// MergeFrom's RouterName assignment goes through this check as well.
          /// </summary>
          public Builder SetRouterName(string value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasRouterName = true;
            result.routerName_ = value;
            return this;
          }
          /// <summary>
          /// Resets both the flag and the value, so HasRouterName is false and RouterName returns
          /// the default.
          /// </summary>
          public Builder ClearRouterName() {
            PrepareBuilder();
            result.hasRouterName = false;
            result.routerName_ = "";
            return this;
          }
          
          public bool HasInputNo {
            get { return result.hasInputNo; }
          }
          [global::System.CLSCompliant(false)]
          public uint InputNo {
            get { return result.InputNo; }
            set { SetInputNo(value); }
          }
          [global::System.CLSCompliant(false)]
          public Builder SetInputNo(uint value) {
            PrepareBuilder();
            result.hasInputNo = true;
            result.inputNo_ = value;
            return this;
          }
          public Builder ClearInputNo() {
            PrepareBuilder();
            result.hasInputNo = false;
            result.inputNo_ = 0;
            return this;
          }
          
          public bool HasOutputNo {
            get { return result.hasOutputNo; }
          }
          [global::System.CLSCompliant(false)]
          public uint OutputNo {
            get { return result.OutputNo; }
            set { SetOutputNo(value); }
          }
          [global::System.CLSCompliant(false)]
          public Builder SetOutputNo(uint value) {
            PrepareBuilder();
            result.hasOutputNo = true;
            result.outputNo_ = value;
            return this;
          }
          public Builder ClearOutputNo() {
            PrepareBuilder();
            result.hasOutputNo = false;
            result.outputNo_ = 0;
            return this;
          }
        }
      }
      
    }
    #endregion
    
    /// <summary>
    /// Exposes the backing list itself; once the message is built, MakeReadOnly has frozen it.
    /// </summary>
    public scg::IList<global::FrameWork.Data.Router.settings.Types.router_mapping> MappingsList {
      get { return mappings_; }
    }
    public int MappingsCount {
      get { return mappings_.Count; }
    }
    /// <summary>
    /// The index must lie in 0..MappingsCount-1; the list indexer rejects any other index.
    /// </summary>
    public global::FrameWork.Data.Router.settings.Types.router_mapping GetMappings(int index) {
      return mappings_[index];
    }
    
    public override bool IsInitialized {
      get {
        return true;
      }
    }
    
    /// <summary>
    /// Writes every mapping under field 100 in list order.
    /// </summary>
    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _settingsFieldNames;
      // An empty list writes nothing at all.
      if (mappings_.Count > 0) {
        output.WriteMessageArray(100, field_names[0], mappings_);
      }
    }
    
    private int memoizedSerializedSize = -1;
    /// <summary>
    /// Sums each element's tagged, length-prefixed size, and each element caches its own size along
    /// the way; with no mappings the size is 0.
    /// </summary>
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        foreach (global::FrameWork.Data.Router.settings.Types.router_mapping element in MappingsList) {
          size += pb::CodedOutputStream.ComputeMessageSize(100, element);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }
    /// <summary>
    /// XOR over element hashes ignores order while Equals compares positions, so reordered lists
    /// share a hash without being equal; equal lists still always hash alike.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      foreach(global::FrameWork.Data.Router.settings.Types.router_mapping i in mappings_)
        hash ^= i.GetHashCode();
      return hash;
    }

    /// <summary>
    /// Equal when both lists have the same length and the element at every index ix equals the
    /// other's element at ix.
    /// </summary>
    public override bool Equals(object obj) {
      settings other = obj as settings;
      if (other == null) return false;
      if(mappings_.Count != other.mappings_.Count) return false;
      for(int ix=0; ix < mappings_.Count; ix++)
        if(!mappings_[ix].Equals(other.mappings_[ix])) return false;
      return true;
    }
    
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("mappings", mappings_, writer);
    }
    public static settings ParseFrom(pb::ByteString data) {
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    public static settings ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    public static settings ParseFrom(byte[] data) {
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    public static settings ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    public static settings ParseFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeFrom(input).BuildParsed();
    }
    public static settings ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }
    public static settings ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    public static settings ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
    }
    public static settings ParseFrom(pb::ICodedInputStream input) {
      return CreateBuilder().MergeFrom(input).BuildParsed();
    }
    public static settings ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }
    /// <summary>
    /// Freezes the mappings list so the built message's list can no longer be changed.
    /// </summary>
    private settings MakeReadOnly() {
      mappings_.MakeReadOnly();
      return this;
    }
    
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(settings prototype) {
      return new Builder(prototype);
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilderLite<settings, Builder> {
      private bool resultIsReadOnly;
      private settings result;
      
      protected override Builder ThisBuilder {
        get { return this; }
      }
      
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(settings cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }
      
      /// <summary>
      /// Same copy-on-write step as the router_mapping builder; the merge that follows copies the
      /// original's mappings into the fresh list.
      /// </summary>
      private settings PrepareBuilder() {
        if (resultIsReadOnly) {
          settings original = result;
          result = new settings();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }
      
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      
      protected override settings MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }
      
      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }
      
      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }
      
      public override settings DefaultInstanceForType {
        get { return global::FrameWork.Data.Router.settings.DefaultInstance; }
      }
      
      /// <summary>
      /// Works like router_mapping's BuildPartial, except that MakeReadOnly also freezes the
      /// mappings list.
      /// </summary>
      public override settings BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is settings) {
          return MergeFrom((settings) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      /// <summary>
      /// Appends other's mappings after the existing ones instead of replacing them; for example,
      /// merging two mappings into a builder holding three gives five.
      /// </summary>
      public override Builder MergeFrom(settings other) {
        if (other == global::FrameWork.Data.Router.settings.DefaultInstance) return this;
        PrepareBuilder();
        if (other.mappings_.Count != 0) {
          result.mappings_.Add(other.mappings_);
        }
        return this;
      }
      
      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_settingsFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _settingsFieldTags[field_ordinal];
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
              // Each occurrence of tag 802 reads one nested router_mapping, using the default
              // instance as its prototype, and appends it to the list.
              input.ReadMessageArray(tag, field_name, result.mappings_, global::FrameWork.Data.Router.settings.Types.router_mapping.DefaultInstance, extensionRegistry);
              break;
            }
          }
        }
        
        return this;
      }
      
      
      /// <summary>
      /// Calls PrepareBuilder, so the returned list belongs to this builder's own copy and can be
      /// edited directly; MappingsCount and GetMappings read without copying.
      /// </summary>
      public pbc::IPopsicleList<global::FrameWork.Data.Router.settings.Types.router_mapping> MappingsList {
        get { return PrepareBuilder().mappings_; }
      }
      public int MappingsCount {
        get { return result.MappingsCount; }
      }
      public global::FrameWork.Data.Router.settings.Types.router_mapping GetMappings(int index) {
        return result.GetMappings(index);
      }
      /// <summary>
      /// Replaces the entry at index; null is rejected before the copy step, and an index outside
      /// the list fails in the indexer.
      /// </summary>
      public Builder SetMappings(int index, global::FrameWork.Data.Router.settings.Types.router_mapping value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.mappings_[index] = value;
        return this;
      }
      /// <summary>
      /// Builds the nested builder at call time; later changes to that builder do not alter the
      /// stored entry, because building marks its result read-only.
      /// </summary>
      public Builder SetMappings(int index, global::FrameWork.Data.Router.settings.Types.router_mapping.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.mappings_[index] = builderForValue.Build();
        return this;
      }
      /// <summary>
      /// Appends at the end of the list after rejecting null.
      /// </summary>
      public Builder AddMappings(global::FrameWork.Data.Router.settings.Types.router_mapping value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.mappings_.Add(value);
        return this;
      }
      public Builder AddMappings(global::FrameWork.Data.Router.settings.Types.router_mapping.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.mappings_.Add(builderForValue.Build());
        return this;
      }
      /// <summary>
      /// Appends the elements in enumeration order and keeps the existing entries.
      /// </summary>
      public Builder AddRangeMappings(scg::IEnumerable<global::FrameWork.Data.Router.settings.Types.router_mapping> values) {
        PrepareBuilder();
        result.mappings_.Add(values);
        return this;
      }
      /// <summary>
      /// PrepareBuilder runs first, so only this builder's copy is emptied and a built message's
      /// list is left as it was.
      /// </summary>
      public Builder ClearMappings() {
        PrepareBuilder();
        result.mappings_.Clear();
        return this;
      }
    }
  }
  
  #endregion
  
}

#endregion Designer generated code
