/*
 * A WPF drop-down that shows the selected source in a single root menu item. When opened, it lists
 * the sources of a grouped ListCollectionView as submenus, with check marks on the current
 * selection. UpdateSourceList throws away the root and builds a new one, optionally adding "Add
 * Media..." and "Add IP Camera..." entries that raise Action with a ComboAction. The list is
 * rebuilt when the closed root is pressed, and when InputSources changes while the menu is closed.
 * Picking a source sets SelectedItem, whose change callback moves the check marks, and then raises
 * SelectionChangedByUser. RootMenuItem is the state all these paths share, and every rebuild
 * replaces it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Framework.UI;
using FrameWork.Win32Utilities;

namespace Components.UI.Ext.Controls
{
    /// <summary>
    /// Interaction logic for ExtSourcesMenu.xaml
    /// </summary>
    public partial class ExtSourcesMenu : UserControl
    {
        #region Fields and Event Handlers
        /// <summary>
        /// The Groups of this view become the group submenus. Assigning a new view rebuilds the
        /// list through InputSourcesChanged, unless the menu is open.
        /// </summary>
        public static readonly DependencyProperty InputSourcesProperty = DependencyProperty.Register("InputSources", typeof(ListCollectionView), typeof(ExtSourcesMenu), new PropertyMetadata(null, InputSourcesChanged));
        /// <summary>
        /// The change callback casts the value to ExternalSourceModel, so any other non-null type
        /// throws InvalidCastException. A null value only clears the root header.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register("SelectedItem", typeof(Object), typeof(ExtSourcesMenu), new PropertyMetadata(null, SelectedItemChanged));
        /// <summary>
        /// Both button flags default to false and are read only while the list is rebuilt, so a
        /// change shows up at the next rebuild.
        /// </summary>
        public static readonly DependencyProperty ShowMediaButtonProperty = DependencyProperty.Register("ShowMediaButton", typeof(bool), typeof(ExtSourcesMenu), new UIPropertyMetadata(false));
        public static readonly DependencyProperty ShowIpButtonProperty = DependencyProperty.Register("ShowIpButton", typeof(bool), typeof(ExtSourcesMenu), new UIPropertyMetadata(false));
        /// <summary>
        /// The root item hosted in HostMenu. Each rebuild replaces it, and every handler reads this
        /// field, so each acts on the newest root.
        /// </summary>
        private MenuItem RootMenuItem;
        // Event fired when the user clicks on an action
        public event EventHandler<ComboActionEventArgs> Action;
        // event handler for when thet user selects the drop down item
        public event EventHandler<EventArgs> SelectionChangedByUser;
        #endregion

        public ExtSourcesMenu()
        {
            InitializeComponent();

            foreach (MenuItem existingItem in HostMenu.Items)
            {
                HostMenu.Items.Remove(existingItem);
            }

            // The constructor's root gets a header template and style only when SelectedItem
            // already has a value. The replacement root built by UpdateSourceList always gets
            // both.
            RootMenuItem = new MenuItem();
            // Preview mouse-down lets the list be rebuilt before the submenu opens. Each new root
            // is hooked the same way in UpdateSourceList.
            RootMenuItem.PreviewMouseDown += new System.Windows.Input.MouseButtonEventHandler(OnMenuPreviewMouseDown);

            if (this.SelectedItem != null)
            {
                RootMenuItem.Header = this.SelectedItem;
                RootMenuItem.HeaderTemplate = (DataTemplate)this.FindResource("ExtSourcesMenuRootTemplate");
                RootMenuItem.Style = (Style)this.FindResource("ExtSourcesRootMenuStyle");
            }

            HostMenu.Items.Add(RootMenuItem);
        }

        #region Properties

        public ListCollectionView InputSources
        {
            get { return (ListCollectionView)GetValue(InputSourcesProperty); }
            set { SetValue(InputSourcesProperty, value); }
        }

        public Object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value);}   
        }

        public bool ShowMediaButton
        {
            get { return (bool)GetValue(ShowMediaButtonProperty); }
            set { SetValue(ShowMediaButtonProperty, value); }
        }

        public bool ShowIpButton
        {
            get { return (bool)GetValue(ShowIpButtonProperty); }
            set { SetValue(ShowIpButtonProperty, value); }
        }

        /// <summary>
        /// Moves the check marks to match the new selection without rebuilding. A group item is
        /// checked when its CollectionViewGroup name equals the model's DisplayCategory, and its
        /// children are checked by label match. Children of every other group are unchecked.
        /// Entries whose header isn't a CollectionViewGroup, such as the add buttons, are skipped,
        /// and the separator fails the MenuItem cast.
        /// </summary>
        private static void SelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ExtSourcesMenu extSourceMenu = d as ExtSourcesMenu;

            ExternalSourceModel newExternalOutputSourceModel = (ExternalSourceModel)e.NewValue;
            extSourceMenu.RootMenuItem.Header = (ExternalSourceModel)e.NewValue;
            if (newExternalOutputSourceModel != null)
            {
                string groupName = newExternalOutputSourceModel.DisplayCategory;
                string itemName = newExternalOutputSourceModel.DisplayItemLabel;
                // Only a MediaFileModel carries a path. For any other new selection, the empty
                // string makes media children with the same label fall through to unchecked.
                string mediaItemPath = (newExternalOutputSourceModel.GetType() == typeof(MediaFileModel)) ? (newExternalOutputSourceModel as MediaFileModel).Path : string.Empty;
                // we need to loop thru our menu to see what we have and uncheck the one checked
                // and check the new value
                for (int i = 0; i < extSourceMenu.RootMenuItem.Items.Count; i++)
                {
                    MenuItem menuItem = extSourceMenu.RootMenuItem.Items[i] as MenuItem;
                    if (menuItem != null)
                    {
                        CollectionViewGroup group = menuItem.Header as CollectionViewGroup;
                        if (group != null)
                        {
                            if ((string)group.Name == groupName)
                            {
                                // this menu item matches the new group, so the checkmark should be on
                                menuItem.IsChecked = true;
                               
                                
                                for (int j = 0; j < menuItem.Items.Count; j++)
                                {
                                    MenuItem subMenuItem = menuItem.Items[j] as MenuItem;
                                    ExternalSourceModel model = (ExternalSourceModel)subMenuItem.Header;
                                    if (model == null)
                                    {
                                        // A null child header ends the whole callback, so later
                                        // children and groups keep their current marks.
                                        return;
                                    }
                                    else if ((model.DisplayItemLabel == itemName) && (model.GetType() != typeof(MediaFileModel)))
                                    {
                                        // this menu item matches the new item, so the checkmark should be on
                                        subMenuItem.IsChecked = true;
                                    }
                                    else if ((model.DisplayItemLabel == itemName) && (model.GetType() == typeof(MediaFileModel)) && (!string.IsNullOrEmpty(mediaItemPath)))
                                    {
                                        string oldMediaItemPath = (model as MediaFileModel).Path;
                                        // Example: a new selection "Clip" with path "a.mp4" checks
                                        // the child "Clip"/"a.mp4" but not the child
                                        // "Clip"/"b.mp4".
                                        subMenuItem.IsChecked = ((!string.IsNullOrEmpty(oldMediaItemPath)) && (oldMediaItemPath == mediaItemPath));
                                    }
                                    else
                                    {
                                        subMenuItem.IsChecked = false;
                                    }
                                }
                            }
                            else
                            {
                                // this menu does not match new item, so the checkmark should be off
                                menuItem.IsChecked = false;
                                for (int j = 0; j < menuItem.Items.Count; j++)
                                {
                                    MenuItem subMenuItem = menuItem.Items[j] as MenuItem;
                                    ExternalSourceModel model = (ExternalSourceModel)subMenuItem.Header;

                                    subMenuItem.IsChecked = false;
                                }
                            }
                        }
                    }

                }
            }

        }

        public string ConfigSelectedSource
        {
            get { return (string)GetValue(ConfigSelectedSourceProperty); }
            set { SetValue(ConfigSelectedSourceProperty, value); }
        }

        // Using a DependencyProperty as the backing store for ConfigSelectedSource.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ConfigSelectedSourceProperty =
            DependencyProperty.Register("ConfigSelectedSource", typeof(string), typeof(ExtSourcesMenu), new PropertyMetadata(null));
        #endregion
    
        #region Method
      
        /// <summary>
        /// Rebuilds the menu in this order: a new root with SelectedItem as header, the optional
        /// add buttons, a separator if either button was added, then one group item per view group
        /// with one child per source. Check marks are worked out from the selection as each child
        /// is created.
        /// </summary>
        public void UpdateSourceList()
        {
            // The whole rebuild is passed as one delegate to NetUtilities.InvokeIfNecessary.
            NetUtilities.InvokeIfNecessary(() =>
            {
                FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput("Start Update Source List", "USL");
                // remove the old list

                HostMenu.Items.Remove(HostMenu.Items[0]);

                // next add in our root menu item

                MenuItem newRootMenuItem = new MenuItem();
                newRootMenuItem.Header = this.SelectedItem;
                newRootMenuItem.HeaderTemplate = (DataTemplate)TheExtSourcesMenu.FindResource("ExtSourcesMenuRootTemplate");
                newRootMenuItem.Style = (Style)TheExtSourcesMenu.FindResource("ExtSourcesRootMenuStyle");

                ExternalSourceModel currentSelection;

                if (this.SelectedItem != null)
                {
                    currentSelection = (ExternalSourceModel)this.SelectedItem;
                }
                else
                {
                    currentSelection = null;
                }

                // The field is switched before the root is added, so OnMenuPreviewMouseDown opens
                // this new root.
                RootMenuItem = newRootMenuItem;

                RootMenuItem.PreviewMouseDown += new System.Windows.Input.MouseButtonEventHandler(OnMenuPreviewMouseDown);

                HostMenu.Items.Add(RootMenuItem);
               
                // next add in our add media item if needed

                MenuItem mediaMenuItem = new MenuItem();
                mediaMenuItem.Header = "Add Media...";
                mediaMenuItem.Template = (ControlTemplate)TheExtSourcesMenu.FindResource("ExtSourcesAddItemTemplate");
                mediaMenuItem.Click += new RoutedEventHandler(OnActionButtonClicked);
                // The Tag carries the ComboAction that OnActionButtonClicked copies into the event
                // arguments.
                mediaMenuItem.Tag = ComboAction.AddMedia;

                MenuItem ipMenuItem = new MenuItem();
                ipMenuItem.Header = "Add IP Camera...";
                ipMenuItem.Template = (ControlTemplate)TheExtSourcesMenu.FindResource("ExtSourcesAddItemTemplate");
                ipMenuItem.Tag = ComboAction.AddIpCamera;
                ipMenuItem.Click += new RoutedEventHandler(OnActionButtonClicked);

                // Both add items are built on every rebuild but added only when their flag is set.
                if (this.ShowMediaButton == true)
                {
                    RootMenuItem.Items.Add(mediaMenuItem);
                }
                if (this.ShowIpButton == true)
                {
                    RootMenuItem.Items.Add(ipMenuItem);
                }

                if ((this.ShowMediaButton == true) || (this.ShowIpButton == true))
                {
                    RootMenuItem.Items.Add(new Separator());
                }
                // now loop thru each of the groups
                
                ListCollectionView InputSources = this.InputSources;

                if (InputSources != null)
                {
                    for (int i = 0; i < InputSources.Groups.Count; i++)
                    {
                        // Every item of each group is cast to ExternalSourceModel below, so a
                        // source of any other type throws.
                        var group = InputSources.Groups.ElementAt(i) as CollectionViewGroup;
                        MenuItem groupMenuItem = new MenuItem();
                        groupMenuItem.Header = group;
                        groupMenuItem.Template = (ControlTemplate)TheExtSourcesMenu.FindResource("MenuItemGroupTemplate");

                        RootMenuItem.Items.Add(groupMenuItem);

                        for (int j = 0; j < group.Items.Count; j++)
                        {

                    

                            var item = (ExternalSourceModel)group.Items[j];
                            string itemLabel = item.DisplayItemLabel;
                            string mediaItemPath = (item.GetType() == typeof(MediaFileModel)) ? (item as MediaFileModel).Path : string.Empty;

                            // The group is checked as soon as any of its items has the selection's
                            // DisplayCategory.
                            if (currentSelection != null && item.DisplayCategory == currentSelection.DisplayCategory)
                            {
                                groupMenuItem.IsChecked = true;
                            }


                            MenuItem menuItem = new MenuItem();
                            menuItem.Header = item;
                            menuItem.Click += new RoutedEventHandler(SubMenuItem_Click); ;
                            menuItem.HeaderTemplate = (DataTemplate)TheExtSourcesMenu.FindResource("ExtSourcesMenuHeaderTemplate");
                            menuItem.Template = (ControlTemplate)TheExtSourcesMenu.FindResource("ExtSourcesSubMenuTemplate");


                            // now lets check if anything on this menu is the checked item
                            if (currentSelection != null && (currentSelection.DisplayItemLabel == item.DisplayItemLabel) && (item.DisplayCategory == currentSelection.DisplayCategory))
                            {
                                // this menuitem is the one that is selected, so check it!
                                if ((currentSelection.GetType() == typeof(MediaFileModel)) && (!String.IsNullOrEmpty(mediaItemPath)))
                                {
                                    string oldMediaItem = (currentSelection as MediaFileModel).Path;
                                    menuItem.IsChecked = ((!String.IsNullOrEmpty(oldMediaItem)) && (oldMediaItem == mediaItemPath));

                                }
                                else
                                {
                                    menuItem.IsChecked = true;


                                }

                            }

                            groupMenuItem.Items.Add(menuItem);

                        }
                    }
                }
            });
      

            FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput("End Update Source List", "USL");                  
        }

        /// <summary>
        /// Pressing the closed root rebuilds the list from the current sources and opens the new
        /// root's submenu. It also marks the event handled, so the press does not go on to the menu
        /// item's own mouse handling. A press on an already open submenu is left alone.
        /// </summary>
        private void OnMenuPreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (this.RootMenuItem != null)
            {
                if (!this.RootMenuItem.IsSubmenuOpen)
                {
                    UpdateSourceList();
                    this.RootMenuItem.IsSubmenuOpen = true;
                    e.Handled = true;
                }
            }
        
        }

        /// <summary>
        /// Rebuilds on a new InputSources only when there is no root or its submenu is closed, so
        /// an open list is not replaced under the user. A closed menu is refreshed at the next
        /// press anyway.
        /// </summary>
        public static void InputSourcesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ExtSourcesMenu extSourceMenu = d as ExtSourcesMenu;
            
            if ((extSourceMenu != null) && (extSourceMenu.RootMenuItem == null || (!extSourceMenu.RootMenuItem.IsSubmenuOpen)))
            {

                FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput("InputSourcesChanged:", "USL");
                extSourceMenu.UpdateSourceList();

            }


        }

        /// <summary>
        /// The clicked child's header is the source model itself. Setting SelectedItem runs
        /// SelectedItemChanged to move the check marks. SelectionChangedByUser is raised only here,
        /// so code that sets SelectedItem directly does not raise it.
        /// </summary>
        protected void SubMenuItem_Click(object sender, RoutedEventArgs e)
        {
            ExternalSourceModel selectedItem = (ExternalSourceModel)((MenuItem)sender).Header;

            this.SelectedItem = selectedItem;

            if (SelectionChangedByUser != null)
            {
               

                SelectionChangedByUser(this, EventArgs.Empty);
            }
            

        }

        /// <summary>
        /// Raises Action for an add button. If the sender isn't a MenuItem, or its Tag isn't a
        /// ComboAction, the event still fires with the newly constructed ComboActionEventArgs left
        /// unchanged.
        /// </summary>
        protected virtual void OnActionButtonClicked(object sender, RoutedEventArgs e)
        {
            ComboActionEventArgs args = new ComboActionEventArgs();

            var menuItem = sender as MenuItem;
            if (menuItem != null)
            {
                // The "as ComboAction?" test yields null for any Tag that isn't a boxed
                // ComboAction, so the cast below runs only when it will succeed.
                var arg = menuItem.Tag as ComboAction?;

                if (arg != null)
                {
                    args.Action = (ComboAction)((MenuItem)sender).Tag;
                }
            }
            if (Action != null)
            {
                this.Action(this, args);
            }
        }


        #endregion
    }
}
