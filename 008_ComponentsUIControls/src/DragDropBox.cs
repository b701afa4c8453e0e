using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Components.UI.Controls
{
	/// <summary>
	/// ListBox whose DragDropItem entries can be dragged, several at once, to a new position. Only
	/// entries that are DragDropItem objects themselves take part; all others are skipped.
	/// </summary>
	public class DragDropBox : ListBox
	{
		#region Constructors + Overloads
		public DragDropBox() : base()
		{
			// If Visual Studio isn't in design mode, add event handlers
			if (!DesignerProperties.GetIsInDesignMode(this))
			{
				// Extended selection is needed so several items can be selected and dragged
				// together.
				AllowDrop = true;
				Drop += new DragEventHandler(OnItemDrop);
				MouseLeave += new MouseEventHandler(OnItemMouseLeave);
				SelectionMode = SelectionMode.Extended;
				// This runs in the constructor, before any item exists, so every item added later
				// passes through OnItemsCollectionChanged.
				SelectionChanged += new SelectionChangedEventHandler(OnItemSelectionChanged);
				((INotifyCollectionChanged)Items).CollectionChanged += new NotifyCollectionChangedEventHandler(OnItemsCollectionChanged);
			}
		}
		#endregion

		#region Events
		/// <summary>
		/// Raised on a left-button press over an item, with the item as sender. Setting Cancel
		/// skips all drag and selection handling for that press.
		/// </summary>
		public event CancelEventHandler BeginMouseClick;
		#endregion

		#region Methods
		/// <summary>
		/// Resets the drag state of all of (DragDropItem)'s items in the (DragDropBox). 
		/// Primarily used to prevent the (DragDropItem)'s IsDragging values from becoming
		/// indefinitely locked (loop).
		/// </summary>
		public void ResetAllDragStates()
		{
			// For each item
			foreach (Object item in Items)
			{
				// If the item isn't null and it's a DragDropItem
				DragDropItem dItem;
				if ((dItem = item as DragDropItem) != null)
				{
					// Reset its drag state
					dItem.ResetDragState();
				}
			}
		}
		#endregion

		#region Handlers
		/// <summary>
		/// A drop on the box outside any item counts as a drop on the last item. It only moves
		/// anything if that item already shows an above or below indicator.
		/// </summary>
		private void OnItemDrop(object sender, DragEventArgs e)
		{
			// If to dropped object is of the right type
			if (e.Data.GetDataPresent("QueueItems") && Items.Count > 0)
			{
				// If the last item isn't null and it's a DragDropItem
				DragDropItem lastItem;
				if ((lastItem = Items[Items.Count - 1] as DragDropItem) != null)
				{
					// Push the items to their new location
					OnSelectedItemPreviewDrop(lastItem, e);
				}
			}

			// Force reset drag state (necessary in case the user drops,
			// but the DragDropItem doesn't catch the UIElement's state)
			ResetAllDragStates();
		}

		/// <summary>
		/// Leaving the box clears drag indicators. MouseLeave can arrive while the pointer is still
		/// inside; the bounds check ignores those, and a point exactly on an edge counts as
		/// outside.
		/// </summary>
		private void OnItemMouseLeave(object sender, MouseEventArgs e)
		{
			// Get the position of the mouse
			Point mPos = e.GetPosition(this);

			// Remove the mouse enter handler to prevent an infinite loop
			MouseEnter -= new MouseEventHandler(OnItemMouseLeave);

			// Check for false positives and ignore them
			if (mPos.X > 0 && mPos.Y > 0 && mPos.X < RenderSize.Width && mPos.Y < RenderSize.Height)
				return;

			// Force reset drag state
			ResetAllDragStates();
		}

		/// <summary>
		/// A deselected item must not keep a pending mouse-leave or mouse-up handler from its last
		/// press, or a later leave would start a drag.
		/// </summary>
		private void OnItemSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Force reset drag state
			ResetAllDragStates();

			// If there's items in the removed, unsubscribe from the items
			if (e.RemovedItems != null && e.RemovedItems.Count > 0)
			{
				foreach (Object remItem in e.RemovedItems)
				{
					// If the remove item isn't null and it's a DragDropItem
					DragDropItem dItem;
					if ((dItem = remItem as DragDropItem) != null)
					{
						// Unsubscribe from the events
						dItem.MouseLeave -= OnSelectedItemMouseLeave;
						dItem.PreviewMouseLeftButtonUp -= OnSelectedItemPreviewMouseLeftButtonUp;
					}
				}
			}
		}

		/// <summary>
		/// Each DragDropItem added gets the drop, drag-over and press handlers. A removed one loses
		/// all five, including the ones attached per press; removing a handler that isn't attached
		/// does nothing.
		/// </summary>
		private void OnItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// If there's any new items
			if (e.NewItems != null && e.NewItems.Count > 0)
			{
				foreach (Object newItem in e.NewItems)
				{
					// If the new item isn't null and it's a DragDropItem
					DragDropItem newDItem;
					if ((newDItem = newItem as DragDropItem) != null)
					{
						// Subscribe to the item's events
						newDItem.PreviewDrop += new DragEventHandler(OnSelectedItemPreviewDrop);
						newDItem.PreviewDragOver += new DragEventHandler(OnSelectedItemPreviewDragOver);
						newDItem.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(OnItemPreviewMouseButtonDown);
					}
				}
			}

			// After a reset, such as a new ItemsSource, subscribe to every current item once
			if (e.Action == NotifyCollectionChangedAction.Reset)
			{
				foreach (Object resetItem in Items)
				{
					DragDropItem resetDItem;
					if ((resetDItem = resetItem as DragDropItem) != null)
					{
						resetDItem.PreviewDrop -= OnSelectedItemPreviewDrop;
						resetDItem.PreviewDragOver -= OnSelectedItemPreviewDragOver;
						resetDItem.PreviewMouseLeftButtonDown -= OnItemPreviewMouseButtonDown;
						resetDItem.PreviewDrop += new DragEventHandler(OnSelectedItemPreviewDrop);
						resetDItem.PreviewDragOver += new DragEventHandler(OnSelectedItemPreviewDragOver);
						resetDItem.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(OnItemPreviewMouseButtonDown);
					}
				}
			}

			// If there's any old items
			if (e.OldItems != null && e.OldItems.Count > 0)
			{
				foreach (Object oldItem in e.OldItems)
				{
					// If the old item isn't null and it's a DragDropItem
					DragDropItem oldDItem;
					if ((oldDItem = oldItem as DragDropItem) != null)
					{
						// Unsubscribe from the item's events
						oldDItem.MouseLeave -= OnSelectedItemMouseLeave;
						oldDItem.PreviewDrop -= OnSelectedItemPreviewDrop;
						oldDItem.PreviewDragOver -= OnSelectedItemPreviewDragOver;
						oldDItem.PreviewMouseLeftButtonDown -= OnItemPreviewMouseButtonDown;
						oldDItem.PreviewMouseLeftButtonUp -= OnSelectedItemPreviewMouseLeftButtonUp;
					}
				}
			}
		}

		/// <summary>
		/// Arms a drag for this press. Leaving the item before release starts the drag; releasing
		/// without leaving runs one of the two mouse-up handlers. Old handlers are removed before
		/// adding, so repeated presses never stack duplicates.
		/// </summary>
		private void OnItemPreviewMouseButtonDown(object sender, MouseButtonEventArgs e)
		{
			DragDropItem dItem = (DragDropItem)sender;
			// A plain, Alt or Windows press on an item already in a multi-selection is marked
			// handled, so the ListBox keeps the whole selection for dragging. The single selection
			// is applied on release by the alternate handler. With Ctrl or Shift the ListBox
			// handles the press; for Ctrl the anchor is first moved to the second-to-last selected
			// item.
			if (dItem != null)
			{
				// Before processing, make sure BeginMouseClick isn't cancelled
				CancelEventArgs anyCancel = new CancelEventArgs(false);

				// Start the event if anyone's subscribed
				if (BeginMouseClick != null)
					BeginMouseClick(dItem, anyCancel);

				// Continue if not cancelled
				if (!anyCancel.Cancel)
				{
					// Remove handlers to prevent attempting to drag and drop on no selection
					dItem.MouseLeave -= OnSelectedItemMouseLeave;
					dItem.PreviewMouseLeftButtonUp -= OnSelectedItemPreviewMouseLeftButtonUp;
					dItem.PreviewMouseLeftButtonUp -= OnSelectedItemAlternatePreviewMouseLeftButtonup;

					// Setup handler to drag and drop on selection
					dItem.MouseLeave += new MouseEventHandler(OnSelectedItemMouseLeave);

					// If the item is selected and there's more than the one selected item, continue
					if (dItem.IsSelected && SelectedItems.Count > 1)
					{
						// If the selected item is being clicked and there aren't any other modifiers pressed, might be trying to drag
						if ((int)Keyboard.Modifiers == 0 || (Keyboard.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt || (Keyboard.Modifiers & ModifierKeys.Windows) == ModifierKeys.Windows)
						{
							// Prevent deselect
							e.Handled = true;

							// Set one time handler to select on mouse button up
							dItem.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(OnSelectedItemAlternatePreviewMouseLeftButtonup);
						}
						else
						{
							// Patch lack of update for anchor selection value
							if (Keyboard.Modifiers == ModifierKeys.Control && dItem.IsSelected && SelectedItems.Count > 1)
								SetTrueLastItem(SelectedItems[SelectedItems.Count - 2]);

							// Setup one time handler to select on mouse button up
							dItem.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(OnSelectedItemPreviewMouseLeftButtonUp);
						}
					}
					else
					{
						// Item isn't part of a multiple selection, setup one time handler to select on mouse button up
						dItem.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(OnSelectedItemPreviewMouseLeftButtonUp);
					}
				}
			}
		}

		/// <summary>
		/// Attached only between press and release, so leaving the pressed item drags every
		/// selected DragDropItem under the "QueueItems" format. It removes itself first so it fires
		/// once per press.
		/// </summary>
		private void OnSelectedItemMouseLeave(object sender, MouseEventArgs e)
		{
			// If the sender isn't null
			DragDropItem dItem = (DragDropItem)sender;
			if (dItem != null)
			{
				// Remove handlers to prevent multiple events
				dItem.MouseLeave -= OnSelectedItemMouseLeave;
				dItem.PreviewMouseLeftButtonUp -= OnSelectedItemPreviewMouseLeftButtonUp;

				// Add all the selected items to the object
				List<DragDropItem> selectedItems = SelectedItems.OfType<DragDropItem>().ToList();
				DataObject data = new DataObject("QueueItems", selectedItems);

				// Capture the mouse and drag/drop the items
				Mouse.Capture(this);
				// DoDragDrop blocks until the drop completes or is cancelled.
				DragDrop.DoDragDrop(this, data, DragDropEffects.All);
			}
		}

		/// <summary>
		/// Moves the dragged items next to sender: before it when IsDraggingAbove, after it when
		/// IsDraggingBelow. Nothing moves unless one of those is set, and the moved items become
		/// the new selection.
		/// </summary>
		private void OnSelectedItemPreviewDrop(object sender, DragEventArgs e)
		{
			// If the data is of correct type, continue
			if (e.Data.GetDataPresent("QueueItems"))
			{
				// Setup defaults
				DragDropItem dItem = (DragDropItem)sender;
				// The payload is the list built in OnSelectedItemMouseLeave. When ItemsSource is
				// set, Items cannot be edited, so the bound list must be an IList holding these
				// same DragDropItem objects.
				List<DragDropItem> dragItems = e.Data.GetData("QueueItems") as List<DragDropItem>;
				// Example: Items A B C D E, dragging D and E above B gives index 1. Removing them
				// leaves A B C, and inserting E then D at index 1 gives A D E B C, keeping their
				// order.
				if (dItem != null)
				{
					// If the item is dragging either below or above, move the item(s)
					if (dItem.IsDraggingAbove || dItem.IsDraggingBelow)
					{
						#region ItemsIndex
						// Get the items index
						Int32 itemsIndex = Items.IndexOf(dItem);

						// Move index down by one slot if below (visually)
						itemsIndex = itemsIndex + (dItem.IsDraggingBelow ? 1 : 0);
						#endregion

						// If list isn't empty, continue
						if (dragItems != null && dragItems.Count > 0)
						{
							// Dragged items that sit above the target shift it up once removed
							itemsIndex -= dragItems.Count(movedItem => Items.IndexOf(movedItem) >= 0 && Items.IndexOf(movedItem) < itemsIndex);

							// Used to determine how to insert the items
							Boolean insertInRange = true;

							// List to hold removed items
							IList removedItems;

							// Order the items from highest index to lowest
							List<DragDropItem> orderedItems = dragItems.OrderBy(dItem1 => Items.IndexOf(dItem1)).Reverse().ToList();

							// If there's an items source (can't use Items.RemoveAt) process that, otherwise, continue to normal lists
							if (ItemsSource != null)
							{
								// Assume is a list (can't process any other type without exceptions
								removedItems = ItemsSource as IList;
							}
							else
							{
								// Use the default list type
								removedItems = Items;
							}

							#region ItemsRemoved
							// Remove and store the (DragDropItem) in the items (reversed)
							foreach (DragDropItem dragItem in orderedItems)
							{
								// If there's a removed items list, remove from it
								if (removedItems != null)
								{
									// Remove the items from the list
									removedItems.Remove(dragItem);
								}
							}
							#endregion

							// Remove the other selections
							SelectedItems.Clear();

							// Add the items back at the new indexes
							if (removedItems != null)
							{
								// If the amount of remaining items is less than the inserted index plus one, don't insert in range
								if (removedItems.Count <= itemsIndex)
								{
									// When the index is at or past the end, the items are appended
									// in ascending original order instead, which also keeps their
									// order.
									insertInRange = false;

									// Reverse the order of the items back to descending (for adding instead of inserting)
									orderedItems.Reverse();
								}
							}

							// Add the items to the list
							foreach (DragDropItem dragItem in orderedItems)
							{
								// If there's a removed items list, add to it
								if (removedItems != null && insertInRange)
								{
									// Insert the item at the index
									removedItems.Insert(itemsIndex, dragItem);
								}
								else
								{
									// Add the item to the list
									removedItems.Add(dragItem);
								}

								// Add the new item(s)
								SelectedItems.Add(dragItem);
							}
						}
					}
				}

				// Set the event as being handled
				e.Handled = true;

				// Force reset drag state
				ResetAllDragStates();
			}
		}

		/// <summary>
		/// The upper half of the item, midpoint included, shows the above indicator and the lower
		/// half the below one, each only if allowed. Example with height 20: Y 10 is above, Y 10.5
		/// is below. If this item already showed one, all items are reset first; the two flags are
		/// never both set here.
		/// </summary>
		private void OnSelectedItemPreviewDragOver(object sender, DragEventArgs e)
		{
			// If the sender isn't null
			DragDropItem dItem = (DragDropItem)sender;

			// Get the dragged position on the item
			Point dPos = e.GetPosition(sender as IInputElement);
			if (dItem != null)
			{
				// See if the item is already dragging
				Boolean isDragging = !(dItem.IsDraggingBelow == dItem.IsDraggingAbove);

				// Whether or not the drag is below or above
				Boolean posAbove = dPos.Y <= dItem.RenderSize.Height / 2;

				// If the item was already dragging and still is, reset the states
				if (isDragging)
					ResetAllDragStates();

				// Set item based on if it can drag in a direction and if dragging that direction
				dItem.IsDraggingAbove = dItem.CanDragAbove && posAbove;
				dItem.IsDraggingBelow = dItem.CanDragBelow && !posAbove;

				// Set the event as being handled
				e.Handled = true;
			}
		}

		/// <summary>
		/// Release without leaving the item means no drag. The pending handlers are removed and the
		/// event stays unhandled, so the ListBox applies its normal selection.
		/// </summary>
		private void OnSelectedItemPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			// If the sender isn't null
			DragDropItem dItem = (DragDropItem)sender;
			if (dItem != null)
			{
				// Remove all handlers
				dItem.MouseLeave -= OnSelectedItemMouseLeave;
				dItem.PreviewMouseLeftButtonUp -= OnSelectedItemPreviewMouseLeftButtonUp;
				dItem.PreviewMouseLeftButtonUp -= OnSelectedItemAlternatePreviewMouseLeftButtonup;
			}
		}

		/// <summary>
		/// Release after a press that kept a multi-selection, with no drag in between. The
		/// selection is collapsed to the clicked item by hand and the event is marked handled.
		/// </summary>
		private void OnSelectedItemAlternatePreviewMouseLeftButtonup(object sender, MouseButtonEventArgs e)
		{
			// Setup defaults
			DragDropItem dItem = (DragDropItem)sender;
			if (dItem != null)
			{
				// Remove all handlers
				dItem.MouseLeave -= OnSelectedItemMouseLeave;
				dItem.PreviewMouseLeftButtonUp -= OnSelectedItemPreviewMouseLeftButtonUp;
				dItem.PreviewMouseLeftButtonUp -= OnSelectedItemAlternatePreviewMouseLeftButtonup;

				#region PseudoMouseUp
				// Preventing selection changes leaves the selection values inconsistent, so
				// reset all of them before selecting the clicked item manually

				// Since selection is prevented, cleanup and select clicked item manually
				SelectedItems.Clear();
				this.SelectedIndex = -1;
				SelectedItem = null;
				SelectedValue = null;

				// Add new selection
				dItem.IsSelected = true;

				// Force the selection anchor to the clicked item, since it isn't updated otherwise
				SetTrueLastItem(dItem);
				#endregion

				// Event handled
				e.Handled = true;
			}
		}
		#endregion

		#region Functions
		/// <summary>
		/// Sets the passed item as the ListBox's selection anchor through reflection,
		/// whether it's selected or not.
		/// </summary>
		/// <param name="item">Item to set as the anchor</param>
		private void SetTrueLastItem(Object item)
		{
			// Relies on ListBox having a private _anchorItem field that holds a WeakReference. If
			// the field is absent nothing happens; any other mismatch throws into the empty catch
			// and leaves the anchor unchanged.
			try
			{
				// Grab the anchor
				FieldInfo anchorItem = typeof(ListBox).GetField("_anchorItem", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.SetProperty);
				if (anchorItem != null)
				{
					// Get the value and push in the item
					((WeakReference)anchorItem.GetValue(this)).Target = item;
				}
			}
			catch
			{
			}
		}
		#endregion
	}
}
