/*
 * Builds input_stream messages for the audio mixer UI configuration, using the
 * Google.ProtocolBuffers lite runtime. The builder holds one message in result, along with the
 * resultIsReadOnly flag that marks when that message is frozen or shared. Values reach result in
 * three ways: through the typed setters and list accessors, by merging another input_stream, or by
 * parsing protocol buffer input from an ICodedInputStream. The setters, merges and parser here
 * call PrepareBuilder before they write to result. BuildPartial then freezes result and hands it
 * out, and later writes must go through PrepareBuilder again.
 */
using System;
using System.Collections.Generic;
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;

namespace FrameWork.Data.AudioMixer
{
    public sealed partial class ui_configuration : Google.ProtocolBuffers.GeneratedMessageLite<ui_configuration, ui_configuration.Builder>
    {
        public static partial class Types
        { 

            public sealed partial class input_stream : Google.ProtocolBuffers.GeneratedMessageLite<input_stream, input_stream.Builder>
            {
                public sealed partial class Builder : Google.ProtocolBuffers.GeneratedBuilderLite<input_stream, Builder>
                {
                    /// <summary>
                    /// Resets the builder without allocating anything: result points at the shared
                    /// DefaultInstance and is flagged read-only. That flag matters because every
                    /// later setter calls PrepareBuilder before writing, and the shared default
                    /// must never be written through directly.
                    /// </summary>
                    public override Builder Clear()
                    {
                        result = DefaultInstance;
                        resultIsReadOnly = true;
                        return this;
                    }

                    /// <summary>
                    /// Makes an independent builder that starts from the same field values as this
                    /// one.
                    /// </summary>
                    public override Builder Clone()
                    {
                        // A frozen result can be handed to the new builder as is, since neither
                        // builder writes to result without calling PrepareBuilder first. A
                        // writable result is instead copied field by field through MergeFrom, so
                        // the two builders never share a message that can still change.
                        if (resultIsReadOnly)
                        {
                            return new Builder(result);
                        }
                        return new Builder().MergeFrom(result);
                    }
         
                    /// <summary>
                    /// Reports the canonical empty input_stream for this type. MergeFrom compares
                    /// against the same instance by reference to skip useless merges.
                    /// </summary>
                    public override input_stream DefaultInstanceForType
                    {
                        get { return global::FrameWork.Data.AudioMixer.ui_configuration.Types.input_stream.DefaultInstance; }
                    }
        
                    /// <summary>
                    /// Returns the built message without any extra checks. Calling it twice in a
                    /// row returns the same instance, because the second call finds
                    /// resultIsReadOnly already set and returns result untouched.
                    /// </summary>
                    public override input_stream BuildPartial()
                    {
                        if (resultIsReadOnly) {
                            return result;
                        }
                        // The flag is set before the message is handed out. After that, the caller
                        // owns a message the builder must not change in place, and any later
                        // setter goes through PrepareBuilder first.
                        resultIsReadOnly = true;
                        return result.MakeReadOnly();
                    }
        
                    /// <summary>
                    /// Entry point for merging from an untyped message. An actual input_stream is
                    /// sent to the typed overload below, which handles field-by-field merging. Any
                    /// other message type is left to the base class.
                    /// </summary>
                    public override Builder MergeFrom(Google.ProtocolBuffers.IMessageLite other)
                    {
                        if (other is global::FrameWork.Data.AudioMixer.ui_configuration.Types.input_stream) {
                            return MergeFrom((global::FrameWork.Data.AudioMixer.ui_configuration.Types.input_stream) other);
                        } else {
                            base.MergeFrom(other);
                            return this;
                        }
                    }
        
