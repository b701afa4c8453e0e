namespace Components.UI.Controls
{
    using Components.UI.Styles;
    using System;
    using System.CodeDom.Compiler;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Data;
    using System.Windows.Input;
    using System.Windows.Markup;
    using System.Windows.Media;

    public class HierarchicalCombo : UserControl, IComponentConnector
    {
        public static DependencyProperty SelectedItemProperty;
        public static DependencyProperty ShowFullPathProperty;
        public static DependencyProperty SelectedCollectionItemProperty;
        public static readonly DependencyProperty SelectedIndexProperty;
        public static readonly DependencyProperty IsPopupOpenProperty;
        public static readonly DependencyProperty FormatStringProperty;
        public static readonly DependencyProperty ContentAlignmentProperty;
        public static readonly DependencyProperty HeaderPaddingProperty;
        public static readonly DependencyProperty OverlayLabelTextProperty;
        public static readonly DependencyProperty OverlayLabelColorProperty;
        private bool _showCheckboxes = true;

        public event EventHandler SelectedItemChanged;
        public event EventHandler ChecksChanged;
        public event EventHandler IsPopupOpenedChanged;

        public bool ShowCheckBoxes
        {
            get
            {
                return _showCheckboxes;
            }
            set
            {
                _showCheckboxes = value;
                if (SelectedItem != null)
                {
                    SelectedItem.IsChecked = value;
                }
            }
        }

        public int NumSelectableItems
        {
            get { return m_SelectableItemList.Count; }
        }

        public bool ShowFullPath
        {
            get { return (bool)GetValue(ShowFullPathProperty); }
            set { SetValue(ShowFullPathProperty, value); }
        }

        public MenuItem SelectedItem
        {
            get { return (MenuItem)GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        public object SelectedCollectionItem
        {
            get { return GetValue(SelectedCollectionItemProperty); }
            set { SetValue(SelectedCollectionItemProperty, value); }
        }

        public int SelectedCollectionItemIndex
        {
            get
            {
                if (_collectionItem != null && SelectedCollectionItem != null)
                {
                    return _collectionItem.Collection
                        .Cast<object>().ToList().IndexOf(SelectedCollectionItem);
                }

                return -1;
            }
        }

        public void SelectCollectionItem(ICollection collection, object selected)
        {
            var item = m_SelectableCollectionItemList.Find(x => (x.Collection == collection));
            if (item != null)
            {
                _collectionItem = item;
                SelectedCollectionItem = selected;
            }
        }

        public int ItemsCount
        {
            get { return m_SelectableItemList.Count; }
        }
        public MenuItem[] Items
        {
            get { return m_SelectableItemList.ToArray(); }
        }
        public bool MultiSelection { get; set; }

        public string OverlayLabelText
        {
            get { return (string)GetValue(OverlayLabelTextProperty); }
            set { SetValue(OverlayLabelTextProperty, value); }
        }

        public Brush OverlayLabelColor
        {
            get { return (Brush)GetValue(OverlayLabelColorProperty); }
            set { SetValue(OverlayLabelColorProperty, value); }
        }

        List<MenuItem> m_SelectableItemList = new List<MenuItem>();
        List<CollectionItem> m_SelectableCollectionItemList = new List<CollectionItem>();

        Dictionary<string, List<MenuItem>> CheckedItems = new Dictionary<string, List<MenuItem>>();

        public bool IsPopupOpen
        {
            get { return (bool)GetValue(IsPopupOpenProperty); }
            set { SetValue(IsPopupOpenProperty, value); }
        }

        public HorizontalAlignment ContentAlignment
        {
            get { return (HorizontalAlignment)GetValue(ContentAlignmentProperty); }
            set { SetValue(ContentAlignmentProperty, value); }
        }

        public Thickness HeaderPadding
        {
            get { return (Thickness)GetValue(HeaderPaddingProperty); }
            set { SetValue(HeaderPaddingProperty, value); }
        }

        public HierarchicalCombo()
        {
            AllowDeselect = true;
            UpdateChecksOnIndexChange = true;
            AddCategoryToItemTag = true;
            InitializeComponent();
        }

        public bool AllowDeselect { get; set; }

        public string SuperimposedLable
        {
            get
            {
                return _superimposedLable;
            }

            set
            {
                _superimposedLable = value;
                UpdateContent();
            }
        }

        public bool AddCategoryToItemTag { get; set; }

        /// <summary>
        /// Adds a category item to the dropdown menu.
        /// </summary>
        /// <param name="category">The name of the category.</param>
        public MenuItem AddCategory(string category)
        {
            return AddCategory(category, null);
        }

        /// <summary>
        /// Adds a category item to the dropdown menu.
        /// </summary>
        /// <param name="category">The MenuItem category.</param>
        /// <param name="parentMenuItem">The MenuItem parent.</param>
        /// <returns>Returns the ParentMenuItem.</returns>
        public MenuItem AddCategory(string category, MenuItem parentMenuItem)
        {
            while (CheckedItems.ContainsKey(category))
            {
                category += " "; // add some whitespace if the category already exists
            }

            MenuItem mi = new MenuItem();
            mi.Header = category;
            mi.PreviewMouseDown += CategoryMouseEnter;
            mi.MouseEnter += CategoryMouseEnter;

            if (parentMenuItem == null)
            {
                mi.Tag = category;
                TheMenu.Items.Add(mi);
            }
            else
            {
                if (AddCategoryToItemTag && parentMenuItem.Tag != null && parentMenuItem.Tag is string)
                {
                    mi.Tag = (parentMenuItem.Tag as string) + "; " + category;
                }
                else
                {
                    mi.Tag = category;
                }
                parentMenuItem.Items.Add(mi);
            }

            CheckedItems.Add(category, new List<MenuItem>());

            return mi;
        }

        /// <summary>
        /// Adds a regular MenuItem with the string header/value as Item.
        /// </summary>
        /// <param name="item">The menu item.</param>
        public MenuItem AddMenuItem(string item)
        {
            return AddMenuItem(item, true);
        }

        /// <summary>
        /// Adds a regular MenuItem with the string header/value as Item.
        /// </summary>
        /// <param name="item">The menu item.</param>
        /// <returns>The MenuItem that was added.</returns>
        public MenuItem AddMenuItem(string item, bool selectable)
        {
            return AddMenuItem(item, null, selectable, null, item);
        }

        /// <summary>
        /// Adds a regular MenuItem with a custom set value.
        /// </summary>
        /// <param name="item">The text to display.</param>
        /// <param name="value">The value.</param>
        /// <returns>The MenuItem that was added.</returns>
        public MenuItem AddMenuItem(string item, object value)
        {
            return AddMenuItem(item, (MenuItem)null, value);
        }

        public MenuItem AddMenuItem(string item, ColorPack color, object value)
        {
            return AddMenuItem(item, null, true, color, value);
        }

        /// <summary>
        /// Adds a regular MenuItem with the string header/value as Item.
        /// </summary>
        /// <param name="item">The menu item.</param>
        /// <param name="parentMenuItem">The parent menu item.</param>
        /// <returns>The MenuItem that was added.</returns>
        public MenuItem AddMenuItem(string item, MenuItem parentMenuItem)
        {
            return AddMenuItem(item, parentMenuItem, item);
        }

        public MenuItem AddMenuItemWithFormatting(string choice, MenuItem parentMenuItem, string selectedFormatString)
        {
            var index = m_SelectableItemList.Count;
            var ret = AddMenuItem(choice, parentMenuItem);
            if (!string.IsNullOrEmpty(selectedFormatString))
            {
                if (m_selectedFormatStrings == null)
                {
                    m_selectedFormatStrings = new Dictionary<int, string>();
                }

                m_selectedFormatStrings[index] = selectedFormatString;
            }

            return ret;
        }

        private Dictionary<int, string> m_selectedFormatStrings;

        /// <summary>
        /// Adds a regular MenuItem with a custom set value.
        /// </summary>
        /// <param name="item">The text to display.</param>
        /// <param name="parentMenuItem">The parent menu item.</param>
        /// <param name="value">The value.</param>
        /// <returns>The MenuItem that was added.</returns>
        public MenuItem AddMenuItem(string item, MenuItem parentMenuItem, object value)
        {
            return AddMenuItem(item, parentMenuItem, true, null, value);
        }

        public MenuItem AddMenuItem(string item, MenuItem parentMenuItem, ColorPack color, object value)
        {
            return AddMenuItem(item, parentMenuItem, true, color, value);
        }

        /// <summary>
        /// Adds a regular MenuItem with a custom set value.
        /// </summary>
        /// <param name="item">The text to display.</param>
        /// <param name="parentMenuItem">The parent menu item</param>
        /// <param name="color">The color to display.</param>
        /// <param name="value">The value.</param>
        /// <returns>The MenuItem that was added.</returns>
        public MenuItem AddMenuItem(string item, MenuItem parentMenuItem, bool selectable, ColorPack color, object value)
        {
            MenuItem mi = new MenuItem();
            mi.Header = item;

            mi.IsCheckable = true;
            mi.StaysOpenOnClick = true;

            if (selectable)
            {
                mi.Click += MenuItemClick;
                mi.Checked += mi_checked_unchecked;
                mi.Unchecked += mi_checked_unchecked;
            }
            else
            {
                mi.Click += MenuItemClick2;
            }

            if (parentMenuItem == null)
            {
                mi.Tag = value;
                TheMenu.Items.Add(mi);
            }
            else
            {
                if (AddCategoryToItemTag && value is string && parentMenuItem.Tag != null && parentMenuItem.Tag is string)
                {
                    mi.Tag = (parentMenuItem.Tag as string) + "; " + item;
                }
                else
                {
                    mi.Tag = value;
                }

                if (color != null)
                {
                    mi.Header = new ColorGroupItem { DataContext = color };
                    mi.DataContext = color;
                    mi.MinHeight = 25;
                    mi.MinWidth = 67;
                    mi.IsCheckable = true;
                }

                parentMenuItem.Items.Add(mi);
            }
            m_SelectableItemList.Add(mi);

            // update the UI if the added element happens to be the SelectedIndex
            if (SelectedIndex == m_SelectableItemList.Count - 1)
            {
                SelectedItem = mi;
            }

            return mi;
        }

        /// <summary>
        /// Inserts a regular MenuItem with a given string.
        /// </summary>
        /// <param name="item">The menu item.</param>
        /// <param name="index">The index to insert the menu item.</param>
        /// <returns></returns>
        public MenuItem InsertMenuItem(string item, int index)
        {
            return InsertMenuItem(item, index, true);
        }

        /// <summary>
        /// Inserts a regular MenuItem with a given string.
        /// </summary>
        /// <param name="item">The menu item.</param>
        /// <param name="selectable">Sets whether this menu item is selectable or not.</param>
        /// <param name="index">The index to insert the menu item.</param>
        /// <returns>The MenuItem that was added.</returns>
        public MenuItem InsertMenuItem(string item, int index, bool selectable)
        {
            return InsertMenuItem(item, index, selectable, null, item);
        }

        public MenuItem InsertMenuItem(string item, int index, object value)
        {
            return InsertMenuItem(item, index, null, value);
        }

        public MenuItem InsertMenuItem(string item, int index, Color? color, object value)
        {
            return InsertMenuItem(item, index, true, color, value);
        }

        /// <summary>
        /// Adds a regular MenuItem with a custom set value.
        /// </summary>
        /// <param name="item">The text to display.</param>
        /// <param name="index">The index.</param>
        /// <param name="selectable">Sets whether this menu item is selectable or not.</param>
        /// <param name="color">The color.</param>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public MenuItem InsertMenuItem(string item, int index, bool selectable, Color? color, object value)
        {
            MenuItem mi = new MenuItem();
            mi.Header = item;

            if (MultiSelection)
            {
                mi.IsCheckable = true;
                mi.StaysOpenOnClick = true;
            }

            if (selectable)
            {
                mi.Click += MenuItemClick;
                mi.Checked += mi_checked_unchecked;
                mi.Unchecked += mi_checked_unchecked;
            }
            else
            {
                mi.Click += MenuItemClick2;
            }

            mi.Tag = value;

            if (index == TheMenu.Items.Count)
            {
                TheMenu.Items.Add(mi);
                m_SelectableItemList.Add(mi);

                // update the UI if the added element happens to be the SelectedIndex
                if (SelectedIndex == index)
                {
                    SelectedItem = mi;
                }
            }
            else
            {
                TheMenu.Items.Insert(index, mi);

                int i = 0;
                while (index + i > 0
                    && m_SelectableItemList[index + i].Tag != ((MenuItem)TheMenu.Items[index - 1]).Tag)
                {
                    --i;
                }

                m_SelectableItemList.Insert(index + i, mi);
            }

            return mi;
        }

        public MenuItem AddNonSelectableMenuItem(string text, MenuItem parentMenuItem)
        {
            MenuItem mi = new MenuItem { Header = text };

            if (parentMenuItem == null)
            {
                TheMenu.Items.Add(mi);
            }
            else
            {
                parentMenuItem.Items.Add(mi);
            }

            return mi;
        }

        public CollectionItem AddCollection(ICollection collection, MenuItem parentMenuItem, int index, Func<object, bool, Binding> headerBinding, Func<object, Binding> isEnabledBinding, Func<object, bool> isSeparator, bool checkable)
        {
            var col = new CollectionItem(this, parentMenuItem, index, collection, headerBinding, isEnabledBinding, isSeparator, checkable);
            col.PropertyChanged += CollectionItemPropertyChanged;
            m_SelectableCollectionItemList.Add(col);
            return col;
        }

        private void CollectionItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var col = sender as CollectionItem;
            if (e.PropertyName == "SelectedItem")
            {
                _collectionItem = col;
                if (col != null)
                {
                    SelectedCollectionItem = col.SelectedItem;
                }
            }
        }

        /// <summary>
        /// Clears the menu item.
        /// </summary>
        /// <param name="parentMenuItem">The menu item whose submenus should be cleared</param>
        public void ClearCategory(MenuItem parentMenuItem)
        {
            var selected = SelectedItem;
            bool selectedRemoved = selected != null && parentMenuItem.Items.Contains(selected);

            foreach (var item in parentMenuItem.Items)
            {
                MenuItem mi;
                if ((mi = item as MenuItem) != null)
                {
                    mi.Click -= MenuItemClick;
                    mi.Click -= MenuItemClick2;
                    m_SelectableItemList.Remove(mi);

                    string cat = parentMenuItem.Header as string;
                    if (!string.IsNullOrEmpty(cat) && CheckedItems.ContainsKey(cat) && CheckedItems[cat].Contains(mi))
                    {
                        RemoveCheckedItem(cat, mi);
                    }
                }
            }

            parentMenuItem.Items.Clear();

            if (selectedRemoved)
            {
                SelectedItem = null;
            }
            else if (selected != null)
            {
                SelectedIndex = m_SelectableItemList.IndexOf(selected);
            }
        }

        /// <summary>
        /// Adds a seperator to the HierarchicalCombo.
        /// </summary>
        public Separator AddSeperator()
        {
            return AddSeperator(null);
        }

        public Separator AddSeperator(MenuItem parentMenuItem)
        {
            Separator sprtr = new Separator();

            if (parentMenuItem == null)
            {
                TheMenu.Items.Add(sprtr);
            }
            else
            {
                parentMenuItem.Items.Add(sprtr);
            }

            return sprtr;
        }

        /// <summary>
        /// Determines the format of the string shown in the header section of the HierarchicalCombo.
        /// Use {0} for the selected string.
        /// </summary>
        public string FormatString
        {
            get { return (string)GetValue(FormatStringProperty); }
            set { SetValue(FormatStringProperty, value); }
        }

        static HierarchicalCombo()
        {
            FormatStringProperty = DependencyProperty.Register(
                "FormatString", typeof(string),
                typeof(HierarchicalCombo),
                new PropertyMetadata(DP_Changed));

            SelectedIndexProperty = DependencyProperty.Register(
                "SelectedIndex", typeof(int),
                typeof(HierarchicalCombo),
                new PropertyMetadata(
                    DP_SelectedIndexChanged));

            SelectedCollectionItemProperty = DependencyProperty.Register(
                "SelectedCollectionItem", typeof(object),
                typeof(HierarchicalCombo),
                new PropertyMetadata(DP_SelectedCollectionItemChanged));

            ContentAlignmentProperty = DependencyProperty.Register(
                     "ContentAlignment",
                     typeof(HorizontalAlignment),
                     typeof(HierarchicalCombo),
                     new UIPropertyMetadata(HorizontalAlignment.Left));

            IsPopupOpenProperty = DependencyProperty.Register(
                     "IsPopupOpen",
                     typeof(bool),
                     typeof(HierarchicalCombo),
                     new PropertyMetadata(false, OnIsPopupOpened));

            HeaderPaddingProperty = DependencyProperty.Register(
                "HeaderPadding",
                typeof(Thickness),
                typeof(HierarchicalCombo),
                new PropertyMetadata(new Thickness(4, 2, 0, 0)));

            OverlayLabelTextProperty = DependencyProperty.Register(
                "OverlayLabelText",
                typeof(string),
                typeof(HierarchicalCombo),
                new PropertyMetadata(DP_OverlayLableTextChanged));

            OverlayLabelColorProperty = DependencyProperty.Register(
                "OverlayLabelColor",
                typeof(Brush),
                typeof(HierarchicalCombo),
                new PropertyMetadata(new SolidColorBrush(Color.FromRgb(160, 160, 160))));

            DisplayContentProperty = DependencyProperty.Register(
                "DisplayContent",
                typeof(object),
                typeof(HierarchicalCombo));

            PropertyMetadata M = new PropertyMetadata(
                    null, new PropertyChangedCallback(DP_SelectedItemChanged));

            SelectedItemProperty = DependencyProperty.Register(
                "SelectedItem",
                typeof(MenuItem),
                typeof(HierarchicalCombo),
                M);


            PropertyMetadata N = new PropertyMetadata(false, OnShowFullPathChanged);

            ShowFullPathProperty = DependencyProperty.Register(
                "ShowFullPath",
                typeof(bool),
                typeof(HierarchicalCombo),
                N);

        }

        /// <summary>
        /// removes all items
        /// </summary>
        public void Clear()
        {
            m_SelectableItemList.Clear();
            TheMenu.Items.Clear();
            this.SelectedIndex = -1;
            this.SelectedItem = null;
            this.SelectedCollectionItem = null;

            foreach (var list in CheckedItems.Values)
            {
                list.Clear();
            }
            CheckedItems.Clear();
        }

        /// <summary>
        /// Finds the first item whose value equals the given value and returns the index.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The index of the item holding the value.</returns>
        public int FindValue(object value)
        {
            var mi = m_SelectableItemList.FirstOrDefault(x => Object.Equals(x.Tag, value));
            if (mi == null)
            {
                return -1;
            }

            return m_SelectableItemList.IndexOf(mi);
        }

        public static readonly DependencyProperty DisplayContentProperty;

        public object DisplayContent
        {
            get { return GetValue(DisplayContentProperty); }
            set { SetValue(DisplayContentProperty, value); }
        }

        private void UpdateContent()
        {
            if (!string.IsNullOrEmpty(SuperimposedLable))
            {
                DisplayContent = SuperimposedLable;
                return;
            }

            var item = SelectedItem;
            string fs = FormatString;

            if (m_selectedFormatStrings != null)
            {
                int i = SelectedIndex;
                if (m_selectedFormatStrings.ContainsKey(i))
                {
                    fs = m_selectedFormatStrings[i];
                }
            }

            if (item != null)
            {
                if (ShowFullPath && item.Tag != null && item.Tag is string)
                {
                    SetBinding(DisplayContentProperty, new Binding("Tag")
                    {
                        Source = item,
                        Converter = new ContentConverter { FormatString = fs }
                    });
                }
                else
                {
                    ColorPack color;
                    if ((color = item.DataContext as ColorPack) != null)
                    {
                        DisplayContent = new ColorGroupItem
                        {
                            ColorBoxSize = 15,
                            DataContext = (string.IsNullOrEmpty(OverlayLabelText)) ? color : new ColorPack(color.Brush, OverlayLabelText)
                        };
                    }
                    else if (item.Header != null)
                    {
                        SetBinding(DisplayContentProperty, new Binding("Header")
                        {
                            Source = item,
                            Converter = new ContentConverter { FormatString = fs }
                        });
                    }
                }
            }
            else
            {
                if (SelectedCollectionItem != null)
                {
                    SetBinding(DisplayContentProperty, _collectionItem.GetHeaderBindingForItem(SelectedCollectionItem, true));
                }
                else
                {
                    DisplayContent = "";
                }
            }
        }

        protected void OnSelectedItemChanged()
        {
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }

            UpdateContent();

            if (_lockItemChanged)
            {
                return;
            }

            if (SelectedItemChanged != null)
            {
                SelectedItemChanged(this, EventArgs.Empty);
            }
        }

        private static void DP_OverlayLableTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            HierarchicalCombo co = d as HierarchicalCombo;

            if (co != null)
            {
                co.UpdateContent();
            }
        }
        private static void DP_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.Property == FormatStringProperty)
            {
                (d as HierarchicalCombo)?.UpdateContent();
            }
        }

        private string _superimposedLable;

        internal void ToggleButton_CheckChanged(object sender, RoutedEventArgs e)
        {
            if (TheToggleButton.IsChecked.Value == true)
            {
                ThePopup.IsOpen = true;
            }
            else
            {
                ThePopup.IsOpen = false;
            }
        }

        private void ThePopup_Closed(object sender, EventArgs e)
        {
            IsPopupOpen = false;
            TheToggleButton.IsChecked = false;
        }

        private void ThePopup_Opened(object sender, EventArgs e)
        {
            IsPopupOpen = true;

            Task.Run(() =>
            {
                System.Threading.Thread.Sleep(200);

                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (TheMenu.Items.Count > 0)
                    {
                        foreach (MenuItem i in this.m_SelectableItemList)
                        {
                            this.UpdateItemChecks(i);
                        }

                        // Focus the first checked item, or the first item if none is checked
                        var filterItems = TheMenu.Items.OfType<MenuItem>();

                        bool hasFocused = false;
                        foreach (var check in filterItems)
                        {
                            if (check.IsChecked)
                            {
                                check.Focus();
                                hasFocused = true;
                                break;
                            }
                        }

                        if (!hasFocused)
                        {
                            filterItems.First().Focus();
                        }
                    }
                }));
            });
        }

        private void MenuItemClick(object sender, RoutedEventArgs e)
        {
            var item = sender as MenuItem;

            if (!MultiSelection)
            {
                SelectedItem = item;
                ThePopup.IsOpen = false;
            }
        }

        private void mi_checked_unchecked(object sender, RoutedEventArgs e)
        {
            MenuItem mi = sender as MenuItem;

            // if the user tries to deselect all the items, re-check the last selected item
            if (!AllowDeselect)
            {
                if (m_SelectableItemList.All(x => !x.IsChecked))
                {
                    if (mi != null)
                    {
                        mi.IsChecked = true;
                    }

                    return;
                }
            }

            UpdateItemChecks(mi);

            if (ChecksChanged != null)
            {
                ChecksChanged(this, new EventArgs());
            }
        }

        private void MenuItemClick2(object sender, RoutedEventArgs e)
        {
            ThePopup.IsOpen = false;
        }

        private void UpdateItemChecks(MenuItem mItem)
        {
            if (mItem != null)
            {
                MenuItem parent;
                if ((parent = mItem.Parent as MenuItem) != null)
                {
                    string header = parent.Header.ToString();
                    if (mItem.IsChecked)
                    {
                        this.AddCheckedItem(header, mItem);
                        parent.IsChecked = true;
                    }
                    else
                    {
                        this.RemoveCheckedItem(header, mItem);
                        // uncheck the category once none of its items are checked
                        if (parent.IsChecked)
                        {
                            if (!CheckedItems.ContainsKey(header) || (CheckedItems.ContainsKey(header) && CheckedItems[header].Count == 0))
                            {
                                parent.IsChecked = false;
                            }
                        }
                    }
                }
            }
        }

        private void AddCheckedItem(string category, MenuItem checkedItem)
        {
            if (checkedItem == null)
            {
                return;
            }

            if (!CheckedItems.ContainsKey(category))
            {
                CheckedItems.Add(category, new List<MenuItem>());
                CheckedItems[category].Add(checkedItem);
            }
            else if (!CheckedItems[category].Contains(checkedItem))
            {
                CheckedItems[category].Add(checkedItem);
            }
        }

        private void RemoveCheckedItem(string category, MenuItem checkedItem)
        {
            if (checkedItem == null)
            {
                return;
            }

            if (CheckedItems.ContainsKey(category) && CheckedItems[category].Contains(checkedItem))
            {
                CheckedItems[category].Remove(checkedItem);
            }
        }

        private void CategoryMouseEnter(object sender, MouseEventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }

            MenuItem mi = sender as MenuItem;

            if (mi == null)
            {
                return;
            }

            mi.IsSubmenuOpen = true;
            e.Handled = true;
        }

        private void TheUserControlItself_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (!ThePopup.IsOpen)
            {
                TheToggleButton.IsChecked = true;
                e.Handled = true;
            }
        }

        private void TheUserControlItself_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (Mouse.DirectlyOver.GetType().Name.ToLower() == "popuproot" || Mouse.DirectlyOver.GetType() == typeof(ToggleButton))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Code for setter of selectedindex
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void DP_SelectedIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            HierarchicalCombo hc = (HierarchicalCombo)d;

            int newIndex = (int)e.NewValue;
            MenuItem previousItem = hc.SelectedItem;

            if (!hc._lockItemChanged)
            {
                try
                {
                    hc._lockItemChanged = true;

                    if (newIndex < 0 || newIndex >= hc.m_SelectableItemList.Count)
                    {
                        hc.SelectedItem = null;
                    }
                    else
                    {
                        hc.SelectedItem = hc.m_SelectableItemList[newIndex];
                    }
                }
                finally
                {
                    hc._lockItemChanged = false;
                }
            }

            if (previousItem != hc.SelectedItem)
            {
                hc.OnSelectedItemChanged();
            }
        }

        /// <summary>
        /// DP that is fired when SelectedItem changes
        /// </summary>
        /// <param name="o"></param>
        /// <param name="e"></param>
        protected static void DP_SelectedItemChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            if (Application.Current == null || Application.Current.MainWindow == null || DesignerProperties.GetIsInDesignMode(Application.Current.MainWindow))
            {
                return;
            }

            HierarchicalCombo hc = (HierarchicalCombo)o;

            if (!hc._lockItemChanged)
            {
                try
                {
                    hc._lockItemChanged = true;
                    hc.SelectedCollectionItem = null;

                    int newIndex = -1;
                    for (int i = 0; i < hc.m_SelectableItemList.Count; ++i)
                    {
                        if (hc.SelectedItem == hc.m_SelectableItemList[i])
                        {
                            newIndex = i;
                            break;
                        }
                    }

                    hc.SelectedIndex = newIndex;
                }
                finally
                {
                    hc._lockItemChanged = false;
                }
            }

            hc.OnSelectedItemChanged();

            if (hc.UpdateChecksOnIndexChange && hc.ShowCheckBoxes && e.OldValue != e.NewValue)
            {
                if ((MenuItem)e.NewValue != null)
                {
                    ((MenuItem)e.NewValue).IsChecked = true;
                }

                if ((MenuItem)e.OldValue != null)
                {
                    ((MenuItem)e.OldValue).IsChecked = false;
                }
            }
        }

        public bool UpdateChecksOnIndexChange { get; set; }

        protected static void DP_SelectedCollectionItemChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            if (Application.Current == null || Application.Current.MainWindow == null || DesignerProperties.GetIsInDesignMode(Application.Current.MainWindow))
            {
                return;
            }

            HierarchicalCombo hc = (HierarchicalCombo)o;

            if (!hc._lockItemChanged)
            {
                try
                {
                    hc._lockItemChanged = true;
                    hc.SelectedItem = null;
                }
                finally
                {
                    hc._lockItemChanged = false;
                }
            }

            if (e.NewValue == null && hc._collectionItem != null)
            {
                hc._collectionItem.SelectedItem = null;
            }
            else
            {
                foreach (var col in hc.m_SelectableCollectionItemList)
                {
                    if (col.Contains(e.NewValue))
                    {
                        hc._collectionItem = col;
                        col.SelectedItem = e.NewValue;
                    }
                }
            }

            hc.OnSelectedItemChanged();
        }

        /// <summary>
        /// DP that is fired when ShowFullPath changes
        /// </summary>
        /// <param name="o"></param>
        /// <param name="e"></param>
        protected static void OnShowFullPathChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            if (Application.Current == null || Application.Current.MainWindow == null || DesignerProperties.GetIsInDesignMode(Application.Current.MainWindow))
            {
                return;
            }

            HierarchicalCombo hc = o as HierarchicalCombo;

            if (hc != null)
            {
                var mi = hc.SelectedItem;

                if (mi != null)
                {
                    if (mi.Header is ColorGroupItem)
                    {
                        hc.UpdateContent();
                    }
                    else if (hc.ShowFullPath)
                    {
                        if (mi.Tag != null && mi.Tag.GetType() == typeof(string))
                        {
                            hc.DisplayContent = mi.Tag as string;
                        }
                        else if (mi.Header != null)
                        {
                            hc.DisplayContent = (string)mi.Header;
                        }
                    }
                    else
                    {
                        if (mi.Header != null)
                        {
                            hc.DisplayContent = (string)mi.Header;
                        }
                    }
                }
            }
        }

        private static void OnIsPopupOpened(DependencyObject dependency, DependencyPropertyChangedEventArgs args)
        {
            HierarchicalCombo opener = dependency as HierarchicalCombo;
            if (opener != null && opener.IsPopupOpenedChanged != null)
                opener.IsPopupOpenedChanged(opener, EventArgs.Empty);
        }

        internal HierarchicalCombo TheUserControlItself;
        internal Components.UI.Styles.OnyxToggleButton TheToggleButton;
        internal System.Windows.Controls.Border colorRectangle;
        public System.Windows.Controls.Primitives.Popup ThePopup;
        internal System.Windows.Controls.Menu TheMenu;

        /// <summary>
        /// Represents a set collection that has its order determined by an index
        /// and gets updated dynamically.
        /// </summary>
        public class CollectionItem : INotifyPropertyChanged
        {
            private Func<object, bool, Binding> _headerBinding;
            private Func<object, Binding> _isEnabledBinding;
            private Func<object, bool> _isSeparator;
            private object _selectedItem;
            private bool _checkable;
            private int _itemCount;

            /// <summary>
            /// A handler ViewModels can listen to in order to update the SelectedItem when it changes.
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// Represents a set collection that has its order determined by an index
            /// and gets updated dynamically.
            /// </summary>
            /// <param name="parentItem"></param>
            /// <param name="index"></param>
            /// <param name="collection"></param>
            /// <param name="headerBinding"></param>
            /// <param name="isEnabledBinding"></param>
            /// <param name="isSeparator"></param>
            /// <param name="checkable"></param>
            public CollectionItem(HierarchicalCombo combo, MenuItem parentItem, int index, ICollection collection, Func<object, bool, Binding> headerBinding, Func<object, Binding> isEnabledBinding, Func<object, bool> isSeparator, bool checkable)
            {
                Combo = combo;
                Collection = collection;
                ParentItem = parentItem;
                Index = index;
                _headerBinding = headerBinding;
                _isEnabledBinding = isEnabledBinding;
                _isSeparator = isSeparator;
                _checkable = checkable;

                var notify = collection as INotifyCollectionChanged;

                if (notify != null)
                {
                    notify.CollectionChanged += collection_CollectionChanged;
                }

                InsertItems(0, collection.Cast<object>().ToArray());
            }

            public HierarchicalCombo Combo { get; set; }

            /// <summary>
            /// The parent object that holds all items in the Collection as MenuItems.
            /// </summary>
            public MenuItem ParentItem { get; set; }

            /// <summary>
            /// The index at which the collection was added to the ParentItem.
            /// </summary>
            public int Index { get; set; }

            /// <summary>
            /// The Collection of items to add in the ParentItem.
            /// </summary>
            public ICollection Collection { get; private set; }

            /// <summary>
            /// The selected item in the Collection.
            /// </summary>
            public object SelectedItem
            {
                get
                {
                    return _selectedItem;
                }
                set
                {
                    if (_selectedItem == value)
                    {
                        return;
                    }

                    _selectedItem = value;
                    if (_checkable)
                    {
                        foreach (var item in ParentItem.Items)
                        {
                            MenuItem mi;
                            if ((mi = item as MenuItem) != null)
                            {
                                mi.IsChecked = value == mi.Tag;
                            }
                        }
                    }

                    OnPropertyChanged("SelectedItem");
                }
            }

            private void InsertItems(int index, IList items)
            {
                for (int i = 0; i < items.Count; ++i)
                {
                    if (_isSeparator != null && _isSeparator(items[i]))
                    {
                        ParentItem.Items.Insert(Index + index + i, new Separator());
                        continue;
                    }

                    MenuItem menuItem = new MenuItem();
                    menuItem.SetBinding(MenuItem.HeaderProperty, _headerBinding(items[i], false));
                    if (_isEnabledBinding != null)
                    {
                        menuItem.SetBinding(MenuItem.IsEnabledProperty, _isEnabledBinding(items[i]));
                    }
                    menuItem.Click += MenuItemClicked;
                    menuItem.Tag = items[i];
                    menuItem.IsCheckable = _checkable;
                    ParentItem.Items.Insert(Index + index + i, menuItem);
                }

                _itemCount += items.Count;
            }

            private void collection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
            {
                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        InsertItems(e.NewStartingIndex, e.NewItems);
                        break;

                    case NotifyCollectionChangedAction.Remove:
                        for (int i = 0; i < e.OldItems.Count; ++i)
                        {
                            ParentItem.Items.RemoveAt(Index + e.OldStartingIndex);
                        }
                        _itemCount -= e.OldItems.Count;

                        if (SelectedItem != null && e.OldItems.Cast<object>().Any(x => x == SelectedItem))
                        {
                            SelectedItem = null;
                        }
                        break;

                    case NotifyCollectionChangedAction.Replace:
                        {
                            object oldItem = e.OldItems != null && e.OldItems.Count > 0 ? e.OldItems[0] : null;
                            var mi = (MenuItem)ParentItem.Items[Collection.Cast<object>().ToList().IndexOf(e.NewItems[0]) + Index];
                            mi.Tag = e.NewItems[0];
                            if (oldItem != null && oldItem == SelectedItem)
                            {
                                SelectedItem = e.NewItems[0];
                            }
                        }
                        break;
                    case NotifyCollectionChangedAction.Reset:
                        for (int i = 0; i < _itemCount; ++i)
                        {
                            ParentItem.Items.RemoveAt(Index);
                        }
                        _itemCount = 0;
                        InsertItems(0, Collection.Cast<object>().ToArray());
                        break;
                }
            }

            private void MenuItemClicked(object sender, EventArgs e)
            {
                ((MenuItem)sender).IsChecked = true;
                SelectedItem = (sender as MenuItem)?.Tag;
                Combo.ThePopup.IsOpen = false;
            }

            /// <summary>
            /// Handles the PropertyChanged events.
            /// </summary>
            /// <param name="propertyName">The property name.</param>
            protected void OnPropertyChanged(string propertyName)
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            public Binding GetHeaderBindingForItem(object item, bool selected)
            {
                return _headerBinding(item, selected);
            }

            public bool Contains(object item)
            {
                return Collection.Cast<object>().Contains(item);
            }
        }

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [DebuggerNonUserCodeAttribute()]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Components.UI.Controls;component/hierarchicalcombo.xaml", System.UriKind.Relative);

