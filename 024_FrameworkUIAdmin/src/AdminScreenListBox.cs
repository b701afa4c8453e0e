using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Framework.UI.BaseControls;

namespace Framework.UI.Admin
{
    /// <summary>
    /// Base class for administrator screen lists.
    /// </summary>
    public class AdminScreenListBox : ListBox, IKeyboardSelectable
    {
        private Point Last_MousePos = new Point(0,0);

        public AdminScreenListBox()
        {
            this.IgnoreInput = false;
            this.MaxHeight = 800;
        }

        public const string ProductWildcard = "%PRODUCT%";

        protected static ProductConfig m_ProductConfig;
        static AdminScreenListBox()
        {
            // The config is only loaded in a running application outside the designer; otherwise
            // m_ProductConfig stays null.
            if (Application.Current == null || DesignerProperties.GetIsInDesignMode(Application.Current.MainWindow))
            {
                return;
            }

            m_ProductConfig = ProductConfigRetriever.GetProductConfig();
        }

        /// <summary>
        /// Raised when an item is clicked or the current item is executed
        /// </summary>
        public virtual event EventHandler<ItemEventArgs> ItemClicked;

        /// <summary>
        /// Returns the default index for the items. This is used to set the default index for a provided list.
        /// </summary>
        /// <returns></returns>
        public virtual int GetDefaultIndex()
        {
            return 0;
        }

        public bool IgnoreInput { get; set; }

        public bool IsSelected { get; set; }

        #region IKeyboardSelectable

        /// <summary>
        /// Gets a value indicating whether this object handles horizontal keyboard
        /// input
        /// </summary>
        public bool HandlesHorizontalKeyboard
        {
            get { return false; }
        }

        #endregion

        /// <summary>
        /// Populates this instance.
        /// </summary>
        public virtual void Populate()
        {
            foreach (ListBoxItem item in Items)
            {
                if (item.Content is string)
                {
                    // Only string content has the product placeholder replaced; other content is
                    // left as it is.
                    item.Content = ((string)item.Content).Replace(ProductWildcard, ProductConfigRetriever.ProductName);
                }
            }

            SelectFirst();
            // A synchronous layout pass runs after selection so the list is measured before the
            // caller continues.
            UpdateLayout();
        }

        /// <summary>
        /// Populates this instance using the specified path.
        /// </summary>
        /// <param name="path">The path.</param>
        public virtual void Populate(string path)
        {
            // The argument is not used here; only the selection reset and layout pass happen.
            SelectFirst();
            UpdateLayout();
        }

        /// <summary>
        /// Populates this instance using the specified paths.
        /// </summary>
        /// <param name="paths">The paths.</param>
        public virtual void Populate(IEnumerable<string> paths)
        {
            SelectFirst();
            UpdateLayout();
        }

        /// <summary>
        /// Populates this instance using the specified drives.
        /// </summary>
        /// <param name="driveA">The first drive.</param>
        /// <param name="driveB">The second drive.</param>
        public virtual void Populate(char driveA, char driveB)
        {
            SelectFirst();
            UpdateLayout();
        }

        /// <summary>
        /// Handles the user's mouse movement
        /// </summary>
        /// <param name="e">The details of the user's mouse movement</param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            //Get the mouse position
            Point Current_MousePos = e.MouseDevice.GetPosition(this);

            //Get a vector of how much the mouse has moved since last
            Point pos_diff = new Point(Last_MousePos.X - Current_MousePos.X, Last_MousePos.Y - Current_MousePos.Y);
            // The position is stored even while input is ignored, so turning input back on does
            // not produce a false movement from a stale position.
            Last_MousePos = Current_MousePos;

            //If the controller is ignored for input, then do not do the input
            if (false == IgnoreInput)
            {
                //If the mouse has moved by atleast a pixel
                if (pos_diff.X != 0 || pos_diff.Y != 0)
                {
                    // Every item is checked, so if more than one reports IsMouseOver the last one
                    // wins.
                    foreach(ListBoxItem item in Items)
                    {
                        // Check to see if it is over any items
                        if (item.IsMouseOver)
                        {
                            //If that is the case then make that item selected so that it highlights
                            SelectedItem = item;
                            IsSelected = ((SelectedIndex >= 0) && (SelectedIndex < Items.Count));
                        }
                    }
                }
            }
            base.OnMouseMove(e);
        }

        /// <summary>
        /// Listbox items the mouse down.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The Mouse Event e.</param>
        public virtual void ListBoxItemMouseDown(object sender, MouseButtonEventArgs e)
        {
            // if anyone is hooked, fire
            if (ItemClicked != null)
            {
                // Content is null for non-string content, and the index is -1 if the sender is not
                // in Items.
                string content = (sender as ListBoxItem).Content as string;
                int index = Items.IndexOf(sender as ListBoxItem);
                ItemClicked(this, new ItemEventArgs(content, index));
            }
            // The event is marked handled even when nobody is subscribed, so it stops routing.
            e.Handled = true;
        }

