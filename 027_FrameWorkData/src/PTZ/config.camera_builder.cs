/*
 * Printing, parsing and builder logic for the camera message nested in config, a protocol buffers
 * lite message. Each ParseFrom or ParseDelimitedFrom overload creates a fresh Builder, merges the
 * input into it and finishes with BuildParsed. The Builder shares an immutable camera (the default
 * instance, a prototype, or its own last built result) until the first change. At that point
 * PrepareBuilder copies it into a private instance, and BuildPartial hands that instance out and
 * marks it shared again. Wire input is decoded tag by tag in MergeFrom(ICodedInputStream), which
 * also maps field names to tags through two parallel static arrays; MergeFrom(camera) copies only
 * the fields whose has-flag is set.
 */
using pb = global::Google.ProtocolBuffers;

namespace FrameWork.Data.PTZ 
{
  public sealed partial class config : pb::GeneratedMessageLite<config, config.Builder> {
    public static partial class Types {
      public sealed partial class camera : pb::GeneratedMessageLite<camera, camera.Builder> {
        #region Printing

        /// <summary>
        /// Passes every field's name, its has-flag and its stored value to PrintField, in a fixed
        /// order that differs from both the field-number order and the merge order, so text output
        /// keeps this sequence; a new field needs its own line here to appear in the output.
        /// </summary>
        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("protocol_id", hasProtocolId, protocolId_, writer);
          PrintField("connection", hasConnection, connection_, writer);
          PrintField("enabled", hasEnabled, enabled_, writer);
          PrintField("connected", hasConnected, connected_, writer);
          PrintField("moving", hasMoving, moving_, writer);
          PrintField("flip", hasFlip, flip_, writer);
          PrintField("tally_preview", hasTallyPreview, tallyPreview_, writer);
          PrintField("tally_program", hasTallyProgram, tallyProgram_, writer);
          PrintField("input_index", hasInputIndex, inputIndex_, writer);
          PrintField("invert_pan", hasInvertPan, invertPan_, writer);
          PrintField("pan", hasPan, pan_, writer);
          PrintField("tilt", hasTilt, tilt_, writer);
          PrintField("zoom", hasZoom, zoom_, writer);
          PrintField("auto_focus", hasAutoFocus, autoFocus_, writer);
          PrintField("focus", hasFocus, focus_, writer);
          PrintField("auto_iris", hasAutoIris, autoIris_, writer);
          PrintField("iris", hasIris, iris_, writer);
          PrintField("wb", hasWb, wb_, writer);
          PrintField("invert_tilt", hasInvertTilt, invertTilt_, writer);
          PrintField("invert_zoom", hasInvertZoom, invertZoom_, writer);
          PrintField("credentials", hasCredentials, credentials_, writer);
          PrintField("use_speed", hasUseSpeed, useSpeed_, writer);
          PrintField("pan_speed", hasPanSpeed, panSpeed_, writer);
          PrintField("tilt_speed", hasTiltSpeed, tiltSpeed_, writer);
          PrintField("zoom_speed", hasZoomSpeed, zoomSpeed_, writer);
          PrintField("focus_speed", hasFocusSpeed, focusSpeed_, writer);
          PrintField("preset_speed", hasPresetSpeed, presetSpeed_, writer);
        }
        #endregion

