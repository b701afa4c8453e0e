/*
 * Handles the main window's shutdown path, wires the audio mixer into previews, output panels and
 * external-output controllers, and implements a group of shortcut and UI event handlers. Closing
 * runs through OnClosing, which asks the top bar and then an exit dialog before ForceLiveExit runs
 * CleanUpForExit and starts any process stored by SetProcessToLaunchOnExit on a background task.
 * CloseWindowWithoutPrompt sets m_ShuttingDown first, so the same OnClosing lets the close through
 * without a prompt. CleanUpForExit stops recording and streaming, persists pane layout, scope
 * settings and per-input delays through the session handler, hides the window, triggers saves and
 * finally exits the switcher. SetUpAudiomixer builds controllers from the active mixer preset and
 * subscribes preview audio sliders to fader changes. The shortcut handlers turn shortcut arguments
 * into data-link key changes, XML or NDI commands, or HTTP requests.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Xaml;
using System.Xml;
using System.Xml.Linq;
using System.Net;

using FrameWork.Communication3.CLR;
using FrameWork.Win32Utilities;
using FrameWork.Win32Utilities.CLR;
using FrameWork.Versions.CLR;
using FrameWork.Display.CLR;
using FrameWork.Data.CLR;
using FrameWork.Data.Data.Types;
using FrameWork.Data.Switcher;
using FrameWork.Data.Domain;
using Framework.Data.Data.Types.Interfaces;
using FrameWork.Data.AudioMixer;
using FWDataAudioMixer = FrameWork.Data.AudioMixer;

using Framework.Versions;

using Framework.UI;
using Framework.UI.Admin;
using Framework.UI.Graphics;
using Framework.UI.MediaLibrary;
using Framework.UI.Localization;
using Framework.UI.Video.Switcher;
using Framework.UI.Video;

using Components.UI.Ext;
using Components.UI.LiveSetControls;
using Components.UI.DDR;
using Components.UI.RemoteStreaming;
using Components.UI.Switcher;
using Components.UI.Switcher.Output;
using Components.UI.Controls;
using Components.UI.Config;
using Components.UI.Shortcuts;
using Components.UI.VideoControls;
using Components.UI.AudioMixer;
using Components.UI.ChromaKey.Controls;
using Components.UI.Styles;
using Components.UI.CG;
using Components.UI.Macros;
using Components.UI.Record;


using Components.UI.Services.Interfaces;
using Components.UI.Services.Interfaces.Entities;
using Components.UI.Services.Interfaces.Services;
using Components.UI.CG.CGStateManagement;

using Components.UI.Switcher.Interfaces.Constants;


namespace Modules.UI
{
    // The namespace Utilities (020's Utilities.VideoEffect) would hide 002's class.
    using Utilities = FrameWork.Win32Utilities.Utilities;
    /// <summary>
    /// Interaction logic for TCHDLive.xaml
    /// </summary>
    public partial class TCHDLive : Window, Components.UI.VideoControls.I_PreviewHandler, ITitleEditOwner, IShortcutProvider, ITCHDLiveService, Components.UI.Ext.IExtApp, Components.UI.Controls.ControlsHelper.IHasSwitcherHwnd
    {
        /// <summary>
        /// Tears the window down in a fixed order: notify the macro listener, stop shortcut-driven
        /// recording and streaming, persist layout and settings, hide, save, then exit the
        /// switcher. It is reached from both CloseWindowWithoutPrompt and ForceLiveExit, and it
        /// sets m_HasCleanedUp only once every step has run, so an exception partway through leaves
        /// that flag false.
        /// </summary>
        private void CleanUpForExit()
        {
            // The Xml wrapper is disposed as soon as the exit message has been sent, so it exists
            // only for this one send.
            using (Xml exitXml = new Xml("<exit />"))
            {
                exitXml.Send("Macro|listener:Configuration");
            }
            
            // Unsubscribing here keeps display-setting changes that arrive during teardown from
            // reaching this window.
            DisplayManager.DisplaySettingChanged -= OnDisplaySettingsChanged;

            // Both toggles are fired with value 0 and immediate processing while the shortcut
            // system is still running. They must stay ahead of the Shutdown call below.
            Shortcuts.GetShortcuts().TriggerShortcut("record_toggle", new ShortcutEventArgs() { ShortcutName = "record_toggle", Value = 0 }, ShortcutProcessing.PROCESS_IMMEDIATELY, false);
            Shortcuts.GetShortcuts().TriggerShortcut("streaming_toggle", new ShortcutEventArgs() { ShortcutName = "streaming_toggle", Value = 0 }, ShortcutProcessing.PROCESS_IMMEDIATELY, false);

            Shortcuts.GetShortcuts().Shutdown();

            TopBarControl.ClipToPrimary(false);

            // The wait cursor stays in place until ForceLiveExit clears it. The
            // CloseWindowWithoutPrompt path never resets it.
            Mouse.OverrideCursor = Cursors.Wait;

            _TcWndProc.CleanUpForExit();

            // Layout values are stored as strings. The collapsed flags are bool.ToString results
            // such as "True" or "False". These reads must happen before the window is hidden
            // further down.
            SessionHandler.GetSessionHandler().SetAttribute("media_pane_height", MediaPane.Height.ToString(), false);
            SessionHandler.GetSessionHandler().SetAttribute("me_pane_collapsed", (MePane.Visibility == Visibility.Collapsed).ToString(), false);
            SessionHandler.GetSessionHandler().SetAttribute("media_pane_collapsed", (MediaPane.Visibility == Visibility.Collapsed).ToString(), false);

            // Each scope (waveform, then vectorscope) is saved as five attributes: brightness, the
            // source-colour flag, and the red, green and blue channels of its colour.
            SessionHandler.GetSessionHandler().SetAttribute("scopes_waveform_brightness", this._TcModel.DisplaySettings.Scopes.Waveform.Brightness.ToString(), false);
            SessionHandler.GetSessionHandler().SetAttribute("scopes_waveform_show_source_video_colors", this._TcModel.DisplaySettings.Scopes.Waveform.ShowSourceVideoColors.ToString(), false);
            SessionHandler.GetSessionHandler().SetAttribute("scopes_waveform_color_r", this._TcModel.DisplaySettings.Scopes.Waveform.Color.Red.ToString(), false);
            SessionHandler.GetSessionHandler().SetAttribute("scopes_waveform_color_g", this._TcModel.DisplaySettings.Scopes.Waveform.Color.Green.ToString(), false);
            SessionHandler.GetSessionHandler().SetAttribute("scopes_waveform_color_b", this._TcModel.DisplaySettings.Scopes.Waveform.Color.Blue.ToString(), false);

            SessionHandler.GetSessionHandler().SetAttribute("scopes_vectorscope_brightness", this._TcModel.DisplaySettings.Scopes.Vectorscope.Brightness.ToString(), false);
            SessionHandler.GetSessionHandler().SetAttribute("scopes_vectorscope_show_source_video_colors", this._TcModel.DisplaySettings.Scopes.Vectorscope.ShowSourceVideoColors.ToString(), false);
            SessionHandler.GetSessionHandler().SetAttribute("scopes_vectorscope_color_r", this._TcModel.DisplaySettings.Scopes.Vectorscope.Color.Red.ToString(), false);
            SessionHandler.GetSessionHandler().SetAttribute("scopes_vectorscope_color_g", this._TcModel.DisplaySettings.Scopes.Vectorscope.Color.Green.ToString(), false);
            SessionHandler.GetSessionHandler().SetAttribute("scopes_vectorscope_color_b", this._TcModel.DisplaySettings.Scopes.Vectorscope.Color.Blue.ToString(), false);

            // Hiding comes after every pane and scope value above has been read, and before the
            // session and user saves are triggered.
            Hide();

            // The latency loops below run after these saves are triggered. Each of their
            // attributes is written with TCPSave set to true.
            SessionHandler.GetSessionHandler().TriggerSaveForExit();
            UserHandler.GetUserHandler().TriggerSaveForExit();
            for (int index = 0; index < ExtInputVideoSourceControllerList.Count; ++index)
            {
                // One section is written per controller, keyed by its list position. Index 0 gives
                // "VideoLatencySetting_0" and index 2 gives "VideoLatencySetting_2", and the
                // attribute inside is always "Delay".
                string sectionName = "VideoLatencySetting_" + index;
                SessionHandler.GetSessionHandler().SetAttribute("Delay", ExtInputVideoSourceControllerList[index].VideoDelay.ToString(), sectionName, TCPSave:true);
            }
            for (int index = 0; index < ExtInputAudioSourceControllerList.Count; ++index)
            {
                // The audio controllers follow the same scheme, e.g. "AudioLatencySetting_1" holds
                // the AudioDelay of the second audio controller.
                string sectionName = "AudioLatencySetting_" + index;
                SessionHandler.GetSessionHandler().SetAttribute("Delay", ExtInputAudioSourceControllerList[index].AudioDelay.ToString(), sectionName, TCPSave: true);
            }

            // The title editor is closed only when one has been opened. A null editor is skipped.
            if (m_TitleEditor != null)
            {
                m_TitleEditor.Close();
            }

            // The hide event is signalled only when its handle exists.
            if (m_HideEvent != null)
                Modules.UI.Common.NativeMethods.SetEvent(m_HideEvent);

            // The switcher is exited and then cut to black as the last teardown actions, after all
            // state has been saved.
            Switcher.SwitcherExit();
            Switcher.CutToBlack();

            m_HasCleanedUp = true;
        }

        /// <summary>
        /// m_ShuttingDown is set before Close so that OnClosing accepts the close immediately,
        /// without the exit dialog and without a second CleanUpForExit through ForceLiveExit. This
        /// path does not start the process to launch on exit itself.
        /// </summary>
        public void CloseWindowWithoutPrompt()
        {
            m_ShuttingDown = true;
            CleanUpForExit();
            Close();
        }

        /// <summary>
        /// Stores the executable and optional arguments for ForceLiveExit's background task to
        /// read. OnClosing clears only the executable when the user cancels the exit, so the
        /// arguments stay set.
        /// </summary>
        public void SetProcessToLaunchOnExit(string processToLaunchOnExit, string exitArgs = null)
        {
            m_ProcessToLaunchOnExit = processToLaunchOnExit;
            m_ExitProcessArgs = exitArgs;
        }

        /// <summary>
        /// Cleanup runs synchronously on the calling thread. The process launch is then queued on a
        /// task that reads m_ProcessToLaunchOnExit when it runs. The cursor is reset as soon as the
        /// task is queued, not when the process starts.
        /// </summary>
        private void ForceLiveExit()
        {
            CleanUpForExit();
            System.Threading.Tasks.Task.Run(() =>
            {
                if (m_ProcessToLaunchOnExit != null)
                {
                    SharedTools.RunProcess(m_ProcessToLaunchOnExit, true, 0, m_ExitProcessArgs);
                }
            });
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Connects the audio mixer to the output configuration popup and panel, the top bar,
        /// auto-play and the previews. It also builds external-output audio controllers when either
        /// feature flag is on. It relies on the active preset's Inputs and Outputs and on
        /// m_PreviewRECTS already being populated.
        /// </summary>
        private void SetUpAudiomixer()
        {
            // Every time the hardware config popup is requested, its Closed handler is removed and
            // then added again. This keeps exactly one subscription no matter how many requests
            // arrive.
            this.AudioMixer.RequestHardwareConfigPopup += (object sender, EventArgs e) =>
            {
                if (TheOutputConfigPopup != null)
                {
                    this.TheOutputConfigPopup.IsOpen = true;
                    TheOutputConfigPopup.Closed -= this.FocusIxteZoWindowOnPopupClose;
                    TheOutputConfigPopup.Closed += this.FocusIxteZoWindowOnPopupClose;
                }
            };

            if (this._isHLC100)
                this.m_ExternalOutputPhoneController = new Components.UI.Ext.ExternalOutputPhoneController(this);

            // The feature settings must equal the exact string "true". Either flag enables the
            // input-based controllers, but output controllers are added only under the second
            // flag.
            if (FrameWork.Versions.CLR.Access.Setting("/features/audio_inputs_out_to_ext").Equals("true") ||
                FrameWork.Versions.CLR.Access.Setting("/features/audio_outputs_out_to_ext").Equals("true"))
            {
                foreach (var input in AudioMixer.AudioMixerConfig.ActivePreset.Inputs)
                {
                    if (input.InputType == FrameWork.Data.AudioMixer.ui_configuration.Types.input_type.InputTypeExtOutput)
                    {
                        // External-output inputs take the current list count as their id, while
                        // the branches below use count + 1. Starting from an empty list, an
                        // ext-output input gets id 0, and a following "sound1" input gets id 2
                        // (count 1 + 1).
                        int controllerId = this.m_ExtOutputAudioSourceControllerList.Count;
                        var controller = new Components.UI.Ext.ExternalOutputSourceController(this, controllerId, input.Id.ToLower(), ExternalOutputSourceController.ExtOutModelType.AUD, false, true, true, input.Id.ToLower());
                        controller.TeeIndex = input.Index;
                        this.m_ExtOutputAudioSourceControllerList.Add(controller);
                    }
                    else if (input.InputType == FrameWork.Data.AudioMixer.ui_configuration.Types.input_type.NormalAudioInput)
                    {
                        // Create external out controllers for sound, effects and ddr
                        int controllerId = this.m_ExtOutputAudioSourceControllerList.Count + 1;
                        // Inputs are matched by case-insensitive id prefix: "sound", "effects" or
                        // "ddr". Normal inputs with any other id get no controller.
                        if (!input.Id.StartsWith("net", StringComparison.OrdinalIgnoreCase) &&
                            input.Id.StartsWith("sound", StringComparison.OrdinalIgnoreCase))
                        {
                            this.m_ExtOutputAudioSourceControllerList.Add(new Components.UI.Ext.ExternalOutputSourceController(this, controllerId, input.Id.ToLower(), ExternalOutputSourceController.ExtOutModelType.AUD, false, true, true, input.Id.ToLower()));
                        }
                        else if (!input.Id.StartsWith("net", StringComparison.OrdinalIgnoreCase) &&
                            input.Id.StartsWith("effects", StringComparison.OrdinalIgnoreCase))
                        {
                            this.m_ExtOutputAudioSourceControllerList.Add(new Components.UI.Ext.ExternalOutputSourceController(this, controllerId, input.Id.ToLower(), ExternalOutputSourceController.ExtOutModelType.AUD, false, true, true, input.Id.ToLower()));
                        }
                        else if (!input.Id.StartsWith("net", StringComparison.OrdinalIgnoreCase) &&
                            input.Id.StartsWith("ddr", StringComparison.OrdinalIgnoreCase))
                        {
                            // The DDR number is converted from 1-based to 0-based for TeeIndex.
                            // For example, "ddr2" leaves "2", which parses to 2 and gives TeeIndex
                            // 1. If the remainder does not parse, no controller is added for that
                            // input.
                            string ddrIndexStr = ControlsHelper.RemoveStrFromBeginning(input.Id.ToLower(), "ddr");
                            int ddrIndex = 0;
                            if (Int32.TryParse(ddrIndexStr, out ddrIndex))
                            {
                                ddrIndex -= 1;
                                var controller = new Components.UI.Ext.ExternalOutputSourceController(this, controllerId, input.Id.ToLower(), ExternalOutputSourceController.ExtOutModelType.AUD, false, true, true, input.Id.ToLower());
                                controller.TeeIndex = ddrIndex;
                                this.m_ExtOutputAudioSourceControllerList.Add(controller);
                            }
                        }
                    }
                }

                if (FrameWork.Versions.CLR.Access.Setting("/features/audio_outputs_out_to_ext").Equals("true"))
                {
                    // Output controllers are numbered in the same count + 1 way but get no
                    // TeeIndex.
                    foreach (var output in AudioMixer.AudioMixerConfig.ActivePreset.Outputs)
                    {
                        int controllerId = this.m_ExtOutputAudioSourceControllerList.Count + 1;
                        this.m_ExtOutputAudioSourceControllerList.Add(new Components.UI.Ext.ExternalOutputSourceController(this, controllerId, output.Id.ToLower(), ExternalOutputSourceController.ExtOutModelType.AUD, false, true, true, output.Id.ToLower()));
                    }
                }
                // Runs once, after the whole controller list has been built, and only when one of
                // the feature flags is on.
                HandleExtOutputAudioSourceChanges();
            }
            // Hook up the names of the input streams to the output configuration pane
            this.AudioMixer.DisplayNamesChanged += (ss, ee) =>
                {
                    // Names are pushed by position, so panel slot i always shows mixer input i.
                    // The loop below fills the panel with the current names before any change
                    // event arrives.
                    for (int i = 0; i < this.AudioMixer.InputNames.Count(); ++i)
                        this.TheOutputConfigPanel.SetAudioInputName(i, this.AudioMixer.InputNames[i]);
                };
            for (int i = 0; i < this.AudioMixer.InputNames.Count(); ++i)
                this.TheOutputConfigPanel.SetAudioInputName(i, this.AudioMixer.InputNames[i]);

            this.m_LowerTabPane.AudioMixer = this.AudioMixer;
            
            this.AudioMixer.TeeManager = this.m_TeeConfig.MainTeeMgr;
            this.TheOutputConfigPanel.AudioOutputMgr = this.AudioMixer;
            this.TheOutputConfigPanel.AudioMixer = this.AudioMixer;

            // This call comes before processAutoPlay is dereferenced a few lines below.
            CreateProcessAutoPlayIfNecessary();

            if (this.TopBarControl.RecordConfig != null)
            {
                this.ZennoNiaTopBar.RecordConfig.AudioMixer = this.AudioMixer;
                this.ZennoNiaTopBar.RecordConfig.OutputConfigPanel = this.TheOutputConfigPanel;
            }

            if (this.TopBarControl.StreamingButton != null)
            {
                this.TopBarControl.StreamingButton.AudioMixer = this.AudioMixer;
            }

            //Create SDIAudioManager instance to manage the SDI inputs
            this.TopBarControl.Audiomixer = AudioMixer;            
            // The DDR end-of-playlist behaviour is disabled exactly when the top bar's
            // EnableMeAutoplayOut option is off.
            this.processAutoPlay.DisableDDREndOfPlaylist = !this.TopBarControl.GetOption(MenuOption.EnableMeAutoplayOut);
            int mainSwitcherCountColumn = Switcher.TheColumnList.CountOfType(ColumnType.ME_INPUTS);
            // The SDI manager is sized by the number of ME_INPUTS columns in m_Columns.
            SDIAudioManager sdiAudioManager = new SDIAudioManager(m_Columns.CountOfType(ColumnType.ME_INPUTS));
            sdiAudioManager.AudioMixer = AudioMixer;

            foreach (InputStream input in m_AudioMixer.AudioMixerConfig.ActivePreset.Inputs)
            {
                // On fader or input-type changes only, the handler refreshes the slider of each
                // preview that plays this input's audio. That is a preview with one of the four
                // input-audio-on types whose AudioRowNum equals this input's Index. Previews
                // without a VideoSource are skipped.
                input.InputChanged += (sender, args) =>
                {
                    if (args.Type == AudioConfigChangedEventArgs.ChangedType.Fader || args.Type == AudioConfigChangedEventArgs.ChangedType.InputType)
                    {
                        foreach (OpenGLPreview preview in m_PreviewRECTS)
                        {
                            if (preview.VideoSource != null)
                            {
                                if (((preview.VideoSource.AudioType == FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.audio_source_enum.inputaudioon) ||
                                    (preview.VideoSource.AudioType == FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.audio_source_enum.inputaudioonnostream) ||
                                    (preview.VideoSource.AudioType == FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.audio_source_enum.inputaudioonwithdvetobil) ||
                                    (preview.VideoSource.AudioType == FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.audio_source_enum.inputaudioonwithdve)) &&
                                    (preview.VideoSource.AudioRowNum == input.Index))
                                {
                                    preview.VideoSource.WindowSettings.UpdateAudioSliderDbVisual(input.FaderLevelDb);
                                }
                            }
                        }
                    }
                };
            }
            foreach (OutputStream outputStream in m_AudioMixer.AudioMixerConfig.ActivePreset.Outputs)
            {
                // For output-audio previews, the preview's row is first mapped to a logical output
                // id. The slider is updated from the output whose Index matches the changed index.
                // Failing that, it is updated from an input with that id and a matching Index, for
                // the case where an output uses an input as its master.
                outputStream.OutputChanged += (sender, args) =>
                {
                    if (args.Type == AudioConfigChangedEventArgs.ChangedType.Fader || args.Type == AudioConfigChangedEventArgs.ChangedType.InputType)
                    {
                        foreach (OpenGLPreview preview in m_PreviewRECTS)
                        {
                            if (preview.VideoSource != null && ((preview.VideoSource.AudioType == FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.audio_source_enum.outputaudioon)
                                || (preview.VideoSource.AudioType == FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.audio_source_enum.outputaudioonnostream)
                                || (preview.VideoSource.AudioType == FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.audio_source_enum.outputaudioonwithdvetobil)
                                || (preview.VideoSource.AudioType == FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.audio_source_enum.outputaudioonwithdve)))
                            {
                                string outputId = m_AudioMixer.GetLogicalOutput(preview.VideoSource.AudioRowNum);
                                OutputStream output = m_AudioMixer.AudioMixerConfig.ActivePreset.Outputs.Where(outp => outp.Id == outputId).FirstOrDefault();

                                if (output != null && output.Index == args.Index)
                                    preview.VideoSource.WindowSettings.UpdateAudioSliderDbVisual(output.FaderLevelDb);
                                else
                                {
                                    InputStream input = m_AudioMixer.AudioMixerConfig.ActivePreset.Inputs.Where(inp => inp.Id == outputId).FirstOrDefault();
                                    // RemoteStreaming.Mix_Out output may be using an input as its master
                                    if (input != null && input.Index == args.Index)
                                        preview.VideoSource.WindowSettings.UpdateAudioSliderDbVisual(input.FaderLevelDb);
                                }
                            }
                        }
                    }
                };
            }

            // Reflect start-up settings
            foreach (var preview in m_PreviewRECTS)
            {
                // Sets each preview's slider at start-up without waiting for a change event. Fader
                // previews index Inputs directly by AudioRowNum, so that row must be within the
                // preset's input count. Bus previews use the same output-then-input lookup as the
                // output handler, but with no index comparison.
                preview.UpdateSupportsAudioSlider(m_AudioMixer.AudioMixerConfig.ActivePreset.Inputs.Count());
                if (preview.VideoSource.WindowSettings.SupportsAudioSlider == Framework.UI.Video.Switcher.DisplaySettings.WindowSettings.AudioSliderType.Fader)
                {
                    preview.VideoSource.WindowSettings.UpdateAudioSliderDbVisual(m_AudioMixer.AudioMixerConfig.ActivePreset.Inputs[preview.VideoSource.AudioRowNum].FaderLevelDb);
                }
                else if (preview.VideoSource.WindowSettings.SupportsAudioSlider == Framework.UI.Video.Switcher.DisplaySettings.WindowSettings.AudioSliderType.Bus)
                {
                    string outputId = m_AudioMixer.GetLogicalOutput(preview.VideoSource.AudioRowNum);
                    OutputStream output = m_AudioMixer.AudioMixerConfig.ActivePreset.Outputs.Where(outp => outp.Id == outputId).FirstOrDefault();
                    if (output != null)
                        preview.VideoSource.WindowSettings.UpdateAudioSliderDbVisual(output.FaderLevelDb);
                    else
                    {
                        InputStream input = m_AudioMixer.AudioMixerConfig.ActivePreset.Inputs.Where(inp => inp.Id == outputId).FirstOrDefault();
                        // RemoteStreaming.Mix_Out output may be using an input as its master
                        if (input != null)
                            preview.VideoSource.WindowSettings.UpdateAudioSliderDbVisual(input.FaderLevelDb);
                    }
                }
            }
        }

        #region UI Handlers

        /// <summary>
        /// In WPF, marking ContextMenuOpening as handled stops the menu from opening. An element
        /// that carries its own ContextMenu is made visible and left unhandled. For a DDR source,
        /// the menu is suppressed inside a border named "Tab_Background_Copy". It is also
        /// suppressed inside the "Clip_Player" grid, except where a TimeCodeDisplay ancestor clears
        /// the flag again.
        /// </summary>
        private void lti_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            if (e.Source is FrameworkElement && ((e.Source as FrameworkElement).ContextMenu != null))
            {
                ((FrameworkElement)e.Source).ContextMenu.Visibility = Visibility.Visible;
                e.Handled = false;
            }
            else if (e.Source is Components.UI.DDR.DDR && !(e.OriginalSource is ScrollViewer))
            {
                // Allow context menu on DDR-Playlist tabs and player background (for video nav buttons)
                // Disallow on player (transport)
                ControlsHelper.FindSpecificParentIncludingSelfAndDoAction<Border>((FrameworkElement)e.OriginalSource, (Border border) =>
                {
                    if (border.Name.Equals("Tab_Background_Copy"))
                    {
                        e.Handled = true;
                    }
                });
                // The Clip_Player check runs only if the tab border check did not already mark the
                // event as handled.
                if (!e.Handled)
                {
                    ControlsHelper.FindSpecificParentOrTemplatedParentByNameAndDoAction<Grid>((FrameworkElement)e.OriginalSource, "Clip_Player", (Grid grid) =>
                    {
                        e.Handled = true;
                    });
                    if (e.Handled)
                    {
                        ControlsHelper.FindSpecificParentAndDoAction<TimeCodeDisplay>((FrameworkElement)e.OriginalSource, (TimeCodeDisplay nada) =>
                        {
                            e.Handled = false;
                        });
                    }
                }
            }
        }

        private void Master_Audio_Knob_ValueChanged(object sender, RangeAnimatorChangedEventArgs e)
        {
            // The knob's new value is passed to the mixer unchanged.
            this.AudioMixer.SetMasterVolume(e.NewValue);
        }

        private void MonitorsPanel_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ProcessMonitorsSizeChange();
        }

        /// <summary>
        /// The flag is set through BeginInvoke at Normal priority, so it changes on the UI thread
        /// some time after this handler returns, not during it.
        /// </summary>
        private void OnApplicationExit(object sender, ExitEventArgs e)
        {
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
            {
                m_ShuttingDown = true;
            }));
        }

        private void OnClosed(object sender, EventArgs e)
        {

            // The window's model holds the engine's state connections (launcher, skype tally, NDI commands).
            _TcModel.Dispose();
            // The closing thread: tells the launcher that the program has ended and starts the process to launch on exit.
            new System.Threading.Thread(ClosingThreadProc).Start();
        }

        /// <summary>
        /// When shutdown is already under way, the close is allowed straight away. Otherwise the
        /// top bar can veto the close first. The exit dialog appears only if a primary display mode
        /// was captured, so with no primary display the exit goes ahead unprompted. A null dialog
        /// result counts as cancel, and cancelling discards the queued process launch.
        /// </summary>
        private void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // m_ShuttingDown is set in OnApplicationExit so the UI is not blocked in worker
            // after app shutdown and dll clean up due to a background thread
            // trying to access a removed dll
            if (this.m_ShuttingDown)
            {
                e.Cancel = false;
            }
            else
            {
                DisplayMode priorPrimaryDisplayMode = null;
                if (DisplayManager.PrimaryDisplay != null)
                    priorPrimaryDisplayMode = DisplayManager.PrimaryDisplay.CurrentDisplayMode;

                if (!ZennoNiaTopBar.RequestExit())
                {
                    e.Cancel = true;
                    return;
                }

                if (priorPrimaryDisplayMode != null)
                {
                    ExitDialog exitDialog = new ExitDialog();
                    exitDialog.DialogTitle = Access.Setting("/product/verbose_name");
                    System.Media.SystemSounds.Beep.Play();

                    // The dialog receives the previews window handle from the display settings.
                    IntPtr hwnd = (IntPtr)this._TcModel.DisplaySettings.SwitcherWindows.HwndPreviews;

                    e.Cancel = !(DialogModel.OpenDialog(exitDialog, this, default(ClickAwayMode), null, false, hwnd, true).DialogResult ?? false);
                }
                if (!e.Cancel)
                {
                    ForceLiveExit();
                }
                else
                {
                    this.m_ProcessToLaunchOnExit = null;
                }
            }
        }

        private void OnHWOutRefreshRequested(object sender, EventArgs e)
        {
            if (this.TheOutputConfigPanel != null)
            {
                Utilities.FrameworkDebugOutput(" OnHWOutRefreshRequested: sending", "AUXoutUI");
                this.TheOutputConfigPanel.UpdatePhysicalOutputs();
            }
            else
            {
                Utilities.FrameworkDebugOutput(" OnHWOutRefreshRequested: null detected!" , "AUXoutUI");
            }
        }

        /// <summary>
        /// Only string values are used, only after the switcher has loaded, and only when tabs are
        /// set to follow all delegates. The delegate name is the text before the first '|', e.g.
        /// "sound|x" opens SoundTab. A name that is also a column opens that column's tab as well,
        /// and a negative column number opens nothing.
        /// </summary>
        private void OnMediaDelegateChanged(object sender, FeedbackEventArgs e)
        {
            if (!this.TopBarControl.MenuController.GetOption(MenuOption.TabsFollowAllDelegates)) return;

            if (!(e.Value is string)) return;

            if (!m_SwitcherLoaded) return;

            string delegateName = (e.Value as string).Split(new char[] { '|' }).First();
            int inputNum = m_Columns.GetColumnNumber(delegateName);
            if (delegateName.ToLower() == "sound") OpenTabWithName("SoundTab");
            if (inputNum >= 0) OpenTabForInputNumber(inputNum);
        }

        public void OnPreviewLoaded(object sender, EventArgs e)
        {
            OpenGLPreview preview = (OpenGLPreview)sender;
            // Only previews that are visible when loaded are attached to OpenGL.
            if (preview.Visibility == System.Windows.Visibility.Visible)
            {
                AttachPreviewToOpenGL(preview);
            }
        }

        private void OnSurfaceConnected(object sender, ShortcutEventArgs e)
        {
            HandleSurfaceConnected(e.Value as string);
        }

        private void OnSurfaceDisconnected(object sender, ShortcutEventArgs e)
        {
            HandleSurfaceDisconnected(e.Value as string);
        }

        #endregion

        private void OnDisplayVersion(object sender, ShortcutEventArgs e)
        {
            // The notification shows the product name and build number, with the session tag on a
            // second line, at High priority.
            string productName = Access.Setting("/product/verbose_name");
            string productVersionString = Access.Setting("/product/version_id");

            string originator = SessionHandler.GetSessionHandler().GetSessionTag();
            NotificationSystem.Instance.AddMessage(productName + " " + Framework.UI.Admin.BuildNumber.GetBuildNumber() + "\n" + originator, PriorityLevel.High);
        }

        /// <summary>
        /// Reads the "datalink_key" and "datalink_value" entries. Every leading and trailing '%' is
        /// stripped, so "%%title%" becomes "title". An empty key is ignored and a null value is
        /// stored as an empty string.
        /// </summary>
        private void ProcessSetDataLinkShortcut(object sender, ShortcutEventArgs e)
        {
            if (e == null)
                return;

            string value = string.Empty;
            string key = string.Empty;

            if (e.HasValue("datalink_key"))
                key = (string)e.GetValue("datalink_key");

            key = key.TrimStart(new char[] { '%' });
            key = key.TrimEnd(new char[] { '%' });

            if (e.HasValue("datalink_value"))
                value = (string)e.GetValue("datalink_value");

            if (!string.IsNullOrEmpty(key))
                m_TCHDCommand.DataLinkState.SetKey(key, value ?? "");
        }

        /// <summary>
        /// Works the same way as ProcessSetDataLinkShortcut but reads the entries named "key" and
        /// "value".
        /// </summary>
        private void ProcessDataLinkSetShortcut(object sender, ShortcutEventArgs e)
        {
            if (e == null)
                return;

            string value = string.Empty;
            string key = string.Empty;

            if (e.HasValue("key"))
                key = (string)e.GetValue("key");

            key = key.TrimStart(new char[] { '%' });
            key = key.TrimEnd(new char[] { '%' });

            if (e.HasValue("value"))
                value = (string)e.GetValue("value");

            if (!string.IsNullOrEmpty(key))
                m_TCHDCommand.DataLinkState.SetKey(key, value ?? "");
        }

        /// <summary>
        /// The key comes from the shortcut's plain value, with surrounding '%' characters stripped
        /// as in the set handlers. An empty key removes nothing.
        /// </summary>
        private void ProcessRemoveDataLinkKeyShortcut(object sender, ShortcutEventArgs e)
        {
            if (e == null)
                return;

            string key = string.Empty;

            if (e.Value != null)
                key = (string)e.Value;

            key = key.TrimStart(new char[] { '%' });
            key = key.TrimEnd(new char[] { '%' });

            if (!string.IsNullOrEmpty(key))
                m_TCHDCommand.DataLinkState.RemoveKey(key);
        }

        /// <summary>
        /// Acts only when the value's runtime type is exactly Dictionary&lt;string, object&gt;.
        /// Each non-empty key becomes an attribute on an "ixtezo_ext" element. XElement rejects
        /// names that are not valid XML, for example one starting with a digit, and the catch turns
        /// that into a notification and stops. A null value removes the attribute rather than
        /// adding it.
        /// </summary>
        private void ProcessExtShortcut(object sender, ShortcutEventArgs e)
        {
            if (e.Value != null && e.Value.GetType() == typeof(Dictionary<string, object>))
            {
                XElement ixtezo_ext = null;
                try
                {
                    ixtezo_ext = new XElement("ixtezo_ext");
                    foreach (KeyValuePair<string, object> kvp in (Dictionary<string, object>)e.Value)
                    {
                        if (!string.IsNullOrEmpty(kvp.Key))
                        {
                            ixtezo_ext.SetAttributeValue(kvp.Key, kvp.Value);
                        }
                    }
                }
                catch
                {
                    NotificationSystem.Instance.AddMessage("XML attributes and macro keys must start with a letter.");
                    return;
                }

                //send xml to TCP server
                if (e.ShortcutName.ToLower().StartsWith("net"))
                {
                    var connectionIdxs = new List<int>();
                    // "netpvw" targets the switcher input numbers of IP-source columns currently
                    // on preview. Any other "net" name is parsed as 1-based, so "net3" sends to
                    // index 2. "net", "net0" or an unparseable suffix adds nothing, and the
                    // command is then sent with an empty index array.
                    if (String.Equals(e.ShortcutName, "netpvw", StringComparison.OrdinalIgnoreCase))
                    {
                        foreach (var ipsource in m_Columns.Where(col => col.IsIPSource))
                        {
                            if (m_inputsOnPreview.Contains(ipsource.ColumnIndex) && ipsource.SwitcherInputNumber.HasValue)
                                connectionIdxs.Add(ipsource.SwitcherInputNumber.Value);
                        }
                    }
                    else
                    {
                        int requestedIndex = -1;
                        string requestedIndexStr = e.ShortcutName.ToLower().Replace("net", "");
                        Int32.TryParse(requestedIndexStr, out requestedIndex);
                        if (requestedIndex > 0)
                            connectionIdxs.Add(requestedIndex - 1);
                    }
                    _TcModel.SendCommandNDI(ixtezo_ext.ToString(), connectionIdxs.ToArray());
                }
                else
                {
                    using(Xml commandXml = new Xml(ixtezo_ext.ToString()))
                    {
                        // "ext" sends the same XML to two destinations and "gpi" to one. Any other
                        // non-net name builds the XML but sends nothing.
                        if (String.Equals(e.ShortcutName, "ext", StringComparison.OrdinalIgnoreCase))
                        {
                            commandXml.Send("tcpip|0:command");
                            commandXml.Send("macroext|0:command");
                        }
                        else if (String.Equals(e.ShortcutName, "gpi", StringComparison.OrdinalIgnoreCase))
                            commandXml.Send("gpi|0:command");
                    }
                }
            }
        }

        private void ProcessHttpRequestShortcut(object sender, ShortcutEventArgs e)
        {
            // The request runs on a background task, so the shortcut returns at once. Only string
            // values are treated as URLs, the response body is discarded, and failures are only
            // logged.
            System.Threading.Tasks.Task.Run(() =>
            {
                if (e.Value is string)
                {
                    using (WebClient wc = new WebClient())
                    {
                        try
                        {
                            wc.DownloadString(e.Value as string);
                        }
                        catch (Exception ex)
                        {
                            Utilities.FrameworkDebugOutput("HTTP Request Exception: " + ex.Message.ToString(), "HTTP");
                        }
                    }
                }
            });
        }

        private void HandleSurfaceConnected(string surfaceName)
        {
            // The follow-delegates option becomes available when any surface connects and
            // unavailable when any surface disconnects, whatever its name.
            this.TopBarControl.MenuController.SetIsOptionAvailable(MenuOption.TabsFollowAllDelegates, true);
        }

        private void HandleSurfaceDisconnected(string surfaceName)
        {
            this.TopBarControl.MenuController.SetIsOptionAvailable(MenuOption.TabsFollowAllDelegates, false);
        }

        #region SaveForExit Handlers

        /// <summary>
        /// Any open editor is closed, then display windows are removed from the last index down to
        /// zero until the list is empty, and the window handle to use is reset to 0.
        /// </summary>
        private void OnSaveForExit(object sender, EventArgs e)
        {
            if (m_Editor != null) m_Editor.Close();

            while (this._TcModel.DisplaySettings.Windows.Count > 0)
                this._TcModel.DisplaySettings.RemoveFromList(this._TcModel.DisplaySettings.Windows.Count - 1, "Windows");

            this._TcModel.DisplaySettings.HwndToUse = 0;
        }
        #endregion
    }
}
