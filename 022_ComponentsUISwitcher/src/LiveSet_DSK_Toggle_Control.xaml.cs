/*
 * Switches between a Dsk control (BKGD_Control) and a LiveSet control according to the mode. The
 * mode follows the model through a one-way binding. Assigning Model hands each child its sub-model
 * and binds the preset combo, switcher index and row selections; changes to these then update the
 * OpenGL preview and move the shared preset combo into whichever child is showing. Choosing a
 * preset opens a file browser, writes the chosen file into the preset item, forwards it to macros
 * and reselects the preset with model notifications suspended. The speed combo handlers push
 * speed, reverse and ping-pong changes to the model's Dsk sub-model.
 */
using System.Linq;
using System.Windows.Data;
using Components.UI.Switcher.Interfaces.Constants;
using Components.UI.Switcher.Interfaces.Entities;
using Components.UI.VideoControls;
using Components.UI.Config;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Components.UI.Shortcuts;
using Components.UI.Services.Interfaces.Entities;
using Components.UI.FileBrowsers.FileBrowserHelper;

namespace Components.UI.Switcher
{
    public partial class LiveSet_DSK_Toggle_Control : UserControl
    {
        #region STATICS

        /// <summary>
        /// Replacing the model rebinds everything hanging off it; see DP_ModelChanged.
        /// </summary>
        public static readonly DependencyProperty ModelProperty = DependencyProperty.Register("Model", typeof(EffectMixTogglerModel), typeof(LiveSet_DSK_Toggle_Control), new PropertyMetadata(DP_ModelChanged));

        /// <summary>
        /// Flags value; by default both Dsk and LiveSet are allowed, combined with a bitwise OR.
        /// </summary>
        public static readonly DependencyProperty AllowedModesProperty =
            DependencyProperty.Register("AllowedModes", typeof(SwitcherConfigurationMode), typeof(LiveSet_DSK_Toggle_Control), new PropertyMetadata(SwitcherConfigurationMode.Dsk | SwitcherConfigurationMode.LiveSet, DP_AllowedModesChanged));

        /// <summary>
        /// Mode is normally driven by the one-way binding to Model.Mode that DP_ModelChanged sets
        /// up.
        /// </summary>
        public static readonly DependencyProperty ModeProperty =
            DependencyProperty.Register("Mode", typeof(SwitcherConfigurationMode), typeof(LiveSet_DSK_Toggle_Control), new PropertyMetadata(SwitcherConfigurationMode.None, DP_ModeChanged));

        public static readonly DependencyProperty ComboVisibilityProperty =
            DependencyProperty.Register("ComboVisibility", typeof(Visibility), typeof(LiveSet_DSK_Toggle_Control), new PropertyMetadata(Visibility.Collapsed));

        /// <summary>
        /// Starts at -1. The callback treats values above 0 as a real switcher, which enables the
        /// preset combo and the add handler, and treats 0 as the case that shows only the Dsk
        /// background preview.
        /// </summary>
        public static readonly DependencyProperty SwitcherIndexProperty =
            DependencyProperty.Register("SwitcherIndex", typeof(int), typeof(LiveSet_DSK_Toggle_Control), new PropertyMetadata(-1, DP_SwitcherIndexChanged));

        /// <summary>
        /// RowA and RowB share one callback, which tells them apart through e.Property.
        /// </summary>
        public static readonly DependencyProperty RowASelectionProperty = DependencyProperty.Register("RowASelection", typeof(string), typeof(LiveSet_DSK_Toggle_Control), new PropertyMetadata("black", DP_RowSelectionChanged));
        public static readonly DependencyProperty RowBSelectionProperty = DependencyProperty.Register("RowBSelection", typeof(string), typeof(LiveSet_DSK_Toggle_Control), new PropertyMetadata("black", DP_RowSelectionChanged));

        /// <summary>
        /// Plain bool without a change callback; nothing in this class reacts to it.
        /// </summary>
        public static readonly DependencyProperty FTBProperty =
            DependencyProperty.Register("FTB", typeof(bool), typeof(LiveSet_DSK_Toggle_Control));

        #endregion

        public event RoutedEventHandler FTBPressed;

        public LiveSet_DSK_Toggle_Control()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Dsk exposes the XAML element BKGD_Control under another name.
        /// </summary>
        public DSK_Control Dsk { get { return BKGD_Control; } }
        public Components.UI.LiveSetControls.LiveSet_Control LiveSet { get { return LiveSet_Control; } }

        #region DEPENDENCY_PROPERTIES

