/*
 * Code-behind for a bin item control that shows one CompDataItem preset slot. On first load it
 * takes its DataContext as the CompDataItem and binds its own AnimateSelection one-way to that
 * item's AnimateSelection. A change of that property to true plays the UpdateAnimation_ON
 * storyboard found at construction. Menu handlers show the rename box or forward update and clear
 * requests to the data item, relying on the item captured in Loaded. When CloseOnClick is false, a
 * left click selects the item in its ListBox and plays the same animation if a saved preset file
 * with content exists.
 */
using Components.UI.Controls;
using Components.UI.VideoControls;
using Framework.UI;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace Components.UI.Switcher
{
    public partial class CompBinItem
    {
        #region MemoryCorder Properties

        #region The CloseOnClick Property
        [System.ComponentModel.Category("Brightline")]
        [System.ComponentModel.Description("Should clicking this item close the popup?")]
        public bool CloseOnClick
        {
            get { return (bool)GetValue(CloseOnClickProperty); }
            set { SetValue(CloseOnClickProperty, value); }
        }

        /// <summary>
        /// Defaults to true, and with true the mouse handler below returns at once without
        /// selecting anything.
        /// </summary>
        public static readonly DependencyProperty CloseOnClickProperty =
            DependencyProperty.Register("CloseOnClick",
                typeof(bool),
                typeof(CompBinItem), new PropertyMetadata(true));
        #endregion

        #region The AnimateSelection Property

        [System.ComponentModel.Category("Brightline")]
        [System.ComponentModel.Description("Should I Animate Current Selection?")]
        public bool AnimateSelection
        {
            get { return (bool)GetValue(AnimateSelectionProperty); }
            set { SetValue(AnimateSelectionProperty, value); }
        }

        /// <summary>
        /// Defaults to false. MyValueChanged acts only on a change to true, and WPF calls it only
        /// when the value actually changes, so setting true while it is already true plays nothing.
        /// </summary>
        public static readonly DependencyProperty AnimateSelectionProperty =
            DependencyProperty.Register("AnimateSelection",
                typeof(bool),
                typeof(CompBinItem), new PropertyMetadata(false, MyValueChanged));

        #endregion

        #endregion

        #region Data Members

        private CompDataItem _compDataItem;
        private Storyboard storyboard = null;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates the item and looks up its update animation.
        /// </summary>
        public CompBinItem()
        {
            InitializeComponent();
            // TryFindResource returns null when the resource is missing, and AnimateThisSelection
            // then does nothing.
            storyboard = this.TryFindResource("UpdateAnimation_ON") as Storyboard;
        }

        #endregion

        #region UserControl Event Handlers

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire more than once, for example each time the control re-enters the
            // visual tree, so the null check makes the binding happen only once. If DataContext is
            // not a CompDataItem, the field stays null and the next Loaded tries again.
            if (_compDataItem == null)
            {
                _compDataItem = this.DataContext as CompDataItem;

                Binding binding1 = new Binding();
                binding1.Path = new System.Windows.PropertyPath("AnimateSelection");
                binding1.Mode = BindingMode.OneWay;
                binding1.Source = _compDataItem;
                binding1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                SetBinding(AnimateSelectionProperty, binding1);
            }
        }

        #region Menu Option Handlers
        public void OnRenameClicked(object sender, RoutedEventArgs e)
        {
            TheTextEntryBox.Visibility = Visibility.Visible;
            TheTextEntryBox.Focus();
            Keyboard.Focus(TheTextEntryBox);
        }

        public void OnUpdateClicked(object sender, RoutedEventArgs e)
        {
            // Needs _compDataItem from UserControl_Loaded. UpdateRequest only raises an "Update"
            // property change for listeners on the data item.
            _compDataItem.UpdateRequest();
        }

        public void OnClearPresetClicked(object sender, RoutedEventArgs e)
        {
            _compDataItem.Clear();
        }
        #endregion

        /// <summary>
        /// The user has finished entering the name of their file
        /// called from the ClickAwayTextBox
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">Arguments</param>
        public void OnTextEntryFinishedEditing(object sender, FinishedEditingEventArgs e)
        {
            // Hidden, unlike Collapsed, keeps the box's layout space.
            TheTextEntryBox.Visibility = Visibility.Hidden;
        }

        #region Stored Selection 

        public void AnimateThisSelection()
        {
            if (this.storyboard != null)
            {
                // Removing the handler before adding it keeps at most one Completed subscription
                // from this method, however often it runs.
                storyboard.Completed -= new EventHandler(storyboard_Completed);
                storyboard.Completed += new EventHandler(storyboard_Completed);
                // Passing true makes the storyboard controllable, which is what lets
                // storyboard_Completed stop it for this element later.
                storyboard.Begin(this, true);
            }
        }

        void storyboard_Completed(object sender, EventArgs e)
        {
            if (storyboard != null)
            {
                // Stopping removes the storyboard's animated values, so the animated properties
                // return to their base values once it completes.
                storyboard.Stop(this);
            }
        }

        private static void MyValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // A change to false plays nothing. The cast holds because the property is registered
            // on CompBinItem.
            if ((bool)(e.NewValue))
            {
                if (e.Property.Name.Equals("AnimateSelection"))
                {
                    (d as CompBinItem).AnimateThisSelection();
                }
            }
        }
        #endregion

        #region Mouse Handling

        /// <summary>
        /// Handles a left-click on this item, selecting it in its parent list.
        /// </summary>
        /// <param name="sender">The Sender Object</param>
        /// <param name="e">The MouseButtonEventArgs</param>
        private void CompBinItemMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

            // With the default CloseOnClick of true, this handler does nothing.
            if (CloseOnClick)
                return;

            // Traverse the visual tree up to find if this is in a ListBoxItem.
            ListBoxItem lbi = WpfUtilities.FindVisualParent<ListBoxItem>(this);

            // fail if not found
            if (lbi == null)
                return;

            // get the parent ListBox
            Selector parent = ItemsControl.ItemsControlFromItemContainer(lbi) as Selector;

            if (parent != null)
            {
                parent.SelectedItem = this.DataContext;
                // SavedXmlFilename is null when the slot has no preset name or a negative index.
                // File.Exists returns false for null, so such slots never animate.
                if (_compDataItem != null)
                {
                    //Only animate this selection if there is a preset here already..
                    if (System.IO.File.Exists(_compDataItem.SavedXmlFilename) && new System.IO.FileInfo(_compDataItem.SavedXmlFilename).Length > 0)
                    {
                        AnimateThisSelection();
                    }
                }
                // The click is marked handled only when a parent Selector was found, so only then
                // does it stop bubbling.
                e.Handled = true;
            }
        }
        #endregion
        #endregion
    }
}
