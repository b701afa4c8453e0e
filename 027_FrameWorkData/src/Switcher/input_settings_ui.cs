/*
 * Holds input settings as a tree of immutable messages and reads and writes them in the protocol
 * buffer lite wire format, each message with a mutable Builder. The root holds a list of physical
 * inputs, a list of simulated inputs and a hotspots flag. A physical input nests a crop rectangle,
 * a list of hot spots and object tracking with a limit rectangle; a simulated input holds a string
 * and a crop. Constructors are private, so every instance is a default instance or comes from a
 * Builder, which copies on its first write, leaving built messages and the shared defaults
 * unchanged by later builder calls. Parsing runs top down: each level's MergeFrom loop maps wire
 * tags to fields and hands embedded messages to the child type's builder, while writing walks the
 * same tree through WriteTo and SerializedSize.
 */
#pragma warning disable 1591, 0879, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace FrameWork.Data.Switcher {
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class input_settings_ui : pb::GeneratedMessageLite<input_settings_ui, input_settings_ui.Builder> {
    private input_settings_ui() { }
    /// <summary>
    /// Shared empty root returned by DefaultInstance. Every new Builder starts out pointing at it,
    /// and MergeFrom compares against it by reference to skip merging an empty message.
    /// PrepareBuilder always copies it before any write, so this instance itself is not written to.
    /// </summary>
    private static readonly input_settings_ui defaultInstance = new input_settings_ui().MakeReadOnly();
    /// <summary>
    /// Field names in ordinal sort order, because the parse loop finds a name with
    /// Array.BinarySearch; a new name must be inserted in sorted position or lookups will miss. The
    /// tag array below is parallel to this one: index 1, "physical", pairs with tag 802.
    /// </summary>
    private static readonly string[] _inputSettingsUiFieldNames = new string[] { "hotspots_enabled", "physical", "simulated" };
    /// <summary>
    /// Each tag is the field number times eight plus the wire type. Physical is 100*8+2 = 802 and
    /// simulated is 101*8+2 = 810, both length-delimited messages, while hotspots_enabled is
    /// 102*8+0 = 816, a varint. These values must match the case labels in Builder.MergeFrom.
    /// </summary>
    private static readonly uint[] _inputSettingsUiFieldTags = new uint[] { 816, 802, 810 };
    
    public static input_settings_ui DefaultInstance {
      get { return defaultInstance; }
    }
    
    public override input_settings_ui DefaultInstanceForType {
      get { return DefaultInstance; }
    }
    
    protected override input_settings_ui ThisMessage {
      get { return this; }
    }

    #region Nested types
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static class Types {

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class cropping_type : pb::GeneratedMessageLite<cropping_type, cropping_type.Builder> {
      private cropping_type() { }
      /// <summary>
      /// Empty shared crop. The Crop getters of the containing messages return it when no crop was
      /// set, so callers read zeros and false rather than null.
      /// </summary>
      private static readonly cropping_type defaultInstance = new cropping_type().MakeReadOnly();
      /// <summary>
      /// Sorted for the binary search in the parse loop, which makes the order differ from the
      /// field numbers. WriteTo therefore picks names by position, for example enabled at index 1
      /// and bottom at index 0. The tag array below lines up with these positions.
      /// </summary>
      private static readonly string[] _croppingTypeFieldNames = new string[] { "bottom", "enabled", "feathering", "left", "right", "top" };
      private static readonly uint[] _croppingTypeFieldTags = new uint[] { 829, 400, 837, 805, 813, 821 };
      
      public static cropping_type DefaultInstance {
        get { return defaultInstance; }
      }
      
      public override cropping_type DefaultInstanceForType {
        get { return DefaultInstance; }
      }
      
      protected override cropping_type ThisMessage {
        get { return this; }
      }
      
      public const int EnabledFieldNumber = 50;
      /// <summary>
      /// Each field keeps a presence flag next to its value. A field set to 0 or false is still
      /// written, sized, hashed and compared, while an unset field is skipped everywhere, so only
      /// the flag tells the two apart.
      /// </summary>
      private bool hasEnabled;
      private bool enabled_;
      public bool HasEnabled {
        get { return hasEnabled; }
      }
      public bool Enabled {
        get { return enabled_; }
      }
      
      public const int LeftFieldNumber = 100;
      private bool hasLeft;
      private float left_;
      public bool HasLeft {
        get { return hasLeft; }
      }
      public float Left {
        get { return left_; }
      }
      
      public const int RightFieldNumber = 101;
      private bool hasRight;
      private float right_;
      public bool HasRight {
        get { return hasRight; }
      }
      public float Right {
        get { return right_; }
      }
      
      public const int TopFieldNumber = 102;
      private bool hasTop;
      private float top_;
      public bool HasTop {
        get { return hasTop; }
      }
      public float Top {
        get { return top_; }
      }
      
      public const int BottomFieldNumber = 103;
      private bool hasBottom;
      private float bottom_;
      public bool HasBottom {
        get { return hasBottom; }
      }
      public float Bottom {
        get { return bottom_; }
      }
      
      public const int FeatheringFieldNumber = 104;
      private bool hasFeathering;
      private float feathering_;
      public bool HasFeathering {
        get { return hasFeathering; }
      }
      public float Feathering {
        get { return feathering_; }
      }
      
      /// <summary>
      /// No field is required, so every combination of set and unset fields counts as complete.
      /// </summary>
      public override bool IsInitialized {
        get {
          return true;
        }
      }
      
      /// <summary>
      /// Writes only the present fields, in field-number order, passing each field's name along
      /// with its number for output streams that address fields by name.
      /// </summary>
      public override void WriteTo(pb::ICodedOutputStream output) {
        // Reading SerializedSize here computes and caches the size before anything is written; the
        // local itself is not used afterwards.
        int size = SerializedSize;
        string[] field_names = _croppingTypeFieldNames;
        if (hasEnabled) {
          output.WriteBool(50, field_names[1], Enabled);
        }
        if (hasLeft) {
          output.WriteFloat(100, field_names[3], Left);
        }
        if (hasRight) {
          output.WriteFloat(101, field_names[4], Right);
        }
        if (hasTop) {
          output.WriteFloat(102, field_names[5], Top);
        }
        if (hasBottom) {
          output.WriteFloat(103, field_names[0], Bottom);
        }
        if (hasFeathering) {
          output.WriteFloat(104, field_names[2], Feathering);
        }
      }
      
      /// <summary>
      /// -1 marks a size not yet computed, since a real size is never negative. Once computed, the
      /// value is kept for the life of the instance and returned on every later read.
      /// </summary>
      private int memoizedSerializedSize = -1;
      public override int SerializedSize {
        get {
          int size = memoizedSerializedSize;
          if (size != -1) return size;
          
          size = 0;
          // Worked size: with only Enabled and Left set, the bool costs a two-byte tag (400 needs
          // two varint bytes) plus one byte, 3 bytes. The float costs a two-byte tag (805) plus
          // four bytes, 6 bytes, giving 9 in total.
          if (hasEnabled) {
            size += pb::CodedOutputStream.ComputeBoolSize(50, Enabled);
          }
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
          if (hasFeathering) {
            size += pb::CodedOutputStream.ComputeFloatSize(104, Feathering);
          }
          memoizedSerializedSize = size;
          return size;
        }
      }
      
      /// <summary>
      /// Starts from the type's hash and XORs in each present field, so unset fields leave it
      /// unchanged. Equal messages get equal hashes because Equals also ignores the values of unset
      /// fields.
      /// </summary>
      public override int GetHashCode() {
        int hash = GetType().GetHashCode();
        if (hasEnabled) hash ^= enabled_.GetHashCode();
        if (hasLeft) hash ^= left_.GetHashCode();
        if (hasRight) hash ^= right_.GetHashCode();
        if (hasTop) hash ^= top_.GetHashCode();
        if (hasBottom) hash ^= bottom_.GetHashCode();
        if (hasFeathering) hash ^= feathering_.GetHashCode();
        return hash;
      }
      
      /// <summary>
      /// Two crops are equal only if the same fields are present and those fields hold equal
      /// values. A crop with Left unset and one with Left set to 0 read the same through Left but
      /// are not equal. float.Equals treats NaN as equal to NaN, unlike the == operator.
      /// </summary>
      public override bool Equals(object obj) {
        cropping_type other = obj as cropping_type;
        if (other == null) return false;
        if (hasEnabled != other.hasEnabled || (hasEnabled && !enabled_.Equals(other.enabled_))) return false;
        if (hasLeft != other.hasLeft || (hasLeft && !left_.Equals(other.left_))) return false;
        if (hasRight != other.hasRight || (hasRight && !right_.Equals(other.right_))) return false;
        if (hasTop != other.hasTop || (hasTop && !top_.Equals(other.top_))) return false;
        if (hasBottom != other.hasBottom || (hasBottom && !bottom_.Equals(other.bottom_))) return false;
        if (hasFeathering != other.hasFeathering || (hasFeathering && !feathering_.Equals(other.feathering_))) return false;
        return true;
      }
      
      /// <summary>
      /// Prints in field-number order, handing PrintField each field's presence flag together with
      /// its value.
      /// </summary>
      public override void PrintTo(global::System.IO.TextWriter writer) {
        PrintField("enabled", hasEnabled, enabled_, writer);
        PrintField("left", hasLeft, left_, writer);
        PrintField("right", hasRight, right_, writer);
        PrintField("top", hasTop, top_, writer);
        PrintField("bottom", hasBottom, bottom_, writer);
        PrintField("feathering", hasFeathering, feathering_, writer);
      }
      
      /// <summary>
      /// Each ParseFrom overload runs the same steps: a fresh Builder, MergeFrom on the input, then
      /// BuildParsed to produce the finished message. The overloads differ only in the kind of
      /// input and in whether an extension registry is passed on.
      /// </summary>
      public static cropping_type ParseFrom(pb::ByteString data) {
        return CreateBuilder().MergeFrom(data).BuildParsed();
      }
      public static cropping_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
        return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
      }
      public static cropping_type ParseFrom(byte[] data) {
        return CreateBuilder().MergeFrom(data).BuildParsed();
      }
      public static cropping_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
        return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
      }
      public static cropping_type ParseFrom(global::System.IO.Stream input) {
        return CreateBuilder().MergeFrom(input).BuildParsed();
      }
      public static cropping_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
        return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
      }
      /// <summary>
      /// Delimited parsing reads a varint length prefix first and then only that many bytes, so
      /// several messages can follow one another in one stream.
      /// </summary>
      public static cropping_type ParseDelimitedFrom(global::System.IO.Stream input) {
        return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
      }
      public static cropping_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
        return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
      }
      public static cropping_type ParseFrom(pb::ICodedInputStream input) {
        return CreateBuilder().MergeFrom(input).BuildParsed();
      }
      public static cropping_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
      }
      /// <summary>
      /// This type has no repeated fields, so becoming read-only needs no work beyond the builder's
      /// own flag.
      /// </summary>
      private cropping_type MakeReadOnly() {
        return this;
      }
      
      public static Builder CreateBuilder() { return new Builder(); }
      /// <summary>
      /// ToBuilder gives a builder that shares this instance until its first write, so taking a
      /// builder and never changing it costs no copy.
      /// </summary>
      public override Builder ToBuilder() { return CreateBuilder(this); }
      public override Builder CreateBuilderForType() { return new Builder(); }
      public static Builder CreateBuilder(cropping_type prototype) {
        return new Builder(prototype);
      }
      
      /// <summary>
      /// Touching SwitcherInputSettingsUI.Descriptor makes that class's static initialization run
      /// before this type is first used; the comparison result itself is discarded.
      /// </summary>
      static cropping_type() {
        object.ReferenceEquals(global::FrameWork.Data.Switcher.SwitcherInputSettingsUI.Descriptor, null);
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed class Builder : pb::GeneratedBuilderLite<cropping_type, Builder> {
        /// <summary>
        /// True while result may be shared with others: the default instance, a prototype passed
        /// in, or a message already returned by BuildPartial.
        /// </summary>
        private bool resultIsReadOnly;
        private cropping_type result;
        
        protected override Builder ThisBuilder {
          get { return this; }
        }
        
        /// <summary>
        /// Starts from the shared default with no allocation; the first write makes the private
        /// copy.
        /// </summary>
        public Builder() {
          result = DefaultInstance;
          resultIsReadOnly = true;
        }
        /// <summary>
        /// Used by ToBuilder and CreateBuilder(prototype). The prototype is shared, not copied,
        /// until PrepareBuilder runs.
        /// </summary>
        internal Builder(cropping_type cloneFrom) {
          result = cloneFrom;
          resultIsReadOnly = true;
        }
        
        /// <summary>
        /// Turns a shared result into a private one by allocating an empty instance and merging the
        /// old contents into it. Example: after ToBuilder on a crop with Left = 2, the first
        /// SetRight copies Left = 2 into a new instance and then sets Right, leaving the original
        /// crop untouched.
        /// </summary>
        private cropping_type PrepareBuilder() {
          if (resultIsReadOnly) {
            cropping_type original = result;
            result = new cropping_type();
            // The flag must be cleared before merging, because MergeFrom and the setters it calls
            // invoke PrepareBuilder again. With the flag still set, that call would start another
            // copy and recurse without end.
            resultIsReadOnly = false;
            MergeFrom(original);
          }
          return result;
        }
        
        /// <summary>
        /// Reads result directly, because a read needs no copy.
        /// </summary>
        public override bool IsInitialized {
          get { return result.IsInitialized; }
        }
        
        /// <summary>
        /// Any access to the message being built goes through PrepareBuilder, so the base class
        /// always sees the private, writable instance.
        /// </summary>
        protected override cropping_type MessageBeingBuilt {
          get { return PrepareBuilder(); }
        }
        
        /// <summary>
        /// Drops all fields by pointing back at the shared default. Nothing is reset in place, so a
        /// message returned earlier by BuildPartial keeps its values.
        /// </summary>
        public override Builder Clear() {
          result = DefaultInstance;
          resultIsReadOnly = true;
          return this;
        }
        
        /// <summary>
        /// A shared result can be shared by the clone as well. A private result is instead merged
        /// field by field into a new builder, so later writes to either builder do not reach the
        /// other.
        /// </summary>
        public override Builder Clone() {
          if (resultIsReadOnly) {
            return new Builder(result);
          } else {
            return new Builder().MergeFrom(result);
          }
        }
        
        public override cropping_type DefaultInstanceForType {
          get { return global::FrameWork.Data.Switcher.input_settings_ui.Types.cropping_type.DefaultInstance; }
        }
        
        /// <summary>
        /// Hands out result and marks it shared, so the next write through this builder copies
        /// first and the returned message stays as it is. Calling it twice with no writes in
        /// between returns the same instance.
        /// </summary>
        public override cropping_type BuildPartial() {
          if (resultIsReadOnly) {
            return result;
          }
          resultIsReadOnly = true;
          return result.MakeReadOnly();
        }
        
        /// <summary>
        /// Sends a crop to the typed overload; any other message type goes to the base class.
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
          // Merging the shared empty crop changes nothing, so the method returns before
          // PrepareBuilder and avoids a needless copy. The check is by reference, so an empty crop
          // that is a different instance still goes through the full merge.
          if (other == global::FrameWork.Data.Switcher.input_settings_ui.Types.cropping_type.DefaultInstance) return this;
          PrepareBuilder();
          // Present fields of other overwrite this builder's values, and absent ones leave them
          // alone. Example: this builder has Left = 1 and Top = 4 and other has Left = 2 and Right
          // = 3; afterwards the builder has Left = 2, Right = 3 and Top = 4.
          if (other.HasEnabled) {
            Enabled = other.Enabled;
          }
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
          if (other.HasFeathering) {
            Feathering = other.Feathering;
          }
          return this;
        }
        
        public override Builder MergeFrom(pb::ICodedInputStream input) {
          return MergeFrom(input, pb::ExtensionRegistry.Empty);
        }
        
        /// <summary>
        /// Reads fields until the stream reports no more tags, storing each known field straight
        /// into result. PrepareBuilder runs once first, so those direct writes hit a private
        /// instance. A field that appears twice keeps the last value read.
        /// </summary>
        public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          PrepareBuilder();
          uint tag;
          string field_name;
          // ReadTag yields either a numeric tag or, for streams that identify fields by name, tag
          // 0 together with the field name.
          while (input.ReadTag(out tag, out field_name)) {
          // A named field is turned into its numeric tag through the sorted name table, so the
          // switch below handles both kinds of input the same way. An unknown name goes to
          // ParseUnknownField, and the loop moves on to the next field.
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
              // Tag 0 without a name is not a valid field, so the parse ends with an exception.
              case 0: {
                throw pb::InvalidProtocolBufferException.InvalidTag();
              }
              default: {
                // An end-group tag closes the group this message was read from. Parsing of this
                // message stops here and control returns to the caller reading the outer data.
                if (pb::WireFormat.IsEndGroupTag(tag)) {
                  return this;
                }
                // Any other unrecognised tag is handed to ParseUnknownField instead of failing the
                // parse.
                ParseUnknownField(input, extensionRegistry, tag, field_name);
                break;
              }
              case 400: {
                // ReadBool writes the value through the ref and returns whether it read one, and
                // that return value becomes the presence flag.
                result.hasEnabled = input.ReadBool(ref result.enabled_);
                break;
              }
              case 805: {
                // 805 is field 100 with wire type 5. The other floats follow in steps of eight:
                // 813, 821, 829 and 837 for fields 101 to 104.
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
                result.hasFeathering = input.ReadFloat(ref result.feathering_);
                break;
              }
            }
          }
          
          return this;
        }
        
        
        public bool HasEnabled {
          get { return result.hasEnabled; }
        }
        /// <summary>
        /// Builder getters read result without copying; only the setters call PrepareBuilder.
        /// </summary>
        public bool Enabled {
          get { return result.Enabled; }
          set { SetEnabled(value); }
        }
        /// <summary>
        /// Sets the flag together with the value, so even false is written and counted as present.
        /// </summary>
        public Builder SetEnabled(bool value) {
          PrepareBuilder();
          result.hasEnabled = true;
          result.enabled_ = value;
          return this;
        }
        /// <summary>
        /// Clearing resets both the flag and the value, so a cleared field is again skipped on
        /// write and compares equal to one that was never set.
        /// </summary>
        public Builder ClearEnabled() {
          PrepareBuilder();
          result.hasEnabled = false;
          result.enabled_ = false;
          return this;
        }
        
        public bool HasLeft {
          get { return result.hasLeft; }
        }
        public float Left {
          get { return result.Left; }
          set { SetLeft(value); }
        }
        public Builder SetLeft(float value) {
          PrepareBuilder();
          result.hasLeft = true;
          result.left_ = value;
          return this;
        }
        /// <summary>
        /// Resets to 0 and unset; the value read afterwards through Left matches a left edge set to
        /// 0, but HasLeft becomes false.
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
        
        public bool HasFeathering {
          get { return result.hasFeathering; }
        }
        public float Feathering {
          get { return result.Feathering; }
          set { SetFeathering(value); }
        }
        public Builder SetFeathering(float value) {
          PrepareBuilder();
          result.hasFeathering = true;
          result.feathering_ = value;
          return this;
        }
        /// <summary>
        /// Feathering is cleared like the edges: flag off and the value back to 0.
        /// </summary>
        public Builder ClearFeathering() {
          PrepareBuilder();
          result.hasFeathering = false;
          result.feathering_ = 0F;
          return this;
        }
      }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class limit_type : pb::GeneratedMessageLite<limit_type, limit_type.Builder> {
      private limit_type() { }
      private static readonly limit_type defaultInstance = new limit_type().MakeReadOnly();
      /// <summary>
      /// Sorted copy of the five names. With feathering gone, left, right and top move to indexes 2
      /// to 4, which is why WriteTo here uses different indexes from the crop writer.
      /// </summary>
      private static readonly string[] _limitTypeFieldNames = new string[] { "bottom", "enabled", "left", "right", "top" };
      private static readonly uint[] _limitTypeFieldTags = new uint[] { 829, 400, 805, 813, 821 };
      
      public static limit_type DefaultInstance {
        get { return defaultInstance; }
      }
      
      public override limit_type DefaultInstanceForType {
        get { return DefaultInstance; }
      }
      
      protected override limit_type ThisMessage {
        get { return this; }
      }
      
      public const int EnabledFieldNumber = 50;
      /// <summary>
      /// As in the crop, each edge keeps a presence flag, so an edge at 0 is distinct from an unset
      /// edge.
      /// </summary>
      private bool hasEnabled;
      private bool enabled_;
      public bool HasEnabled {
        get { return hasEnabled; }
      }
      public bool Enabled {
        get { return enabled_; }
      }
      
      public const int LeftFieldNumber = 100;
      private bool hasLeft;
      private float left_;
      public bool HasLeft {
        get { return hasLeft; }
      }
      public float Left {
        get { return left_; }
      }
      
      public const int RightFieldNumber = 101;
      private bool hasRight;
      private float right_;
      public bool HasRight {
        get { return hasRight; }
      }
      public float Right {
        get { return right_; }
      }
      
      public const int TopFieldNumber = 102;
      private bool hasTop;
      private float top_;
      public bool HasTop {
        get { return hasTop; }
      }
      public float Top {
        get { return top_; }
      }
      
      public const int BottomFieldNumber = 103;
      private bool hasBottom;
      private float bottom_;
      public bool HasBottom {
        get { return hasBottom; }
      }
      public float Bottom {
        get { return bottom_; }
      }
      
      /// <summary>
      /// No field is required, so any mix of present and absent fields is complete.
      /// </summary>
      public override bool IsInitialized {
        get {
          return true;
        }
      }
      
      /// <summary>
      /// Same layout as the crop writer without feathering; field names are picked by their sorted
      /// index.
      /// </summary>
      public override void WriteTo(pb::ICodedOutputStream output) {
        int size = SerializedSize;
        string[] field_names = _limitTypeFieldNames;
        if (hasEnabled) {
          output.WriteBool(50, field_names[1], Enabled);
        }
        if (hasLeft) {
          output.WriteFloat(100, field_names[2], Left);
        }
        if (hasRight) {
          output.WriteFloat(101, field_names[3], Right);
        }
        if (hasTop) {
          output.WriteFloat(102, field_names[4], Top);
        }
        if (hasBottom) {
          output.WriteFloat(103, field_names[0], Bottom);
        }
      }
      
      /// <summary>
      /// Memo for SerializedSize, with -1 meaning not yet computed.
      /// </summary>
      private int memoizedSerializedSize = -1;
      public override int SerializedSize {
        get {
          int size = memoizedSerializedSize;
          if (size != -1) return size;
          
          size = 0;
          // Worked size: all five fields set gives 3 bytes for the flag and 6 for each float, 3 +
          // 4 * 6 = 27 bytes.
          if (hasEnabled) {
            size += pb::CodedOutputStream.ComputeBoolSize(50, Enabled);
          }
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
      /// XOR of the present values, so the order in which fields are combined does not affect the
      /// hash; Equals below makes the final decision.
      /// </summary>
      public override int GetHashCode() {
        int hash = GetType().GetHashCode();
        if (hasEnabled) hash ^= enabled_.GetHashCode();
        if (hasLeft) hash ^= left_.GetHashCode();
        if (hasRight) hash ^= right_.GetHashCode();
        if (hasTop) hash ^= top_.GetHashCode();
        if (hasBottom) hash ^= bottom_.GetHashCode();
        return hash;
      }
      
      /// <summary>
      /// Presence and value must match field by field, so a limit with nothing set equals any other
      /// limit with nothing set, including the default instance.
      /// </summary>
      public override bool Equals(object obj) {
        limit_type other = obj as limit_type;
        if (other == null) return false;
        if (hasEnabled != other.hasEnabled || (hasEnabled && !enabled_.Equals(other.enabled_))) return false;
        if (hasLeft != other.hasLeft || (hasLeft && !left_.Equals(other.left_))) return false;
        if (hasRight != other.hasRight || (hasRight && !right_.Equals(other.right_))) return false;
        if (hasTop != other.hasTop || (hasTop && !top_.Equals(other.top_))) return false;
        if (hasBottom != other.hasBottom || (hasBottom && !bottom_.Equals(other.bottom_))) return false;
        return true;
      }
      
      public override void PrintTo(global::System.IO.TextWriter writer) {
        PrintField("enabled", hasEnabled, enabled_, writer);
        PrintField("left", hasLeft, left_, writer);
        PrintField("right", hasRight, right_, writer);
        PrintField("top", hasTop, top_, writer);
        PrintField("bottom", hasBottom, bottom_, writer);
      }
      
      /// <summary>
      /// Each ParseFrom overload builds through a fresh Builder and finishes with BuildParsed.
      /// </summary>
      public static limit_type ParseFrom(pb::ByteString data) {
        return CreateBuilder().MergeFrom(data).BuildParsed();
      }
      public static limit_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
        return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
      }
      public static limit_type ParseFrom(byte[] data) {
        return CreateBuilder().MergeFrom(data).BuildParsed();
      }
      public static limit_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
        return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
      }
      public static limit_type ParseFrom(global::System.IO.Stream input) {
        return CreateBuilder().MergeFrom(input).BuildParsed();
      }
      public static limit_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
        return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
      }
      public static limit_type ParseDelimitedFrom(global::System.IO.Stream input) {
        return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
      }
      public static limit_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
        return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
      }
      public static limit_type ParseFrom(pb::ICodedInputStream input) {
        return CreateBuilder().MergeFrom(input).BuildParsed();
      }
      public static limit_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
      }
      /// <summary>
      /// No repeated fields, so there is nothing to freeze.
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
      /// Runs SwitcherInputSettingsUI's static initialization before this type is first used.
      /// </summary>
      static limit_type() {
        object.ReferenceEquals(global::FrameWork.Data.Switcher.SwitcherInputSettingsUI.Descriptor, null);
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed class Builder : pb::GeneratedBuilderLite<limit_type, Builder> {
        private bool resultIsReadOnly;
        private limit_type result;
        
        protected override Builder ThisBuilder {
          get { return this; }
        }
        
        public Builder() {
          result = DefaultInstance;
          resultIsReadOnly = true;
        }
        internal Builder(limit_type cloneFrom) {
          result = cloneFrom;
          resultIsReadOnly = true;
        }
        
        /// <summary>
        /// Copies a shared limit before a write. The flag is cleared first, so the MergeFrom call
        /// inside does not start a second copy.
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
        
        public override Builder Clear() {
          result = DefaultInstance;
          resultIsReadOnly = true;
          return this;
        }
        
        /// <summary>
        /// A shared result is shared again by the clone; a private one is copied so the two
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
          get { return global::FrameWork.Data.Switcher.input_settings_ui.Types.limit_type.DefaultInstance; }
        }
        
        /// <summary>
        /// Returns result and marks it shared; the next setter call copies first.
        /// </summary>
        public override limit_type BuildPartial() {
          if (resultIsReadOnly) {
            return result;
          }
          resultIsReadOnly = true;
          return result.MakeReadOnly();
        }
        
        public override Builder MergeFrom(pb::IMessageLite other) {
          if (other is limit_type) {
            return MergeFrom((limit_type) other);
          } else {
            base.MergeFrom(other);
            return this;
          }
        }
        
        /// <summary>
        /// Returns early for the shared empty limit. Otherwise each field present in other
        /// overwrites the same field here: merging Top = 5 into Top = 1, Bottom = 2 gives Top = 5,
        /// Bottom = 2.
        /// </summary>
        public override Builder MergeFrom(limit_type other) {
          if (other == global::FrameWork.Data.Switcher.input_settings_ui.Types.limit_type.DefaultInstance) return this;
          PrepareBuilder();
          if (other.HasEnabled) {
            Enabled = other.Enabled;
          }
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
        
        public override Builder MergeFrom(pb::ICodedInputStream input) {
          return MergeFrom(input, pb::ExtensionRegistry.Empty);
        }
        
        /// <summary>
        /// Same tag scheme as the crop parser: 400 for the flag, then 805, 813, 821 and 829 for the
        /// four edges. Anything else goes to ParseUnknownField, and an end-group tag returns.
        /// </summary>
        public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          PrepareBuilder();
          uint tag;
          string field_name;
          while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_limitTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _limitTypeFieldTags[field_ordinal];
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
              case 400: {
                result.hasEnabled = input.ReadBool(ref result.enabled_);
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
        public Builder SetEnabled(bool value) {
          PrepareBuilder();
          result.hasEnabled = true;
          result.enabled_ = value;
          return this;
        }
        /// <summary>
        /// Sets the flag to unset and the value back to false.
        /// </summary>
        public Builder ClearEnabled() {
          PrepareBuilder();
          result.hasEnabled = false;
          result.enabled_ = false;
          return this;
        }
        
        public bool HasLeft {
          get { return result.hasLeft; }
        }
        public float Left {
          get { return result.Left; }
          set { SetLeft(value); }
        }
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
      }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class physical_input_type : pb::GeneratedMessageLite<physical_input_type, physical_input_type.Builder> {
      private physical_input_type() { }
      private static readonly physical_input_type defaultInstance = new physical_input_type().MakeReadOnly();
      /// <summary>
      /// Sorted names with the parallel tags below. crop at index 0 lines up with 962, hot_spots at
      /// 1 with 1122, hotspots_enabled at 2 with 816 and object_tracking at 3 with 1202.
      /// </summary>
      private static readonly string[] _physicalInputTypeFieldNames = new string[] { "crop", "hot_spots", "hotspots_enabled", "object_tracking" };
      private static readonly uint[] _physicalInputTypeFieldTags = new uint[] { 962, 1122, 816, 1202 };
      
      public static physical_input_type DefaultInstance {
        get { return defaultInstance; }
      }
      
      public override physical_input_type DefaultInstanceForType {
        get { return DefaultInstance; }
      }
      
      protected override physical_input_type ThisMessage {
        get { return this; }
      }

      #region Nested types
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public static class Types {

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed class hot_spot_type : pb::GeneratedMessageLite<hot_spot_type, hot_spot_type.Builder> {
        private hot_spot_type() { }
        private static readonly hot_spot_type defaultInstance = new hot_spot_type().MakeReadOnly();
        /// <summary>
        /// In sorted order selected_off_event comes before selected_on_event, so the off name sits
        /// at index 1 paired with tag 818 and the on name at index 2 paired with 810.
        /// </summary>
        private static readonly string[] _hotSpotTypeFieldNames = new string[] { "enabled", "selected_off_event", "selected_on_event" };
        private static readonly uint[] _hotSpotTypeFieldTags = new uint[] { 800, 818, 810 };
        
        public static hot_spot_type DefaultInstance {
          get { return defaultInstance; }
        }
        
        public override hot_spot_type DefaultInstanceForType {
          get { return DefaultInstance; }
        }
        
        protected override hot_spot_type ThisMessage {
          get { return this; }
        }
        
        public const int EnabledFieldNumber = 100;
        private bool hasEnabled;
        private bool enabled_;
        public bool HasEnabled {
          get { return hasEnabled; }
        }
        public bool Enabled {
          get { return enabled_; }
        }
        
        public const int SelectedOnEventFieldNumber = 101;
        private bool hasSelectedOnEvent;
        /// <summary>
        /// Starts as an empty string, so SelectedOnEvent does not return null. HasSelectedOnEvent
        /// is what tells an unset field from one set to an empty string.
        /// </summary>
        private string selectedOnEvent_ = "";
        public bool HasSelectedOnEvent {
          get { return hasSelectedOnEvent; }
        }
        public string SelectedOnEvent {
          get { return selectedOnEvent_; }
        }
        
        public const int SelectedOffEventFieldNumber = 102;
        private bool hasSelectedOffEvent;
        private string selectedOffEvent_ = "";
        public bool HasSelectedOffEvent {
          get { return hasSelectedOffEvent; }
        }
        public string SelectedOffEvent {
          get { return selectedOffEvent_; }
        }
        
        /// <summary>
        /// No field is required, so every hot spot is complete.
        /// </summary>
        public override bool IsInitialized {
          get {
            return true;
          }
        }
        
        /// <summary>
        /// Writes enabled, then the on event, then the off event, by field number. Names are looked
        /// up by sorted index, which is why the on event uses index 2 and the off event index 1.
        /// </summary>
        public override void WriteTo(pb::ICodedOutputStream output) {
          int size = SerializedSize;
          string[] field_names = _hotSpotTypeFieldNames;
          if (hasEnabled) {
            output.WriteBool(100, field_names[0], Enabled);
          }
          if (hasSelectedOnEvent) {
            output.WriteString(101, field_names[2], SelectedOnEvent);
          }
          if (hasSelectedOffEvent) {
            output.WriteString(102, field_names[1], SelectedOffEvent);
          }
        }
        
        private int memoizedSerializedSize = -1;
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;
            
            size = 0;
            // Worked size: Enabled set plus a SelectedOnEvent of "abc" gives 3 bytes for the flag
            // and 2 (tag 810) + 1 (length) + 3 (UTF-8 bytes) = 6 for the string, 9 in total.
            if (hasEnabled) {
              size += pb::CodedOutputStream.ComputeBoolSize(100, Enabled);
            }
            if (hasSelectedOnEvent) {
              size += pb::CodedOutputStream.ComputeStringSize(101, SelectedOnEvent);
            }
            if (hasSelectedOffEvent) {
              size += pb::CodedOutputStream.ComputeStringSize(102, SelectedOffEvent);
            }
            memoizedSerializedSize = size;
            return size;
          }
        }
        
        /// <summary>
        /// Strings enter the hash only when present, so an unset string and an empty one leave the
        /// hash the same; Equals still tells them apart.
        /// </summary>
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
          if (hasEnabled) hash ^= enabled_.GetHashCode();
          if (hasSelectedOnEvent) hash ^= selectedOnEvent_.GetHashCode();
          if (hasSelectedOffEvent) hash ^= selectedOffEvent_.GetHashCode();
          return hash;
        }
        
        /// <summary>
        /// Strings compare with string.Equals, which is ordinal and case-sensitive, so event names
        /// that differ only in case are not equal.
        /// </summary>
        public override bool Equals(object obj) {
          hot_spot_type other = obj as hot_spot_type;
          if (other == null) return false;
          if (hasEnabled != other.hasEnabled || (hasEnabled && !enabled_.Equals(other.enabled_))) return false;
          if (hasSelectedOnEvent != other.hasSelectedOnEvent || (hasSelectedOnEvent && !selectedOnEvent_.Equals(other.selectedOnEvent_))) return false;
          if (hasSelectedOffEvent != other.hasSelectedOffEvent || (hasSelectedOffEvent && !selectedOffEvent_.Equals(other.selectedOffEvent_))) return false;
          return true;
        }
        
        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("enabled", hasEnabled, enabled_, writer);
          PrintField("selected_on_event", hasSelectedOnEvent, selectedOnEvent_, writer);
          PrintField("selected_off_event", hasSelectedOffEvent, selectedOffEvent_, writer);
        }
        
        public static hot_spot_type ParseFrom(pb::ByteString data) {
          return CreateBuilder().MergeFrom(data).BuildParsed();
        }
        public static hot_spot_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
        }
        public static hot_spot_type ParseFrom(byte[] data) {
          return CreateBuilder().MergeFrom(data).BuildParsed();
        }
        public static hot_spot_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
        }
        public static hot_spot_type ParseFrom(global::System.IO.Stream input) {
          return CreateBuilder().MergeFrom(input).BuildParsed();
        }
        public static hot_spot_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
        }
        public static hot_spot_type ParseDelimitedFrom(global::System.IO.Stream input) {
          return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
        }
        public static hot_spot_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
        }
        public static hot_spot_type ParseFrom(pb::ICodedInputStream input) {
          return CreateBuilder().MergeFrom(input).BuildParsed();
        }
        public static hot_spot_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
        }
        /// <summary>
        /// No repeated fields, so nothing is frozen.
        /// </summary>
        private hot_spot_type MakeReadOnly() {
          return this;
        }
        
        public static Builder CreateBuilder() { return new Builder(); }
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(hot_spot_type prototype) {
          return new Builder(prototype);
        }
        
        static hot_spot_type() {
          object.ReferenceEquals(global::FrameWork.Data.Switcher.SwitcherInputSettingsUI.Descriptor, null);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed class Builder : pb::GeneratedBuilderLite<hot_spot_type, Builder> {
          private bool resultIsReadOnly;
          private hot_spot_type result;
          
          protected override Builder ThisBuilder {
            get { return this; }
          }
          
          public Builder() {
            result = DefaultInstance;
            resultIsReadOnly = true;
          }
          internal Builder(hot_spot_type cloneFrom) {
            result = cloneFrom;
            resultIsReadOnly = true;
          }
          
          /// <summary>
          /// Copies a shared hot spot into a new instance before the first write, clearing the flag
          /// first so the nested merge does not copy again.
          /// </summary>
          private hot_spot_type PrepareBuilder() {
            if (resultIsReadOnly) {
              hot_spot_type original = result;
              result = new hot_spot_type();
              resultIsReadOnly = false;
              MergeFrom(original);
            }
            return result;
          }
          
          public override bool IsInitialized {
            get { return result.IsInitialized; }
          }
          
          protected override hot_spot_type MessageBeingBuilt {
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
          
          public override hot_spot_type DefaultInstanceForType {
            get { return global::FrameWork.Data.Switcher.input_settings_ui.Types.physical_input_type.Types.hot_spot_type.DefaultInstance; }
          }
          
          /// <summary>
          /// Marks result shared and returns it; later edits through this builder go to a fresh
          /// copy.
          /// </summary>
          public override hot_spot_type BuildPartial() {
            if (resultIsReadOnly) {
              return result;
            }
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }
          
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is hot_spot_type) {
              return MergeFrom((hot_spot_type) other);
            } else {
              base.MergeFrom(other);
              return this;
            }
          }
          
          /// <summary>
          /// Each present field of other replaces this builder's value through the property
          /// setters, so the same null check and copy-on-write apply as for direct sets. Strings
          /// are replaced, not joined.
          /// </summary>
          public override Builder MergeFrom(hot_spot_type other) {
            if (other == global::FrameWork.Data.Switcher.input_settings_ui.Types.physical_input_type.Types.hot_spot_type.DefaultInstance) return this;
            PrepareBuilder();
            if (other.HasEnabled) {
              Enabled = other.Enabled;
            }
            if (other.HasSelectedOnEvent) {
              SelectedOnEvent = other.SelectedOnEvent;
            }
            if (other.HasSelectedOffEvent) {
              SelectedOffEvent = other.SelectedOffEvent;
            }
            return this;
          }
          
          public override Builder MergeFrom(pb::ICodedInputStream input) {
            return MergeFrom(input, pb::ExtensionRegistry.Empty);
          }
          
          /// <summary>
          /// Cases 800, 810 and 818 fill the flag and the two strings. Unknown tags go to
          /// ParseUnknownField, tag 0 throws, and an end-group tag returns.
          /// </summary>
          public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            PrepareBuilder();
            uint tag;
            string field_name;
            while (input.ReadTag(out tag, out field_name)) {
            if(tag == 0 && field_name != null) {
              int field_ordinal = global::System.Array.BinarySearch(_hotSpotTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
              if(field_ordinal >= 0)
                tag = _hotSpotTypeFieldTags[field_ordinal];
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
                case 800: {
                  result.hasEnabled = input.ReadBool(ref result.enabled_);
                  break;
                }
                case 810: {
                  // ReadString fills the field through the ref, and its result sets the presence
                  // flag, so a string read as empty still counts as present.
                  result.hasSelectedOnEvent = input.ReadString(ref result.selectedOnEvent_);
                  break;
                }
                case 818: {
                  result.hasSelectedOffEvent = input.ReadString(ref result.selectedOffEvent_);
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
          public Builder SetEnabled(bool value) {
            PrepareBuilder();
            result.hasEnabled = true;
            result.enabled_ = value;
            return this;
          }
          public Builder ClearEnabled() {
            PrepareBuilder();
            result.hasEnabled = false;
            result.enabled_ = false;
            return this;
          }
          
          public bool HasSelectedOnEvent {
            get { return result.hasSelectedOnEvent; }
          }
          public string SelectedOnEvent {
            get { return result.SelectedOnEvent; }
            set { SetSelectedOnEvent(value); }
          }
          /// <summary>
          /// Rejects null before copying, which keeps the field's no-null rule; use
          /// ClearSelectedOnEvent to unset the field instead.
          /// </summary>
          public Builder SetSelectedOnEvent(string value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasSelectedOnEvent = true;
            result.selectedOnEvent_ = value;
            return this;
          }
          /// <summary>
          /// Restores the empty-string default and clears the flag.
          /// </summary>
          public Builder ClearSelectedOnEvent() {
            PrepareBuilder();
            result.hasSelectedOnEvent = false;
            result.selectedOnEvent_ = "";
            return this;
          }
          
          public bool HasSelectedOffEvent {
            get { return result.hasSelectedOffEvent; }
          }
          public string SelectedOffEvent {
            get { return result.SelectedOffEvent; }
            set { SetSelectedOffEvent(value); }
          }
          /// <summary>
          /// Same rules as the on event: null is rejected, and an empty string is stored and marked
          /// present.
          /// </summary>
          public Builder SetSelectedOffEvent(string value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasSelectedOffEvent = true;
            result.selectedOffEvent_ = value;
            return this;
          }
          public Builder ClearSelectedOffEvent() {
            PrepareBuilder();
            result.hasSelectedOffEvent = false;
            result.selectedOffEvent_ = "";
            return this;
          }
        }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed class object_tracking_type : pb::GeneratedMessageLite<object_tracking_type, object_tracking_type.Builder> {
        private object_tracking_type() { }
        private static readonly object_tracking_type defaultInstance = new object_tracking_type().MakeReadOnly();
        private static readonly string[] _objectTrackingTypeFieldNames = new string[] { "limit" };
        private static readonly uint[] _objectTrackingTypeFieldTags = new uint[] { 962 };
        
        public static object_tracking_type DefaultInstance {
          get { return defaultInstance; }
        }
        
        public override object_tracking_type DefaultInstanceForType {
          get { return DefaultInstance; }
        }
        
        protected override object_tracking_type ThisMessage {
          get { return this; }
        }
        
        public const int LimitFieldNumber = 120;
        private bool hasLimit;
        /// <summary>
        /// Stays null until set. The Limit getter substitutes the shared empty limit, so reads do
        /// not return null, while HasLimit reports whether one was set.
        /// </summary>
        private global::FrameWork.Data.Switcher.input_settings_ui.Types.limit_type limit_;
        public bool HasLimit {
          get { return hasLimit; }
        }
        public global::FrameWork.Data.Switcher.input_settings_ui.Types.limit_type Limit {
          get { return limit_ ?? global::FrameWork.Data.Switcher.input_settings_ui.Types.limit_type.DefaultInstance; }
        }
        
        public override bool IsInitialized {
          get {
            return true;
          }
        }
        
        /// <summary>
        /// Writes the limit as a length-delimited embedded message under field 120, and only when
        /// one is present.
        /// </summary>
        public override void WriteTo(pb::ICodedOutputStream output) {
          int size = SerializedSize;
          string[] field_names = _objectTrackingTypeFieldNames;
          if (hasLimit) {
            output.WriteMessage(120, field_names[0], Limit);
          }
        }
        
        private int memoizedSerializedSize = -1;
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;
            
            size = 0;
            // Worked size: a limit holding only Enabled (3 bytes) costs 2 (tag 962) + 1 (length) +
            // 3 = 6 bytes here.
            if (hasLimit) {
              size += pb::CodedOutputStream.ComputeMessageSize(120, Limit);
            }
            memoizedSerializedSize = size;
            return size;
          }
        }
        
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
          // Only reached when hasLimit is true, and then limit_ is non-null because every setter
          // and MergeLimit reject null.
          if (hasLimit) hash ^= limit_.GetHashCode();
          return hash;
        }
        
        public override bool Equals(object obj) {
          object_tracking_type other = obj as object_tracking_type;
          if (other == null) return false;
          // Compares the embedded limits with their own Equals, so equality goes down through
          // every present limit field.
          if (hasLimit != other.hasLimit || (hasLimit && !limit_.Equals(other.limit_))) return false;
          return true;
        }
        
        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("limit", hasLimit, limit_, writer);
        }
        
        public static object_tracking_type ParseFrom(pb::ByteString data) {
          return CreateBuilder().MergeFrom(data).BuildParsed();
        }
        public static object_tracking_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
        }
        public static object_tracking_type ParseFrom(byte[] data) {
          return CreateBuilder().MergeFrom(data).BuildParsed();
        }
        public static object_tracking_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
        }
        public static object_tracking_type ParseFrom(global::System.IO.Stream input) {
          return CreateBuilder().MergeFrom(input).BuildParsed();
        }
        public static object_tracking_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
        }
        public static object_tracking_type ParseDelimitedFrom(global::System.IO.Stream input) {
          return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
        }
        public static object_tracking_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
        }
        public static object_tracking_type ParseFrom(pb::ICodedInputStream input) {
          return CreateBuilder().MergeFrom(input).BuildParsed();
        }
        public static object_tracking_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
        }
        /// <summary>
        /// No repeated field at this level, so nothing is frozen.
        /// </summary>
        private object_tracking_type MakeReadOnly() {
          return this;
        }
        
        public static Builder CreateBuilder() { return new Builder(); }
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(object_tracking_type prototype) {
          return new Builder(prototype);
        }
        
        static object_tracking_type() {
          object.ReferenceEquals(global::FrameWork.Data.Switcher.SwitcherInputSettingsUI.Descriptor, null);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed class Builder : pb::GeneratedBuilderLite<object_tracking_type, Builder> {
          private bool resultIsReadOnly;
          private object_tracking_type result;
          
          protected override Builder ThisBuilder {
            get { return this; }
          }
          
          public Builder() {
            result = DefaultInstance;
            resultIsReadOnly = true;
          }
          internal Builder(object_tracking_type cloneFrom) {
            result = cloneFrom;
            resultIsReadOnly = true;
          }
          
          /// <summary>
          /// Copies a shared instance before a write, clearing the flag first so the MergeFrom call
          /// inside does not recurse.
          /// </summary>
          private object_tracking_type PrepareBuilder() {
            if (resultIsReadOnly) {
              object_tracking_type original = result;
              result = new object_tracking_type();
              resultIsReadOnly = false;
              MergeFrom(original);
            }
            return result;
          }
          
          public override bool IsInitialized {
            get { return result.IsInitialized; }
          }
          
          protected override object_tracking_type MessageBeingBuilt {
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
          
          public override object_tracking_type DefaultInstanceForType {
            get { return global::FrameWork.Data.Switcher.input_settings_ui.Types.physical_input_type.Types.object_tracking_type.DefaultInstance; }
          }
          
          public override object_tracking_type BuildPartial() {
            if (resultIsReadOnly) {
              return result;
            }
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }
          
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is object_tracking_type) {
              return MergeFrom((object_tracking_type) other);
            } else {
              base.MergeFrom(other);
              return this;
            }
          }
          
          /// <summary>
          /// A present limit in other is merged into this one field by field through MergeLimit
          /// rather than replacing it whole.
          /// </summary>
          public override Builder MergeFrom(object_tracking_type other) {
            if (other == global::FrameWork.Data.Switcher.input_settings_ui.Types.physical_input_type.Types.object_tracking_type.DefaultInstance) return this;
            PrepareBuilder();
            if (other.HasLimit) {
              MergeLimit(other.Limit);
            }
            return this;
          }
          
          public override Builder MergeFrom(pb::ICodedInputStream input) {
            return MergeFrom(input, pb::ExtensionRegistry.Empty);
          }
          
          /// <summary>
          /// Only tag 962 is known here; everything else goes to ParseUnknownField, and an
          /// end-group tag returns.
          /// </summary>
          public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            PrepareBuilder();
            uint tag;
            string field_name;
            while (input.ReadTag(out tag, out field_name)) {
            if(tag == 0 && field_name != null) {
              int field_ordinal = global::System.Array.BinarySearch(_objectTrackingTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
              if(field_ordinal >= 0)
                tag = _objectTrackingTypeFieldTags[field_ordinal];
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
                case 962: {
                  // The limit can arrive in pieces. An existing limit is loaded into a fresh
                  // sub-builder, the new bytes are merged on top, and the combined result replaces
                  // it. Example: a first occurrence setting Left = 1 and a second setting Top = 2
                  // leave both set.
                  global::FrameWork.Data.Switcher.input_settings_ui.Types.limit_type.Builder subBuilder = global::FrameWork.Data.Switcher.input_settings_ui.Types.limit_type.CreateBuilder();
                  if (result.hasLimit) {
                    subBuilder.MergeFrom(Limit);
                  }
                  input.ReadMessage(subBuilder, extensionRegistry);
                  Limit = subBuilder.BuildPartial();
                  break;
                }
              }
            }
            
            return this;
          }
          
          
          public bool HasLimit {
            get { return result.hasLimit; }
          }
          public global::FrameWork.Data.Switcher.input_settings_ui.Types.limit_type Limit {
            get { return result.Limit; }
            set { SetLimit(value); }
          }
          /// <summary>
          /// Replaces the whole limit with value; fields of the old limit do not carry over.
          /// </summary>
          public Builder SetLimit(global::FrameWork.Data.Switcher.input_settings_ui.Types.limit_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasLimit = true;
            result.limit_ = value;
            return this;
          }
          /// <summary>
          /// Stores the message that the given builder builds at this call; later changes to that
          /// builder do not reach this field.
          /// </summary>
          public Builder SetLimit(global::FrameWork.Data.Switcher.input_settings_ui.Types.limit_type.Builder builderForValue) {
            pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            PrepareBuilder();
            result.hasLimit = true;
            result.limit_ = builderForValue.Build();
            return this;
          }
          /// <summary>
          /// When a limit is already set and is not the shared default, the two are merged into a
          /// new limit built from the existing one; otherwise value is stored as it is, with no
          /// copy. Either way HasLimit becomes true. Example: existing Left = 1, Right = 2 merged
          /// with Right = 5 gives Left = 1, Right = 5.
          /// </summary>
          public Builder MergeLimit(global::FrameWork.Data.Switcher.input_settings_ui.Types.limit_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            if (result.hasLimit &&
                result.limit_ != global::FrameWork.Data.Switcher.input_settings_ui.Types.limit_type.DefaultInstance) {
                result.limit_ = global::FrameWork.Data.Switcher.input_settings_ui.Types.limit_type.CreateBuilder(result.limit_).MergeFrom(value).BuildPartial();
            } else {
              result.limit_ = value;
            }
            result.hasLimit = true;
            return this;
          }
          /// <summary>
          /// Sets the field back to null; the Limit getter then falls back to the shared default.
          /// </summary>
          public Builder ClearLimit() {
            PrepareBuilder();
            result.hasLimit = false;
            result.limit_ = null;
            return this;
          }
        }
      }
      }
      #endregion
      
      /// <summary>
      /// Field 102, varint tag 816. Unlike the root's flag with the same number, this one defaults
      /// to false.
      /// </summary>
      public const int HotspotsEnabledFieldNumber = 102;
      private bool hasHotspotsEnabled;
      private bool hotspotsEnabled_;
      public bool HasHotspotsEnabled {
        get { return hasHotspotsEnabled; }
      }
      public bool HotspotsEnabled {
        get { return hotspotsEnabled_; }
      }
      
      public const int CropFieldNumber = 120;
      private bool hasCrop;
      /// <summary>
      /// Null until set; Crop falls back to the shared empty crop.
      /// </summary>
      private global::FrameWork.Data.Switcher.input_settings_ui.Types.cropping_type crop_;
      public bool HasCrop {
        get { return hasCrop; }
      }
      public global::FrameWork.Data.Switcher.input_settings_ui.Types.cropping_type Crop {
        get { return crop_ ?? global::FrameWork.Data.Switcher.input_settings_ui.Types.cropping_type.DefaultInstance; }
      }
      
      public const int HotSpotsFieldNumber = 140;
      /// <summary>
      /// Repeated hot spots, kept in insertion order. MakeReadOnly freezes the list when the
      /// message is built, and HotSpotsList exposes it as a plain IList.
      /// </summary>
      private pbc::PopsicleList<global::FrameWork.Data.Switcher.input_settings_ui.Types.physical_input_type.Types.hot_spot_type> hotSpots_ = new pbc::PopsicleList<global::FrameWork.Data.Switcher.input_settings_ui.Types.physical_input_type.Types.hot_spot_type>();
      public scg::IList<global::FrameWork.Data.Switcher.input_settings_ui.Types.physical_input_type.Types.hot_spot_type> HotSpotsList {
        get { return hotSpots_; }
      }
      public int HotSpotsCount {
        get { return hotSpots_.Count; }
      }
      /// <summary>
      /// Plain index access; an index outside 0 to HotSpotsCount - 1 throws from the list.
      /// </summary>
      public global::FrameWork.Data.Switcher.input_settings_ui.Types.physical_input_type.Types.hot_spot_type GetHotSpots(int index) {
        return hotSpots_[index];
      }
      
      public const int ObjectTrackingFieldNumber = 150;
      private bool hasObjectTracking;
      /// <summary>
      /// Null until set; the ObjectTracking getter substitutes the shared default, so reads do not
      /// return null.
      /// </summary>
      private global::FrameWork.Data.Switcher.input_settings_ui.Types.physical_input_type.Types.object_tracking_type objectTracking_;
      public bool HasObjectTracking {
        get { return hasObjectTracking; }
      }
      public global::FrameWork.Data.Switcher.input_settings_ui.Types.physical_input_type.Types.object_tracking_type ObjectTracking {
        get { return objectTracking_ ?? global::FrameWork.Data.Switcher.input_settings_ui.Types.physical_input_type.Types.object_tracking_type.DefaultInstance; }
      }
      
      public override bool IsInitialized {
        get {
          return true;
        }
      }
      
      /// <summary>
      /// Fields are written in number order: the flag, the crop, each hot spot under field 140,
      /// then object tracking. An empty hot spot list writes nothing at all.
      /// </summary>
      public override void WriteTo(pb::ICodedOutputStream output) {
        int size = SerializedSize;
        string[] field_names = _physicalInputTypeFieldNames;
        if (hasHotspotsEnabled) {
          output.WriteBool(102, field_names[2], HotspotsEnabled);
        }
        if (hasCrop) {
          output.WriteMessage(120, field_names[0], Crop);
        }
        if (hotSpots_.Count > 0) {
          output.WriteMessageArray(140, field_names[1], hotSpots_);
        }
        if (hasObjectTracking) {
          output.WriteMessage(150, field_names[3], ObjectTracking);
        }
      }
      
      private int memoizedSerializedSize = -1;
      public override int SerializedSize {
        get {
          int size = memoizedSerializedSize;
          if (size != -1) return size;
          
          size = 0;
          if (hasHotspotsEnabled) {
            size += pb::CodedOutputStream.ComputeBoolSize(102, HotspotsEnabled);
          }
          if (hasCrop) {
            size += pb::CodedOutputStream.ComputeMessageSize(120, Crop);
          }
          // Each hot spot is a separate embedded message with its own tag and length, so sizes add
          // up per element. Example: two hot spots of 3 bytes each add 2 * (2 + 1 + 3) = 12 bytes.
          foreach (global::FrameWork.Data.Switcher.input_settings_ui.Types.physical_input_type.Types.hot_spot_type element in HotSpotsList) {
            size += pb::CodedOutputStream.ComputeMessageSize(140, element);
          }
          if (hasObjectTracking) {
            size += pb::CodedOutputStream.ComputeMessageSize(150, ObjectTracking);
          }
          memoizedSerializedSize = size;
          return size;
        }
      }
      
      public override int GetHashCode() {
        int hash = GetType().GetHashCode();
        if (hasHotspotsEnabled) hash ^= hotspotsEnabled_.GetHashCode();
        if (hasCrop) hash ^= crop_.GetHashCode();
        // XOR over the list does not depend on element order, so reordered lists hash alike, while
        // Equals still checks the order.
        foreach(global::FrameWork.Data.Switcher.input_settings_ui.Types.physical_input_type.Types.hot_spot_type i in hotSpots_)
          hash ^= i.GetHashCode();
        if (hasObjectTracking) hash ^= objectTracking_.GetHashCode();
        return hash;
      }
      
      public override bool Equals(object obj) {
        physical_input_type other = obj as physical_input_type;
        if (other == null) return false;
        if (hasHotspotsEnabled != other.hasHotspotsEnabled || (hasHotspotsEnabled && !hotspotsEnabled_.Equals(other.hotspotsEnabled_))) return false;
        if (hasCrop != other.hasCrop || (hasCrop && !crop_.Equals(other.crop_))) return false;
        // Lists must have the same length and equal elements at each index, so the same hot spots
        // in another order make two inputs unequal.
        if(hotSpots_.Count != other.hotSpots_.Count) return false;
        for (int ix=0; ix < hotSpots_.Count; ix++)
          if(!hotSpots_[ix].Equals(other.hotSpots_[ix])) return false;
        if (hasObjectTracking != other.hasObjectTracking || (hasObjectTracking && !objectTracking_.Equals(other.objectTracking_))) return false;
        return true;
      }
      
      public override void PrintTo(global::System.IO.TextWriter writer) {
        PrintField("hotspots_enabled", hasHotspotsEnabled, hotspotsEnabled_, writer);
        PrintField("crop", hasCrop, crop_, writer);
        // Repeated fields are printed through the list overload, which takes no presence flag.
        PrintField("hot_spots", hotSpots_, writer);
        PrintField("object_tracking", hasObjectTracking, objectTracking_, writer);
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
      /// Freezes the hot spot list, the only repeated field at this level, when the builder hands
      /// the message out.
      /// </summary>
      private physical_input_type MakeReadOnly() {
        hotSpots_.MakeReadOnly();
        return this;
      }
      
      public static Builder CreateBuilder() { return new Builder(); }
      public override Builder ToBuilder() { return CreateBuilder(this); }
      public override Builder CreateBuilderForType() { return new Builder(); }
      public static Builder CreateBuilder(physical_input_type prototype) {
        return new Builder(prototype);
      }
      
      static physical_input_type() {
        object.ReferenceEquals(global::FrameWork.Data.Switcher.SwitcherInputSettingsUI.Descriptor, null);
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed class Builder : pb::GeneratedBuilderLite<physical_input_type, Builder> {
        private bool resultIsReadOnly;
        private physical_input_type result;
        
        protected override Builder ThisBuilder {
          get { return this; }
        }
        
        public Builder() {
          result = DefaultInstance;
          resultIsReadOnly = true;
        }
        internal Builder(physical_input_type cloneFrom) {
          result = cloneFrom;
          resultIsReadOnly = true;
        }
        
        /// <summary>
        /// The copy starts with an empty, unfrozen hot spot list, and the merge appends the
        /// original's hot spots to it, leaving the original's frozen list as it was.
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
        
        public override physical_input_type DefaultInstanceForType {
          get { return global::FrameWork.Data.Switcher.input_settings_ui.Types.physical_input_type.DefaultInstance; }
        }
        
        /// <summary>
        /// Marks result shared and returns it after freezing its hot spot list.
        /// </summary>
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
        
        /// <summary>
        /// Scalars overwrite, crop and object tracking merge into any existing values, and hot
        /// spots are appended. Example: this builder has two hot spots and other has one;
        /// afterwards there are three, with other's entry last.
        /// </summary>
        public override Builder MergeFrom(physical_input_type other) {
          if (other == global::FrameWork.Data.Switcher.input_settings_ui.Types.physical_input_type.DefaultInstance) return this;
          PrepareBuilder();
          if (other.HasHotspotsEnabled) {
            HotspotsEnabled = other.HotspotsEnabled;
          }
          if (other.HasCrop) {
            MergeCrop(other.Crop);
          }
          if (other.hotSpots_.Count != 0) {
            result.hotSpots_.Add(other.hotSpots_);
          }
          if (other.HasObjectTracking) {
            MergeObjectTracking(other.ObjectTracking);
          }
          return this;
        }
        
        public override Builder MergeFrom(pb::ICodedInputStream input) {
          return MergeFrom(input, pb::ExtensionRegistry.Empty);
        }
        
        /// <summary>
        /// Handles tags 816, 962, 1122 and 1202; others go to ParseUnknownField, tag 0 throws, and
        /// an end-group tag returns.
        /// </summary>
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
              case 816: {
                // A flag read from the wire overwrites any earlier value and marks the field
                // present.
                result.hasHotspotsEnabled = input.ReadBool(ref result.hotspotsEnabled_);
                break;
              }
              case 962: {
                // The crop may come in several pieces. The current crop is loaded first, the new
                // bytes are merged over it, and the result is stored through the setter.
                global::FrameWork.Data.Switcher.input_settings_ui.Types.cropping_type.Builder subBuilder = global::FrameWork.Data.Switcher.input_settings_ui.Types.cropping_type.CreateBuilder();
                if (result.hasCrop) {
                  subBuilder.MergeFrom(Crop);
                }
                input.ReadMessage(subBuilder, extensionRegistry);
                Crop = subBuilder.BuildPartial();
                break;
              }
              case 1122: {
                // ReadMessageArray parses hot spot messages, using the default instance as the
                // prototype, and appends them to the list, so repeated tags add entries rather
                // than replace them.
                input.ReadMessageArray(tag, field_name, result.hotSpots_, global::FrameWork.Data.Switcher.input_settings_ui.Types.physical_input_type.Types.hot_spot_type.DefaultInstance, extensionRegistry);
                break;
              }
              case 1202: {
                // Object tracking is merged across occurrences the same way as the crop, including
                // the limit nested inside it.
                global::FrameWork.Data.Switcher.input_settings_ui.Types.physical_input_type.Types.object_tracking_type.Builder subBuilder = global::FrameWork.Data.Switcher.input_settings_ui.Types.physical_input_type.Types.object_tracking_type.CreateBuilder();
                if (result.hasObjectTracking) {
                  subBuilder.MergeFrom(ObjectTracking);
                }
                input.ReadMessage(subBuilder, extensionRegistry);
                ObjectTracking = subBuilder.BuildPartial();
                break;
              }
            }
          }
          
          return this;
        }
        
        
        public bool HasHotspotsEnabled {
          get { return result.hasHotspotsEnabled; }
        }
        public bool HotspotsEnabled {
          get { return result.HotspotsEnabled; }
          set { SetHotspotsEnabled(value); }
        }
        public Builder SetHotspotsEnabled(bool value) {
          PrepareBuilder();
          result.hasHotspotsEnabled = true;
          result.hotspotsEnabled_ = value;
          return this;
        }
        public Builder ClearHotspotsEnabled() {
          PrepareBuilder();
          result.hasHotspotsEnabled = false;
          result.hotspotsEnabled_ = false;
          return this;
        }
        
        public bool HasCrop {
          get { return result.hasCrop; }
        }
        public global::FrameWork.Data.Switcher.input_settings_ui.Types.cropping_type Crop {
          get { return result.Crop; }
          set { SetCrop(value); }
        }
        /// <summary>
        /// Replaces the crop whole; fields of the previous crop do not carry over.
        /// </summary>
        public Builder SetCrop(global::FrameWork.Data.Switcher.input_settings_ui.Types.cropping_type value) {
          pb::ThrowHelper.ThrowIfNull(value, "value");
          PrepareBuilder();
          result.hasCrop = true;
          result.crop_ = value;
          return this;
        }
        public Builder SetCrop(global::FrameWork.Data.Switcher.input_settings_ui.Types.cropping_type.Builder builderForValue) {
          pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
          PrepareBuilder();
          result.hasCrop = true;
          result.crop_ = builderForValue.Build();
          return this;
        }
        /// <summary>
        /// Merges into an existing non-default crop through a copy of it; otherwise stores value
        /// directly. Example: existing Left = 1, Feathering = 2 merged with Feathering = 3, Top = 4
        /// gives Left = 1, Feathering = 3, Top = 4.
        /// </summary>
        public Builder MergeCrop(global::FrameWork.Data.Switcher.input_settings_ui.Types.cropping_type value) {
          pb::ThrowHelper.ThrowIfNull(value, "value");
          PrepareBuilder();
          if (result.hasCrop &&
              result.crop_ != global::FrameWork.Data.Switcher.input_settings_ui.Types.cropping_type.DefaultInstance) {
              result.crop_ = global::FrameWork.Data.Switcher.input_settings_ui.Types.cropping_type.CreateBuilder(result.crop_).MergeFrom(value).BuildPartial();
          } else {
            result.crop_ = value;
          }
          result.hasCrop = true;
          return this;
        }
        /// <summary>
        /// Sets the crop back to null; Crop then reads as the shared empty crop and HasCrop is
        /// false.
        /// </summary>
        public Builder ClearCrop() {
          PrepareBuilder();
          result.hasCrop = false;
          result.crop_ = null;
          return this;
        }
        
        /// <summary>
        /// Returns the builder's own writable list after any copy, so callers can edit hot spots in
        /// place. HotSpotsCount and GetHotSpots below read without copying.
        /// </summary>
        public pbc::IPopsicleList<global::FrameWork.Data.Switcher.input_settings_ui.Types.physical_input_type.Types.hot_spot_type> HotSpotsList {
          get { return PrepareBuilder().hotSpots_; }
        }
        public int HotSpotsCount {
          get { return result.HotSpotsCount; }
        }
        public global::FrameWork.Data.Switcher.input_settings_ui.Types.physical_input_type.Types.hot_spot_type GetHotSpots(int index) {
          return result.GetHotSpots(index);
        }
        /// <summary>
        /// Replaces one entry; the index must already exist, because this call does not grow the
        /// list.
        /// </summary>
        public Builder SetHotSpots(int index, global::FrameWork.Data.Switcher.input_settings_ui.Types.physical_input_type.Types.hot_spot_type value) {
          pb::ThrowHelper.ThrowIfNull(value, "value");
          PrepareBuilder();
          result.hotSpots_[index] = value;
          return this;
        }
        public Builder SetHotSpots(int index, global::FrameWork.Data.Switcher.input_settings_ui.Types.physical_input_type.Types.hot_spot_type.Builder builderForValue) {
          pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
          PrepareBuilder();
          result.hotSpots_[index] = builderForValue.Build();
          return this;
        }
        /// <summary>
        /// Appends after the current entries; null is rejected first.
        /// </summary>
        public Builder AddHotSpots(global::FrameWork.Data.Switcher.input_settings_ui.Types.physical_input_type.Types.hot_spot_type value) {
          pb::ThrowHelper.ThrowIfNull(value, "value");
          PrepareBuilder();
          result.hotSpots_.Add(value);
          return this;
        }
        /// <summary>
        /// Appends the message built from the given builder at this call.
        /// </summary>
        public Builder AddHotSpots(global::FrameWork.Data.Switcher.input_settings_ui.Types.physical_input_type.Types.hot_spot_type.Builder builderForValue) {
          pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
          PrepareBuilder();
          result.hotSpots_.Add(builderForValue.Build());
          return this;
        }
        /// <summary>
        /// Appends every element of values, in order, after the current entries.
        /// </summary>
        public Builder AddRangeHotSpots(scg::IEnumerable<global::FrameWork.Data.Switcher.input_settings_ui.Types.physical_input_type.Types.hot_spot_type> values) {
          PrepareBuilder();
          result.hotSpots_.Add(values);
          return this;
        }
        /// <summary>
        /// Empties the builder's own list after any copy; a message built earlier keeps its hot
        /// spots.
        /// </summary>
        public Builder ClearHotSpots() {
          PrepareBuilder();
          result.hotSpots_.Clear();
          return this;
        }
        
        public bool HasObjectTracking {
          get { return result.hasObjectTracking; }
        }
        public global::FrameWork.Data.Switcher.input_settings_ui.Types.physical_input_type.Types.object_tracking_type ObjectTracking {
          get { return result.ObjectTracking; }
          set { SetObjectTracking(value); }
        }
        public Builder SetObjectTracking(global::FrameWork.Data.Switcher.input_settings_ui.Types.physical_input_type.Types.object_tracking_type value) {
          pb::ThrowHelper.ThrowIfNull(value, "value");
          PrepareBuilder();
          result.hasObjectTracking = true;
          result.objectTracking_ = value;
          return this;
        }
        public Builder SetObjectTracking(global::FrameWork.Data.Switcher.input_settings_ui.Types.physical_input_type.Types.object_tracking_type.Builder builderForValue) {
          pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
          PrepareBuilder();
          result.hasObjectTracking = true;
          result.objectTracking_ = builderForValue.Build();
          return this;
        }
        /// <summary>
        /// Merges through object_tracking_type's builder, which in turn merges the limits, so a
        /// limit edge set only in the new value joins the existing ones.
        /// </summary>
        public Builder MergeObjectTracking(global::FrameWork.Data.Switcher.input_settings_ui.Types.physical_input_type.Types.object_tracking_type value) {
          pb::ThrowHelper.ThrowIfNull(value, "value");
          PrepareBuilder();
          if (result.hasObjectTracking &&
              result.objectTracking_ != global::FrameWork.Data.Switcher.input_settings_ui.Types.physical_input_type.Types.object_tracking_type.DefaultInstance) {
              result.objectTracking_ = global::FrameWork.Data.Switcher.input_settings_ui.Types.physical_input_type.Types.object_tracking_type.CreateBuilder(result.objectTracking_).MergeFrom(value).BuildPartial();
          } else {
            result.objectTracking_ = value;
          }
          result.hasObjectTracking = true;
          return this;
        }
        /// <summary>
        /// Sets the field back to null; ObjectTracking then reads as the shared default.
        /// </summary>
        public Builder ClearObjectTracking() {
          PrepareBuilder();
          result.hasObjectTracking = false;
          result.objectTracking_ = null;
          return this;
        }
      }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class simulated_input_type : pb::GeneratedMessageLite<simulated_input_type, simulated_input_type.Builder> {
      private simulated_input_type() { }
      private static readonly simulated_input_type defaultInstance = new simulated_input_type().MakeReadOnly();
      /// <summary>
      /// In sorted order crop comes first, at index 0 matching tag 962, and view_model_class
      /// second, at index 1 matching 802.
      /// </summary>
      private static readonly string[] _simulatedInputTypeFieldNames = new string[] { "crop", "view_model_class" };
      private static readonly uint[] _simulatedInputTypeFieldTags = new uint[] { 962, 802 };
      
      public static simulated_input_type DefaultInstance {
        get { return defaultInstance; }
      }
      
      public override simulated_input_type DefaultInstanceForType {
        get { return DefaultInstance; }
      }
      
      protected override simulated_input_type ThisMessage {
        get { return this; }
      }
      
      public const int ViewModelClassFieldNumber = 100;
      private bool hasViewModelClass;
      /// <summary>
      /// Empty string rather than null; HasViewModelClass tells an unset field from one set to an
      /// empty string.
      /// </summary>
      private string viewModelClass_ = "";
      public bool HasViewModelClass {
        get { return hasViewModelClass; }
      }
      public string ViewModelClass {
        get { return viewModelClass_; }
      }
      
      public const int CropFieldNumber = 120;
      private bool hasCrop;
      /// <summary>
      /// Null until set; the Crop getter falls back to the shared empty crop.
      /// </summary>
      private global::FrameWork.Data.Switcher.input_settings_ui.Types.cropping_type crop_;
      public bool HasCrop {
        get { return hasCrop; }
      }
      public global::FrameWork.Data.Switcher.input_settings_ui.Types.cropping_type Crop {
        get { return crop_ ?? global::FrameWork.Data.Switcher.input_settings_ui.Types.cropping_type.DefaultInstance; }
      }
      
      public override bool IsInitialized {
        get {
          return true;
        }
      }
      
      /// <summary>
      /// Writes the string and then the crop, in field-number order, each only when present.
      /// </summary>
      public override void WriteTo(pb::ICodedOutputStream output) {
        int size = SerializedSize;
        string[] field_names = _simulatedInputTypeFieldNames;
        if (hasViewModelClass) {
          output.WriteString(100, field_names[1], ViewModelClass);
        }
        if (hasCrop) {
          output.WriteMessage(120, field_names[0], Crop);
        }
      }
      
      private int memoizedSerializedSize = -1;
      public override int SerializedSize {
        get {
          int size = memoizedSerializedSize;
          if (size != -1) return size;
          
          size = 0;
          // Worked size: a class name of 10 ASCII characters costs 2 + 1 + 10 = 13 bytes, and a
          // crop holding only Enabled adds 2 + 1 + 3 = 6, giving 19.
          if (hasViewModelClass) {
            size += pb::CodedOutputStream.ComputeStringSize(100, ViewModelClass);
          }
          if (hasCrop) {
            size += pb::CodedOutputStream.ComputeMessageSize(120, Crop);
          }
          memoizedSerializedSize = size;
          return size;
        }
      }
      
      public override int GetHashCode() {
        int hash = GetType().GetHashCode();
        if (hasViewModelClass) hash ^= viewModelClass_.GetHashCode();
        if (hasCrop) hash ^= crop_.GetHashCode();
        return hash;
      }
      
      public override bool Equals(object obj) {
        simulated_input_type other = obj as simulated_input_type;
        if (other == null) return false;
        // The string compares ordinally and case-sensitively, and the crop through its own Equals.
        if (hasViewModelClass != other.hasViewModelClass || (hasViewModelClass && !viewModelClass_.Equals(other.viewModelClass_))) return false;
        if (hasCrop != other.hasCrop || (hasCrop && !crop_.Equals(other.crop_))) return false;
        return true;
      }
      
      public override void PrintTo(global::System.IO.TextWriter writer) {
        PrintField("view_model_class", hasViewModelClass, viewModelClass_, writer);
        PrintField("crop", hasCrop, crop_, writer);
      }
      
      public static simulated_input_type ParseFrom(pb::ByteString data) {
        return CreateBuilder().MergeFrom(data).BuildParsed();
      }
      public static simulated_input_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
        return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
      }
      public static simulated_input_type ParseFrom(byte[] data) {
        return CreateBuilder().MergeFrom(data).BuildParsed();
      }
      public static simulated_input_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
        return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
      }
      public static simulated_input_type ParseFrom(global::System.IO.Stream input) {
        return CreateBuilder().MergeFrom(input).BuildParsed();
      }
      public static simulated_input_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
        return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
      }
      public static simulated_input_type ParseDelimitedFrom(global::System.IO.Stream input) {
        return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
      }
      public static simulated_input_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
        return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
      }
      public static simulated_input_type ParseFrom(pb::ICodedInputStream input) {
        return CreateBuilder().MergeFrom(input).BuildParsed();
      }
      public static simulated_input_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
      }
      /// <summary>
      /// No repeated fields, so nothing is frozen.
      /// </summary>
      private simulated_input_type MakeReadOnly() {
        return this;
      }
      
      public static Builder CreateBuilder() { return new Builder(); }
      public override Builder ToBuilder() { return CreateBuilder(this); }
      public override Builder CreateBuilderForType() { return new Builder(); }
      public static Builder CreateBuilder(simulated_input_type prototype) {
        return new Builder(prototype);
      }
      
      static simulated_input_type() {
        object.ReferenceEquals(global::FrameWork.Data.Switcher.SwitcherInputSettingsUI.Descriptor, null);
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed class Builder : pb::GeneratedBuilderLite<simulated_input_type, Builder> {
        private bool resultIsReadOnly;
        private simulated_input_type result;
        
        protected override Builder ThisBuilder {
          get { return this; }
        }
        
        public Builder() {
          result = DefaultInstance;
          resultIsReadOnly = true;
        }
        internal Builder(simulated_input_type cloneFrom) {
          result = cloneFrom;
          resultIsReadOnly = true;
        }
        
        /// <summary>
        /// Copies a shared instance before a write, clearing the flag first so the inner merge does
        /// not recurse.
        /// </summary>
        private simulated_input_type PrepareBuilder() {
          if (resultIsReadOnly) {
            simulated_input_type original = result;
            result = new simulated_input_type();
            resultIsReadOnly = false;
            MergeFrom(original);
          }
          return result;
        }
        
        public override bool IsInitialized {
          get { return result.IsInitialized; }
        }
        
        protected override simulated_input_type MessageBeingBuilt {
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
        
        public override simulated_input_type DefaultInstanceForType {
          get { return global::FrameWork.Data.Switcher.input_settings_ui.Types.simulated_input_type.DefaultInstance; }
        }
        
        public override simulated_input_type BuildPartial() {
          if (resultIsReadOnly) {
            return result;
          }
          resultIsReadOnly = true;
          return result.MakeReadOnly();
        }
        
        public override Builder MergeFrom(pb::IMessageLite other) {
          if (other is simulated_input_type) {
            return MergeFrom((simulated_input_type) other);
          } else {
            base.MergeFrom(other);
            return this;
          }
        }
        
        /// <summary>
        /// The string is replaced when present in other, and the crop is merged into any existing
        /// crop.
        /// </summary>
        public override Builder MergeFrom(simulated_input_type other) {
          if (other == global::FrameWork.Data.Switcher.input_settings_ui.Types.simulated_input_type.DefaultInstance) return this;
          PrepareBuilder();
          if (other.HasViewModelClass) {
            ViewModelClass = other.ViewModelClass;
          }
          if (other.HasCrop) {
            MergeCrop(other.Crop);
          }
          return this;
        }
        
        public override Builder MergeFrom(pb::ICodedInputStream input) {
          return MergeFrom(input, pb::ExtensionRegistry.Empty);
        }
        
        /// <summary>
        /// Handles tags 802 and 962; others go to ParseUnknownField, tag 0 throws, and an end-group
        /// tag returns.
        /// </summary>
        public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          PrepareBuilder();
          uint tag;
          string field_name;
          while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_simulatedInputTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _simulatedInputTypeFieldTags[field_ordinal];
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
                result.hasViewModelClass = input.ReadString(ref result.viewModelClass_);
                break;
              }
              case 962: {
                // Loads any existing crop into a sub-builder, merges the new bytes over it and
                // stores the combined crop.
                global::FrameWork.Data.Switcher.input_settings_ui.Types.cropping_type.Builder subBuilder = global::FrameWork.Data.Switcher.input_settings_ui.Types.cropping_type.CreateBuilder();
                if (result.hasCrop) {
                  subBuilder.MergeFrom(Crop);
                }
                input.ReadMessage(subBuilder, extensionRegistry);
                Crop = subBuilder.BuildPartial();
                break;
              }
            }
          }
          
          return this;
        }
        
        
        public bool HasViewModelClass {
          get { return result.hasViewModelClass; }
        }
        public string ViewModelClass {
          get { return result.ViewModelClass; }
          set { SetViewModelClass(value); }
        }
        /// <summary>
        /// Rejects null, so the field keeps holding a string; use ClearViewModelClass to unset it.
        /// </summary>
        public Builder SetViewModelClass(string value) {
          pb::ThrowHelper.ThrowIfNull(value, "value");
          PrepareBuilder();
          result.hasViewModelClass = true;
          result.viewModelClass_ = value;
          return this;
        }
        /// <summary>
        /// Restores the empty-string default and clears the flag.
        /// </summary>
        public Builder ClearViewModelClass() {
          PrepareBuilder();
          result.hasViewModelClass = false;
          result.viewModelClass_ = "";
          return this;
        }
        
        public bool HasCrop {
          get { return result.hasCrop; }
        }
        public global::FrameWork.Data.Switcher.input_settings_ui.Types.cropping_type Crop {
          get { return result.Crop; }
          set { SetCrop(value); }
        }
        public Builder SetCrop(global::FrameWork.Data.Switcher.input_settings_ui.Types.cropping_type value) {
          pb::ThrowHelper.ThrowIfNull(value, "value");
          PrepareBuilder();
          result.hasCrop = true;
          result.crop_ = value;
          return this;
        }
        public Builder SetCrop(global::FrameWork.Data.Switcher.input_settings_ui.Types.cropping_type.Builder builderForValue) {
          pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
          PrepareBuilder();
          result.hasCrop = true;
          result.crop_ = builderForValue.Build();
          return this;
        }
        /// <summary>
        /// Merges into an existing non-default crop through a copy of it; otherwise stores value
        /// directly, and marks the crop present either way.
        /// </summary>
        public Builder MergeCrop(global::FrameWork.Data.Switcher.input_settings_ui.Types.cropping_type value) {
          pb::ThrowHelper.ThrowIfNull(value, "value");
          PrepareBuilder();
          if (result.hasCrop &&
              result.crop_ != global::FrameWork.Data.Switcher.input_settings_ui.Types.cropping_type.DefaultInstance) {
              result.crop_ = global::FrameWork.Data.Switcher.input_settings_ui.Types.cropping_type.CreateBuilder(result.crop_).MergeFrom(value).BuildPartial();
          } else {
            result.crop_ = value;
          }
          result.hasCrop = true;
          return this;
        }
        public Builder ClearCrop() {
          PrepareBuilder();
          result.hasCrop = false;
          result.crop_ = null;
          return this;
        }
      }
    }
    }
    #endregion
    
    public const int PhysicalFieldNumber = 100;
    /// <summary>
    /// Repeated physical inputs, kept in insertion order; MakeReadOnly freezes the list when the
    /// root is built.
    /// </summary>
    private pbc::PopsicleList<global::FrameWork.Data.Switcher.input_settings_ui.Types.physical_input_type> physical_ = new pbc::PopsicleList<global::FrameWork.Data.Switcher.input_settings_ui.Types.physical_input_type>();
    public scg::IList<global::FrameWork.Data.Switcher.input_settings_ui.Types.physical_input_type> PhysicalList {
      get { return physical_; }
    }
    public int PhysicalCount {
      get { return physical_.Count; }
    }
    public global::FrameWork.Data.Switcher.input_settings_ui.Types.physical_input_type GetPhysical(int index) {
      return physical_[index];
    }
    
    public const int SimulatedFieldNumber = 101;
    /// <summary>
    /// Repeated simulated inputs, kept in insertion order and frozen the same way.
    /// </summary>
    private pbc::PopsicleList<global::FrameWork.Data.Switcher.input_settings_ui.Types.simulated_input_type> simulated_ = new pbc::PopsicleList<global::FrameWork.Data.Switcher.input_settings_ui.Types.simulated_input_type>();
    public scg::IList<global::FrameWork.Data.Switcher.input_settings_ui.Types.simulated_input_type> SimulatedList {
      get { return simulated_; }
    }
    public int SimulatedCount {
      get { return simulated_.Count; }
    }
    public global::FrameWork.Data.Switcher.input_settings_ui.Types.simulated_input_type GetSimulated(int index) {
      return simulated_[index];
    }
    
    public const int HotspotsEnabledFieldNumber = 102;
    private bool hasHotspotsEnabled;
    /// <summary>
    /// Defaults to true, so a root that never set the flag reads HotspotsEnabled as true while
    /// HasHotspotsEnabled is false. ClearHotspotsEnabled restores true as well.
    /// </summary>
    private bool hotspotsEnabled_ = true;
    public bool HasHotspotsEnabled {
      get { return hasHotspotsEnabled; }
    }
    public bool HotspotsEnabled {
      get { return hotspotsEnabled_; }
    }
    
    public override bool IsInitialized {
      get {
        return true;
      }
    }
    
    /// <summary>
    /// Writes every physical input, then every simulated input, then the flag if present. Empty
    /// lists write nothing.
    /// </summary>
    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _inputSettingsUiFieldNames;
      if (physical_.Count > 0) {
        output.WriteMessageArray(100, field_names[1], physical_);
      }
      if (simulated_.Count > 0) {
        output.WriteMessageArray(101, field_names[2], simulated_);
      }
      if (hasHotspotsEnabled) {
        output.WriteBool(102, field_names[0], HotspotsEnabled);
      }
    }
    
    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        // Worked size: one physical input whose only field is its hotspots flag (3 bytes) costs 2
        // + 1 + 3 = 6, and adding the root flag's 3 bytes gives 9.
        foreach (global::FrameWork.Data.Switcher.input_settings_ui.Types.physical_input_type element in PhysicalList) {
          size += pb::CodedOutputStream.ComputeMessageSize(100, element);
        }
        foreach (global::FrameWork.Data.Switcher.input_settings_ui.Types.simulated_input_type element in SimulatedList) {
          size += pb::CodedOutputStream.ComputeMessageSize(101, element);
        }
        if (hasHotspotsEnabled) {
          size += pb::CodedOutputStream.ComputeBoolSize(102, HotspotsEnabled);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }
    
    /// <summary>
    /// XOR over both lists and the flag; element order does not change the hash, while Equals
    /// compares order.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      foreach(global::FrameWork.Data.Switcher.input_settings_ui.Types.physical_input_type i in physical_)
        hash ^= i.GetHashCode();
      foreach(global::FrameWork.Data.Switcher.input_settings_ui.Types.simulated_input_type i in simulated_)
        hash ^= i.GetHashCode();
      if (hasHotspotsEnabled) hash ^= hotspotsEnabled_.GetHashCode();
      return hash;
    }
    
    /// <summary>
    /// Lists must match in length and element by element, in order, and the flag must match in
    /// presence and, when present, in value.
    /// </summary>
    public override bool Equals(object obj) {
      input_settings_ui other = obj as input_settings_ui;
      if (other == null) return false;
      if(physical_.Count != other.physical_.Count) return false;
      for (int ix=0; ix < physical_.Count; ix++)
        if(!physical_[ix].Equals(other.physical_[ix])) return false;
      if(simulated_.Count != other.simulated_.Count) return false;
      for (int ix=0; ix < simulated_.Count; ix++)
        if(!simulated_[ix].Equals(other.simulated_[ix])) return false;
      if (hasHotspotsEnabled != other.hasHotspotsEnabled || (hasHotspotsEnabled && !hotspotsEnabled_.Equals(other.hotspotsEnabled_))) return false;
      return true;
    }
    
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("physical", physical_, writer);
      PrintField("simulated", simulated_, writer);
      PrintField("hotspots_enabled", hasHotspotsEnabled, hotspotsEnabled_, writer);
    }
    
    public static input_settings_ui ParseFrom(pb::ByteString data) {
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    public static input_settings_ui ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    public static input_settings_ui ParseFrom(byte[] data) {
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    public static input_settings_ui ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    public static input_settings_ui ParseFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeFrom(input).BuildParsed();
    }
    public static input_settings_ui ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }
    public static input_settings_ui ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    public static input_settings_ui ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
    }
    public static input_settings_ui ParseFrom(pb::ICodedInputStream input) {
      return CreateBuilder().MergeFrom(input).BuildParsed();
    }
    public static input_settings_ui ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }
    /// <summary>
    /// Freezes both repeated fields; the flag needs no freezing.
    /// </summary>
    private input_settings_ui MakeReadOnly() {
      physical_.MakeReadOnly();
      simulated_.MakeReadOnly();
      return this;
    }
    
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(input_settings_ui prototype) {
      return new Builder(prototype);
    }
    
    /// <summary>
    /// Runs SwitcherInputSettingsUI's static initialization before the root type is first used.
    /// </summary>
    static input_settings_ui() {
      object.ReferenceEquals(global::FrameWork.Data.Switcher.SwitcherInputSettingsUI.Descriptor, null);
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class Builder : pb::GeneratedBuilderLite<input_settings_ui, Builder> {
      private bool resultIsReadOnly;
      private input_settings_ui result;
      
      protected override Builder ThisBuilder {
        get { return this; }
      }
      
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(input_settings_ui cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }
      
      /// <summary>
      /// The copy starts with empty, unfrozen lists, and the merge appends the original's entries
      /// to them, leaving the frozen lists of the original as they were.
      /// </summary>
      private input_settings_ui PrepareBuilder() {
        if (resultIsReadOnly) {
          input_settings_ui original = result;
          result = new input_settings_ui();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }
      
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      
      protected override input_settings_ui MessageBeingBuilt {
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
      
      public override input_settings_ui DefaultInstanceForType {
        get { return global::FrameWork.Data.Switcher.input_settings_ui.DefaultInstance; }
      }
      
      /// <summary>
      /// Marks result shared and returns it after freezing both lists; a later write through this
      /// builder copies first.
      /// </summary>
      public override input_settings_ui BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is input_settings_ui) {
          return MergeFrom((input_settings_ui) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      /// <summary>
      /// Lists are appended and the flag is overwritten when present. Example: this builder has one
      /// physical input and other has two physical inputs and a flag of false; afterwards there are
      /// three physical inputs and the flag reads false.
      /// </summary>
      public override Builder MergeFrom(input_settings_ui other) {
        if (other == global::FrameWork.Data.Switcher.input_settings_ui.DefaultInstance) return this;
        PrepareBuilder();
        if (other.physical_.Count != 0) {
          result.physical_.Add(other.physical_);
        }
        if (other.simulated_.Count != 0) {
          result.simulated_.Add(other.simulated_);
        }
        if (other.HasHotspotsEnabled) {
          HotspotsEnabled = other.HotspotsEnabled;
        }
        return this;
      }
      
      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      /// <summary>
      /// Top-level parse loop: tag 802 adds a physical input, 810 a simulated input and 816 sets
      /// the flag; anything else goes to ParseUnknownField.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
        if(tag == 0 && field_name != null) {
          int field_ordinal = global::System.Array.BinarySearch(_inputSettingsUiFieldNames, field_name, global::System.StringComparer.Ordinal);
          if(field_ordinal >= 0)
            tag = _inputSettingsUiFieldTags[field_ordinal];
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
              // Each occurrence of tag 802 is parsed as a physical input and appended, so inputs
              // keep the order in which they appear in the stream.
              input.ReadMessageArray(tag, field_name, result.physical_, global::FrameWork.Data.Switcher.input_settings_ui.Types.physical_input_type.DefaultInstance, extensionRegistry);
              break;
            }
            case 810: {
              input.ReadMessageArray(tag, field_name, result.simulated_, global::FrameWork.Data.Switcher.input_settings_ui.Types.simulated_input_type.DefaultInstance, extensionRegistry);
              break;
            }
            case 816: {
              // A flag read from the wire replaces the default of true; a false on the wire sets
              // the field present with the value false.
              result.hasHotspotsEnabled = input.ReadBool(ref result.hotspotsEnabled_);
              break;
            }
          }
        }
        
        return this;
      }
      
      
      /// <summary>
      /// Returns the builder's own writable list after any copy; PhysicalCount and GetPhysical read
      /// without copying.
      /// </summary>
      public pbc::IPopsicleList<global::FrameWork.Data.Switcher.input_settings_ui.Types.physical_input_type> PhysicalList {
        get { return PrepareBuilder().physical_; }
      }
      public int PhysicalCount {
        get { return result.PhysicalCount; }
      }
      public global::FrameWork.Data.Switcher.input_settings_ui.Types.physical_input_type GetPhysical(int index) {
        return result.GetPhysical(index);
      }
      /// <summary>
      /// Replaces one physical input at an existing index; null is rejected before the copy.
      /// </summary>
      public Builder SetPhysical(int index, global::FrameWork.Data.Switcher.input_settings_ui.Types.physical_input_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.physical_[index] = value;
        return this;
      }
      public Builder SetPhysical(int index, global::FrameWork.Data.Switcher.input_settings_ui.Types.physical_input_type.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.physical_[index] = builderForValue.Build();
        return this;
      }
      public Builder AddPhysical(global::FrameWork.Data.Switcher.input_settings_ui.Types.physical_input_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.physical_.Add(value);
        return this;
      }
      public Builder AddPhysical(global::FrameWork.Data.Switcher.input_settings_ui.Types.physical_input_type.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.physical_.Add(builderForValue.Build());
        return this;
      }
      /// <summary>
      /// Appends every element of values, in order, after the current entries.
      /// </summary>
      public Builder AddRangePhysical(scg::IEnumerable<global::FrameWork.Data.Switcher.input_settings_ui.Types.physical_input_type> values) {
        PrepareBuilder();
        result.physical_.Add(values);
        return this;
      }
      /// <summary>
      /// Empties the builder's own list after any copy; a root built earlier keeps its physical
      /// inputs.
      /// </summary>
      public Builder ClearPhysical() {
        PrepareBuilder();
        result.physical_.Clear();
        return this;
      }
      
      /// <summary>
      /// Returns the builder's own writable simulated list after any copy.
      /// </summary>
      public pbc::IPopsicleList<global::FrameWork.Data.Switcher.input_settings_ui.Types.simulated_input_type> SimulatedList {
        get { return PrepareBuilder().simulated_; }
      }
      public int SimulatedCount {
        get { return result.SimulatedCount; }
      }
      public global::FrameWork.Data.Switcher.input_settings_ui.Types.simulated_input_type GetSimulated(int index) {
        return result.GetSimulated(index);
      }
      /// <summary>
      /// Replaces one simulated input at an existing index; null is rejected.
      /// </summary>
      public Builder SetSimulated(int index, global::FrameWork.Data.Switcher.input_settings_ui.Types.simulated_input_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.simulated_[index] = value;
        return this;
      }
      public Builder SetSimulated(int index, global::FrameWork.Data.Switcher.input_settings_ui.Types.simulated_input_type.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.simulated_[index] = builderForValue.Build();
        return this;
      }
      public Builder AddSimulated(global::FrameWork.Data.Switcher.input_settings_ui.Types.simulated_input_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.simulated_.Add(value);
        return this;
      }
      public Builder AddSimulated(global::FrameWork.Data.Switcher.input_settings_ui.Types.simulated_input_type.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.simulated_.Add(builderForValue.Build());
        return this;
      }
      public Builder AddRangeSimulated(scg::IEnumerable<global::FrameWork.Data.Switcher.input_settings_ui.Types.simulated_input_type> values) {
        PrepareBuilder();
        result.simulated_.Add(values);
        return this;
      }
      /// <summary>
      /// Empties the builder's simulated list; earlier built roots keep their entries.
      /// </summary>
      public Builder ClearSimulated() {
        PrepareBuilder();
        result.simulated_.Clear();
        return this;
      }
      
      /// <summary>
      /// Reports presence only; HotspotsEnabled reads true even while this is false.
      /// </summary>
      public bool HasHotspotsEnabled {
        get { return result.hasHotspotsEnabled; }
      }
      public bool HotspotsEnabled {
        get { return result.HotspotsEnabled; }
        set { SetHotspotsEnabled(value); }
      }
      /// <summary>
      /// Marks the flag present, so even a value of true is written, costing 3 bytes.
      /// </summary>
      public Builder SetHotspotsEnabled(bool value) {
        PrepareBuilder();
        result.hasHotspotsEnabled = true;
        result.hotspotsEnabled_ = value;
        return this;
      }
      /// <summary>
      /// Clears presence and puts the value back to its default of true, not false.
      /// </summary>
      public Builder ClearHotspotsEnabled() {
        PrepareBuilder();
        result.hasHotspotsEnabled = false;
        result.hotspotsEnabled_ = true;
        return this;
      }
    }
  }
  
  #endregion
  
}

#pragma warning restore 1591, 0879, 0612