                    /// <summary>
                    /// Merges another input_stream into this builder using protocol buffer rules.
                    /// Scalar and string fields that are set in other overwrite ours, and fields
                    /// unset in other are left alone. Repeated lists are appended, not replaced.
                    /// Nested messages (MacroData, Compressor, Eq) are merged recursively. For
                    /// example, if this builder has Mute=false and Index=3, and other has Mute=true
                    /// and no Index, the result is Mute=true with Index still 3.
                    /// </summary>
                    public override Builder MergeFrom(input_stream other)
                    {
                        // Reference equality with DefaultInstance means other carries no fields,
                        // so the method returns early. That also skips PrepareBuilder, and a
                        // frozen result stays shared.
                        if (other == global::FrameWork.Data.AudioMixer.ui_configuration.Types.input_stream.DefaultInstance) return this;
                        // Must come before the list appends below, because those write into
                        // result's lists directly instead of going through setters.
                        PrepareBuilder();
                        // Each scalar copy goes through the property setter, so the has-flag is
                        // set as well. The string setters also reject null, which cannot happen
                        // here because other.HasId guards the read.
                        if (other.HasId) {
                            Id = other.Id;
                        }
                        if (other.HasIndex) {
                            Index = other.Index;
                        }
                        if (other.HasInputType) {
                            InputType = other.InputType;
                        }
                        if (other.HasFaderLevelDb) {
                            FaderLevelDb = other.FaderLevelDb;
                        }
                        if (other.HasMute) {
                            Mute = other.Mute;
                        }
                        if (other.HasSolo) {
                            Solo = other.Solo;
                        }
                        if (other.HasSkypeTalkback) {
                            SkypeTalkback = other.SkypeTalkback;
                        }
                        if (other.HasTalk) {
                            Talk = other.Talk;
                        }        
                        if (other.HasFollow) {
                            Follow = other.Follow;
                        }
                        // Lists grow by concatenation and duplicates are kept. For example,
                        // followSources [1,2] merged with other's [2,5] gives [1,2,2,5]. An empty
                        // list in other is skipped instead of calling Add with nothing.
                        if (other.followSources_.Count != 0) {
                            result.followSources_.Add(other.followSources_);
                        }
                        if (other.gain_.Count != 0) {
                            result.gain_.Add(other.gain_);
                        }
                        if (other.HasAudioDelay) {
                            AudioDelay = other.AudioDelay;
                        }
                        if (other.pan_.Count != 0) {
                            result.pan_.Add(other.pan_);
                        }
                        if (other.supportedTypes_.Count != 0) {
                            result.supportedTypes_.Add(other.supportedTypes_);
                        }
                        if (other.routingMasks_.Count != 0) {
                            result.routingMasks_.Add(other.routingMasks_);
                        }
                        if (other.HasPan0) {
                            Pan0 = other.Pan0;
                        }
                        if (other.HasPan1) {
                            Pan1 = other.Pan1;
                        }
                        // Uses MergeMacroData rather than the setter, so an existing macro data
                        // message here is combined with other's, not replaced. The same applies to
                        // Compressor and Eq further down.
                        if (other.HasMacroData) {
                            MergeMacroData(other.MacroData);
                        }
                        if (other.HasNoiseGateThreshold) {
                            NoiseGateThreshold = other.NoiseGateThreshold;
                        }
                        if (other.HasIsNoiseGateEnabled) {
                            IsNoiseGateEnabled = other.IsNoiseGateEnabled;
                        }
                        if (other.slaveIndicies_.Count != 0) {
                            result.slaveIndicies_.Add(other.slaveIndicies_);
                        }
                        if (other.HasIsIpSource) {
                            IsIpSource = other.IsIpSource;
                        }
                        if (other.HasSourceIndex) {
                            SourceIndex = other.SourceIndex;
                        }
                        if (other.HasDisplayName) {
                            DisplayName = other.DisplayName;
                        }
                        if (other.HasCompressor) {
                            MergeCompressor(other.Compressor);
                        }
                        if (other.HasEq) {
                            MergeEq(other.Eq);
                        }
                        return this;
                    }
        
                    /// <summary>
                    /// Parses with an empty extension registry. This is the overload for inputs
                    /// that carry no registered extensions.
                    /// </summary>
                    public override Builder MergeFrom(Google.ProtocolBuffers.ICodedInputStream input)
                    {
                        return MergeFrom(input, Google.ProtocolBuffers.ExtensionRegistry.Empty);
                    }
        
