/*
 * WPF user control for one switcher row's options: a color-group dropdown of menu items, a
 * positioner button and an unlock action. Assigning Model hooks its ColorGroupDetached event and
 * sets up one-way bindings from the model into this control's dependency properties. The model's
 * ColorGroupComboboxIndex then drives which menu item shows a check mark. User choices go back out
 * as "select_color_group" or "clear_color_group" commands through Model.ShortcutsService rather
 * than by writing the model directly. Most callbacks do nothing in the designer or when the
 * application has no main window.
 */
namespace Components.UI.Switcher
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Data;
    using System.Windows.Media;

    using Components.UI.Config;
    using Components.UI.Services;
    using Components.UI.Services.Interfaces.Entities;
    using Components.UI.Services.Interfaces.Services;
    using Framework.UI;

    /// <summary>
    /// Interaction logic for RowOptions_Control.xaml
    /// </summary>
    public partial class RowOptions_Control : UserControl
    {

        #region Dependency Properties

        /// <summary>
        /// The coerce callback runs before the new value is stored, so it can still reach the
        /// outgoing model and unhook it; DP_ModelChanged then hooks and binds the incoming one.
        /// </summary>
        public static readonly DependencyProperty ModelProperty = DependencyProperty.Register("Model", typeof(RowOptionsModel), typeof(RowOptions_Control), new UIPropertyMetadata(null, DP_ModelChanged, OnModelCoerceValue));
        public static readonly DependencyProperty PositionIndicatorProperty = DependencyProperty.Register("PositionIndicator", typeof(bool), typeof(RowOptions_Control));
        /// <summary>
        /// The default comes from the versioning flag, and DP_CoerceHasColorGroup can still force
        /// the value to false.
        /// </summary>
        public static readonly DependencyProperty HasColorGroupProperty = DependencyProperty.Register("HasColorGroup", typeof(bool), typeof(RowOptions_Control), new PropertyMetadata(Components.UI.Switcher.Entities.Versioning.IsColorGroupEnabled, null, DP_CoerceHasColorGroup));
        public static readonly DependencyProperty GroupColorProperty = DependencyProperty.Register("GroupColor", typeof(Brush), typeof(RowOptions_Control));

        #endregion

        public bool bModelChanging = false;
        /// <summary>
        /// True only while ColorGroupItemClick's TriggerCommand call is running, and reset right
        /// after it.
        /// </summary>
        public bool bManualColorChanged = false;

            public RowOptions_Control()
            {
                this.InitializeComponent();

                // Skipping here leaves the menu items without tags or colors in the designer.
                if (DesignerProperties.GetIsInDesignMode(this)) return;

                ColorGroupInputs.Initialize();
                // Only MenuItem entries are paired with color sources, by position. With 8 sources
                // and 10 menu items, items 0 to 7 get Tag 0 to 7 and a color, and the last two
                // keep their defaults.
                var children = colorGroupCombobox.Items.Cast<object>().Where(x => x is MenuItem).Cast<MenuItem>().ToArray();
                for (int i = 0; i < Math.Min(ColorGroupInputs.Instance.ColorSources.Length, children.Length); i++)
                {
                    var child = children[i];
                    child.Tag = i;
                    child.DataContext = ColorGroupInputs.Instance.ColorSources[i].Color;
                }

            }



            private static object OnModelCoerceValue(DependencyObject d, object baseValue)
            {
                if (Application.Current == null || Application.Current.MainWindow == null || DesignerProperties.GetIsInDesignMode(Application.Current.MainWindow)) return baseValue;
                // Before loading finishes, the old model is not unhooked, but the value still goes
                // through.
                if (!Switcher.bFinishedLoading) return baseValue;

                var me = d as RowOptions_Control;
                if (me.Model != null)
                {
                    me.Model.ColorGroupDetached -= me.model_ColorGroupDetached;
                }
                return baseValue;
            }

            private static void DP_ModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
            {
                if (Application.Current == null || Application.Current.MainWindow == null || DesignerProperties.GetIsInDesignMode(Application.Current.MainWindow)) return;

                var me = d as RowOptions_Control;
                // A null model leaves the existing bindings in place.
                if (e.NewValue == null) return;
                var dataModel = e.NewValue as RowOptionsModel;

                // The flag stays raised while hooking and binding, and the finally block lowers it
                // even if a binding throws.
                dataModel._lockColorSelectionChanged = true;
                try
                {
                    dataModel.ColorGroupDetached += new EventHandler(me.model_ColorGroupDetached);

                    me.SetBinding(RowOptions_Control.GroupColorProperty, new Binding("GroupColor") { Source = dataModel, Mode = BindingMode.OneWay });
                    me.SetBinding(RowOptions_Control.PositionIndicatorProperty, new Binding("PositionIndicator") { Source = dataModel, Mode = BindingMode.OneWay });
                    // BooleanToVisibilityConverter maps false to Collapsed, so the positioner
                    // takes no space for models without positioning support.
                    me.Positioner_Grid.SetBinding(UIElement.VisibilityProperty, new Binding("SupportsPositioning") { Source = dataModel, Converter = new BooleanToVisibilityConverter(), Mode = BindingMode.OneWay });
                    me.SetBinding(ColorGroupComboboxIndexProperty, new Binding("ColorGroupComboboxIndex") { Source = dataModel, Mode = BindingMode.OneWay });
                }
                finally
                {
                    dataModel._lockColorSelectionChanged = false;
                }
            }

            private void model_ColorGroupDetached(object sender, EventArgs e)
            {

            }

            public RowOptionsModel Model
            {
                get { return (RowOptionsModel)GetValue(ModelProperty); }
                set { SetValue(ModelProperty, value); }
            }

            public bool PositionIndicator
            {
                get { return (bool)GetValue(PositionIndicatorProperty); }
                set { this.SetValue(PositionIndicatorProperty, value); }
            }

            /// <summary>
            /// A plain CLR property that reads and writes the title text block directly, so it
            /// cannot be the target of a binding.
            /// </summary>
            public string RowLabel
            {
                get { return this._rowTitle.Text; }
                set { this._rowTitle.Text = value; }
            }




            public bool HasColorGroup
            {
                get { return (bool)GetValue(HasColorGroupProperty); }
                set { this.SetValue(HasColorGroupProperty, value); }
            }


        private void _lockButton_Checked(object sender, RoutedEventArgs e)
        {

        }

            private void _mnUnlock_Click(object sender, RoutedEventArgs e)
            {
                // With no model, the click is ignored.
                if (this.Model != null)
                {
                    this.Model.IsActive = false;
                }
            }



            private void Positioner_Button_Click(object sender, RoutedEventArgs e)
            {
                ServiceResolver.AddServiceNotifier<ITCHDLiveService>(service =>
                {
                    NetUtilities.InvokeIfNecessary(() =>
                    {
                        var columns = ColumnList.GetColumnList();
                        // Reads the selected input of this row from the shared view model's row
                        // list; a row with no selection passes column index -1.
                        var selectedInput = this.Model.TheSwitcherViewModel.ListOfSwitcherRows[this.Model.RowIndex].SelectedInput;
                        service.ShowConfigPanel(this, this.Model,
                            columns.GetColumnByColumnIndex(selectedInput.HasValue ? selectedInput.Value : -1));
                    });
                });

                // Clicking a ToggleButton sets IsChecked locally, which drops a one-way binding,
                // so the binding is set again to keep the check state following PositionIndicator.
                this.Positioner_Button.SetBinding(ToggleButton.IsCheckedProperty, new Binding("PositionIndicator") { Source = this, Mode = BindingMode.OneWay });
            }


            private void ColorGroup_SelectionChanged(object sender, EventArgs e)
            {
                if (this.colorGroupCombobox.SelectedItem == this.mnClear)
                {
                    Model.ShortcutsService.TriggerCommand(Model, "clear_color_group", null, true);
                }
                // Resetting the selection lets the same item raise a new change next time. The
                // change this raises re-enters with SelectedItem null, skips the command and sets
                // -1 again, which raises nothing further.
                this.colorGroupCombobox.SelectedIndex = -1;

            }


        private void ColorGroupItemClick(object sender, EventArgs e)
        {
            if (this.Model == null) return;

            (sender as MenuItem).IsChecked = true;
            bManualColorChanged = true;
            // The no-group item sends -1. Any other item sends its position among all combobox
            // items, not only the MenuItem entries.
            Model.ShortcutsService.TriggerCommand(Model, "select_color_group", sender == this.MenuItemNogroup ? -1 : colorGroupCombobox.Items.IndexOf(sender), true);

            bManualColorChanged = false;

            // The dropdown is closed by hand because clicking a menu item inside it does not close
            // it.
            this.colorGroupCombobox.IsDropDownOpen = false;
        }

        /// <summary>
        /// No default is given, so the value starts at 0, which DP_ComboboxIndexChanged reads as no
        /// group.
        /// </summary>
        public static DependencyProperty ColorGroupComboboxIndexProperty = DependencyProperty.Register("ColorGroupComboboxIndex", typeof(int), typeof(RowOptions_Control), new PropertyMetadata(DP_ComboboxIndexChanged));



        private static void DP_ComboboxIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (Application.Current == null || Application.Current.MainWindow == null || DesignerProperties.GetIsInDesignMode(Application.Current.MainWindow)) return;

            var me = d as RowOptions_Control;
            // The model index is one-based with 0 meaning no group. For example, 3 becomes 2 and
            // checks the third MenuItem, while 0 becomes -1.
            var newValue = (int)e.NewValue - 1;

            var children = me.colorGroupCombobox.Items.Cast<object>().Where(x => x is MenuItem).Cast<MenuItem>().ToArray();
            for (int i = 0; i < children.Length; i++)
            {
                // Every other MenuItem is unchecked, so at most one stays checked from this loop.
                children[i].IsChecked = (i == newValue);
            }

            // When no group is chosen, the loop has cleared every item and the no-group item gets
            // the check.
            if (newValue < 0) me.MenuItemNogroup.IsChecked = true;
        }


        private static object DP_CoerceHasColorGroup(DependencyObject d, object baseValue)
        {
            // Outside a running app with a main window, or in the designer, the value is always
            // false; otherwise it is false when the feature flag is off and passes through
            // unchanged when it is on.
            if (Application.Current == null || Application.Current.MainWindow == null || DesignerProperties.GetIsInDesignMode(Application.Current.MainWindow)) return false;
            if (!Components.UI.Switcher.Entities.Versioning.IsColorGroupEnabled) return false;
            return baseValue;
        }

    }

}
