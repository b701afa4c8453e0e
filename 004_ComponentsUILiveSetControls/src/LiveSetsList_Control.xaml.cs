/*
 * A WPF list control that shows live set preset items in a ListBox and turns clicks,
 * double-clicks, gear-button presses and clipboard copy/paste into its own events. PresetItems is
 * forwarded to the ListBox as its ItemsSource. Orientation, AllowWrap and ShowScrollbar together
 * pick the items panel and the scroll bar visibility, and TransformScale sizes the wrap panel once
 * it has loaded. A private flag, _lockSelectionChanged, is shared by the selection setters and the
 * ListBox selection handler so that selection changes made in code do not raise SelectionChanged a
 * second time.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Components.UI.VideoControls.Interfaces;
using Framework.UI;
using Point = System.Windows.Point;

namespace Components.UI.LiveSetControls
{
    public partial class LiveSetsList_Control : UserControl
    {
        /// <summary>
        /// Holds at most one handler: the custom add/remove accessors below keep a single delegate
        /// instead of combining them.
        /// </summary>
        private EventHandler _SelectionChanged;
        /// <summary>
        /// Set while code changes the ListBox selection; PresetList_SelectionChanged and the
        /// SelectedItem setter return early while it is true, which stops re-entrant selection
        /// handling.
        /// </summary>
        private bool _lockSelectionChanged;
        /// <summary>
        /// Captured from the template's Loaded event; it stays null until then, and UpdateWrapPanel
        /// does nothing while it is null.
        /// </summary>
        private WrapPanel _wrapPanel;

        /// <summary>
        /// Subscribing replaces any earlier handler, and unsubscribing clears the stored handler
        /// whichever delegate is passed, so only the last subscriber is notified.
        /// </summary>
        public event EventHandler SelectionChanged
        {
            add { _SelectionChanged = value; }
            remove { _SelectionChanged = null; }
        }

        public event EventHandler<GearButtonEventArgs> GearButtonClicked;

        public event EventHandler ItemActivated;

        public event EventHandler PlaceHolderUpdated;

        public event EventHandler<LiveSetPresetItemEventArgs> ItemPasted;

        public LiveSetsList_Control()
        {
            InitializeComponent();
            // Runs after InitializeComponent because it needs presetsList and Icon_Grid to exist.
            // The property callbacks do not fire for default values, so this applies the initial
            // panel.
            this.OnItemsPanelChanged();
        }

        public static readonly DependencyProperty PresetItemsProperty =
            DependencyProperty.Register("PresetItems", typeof(ObservableCollection<LiveSetItem>), typeof(LiveSetsList_Control),
            new PropertyMetadata(DP_PresetItemsChanged));

        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register("Orientation", typeof(Orientation), typeof(LiveSetsList_Control),
            new PropertyMetadata(Orientation.Vertical, new PropertyChangedCallback(DP_ItemsPanelChanged)));

        public static readonly DependencyProperty AllowWrapProperty =
            DependencyProperty.Register("AllowWrap", typeof(Boolean), typeof(LiveSetsList_Control),
            new PropertyMetadata(false, new PropertyChangedCallback(DP_ItemsPanelChanged))); //default false

        public static readonly DependencyProperty ShowScrollbarProperty =
            DependencyProperty.Register("ShowScrollbar", typeof(Boolean), typeof(LiveSetsList_Control),
            new PropertyMetadata(false, new PropertyChangedCallback(DP_ItemsPanelChanged)));

        public static readonly DependencyProperty PathProperty =
            DependencyProperty.Register("Path", typeof(String), typeof(LiveSetsList_Control), new UIPropertyMetadata(null));

        public static readonly DependencyProperty ThumbnailSourceProperty =
            DependencyProperty.Register("ThumbnailSource", typeof(ImageSource), typeof(LiveSetsList_Control));

        public static readonly DependencyProperty ControllerProperty =
            DependencyProperty.Register("Controller", typeof(IPanAndZoomController), typeof(LiveSetsList_Control));
        
        public static readonly DependencyProperty HasGearButtonProperty =
            DependencyProperty.Register("HasGearButton", typeof(Boolean), typeof(LiveSetsList_Control), new PropertyMetadata(true));

        /// <summary>
        /// The default value 0.1225 also serves as the reference scale in UpdateWrapPanel, so
        /// changing it changes the wrap width for every scale.
        /// </summary>
        public static readonly DependencyProperty TransformScaleProperty =
            DependencyProperty.Register("TransformScale", typeof(Double), typeof(LiveSetsList_Control),
                new PropertyMetadata(0.1225, DP_TransformScaleChanged));

        public static readonly DependencyProperty IsHolosetProperty =
            DependencyProperty.Register("IsHoloset", typeof(Boolean), typeof(LiveSetsList_Control));

        public static readonly DependencyProperty HolosetPreviewProperty =
            DependencyProperty.Register("HolosetPreview", typeof(HolosetPreview), typeof(LiveSetsList_Control));

        public static readonly DependencyProperty IsSelectionLockedProperty =
            DependencyProperty.Register("IsSelectionLocked", typeof(Boolean), typeof(LiveSetsList_Control));

        public static readonly DependencyProperty IsHolosetUpdateSuspendedProperty =
            DependencyProperty.Register("IsHolosetUpdateSuspended", typeof(Boolean), typeof(LiveSetsList_Control));
        
        public static readonly DependencyProperty PresetsRenderTransformProperty =
            DependencyProperty.Register("PresetsRenderTransform", typeof(Transform), typeof(LiveSetsList_Control));

        public static readonly DependencyProperty PresetsMarginProperty =
            DependencyProperty.Register("PresetsMargin", typeof(Thickness), typeof(LiveSetsList_Control), new PropertyMetadata(new Thickness(1, 1, 1, 1)));
        
        public string Path
        {
            get { return (string)GetValue(PathProperty); }
            set { SetValue(PathProperty, value); }
        }

        public ImageSource ThumbnailSource
        {
            get { return (ImageSource)GetValue(ThumbnailSourceProperty); }
            set { SetValue(ThumbnailSourceProperty, value); }
        }

        public ObservableCollection<LiveSetItem> PresetItems
        {
            get { return (ObservableCollection<LiveSetItem>)GetValue(PresetItemsProperty); }
            set { SetValue(PresetItemsProperty, value); }
        }

        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        public bool AllowWrap
        {
            get { return (bool)GetValue(AllowWrapProperty); }
            set { SetValue(AllowWrapProperty, value); }
        }

        public bool ShowScrollbar
        {
            get { return (bool)GetValue(ShowScrollbarProperty); }
            set { SetValue(ShowScrollbarProperty, value); }
        }

        public int SelectedIndex
        {
            // Returns -1 when nothing is selected, because IndexOf(null) finds no match.
            // PresetItems must be set before this getter is read.
            get { return PresetItems.IndexOf((LiveSetItem)presetsList.SelectedItem); }
            set
            {
                // Out-of-range or negative indices and a null collection clear the selection
                // instead of throwing; for example, -1 or Count both give null.
                presetsList.SelectedItem = (PresetItems == null || value < 0 || value >= PresetItems.Count)
                    ? null
                    : PresetItems[value];
            }
        }

        /// <summary>
        /// Changes the ListBox selection while the lock is held, so PresetList_SelectionChanged
        /// returns early and no SelectionChanged is raised. If a locked change is already in
        /// progress, the call is ignored.
        /// </summary>
        public void SelectIndexWithoutEvent(int index)
        {
            if (_lockSelectionChanged)
                return;

            _lockSelectionChanged = true;
            try
            {
                presetsList.SelectedIndex = index;
            }
            finally
            {
                // The finally block releases the lock even if the selection change throws, so
                // later selection events are not suppressed for good.
                _lockSelectionChanged = false;
            }
      }

        public bool HasGearButton
        {
            get { return (bool)GetValue(HasGearButtonProperty); }
            set { SetValue(HasGearButtonProperty, value); }
        }

        public LiveSetItem SelectedItem
        {
            get { return (LiveSetItem)presetsList.SelectedItem; }
            set
            {
                // The same lock as SelectIndexWithoutEvent. A set made while another locked change
                // is running is dropped, which stops the loop between this setter and
                // PresetList_SelectionChanged.
                if (_lockSelectionChanged)
                    return;

                _lockSelectionChanged = true;
                try
                {
                    presetsList.SelectedItem = value;
                    // Focus moves to the list so that keyboard navigation continues from the new
                    // selection.
                    presetsList.Focus();
                }
                finally
                {
                    _lockSelectionChanged = false;
                }
            }
        }

        public double TransformScale
        {
            get { return (double)GetValue(TransformScaleProperty); }
            set { SetValue(TransformScaleProperty, value); }
        }

        public Transform PresetsRenderTransform
        {
            get { return (Transform)GetValue(PresetsRenderTransformProperty); }
            set { SetValue(PresetsRenderTransformProperty, value); }
        }

        public Thickness PresetsMargin
        {
            get { return (Thickness)GetValue(PresetsMarginProperty); }
            set { SetValue(PresetsMarginProperty, value); }
        }

        public bool IsHoloset
        {
            get { return (Boolean)GetValue(IsHolosetProperty); }
            set { SetValue(IsHolosetProperty, value); }
        }

        public HolosetPreview HolosetPreview
        {
            get { return (HolosetPreview)GetValue(HolosetPreviewProperty); }
            set { SetValue(HolosetPreviewProperty, value); }
        }

        public IPanAndZoomController Controller
        {
            get { return (IPanAndZoomController)GetValue(ControllerProperty); }
            set { SetValue(ControllerProperty, value); }
        }

        public bool IsSelectionLocked
        {
            get { return (Boolean)GetValue(IsSelectionLockedProperty); }
            set { SetValue(IsSelectionLockedProperty, value); }
        }

        public void RefreshPresets()
        {
            // Only holoset lists refresh their thumbnails; for other lists this does nothing.
            if (!IsHoloset)
                return;

            // Containers exist only after generation has finished; before then the refresh is
            // skipped as a whole, and items with no container (for example virtualized ones) are
            // skipped one by one.
            if (presetsList.ItemContainerGenerator.Status == System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
            {
                foreach (LiveSetItem item in PresetItems)
                {
                    var presetItem = (ListBoxItem)presetsList.ItemContainerGenerator.ContainerFromItem(item);

                    if (presetItem != null)
                    {
                        var myContentPresenter = WpfUtilities.FindVisualChild<ContentPresenter>(presetItem);
                        // The preset control is the element named "preset" inside the item's data
                        // template, found through the container's ContentPresenter.
                        var myButton = (Onyx_LiveSetPreset)myContentPresenter.ContentTemplate.FindName("preset", myContentPresenter);
                        if (myButton != null)
                            myButton.RefreshThumbnail();
                    }
                }
            }
        }

        public bool IsHolosetUpdateSuspended
        {
            get { return (Boolean)GetValue(IsHolosetUpdateSuspendedProperty); }
            set { SetValue(IsHolosetUpdateSuspendedProperty, value); }
        }

        protected virtual void OnItemsPanelChanged()
        {
            // Skipped in the designer, where the panel resources and the live list are not set up.
            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            // The wrap panel scrolls vertically like the vertical list. Turning off the horizontal
            // scroll bar gives the panel a fixed width, so items wrap. When ShowScrollbar is
            // false, both bars are hidden but scrolling still works.
            if (AllowWrap)
            {
                ScrollViewer.SetHorizontalScrollBarVisibility(presetsList, ShowScrollbar ? ScrollBarVisibility.Disabled : ScrollBarVisibility.Hidden);
                ScrollViewer.SetVerticalScrollBarVisibility(presetsList, ShowScrollbar ? ScrollBarVisibility.Visible : ScrollBarVisibility.Hidden);

                presetsList.ItemsPanel = (ItemsPanelTemplate)Icon_Grid.FindResource("listWrapPanel");
            }
            else
            {
                if (Orientation == Orientation.Vertical)
                {
                    ScrollViewer.SetHorizontalScrollBarVisibility(presetsList, ShowScrollbar ? ScrollBarVisibility.Disabled : ScrollBarVisibility.Hidden);
                    ScrollViewer.SetVerticalScrollBarVisibility(presetsList, ShowScrollbar ? ScrollBarVisibility.Visible : ScrollBarVisibility.Hidden);

                    presetsList.ItemsPanel = (ItemsPanelTemplate)Icon_Grid.FindResource("listVerticalPanel");
                }
                else
                {
                    // A horizontal list scrolls along X, so the roles of the two bars are swapped
                    // compared with the vertical case.
                    ScrollViewer.SetHorizontalScrollBarVisibility(presetsList, ShowScrollbar ? ScrollBarVisibility.Visible : ScrollBarVisibility.Hidden);
                    ScrollViewer.SetVerticalScrollBarVisibility(presetsList, ShowScrollbar ? ScrollBarVisibility.Disabled : ScrollBarVisibility.Hidden);

                    presetsList.ItemsPanel = (ItemsPanelTemplate)Icon_Grid.FindResource("listHorizontalPanel");
                }
            }
        }

        protected virtual void OnSelectionChanged()
        {
            if (_SelectionChanged != null)
            {
                _SelectionChanged(this, new EventArgs());
            }
        }

        protected virtual void OnItemActivated()
        {
            if (ItemActivated != null)
            {
                ItemActivated(this, new EventArgs());
            }
        }

        protected virtual void OnItemPasted(LiveSetItem item, int index)
        {
            if (ItemPasted != null)
            {
                ItemPasted(this, new LiveSetPresetItemEventArgs(item, index));
            }
        }
        
        private void Onyx_Preset_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Marked handled first, so the press stops bubbling even when it is ignored below.
            e.Handled = true;
            if (IsSelectionLocked)
                return;
            // Right-button presses do not change the selection.
            if (e.RightButton == MouseButtonState.Pressed)
                return;
            var item = (LiveSetItem)((FrameworkElement)sender).Tag;
            // Goes through the locked setter, so the ListBox's own selection event does not raise
            // SelectionChanged; it is raised once, explicitly, below.
            SelectedItem = item;
            // On a double-click, ItemActivated is raised before SelectionChanged.
            if (e.ClickCount == 2)
            {
                OnItemActivated();
            }
            OnSelectionChanged();
        }

        private void ShowListWindowButton_Click(object sender, RoutedEventArgs e)
        {
        }

        private void RemovePreset_Click(object sender, RoutedEventArgs e)
        {
            var item = (LiveSetItem)((FrameworkElement)sender).Tag;
            // Resets the item's pan and zoom to identity (no offset, scale 1) instead of removing
            // it from PresetItems.
            item.Offset = new Point(0, 0);
            item.Scale = 1.0;
        }

        private void CopyPreset_Click(object sender, RoutedEventArgs e)
        {
            var item = (LiveSetItem)((FrameworkElement)sender).Tag;
            // Stores the offset and scale as a two-element array under a custom clipboard format;
            // PastePreset_Click reads back the same order, offset first and then scale.
            Clipboard.SetData("LiveSetPresetItem", new object[] { item.Offset, item.Scale });
        }

        private void PastePreset_Click(object sender, RoutedEventArgs e)
        {
            var item = (LiveSetItem)((FrameworkElement)sender).Tag;
            var dataObject = Clipboard.GetDataObject();
            // Returns quietly when the clipboard is empty or holds other data, so pasting after
            // copying something unrelated changes nothing.
            if (dataObject == null || !dataObject.GetDataPresent("LiveSetPresetItem"))
                return;
            var data = (object[])dataObject.GetData("LiveSetPresetItem");
            if (data == null) 
                return;
            item.Offset = (Point)data[0];
            item.Scale = (double)data[1];
            // Index is -1 if the item is not in PresetItems.
            OnItemPasted(item, PresetItems.IndexOf(item));
        }

        private void Settings_Click(object sender, RoutedEventArgs e)
        {
        }
        
        /// <summary>
        /// Shared change callback for Orientation, AllowWrap and ShowScrollbar; any of them
        /// rebuilds the panel and scroll bar settings.
        /// </summary>
        private static void DP_ItemsPanelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (LiveSetsList_Control)d;
            control.OnItemsPanelChanged();
        }
        
        private void PresetList_SelectionChanged(object sender, EventArgs e)
        {
            if (_lockSelectionChanged)
                return;

            // Mirrors the ListBox's new selection through this control's setters and then raises
            // SelectionChanged once. Selections made through the locked paths never reach this
            // point.
            SelectedIndex = presetsList.SelectedIndex;
            SelectedItem = (LiveSetItem)presetsList.SelectedItem;
            OnSelectionChanged();
        }
        
        private void SaveHere_Click(object sender, RoutedEventArgs e)
        {
            if (PlaceHolderUpdated != null)
            {
                PlaceHolderUpdated(this, new EventArgs());
            }
        }

        /// <summary>
        /// Handlers receive the args and may set SelectPreset and FireSelectionChanged; the values
        /// are read after the event returns. Both default to false, so nothing is selected unless a
        /// handler asks for it.
        /// </summary>
        public void GearButton_Clicked(object sender, EventArgs e)
        {
            var preset = (Onyx_LiveSetPreset) sender;
            var gearArgs = new GearButtonEventArgs(preset);
            if (GearButtonClicked != null)
                GearButtonClicked(this, gearArgs);

            if (gearArgs.SelectPreset)
            {
                SelectedItem = (LiveSetItem) preset.Tag;
                // A handler can select the preset without notifying SelectionChanged listeners by
                // setting SelectPreset alone.
                if (gearArgs.FireSelectionChanged)
                    OnSelectionChanged();
            }
        }

        private static void DP_TransformScaleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (LiveSetsList_Control) d;
            control.UpdateWrapPanel();
        }

        private void WrapPanel_Loaded(object sender, RoutedEventArgs e)
        {
            _wrapPanel = (WrapPanel) sender;
            // Applies the current TransformScale as soon as the panel exists, covering scale
            // changes made before it loaded.
            UpdateWrapPanel();
        }
        
        private void UpdateWrapPanel()
        {
            if (_wrapPanel == null)
                return;

            // The maximum width scales linearly from 456 at the default scale. For example,
            // TransformScale 0.245 is twice 0.1225, giving 912, and a scale of 0 gives a width of
            // 0.
            _wrapPanel.MaxWidth = 456 * (TransformScale / (double)TransformScaleProperty.DefaultMetadata.DefaultValue);
        }

        private static void DP_PresetItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (LiveSetsList_Control)d;
            var value = (ObservableCollection<LiveSetItem>)e.NewValue;
            // The collection is passed straight to the ListBox, so changes to it show up through
            // the ObservableCollection's notifications; a null value empties the list.
            control.presetsList.ItemsSource = value;
        }

        private void PresetsList_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // This preview (tunnelling) handler runs before the item handlers. Marking the press
            // handled while selection is locked keeps clicks from changing the selection.
            if (IsSelectionLocked)
                e.Handled = true;
        }
    }

    public class GearButtonEventArgs : EventArgs
    {
        /// <summary>
        /// Item is read from the preset's Tag. With a null preset, both Preset and Item stay null.
        /// </summary>
        public GearButtonEventArgs(Onyx_LiveSetPreset preset)
        {
            if (preset != null)
            {
                this.Preset = preset;
                this.Item = (LiveSetItem) preset.Tag;
            }
        }

        /// <summary>
        /// Carries only a scale and offset; Preset and Item stay null for args built this way.
        /// </summary>
        public GearButtonEventArgs(double scale, Point offset)
        {
            this.Scale = scale;
            this.Offset = offset;
        }

        public LiveSetItem Item { get; private set; }
        public Onyx_LiveSetPreset Preset { get; private set; }
        public double Scale { get; private set; }
        public Point Offset { get; private set; }
        
        /// <summary>
        /// Written by event handlers and read back by GearButton_Clicked after the event returns.
        /// </summary>
        public bool SelectPreset { get; set; }
        public bool FireSelectionChanged { get; set; }
    }

    public class LiveSetPresetItemEventArgs : EventArgs
    {
        public LiveSetPresetItemEventArgs(LiveSetItem item, int index)
        {
            Item = item;
            Index = index;
        }

        public LiveSetItem Item { get; private set; }
        /// <summary>
        /// Position of Item in PresetItems when the paste happened, or -1 if it was not found.
        /// </summary>
        public int Index { get; private set; }
    }
}
