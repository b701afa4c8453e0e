/*
 * Holds a settings message with a 64-bit integer, a flag, two repeated sub-message lists and two
 * optional sub-messages, and encodes it with the Google.ProtocolBuffers lite runtime. Message
 * instances are read-only, and all changes go through Builder. Builder shares its starting message
 * until the first write, then copies it in PrepareBuilder, and freezes it again in BuildPartial.
 * Parsing goes from ParseFrom through Builder.MergeFrom, which dispatches on each wire tag into
 * the result's fields, and then through BuildParsed. Writing first computes and caches the encoded
 * size, then emits the present fields in ascending field-number order.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;

namespace FrameWork.Data.Switcher
{
    public sealed partial class display_settings : pb::GeneratedMessageLite<display_settings, display_settings.Builder> {
      /// <summary>
      /// Shared empty message returned by DefaultInstance and used by every new Builder as its
      /// starting point; MakeReadOnly freezes its lists so nothing can be added to this shared
      /// object.
      /// </summary>
      private static readonly display_settings defaultInstance = new display_settings().MakeReadOnly();
      /// <summary>
      /// Proto field names in ordinal sort order, which Array.BinarySearch in MergeFrom requires;
      /// each name is paired by index with the tag in the next array, and WriteTo picks names by
      /// position, e.g. field_names[1] is hwnd_to_use.
      /// </summary>
      private static readonly string[] _displaySettingsFieldNames = new string[] { "developper_mode", "hwnd_to_use", "scopes", "switcher_windows", "window_procamps", "windows" };
      /// <summary>
      /// Each tag is (field number &lt;&lt; 3) | wire type: hwnd_to_use gives 100&lt;&lt;3|0 = 800,
      /// developper_mode gives 105&lt;&lt;3|0 = 840, and windows gives 110&lt;&lt;3|2 = 882 because
      /// messages are length-delimited (wire type 2).
      /// </summary>
      private static readonly uint[] _displaySettingsFieldTags = new uint[] { 840, 800, 1602, 3202, 2402, 882 };
      /// <summary>
      /// Field numbers written to the wire; the case labels in Builder.MergeFrom use the tags
      /// derived from them.
      /// </summary>
      public const int HwndToUseFieldNumber = 100;
      /// <summary>
      /// Presence flag, needed because the value field alone cannot tell an unset field from one
      /// explicitly set to 0.
      /// </summary>
      private bool hasHwndToUse;
      private long hwndToUse_;
      public const int DevelopperModeFieldNumber = 105;
      private bool hasDevelopperMode;
      private bool developperMode_;
      public const int WindowsFieldNumber = 110;
      /// <summary>
      /// Repeated field that starts empty for each instance and becomes read-only when MakeReadOnly
      /// freezes the message.
      /// </summary>
      private pbc::PopsicleList<global::FrameWork.Data.Switcher.display_settings.Types.video_source_type> windows_ = new pbc::PopsicleList<global::FrameWork.Data.Switcher.display_settings.Types.video_source_type>();
      public const int ScopesFieldNumber = 200;
      private bool hasScopes;
      /// <summary>
      /// Stays null until set; the Scopes getter substitutes the nested type's default instance for
      /// null.
      /// </summary>
      private global::FrameWork.Data.Switcher.display_settings.Types.scopes_visual_type scopes_;
      public const int WindowProcampsFieldNumber = 300;
      private pbc::PopsicleList<global::FrameWork.Data.Switcher.input_settings.Types.procamp_type> windowProcamps_ = new pbc::PopsicleList<global::FrameWork.Data.Switcher.input_settings.Types.procamp_type>();
      public const int SwitcherWindowsFieldNumber = 400;
      private bool hasSwitcherWindows;
      private global::FrameWork.Data.Switcher.display_settings.Types.switcher_windows_type switcherWindows_;
      /// <summary>
      /// Cached result of SerializedSize; -1 means it has not been computed yet.
      /// </summary>
      private int memoizedSerializedSize = -1;
      
      /// <summary>
      /// Private, so instances come only from the static default and from Builder.
      /// </summary>
      private display_settings() {}
      
      public static display_settings DefaultInstance {
        get { return defaultInstance; }
      }
      
      public override display_settings DefaultInstanceForType {
        get { return DefaultInstance; }
      }
      
      protected override display_settings ThisMessage {
        get { return this; }
      }

      public bool HasHwndToUse {
        get { return hasHwndToUse; }
      }
      /// <summary>
      /// Reads 0 when the field is unset; use HasHwndToUse to tell that apart from an explicit 0.
      /// </summary>
      public long HwndToUse {
        get { return hwndToUse_; }
      }

      public bool HasDevelopperMode {
        get { return hasDevelopperMode; }
      }
      public bool DevelopperMode {
        get { return developperMode_; }
      }

      /// <summary>
      /// Hands out the internal list itself, which is read-only once the message has been frozen.
      /// </summary>
      public scg::IList<global::FrameWork.Data.Switcher.display_settings.Types.video_source_type> WindowsList {
        get { return windows_; }
      }
      public int WindowsCount {
        get { return windows_.Count; }
      }
      /// <summary>
      /// index must lie in 0..WindowsCount-1.
      /// </summary>
      public global::FrameWork.Data.Switcher.display_settings.Types.video_source_type GetWindows(int index) {
        return windows_[index];
      }

      public bool HasScopes {
        get { return hasScopes; }
      }
      public global::FrameWork.Data.Switcher.display_settings.Types.scopes_visual_type Scopes {
        // Never null: when unset it returns scopes_visual_type.DefaultInstance, so presence must
        // be checked with HasScopes.
        get { return scopes_ ?? global::FrameWork.Data.Switcher.display_settings.Types.scopes_visual_type.DefaultInstance; }
      }

      public scg::IList<global::FrameWork.Data.Switcher.input_settings.Types.procamp_type> WindowProcampsList {
        get { return windowProcamps_; }
      }
      public int WindowProcampsCount {
        get { return windowProcamps_.Count; }
      }
      public global::FrameWork.Data.Switcher.input_settings.Types.procamp_type GetWindowProcamps(int index) {
        return windowProcamps_[index];
      }

      public bool HasSwitcherWindows {
        get { return hasSwitcherWindows; }
      }
      public global::FrameWork.Data.Switcher.display_settings.Types.switcher_windows_type SwitcherWindows {
        // Never null: when unset it returns switcher_windows_type.DefaultInstance, so presence
        // must be checked with HasSwitcherWindows.
        get { return switcherWindows_ ?? global::FrameWork.Data.Switcher.display_settings.Types.switcher_windows_type.DefaultInstance; }
      }
      
      /// <summary>
      /// Nothing is checked here, so every instance reports itself initialized.
      /// </summary>
      public override bool IsInitialized {
        get {
          return true;
        }
      }
      
      /// <summary>
      /// Emits one field-number/value pair per present field, in ascending field-number order (100,
      /// 105, 110, 200, 300, 400); unset optionals and empty lists write nothing.
      /// </summary>
      public override void WriteTo(pb::ICodedOutputStream output) {
        // Reading SerializedSize fills memoizedSerializedSize before any bytes go out; the local
        // itself is not used afterwards.
        int size = SerializedSize;
        string[] field_names = _displaySettingsFieldNames;
        if (hasHwndToUse) {
          // The binary encoding uses the number 100, while the name field_names[1] ("hwnd_to_use")
          // serves streams that write by field name.
          output.WriteInt64(100, field_names[1], HwndToUse);
        }
        if (hasDevelopperMode) {
          output.WriteBool(105, field_names[0], DevelopperMode);
        }
        if (windows_.Count > 0) {
          // Each list element goes out as its own length-delimited entry under field 110.
          output.WriteMessageArray(110, field_names[5], windows_);
        }
        if (hasScopes) {
          output.WriteMessage(200, field_names[2], Scopes);
        }
        if (windowProcamps_.Count > 0) {
          output.WriteMessageArray(300, field_names[4], windowProcamps_);
        }
        if (hasSwitcherWindows) {
          output.WriteMessage(400, field_names[3], SwitcherWindows);
        }
      }
      
      /// <summary>
      /// Sums the encoded size of every present field and caches it. Example: with only hwnd_to_use
      /// = 5 set, tag 800 takes a 2-byte varint and the value 5 takes 1 byte, so the total is 3.
      /// </summary>
      public override int SerializedSize {
        get {
          int size = memoizedSerializedSize;
          // Once computed, the cached value is returned and the sum is skipped.
          if (size != -1) return size;
          
          size = 0;
          if (hasHwndToUse) {
            size += pb::CodedOutputStream.ComputeInt64Size(100, HwndToUse);
          }
          if (hasDevelopperMode) {
            size += pb::CodedOutputStream.ComputeBoolSize(105, DevelopperMode);
          }
          // Each element costs its tag, its length prefix and its own encoded size; an empty list
          // adds 0.
          foreach (global::FrameWork.Data.Switcher.display_settings.Types.video_source_type element in WindowsList) {
            size += pb::CodedOutputStream.ComputeMessageSize(110, element);
          }
          if (hasScopes) {
            size += pb::CodedOutputStream.ComputeMessageSize(200, Scopes);
          }
          foreach (global::FrameWork.Data.Switcher.input_settings.Types.procamp_type element in WindowProcampsList) {
            size += pb::CodedOutputStream.ComputeMessageSize(300, element);
          }
          if (hasSwitcherWindows) {
            size += pb::CodedOutputStream.ComputeMessageSize(400, SwitcherWindows);
          }
          memoizedSerializedSize = size;
          return size;
        }
      }
      
      /// <summary>
      /// Starts from the type's hash and XORs in the hash of each present field and each list
      /// element. XOR ignores order, so lists holding the same elements in a different order hash
      /// alike, while Equals still tells them apart.
      /// </summary>
      public override int GetHashCode() {
        int hash = GetType().GetHashCode();
        if (hasHwndToUse) hash ^= HwndToUse.GetHashCode();
        if (hasDevelopperMode) hash ^= DevelopperMode.GetHashCode();
        foreach(var i in windows_)
          hash ^= i.GetHashCode();
        if (hasScopes) hash ^= Scopes.GetHashCode();
        foreach(var i in windowProcamps_)
          hash ^= i.GetHashCode();
        if (hasSwitcherWindows) hash ^= SwitcherWindows.GetHashCode();
        return hash;
      }
      
      /// <summary>
      /// Two messages are equal only if the presence flags match, the values of present fields are
      /// equal, and both lists have the same length with equal elements in the same order.
      /// </summary>
      public override bool Equals(object obj) {
        display_settings other = obj as display_settings;
        if (other == null) return false;
        // Presence is compared first, and the value only when set, so an unset field and a field
        // explicitly set to 0 are not equal.
        if (hasHwndToUse != other.hasHwndToUse || (hasHwndToUse && !HwndToUse.Equals(other.HwndToUse))) return false;
        if (hasDevelopperMode != other.hasDevelopperMode || (hasDevelopperMode && !DevelopperMode.Equals(other.DevelopperMode))) return false;
        // Lists are compared by count first, then element by element with the elements' own
        // Equals.
        if(windows_.Count != other.windows_.Count) return false;
        for(int ix=0; ix < windows_.Count; ix++)
          if(!windows_[ix].Equals(other.windows_[ix])) return false;
        if (hasScopes != other.hasScopes || (hasScopes && !Scopes.Equals(other.Scopes))) return false;
        if(windowProcamps_.Count != other.windowProcamps_.Count) return false;
        for(int ix=0; ix < windowProcamps_.Count; ix++)
          if(!windowProcamps_[ix].Equals(other.windowProcamps_[ix])) return false;
        if (hasSwitcherWindows != other.hasSwitcherWindows || (hasSwitcherWindows && !SwitcherWindows.Equals(other.SwitcherWindows))) return false;
        return true;
      }
      
      /// <summary>
      /// Prints the fields in field-number order under their proto names, passing each presence
      /// flag so the helper can tell set from unset fields.
      /// </summary>
      public override void PrintTo(global::System.IO.TextWriter writer) {
        PrintField("hwnd_to_use", hasHwndToUse, HwndToUse, writer);
        PrintField("developper_mode", hasDevelopperMode, DevelopperMode, writer);
        PrintField("windows", windows_, writer);
        PrintField("scopes", hasScopes, Scopes, writer);
        PrintField("window_procamps", windowProcamps_, writer);
        PrintField("switcher_windows", hasSwitcherWindows, SwitcherWindows, writer);
      }
      
      #region MessageLite Methods
      /// <summary>
      /// Every ParseFrom overload follows the same path: a fresh builder, MergeFrom on the input,
      /// then BuildParsed to get a frozen message.
      /// </summary>
      public static display_settings ParseFrom(pb::ByteString data) {
        return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
      }
      public static display_settings ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
        return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
      }
      public static display_settings ParseFrom(byte[] data) {
        return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
      }
      public static display_settings ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
        return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
      }
      public static display_settings ParseFrom(global::System.IO.Stream input) {
        return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
      }
      public static display_settings ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
        return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
      }
      /// <summary>
      /// The delimited variants read a length prefix before the message, so several messages can
      /// follow one another in a single stream.
      /// </summary>
      public static display_settings ParseDelimitedFrom(global::System.IO.Stream input) {
        return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
      }
      public static display_settings ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
        return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
      }
      public static display_settings ParseFrom(pb::ICodedInputStream input) {
        return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
      }
      public static display_settings ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
      }
      #endregion

      #region Lite runtime methods
      /// <summary>
      /// Freezes both lists and returns this. It is called on the static default and by
      /// BuildPartial, and after that only a copy made by Builder changes any field.
      /// </summary>
      private display_settings MakeReadOnly() {
        windows_.MakeReadOnly();
        windowProcamps_.MakeReadOnly();
        return this;
      }
      #endregion

      public static Builder CreateBuilder() { return new Builder(); }
      /// <summary>
      /// The new builder shares this instance rather than copying it; the first write through the
      /// builder makes the copy in PrepareBuilder.
      /// </summary>
      public override Builder ToBuilder() { return CreateBuilder(this); }
      public override Builder CreateBuilderForType() { return new Builder(); }
      public static Builder CreateBuilder(display_settings prototype) {
        return new Builder(prototype);
      }
      static display_settings() {
        // Reads SwitcherDisplaySettings.Descriptor so that class's static setup runs before this
        // type is used; the comparison result is discarded.
        object.ReferenceEquals(global::FrameWork.Data.Switcher.SwitcherDisplaySettings.Descriptor, null);
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed partial class Builder : pb::GeneratedBuilderLite<display_settings, Builder> {
        /// <summary>
        /// True while result is shared (the default instance, a prototype, or a message already
        /// returned by BuildPartial); any write must copy it first.
        /// </summary>
        private bool resultIsReadOnly;
        private display_settings result;
        
        protected override Builder ThisBuilder {
          get { return this; }
        }
        
        /// <summary>
        /// Starts by sharing the default instance, so no allocation happens until the first write.
        /// </summary>
        public Builder() {
          result = DefaultInstance;
          resultIsReadOnly = true;
        }
        internal Builder(display_settings cloneFrom) {
          result = cloneFrom;
          resultIsReadOnly = true;
        }
        
        /// <summary>
        /// Copy-on-write: on the first write after sharing, replaces result with a fresh instance
        /// and merges the old contents into it. The nested MergeFrom calls back here, but the flag
        /// is already false by then, so there is no recursion. Every mutator calls this first, so a
        /// shared message is never changed.
        /// </summary>
        private display_settings PrepareBuilder() {
          if (resultIsReadOnly) {
            display_settings original = result;
            result = new display_settings();
            resultIsReadOnly = false;
            MergeFrom(original);
          }
          return result;
        }
        
        public override bool IsInitialized {
          get { return result.IsInitialized; }
        }
        
        protected override display_settings MessageBeingBuilt {
          get { return PrepareBuilder(); }
        }
        
        /// <summary>
        /// Drops all contents by going back to the shared default instead of resetting each field.
        /// </summary>
        public override Builder Clear() {
          result = DefaultInstance;
          resultIsReadOnly = true;
          return this;
        }
        
        /// <summary>
        /// A shared result stays shared by the clone; a private result is copied through MergeFrom,
        /// so the two builders never hold the same mutable message.
        /// </summary>
        public override Builder Clone() {
          if (resultIsReadOnly) {
            return new Builder(result);
          } else {
            return new Builder().MergeFrom(result);
          }
        }
        
        public override display_settings DefaultInstanceForType {
          get { return global::FrameWork.Data.Switcher.display_settings.DefaultInstance; }
        }
        
        /// <summary>
        /// Freezes and returns result but keeps it marked read-only, so later writes through this
        /// builder copy first and never reach the returned message. An already shared result is
        /// returned as is.
        /// </summary>
        public override display_settings BuildPartial() {
          if (resultIsReadOnly) {
            return result;
          }
          resultIsReadOnly = true;
          return result.MakeReadOnly();
        }
        
        /// <summary>
        /// Same-type messages take the typed merge below; any other message is passed to the base
        /// implementation.
        /// </summary>
        public override Builder MergeFrom(pb::IMessageLite other) {
          if (other is display_settings) {
            return MergeFrom((display_settings) other);
          } else {
            base.MergeFrom(other);
            return this;
          }
        }
        
        /// <summary>
        /// Follows protobuf merge rules: scalars set in other overwrite, lists are appended, and
        /// sub-messages are merged field by field. Example: windows [a] merged with other's [b, c]
        /// becomes [a, b, c].
        /// </summary>
        public override Builder MergeFrom(display_settings other) {
          // Merging the empty shared default changes nothing, so it returns before PrepareBuilder
          // can make a needless copy.
          if (other == global::FrameWork.Data.Switcher.display_settings.DefaultInstance) return this;
          PrepareBuilder();
          if (other.HasHwndToUse) {
            HwndToUse = other.HwndToUse;
          }
          if (other.HasDevelopperMode) {
            DevelopperMode = other.DevelopperMode;
          }
          if (other.windows_.Count != 0) {
            // Appends other's elements after the existing ones.
            result.windows_.Add(other.windows_);
          }
          if (other.HasScopes) {
            // Merges into any existing scopes value instead of replacing it.
            MergeScopes(other.Scopes);
          }
          if (other.windowProcamps_.Count != 0) {
            result.windowProcamps_.Add(other.windowProcamps_);
          }
          if (other.HasSwitcherWindows) {
            MergeSwitcherWindows(other.SwitcherWindows);
          }
          return this;
        }
        
        public override Builder MergeFrom(pb::ICodedInputStream input) {
          return MergeFrom(input, pb::ExtensionRegistry.Empty);
        }
        
        /// <summary>
        /// Reads fields until the input ends or an end-group tag appears. Repeated occurrences act
        /// as a merge: scalars keep the last value, list entries are appended, and message fields
        /// merge into what is already there.
        /// </summary>
        public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          PrepareBuilder();
          uint tag;
          string field_name;
          while (input.ReadTag(out tag, out field_name)) {
            // A zero tag with a name comes from input read by field name; the name is mapped to
            // its wire tag through the sorted array, e.g. "scopes" is found at index 2 and gives
            // 1602. Unknown names go to ParseUnknownField and the loop moves on.
            if(tag == 0 && field_name != null) {
              int field_ordinal = global::System.Array.BinarySearch(_displaySettingsFieldNames, field_name, global::System.StringComparer.Ordinal);
              if(field_ordinal >= 0)
                tag = _displaySettingsFieldTags[field_ordinal];
              else {
                ParseUnknownField(input, extensionRegistry, tag, field_name);
                continue;
              }
            }
            switch (tag) {
              case 0: {
                // A zero tag with no name is not a valid field, so parsing stops with
                // InvalidProtocolBufferException.
                throw pb::InvalidProtocolBufferException.InvalidTag();
              }
              default: {
                // An end-group tag ends this message when it was read as a group, so control
                // returns to the enclosing reader.
                if (pb::WireFormat.IsEndGroupTag(tag)) {
                  return this;
                }
                // Tags this message does not know are passed to ParseUnknownField instead of
                // failing.
                ParseUnknownField(input, extensionRegistry, tag, field_name);
                break;
              }
              case 800: {
                // ReadInt64 fills the field by ref, and its return value becomes the presence
                // flag.
                result.hasHwndToUse = input.ReadInt64(ref result.hwndToUse_);
                break;
              }
              case 840: {
                result.hasDevelopperMode = input.ReadBool(ref result.developperMode_);
                break;
              }
              case 882: {
                // Appends the decoded entries to the list, using the element type's default
                // instance as the parsing prototype.
                input.ReadMessageArray(tag, field_name, result.windows_, global::FrameWork.Data.Switcher.display_settings.Types.video_source_type.DefaultInstance, extensionRegistry);
                break;
              }
              case 1602: {
                // Starts from the current scopes when present, so a second occurrence of field 200
                // merges into the first instead of replacing it.
                global::FrameWork.Data.Switcher.display_settings.Types.scopes_visual_type.Builder subBuilder = global::FrameWork.Data.Switcher.display_settings.Types.scopes_visual_type.CreateBuilder();
                if (result.hasScopes) {
                  subBuilder.MergeFrom(Scopes);
                }
                input.ReadMessage(subBuilder, extensionRegistry);
                // Stored through the Scopes setter, which also sets hasScopes.
                Scopes = subBuilder.BuildPartial();
                break;
              }
              case 2402: {
                input.ReadMessageArray(tag, field_name, result.windowProcamps_, global::FrameWork.Data.Switcher.input_settings.Types.procamp_type.DefaultInstance, extensionRegistry);
                break;
              }
              case 3202: {
                // Same merge-on-repeat handling as scopes, for field 400.
                global::FrameWork.Data.Switcher.display_settings.Types.switcher_windows_type.Builder subBuilder = global::FrameWork.Data.Switcher.display_settings.Types.switcher_windows_type.CreateBuilder();
                if (result.hasSwitcherWindows) {
                  subBuilder.MergeFrom(SwitcherWindows);
                }
                input.ReadMessage(subBuilder, extensionRegistry);
                SwitcherWindows = subBuilder.BuildPartial();
                break;
              }
            }
          }
          
          return this;
        }
        
        
        /// <summary>
        /// Builder getters read result directly without PrepareBuilder, so reads never copy a
        /// shared message.
        /// </summary>
        public bool HasHwndToUse {
          get { return result.hasHwndToUse; }
        }
        public long HwndToUse {
          get { return result.HwndToUse; }
          set { SetHwndToUse(value); }
        }
        /// <summary>
        /// Marks the field present even when value is the default 0, so it is then serialised.
        /// </summary>
        public Builder SetHwndToUse(long value) {
          PrepareBuilder();
          result.hasHwndToUse = true;
          result.hwndToUse_ = value;
          return this;
        }
        /// <summary>
        /// Resets the field to unset and 0L, so it is left out of the output.
        /// </summary>
        public Builder ClearHwndToUse() {
          PrepareBuilder();
          result.hasHwndToUse = false;
          result.hwndToUse_ = 0L;
          return this;
        }
        
        public bool HasDevelopperMode {
          get { return result.hasDevelopperMode; }
        }
        public bool DevelopperMode {
          get { return result.DevelopperMode; }
          set { SetDevelopperMode(value); }
        }
        public Builder SetDevelopperMode(bool value) {
          PrepareBuilder();
          result.hasDevelopperMode = true;
          result.developperMode_ = value;
          return this;
        }
        public Builder ClearDevelopperMode() {
          PrepareBuilder();
          result.hasDevelopperMode = false;
          result.developperMode_ = false;
          return this;
        }
        
        /// <summary>
        /// Returns the live list after the copy-on-write step, so edits to it go straight into the
        /// message being built. A reference kept from before BuildPartial points into the frozen
        /// message.
        /// </summary>
        public pbc::IPopsicleList<global::FrameWork.Data.Switcher.display_settings.Types.video_source_type> WindowsList {
          get { return PrepareBuilder().windows_; }
        }
        public int WindowsCount {
          // Read-only access, so no copy is made.
          get { return result.WindowsCount; }
        }
        public global::FrameWork.Data.Switcher.display_settings.Types.video_source_type GetWindows(int index) {
          return result.GetWindows(index);
        }
        /// <summary>
        /// Replaces an existing position, so index must be below WindowsCount; null is rejected
        /// before any copy is made.
        /// </summary>
        public Builder SetWindows(int index, global::FrameWork.Data.Switcher.display_settings.Types.video_source_type value) {
          pb::ThrowHelper.ThrowIfNull(value, "value");
          PrepareBuilder();
          result.windows_[index] = value;
          return this;
        }
        public Builder SetWindows(int index, global::FrameWork.Data.Switcher.display_settings.Types.video_source_type.Builder builderForValue) {
          pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
          PrepareBuilder();
          result.windows_[index] = builderForValue.Build();
          return this;
        }
        public Builder AddWindows(global::FrameWork.Data.Switcher.display_settings.Types.video_source_type value) {
          pb::ThrowHelper.ThrowIfNull(value, "value");
          PrepareBuilder();
          result.windows_.Add(value);
          return this;
        }
        public Builder AddWindows(global::FrameWork.Data.Switcher.display_settings.Types.video_source_type.Builder builderForValue) {
          pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
          PrepareBuilder();
          result.windows_.Add(builderForValue.Build());
          return this;
        }
        /// <summary>
        /// Appends every item of values in enumeration order after the current elements.
        /// </summary>
        public Builder AddRangeWindows(scg::IEnumerable<global::FrameWork.Data.Switcher.display_settings.Types.video_source_type> values) {
          PrepareBuilder();
          result.windows_.Add(values);
          return this;
        }
        /// <summary>
        /// Empties only the list of the builder's own copy; messages already built keep their
        /// elements.
        /// </summary>
        public Builder ClearWindows() {
          PrepareBuilder();
          result.windows_.Clear();
          return this;
        }
        
        public bool HasScopes {
          get { return result.hasScopes; }
        }
        public global::FrameWork.Data.Switcher.display_settings.Types.scopes_visual_type Scopes {
          get { return result.Scopes; }
          set { SetScopes(value); }
        }
        /// <summary>
        /// Rejects null, because an unset field is expressed through ClearScopes rather than a null
        /// value.
        /// </summary>
        public Builder SetScopes(global::FrameWork.Data.Switcher.display_settings.Types.scopes_visual_type value) {
          pb::ThrowHelper.ThrowIfNull(value, "value");
          PrepareBuilder();
          result.hasScopes = true;
          result.scopes_ = value;
          return this;
        }
        public Builder SetScopes(global::FrameWork.Data.Switcher.display_settings.Types.scopes_visual_type.Builder builderForValue) {
          pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
          PrepareBuilder();
          result.hasScopes = true;
          result.scopes_ = builderForValue.Build();
          return this;
        }
        /// <summary>
        /// If scopes already holds a non-default value, value is merged into it field by field
        /// through a new builder; otherwise value simply becomes the field. Example: existing with
        /// field A set merged with value with field B set gives both A and B.
        /// </summary>
        public Builder MergeScopes(global::FrameWork.Data.Switcher.display_settings.Types.scopes_visual_type value) {
          pb::ThrowHelper.ThrowIfNull(value, "value");
          PrepareBuilder();
          if (result.hasScopes &&
              result.scopes_ != global::FrameWork.Data.Switcher.display_settings.Types.scopes_visual_type.DefaultInstance) {
            result.scopes_ = global::FrameWork.Data.Switcher.display_settings.Types.scopes_visual_type.CreateBuilder(result.scopes_).MergeFrom(value).BuildPartial();
          } else {
            result.scopes_ = value;
          }
          result.hasScopes = true;
          return this;
        }
        /// <summary>
        /// Unsets the field and nulls the reference; the Scopes getter then returns the default
        /// instance.
        /// </summary>
        public Builder ClearScopes() {
          PrepareBuilder();
          result.hasScopes = false;
          result.scopes_ = null;
          return this;
        }
        
        /// <summary>
        /// Live list of the builder's copy, with the same copy-on-write rules as WindowsList.
        /// </summary>
        public pbc::IPopsicleList<global::FrameWork.Data.Switcher.input_settings.Types.procamp_type> WindowProcampsList {
          get { return PrepareBuilder().windowProcamps_; }
        }
        public int WindowProcampsCount {
          get { return result.WindowProcampsCount; }
        }
        public global::FrameWork.Data.Switcher.input_settings.Types.procamp_type GetWindowProcamps(int index) {
          return result.GetWindowProcamps(index);
        }
        /// <summary>
        /// index must be below WindowProcampsCount; null is rejected before copying.
        /// </summary>
        public Builder SetWindowProcamps(int index, global::FrameWork.Data.Switcher.input_settings.Types.procamp_type value) {
          pb::ThrowHelper.ThrowIfNull(value, "value");
          PrepareBuilder();
          result.windowProcamps_[index] = value;
          return this;
        }
        public Builder SetWindowProcamps(int index, global::FrameWork.Data.Switcher.input_settings.Types.procamp_type.Builder builderForValue) {
          pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
          PrepareBuilder();
          result.windowProcamps_[index] = builderForValue.Build();
          return this;
        }
        public Builder AddWindowProcamps(global::FrameWork.Data.Switcher.input_settings.Types.procamp_type value) {
          pb::ThrowHelper.ThrowIfNull(value, "value");
          PrepareBuilder();
          result.windowProcamps_.Add(value);
          return this;
        }
        public Builder AddWindowProcamps(global::FrameWork.Data.Switcher.input_settings.Types.procamp_type.Builder builderForValue) {
          pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
          PrepareBuilder();
          result.windowProcamps_.Add(builderForValue.Build());
          return this;
        }
        /// <summary>
        /// Appends every item of values in enumeration order.
        /// </summary>
        public Builder AddRangeWindowProcamps(scg::IEnumerable<global::FrameWork.Data.Switcher.input_settings.Types.procamp_type> values) {
          PrepareBuilder();
          result.windowProcamps_.Add(values);
          return this;
        }
        public Builder ClearWindowProcamps() {
          PrepareBuilder();
          result.windowProcamps_.Clear();
          return this;
        }
        
        public bool HasSwitcherWindows {
          get { return result.hasSwitcherWindows; }
        }
        public global::FrameWork.Data.Switcher.display_settings.Types.switcher_windows_type SwitcherWindows {
          get { return result.SwitcherWindows; }
          set { SetSwitcherWindows(value); }
        }
        public Builder SetSwitcherWindows(global::FrameWork.Data.Switcher.display_settings.Types.switcher_windows_type value) {
          pb::ThrowHelper.ThrowIfNull(value, "value");
          PrepareBuilder();
          result.hasSwitcherWindows = true;
          result.switcherWindows_ = value;
          return this;
        }
        public Builder SetSwitcherWindows(global::FrameWork.Data.Switcher.display_settings.Types.switcher_windows_type.Builder builderForValue) {
          pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
          PrepareBuilder();
          result.hasSwitcherWindows = true;
          result.switcherWindows_ = builderForValue.Build();
          return this;
        }
        /// <summary>
        /// Same merge rule as MergeScopes: field-by-field merge into an existing non-default value,
        /// otherwise plain assignment.
        /// </summary>
        public Builder MergeSwitcherWindows(global::FrameWork.Data.Switcher.display_settings.Types.switcher_windows_type value) {
          pb::ThrowHelper.ThrowIfNull(value, "value");
          PrepareBuilder();
          if (result.hasSwitcherWindows &&
              result.switcherWindows_ != global::FrameWork.Data.Switcher.display_settings.Types.switcher_windows_type.DefaultInstance) {
            result.switcherWindows_ = global::FrameWork.Data.Switcher.display_settings.Types.switcher_windows_type.CreateBuilder(result.switcherWindows_).MergeFrom(value).BuildPartial();
          } else {
            result.switcherWindows_ = value;
          }
          result.hasSwitcherWindows = true;
          return this;
        }
        /// <summary>
        /// Unsets the field; the SwitcherWindows getter then returns the default instance.
        /// </summary>
        public Builder ClearSwitcherWindows() {
          PrepareBuilder();
          result.hasSwitcherWindows = false;
          result.switcherWindows_ = null;
          return this;
        }
      }
      #region Nested types
      public static partial class Types {
        public sealed partial class video_source_type : pb::GeneratedMessageLite<video_source_type, video_source_type.Builder> {
          /// <summary>
          /// Shared empty instance of the nested message, frozen at creation.
          /// </summary>
          private static readonly video_source_type defaultInstance = new video_source_type().MakeReadOnly();
          /// <summary>
          /// Field names paired by position with the tags in the next array for lookup by name.
          /// </summary>
          private static readonly string[] _videoSourceTypeFieldNames = new string[] { "audio_type", "audio_row_number", "enabled", "rect", "video_row_number", "video_type", "window_procamp_number", "window_settings" };
          /// <summary>
          /// Each tag is (field number &lt;&lt; 3) | wire type, e.g. enabled gives 100&lt;&lt;3|0 =
          /// 800 and video_row_number gives 201&lt;&lt;3|0 = 1608.
          /// </summary>
          private static readonly uint[] _videoSourceTypeFieldTags = new uint[] { 1682, 1688, 800, 2002, 1608, 1602, 2162, 2082 };
          public const int EnabledFieldNumber = 100;
          private bool hasEnabled;
          /// <summary>
          /// Defaults to true, so Enabled reads true when the field was never set; HasEnabled tells
          /// the two cases apart.
          /// </summary>
          private bool enabled_ = true;
          public const int VideoTypeFieldNumber = 200;
          private bool hasVideoType;
          private global::FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.video_source_enum videoType_;
          public const int VideoRowNumberFieldNumber = 201;
          private bool hasVideoRowNumber;
          private int videoRowNumber_;
          public const int AudioTypeFieldNumber = 210;
          private bool hasAudioType;
          private global::FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.audio_source_enum audioType_;
          public const int AudioRowNumberFieldNumber = 211;
          private bool hasAudioRowNumber;
          private int audioRowNumber_;
          public const int RectFieldNumber = 250;
          private bool hasRect;
          private global::FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.region_type rect_;
          public const int WindowSettingsFieldNumber = 260;
          private bool hasWindowSettings;
          private global::FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.window_settings_type windowSettings_;
          public const int WindowProcampNumberFieldNumber = 270;
          private bool hasWindowProcampNumber;
          /// <summary>
          /// Defaults to -1, not 0, so an unset field reads -1.
          /// </summary>
          private int windowProcampNumber_ = -1;
          /// <summary>
          /// -1 means the encoded size has not been computed yet.
          /// </summary>
          private int memoizedSerializedSize = -1;
          
          /// <summary>
          /// Private, so instances come only from the default instance and from the nested Builder.
          /// </summary>
          private video_source_type() {}
          
          public static video_source_type DefaultInstance {
            get { return defaultInstance; }
          }
          
          public override video_source_type DefaultInstanceForType {
            get { return DefaultInstance; }
          }
          
          protected override video_source_type ThisMessage {
            get { return this; }
          }

          public bool HasEnabled {
            get { return hasEnabled; }
          }
          public bool Enabled {
            // Reads true when unset because of the field's initialiser.
            get { return enabled_; }
          }

          public bool HasVideoType {
            get { return hasVideoType; }
          }
          /// <summary>
          /// Holds the enum's zero value when unset; check HasVideoType to tell that from an
          /// explicit value.
          /// </summary>
          public global::FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.video_source_enum VideoType {
            get { return videoType_; }
          }

          public bool HasVideoRowNumber {
            get { return hasVideoRowNumber; }
          }
          public int VideoRowNumber {
            // Reads 0 when unset; HasVideoRowNumber distinguishes an explicit 0.
            get { return videoRowNumber_; }
          }

          public bool HasAudioType {
            get { return hasAudioType; }
          }
        }
      }
      #endregion
    }
}
