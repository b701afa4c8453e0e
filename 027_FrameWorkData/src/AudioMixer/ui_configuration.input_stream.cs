/*
 * Serializes, sizes, hashes, compares, prints and parses the input_stream message nested in
 * ui_configuration, using the Google.ProtocolBuffers lite runtime. WriteTo and SerializedSize
 * visit the same fields in the same order, and each one skips any scalar whose has-flag is clear
 * and any empty repeated list. SerializedSize caches its result in memoizedSerializedSize. Every
 * ParseFrom overload creates a fresh Builder, merges the input into it and calls BuildParsed. The
 * Builder shares an existing instance until its first mutation and then switches to a private
 * copy.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;

namespace FrameWork.Data.AudioMixer {
  #region lite
  public sealed partial class ui_configuration : pb::GeneratedMessageLite<ui_configuration, ui_configuration.Builder> {
    public static partial class Types {
      public sealed partial class input_stream : pb::GeneratedMessageLite<input_stream, input_stream.Builder> {

        #region Accessors
        /// <summary>
        /// Presence and value are separate: SourceIndex returns the stored field even when
        /// HasSourceIndex is false, so a caller must check the flag to tell an unset index from a
        /// real one.
        /// </summary>
        public bool HasSourceIndex {
          get { return hasSourceIndex; }
        }
        public int SourceIndex {
          get { return sourceIndex_; }
        }

        /// <summary>
        /// As with SourceIndex, DisplayName returns the stored string regardless of the flag; only
        /// HasDisplayName shows whether it was actually set.
        /// </summary>
        public bool HasDisplayName {
          get { return hasDisplayName; }
        }
        public string DisplayName {
          get { return displayName_; }
        }

        public bool HasCompressor {
          get { return hasCompressor; }
        }
        public global::FrameWork.Data.AudioMixer.ui_configuration.Types.compressor_type Compressor {
          // The null-coalescing fallback means Compressor never returns null. An unset compressor
          // reads as the shared default instance, and HasCompressor is the only way to tell the
          // two apart.
          get { return compressor_ ?? global::FrameWork.Data.AudioMixer.ui_configuration.Types.compressor_type.DefaultInstance; }
        }

        public bool HasEq {
          get { return hasEq; }
        }
        public global::FrameWork.Data.AudioMixer.ui_configuration.Types.eq_type Eq {
          // Same fallback as Compressor: a null eq_ yields the shared eq_type default instance
          // rather than null.
          get { return eq_ ?? global::FrameWork.Data.AudioMixer.ui_configuration.Types.eq_type.DefaultInstance; }
        }

        #endregion

        /// <summary>
        /// Always reports true, so this message never counts as uninitialized because a field is
        /// absent.
        /// </summary>
        public override bool IsInitialized {
          get {
            return true;
          }
        }
        
        /// <summary>
        /// Emits each present field in a fixed order that matches SerializedSize. The two must
        /// visit the same fields under the same guards, or the length computed for a nested message
        /// will not match the bytes written.
        /// </summary>
        public override void WriteTo(pb::ICodedOutputStream output) {
          int size = SerializedSize;
          // The names table is sorted alphabetically, so each write picks its name by alphabetical
          // position rather than by field order; for example, "id" sits at index 8 and
          // "audio_delay" at index 0.
          string[] field_names = _inputStreamFieldNames;
          if (hasId) {
            output.WriteString(IdFieldNumber, field_names[8], Id);
          }
          if (hasIndex) {
            output.WriteInt32(IndexFieldNumber, field_names[9], Index);
          }
          if (hasInputType) {
            // The enum is passed twice, once cast to its integer wire value and once as the typed
            // value.
            output.WriteEnum(30, field_names[10], (int) InputType, InputType);
          }
          if (hasFaderLevelDb) {
            output.WriteFloat(FaderLevelDbFieldNumber, field_names[4], FaderLevelDb);
          }
          if (hasMute) {
            output.WriteBool(MuteFieldNumber, field_names[14], Mute);
          }
          if (hasSolo) {
            output.WriteBool(SoloFieldNumber, field_names[22], Solo);
          }
          if (hasSkypeTalkback) {
            output.WriteBool(SkypeTalkbackFieldNumber, field_names[20], SkypeTalkback);
          }
          if (hasTalk) {
            output.WriteBool(TalkFieldNumber, field_names[25], Talk);
          }
          if (hasFollow) {
            output.WriteBool(FollowFieldNumber, field_names[5], Follow);
          }
          // Repeated fields have no has-flag; a non-empty list is the only condition, and the
          // whole list goes to a single array writer call.
          if (followSources_.Count > 0) {
            output.WriteInt32Array(FollowSourcesFieldNumber, field_names[6], followSources_);
          }
          if (gain_.Count > 0) {
            output.WriteDoubleArray(GainFieldNumber, field_names[7], gain_);
          }
          if (hasAudioDelay) {
            output.WriteFloat(AudioDelayFieldNumber, field_names[0], AudioDelay);
          }
          if (pan_.Count > 0) {
            output.WriteDoubleArray(PanFieldNumber, field_names[16], pan_);
          }
          if (supportedTypes_.Count > 0) {
            // Supported types are written as an enum array, so each element goes out as its
            // integer value.
            output.WriteEnumArray(SupportedTypesFieldNumber, field_names[24], supportedTypes_);
          }
          if (routingMasks_.Count > 0) {
            output.WriteUInt64Array(RoutingMasksFieldNumber, field_names[19], routingMasks_);
          }
          if (hasPan0) {
            output.WriteFloat(Pan0FieldNumber, field_names[17], Pan0);
          }
          if (hasPan1) {
            output.WriteFloat(Pan1FieldNumber, field_names[18], Pan1);
          }
          if (hasMacroData) {
            // MacroData is written as a length-delimited nested message whose size comes from its
            // own SerializedSize.
            output.WriteMessage(MacroDataFieldNumber, field_names[13], MacroData);
          }
          if (hasNoiseGateThreshold) {
            output.WriteFloat(NoiseGateThresholdFieldNumber, field_names[15], NoiseGateThreshold);
          }
          if (hasIsNoiseGateEnabled) {
            output.WriteBool(IsNoiseGateEnabledFieldNumber, field_names[12], IsNoiseGateEnabled);
          }
          if (slaveIndicies_.Count > 0) {
            output.WriteInt32Array(SlaveIndiciesFieldNumber, field_names[21], slaveIndicies_);
          }
          if (hasIsIpSource) {
            output.WriteBool(IsIpSourceFieldNumber, field_names[11], IsIpSource);
          }
          if (hasSourceIndex) {
            output.WriteInt32(SourceIndexFieldNumber, field_names[23], SourceIndex);
          }
          if (hasDisplayName) {
            output.WriteString(DisplayNameFieldNumber, field_names[2], DisplayName);
          }
          if (hasCompressor) {
            // The accessor is used rather than compressor_, so if the flag is set while the field
            // is null, the default instance is written instead of failing on null.
            output.WriteMessage(CompressorFieldNumber, field_names[1], Compressor);
          }
          if (hasEq) {
            output.WriteMessage(EqFieldNumber, field_names[3], Eq);
          }
        }
        
        /// <summary>
        /// Sums the encoded size of every present field and caches it. The cache uses -1 to mean
        /// "not yet computed".
        /// </summary>
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            // Any value other than -1 is a cached result, so the full walk runs only on the first
            // call.
            if (size != -1) return size;
            
            size = 0;
            if (hasId) {
              size += pb::CodedOutputStream.ComputeStringSize(IdFieldNumber, Id);
            }
            if (hasIndex) {
              size += pb::CodedOutputStream.ComputeInt32Size(IndexFieldNumber, Index);
            }
            if (hasInputType) {
              size += pb::CodedOutputStream.ComputeEnumSize(30, (int) InputType);
            }
            if (hasFaderLevelDb) {
              size += pb::CodedOutputStream.ComputeFloatSize(FaderLevelDbFieldNumber, FaderLevelDb);
            }
            if (hasMute) {
              size += pb::CodedOutputStream.ComputeBoolSize(MuteFieldNumber, Mute);
            }
            if (hasSolo) {
              size += pb::CodedOutputStream.ComputeBoolSize(SoloFieldNumber, Solo);
            }
            if (hasSkypeTalkback) {
              size += pb::CodedOutputStream.ComputeBoolSize(SkypeTalkbackFieldNumber, SkypeTalkback);
            }
            if (hasTalk) {
              size += pb::CodedOutputStream.ComputeBoolSize(TalkFieldNumber, Talk);
            }
            if (hasFollow) {
              size += pb::CodedOutputStream.ComputeBoolSize(FollowFieldNumber, Follow);
            }
            {
              // Each follow source costs its varint length plus two tag bytes per element. For
              // example, [1, 300] gives 1 + 2 data bytes plus 4 tag bytes, a total of 7.
              int dataSize = 0;
              foreach (int element in FollowSourcesList) {
                dataSize += pb::CodedOutputStream.ComputeInt32SizeNoTag(element);
              }
              size += dataSize;
              size += 2 * followSources_.Count;
            }
            {
              int dataSize = 0;
              // Doubles are fixed 64-bit on the wire, so no per-value computation is needed. Three
              // gain values cost 3 × 8 + 3 × 2 = 30 bytes.
              dataSize = 8 * gain_.Count;
              size += dataSize;
              size += 2 * gain_.Count;
            }
            if (hasAudioDelay) {
              size += pb::CodedOutputStream.ComputeFloatSize(AudioDelayFieldNumber, AudioDelay);
            }
            {
              int dataSize = 0;
              // Pan uses the same fixed-width arithmetic as gain: 8 data bytes plus 2 tag bytes
              // per element, so an empty list adds 0.
              dataSize = 8 * pan_.Count;
              size += dataSize;
              size += 2 * pan_.Count;
            }
            {
              int dataSize = 0;
              // Unlike the neighbouring blocks, this one is guarded by a count check. An empty
              // list adds nothing either way, since both terms are multiples of the count.
              if (supportedTypes_.Count > 0) {
                foreach (global::FrameWork.Data.AudioMixer.ui_configuration.Types.input_type element in supportedTypes_) {
                  dataSize += pb::CodedOutputStream.ComputeEnumSizeNoTag((int) element);
                }
                size += dataSize;
                size += 2 * supportedTypes_.Count;
              }
            }
            {
              int dataSize = 0;
              // Routing masks are unsigned varints, so their size grows with magnitude: a mask of
              // 0 costs 1 byte, while one with the top bit set costs 10.
              foreach (ulong element in RoutingMasksList) {
                dataSize += pb::CodedOutputStream.ComputeUInt64SizeNoTag(element);
              }
              size += dataSize;
              size += 2 * routingMasks_.Count;
            }
            if (hasPan0) {
              size += pb::CodedOutputStream.ComputeFloatSize(Pan0FieldNumber, Pan0);
            }
            if (hasPan1) {
              size += pb::CodedOutputStream.ComputeFloatSize(Pan1FieldNumber, Pan1);
            }
            if (hasMacroData) {
              size += pb::CodedOutputStream.ComputeMessageSize(MacroDataFieldNumber, MacroData);
            }
            if (hasNoiseGateThreshold) {
              size += pb::CodedOutputStream.ComputeFloatSize(NoiseGateThresholdFieldNumber, NoiseGateThreshold);
            }
            if (hasIsNoiseGateEnabled) {
              size += pb::CodedOutputStream.ComputeBoolSize(IsNoiseGateEnabledFieldNumber, IsNoiseGateEnabled);
            }
            {
              int dataSize = 0;
              // Slave indices use the same int32 varint sizing as follow sources. A negative index
              // is encoded sign-extended to 64 bits and so costs 10 bytes plus its 2 tag bytes.
              foreach (int element in SlaveIndiciesList) {
                dataSize += pb::CodedOutputStream.ComputeInt32SizeNoTag(element);
              }
              size += dataSize;
              size += 2 * slaveIndicies_.Count;
            }
            if (hasIsIpSource) {
              size += pb::CodedOutputStream.ComputeBoolSize(IsIpSourceFieldNumber, IsIpSource);
            }
            if (hasSourceIndex) {
              size += pb::CodedOutputStream.ComputeInt32Size(SourceIndexFieldNumber, SourceIndex);
            }
            if (hasDisplayName) {
              size += pb::CodedOutputStream.ComputeStringSize(DisplayNameFieldNumber, DisplayName);
            }
            if (hasCompressor) {
              size += pb::CodedOutputStream.ComputeMessageSize(CompressorFieldNumber, Compressor);
            }
            if (hasEq) {
              size += pb::CodedOutputStream.ComputeMessageSize(EqFieldNumber, Eq);
            }
            // Storing the total lets later calls, including the one at the start of WriteTo,
            // return at once.
            memoizedSerializedSize = size;
            return size;
          }
        }
        /// <summary>
        /// Starts from the runtime type's hash and XORs in each present scalar and every element of
        /// every repeated list. Unset scalars do not contribute, matching Equals, which ignores
        /// their stored values.
        /// </summary>
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
          if (hasId) hash ^= id_.GetHashCode();
          if (hasIndex) hash ^= index_.GetHashCode();
          if (hasInputType) hash ^= inputType_.GetHashCode();
          if (hasFaderLevelDb) hash ^= faderLevelDb_.GetHashCode();
          if (hasMute) hash ^= mute_.GetHashCode();
          if (hasSolo) hash ^= solo_.GetHashCode();
          if (hasSkypeTalkback) hash ^= skypeTalkback_.GetHashCode();
          if (hasTalk) hash ^= talk_.GetHashCode();
          if (hasFollow) hash ^= follow_.GetHashCode();
          // Because XOR is order-free and self-cancelling, list order does not affect the hash,
          // and a pair of equal elements cancels out. For example, follow sources [3, 3] hash the
          // same as an empty list; this is allowed, because equal messages still get equal hashes.
          foreach (int i in followSources_)
            hash ^= i.GetHashCode();
          foreach (double i in gain_)
            hash ^= i.GetHashCode();
          if (hasAudioDelay) hash ^= audioDelay_.GetHashCode();
          foreach (double i in pan_)
            hash ^= i.GetHashCode();
          foreach (global::FrameWork.Data.AudioMixer.ui_configuration.Types.input_type i in supportedTypes_)
            hash ^= i.GetHashCode();
          foreach (ulong i in routingMasks_)
            hash ^= i.GetHashCode();
          if (hasPan0) hash ^= pan0_.GetHashCode();
          if (hasPan1) hash ^= pan1_.GetHashCode();
          if (hasMacroData) hash ^= macroData_.GetHashCode();
          if (hasNoiseGateThreshold) hash ^= noiseGateThreshold_.GetHashCode();
          if (hasIsNoiseGateEnabled) hash ^= isNoiseGateEnabled_.GetHashCode();
          foreach (int i in slaveIndicies_)
            hash ^= i.GetHashCode();
          if (hasIsIpSource) hash ^= isIpSource_.GetHashCode();
          if (hasSourceIndex) hash ^= sourceIndex_.GetHashCode();
          if (hasDisplayName) hash ^= displayName_.GetHashCode();
          if (hasCompressor) hash ^= compressor_.GetHashCode();
          if (hasEq) hash ^= eq_.GetHashCode();
          return hash;
        }
        
        /// <summary>
        /// Returns false for null or for any object that is not an input_stream, then checks each
        /// field in WriteTo's order and stops at the first difference.
        /// </summary>
        public override bool Equals(object obj) {
          input_stream other = obj as input_stream;
          if (other == null) return false;
          // Presence flags must match. When both are unset, the stored values are not compared, so
          // two messages that differ only in unset fields are equal.
          if (hasId != other.hasId || (hasId && !id_.Equals(other.id_))) return false;
          if (hasIndex != other.hasIndex || (hasIndex && !index_.Equals(other.index_))) return false;
          if (hasInputType != other.hasInputType || (hasInputType && !inputType_.Equals(other.inputType_))) return false;
          if (hasFaderLevelDb != other.hasFaderLevelDb || (hasFaderLevelDb && !faderLevelDb_.Equals(other.faderLevelDb_))) return false;
          if (hasMute != other.hasMute || (hasMute && !mute_.Equals(other.mute_))) return false;
          if (hasSolo != other.hasSolo || (hasSolo && !solo_.Equals(other.solo_))) return false;
          if (hasSkypeTalkback != other.hasSkypeTalkback || (hasSkypeTalkback && !skypeTalkback_.Equals(other.skypeTalkback_))) return false;
          if (hasTalk != other.hasTalk || (hasTalk && !talk_.Equals(other.talk_))) return false;
          if (hasFollow != other.hasFollow || (hasFollow && !follow_.Equals(other.follow_))) return false;
          // Repeated lists must have the same count and match element by element in order, so [1,
          // 2] and [2, 1] are unequal even though they hash alike.
          if(followSources_.Count != other.followSources_.Count) return false;
          for (int ix=0; ix < followSources_.Count; ix++)
            if(!followSources_[ix].Equals(other.followSources_[ix])) return false;
          // Element comparison uses double.Equals, under which two NaN gains compare equal even
          // though == would say otherwise.
          if(gain_.Count != other.gain_.Count) return false;
          for (int ix=0; ix < gain_.Count; ix++)
            if(!gain_[ix].Equals(other.gain_[ix])) return false;
          if (hasAudioDelay != other.hasAudioDelay || (hasAudioDelay && !audioDelay_.Equals(other.audioDelay_))) return false;
          if(pan_.Count != other.pan_.Count) return false;
          for (int ix=0; ix < pan_.Count; ix++)
            if(!pan_[ix].Equals(other.pan_[ix])) return false;
          if(supportedTypes_.Count != other.supportedTypes_.Count) return false;
          for (int ix=0; ix < supportedTypes_.Count; ix++)
            if(!supportedTypes_[ix].Equals(other.supportedTypes_[ix])) return false;
          if(routingMasks_.Count != other.routingMasks_.Count) return false;
          for (int ix=0; ix < routingMasks_.Count; ix++)
            if(!routingMasks_[ix].Equals(other.routingMasks_[ix])) return false;
          if (hasPan0 != other.hasPan0 || (hasPan0 && !pan0_.Equals(other.pan0_))) return false;
          if (hasPan1 != other.hasPan1 || (hasPan1 && !pan1_.Equals(other.pan1_))) return false;
          if (hasMacroData != other.hasMacroData || (hasMacroData && !macroData_.Equals(other.macroData_))) return false;
          if (hasNoiseGateThreshold != other.hasNoiseGateThreshold || (hasNoiseGateThreshold && !noiseGateThreshold_.Equals(other.noiseGateThreshold_))) return false;
          if (hasIsNoiseGateEnabled != other.hasIsNoiseGateEnabled || (hasIsNoiseGateEnabled && !isNoiseGateEnabled_.Equals(other.isNoiseGateEnabled_))) return false;
          if(slaveIndicies_.Count != other.slaveIndicies_.Count) return false;
          for (int ix=0; ix < slaveIndicies_.Count; ix++)
            if(!slaveIndicies_[ix].Equals(other.slaveIndicies_[ix])) return false;
          if (hasIsIpSource != other.hasIsIpSource || (hasIsIpSource && !isIpSource_.Equals(other.isIpSource_))) return false;
          if (hasSourceIndex != other.hasSourceIndex || (hasSourceIndex && !sourceIndex_.Equals(other.sourceIndex_))) return false;
          if (hasDisplayName != other.hasDisplayName || (hasDisplayName && !displayName_.Equals(other.displayName_))) return false;
          if (hasCompressor != other.hasCompressor || (hasCompressor && !compressor_.Equals(other.compressor_))) return false;
          if (hasEq != other.hasEq || (hasEq && !eq_.Equals(other.eq_))) return false;
          return true;
        }
        
        /// <summary>
        /// Writes fields in declaration order, not the alphabetical order of the names table; the
        /// flag argument lets PrintField skip unset scalars.
        /// </summary>
        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("id", hasId, id_, writer);
          PrintField("index", hasIndex, index_, writer);
          PrintField("input_type", hasInputType, inputType_, writer);
          PrintField("fader_level_db", hasFaderLevelDb, faderLevelDb_, writer);
          PrintField("mute", hasMute, mute_, writer);
          PrintField("solo", hasSolo, solo_, writer);
          PrintField("skype_talkback", hasSkypeTalkback, skypeTalkback_, writer);
          PrintField("talk", hasTalk, talk_, writer);
          PrintField("follow", hasFollow, follow_, writer);
          // Repeated fields use the overload without a presence flag; the list contents alone
          // decide what is printed.
          PrintField("follow_sources", followSources_, writer);
          PrintField("gain", gain_, writer);
          PrintField("audio_delay", hasAudioDelay, audioDelay_, writer);
          PrintField("pan", pan_, writer);
          PrintField("supported_types", supportedTypes_, writer);
          PrintField("routing_masks", routingMasks_, writer);
          PrintField("pan0", hasPan0, pan0_, writer);
          PrintField("pan1", hasPan1, pan1_, writer);
          PrintField("macro_data", hasMacroData, macroData_, writer);
          PrintField("noise_gate_threshold", hasNoiseGateThreshold, noiseGateThreshold_, writer);
          PrintField("is_noise_gate_enabled", hasIsNoiseGateEnabled, isNoiseGateEnabled_, writer);
          PrintField("slave_indicies", slaveIndicies_, writer);
          PrintField("is_ip_source", hasIsIpSource, isIpSource_, writer);
          PrintField("source_index", hasSourceIndex, sourceIndex_, writer);
          PrintField("display_name", hasDisplayName, displayName_, writer);
          PrintField("compressor", hasCompressor, compressor_, writer);
          PrintField("eq", hasEq, eq_, writer);
        }
        /// <summary>
        /// Each overload builds a new message from a fresh Builder: MergeFrom reads the input, and
        /// BuildParsed produces the finished instance. The overloads differ only in input source
        /// and in whether an extension registry is passed through.
        /// </summary>
        public static input_stream ParseFrom(pb::ByteString data) {
          return CreateBuilder().MergeFrom(data).BuildParsed();
        }
        public static input_stream ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
        }
        public static input_stream ParseFrom(byte[] data) {
          return CreateBuilder().MergeFrom(data).BuildParsed();
        }
        public static input_stream ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
        }
        public static input_stream ParseFrom(global::System.IO.Stream input) {
          return CreateBuilder().MergeFrom(input).BuildParsed();
        }
        public static input_stream ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
        }
        /// <summary>
        /// The delimited variants first read a length prefix, so several messages can be read one
        /// after another from the same stream.
        /// </summary>
        public static input_stream ParseDelimitedFrom(global::System.IO.Stream input) {
          return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
        }
        public static input_stream ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
        }
        public static input_stream ParseFrom(pb::ICodedInputStream input) {
          return CreateBuilder().MergeFrom(input).BuildParsed();
        }
        public static input_stream ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
        }
        /// <summary>
        /// Freezes all six repeated lists and returns this, so it can be chained as in the static
        /// constructor, where the shared default instance is frozen.
        /// </summary>
        private input_stream MakeReadOnly() {
          followSources_.MakeReadOnly();
          gain_.MakeReadOnly();
          pan_.MakeReadOnly();
          supportedTypes_.MakeReadOnly();
          routingMasks_.MakeReadOnly();
          slaveIndicies_.MakeReadOnly();
          return this;
        }
        
        /// <summary>
        /// CreateBuilder with no argument starts from the default instance; ToBuilder and
        /// CreateBuilder(prototype) start from an existing message, which stays unchanged because
        /// the builder copies before its first write.
        /// </summary>
        public static Builder CreateBuilder() { return new Builder(); }
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(input_stream prototype) {
          return new Builder(prototype);
        }

        /// <summary>
        /// Builds the shared default instance once per type load; its lists are frozen so that
        /// nobody can change the value every fresh Builder starts from.
        /// </summary>
        static input_stream() {
          defaultInstance = new input_stream().MakeReadOnly();
          // The comparison result is discarded. Reading the descriptor property only forces the
          // AudioMixerConfigurationUI type to run its static initialization.
          object.ReferenceEquals(global::FrameWork.Data.AudioMixer.AudioMixerConfigurationUI.Descriptor, null);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed partial class Builder : pb::GeneratedBuilderLite<input_stream, Builder> {
          /// <summary>
          /// True while result may be shared with another owner, such as the default instance or a
          /// prototype, and so must not be changed in place.
          /// </summary>
          private bool resultIsReadOnly;
          /// <summary>
          /// The message under construction. It is either borrowed (while the flag is true) or a
          /// private copy this builder alone mutates.
          /// </summary>
          private input_stream result;

          protected override Builder ThisBuilder {
            get { return this; }
          }

          /// <summary>
          /// Borrows the default instance instead of allocating, so creating a builder that is
          /// never modified costs no copy.
          /// </summary>
          public Builder() {
            result = DefaultInstance;
            resultIsReadOnly = true;
          }

          /// <summary>
          /// Shares the given message rather than copying it; the copy is made later, in
          /// PrepareBuilder, and only if the builder is actually changed.
          /// </summary>
          internal Builder(input_stream cloneFrom) {
            result = cloneFrom;
            resultIsReadOnly = true;
          }

          /// <summary>
          /// Copy-on-write step: on first use it swaps the borrowed message for a new instance and
          /// merges the original's fields into it. Later calls return the same private instance.
          /// </summary>
          private input_stream PrepareBuilder() {
            if (resultIsReadOnly) {
              input_stream original = result;
              result = new input_stream();
              // The flag is cleared before merging, so any access to MessageBeingBuilt during the
              // merge gets the new instance back instead of starting another copy.
              resultIsReadOnly = false;
              MergeFrom(original);
            }
            return result;
          }

          /// <summary>
          /// Reads from result directly, without PrepareBuilder, so checking initialization never
          /// forces a copy.
          /// </summary>
          public override bool IsInitialized {
            get { return result.IsInitialized; }
          }

          /// <summary>
          /// The base builder reaches the message through this property, so any access here
          /// triggers the copy-on-write in PrepareBuilder.
          /// </summary>
          protected override input_stream MessageBeingBuilt {
            get { return PrepareBuilder(); }
          }
        }
        /// <summary>
        /// Field names in alphabetical order; WriteTo indexes this array by position, so reordering
        /// or inserting a name would pair fields with the wrong names.
        /// </summary>
        static readonly string[] _inputStreamFieldNames = new string[] { "audio_delay", "compressor", "display_name", "eq", "fader_level_db", "follow", "follow_sources", "gain", "id", "index", "input_type", "is_ip_source", "is_noise_gate_enabled", "macro_data", "mute", "noise_gate_threshold", "pan", "pan0", "pan1", "routing_masks", "skype_talkback", "slave_indicies", "solo", "source_index", "supported_types", "talk" };
        /// <summary>
        /// Holds one tag per entry of the names table, paired by position, so both arrays must keep
        /// the same length and order.
        /// </summary>
        static readonly uint[] _inputStreamFieldTags = new uint[] { 965, 6402, 5602, 7202, 325, 720, 800, 881, 82, 160, 240, 4800, 3280, 2402, 400, 3205, 1041, 1685, 1765, 1600, 560, 4000, 480, 4880, 1120, 640 };
      }
      
    }
    #endregion
    
  }
}

#endregion Designer generated code