                    /// <summary>
                    /// Reads fields from input until the stream ends or an end-group tag appears,
                    /// merging each one into result. As in the typed MergeFrom, a scalar field read
                    /// again overwrites the earlier value, repeated fields append, and nested
                    /// messages merge with what is already there.
                    /// </summary>
                    public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
                        // Prepared once up front, because the cases below write straight into
                        // result's fields and lists through ref arguments.
                        PrepareBuilder();
                        uint tag;
                        string field_name;
                        // ReadTag returns false at the end of input, which ends the loop and
                        // reaches the final return. Some inputs can also report a field by name,
                        // with tag 0 and field_name set.
                        while (input.ReadTag(out tag, out field_name)) {
                            // Resolves a named field to its numeric tag so the same switch handles
                            // both binary and name-based input.
                            if(tag == 0 && field_name != null) {
                                // Array.BinarySearch with an ordinal comparer only gives correct
                                // results if _inputStreamFieldNames is sorted in ordinal order.
                                // The index it finds is used in _inputStreamFieldTags, so the two
                                // arrays must stay parallel and the same length.
                                int field_ordinal = global::System.Array.BinarySearch(_inputStreamFieldNames, field_name, global::System.StringComparer.Ordinal);
                                if(field_ordinal >= 0)
                                    tag = _inputStreamFieldTags[field_ordinal];
                                else {
                                    // A name that is not a known field is passed to
                                    // ParseUnknownField and the loop moves on. Without the
                                    // continue, tag would still be 0 and the switch would throw
                                    // InvalidTag.
                                    ParseUnknownField(input, extensionRegistry, tag, field_name);
                                    continue;
                                }
                            }
                            // Each tag is the field number shifted left by three bits, combined
                            // with the wire type in the low three bits. For example, 82 is (10 <<
                            // 3) | 2: field 10, length-delimited.
                            switch (tag) {
                                case 0: {
                                    // A zero tag that is not backed by a field name is never valid
                                    // in protocol buffers, so the parse fails instead of looping
                                    // on bad input.
                                    throw pb::InvalidProtocolBufferException.InvalidTag();
                                }
                                default: {
                                    // An end-group tag means this message was embedded as a group
                                    // inside an outer message, so control returns to the outer
                                    // parser instead of treating the tag as an unknown field.
                                    if (pb::WireFormat.IsEndGroupTag(tag)) {
                                        return this;
                                    }
                                    // Any other unrecognised tag goes to ParseUnknownField, so
                                    // input with fields from a newer schema still parses instead
                                    // of failing.
                                    ParseUnknownField(input, extensionRegistry, tag, field_name);
                                    break;
                                }
                                // Field 10, the string Id. ReadString fills id_ in place and
                                // returns whether a value was read, and that return value becomes
                                // the has-flag.
                                case 82: {
                                    result.hasId = input.ReadString(ref result.id_);
                                    break;
                                }
                                // 160 is (20 << 3) | 0, the varint field 20 holding Index.
                                case 160: {
                                    result.hasIndex = input.ReadInt32(ref result.index_);
                                    break;
                                }
                                // 240 is (30 << 3) | 0, the varint enum field 30 holding
                                // InputType.
                                case 240: {
                                    object unknown;
                                    // ReadEnum returns true only for a number defined in
                                    // input_type. For any other number, hasInputType is not set
                                    // and the value is not kept on the builder.
                                    if(input.ReadEnum(ref result.inputType_, out unknown)) {
                                        result.hasInputType = true;
                                    } else if(unknown is int) {
                                    }
                                    break;
                                }
                                // 325 is (40 << 3) | 5: wire type 5 is a fixed 32-bit value, which
                                // is how float FaderLevelDb is encoded.
                                case 325: {
                                    result.hasFaderLevelDb = input.ReadFloat(ref result.faderLevelDb_);
                                    break;
                                }
                                // Fields 50 to 90 (tags 400, 480, 560, 640 and 720) are bools sent
                                // as varints with wire type 0. Each case stores the value and its
                                // has-flag the same way.
                                case 400: {
                                    result.hasMute = input.ReadBool(ref result.mute_);
                                    break;
                                }
                                case 480: {
                                    result.hasSolo = input.ReadBool(ref result.solo_);
                                    break;
                                }
                                case 560: {
                                    result.hasSkypeTalkback = input.ReadBool(ref result.skypeTalkback_);
                                    break;
                                }
                                case 640: {
                                    result.hasTalk = input.ReadBool(ref result.talk_);
                                    break;
                                }
                                case 720: {
                                    result.hasFollow = input.ReadBool(ref result.follow_);
                                    break;
                                }
                                // Tag 800 is field 100 sent one varint at a time, and 802 is the
                                // same field sent packed as one length-delimited block. Both are
                                // accepted and both append to followSources_, so a stream can mix
                                // the two encodings.
                                case 800:
                                case 802: {
                                    input.ReadInt32Array(tag, field_name, result.followSources_);
                                    break;
                                }
                                // Field 110 holds doubles: 881 uses wire type 1, a fixed 64-bit
                                // value per element, and 882 is the packed form. Either way, the
                                // values append to gain_.
                                case 881:
                                case 882: {
                                    input.ReadDoubleArray(tag, field_name, result.gain_);
                                    break;
                                }
                                // 965 is (120 << 3) | 5, the fixed 32-bit float field 120 for
                                // AudioDelay.
                                case 965: {
                                    result.hasAudioDelay = input.ReadFloat(ref result.audioDelay_);
                                    break;
                                }
                                // Field 130 holds doubles for pan_, accepted unpacked (1041, wire
                                // type 1) or packed (1042). These are separate from the Pan0 and
                                // Pan1 floats parsed at tags 1685 and 1765.
                                case 1041:
                                case 1042: {
                                    input.ReadDoubleArray(tag, field_name, result.pan_);
                                    break;
                                }
                                // Field 140 is a list of input_type enums, accepted unpacked
                                // (1120) or packed (1122). Elements that are not defined in the
                                // enum come back in unknownItems rather than in supportedTypes_.
                                case 1120:
                                case 1122: {
                                    scg::ICollection<object> unknownItems;
                                    input.ReadEnumArray<global::FrameWork.Data.AudioMixer.ui_configuration.Types.input_type>(tag, field_name, result.supportedTypes_, out unknownItems);
                                    // no support for unknown enum values
                                    break;
                                }
                                // Field 200 holds unsigned 64-bit routing masks as varints,
                                // accepted unpacked (1600) or packed (1602), appended to
                                // routingMasks_.
                                case 1600:
                                case 1602: {
                                    input.ReadUInt64Array(tag, field_name, result.routingMasks_);
                                    break;
                                }
                                // 1685 is (210 << 3) | 5 for Pan0, and 1765 below is (220 << 3) |
                                // 5 for Pan1. Both are fixed 32-bit floats.
                                case 1685: {
                                    result.hasPan0 = input.ReadFloat(ref result.pan0_);
                                    break;
                                }
                                case 1765: {
                                    result.hasPan1 = input.ReadFloat(ref result.pan1_);
                                    break;
                                }
                                // 2402 is (300 << 3) | 2, the embedded audio_macro_data message.
                                // It is parsed into a fresh sub-builder seeded with any value
                                // already present, so a second occurrence of the field in the
                                // stream merges with the first instead of replacing it.
                                case 2402: {
                                    global::FrameWork.Data.AudioMixer.ui_configuration.Types.audio_macro_data.Builder subBuilder = global::FrameWork.Data.AudioMixer.ui_configuration.Types.audio_macro_data.CreateBuilder();
                                    if (result.hasMacroData) {
                                        subBuilder.MergeFrom(MacroData);
                                    }
                                    input.ReadMessage(subBuilder, extensionRegistry);
                                    // Assigning through the MacroData property goes through
                                    // SetMacroData, which null-checks the value and sets
                                    // hasMacroData. BuildPartial is used so that parsing a
                                    // sub-message never fails on initialization checks.
                                    MacroData = subBuilder.BuildPartial();
                                    break;
                                }
                                // 3205 is (400 << 3) | 5, the float NoiseGateThreshold. 3280 in
                                // the next case is (410 << 3) | 0, the bool IsNoiseGateEnabled.
                                case 3205: {
                                    result.hasNoiseGateThreshold = input.ReadFloat(ref result.noiseGateThreshold_);
                                    break;
                                }
                                case 3280: {
                                    result.hasIsNoiseGateEnabled = input.ReadBool(ref result.isNoiseGateEnabled_);
                                    break;
                                }
                                // Field 500 is a list of int32 values for slaveIndicies_, accepted
                                // unpacked (4000) or packed (4002), and appended to any existing
                                // entries.
                                case 4000:
                                case 4002: {
                                    input.ReadInt32Array(tag, field_name, result.slaveIndicies_);
                                    break;
                                }
                                // 4800 is (600 << 3) | 0 for the bool IsIpSource, and 4880 below
                                // is (610 << 3) | 0 for the int32 SourceIndex.
                                case 4800: {
                                    result.hasIsIpSource = input.ReadBool(ref result.isIpSource_);
                                    break;
                                }
                                case 4880: {
                                    result.hasSourceIndex = input.ReadInt32(ref result.sourceIndex_);
                                    break;
                                }
                                // 5602 is (700 << 3) | 2, the string DisplayName.
                                case 5602: {
                                    result.hasDisplayName = input.ReadString(ref result.displayName_);
                                    break;
                                }
                                // 6402 is (800 << 3) | 2, the embedded compressor_type message. It
                                // follows the same seed, read and assign pattern as MacroData, so
                                // repeated occurrences merge.
                                case 6402: {
                                    global::FrameWork.Data.AudioMixer.ui_configuration.Types.compressor_type.Builder subBuilder = global::FrameWork.Data.AudioMixer.ui_configuration.Types.compressor_type.CreateBuilder();
                                    if (result.hasCompressor) {
                                        subBuilder.MergeFrom(Compressor);
                                    }
                                    input.ReadMessage(subBuilder, extensionRegistry);
                                    Compressor = subBuilder.BuildPartial();
                                    break;
                                }
                                // 7202 is (900 << 3) | 2, the embedded eq_type message. As with
                                // the other message fields, an existing Eq is merged first so the
                                // new data layers on top of it.
                                case 7202: {
                                    global::FrameWork.Data.AudioMixer.ui_configuration.Types.eq_type.Builder subBuilder = global::FrameWork.Data.AudioMixer.ui_configuration.Types.eq_type.CreateBuilder();
                                    if (result.hasEq) {
                                        subBuilder.MergeFrom(Eq);
                                    }
                                    input.ReadMessage(subBuilder, extensionRegistry);
                                    Eq = subBuilder.BuildPartial();
                                    break;
                                }
                            }
                        }
                        // Reached when ReadTag reports the end of input. The builder is returned
                        // for chaining, still writable until BuildPartial freezes it.
                        return this;
                    }
        
        
                    #region Properties

