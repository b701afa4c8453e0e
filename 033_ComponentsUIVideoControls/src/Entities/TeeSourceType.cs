namespace Components.UI.VideoControls.Entities
{
    public enum TeeSourceType
    {
        /// <summary>
        /// undefined comes first, so it is 0 and is the default of an unset field; adding kinds
        /// anywhere but the end changes stored numbers.
        /// </summary>
        undefined,
        input,
        hardware_input,
        net,
        ddr,
        sound,
        effects,
        frmbr,
        record,
        output,
        output_clone,
        output_hdmi,
        output_network,
        audio,
        display,
        audiomixer,
        tcpip,
        tcpip_preview,
        nle_a,
        nle_b,
        ext_output_audio,
        ext_output_audio_ddr,
        ext_output_audio_sound,
        ext_output_audio_effects,
        black,
        Microphone,
        // The names the MP4 recorder uses: an output fed to a record sink.
        OutputTee = output,
        MP4Record = record,
        // The names the switcher's column list uses.
        None = undefined,
        HardWareInput = hardware_input,
        DDR = ddr,
        NetworkInput = net,
        FrameBuffer = frmbr,
        // The IxteZo engine's kinds and the router's output (026 IxteZoTeeConfiguration, OutputConfigPanel).
        PgmOut = Microphone + 1,
        PvwOut,
        Transition,
        Still1,
        Still1_Out,
        PresetPendingPvw,
        TCPIP_ForOutput,
        AudioBusConfLinear_pipStereoIn,
        RouterOutput,
        // The names 026's main window uses.
        Undefined_pipLayout = undefined,
        Input = input,
        ClassicDisplayType = display,
        TCHD_PROGRAM = output,
        TCHD_VIDEO = input,
        TCHD_INPUT5 = ddr,
        TCHD_INPUT6 = sound,
        TCHD_INPUT7 = effects,
        AUDIO_INPUT0 = ext_output_audio,
        AUDIO_DDR = ext_output_audio_ddr,
        AUDIO_SOUND = ext_output_audio_sound,
        AUDIO_EFFECTS = ext_output_audio_effects
    };

    public enum TeeElementType
    {
        /// <summary>
        /// Video and audio kinds alternate for input then output, so the order pairs each direction
        /// with both media kinds.
        /// </summary>
        InputVideo,
        InputAudio,
        OutputVideo,
        OutputAudio,
        // The name TeeElement.Parse gives video inputs.
        Input = InputVideo,
        // The names 026's IxteZo engine setup uses: its multizone background and output elements are the
        // video input and output sides, its mix bus and accumulator the audio input and output sides.
        Multizone_Background = InputVideo,
        Output = OutputVideo,
        Mix_Bus = InputAudio,
        Accumulator = OutputAudio
    };
}
