/*
 * Declares part of the ui_configuration lite protocol-buffer message: the preset builder's
 * accessors for its repeated inputs and outputs lists, and the input_type and output_type enums.
 * Each builder mutator calls PrepareBuilder before touching result's lists and returns the builder
 * itself, so calls chain, e.g. AddOutputs(a).AddOutputs(b).ClearInputs(). Builder-valued overloads
 * call Build() and store the built message rather than the builder. Reads such as OutputsCount and
 * GetOutputs go straight to result without preparing it.
 */
#pragma warning disable 1591
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;

namespace FrameWork.Data.AudioMixer
{
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	public sealed partial class ui_configuration : Google.ProtocolBuffers.GeneratedMessageLite<ui_configuration, ui_configuration.Builder> {
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public static partial class Types {
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public sealed partial class preset : Google.ProtocolBuffers.GeneratedMessageLite<preset, preset.Builder> {

				[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
				public sealed partial class Builder : Google.ProtocolBuffers.GeneratedBuilderLite<preset, Builder> {

					#region inputs

					public Builder AddInputs(ui_configuration.Types.input_stream.Builder builderForValue) {
						// The null check runs before PrepareBuilder, so a null argument throws
						// with the builder and list left untouched.
						Google.ProtocolBuffers.ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
						PrepareBuilder();
						result.inputs_.Add(builderForValue.Build());
						return this;
					}
					public Builder AddRangeInputs(scg::IEnumerable<ui_configuration.Types.input_stream> values) {
						PrepareBuilder();
						// Appends the elements of values to the inputs list in enumeration order.
						result.inputs_.Add(values);
						return this;
					}
					public Builder ClearInputs() {
						PrepareBuilder();
						result.inputs_.Clear();
						return this;
					}
					#endregion

					#region outputs

					public pbc::IPopsicleList<global::FrameWork.Data.AudioMixer.ui_configuration.Types.output_stream> OutputsList {
						// PrepareBuilder() returns result, so the caller gets the live outputs
						// list after preparation, and editing that list edits this builder.
						get { return PrepareBuilder().outputs_; }
					}
					public int OutputsCount {
						get { return result.OutputsCount; }
					}
					public global::FrameWork.Data.AudioMixer.ui_configuration.Types.output_stream GetOutputs(int index) {
						return result.GetOutputs(index);
					}
					public Builder SetOutputs(int index, global::FrameWork.Data.AudioMixer.ui_configuration.Types.output_stream value) {
						pb::ThrowHelper.ThrowIfNull(value, "value");
						PrepareBuilder();
						// Replaces the element at an existing index and never appends, so index
						// must be below OutputsCount.
						result.outputs_[index] = value;
						return this;
					}
					public Builder SetOutputs(int index, global::FrameWork.Data.AudioMixer.ui_configuration.Types.output_stream.Builder builderForValue) {
						pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
						PrepareBuilder();
						result.outputs_[index] = builderForValue.Build();
						return this;
					}
					public Builder AddOutputs(global::FrameWork.Data.AudioMixer.ui_configuration.Types.output_stream value) {
						pb::ThrowHelper.ThrowIfNull(value, "value");
						PrepareBuilder();
						result.outputs_.Add(value);
						return this;
					}
					public Builder AddOutputs(global::FrameWork.Data.AudioMixer.ui_configuration.Types.output_stream.Builder builderForValue) {
						pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
						PrepareBuilder();
						result.outputs_.Add(builderForValue.Build());
						return this;
					}
					public Builder AddRangeOutputs(scg::IEnumerable<global::FrameWork.Data.AudioMixer.ui_configuration.Types.output_stream> values) {
						PrepareBuilder();
						result.outputs_.Add(values);
						return this;
					}
					public Builder ClearOutputs() {
						PrepareBuilder();
						result.outputs_.Clear();
						return this;
					}
					#endregion

				}
			}

			public enum input_type {

				internal_only = 100,
				internal_external = 101,
				talkback = 102,
				/// <summary>
				/// Aliases share values: AUDIO_AUDIOMIXER_THIS equals internal_only (100), and
				/// AUDIO_B_TALKBACK and talkback_source equal talkback (102), so two aliases of one
				/// value cannot both be switch cases, and ToString may show either name.
				/// </summary>
				AUDIO_AUDIOMIXER_THIS = internal_only,
				AUDIO_B_NORMAL = internal_external,
				AUDIO_B_TALKBACK = talkback,
				talkback_source = talkback,
				// The main program's names: a normal input is internal_external; an input sent to an
				// external output has no value of its own yet.
				NormalAudioInput = internal_external,
				/// <summary>
				/// 103 is the only input_type value that no other name shares.
				/// </summary>
				InputTypeExtOutput = 103,
			}

			public enum output_type {

				/// <summary>
				/// Numbering starts at 1, so default(output_type), which is 0, matches no named
				/// member.
				/// </summary>
				aux = 1,
				master = 2,
				phones = 3,
				record = 4,
				stream = 5,
				hardware = 6,
			}
		}
	}
}
#pragma warning restore 1591

#endregion
