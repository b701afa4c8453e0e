/*
 * Handles shutdown of the main window, saves UI state for the next session, routes keystrokes,
 * connects preview controls to their models as they load, keeps a row selected in the clip and
 * playlist grids, and passes time, speed and volume edits from grid controls to clip and playlist
 * items. On exit, OnClosing either refuses to close while recording or asks for confirmation. It
 * may then wait on a modal dialog until the model can exit, tears down hooks and timers, and calls
 * OnSaveForExit, which writes preview, layout, bookmark and splitter state into Cereal and the
 * session handler. The preview Loaded handlers share m_main_model.PreviewWindowModels, keyed by
 * each control's Tag string, so controls with the same tag reuse one model. The many small time
 * and volume handlers only choose parameter and property names and pass them to a few shared
 * helpers.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using System.Windows.Threading;

using Components.UI.Config;
using Components.UI.Macros;
using Components.UI.WindowedControls;
using Components.UI.Shortcuts;
using Components.UI.Styles;
using Components.UI.Controls;

using Microsoft.VisualBasic.FileIO;
using Modules2.Replay.WPF.Workspaces;

namespace Modules2.Replay.WPF {
  /// <summary>
  /// Interaction logic for MainWindow.xaml
  /// </summary>
  public partial class MainWindow : Window, INotifyPropertyChanged, ControlsHelper.IHasSwitcherHwnd {
    /// <summary>
    /// Has two paths: while recording it shows an OK-only notice and always cancels the close;
    /// otherwise it asks for confirmation and, if confirmed, runs the full teardown and save
    /// sequence.
    /// </summary>
    private void OnClosing (object sender, System.ComponentModel.CancelEventArgs e) {
      if (m_main_model.Recording) {
        CustomizableDialog dlg = new CustomizableDialog {
          Focusable = true,
          Dialog_Title = { Content = Resources["txt_ProductName"] as string },
          Dialog_Message = { TextWrapping = TextWrapping.NoWrap, Text = Resources["txt_StopRecordingPrompt"] as string }
        };
        // Button_1 is both default and cancel, so Enter and Escape both dismiss the notice, and
        // Button_2 is hidden so there is only one choice.
        dlg.Button_1.Content = Resources["txt_OK"] as string;
        dlg.Button_2.Visibility = Visibility.Collapsed;
        dlg.Button_1.IsDefault = true;
        dlg.Button_1.IsCancel = true;
        dlg.Width = 400.0;
        dlg.Height = 200.0;
        dlg.BorderVisibility = Visibility.Visible;
        dlg.DialogAlignment = HorizontalAlignment.Left;
        dlg.Owner = this;

        UiUtils.CenterWindowOnPrimary (dlg);
        System.Media.SystemSounds.Beep.Play ();
        dlg.Button_1.Focus ();
        dlg.ShowDialog ();
        // The close is cancelled however the notice was dismissed, so the window cannot close
        // while recording.
        e.Cancel = true;
        return;
      } else {
        CustomizableDialog dlg = new CustomizableDialog {
          Focusable = true,
          Dialog_Title = { Content = Resources["txt_ProductName"] as string },
          Dialog_Message = { TextWrapping = TextWrapping.NoWrap, Text = Resources["txt_ExitPrompt"] as string }
        };
        dlg.Button_1.Content = Resources["txt_Cancel"] as string;
        dlg.Button_2.Content = Resources["txt_Exit"] as string;
        // Escape maps to Cancel (Button_1) and Enter maps to Exit (Button_2).
        dlg.Button_1.IsCancel = true;
        dlg.Button_2.IsDefault = true;
        // The Exit click walks up from the button to its owning Window and sets DialogResult true,
        // which is what makes ShowDialog below return true.
        dlg.Button_2.Click += (zender, ee) => ControlsHelper.FindSpecificParentOrTemplatedParentAndDoAction<Window> ((FrameworkElement) zender, window => window.DialogResult = true);
        dlg.Width = 400.0;
        dlg.Height = 200.0;
        dlg.BorderVisibility = Visibility.Visible;
        dlg.DialogAlignment = HorizontalAlignment.Left;
        dlg.Owner = this;

        UiUtils.CenterWindowOnPrimary (dlg);
        System.Media.SystemSounds.Beep.Play ();
        dlg.Button_1.Focus ();

        // Cancel, Escape or closing the dialog without choosing Exit gives false, which keeps the
        // main window open.
        if (dlg.ShowDialog () == false) {
          e.Cancel = true;
          return;
        }

        // When the model reports it cannot exit yet and a controller exists, a modal dialog with
        // no buttons is shown until CanExit turns true.
        if (m_main_model.CanExit == false && m_controller_main != null) {
          CustomizableDialog exitingDialog = new CustomizableDialog();
          exitingDialog.Focusable = true;
          exitingDialog.Dialog_Title.Content = Resources["txt_ProductName"] as string;
          exitingDialog.Dialog_Message.TextWrapping = TextWrapping.NoWrap;
          exitingDialog.Dialog_Message.Text = Resources["txt_ExitingPrompt"] as string;
          // Both buttons are collapsed, so the user cannot dismiss this dialog; only the timer
          // below closes it.
          exitingDialog.Button_1.Visibility = Visibility.Collapsed;
          exitingDialog.Button_2.Visibility = Visibility.Collapsed;
          exitingDialog.Width = 400.0;
          exitingDialog.Height = 200.0;
          exitingDialog.BorderVisibility = Visibility.Visible;
          exitingDialog.DialogAlignment = HorizontalAlignment.Left;
          exitingDialog.Owner = this;

          UiUtils.CenterWindowOnPrimary(exitingDialog);

          // The timer is created and started before ShowDialog because ShowDialog blocks.
          // DispatcherTimer ticks still run on the dispatcher during the modal loop, checking
          // CanExit once per second.
          DispatcherTimer exitingTimer = new DispatcherTimer();
          exitingTimer.Interval = new TimeSpan(0, 0, 1);
          exitingTimer.Tick += (s2, e2) =>
          {
            if (m_main_model.CanExit)
            {
              exitingTimer.Stop();
              // Setting DialogResult closes the modal dialog and lets ShowDialog below return, so
              // closing continues.
              exitingDialog.DialogResult = true;
            }
          };

          exitingTimer.Start();
          // Called after the timer starts and before the dialog blocks.
          m_controller_main.RebuildRecordings();
          exitingDialog.ShowDialog();
        }

        // Removes the message hook from this window's HwndSource before teardown. If no hook was
        // stored, the lookup still happens but nothing is removed.
        HwndSource src = HwndSource.FromHwnd (new WindowInteropHelper (this).Handle);
        if (m_hwndSourceHook != null) {
          src.RemoveHook (m_hwndSourceHook);
        }

        if (m_SerializingTimer != null)
        {
          m_SerializingTimer.Stop();
        }

        if (m_DeferredPlaybackRefresh != null)
        {
          m_DeferredPlaybackRefresh.Dispose();
        }

        // The model is stored and the dashboard lock state is written as the string "true" or
        // "false" before the controller is told it is closing.
        m_main_model.Store (m_the_show);
        UserHandler.GetUserHandler().SetAttribute("Dashboard_Locked", Dashboard_Button.IsChecked.Value ? "true" : "false");
        if (m_controller_main != null) { m_controller_main.Closing (); }
        UiUtils.ClipToPrimary (false);

        // The save routine is called directly with the session handler as sender, and then the
        // session handler's own save-for-exit is triggered.
        this.OnSaveForExit (SessionHandler.GetSessionHandler (), EventArgs.Empty);
        SessionHandler.GetSessionHandler ().TriggerSaveForExit ();
      }
    }

    /// <summary>
    /// Gathers persistent UI state into Cereal, m_Cereal and the session handler. Cereal.Save runs
    /// last, so every Cereal assignment above it is included in what is saved.
    /// </summary>
    private void OnSaveForExit (object sender, EventArgs e) {
      //save desk profiles
      AudioMixer audio = m_controller_main.GetAudioMixer ();
      // A missing audio mixer just skips saving the desk profiles.
      if (audio != null) {
        audio.Save ();
      }
      
      // preview window visibilities, names and visibilities
      foreach (var pair in m_main_model.PreviewWindowModels) {
        // Keys that parse as integers are input preview tags and index the InPreview lists. Any
        // other key is treated as an output and mapped to an index by
        // OutputIndexFromPreviewWindowModel. For example, key "2" writes slot 2 of each In list
        // when InPreviewName has more than two entries.
        int index;
        if (int.TryParse(pair.Key, out index)) {
          // Only the upper bound is checked against InPreviewName.Count; entries at or beyond that
          // count are not saved.
          if (index < Cereal.InPreviewName.Count) {
            Cereal.InPreviewName[index] = pair.Value.Name;
            Cereal.InPreview43SafeAreaVisible[index] = pair.Value.Is43SafeAreaVisible;
            Cereal.InPreviewCenterCrossVisible[index] = pair.Value.IsCenterCrossVisible;
            Cereal.InPreviewVuMetersVisible[index] = pair.Value.AreVuMetersVisible;
            Cereal.InPreviewTitleSafeVisible[index] = pair.Value.IsTitleSafeAreaVisible;
            Cereal.InPreviewCheckerBoardVisible[index] = pair.Value.IsCheckerBoardVisible;
          }
        }
        else if ((index = OutputIndexFromPreviewWindowModel(pair.Value)) < Cereal.OutPreviewName.Count) {
          // Reached for non-numeric keys. The index was assigned inside the else-if condition and
          // is below OutPreviewName.Count.
          Cereal.OutPreviewName[index] = pair.Value.Name;
          Cereal.OutPreview43SafeAreaVisible[index] = pair.Value.Is43SafeAreaVisible;
          Cereal.OutPreviewCenterCrossVisible[index] = pair.Value.IsCenterCrossVisible;
          Cereal.OutPreviewVuMetersVisible [index] = pair.Value.AreVuMetersVisible;
          Cereal.OutPreviewTitleSafeVisible [index] = pair.Value.IsTitleSafeAreaVisible;
          Cereal.OutPreviewCheckerBoardVisible[index] = pair.Value.IsCheckerBoardVisible;

        }
      }

      // AutoAdvanceTags
      Cereal.AutoAdvanceTags = AutoAdvanceTags;

      // workspace layout indices
      if (InputsContainer != null && InputsContainer.Content != null) {
        // FindIndex returns -1 when the current content is not one of m_InputWorkspaces, and that
        // -1 is stored as is.
        Cereal.Input_WS_SelectedLayout = m_InputWorkspaces.FindIndex (v => v == InputsContainer.Content);
      }
      
      // One layout index per VGA screen, looked up in that screen's own workspace list. Screens
      // past MultiViewSelectedLayouts.Count are not saved.
      for (int i=0; i<m_VgaScreenList.Count; ++i) {
        if (i < Cereal.MultiViewSelectedLayouts.Count) {
          Cereal.MultiViewSelectedLayouts[i] = m_VgaWorkspacesDictionary[i].FindIndex(w =>  w == m_VgaScreenList[i].Workspace);
        }
      }

      if (m_CaseScreen != null && m_CaseScreen.Workspace != null) {
        // Stores -1 when the case screen's workspace is not in m_CaseDisplayWorkspaces.
        Cereal.Case_Display_SelectedLayout = m_CaseDisplayWorkspaces.FindIndex(display => (display == m_CaseScreen.Workspace));
      }

      // These three values go to m_Cereal, not to Cereal.
      m_Cereal.AnglePreviewVisible = ShowAnglePreview.IsChecked;
      m_Cereal.DualModeOn = IsDualModeOn;
      m_Cereal.IsTagsExpanded = m_IsTagsExpanded;

      // Bookmarks are written only when a control surface exists and its queue is non-empty. The
      // count is stored under "BookMark" and each time under "BookMarkIndex{i}", so three
      // bookmarks give BookMarkIndex0 to BookMarkIndex2.
      if ((m_controller_main.ControlSurface != null) && (m_controller_main.ControlSurface.m_BookMarkQueue.Count > 0))
      {
        var temp_queue = m_controller_main.ControlSurface.m_BookMarkQueue;

        SessionHandler.GetSessionHandler().SetAttribute("BookMarkCount", temp_queue.Count.ToString(), "BookMark");
        for(int i=0; i < temp_queue.Count; ++i)
        {
          SessionHandler.GetSessionHandler().SetAttribute("BookMarkTime", temp_queue[i].ToString(), string.Format("BookMarkIndex{0}",i));
        }
      }

      // Rows start at 1, so row 0's height is not saved. Only GridLength.Value is stored, not
      // whether the length was star or pixel.
      for (int row_index = 1; row_index < ReplayMainGrid.RowDefinitions.Count; row_index++)
      {
        Components.UI.Config.SessionHandler.GetSessionHandler().SetAttribute("GridSplitterPos" + row_index.ToString(), ReplayMainGrid.RowDefinitions[row_index].Height.Value.ToString());
      }

      // Columns start at 0, so every monitoring column width is saved, again as the bare Value.
      for (int col_index = 0; col_index < Monitoring.ColumnDefinitions.Count; col_index++)
      {
        Components.UI.Config.SessionHandler.GetSessionHandler().SetAttribute("MonitorSplitterPos" + col_index.ToString(), Monitoring.ColumnDefinitions[col_index].Width.Value.ToString());
      }

      Cereal.Save ();
    }

    /// <summary>
    /// Keys are checked in order: system combos, macro key combos, text-input focus, Alt/Ctrl
    /// modifiers, and finally routing to the bound data grid cell or the universal text box.
    /// </summary>
    private void OnPreviewKeyDown (object sender, KeyEventArgs e) {
      //don't handle system key combos
      if (e.Key == Key.System) {
        // Alt+Space opens the system menu and F10 activates the menu bar. Marking them handled
        // stops that default window behaviour.
        if ((Keyboard.Modifiers == ModifierKeys.Alt && e.SystemKey == Key.Space) || //alt+space = system menu (restore, minimize, maximize, move, resize, close)
            e.SystemKey == Key.F10) {       //f10 = activate menubar
          e.Handled = true;
          return;
        }
      }

      //process key combos
      if (Components.UI.Macros.Macros.InputHandler.ProcessKeyCombo(e)>0) {
        // A positive result from the macro handler means a key combo consumed the key.
        e.Handled = true;
        return;
      }
      
      //don't handle if we have keyboard focus
      IInputElement focused_element = Keyboard.FocusedElement;
      // Text controls with focus keep their own keystrokes.
      if (focused_element is TextBox || focused_element is TextBlock || focused_element is PasswordBox) {
        return;
      }
      
      //don't handle alt / ctrl
      if ((Keyboard.Modifiers & (ModifierKeys.Alt | ModifierKeys.Control)) != 0) {
        // Alt and Ctrl combinations that no macro took are left unhandled.
        return;
      }

      // Uses the cached bound cell, or finds it from the bound grid, item and column. When nothing
      // at all is bound (column index below zero) and the key is valid, the universal text box
      // gets focus instead; cell stays null then, so the checks below are skipped.
      DataGridCell cell = m_BoundDataGridCell;
      if (cell == null && m_BoundDataGrid != null && m_BoundObject != null) {
        cell = DataGridUtils.GetCell(m_BoundDataGrid, m_BoundObject, m_BoundColumnIndex);
      } else if (cell == null && m_BoundDataGrid == null && m_BoundObject == null &&
                  m_BoundColumnIndex < 0 && IsKeyPressValid (e))
      {
        UniversalTextBox.Focus ();
      }

      // An editable cell gets focus. The event is not marked handled.
      if (cell != null && !cell.Column.IsReadOnly) {
        cell.Focus();
        return;
      }

      // For a read-only cell, a valid key goes to the universal text box, which is made writable
      // first.
      if (cell != null && cell.Column.IsReadOnly && IsKeyPressValid (e)) {
        UniversalTextBox.IsReadOnly = false;
        UniversalTextBox.Focus ();
        return;
      }
    }

    private void OnCloseClicked (object sender, RoutedEventArgs e) {
      Close ();
    }

    private void OnDisplaySettingsChanged (object sender, EventArgs e) {
      // Re-applies the window mode based on the current display configuration.
      SetWindowMode (IsInWindowMode());
    }
    //-----------------------------------------------------------------------------

    private void OnPlaybackPreviewLoaded (object sender, RoutedEventArgs e) {
      // The default playback previews are not VGA previews and get their visibility bound.
      PlaybackPreviewLoaded (sender, e, false, true);
    }
    
    /// <summary>
    /// Does the same setup as PlaybackPreviewLoaded for the VGA angle previews, which are
    /// InputVideoPreview controls stored in m_VgaPlaybackPreviewAngleWindows.
    /// </summary>
    public void VgaPlaybackPreviewLoaded(object sender, RoutedEventArgs e) {
      var windows = m_VgaPlaybackPreviewAngleWindows;
      LoadVgaPlaybackPreviewData ();
      var preview = sender as InputVideoPreview;
      if (preview == null) return;
      // A preview that already has a model was set up before, so a repeated Loaded event is
      // ignored.
      if (preview.Model != null) return;
      string tag = preview.Tag as string;
      if (string.IsNullOrEmpty (tag)) return;
      // The Tag must be a decimal integer string; Convert.ToInt32 throws otherwise.
      int index = Convert.ToInt32 (tag);
      // Pads the list with nulls so the index is valid. For example, with Count 2 and index 4,
      // three nulls are added.
      while (windows.Count <= index) {
        windows.Add (null);
      }
      PreviewWindowModel model = null;
      // Only indices below NumInputs get a model. A preview left with a null model passes the
      // guard above again on its next Loaded event.
      if (index < m_main_model.NumInputs) {
        // The model array is indexed by active output first and input index second.
        model = m_VgaPlaybackPreviewModels[m_main_model.ActiveOutput, index];
      }
      windows[index] = preview;
      windows[index].PlaybackPreviewNum = m_main_model.ActiveOutput;
      windows[index].Model = model;
      m_PreviewHandler.AddPreview (windows[index], false);
      SetPreviewWindowProcamp(windows[index]);
    }

    public void PlaybackPreviewLoaded (object sender, RoutedEventArgs e, bool isVgaPreview, bool bindVisibility) {
      // isVgaPreview chooses which window list this preview is recorded in.
      var windows = isVgaPreview ? m_VgaPlaybackPreviewWindows : m_PlaybackPreviewWindows;
      LoadPlaybackPreviewData();
      var preview = sender as PlaybackVideoPreview;
      if (preview == null) return;
      if (preview.Model != null) return;
      string tag = preview.Tag as string;
      if (string.IsNullOrEmpty (tag)) return;
      int index = Convert.ToInt32 (tag);
      while (windows.Count <= index) {
        windows.Add (null);
      }
      // The visibility binding is added only once. It binds one way to CamVisibility[index] on
      // this window, using the BoolToVisibilityConverter resource.
      if (bindVisibility && preview.GetBindingExpression (VisibilityProperty) == null) {
        // These are bound to a visibility bool, showing the VideoPreview itself (vs its rendered state)
        Binding bind = new Binding(string.Format("CamVisibility[{0}]", index));
        bind.Source = this;
        bind.Mode = BindingMode.OneWay;
        bind.Converter = this.Resources["BoolToVisibilityConverter"] as IValueConverter;
        BindingOperations.SetBinding(preview, UIElement.VisibilityProperty, bind);
      }
      PreviewWindowModel model = null;
      if (index < m_main_model.NumInputs) {
        model = m_PlaybackPreviewModels[m_main_model.ActiveOutput, index];
      }
      windows[index] = preview;
      windows[index].PlaybackNum = m_main_model.ActiveOutput;
      windows[index].Model = model;
      m_PreviewHandler.AddPreview (windows[index], false);
      SetPreviewWindowProcamp(windows[index]);
    }

    /// <summary>
    /// The first load for a tag creates a model seeded from Cereal; later loads reuse it. There is
    /// no existing-model guard, so every Loaded event adds the preview to the handler again.
    /// </summary>
    public void InputPreviewLoaded (object sender, RoutedEventArgs e, bool mainPreview) {
      InputVideoPreview preview = sender as InputVideoPreview;
      if (preview == null) return;
      string tag = preview.Tag as string;
      if (string.IsNullOrEmpty (tag)) return;
      PreviewWindowModel model = null;
      if (!m_main_model.PreviewWindowModels.ContainsKey(tag))
      {
        int index = Convert.ToInt32 (tag);
        m_main_model.PreviewWindowModels[tag] = model = new PreviewWindowModel(tag);
        if (index < Cereal.InPreviewName.Count) {
          if (string.IsNullOrEmpty (Cereal.InPreviewName[index])) {
            string txt_DefaultInputPreviewName = Resources["txt_DefaultInputPreviewName"] as string;
            // The name resource is a format string filled with index + 1, so tag "0" is numbered
            // 1.
            Cereal.InPreviewName[index] = string.Format(txt_DefaultInputPreviewName, index + 1);
          }
          model.Name = Cereal.InPreviewName[index];
          // Is169 is true only when the switcher aspect ratio is above the fixed threshold.
          model.Is169 = (SwitcherProperties.AspectRatioDouble > 1.7766666666666666);
          model.Is43SafeAreaVisible = Cereal.InPreview43SafeAreaVisible[index];
          model.IsCenterCrossVisible = Cereal.InPreviewCenterCrossVisible[index];
          model.AreVuMetersVisible = Cereal.InPreviewVuMetersVisible[index];
          model.IsTitleSafeAreaVisible = Cereal.InPreviewTitleSafeVisible[index];
          model.IsCheckerBoardVisible = Cereal.InPreviewCheckerBoardVisible[index];

          // m_InputPreviewModels is filled only when the index is within the Cereal lists.
          m_InputPreviewModels[index] = model;
        }
      }
      else {
        model = m_main_model.PreviewWindowModels[tag];
      }

      preview.Model = model;
      // mainPreview is passed through, letting the handler tell main previews from others.
      m_PreviewHandler.AddPreview(preview, mainPreview);
      SetPreviewWindowProcamp(preview);
    }

    /// <summary>
    /// DSK previews take a prebuilt model from m_DSKPreviewModels by index, not a model created per
    /// tag.
    /// </summary>
    public void DskInputPreviewLoaded (object sender, RoutedEventArgs e, bool mainPreview) {
      DSKInputVideoPreview preview = sender as DSKInputVideoPreview;
      if (preview == null) return;

      LoadDSKsPreviewData();
      
      string tag = preview.Tag as string;
      if (string.IsNullOrEmpty (tag)) return;
      
      int index = Convert.ToInt32 (tag);
      // Checked after the tag is parsed, so an already set up preview with an invalid tag would
      // still throw first.
      if (preview.Model != null) return;

      preview.Model = m_DSKPreviewModels[index];

      // Prevents duplicate entries when the same control loads more than once.
      if (!m_DSKPreviewWindows.Contains (preview)) { m_DSKPreviewWindows.Add (preview); }
      m_PreviewHandler.AddPreview (preview, mainPreview);

      UpdateDSKPreviews (index);
      SetPreviewWindowProcamp(preview);
    }

    /// <summary>
    /// The output index comes from the control via OutputIndexFromPreviewWindow, not from the tag.
    /// The tag serves only as the model key and the default name.
    /// </summary>
    public void OutputPreviewLoaded (object sender, RoutedEventArgs e, bool mainPreview) {
      OutputVideoPreview preview = sender as OutputVideoPreview;
      if (preview == null) return;
      string tag = preview.Tag as string;
      if (string.IsNullOrEmpty (tag)) return;
      
      int index = OutputIndexFromPreviewWindow(preview);
      PreviewWindowModel model = null; 
      if (!m_main_model.PreviewWindowModels.ContainsKey(tag)) {
        m_main_model.PreviewWindowModels[tag] = model = new PreviewWindowModel (tag);
        if (index < Cereal.OutPreviewName.Count) {
          if (string.IsNullOrEmpty (Cereal.OutPreviewName[index])) {
            // An empty saved name defaults to the tag string itself.
            Cereal.OutPreviewName[index] = tag;
          }
          model.Name = Cereal.OutPreviewName[index];
          model.Is169 = (SwitcherProperties.AspectRatioDouble > 1.7766666666666666);
          model.Is43SafeAreaVisible = Cereal.OutPreview43SafeAreaVisible[index];
          model.IsCenterCrossVisible = Cereal.OutPreviewCenterCrossVisible[index];
          model.AreVuMetersVisible = Cereal.OutPreviewVuMetersVisible[index];
          model.IsTitleSafeAreaVisible = Cereal.OutPreviewTitleSafeVisible[index];
          model.IsCheckerBoardVisible = Cereal.OutPreviewCheckerBoardVisible[index];
        }
        // Assigned even when the index is outside the Cereal lists, in which case the model keeps
        // its default settings.
        m_OutputPreviewModels[index] = model;
      } else {
        model = m_main_model.PreviewWindowModels[tag];
      }

      // Connects the preview to the main model, its output model and that output's HUD before
      // refreshing the case display view.
      preview.OutputNumber = index;
      preview.Model = model;
      preview.Models.Main = m_main_model;
      preview.Models.Output = m_main_model.Output (index);
      preview.Models.Hud = preview.Models.Output.HUD;
      preview.UpdateCaseDisplayView();

      m_PreviewHandler.AddPreview (preview, mainPreview);
      SetPreviewWindowProcamp(preview);
    }

    private void OutputPreviewLoaded (object sender, RoutedEventArgs e) {
      // The handler used from XAML treats the preview as a main preview.
      OutputPreviewLoaded (sender, e, true);
    }

    private void OnMainOutputPreviewClick(object sender, RoutedEventArgs e)
    {
      OutputVideoPreview mainViewOutput = sender as OutputVideoPreview;
      if (null == mainViewOutput) { return; }
      // Selecting the output goes through the shortcut system with the output's index, the same
      // path as other output shortcuts.
      Shortcuts.GetShortcuts().TriggerShortcut("output", OutputIndexFromPreviewWindow(mainViewOutput));
    }

    private void OnMainOutputPreviewDoubleClick(object sender, MouseButtonEventArgs e)
    {
      OutputVideoPreview mainViewOutput = sender as OutputVideoPreview;
      if (null != mainViewOutput)
      {
        // Opens the output's configuration popup at the mouse position.
        mainViewOutput.OpenConfigurationPopup(true, mainViewOutput, System.Windows.Controls.Primitives.PlacementMode.Mouse);
      }
    }

    /// <summary>
    /// Because layout updates happen often, m_empty records whether each output's grid was empty on
    /// the last pass. The first row is forced only when a grid goes from empty to having rows with
    /// nothing selected. Example: an empty grid gains rows, the first row is selected, m_empty
    /// becomes false, and a later deselection by the user is left alone.
    /// </summary>
    private void MainWindow_LayoutUpdated (object sender, EventArgs e) {
      if (!IsLoaded) { return; }
      int output = m_main_model.ActiveOutput;
      if (OutputModel.Mode.eClips == GetCurrentOutputActiveMode()) {
        var ss = m_clip_spreadsheets[output];
        if (m_clip_grid_selections[output].m_empty == true) {
          if (ss.Items.Count > 0) {
            if (ss.SelectedCells.Count == 0) {
              if (ss.SelectedItems.Count == 0) {
                // The clips grid also passes the media column offset.
                ForceSelectFirstRow (ss, m_clip_column_offset_media);
              }
            }
          }
        }
        // Updated on every pass, so the next pass compares against the current item count.
        m_clip_grid_selections[output].m_empty = ss.Items.Count == 0;
      }
      else if (GetCurrentOutputActiveMode () == OutputModel.Mode.ePlaylist) {
        var ss = m_playlist_spreadsheets[output];
        if (m_playlist_grid_selections[output].m_empty == true) {
          if (ss.Items.Count > 0) {
            if (ss.SelectedCells.Count == 0) {
              if (ss.SelectedItems.Count == 0) {
                ForceSelectFirstRow (ss);
              }
            }
          }
        }
        m_playlist_grid_selections[output].m_empty = ss.Items.Count == 0;
      } 
    }

    private void SS_Clips_KeyDown (object sender, KeyEventArgs e) {
      var ss = sender as ReplayDataGrid;
      if (ss == null) return;

      // Alt+Up and Alt+Down arrive as Key.System with the arrow in SystemKey. They move the
      // selected clips up one place (-1) or down one place (+1).
      if (e.Key == Key.System && e.SystemKey == Key.Up) {
        MoveSelectedClips<ClipsModel, Clip> (ss, GetCurrentClipsModel (), -1);
        e.Handled = true;
        return;
      }

      if (e.Key == Key.System && e.SystemKey == Key.Down) {
        MoveSelectedClips<ClipsModel, Clip> (ss, GetCurrentClipsModel (), 1);
        e.Handled = true;
        return;
      }
    }

    private void SS_Playlist_KeyDown (object sender, KeyEventArgs e) {
      var ss = sender as ReplayDataGrid;
      if (ss == null) return;

      // Same Alt+arrow moves as in SS_Clips_KeyDown, applied to playlist items.
      if (e.Key == Key.System && e.SystemKey == Key.Up) {
        MoveSelectedClips<PlaylistModel, PlayListItem>(ss, GetCurrentPlaylistModel(), -1);
        e.Handled = true;
        return;
      }

      if (e.Key == Key.System && e.SystemKey == Key.Down) {
        MoveSelectedClips<PlaylistModel, PlayListItem>(ss, GetCurrentPlaylistModel(), 1);
        e.Handled = true;
        return;
      }
    }

    /// <summary>
    /// The clip comes from the control's DataContext. The parameter set event is raised first, and
    /// then a grid shortcut is spoofed for the named property, with -1 as the index.
    /// </summary>
    private void OnTimeSetByUser_Clips (object sender, string paramName, string propertyName) {
      var element = sender as FrameworkElement;
      if (element == null) return;
      var clip = (element.DataContext as Clip);
      if (clip == null) return;
      clip.SignalParamSetEvent (paramName);
      if (!string.IsNullOrEmpty (propertyName)) {
        SpoofDataGridItemShortcut (clip, -1, propertyName);
      }
    }

    private void OnTimeSetByUser_Clips_In (object sender, EventArgs e) {
      // "In" maps to the InTC property; Out and Duration follow the same pattern below.
      OnTimeSetByUser_Clips (sender, "In", "InTC");
    }

    private void OnTimeSetByUser_Clips_Out (object sender, EventArgs e) {
      OnTimeSetByUser_Clips (sender, "Out", "OutTC");
    }

    private void OnTimeSetByUser_Clips_Dur (object sender, EventArgs e) {
      OnTimeSetByUser_Clips (sender, "Duration", "Duration");
    }

    private void OnTimeChangedByUser_Clips (object sender, string param_name) {
      var timeCodeControl = sender as TimeCodeSlider;
      // A TimeCodeSlider signals scrubbing only while it is being dragged. Any other
      // FrameworkElement always signals.
      if (timeCodeControl != null && timeCodeControl.IsDragging == false) { return; }
      var element = sender as FrameworkElement;
      if (element == null) return;
      var clip = (element.DataContext as Clip);
      if (clip == null) return;
      clip.SignalScrubEvent (param_name);
    }

    private void OnTimeChangedByUser_Clips_In (object sender, RoutedPropertyChangedEventArgs<double> e) {
      OnTimeChangedByUser_Clips (sender, "In");
    }

    private void OnTimeChangedByUser_Clips_Out (object sender, RoutedPropertyChangedEventArgs<double> e) {
      OnTimeChangedByUser_Clips (sender, "Out");
    }

    private void OnTimeChangedByUser_Clips_Dur (object sender, RoutedPropertyChangedEventArgs<double> e) {
      OnTimeChangedByUser_Clips (sender, "Duration");
    }

    /// <summary>
    /// The sender can be the PlayListItem itself or a control whose DataContext is one.
    /// </summary>
    private void OnSpeedSetByUser_Playlist (object sender, EventArgs e) {
      var element = sender as FrameworkElement;
      PlayListItem item = null;
      // A direct cast to PlayListItem is tried only when the sender is not a FrameworkElement.
      if (element == null) item = sender as PlayListItem;
      if (item == null) {
        if (element == null) return;
        item = (element.DataContext as PlayListItem);
        if (item == null) return;
      }

      // End times are recalculated before the speed change is signalled.
      GetCurrentPlaylistModel().UpdateEndsAt();

      item.SignalParamSetEvent ("Speed");
      SpoofDataGridItemShortcut (item, -1, "Speed");
    }

    private void OnTimeSetByUser_Playlist (object sender, string paramName, string valuePropertyName, string enabledPropertyName) {
      var element = sender as FrameworkElement;
      if (element == null) return;
      PlayListItem item = (element.DataContext as PlayListItem);
      if (item == null) return;

      // Setting a non-CUT transition duration copies this item's transition settings into the
      // application settings and into PlayListItem's static default fields.
      if ("TransitionDuration" == paramName && item.TransitionName != "CUT") {
        m_controller_main.TheApp.Settings.DefaultLengthTransitions = item.TransitionDefaultLength;
        PlayListItem.ms_default_transition_path = item.TransitionEffectPath;
        PlayListItem.ms_default_EffectAudioFilePath = item.EffectAudioFilePath;
        PlayListItem.ms_transition_name = item.TransitionName;
        PlayListItem.ms_default_transition_multiplier = item.TransitionMultiplier;
      }

      GetCurrentPlaylistModel().UpdateEndsAt();

      item.SignalParamSetEvent (paramName);
      // The enabled property is spoofed before the value property, so a transition duration edit
      // spoofs UseTransition and then TransitionDuration.
      if (!string.IsNullOrEmpty (enabledPropertyName)) {
        SpoofDataGridItemShortcut (item, -1, enabledPropertyName);
      }
      if (!string.IsNullOrEmpty (valuePropertyName)) {
        SpoofDataGridItemShortcut (item, -1, valuePropertyName);
      }
    }

    private void OnTimeSetByUser_Playlist_In (object sender, EventArgs e) {
      OnTimeSetByUser_Playlist (sender, "In", "InTimecode", string.Empty);
    }

    /// <summary>
    /// This overload lets the same logic serve handlers with RoutedPropertyChangedEventArgs as well
    /// as EventArgs.
    /// </summary>
    private void OnTimeSetByUser_Playlist_In (object sender, RoutedPropertyChangedEventArgs<double> e) {
      OnTimeSetByUser_Playlist (sender, "In", "InTimecode", string.Empty);
    }

    private void OnTimeSetByUser_Playlist_Dur (object sender, EventArgs e) {
      OnTimeSetByUser_Playlist (sender, "Duration", "Duration", string.Empty);
    }

    private void OnTimeSetByUser_Playlist_Dur (object sender, RoutedPropertyChangedEventArgs<double> e) {
      OnTimeSetByUser_Playlist (sender, "Duration", "Duration", string.Empty);
    }

    private void OnTimeSetByUser_Playlist_TransDur (object sender, EventArgs e) {
      OnTimeSetByUser_Playlist (sender, "TransitionDuration", "TransitionDuration", "UseTransition");
    }

    private void OnFrontVolumeSetByUser_Playlist (object sender, EventArgs e) {
      // After the shared volume handling, a checkbox inside a ReplayDataGrid also ends that grid's
      // cell edit.
      OnVolumeSetByUser_Playlist (sender, e, "FrontVolume", "FrontAudioVolume", "FrontAudioEnabled");

      var checkBox = sender as CheckBox;
      if (checkBox != null) {
        var dataGrid = UiUtils.GetVisualParent<ReplayDataGrid>(checkBox);
        if (dataGrid != null) {
          OnPlaylistDataGridCellEditEnded(dataGrid, string.Empty);
        }
      }
    }

    private void OnFrontVolumeSetByUser_Playlist (object sender, RoutedPropertyChangedEventArgs<double> e) {
      // The cast to EventArgs selects the EventArgs overload instead of calling this method again.
      OnFrontVolumeSetByUser_Playlist (sender, (EventArgs) e);
    }

    private void OnRearVolumeSetByUser_Playlist (object sender, EventArgs e) {
      // Same as the front volume handler, using the rear volume and rear enabled property names.
      OnVolumeSetByUser_Playlist(sender, e, "RearVolume", "RearAudioVolume", "RearAudioEnabled");

      var checkBox = sender as CheckBox;
      if (checkBox != null) {
        var dataGrid = UiUtils.GetVisualParent<ReplayDataGrid>(checkBox);
        if (dataGrid != null) {
          OnPlaylistDataGridCellEditEnded(dataGrid, string.Empty);
        }
      }
    }

    private void OnRearVolumeSetByUser_Playlist (object sender, RoutedPropertyChangedEventArgs<double> e) {
      // The cast selects the EventArgs overload, as in the front volume version.
      OnRearVolumeSetByUser_Playlist (sender, (EventArgs) e);
    }
    
  } //MainWindow
} //Modules2.Replay.WPF