        public virtual void ExecuteCurrentItem()
        {
            if (SelectedItem != null && ItemClicked != null)
            {
                string content = (SelectedItem as ListBoxItem).Content as string;
                int index = SelectedIndex;
                ItemClicked(this, new ItemEventArgs(content, index));
            }
        }

        /// <summary>
        /// Determines whether this instance contains the specified item.
        /// </summary>
        /// <param name="itemName">Name of the item.</param>
        /// <returns>
        ///   <c>true</c> if this instance contains the specified item; otherwise, <c>false</c>.
        /// </returns>
        public bool ContainsItem(string itemName)
        {
            for(int i = 0; i < Items.Count; i++)
            {
                // Only items whose type is exactly ListBoxItem are matched, and the text
                // comparison is ordinal and case-sensitive.
                if (Items[i].GetType() == typeof(ListBoxItem) && (Items[i] as ListBoxItem).Content as string == itemName)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Selects the next.
        /// </summary>
        /// <returns>True if the selection worked and the index is valid</returns>
        public virtual bool SelectNext()
        {
            int newIndex = SelectedIndex + 1;
            return ProcessNewIndex(newIndex);
        }

        /// <summary>
        /// Selects the previous.
        /// </summary>
        /// <returns>True if the selection worked and the index is valid</returns>
        public virtual bool SelectPrevious()
        {
            // From index 0 this gives -1, so the selection is cleared rather than wrapped.
            int newIndex = SelectedIndex - 1;
            return ProcessNewIndex(newIndex);
        }

        /// <summary>
        /// Selects the first.
        /// </summary>
        /// <returns>True if the selection worked and the index is valid</returns>
        public virtual bool SelectFirst()
        {
            int newIndex = 0;
            return ProcessNewIndex(newIndex);
        }

        /// <summary>
        /// Selects the last.
        /// </summary>
        /// <returns>True if the selection worked and the index is valid</returns>
        public virtual bool SelectLast()
        {
            // On an empty list this is -1, which clears the selection and returns false.
            int newIndex = Items.Count - 1;
            return ProcessNewIndex(newIndex);
        }

        /// <summary>
        /// Deselect/No button selected
        /// </summary>
        /// <returns>True if the selection worked and the index is valid</returns>
        public virtual bool Deselect()
        {
            int newIndex = -1;
            return ProcessNewIndex(newIndex);
        }

        /// <summary>
        /// Similar to set index, but it is not guaranteed to be able to set the passed in index depending on the rules such as the subclass
        /// </summary>
        /// <param name="newIndex"></param>
        /// <returns>True if the selection worked and the index is valid</returns>
        public virtual bool SetIndex(int newIndex)
        {
            return ProcessNewIndex(newIndex);
        }


        /// <summary>
        /// Processes the new index, selecting the object and determining whether it worked to successfully try and select an item.
        /// </summary>
        /// <param name="newIndex">The new index.</param>
        /// <returns>True if the selection worked and the index is valid</returns>
        protected bool ProcessNewIndex(int newIndex)
        {
            // Out-of-range indexes, including the -1 that Deselect passes, clear the selection
            // instead of clamping, and the method then returns false.
            IsSelected = newIndex >= 0 && newIndex < Items.Count;
            if (IsSelected)
            {
                int increment = 1;
                // The search direction for skipping disabled items follows the requested move.
                // From nothing selected (-1) to 0 it searches forward; a lower index than the
                // current one searches backward.
                if (newIndex < SelectedIndex)
                {
                    increment = -1;
                }
                SelectedIndex = newIndex;

                // Disabled items are skipped in the chosen direction. With 4 items, moving from 1
                // to 2 while item 2 is disabled lands on 3. If item 3 is disabled too, the next
                // step would pass the end, so the selection is cleared.
                while (null != SelectedItem && !(SelectedItem as FrameworkElement).IsEnabled)
                {
                    if (SelectedIndex + increment + 1 > Items.Count)
                    {
                        SelectedIndex = -1;
                        break;
                    }

                    // Going backward from index 0 gives -1, which makes SelectedItem null and ends
                    // the loop with nothing selected.
                    SelectedIndex += increment;
                }
            }
            else
            {
                SelectedIndex = -1;
            }
            // This is checked again after the skip loop, so the result is false when no enabled
            // item was found.
            IsSelected = newIndex >= 0 && newIndex < Items.Count && null != this.SelectedItem;
            return IsSelected;
        }
    }
}
