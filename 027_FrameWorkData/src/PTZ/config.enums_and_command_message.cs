/*
 * Defines the PTZ config enums and command_message, a protocol buffer message that carries an
 * optional camera index, a command and a double value, and is read-only once built. A Builder
 * collects field values and copies a shared instance before its first write. BuildPartial or the
 * ParseFrom methods hand back the finished message. The Builder's stream MergeFrom decodes wire
 * tags 8, 16 and 25 into the three fields, and WriteTo emits them again in field order. Each field
 * has a has-flag, and WriteTo, SerializedSize, Equals, GetHashCode and PrintTo consider a field
 * only when its flag is set.
 */
namespace FrameWork.Data.PTZ
{

    public sealed partial class config : Google.ProtocolBuffers.GeneratedMessageLite<config, config.Builder>
    {
        public static partial class Types
        {
            /// <summary>
            /// Each alias shares its underlying value with a wire name, so casting CONNECTION_TCP
            /// or connection_type_ip to int gives 2 either way. A switch cannot have case labels
            /// for both names of one value.
            /// </summary>
            public enum connection_type_enum
            {
                connection_type_none = 0,
                connection_type_serial = 1,
                connection_type_ip = 2,
                // The names the PTZ camera model (032) uses for the same values.
                CONNECTION_NONE = connection_type_none,
                CONNECTION_RS232 = connection_type_serial,
                CONNECTION_TCP = connection_type_ip,
            }

            /// <summary>
            /// Values 0 to 10 are the wire values of command_message field 2. The upper-case names
            /// below add no new values, only second names for 1 to 10; command_update_state has no
            /// second name.
            /// </summary>
            public enum command_enum
            {
                command_update_state = 0,
                command_set_focus_mode = 1,
                command_set_focus_value = 2,
                command_set_iris_mode = 3,
                command_set_iris_value = 4,
                command_set_white_balance = 5,
                command_play_hardware_preset = 6,
                command_save_to_hardware_preset = 7,
                command_osd_visibility = 8,
                command_osd_move = 9,
                command_osd_select = 10,
                // The names the PTZ camera model (032) uses for the same values.
                CMD_SET_AUTO_FOCUS = command_set_focus_mode,
                CMD_SET_FOCUS = command_set_focus_value,
                CMD_SET_AUTO_EXPOSURE = command_set_iris_mode,
                CMD_SET_EXPOSURE = command_set_iris_value,
                CMD_SET_WB = command_set_white_balance,
                CMD_RECALL_HW_MEM = command_play_hardware_preset,
                CMD_STORE_HW_MEM = command_save_to_hardware_preset,
                CMD_PTZ_LORVOLIN_OSD = command_osd_visibility,
                CMD_PTZ_LORVOLIN_OSD_CURSOR_MOVE = command_osd_move,
                CMD_PTZ_LORVOLIN_OSD_CURSOR_SELECT = command_osd_select,
            }
            /// <summary>
            /// The two Lorvolin modes sit at 1000 and 1001, well apart from the generic modes 0 to
            /// 3.
            /// </summary>
            public enum white_balance_enum
            {
                white_balance_auto = 0,
                white_balance_indoor = 1,
                white_balance_outdoor = 2,
                white_balance_manual = 3,
                white_balance_lorvolin_awb_a = 1000,
                white_balance_lorvolin_awb_b = 1001,
                /// <summary>
                /// No camera: a value outside the wire values, which selects no mode.
                /// </summary>
                white_balance_off = -1,
            }
            public sealed partial class command_message : Google.ProtocolBuffers.GeneratedMessageLite<command_message, command_message.Builder>
            {
                /// <summary>
                /// Private, so instances come only from the static constructor and from
                /// Builder.PrepareBuilder.
                /// </summary>
                private command_message()
                {
                }
                
                /// <summary>
                /// Shared message with no field set. Builders start from it, and MergeFrom treats
                /// it as a no-op by reference comparison.
                /// </summary>
                public static command_message DefaultInstance
                {
                    get { return defaultInstance; }
                }

