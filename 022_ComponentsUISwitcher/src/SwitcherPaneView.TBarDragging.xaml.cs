/*
 * Turns vertical mouse drags on the main T-bar into transition positions for a background T-bar
 * and four DSK-key T-bars, and also lays out the PreViz controls and builds the macro-logging
 * shortcut list. A left press stores an origin. Once a move strays more than 3 units from it, the
 * T-bar captures the mouse, Tbar_GotMouseCapture reads the overlay directions and PrepareTBar
 * loads delegation and starting positions. Each later move becomes a delta that SetTBarValue
 * applies to the delegated bars, with the first delegate leading, the others following, and all
 * clamped to 0..1. Losing capture clears the drag state and defers the preset save.
 */
using Components.UI.Services.Interfaces.Constants;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

using System.Windows.Threading;
using System.Windows.Controls.Primitives;

namespace Components.UI.Switcher
{
    using Components.UI.Config;
    using Components.UI.Config.Interfaces;
    using Components.UI.Controls;
    using Components.UI.FileBrowsers;
    using Components.UI.Services;
    using Components.UI.Services.Interfaces.Entities;
    using Components.UI.Shortcuts;
    using Shortcuts = Components.UI.Shortcuts;
    using Components.UI.Switcher.Interfaces.Constants;
    using Components.UI.Switcher.Interfaces.Views;
    using Components.UI.LiveSetControls;
    using Components.UI.Switcher.Models;
    using Components.UI.Switcher.ViewModels;
    using Framework.Versions.Interfaces.Entities;
    using Components.UI.Switcher.Interfaces.CommandClasses;
    using Framework.UI.Localization;
    using Components.UI.Shortcuts.Constants;

    public sealed partial class SwitcherPaneView : BaseSwitcherPaneView, ISwitcherView, ISwitcherPaneShortCuts, IVirtualInput, ISwticherViewPane
    {
        /// <summary>
        /// Shift plus a left double-click calls LiveSetTBarCut with the outgoing simulated input
        /// and zeros for the numeric arguments. Any other click does nothing, and so does any click
        /// made before the view model exists.
        /// </summary>
        private void Zoom_Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (m_ViewModel == null)
            {
                return;
            }

            // Either Shift key counts. A ClickCount of 2 means this press is the second of a
            // double-click, so a single Shift-click passes through.
            if ((Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
                && e.LeftButton == MouseButtonState.Pressed && e.ClickCount == 2)
            {
                m_ViewModel.LiveSetTBarCut(m_ViewModel.TheSwitcherPaneData.OutSimInpData, 0, 0, 0);
            }
        }

        private void Main_TBar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The press only records an origin relative to the sender. Capture is taken later, in
            // Tbar_PreviewMouseMove, once the pointer has moved more than 3 units from this point,
            // so a plain click never starts a drag.
            m_mouseDownLocation = e.GetPosition((FrameworkElement)sender);
        }

