/*
 * Defines three protocol-buffer "lite" message types, nested one inside the other. The top-level
 * message holds a repeated list of physical entries; each entry has an optional boolean flag and
 * an optional matrix message, and the matrix holds a repeated list of floats written in packed
 * form. Each message is immutable once built and has a Builder that copies on write: the builder
 * shares an existing instance until the first change, then copies it into a fresh private
 * instance. Parsing always goes through a builder's MergeFrom, which reads tags from the stream,
 * followed by BuildParsed. Writing goes through WriteTo, which first asks for SerializedSize so
 * that the cached byte counts exist before any bytes are emitted.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;

namespace FrameWork.Data.AutoColor {
  /// <summary>
  /// Top-level message whose only field is the repeated list of physical_input_type entries (field
  /// 100); an empty list is the default state, and nothing in this type checks the number of
  /// entries.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class input_settings : Google.ProtocolBuffers.GeneratedMessageLite<input_settings, input_settings.Builder> {
    private input_settings() { }
    /// <summary>
    /// Shared, frozen empty instance. Builders start from it and go back to it on Clear, and
    /// MergeFrom compares against it by reference so that merging an empty message does nothing.
    /// </summary>
    private static readonly input_settings defaultInstance = new input_settings().MakeReadOnly();
    /// <summary>
    /// Field names and tags are parallel arrays: the names must stay in ordinal sorted order for
    /// Array.BinarySearch in MergeFrom, and entry i of the tag array is the tag for name i.
    /// </summary>
    private static readonly string[] _inputSettingsFieldNames = new string[] { "physical" };
    /// <summary>
    /// 802 is field number 100 shifted left by three bits with wire type 2 (length-delimited): 100
    /// * 8 + 2.
    /// </summary>
    private static readonly uint[] _inputSettingsFieldTags = new uint[] { 802 };
    public static input_settings DefaultInstance {
      get { return defaultInstance; }
    }

    public override input_settings DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override input_settings ThisMessage {
      get { return this; }
    }

    #region Nested Types
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static class Types {
      /// <summary>
      /// Entry in the top-level list: an optional "enabled" flag (field 10) and an optional color
      /// matrix message (field 20). Each field is tracked by its own has-flag, so "unset" and "set
      /// to the default value" are different states.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed class physical_input_type : Google.ProtocolBuffers.GeneratedMessageLite<physical_input_type, physical_input_type.Builder> {
        private physical_input_type() { }
        private static readonly physical_input_type defaultInstance = new physical_input_type().MakeReadOnly();
        /// <summary>
        /// The names are in ordinal order ("color_matrix" sorts before "enabled"), so the tag array
        /// follows that order and not the field-number order.
        /// </summary>
        private static readonly string[] _physicalInputTypeFieldNames = new string[] { "color_matrix", "enabled" };
        /// <summary>
        /// 162 = 20 * 8 + 2 (length-delimited message for field 20); 80 = 10 * 8 + 0 (varint for
        /// field 10).
        /// </summary>
        private static readonly uint[] _physicalInputTypeFieldTags = new uint[] { 162, 80 };
        public static physical_input_type DefaultInstance {
          get { return defaultInstance; }
        }

        public override physical_input_type DefaultInstanceForType {
          get { return DefaultInstance; }
        }

        protected override physical_input_type ThisMessage {
          get { return this; }
        }

        #region Nested Types
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static class Types {
          /// <summary>
          /// Matrix message holding a single repeated float field A (field 100). The number of
          /// floats is not checked anywhere here; any count, including zero, parses and serializes.
          /// </summary>
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          public sealed class matrix_3x4_type : Google.ProtocolBuffers.GeneratedMessageLite<matrix_3x4_type, matrix_3x4_type.Builder> {
            private matrix_3x4_type() { }
            private static readonly matrix_3x4_type defaultInstance = new matrix_3x4_type().MakeReadOnly();
            private static readonly string[] _matrix3X4TypeFieldNames = new string[] { "A" };
            /// <summary>
            /// 802 = 100 * 8 + 2, the packed (length-delimited) form of field 100; MergeFrom also
            /// accepts the unpacked form, which is not in this table.
            /// </summary>
            private static readonly uint[] _matrix3X4TypeFieldTags = new uint[] { 802 };
            public static matrix_3x4_type DefaultInstance {
              get { return defaultInstance; }
            }

            public override matrix_3x4_type DefaultInstanceForType {
              get { return DefaultInstance; }
            }

            protected override matrix_3x4_type ThisMessage {
              get { return this; }
            }

            public const int AFieldNumber = 100;
            /// <summary>
            /// Byte count of the packed float payload, without tag or length prefix. SerializedSize
            /// sets it and WriteTo reads it as the length prefix.
            /// </summary>
            private int aMemoizedSerializedSize;
            private Google.ProtocolBuffers.Collections.PopsicleList<float> a_ = new Google.ProtocolBuffers.Collections.PopsicleList<float>();
            /// <summary>
            /// Callers get a read-only wrapper, so the message's list can't be changed through this
            /// property.
            /// </summary>
            public scg::IList<float> AList {
              get { return pbc::Lists.AsReadOnly(a_); }
            }
            public int ACount {
              get { return a_.Count; }
            }
            /// <summary>
            /// An index outside 0..ACount-1 throws from the list indexer.
            /// </summary>
            public float GetA(int index) {
              return a_[index];
            }
            /// <summary>
            /// No field of this message is required, so a parsed or built instance is always
            /// initialized.
            /// </summary>
            public override bool IsInitialized {
              get {
                return true;
              }
            }
            
            /// <summary>
            /// SerializedSize must run before the packed write, because it fills
            /// aMemoizedSerializedSize, which becomes the length prefix; the returned size is not
            /// used otherwise.
            /// </summary>
            public override void WriteTo(pb::ICodedOutputStream output) {
              int size = SerializedSize;
              string[] field_names = _matrix3X4TypeFieldNames;
              // An empty list writes nothing at all, so the field is absent from the output rather
              // than written with zero length.
              if (a_.Count > 0) {
                output.WritePackedFloatArray(100, field_names[0], aMemoizedSerializedSize, a_);
              }
            }
            
            /// <summary>
            /// -1 means "not computed yet"; once set, the cached value is never reset in this
            /// class, which matches the instance being immutable after build.
            /// </summary>
            private int memoizedSerializedSize = -1;
            public override int SerializedSize {
              get {
                int size = memoizedSerializedSize;
                if (size != -1) return size;
                
                size = 0;
                {
                  int dataSize = 0;
                  // Every float takes a fixed 4 bytes on the wire, so the payload size depends
                  // only on the count.
                  dataSize = 4 * a_.Count;
                  size += dataSize;
                  // Tag and length prefix are added only for a non-empty list, matching WriteTo,
                  // which skips empty lists.
                  if (a_.Count != 0) {
                    // The tag 802 is 128 or more, so its varint takes 2 bytes; then comes the
                    // varint length. Example: 12 floats give dataSize 48, and size is 48 + 2 + 1 =
                    // 51.
                    size += 2 + pb::CodedOutputStream.ComputeInt32SizeNoTag(dataSize);
                  }
                  aMemoizedSerializedSize = dataSize;
                }
                memoizedSerializedSize = size;
                return size;
              }
            }
            /// <summary>
            /// XOR of the element hashes ignores order, while Equals compares position by position;
            /// equal messages therefore still get equal hashes.
            /// </summary>
            public override int GetHashCode() {
              int hash = GetType().GetHashCode();
              foreach(float i in a_)
                hash ^= i.GetHashCode();
              return hash;
            }
            
            /// <summary>
            /// Lists must match in length and element by element; float.Equals treats NaN as equal
            /// to NaN, unlike the == operator.
            /// </summary>
            public override bool Equals(object obj) {
              matrix_3x4_type other = obj as matrix_3x4_type;
              if (other == null) return false;
              if (a_.Count != other.a_.Count) return false;
              for (int ix=0; ix < a_.Count; ix++) {
                if (!a_[ix].Equals(other.a_[ix])) return false;
              }
              return true;
            }
            
            /// <summary>
            /// Prints every value of the repeated field under the name "A".
            /// </summary>
            public override void PrintTo(global::System.IO.TextWriter writer) {
              PrintField("A", a_, writer);
            }

            /// <summary>
            /// Every ParseFrom overload creates a new builder, merges the whole input into it, and
            /// returns the result of BuildParsed.
            /// </summary>
            public static matrix_3x4_type ParseFrom(pb::ByteString data) {
              return CreateBuilder().MergeFrom(data).BuildParsed();
            }
            public static matrix_3x4_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
              return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
            }
            public static matrix_3x4_type ParseFrom(byte[] data) {
              return CreateBuilder().MergeFrom(data).BuildParsed();
            }
            public static matrix_3x4_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
              return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
            }
            public static matrix_3x4_type ParseFrom(global::System.IO.Stream input) {
              return CreateBuilder().MergeFrom(input).BuildParsed();
            }
            public static matrix_3x4_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
              return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
            }
            
            /// <summary>
            /// The delimited forms read a varint length first and parse exactly that many bytes, so
            /// several messages can follow each other on one stream.
            /// </summary>
            public static matrix_3x4_type ParseDelimitedFrom(global::System.IO.Stream input) {
              return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
            }
            public static matrix_3x4_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
              return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
            }
            public static matrix_3x4_type ParseFrom(pb::ICodedInputStream input) {
              return CreateBuilder().MergeFrom(input).BuildParsed();
            }
            public static matrix_3x4_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
              return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
            }
            /// <summary>
            /// Freezing the float list is what makes a built instance immutable; builders call this
            /// only when they hand out their result.
            /// </summary>
            private matrix_3x4_type MakeReadOnly() {
              a_.MakeReadOnly();
              return this;
            }
            
            public static Builder CreateBuilder() { return new Builder(); }
            public override Builder ToBuilder() { return CreateBuilder(this); }
            public override Builder CreateBuilderForType() { return new Builder(); }
            /// <summary>
            /// The builder shares the prototype until the first change, so creating it copies
            /// nothing.
            /// </summary>
            public static Builder CreateBuilder(matrix_3x4_type prototype) {
              return new Builder(prototype);
            }
            
            /// <summary>
            /// Copy-on-write builder. While resultIsReadOnly is true, result may be the shared
            /// default, a prototype or an already built message, and must not be changed. Every
            /// mutator first calls PrepareBuilder to get a private copy.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public sealed class Builder : Google.ProtocolBuffers.GeneratedBuilderLite<matrix_3x4_type, Builder> {
              private bool resultIsReadOnly;
              private matrix_3x4_type result;
              
              protected override Builder ThisBuilder {
                get { return this; }
              }
              
              public Builder() {
                result = matrix_3x4_type.DefaultInstance;
                resultIsReadOnly = true;
              }
              internal Builder(matrix_3x4_type cloneFrom) {
                result = cloneFrom;
                resultIsReadOnly = true;
              }
              
              /// <summary>
              /// The flag is cleared before MergeFrom(original) because MergeFrom calls
              /// PrepareBuilder itself; with the flag still set, that call would enter this branch
              /// again and recurse without end. For the default instance the merge returns at once,
              /// leaving an empty fresh copy.
              /// </summary>
              private matrix_3x4_type PrepareBuilder() {
                if (resultIsReadOnly) {
                  matrix_3x4_type original = result;
                  result = new matrix_3x4_type();
                  resultIsReadOnly = false;
                  MergeFrom(original);
                }
                return result;
              }
              
              public override bool IsInitialized {
                get { return result.IsInitialized; }
              }
              
              /// <summary>
              /// The base class gets a private, writable instance, so a read-only shared instance
              /// can never be handed out for changes.
              /// </summary>
              protected override matrix_3x4_type MessageBeingBuilt {
                get { return PrepareBuilder(); }
              }
              
              /// <summary>
              /// Clear doesn't empty the current instance; it switches back to the shared default,
              /// so a message built earlier stays unchanged.
              /// </summary>
              public override Builder Clear() {
                result = matrix_3x4_type.DefaultInstance;
                resultIsReadOnly = true;
                return this;
              }
              
              /// <summary>
              /// A read-only result can be shared by both builders, because each one copies before
              /// writing. A writable result is copied into the new builder so that the two builders
              /// never write to the same instance.
              /// </summary>
              public override Builder Clone() {
                if (resultIsReadOnly) {
                  return new Builder(result);
                } else {
                  return new Builder().MergeFrom(result);
                }
              }
              
              public override matrix_3x4_type DefaultInstanceForType {
                get { return global::FrameWork.Data.AutoColor.input_settings.Types.physical_input_type.Types.matrix_3x4_type.DefaultInstance; }
              }
              
              /// <summary>
              /// Marks the result read-only and freezes its list. A later change on this builder
              /// makes a new copy through PrepareBuilder instead of altering the returned message;
              /// calling it twice without changes returns the same instance.
              /// </summary>
              public override matrix_3x4_type BuildPartial() {
                if (resultIsReadOnly) {
                  return result;
                }
                resultIsReadOnly = true;
                return result.MakeReadOnly();
              }
              
              /// <summary>
              /// Messages of another type go to the base class's generic merge.
              /// </summary>
              public override Builder MergeFrom(pb::IMessageLite other) {
                if (other is matrix_3x4_type) {
                  return MergeFrom((matrix_3x4_type) other);
                } else {
                  base.MergeFrom(other);
                  return this;
                }
              }
              
              public override Builder MergeFrom(matrix_3x4_type other) {
                // Reference comparison only: an empty instance that is not the shared default
                // still goes through the merge, which then adds nothing.
                if (other == global::FrameWork.Data.AutoColor.input_settings.Types.physical_input_type.Types.matrix_3x4_type.DefaultInstance) return this;
                PrepareBuilder();
                if (other.a_.Count != 0) {
                  // Repeated values are appended, not replaced: a builder holding [1, 2] merged
                  // with [3] ends up with [1, 2, 3].
                  result.a_.Add(other.a_);
                }
                return this;
              }
              
              public override Builder MergeFrom(pb::ICodedInputStream input) {
                return MergeFrom(input, pb::ExtensionRegistry.Empty);
              }
              
              /// <summary>
              /// Reads tags until ReadTag reports the end of input. Known fields are stored,
              /// unknown ones are passed to ParseUnknownField, and an end-group tag stops the loop
              /// early so that the caller can continue.
              /// </summary>
              public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
                PrepareBuilder();
                uint tag;
                string field_name;
                while (input.ReadTag(out tag, out field_name)) {
                  // Tag 0 with a field name comes from a name-keyed input; the name is mapped to
                  // its tag through the sorted name table, and an unknown name is passed to
                  // ParseUnknownField without entering the switch.
                  if(tag == 0 && field_name != null) {
                    int field_ordinal = global::System.Array.BinarySearch(_matrix3X4TypeFieldNames, field_name, global::System.StringComparer.Ordinal);
                    if(field_ordinal >= 0)
                      tag = _matrix3X4TypeFieldTags[field_ordinal];
                    else {
                      ParseUnknownField(input, extensionRegistry, tag, field_name);
                      continue;
                    }
                  }
                  switch (tag) {
                    // Tag 0 without a name is not a valid field and stops parsing with an
                    // exception.
                    case 0: {
                      throw pb::InvalidProtocolBufferException.InvalidTag();
                    }
                    default: {
                      // An end-group tag means this message was read as a group and its content is
                      // complete, so control returns to the caller.
                      if (pb::WireFormat.IsEndGroupTag(tag)) {
                        return this;
                      }
                      ParseUnknownField(input, extensionRegistry, tag, field_name);
                      break;
                    }
                    // 802 is the packed form and 805 (100 * 8 + 5, fixed 32-bit) the unpacked
                    // form; both are accepted, and each read appends to the existing values.
                    case 802:
                    case 805: {
                      input.ReadFloatArray(tag, field_name, result.a_);
                      break;
                    }
                  }
                }
                
                return this;
              }
              
              
              /// <summary>
              /// Returns the builder's own writable list after copy-on-write, so edits made through
              /// it change the builder directly.
              /// </summary>
              public pbc::IPopsicleList<float> AList {
                get { return PrepareBuilder().a_; }
              }
              /// <summary>
              /// Reads don't need a private copy, so the count and GetA go straight to result
              /// without PrepareBuilder.
              /// </summary>
              public int ACount {
                get { return result.ACount; }
              }
              public float GetA(int index) {
                return result.GetA(index);
              }
              /// <summary>
              /// Replaces an existing position only; an index outside the current count throws from
              /// the list indexer rather than growing the list.
              /// </summary>
              public Builder SetA(int index, float value) {
                PrepareBuilder();
                result.a_[index] = value;
                return this;
              }
              public Builder AddA(float value) {
                PrepareBuilder();
                result.a_.Add(value);
                return this;
              }
              /// <summary>
              /// Appends all values in enumeration order after the existing ones.
              /// </summary>
              public Builder AddRangeA(scg::IEnumerable<float> values) {
                PrepareBuilder();
                result.a_.Add(values);
                return this;
              }
              public Builder ClearA() {
                PrepareBuilder();
                // Empties only the builder's private copy; built messages keep their values.
                result.a_.Clear();
                return this;
              }
            }
            /// <summary>
            /// Reading AutoColorInputSettings.Descriptor forces that type's static setup to run
            /// before this type is used; the comparison result is discarded.
            /// </summary>
            static matrix_3x4_type() {
              object.ReferenceEquals(global::FrameWork.Data.AutoColor.AutoColorInputSettings.Descriptor, null);
            }
          }
          
        }
        #endregion
        
        public const int EnabledFieldNumber = 10;
        private bool hasEnabled;
        /// <summary>
        /// Holds false while unset; HasEnabled tells "unset" apart from "set to false".
        /// </summary>
        private bool enabled_;
        public bool HasEnabled {
          get { return hasEnabled; }
        }
        public bool Enabled {
          get { return enabled_; }
        }
        
        public const int ColorMatrixFieldNumber = 20;
        private bool hasColorMatrix;
        private global::FrameWork.Data.AutoColor.input_settings.Types.physical_input_type.Types.matrix_3x4_type colorMatrix_;
        public bool HasColorMatrix {
          get { return hasColorMatrix; }
        }
        /// <summary>
        /// Never returns null: an unset matrix reads as the shared empty default, so check
        /// HasColorMatrix to tell it apart from a matrix that was set.
        /// </summary>
        public global::FrameWork.Data.AutoColor.input_settings.Types.physical_input_type.Types.matrix_3x4_type ColorMatrix {
          get { return colorMatrix_ ?? global::FrameWork.Data.AutoColor.input_settings.Types.physical_input_type.Types.matrix_3x4_type.DefaultInstance; }
        }
        
        public override bool IsInitialized {
          get {
            return true;
          }
        }
        
        /// <summary>
        /// Fields are written in ascending field-number order, enabled (10) before color_matrix
        /// (20); field_names is indexed by sorted-name position, so index 1 is "enabled".
        /// </summary>
        public override void WriteTo(pb::ICodedOutputStream output) {
          int size = SerializedSize;
          string[] field_names = _physicalInputTypeFieldNames;
          if (hasEnabled) {
            output.WriteBool(10, field_names[1], Enabled);
          }
          if (hasColorMatrix) {
            output.WriteMessage(20, field_names[0], ColorMatrix);
          }
        }
        
        private int memoizedSerializedSize = -1;
        /// <summary>
        /// Only fields whose has-flag is set count toward the size; ComputeMessageSize includes the
        /// tag, the length prefix and the nested matrix's own cached size.
        /// </summary>
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;
            
            size = 0;
            if (hasEnabled) {
              size += pb::CodedOutputStream.ComputeBoolSize(10, Enabled);
            }
            if (hasColorMatrix) {
              size += pb::CodedOutputStream.ComputeMessageSize(20, ColorMatrix);
            }
            memoizedSerializedSize = size;
            return size;
          }
        }
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
          // Unset fields add nothing to the hash, just as they are ignored by Equals.
          if (hasEnabled) hash ^= enabled_.GetHashCode();
          if (hasColorMatrix) hash ^= colorMatrix_.GetHashCode();
          return hash;
        }
        
        public override bool Equals(object obj) {
          physical_input_type other = obj as physical_input_type;
          if (other == null) return false;
          // Has-flags must match; values are compared only when set, so two messages with enabled
          // unset are equal whatever the stored value.
          if (hasEnabled != other.hasEnabled || (hasEnabled && !enabled_.Equals(other.enabled_))) return false;
          // When the has-flag is set, colorMatrix_ is non-null, because every path that sets the
          // flag rejects or replaces null first.
          if (hasColorMatrix != other.hasColorMatrix || (hasColorMatrix && !colorMatrix_.Equals(other.colorMatrix_))) return false;
          return true;
        }
        
        /// <summary>
        /// Each PrintField call receives the has-flag, so unset fields can be left out of the text.
        /// </summary>
        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("enabled", hasEnabled, enabled_, writer);
          PrintField("color_matrix", hasColorMatrix, colorMatrix_, writer);
        }

        public static physical_input_type ParseFrom(pb::ByteString data) {
          return CreateBuilder().MergeFrom(data).BuildParsed();
        }
        public static physical_input_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
        }
        public static physical_input_type ParseFrom(byte[] data) {
          return CreateBuilder().MergeFrom(data).BuildParsed();
        }
        public static physical_input_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
        }
        public static physical_input_type ParseFrom(global::System.IO.Stream input) {
          return CreateBuilder().MergeFrom(input).BuildParsed();
        }
        public static physical_input_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
        }
        
        public static physical_input_type ParseDelimitedFrom(global::System.IO.Stream input) {
          return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
        }
        public static physical_input_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
        }
        public static physical_input_type ParseFrom(pb::ICodedInputStream input) {
          return CreateBuilder().MergeFrom(input).BuildParsed();
        }
        public static physical_input_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
        }
        /// <summary>
        /// This message holds no list, so there is nothing to freeze; building just returns the
        /// instance.
        /// </summary>
        private physical_input_type MakeReadOnly() {
          return this;
        }
        
        public static Builder CreateBuilder() { return new Builder(); }
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(physical_input_type prototype) {
          return new Builder(prototype);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed class Builder : Google.ProtocolBuffers.GeneratedBuilderLite<physical_input_type, Builder> {
          private bool resultIsReadOnly;
          private physical_input_type result;
          
          protected override Builder ThisBuilder {
            get { return this; }
          }
          
          public Builder() {
            result = physical_input_type.DefaultInstance;
            resultIsReadOnly = true;
          }
          internal Builder(physical_input_type cloneFrom) {
            result = cloneFrom;
            resultIsReadOnly = true;
          }
          
          /// <summary>
          /// Same copy-on-write step as in the matrix builder: the flag is cleared before MergeFrom
          /// so that the nested PrepareBuilder call returns at once.
          /// </summary>
          private physical_input_type PrepareBuilder() {
            if (resultIsReadOnly) {
              physical_input_type original = result;
              result = new physical_input_type();
              resultIsReadOnly = false;
              MergeFrom(original);
            }
            return result;
          }
          
          public override bool IsInitialized {
            get { return result.IsInitialized; }
          }
          
          protected override physical_input_type MessageBeingBuilt {
            get { return PrepareBuilder(); }
          }
          
          public override Builder Clear() {
            result = physical_input_type.DefaultInstance;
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
          
          public override physical_input_type DefaultInstanceForType {
            get { return global::FrameWork.Data.AutoColor.input_settings.Types.physical_input_type.DefaultInstance; }
          }
          
          public override physical_input_type BuildPartial() {
            if (resultIsReadOnly) {
              return result;
            }
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }
          
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is physical_input_type) {
              return MergeFrom((physical_input_type) other);
            } else {
              base.MergeFrom(other);
              return this;
            }
          }
          
          public override Builder MergeFrom(physical_input_type other) {
            if (other == global::FrameWork.Data.AutoColor.input_settings.Types.physical_input_type.DefaultInstance) return this;
            PrepareBuilder();
            if (other.HasEnabled) {
              // The scalar flag is overwritten by the incoming value whenever that value is set.
              Enabled = other.Enabled;
            }
            if (other.HasColorMatrix) {
              // The nested matrix is merged rather than replaced, so the float lists of both sides
              // are concatenated.
              MergeColorMatrix(other.ColorMatrix);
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
                int field_ordinal = global::System.Array.BinarySearch(_physicalInputTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
                if(field_ordinal >= 0)
                  tag = _physicalInputTypeFieldTags[field_ordinal];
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
                  // ReadBool stores into enabled_ directly, and its return value becomes the
                  // has-flag.
                  result.hasEnabled = input.ReadBool(ref result.enabled_);
                  break;
                }
                case 162: {
                  // A fresh matrix builder is seeded with any matrix already read, so a second
                  // occurrence of field 20 in the input merges into the first instead of replacing
                  // it.
                  global::FrameWork.Data.AutoColor.input_settings.Types.physical_input_type.Types.matrix_3x4_type.Builder subBuilder = global::FrameWork.Data.AutoColor.input_settings.Types.physical_input_type.Types.matrix_3x4_type.CreateBuilder();
                  if (result.hasColorMatrix) {
                    subBuilder.MergeFrom(ColorMatrix);
                  }
                  input.ReadMessage(subBuilder, extensionRegistry);
                  // Assigning through the ColorMatrix setter goes to SetColorMatrix, which also
                  // sets the has-flag.
                  ColorMatrix = subBuilder.BuildPartial();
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
          /// Setting false still sets the has-flag, so the field is written as an explicit false.
          /// </summary>
          public Builder SetEnabled(bool value) {
            PrepareBuilder();
            result.hasEnabled = true;
            result.enabled_ = value;
            return this;
          }
          public Builder ClearEnabled() {
            PrepareBuilder();
            // Resets both the flag and the value, so the cleared builder matches a fresh one in
            // Equals.
            result.hasEnabled = false;
            result.enabled_ = false;
            return this;
          }
          
          public bool HasColorMatrix {
            get { return result.hasColorMatrix; }
          }
          public global::FrameWork.Data.AutoColor.input_settings.Types.physical_input_type.Types.matrix_3x4_type ColorMatrix {
            get { return result.ColorMatrix; }
            set { SetColorMatrix(value); }
          }
          /// <summary>
          /// Null is rejected before any copy, so a failed call leaves the builder unchanged.
          /// </summary>
          public Builder SetColorMatrix(global::FrameWork.Data.AutoColor.input_settings.Types.physical_input_type.Types.matrix_3x4_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasColorMatrix = true;
            result.colorMatrix_ = value;
            return this;
          }
          /// <summary>
          /// Stores the message built from the given builder, not the builder itself.
          /// </summary>
          public Builder SetColorMatrix(global::FrameWork.Data.AutoColor.input_settings.Types.physical_input_type.Types.matrix_3x4_type.Builder builderForValue) {
            pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            PrepareBuilder();
            result.hasColorMatrix = true;
            result.colorMatrix_ = builderForValue.Build();
            return this;
          }
          /// <summary>
          /// Merges a matrix into the current one; null is rejected before any change.
          /// </summary>
          public Builder MergeColorMatrix(global::FrameWork.Data.AutoColor.input_settings.Types.physical_input_type.Types.matrix_3x4_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            // Only an existing matrix that is not the shared default is merged into a new combined
            // instance; otherwise the incoming matrix is stored as it is. Example: an existing [1,
            // 2] merged with [3] becomes [1, 2, 3].
            if (result.hasColorMatrix &&
                result.colorMatrix_ != global::FrameWork.Data.AutoColor.input_settings.Types.physical_input_type.Types.matrix_3x4_type.DefaultInstance) {
              result.colorMatrix_ = global::FrameWork.Data.AutoColor.input_settings.Types.physical_input_type.Types.matrix_3x4_type.CreateBuilder(result.colorMatrix_).MergeFrom(value).BuildPartial();
            } else {
              result.colorMatrix_ = value;
            }
            result.hasColorMatrix = true;
            return this;
          }
          public Builder ClearColorMatrix() {
            PrepareBuilder();
            result.hasColorMatrix = false;
            // The field is set back to null; the ColorMatrix getter then reads as the default
            // instance again.
            result.colorMatrix_ = null;
            return this;
          }
        }
        /// <summary>
        /// Same forced static setup of AutoColorInputSettings as in the matrix type.
        /// </summary>
        static physical_input_type() {
          object.ReferenceEquals(global::FrameWork.Data.AutoColor.AutoColorInputSettings.Descriptor, null);
        }
      }
      
    }
    #endregion
    
    public const int PhysicalFieldNumber = 100;
    /// <summary>
    /// Element messages are stored by reference; appending the same instance twice keeps two
    /// entries.
    /// </summary>
    private Google.ProtocolBuffers.Collections.PopsicleList<global::FrameWork.Data.AutoColor.input_settings.Types.physical_input_type> physical_ = new Google.ProtocolBuffers.Collections.PopsicleList<global::FrameWork.Data.AutoColor.input_settings.Types.physical_input_type>();
    /// <summary>
    /// Returns the list itself rather than a read-only wrapper; on built messages the list has been
    /// frozen by MakeReadOnly.
    /// </summary>
    public scg::IList<global::FrameWork.Data.AutoColor.input_settings.Types.physical_input_type> PhysicalList {
      get { return physical_; }
    }
    public int PhysicalCount {
      get { return physical_.Count; }
    }
    public global::FrameWork.Data.AutoColor.input_settings.Types.physical_input_type GetPhysical(int index) {
      return physical_[index];
    }
    
    public override bool IsInitialized {
      get {
        return true;
      }
    }
    
    /// <summary>
    /// SerializedSize is read first so that the sizes of the message and of its nested parts are
    /// cached before writing; an empty list writes nothing.
    /// </summary>
    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _inputSettingsFieldNames;
      if (physical_.Count > 0) {
        output.WriteMessageArray(100, field_names[0], physical_);
      }
    }
    
    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        // Each element adds its own tag, length prefix and body, so the total is the plain sum
        // over the list, and an empty list gives 0.
        foreach (global::FrameWork.Data.AutoColor.input_settings.Types.physical_input_type element in PhysicalList) {
          size += pb::CodedOutputStream.ComputeMessageSize(100, element);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      // XOR of element hashes ignores order; Equals below compares in order, so equal messages
      // still hash alike.
      foreach(global::FrameWork.Data.AutoColor.input_settings.Types.physical_input_type i in physical_)
        hash ^= i.GetHashCode();
      return hash;
    }
    
    public override bool Equals(object obj) {
      input_settings other = obj as input_settings;
      if (other == null) return false;
      if (physical_.Count != other.physical_.Count) return false;
      for (int ix=0; ix < physical_.Count; ix++) {
        if (!physical_[ix].Equals(other.physical_[ix])) return false;
      }
      return true;
    }
    
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("physical", physical_, writer);
    }

    public static input_settings ParseFrom(pb::ByteString data) {
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    public static input_settings ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    public static input_settings ParseFrom(byte[] data) {
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    public static input_settings ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    public static input_settings ParseFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeFrom(input).BuildParsed();
    }
    public static input_settings ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }
    
    public static input_settings ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    public static input_settings ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
    }
    public static input_settings ParseFrom(pb::ICodedInputStream input) {
      return CreateBuilder().MergeFrom(input).BuildParsed();
    }
    public static input_settings ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }
    /// <summary>
    /// Freezes the entry list; the entries themselves are immutable built messages, so nothing
    /// deeper needs freezing.
    /// </summary>
    private input_settings MakeReadOnly() {
      physical_.MakeReadOnly();
      return this;
    }
    
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(input_settings prototype) {
      return new Builder(prototype);
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class Builder : Google.ProtocolBuffers.GeneratedBuilderLite<input_settings, Builder> {
      private bool resultIsReadOnly;
      private input_settings result;
      
      protected override Builder ThisBuilder {
        get { return this; }
      }
      
      public Builder() {
        result = input_settings.DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(input_settings cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }
      
      private input_settings PrepareBuilder() {
        if (resultIsReadOnly) {
          input_settings original = result;
          result = new input_settings();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }
      
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      
      protected override input_settings MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }
      
      public override Builder Clear() {
        result = input_settings.DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }
      
      /// <summary>
      /// A read-only result is shared safely; a writable one is copied so that the two builders
      /// stay independent.
      /// </summary>
      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }
      
      public override input_settings DefaultInstanceForType {
        get { return global::FrameWork.Data.AutoColor.input_settings.DefaultInstance; }
      }
      
      /// <summary>
      /// Once frozen, later changes through this builder make a new copy rather than altering the
      /// returned message.
      /// </summary>
      public override input_settings BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is input_settings) {
          return MergeFrom((input_settings) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      public override Builder MergeFrom(input_settings other) {
        // Reference check against the shared default: merging it does nothing and makes no copy.
        if (other == global::FrameWork.Data.AutoColor.input_settings.DefaultInstance) return this;
        PrepareBuilder();
        if (other.physical_.Count != 0) {
          // Entries are appended after the existing ones; entry messages are shared, not copied,
          // because they are immutable.
          result.physical_.Add(other.physical_);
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
            int field_ordinal = global::System.Array.BinarySearch(_inputSettingsFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _inputSettingsFieldTags[field_ordinal];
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
              // The parsed entries are appended to physical_, using the default instance as the
              // prototype, so repeated occurrences of field 100 accumulate in arrival order.
              input.ReadMessageArray(tag, field_name, result.physical_, global::FrameWork.Data.AutoColor.input_settings.Types.physical_input_type.DefaultInstance, extensionRegistry);
              break;
            }
          }
        }
        
        return this;
      }
      
      
      /// <summary>
      /// Returns the builder's own writable list after copy-on-write, so adds and removes through
      /// it act on the builder.
      /// </summary>
      public pbc::IPopsicleList<global::FrameWork.Data.AutoColor.input_settings.Types.physical_input_type> PhysicalList {
        get { return PrepareBuilder().physical_; }
      }
      public int PhysicalCount {
        get { return result.PhysicalCount; }
      }
      public global::FrameWork.Data.AutoColor.input_settings.Types.physical_input_type GetPhysical(int index) {
        return result.GetPhysical(index);
      }
      /// <summary>
      /// Replaces an existing position only; a null value is rejected before copying, and an index
      /// outside the list throws from the indexer.
      /// </summary>
      public Builder SetPhysical(int index, global::FrameWork.Data.AutoColor.input_settings.Types.physical_input_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.physical_[index] = value;
        return this;
      }
      /// <summary>
      /// Stores the message built from the given builder at that position.
      /// </summary>
      public Builder SetPhysical(int index, global::FrameWork.Data.AutoColor.input_settings.Types.physical_input_type.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.physical_[index] = builderForValue.Build();
        return this;
      }
      /// <summary>
      /// Appends one entry after the existing ones; null is rejected before any change.
      /// </summary>
      public Builder AddPhysical(global::FrameWork.Data.AutoColor.input_settings.Types.physical_input_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.physical_.Add(value);
        return this;
      }
      public Builder AddPhysical(global::FrameWork.Data.AutoColor.input_settings.Types.physical_input_type.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.physical_.Add(builderForValue.Build());
        return this;
      }
      /// <summary>
      /// Appends each entry of the sequence in enumeration order.
      /// </summary>
      public Builder AddRangePhysical(scg::IEnumerable<global::FrameWork.Data.AutoColor.input_settings.Types.physical_input_type> values) {
        PrepareBuilder();
        result.physical_.Add(values);
        return this;
      }
      /// <summary>
      /// Empties only the builder's private list; messages built earlier keep their entries.
      /// </summary>
      public Builder ClearPhysical() {
        PrepareBuilder();
        result.physical_.Clear();
        return this;
      }
    }
    /// <summary>
    /// Same forced static setup of AutoColorInputSettings as in the nested types; the comparison
    /// result is discarded.
    /// </summary>
    static input_settings() {
      object.ReferenceEquals(global::FrameWork.Data.AutoColor.AutoColorInputSettings.Descriptor, null);
    }
  }
  
}
