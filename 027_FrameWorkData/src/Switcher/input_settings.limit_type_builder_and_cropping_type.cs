/*
 * Protocol Buffers lite message code for three float-based settings inside input_settings: the
 * parsing and property half of the limit_type builder, the full cropping_type message with its
 * builder, and the start of color_type. Each field is a float paired with a presence flag, and
 * writing, sizing, hashing, equality and printing skip fields whose flag is false. Builders edit
 * their result copy-on-write: they share a read-only message, copy it on the first change, and
 * return it read-only from BuildPartial. Parsing maps a wire tag, or a field name found by binary
 * search, to a case that reads one float.
 */
using pb = global::Google.ProtocolBuffers;

namespace FrameWork.Data.Switcher {
  #region Messages
  public sealed partial class input_settings : pb::GeneratedMessageLite<input_settings, input_settings.Builder> {
    public static partial class Types {
      public sealed partial class limit_type : pb::GeneratedMessageLite<limit_type, limit_type.Builder> {
        public sealed partial class Builder : pb::GeneratedBuilderLite<limit_type, Builder> {
      /// <summary>
      /// Reads fields until ReadTag reports no more input or an end-group tag appears, writing
      /// straight into result. Only tags 805, 813, 821 and 829 (left, right, top, bottom) are read
      /// here; any other non-zero tag, such as 837, goes to ParseUnknownField. A field seen twice
      /// keeps the last value read.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        // Must run before the loop, because the cases below assign result's fields directly and
        // would otherwise change a shared default or an already built message.
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          // A zero tag with a name means the input identified the field by name; the name is
          // turned into its binary tag so one switch handles both forms.
          if(tag == 0 && field_name != null) {
            // Ordinal binary search works only because the name table is sorted ordinally and the
            // tag table holds each tag at its name's index.
            int field_ordinal = global::System.Array.BinarySearch(_limitTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _limitTypeFieldTags[field_ordinal];
            else {
              // An unrecognised name is handed on with tag 0, and continue skips the switch, so it
              // never reaches the invalid-tag case.
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              // A zero tag that did not come from a name is not a legal field key, so parsing
              // stops with an exception.
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              // An end-group tag closes the group this message was read as, so the method returns
              // and leaves the rest of the input to the caller.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                
                return this;
              }
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              break;
            }
            // Tag = field number * 8 + wire type; left is field 100 with wire type 5 (fixed
            // 32-bit), so 100 * 8 + 5 = 805. Right, top and bottom follow at 813, 821 and 829.
            case 805: {
              // The flag is set from ReadFloat's result, so a field counts as present only when a
              // float was actually read.
              result.hasLeft = input.ReadFloat(ref result.left_);
              break;
            }
            case 813: {
              result.hasRight = input.ReadFloat(ref result.right_);
              break;
            }
            case 821: {
              result.hasTop = input.ReadFloat(ref result.top_);
              break;
            }
            case 829: {
              result.hasBottom = input.ReadFloat(ref result.bottom_);
              break;
            }
          }
        }

        // Reached when ReadTag reports the end of input.
        return this;
      }


      #region Properties
      /// <summary>
      /// Reads presence from result without PrepareBuilder, so querying never forces a copy.
      /// </summary>
      public bool HasLeft {
        get { return result.hasLeft; }
      }
      public float Left {
        get { return result.Left; }
        // Routes through SetLeft so the copy step and the presence flag are handled in one place.
        set { SetLeft(value); }
      }
      /// <summary>
      /// Returns the builder so calls can be chained, for example SetLeft(0.1F).SetTop(0.2F).
      /// </summary>
      public Builder SetLeft(float value) {
        PrepareBuilder();
        result.hasLeft = true;
        result.left_ = value;
        return this;
      }
      /// <summary>
      /// Resetting both flag and value leaves the field exactly as in a fresh message.
      /// </summary>
      public Builder ClearLeft() {
        PrepareBuilder();
        result.hasLeft = false;
        result.left_ = 0F;
        return this;
      }
      