                    /// <summary>
                    /// Has-properties read the flag straight from result and need no
                    /// PrepareBuilder, because reading never changes the message.
                    /// </summary>
                    public bool HasId {
                        get { return result.hasId; }
                    }
                    /// <summary>
                    /// The getter goes through the message's own Id property, while the setter
                    /// sends every assignment through SetId with its null check.
                    /// </summary>
                    public string Id {
                        get { return result.Id; }
                        set { SetId(value); }
                    }
                    /// <summary>
                    /// Null is rejected before PrepareBuilder runs, so a failed set leaves the
                    /// builder unchanged.
                    /// </summary>
                    public Builder SetId(string value) {
                        pb::ThrowHelper.ThrowIfNull(value, "value");
                        PrepareBuilder();
                        result.hasId = true;
                        result.id_ = value;
                        return this;
                    }
                    /// <summary>
                    /// Clearing restores "NONE", not an empty string, and drops the has-flag, so
                    /// HasId reads false afterwards.
                    /// </summary>
                    public Builder ClearId() {
                        PrepareBuilder();
                        result.hasId = false;
                        result.id_ = "NONE";
                        return this;
                    }
        
                    public bool HasIndex {
                        get { return result.hasIndex; }
                    }
                    /// <summary>
                    /// Plain int setter with no range check. Any int, including negative values, is
                    /// stored and marked present.
                    /// </summary>
                    public int Index {
                        get { return result.Index; }
                        set { SetIndex(value); }
                    }
                    public Builder SetIndex(int value) {
                        PrepareBuilder();
                        result.hasIndex = true;
                        result.index_ = value;
                        return this;
                    }
                    public Builder ClearIndex() {
                        PrepareBuilder();
                        result.hasIndex = false;
                        result.index_ = 0;
                        return this;
                    }
        
                    public bool HasInputType {
                        get { return result.hasInputType; }
                    }
                    /// <summary>
                    /// Typed enum property. Only values assigned in code can reach here unchecked,
                    /// since parsing drops numbers that are not defined in input_type.
                    /// </summary>
                    public global::FrameWork.Data.AudioMixer.ui_configuration.Types.input_type InputType {
                        get { return result.InputType; }
                        set { SetInputType(value); }
                    }
                    public Builder SetInputType(global::FrameWork.Data.AudioMixer.ui_configuration.Types.input_type value) {
                        PrepareBuilder();
                        result.hasInputType = true;
                        result.inputType_ = value;
                        return this;
                    }
                    /// <summary>
                    /// Clearing resets the stored enum to input_type.internal_only along with
                    /// dropping hasInputType.
                    /// </summary>
                    public Builder ClearInputType() {
                        PrepareBuilder();
                        result.hasInputType = false;
                        result.inputType_ = global::FrameWork.Data.AudioMixer.ui_configuration.Types.input_type.internal_only;
                        return this;
                    }
                    
