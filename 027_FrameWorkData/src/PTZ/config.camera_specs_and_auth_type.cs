/*
 * Defines two nested protocol-buffer message types of config. camera_specs holds nine optional
 * fields: a model name string, five doubles (left, right, up and down degree, and max zoom ratio),
 * two bools and an int32 hardware preset count. auth_type holds a username and a password string.
 * Each message is immutable once built and is made through its Builder, which first shares a
 * read-only instance (the default or a prototype) and copies it into a private mutable one on the
 * first change. Parsing always runs CreateBuilder, then MergeFrom over the input, then
 * BuildParsed, and MergeFrom stores each known field together with its has-flag.
 */
using Google.ProtocolBuffers;
using Google.ProtocolBuffers.Collections;
using Google.ProtocolBuffers.Descriptors;
using Google.ProtocolBuffers.FieldAccess;
using System;
using System.IO;
using pb = global::Google.ProtocolBuffers;
namespace FrameWork.Data.PTZ
{
    public sealed partial class config : GeneratedMessageLite<config, config.Builder>
    {
        #region Nested types
        public static partial class Types
        {
            public sealed partial class camera_specs : GeneratedMessageLite<camera_specs, camera_specs.Builder>
            {

                /// <summary>
                /// Returns the same instance. Read-only status is tracked by the Builder's
                /// resultIsReadOnly flag, which BuildPartial sets before calling this.
                /// </summary>
                private camera_specs MakeReadOnly()
                {
                    return this;
                }

                /// <summary>
                /// A new builder starts out sharing DefaultInstance, so no message object is
                /// allocated until the first setter or merge.
                /// </summary>
                public static camera_specs.Builder CreateBuilder()
                {
                    return new camera_specs.Builder();
                }

                /// <summary>
                /// The builder starts out sharing this instance read-only, and its first change
                /// copies it, so edits made through the builder never reach this message.
                /// </summary>
                public override camera_specs.Builder ToBuilder()
                {
                    return CreateBuilder(this);
                }

                /// <summary>
                /// Returns an empty builder, unlike ToBuilder, which starts from this instance's
                /// values.
                /// </summary>
                public override camera_specs.Builder CreateBuilderForType()
                {
                    return new camera_specs.Builder();
                }

                /// <summary>
                /// The prototype is shared, not copied, until PrepareBuilder runs on the builder's
                /// first change.
                /// </summary>
                public static camera_specs.Builder CreateBuilder(camera_specs prototype)
                {
                    return new camera_specs.Builder(prototype);
                }

                /// <summary>
                /// Two messages are equal only if every field has the same has-flag and, where set,
                /// the same value. A field set to its default differs from an unset one: LeftDegree
                /// set to 0.0 against LeftDegree never set fails at the left-degree check.
                /// </summary>
                public override bool Equals(object obj)
                {
                    // The as cast yields null both for a null argument and for an object of
                    // another type, so both return false.
                    camera_specs other = obj as camera_specs;
                    if (other == null)
                    {
                        return false;
                    }

                    // Each check fails when exactly one side has the field, or when both have it
                    // with different values. The value comparison is reached only when both flags
                    // are true, so values of unset fields are ignored.
                    if (hasModelName != other.hasModelName ||
                        (hasModelName && !modelName_.Equals(other.modelName_)))
                    {
                        return false;
                    }

                    // Double.Equals treats two NaN values as equal, so a NaN degree on both sides
                    // passes this check, unlike the == operator.
                    if (hasLeftDegree != other.hasLeftDegree ||
                        (hasLeftDegree && !leftDegree_.Equals(other.leftDegree_)))
                    {
                        return false;
                    }

                    if (hasRightDegree != other.hasRightDegree ||
                        (hasRightDegree && !rightDegree_.Equals(other.rightDegree_)))
                    {
                        return false;
                    }

                    if (hasUpDegree != other.hasUpDegree ||
                        (hasUpDegree && !upDegree_.Equals(other.upDegree_)))
                    {
                        return false;
                    }

                    if (hasDownDegree != other.hasDownDegree ||
                        (hasDownDegree && !downDegree_.Equals(other.downDegree_)))
                    {
                        return false;
                    }

                    if (hasMaxZoomRatio != other.hasMaxZoomRatio ||
                        (hasMaxZoomRatio && !maxZoomRatio_.Equals(other.maxZoomRatio_)))
                    {
                        return false;
                    }

                    if (hasCanChangeImageFlipMode != other.hasCanChangeImageFlipMode ||
                        (hasCanChangeImageFlipMode && !canChangeImageFlipMode_.Equals(other.canChangeImageFlipMode_)))
                    {
                        return false;
                    }

                    // NumberOfHwPresets compares as an int32: 4 against 4 passes, and 4 against an
                    // unset field fails on the flags alone.
                    if (hasNumberOfHwPresets != other.hasNumberOfHwPresets ||
                        (hasNumberOfHwPresets && !numberOfHwPresets_.Equals(other.numberOfHwPresets_)))
                    {
                        return false;
                    }

                    if (hasSupportsTally != other.hasSupportsTally ||
                        (hasSupportsTally && !supportsTally_.Equals(other.supportsTally_)))
                    {
                        return false;
                    }

                    // Reached only when all nine fields have passed their checks.
                    return true;
                }