      public bool HasRight {
        get { return result.hasRight; }
      }
      public float Right {
        get { return result.Right; }
        set { SetRight(value); }
      }
      public Builder SetRight(float value) {
        PrepareBuilder();
        result.hasRight = true;
        result.right_ = value;
        return this;
      }
      public Builder ClearRight() {
        PrepareBuilder();
        result.hasRight = false;
        result.right_ = 0F;
        return this;
      }
      
      public bool HasTop {
        get { return result.hasTop; }
      }
      public float Top {
        get { return result.Top; }
        set { SetTop(value); }
      }
      public Builder SetTop(float value) {
        PrepareBuilder();
        result.hasTop = true;
        result.top_ = value;
        return this;
      }
      public Builder ClearTop() {
        PrepareBuilder();
        result.hasTop = false;
        result.top_ = 0F;
        return this;
      }
      
      public bool HasBottom {
        get { return result.hasBottom; }
      }
      public float Bottom {
        get { return result.Bottom; }
        set { SetBottom(value); }
      }
      public Builder SetBottom(float value) {
        PrepareBuilder();
        result.hasBottom = true;
        result.bottom_ = value;
        return this;
      }
      public Builder ClearBottom() {
        PrepareBuilder();
        result.hasBottom = false;
        result.bottom_ = 0F;
        return this;
      }
      #endregion
      }
    }
    }
  }
  #endregion
  public sealed partial class input_settings : pb::GeneratedMessageLite<input_settings, input_settings.Builder> {
    public static partial class Types {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed class cropping_type : pb::GeneratedMessageLite<cropping_type, cropping_type.Builder> {
        /// <summary>
        /// Shared empty instance behind DefaultInstance; new builders start from it, Clear returns
        /// to it, and MergeFrom treats it, by reference, as having nothing to merge.
        /// </summary>
        private static readonly cropping_type defaultInstance = new cropping_type().MakeReadOnly();
        /// <summary>
        /// Sorted ordinally for the binary search in MergeFrom, not by field number; WriteTo
        /// therefore picks names by index, e.g. left sits at index 1.
        /// </summary>
        private static readonly string[] _croppingTypeFieldNames = new string[] { "bottom", "left", "right", "smooth_horizontal", "smooth_vertical", "top" };
        /// <summary>
        /// Parallel to the name table: "bottom" at index 0 pairs with 829 = 103 * 8 + 5, and so on
        /// for each name.
        /// </summary>
        private static readonly uint[] _croppingTypeFieldTags = new uint[] { 829, 805, 813, 837, 845, 821 };
        /// <summary>
        /// Field numbers are used when writing; the parser matches on the full tags derived from
        /// them.
        /// </summary>
        public const int LeftFieldNumber = 100;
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
        public const int SmoothHorizontalFieldNumber = 104;
        private bool hasSmoothHorizontal;
        private float smoothHorizontal_;
        public const int SmoothVerticalFieldNumber = 105;
        private bool hasSmoothVertical;
        private float smoothVertical_;
        /// <summary>
        /// -1 marks the size as not yet computed; SerializedSize stores its result here.
        /// </summary>
        private int memoizedSerializedSize = -1;

        /// <summary>
        /// Private so instances come only from the default instance and from builders.
        /// </summary>
        private cropping_type() { }


        public static cropping_type DefaultInstance {
          get { return defaultInstance; }
        }

        public override cropping_type DefaultInstanceForType {
          get { return DefaultInstance; }
        }

        protected override cropping_type ThisMessage {
          get { return this; }
        }

        #region Properties
        public bool HasLeft {
          get { return hasLeft; }
        }
        /// <summary>
        /// 0-1 from left to right
        /// </summary>
        public float Left {
          get { return left_; }
        }
        
        public bool HasRight {
          get { return hasRight; }
        }
        /// <summary>
        /// 0-1 from right to left
        /// </summary>
        public float Right {
          get { return right_; }
        }
        
        public bool HasTop {
          get { return hasTop; }
        }
        /// <summary>
        /// 0-1 from top to bottom
        /// </summary>
        public float Top {
          get { return top_; }
        }
        
        public bool HasBottom {
          get { return hasBottom; }
        }
        /// <summary>
        /// 0-1 from bottom to top
        /// </summary>
        public float Bottom {
          get { return bottom_; }
        }
        
        public bool HasSmoothHorizontal {
          get { return hasSmoothHorizontal; }
        }
        /// <summary>
        /// 0-1 switching power from horizontal cut
        /// </summary>
        public float SmoothHorizontal {
          get { return smoothHorizontal_; }
        }
        
        public bool HasSmoothVertical {
          get { return hasSmoothVertical; }
        }
        /// <summary>
        /// 0-1 switching power from vertical cut
        /// </summary>
        public float SmoothVertical {
          get { return smoothVertical_; }
        }
        #endregion
        
        /// <summary>
        /// No field is required, so any mix of set and unset fields counts as complete.
        /// </summary>
        public override bool IsInitialized {
          get {
            return true;
          }
        }
        
        /// <summary>
        /// Fields go out in field-number order, each only when its flag is set; the names come from
        /// the sorted table, hence the indices 1, 2, 5, 0, 3, 4.
        /// </summary>
        public override void WriteTo(pb::ICodedOutputStream output) {
          // Reading SerializedSize first fills the cached size before anything is written.
          int size = SerializedSize;
          string[] field_names = _croppingTypeFieldNames;
          if (hasLeft) {
            output.WriteFloat(100, field_names[1], Left);
          }
          if (hasRight) {
            output.WriteFloat(101, field_names[2], Right);
          }
          if (hasTop) {
            output.WriteFloat(102, field_names[5], Top);
          }
          if (hasBottom) {
            output.WriteFloat(103, field_names[0], Bottom);
          }
          if (hasSmoothHorizontal) {
            output.WriteFloat(104, field_names[3], SmoothHorizontal);
          }
          if (hasSmoothVertical) {
            output.WriteFloat(105, field_names[4], SmoothVertical);
          }
        }
        
        /// <summary>
        /// Each set field adds its tag size plus 4 bytes of float; tags 805 to 845 are two-byte
        /// varints, so every set field adds 6, e.g. left and top set gives 12 and an empty message
        /// gives 0.
        /// </summary>
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            // A cached size is reused as is, so it holds only while the message does not change
            // afterwards.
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
            if (hasSmoothHorizontal) {
              size += pb::CodedOutputStream.ComputeFloatSize(104, SmoothHorizontal);
            }
            if (hasSmoothVertical) {
              size += pb::CodedOutputStream.ComputeFloatSize(105, SmoothVertical);
            }
            memoizedSerializedSize = size;
            return size;
          }
        }
        
        
        /// <summary>
        /// Starts from the type's hash and XORs in each set field's value hash, so unset fields
        /// have no effect, and two set fields with the same value, such as left and right both 0.5,
        /// cancel out.
        /// </summary>
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
          if (hasLeft) {
            hash ^= left_.GetHashCode();
          }
          if (hasRight) {
            hash ^= right_.GetHashCode();
          }
          if (hasTop) {
            hash ^= top_.GetHashCode();
          }
          if (hasBottom) {
            hash ^= bottom_.GetHashCode();
          }
          if (hasSmoothHorizontal) {
            hash ^= smoothHorizontal_.GetHashCode();
          }
          if (hasSmoothVertical) {
            hash ^= smoothVertical_.GetHashCode();
          }
          return hash;
        }
        
        /// <summary>
        /// Equal when every field has the same presence and, where present, the same value; stored
        /// values of unset fields are ignored. Single.Equals treats NaN as equal to NaN.
        /// </summary>
        public override bool Equals(object obj) {
          cropping_type other = obj as cropping_type;
          // Any object not of this type, null included, is unequal.
          if (other == null) return false;
          if (hasLeft != other.hasLeft || (hasLeft && !left_.Equals(other.left_))) return false;
          if (hasRight != other.hasRight || (hasRight && !right_.Equals(other.right_))) return false;
          if (hasTop != other.hasTop || (hasTop && !top_.Equals(other.top_))) return false;
          if (hasBottom != other.hasBottom || (hasBottom && !bottom_.Equals(other.bottom_))) return false;
          if (hasSmoothHorizontal != other.hasSmoothHorizontal || (hasSmoothHorizontal && !smoothHorizontal_.Equals(other.smoothHorizontal_))) return false;
          if (hasSmoothVertical != other.hasSmoothVertical || (hasSmoothVertical && !smoothVertical_.Equals(other.smoothVertical_))) return false;
          return true;
        }

        /// <summary>
        /// Prints each field under its text name, passing its presence flag along with the value.
        /// </summary>
        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("left", hasLeft, left_, writer);
          PrintField("right", hasRight, right_, writer);
          PrintField("top", hasTop, top_, writer);
          PrintField("bottom", hasBottom, bottom_, writer);
          PrintField("smooth_horizontal", hasSmoothHorizontal, smoothHorizontal_, writer);
          PrintField("smooth_vertical", hasSmoothVertical, smoothVertical_, writer);
        }
        
        /// <summary>
        /// Every ParseFrom overload creates a fresh builder, merges the input into it and finishes
        /// with BuildParsed, so one call yields a finished message.
        /// </summary>
        public static cropping_type ParseFrom(pb::ByteString data) {
          return ((Builder) CreateBuilder()).MergeFrom(data).BuildParsed();
        }
        public static cropping_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder()).MergeFrom(data, extensionRegistry).BuildParsed();
        }
        public static cropping_type ParseFrom(byte[] data) {
          return ((Builder) CreateBuilder()).MergeFrom(data).BuildParsed();
        }
        public static cropping_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder()).MergeFrom(data, extensionRegistry).BuildParsed();
        }
        public static cropping_type ParseFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder()).MergeFrom(input).BuildParsed();
        }
        public static cropping_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder()).MergeFrom(input, extensionRegistry).BuildParsed();
        }
        /// <summary>
        /// The delimited forms read a length prefix first, so several messages can follow one
        /// another in a single stream.
        /// </summary>
        public static cropping_type ParseDelimitedFrom(global::System.IO.Stream input) {
          return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
        }
        public static cropping_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
        }
        public static cropping_type ParseFrom(pb::ICodedInputStream input) {
          return ((Builder) CreateBuilder()).MergeFrom(input).BuildParsed();
        }
        public static cropping_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder()).MergeFrom(input, extensionRegistry).BuildParsed();
        }
        /// <summary>
        /// Nothing is frozen here; the builder's resultIsReadOnly flag is what keeps a built
        /// message from changing, by copying before any later edit.
        /// </summary>
        private cropping_type MakeReadOnly() {
          return this;
        }
        
        public static Builder CreateBuilder() { return new Builder(); }
        /// <summary>
        /// The new builder shares this message and copies it only on its first change.
        /// </summary>
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(cropping_type prototype) {
          return new Builder(prototype);
        }

        static cropping_type() {
          // Reading Descriptor forces SwitcherInputSettings' static initialization before this
          // type is first used; the comparison's result is discarded.
          object.ReferenceEquals(global::FrameWork.Data.Switcher.SwitcherInputSettings.Descriptor, null);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed class Builder : pb::GeneratedBuilderLite<cropping_type, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      /// <summary>
      /// Shares the default instance read-only, so nothing is allocated until the first change.
      /// </summary>
      public Builder() {
        result = cropping_type.DefaultInstance;
        resultIsReadOnly = true;
      }
      /// <summary>
      /// Used by CreateBuilder(prototype) and Clone; the given message is shared, not copied, until
      /// the first edit.
      /// </summary>
      internal Builder(cropping_type cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      /// <summary>
      /// True while result may be shared elsewhere, as the default instance or a message already
      /// returned from BuildPartial.
      /// </summary>
      private bool resultIsReadOnly;
      private cropping_type result;

      /// <summary>
      /// Copy-on-write step: when result is shared, swap in a new empty message and merge the old
      /// one into it. The flag must be cleared before MergeFrom, since MergeFrom calls
      /// PrepareBuilder again and would otherwise recurse without end.
      /// </summary>
      private cropping_type PrepareBuilder() {
        if (resultIsReadOnly) {
          cropping_type original = result;
          result = new cropping_type();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      /// <summary>
      /// Asking for the message being built makes result private first.
      /// </summary>
      protected override cropping_type MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      /// <summary>
      /// Drops all values by sharing the default instance again instead of clearing fields one by
      /// one.
      /// </summary>
      public override Builder Clear() {
        result = cropping_type.DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      /// <summary>
      /// A shared result can be shared by the clone too; a private one is merged into a new builder
      /// so the two builders never edit the same message.
      /// </summary>
      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override cropping_type DefaultInstanceForType {
        get { return cropping_type.DefaultInstance; }
      }

      /// <summary>
      /// Marks result shared and returns it; a later change on this builder copies first, so the
      /// returned message keeps its values. Calling again without changes returns the same
      /// instance.
      /// </summary>
      public override cropping_type BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      /// <summary>
      /// Messages of other types go to the base class handling.
      /// </summary>
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is cropping_type) {
          return MergeFrom((cropping_type) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(cropping_type other) {
        // Merging the default instance, compared by reference, changes nothing and skips the copy.
        if (other == cropping_type.DefaultInstance) return this;
        PrepareBuilder();
        // Only fields set in other overwrite values here; fields unset in other keep this
        // builder's current values.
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
        if (other.HasSmoothHorizontal) {
          SmoothHorizontal = other.SmoothHorizontal;
        }
        if (other.HasSmoothVertical) {
          SmoothVertical = other.SmoothVertical;
        }
        return this;
      }

      /// <summary>
      /// Uses an empty registry, so no extensions are recognised.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      /// <summary>
      /// Same scheme as limit_type's parser, with 837 and 845 (104 * 8 + 5 and 105 * 8 + 5) added
      /// for the smoothing fields; any other tag besides 0 or end-group is kept as an unknown
      /// field.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_croppingTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _croppingTypeFieldTags[field_ordinal];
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
            case 805: {
              result.hasLeft = input.ReadFloat(ref result.left_);
              break;
            }
            case 813: {
              result.hasRight = input.ReadFloat(ref result.right_);
              break;
            }
            case 821: {
              result.hasTop = input.ReadFloat(ref result.top_);
              break;
            }
            case 829: {
              result.hasBottom = input.ReadFloat(ref result.bottom_);
              break;
            }
            case 837: {
              result.hasSmoothHorizontal = input.ReadFloat(ref result.smoothHorizontal_);
              break;
            }
            case 845: {
              result.hasSmoothVertical = input.ReadFloat(ref result.smoothVertical_);
              break;
            }
          }
        }

        return this;
      }


      #region Properties
      public bool HasLeft {
        get { return result.hasLeft; }
      }
      /// <summary>
      /// 0-1 from left to right
      /// </summary>
      public float Left {
        get { return result.Left; }
        set { SetLeft(value); }
      }
      /// <summary>
      /// No range check is made: a value outside the documented 0-1 range, or NaN, is stored and
      /// serialized as given.
      /// </summary>
      public Builder SetLeft(float value) {
        PrepareBuilder();
        result.hasLeft = true;
        result.left_ = value;
        return this;
      }
      public Builder ClearLeft() {
        PrepareBuilder();
        result.hasLeft = false;
        result.left_ = 0F;
        return this;
      }
      
      public bool HasRight {
        get { return result.hasRight; }
      }
      /// <summary>
      /// 0-1 from right to left
      /// </summary>
      public float Right {
        get { return result.Right; }
        set { SetRight(value); }
      }
      public Builder SetRight(float value) {
        PrepareBuilder();
        result.hasRight = true;
        result.right_ = value;
        return this;
      }
      public Builder ClearRight() {
        PrepareBuilder();
        result.hasRight = false;
        result.right_ = 0F;
        return this;
      }
      
      public bool HasTop {
        get { return result.hasTop; }
      }
      /// <summary>
      /// 0-1 from top to bottom
      /// </summary>
      public float Top {
        get { return result.Top; }
        set { SetTop(value); }
      }
      public Builder SetTop(float value) {
        PrepareBuilder();
        result.hasTop = true;
        result.top_ = value;
        return this;
      }
      public Builder ClearTop() {
        PrepareBuilder();
        result.hasTop = false;
        result.top_ = 0F;
        return this;
      }
      
      public bool HasBottom {
        get { return result.hasBottom; }
      }
      /// <summary>
      /// 0-1 from bottom to top
      /// </summary>
      public float Bottom {
        get { return result.Bottom; }
        set { SetBottom(value); }
      }
      public Builder SetBottom(float value) {
        PrepareBuilder();
        result.hasBottom = true;
        result.bottom_ = value;
        return this;
      }
      public Builder ClearBottom() {
        PrepareBuilder();
        result.hasBottom = false;
        result.bottom_ = 0F;
        return this;
      }
      
      public bool HasSmoothHorizontal {
        get { return result.hasSmoothHorizontal; }
      }
      /// <summary>
      /// 0-1 switching power from horizontal cut
      /// </summary>
      public float SmoothHorizontal {
        get { return result.SmoothHorizontal; }
        set { SetSmoothHorizontal(value); }
      }
      public Builder SetSmoothHorizontal(float value) {
        PrepareBuilder();
        result.hasSmoothHorizontal = true;
        result.smoothHorizontal_ = value;
        return this;
      }
      /// <summary>
      /// With the flag off and the value back at 0F, the field matches one never set for the built
      /// message's equality and hashing.
      /// </summary>
      public Builder ClearSmoothHorizontal() {
        PrepareBuilder();
        result.hasSmoothHorizontal = false;
        result.smoothHorizontal_ = 0F;
        return this;
      }
      
      public bool HasSmoothVertical {
        get { return result.hasSmoothVertical; }
      }
      /// <summary>
      /// 0-1 switching power from vertical cut
      /// </summary>
      public float SmoothVertical {
        get { return result.SmoothVertical; }
        set { SetSmoothVertical(value); }
      }
      public Builder SetSmoothVertical(float value) {
        PrepareBuilder();
        result.hasSmoothVertical = true;
        result.smoothVertical_ = value;
        return this;
      }
      public Builder ClearSmoothVertical() {
        PrepareBuilder();
        result.hasSmoothVertical = false;
        result.smoothVertical_ = 0F;
        return this;
      }
      #endregion
      }
    }
    }
  }
  public sealed partial class input_settings : pb::GeneratedMessageLite<input_settings, input_settings.Builder> {
    public static partial class Types {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed partial class color_type : pb::GeneratedMessageLite<color_type, color_type.Builder> {
        /// <summary>
        /// Shared empty instance behind DefaultInstance, used the same way as in cropping_type.
        /// </summary>
        private static readonly color_type defaultInstance = new color_type().MakeReadOnly();
        /// <summary>
        /// Sorted ordinally, so the order is blue, green, red, the reverse of field-number order.
        /// </summary>
        private static readonly string[] _colorTypeFieldNames = new string[] { "blue", "green", "red" };
        /// <summary>
        /// red is 100 * 8 + 5 = 805, green 813, blue 821, each placed at its name's index.
        /// </summary>
        private static readonly uint[] _colorTypeFieldTags = new uint[] { 821, 813, 805 };
        public const int RedFieldNumber = 100;
        private bool hasRed;
        private float red_;
        public const int GreenFieldNumber = 101;
        private bool hasGreen;
        private float green_;
        public const int BlueFieldNumber = 102;
        private bool hasBlue;
        private float blue_;
        /// <summary>
        /// -1 marks the size as not yet computed.
        /// </summary>
        private int memoizedSerializedSize = -1;

        private color_type() { }


        public static color_type DefaultInstance {
          get { return defaultInstance; }
        }

        public override color_type DefaultInstanceForType {
          get { return DefaultInstance; }
        }

        protected override color_type ThisMessage {
          get { return this; }
        }

        #region Properties
        public bool HasRed {
          get { return hasRed; }
        }
        /// <summary>
        /// Red - value 0-1, normalized 0-255
        /// </summary>
        public float Red {
          get { return red_; }
        }
        
        public bool HasGreen {
          get { return hasGreen; }
        }
        /// <summary>
        /// Green - value 0-1, normalized 0-255
        /// </summary>
        public float Green {
          get { return green_; }
        }
        
        public bool HasBlue {
          get { return hasBlue; }
        }
        /// <summary>
        /// Blue - value 0-1, normalized 0-255
        /// </summary>
        public float Blue {
          get { return blue_; }
        }
        #endregion
        
        public override bool IsInitialized {
          get {
            return true;
          }
        }
        
        /// <summary>
        /// Writes in field-number order red, green, blue, so the name indices run 2, 1, 0.
        /// </summary>
        public override void WriteTo(pb::ICodedOutputStream output) {
          int size = SerializedSize;
          string[] field_names = _colorTypeFieldNames;
          if (hasRed) {
            output.WriteFloat(100, field_names[2], Red);
          }
          if (hasGreen) {
            output.WriteFloat(101, field_names[1], Green);
          }
          if (hasBlue) {
            output.WriteFloat(102, field_names[0], Blue);
          }
        }
        
        /// <summary>
        /// Each set channel adds 6 bytes (2-byte tag, 4-byte float), so all three set gives 18 and
        /// none gives 0.
        /// </summary>
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;
            
            size = 0;
            if (hasRed) {
              size += pb::CodedOutputStream.ComputeFloatSize(100, Red);
            }
            if (hasGreen) {
              size += pb::CodedOutputStream.ComputeFloatSize(101, Green);
            }
            if (hasBlue) {
              size += pb::CodedOutputStream.ComputeFloatSize(102, Blue);
            }
            memoizedSerializedSize = size;
            return size;
          }
        }
        
        
        /// <summary>
        /// Same XOR scheme as cropping_type, so equal red and green values, for example, cancel
        /// each other.
        /// </summary>
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
          if (hasRed) {
            hash ^= red_.GetHashCode();
          }
          if (hasGreen) {
            hash ^= green_.GetHashCode();
          }
          if (hasBlue) {
            hash ^= blue_.GetHashCode();
          }
          return hash;
        }
        
        /// <summary>
        /// Each channel must match in presence and, where set, in value; unset channels' stored
        /// values are ignored.
        /// </summary>
        public override bool Equals(object obj) {
          color_type other = obj as color_type;
          if (other == null) return false;
          if (hasRed != other.hasRed || (hasRed && !red_.Equals(other.red_))) return false;
          if (hasGreen != other.hasGreen || (hasGreen && !green_.Equals(other.green_))) return false;
          if (hasBlue != other.hasBlue || (hasBlue && !blue_.Equals(other.blue_))) return false;
          return true;
        }

        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("red", hasRed, red_, writer);
          PrintField("green", hasGreen, green_, writer);
          PrintField("blue", hasBlue, blue_, writer);
        }
        
        /// <summary>
        /// Parses through a fresh builder and BuildParsed, as cropping_type does.
        /// </summary>
        public static color_type ParseFrom(pb::ByteString data) {
          return ((Builder) CreateBuilder()).MergeFrom(data).BuildParsed();
        }
        public static color_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder()).MergeFrom(data, extensionRegistry).BuildParsed();
        }
        public static color_type ParseFrom(byte[] data) {
          return ((Builder) CreateBuilder()).MergeFrom(data).BuildParsed();
        }
      }
    }
  }
}