                    public bool HasFaderLevelDb {
                        get { return result.hasFaderLevelDb; }
                    }
                    public float FaderLevelDb {
                        get { return result.FaderLevelDb; }
                        set { SetFaderLevelDb(value); }
                    }
                    /// <summary>
                    /// No range or NaN check is made. Any float, including infinity, is stored as
                    /// the fader level and marked present.
                    /// </summary>
                    public Builder SetFaderLevelDb(float value) {
                        PrepareBuilder();
                        result.hasFaderLevelDb = true;
                        result.faderLevelDb_ = value;
                        return this;
                    }
                    /// <summary>
                    /// Clearing sets the level back to 0 and the has-flag to false, so
                    /// HasFaderLevelDb can tell "cleared" apart from "explicitly set to 0".
                    /// </summary>
                    public Builder ClearFaderLevelDb() {
                        PrepareBuilder();
                        result.hasFaderLevelDb = false;
                        result.faderLevelDb_ = 0F;
                        return this;
                    }
        
                    public bool HasMute {
                        get { return result.hasMute; }
                    }
                    public bool Mute {
                        get { return result.Mute; }
                        set { SetMute(value); }
                    }
                    /// <summary>
                    /// Bool setters record presence as well as value, so setting false still makes
                    /// HasMute true. This is the difference from clearing.
                    /// </summary>
                    public Builder SetMute(bool value) {
                        PrepareBuilder();
                        result.hasMute = true;
                        result.mute_ = value;
                        return this;
                    }
                    public Builder ClearMute() {
                        PrepareBuilder();
                        result.hasMute = false;
                        result.mute_ = false;
                        return this;
                    }
        
                    public bool HasSolo {
                        get { return result.hasSolo; }
                    }
                    public bool Solo {
                        get { return result.Solo; }
                        set { SetSolo(value); }
                    }
                    public Builder SetSolo(bool value) {
                        PrepareBuilder();
                        result.hasSolo = true;
                        result.solo_ = value;
                        return this;
                    }
                    public Builder ClearSolo() {
                        PrepareBuilder();
                        result.hasSolo = false;
                        result.solo_ = false;
                        return this;
                    }
        
                    public bool HasSkypeTalkback {
                        get { return result.hasSkypeTalkback; }
                    }
                    public bool SkypeTalkback {
                        get { return result.SkypeTalkback; }
                        set { SetSkypeTalkback(value); }
                    }
                    public Builder SetSkypeTalkback(bool value) {
                        PrepareBuilder();
                        result.hasSkypeTalkback = true;
                        result.skypeTalkback_ = value;
                        return this;
                    }
                    public Builder ClearSkypeTalkback() {
                        PrepareBuilder();
                        result.hasSkypeTalkback = false;
                        result.skypeTalkback_ = false;
                        return this;
                    }
        

                    public bool HasTalk {
                        get { return result.hasTalk; }
                    }
                    public bool Talk {
                        get { return result.Talk; }
                        set { SetTalk(value); }
                    }
                    /// <summary>
                    /// Same has-flag pattern as the other bool fields: SetTalk(false) leaves
                    /// HasTalk true, while ClearTalk makes it false.
                    /// </summary>
                    public Builder SetTalk(bool value) {
                        PrepareBuilder();
                        result.hasTalk = true;
                        result.talk_ = value;
                        return this;
                    }
                    public Builder ClearTalk() {
                        PrepareBuilder();
                        result.hasTalk = false;
                        result.talk_ = false;
                        return this;
                    }
        
                    public bool HasFollow {
                        get { return result.hasFollow; }
                    }
                    public bool Follow {
                        get { return result.Follow; }
                        set { SetFollow(value); }
                    }
                    public Builder SetFollow(bool value) {
                        PrepareBuilder();
                        result.hasFollow = true;
                        result.follow_ = value;
                        return this;
                    }
                    public Builder ClearFollow() {
                        PrepareBuilder();
                        result.hasFollow = false;
                        result.follow_ = false;
                        return this;
                    }
        
