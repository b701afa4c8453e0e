/*
 * Defines a protocol-buffer lite message holding a list of connection records and an optional
 * 64-bit change time, plus the nested connection record type and a builder for each. A built
 * message is not edited in place: every change goes through a Builder, which copies the message it
 * wraps on the first edit and freezes it again on BuildPartial. Parsing creates a fresh Builder,
 * reads the input tag by tag in MergeFrom, and returns the result through BuildParsed. WriteTo and
 * SerializedSize emit and size only the fields whose presence flags are set, in field-number
 * order.
 */
using System.IO;
using System.Collections.Generic;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;
using pb = global::Google.ProtocolBuffers;

namespace FrameWork.Data.Network.NDI {

  #region Messages

  /// <summary>
  /// Top-level message: the nested connection_type records sit in repeated field 314, and field 315
  /// holds the change time. The debugger attribute makes the debugger step over this code.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class net_monitor : pb::GeneratedMessageLite<net_monitor, net_monitor.Builder> {
    /// <summary>
    /// Shared empty instance returned by DefaultInstance and used by Builder.Clear. MakeReadOnly
    /// freezes its connection list, so the shared instance cannot be filled through ConnectionList.
    /// </summary>
    private static readonly net_monitor defaultInstance = new net_monitor().MakeReadOnly();
    /// <summary>
    /// The names must stay in ordinal sorted order because MergeFrom looks them up with
    /// Array.BinarySearch. Index i here pairs with index i of the tag array below.
    /// </summary>
    private static readonly string[] _netMonitorFieldNames = new string[] { "connection", "repeated_change_time" };
    /// <summary>
    /// A wire tag is the field number shifted left three bits plus the wire type: 314 * 8 + 2
    /// (length-delimited) = 2514, and 315 * 8 + 0 (varint) = 2520.
    /// </summary>
    private static readonly uint[] _netMonitorFieldTags = new uint[] { 2514, 2520 };
    
    /// <summary>
    /// Private, so new instances come only from the builder or the default instance.
    /// </summary>
    private net_monitor() { }
    public static net_monitor DefaultInstance {
      get { return defaultInstance; }
    }
    
    public override net_monitor DefaultInstanceForType {
      get { return DefaultInstance; }
    }
    
    protected override net_monitor ThisMessage {
      get { return this; }
    }
    
