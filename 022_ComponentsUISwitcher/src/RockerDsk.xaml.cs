/*
 * Drives two preset drop-downs, CompCombo_left and CompCombo_right, and their speed controls for
 * one DskModel. Assigning Model does three things. It restores both selected indices from the
 * model's Extra attributes. It listens to the model's PresetIndex so a newly chosen preset lands
 * in the left drop-down. It binds EffectName one-way to the model. User actions are sent as named
 * commands through IShortcutsService (select, set transition file, toggle reverse and
 * auto-reverse) instead of being written to the model directly. Speed edits go to the model or to
 * a PresetConverter.Preset wrapper, and each index change is saved back into Extra.
 */
namespace Components.UI.Switcher
{
    #region Namespace Imports

    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;

    using Components.UI.Config;
    using Components.UI.FileBrowsers.FileBrowserHelper;
    using Components.UI.Services.Interfaces.Entities;
    using Components.UI.Services.Interfaces.Services;
    using Components.UI.Shortcuts;
    using Components.UI.Switcher.Models;
    using Components.UI.VideoControls;

    #endregion

    /// <summary>
    /// Interaction logic for RockerDsk.xaml
    /// </summary>
    public partial class RockerDsk : UserControl, INotifyPropertyChanged
    {
        #region Dependency Properties

        /// <summary>
        /// The property has a coerce callback and no change callback. Every value, including those
        /// from the one-way model binding set in Model, passes through EffectName_Coerce.
        /// </summary>
        public static readonly DependencyProperty EffectNameProperty = DependencyProperty.Register(
            "EffectName",
            typeof(string),
            typeof(RockerDsk),
            new PropertyMetadata(string.Empty, null, EffectName_Coerce));

        #endregion

        public enum TakeModeType
        {
            Cut,

            Auto
        }

        /// <summary>
        /// Filled lazily by the ShortcutsService getter on first use.
        /// </summary>
        private IShortcutsService _shortcutsService;

        /// <summary>
        /// Dsk-model
        /// </summary>
        private DskModel _model;

        #region Fields

        /// <summary>
        /// These are the starting positions of the two drop-downs until a model's Extra supplies
        /// saved values. Both are at least 2, the range SyncSelection moves selections within.
        /// </summary>
        private int _leftSelectedIndex = 2;
        private int _rightSelectedIndex = 3;

        #endregion

        #region Constructors and Destructors

        public RockerDsk()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Public Events

        #region INotifyPropertyChanged Members

        /// <summary>
        /// The property changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets Model.
        /// </summary>
        public DskModel Model
        {
            get
            {
                return this._model;
            }
            // Assigning the same model does nothing. The new model stays suspended for the whole
            // switch and is resumed in the finally block, so it resumes even if restoring from
            // Extra throws.
            set
            {
                if (this._model == value)
                {
                    return;
                }
                if (value != null)
                {
                    value.SuspendChanges();
                }
                try
                {
                    if (this._model != null)
                    {
                        // Detaches from the previous model first. Otherwise its PresetIndex
                        // changes would keep reaching SyncSelection, which would then drop them
                        // because the sender is no longer the current model.
                        DependencyPropertyDescriptor.FromProperty(DskModel.PresetIndexProperty, typeof(DskModel))
                            .RemoveValueChanged(this._model, this.SyncSelection);
                    }

                    this._model = value;
                    this.NotifyPropertyChanged("Model");
                    // Replaces any earlier EffectName binding with one that reads EffectName from
                    // the new model.
                    this.SetBinding(
                        EffectNameProperty,
                        new Binding { Path = new PropertyPath("EffectName"), Source = value, Mode = BindingMode.OneWay });
                    // AddValueChanged runs only when a model is assigned.
                    if (value != null)
                    {
                        DependencyPropertyDescriptor.FromProperty(DskModel.PresetIndexProperty, typeof(DskModel))
                            .AddValueChanged(value, this.SyncSelection);
                    }
                    // Saved indices replace the current ones only when they are present and
                    // different, and each change is announced so bound drop-downs update. The
                    // fields are set directly, bypassing the setters, so these values are not
                    // written back into Extra.
                    if (value != null && value.Extra != null)
                    {
                        if (value.Extra.Attribute("selected_index_left") != null)
                        {
                            var indexLeft = (int)value.Extra.Attribute("selected_index_left");
                            if (this._leftSelectedIndex != indexLeft)
                            {
                                this._leftSelectedIndex = indexLeft;
                                this.NotifyPropertyChanged("LeftSelectedIndex");
                            }
                        }
                        if (value.Extra.Attribute("selected_index_right") != null)
                        {
                            var indexRight = (int)value.Extra.Attribute("selected_index_right");
                            if (this._rightSelectedIndex != indexRight)
                            {
                                this._rightSelectedIndex = indexRight;
                                this.NotifyPropertyChanged("RightSelectedIndex");
                            }
                        }
                    }

                    // Applies the model's current PresetIndex immediately, because the listener
                    // fires only on later changes. With a null model it returns at once.
                    this.SyncSelection(this._model, null);
                }
                finally
                {
                    if (value != null)
                    {
                        value.ResumeChanges();
                    }
                }
            }
        }

