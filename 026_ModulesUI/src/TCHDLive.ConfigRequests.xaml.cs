/*
 * Wires iso monitor and switcher requests to one shared input config popup, turns grab requests
 * into a "grab_still" shortcut, and lays out the main, multiview and case display grids across the
 * attached displays. Every config request path ends in OpenConfigPanel, which fills TheConfigPanel
 * from a Column, resets its positioning and autocolor state, and opens TheConfigPopup last. The
 * monitor-loaded handlers push the current output routing into each newly loaded IsoMonitorLayout
 * and share one lazily created context menu. AdjustDisplaySettings runs on the dispatcher and
 * calls SetTCXDLiveTab, which sizes the window, places each grid and then calls
 * ProcessMonitorsSizeChange.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO.Ports;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml.Linq;
using Components.UI.Controls;
using Components.UI.DDR;
using Components.UI.DDR.Interfaces;
using Components.UI.IsoMonitors;
using Components.UI.PTZ;
using Components.UI.Services.Interfaces.Entities;
using Components.UI.Services.Interfaces.Services;
using Components.UI.Shortcuts;
using Components.UI.Switcher;
using Components.UI.Switcher.Interfaces.Constants;
using Components.UI.Switcher.Interfaces.Models;
using Components.UI.VideoControls;
using FrameWork.Display;
using FrameWork.Win32Utilities.Peripherals;
using FrameWork.Win32Utilities.Peripherals.Data;
using Framework.Debug;
using Framework.Publishing;
using Framework.UI;
using Framework.UI.Admin;
using Framework.UI.Graphics;
using Framework.UI.Localization;
using Framework.UI.Video.AutoColor;
using Framework.UI.Video.Network.Output;
using Framework.UI.Video.Network.Switcher;
using Framework.UI.Video.Switcher;
using Framework.UI.Video.Switcher.DisplaySettings;
using Framework.UI.Video;
using Modules.MajorsComponentsWrapper;
using System.Windows.Markup;
using System.Xaml;
using Color = System.Windows.Media.Color;
using WindowManager = FrameWork.Win32Utilities.WindowManager;
using Framework.UI.Video.Network;
using Components.UI.FileBrowsers;
using Components.UI.WindowedControls;
using Framework.UI.License;
using Framework.UI.Video.Adorners;
using Framework.UI.Video.Transitions;
using Framework.UI.WindowedControls;
using FrameWork.Data;
using FrameWork.Versions.CLR;
using Utilities.ProtocolBuffers.PropertyDictionaryProtocol;
using Components.UI.Ext;
using Components.UI.Publishing;
using Framework.Publishing.PropertyServices.Persistent;
using Components.UI.Services.Interfaces;
using Components.UI.AudioMixer;

namespace Modules.UI
{
    /// <summary>
    /// Interaction logic for TCHDLive.xaml
    /// </summary>
    public partial class TCHDLive : IShortcutProvider, Components.UI.CG.ITitleEditOwner, ITCHDLiveService
    {
        #region Request and Response Event Handler

        /// <summary>
        /// Builds a "grab_still" shortcut whose "sources" value names the bus or column to grab
        /// from. The first matching rule wins: following program, following preview, DDR, frame
        /// buffer, M/E, output source, and input as the fallback. Names are 1-based, so an input
        /// monitor with SwitcherIoIndex 2 sends "input3".
        /// </summary>
        private void OnRequestGrab(object sender, GrabArgs e)
        {
            // Requests from any sender other than an IsoMonitorLayout are ignored.
            var isoCtrl = sender as IsoMonitorLayout;
            if (isoCtrl == null) return;

            var scArgs = new ShortcutEventArgs { ShortcutName = "grab_still" };

            //following always wins over the "isoSource"
            //e.g. "follow program" should grab from program bus
            if (isoCtrl.IsoMonitorData.BusFollowing == IsoBus.Program)
            {
                scArgs.SetValue("sources", "program");
            }
            else if (isoCtrl.IsoMonitorData.BusFollowing == IsoBus.Preview)
            {
                scArgs.SetValue("sources", "preview");
            }
            else if (isoCtrl.IsoMonitorData.IsoType == IsoType.DDR) //from 7.1. DDR iso is now switcher-based
            {
                // DDR columns are sorted by ColumnIndex, so the number comes from the column's
                // position in this list, not from its raw index. For example, DDR columns at
                // indices 10 and 12 become "ddr1" and "ddr2".
                var ordered = from column in ColumnList.GetColumnList().GetColumnByType(ColumnType.DDR_10bit)
                              orderby column.ColumnIndex
                              select column;

                var ddr = ordered.ToList();
                var thisOne = ColumnList.GetColumnList().GetColumn(isoCtrl.SwitcherIoIndex);

                // If the monitor's column is not one of the DDR columns, "sources" is never set
                // and the shortcut fires without it.
                if (thisOne != null && ddr.Contains(thisOne))
                    scArgs.SetValue("sources", "ddr" + (ddr.IndexOf(thisOne) + 1));
            }
            else if (isoCtrl.IsoMonitorData.IsoType == IsoType.FrameBuffer)
            {
                // Frame buffers use the same ordinal scheme as DDRs and produce "framebufferN".
                var ordered = from column in ColumnList.GetColumnList().GetColumnByType(ColumnType.FB_10bit)
                              orderby column.ColumnIndex
                              select column;

                var fb = ordered.ToList();
                var thisOne = ColumnList.GetColumnList().GetColumn(isoCtrl.SwitcherIoIndex);

                if (thisOne != null && fb.Contains(thisOne))
                    scArgs.SetValue("sources", "framebuffer" + (fb.IndexOf(thisOne) + 1));
            }
            else if (isoCtrl.IsoMonitorData.IsoType == IsoType.MultiEffect)
            {
                Column thisOne = ColumnList.GetColumnList().GetColumn(isoCtrl.SwitcherIoIndex);
                int meIndex;
                // The M/E number is whatever follows the first character of the column Id. An Id
                // whose remainder is "2" gives "me2". If the remainder is not an integer, no
                // source is set.
                if (thisOne != null && Int32.TryParse(thisOne.Id.Remove(0, 1), out meIndex))
                    scArgs.SetValue("sources", "me" + meIndex);
            }
            else if (isoCtrl.IsoMonitorData.IsoSource == IsoSource.Output)
            {
                //follow m/e is only available on output buses, so this belongs after follow program/preview
                scArgs.SetValue("sources", "output" + (isoCtrl.IsoSourceIndex + 1));
            }
            else
            {
                scArgs.SetValue("sources", "input" + (isoCtrl.SwitcherIoIndex + 1));
            }

            //only used for stuff created from place_still event
            if (e.IsDontAddToRequested == true)
            {
                // The "addto" key is added only when the flag is true. Otherwise the key is
                // absent, not true.
                scArgs.SetValue("addto", false);
            }

            // The shortcut is looked up by name in the global registry, so whatever handles
            // "grab_still" receives these arguments.
            Shortcuts.GetShortcuts().TriggerShortcut(scArgs.ShortcutName, scArgs);
        }

        /// <summary>
        /// Before opening the panel, two-way binds the monitor's tracking and hotspot adjustment
        /// flags to the controls inside the shared config panel. A flag changed on either side is
        /// then seen on the other.
        /// </summary>
        private void OnRequestConfig(object sender, RequestIsoConfigArgs e)
        {
            var isoCtrl = sender as IsoMonitorLayout;
            if (isoCtrl == null) return;

            // If this is a mouse-click based request, then only the mouse-click
            // handler can be doing an adjustment. Otherwise, the handlers can
            // switch to adjust and back every time the mouse moves
            var trackingBinding = new Binding("IsAdjustingTracking");
            // Every monitor that requests config binds to the same tracker control instance.
            // Calling SetBinding again replaces that monitor's earlier binding on the property.
            trackingBinding.Source = TheConfigPanel.TrackerControl;
            trackingBinding.Mode = BindingMode.TwoWay;
            isoCtrl.SetBinding(IsoMonitorLayout.IsAdjustingTrackingProperty, trackingBinding);

            // If this is a mouse-click based request, then only the mouse-click
            // handler can be doing an adjustment. Otherwise, the handlers can
            // switch to adjust and back every time the mouse moves
            var hotspotsBinding = new Binding("IsAdjustingHotspots");
            hotspotsBinding.Source = TheConfigPanel.HotSpotsControl;
            hotspotsBinding.Mode = BindingMode.TwoWay;
            isoCtrl.SetBinding(IsoMonitorLayout.IsAdjustingHotspotsProperty, hotspotsBinding);

            // The column lookup can come back null. OpenConfigPanel then returns without opening
            // anything.
            Column Column = Switcher.TheColumnList.GetColumn(isoCtrl.SwitcherIoIndex);
            OpenConfigPanel(sender as FrameworkElement, Column, e.EatFirstMouseUp);
        }

        #endregion

        /// <summary>
        /// Requests that come from the switcher and from named groups never eat the first mouse-up.
        /// </summary>
        private void OpenInputConfig(Column col, FrameworkElement target)
        {
            OpenConfigPanel(target, col, false);
        }

        /// <summary>
        /// Opens the input config panel of the switcher input that the name names, beside the main window.
        /// </summary>
        private void ShowSwitcherGroupConfig(string switcherName)
        {
            // If the lookup returns null, OpenConfigPanel returns and no panel opens.
            OpenInputConfig(m_ColumnList.GetColumnById(switcherName), this);
        }

        /// <summary>
        /// Opens the output config panel beside the main window.
        /// </summary>
        private void ShowOutputConfigPanel()
        {
            OnRequestOutputConfig(this, EventArgs.Empty);
        }

        /// <summary>
        /// Opens the input config panel for a DSK's or a row's gear button, with the positioning its model edits.
        /// </summary>
        public void ShowConfigPanel(FrameworkElement target, object data, object column = null)
        {
            // OpenConfigPanel resets Positioning to null, so Positioning must be set after the
            // call. It is set only while the popup is open.
            OpenConfigPanel(target, column as Column, false);
            // An IDsk supplies its own Positioning and a RowOptionsModel supplies its Positioning.
            // Any other data object leaves Positioning null.
            if (TheConfigPopup.IsOpen)
                TheConfigPanel.Positioning = data is Components.UI.Switcher.Interfaces.Views.IDsk dsk ? dsk.Positioning : (data as RowOptionsModel)?.Positioning;
        }

        /// <summary>
        /// Populates the shared config panel from a column and opens it near the target. The
        /// dictionary decides which column types may open the panel and which IsoType the panel
        /// shows for each.
        /// </summary>
        private void OpenConfigPanel(FrameworkElement target, Column col, bool eatFirstMouseUp)
        {
            Dictionary<ColumnType, IsoType> dict = new Dictionary<ColumnType, IsoType>
            {
                {ColumnType.BLACK, IsoType.Default},
                {ColumnType.SWITCHER_INPUT, IsoType.Input},
                {ColumnType.DDR_10bit, IsoType.DDR},
                {ColumnType.OUTPUT_SWITCHER, IsoType.DDR},
                {ColumnType.ME, IsoType.MultiEffect},
                {ColumnType.FB_10bit, IsoType.FrameBuffer},
                {ColumnType.STILLS, IsoType.Still},
                {ColumnType.DDR_UC, IsoType.Still}
            };
            // A null column, or a column type not in the table, opens nothing.
            if (col == null || !dict.ContainsKey(col.Type)) return;

            // A ColumnIndex of -1 still passes this check, but the column must have a physical
            // input number.
            if (col == null || col.ColumnIndex < -1) return;
            if (col.SwitcherInputNumber == null) return;

            // Cleared on every open, so an alpha caption from a previously opened input does not
            // carry over.
            TheConfigPanel.SwitcherAlphaMatteText = string.Empty;

            // Launch the input config panel, and eat the first mouse event
            // as sometimes, it does not have focus yet and the mouse down gets
            // sent to the input config panel which closes it right away.
            if (eatFirstMouseUp) TheConfigPanel.EatAMouseUp();

            // The nullable physical input number indexes the list of external input controllers.
            // An out-of-range number leaves the panel with no controller.
            if (col.SwitcherInputNumber >= 0 && col.SwitcherInputNumber < m_ExtInputVideoSourceControllerList.Count)
            {
                TheConfigPanel.ExternalInputSourceController = m_ExtInputVideoSourceControllerList[(int)col.SwitcherInputNumber];

                // Check if the SDI Input has "Act As Alpha"
                if (TheConfigPanel.ExternalInputSourceController.HasActAsAlpha)
                {
                    // An input set to act as alpha is captioned with the name of the column just
                    // before it in the list. For example, a column at position 5 shows column 4's
                    // CustomLongName in the localized format. The column at position 0 has no
                    // predecessor and gets no caption.
                    int indexOfInput = m_ColumnList.IndexOf(col);
                    if (indexOfInput > 0 && indexOfInput < m_ColumnList.Count)
                    {
                        string inputToBeMattedID = m_ColumnList[indexOfInput - 1].CustomLongName;
                        string alphaCaptionLocalizationFormat = LocalizedString.GetStringResource("InputConfigPanel_Alpha_FormatString");
                        TheConfigPanel.SwitcherAlphaMatteText = string.Format(alphaCaptionLocalizationFormat, inputToBeMattedID);
                    }
                }
            }
            else
            {
                TheConfigPanel.ExternalInputSourceController = null;
            }

            // Column identity is set before the autocolor models, because the refresh at the end
            // reads the config assigned here.
            TheConfigPanel.Column = col;

            if (dict.ContainsKey(col.Type))
                TheConfigPanel.IsoType = dict[col.Type];
            else
                TheConfigPanel.IsoType = IsoType.None;
            TheConfigPanel.SwitcherIoName = col.Id;
            TheConfigPanel.SwitcherIoIndex = col.ColumnIndex;
            // This cast cannot see null, because a null physical input number returned earlier.
            TheConfigPanel.SwitcherPhysicalInputNumber = (int)col.SwitcherInputNumber;

            TheConfigPanel.Input = col.Input;
            // The autocolor config is indexed by ColumnIndex and is null when the index is out of
            // range, including -1. Config B and positioning are reset, so values from the
            // previously shown column are not kept.
            TheConfigPanel.InputAutoColorConfig = ((col.ColumnIndex < 0 || col.ColumnIndex >= ColumnList.AutoColorConfig.InputConfigs.Count) ? null : ColumnList.AutoColorConfig.InputConfigs[col.ColumnIndex]);
            TheConfigPanel.InputAutoColorConfigB = null;
            TheConfigPanel.Positioning = null;

            // A DDR column takes its configs from its source A and source B inputs. If source A is
            // null or negative, the ColumnIndex-based config set above stays in place. If source B
            // is null or negative, config B stays null.
            if (col.Type == ColumnType.DDR_10bit)
            {
                if (col.DdrSourceA != null && col.DdrSourceA >= 0)
                    TheConfigPanel.InputAutoColorConfig = ((col.DdrSourceA != null && col.DdrSourceA < ColumnList.AutoColorConfig.InputConfigs.Count && col.DdrSourceA >= 0)
                        ? ColumnList.AutoColorConfig.InputConfigs[(int)col.DdrSourceA]
                        : null);
                if (col.DdrSourceB != null && col.DdrSourceB >= 0)
                    TheConfigPanel.InputAutoColorConfigB = ((col.DdrSourceB != null && col.DdrSourceB < ColumnList.AutoColorConfig.InputConfigs.Count && col.DdrSourceB >= 0)
                        ? ColumnList.AutoColorConfig.InputConfigs[(int)col.DdrSourceB]
                        : null);
            }
            else
            {
                // Non-DDR columns recompute the same ColumnIndex-based config as above.
                TheConfigPanel.InputAutoColorConfig = ((col.ColumnIndex < 0 || col.ColumnIndex >= ColumnList.AutoColorConfig.InputConfigs.Count) ? null : ColumnList.AutoColorConfig.InputConfigs[col.ColumnIndex]);
            }

            // bug DMINT-392 when the input is opened the first time after the startup it can happen
            // that the model is not up to date - the event is not called - so we call it manually
            // after setting the models
            UpdateConfigPanelAutocolor(null, EventArgs.Empty);

            // The popup is anchored by a zero-size rectangle at the computed point. IsOpen is set
            // last, so the panel is fully populated before it shows.
            Point placement = DisplayManager.GetPlacementPointForPanel(target, TheConfigPanel, DisplayManager.PanelPlacement.BelowAbove_RightLeft);
            TheConfigPopup.PlacementRectangle = new Rect(placement.X, placement.Y, 0, 0);
            TheConfigPopup.IsOpen = true;
        }

        /// <summary>
        /// Copies the enabled, multicam and listen-only flags from the current autocolor config
        /// into the panel. When the config is null, the panel's previous flag values are left
        /// untouched.
        /// </summary>
        protected void UpdateConfigPanelAutocolor(object sender, EventArgs e)
        {
            if (TheConfigPanel.InputAutoColorConfig != null)
            {
                TheConfigPanel.AutoColorIsEnabled = TheConfigPanel.InputAutoColorConfig.IsEnabled;
                TheConfigPanel.AutoColorIsMulticam = TheConfigPanel.InputAutoColorConfig.Multicam;
                TheConfigPanel.AutoColorIsListenOnly = TheConfigPanel.InputAutoColorConfig.IsListenOnly;
            }
        }

        /// <summary>
        /// The context menu is skipped only when the setting is exactly "false". It is created
        /// once, from the resources of the first monitor that loads, and the same instance is
        /// shared with the multiview monitors.
        /// </summary>
        private void OnMainIsoMonitorLoaded(object sender, EventArgs e)
        {
            if (!Access.Setting("/features/has_iso_context_menu").Equals("false"))
            {
                if (m_IsoContextMenu == null)
                {
                    m_IsoContextMenu =
                        (sender as IsoMonitorLayout).FindResource("MonitorContextMenu") as IsoContextMenu;
                    m_IsoContextMenu.Crosspoints = _CrosspointModel;
                }

                (sender as IsoMonitorLayout).IdleContextMenu = m_IsoContextMenu;
            }

            // Each output row with an OutputIndex is pushed into the new monitor's routing and its
            // OpenGL preview. Rows whose OutputIndex is null are skipped.
            foreach (var outRow in TheOutputConfigPanel.Rows)
                if (outRow.OutputIndex != null)
                {
                    (sender as IsoMonitorLayout).ProcessOutputChanged(outRow.OutputIndex.Value,
                                                                      TheOutputConfigPanel.GetVideoSource(outRow));
                    ProcessOutputsForOpenGlPreview(outRow, (sender as IsoMonitorLayout).OpenGLPreview);
                }

            // The simulated input update runs last, after the workspace knows about the monitor.
            interfaceWorkspace.OnIsoMonitorInitialized(sender, e);
            // To make sure that TcUI restarted and then TCXD restarted, the effect of the simulated SDI input remains.
            UpdateIsoMonitors(new SimulatedInputNumChangedEventArgs(0));
        }

        /// <summary>
        /// Same setup as the main monitor, except the owning multiview workspace is found by
        /// walking up the visual tree.
        /// </summary>
        private void OnMultiviewIsoMonitorLoaded(object sender, EventArgs e)
        {
            if (!Access.Setting("/features/has_iso_context_menu").Equals("false"))
            {
                if (m_IsoContextMenu == null)
                {
                    m_IsoContextMenu =
                        (sender as IsoMonitorLayout).FindResource("MonitorContextMenu") as IsoContextMenu;
                    m_IsoContextMenu.Crosspoints = _CrosspointModel;
                }
                (sender as IsoMonitorLayout).IdleContextMenu = m_IsoContextMenu;
            }

            foreach (var outRow in TheOutputConfigPanel.Rows)
                if (outRow.OutputIndex != null)
                {
                    (sender as IsoMonitorLayout).ProcessOutputChanged(outRow.OutputIndex.Value,
                                                                      TheOutputConfigPanel.GetVideoSource(outRow));
                    ProcessOutputsForOpenGlPreview(outRow, (sender as IsoMonitorLayout).OpenGLPreview);
                }

            // Walks up the visual parents. At each element whose type is exactly ItemsControl
            // (subclasses do not match), it looks for a multiview workspace whose Container is
            // that element. The first match ends the walk. If nothing matches, no workspace is
            // notified.
            DependencyObject p = sender as DependencyObject;
            WorkspaceManager thisWorkspace = null;
            while (p != null)
            {
                if (p.GetType() == typeof(ItemsControl))
                {
                    thisWorkspace = multiviewWorkspaces
                                    .Where(ws => ws.Container == p as ItemsControl)
                                    .FirstOrDefault();
                    if (thisWorkspace != null) break;
                }

                p = VisualTreeHelper.GetParent(p);
            }

            if (thisWorkspace != null)
                thisWorkspace.OnIsoMonitorInitialized(sender, e);
        }
        /// <summary>
        /// The case display monitor gets the output routing but no context menu and no OpenGL
        /// preview. It also registers itself as the output config panel's CaseDisplayIso.
        /// </summary>
        private void OnCaseDisplayMonitorLoaded(object sender, EventArgs e)
        {
            foreach (var outRow in TheOutputConfigPanel.Rows)
                if (outRow.OutputIndex != null)
                    (sender as IsoMonitorLayout).ProcessOutputChanged(outRow.OutputIndex.Value, TheOutputConfigPanel.GetVideoSource(outRow));

            caseDisplayWorkspace.OnIsoMonitorInitialized(sender, e);

            TheOutputConfigPanel.CaseDisplayIso = sender as IsoMonitorLayout;
        }

        private void SwitcherLoadedEvent(object sender, EventArgs e)
        {
            OnSwitcherLoaded();
        }

        private void OnSwitcherRequestInputConfig(object sender, ColumnEventArgs e)
        {
            OpenInputConfig(e.Column, sender as FrameworkElement);
        }

        /// <summary>
        /// Runs on the UI thread at Normal priority. When neither the primary nor the secondary
        /// display is attached, the main grid and the three multiview grids are collapsed, and
        /// CaseDisplayContainer is left as it is. Otherwise the layout is rebuilt for the current
        /// windowed mode.
        /// </summary>
        public void AdjustDisplaySettings()
        {
            ControlsHelper.InvokeIfRequired(this, () =>
            {
                if (this.TCXDLiveTab.HorizontalAlignment != HorizontalAlignment.Stretch || this.TCXDLiveTab.VerticalAlignment != VerticalAlignment.Stretch)
                {
                    this.TCXDLiveTab.HorizontalAlignment = HorizontalAlignment.Stretch;
                    this.TCXDLiveTab.VerticalAlignment = VerticalAlignment.Stretch;
                }

                if (!DisplayManager.PrimaryDisplay.IsAttached && !DisplayManager.SecondaryDisplay.IsAttached)
                {
                    this.TCXDLiveTab.Visibility = Visibility.Collapsed;
                    this.MultiviewContainer.Visibility = Visibility.Collapsed;
                    this.MultiviewOutContainer2.Visibility = Visibility.Collapsed;
                    this.MultiviewOutContainer3.Visibility = Visibility.Collapsed;
                }
                else SetTCXDLiveTab(m_WindowedMode);
            }, DispatcherPriority.Normal);
        }

        /// <summary>
        /// Creates the auto-play processor once and hands it to the top bar. The HLC100 variant
        /// takes its DDR switch targets from the config panel's ListOfDDRHLC. The other variant
        /// takes them from each DDR list entry's Ddr.
        /// </summary>
        private void CreateProcessAutoPlayIfNecessary()
        {
            if (processAutoPlay == null)
            {
                processAutoPlay = this._isHLC100
                                      ? new ProcessAutoPlay(m_LowerTabPane.DdrList.Select(data => data.Action), AudioMixer,
                                                            TheConfigPanel.ListOfDDRHLC.Select(data => (IDDRSwitchedOnOffMain)data),
                                                            Switcher.ListOfTheSwitcherViewModels.Cast<ISwitcherViewModel>().ToList(), m_LowerTabPane,
                                                            _TcModel.NetoutHwInputs)
                                      : new ProcessAutoPlay(m_LowerTabPane.DdrList.Select(data => data.Action), AudioMixer,
                                                            m_LowerTabPane.DdrList.Select(data => data.Ddr),
                                                            Switcher.ListOfTheSwitcherViewModels.Cast<ISwitcherViewModel>().ToList(), m_LowerTabPane,
                                                            _TcModel.NetoutHwInputs);

                TopBarControl.ProcAutoPlay = processAutoPlay;
            }
        }

        /// <summary>
        /// allDisplays and allGrids are parallel arrays: the grid at index i shows on the display
        /// at index i. Multiview slots with no display hold null.
        /// </summary>
        private void SetTCXDLiveTab(bool windowed)
        {
            WindowState = WindowState.Normal;
            WindowStartupLocation = WindowStartupLocation.Manual;

            var caseDisplay = DisplayManager.AttachedDisplays
                            .Where(disp => disp.IsCaseDisplay())
                            .FirstOrDefault();
            Display[] allDisplays = {
                                DisplayManager.PrimaryDisplay,
                                DisplayManager.MultiviewDisplays.Count > 0 ? DisplayManager.MultiviewDisplays[0] : null,
                                DisplayManager.MultiviewDisplays.Count > 1 ? DisplayManager.MultiviewDisplays[1] : null,
                                DisplayManager.MultiviewDisplays.Count > 2 ? DisplayManager.MultiviewDisplays[2] : null,
                                caseDisplay
            };
            Grid[] allGrids = { TCXDLiveTab, MultiviewContainer, MultiviewOutContainer2, MultiviewOutContainer3, CaseDisplayContainer };

            //UI grid columns are ordered by display left edge
            var allColumns = allDisplays.OrderBy(disp => disp == null ? Double.MinValue : disp.CurrentDisplayMode.Left).ToList();
            //UI grid rows are ordered by display top edge
            var rows = allDisplays.OrderBy(disp => disp == null ? Double.MinValue : disp.CurrentDisplayMode.Top).ToList();
            //Final width is determined by the rightmost edge
            var widthEdges = allDisplays.OrderBy(disp => disp == null ? Double.MinValue : disp.CurrentDisplayMode.Left + disp.CurrentDisplayMode.Width).ToList();
            //Final height is determined by the bottom-most edge
            var heightEdges = allDisplays.OrderBy(disp => disp == null ? Double.MinValue : disp.CurrentDisplayMode.Top + disp.CurrentDisplayMode.Height).ToList();
            allColumns.RemoveAll(item => item == null);
            rows.RemoveAll(item => item == null);
            widthEdges.RemoveAll(item => item == null);
            heightEdges.RemoveAll(item => item == null);

            if (windowed)
            {
                // In windowed mode only the main grid is shown, filling the window. The other four
                // grids are hidden, not collapsed.
                allGrids[0].Visibility = Visibility.Visible;
                allGrids[0].Margin = new Thickness(0);
                allGrids[0].Width = Width;
                allGrids[0].Height = Height;
                for (int i = 1; i < allGrids.Count(); i++)
                {
                    allGrids[i].Visibility = Visibility.Hidden;
                }
            }
            else
            {
                //We're using the same scaling for both X and Y
                //That scale gets applied to the edges that we got, considering
                //the leftmost edge is the zeroeth
                double dpiCorrection = allColumns[0].GetDPI() / 100f;
                var xOffset = allColumns[0].CurrentDisplayMode.Left;
                var yOffset = rows[0].CurrentDisplayMode.Top;
                // The total width is the left edge of the display with the rightmost edge, plus
                // its scaled width, minus the leftmost left edge. For example, Left 0 plus a
                // display at Left 1920, Width 1920, scale 1 gives 3840.
                var totalWidth = widthEdges.Last().CurrentDisplayMode.Left + (widthEdges.Last().CurrentDisplayMode.Width / dpiCorrection) - xOffset;
                var totalHeight = heightEdges.Last().CurrentDisplayMode.Top + (heightEdges.Last().CurrentDisplayMode.Height / dpiCorrection) - yOffset;

                // When a parent window handle exists, that parent is moved and sized instead of
                // this window's own bounds.
                var tcxdHandle = GetParentHwnd();
                if (tcxdHandle == IntPtr.Zero)
                {
                    Left = xOffset;
                    Top = yOffset;
                    Width = totalWidth;
                    Height = totalHeight;
                }
                else
                {
                    //TCXD fails to update child HWND position correctly, so we do it manually
                    WindowManager.SetWindowPos(tcxdHandle, 0, xOffset, yOffset, (int)totalWidth, (int)totalHeight, 0);
                }

                // Displays that are missing or detached collapse their grid. Attached ones are
                // placed in the grid column given by their left-edge order.
                for (int i = 0; i < allDisplays.Count(); i++)
                {
                    //This display is not plugged-in, so we won't do anything
                    if (allDisplays[i] == null || allDisplays[i].IsAttached == false)
                        allGrids[i].Visibility = Visibility.Collapsed;
                    else
                    {
                        Grid.SetColumn(allGrids[i], allColumns.IndexOf(allDisplays[i]));
                        allGrids[i].Visibility = Visibility.Visible;
                        allGrids[i].VerticalAlignment = VerticalAlignment.Top;
                        allGrids[i].HorizontalAlignment = HorizontalAlignment.Left;
                        var marginToSet = new Thickness(0);
                        // The top margin is the display's offset from the topmost display, scaled
                        // by this display's own DPI.
                        marginToSet.Top = (allDisplays[i].CurrentDisplayMode.Top - yOffset) / (allDisplays[i].GetDPI() / 100f);
                        double diff = 0;
                        // Despite its name, rowIndex is the display's position in left-edge order.
                        // The loop finds the nearest attached display to its left.
                        int rowIndex = allColumns.IndexOf(allDisplays[i]);
                        if (rowIndex > 0)
                        {
                            Display prev = null;
                            for (int j = rowIndex - 1; j >= 0; j--)
                            {
                                if (allColumns[j] != null && allColumns[j].IsAttached)
                                {
                                    prev = allColumns[j];
                                    break;
                                }
                            }

                            // The left margin is the unscaled gap between the previous display's
                            // right edge and this display's left edge. For example, a previous
                            // display at Left 0, Width 1920 and this one at Left 2000 give 80.
                            if (prev != null)
                                diff = allColumns[rowIndex].CurrentDisplayMode.Left - (prev.CurrentDisplayMode.Left + prev.CurrentDisplayMode.Width);
                        }
                        var thisWidth = allDisplays[i].CurrentDisplayMode.Width / (allDisplays[i].GetDPI() / 100f);
                        var thisHeight = allDisplays[i].CurrentDisplayMode.Height / (allDisplays[i].GetDPI() / 100f);
                        marginToSet.Left = diff;
                        allGrids[i].Margin = marginToSet;
                        // When the grid already has this size, 0.01 is added, so every call
                        // assigns a value that differs from the current one.
                        allGrids[i].Width = (allGrids[i].Width == thisWidth) ? thisWidth + 0.01 : thisWidth;
                        allGrids[i].Height = (allGrids[i].Height == thisHeight) ? thisHeight + 0.01 : thisHeight;
                    }
                }
            }

            // Runs in both windowed and full-screen modes.
            ProcessMonitorsSizeChange();
        }

        /// <summary>
        /// The service entry point accepts any object and ignores anything that is not an
        /// OpenGLPreview.
        /// </summary>
        void ITCHDLiveService.RemovePreviewFromOpenGL(object preview)
        {
            if(preview as OpenGLPreview == null) return;
            this.RemovePreviewFromOpenGL(preview as OpenGLPreview);
        }

        public void RemovePreviewFromOpenGL(OpenGLPreview prevControl)
        {
            // A preview's index in m_PreviewRECTS is the same as its index in the DisplaySettings
            // "Windows" list, so it is removed from both at that index. Every remaining preview
            // then reruns HandleVideoSelection, because the entries after it have moved down by
            // one.
            int ind = m_PreviewRECTS.IndexOf(prevControl);
            if (ind >= 0)
            {
                m_PreviewRECTS.Remove(prevControl);
                _TcModel.DisplaySettings.RemoveFromList(ind, "Windows");
                for (int i = 0; i < m_PreviewRECTS.Count; i++)
                {
                    m_PreviewRECTS[i].HandleVideoSelection();
                }

            }
            // The video source is cleared even when the preview was not in the list.
            prevControl.VideoSource = null;
        }

        /// <summary>
        /// Like the remove path, objects that are not an OpenGLPreview are ignored.
        /// </summary>
        void ITCHDLiveService.AttachPreviewToOpenGL(object preview)
        {
            if(preview as OpenGLPreview == null) return;
            this.AttachPreviewToOpenGL(preview as OpenGLPreview);
        }
    }
}
