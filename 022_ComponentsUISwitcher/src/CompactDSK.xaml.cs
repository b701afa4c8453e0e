/*
 * Shows a compact keyer panel for one DskModel: a source combo box, a transition combo, a speed
 * control and an OpenGL preview. Setting Model removes the value-changed listeners from the old
 * model, rebuilds the source list, listens to the new model's SourceIndex and PresetIndex, then
 * copies the model's state into the combo. User picks go the other way: source, transition,
 * preset-file and Auto actions become named commands sent through a shortcuts service, with the
 * model as the target. The _loading flag and the model's SuspendChanges/ResumeChanges pairs wrap
 * code that sets the UI from the model, so those UI changes are not sent back as commands. Most
 * list, preview and speed-binding work is delegated to static helpers on DSK_Control.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Components.UI.Config;
using Components.UI.Controls;
using Components.UI.FileBrowsers.FileBrowserHelper;
using Components.UI.Services;
using Components.UI.Services.Interfaces.Entities;
using Components.UI.Services.Interfaces.Services;
using Components.UI.Shortcuts;
using Components.UI.Switcher.Models;
using Components.UI.VideoControls;
using Components.UI.VideoControls.Interfaces;
using Framework.UI;
using FrameWork.Versions.CLR;
using WindowsInput;
using Utilities.LiveSetControls;

namespace Components.UI.Switcher
{
    /// <summary>
    /// Interaction logic for CompactDSK.xaml
    /// </summary>
    public partial class CompactDSK : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Static, so every instance shares it; it is read from Switcher.TheColumnList once, when
        /// the type initializes.
        /// </summary>
        internal static ColumnList m_ColumnList = Switcher.TheColumnList;
        /// <summary>
        /// Combo index where the color-group entries begin. SetupDSKSourcesStatic sets it by ref,
        /// and it is added to a color-group index to get a combo position.
        /// </summary>
        int _colorGroupsItemIndex = 0;
        private DskModel _model;
        string _title;
        IShortcutsService _shortcutsService = null;
        /// <summary>
        /// True only while the Model setter runs, so CompSelectionChanged ignores selection changes
        /// that come from rebuilding the lists.
        /// </summary>
        private bool _loading = false;
        /// <summary>
        /// Not created here; SpeedComboInitialized assigns it when the XAML speed control
        /// initializes.
        /// </summary>
        public SpeedComboControl TransitionSpeedSlider;

        public CompactDSK()
        {
            InitializeComponent();

            // If the service is not registered, the control still works but without a live
            // preview.
            ITCHDLiveService service = ServiceResolver.ResolveService<ITCHDLiveService>();
            if(service == null)
                return;

            service.AttachPreviewToOpenGL(openGLPreview);
        }

        public DskModel Model

        {
            get { return _model; }

            set
            {
                // Assigning the same instance again returns early, so its handlers are never added
                // twice.
                if (_model == value)
                    return;

                try
                {
                    _loading = true;

                    // Detach from the outgoing model so it stops calling into this control.
                    if (_model != null)
                    {
                        DependencyPropertyDescriptor.FromProperty(DskModel.SourceIndexProperty, typeof(DskModel)).RemoveValueChanged(_model, SourceIndexChanged);
                        DependencyPropertyDescriptor.FromProperty(DskModel.PresetIndexProperty, typeof(DskModel)).RemoveValueChanged(_model, PresetIndexChanged);
                    }

                    _model = value;

                    // Runs after _model is replaced so the pip flag matches the new model; it also
                    // runs when the new value is null.
                    Setup_DSK_Sources();

                    if (_model != null)
                    {
                        DependencyPropertyDescriptor.FromProperty(DskModel.SourceIndexProperty, typeof(DskModel)).AddValueChanged(value, SourceIndexChanged);
                        DependencyPropertyDescriptor.FromProperty(DskModel.PresetIndexProperty, typeof(DskModel)).AddValueChanged(value, PresetIndexChanged);
                        // The progress-indicator binding uses the new model's TBar as its source,
                        // not the model itself.
                        this.SetBinding(DSK_Control.ShowProgressIndicatorProperty, new Binding("ShowProgressIndicator") { Source = value.TBar });
                        // Value-changed events fire only on later changes, so the current source
                        // is pushed to the UI once by hand.
                        SourceIndexChanged(null, null);
                    }

                    OnPropertyChanged("Model");
                }
                finally
                {
                    // Cleared in finally so a throwing setup step cannot leave selection handling
                    // disabled.
                    _loading = false;
                }
            }
        }
        public string Title
        {
            get { return _title; }
            set
            {
                if(_title==value)
                    return;

                _title = value;

                OnPropertyChanged("Title"); 
            }
        }
        public IShortcutsService ShortcutsService
        {
            get
            {
                // Resolved lazily and cached once found; if resolution returns null, the next
                // access tries again.
                if (_shortcutsService == null)
                    _shortcutsService = ServiceResolver.ResolveService<IShortcutsService>();

                return _shortcutsService;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void Auto()
        {
			if (Model == null)
				return;

            // Uses the model's own ShortcutsService rather than this control's ShortcutsService
            // property.
            Model.ShortcutsService.TriggerCommand(Model, "auto", null);
        }
        protected void OnPropertyChanged(string property)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(property));
        }


        private void DSK_Source_Combobox_SelectedItemChanged(object sender, EventArgs e)
        {
            // The selection handlers check Model.IsChangesLocked; SourceIndexChanged sets the
            // combo only between Model.SuspendChanges and Model.ResumeChanges.
            if (ShortcutsService == null || Model == null || Model.IsChangesLocked || DesignerProperties.GetIsInDesignMode(this) || DSK_Source_Combobox.SelectedItem == null)
                return;

            MenuItem menuItem = DSK_Source_Combobox.SelectedItem;

            // The item's Tag picks the command: a Column selects a named input by Id, and a color
            // source selects by absolute combo position.
            if (menuItem != null && menuItem.Tag is Column)
            {
                ShortcutsService.TriggerCommand(Model, "select_named_input", (menuItem.Tag as Column).Id);
            }
            else if (menuItem != null && menuItem.Tag is IColorInputSource)
            {
				// Example: with the color entries starting at 10 and a source Index of 2, "select"
				// is sent with 12.
				ShortcutsService.TriggerCommand(Model, "select", _colorGroupsItemIndex + (menuItem.Tag as IColorInputSource).Index);
            }
            updateOverlayLabel();
        }
        void Setup_DSK_Sources()
        {
            if (DesignerProperties.GetIsInDesignMode(this))
                return;
            // The ref argument refreshes _colorGroupsItemIndex; pip is false when there is no
            // model.
            DSK_Control.SetupDSKSourcesStatic(DSK_Source_Combobox, ref _colorGroupsItemIndex, this, includeOnyxDSK3: true, pip: Model != null && Model.IsPip);
        }
		void SourceIndexChanged(object sender, EventArgs e)
		{
			if (Model == null)
				return;

            Model.SuspendChanges();
            try
            {
                // A color group, when set, takes priority over SourceIndex for the combo position.
                if (Model.ColorGroupIndex.HasValue)
                {
                    DSK_Source_Combobox.SelectedIndex = _colorGroupsItemIndex + Model.ColorGroupIndex.Value;
                    updateOverlayLabel();
                }
                else
                    DSK_Source_Combobox.SelectedIndex = Model.SourceIndex;
                // The preview always refreshes, whichever branch set the combo.
                UpdateOpenGLPreview(Model.SourceColumn, false, false);
            }
            finally { Model.ResumeChanges();  }


		}
        void PresetIndexChanged(object sender, EventArgs e)
        {
            // A preset change only re-binds the speed control to the model.
            DSK_Control.UpdateSpeedBinding(TransitionSpeedSlider, Model);
        }

        internal void UpdateOpenGLPreview(Column column = null, bool main_switcher = false, bool row = true)
        {						
            DSK_Control.UpdateOpenGLPreview(Model, openGLPreview, column, main_switcher, row);
        }

        private void updateOverlayLabel()
        {
            if(Model != null)
            {
                // Label colors by color-group index: 0 and 3 are grey (160), and 1 and 2 are
                // near-black (16). The range check below limits the index to the color-source
                // count; any index of 4 or more falls back to grey.
                SolidColorBrush overlay_label_color = new System.Windows.Media.SolidColorBrush(Color.FromRgb(160, 160, 160));
                Color[] colors_array = new Color[]{overlay_label_color.Color, Color.FromRgb(16, 16, 16),Color.FromRgb(16, 16, 16), overlay_label_color.Color };
                //set the overlay in the DSK, if the shortcut is color group.
                if( Model.ColorGroupIndex.HasValue && Model.ColorGroupIndex.Value >= 0  && Model.ColorGroupIndex.Value < ColorGroupInputs.Instance.ColorSources.Length)
                {
                    // The binding path indexes ColumnList by the group's named input, so the label
                    // follows that column's CustomLongName rather than a fixed copy.
                    DSK_Source_Combobox.SetBinding(HierarchicalCombo.OverlayLabelTextProperty, new Binding("ColumnList[" + ColorGroupInputs.Instance.ColorSources[Model.ColorGroupIndex.Value].AvailableNamedInput + "].CustomLongName")
                    {
                        Source = new ObjectDataProvider() { ObjectType = typeof(ColumnListSource) }
                    });
                    DSK_Source_Combobox.OverlayLabelColor = new SolidColorBrush(Model.ColorGroupIndex.Value >= colors_array.Length ? overlay_label_color.Color : colors_array[Model.ColorGroupIndex.Value] );
                }
                else
                    DSK_Source_Combobox.OverlayLabelText = "";

            }
               
        }
        private void CompSelectionChanged(object sender, EventArgs e)
        {
            // _loading blocks commands while the Model setter rebuilds the combos.
            if(Model == null || Model.IsChangesLocked || _loading)
                return;

            Model.SuspendChanges();
            try
            {
                // Returning here still runs the finally block, but the SetSpeed call below is then
                // skipped.
                if (ShortcutsService == null)
                    return;

                // Combo position 1 is fade. For other positions, the raw position is stored in the
                // shortcut state and the command gets position minus one; for example, position 3
                // sends select_index 2 and position 0 sends -1.
                if (CompCombo.SelectedIndex == 1)
                {
                    Components.UI.Shortcuts.Shortcuts.GetShortcuts().SetState(Model.ParentShortcutsProvider.ShortcutPrefix +  "_select_fade", null);
                    ShortcutsService.TriggerCommand(Model, "select_fade", null);
                }
                else
                {
                    Components.UI.Shortcuts.Shortcuts.GetShortcuts().SetState(Model.ParentShortcutsProvider.ShortcutPrefix + "_select_index", CompCombo.SelectedIndex);
                    ShortcutsService.TriggerCommand(Model, "select_index", CompCombo.SelectedIndex - 1);
                }
            }
            catch { }
            finally { Model.ResumeChanges(); }
            // Reached after a successful selection or a swallowed exception, and runs after
            // changes resume.
            Model.SetSpeed();
        }
        private void DelegateClicked(object sender, MouseButtonEventArgs e)
        {
            if(Model == null)
                return;

            // Holding Control cancels the delegation; otherwise the model takes it.
            e.Handled = true;
            Model.Delegate(Keyboard.Modifiers == ModifierKeys.Control ? DelegateAction.Cancel : DelegateAction.Take);
        }
        private void SetPreset(object oitem)
        {
			if(!(oitem is DskModel.TransitionPreset) || Model == null)
				return;
            // The file browser's filter depends on whether the model is a background keyer. When
            // the "/animated_effects/enabled" setting reads "true" (in any case), the DSK flag is
            // added with a bitwise OR.
            var shortcut_type = Model.IsBackground ? DirectoryProperties.ShortcutType.DSKBackgroundTransitionPresetChoice : DirectoryProperties.ShortcutType.DSKTransitionPresetChoice;

            if(Access.Setting("/animated_effects/enabled").ToLower() == "true")
            {
                shortcut_type = shortcut_type | DirectoryProperties.ShortcutType.DSK;
            }

			var window = Application.Current.MainWindow;

			XDFileBrowserController browser = new XDFileBrowserController();
			browser.FileBrowserFinished += (s, ee) => 
			{
				// An error is reported as a critical notification, but handling of the result
				// continues.
				if(!string.IsNullOrEmpty(ee.Error))
					NotificationSystem.Instance.AddMessage("Unhandled Filebrowser Exception: " + ee.Error, PriorityLevel.Critical);

				// Only a single chosen file and a preset Index above 2 apply a transition; for
				// example, Index 5 selects index 3 and then sends set_transition with index 3 and
				// the file's local path.
				if (ee.ListOfAssets.Count == 1 && ShortcutsService != null && oitem is DskModel.TransitionPreset && (oitem as DskModel.TransitionPreset).Index > 2)
					{
                       
                        var new_index = (oitem as DskModel.TransitionPreset).Index - 2;
                        Model.ShortcutsService.TriggerCommand(Model, "select_index", new_index);
						var e = new ShortcutEventArgs();
                        e.SetValue("index", new_index);
						e.SetValue("path", ee.ListOfAssets[0].Uri.LocalPath);
						ShortcutsService.TriggerCommand(Model, "set_transition", e);

					}

				// The combo window closes whatever the browser returned.
				CompCombo.CloseWindow();
			};
			browser.OpenFileBrowser( window, System.Windows.Controls.SelectionMode.Single,  shortcut_type, shortcut_type );
			CompCombo.ActivateWindow();
        }

        private void SpeedComboInitialized(object sender, EventArgs e)
        {
			// True only on the first initialization, so the mouse handlers below are attached once
			// even if the event fires again.
			var init= TransitionSpeedSlider==null;

            TransitionSpeedSlider= sender as SpeedComboControl;
            DSK_Control.UpdateSpeedBinding(TransitionSpeedSlider,Model);

            if(init && TransitionSpeedSlider != null)
            {				
                TransitionSpeedSlider.PreviewMouseDown += TransitionSpeedSlider_PreviewMouseDown;
                // Press and release share one handler, so the speed binding refreshes at both ends
                // of a click.
                TransitionSpeedSlider.PreviewMouseUp+=TransitionSpeedSlider_PreviewMouseDown;
            }
        }

        private void TransitionSpeedSlider_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            DSK_Control.UpdateSpeedBinding(TransitionSpeedSlider, Model);
        }

        #region Delegate Speed thing
        private void TransitionSpeedSlider_TimeChanged(object sender, TimeDisplayChangedEventArgs e)
        {
            var speedCombo = sender as Components.UI.VideoControls.SpeedComboControl;

            if(speedCombo == null)
                return;

			// Enforce a maximun of 30 seconds
			if(speedCombo.Seconds * speedCombo.DisplayMultiplier > 30)
			{
				speedCombo.Seconds = 30 / speedCombo.DisplayMultiplier;
				return;
			}

            // With no model, or an inactive one, the new time stays on the control and is not
            // written to the model.
            if(Model == null || !Model.IsActive)
            {
                return;
            }

			Model.SetSpeed(speedCombo.Seconds);
            DSK_Control.UpdateSpeedBinding(TransitionSpeedSlider, Model);
            // The combo window is re-activated only when a TimeCodeDisplay does not hold mouse
            // capture.
            if(!(System.Windows.Input.Mouse.Captured is TimeCodeDisplay))
                CompCombo.ActivateWindow();
        }
        #endregion

        void GearClicked(object sender, EventArgs e)
        {
			if(Model==null)
				return;

            // The config panel gets this control, the model and the model's current source column,
            // through a notifier callback for the service.
            ServiceResolver.AddServiceNotifier<ITCHDLiveService>(service => 
            {
                NetUtilities.InvokeIfNecessary(() => 
                {
                    service.ShowConfigPanel(this, Model, Model.SourceColumn);
                });
            });            
        }

        private void ActionClicked(object sender, EventArgs e)
        {
            // The action button runs the same path as Auto().
            Auto();
        }

        private void SpeedCombo_LostMouseCapture(object sender, MouseEventArgs e)
        {
            // Losing capture on the speed control returns focus to the transition combo's window.
            CompCombo.ActivateWindow();
        }

        private void SpeedButtonClicked(object sender, EventArgs e)
        {
            CompCombo.ActivateWindow();
        }       
    }
}
