/*
 * BinCombo is a WPF ComboBox whose popup is meant to show items as a tiled bin. It declares
 * dependency properties for the bin's size, layout, placement and button visibility so its style
 * can bind to them. While the drop-down holds mouse capture, any press outside it closes the
 * drop-down. The Clear, Browse, Configure and AliasEditFinished commands are exposed for templates
 * and forward their parameter to the matching CLR events. Clear alone has a fallback: with no
 * subscriber, it calls the item's own Clear.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.ComponentModel;

namespace Components.UI.VideoControls
{
    /// <summary>
    /// Everything that changes behaviour is in the constructor, the outside-click handler and the
    /// command methods; the rest is plain property storage that only the style reads.
    /// </summary>
    public class BinCombo : ComboBox
    {

        #region Construction and OnApplyTemplate
        /// <summary>
        /// The static constructor runs once for the type. Overriding DefaultStyleKey makes WPF look
        /// for a theme style keyed by typeof(BinCombo) instead of the ComboBox style. Without it,
        /// the control would render with the stock ComboBox template, and none of the bin
        /// properties below would be used.
        /// </summary>
        static BinCombo()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(BinCombo), new FrameworkPropertyMetadata(typeof(BinCombo)));
        }
        public BinCombo()
        {

        }
        /// <summary>
        /// The handler is attached after base.OnApplyTemplate, so the template parts exist first.
        /// Mouse.AddPreviewMouseDownOutsideCapturedElementHandler only fires while this element
        /// holds mouse capture, which a ComboBox takes while its drop-down is open.
        /// </summary>
        public override void OnApplyTemplate()
        {
            {
                base.OnApplyTemplate();
                Mouse.AddPreviewMouseDownOutsideCapturedElementHandler(this, PopupPreviewMouseDownOutsideCapturedElementHandler);
            }
        }
        /// <summary>
        /// This runs when the mouse is pressed outside the captured combo. Forcing IsDropDownOpen
        /// to false closes the popup on that press without relying on the ComboBox's own close
        /// path.
        /// </summary>
        void PopupPreviewMouseDownOutsideCapturedElementHandler(object sender, MouseButtonEventArgs e)
        {
            // the default escape handling in the combobox seems to be just a bit
            // broken - escape will always close it, in the click-outside path, slap it closed
            IsDropDownOpen = false;
            // Marking the event handled stops handlers that run later on this event's route from
            // acting on the same press.
            e.Handled = true;
        }
        #endregion

        #region Dependency Properties

        /// <summary>
        /// The rows and columns default to 3 each, giving 3 × 3 = 9 tiles. Nothing in this class
        /// reads them; they exist for bindings.
        /// </summary>
        public static readonly DependencyProperty BinRowsProperty = DependencyProperty.Register("BinRows", typeof(int),
            typeof(BinCombo), new PropertyMetadata(3));

        [Category("ZennoNia"), Description("Number of rows in the popup bin.")]
        public int BinRows
        {
            get { return (int)GetValue(BinRowsProperty); }
            set { SetValue(BinRowsProperty, value); }
        }

        public static readonly DependencyProperty BinColumnsProperty = DependencyProperty.Register("BinColumns", typeof(int),
            typeof(BinCombo), new PropertyMetadata(3));

        [Category("ZennoNia"), Description("Number of columns in the popup bin.")]
        public int BinColumns
        {
            get { return (int)GetValue(BinColumnsProperty); }
            set { SetValue(BinColumnsProperty, value); }
        }

        /// <summary>
        /// The defaults are written as 90.0 and 51.0 because Register checks the default's type
        /// against the declared type. A boxed int such as 90 would make registration throw for a
        /// double property.
        /// </summary>
        public static readonly DependencyProperty BinItemWidthProperty = DependencyProperty.Register("BinItemWidth", typeof(double),
            typeof(BinCombo), new PropertyMetadata(90.0));

        [Category("ZennoNia"), Description("The width of each item in the popup bin.")]
        public double BinItemWidth
        {
            get { return (double)GetValue(BinItemWidthProperty); }
            set { SetValue(BinItemWidthProperty, value); }
        }

        public static readonly DependencyProperty BinItemHeightProperty = DependencyProperty.Register("BinItemHeight", typeof(double),
            typeof(BinCombo), new PropertyMetadata(51.0));

        [Category("ZennoNia"), Description("The height of each item in the popup bin.")]
        public double BinItemHeight
        {
            get { return (double)GetValue(BinItemHeightProperty); }
            set { SetValue(BinItemHeightProperty, value); }
        }

        /// <summary>
        /// This defaults to true, so selected tiles show their selected state unless a caller turns
        /// it off.
        /// </summary>
        public static readonly DependencyProperty ShowBinItemSelectionProperty = DependencyProperty.Register("ShowBinItemSelection", typeof(bool),
            typeof(BinCombo), new PropertyMetadata(true));

        [Category("ZennoNia"), Description("Show the selected state on selected bin items?")]
        public bool ShowBinItemSelection
        {
            get { return (bool)GetValue(ShowBinItemSelectionProperty); }
            set { SetValue(ShowBinItemSelectionProperty, value); }
        }

        /// <summary>
        /// With no value set, the bin opens with PlacementMode.Left.
        /// </summary>
        public static readonly DependencyProperty BinPlacementProperty = DependencyProperty.Register("BinPlacement", typeof(PlacementMode),
            typeof(BinCombo), new PropertyMetadata(PlacementMode.Left));

        [Category("ZennoNia"), Description("Where should the popup bin be placed? Left, bottom, etc.")]
        public PlacementMode BinPlacement
        {
            get { return (PlacementMode)GetValue(BinPlacementProperty); }
            set { SetValue(BinPlacementProperty, value); }
        }

        /// <summary>
        /// The three HasCombo flags all default to true. Each controls only whether the combo
        /// itself offers the button when the selected item has one; it does not affect the item.
        /// </summary>
        public static readonly DependencyProperty HasComboConfigureButtonProperty = DependencyProperty.Register("HasComboConfigureButton", typeof(bool),
            typeof(BinCombo), new PropertyMetadata(true));

        [Category("ZennoNia"), Description("If the selected BinItem has a Configure button, should the combo itself show one?")]
        public bool HasComboConfigureButton
        {
            get { return (bool)GetValue(HasComboConfigureButtonProperty); }
            set { SetValue(HasComboConfigureButtonProperty, value); }
        }

        public static readonly DependencyProperty HasComboClearButtonProperty = DependencyProperty.Register("HasComboClearButton", typeof(bool),
            typeof(BinCombo), new PropertyMetadata(true));

        [Category("ZennoNia"), Description("If the selected BinItem has a Clear button, should the combo itself show one?")]
        public bool HasComboClearButton
        {
            get { return (bool)GetValue(HasComboClearButtonProperty); }
            set { SetValue(HasComboClearButtonProperty, value); }
        }

        public static readonly DependencyProperty HasComboAddButtonProperty = DependencyProperty.Register("HasComboAddButton", typeof(bool),
            typeof(BinCombo), new PropertyMetadata(true));

        [Category("ZennoNia"), Description("If the selected BinItem has an Add button, should the combo itself show one?")]
        public bool HasComboAddButton
        {
            get { return (bool)GetValue(HasComboAddButtonProperty); }
            set { SetValue(HasComboAddButtonProperty, value); }
        }

        /// <summary>
        /// This defaults to true. Like the other flags, it is only a stored value here; no code in
        /// this class reads it.
        /// </summary>
        public static readonly DependencyProperty ClosePopupOnClickProperty = DependencyProperty.Register("ClosePopupOnClick", typeof(bool),
            typeof(BinCombo), new PropertyMetadata(true));

        [Category("ZennoNia"), Description("Should click selection close the popup?")]
        public bool ClosePopupOnClick
        {
            get { return (bool)GetValue(ClosePopupOnClickProperty); }
            set { SetValue(ClosePopupOnClickProperty, value); }
        }

        public static readonly DependencyProperty SpecialKeyBoardFocusOnProperty = DependencyProperty.Register("SpecialKeyBoardFocusOn", typeof(bool),
            typeof(BinCombo), new PropertyMetadata(false));

        [Category("ZennoNia"), Description("Show special KeyBoard Focus")]
        public bool SpecialKeyBoardFocusOn
        {
            get { return (bool)GetValue(SpecialKeyBoardFocusOnProperty); }
            set { SetValue(SpecialKeyBoardFocusOnProperty, value); }
        }

        /// <summary>
        /// No PropertyMetadata is given, so the default is the enum's zero value, which is
        /// BinFilling.Alternating. VisualStyle, ItemVisualStyle and DisplayMode are likewise
        /// Normal, Normal and Outline by default.
        /// </summary>
        public static readonly DependencyProperty FillingProperty = DependencyProperty.Register("Filling", typeof(BinFilling),
            typeof(BinCombo));

        [Category("ZennoNia"), Description("How the bin's tiles are filled.")]
        public BinFilling Filling
        {
            get { return (BinFilling)GetValue(FillingProperty); }
            set { SetValue(FillingProperty, value); }
        }

        public static readonly DependencyProperty VisualStyleProperty = DependencyProperty.Register("VisualStyle", typeof(BinVisualStyle),
            typeof(BinCombo));

        [Category("ZennoNia"), Description("The combo's look.")]
        public BinVisualStyle VisualStyle
        {
            get { return (BinVisualStyle)GetValue(VisualStyleProperty); }
            set { SetValue(VisualStyleProperty, value); }
        }

        /// <summary>
        /// This defaults to 0. Nothing here keeps it in step with Items, so it changes only when
        /// assigned.
        /// </summary>
        public static readonly DependencyProperty ItemsCountProperty = DependencyProperty.Register("ItemsCount", typeof(int),
            typeof(BinCombo));

        [Category("ZennoNia"), Description("Number of items in the popup bin.")]
        public int ItemsCount
        {
            get { return (int)GetValue(ItemsCountProperty); }
            set { SetValue(ItemsCountProperty, value); }
        }

        public static readonly DependencyProperty ItemVisualStyleProperty = DependencyProperty.Register("ItemVisualStyle", typeof(BinVisualStyle),
            typeof(BinCombo));

        [Category("ZennoNia"), Description("The look of each item in the popup bin.")]
        public BinVisualStyle ItemVisualStyle
        {
            get { return (BinVisualStyle)GetValue(ItemVisualStyleProperty); }
            set { SetValue(ItemVisualStyleProperty, value); }
        }

        public static readonly DependencyProperty DisplayModeProperty = DependencyProperty.Register("DisplayMode", typeof(BinDisplayMode),
            typeof(BinCombo));

        [Category("ZennoNia"), Description("How the selected item is shown in the combo.")]
        public BinDisplayMode DisplayMode
        {
            get { return (BinDisplayMode)GetValue(DisplayModeProperty); }
            set { SetValue(DisplayModeProperty, value); }
        }

        #endregion

        #region  New Events can be accessed from the custom bin control ex: BinGeneratorCombo

        /// <summary>
        /// The property is typed object with no default, so it starts as null. The getter returns
        /// the stored value uncast.
        /// </summary>
        public static readonly DependencyProperty OptionsDataModelProperty = DependencyProperty.Register("OptionsDataModel", typeof(object),
           typeof(BinCombo));

        [Category("ZennoNia")]
        public object OptionsDataModel
        {
            get
            {
                return GetValue(OptionsDataModelProperty);
            }
            set
            {
                SetValue(OptionsDataModelProperty, value);

            }
        }

        /// <summary>
        /// This holds a template for OptionsDataModel, starting as null. Pairing the two is left to
        /// whatever binds them.
        /// </summary>
        public static readonly DependencyProperty OptionsDataTemplateProperty = DependencyProperty.Register("OptionsDataTemplate", typeof(DataTemplate),
               typeof(BinCombo));


        [Category("ZennoNia")]
        public DataTemplate OptionsDataTemplate
        {
            get { return (DataTemplate)GetValue(OptionsDataTemplateProperty); }
            set { SetValue(OptionsDataTemplateProperty, value); }
        }

        /// <summary>
        /// These are plain CLR events, not routed events, so only direct subscribers on this combo
        /// receive them.
        /// </summary>
        [Category("ZennoNia"), Description("Triggered when browse/add is clicked on an item.")]
        public event Action<object> BrowseClicked;

        [Category("ZennoNia"), Description("Triggered when configure is clicked on an item.")]
        public event Action<object> ConfigureClicked;

        [Category("ZennoNia"), Description("Optional - replace the default clear on an item with your own event handler.")]
        public event Action<object> ClearClicked;

        [Category("ZennoNia"), Description("Triggered when the Alias of an item has been edited.")]
        public event Action<object> AliasEdited;

        /// <summary>
        /// Each read creates a new DelegateCommandWithParameter around Clear, so two reads never
        /// return the same instance. The command itself keeps no state.
        /// </summary>
        public ICommand ClearCommand { get { return new Framework.UI.Commands.DelegateCommandWithParameter(Clear); } }
        /// <summary>
        /// If ClearClicked has any subscriber, only the subscribers run and the item's own Clear is
        /// skipped. Otherwise the parameter must be an IBinDataItem. For example, a null or string
        /// parameter with no subscriber simply returns.
        /// </summary>
        void Clear(object sender)
        {
            if (ClearClicked != null)
            {
                ClearClicked(sender);
            }
            else
            {
                IBinDataItem dataItem = sender as IBinDataItem;
                if (dataItem == null)
                    return;

                dataItem.Clear();
            }
        }

        /// <summary>
        /// The BrowseCommand, ConfigureCommand and AliasEditFinishedCommand getters likewise build
        /// a fresh command on every read.
        /// </summary>
        public ICommand BrowseCommand { get { return new Framework.UI.Commands.DelegateCommandWithParameter(Browse); } }
        /// <summary>
        /// With no BrowseClicked subscriber, the command does nothing. The parameter is passed
        /// through unchanged, typically the clicked item.
        /// </summary>
        void Browse(object sender)
        {
            if (BrowseClicked != null)
            {
                BrowseClicked(sender);
            }
        }
        public ICommand ConfigureCommand { get { return new Framework.UI.Commands.DelegateCommandWithParameter(Configure); } }
        /// <summary>
        /// With no ConfigureClicked subscriber, this is a no-op; it has no fallback, unlike Clear.
        /// </summary>
        void Configure(object sender)
        {
            if (ConfigureClicked != null)
            {
                ConfigureClicked(sender);
            }
        }
        public ICommand AliasEditFinishedCommand { get { return new Framework.UI.Commands.DelegateCommandWithParameter(AliasEditFinished); } }
        /// <summary>
        /// This raises AliasEdited with the command parameter once editing ends. Without
        /// subscribers, the edit is not reported anywhere from this class.
        /// </summary>
        void AliasEditFinished(object sender)
        {
            if (AliasEdited != null)
            {
                AliasEdited(sender);
            }
        }
        #endregion
    }

    /// <summary>The values the title editor's preset combo sets (BinCombo.Filling, VisualStyle,
    /// ItemVisualStyle, DisplayMode).</summary>
    public enum BinFilling { Alternating }
    /// <summary>
    /// Each enum has exactly one member at value 0, so an unset dependency property of that type
    /// already equals its only member.
    /// </summary>
    public enum BinVisualStyle { Normal }
    public enum BinDisplayMode { Outline }
}
