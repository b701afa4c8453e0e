/*
 * Defines protocol-buffer "lite" message classes: a router holding an ordered list of receivers
 * and an optional 64-bit time, where each receiver optionally carries an id message, a basic-info
 * message, a format message and a stats message. Each message is frozen once built and is changed
 * only through its nested Builder, which copies before its first edit. Writing emits the set
 * fields in field-number order and caches the encoded size. Parsing reads tags in a loop, maps
 * each tag (or a field name) to a field, and hands unknown ones to the base class. Merging appends
 * repeated fields, overwrites set scalars and merges sub-messages field by field.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace FrameWork.Data.Network.NDI {
  #region Messages

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class router : pb::GeneratedMessageLite<router, router.Builder> {
    /// <summary>
    /// The constructor is private, so instances come only from the static default instance or from
    /// a Builder's PrepareBuilder; callers never get a half-filled message except through a
    /// builder.
    /// </summary>
    private router() { }
    /// <summary>
    /// Shared empty message, created and frozen while the type initializes. Builder() and Clear()
    /// start from it, and MergeFrom treats a reference equal to it as having nothing to merge.
    /// </summary>
    private static readonly router defaultInstance = new router().MakeReadOnly();
    /// <summary>
    /// Kept in ordinal sort order because the parser finds names with Array.BinarySearch;
    /// "receiver" sorts before "repeated_change_time" since 'c' precedes 'p'. The tag array below
    /// is parallel to this one.
    /// </summary>
    private static readonly string[] _routerFieldNames = new string[] { "receiver", "repeated_change_time" };
    /// <summary>
    /// Each tag is the field number shifted left three bits ORed with the wire type: 290*8+2 = 2322
    /// marks a length-delimited receiver entry, and 300*8+0 = 2400 marks a varint time value.
    /// </summary>
    private static readonly uint[] _routerFieldTags = new uint[] { 2322, 2400 };

    static router() {
      // Reading the static Descriptor forces NetworkNDIRoutingServer's static initialization to
      // run before this type is first used; the comparison result itself is discarded.
      object.ReferenceEquals(global::FrameWork.Data.Network.NDI.NetworkNDIRoutingServer.Descriptor, null);
    }

    public const int ReceiverFieldNumber = 290;

    /// <summary>
    /// Backing list for the repeated receiver field. MakeReadOnly freezes it, so only the builder's
    /// private, still-mutable instance ever gains or loses entries.
    /// </summary>
    private pbc::PopsicleList<global::FrameWork.Data.Network.NDI.router.Types.receiver_type> receiver_ = new pbc::PopsicleList<global::FrameWork.Data.Network.NDI.router.Types.receiver_type>();
    /// <summary>
    /// Returns the backing list itself rather than a copy; for a built message it is the frozen
    /// list, so it can be read but not edited through this property.
    /// </summary>
    public scg::IList<global::FrameWork.Data.Network.NDI.router.Types.receiver_type> ReceiverList {
      get { return receiver_; }
    }
    public int ReceiverCount {
      get { return receiver_.Count; }
    }
    /// <summary>
    /// Plain list indexing, so index must lie in 0..ReceiverCount-1; the list rejects anything
    /// else.
    /// </summary>
    public global::FrameWork.Data.Network.NDI.router.Types.receiver_type GetReceiver(int index) {
      return receiver_[index];
    }

    public const int RepeatedChangeTimeFieldNumber = 300;

    /// <summary>
    /// The presence flag is kept apart from the value so that an explicitly set 0 can be told from
    /// an unset field; WriteTo, SerializedSize, Equals and GetHashCode all check it first.
    /// </summary>
    private bool hasRepeatedChangeTime;
    private long repeatedChangeTime_;

    public bool HasRepeatedChangeTime {
      get { return hasRepeatedChangeTime; }
    }
    public long RepeatedChangeTime {
      get { return repeatedChangeTime_; }
    }
    public static router DefaultInstance {
      get { return defaultInstance; }
    }

    public override router DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override router ThisMessage {
      get { return this; }
    }

    /// <summary>
    /// There are no required fields, so every instance counts as initialized and building never
    /// fails this check.
    /// </summary>
    public override bool IsInitialized {
      get {
        return true;
      }
    }
    
    /// <summary>
    /// Fields are written in ascending field-number order, and each one only when present (or
    /// non-empty for the list); the SerializedSize read at the start fills the size cache before
    /// any bytes are emitted.
    /// </summary>
    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _routerFieldNames;
      if (receiver_.Count > 0) {
        // Writes one length-delimited entry under field 290 for every receiver, in list order; an
        // empty list writes nothing at all.
        output.WriteMessageArray(290, field_names[0], receiver_);
      }
      // An unset time is omitted entirely, so a reader sees the field as absent rather than as 0.
      if (hasRepeatedChangeTime) {
        output.WriteInt64(300, field_names[1], RepeatedChangeTime);
      }
    }
    
    /// <summary>
    /// Cache for the encoded size, with -1 meaning "not computed yet". It is valid because a built
    /// message is never edited afterwards: later builder edits copy into a new instance first.
    /// </summary>
    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        // Once computed the value is returned straight away; the first call walks every receiver,
        // so the cache saves repeated work when a message is both sized and written.
        if (size != -1) return size;
        
        size = 0;
        foreach (global::FrameWork.Data.Network.NDI.router.Types.receiver_type element in ReceiverList) {
          // ComputeMessageSize counts the tag, the length prefix and the nested body, so the total
          // equals the exact byte count WriteTo will produce.
          size += pb::CodedOutputStream.ComputeMessageSize(290, element);
        }
        if (hasRepeatedChangeTime) {
          // The time costs a tag plus a varint whose length depends on the value; unset, it adds
          // nothing.
          size += pb::CodedOutputStream.ComputeInt64Size(300, RepeatedChangeTime);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }
    
    public override int GetHashCode() {
      // Starts from the runtime type's hash and folds in each present value with XOR. That makes
      // the result independent of receiver order, while Equals compares in order; equal messages
      // still produce equal hashes.
      int hash = GetType().GetHashCode();
      foreach (global::FrameWork.Data.Network.NDI.router.Types.receiver_type i in receiver_)
        hash ^= i.GetHashCode();
      // The time is mixed in only when set, matching Equals, which ignores the value of an unset
      // field.
      if (hasRepeatedChangeTime) hash ^= repeatedChangeTime_.GetHashCode();
      return hash;
    }
    
    /// <summary>
    /// Two routers are equal when they hold equal receivers in the same order and agree on the
    /// time's presence and, if present, its value; null or any other type gives false.
    /// </summary>
    public override bool Equals(object obj) {
      router other = obj as router;
      if (other == null) return false;
      // Comparing counts first lets the loop below index both lists without going past the end of
      // the shorter one.
      if (receiver_.Count != other.receiver_.Count) {
        return false;
      }
      for (int ix=0; ix < receiver_.Count; ix++) {
        if (!receiver_[ix].Equals(other.receiver_[ix])) {
          return false;
        }
      }
      // Both must agree on presence; the values are compared only when the field is set, so two
      // unset fields count as equal whatever the stored value.
      if (hasRepeatedChangeTime != other.hasRepeatedChangeTime ||
          (hasRepeatedChangeTime && !repeatedChangeTime_.Equals(other.repeatedChangeTime_))) return false;
      return true;
    }
    
    /// <summary>
    /// Text dump for debugging: the list is printed element by element, and the time only when its
    /// presence flag is set.
    /// </summary>
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("receiver", receiver_, writer);
      PrintField("repeated_change_time", hasRepeatedChangeTime, repeatedChangeTime_, writer);
    }
    
    public static router ParseFrom(pb::ByteString data) {
      // Each ParseFrom overload follows the same route: a fresh builder, a merge of the input into
      // it, then BuildParsed to freeze and return the result.
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    public static router ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    public static router ParseFrom(byte[] data) {
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    public static router ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    public static router ParseFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeFrom(input).BuildParsed();
    }
    public static router ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }
    public static router ParseDelimitedFrom(global::System.IO.Stream input) {
      // The delimited variants read a varint length prefix first and then exactly that many bytes,
      // so several messages can sit back to back on one stream.
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    public static router ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
    }
    public static router ParseFrom(pb::ICodedInputStream input) {
      return CreateBuilder().MergeFrom(input).BuildParsed();
    }
    public static router ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }
    /// <summary>
    /// Freezing the receiver list is the only step needed, because the scalar field has no setter
    /// on the message itself.
    /// </summary>
    private router MakeReadOnly() {
      receiver_.MakeReadOnly();
      return this;
    }
    
    /// <summary>
    /// A new builder starts out sharing the default instance and makes no copy until its first
    /// edit.
    /// </summary>
    public static Builder CreateBuilder() { return new Builder(); }
    /// <summary>
    /// ToBuilder wraps this frozen message directly, so getting a builder is cheap; the first edit
    /// through it copies the data into a new instance and leaves this message untouched.
    /// </summary>
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(router prototype) {
      return new Builder(prototype);
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilderLite<router, Builder> {
      /// <summary>
      /// True while result points at a message that must not change (the default instance, a
      /// prototype or something already built); PrepareBuilder copies before any write in that
      /// state.
      /// </summary>
      private bool resultIsReadOnly;
      /// <summary>
      /// The message being built. Every setter writes straight into this instance after
      /// PrepareBuilder, and BuildPartial hands it out without copying.
      /// </summary>
      private router result;
      
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        // Starting from the shared default instance costs nothing; the read-only flag makes sure
        // it is never written to.
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(router cloneFrom) {
        // Shares the caller's message instead of copying it, which is why the flag is set: the
        // first edit will copy it.
        result = cloneFrom;
        resultIsReadOnly = true;
      }
      
      /// <summary>
      /// Copy-on-write step that every mutator calls first. When result is read-only it makes a new
      /// empty message and merges the old one into it, so the prototype or a previously built
      /// message is never changed.
      /// </summary>
      private router PrepareBuilder() {
        if (resultIsReadOnly) {
          router original = result;
          result = new router();
          // The flag has to be cleared before MergeFrom runs, because MergeFrom calls
          // PrepareBuilder again; with the flag still set, that call would copy once more and
          // recurse without end.
          resultIsReadOnly = false;
          // When original is the default instance, MergeFrom returns at once and the fresh empty
          // message stays as it is.
          MergeFrom(original);
        }
        return result;
      }
      
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      protected override router MessageBeingBuilt {
        // Goes through PrepareBuilder, so the base class always gets a message it can write to and
        // never the frozen prototype.
        get { return PrepareBuilder(); }
      }
      
      /// <summary>
      /// Drops all edits by pointing back at the default instance; nothing is copied until the next
      /// edit.
      /// </summary>
      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }
      /// <summary>
      /// A read-only result can be shared, because each builder copies before its first write. A
      /// mutable result is copied via MergeFrom, so the two builders never change the same
      /// instance.
      /// </summary>
      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override router DefaultInstanceForType {
        get { return global::FrameWork.Data.Network.NDI.router.DefaultInstance; }
      }
      
      /// <summary>
      /// Returns the current message and marks it read-only. Later edits through this builder copy
      /// first, so the returned message stays fixed; calling it twice without edits returns the
      /// same instance.
      /// </summary>
      public override router BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      
      /// <summary>
      /// Messages of this exact type take the typed merge path; any other lite message goes to the
      /// base class's merge.
      /// </summary>
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is router) {
          return MergeFrom((router) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      /// <summary>
      /// Merges rather than replaces: receivers from other are appended after the existing ones,
      /// and the time is overwritten only when other has it set.
      /// </summary>
      public override Builder MergeFrom(router other) {
        // Merging the shared empty instance could change nothing, so it returns without even the
        // copy that PrepareBuilder would make.
        if (other == global::FrameWork.Data.Network.NDI.router.DefaultInstance) return this;
        PrepareBuilder();
        if (other.receiver_.Count != 0) {
          // Appends the whole list. For example, a builder holding 2 receivers merged with a
          // message holding 3 ends up with 5, the existing 2 first.
          result.receiver_.Add(other.receiver_);
        }
        if (other.HasRepeatedChangeTime) {
          // Goes through the property setter, so the presence flag is set together with the value.
          RepeatedChangeTime = other.RepeatedChangeTime;
        }
        return this;
      }
      
      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      /// <summary>
      /// Reads tags until the input ends or an end-group tag shows up; each recognised tag fills a
      /// field of result, which PrepareBuilder made writable before the loop.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        // ReadTag returns false at the end of the input, which ends the loop normally.
        while (input.ReadTag(out tag, out field_name)) {
        // Some inputs identify fields by name and give a zero tag; the name is searched in the
        // sorted name array and, if found, replaced by the matching tag from the parallel array,
        // so "receiver" becomes 2322.
        if(tag == 0 && field_name != null) {
          int field_ordinal = global::System.Array.BinarySearch(_routerFieldNames, field_name, global::System.StringComparer.Ordinal);
          if(field_ordinal >= 0)
            tag = _routerFieldTags[field_ordinal];
          else {
            // A name that is not in the array is handed to the base class's unknown-field
            // handling, and the loop moves on to the next tag.
            ParseUnknownField(input, extensionRegistry, tag, field_name);
            continue;
          }
        }
        switch (tag) {
          case 0: {
            // A zero tag left over at this point carries no field number, which protocol buffers
            // never allow, so parsing stops with an exception.
            throw pb::InvalidProtocolBufferException.InvalidTag();
          }
          default: {
            // An end-group tag means this message was read as a group and its end is reached, so
            // control returns to the enclosing parser.
            if (pb::WireFormat.IsEndGroupTag(tag)) {
              return this;
            }
            // Tags for fields this type does not define go to the base class, and parsing carries
            // on with the next tag.
            ParseUnknownField(input, extensionRegistry, tag, field_name);
            break;
          }
          case 2322: {
            // Parses one or more receiver entries with the default receiver as prototype and
            // appends them straight to the list, so repeated occurrences build up in wire order.
            input.ReadMessageArray(tag, field_name, result.receiver_, global::FrameWork.Data.Network.NDI.router.Types.receiver_type.DefaultInstance, extensionRegistry);
            break;
          }
          case 2400: {
            // ReadInt64 stores the value through the ref argument and returns whether it read one;
            // that result becomes the presence flag, and a later occurrence overwrites an earlier
            // one.
            result.hasRepeatedChangeTime = input.ReadInt64(ref result.repeatedChangeTime_);
            break;
          }
        }
        }
        return this;
      }
      
      
      /// <summary>
      /// PrepareBuilder runs first, so the caller gets the builder's own mutable list and any
      /// change made to it goes straight into the message being built.
      /// </summary>
      public pbc::IPopsicleList<global::FrameWork.Data.Network.NDI.router.Types.receiver_type> ReceiverList {
        get { return PrepareBuilder().receiver_; }
      }
      /// <summary>
      /// Only reads, so it skips PrepareBuilder and can look at a shared read-only result without
      /// copying it.
      /// </summary>
      public int ReceiverCount {
        get { return result.ReceiverCount; }
      }
      public global::FrameWork.Data.Network.NDI.router.Types.receiver_type GetReceiver(int index) {
        return result.GetReceiver(index);
      }
      /// <summary>
      /// Replaces the entry at index, which must already exist; null is rejected before the
      /// copy-on-write step, so a failed call leaves the builder as it was.
      /// </summary>
      public Builder SetReceiver(int index, global::FrameWork.Data.Network.NDI.router.Types.receiver_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.receiver_[index] = value;
        return this;
      }
      /// <summary>
      /// Builds the nested builder right away and stores that snapshot; later changes to
      /// builderForValue do not reach this list.
      /// </summary>
      public Builder SetReceiver(int index, global::FrameWork.Data.Network.NDI.router.Types.receiver_type.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.receiver_[index] = builderForValue.Build();
        return this;
      }
      /// <summary>
      /// Appends at the end; null is rejected first, so the list never holds a null entry added
      /// this way.
      /// </summary>
      public Builder AddReceiver(global::FrameWork.Data.Network.NDI.router.Types.receiver_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.receiver_.Add(value);
        return this;
      }
      /// <summary>
      /// Same as the value overload, but the stored entry is whatever builderForValue.Build()
      /// returns at this moment.
      /// </summary>
      public Builder AddReceiver(global::FrameWork.Data.Network.NDI.router.Types.receiver_type.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.receiver_.Add(builderForValue.Build());
        return this;
      }
      /// <summary>
      /// Appends every element of values in enumeration order, after the existing entries.
      /// </summary>
      public Builder AddRangeReceiver(scg::IEnumerable<global::FrameWork.Data.Network.NDI.router.Types.receiver_type> values) {
        PrepareBuilder();
        result.receiver_.Add(values);
        return this;
      }
      /// <summary>
      /// Empties the list of the builder's own copy; the message this builder started from keeps
      /// its receivers.
      /// </summary>
      public Builder ClearReceiver() {
        PrepareBuilder();
        result.receiver_.Clear();
        return this;
      }
      
      public bool HasRepeatedChangeTime {
        get { return result.hasRepeatedChangeTime; }
      }
      public long RepeatedChangeTime {
        get { return result.RepeatedChangeTime; }
        set { SetRepeatedChangeTime(value); }
      }
      /// <summary>
      /// Sets the flag together with the value, so even 0 is written out and counts as present.
      /// </summary>
      public Builder SetRepeatedChangeTime(long value) {
        PrepareBuilder();
        result.hasRepeatedChangeTime = true;
        result.repeatedChangeTime_ = value;
        return this;
      }
      /// <summary>
      /// Clears the flag and zeroes the stored value, so WriteTo and Equals treat the field as
      /// absent again.
      /// </summary>
      public Builder ClearRepeatedChangeTime() {
        PrepareBuilder();
        result.hasRepeatedChangeTime = false;
        result.repeatedChangeTime_ = 0L;
        return this;
      }
    }
    #region Nested types
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static partial class Types {
      #region enums
      #endregion
      #region messages
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed partial class rx_id_type : pb::GeneratedMessageLite<rx_id_type, rx_id_type.Builder> {
        private rx_id_type() { }
        /// <summary>
        /// Shared empty id, frozen at type initialization; Builder() and Clear() start from it, and
        /// MergeFrom skips it by reference.
        /// </summary>
        private static readonly rx_id_type defaultInstance = new rx_id_type().MakeReadOnly();
        /// <summary>
        /// Sorted ordinally for the binary search in the parser: "name" &lt; "net_ip" &lt; "port".
        /// </summary>
        private static readonly string[] _rxIdTypeFieldNames = new string[] { "name", "net_ip", "port" };
        /// <summary>
        /// Tags follow field number * 8 + wire type: 10*8+2 = 82 for the length-delimited string,
        /// 30*8+0 = 240 and 40*8+0 = 320 for the two varints.
        /// </summary>
        private static readonly uint[] _rxIdTypeFieldTags = new uint[] { 82, 240, 320 };
        
        public const int NameFieldNumber = 10;

        /// <summary>
        /// Presence flag for the string field; the stored text counts only while this is true.
        /// </summary>
        private bool hasName;
        private string name_ = "";

        public bool HasName {
          get { return hasName; }
        }
        public string Name {
          get { return name_; }
        }
        
        public const int NetIpFieldNumber = 30;

        private bool hasNetIp;
        private uint netIp_;

        public bool HasNetIp {
          get { return hasNetIp; }
        }
        /// <summary>
        /// uint is not a CLS-compliant type, so the property that exposes it is marked as such; the
        /// same applies to Port and to the builder members below.
        /// </summary>
        [global::System.CLSCompliant(false)]
        public uint NetIp {
          get { return netIp_; }
        }
        
        public const int PortFieldNumber = 40;

        private bool hasPort;
        private uint port_;

        public bool HasPort {
          get { return hasPort; }
        }
        [global::System.CLSCompliant(false)]
        public uint Port {
          get { return port_; }
        }
        
        public static rx_id_type DefaultInstance {
          get { return defaultInstance; }
        }
        
        public override rx_id_type DefaultInstanceForType {
          get { return DefaultInstance; }
        }
        
        protected override rx_id_type ThisMessage {
          get { return this; }
        }
        
        public override bool IsInitialized {
          get {
            return true;
          }
        }
        
        /// <summary>
        /// Writes the present fields in field-number order: name, then net_ip, then port. Absent
        /// fields take no bytes at all.
        /// </summary>
        public override void WriteTo(pb::ICodedOutputStream output) {
          int size = SerializedSize;
          string[] field_names = _rxIdTypeFieldNames;
          if (hasName) {
            output.WriteString(10, field_names[0], Name);
          }
          if (hasNetIp) {
            output.WriteUInt32(30, field_names[1], NetIp);
          }
          if (hasPort) {
            output.WriteUInt32(40, field_names[2], Port);
          }
        }
        
        private int memoizedSerializedSize = -1;
        /// <summary>
        /// Same memoization scheme as the router: -1 until computed, then the cached sum of the tag
        /// and value sizes of every present field.
        /// </summary>
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;
            
            size = 0;
            if (hasName) {
              size += pb::CodedOutputStream.ComputeStringSize(10, Name);
            }
            if (hasNetIp) {
              size += pb::CodedOutputStream.ComputeUInt32Size(30, NetIp);
            }
            if (hasPort) {
              size += pb::CodedOutputStream.ComputeUInt32Size(40, Port);
            }
            memoizedSerializedSize = size;
            return size;
          }
        }
        
        /// <summary>
        /// XOR of the type hash with each present field's hash; absent fields leave the hash
        /// unchanged, matching Equals, which ignores their stored values.
        /// </summary>
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
          if (hasName) hash ^= name_.GetHashCode();
          if (hasNetIp) hash ^= netIp_.GetHashCode();
          if (hasPort) hash ^= port_.GetHashCode();
          return hash;
        }
        
        /// <summary>
        /// Field by field, presence must match and present values must be equal; the name is
        /// compared with ordinal string equality.
        /// </summary>
        public override bool Equals(object obj) {
          rx_id_type other = obj as rx_id_type;
          if (other == null) return false;
          if (hasName != other.hasName ||
              (hasName && !name_.Equals(other.name_))) return false;
          if (hasNetIp != other.hasNetIp ||
              (hasNetIp && !netIp_.Equals(other.netIp_))) return false;
          if (hasPort != other.hasPort ||
              (hasPort && !port_.Equals(other.port_))) return false;
          return true;
        }
        
        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("name", hasName, name_, writer);
          PrintField("net_ip", hasNetIp, netIp_, writer);
          PrintField("port", hasPort, port_, writer);
        }
        #region MessageDescriptor
        #endregion
        
        public static rx_id_type ParseFrom(pb::ByteString data) {
          return CreateBuilder().MergeFrom(data).BuildParsed();
        }
        public static rx_id_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
        }
        public static rx_id_type ParseFrom(byte[] data) {
          return CreateBuilder().MergeFrom(data).BuildParsed();
        }
        public static rx_id_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
        }
        public static rx_id_type ParseFrom(global::System.IO.Stream input) {
          return CreateBuilder().MergeFrom(input).BuildParsed();
        }
        public static rx_id_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
        }
        public static rx_id_type ParseDelimitedFrom(global::System.IO.Stream input) {
          return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
        }
        public static rx_id_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
        }
        public static rx_id_type ParseFrom(pb::ICodedInputStream input) {
          return CreateBuilder().MergeFrom(input).BuildParsed();
        }
        public static rx_id_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
        }
        /// <summary>
        /// Nothing to freeze here because there is no repeated field, so it returns the same
        /// instance unchanged.
        /// </summary>
        private rx_id_type MakeReadOnly() {
          return this;
        }
        
        public static Builder CreateBuilder() { return new Builder(); }
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(rx_id_type prototype) {
          return new Builder(prototype);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed partial class Builder : pb::GeneratedBuilderLite<rx_id_type, Builder> {
          private bool resultIsReadOnly;
          private rx_id_type result;
          
          protected override Builder ThisBuilder {
            get { return this; }
          }
          public Builder() {
            result = DefaultInstance;
            resultIsReadOnly = true;
          }
          internal Builder(rx_id_type cloneFrom) {
            result = cloneFrom;
            resultIsReadOnly = true;
          }
          
          /// <summary>
          /// The same copy-on-write step as the router's builder: copy out of a read-only result
          /// before the first write, clearing the flag before MergeFrom to stop it recursing.
          /// </summary>
          private rx_id_type PrepareBuilder() {
            if (resultIsReadOnly) {
              rx_id_type original = result;
              result = new rx_id_type();
              resultIsReadOnly = false;
              MergeFrom(original);
            }
            return result;
          }
          
          public override bool IsInitialized {
            get { return result.IsInitialized; }
          }
          protected override rx_id_type MessageBeingBuilt {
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
          
          public override rx_id_type DefaultInstanceForType {
            get { return global::FrameWork.Data.Network.NDI.router.Types.rx_id_type.DefaultInstance; }
          }
          
          public override rx_id_type BuildPartial() {
            if (resultIsReadOnly) {
              return result;
            }
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }
          
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is rx_id_type) {
              return MergeFrom((rx_id_type) other);
            } else {
              base.MergeFrom(other);
              return this;
            }
          }
          
          /// <summary>
          /// Overwrites each field that other has set and leaves the rest alone; for example,
          /// merging a message with only port set changes the port and keeps the current name and
          /// address.
          /// </summary>
          public override Builder MergeFrom(rx_id_type other) {
            if (other == global::FrameWork.Data.Network.NDI.router.Types.rx_id_type.DefaultInstance) return this;
            PrepareBuilder();
            if (other.HasName) {
              Name = other.Name;
            }
            if (other.HasNetIp) {
              NetIp = other.NetIp;
            }
            if (other.HasPort) {
              Port = other.Port;
            }
            return this;
          }
          
          public override Builder MergeFrom(pb::ICodedInputStream input) {
            return MergeFrom(input, pb::ExtensionRegistry.Empty);
          }
          
          /// <summary>
          /// Same tag loop as the router: tag 0 with a name is mapped through the sorted name
          /// array, a bare 0 throws, an end-group tag returns and unknown tags go to the base
          /// class.
          /// </summary>
          public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            PrepareBuilder();
            uint tag;
            string field_name;
            while (input.ReadTag(out tag, out field_name)) {
            if(tag == 0 && field_name != null) {
              int field_ordinal = global::System.Array.BinarySearch(_rxIdTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
              if(field_ordinal >= 0)
                tag = _rxIdTypeFieldTags[field_ordinal];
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
              case 82: {
                // The string is read into the field by reference and its success becomes the
                // presence flag; a repeated occurrence replaces the earlier value.
                result.hasName = input.ReadString(ref result.name_);
                break;
              }
              case 240: {
                // Read as an unsigned 32-bit varint; like the other scalars, the last occurrence
                // in the input wins.
                result.hasNetIp = input.ReadUInt32(ref result.netIp_);
                break;
              }
              case 320: {
                result.hasPort = input.ReadUInt32(ref result.port_);
                break;
              }
            }
            }
            return this;
          }
          
          
          public bool HasName {
            get { return result.hasName; }
          }
          public string Name {
            get { return result.Name; }
            set { SetName(value); }
          }
          /// <summary>
          /// Null is rejected before PrepareBuilder, so a failed call makes no copy and changes
          /// nothing.
          /// </summary>
          public Builder SetName(string value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasName = true;
            result.name_ = value;
            return this;
          }
          /// <summary>
          /// Clears the flag and resets the stored text, so WriteTo leaves the name out and Equals
          /// treats it as unset.
          /// </summary>
          public Builder ClearName() {
            PrepareBuilder();
            result.hasName = false;
            result.name_ = "";
            return this;
          }
          
          public bool HasNetIp {
            get { return result.hasNetIp; }
          }
          [global::System.CLSCompliant(false)]
          public uint NetIp {
            get { return result.NetIp; }
            set { SetNetIp(value); }
          }
          [global::System.CLSCompliant(false)]
          public Builder SetNetIp(uint value) {
            PrepareBuilder();
            result.hasNetIp = true;
            result.netIp_ = value;
            return this;
          }
          /// <summary>
          /// Marks the address absent and zeroes the stored value.
          /// </summary>
          public Builder ClearNetIp() {
            PrepareBuilder();
            result.hasNetIp = false;
            result.netIp_ = 0;
            return this;
          }
          
          public bool HasPort {
            get { return result.hasPort; }
          }
          [global::System.CLSCompliant(false)]
          public uint Port {
            get { return result.Port; }
            set { SetPort(value); }
          }
          [global::System.CLSCompliant(false)]
          public Builder SetPort(uint value) {
            PrepareBuilder();
            result.hasPort = true;
            result.port_ = value;
            return this;
          }
          /// <summary>
          /// Marks the port absent and zeroes the stored value.
          /// </summary>
          public Builder ClearPort() {
            PrepareBuilder();
            result.hasPort = false;
            result.port_ = 0;
            return this;
          }
        }
        static rx_id_type() {
          // Touches the routing server's descriptor so that class's static initialization runs
          // before this nested type is used.
          object.ReferenceEquals(global::FrameWork.Data.Network.NDI.NetworkNDIRoutingServer.Descriptor, null);
        }
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed partial class rx_basic_nfo_type : pb::GeneratedMessageLite<rx_basic_nfo_type, rx_basic_nfo_type.Builder> {
        private rx_basic_nfo_type() { }
        /// <summary>
        /// Shared empty basic-info message, frozen at type initialization and used as the builder's
        /// starting point.
        /// </summary>
        private static readonly rx_basic_nfo_type defaultInstance = new rx_basic_nfo_type().MakeReadOnly();
        /// <summary>
        /// Ordinal sort order for the parser's binary search: "connected" &lt; "current_sender"
        /// &lt; "for_audio" &lt; "for_video" &lt; "wanted_sender". Because of this sort, index
        /// order differs from field-number order.
        /// </summary>
        private static readonly string[] _rxBasicNfoTypeFieldNames = new string[] { "connected", "current_sender", "for_audio", "for_video", "wanted_sender" };
        /// <summary>
        /// Parallel to the sorted names: connected 110*8+0 = 880, current_sender 100*8+2 = 802,
        /// for_audio 80*8+0 = 640, for_video 70*8+0 = 560, wanted_sender 90*8+2 = 722.
        /// </summary>
        private static readonly uint[] _rxBasicNfoTypeFieldTags = new uint[] { 880, 802, 640, 560, 722 };
        
        public const int ForVideoFieldNumber = 70;

        /// <summary>
        /// For bool fields the presence flag is the only way to tell an explicit false from an
        /// unset field; both leave the value itself false.
        /// </summary>
        private bool hasForVideo;
        private bool forVideo_;

        public bool HasForVideo {
          get { return hasForVideo; }
        }
        public bool ForVideo {
          get { return forVideo_; }
        }
        
        public const int ForAudioFieldNumber = 80;

        private bool hasForAudio;
        private bool forAudio_;

        public bool HasForAudio {
          get { return hasForAudio; }
        }
        public bool ForAudio {
          get { return forAudio_; }
        }
        
        public const int WantedSenderFieldNumber = 90;

        private bool hasWantedSender;
        private string wantedSender_ = "";

        public bool HasWantedSender {
          get { return hasWantedSender; }
        }
        public string WantedSender {
          get { return wantedSender_; }
        }
        
        public const int CurrentSenderFieldNumber = 100;

        private bool hasCurrentSender;
        private string currentSender_ = "";

        public bool HasCurrentSender {
          get { return hasCurrentSender; }
        }
        public string CurrentSender {
          get { return currentSender_; }
        }
        
        public const int ConnectedFieldNumber = 110;

        private bool hasConnected;
        private bool connected_;

        public bool HasConnected {
          get { return hasConnected; }
        }
        public bool Connected {
          get { return connected_; }
        }
        
        public static rx_basic_nfo_type DefaultInstance {
          get { return defaultInstance; }
        }
        
        public override rx_basic_nfo_type DefaultInstanceForType {
          get { return DefaultInstance; }
        }
        
        protected override rx_basic_nfo_type ThisMessage {
          get { return this; }
        }
        
        public override bool IsInitialized {
          get {
            return true;
          }
        }
        
        /// <summary>
        /// Writes in field-number order (70, 80, 90, 100, 110), but picks each name from the sorted
        /// array, which is why the indexes run 3, 2, 4, 1, 0.
        /// </summary>
        public override void WriteTo(pb::ICodedOutputStream output) {
          int size = SerializedSize;
          string[] field_names = _rxBasicNfoTypeFieldNames;
          if (hasForVideo) {
            output.WriteBool(70, field_names[3], ForVideo);
          }
          if (hasForAudio) {
            output.WriteBool(80, field_names[2], ForAudio);
          }
          if (hasWantedSender) {
            output.WriteString(90, field_names[4], WantedSender);
          }
          if (hasCurrentSender) {
            output.WriteString(100, field_names[1], CurrentSender);
          }
          if (hasConnected) {
            output.WriteBool(110, field_names[0], Connected);
          }
        }
        
        private int memoizedSerializedSize = -1;
        /// <summary>
        /// Sums tag and value sizes for present fields only and caches the total; the two strings
        /// add a length prefix and their encoded bytes.
        /// </summary>
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;
            
            size = 0;
            if (hasForVideo) {
              size += pb::CodedOutputStream.ComputeBoolSize(70, ForVideo);
            }
            if (hasForAudio) {
              size += pb::CodedOutputStream.ComputeBoolSize(80, ForAudio);
            }
            if (hasWantedSender) {
              size += pb::CodedOutputStream.ComputeStringSize(90, WantedSender);
            }
            if (hasCurrentSender) {
              size += pb::CodedOutputStream.ComputeStringSize(100, CurrentSender);
            }
            if (hasConnected) {
              size += pb::CodedOutputStream.ComputeBoolSize(110, Connected);
            }
            memoizedSerializedSize = size;
            return size;
          }
        }
        
        /// <summary>
        /// Folds each present field into the type hash with XOR; absent fields contribute nothing,
        /// in step with Equals.
        /// </summary>
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
          if (hasForVideo) hash ^= forVideo_.GetHashCode();
          if (hasForAudio) hash ^= forAudio_.GetHashCode();
          if (hasWantedSender) hash ^= wantedSender_.GetHashCode();
          if (hasCurrentSender) hash ^= currentSender_.GetHashCode();
          if (hasConnected) hash ^= connected_.GetHashCode();
          return hash;
        }
        
        /// <summary>
        /// Presence must match field by field; values are compared only for fields that are set,
        /// the two strings with ordinal equality.
        /// </summary>
        public override bool Equals(object obj) {
          rx_basic_nfo_type other = obj as rx_basic_nfo_type;
          if (other == null) return false;
          if (hasForVideo != other.hasForVideo ||
              (hasForVideo && !forVideo_.Equals(other.forVideo_))) return false;
          if (hasForAudio != other.hasForAudio ||
              (hasForAudio && !forAudio_.Equals(other.forAudio_))) return false;
          if (hasWantedSender != other.hasWantedSender ||
              (hasWantedSender && !wantedSender_.Equals(other.wantedSender_))) return false;
          if (hasCurrentSender != other.hasCurrentSender ||
              (hasCurrentSender && !currentSender_.Equals(other.currentSender_))) return false;
          if (hasConnected != other.hasConnected ||
              (hasConnected && !connected_.Equals(other.connected_))) return false;
          return true;
        }
        
        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("for_video", hasForVideo, forVideo_, writer);
          PrintField("for_audio", hasForAudio, forAudio_, writer);
          PrintField("wanted_sender", hasWantedSender, wantedSender_, writer);
          PrintField("current_sender", hasCurrentSender, currentSender_, writer);
          PrintField("connected", hasConnected, connected_, writer);
        }
        #region MessageDescriptor
        #endregion
        
        public static rx_basic_nfo_type ParseFrom(pb::ByteString data) {
          return CreateBuilder().MergeFrom(data).BuildParsed();
        }
        public static rx_basic_nfo_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
        }
        public static rx_basic_nfo_type ParseFrom(byte[] data) {
          return CreateBuilder().MergeFrom(data).BuildParsed();
        }
        public static rx_basic_nfo_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
        }
        public static rx_basic_nfo_type ParseFrom(global::System.IO.Stream input) {
          return CreateBuilder().MergeFrom(input).BuildParsed();
        }
        public static rx_basic_nfo_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
        }
        public static rx_basic_nfo_type ParseDelimitedFrom(global::System.IO.Stream input) {
          return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
        }
        public static rx_basic_nfo_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
        }
        public static rx_basic_nfo_type ParseFrom(pb::ICodedInputStream input) {
          return CreateBuilder().MergeFrom(input).BuildParsed();
        }
        public static rx_basic_nfo_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
        }
        /// <summary>
        /// No repeated fields, so there is nothing to freeze and the instance is returned as is.
        /// </summary>
        private rx_basic_nfo_type MakeReadOnly() {
          return this;
        }
        
        public static Builder CreateBuilder() { return new Builder(); }
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(rx_basic_nfo_type prototype) {
          return new Builder(prototype);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed partial class Builder : pb::GeneratedBuilderLite<rx_basic_nfo_type, Builder> {
          private bool resultIsReadOnly;
          private rx_basic_nfo_type result;
          
          protected override Builder ThisBuilder {
            get { return this; }
          }
          public Builder() {
            result = DefaultInstance;
            resultIsReadOnly = true;
          }
          internal Builder(rx_basic_nfo_type cloneFrom) {
            result = cloneFrom;
            resultIsReadOnly = true;
          }
          
          /// <summary>
          /// Copy-on-write before the first edit, as in the other builders; the flag is cleared
          /// before MergeFrom so the nested PrepareBuilder call returns at once.
          /// </summary>
          private rx_basic_nfo_type PrepareBuilder() {
            if (resultIsReadOnly) {
              rx_basic_nfo_type original = result;
              result = new rx_basic_nfo_type();
              resultIsReadOnly = false;
              MergeFrom(original);
            }
            return result;
          }
          
          public override bool IsInitialized {
            get { return result.IsInitialized; }
          }
          protected override rx_basic_nfo_type MessageBeingBuilt {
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
          
          public override rx_basic_nfo_type DefaultInstanceForType {
            get { return global::FrameWork.Data.Network.NDI.router.Types.rx_basic_nfo_type.DefaultInstance; }
          }
          
          public override rx_basic_nfo_type BuildPartial() {
            if (resultIsReadOnly) {
              return result;
            }
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }
          
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is rx_basic_nfo_type) {
              return MergeFrom((rx_basic_nfo_type) other);
            } else {
              base.MergeFrom(other);
              return this;
            }
          }
          
          /// <summary>
          /// Each field set on other replaces the builder's value; fields unset on other are kept,
          /// so a merge never clears anything.
          /// </summary>
          public override Builder MergeFrom(rx_basic_nfo_type other) {
            if (other == global::FrameWork.Data.Network.NDI.router.Types.rx_basic_nfo_type.DefaultInstance) return this;
            PrepareBuilder();
            if (other.HasForVideo) {
              ForVideo = other.ForVideo;
            }
            if (other.HasForAudio) {
              ForAudio = other.ForAudio;
            }
            if (other.HasWantedSender) {
              WantedSender = other.WantedSender;
            }
            if (other.HasCurrentSender) {
              CurrentSender = other.CurrentSender;
            }
            if (other.HasConnected) {
              Connected = other.Connected;
            }
            return this;
          }
          
          public override Builder MergeFrom(pb::ICodedInputStream input) {
            return MergeFrom(input, pb::ExtensionRegistry.Empty);
          }
          
          /// <summary>
          /// Tag loop like the others; named fields are mapped through the sorted name array to the
          /// parallel tag array before the switch.
          /// </summary>
          public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            PrepareBuilder();
            uint tag;
            string field_name;
            while (input.ReadTag(out tag, out field_name)) {
            if(tag == 0 && field_name != null) {
              int field_ordinal = global::System.Array.BinarySearch(_rxBasicNfoTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
              if(field_ordinal >= 0)
                tag = _rxBasicNfoTypeFieldTags[field_ordinal];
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
              case 560: {
                // Bool fields arrive as varints; each read sets the value by reference and the
                // presence flag from its result, and the last occurrence wins.
                result.hasForVideo = input.ReadBool(ref result.forVideo_);
                break;
              }
              case 640: {
                result.hasForAudio = input.ReadBool(ref result.forAudio_);
                break;
              }
              case 722: {
                // The two string fields use length-delimited tags (722 and 802); a repeated
                // occurrence replaces the earlier text.
                result.hasWantedSender = input.ReadString(ref result.wantedSender_);
                break;
              }
              case 802: {
                result.hasCurrentSender = input.ReadString(ref result.currentSender_);
                break;
              }
              case 880: {
                result.hasConnected = input.ReadBool(ref result.connected_);
                break;
              }
            }
            }
            return this;
          }
          
          
          public bool HasForVideo {
            get { return result.hasForVideo; }
          }
          public bool ForVideo {
            get { return result.ForVideo; }
            set { SetForVideo(value); }
          }
          /// <summary>
          /// Sets the flag even for false, so an explicit false is written out and counts as
          /// present in Equals.
          /// </summary>
          public Builder SetForVideo(bool value) {
            PrepareBuilder();
            result.hasForVideo = true;
            result.forVideo_ = value;
            return this;
          }
          /// <summary>
          /// Marks the field absent; the stored value goes back to false, the same as an explicit
          /// false, so only the flag tells them apart.
          /// </summary>
          public Builder ClearForVideo() {
            PrepareBuilder();
            result.hasForVideo = false;
            result.forVideo_ = false;
            return this;
          }
          
          public bool HasForAudio {
            get { return result.hasForAudio; }
          }
          public bool ForAudio {
            get { return result.ForAudio; }
            set { SetForAudio(value); }
          }
          public Builder SetForAudio(bool value) {
            PrepareBuilder();
            result.hasForAudio = true;
            result.forAudio_ = value;
            return this;
          }
          public Builder ClearForAudio() {
            PrepareBuilder();
            result.hasForAudio = false;
            result.forAudio_ = false;
            return this;
          }
          
          public bool HasWantedSender {
            get { return result.hasWantedSender; }
          }
          public string WantedSender {
            get { return result.WantedSender; }
            set { SetWantedSender(value); }
          }
          /// <summary>
          /// Null is rejected before PrepareBuilder, so a failed call neither copies nor changes
          /// anything.
          /// </summary>
          public Builder SetWantedSender(string value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasWantedSender = true;
            result.wantedSender_ = value;
            return this;
          }
          /// <summary>
          /// Marks the field absent and resets the stored text, so it is left out of output, size
          /// and comparisons.
          /// </summary>
          public Builder ClearWantedSender() {
            PrepareBuilder();
            result.hasWantedSender = false;
            result.wantedSender_ = "";
            return this;
          }
          
          public bool HasCurrentSender {
            get { return result.hasCurrentSender; }
          }
          public string CurrentSender {
            get { return result.CurrentSender; }
            set { SetCurrentSender(value); }
          }
          /// <summary>
          /// Same rules as SetWantedSender: non-null only, and the flag is set together with the
          /// value.
          /// </summary>
          public Builder SetCurrentSender(string value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasCurrentSender = true;
            result.currentSender_ = value;
            return this;
          }
          public Builder ClearCurrentSender() {
            PrepareBuilder();
            result.hasCurrentSender = false;
            result.currentSender_ = "";
            return this;
          }
          
          public bool HasConnected {
            get { return result.hasConnected; }
          }
          public bool Connected {
            get { return result.Connected; }
            set { SetConnected(value); }
          }
          /// <summary>
          /// Sets presence and value together, so an explicit false is still written.
          /// </summary>
          public Builder SetConnected(bool value) {
            PrepareBuilder();
            result.hasConnected = true;
            result.connected_ = value;
            return this;
          }
          /// <summary>
          /// Marks the field absent and resets the value to false.
          /// </summary>
          public Builder ClearConnected() {
            PrepareBuilder();
            result.hasConnected = false;
            result.connected_ = false;
            return this;
          }
        }
        static rx_basic_nfo_type() {
          // Forces NetworkNDIRoutingServer's static setup to run before this nested type is first
          // used.
          object.ReferenceEquals(global::FrameWork.Data.Network.NDI.NetworkNDIRoutingServer.Descriptor, null);
        }
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed partial class receiver_type : pb::GeneratedMessageLite<receiver_type, receiver_type.Builder> {
        private receiver_type() { }
        /// <summary>
        /// Shared empty receiver whose sub-message fields are all null and unset; the router's
        /// parser uses it as the prototype for each list entry.
        /// </summary>
        private static readonly receiver_type defaultInstance = new receiver_type().MakeReadOnly();
        /// <summary>
        /// Ordinal sort order for the binary search: "rx_basic_nfo" &lt; "rx_format" &lt; "rx_id"
        /// &lt; "rx_stats" (b &lt; f &lt; i &lt; s).
        /// </summary>
        private static readonly string[] _receiverTypeFieldNames = new string[] { "rx_basic_nfo", "rx_format", "rx_id", "rx_stats" };
        /// <summary>
        /// Parallel to the sorted names; all are length-delimited sub-messages: 270*8+2 = 2162,
        /// 271*8+2 = 2170, 260*8+2 = 2082, 280*8+2 = 2242.
        /// </summary>
        private static readonly uint[] _receiverTypeFieldTags = new uint[] { 2162, 2170, 2082, 2242 };
        
        public const int RxIdFieldNumber = 260;

        private bool hasRxId;
        /// <summary>
        /// Null until set. Every setter and merge stores a non-null value together with the flag,
        /// and each Clear stores null with the flag off, so the flag being true means the field is
        /// non-null; Equals and GetHashCode rely on this.
        /// </summary>
        private global::FrameWork.Data.Network.NDI.router.Types.rx_id_type rxId_;

        public bool HasRxId {
          get { return hasRxId; }
        }
        public global::FrameWork.Data.Network.NDI.router.Types.rx_id_type RxId {
          // Never returns null: an unset field reads as the shared default id, so callers can read
          // sub-fields without a null check.
          get { return rxId_ ?? global::FrameWork.Data.Network.NDI.router.Types.rx_id_type.DefaultInstance; }
        }
        
        public const int RxBasicNfoFieldNumber = 270;

        private bool hasRxBasicNfo;
        private global::FrameWork.Data.Network.NDI.router.Types.rx_basic_nfo_type rxBasicNfo_;

        public bool HasRxBasicNfo {
          get { return hasRxBasicNfo; }
        }
        public global::FrameWork.Data.Network.NDI.router.Types.rx_basic_nfo_type RxBasicNfo {
          get { return rxBasicNfo_ ?? global::FrameWork.Data.Network.NDI.router.Types.rx_basic_nfo_type.DefaultInstance; }
        }
        
        public const int RxFormatFieldNumber = 271;

        private bool hasRxFormat;
        /// <summary>
        /// format_type and rx_stats_type are declared outside this class; only their builders,
        /// DefaultInstance, Equals and GetHashCode are used here.
        /// </summary>
        private global::FrameWork.Data.Network.NDI.format_type rxFormat_;

        public bool HasRxFormat {
          get { return hasRxFormat; }
        }
        public global::FrameWork.Data.Network.NDI.format_type RxFormat {
          get { return rxFormat_ ?? global::FrameWork.Data.Network.NDI.format_type.DefaultInstance; }
        }
        
        public const int RxStatsFieldNumber = 280;

        private bool hasRxStats;
        private global::FrameWork.Data.Network.NDI.rx_stats_type rxStats_;

        public bool HasRxStats {
          get { return hasRxStats; }
        }
        public global::FrameWork.Data.Network.NDI.rx_stats_type RxStats {
          get { return rxStats_ ?? global::FrameWork.Data.Network.NDI.rx_stats_type.DefaultInstance; }
        }
        
        public static receiver_type DefaultInstance {
          get { return defaultInstance; }
        }
        
        public override receiver_type DefaultInstanceForType {
          get { return DefaultInstance; }
        }
        
        protected override receiver_type ThisMessage {
          get { return this; }
        }
        
        public override bool IsInitialized {
          get {
            return true;
          }
        }
        
        /// <summary>
        /// Writes each present sub-message as a length-delimited entry in field-number order; the
        /// name indexes 2, 0, 1, 3 come from the sorted name array.
        /// </summary>
        public override void WriteTo(pb::ICodedOutputStream output) {
          int size = SerializedSize;
          string[] field_names = _receiverTypeFieldNames;
          if (hasRxId) {
            output.WriteMessage(260, field_names[2], RxId);
          }
          if (hasRxBasicNfo) {
            output.WriteMessage(270, field_names[0], RxBasicNfo);
          }
          if (hasRxFormat) {
            output.WriteMessage(271, field_names[1], RxFormat);
          }
          if (hasRxStats) {
            output.WriteMessage(280, field_names[3], RxStats);
          }
        }
        
        private int memoizedSerializedSize = -1;
        /// <summary>
        /// Each present sub-message adds its tag, its length prefix and its own serialized size,
        /// which is itself memoized in that sub-message.
        /// </summary>
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;
            
            size = 0;
            if (hasRxId) {
              size += pb::CodedOutputStream.ComputeMessageSize(260, RxId);
            }
            if (hasRxBasicNfo) {
              size += pb::CodedOutputStream.ComputeMessageSize(270, RxBasicNfo);
            }
            if (hasRxFormat) {
              size += pb::CodedOutputStream.ComputeMessageSize(271, RxFormat);
            }
            if (hasRxStats) {
              size += pb::CodedOutputStream.ComputeMessageSize(280, RxStats);
            }
            memoizedSerializedSize = size;
            return size;
          }
        }
        
        /// <summary>
        /// Uses the backing fields directly, which is fine only because a set flag means the field
        /// is non-null.
        /// </summary>
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
          if (hasRxId) hash ^= rxId_.GetHashCode();
          if (hasRxBasicNfo) hash ^= rxBasicNfo_.GetHashCode();
          if (hasRxFormat) hash ^= rxFormat_.GetHashCode();
          if (hasRxStats) hash ^= rxStats_.GetHashCode();
          return hash;
        }
        
        /// <summary>
        /// Sub-messages are compared with their own Equals, so two receivers are equal when the
        /// same sub-messages are present and each pair matches in content.
        /// </summary>
        public override bool Equals(object obj) {
          receiver_type other = obj as receiver_type;
          if (other == null) return false;
          if (hasRxId != other.hasRxId ||
              (hasRxId && !rxId_.Equals(other.rxId_))) return false;
          if (hasRxBasicNfo != other.hasRxBasicNfo ||
              (hasRxBasicNfo && !rxBasicNfo_.Equals(other.rxBasicNfo_))) return false;
          if (hasRxFormat != other.hasRxFormat ||
              (hasRxFormat && !rxFormat_.Equals(other.rxFormat_))) return false;
          if (hasRxStats != other.hasRxStats ||
              (hasRxStats && !rxStats_.Equals(other.rxStats_))) return false;
          return true;
        }
        
        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("rx_id", hasRxId, rxId_, writer);
          PrintField("rx_basic_nfo", hasRxBasicNfo, rxBasicNfo_, writer);
          PrintField("rx_format", hasRxFormat, rxFormat_, writer);
          PrintField("rx_stats", hasRxStats, rxStats_, writer);
        }
        #region MessageDescriptor
        #endregion
        
        public static receiver_type ParseFrom(pb::ByteString data) {
          return CreateBuilder().MergeFrom(data).BuildParsed();
        }
        public static receiver_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
        }
        public static receiver_type ParseFrom(byte[] data) {
          return CreateBuilder().MergeFrom(data).BuildParsed();
        }
        public static receiver_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
        }
        public static receiver_type ParseFrom(global::System.IO.Stream input) {
          return CreateBuilder().MergeFrom(input).BuildParsed();
        }
        public static receiver_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
        }
        public static receiver_type ParseDelimitedFrom(global::System.IO.Stream input) {
          return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
        }
        public static receiver_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
        }
        public static receiver_type ParseFrom(pb::ICodedInputStream input) {
          return CreateBuilder().MergeFrom(input).BuildParsed();
        }
        public static receiver_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
        }
        /// <summary>
        /// Sub-messages are frozen on their own when built, and this type has no list, so nothing
        /// more is done here.
        /// </summary>
        private receiver_type MakeReadOnly() {
          return this;
        }
        
        public static Builder CreateBuilder() { return new Builder(); }
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(receiver_type prototype) {
          return new Builder(prototype);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed partial class Builder : pb::GeneratedBuilderLite<receiver_type, Builder> {
          private bool resultIsReadOnly;
          private receiver_type result;
          
          protected override Builder ThisBuilder {
            get { return this; }
          }
          public Builder() {
            result = DefaultInstance;
            resultIsReadOnly = true;
          }
          internal Builder(receiver_type cloneFrom) {
            result = cloneFrom;
            resultIsReadOnly = true;
          }
          
          /// <summary>
          /// Copy-on-write: the new instance takes the prototype's sub-message references through
          /// MergeFrom, so a later merge into a sub-message builds a new object instead of changing
          /// the shared one.
          /// </summary>
          private receiver_type PrepareBuilder() {
            if (resultIsReadOnly) {
              receiver_type original = result;
              result = new receiver_type();
              resultIsReadOnly = false;
              MergeFrom(original);
            }
            return result;
          }
          
          public override bool IsInitialized {
            get { return result.IsInitialized; }
          }
          protected override receiver_type MessageBeingBuilt {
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
          
          public override receiver_type DefaultInstanceForType {
            get { return global::FrameWork.Data.Network.NDI.router.Types.receiver_type.DefaultInstance; }
          }
          
          public override receiver_type BuildPartial() {
            if (resultIsReadOnly) {
              return result;
            }
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }
          
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is receiver_type) {
              return MergeFrom((receiver_type) other);
            } else {
              base.MergeFrom(other);
              return this;
            }
          }
          
          /// <summary>
          /// Merges recursively: each sub-message present on other is merged into the existing one
          /// rather than replacing it, so fields set only on the existing side are kept.
          /// </summary>
          public override Builder MergeFrom(receiver_type other) {
            if (other == global::FrameWork.Data.Network.NDI.router.Types.receiver_type.DefaultInstance) return this;
            PrepareBuilder();
            if (other.HasRxId) {
              MergeRxId(other.RxId);
            }
            if (other.HasRxBasicNfo) {
              MergeRxBasicNfo(other.RxBasicNfo);
            }
            if (other.HasRxFormat) {
              MergeRxFormat(other.RxFormat);
            }
            if (other.HasRxStats) {
              MergeRxStats(other.RxStats);
            }
            return this;
          }
          
          public override Builder MergeFrom(pb::ICodedInputStream input) {
            return MergeFrom(input, pb::ExtensionRegistry.Empty);
          }
          
          /// <summary>
          /// The tag loop as elsewhere, with each known tag leading to a nested read of a
          /// sub-message.
          /// </summary>
          public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            PrepareBuilder();
            uint tag;
            string field_name;
            while (input.ReadTag(out tag, out field_name)) {
            if(tag == 0 && field_name != null) {
              int field_ordinal = global::System.Array.BinarySearch(_receiverTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
              if(field_ordinal >= 0)
                tag = _receiverTypeFieldTags[field_ordinal];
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
              case 2082: {
                // When field 260 turns up again, the value already parsed is loaded into the
                // sub-builder first, so the new bytes merge into it instead of replacing it.
                global::FrameWork.Data.Network.NDI.router.Types.rx_id_type.Builder subBuilder = global::FrameWork.Data.Network.NDI.router.Types.rx_id_type.CreateBuilder();
                if (result.hasRxId) {
                  subBuilder.MergeFrom(RxId);
                }
                input.ReadMessage(subBuilder, extensionRegistry);
                // Stored through the property setter, which sets the presence flag; BuildPartial
                // freezes the sub-message before it is stored.
                RxId = subBuilder.BuildPartial();
                break;
              }
              case 2162: {
                global::FrameWork.Data.Network.NDI.router.Types.rx_basic_nfo_type.Builder subBuilder = global::FrameWork.Data.Network.NDI.router.Types.rx_basic_nfo_type.CreateBuilder();
                if (result.hasRxBasicNfo) {
                  subBuilder.MergeFrom(RxBasicNfo);
                }
                input.ReadMessage(subBuilder, extensionRegistry);
                // Same merge-on-repeat handling as the id: existing basic info is loaded first and
                // the newly read fields overwrite only those they carry.
                RxBasicNfo = subBuilder.BuildPartial();
                break;
              }
              case 2170: {
                global::FrameWork.Data.Network.NDI.format_type.Builder subBuilder = global::FrameWork.Data.Network.NDI.format_type.CreateBuilder();
                if (result.hasRxFormat) {
                  subBuilder.MergeFrom(RxFormat);
                }
                input.ReadMessage(subBuilder, extensionRegistry);
                // The format sub-message follows the same merge-then-store route through its own
                // builder.
                RxFormat = subBuilder.BuildPartial();
                break;
              }
              case 2242: {
                global::FrameWork.Data.Network.NDI.rx_stats_type.Builder subBuilder = global::FrameWork.Data.Network.NDI.rx_stats_type.CreateBuilder();
                if (result.hasRxStats) {
                  subBuilder.MergeFrom(RxStats);
                }
                input.ReadMessage(subBuilder, extensionRegistry);
                // The stats sub-message is merged the same way and stored through SetRxStats.
                RxStats = subBuilder.BuildPartial();
                break;
              }
            }
            }
            return this;
          }
          
          
          public bool HasRxId {
            get { return result.hasRxId; }
          }
          public global::FrameWork.Data.Network.NDI.router.Types.rx_id_type RxId {
            get { return result.RxId; }
            set { SetRxId(value); }
          }
          /// <summary>
          /// Replaces the whole id, unlike MergeRxId; null is rejected before the copy so a failed
          /// call leaves the builder unchanged.
          /// </summary>
          public Builder SetRxId(global::FrameWork.Data.Network.NDI.router.Types.rx_id_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasRxId = true;
            result.rxId_ = value;
            return this;
          }
          /// <summary>
          /// Stores a snapshot from builderForValue.Build(); edits made to that builder later do
          /// not reach this receiver.
          /// </summary>
          public Builder SetRxId(global::FrameWork.Data.Network.NDI.router.Types.rx_id_type.Builder builderForValue) {
            pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            PrepareBuilder();
            result.hasRxId = true;
            result.rxId_ = builderForValue.Build();
            return this;
          }
          /// <summary>
          /// Combines value into the current id field by field; null is rejected before anything
          /// changes.
          /// </summary>
          public Builder MergeRxId(global::FrameWork.Data.Network.NDI.router.Types.rx_id_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            // Merging is only needed when a real id is already present; comparing by reference
            // with the default instance skips the merge when the stored id is the shared empty
            // one.
            if (result.hasRxId &&
                result.rxId_ != global::FrameWork.Data.Network.NDI.router.Types.rx_id_type.DefaultInstance) {
                // Copies through a new builder started from the current id, so the old id object,
                // which other messages may share, is never changed.
                result.rxId_ = global::FrameWork.Data.Network.NDI.router.Types.rx_id_type.CreateBuilder(result.rxId_).MergeFrom(value).BuildPartial();
            } else {
              // With nothing to merge into, value is stored by reference, much like SetRxId.
              result.rxId_ = value;
            }
            result.hasRxId = true;
            return this;
          }
          /// <summary>
          /// Stores null along with clearing the flag, keeping the rule that a set flag means a
          /// non-null field; the getter then falls back to the default instance.
          /// </summary>
          public Builder ClearRxId() {
            PrepareBuilder();
            result.hasRxId = false;
            result.rxId_ = null;
            return this;
          }
          
          public bool HasRxBasicNfo {
            get { return result.hasRxBasicNfo; }
          }
          public global::FrameWork.Data.Network.NDI.router.Types.rx_basic_nfo_type RxBasicNfo {
            get { return result.RxBasicNfo; }
            set { SetRxBasicNfo(value); }
          }
          public Builder SetRxBasicNfo(global::FrameWork.Data.Network.NDI.router.Types.rx_basic_nfo_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasRxBasicNfo = true;
            result.rxBasicNfo_ = value;
            return this;
          }
          public Builder SetRxBasicNfo(global::FrameWork.Data.Network.NDI.router.Types.rx_basic_nfo_type.Builder builderForValue) {
            pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            PrepareBuilder();
            result.hasRxBasicNfo = true;
            result.rxBasicNfo_ = builderForValue.Build();
            return this;
          }
          /// <summary>
          /// Same two-way choice as MergeRxId: merge into an existing non-default value through a
          /// fresh builder, otherwise store value as it is.
          /// </summary>
          public Builder MergeRxBasicNfo(global::FrameWork.Data.Network.NDI.router.Types.rx_basic_nfo_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            if (result.hasRxBasicNfo &&
                result.rxBasicNfo_ != global::FrameWork.Data.Network.NDI.router.Types.rx_basic_nfo_type.DefaultInstance) {
                result.rxBasicNfo_ = global::FrameWork.Data.Network.NDI.router.Types.rx_basic_nfo_type.CreateBuilder(result.rxBasicNfo_).MergeFrom(value).BuildPartial();
            } else {
              result.rxBasicNfo_ = value;
            }
            result.hasRxBasicNfo = true;
            return this;
          }
          /// <summary>
          /// Clears the flag and nulls the field; readers then see the default basic info.
          /// </summary>
          public Builder ClearRxBasicNfo() {
            PrepareBuilder();
            result.hasRxBasicNfo = false;
            result.rxBasicNfo_ = null;
            return this;
          }
          
          public bool HasRxFormat {
            get { return result.hasRxFormat; }
          }
          public global::FrameWork.Data.Network.NDI.format_type RxFormat {
            get { return result.RxFormat; }
            set { SetRxFormat(value); }
          }
          public Builder SetRxFormat(global::FrameWork.Data.Network.NDI.format_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasRxFormat = true;
            result.rxFormat_ = value;
            return this;
          }
          public Builder SetRxFormat(global::FrameWork.Data.Network.NDI.format_type.Builder builderForValue) {
            pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            PrepareBuilder();
            result.hasRxFormat = true;
            result.rxFormat_ = builderForValue.Build();
            return this;
          }
          /// <summary>
          /// The format is merged through format_type's own builder; its field-level merge rules
          /// live in that type.
          /// </summary>
          public Builder MergeRxFormat(global::FrameWork.Data.Network.NDI.format_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            if (result.hasRxFormat &&
                result.rxFormat_ != global::FrameWork.Data.Network.NDI.format_type.DefaultInstance) {
                result.rxFormat_ = global::FrameWork.Data.Network.NDI.format_type.CreateBuilder(result.rxFormat_).MergeFrom(value).BuildPartial();
            } else {
              result.rxFormat_ = value;
            }
            result.hasRxFormat = true;
            return this;
          }
          /// <summary>
          /// Returns the field to unset and null, so it is omitted from output and from equality.
          /// </summary>
          public Builder ClearRxFormat() {
            PrepareBuilder();
            result.hasRxFormat = false;
            result.rxFormat_ = null;
            return this;
          }
          
          public bool HasRxStats {
            get { return result.hasRxStats; }
          }
          public global::FrameWork.Data.Network.NDI.rx_stats_type RxStats {
            get { return result.RxStats; }
            set { SetRxStats(value); }
          }
          public Builder SetRxStats(global::FrameWork.Data.Network.NDI.rx_stats_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasRxStats = true;
            result.rxStats_ = value;
            return this;
          }
          public Builder SetRxStats(global::FrameWork.Data.Network.NDI.rx_stats_type.Builder builderForValue) {
            pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            PrepareBuilder();
            result.hasRxStats = true;
            result.rxStats_ = builderForValue.Build();
            return this;
          }
          /// <summary>
          /// The stats are merged through rx_stats_type's builder, or stored directly when no
          /// non-default value is present yet.
          /// </summary>
          public Builder MergeRxStats(global::FrameWork.Data.Network.NDI.rx_stats_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            if (result.hasRxStats &&
                result.rxStats_ != global::FrameWork.Data.Network.NDI.rx_stats_type.DefaultInstance) {
                result.rxStats_ = global::FrameWork.Data.Network.NDI.rx_stats_type.CreateBuilder(result.rxStats_).MergeFrom(value).BuildPartial();
            } else {
              result.rxStats_ = value;
            }
            result.hasRxStats = true;
            return this;
          }
          /// <summary>
          /// Returns the stats field to unset and null; the getter then yields the default stats
          /// instance.
          /// </summary>
          public Builder ClearRxStats() {
            PrepareBuilder();
            result.hasRxStats = false;
            result.rxStats_ = null;
            return this;
          }
        }
        static receiver_type() {
          // Touches the routing server descriptor so its static initialization completes before
          // receiver_type is used.
          object.ReferenceEquals(global::FrameWork.Data.Network.NDI.NetworkNDIRoutingServer.Descriptor, null);
        }
      }
      
      #endregion
    }
    #endregion
  }
  #endregion
  
}

#endregion Designer generated code