                /// <summary>
                /// Writes the fields in field-number order under their proto field names, handing
                /// each has-flag to PrintField along with the value.
                /// </summary>
                public override void PrintTo(global::System.IO.TextWriter writer)
                {
                    PrintField("model_name", hasModelName, modelName_, writer);
                    PrintField("left_degree", hasLeftDegree, leftDegree_, writer);
                    PrintField("right_degree", hasRightDegree, rightDegree_, writer);
                    PrintField("up_degree", hasUpDegree, upDegree_, writer);
                    PrintField("down_degree", hasDownDegree, downDegree_, writer);
                    PrintField("max_zoom_ratio", hasMaxZoomRatio, maxZoomRatio_, writer);
                    PrintField("can_change_image_flip_mode", hasCanChangeImageFlipMode, canChangeImageFlipMode_, writer);
                    PrintField("number_of_hw_presets", hasNumberOfHwPresets, numberOfHwPresets_, writer);
                    PrintField("supports_tally", hasSupportsTally, supportsTally_, writer);
                }

                /// <summary>
                /// Every ParseFrom overload follows one path: a fresh builder, a MergeFrom over the
                /// input, then BuildParsed. The overloads differ only in input type and in whether
                /// an extension registry is passed.
                /// </summary>
                public static camera_specs ParseFrom(global::Google.ProtocolBuffers.ByteString data)
                {
                    return ((Builder)CreateBuilder().MergeFrom(data)).BuildParsed();
                }
                /// <summary>
                /// The registry goes down to MergeFrom, which passes it to ParseUnknownField for
                /// tags this message does not define.
                /// </summary>
                public static camera_specs ParseFrom(global::Google.ProtocolBuffers.ByteString data, global::Google.ProtocolBuffers.ExtensionRegistry extensionRegistry)
                {
                    return ((Builder)CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
                }
                public static camera_specs ParseFrom(byte[] data)
                {
                    return ((Builder)CreateBuilder().MergeFrom(data)).BuildParsed();
                }
                public static camera_specs ParseFrom(byte[] data, global::Google.ProtocolBuffers.ExtensionRegistry extensionRegistry)
                {
                    return ((Builder)CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
                }
                /// <summary>
                /// Reads the stream as one whole message. To read several messages from one stream,
                /// use ParseDelimitedFrom.
                /// </summary>
                public static camera_specs ParseFrom(global::System.IO.Stream input)
                {
                    return ((Builder)CreateBuilder().MergeFrom(input)).BuildParsed();
                }
                public static camera_specs ParseFrom(global::System.IO.Stream input, global::Google.ProtocolBuffers.ExtensionRegistry extensionRegistry)
                {
                    return ((Builder)CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
                }
                /// <summary>
                /// Reads a varint length prefix and then exactly that many bytes, so
                /// length-prefixed messages written back to back can be read one at a time.
                /// </summary>
                public static camera_specs ParseDelimitedFrom(global::System.IO.Stream input)
                {
                    return ((Builder)CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
                }
                public static camera_specs ParseDelimitedFrom(global::System.IO.Stream input, global::Google.ProtocolBuffers.ExtensionRegistry extensionRegistry)
                {
                    return ((Builder)CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
                }
                /// <summary>
                /// Reads from an already opened coded stream. Parsing stops at end of input or at
                /// an end-group tag, as handled in the Builder's MergeFrom.
                /// </summary>
                public static camera_specs ParseFrom(global::Google.ProtocolBuffers.ICodedInputStream input)
                {
                    return ((Builder)CreateBuilder().MergeFrom(input)).BuildParsed();
                }
                public static camera_specs ParseFrom(global::Google.ProtocolBuffers.ICodedInputStream input, global::Google.ProtocolBuffers.ExtensionRegistry extensionRegistry)
                {
                    return ((Builder)CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
                }
                static camera_specs()
                {
                    // The comparison result is discarded. Only the read of PTZSettings.Descriptor
                    // matters, so that type's static initialization has run before any
                    // camera_specs is used.
                    object.ReferenceEquals(global::FrameWork.Data.PTZ.PTZSettings.Descriptor, null);
                }

                /// <summary>
                /// Builder keeps result, the message being built, and resultIsReadOnly, which says
                /// whether result is shared (the default instance, a prototype or an already built
                /// message) and must be copied before any change.
                /// </summary>
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                public sealed class Builder : GeneratedBuilderLite<camera_specs, camera_specs.Builder>
                {
                    /// <summary>
                    /// True while result may be seen outside this builder. PrepareBuilder clears it
                    /// after copying, and BuildPartial and Clear set it again.
                    /// </summary>
                    private bool resultIsReadOnly;
                    /// <summary>
                    /// The instance that setters write into. After BuildPartial it is the returned
                    /// message itself.
                    /// </summary>
                    private camera_specs result;

                    /// <summary>
                    /// Lets the base builder's fluent methods return this concrete Builder type.
                    /// </summary>
                    protected override camera_specs.Builder ThisBuilder
                    {
                        get { return this; }
                    }

                    /// <summary>
                    /// Starts out sharing the default instance, and the flag stops any setter from
                    /// writing into that shared object.
                    /// </summary>
                    public Builder()
                    {
                        result = camera_specs.DefaultInstance;
                        resultIsReadOnly = true;
                    }

                    /// <summary>
                    /// Shares cloneFrom without copying it. The read-only flag makes the first
                    /// change copy it.
                    /// </summary>
                    internal Builder(camera_specs cloneFrom)
                    {
                        result = cloneFrom;
                        resultIsReadOnly = true;
                    }

                    /// <summary>
                    /// The copy-on-write step that every mutator calls first. If result is shared,
                    /// it is replaced by a new empty instance and the old values are merged in. The
                    /// flag is cleared before MergeFrom because MergeFrom itself calls
                    /// PrepareBuilder, and a flag still set would copy again and recurse without
                    /// end. From a fresh builder, original is DefaultInstance, so MergeFrom returns
                    /// at once and the empty instance becomes result.
                    /// </summary>
                    private camera_specs PrepareBuilder()
                    {
                        if (resultIsReadOnly)
                        {
                            camera_specs original = result;
                            result = new camera_specs();
                            resultIsReadOnly = false;
                            MergeFrom(original);
                        }
                        return result;
                    }

                    /// <summary>
                    /// Reads result without going through PrepareBuilder, so asking never forces a
                    /// copy.
                    /// </summary>
                    public override bool IsInitialized
                    {
                        get { return result.IsInitialized; }
                    }

                    /// <summary>
                    /// The base builder reaches the message through this, so any change it makes
                    /// passes through the copy step first.
                    /// </summary>
                    protected override camera_specs MessageBeingBuilt
                    {
                        get { return PrepareBuilder(); }
                    }

                    /// <summary>
                    /// Drops all set fields by returning to the shared default. Nothing is copied
                    /// until the next change.
                    /// </summary>
                    public override camera_specs.Builder Clear()
                    {
                        result = camera_specs.DefaultInstance;
                        resultIsReadOnly = true;
                        return this;
                    }

                    /// <summary>
                    /// A shared result can be shared again at no cost. A private, mutable result is
                    /// copied into a new builder, so later edits to either builder do not reach the
                    /// other.
                    /// </summary>
                    public override camera_specs.Builder Clone()
                    {
                        if (resultIsReadOnly)
                        {
                            return new camera_specs.Builder(result);
                        }
                        else
                        {
                            return new camera_specs.Builder().MergeFrom(result);
                        }
                    }

                    /// <summary>
                    /// The empty message of this type, used by the base builder.
                    /// </summary>
                    public override camera_specs DefaultInstanceForType
                    {
                        get { return global::FrameWork.Data.PTZ.config.Types.camera_specs.DefaultInstance; }
                    }

                    /// <summary>
                    /// Returns result without any initialization check. Setting the flag hands
                    /// result over as the built message: the next setter on this builder copies it
                    /// first, so the returned message is not changed afterwards. Two calls in a row
                    /// return the same instance.
                    /// </summary>
                    public override camera_specs BuildPartial()
                    {
                        if (resultIsReadOnly)
                        {
                            return result;
                        }
                        resultIsReadOnly = true;
                        return result.MakeReadOnly();
                    }

                    /// <summary>
                    /// Messages of other types go to the base builder's generic merge, and a
                    /// camera_specs goes to the typed overload below.
                    /// </summary>
                    public override Builder MergeFrom(IMessageLite other)
                    {
                        if (other is camera_specs)
                        {
                            return MergeFrom((camera_specs)other);
                        }
                        else
                        {
                            base.MergeFrom(other);
                            return this;
                        }
                    }

                    /// <summary>
                    /// Copies only the fields set in other and leaves the rest of this builder as
                    /// it was. A builder with LeftDegree 30, merged with a message holding only
                    /// RightDegree 10, ends with both set. Each copy goes through the setter, so
                    /// the null check on ModelName applies.
                    /// </summary>
                    public override Builder MergeFrom(camera_specs other)
                    {
                        // Merging the shared default would change nothing, so the method returns
                        // before PrepareBuilder can force a copy. This early return also ends the
                        // merge that PrepareBuilder starts from a fresh builder.
                        if (other == global::FrameWork.Data.PTZ.config.Types.camera_specs.DefaultInstance) return this;
                        // Copies result once up front, so all the setters below write into the
                        // same private instance.
                        PrepareBuilder();
                        if (other.HasModelName)
                        {
                            ModelName = other.ModelName;
                        }
                        if (other.HasLeftDegree)
                        {
                            LeftDegree = other.LeftDegree;
                        }
                        if (other.HasRightDegree)
                        {
                            RightDegree = other.RightDegree;
                        }
                        if (other.HasUpDegree)
                        {
                            UpDegree = other.UpDegree;
                        }
                        if (other.HasDownDegree)
                        {
                            DownDegree = other.DownDegree;
                        }
                        if (other.HasMaxZoomRatio)
                        {
                            MaxZoomRatio = other.MaxZoomRatio;
                        }
                        if (other.HasCanChangeImageFlipMode)
                        {
                            CanChangeImageFlipMode = other.CanChangeImageFlipMode;
                        }
                        if (other.HasNumberOfHwPresets)
                        {
                            NumberOfHwPresets = other.NumberOfHwPresets;
                        }
                        if (other.HasSupportsTally)
                        {
                            SupportsTally = other.SupportsTally;
                        }
                        return this;
                    }

                    /// <summary>
                    /// Same as the two-argument form with an empty extension registry.
                    /// </summary>
                    public override Builder MergeFrom(ICodedInputStream input)
                    {
                        return MergeFrom(input, global::Google.ProtocolBuffers.ExtensionRegistry.Empty);
                    }

                    /// <summary>
                    /// Reads tags until ReadTag returns false at end of input, writing straight
                    /// into result's fields after a single PrepareBuilder call. A field seen twice
                    /// keeps its last value, because each read overwrites the field. If an
                    /// exception stops the parse, the fields read so far stay in the builder.
                    /// </summary>
                    public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry)
                    {
                        PrepareBuilder();
                        uint tag;
                        string field_name;
                        while (input.ReadTag(out tag, out field_name))
                        {
                            // A zero tag with a field name comes from input that identifies fields
                            // by name. The name is mapped to its wire tag so the switch below can
                            // handle it.
                            if(tag == 0 && field_name != null)
                            {
                                // Array.BinarySearch needs _cameraSpecsFieldNames sorted by
                                // ordinal comparison, with _cameraSpecsFieldTags in the same
                                // order. A negative result means the name is unknown.
                                int field_ordinal = global::System.Array.BinarySearch(_cameraSpecsFieldNames, field_name, global::System.StringComparer.Ordinal);
                                if(field_ordinal >= 0)
                                    tag = _cameraSpecsFieldTags[field_ordinal];
                                else
                                {
                                    // Unknown names go to ParseUnknownField, and the loop moves on
                                    // without reaching the switch.
                                    ParseUnknownField(input, extensionRegistry, tag, field_name);
                                    continue;
                                }
                            }
                            // Each case is a wire tag, the field number times 8 plus the wire
                            // type. 10 is field 1, length-delimited (1*8+2). 17 through 49 are
                            // fields 2 to 6 as fixed 64-bit values, for example 3*8+1 = 25. 56, 64
                            // and 72 are fields 7, 8 and 9 as varints, for example 8*8+0 = 64. A
                            // known field sent with another wire type produces a different tag and
                            // falls to default.
                            switch (tag)
                            {
                                // A tag of 0 is not valid in the protobuf wire format, so parsing
                                // stops with an exception.
                                case 0:
                                    {
                                        throw pb::InvalidProtocolBufferException.InvalidTag();
                                    }
                                default:
                                    {
                                        // An end-group tag ends this message when it is embedded
                                        // as a group, leaving the rest of the input to the caller.
                                        if (pb::WireFormat.IsEndGroupTag(tag))
                                        {
                                            return this;
                                        }
                                        // Other tags are handed to ParseUnknownField with the
                                        // registry instead of raising an error here.
                                        ParseUnknownField(input, extensionRegistry, tag, field_name);
                                        break;
                                    }
                                case 10:
                                    {
                                        // Each Read method fills the field through ref, and its
                                        // bool return becomes the field's has-flag.
                                        result.hasModelName = input.ReadString(ref result.modelName_);
                                        break;
                                    }
                                case 17:
                                    {
                                        // Wire type 1: eight bytes read as a double.
                                        result.hasLeftDegree = input.ReadDouble(ref result.leftDegree_);
                                        break;
                                    }
                                case 25:
                                    {
                                        result.hasRightDegree = input.ReadDouble(ref result.rightDegree_);
                                        break;
                                    }
                                case 33:
                                    {
                                        result.hasUpDegree = input.ReadDouble(ref result.upDegree_);
                                        break;
                                    }
                                case 41:
                                    {
                                        result.hasDownDegree = input.ReadDouble(ref result.downDegree_);
                                        break;
                                    }
                                case 49:
                                    {
                                        result.hasMaxZoomRatio = input.ReadDouble(ref result.maxZoomRatio_);
                                        break;
                                    }
                                case 56:
                                    {
                                        // A varint read as a bool.
                                        result.hasCanChangeImageFlipMode = input.ReadBool(ref result.canChangeImageFlipMode_);
                                        break;
                                    }
                                case 64:
                                    {
                                        // A varint read as an int32. No range check is made on the
                                        // preset count.
                                        result.hasNumberOfHwPresets = input.ReadInt32(ref result.numberOfHwPresets_);
                                        break;
                                    }
                                case 72:
                                    {
                                        result.hasSupportsTally = input.ReadBool(ref result.supportsTally_);
                                        break;
                                    }
                            }
                        }

                        return this;
                    }


                    /// <summary>
                    /// The Builder getters read result directly, without PrepareBuilder, so reading
                    /// never forces a copy.
                    /// </summary>
                    public bool HasModelName
                    {
                        get { return result.hasModelName; }
                    }
                    public string ModelName
                    {
                        get { return result.ModelName; }
                        // Setting the property goes through SetModelName, so null is rejected here
                        // too.
                        set { SetModelName(value); }
                    }
                    /// <summary>
                    /// The null check runs before PrepareBuilder, so a rejected value leaves the
                    /// builder and any shared instance untouched.
                    /// </summary>
                    public Builder SetModelName(string value)
                    {
                        pb::ThrowHelper.ThrowIfNull(value, "value");
                        PrepareBuilder();
                        result.hasModelName = true;
                        result.modelName_ = value;
                        return this;
                    }
                    /// <summary>
                    /// Resets the value to "" and drops the flag. Equals then treats the field like
                    /// one never set, because only the flag is compared when a field is unset.
                    /// </summary>
                    public Builder ClearModelName()
                    {
                        PrepareBuilder();
                        result.hasModelName = false;
                        result.modelName_ = "";
                        return this;
                    }

                    public bool HasLeftDegree
                    {
                        get { return result.hasLeftDegree; }
                    }
                    public double LeftDegree
                    {
                        get { return result.LeftDegree; }
                        set { SetLeftDegree(value); }
                    }
                    /// <summary>
                    /// Any double is stored as given, negatives and NaN included. No range is
                    /// enforced here.
                    /// </summary>
                    public Builder SetLeftDegree(double value)
                    {
                        PrepareBuilder();
                        result.hasLeftDegree = true;
                        result.leftDegree_ = value;
                        return this;
                    }
                    /// <summary>
                    /// Both the flag and the value are reset, so a later Equals against a message
                    /// where this field was never set passes this field.
                    /// </summary>
                    public Builder ClearLeftDegree()
                    {
                        PrepareBuilder();
                        result.hasLeftDegree = false;
                        result.leftDegree_ = (double)0;
                        return this;
                    }

                    public bool HasRightDegree
                    {
                        get { return result.hasRightDegree; }
                    }
                    public double RightDegree
                    {
                        get { return result.RightDegree; }
                        set { SetRightDegree(value); }
                    }
                    public Builder SetRightDegree(double value)
                    {
                        PrepareBuilder();
                        result.hasRightDegree = true;
                        result.rightDegree_ = value;
                        return this;
                    }
                    public Builder ClearRightDegree()
                    {
                        PrepareBuilder();
                        result.hasRightDegree = false;
                        result.rightDegree_ = (double)0;
                        return this;
                    }

                    public bool HasUpDegree
                    {
                        get { return result.hasUpDegree; }
                    }
                    public double UpDegree
                    {
                        get { return result.UpDegree; }
                        set { SetUpDegree(value); }
                    }
                    public Builder SetUpDegree(double value)
                    {
                        PrepareBuilder();
                        result.hasUpDegree = true;
                        result.upDegree_ = value;
                        return this;
                    }
                    public Builder ClearUpDegree()
                    {
                        PrepareBuilder();
                        result.hasUpDegree = false;
                        result.upDegree_ = (double)0;
                        return this;
                    }

                    public bool HasDownDegree
                    {
                        get { return result.hasDownDegree; }
                    }
                    public double DownDegree
                    {
                        get { return result.DownDegree; }
                        set { SetDownDegree(value); }
                    }
                    public Builder SetDownDegree(double value)
                    {
                        PrepareBuilder();
                        result.hasDownDegree = true;
                        result.downDegree_ = value;
                        return this;
                    }
                    public Builder ClearDownDegree()
                    {
                        PrepareBuilder();
                        result.hasDownDegree = false;
                        result.downDegree_ = (double)0;
                        return this;
                    }

                    public bool HasMaxZoomRatio
                    {
                        get { return result.hasMaxZoomRatio; }
                    }
                    public double MaxZoomRatio
                    {
                        get { return result.MaxZoomRatio; }
                        set { SetMaxZoomRatio(value); }
                    }
                    /// <summary>
                    /// The value is stored unchecked. A ratio of 0 set here still counts as present
                    /// for Equals and merging.
                    /// </summary>
                    public Builder SetMaxZoomRatio(double value)
                    {
                        PrepareBuilder();
                        result.hasMaxZoomRatio = true;
                        result.maxZoomRatio_ = value;
                        return this;
                    }
                    public Builder ClearMaxZoomRatio()
                    {
                        PrepareBuilder();
                        result.hasMaxZoomRatio = false;
                        result.maxZoomRatio_ = (double)0;
                        return this;
                    }

                    public bool HasCanChangeImageFlipMode
                    {
                        get { return result.hasCanChangeImageFlipMode; }
                    }
                    public bool CanChangeImageFlipMode
                    {
                        get { return result.CanChangeImageFlipMode; }
                        set { SetCanChangeImageFlipMode(value); }
                    }
                    /// <summary>
                    /// Setting false still marks the field present, which
                    /// ClearCanChangeImageFlipMode does not.
                    /// </summary>
                    public Builder SetCanChangeImageFlipMode(bool value)
                    {
                        PrepareBuilder();
                        result.hasCanChangeImageFlipMode = true;
                        result.canChangeImageFlipMode_ = value;
                        return this;
                    }
                    public Builder ClearCanChangeImageFlipMode()
                    {
                        PrepareBuilder();
                        result.hasCanChangeImageFlipMode = false;
                        result.canChangeImageFlipMode_ = false;
                        return this;
                    }

                    public bool HasNumberOfHwPresets
                    {
                        get { return result.hasNumberOfHwPresets; }
                    }
                    public int NumberOfHwPresets
                    {
                        get { return result.NumberOfHwPresets; }
                        set { SetNumberOfHwPresets(value); }
                    }
                    /// <summary>
                    /// SetNumberOfHwPresets(0) and ClearNumberOfHwPresets both leave the value at 0
                    /// and differ only in the has-flag.
                    /// </summary>
                    public Builder SetNumberOfHwPresets(int value)
                    {
                        PrepareBuilder();
                        result.hasNumberOfHwPresets = true;
                        result.numberOfHwPresets_ = value;
                        return this;
                    }
                    public Builder ClearNumberOfHwPresets()
                    {
                        PrepareBuilder();
                        result.hasNumberOfHwPresets = false;
                        result.numberOfHwPresets_ = 0;
                        return this;
                    }

                    public bool HasSupportsTally
                    {
                        get { return result.hasSupportsTally; }
                    }
                    public bool SupportsTally
                    {
                        get { return result.SupportsTally; }
                        set { SetSupportsTally(value); }
                    }
                    /// <summary>
                    /// Setting false marks the field present. Only ClearSupportsTally makes it
                    /// unset again.
                    /// </summary>
                    public Builder SetSupportsTally(bool value)
                    {
                        PrepareBuilder();
                        result.hasSupportsTally = true;
                        result.supportsTally_ = value;
                        return this;
                    }
                    public Builder ClearSupportsTally()
                    {
                        PrepareBuilder();
                        result.hasSupportsTally = false;
                        result.supportsTally_ = false;
                        return this;
                    }
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public sealed partial class auth_type : GeneratedMessageLite<auth_type, auth_type.Builder>
            {
                /// <summary>
                /// The shared empty instance that every new auth_type Builder starts from.
                /// MakeReadOnly returns the same object.
                /// </summary>
                static readonly auth_type defaultInstance = new auth_type().MakeReadOnly();
                /// <summary>
                /// The names are kept in ordinal order for binary-search lookup, so "password"
                /// comes first even though it is field 2. WriteTo indexes this array by that order.
                /// </summary>
                static readonly string[] _authTypeFieldNames = new string[] { "password", "username" };
                /// <summary>
                /// The tags run parallel to the names. 18 is field 2 as length-delimited (2*8+2),
                /// and 10 is field 1 (1*8+2).
                /// </summary>
                static readonly uint[] _authTypeFieldTags = new uint[] { 18, 10 };
                public const int UsernameFieldNumber = 1;
                /// <summary>
                /// The has-flag tells an unset username from one set to "". The string starts as
                /// "", not null.
                /// </summary>
                bool hasUsername;
                string username_ = "";

                public const int PasswordFieldNumber = 2;
                /// <summary>
                /// The same pairing for password: the flag records presence, and the value starts
                /// as "".
                /// </summary>
                bool hasPassword;
                string password_ = "";

                /// <summary>
                /// -1 marks the size as not yet computed. SerializedSize fills it in on first use.
                /// </summary>
                private int memoizedSerializedSize = -1;

                /// <summary>
                /// Private, so new instances are made only inside this class or its nested Builder.
                /// </summary>
                private auth_type() { }

                public static auth_type DefaultInstance
                {
                    get { return defaultInstance; }
                }

                public override auth_type DefaultInstanceForType
                {
                    get { return DefaultInstance; }
                }

                /// <summary>
                /// Lets base-class methods return this instance as the concrete type.
                /// </summary>
                protected override auth_type ThisMessage
                {
                    get { return this; }
                }
                /// <summary>
                /// Username returns "" when never set, and HasUsername tells the two cases apart.
                /// </summary>
                public bool HasUsername
                {
                    get { return hasUsername; }
                }
                public string Username
                {
                    get { return username_; }
                }

                public bool HasPassword
                {
                    get { return hasPassword; }
                }
                public string Password
                {
                    get { return password_; }
                }

                /// <summary>
                /// No field is checked, so every auth_type reports itself initialized.
                /// </summary>
                public override bool IsInitialized
                {
                    get
                    {
                        return true;
                    }
                }

                /// <summary>
                /// Writes username as field 1 and then password as field 2, each only when its flag
                /// is set. field_names[1] is "username" and field_names[0] is "password" because
                /// the names array is sorted.
                /// </summary>
                public override void WriteTo(global::Google.ProtocolBuffers.ICodedOutputStream output)
                {
                    int size = SerializedSize;
                    string[] field_names = _authTypeFieldNames;
                    if (hasUsername)
                    {
                        output.WriteString(1, field_names[1], Username);
                    }
                    if (hasPassword)
                    {
                        output.WriteString(2, field_names[0], Password);
                    }
                }

                /// <summary>
                /// Each set string costs a one-byte tag, a varint length and its UTF-8 bytes. A
                /// username of "admin" alone gives 1 + 1 + 5 = 7, and with no field set the size is
                /// 0, which is cached like any other value.
                /// </summary>
                public override int SerializedSize
                {
                    get
                    {
                        int size = memoizedSerializedSize;
                        // Any value other than -1 is a cached size. The cache relies on the
                        // message not changing after it is built.
                        if (size != -1) return size;

                        size = 0;
                        if (hasUsername)
                        {
                            size += global::Google.ProtocolBuffers.CodedOutputStream.ComputeStringSize(1, Username);
                        }
                        if (hasPassword)
                        {
                            size += global::Google.ProtocolBuffers.CodedOutputStream.ComputeStringSize(2, Password);
                        }
                        memoizedSerializedSize = size;
                        return size;
                    }
                }
                /// <summary>
                /// Starts from the type's hash and XORs in the hash of each set string, so unset
                /// fields add nothing. Messages that are equal by Equals have the same set strings
                /// and so hash the same.
                /// </summary>
                public override int GetHashCode()
                {
                    int hash = GetType().GetHashCode();
                    if (hasUsername) hash ^= username_.GetHashCode();
                    if (hasPassword) hash ^= password_.GetHashCode();
                    return hash;
                }

                /// <summary>
                /// Same rule as camera_specs: matching has-flags and, where set, ordinal string
                /// equality. A username set explicitly to "" differs from one never set.
                /// </summary>
                public override bool Equals(object obj)
                {
                    auth_type other = obj as auth_type;
                    if (other == null)
                    {
                        return false;
                    }

                    if (hasUsername != other.hasUsername ||
                        (hasUsername && !username_.Equals(other.username_)))
                    {
                        return false;
                    }

                    if (hasPassword != other.hasPassword ||
                        (hasPassword && !password_.Equals(other.password_)))
                    {
                        return false;
                    }

                    return true;
                }


                /// <summary>
                /// Prints username and then password, each with its has-flag.
                /// </summary>
                public override void PrintTo(global::System.IO.TextWriter writer)
                {
                    PrintField("username", hasUsername, username_, writer);
                    PrintField("password", hasPassword, password_, writer);
                }


                /// <summary>
                /// Follows the same CreateBuilder, MergeFrom, BuildParsed path as camera_specs,
                /// here over ByteString input.
                /// </summary>
                public static auth_type ParseFrom(global::Google.ProtocolBuffers.ByteString data)
                {
                    return ((Builder)CreateBuilder().MergeFrom(data)).BuildParsed();
                }
                public static auth_type ParseFrom(global::Google.ProtocolBuffers.ByteString data, global::Google.ProtocolBuffers.ExtensionRegistry extensionRegistry)
                {
                    return ((Builder)CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
                }
                public static auth_type ParseFrom(byte[] data)
                {
                    return ((Builder)CreateBuilder().MergeFrom(data)).BuildParsed();
                }
                public static auth_type ParseFrom(byte[] data, global::Google.ProtocolBuffers.ExtensionRegistry extensionRegistry)
                {
                    return ((Builder)CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
                }
                public static auth_type ParseFrom(global::System.IO.Stream input)
                {
                    return ((Builder)CreateBuilder().MergeFrom(input)).BuildParsed();
                }
                public static auth_type ParseFrom(global::System.IO.Stream input, global::Google.ProtocolBuffers.ExtensionRegistry extensionRegistry)
                {
                    return ((Builder)CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
                }
                /// <summary>
                /// Reads a varint length prefix first, so several length-prefixed messages can be
                /// read from one stream in turn.
                /// </summary>
                public static auth_type ParseDelimitedFrom(global::System.IO.Stream input)
                {
                    return ((Builder)CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
                }
                public static auth_type ParseDelimitedFrom(global::System.IO.Stream input, global::Google.ProtocolBuffers.ExtensionRegistry extensionRegistry)
                {
                    return ((Builder)CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
                }
                public static auth_type ParseFrom(global::Google.ProtocolBuffers.ICodedInputStream input)
                {
                    return ((Builder)CreateBuilder().MergeFrom(input)).BuildParsed();
                }
                public static auth_type ParseFrom(global::Google.ProtocolBuffers.ICodedInputStream input, global::Google.ProtocolBuffers.ExtensionRegistry extensionRegistry)
                {
                    return ((Builder)CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
                }

                /// <summary>
                /// Returns the same instance. Immutability comes from the Builder marking result
                /// read-only when it hands it out.
                /// </summary>
                private auth_type MakeReadOnly()
                {
                    return this;
                }

                /// <summary>
                /// A fresh builder shares defaultInstance until its first change.
                /// </summary>
                public static Builder CreateBuilder() { return new Builder(); }

                /// <summary>
                /// The builder starts from this instance and shares it until the first change,
                /// which copies it.
                /// </summary>
                public override Builder ToBuilder() { return CreateBuilder(this); }

                public override Builder CreateBuilderForType() { return new Builder(); }

                public static Builder CreateBuilder(auth_type prototype)
                {
                    return new Builder(prototype);
                }

                static auth_type()
                {
                    // The result is discarded. Only the read of PTZSettings.Descriptor matters, so
                    // that type is initialized before auth_type is used.
                    object.ReferenceEquals(global::FrameWork.Data.PTZ.PTZSettings.Descriptor, null);
                }

                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                public sealed partial class Builder : GeneratedBuilderLite<auth_type, auth_type.Builder>
                {
                    /// <summary>
                    /// True while result is shared and must be copied before the next change.
                    /// </summary>
                    private bool resultIsReadOnly;
                    /// <summary>
                    /// The message being built, and after BuildPartial the built message itself.
                    /// </summary>
                    private auth_type result;

                    protected override auth_type.Builder ThisBuilder
                    {
                        get { return this; }
                    }

                    public Builder()
                    {
                        result = auth_type.DefaultInstance;
                        resultIsReadOnly = true;
                    }

                    internal Builder(auth_type cloneFrom)
                    {
                        result = cloneFrom;
                        resultIsReadOnly = true;
                    }

                    /// <summary>
                    /// Copy-on-write as in camera_specs. The flag is cleared before MergeFrom so
                    /// the nested PrepareBuilder call inside MergeFrom does not copy again.
                    /// </summary>
                    private auth_type PrepareBuilder()
                    {
                        if (resultIsReadOnly)
                        {
                            auth_type original = result;
                            result = new auth_type();
                            resultIsReadOnly = false;
                            MergeFrom(original);
                        }
                        return result;
                    }

                    public override bool IsInitialized
                    {
                        get { return result.IsInitialized; }
                    }

                    protected override auth_type MessageBeingBuilt
                    {
                        get { return PrepareBuilder(); }
                    }

                    /// <summary>
                    /// Returns to the shared empty default. The next change copies it.
                    /// </summary>
                    public override Builder Clear()
                    {
                        result = auth_type.DefaultInstance;
                        resultIsReadOnly = true;
                        return this;
                    }

                    /// <summary>
                    /// Shares a read-only result, but copies a mutable one so the two builders
                    /// never write into the same instance.
                    /// </summary>
                    public override Builder Clone()
                    {
                        if (resultIsReadOnly)
                        {
                            return new Builder(result);
                        }
                        else
                        {
                            return new Builder().MergeFrom(result);
                        }
                    }

                    public override auth_type DefaultInstanceForType
                    {
                        get { return global::FrameWork.Data.PTZ.config.Types.auth_type.DefaultInstance; }
                    }

                    /// <summary>
                    /// Hands result out as the built message and marks it shared, so this builder
                    /// copies before any further change.
                    /// </summary>
                    public override auth_type BuildPartial()
                    {
                        if (resultIsReadOnly)
                        {
                            return result;
                        }
                        resultIsReadOnly = true;
                        return result.MakeReadOnly();
                    }

                    /// <summary>
                    /// An auth_type goes to the typed merge, and anything else to the base builder.
                    /// </summary>
                    public override Builder MergeFrom(IMessageLite other)
                    {
                        if (other is auth_type)
                        {
                            return MergeFrom((auth_type)other);
                        }
                        else
                        {
                            base.MergeFrom(other);
                            return this;
                        }
                    }

                    /// <summary>
                    /// Copies Username and Password only where other has them set, assigning
                    /// through the Builder's properties. Fields unset in other keep this builder's
                    /// values.
                    /// </summary>
                    public override Builder MergeFrom(auth_type other)
                    {
                        // Merging the shared default changes nothing, so the method returns before
                        // any copy is made. This also ends PrepareBuilder's merge from a fresh
                        // builder.
                        if (other == global::FrameWork.Data.PTZ.config.Types.auth_type.DefaultInstance) return this;
                        PrepareBuilder();
                        if (other.HasUsername)
                        {
                            Username = other.Username;
                        }
                        if (other.HasPassword)
                        {
                            Password = other.Password;
                        }
                        return this;
                    }

                    /// <summary>
                    /// Delegates to the two-argument MergeFrom with an empty extension registry.
                    /// </summary>
                    public override Builder MergeFrom(ICodedInputStream input)
                    {
                        return MergeFrom(input, global::Google.ProtocolBuffers.ExtensionRegistry.Empty);
                    }
                }
            }
        }
        #endregion
    }
}
