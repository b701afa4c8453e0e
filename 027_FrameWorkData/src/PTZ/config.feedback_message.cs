/*
 * Defines PTZ message types that travel as protocol buffers: setters and clearers for camera
 * settings, a complete feedback_message, and the fields of command_message. Each field has a value
 * and a separate presence flag. Only fields whose flag is set are written, sized, hashed, compared
 * and printed. A feedback_message is read by creating a Builder, merging bytes, a stream or
 * another message into it, and calling BuildParsed or BuildPartial. The Builder is copy-on-write:
 * it points at a shared message until the first mutation, and PrepareBuilder then swaps in a
 * private copy. After a build it goes back to read-only, so a returned message is not changed by
 * later builder calls.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace FrameWork.Data.PTZ {
  #region Messages

  public sealed partial class config : pb::GeneratedMessageLite<config, config.Builder> {
    public static partial class Types {
      #region Nested messages
      public sealed partial class camera : pb::GeneratedMessageLite<camera, camera.Builder> {
        #region Nested builder sub-message
        public sealed partial class Builder : pb::GeneratedBuilderLite<camera, Builder> {
          #region ClearMethod and Setters for field: enabled
          /// <summary>
          /// Clears the presence flag and resets the stored value to false, then returns the same
          /// builder so calls can be chained.
          /// </summary>
          public global::FrameWork.Data.PTZ.config.Types.camera.Builder ClearEnabled() {
            PrepareBuilder();
            result.hasEnabled = false;
            result.enabled_ = false;
            return this;
          }
          #endregion
          #region Accessors and mutators for field: connected
          /// <summary>
          /// Whether to allow the ptz to connect to the camera
          /// </summary>
          public bool HasConnected {
            // Presence is kept apart from the value, because Connected alone cannot tell an
            // explicit false from a field that was never set.
            get { return result.hasConnected; }
          }
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          public bool Connected {
            // The setter goes through SetConnected, so assigning the property also marks the field
            // present.
            get { return result.Connected; }
            set { SetConnected(value); }
          }

          /// <summary>
          /// Whether to allow the ptz to connect to the camera
          /// </summary>
          public global::FrameWork.Data.PTZ.config.Types.camera.Builder SetConnected(bool value) {
            // Every mutator here calls PrepareBuilder before it writes to result; a new mutator
            // should keep that order.
            PrepareBuilder();
            // Presence is set even for false, so SetConnected(false) leaves HasConnected true,
            // unlike ClearConnected.
            result.hasConnected = true;
            result.connected_ = value;
            return this;
          }

          /// <summary>
          /// Whether to allow the ptz to connect to the camera
          /// </summary>
          public global::FrameWork.Data.PTZ.config.Types.camera.Builder ClearConnected() {
            // Unlike SetConnected(false), this also drops the presence flag, so the field counts
            // as unset again.
            PrepareBuilder();
            result.hasConnected = false;
            result.connected_ = false;
            return this;
          }
          #endregion
          #region Accessors and mutators for field: moving
          /// <summary>
          /// Same pattern as connected: a presence flag beside a bool value.
          /// </summary>
          public bool HasMoving {
            get { return result.hasMoving; }
          }
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          public bool Moving {
            get { return result.Moving; }
            set { SetMoving(value); }
          }
          /// <summary>
          /// Marks moving as present whatever the value, so true and false both count as set.
          /// </summary>
          public global::FrameWork.Data.PTZ.config.Types.camera.Builder SetMoving(bool value) {
            PrepareBuilder();
            result.hasMoving = true;
            result.moving_ = value;
            return this;
          }
          /// <summary>
          /// Resets both the flag and the value; the stored false is the unset default.
          /// </summary>
          public global::FrameWork.Data.PTZ.config.Types.camera.Builder ClearMoving() {
            PrepareBuilder();
            result.hasMoving = false;
            result.moving_ = false;
            return this;
          }
          #endregion
          #region Accessors and mutators for field: flip
          /// <summary>
          /// Reports whether flip was set explicitly, separately from its value.
          /// </summary>
          public bool HasFlip {
            get { return result.hasFlip; }
          }
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          public bool Flip {
            get { return result.Flip; }
            set { SetFlip(value); }
          }
          /// <summary>
          /// Records flip and marks it present, then returns this builder for chaining.
          /// </summary>
          public global::FrameWork.Data.PTZ.config.Types.camera.Builder SetFlip(bool value) {
            PrepareBuilder();
            result.hasFlip = true;
            result.flip_ = value;
            return this;
          }
          /// <summary>
          /// Drops flip back to unset with a false value.
          /// </summary>
          public global::FrameWork.Data.PTZ.config.Types.camera.Builder ClearFlip() {
            PrepareBuilder();
            result.hasFlip = false;
            result.flip_ = false;
            return this;
          }
          #endregion
          #region Accessors and mutators for field: tally-preview
          /// <summary>
          /// Presence of tally-preview, kept apart from its bool value.
          /// </summary>
          public bool HasTallyPreview {
            get { return result.hasTallyPreview; }
          }
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          public bool TallyPreview {
            get { return result.TallyPreview; }
            set { SetTallyPreview(value); }
          }
          /// <summary>
          /// Stores tally-preview and marks it present even when the value is false.
          /// </summary>
          public global::FrameWork.Data.PTZ.config.Types.camera.Builder SetTallyPreview(bool value) {
            PrepareBuilder();
            result.hasTallyPreview = true;
            result.tallyPreview_ = value;
            return this;
          }
          /// <summary>
          /// Returns tally-preview to unset, with the stored value reset to false.
          /// </summary>
          public global::FrameWork.Data.PTZ.config.Types.camera.Builder ClearTallyPreview() {
            PrepareBuilder();
            result.hasTallyPreview = false;
            result.tallyPreview_ = false;
            return this;
          }
          #endregion
          #region Accessors and mutators for field: tally-program
          /// <summary>
          /// Presence of tally-program, kept apart from its bool value.
          /// </summary>
          public bool HasTallyProgram {
            get { return result.hasTallyProgram; }
          }
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          public bool TallyProgram {
            get { return result.TallyProgram; }
            set { SetTallyProgram(value); }
          }
          /// <summary>
          /// Stores tally-program and marks it present.
          /// </summary>
          public global::FrameWork.Data.PTZ.config.Types.camera.Builder SetTallyProgram(bool value) {
            PrepareBuilder();
            result.hasTallyProgram = true;
            result.tallyProgram_ = value;
            return this;
          }
          /// <summary>
          /// Returns tally-program to unset, with a false value.
          /// </summary>
          public global::FrameWork.Data.PTZ.config.Types.camera.Builder ClearTallyProgram() {
            PrepareBuilder();
            result.hasTallyProgram = false;
            result.tallyProgram_ = false;
            return this;
          }
          #endregion
          #region Accessors and mutators for field: input_index
          /// <summary>
          /// Index of the video input corresponding to this PTZ model (0, 1, 2..). Set to -1 to disable.
          /// </summary>
          public bool HasInputIndex {
            // A presence flag is needed because -1 can be set explicitly as well as being the
            // cleared value.
            get { return result.hasInputIndex; }
          }
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          public int InputIndex {
            get { return result.InputIndex; }
            // Assigning the property goes through SetInputIndex, so the field is also marked
            // present.
            set { SetInputIndex(value); }
          }

          /// <summary>
          /// Index of the video input corresponding to this PTZ model (0, 1, 2..). Set to -1 to disable.
          /// </summary>
          public global::FrameWork.Data.PTZ.config.Types.camera.Builder SetInputIndex(int value) {
            PrepareBuilder();
            // SetInputIndex(-1) stores the same number as ClearInputIndex but leaves the field
            // present, so the two calls are not interchangeable.
            result.hasInputIndex = true;
            result.inputIndex_ = value;
            return this;
          }

          /// <summary>
          /// Index of the video input corresponding to this PTZ model (0, 1, 2..). Set to -1 to disable.
          /// </summary>
          public global::FrameWork.Data.PTZ.config.Types.camera.Builder ClearInputIndex() {
            PrepareBuilder();
            result.hasInputIndex = false;
            // Clearing resets the value to -1, not 0, so a cleared builder holds the disabled
            // value from the doc comment rather than pointing at input 0.
            result.inputIndex_ = -1;
            return this;
          }
          #endregion
          #region Accessors and mutators for field: invert-pan
          /// <summary>
          /// Presence of invert-pan, kept apart from its value.
          /// </summary>
          public bool HasInvertPan {
            get { return result.hasInvertPan; }
          }
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          public bool InvertPan {
            get { return result.InvertPan; }
            set { SetInvertPan(value); }
          }
          /// <summary>
          /// Stores invert-pan and marks it present.
          /// </summary>
          public global::FrameWork.Data.PTZ.config.Types.camera.Builder SetInvertPan(bool value) {
            PrepareBuilder();
            result.hasInvertPan = true;
            result.invertPan_ = value;
            return this;
          }
          /// <summary>
          /// Returns invert-pan to unset with a false value.
          /// </summary>
          public global::FrameWork.Data.PTZ.config.Types.camera.Builder ClearInvertPan() {
            PrepareBuilder();
            result.hasInvertPan = false;
            result.invertPan_ = false;
            return this;
          }
          #endregion
          #region Accessors and mutators for field: invert-tilt
          /// <summary>
          /// Presence of invert-tilt, kept apart from its value.
          /// </summary>
          public bool HasInvertTilt {
            get { return result.hasInvertTilt; }
          }
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          public bool InvertTilt {
            get { return result.InvertTilt; }
            set { SetInvertTilt(value); }
          }
          /// <summary>
          /// Stores invert-tilt and marks it present.
          /// </summary>
          public global::FrameWork.Data.PTZ.config.Types.camera.Builder SetInvertTilt(bool value) {
            PrepareBuilder();
            result.hasInvertTilt = true;
            result.invertTilt_ = value;
            return this;
          }
          /// <summary>
          /// Returns invert-tilt to unset with a false value.
          /// </summary>
          public global::FrameWork.Data.PTZ.config.Types.camera.Builder ClearInvertTilt() {
            PrepareBuilder();
            result.hasInvertTilt = false;
            result.invertTilt_ = false;
            return this;
          }
          #endregion
          #region Accessors and mutators for field: invert-zoom
          /// <summary>
          /// Presence of invert-zoom, kept apart from its value.
          /// </summary>
          public bool HasInvertZoom {
            get { return result.hasInvertZoom; }
          }
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          public bool InvertZoom {
            get { return result.InvertZoom; }
            set { SetInvertZoom(value); }
          }
          /// <summary>
          /// Stores invert-zoom and marks it present.
          /// </summary>
          public global::FrameWork.Data.PTZ.config.Types.camera.Builder SetInvertZoom(bool value) {
            PrepareBuilder();
            result.hasInvertZoom = true;
            result.invertZoom_ = value;
            return this;
          }
          /// <summary>
          /// Returns invert-zoom to unset with a false value.
          /// </summary>
          public global::FrameWork.Data.PTZ.config.Types.camera.Builder ClearInvertZoom() {
            PrepareBuilder();
            result.hasInvertZoom = false;
            result.invertZoom_ = false;
            return this;
          }
          #endregion
          #region Accessors and mutators for field: credentials
          public bool HasCredentials {
            get { return result.hasCredentials; }
          }
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          public global::FrameWork.Data.PTZ.config.Types.auth_type Credentials {
            get { return result.Credentials; }
            set { SetCredentials(value); }
          }
          public global::FrameWork.Data.PTZ.config.Types.camera.Builder SetCredentials(global::FrameWork.Data.PTZ.config.Types.auth_type value) {
            // Null is rejected before PrepareBuilder runs, so a failed call leaves the builder
            // unchanged; a non-null value is stored by reference.
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasCredentials = true;
            result.credentials_ = value;
            return this;
          }
          public global::FrameWork.Data.PTZ.config.Types.camera.Builder SetCredentials(global::FrameWork.Data.PTZ.config.Types.auth_type.Builder builderForValue) {
            // The builder is built once, at call time, so later changes to builderForValue do not
            // reach this field.
            pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            PrepareBuilder();
            result.hasCredentials = true;
            result.credentials_ = builderForValue.Build();
            return this;
          }
          public global::FrameWork.Data.PTZ.config.Types.camera.Builder MergeCredentials(global::FrameWork.Data.PTZ.config.Types.auth_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            // A field-by-field merge happens only when credentials are already present and are not
            // the shared DefaultInstance; otherwise the incoming message is stored as it is.
            if (result.hasCredentials &&
                result.credentials_ != global::FrameWork.Data.PTZ.config.Types.auth_type.DefaultInstance) {
              // Copies the current credentials into a new auth_type builder and merges value over
              // them. BuildPartial produces the result without an initialization check.
              result.credentials_ = global::FrameWork.Data.PTZ.config.Types.auth_type.CreateBuilder(result.credentials_).MergeFrom(value).BuildPartial();
            } else {
              result.credentials_ = value;
            }
            // The field counts as present after a merge in either branch.
            result.hasCredentials = true;
            return this;
          }
          public global::FrameWork.Data.PTZ.config.Types.camera.Builder ClearCredentials() {
            PrepareBuilder();
            result.hasCredentials = false;
            // Presence is dropped and the reference is released.
            result.credentials_ = null;
            return this;
          }
          #endregion
        }
        #endregion
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed partial class feedback_message : pb::GeneratedMessageLite<feedback_message, feedback_message.Builder> {
        /// <summary>
        /// The constructor is private, so instances come only from defaultInstance and from
        /// Builder.
        /// </summary>
        private feedback_message() { }
        /// <summary>
        /// Shared empty message with every presence flag false. New builders start from it, and
        /// MergeFrom returns early when handed it.
        /// </summary>
        private static readonly feedback_message defaultInstance = new feedback_message().MakeReadOnly();
        /// <summary>
        /// Kept in ordinal sorted order because MergeFrom binary-searches it; entry i pairs with
        /// the tag at index i of _feedbackMessageFieldTags.
        /// </summary>
        private static readonly string[] _feedbackMessageFieldNames = new string[] { "camera_index", "camera_specs", "connected", "current_state", "moving" };
        /// <summary>
        /// Each tag is field number times 8 plus wire type. For example, camera_specs is field 5,
        /// length-delimited: 5*8+2 = 42; connected is field 3, varint: 3*8+0 = 24.
        /// </summary>
        private static readonly uint[] _feedbackMessageFieldTags = new uint[] { 8, 42, 24, 18, 32 };
        public static feedback_message DefaultInstance {
          // One instance shared by all callers; it is never mutated, because builders copy before
          // writing.
          get { return defaultInstance; }
        }

        public override feedback_message DefaultInstanceForType {
          get { return DefaultInstance; }
        }

        protected override feedback_message ThisMessage {
          get { return this; }
        }

        /// <summary>Field number for the "camera_index" field.</summary>
        public const int CameraIndexFieldNumber = 1;
        /// <summary>
        /// Presence flag for camera_index; an unset field and one set to 0 both read as 0 but are
        /// treated differently everywhere.
        /// </summary>
        private bool hasCameraIndex;
        private int cameraIndex_;
        public bool HasCameraIndex {
          get { return hasCameraIndex; }
        }
        public int CameraIndex {
          get { return cameraIndex_; }
        }

        /// <summary>Field number for the "current_state" field.</summary>
        public const int CurrentStateFieldNumber = 2;
        private bool hasCurrentState;
        /// <summary>
        /// Null while unset; the CurrentState getter substitutes the default instance.
        /// </summary>
        private global::FrameWork.Data.PTZ.config.Types.preset currentState_;
        public bool HasCurrentState {
          get { return hasCurrentState; }
        }
        public global::FrameWork.Data.PTZ.config.Types.preset CurrentState {
          // Callers never receive null; an unset field reads as the empty preset.
          get { return currentState_ ?? global::FrameWork.Data.PTZ.config.Types.preset.DefaultInstance; }
        }

        /// <summary>Field number for the "connected" field.</summary>
        public const int ConnectedFieldNumber = 3;
        private bool hasConnected;
        private bool connected_;
        public bool HasConnected {
          get { return hasConnected; }
        }
        public bool Connected {
          get { return connected_; }
        }

        /// <summary>Field number for the "moving" field.</summary>
        public const int MovingFieldNumber = 4;
        private bool hasMoving;
        private bool moving_;
        public bool HasMoving {
          get { return hasMoving; }
        }
        public bool Moving {
          get { return moving_; }
        }

        /// <summary>Field number for the "camera_specs" field.</summary>
        public const int CameraSpecsFieldNumber = 5;
        private bool hasCameraSpecs;
        /// <summary>
        /// Null while unset; the CameraSpecs getter substitutes the default instance.
        /// </summary>
        private global::FrameWork.Data.PTZ.config.Types.camera_specs cameraSpecs_;
        public bool HasCameraSpecs {
          get { return hasCameraSpecs; }
        }
        public global::FrameWork.Data.PTZ.config.Types.camera_specs CameraSpecs {
          // Callers never receive null; an unset field reads as the empty camera_specs.
          get { return cameraSpecs_ ?? global::FrameWork.Data.PTZ.config.Types.camera_specs.DefaultInstance; }
        }

        public override bool IsInitialized {
          get {
            // No field here is required, so this check always passes.
            return true;
          }
        }

        /// <summary>
        /// Writes present fields in field-number order 1 to 5. A present false or 0 is still
        /// written. The field_names indices are positions in the sorted array, so current_state is
        /// index 3, not 1.
        /// </summary>
        public override void WriteTo(pb::ICodedOutputStream output) {
          int size = SerializedSize;
          string[] field_names = _feedbackMessageFieldNames;
          // An unset field produces no bytes at all, so its number never appears on the wire.
          if (hasCameraIndex) {
            output.WriteInt32(1, field_names[0], CameraIndex);
          }
          if (hasCurrentState) {
            output.WriteMessage(2, field_names[3], CurrentState);
          }
          if (hasConnected) {
            output.WriteBool(3, field_names[2], Connected);
          }
          if (hasMoving) {
            output.WriteBool(4, field_names[4], Moving);
          }
          if (hasCameraSpecs) {
            output.WriteMessage(5, field_names[1], CameraSpecs);
          }
        }

        /// <summary>
        /// -1 means not yet computed. A real size is never negative, so even 0 for an empty message
        /// is cached.
        /// </summary>
        private int memoizedSerializedSize = -1;
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            // Returns the cached size once it has been computed.
            if (size != -1) return size;

            size = 0;
            if (hasCameraIndex) {
              // A tag byte plus a varint: CameraIndex 1 costs 2 bytes, while a negative value is
              // sign-extended to a 10-byte varint, costing 11.
              size += pb::CodedOutputStream.ComputeInt32Size(1, CameraIndex);
            }
            if (hasCurrentState) {
              // Counts the tag, the length prefix and the nested message's own size.
              size += pb::CodedOutputStream.ComputeMessageSize(2, CurrentState);
            }
            if (hasConnected) {
              // A bool costs one tag byte plus one value byte, so 2 bytes whether true or false.
              size += pb::CodedOutputStream.ComputeBoolSize(3, Connected);
            }
            if (hasMoving) {
              size += pb::CodedOutputStream.ComputeBoolSize(4, Moving);
            }
            if (hasCameraSpecs) {
              size += pb::CodedOutputStream.ComputeMessageSize(5, CameraSpecs);
            }
            // Caches the total so that later calls and WriteTo do not recompute it.
            memoizedSerializedSize = size;
            return size;
          }
        }

        #region Lite runtime methods
        public override int GetHashCode() {
          // Seeds the hash with the type's hash and XORs in each present field. Only present
          // fields contribute, matching Equals, so equal messages hash equally.
          int hash = GetType().GetHashCode();
          if (hasCameraIndex) hash ^= cameraIndex_.GetHashCode();
          if (hasCurrentState) hash ^= currentState_.GetHashCode();
          if (hasConnected) hash ^= connected_.GetHashCode();
          if (hasMoving) hash ^= moving_.GetHashCode();
          if (hasCameraSpecs) hash ^= cameraSpecs_.GetHashCode();
          return hash;
        }

        public override bool Equals(object obj) {
          // A null object, or one of another type, gives false.
          feedback_message other = obj as feedback_message;
          if (other == null) return false;
          // Presence must match before values are compared. A message with CameraIndex explicitly
          // 0 is not equal to one where it is unset, although both read 0.
          if (hasCameraIndex != other.hasCameraIndex || (hasCameraIndex && !cameraIndex_.Equals(other.cameraIndex_))) return false;
          // Nested messages are compared with their own Equals once both are present.
          if (hasCurrentState != other.hasCurrentState || (hasCurrentState && !currentState_.Equals(other.currentState_))) return false;
          if (hasConnected != other.hasConnected || (hasConnected && !connected_.Equals(other.connected_))) return false;
          if (hasMoving != other.hasMoving || (hasMoving && !moving_.Equals(other.moving_))) return false;
          if (hasCameraSpecs != other.hasCameraSpecs || (hasCameraSpecs && !cameraSpecs_.Equals(other.cameraSpecs_))) return false;
          return true;
        }

        public override void PrintTo(global::System.IO.TextWriter writer) {
          // Each field is passed with its presence flag, in field-number order.
          PrintField("camera_index", hasCameraIndex, cameraIndex_, writer);
          PrintField("current_state", hasCurrentState, currentState_, writer);
          PrintField("connected", hasConnected, connected_, writer);
          PrintField("moving", hasMoving, moving_, writer);
          PrintField("camera_specs", hasCameraSpecs, cameraSpecs_, writer);
        }
        #endregion

        /// <summary>
        /// Every ParseFrom overload follows the same path: a fresh builder, a merge of the input,
        /// then BuildParsed.
        /// </summary>
        public static feedback_message ParseFrom(pb::ByteString data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static feedback_message ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          // Same path, with the registry passed on to the merge.
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static feedback_message ParseFrom(byte[] data) {
          // Parses a byte array holding exactly one message.
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static feedback_message ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static feedback_message ParseFrom(global::System.IO.Stream input) {
          // Reads the stream as one message.
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static feedback_message ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        public static feedback_message ParseDelimitedFrom(global::System.IO.Stream input) {
          // Reads a length prefix first and then only that many bytes, so several messages can
          // follow each other in one stream.
          return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
        }
        public static feedback_message ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
        }
        public static feedback_message ParseFrom(pb::ICodedInputStream input) {
          // Parses from an already-open coded input stream.
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static feedback_message ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        private feedback_message MakeReadOnly() {
          // Returns the same instance unchanged. Read-only status is tracked by the builder's
          // resultIsReadOnly flag, not by the message.
          return this;
        }

        /// <summary>
        /// Starts an empty builder that points at the shared default instance.
        /// </summary>
        public static Builder CreateBuilder() { return new Builder(); }
        /// <summary>
        /// The new builder shares this message until its first mutation.
        /// </summary>
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(feedback_message prototype) {
          // Wraps prototype without copying it; the copy happens on the first change.
          return new Builder(prototype);
        }

        #region Nested builder sub-message
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed partial class Builder : pb::GeneratedBuilderLite<feedback_message, Builder> {
          /// <summary>
          /// True while result may be shared (the default instance, a prototype or an already built
          /// message), so result must be copied before any write.
          /// </summary>
          private bool resultIsReadOnly;
          /// <summary>
          /// The message under construction; it is exposed to callers through BuildPartial.
          /// </summary>
          private feedback_message result;

          #region Lite runtime methods

          override protected feedback_message.Builder ThisBuilder {
            get { return this; }
          }

          public Builder() {
            // No allocation happens until a mutator calls PrepareBuilder.
            result = global::FrameWork.Data.PTZ.config.Types.feedback_message.DefaultInstance;
            resultIsReadOnly = true;
          }

          internal Builder(feedback_message cloneFrom) {
            // Shares cloneFrom; the read-only flag ensures the first write copies it rather than
            // changing the source.
            result = cloneFrom;
            resultIsReadOnly = true;
          }

          private feedback_message PrepareBuilder() {
            // Copy-on-write: a shared result is replaced by a fresh message and the old contents
            // are merged in.
            if (resultIsReadOnly) {
              global::FrameWork.Data.PTZ.config.Types.feedback_message original = result;
              result = new feedback_message();
              // The flag must be cleared before MergeFrom, because MergeFrom calls PrepareBuilder
              // again and would otherwise recurse without end.
              resultIsReadOnly = false;
              // If original is the default instance, MergeFrom returns at once and the fresh empty
              // message is correct as it is.
              MergeFrom(original);
            }
            return result;
          }

          public override bool IsInitialized {
            get { return result.IsInitialized; }
          }

          protected override feedback_message MessageBeingBuilt {
            // Forces a private copy, so whatever the base class does with the message cannot touch
            // a shared instance.
            get { return PrepareBuilder(); }
          }

          public override feedback_message.Builder Clear() {
            // Returns to the shared default without allocating. A message built earlier keeps its
            // old result.
            result = global::FrameWork.Data.PTZ.config.Types.feedback_message.DefaultInstance;
            resultIsReadOnly = true;
            return this;
          }

          public override feedback_message.Builder Clone() {
            // While shared, the clone can share the same instance; otherwise it gets its own copy,
            // so the two builders never mutate one object.
            if (resultIsReadOnly) {
              return new feedback_message.Builder(result);
            } else {
              return new feedback_message.Builder().MergeFrom(result);
            }
          }

          public override global::FrameWork.Data.PTZ.config.Types.feedback_message DefaultInstanceForType {
            get { return global::FrameWork.Data.PTZ.config.Types.feedback_message.DefaultInstance; }
          }

          public override global::FrameWork.Data.PTZ.config.Types.feedback_message BuildPartial() {
            // If nothing has changed since the last build, the same instance is returned again.
            if (resultIsReadOnly) {
              return result;
            }
            // Marks result shared, so a later mutation copies first and the message returned here
            // stays as it was. For example, BuildPartial then SetMoving(true) leaves the returned
            // message's moving unchanged.
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }

          public override feedback_message.Builder MergeFrom(pb::IMessageLite other) {
            // A message of the same type takes the typed merge; any other kind is handed to the
            // base implementation.
            if (other is feedback_message) {
              return MergeFrom((feedback_message) other);
            } else {
              base.MergeFrom(other);
              return this;
            }
          }

          public override feedback_message.Builder MergeFrom(feedback_message other) {
            // The default instance has nothing set, so merging it is skipped without forcing a
            // copy.
            if (other == global::FrameWork.Data.PTZ.config.Types.feedback_message.DefaultInstance) return this;
            PrepareBuilder();
            // Only present fields are taken. Scalars overwrite; nested messages merge through the
            // Merge methods.
            if (other.HasCameraIndex) {
              // Assignment goes through the property setter, so presence is set as well.
              CameraIndex = other.CameraIndex;
            }
            if (other.HasCurrentState) {
              // Merges into any existing current state instead of replacing it.
              MergeCurrentState(other.CurrentState);
            }
            if (other.HasConnected) {
              Connected = other.Connected;
            }
            if (other.HasMoving) {
              Moving = other.Moving;
            }
            if (other.HasCameraSpecs) {
              MergeCameraSpecs(other.CameraSpecs);
            }
            return this;
          }

          public override feedback_message.Builder MergeFrom(pb::ICodedInputStream input) {
            // Uses the empty registry, so no extensions are recognized.
            return MergeFrom(input, pb::ExtensionRegistry.Empty);
          }

          public override feedback_message.Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            // The copy is made once, up front; the cases below then write result's fields
            // directly.
            PrepareBuilder();
            uint tag;
            string field_name;
            // ReadTag returns false at the end of input, which ends the loop normally.
            while (input.ReadTag(out tag, out field_name)) {
              // A tag of 0 with a name means the input identified the field by name. The sorted
              // names map it to its tag: for example, "moving" is index 4, giving tag 32.
              if(tag == 0 && field_name != null) {
                int field_ordinal = global::System.Array.BinarySearch(_feedbackMessageFieldNames, field_name, global::System.StringComparer.Ordinal);
                if(field_ordinal >= 0)
                  tag = _feedbackMessageFieldTags[field_ordinal];
                else {
                  // An unrecognized name goes to ParseUnknownField, and the loop moves on to the
                  // next field.
                  ParseUnknownField(input, extensionRegistry, tag, field_name);
                  continue;
                }
              }
              switch (tag) {
                case 0: {
                  // A 0 tag with no name is not a valid field.
                  throw pb::InvalidProtocolBufferException.InvalidTag();
                }
                default: {
                  // An end-group tag closes the group this message was read from, so parsing stops
                  // there and returns.
                  if (pb::WireFormat.IsEndGroupTag(tag)) {
                    return this;
                  }
                  // Any other unrecognized tag goes to ParseUnknownField.
                  ParseUnknownField(input, extensionRegistry, tag, field_name);
                  break;
                }
                case 8: {
                  // ReadInt32 reports whether a value was read, and that result becomes the
                  // presence flag.
                  result.hasCameraIndex = input.ReadInt32(ref result.cameraIndex_);
                  break;
                }
                case 18: {
                  global::FrameWork.Data.PTZ.config.Types.preset.Builder subBuilder = global::FrameWork.Data.PTZ.config.Types.preset.CreateBuilder();
                  // If the field was already seen, the new bytes are merged over the earlier
                  // value, so repeated occurrences of field 2 combine.
                  if (result.hasCurrentState) {
                    subBuilder.MergeFrom(CurrentState);
                  }
                  input.ReadMessage(subBuilder, extensionRegistry);
                  // Assignment goes through SetCurrentState, which also marks the field present.
                  CurrentState = subBuilder.BuildPartial();
                  break;
                }
                case 24: {
                  // Same pattern as camera_index: the read result sets presence.
                  result.hasConnected = input.ReadBool(ref result.connected_);
                  break;
                }
                case 32: {
                  // Same pattern for moving, at tag 32.
                  result.hasMoving = input.ReadBool(ref result.moving_);
                  break;
                }
                case 42: {
                  global::FrameWork.Data.PTZ.config.Types.camera_specs.Builder subBuilder = global::FrameWork.Data.PTZ.config.Types.camera_specs.CreateBuilder();
                  // Repeated occurrences of field 5 are merged in the same way as current_state.
                  if (result.hasCameraSpecs) {
                    subBuilder.MergeFrom(CameraSpecs);
                  }
                  input.ReadMessage(subBuilder, extensionRegistry);
                  // Assignment goes through SetCameraSpecs, which also marks the field present.
                  CameraSpecs = subBuilder.BuildPartial();
                  break;
                }
              }
            }

            return this;
          }
          #endregion
          #region Accessors and mutators for field: camera_index

          public bool HasCameraIndex {
            // Reads presence from the message under construction.
            get { return result.hasCameraIndex; }
          }
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          public int CameraIndex {
            // Reads from result; the setter marks the field present.
            get { return result.CameraIndex; }
            set { SetCameraIndex(value); }
          }
          public global::FrameWork.Data.PTZ.config.Types.feedback_message.Builder SetCameraIndex(int value) {
            PrepareBuilder();
            // Presence is set even for 0, so SetCameraIndex(0) differs from ClearCameraIndex.
            result.hasCameraIndex = true;
            result.cameraIndex_ = value;
            return this;
          }
          public global::FrameWork.Data.PTZ.config.Types.feedback_message.Builder ClearCameraIndex() {
            PrepareBuilder();
            result.hasCameraIndex = false;
            // Resets to 0, the value an unset int32 reads as.
            result.cameraIndex_ = 0;
            return this;
          }
          #endregion
          #region Accessors and mutators for field: current_state

          public bool HasCurrentState {
            get { return result.hasCurrentState; }
          }
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          public global::FrameWork.Data.PTZ.config.Types.preset CurrentState {
            get { return result.CurrentState; }
            set { SetCurrentState(value); }
          }
          public global::FrameWork.Data.PTZ.config.Types.feedback_message.Builder SetCurrentState(global::FrameWork.Data.PTZ.config.Types.preset value) {
            // Null is rejected before any copy is made; a non-null value is stored by reference.
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasCurrentState = true;
            result.currentState_ = value;
            return this;
          }
          public global::FrameWork.Data.PTZ.config.Types.feedback_message.Builder SetCurrentState(global::FrameWork.Data.PTZ.config.Types.preset.Builder builderForValue) {
            // Built at call time, so later changes to the supplied builder are not seen.
            pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            PrepareBuilder();
            result.hasCurrentState = true;
            result.currentState_ = builderForValue.Build();
            return this;
          }
          public global::FrameWork.Data.PTZ.config.Types.feedback_message.Builder MergeCurrentState(global::FrameWork.Data.PTZ.config.Types.preset value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            // Merges field by field only when a non-default current state is already present;
            // otherwise value is stored as it is.
            if (result.hasCurrentState &&
                result.currentState_ != global::FrameWork.Data.PTZ.config.Types.preset.DefaultInstance) {
              // The merge builds a new preset from the old one, so the old instance is left
              // unchanged.
              result.currentState_ = global::FrameWork.Data.PTZ.config.Types.preset.CreateBuilder(result.currentState_).MergeFrom(value).BuildPartial();
            } else {
              result.currentState_ = value;
            }
            result.hasCurrentState = true;
            return this;
          }
          public global::FrameWork.Data.PTZ.config.Types.feedback_message.Builder ClearCurrentState() {
            PrepareBuilder();
            result.hasCurrentState = false;
            // After this, the CurrentState getter falls back to the empty default preset.
            result.currentState_ = null;
            return this;
          }
          #endregion
          #region Accessors and mutators for field: connected

          public bool HasConnected {
            get { return result.hasConnected; }
          }
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          public bool Connected {
            get { return result.Connected; }
            set { SetConnected(value); }
          }
          public global::FrameWork.Data.PTZ.config.Types.feedback_message.Builder SetConnected(bool value) {
            PrepareBuilder();
            // Presence is set even for false.
            result.hasConnected = true;
            result.connected_ = value;
            return this;
          }
          public global::FrameWork.Data.PTZ.config.Types.feedback_message.Builder ClearConnected() {
            PrepareBuilder();
            result.hasConnected = false;
            // Drops presence and resets the value to false.
            result.connected_ = false;
            return this;
          }
          #endregion
          #region Accessors and mutators for field: moving

          public bool HasMoving {
            get { return result.hasMoving; }
          }
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          public bool Moving {
            get { return result.Moving; }
            set { SetMoving(value); }
          }
          public global::FrameWork.Data.PTZ.config.Types.feedback_message.Builder SetMoving(bool value) {
            PrepareBuilder();
            // Presence is set even for false.
            result.hasMoving = true;
            result.moving_ = value;
            return this;
          }
          public global::FrameWork.Data.PTZ.config.Types.feedback_message.Builder ClearMoving() {
            PrepareBuilder();
            result.hasMoving = false;
            // Drops presence and resets the value to false.
            result.moving_ = false;
            return this;
          }
          #endregion
          #region Accessors and mutators for field: camera_specs

          public bool HasCameraSpecs {
            get { return result.hasCameraSpecs; }
          }
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          public global::FrameWork.Data.PTZ.config.Types.camera_specs CameraSpecs {
            get { return result.CameraSpecs; }
            set { SetCameraSpecs(value); }
          }
          public global::FrameWork.Data.PTZ.config.Types.feedback_message.Builder SetCameraSpecs(global::FrameWork.Data.PTZ.config.Types.camera_specs value) {
            // Null is rejected before any copy is made; a non-null value is stored by reference.
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasCameraSpecs = true;
            result.cameraSpecs_ = value;
            return this;
          }
          public global::FrameWork.Data.PTZ.config.Types.feedback_message.Builder SetCameraSpecs(global::FrameWork.Data.PTZ.config.Types.camera_specs.Builder builderForValue) {
            // Built at call time, so later changes to the supplied builder are not seen.
            pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            PrepareBuilder();
            result.hasCameraSpecs = true;
            result.cameraSpecs_ = builderForValue.Build();
            return this;
          }
          public global::FrameWork.Data.PTZ.config.Types.feedback_message.Builder MergeCameraSpecs(global::FrameWork.Data.PTZ.config.Types.camera_specs value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            // Merges only into an existing non-default camera_specs; otherwise value is stored as
            // it is.
            if (result.hasCameraSpecs &&
                result.cameraSpecs_ != global::FrameWork.Data.PTZ.config.Types.camera_specs.DefaultInstance) {
              result.cameraSpecs_ = global::FrameWork.Data.PTZ.config.Types.camera_specs.CreateBuilder(result.cameraSpecs_).MergeFrom(value).BuildPartial();
            } else {
              result.cameraSpecs_ = value;
            }
            result.hasCameraSpecs = true;
            return this;
          }
          public global::FrameWork.Data.PTZ.config.Types.feedback_message.Builder ClearCameraSpecs() {
            PrepareBuilder();
            result.hasCameraSpecs = false;
            // After this, the CameraSpecs getter falls back to the empty default camera_specs.
            result.cameraSpecs_ = null;
            return this;
          }
          #endregion
        }
        #endregion
        static feedback_message() {
          // The comparison result is thrown away. Reading PTZSettings.Descriptor runs PTZSettings'
          // static initialization before feedback_message is first used.
          object.ReferenceEquals(PTZSettings.Descriptor, null);
        }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed partial class command_message : pb::GeneratedMessageLite<command_message, command_message.Builder> {
        private static readonly command_message defaultInstance;
        private static readonly string[] _commandMessageFieldNames;
        private static readonly uint[] _commandMessageFieldTags;

        /// <summary>Field number for the "camera_index" field.</summary>
        public const int CameraIndexFieldNumber = 1;
        /// <summary>
        /// Presence flag for camera_index, the same pattern as in feedback_message.
        /// </summary>
        private bool hasCameraIndex;

        /// <summary>Field number for the "command" field.</summary>
        public const int CommandFieldNumber = 2;
        private bool hasCommand;
        /// <summary>
        /// Value of the command field, paired with hasCommand.
        /// </summary>
        private global::FrameWork.Data.PTZ.config.Types.command_enum command_;

        /// <summary>Field number for the "value" field.</summary>
        public const int ValueFieldNumber = 3;
        private bool hasValue;
        /// <summary>
        /// Value of the value field as a double, paired with hasValue.
        /// </summary>
        private double value_;
      }
      #endregion
    }
  }
  #endregion
}

#endregion Designer generated code
