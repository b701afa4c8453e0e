/*
 * Protocol Buffers lite message types for switcher input settings. spill_suppression_type holds
 * two optional floats, tolerance and smoothness, and is filled by its Builder from setters, from
 * another message, or from a coded stream. physical_input_type holds optional nested messages,
 * bools, ints and an enum, plus a repeated list of hot spots, and can write, size, compare, hash
 * and print itself. Each Parse method creates an empty Builder, merges the input into it and
 * returns the finished message from BuildParsed. A Builder shares its current message until the
 * first change, then copies it once through PrepareBuilder.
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
    #region Nested types
    public static partial class Types {
      public sealed partial class matte_type : pb::GeneratedMessageLite<matte_type, matte_type.Builder> {
        #region Nested types
        public static partial class Types {
          public sealed partial class spill_suppression_type : pb::GeneratedMessageLite<spill_suppression_type, spill_suppression_type.Builder> {

            /// <summary>
            /// Each ParseFrom overload reads the whole input as one message, and only the input
            /// type and the optional extension registry differ. Fields absent from the input keep
            /// their defaults.
            /// </summary>
            public static spill_suppression_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
              return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
            }
            public static spill_suppression_type ParseFrom(byte[] data) {
              return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
            }
            public static spill_suppression_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
              return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
            }
            public static spill_suppression_type ParseFrom(global::System.IO.Stream input) {
              return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
            }
            public static spill_suppression_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
              return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
            }
            /// <summary>
            /// The delimited form first reads a varint length prefix and then parses exactly that
            /// many bytes. This lets several messages be read one after another from the same
            /// stream.
            /// </summary>
            public static spill_suppression_type ParseDelimitedFrom(global::System.IO.Stream input) {
              return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
            }
            public static spill_suppression_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
              return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
            }
            /// <summary>
            /// The coded-stream overloads go through Builder.MergeFrom(ICodedInputStream), which
            /// turns each tag into a field and passes unrecognised tags to ParseUnknownField.
            /// </summary>
            public static spill_suppression_type ParseFrom(pb::ICodedInputStream input) {
              return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
            }
            public static spill_suppression_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
              return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
            }
            /// <summary>
            /// The message has only scalar fields and no lists to freeze, so making it read-only
            /// needs no work and the same instance is returned.
            /// </summary>
            private spill_suppression_type MakeReadOnly() {
              return this;
            }
            
            /// <summary>
            /// A fresh builder starts out sharing DefaultInstance, and nothing is copied until a
            /// field is set or merged.
            /// </summary>
            public static Builder CreateBuilder() { return new Builder(); }
            /// <summary>
            /// ToBuilder returns a builder seeded with this message. Later changes go to a copy, so
            /// this message is left as it was.
            /// </summary>
            public override Builder ToBuilder() { return CreateBuilder(this); }
            public override Builder CreateBuilderForType() { return new Builder(); }
            public static Builder CreateBuilder(spill_suppression_type prototype) {
              return new Builder(prototype);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public sealed partial class Builder : pb::GeneratedBuilderLite<spill_suppression_type, Builder> {
              /// <summary>
              /// When true, result may be shared with DefaultInstance, with a prototype, or with a
              /// message already handed out by BuildPartial, so it must not be changed in place.
              /// </summary>
              private bool resultIsReadOnly;
              private spill_suppression_type result;

              /// <summary>
              /// Lets the library's generic base class return the concrete Builder type from its
              /// chained calls.
              /// </summary>
              protected override Builder ThisBuilder {
                get { return this; }
              }
              
              /// <summary>
              /// Both constructors share the given message and mark it read-only. The first write
              /// then forces a private copy.
              /// </summary>
              public Builder() {
                result = spill_suppression_type.DefaultInstance;
                resultIsReadOnly = true;
              }

              internal Builder(spill_suppression_type cloneFrom) {
                result = cloneFrom;
                resultIsReadOnly = true;
              }

              /// <summary>
              /// Copy-on-write step that every mutating member calls first. If result is shared, a
              /// new empty message is made, marked writable, and the old fields are merged into it.
              /// Merging from DefaultInstance copies nothing because MergeFrom returns early for
              /// it.
              /// </summary>
              private spill_suppression_type PrepareBuilder() {
                if (resultIsReadOnly) {
                  spill_suppression_type original = result;
                  // The flag is cleared before MergeFrom runs, because MergeFrom itself calls
                  // PrepareBuilder again and would otherwise copy once more.
                  result = new spill_suppression_type();
                  resultIsReadOnly = false;
                  MergeFrom(original);
                }
                return result;
              }

              /// <summary>
              /// Forwards to the message. With no required fields here, this is decided by the
              /// message's own rule, not by the builder.
              /// </summary>
              public override bool IsInitialized {
                get { return result.IsInitialized; }
              }
              
              /// <summary>
              /// Reading this gives the base class a writable message, so it also triggers the
              /// copy.
              /// </summary>
              protected override spill_suppression_type MessageBeingBuilt {
                get { return PrepareBuilder(); }
              }

              /// <summary>
              /// Clearing goes back to the shared default instead of zeroing fields one by one. A
              /// copy is made again only on the next write.
              /// </summary>
              public override Builder Clear() {
                result = spill_suppression_type.DefaultInstance;
                resultIsReadOnly = true;
                return this;
              }

              /// <summary>
              /// A shared result can be shared by the clone as well. A writable one is copied field
              /// by field so that the two builders never change the same instance.
              /// </summary>
              public override Builder Clone() {
                if (resultIsReadOnly) {
                  return new Builder(result);
                } else {
                  return new Builder().MergeFrom(result);
                }
              }

              /// <summary>
              /// Returns the same singleton used as the starting point of a new builder and as the
              /// early-out check in MergeFrom.
              /// </summary>
              public override spill_suppression_type DefaultInstanceForType {
                get { return global::FrameWork.Data.Switcher.input_settings.Types.matte_type.Types.spill_suppression_type.DefaultInstance; }
              }
              
              /// <summary>
              /// Hands out result and marks it read-only, so any later setter on this builder works
              /// on a fresh copy and the returned message stays as it is. If result was already
              /// read-only, it is returned as is with no copy.
              /// </summary>
              public override spill_suppression_type BuildPartial() {
                if (resultIsReadOnly) {
                  return result;
                }
                resultIsReadOnly = true;
                return result.MakeReadOnly();
              }

              /// <summary>
              /// Dispatches to the typed overload when the runtime type matches. Any other message
              /// type goes to the library base implementation.
              /// </summary>
              public override Builder MergeFrom(pb::IMessageLite other) {
                if (other is spill_suppression_type) {
                  return MergeFrom((spill_suppression_type) other);
                } else {
                  base.MergeFrom(other);
                  return this;
                }
              }

              /// <summary>
              /// Copies only the fields that are set in other and overwrites this builder's values
              /// for them. For example, if other has tolerance 0.3 and no smoothness, tolerance
              /// becomes 0.3 and the current smoothness is kept.
              /// </summary>
              public override Builder MergeFrom(spill_suppression_type other) {
                // The shared default has no fields set, so merging it would change nothing.
                // Returning early also avoids an unnecessary copy.
                if (other == global::FrameWork.Data.Switcher.input_settings.Types.matte_type.Types.spill_suppression_type.DefaultInstance) return this;
                PrepareBuilder();
                if (other.HasTolerance) {
                  Tolerance = other.Tolerance;
                }
                if (other.HasSmoothness) {
                  Smoothness = other.Smoothness;
                }
                return this;
              }

              /// <summary>
              /// Parses with an empty extension registry, so extension fields are handled as
              /// unknown fields.
              /// </summary>
              public override Builder MergeFrom(pb::ICodedInputStream input) {
                return MergeFrom(input, pb::ExtensionRegistry.Empty);
              }
              
              /// <summary>
              /// Reads tags until ReadTag reports that the input has ended, and assigns each known
              /// field directly into result after the one copy made by PrepareBuilder. A field that
              /// appears more than once keeps its last value.
              /// </summary>
              public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
                PrepareBuilder();
                uint tag;
                string field_name;
                while (input.ReadTag(out tag, out field_name)) {
                  // A zero tag that comes with a field name is how named input identifies a field.
                  // The name is looked up with an ordinal binary search, and the tag stored at the
                  // same index is used as if it had been read from binary input.
                  if(tag == 0 && field_name != null) {
                    int field_ordinal = global::System.Array.BinarySearch(_spillSuppressionTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
                    if(field_ordinal >= 0)
                      tag = _spillSuppressionTypeFieldTags[field_ordinal];
                    else {
                      // A name that is not in the table is treated as an unknown field, and the
                      // loop moves on to the next tag.
                      ParseUnknownField(input, extensionRegistry, tag, field_name);
                      continue;
                    }
                  }
                  // Wire tags are the field number times eight plus the wire type. 805 is 100*8+5
                  // and 813 is 101*8+5, where wire type 5 is the fixed 32-bit form used for
                  // floats.
                  switch (tag) {
                    // Tag zero with no name matching a field is never valid in binary input, so
                    // parsing stops with an exception.
                    case 0: {
                      throw pb::InvalidProtocolBufferException.InvalidTag();
                    }
                    default: {
                      // An end-group tag means this message was nested as a group, so control
                      // returns to the enclosing parser without reading further.
                      if (pb::WireFormat.IsEndGroupTag(tag)) {
                        return this;
                      }
                      ParseUnknownField(input, extensionRegistry, tag, field_name);
                      break;
                    }
                    // ReadFloat writes into the field and returns whether a value was read, and
                    // that result sets the presence flag.
                    case 805: {
                      result.hasTolerance = input.ReadFloat(ref result.tolerance_);
                      break;
                    }
                    case 813: {
                      result.hasSmoothness = input.ReadFloat(ref result.smoothness_);
                      break;
                    }
                  }
                }
                
                return this;
              }
              
              
              /// <summary>
              /// Presence is tracked apart from the value, so a tolerance explicitly set to 0
              /// counts as present and is written, while an unset one is skipped.
              /// </summary>
              public bool HasTolerance {
                get { return result.hasTolerance; }
              }
              /// <summary>
              /// The setter goes through SetTolerance, so assigning the property also triggers the
              /// copy-on-write step.
              /// </summary>
              public float Tolerance {
                get { return result.Tolerance; }
                set { SetTolerance(value); }
              }
              /// <summary>
              /// Sets both the flag and the value on a writable copy, and returns the builder so
              /// calls can be chained.
              /// </summary>
              public Builder SetTolerance(float value) {
                PrepareBuilder();
                result.hasTolerance = true;
                result.tolerance_ = value;
                return this;
              }
              /// <summary>
              /// Resets the value to 0 and drops the presence flag, so MergeFrom and serialization
              /// treat the field as unset.
              /// </summary>
              public Builder ClearTolerance() {
                PrepareBuilder();
                result.hasTolerance = false;
                result.tolerance_ = 0F;
                return this;
              }
              
              /// <summary>
              /// Smoothness follows the same presence, set and clear rules as Tolerance.
              /// </summary>
              public bool HasSmoothness {
                get { return result.hasSmoothness; }
              }
              public float Smoothness {
                get { return result.Smoothness; }
                set { SetSmoothness(value); }
              }
              /// <summary>
              /// Marks smoothness as present even when the value is 0.
              /// </summary>
              public Builder SetSmoothness(float value) {
                PrepareBuilder();
                result.hasSmoothness = true;
                result.smoothness_ = value;
                return this;
              }
              /// <summary>
              /// After this call, HasSmoothness is false and the value reads as 0.
              /// </summary>
              public Builder ClearSmoothness() {
                PrepareBuilder();
                result.hasSmoothness = false;
                result.smoothness_ = 0F;
                return this;
              }
            }
            /// <summary>
            /// Reading the descriptor property runs the static initializer of SwitcherInputSettings
            /// before this type is used. The comparison result itself is discarded.
            /// </summary>
            static spill_suppression_type() {
              object.ReferenceEquals(global::FrameWork.Data.Switcher.SwitcherInputSettings.Descriptor, null);
            }
          }
        }
        #endregion
        
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed partial class physical_input_type : pb::GeneratedMessageLite<physical_input_type, physical_input_type.Builder> {
        /// <summary>
        /// The constructor is private, so instances come only from the default singleton or from
        /// parsing and building.
        /// </summary>
        private physical_input_type() { }
        /// <summary>
        /// A single read-only empty instance is shared as the default for every unset
        /// physical_input_type value.
        /// </summary>
        private static readonly physical_input_type defaultInstance = new physical_input_type().MakeReadOnly();
        /// <summary>
        /// Field names are kept in ordinal sorted order so that they can be binary searched, and
        /// WriteTo picks names by their index here. For example, index 9 is "procamp" and index 5
        /// is "hot_spots".
        /// </summary>
        private static readonly string[] _physicalInputTypeFieldNames = new string[] { "act_as_alpha_for", "crop", "frame_sync", "frame_sync_type", "frozen", "hot_spots", "matte", "object_tracking", "premultiplied_alpha", "procamp", "transform", "video_from_source" };
        /// <summary>
        /// Each tag is parallel to the name at the same index and equals field number times eight
        /// plus wire type. For example, 1048 is 131*8 (act_as_alpha_for, varint) and 962 is 120*8+2
        /// (crop, length-delimited message).
        /// </summary>
        private static readonly uint[] _physicalInputTypeFieldTags = new uint[] { 1048, 962, 1040, 1064, 1056, 1122, 882, 1202, 1000, 802, 1362, 1280 };
        
        /// <summary>
        /// Callers get the shared read-only empty message, with every has flag false and every
        /// field at its declared default.
        /// </summary>
        public static physical_input_type DefaultInstance {
          get { return defaultInstance; }
        }
        
        public override physical_input_type DefaultInstanceForType {
          get { return defaultInstance; }
        }
        
        protected override physical_input_type ThisMessage {
          get { return this; }
        }
        
        /// <summary>
        /// For each nested-message field, a has flag records presence and a getter falls back to
        /// the type's DefaultInstance, so the getters never return null.
        /// </summary>
        public const int ProcampFieldNumber = 100;
        private bool hasProcamp;
        private global::FrameWork.Data.Switcher.input_settings.Types.procamp_type procamp_;
        public bool HasProcamp {
          get { return hasProcamp; }
        }
        public global::FrameWork.Data.Switcher.input_settings.Types.procamp_type Procamp {
          get { return procamp_ ?? global::FrameWork.Data.Switcher.input_settings.Types.procamp_type.DefaultInstance; }
        }
        
        public const int MatteFieldNumber = 110;
        private bool hasMatte;
        private global::FrameWork.Data.Switcher.input_settings.Types.matte_type matte_;
        public bool HasMatte {
          get { return hasMatte; }
        }
        public global::FrameWork.Data.Switcher.input_settings.Types.matte_type Matte {
          get { return matte_ ?? global::FrameWork.Data.Switcher.input_settings.Types.matte_type.DefaultInstance; }
        }
        
        public const int CropFieldNumber = 120;
        private bool hasCrop;
        private global::FrameWork.Data.Switcher.input_settings.Types.cropping_type crop_;
        public bool HasCrop {
          get { return hasCrop; }
        }
        public global::FrameWork.Data.Switcher.input_settings.Types.cropping_type Crop {
          get { return crop_ ?? global::FrameWork.Data.Switcher.input_settings.Types.cropping_type.DefaultInstance; }
        }
        
        /// <summary>
        /// For scalar fields, the getter returns the stored value even when the has flag is false,
        /// so the declared initial value serves as the default.
        /// </summary>
        public const int PremultipliedAlphaFieldNumber = 125;
        private bool hasPremultipliedAlpha;
        private bool premultipliedAlpha_;
        public bool HasPremultipliedAlpha {
          get { return hasPremultipliedAlpha; }
        }
        public bool PremultipliedAlpha {
          get { return premultipliedAlpha_; }
        }
        
        public const int FrameSyncFieldNumber = 130;
        private bool hasFrameSync;
        /// <summary>
        /// An unset frame_sync reads as true, not false, although it is still not written because
        /// hasFrameSync stays false.
        /// </summary>
        private bool frameSync_ = true;
        public bool HasFrameSync {
          get { return hasFrameSync; }
        }
        public bool FrameSync {
          get { return frameSync_; }
        }
        
        public const int FrameSyncTypeFieldNumber = 133;
        private bool hasFrameSyncType;
        /// <summary>
        /// An unset frame sync type reads as frame_sync_type_on_with_jitter.
        /// </summary>
        private global::FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.frame_sync_type_enum frameSyncType_ = global::FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.frame_sync_type_enum.frame_sync_type_on_with_jitter;
        public bool HasFrameSyncType {
          get { return hasFrameSyncType; }
        }
        public global::FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.frame_sync_type_enum FrameSyncType {
          get { return frameSyncType_; }
        }
        
        public const int ActAsAlphaForFieldNumber = 131;
        private bool hasActAsAlphaFor;
        /// <summary>
        /// An unset act_as_alpha_for reads as -1.
        /// </summary>
        private int actAsAlphaFor_ = -1;
        public bool HasActAsAlphaFor {
          get { return hasActAsAlphaFor; }
        }
        public int ActAsAlphaFor {
          get { return actAsAlphaFor_; }
        }
        
        public const int FrozenFieldNumber = 132;
        private bool hasFrozen;
        private bool frozen_;
        public bool HasFrozen {
          get { return hasFrozen; }
        }
        public bool Frozen {
          get { return frozen_; }
        }
        
        public const int HotSpotsFieldNumber = 140;
        /// <summary>
        /// The repeated field has no has flag, and it counts as present whenever the list is not
        /// empty. HotSpotsList returns this list itself.
        /// </summary>
        private pbc::PopsicleList<global::FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.hot_spot_type> hotSpots_ = new pbc::PopsicleList<global::FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.hot_spot_type>();
        public scg::IList<global::FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.hot_spot_type> HotSpotsList {
          get { return hotSpots_; }
        }
        public int HotSpotsCount {
          get { return hotSpots_.Count; }
        }
        /// <summary>
        /// Returns the element at the given position in the hot spot list, with no range check of
        /// its own.
        /// </summary>
        public global::FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.hot_spot_type GetHotSpots(int index) {
          return hotSpots_[index];
        }
        
        public const int ObjectTrackingFieldNumber = 150;
        private bool hasObjectTracking;
        private global::FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.object_tracking_type objectTracking_;
        public bool HasObjectTracking {
          get { return hasObjectTracking; }
        }
        public global::FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.object_tracking_type ObjectTracking {
          get { return objectTracking_ ?? global::FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.object_tracking_type.DefaultInstance; }
        }
        
        public const int VideoFromSourceFieldNumber = 160;
        private bool hasVideoFromSource;
        /// <summary>
        /// An unset video_from_source reads as -1, as act_as_alpha_for does.
        /// </summary>
        private int videoFromSource_ = -1;
        public bool HasVideoFromSource {
          get { return hasVideoFromSource; }
        }
        public int VideoFromSource {
          get { return videoFromSource_; }
        }
        
        public const int TransformFieldNumber = 170;
        private bool hasTransform;
        private global::FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.image_transform_type transform_;
        public bool HasTransform {
          get { return hasTransform; }
        }
        public global::FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.image_transform_type Transform {
          get { return transform_ ?? global::FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.image_transform_type.DefaultInstance; }
        }
        
        /// <summary>
        /// No field is required, so the message always reports itself as initialized, and nested
        /// messages are not checked.
        /// </summary>
        public override bool IsInitialized {
          get {
            return true;
          }
        }
        
        /// <summary>
        /// Writes each present field with both its number and its name, in ascending field-number
        /// order, so output from the same message is always in the same order.
        /// </summary>
        public override void WriteTo(pb::ICodedOutputStream output) {
          // Reading SerializedSize here computes and caches the size before any bytes are written.
          int size = SerializedSize;
          string[] field_names = _physicalInputTypeFieldNames;
          // The names come from the sorted array, so each index must match the field. procamp is
          // index 9, matte 6, crop 1, and so on.
          if (hasProcamp) {
            output.WriteMessage(100, field_names[9], Procamp);
          }
          if (hasMatte) {
            output.WriteMessage(110, field_names[6], Matte);
          }
          if (hasCrop) {
            output.WriteMessage(120, field_names[1], Crop);
          }
          if (hasPremultipliedAlpha) {
            output.WriteBool(125, field_names[8], PremultipliedAlpha);
          }
          if (hasFrameSync) {
            output.WriteBool(130, field_names[2], FrameSync);
          }
          if (hasActAsAlphaFor) {
            output.WriteInt32(131, field_names[0], ActAsAlphaFor);
          }
          if (hasFrozen) {
            output.WriteBool(132, field_names[4], Frozen);
          }
          if (hasFrameSyncType) {
            output.WriteEnum(133, field_names[3], (int) FrameSyncType, FrameSyncType);
          }
          // Each hot spot is written as its own field-140 message, in list order. An empty list
          // writes nothing.
          if (hotSpots_.Count > 0) {
            output.WriteMessageArray<global::FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.hot_spot_type>(140, field_names[5], hotSpots_);
          }
          if (hasObjectTracking) {
            output.WriteMessage(150, field_names[7], ObjectTracking);
          }
          if (hasVideoFromSource) {
            output.WriteInt32(160, field_names[11], VideoFromSource);
          }
          if (hasTransform) {
            output.WriteMessage(170, field_names[10], Transform);
          }
        }
        
        /// <summary>
        /// The value -1 means the size has not been computed yet. An empty message gets a real
        /// cached size of 0, so 0 cannot serve as the marker.
        /// </summary>
        private int memoizedSerializedSize = -1;
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            // Once computed, the size is reused. This depends on the message not changing after it
            // is built.
            if (size != -1) return size;
            
            size = 0;
            if (hasProcamp) {
              size += pb::CodedOutputStream.ComputeMessageSize(100, Procamp);
            }
            if (hasMatte) {
              size += pb::CodedOutputStream.ComputeMessageSize(110, Matte);
            }
            if (hasCrop) {
              size += pb::CodedOutputStream.ComputeMessageSize(120, Crop);
            }
            if (hasPremultipliedAlpha) {
              size += pb::CodedOutputStream.ComputeBoolSize(125, PremultipliedAlpha);
            }
            if (hasFrameSync) {
              size += pb::CodedOutputStream.ComputeBoolSize(130, FrameSync);
            }
            if (hasFrameSyncType) {
              size += pb::CodedOutputStream.ComputeEnumSize(133, (int) FrameSyncType);
            }
            if (hasActAsAlphaFor) {
              size += pb::CodedOutputStream.ComputeInt32Size(131, ActAsAlphaFor);
            }
            if (hasFrozen) {
              size += pb::CodedOutputStream.ComputeBoolSize(132, Frozen);
            }
            // Every hot spot adds its own tag and length prefix, so n elements add n field-140
            // entries.
            foreach (global::FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.hot_spot_type element in HotSpotsList) {
              size += pb::CodedOutputStream.ComputeMessageSize(140, element);
            }
            if (hasObjectTracking) {
              size += pb::CodedOutputStream.ComputeMessageSize(150, ObjectTracking);
            }
            if (hasVideoFromSource) {
              size += pb::CodedOutputStream.ComputeInt32Size(160, VideoFromSource);
            }
            if (hasTransform) {
              size += pb::CodedOutputStream.ComputeMessageSize(170, Transform);
            }
            // The total is cached so that later calls, including the one in WriteTo, skip the
            // recount.
            memoizedSerializedSize = size;
            return size;
          }
        }
         /// <summary>
         /// Starts from the type's hash and XORs in every present field. Equal messages therefore
         /// hash the same, and the order of hot spots does not affect the result.
         /// </summary>
         public override int GetHashCode() {
          int hash = GetType().GetHashCode();
          if (hasProcamp) hash ^= Procamp.GetHashCode();
          if (hasMatte) hash ^= Matte.GetHashCode();
          if (hasCrop) hash ^= Crop.GetHashCode();
          if (hasPremultipliedAlpha) hash ^= PremultipliedAlpha.GetHashCode();
          if (hasFrameSync) hash ^= FrameSync.GetHashCode();
          if (hasFrameSyncType) hash ^= FrameSyncType.GetHashCode();
          if (hasActAsAlphaFor) hash ^= ActAsAlphaFor.GetHashCode();
          if (hasFrozen) hash ^= Frozen.GetHashCode();
          // Hot spots are folded in one by one with XOR.
          foreach(global::FrameWork.Data.Switcher.input_settings.Types.physical_input_type.Types.hot_spot_type i in HotSpotsList)
            hash ^= i.GetHashCode();
          if (hasObjectTracking) hash ^= ObjectTracking.GetHashCode();
          if (hasVideoFromSource) hash ^= VideoFromSource.GetHashCode();
          if (hasTransform) hash ^= Transform.GetHashCode();
          return hash;
        }
        
        /// <summary>
        /// Two messages are equal only if each field has the same presence and, where present, the
        /// same value. An unset field never equals a field set to its default.
        /// </summary>
        public override bool Equals(object obj) {
          physical_input_type other = obj as physical_input_type;
          if (other == null) return false;
          if (hasProcamp != other.hasProcamp || (hasProcamp && !Procamp.Equals(other.Procamp))) return false;
          if (hasMatte != other.hasMatte || (hasMatte && !Matte.Equals(other.Matte))) return false;
          if (hasCrop != other.hasCrop || (hasCrop && !Crop.Equals(other.Crop))) return false;
          if (hasPremultipliedAlpha != other.hasPremultipliedAlpha || (hasPremultipliedAlpha && !PremultipliedAlpha.Equals(other.PremultipliedAlpha))) return false;
          if (hasFrameSync != other.hasFrameSync || (hasFrameSync && !FrameSync.Equals(other.FrameSync))) return false;
          if (hasFrameSyncType != other.hasFrameSyncType || (hasFrameSyncType && !FrameSyncType.Equals(other.FrameSyncType))) return false;
          if (hasActAsAlphaFor != other.hasActAsAlphaFor || (hasActAsAlphaFor && !ActAsAlphaFor.Equals(other.ActAsAlphaFor))) return false;
          if (hasFrozen != other.hasFrozen || (hasFrozen && !Frozen.Equals(other.Frozen))) return false;
          // Hot spot lists must have the same length and equal elements at each position, so order
          // matters here even though the hash ignores it.
          if(hotSpots_.Count != other.hotSpots_.Count) return false;
          for (int ix = 0; ix < hotSpots_.Count; ix++)
            if(!hotSpots_[ix].Equals(other.hotSpots_[ix])) return false;
          if (hasObjectTracking != other.hasObjectTracking || (hasObjectTracking && !ObjectTracking.Equals(other.ObjectTracking))) return false;
          if (hasVideoFromSource != other.hasVideoFromSource || (hasVideoFromSource && !VideoFromSource.Equals(other.VideoFromSource))) return false;
          if (hasTransform != other.hasTransform || (hasTransform && !Transform.Equals(other.Transform))) return false;
          return true;
        }
        
        /// <summary>
        /// Prints fields in field-number order, except that frame_sync_type (133) comes after
        /// frozen (132). Each field is printed with its presence flag.
        /// </summary>
        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("procamp", hasProcamp, procamp_, writer);
          PrintField("matte", hasMatte, matte_, writer);
          PrintField("crop", hasCrop, crop_, writer);
          PrintField("premultiplied_alpha", hasPremultipliedAlpha, premultipliedAlpha_, writer);
          PrintField("frame_sync", hasFrameSync, frameSync_, writer);
          PrintField("act_as_alpha_for", hasActAsAlphaFor, actAsAlphaFor_, writer);
          PrintField("frozen", hasFrozen, frozen_, writer);
          PrintField("frame_sync_type", hasFrameSyncType, frameSyncType_, writer);
          PrintField("hot_spots", hotSpots_, writer);
          PrintField("object_tracking", hasObjectTracking, objectTracking_, writer);
          PrintField("video_from_source", hasVideoFromSource, videoFromSource_, writer);
          PrintField("transform", hasTransform, transform_, writer);
        }
        
        /// <summary>
        /// These overloads parse a physical_input_type in the same way: build, merge the input,
        /// then BuildParsed.
        /// </summary>
        public static physical_input_type ParseFrom(pb::ByteString data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static physical_input_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static physical_input_type ParseFrom(byte[] data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        
      }
      
    }
    #endregion
    
  }
  #endregion
  
}

#endregion Designer generated code