                    /// <summary>
                    /// Returns the live mutable list inside result, after PrepareBuilder has made
                    /// result writable, so edits through it change the builder directly. Keep it
                    /// for edits only while the builder is still in use.
                    /// </summary>
                    public pbc::IPopsicleList<int> FollowSourcesList {
                        get { return PrepareBuilder().followSources_; }
                    }
                    /// <summary>
                    /// Count and indexed reads go through result without PrepareBuilder, since they
                    /// do not change anything.
                    /// </summary>
                    public int FollowSourcesCount {
                        get { return result.FollowSourcesCount; }
                    }
                    public int GetFollowSources(int index) {
                        return result.GetFollowSources(index);
                    }
                    /// <summary>
                    /// Replaces an existing element in place. The index must already exist in the
                    /// list, because this is an indexer write, not an insert.
                    /// </summary>
                    public Builder SetFollowSources(int index, int value) {
                        PrepareBuilder();
                        result.followSources_[index] = value;
                        return this;
                    }
                    public Builder AddFollowSources(int value) {
                        PrepareBuilder();
                        result.followSources_.Add(value);
                        return this;
                    }
                    /// <summary>
                    /// Appends every element of values in order after any existing entries, the
                    /// same way MergeFrom appends another message's list.
                    /// </summary>
                    public Builder AddRangeFollowSources(scg::IEnumerable<int> values) {
                        PrepareBuilder();
                        result.followSources_.Add(values);
                        return this;
                    }
                    /// <summary>
                    /// Empties the list in place. Repeated fields have no has-flag, so an empty
                    /// list is how the field is absent.
                    /// </summary>
                    public Builder ClearFollowSources() {
                        PrepareBuilder();
                        result.followSources_.Clear();
                        return this;
                    }
        
        
                    /// <summary>
                    /// Live, writable view of the gain doubles, obtained through PrepareBuilder
                    /// like the other list accessors.
                    /// </summary>
                    public pbc::IPopsicleList<double> GainList {
                        get { return PrepareBuilder().gain_; }
                    }
                    public int GainCount {
                        get { return result.GainCount; }
                    }
                    public double GetGain(int index) {
                        return result.GetGain(index);
                    }
                    /// <summary>
                    /// Overwrites one existing gain entry. It does not grow the list, so use
                    /// AddGain to append.
                    /// </summary>
                    public Builder SetGain(int index, double value) {
                        PrepareBuilder();
                        result.gain_[index] = value;
                        return this;
                    }
                    public Builder AddGain(double value) {
                        PrepareBuilder();
                        result.gain_.Add(value);
                        return this;
                    }
                    public Builder AddRangeGain(scg::IEnumerable<double> values) {
                        PrepareBuilder();
                        result.gain_.Add(values);
                        return this;
                    }
                    public Builder ClearGain() {
                        PrepareBuilder();
                        result.gain_.Clear();
                        return this;
                    }
        
                    public bool HasAudioDelay {
                        get { return result.hasAudioDelay; }
                    }
                    public float AudioDelay {
                        get { return result.AudioDelay; }
                        set { SetAudioDelay(value); }
                    }
                    public Builder SetAudioDelay(float value) {
                        PrepareBuilder();
                        result.hasAudioDelay = true;
                        result.audioDelay_ = value;
                        return this;
                    }
                    public Builder ClearAudioDelay() {
                        PrepareBuilder();
                        result.hasAudioDelay = false;
                        result.audioDelay_ = 0F;
                        return this;
                    }
        
                    /// <summary>
                    /// Live, writable view of the pan doubles. This list is separate from the Pan0
                    /// and Pan1 scalar fields.
                    /// </summary>
                    public pbc::IPopsicleList<double> PanList {
                        get { return PrepareBuilder().pan_; }
                    }
                    public int PanCount {
                        get { return result.PanCount; }
                    }
                    public double GetPan(int index) {
                        return result.GetPan(index);
                    }
                    public Builder SetPan(int index, double value) {
                        PrepareBuilder();
                        result.pan_[index] = value;
                        return this;
                    }
                    public Builder AddPan(double value) {
                        PrepareBuilder();
                        result.pan_.Add(value);
                        return this;
                    }
                    public Builder AddRangePan(scg::IEnumerable<double> values) {
                        PrepareBuilder();
                        result.pan_.Add(values);
                        return this;
                    }
                    public Builder ClearPan() {
                        PrepareBuilder();
                        result.pan_.Clear();
                        return this;
                    }
        
                    /// <summary>
                    /// Live, writable view of the supported input_type values. Values added here
                    /// are not checked against the defined enum members.
                    /// </summary>
                    public pbc::IPopsicleList<global::FrameWork.Data.AudioMixer.ui_configuration.Types.input_type> SupportedTypesList {
                        get { return PrepareBuilder().supportedTypes_; }
                    }
                    public int SupportedTypesCount {
                        get { return result.SupportedTypesCount; }
                    }
                    public global::FrameWork.Data.AudioMixer.ui_configuration.Types.input_type GetSupportedTypes(int index) {
                        return result.GetSupportedTypes(index);
                    }
                    public Builder SetSupportedTypes(int index, global::FrameWork.Data.AudioMixer.ui_configuration.Types.input_type value) {
                        PrepareBuilder();
                        result.supportedTypes_[index] = value;
                        return this;
                    }
                    public Builder AddSupportedTypes(global::FrameWork.Data.AudioMixer.ui_configuration.Types.input_type value) {
                        PrepareBuilder();
                        result.supportedTypes_.Add(value);
                        return this;
                    }
                    public Builder AddRangeSupportedTypes(scg::IEnumerable<global::FrameWork.Data.AudioMixer.ui_configuration.Types.input_type> values) {
                        PrepareBuilder();
                        result.supportedTypes_.Add(values);
                        return this;
                    }
                    public Builder ClearSupportedTypes() {
                        PrepareBuilder();
                        result.supportedTypes_.Clear();
                        return this;
                    }
        
