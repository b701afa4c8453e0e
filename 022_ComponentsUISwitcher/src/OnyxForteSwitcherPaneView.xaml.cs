/*
 * Part of the switcher pane view. It moves the pane in and out of preview mode, builds the rows of
 * switcher buttons, and turns button clicks into shortcut triggers. Preview mode is driven by
 * FXViewDisableMacroLogging and FXViewEnableMacroLogging, which switch shortcut macro-logging off
 * or on and set PreviewMode on the pane view model, background live set, background DSK, FX mix,
 * every row model and every DSK. SwitcherButtonSetup fills up to four rows from the cached column
 * page lists. SwitcherButtonClick and the preview-mouse handler reach TriggerSwitcherButton, which
 * sends the row's named input between begin and finish change shortcuts. Take pulses set UI state
 * at once, then a delayed task marshalled back through the Dispatcher clears it. Simulated-input
 * updates re-light the matching row's buttons.
 */
using Components.UI.Config;
using Components.UI.Controls;
using Components.UI.Controls.Interfaces;
using Components.UI.FileBrowsers;
using Components.UI.FileBrowsers.Implementation;
using Components.UI.LiveSetControls;
using Components.UI.Services.Interfaces;
using Components.UI.Services.Interfaces.Themes;
using Components.UI.Shortcuts;
using Components.UI.Styles;
using Components.UI.Switcher.Entities;
using Components.UI.Switcher.Interfaces;
using Components.UI.Switcher.Interfaces.Constants;
using Components.UI.Switcher.Interfaces.Models;
using Components.UI.Switcher.Interfaces.View;
using Components.UI.Switcher.Interfaces.Views;
using Components.UI.Switcher.Models;
using Components.UI.Switcher.ViewModels;
using Components.UI.Switcher.Views;
using Components.UI.VideoControls;
using Components.UI.VideoControls.Interfaces;
using FrameWork.Debug.CLR;
using FrameWork.Versions.CLR;
using Framework.UI.Localization;
using Framework.Versions.CLR;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Point = System.Windows.Point;