    #region Nested types
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static class Types {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed class connection_type : pb::GeneratedMessageLite<connection_type, connection_type.Builder> {
        private static readonly connection_type defaultInstance = new connection_type().MakeReadOnly();
        /// <summary>
        /// Sorted ordinally for the BinarySearch in MergeFrom, so this order differs from
        /// field-number order. That is why WriteTo indexes tx_name as 3 and rx_stats as 1.
        /// </summary>
        private static readonly string[] _connectionTypeFieldNames = new string[] { "rx_name", "rx_stats", "stream_format", "tx_name" };
        /// <summary>
        /// Paired by index with the names above: 310 * 8 + 2 = 2482, 311 gives 2490, 312 gives
        /// 2498, 313 gives 2506. All four fields are length-delimited.
        /// </summary>
        private static readonly uint[] _connectionTypeFieldTags = new uint[] { 2482, 2506, 2498, 2490 };
        
        private connection_type() { }
        public static connection_type DefaultInstance {
          get { return defaultInstance; }
        }
        
        public override connection_type DefaultInstanceForType {
          get { return DefaultInstance; }
        }
        
        protected override connection_type ThisMessage {
          get { return this; }
        }
        
        public const int RxNameFieldNumber = 310;
        private bool hasRxName;
        /// <summary>
        /// Starts as the empty string, so RxName never returns null even when unset. HasRxName is
        /// what tells an empty value apart from an absent one.
        /// </summary>
        private string rxName_ = "";
        public bool HasRxName {
          get { return hasRxName; }
        }
        public string RxName {
          get { return rxName_; }
        }
        
        public const int TxNameFieldNumber = 311;
        private bool hasTxName;
        private string txName_ = "";
        public bool HasTxName {
          get { return hasTxName; }
        }
        public string TxName {
          get { return txName_; }
        }
        
        public const int StreamFormatFieldNumber = 312;
        private bool hasStreamFormat;
        /// <summary>
        /// Null until set. The StreamFormat getter substitutes format_type.DefaultInstance, so
        /// readers never see null.
        /// </summary>
        private global::FrameWork.Data.Network.NDI.format_type streamFormat_;
        public bool HasStreamFormat {
          get { return hasStreamFormat; }
        }
        public global::FrameWork.Data.Network.NDI.format_type StreamFormat {
          // Returns the shared default instance when unset, so check HasStreamFormat to tell an
          // empty message from an absent one.
          get { return streamFormat_ ?? global::FrameWork.Data.Network.NDI.format_type.DefaultInstance; }
        }
        
        public const int RxStatsFieldNumber = 313;
        private bool hasRxStats;
        /// <summary>
        /// Null when absent. Like StreamFormat, the RxStats getter falls back to
        /// rx_stats_type.DefaultInstance.
        /// </summary>
        private global::FrameWork.Data.Network.NDI.rx_stats_type rxStats_;
        public bool HasRxStats {
          get { return hasRxStats; }
        }
        public global::FrameWork.Data.Network.NDI.rx_stats_type RxStats {
          get { return rxStats_ ?? global::FrameWork.Data.Network.NDI.rx_stats_type.DefaultInstance; }
        }
        
        /// <summary>
        /// Returns true without checking anything, so no field of this record is treated as
        /// required.
        /// </summary>
        public override bool IsInitialized {
          get {
            return true;
          }
        }
        
        /// <summary>
        /// Writes only the fields whose flags are set, in field-number order 310 to 313. The names
        /// array is indexed by sorted position, not by field number. Reading SerializedSize first
        /// fills the memoized size before any bytes are written.
        /// </summary>
        public override void WriteTo(pb::ICodedOutputStream output) {
          int size = SerializedSize;
          string[] field_names = _connectionTypeFieldNames;
          if (hasRxName) {
            output.WriteString(310, field_names[0], RxName);
          }
          if (hasTxName) {
            output.WriteString(311, field_names[3], TxName);
          }
          if (hasStreamFormat) {
            output.WriteMessage(312, field_names[2], StreamFormat);
          }
          if (hasRxStats) {
            output.WriteMessage(313, field_names[1], RxStats);
          }
        }
        
        /// <summary>
        /// -1 marks the size as not yet computed, since any real size is zero or more. Once
        /// computed, the stored value is returned without reading the fields again.
        /// </summary>
        private int memoizedSerializedSize = -1;
        /// <summary>
        /// Each present string costs its two-byte tag, a varint length and its UTF-8 bytes; for
        /// example, RxName "abc" adds 2 + 1 + 3 = 6. Each nested message adds its tag, a length
        /// prefix and its own size. A record with no fields set has size 0.
        /// </summary>
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;
            
            size = 0;
            if (hasRxName) {
              size += pb::CodedOutputStream.ComputeStringSize(310, RxName);
            }
            if (hasTxName) {
              size += pb::CodedOutputStream.ComputeStringSize(311, TxName);
            }
            if (hasStreamFormat) {
              size += pb::CodedOutputStream.ComputeMessageSize(312, StreamFormat);
            }
            if (hasRxStats) {
              size += pb::CodedOutputStream.ComputeMessageSize(313, RxStats);
            }
            memoizedSerializedSize = size;
            return size;
          }
        }
        