                    /// <summary>
                    /// Marked non-CLS-compliant because ulong is not a CLS type, so languages
                    /// without unsigned types can't use these members.
                    /// </summary>
                    [global::System.CLSCompliant(false)]
                    public pbc::IPopsicleList<ulong> RoutingMasksList {
                        get { return PrepareBuilder().routingMasks_; }
                    }
                    public int RoutingMasksCount {
                        get { return result.RoutingMasksCount; }
                    }
                    [global::System.CLSCompliant(false)]
                    public ulong GetRoutingMasks(int index) {
                        return result.GetRoutingMasks(index);
                    }
                    [global::System.CLSCompliant(false)]
                    public Builder SetRoutingMasks(int index, ulong value) {
                        PrepareBuilder();
                        result.routingMasks_[index] = value;
                        return this;
                    }
                    [global::System.CLSCompliant(false)]
                    public Builder AddRoutingMasks(ulong value) {
                        PrepareBuilder();
                        result.routingMasks_.Add(value);
                        return this;
                    }
                    [global::System.CLSCompliant(false)]
                    public Builder AddRangeRoutingMasks(scg::IEnumerable<ulong> values) {
                        PrepareBuilder();
                        result.routingMasks_.Add(values);
                        return this;
                    }
                    /// <summary>
                    /// Has no CLSCompliant attribute, because neither its parameters nor its return
                    /// type involve ulong.
                    /// </summary>
                    public Builder ClearRoutingMasks() {
                        PrepareBuilder();
                        result.routingMasks_.Clear();
                        return this;
                    }
        
                    public bool HasPan0 {
                        get { return result.hasPan0; }
                    }
                    public float Pan0 {
                        get { return result.Pan0; }
                        set { SetPan0(value); }
                    }
                    public Builder SetPan0(float value) {
                        PrepareBuilder();
                        result.hasPan0 = true;
                        result.pan0_ = value;
                        return this;
                    }
                    /// <summary>
                    /// Clearing Pan0 restores -100 rather than 0, and drops its has-flag.
                    /// </summary>
                    public Builder ClearPan0() {
                        PrepareBuilder();
                        result.hasPan0 = false;
                        result.pan0_ = -100F;
                        return this;
                    }
        
                    public bool HasPan1 {
                        get { return result.hasPan1; }
                    }
                    public float Pan1 {
                        get { return result.Pan1; }
                        set { SetPan1(value); }
                    }
                    public Builder SetPan1(float value) {
                        PrepareBuilder();
                        result.hasPan1 = true;
                        result.pan1_ = value;
                        return this;
                    }
                    /// <summary>
                    /// Clearing Pan1 restores 100, the opposite end from Pan0's cleared value of
                    /// -100.
                    /// </summary>
                    public Builder ClearPan1() {
                        PrepareBuilder();
                        result.hasPan1 = false;
                        result.pan1_ = 100F;
                        return this;
                    }
        
                    public bool HasMacroData {
                        get { return result.hasMacroData; }
                    }
                    public global::FrameWork.Data.AudioMixer.ui_configuration.Types.audio_macro_data MacroData {
                        get { return result.MacroData; }
                        set { SetMacroData(value); }
                    }
                    /// <summary>
                    /// Replaces any existing macro data outright instead of merging. Use
                    /// MergeMacroData to combine instead.
                    /// </summary>
                    public Builder SetMacroData(global::FrameWork.Data.AudioMixer.ui_configuration.Types.audio_macro_data value) {
                        pb::ThrowHelper.ThrowIfNull(value, "value");
                        PrepareBuilder();
                        result.hasMacroData = true;
                        result.macroData_ = value;
                        return this;
                    }
                    /// <summary>
                    /// Takes a builder and calls Build on it, unlike the parsing path, which uses
                    /// BuildPartial. The stored value is the built message, and later changes to
                    /// builderForValue do not reach this field.
                    /// </summary>
                    public Builder SetMacroData(global::FrameWork.Data.AudioMixer.ui_configuration.Types.audio_macro_data.Builder builderForValue) {
                        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                        PrepareBuilder();
                        result.hasMacroData = true;
                        result.macroData_ = builderForValue.Build();
                        return this;
                    }
                    /// <summary>
                    /// Combines value into the current macro data following protocol buffer merge
                    /// rules. With nothing set yet, value is simply stored.
                    /// </summary>
                    public Builder MergeMacroData(global::FrameWork.Data.AudioMixer.ui_configuration.Types.audio_macro_data value) {
                        pb::ThrowHelper.ThrowIfNull(value, "value");
                        PrepareBuilder();
                        // Merging is only worth doing when a non-default message is present. If
                        // the field is unset, or is the shared empty default, value can be stored
                        // as is, with the same outcome and no extra builder allocated.
                        if (result.hasMacroData &&
                            result.macroData_ != global::FrameWork.Data.AudioMixer.ui_configuration.Types.audio_macro_data.DefaultInstance) {
                            result.macroData_ =
                                global::FrameWork.Data.AudioMixer.ui_configuration.Types.audio_macro_data.CreateBuilder(result.macroData_).MergeFrom(value).BuildPartial();
                        } else {
                            result.macroData_ = value;
                        }
                        // Set on both branches, because after a merge or a direct store the field
                        // is present either way.
                        result.hasMacroData = true;
                        return this;
                    }
                    /// <summary>
                    /// Unlike the scalar clears, this stores null rather than a default message, so
                    /// the stored value is null until the field is set again.
                    /// </summary>
                    public Builder ClearMacroData() {
                        PrepareBuilder();
                        result.hasMacroData = false;
                        result.macroData_ = null;
                        return this;
                    }
        
