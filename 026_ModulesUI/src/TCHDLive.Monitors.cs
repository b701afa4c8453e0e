/*
 * Keeps the live window's monitors, outputs, popups and main switcher pane in step with switcher
 * and session state. Event handlers fan changes out to the iso monitor layouts of every workspace,
 * to each OpenGL preview and to m_TeeConfig; some first queue the work on the window's Dispatcher.
 * The display settings and output config popups are measured with unbounded space and then placed
 * at absolute screen coordinates. The three Setup methods share Main_Switcher_Area and
 * Switcher.ListOfTheSwitcherViews. Each one reuses or creates its pane, sets express mode on the
 * first view model, removes the competing panes and adds its own. A macro helper process is
 * started again each time it exits.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Windows;
using Point = System.Windows.Point;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Threading;
using Components.UI.CG;
using Components.UI.Config;
using Components.UI.Controls;
using Components.UI.Ext;
using Components.UI.IsoMonitors;
using Components.UI.Services;
using Components.UI.Services.Interfaces.Entities;
using Components.UI.Services.Interfaces.Services;
using Components.UI.Services.Views;
using Components.UI.Styles;
using Components.UI.VideoControls;
using Framework.Communication.Core;
using Framework.Debug;
using Framework.Versions;
using FrameWork.Data;
using Framework.UI.Video;
using Framework.UI.Video.Switcher.DisplaySettings;
using Components.UI.Shortcuts;
using Components.UI.VideoControls.Interfaces;
using Components.UI.VideoControls.MonitorsManagement.Monitors;
using Components.UI.Switcher;
using System.Text;
using Components.UI.Switcher.Interfaces.Constants;
using Components.UI.Switcher.Interfaces.Entities;
using Components.UI.Switcher.Interfaces.Input;
using Components.UI.Switcher.Interfaces.Views;
using Components.UI.Switcher.Input;
using Components.UI.Switcher.Interfaces.Constants.SwitcherDataConstants;
using System.Xml.Linq;
using ShortcutEventArgs = Components.UI.Shortcuts.ShortcutEventArgs;

namespace Modules.UI
{
    public partial class TCHDLive : Window, I_PreviewHandler, ITitleEditOwner, IShortcutProvider, ITCHDLiveService, IExtApp, ControlsHelper.IHasSwitcherHwnd, IDisposable
    {
        #region Monitors support
        /// <summary>
        /// Queued with BeginInvoke, so the update runs later on the window's dispatcher thread and
        /// not on the thread that raised the shortcut event.
        /// </summary>
        public void OnMEIndexChanged(object sender, ShortcutEventArgs e)
        {
            Dispatcher.BeginInvoke((Action) (() => UpdateIsoMonitors(e)));
        }

        /// <summary>
        /// The event args are not read. Every iso monitor layout in every workspace re-evaluates
        /// its rehearsal state.
        /// </summary>
        private void UpdateIsoMonitors(EventArgs e)
        {
            foreach (WorkspaceManager workspaceManager in this.Workspaces)
            {
                foreach (IsoMonitorLayout isoMonitor in workspaceManager.IsoMonitors)
                {
                    isoMonitor.ProcessRehearsalChanged();
                }
            }
        }
        #endregion

        #region SessionHandling
        /// <summary>
        /// The first four keys are overwritten on each call from the current session and switcher
        /// properties. The remaining five are only seeded when absent, so values written into the
        /// data link state by other code survive a repeat call.
        /// </summary>
        private void SetDataLinkFields()
        {
            m_TCHDCommand.DataLinkState.SetKey("Session Name", SessionHandler.GetSessionHandler().GetSessionName());
            m_TCHDCommand.DataLinkState.SetKey("Session Type",
                                               SessionHandler.GetSessionHandler().GetSessionTag());
            // The encoding is reported as one of two labels, chosen by the PAL flag.
            m_TCHDCommand.DataLinkState.SetKey("Session Encoding", SwitcherProperties.PAL ? "PAL" : "NTSC");
            // The ratio is built from the two integer parts, for example AspectRatioX 16 and
            // AspectRatioY 9 give "16:9".
            m_TCHDCommand.DataLinkState.SetKey("Session Aspect Ratio",
                                               SwitcherProperties.AspectRatioX + ":" + SwitcherProperties.AspectRatioY);
            // GetCurrentKeys is queried afresh before each default, so keys added between checks
            // are respected.
            if (!m_TCHDCommand.DataLinkState.GetCurrentKeys().Contains("WelledexHomeScore") )
            {
                m_TCHDCommand.DataLinkState.SetKey("WelledexHomeScore", "0"); 
            }
            if (!m_TCHDCommand.DataLinkState.GetCurrentKeys().Contains("WelledexClock"))
            {
                m_TCHDCommand.DataLinkState.SetKey("WelledexClock", "00:00");
            }
            if (!m_TCHDCommand.DataLinkState.GetCurrentKeys().Contains("WelledexHomeTeamName"))
            {
                m_TCHDCommand.DataLinkState.SetKey("WelledexHomeTeamName", "Home");
            }
            if (!m_TCHDCommand.DataLinkState.GetCurrentKeys().Contains("WelledexGuestScore"))
            {
                m_TCHDCommand.DataLinkState.SetKey("WelledexGuestScore", "0");
            }
            if (!m_TCHDCommand.DataLinkState.GetCurrentKeys().Contains("WelledexGuestTeamName"))
            {
                m_TCHDCommand.DataLinkState.SetKey("WelledexGuestTeamName", "Guest");
            }
        }
        #endregion

        private void RequestDisplaySettingsDialog(object sender, RoutedEventArgs e)
        {
            // regular popup
            // The panel gives each attached display's tab its window procamp from these settings when it loads.
            TheWorkspacesProcampPanel.SwitcherDisplaySettings = SwitcherDisplaySettings;
            // Measuring with infinite space fills DesiredSize before the popup opens, and the
            // centring below needs that size.
            TheWorkspacesProcampPanel.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            var primaryDisplay = Framework.UI.Graphics.DisplayManager.PrimaryDisplay;
            var screenCenter = primaryDisplay.WorkingArea;
            // Centres the panel on the primary display's working area. For example, a working area
            // at Left 0 with Width 1920 and a 600-wide panel gives left = 0 + 960 - 300 = 660.
            var left = screenCenter.Left + screenCenter.Width/2 - TheWorkspacesProcampPanel.DesiredSize.Width/2;
            var top = screenCenter.Top + screenCenter.Height/2 - TheWorkspacesProcampPanel.DesiredSize.Height/2;
            TheWorkspacesProcampPopup.Placement = PlacementMode.Absolute;
            TheWorkspacesProcampPopup.PlacementRectangle = new Rect(left, top, 0, 0);
            TheWorkspacesProcampPopup.IsOpen = true;
            // The popup object is reused on every request, so the handler is removed before it is
            // added to keep exactly one subscription.
            TheWorkspacesProcampPopup.Closed -= FocusIxteZoWindowOnPopupClose;
            TheWorkspacesProcampPopup.Closed += FocusIxteZoWindowOnPopupClose;
        }

        /// <summary>
        /// Called when iso monitors all loaded me or presets
        /// </summary>
        /// <param name="sender"><see cref="WorkspaceManager"/>.IsoMonitors is empty at this point; use sender arg instead </param>
        private void OnAllIsosLoaded(object sender, EventArgs e)
        {
            // Resizing is skipped until the window has finished loading.
            if (m_Loaded)
            {
                ProcessMonitorsSizeChange();
            }
            // apply initial ME, Pre rehearsal output routing
            var workspaceManager = sender as WorkspaceManager;
            // Nothing is routed when neither list holds inputs, or when the sender is not a
            // WorkspaceManager.
            if (workspaceManager != null && m_inputsOnOutput.Count + m_inputsOnPreview.Count > 0)
            {
                // The routing is applied inside a change block on the display settings. The body
                // repeats until the owner's ChangedAndSync returns true for this block.
                using (var changeBlock = new RootViewModel.ChangeBlock(_TcModel.DisplaySettings))
                {
                    do
                    {
                        foreach (var isoMonitorLayout in (workspaceManager).IsoMonitors)
                        {
                            isoMonitorLayout.SetInputsVisibleOnOutput(m_inputsOnOutput);
                            isoMonitorLayout.SetInputsVisibleOnPreview(m_inputsOnPreview);
                        }
                    } while (!_TcModel.DisplaySettings.Owner.ChangedAndSync(changeBlock));
                }
            }
        }

        protected void OnModuleDeveloperModeChanged(object sender, DevModeEventArgs args)
        {
            // The flag is stored first and the queued lambda reads the field when it runs, so it
            // uses whatever value is current at that moment.
            m_WindowedMode = args.IsInDevMode;
            Dispatcher.BeginInvoke(DispatcherPriority.Normal, ((Action)(() => SetTCXDLiveTab(m_WindowedMode))));
        }

        protected void OnOutputSourceChanged(object sender, OutputSourceChangedEventArgs e)
        {
            // Returns early unless the row carries an output index that
            // Constants.IsOutputIndependent accepts. The null and HasValue checks come first so
            // that .Value is read only when it exists.
            if ( e.Row == null ||
                !e.Row.OutputIndex.HasValue ||
                !Components.UI.VideoControls.Interfaces.Constants.IsOutputIndependent(e.Row.OutputIndex.Value) )
               return;
            // Flattens the iso monitor layouts of all workspaces into one sequence, so every
            // layout receives the new source for the output index.
            var workspace_monitor_layouts = this.Workspaces.SelectMany(x => x.IsoMonitors);
            foreach (var isoMonitorLayout in workspace_monitor_layouts)
            {
                if (e.Row != null && e.Row.OutputIndex.HasValue)
                    isoMonitorLayout.ProcessOutputChanged(e.Row.OutputIndex.Value, TheOutputConfigPanel.GetVideoSource(e.Row));
            }
            // Each OpenGL preview rectangle re-maps the row's source into its own type and value
            // pair.
            foreach (var m_PreviewRECT in m_PreviewRECTS)
            {
                ProcessOutputsForOpenGlPreview(e.Row, m_PreviewRECT);
            }
            // The tee configuration is updated last, with the same output index and source.
            if (e.Row != null && e.Row.OutputIndex.HasValue)
                m_TeeConfig.SetOutputSource(e.Row.OutputIndex.Value, TheOutputConfigPanel.GetVideoSource(e.Row));
        }

        /// <summary>
        /// Converts the row's video source into an (output index, source type, number) call on the
        /// preview, choosing by the source's InternalName compared case-insensitively. It does
        /// nothing when the row has no output index or the source is null.
        /// </summary>
        private void ProcessOutputsForOpenGlPreview(OutputConfig.OutputConfigRow row, OpenGLPreview oglp)
        {
            if (row != null && row.OutputIndex.HasValue)
            {
                var source = TheOutputConfigPanel.GetVideoSource(row);
                if (source == null)
                    return;
                // Any name starting with "output" counts as a hardware output. All digits in the
                // name are joined and made zero-based. For example, "Output 3" gives "3", then 3,
                // then 2. A name with no digits leaves TryParse at 0, which becomes -1.
                if (source.InternalName.ToLower().StartsWith("output"))
                {
                    int outputNumber;
                    var s = new string(source.InternalName.ToCharArray().Where(c => Char.IsDigit(c)).ToArray());
                    Int32.TryParse(s, out outputNumber);
                    --outputNumber;
                    oglp.ProcessOutputChanged(row.OutputIndex.Value, OpenGLPreview.VideoSourceHwOutput, outputNumber);
                }
                else if (source.InternalName.ToLower().Equals("program"))
                {
                    // Program maps to the clean type when the source is flagged Clean and to the
                    // output type otherwise, with 0 as the number.
                    int type = source.Clean ? OpenGLPreview.VideoSourceClean : OpenGLPreview.VideoSourceOutput;
                    int formbit = 0;
                    oglp.ProcessOutputChanged(row.OutputIndex.Value, type, formbit);
                }
                else if (source.InternalName.ToLower().Equals("preview"))
                {
                    int type = OpenGLPreview.VideoSourceSimulated;
                    // The three simulated sources take the switcher input number of a named
                    // column; in the designer, 0 is used instead. Reading .Value on an empty
                    // SwitcherInputNumber throws InvalidOperationException.
                    int formbit = DesignerProperties.GetIsInDesignMode(this) ? 0 : m_ColumnList.GetColumnByName("PREVIEW").SwitcherInputNumber.Value;
                    oglp.ProcessOutputChanged(row.OutputIndex.Value, type, formbit);
                }
                else if (source.InternalName.ToLower().Equals("me_preview"))
                {
                    int type = OpenGLPreview.VideoSourceSimulated;
                    int formbit = DesignerProperties.GetIsInDesignMode(this) ? 0 : m_ColumnList.GetColumnByName("ME_PREVIEW").SwitcherInputNumber.Value;
                    oglp.ProcessOutputChanged(row.OutputIndex.Value, type, formbit);
                }
                else if (source.InternalName.ToLower().Equals("me_program"))
                {
                    int type = OpenGLPreview.VideoSourceSimulated;
                    // The "me_program" source reads the column named "ME_FOLLOW", not one named
                    // after itself.
                    int formbit = DesignerProperties.GetIsInDesignMode(this) ? 0 : m_ColumnList.GetColumnByName("ME_FOLLOW").SwitcherInputNumber.Value;
                    oglp.ProcessOutputChanged(row.OutputIndex.Value, type, formbit);
                }
                else
                {
                    // Any other name is treated as a column id. Unknown ids leave the preview
                    // unchanged.
                    var col = m_ColumnList.GetColumnById(source.InternalName);
                    if (col != null)
                    {
                        int type = 0;
                        // ME columns pass type 6 and all other columns pass type 5, each with the
                        // column's switcher input number.
                        if(col.SwitcherType == SwitcherType.ME)
                        {
                            type = 6;
                        }
                        else
                        {
                            type = 5;
                        }
                        int formbit = col.SwitcherInputNumber.Value;
                        oglp.ProcessOutputChanged(row.OutputIndex.Value, type, formbit);
                    }
                }
            }
        }

        /// <summary>
        /// Runs when the macro process exits and starts a fresh one with this same handler
        /// attached, so the helper keeps being relaunched. Senders that are not a Process are
        /// ignored.
        /// </summary>
        private void OnMacroApplicationExited(object sender, EventArgs e)
        {
            var p = sender as Process;
            if (sender is Process)
            {
                (p).Exited -= OnMacroApplicationExited;
                // Startup happens on a background thread, so the callback thread is not blocked
                // and the thread does not keep the application alive.
                new Thread(() =>
                           {
                               var psi = new ProcessStartInfo();
                               psi.CreateNoWindow = true;
                               psi.ErrorDialog = false;
                               psi.FileName = "Application.Macros.exe";
                               // Redirecting standard error requires UseShellExecute to be false.
                               // The executable is resolved against the current working directory.
                               psi.RedirectStandardError = true;
                               psi.UseShellExecute = false;
                               psi.WorkingDirectory = Environment.CurrentDirectory;
                               var process = new Process();
                               // Exited only fires when EnableRaisingEvents is true, and both are
                               // set before Start so that an early exit is still observed.
                               process.Exited += OnMacroApplicationExited;
                               process.EnableRaisingEvents = true;
                               process.StartInfo = psi;
                               process.Start();
                           }) { Name = "UI.OnMacroApplicationExited", IsBackground = true }.Start();
            }
        }

        /// <summary>
        /// Positions the output config popup next to the element that asked for it, keeping it
        /// inside the working area of the display under that element.
        /// </summary>
        private void OnRequestOutputConfig(object sender, EventArgs e)
        {
            TheOutputConfigPanel.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));

            var fe = sender as FrameworkElement;
            var window = sender as Window;
            Point p;
            // A window sender anchors at its top-right corner. Any other element is located
            // relative to the application's main window, and that offset is then shifted by this
            // window's Left and Top below.
            if (fe is Window)
            {
                p = new Point((fe as Window).Left + (fe as Window).Width, (fe as Window).Top);
            }
            else
            {
                GeneralTransform gt = fe.TransformToAncestor(Application.Current.MainWindow);
                p = gt.Transform(new Point(0, 0));
            }
            // The display is found from the element's own screen position, so on multiple monitors
            // the popup stays on the screen showing the element.
            var dp = fe.PointToScreen(new Point(0, 0));
            var display = Framework.UI.Graphics.DisplayManager.GetDisplayFromPoint(dp);
            var WorkingAreaRight = display.WorkingArea.Left + display.WorkingArea.Width;
            var WorkingAreaBottom = display.WorkingArea.Top + display.WorkingArea.Height;
            var WorkingAreaLeft = display.WorkingArea.Left;
            var WorkingAreaTop = display.WorkingArea.Top;
            var popupLeft = p.X + Left;
            // Non-window senders place the popup just below the element, by adding its
            // ActualHeight.
            var popupTop = p.Y + Top + (fe is Window ? 0 : fe.ActualHeight);
            // When the popup would overflow the bottom, it moves beside the anchor, aligned with
            // the anchor's top. It goes to the left if it fits there and otherwise to the right of
            // the element. For example, with bottom 1080, popupTop 900 and height 400, 1300 > 1080
            // triggers this move.
            if (popupTop + TheOutputConfigPanel.DesiredSize.Height > WorkingAreaBottom)
            {
                if (p.X + Left - TheOutputConfigPanel.DesiredSize.Width >= WorkingAreaLeft)
                {
                    popupLeft = p.X + Left - TheOutputConfigPanel.DesiredSize.Width;
                }
                else
                {
                    popupLeft = p.X + Left + fe.ActualWidth;
                }
                popupTop = p.Y + Top;
            }
            // Clamping applies the right and bottom limits first and the left and top limits last.
            // A panel larger than the working area therefore ends up pinned to its left and top
            // edges.
            popupLeft = Math.Min(WorkingAreaRight - TheOutputConfigPanel.DesiredSize.Width, popupLeft);
            popupTop = Math.Min(WorkingAreaBottom - TheOutputConfigPanel.DesiredSize.Height, popupTop);
            popupLeft = Math.Max(WorkingAreaLeft, popupLeft);
            popupTop = Math.Max(WorkingAreaTop, popupTop);
            TheOutputConfigPopup.Placement = PlacementMode.Absolute;
            TheOutputConfigPopup.PlacementRectangle = new Rect(popupLeft, popupTop, 0, 0);
            TheOutputConfigPopup.IsOpen = true;
            // The same remove-then-add pattern keeps one close handler on the reused popup.
            TheOutputConfigPopup.Closed -= FocusIxteZoWindowOnPopupClose;
            TheOutputConfigPopup.Closed += FocusIxteZoWindowOnPopupClose;
        }
        /// <summary>
        /// Only live input columns open the input configuration. Requests for other column types
        /// and for a null column are dropped.
        /// </summary>
        private void OnRequestBufferConfig(object sender, RequestConfigArgs e)
        {
            if (e.Column == null || e.Column.Type != ColumnType.LIVE_INPUT)
                return;

            OpenInputConfig(e.Column, sender as FrameworkElement);
        }

        #region View State Management

        /// <summary>
        /// Swaps the switcher area to the show tab, removing the first simple pane and the first
        /// main pane found.
        /// </summary>
        private void SetupShowView()
        {
            var SimpleSpvList = Main_Switcher_Area.Children.OfType<SimpleSwitcherPaneView>();
            if (SimpleSpvList.FirstOrDefault() != null)
                Main_Switcher_Area.Children.Remove(SimpleSpvList.FirstOrDefault());


            var spvList = Main_Switcher_Area.Children.OfType<SwitcherPaneView>();
            if (spvList.FirstOrDefault() != null)
                Main_Switcher_Area.Children.Remove(spvList.FirstOrDefault());

            // The show tab is created once and reused on later calls.
            if (_showTab == null)
                _showTab = new ShowTab();

            // Insert at index 1 needs at least one child to remain in Main_Switcher_Area.
            // Otherwise Insert throws ArgumentOutOfRangeException.
            if (!Main_Switcher_Area.Children.Contains(_showTab))
                Main_Switcher_Area.Children.Insert(1, _showTab);
        }

        /// <summary>
        /// Shows the full main switcher pane, reusing the MainSwitcher view from the shared list or
        /// creating and configuring one.
        /// </summary>
        internal void SetupMainSwitcherPaneView()
        {
            if (Main_Switcher_Area == null)
                return;

            ISwticherViewPane m_TheSwitcherView = null;

            // The assignment inside the condition runs only when the list is non-empty, thanks to
            // short-circuiting. With an empty list, the view stays null and is created below.
            if (Switcher.ListOfTheSwitcherViews.Count == 0 ||
               (m_TheSwitcherView = Switcher.ListOfTheSwitcherViews.FirstOrDefault(ISVP => ISVP.TheSwitcherViewType.Equals(SwitcherViewType.MainSwitcher))) == null)
            {
                // The row brushes are frozen, which makes them immutable and shareable across
                // threads.
                Brush bA = (Brush)new BrushConverter().ConvertFrom("#FF960000");
                bA.Freeze();

                Brush bB = (Brush)new BrushConverter().ConvertFrom("#FF178B00");
                bB.Freeze();

                Brush bC = (Brush)new BrushConverter().ConvertFrom("#FF455B00");
                bC.Freeze();

                m_TheSwitcherView = new SwitcherPaneView(true);
                // The new main view goes to the front of the shared list, whereas the simple and
                // HLC100 panes are appended.
                Switcher.ListOfTheSwitcherViews.Insert(0, (SwitcherPaneView)m_TheSwitcherView);
                ((SwitcherPaneView)m_TheSwitcherView).Name = "TheSwitcherPane";
                SwitcherPaneView.SetSwitcherName((SwitcherPaneView)m_TheSwitcherView, eLayerPrefix.Main);
                SwitcherPaneView.SetSwitcherPaneType((SwitcherPaneView)m_TheSwitcherView, eSwitcherPaneType.MAIN);
                ((SwitcherPaneView)m_TheSwitcherView).AllowedConfigurationModes =
                    Components.UI.Switcher.Interfaces.Constants.SwitcherConfigurationMode.ExpressNameChanges;
                // All three pane variants use the same name, shortcut prefix "main" and view state
                // name "main_switcher", so shortcuts and saved view state bind to whichever pane
                // is shown.
                ShortcutsManager.SetPrefix((SwitcherPaneView)m_TheSwitcherView, "main");
                ViewStateManager.SetName((SwitcherPaneView)m_TheSwitcherView, "main_switcher");
                ((SwitcherPaneView)m_TheSwitcherView).VirtualInputIndex = 0;
                ((SwitcherPaneView)m_TheSwitcherView).Foreground = (Brush)new BrushConverter().ConvertFrom("#FFFAFAFA");
                SwitcherPaneView.SetRowAForeground((SwitcherPaneView)m_TheSwitcherView, bA);
                SwitcherPaneView.SetRowBForeground((SwitcherPaneView)m_TheSwitcherView, bB);
                SwitcherPaneView.SetRowCForeground((SwitcherPaneView)m_TheSwitcherView, bC);
                ((SwitcherPaneView)m_TheSwitcherView).Margin = new Thickness(0, 0, 0, 0);
                ((SwitcherPaneView)m_TheSwitcherView).HorizontalAlignment = HorizontalAlignment.Stretch;
            }

            // Express mode is switched off on the first view model. A null first entry returns
            // before the area's children are touched.
            if (Switcher.ListOfTheSwitcherViewModels != null && Switcher.ListOfTheSwitcherViewModels.Count != 0)
            {
                SwitcherViewModel switcherVM = Switcher.ListOfTheSwitcherViewModels.First();
                if (switcherVM == null)
                    return;

                switcherVM.TheSwitcherPaneData.IsExpressMode = false;
            }

            var SimpleSpvList = Main_Switcher_Area.Children.OfType<SimpleSwitcherPaneView>();
            if (SimpleSpvList.FirstOrDefault() != null)
                Main_Switcher_Area.Children.Remove(SimpleSpvList.FirstOrDefault());


            var spvList = Main_Switcher_Area.Children.OfType<ShowTab>();
            if (spvList.FirstOrDefault() != null)
                Main_Switcher_Area.Children.Remove(spvList.FirstOrDefault());

            // The pane is added only when the area has no SwitcherPaneView, so repeat calls do not
            // stack duplicates.
            if (Main_Switcher_Area.Children.OfType<SwitcherPaneView>().Count() == 0)
                Main_Switcher_Area.Children.Add((SwitcherPaneView)m_TheSwitcherView);
        }


        /// <summary>
        /// Shows the simple transition pane, built with only a row A brush, and turns express mode
        /// on.
        /// </summary>
        internal void SetupSimpleSwitcherPaneView()
        {
            if (Main_Switcher_Area == null)
                return;

            ISwticherViewPane m_TheSwitcherView = null;

            if (Switcher.ListOfTheSwitcherViews.Count == 0 ||
               (m_TheSwitcherView = Switcher.ListOfTheSwitcherViews.FirstOrDefault(ISVP => ISVP.TheSwitcherViewType.Equals(SwitcherViewType.SimpleTransitionSwitcher))) == null)
            {
                Brush bA = (Brush)new BrushConverter().ConvertFrom("#FF960000");
                bA.Freeze();


                m_TheSwitcherView = new SimpleSwitcherPaneView();
                // Appended to the shared switcher view list, so it sits after any main view.
                Switcher.ListOfTheSwitcherViews.Add((SimpleSwitcherPaneView)m_TheSwitcherView);
                ((SimpleSwitcherPaneView)m_TheSwitcherView).Name = "TheSwitcherPane";
                SimpleSwitcherPaneView.SetSwitcherName((SimpleSwitcherPaneView)m_TheSwitcherView, eLayerPrefix.Main);
                SimpleSwitcherPaneView.SetSwitcherPaneType((SimpleSwitcherPaneView)m_TheSwitcherView,
                                                           eSwitcherPaneType.MAIN);
                ((SimpleSwitcherPaneView)m_TheSwitcherView).AllowedConfigurationModes =
                    Components.UI.Switcher.Interfaces.Constants.SwitcherConfigurationMode.ExpressNameChanges;
                ShortcutsManager.SetPrefix((SimpleSwitcherPaneView)m_TheSwitcherView, "main");
                ViewStateManager.SetName((SimpleSwitcherPaneView)m_TheSwitcherView, "main_switcher");
                ((SimpleSwitcherPaneView)m_TheSwitcherView).VirtualInputIndex = 0;
                SimpleSwitcherPaneView.SetRowAForeground((SimpleSwitcherPaneView)m_TheSwitcherView, bA);
                ((SimpleSwitcherPaneView)m_TheSwitcherView).Margin = new Thickness(0, 0, 0, 0);
                ((SimpleSwitcherPaneView)m_TheSwitcherView).HorizontalAlignment = HorizontalAlignment.Stretch;
            }

            if (Switcher.ListOfTheSwitcherViewModels != null && Switcher.ListOfTheSwitcherViewModels.Count != 0)
            {
                SwitcherViewModel switcherVM = Switcher.ListOfTheSwitcherViewModels.First();
                if (switcherVM == null)
                    return;

                // Among the three Setup methods, only this one also calls SetEXPRESSDelegate after
                // enabling express mode.
                switcherVM.TheSwitcherPaneData.IsExpressMode = true;
                switcherVM.SetEXPRESSDelegate("");
            }

            // Removes the first main pane and the show tab before adding the simple pane, and adds
            // it only if none is present.
            var spvList = Main_Switcher_Area.Children.OfType<SwitcherPaneView>();
            if (spvList.FirstOrDefault() != null)
                Main_Switcher_Area.Children.Remove(spvList.FirstOrDefault());

            var SimpleSpvList = Main_Switcher_Area.Children.OfType<ShowTab>();
            if (SimpleSpvList.FirstOrDefault() != null)
                Main_Switcher_Area.Children.Remove(SimpleSpvList.FirstOrDefault());

            if (Main_Switcher_Area.Children.OfType<SimpleSwitcherPaneView>().Count() == 0)
                Main_Switcher_Area.Children.Add((SimpleSwitcherPaneView)m_TheSwitcherView);
        }
        /// <summary>
        /// Shows the HLC100 pane in express mode, reusing the list entry of that view type or
        /// creating one.
        /// </summary>
        internal void SetupHLC100PaneView()
        {
            if (Main_Switcher_Area == null)
                return;

            ISwticherViewPane m_TheSwitcherView = null;

            if (Switcher.ListOfTheSwitcherViews.Count == 0 ||
               (m_TheSwitcherView = Switcher.ListOfTheSwitcherViews.FirstOrDefault(ISVP => ISVP.TheSwitcherViewType.Equals(SwitcherViewType.HLC100))) == null)
            {
                Brush bA = (Brush)new BrushConverter().ConvertFrom("#FF960000");
                bA.Freeze();

                m_TheSwitcherView = new HLC100();
                ((HLC100)m_TheSwitcherView).TitleEditOwner = this;
                Switcher.ListOfTheSwitcherViews.Add((HLC100)m_TheSwitcherView);
                ((HLC100)m_TheSwitcherView).Name = "TheSwitcherPane";
                HLC100.SetSwitcherName((HLC100)m_TheSwitcherView, eLayerPrefix.Main);
                HLC100.SetSwitcherPaneType((HLC100)m_TheSwitcherView, eSwitcherPaneType.MAIN);
                ((HLC100)m_TheSwitcherView).AllowedConfigurationModes =
                    Components.UI.Switcher.Interfaces.Constants.SwitcherConfigurationMode.ExpressNameChanges;
                ShortcutsManager.SetPrefix((HLC100)m_TheSwitcherView, "main");
                ViewStateManager.SetName((HLC100)m_TheSwitcherView, "main_switcher");
                ((HLC100)m_TheSwitcherView).VirtualInputIndex = 0;
                HLC100.SetRowAForeground((HLC100)m_TheSwitcherView, bA);
                ((HLC100)m_TheSwitcherView).Margin = new Thickness(0, 0, 0, 0);
                ((HLC100)m_TheSwitcherView).HorizontalAlignment = HorizontalAlignment.Stretch;
            }

            if (Switcher.ListOfTheSwitcherViewModels != null && Switcher.ListOfTheSwitcherViewModels.Count != 0)
            {
                SwitcherViewModel switcherVM = Switcher.ListOfTheSwitcherViewModels.First();
                if (switcherVM == null)
                    return;

                // Express mode is enabled, but unlike the simple pane no delegate call follows.
                switcherVM.TheSwitcherPaneData.IsExpressMode = true;
            }

            var spvList = Main_Switcher_Area.Children.OfType<SwitcherPaneView>();
            if (spvList.FirstOrDefault() != null)
                Main_Switcher_Area.Children.Remove(spvList.FirstOrDefault());

            var SimpleSpvList = Main_Switcher_Area.Children.OfType<ShowTab>();
            if (SimpleSpvList.FirstOrDefault() != null)
                Main_Switcher_Area.Children.Remove(SimpleSpvList.FirstOrDefault());

            // Adds the pane only when none of type HLC100 is already in the area.
            if (Main_Switcher_Area.Children.OfType<HLC100>().Count() == 0)
                Main_Switcher_Area.Children.Add((HLC100)m_TheSwitcherView);
        }

        #endregion
    }
}
