/*
 * A tab control that keeps one ContentPresenter per visited tab inside a template panel and
 * switches tabs by toggling Visibility, so tab content is not torn down when another tab is
 * selected. Template application, container generation, selection changes and item changes all
 * funnel into UpdateSelectedItem, which creates the selected tab's presenter if needed and shows
 * only that one. Removed items lose their presenters. Pressing the already selected tab raises
 * RequestCollapse.
 */
using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Components.UI.Controls
{
    /// <summary>
    /// The template must provide a Panel with this name; without it ItemsHolderPanel stays null and
    /// presenter syncing does nothing.
    /// </summary>
    [TemplatePart(Name = "PART_ItemsHolder", Type = typeof(Panel))]
    public class TabControlEx : TabControl
    {
        /// <summary>
        /// Holds the presenters; each presenter's Tag is the TabItem whose IsSelected decides that
        /// presenter's visibility.
        /// </summary>
        private Panel ItemsHolderPanel;

        /// <summary>
        /// Raised when the user presses a TabItemEx that is already selected.
        /// </summary>
        public event EventHandler RequestCollapse;

        public bool HasLoaded { get; set; }
        public bool InstantiateChildrenImmediately
        {
            get { return (bool)GetValue(InstantiateChildrenImmediatelyProperty); }
            set { SetValue(InstantiateChildrenImmediatelyProperty, value); }
        }

        /// <summary>
        /// Defaults to false, so presenters are created lazily as tabs are first selected.
        /// </summary>
        public static readonly DependencyProperty InstantiateChildrenImmediatelyProperty =
            DependencyProperty.Register("InstantiateChildrenImmediately",
                                        typeof(bool),
                                        typeof(TabControlEx),
                                        new PropertyMetadata(false));
        public TabControlEx()
        {
            ItemContainerGenerator.StatusChanged += ItemContainerGenerator_StatusChanged;

            Loaded += InstantiateItemsOnLoaded;
        }

        void ItemContainerGenerator_StatusChanged(object sender, EventArgs e)
        {
            if (ItemContainerGenerator.Status == GeneratorStatus.ContainersGenerated)
            {
                // Unsubscribing makes this sync run only on the first time containers become
                // available.
                ItemContainerGenerator.StatusChanged -= ItemContainerGenerator_StatusChanged;
                UpdateSelectedItem();
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Stays null if the template lacks the part, which turns every later sync into a
            // no-op.
            ItemsHolderPanel = GetTemplateChild("PART_ItemsHolder") as Panel;

            UpdateSelectedItem();
        }

        private void InstantiateItemsOnLoaded(object sender, RoutedEventArgs e)
        {
            if (InstantiateChildrenImmediately)
            {
                int selectedIndex = this.SelectedIndex;
                for (int i = 0; i < this.Items.Count; i++)
                {
                    // Each assignment goes through OnSelectionChanged and so creates that tab's
                    // presenter; UpdateLayout then builds its content before the original
                    // selection is restored.
                    this.SelectedIndex = i;
                    FrameworkElement containerOnUIIfAvailable = SelectedContent as FrameworkElement;

                    if (containerOnUIIfAvailable == null)
                        containerOnUIIfAvailable = ItemContainerGenerator.ContainerFromItem(SelectedContent) as FrameworkElement;

                    if (containerOnUIIfAvailable != null)
                        containerOnUIIfAvailable.UpdateLayout();
                }

                this.SelectedIndex = selectedIndex;
            }

            HasLoaded = true;

            // Detaching makes the pre-instantiation pass run only on the first Loaded.
            Loaded -= InstantiateItemsOnLoaded;
        }

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);

            if (ItemsHolderPanel == null)
                return;

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Reset:
                    // All presenters are dropped; the selected one is rebuilt only on the next
                    // UpdateSelectedItem.
                    ItemsHolderPanel.Children.Clear();
                    break;

                case NotifyCollectionChangedAction.Add:
                case NotifyCollectionChangedAction.Remove:
                case NotifyCollectionChangedAction.Replace:
                    // Add carries no OldItems, so an add only triggers the sync; Remove and
                    // Replace first drop the presenters whose content matches the old items.
                    if (e.OldItems != null)
                    {
                        foreach (var item in e.OldItems)
                        {
                            ContentPresenter cp = FindChildContentPresenter(item);
                            if (cp != null)
                                ItemsHolderPanel.Children.Remove(cp);
                        }
                    }

                    // Update the child
                    UpdateSelectedItem();

                    break;
            }
        }



        #region Events
        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);

            UpdateSelectedItem();
        }

        private void InitTabItem(TabItemEx newItem)
        {
            if (newItem == null)
                return;

            {
                // When TabItemEx's own constructor handler selects a tab, it marks the press
                // handled, so this later handler does not also fire for that same press.
                newItem.PreviewMouseDown += (s, args) =>
                {
                    if (newItem.IsSelected)
                    {
                        if (RequestCollapse != null)
                            RequestCollapse(this, EventArgs.Empty);

                        args.Handled = true;
                    }
                };
            }
        }

        private void UpdateSelectedItem()
        {
            if (ItemsHolderPanel == null)
                return;

            var selectedItem = GetSelectedTabItem();
            if (selectedItem != null)
                CreateChildContentPresenter(selectedItem);

            // Exactly the presenters whose tagged TabItem is selected are shown; all others are
            // collapsed.
            foreach (ContentPresenter child in ItemsHolderPanel.Children)
                child.Visibility = ((child.Tag as TabItem).IsSelected) ? Visibility.Visible : Visibility.Collapsed;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Reuses an existing presenter with the same content, so repeated selection of a tab adds
        /// no children. A new presenter copies the selected-content template settings as they are
        /// at creation time and starts collapsed until UpdateSelectedItem shows it.
        /// </summary>
        private ContentPresenter CreateChildContentPresenter(object item)
        {
            if (item == null)
                return null;

            var cp = FindChildContentPresenter(item);

            if (cp != null)
                return cp;

            // the actual child to be added.
            cp = new ContentPresenter()
            {
                Content = (item as TabItem) != null ? (item as TabItem).Content : item,
                ContentTemplate = this.SelectedContentTemplate,
                ContentTemplateSelector = this.SelectedContentTemplateSelector,
                ContentStringFormat = this.SelectedContentStringFormat,
                Visibility = Visibility.Collapsed,
                Tag = (item is TabItem) ? item : (this.ItemContainerGenerator.ContainerFromItem(item))
            };
            ItemsHolderPanel.Children.Add(cp);

            InitTabItem(item as TabItemEx);

            return cp;
        }

        /// <summary>
        /// A TabItem is matched by its Content, compared by reference, so two tabs sharing one
        /// content object share a presenter.
        /// </summary>
        private ContentPresenter FindChildContentPresenter(object data)
        {
            if (data is TabItem)
                data = (data as TabItem).Content;

            if (data == null)
                return null;

            if (ItemsHolderPanel == null)
                return null;

            foreach (ContentPresenter cp in ItemsHolderPanel.Children)
            {
                if (cp.Content == data)
                    return cp;
            }

            return null;
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new TabItemEx();
        }

        protected TabItem GetSelectedTabItem()
        {
            var val = this.SelectedItem;
            if (val == null)
                return null;

            // When SelectedItem is a data item rather than a TabItem, its generated container is
            // looked up by index.
            return (val as TabItem) ?? this.ItemContainerGenerator.ContainerFromIndex(this.SelectedIndex) as TabItem;
        }

        #endregion
    }
}
