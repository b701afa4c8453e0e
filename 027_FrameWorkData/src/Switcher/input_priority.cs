/*
 * Defines two protocol buffer messages for the lite runtime: input_priority, which holds a
 * repeated list of input_type entries, and input_type, which holds ten optional per-input fields
 * (two resolutions, a usage factor, two quality levels with timestamps, a display count and two
 * flags). A message cannot be changed once built; it is created or changed only through its nested
 * Builder, which starts on a shared read-only instance and copies it on the first write. Parsing
 * runs from the static ParseFrom methods into a fresh Builder's MergeFrom, which reads tags from a
 * coded stream and dispatches on the wire tag (or on a field name when the reader supplies one),
 * then finishes with BuildParsed. Serialization writes only fields whose has-flag is set, in
 * field-number order, and a memoized SerializedSize supplies the byte count. Both message types
 * read SwitcherInputPriority.Descriptor in their static constructors, so that class is initialized
 * before either one is used.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;

namespace FrameWork.Data.Switcher {

  #region Messages
  /// <summary>
  /// Message holding an ordered list of input_type entries under field number 110; all mutation
  /// goes through Builder, and the list is frozen when the message is built.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class input_priority : Google.ProtocolBuffers.GeneratedMessageLite<input_priority, input_priority.Builder> {
    /// <summary>
    /// Shared empty instance with its list already frozen; builders start from it and MergeFrom
    /// treats it as "nothing to merge".
    /// </summary>
    private static readonly input_priority defaultInstance = new input_priority().MakeReadOnly();
    /// <summary>
    /// Must stay sorted in ordinal order because MergeFrom looks names up with Array.BinarySearch;
    /// each entry pairs with the tag at the same index in _inputPriorityFieldTags.
    /// </summary>
    private static readonly string[] _inputPriorityFieldNames = new string[] { "inputs" };
    /// <summary>
    /// Wire tag for field 110 with wire type 2 (length-delimited): 110 * 8 + 2 = 882.
    /// </summary>
    private static readonly uint[] _inputPriorityFieldTags = new uint[] { 882 };
    
    /// <summary>
    /// Copy-on-write builder: it holds a reference to a message and copies it only when the first
    /// change is made, so building, cloning or starting from a prototype costs nothing until a
    /// write happens.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class Builder : Google.ProtocolBuffers.GeneratedBuilderLite<input_priority, Builder> {
      /// <summary>
      /// True while result may be shared with a built message, DefaultInstance or another builder;
      /// every write must go through PrepareBuilder, which clears this flag by copying.
      /// </summary>
      private bool resultIsReadOnly;
      /// <summary>
      /// The message under construction; while resultIsReadOnly is true it must not be modified in
      /// place.
      /// </summary>
      private input_priority result;

      protected override Builder ThisBuilder {
        get { return this; }
      }

		/// <summary>
		/// Starts on the shared DefaultInstance without allocating; the first write makes a private
		/// copy.
		/// </summary>
		public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }

      /// <summary>
      /// Shares cloneFrom as-is; used by ToBuilder and Clone so the prototype is copied only if the
      /// builder is actually changed.
      /// </summary>
      internal Builder(input_priority cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }
      
	  /// <summary>
	  /// Makes result private before any write: when it is shared, a new empty message is created
	  /// and the old contents merged into it. Returns the now-writable result.
	  /// </summary>
	  private input_priority PrepareBuilder() {
        if (resultIsReadOnly) {
          input_priority original = result;
          result = new input_priority();
          // The flag is cleared before MergeFrom because MergeFrom itself calls PrepareBuilder;
          // leaving it true would recurse forever.
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }
      
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      
      /// <summary>
      /// Base-class helpers reach the message through this property, so it copies first to keep
      /// shared instances untouched.
      /// </summary>
      protected override input_priority MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      /// <summary>
      /// Drops the current contents by pointing back at DefaultInstance; a message built earlier
      /// from this builder keeps its own data.
      /// </summary>
      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      /// <summary>
      /// A read-only result can be shared by both builders since either copies on write; a writable
      /// result is merged into a new builder so the two never alias the same list.
      /// </summary>
      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override input_priority DefaultInstanceForType {
        get { return input_priority.DefaultInstance; }
      }
      
      /// <summary>
      /// Hands out the current result and marks it shared, so a later change on this builder copies
      /// first instead of altering the returned message. A second call with no changes in between
      /// returns the same instance.
      /// </summary>
      public override input_priority BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        // Setting the flag before returning means the next PrepareBuilder copies, keeping the
        // frozen list of the returned message away from later edits.
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      /// <summary>
      /// Another input_priority goes to the typed overload; any other message type is passed to the
      /// base implementation.
      /// </summary>
      public override Builder MergeFrom(Google.ProtocolBuffers.IMessageLite other) {
        if (other is input_priority) {
          return MergeFrom((input_priority) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(input_priority other) {
        // Merging DefaultInstance adds nothing, so the builder returns without making a copy.
        if (other == global::FrameWork.Data.Switcher.input_priority.DefaultInstance) return this;
        PrepareBuilder();
        // Repeated fields concatenate: other's entries are appended after the ones already
        // present, e.g. two entries merged into a builder holding three gives five, in that order.
        if (other.inputs_.Count != 0) {
          result.inputs_.Add(other.inputs_);
        }
        return this;
      }
      
      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      /// <summary>
      /// Reads fields until the stream reports no more tags or an end-group tag; each tag-882 field
      /// adds entries to the list, and any other tag is handed to ParseUnknownField.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        // ReadTag returns false at the end of the input, which ends the loop and the merge
        // normally.
        while (input.ReadTag(out tag, out field_name)) {
          // A tag of 0 with a non-null name means the reader identified the field by name, not by
          // number; the name is turned back into its wire tag here.
          if(tag == 0 && field_name != null) {
            // Ordinal binary search over the sorted name table, e.g. "inputs" is found at index 0
            // and maps to tag 882.
            int field_ordinal = global::System.Array.BinarySearch(_inputPriorityFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _inputPriorityFieldTags[field_ordinal];
            else {
              // A name that is not in the table is passed on as an unknown field and the loop
              // moves to the next tag.
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            // Tag 0 with no name is not a valid field, so parsing stops with an exception.
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              // An end-group tag closes an enclosing group, so this merge stops there and leaves
              // the rest of the stream to the caller.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              break;
            }
            case 882: {
              // Reads one or more input_type messages, built from input_type.DefaultInstance, and
              // appends them to the list; repeated occurrences of tag 882 keep adding to it.
              input.ReadMessageArray(tag, field_name, result.inputs_, global::FrameWork.Data.Switcher.input_priority.Types.input_type.DefaultInstance, extensionRegistry);
              break;
            }
          }
        }
        
        return this;
      }
      
      
      /// <summary>
      /// Returns the builder's own list after copying, so edits made through it change this builder
      /// directly.
      /// </summary>
      public pbc::IPopsicleList<global::FrameWork.Data.Switcher.input_priority.Types.input_type> InputsList {
        get { return PrepareBuilder().inputs_; }
      }
      /// <summary>
      /// Reads from result without copying, since counting or indexing needs no private copy.
      /// </summary>
      public int InputsCount {
        get { return result.InputsCount; }
      }
      public global::FrameWork.Data.Switcher.input_priority.Types.input_type GetInputs(int index) {
        return result.GetInputs(index);
      }
      /// <summary>
      /// Replaces the entry at index after a null check; an index outside the list fails in the
      /// list's indexer.
      /// </summary>
      public Builder SetInputs(int index, global::FrameWork.Data.Switcher.input_priority.Types.input_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.inputs_[index] = value;
        return this;
      }
      /// <summary>
      /// The builder is built at this moment, so later changes to builderForValue do not reach this
      /// list.
      /// </summary>
      public Builder SetInputs(int index, global::FrameWork.Data.Switcher.input_priority.Types.input_type.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.inputs_[index] = builderForValue.Build();
        return this;
      }
      /// <summary>
      /// Appends one entry after rejecting null.
      /// </summary>
      public Builder AddInputs(global::FrameWork.Data.Switcher.input_priority.Types.input_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.inputs_.Add(value);
        return this;
      }
      public Builder AddInputs(global::FrameWork.Data.Switcher.input_priority.Types.input_type.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.inputs_.Add(builderForValue.Build());
        return this;
      }
      /// <summary>
      /// Appends every element of values in enumeration order, after the existing entries.
      /// </summary>
      public Builder AddRangeInputs(scg::IEnumerable<global::FrameWork.Data.Switcher.input_priority.Types.input_type> values) {
        PrepareBuilder();
        result.inputs_.Add(values);
        return this;
      }
      /// <summary>
      /// Empties the list on a private copy, leaving any message built earlier with its entries.
      /// </summary>
      public Builder ClearInputs() {
        PrepareBuilder();
        result.inputs_.Clear();
        return this;
      }
    }

    #region Nested types
    /// <summary>
    /// Holds the per-entry message type and its own nested enum.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static class Types {
      /// <summary>
      /// One entry in the priority list: ten optional scalar fields, each with a has-flag that says
      /// whether it was set and is serialized.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed class input_type : Google.ProtocolBuffers.GeneratedMessageLite<input_type, input_type.Builder> {
        /// <summary>
        /// Shared instance with no fields set; input_type has no list to freeze, so MakeReadOnly
        /// just returns it.
        /// </summary>
        private static readonly input_type defaultInstance = new input_type().MakeReadOnly();
        /// <summary>
        /// Sorted in ordinal order for the binary search in MergeFrom; entry i pairs with
        /// _inputTypeFieldTags[i], e.g. "input_xres" at index 6 with tag 80.
        /// </summary>
        private static readonly string[] _inputTypeFieldNames = new string[] { "disabled", "display_ref_count", "force_low_bandwidth", "input_quality", "input_quality_timestamp", "input_usage_factor", "input_xres", "input_yres", "switcher_quality", "switcher_quality_timestamp" };
        /// <summary>
        /// Each tag is field number * 8 + wire type: varint fields use type 0 (10 becomes 80, 100
        /// becomes 800), and the float field 30 uses type 5 for 32-bit (30 * 8 + 5 = 245).
        /// </summary>
        private static readonly uint[] _inputTypeFieldTags = new uint[] { 800, 640, 720, 320, 400, 245, 80, 160, 480, 560 };
        
        #region Nested types
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static class Types {
          /// <summary>
          /// Quality level stored in both quality fields; 0 is low and 1 is high, and it is written
          /// to the wire as that integer.
          /// </summary>
          public enum e_quality {
            quality_low = 0, 
            quality_high = 1, 
            // The input priority's names: standard is the low quality, premium the high.
            quality_standard = quality_low,
            quality_premium = quality_high,
          }
        }
        #endregion
        
        /// <summary>
        /// Same copy-on-write scheme as input_priority.Builder: result is copied on the first write
        /// and handed out unchanged by BuildPartial while no write has happened.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed class Builder : Google.ProtocolBuffers.GeneratedBuilderLite<input_type, Builder> {
          private bool resultIsReadOnly;
          private input_type result;
          protected override Builder ThisBuilder {
            get { return this; }
          }
          public Builder() {
            result = DefaultInstance;
            resultIsReadOnly = true;
          }
          internal Builder(input_type cloneFrom) {
            result = cloneFrom;
            resultIsReadOnly = true;
          }
          private input_type PrepareBuilder() {
            if (resultIsReadOnly) {
              input_type original = result;
              result = new input_type();
              // The flag is cleared before merging because MergeFrom calls PrepareBuilder and
              // would otherwise loop.
              resultIsReadOnly = false;
              MergeFrom(original);
            }
            return result;
          }
          public override bool IsInitialized {
            get { return result.IsInitialized; }
          }
          protected override input_type MessageBeingBuilt {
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
          
          public override input_type DefaultInstanceForType {
            get { return global::FrameWork.Data.Switcher.input_priority.Types.input_type.DefaultInstance; }
          }
          
          public override input_type BuildPartial() {
            if (resultIsReadOnly) {
              return result;
            }
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }
          
          public override Builder MergeFrom(Google.ProtocolBuffers.IMessageLite other) {
            if (other is input_type) {
              return MergeFrom((input_type) other);
            } else {
              base.MergeFrom(other);
              return this;
            }
          }
          
          /// <summary>
          /// Copies each field that is set in other, overwriting this builder's value and setting
          /// its has-flag; fields not set in other are left as they are.
          /// </summary>
          public override Builder MergeFrom(input_type other) {
            if (other == global::FrameWork.Data.Switcher.input_priority.Types.input_type.DefaultInstance) return this;
            PrepareBuilder();
            // The property setter goes through SetInputXres, which marks the field as set along
            // with storing the value.
            if (other.HasInputXres) {
              InputXres = other.InputXres;
            }
            if (other.HasInputYres) {
              InputYres = other.InputYres;
            }
            if (other.HasInputUsageFactor) {
              InputUsageFactor = other.InputUsageFactor;
            }
            if (other.HasInputQuality) {
              InputQuality = other.InputQuality;
            }
            if (other.HasInputQualityTimestamp) {
              InputQualityTimestamp = other.InputQualityTimestamp;
            }
            if (other.HasSwitcherQuality) {
              SwitcherQuality = other.SwitcherQuality;
            }
            if (other.HasSwitcherQualityTimestamp) {
              SwitcherQualityTimestamp = other.SwitcherQualityTimestamp;
            }
            if (other.HasDisplayRefCount) {
              DisplayRefCount = other.DisplayRefCount;
            }
            if (other.HasForceLowBandwidth) {
              ForceLowBandwidth = other.ForceLowBandwidth;
            }
            if (other.HasDisabled) {
              Disabled = other.Disabled;
            }
            return this;
          }
          
          public override Builder MergeFrom(pb::ICodedInputStream input) {
            return MergeFrom(input, pb::ExtensionRegistry.Empty);
          }

          /// <summary>
          /// Reads fields until the end of input or an end-group tag; each known tag stores its
          /// value and sets the matching has-flag, and later occurrences of the same field
          /// overwrite earlier ones.
          /// </summary>
          public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            PrepareBuilder();
            uint tag;
            string field_name;
            while (input.ReadTag(out tag, out field_name)) {
              if(tag == 0 && field_name != null) {
                int field_ordinal = global::System.Array.BinarySearch(_inputTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
                if(field_ordinal >= 0)
                  tag = _inputTypeFieldTags[field_ordinal];
                else {
                  ParseUnknownField(input, extensionRegistry, tag, field_name);
                  continue;
                }
              }
              // Tags are the numeric wire tags from _inputTypeFieldTags, whether read directly or
              // mapped from a field name above.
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
                // Each Read call stores into the field through ref and returns whether a value was
                // read, and that result becomes the has-flag.
                case 80: {
                  result.hasInputXres = input.ReadInt32(ref result.inputXres_);
                  break;
                }
                case 160: {
                  result.hasInputYres = input.ReadInt32(ref result.inputYres_);
                  break;
                }
                // Field 30 is a 32-bit float, so its tag carries wire type 5 instead of the varint
                // type used by the other fields.
                case 245: {
                  result.hasInputUsageFactor = input.ReadFloat(ref result.inputUsageFactor_);
                  break;
                }
                case 320: {
                  object unknown;
                  // ReadEnum sets the field and returns true only for a value it accepts for
                  // e_quality; otherwise the value comes back in unknown and the field and
                  // has-flag keep what they held.
                  if(input.ReadEnum(ref result.inputQuality_, out unknown)) {
                    result.hasInputQuality = true;
                  } else if(unknown is int) {
                  }
                  break;
                }
                case 400: {
                  result.hasInputQualityTimestamp = input.ReadInt64(ref result.inputQualityTimestamp_);
                  break;
                }
                case 480: {
                  object unknown;
                  if(input.ReadEnum(ref result.switcherQuality_, out unknown)) {
                    result.hasSwitcherQuality = true;
                  } else if(unknown is int) {
                  }
                  break;
                }
                case 560: {
                  result.hasSwitcherQualityTimestamp = input.ReadInt64(ref result.switcherQualityTimestamp_);
                  break;
                }
                case 640: {
                  result.hasDisplayRefCount = input.ReadInt32(ref result.displayRefCount_);
                  break;
                }
                // Booleans are read as varints into the two flag fields, tags 720 and 800.
                case 720: {
                  result.hasForceLowBandwidth = input.ReadBool(ref result.forceLowBandwidth_);
                  break;
                }
                case 800: {
                  result.hasDisabled = input.ReadBool(ref result.disabled_);
                  break;
                }
              }
            }
            
            return this;
          }
          

          public bool HasInputXres {
            get { return result.hasInputXres; }
          }
          /// <summary>
          /// Reading goes straight to result; writing goes through the Set method so that a copy is
          /// made first.
          /// </summary>
          public int InputXres {
            get { return result.InputXres; }
            set { SetInputXres(value); }
          }
          /// <summary>
          /// Every Set method follows the same order: copy if shared, set the has-flag, then store
          /// the value.
          /// </summary>
          public Builder SetInputXres(int value) {
            PrepareBuilder();
            result.hasInputXres = true;
            result.inputXres_ = value;
            return this;
          }
          /// <summary>
          /// Restores -1, the same value the field starts with, so a cleared field reads the same
          /// as one never set.
          /// </summary>
          public Builder ClearInputXres() {
            PrepareBuilder();
            result.hasInputXres = false;
            result.inputXres_ = -1;
            return this;
          }
          
          public bool HasInputYres {
            get { return result.hasInputYres; }
          }
          public int InputYres {
            get { return result.InputYres; }
            set { SetInputYres(value); }
          }
          public Builder SetInputYres(int value) {
            PrepareBuilder();
            result.hasInputYres = true;
            result.inputYres_ = value;
            return this;
          }
          public Builder ClearInputYres() {
            PrepareBuilder();
            result.hasInputYres = false;
            result.inputYres_ = -1;
            return this;
          }
          
          public bool HasInputUsageFactor {
            get { return result.hasInputUsageFactor; }
          }
          public float InputUsageFactor {
            get { return result.InputUsageFactor; }
            set { SetInputUsageFactor(value); }
          }
          public Builder SetInputUsageFactor(float value) {
            PrepareBuilder();
            result.hasInputUsageFactor = true;
            result.inputUsageFactor_ = value;
            return this;
          }
          public Builder ClearInputUsageFactor() {
            PrepareBuilder();
            result.hasInputUsageFactor = false;
            result.inputUsageFactor_ = 0F;
            return this;
          }
          
          public bool HasInputQuality {
            get { return result.hasInputQuality; }
          }
          public global::FrameWork.Data.Switcher.input_priority.Types.input_type.Types.e_quality InputQuality {
            get { return result.InputQuality; }
            set { SetInputQuality(value); }
          }
          public Builder SetInputQuality(global::FrameWork.Data.Switcher.input_priority.Types.input_type.Types.e_quality value) {
            PrepareBuilder();
            result.hasInputQuality = true;
            result.inputQuality_ = value;
            return this;
          }
          /// <summary>
          /// Resets to quality_low, matching the initial value of inputQuality_.
          /// </summary>
          public Builder ClearInputQuality() {
            PrepareBuilder();
            result.hasInputQuality = false;
            result.inputQuality_ = global::FrameWork.Data.Switcher.input_priority.Types.input_type.Types.e_quality.quality_low;
            return this;
          }
          
          public bool HasInputQualityTimestamp {
            get { return result.hasInputQualityTimestamp; }
          }
          public long InputQualityTimestamp {
            get { return result.InputQualityTimestamp; }
            set { SetInputQualityTimestamp(value); }
          }
          public Builder SetInputQualityTimestamp(long value) {
            PrepareBuilder();
            result.hasInputQualityTimestamp = true;
            result.inputQualityTimestamp_ = value;
            return this;
          }
          public Builder ClearInputQualityTimestamp() {
            PrepareBuilder();
            result.hasInputQualityTimestamp = false;
            result.inputQualityTimestamp_ = 0L;
            return this;
          }
          
          public bool HasSwitcherQuality {
            get { return result.hasSwitcherQuality; }
          }
          public global::FrameWork.Data.Switcher.input_priority.Types.input_type.Types.e_quality SwitcherQuality {
            get { return result.SwitcherQuality; }
            set { SetSwitcherQuality(value); }
          }
          public Builder SetSwitcherQuality(global::FrameWork.Data.Switcher.input_priority.Types.input_type.Types.e_quality value) {
            PrepareBuilder();
            result.hasSwitcherQuality = true;
            result.switcherQuality_ = value;
            return this;
          }
          /// <summary>
          /// Resets to quality_high, matching the initial value of switcherQuality_, unlike
          /// InputQuality, which resets to low.
          /// </summary>
          public Builder ClearSwitcherQuality() {
            PrepareBuilder();
            result.hasSwitcherQuality = false;
            result.switcherQuality_ = global::FrameWork.Data.Switcher.input_priority.Types.input_type.Types.e_quality.quality_high;
            return this;
          }
          
          public bool HasSwitcherQualityTimestamp {
            get { return result.hasSwitcherQualityTimestamp; }
          }
          public long SwitcherQualityTimestamp {
            get { return result.SwitcherQualityTimestamp; }
            set { SetSwitcherQualityTimestamp(value); }
          }
          public Builder SetSwitcherQualityTimestamp(long value) {
            PrepareBuilder();
            result.hasSwitcherQualityTimestamp = true;
            result.switcherQualityTimestamp_ = value;
            return this;
          }
          public Builder ClearSwitcherQualityTimestamp() {
            PrepareBuilder();
            result.hasSwitcherQualityTimestamp = false;
            result.switcherQualityTimestamp_ = 0L;
            return this;
          }
          
          public bool HasDisplayRefCount {
            get { return result.hasDisplayRefCount; }
          }
          public int DisplayRefCount {
            get { return result.DisplayRefCount; }
            set { SetDisplayRefCount(value); }
          }
          public Builder SetDisplayRefCount(int value) {
            PrepareBuilder();
            result.hasDisplayRefCount = true;
            result.displayRefCount_ = value;
            return this;
          }
          public Builder ClearDisplayRefCount() {
            PrepareBuilder();
            result.hasDisplayRefCount = false;
            result.displayRefCount_ = 0;
            return this;
          }
          
          public bool HasForceLowBandwidth {
            get { return result.hasForceLowBandwidth; }
          }
          public bool ForceLowBandwidth {
            get { return result.ForceLowBandwidth; }
            set { SetForceLowBandwidth(value); }
          }
          public Builder SetForceLowBandwidth(bool value) {
            PrepareBuilder();
            result.hasForceLowBandwidth = true;
            result.forceLowBandwidth_ = value;
            return this;
          }
          public Builder ClearForceLowBandwidth() {
            PrepareBuilder();
            result.hasForceLowBandwidth = false;
            result.forceLowBandwidth_ = false;
            return this;
          }
          
          public bool HasDisabled {
            get { return result.hasDisabled; }
          }
          public bool Disabled {
            get { return result.Disabled; }
            set { SetDisabled(value); }
          }
          public Builder SetDisabled(bool value) {
            PrepareBuilder();
            result.hasDisabled = true;
            result.disabled_ = value;
            return this;
          }
          public Builder ClearDisabled() {
            PrepareBuilder();
            result.hasDisabled = false;
            result.disabled_ = false;
            return this;
          }
        }
        
        /// <summary>
        /// Field numbers step by 10 (10 to 100); each is what the wire tags and WriteTo use, e.g.
        /// 20 * 8 = 160 for InputYres.
        /// </summary>
        public const int InputXresFieldNumber = 10;
        private bool hasInputXres;
        /// <summary>
        /// Starts at -1 rather than 0; InputXres returns this value when HasInputXres is false.
        /// </summary>
        private int inputXres_ = -1;

        public const int InputYresFieldNumber = 20;
        private bool hasInputYres;
        private int inputYres_ = -1;

        public const int InputUsageFactorFieldNumber = 30;
        private bool hasInputUsageFactor;
        private float inputUsageFactor_;

        public const int InputQualityFieldNumber = 40;
        private bool hasInputQuality;
        /// <summary>
        /// Initial quality for the input side is low; InputQuality returns it until a value is set.
        /// </summary>
        private global::FrameWork.Data.Switcher.input_priority.Types.input_type.Types.e_quality inputQuality_ = global::FrameWork.Data.Switcher.input_priority.Types.input_type.Types.e_quality.quality_low;

        public const int InputQualityTimestampFieldNumber = 50;
        private bool hasInputQualityTimestamp;
        private long inputQualityTimestamp_;

        public const int SwitcherQualityFieldNumber = 60;
        private bool hasSwitcherQuality;
        /// <summary>
        /// Initial quality for the switcher side is high, so an unset SwitcherQuality reads as
        /// quality_high.
        /// </summary>
        private global::FrameWork.Data.Switcher.input_priority.Types.input_type.Types.e_quality switcherQuality_ = global::FrameWork.Data.Switcher.input_priority.Types.input_type.Types.e_quality.quality_high;

        public const int SwitcherQualityTimestampFieldNumber = 70;
        private bool hasSwitcherQualityTimestamp;
        private long switcherQualityTimestamp_;

        public const int DisplayRefCountFieldNumber = 80;
        private bool hasDisplayRefCount;
        private int displayRefCount_;

        public const int ForceLowBandwidthFieldNumber = 90;
        private bool hasForceLowBandwidth;
        private bool forceLowBandwidth_;

        public const int DisabledFieldNumber = 100;
        private bool hasDisabled;
        private bool disabled_;
        
        /// <summary>
        /// Private, so instances come only from DefaultInstance, builders and parsing.
        /// </summary>
        private input_type() {  }
        
        public static input_type DefaultInstance {
          get { return defaultInstance; }
        }

        public override input_type DefaultInstanceForType {
          get { return defaultInstance; }
        }
        
        protected override input_type ThisMessage {
          get { return this; }
        }
        
        public bool HasInputXres {
          get { return hasInputXres; }
        }
        public int InputXres {
          get { return inputXres_; }
        }
        
        public bool HasInputYres {
          get { return hasInputYres; }
        }
        public int InputYres {
          get { return inputYres_; }
        }
        
        public bool HasInputUsageFactor {
          get { return hasInputUsageFactor; }
        }
        public float InputUsageFactor {
          get { return inputUsageFactor_; }
        }
        
        public bool HasInputQuality {
          get { return hasInputQuality; }
        }
        public global::FrameWork.Data.Switcher.input_priority.Types.input_type.Types.e_quality InputQuality {
          get { return inputQuality_; }
        }
        
        public bool HasInputQualityTimestamp {
          get { return hasInputQualityTimestamp; }
        }
        public long InputQualityTimestamp {
          get { return inputQualityTimestamp_; }
        }
        
        public bool HasSwitcherQuality {
          get { return hasSwitcherQuality; }
        }
        public global::FrameWork.Data.Switcher.input_priority.Types.input_type.Types.e_quality SwitcherQuality {
          get { return switcherQuality_; }
        }
        
        public bool HasSwitcherQualityTimestamp {
          get { return hasSwitcherQualityTimestamp; }
        }
        public long SwitcherQualityTimestamp {
          get { return switcherQualityTimestamp_; }
        }
        
        public bool HasDisplayRefCount {
          get { return hasDisplayRefCount; }
        }
        public int DisplayRefCount {
          get { return displayRefCount_; }
        }
        
        public bool HasForceLowBandwidth {
          get { return hasForceLowBandwidth; }
        }
        public bool ForceLowBandwidth {
          get { return forceLowBandwidth_; }
        }
        
        public bool HasDisabled {
          get { return hasDisabled; }
        }
        public bool Disabled {
          get { return disabled_; }
        }
        
        /// <summary>
        /// Returns true with no checks, so BuildParsed never rejects a parsed entry as incomplete.
        /// </summary>
        public override bool IsInitialized {
          get {
            return true;
          }
        }
        
        /// <summary>
        /// Writes each set field in field-number order, taking its name from the sorted table by
        /// index, e.g. field_names[6] is "input_xres".
        /// </summary>
        public override void WriteTo(pb::ICodedOutputStream output) {
          int size = SerializedSize;
          string[] field_names = _inputTypeFieldNames;
          if (hasInputXres) {
            output.WriteInt32(10, field_names[6], InputXres);
          }
          if (hasInputYres) {
            output.WriteInt32(20, field_names[7], InputYres);
          }
          if (hasInputUsageFactor) {
            output.WriteFloat(30, field_names[5], InputUsageFactor);
          }
          if (hasInputQuality) {
            // Enums are passed both as their integer (0 or 1), which goes on the wire, and as the
            // enum value itself.
            output.WriteEnum(40, field_names[3], (int) InputQuality, InputQuality);
          }
          if (hasInputQualityTimestamp) {
            output.WriteInt64(50, field_names[4], InputQualityTimestamp);
          }
          if (hasSwitcherQuality) {
            output.WriteEnum(60, field_names[8], (int) SwitcherQuality, SwitcherQuality);
          }
          if (hasSwitcherQualityTimestamp) {
            output.WriteInt64(70, field_names[9], SwitcherQualityTimestamp);
          }
          if (hasDisplayRefCount) {
            output.WriteInt32(80, field_names[1], DisplayRefCount);
          }
          if (hasForceLowBandwidth) {
            output.WriteBool(90, field_names[2], ForceLowBandwidth);
          }
          if (hasDisabled) {
            output.WriteBool(100, field_names[0], Disabled);
          }
        }
        
        /// <summary>
        /// -1 means "not computed yet"; the size is worked out once and reused, which holds because
        /// a built message does not change.
        /// </summary>
        private int memoizedSerializedSize = -1;
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            // Any value other than -1 is a cached size and is returned as is.
            if (size != -1) return size;
            
            size = 0;
            if (hasInputXres) {
              // Tag 80 fits in one varint byte, so e.g. InputXres = 1920 (a 2-byte varint) adds 3
              // bytes; a negative value such as the initial -1 takes 10 bytes as a varint, giving
              // 11.
              size += pb::CodedOutputStream.ComputeInt32Size(10, InputXres);
            }
            if (hasInputYres) {
              size += pb::CodedOutputStream.ComputeInt32Size(20, InputYres);
            }
            if (hasInputUsageFactor) {
              // Tag 245 needs two varint bytes since it is 128 or more, plus a fixed 4-byte float,
              // so this field always adds 6 bytes.
              size += pb::CodedOutputStream.ComputeFloatSize(30, InputUsageFactor);
            }
            if (hasInputQuality) {
              // Enums are sized as their integer value; tag 320 needs two bytes, so quality_high
              // (1) adds 3 bytes.
              size += pb::CodedOutputStream.ComputeEnumSize(40, (int) InputQuality);
            }
            if (hasInputQualityTimestamp) {
              size += pb::CodedOutputStream.ComputeInt64Size(50, InputQualityTimestamp);
            }
            if (hasSwitcherQuality) {
              size += pb::CodedOutputStream.ComputeEnumSize(60, (int) SwitcherQuality);
            }
            if (hasSwitcherQualityTimestamp) {
              size += pb::CodedOutputStream.ComputeInt64Size(70, SwitcherQualityTimestamp);
            }
            if (hasDisplayRefCount) {
              size += pb::CodedOutputStream.ComputeInt32Size(80, DisplayRefCount);
            }
            if (hasForceLowBandwidth) {
              size += pb::CodedOutputStream.ComputeBoolSize(90, ForceLowBandwidth);
            }
            if (hasDisabled) {
              size += pb::CodedOutputStream.ComputeBoolSize(100, Disabled);
            }
            memoizedSerializedSize = size;
            return size;
          }
        }

        /// <summary>
        /// Starts from the type's hash and XORs in the hash of each set field only, so an entry
        /// with no fields set hashes to GetType().GetHashCode().
        /// </summary>
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
          if (hasInputXres) hash ^= inputXres_.GetHashCode();
          if (hasInputYres) hash ^= inputYres_.GetHashCode();
          if (hasInputUsageFactor) hash ^= inputUsageFactor_.GetHashCode();
          if (hasInputQuality) hash ^= inputQuality_.GetHashCode();
          if (hasInputQualityTimestamp) hash ^= inputQualityTimestamp_.GetHashCode();
          if (hasSwitcherQuality) hash ^= switcherQuality_.GetHashCode();
          if (hasSwitcherQualityTimestamp) hash ^= switcherQualityTimestamp_.GetHashCode();
          if (hasDisplayRefCount) hash ^= displayRefCount_.GetHashCode();
          if (hasForceLowBandwidth) hash ^= forceLowBandwidth_.GetHashCode();
          if (hasDisabled) hash ^= disabled_.GetHashCode();
          return hash;
        }
        
        /// <summary>
        /// Two entries are equal when they have the same set fields with equal values; the stored
        /// value of an unset field is ignored.
        /// </summary>
        public override bool Equals(object obj) {
          input_type other = obj as input_type;
          if (other == null) return false;
          if (hasInputXres != other.hasInputXres
              || (hasInputXres && !inputXres_.Equals(other.inputXres_))) return false;
          if (hasInputYres != other.hasInputYres
              || (hasInputYres && !inputYres_.Equals(other.inputYres_))) return false;
          if (hasInputUsageFactor != other.hasInputUsageFactor
              || (hasInputUsageFactor && !inputUsageFactor_.Equals(other.inputUsageFactor_))) return false;
          if (hasInputQuality != other.hasInputQuality
              || (hasInputQuality && !inputQuality_.Equals(other.inputQuality_))) return false;
          if (hasInputQualityTimestamp != other.hasInputQualityTimestamp
              || (hasInputQualityTimestamp && !inputQualityTimestamp_.Equals(other.inputQualityTimestamp_))) return false;
          if (hasSwitcherQuality != other.hasSwitcherQuality
              || (hasSwitcherQuality && !switcherQuality_.Equals(other.switcherQuality_))) return false;
          if (hasSwitcherQualityTimestamp != other.hasSwitcherQualityTimestamp
              || (hasSwitcherQualityTimestamp && !switcherQualityTimestamp_.Equals(other.switcherQualityTimestamp_))) return false;
          if (hasDisplayRefCount != other.hasDisplayRefCount
              || (hasDisplayRefCount && !displayRefCount_.Equals(other.displayRefCount_))) return false;
          if (hasForceLowBandwidth != other.hasForceLowBandwidth
              || (hasForceLowBandwidth && !forceLowBandwidth_.Equals(other.forceLowBandwidth_))) return false;
          if (hasDisabled != other.hasDisabled
              || (hasDisabled && !disabled_.Equals(other.disabled_))) return false;
          return true;
        }
        
        /// <summary>
        /// Prints the fields in field-number order, passing each has-flag so PrintField can tell
        /// set fields from unset ones.
        /// </summary>
        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("input_xres", hasInputXres, inputXres_, writer);
          PrintField("input_yres", hasInputYres, inputYres_, writer);
          PrintField("input_usage_factor", hasInputUsageFactor, inputUsageFactor_, writer);
          PrintField("input_quality", hasInputQuality, inputQuality_, writer);
          PrintField("input_quality_timestamp", hasInputQualityTimestamp, inputQualityTimestamp_, writer);
          PrintField("switcher_quality", hasSwitcherQuality, switcherQuality_, writer);
          PrintField("switcher_quality_timestamp", hasSwitcherQualityTimestamp, switcherQualityTimestamp_, writer);
          PrintField("display_ref_count", hasDisplayRefCount, displayRefCount_, writer);
          PrintField("force_low_bandwidth", hasForceLowBandwidth, forceLowBandwidth_, writer);
          PrintField("disabled", hasDisabled, disabled_, writer);
        }
        #region MessageLite Methods
        
        /// <summary>
        /// Every ParseFrom overload builds a new Builder, merges the input into it and finishes
        /// with BuildParsed.
        /// </summary>
        public static input_type ParseFrom(pb::ByteString data) {
          return CreateBuilder().MergeFrom(data).BuildParsed();
        }
        public static input_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
        }
        public static input_type ParseFrom(byte[] data) {
          return CreateBuilder().MergeFrom(data).BuildParsed();
        }
        public static input_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
        }
        public static input_type ParseFrom(global::System.IO.Stream input) {
          return CreateBuilder().MergeFrom(input).BuildParsed();
        }
        public static input_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
        }
        /// <summary>
        /// Reads a varint length first and then exactly that many bytes as one entry, so several
        /// delimited messages can follow each other in one stream.
        /// </summary>
        public static input_type ParseDelimitedFrom(global::System.IO.Stream input) {
          return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
        }
        public static input_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
        }
        public static input_type ParseFrom(pb::ICodedInputStream input) {
          return CreateBuilder().MergeFrom(input).BuildParsed();
        }
        public static input_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
        }
        /// <summary>
        /// Nothing to freeze here since all fields are scalars; the method exists so
        /// defaultInstance can be created the same way as in input_priority.
        /// </summary>
        private input_type MakeReadOnly() {
          return this;
        }
        
        public static Builder CreateBuilder() { return new Builder(); }
        /// <summary>
        /// The new builder shares this message until its first change, when it copies.
        /// </summary>
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(input_type prototype) {
          return new Builder(prototype);
        }
        
        /// <summary>
        /// Reading the Descriptor property runs SwitcherInputPriority's static initialization
        /// before input_type is first used; the comparison result is discarded.
        /// </summary>
        static input_type() {
          object.ReferenceEquals(global::FrameWork.Data.Switcher.SwitcherInputPriority.Descriptor, null);
        }
        #endregion
      }
      
    }
    #endregion
    
    /// <summary>
    /// Freezes the list so a built message cannot be changed through InputsList; BuildPartial calls
    /// this when it hands out a result.
    /// </summary>
    private input_priority MakeReadOnly() {
      inputs_.MakeReadOnly();
      return this;
    }
    
    #region Constructors
    /// <summary>
    /// Private, so instances come only from DefaultInstance, builders and parsing.
    /// </summary>
    private input_priority() {
    }
    #endregion
    
    public static input_priority DefaultInstance {
      get { return defaultInstance; }
    }

    public override input_priority DefaultInstanceForType {
      get { return defaultInstance; }
    }
    
    protected override input_priority ThisMessage {
      get { return this; }
    }
    
    
    /// <summary>
    /// Field number of the repeated inputs field; with wire type 2 it gives tag 882.
    /// </summary>
    public const int InputsFieldNumber = 110;
    /// <summary>
    /// Starts as an empty mutable list; MakeReadOnly freezes it when the message is built.
    /// </summary>
    private pbc::PopsicleList<global::FrameWork.Data.Switcher.input_priority.Types.input_type> inputs_ = new pbc::PopsicleList<global::FrameWork.Data.Switcher.input_priority.Types.input_type>();
    /// <summary>
    /// Exposes the internal list itself, which has been frozen in a built message.
    /// </summary>
    public scg::IList<global::FrameWork.Data.Switcher.input_priority.Types.input_type> InputsList {
      get { return inputs_; }
    }
    public int InputsCount {
      get { return inputs_.Count; }
    }
    public global::FrameWork.Data.Switcher.input_priority.Types.input_type GetInputs(int index) {
      return inputs_[index];
    }
    
    /// <summary>
    /// Returns true with no checks, so BuildParsed accepts any parsed list, empty or not.
    /// </summary>
    public override bool IsInitialized {
      get {
        return true;
      }
    }
    
    /// <summary>
    /// Writes all entries under field 110 in list order; an empty list writes nothing.
    /// </summary>
    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _inputPriorityFieldNames;
      if (inputs_.Count > 0) {
        output.WriteMessageArray(110, field_names[0], inputs_);
      }
    }
    
    /// <summary>
    /// -1 means "not computed yet"; the size is computed once and reused because a built message
    /// does not change.
    /// </summary>
    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        // Each entry costs its tag (2 bytes for 882), a length varint and its own bytes, e.g. one
        // entry holding only InputXres = 1920 (3 bytes) adds 2 + 1 + 3 = 6.
        foreach (global::FrameWork.Data.Switcher.input_priority.Types.input_type element in InputsList) {
          size += pb::CodedOutputStream.ComputeMessageSize(110, element);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }

    /// <summary>
    /// XORs the hashes of all entries, so order does not change the result, and two equal entries
    /// cancel: a list [a, a] hashes the same as an empty list.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      foreach(global::FrameWork.Data.Switcher.input_priority.Types.input_type i in inputs_)
        hash ^= i.GetHashCode();
      return hash;
    }
    
    /// <summary>
    /// Lists are equal only with the same length and pairwise-equal entries in the same order.
    /// </summary>
    public override bool Equals(object obj) {
      input_priority other = obj as input_priority;
      if (other == null) return false;
      if(inputs_.Count != other.inputs_.Count) return false;
      for(int ix=0; ix < inputs_.Count; ix++)
        if(!inputs_[ix].Equals(other.inputs_[ix])) return false;
      return true;
    }
    
    /// <summary>
    /// Prints every entry of the list under the name "inputs".
    /// </summary>
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("inputs", inputs_, writer);
    }
    #region MessageLite Methods
    
    /// <summary>
    /// Every ParseFrom overload builds a new Builder, merges the whole input and finishes with
    /// BuildParsed, giving a frozen message.
    /// </summary>
    public static input_priority ParseFrom(pb::ByteString data) {
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    public static input_priority ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    public static input_priority ParseFrom(byte[] data) {
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    public static input_priority ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    public static input_priority ParseFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeFrom(input).BuildParsed();
    }
    public static input_priority ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }
    /// <summary>
    /// Reads a varint length prefix first and then parses exactly that many bytes, so several
    /// messages can follow each other in one stream.
    /// </summary>
    public static input_priority ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    public static input_priority ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
    }
    public static input_priority ParseFrom(pb::ICodedInputStream input) {
      return CreateBuilder().MergeFrom(input).BuildParsed();
    }
    public static input_priority ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }
    
    /// <summary>
    /// CreateBuilder(prototype) and ToBuilder share the given message until the first change, while
    /// the parameterless forms start from DefaultInstance.
    /// </summary>
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(input_priority prototype) {
      return new Builder(prototype);
    }
    
    /// <summary>
    /// Reading the Descriptor property runs SwitcherInputPriority's static initialization before
    /// input_priority is first used; the comparison result is discarded.
    /// </summary>
    static input_priority() {
      object.ReferenceEquals(global::FrameWork.Data.Switcher.SwitcherInputPriority.Descriptor, null);
    }
    #endregion
    
  }
  #endregion
  
}