                public override command_message DefaultInstanceForType
                {
                    get { return DefaultInstance; }
                }

                protected override command_message ThisMessage
                {
                    get { return this; }
                }

                #region Fields
                
                public bool HasCameraIndex { get { return hasCameraIndex; } }
                /// <summary>
                /// -1 is what CameraIndex returns while HasCameraIndex is false, and
                /// ClearCameraIndex restores it.
                /// </summary>
                private int cameraIndex_ = -1;
                public int CameraIndex
                {
                    get { return cameraIndex_; }
                }
                
                public bool HasCommand { get { return hasCommand; } }
                public config.Types.command_enum Command
                {
                    get { return command_; }
                }
                
                public bool HasValue { get { return hasValue; } }
                public double Value
                {
                    get { return value_; }
                }
                #endregion
                
                /// <summary>
                /// Always true because all three fields are optional, so a message with none set
                /// still counts as initialized.
                /// </summary>
                public override bool IsInitialized
                {
                    get
                    {
                        return true;
                    }
                }
                
                /// <summary>
                /// Writes each set field as a tag plus its value, in field number order. The
                /// field_names indexes 0 to 2 line up with the name order set in the static
                /// constructor.
                /// </summary>
                public override void WriteTo(Google.ProtocolBuffers.ICodedOutputStream output)
                {
                    int size = SerializedSize;
                    string[] field_names = _commandMessageFieldNames;
                    if (hasCameraIndex)
                    {
                        output.WriteInt32(1, field_names[0], CameraIndex);
                    }
                    if (hasCommand)
                    {
                        output.WriteEnum(2, field_names[1], (int) Command, Command);
                    }
                    if (hasValue)
                    {
                        output.WriteDouble(3, field_names[2], Value);
                    }
                }
                
                /// <summary>
                /// Computed once and cached in memoizedSerializedSize. Example: camera index 2,
                /// command 4 and value 0.5 cost 2 + 2 + 9 = 13 bytes, that is one tag byte each,
                /// one varint byte for each int and eight bytes for the double. A set camera index
                /// of -1 costs 11 bytes, since a negative int32 takes a ten-byte varint.
                /// </summary>
                public override int SerializedSize
                {
                    get
                    {
                        int size = memoizedSerializedSize;
                        if (size != -1) return size;
                        
                        size = 0;
                        if (hasCameraIndex)
                        {
                            size += Google.ProtocolBuffers.CodedOutputStream.ComputeInt32Size(1, CameraIndex);
                        }
                        if (hasCommand)
                        {
                            size += Google.ProtocolBuffers.CodedOutputStream.ComputeEnumSize(2, (int) Command);
                        }
                        if (hasValue)
                        {
                            size += Google.ProtocolBuffers.CodedOutputStream.ComputeDoubleSize(3, Value);
                        }
                        memoizedSerializedSize = size;
                        return size;
                    }
                }
                /// <summary>
                /// -1 marks the size as not yet computed; a real size is never negative.
                /// </summary>
                private int memoizedSerializedSize = -1;
                
                /// <summary>
                /// Combines only the set fields, so two messages that Equals accepts produce the
                /// same hash.
                /// </summary>
                public override int GetHashCode() {
                    int hash = GetType().GetHashCode();
                    if (hasCameraIndex) hash ^= cameraIndex_.GetHashCode();
                    if (hasCommand) hash ^= command_.GetHashCode();
                    if (hasValue) hash ^= value_.GetHashCode();
                    return hash;
                }
                
                /// <summary>
                /// A field set to its default value is not equal to the same field left unset,
                /// because the has-flags are compared before the values.
                /// </summary>
                public override bool Equals(object obj) {
                    command_message other = obj as command_message;
                    if (other == null) return false;
                    if (hasCameraIndex != other.hasCameraIndex || (hasCameraIndex && !cameraIndex_.Equals(other.cameraIndex_))) return false;
                    if (hasCommand != other.hasCommand || (hasCommand && !command_.Equals(other.command_))) return false;
                    if (hasValue != other.hasValue || (hasValue && !value_.Equals(other.value_))) return false;
                    return true;
                }
                