                    public bool HasNoiseGateThreshold {
                        get { return result.hasNoiseGateThreshold; }
                    }
                    public float NoiseGateThreshold {
                        get { return result.NoiseGateThreshold; }
                        set { SetNoiseGateThreshold(value); }
                    }
                    public Builder SetNoiseGateThreshold(float value) {
                        PrepareBuilder();
                        result.hasNoiseGateThreshold = true;
                        result.noiseGateThreshold_ = value;
                        return this;
                    }
                    public Builder ClearNoiseGateThreshold() {
                        PrepareBuilder();
                        result.hasNoiseGateThreshold = false;
                        result.noiseGateThreshold_ = 0F;
                        return this;
                    }
        
                    public bool HasIsNoiseGateEnabled {
                        get { return result.hasIsNoiseGateEnabled; }
                    }
                    public bool IsNoiseGateEnabled {
                        get { return result.IsNoiseGateEnabled; }
                        set { SetIsNoiseGateEnabled(value); }
                    }
                    public Builder SetIsNoiseGateEnabled(bool value) {
                        PrepareBuilder();
                        result.hasIsNoiseGateEnabled = true;
                        result.isNoiseGateEnabled_ = value;
                        return this;
                    }
                    public Builder ClearIsNoiseGateEnabled() {
                        PrepareBuilder();
                        result.hasIsNoiseGateEnabled = false;
                        result.isNoiseGateEnabled_ = false;
                        return this;
                    }
        
                    /// <summary>
                    /// Live, writable view of the int32 slaveIndicies entries, prepared through
                    /// PrepareBuilder like the other repeated fields.
                    /// </summary>
                    public pbc::IPopsicleList<int> SlaveIndiciesList {
                        get { return PrepareBuilder().slaveIndicies_; }
                    }
                    public int SlaveIndiciesCount {
                        get { return result.SlaveIndiciesCount; }
                    }
                    public int GetSlaveIndicies(int index) {
                        return result.GetSlaveIndicies(index);
                    }
                    /// <summary>
                    /// Overwrites one existing entry. The index must already be in range.
                    /// </summary>
                    public Builder SetSlaveIndicies(int index, int value) {
                        PrepareBuilder();
                        result.slaveIndicies_[index] = value;
                        return this;
                    }
                    public Builder AddSlaveIndicies(int value) {
                        PrepareBuilder();
                        result.slaveIndicies_.Add(value);
                        return this;
                    }
                    public Builder AddRangeSlaveIndicies(scg::IEnumerable<int> values) {
                        PrepareBuilder();
                        result.slaveIndicies_.Add(values);
                        return this;
                    }
                    public Builder ClearSlaveIndicies() {
                        PrepareBuilder();
                        result.slaveIndicies_.Clear();
                        return this;
                    }
        
                    public bool HasIsIpSource {
                        get { return result.hasIsIpSource; }
                    }
                    public bool IsIpSource {
                        get { return result.IsIpSource; }
                        set { SetIsIpSource(value); }
                    }
                    public Builder SetIsIpSource(bool value) {
                        PrepareBuilder();
                        result.hasIsIpSource = true;
                        result.isIpSource_ = value;
                        return this;
                    }
                    public Builder ClearIsIpSource() {
                        PrepareBuilder();
                        result.hasIsIpSource = false;
                        result.isIpSource_ = false;
                        return this;
                    }
        
                    public bool HasSourceIndex {
                        get { return result.hasSourceIndex; }
                    }
                    public int SourceIndex {
                        get { return result.SourceIndex; }
                        set { SetSourceIndex(value); }
                    }
                    /// <summary>
                    /// Any int is accepted for SourceIndex with no range check. ClearSourceIndex
                    /// below resets it to 0 with the flag off.
                    /// </summary>
                    public Builder SetSourceIndex(int value) {
                        PrepareBuilder();
                        result.hasSourceIndex = true;
                        result.sourceIndex_ = value;
                        return this;
                    }
                    public Builder ClearSourceIndex() {
                        PrepareBuilder();
                        result.hasSourceIndex = false;
                        result.sourceIndex_ = 0;
                        return this;
                    }
        
                    public bool HasDisplayName {
                        get { return result.hasDisplayName; }
                    }
                    public string DisplayName {
                        get { return result.DisplayName; }
                        set { SetDisplayName(value); }
                    }
                    /// <summary>
                    /// Rejects null before touching the builder. An empty string is allowed and
                    /// counts as present, so HasDisplayName becomes true.
                    /// </summary>
                    public Builder SetDisplayName(string value) {
                        pb::ThrowHelper.ThrowIfNull(value, "value");
                        PrepareBuilder();
                        result.hasDisplayName = true;
                        result.displayName_ = value;
                        return this;
                    }
                    /// <summary>
                    /// Clearing stores an empty string, not "NONE" as ClearId does, and drops the
                    /// has-flag.
                    /// </summary>
                    public Builder ClearDisplayName() {
                        PrepareBuilder();
                        result.hasDisplayName = false;
                        result.displayName_ = "";
                        return this;
                    }
        
                    /// <summary>
                    /// Reports whether a compressor sub-message is present. The parse case for tag
                    /// 6402 and the typed MergeFrom decide whether one exists, based on the
                    /// has-flag in result.
                    /// </summary>
                    public bool HasCompressor {
                        get { return result.hasCompressor; }
                    }
                    #endregion

                }
            }
        }
    }
}