namespace Components.UI.Switcher
{
    /// <summary>
    /// Switcher User-Control
    /// </summary>
    public sealed partial class SwitcherPaneView : BaseSwitcherPaneView,
                                                   ISwitcherView,
                                                   ISwitcherPaneShortCuts,
                                                   IVirtualInput,
                                                   ISwticherViewPane
    {
        /// <summary>
        /// Switches logging off for each listed shortcut that still resolves and supports logging,
        /// and drops the others from ListOfShrtCuts4MacroLogging. The list pruned here is the one
        /// FXViewEnableMacroLogging later walks, so a dropped shortcut is not re-enabled. It then
        /// sets PreviewMode to true on every model that the enable method sets back to false.
        /// </summary>
        private void FXViewDisableMacroLogging()
        {
            // Takes a copy of the shortcut names in case the materoller tries to unregister them -
            // for example when the Copy Key and Copy Fill page is loaded.
            List<string> ShortcutsCopy = new List<string>(ListOfShrtCuts4MacroLogging);

            // The copy is iterated because the else branch removes items from the original list,
            // and changing a List while its own ForEach is running breaks the enumeration.
            ShortcutsCopy.ForEach(shortcut =>
            {
                ShortcutHandlerPair shp = Shortcuts.Shortcuts.GetShortcuts().FindShortcutHandlerPair(shortcut, true);
                // A shortcut that is not found, or found without SupportsLogging, leaves the list
                // for good.
                if (shp != null && shp.Properties.SupportsLogging)
                {
                    shp.UpdateShortcutPropertieLogging(false);
                }
                else
                {
                    // Remove the shortcut from the list - If the shortcut is no longer available for logging
                    ListOfShrtCuts4MacroLogging.Remove(shortcut);
                }
            });

            // BackgroundLiveSet is only touched when the pane is not simple. The background DSK
            // and the FX mix model are always switched.
            m_ViewModel.PreviewMode = true;
            if (!IsSimple) { BackgroundLiveSet.Model.PreviewMode = true; }
            BackgroundDsk.PreviewMode = true;
            m_ViewModel.TheSwitcherPaneData.FXMIXModel.PreviewMode = true;

            //Disable Row Options
            m_ViewModel.TheSwitcherPaneData.RowModels.ForEach(rowOpt =>
            {
                rowOpt.PreviewMode = true;
            });

            //Disable Dsk
            m_ViewModel.TheSwitcherPaneData.DSKs.ForEach(dsk =>
            {
                dsk.PreviewMode = true;
            });
        }
        /// <summary>
        /// Registration for F/X View Macro Logging
        /// </summary>
        private void FXViewEnableMacroLogging()
        {
            // Walks the list as the last disable left it. Only a null pair is skipped here, and
            // SupportsLogging is not checked again.
            ListOfShrtCuts4MacroLogging.ForEach(shortcut =>
            {
                ShortcutHandlerPair shp = Shortcuts.Shortcuts.GetShortcuts().FindShortcutHandlerPair(shortcut, true);
                if (shp != null)
                {
                    shp.UpdateShortcutPropertieLogging(true);
                }
            });

            // Mirrors the disable sequence with false, so both methods must keep touching the same
            // set of models.
            m_ViewModel.PreviewMode = false;
            if (!IsSimple) { BackgroundLiveSet.Model.PreviewMode = false; }
            BackgroundDsk.PreviewMode = false;
            m_ViewModel.TheSwitcherPaneData.FXMIXModel.PreviewMode = false;

            //Enable Row Options
            m_ViewModel.TheSwitcherPaneData.RowModels.ForEach(rowOpt =>
            {
                rowOpt.PreviewMode = false;
            });

            //Enable Dsk
            m_ViewModel.TheSwitcherPaneData.DSKs.ForEach(dsk =>
            {
                dsk.PreviewMode = false;
            });
        }

        private void RowOptions_DSK_PositioningOpened(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Resets the T-Bar Speed to the default speed when Look Ahead is incremented
        /// </summary>
        /// <param name="TBarSpeed"></param>
        /// <param name="Value"></param>
        private void ResetTBarSpeedForIncLookAheadPreview(double? TBarSpeed, string Value)
        {
            //Reset the Tbar Speed to default Speed 
            if (TBarSpeed != 0)
            {
                // we will reset the TBar Speed
                if (Value.Equals("0.000000"))
                {
                    // Reaches here only when Value is exactly the string "0.000000" (ordinal
                    // Equals, so "0" does not match) and TBarSpeed is not 0. A null TBarSpeed also
                    // passes, because the lifted comparison null != 0 is true. The write to
                    // BKGDTBarSpeedDbl sits between BeginChanges and FinishChangesSilently on
                    // SwitcherOutXmlMsg, and the two calls must stay paired.
                    SwitcherOutXmlMsg.BeginChanges();
                    m_ViewModel.TheSwitcherPaneData.IncSimInpData.LookAheadPreview.BKGDTBarSpeedDbl = 0;
                    SwitcherOutXmlMsg.FinishChangesSilently();
                }
            }
        }

        private void UpdateIncomingLookAheadPreviewSources(SimInpDataChangedEventArgs e, int Index)
        {
            // The direct cast throws InvalidCastException if the event carries a non-string value.
            string Value = (string)e.value;

            // Only indexes 0 and 1 are checked against the outgoing source A/B logic. Every index
            // still updates its row's buttons below.
            if (Index == 0 || Index == 1)
            {
                // A match needs a column that is neither Audio nor Count and whose
                // SwitcherInputNumber, printed as a string, equals Value exactly. For example,
                // Value "5" matches a column with input number 5, while "05" does not.
                if (m_ColumnList.Any(col => col.Type != ColumnType.Audio && col.Type != ColumnType.Count && col.SwitcherInputNumber.ToString().Equals(Value)))
                {
                    m_ViewModel.CheckIfNeedToUpdateOutgoingSourceAOrSourceB(Value, Index);
                }
            }

            // Update SwitcherButton UI for this row - Passing the SimulateInput Value even if it is -1 for black or not yet set
            UpdateSwitcherButtonUIByIndex(Value, Index);
        }

        #region Keyer Key FillOptions2
        /// <summary>
        /// Lights the transition buttons when the delegate changes.
        /// </summary>
        private void HandleLightingForDelegateChanged(object sender, FeedbackEventArgs e)
        {
            SetTbarLighting();
        }

        /// <summary>
        /// Ignored while the ME tab index is changing. Only a background-type DSK transition in Dsk
        /// configuration mode pulses the take.
        /// </summary>
        private void DSK_TakePushed(object sender, TBarEventArgs e)
        {
            if (SwitcherViewModel.IsMETabIndexChanging)
            {
                return;
            }

            // The cast throws if e.View is not a DskModel.
            DskModel dskModel = (DskModel)e.View;
            if (dskModel.TransitionType == eTransitionTypes.Background &&
                (this.SwitcherPaneMode == SwitcherConfigurationMode.Dsk))
            {
                BkgdHasTaken();
            }
        }

        private void BkgdHasTakenChanged(object sender, EventArgs e)
        {
            BkgdHasTaken();
        }

        /// <summary>
        /// Performs a momentary selection on the DSK Button
        /// </summary>
        public void BkgdHasTaken()
        {
            // The same tab-change guard as DSK_TakePushed, since this method is also public and
            // reached from BkgdHasTakenChanged.
            if (SwitcherViewModel.IsMETabIndexChanging)
            {
                return;
            }

            // Take Button
            if (!BackgroundDsk.TBar.HasTaken)
            {
                // Sets HasTaken at once. A background task clears it about 100 ms later, so the
                // take shows as a short pulse rather than a latched state.
                BackgroundDsk.TBar.HasTaken = true;
            }

            // Turn off the transition momentarily.
            Task.Delay(100).
                ContinueWith(_ =>
                {
                    // The continuation runs on a thread-pool thread, so the TBar change is
                    // marshalled back to the UI thread. Dispatcher.Invoke blocks that pool thread
                    // until the change is done.
                    this.Dispatcher.Invoke(() =>
                    {
                        if (BackgroundDsk.TBar.HasTaken)
                        {
                            BackgroundDsk.TBar.HasTaken = false;
                        }
                    });
                });

            // First() throws if the pane has no DSKs. The On/Off border flash only happens when
            // the first DSK is delegated.
            if (m_ViewModel.TheSwitcherPaneData.DSKs.First().IsDelegated)
            {
                // The borders are looked up in _take's template once and cached in fields. A
                // lookup that yields null is retried on the next call, and the flash is skipped
                // while either border is missing.
                if (_borderON == null)
                    _borderON = _take.Template.FindName("On", _take) as Border;
                if (_borderOFF == null)
                    _borderOFF = _take.Template.FindName("Off", _take) as Border;

                if (_borderON != null && _borderOFF != null)
                {
                    // Shows "On" and hides "Off". The swap is reverted 155 ms later, so the
                    // lighting reverts about 55 ms after HasTaken is cleared.
                    if (_borderON.Visibility != Visibility.Visible) { _borderON.Visibility = Visibility.Visible; }
                    if (_borderOFF.Visibility != Visibility.Collapsed) { _borderOFF.Visibility = Visibility.Collapsed; }
                    // Turn off the transition momentarily.
                    Task.Delay(155).
                        ContinueWith(_ =>
                        {
                            // Marshals the revert back to the UI thread, as the HasTaken reset
                            // does.
                            this.Dispatcher.Invoke(() =>
                            {
                                if (_borderON.Visibility != Visibility.Collapsed) { _borderON.Visibility = Visibility.Collapsed; }
                                if (_borderOFF.Visibility != Visibility.Visible) { _borderOFF.Visibility = Visibility.Visible; }
                            });
                        });
                }
            }
        }

        /// <summary>
        /// Setup Shortcuts and delegates
        /// </summary>
        private void TransitionDelegateMEChangedSetup()
        {
            // All three shortcut names are built from ShortcutPrefix and share one handler, which
            // tells them apart by name.
            m_ShortCuts.AttachToStateChange(ShortcutPrefix + "_delegate", OnShortcutStateChanged); //Transition Button
            m_ShortCuts.AttachToStateChange(ShortcutPrefix + "_auto", OnShortcutStateChanged); //Transition Button
            m_ShortCuts.AttachToStateChange(ShortcutPrefix + "_reversed_auto", OnShortcutStateChanged); //Transition Button
        }

        private void OnShortcutStateChanged(object sender, FeedbackEventArgs e)
        {
            // Queued asynchronously on the application dispatcher. The name and value are passed
            // as arguments, so the handler sees the values from when the event was raised.
            Application.Current.Dispatcher.BeginInvoke(new Action<string, object>((ShortcutName, Value) =>
            {
                // Blank or whitespace names and null values are ignored.
                if (!ControlsHelper.IsNOTNullOrEmptyOrEmptySpace(ShortcutName) || Value == null)
                {
                    return;
                }

                // Both auto and reversed auto copy their bool value into _transition's checked
                // state. A non-bool value falls through to the delegate comparison.
                if (ShortcutName.Equals(ShortcutPrefix + "_auto") && Value is bool)
                {
                     _transition.IsChecked = (bool)Value;
                }
                else if (ShortcutName.Equals(ShortcutPrefix + "_reversed_auto") && Value is bool)
                {
                    _transition.IsChecked = (bool)Value;
                }
                else if(ShortcutName.Equals(m_ViewModel.SwitcherName.ToString()+"_delegate"))
                {
                    ProcessDelegateSelection((string)e.Value);
                }
            }), e.ShortcutName, e.Value);
        }
        #endregion

        #region SwitcherButton Methods
        private void SwitcherButtonSetup()
        {
            // Each setup starts on page 1 of the switcher buttons.
            Switcher.SwitcherBtnCurrentPage = Switcher.SwitBtnPage.Page1;

            // Create new SwitcherButtons that will be placed in each SwitcherRow
            SwitcherButtonRow[] SwitchRows = { _uniRowA, _uniRowB, _uniRowC, _uniRowD };

            Grid[] SwitchSubRows = { _uniRowAsub, _uniRowBsub, _uniRowCsub, _uniRowDsub };
            // Caches each page's column list in RowPageButtons, keyed by the page's enum value.
            // Pages already cached, or pages whose list is null, are skipped, so a second setup
            // reuses the first lists.
            foreach (Switcher.SwitBtnPage pge in (Switcher.SwitBtnPage[])Enum.GetValues(typeof(Switcher.SwitBtnPage)))
            {
                if (!RowPageButtons.ContainsKey((int)pge))
                {
                    List<Column> pageList = m_ColumnList.GetSwitcherBtnColumnListForPage(pge, false);
                    if (pageList != null)
                    {
                        RowPageButtons.Add((int)pge, pageList);
                    }
                }
            }
            // Only the entry with key 0 is used to build buttons. The indexer throws
            // KeyNotFoundException if no page with value 0 was cached.
            List<Column> SwitchColumns = RowPageButtons[0];            

            bool added = false;
            // m_NumRows must not exceed four, the length of SwitchRows and SwitchSubRows.
            for (var row = 0; row < m_NumRows; row++)
            {
                SwitcherButtonRow uiSwitcherRow = SwitchRows[row];
                Grid uiSwitcherSubrow = SwitchSubRows[row];

                // Caps the row at one button width per column. For example, 12 columns allow 12 ×
                // SwitcherButtonMaxWidth.
                uiSwitcherRow.MaxWidth = SwitchColumns.Count * SwitcherButtonMaxWidth;
                uiSwitcherSubrow.MaxWidth = SwitchColumns.Count * SwitcherButtonMaxWidth;

                // Pairs each column with its position. The position becomes the grid column of
                // both the button and its label.
                foreach (var item in SwitchColumns.Select((Column x, int ii) => new {Col = x, Index = ii}))
                {
                    // Name takes the column Id, so the Id must be a valid WPF element name or the
                    // setter throws.
                    SwitcherButton sb = new SwitcherButton()
                    {
                        Name = item.Col.Id,
                        InternalName = item.Col.Id,
                        DefaultLongName = item.Col.CustomLongName,
                        DefaultShortName = item.Col.CustomShortName,
                        Type = item.Col.Type,
                        SwitcherNum = item.Col.ColumnIndex
                    };

                    sb.SetResourceReference(BackgroundProperty, "OnyxButtonOffBrush");
                    Grid switcherBtnGrid = (Grid)LogicalTreeHelper.FindLogicalNode(uiSwitcherRow, "SwitcherBtnGrid");
                    RenderOptions.SetEdgeMode(switcherBtnGrid, EdgeMode.Aliased);
                    // The template is applied straight away so that the "Ro" border part can be
                    // found before the button is in the visual tree.
                    sb.SetResourceReference(TemplateProperty, "Onyx_SwitcherButton");
                    sb.ApplyTemplate();

                    ControlTemplate btnTemplate = sb.Template;
                    Border btnBorderOff = (Border)btnTemplate.FindName("Ro", sb);
                    if (ControlsHelper.NotNullAndEmpty(btnBorderOff))
                    {
                        btnBorderOff.Opacity = 0.65;
                    }
                    // The same color literal is used for the label text further down.
                    sb.Foreground = (Brush)new BrushConverter().ConvertFrom("#FFB4B4B4");
                    sb.MaxWidth = SwitcherButtonMaxWidth;
                    sb.Tag = item.Col;
                    sb.Type = item.Col.Type;
                    RenderOptions.SetEdgeMode(switcherBtnGrid, EdgeMode.Aliased);

                    // OnColor follows the row's Foreground and OffColor follows the row's
                    // GroupColor one way, so recoloring a row recolors all its buttons.
                    Binding b = new Binding();
                    b.Path = new PropertyPath("Foreground");
                    b.Source = uiSwitcherRow;
                    sb.SetBinding(OnyxToggleButton.OnColorProperty, b);
                    sb.SetBinding(OnyxToggleButton.OffColorProperty, new Binding("GroupColor")
                    {
                        Source = uiSwitcherRow,
                        Mode = BindingMode.OneWay
                    });

                    sb.MouseEnter += switcherBtn_MouseEnter;
                    sb.MouseLeave += switcherBtn_MouseLeave;

                    // One column definition is added per button, so the button index and the grid
                    // column stay in step.
                    ColumnDefinition cdef = new ColumnDefinition();
                    uiSwitcherRow.SwitcherBtnGrid.ColumnDefinitions.Add(cdef);
                    sb.SetValue(Grid.ColumnProperty, item.Index);
                    uiSwitcherRow.SwitcherBtnGrid.Children.Add(sb);
                    // Virtual-input buttons are hidden, keeping their space, unless re-entrancy is
                    // enabled or this is the main pane.
                    if (!Entities.Versioning.ReEntrancy_Enabled && !IsMain && item.Col.Type == ColumnType.VirtualInput)
                    {
                        sb.Visibility = Visibility.Hidden;
                    }

                    // Each button gets a hidden flag button in the sub-row. Its Tag holds the row
                    // index for the click handler.
                    OnyxButton switchBtnLabel = new OnyxButton();
                    switchBtnLabel.Visibility = Visibility.Hidden;

                    switchBtnLabel.Tag = row;
                    switchBtnLabel.SetResourceReference(StyleProperty, "Onyx_SwitcherFlag");
                    var labelbuttonTemplate = switchBtnLabel.Template;
                    Border btnBorderOffLabel = (Border)labelbuttonTemplate.FindName("Ro", switchBtnLabel);
                    if (ControlsHelper.NotNullAndEmpty(btnBorderOffLabel))
                    {
                        btnBorderOffLabel.Opacity = 0.4;
                    }

                    switchBtnLabel.Click += OnyxButtonLabelClickHandle;
                    TextBlock switchBtnLabelText = new TextBlock();
                    switchBtnLabel.Content = switchBtnLabelText;
                    switchBtnLabel.Margin = new Thickness(1, 0, 0, 0);
                    switchBtnLabelText.Text = string.Empty;
                    switchBtnLabelText.Foreground = (Brush)new BrushConverter().ConvertFrom("#FFB4B4B4");
                    switchBtnLabelText.HorizontalAlignment = HorizontalAlignment.Center;
                    switchBtnLabelText.VerticalAlignment = VerticalAlignment.Center;
                    switchBtnLabelText.TextAlignment = TextAlignment.Center;
                    switchBtnLabelText.Padding = new Thickness(0);

                    // The label text takes the width of its button through a binding to the
                    // button's ActualWidth.
                    b = new Binding();
                    b.Path = new PropertyPath("ActualWidth");
                    b.Source = sb;
                    switchBtnLabelText.SetBinding(WidthProperty, b);
                    switchBtnLabelText.MaxWidth = SwitcherButtonMaxWidth;
                    switchBtnLabelText.Margin = new Thickness(0, 0, 0, 0);
                    RenderOptions.SetEdgeMode(switchBtnLabelText, EdgeMode.Aliased);

                    uiSwitcherSubrow.SetValue(Grid.ColumnProperty, item.Index);
                    uiSwitcherSubrow.Children.Add(switchBtnLabel);

                    // The label's column index matches its button's, so each flag sits under its
                    // button.
                    ColumnDefinition cdefLbl = new ColumnDefinition();
                    uiSwitcherSubrow.ColumnDefinitions.Add(cdefLbl);
                    switchBtnLabel.SetValue(Grid.ColumnProperty, item.Index);

                    // Runs once for the whole setup, on the first button of the first row. The
                    // bank1, bank2 and bank3 widths are bound to that button's ActualWidth.
                    if (!added)
                    {
                        Binding bindWidth = new Binding();
                        bindWidth.Path = new PropertyPath("ActualWidth");
                        bindWidth.Source = sb;
                        bank1.SetBinding(WidthProperty, b);
                        bindWidth = new Binding();
                        bindWidth.Path = new PropertyPath("ActualWidth");
                        bindWidth.Source = sb;
                        bank2.SetBinding(WidthProperty, b);
                        bindWidth = new Binding();
                        bindWidth.Path = new PropertyPath("ActualWidth");
                        bindWidth.Source = sb;
                        bank3.SetBinding(WidthProperty, b);
                        added = true;
                    }
                }

                // Set the alignment of Row to Strench across the entire width of the window.
                uiSwitcherRow.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;

                // Rows are appended in order, so index 0 is the first row used by
                // GetRowIndexBySwitBtn and the right-click hit test.
                m_RowControls.Add(uiSwitcherRow);

                // The Loaded handler finds the Configure menu item in each button's template and
                // points it at MenuItemRenamePress. The handler is removed and then added, so a
                // button loaded more than once keeps a single handler.
                uiSwitcherRow.SwitcherBtnGrid.Children.OfType<SwitcherButton>().ForEach(sb =>
                {
                    sb.Loaded += (s, ee) =>
                    {
                        SwitcherButton cSb = (SwitcherButton)s;
                        ContextMenu contextMenu = cSb.Template.FindName("SwitcherContextMenu", cSb) as ContextMenu;
                        if (contextMenu != null)
                        {
                            foreach (MenuItem item in contextMenu.Items.OfType<MenuItem>())
                            {
                                if (item.Header is string && ((string)item.Header).Equals(Strings.Configure_Ell))
                                {
                                    item.Click -= MenuItemRenamePress;
                                    item.Click += MenuItemRenamePress;
                                    item.Tag = sb;
                                    break;
                                }
                            }
                        }
                    };
                    // Bindings and click handlers are attached only if the button's column can be
                    // found by name.
                    SwitcherButtonBindingSetup(sb);
                });
            }
            // Row option bindings are set up after all rows and buttons exist.
            RowOptionBindings();
        }

        /// <summary>
        /// While the view shows the Wait cursor, hover changes leave the override alone.
        /// </summary>
        private void switcherBtn_MouseLeave(object sender, MouseEventArgs e)
        {
            if (this.Cursor != Cursors.Wait)
            {
                Mouse.OverrideCursor = null;
            }
        }
        private void switcherBtn_MouseEnter(object sender, MouseEventArgs e)
        {
            if (this.Cursor != Cursors.Wait)
            {
                Mouse.OverrideCursor = _blueArrowCursor;
            }
        }

        /// <summary>
        /// A button whose InternalName matches no column gets no click, context-menu or mouse
        /// handlers. Focusable is false, so clicks do not take keyboard focus.
        /// </summary>
        private void SwitcherButtonBindingSetup(SwitcherButton sb)
        {
            Column col;

            //find the corresponding column and bind its content.
            if ((col = m_ColumnList.GetColumnByName(sb.InternalName)) != null)
            {
                sb.Click += SwitcherButtonClick;
                sb.Focusable = false;
                sb.ContextMenuOpening += SwitcherButtonContextMenuOpening;
                sb.PreviewMouseLeftButtonDown += SwitcherButtn_PreviewMouseLeftBtnDown;
                sb.Tag = col;
                // Bind the ShortName to override or racking name
                Binding b = GetColumnShortNameBindingForSwitcherButton((Column)sb.Tag);
                // Content is bound to the column's short name through the helper's binding, rather
                // than set once.
                sb.SetBinding(System.Windows.Controls.ContentControl.ContentProperty, b);

                b = new Binding();
                b.Path = new PropertyPath("IsExternalSourceBlack");
                b.Source = col;
                b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                b.Mode = BindingMode.TwoWay;
                // The two-way binding keeps the column's IsExternalSourceBlack and the button's
                // state in sync in both directions.
                sb.SetBinding(OnyxToggleButton.IsExtSrcBlackProperty, b);
            }
        }

        /// <summary>
        /// The button reaches the Tag in the Loaded handler, and its own Tag holds the Column
        /// passed on to RequestInputConfig.
        /// </summary>
        private void MenuItemRenamePress(object sender, RoutedEventArgs e)
        {
            MenuItem item = sender as MenuItem;
            if (item != null && item.Tag != null && item.Tag is SwitcherButton)
            {
                SwitcherButton switchButton = item.Tag as SwitcherButton;
                Column col = switchButton.Tag as Column;
                if (col != null)
                {
                    Switcher.RequestInputConfig(col, switchButton);
                }
            }
        }

        /// <summary>
        /// Also called directly from the grid right-click handler with a null e, so every use of e
        /// is null-checked.
        /// </summary>
        private void SwitcherButtonContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            SwitcherButton switchButton = sender as SwitcherButton;
            if (switchButton == null)
            {
                return;
            }

            int iRow = GetRowIndexBySwitBtn(switchButton);

            Column col = switchButton.Tag as Column;
            // The Black column has no menu. The event is marked handled so WPF does not open it.
            if (col != null && col.Id.Equals("Black"))
            {
                // no operation
                if (e != null)
                {
                    e.Handled = true;
                }
                return;
            }

            ContextMenu m = switchButton.Template.FindName("SwitcherContextMenu", switchButton) as ContextMenu;
            // The router items are only set up when routers are allowed for all panes, through the
            // static flag.
            if (m != null && BaseSwitcherPaneView._routersAllowed)
            {
                SetupRouter(col, m);
                return;
            }
        }

        /// <summary>
        ///  Finds the row where the SwitcherButton passed has to be in parameters belongs
        /// </summary>
        /// <param name="SB">SwitcherBtn to find the row of in m_RowControls</param>
        /// <returns>returns the int position of the row (0,1,2 or 3)</returns>
        private int GetRowIndexBySwitBtn(SwitcherButton SB)
        {
            // Stays -1 for a null button or one found in no row. Only rows below both m_NumRows
            // and the view model's row count are searched.
            int iRow = -1;

            if (SB != null)
            {
                for (var row = 0; row < m_NumRows; row++)
                {
                    if (row < m_ViewModel.ListOfSwitcherRows.Count())
                    {
                        // Buttons are compared by reference against each row's button list.
                        if ((m_RowControls[row] as IViewSwitcherRow).GetSwitcherButtons().Exists(sb => sb == SB))
                        {
                            iRow = row;
                            break;
                        }
                    }
                }
            }
            return iRow;
        }

        private void OnMainGridMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (ControlsHelper.IsCurrentMouseCoordinateWithinControlRelative2Window(this))
            {
                // Uses only the first row's button positions, which assumes every row shares the
                // same column layout.
                if (m_RowControls != null && m_RowControls.Count > 0)
                {
                    Point location = e.GetPosition(this);
                    double mouseX = location.X;

                    // Operate on Row 1 only. Assume all three rows should have the same X-coords.
                    IViewSwitcherRow firstRow = (IViewSwitcherRow)m_RowControls[0];
                    // First() and Last() throw if the first row has no buttons.
                    double leftX = ControlsHelper.GetPosition(this, firstRow.GetSwitcherButtons().First()).X;
                    double rightX = ControlsHelper.GetPosition(this, firstRow.GetSwitcherButtons().Last()).X;
                    
                    // Averages the span between the left edges of the first and last buttons over
                    // the count. For example, left 100, right 1000 and 10 buttons give 90. Clicks
                    // left of the first button or past right + 90 are swallowed.
                    double eachButtonWidth = (rightX - leftX) / firstRow.GetSwitcherButtons().Count;
                    if (mouseX < leftX) { e.Handled = true; return; }
                    if (mouseX > rightX + eachButtonWidth) { e.Handled = true; return; }
                    
                    // Walking from the right, the first button whose left edge is left of the
                    // pointer is the button under it. If that button has no menu, the walk
                    // continues to its left neighbour.
                    foreach (SwitcherButton sb in Enumerable.Reverse(firstRow.GetSwitcherButtons()))
                    {
                        Point p = ControlsHelper.GetPosition(this, sb);
                        if (mouseX > p.X)
                        {
                            ContextMenu m = sb.Template.FindName("SwitcherContextMenu",
                                sb) as ContextMenu;

                            // Black style is not modifiable.
                            if (sb.Name.ToLower().Equals("black")){ e.Handled = true; return; }
                            
                            if (m != null)
                            {
                                // Prepares the router items first, as a normal menu opening would,
                                // and then opens the menu by hand.
                                SwitcherButtonContextMenuOpening(sb, null);
                                m.IsOpen = true;
                                return;
                            }
                        }
                    }
                }
            }
        }