        /// <summary>
        /// Moves the left drop-down to the model's PresetIndex unless either drop-down already
        /// shows it, and leaves indices below 2 alone. For example, with left at 2 and right at 3,
        /// PresetIndex 5 sets left to 5, while PresetIndex 3 or 1 changes nothing.
        /// </summary>
        private void SyncSelection(object sender, EventArgs e)
        {
            // Events from a model that is no longer current are ignored.
            if (this.Model == null || sender != this.Model)
            {
                return;
            }
            if (this.RightSelectedIndex == this.Model.PresetIndex || this.LeftSelectedIndex == this.Model.PresetIndex
                || this.Model.PresetIndex < 2)
            {
                return;
            }
            // Going through the property also saves the index into Extra as selected_index_left.
            this.LeftSelectedIndex = this.Model.PresetIndex;
        }

        /// <summary>
        /// Gets ShortcutsService.
        /// </summary>
        public IShortcutsService ShortcutsService
        {
            get
            {
                // A null result is not cached, so resolution is tried again on the next access.
                if (this._shortcutsService == null)
                {
                    this._shortcutsService = ServiceResolver.ResolveService<IShortcutsService>();
                }
                return this._shortcutsService;
            }
        }

        /// <summary>
        /// Gets or sets EffectName.
        /// </summary>
        public string EffectName
        {
            get
            {
                return (string)this.GetValue(EffectNameProperty);
            }
            set
            {
                this.SetValue(EffectNameProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets LeftSelectedIndex.
        /// </summary>
        public int LeftSelectedIndex
        {
            get
            {
                return this._leftSelectedIndex;
            }
            set
            {
                if (value == this._leftSelectedIndex)
                {
                    return;
                }

                // An equal value returns early with no notification. Without a model the index
                // changes only locally; with one it is saved into Extra as selected_index_left.
                this._leftSelectedIndex = value;
                this.NotifyPropertyChanged("LeftSelectedIndex");
                if (this.Model != null)
                {
                    this.Model.AddExtra("selected_index_left", value);
                }
            }
        }

        /// <summary>
        /// Gets or sets RightSelectedIndex.
        /// </summary>
        public int RightSelectedIndex
        {
            get
            {
                return this._rightSelectedIndex;
            }
            set
            {
                if (value == this._rightSelectedIndex)
                {
                    return;
                }

                // Mirrors LeftSelectedIndex, saving the value under selected_index_right.
                this._rightSelectedIndex = value;
                this.NotifyPropertyChanged("RightSelectedIndex");
                if (this.Model != null)
                {
                    this.Model.AddExtra("selected_index_right", value);
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Notifies listeners of property change.
        /// </summary>
        /// <param name="p">Property to triggers changes</param>
        protected void NotifyPropertyChanged(string p)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(p));
            }
        }

        /// <summary>
        /// Switches to other Preview-Source when SelectionChanged is triggered.
        /// </summary>
        /// <param name="sender">System-Media-Control</param>
        /// <param name="e">Event Arguments</param>
        private void CompSelectionChanged(object sender, EventArgs e)
        {
            // Nothing is sent without a model, while the model reports its changes as locked, or
            // when no shortcuts service resolves.
            if (this.Model == null || this.Model.IsChangesLocked)
            {
                return;
            }
            if (this.ShortcutsService == null)
            {
                return;
            }

            // Drop-down index 1 selects the fade. Any other index is shifted down by one, so index
            // 4 sends select_index 3. The sender must be a ComboBox; MouseDownLeft and
            // MouseDownRight pass the drop-downs themselves.
            if ((sender as ComboBox).SelectedIndex == 1)
            {
                this.ShortcutsService.TriggerCommand(this.Model, "select_fade", null, true);
            }
            else
            {
                this.ShortcutsService.TriggerCommand(
                    this.Model, "select_index", (sender as ComboBox).SelectedIndex - 1, true);
            }

            // SetSpeed with no argument runs after either command.
            this.Model.SetSpeed();
        }

        /// <summary>
        /// Sets the tag to a non-null value so that later changes of the Seconds property are handled
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void TransitionSpeedSlider_MouseEnter(object sender, MouseEventArgs e)
        {
            (sender as SpeedComboControl).Tag = true;
            (sender as SpeedComboControl).MouseEnter -= this.TransitionSpeedSlider_MouseEnter;
        }

        /// <summary>
        /// The transition speed slider_ time changed.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void TransitionSpeedSlider_TimeChanged(object sender, Controls.TimeDisplayChangedEventArgs e)
        {
            // A time change is handled only once Tag is set. TransitionSpeedSlider_MouseEnter sets
            // it on the control's first mouse entry and then unsubscribes, so earlier changes are
            // ignored.
            var control = sender as SpeedComboControl;
            if (control == null || control.Tag == null)
            {
                return;
            }

            // Caps the displayed time at 30. With DisplayMultiplier 2 and Seconds 20 the displayed
            // value is 40, so Seconds is set back to 15 and nothing is stored in this pass.
            if ((control.Seconds * control.DisplayMultiplier) > 30)
            {
                control.Seconds = 30 / control.DisplayMultiplier;
            }
            else
            {
                // Speed is applied only while the model is active.
                if (this.Model == null || !this.Model.IsActive)
                {
                    return;
                }
                // A wrapped preset keeps its speed on the preset itself; otherwise the speed goes
                // to the model.
                if (control.DataContext is PresetConverter.Preset) 
                {
                    (control.DataContext as PresetConverter.Preset).Speed = control.Seconds;
                }
                else
                {
                    this.Model.SetSpeed(control.Seconds);
                    // Re-establishes a one-way binding of Seconds to the Speed of the control's
                    // DataContext after the model speed has been set.
                    control.SetBinding(
                        SpeedComboControl.SecondsProperty, new Binding { Path = new PropertyPath("Speed"), Mode = BindingMode.OneWay });
                    // While a TimeCodeDisplay holds the mouse capture, the drop-down windows are
                    // not reactivated here. SpeedCombo_LostMouseCapture reactivates them once the
                    // capture ends.
                    if (!(Mouse.Captured is Controls.TimeCodeDisplay))
                    {
                        this.CompCombo_left.ActivateWindow();
                        this.CompCombo_right.ActivateWindow();
                    }
                }
            }
        }

        /// <summary>
        /// Causes playback-start when the right Preview is being clicked
        /// </summary>
        /// <param name="sender">
        /// The system-event sender
        /// </param>
        /// <param name="e">
        /// The mouse-event arguments
        /// </param>
        private void MouseDownRight(object sender, MouseButtonEventArgs e)
        {
            // Reuses CompSelectionChanged with the right drop-down as sender, so a click resends
            // that drop-down's current selection as a command.
            this.CompSelectionChanged(this.CompCombo_right, null);
        }

        /// <summary>
        /// Causes playback-start when the left Preview is being clicked
        /// </summary>
        /// <param name="sender">
        /// The system-event sender
        /// </param>
        /// <param name="e">
        /// The mouse-event arguments
        /// </param>
        private void MouseDownLeft(object sender, MouseButtonEventArgs e)
        {
            // Same as MouseDownRight, but for the left drop-down.
            this.CompSelectionChanged(this.CompCombo_left, null);
        }

        /// <summary>
        /// Opens the ComboBox
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void OpenComboClickedLeft(object sender, RoutedEventArgs e)
        {
            this.CompCombo_left.IsDropDownOpen = true;
        }

        /// <summary>
        /// Opens the ComboBox
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void OpenComboClickedRight(object sender, RoutedEventArgs e)
        {
            this.CompCombo_right.IsDropDownOpen = true;
        }

        /// <summary>The set preset.</summary>
        /// <param name="oitem">The oitem.</param>
        private void SetPreset_Left(object oitem)
        {
            // The index notification is raised even though the index is unchanged, so bindings
            // re-read it after the preset is set.
            this.SetPresetInternal(oitem);
            this.NotifyPropertyChanged("LeftSelectedIndex");
        }

        /// <summary>The set preset.</summary>
        /// <param name="oitem">The oitem.</param>
        private void SetPreset_Right(object oitem)
        {
            this.SetPresetInternal(oitem);
            this.NotifyPropertyChanged("RightSelectedIndex");
        }

        /// <summary>The set preset internal.</summary>
        /// <param name="oitem">The oitem.</param>
        private void SetPresetInternal(object oitem)
        {
            // The browser opens only for a TransitionPreset item and only when a model is
            // assigned.
            if (!(oitem is DskModel.TransitionPreset) || this.Model == null)
            {
                return;
            }

            // Three shortcut kinds are combined into one flag set, which is passed as both option
            // arguments of OpenFileBrowser.
            var fileBrowserOptions = DirectoryProperties.ShortcutType.LocalFileSystem;
            fileBrowserOptions |= DirectoryProperties.ShortcutType.ComputerRoot;
            fileBrowserOptions |= DirectoryProperties.ShortcutType.AdobeAfterEffectsFileSystem;

            var root = Application.Current.MainWindow;
            var controller = new XDFileBrowserController();
            // This handler runs when the browser finishes. It reads this.Model and
            // ShortcutsService at that moment, not when the browser was opened.
            controller.FileBrowserFinished +=
                (s, ee) =>
                    {
                        // An error is reported to the notification system, but the rest of the
                        // handler still runs.
                        if (!string.IsNullOrEmpty(ee.Error))
                        {
                            NotificationSystem.Instance.AddMessage(
                                "Unhandled Filebrowser Exception: " + ee.Error, PriorityLevel.Error);
                        }

                        // A transition is set only for exactly one chosen file and a preset Index
                        // above 2. The command index is Index minus 2, so preset Index 5 sends
                        // index 3 together with the file's local path.
                        if (ee.ListOfAssets.Count == 1 && this.ShortcutsService != null
                            && oitem is DskModel.TransitionPreset
                            && (oitem as DskModel.TransitionPreset).Index > 2)
                        {
                            var evt = new ShortcutEventArgs();
                            evt.SetValue("index", (oitem as DskModel.TransitionPreset).Index - 2);
                            evt.SetValue("path", ee.ListOfAssets[0].Uri.LocalPath);
                            this.ShortcutsService.TriggerCommand(this.Model, "set_transition", evt, true);
                        }

                        // Both drop-down windows close whether or not a file was used.
                        this.CompCombo_right.CloseWindow();
                        this.CompCombo_left.CloseWindow();
                    };
            controller.OpenFileBrowser(root, SelectionMode.Single, fileBrowserOptions, fileBrowserOptions);

            // Reactivates both drop-down windows right after the browser is opened.
            this.CompCombo_right.ActivateWindow();
            this.CompCombo_left.ActivateWindow();
        }

        /// <summary>
        /// Triggered when the transition's reverse property is changed
        /// </summary>
        /// <param name="sender">Sender of this event</param>
        /// <param name="e">Event arguments</param>
        private void ReversedChanged(object sender, EventArgs e)
        {
            // This is a direct cast, so a sender of another type throws here instead of reaching
            // the null check.
            var control = (SpeedComboControl)sender;
            if (control == null || this.Model == null || this.Model.IsChangesLocked)
            {
                return;
            }

            // For a wrapped preset, Reverse is stored on the preset itself and no command is sent.
            if (control.DataContext is PresetConverter.Preset)
            {
                (control.DataContext as PresetConverter.Preset).Reverse = control.IsReversed;
                return;
            }
            // The command runs with the model suspended, and the finally block resumes the model
            // even if the command throws.
            this.Model.SuspendChanges();
            try
            {
                if (this.ShortcutsService != null)
                {
                    this.ShortcutsService.TriggerCommand(this.Model, "toggle_reverse", control.IsReversed, true);
                }
            }
            finally 
            {
                this.Model.ResumeChanges();
            }
        }

        /// <summary>
        /// Triggered when the transition's pingpong property is changed
        /// </summary>
        /// <param name="sender">Sender of this event</param>
        /// <param name="e">Event arguments</param>
        private void PingPongChanged(object sender, EventArgs e)
        {
            // Same flow as ReversedChanged, but for IsPingPong and the toggle_autoreverse command.
            var control = (SpeedComboControl)sender;
            if (control == null || this.Model == null || this.Model.IsChangesLocked)
            {
                return;
            }

            if (control.DataContext is PresetConverter.Preset)
            {
                (control.DataContext as PresetConverter.Preset).PingPong = control.IsPingPong;
                return;
            }

            this.Model.SuspendChanges();
            try
            {
                if (this.ShortcutsService != null)
                {
                    this.ShortcutsService.TriggerCommand(this.Model, "toggle_autoreverse", control.IsPingPong, true);
                }
            }
            finally
            {
                this.Model.ResumeChanges();
            }
        }

        /// <summary>Checks if the effect-name property can actually be changed with the
        /// new value and alters the value if needed.</summary>
        /// <param name="d">DependencyObject where the effect name is set</param>
        /// <param name="baseValue">The to-be-set value</param>
        /// <returns>Actual effect name.</returns>
        private static object EffectName_Coerce(DependencyObject d, object baseValue)
        {
            // Without a model the incoming value is kept as is. When PresetIndex
            // is 0 or less, the incoming value is ignored and the current name is kept, except
            // that "cut" (any case) is shown as "Fade".
            var item = (RockerDsk)d;
            if (item.Model != null && item.Model.PresetIndex <= 0)
            {
                // The current value is read from the property itself and baseValue is discarded.
                // For example, with PresetIndex 0, a current value of "Cut" and an incoming "Mix",
                // the result is "Fade".
                var str = item.EffectName;
                if (string.Equals(str, "cut", StringComparison.CurrentCultureIgnoreCase))
                {
                    return "Fade";
                }
                return str;
            }
            return baseValue;
        }

        /// <summary>
        /// Reactivates both drop-down windows once a speed control loses mouse capture.
        /// </summary>
        private void SpeedCombo_LostMouseCapture(object sender, MouseEventArgs e)
        {
            this.CompCombo_left.ActivateWindow();
            this.CompCombo_right.ActivateWindow();
        }

        /// <summary>
        /// Applies the same reactivation after a speed button is clicked.
        /// </summary>
        private void SpeedButtonClicked(object sender, EventArgs e)
        {
            this.CompCombo_left.ActivateWindow();
            this.CompCombo_right.ActivateWindow();
        }
        #endregion
    }
}
