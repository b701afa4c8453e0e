/*
 * Finishes setting up the main window once it and its switcher have loaded. OnTCHDLoaded runs
 * once, guarded by m_Loaded: it hooks shortcuts, keeps network-output input ids in step with
 * column short names, restores pane layout and scope settings from the session, sets up the audio
 * mixer and listens to delegate selection changes. OnSwitcherLoaded also runs once: it routes DDR
 * near-end-of-playlist events to the auto-play processor and waits on a background task for every
 * switcher view model to finish setup before sending an XML refresh on the UI thread.
 * Switcher_SwitcherViewModelsCreated subscribes to each view model so pane-mode changes update the
 * iso monitors and undo/redo state drives the Undo and Redo buttons. SetupDelegateManager
 * registers the view models with the delegate manager, and CreateMacroConfigurationEditor builds
 * the macros editor at most once.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.ComponentModel;
using System.Threading;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Windows.Threading;
using FrameWork.Versions.CLR;
using Framework.UI;
using System.Windows.Interop;
using Components.UI.AudioMixer;
using Components.UI.CG;
using Components.UI.Config;
using Components.UI.FileBrowsers;
using Components.UI.IsoMonitors;
using Components.UI.LiveSetControls;
using Components.UI.Macros;
using Components.UI.RemoteStreaming;
using Components.UI.Services;
using Components.UI.Services.Services;
using Components.UI.Services.Interfaces.Entities;
using Components.UI.Services.Interfaces.Services;
using Components.UI.Shortcuts;
using Components.UI.Styles;
using Components.UI.Switcher;
using Components.UI.Switcher.Interfaces;
using Components.UI.VideoControls;
using Components.UI.VideoControls.Interfaces;
using Components.UI.WindowedControls;
using Components.UI.Ext;
using Framework.UI.Video.Sources;
using Modules.UI.OutputConfig;
using Components.UI.PTZ;
using Framework.UI.Admin;
using Framework.UI.Video.Network.Output;
using FrameWork.Data.CLR;
using Framework.Communication;
using Framework.Publishing;
using Framework.UI.Localization;
using Framework.UI.Video;
using Framework.UI.Video.Network;
using Framework.UI.Video.Network.Input;
using Framework.Versions;
using Framework.Versions.VCSettingsPanels;
using Framework.Debug;
using Framework.UI.Video.Settings;
using Framework.Versions.Base;
using Framework.Versions.Delegates;

using Switcher = Components.UI.Switcher.Switcher;
using DDR = Components.UI.DDR.DDR;
using Framework.UI.Video.Processing;
using Utilities.ProtocolBuffers;
using Components.UI.DDR;
using FrameWork.Display.CLR;
using Components.UI.IsoMonitors.Interfaces;
using Components.UI.WindowedControls.Interfaces;
using Processing.FileReader.Main.CLR.Base.x64;
using Components.UI.Controls;
using MessageBox = System.Windows.MessageBox;
using Cursors = System.Windows.Input.Cursors;
using Button = System.Windows.Controls.Button;
using Key = System.Windows.Input.Key;
using Rect = System.Windows.Rect;
using Point = System.Windows.Point;
using Size = System.Windows.Size;
using System.Windows.Controls.Primitives;

namespace Modules.UI
{
    public partial class TCHDLive : Window, I_PreviewHandler, ITitleEditOwner, IShortcutProvider, ITCHDLiveService, IExtApp, ControlsHelper.IHasSwitcherHwnd, IDisposable
    {
        /// <summary>
        /// Works out whether virtual inputs show in the ME preview. A string value goes through
        /// bool.TryParse, which ignores case, so "True" gives true and "yes" leaves false. A bool
        /// value is used as is, and any other type leaves false.
        /// </summary>
        private void OnMePreviewToggle(object sender, ShortcutEventArgs e)
        {
            bool showVirtualInputsInMePreview = false;
            if (e.Value is string)
            {
                bool.TryParse((string)e.Value, out showVirtualInputsInMePreview);
            }
            else if (e.Value is bool)
            {
                showVirtualInputsInMePreview = (bool)e.Value;
            }

            // A sender named "external" (any case) has its value ignored when the
            // "virtualinputs_me_preview_current" state holds a bool, and the negation of that
            // state is used instead, so an external trigger toggles. If the state is not a bool,
            // the parsed value stands.
            if (e.SenderName != null && e.SenderName.ToLower() == "external")
            {
                if (Shortcuts.GetShortcuts().GetState("virtualinputs_me_preview_current") is bool)
                    showVirtualInputsInMePreview = !(bool)Shortcuts.GetShortcuts().GetState("virtualinputs_me_preview_current");
            }

            // The resolved flag is applied as the TabsFollowAllDelegates menu option.
            TopBarControl.MenuController.SetOption(MenuOption.TabsFollowAllDelegates, showVirtualInputsInMePreview);
        }

        /// <summary>
        /// Does nothing after the first successful call, because m_SwitcherLoaded is set below.
        /// </summary>
        public void OnSwitcherLoaded()
        {
            if (!m_SwitcherLoaded)
            {
                // Main and preview input changes are forwarded to InputsChanged from this point
                // on.
                process_Incoming_MainANDPreview_Changes.InputChanged += InputsChanged;

                // The auto-play processor is prepared here, before the DDR near-end events below
                // are bound to its DDRNearEndOfPlaylist handler.
                CreateProcessAutoPlayIfNecessary();

                // The HLC100 layout takes its DDRs from the config panel's DDR_HLC list. Every
                // other layout uses the DDRs listed in the lower tab pane.
                if (_isHLC100)
                {
                    TheConfigPanel.ListOfDDRHLC.ForEach (delegate (DDR_HLC ddR)
                    {
                        ddR.NearEndOfPlaylist += processAutoPlay.DDRNearEndOfPlaylist;
                    });
                }
                else
                {
                    ControlsHelper.ForEach(m_LowerTabPane.DdrList.Select(x => x.Ddr), (DDR ddR) =>
                                                                            {
                                                                                ddR.NearEndOfPlaylist += processAutoPlay.DDRNearEndOfPlaylist;
                                                                            });
                }
                

                // The flag is set before the refresh hookup and the background wait, so a repeated
                // call skips all of it.
                m_SwitcherLoaded = true;

                Switcher.ModuleRefresh += OnSwitcherRefresh;
                // Polls every 25 ms until MePane exists and every switcher view model is non-null
                // and reports SwitcherViewModelFinishedSetup. With an empty view model list, All
                // returns true, so only MePane gates the wait. No time limit is set, so the loop
                // keeps polling until both conditions hold.
                Task.Run(() =>
                { //2018.09.10 - Put in a gate to wait for Me Pane to finish loading to suppress multiple refreshes.
                    while (MePane == null || !(Switcher.ListOfTheSwitcherViewModels.All(vi_switpane => vi_switpane != null && vi_switpane.SwitcherViewModelFinishedSetup)))
                    {
                        Thread.Sleep(25);
                    }
                    // Dispatcher.Invoke runs the refresh synchronously on the UI thread.
                    // StartCheckingRefCount is turned on before SendXMLRefresh is sent.
                    Dispatcher.Invoke(DispatcherPriority.Normal, new Action(
                        delegate ()
                        {

                            Switcher.StartCheckingRefCount = true;
                            Switcher.SendXMLRefresh();

                            // If loading has not finished but a refresh was already called,
                            // FinishedSwitcherLoading is queued at ApplicationIdle priority, so it
                            // runs after pending UI work.
                            if (!Switcher.bFinishedLoading && Switcher.RefreshAlreadyCalled)
                                Application.Current.Dispatcher.BeginInvoke((Action)delegate
                                {
                                    Components.UI.Switcher.Switcher.FinishedSwitcherLoading();                                        
                                }, System.Windows.Threading.DispatcherPriority.ApplicationIdle);
                         
                        }));
                });

                //2015.07.14
                ME_Pane_Expander_Button.ApplyTemplate();
                // ApplyTemplate is called first so the template parts exist for FindName. If the
                // progress bar is found, it is bound one-way to the Value of Switcher.GPUMemory1;
                // if it is missing, the binding is skipped.
                if (((ME_Pane_Expander_Button.Template.FindName("SwitcherMem_Progress_B", ME_Pane_Expander_Button)) as ProgressBar) is ProgressBar pb1_ME_Pane_Expander_Button)
                {
                    Binding bpbar_ME_Pane_Expander_Button = new Binding("Value");
                    bpbar_ME_Pane_Expander_Button.Mode = BindingMode.OneWay;
                    bpbar_ME_Pane_Expander_Button.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                    bpbar_ME_Pane_Expander_Button.Source = Switcher.GPUMemory1;
                    pb1_ME_Pane_Expander_Button.SetBinding(ProgressBar.ValueProperty, bpbar_ME_Pane_Expander_Button);
                }


                // Same as the expander button above, except the collapser's progress bar binds to
                // Switcher.GPUMemory2.
                ME_Pane_Collapser_Button.ApplyTemplate();
                if (((ME_Pane_Collapser_Button.Template.FindName("SwitcherMem_Progress_B", ME_Pane_Collapser_Button)) as ProgressBar) is ProgressBar pb1_ME_Pane_Collapser_Button)
                {
                    Binding bpbar_ME_Pane_Collapser_Button = new Binding("Value");
                    bpbar_ME_Pane_Collapser_Button.Mode = BindingMode.OneWay;
                    bpbar_ME_Pane_Collapser_Button.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                    bpbar_ME_Pane_Collapser_Button.Source = Switcher.GPUMemory2;
                    pb1_ME_Pane_Collapser_Button.SetBinding(ProgressBar.ValueProperty, bpbar_ME_Pane_Collapser_Button);
                }
            }
        }

        /// <summary>
        /// Runs on every switcher module refresh. It refreshes the output of each DDR listed in the
        /// lower tab pane; the DDR_HLC list is not touched here.
        /// </summary>
        private void OnSwitcherRefresh (object sender, EventArgs e)
        {
            foreach (DDR ddr in m_LowerTabPane.DdrList.Select(x => x.Ddr))
            {
                ddr.RefreshOutput();
            }
        }

        public void OnTCHDDestroyed (object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Returns at once if loading already completed, and skips all setup in the designer.
        /// </summary>
        public void OnTCHDLoaded(object sender, EventArgs e)
        {
            if (m_Loaded)
                return;

            if (DesignerProperties.GetIsInDesignMode(this)) // Dont init the rest in blend
                return;

            // Init Macros
            if (FrameWork.Versions.CLR.Access.Setting("/features/use_legacykeyboard_manager") != "true") InitMacrosWindow();

            // Hook up shortcuts
            Shortcuts.GetShortcuts().AttachToShortcut("surface_connected", OnSurfaceConnected);
            // Surface connect, disconnect and version display shortcuts each get their own
            // handler.
            Shortcuts.GetShortcuts().AttachToShortcut("surface_disconnected", OnSurfaceDisconnected);
            Shortcuts.GetShortcuts().AttachToShortcut("display_version", (OnDisplayVersion));

            //2017.03.16
            Shortcuts.GetShortcuts().AttachToShortcut("ext", (ProcessExtShortcut));

            // Frame buffer and DDR columns are kept in column-list order. The i-th column of each
            // kind is paired with the i-th entry of NetoutBfrInputs or NetoutDdrInputs. Columns
            // beyond the list length are ignored, so with three frame buffer columns and two
            // inputs the third column sets nothing.
            var bfrCols = Switcher.TheColumnList.Where(col => col.Type == Components.UI.Switcher.Interfaces.Constants.ColumnType.FrameBuffer).ToList();
            var ddrCols = Switcher.TheColumnList.Where(col => col.Type == Components.UI.Switcher.Interfaces.Constants.ColumnType.DDR).ToList();
            for (int i = 0; i < bfrCols.Count(); i++)
            {
                // The loop index is copied so each handler captures its own position, not the
                // final loop value. The handler keeps the input Id matched to later short-name
                // changes.
                int index = i;
                var frameBufferCol = bfrCols[i];
                if (index < NetoutBfrInputs.Count()) NetoutBfrInputs[index].Id = frameBufferCol.CustomShortName;
                frameBufferCol.ShortNameChanged += (anonSender, anonArgs) =>
                {
                    if (index < NetoutBfrInputs.Count()) NetoutBfrInputs[index].Id = frameBufferCol.CustomShortName;
                };
            }
            for (int i = 0; i < ddrCols.Count(); i++)
            {
                int index = i;
                var ddrCol = ddrCols[i];
                if (index < NetoutDdrInputs.Count()) NetoutDdrInputs[index].Id = ddrCol.CustomShortName;
                ddrCol.ShortNameChanged += (anonSender, anonArgs) =>
                {
                    if (index < NetoutDdrInputs.Count()) NetoutDdrInputs[index].Id = ddrCol.CustomShortName;
                };
            }
            // Each IP source column gets a dynamic shortcut named from its switcher input number
            // plus one, so input 0 becomes "net1". All of these route to ProcessExtShortcut. The
            // same number indexes NetoutHwInputs, and it is used only when it is within range.
            foreach (var inputCol in Switcher.TheColumnList.Where(col => col.IsIPSource))
            {
                var index = inputCol.SwitcherInputNumber.Value;
                var shortcut = "net" + (index+1);
                Shortcuts.GetShortcuts().AddDynamicShortcut(shortcut);
                Shortcuts.GetShortcuts().AttachToShortcut(shortcut, (ProcessExtShortcut));
                if (NetoutHwInputs.Count > index) NetoutHwInputs[index].Id = inputCol.CustomShortName;
                inputCol.ShortNameChanged += (anonSender, anonArgs) =>
                {
                    if (NetoutHwInputs.Count > index) NetoutHwInputs[index].Id = inputCol.CustomShortName;
                };
            }
            // The network preview and GPI shortcuts also go through ProcessExtShortcut.
            Shortcuts.GetShortcuts().AttachToShortcut("netpvw", (ProcessExtShortcut));
            Shortcuts.GetShortcuts().AttachToShortcut("gpi", (ProcessExtShortcut));

            // HTTP request shortcuts have their own handler.
            Shortcuts.GetShortcuts().AttachToShortcut("http_request", (ProcessHttpRequestShortcut));

            //2017.04.10
            launchExeAgent = new LaunchExeAgent();

            // The DDR keyboard focus filter starts out pointing at the DDR currently selected in
            // the lower tab pane.
            DelegateManager.DdrKeyboardFocusFilter.CurrentFocusedDdr = m_LowerTabPane.CurrentSelectedDdr;
            
            // ToList copies the switcher view models present at this moment into the preview
            // manager.
            m_MePreviewManager = new MePreviewManager(Switcher.ListOfTheSwitcherViewModels.Cast<ISwitcherViewModel>().ToList());
            
            if(TopBarControl.RecordConfig != null)
                TopBarControl.RecordConfig.AttachHandlersToShortcuts();

            // The shortcuts service is registered with the ServiceResolver, and this window
            // registers itself with it as a shortcut provider.
            var shortcutsService = new ShortcutsService(Shortcuts.GetShortcuts());
            ServiceResolver.Register<IShortcutsService>(shortcutsService);
            shortcutsService.RegisterProvider(this, true);

            // Pane layout is restored from session attributes. A missing or unreadable value
            // leaves that part of the layout at its default below.
            string sMediaPaneHeight = SessionHandler.GetSessionHandler().GetAttribute("media_pane_height");
            string sMediaPaneCollapsed = SessionHandler.GetSessionHandler().GetAttribute("media_pane_collapsed");
            string sMePaneCollapsed = SessionHandler.GetSessionHandler().GetAttribute("me_pane_collapsed");

            // Both collapse flags default to true. This only matters for the media pane, which
            // ends up hidden when its attribute is absent.
            double mediaPaneHeight = 0;
            bool mePaneCollapsed = true, mediaPaneCollapsed = true;
            if (!String.IsNullOrEmpty(sMediaPaneHeight))
            {
                // The height is applied only if FixedConvert parses it; otherwise the height set
                // in XAML is kept.
                if (Framework.UI.FixedConvert.ToDoubleTry(sMediaPaneHeight, out mediaPaneHeight))
                {
                    MediaPane.Height = mediaPaneHeight;
                }
            }

            // On HLC100 the ME pane is hidden and removed from the dock panel, and all four
            // expander and collapser buttons are collapsed. Media pane visibility is left alone on
            // this path.
            if (_isHLC100)
            {
                ME_Pane_Expander_Button.Visibility = Visibility.Collapsed;
                ME_Pane_Collapser_Button.Visibility = Visibility.Collapsed;
                MEDIA_Pane_Collapser_Button.Visibility = Visibility.Collapsed;
                MEDIA_Pane_Expander_Button.Visibility = Visibility.Collapsed;
                MePane.Visibility = Visibility.Collapsed;
                UI_Dockpanel.Children.Remove(MePane);
            }
            else
            {
                // The ME pane changes only when the attribute parses. The collapser shows while
                // the pane is visible and the expander shows while it is collapsed.
                if (!String.IsNullOrEmpty(sMePaneCollapsed))
                {
                    if (Boolean.TryParse(sMePaneCollapsed, out mePaneCollapsed))
                    {
                        MePane.Visibility = mePaneCollapsed ? Visibility.Collapsed : Visibility.Visible;
                        ME_Pane_Collapser_Button.Visibility = mePaneCollapsed ? Visibility.Collapsed : Visibility.Visible;
                        ME_Pane_Expander_Button.Visibility = mePaneCollapsed ? Visibility.Visible : Visibility.Collapsed;
                    }

                }

                // The media pane is shown only for a parsable "false"; a missing or unparsable
                // value hides it.
                if (!String.IsNullOrEmpty(sMediaPaneCollapsed) && Boolean.TryParse(sMediaPaneCollapsed, out mediaPaneCollapsed))
                {
                    if (mediaPaneCollapsed) { HideMediaPane(); } else { ShowMediaPane(); }
                }
                else
                {
                    HideMediaPane();
                }
            }

            #region Scopes settings



            // Waveform and vectorscope settings are read as strings from the session.
            var sScopesWaveformBrightness = SessionHandler.GetSessionHandler().GetAttribute("scopes_waveform_brightness");
            var sScopesWaveformShowSourceVideoColors = SessionHandler.GetSessionHandler().GetAttribute("scopes_waveform_show_source_video_colors");
            var sScopesWaveformColorR = SessionHandler.GetSessionHandler().GetAttribute("scopes_waveform_color_r");
            var sScopesWaveformColorG = SessionHandler.GetSessionHandler().GetAttribute("scopes_waveform_color_g");
            var sScopesWaveformColorB = SessionHandler.GetSessionHandler().GetAttribute("scopes_waveform_color_b");

            var sScopesVectorscopeBrightness = SessionHandler.GetSessionHandler().GetAttribute("scopes_vectorscope_brightness");
            var sScopesVectorscopeShowSourceVideoColors = SessionHandler.GetSessionHandler().GetAttribute("scopes_vectorscope_show_source_video_colors");
            var sScopesVectorscopeColorR = SessionHandler.GetSessionHandler().GetAttribute("scopes_vectorscope_color_r");
            var sScopesVectorscopeColorG = SessionHandler.GetSessionHandler().GetAttribute("scopes_vectorscope_color_g");
            var sScopesVectorscopeColorB = SessionHandler.GetSessionHandler().GetAttribute("scopes_vectorscope_color_b");

            // Each scope value is assigned only if it parses, so a failure keeps the model's
            // current value. float.TryParse here uses the current culture, unlike the FixedConvert
            // call used for the pane height.
            var fTemp = 0f;

            if (float.TryParse(sScopesWaveformBrightness, out fTemp)) _TcModel.DisplaySettings.Scopes.Waveform.Brightness = fTemp;
            if (bool.TryParse(sScopesWaveformShowSourceVideoColors, out var bTemp)) _TcModel.DisplaySettings.Scopes.Waveform.ShowSourceVideoColors = bTemp;
            if (float.TryParse(sScopesWaveformColorR, out fTemp)) _TcModel.DisplaySettings.Scopes.Waveform.Color.Red = fTemp;
            if (float.TryParse(sScopesWaveformColorG, out fTemp)) _TcModel.DisplaySettings.Scopes.Waveform.Color.Green = fTemp;
            if (float.TryParse(sScopesWaveformColorB, out fTemp)) _TcModel.DisplaySettings.Scopes.Waveform.Color.Blue = fTemp;

            if (float.TryParse(sScopesVectorscopeBrightness, out fTemp)) _TcModel.DisplaySettings.Scopes.Vectorscope.Brightness = fTemp;
            if (bool.TryParse(sScopesVectorscopeShowSourceVideoColors, out bTemp)) _TcModel.DisplaySettings.Scopes.Vectorscope.ShowSourceVideoColors = bTemp;
            if (float.TryParse(sScopesVectorscopeColorR, out fTemp)) _TcModel.DisplaySettings.Scopes.Vectorscope.Color.Red = fTemp;
            if (float.TryParse(sScopesVectorscopeColorG, out fTemp)) _TcModel.DisplaySettings.Scopes.Vectorscope.Color.Green = fTemp;
            if (float.TryParse(sScopesVectorscopeColorB, out fTemp)) _TcModel.DisplaySettings.Scopes.Vectorscope.Color.Blue = fTemp;

            #endregion

            

            // The ME and web preview index shortcuts share one handler.
            Shortcuts.GetShortcuts().AttachToShortcut("me_preview_index", OnMEIndexChanged); //2019.09.09: Added to support pip menu frame preview
            Shortcuts.GetShortcuts().AttachToShortcut("web_preview_index", OnMEIndexChanged); //2019.09.09: Added to support pip menu frame preview

            // Key presses are previewed window-wide. Losing keyboard focus may reset the
            // Alt-triggered switcher bank, as handled in OnLostKeyboardFocus.
            PreviewKeyDown += new KeyEventHandler(OnPreviewKeyDown);

            LostKeyboardFocus += OnLostKeyboardFocus;

            SessionHandler ses_h = SessionHandler.GetSessionHandler();
            
            UserHandler user_h = UserHandler.GetUserHandler();
            
            // Both application exit and the session's SaveForExit are hooked, so exit-time saving
            // is reachable from either path.
            Application.Current.Exit += OnApplicationExit;
            
            ses_h.SaveForExit += OnSaveForExit;

            // Monitor layout follows size changes of the monitors grid.
            this.Monitors_Grid.SizeChanged += MonitorsPanel_SizeChanged;

            // The top bar shares this window's switcher events server.
            TopBarControl.SwitEventServer = m_SwitcherEventsServer;

            // Output clones are handed to the output config panel only if the panel exists and has
            // none yet.
            if ((TheOutputConfigPanel != null) && (TheOutputConfigPanel.NetoutOutputClones == null))
                TheOutputConfigPanel.NetoutOutputClones = _TcModel.NetOutOutputClones;

            // A stream source setup request opens the output configuration and switches it to the
            // Outputs tab.
            if (TopBarControl.StreamingButton != null) TopBarControl.StreamingButton.RequestStreamSourceSetup += (localSender, localArgs) =>
            {
                OnRequestOutputConfig(localSender, localArgs);
                TheOutputConfigPanel.SelectTab(OutputConfigPanel.OutputTabType.Outputs);
            };

            // If the audio mixer does not exist yet, setup waits for OnAudiomixerCreated;
            // otherwise it runs now.
            if (AudioMixer == null)
            {
                m_TCHDCommand.OnAudiomixerCreated += (anonSender, anonArgs) =>
                {
                    SetUpAudiomixer(); 
                };
            }
            else
            {
                SetUpAudiomixer();
            }
            // ME ghost buttons are attached only outside the HLC100 layout.
            if (!_isHLC100)
            {
                AttachMeGhostButtons();
            }

            // For each output row with an index that the Constants helper reports as independent,
            // the tee config source is set from the panel's video source for that row. ToArray
            // takes a snapshot of the matching rows first.
            foreach (var row in TheOutputConfigPanel.Rows.Where(x=>x.OutputIndex.HasValue).ToArray())
                if (Components.UI.VideoControls.Interfaces.Constants.IsOutputIndependent(row.OutputIndex.Value))
                    m_TeeConfig.SetOutputSource(row.OutputIndex.Value, TheOutputConfigPanel.GetVideoSource(row));

            // m_Loaded is set here, so a reentrant call returns early. The remaining steps still
            // run in this call.
            m_Loaded = true;
            

            //Listen to switcher out-delegate changes
            foreach (var i in DelegateManager.DelegateList)
            {
                // Only VirtualInputsDelegate and Swit45Delegate instances report selection changes
                // to VirtualInputsDelegateSelectionChanged.
                if (i is VirtualInputsDelegate || i is Swit45Delegate)
                {
                    i.SelectionChanged += VirtualInputsDelegateSelectionChanged;
                }
            }

            // The file list attaches its shortcut on a worker thread; the task is not awaited.
            var s = Task.Run(() =>
            {
                FileList.AttachToShortcut();
            });


            //2019.12.10: Set initial values for audio output indexes, since the output (Ext.Out1 etc) "setters" will not run at startup.
            for (var i = 0; i < TheOutputConfigPanel.Rows.Length; ++i)
            {
                // Row i is looked up under the name "output{i+1}", so row 0 uses "output1". A
                // negative result means no physical output, and that row is skipped.
                var audioIndex = m_AudioMixer.GetPhysicalOutputIndex($"output{i + 1}");
                if (audioIndex >= 0)
                    IsoMonitorLayout.InitializeAudioOutput(i, audioIndex);
            }
        }

        /// <summary>
        /// Called once the switcher view models exist. It wires pane-mode and undo/redo events and
        /// chooses express mode.
        /// </summary>
        private void Switcher_SwitcherViewModelsCreated (object sender, EventArgs e)
        {
            // Any view model's pane-mode change is passed on to UpdateIsoMonitors.
            Switcher.ListOfTheSwitcherViewModels.ForEach(switModel => switModel.SwitcherPaneModeChanged += (ss,ee)=>
            {
                UpdateIsoMonitors(ee);
            });
            Switcher.ListOfTheSwitcherViewModels.ForEach(switMod => switMod.UndoRedoChanged += (s, ee) =>
            {
                // Undo/redo changes are ignored until the switcher has finished loading, and only
                // view models connected to the switcher view affect the buttons. The update is
                // marshalled to the UI thread when needed.
                if (Switcher.bFinishedLoading && switMod.ConnectedToSwitcherView)
                {
                    NetUtilities.BeginInvokeIfNecessary(() =>
                    {
                        // Each UndoRedoAction maps to a pair of button states, and IsEnabled is
                        // written only when it differs. For example, UndoOnly enables Undo and
                        // disables Redo.
                        if (ee.URA == UndoRedoChangedEventArgs.UndoRedoAction.Neither)
                        {
                            if (Undo.IsEnabled) Undo.IsEnabled = false;
                            if (Redo.IsEnabled) Redo.IsEnabled = false;
                        }
                        else if (ee.URA == UndoRedoChangedEventArgs.UndoRedoAction.RedoOnly)
                        {
                            if (Undo.IsEnabled) Undo.IsEnabled = false;
                            if (!Redo.IsEnabled) Redo.IsEnabled = true;
                        }
                        else if (ee.URA == UndoRedoChangedEventArgs.UndoRedoAction.UndoOnly)
                        {
                            if (!Undo.IsEnabled) Undo.IsEnabled = true;
                            if (Redo.IsEnabled) Redo.IsEnabled = false;
                        }
                        else if (ee.URA == UndoRedoChangedEventArgs.UndoRedoAction.Both)
                        {
                            if (!Undo.IsEnabled) Undo.IsEnabled = true;
                            if (!Redo.IsEnabled) Redo.IsEnabled = true;
                        }
                    });
                }
            });


            // Without any view model, express mode is left unchanged.
            var switcher = Switcher.ListOfTheSwitcherViewModels.FirstOrDefault();
            if (switcher == null) return;

            //2016.05.11
            var swits = Main_Switcher_Area.Children.OfType<Components.UI.Switcher.SwitcherPaneView>();
            // Express mode is on only when Main_Switcher_Area holds no SwitcherPaneView child.
            if (swits.FirstOrDefault() != null)
                switcher.TheSwitcherPaneData.IsExpressMode = false;
            else
                switcher.TheSwitcherPaneData.IsExpressMode = true;

            
        }

        /// <summary>
        /// Adds the switcher view models to the delegate manager, plus the PREVIZ view model when
        /// present, then gives the surface menus their input controller lists.
        /// </summary>
        internal void SetupDelegateManager()
        {
            if (Switcher.ListOfTheSwitcherViewModels.Count != 0)
            {
                DelegateManager.AddSwitcher(Switcher.ListOfTheSwitcherViewModels.First());
                foreach (SwitcherViewModel switModel in Switcher.ListOfTheSwitcherViewModels)
                    DelegateManager.AddSwitcher(switModel);
                if (Switcher.PREVIZSwitcherVIewModel != null)
                    DelegateManager.AddSwitcher(Switcher.PREVIZSwitcherVIewModel);
            }

            // Audio menus receive the external input audio controllers and video menus the video
            // controllers; with no surface menu, nothing is set.
            if (DelegateManager.SurfaceMenu != null)
            {
                foreach (var i in DelegateManager.SurfaceMenu.Menus.OfType<AudioMenu>())
                {
                    i.AudioSourceControllers = ExtInputAudioSourceControllerList;
                }

                foreach (var i in DelegateManager.SurfaceMenu.Menus.OfType<VideoMenu>())
                {
                    i.VideoSourceControllers = ExtInputVideoSourceControllerList;
                }
            }
        }

        /// <summary>
        /// While Alt is held, focus moving to a ContextMenu keeps the state. Any other focus loss
        /// triggers switcher bank 0 and clears the Alt flag.
        /// </summary>
        void OnLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (_IsAltDown)
            {
                if (e.NewFocus is ContextMenu)
                {
                }
                else
                {
                    Switcher.TriggerSwitcherBank(0);
                    _IsAltDown = false;
                }
            }
        }

        /// <summary>
        /// Returns immediately once macros are initialized.
        /// </summary>
        private void InitMacrosWindow()
        {
            if (m_MacrosInitialized)
                return;

           
        }

       

        /// <summary>
        /// Returns false on any call after the first, because m_MacrosInitialized is set before the
        /// setting is checked. That holds even when the first call found the legacy keyboard
        /// manager enabled and created nothing. It returns true only when a MacrosExplorer was
        /// created.
        /// </summary>
        public bool CreateMacroConfigurationEditor()
        {
            if (m_MacrosInitialized)
                return false;

            bool newVersion = false;

            // UI
            m_MacrosInitialized = true;
            if (FrameWork.Versions.CLR.Access.Setting("/features/use_legacykeyboard_manager") != "true")
            {
                newVersion = true;
                m_Editor = new MacrosExplorer();

                // When the preview window handle is nonzero, the editor's owner is set by writing
                // Window's non-public _ownerHandle field through reflection. A zero handle leaves
                // the editor without an owner.
                IntPtr myHwnd = (IntPtr)_TcModel.DisplaySettings.SwitcherWindows.HwndPreviews;
                if (myHwnd != IntPtr.Zero)
                {
                    typeof(Window).InvokeMember("_ownerHandle", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.SetField, null, m_Editor, new object[] { myHwnd });
                } 
            }

            return newVersion;
        }
    }
}