        public SwitcherConfigurationMode AllowedModes { get { return (SwitcherConfigurationMode)GetValue(AllowedModesProperty); } set { SetValue(AllowedModesProperty, value); } }
        public EffectMixTogglerModel Model { get { return (EffectMixTogglerModel)GetValue(ModelProperty); } set { SetValue(ModelProperty, value); } }

        public bool FTB { get { return (bool)GetValue(FTBProperty); } set { SetValue(FTBProperty, value); } }

        #endregion

        #region VISIBLITY

        private void VisibilityChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion
        
        #region MODE

        private static void DP_AllowedModesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) 
        {
            LiveSet_DSK_Toggle_Control control = (LiveSet_DSK_Toggle_Control)d;
            control.OnAllowedModesChanged();
        }

        private static void DP_ModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            LiveSet_DSK_Toggle_Control control = (LiveSet_DSK_Toggle_Control)d;
            SwitcherConfigurationMode mode = (SwitcherConfigurationMode)e.NewValue;
            
            // Hidden rather than Collapsed keeps both children's layout space. A mode of None
            // hides both.
            control.BKGD_Control.Visibility = mode == SwitcherConfigurationMode.Dsk ? Visibility.Visible : Visibility.Hidden;
            control.LiveSet_Control.Visibility = mode == SwitcherConfigurationMode.LiveSet ? Visibility.Visible : Visibility.Hidden;