        private void SwitcherButtonClick(object sender, RoutedEventArgs e)
        {
            // Marks the click handled and checks the button, then reuses the mouse-down path with
            // null args to fire the shortcut.
            e.Handled = true;

            SwitcherButton SB = sender as SwitcherButton;
            // Select UI Button as a Mechanism to pipeline through Shortcut Call
            if (SB != null)
            {
                SB.IsChecked = true;
            }
            SwitcherButtn_PreviewMouseLeftBtnDown(sender, null);
        }

        private void SwitcherButtn_PreviewMouseLeftBtnDown(object sender, MouseButtonEventArgs e)
        {
            SwitcherButton SB = sender as SwitcherButton;
            if (SB != null)
            {
                Column col = SB.Tag as Column;
                
                // The row is the nearest UserControl ancestor. If it does not implement
                // IViewModelSwitcherRow, nothing is triggered.
                IViewModelSwitcherRow SwitcherRow = ControlsHelper.FindSpecificParent<UserControl>(SB) as IViewModelSwitcherRow;
                if (col != null && SwitcherRow != null)
                {
                    TriggerSwitcherButtonShortcut(SwitcherRow, col, false);
                }
            }

            if (e != null)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Create Shortcuts to Trigger the Switcher Button passed for the designated Switcher Row
        /// </summary>
        /// <param name="SwitcherRow"></param>
        /// <param name="col"></param>
        /// <param name="IsOriginatingFromTake"></param>
        internal void TriggerSwitcherButtonShortcut(IViewModelSwitcherRow SwitcherRow, Column col, bool IsOriginatingFromTake)
        {
            // A null column is ignored.
            if (col != null)
            {
                TriggerSwitcherButton(SwitcherRow, col, IsOriginatingFromTake);
            }
        }

        private void TriggerSwitcherButton(IViewModelSwitcherRow SwitcherRow, Column col, bool IsOriginatingFromTake)
        {
            // Does nothing when the row has no named input. Otherwise it sends begin changes, the
            // named input with the column Id, the optional row input with the column index, and
            // then finish changes, all through MacroRoller. Only the named input passes true as
            // the last argument, and only when the trigger does not come from a take.
            if(ControlsHelper.IsNOTNullOrEmptyOrEmptySpace(SwitcherRow.RowNamedInput))
            {
                m_ShortCuts.TriggerShortcut(Components.UI.Shortcuts.Delegate.SWITCHER_BEGIN_CHANGES, new ShortcutEventArgs(), ShortcutProcessing.MacroRoller, false);
                m_ShortCuts.TriggerShortcut(SwitcherRow.RowNamedInput, new ShortcutEventArgs { ShortcutName = SwitcherRow.RowNamedInput, Value = col.Id }, ShortcutProcessing.MacroRoller, (IsOriginatingFromTake ? false:true));
                
                if (ControlsHelper.IsNOTNullOrEmptyOrEmptySpace(SwitcherRow.RowInput))
                {
                    m_ShortCuts.TriggerShortcut(SwitcherRow.RowInput, new ShortcutEventArgs { ShortcutName = SwitcherRow.RowInput, Value = col.ColumnIndex }, ShortcutProcessing.MacroRoller, false);
                }
                m_ShortCuts.TriggerShortcut(Components.UI.Shortcuts.Delegate.SWITCHER_FINISH_CHANGES, new ShortcutEventArgs(), ShortcutProcessing.MacroRoller, false);
            }
        }

        /// <summary>
        /// Updates all the SwitcherButtons in the row with the given index passed
        /// </summary>
        /// Value Added For Look Ahead Preview takes the value that has been passed instead of recalculating the value
        /// Without doing this we will overwite the look ahead value that needs to be passed to the external switcher.
        /// <param name="Value">ColumnIndex the Row should retain</param>
        /// <param name="i">The Row Index</param>
        private void UpdateSwitcherButtonUIByIndex(string Value, int i)
        {
            // An index with no matching row control is ignored.
            if (m_RowControls.Count() > i)
            {
                IUISwitcherRow SwitcherRow = (IUISwitcherRow)m_RowControls[i];

                // This is most likely an external source
                Column Col = m_ColumnList.GetColumnByInternalSwitcherModuleId(Value);

                // Did not find column, likely means we must have received a -2, or (clean switch was off)
                // then no column was found, in that case we just want to set the switcher button to black
                if (Col == null)
                {
                    // Falls back to the "black" column. If that column is also missing, reading
                    // Col.ColumnIndex below throws NullReferenceException.
                    Col = m_ColumnList.GetColumnByName("black");
                }

                // The toggle is driven by the resolved column's ColumnIndex, so an unmatched value
                // lights the black button.
                List<SwitcherButton> list = SwitcherRow.GetSwitcherButtons();
                // Passing the SimInputValue PASSED in AS A STRING even if it is -1 for black/or not yet set
                UpdateSwitcherButtonToggle(list, Col.ColumnIndex.ToString());
            }
        }

        private void SetVMCButtonVisualProperties(RowOptions_Control thisRow)
        {
        }
        #endregion
    }
}