                /// <summary>
                /// Hands each field's wire name, has-flag and value to PrintField, in field number
                /// order.
                /// </summary>
                public override void PrintTo(global::System.IO.TextWriter writer)
                {
                    PrintField("camera_index", hasCameraIndex, cameraIndex_, writer);
                    PrintField("command", hasCommand, command_, writer);
                    PrintField("value", hasValue, value_, writer);
                }
                
                
                /// <summary>
                /// Each ParseFrom and ParseDelimitedFrom overload merges its input into a new
                /// Builder and finishes with BuildParsed, so no builder state is shared between
                /// calls.
                /// </summary>
                public static command_message ParseFrom(Google.ProtocolBuffers.ByteString data)
                {
                    return CreateBuilder().MergeFrom(data).BuildParsed();
                }
                public static command_message ParseFrom(Google.ProtocolBuffers.ByteString data, Google.ProtocolBuffers.ExtensionRegistry extensionRegistry)
                {
                    return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
                }
                public static command_message ParseFrom(byte[] data)
                {
                    return CreateBuilder().MergeFrom(data).BuildParsed();
                }
                public static command_message ParseFrom(byte[] data, Google.ProtocolBuffers.ExtensionRegistry extensionRegistry)
                {
                    return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
                }
                public static command_message ParseFrom(global::System.IO.Stream input)
                {
                    return CreateBuilder().MergeFrom(input).BuildParsed();
                }
                public static command_message ParseFrom(global::System.IO.Stream input, Google.ProtocolBuffers.ExtensionRegistry extensionRegistry)
                {
                    return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
                }

                /// <summary>
                /// The delimited variants read a length prefix first, which lets several messages
                /// follow one another on one stream.
                /// </summary>
                public static command_message ParseDelimitedFrom(global::System.IO.Stream input)
                {
                    return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
                }
                public static command_message ParseDelimitedFrom(global::System.IO.Stream input, Google.ProtocolBuffers.ExtensionRegistry extensionRegistry)
                {
                    return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
                }
                public static command_message ParseFrom(Google.ProtocolBuffers.ICodedInputStream input)
                {
                    return CreateBuilder().MergeFrom(input).BuildParsed();
                }
                public static command_message ParseFrom(Google.ProtocolBuffers.ICodedInputStream input, Google.ProtocolBuffers.ExtensionRegistry extensionRegistry)
                {
                    return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
                }
                
                /// <summary>
                /// Returns the same instance, since the message holds only scalar fields and has
                /// nothing to freeze.
                /// </summary>
                private command_message MakeReadOnly()
                {
                    return this;
                }
                