        private void Main_TBar_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Only a release while this T-bar is the element registered with MouseCaptureHandler
            // ends a drag; a click that never moved far enough leaves capture alone.
            if (Main_TBar != null
                && MouseCaptureHandler.GetCapturedElement() == Main_TBar)
            {
                StopDragging();
            }
        }

        private void Main_TBar_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The right button ends a drag only while _convinceRightHandThatItsTheLeftHand is set.
            // The same flag lets Tbar_PreviewMouseMove treat a held right button as dragging, and
            // it is cleared when capture is lost.
            if (_convinceRightHandThatItsTheLeftHand)
            {
                StopDragging();
            }
        }

        private void StartDragging(Point location)
        {
            // The origin moves to the point where the threshold was crossed, so the first delta is
            // measured from here and the 3-unit threshold movement is not applied as a jump.
            m_mouseDownLocation = location;
            // With WPF mouse capture, moves and the button release keep reaching the T-bar even
            // after the pointer leaves it.
            Main_TBar.CaptureMouse();
        }

        private void StopDragging()
        {
            // Clearing the origin stops Tbar_PreviewMouseMove from applying any further deltas.
            m_mouseDownLocation = null;
            Main_TBar.ReleaseMouseCapture();
        }

        private void Tbar_GotMouseCapture(Object sender, MouseEventArgs e)
        {
            e.Handled = false;

            if (m_ViewModel != null)
            {
                m_ViewModel.TheSwitcherPaneData.bDragModeEnabled = true;

                // Main_TBar_MouseLeftButtonUp and Tbar_PreviewMouseMove compare against this
                // registered element to tell whether a drag is in progress.
                MouseCaptureHandler.SetCapturedElement(Main_TBar);

                int arrayIndex = -1;
                // OverlayDsks is followed by one null entry, and arrayIndex starts at -1 so the
                // first pass writes slot 0. With four overlays, slots 0-3 take their own prefixes
                // and slot 4 takes the ftb name, so _overlayDirections must hold one more slot
                // than OverlayDsks has items.
                foreach (var item in OverlayDsks.Concat(new IDsk[1]))
                {
                    arrayIndex++;

                    // For a switcher named "me1" and an overlay prefix "dsk1", the state key is
                    // "me1_dsk1_direction"; the null entry gives "me1_ftb_direction".
                    string scname = string.Format("{0}_{1}", m_ViewModel.SwitcherName, item != null ? item.ShortcutPrefix + "_direction" : "ftb_direction");

                    object direction = m_ShortCuts.GetState(scname);
                    // A missing or non-int state leaves that slot's direction from an earlier drag
                    // in place.
                    if (direction is int)
                    {
                        _overlayDirections[arrayIndex] = (int)direction;
                    }
                }

                // PrepareTBar reads _overlayDirections, so it must run after this loop has
                // refreshed them.
                PrepareTBar();
            }
        }

        /// <summary>
        /// Clearing the registered element and the origin here, not only in StopDragging, leaves
        /// Tbar_PreviewMouseMove with no drag to continue, whichever way capture ended.
        /// </summary>
        private void Tbar_LostMouseCapture(Object sender, MouseEventArgs e)
        {
            e.Handled = true;

            if (m_ViewModel != null)
            {
                m_ViewModel.TheSwitcherPaneData.bDragModeEnabled = false;
                Main_TBar.Cursor = Cursors.SizeNS;

                MouseCaptureHandler.SetCapturedElement(null);
                m_mouseDownLocation = null;

                // First() requires DSKs to have at least one entry; the DSK-mode finishing step
                // runs only when that first entry is delegated.
                if (m_ViewModel.TheSwitcherPaneData.DSKs.First().IsDelegated)
                {
                    // SetTBarForBCKD sends 0.999 while the background bar sits at 1.0. In DSK
                    // mode, a drag that ends at the top therefore sends the exact 1.0 here, after
                    // OnManualTBar. It must read position 0 before the entries are reset below.
                    if (SwitcherPaneMode == Interfaces.Constants.SwitcherConfigurationMode.Dsk
                        && _tBarsPosition.Count > 0 && _tBarsPosition[0].TBarPosition == 1.0)
                    {
                        m_ViewModel.OnManualTBar();
                        m_ShortCuts.TriggerShortcut(m_ViewModel.TheSwitcherPaneData.SwitcherName + "_background_value",
                            _tBarsPosition[0].TBarPosition);
                    }
                    else
                    {
                        double value = Main_TBar.Value;
                    }
                }

                if (_tBarsPosition != null && _tBarsPosition.Count > 0)
                {
                    // Each entry is reset after the DSK-mode step has read it, so no per-drag
                    // values carry into the next drag, which PrepareTBar fills in again.
                    _tBarsPosition.ForEach((tbarsPos) =>
                    {
                        tbarsPos.Defaults();
                    });
                }

                DeferSaveToPreset();
                // With the flag cleared, a later right-button move or release is ignored until
                // something sets it again.
                _convinceRightHandThatItsTheLeftHand = false;
            }
        }

        /// <summary>
        /// Plain PageUp, PageDown, Up and Down presses are marked handled in the preview stage, so
        /// they never reach the T-bar's own key handling and cannot change its value. When only
        /// Shift or only Control is held, or the key is Shift or Ctrl itself, the event passes
        /// through untouched.
        /// </summary>
        private void Tbar_PreviewKeyDown(Object sender, KeyEventArgs e)
        {
            if (e.KeyboardDevice.Modifiers == ModifierKeys.Shift
                || e.KeyboardDevice.Modifiers == ModifierKeys.Control
                || e.Key == Key.LeftShift
                || e.Key == Key.RightShift
                || e.Key == Key.LeftCtrl
                || e.Key == Key.RightCtrl)
                return;

            if (e.Key == Key.PageDown || e.Key == Key.PageUp)
                e.Handled = true;

            if (e.Key == Key.Down || e.Key == Key.Up)
                e.Handled = true;

            return;
        }

        private void Tbar_PreviewKeyUp(Object sender, KeyEventArgs e)
        {
            if (e.KeyboardDevice.Modifiers == ModifierKeys.Shift
                || e.KeyboardDevice.Modifiers == ModifierKeys.Control
                || e.Key == Key.LeftShift
                || e.Key == Key.RightShift
                || e.Key == Key.LeftCtrl)
                return;

            if (e.Key != Key.F10)
            {
                return;
            }
        }

        private void Tbar_PreviewMouseDoubleClick(Object sender, MouseButtonEventArgs e)
        {
        }

        private void Tbar_PreviewMouseMove(Object sender, MouseEventArgs e)
        {
            // Marking every move handled keeps the control from reacting to moves itself. Each
            // move either starts a drag, applies one step of a drag, or restores the cursor.
            e.Handled = true;

            //dragging
            bool leftButtonPressed = MouseButtonState.Pressed == e.LeftButton;
            // A held right button drives the bar only while _convinceRightHandThatItsTheLeftHand
            // is set.
            bool rightButtonPressed = _convinceRightHandThatItsTheLeftHand && (MouseButtonState.Pressed == e.RightButton);

            // True when no element is registered as captured and the left button is down; together
            // with dragging below, it decides when a drag begins.
            bool dragLimitReached = MouseCaptureHandler.GetCapturedElement() == null && leftButtonPressed && Main_TBar != null;

            // Either axis counts. With an origin of (10, 50) and the pointer at (12, 54), |50 -
            // 54| = 4 exceeds 3, so dragging is true; at (12, 52) neither difference exceeds 3 and
            // nothing starts.
            var dragging = m_mouseDownLocation != null && (3 < Math.Abs(m_mouseDownLocation.Value.X - e.GetPosition(Main_TBar).X)
                                           || 3 < Math.Abs(m_mouseDownLocation.Value.Y - e.GetPosition(Main_TBar).Y)) ? true : false;
            if (dragLimitReached && dragging)
            {
                // Returning here means the move that crosses the threshold only takes capture and
                // changes no value.
                StartDragging(e.GetPosition(Main_TBar));
                return;
            }

            bool mouseIsOverTheCapturedElement = MouseCaptureHandler.GetCapturedElement() == Main_TBar && leftButtonPressed && Main_TBar != null;

            // The origin check also covers the case where StopDragging or capture loss cleared it
            // between moves.
            if ((mouseIsOverTheCapturedElement || rightButtonPressed) && m_mouseDownLocation != null)
            {
                bool isSnap = (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl) || Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift));
                Point p = e.GetPosition(Main_TBar);
                double movement = 0.0;

                // Only vertical movement counts. WPF Y grows downward, so dragging down gives a
                // positive movement, and a move with no vertical change returns before anything is
                // sent.
                movement = p.Y - m_mouseDownLocation.Value.Y;
                if (movement == 0) return;

                double deltaPositionToSet = 0.0;
                // The drag is spread over several bar heights. With MediaPane 0 the factor is 3,
                // so a 30-unit move on a 100-unit-tall bar with range 0..1 gives 30 / (100 * 3) *
                // 1 = 0.1. Otherwise the factor is 2 and the same move gives 0.15.
                int factor = Switcher.MediaPane == 0 ? 3 : 2;
                deltaPositionToSet = (movement / (Main_TBar.ActualHeight * factor)) * (Main_TBar.Maximum - Main_TBar.Minimum);

                //For LiveSet Macro logging
                m_ShortCuts.TriggerShortcut(Shortcuts.Delegate.SWITCHER_BEGIN_CHANGES, new ShortcutEventArgs());

                // SetTBarValue applies this delta to the delegated bars and sends their new
                // values.
                SetTBarValue(deltaPositionToSet);

                //For LiveSet Macro logging
                m_ShortCuts.TriggerShortcut(Shortcuts.Delegate.SWITCHER_FINISH_CHANGES, new ShortcutEventArgs());

                // When the view is no longer connected to a presentation source, the drag is
                // stopped rather than continued.
                if (PresentationSource.FromVisual(this) == null)
                {
                    StopDragging();
                    return;
                }
                else
                {
                    // Moving the origin to the current point makes each delta incremental: moves
                    // from Y 50 to 56 to 60 give 6 then 4, not 6 then 10.
                    m_mouseDownLocation = e.GetPosition((FrameworkElement)sender);
                }
            }
            else if (Main_TBar.Cursor != Cursors.SizeNS)
            {
                // Outside a drag the cursor is kept at the vertical-resize arrow, which capture
                // loss also restores.
                Main_TBar.Cursor = Cursors.SizeNS;
            }
        }

        /// <summary>
        /// Refreshes the entries before a drag and indexes 0-4, so _tBarsPosition needs at least
        /// five entries: index 0 is the background bar and 1-4 are the DSK keys. Membership tests
        /// use Contains on the piped delegate string, so they match any substring of it.
        /// </summary>
        private void PrepareTBar()
        {
            _tBarsPosition.ForEach((tbarsPos) =>
            {
                tbarsPos.Defaults();
            });

            string allDelegates = m_ViewModel.GetPipedSelectedDelegates();
            string delegatedAndLastDelegate = m_ViewModel.GetLastSelectedTransDelegate();

            // When the background bar is delegated it always leads. It becomes the first delegate
            // with direction 1, and its incoming position becomes the leader position that the DSK
            // followers compare against.
            if (allDelegates.Contains(_tBarsPosition[0].TBarName))
            {
                _tBarsPosition[0].Is1stDelegated = true;
                _tBarsPosition[0].IsDelegated = true;
                _tBarsPosition[0].Direction = 1;
                TBarInfo.Get1stDelegatedDirection = 1;
                _tBarsPosition[0].IsTBarPositionEqualTo1stDelegated = null;
                _tBarsPosition[0].IsLastDelegate = delegatedAndLastDelegate.Contains(_tBarsPosition[0].TBarName);
                _tBarsPosition[0].TBarPosition = m_ViewModel.TheSwitcherPaneData.IncSimInpData.BKGDTBarPositionDbl.Value;
                TBarInfo.TBarPositionFor1stDelegate = _tBarsPosition[0].TBarPosition;
            }

            if (allDelegates.Contains(_tBarsPosition[1].TBarName))
            {
                PrepareTBarForDskKey(1);
            }

            if (allDelegates.Contains(_tBarsPosition[2].TBarName))
            {
                PrepareTBarForDskKey(2);
            }

            if (allDelegates.Contains(_tBarsPosition[3].TBarName))
            {
                PrepareTBarForDskKey(3);
            }

            if (allDelegates.Contains(_tBarsPosition[4].TBarName))
            {
                PrepareTBarForDskKey(4);
            }
        }

        /// <summary>
        /// Loads one DSK key's entry. When this key is the first delegate, it publishes its
        /// position and direction as the leader's. Otherwise it records whether it starts at
        /// exactly the leader's position, which later makes it track the leader.
        /// </summary>
        void PrepareTBarForDskKey(int DskKeyIndex)
        {
            string firstDelegate = m_ViewModel.GetFirstSelectedTransDelegate();
            string delegatedAndLastDelegate = m_ViewModel.GetLastSelectedTransDelegate();

            _tBarsPosition[DskKeyIndex].Is1stDelegated = firstDelegate.Contains(_tBarsPosition[DskKeyIndex].TBarName);
            _tBarsPosition[DskKeyIndex].IsDelegated = true;
            _tBarsPosition[DskKeyIndex].IsLastDelegate = delegatedAndLastDelegate.Contains(_tBarsPosition[DskKeyIndex].TBarName);
            // _overlayDirections is offset by one: DSK key 1 uses slot 0 and DSK key 4 uses slot
            // 3.
            _tBarsPosition[DskKeyIndex].Direction = _overlayDirections[DskKeyIndex - 1];
            _tBarsPosition[DskKeyIndex].TBarPosition = m_ViewModel.TheSwitcherPaneData.IncSimInpData.GetDSKTBarPositionByIndex(DskKeyIndex);

            if (_tBarsPosition[DskKeyIndex].Is1stDelegated)
            {
                TBarInfo.TBarPositionFor1stDelegate = _tBarsPosition[DskKeyIndex].TBarPosition;
                TBarInfo.Get1stDelegatedDirection = _tBarsPosition[DskKeyIndex].Direction;
            }
            else
            {
                // Compared against the first delegate's position. When the first delegate has a
                // higher index, its position is read here, because no earlier call has set it yet.
                double? firstDelegatePosition = TBarInfo.TBarPositionFor1stDelegate;
                // If no later entry is the first delegate, the value already in TBarInfo is used,
                // as set earlier in this preparation by the background bar or a lower-index key
                // when one of them leads.
                for (int i = DskKeyIndex + 1; i < _tBarsPosition.Count; i++)
                {
                    if (firstDelegate.Contains(_tBarsPosition[i].TBarName))
                    {
                        firstDelegatePosition = m_ViewModel.TheSwitcherPaneData.IncSimInpData.GetDSKTBarPositionByIndex(i);
                        break;
                    }
                }
                // A null leader position gives false, and equality is exact, so positions 0.5 and
                // 0.5001 do not sync.
                _tBarsPosition[DskKeyIndex].IsTBarPositionEqualTo1stDelegated =
                    _tBarsPosition[DskKeyIndex].TBarPosition == firstDelegatePosition;
            }
        }

        private void SetTBarValue(double movement)
        {
            // Without entries or a leader position from PrepareTBar, a move changes nothing.
            if (_tBarsPosition == null || _tBarsPosition.Count == 0 || !TBarInfo.TBarPositionFor1stDelegate.HasValue)
                return;

            // Bars update in index order. A follower with a lower index than the leader therefore
            // reads the leader's position and the shared limit flag as the previous move left
            // them.
            if (_tBarsPosition[0].IsDelegated)
            {
                SetTBarForBCKD(movement);
            }

            if (_tBarsPosition[1].IsDelegated)
            {
                SetTBarForDskKey(1, movement);
            }

            if (_tBarsPosition[2].IsDelegated)
            {
                SetTBarForDskKey(2, movement);
            }

            if (_tBarsPosition[3].IsDelegated)
            {
                SetTBarForDskKey(3, movement);
            }

            if (_tBarsPosition[4].IsDelegated)
            {
                SetTBarForDskKey(4, movement);
            }
        }

        /// <summary>
        /// Limit flags have three states: null while the bar moves inside the range, false on the
        /// move that reaches 0 or 1, and true after that. Once the shared TBarInfo flag is true,
        /// further moves past the limit return before anything is sent.
        /// </summary>
        private void SetTBarForBCKD(double movement)
        {
            // The top snaps slightly early: 0.95 + 0.0495 = 0.9995 exceeds 0.999 and becomes 1.0.
            // The bottom snaps only below 0.0.
            if (_tBarsPosition[0].TBarPosition + movement > 0.999)
            {
                _tBarsPosition[0].TBarPosition = 1.0;

                if (TBarInfo.Has1stDelegateReachedLimit.HasValue)
                {
                    if (TBarInfo.Has1stDelegateReachedLimit == true)
                    {
                        return;
                    }
                }

                // On first reaching a limit both flags become false, so this move still grabs the
                // bar and sends the clamped value.
                TBarInfo.Has1stDelegateReachedLimit = false;
                _tBarsPosition[0].HasReachedLimit = false;
            }
            else if (_tBarsPosition[0].TBarPosition + movement < 0.0)
            {
                _tBarsPosition[0].TBarPosition = 0.0;

                if (TBarInfo.Has1stDelegateReachedLimit.HasValue)
                {
                    if (TBarInfo.Has1stDelegateReachedLimit == true)
                    {
                        return;
                    }
                }

                TBarInfo.Has1stDelegateReachedLimit = false;
                _tBarsPosition[0].HasReachedLimit = false;
            }
            else
            {
                // Moving back inside the range sets both flags to null, so the bar can hit a limit
                // again later.
                _tBarsPosition[0].TBarPosition += movement;
                TBarInfo.Has1stDelegateReachedLimit = null;
                _tBarsPosition[0].HasReachedLimit = null;
            }
            TBarInfo.TBarPositionFor1stDelegate = _tBarsPosition[0].TBarPosition;

            if (_tBarsPosition[0].HasReachedLimit.HasValue)
            {
                if (_tBarsPosition[0].HasReachedLimit == false)
                {
                    _tBarsPosition[0].HasReachedLimit = true;
                }
            }

            // The shared list is cleared first, so GrabTbar receives only this bar's name.
            _grabTBarList.Clear();
            _grabTBarList.Add(_tBarsPosition[0].TBarName);
            m_ViewModel.GrabTbar(_grabTBarList);

            if (SwitcherPaneMode == Interfaces.Constants.SwitcherConfigurationMode.LiveSet)
            {
                // In LiveSet mode the position goes to the first LiveSet entry's
                // TransitionPosition, and no background-value shortcut is triggered.
                m_ViewModel.TheSwitcherPaneData.LiveSet.First().TransitionPosition = _tBarsPosition[0].TBarPosition;
            }
            else if (_tBarsPosition[0].TBarPosition == 1.0)
            {
                // At the top the shortcut is sent 0.999 rather than 1.0. The exact 1.0 is sent
                // only by the DSK-mode step in Tbar_LostMouseCapture.
                m_ShortCuts.TriggerShortcut(m_ViewModel.TheSwitcherPaneData.SwitcherName + "_background_value", 0.999);
            }
            else if (_tBarsPosition[0].TBarPosition != 1.0)
            {
                m_ShortCuts.TriggerShortcut(m_ViewModel.TheSwitcherPaneData.SwitcherName + "_background_value", _tBarsPosition[0].TBarPosition);
            }

            // Only the last delegate raises the shared flag from false to true. From the next move
            // on, the leader and the followers stop at this limit until a leader move back into
            // the range clears the flag.
            if (_tBarsPosition[0].IsLastDelegate)
            {
                if (TBarInfo.Has1stDelegateReachedLimit.HasValue)
                {
                    if (TBarInfo.Has1stDelegateReachedLimit == false)
                    {
                        TBarInfo.Has1stDelegateReachedLimit = true;
                    }
                }
            }
        }

        private void SetTBarForDskKey(int DskKeyIndex, double movement)
        {
            // A follower stops as soon as the shared flag shows the group has reached a limit.
            if (!_tBarsPosition[DskKeyIndex].Is1stDelegated)
            {
                if (TBarInfo.Has1stDelegateReachedLimit.HasValue)
                {
                    if (TBarInfo.Has1stDelegateReachedLimit == true)
                    {
                        return;
                    }
                }
            }

            // A bar whose direction differs from the leader's moves the other way: with leader
            // direction 1 and this bar's -1, a delta of 0.1 becomes -0.1.
            movement = (_tBarsPosition[DskKeyIndex].Direction.Value == TBarInfo.Get1stDelegatedDirection ? movement : -movement);

            bool isSyncedWith1stDelegated = false;

            // A follower that started at the leader's exact position is pinned to the leader's
            // current position on each move, and it skips its own clamping and limit flags.
            if (!_tBarsPosition[DskKeyIndex].Is1stDelegated)
            {
                if (_tBarsPosition[DskKeyIndex].IsTBarPositionEqualTo1stDelegated != null)
                {
                    if (_tBarsPosition[DskKeyIndex].IsTBarPositionEqualTo1stDelegated == true)
                    {
                        _tBarsPosition[DskKeyIndex].TBarPosition = TBarInfo.TBarPositionFor1stDelegate.Value;
                        isSyncedWith1stDelegated = true;
                    }
                }
            }

            // Past the top, the leader stops once the shared flag is raised, and any bar stops
            // once its own flag is true. On those returns the position is left unchanged, whereas
            // the background bar is set to the limit before returning.
            if (!isSyncedWith1stDelegated && _tBarsPosition[DskKeyIndex].TBarPosition + movement > 0.999)
            {
                if (_tBarsPosition[DskKeyIndex].Is1stDelegated)
                {
                    if (TBarInfo.Has1stDelegateReachedLimit.HasValue)
                    {
                        if (TBarInfo.Has1stDelegateReachedLimit == true)
                        {
                            return;
                        }
                    }
                }

                if (_tBarsPosition[DskKeyIndex].HasReachedLimit.HasValue)
                {
                    if (_tBarsPosition[DskKeyIndex].HasReachedLimit == true)
                    {
                        return;
                    }
                }

                _tBarsPosition[DskKeyIndex].TBarPosition = 1.0;
                _tBarsPosition[DskKeyIndex].HasReachedLimit = false;
            }
            else if (!isSyncedWith1stDelegated && _tBarsPosition[DskKeyIndex].TBarPosition + movement < 0.0)
            {
                if (_tBarsPosition[DskKeyIndex].Is1stDelegated)
                {
                    if (TBarInfo.Has1stDelegateReachedLimit.HasValue)
                    {
                        if (TBarInfo.Has1stDelegateReachedLimit == true)
                        {
                            return;
                        }
                    }
                }

                if (_tBarsPosition[DskKeyIndex].HasReachedLimit.HasValue)
                {
                    if (_tBarsPosition[DskKeyIndex].HasReachedLimit == true)
                    {
                        return;
                    }
                }

                _tBarsPosition[DskKeyIndex].TBarPosition = 0.0;
                _tBarsPosition[DskKeyIndex].HasReachedLimit = false;
            }
            else if (!isSyncedWith1stDelegated)
            {
                _tBarsPosition[DskKeyIndex].TBarPosition += movement;

                // Only the leader clears the shared flag when moving back into range; a follower
                // clears just its own flag.
                if (_tBarsPosition[DskKeyIndex].Is1stDelegated) 
                {
                    TBarInfo.Has1stDelegateReachedLimit = null;
                }

                _tBarsPosition[DskKeyIndex].HasReachedLimit = null;
            }

            // The leader publishes its position for the followers. On the move where it reaches a
            // limit, it marks the shared flag false so the last delegate can raise it.
            if (_tBarsPosition[DskKeyIndex].Is1stDelegated)
            {
                TBarInfo.TBarPositionFor1stDelegate = _tBarsPosition[DskKeyIndex].TBarPosition;
                if (_tBarsPosition[DskKeyIndex].HasReachedLimit.HasValue)
                {
                    if (_tBarsPosition[DskKeyIndex].HasReachedLimit == false)
                    {
                        TBarInfo.Has1stDelegateReachedLimit = false;
                    }
                }
            }

            if (_tBarsPosition[DskKeyIndex].HasReachedLimit.HasValue)
            {
                if (_tBarsPosition[DskKeyIndex].HasReachedLimit == false)
                {
                    _tBarsPosition[DskKeyIndex].HasReachedLimit = true;
                }
            }

            _grabTBarList.Clear();
            _grabTBarList.Add(_tBarsPosition[DskKeyIndex].TBarName);
            m_ViewModel.GrabTbar(_grabTBarList);

            // DSK key N looks up the DSKs entry at the same index. With three DSKs, index 3 finds
            // none and no value shortcut is sent; otherwise the shortcut name is the layer prefix
            // followed by "_value".
            var dsk = m_ViewModel.TheSwitcherPaneData.DSKs.Count() > DskKeyIndex ? m_ViewModel.TheSwitcherPaneData.DSKs.ElementAt(DskKeyIndex) : null;
            if (dsk != null)
            {
                m_ShortCuts.TriggerShortcut(dsk.LayerPrefix.ToString() + "_value", _tBarsPosition[DskKeyIndex].TBarPosition);
            }

            // As with the background bar, only the last delegate raises the shared flag.
            if (_tBarsPosition[DskKeyIndex].IsLastDelegate)
            {
                if (TBarInfo.Has1stDelegateReachedLimit.HasValue)
                {
                    if (TBarInfo.Has1stDelegateReachedLimit == false)
                    {
                        TBarInfo.Has1stDelegateReachedLimit = true;
                    }
                }
            }
        }

        /// <summary>
        /// Places the PreViz stack panel and the comp toggle button in the grid, according to
        /// bIs460AndAbove, the pane type and the configuration mode. In a PreViz pane the panel is
        /// hidden and the button spans three columns from column 0.
        /// </summary>
        private void CompPreVizAction()
        {
            if (this.m_ViewModel.TheSwitcherPaneData.bIs460AndAbove)
            {
                if (this.m_ViewModel.SwitcherPaneType == eSwitcherPaneType.PreViz)
                {
                    this.PreVizStkPnl.Visibility = Visibility.Hidden;
                    CompTglBtn.Visibility = Visibility.Visible;
                    CompTglBtn.SetValue(Grid.ColumnProperty, 0);
                    CompTglBtn.SetValue(Grid.ColumnSpanProperty, 3);
                }
                else
                {
                    // In this branch the button's visibility is left as it already is; only its
                    // column and span change.
                    this.PreVizStkPnl.Visibility = Visibility.Visible;
                    CompTglBtn.SetValue(Grid.ColumnProperty, 2);
                    CompTglBtn.SetValue(Grid.ColumnSpanProperty, 1);
                }
            }
            else
            {
                if (this.m_ViewModel.SwitcherPaneType == eSwitcherPaneType.PreViz)
                {
                    this.PreVizStkPnl.Visibility = Visibility.Hidden;
                    CompTglBtn.Visibility = Visibility.Visible;
                    CompTglBtn.SetValue(Grid.ColumnProperty, 0);
                    CompTglBtn.SetValue(Grid.ColumnSpanProperty, 3);
                    // Without bIs460AndAbove, DSK mode hides the button even in a PreViz pane.
                    if (this.m_ViewModel.TheSwitcherPaneData.SwitcherPaneMode == Interfaces.Constants.SwitcherConfigurationMode.Dsk)
                    {
                        this.CompTglBtn.Visibility = Visibility.Hidden;
                    }
                }
                else
                {
                    // In DSK mode the button is hidden, SendToPreviz widens to 102 and the panel
                    // spans three columns. Otherwise the panel takes one column, the button sits
                    // in column 2 with a localized caption, and SendToPreviz narrows to 45.
                    if (this.m_ViewModel.TheSwitcherPaneData.SwitcherPaneMode == Interfaces.Constants.SwitcherConfigurationMode.Dsk)
                    {
                        CompTglBtn.Visibility = Visibility.Hidden;
                        SendToPreviz.Width = 102;
                        this.PreVizStkPnl.Visibility = Visibility.Visible;
                        this.PreVizStkPnl.SetValue(Grid.ColumnSpanProperty, 3);
                    }
                    else
                    {
                        SendToPreviz.Width = 45;
                        CompTglBtn.Content = LocalizedString.GetStringResource("PresetAllCaps");
                        this.PreVizStkPnl.Visibility = Visibility.Visible;
                        this.PreVizStkPnl.SetValue(Grid.ColumnSpanProperty, 1);
                        CompTglBtn.Visibility = Visibility.Visible;
                        CompTglBtn.SetValue(Grid.ColumnProperty, 2);
                        CompTglBtn.SetValue(Grid.ColumnSpanProperty, 1);
                    }
                }
            }
        }

        /// <summary>
        /// Both shortcut handlers pass straight through to the view model and ignore their
        /// arguments.
        /// </summary>
        public void OnCopyMAME2PreViz(object sender, ShortcutEventArgs e)
        {
            m_ViewModel.SendToPreViz();
        }

        public void OnCopyPreViz2MAME(object sender, ShortcutEventArgs e)
        {
            m_ViewModel.PreVizTAKE();
        }

        private void OnShortcutCSSHIFTChanged(object sender, ShortcutEventArgs e)
        {

        }

        private void OnShortcutCSCTRLChanged(object sender, ShortcutEventArgs e)
        {

        }

        /// <summary>
        /// Builds the shortcut names recorded for macro logging, all prefixed with SwitcherName.
        /// Color-group names cover the first two rows when IsMain is set and all four otherwise,
        /// e.g. "me1_a_select_color_group" and "me1_b_select_color_group" for a main switcher named
        /// "me1". The row, value, go-to and take/auto names are added for every row and bar
        /// regardless.
        /// </summary>
        void FXViewPrepareShortCutsMacroLogging()
        {
            List<string> Rows = new List<string>() { "_a", "_b", "_c", "_d" };
            Rows.Take((IsMain ? 2 : 4)).ForEach(
                (row) =>
                {
                    ListOfShrtCuts4MacroLogging.Add(SwitcherName + row + "_select_color_group");
                });

            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_a_row_named_input");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_a_row");

            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_b_row_named_input");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_b_row");

            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_c_row_named_input");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_c_row");

            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_d_row_named_input");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_d_row");

            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_delegate");

            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_background_value");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_dsk1_value");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_dsk2_value");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_dsk3_value");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_dsk4_value");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_ftb_value");

            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_goto_top");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_dsk1_goto_top");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_dsk2_goto_top");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_dsk3_goto_top");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_dsk4_goto_top");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_ftb_goto_top");

            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_dsk1_goto_bottom");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_dsk2_goto_bottom");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_dsk3_goto_bottom");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_dsk4_goto_bottom");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_ftb_goto_bottom");

            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_background_take");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_background_auto");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_background_reversed_auto");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_ftb_auto");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_ftb_take");
            ListOfShrtCuts4MacroLogging.Add(SwitcherName + "_ftb_reversed_auto");

        }

        void FXViewClearShortCutsMacroLogging()
        {
            ListOfShrtCuts4MacroLogging.Clear();
        }

        /// <summary>
        /// Rows 0 and 1 are always flagged, and rows 2 and 3 only when IsMain is false, so
        /// ListOfSwitcherRows needs two entries, or four outside the main switcher.
        /// FXViewEnableColorGroupsForCurrent clears exactly the same rows.
        /// </summary>
        void FXViewDisableColorGroupsForCurrent()
        {
            m_ViewModel.ListOfSwitcherRows[0].IsInFXViewMode = true;
            m_ViewModel.ListOfSwitcherRows[1].IsInFXViewMode = true;

            if (!IsMain)
            {
                m_ViewModel.ListOfSwitcherRows[2].IsInFXViewMode = true;
                m_ViewModel.ListOfSwitcherRows[3].IsInFXViewMode = true;
            }
        }

        void FXViewEnableColorGroupsForCurrent()
        {
            m_ViewModel.ListOfSwitcherRows[0].IsInFXViewMode = false;
            m_ViewModel.ListOfSwitcherRows[1].IsInFXViewMode = false;
            
            if (!IsMain)
            {
                m_ViewModel.ListOfSwitcherRows[2].IsInFXViewMode = false;
                m_ViewModel.ListOfSwitcherRows[3].IsInFXViewMode = false;
            }
        }
    }
}