#line 1 "..\..\hierarchicalcombo.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);

#line default
#line hidden
        }

        private bool _contentLoaded;
        private CollectionItem _collectionItem;
        private bool _lockItemChanged;

        /// <summary>
        /// Connect
        /// </summary>
        [GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [DebuggerNonUserCodeAttribute()]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    this.TheUserControlItself = ((HierarchicalCombo)(target));
                    this.TheUserControlItself.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TheUserControlItself_PreviewMouseDown);
                    this.TheUserControlItself.PreviewMouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.TheUserControlItself_PreviewMouseUp);
                    return;
                case 2:
                    this.TheToggleButton = ((Components.UI.Styles.OnyxToggleButton)(target));
                    this.TheToggleButton.Unchecked += new System.Windows.RoutedEventHandler(this.ToggleButton_CheckChanged);
                    this.TheToggleButton.Checked += new System.Windows.RoutedEventHandler(this.ToggleButton_CheckChanged);
                    return;
                case 3:
                    this.colorRectangle = ((System.Windows.Controls.Border)(target));
                    return;
                case 4:
                    this.ThePopup = ((System.Windows.Controls.Primitives.Popup)(target));
                    this.ThePopup.Closed += new System.EventHandler(this.ThePopup_Closed);
                    this.ThePopup.Opened += new System.EventHandler(this.ThePopup_Opened);
                    return;
                case 5:
                    this.TheMenu = ((System.Windows.Controls.Menu)(target));
                    return;
            }
            this._contentLoaded = true;
        }
    }
}