        /// <summary>
        /// Starts from the type's hash and XORs in the hash of each present field. Absent fields
        /// leave the hash unchanged, so equal records get equal hashes.
        /// </summary>
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
          if (hasRxName) hash ^= RxName.GetHashCode();
          if (hasTxName) hash ^= TxName.GetHashCode();
          if (hasStreamFormat) hash ^= StreamFormat.GetHashCode();
          if (hasRxStats) hash ^= RxStats.GetHashCode();
          return hash;
        }
        
        /// <summary>
        /// Two records are equal only when every presence flag matches and every present value is
        /// equal. Unset values are not compared, so a cleared field and a never-set field compare
        /// the same.
        /// </summary>
        public override bool Equals(object obj) {
          connection_type other = obj as connection_type;
          if (other == null) return false;
          if (hasRxName != other.hasRxName || (hasRxName && !RxName.Equals(other.RxName))) return false;
          if (hasTxName != other.hasTxName || (hasTxName && !TxName.Equals(other.TxName))) return false;
          if (hasStreamFormat != other.hasStreamFormat || (hasStreamFormat && !StreamFormat.Equals(other.StreamFormat))) return false;
          if (hasRxStats != other.hasRxStats || (hasRxStats && !RxStats.Equals(other.RxStats))) return false;
          return true;
        }
        
        /// <summary>
        /// Prints the four fields in field-number order, passing each presence flag to PrintField
        /// along with the value.
        /// </summary>
        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("rx_name", hasRxName, RxName, writer);
          PrintField("tx_name", hasTxName, TxName, writer);
          PrintField("stream_format", hasStreamFormat, StreamFormat, writer);
          PrintField("rx_stats", hasRxStats, RxStats, writer);
        }
        
        
        /// <summary>
        /// Every ParseFrom overload follows the same path: create a fresh Builder, run MergeFrom on
        /// the input, then return the message from BuildParsed.
        /// </summary>
        public static connection_type ParseFrom(pb::ByteString data) {
          return ((Builder) CreateBuilder()).MergeFrom(data).BuildParsed();
        }
        public static connection_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder()).MergeFrom(data, extensionRegistry).BuildParsed();
        }
        public static connection_type ParseFrom(byte[] data) {
          return ((Builder) CreateBuilder()).MergeFrom(data).BuildParsed();
        }
        public static connection_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder()).MergeFrom(data, extensionRegistry).BuildParsed();
        }
        public static connection_type ParseFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder()).MergeFrom(input).BuildParsed();
        }
        public static connection_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder()).MergeFrom(input, extensionRegistry).BuildParsed();
        }
        /// <summary>
        /// Reads one message preceded by its varint length, so several records can be read one
        /// after another from a single stream.
        /// </summary>
        public static connection_type ParseDelimitedFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder()).MergeDelimitedFrom(input).BuildParsed();
        }
        public static connection_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder()).MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
        }
        public static connection_type ParseFrom(pb::ICodedInputStream input) {
          return ((Builder) CreateBuilder()).MergeFrom(input).BuildParsed();
        }
        public static connection_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder()).MergeFrom(input, extensionRegistry).BuildParsed();
        }
        /// <summary>
        /// There are no repeated fields to freeze here, so this simply returns the same instance.
        /// </summary>
        private connection_type MakeReadOnly() {
          return this;
        }
        
        
        /// <summary>
        /// CreateBuilder(prototype) and ToBuilder share the given message until the first edit; at
        /// that point PrepareBuilder copies it.
        /// </summary>
        public static Builder CreateBuilder() { return new Builder(); }
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(connection_type prototype) {
          return new Builder(prototype);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed class Builder : pb::GeneratedBuilderLite<connection_type, Builder> {
          private bool resultIsReadOnly;
          private connection_type result;
          
          protected override Builder ThisBuilder {
            get { return this; }
          }
          /// <summary>
          /// Starts by sharing the default instance. No copy is made until a setter or a merge
          /// calls PrepareBuilder.
          /// </summary>
          public Builder() {
            result = DefaultInstance;
            resultIsReadOnly = true;
          }
          internal Builder(connection_type cloneFrom) {
            result = cloneFrom;
            resultIsReadOnly = true;
          }
          
          /// <summary>
          /// On the first change after construction, Clear or BuildPartial, this swaps the shared
          /// message for a new mutable one and merges the old values into it. The flag must be
          /// cleared before MergeFrom runs, because MergeFrom calls PrepareBuilder again and would
          /// otherwise recurse without end.
          /// </summary>
          private connection_type PrepareBuilder() {
            if (resultIsReadOnly) {
              connection_type original = result;
              result = new connection_type();
              resultIsReadOnly = false;
              MergeFrom(original);
            }
            return result;
          }

          public override bool IsInitialized {
            get { return result.IsInitialized; }
          }
          
          /// <summary>
          /// Reading this property returns the mutable copy, so it triggers the copy first if
          /// needed.
          /// </summary>
          protected override connection_type MessageBeingBuilt {
            get { return PrepareBuilder(); }
          }

          /// <summary>
          /// Drops all values by returning to the shared default instance. Nothing is copied until
          /// the next edit.
          /// </summary>
          public override Builder Clear() {
            result = DefaultInstance;
            resultIsReadOnly = true;
            return this;
          }
          
          /// <summary>
          /// A read-only result can be shared by the new builder. A mutable one is copied by
          /// merging it into a fresh builder, so the two builders never edit the same message.
          /// </summary>
          public override Builder Clone() {
            if (resultIsReadOnly) {
              return new Builder(result);
            } else {
              return new Builder().MergeFrom(result);
            }
          }
          
          public override connection_type DefaultInstanceForType {
            get { return global::FrameWork.Data.Network.NDI.net_monitor.Types.connection_type.DefaultInstance; }
          }
          
          /// <summary>
          /// Freezes and returns the current message. Later edits on this builder make a new copy
          /// through PrepareBuilder, so the returned message stays as it was. Calling this twice
          /// with no edits in between returns the same instance.
          /// </summary>
          public override connection_type BuildPartial() {
            if (resultIsReadOnly) {
              return result;
            }
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }
          
          /// <summary>
          /// Messages of any other type go to the base-class merge.
          /// </summary>
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is connection_type) {
              return MergeFrom((connection_type) other);
            } else {
              base.MergeFrom(other);
              return this;
            }
          }
          
          /// <summary>
          /// Present fields of other overwrite the strings here and merge into the nested messages;
          /// absent fields leave this builder unchanged. Passing the default instance returns at
          /// once, without copying.
          /// </summary>
          public override Builder MergeFrom(connection_type other) {
            if (other == global::FrameWork.Data.Network.NDI.net_monitor.Types.connection_type.DefaultInstance) return this;
            PrepareBuilder();
            if (other.HasRxName) {
              RxName = other.RxName;
            }
            if (other.HasTxName) {
              TxName = other.TxName;
            }
            if (other.HasStreamFormat) {
              MergeStreamFormat(other.StreamFormat);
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
          /// Reads tags until the stream reports no more. A tag of 0 with a field name means the
          /// input supplied a name instead of a number; the name is mapped to its tag through the
          /// sorted name table, and unknown names are skipped as unknown fields. A genuine tag of 0
          /// throws, and an end-group tag ends this message so the enclosing group can continue.
          /// </summary>
          public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            PrepareBuilder();
            uint tag;
            string field_name;
            while (input.ReadTag(out tag, out field_name)) {
              if(tag == 0 && field_name != null) {
                int field_ordinal = global::System.Array.BinarySearch(_connectionTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
                if(field_ordinal >= 0)
                  tag = _connectionTypeFieldTags[field_ordinal];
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
                  // Unrecognised tags go to ParseUnknownField instead of failing, so input
                  // carrying fields this type does not know still parses.
                  ParseUnknownField(input, extensionRegistry, tag, field_name);
                  break;
                }
                case 2482: {
                  // ReadString fills the field through the ref argument, and its return value
                  // becomes the presence flag.
                  result.hasRxName = input.ReadString(ref result.rxName_);
                  break;
                }
                case 2490: {
                  result.hasTxName = input.ReadString(ref result.txName_);
                  break;
                }
                case 2498: {
                  // The sub-builder is seeded with any value already read, so a field that appears
                  // more than once is merged rather than replaced. For example, two stream_format
                  // entries that each carry different subfields end up combined.
                  global::FrameWork.Data.Network.NDI.format_type.Builder subBuilder = global::FrameWork.Data.Network.NDI.format_type.CreateBuilder();
                  if (result.hasStreamFormat) {
                    subBuilder.MergeFrom(StreamFormat);
                  }
                  input.ReadMessage(subBuilder, extensionRegistry);
                  // This assigns through the builder's StreamFormat property, which runs
                  // SetStreamFormat and its null check.
                  StreamFormat = subBuilder.BuildPartial();
                  break;
                }
                case 2506: {
                  global::FrameWork.Data.Network.NDI.rx_stats_type.Builder subBuilder = global::FrameWork.Data.Network.NDI.rx_stats_type.CreateBuilder();
                  if (result.hasRxStats) {
                    subBuilder.MergeFrom(RxStats);
                  }
                  input.ReadMessage(subBuilder, extensionRegistry);
                  RxStats = subBuilder.BuildPartial();
                  break;
                }
              }
            }
            
            return this;
          }
          
          public bool HasRxName {
            get { return result.hasRxName; }
          }
          public string RxName {
            get { return result.RxName; }
            set { SetRxName(value); }
          }
          /// <summary>
          /// A null value throws through ThrowHelper. An empty string is allowed and still sets
          /// HasRxName.
          /// </summary>
          public Builder SetRxName(string value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasRxName = true;
            result.rxName_ = value;
            return this;
          }
          /// <summary>
          /// Restores the empty default, so the getter still returns a non-null string.
          /// </summary>
          public Builder ClearRxName() {
            PrepareBuilder();
            result.hasRxName = false;
            result.rxName_ = "";
            return this;
          }
          
          public bool HasTxName {
            get { return result.hasTxName; }
          }
          public string TxName {
            get { return result.TxName; }
            set { SetTxName(value); }
          }
          public Builder SetTxName(string value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasTxName = true;
            result.txName_ = value;
            return this;
          }
          public Builder ClearTxName() {
            PrepareBuilder();
            result.hasTxName = false;
            result.txName_ = "";
            return this;
          }
          
          public bool HasStreamFormat {
            get { return result.hasStreamFormat; }
          }
          public global::FrameWork.Data.Network.NDI.format_type StreamFormat {
            get { return result.StreamFormat; }
            set { SetStreamFormat(value); }
          }
          /// <summary>
          /// Stores the given message as it is, replacing any existing value instead of merging
          /// with it.
          /// </summary>
          public Builder SetStreamFormat(global::FrameWork.Data.Network.NDI.format_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasStreamFormat = true;
            result.streamFormat_ = value;
            return this;
          }
          /// <summary>
          /// Builds the given builder immediately, so later changes to that builder do not reach
          /// this field.
          /// </summary>
          public Builder SetStreamFormat(global::FrameWork.Data.Network.NDI.format_type.Builder builderForValue) {
            pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            PrepareBuilder();
            result.hasStreamFormat = true;
            result.streamFormat_ = builderForValue.Build();
            return this;
          }
          /// <summary>
          /// If a non-default value is already present, the two are merged field by field through a
          /// format_type builder; otherwise value simply becomes the field. Either way,
          /// HasStreamFormat ends up true.
          /// </summary>
          public Builder MergeStreamFormat(global::FrameWork.Data.Network.NDI.format_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            if (result.hasStreamFormat &&
                result.streamFormat_ != global::FrameWork.Data.Network.NDI.format_type.DefaultInstance) {
                result.streamFormat_ = global::FrameWork.Data.Network.NDI.format_type.CreateBuilder(result.streamFormat_).MergeFrom(value).BuildPartial();
            } else {
              result.streamFormat_ = value;
            }
            result.hasStreamFormat = true;
            return this;
          }
          /// <summary>
          /// Sets the field to null; the getter then falls back to the default instance.
          /// </summary>
          public Builder ClearStreamFormat() {
            PrepareBuilder();
            result.hasStreamFormat = false;
            result.streamFormat_ = null;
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
          /// Same merge rule as MergeStreamFormat: combine with an existing non-default value,
          /// otherwise store value as given.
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
          public Builder ClearRxStats() {
            PrepareBuilder();
            result.hasRxStats = false;
            result.rxStats_ = null;
            return this;
          }
        }
        /// <summary>
        /// Reading NetworkNDIRoutingServer.Descriptor forces that type's static initialisation to
        /// run before this type is first used. The comparison result itself is discarded.
        /// </summary>
        static connection_type() {
          object.ReferenceEquals(global::FrameWork.Data.Network.NDI.NetworkNDIRoutingServer.Descriptor, null);
        }
      }
      
    }
    #endregion
    
    public const int ConnectionFieldNumber = 314;
    /// <summary>
    /// The PopsicleList stays mutable while a builder owns the message, and MakeReadOnly freezes
    /// it. The list of a built message can therefore be read but not changed.
    /// </summary>
    private pbc::PopsicleList<global::FrameWork.Data.Network.NDI.net_monitor.Types.connection_type> connection_ = new pbc::PopsicleList<global::FrameWork.Data.Network.NDI.net_monitor.Types.connection_type>();
    /// <summary>
    /// Returns the stored list itself, which is frozen on a built message.
    /// </summary>
    public IList<global::FrameWork.Data.Network.NDI.net_monitor.Types.connection_type> ConnectionList {
      get { return connection_; }
    }
    public int ConnectionCount {
      get { return connection_.Count; }
    }
    /// <summary>
    /// The index must lie between 0 and ConnectionCount - 1; the list's indexer decides what
    /// happens outside that range.
    /// </summary>
    public global::FrameWork.Data.Network.NDI.net_monitor.Types.connection_type GetConnection(int index) {
      return connection_[index];
    }
    
    public const int RepeatedChangeTimeFieldNumber = 315;
    private bool hasRepeatedChangeTime;
    /// <summary>
    /// Zero when unset, so use HasRepeatedChangeTime to tell a stored 0 from an absent value.
    /// </summary>
    private long repeatedChangeTime_;
    public bool HasRepeatedChangeTime {
      get { return hasRepeatedChangeTime; }
    }
    public long RepeatedChangeTime {
      get { return repeatedChangeTime_; }
    }
    
    public override bool IsInitialized {
      get {
        return true;
      }
    }
    
    /// <summary>
    /// Each connection is written as its own length-delimited entry with tag 2514, in list order,
    /// and an empty list writes nothing. The time is written only when its flag is set.
    /// </summary>
    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _netMonitorFieldNames;
      if (connection_.Count > 0) {
        output.WriteMessageArray(314, field_names[0], connection_);
      }
      if (hasRepeatedChangeTime) {
        output.WriteInt64(315, field_names[1], RepeatedChangeTime);
      }
    }
    
    private int memoizedSerializedSize = -1;
    /// <summary>
    /// The repeated field's size is the sum over its elements, each costing a two-byte tag, a
    /// length prefix and its body. The int64 is a varint, so RepeatedChangeTime 5 costs 2 + 1 = 3
    /// bytes, while any negative value takes ten varint bytes, giving 2 + 10 = 12.
    /// </summary>
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        foreach (global::FrameWork.Data.Network.NDI.net_monitor.Types.connection_type element in ConnectionList) {
          size += pb::CodedOutputStream.ComputeMessageSize(314, element);
        }
        if (hasRepeatedChangeTime) {
          size += pb::CodedOutputStream.ComputeInt64Size(315, RepeatedChangeTime);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }
    
    /// <summary>
    /// XORs in each element's hash, so the result does not depend on element order, even though
    /// Equals does.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      foreach(global::FrameWork.Data.Network.NDI.net_monitor.Types.connection_type i in connection_)
        hash ^= i.GetHashCode();
      if (hasRepeatedChangeTime) hash ^= repeatedChangeTime_.GetHashCode();
      return hash;
    }
    
    /// <summary>
    /// The lists must have the same length and equal elements at each position, so order counts.
    /// The time is compared only when both messages carry it.
    /// </summary>
    public override bool Equals(object obj) {
      net_monitor other = obj as net_monitor;
      if (other == null) return false;
      if(connection_.Count != other.connection_.Count) return false;
      for (int ix=0; ix < connection_.Count; ix++)
        if(!connection_[ix].Equals(other.connection_[ix])) return false;
      if (hasRepeatedChangeTime != other.hasRepeatedChangeTime || (hasRepeatedChangeTime && !repeatedChangeTime_.Equals(other.repeatedChangeTime_))) return false;
      return true;
    }
    
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("connection", connection_, writer);
      PrintField("repeated_change_time", hasRepeatedChangeTime, repeatedChangeTime_, writer);
    }
    
    
    public static net_monitor ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder()).MergeFrom(data).BuildParsed();
    }
    public static net_monitor ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder()).MergeFrom(data, extensionRegistry).BuildParsed();
    }
    public static net_monitor ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder()).MergeFrom(data).BuildParsed();
    }
    public static net_monitor ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder()).MergeFrom(data, extensionRegistry).BuildParsed();
    }
    public static net_monitor ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder()).MergeFrom(input).BuildParsed();
    }
    public static net_monitor ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder()).MergeFrom(input, extensionRegistry).BuildParsed();
    }
    public static net_monitor ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder()).MergeDelimitedFrom(input).BuildParsed();
    }
    public static net_monitor ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder()).MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
    }
    public static net_monitor ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder()).MergeFrom(input).BuildParsed();
    }
    public static net_monitor ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder()).MergeFrom(input, extensionRegistry).BuildParsed();
    }
    /// <summary>
    /// Freezing the list here is what keeps BuildPartial's result from being changed through
    /// ConnectionList.
    /// </summary>
    private net_monitor MakeReadOnly() {
      connection_.MakeReadOnly();
      return this;
    }
    
    
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(net_monitor prototype) {
      return new Builder(prototype);
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class Builder : pb::GeneratedBuilderLite<net_monitor, Builder> {
      private bool resultIsReadOnly;
      private net_monitor result;
      
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(net_monitor cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }
      
      /// <summary>
      /// The flag is cleared before MergeFrom because MergeFrom calls back into this method. The
      /// new instance's list starts empty and mutable, and the merge appends the old connections to
      /// it.
      /// </summary>
      private net_monitor PrepareBuilder() {
        if (resultIsReadOnly) {
          net_monitor original = result;
          result = new net_monitor();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      
      protected override net_monitor MessageBeingBuilt {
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
      
      public override net_monitor DefaultInstanceForType {
        get { return global::FrameWork.Data.Network.NDI.net_monitor.DefaultInstance; }
      }
      
      /// <summary>
      /// Freezing the list makes the returned message unchangeable. Later edits on this builder
      /// first copy it through PrepareBuilder.
      /// </summary>
      public override net_monitor BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is net_monitor) {
          return MergeFrom((net_monitor) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      /// <summary>
      /// Connections from other are appended after those already here, so merging messages holding
      /// 2 and 3 connections gives 5, and merging the same message twice doubles its entries. A
      /// present change time overwrites the one here.
      /// </summary>
      public override Builder MergeFrom(net_monitor other) {
        if (other == global::FrameWork.Data.Network.NDI.net_monitor.DefaultInstance) return this;
        PrepareBuilder();
        if (other.connection_.Count != 0) {
          result.connection_.Add(other.connection_);
        }
        if (other.HasRepeatedChangeTime) {
          RepeatedChangeTime = other.RepeatedChangeTime;
        }
        return this;
      }
      
      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      /// <summary>
      /// Same loop as in connection_type: names map to tags through the sorted table, tag 0 throws,
      /// an end-group tag returns, and unknown tags are skipped.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_netMonitorFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _netMonitorFieldTags[field_ordinal];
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
            case 2514: {
              // Parsed records are added to the builder's own list, using DefaultInstance as the
              // prototype for each element, so every occurrence of tag 2514 adds to the list
              // rather than replacing it.
              input.ReadMessageArray(tag, field_name, result.connection_, global::FrameWork.Data.Network.NDI.net_monitor.Types.connection_type.DefaultInstance, extensionRegistry);
              break;
            }
            case 2520: {
              result.hasRepeatedChangeTime = input.ReadInt64(ref result.repeatedChangeTime_);
              break;
            }
          }
        }
        
        return this;
      }
      
      
      /// <summary>
      /// Calls PrepareBuilder so callers receive the builder's own mutable list; adding to that
      /// list changes this builder directly.
      /// </summary>
      public pbc::IPopsicleList<global::FrameWork.Data.Network.NDI.net_monitor.Types.connection_type> ConnectionList {
        get { return PrepareBuilder().connection_; }
      }
      /// <summary>
      /// Reads result without copying, so counting and reading never trigger PrepareBuilder.
      /// </summary>
      public int ConnectionCount {
        get { return result.ConnectionCount; }
      }
      public global::FrameWork.Data.Network.NDI.net_monitor.Types.connection_type GetConnection(int index) {
        return result.GetConnection(index);
      }
      /// <summary>
      /// Replaces the element at an existing index. Null values throw before anything is copied.
      /// </summary>
      public Builder SetConnection(int index, global::FrameWork.Data.Network.NDI.net_monitor.Types.connection_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.connection_[index] = value;
        return this;
      }
      /// <summary>
      /// Builds the given builder immediately and stores the resulting message at index.
      /// </summary>
      public Builder SetConnection(int index, global::FrameWork.Data.Network.NDI.net_monitor.Types.connection_type.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.connection_[index] = builderForValue.Build();
        return this;
      }
      /// <summary>
      /// Appends one record to the end of the list. A null value throws.
      /// </summary>
      public Builder AddConnection(global::FrameWork.Data.Network.NDI.net_monitor.Types.connection_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.connection_.Add(value);
        return this;
      }
      public Builder AddConnection(global::FrameWork.Data.Network.NDI.net_monitor.Types.connection_type.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.connection_.Add(builderForValue.Build());
        return this;
      }
      /// <summary>
      /// Appends all of values, in their enumeration order, after the existing connections.
      /// </summary>
      public Builder AddRangeConnection(scg::IEnumerable<global::FrameWork.Data.Network.NDI.net_monitor.Types.connection_type> values) {
        PrepareBuilder();
        result.connection_.Add(values);
        return this;
      }
      /// <summary>
      /// Empties only the builder's own copy; a message built earlier keeps its list.
      /// </summary>
      public Builder ClearConnection() {
        PrepareBuilder();
        result.connection_.Clear();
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
      /// Any long is accepted, including 0 and negatives, and the field then counts as present.
      /// </summary>
      public Builder SetRepeatedChangeTime(long value) {
        PrepareBuilder();
        result.hasRepeatedChangeTime = true;
        result.repeatedChangeTime_ = value;
        return this;
      }
      /// <summary>
      /// Resets the value to 0 and clears the flag, so the field is no longer written.
      /// </summary>
      public Builder ClearRepeatedChangeTime() {
        PrepareBuilder();
        result.hasRepeatedChangeTime = false;
        result.repeatedChangeTime_ = 0L;
        return this;
      }
    }
    /// <summary>
    /// Same descriptor access as in connection_type, forcing the NetworkNDIRoutingServer type
    /// initialiser to run first.
    /// </summary>
    static net_monitor() {
      object.ReferenceEquals(global::FrameWork.Data.Network.NDI.NetworkNDIRoutingServer.Descriptor, null);
    }
  }
  
  #endregion
  
}