        /// <summary>
        /// Every parse overload follows the same three steps: CreateBuilder returns a builder
        /// sharing the default instance, MergeFrom reads the source into it (the first write
        /// triggers the copy), and BuildParsed finishes the message; only the input source and the
        /// presence of an extension registry differ between overloads.
        /// </summary>
        public static camera ParseFrom(pb::ByteString data) {
          return ((Builder) CreateBuilder()).MergeFrom(data).BuildParsed();
        }
        public static camera ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder()).MergeFrom(data, extensionRegistry).BuildParsed();
        }
        public static camera ParseFrom(byte[] data) {
          return ((Builder) CreateBuilder()).MergeFrom(data).BuildParsed();
        }
        public static camera ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder()).MergeFrom(data, extensionRegistry).BuildParsed();
        }
        public static camera ParseFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder()).MergeFrom(input).BuildParsed();
        }
        public static camera ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder()).MergeFrom(input, extensionRegistry).BuildParsed();
        }
        /// <summary>
        /// The delimited variants read a length prefix first and consume only that many bytes, so
        /// several camera messages can be read one after another from the same stream.
        /// </summary>
        public static camera ParseDelimitedFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder()).MergeDelimitedFrom(input).BuildParsed();
        }
        public static camera ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder()).MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
        }
        /// <summary>
        /// Overload for an already wrapped coded stream; the one-argument form ends in
        /// MergeFrom(input, ExtensionRegistry.Empty) on the builder.
        /// </summary>
        public static camera ParseFrom(pb::ICodedInputStream input) {
          return ((Builder) CreateBuilder()).MergeFrom(input).BuildParsed();
        }
        public static camera ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder()).MergeFrom(input, extensionRegistry).BuildParsed();
        }
        /// <summary>
        /// Returns the same instance unchanged; immutability comes from the Builder never writing
        /// into a camera once resultIsReadOnly is true, not from any change made here.
        /// </summary>
        private camera MakeReadOnly() {
          return this;
        }

        /// <summary>
        /// A new builder starts out sharing DefaultInstance, so no copy is made until a field is
        /// set or merged.
        /// </summary>
        public static Builder CreateBuilder() { return new Builder(); }
        /// <summary>
        /// ToBuilder shares this message as the builder's prototype; the first mutation copies it,
        /// so the original message is never altered.
        /// </summary>
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        /// <summary>
        /// Used by ToBuilder; the prototype is stored by reference and treated as read-only until
        /// PrepareBuilder copies it.
        /// </summary>
        public static Builder CreateBuilder(camera prototype) {
          return new Builder(prototype);
        }

        /// <summary>
        /// Static constructor that runs once before the type is first used, so DefaultInstance and
        /// the two lookup arrays are ready before any parse or builder call.
        /// </summary>
        static camera() {
          // The default instance is a camera with no fields set; builders share it directly, which
          // relies on PrepareBuilder copying before any write.
          defaultInstance = new camera().MakeReadOnly();
          // Field names in ordinal (byte-wise) sorted order, which Array.BinarySearch in MergeFrom
          // requires; a new name must go at its sorted position or lookups for later names will
          // fail.
          _cameraFieldNames = new string[] { "auto_focus", "auto_iris", "connected", "connection", "credentials", "enabled", "flip", "focus", "focus_speed", "input_index", "invert_pan", "invert_tilt", "invert_zoom", "iris", "moving", "pan", "pan_speed", "preset_speed", "protocol_id", "tally_preview", "tally_program", "tilt", "tilt_speed", "use_speed", "wb", "zoom", "zoom_speed" };
          // Parallel to _cameraFieldNames: the tag at index i belongs to the name at index i. For
          // example "pan" is at index 15, and index 15 here is 809, which is 101 << 3 | 1, field
          // 101 with the 64-bit wire type used for doubles.
          _cameraFieldTags = new uint[] { 832, 848, 40, 18, 1202, 32, 56, 841, 1649, 88, 800, 880, 960, 857, 48, 809, 1625, 1657, 10, 72, 80, 817, 1633, 1616, 864, 825, 1641 };
          // Reads PTZSettings.Descriptor only to force that class's static initialization to run
          // first; the comparison result is discarded.
          object.ReferenceEquals(global::FrameWork.Data.PTZ.PTZSettings.Descriptor, null);
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed partial class Builder : pb::GeneratedBuilderLite<camera, Builder> {
          /// <summary>
          /// True while result may be shared with DefaultInstance, a prototype or a message already
          /// handed out, meaning it must be copied before any field is written.
          /// </summary>
          private bool resultIsReadOnly;
          /// <summary>
          /// The message being assembled; mutated in place only while resultIsReadOnly is false.
          /// </summary>
          private camera result;

          protected override Builder ThisBuilder {
            get { return this; }
          }

          /// <summary>
          /// Shares the default instance instead of allocating, so an unused or immediately cleared
          /// builder costs no copy.
          /// </summary>
          public Builder() {
            result = DefaultInstance;
            resultIsReadOnly = true;
          }

          /// <summary>
          /// Internal so that only CreateBuilder(prototype) and Clone hand in a message to share;
          /// it is flagged read-only so the caller's message stays untouched.
          /// </summary>
          internal Builder(camera cloneFrom) {
            result = cloneFrom;
            resultIsReadOnly = true;
          }

          /// <summary>
          /// Copy-on-write guard called before every mutation. resultIsReadOnly is cleared before
          /// MergeFrom(original), so the PrepareBuilder call inside MergeFrom returns at once
          /// instead of recursing. If original is DefaultInstance, MergeFrom returns immediately
          /// and the new camera stays empty.
          /// </summary>
          private camera PrepareBuilder() {
            if (resultIsReadOnly) {
              camera original = result;
              result = new camera();
              resultIsReadOnly = false;
              MergeFrom(original);
            }
            return result;
          }

          /// <summary>
          /// Delegates to the current result, whether shared or private, without forcing a copy.
          /// </summary>
          public override bool IsInitialized {
            get { return result.IsInitialized; }
          }

          /// <summary>
          /// The base builder reaches the message through this property, so any access from there
          /// goes through PrepareBuilder and receives a private, writable copy.
          /// </summary>
          protected override camera MessageBeingBuilt {
            get { return PrepareBuilder(); }
          }

          /// <summary>
          /// Drops the reference to the current result instead of clearing its fields, because that
          /// object may already be held by a message returned from BuildPartial.
          /// </summary>
          public override Builder Clear() {
            result = DefaultInstance;
            resultIsReadOnly = true;
            return this;
          }

          /// <summary>
          /// A shared result can be shared again by the clone at no cost; a private result is
          /// copied field by field through MergeFrom so the two builders never write into the same
          /// camera.
          /// </summary>
          public override Builder Clone()
          {
            if (resultIsReadOnly) {
              return new Builder(result);
            } else {
              return new Builder().MergeFrom(result);
            }
          }

          public override camera DefaultInstanceForType {
            get { return global::FrameWork.Data.PTZ.config.Types.camera.DefaultInstance; }
          }

          /// <summary>
          /// Returns result without validation and flags it read-only, so later setter calls on
          /// this builder copy it first and the returned message does not change. Two BuildPartial
          /// calls with no change in between return the same instance.
          /// </summary>
          public override camera BuildPartial() {
            if (resultIsReadOnly) {
              return result;
            }
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }

          /// <summary>
          /// Only a camera takes the typed field-by-field merge; any other lite message goes to the
          /// base builder's handling.
          /// </summary>
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is camera) {
              return MergeFrom((camera) other);
            } else {
              base.MergeFrom(other);
              return this;
            }
          }

          /// <summary>
          /// Fields set in other overwrite this builder's scalars, while Connection and Credentials
          /// are merged recursively via MergeConnection and MergeCredentials rather than replaced.
          /// Fields unset in other leave this builder's values as they are.
          /// </summary>
          public override Builder MergeFrom(camera other) {
            // Reference check: merging the default instance changes nothing, so it returns before
            // PrepareBuilder and causes no copy.
            if (other == global::FrameWork.Data.PTZ.config.Types.camera.DefaultInstance) return this;
            PrepareBuilder();
            if (other.HasProtocolId) {
              ProtocolId = other.ProtocolId;
            }
            if (other.HasConnection) {
              MergeConnection(other.Connection);
            }
            if (other.HasUseSpeed) {
              UseSpeed = other.UseSpeed;
            }
            if (other.HasPanSpeed) {
              PanSpeed = other.PanSpeed;
            }
            if (other.HasTiltSpeed) {
              TiltSpeed = other.TiltSpeed;
            }
            if (other.HasZoomSpeed) {
              ZoomSpeed = other.ZoomSpeed;
            }
            if (other.HasFocusSpeed) {
              FocusSpeed = other.FocusSpeed;
            }
            if (other.HasPresetSpeed) {
              PresetSpeed = other.PresetSpeed;
            }
            if (other.HasPan) {
              Pan = other.Pan;
            }
            if (other.HasTilt) {
              Tilt = other.Tilt;
            }
            if (other.HasZoom) {
              Zoom = other.Zoom;
            }
            if (other.HasAutoFocus) {
              AutoFocus = other.AutoFocus;
            }
            if (other.HasFocus) {
              Focus = other.Focus;
            }
            if (other.HasAutoIris) {
              AutoIris = other.AutoIris;
            }
            if (other.HasIris) {
              Iris = other.Iris;
            }
            if (other.HasWb) {
              Wb = other.Wb;
            }
            if (other.HasEnabled) {
              Enabled = other.Enabled;
            }
            if (other.HasConnected) {
              Connected = other.Connected;
            }
            if (other.HasMoving) {
              Moving = other.Moving;
            }
            if (other.HasFlip) {
              Flip = other.Flip;
            }
            if (other.HasTallyPreview) {
              TallyPreview = other.TallyPreview;
            }
            if (other.HasTallyProgram) {
              TallyProgram = other.TallyProgram;
            }
            if (other.HasInputIndex) {
              InputIndex = other.InputIndex;
            }
            if (other.HasInvertPan) {
              InvertPan = other.InvertPan;
            }
            if (other.HasInvertTilt) {
              InvertTilt = other.InvertTilt;
            }
            if (other.HasInvertZoom) {
              InvertZoom = other.InvertZoom;
            }
            if (other.HasCredentials) {
              MergeCredentials(other.Credentials);
            }
            return this;
          }

          /// <summary>
          /// Parses with an empty extension registry.
          /// </summary>
          public override Builder MergeFrom(pb::ICodedInputStream input) {
            return MergeFrom(input, pb::ExtensionRegistry.Empty);
          }

          public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            // Copy first, because the cases below write straight into result's fields through ref
            // parameters, bypassing the setters that would otherwise call PrepareBuilder.
            PrepareBuilder();
            uint tag;
            string field_name;
            // ReadTag returning false ends the loop at the end of the input or of a length-limited
            // embedded message; some input formats supply a field name with tag 0 instead of a
            // numeric tag.
            while (input.ReadTag(out tag, out field_name)) {
              // Named input is converted to its numeric tag so that the single switch below
              // handles both forms; an unknown name is passed to ParseUnknownField with tag 0 and
              // skips the switch.
              if(tag == 0 && field_name != null) {
                int field_ordinal = global::System.Array.BinarySearch(_cameraFieldNames, field_name, global::System.StringComparer.Ordinal);
                if(field_ordinal >= 0)
                  tag = _cameraFieldTags[field_ordinal];
                else {
                  ParseUnknownField(input, extensionRegistry, tag, field_name);
                  continue;
                }
              }
              // Each case label is a full wire tag, (field number << 3) | wire type: 10 is field 1
              // with type 2 (length-delimited string), 32 is field 4 with type 0 (varint bool),
              // 1625 is field 203 with type 1 (64-bit double). A known field number arriving with
              // a different wire type does not match its case and falls to default.
              switch (tag) {
                case 0: {
                  // Tag 0 is not a valid field, and a name that was found would already have been
                  // replaced by a non-zero tag, so reaching here means malformed input.
                  throw pb::InvalidProtocolBufferException.InvalidTag();
                }
                default: {
                  // An end-group tag ends this message when it is being read as a group; the
                  // builder returns without consuming more input.
                  if (pb::WireFormat.IsEndGroupTag(tag)) {
                    return this;
                  }
                  ParseUnknownField(input, extensionRegistry, tag, field_name);
                  break;
                }
                case 10: {
                  // Each read writes into the field through ref and returns whether a value was
                  // read; that result becomes the has-flag.
                  result.hasProtocolId = input.ReadString(ref result.protocolId_);
                  break;
                }
                case 18: {
                  // If Connection is already set, it is merged into a fresh sub-builder first, so
                  // a second occurrence of field 2 in the input merges with the earlier one rather
                  // than replacing it. The assignment through the Connection setter runs its null
                  // check and PrepareBuilder, which is already a no-op here.
                  global::FrameWork.Data.PTZ.config.Types.connection_setting.Builder subBuilder = global::FrameWork.Data.PTZ.config.Types.connection_setting.CreateBuilder();
                  if (result.hasConnection) {
                    subBuilder.MergeFrom(Connection);
                  }
                  input.ReadMessage(subBuilder, extensionRegistry);
                  Connection = subBuilder.BuildPartial();
                  break;
                }
                case 32: {
                  result.hasEnabled = input.ReadBool(ref result.enabled_);
                  break;
                }
                case 40: {
                  result.hasConnected = input.ReadBool(ref result.connected_);
                  break;
                }
                case 48: {
                  result.hasMoving = input.ReadBool(ref result.moving_);
                  break;
                }
                case 56: {
                  result.hasFlip = input.ReadBool(ref result.flip_);
                  break;
                }
                case 72: {
                  result.hasTallyPreview = input.ReadBool(ref result.tallyPreview_);
                  break;
                }
                case 80: {
                  result.hasTallyProgram = input.ReadBool(ref result.tallyProgram_);
                  break;
                }
                case 88: {
                  // Tag 88 is field 11 read as a varint into a 32-bit int.
                  result.hasInputIndex = input.ReadInt32(ref result.inputIndex_);
                  break;
                }
                case 800: {
                  result.hasInvertPan = input.ReadBool(ref result.invertPan_);
                  break;
                }
                case 809: {
                  // Doubles use tags ending in type 1, fixed 64-bit; 809 is field 101.
                  result.hasPan = input.ReadDouble(ref result.pan_);
                  break;
                }
                case 817: {
                  result.hasTilt = input.ReadDouble(ref result.tilt_);
                  break;
                }
                case 825: {
                  result.hasZoom = input.ReadDouble(ref result.zoom_);
                  break;
                }
                case 832: {
                  result.hasAutoFocus = input.ReadBool(ref result.autoFocus_);
                  break;
                }
                case 841: {
                  result.hasFocus = input.ReadDouble(ref result.focus_);
                  break;
                }
                case 848: {
                  result.hasAutoIris = input.ReadBool(ref result.autoIris_);
                  break;
                }
                case 857: {
                  result.hasIris = input.ReadDouble(ref result.iris_);
                  break;
                }
                case 864: {
                  object unknown;
                  // hasWb is set only when ReadEnum reports a value it accepted; otherwise wb_ and
                  // hasWb are left as they were and the value read is not stored in this message.
                  if(input.ReadEnum(ref result.wb_, out unknown)) {
                    result.hasWb = true;
                  } else if(unknown is int) {
                    // unknown Enum Value
                  }
                  break;
                }
                case 880: {
                  result.hasInvertTilt = input.ReadBool(ref result.invertTilt_);
                  break;
                }
                case 960: {
                  result.hasInvertZoom = input.ReadBool(ref result.invertZoom_);
                  break;
                }
                case 1202: {
                  // Same merge-then-replace sequence as the connection case, applied to the
                  // auth_type sub-message at tag 1202 (field 150, length-delimited).
                  global::FrameWork.Data.PTZ.config.Types.auth_type.Builder subBuilder = global::FrameWork.Data.PTZ.config.Types.auth_type.CreateBuilder();
                  if (result.hasCredentials) {
                    subBuilder.MergeFrom(Credentials);
                  }
                  input.ReadMessage(subBuilder, extensionRegistry);
                  Credentials = subBuilder.BuildPartial();
                  break;
                }
                // Speed fields use numbers 202 to 207: 1616 is field 202 as a varint bool, and
                // 1625 to 1657 step by 8 through fields 203 to 207 as doubles.
                case 1616: {
                  result.hasUseSpeed = input.ReadBool(ref result.useSpeed_);
                  break;
                }
                case 1625: {
                  result.hasPanSpeed = input.ReadDouble(ref result.panSpeed_);
                  break;
                }
                case 1633: {
                  result.hasTiltSpeed = input.ReadDouble(ref result.tiltSpeed_);
                  break;
                }
                case 1641: {
                  result.hasZoomSpeed = input.ReadDouble(ref result.zoomSpeed_);
                  break;
                }
                case 1649: {
                  result.hasFocusSpeed = input.ReadDouble(ref result.focusSpeed_);
                  break;
                }
                case 1657: {
                  result.hasPresetSpeed = input.ReadDouble(ref result.presetSpeed_);
                  break;
                }
              }
            }

            // Reached when the input is exhausted; a missing end-group tag is not reported here.
            return this;
          }


          /// <summary>
          /// Each property below reads straight from result without PrepareBuilder, so reads never
          /// force a copy; only setters and Clear methods do.
          /// </summary>
          public bool HasProtocolId {
            get { return result.hasProtocolId; }
          }
          public string ProtocolId {
            get { return result.ProtocolId; }
            set { SetProtocolId(value); }
          }
          /// <summary>
          /// Rejects null before PrepareBuilder, so a failed call leaves the builder and any shared
          /// message unchanged.
          /// </summary>
          public Builder SetProtocolId(string value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasProtocolId = true;
            result.protocolId_ = value;
            return this;
          }
          /// <summary>
          /// Clearing resets both the has-flag and the stored value, so a later merge or print sees
          /// the field as absent.
          /// </summary>
          public Builder ClearProtocolId() {
            PrepareBuilder();
            result.hasProtocolId = false;
            result.protocolId_ = "";
            return this;
          }

          public bool HasConnection {
            get { return result.hasConnection; }
          }
          public global::FrameWork.Data.PTZ.config.Types.connection_setting Connection {
            get { return result.Connection; }
            set { SetConnection(value); }
          }
          /// <summary>
          /// Stores the given message by reference; no copy is made.
          /// </summary>
          public Builder SetConnection(global::FrameWork.Data.PTZ.config.Types.connection_setting value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasConnection = true;
            result.connection_ = value;
            return this;
          }
          /// <summary>
          /// Stores the result of builderForValue.Build() rather than the builder itself, so the
          /// value is captured at the time of this call.
          /// </summary>
          public Builder SetConnection(global::FrameWork.Data.PTZ.config.Types.connection_setting.Builder builderForValue) {
            pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            PrepareBuilder();
            result.hasConnection = true;
            result.connection_ = builderForValue.Build();
            return this;
          }
          /// <summary>
          /// If a non-default connection is already present, the new value is merged into a copy of
          /// it built from CreateBuilder(existing), so fields that value does not set are kept.
          /// Otherwise value replaces it by reference. Either way hasConnection ends up true.
          /// </summary>
          public Builder MergeConnection(global::FrameWork.Data.PTZ.config.Types.connection_setting value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            if (result.hasConnection &&
                result.connection_ != global::FrameWork.Data.PTZ.config.Types.connection_setting.DefaultInstance) {
              result.connection_ = global::FrameWork.Data.PTZ.config.Types.connection_setting.CreateBuilder(result.connection_).MergeFrom(value).BuildPartial();
            } else {
              result.connection_ = value;
            }
            result.hasConnection = true;
            return this;
          }
          public Builder ClearConnection() {
            PrepareBuilder();
            result.hasConnection = false;
            // Unlike the scalar fields, the cleared connection is stored as null rather than a
            // default message.
            result.connection_ = null;
            return this;
          }

          public bool HasUseSpeed {
            get { return result.hasUseSpeed; }
          }
          public bool UseSpeed {
            get { return result.UseSpeed; }
            set { SetUseSpeed(value); }
          }
          /// <summary>
          /// The setter marks the field present even when value equals the cleared value, so false
          /// set explicitly and an unset field differ in HasUseSpeed and in MergeFrom.
          /// </summary>
          public Builder SetUseSpeed(bool value) {
            PrepareBuilder();
            result.hasUseSpeed = true;
            result.useSpeed_ = value;
            return this;
          }
          public Builder ClearUseSpeed() {
            PrepareBuilder();
            result.hasUseSpeed = false;
            result.useSpeed_ = false;
            return this;
          }

          public bool HasPanSpeed {
            get { return result.hasPanSpeed; }
          }
          public double PanSpeed {
            get { return result.PanSpeed; }
            set { SetPanSpeed(value); }
          }
          public Builder SetPanSpeed(double value) {
            PrepareBuilder();
            result.hasPanSpeed = true;
            result.panSpeed_ = value;
            return this;
          }
          /// <summary>
          /// Each double speed setter and Clear method follows the same pattern: PrepareBuilder,
          /// then flag and value; clearing stores 0 for pan, tilt, zoom and focus speed.
          /// </summary>
          public Builder ClearPanSpeed() {
            PrepareBuilder();
            result.hasPanSpeed = false;
            result.panSpeed_ = 0D;
            return this;
          }

          public bool HasTiltSpeed {
            get { return result.hasTiltSpeed; }
          }
          public double TiltSpeed {
            get { return result.TiltSpeed; }
            set { SetTiltSpeed(value); }
          }
          public Builder SetTiltSpeed(double value) {
            PrepareBuilder();
            result.hasTiltSpeed = true;
            result.tiltSpeed_ = value;
            return this;
          }
          public Builder ClearTiltSpeed() {
            PrepareBuilder();
            result.hasTiltSpeed = false;
            result.tiltSpeed_ = 0D;
            return this;
          }

          public bool HasZoomSpeed {
            get { return result.hasZoomSpeed; }
          }
          public double ZoomSpeed {
            get { return result.ZoomSpeed; }
            set { SetZoomSpeed(value); }
          }
          public Builder SetZoomSpeed(double value) {
            PrepareBuilder();
            result.hasZoomSpeed = true;
            result.zoomSpeed_ = value;
            return this;
          }
          public Builder ClearZoomSpeed() {
            PrepareBuilder();
            result.hasZoomSpeed = false;
            result.zoomSpeed_ = 0D;
            return this;
          }

          public bool HasFocusSpeed {
            get { return result.hasFocusSpeed; }
          }
          public double FocusSpeed {
            get { return result.FocusSpeed; }
            set { SetFocusSpeed(value); }
          }
          public Builder SetFocusSpeed(double value) {
            PrepareBuilder();
            result.hasFocusSpeed = true;
            result.focusSpeed_ = value;
            return this;
          }
          public Builder ClearFocusSpeed() {
            PrepareBuilder();
            result.hasFocusSpeed = false;
            result.focusSpeed_ = 0D;
            return this;
          }

          public bool HasPresetSpeed {
            get { return result.hasPresetSpeed; }
          }
          public double PresetSpeed {
            get { return result.PresetSpeed; }
            set { SetPresetSpeed(value); }
          }
          public Builder SetPresetSpeed(double value) {
            PrepareBuilder();
            result.hasPresetSpeed = true;
            result.presetSpeed_ = value;
            return this;
          }
          public Builder ClearPresetSpeed() {
            PrepareBuilder();
            result.hasPresetSpeed = false;
            // Preset speed clears to 1 rather than 0, unlike the other speed fields, so a cleared
            // builder stores 1 here with hasPresetSpeed false.
            result.presetSpeed_ = 1D;
            return this;
          }

          public bool HasPan {
            get { return result.hasPan; }
          }
          public double Pan {
            get { return result.Pan; }
            set { SetPan(value); }
          }
          public Builder SetPan(double value) {
            PrepareBuilder();
            result.hasPan = true;
            result.pan_ = value;
            return this;
          }
          /// <summary>
          /// Pan, tilt and zoom clear to 0.
          /// </summary>
          public Builder ClearPan() {
            PrepareBuilder();
            result.hasPan = false;
            result.pan_ = 0D;
            return this;
          }

          public bool HasTilt {
            get { return result.hasTilt; }
          }
          public double Tilt {
            get { return result.Tilt; }
            set { SetTilt(value); }
          }
          public Builder SetTilt(double value) {
            PrepareBuilder();
            result.hasTilt = true;
            result.tilt_ = value;
            return this;
          }
          public Builder ClearTilt() {
            PrepareBuilder();
            result.hasTilt = false;
            result.tilt_ = 0D;
            return this;
          }

          public bool HasZoom {
            get { return result.hasZoom; }
          }
          public double Zoom {
            get { return result.Zoom; }
            set { SetZoom(value); }
          }
          public Builder SetZoom(double value) {
            PrepareBuilder();
            result.hasZoom = true;
            result.zoom_ = value;
            return this;
          }
          public Builder ClearZoom() {
            PrepareBuilder();
            result.hasZoom = false;
            result.zoom_ = 0D;
            return this;
          }

          public bool HasAutoFocus {
            get { return result.hasAutoFocus; }
          }
          public bool AutoFocus {
            get { return result.AutoFocus; }
            set { SetAutoFocus(value); }
          }
          public Builder SetAutoFocus(bool value) {
            PrepareBuilder();
            result.hasAutoFocus = true;
            result.autoFocus_ = value;
            return this;
          }
          public Builder ClearAutoFocus() {
            PrepareBuilder();
            result.hasAutoFocus = false;
            // Clearing auto focus stores true, not false; the same holds for auto iris below.
            result.autoFocus_ = true;
            return this;
          }

          public bool HasFocus {
            get { return result.hasFocus; }
          }
          public double Focus {
            get { return result.Focus; }
            set { SetFocus(value); }
          }
          public Builder SetFocus(double value) {
            PrepareBuilder();
            result.hasFocus = true;
            result.focus_ = value;
            return this;
          }
          public Builder ClearFocus() {
            PrepareBuilder();
            result.hasFocus = false;
            // Focus clears to 0.5, the only fractional reset value among these fields.
            result.focus_ = 0.5D;
            return this;
          }

          public bool HasAutoIris {
            get { return result.hasAutoIris; }
          }
          public bool AutoIris {
            get { return result.AutoIris; }
            set { SetAutoIris(value); }
          }
          public Builder SetAutoIris(bool value) {
            PrepareBuilder();
            result.hasAutoIris = true;
            result.autoIris_ = value;
            return this;
          }
          public Builder ClearAutoIris() {
            PrepareBuilder();
            result.hasAutoIris = false;
            result.autoIris_ = true;
            return this;
          }

          public bool HasIris {
            get { return result.hasIris; }
          }
          public double Iris {
            get { return result.Iris; }
            set { SetIris(value); }
          }
          public Builder SetIris(double value) {
            PrepareBuilder();
            result.hasIris = true;
            result.iris_ = value;
            return this;
          }
          public Builder ClearIris() {
            PrepareBuilder();
            result.hasIris = false;
            // Iris clears to 1, like preset speed.
            result.iris_ = 1D;
            return this;
          }

          public bool HasWb {
            get { return result.hasWb; }
          }
          public global::FrameWork.Data.PTZ.config.Types.white_balance_enum Wb {
            get { return result.Wb; }
            set { SetWb(value); }
          }
          /// <summary>
          /// The enum value is stored as given with no range check; only parsing goes through
          /// ReadEnum's check.
          /// </summary>
          public Builder SetWb(global::FrameWork.Data.PTZ.config.Types.white_balance_enum value) {
            PrepareBuilder();
            result.hasWb = true;
            result.wb_ = value;
            return this;
          }
          public Builder ClearWb() {
            PrepareBuilder();
            result.hasWb = false;
            // White balance clears to white_balance_auto.
            result.wb_ = global::FrameWork.Data.PTZ.config.Types.white_balance_enum.white_balance_auto;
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
          /// Same pattern as the other boolean setters: copy on write, then set the flag and the
          /// value.
          /// </summary>
          public Builder SetEnabled(bool value) {
            PrepareBuilder();
            result.hasEnabled = true;
            result.enabled_ = value;
            return this;
          }
        }
      }
    }
  }
}