                /// <summary>
                /// ToBuilder starts a builder over this message without copying it; the copy
                /// happens on the builder's first write.
                /// </summary>
                public static Builder CreateBuilder() { return new Builder(); }
                public override Builder ToBuilder() { return CreateBuilder(this); }
                public override Builder CreateBuilderForType() { return new Builder(); }
                public static Builder CreateBuilder(command_message prototype)
                {
                    return new Builder(prototype);
                }

                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                public sealed partial class Builder : Google.ProtocolBuffers.GeneratedBuilderLite<command_message, Builder>
                {
                    /// <summary>
                    /// True while result may be shared, meaning the default instance, a prototype
                    /// or a message already returned by BuildPartial, so it must not be written to.
                    /// </summary>
                    bool resultIsReadOnly;
                    command_message result;
                    
                    protected override Builder ThisBuilder
                    {
                        get { return this; }
                    }
                    
                    public Builder()
                    {
                        result = DefaultInstance;
                        resultIsReadOnly = true;
                    }
                    
                    internal Builder(command_message cloneFrom)
                    {
                        result = cloneFrom;
                        resultIsReadOnly = true;
                    }

                    /// <summary>
                    /// Copy-on-write step that every mutator calls first. If result is shared, it
                    /// is swapped for a new message and the old values are merged in. The flag is
                    /// cleared before MergeFrom, so MergeFrom's own PrepareBuilder call finds a
                    /// private result and does not copy again.
                    /// </summary>
                    private command_message PrepareBuilder()
                    {
                        if (resultIsReadOnly)
                        {
                            command_message original = result;
                            result = new command_message();
                            resultIsReadOnly = false;
                            MergeFrom(original);
                        }
                        return result;
                    }

                    public override bool IsInitialized
                    {
                        get { return result.IsInitialized; }
                    }
                    
                    /// <summary>
                    /// Going through PrepareBuilder means the base class never receives a shared
                    /// message to fill.
                    /// </summary>
                    protected override command_message MessageBeingBuilt
                    {
                        get { return PrepareBuilder(); }
                    }

                    /// <summary>
                    /// Drops back to the shared default instance rather than resetting each field;
                    /// the next write copies it.
                    /// </summary>
                    public override Builder Clear()
                    {
                        result = DefaultInstance;
                        resultIsReadOnly = true;
                        return this;
                    }

                    /// <summary>
                    /// A shared result is simply shared again. A private one is copied into a new
                    /// builder, so the two builders never write into one message.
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

                    public override command_message DefaultInstanceForType
                    {
                        get { return global::FrameWork.Data.PTZ.config.Types.command_message.DefaultInstance; }
                    }
                    
                    /// <summary>
                    /// Hands out result and marks it shared, so later setters on this builder copy
                    /// it first instead of changing the message already returned.
                    /// </summary>
                    public override command_message BuildPartial()
                    {
                        if (resultIsReadOnly)
                        {
                            return result;
                        }
                        resultIsReadOnly = true;
                        return result.MakeReadOnly();
                    }

                    /// <summary>
                    /// Messages of any other type go to the base class merge.
                    /// </summary>
                    public override Builder MergeFrom(Google.ProtocolBuffers.IMessageLite other)
                    {
                        if (other is command_message)
                        {
                            return MergeFrom((command_message) other);
                        }
                        else
                        {
                            base.MergeFrom(other);
                            return this;
                        }
                    }

                    /// <summary>
                    /// Only the fields set in other overwrite this builder's values; unset ones
                    /// keep whatever was here. Merging the default instance returns at once by
                    /// reference check.
                    /// </summary>
                    public override Builder MergeFrom(command_message other)
                    {
                        if (other == global::FrameWork.Data.PTZ.config.Types.command_message.DefaultInstance) return this;
                        PrepareBuilder();
                        if (other.HasCameraIndex)
                        {
                            CameraIndex = other.CameraIndex;
                        }
                        if (other.HasCommand)
                        {
                            Command = other.Command;
                        }
                        if (other.HasValue)
                        {
                            Value = other.Value;
                        }
                        return this;
                    }
                    
                    public override Builder MergeFrom(Google.ProtocolBuffers.ICodedInputStream input)
                    {
                        return MergeFrom(input, Google.ProtocolBuffers.ExtensionRegistry.Empty);
                    }
                    
                    /// <summary>
                    /// Reads tags until ReadTag reports the end. A tag of 0 with a field name comes
                    /// from a reader that identifies fields by name. That name is binary-searched
                    /// in the sorted name table and turned into its wire tag, and a name that does
                    /// not match is skipped as an unknown field.
                    /// </summary>
                    public override Builder MergeFrom(Google.ProtocolBuffers.ICodedInputStream input, Google.ProtocolBuffers.ExtensionRegistry extensionRegistry)
                    {
                        uint tag;
                        string field_name;
                        PrepareBuilder();
                        while (input.ReadTag(out tag, out field_name))
                        {
                            if(tag == 0 && field_name != null) {
                                int field_ordinal = global::System.Array.BinarySearch(_commandMessageFieldNames, field_name, global::System.StringComparer.Ordinal);
                                if(field_ordinal >= 0)
                                    tag = _commandMessageFieldTags[field_ordinal];
                                else
                                {
                                    ParseUnknownField(input, extensionRegistry, tag, field_name);
                                    continue;
                                }
                            }
                            // A tag is the field number times 8 plus the wire type: 1*8+0 = 8 for
                            // the int32, 2*8+0 = 16 for the enum, and 3*8+1 = 25 for the 64-bit
                            // double.
                            switch (tag)
                            {
                                // A zero tag that remains after the name lookup means the input is
                                // malformed.
                                case 0:
                                    throw Google.ProtocolBuffers.InvalidProtocolBufferException.InvalidTag();
                                default:
                                    {
                                        // An end-group tag ends this message when it is read
                                        // nested inside a group, and the rest of the stream is
                                        // left to the caller.
                                        if (Google.ProtocolBuffers.WireFormat.IsEndGroupTag(tag))
                                        {
                                            return this;
                                        }
                                        ParseUnknownField(input, extensionRegistry, tag, field_name);
                                        break;
                                    }
                                case 8: {
                                    result.hasCameraIndex = input.ReadInt32(ref result.cameraIndex_);
                                    break;
                                }
                                case 16: {
                                    object unknown;
                                    // hasCommand is set only when ReadEnum reports success;
                                    // anything it reports through unknown is discarded.
                                    if(input.ReadEnum(ref result.command_, out unknown)) {
                                        result.hasCommand = true;
                                    }
                                    break;
                                }
                                case 25: {
                                    result.hasValue = input.ReadDouble(ref result.value_);
                                    break;
                                }
                            }
                        }
                        
                        return this;
                    }
                    
                    
                    public bool HasCameraIndex
                    {
                        get { return result.hasCameraIndex; }
                    }
                    public int CameraIndex
                    {
                        get { return result.CameraIndex; }
                        set { SetCameraIndex(value); }
                    }
                    /// <summary>
                    /// Accepts any int, including -1. Once called, the field is written even when
                    /// its value equals the default.
                    /// </summary>
                    public Builder SetCameraIndex(int value)
                    {
                        PrepareBuilder();
                        result.hasCameraIndex = true;
                        result.cameraIndex_ = value;
                        return this;
                    }
                    public Builder ClearCameraIndex()
                    {
                        PrepareBuilder();
                        result.hasCameraIndex = false;
                        result.cameraIndex_ = -1;
                        return this;
                    }
                    
                    public bool HasCommand
                    {
                        get { return result.hasCommand; }
                    }
                    public config.Types.command_enum Command
                    {
                        get { return result.Command; }
                        set { SetCommand(value); }
                    }
                    /// <summary>
                    /// Either name of an aliased command_enum value stores the same number.
                    /// </summary>
                    public Builder SetCommand(config.Types.command_enum value)
                    {
                        PrepareBuilder();
                        result.hasCommand = true;
                        result.command_ = value;
                        return this;
                    }
                    /// <summary>
                    /// Resets the command to command_update_state, which is value 0.
                    /// </summary>
                    public Builder ClearCommand()
                    {
                        PrepareBuilder();
                        result.hasCommand = false;
                        result.command_ = command_enum.command_update_state;
                        return this;
                    }
                    
                    public bool HasValue
                    {
                        get { return result.hasValue; }
                    }
                    public double Value
                    {
                        get { return result.Value; }
                        set { SetValue(value); }
                    }
                    public Builder SetValue(double value)
                    {
                        PrepareBuilder();
                        result.hasValue = true;
                        result.value_ = value;
                        return this;
                    }
                    public Builder ClearValue()
                    {
                        PrepareBuilder();
                        result.hasValue = false;
                        result.value_ = 0D;
                        return this;
                    }
                }
                /// <summary>
                /// Runs before the first use of command_message. The field name table must stay in
                /// ordinal sorted order for the BinarySearch in MergeFrom, and the tag table must
                /// keep the same index order.
                /// </summary>
                static command_message() {
                    defaultInstance = new command_message().MakeReadOnly();
                    _commandMessageFieldNames = new string[] { "camera_index", "command", "value" };
                    _commandMessageFieldTags = new uint[] { 8, 16, 25 };
                    // Reads PTZSettings.Descriptor and discards the comparison. Its only effect is
                    // that touching that static member makes the runtime initialize PTZSettings
                    // first.
                    object.ReferenceEquals(PTZSettings.Descriptor, null);
                }
            }
            
        }
    }
    
}
