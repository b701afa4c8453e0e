/*
 * Coordinates the outputs of a replay application and routes messages between the UI model, the
 * playback engines and other processes. The constructor builds one PlaybackController per output,
 * plus the switcher, mixer, timecode, music, still-capture and volume controllers, all from the
 * MainModel, and subscribes to the model's change events so they can be mirrored into
 * shortcut-surface states. Incoming messages reach ProcessXml, which updates recording state and
 * applies the first config message: app properties, directories, network outputs and shortcuts,
 * then the Surface, then EventConfigured. A preview-to-program take has two phases: PushToProgram
 * records the pushed output and starts the switcher and mixer swap, and PushToProgramComplete
 * later swaps the players and per-output model state and clears the pending output. Outgoing
 * messages are XML strings sent to named destinations.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using System.Xml.Linq;

using FrameWork.Communication3.CLR;
using FrameWork.Communication4.CLR;
using FrameWork.Data.Switcher;

using Components.UI.Ext;
using Components.UI.Config;
using Components.UI.Shortcuts;
using Components.UI.FileBrowsers;
using Framework.Publishing;
using Components.UI.VideoControls;

using Framework.UI.Video;
using Framework.UI.Video.CombineVideo;
using Framework.UI.Video.Playback;
using Framework.UI.Video.Network.Output;
using Framework.UI.Video.Switcher.InputPriority;
using Framework.UI;
using Framework.UI.Localization;

using Clip = Components.UI.Config.Clip;
using ChangeBlock = Framework.UI.Video.RootViewModel.ChangeBlock;

using Google.ProtocolBuffers;

using FrameWork.Win32Utilities;

namespace Modules2.Replay.WPF
{
    /// <summary>
    /// Serves as the message endpoint through the ProcessXml override, and as the IExtApp host that
    /// shared UI components query for input counts, configuration and source controllers.
    /// </summary>
    public class MainController : CommunicationsServerInterface, IExtApp
    {
        /// <summary>
        /// Raised synchronously on the UI dispatcher at the end of the config branch of ProcessXml,
        /// after the Surface and shortcuts exist.
        /// </summary>
        public event EventHandler EventConfigured;
        /// <summary>
        /// Raised by the IsInitialized setter, after the AMP server and the per-output AirSend
        /// support objects have been created.
        /// </summary>
        public event EventHandler InitializedEvent;

        private readonly MainModel m_model;
        public MainModel Model
        {
            get
            {
                return m_model;
            }
        }

        #region Ops

        private readonly Operations m_ops;
        public Operations Ops
        {
            get
            {
                return m_ops;
            }
        }

        #endregion

        #region AMPServer

        private AMPServer m_AMPServer;
        public AMPServer theAMPServer
        {
            get
            {
                return m_AMPServer;
            }
        }

        #endregion

        #region ClipsAdded
        public delegate void AddedClipsEventHandler(object sender, ClipsAddedEventArgs e);
        public event AddedClipsEventHandler ClipsAddedEvent;
        #endregion

        #region PlaylistAdded
        public delegate void AddedPlaylistEventHandler(object sender, PlaylistAddedEventArgs e);
        public event AddedPlaylistEventHandler PlaylistAddedEvent;
        #endregion

        /// <summary>
        /// Measured in seconds. The ui_config settings element replaces it with its
        /// mark_out_preroll attribute, and with 4.0 again when that attribute is missing.
        /// </summary>
        double m_mark_out_preroll = 4.0; // Global defaulted to 4 seconds
        public double MarkOutPreroll
        {
            get { return m_mark_out_preroll; }
            set { m_mark_out_preroll = value; }
        }

        /// <summary>
        /// Destination used for the recording commands start_recording, stop_recording and
        /// record_rebuild.
        /// </summary>
        readonly string m_proxy_svr_name;
        public string ProxyServerName
        {
            get
            {
                return m_proxy_svr_name;
            }
        }

        App m_app;
        public App TheApp
        {
            get
            {
                return m_app;
            }
        }

        /// <summary>
        /// Stays null until the first config message is processed. ProcessXml's config branch runs
        /// only while this is null, so at most one config message is applied.
        /// </summary>
        private Surface m_surface;
        /// <summary>
        /// Created on the UI thread in the config branch, and only when EventConfigured has a
        /// subscriber.
        /// </summary>
        private Switcher40.ViewModel m_swit40_surface;
        public Surface ControlSurface
        {
            get
            {
                return m_surface;
            }
        }

        private bool m_IsInitialized = false;
        public bool IsInitialized
        {
            get { return m_IsInitialized; }
            // The setup below runs on any change of value, not only false to true. Players and Ops
            // are notified first; the AMP server and the AirSend objects are created next; only
            // then is the flag stored and InitializedEvent raised, so handlers already see those
            // objects.
            set
            {
                if(m_IsInitialized == value)
                {
                    return;
                }

                foreach (var p in m_playas)
                {
                    p.AppInitialized();
                }
                m_ops.Initialized();
                m_AMPServer = new AMPServer(this);

                // One AirSendSupport per output, indexed like the outputs. Its AutoPlayEvent
                // starts that output's player through AirSendAutoPlayEvent.
                var numOutputs = m_model.NumOutputs;
                m_airsend_support = new AirSendSupport[numOutputs];
                for (int i = 0; i < numOutputs; ++i)
                {
                    m_airsend_support[i] = new AirSendSupport(this, i);
                    m_airsend_support[i].AutoPlayEvent += AirSendAutoPlayEvent;
                }
                m_IsInitialized = value;
                if(InitializedEvent != null)
                {
                    InitializedEvent(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// The index is the output number. PushToProgramComplete exchanges entries between the main
        /// and preview slots, so a controller can move to another output; its OutputNum is
        /// rewritten to match.
        /// </summary>
        private readonly PlaybackController[] m_playas;

        /// <summary>
        /// Indexes directly without a range check, so Model.ActiveOutput must be between 0 and
        /// NumOutputs - 1.
        /// </summary>
        public PlaybackController GetActivePlaya()
        {
            return m_playas[m_model.ActiveOutput];
        }

        /// <summary>
        /// Returns null instead of throwing for an index outside the array, for example Playa(-1)
        /// or Playa(m_playas.Length).
        /// </summary>
        public PlaybackController Playa(int idx)
        {
            if (idx < 0 || idx >= m_playas.Length)
            {
                return null;
            }
            return m_playas[idx];
        }

        private AirSendSupport[] m_airsend_support;
        /// <summary>
        /// Built from the input_tee_config child of the module parameters. A null element is passed
        /// when no parameters were given.
        /// </summary>
        readonly InputTeeConfig m_input_tee_config;
        readonly OutputTeeConfig m_output_tee_config;
        readonly SwitcherConfig m_switcher_config;
        readonly AudioMixer m_mixer;
        readonly TimecodeServer m_timecodeServer;
        private readonly TimecodeController m_timecode_controller;
        private readonly MusicController m_music_controller;  // for music playback
        private readonly CaptureStillController m_capture_still_controller;

        public InputTeeConfig GetInputTeeConfig()
        {
            return m_input_tee_config;
        }

        public OutputTeeConfig GetOutputTeeConfig()
        {
            return m_output_tee_config;
        }

        public SwitcherConfig GetSwitcherConfig()
        {
            return m_switcher_config;
        }

        public AudioMixer GetAudioMixer()
        {
            return m_mixer;
        }

        public TimecodeController GetTimecodeController()
        {
            return m_timecode_controller;
        }

        public MusicController GetMusicController()
        {
            return m_music_controller;
        }


        /// <summary>
        /// Holds one controller per model input, in input order. The output array holds one
        /// controller per output, and the transition controller uses the mixer's effects index; all
        /// three are filled in the constructor.
        /// </summary>
        private List<AudioMixerVolumeController> m_InputVolumeControllers;
        private AudioMixerVolumeController[] m_OutputVolumeControllers;
        private AudioMixerVolumeController m_TransitionVolumeController;

        public List<AudioMixerVolumeController> InputVolumeControllers
        {
            get { return m_InputVolumeControllers; }
        }

        public AudioMixerVolumeController[] OutputVolumeControllers
        {
            get { return m_OutputVolumeControllers; }
        }

        public AudioMixerVolumeController TransitionVolumeController
        {
            get { return m_TransitionVolumeController; }
        }

        /// <summary>
        /// A null player means the active output's player. For example, a player with ID 1 and
        /// rendering enabled gets &lt;primary_control output_idx="1" thumbs_on="true"/&gt;,
        /// addressed to the player's Name.
        /// </summary>
        public void SendPlayerPrimaryControlXML(PlaybackController player)
        {
            if (player == null)
            {
                player = GetActivePlaya();
            }

            var xmlString = string.Format("<primary_control output_idx=\"{0}\" thumbs_on=\"{1}\"/>", player.ID,
                                          m_renderingClipAngles ? "true" : "false");
            send_xml_string(player.Name, xmlString);
        }
        /// <summary>
        /// Records the last flag applied for each switcher input, so the display reference count is
        /// changed only when the flag flips. The lists grow on demand and are padded with false.
        /// </summary>
        List<bool> m_RecordQualities = new List<bool>();
        List<bool> m_HWInputQualities = new List<bool>();
        /// <summary>
        /// Holds the output number of the take that is still in flight. The value -1 means no take
        /// is pending, and HasPushToProgramCompleted tests exactly that.
        /// </summary>
        int m_outputNumPushedToProgram = -1;

        public void PushToProgram(int previewOutputNum, bool bAuto)
        {
            // A new take is ignored until PushToProgramComplete has cleared the previous one.
            if (!HasPushToProgramCompleted())
            {
                return;
            }

            m_outputNumPushedToProgram = previewOutputNum;

            // When auto-play is on and the pushed output isn't live, its player starts before the
            // switch. A player stopped at the end of its project is first rewound to the first
            // playlist item, so the take never plays an ended project.
            if (Model.Output(previewOutputNum).ActiveMode != OutputModel.Mode.eLive &&
                m_model.AutoTransParams.AutoPlay)
            {
                if (Playa(previewOutputNum).IsStoppedAtProjectEnd())
                {
                    Playa(previewOutputNum).SeekToPlaylistItem(0);
                }
                Playa(previewOutputNum).Play(true);
            }

            // Only the switcher and the mixer are told here. The swap of players and model state
            // waits for PushToProgramComplete.
            m_switcher_config.PreviewOntoProgram(bAuto);
            m_mixer.SwapOutputs(m_switcher_config.MainOutputNum, previewOutputNum, bAuto);
        }

        /// <summary>
        /// True only while PushToProgramComplete exchanges per-output state. It is exposed through
        /// DoingOutputSwap during that time.
        /// </summary>
        private bool m_b_doing_output_swap = false;
        public bool DoingOutputSwap
        {
            get { return m_b_doing_output_swap; }
        }

        public void PushToProgramComplete(bool bAuto)
        {
            // Does nothing when no take is pending, so a completion with no matching PushToProgram
            // is ignored.
            if (m_outputNumPushedToProgram < 0)
            {
                return;
            }

            // With PingPong set, each auto transition flips the Reverse direction; a cut ("take")
            // leaves it unchanged.
            if (m_model.AutoTransParams.PingPong && bAuto)
            {
                m_model.AutoTransParams.Reverse = !m_model.AutoTransParams.Reverse;
            }

            // Roles swap: the output that was pushed becomes main, and the switcher's current main
            // output becomes the preview.
            int new_main_outputNum = m_outputNumPushedToProgram;
            int new_preview_output_num = m_switcher_config.MainOutputNum;

            // The HUD data is exchanged while the controllers are still at their old indices, so
            // each HUD swaps with its counterpart before the controllers move.
            var old_preview_hud_model = m_playas[new_preview_output_num].HUD;
            m_playas[new_main_outputNum].HUD.SwapData(old_preview_hud_model);

            // Example with main 0 and preview 1: the new main is 1 and the new preview is 0.
            // Afterwards m_playas[0] is the old controller from slot 1 with OutputNum 0, and
            // m_playas[1] is the old controller from slot 0 with OutputNum 1.
            PlaybackController temp = m_playas[new_preview_output_num];
            m_playas[new_preview_output_num] = m_playas[new_main_outputNum];
            m_playas[new_preview_output_num].OutputNum = new_preview_output_num;
            m_playas[new_main_outputNum] = temp;
            m_playas[new_main_outputNum].OutputNum = new_main_outputNum;

            m_b_doing_output_swap = true;

            // Each per-output model field is exchanged through a temporary: playlist, loop flag,
            // mode, delayed clip and live camera. Any new per-output field that must follow the
            // take needs the same treatment.
            PlaylistModel play = m_model.Output(new_preview_output_num).Playlist;
            bool loop = m_model.Output(new_preview_output_num).LoopPlayback;
            m_model.Output(new_preview_output_num).Playlist = m_model.Output(new_main_outputNum).Playlist;
            m_model.Output(new_preview_output_num).LoopPlayback = m_model.Output(new_main_outputNum).LoopPlayback;
            m_model.Output(new_main_outputNum).Playlist = play;
            m_model.Output(new_main_outputNum).LoopPlayback = loop;
            
            OutputModel.Mode mode = m_model.Output(new_preview_output_num).ActiveMode;
            m_model.Output(new_preview_output_num).ActiveMode = m_model.Output(new_main_outputNum).ActiveMode;
            m_model.Output(new_main_outputNum).ActiveMode = mode;
            
            Clip delayed = m_model.Output(new_preview_output_num).DelayedModeClip;
            m_model.Output(new_preview_output_num).DelayedModeClip = m_model.Output(new_main_outputNum).DelayedModeClip;
            m_model.Output(new_main_outputNum).DelayedModeClip = delayed;

            int cam = m_model.Output(new_preview_output_num).LiveCamera;
            m_model.Output(new_preview_output_num).LiveCamera = m_model.Output(new_main_outputNum).LiveCamera;
            m_model.Output(new_main_outputNum).LiveCamera = cam;

            // Overlays can be absent, in which case no overlay swap happens.
            Overlays overlays = m_model.GetOverlays();
            if (overlays != null)
            {
                overlays.Swap(new_preview_output_num, new_main_outputNum);
            }

            // Sets the shortcut state "main_auto" for an auto transition and "main_take" for a
            // cut.
            string evt = bAuto ? "auto" : "take";
            string sstate = string.Format("main_{0}", evt);
            Shortcuts.GetShortcuts().SetState(sstate, true, "", true);

            m_b_doing_output_swap = false;

            // After the swap the active index can map to a different controller, so its speed,
            // loop state and primary-control message are refreshed. The speed is the ratio as a
            // rounded percentage, for example 2/3 gives (int)(66.67 + 0.5) = 67.
            PlaybackController active = GetActivePlaya();
            if (active != null)
            {
                int speed_num, speed_den;
                active.GetPlaySpeed(out speed_num, out speed_den);
                int speed_int = (int)((100.0 * speed_num) / speed_den + 0.5);
                Shortcuts.GetShortcuts().SetState("play-speed", speed_int);
                Shortcuts.GetShortcuts().SetState("loop", active.GetLoop());
                SendPlayerPrimaryControlXML(active);
            }

            // The live matte is exchanged after the shortcut states are refreshed, while
            // m_b_doing_output_swap is already false again.
            var mat = m_model.Output(new_preview_output_num).LiveMatte;
            m_model.Output(new_preview_output_num).LiveMatte = m_model.Output(new_main_outputNum).LiveMatte;
            m_model.Output(new_main_outputNum).LiveMatte = mat;


            if (m_switcher_config != null)
            {
                // Also exchanges the switcher's reverse keys between the two outputs, then
                // refreshes the reverse virtual inputs and the clean outputs for the new layout.
                m_switcher_config.SwapReverseKey(new_main_outputNum, new_preview_output_num);
            }

            GetSwitcherConfig().RefreshReverseVirtualInputs();
            GetSwitcherConfig().RefreshCleanOutputs();

            // Listeners receive the new main output, the new preview output and whether the take
            // was an auto transition.
            if (EventPreviewToProgramDone != null)
            {
                EventPreviewToProgramDone(this, new PushToProgramDoneEventArgs(new_main_outputNum, new_preview_output_num, bAuto));
            }

            // Clearing the pending output last lets PushToProgram accept the next take only after
            // all the swaps and notifications above.
            m_outputNumPushedToProgram = -1;
        }
        public event EventHandler<PushToProgramDoneEventArgs> EventPreviewToProgramDone;
        
        /// <summary>
        /// Pushes whatever output the switcher currently has on preview.
        /// </summary>
        public void PushToProgram(bool bAuto)
        {
            PushToProgram(m_switcher_config.PreviewOutputNum, bAuto);
        }

        public bool HasPushToProgramCompleted()
        {
            return (-1 == m_outputNumPushedToProgram);
        }

        public void GrabStill()
        {
            m_capture_still_controller.CaptureStill();
        }

        /// <summary>
        /// Set from the constructor's playa_name, which is also given to every PlaybackController.
        /// All ganged play, stop, jog and skip calls pass it.
        /// </summary>
        string m_master_playback_controller_name = "";

        /// <summary>
        /// Sent as the thumbs_on attribute of every primary_control message.
        /// EnableClipAnglePreviewRendering changes it and resends the message at once.
        /// </summary>
        private bool m_renderingClipAngles = true;

        /// <summary>
        /// The construction order matters. The model's settings exist before Operations and the
        /// controllers that read them are built, and the players exist before the per-output
        /// handlers subscribe. The constructor ends by registering one display reference per
        /// switcher input in the shared input-priority state.
        /// </summary>
        public MainController(App _app, MainModel theModel, string proxy_svr_name, string playa_name, XElement moduleParameters)
        {
            m_app = _app;


            var modelPcHandler = new PropertyChangedEventHandler(MainModelPropertyChanged);
            var outputPcHandler = new PropertyChangedEventHandler(OutputModelPropertyChanged);
            var hudPcHandler = new PropertyChangedEventHandler(HudModelPropertyChanged);


            m_model = theModel;
            // The launcher's config (network_output_config) fills the model's settings before the window opens.
            m_model.CreateSettings();
            m_ops = new Operations(this);
            m_proxy_svr_name = proxy_svr_name;
            // Replies to the timecode server arrive under the given response name.
            m_timecodeServer = new TimecodeServer("UI|net_tcServer:response", this);

            m_model.PropertyChanged += modelPcHandler;
            // The model calls this back when recording starts, possibly off the UI thread. The
            // callback marshals its work itself.
            m_model.m_started_record_cb += RecordStartedCallback;
            m_master_playback_controller_name = playa_name;
            int nOutputs = theModel.NumOutputs;
            m_playas = new PlaybackController[nOutputs];
            // Each output gets a player plus handlers on its output model and its HUD. The
            // handlers react only to the active output's changes.
            for (int i = 0; i < nOutputs; ++i)
            {
                m_playas[i] = new PlaybackController(i, playa_name, theModel);
                theModel.Output(i).PropertyChanged += outputPcHandler;
                theModel.Output(i).HUD.PropertyChanged += hudPcHandler;
            }
            // With no module parameters, both tee configs are built from a null element.
            m_input_tee_config = new InputTeeConfig((moduleParameters != null) ? moduleParameters.Element("input_tee_config") : null);
            m_output_tee_config = new OutputTeeConfig((moduleParameters != null) ? moduleParameters.Element("output_tee_config") : null);
            m_switcher_config = new SwitcherConfig(this, m_model);
            m_mixer = new AudioMixer(this);
            m_timecode_controller = new TimecodeController(m_model, m_input_tee_config);
            m_music_controller = new MusicController(m_model.MusicFiles);
            // The still-capture controller receives both the input and the output counts, plus the
            // name its replies arrive under.
            m_capture_still_controller = new CaptureStillController(m_model.CaptureStill, "UI|capture_still:response", theModel.NumInputs, theModel.NumOutputs);
            m_process_tally = new ProcessTally(m_model);

            

            if (m_process_tally != null)
            {
                m_process_tally.GetFC3TallyDefaults();
            }
            m_frame_buffer_controller = new FrameBufferController(m_model.GetFrameBuffers(), "UI|filewatcher:response");

            // The input list is created here and filled with one controller per input, with the
            // output flag false and the input number as index.
            if (m_InputVolumeControllers == null)
            {
                m_InputVolumeControllers = new List<AudioMixerVolumeController>();
            }
            for (int i = 0; i < theModel.NumInputs; ++i)
            {
                AudioMixerVolumeController amvc = new AudioMixerVolumeController(m_mixer, false, i);
                m_InputVolumeControllers.Add(amvc);
            }

            // One controller per output, with the output flag set.
            m_OutputVolumeControllers = new AudioMixerVolumeController[nOutputs];
            for (int i = 0; i < nOutputs; ++i)
            {
                m_OutputVolumeControllers[i] = new AudioMixerVolumeController(m_mixer, true, i);
            }

            // The transition controller is an input-side controller at the mixer's effects index.
            var transIndex = m_mixer.GetMixerFxNum();
            m_TransitionVolumeController = new AudioMixerVolumeController(m_mixer, false, transIndex);


            // Shared state named "Switcher.input_priority". Changes are made to the local data and
            // published with ChangedAndSync.
            m_switcher_input_qualities = new StateDataNonblocking<input_priority.Builder>("Switcher.input_priority", input_priority.CreateBuilder());

            // The edit is redone until ChangedAndSync returns true. Each pass pads the input list
            // until its count exceeds NumInputs, then adds one display reference to inputs 0
            // through NumInputs - 1. With 4 inputs the list ends with 5 entries and inputs 0 to 3
            // are incremented.
            do
            {
                while (m_switcher_input_qualities.GetData().InputsCount <= theModel.NumInputs)
                {
                    m_switcher_input_qualities.GetData().AddInputs(new input_priority.Types.input_type.Builder());
                }
                for (int i = 0; i < theModel.NumInputs; ++i)
                {
                    input_priority.Types.input_type.Builder ip = m_switcher_input_qualities.GetData().GetInputs(i).ToBuilder();
                    ip.DisplayRefCount = ip.DisplayRefCount + 1;
                    m_switcher_input_qualities.GetData().SetInputs(i, ip);
                }
            } while (!m_switcher_input_qualities.ChangedAndSync());
        }

        /// <summary>
        /// The three lists are created only when both the video and the audio lists are null. A
        /// second call therefore appends another full set of controllers to the existing lists.
        /// </summary>
        public void InitExternalSourceControllers()
        {
            if (m_ExtInputVideoSourceControllerList == null &&
                m_ExtInputAudioSourceControllerList == null)
            {
                m_ExtInputVideoSourceControllerList = new List<ExternalInputSourceController>();
                m_ExtInputAudioSourceControllerList = new List<ExternalInputSourceController>();
                m_ExtDDRInputVideoSourceControllerList = new List<ExternalInputSourceController>();
            }

            // One video and one audio source controller per input, both with a refresh button and
            // with the last source choice shown.
            for (int i = 0; i < NumInputs; ++i)
            {
                m_ExtInputVideoSourceControllerList.
                    Add(new ExternalInputSourceController(this, i,
                                                          "Video", ExternalInputSourceController.ExtInModelType.iVideo,
                                                          supportsRefreshButton: true,
                                                          hideLastSourceChoice: false));
            }

            for (int i = 0; i < NumInputs; ++i)
            {
                m_ExtInputAudioSourceControllerList.
                    Add(new ExternalInputSourceController(this, i,
                                                          "Audio", ExternalInputSourceController.ExtInModelType.iAudio,
                                                          supportsRefreshButton: true,
                                                          hideLastSourceChoice: false));
            }

            // The starting index comes from the model's constants table. Two overlay video
            // controllers take that index and the next, titled "Overlay 0" and "Overlay 1", with
            // no refresh button and the last source choice hidden.
            var overlayIndexStart = Model.Constants.GetConstantIntValue("#PHY_DSK01");

            for (int i = 0; i < 2; ++i)
            {
                m_ExtDDRInputVideoSourceControllerList.
                    Add(new ExternalInputSourceController(this, overlayIndexStart + i,
                                                          "Video", ExternalInputSourceController.ExtInModelType.iVideo,
                                                          supportsRefreshButton: false,
                                                          hideLastSourceChoice: true, dropdownTitle: string.Format("Overlay {0}", i)));
            }
        }

        private void RecordStartedCallback(int track_no, double timecode, MainModel.RecordReasonEnum reason)
        {
            // Posted to the UI dispatcher at Render priority, because it reads application
            // resources and changes the active output's clip collection.
            TheApp.Dispatcher.BeginInvoke(
                DispatcherPriority.Render,
                new Action(() => {

                    var message = TheApp.Resources["txt_ef_recording_start"] as string;
                    NotificationSystem.Instance.AddMessage(message, PriorityLevel.kMedium);

                    OutputModel outmodel = Model.Output(Model.ActiveOutput);
                    double framerate = TheApp.Settings.FrameRate;


                    // The localized format receives the track number as its only argument.
                    var clipName = string.Format(TheApp.Resources["txt_record_start_event_name"] as string, track_no);

                    // The final argument lies one frame after the start timecode: at 25 fps that
                    // is timecode + 0.04 s.
                    Clip clip = new Clip(track_no, framerate, timecode, double.MaxValue, timecode, timecode + (1.0 / framerate));

                    // Every alias of the new clip gets the same name.
                    for (int i = 0; i < clip.Aliases.Count; i++)
                    {
                        clip.Aliases[i] = clipName;
                    }

                    outmodel.Clips.Add(clip);
                    // Resyncs the ID of the entry just appended at the end of the collection.
                    outmodel.Clips.ReSyncID(outmodel.Clips.Count - 1);

                    // Recordings started by mark in or mark out raise no ClipsAddedEvent and
                    // create no undo entry.
                    if (reason != MainModel.RecordReasonEnum.eMarkIn && reason != MainModel.RecordReasonEnum.eMarkOut)
                    {
                        ClipAdded(clip, -1);
                    }

                    // The surface must already exist, so recording is expected only after the
                    // config message has been processed.
                    m_surface.RecordStartedCallback(track_no, timecode, reason);
                    // Lets Ops create links for clips recorded on this track.
                    m_ops.CreateLinkForRecordedClips(track_no);

                }));
        }

        public void MainModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e == null || m_model == null)
            {
                return;
            }
            // Toggling recording updates the display quality of every input.
            // AdjustQualityForRecordingState ignores inputs whose flag is already in that state.
            if (e.PropertyName == "Recording")
            {
                for (int switcher_in = 0; switcher_in < NumInputs; ++switcher_in)
                {
                    AdjustQualityForRecordingState(switcher_in, m_model.Recording);
                }

                if (m_model.Recording)
                {
                    // Recording start names the model's current track number.
                    string xmlString = string.Format("<start_recording track_no=\"{0}\" />", m_model.TrackNo);
                    send_xml_string(ProxyServerName, xmlString);
                }
                else
                {
                    // recording stop doesn't tell us which track it stopped on, so just use a general command
                    send_xml_string(ProxyServerName, "<stop_recording/>");
                    // The surface may not exist yet if recording stops before configuration.
                    if (m_surface != null)
                    {
                        m_surface.CompleteClip();
                    }

                    // Each player reloads its project so that newly recorded material is picked
                    // up.
                    foreach (PlaybackController p in m_playas)
                    {
                        p.RefreshProject();
                    }

                    // The stop notification appears only after initialization, so a stop during
                    // startup shows nothing.
                    if (IsInitialized == true)
                    {
                        var message = TheApp.Resources["txt_ef_recording_stop"] as string;
                        NotificationSystem.Instance.AddMessage(message, PriorityLevel.kMediumLow);
                    }
                }
                // Both the record and the stop-record shortcut states take the current recording
                // value.
                Shortcuts.GetShortcuts().SetState("record", m_model.Recording);
                Shortcuts.GetShortcuts().SetState("stop-record", m_model.Recording);
            }
            else if (e.PropertyName == "ActiveOutput")
            {
                Shortcuts.GetShortcuts().SetState("output", m_model.ActiveOutput);
                // Reruns the mode and playback-state handlers, so the shortcut lights match the
                // newly active output.
                OutputModelPropertyChanged(this, new PropertyChangedEventArgs("ActiveMode"));
                HudModelPropertyChanged(this, new PropertyChangedEventArgs("PlaybackState"));

                PlaybackController active = GetActivePlaya();
                if (active != null)
                {
                    int speed_num, speed_den;
                    active.GetPlaySpeed(out speed_num, out speed_den);
                    int speed_int = (int)((100.0 * speed_num) / speed_den + 0.5);
                    Shortcuts.GetShortcuts().SetState("play-speed", speed_int);
                    Shortcuts.GetShortcuts().SetState("loop", active.GetLoop());
                    SendPlayerPrimaryControlXML(active);
                }

                // The output tee config is told the new active output as well.
                m_output_tee_config.SetActiveOutput(m_model.ActiveOutput);
            }
            else if (e.PropertyName == "SynchronizedOutputs")
            {
                Shortcuts.GetShortcuts().SetState("output-sync", m_model.SynchronizedOutputs);
            }
        }


        public void OutputModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e == null || m_model == null)
            {
                return;
            }
            // The sender is not used. Any output's ActiveMode change refreshes the lights from the
            // active output's mode.
            OutputModel outputModel = m_model.Output(m_model.ActiveOutput);
            if (outputModel != null && e.PropertyName == "ActiveMode")
            {
                // The mode maps to a shortcut state: eClips 0, ePlaylist 1, eLive 2, eDelayed 3.
                // Any other mode keeps the initial 2.
                int state = 2;
                switch (outputModel.ActiveMode)
                {
                    case OutputModel.Mode.eClips:
                        state = 0;
                        break;
                    case OutputModel.Mode.ePlaylist:
                        state = 1;
                        break;
                    case OutputModel.Mode.eLive:
                        state = 2;
                        break;
                    case OutputModel.Mode.eDelayed:
                        state = 3;
                        break;
                    default:
                        break;
                }
                Shortcuts.GetShortcuts().SetState("mode", state);
                HudModelPropertyChanged(this, new PropertyChangedEventArgs("PlaybackState"));
                if (m_surface != null)
                {
                    m_surface.SetTbarLighting();
                }
            }
        }

        public void HudModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e == null || m_model == null)
            {
                return;
            }
            // A change from a HUD that doesn't belong to the active output is ignored. A sender
            // that isn't a HUD (the internal calls pass this) falls back to the active output's
            // HUD.
            OutputModel outputModel = m_model.Output(m_model.ActiveOutput);
            HeadsUpDisplayModel hudModel = sender as HeadsUpDisplayModel;
            if (outputModel == null ||
               (hudModel != null && hudModel != outputModel.HUD))
            {
                return;
            }
            if (hudModel == null)
            {
                hudModel = outputModel.HUD;
            }

            if (e.PropertyName == "PlaybackState")
            {
                // A live output shows neither play nor stop.
                if (outputModel.ActiveMode == OutputModel.Mode.eLive)
                {
                    Shortcuts.GetShortcuts().SetState("play", false);
                    Shortcuts.GetShortcuts().SetState("stop", false);
                    return;
                }
                else
                {
                    // Play and stop are lit according to the state; shuttle clears both. Any other
                    // state leaves the lights as they are.
                    if (hudModel.PlaybackState == HeadsUpDisplayModel.PBStateEnum.ePlay)
                    {
                        Shortcuts.GetShortcuts().SetState("play", true);
                        Shortcuts.GetShortcuts().SetState("stop", false);
                    }
                    else if (hudModel.PlaybackState == HeadsUpDisplayModel.PBStateEnum.eStop)
                    {
                        Shortcuts.GetShortcuts().SetState("play", false);
                        Shortcuts.GetShortcuts().SetState("stop", true);
                    }
                    else if (hudModel.PlaybackState == HeadsUpDisplayModel.PBStateEnum.eShuttle)
                    {
                        Shortcuts.GetShortcuts().SetState("play", false);
                        Shortcuts.GetShortcuts().SetState("stop", false);
                    }
                }
            }
        }

        private void AirSendAutoPlayEvent(object sender, EventArgs e)
        {
            var ss = sender as AirSendSupport;
            // Uses the same auto-play rule as PushToProgram: live outputs are skipped, and a
            // player stopped at the end of its project is rewound to the first playlist item
            // before playing.
            if (ss != null && Model.Output(ss.OutputIndex).ActiveMode != OutputModel.Mode.eLive)
            {
                if (Playa(ss.OutputIndex).IsStoppedAtProjectEnd())
                {
                    Playa(ss.OutputIndex).SeekToPlaylistItem(0);
                }

                Playa(ss.OutputIndex).Play(true);
            }
        }

        public void AdjustQualityForRecordingState(int switcher_in, bool recording)
        {
            // Pads the flag list with false, so a first call with recording false changes nothing.
            while (m_RecordQualities.Count <= switcher_in)
            {
                m_RecordQualities.Add(false);
            }

            // Only a change of the flag adjusts the count. Two true calls in a row add one
            // reference, and the matching false call removes it.
            if (m_RecordQualities[switcher_in] == recording)
            {
                return;
            }

            m_RecordQualities[switcher_in] = recording;

            // The same retry pattern as in the constructor: the input list is padded, the count
            // changed, and the edit repeated until ChangedAndSync returns true.
            do
            {
                while (m_switcher_input_qualities.GetData().InputsCount <= switcher_in)
                {
                    m_switcher_input_qualities.GetData().AddInputs(new input_priority.Types.input_type.Builder());
                }

                input_priority.Types.input_type.Builder ip = m_switcher_input_qualities.GetData().GetInputs(switcher_in).ToBuilder();
                ip.DisplayRefCount = ip.DisplayRefCount + (recording ? 1 : -1);
                m_switcher_input_qualities.GetData().SetInputs(switcher_in, ip);
            } while (!m_switcher_input_qualities.ChangedAndSync());
        }
        /// <summary>
        /// Keeps its own flag list, so recording and hardware input add separate references. An
        /// input that is both recording and a hardware input ends two above the constructor's base
        /// count.
        /// </summary>
        public void AdjustQualityForHardwareInputs(int switcher_in, bool isHWInput)
        {
            while (m_HWInputQualities.Count <= switcher_in)
            {
                m_HWInputQualities.Add(false);
            }

            if (m_HWInputQualities[switcher_in] == isHWInput)
            {
                return;
            }

            m_HWInputQualities[switcher_in] = isHWInput;

            do
            {
                while (m_switcher_input_qualities.GetData().InputsCount <= switcher_in)
                {
                    m_switcher_input_qualities.GetData().AddInputs(new input_priority.Types.input_type.Builder());
                }

                input_priority.Types.input_type.Builder ip = m_switcher_input_qualities.GetData().GetInputs(switcher_in).ToBuilder();
                ip.DisplayRefCount = ip.DisplayRefCount + (isHWInput ? 1 : -1);
                m_switcher_input_qualities.GetData().SetInputs(switcher_in, ip);
            } while (!m_switcher_input_qualities.ChangedAndSync());
        }

        public void SetPlaySpeedAll(int num, int den)
        {
            // The ganged calls act on every player and also receive the master controller's name.
            PlaybackController.Ganged_PlaySpeed(m_playas, num, den, m_master_playback_controller_name);
        }

        public void PlayAll()
        {
            var playSpeedNum = PlaybackController.DefaultPlaySpeedNum;
            var playSpeedDen = PlaybackController.DefaultPlaySpeedDen;
            // A zero default numerator would mean no motion, so PlayAll uses 1/1 in that case.
            if (playSpeedNum == 0)
            {
                playSpeedNum = playSpeedDen = 1;
            }
            PlaybackController.Ganged_PlaySpeed(m_playas, playSpeedNum, playSpeedDen, m_master_playback_controller_name);
        }

        public void StopAll()
        {
            PlaybackController.Ganged_Stop(m_playas, m_master_playback_controller_name);
        }
        public void JogAll(double delta, bool local)
        {
            PlaybackController.Ganged_Jog(m_playas, delta, local, m_master_playback_controller_name);
        }
        public void SkipAll(bool forward)
        {
            PlaybackController.Ganged_Skip(m_playas, forward, m_master_playback_controller_name);
        }


        public void ClipsAdded(List<Clip> clipsAdded, List<int> clipAngles)
        {
            // The event is raised only for a non-empty list of clips.
            if (ClipsAddedEvent != null && clipsAdded != null && clipsAdded.Count > 0)
            {
                ClipsAddedEvent(this, new ClipsAddedEventArgs(clipsAdded, clipAngles));
            }

            // Assumes the new clips were appended at the end of the current clips model. With 10
            // clips now and 2 added, the undo entry starts at index 8; a negative index skips the
            // undo entry.
            int idxOfFirstNewClip = Ops.theWindow.GetCurrentClipsModel().Count - clipsAdded.Count;
            if (idxOfFirstNewClip >= 0)
                Ops.AddToUndoList(idxOfFirstNewClip, clipsAdded, null, false);
        }

        public void PlaylistAdded(List<PlayListItem> playlistItemAdded)
        {
            if (PlaylistAddedEvent != null && playlistItemAdded != null && playlistItemAdded.Count > 0)
            {
                PlaylistAddedEvent(this, new PlaylistAddedEventArgs(playlistItemAdded));
            }

            // Playlist additions are recorded in the undo list with clip index -1, and no clip
            // list, even when the event wasn't raised.
            Ops.AddToUndoList(-1, null, playlistItemAdded, true);
        }

        /// <summary>
        /// Wraps one clip and its angle into single-element lists for ClipsAdded.
        /// </summary>
        public void ClipAdded(Clip clip, int angle)
        {
            List<Clip> clips_added = new List<Clip>();
            clips_added.Add(clip);
            List<int> clip_angle = new List<int>();
            clip_angle.Add(angle);
            ClipsAdded(clips_added, clip_angle);
        }

        #region CommunicationsServerInterface
        public void Init(string myName)
        {
            init(myName);
        }

        public void RebuildRecordings()
        {
            // Asks the proxy server to rebuild TrackNo tracks. Its record_rebuilt reply sets
            // Model.CanExit in ProcessXml.
            XElement xmlmsg = new XElement("record_rebuild",
               new XAttribute("num_tracks", m_model.TrackNo));

            SendXmlString(ProxyServerName, xmlmsg.ToString());
        }

        public void Closing()
        {
            closing();
        }

        public void SendXmlString(string fcDestination, string xmlMessage)
        {
            send_xml_string(fcDestination, xmlMessage);
        }

        public void EnableClipAnglePreviewRendering(bool value)
        {
            m_renderingClipAngles = value;
            SendPlayerPrimaryControlXML(null);
        }

        private void init(string myName)
        {
            // The server and the lifetime wrapper are created only on the first call; later calls
            // keep the existing server.
            if (m_svr == null)
            {
                m_lifetime_control = new SubApplicationWrapper();
                m_svr = new Server(myName, this);
            }
        }

        private void closing()
        {
            if (m_lifetime_control != null)
            {
                m_lifetime_control = null;
            }
            // Tells the application launcher to exit.
            new Xml("<exit/>").Send("Application.Launcher");
        }

        private void send_xml_string(string fcDestination, string xmlMessage)
        {
            new Xml(xmlMessage).Send(fcDestination);
        }
        #endregion

        #region Implementation of IExtApp
        /// <summary>
        /// Switcher inputs equal the model inputs, offsets are zero, and several configuration
        /// members return null.
        /// </summary>
        public int NumInputs { get { return m_model.NumInputs; } }
        public int NumNetInOffsetIndex { get { return 0; } }
        public int NumNetInputMediaOffsetIndex { get { return 0; } }
        public int NumOverlayInputs { get { return 0; } }
        public int NumSwitcherInputs { get { return m_model.NumInputs; } }
        public TeeConfig TeeConfig { get { return null; } }
        public Framework.UI.Video.Playback.Configuration PlaybackSettings { get { return null; } }
        public Framework.UI.Video.CombineVideo.Configuration CombineVideoConfiguration { get { return null; } }
        public Framework.UI.Video.Network.Output.Configuration NetworkOutputConfiguration { get { return m_model.NetworkOutputConfiguration; } }
        public Controllers Controllers { get { return null; } }
        protected List<ExternalInputSourceController> m_ExtInputVideoSourceControllerList;
        public List<ExternalInputSourceController> ExtInputVideoSourceControllerList
        {
            get { return m_ExtInputVideoSourceControllerList; }
        }

        protected List<ExternalInputSourceController> m_ExtInputAudioSourceControllerList;
        public List<ExternalInputSourceController> ExtInputAudioSourceControllerList
        {
            get { return m_ExtInputAudioSourceControllerList; }
        }

        public List<ExternalOutputSourceController> ExtOutputAudioSourceControllerList
        {
            get { return null; }
        }

        protected List<ExternalInputSourceController> m_ExtDDRInputVideoSourceControllerList;
        public List<ExternalInputSourceController> ExtDDRInputVideoSourceControllerList
        {
            get { return m_ExtDDRInputVideoSourceControllerList; }
        }

        public InputPriority SwitcherInputPriority { get { return m_model.SwitcherInputPriority; } }
        public CombInputSettings SwitcherInputSettings { get { return null; } }
        #endregion

        public int GetNumTotalIOChannels()
        {
            return m_model.NumInputs;
        }

        #region CommunicationsServerInterface
        #region Record Helpers
        /// <summary>
        /// The pending record break, if any. A new record_break message disposes it before
        /// scheduling another.
        /// </summary>
        DeferredAction m_deferred_record_break;

        private void DeferredRecordBreak(int track_no)
        {
            // A break is dropped when recording has stopped, or when the track has changed, since
            // the break was requested.
            if (!m_model.Recording)
            {
                return;
            }
            if (track_no != m_model.TrackNo)
            {
                return;
            }

            // Turning Recording off and back on splits the recording. When the model reports each
            // change, MainModelPropertyChanged sends stop_recording and then start_recording.
            m_model.Recording = false;
            m_model.Recording = true;
        }
        #endregion

        /// <summary>
        /// The last posted drop notification. It is used to avoid queuing a second one while the
        /// first is still pending.
        /// </summary>
        private DispatcherOperation m_dispatchedRecordDrop = null;
        private void StopPlaybackForRecordingDrop()
        {
            if (!m_model.Recording)
            {
                return;
            }

            // If a drop has been defered but not dispatched, don't defer another
            if (m_dispatchedRecordDrop == null ||
               m_dispatchedRecordDrop.Status != DispatcherOperationStatus.Pending)
            {
                // Recording is checked again when the action runs, so a drop reported just before
                // recording stopped shows no message.
                m_dispatchedRecordDrop = m_app.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                    new Action(() => {
                        // Display drop frames
                        if (m_model.Recording)
                        {
                            var message = TheApp.Resources["txt_ef_recording_dropped"] as string;
                            NotificationSystem.Instance.AddMessage(message, PriorityLevel.kLow);
                        }
                        }));
            }
        }

        public override void ProcessXml(Xml p_msg)
        {
            if (m_model == null)
            {
                return;
            }
            // XElement.Parse throws on text that isn't well-formed XML. The root element name
            // selects the branch below.
            XElement xml = XElement.Parse(p_msg.GetDataString());
            if (xml.Name == "record")
            {
                // Record updates are used only once the app has settings. Both the timecode and
                // the track attributes must be present.
                if (m_app.Settings != null)
                {
                    string track_no = (string)xml.Attribute("track_no");
                    string timecode = (string)xml.Attribute("timecode");

                    if (!string.IsNullOrEmpty(timecode) && !string.IsNullOrEmpty(track_no))
                    {
                        // The timecode is read as DateTime ticks, and only the time of day is
                        // kept, in seconds. For example, 01:02:03.500 gives 3600 + 120 + 3 + 0.5 =
                        // 3723.5.
                        long tc = Convert.ToInt64(timecode);
                        DateTime dt = new DateTime(tc, DateTimeKind.Local);

                        double seconds = dt.Second + dt.Minute * 60 + dt.Hour * 60 * 60;
                        seconds += dt.Millisecond / 1000.0;

                        int tno = Convert.ToInt32(track_no);
                        m_model.RecordingUpdate(tno, seconds);
                    }
                }
            }
            else if (xml.Name == "record_break")
            {

                string track_no = (string)xml.Attribute("track_no");

                if (!string.IsNullOrEmpty(track_no))
                {
                    // Breaks are debounced. Each message restarts a 3 s delay, so two breaks 1 s
                    // apart produce one break 3 s after the second.
                    int tno = Convert.ToInt32(track_no);

                    // Check to see if there is already a pending record break
                    if (m_deferred_record_break != null)
                    {
                        // Cancel the pending record break
                        m_deferred_record_break.Dispose();
                    }
                    m_deferred_record_break = DeferredAction.Create(() =>
                    {
                        DeferredRecordBreak(tno);
                    });
                    m_deferred_record_break.Defer(TimeSpan.FromMilliseconds(3000)); // 3 seconds
                }
            }
            else if (xml.Name == "record_drop")
            {
                // Only posts a dropped-frames notification while recording.
                StopPlaybackForRecordingDrop();
            }
            else if (xml.Name == "record_rebuilt")
            {
                m_model.CanExit = true;
            }
            else if (xml.Name == "exit")
            {
                // The dispatcher shutdown is queued at Send priority. When it finishes, the exit
                // flag is set and the application shuts down.
                Application.Current.Dispatcher.ShutdownFinished += (sender, e) =>
                {
                    Framework.UI.NetUtilities.ApplicationExited = true;
                    Application.Current.Shutdown();
                };
                Application.Current.Dispatcher.BeginInvokeShutdown(DispatcherPriority.Send);
            }
            else if (xml.Name == "refresh")
            {
                // On the UI thread, each player with a project has its HUD speed set to zero and
                // its output switched to live mode.
                m_app.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                {
                    for (int i = 0; i < m_playas.Length; ++i)
                    {
                        if (m_playas[i].CurrentProject != null)
                        {
                            m_playas[i].HUD.UpdatePlaybackSpeed(0.0);
                            m_playas[i].OutputModel.ActiveMode = OutputModel.Mode.eLive;
                        }
                    }
                }));
            }
            else if (xml.Name == "config" && m_surface == null)
            {
                // This branch runs only while m_surface is null, and m_surface is set at its end.
                string session_name = (string)xml.Attribute("session_name");
                string session_tag = (string)xml.Attribute("session_tag");

                if (session_name != null && session_tag != null)
                {
                    // The session name and tag are stored under two pairs of property keys, and
                    // only when both attributes are present.
                    m_app.Properties["session_name"] = session_name;
                    m_app.Properties["session_tag"] = session_tag;

                    m_app.Properties["Session"] = session_name;
                    m_app.Properties["SessionTag"] = session_tag;
                }
            
                string shortcuts_filename = null;
                string extensions_filename = null;
                string filebrowser_filename = null;
                DirectoryProperties.ShortcutType shortcuts_type = DirectoryProperties.ShortcutType.sUnknown;
                DirectoryProperties.ShortcutType extensions_type = DirectoryProperties.ShortcutType.sUnknown;
                DirectoryProperties.ShortcutType filebrowser_type = DirectoryProperties.ShortcutType.sUnknown;

                // Default shortcut devices. A ui_input or ui_output child inside shortcuts_config
                // replaces them by name.
                string input_dev = "UI|shortcuts:response";
                string output_dev = "surface:command";

                foreach (XElement element in xml.Elements())
                {
                    if (element.Name == "shortcuts_config")
                    {
                        shortcuts_type = DirectoryProperties.GetShortcutType(
                            (string)element.Attribute("dir"));
                        shortcuts_filename = (string)element.Attribute("filename");
                        foreach (XElement subelement in element.Elements())
                        {
                            if (subelement.Name == "ui_input")
                            {
                                string name = (string)subelement.Attribute("name");
                                if (name != null)
                                {
                                    input_dev = name;
                                }
                            }
                            else if (subelement.Name == "ui_output")
                            {
                                string name = (string)subelement.Attribute("name");
                                if (name != null)
                                {
                                    output_dev = name;
                                }
                            }
                        }
                    }
                    else if (element.Name == "playback_configs")
                    {
                        string path = (string)element.Attribute("transition");
                        if (path != null)
                        {
                            // Stores the transition path after App.ReplacePathVars has expanded
                            // its variables.
                            m_app.Properties["transition"] = App.ReplacePathVars(path);
                        }
                    }
                    else if (element.Name == "network_output_config")
                    {
                        // The changes are grouped in a ChangeBlock and redone until ChangedAndSync
                        // accepts them. Outputs is grown until it can hold index idx, so the n-th
                        // netout element configures output n.
                        using (var changeBlock = new ChangeBlock(m_model.NetworkOutputConfiguration))
                        {
                            do
                            {
                                int idx = 0;
                                foreach (XElement netout in element.Elements("netout"))
                                {
                                    while ((Model.NetworkOutputConfiguration.Outputs.Count) < (idx + 1))
                                    {
                                        Model.NetworkOutputConfiguration.AddDefaultItemToList("Outputs");
                                    }
                                    var new_out = Model.NetworkOutputConfiguration.Outputs[idx];
                                    // A missing label makes the Id the literal text "(i)".
                                    new_out.Id = (string)netout.Attribute("label") ?? "(i)";
                                    // The type is compared ignoring case and sorts the output into
                                    // the hardware-input, dirty or clean list. Every netout is
                                    // enabled, whatever its type.
                                    if (String.Equals((string)netout.Attribute("type"), "hardware_input", StringComparison.OrdinalIgnoreCase))
                                    {
                                        Model.NetoutHwInputs.Add(new_out);
                                    }
                                    if (String.Equals((string)netout.Attribute("type"), "output_dirty", StringComparison.OrdinalIgnoreCase))
                                    {
                                        Model.NetoutDirtyOutputs.Add(new_out);
                                    }
                                    if (String.Equals((string)netout.Attribute("type"), "output_clean", StringComparison.OrdinalIgnoreCase))
                                    {
                                        Model.NetoutCleanOutputs.Add(new_out);
                                    }
                                    new_out.IsEnabled = true;
                                    ++idx;
                                }
                            } while (!Model.NetworkOutputConfiguration.Owner.ChangedAndSync(changeBlock));
                        }
                    }
                    else if (element.Name == "output_format")
                    {
                        // Only the first settings child is read. Missing attributes leave the
                        // existing app properties unchanged.
                        foreach (XElement settings in element.Elements())
                        {
                            if (settings.Name == "settings")
                            {
                                string xres = (string)settings.Attribute("xres");
                                if (xres != null)
                                {
                                    m_app.Properties["xres"] = xres;
                                }
                                string yres = (string)settings.Attribute("yres");
                                if (yres != null)
                                {
                                    m_app.Properties["yres"] = yres;
                                }
                                string interlaced = (string)settings.Attribute("interlaced");
                                if (interlaced != null)
                                {
                                    m_app.Properties["interlaced"] = interlaced;
                                }
                                string aspect_ratio = (string)settings.Attribute("aspect_ratio");
                                if (aspect_ratio != null)
                                {
                                    m_app.Properties["aspect_ratio"] = aspect_ratio;
                                }
                                string frame_rate_num = (string)settings.Attribute("frame_rate_numerator");
                                if (frame_rate_num != null)
                                {
                                    m_app.Properties["frame_rate_numerator"] = frame_rate_num;
                                }
                                string frame_rate_den = (string)settings.Attribute("frame_rate_denominator");
                                if (frame_rate_den != null)
                                {
                                    m_app.Properties["frame_rate_denominator"] = frame_rate_den;
                                }
                                string encoding_system = (string)settings.Attribute("encoding_system");
                                if (encoding_system != null)
                                {
                                    m_app.Properties["encoding_system"] = encoding_system;
                                }
                                break;
                            }
                        }
                    }
                    else if (element.Name == "audio_format")
                    {
                        foreach (XElement settings in element.Elements())
                        {
                            // As with output_format, only the first settings child is read, and
                            // only attributes that are present are stored.
                            if (settings.Name == "settings")
                            {
                                string sample_rate = (string)settings.Attribute("sample_rate");
                                if (sample_rate != null)
                                {
                                    m_app.Properties["sample_rate"] = sample_rate;
                                }
                                string no_channels = (string)settings.Attribute("no_channels");
                                if (no_channels != null)
                                {
                                    m_app.Properties["no_channels"] = no_channels;
                                }
                                break;
                            }
                        }
                    }
                    else if (element.Name == "playback_defaults")
                    {
                        foreach (XElement config in element.Elements())
                        {
                            // A missing duration attribute stores null under the property key.
                            if (config.Name == "stills")
                            {
                                m_app.Properties["stills.duration"] = (string)config.Attribute("duration");
                            }
                            else if (config.Name == "transitions")
                            {
                                m_app.Properties["transitions.duration"] = (string)config.Attribute("duration");
                            }
                        }
                    }
                    else if (element.Name == "ui_config")
                    {
                        foreach (XElement subelement in element.Elements())
                        {
                            if (subelement.Name == "settings")
                            {
                                // A missing attribute resets the preroll to 4.0 seconds. Only the
                                // first settings child is read.
                                double? mark_out_preroll = (double?)subelement.Attribute("mark_out_preroll");
                                MarkOutPreroll = mark_out_preroll ?? 4.0;
                                break;
                            }
                        }
                    }
                    else if (element.Name == "directories")
                    {

                        // The directories come from the launcher's shared state, not from this
                        // element's children. Pairs with an unknown tag and empty paths are
                        // skipped, and for a tag with several paths the last one is kept in the
                        // app property.
                        foreach (var dir_pair in m_model.LauncherFc4.GetData().DirectoryPairList)
                        {

                            DirectoryProperties.ShortcutType dir = DirectoryProperties.GetShortcutType(dir_pair.Tag);
                            foreach (var path in dir_pair.PathsList)
                            {
                                if (!string.IsNullOrEmpty(path) && (DirectoryProperties.ShortcutType.sUnknown != dir))
                                {
                                    switch (dir_pair.Tag)
                                    {
                                        case "clips":
                                            m_app.Properties["clips_dir"] = path;
                                            break;
                                        case "stills":
                                            m_app.Properties["stills_dir"] = path;
                                            break;
                                        case "audio":
                                            m_app.Properties["audio_dir"] = path;
                                            break;
                                        case "sessions":
                                            m_app.Properties["session_dir"] = path;
                                            break;
                                    }
                                    DirectoryProperties.SetProperties(dir, path, "");
                                }

                            }
                        }
                        // Listeners are notified once, after every directory has been set.
                        DirectoryProperties.InvokeDirectoriesSet(this);
                    }
                    else if (element.Name == "keyboard_config")
                    {
                        var dir = DirectoryProperties.GetShortcutType((string)element.Attribute("dir"));
                        var filename = (string)element.Attribute("filename");
                    }
                    else if (element.Name == "extensions")
                    {
                        // Only the directory type and the file name are kept here. The file is
                        // looked up after the loop.
                        extensions_type = DirectoryProperties.GetShortcutType(
                            (string)element.Attribute("dir"));
                        extensions_filename = (string)element.Attribute("filename");
                    }
                    else if (element.Name == "filebrowser")
                    {
                        filebrowser_type = DirectoryProperties.GetShortcutType(
                            (string)element.Attribute("dir"));
                        filebrowser_filename = (string)element.Attribute("filename");
                    }
                    else if (element.Name == "record_configs")
                    {
                        // Paths are grouped per camera, numbered from 1. A settings element
                        // without camera_num uses a counter that grows with every path. For
                        // example, camera_num 2 on the first element and none on the second puts
                        // both paths under camera 2.
                        int cam_num = 1;
                        foreach (XElement el in element.Elements())
                        {
                            if (el.Name == "settings")
                            {
                                string path = (string)el.Attribute("path");
                                if (path != null)
                                {
                                    int newCamNum = (int?)el.Attribute("camera_num") ?? cam_num;

                                    // Provide a list for each camera
                                    while (m_model.RecordPaths.Count < newCamNum)
                                    {
                                        m_model.RecordPaths.Add(new List<string>());
                                    }
                                    // "%d" becomes "{0}" so the path can be filled with
                                    // string.Format, e.g. "track_%d" becomes "track_{0}".
                                    m_model.RecordPaths[newCamNum - 1].Add(path.Replace("%d", "{0}"));
                                    cam_num++;
                                }
                            }
                        }
                    }
                }

                if (!(string.IsNullOrEmpty(shortcuts_filename) || string.IsNullOrEmpty(output_dev) ||
                    string.IsNullOrEmpty(shortcuts_filename)))
                {
                    // The directory and the file name are joined without a separator, so the
                    // directory string must end with one.
                    var file_name = DirectoryProperties.GetDirectory(shortcuts_type) + shortcuts_filename;
                    Shortcuts.GetShortcuts().InitShortcuts( input_dev, output_dev, file_name);
                    SurfaceLookupTable.SetHumanReadable("Shatner", "3PXD820CS");
                }

                if (!string.IsNullOrEmpty(extensions_filename))
                {
                    // Only the first directory that contains the extensions file is parsed.
                    foreach (string dir in DirectoryProperties.GetDirectories(extensions_type))
                    {
                        string tmp_ext_file = dir + extensions_filename;

                        if (System.IO.File.Exists(tmp_ext_file))
                        {
                            ExtensionHandler.GetExtensionHandler().ParseExtensionsXML(tmp_ext_file);
                            break;
                        }
                    }
                }

                if (!string.IsNullOrEmpty(filebrowser_filename))
                {
                    var file_name = DirectoryProperties.GetDirectory(filebrowser_type) + filebrowser_filename;
                    FileBrowserHandler.GetFileBrowserHandler().ParseExtensionsXML(file_name);
                }

                // The surface attaches to the shortcuts initialized above. Once it exists, later
                // config messages are ignored.
                m_surface = new Surface(this, output_dev);
                m_surface.AttachToShortcuts();

                if (EventConfigured != null)
                {
                    // Invoke blocks until the view model has been built and EventConfigured has
                    // been raised on the UI thread.
                    m_app.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                    {
                        m_swit40_surface = new Switcher40.ViewModel(this);
                        EventConfigured(this, EventArgs.Empty);
                    }));
                }
            }
        }

        #endregion

        /// <summary>
        /// Published switcher input priorities. Every display-reference change goes through the
        /// retry loops in the constructor and the AdjustQuality methods.
        /// </summary>
        private readonly StateDataNonblocking<input_priority.Builder> m_switcher_input_qualities;
        private Server m_svr;

        /// <summary>
        /// Created together with the server in init.
        /// </summary>
        private SubApplicationWrapper m_lifetime_control;
        private ProcessTally m_process_tally;
        private FrameBufferController m_frame_buffer_controller;
        ~MainController()
        {
            m_surface = null;
        }      
    }
}
