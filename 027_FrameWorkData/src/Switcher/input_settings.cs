/*
 * Defines an immutable protocol-buffer message with two repeated lists of nested entries, physical
 * and simulated, and a nested limit_type message with four optional float fields (left, right,
 * top, bottom). Each message is built through its own Builder, which starts out sharing a
 * read-only instance and copies it into a private one on the first change. Parsing goes from a
 * static ParseFrom through a fresh builder, whose MergeFrom loop reads tags off the stream and
 * routes each field to its list or value, and then through BuildParsed. Building freezes the
 * result, so a built message can be shared while the builder copies again before any later edit.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace FrameWork.Data.Switcher {
  #region Messages
  public sealed partial class input_settings : pb::GeneratedMessageLite<input_settings, input_settings.Builder> {
    /// <summary>
    /// Shared empty instance, frozen at type load; new builders start from it, and MergeFrom uses
    /// it as a shortcut for "nothing to merge".
    /// </summary>
    private static readonly input_settings defaultInstance = new input_settings().MakeReadOnly();
    /// <summary>
    /// Names are in ordinal sorted order because the parser looks them up with Array.BinarySearch;
    /// any new name must go in its sorted place.
    /// </summary>
    private static readonly string[] _inputSettingsFieldNames = new string[] { "physical", "simulated" };
    /// <summary>
    /// Each tag sits at the same index as its name in the array above. Each is the field number
    /// shifted left three bits plus wire type 2 (length-delimited): 100*8+2 = 802 and 110*8+2 =
    /// 882.
    /// </summary>
    private static readonly uint[] _inputSettingsFieldTags = new uint[] { 802, 882 };

    public const int PhysicalFieldNumber = 100;
    /// <summary>
    /// Repeated field. The list is frozen by MakeReadOnly once the owning message is built.
    /// </summary>
    private pbc::PopsicleList<input_settings.Types.physical_input_type> physical_ = new pbc::PopsicleList<input_settings.Types.physical_input_type>();

    public const int SimulatedFieldNumber = 110;
    /// <summary>
    /// Repeated field for the simulated entries. It gets the same freeze-on-build handling as
    /// physical_.
    /// </summary>
    private pbc::PopsicleList<input_settings.Types.simulated_input_type> simulated_ = new pbc::PopsicleList<input_settings.Types.simulated_input_type>();

    /// <summary>
    /// -1 means the size is not yet computed. An empty message has a real size of 0, so 0 cannot
    /// serve as the marker.
    /// </summary>
    private int memoizedSerializedSize = -1;

    /// <summary>
    /// Private so that instances come only from the default instance or a Builder, which keeps
    /// built messages unchanging.
    /// </summary>
    private input_settings() { }

    public static input_settings DefaultInstance {
      get { return defaultInstance; }
    }

    public override input_settings DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override input_settings ThisMessage {
      get { return this; }
    }
    
    /// <summary>
    /// The list handed out here is frozen on any built message, so callers must edit through a
    /// Builder instead.
    /// </summary>
    public scg::IList<input_settings.Types.physical_input_type> PhysicalList {
      get { return physical_; }
    }
    public int PhysicalCount {
      get { return physical_.Count; }
    }
    /// <summary>
    /// Reads the list directly, so an index outside 0..PhysicalCount-1 fails in the list indexer.
    /// </summary>
    public input_settings.Types.physical_input_type GetPhysical(int index) {
      return physical_[index];
    }
    public scg::IList<input_settings.Types.simulated_input_type> SimulatedList {
      get { return simulated_; }
    }
    public int SimulatedCount {
      get { return simulated_.Count; }
    }
    public input_settings.Types.simulated_input_type GetSimulated(int index) {
      return simulated_[index];
    }
    
    /// <summary>
    /// Always true, because this message has no required fields, and nested entries are not checked
    /// here.
    /// </summary>
    public override bool IsInitialized {
      get {
        return true;
      }
    }
    
    /// <summary>
    /// Reading SerializedSize first fills the size cache before any bytes are written. Empty lists
    /// are skipped entirely, so an empty message writes zero bytes.
    /// </summary>
    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _inputSettingsFieldNames;
      if (physical_.Count > 0) {
        // Each element is written as its own length-delimited record under field 100, in list
        // order.
        output.WriteMessageArray(100, field_names[0], physical_);
      }
      if (simulated_.Count > 0) {
        output.WriteMessageArray(110, field_names[1], simulated_);
      }
    }
    
    /// <summary>
    /// Sums the tagged length-delimited size of every element in both lists. The total is cached on
    /// first read, so it holds only while the lists no longer change.
    /// </summary>
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        foreach (input_settings.Types.physical_input_type element in PhysicalList) {
          size += pb::CodedOutputStream.ComputeMessageSize(PhysicalFieldNumber, element);
        }
        foreach (input_settings.Types.simulated_input_type element in SimulatedList) {
          size += pb::CodedOutputStream.ComputeMessageSize(SimulatedFieldNumber, element);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }
    
    /// <summary>
    /// Starts from the type's hash and XORs in each element's hash, so equal messages always hash
    /// the same.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      foreach (input_settings.Types.physical_input_type i in physical_)
        hash ^= i.GetHashCode();
      foreach (input_settings.Types.simulated_input_type i in simulated_)
        hash ^= i.GetHashCode();
      return hash;
    }
    
    /// <summary>
    /// Two messages are equal only when both lists have the same length and the elements match
    /// pairwise in order, so the same entries in a different order compare unequal.
    /// </summary>
    public override bool Equals(object obj) {
      input_settings other = obj as input_settings;
      if (other == null) return false;
      // Checking the count first keeps the indexed loop below within both lists.
      if (physical_.Count != other.physical_.Count) return false;
      for (int ix=0; ix < physical_.Count; ix++) {
        if (!physical_[ix].Equals(other.physical_[ix])) return false;
      }
      if (simulated_.Count != other.simulated_.Count) return false;
      for (int ix=0; ix < simulated_.Count; ix++) {
        if (!simulated_[ix].Equals(other.simulated_[ix])) return false;
      }
      return true;
    }

    /// <summary>
    /// Writes a readable text form of both lists, physical first and simulated second.
    /// </summary>
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("physical", physical_, writer);
      PrintField("simulated", simulated_, writer);
    }

    /// <summary>
    /// Every ParseFrom overload merges the input into a new builder and finishes with BuildParsed,
    /// so the caller gets a frozen message.
    /// </summary>
    public static input_settings ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static input_settings ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static input_settings ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static input_settings ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static input_settings ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static input_settings ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// The delimited forms read a length prefix first, so several messages can sit back to back in
    /// one stream.
    /// </summary>
    public static input_settings ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static input_settings ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    public static input_settings ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static input_settings ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// Freezes both lists so later Add or Set calls on them fail, and returns this to allow
    /// chaining in the field initializer and BuildPartial.
    /// </summary>
    private input_settings MakeReadOnly() {
      physical_.MakeReadOnly();
      simulated_.MakeReadOnly();
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    /// <summary>
    /// ToBuilder wraps this instance without copying it; the builder copies only when the first
    /// change is made.
    /// </summary>
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(input_settings prototype) {
      return new Builder(prototype);
    }

    /// <summary>
    /// Reading the Descriptor property forces the SwitcherInputSettings type to initialize before
    /// this message is used; the result of the comparison is discarded.
    /// </summary>
    static input_settings() {
      object.ReferenceEquals(SwitcherInputSettings.Descriptor, null);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilderLite<input_settings, Builder> {
      /// <summary>
      /// True while result is shared (the default instance, a prototype, or an already built
      /// message) and must be copied before any change.
      /// </summary>
      private bool resultIsReadOnly;
      private input_settings result;
      
      protected override Builder ThisBuilder {
        get { return this; }
      }
      /// <summary>
      /// Starts from the shared empty instance, so a builder that is never changed allocates
      /// nothing.
      /// </summary>
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      /// <summary>
      /// Wraps an existing message without copying; PrepareBuilder copies it on the first change.
      /// </summary>
      internal Builder(input_settings cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      /// <summary>
      /// Copy-on-write step: swaps the shared instance for a new writable one and merges the old
      /// contents into it. Every mutator calls it before writing, so the original message is never
      /// altered.
      /// </summary>
      private input_settings PrepareBuilder() {
        if (resultIsReadOnly) {
          input_settings original = result;
          result = new input_settings();
          resultIsReadOnly = false;
          // When the original is the default instance, MergeFrom returns at once, so a new builder
          // costs just one empty object.
          MergeFrom(original);
        }
        return result;
      }
      
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      
      /// <summary>
      /// The base class changes the message through this property, so it must hand back the private
      /// copy and never the shared one.
      /// </summary>
      protected override input_settings MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      /// <summary>
      /// Goes back to the shared default instead of clearing lists in place, which keeps any
      /// message built earlier unchanged.
      /// </summary>
      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      /// <summary>
      /// A read-only result can be shared by both builders. A writable one is merged into a new
      /// builder so that the two builders do not share mutable lists.
      /// </summary>
      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override input_settings DefaultInstanceForType {
        get { return input_settings.DefaultInstance; }
      }
      
      /// <summary>
      /// Freezes and returns the current result, then flags it as shared. Any later edit on this
      /// builder therefore copies first, and the returned message stays as it was.
      /// </summary>
      public override input_settings BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      
      /// <summary>
      /// Other input_settings messages take the typed fast path below; any other message type goes
      /// to the base implementation.
      /// </summary>
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is input_settings) {
          return MergeFrom((input_settings) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      /// <summary>
      /// Appends the other message's entries after this builder's own entries, as repeated fields
      /// concatenate on merge. For example, a builder holding 2 physical entries that merges one
      /// holding 3 ends up with 5.
      /// </summary>
      public override Builder MergeFrom(input_settings other) {
        // The shared empty instance has nothing to add, so the copy step is skipped as well.
        if (other == input_settings.DefaultInstance) return this;
        PrepareBuilder();
        if (other.physical_.Count != 0) {
          result.physical_.Add(other.physical_);
        }
        if (other.simulated_.Count != 0) {
          result.simulated_.Add(other.simulated_);
        }
        return this;
      }
      
      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      /// <summary>
      /// Reads tags until the stream ends or an end-group tag is reached. Known fields are appended
      /// to the builder's lists, and unknown ones go to ParseUnknownField.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          // A zero tag that comes with a field name comes from an input that identifies fields by
          // name. The name is mapped back to its numeric tag through the sorted name array.
          if(tag == 0 && field_name != null) {
            // A negative result means the name is not one of this message's fields.
            int field_ordinal = global::System.Array.BinarySearch(_inputSettingsFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _inputSettingsFieldTags[field_ordinal];
            else {
              // Unrecognized names are handed on as unknown fields rather than raising an error,
              // and the loop goes on with the next field.
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              // A zero tag with no name is never valid on the wire, so parsing stops with an
              // error.
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              // An end-group tag ends this message when it is parsed as part of an enclosing
              // group, and the rest of the stream is left to the caller.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              break;
            }
            case 802: {
              // Appends to any entries already present, so merging two streams concatenates their
              // lists. Each entry is parsed starting from the entry type's default instance.
              input.ReadMessageArray(tag, field_name, result.physical_, input_settings.Types.physical_input_type.DefaultInstance, extensionRegistry);
              break;
            }
            case 882: {
              input.ReadMessageArray(tag, field_name, result.simulated_, input_settings.Types.simulated_input_type.DefaultInstance, extensionRegistry);
              break;
            }
          }
        }
        
        return this;
      }
      
      
      /// <summary>
      /// Calls PrepareBuilder first, because the caller may change the returned list, and it must
      /// be the builder's private copy.
      /// </summary>
      public pbc::IPopsicleList<input_settings.Types.physical_input_type> PhysicalList {
        get { return PrepareBuilder().physical_; }
      }
      /// <summary>
      /// Read-only accessors skip PrepareBuilder, since reading the shared instance needs no copy.
      /// </summary>
      public int PhysicalCount {
        get { return result.PhysicalCount; }
      }
      public input_settings.Types.physical_input_type GetPhysical(int index) {
        return result.GetPhysical(index);
      }
      /// <summary>
      /// Null values are rejected before the copy step. The index must already exist, because this
      /// replaces an entry and does not append one.
      /// </summary>
      public Builder SetPhysical(int index, input_settings.Types.physical_input_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.physical_[index] = value;
        return this;
      }
      /// <summary>
      /// Builds the nested builder at once, so later changes to builderForValue do not reach this
      /// list.
      /// </summary>
      public Builder SetPhysical(int index, input_settings.Types.physical_input_type.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.physical_[index] = builderForValue.Build();
        return this;
      }
      /// <summary>
      /// Adds the entry at the end of the list; order is kept through serialization and equality.
      /// </summary>
      public Builder AddPhysical(input_settings.Types.physical_input_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.physical_.Add(value);
        return this;
      }
      public Builder AddPhysical(input_settings.Types.physical_input_type.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.physical_.Add(builderForValue.Build());
        return this;
      }
      /// <summary>
      /// Appends every item of values in order, after any entries already in the list.
      /// </summary>
      public Builder AddRangePhysical(scg::IEnumerable<input_settings.Types.physical_input_type> values) {
        PrepareBuilder();
        result.physical_.Add(values);
        return this;
      }
      /// <summary>
      /// Empties only the builder's private copy, so messages built earlier keep their entries.
      /// </summary>
      public Builder ClearPhysical() {
        PrepareBuilder();
        result.physical_.Clear();
        return this;
      }
      /// <summary>
      /// The same copy-before-handing-out rule as PhysicalList applies to the simulated list.
      /// </summary>
      public pbc::IPopsicleList<input_settings.Types.simulated_input_type> SimulatedList {
        get { return PrepareBuilder().simulated_; }
      }
      public int SimulatedCount {
        get { return result.SimulatedCount; }
      }
      public input_settings.Types.simulated_input_type GetSimulated(int index) {
        return result.GetSimulated(index);
      }
      /// <summary>
      /// Replaces the entry at an existing index of the simulated list; a null value is rejected
      /// before the copy step.
      /// </summary>
      public Builder SetSimulated(int index, input_settings.Types.simulated_input_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.simulated_[index] = value;
        return this;
      }
      public Builder SetSimulated(int index, input_settings.Types.simulated_input_type.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.simulated_[index] = builderForValue.Build();
        return this;
      }
      public Builder AddSimulated(input_settings.Types.simulated_input_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.simulated_.Add(value);
        return this;
      }
      public Builder AddSimulated(input_settings.Types.simulated_input_type.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.simulated_.Add(builderForValue.Build());
        return this;
      }
      /// <summary>
      /// Appends every item of values in order, after any simulated entries already present.
      /// </summary>
      public Builder AddRangeSimulated(scg::IEnumerable<input_settings.Types.simulated_input_type> values) {
        PrepareBuilder();
        result.simulated_.Add(values);
        return this;
      }
      public Builder ClearSimulated() {
        PrepareBuilder();
        result.simulated_.Clear();
        return this;
      }
    }
    #region Nested types
    public static partial class Types {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed partial class limit_type : pb::GeneratedMessageLite<limit_type, limit_type.Builder> {
        /// <summary>
        /// Shared instance with no fields set; every Has flag on it reads false.
        /// </summary>
        private static readonly limit_type defaultInstance = new limit_type().MakeReadOnly();
        /// <summary>
        /// Sorted for the binary search in the parser, so the order here differs from the field
        /// numbers: bottom is index 0, although it is field 103.
        /// </summary>
        private static readonly string[] _limitTypeFieldNames = new string[] { "bottom", "left", "right", "top" };
        /// <summary>
        /// Tags line up with the sorted names. Each is the field number times 8 plus wire type 5
        /// (32-bit), for example bottom 103*8+5 = 829 and left 100*8+5 = 805.
        /// </summary>
        private static readonly uint[] _limitTypeFieldTags = new uint[] { 829, 805, 813, 821 };

        public const int LeftFieldNumber = 100;
        /// <summary>
        /// Has flags track whether a field was set, so an explicit 0 can be told apart from an
        /// absent value on write and in equality.
        /// </summary>
        private bool hasLeft;
        private float left_;
        public const int RightFieldNumber = 101;
        private bool hasRight;
        private float right_;
        public const int TopFieldNumber = 102;
        private bool hasTop;
        private float top_;
        public const int BottomFieldNumber = 103;
        private bool hasBottom;
        private float bottom_;
        /// <summary>
        /// -1 marks the size as not yet computed, as in the outer message.
        /// </summary>
        private int memoizedSerializedSize = -1;
        
        private limit_type() { }
        
        public static limit_type DefaultInstance {
          get { return defaultInstance; }
        }
        
        public override limit_type DefaultInstanceForType {
          get { return DefaultInstance; }
        }
        
        protected override limit_type ThisMessage {
          get { return this; }
        }
        
        /// <summary>
        /// A false flag means the value was never set, even if the Left getter returns a number.
        /// </summary>
        public bool HasLeft {
          get { return hasLeft; }
        }
        public float Left {
          get { return left_; }
        }
        
        public bool HasRight {
          get { return hasRight; }
        }
        public float Right {
          get { return right_; }
        }
        
        public bool HasTop {
          get { return hasTop; }
        }
        public float Top {
          get { return top_; }
        }
        
        public bool HasBottom {
          get { return hasBottom; }
        }
        public float Bottom {
          get { return bottom_; }
        }
        
        /// <summary>
        /// Always true, because all four fields are optional.
        /// </summary>
        public override bool IsInitialized {
          get {
            return true;
          }
        }
        
        /// <summary>
        /// Writes only the fields that are set, in field-number order. The name index differs from
        /// the field order because the names array is sorted.
        /// </summary>
        public override void WriteTo(pb::ICodedOutputStream output) {
          int size = SerializedSize;
          string[] field_names = _limitTypeFieldNames;
          if (hasLeft) {
            // Index 1 is "left" in the sorted names array.
            output.WriteFloat(100, field_names[1], Left);
          }
          if (hasRight) {
            output.WriteFloat(101, field_names[2], Right);
          }
          if (hasTop) {
            output.WriteFloat(102, field_names[3], Top);
          }
          if (hasBottom) {
            output.WriteFloat(103, field_names[0], Bottom);
          }
        }
        
        /// <summary>
        /// Each set float adds a fixed-width 32-bit value plus its tag bytes, so the size depends
        /// only on which fields are set and not on their values.
        /// </summary>
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;
            
            size = 0;
            if (hasLeft) {
              size += pb::CodedOutputStream.ComputeFloatSize(100, Left);
            }
            if (hasRight) {
              size += pb::CodedOutputStream.ComputeFloatSize(101, Right);
            }
            if (hasTop) {
              size += pb::CodedOutputStream.ComputeFloatSize(102, Top);
            }
            if (hasBottom) {
              size += pb::CodedOutputStream.ComputeFloatSize(103, Bottom);
            }
            memoizedSerializedSize = size;
            return size;
          }
        }
        
        /// <summary>
        /// Only set fields feed the hash, which matches Equals ignoring the values of unset fields.
        /// </summary>
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
          if (hasLeft) hash ^= left_.GetHashCode();
          if (hasRight) hash ^= right_.GetHashCode();
          if (hasTop) hash ^= top_.GetHashCode();
          if (hasBottom) hash ^= bottom_.GetHashCode();
          return hash;
        }
        
        /// <summary>
        /// Fields must agree both on whether they are set and on their values, so a field set to 0
        /// is not equal to an absent one.
        /// </summary>
        public override bool Equals(object obj) {
          limit_type other = obj as limit_type;
          if (other == null) return false;
          // The value is compared only when both sides have the field set.
          if (hasLeft != other.hasLeft || (hasLeft && !left_.Equals(other.left_))) return false;
          if (hasRight != other.hasRight || (hasRight && !right_.Equals(other.right_))) return false;
          if (hasTop != other.hasTop || (hasTop && !top_.Equals(other.top_))) return false;
          if (hasBottom != other.hasBottom || (hasBottom && !bottom_.Equals(other.bottom_))) return false;
          return true;
        }

        /// <summary>
        /// Prints each field together with its Has flag, so unset fields can be told apart in the
        /// text form.
        /// </summary>
        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("left", hasLeft, left_, writer);
          PrintField("right", hasRight, right_, writer);
          PrintField("top", hasTop, top_, writer);
          PrintField("bottom", hasBottom, bottom_, writer);
        }

        /// <summary>
        /// Each ParseFrom overload merges into a fresh builder and ends with BuildParsed, as in the
        /// outer message.
        /// </summary>
        public static limit_type ParseFrom(pb::ByteString data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static limit_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static limit_type ParseFrom(byte[] data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static limit_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static limit_type ParseFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static limit_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        public static limit_type ParseDelimitedFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
        }
        public static limit_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
        }
        public static limit_type ParseFrom(pb::ICodedInputStream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static limit_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        /// <summary>
        /// With no lists to freeze, this only returns the instance; immutability comes from the
        /// private fields having no setters on the message itself.
        /// </summary>
        private limit_type MakeReadOnly() {
          return this;
        }

        public static Builder CreateBuilder() { return new Builder(); }
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(limit_type prototype) {
          return new Builder(prototype);
        }

        /// <summary>
        /// Forces the SwitcherInputSettings type to initialize first, the same as for the outer
        /// message.
        /// </summary>
        static limit_type() {
          object.ReferenceEquals(SwitcherInputSettings.Descriptor, null);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed partial class Builder : pb::GeneratedBuilderLite<limit_type, Builder> {
          private bool resultIsReadOnly;
          private limit_type result;
          
          protected override Builder ThisBuilder {
            get { return this; }
          }
          /// <summary>
          /// Starts by sharing the empty default and copies only when the first change is made.
          /// </summary>
          public Builder() {
            result = DefaultInstance;
            resultIsReadOnly = true;
          }
          internal Builder(limit_type cloneFrom) {
            result = cloneFrom;
            resultIsReadOnly = true;
          }

          /// <summary>
          /// Copy-on-write step: replaces the shared instance with a new one and merges the old
          /// values into it, so a built or default instance is never changed.
          /// </summary>
          private limit_type PrepareBuilder() {
            if (resultIsReadOnly) {
              limit_type original = result;
              result = new limit_type();
              resultIsReadOnly = false;
              MergeFrom(original);
            }
            return result;
          }
          
          public override bool IsInitialized {
            get { return result.IsInitialized; }
          }
          
          protected override limit_type MessageBeingBuilt {
            get { return PrepareBuilder(); }
          }

          /// <summary>
          /// Goes back to the shared default, which drops every set field at once.
          /// </summary>
          public override Builder Clear() {
            result = DefaultInstance;
            resultIsReadOnly = true;
            return this;
          }

          /// <summary>
          /// A shared result may be reused as it is. A writable one is copied so that the two
          /// builders stay independent.
          /// </summary>
          public override Builder Clone() {
            if (resultIsReadOnly) {
              return new Builder(result);
            } else {
              return new Builder().MergeFrom(result);
            }
          }

          public override limit_type DefaultInstanceForType {
            get { return limit_type.DefaultInstance; }
          }
          
          /// <summary>
          /// Marks the result as shared, so a later edit on this builder copies it and does not
          /// change the message already returned.
          /// </summary>
          public override limit_type BuildPartial() {
            if (resultIsReadOnly) {
              return result;
            }
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }
          
          /// <summary>
          /// Only limit_type messages take the typed merge; any other message type is left to the
          /// base class.
          /// </summary>
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is limit_type) {
              return MergeFrom((limit_type) other);
            } else {
              base.MergeFrom(other);
              return this;
            }
          }

          /// <summary>
          /// Copies only the fields the other message has set; fields it lacks keep this builder's
          /// values. For example, merging {top=5} into {left=1, top=2} gives {left=1, top=5}.
          /// </summary>
          public override Builder MergeFrom(limit_type other) {
            if (other == limit_type.DefaultInstance) return this;
            PrepareBuilder();
            // Setting through the properties also raises the matching Has flag on the result.
            if (other.HasLeft) {
              Left = other.Left;
            }
            if (other.HasRight) {
              Right = other.Right;
            }
            if (other.HasTop) {
              Top = other.Top;
            }
            if (other.HasBottom) {
              Bottom = other.Bottom;
            }
            return this;
          }
          
          /// <summary>
          /// Parses with no extensions registered.
          /// </summary>
          public override Builder MergeFrom(pb::ICodedInputStream input) {
            return MergeFrom(input, pb::ExtensionRegistry.Empty);
          }
        }
      }
    }
    #endregion
    
  }
  #endregion
  
}

#endregion Designer generated code