            control.UpdateOpenGLPreview();
            control.BindCompCombo();
        }

        /// <summary>
        /// The shared CompComboGrid is detached from its current parent and both children's
        /// CompCombo is cleared on every call. It is handed to a child only when SwitcherIndex is
        /// above 0; with index 0 it stays detached and neither child shows it.
        /// </summary>
        private void BindCompCombo()
        {
            RemoveChild(CompComboGrid);
            BKGD_Control.CompCombo = null;
            LiveSet_Control.CompCombo = null;

            if (Model != null && Model.SwitcherIndex > 0)
            {
                // Assigning ItemsSource can reset the ComboBox selection, which the two-way
                // binding would write back into PresetIndex. Saving the index and restoring it
                // while changes are suspended keeps the model's preset.
                int presetIndex = Model.PresetIndex;
                Model.SuspendChanges();
                CompCombo.ItemsSource = Model.CompPresets;
                Model.PresetIndex = presetIndex;
                Model.ResumeChanges();

                CompComboGrid.Visibility = Visibility.Visible;
                // Mode is read from this control's property, which mirrors Model.Mode through the
                // binding.
                SwitcherConfigurationMode mode = (SwitcherConfigurationMode)GetValue(ModeProperty);
                if (mode == SwitcherConfigurationMode.Dsk)
                {
                    BKGD_Control.CompCombo = CompComboGrid;
                }
                else if (mode == SwitcherConfigurationMode.LiveSet)
                {
                    LiveSet_Control.CompCombo = CompComboGrid;
                }
            }
        }

        private void Browse_Button_Click(object sender, RoutedEventArgs e)
        {
            LiveSet_Control.Browse();
        }

        #endregion

        #region MODEL

        private static void DP_ModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            LiveSet_DSK_Toggle_Control control = (LiveSet_DSK_Toggle_Control)d;

            // The old binding is cleared first so the combo can't write the previous model's
            // PresetIndex while the new one is wired up.
            BindingOperations.ClearBinding(control.CompCombo, Selector.SelectedIndexProperty);
            // This is set before the null check, so the Mode binding follows the new Model even
            // when Model is null.
            control.SetBinding(ModeProperty, new Binding("Mode") { Source = control.Model, Mode = BindingMode.OneWay });

            if (control.Model == null)
            {
                return;
            }

            control.Dsk.Model = control.Model.DskModel;
            control.LiveSet.Model = control.Model.LiveSetModel;

            // Two-way binding: picking an entry in the combo updates the model, and model changes
            // move the selection.
            control.CompCombo.SetBinding(Selector.SelectedIndexProperty, new Binding("PresetIndex") { Source = control.Model, Mode = BindingMode.TwoWay });

            // These bindings fire DP_SwitcherIndexChanged and DP_RowSelectionChanged whenever the
            // model's values change.
            control.SetBinding(SwitcherIndexProperty, new Binding("SwitcherIndex") { Source = control.Model });
            control.SetBinding(RowASelectionProperty, new Binding("RowASelection") { Source = control.Model });
            control.SetBinding(RowBSelectionProperty, new Binding("RowBSelection") { Source = control.Model });
            control.UpdateOpenGLPreview();
        }

        #endregion

        #region SWITCHER_INDEX

        private static void DP_SwitcherIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            LiveSet_DSK_Toggle_Control control = d as LiveSet_DSK_Toggle_Control;
            int newValue = (int)e.NewValue;

            control.UpdateOpenGLPreview();

            control.BindCompCombo();

            // Unsubscribing before the conditional add keeps at most one subscription. Going from
            // 2 to 3 removes the handler and adds it back once; going to 0 leaves it removed.
            control.LiveSet_Control.SetClicked -= control.AddButtonClicked;

            if (newValue > 0)
            {
                control.LiveSet_Control.SetClicked += control.AddButtonClicked; 
            }
        }
        
        private static void DP_RowSelectionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            LiveSet_DSK_Toggle_Control control = d as LiveSet_DSK_Toggle_Control;

            if (control == null || control.Model == null) return;

            // Only the row feeding the visible mode's preview matters: RowB in Dsk mode and RowA
            // in LiveSet mode. A RowA change in Dsk mode is ignored.
            if ((control.Model.Mode == SwitcherConfigurationMode.Dsk && e.Property == RowBSelectionProperty)
                || (control.Model.Mode == SwitcherConfigurationMode.LiveSet && e.Property == RowASelectionProperty))
            {
                control.UpdateOpenGLPreview();
            }
        }

        #endregion

        #region UPDATE_SELECTED_SWITCHER_INPUT
        /// <summary>
        /// With SwitcherIndex 0 the Dsk preview is refreshed with no column. Otherwise the column
        /// is looked up by name: index 3 gives "v3". If that isn't found "PREVIZ" is tried, and if
        /// neither exists nothing changes.
        /// </summary>
        private void UpdateOpenGLPreview()
        {
            if (Model == null) return;

            if (Model.SwitcherIndex == 0)
            {
                BKGD_Control.UpdateOpenGLPreview(null, true, true);
                return;
            }

            // Use the switcher ID to get the column
            Column col = Switcher.TheColumnList.GetColumnByName("v" + Model.SwitcherIndex);

            if (col == null)
            {
                col = Switcher.TheColumnList.GetColumnByName("PREVIZ");
            }

            if (col == null)
            {
                return;
            }

            // Update the preview to reflect the selected column
            if (Model.Mode == SwitcherConfigurationMode.Dsk)
            {
                BKGD_Control.UpdateOpenGLPreview(col, false, true);
            }
            else if (Model.Mode == SwitcherConfigurationMode.LiveSet)
            {
                var prev = LiveSet_Control.OpenGLPreview;

                // If the switcher is simulated, take the data related to the simulated source A
                if (col.SwitcherType == SwitcherType.Simulated && col.SimInpData != null && !string.IsNullOrEmpty(col.SimInpData.SourceASwitcherID))
                {
                    var relatedCol = Components.UI.Switcher.ColumnList.GetColumnList().GetColumnById(col.SimInpData.SourceASwitcherID);
                    if (relatedCol != null) col = relatedCol;
                }


                // A column without an input number leaves the preview as it is.
                if (!col.SwitcherInputNumber.HasValue)
                {
                    return;
                }
                // Everything below reads from the possibly replaced column, so a simulated
                // switcher whose source A was found is shown by the input number and type of that
                // column. Audio is set to none.
                prev.Input = col.SwitcherInputNumber.Value;
                prev.AudioType = FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.audio_source_enum.None;
                prev.VideoType = col.SwitcherType == SwitcherType.Simulated ?
                     OpenGLPreview.VideoSourceSimulatedClean : OpenGLPreview.VideoSourcePhysical;

                // Don't give the video feed gear buttons
                if (prev.VideoSource != null)
                {
                    prev.VideoSource.WindowSettings.HasRolloverGear = false;
                }
            }
        }
        #endregion

        /// <summary>
        /// Detaches an element from a Panel, Decorator, ContentPresenter or ContentControl parent
        /// so it can be placed elsewhere. Single-child parents are cleared only if the element
        /// really is their child. Other parent types leave the element attached.
        /// </summary>
        public static void RemoveChild(FrameworkElement child)
        {
            DependencyObject parent = child.Parent;
            if (parent != null)
            {
                Panel parentPanel = parent as Panel;
                if (parentPanel != null)
                {
                    parentPanel.Children.Remove(child);
                    return;
                }

                Decorator parentDecorator = parent as Decorator;
                if (parentDecorator != null)
                {
                    if (parentDecorator.Child == child)
                    {
                        parentDecorator.Child = null;
                    }
                    return;
                }

                ContentPresenter parentContentPresenter = parent as ContentPresenter;
                if (parentContentPresenter != null)
                {
                    if (parentContentPresenter.Content == child)
                    {
                        parentContentPresenter.Content = null;
                    }
                    return;
                }

                ContentControl parentContentControl = parent as ContentControl;
                if (parentContentControl != null)
                {
                    if (parentContentControl.Content == child)
                    {
                        parentContentControl.Content = null;
                    }
                    return;
                }
            }
        }
        
        #region SET_PRESET

        private void SetPreset(object oitem)
        {
            IBinDataItem item = oitem as IBinDataItem;
            if (item == null || Model == null || Model.CompPresets == null)
            {
                return;
            }

            // Compositions is always included. When LiveSet is allowed the type becomes
            // Compositions plus Transitions, and Effects is added when the setting reads "true" in
            // any letter case.
            DirectoryProperties.ShortcutType type = 0;

            type |= DirectoryProperties.ShortcutType.Compositions;
            if ((AllowedModes & SwitcherConfigurationMode.LiveSet) == SwitcherConfigurationMode.LiveSet)
                type = DirectoryProperties.ShortcutType.Compositions | DirectoryProperties.ShortcutType.Transitions;

            if (FrameWork.Versions.CLR.Access.Setting("/animated_effects/enabled").ToLower() == "true")
                type |= DirectoryProperties.ShortcutType.Effects;
            Window mainWindow = Application.Current.MainWindow;
            XDFileBrowserController filebrowser = new XDFileBrowserController();
            // Runs once the browser closes. An error string is reported as a high-priority
            // notification, and the preset changes only when exactly one asset was chosen.
            filebrowser.FileBrowserFinished += (s, ee) =>
            {
                if (!string.IsNullOrEmpty(ee.Error))
                    NotificationSystem.Instance.AddMessage("Unhandled Filebrowser Exception: " + ee.Error, PriorityLevel.High);
                if (ee.ListOfAssets.Count == 1)
                {
                    // Item 0 is never overwritten: if it was the target, preset 1 is selected and
                    // receives the file instead.
                    if (item == Model.CompPresets[0]) 
                    {
                        Model.PresetIndex = 1;
                        item = Model.CompPresets[1];
                    }
                    string filename = ee.ListOfAssets[0].Uri.LocalPath;
                    item.Filename = filename;
                    // The macro index is the combo index minus one; a file written into combo
                    // entry 2 is sent as index 1.
                    int comboIndex = Model.CompPresets.ToList().IndexOf(item);
                    if (Model.ShortcutsService != null)
                    {
                        ShortcutEventArgs args = new ShortcutEventArgs();
                        args.SetValue("index", comboIndex - 1);
                        args.SetValue("filename", filename);
                        Model.ShortcutsService.SentToMacros(Model, "set_mix_effect_bin_file", args);
                    }
                    // The index is set while changes are suspended, and UpdatePreset is then
                    // called explicitly so the preset is applied after the change.
                    Model.SuspendChanges();
                    try
                    {
                        Model.PresetIndex = comboIndex;
                    }
                    finally
                    {
                        Model.ResumeChanges();
                    }
                    Model.UpdatePreset();
                }
                // The combo's window is closed whether or not a file was picked.
                CompCombo.CloseWindow();
            };
            filebrowser.OpenFileBrowser(mainWindow, SelectionMode.Single, type, type);
            CompCombo.ActivateWindow();
        }

        

        #endregion

        #region ADD_BUTTON

        // When a new set is added
        void AddButtonClicked(object sender, EventArgs e)
        {
            // Guards against a missing model or presets and an index outside the array before
            // looking up the current preset.
            if (Model == null || Model.CompPresets == null || Model.PresetIndex < 0 || Model.PresetIndex >= Model.CompPresets.Length)
            {
                return;
            }

            SetPreset(Model.CompPresets[Model.PresetIndex]);
        }
        #endregion

        #region FTB_BUTTON

        private void FTBClick(object sender, RoutedEventArgs e)
        {
            if (FTBPressed != null)
            {
                // A new RoutedEventArgs is raised rather than the click's own arguments.
                FTBPressed(this, new RoutedEventArgs());
            }
        }

        #endregion

        #region SPEED_SLIDER

        /// <summary>
        /// Public field filled in by SpeedComboInitialized from the XAML speed combo.
        /// </summary>
        public Components.UI.VideoControls.SpeedComboControl TransitionSpeedSlider;

        private void SpeedComboInitialized(object sender, EventArgs e)
        {
            // bindSliders is true only while the field is still null, so the mouse handlers are
            // attached once even if Initialized fires again.
            bool bindSliders = TransitionSpeedSlider == null;

            TransitionSpeedSlider = sender as Components.UI.VideoControls.SpeedComboControl;

            DSK_Control.UpdateSpeedBinding(TransitionSpeedSlider, Model.DskModel);

            if (bindSliders && TransitionSpeedSlider != null)
            {
                TransitionSpeedSlider.PreviewMouseDown += TransitionSpeedSlider_PreviewMouseDown;
                // Mouse up reuses the mouse-down handler, so the speed binding is refreshed on
                // both press and release.
                TransitionSpeedSlider.PreviewMouseUp += TransitionSpeedSlider_PreviewMouseDown;
            }
        }

        void TransitionSpeedSlider_PreviewMouseDown(object sender, EventArgs e)
        {
            DSK_Control.UpdateSpeedBinding(TransitionSpeedSlider, Model.DskModel);
        }

        private void TransitionSpeedSlider_TimeChanged(object sender, Components.UI.Controls.TimeDisplayChangedEventArgs e)
        {
            Components.UI.VideoControls.SpeedComboControl sCombo = sender as Components.UI.VideoControls.SpeedComboControl;

            if (sCombo == null) return;

            // Total time is capped at 30: with a multiplier of 2 and Seconds 20 the product is 40,
            // so Seconds is set to 15 and the model is not updated on this pass.
            if (sCombo.Seconds * sCombo.DisplayMultiplier > 30)
            {
                sCombo.Seconds = 30 / sCombo.DisplayMultiplier;
                return;
            }
            
            // Speed is pushed to the model only while the Dsk sub-model is active.
            if (Model == null || !Model.DskModel.IsActive) return;

            Model.DskModel.SetSpeed(sCombo.Seconds);
            DSK_Control.UpdateSpeedBinding(TransitionSpeedSlider, Model.DskModel);

            // The combo window is not reactivated while a TimeCodeDisplay holds mouse capture;
            // SpeedCombo_LostMouseCapture reactivates it once capture ends.
            if(!(Mouse.Captured is Components.UI.Controls.TimeCodeDisplay))
            CompCombo.ActivateWindow();
        }

        private void ReversedChanged(object sender, EventArgs e)
        {
            Components.UI.VideoControls.SpeedComboControl spdCombo = (Components.UI.VideoControls.SpeedComboControl)sender;
            // A locked Dsk model drops the change. Otherwise the toggle_reverse command is sent
            // with the new state while changes are suspended, and the finally block resumes them
            // even if the command throws.
            if (Model == null || Model.DskModel == null || Model.DskModel.IsChangesLocked ) return;

            Model.DskModel.SuspendChanges();
            try
            {
                if (Model.DskModel.ShortcutsService != null)
                    Model.DskModel.ShortcutsService.TriggerCommand(Model.DskModel, "toggle_reverse", spdCombo.IsReversed, true);
            }
            finally { Model.DskModel.ResumeChanges(); }
        }

        private void PingPongChanged(object sender, EventArgs e)
        {
            Components.UI.VideoControls.SpeedComboControl spdCombo = (Components.UI.VideoControls.SpeedComboControl)sender;
            // Same pattern as ReversedChanged, using toggle_autoreverse and the ping-pong state.
            if (Model == null || Model.DskModel == null || Model.DskModel.IsChangesLocked) return;

            Model.DskModel.SuspendChanges();
            try
            {
                if (Model.DskModel.ShortcutsService != null)
                    Model.DskModel.ShortcutsService.TriggerCommand(Model.DskModel, "toggle_autoreverse", spdCombo.IsPingPong, true);
            }
            finally { Model.DskModel.ResumeChanges(); }
        }

        private void SpeedCombo_LostMouseCapture(object sender, MouseEventArgs e)
        {
            CompCombo.ActivateWindow();
        }

        #endregion

        #region ALLOWED_MODES
        protected virtual void OnAllowedModesChanged()
        {
            // Only a single allowed mode turns ContentOnly off on both children. Dsk plus LiveSet,
            // or None, leaves ContentOnly as it was.
            if (AllowedModes == SwitcherConfigurationMode.Dsk || AllowedModes == SwitcherConfigurationMode.LiveSet)
            {
                Dsk.ContentOnly = LiveSet.ContentOnly = false;
            }
        }

        #endregion
    }
}
