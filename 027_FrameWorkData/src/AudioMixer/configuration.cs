/*
 * Defines read-only protocol buffer messages for an audio mixer setup, each with its own Builder:
 * configuration holds repeated input_stream and output_stream entries, each stream may hold one
 * effects_type, and effects_type holds repeated compressor_type and equalization_type entries, the
 * latter with repeated band_type entries; volume_type is declared inside input_stream. Input
 * enters through the static ParseFrom methods, which feed a fresh Builder whose MergeFrom loop
 * maps wire tags to fields, and BuildPartial then freezes the result. Output leaves through
 * WriteTo, which emits only set scalar fields and non-empty lists, in field-number order. A
 * builder shares a frozen instance until its first change and then copies it, so a message it has
 * handed out is not altered by it afterwards. Each message type's static constructor touches
 * AudioMixerConfiguration.Descriptor before that type is first used.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;
namespace FrameWork.Data.AudioMixer {
  /// <summary>
  /// Root message with no scalar fields, only the two repeated message fields input (number 10) and
  /// outputs (number 20), so its size, equality and hash depend only on the contents and order of
  /// those two lists.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class configuration : pb::GeneratedMessageLite<configuration, configuration.Builder> {
    /// <summary>
    /// Private, so outside code gets instances only from a Builder, a ParseFrom call or
    /// DefaultInstance, and never a mutable one it could change after publication.
    /// </summary>
    private configuration() { }
    /// <summary>
    /// Shared empty instance, frozen once at type initialization; every new Builder starts from it,
    /// Clear returns to it, and MergeFrom treats a reference to it as "nothing to merge".
    /// </summary>
    private static readonly configuration defaultInstance = new configuration().MakeReadOnly();
    /// <summary>
    /// Must stay in ordinal sorted order because MergeFrom looks names up with Array.BinarySearch,
    /// and must stay index-aligned with _configurationFieldTags, since a found index is used
    /// directly into that array.
    /// </summary>
    private static readonly string[] _configurationFieldNames = new string[] { "input", "outputs" };
    /// <summary>
    /// Each tag is (field number &lt;&lt; 3) | wire type: 82 = (10 &lt;&lt; 3) | 2 and 162 = (20
    /// &lt;&lt; 3) | 2, wire type 2 being length-delimited, which is how nested messages are
    /// carried.
    /// </summary>
    private static readonly uint[] _configurationFieldTags = new uint[] { 82, 162 };
    public static configuration DefaultInstance {
      get { return defaultInstance; }
    }

    /// <summary>
    /// Lets the generic base class reach the empty instance of this concrete type without knowing
    /// the type itself.
    /// </summary>
    public override configuration DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    /// <summary>
    /// Gives the generic base class this instance typed as configuration rather than as the base
    /// type.
    /// </summary>
    protected override configuration ThisMessage {
      get { return this; }
    }
    
    public const int InputFieldNumber = 10;
    /// <summary>
    /// Starts as an ordinary mutable list; the owning Builder appends to it directly while it owns
    /// this instance, and MakeReadOnly freezes it when the message is built.
    /// </summary>
    private pbc::PopsicleList<global::FrameWork.Data.AudioMixer.configuration.Types.input_stream> input_ = new pbc::PopsicleList<global::FrameWork.Data.AudioMixer.configuration.Types.input_stream>();
    /// <summary>
    /// Returns the list object itself rather than a copy; on a built message the list is frozen, so
    /// writes through this IList are rejected instead of changing the message.
    /// </summary>
    public scg::IList<global::FrameWork.Data.AudioMixer.configuration.Types.input_stream> InputList {
      get { return input_; }
    }
    public int InputCount {
      get { return input_.Count; }
    }
    /// <summary>
    /// Reads straight from the list, so an index outside 0..InputCount-1 fails in the list indexer.
    /// </summary>
    public global::FrameWork.Data.AudioMixer.configuration.Types.input_stream GetInput(int index) {
      return input_[index];
    }
    
    public const int OutputsFieldNumber = 20;
    /// <summary>
    /// Same life cycle as input_: filled by the Builder, then frozen by MakeReadOnly.
    /// </summary>
    private pbc::PopsicleList<global::FrameWork.Data.AudioMixer.configuration.Types.output_stream> outputs_ = new pbc::PopsicleList<global::FrameWork.Data.AudioMixer.configuration.Types.output_stream>();
    /// <summary>
    /// Exposes the frozen list itself on a built message; nothing is copied on access.
    /// </summary>
    public scg::IList<global::FrameWork.Data.AudioMixer.configuration.Types.output_stream> OutputsList {
      get { return outputs_; }
    }
    public int OutputsCount {
      get { return outputs_.Count; }
    }
    public global::FrameWork.Data.AudioMixer.configuration.Types.output_stream GetOutputs(int index) {
      return outputs_[index];
    }
    
    /// <summary>
    /// No field of this message is required, so any state counts as complete and building never
    /// fails for missing fields.
    /// </summary>
    public override bool IsInitialized {
      get {
        return true;
      }
    }
    /// <summary>
    /// Emits all input entries first, then all outputs, each element as its own length-delimited
    /// record; an empty list writes nothing at all. field_names[0] is "input" and field_names[1] is
    /// "outputs", following the sorted name table. Reading SerializedSize first fills this
    /// message's size cache before its elements are written.
    /// </summary>
    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _configurationFieldNames;
      // Skipping an empty list means a configuration with no streams serializes to zero bytes.
      if (input_.Count > 0) {
        output.WriteMessageArray(10, field_names[0], input_);
      }
      if (outputs_.Count > 0) {
        output.WriteMessageArray(20, field_names[1], outputs_);
      }
    }
    
    /// <summary>
    /// -1 marks "not yet computed"; a real size is never negative, so it cannot clash with a cached
    /// value.
    /// </summary>
    private int memoizedSerializedSize = -1;
    /// <summary>
    /// Sums one tag, one length prefix and the body size per element. Example: two empty inputs
    /// cost 2 bytes each (tag 82 fits in one varint byte, length 0 in one more) and one empty
    /// output costs 3 (tag 162 needs two varint bytes), 7 bytes in all. The cache is never cleared,
    /// so it reflects the lists as they were at the first call.
    /// </summary>
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        foreach (global::FrameWork.Data.AudioMixer.configuration.Types.input_stream element in InputList) {
          size += pb::CodedOutputStream.ComputeMessageSize(10, element);
        }
        foreach (global::FrameWork.Data.AudioMixer.configuration.Types.output_stream element in OutputsList) {
          size += pb::CodedOutputStream.ComputeMessageSize(20, element);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }
    /// <summary>
    /// Starts from the type's hash and XORs in each element's hash; equal messages have equal lists
    /// element by element, so they always produce the same value, as Equals requires.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      foreach (global::FrameWork.Data.AudioMixer.configuration.Types.input_stream i in input_)
        hash ^= i.GetHashCode();
      foreach (global::FrameWork.Data.AudioMixer.configuration.Types.output_stream i in outputs_)
        hash ^= i.GetHashCode();
      return hash;
    }
    
    /// <summary>
    /// Returns false for null or any object that is not a configuration, then compares list lengths
    /// before elements, so the element loops never index past the shorter list. Order matters: [a,
    /// b] and [b, a] are unequal.
    /// </summary>
    public override bool Equals(object obj) {
      configuration other = obj as configuration;
      if (other == null) return false;
        if(input_.Count != other.input_.Count) return false;
      for (int ix=0; ix < input_.Count; ix++)
        if(!input_[ix].Equals(other.input_[ix])) return false;
        if(outputs_.Count != other.outputs_.Count) return false;
      for (int ix=0; ix < outputs_.Count; ix++)
        if(!outputs_[ix].Equals(other.outputs_[ix])) return false;
      return true;
    }

    /// <summary>
    /// Writes the text form of both repeated fields in declaration order, input before outputs.
    /// </summary>
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("input", input_, writer);
      PrintField("outputs", outputs_, writer);
    }
    
    /// <summary>
    /// Every ParseFrom overload follows the same path: a fresh empty builder, one MergeFrom over
    /// the whole input, then BuildParsed to produce the frozen message; repeated fields in the
    /// input are appended in the order they appear.
    /// </summary>
    public static configuration ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    /// <summary>
    /// The registry is passed down to nested reads; no extensions are declared by the messages
    /// shown here.
    /// </summary>
    public static configuration ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// Same path as the ByteString overload, reading from a byte array.
    /// </summary>
    public static configuration ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static configuration ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// Reads the stream as one message body without any length prefix.
    /// </summary>
    public static configuration ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static configuration ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// Reads a varint length prefix first and then exactly that many bytes, so several messages can
    /// follow one another in one stream.
    /// </summary>
    public static configuration ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static configuration ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// Parses from an already positioned coded stream, reading tags until the stream reports no
    /// more.
    /// </summary>
    public static configuration ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static configuration ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// Freezes both lists in place and returns the same instance, so it can be used inline both in
    /// the defaultInstance initializer and in Builder.BuildPartial.
    /// </summary>
    private configuration MakeReadOnly() {
      input_.MakeReadOnly();
      outputs_.MakeReadOnly();
      return this;
    }
    
    /// <summary>
    /// Starts a builder on the shared empty instance; nothing is allocated until the first change.
    /// </summary>
    public static Builder CreateBuilder() { return new Builder(); }
    /// <summary>
    /// The new builder shares this instance and copies it only on its first change, so calling
    /// ToBuilder on a frozen message is cheap and leaves it untouched.
    /// </summary>
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    /// <summary>
    /// Same as ToBuilder, for any given prototype instance.
    /// </summary>
    public static Builder CreateBuilder(configuration prototype) {
      return new Builder(prototype);
    }
    
    /// <summary>
    /// Copy-on-write builder: result is either a shared frozen instance (resultIsReadOnly true) or
    /// a private instance this builder alone may change; every mutator calls PrepareBuilder first
    /// to make sure it holds the latter.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class Builder : pb::GeneratedBuilderLite<configuration, Builder> {
      /// <summary>
      /// True while result is shared with someone else (DefaultInstance, a prototype, or a message
      /// already returned by BuildPartial) and must not be written to.
      /// </summary>
      private bool resultIsReadOnly;
      private configuration result;  
      
      protected override Builder ThisBuilder {
        get { return this; }
      }
      
      /// <summary>
      /// Points at the shared default and marks it read-only, so a builder that is never changed
      /// costs no allocation.
      /// </summary>
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      
      /// <summary>
      /// Shares the prototype; marking it read-only guarantees the prototype is copied before any
      /// change and is never mutated through this builder.
      /// </summary>
      internal Builder(configuration cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }
      
      /// <summary>
      /// If result is shared, swaps in a fresh instance and copies the old contents into it. The
      /// flag is cleared before MergeFrom(original) because MergeFrom itself calls PrepareBuilder;
      /// with the flag already false that inner call returns at once instead of copying again. When
      /// original is DefaultInstance, MergeFrom returns immediately and the fresh empty instance is
      /// kept as is.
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
      
      /// <summary>
      /// Reads result without copying it.
      /// </summary>
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      
      /// <summary>
      /// Routes through PrepareBuilder so base-class code that changes the message being built
      /// always works on a private copy, never on a shared one.
      /// </summary>
      protected override configuration MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }
      
      /// <summary>
      /// Drops the current contents by pointing back at the shared default; a message returned
      /// earlier by BuildPartial is not affected, because it is no longer owned by this builder.
      /// </summary>
      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }
      
      /// <summary>
      /// A read-only result can be shared by both builders, since each copies before changing; a
      /// private result is copied into a fresh builder so the two builders never write to the same
      /// instance.
      /// </summary>
      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }
      
      public override configuration DefaultInstanceForType {
        get { return global::FrameWork.Data.AudioMixer.configuration.DefaultInstance; }
      }
      
      /// <summary>
      /// Freezes result and marks it shared, so the next change through this builder copies first
      /// and the returned message stays as it is. If result is already shared (for example a
      /// builder that was never changed), that same instance is returned without freezing anything.
      /// </summary>
      public override configuration BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      
      /// <summary>
      /// Sends a configuration to the typed overload; any other message type is left to the base
      /// class.
      /// </summary>
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is configuration) {
          return MergeFrom((configuration) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      /// <summary>
      /// A reference equal to DefaultInstance is skipped before any copying. Lists from other are
      /// appended, never replacing what is here: a builder holding two inputs merged with a message
      /// holding one ends with three, in the order first, second, then other's.
      /// </summary>
      public override Builder MergeFrom(configuration other) {
        if (other == global::FrameWork.Data.AudioMixer.configuration.DefaultInstance) return this;
        PrepareBuilder();
        // The count check avoids calling into the list when there is nothing to add.
        if (other.input_.Count != 0) {
          result.input_.Add(other.input_);
        }
        if (other.outputs_.Count != 0) {
          result.outputs_.Add(other.outputs_);
        }
        return this;
      }
      
      /// <summary>
      /// Plain stream form of the parse, with an empty extension registry.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      /// <summary>
      /// Reads tag after tag until the input reports its end, adding each recognized element to
      /// result's lists in arrival order; an unknown field is handed to ParseUnknownField and
      /// parsing continues. It returns early on an end-group tag, so a message read inside a group
      /// stops at its group's end.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        // Parsing writes straight into result, so it must first be a private copy.
        PrepareBuilder();
        uint tag;
        string field_name;
        // ReadTag returns false once the input is exhausted, which is the normal way out of the
        // loop.
        while (input.ReadTag(out tag, out field_name)) {
          // Readers that identify fields by name report tag 0 together with the name; the name is
          // mapped to its wire tag here so the switch below handles both kinds of reader alike.
          if(tag == 0 && field_name != null) {
            // A non-negative index means the name was found; the index then selects the matching
            // entry of the parallel tag table.
            int field_ordinal = global::System.Array.BinarySearch(_configurationFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _configurationFieldTags[field_ordinal];
            else {
              // An unrecognized name is passed on as unknown and the loop moves to the next field
              // without reaching the switch.
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            // A zero tag left after name mapping means neither a numeric tag nor a usable name was
            // read, so the input is rejected as malformed.
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              // An end-group tag closes the enclosing group, so parsing of this message stops here
              // and control returns to the caller that opened the group.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              // Anything else is a field this message does not declare; it is passed on rather
              // than rejected, so newer data with extra fields still parses.
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              break;
            }
            // Tag 82 is field 10, input; ReadMessageArray parses one or more elements starting
            // from this tag and appends them to result.input_.
            case 82: {
              input.ReadMessageArray(tag, field_name, result.input_, global::FrameWork.Data.AudioMixer.configuration.Types.input_stream.DefaultInstance, extensionRegistry);
              break;
            }
            // Tag 162 is field 20, outputs; elements are appended the same way as for input.
            case 162: {
              input.ReadMessageArray(tag, field_name, result.outputs_, global::FrameWork.Data.AudioMixer.configuration.Types.output_stream.DefaultInstance, extensionRegistry);
              break;
            }
          }
        }
        return this;
      }
      
      
      /// <summary>
      /// Forces a private copy and then returns the live list, so anything added through it lands
      /// directly in the message being built; items added this way skip the null check that
      /// AddInput performs.
      /// </summary>
      public pbc::IPopsicleList<global::FrameWork.Data.AudioMixer.configuration.Types.input_stream> InputList {
        get { return PrepareBuilder().input_; }
      }
      /// <summary>
      /// Reads result without copying, so asking for the count never triggers a copy.
      /// </summary>
      public int InputCount {
        get { return result.InputCount; }
      }
      /// <summary>
      /// Reads from result directly; no copy is made for reads.
      /// </summary>
      public global::FrameWork.Data.AudioMixer.configuration.Types.input_stream GetInput(int index) {
        return result.GetInput(index);
      }
      /// <summary>
      /// The null check runs before PrepareBuilder, so a rejected call leaves the builder exactly
      /// as it was; index must be within 0..InputCount-1.
      /// </summary>
      public Builder SetInput(int index, global::FrameWork.Data.AudioMixer.configuration.Types.input_stream value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.input_[index] = value;
        return this;
      }
      /// <summary>
      /// Build() freezes the sub-builder's current result and stores that frozen message; later
      /// changes to the sub-builder copy first and so do not reach this list.
      /// </summary>
      public Builder SetInput(int index, global::FrameWork.Data.AudioMixer.configuration.Types.input_stream.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.input_[index] = builderForValue.Build();
        return this;
      }     
      /// <summary>
      /// Appends one element; the value is stored by reference, which is sound because messages
      /// cannot be changed after they are built.
      /// </summary>
      public Builder AddInput(global::FrameWork.Data.AudioMixer.configuration.Types.input_stream value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.input_.Add(value);
        return this;
      }
      /// <summary>
      /// Same as the value overload, but builds the element from the given sub-builder first.
      /// </summary>
      public Builder AddInput(global::FrameWork.Data.AudioMixer.configuration.Types.input_stream.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.input_.Add(builderForValue.Build());
        return this;
      }
      /// <summary>
      /// Appends every item of values in enumeration order after the existing elements.
      /// </summary>
      public Builder AddRangeInput(scg::IEnumerable<global::FrameWork.Data.AudioMixer.configuration.Types.input_stream> values) {
        PrepareBuilder();
        result.input_.Add(values);
        return this;
      }
      /// <summary>
      /// Empties only this builder's private copy; a message built earlier keeps its own frozen
      /// list.
      /// </summary>
      public Builder ClearInput() {
        PrepareBuilder();
        result.input_.Clear();
        return this;
      }
      
      /// <summary>
      /// Live output list of the private copy, with the same caveat as InputList about bypassing
      /// the null check.
      /// </summary>
      public pbc::IPopsicleList<global::FrameWork.Data.AudioMixer.configuration.Types.output_stream> OutputsList {
        get { return PrepareBuilder().outputs_; }
      }
      /// <summary>
      /// Reading the count does not copy result.
      /// </summary>
      public int OutputsCount {
        get { return result.OutputsCount; }
      }
      public global::FrameWork.Data.AudioMixer.configuration.Types.output_stream GetOutputs(int index) {
        return result.GetOutputs(index);
      }
      /// <summary>
      /// Replaces the element at index; the null check comes first so a failed call changes
      /// nothing.
      /// </summary>
      public Builder SetOutputs(int index, global::FrameWork.Data.AudioMixer.configuration.Types.output_stream value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.outputs_[index] = value;
        return this;
      }
      /// <summary>
      /// Stores the frozen output of builderForValue.Build(), not the sub-builder itself.
      /// </summary>
      public Builder SetOutputs(int index, global::FrameWork.Data.AudioMixer.configuration.Types.output_stream.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.outputs_[index] = builderForValue.Build();
        return this;
      }     
      /// <summary>
      /// Appends one output element after the existing ones.
      /// </summary>
      public Builder AddOutputs(global::FrameWork.Data.AudioMixer.configuration.Types.output_stream value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.outputs_.Add(value);
        return this;
      }
      public Builder AddOutputs(global::FrameWork.Data.AudioMixer.configuration.Types.output_stream.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.outputs_.Add(builderForValue.Build());
        return this;
      }
      /// <summary>
      /// Appends all given outputs in their enumeration order.
      /// </summary>
      public Builder AddRangeOutputs(scg::IEnumerable<global::FrameWork.Data.AudioMixer.configuration.Types.output_stream> values) {
        PrepareBuilder();
        result.outputs_.Add(values);
        return this;
      }
      /// <summary>
      /// Removes every output element from the private copy only.
      /// </summary>
      public Builder ClearOutputs() {
        PrepareBuilder();
        result.outputs_.Clear();
        return this;
      }
    }
    /// <summary>
    /// Touching AudioMixerConfiguration.Descriptor makes that class's static initialization run
    /// before this type is used; the comparison result itself is discarded.
    /// </summary>
    static configuration() {
      object.ReferenceEquals(global::FrameWork.Data.AudioMixer.AudioMixerConfiguration.Descriptor, null);
    }
    #region Nested types
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static class Types {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed class input_stream : pb::GeneratedMessageLite<input_stream, input_stream.Builder> {
        private input_stream() { }
        private static readonly input_stream defaultInstance = new input_stream().MakeReadOnly();
        /// <summary>
        /// One name only, so the binary search in MergeFrom is a single comparison; the table must
        /// still stay sorted and aligned with the tags if fields are added.
        /// </summary>
        private static readonly string[] _inputStreamFieldNames = new string[] { "effects" };
        /// <summary>
        /// 802 = (100 &lt;&lt; 3) | 2: field 100, length-delimited; being at least 128 it takes two
        /// varint bytes on the wire.
        /// </summary>
        private static readonly uint[] _inputStreamFieldTags = new uint[] { 802 };
        public static input_stream DefaultInstance {
          get { return defaultInstance; }
        }

        public override input_stream DefaultInstanceForType {
          get { return DefaultInstance; }
        }

        protected override input_stream ThisMessage {
          get { return this; }
        }

        #region Nested types
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static class Types {
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          public sealed class volume_type : pb::GeneratedMessageLite<volume_type, volume_type.Builder> {
            private volume_type() { }
            private static readonly volume_type defaultInstance = new volume_type().MakeReadOnly();
            /// <summary>
            /// Sorted ordinally for the binary search in MergeFrom; WriteTo picks names by index
            /// into this order, for example index 1 for input_channel and index 3 for
            /// output_channel.
            /// </summary>
            private static readonly string[] _volumeTypeFieldNames = new string[] { "current_level", "input_channel", "level_speed", "output_channel", "target_level" };
            /// <summary>
            /// Aligned with the sorted names: 245 = (30 &lt;&lt; 3) | 5, 80 = (10 &lt;&lt; 3) | 0,
            /// 405 = (50 &lt;&lt; 3) | 5, 160 = (20 &lt;&lt; 3) | 0, 325 = (40 &lt;&lt; 3) | 5;
            /// wire type 0 is a varint for the ints and 5 is a fixed 32-bit value for the floats.
            /// </summary>
            private static readonly uint[] _volumeTypeFieldTags = new uint[] { 245, 80, 405, 160, 325 };
            public static volume_type DefaultInstance {
              get { return defaultInstance; }
            }

            public override volume_type DefaultInstanceForType {
              get { return DefaultInstance; }
            }

            protected override volume_type ThisMessage {
              get { return this; }
            }

            public const int InputChannelFieldNumber = 10;
            /// <summary>
            /// Set by the builder or by parsing; it decides whether InputChannel is written, hashed
            /// and compared.
            /// </summary>
            private bool hasInputChannel;
            /// <summary>
            /// Defaults to 0 when never set.
            /// </summary>
            private int inputChannel_;
            public bool HasInputChannel {
              get { return hasInputChannel; }
            }
            public int InputChannel {
              get { return inputChannel_; }
            }

            public const int OutputChannelFieldNumber = 20;
            private bool hasOutputChannel;
            /// <summary>
            /// Default 1, unlike the other fields; an unset OutputChannel still reads as 1 while
            /// HasOutputChannel is false, and ClearOutputChannel restores this same 1.
            /// </summary>
            private int outputChannel_ = 1;
            public bool HasOutputChannel {
              get { return hasOutputChannel; }
            }
            public int OutputChannel {
              get { return outputChannel_; }
            }

            public const int CurrentLevelFieldNumber = 30;
            private bool hasCurrentLevel;
            /// <summary>
            /// Floats default to 0 when unset; the same holds for targetLevel_ and levelSpeed_
            /// below.
            /// </summary>
            private float currentLevel_;
            public bool HasCurrentLevel {
              get { return hasCurrentLevel; }
            }
            public float CurrentLevel {
              get { return currentLevel_; }
            }

            public const int TargetLevelFieldNumber = 40;
            private bool hasTargetLevel;
            private float targetLevel_;
            public bool HasTargetLevel {
              get { return hasTargetLevel; }
            }
            public float TargetLevel {
              get { return targetLevel_; }
            }

            public const int LevelSpeedFieldNumber = 50;
            private bool hasLevelSpeed;
            private float levelSpeed_;
            public bool HasLevelSpeed {
              get { return hasLevelSpeed; }
            }
            public float LevelSpeed {
              get { return levelSpeed_; }
            }

            /// <summary>
            /// No field is required, so an instance with no field set still counts as complete.
            /// </summary>
            public override bool IsInitialized {
              get {
                return true;
              }
            }
            
            /// <summary>
            /// Writes only fields whose has-flag is true, in field-number order; a field set
            /// explicitly to its default is still written. Names come from the sorted table: index
            /// 1 input_channel, 3 output_channel, 0 current_level, 4 target_level, 2 level_speed.
            /// </summary>
            public override void WriteTo(pb::ICodedOutputStream output) {
              int size = SerializedSize;
              string[] field_names = _volumeTypeFieldNames;
              if (hasInputChannel) {
                output.WriteInt32(10, field_names[1], InputChannel);
              }
              if (hasOutputChannel) {
                output.WriteInt32(20, field_names[3], OutputChannel);
              }
              if (hasCurrentLevel) {
                output.WriteFloat(30, field_names[0], CurrentLevel);
              }
              if (hasTargetLevel) {
                output.WriteFloat(40, field_names[4], TargetLevel);
              }
              if (hasLevelSpeed) {
                output.WriteFloat(50, field_names[2], LevelSpeed);
              }
            }
            
            private int memoizedSerializedSize = -1;
            /// <summary>
            /// Adds tag plus value size for each present field. Example: InputChannel 5 costs 2
            /// bytes (tag 80 is one varint byte, 5 is one more) and CurrentLevel 0.5 costs 6 (tag
            /// 245 takes two bytes, a float four), 8 bytes together. A negative int32 such as -1 is
            /// sign-extended to a 10-byte varint, so InputChannel -1 alone would cost 11.
            /// </summary>
            public override int SerializedSize {
              get {
                int size = memoizedSerializedSize;
                if (size != -1) return size;
                
                size = 0;
                if (hasInputChannel) {
                  size += pb::CodedOutputStream.ComputeInt32Size(10, InputChannel);
                }
                if (hasOutputChannel) {
                  size += pb::CodedOutputStream.ComputeInt32Size(20, OutputChannel);
                }
                if (hasCurrentLevel) {
                  size += pb::CodedOutputStream.ComputeFloatSize(30, CurrentLevel);
                }
                if (hasTargetLevel) {
                  size += pb::CodedOutputStream.ComputeFloatSize(40, TargetLevel);
                }
                if (hasLevelSpeed) {
                  size += pb::CodedOutputStream.ComputeFloatSize(50, LevelSpeed);
                }
                memoizedSerializedSize = size;
                return size;
              }
            }
            /// <summary>
            /// Only present fields contribute, matching Equals, which ignores the values of absent
            /// fields.
            /// </summary>
            public override int GetHashCode() {
              int hash = GetType().GetHashCode();
              if (hasInputChannel) hash ^= inputChannel_.GetHashCode();
              if (hasOutputChannel) hash ^= outputChannel_.GetHashCode();
              if (hasCurrentLevel) hash ^= currentLevel_.GetHashCode();
              if (hasTargetLevel) hash ^= targetLevel_.GetHashCode();
              if (hasLevelSpeed) hash ^= levelSpeed_.GetHashCode();
              return hash;
            }
            
            /// <summary>
            /// A has-flag mismatch makes the messages unequal even when the getters agree:
            /// OutputChannel set explicitly to 1 differs from OutputChannel left unset, though both
            /// read as 1. Floats use float.Equals, under which NaN equals NaN.
            /// </summary>
            public override bool Equals(object obj) {
              volume_type other = obj as volume_type;
              if (other == null) return false;
              if (hasInputChannel != other.hasInputChannel || (hasInputChannel && !inputChannel_.Equals(other.inputChannel_))) return false;
              if (hasOutputChannel != other.hasOutputChannel || (hasOutputChannel && !outputChannel_.Equals(other.outputChannel_))) return false;
              if (hasCurrentLevel != other.hasCurrentLevel || (hasCurrentLevel && !currentLevel_.Equals(other.currentLevel_))) return false;
              if (hasTargetLevel != other.hasTargetLevel || (hasTargetLevel && !targetLevel_.Equals(other.targetLevel_))) return false;
              if (hasLevelSpeed != other.hasLevelSpeed || (hasLevelSpeed && !levelSpeed_.Equals(other.levelSpeed_))) return false;
              return true;
            }

            /// <summary>
            /// Hands each field's has-flag to the printer together with its value, in field-number
            /// order.
            /// </summary>
            public override void PrintTo(global::System.IO.TextWriter writer) {
              PrintField("input_channel", hasInputChannel, inputChannel_, writer);
              PrintField("output_channel", hasOutputChannel, outputChannel_, writer);
              PrintField("current_level", hasCurrentLevel, currentLevel_, writer);
              PrintField("target_level", hasTargetLevel, targetLevel_, writer);
              PrintField("level_speed", hasLevelSpeed, levelSpeed_, writer);
            }
            
            /// <summary>
            /// Each overload builds a fresh builder, merges the whole input and freezes the result;
            /// a field appearing twice keeps its last value.
            /// </summary>
            public static volume_type ParseFrom(pb::ByteString data) {
              return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
            }
            public static volume_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
              return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
            }
            public static volume_type ParseFrom(byte[] data) {
              return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
            }
            public static volume_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
              return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
            }
            public static volume_type ParseFrom(global::System.IO.Stream input) {
              return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
            }
            public static volume_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
              return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
            }
            /// <summary>
            /// Reads a length prefix first so several messages can be stored back to back in one
            /// stream.
            /// </summary>
            public static volume_type ParseDelimitedFrom(global::System.IO.Stream input) {
              return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
            }
            public static volume_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
              return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
            }
            public static volume_type ParseFrom(pb::ICodedInputStream input) {
              return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
            }
            public static volume_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
              return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
            }
            /// <summary>
            /// There are no lists to freeze; scalar fields are only written by a builder that owns
            /// this instance and copies it once it has been built.
            /// </summary>
            private volume_type MakeReadOnly() {
              return this;
            }
            
            /// <summary>
            /// The new builder holds the shared empty instance until its first change.
            /// </summary>
            public static Builder CreateBuilder() { return new Builder(); }
            /// <summary>
            /// Starts a builder over this message; the message is copied only on the first change.
            /// </summary>
            public override Builder ToBuilder() { return CreateBuilder(this); }
            public override Builder CreateBuilderForType() { return new Builder(); }
            public static Builder CreateBuilder(volume_type prototype) {
              return new Builder(prototype);
            }
            
            /// <summary>
            /// Same copy-on-write scheme as the other builders: result stays shared until a setter,
            /// Clear*, or MergeFrom needs a private copy.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public sealed class Builder : pb::GeneratedBuilderLite<volume_type, Builder> {
              private bool resultIsReadOnly;
              private volume_type result;  
              
              protected override Builder ThisBuilder {
                get { return this; }
              }
              
              public Builder() {
                result = DefaultInstance;
                resultIsReadOnly = true;
              }
              
              /// <summary>
              /// Shares the prototype and marks it read-only so it is copied before any change.
              /// </summary>
              internal Builder(volume_type cloneFrom) {
                result = cloneFrom;
                resultIsReadOnly = true;
              }
              
              /// <summary>
              /// Copies only the fields whose has-flag is set in the original, through the
              /// builder's setters, so the copy carries the same has-flags and values.
              /// </summary>
              private volume_type PrepareBuilder() {
                if (resultIsReadOnly) {
                  volume_type original = result;
                  result = new volume_type();
                  resultIsReadOnly = false;
                  MergeFrom(original);
                }
                return result;
              }
              
              public override bool IsInitialized {
                get { return result.IsInitialized; }
              }
              
              protected override volume_type MessageBeingBuilt {
                get { return PrepareBuilder(); }
              }
              
              /// <summary>
              /// Returns to the shared empty instance without copying or allocating.
              /// </summary>
              public override Builder Clear() {
                result = DefaultInstance;
                resultIsReadOnly = true;
                return this;
              }
              
              /// <summary>
              /// A private result is copied into the new builder so the two builders never write to
              /// one instance.
              /// </summary>
              public override Builder Clone() {
                if (resultIsReadOnly) {
                  return new Builder(result);
                } else {
                  return new Builder().MergeFrom(result);
                }
              }
              
              public override volume_type DefaultInstanceForType {
                get { return global::FrameWork.Data.AudioMixer.configuration.Types.input_stream.Types.volume_type.DefaultInstance; }
              }
              
              /// <summary>
              /// Freezes and hands out the instance; the next change through this builder copies it
              /// first.
              /// </summary>
              public override volume_type BuildPartial() {
                if (resultIsReadOnly) {
                  return result;
                }
                resultIsReadOnly = true;
                return result.MakeReadOnly();
              }
              
              public override Builder MergeFrom(pb::IMessageLite other) {
                if (other is volume_type) {
                  return MergeFrom((volume_type) other);
                } else {
                  base.MergeFrom(other);
                  return this;
                }
              }
              
              /// <summary>
              /// Fields present in other overwrite the same fields here; absent fields leave what
              /// is here. Example: a builder with InputChannel 2 merged with a message holding only
              /// TargetLevel 0.8 ends with InputChannel 2 and TargetLevel 0.8.
              /// </summary>
              public override Builder MergeFrom(volume_type other) {
                if (other == global::FrameWork.Data.AudioMixer.configuration.Types.input_stream.Types.volume_type.DefaultInstance) return this;
                PrepareBuilder();
                if (other.HasInputChannel) {
                  InputChannel = other.InputChannel;
                }
                if (other.HasOutputChannel) {
                  OutputChannel = other.OutputChannel;
                }
                if (other.HasCurrentLevel) {
                  CurrentLevel = other.CurrentLevel;
                }
                if (other.HasTargetLevel) {
                  TargetLevel = other.TargetLevel;
                }
                if (other.HasLevelSpeed) {
                  LevelSpeed = other.LevelSpeed;
                }
                return this;
              }
              
              public override Builder MergeFrom(pb::ICodedInputStream input) {
                return MergeFrom(input, pb::ExtensionRegistry.Empty);
              }
              
              /// <summary>
              /// Each scalar case reads straight into result's field by reference, and the Read
              /// call's return value becomes the has-flag; if a field appears twice, the later
              /// value overwrites the earlier one.
              /// </summary>
              public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
                PrepareBuilder();
                uint tag;
                string field_name;
                while (input.ReadTag(out tag, out field_name)) {
                  // Maps a field name to its wire tag, as in the other messages, so named and
                  // numbered input share the switch below.
                  if(tag == 0 && field_name != null) {
                    int field_ordinal = global::System.Array.BinarySearch(_volumeTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
                    if(field_ordinal >= 0)
                      tag = _volumeTypeFieldTags[field_ordinal];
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
                    case 80: {
                      // Tag 80 is field 10 as a varint int32.
                      result.hasInputChannel = input.ReadInt32(ref result.inputChannel_);
                      break;
                    }
                    case 160: {
                      result.hasOutputChannel = input.ReadInt32(ref result.outputChannel_);
                      break;
                    }
                    case 245: {
                      // Tag 245 is field 30 as a fixed 32-bit float.
                      result.hasCurrentLevel = input.ReadFloat(ref result.currentLevel_);
                      break;
                    }
                    case 325: {
                      result.hasTargetLevel = input.ReadFloat(ref result.targetLevel_);
                      break;
                    }
                    case 405: {
                      result.hasLevelSpeed = input.ReadFloat(ref result.levelSpeed_);
                      break;
                    }
                  }
                }
                return this;
              }
              
              
              /// <summary>
              /// Reads the flag from result without forcing a copy.
              /// </summary>
              public bool HasInputChannel {
                get { return result.hasInputChannel; }
              }
              /// <summary>
              /// The setter goes through SetInputChannel, so assigning the property also sets the
              /// has-flag.
              /// </summary>
              public int InputChannel {
                get { return result.InputChannel; }
                set { SetInputChannel(value); }
              }
              /// <summary>
              /// Copies first if needed, then records both the flag and the value.
              /// </summary>
              public Builder SetInputChannel(int value) {
                PrepareBuilder();
                result.hasInputChannel = true;
                result.inputChannel_ = value;
                return this;
              }
              /// <summary>
              /// Clears the flag and puts back 0, the field's initial value, so a cleared field
              /// reads like one never set.
              /// </summary>
              public Builder ClearInputChannel() {
                PrepareBuilder();
                result.hasInputChannel = false;
                result.inputChannel_ = 0;
                return this;
              }
              
              public bool HasOutputChannel {
                get { return result.hasOutputChannel; }
              }
              public int OutputChannel {
                get { return result.OutputChannel; }
                set { SetOutputChannel(value); }
              }
              /// <summary>
              /// Marks output_channel present even when value equals the default 1, so it will be
              /// written and compared.
              /// </summary>
              public Builder SetOutputChannel(int value) {
                PrepareBuilder();
                result.hasOutputChannel = true;
                result.outputChannel_ = value;
                return this;
              }
              /// <summary>
              /// Restores 1 rather than 0 so a cleared OutputChannel reads the same as on a fresh
              /// instance.
              /// </summary>
              public Builder ClearOutputChannel() {
                PrepareBuilder();
                result.hasOutputChannel = false;
                result.outputChannel_ = 1;
                return this;
              }
              
              public bool HasCurrentLevel {
                get { return result.hasCurrentLevel; }
              }
              public float CurrentLevel {
                get { return result.CurrentLevel; }
                set { SetCurrentLevel(value); }
              }
              /// <summary>
              /// Any float is accepted; no range is checked here.
              /// </summary>
              public Builder SetCurrentLevel(float value) {
                PrepareBuilder();
                result.hasCurrentLevel = true;
                result.currentLevel_ = value;
                return this;
              }
              /// <summary>
              /// Resets to 0 and drops the flag; TargetLevel and LevelSpeed below clear the same
              /// way.
              /// </summary>
              public Builder ClearCurrentLevel() {
                PrepareBuilder();
                result.hasCurrentLevel = false;
                result.currentLevel_ = 0F;
                return this;
              }
              
              public bool HasTargetLevel {
                get { return result.hasTargetLevel; }
              }
              public float TargetLevel {
                get { return result.TargetLevel; }
                set { SetTargetLevel(value); }
              }
              public Builder SetTargetLevel(float value) {
                PrepareBuilder();
                result.hasTargetLevel = true;
                result.targetLevel_ = value;
                return this;
              }
              public Builder ClearTargetLevel() {
                PrepareBuilder();
                result.hasTargetLevel = false;
                result.targetLevel_ = 0F;
                return this;
              }
              
              public bool HasLevelSpeed {
                get { return result.hasLevelSpeed; }
              }
              public float LevelSpeed {
                get { return result.LevelSpeed; }
                set { SetLevelSpeed(value); }
              }
              public Builder SetLevelSpeed(float value) {
                PrepareBuilder();
                result.hasLevelSpeed = true;
                result.levelSpeed_ = value;
                return this;
              }
              public Builder ClearLevelSpeed() {
                PrepareBuilder();
                result.hasLevelSpeed = false;
                result.levelSpeed_ = 0F;
                return this;
              }
            }
            /// <summary>
            /// Makes the descriptor holder initialize before volume_type is first used; the
            /// comparison result is discarded.
            /// </summary>
            static volume_type() {
              object.ReferenceEquals(global::FrameWork.Data.AudioMixer.AudioMixerConfiguration.Descriptor, null);
            }
          }
        }
        #endregion
      
        /// <summary>
        /// Field number 100 is the only field; its wire tag is 802.
        /// </summary>
        public const int EffectsFieldNumber = 100;
        /// <summary>
        /// Tells a set effects value apart from an absent one, since the getter never returns null.
        /// </summary>
        private bool hasEffects;
        /// <summary>
        /// Null until set; stays null after ClearEffects.
        /// </summary>
        private global::FrameWork.Data.AudioMixer.configuration.Types.effects_type effects_;
        public bool HasEffects {
          get { return hasEffects; }
        }
        /// <summary>
        /// Falls back to the empty effects_type when the field is null, so callers can read nested
        /// lists without a null check.
        /// </summary>
        public global::FrameWork.Data.AudioMixer.configuration.Types.effects_type Effects {
          get { return effects_ ?? global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.DefaultInstance; }
        }

        /// <summary>
        /// No required fields, so any instance is complete.
        /// </summary>
        public override bool IsInitialized {
          get {
            return true;
          }
        }
        
        /// <summary>
        /// Writes field 100 only when hasEffects is true; an explicitly set empty effects_type is
        /// still written as a zero-length record.
        /// </summary>
        public override void WriteTo(pb::ICodedOutputStream output) {
          int size = SerializedSize;
          string[] field_names = _inputStreamFieldNames;
          if (hasEffects) {
            output.WriteMessage(100, field_names[0], Effects);
          }
        }
        
        private int memoizedSerializedSize = -1;
        /// <summary>
        /// Counts tag, length prefix and body. Example: an effects value holding one compressor
        /// with only Enabled set has a body of 4 bytes (tag 82 one byte, length one byte, body 2),
        /// so this field costs 2 + 1 + 4 = 7 bytes.
        /// </summary>
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;
            
            size = 0;
            if (hasEffects) {
              size += pb::CodedOutputStream.ComputeMessageSize(100, Effects);
            }
            memoizedSerializedSize = size;
            return size;
          }
        }
        /// <summary>
        /// Reads effects_ directly; when hasEffects is true the field has been given a non-null
        /// message by a setter, a merge or the parser.
        /// </summary>
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
          if (hasEffects) hash ^= effects_.GetHashCode();
          return hash;
        }
        
        public override bool Equals(object obj) {
          input_stream other = obj as input_stream;
          if (other == null) return false;
          // Compares the nested effects value by content, recursing into its lists.
          if (hasEffects != other.hasEffects || (hasEffects && !effects_.Equals(other.effects_))) return false;
          return true;
        }

        /// <summary>
        /// Passes the has-flag so the printer can leave out an absent effects field.
        /// </summary>
        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("effects", hasEffects, effects_, writer);
        }
        
        /// <summary>
        /// Each overload parses into a fresh builder; two effects records in one input are merged,
        /// not replaced.
        /// </summary>
        public static input_stream ParseFrom(pb::ByteString data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static input_stream ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static input_stream ParseFrom(byte[] data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static input_stream ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static input_stream ParseFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static input_stream ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        /// <summary>
        /// Expects a varint length prefix before the message body.
        /// </summary>
        public static input_stream ParseDelimitedFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
        }
        public static input_stream ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
        }
        public static input_stream ParseFrom(pb::ICodedInputStream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static input_stream ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        /// <summary>
        /// Nothing to freeze: the only field refers to a message that is already frozen.
        /// </summary>
        private input_stream MakeReadOnly() {
          return this;
        }
        
        /// <summary>
        /// The builder shares the empty instance until first changed.
        /// </summary>
        public static Builder CreateBuilder() { return new Builder(); }
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(input_stream prototype) {
          return new Builder(prototype);
        }
        
        /// <summary>
        /// Copy-on-write builder for input_stream, following the same rules as the other builders.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed class Builder : pb::GeneratedBuilderLite<input_stream, Builder> {
          private bool resultIsReadOnly;
          private input_stream result;  
          
          protected override Builder ThisBuilder {
            get { return this; }
          }
          
          public Builder() {
            result = DefaultInstance;
            resultIsReadOnly = true;
          }
          
          /// <summary>
          /// Shares the prototype as read-only until the first change.
          /// </summary>
          internal Builder(input_stream cloneFrom) {
            result = cloneFrom;
            resultIsReadOnly = true;
          }
          
          /// <summary>
          /// After the swap, MergeFrom(original) reaches MergeEffects on a copy whose hasEffects is
          /// false, so the original effects reference is stored as is, without rebuilding it.
          /// </summary>
          private input_stream PrepareBuilder() {
            if (resultIsReadOnly) {
              input_stream original = result;
              result = new input_stream();
              resultIsReadOnly = false;
              MergeFrom(original);
            }
            return result;
          }
          
          public override bool IsInitialized {
            get { return result.IsInitialized; }
          }
          
          protected override input_stream MessageBeingBuilt {
            get { return PrepareBuilder(); }
          }
          
          /// <summary>
          /// Points back at the shared empty instance.
          /// </summary>
          public override Builder Clear() {
            result = DefaultInstance;
            resultIsReadOnly = true;
            return this;
          }
          
          /// <summary>
          /// Copies a private result into the new builder; a shared one is shared again.
          /// </summary>
          public override Builder Clone() {
            if (resultIsReadOnly) {
              return new Builder(result);
            } else {
              return new Builder().MergeFrom(result);
            }
          }
          
          public override input_stream DefaultInstanceForType {
            get { return global::FrameWork.Data.AudioMixer.configuration.Types.input_stream.DefaultInstance; }
          }
          
          /// <summary>
          /// Freezes and returns result, leaving later changes to go to a copy.
          /// </summary>
          public override input_stream BuildPartial() {
            if (resultIsReadOnly) {
              return result;
            }
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }
          
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is input_stream) {
              return MergeFrom((input_stream) other);
            } else {
              base.MergeFrom(other);
              return this;
            }
          }
          
          /// <summary>
          /// Merges effects field by field rather than replacing them, so compressor and
          /// equalization lists from both sides end up concatenated.
          /// </summary>
          public override Builder MergeFrom(input_stream other) {
            if (other == global::FrameWork.Data.AudioMixer.configuration.Types.input_stream.DefaultInstance) return this;
            PrepareBuilder();
            if (other.HasEffects) {
              MergeEffects(other.Effects);
            }
            return this;
          }
          
          public override Builder MergeFrom(pb::ICodedInputStream input) {
            return MergeFrom(input, pb::ExtensionRegistry.Empty);
          }
          
          /// <summary>
          /// Walks all tags in the input; the only recognized one is 802, and any other is passed
          /// to ParseUnknownField.
          /// </summary>
          public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            PrepareBuilder();
            uint tag;
            string field_name;
            while (input.ReadTag(out tag, out field_name)) {
              if(tag == 0 && field_name != null) {
                int field_ordinal = global::System.Array.BinarySearch(_inputStreamFieldNames, field_name, global::System.StringComparer.Ordinal);
                if(field_ordinal >= 0)
                  tag = _inputStreamFieldTags[field_ordinal];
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
                // Seeds a sub-builder with the current effects when present, so a second
                // occurrence of field 100 merges into the first: one record with a compressor and
                // another with an equalization give one effects value holding both. The property
                // assignment goes through SetEffects, which also sets the has-flag.
                case 802: {
                  global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.Builder subBuilder = global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.CreateBuilder();
                  if (result.hasEffects) {
                    subBuilder.MergeFrom(Effects);
                  }
                  // Reads a length prefix and then the nested body into the sub-builder.
                  input.ReadMessage(subBuilder, extensionRegistry);
                  Effects = subBuilder.BuildPartial();
                  break;
                }
              }
            }
            return this;
          }
          
          
          /// <summary>
          /// Reads the flag without forcing a copy.
          /// </summary>
          public bool HasEffects {
            get { return result.hasEffects; }
          }
          /// <summary>
          /// Reads through result.Effects, so an unset field returns the empty instance, not null.
          /// </summary>
          public global::FrameWork.Data.AudioMixer.configuration.Types.effects_type Effects {
            get { return result.Effects; }
            set { SetEffects(value); }
          }
          /// <summary>
          /// Replaces the whole nested value; use MergeEffects to combine instead. Null is rejected
          /// before any copy is made.
          /// </summary>
          public Builder SetEffects(global::FrameWork.Data.AudioMixer.configuration.Types.effects_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasEffects = true;
            result.effects_ = value;
            return this;
          }
          /// <summary>
          /// Stores the frozen result of builderForValue.Build(); later changes to that sub-builder
          /// do not reach this field.
          /// </summary>
          public Builder SetEffects(global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.Builder builderForValue) {
            pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            PrepareBuilder();
            result.hasEffects = true;
            result.effects_ = builderForValue.Build();
            return this;
          }
          /// <summary>
          /// With an existing non-default value, builds a merged copy from it, so lists concatenate
          /// and set scalars from value win; otherwise, whether unset or the shared empty instance,
          /// value is stored directly, since a frozen message can be shared.
          /// </summary>
          public Builder MergeEffects(global::FrameWork.Data.AudioMixer.configuration.Types.effects_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            if (result.hasEffects &&
                result.effects_ != global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.DefaultInstance) {
                  result.effects_ = global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.CreateBuilder(result.effects_).MergeFrom(value).BuildPartial();
            } else {
              result.effects_ = value;
            }
            result.hasEffects = true;
            return this;
          }
          /// <summary>
          /// Sets the field back to null, after which the Effects getter returns the empty
          /// instance.
          /// </summary>
          public Builder ClearEffects() {
            PrepareBuilder();
            result.hasEffects = false;
            result.effects_ = null;
            return this;
          }
        }
        /// <summary>
        /// Makes sure the descriptor holder class is initialized before input_stream is used.
        /// </summary>
        static input_stream() {
          object.ReferenceEquals(global::FrameWork.Data.AudioMixer.AudioMixerConfiguration.Descriptor, null);
        }
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed class output_stream : pb::GeneratedMessageLite<output_stream, output_stream.Builder> {
        private output_stream() { }
        /// <summary>
        /// Shared empty output_stream that builders start from and Clear returns to.
        /// </summary>
        private static readonly output_stream defaultInstance = new output_stream().MakeReadOnly();
        /// <summary>
        /// Single sorted name, aligned with the tag table.
        /// </summary>
        private static readonly string[] _outputStreamFieldNames = new string[] { "effects" };
        /// <summary>
        /// 802 = (100 &lt;&lt; 3) | 2, the same tag as input_stream's effects field because the
        /// field numbers match.
        /// </summary>
        private static readonly uint[] _outputStreamFieldTags = new uint[] { 802 };
        public static output_stream DefaultInstance {
          get { return defaultInstance; }
        }

        public override output_stream DefaultInstanceForType {
          get { return DefaultInstance; }
        }

        protected override output_stream ThisMessage {
          get { return this; }
        }
        
        public const int EffectsFieldNumber = 100;
        private bool hasEffects;
        private global::FrameWork.Data.AudioMixer.configuration.Types.effects_type effects_;
        public bool HasEffects {
          get { return hasEffects; }
        }
        /// <summary>
        /// Never null: an unset field reads as the empty effects_type.
        /// </summary>
        public global::FrameWork.Data.AudioMixer.configuration.Types.effects_type Effects {
          get { return effects_ ?? global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.DefaultInstance; }
        }

        public override bool IsInitialized {
          get {
            return true;
          }
        }
        
        /// <summary>
        /// Writes the effects record only when present; nothing is written for an unset field.
        /// </summary>
        public override void WriteTo(pb::ICodedOutputStream output) {
          int size = SerializedSize;
          string[] field_names = _outputStreamFieldNames;
          if (hasEffects) {
            output.WriteMessage(100, field_names[0], Effects);
          }
        }
        
        private int memoizedSerializedSize = -1;
        /// <summary>
        /// Cached like the other sizes; an unset effects field gives 0, and a set empty one gives 3
        /// (two tag bytes for 802 and one length byte of 0).
        /// </summary>
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;
            
            size = 0;
            if (hasEffects) {
              size += pb::CodedOutputStream.ComputeMessageSize(100, Effects);
            }
            memoizedSerializedSize = size;
            return size;
          }
        }
        /// <summary>
        /// Includes effects only when present, consistent with Equals.
        /// </summary>
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
          if (hasEffects) hash ^= effects_.GetHashCode();
          return hash;
        }
        
        /// <summary>
        /// Unequal when one side has effects and the other does not, even if the set one is empty.
        /// </summary>
        public override bool Equals(object obj) {
          output_stream other = obj as output_stream;
          if (other == null) return false;
          if (hasEffects != other.hasEffects || (hasEffects && !effects_.Equals(other.effects_))) return false;
          return true;
        }

        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("effects", hasEffects, effects_, writer);
        }
        
        /// <summary>
        /// Each parse starts from an empty builder and freezes the merged result.
        /// </summary>
        public static output_stream ParseFrom(pb::ByteString data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static output_stream ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static output_stream ParseFrom(byte[] data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static output_stream ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static output_stream ParseFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static output_stream ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        /// <summary>
        /// Reads a varint length first, then that many bytes as the message.
        /// </summary>
        public static output_stream ParseDelimitedFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
        }
        public static output_stream ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
        }
        public static output_stream ParseFrom(pb::ICodedInputStream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static output_stream ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        /// <summary>
        /// Nothing to freeze here beyond the already frozen nested message.
        /// </summary>
        private output_stream MakeReadOnly() {
          return this;
        }
        
        /// <summary>
        /// Starts from the shared empty output_stream.
        /// </summary>
        public static Builder CreateBuilder() { return new Builder(); }
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(output_stream prototype) {
          return new Builder(prototype);
        }
        
        /// <summary>
        /// Copy-on-write builder, matching input_stream.Builder member for member.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed class Builder : pb::GeneratedBuilderLite<output_stream, Builder> {
          private bool resultIsReadOnly;
          private output_stream result;  
          
          protected override Builder ThisBuilder {
            get { return this; }
          }
          
          public Builder() {
            result = DefaultInstance;
            resultIsReadOnly = true;
          }
          
          internal Builder(output_stream cloneFrom) {
            result = cloneFrom;
            resultIsReadOnly = true;
          }
          
          /// <summary>
          /// Copies the shared instance before the first change; the flag is cleared first so the
          /// nested MergeFrom does not copy again.
          /// </summary>
          private output_stream PrepareBuilder() {
            if (resultIsReadOnly) {
              output_stream original = result;
              result = new output_stream();
              resultIsReadOnly = false;
              MergeFrom(original);
            }
            return result;
          }
          
          public override bool IsInitialized {
            get { return result.IsInitialized; }
          }
          
          protected override output_stream MessageBeingBuilt {
            get { return PrepareBuilder(); }
          }
          
          /// <summary>
          /// Returns to the shared default; earlier built messages are unaffected.
          /// </summary>
          public override Builder Clear() {
            result = DefaultInstance;
            resultIsReadOnly = true;
            return this;
          }
          
          /// <summary>
          /// Avoids two builders sharing one private result by copying it.
          /// </summary>
          public override Builder Clone() {
            if (resultIsReadOnly) {
              return new Builder(result);
            } else {
              return new Builder().MergeFrom(result);
            }
          }
          
          public override output_stream DefaultInstanceForType {
            get { return global::FrameWork.Data.AudioMixer.configuration.Types.output_stream.DefaultInstance; }
          }
          
          /// <summary>
          /// Freezes result and hands it out; later edits copy first.
          /// </summary>
          public override output_stream BuildPartial() {
            if (resultIsReadOnly) {
              return result;
            }
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }
          
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is output_stream) {
              return MergeFrom((output_stream) other);
            } else {
              base.MergeFrom(other);
              return this;
            }
          }
          
          /// <summary>
          /// Skips the shared empty instance by reference, otherwise merges effects rather than
          /// replacing them.
          /// </summary>
          public override Builder MergeFrom(output_stream other) {
            if (other == global::FrameWork.Data.AudioMixer.configuration.Types.output_stream.DefaultInstance) return this;
            PrepareBuilder();
            if (other.HasEffects) {
              MergeEffects(other.Effects);
            }
            return this;
          }
          
          public override Builder MergeFrom(pb::ICodedInputStream input) {
            return MergeFrom(input, pb::ExtensionRegistry.Empty);
          }
          
          /// <summary>
          /// Parses field 100 and treats every other tag as unknown.
          /// </summary>
          public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            PrepareBuilder();
            uint tag;
            string field_name;
            while (input.ReadTag(out tag, out field_name)) {
              if(tag == 0 && field_name != null) {
                int field_ordinal = global::System.Array.BinarySearch(_outputStreamFieldNames, field_name, global::System.StringComparer.Ordinal);
                if(field_ordinal >= 0)
                  tag = _outputStreamFieldTags[field_ordinal];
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
                // Merges a repeated effects record into the current one, as in input_stream, then
                // stores it through SetEffects.
                case 802: {
                  global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.Builder subBuilder = global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.CreateBuilder();
                  if (result.hasEffects) {
                    subBuilder.MergeFrom(Effects);
                  }
                  input.ReadMessage(subBuilder, extensionRegistry);
                  Effects = subBuilder.BuildPartial();
                  break;
                }
              }
            }
            return this;
          }
          
          
          public bool HasEffects {
            get { return result.hasEffects; }
          }
          /// <summary>
          /// Getter falls back to the empty instance; setter marks the field present.
          /// </summary>
          public global::FrameWork.Data.AudioMixer.configuration.Types.effects_type Effects {
            get { return result.Effects; }
            set { SetEffects(value); }
          }
          /// <summary>
          /// Null is rejected before the builder copies anything.
          /// </summary>
          public Builder SetEffects(global::FrameWork.Data.AudioMixer.configuration.Types.effects_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasEffects = true;
            result.effects_ = value;
            return this;
          }
          public Builder SetEffects(global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.Builder builderForValue) {
            pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            PrepareBuilder();
            result.hasEffects = true;
            result.effects_ = builderForValue.Build();
            return this;
          }
          /// <summary>
          /// Combines value with any existing non-default effects, otherwise stores value itself.
          /// </summary>
          public Builder MergeEffects(global::FrameWork.Data.AudioMixer.configuration.Types.effects_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            if (result.hasEffects &&
                result.effects_ != global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.DefaultInstance) {
                  result.effects_ = global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.CreateBuilder(result.effects_).MergeFrom(value).BuildPartial();
            } else {
              result.effects_ = value;
            }
            result.hasEffects = true;
            return this;
          }
          /// <summary>
          /// After clearing, HasEffects is false and Effects reads as the empty instance.
          /// </summary>
          public Builder ClearEffects() {
            PrepareBuilder();
            result.hasEffects = false;
            result.effects_ = null;
            return this;
          }
        }
        /// <summary>
        /// Initializes the descriptor holder before output_stream is used.
        /// </summary>
        static output_stream() {
          object.ReferenceEquals(global::FrameWork.Data.AudioMixer.AudioMixerConfiguration.Descriptor, null);
        }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed class effects_type : pb::GeneratedMessageLite<effects_type, effects_type.Builder> {
        private effects_type() { }
        private static readonly effects_type defaultInstance = new effects_type().MakeReadOnly();
        /// <summary>
        /// Sorted for the binary search: "compressors" sorts before "equalization", so they take
        /// indices 0 and 1.
        /// </summary>
        private static readonly string[] _effectsTypeFieldNames = new string[] { "compressors", "equalization" };
        /// <summary>
        /// 82 = (10 &lt;&lt; 3) | 2 and 162 = (20 &lt;&lt; 3) | 2, both length-delimited.
        /// </summary>
        private static readonly uint[] _effectsTypeFieldTags = new uint[] { 82, 162 };
        public static effects_type DefaultInstance {
          get { return defaultInstance; }
        }

        public override effects_type DefaultInstanceForType {
          get { return DefaultInstance; }
        }

        protected override effects_type ThisMessage {
          get { return this; }
        }
        
        #region Nested types
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static class Types {
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          public sealed class compressor_type : pb::GeneratedMessageLite<compressor_type, compressor_type.Builder> {
            private compressor_type() { }
            private static readonly compressor_type defaultInstance = new compressor_type().MakeReadOnly();
            /// <summary>
            /// Sorted ordinally; WriteTo picks names by index, for example 3 for enabled, 5 for
            /// stereo and 6 for threshold.
            /// </summary>
            private static readonly string[] _compressorTypeFieldNames = new string[] { "attack", "channel_mask", "compression_ratio", "enabled", "release", "stereo", "threshold" };
            /// <summary>
            /// Aligned with the names: 325 = (40 &lt;&lt; 3) | 5, 560 = (70 &lt;&lt; 3) | 0, 485 =
            /// (60 &lt;&lt; 3) | 5, 80 = (10 &lt;&lt; 3) | 0, 405 = (50 &lt;&lt; 3) | 5, 160 = (20
            /// &lt;&lt; 3) | 0, 245 = (30 &lt;&lt; 3) | 5.
            /// </summary>
            private static readonly uint[] _compressorTypeFieldTags = new uint[] { 325, 560, 485, 80, 405, 160, 245 };
            public static compressor_type DefaultInstance {
              get { return defaultInstance; }
            }

            public override compressor_type DefaultInstanceForType {
              get { return DefaultInstance; }
            }

            protected override compressor_type ThisMessage {
              get { return this; }
            }

            public const int EnabledFieldNumber = 10;
            private bool hasEnabled;
            /// <summary>
            /// False when unset, like stereo_ below.
            /// </summary>
            private bool enabled_;
            public bool HasEnabled {
              get { return hasEnabled; }
            }
            public bool Enabled {
              get { return enabled_; }
            }

            public const int StereoFieldNumber = 20;
            private bool hasStereo;
            private bool stereo_;
            public bool HasStereo {
              get { return hasStereo; }
            }
            public bool Stereo {
              get { return stereo_; }
            }

            public const int ThresholdFieldNumber = 30;
            private bool hasThreshold;
            /// <summary>
            /// Initial value 50, shared by attack_ and release_ below; ClearThreshold restores it.
            /// </summary>
            private float threshold_ = 50F;
            public bool HasThreshold {
              get { return hasThreshold; }
            }
            public float Threshold {
              get { return threshold_; }
            }

            public const int AttackFieldNumber = 40;
            private bool hasAttack;
            private float attack_ = 50F;
            public bool HasAttack {
              get { return hasAttack; }
            }
            public float Attack {
              get { return attack_; }
            }

            public const int ReleaseFieldNumber = 50;
            private bool hasRelease;
            private float release_ = 50F;
            public bool HasRelease {
              get { return hasRelease; }
            }
            public float Release {
              get { return release_; }
            }

            public const int CompressionRatioFieldNumber = 60;
            private bool hasCompressionRatio;
            /// <summary>
            /// Initial value 10; ClearCompressionRatio restores it.
            /// </summary>
            private float compressionRatio_ = 10F;
            public bool HasCompressionRatio {
              get { return hasCompressionRatio; }
            }
            public float CompressionRatio {
              get { return compressionRatio_; }
            }

            public const int ChannelMaskFieldNumber = 70;
            private bool hasChannelMask;
            /// <summary>
            /// -1 has every bit set in two's complement. When set explicitly it is written as a
            /// negative int32, which takes a 10-byte varint.
            /// </summary>
            private int channelMask_ = -1;
            public bool HasChannelMask {
              get { return hasChannelMask; }
            }
            public int ChannelMask {
              get { return channelMask_; }
            }

            /// <summary>
            /// No required fields, so any combination of set fields is complete.
            /// </summary>
            public override bool IsInitialized {
              get {
                return true;
              }
            }
            
            /// <summary>
            /// Emits present fields in field-number order, taking names from the sorted table: 3
            /// enabled, 5 stereo, 6 threshold, 0 attack, 4 release, 2 compression_ratio, 1
            /// channel_mask.
            /// </summary>
            public override void WriteTo(pb::ICodedOutputStream output) {
              int size = SerializedSize;
              string[] field_names = _compressorTypeFieldNames;
              if (hasEnabled) {
                output.WriteBool(10, field_names[3], Enabled);
              }
              if (hasStereo) {
                output.WriteBool(20, field_names[5], Stereo);
              }
              if (hasThreshold) {
                output.WriteFloat(30, field_names[6], Threshold);
              }
              if (hasAttack) {
                output.WriteFloat(40, field_names[0], Attack);
              }
              if (hasRelease) {
                output.WriteFloat(50, field_names[4], Release);
              }
              if (hasCompressionRatio) {
                output.WriteFloat(60, field_names[2], CompressionRatio);
              }
              if (hasChannelMask) {
                output.WriteInt32(70, field_names[1], ChannelMask);
              }
            }
            
            private int memoizedSerializedSize = -1;
            /// <summary>
            /// Sums tag plus value sizes for present fields. Example: Enabled true costs 2 bytes
            /// (tag 80 one byte, bool one byte) and ChannelMask -1 costs 12 (tag 560 two bytes,
            /// negative int32 ten), 14 bytes in all. An instance with nothing set has size 0.
            /// </summary>
            public override int SerializedSize {
              get {
                int size = memoizedSerializedSize;
                if (size != -1) return size;
                
                size = 0;
                if (hasEnabled) {
                  size += pb::CodedOutputStream.ComputeBoolSize(10, Enabled);
                }
                if (hasStereo) {
                  size += pb::CodedOutputStream.ComputeBoolSize(20, Stereo);
                }
                if (hasThreshold) {
                  size += pb::CodedOutputStream.ComputeFloatSize(30, Threshold);
                }
                if (hasAttack) {
                  size += pb::CodedOutputStream.ComputeFloatSize(40, Attack);
                }
                if (hasRelease) {
                  size += pb::CodedOutputStream.ComputeFloatSize(50, Release);
                }
                if (hasCompressionRatio) {
                  size += pb::CodedOutputStream.ComputeFloatSize(60, CompressionRatio);
                }
                if (hasChannelMask) {
                  size += pb::CodedOutputStream.ComputeInt32Size(70, ChannelMask);
                }
                memoizedSerializedSize = size;
                return size;
              }
            }
            /// <summary>
            /// XORs only present fields into the type's hash, consistent with Equals.
            /// </summary>
            public override int GetHashCode() {
              int hash = GetType().GetHashCode();
              if (hasEnabled) hash ^= enabled_.GetHashCode();
              if (hasStereo) hash ^= stereo_.GetHashCode();
              if (hasThreshold) hash ^= threshold_.GetHashCode();
              if (hasAttack) hash ^= attack_.GetHashCode();
              if (hasRelease) hash ^= release_.GetHashCode();
              if (hasCompressionRatio) hash ^= compressionRatio_.GetHashCode();
              if (hasChannelMask) hash ^= channelMask_.GetHashCode();
              return hash;
            }
            
            /// <summary>
            /// Compares has-flags first, then values of present fields; Threshold set to 50
            /// explicitly is unequal to Threshold unset, though both read 50.
            /// </summary>
            public override bool Equals(object obj) {
              compressor_type other = obj as compressor_type;
              if (other == null) return false;
              if (hasEnabled != other.hasEnabled || (hasEnabled && !enabled_.Equals(other.enabled_))) return false;
              if (hasStereo != other.hasStereo || (hasStereo && !stereo_.Equals(other.stereo_))) return false;
              if (hasThreshold != other.hasThreshold || (hasThreshold && !threshold_.Equals(other.threshold_))) return false;
              if (hasAttack != other.hasAttack || (hasAttack && !attack_.Equals(other.attack_))) return false;
              if (hasRelease != other.hasRelease || (hasRelease && !release_.Equals(other.release_))) return false;
              if (hasCompressionRatio != other.hasCompressionRatio || (hasCompressionRatio && !compressionRatio_.Equals(other.compressionRatio_))) return false;
              if (hasChannelMask != other.hasChannelMask || (hasChannelMask && !channelMask_.Equals(other.channelMask_))) return false;
              return true;
            }

            /// <summary>
            /// Prints fields in field-number order with their has-flags.
            /// </summary>
            public override void PrintTo(global::System.IO.TextWriter writer) {
              PrintField("enabled", hasEnabled, enabled_, writer);
              PrintField("stereo", hasStereo, stereo_, writer);
              PrintField("threshold", hasThreshold, threshold_, writer);
              PrintField("attack", hasAttack, attack_, writer);
              PrintField("release", hasRelease, release_, writer);
              PrintField("compression_ratio", hasCompressionRatio, compressionRatio_, writer);
              PrintField("channel_mask", hasChannelMask, channelMask_, writer);
            }
            
            /// <summary>
            /// Parses into a fresh builder; repeated scalar occurrences keep the last value.
            /// </summary>
            public static compressor_type ParseFrom(pb::ByteString data) {
              return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
            }
            public static compressor_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
              return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
            }
            public static compressor_type ParseFrom(byte[] data) {
              return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
            }
            public static compressor_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
              return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
            }
            public static compressor_type ParseFrom(global::System.IO.Stream input) {
              return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
            }
            public static compressor_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
              return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
            }
            /// <summary>
            /// Expects a varint length prefix before the body.
            /// </summary>
            public static compressor_type ParseDelimitedFrom(global::System.IO.Stream input) {
              return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
            }
            public static compressor_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
              return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
            }
            public static compressor_type ParseFrom(pb::ICodedInputStream input) {
              return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
            }
            public static compressor_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
              return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
            }
            /// <summary>
            /// Returns itself; there are no lists to freeze.
            /// </summary>
            private compressor_type MakeReadOnly() {
              return this;
            }
            
            /// <summary>
            /// Starts from the shared empty compressor_type.
            /// </summary>
            public static Builder CreateBuilder() { return new Builder(); }
            public override Builder ToBuilder() { return CreateBuilder(this); }
            public override Builder CreateBuilderForType() { return new Builder(); }
            public static Builder CreateBuilder(compressor_type prototype) {
              return new Builder(prototype);
            }
            
            /// <summary>
            /// Copy-on-write builder; each setter and Clear* method calls PrepareBuilder before
            /// writing.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public sealed class Builder : pb::GeneratedBuilderLite<compressor_type, Builder> {
              private bool resultIsReadOnly;
              private compressor_type result;  
              
              protected override Builder ThisBuilder {
                get { return this; }
              }
              
              public Builder() {
                result = DefaultInstance;
                resultIsReadOnly = true;
              }
              
              /// <summary>
              /// Shares the prototype as read-only until the first change.
              /// </summary>
              internal Builder(compressor_type cloneFrom) {
                result = cloneFrom;
                resultIsReadOnly = true;
              }
              
              /// <summary>
              /// Replaces a shared result with a fresh one and copies only the set fields into it;
              /// the flag is cleared first so the nested MergeFrom does not copy again.
              /// </summary>
              private compressor_type PrepareBuilder() {
                if (resultIsReadOnly) {
                  compressor_type original = result;
                  result = new compressor_type();
                  resultIsReadOnly = false;
                  MergeFrom(original);
                }
                return result;
              }
              
              public override bool IsInitialized {
                get { return result.IsInitialized; }
              }
              
              protected override compressor_type MessageBeingBuilt {
                get { return PrepareBuilder(); }
              }
              
              /// <summary>
              /// Returns to the shared default instance.
              /// </summary>
              public override Builder Clear() {
                result = DefaultInstance;
                resultIsReadOnly = true;
                return this;
              }
              
              /// <summary>
              /// Copies a private result so clone and original never share a mutable instance.
              /// </summary>
              public override Builder Clone() {
                if (resultIsReadOnly) {
                  return new Builder(result);
                } else {
                  return new Builder().MergeFrom(result);
                }
              }
              
              public override compressor_type DefaultInstanceForType {
                get { return global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.Types.compressor_type.DefaultInstance; }
              }
              
              /// <summary>
              /// Freezes and returns result; later changes through this builder copy it first.
              /// </summary>
              public override compressor_type BuildPartial() {
                if (resultIsReadOnly) {
                  return result;
                }
                resultIsReadOnly = true;
                return result.MakeReadOnly();
              }
              
              public override Builder MergeFrom(pb::IMessageLite other) {
                if (other is compressor_type) {
                  return MergeFrom((compressor_type) other);
                } else {
                  base.MergeFrom(other);
                  return this;
                }
              }
              
              /// <summary>
              /// Overwrites each field that other has set and leaves the rest. Example: current
              /// Threshold 30 and Attack 10 merged with other holding only Attack 20 gives
              /// Threshold 30 and Attack 20.
              /// </summary>
              public override Builder MergeFrom(compressor_type other) {
                if (other == global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.Types.compressor_type.DefaultInstance) return this;
                PrepareBuilder();
                if (other.HasEnabled) {
                  Enabled = other.Enabled;
                }
                if (other.HasStereo) {
                  Stereo = other.Stereo;
                }
                if (other.HasThreshold) {
                  Threshold = other.Threshold;
                }
                if (other.HasAttack) {
                  Attack = other.Attack;
                }
                if (other.HasRelease) {
                  Release = other.Release;
                }
                if (other.HasCompressionRatio) {
                  CompressionRatio = other.CompressionRatio;
                }
                if (other.HasChannelMask) {
                  ChannelMask = other.ChannelMask;
                }
                return this;
              }
              
              public override Builder MergeFrom(pb::ICodedInputStream input) {
                return MergeFrom(input, pb::ExtensionRegistry.Empty);
              }
              
              /// <summary>
              /// Reads every field straight into result by reference, each Read call's return value
              /// becoming the has-flag; unrecognized tags go to ParseUnknownField.
              /// </summary>
              public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
                PrepareBuilder();
                uint tag;
                string field_name;
                while (input.ReadTag(out tag, out field_name)) {
                  if(tag == 0 && field_name != null) {
                    int field_ordinal = global::System.Array.BinarySearch(_compressorTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
                    if(field_ordinal >= 0)
                      tag = _compressorTypeFieldTags[field_ordinal];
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
                    case 80: {
                      result.hasEnabled = input.ReadBool(ref result.enabled_);
                      break;
                    }
                    case 160: {
                      result.hasStereo = input.ReadBool(ref result.stereo_);
                      break;
                    }
                    case 245: {
                      result.hasThreshold = input.ReadFloat(ref result.threshold_);
                      break;
                    }
                    case 325: {
                      result.hasAttack = input.ReadFloat(ref result.attack_);
                      break;
                    }
                    case 405: {
                      result.hasRelease = input.ReadFloat(ref result.release_);
                      break;
                    }
                    case 485: {
                      result.hasCompressionRatio = input.ReadFloat(ref result.compressionRatio_);
                      break;
                    }
                    // Tag 560 is field 70 as a varint int32; a negative mask arrives as a 10-byte
                    // varint.
                    case 560: {
                      result.hasChannelMask = input.ReadInt32(ref result.channelMask_);
                      break;
                    }
                  }
                }
                return this;
              }
              
              
              public bool HasEnabled {
                get { return result.hasEnabled; }
              }
              public bool Enabled {
                get { return result.Enabled; }
                set { SetEnabled(value); }
              }
              /// <summary>
              /// Marks enabled present even for false, so false is then written and compared.
              /// </summary>
              public Builder SetEnabled(bool value) {
                PrepareBuilder();
                result.hasEnabled = true;
                result.enabled_ = value;
                return this;
              }
              /// <summary>
              /// Drops the flag and restores false.
              /// </summary>
              public Builder ClearEnabled() {
                PrepareBuilder();
                result.hasEnabled = false;
                result.enabled_ = false;
                return this;
              }
              
              public bool HasStereo {
                get { return result.hasStereo; }
              }
              public bool Stereo {
                get { return result.Stereo; }
                set { SetStereo(value); }
              }
              public Builder SetStereo(bool value) {
                PrepareBuilder();
                result.hasStereo = true;
                result.stereo_ = value;
                return this;
              }
              public Builder ClearStereo() {
                PrepareBuilder();
                result.hasStereo = false;
                result.stereo_ = false;
                return this;
              }
              
              public bool HasThreshold {
                get { return result.hasThreshold; }
              }
              public float Threshold {
                get { return result.Threshold; }
                set { SetThreshold(value); }
              }
              public Builder SetThreshold(float value) {
                PrepareBuilder();
                result.hasThreshold = true;
                result.threshold_ = value;
                return this;
              }
              /// <summary>
              /// Restores 50, not 0, so a cleared Threshold reads like an unset one.
              /// </summary>
              public Builder ClearThreshold() {
                PrepareBuilder();
                result.hasThreshold = false;
                result.threshold_ = 50F;
                return this;
              }
              
              public bool HasAttack {
                get { return result.hasAttack; }
              }
              public float Attack {
                get { return result.Attack; }
                set { SetAttack(value); }
              }
              public Builder SetAttack(float value) {
                PrepareBuilder();
                result.hasAttack = true;
                result.attack_ = value;
                return this;
              }
              /// <summary>
              /// Restores the field initializer's 50.
              /// </summary>
              public Builder ClearAttack() {
                PrepareBuilder();
                result.hasAttack = false;
                result.attack_ = 50F;
                return this;
              }
              
              public bool HasRelease {
                get { return result.hasRelease; }
              }
              public float Release {
                get { return result.Release; }
                set { SetRelease(value); }
              }
              public Builder SetRelease(float value) {
                PrepareBuilder();
                result.hasRelease = true;
                result.release_ = value;
                return this;
              }
              /// <summary>
              /// Restores the initial 50 for release_.
              /// </summary>
              public Builder ClearRelease() {
                PrepareBuilder();
                result.hasRelease = false;
                result.release_ = 50F;
                return this;
              }
              
              public bool HasCompressionRatio {
                get { return result.hasCompressionRatio; }
              }
              public float CompressionRatio {
                get { return result.CompressionRatio; }
                set { SetCompressionRatio(value); }
              }
              public Builder SetCompressionRatio(float value) {
                PrepareBuilder();
                result.hasCompressionRatio = true;
                result.compressionRatio_ = value;
                return this;
              }
              /// <summary>
              /// Restores 10, the field initializer's value.
              /// </summary>
              public Builder ClearCompressionRatio() {
                PrepareBuilder();
                result.hasCompressionRatio = false;
                result.compressionRatio_ = 10F;
                return this;
              }
              
              public bool HasChannelMask {
                get { return result.hasChannelMask; }
              }
              public int ChannelMask {
                get { return result.ChannelMask; }
                set { SetChannelMask(value); }
              }
              /// <summary>
              /// Any int is accepted; setting it marks the field present so it is written.
              /// </summary>
              public Builder SetChannelMask(int value) {
                PrepareBuilder();
                result.hasChannelMask = true;
                result.channelMask_ = value;
                return this;
              }
              /// <summary>
              /// Restores -1, the initial value.
              /// </summary>
              public Builder ClearChannelMask() {
                PrepareBuilder();
                result.hasChannelMask = false;
                result.channelMask_ = -1;
                return this;
              }
            }
            /// <summary>
            /// Initializes the descriptor holder before compressor_type is used.
            /// </summary>
            static compressor_type() {
              object.ReferenceEquals(global::FrameWork.Data.AudioMixer.AudioMixerConfiguration.Descriptor, null);
            }
          }

          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          public sealed class equalization_type : pb::GeneratedMessageLite<equalization_type, equalization_type.Builder> {
            private equalization_type() { }
            private static readonly equalization_type defaultInstance = new equalization_type().MakeReadOnly();
            /// <summary>
            /// Sorted ordinally: bands, channel_mask, is_enabled; WriteTo indexes into this order.
            /// </summary>
            private static readonly string[] _equalizationTypeFieldNames = new string[] { "bands", "channel_mask", "is_enabled" };
            /// <summary>
            /// 242 = (30 &lt;&lt; 3) | 2 for the band messages, 160 = (20 &lt;&lt; 3) | 0 and 80 =
            /// (10 &lt;&lt; 3) | 0 for the varint scalars.
            /// </summary>
            private static readonly uint[] _equalizationTypeFieldTags = new uint[] { 242, 160, 80 };
            public static equalization_type DefaultInstance {
              get { return defaultInstance; }
            }

            public override equalization_type DefaultInstanceForType {
              get { return DefaultInstance; }
            }

            protected override equalization_type ThisMessage {
              get { return this; }
            }

            #region Nested types
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public static class Types {
              [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
              public sealed class band_type : pb::GeneratedMessageLite<band_type, band_type.Builder> {
                private band_type() { }
                private static readonly band_type defaultInstance = new band_type().MakeReadOnly();
                /// <summary>
                /// Sorted ordinally, so the name order differs from field-number order; WriteTo
                /// uses 0 filter_type, 1 frequency, 3 order, 4 width, 2 gain.
                /// </summary>
                private static readonly string[] _bandTypeFieldNames = new string[] { "filter_type", "frequency", "gain", "order", "width" };
                /// <summary>
                /// Aligned with the names: 80 = (10 &lt;&lt; 3) | 0, 165 = (20 &lt;&lt; 3) | 5, 405
                /// = (50 &lt;&lt; 3) | 5, 240 = (30 &lt;&lt; 3) | 0, 325 = (40 &lt;&lt; 3) | 5.
                /// </summary>
                private static readonly uint[] _bandTypeFieldTags = new uint[] { 80, 165, 405, 240, 325 };
                public static band_type DefaultInstance {
                  get { return defaultInstance; }
                }

                public override band_type DefaultInstanceForType {
                  get { return DefaultInstance; }
                }

                protected override band_type ThisMessage {
                  get { return this; }
                }

                #region Nested types
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                public static class Types {
                  /// <summary>
                  /// Values travel on the wire as their integer; band_none, value 0, is the default
                  /// filter type.
                  /// </summary>
                  public enum band_enum {
                    band_none = 0,
                    band_butterworth_eq = 1,
                    band_butterworth_low_pass = 2,
                    band_butterworth_high_pass = 3,
                    band_butterworth_band_pass = 4,
                    band_butterworth_band_stop = 5,
                  }
                
                }
                #endregion
                
                public const int FilterTypeFieldNumber = 10;
                private bool hasFilterType;
                /// <summary>
                /// Starts at band_none; ClearFilterType restores it.
                /// </summary>
                private global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.Types.equalization_type.Types.band_type.Types.band_enum filterType_ = global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.Types.equalization_type.Types.band_type.Types.band_enum.band_none;
                public bool HasFilterType {
                  get { return hasFilterType; }
                }
                public global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.Types.equalization_type.Types.band_type.Types.band_enum FilterType {
                  get { return filterType_; }
                }
                
                public const int FrequencyFieldNumber = 20;
                private bool hasFrequency;
                /// <summary>
                /// Initial value 10000; ClearFrequency restores it.
                /// </summary>
                private float frequency_ = 10000F;
                public bool HasFrequency {
                  get { return hasFrequency; }
                }
                public float Frequency {
                  get { return frequency_; }
                }
                
                public const int OrderFieldNumber = 30;
                private bool hasOrder;
                /// <summary>
                /// Initial value 2; ClearOrder restores it.
                /// </summary>
                private int order_ = 2;
                public bool HasOrder {
                  get { return hasOrder; }
                }
                public int Order {
                  get { return order_; }
                }
                
                public const int WidthFieldNumber = 40;
                private bool hasWidth;
                /// <summary>
                /// Initial value 1000; ClearWidth restores it.
                /// </summary>
                private float width_ = 1000F;
                public bool HasWidth {
                  get { return hasWidth; }
                }
                public float Width {
                  get { return width_; }
                }
                
                public const int GainFieldNumber = 50;
                private bool hasGain;
                /// <summary>
                /// Starts at 0, the default for gain.
                /// </summary>
                private float gain_;
                public bool HasGain {
                  get { return hasGain; }
                }
                public float Gain {
                  get { return gain_; }
                }
                
                /// <summary>
                /// Nothing is required, so any band counts as complete.
                /// </summary>
                public override bool IsInitialized {
                  get {
                    return true;
                  }
                }
                
                /// <summary>
                /// Writes present fields in field-number order; the enum is passed both as its int,
                /// which goes on the wire, and as the value itself.
                /// </summary>
                public override void WriteTo(pb::ICodedOutputStream output) {
                  int size = SerializedSize;
                  string[] field_names = _bandTypeFieldNames;
                  if (hasFilterType) {
                    output.WriteEnum(10, field_names[0], (int) FilterType, FilterType);
                  }
                  if (hasFrequency) {
                    output.WriteFloat(20, field_names[1], Frequency);
                  }
                  if (hasOrder) {
                    output.WriteInt32(30, field_names[3], Order);
                  }
                  if (hasWidth) {
                    output.WriteFloat(40, field_names[4], Width);
                  }
                  if (hasGain) {
                    output.WriteFloat(50, field_names[2], Gain);
                  }
                }
                
                private int memoizedSerializedSize = -1;
                /// <summary>
                /// Example: FilterType band_butterworth_high_pass (3) costs 2 bytes (tag 80 one
                /// byte, value one byte), Frequency 6 (tag 165 two bytes, float four) and Order 4
                /// costs 3 (tag 240 two bytes, value one), 11 bytes in all.
                /// </summary>
                public override int SerializedSize {
                  get {
                    int size = memoizedSerializedSize;
                    if (size != -1) return size;
                    
                    size = 0;
                    if (hasFilterType) {
                      size += pb::CodedOutputStream.ComputeEnumSize(10, (int) FilterType);
                    }
                    if (hasFrequency) {
                      size += pb::CodedOutputStream.ComputeFloatSize(20, Frequency);
                    }
                    if (hasOrder) {
                      size += pb::CodedOutputStream.ComputeInt32Size(30, Order);
                    }
                    if (hasWidth) {
                      size += pb::CodedOutputStream.ComputeFloatSize(40, Width);
                    }
                    if (hasGain) {
                      size += pb::CodedOutputStream.ComputeFloatSize(50, Gain);
                    }
                    memoizedSerializedSize = size;
                    return size;
                  }
                }
                /// <summary>
                /// Hashes only present fields, matching Equals.
                /// </summary>
                public override int GetHashCode() {
                  int hash = GetType().GetHashCode();
                  if (hasFilterType) hash ^= filterType_.GetHashCode();
                  if (hasFrequency) hash ^= frequency_.GetHashCode();
                  if (hasOrder) hash ^= order_.GetHashCode();
                  if (hasWidth) hash ^= width_.GetHashCode();
                  if (hasGain) hash ^= gain_.GetHashCode();
                  return hash;
                }
                
                /// <summary>
                /// Has-flags must agree as well as values; Frequency set to 10000 explicitly is
                /// unequal to Frequency unset.
                /// </summary>
                public override bool Equals(object obj) {
                  band_type other = obj as band_type;
                  if (other == null) return false;
                  if (hasFilterType != other.hasFilterType || (hasFilterType && !filterType_.Equals(other.filterType_))) return false;
                  if (hasFrequency != other.hasFrequency || (hasFrequency && !frequency_.Equals(other.frequency_))) return false;
                  if (hasOrder != other.hasOrder || (hasOrder && !order_.Equals(other.order_))) return false;
                  if (hasWidth != other.hasWidth || (hasWidth && !width_.Equals(other.width_))) return false;
                  if (hasGain != other.hasGain || (hasGain && !gain_.Equals(other.gain_))) return false;
                  return true;
                }

                /// <summary>
                /// Prints fields in field-number order with their has-flags.
                /// </summary>
                public override void PrintTo(global::System.IO.TextWriter writer) {
                  PrintField("filter_type", hasFilterType, filterType_, writer);
                  PrintField("frequency", hasFrequency, frequency_, writer);
                  PrintField("order", hasOrder, order_, writer);
                  PrintField("width", hasWidth, width_, writer);
                  PrintField("gain", hasGain, gain_, writer);
                }
                
                /// <summary>
                /// Each overload parses into a fresh builder and freezes it.
                /// </summary>
                public static band_type ParseFrom(pb::ByteString data) {
                  return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
                }
                public static band_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
                  return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
                }
                public static band_type ParseFrom(byte[] data) {
                  return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
                }
                public static band_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
                  return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
                }
                public static band_type ParseFrom(global::System.IO.Stream input) {
                  return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
                }
                public static band_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
                  return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
                }
                /// <summary>
                /// Reads a varint length prefix before the body.
                /// </summary>
                public static band_type ParseDelimitedFrom(global::System.IO.Stream input) {
                  return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
                }
                public static band_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
                  return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
                }
                public static band_type ParseFrom(pb::ICodedInputStream input) {
                  return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
                }
                public static band_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
                  return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
                }
                /// <summary>
                /// Returns itself; a band has no lists to freeze.
                /// </summary>
                private band_type MakeReadOnly() {
                  return this;
                }
                
                /// <summary>
                /// Starts from the shared empty band.
                /// </summary>
                public static Builder CreateBuilder() { return new Builder(); }
                public override Builder ToBuilder() { return CreateBuilder(this); }
                public override Builder CreateBuilderForType() { return new Builder(); }
                public static Builder CreateBuilder(band_type prototype) {
                  return new Builder(prototype);
                }
                
                /// <summary>
                /// Copy-on-write builder for a single band.
                /// </summary>
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                public sealed class Builder : pb::GeneratedBuilderLite<band_type, Builder> {
                  private bool resultIsReadOnly;
                  private band_type result;  
                  
                  protected override Builder ThisBuilder {
                    get { return this; }
                  }
                  
                  public Builder() {
                    result = DefaultInstance;
                    resultIsReadOnly = true;
                  }
                  
                  /// <summary>
                  /// Shares the prototype read-only until the first change.
                  /// </summary>
                  internal Builder(band_type cloneFrom) {
                    result = cloneFrom;
                    resultIsReadOnly = true;
                  }
                  
                  /// <summary>
                  /// Copies set fields of the shared instance into a fresh one before the first
                  /// write.
                  /// </summary>
                  private band_type PrepareBuilder() {
                    if (resultIsReadOnly) {
                      band_type original = result;
                      result = new band_type();
                      resultIsReadOnly = false;
                      MergeFrom(original);
                    }
                    return result;
                  }
                  
                  public override bool IsInitialized {
                    get { return result.IsInitialized; }
                  }
                  
                  protected override band_type MessageBeingBuilt {
                    get { return PrepareBuilder(); }
                  }
                  
                  /// <summary>
                  /// Returns to the shared empty band without allocating.
                  /// </summary>
                  public override Builder Clear() {
                    result = DefaultInstance;
                    resultIsReadOnly = true;
                    return this;
                  }
                  
                  /// <summary>
                  /// Copies a private result so the two builders stay independent.
                  /// </summary>
                  public override Builder Clone() {
                    if (resultIsReadOnly) {
                      return new Builder(result);
                    } else {
                      return new Builder().MergeFrom(result);
                    }
                  }
                  
                  public override band_type DefaultInstanceForType {
                    get { return global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.Types.equalization_type.Types.band_type.DefaultInstance; }
                  }
                  
                  /// <summary>
                  /// Freezes and returns result; the next change through this builder copies it
                  /// first.
                  /// </summary>
                  public override band_type BuildPartial() {
                    if (resultIsReadOnly) {
                      return result;
                    }
                    resultIsReadOnly = true;
                    return result.MakeReadOnly();
                  }
                  
                  public override Builder MergeFrom(pb::IMessageLite other) {
                    if (other is band_type) {
                      return MergeFrom((band_type) other);
                    } else {
                      base.MergeFrom(other);
                      return this;
                    }
                  }
                  
                  /// <summary>
                  /// Set fields of other overwrite those here and unset ones leave them; for
                  /// example merging a band holding only Gain 3 keeps the current FilterType and
                  /// Frequency.
                  /// </summary>
                  public override Builder MergeFrom(band_type other) {
                    if (other == global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.Types.equalization_type.Types.band_type.DefaultInstance) return this;
                    PrepareBuilder();
                    if (other.HasFilterType) {
                      FilterType = other.FilterType;
                    }
                    if (other.HasFrequency) {
                      Frequency = other.Frequency;
                    }
                    if (other.HasOrder) {
                      Order = other.Order;
                    }
                    if (other.HasWidth) {
                      Width = other.Width;
                    }
                    if (other.HasGain) {
                      Gain = other.Gain;
                    }
                    return this;
                  }
                  
                  public override Builder MergeFrom(pb::ICodedInputStream input) {
                    return MergeFrom(input, pb::ExtensionRegistry.Empty);
                  }
                  
                  /// <summary>
                  /// Reads each field into result by reference; unrecognized tags go to
                  /// ParseUnknownField.
                  /// </summary>
                  public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
                    PrepareBuilder();
                    uint tag;
                    string field_name;
                    while (input.ReadTag(out tag, out field_name)) {
                      if(tag == 0 && field_name != null) {
                        int field_ordinal = global::System.Array.BinarySearch(_bandTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
                        if(field_ordinal >= 0)
                          tag = _bandTypeFieldTags[field_ordinal];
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
                        case 80: {
                          // Receives a value ReadEnum could not map; this code does not use it.
                          object unknown;
                          // The has-flag is set only when ReadEnum reports success; otherwise
                          // hasFilterType keeps whatever it held before.
                          if(input.ReadEnum(ref result.filterType_, out unknown)) {
                            result.hasFilterType = true;
                          }
                          break;
                        }
                        case 165: {
                          result.hasFrequency = input.ReadFloat(ref result.frequency_);
                          break;
                        }
                        // Tag 240 is field 30 as a varint int32.
                        case 240: {
                          result.hasOrder = input.ReadInt32(ref result.order_);
                          break;
                        }
                        case 325: {
                          result.hasWidth = input.ReadFloat(ref result.width_);
                          break;
                        }
                        case 405: {
                          result.hasGain = input.ReadFloat(ref result.gain_);
                          break;
                        }
                      }
                    }
                    return this;
                  }
                  
                  
                  public bool HasFilterType {
                    get { return result.hasFilterType; }
                  }
                  public global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.Types.equalization_type.Types.band_type.Types.band_enum FilterType {
                    get { return result.FilterType; }
                    set { SetFilterType(value); }
                  }
                  /// <summary>
                  /// Accepts any band_enum value and marks the field present.
                  /// </summary>
                  public Builder SetFilterType(global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.Types.equalization_type.Types.band_type.Types.band_enum value) {
                    PrepareBuilder();
                    result.hasFilterType = true;
                    result.filterType_ = value;
                    return this;
                  }
                  /// <summary>
                  /// Drops the flag and restores band_none so a cleared band reads like a fresh
                  /// one.
                  /// </summary>
                  public Builder ClearFilterType() {
                    PrepareBuilder();
                    result.hasFilterType = false;
                    result.filterType_ = global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.Types.equalization_type.Types.band_type.Types.band_enum.band_none;
                    return this;
                  }
                  
                  public bool HasFrequency {
                    get { return result.hasFrequency; }
                  }
                  public float Frequency {
                    get { return result.Frequency; }
                    set { SetFrequency(value); }
                  }
                  public Builder SetFrequency(float value) {
                    PrepareBuilder();
                    result.hasFrequency = true;
                    result.frequency_ = value;
                    return this;
                  }
                  /// <summary>
                  /// Restores 10000 rather than 0.
                  /// </summary>
                  public Builder ClearFrequency() {
                    PrepareBuilder();
                    result.hasFrequency = false;
                    result.frequency_ = 10000F;
                    return this;
                  }
                  
                  public bool HasOrder {
                    get { return result.hasOrder; }
                  }
                  public int Order {
                    get { return result.Order; }
                    set { SetOrder(value); }
                  }
                  public Builder SetOrder(int value) {
                    PrepareBuilder();
                    result.hasOrder = true;
                    result.order_ = value;
                    return this;
                  }
                  /// <summary>
                  /// Restores 2, the initial order.
                  /// </summary>
                  public Builder ClearOrder() {
                    PrepareBuilder();
                    result.hasOrder = false;
                    result.order_ = 2;
                    return this;
                  }
                  
                  public bool HasWidth {
                    get { return result.hasWidth; }
                  }
                  public float Width {
                    get { return result.Width; }
                    set { SetWidth(value); }
                  }
                  public Builder SetWidth(float value) {
                    PrepareBuilder();
                    result.hasWidth = true;
                    result.width_ = value;
                    return this;
                  }
                  /// <summary>
                  /// Restores 1000, the initial width.
                  /// </summary>
                  public Builder ClearWidth() {
                    PrepareBuilder();
                    result.hasWidth = false;
                    result.width_ = 1000F;
                    return this;
                  }
                  
                  public bool HasGain {
                    get { return result.hasGain; }
                  }
                  public float Gain {
                    get { return result.Gain; }
                    set { SetGain(value); }
                  }
                  public Builder SetGain(float value) {
                    PrepareBuilder();
                    result.hasGain = true;
                    result.gain_ = value;
                    return this;
                  }
                  /// <summary>
                  /// Drops the flag and restores 0.
                  /// </summary>
                  public Builder ClearGain() {
                    PrepareBuilder();
                    result.hasGain = false;
                    result.gain_ = 0F;
                    return this;
                  }
                }
                /// <summary>
                /// Initializes the descriptor holder before band_type is used.
                /// </summary>
                static band_type() {
                  object.ReferenceEquals(global::FrameWork.Data.AudioMixer.AudioMixerConfiguration.Descriptor, null);
                }
              }
            }
            #endregion
            
            public const int IsEnabledFieldNumber = 10;
            private bool hasIsEnabled;
            /// <summary>
            /// False while unset.
            /// </summary>
            private bool isEnabled_;
            public bool HasIsEnabled {
              get { return hasIsEnabled; }
            }
            public bool IsEnabled {
              get { return isEnabled_; }
            }
            
            public const int ChannelMaskFieldNumber = 20;
            private bool hasChannelMask;
            /// <summary>
            /// Initial value -1 (every bit set); if set and written, a negative int32 takes a
            /// 10-byte varint.
            /// </summary>
            private int channelMask_ = -1;
            public bool HasChannelMask {
              get { return hasChannelMask; }
            }
            public int ChannelMask {
              get { return channelMask_; }
            }
            
            public const int BandsFieldNumber = 30;
            /// <summary>
            /// Filled by the builder, then frozen by MakeReadOnly when built.
            /// </summary>
            private pbc::PopsicleList<global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.Types.equalization_type.Types.band_type> bands_ = new pbc::PopsicleList<global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.Types.equalization_type.Types.band_type>();
            /// <summary>
            /// Returns the list itself; on a built message it is frozen against writes.
            /// </summary>
            public scg::IList<global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.Types.equalization_type.Types.band_type> BandsList {
              get { return bands_; }
            }
            public int BandsCount {
              get { return bands_.Count; }
            }
            public global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.Types.equalization_type.Types.band_type GetBands(int index) {
              return bands_[index];
            }
            
            /// <summary>
            /// No field is required, so any instance is complete.
            /// </summary>
            public override bool IsInitialized {
              get {
                return true;
              }
            }
            
            /// <summary>
            /// Writes is_enabled, then channel_mask, then each band as its own length-delimited
            /// record; an empty band list writes nothing.
            /// </summary>
            public override void WriteTo(pb::ICodedOutputStream output) {
              int size = SerializedSize;
              string[] field_names = _equalizationTypeFieldNames;
              if (hasIsEnabled) {
                output.WriteBool(10, field_names[2], IsEnabled);
              }
              if (hasChannelMask) {
                output.WriteInt32(20, field_names[1], ChannelMask);
              }
              if (bands_.Count > 0) {
                output.WriteMessageArray(30, field_names[0], bands_);
              }
            }
            
            private int memoizedSerializedSize = -1;
            /// <summary>
            /// Example: IsEnabled true costs 2 bytes, and one band of 11 bytes costs 2 + 1 + 11 =
            /// 14 (tag 242 takes two bytes, length one), 16 bytes in all.
            /// </summary>
            public override int SerializedSize {
              get {
                int size = memoizedSerializedSize;
                if (size != -1) return size;
                
                size = 0;
                if (hasIsEnabled) {
                  size += pb::CodedOutputStream.ComputeBoolSize(10, IsEnabled);
                }
                if (hasChannelMask) {
                  size += pb::CodedOutputStream.ComputeInt32Size(20, ChannelMask);
                }
                foreach (global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.Types.equalization_type.Types.band_type element in BandsList) {
                  size += pb::CodedOutputStream.ComputeMessageSize(30, element);
                }
                memoizedSerializedSize = size;
                return size;
              }
            }
            /// <summary>
            /// Includes the set scalars and every band, consistent with Equals.
            /// </summary>
            public override int GetHashCode() {
              int hash = GetType().GetHashCode();
              if (hasIsEnabled) hash ^= isEnabled_.GetHashCode();
              if (hasChannelMask) hash ^= channelMask_.GetHashCode();
              foreach (global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.Types.equalization_type.Types.band_type i in bands_)
                hash ^= i.GetHashCode();
              return hash;
            }
            
            /// <summary>
            /// Checks both scalars with their flags, then band count before comparing bands one by
            /// one in order.
            /// </summary>
            public override bool Equals(object obj) {
              equalization_type other = obj as equalization_type;
              if (other == null) return false;
              if (hasIsEnabled != other.hasIsEnabled || (hasIsEnabled && !isEnabled_.Equals(other.isEnabled_))) return false;
              if (hasChannelMask != other.hasChannelMask || (hasChannelMask && !channelMask_.Equals(other.channelMask_))) return false;
                if(bands_.Count != other.bands_.Count) return false;
              for (int ix=0; ix < bands_.Count; ix++)
                if(!bands_[ix].Equals(other.bands_[ix])) return false;
              return true;
            }

            /// <summary>
            /// Prints the scalars with their flags, then the band list.
            /// </summary>
            public override void PrintTo(global::System.IO.TextWriter writer) {
              PrintField("is_enabled", hasIsEnabled, isEnabled_, writer);
              PrintField("channel_mask", hasChannelMask, channelMask_, writer);
              PrintField("bands", bands_, writer);
            }
            
            /// <summary>
            /// Parses into a fresh builder; band records are appended in arrival order.
            /// </summary>
            public static equalization_type ParseFrom(pb::ByteString data) {
              return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
            }
            public static equalization_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
              return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
            }
            public static equalization_type ParseFrom(byte[] data) {
              return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
            }
            public static equalization_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
              return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
            }
            public static equalization_type ParseFrom(global::System.IO.Stream input) {
              return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
            }
            public static equalization_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
              return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
            }
            /// <summary>
            /// Expects a varint length prefix before the body.
            /// </summary>
            public static equalization_type ParseDelimitedFrom(global::System.IO.Stream input) {
              return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
            }
            public static equalization_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
              return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
            }
            public static equalization_type ParseFrom(pb::ICodedInputStream input) {
              return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
            }
            public static equalization_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
              return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
            }
            /// <summary>
            /// Freezes the band list in place; the scalar fields are protected by the builder's
            /// copy-on-write.
            /// </summary>
            private equalization_type MakeReadOnly() {
              bands_.MakeReadOnly();
              return this;
            }
            
            /// <summary>
            /// Starts from the shared empty equalization_type.
            /// </summary>
            public static Builder CreateBuilder() { return new Builder(); }
            public override Builder ToBuilder() { return CreateBuilder(this); }
            public override Builder CreateBuilderForType() { return new Builder(); }
            public static Builder CreateBuilder(equalization_type prototype) {
              return new Builder(prototype);
            }
            
            /// <summary>
            /// Copy-on-write builder for one equalization entry and its bands.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public sealed class Builder : pb::GeneratedBuilderLite<equalization_type, Builder> {
              private bool resultIsReadOnly;
              private equalization_type result;  
              
              protected override Builder ThisBuilder {
                get { return this; }
              }
              
              public Builder() {
                result = DefaultInstance;
                resultIsReadOnly = true;
              }
              
              /// <summary>
              /// Shares the prototype as read-only until the first change.
              /// </summary>
              internal Builder(equalization_type cloneFrom) {
                result = cloneFrom;
                resultIsReadOnly = true;
              }
              
              /// <summary>
              /// Copies the shared instance into a fresh one before the first write; the bands are
              /// added to a new list, while the band messages themselves, already frozen, are
              /// shared.
              /// </summary>
              private equalization_type PrepareBuilder() {
                if (resultIsReadOnly) {
                  equalization_type original = result;
                  result = new equalization_type();
                  resultIsReadOnly = false;
                  MergeFrom(original);
                }
                return result;
              }
              
              public override bool IsInitialized {
                get { return result.IsInitialized; }
              }
              
              protected override equalization_type MessageBeingBuilt {
                get { return PrepareBuilder(); }
              }
              
              /// <summary>
              /// Returns to the shared default without copying.
              /// </summary>
              public override Builder Clear() {
                result = DefaultInstance;
                resultIsReadOnly = true;
                return this;
              }
              
              /// <summary>
              /// Copies a private result so the clone gets its own band list.
              /// </summary>
              public override Builder Clone() {
                if (resultIsReadOnly) {
                  return new Builder(result);
                } else {
                  return new Builder().MergeFrom(result);
                }
              }
              
              public override equalization_type DefaultInstanceForType {
                get { return global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.Types.equalization_type.DefaultInstance; }
              }
              
              /// <summary>
              /// Freezes the band list and returns result; later edits copy first.
              /// </summary>
              public override equalization_type BuildPartial() {
                if (resultIsReadOnly) {
                  return result;
                }
                resultIsReadOnly = true;
                return result.MakeReadOnly();
              }
              
              public override Builder MergeFrom(pb::IMessageLite other) {
                if (other is equalization_type) {
                  return MergeFrom((equalization_type) other);
                } else {
                  base.MergeFrom(other);
                  return this;
                }
              }
              
              /// <summary>
              /// Set scalars of other overwrite those here, while bands are appended: two bands
              /// here merged with one there gives three.
              /// </summary>
              public override Builder MergeFrom(equalization_type other) {
                if (other == global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.Types.equalization_type.DefaultInstance) return this;
                PrepareBuilder();
                if (other.HasIsEnabled) {
                  IsEnabled = other.IsEnabled;
                }
                if (other.HasChannelMask) {
                  ChannelMask = other.ChannelMask;
                }
                if (other.bands_.Count != 0) {
                  result.bands_.Add(other.bands_);
                }
                return this;
              }
              
              public override Builder MergeFrom(pb::ICodedInputStream input) {
                return MergeFrom(input, pb::ExtensionRegistry.Empty);
              }
              
              /// <summary>
              /// Reads scalars into result by reference and appends band records as they arrive.
              /// </summary>
              public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
                PrepareBuilder();
                uint tag;
                string field_name;
                while (input.ReadTag(out tag, out field_name)) {
                  if(tag == 0 && field_name != null) {
                    int field_ordinal = global::System.Array.BinarySearch(_equalizationTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
                    if(field_ordinal >= 0)
                      tag = _equalizationTypeFieldTags[field_ordinal];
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
                    case 80: {
                      result.hasIsEnabled = input.ReadBool(ref result.isEnabled_);
                      break;
                    }
                    case 160: {
                      result.hasChannelMask = input.ReadInt32(ref result.channelMask_);
                      break;
                    }
                    // Tag 242 is field 30; ReadMessageArray parses the band records starting at
                    // this tag and appends them to result.bands_.
                    case 242: {
                      input.ReadMessageArray(tag, field_name, result.bands_, global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.Types.equalization_type.Types.band_type.DefaultInstance, extensionRegistry);
                      break;
                    }
                  }
                }
                return this;
              }
              
              
              public bool HasIsEnabled {
                get { return result.hasIsEnabled; }
              }
              public bool IsEnabled {
                get { return result.IsEnabled; }
                set { SetIsEnabled(value); }
              }
              /// <summary>
              /// Marks is_enabled present even for false.
              /// </summary>
              public Builder SetIsEnabled(bool value) {
                PrepareBuilder();
                result.hasIsEnabled = true;
                result.isEnabled_ = value;
                return this;
              }
              /// <summary>
              /// Drops the flag and restores false.
              /// </summary>
              public Builder ClearIsEnabled() {
                PrepareBuilder();
                result.hasIsEnabled = false;
                result.isEnabled_ = false;
                return this;
              }
              
              public bool HasChannelMask {
                get { return result.hasChannelMask; }
              }
              public int ChannelMask {
                get { return result.ChannelMask; }
                set { SetChannelMask(value); }
              }
              /// <summary>
              /// Marks the mask present so it will be written, including -1.
              /// </summary>
              public Builder SetChannelMask(int value) {
                PrepareBuilder();
                result.hasChannelMask = true;
                result.channelMask_ = value;
                return this;
              }
              /// <summary>
              /// Restores -1, the initial value.
              /// </summary>
              public Builder ClearChannelMask() {
                PrepareBuilder();
                result.hasChannelMask = false;
                result.channelMask_ = -1;
                return this;
              }
              
              /// <summary>
              /// Forces a private copy and returns its live band list; bands added through it skip
              /// the null check that AddBands performs.
              /// </summary>
              public pbc::IPopsicleList<global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.Types.equalization_type.Types.band_type> BandsList {
                get { return PrepareBuilder().bands_; }
              }
              /// <summary>
              /// Reads the count without copying.
              /// </summary>
              public int BandsCount {
                get { return result.BandsCount; }
              }
              public global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.Types.equalization_type.Types.band_type GetBands(int index) {
                return result.GetBands(index);
              }
              /// <summary>
              /// Replaces the band at index, which must be within 0..BandsCount-1; the null check
              /// comes before any copy.
              /// </summary>
              public Builder SetBands(int index, global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.Types.equalization_type.Types.band_type value) {
                pb::ThrowHelper.ThrowIfNull(value, "value");
                PrepareBuilder();
                result.bands_[index] = value;
                return this;
              }
              /// <summary>
              /// Stores the frozen result of the sub-builder's Build().
              /// </summary>
              public Builder SetBands(int index, global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.Types.equalization_type.Types.band_type.Builder builderForValue) {
                pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                PrepareBuilder();
                result.bands_[index] = builderForValue.Build();
                return this;
              }     
              /// <summary>
              /// Appends one band after the existing ones.
              /// </summary>
              public Builder AddBands(global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.Types.equalization_type.Types.band_type value) {
                pb::ThrowHelper.ThrowIfNull(value, "value");
                PrepareBuilder();
                result.bands_.Add(value);
                return this;
              }
              public Builder AddBands(global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.Types.equalization_type.Types.band_type.Builder builderForValue) {
                pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                PrepareBuilder();
                result.bands_.Add(builderForValue.Build());
                return this;
              }
              /// <summary>
              /// Appends all given bands in enumeration order.
              /// </summary>
              public Builder AddRangeBands(scg::IEnumerable<global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.Types.equalization_type.Types.band_type> values) {
                PrepareBuilder();
                result.bands_.Add(values);
                return this;
              }
              /// <summary>
              /// Empties only this builder's private band list.
              /// </summary>
              public Builder ClearBands() {
                PrepareBuilder();
                result.bands_.Clear();
                return this;
              }
            }
            /// <summary>
            /// Initializes the descriptor holder before equalization_type is used.
            /// </summary>
            static equalization_type() {
              object.ReferenceEquals(global::FrameWork.Data.AudioMixer.AudioMixerConfiguration.Descriptor, null);
            }
          }
        }
        #endregion
        
        public const int CompressorsFieldNumber = 10;
        /// <summary>
        /// Mutable while a builder owns this instance, frozen by MakeReadOnly.
        /// </summary>
        private pbc::PopsicleList<global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.Types.compressor_type> compressors_ = new pbc::PopsicleList<global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.Types.compressor_type>();
        /// <summary>
        /// Returns the list itself; frozen on a built message.
        /// </summary>
        public scg::IList<global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.Types.compressor_type> CompressorsList {
          get { return compressors_; }
        }
        public int CompressorsCount {
          get { return compressors_.Count; }
        }
        public global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.Types.compressor_type GetCompressors(int index) {
          return compressors_[index];
        }
        
        public const int EqualizationFieldNumber = 20;
        /// <summary>
        /// Same life cycle as compressors_.
        /// </summary>
        private pbc::PopsicleList<global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.Types.equalization_type> equalization_ = new pbc::PopsicleList<global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.Types.equalization_type>();
        public scg::IList<global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.Types.equalization_type> EqualizationList {
          get { return equalization_; }
        }
        public int EqualizationCount {
          get { return equalization_.Count; }
        }
        public global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.Types.equalization_type GetEqualization(int index) {
          return equalization_[index];
        }
        
        /// <summary>
        /// Nothing is required, so any effects value is complete.
        /// </summary>
        public override bool IsInitialized {
          get {
            return true;
          }
        }
        
        /// <summary>
        /// Writes all compressors first, then all equalization entries; an empty list writes
        /// nothing, so an empty effects_type has no bytes at all.
        /// </summary>
        public override void WriteTo(pb::ICodedOutputStream output) {
          int size = SerializedSize;
          string[] field_names = _effectsTypeFieldNames;
          if (compressors_.Count > 0) {
            output.WriteMessageArray(10, field_names[0], compressors_);
          }
          if (equalization_.Count > 0) {
            output.WriteMessageArray(20, field_names[1], equalization_);
          }
        }
        
        private int memoizedSerializedSize = -1;
        /// <summary>
        /// Example: one compressor with only Enabled set (body 2) costs 1 + 1 + 2 = 4 bytes, and
        /// one equalization with only IsEnabled set (body 2) costs 2 + 1 + 2 = 5, because tag 162
        /// needs two varint bytes; 9 bytes in all.
        /// </summary>
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;
            
            size = 0;
            foreach (global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.Types.compressor_type element in CompressorsList) {
              size += pb::CodedOutputStream.ComputeMessageSize(10, element);
            }
            foreach (global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.Types.equalization_type element in EqualizationList) {
              size += pb::CodedOutputStream.ComputeMessageSize(20, element);
            }
            memoizedSerializedSize = size;
            return size;
          }
        }
        /// <summary>
        /// XORs each element's hash into the type's hash; equal messages give equal values.
        /// </summary>
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
          foreach (global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.Types.compressor_type i in compressors_)
            hash ^= i.GetHashCode();
          foreach (global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.Types.equalization_type i in equalization_)
            hash ^= i.GetHashCode();
          return hash;
        }
        
        /// <summary>
        /// Compares counts before elements, list by list, in order.
        /// </summary>
        public override bool Equals(object obj) {
          effects_type other = obj as effects_type;
          if (other == null) return false;
            if(compressors_.Count != other.compressors_.Count) return false;
          for (int ix=0; ix < compressors_.Count; ix++)
            if(!compressors_[ix].Equals(other.compressors_[ix])) return false;
            if(equalization_.Count != other.equalization_.Count) return false;
          for (int ix=0; ix < equalization_.Count; ix++)
            if(!equalization_[ix].Equals(other.equalization_[ix])) return false;
          return true;
        }

        /// <summary>
        /// Prints both lists in declaration order.
        /// </summary>
        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("compressors", compressors_, writer);
          PrintField("equalization", equalization_, writer);
        }
        
        /// <summary>
        /// Each overload parses into a fresh builder; elements from repeated records are appended.
        /// </summary>
        public static effects_type ParseFrom(pb::ByteString data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static effects_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static effects_type ParseFrom(byte[] data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static effects_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static effects_type ParseFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static effects_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        /// <summary>
        /// Reads a varint length first, then that many bytes.
        /// </summary>
        public static effects_type ParseDelimitedFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
        }
        public static effects_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
        }
        public static effects_type ParseFrom(pb::ICodedInputStream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static effects_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        /// <summary>
        /// Freezes both lists in place and returns the instance.
        /// </summary>
        private effects_type MakeReadOnly() {
          compressors_.MakeReadOnly();
          equalization_.MakeReadOnly();
          return this;
        }
        
        /// <summary>
        /// Starts from the shared empty effects_type.
        /// </summary>
        public static Builder CreateBuilder() { return new Builder(); }
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(effects_type prototype) {
          return new Builder(prototype);
        }
        
        /// <summary>
        /// Copy-on-write builder for the effects lists.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed class Builder : pb::GeneratedBuilderLite<effects_type, Builder> {
          private bool resultIsReadOnly;
          private effects_type result;  
          
          protected override Builder ThisBuilder {
            get { return this; }
          }
          
          public Builder() {
            result = DefaultInstance;
            resultIsReadOnly = true;
          }
          
          /// <summary>
          /// Shares the prototype read-only until the first change.
          /// </summary>
          internal Builder(effects_type cloneFrom) {
            result = cloneFrom;
            resultIsReadOnly = true;
          }
          
          /// <summary>
          /// Copies both lists of the shared instance into a fresh one before any write.
          /// </summary>
          private effects_type PrepareBuilder() {
            if (resultIsReadOnly) {
              effects_type original = result;
              result = new effects_type();
              resultIsReadOnly = false;
              MergeFrom(original);
            }
            return result;
          }
          
          public override bool IsInitialized {
            get { return result.IsInitialized; }
          }
          
          protected override effects_type MessageBeingBuilt {
            get { return PrepareBuilder(); }
          }
          
          /// <summary>
          /// Returns to the shared empty instance.
          /// </summary>
          public override Builder Clear() {
            result = DefaultInstance;
            resultIsReadOnly = true;
            return this;
          }
          
          /// <summary>
          /// Copies a private result so clone and original hold separate lists.
          /// </summary>
          public override Builder Clone() {
            if (resultIsReadOnly) {
              return new Builder(result);
            } else {
              return new Builder().MergeFrom(result);
            }
          }
          
          public override effects_type DefaultInstanceForType {
            get { return global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.DefaultInstance; }
          }
          
          /// <summary>
          /// Freezes both lists and returns result; later edits copy first.
          /// </summary>
          public override effects_type BuildPartial() {
            if (resultIsReadOnly) {
              return result;
            }
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }
          
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is effects_type) {
              return MergeFrom((effects_type) other);
            } else {
              base.MergeFrom(other);
              return this;
            }
          }
          
          /// <summary>
          /// Appends other's compressors and equalization entries after the existing ones; this is
          /// also how MergeEffects in the stream builders concatenates effects.
          /// </summary>
          public override Builder MergeFrom(effects_type other) {
            if (other == global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.DefaultInstance) return this;
            PrepareBuilder();
            if (other.compressors_.Count != 0) {
              result.compressors_.Add(other.compressors_);
            }
            if (other.equalization_.Count != 0) {
              result.equalization_.Add(other.equalization_);
            }
            return this;
          }
          
          public override Builder MergeFrom(pb::ICodedInputStream input) {
            return MergeFrom(input, pb::ExtensionRegistry.Empty);
          }
          
          /// <summary>
          /// Reads both repeated fields, appending elements in arrival order; unrecognized tags go
          /// to ParseUnknownField.
          /// </summary>
          public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            PrepareBuilder();
            uint tag;
            string field_name;
            while (input.ReadTag(out tag, out field_name)) {
              if(tag == 0 && field_name != null) {
                int field_ordinal = global::System.Array.BinarySearch(_effectsTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
                if(field_ordinal >= 0)
                  tag = _effectsTypeFieldTags[field_ordinal];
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
                // Tag 82 is field 10: compressor records appended to result.compressors_.
                case 82: {
                  input.ReadMessageArray(tag, field_name, result.compressors_, global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.Types.compressor_type.DefaultInstance, extensionRegistry);
                  break;
                }
                // Tag 162 is field 20: equalization records appended to result.equalization_.
                case 162: {
                  input.ReadMessageArray(tag, field_name, result.equalization_, global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.Types.equalization_type.DefaultInstance, extensionRegistry);
                  break;
                }
              }
            }
            return this;
          }
          
          
          /// <summary>
          /// Forces a private copy and returns the live compressor list; items added through it
          /// skip the null check of AddCompressors.
          /// </summary>
          public pbc::IPopsicleList<global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.Types.compressor_type> CompressorsList {
            get { return PrepareBuilder().compressors_; }
          }
          /// <summary>
          /// Reads the count without copying.
          /// </summary>
          public int CompressorsCount {
            get { return result.CompressorsCount; }
          }
          public global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.Types.compressor_type GetCompressors(int index) {
            return result.GetCompressors(index);
          }
          /// <summary>
          /// Replaces the compressor at index, which must be within range; null is rejected before
          /// any copy.
          /// </summary>
          public Builder SetCompressors(int index, global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.Types.compressor_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.compressors_[index] = value;
            return this;
          }
          /// <summary>
          /// Stores the frozen result of the sub-builder's Build().
          /// </summary>
          public Builder SetCompressors(int index, global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.Types.compressor_type.Builder builderForValue) {
            pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            PrepareBuilder();
            result.compressors_[index] = builderForValue.Build();
            return this;
          }     
          /// <summary>
          /// Appends one compressor.
          /// </summary>
          public Builder AddCompressors(global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.Types.compressor_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.compressors_.Add(value);
            return this;
          }
          public Builder AddCompressors(global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.Types.compressor_type.Builder builderForValue) {
            pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            PrepareBuilder();
            result.compressors_.Add(builderForValue.Build());
            return this;
          }
          /// <summary>
          /// Appends each given compressor in enumeration order.
          /// </summary>
          public Builder AddRangeCompressors(scg::IEnumerable<global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.Types.compressor_type> values) {
            PrepareBuilder();
            result.compressors_.Add(values);
            return this;
          }
          /// <summary>
          /// Empties only the private copy's compressor list.
          /// </summary>
          public Builder ClearCompressors() {
            PrepareBuilder();
            result.compressors_.Clear();
            return this;
          }
          
          /// <summary>
          /// Live equalization list of the private copy, with the same null-check caveat.
          /// </summary>
          public pbc::IPopsicleList<global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.Types.equalization_type> EqualizationList {
            get { return PrepareBuilder().equalization_; }
          }
          public int EqualizationCount {
            get { return result.EqualizationCount; }
          }
          public global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.Types.equalization_type GetEqualization(int index) {
            return result.GetEqualization(index);
          }
          /// <summary>
          /// Replaces one equalization entry; index must be within 0..EqualizationCount-1.
          /// </summary>
          public Builder SetEqualization(int index, global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.Types.equalization_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.equalization_[index] = value;
            return this;
          }
          /// <summary>
          /// Stores the sub-builder's frozen result, not the sub-builder.
          /// </summary>
          public Builder SetEqualization(int index, global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.Types.equalization_type.Builder builderForValue) {
            pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            PrepareBuilder();
            result.equalization_[index] = builderForValue.Build();
            return this;
          }     
          /// <summary>
          /// Appends one equalization entry after the existing ones.
          /// </summary>
          public Builder AddEqualization(global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.Types.equalization_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.equalization_.Add(value);
            return this;
          }
          public Builder AddEqualization(global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.Types.equalization_type.Builder builderForValue) {
            pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            PrepareBuilder();
            result.equalization_.Add(builderForValue.Build());
            return this;
          }
          /// <summary>
          /// Appends the given entries in enumeration order.
          /// </summary>
          public Builder AddRangeEqualization(scg::IEnumerable<global::FrameWork.Data.AudioMixer.configuration.Types.effects_type.Types.equalization_type> values) {
            PrepareBuilder();
            result.equalization_.Add(values);
            return this;
          }
          /// <summary>
          /// Empties only this builder's equalization list.
          /// </summary>
          public Builder ClearEqualization() {
            PrepareBuilder();
            result.equalization_.Clear();
            return this;
          }
        }
        /// <summary>
        /// Initializes the descriptor holder before effects_type is used.
        /// </summary>
        static effects_type() {
          object.ReferenceEquals(global::FrameWork.Data.AudioMixer.AudioMixerConfiguration.Descriptor, null);
        }
      }
    }
    #endregion
    
  }
  
}
